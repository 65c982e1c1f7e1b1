using System;
using System.Drawing;
using Tao.OpenGl;

namespace Arkanoid
{
	/// <summary>
	/// The paddle at the bottom of the game field. It moves towards the place the pointer asks
	/// for, at most MaxSpeed units per second.
	/// </summary>
	public class Shuttle
	{
		public enum Size { Normal, Big }

		/// <summary>
		/// Width, height and depth.
		/// </summary>
		public int[] mShuttleSize = new int[] { 80, 10, 40 };

		/// <summary>
		/// Left edge in field units.
		/// </summary>
		public float CurrentPos = (Globals.GameFieldSize[0] - 80) / 2;

		/// <summary>
		/// Units per second moved in the last update; negative to the left.
		/// </summary>
		public float CurrentSpeed;
		public float MaxSpeed = 1000;

		private float mDesiredPos = (Globals.GameFieldSize[0] - 80) / 2;

		/// <summary>
		/// x is the pointer in panel pixels; the panel's width shows the 800 units of field and
		/// side panel. The shuttle's middle goes under the pointer.
		/// </summary>
		public void SetDesiredPos(int x)
		{
			mDesiredPos = x * 800f / Globals.OGLPanelWidth - mShuttleSize[0] / 2f;
		}

		public void update(double elapsedSeconds)
		{
			float way = Clamp(mDesiredPos) - CurrentPos;
			float maxWay = (float)(MaxSpeed * elapsedSeconds);
			way = Math.Max(-maxWay, Math.Min(way, maxWay));
			CurrentPos += way;
			CurrentSpeed = elapsedSeconds > 0 ? (float)(way / elapsedSeconds) : 0;
		}

		public void demoUpdate(float x)
		{
			CurrentPos = Clamp(x);
		}

		public void SetShuttleSize(Size size)
		{
			mShuttleSize[0] = size == Size.Big ? 120 : 80;
			CurrentPos = Clamp(CurrentPos);
		}

		public void render()
		{
			Gl.glPushAttrib(Gl.GL_ENABLE_BIT);
			Gl.glDisable(Gl.GL_TEXTURE_2D);
			OpenGLHelper.Geometry.DrawCuboid(new int[] { (int)CurrentPos, 0, (Globals.GameFieldSize[2] - mShuttleSize[2]) / 2 }, mShuttleSize, new int[0], Color.Silver);
			Gl.glPopAttrib();
		}

		/// <summary>
		/// Keeps a left edge inside the game field.
		/// </summary>
		private float Clamp(float pos)
		{
			return Math.Max(0, Math.Min(pos, Globals.GameFieldSize[0] - mShuttleSize[0]));
		}
	}
}

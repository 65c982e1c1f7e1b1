using System;
using System.Collections;
using System.Drawing;
using Tao.OpenGl;
using static Arkanoid.OpenGLHelper;

namespace Arkanoid
{
	public class Powerups
	{
		/// <summary>
		/// Indexed by the power-up type of blocks and block types; 0 drops nothing.
		/// </summary>
		public static string[] PowerupNames = { "None", "ExpandShuttle", "DestroyerBall", "Wind", "ExtraBall", "MultiBall", "Money" };
	}

	/// <summary>
	/// Starts the effects of caught power-ups and ends the timed ones (ExpandShuttle,
	/// DestroyerBall, Wind) when their time is up.
	/// </summary>
	public class PowerupManager
	{
		private enum Type { None, ExpandShuttle, DestroyerBall, Wind, ExtraBall, MultiBall, Money }

		private const int MoneyPoints = 100;

		/// <summary>
		/// Wind's time runs down this many times as fast as the others.
		/// </summary>
		public double WindRestoreRate = 1;

		/// <summary>
		/// Seconds left per type; 0 when not running.
		/// </summary>
		private double[] mTimeLeft = new double[Powerups.PowerupNames.Length];

		public void ActivatePowerup(int type, double seconds, ArrayList balls)
		{
			switch ((Type)type)
			{
				case Type.ExpandShuttle:
					Globals.GameInstance.SetShuttleSize(Shuttle.Size.Big);
					break;
				case Type.DestroyerBall:
					foreach (Ball ball in balls)
						ball.IsDestroyerBall = true;
					break;
				case Type.Wind:
					foreach (Ball ball in balls)
						ball.windAllowed = true;
					// the same as running down WindRestoreRate times as fast
					seconds /= WindRestoreRate;
					break;
				case Type.ExtraBall:
					Globals.GameInstance.AddBall(1);
					return;
				case Type.MultiBall:
					Ball first = (Ball)balls[0];
					// Two more balls from the first one's place, 30 degrees to either side of
					// its direction, each with its own copies of the vectors.
					foreach (float angle in new float[] { 30, -30 })
					{
						Ball ball = new Ball(Vector3.rotate(new Vector3(), new quat(new Vector3(0, 0, 1), angle), first.Direction),
							new Vector3(first.Position.x, first.Position.y, first.Position.z));
						ball.IsDestroyerBall = first.IsDestroyerBall;
						ball.windAllowed = first.windAllowed;
						balls.Add(ball);
						// GameInstance gives every ball a light and switches the last one off
						// when a ball is lost.
						Gl.glEnable(Gl.GL_LIGHT0 + balls.Count - 1);
					}
					return;
				case Type.Money:
					Globals.GameInstance.AddPoints(MoneyPoints);
					return;
				default:
					return;
			}
			mTimeLeft[type] = seconds;
		}

		public void Update(double elapsedSeconds, ArrayList balls)
		{
			for (int type = 0; type < mTimeLeft.Length; type++)
			{
				if (mTimeLeft[type] <= 0)
					continue;
				mTimeLeft[type] -= elapsedSeconds;
				if (mTimeLeft[type] <= 0)
					StopPowerup(type, balls);
			}
		}

		/// <summary>
		/// Undoes the effect of the type; for MultiBall only the first ball stays.
		/// </summary>
		public void StopPowerup(int type, ArrayList balls)
		{
			mTimeLeft[type] = 0;
			switch ((Type)type)
			{
				case Type.ExpandShuttle:
					Globals.GameInstance.SetShuttleSize(Shuttle.Size.Normal);
					break;
				case Type.DestroyerBall:
					foreach (Ball ball in balls)
						ball.IsDestroyerBall = false;
					break;
				case Type.Wind:
					foreach (Ball ball in balls)
						ball.windAllowed = false;
					break;
				case Type.MultiBall:
					while (balls.Count > 1)
					{
						Gl.glDisable(Gl.GL_LIGHT0 + balls.Count - 1);
						balls.RemoveAt(balls.Count - 1);
					}
					break;
			}
		}

		public void StopAll(ArrayList balls)
		{
			for (int type = 0; type < mTimeLeft.Length; type++)
				StopPowerup(type, balls);
		}

		/// <summary>
		/// Lists the running power-ups with their whole seconds left on the side panel, below
		/// its labels.
		/// </summary>
		public void Render()
		{
			// Yellow emission like the side panel's red text, so the lights don't darken it.
			Gl.glPushAttrib(Gl.GL_LIGHTING_BIT);
			Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_EMISSION, new float[] { 0.7f, 0.7f, 0f, 0f });
			int y = Globals.GameFieldSize[1] - 300;
			for (int type = 0; type < mTimeLeft.Length; type++)
			{
				if (mTimeLeft[type] <= 0)
					continue;
				Font3D.DrawString(Globals.GameFieldSize[0] + 100, y, Globals.GameFieldSize[2] + 5, Color.Yellow,
					Powerups.PowerupNames[type] + " " + Math.Ceiling(mTimeLeft[type]), 20f);
				y -= 30;
			}
			Gl.glPopAttrib();
		}
	}
}

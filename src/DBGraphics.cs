using System;
using System.Drawing;

namespace Arkanoid
{
	/// <summary>
	/// Off-screen buffer: draw into g, then Render copies the whole picture to the screen in one
	/// step, so the panel does not flicker.
	/// </summary>
	public class DBGraphics
	{
		private Bitmap memoryBitmap;
		public Graphics g;

		public void CreateDoubleBuffer(Graphics target, int width, int height)
		{
			// The buffer takes the resolution of the target.
			memoryBitmap = new Bitmap(width, height, target);
			g = Graphics.FromImage(memoryBitmap);
		}

		public void Render(Graphics target)
		{
			target.DrawImageUnscaled(memoryBitmap, 0, 0);
		}
	}
}

// SKELETON (editor): replaced by the real files, then deleted.
using System;
using System.Drawing;
using System.Windows.Forms;
namespace Arkanoid
{
	public class DBGraphics
	{
		public Graphics g;
		public void CreateDoubleBuffer(Graphics target, int width, int height) { throw new NotImplementedException(); }
		public void Render(Graphics target) { throw new NotImplementedException(); }
	}
	public class About : Form { }
	public class Help : Form
	{
		public static string helpFilename = "help.txt";
		public Help(string path) { throw new NotImplementedException(); }
	}
}

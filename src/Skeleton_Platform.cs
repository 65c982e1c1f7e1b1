// SKELETON (start): replaced by the real files, then deleted.
using System;
using System.Windows.Forms;
namespace Arkanoid
{
	public class MainWindow : Form { public OpenGLPanel OGLPanel; }
}
namespace Arkanoid
{
	static class ProgramSkeleton { [STAThread] static void Main() { } }
}

using System.Diagnostics;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Arkanoid.Tests
{
	public class StartTests
	{
		static void Pump(double seconds)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (watch.Elapsed.TotalSeconds < seconds)
				Application.DoEvents();
		}

		[Fact]
		public void MainWindowOpensWithAContextAndTheDemoRuns()
		{
			MainWindow window = Globals.MainWindowInstance = new MainWindow();
			window.Show();
			Pump(0.5);
			Assert.True(window.OGLPanel.OpenGLEnabled);
			Assert.NotNull(Gl.glGetString(Gl.GL_VERSION));
			Assert.Equal(GameInstance.GameState.Demo, Globals.GameInstance.Gamestate);

			// The camera follows the demo ball, so it moves only while frames are drawn.
			float x = Globals.GameInstance.mXpos, y = Globals.GameInstance.mYpos;
			Pump(1);
			Assert.True(x != Globals.GameInstance.mXpos || y != Globals.GameInstance.mYpos);
			window.Close();
		}
	}
}

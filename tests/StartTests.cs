using System.Threading;
using System.Windows.Forms;
using Tao.OpenGl;
using Xunit;

namespace Arkanoid.Tests
{
	public class StartTests
	{
		[Fact]
		public void MainWindowOpensWithAContextAndTheDemoRuns()
		{
			MainWindow window = Globals.MainWindowInstance = new MainWindow();
			bool enabled = false, moved = false;
			string version = null;
			float x = 0, y = 0;
			// The panel repaints without end, which keeps timers from firing, so a thread looks
			// at the window twice, a second apart; the camera follows the demo ball only while
			// frames are drawn.
			new Thread(delegate()
			{
				Thread.Sleep(1000);
				window.Invoke(new MethodInvoker(delegate
				{
					enabled = window.OGLPanel.OpenGLEnabled;
					version = Gl.glGetString(Gl.GL_VERSION);
					x = Globals.GameInstance.mXpos;
					y = Globals.GameInstance.mYpos;
				}));
				Thread.Sleep(1000);
				window.Invoke(new MethodInvoker(delegate
				{
					moved = x != Globals.GameInstance.mXpos || y != Globals.GameInstance.mYpos;
					window.Close();
				}));
			}).Start();
			Application.Run(window);

			Assert.True(enabled);
			Assert.NotNull(version);
			Assert.Equal(GameInstance.GameState.Demo, Globals.GameInstance.Gamestate);
			Assert.True(moved);
		}
	}
}

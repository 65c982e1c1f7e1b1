using System.Collections;
using System.Reflection;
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
			bool enabled = false, moved = false, played = false, stayed = false, backToDemo = false;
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
					// A game, then back to the demo through the Game menu, with the menu music.
					window.OGLPanel.enableOpenGL(Globals.CampaignsBasePath + "Arcade.xml");
					played = Globals.GameInstance.Gamestate == GameInstance.GameState.BallOnShuttle;
					// Once disabled, a paint no longer moves the launched ball.
					Globals.GameInstance.OnMouseRelease(MouseButtons.Left);
					window.OGLPanel.disableOpenGL();
					Ball ball = (Ball)((ArrayList)typeof(GameInstance).GetField("mBalls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Globals.GameInstance))[0];
					float ballX = ball.Position.x;
					Thread.Sleep(50);
					typeof(OpenGLPanel).GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window.OGLPanel, new object[] { new PaintEventArgs(window.OGLPanel.CreateGraphics(), window.OGLPanel.ClientRectangle) });
					stayed = ball.Position.x == ballX;
					FieldInfo music = typeof(Music).GetField("PlayThread", BindingFlags.NonPublic | BindingFlags.Instance);
					object stopped = music.GetValue(Globals.Music);
					typeof(MainWindow).GetMethod("menuItemGameDemo_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(window, new object[] { null, null });
					backToDemo = Globals.GameInstance.DemoMode && music.GetValue(Globals.Music) != stopped && ((Thread)music.GetValue(Globals.Music)).IsAlive;
					window.Close();
				}));
			}).Start();
			Application.Run(window);

			Assert.True(enabled);
			Assert.NotNull(version);
			Assert.Equal(GameInstance.GameState.Demo, Globals.GameInstance.Gamestate);
			Assert.True(moved);
			Assert.True(played);
			Assert.True(stayed);
			Assert.True(backToDemo);
		}
	}
}

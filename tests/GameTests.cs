using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The game keeps its state process-wide (Globals, GameInstance.autoEvent, the GL context of the
// thread), so test classes that run it must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Arkanoid.Tests
{
	public class GameTests
	{
		private GameInstance game = Globals.GameInstance;

		/// <summary>
		/// GameInstance shows score, lives, level and balls only on screen, so the test reads them.
		/// </summary>
		private object Field(string name)
		{
			return typeof(GameInstance).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);
		}

		/// <summary>
		/// Runs 20 ms frames until done() holds; false when it never does.
		/// </summary>
		private bool Play(Func<bool> done, bool dodge)
		{
			for (int frame = 0; frame < 3000; frame++)
			{
				if (done())
					return true;
				// Keeps the shuttle on the other half of the field, so the ball is lost.
				if (dodge)
					game.OnMouseMove(((Ball)((ArrayList)Field("mBalls"))[0]).Position.x < 300 ? 800 : 0, 300);
				game.GameUpdate(0.02);
			}
			return false;
		}

		[Fact]
		public void ACampaignIsPlayedToGameOver()
		{
			// The ball launched from the shuttle's start place meets this block first; the
			// second level's block lies off the ball's way.
			LevelTests.Make(15, 14, 1).SaveToFile(Globals.LevelsBasePath + "gameTestsFirst.xml");
			LevelTests.Make(0, 0, 3).SaveToFile(Globals.LevelsBasePath + "gameTestsSecond.xml");
			Campaign campaign = new Campaign();
			campaign.levelNames.Add("gameTestsFirst.xml");
			campaign.levelNames.Add("gameTestsSecond.xml");
			campaign.SaveToFile(Path.Combine(Path.GetTempPath(), "gameTests.xml"));

			// Without a current context gluBuild2DMipmaps crashes, so the game gets one on a form
			// as OpenGLPanel does.
			IntPtr dc = IntPtr.Zero, rc = IntPtr.Zero;
			OpenGLHelper.WindowCreator.CreateRenderingContext(new Form().Handle, ref dc, ref rc);
			Assert.NotEqual(IntPtr.Zero, rc);
			game.GameInit(dc, 800, 600, campaign);
			game.GameRender();
			game.GameUpdate(0.02);
			Assert.Equal(GameInstance.GameState.BallOnShuttle, game.Gamestate);
			game.OnMouseRelease(MouseButtons.Left);
			Assert.Equal(GameInstance.GameState.BallInAir, game.Gamestate);

			// A broken soft block gives its 1 point and clears the level.
			Assert.True(Play(() => (int)Field("mPoints") > 0, false));
			Assert.Equal(1, (int)Field("mPoints"));
			Assert.True(Play(() => game.Gamestate == GameInstance.GameState.BallOnShuttle, false));
			Assert.EndsWith("gameTestsSecond.xml", ((Level)Field("mCurrentLevel")).filename);
			// The bonus of 100, less a point for each second the level ran.
			Assert.InRange((int)Field("mPoints"), 91, 101);
			game.GameRender();

			// Each lost ball costs a life, the last one ends the game.
			for (int lives = 2; lives >= 0; lives--)
			{
				game.OnMouseRelease(MouseButtons.Left);
				Assert.True(Play(() => (int)Field("mBallsTillDeath") == lives, true));
				Assert.NotEqual(GameInstance.GameState.BallInAir, game.Gamestate);
			}
			Assert.True(Play(() => game.Gamestate == GameInstance.GameState.GameOver, false));
			// Only the first game-over frame: the second opens the SubmitScore dialog.
			game.GameUpdate(0.02);
			Assert.Equal(GameInstance.GameState.GameOver, game.Gamestate);
			Assert.False(((Level)Field("mCurrentLevel")).LevelFinished());
		}

		[Fact]
		public void ABallMeetsABlockCornerWhenItsEdgeReachesIt()
		{
			// A ball of radius 8 moving 10 units straight at a corner 13 units away touches it
			// halfway.
			object[] args = { 8f, new Vector2(0, 0), new Vector2(10, 0), new Vector2(13, 0), null };
			Assert.True((bool)typeof(Ball).GetMethod("MovingCircleHitsPoint", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new Ball(), args));
			Assert.Equal(0.5, (double)args[4], 6);
		}
	}
}

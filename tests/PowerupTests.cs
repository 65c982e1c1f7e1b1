/*
 * Drives PowerupManager with plain Ball objects in an ArrayList and no rendering. It checks timed
 * expiry, wind scaled by its restore rate, and adding and stopping extra balls.
 */
using System.Collections;
using Xunit;

namespace Arkanoid.Tests
{
	public class PowerupTests
	{
		const int DestroyerBall = 2, Wind = 3, MultiBall = 5;

		[Fact]
		public void TimedPowerupEndsByItselfAndUndoesItsEffect()
		{
			ArrayList balls = new ArrayList { new Ball() };
			PowerupManager manager = new PowerupManager();
			manager.ActivatePowerup(DestroyerBall, 2, balls);
			manager.Update(1.5, balls);
			Assert.True(((Ball)balls[0]).IsDestroyerBall);
			// 1.5 + 1 = 2.5 s passes the duration of 2.
			manager.Update(1, balls);
			Assert.False(((Ball)balls[0]).IsDestroyerBall);
		}

		[Fact]
		public void WindRunsDownWindRestoreRateTimesAsFast()
		{
			ArrayList balls = new ArrayList { new Ball() };
			PowerupManager manager = new PowerupManager();
			manager.WindRestoreRate = 10;
			manager.ActivatePowerup(Wind, 10, balls);
			manager.Update(0.9, balls);
			Assert.True(((Ball)balls[0]).windAllowed);
			// A duration of 10 at rate 10 lasts about 1 s, so 0.9 s is inside it and 1.1 s is past
			// it.
			manager.Update(0.2, balls);
			Assert.False(((Ball)balls[0]).windAllowed);
		}

		[Fact]
		public void MultiBallAddsTwoBallsOfTheirOwnAndStoppingLeavesOne()
		{
			Ball first = new Ball();
			ArrayList balls = new ArrayList { first };
			PowerupManager manager = new PowerupManager();
			manager.ActivatePowerup(MultiBall, 10, balls);
			Assert.Equal(3, balls.Count);
			Ball added = (Ball)balls[1];
			Assert.NotSame(first.Position, added.Position);
			Assert.Equal(first.Position.x, added.Position.x);
			Assert.NotEqual(first.Direction.x, added.Direction.x, 3);
			// Moving the added ball must leave the first where it was.
			added.Position.x += 50;
			Assert.NotEqual(first.Position.x, added.Position.x);

			manager.StopPowerup(MultiBall, balls);
			Assert.Same(first, Assert.Single(balls));
		}
	}
}

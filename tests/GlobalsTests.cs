using Xunit;

namespace Arkanoid.Tests
{
	public class GlobalsTests
	{
		[Fact]
		public void GlobalsComeUpWithoutAWindow()
		{
			Assert.Equal(600, Globals.GameFieldSize[0]);
			Assert.True(Globals.Timer.GetElapsedSeconds >= 0);
		}
	}
}

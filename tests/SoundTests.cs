using System.Reflection;
using System.Threading;
using Xunit;

namespace Arkanoid.Tests
{
	public class SoundTests
	{
		[Fact]
		public void SoundsPlaySilentlyWithoutADevice()
		{
			string[] names = Globals.Sounds.GetAllSoundNames();
			Assert.Equal("None", names[0]);
			Assert.Contains("Block_Bounce", names);
			Globals.Sounds.Play("Block_Bounce", -1000);
			Globals.Sounds.Play("None", 0);
			Globals.Sounds.Play("No such sound", 0);
			Globals.Sounds.Play(Sounds.Event.Bounce_Wall, 1000);
		}

		[Fact]
		public void MusicPlaysANamedAndARandomTrackAndStops()
		{
			Music music = new Music();
			FieldInfo thread = typeof(Music).GetField("PlayThread", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (string name in new string[] { "Beat The Global Highscore", "" })
			{
				music.Play(name);
				Thread.Sleep(500);
				Assert.True(((Thread)thread.GetValue(music)).IsAlive);
			}
			music.Stop();
			Assert.True(((Thread)thread.GetValue(music)).Join(2000));
		}
	}
}

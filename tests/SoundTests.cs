/*
 * Checks the editor's sound name list, and that Music plays on a thread which Stop ends.
 */
using System.Reflection;
using System.Threading;
using Xunit;

namespace Arkanoid.Tests
{
	public class SoundTests
	{
		[Fact]
		public void TheEditorsSoundNamesBeginWithNone()
		{
			string[] names = Globals.Sounds.GetAllSoundNames();
			Assert.Equal("None", names[0]);
			Assert.Contains("Block_Bounce", names);
		}

		[Fact]
		public void MusicPlaysANamedAndARandomTrackAndStops()
		{
			Music music = new Music();
			FieldInfo thread = typeof(Music).GetField("PlayThread", BindingFlags.NonPublic | BindingFlags.Instance);
			// Plays a named track, then the empty name.
			foreach (string name in new string[] { "Beat The Global Highscore", "" })
			{
				music.Play(name);
				Thread.Sleep(500);
				Assert.True(((Thread)thread.GetValue(music)).IsAlive);
			}
			music.Stop();
			// Join gives false if the thread is still running after 2 s.
			Assert.True(((Thread)thread.GetValue(music)).Join(2000));
		}
	}
}

// SKELETON (sound): replaced by the real files, then deleted.
using System;
namespace Arkanoid
{
	public class Sounds
	{
		public enum Event { Level_Start, Game_Over, Ball_Lost, Bounce_Wall, Bounce_Shuttle, Collect_Powerup }
		public void Play(Event e) { throw new NotImplementedException(); }
		public void Play(Event e, int pan) { throw new NotImplementedException(); }
		public void Play(string name, int pan) { throw new NotImplementedException(); }
		public string[] GetAllSoundNames() { throw new NotImplementedException(); }
	}
	public class MP3Streaming
	{
		public string filename;
		public void start() { throw new NotImplementedException(); }
	}
}

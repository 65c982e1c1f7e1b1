using System;
using System.Collections;
using System.IO;
using Tao.OpenAl;

namespace Arkanoid
{
	/// <summary>
	/// Plays the WAV files of the sound folder through OpenAL; an event's file is named after it.
	/// Without an audio device nothing is loaded and every Play is silent.
	/// </summary>
	public class Sounds
	{
		public enum Event { Level_Start, Game_Over, Ball_Lost, Bounce_Wall, Bounce_Shuttle, Collect_Powerup }

		private Hashtable buffers = new Hashtable();
		private int[] sources = new int[16];
		private int nextSource;

		public Sounds()
		{
			if (Alut.alutInit() != Al.AL_TRUE)
				return;
			Al.alGenSources(sources.Length, sources);
			foreach (string file in Directory.GetFiles(Globals.SoundBasePath, "*.wav"))
				buffers[Path.GetFileNameWithoutExtension(file)] = Alut.alutCreateBufferFromFile(file);
		}

		public void Play(Event e)
		{
			Play(e, 0);
		}

		public void Play(Event e, int pan)
		{
			Play(e.ToString(), pan);
		}

		/// <summary>
		/// Plays the named sound; pan goes from -1000 (left) to 1000 (right).
		/// </summary>
		public void Play(string name, int pan)
		{
			if (!buffers.Contains(name))
				return;
			int source = sources[nextSource];
			nextSource = (nextSource + 1) % sources.Length;
			float x = Math.Max(-1f, Math.Min(1f, pan / 1000f));
			Al.alSourceStop(source);
			Al.alSourcei(source, Al.AL_BUFFER, (int)buffers[name]);
			// On the unit circle in front of the listener, so the angle follows the pan.
			Al.alSource3f(source, Al.AL_POSITION, x, 0, -(float)Math.Sqrt(1 - x * x));
			Al.alSourcePlay(source);
		}

		public string[] GetAllSoundNames()
		{
			ArrayList names = new ArrayList();
			names.Add("None");
			foreach (string file in Directory.GetFiles(Globals.SoundBasePath, "*.wav"))
				names.Add(Path.GetFileNameWithoutExtension(file));
			return (string[])names.ToArray(typeof(string));
		}
	}
}

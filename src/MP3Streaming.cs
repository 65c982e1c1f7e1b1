using System;
using System.Threading;
using Tao.OpenAl;
using Mp3Sharp;

namespace Arkanoid
{
	/// <summary>
	/// Plays an MP3 file through a streaming OpenAL source: a few buffers are queued and
	/// refilled with decoded PCM as the source uses them up.
	/// </summary>
	public class MP3Streaming
	{
		private const int BUFFER_COUNT = 4;
		private const int BUFFER_SIZE = 16384;

		public string filename;

		/// <summary>
		/// Plays the file to its end, then returns. Aborting the thread stops the source.
		/// </summary>
		public void start()
		{
			Mp3Stream stream = new Mp3Stream(filename);
			byte[] data = new byte[BUFFER_SIZE];
			int n;
			try
			{
				if (Alc.alcGetCurrentContext() == IntPtr.Zero)
				{
					// No audio device: the track passes in silence, in its own time.
					while ((n = stream.Read(data, 0, BUFFER_SIZE)) > 0)
						Thread.Sleep(n * 1000 / (stream.Frequency * stream.ChannelCount * 2));
					return;
				}
				Play(stream, data);
			}
			finally
			{
				stream.Close();
			}
		}

		private void Play(Mp3Stream stream, byte[] data)
		{
			int format = stream.ChannelCount == 2 ? Al.AL_FORMAT_STEREO16 : Al.AL_FORMAT_MONO16;
			int[] buffers = new int[BUFFER_COUNT];
			int source, n, processed, queued, state;
			Al.alGenSources(1, out source);
			Al.alGenBuffers(BUFFER_COUNT, buffers);
			try
			{
				for (int i = 0; i < BUFFER_COUNT && (n = stream.Read(data, 0, BUFFER_SIZE)) > 0; i++)
				{
					Al.alBufferData(buffers[i], format, data, n, stream.Frequency);
					Al.alSourceQueueBuffers(source, 1, ref buffers[i]);
				}
				Al.alSourcePlay(source);
				while (true)
				{
					Thread.Sleep(20);
					Al.alGetSourcei(source, Al.AL_BUFFERS_PROCESSED, out processed);
					for (; processed > 0; processed--)
					{
						int buffer = 0;
						Al.alSourceUnqueueBuffers(source, 1, ref buffer);
						if ((n = stream.Read(data, 0, BUFFER_SIZE)) > 0)
						{
							Al.alBufferData(buffer, format, data, n, stream.Frequency);
							Al.alSourceQueueBuffers(source, 1, ref buffer);
						}
					}
					Al.alGetSourcei(source, Al.AL_SOURCE_STATE, out state);
					if (state != Al.AL_PLAYING)
					{
						// Ran dry (or came to the end): go on if anything is still queued.
						Al.alGetSourcei(source, Al.AL_BUFFERS_QUEUED, out queued);
						if (queued == 0)
							break;
						Al.alSourcePlay(source);
					}
				}
			}
			finally
			{
				// Also reached when Music.Stop aborts the thread: silences the source.
				Al.alSourceStop(source);
				Al.alDeleteSources(1, ref source);
				Al.alDeleteBuffers(BUFFER_COUNT, buffers);
			}
		}
	}
}

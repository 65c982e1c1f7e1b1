// Stands in for Mp3Sharp (a managed MP3 decoder library, not served here): its Mp3Stream,
// reading 16-bit little-endian PCM, with the decoding handed on to NLayer.
using System;
using NLayer;

namespace Mp3Sharp
{
	public class Mp3Stream
	{
		private MpegFile file;
		private float[] samples = new float[0];

		public Mp3Stream(string fileName)
		{
			file = new MpegFile(fileName);
		}

		public int Frequency { get { return file.SampleRate; } }

		public short ChannelCount { get { return (short)file.Channels; } }

		public int Read(byte[] buffer, int offset, int count)
		{
			if (samples.Length < count / 2)
				samples = new float[count / 2];
			int n = file.ReadSamples(samples, 0, count / 2);
			for (int i = 0; i < n; i++)
			{
				short s = (short)(Math.Max(-1f, Math.Min(1f, samples[i])) * 32767);
				buffer[offset + 2 * i] = (byte)s;
				buffer[offset + 2 * i + 1] = (byte)(s >> 8);
			}
			return n * 2;
		}

		public void Close()
		{
			file.Dispose();
		}
	}
}

using System.IO;
using System.Security.Cryptography;

namespace Arkanoid
{
	/// <summary>
	/// Opens the game's data files for writing and reading, either plain or encrypted with
	/// Rijndael under a key built into the game.
	/// </summary>
	public class Crypter
	{
		private static byte[] mKey = { 0x5E, 0xA2, 0x19, 0xC4, 0x7B, 0x03, 0xE8, 0x62, 0x9F, 0x31, 0xD6, 0x4A, 0x88, 0x2C, 0xB7, 0x50 };
		private static byte[] mIV = { 0x13, 0x37, 0x20, 0x06, 0x5A, 0xC3, 0x91, 0x7E, 0x28, 0x4B, 0xD0, 0x66, 0xF1, 0x0A, 0x8D, 0x33 };

		public static TextWriter GetEncryptingTextWriter(string path, bool encrypt)
		{
			Stream stream = new FileStream(path, FileMode.Create);
			if (encrypt)
				stream = new CryptoStream(stream, new RijndaelManaged().CreateEncryptor(mKey, mIV), CryptoStreamMode.Write);
			return new StreamWriter(stream);
		}

		public static TextReader GetDecryptingTextReader(string path, bool encrypted)
		{
			byte[] md5;
			return GetDecryptingTextReader(path, encrypted, out md5);
		}

		/// <summary>
		/// md5 is the hash of the file's bytes as stored. A missing file throws
		/// FileNotFoundException.
		/// </summary>
		public static TextReader GetDecryptingTextReader(string path, bool encrypted, out byte[] md5)
		{
			byte[] data = File.ReadAllBytes(path);
			md5 = new MD5CryptoServiceProvider().ComputeHash(data);
			Stream stream = new MemoryStream(data);
			if (encrypted)
				stream = new CryptoStream(stream, new RijndaelManaged().CreateDecryptor(mKey, mIV), CryptoStreamMode.Read);
			return new StreamReader(stream);
		}
	}
}

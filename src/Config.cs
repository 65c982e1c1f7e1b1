using System;
using System.IO;
using System.Xml.Serialization;

namespace Arkanoid
{
	/// <summary>
	/// The player's settings, kept as XML beside the exe.
	/// </summary>
	public class Config
	{
		public LightingModel LightingModel = LightingModel.PerVertex;
		public int MaxTexSize = 1024;
		/// <summary>
		/// Milliseconds.
		/// </summary>
		public int WebServiceTimeout = 10000;
		public string UserName = Environment.UserName;

		/// <summary>
		/// Reads the settings; a missing file is written with the defaults.
		/// </summary>
		public static Config Load(string filename)
		{
			XmlSerializer xs = new XmlSerializer(typeof(Config));
			if (!File.Exists(filename))
			{
				Config config = new Config();
				using (TextWriter writer = new StreamWriter(filename))
					xs.Serialize(writer, config);
				return config;
			}
			using (TextReader reader = new StreamReader(filename))
				return (Config)xs.Deserialize(reader);
		}
	}
}

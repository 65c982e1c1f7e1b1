/*
 * Holds the state shared across the game: field sizes, the data folders, the settings and one
 * instance of each manager. Static field initializers run once, in the order written, so every
 * path is built before Config.Load and BlockTypes.LoadFromFile use it. MainWindowInstance is the
 * only field left unset here.
 */
using System;
using System.IO;

namespace Arkanoid
{
	/// <summary>
	/// Everything the game shares: sizes, data paths, settings and the managers. Creating it
	/// needs no window and no OpenGL context.
	/// </summary>
	public static class Globals
	{
		public static string GameVersion = "1.0";

		/// <summary>
		/// Width, height and depth of the game field.
		/// </summary>
		public static int[] GameFieldSize = new int[] { 600, 600, 108 };

		public static int OGLPanelWidth = 800;
		public static int OGLPanelHeight = 600;

		/// <summary>
		/// Trimming and then appending one separator leaves exactly one at the end, so a base
		/// directory of "C:\Game\" or "C:\Game" both give "C:\Game\".
		/// </summary>
		public static string BasePath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		public static string DataBasePath = BasePath + "Data" + Path.DirectorySeparatorChar;
		public static string CampaignsBasePath = DataBasePath + "Campaigns" + Path.DirectorySeparatorChar;
		public static string LevelsBasePath = DataBasePath + "Levels" + Path.DirectorySeparatorChar;
		public static string BlockTypesBasePath = DataBasePath;
		public static string TexBasePath = DataBasePath + "Textures" + Path.DirectorySeparatorChar;
		public static string SkinBasePath = DataBasePath + "Skins" + Path.DirectorySeparatorChar;
		public static string MusicBasePath = DataBasePath + "Music" + Path.DirectorySeparatorChar;
		public static string SoundBasePath = DataBasePath + "Sounds" + Path.DirectorySeparatorChar;
		public static string ModelBasePath = DataBasePath + "Models" + Path.DirectorySeparatorChar;
		public static string ParticleTexBasePath = DataBasePath + "Particles" + Path.DirectorySeparatorChar;

		/// <summary>
		/// Must stay below BasePath, since initializers run in order; if config.xml is missing it
		/// is written with the defaults.
		/// </summary>
		public static Config Config = Config.Load(BasePath + "config.xml");
		public static BlockTypes BlockTypes = BlockTypes.LoadFromFile();
		public static Skins Skins = new Skins();
		public static Sounds Sounds = new Sounds();
		public static Music Music = new Music();
		public static TextureManager Textures = new TextureManager();
		public static Models Models = new Models();
		public static HiPerfTimer Timer = new HiPerfTimer();
		public static GameInstance GameInstance = new GameInstance();
		public static MainWindow MainWindowInstance;
	}
}

/*
 * Keeps a campaign as an ordered list of level file names plus game and version tags, and stores
 * it as XML through Crypter's encrypting writer and decrypting reader. LoadFromFile deserializes a
 * campaign and records its path and the hash the reader returns. If the file is missing, it
 * instead creates an empty campaign and saves it at that path. The filename constructor loads a
 * copy and takes over its fields, and the indexer loads each level on demand.
 */
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Arkanoid
{
	/// <summary>
	/// Defines a campaign. This actually represents a list of levels.
	/// </summary>
	public class Campaign
	{
		private string mGAME = "EvraRel.Arkanoid";
		private string mGAME_VERSION = Globals.GameVersion;
        private byte mCampaignVersion = 1;
		/// <summary>
		/// Set only by LoadFromFile from the hash Crypter reports while decrypting; it stays null
		/// for a campaign built in memory.
		/// </summary>
		private  byte[] mMD5Hash;
		[XmlIgnore]
		public string filename = defaultfilename;
        /// <summary>
        /// Each entry is written as a Level element, and the indexer prefixes it with
        /// Globals.LevelsBasePath.
        /// </summary>
        [XmlArrayItem("Level", typeof(string))]
        public ArrayList levelNames = new ArrayList();

        #region properties

        public string GAME
        {
            get
            {
                return mGAME;
            }
            set
            {
                mGAME = value;
            }
        }

        public string GAME_VERSION
        {
            get
            {
                return mGAME_VERSION;
            }
            set
            {
                mGAME_VERSION = value;
            }
        }

        public byte CampaignVersion
        {
            get
            {
                return mCampaignVersion;
            }
            set
            {
                mCampaignVersion = value;
            }
        }

        [XmlIgnore]
        public byte[] MD5Hash
        {
            get 
            {
                return mMD5Hash; 
            }
        }

        #endregion

        public Campaign()
		{}

		/// <summary>
		/// Loads/Creates campaign.
		/// </summary>
		/// <param name="filename">The campaignfile. If it does not exist a new campaign is created.</param>
		public Campaign(string filename)
		{
			this.filename = filename;
			// A missing file makes LoadFromFile write a new campaign there, so this constructor
			// can create files on disk.
			Campaign loaded = LoadFromFile(filename);
			mGAME = loaded.mGAME;
			mGAME_VERSION = loaded.mGAME_VERSION;
			mCampaignVersion = loaded.mCampaignVersion;
			mMD5Hash = loaded.mMD5Hash;
			levelNames = loaded.levelNames;
		}

		public string Name
        {
			get
			{
				return Path.GetFileNameWithoutExtension(filename);
			}
		}

		/// <summary>
		/// Gets a level of this campaign
		/// </summary>
		/// <param name="index">0 based index</param>
		[XmlIgnore]
        public Level this[int index]
		{
			get
			{
				return Level.LoadFromFile(Globals.LevelsBasePath + this.levelNames[index].ToString());
			}
            set
            {
                // Stores the level's own filename, whereas the getter reads Globals.LevelsBasePath
                // followed by the stored name.
                this.levelNames[index] = value.filename;
            }
		}

		[XmlIgnore]
		public int LevelCount
		{
			get
			{
				return this.levelNames.Count;
			}
		}

        /// <summary>
		/// Saves this Campaign to xml
		/// </summary>
		public void SaveToFile(string campaignFilename)
		{
			this.filename = campaignFilename;
			XmlSerializer encoder = new XmlSerializer(typeof(Campaign));
			TextWriter textWriter = Crypter.GetEncryptingTextWriter(campaignFilename, false);
			// Every save stamps the running game's version, whatever version was loaded.
			GAME_VERSION = Globals.GameVersion;
			encoder.Serialize(textWriter, this);
			textWriter.Close();
		}
		
		public void SaveToFile()
		{
			SaveToFile(filename);
		}
		
		#region static methods
		public static Campaign LoadFromFile()
		{
			return LoadFromFile(defaultfilename);
		}
		
		public static Campaign LoadFromFile(string campaignFilename)
		{
            byte[] hash;
			try
			{
				XmlSerializer decoder = new XmlSerializer(typeof(Campaign));
				Campaign camp;
				// The reader also hands back the file's hash through its out parameter, which is
				// kept on the loaded campaign.
				using (TextReader textReader = Crypter.GetDecryptingTextReader(campaignFilename, false, out hash))
					camp = (Campaign)decoder.Deserialize(textReader);
				camp.filename = campaignFilename;
				camp.mMD5Hash = hash;
			  	return camp;
			}
			catch (FileNotFoundException)
			{
				Campaign camp = new Campaign();
				// Only FileNotFoundException is handled; any other read or XML error reaches the
				// caller.
				camp.SaveToFile(campaignFilename);
				return camp;
			}
		}
		#endregion


		/// <summary>
		/// This is static and set once from Globals.CampaignsBasePath, and it is also the starting
		/// filename of every instance.
		/// </summary>
		public static string defaultfilename = Globals.CampaignsBasePath + "newCampaign.xml";

		
	}


}

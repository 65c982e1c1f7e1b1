// SKELETON (web services): replaced by the real files, then deleted.
using System;
using System.Windows.Forms;
namespace Arkanoid
{
	public class SubmitScore : Form { public SubmitScore(int points, Campaign campaign) { throw new NotImplementedException(); } }
	public class SubmitLevel : Form { public SubmitLevel(string levelFilename) { throw new NotImplementedException(); } }
}
namespace Arkanoid.HighscoreWS
{
	public class GetHighscoreCompletedEventArgs : EventArgs { }
	public class GetHighscoresCompletedEventArgs : EventArgs { }
	public class GetHallOfFameCompletedEventArgs : EventArgs { }
	public class SubmitHighscoreCompletedEventArgs : EventArgs { }
	public class HighscoreEntry { public string PlayerName; public int Score; public DateTime SubmitDate; }
	public class Highscore : System.Web.Services.Protocols.SoapHttpClientProtocol
	{
		public ReturnCode GetHighscores(string campaignName, byte campaignVersion, string gamePassword, out HighscoreEntry[] entries) { throw new NotImplementedException(); }
	}
}
namespace Arkanoid.VersionWS { public class GetLastestVersionCompletedEventArgs : EventArgs { } }
namespace Arkanoid.LevelWS
{
	public class SubmitLevelCompletedEventArgs : EventArgs { }
	public class GetLevelListOnServerCompletedEventArgs : EventArgs { }
	public class GetLevelListForCampaignCompletedEventArgs : EventArgs { }
	public class GetLevelDataCompletedEventArgs : EventArgs { }
}
namespace Arkanoid.CampaignWS
{
	public class SubmitCampaignCompletedEventArgs : EventArgs { }
	public class GetCampaignListOnServerCompletedEventArgs : EventArgs { }
	public class GetCampaignDataCompletedEventArgs : EventArgs { }
}

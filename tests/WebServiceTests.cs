using System.IO;
using System.Net;
using System.Net.Sockets;
using Arkanoid.HighscoreWS;
using Xunit;

namespace Arkanoid.Tests
{
	/// <summary>
	/// Each test runs its own web-service stand-in, in process on a free port, knowing one
	/// campaign "Alpha" of version 2; the proxies are called as SubmitScore, Highscores and
	/// SubmitLevel call them.
	/// </summary>
	public class WebServiceTests
	{
		const string Key = "YOUR_HIGHSCORE_SERVICE_KEY";
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		string url;
		Campaign campaign;

		public WebServiceTests()
		{
			Directory.CreateDirectory(dir + "/campaigns");
			new Campaign { CampaignVersion = 2 }.SaveToFile(dir + "/campaigns/Alpha.xml");
			campaign = Campaign.LoadFromFile(dir + "/campaigns/Alpha.xml");
			url = Start();
		}

		string Start()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			WebServices.Server.Start(new string[] { port.ToString(), dir + "/campaigns", dir + "/store" });
			return "http://127.0.0.1:" + port + "/";
		}

		Highscore Proxy()
		{
			return new Highscore { Url = url, Timeout = Globals.Config.WebServiceTimeout };
		}

		ReturnCode Submit(string player, int score)
		{
			return Proxy().SubmitHighscore(campaign.Name, campaign.CampaignVersion, campaign.MD5Hash, player, score, Key);
		}

		[Fact]
		public void SubmittedScoresComeBackRankedTopTenAndLastBetweenRuns()
		{
			for (int i = 0; i < 11; i++)
				Assert.Equal(ReturnCode.OK, Submit("P" + i, i * 10));
			Assert.Equal(ReturnCode.OK, Submit("P0", 500));
			url = Start();

			HighscoreEntry[] entries;
			Assert.Equal(ReturnCode.OK, Proxy().GetHighscores("Alpha", 2, Key, out entries));
			Assert.Equal(10, entries.Length);
			Assert.Equal("P0", entries[0].PlayerName);
			Assert.Equal(500, entries[0].Score);
			Assert.Equal(100, entries[1].Score);
			Assert.Equal(20, entries[9].Score);
		}

		[Fact]
		public void RefusalsAreAnswered()
		{
			HighscoreEntry[] entries;
			Assert.Equal(ReturnCode.UnknownCampaign, Proxy().GetHighscores("Beta", 2, Key, out entries));
			Assert.Equal(ReturnCode.OldVersion, Proxy().GetHighscores("Alpha", 1, Key, out entries));
			Assert.Equal(ReturnCode.OK, Proxy().GetHighscores("Alpha", 2, Key, out entries));
			Assert.Empty(entries);

			Assert.Equal(ReturnCode.OK, Submit("Ann", 300));
			Assert.Equal(ReturnCode.NewScoreTooLow, Submit("Ann", 200));
			Assert.Equal(ReturnCode.Cheater, Proxy().SubmitHighscore("Alpha", 2, new byte[16], "Bob", 900, Key));

			LevelWS.LevelService levels = new LevelWS.LevelService { Url = url };
			Assert.Equal(LevelWS.ReturnCode.OK, levels.SubmitLevel("Wall", new byte[] { 1 }, "Ann", Key));
			Assert.Equal(LevelWS.ReturnCode.OK, levels.SubmitLevel("Wall", new byte[] { 2 }, "Ann", Key));
			Assert.Equal(LevelWS.ReturnCode.LevelFromOtherUserExists, levels.SubmitLevel("Wall", new byte[] { 3 }, "Bob", Key));
		}
	}
}

using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Arkanoid.Tests
{
	/// <summary>
	/// The dialogs as the game opens them. Each test runs its own web-service stand-in in process
	/// on a free port and gives the proxies its address under the setting names of the game's
	/// app.config, which the tests' own config lacks.
	/// </summary>
	public class WebServiceTests
	{
		string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public WebServiceTests()
		{
			// Highscores takes the main window's cursor.
			Globals.MainWindowInstance = Globals.MainWindowInstance ?? new MainWindow();
		}

		static int FreePort()
		{
			TcpListener free = new TcpListener(IPAddress.Loopback, 0);
			free.Start();
			int port = ((IPEndPoint)free.LocalEndpoint).Port;
			free.Stop();
			return port;
		}

		static void PointServicesAt(int port)
		{
			// Under Mono each read makes the settings anew until the first proxy has set up the
			// configuration that web services keep.
			new HighscoreWS.Highscore().Dispose();
			NameValueCollection settings = ConfigurationManager.AppSettings;
			typeof(NameObjectCollectionBase).GetProperty("IsReadOnly", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(settings, false);
			settings["Arkanoid.HighscoreWS.Highscore"] = "http://127.0.0.1:" + port + "/Highscore.asmx";
			settings["Arkanoid.LevelWS.LevelService"] = "http://127.0.0.1:" + port + "/LevelService.asmx";
		}

		void Serve(string campaigns)
		{
			int port = FreePort();
			WebServices.Server.Start(new string[] { port.ToString(), campaigns, dir + "/store" });
			PointServicesAt(port);
		}

		/// <summary>
		/// Shows the dialog, types the name, presses Submit and gives what the dialog then says.
		/// </summary>
		static string Submitted(Form dialog, string name)
		{
			dialog.Show();
			Application.DoEvents();
			EditorTests.All(dialog).OfType<TextBox>().Single().Text = name;
			EditorTests.All(dialog).OfType<Button>().Single(b => b.Text == "Submit").PerformClick();
			string said = ((Label)EditorTests.Get(dialog, "lblResult")).Text;
			dialog.Close();
			return said;
		}

		/// <summary>
		/// Selects the campaign (or, with null, shows the dialog) and waits until its ranking is
		/// fetched; gives what the dialog says over the ranking, or null when it says nothing.
		/// </summary>
		static string Fetched(Highscores highscores, string campaign)
		{
			if (campaign == null)
				highscores.Show();
			else
				highscores.cbCampaigns.SelectedItem = campaign;
			DateTime end = DateTime.Now.AddSeconds(20);
			do
				Application.DoEvents();
			while ((highscores.cbCampaigns.SelectedItem == null || !highscores.cbCampaigns.Enabled) && DateTime.Now < end);
			Label said = (Label)EditorTests.Get(highscores, "lblConnecting");
			return said.Visible ? said.Text : null;
		}

		[Fact]
		public void ASubmittedScoreIsListedInTheHighscores()
		{
			Serve(Globals.CampaignsBasePath);
			Campaign arcade = Campaign.LoadFromFile(Globals.CampaignsBasePath + "Arcade.xml");
			Assert.Equal("Your score has been submitted!", Submitted(new SubmitScore(300, arcade), "Ann"));

			Highscores highscores = new Highscores("Arcade");
			Assert.Null(Fetched(highscores, null));
			DataGridView grid = (DataGridView)EditorTests.Get(highscores, "dgHighscores");
			Assert.Contains(grid.Rows.Cast<DataGridViewRow>(), r => "Ann".Equals(r.Cells[1].Value) && 300.Equals(r.Cells[2].Value));
			// Night has no scores yet, which the server answers with a code of its own.
			Assert.Equal("No Highscores to show (NoScoreAvailable)", Fetched(highscores, "Night"));
			highscores.Close();
		}

		[Fact]
		public void HighscoresTellAnUnknownOrOutdatedCampaignAndAFailedConnection()
		{
			// The server knows a newer Arcade and no Night.
			Directory.CreateDirectory(dir + "/campaigns");
			new Campaign { CampaignVersion = 2 }.SaveToFile(dir + "/campaigns/Arcade.xml");
			Serve(dir + "/campaigns");

			Highscores highscores = new Highscores("Arcade");
			Assert.Equal("Your version of this campaign is outdated! Please update it, to view Highscores!", Fetched(highscores, null));
			Assert.Equal("This campaign is not listed on the server!", Fetched(highscores, "Night"));
			PointServicesAt(FreePort());
			Assert.Equal("Error connecting to global Highscores!", Fetched(highscores, "Arcade"));
			highscores.Close();
		}

		[Fact]
		public void HighscoresClosedDuringTheFetchLeaveTheGameRunning()
		{
			// A server that takes the request and never answers; the fetch ends at the timeout,
			// after the dialog is gone. An exception the worker let through would end the run.
			TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
			silent.Start();
			PointServicesAt(((IPEndPoint)silent.LocalEndpoint).Port);
			int timeout = Globals.Config.WebServiceTimeout;
			Globals.Config.WebServiceTimeout = 500;
			Highscores highscores = new Highscores("Arcade");
			highscores.Show();
			Application.DoEvents();
			highscores.Close();
			System.Threading.Thread.Sleep(2000);
			Globals.Config.WebServiceTimeout = timeout;
			silent.Stop();
			Assert.True(highscores.IsDisposed);
		}

		[Fact]
		public void ASubmittedLevelIsRefusedToAnotherUser()
		{
			Serve(dir);
			string file = dir + "/Wall.xml";
			LevelTests.Make(3, 2, 1).SaveToFile(file);
			Assert.Equal("Your level has been submitted!", Submitted(new SubmitLevel(file), "Ann"));
			Assert.Equal("Another user has already submitted a level of this name! Please save it under another name.", Submitted(new SubmitLevel(file), "Bob"));
		}
	}
}

/*
 * Game-over dialog that sends a campaign's points to the highscore web service, with the typed
 * name and the campaign's name, version and hash, and writes the answer into a label. The
 * Highscores button opens that campaign's list. If that dialog returns OK, the campaign picked
 * there is loaded from the campaigns folder into the running game and this dialog closes.
 */
using System;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Shown at game over: sends the points to the global highscore and can open the Highscores
	/// of the campaign, from where another campaign can be started.
	/// </summary>
	public class SubmitScore : Form
	{
		#region designer generated code

		private System.Windows.Forms.Label lblCampaign;
		private System.Windows.Forms.Label lblPoints;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Button btnHighscores;
		private System.Windows.Forms.Button btnClose;

		private void InitializeComponent()
		{
			this.lblCampaign = new System.Windows.Forms.Label();
			this.lblPoints = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblResult = new System.Windows.Forms.Label();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.btnHighscores = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblCampaign.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblCampaign.Location = new System.Drawing.Point(12, 12);
			this.lblCampaign.Size = new System.Drawing.Size(356, 24);
			this.lblPoints.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblPoints.Location = new System.Drawing.Point(12, 40);
			this.lblPoints.Size = new System.Drawing.Size(356, 24);
			this.lblName.Location = new System.Drawing.Point(12, 78);
			this.lblName.Size = new System.Drawing.Size(60, 20);
			this.lblName.Text = "Name:";
			this.txtName.Location = new System.Drawing.Point(78, 75);
			this.txtName.Size = new System.Drawing.Size(290, 20);
			this.lblResult.Location = new System.Drawing.Point(12, 108);
			this.lblResult.Size = new System.Drawing.Size(356, 40);
			this.btnSubmit.Location = new System.Drawing.Point(12, 156);
			this.btnSubmit.Size = new System.Drawing.Size(110, 28);
			this.btnSubmit.Text = "Submit";
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnHighscores.Location = new System.Drawing.Point(135, 156);
			this.btnHighscores.Size = new System.Drawing.Size(110, 28);
			this.btnHighscores.Text = "Highscores";
			this.btnHighscores.Click += new System.EventHandler(this.btnHighscores_Click);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(258, 156);
			this.btnClose.Size = new System.Drawing.Size(110, 28);
			this.btnClose.Text = "Close";
			this.AcceptButton = this.btnSubmit;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(380, 196);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblCampaign, this.lblPoints, this.lblName, this.txtName, this.lblResult, this.btnSubmit, this.btnHighscores, this.btnClose });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SubmitScore";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Game Over - Submit Score";
			this.ResumeLayout(false);
		}
		#endregion

		private int mPoints;
		private Campaign mCampaign;

		public SubmitScore(int points, Campaign campaign)
		{
			InitializeComponent();
			mPoints = points;
			mCampaign = campaign;
			lblCampaign.Text = "Campaign: " + campaign.Name;
			lblPoints.Text = "Points: " + points;
			txtName.Text = Globals.Config.UserName;
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			// An empty name is refused before any network call; only the exact empty string
			// counts, so a name of spaces passes.
			if (txtName.Text == "")
			{
				MessageBox.Show("Please enter your name!", "Submit Score");
				return;
			}
			Cursor = Cursors.WaitCursor;
			try
			{
				HighscoreWS.Highscore s = new HighscoreWS.Highscore();
				s.Timeout = Globals.Config.WebServiceTimeout; //milliseconds
				// Version and hash let the service answer OldVersion or Cheater; a code not
				// handled below leaves the result label as it was.
				switch (s.SubmitHighscore(mCampaign.Name, mCampaign.CampaignVersion, mCampaign.MD5Hash, txtName.Text, mPoints, "YOUR_HIGHSCORE_SERVICE_KEY"))
				{
					case HighscoreWS.ReturnCode.OK:
						lblResult.Text = "Your score has been submitted!";
						break;
					case HighscoreWS.ReturnCode.NewScoreTooLow:
						lblResult.Text = "You already hold a higher score in this campaign!";
						break;
					case HighscoreWS.ReturnCode.UnknownCampaign:
						lblResult.Text = "This campaign is not listed on the server!";
						break;
					case HighscoreWS.ReturnCode.OldVersion:
						lblResult.Text = "Your version of this campaign is outdated! Please update it, to submit scores!";
						break;
					case HighscoreWS.ReturnCode.Cheater:
						lblResult.Text = "Your campaign file differs from the one on the server, the score was refused!";
						break;
				}
			}
			catch
			{
				// Any exception from the call, a timeout included, ends here with this one
				// message.
				lblResult.Text = "Error connecting to global Highscores!";
			}
			Cursor = Cursors.Default;
		}

		private void btnHighscores_Click(object sender, System.EventArgs e)
		{
			Highscores highscores = new Highscores(mCampaign.Name);
			if (highscores.ShowDialog(this) == DialogResult.OK)
			{
				// The selected item's text is taken as the campaign file's name, and the loaded
				// campaign replaces the game's current one before this dialog closes.
				Globals.GameInstance.CurrentCampaign = Campaign.LoadFromFile(Globals.CampaignsBasePath + highscores.cbCampaigns.SelectedItem + ".xml");
				Close();
			}
		}
	}
}

/*
 * Shows a dialog of global highscores for a chosen campaign, fetched from a web service on a
 * worker thread. When the form is shown, every campaign XML file in the campaigns folder is
 * loaded, and each distinct campaign name goes into the combo box with its version. Each selection
 * change disables the controls, clears the table and starts a thread that calls the service and
 * fills ScoreTable. That thread sends label updates and the final rebinding back to the UI thread
 * with Invoke. The fields text, visible and PlayerInRow carry results from the worker to those UI
 * callbacks.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Threading;

namespace Arkanoid
{
	public class Highscores : Form
	{
		#region designer generated code

		private System.Windows.Forms.Panel panelCampaign;
		private System.Windows.Forms.Label lblCampaign;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel panelHighscores;
		private System.Windows.Forms.DataGridView dgHighscores;
		public System.Windows.Forms.ComboBox cbCampaigns;

		private System.ComponentModel.Container components;
		private System.Data.DataTable ScoreTable;
		private System.Data.DataColumn RankCol;
		private System.Data.DataColumn PlayerCol;
		private System.Data.DataColumn ScoreCol;
		private System.Data.DataColumn DateCol;
		private System.Windows.Forms.Label lblConnecting;
		private System.Windows.Forms.Button btnPlayNow;

		public Highscores()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code

		private void InitializeComponent()
		{
			this.panelCampaign = new System.Windows.Forms.Panel();
			this.btnPlayNow = new System.Windows.Forms.Button();
			this.cbCampaigns = new System.Windows.Forms.ComboBox();
			this.lblCampaign = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.panelHighscores = new System.Windows.Forms.Panel();
			this.lblConnecting = new System.Windows.Forms.Label();
			this.dgHighscores = new DataGridView();
			this.ScoreTable = new System.Data.DataTable();
			this.RankCol = new System.Data.DataColumn();
			this.PlayerCol = new System.Data.DataColumn();
			this.ScoreCol = new System.Data.DataColumn();
			this.DateCol = new System.Data.DataColumn();
			this.panelCampaign.SuspendLayout();
			this.panelHighscores.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgHighscores)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ScoreTable)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCampaign
			// 
			this.panelCampaign.Controls.Add(btnPlayNow);
			this.panelCampaign.Controls.Add(this.cbCampaigns);
			this.panelCampaign.Controls.Add(this.lblCampaign);
			this.panelCampaign.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelCampaign.Location = new System.Drawing.Point(0, 0);
			this.panelCampaign.Name = "panelCampaign";
			this.panelCampaign.Size = new System.Drawing.Size(515, 55);
			this.panelCampaign.TabIndex = 0;
			// 
			// btnPlayNow
			// 
			this.btnPlayNow.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnPlayNow.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnPlayNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold,  System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.btnPlayNow.Location = new System.Drawing.Point(381, 13);
			this.btnPlayNow.Name = "btnPlayNow";
			this.btnPlayNow.Size = new System.Drawing.Size(115, 32);
			this.btnPlayNow.TabIndex = 2;
			this.btnPlayNow.Text = "Play Now!";
			// 
			// cbCampaigns
			// 
			this.cbCampaigns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.cbCampaigns.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbCampaigns.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular,  System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.cbCampaigns.Location = new System.Drawing.Point(130, 13);
			this.cbCampaigns.Name = "cbCampaigns";
			this.cbCampaigns.Size = new System.Drawing.Size(232, 33);
			this.cbCampaigns.TabIndex = 1;
			this.cbCampaigns.SelectedIndexChanged += new System.EventHandler(this.cbCampaign_SelectedIndexChanged);
			// 
			// lblCampaign
			// 
			this.lblCampaign.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblCampaign.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F,  System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCampaign.Location = new System.Drawing.Point(13, 16);
			this.lblCampaign.Name = "lblCampaign";
			this.lblCampaign.Size = new System.Drawing.Size(270, 27);
			this.lblCampaign.TabIndex = 0;
			this.lblCampaign.Text = "Campaign";
			// 
			// splitter1
			// 
			this.splitter1.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitter1.Location = new System.Drawing.Point(0, 55);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(515, 2);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// 
			// panelHighscores
			// 
			this.panelHighscores.Controls.Add(this.lblConnecting);
			this.panelHighscores.Controls.Add(this.dgHighscores);
			this.panelHighscores.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelHighscores.Location = new System.Drawing.Point(0, 57);
			this.panelHighscores.Name = "panelHighscores";
			this.panelHighscores.Size = new System.Drawing.Size(515, 267);
			this.panelHighscores.TabIndex = 2;
			// 
			// lblConnecting
			// 
			this.lblConnecting.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.lblConnecting.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.lblConnecting.Location = new System.Drawing.Point(96, 83);
			this.lblConnecting.Name = "lblConnecting";
			this.lblConnecting.Size = new System.Drawing.Size(319, 76);
			this.lblConnecting.TabIndex = 1;
			this.lblConnecting.Text = "Connecting to Global Highscore, please wait ...";
			this.lblConnecting.Visible = false;
			// 
			// dgHighscores
			// 
			this.dgHighscores.AllowUserToAddRows = false;
			this.dgHighscores.AllowUserToDeleteRows = false;
			this.dgHighscores.AllowUserToResizeRows = false;
			this.dgHighscores.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dgHighscores.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgHighscores.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dgHighscores.Location = new System.Drawing.Point(0, 0);
			this.dgHighscores.Name = "dgHighscores";
			this.dgHighscores.ReadOnly = true;
			this.dgHighscores.RowHeadersVisible = false;
			this.dgHighscores.RowTemplate.Height = 24;
			this.dgHighscores.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgHighscores.Size = new System.Drawing.Size(515, 267);
			this.dgHighscores.TabIndex = 0;
			// 
			// ScoreTable
			// 
			this.ScoreTable.Columns.AddRange(new System.Data.DataColumn[] {
									this.RankCol,
									this.PlayerCol,
									this.ScoreCol,
									this.DateCol});
			this.ScoreTable.TableName = "Highscores";
			// 
			// RankCol
			// 
			this.RankCol.ColumnName = "Rank";
			// 
			// PlayerCol
			// 
			this.PlayerCol.ColumnName = "Player";
			// 
			// ScoreCol
			// 
			this.ScoreCol.ColumnName = "Score";
			this.ScoreCol.DataType = typeof(System.Int32);
			// 
			// DateCol
			// 
			this.DateCol.ColumnName = "Date";
			this.DateCol.DataType = typeof(System.DateTime);
			// 
			// Highscores
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(515, 312);
			this.Controls.Add(this.panelHighscores);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.panelCampaign);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MinimumSize = new System.Drawing.Size(408, 352);
			this.Name = "Highscores";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Highscores";
			// Shown, not Load: under Mono the form's handle is still being made during Load, so the
			// worker's Invoke would run on the worker thread.
			this.Shown += new System.EventHandler(this.Highscores_Load);
			this.panelCampaign.ResumeLayout(false);
			this.panelHighscores.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dgHighscores)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ScoreTable)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion
		
		/// <summary>
		/// Maps each campaign name to its version. It is filled on Shown and read by
		/// GetCampaignData.
		/// </summary>
		private Hashtable campaignVersions;
		
		private void Highscores_Load(object sender, System.EventArgs e)
		{
			campaignVersions = new Hashtable();
			
			string[] files = System.IO.Directory.GetFiles(Globals.CampaignsBasePath, "*.xml");
			foreach (string name in files)
			{
				Campaign c = Campaign.LoadFromFile(name);
				// A second file with the same campaign name is left out, as the name stands for
				// one campaign on the server.
				if (campaignVersions.ContainsKey(c.Name))
					continue;
				cbCampaigns.Items.Add(c.Name);
				campaignVersions.Add(c.Name, c.CampaignVersion);
			}
			
			// Selecting an item raises SelectedIndexChanged, which starts the first fetch.
			if (!this.mCampaignToSelect.Equals(""))
				this.cbCampaigns.SelectedItem = this.mCampaignToSelect;
			else if (this.cbCampaigns.Items.Count > 0)
				cbCampaigns.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Empty means no preselection; only the constructor that takes a name sets it.
		/// </summary>
		private string mCampaignToSelect = "";
		public Highscores(string campaignToSelect)
		{
			this.InitializeComponent();
			this.mCampaignToSelect = campaignToSelect;
		}

		/// <summary>
		/// Zero-based grid row of the configured user's entry from the last fetch, or -1 when
		/// absent. If the name appears more than once, the last match wins.
		/// </summary>
		private int PlayerInRow = -1;
		/// <summary>
		/// The worker writes visible and text, and Update_lblConnecting applies them to
		/// lblConnecting on the UI thread.
		/// </summary>
		private bool visible;
		private string text = "";
		private Cursor RememberedCursor;

		private void Update_lblConnecting()
		{
			lblConnecting.Text = text;
			lblConnecting.Visible = visible;
		}

		/// <summary>
		/// Runs on the UI thread after every fetch, whether it succeeded or failed. It rebinds the
		/// grid, undoes the SuspendLayout and wait cursor from cbCampaign_SelectedIndexChanged,
		/// re-enables the controls and highlights the user's row.
		/// </summary>
		private void DataGatheringComplete()
		{
			dgHighscores.DataSource = ScoreTable;
			dgHighscores.ResumeLayout();
			this.Cursor = this.RememberedCursor;
			this.cbCampaigns.Enabled = true;
			this.btnPlayNow.Enabled = true;
			
			if (PlayerInRow != -1)
			{
				dgHighscores.CurrentCell = dgHighscores.Rows[PlayerInRow].Cells[0];
				dgHighscores.Rows[PlayerInRow].Selected = true;
			}
		}
		
		private void GetCampaignData(string campaignName)
		{
			// Reset so that a row from the previous campaign is not highlighted.
			PlayerInRow = -1;
			MethodInvoker updatelblConnecting = new MethodInvoker(Update_lblConnecting);

			HighscoreWS.HighscoreEntry[] e;
			try
			{
				text = "Connecting to Global Highscore, please wait ...";
				visible = true;
				this.Invoke(updatelblConnecting);
				
				HighscoreWS.Highscore s = new HighscoreWS.Highscore();
				s.Timeout = Globals.Config.WebServiceTimeout; //milliseconds
				// The (byte) cast unboxes the stored version, so it works only if that version was
				// stored as a byte; otherwise it throws and the catch shows the error text.
				HighscoreWS.ReturnCode ret = s.GetHighscores(campaignName, (byte)campaignVersions[campaignName], "YOUR_HIGHSCORE_SERVICE_KEY", out e);
			
				switch (ret)
				{
					case HighscoreWS.ReturnCode.OK:
						// Ranks start at 1, and the row index is rank-1. For example, the third
						// entry is shown as "3.", and if it is the user's, PlayerInRow becomes 2.
						int rank = 0;
						foreach(HighscoreWS.HighscoreEntry hse in e)
						{
							rank++;
							ScoreTable.Rows.Add(new object[] { rank.ToString() + ".", hse.PlayerName, hse.Score, hse.SubmitDate });
							
							if (hse.PlayerName == Globals.Config.UserName)
								PlayerInRow = rank-1;
						}
						// Only success hides the label; every other case leaves it visible with
						// its message.
						visible = false;
						break;
						
					case HighscoreWS.ReturnCode.UnknownCampaign:
						text = "This campaign is not listed on the server!";
						break;
					
					case HighscoreWS.ReturnCode.OldVersion:
						text = "Your version of this campaign is outdated! Please update it, to view Highscores!";
						break;

					default:
						// Any other answer, such as NoScoreAvailable, is named to the user.
						text = "No Highscores to show (" + ret + ")";
						break;
				}
				this.Invoke(updatelblConnecting);
			}
			catch
			{
				text = "Error connecting to global Highscores!";
				this.Invoke(updatelblConnecting);
			}
			finally
			{
				// Placed in finally so the controls come back even after a failure.
				this.Invoke(new MethodInvoker(DataGatheringComplete));
			}
		}

		private void cbCampaign_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The controls stay disabled until DataGatheringComplete, so two fetches never run at
			// once.
			cbCampaigns.Enabled = false;
			btnPlayNow.Enabled = false;
			ScoreTable.Clear();
			dgHighscores.Refresh();
			// The grid stays unbound while the worker fills ScoreTable; DataGatheringComplete
			// binds it again.
			dgHighscores.DataSource = null;

			string currentCampaignName = this.cbCampaigns.SelectedItem.ToString();
			// The dialog may be closed before the fetch ends; Invoke then throws, and nothing is
			// left to show the result.
			Thread t = new Thread(new ThreadStart( () => { try { GetCampaignData(currentCampaignName); } catch (InvalidOperationException) { } } ));
			
			dgHighscores.SuspendLayout();
			// The cursor to restore is taken from the main window, not from this form.
			this.RememberedCursor = Globals.MainWindowInstance.Cursor; 
			this.Cursor = Cursors.WaitCursor;
			t.Start();

		}
	}
}

/*
 * Sends a saved level file to the level web service. The constructor shows the level's file name
 * and the configured user name. The Submit click reads the file's bytes only then and uploads them
 * under that name, writes the answer into the result label and leaves the dialog open.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Opened by the editor's "Submit Level ...": sends the saved level file to the global level
	/// service.
	/// </summary>
	public class SubmitLevel : Form
	{
		#region designer generated code

		private System.Windows.Forms.Label lblLevel;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.Label lblResult;
		private System.Windows.Forms.Button btnSubmit;
		private System.Windows.Forms.Button btnClose;

		private void InitializeComponent()
		{
			this.lblLevel = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.lblResult = new System.Windows.Forms.Label();
			this.btnSubmit = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblLevel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
			this.lblLevel.Location = new System.Drawing.Point(12, 12);
			this.lblLevel.Size = new System.Drawing.Size(356, 24);
			this.lblName.Location = new System.Drawing.Point(12, 50);
			this.lblName.Size = new System.Drawing.Size(60, 20);
			this.lblName.Text = "User:";
			this.txtName.Location = new System.Drawing.Point(78, 47);
			this.txtName.Size = new System.Drawing.Size(290, 20);
			this.lblResult.Location = new System.Drawing.Point(12, 80);
			this.lblResult.Size = new System.Drawing.Size(356, 40);
			this.btnSubmit.Location = new System.Drawing.Point(12, 128);
			this.btnSubmit.Size = new System.Drawing.Size(110, 28);
			this.btnSubmit.Text = "Submit";
			this.btnSubmit.Click += new System.EventHandler(this.btnSubmit_Click);
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(258, 128);
			this.btnClose.Size = new System.Drawing.Size(110, 28);
			this.btnClose.Text = "Close";
			this.AcceptButton = this.btnSubmit;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(380, 168);
			this.Controls.AddRange(new System.Windows.Forms.Control[] { this.lblLevel, this.lblName, this.txtName, this.lblResult, this.btnSubmit, this.btnClose });
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "SubmitLevel";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Submit Level";
			this.ResumeLayout(false);
		}
		#endregion

		private string mLevelFilename;

		public SubmitLevel(string levelFilename)
		{
			InitializeComponent();
			mLevelFilename = levelFilename;
			lblLevel.Text = "Level: " + Path.GetFileNameWithoutExtension(levelFilename);
			txtName.Text = Globals.Config.UserName;
		}

		private void btnSubmit_Click(object sender, System.EventArgs e)
		{
			if (txtName.Text == "")
			{
				MessageBox.Show("Please enter your name!", "Submit Level");
				return;
			}
			Cursor = Cursors.WaitCursor;
			try
			{
				LevelWS.LevelService s = new LevelWS.LevelService();
				// The call runs synchronously on the UI thread, so this timeout bounds how long
				// the window stays frozen.
				s.Timeout = Globals.Config.WebServiceTimeout; //milliseconds
				switch (s.SubmitLevel(Path.GetFileNameWithoutExtension(mLevelFilename), File.ReadAllBytes(mLevelFilename), txtName.Text, "YOUR_LEVEL_SERVICE_KEY"))
				{
					case LevelWS.ReturnCode.OK:
						lblResult.Text = "Your level has been submitted!";
						break;
					// A return code not listed here leaves the result label as it was.
					case LevelWS.ReturnCode.LevelFromOtherUserExists:
						lblResult.Text = "Another user has already submitted a level of this name! Please save it under another name.";
						break;
				}
			}
			catch
			{
				// A failed file read also lands here, because the read happens inside the try.
				lblResult.Text = "Error connecting to the global level service!";
			}
			Cursor = Cursors.Default;
		}
	}
}

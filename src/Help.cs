/*
 * A resizable dialog that reads a whole text file into a read-only, scrolling box. The file is
 * read in the constructor, before the dialog is shown. Escape closes it through CancelButton.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// Shows a text file read-only.
	/// </summary>
	public class Help : Form
	{
		/// <summary>
		/// The help file beside the exe.
		/// </summary>
		public static string helpFilename = "Help.txt";

		#region designer generated code

		private System.Windows.Forms.TextBox tbxHelp;
		private System.Windows.Forms.Button btnClose;

		public Help(string path)
		{
			InitializeComponent();
			tbxHelp.Text = File.ReadAllText(path);
		}

		private void InitializeComponent()
		{
			this.tbxHelp = new System.Windows.Forms.TextBox();
			this.btnClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// tbxHelp
			// 
			this.tbxHelp.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.tbxHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tbxHelp.Location = new System.Drawing.Point(8, 8);
			this.tbxHelp.Multiline = true;
			this.tbxHelp.Name = "tbxHelp";
			this.tbxHelp.ReadOnly = true;
			this.tbxHelp.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.tbxHelp.Size = new System.Drawing.Size(604, 380);
			this.tbxHelp.TabIndex = 1;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(532, 396);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(80, 28);
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "Close";
			// 
			// Help
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(620, 432);
			this.Controls.Add(this.tbxHelp);
			this.Controls.Add(this.btnClose);
			this.Name = "Help";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Help";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}

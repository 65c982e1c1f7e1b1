using System;
using System.IO;
using System.Windows.Forms;

namespace Arkanoid
{
	/// <summary>
	/// The main window: the OpenGL panel running the demo or a game, and the Game menu.
	/// </summary>
	public class MainWindow : System.Windows.Forms.Form
	{
		public OpenGLPanel OGLPanel;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemGame;
		private System.Windows.Forms.MenuItem menuItemGamePlay;
		private System.Windows.Forms.MenuItem menuItemGameDemo;
		private System.Windows.Forms.MenuItem menuItemGameLevelEditor;
		private System.Windows.Forms.MenuItem menuItemGameSeparator;
		private System.Windows.Forms.MenuItem menuItemGameExit;
		private System.ComponentModel.IContainer components;

		public MainWindow()
		{
			// Under Mono the form's window must exist before the panel makes its own, or the
			// panel's endless repaint keeps the menu from ever being painted.
			CreateHandle();
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.OGLPanel = new OpenGLPanel(this.components);
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemGame = new System.Windows.Forms.MenuItem();
			this.menuItemGamePlay = new System.Windows.Forms.MenuItem();
			this.menuItemGameDemo = new System.Windows.Forms.MenuItem();
			this.menuItemGameLevelEditor = new System.Windows.Forms.MenuItem();
			this.menuItemGameSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemGameExit = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// OGLPanel
			// 
			this.OGLPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.OGLPanel.Location = new System.Drawing.Point(0, 0);
			this.OGLPanel.Name = "OGLPanel";
			this.OGLPanel.Size = new System.Drawing.Size(800, 600);
			this.OGLPanel.TabIndex = 0;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItemGame});
			// 
			// menuItemGame
			// 
			this.menuItemGame.Index = 0;
			this.menuItemGame.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemGamePlay,
																						 this.menuItemGameDemo,
																						 this.menuItemGameLevelEditor,
																						 this.menuItemGameSeparator,
																						 this.menuItemGameExit});
			this.menuItemGame.Text = "Game";
			this.menuItemGame.Popup += new System.EventHandler(this.PauseRepaint);
			this.mainMenu1.Collapse += new System.EventHandler(this.ResumeRepaint);
			// 
			// menuItemGamePlay
			// 
			this.menuItemGamePlay.Index = 0;
			this.menuItemGamePlay.Text = "Play...";
			this.menuItemGamePlay.Click += new System.EventHandler(this.menuItemGamePlay_Click);
			// 
			// menuItemGameDemo
			// 
			this.menuItemGameDemo.Index = 1;
			this.menuItemGameDemo.Text = "Demo";
			this.menuItemGameDemo.Click += new System.EventHandler(this.menuItemGameDemo_Click);
			// 
			// menuItemGameLevelEditor
			// 
			this.menuItemGameLevelEditor.Index = 2;
			this.menuItemGameLevelEditor.Text = "Level Editor...";
			this.menuItemGameLevelEditor.Click += new System.EventHandler(this.menuItemGameLevelEditor_Click);
			// 
			// menuItemGameSeparator
			// 
			this.menuItemGameSeparator.Index = 3;
			this.menuItemGameSeparator.Text = "-";
			// 
			// menuItemGameExit
			// 
			this.menuItemGameExit.Index = 4;
			this.menuItemGameExit.Text = "Exit";
			this.menuItemGameExit.Click += new System.EventHandler(this.menuItemGameExit_Click);
			// 
			// MainWindow
			// 
			this.ClientSize = new System.Drawing.Size(800, 600);
			this.Controls.Add(this.OGLPanel);
			this.KeyPreview = true;
			this.Menu = this.mainMenu1;
			this.Name = "MainWindow";
			this.Text = "Beat The Global Highscore";
			this.Load += new System.EventHandler(this.MainWindow_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.MainWindow_KeyUp);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The demo plays the first campaign file in name order.
		/// </summary>
		private static string FirstCampaign()
		{
			string[] files = Directory.GetFiles(Globals.CampaignsBasePath, "*.xml");
			Array.Sort(files);
			return files[0];
		}

		private void MainWindow_Load(object sender, System.EventArgs e)
		{
			Globals.Music.Play("Beat The Global Highscore");
			OGLPanel.enableOpenGLDemo(FirstCampaign());
		}

		/// <summary>
		/// Under Mono the panel's endless repaint leaves no turn to paint any other window, so the
		/// demo stands still while a menu, a dialog or the editor is open.
		/// </summary>
		private void PauseRepaint(object sender, System.EventArgs e)
		{
			Globals.GameInstance.Pause = true;
		}

		private void ResumeRepaint(object sender, System.EventArgs e)
		{
			if (Globals.GameInstance.DemoMode && !editorOpen)
			{
				Globals.GameInstance.Pause = false;
				OGLPanel.Invalidate();
			}
		}

		private bool editorOpen;

		private void menuItemGamePlay_Click(object sender, System.EventArgs e)
		{
			PauseRepaint(sender, e);
			Highscores highscores = new Highscores();
			// "Play Now!" closes the dialog with OK; campaign files are named after the campaign.
			if (highscores.ShowDialog(this) == DialogResult.OK)
				OGLPanel.enableOpenGL(Globals.CampaignsBasePath + highscores.cbCampaigns.SelectedItem + ".xml");
			else
				ResumeRepaint(sender, e);
		}

		private void menuItemGameDemo_Click(object sender, System.EventArgs e)
		{
			OGLPanel.disableOpenGL();
			OGLPanel.enableOpenGLDemo(FirstCampaign());
		}

		private void menuItemGameLevelEditor_Click(object sender, System.EventArgs e)
		{
			LevelEditor editor = new LevelEditor();
			editorOpen = true;
			PauseRepaint(sender, e);
			editor.FormClosed += delegate { editorOpen = false; ResumeRepaint(sender, e); };
			editor.Show();
		}

		private void menuItemGameExit_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void MainWindow_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The pointer is held only during a game, so Escape frees it there and pauses.
			if (e.KeyCode == Keys.Escape && OGLPanel.CursorCaptured)
				OGLPanel.FreeCursorFromPanel();
			Globals.GameInstance.OnKeyPress(e.KeyCode);
		}

		private void MainWindow_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			Globals.GameInstance.OnKeyRelease(e.KeyCode);
		}
	}
}

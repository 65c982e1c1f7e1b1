/*
 * Provides a form for editing a 16 by 16 block grid and the shared block-type table. The level,
 * the current block type and the selected cell are held in fields. Mouse input on panelLevel
 * writes cells and moves the selection. The combo boxes write their choice straight into the
 * level, the selected cell or the current entry of Globals.BlockTypes. The grid is drawn into a
 * DBGraphics buffer that is copied to the panel on each Paint. GenerateComboboxItemLists must run
 * whenever the level object is replaced, and before ChangeCurrentBlockType, because the latter
 * selects items from those lists.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Media;
using System.IO;

namespace Arkanoid
{
	/// <summary>
	/// Editor form for creating and editing levels.
	/// </summary>
	public class LevelEditor : System.Windows.Forms.Form
	{
        /// <summary>
        /// A cell is drawn 20 by 10 pixels on a pitch of 22 by 12, which leaves a 2 pixel gap; the
        /// drawing and hit-test code uses the literal pitches 22 and 12.
        /// </summary>
        private const int size_X = 20;
        private const int size_Y = 10; 
        private const int space_X = 2;
        private const int space_Y = 2; 


        private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItemLevel;
		private System.Windows.Forms.MenuItem menuItemLevelNew;
		private System.Windows.Forms.MenuItem menuItemLevelSave;
		private System.Windows.Forms.MenuItem menuItemLevelOpen;
		private System.Windows.Forms.MenuItem menuItemLevelSaveAs;
		private System.Windows.Forms.MenuItem menuItemEvraRel;
		private System.Windows.Forms.MenuItem menuItemEvraRelSubmit;
		private System.Windows.Forms.MenuItem menuItemHelp;
		private System.Windows.Forms.MenuItem menuItemHelpAbout;
		private System.Windows.Forms.MenuItem menuItemHelpHelp;
		private System.Windows.Forms.Panel panelLevel;
        /// <summary>
        /// The level being edited; it is replaced by New and Open, after which the combo lists are
        /// rebuilt against the new object.
        /// </summary>
        Level level;
		/// <summary>
		/// Index into Globals.BlockTypes; left clicks paint this type and the block-type combos
		/// edit this entry.
		/// </summary>
		int currentBlockType;
		/// <summary>
		/// Cell coordinates, each in 0..15, of the cell whose power-up comboBoxBlockPowerup shows
		/// and edits.
		/// </summary>
		int selectedBlock_X;
		int selectedBlock_Y;

        /// <summary>
        /// Filled with the panel's background colour to clear the buffer before each redraw.
        /// </summary>
        SolidBrush brush;
        Pen pen;
        /// <summary>
        /// Off-screen buffer; DrawLevel draws into its g and panelLevel_Paint copies it to the
        /// screen.
        /// </summary>
        DBGraphics panelLevelGraphics;

        private System.Windows.Forms.OpenFileDialog openLevelDialog;
		private System.Windows.Forms.SaveFileDialog  saveLevelDialog;
		private System.Windows.Forms.GroupBox groupBoxLevel;
		private System.Windows.Forms.MenuItem menuItemBlockTypes;
		private System.Windows.Forms.MenuItem menuItemBlockTypesOpen;
		private System.Windows.Forms.MenuItem menuItemBlockTypesSave;
		private System.Windows.Forms.MenuItem menuItemBlockTypesSaveAs;
        private System.Windows.Forms.MenuItem menuItemEvraRelExit;
		private System.Windows.Forms.MenuItem menuItemEvraRelSeparator;
		private System.Windows.Forms.MenuItem menuItemBlockTypesNew;
		private System.Windows.Forms.MenuItem menuItemBlockTypesAdd;
		private System.Windows.Forms.OpenFileDialog addTextureDialog;
		private System.Windows.Forms.Label lblHealth;
		private System.Windows.Forms.Label lblPowerUp;
		private System.Windows.Forms.Label lblBounceSound;
		private System.Windows.Forms.Label lblDestroySound;
		private System.Windows.Forms.ComboBox comboBoxTexture;
		private System.Windows.Forms.ComboBox comboBoxHealth;
		private System.Windows.Forms.ComboBox comboBoxPowerUp;
		private System.Windows.Forms.ComboBox comboBoxBounceSound;
		private System.Windows.Forms.ComboBox comboBoxDestroySound;
		private System.Windows.Forms.Panel panelBlockDetails;
		private System.Windows.Forms.Panel panelLevelEditor;
		private System.Windows.Forms.ComboBox comboBoxBlockTypeName;
		private System.Windows.Forms.Label lblPoints;
		private System.Windows.Forms.ComboBox comboBoxPoints;
		private System.Windows.Forms.Label lblSkin;
		private System.Windows.Forms.ComboBox comboBoxSkin;
		private System.Windows.Forms.Label lblMusic;
		private System.Windows.Forms.ComboBox comboBoxMusic;
		private System.Windows.Forms.Label lblLevelPoints;
		private System.Windows.Forms.TextBox tbxLevelFinishPoints;
		private System.Windows.Forms.PictureBox pbCurrentBlockTypeTexture;
		private System.Windows.Forms.GroupBox groupBoxBlockType;
		private System.Windows.Forms.GroupBox groupBoxBlock;
		private System.Windows.Forms.ComboBox comboBoxBlockPowerup;
		private System.Windows.Forms.Label lblBlockPowerup;
		private System.ComponentModel.IContainer components;
        
		public LevelEditor()
		{
			InitializeComponent();

            saveLevelDialog.InitialDirectory = Globals.LevelsBasePath;
            openLevelDialog.InitialDirectory = Globals.LevelsBasePath;
            addTextureDialog.InitialDirectory = Globals.TexBasePath;

			// The level must be loaded before GenerateComboboxItemLists, which reads its skin,
			// music and selected cell.
			level = Level.LoadFromFile();

			panelLevel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PanelLevel_MouseDown);
			// MouseMove shares the MouseDown handler, so dragging with a button held keeps
			// painting or selecting; plain movement reports no button and matches no case in the
			// switch.
			panelLevel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PanelLevel_MouseDown);
			comboBoxBlockTypeName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.comboBoxBlockTypeName_KeyUp);

			brush = new SolidBrush(panelLevel.BackColor);
            pen = new Pen(Color.Violet, 5);

			panelLevelGraphics = new DBGraphics();			

			GenerateComboboxItemLists();

			// Runs after the lists exist, so the selections it makes can find their items.
			ChangeCurrentBlockType(0);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LevelEditor));
			this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
			this.menuItemEvraRel = new System.Windows.Forms.MenuItem();
			this.menuItemEvraRelSubmit = new System.Windows.Forms.MenuItem();
			this.menuItemEvraRelSeparator = new System.Windows.Forms.MenuItem();
			this.menuItemEvraRelExit = new System.Windows.Forms.MenuItem();
			this.menuItemLevel = new System.Windows.Forms.MenuItem();
			this.menuItemLevelNew = new System.Windows.Forms.MenuItem();
			this.menuItemLevelOpen = new System.Windows.Forms.MenuItem();
			this.menuItemLevelSave = new System.Windows.Forms.MenuItem();
			this.menuItemLevelSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypes = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypesAdd = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypesNew = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypesOpen = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypesSave = new System.Windows.Forms.MenuItem();
			this.menuItemBlockTypesSaveAs = new System.Windows.Forms.MenuItem();
			this.menuItemHelp = new System.Windows.Forms.MenuItem();
			this.menuItemHelpAbout = new System.Windows.Forms.MenuItem();
			this.menuItemHelpHelp = new System.Windows.Forms.MenuItem();
			this.openLevelDialog = new System.Windows.Forms.OpenFileDialog();
			this.saveLevelDialog = new System.Windows.Forms.SaveFileDialog();
			this.addTextureDialog = new System.Windows.Forms.OpenFileDialog();
			this.panelLevelEditor = new System.Windows.Forms.Panel();
			this.groupBoxBlock = new System.Windows.Forms.GroupBox();
			this.comboBoxBlockPowerup = new System.Windows.Forms.ComboBox();
			this.lblBlockPowerup = new System.Windows.Forms.Label();
			this.groupBoxBlockType = new System.Windows.Forms.GroupBox();
			this.panelBlockDetails = new System.Windows.Forms.Panel();
			this.pbCurrentBlockTypeTexture = new System.Windows.Forms.PictureBox();
			this.comboBoxPoints = new System.Windows.Forms.ComboBox();
			this.lblPoints = new System.Windows.Forms.Label();
			this.comboBoxBlockTypeName = new System.Windows.Forms.ComboBox();
			this.comboBoxDestroySound = new System.Windows.Forms.ComboBox();
			this.comboBoxBounceSound = new System.Windows.Forms.ComboBox();
			this.comboBoxPowerUp = new System.Windows.Forms.ComboBox();
			this.comboBoxHealth = new System.Windows.Forms.ComboBox();
			this.lblBounceSound = new System.Windows.Forms.Label();
			this.lblDestroySound = new System.Windows.Forms.Label();
			this.lblHealth = new System.Windows.Forms.Label();
			this.lblPowerUp = new System.Windows.Forms.Label();
			this.comboBoxTexture = new System.Windows.Forms.ComboBox();
			this.groupBoxLevel = new System.Windows.Forms.GroupBox();
			this.tbxLevelFinishPoints = new System.Windows.Forms.TextBox();
			this.lblLevelPoints = new System.Windows.Forms.Label();
			this.comboBoxMusic = new System.Windows.Forms.ComboBox();
			this.lblMusic = new System.Windows.Forms.Label();
			this.comboBoxSkin = new System.Windows.Forms.ComboBox();
			this.lblSkin = new System.Windows.Forms.Label();
			this.panelLevel = new System.Windows.Forms.Panel();
			this.panelLevelEditor.SuspendLayout();
			this.groupBoxBlock.SuspendLayout();
			this.groupBoxBlockType.SuspendLayout();
			this.panelBlockDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbCurrentBlockTypeTexture)).BeginInit();
			this.groupBoxLevel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemEvraRel,
                                                                                      this.menuItemLevel,
                                                                                      this.menuItemBlockTypes,
                                                                                      this.menuItemHelp});
			// 
			// menuItemEvraRel
			// 
			this.menuItemEvraRel.Index = 0;
			this.menuItemEvraRel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                           this.menuItemEvraRelSubmit,
                                                                                           this.menuItemEvraRelSeparator,
                                                                                           this.menuItemEvraRelExit});
			this.menuItemEvraRel.Text = "Global";
			// 
			// menuItemEvraRelSubmit
			// 
			this.menuItemEvraRelSubmit.Index = 0;
			this.menuItemEvraRelSubmit.Text = "Submit Level ...";
			this.menuItemEvraRelSubmit.Click += new System.EventHandler(this.menuItemEvraRelSubmit_Click);
			// 
			// menuItemEvraRelSeparator
			// 
			this.menuItemEvraRelSeparator.Index = 1;
			this.menuItemEvraRelSeparator.Text = "-";
			// 
			// menuItemEvraRelExit
			// 
			this.menuItemEvraRelExit.Index = 2;
			this.menuItemEvraRelExit.Text = "Exit";
			this.menuItemEvraRelExit.Click += new System.EventHandler(this.menuItemEvraRelExit_Click);
			// 
			// menuItemLevel
			// 
			this.menuItemLevel.Index = 1;
			this.menuItemLevel.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                          this.menuItemLevelNew,
                                                                                          this.menuItemLevelOpen,
                                                                                          this.menuItemLevelSave,
                                                                                          this.menuItemLevelSaveAs});
			this.menuItemLevel.Text = "Level";
			// 
			// menuItemLevelNew
			// 
			this.menuItemLevelNew.Index = 0;
			this.menuItemLevelNew.Text = "New";
			this.menuItemLevelNew.Click += new System.EventHandler(this.menuItemLevelNew_Click);
			// 
			// menuItemLevelOpen
			// 
			this.menuItemLevelOpen.Index = 1;
			this.menuItemLevelOpen.Text = "Open...";
			this.menuItemLevelOpen.Click += new System.EventHandler(this.menuItemLevelOpen_Click);
			// 
			// menuItemLevelSave
			// 
			this.menuItemLevelSave.Index = 2;
			this.menuItemLevelSave.Text = "Save";
			this.menuItemLevelSave.Click += new System.EventHandler(this.menuItemLevelSave_Click);
			// 
			// menuItemLevelSaveAs
			// 
			this.menuItemLevelSaveAs.Index = 3;
			this.menuItemLevelSaveAs.Text = "Save as...";
			this.menuItemLevelSaveAs.Click += new System.EventHandler(this.menuItemLevelSaveAs_Click);
			// 
			// menuItemBlockTypes
			// 
			this.menuItemBlockTypes.Index = 2;
			this.menuItemBlockTypes.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                               this.menuItemBlockTypesAdd,
                                                                                               this.menuItemBlockTypesNew,
                                                                                               this.menuItemBlockTypesOpen,
                                                                                               this.menuItemBlockTypesSave,
                                                                                               this.menuItemBlockTypesSaveAs});
			this.menuItemBlockTypes.Text = "BlockTypes";
			// 
			// menuItemBlockTypesAdd
			// 
			this.menuItemBlockTypesAdd.Index = 0;
			this.menuItemBlockTypesAdd.Text = "Add new BlockType";
			this.menuItemBlockTypesAdd.Click += new System.EventHandler(this.menuItemBlockTypesAdd_Click);
			// 
			// menuItemBlockTypesNew
			// 
			this.menuItemBlockTypesNew.Enabled = false;
			this.menuItemBlockTypesNew.Index = 1;
			this.menuItemBlockTypesNew.Text = "New";
			// 
			// menuItemBlockTypesOpen
			// 
			this.menuItemBlockTypesOpen.Enabled = false;
			this.menuItemBlockTypesOpen.Index = 2;
			this.menuItemBlockTypesOpen.Text = "Open...";
			// 
			// menuItemBlockTypesSave
			// 
			this.menuItemBlockTypesSave.Index = 3;
			this.menuItemBlockTypesSave.Text = "Save";
			this.menuItemBlockTypesSave.Click += new System.EventHandler(this.menuItemBlockTypesSave_Click);
			// 
			// menuItemBlockTypesSaveAs
			// 
			this.menuItemBlockTypesSaveAs.Enabled = false;
			this.menuItemBlockTypesSaveAs.Index = 4;
			this.menuItemBlockTypesSaveAs.Text = "Save as...";
			// 
			// menuItemHelp
			// 
			this.menuItemHelp.Index = 3;
			this.menuItemHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                         this.menuItemHelpAbout,
                                                                                         this.menuItemHelpHelp});
			this.menuItemHelp.Text = "Help";
			// 
			// menuItemHelpAbout
			// 
			this.menuItemHelpAbout.Index = 0;
			this.menuItemHelpAbout.Text = "About";
			this.menuItemHelpAbout.Click += new System.EventHandler(this.menuItemHelpAbout_Click);
			// 
			// menuItemHelpHelp
			// 
			this.menuItemHelpHelp.Index = 1;
			this.menuItemHelpHelp.Text = "Help";
			this.menuItemHelpHelp.Click += new System.EventHandler(this.menuItemHelpHelp_Click);
			// 
			// openLevelDialog
			// 
			this.openLevelDialog.DefaultExt = "*.xml";
			this.openLevelDialog.Filter = "xml |*.xml|XML|*.XML";
			// 
			// saveLevelDialog
			// 
			this.saveLevelDialog.DefaultExt = "*.xml";
			this.saveLevelDialog.Filter = "xml|*.xml|XML|*.XML";
			// 
			// addTextureDialog
			// 
			this.addTextureDialog.DefaultExt = "*.jpg";
			this.addTextureDialog.Filter = "Images (*.BMP;*.JPG;*.GIF)|*.BMP;*.JPG;*.GIF|Alle Dateien (*.*)|*.*";
			// 
			// panelLevelEditor
			// 
			this.panelLevelEditor.Controls.Add(this.groupBoxBlock);
			this.panelLevelEditor.Controls.Add(this.groupBoxBlockType);
			this.panelLevelEditor.Controls.Add(this.groupBoxLevel);
			this.panelLevelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelLevelEditor.Location = new System.Drawing.Point(0, 0);
			this.panelLevelEditor.Name = "panelLevelEditor";
			this.panelLevelEditor.Size = new System.Drawing.Size(604, 296);
			this.panelLevelEditor.TabIndex = 0;
			// 
			// groupBoxBlock
			// 
			this.groupBoxBlock.Controls.Add(this.comboBoxBlockPowerup);
			this.groupBoxBlock.Controls.Add(this.lblBlockPowerup);
			this.groupBoxBlock.Location = new System.Drawing.Point(384, 230);
			this.groupBoxBlock.Name = "groupBoxBlock";
			this.groupBoxBlock.Size = new System.Drawing.Size(212, 58);
			this.groupBoxBlock.TabIndex = 4;
			this.groupBoxBlock.TabStop = false;
			this.groupBoxBlock.Text = "Block";
			// 
			// comboBoxBlockPowerup
			// 
			this.comboBoxBlockPowerup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBlockPowerup.Location = new System.Drawing.Point(108, 20);
			this.comboBoxBlockPowerup.Name = "comboBoxBlockPowerup";
			this.comboBoxBlockPowerup.Size = new System.Drawing.Size(96, 21);
			this.comboBoxBlockPowerup.TabIndex = 10;
			this.comboBoxBlockPowerup.SelectedIndexChanged += new System.EventHandler(this.comboBoxBlockPowerup_SelectedIndexChanged);
			// 
			// lblBlockPowerup
			// 
			this.lblBlockPowerup.Location = new System.Drawing.Point(14, 24);
			this.lblBlockPowerup.Name = "lblBlockPowerup";
			this.lblBlockPowerup.Size = new System.Drawing.Size(84, 16);
			this.lblBlockPowerup.TabIndex = 9;
			this.lblBlockPowerup.Text = "PowerUp";
			// 
			// groupBoxBlockType
			// 
			this.groupBoxBlockType.Controls.Add(this.panelBlockDetails);
			this.groupBoxBlockType.Location = new System.Drawing.Point(384, 8);
			this.groupBoxBlockType.Name = "groupBoxBlockType";
			this.groupBoxBlockType.Size = new System.Drawing.Size(212, 223);
			this.groupBoxBlockType.TabIndex = 3;
			this.groupBoxBlockType.TabStop = false;
			this.groupBoxBlockType.Text = "Block Type";
			// 
			// panelBlockDetails
			// 
			this.panelBlockDetails.Controls.Add(this.pbCurrentBlockTypeTexture);
			this.panelBlockDetails.Controls.Add(this.comboBoxPoints);
			this.panelBlockDetails.Controls.Add(this.lblPoints);
			this.panelBlockDetails.Controls.Add(this.comboBoxBlockTypeName);
			this.panelBlockDetails.Controls.Add(this.comboBoxDestroySound);
			this.panelBlockDetails.Controls.Add(this.comboBoxBounceSound);
			this.panelBlockDetails.Controls.Add(this.comboBoxPowerUp);
			this.panelBlockDetails.Controls.Add(this.comboBoxHealth);
			this.panelBlockDetails.Controls.Add(this.lblBounceSound);
			this.panelBlockDetails.Controls.Add(this.lblDestroySound);
			this.panelBlockDetails.Controls.Add(this.lblHealth);
			this.panelBlockDetails.Controls.Add(this.lblPowerUp);
			this.panelBlockDetails.Controls.Add(this.comboBoxTexture);
			this.panelBlockDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelBlockDetails.Location = new System.Drawing.Point(3, 16);
			this.panelBlockDetails.Name = "panelBlockDetails";
			this.panelBlockDetails.Size = new System.Drawing.Size(206, 204);
			this.panelBlockDetails.TabIndex = 8;
			this.panelBlockDetails.Paint += new System.Windows.Forms.PaintEventHandler(this.PanelBlockDetails_Paint);
			// 
			// pbCurrentBlockTypeTexture
			// 
			this.pbCurrentBlockTypeTexture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pbCurrentBlockTypeTexture.Location = new System.Drawing.Point(4, 40);
			this.pbCurrentBlockTypeTexture.Name = "pbCurrentBlockTypeTexture";
			this.pbCurrentBlockTypeTexture.Size = new System.Drawing.Size(72, 36);
			this.pbCurrentBlockTypeTexture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pbCurrentBlockTypeTexture.TabIndex = 16;
			this.pbCurrentBlockTypeTexture.TabStop = false;
			// 
			// comboBoxPoints
			// 
			this.comboBoxPoints.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPoints.Location = new System.Drawing.Point(104, 176);
			this.comboBoxPoints.Name = "comboBoxPoints";
			this.comboBoxPoints.Size = new System.Drawing.Size(96, 21);
			this.comboBoxPoints.TabIndex = 15;
			this.comboBoxPoints.SelectedIndexChanged += new System.EventHandler(this.comboBoxPoints_SelectedIndexChanged);
			// 
			// lblPoints
			// 
			this.lblPoints.Location = new System.Drawing.Point(12, 176);
			this.lblPoints.Name = "lblPoints";
			this.lblPoints.Size = new System.Drawing.Size(84, 16);
			this.lblPoints.TabIndex = 14;
			this.lblPoints.Text = "Points";
			// 
			// comboBoxBlockTypeName
			// 
			this.comboBoxBlockTypeName.Location = new System.Drawing.Point(4, 8);
			this.comboBoxBlockTypeName.Name = "comboBoxBlockTypeName";
			this.comboBoxBlockTypeName.Size = new System.Drawing.Size(196, 21);
			this.comboBoxBlockTypeName.TabIndex = 13;
			this.comboBoxBlockTypeName.SelectedIndexChanged += new System.EventHandler(this.comboBoxBlockTypeName_SelectedIndexChanged);
			// 
			// comboBoxDestroySound
			// 
			this.comboBoxDestroySound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxDestroySound.Location = new System.Drawing.Point(104, 152);
			this.comboBoxDestroySound.Name = "comboBoxDestroySound";
			this.comboBoxDestroySound.Size = new System.Drawing.Size(96, 21);
			this.comboBoxDestroySound.TabIndex = 10;
			this.comboBoxDestroySound.SelectedIndexChanged += new System.EventHandler(this.comboBoxDestroySound_SelectedIndexChanged);
			// 
			// comboBoxBounceSound
			// 
			this.comboBoxBounceSound.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxBounceSound.Location = new System.Drawing.Point(104, 128);
			this.comboBoxBounceSound.Name = "comboBoxBounceSound";
			this.comboBoxBounceSound.Size = new System.Drawing.Size(96, 21);
			this.comboBoxBounceSound.TabIndex = 9;
			this.comboBoxBounceSound.SelectedIndexChanged += new System.EventHandler(this.comboBoxBounceSound_SelectedIndexChanged);
			// 
			// comboBoxPowerUp
			// 
			this.comboBoxPowerUp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPowerUp.Location = new System.Drawing.Point(104, 104);
			this.comboBoxPowerUp.Name = "comboBoxPowerUp";
			this.comboBoxPowerUp.Size = new System.Drawing.Size(96, 21);
			this.comboBoxPowerUp.TabIndex = 8;
			this.comboBoxPowerUp.SelectedIndexChanged += new System.EventHandler(this.comboBoxPowerUp_SelectedIndexChanged);
			// 
			// comboBoxHealth
			// 
			this.comboBoxHealth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxHealth.Location = new System.Drawing.Point(104, 80);
			this.comboBoxHealth.Name = "comboBoxHealth";
			this.comboBoxHealth.Size = new System.Drawing.Size(96, 21);
			this.comboBoxHealth.TabIndex = 7;
			this.comboBoxHealth.SelectedIndexChanged += new System.EventHandler(this.comboBoxHealth_SelectedIndexChanged);
			// 
			// lblBounceSound
			// 
			this.lblBounceSound.Location = new System.Drawing.Point(12, 128);
			this.lblBounceSound.Name = "lblBounceSound";
			this.lblBounceSound.Size = new System.Drawing.Size(84, 16);
			this.lblBounceSound.TabIndex = 5;
			this.lblBounceSound.Text = "Bounce Sound";
			// 
			// lblDestroySound
			// 
			this.lblDestroySound.Location = new System.Drawing.Point(12, 152);
			this.lblDestroySound.Name = "lblDestroySound";
			this.lblDestroySound.Size = new System.Drawing.Size(84, 16);
			this.lblDestroySound.TabIndex = 6;
			this.lblDestroySound.Text = "Destroy Sound";
			// 
			// lblHealth
			// 
			this.lblHealth.Location = new System.Drawing.Point(12, 80);
			this.lblHealth.Name = "lblHealth";
			this.lblHealth.Size = new System.Drawing.Size(84, 16);
			this.lblHealth.TabIndex = 3;
			this.lblHealth.Text = "Health";
			// 
			// lblPowerUp
			// 
			this.lblPowerUp.Location = new System.Drawing.Point(12, 104);
			this.lblPowerUp.Name = "lblPowerUp";
			this.lblPowerUp.Size = new System.Drawing.Size(84, 16);
			this.lblPowerUp.TabIndex = 4;
			this.lblPowerUp.Text = "PowerUp";
			// 
			// comboBoxTexture
			// 
			this.comboBoxTexture.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxTexture.Items.AddRange(new object[] {
                                                                 "0",
                                                                 "1",
                                                                 "2"});
			this.comboBoxTexture.Location = new System.Drawing.Point(104, 44);
			this.comboBoxTexture.Name = "comboBoxTexture";
			this.comboBoxTexture.Size = new System.Drawing.Size(96, 21);
			this.comboBoxTexture.TabIndex = 4;
			this.comboBoxTexture.SelectedIndexChanged += new System.EventHandler(this.comboBoxTexture_SelectedIndexChanged);
			// 
			// groupBoxLevel
			// 
			this.groupBoxLevel.Controls.Add(this.tbxLevelFinishPoints);
			this.groupBoxLevel.Controls.Add(this.lblLevelPoints);
			this.groupBoxLevel.Controls.Add(this.comboBoxMusic);
			this.groupBoxLevel.Controls.Add(this.lblMusic);
			this.groupBoxLevel.Controls.Add(this.comboBoxSkin);
			this.groupBoxLevel.Controls.Add(this.lblSkin);
			this.groupBoxLevel.Controls.Add(this.panelLevel);
			this.groupBoxLevel.Location = new System.Drawing.Point(8, 8);
			this.groupBoxLevel.Name = "groupBoxLevel";
			this.groupBoxLevel.Size = new System.Drawing.Size(368, 280);
			this.groupBoxLevel.TabIndex = 1;
			this.groupBoxLevel.TabStop = false;
			this.groupBoxLevel.Text = "Level";
			// 
			// tbxLevelFinishPoints
			// 
			this.tbxLevelFinishPoints.Location = new System.Drawing.Point(72, 252);
			this.tbxLevelFinishPoints.MaxLength = 4;
			this.tbxLevelFinishPoints.Name = "tbxLevelFinishPoints";
			this.tbxLevelFinishPoints.Size = new System.Drawing.Size(100, 20);
			this.tbxLevelFinishPoints.TabIndex = 6;
			this.tbxLevelFinishPoints.Text = "100";
			// 
			// lblLevelPoints
			// 
			this.lblLevelPoints.Location = new System.Drawing.Point(6, 256);
			this.lblLevelPoints.Name = "lblLevelPoints";
			this.lblLevelPoints.Size = new System.Drawing.Size(70, 16);
			this.lblLevelPoints.TabIndex = 5;
			this.lblLevelPoints.Text = "Finish Points";
			// 
			// comboBoxMusic
			// 
			this.comboBoxMusic.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxMusic.Location = new System.Drawing.Point(72, 228);
			this.comboBoxMusic.Name = "comboBoxMusic";
			this.comboBoxMusic.Size = new System.Drawing.Size(100, 21);
			this.comboBoxMusic.TabIndex = 4;
			this.comboBoxMusic.SelectedIndexChanged += new System.EventHandler(this.comboBoxMusic_SelectedIndexChanged);
			// 
			// lblMusic
			// 
			this.lblMusic.Location = new System.Drawing.Point(6, 232);
			this.lblMusic.Name = "lblMusic";
			this.lblMusic.Size = new System.Drawing.Size(66, 16);
			this.lblMusic.TabIndex = 3;
			this.lblMusic.Text = "Level Music";
			// 
			// comboBoxSkin
			// 
			this.comboBoxSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxSkin.Location = new System.Drawing.Point(240, 228);
			this.comboBoxSkin.Name = "comboBoxSkin";
			this.comboBoxSkin.Size = new System.Drawing.Size(120, 21);
			this.comboBoxSkin.TabIndex = 2;
			this.comboBoxSkin.SelectedIndexChanged += new System.EventHandler(this.comboBoxSkin_SelectedIndexChanged);
			// 
			// lblSkin
			// 
			this.lblSkin.Location = new System.Drawing.Point(178, 232);
			this.lblSkin.Name = "lblSkin";
			this.lblSkin.Size = new System.Drawing.Size(60, 16);
			this.lblSkin.TabIndex = 1;
			this.lblSkin.Text = "Level Skin";
			// 
			// panelLevel
			// 
			this.panelLevel.BackColor = System.Drawing.SystemColors.Control;
			this.panelLevel.Location = new System.Drawing.Point(8, 16);
			this.panelLevel.Name = "panelLevel";
			this.panelLevel.Size = new System.Drawing.Size(352, 204);
			this.panelLevel.TabIndex = 0;
			this.panelLevel.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLevel_Paint);
			// 
			// LevelEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(604, 296);
			this.Controls.Add(this.panelLevelEditor);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "LevelEditor";
			this.Text = "Arkanoid3D.Net LevelEditor";
			this.Load += new System.EventHandler(this.LevelEditor_Load);
			this.panelLevelEditor.ResumeLayout(false);
			this.groupBoxBlock.ResumeLayout(false);
			this.groupBoxBlockType.ResumeLayout(false);
			this.panelBlockDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbCurrentBlockTypeTexture)).EndInit();
			this.groupBoxLevel.ResumeLayout(false);
			this.groupBoxLevel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void LevelEditor_Load(object sender, System.EventArgs e)
        {
			// Block-type editing is switched off: the BlockTypes menu and the property combos are
			// disabled, and the name combo becomes a fixed list.
			menuItemBlockTypes.Enabled = false;
			comboBoxBlockTypeName.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxBounceSound.Enabled			= false;
			comboBoxDestroySound.Enabled		= false;
			comboBoxHealth.Enabled				= false;
			comboBoxPoints.Enabled              = false;
			comboBoxPowerUp.Enabled				= false;
			comboBoxTexture.Enabled				= false;

            // The buffer is sized to the panel's client area, here 352 by 204, which covers the 16
            // by 16 grid at 352 by 192.
            panelLevelGraphics.CreateDoubleBuffer(panelLevel.CreateGraphics(),
                                                    panelLevel.ClientRectangle.Width,
                                                    panelLevel.ClientRectangle.Height);
		}

        private void LevelEditor_Resize(object sender, System.EventArgs e)
        {
            // Rebuilds the buffer at the panel's current size and requests a repaint of the form.
            panelLevelGraphics.CreateDoubleBuffer(panelLevel.CreateGraphics(),
                                                    panelLevel.ClientRectangle.Width,
                                                    panelLevel.ClientRectangle.Height);
			Invalidate();
		}

        private void menuItemEvraRelSubmit_Click(object sender, System.EventArgs e)
        {
            comboBoxMusic.Focus(); // remove focus from comboBox1 to close editBoxes !!
			// The level is saved before submitting so SubmitLevel receives the file name of the
			// current content.
			level.SaveToFile();
			SubmitLevel sl = new SubmitLevel(level.filename);
			sl.ShowDialog();
        }

        private void menuItemEvraRelGetMoreLevels_Click(object sender, System.EventArgs e)
        {
			MessageBox.Show(" EvraRel - Get More Levels", "Arkanoid LevelEditor");
        }

        private void menuItemLevelNew_Click(object sender, System.EventArgs e)
        {
			// Replaces the level with a cleared one; the combo lists and finish-points binding are
			// rebuilt so they refer to the new object.
			level = new Level();
			level.Clear();

			GenerateComboboxItemLists();

			panelLevel.Invalidate();
			ChangeCurrentBlockType(currentBlockType);
			panelBlockDetails.Invalidate();

			MessageBox.Show(" Level - New", "Arkanoid LevelEditor");
        }

        private void menuItemLevelOpen_Click(object sender, System.EventArgs e)
        {
			if ( openLevelDialog.ShowDialog() == DialogResult.OK )
			{
				// Loads from the chosen path; the new object takes over from the old one, so the
				// lists are rebuilt against it.
				level = Level.LoadFromFile(openLevelDialog.FileName);

				GenerateComboboxItemLists();
				// As in New: the rebuilt lists are refilled for the type still current.
				ChangeCurrentBlockType(currentBlockType);

				panelLevel.Invalidate();
				MessageBox.Show("Level " + level.filename + " loaded", "Arkanoid LevelEditor");
			}
        }

        private void menuItemLevelSave_Click(object sender, System.EventArgs e)
        {
			comboBoxMusic.Focus(); // remove focus from comboBox1 to close editBoxes !!
			level.SaveToFile();
			MessageBox.Show("Level saved as " + level.filename, "Arkanoid LevelEditor");

        }

        private void menuItemLevelSaveAs_Click(object sender, System.EventArgs e)
        {
			if (saveLevelDialog.ShowDialog() == DialogResult.OK)
			{
				comboBoxMusic.Focus(); // remove focus from comboBox1 to close editBoxes !!
				// Saves to the chosen path; the message reads level.filename afterwards to report
				// the name actually used.
				level.SaveToFile(saveLevelDialog.FileName);
				MessageBox.Show("Level saved as " + level.filename, "Arkanoid LevelEditor");
			}
        }

        private void menuItemHelpAbout_Click(object sender, System.EventArgs e)
        {
			About about = new About();
			about.ShowDialog();
        }

        private void menuItemHelpHelp_Click(object sender, System.EventArgs e)
        {
			Help helpDialog = new Help(Path.Combine(Application.StartupPath, Help.helpFilename));
			helpDialog.ShowDialog();
        }

        private void menuItemBlockTypesSave_Click(object sender, System.EventArgs e)
        {
			// Writes the shared block-type table, which every level indexes into, to its own file.
			Globals.BlockTypes.SaveToFile();
			MessageBox.Show("BlockTypes saved as " + Globals.BlockTypes.Filename, "Arkanoid LevelEditor");
        }

        private void menuItemBlockTypesAdd_Click(object sender, System.EventArgs e)
        {
			// Appends a default type and rebuilds the lists; selecting the last name then makes
			// the new type current through the name combo's handler.
			Globals.BlockTypes.Add(new BlockType());
			GenerateComboboxItemLists();
			comboBoxBlockTypeName.SelectedIndex = comboBoxBlockTypeName.Items.Count - 1;
        }

        private void menuItemEvraRelExit_Click(object sender, System.EventArgs e)
        {
			Close();
        }
        private void panelLevel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            // The level is redrawn into the buffer on every paint, so any change shows after
            // panelLevel.Invalidate.
            DrawLevel();
			panelLevelGraphics.Render(e.Graphics);
		}

        private void DrawLevel()
        {
			int BlockType = 0;
            string tname = "None";

            // Clears the whole buffer, so cells whose texture is "None" show as background.
            panelLevelGraphics.g.FillRectangle(brush, new Rectangle(0, 0, panelLevel.Width, panelLevel.Height));

            // Visits all 16 columns and 16 rows; cell (x,y) goes at pixel (22x,12y), so cell (3,2)
            // is drawn at (66,24).
            for (int x = 0; x <= 15; x++)
			{
				for (int y = 0; y <= 15; y++)
				{
					BlockType = level[x, y].BlockType; 
                    // The cell's block type indexes the shared table; the texture name then keys
                    // Globals.Textures.
                    tname = Globals.BlockTypes[BlockType].Texture;
                    if (tname != "None")
                    {
                        
                        panelLevelGraphics.g.DrawImage(Globals.Textures[tname], 
                            new Rectangle(22*x, 12*y, size_X  , size_Y));
                    }
				}
			}
			// The 40 by 20 ellipse is offset by -10 and -5 so it centres on the cell: for column 3
			// it spans 56..96, centred at 76, the middle of 66..86.
			panelLevelGraphics.g.DrawEllipse(pen, 22*selectedBlock_X -10, 12*selectedBlock_Y -5, 40, 20);
        }

		private void PanelLevel_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			switch (e.Button)
			{
				case MouseButtons.Left:
					// The click is ignored when the cell already has the current type and is
					// already selected, so a drag over one cell does not rebuild the block or
					// repaint.
					if (level[GetLevelXFromPanelLevelX(e.X), GetLevelYFromPanelLevelY(e.Y)].BlockType == currentBlockType && 
						selectedBlock_X == GetLevelXFromPanelLevelX(e.X) && 
						selectedBlock_Y == GetLevelYFromPanelLevelY(e.Y))
					{
						return;
					}

					// The cell gets a fresh Block, replacing whatever it held, including its
					// power-up.
					level[GetLevelXFromPanelLevelX(e.X), GetLevelYFromPanelLevelY(e.Y)] = new Block(currentBlockType, 0);
					selectedBlock_X = GetLevelXFromPanelLevelX(e.X);
					selectedBlock_Y = GetLevelYFromPanelLevelY(e.Y);
					// The selection is moved first, because setting SelectedIndex fires
					// comboBoxBlockPowerup_SelectedIndexChanged, which writes back into the
					// selected cell.
					comboBoxBlockPowerup.SelectedIndex = level[selectedBlock_X,selectedBlock_Y].SpecialPowerUp;
					panelLevel.Invalidate();
					
					break;
				// A right click only moves the selection and leaves the cell unchanged.
				case MouseButtons.Right:
					if ( selectedBlock_X == GetLevelXFromPanelLevelX(e.X) &&
						selectedBlock_Y == GetLevelYFromPanelLevelY(e.Y))
					{
						return;
					}
					
					selectedBlock_X = GetLevelXFromPanelLevelX(e.X);
					selectedBlock_Y = GetLevelYFromPanelLevelY(e.Y);
					comboBoxBlockPowerup.SelectedIndex = level[selectedBlock_X,selectedBlock_Y].SpecialPowerUp;
					panelLevel.Invalidate();
					break;

				// A middle click makes the clicked cell's type current, then selects that cell if
				// it is not already selected.
				case MouseButtons.Middle:
					ChangeCurrentBlockType(GetBlockTypeFromPanelLevel(e.X, e.Y));

					if ( selectedBlock_X != GetLevelXFromPanelLevelX(e.X) || selectedBlock_Y != GetLevelYFromPanelLevelY(e.Y))
					{
						selectedBlock_X = GetLevelXFromPanelLevelX(e.X);
						selectedBlock_Y = GetLevelYFromPanelLevelY(e.Y);
						comboBoxBlockPowerup.SelectedIndex = level[selectedBlock_X,selectedBlock_Y].SpecialPowerUp;
						panelLevel.Invalidate();
					}
					break;
			}
		}

		/// <summary>
		/// Converts a panel x to a column by dividing by the 22 pixel pitch, clamped to 0..15. For
		/// example, 100 gives 4 and 400 gives 18, which becomes 15; negative drag positions
		/// truncate or clamp to 0.
		/// </summary>
		private int GetLevelXFromPanelLevelX(int x)
		{
            int Erg = (x / 22); 
			Erg = Math.Max(Erg, 0);
			Erg = Math.Min(Erg, 15);
			return Erg;
		}

		/// <summary>
		/// Same mapping for rows with the 12 pixel pitch: 50 gives 4, and 300 gives 25, which
		/// becomes 15.
		/// </summary>
		private int GetLevelYFromPanelLevelY(int y)
		{
			int Erg = (y / 12); 
			Erg = Math.Max(Erg, 0);
			Erg = Math.Min(Erg, 15);
			return Erg;
		}

		private int GetBlockTypeFromPanelLevel(int x, int y)
		{

			return level[GetLevelXFromPanelLevelX(x), GetLevelYFromPanelLevelY(y)].BlockType;
		}

		private void comboBoxSkin_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			level.Skinname = comboBoxSkin.SelectedItem.ToString();
		}

		private void comboBoxMusic_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string selection = comboBoxMusic.SelectedItem.ToString();

			// "Random" is stored as an empty Musicname, the value GenerateComboboxItemLists turns
			// back into "Random".
			if ( selection.Equals("Random") )
			{
				level.Musicname = "";
			}
			else
			{
				level.Musicname = selection;
			}
		}




		private void GenerateComboboxItemLists()
		{
			// Every list is emptied before refilling, so repeated calls after New, Open or Add do
			// not duplicate items.
			comboBoxBlockTypeName.Items.Clear();
			comboBoxTexture.Items.Clear();
			comboBoxHealth.Items.Clear();
			comboBoxPowerUp.Items.Clear();
			comboBoxBounceSound.Items.Clear();
			comboBoxDestroySound.Items.Clear();
			comboBoxSkin.Items.Clear();
			comboBoxMusic.Items.Clear();
			comboBoxPoints.Items.Clear();
			// The old binding is removed so the text box can be bound to the current level object
			// below.
			tbxLevelFinishPoints.DataBindings.Clear();
			comboBoxBlockPowerup.Items.Clear();


			foreach (string skinName in Globals.Skins.skinnames)
			{
				comboBoxSkin.Items.Add(skinName);
			}
			comboBoxSkin.SelectedItem = level.Skinname;

			comboBoxMusic.Items.Add("Random");

			foreach (string music in Globals.Music.musicnames )
			{
				// Music entries are bare file names without extension, so a Musicname must match
				// that form to be selected.
				comboBoxMusic.Items.Add( Path.GetFileNameWithoutExtension(music) );
			}

			// An empty Musicname selects "Random". Selecting writes into level.Musicname, so
			// "Random" is selected only then.
			if ( ! level.Musicname.Equals("") )
			{
				comboBoxMusic.SelectedItem = level.Musicname;
			}
			else
				comboBoxMusic.SelectedIndex = 0;


			// "None" is always the first texture entry; DrawLevel and PanelBlockDetails_Paint
			// treat that name as no image.
			comboBoxTexture.Items.Add("None");
			foreach (string texturename in Globals.Textures.Images.Keys)
			{
				comboBoxTexture.Items.Add(texturename);
			}

			comboBoxBounceSound.Items.AddRange( Globals.Sounds.GetAllSoundNames() );
			comboBoxDestroySound.Items.AddRange( Globals.Sounds.GetAllSoundNames() );

			// Names are added in table order, so the name combo's SelectedIndex is the block-type
			// index used by ChangeCurrentBlockType.
			for (int index = 0; index < Globals.BlockTypes.Count; index++ )
			{
                string bName = Globals.BlockTypes[index].Name;
				comboBoxBlockTypeName.Items.Add(bName);
			}

			// Health items are the boxed ints -1 to 4, so index 0 holds -1; the handler therefore
			// reads SelectedItem, not SelectedIndex.
			for (int i=-1; i< 5; i++)
			{
				comboBoxHealth.Items.Add(i);
			}

			comboBoxPowerUp.Items.AddRange(Powerups.PowerupNames);
			// Selecting writes into the current block type, so it shows that type's power-up.
			comboBoxPowerUp.SelectedIndex = Globals.BlockTypes[currentBlockType].PowerUp;


			// Points items are 0 to 10 at matching indexes, which lets the points handler store
			// SelectedIndex as the value.
			for (int i=0; i<11; i++)
			{
				comboBoxPoints.Items.Add(i);
			}

			// Binds the text box to the level's LevelFinishBonusPoints property.
			tbxLevelFinishPoints.DataBindings.Add("Text", level, "LevelFinishBonusPoints");

			comboBoxBlockPowerup.Items.AddRange(Powerups.PowerupNames);
			// Selecting writes the index into the selected cell, so it shows that cell's power-up.
			comboBoxBlockPowerup.SelectedIndex = level[selectedBlock_X, selectedBlock_Y].SpecialPowerUp;
		}

		private void ChangeCurrentBlockType(int newCurrentBlockType)
		{
			// The field is set first, because each selection below fires a handler that writes
			// into Globals.BlockTypes[currentBlockType].
			currentBlockType = newCurrentBlockType;

			comboBoxBlockTypeName.Text  = Globals.BlockTypes[currentBlockType].Name;
			comboBoxTexture.Text        = Globals.BlockTypes[currentBlockType].Texture;
			comboBoxHealth.Text         = Globals.BlockTypes[currentBlockType].Health.ToString();
			comboBoxPowerUp.Text        = Powerups.PowerupNames[Globals.BlockTypes[currentBlockType].PowerUp];
			comboBoxBounceSound.SelectedItem     = Globals.BlockTypes[currentBlockType].BounceSound;
			comboBoxDestroySound.SelectedItem    = Globals.BlockTypes[currentBlockType].DestroySound;
			// Points is matched against the boxed int items, so a value outside 0..10 leaves the
			// selection unchanged.
			comboBoxPoints.SelectedItem			 = Globals.BlockTypes[currentBlockType].Points;
			panelBlockDetails.Invalidate();
		}

		private void PanelBlockDetails_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// The preview follows the current type's texture each time the details panel repaints,
			// which type changes request through Invalidate.
			string textureName = Globals.BlockTypes[currentBlockType].Texture;
			if (textureName.Equals("None"))
			{
				pbCurrentBlockTypeTexture.Image = null;
			}
			else
			{
				pbCurrentBlockTypeTexture.Image = Globals.Textures[textureName];
			}
		}

		private void comboBoxBlockTypeName_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Renames the current type as the user types and updates the matching list entry,
			// which shares its index.
			Globals.BlockTypes[currentBlockType].Name = comboBoxBlockTypeName.Text;
			comboBoxBlockTypeName.Items[currentBlockType] = comboBoxBlockTypeName.Text;
		}

		private void comboBoxBlockTypeName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChangeCurrentBlockType(comboBoxBlockTypeName.SelectedIndex);
			panelBlockDetails.Invalidate();
		}

		private void comboBoxTexture_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Both panels repaint because the change affects the preview and every grid cell of
			// this type.
			Globals.BlockTypes[currentBlockType].Texture = comboBoxTexture.SelectedItem.ToString();
			panelBlockDetails.Invalidate();
			panelLevel.Invalidate();
		}

		private void comboBoxHealth_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Globals.BlockTypes[currentBlockType].Health = (int)comboBoxHealth.SelectedItem;
		}

		private void comboBoxPowerUp_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Globals.BlockTypes[currentBlockType].PowerUp = comboBoxPowerUp.SelectedIndex;
		}

		private void comboBoxBounceSound_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Globals.BlockTypes[currentBlockType].BounceSound = comboBoxBounceSound.SelectedItem.ToString();
		}

		private void comboBoxDestroySound_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Globals.BlockTypes[currentBlockType].DestroySound = comboBoxDestroySound.SelectedItem.ToString();
		}

		private void comboBoxPoints_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Globals.BlockTypes[currentBlockType].Points = comboBoxPoints.SelectedIndex;
		}

		private void comboBoxBlockPowerup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Writes into the block at the selected cell; changing the type of a cell by left
			// click replaces that block.
			level[selectedBlock_X, selectedBlock_Y].SpecialPowerUp = comboBoxBlockPowerup.SelectedIndex;
		}
	}
}

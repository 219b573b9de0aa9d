namespace MarinePlotter
{
    partial class FormImgHeaderEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonAddAttribution = new System.Windows.Forms.Button();
            this.buttonAddProjection = new System.Windows.Forms.Button();
            this.buttonEditImage = new System.Windows.Forms.Button();
            this.buttonRemProjection = new System.Windows.Forms.Button();
            this.buttonRemAttribution = new System.Windows.Forms.Button();
            this.buttonRedraw = new System.Windows.Forms.Button();
            this.textBoxGR1 = new System.Windows.Forms.TextBox();
            this.textBoxGR2 = new System.Windows.Forms.TextBox();
            this.buttonQuit = new System.Windows.Forms.Button();
            this.textBoxChartScale = new System.Windows.Forms.TextBox();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonSkip = new System.Windows.Forms.Button();
            this.checkBoxSkipHdrFile = new System.Windows.Forms.CheckBox();
            this.checkBoxSkipKapFile = new System.Windows.Forms.CheckBox();
            this.textBoxOrientation = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.labelProjection = new System.Windows.Forms.Label();
            this.comboBoxProjections = new System.Windows.Forms.ComboBox();
            this.labelImagePathname = new System.Windows.Forms.Label();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxAttributions = new System.Windows.Forms.ComboBox();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.fileNewCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOpenCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCloseCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileSaveCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.fileUpdateCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.createAllFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileConvertToKAP = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRedrawCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.fileViewCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExitCmd = new System.Windows.Forms.ToolStripMenuItem();
            this.labelStatus = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.timerReferences = new System.Windows.Forms.Timer(this.components);
            this.comboBoxDepthUnits = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxGeodeticDatum = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonAddAttribution
            // 
            this.buttonAddAttribution.Enabled = false;
            this.buttonAddAttribution.Location = new System.Drawing.Point(220, 69);
            this.buttonAddAttribution.Name = "buttonAddAttribution";
            this.buttonAddAttribution.Size = new System.Drawing.Size(38, 23);
            this.buttonAddAttribution.TabIndex = 8;
            this.buttonAddAttribution.Text = "Add";
            this.toolTip.SetToolTip(this.buttonAddAttribution, "Add a new \r\nattribution \r\nto the list.");
            this.buttonAddAttribution.UseVisualStyleBackColor = true;
            this.buttonAddAttribution.Click += new System.EventHandler(this.Button_AddAttribution);
            // 
            // buttonAddProjection
            // 
            this.buttonAddProjection.Enabled = false;
            this.buttonAddProjection.Location = new System.Drawing.Point(220, 98);
            this.buttonAddProjection.Name = "buttonAddProjection";
            this.buttonAddProjection.Size = new System.Drawing.Size(38, 23);
            this.buttonAddProjection.TabIndex = 12;
            this.buttonAddProjection.Text = "Add";
            this.toolTip.SetToolTip(this.buttonAddProjection, "Add a new \r\nprojection \r\nto the list.");
            this.buttonAddProjection.UseVisualStyleBackColor = true;
            this.buttonAddProjection.Click += new System.EventHandler(this.Button_AddProjection);
            // 
            // buttonEditImage
            // 
            this.buttonEditImage.Enabled = false;
            this.buttonEditImage.Location = new System.Drawing.Point(311, 98);
            this.buttonEditImage.Name = "buttonEditImage";
            this.buttonEditImage.Size = new System.Drawing.Size(75, 23);
            this.buttonEditImage.TabIndex = 3;
            this.buttonEditImage.Text = "&Edit image...";
            this.toolTip.SetToolTip(this.buttonEditImage, "Open the image reference form");
            this.buttonEditImage.UseVisualStyleBackColor = true;
            this.buttonEditImage.Click += new System.EventHandler(this.Button_EditImage);
            // 
            // buttonRemProjection
            // 
            this.buttonRemProjection.Enabled = false;
            this.buttonRemProjection.Location = new System.Drawing.Point(264, 98);
            this.buttonRemProjection.Name = "buttonRemProjection";
            this.buttonRemProjection.Size = new System.Drawing.Size(38, 23);
            this.buttonRemProjection.TabIndex = 13;
            this.buttonRemProjection.Text = "Rem";
            this.toolTip.SetToolTip(this.buttonRemProjection, "Remove the selected \r\nprojection from the list.");
            this.buttonRemProjection.UseVisualStyleBackColor = true;
            this.buttonRemProjection.Click += new System.EventHandler(this.Button_RemProjection);
            // 
            // buttonRemAttribution
            // 
            this.buttonRemAttribution.Enabled = false;
            this.buttonRemAttribution.Location = new System.Drawing.Point(264, 69);
            this.buttonRemAttribution.Name = "buttonRemAttribution";
            this.buttonRemAttribution.Size = new System.Drawing.Size(38, 23);
            this.buttonRemAttribution.TabIndex = 9;
            this.buttonRemAttribution.Text = "Rem";
            this.toolTip.SetToolTip(this.buttonRemAttribution, "Remove the selected \r\nattribution from the list.");
            this.buttonRemAttribution.UseVisualStyleBackColor = true;
            this.buttonRemAttribution.Click += new System.EventHandler(this.Button_RemAttribution);
            // 
            // buttonRedraw
            // 
            this.buttonRedraw.Enabled = false;
            this.buttonRedraw.Location = new System.Drawing.Point(311, 127);
            this.buttonRedraw.Name = "buttonRedraw";
            this.buttonRedraw.Size = new System.Drawing.Size(74, 23);
            this.buttonRedraw.TabIndex = 26;
            this.buttonRedraw.Text = "&Redraw";
            this.toolTip.SetToolTip(this.buttonRedraw, "Redraw the plot.");
            this.buttonRedraw.UseVisualStyleBackColor = true;
            this.buttonRedraw.Click += new System.EventHandler(this.Button_Redraw);
            // 
            // textBoxGR1
            // 
            this.textBoxGR1.Enabled = false;
            this.textBoxGR1.Location = new System.Drawing.Point(13, 245);
            this.textBoxGR1.Name = "textBoxGR1";
            this.textBoxGR1.ReadOnly = true;
            this.textBoxGR1.Size = new System.Drawing.Size(373, 20);
            this.textBoxGR1.TabIndex = 22;
            this.textBoxGR1.Text = "C1: (x,y) (lat,lon)";
            this.toolTip.SetToolTip(this.textBoxGR1, "Geo-reference data.");
            this.textBoxGR1.WordWrap = false;
            // 
            // textBoxGR2
            // 
            this.textBoxGR2.Enabled = false;
            this.textBoxGR2.Location = new System.Drawing.Point(13, 271);
            this.textBoxGR2.Name = "textBoxGR2";
            this.textBoxGR2.ReadOnly = true;
            this.textBoxGR2.Size = new System.Drawing.Size(373, 20);
            this.textBoxGR2.TabIndex = 23;
            this.textBoxGR2.Text = "C2: (x,y) (lat,lon)";
            this.toolTip.SetToolTip(this.textBoxGR2, "Geo-reference data.");
            this.textBoxGR2.WordWrap = false;
            // 
            // buttonQuit
            // 
            this.buttonQuit.Enabled = false;
            this.buttonQuit.Location = new System.Drawing.Point(311, 214);
            this.buttonQuit.Name = "buttonQuit";
            this.buttonQuit.Size = new System.Drawing.Size(75, 23);
            this.buttonQuit.TabIndex = 29;
            this.buttonQuit.Text = "&Quit";
            this.toolTip.SetToolTip(this.buttonQuit, "Stop the list \r\nprocessing.");
            this.buttonQuit.UseVisualStyleBackColor = true;
            this.buttonQuit.Click += new System.EventHandler(this.Button_Quit);
            // 
            // textBoxChartScale
            // 
            this.textBoxChartScale.Enabled = false;
            this.textBoxChartScale.Location = new System.Drawing.Point(120, 187);
            this.textBoxChartScale.Name = "textBoxChartScale";
            this.textBoxChartScale.Size = new System.Drawing.Size(91, 20);
            this.textBoxChartScale.TabIndex = 19;
            this.textBoxChartScale.Text = "1500000";
            this.textBoxChartScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.textBoxChartScale, "Chart Scale: (1:#)\r\nExample #: 25000 \r\nIf unknown. then \r\nleave blank.");
            this.textBoxChartScale.TextChanged += new System.EventHandler(this.ChangedChartScale);
            // 
            // buttonNext
            // 
            this.buttonNext.Enabled = false;
            this.buttonNext.Location = new System.Drawing.Point(311, 156);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new System.Drawing.Size(74, 23);
            this.buttonNext.TabIndex = 27;
            this.buttonNext.Text = "&Next";
            this.toolTip.SetToolTip(this.buttonNext, "Close current hdr-file \r\nand advance to the next.");
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new System.EventHandler(this.Button_Next);
            // 
            // buttonSkip
            // 
            this.buttonSkip.Enabled = false;
            this.buttonSkip.Location = new System.Drawing.Point(311, 185);
            this.buttonSkip.Name = "buttonSkip";
            this.buttonSkip.Size = new System.Drawing.Size(75, 23);
            this.buttonSkip.TabIndex = 28;
            this.buttonSkip.Text = "&Skip";
            this.toolTip.SetToolTip(this.buttonSkip, "Do not save.");
            this.buttonSkip.UseVisualStyleBackColor = true;
            this.buttonSkip.Click += new System.EventHandler(this.Button_Skip);
            // 
            // checkBoxSkipHdrFile
            // 
            this.checkBoxSkipHdrFile.AutoSize = true;
            this.checkBoxSkipHdrFile.Checked = true;
            this.checkBoxSkipHdrFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSkipHdrFile.Location = new System.Drawing.Point(220, 131);
            this.checkBoxSkipHdrFile.Name = "checkBoxSkipHdrFile";
            this.checkBoxSkipHdrFile.Size = new System.Drawing.Size(81, 17);
            this.checkBoxSkipHdrFile.TabIndex = 24;
            this.checkBoxSkipHdrFile.Text = "Skip hdr-file";
            this.toolTip.SetToolTip(this.checkBoxSkipHdrFile, "If checked, \r\ndo not create\r\nreplace hdr-files.");
            this.checkBoxSkipHdrFile.UseVisualStyleBackColor = true;
            // 
            // checkBoxSkipKapFile
            // 
            this.checkBoxSkipKapFile.AutoSize = true;
            this.checkBoxSkipKapFile.Checked = true;
            this.checkBoxSkipKapFile.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxSkipKapFile.Location = new System.Drawing.Point(220, 162);
            this.checkBoxSkipKapFile.Name = "checkBoxSkipKapFile";
            this.checkBoxSkipKapFile.Size = new System.Drawing.Size(84, 17);
            this.checkBoxSkipKapFile.TabIndex = 25;
            this.checkBoxSkipKapFile.Text = "Skip kap-file";
            this.toolTip.SetToolTip(this.checkBoxSkipKapFile, "If checked, \r\ndo not convert \r\nreplace kap-file.");
            this.checkBoxSkipKapFile.UseVisualStyleBackColor = true;
            // 
            // textBoxOrientation
            // 
            this.textBoxOrientation.Enabled = false;
            this.textBoxOrientation.Location = new System.Drawing.Point(120, 216);
            this.textBoxOrientation.Name = "textBoxOrientation";
            this.textBoxOrientation.Size = new System.Drawing.Size(91, 20);
            this.textBoxOrientation.TabIndex = 21;
            this.textBoxOrientation.Text = "0.0";
            this.textBoxOrientation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.textBoxOrientation, "The chart shoulld be \r\noriented North-UP with \r\nan angle of 0.0 degrees.");
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(311, 69);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.Form_Cancel);
            // 
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(8, 45);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(27, 13);
            this.labelTitle.TabIndex = 4;
            this.labelTitle.Text = "&Title";
            // 
            // textBoxTitle
            // 
            this.textBoxTitle.Enabled = false;
            this.textBoxTitle.Location = new System.Drawing.Point(69, 42);
            this.textBoxTitle.Name = "textBoxTitle";
            this.textBoxTitle.Size = new System.Drawing.Size(233, 20);
            this.textBoxTitle.TabIndex = 5;
            this.textBoxTitle.TextChanged += new System.EventHandler(this.ChangedTitle);
            // 
            // labelProjection
            // 
            this.labelProjection.AutoSize = true;
            this.labelProjection.Location = new System.Drawing.Point(8, 103);
            this.labelProjection.Name = "labelProjection";
            this.labelProjection.Size = new System.Drawing.Size(54, 13);
            this.labelProjection.TabIndex = 10;
            this.labelProjection.Text = "&Projection";
            // 
            // comboBoxProjections
            // 
            this.comboBoxProjections.Enabled = false;
            this.comboBoxProjections.FormattingEnabled = true;
            this.comboBoxProjections.Items.AddRange(new object[] {
            "mercator",
            "transverse mercator",
            "conformal",
            "orthomorphic",
            "polyconic",
            "gnomonic",
            "unknown"});
            this.comboBoxProjections.Location = new System.Drawing.Point(69, 100);
            this.comboBoxProjections.Name = "comboBoxProjections";
            this.comboBoxProjections.Size = new System.Drawing.Size(142, 21);
            this.comboBoxProjections.TabIndex = 11;
            this.comboBoxProjections.SelectedIndexChanged += new System.EventHandler(this.ChangedProjection);
            this.comboBoxProjections.TextUpdate += new System.EventHandler(this.ChangedProjection);
            // 
            // labelImagePathname
            // 
            this.labelImagePathname.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelImagePathname.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelImagePathname.Location = new System.Drawing.Point(69, 9);
            this.labelImagePathname.Name = "labelImagePathname";
            this.labelImagePathname.Size = new System.Drawing.Size(309, 22);
            this.labelImagePathname.TabIndex = 2;
            this.labelImagePathname.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "hdr";
            this.openFileDialog.Filter = "Header(*.hdr)|*.hdr|Image(*.img-file)|*.bmp; *.jpg; *.jpeg; *.png; *.tif; *.tiff)|All Files(*.*)|*.*";
            this.openFileDialog.Title = "Open an image header file";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "&Attribution";
            // 
            // comboBoxAttributions
            // 
            this.comboBoxAttributions.Enabled = false;
            this.comboBoxAttributions.FormattingEnabled = true;
            this.comboBoxAttributions.Items.AddRange(new object[] {
            "GoogleMaps",
            "NOAA"});
            this.comboBoxAttributions.Location = new System.Drawing.Point(69, 71);
            this.comboBoxAttributions.Name = "comboBoxAttributions";
            this.comboBoxAttributions.Size = new System.Drawing.Size(142, 21);
            this.comboBoxAttributions.Sorted = true;
            this.comboBoxAttributions.TabIndex = 7;
            this.comboBoxAttributions.SelectedIndexChanged += new System.EventHandler(this.ChangedAttribution);
            this.comboBoxAttributions.TextUpdate += new System.EventHandler(this.ChangedAttribution);
            // 
            // buttonOkay
            // 
            this.buttonOkay.Enabled = false;
            this.buttonOkay.Location = new System.Drawing.Point(311, 40);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 1;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler(this.Form_Okay);
            // 
            // menuStrip
            // 
            this.menuStrip.AutoSize = false;
            this.menuStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip.GripMargin = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile});
            this.menuStrip.Location = new System.Drawing.Point(11, 9);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(0, 2, 0, 2);
            this.menuStrip.Size = new System.Drawing.Size(55, 24);
            this.menuStrip.TabIndex = 2;
            this.menuStrip.Text = "menuStrip";
            // 
            // menuFile
            // 
            this.menuFile.AutoSize = false;
            this.menuFile.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNewCmd,
            this.fileOpenCmd,
            this.fileCloseCmd,
            this.toolStripMenuItem1,
            this.fileSaveCmd,
            this.toolStripMenuItem2,
            this.fileUpdateCmd,
            this.createAllFilesToolStripMenuItem,
            this.fileConvertToKAP,
            this.fileRedrawCmd,
            this.fileViewCmd,
            this.toolStripMenuItem3,
            this.fileExitCmd});
            this.menuFile.Name = "menuFile";
            this.menuFile.Padding = new System.Windows.Forms.Padding(0);
            this.menuFile.Size = new System.Drawing.Size(54, 20);
            this.menuFile.Text = "&File";
            this.menuFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.menuFile.ToolTipText = "Image Header File Commands";
            this.menuFile.DropDownOpening += new System.EventHandler(this.File_DropDrownOpening);
            // 
            // fileNewCmd
            // 
            this.fileNewCmd.Name = "fileNewCmd";
            this.fileNewCmd.Size = new System.Drawing.Size(187, 22);
            this.fileNewCmd.Text = "&New";
            this.fileNewCmd.ToolTipText = "Create a new header file \r\nfor the selected image file.";
            this.fileNewCmd.Click += new System.EventHandler(this.File_New);
            // 
            // fileOpenCmd
            // 
            this.fileOpenCmd.Name = "fileOpenCmd";
            this.fileOpenCmd.Size = new System.Drawing.Size(187, 22);
            this.fileOpenCmd.Text = "&Open...";
            this.fileOpenCmd.ToolTipText = "Open an existing \r\nheader file or \r\nImage file. \r\n\r\nTo create a header, \r\nopen an image file.";
            this.fileOpenCmd.Click += new System.EventHandler(this.File_Open);
            // 
            // fileCloseCmd
            // 
            this.fileCloseCmd.Enabled = false;
            this.fileCloseCmd.Name = "fileCloseCmd";
            this.fileCloseCmd.Size = new System.Drawing.Size(187, 22);
            this.fileCloseCmd.Text = "&Close";
            this.fileCloseCmd.ToolTipText = "Close the current header file";
            this.fileCloseCmd.Click += new System.EventHandler(this.File_Close);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(184, 6);
            // 
            // fileSaveCmd
            // 
            this.fileSaveCmd.Enabled = false;
            this.fileSaveCmd.Name = "fileSaveCmd";
            this.fileSaveCmd.Size = new System.Drawing.Size(187, 22);
            this.fileSaveCmd.Text = "&Save ";
            this.fileSaveCmd.ToolTipText = "Save the header file changes";
            this.fileSaveCmd.Click += new System.EventHandler(this.File_Save);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(184, 6);
            // 
            // fileUpdateCmd
            // 
            this.fileUpdateCmd.Name = "fileUpdateCmd";
            this.fileUpdateCmd.Size = new System.Drawing.Size(187, 22);
            this.fileUpdateCmd.Text = "Update all files...";
            this.fileUpdateCmd.ToolTipText = "Select all hdr-files, \r\nOpen and Save to \r\nadd RA=x,y info.\r\n";
            this.fileUpdateCmd.Click += new System.EventHandler(this.File_Update);
            // 
            // createAllFilesToolStripMenuItem
            // 
            this.createAllFilesToolStripMenuItem.Name = "createAllFilesToolStripMenuItem";
            this.createAllFilesToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.createAllFilesToolStripMenuItem.Text = "Create hdr-files...";
            this.createAllFilesToolStripMenuItem.ToolTipText = "Create one or hdr-files \r\nfrom select image files.";
            this.createAllFilesToolStripMenuItem.Click += new System.EventHandler(this.File_CreateHdrFiles);
            // 
            // fileConvertToKAP
            // 
            this.fileConvertToKAP.Name = "fileConvertToKAP";
            this.fileConvertToKAP.Size = new System.Drawing.Size(187, 22);
            this.fileConvertToKAP.Text = "Convert to kap-files...";
            this.fileConvertToKAP.ToolTipText = "Convert one or more selected \r\nimage files to RNC KAP-files.";
            this.fileConvertToKAP.Click += new System.EventHandler(this.File_ConvertToKAP);
            // 
            // fileRedrawCmd
            // 
            this.fileRedrawCmd.Enabled = false;
            this.fileRedrawCmd.Name = "fileRedrawCmd";
            this.fileRedrawCmd.Size = new System.Drawing.Size(187, 22);
            this.fileRedrawCmd.Text = "Re&draw";
            this.fileRedrawCmd.ToolTipText = "Select to update the drawn image \r\nplacement in the MarinePlotter plot.";
            this.fileRedrawCmd.Click += new System.EventHandler(this.File_Redraw);
            // 
            // fileViewCmd
            // 
            this.fileViewCmd.Enabled = false;
            this.fileViewCmd.Name = "fileViewCmd";
            this.fileViewCmd.Size = new System.Drawing.Size(187, 22);
            this.fileViewCmd.Text = "&View...";
            this.fileViewCmd.ToolTipText = "Open the hdr-file in \r\nWindows NotePad.";
            this.fileViewCmd.Click += new System.EventHandler(this.File_View);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(184, 6);
            // 
            // fileExitCmd
            // 
            this.fileExitCmd.Name = "fileExitCmd";
            this.fileExitCmd.Size = new System.Drawing.Size(187, 22);
            this.fileExitCmd.Text = "&Exit";
            this.fileExitCmd.ToolTipText = "Prompt to save changes and exit the form";
            this.fileExitCmd.Click += new System.EventHandler(this.File_Exit);
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.BackColor = System.Drawing.Color.Yellow;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(69, 9);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(316, 22);
            this.labelStatus.TabIndex = 3;
            this.labelStatus.Text = "Loading data . . .";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStatus.Visible = false;
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Select the IMG folder that contains the files you want to process. . .";
            this.folderBrowserDialog.ShowNewFolderButton = false;
            // 
            // timerReferences
            // 
            this.timerReferences.Interval = 999;
            this.timerReferences.Tick += new System.EventHandler(this.Timer_References);
            // 
            // comboBoxDepthUnits
            // 
            this.comboBoxDepthUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDepthUnits.Enabled = false;
            this.comboBoxDepthUnits.FormattingEnabled = true;
            this.comboBoxDepthUnits.Items.AddRange(new object[] {
            "feet",
            "meters",
            "fathoms",
            "fathoms and feet",
            "unkown"});
            this.comboBoxDepthUnits.Location = new System.Drawing.Point(78, 129);
            this.comboBoxDepthUnits.Name = "comboBoxDepthUnits";
            this.comboBoxDepthUnits.Size = new System.Drawing.Size(133, 21);
            this.comboBoxDepthUnits.TabIndex = 15;
            this.comboBoxDepthUnits.SelectedIndexChanged += new System.EventHandler(this.ChangedDepthUnits);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(8, 132);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "&Depth units";
            // 
            // comboBoxGeodeticDatum
            // 
            this.comboBoxGeodeticDatum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxGeodeticDatum.Enabled = false;
            this.comboBoxGeodeticDatum.FormattingEnabled = true;
            this.comboBoxGeodeticDatum.Items.AddRange(new object[] {
            "WGS72",
            "WGS84"});
            this.comboBoxGeodeticDatum.Location = new System.Drawing.Point(96, 158);
            this.comboBoxGeodeticDatum.Name = "comboBoxGeodeticDatum";
            this.comboBoxGeodeticDatum.Size = new System.Drawing.Size(115, 21);
            this.comboBoxGeodeticDatum.Sorted = true;
            this.comboBoxGeodeticDatum.TabIndex = 17;
            this.comboBoxGeodeticDatum.SelectedIndexChanged += new System.EventHandler(this.ChangedGeodeticDatum);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(8, 161);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = "&Geodetic datum";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 190);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(87, 13);
            this.label4.TabIndex = 18;
            this.label4.Text = "&Chart Scale (1:#)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(27, 219);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 20;
            this.label5.Text = "&Orientation angle";
            // 
            // FormImgHeaderEditor
            // 
            this.Padding = new System.Windows.Forms.Padding(2);
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(394, 301);
            this.Controls.Add(this.textBoxOrientation);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.checkBoxSkipKapFile);
            this.Controls.Add(this.checkBoxSkipHdrFile);
            this.Controls.Add(this.buttonSkip);
            this.Controls.Add(this.buttonNext);
            this.Controls.Add(this.textBoxChartScale);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.comboBoxGeodeticDatum);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.comboBoxDepthUnits);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonQuit);
            this.Controls.Add(this.textBoxGR2);
            this.Controls.Add(this.textBoxGR1);
            this.Controls.Add(this.buttonRedraw);
            this.Controls.Add(this.buttonRemAttribution);
            this.Controls.Add(this.buttonRemProjection);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonEditImage);
            this.Controls.Add(this.buttonAddProjection);
            this.Controls.Add(this.buttonAddAttribution);
            this.Controls.Add(this.comboBoxAttributions);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelImagePathname);
            this.Controls.Add(this.comboBoxProjections);
            this.Controls.Add(this.labelProjection);
            this.Controls.Add(this.textBoxTitle);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2048, 340);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(410, 340);
            this.Name = "FormImgHeaderEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Image Header Editor";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ComboBox comboBoxProjections;
        private System.Windows.Forms.Label labelProjection;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelImagePathname;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.Button buttonAddProjection;
        private System.Windows.Forms.Button buttonAddAttribution;
        private System.Windows.Forms.ComboBox comboBoxAttributions;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonOkay;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuFile;
        private System.Windows.Forms.ToolStripMenuItem fileNewCmd;
        private System.Windows.Forms.ToolStripMenuItem fileCloseCmd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem fileSaveCmd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem fileExitCmd;
        private System.Windows.Forms.Button buttonEditImage;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonRemAttribution;
        private System.Windows.Forms.Button buttonRemProjection;
        private System.Windows.Forms.Button buttonRedraw;
        private System.Windows.Forms.ToolStripMenuItem fileViewCmd;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem fileRedrawCmd;
        private System.Windows.Forms.TextBox textBoxGR1;
        private System.Windows.Forms.TextBox textBoxGR2;
        private System.Windows.Forms.ToolStripMenuItem fileUpdateCmd;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem createAllFilesToolStripMenuItem;
        private System.Windows.Forms.Button buttonQuit;
        private System.Windows.Forms.Timer timerReferences;
        private System.Windows.Forms.ComboBox comboBoxDepthUnits;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxGeodeticDatum;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ToolStripMenuItem fileConvertToKAP;
        private System.Windows.Forms.ToolStripMenuItem fileOpenCmd;
        private System.Windows.Forms.TextBox textBoxChartScale;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonNext;
        private System.Windows.Forms.Button buttonSkip;
        public System.Windows.Forms.CheckBox checkBoxSkipKapFile;
        private System.Windows.Forms.CheckBox checkBoxSkipHdrFile;
        private System.Windows.Forms.TextBox textBoxOrientation;
        private System.Windows.Forms.Label label5;
    }
}

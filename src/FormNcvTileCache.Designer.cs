namespace MarinePlotter
{
    partial class FormNcvTileCache
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private System.Windows.Forms.FolderBrowserDialog tileFolderBrowserDialog;
        private System.Windows.Forms.Label labelTileCacheFolder;
        private System.Windows.Forms.Label labelStatus;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.OpenFileDialog openEncFileDialog;
        private System.Windows.Forms.OpenFileDialog openMcgFileDialog;
        private System.Windows.Forms.OpenFileDialog openRncFileDialog;
        private System.Windows.Forms.OpenFileDialog openImgFileDialog;
        private System.Windows.Forms.OpenFileDialog openMcgFileListDialog;
        private System.Windows.Forms.ToolStripMenuItem menuMakeTiles;
        private System.Windows.Forms.OpenFileDialog openXyzSoundingsFileDialog;
        private System.Windows.Forms.FolderBrowserDialog ncvFolderBrowserDialog;
        private System.Windows.Forms.Button buttonStop;
        public System.Windows.Forms.NumericUpDown levelMin;
        private System.Windows.Forms.Label labelLevelEnd;
        public System.Windows.Forms.NumericUpDown levelMax;
        private System.Windows.Forms.Label labelLevelBegin;
        private System.Windows.Forms.ToolStripMenuItem menuMakeObjectFiles;
        private System.Windows.Forms.OpenFileDialog openNodeListFileDialog;
        private System.Windows.Forms.SaveFileDialog saveNodeListFileDialog;
        private System.Windows.Forms.OpenFileDialog openTileLocationListFileDialog;
        private System.Windows.Forms.SaveFileDialog saveTileLocationListFileDialog;
        private System.Windows.Forms.OpenFileDialog encBinFileOpenDialog;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.OpenFileDialog mcgBinFileOpenDialog;
        private System.Windows.Forms.FolderBrowserDialog encBinFileFolderBrowserDialog;
        private System.Windows.Forms.FolderBrowserDialog mcgBinFileFolderBrowserDialog;
        private System.Windows.Forms.ToolStripMenuItem selectTheChartTypeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuSelectChartDataAsENC;
        private System.Windows.Forms.ToolStripMenuItem menuSelectChartDataAsMCG;
        private System.Windows.Forms.OpenFileDialog testBitmapOpenFileDialog;
        private System.Windows.Forms.ToolStripMenuItem createTilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuMakeBinFilesFromSelectedFiles;
        private System.Windows.Forms.ToolStripMenuItem menuMakeBinFilesFromOpenFiles;
        private System.Windows.Forms.ToolStripMenuItem toolsMenu;
        private System.Windows.Forms.ToolStripMenuItem menuDrawEncObjectFiles;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem toolsShowBitmap;
        private System.Windows.Forms.ToolStripMenuItem selectedBinfilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuMakeTilesFromScript;
        private System.Windows.Forms.Label labelUsing;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        public System.Windows.Forms.ToolStripMenuItem menuMakeTilesFromTestBitmap;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        public System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        public System.Windows.Forms.ToolStripMenuItem menuWatchAreas;
        public System.Windows.Forms.ToolStripMenuItem menuWatchEdges;
        public System.Windows.Forms.ToolStripMenuItem menuWatchLines;
        private System.Windows.Forms.Label labelBinFileFolder;
        private System.Windows.Forms.ToolStripMenuItem menuMakeTilesFromXyzSoundings;
        private System.Windows.Forms.FolderBrowserDialog xyzSoundingsFolderBrowserDialog;

        sealed protected class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string TestBitmapPathname
            {
                get { return (string)this["TestBitmapPathname"]; }
                set { this["TestBitmapPathname"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string NodeListPathname
            {
                get { return (string)this["NodeListPathname"]; }
                set { this["NodeListPathname"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string EncBinFileFolder
            {
                get { return (string)this["EncBinFileFolder"]; }
                set { this["EncBinFileFolder"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string McgBinFileFolder
            {
                get { return (string)this["McgBinFileFolder"]; }
                set { this["McgBinFileFolder"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string XyzSoundingsFileFolder
            {
                get { return (string)this["XyzSoundingsFileFolder"]; }
                set { this["XyzSoundingsFileFolder"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string SelectedFileType
            {
                get { return (string)this["SelectedFileType"]; }
                set { this["SelectedFileType"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string EncAreaFolder
            {
                get { return (string)this["EncAreaFolder"]; }
                set { this["EncAreaFolder"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("")]
            public string McgAreaFolder
            {
                get { return (string)this["McgAreaFolder"]; }
                set { this["McgAreaFolder"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("0")]
            public decimal LevelMin
            {
                get { return (decimal)this["LevelMin"]; }
                set { this["LevelMin"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("20")]
            public decimal LevelMax
            {
                get { return (decimal)this["LevelMax"]; }
                set { this["LevelMax"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("-1, -1")]
            public System.Drawing.Point FormLocation
            {
                get { return (System.Drawing.Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [System.Configuration.UserScopedSetting]
            [System.Configuration.DefaultSettingValue("410, 175")]
            public System.Drawing.Size FormSize
            {
                get { return (System.Drawing.Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Padding = new System.Windows.Forms.Padding(2);
            this.components = new System.ComponentModel.Container();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelTileCacheFolder = new System.Windows.Forms.Label();
            this.levelMin = new System.Windows.Forms.NumericUpDown();
            this.levelMax = new System.Windows.Forms.NumericUpDown();
            this.labelBinFileFolder = new System.Windows.Forms.Label();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.tileFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelStatus = new System.Windows.Forms.Label();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.menuMakeTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.selectTheChartTypeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectChartDataAsENC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectChartDataAsMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMakeObjectFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMakeBinFilesFromSelectedFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMakeBinFilesFromOpenFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.createTilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMakeTilesFromScript = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectedBinfilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMakeTilesFromXyzSoundings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMakeTilesFromTestBitmap = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWatchAreas = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWatchEdges = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWatchLines = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDrawEncObjectFiles = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsShowBitmap = new System.Windows.Forms.ToolStripMenuItem();
            this.openEncFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openMcgFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openRncFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openImgFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.openMcgFileListDialog = new System.Windows.Forms.OpenFileDialog();
            this.openXyzSoundingsFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.ncvFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.buttonStop = new System.Windows.Forms.Button();
            this.labelLevelBegin = new System.Windows.Forms.Label();
            this.labelLevelEnd = new System.Windows.Forms.Label();
            this.openNodeListFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveNodeListFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openTileLocationListFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveTileLocationListFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.encBinFileOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.label1 = new System.Windows.Forms.Label();
            this.mcgBinFileOpenDialog = new System.Windows.Forms.OpenFileDialog();
            this.encBinFileFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.mcgBinFileFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.testBitmapOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.labelUsing = new System.Windows.Forms.Label();
            this.xyzSoundingsFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.levelMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelMax)).BeginInit();
            this.menuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(417, 1);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(51, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // labelTileCacheFolder
            // 
            this.labelTileCacheFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTileCacheFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTileCacheFolder.Location = new System.Drawing.Point(0, 50);
            this.labelTileCacheFolder.Name = "labelTileCacheFolder";
            this.labelTileCacheFolder.Size = new System.Drawing.Size(469, 23);
            this.labelTileCacheFolder.TabIndex = 4;
            this.labelTileCacheFolder.Text = "Undefined NCV tile cache folder.";
            this.labelTileCacheFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelTileCacheFolder, "The selected NCV tile cache folder.\r\nThe output from the converter.");
            // 
            // levelMin
            // 
            this.levelMin.Location = new System.Drawing.Point(115, 90);
            this.levelMin.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.levelMin.Name = "levelMin";
            this.levelMin.Size = new System.Drawing.Size(37, 20);
            this.levelMin.TabIndex = 7;
            this.toolTip.SetToolTip(this.levelMin, "Rebuild tiles from this\r\nminimum plot scale. \r\n\r\nFor Help, press F1.");
            this.levelMin.ValueChanged += new System.EventHandler(this.NCV_LevelMinChanged);
            // 
            // levelMax
            // 
            this.levelMax.Location = new System.Drawing.Point(190, 90);
            this.levelMax.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.levelMax.Name = "levelMax";
            this.levelMax.Size = new System.Drawing.Size(37, 20);
            this.levelMax.TabIndex = 9;
            this.toolTip.SetToolTip(this.levelMax, "Rebuild tiles to this\r\nmaximum plot scale. \r\n\r\nFor Help, press F1.");
            this.levelMax.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.levelMax.ValueChanged += new System.EventHandler(this.NCV_LevelMaxChanged);
            // 
            // labelBinFileFolder
            // 
            this.labelBinFileFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBinFileFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelBinFileFolder.Location = new System.Drawing.Point(-1, 27);
            this.labelBinFileFolder.Name = "labelBinFileFolder";
            this.labelBinFileFolder.Size = new System.Drawing.Size(469, 23);
            this.labelBinFileFolder.TabIndex = 3;
            this.labelBinFileFolder.Text = "Undefined bin-file folder.";
            this.labelBinFileFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelBinFileFolder, "The selected bin-files folder.\r\nThe input to the converter.");
            // 
            // helpViewerProcess
            // 
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            // 
            // tileFolderBrowserDialog
            // 
            this.tileFolderBrowserDialog.Description = "Select the output NCV tile cache folder . . .";
            // 
            // labelStatus
            // 
            this.labelStatus.BackColor = System.Drawing.Color.Yellow;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelStatus.Location = new System.Drawing.Point(0, 118);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(469, 23);
            this.labelStatus.TabIndex = 11;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStatus.Visible = false;
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMakeTiles});
            this.menuStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(2, 2, 0, 2);
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(469, 24);
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStrip";
            // 
            // menuMakeTiles
            // 
            this.menuMakeTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectTheChartTypeToolStripMenuItem,
            this.menuMakeObjectFiles,
            this.createTilesToolStripMenuItem,
            this.toolStripMenuItem2,
            this.toolsMenu});
            this.menuMakeTiles.Name = "menuMakeTiles";
            this.menuMakeTiles.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.menuMakeTiles.Size = new System.Drawing.Size(68, 20);
            this.menuMakeTiles.Text = "&Make tiles";
            this.menuMakeTiles.ToolTipText = "Tile cache procedures.";
            this.menuMakeTiles.DropDownOpening += new System.EventHandler(this.NCV_DropDownOpening);
            // 
            // selectTheChartTypeToolStripMenuItem
            // 
            this.selectTheChartTypeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectChartDataAsENC,
            this.menuSelectChartDataAsMCG});
            this.selectTheChartTypeToolStripMenuItem.Name = "selectTheChartTypeToolStripMenuItem";
            this.selectTheChartTypeToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.selectTheChartTypeToolStripMenuItem.Text = "&1 Select chart data type";
            // 
            // menuSelectChartDataAsENC
            // 
            this.menuSelectChartDataAsENC.Name = "menuSelectChartDataAsENC";
            this.menuSelectChartDataAsENC.Size = new System.Drawing.Size(152, 22);
            this.menuSelectChartDataAsENC.Text = "&ENC";
            this.menuSelectChartDataAsENC.ToolTipText = "Process ENC files.";
            this.menuSelectChartDataAsENC.Click += new System.EventHandler(this.NCV_SelectENC);
            // 
            // menuSelectChartDataAsMCG
            // 
            this.menuSelectChartDataAsMCG.Name = "menuSelectChartDataAsMCG";
            this.menuSelectChartDataAsMCG.Size = new System.Drawing.Size(152, 22);
            this.menuSelectChartDataAsMCG.Text = "&MCG";
            this.menuSelectChartDataAsMCG.ToolTipText = "Process MCG files.";
            this.menuSelectChartDataAsMCG.Click += new System.EventHandler(this.NCV_SelectMCG);
            // 
            // menuMakeObjectFiles
            //
            this.menuMakeObjectFiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMakeBinFilesFromSelectedFiles,
            this.menuMakeBinFilesFromOpenFiles});
            this.menuMakeObjectFiles.Name = "menuMakeObjectFiles";
            this.menuMakeObjectFiles.Size = new System.Drawing.Size(197, 22);
            this.menuMakeObjectFiles.Text = "&2 Make chart bin-files...";
            this.menuMakeObjectFiles.ToolTipText = "Make the chart \r\ndata bin-files.";
            // 
            // menuMakeBinFilesFromSelectedFiles
            // 
            this.menuMakeBinFilesFromSelectedFiles.Name = "menuMakeBinFilesFromSelectedFiles";
            this.menuMakeBinFilesFromSelectedFiles.Size = new System.Drawing.Size(181, 22);
            this.menuMakeBinFilesFromSelectedFiles.Text = "From &selected files...";
            this.menuMakeBinFilesFromSelectedFiles.ToolTipText = "Make the bin-files from files \r\nyou select with the file browser.";
            this.menuMakeBinFilesFromSelectedFiles.Click += new System.EventHandler(this.NCV_MakeBinFilesFromSelectedFiles);
            // 
            // menuMakeBinFilesFromOpenFiles
            // 
            this.menuMakeBinFilesFromOpenFiles.Name = "menuMakeBinFilesFromOpenFiles";
            this.menuMakeBinFilesFromOpenFiles.Size = new System.Drawing.Size(181, 22);
            this.menuMakeBinFilesFromOpenFiles.Text = "From &opened files...";
            this.menuMakeBinFilesFromOpenFiles.ToolTipText = "Make bin-files from the \r\ncurrently open chart files.";
            this.menuMakeBinFilesFromOpenFiles.Click += new System.EventHandler(this.NCV_MakeBinFilesFromOpenedFiles);
            // 
            // createTilesToolStripMenuItem
            //
            this.createTilesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMakeTilesFromScript,
            this.toolStripMenuItem1,
            this.selectedBinfilesToolStripMenuItem,
            this.menuMakeTilesFromXyzSoundings,
            this.toolStripMenuItem4,
            this.menuMakeTilesFromTestBitmap,
            this.toolStripMenuItem6});
            this.createTilesToolStripMenuItem.Name = "createTilesToolStripMenuItem";
            this.createTilesToolStripMenuItem.Size = new System.Drawing.Size(197, 22);
            this.createTilesToolStripMenuItem.Text = "3 Make tiles from...";
            // 
            // menuMakeTilesFromScript
            // 
            this.menuMakeTilesFromScript.Name = "menuMakeTilesFromScript";
            this.menuMakeTilesFromScript.Size = new System.Drawing.Size(228, 22);
            this.menuMakeTilesFromScript.Text = "&NCV script (recommended)...";
            this.menuMakeTilesFromScript.ToolTipText = "Open the NCV tile cache script \r\nform to create the NCV tiles.\r\n\r\nIf checked, script processing \r\nis enable. Select to disable.";
            this.menuMakeTilesFromScript.Click += new System.EventHandler(this.NCV_MakeTilesFromScript);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(225, 6);
            // 
            // selectedBinfilesToolStripMenuItem
            // 
            this.selectedBinfilesToolStripMenuItem.Name = "selectedBinfilesToolStripMenuItem";
            this.selectedBinfilesToolStripMenuItem.Size = new System.Drawing.Size(228, 22);
            this.selectedBinfilesToolStripMenuItem.Text = "&Selected bin-files...";
            this.selectedBinfilesToolStripMenuItem.ToolTipText = "Make tiles from \r\nselected bin-files.";
            this.selectedBinfilesToolStripMenuItem.Click += new System.EventHandler(this.NCV_MakeTilesFromSelectedBinFiles);
            // 
            // menuMakeTilesFromXyzSoundings
            // 
            this.menuMakeTilesFromXyzSoundings.Name = "menuMakeTilesFromXyzSoundings";
            this.menuMakeTilesFromXyzSoundings.Size = new System.Drawing.Size(228, 22);
            this.menuMakeTilesFromXyzSoundings.Text = "&XYZ Soundings...";
            this.menuMakeTilesFromXyzSoundings.ToolTipText = "Make NCV tiles from \r\nXYS sounding files.";
            this.menuMakeTilesFromXyzSoundings.Click += new System.EventHandler(this.NCV_MakeTilesFromXyzSoundingFiles);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(225, 6);
            // 
            // menuMakeTilesFromTestBitmap
            // 
            this.menuMakeTilesFromTestBitmap.Name = "menuMakeTilesFromTestBitmap";
            this.menuMakeTilesFromTestBitmap.Size = new System.Drawing.Size(228, 22);
            this.menuMakeTilesFromTestBitmap.Text = "&Test bitmap...";
            this.menuMakeTilesFromTestBitmap.ToolTipText = "The program will prompt \r\nfor the test bitmap file name.\r\n\r\nDebug tool: \r\nDoes not make any tiles.";
            this.menuMakeTilesFromTestBitmap.Click += new System.EventHandler(this.NCV_MakeTilesFromTestBitmap);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuWatchAreas,
            this.menuWatchEdges,
            this.menuWatchLines});
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(228, 22);
            this.toolStripMenuItem6.Text = "&Watch";
            this.toolStripMenuItem6.ToolTipText = "Watch \r\nDebug tool.\r\nDraw objects.";
            // 
            // menuWatchAreas
            // 
            this.menuWatchAreas.Name = "menuWatchAreas";
            this.menuWatchAreas.Size = new System.Drawing.Size(152, 22);
            this.menuWatchAreas.Text = "&Areas";
            this.menuWatchAreas.ToolTipText = "If checked, the program will \r\ndraw the area objects copied \r\nto the NCV tiles.";
            this.menuWatchAreas.Click += new System.EventHandler(this.NCV_WatchAreas);
            // 
            // menuWatchEdges
            // 
            this.menuWatchEdges.Name = "menuWatchEdges";
            this.menuWatchEdges.Size = new System.Drawing.Size(152, 22);
            this.menuWatchEdges.Text = "&Edges";
            this.menuWatchEdges.ToolTipText = "If checked, the program will \r\ndraw the area edges copied \r\nto the NCV tiles.";
            this.menuWatchEdges.Click += new System.EventHandler(this.NCV_WatchEdges);
            // 
            // menuWatchLines
            // 
            this.menuWatchLines.Name = "menuWatchLines";
            this.menuWatchLines.Size = new System.Drawing.Size(152, 22);
            this.menuWatchLines.Text = "&Lines";
            this.menuWatchLines.ToolTipText = "If checked, the program will \r\ndraw the line objects copied \r\nto the NCV tiles.";
            this.menuWatchLines.Click += new System.EventHandler(this.NCV_WatchLines);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(194, 6);
            // 
            // toolsMenu
            //
            this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDrawEncObjectFiles,
            this.toolStripMenuItem3,
            this.toolsShowBitmap});
            this.toolsMenu.Name = "toolsMenu";
            this.toolsMenu.Size = new System.Drawing.Size(197, 22);
            this.toolsMenu.Text = "&Tools";
            this.toolsMenu.ToolTipText = "NCV testing tools";
            // 
            // menuDrawEncObjectFiles
            // 
            this.menuDrawEncObjectFiles.Name = "menuDrawEncObjectFiles";
            this.menuDrawEncObjectFiles.Size = new System.Drawing.Size(156, 22);
            this.menuDrawEncObjectFiles.Text = "Draw bin-files...";
            this.menuDrawEncObjectFiles.ToolTipText = "Draw the bin-files.\r\nThis draw method is slow and intended \r\nonly for bin-file data visual evaluation.";
            this.menuDrawEncObjectFiles.Click += new System.EventHandler(this.NCV_DrawBinFiles);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(153, 6);
            // 
            // toolsShowBitmap
            // 
            this.toolsShowBitmap.Name = "toolsShowBitmap";
            this.toolsShowBitmap.Size = new System.Drawing.Size(156, 22);
            this.toolsShowBitmap.Text = "&Show bitmap...";
            this.toolsShowBitmap.ToolTipText = "Show the bitmap vectorization \r\ntracing form.\r\n\r\nApplies only to the procedure:\r\nMake AREA tile files.";
            this.toolsShowBitmap.Click += new System.EventHandler(this.Tools_ShowBitmap);
            // 
            // openEncFileDialog
            // 
            this.openEncFileDialog.DefaultExt = "000";
            this.openEncFileDialog.Filter = "ENC (*.000)|*.000|All files(*.*)|*.*";
            this.openEncFileDialog.Multiselect = true;
            this.openEncFileDialog.Title = "Select one or more chart files . . .";
            // 
            // openMcgFileDialog
            // 
            this.openMcgFileDialog.DefaultExt = "mcg";
            this.openMcgFileDialog.Filter = "MCG (*.mcg)|*.mcg|All files(*.*)|*.*";
            this.openMcgFileDialog.Multiselect = true;
            this.openMcgFileDialog.Title = "Select one or more chart files . . .";
            // 
            // openRncFileDialog
            // 
            this.openRncFileDialog.DefaultExt = "kap";
            this.openRncFileDialog.Filter = "RNC (*.kap)|*.kap|All files(*.*)|*.*";
            this.openRncFileDialog.Multiselect = true;
            this.openRncFileDialog.Title = "Select one or more chart files . . .";
            // 
            // openImgFileDialog
            // 
            this.openImgFileDialog.DefaultExt = "hdr";
            this.openImgFileDialog.Filter = "IMG (*.hdr)|*.hdr|All files(*.*)|*.*";
            this.openImgFileDialog.Multiselect = true;
            this.openImgFileDialog.Title = "Select one or more geo-referenced image (IMG) files . . .";
            // 
            // openMcgFileListDialog
            // 
            this.openMcgFileListDialog.DefaultExt = "fileList";
            this.openMcgFileListDialog.Filter = "File list (*.filelist)|*.filelist|All files(*.*)|*.*";
            this.openMcgFileListDialog.Title = "Open a chart file list . . .";
            // 
            // openXyzSoundingsFileDialog
            // 
            this.openXyzSoundingsFileDialog.DefaultExt = "xyz";
            this.openXyzSoundingsFileDialog.Filter = "Soundings(*.xyz)|*.xyz|All files(*.*)|*.*";
            this.openXyzSoundingsFileDialog.Title = "Select the xyz-soundings file . . .";
            // 
            // ncvFolderBrowserDialog
            // 
            this.ncvFolderBrowserDialog.Description = "Select the NCV tiles folder . . .";
            // 
            // buttonStop
            // 
            this.buttonStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonStop.BackColor = System.Drawing.Color.LightPink;
            this.buttonStop.Location = new System.Drawing.Point(360, 1);
            this.buttonStop.Name = "buttonStop";
            this.buttonStop.Size = new System.Drawing.Size(51, 23);
            this.buttonStop.TabIndex = 12;
            this.buttonStop.Text = "&Stop";
            this.buttonStop.UseVisualStyleBackColor = false;
            this.buttonStop.Visible = false;
            this.buttonStop.Click += new System.EventHandler(this.Button_Stop);
            this.buttonStop.MouseEnter += new System.EventHandler(this.Button_StopMouseEnter);
            this.buttonStop.MouseLeave += new System.EventHandler(this.Button_StopMouseLeave);
            // 
            // labelLevelBegin
            // 
            this.labelLevelBegin.AutoSize = true;
            this.labelLevelBegin.Location = new System.Drawing.Point(75, 92);
            this.labelLevelBegin.Name = "labelLevelBegin";
            this.labelLevelBegin.Size = new System.Drawing.Size(34, 13);
            this.labelLevelBegin.TabIndex = 6;
            this.labelLevelBegin.Text = "&Begin";
            // 
            // labelLevelEnd
            // 
            this.labelLevelEnd.AutoSize = true;
            this.labelLevelEnd.Location = new System.Drawing.Point(158, 92);
            this.labelLevelEnd.Name = "labelLevelEnd";
            this.labelLevelEnd.Size = new System.Drawing.Size(26, 13);
            this.labelLevelEnd.TabIndex = 8;
            this.labelLevelEnd.Text = "&End";
            // 
            // openNodeListFileDialog
            // 
            this.openNodeListFileDialog.DefaultExt = "nodeList";
            this.openNodeListFileDialog.Filter = "Node list(*.nodeList)|*.nodeList|All fiels(*.*)|*.*";
            this.openNodeListFileDialog.Title = "Select the node(lat,lon) list input file . . .";
            // 
            // saveNodeListFileDialog
            // 
            this.saveNodeListFileDialog.DefaultExt = "nodeList";
            this.saveNodeListFileDialog.Filter = "Node list(*.nodeList)|*.nodeList|All fiels(*.*)|*.*";
            this.saveNodeListFileDialog.Title = "Select the node(lat,lon) list output file . . .";
            // 
            // openTileLocationListFileDialog
            // 
            this.openTileLocationListFileDialog.DefaultExt = "tileList";
            this.openTileLocationListFileDialog.Filter = "Tile list(*.tileList)|*.tileList|All fiels(*.*)|*.*";
            this.openTileLocationListFileDialog.Title = "Select the tile location list input file . . .";
            // 
            // saveTileLocationListFileDialog
            // 
            this.saveTileLocationListFileDialog.DefaultExt = "tileList";
            this.saveTileLocationListFileDialog.Filter = "Tile list(*.nodeList)|*.tileList|All fiels(*.*)|*.*";
            this.saveTileLocationListFileDialog.Title = "Select the tile location list output file  . . .";
            // 
            // encBinFileOpenDialog
            // 
            this.encBinFileOpenDialog.DefaultExt = "mcgBin";
            this.encBinFileOpenDialog.Filter = "ENC bin-file(*.ncvBin)|*.ncvBin|All files(*.*)|*.*";
            this.encBinFileOpenDialog.Multiselect = true;
            this.encBinFileOpenDialog.Title = "Open one or more ENC chart bin-files  . . .";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 92);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 5;
            this.label1.Text = "&Tile levels:";
            // 
            // mcgBinFileOpenDialog
            // 
            this.mcgBinFileOpenDialog.DefaultExt = "mcgBin";
            this.mcgBinFileOpenDialog.Filter = "MCG object file(*.ncvBin)|*.ncvBin|All files(*.*)|*.*";
            this.mcgBinFileOpenDialog.Multiselect = true;
            this.mcgBinFileOpenDialog.Title = "Open one or more MCG chart bin-files  . . .";
            // 
            // encBinFileFolderBrowserDialog
            // 
            this.encBinFileFolderBrowserDialog.Description = "Select the ENC bin-file input folder . . .";
            // 
            // mcgBinFileFolderBrowserDialog
            // 
            this.mcgBinFileFolderBrowserDialog.Description = "Select the MCG bin-file input folder . . .";
            // 
            // testBitmapOpenFileDialog
            // 
            this.testBitmapOpenFileDialog.DefaultExt = "*.bmp";
            this.testBitmapOpenFileDialog.Filter = "Test bitmap(*.bmp, *.gif, *.jpg, *.png, *.tif)|*.bmp; *.gif; *.jpg; *.png; *.tif|A" +
    "ll files(*.*)|*.*";
            this.testBitmapOpenFileDialog.Multiselect = true;
            this.testBitmapOpenFileDialog.Title = "Open the vectorization test bitmap file  . . .";
            // 
            // labelUsing
            //
            this.labelUsing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelUsing.BackColor = System.Drawing.Color.Yellow;
            this.labelUsing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelUsing.Location = new System.Drawing.Point(84, 1);
            this.labelUsing.Name = "labelUsing";
            this.labelUsing.Size = new System.Drawing.Size(111, 20);
            this.labelUsing.TabIndex = 2;
            this.labelUsing.Text = "Using ENC bin-files";
            this.labelUsing.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // xyzSoundingsFolderBrowserDialog
            // 
            this.xyzSoundingsFolderBrowserDialog.Description = "Select the XYZ Soundings file input folder . . .";
            // 
            // FormNcvTileCache
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(469, 141);
            this.Controls.Add(this.labelBinFileFolder);
            this.Controls.Add(this.labelUsing);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.buttonStop);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelLevelEnd);
            this.Controls.Add(this.levelMax);
            this.Controls.Add(this.labelLevelBegin);
            this.Controls.Add(this.levelMin);
            this.Controls.Add(this.menuStrip);
            this.Controls.Add(this.labelTileCacheFolder);
            this.Controls.Add(this.labelStatus);
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(1024, 180);
            this.MinimumSize = new System.Drawing.Size(485, 180);
            this.Name = "FormNcvTileCache";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " NCV Tile Cache Manager";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.levelMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.levelMax)).EndInit();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

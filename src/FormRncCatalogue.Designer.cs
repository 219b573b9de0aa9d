namespace MarinePlotter
{
    partial class FormRncCatalogue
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRncCatalogue));
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnScale = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnArea = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLatN = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLonW = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLatS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLonE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnZipFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCloseChart = new System.Windows.Forms.ToolStripMenuItem();
            this.menuUnselect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.textBoxSelect = new System.Windows.Forms.TextBox();
            this.buttonSelect = new System.Windows.Forms.Button();
            this.buttonStopLoading = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelCharts = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.labelTitle = new System.Windows.Forms.Label();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.zipFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelStatus = new System.Windows.Forms.Label();
            this.toolStrip = new ToolStripEx();
            this.toolStripFolder = new System.Windows.Forms.ToolStripButton();
            this.menuCatalogue = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuCatalogueCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuClearSelection = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonOpen = new System.Windows.Forms.ToolStripButton();
            this.labelSelected = new System.Windows.Forms.ToolStripLabel();
            this.labelWait = new System.Windows.Forms.Label();
            this.menuCatalogueOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCatalogueUnZip = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnName,
            this.ColumnTitle,
            this.ColumnScale,
            this.ColumnArea,
            this.ColumnLatN,
            this.ColumnLonW,
            this.ColumnLatS,
            this.ColumnLonE,
            this.ColumnPath,
            this.ColumnZipFile});
            this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridView.Location = new System.Drawing.Point(2, 80);
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.ReadOnly = true;
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(509, 96);
            this.dataGridView.TabIndex = 6;
            this.toolTip.SetToolTip(this.dataGridView, "Charts of selected catalogue");
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClicked);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectionChanged);
            this.dataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.DataGridView_SortCompare);
            this.dataGridView.Sorted += new System.EventHandler(this.DataGridView_Sorted);
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = " X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ReadOnly = true;
            this.ColumnX.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnX.ToolTipText = "If [X], file exists";
            this.ColumnX.Width = 25;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnName.FillWeight = 70F;
            this.ColumnName.HeaderText = "Chart";
            this.ColumnName.MinimumWidth = 70;
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.ToolTipText = "Chart file name";
            this.ColumnName.Width = 70;
            // 
            // ColumnTitle
            // 
            this.ColumnTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnTitle.HeaderText = "Title";
            this.ColumnTitle.MinimumWidth = 100;
            this.ColumnTitle.Name = "ColumnTitle";
            this.ColumnTitle.ReadOnly = true;
            this.ColumnTitle.ToolTipText = "Chart title";
            // 
            // ColumnScale
            // 
            this.ColumnScale.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnScale.FillWeight = 60F;
            this.ColumnScale.HeaderText = "Scale";
            this.ColumnScale.Name = "ColumnScale";
            this.ColumnScale.ReadOnly = true;
            this.ColumnScale.ToolTipText = "Chart scale 1:Value";
            this.ColumnScale.Width = 60;
            // 
            // ColumnArea
            // 
            this.ColumnArea.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnArea.FillWeight = 76F;
            this.ColumnArea.HeaderText = "Area nms";
            this.ColumnArea.Name = "ColumnArea";
            this.ColumnArea.ReadOnly = true;
            this.ColumnArea.ToolTipText = "Chart area in nautical miles";
            this.ColumnArea.Width = 76;
            // 
            // ColumnLatN
            // 
            this.ColumnLatN.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatN.FillWeight = 80F;
            this.ColumnLatN.HeaderText = "North lat";
            this.ColumnLatN.Name = "ColumnLatN";
            this.ColumnLatN.ReadOnly = true;
            this.ColumnLatN.ToolTipText = "Top edge of area rectangle  +North  -South";
            this.ColumnLatN.Width = 80;
            // 
            // ColumnLonW
            // 
            this.ColumnLonW.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonW.FillWeight = 80F;
            this.ColumnLonW.HeaderText = "West lon";
            this.ColumnLonW.Name = "ColumnLonW";
            this.ColumnLonW.ReadOnly = true;
            this.ColumnLonW.ToolTipText = "Left edge of area rectangle  +East  -West";
            this.ColumnLonW.Width = 80;
            // 
            // ColumnLatS
            // 
            this.ColumnLatS.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLatS.HeaderText = "South lat";
            this.ColumnLatS.Name = "ColumnLatS";
            this.ColumnLatS.ReadOnly = true;
            this.ColumnLatS.ToolTipText = "Bottom edge of area rectange  +North  -South";
            // 
            // ColumnLonE
            // 
            this.ColumnLonE.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLonE.HeaderText = "East lon";
            this.ColumnLonE.Name = "ColumnLonE";
            this.ColumnLonE.ReadOnly = true;
            this.ColumnLonE.ToolTipText = "Right edge of area rectangle  +East  -West";
            // 
            // ColumnPath
            // 
            this.ColumnPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnPath.HeaderText = "Path";
            this.ColumnPath.MinimumWidth = 512;
            this.ColumnPath.Name = "ColumnPath";
            this.ColumnPath.ReadOnly = true;
            this.ColumnPath.ToolTipText = "Chart file location";
            // 
            // ColumnZipFile
            // 
            this.ColumnZipFile.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnZipFile.HeaderText = "ZipFile";
            this.ColumnZipFile.Name = "ColumnZipFile";
            this.ColumnZipFile.ReadOnly = true;
            this.ColumnZipFile.ToolTipText = "Download file path";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCloseChart,
            this.menuUnselect});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(120, 48);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_Opening);
            // 
            // menuCloseChart
            // 
            this.menuCloseChart.Enabled = false;
            this.menuCloseChart.Name = "menuCloseChart";
            this.menuCloseChart.Size = new System.Drawing.Size(119, 22);
            this.menuCloseChart.Text = "Close";
            this.menuCloseChart.ToolTipText = "Close chart or charts.";
            this.menuCloseChart.Click += new System.EventHandler(this.Menu_CloseChart);
            // 
            // menuUnselect
            // 
            this.menuUnselect.Enabled = false;
            this.menuUnselect.Name = "menuUnselect";
            this.menuUnselect.Size = new System.Drawing.Size(119, 22);
            this.menuUnselect.Text = "Unselect";
            // 
            // textBoxSelect
            // 
            this.textBoxSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSelect.Location = new System.Drawing.Point(254, 33);
            this.textBoxSelect.Name = "textBoxSelect";
            this.textBoxSelect.Size = new System.Drawing.Size(207, 20);
            this.textBoxSelect.TabIndex = 4;
            this.toolTip.SetToolTip(this.textBoxSelect, "Enter full or partial chart name \r\nExample: san diego");
            this.textBoxSelect.TextChanged += new System.EventHandler(this.TextBox_SelectChanged);
            // 
            // buttonSelect
            // 
            this.buttonSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSelect.AutoSize = true;
            this.buttonSelect.Enabled = false;
            this.buttonSelect.Location = new System.Drawing.Point(467, 31);
            this.buttonSelect.Name = "buttonSelect";
            this.buttonSelect.Size = new System.Drawing.Size(47, 23);
            this.buttonSelect.TabIndex = 5;
            this.buttonSelect.Text = "&Select";
            this.toolTip.SetToolTip(this.buttonSelect, "Select the next chart \r\ncontaining the text in \r\nthe title");
            this.buttonSelect.UseVisualStyleBackColor = true;
            this.buttonSelect.Click += new System.EventHandler(this.Button_ChartSelect);
            // 
            // buttonStopLoading
            // 
            this.buttonStopLoading.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.buttonStopLoading.AutoSize = true;
            this.buttonStopLoading.BackColor = System.Drawing.Color.Yellow;
            this.buttonStopLoading.Location = new System.Drawing.Point(220, 132);
            this.buttonStopLoading.Name = "buttonStopLoading";
            this.buttonStopLoading.Size = new System.Drawing.Size(76, 23);
            this.buttonStopLoading.TabIndex = 10;
            this.buttonStopLoading.Text = "&Stop loading";
            this.toolTip.SetToolTip(this.buttonStopLoading, "Stop loading the catalogue");
            this.buttonStopLoading.UseVisualStyleBackColor = false;
            this.buttonStopLoading.Visible = false;
            this.buttonStopLoading.Click += new System.EventHandler(this.Button_Stop);
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "RNC chart and catalogue folder . . .";
            // 
            // labelCharts
            // 
            this.labelCharts.AutoSize = true;
            this.labelCharts.Location = new System.Drawing.Point(5, 36);
            this.labelCharts.Name = "labelCharts";
            this.labelCharts.Size = new System.Drawing.Size(43, 13);
            this.labelCharts.TabIndex = 2;
            this.labelCharts.Text = "Charts: ";
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(467, 2);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(47, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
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
            // labelTitle
            // 
            this.labelTitle.AutoSize = true;
            this.labelTitle.Location = new System.Drawing.Point(175, 36);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(73, 13);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "&Title contains:";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "catalogue";
            this.saveFileDialog.FileName = "RNC.catalogue";
            this.saveFileDialog.Filter = "RNC Catalogues (*.catalogue)|*.catalogue|Chart list (*.chartList)|*.chartList|All files(*.*)|*.*";
            // 
            // zipFolderBrowserDialog
            // 
            this.zipFolderBrowserDialog.Description = "RNC zip-files folder (RNC zip-files to decompress and install) . . .";
            // 
            // labelStatus
            // 
            this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelStatus.BackColor = System.Drawing.SystemColors.Control;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelStatus.Location = new System.Drawing.Point(2, 57);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(512, 20);
            this.labelStatus.TabIndex = 11;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFolder,
            this.menuCatalogue,
            this.buttonOpen,
            this.labelSelected});
            this.toolStrip.Location = new System.Drawing.Point(2, 2);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(512, 25);
            this.toolStrip.TabIndex = 1;
            this.toolStrip.Text = "toolStrip";
            // 
            // toolStripFolder
            // 
            this.toolStripFolder.BackColor = System.Drawing.Color.LightGreen;
            this.toolStripFolder.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripFolder.Image = ((System.Drawing.Image)(resources.GetObject("toolStripFolder.Image")));
            this.toolStripFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripFolder.Name = "toolStripFolder";
            this.toolStripFolder.Size = new System.Drawing.Size(53, 22);
            this.toolStripFolder.Text = "&Folder...";
            this.toolStripFolder.ToolTipText = "Select a folder which \r\ncontains raster charts\r\nor RNC  folders\r\n";
            this.toolStripFolder.Click += new System.EventHandler(this.Button_SelectFolder);
            // 
            // menuCatalogue
            // 
            this.menuCatalogue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuCatalogue.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCatalogueCreate,
            this.menuCatalogueOpen,
            this.menuCatalogueSave,
            this.menuCatalogueDelete,
            this.menuCatalogueUnZip,
            this.toolStripMenuItem1,
            this.menuClearSelection});
            this.menuCatalogue.Image = ((System.Drawing.Image)(resources.GetObject("menuCatalogue.Image")));
            this.menuCatalogue.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuCatalogue.Name = "menuCatalogue";
            this.menuCatalogue.Size = new System.Drawing.Size(74, 22);
            this.menuCatalogue.Text = "&Catalogue";
            this.menuCatalogue.DropDownOpening += new System.EventHandler(this.Catalogue_DropDownOpening);
            // 
            // menuCatalogueCreate
            // 
            this.menuCatalogueCreate.Name = "menuCatalogueCreate";
            this.menuCatalogueCreate.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueCreate.Text = "&Create...";
            this.menuCatalogueCreate.ToolTipText = "Create the folder's RNC.catalogue.";
            this.menuCatalogueCreate.Click += new System.EventHandler(this.Catalogue_Create);
            // 
            // menuCatalogueSave
            // 
            this.menuCatalogueSave.Name = "menuCatalogueSave";
            this.menuCatalogueSave.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueSave.Text = "&Save";
            this.menuCatalogueSave.ToolTipText = "Save the folder's RNC.catalogue.";
            this.menuCatalogueSave.Click += new System.EventHandler(this.Catalogue_Save);
            // 
            // menuCatalogueDelete
            // 
            this.menuCatalogueDelete.Name = "menuCatalogueDelete";
            this.menuCatalogueDelete.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueDelete.Text = "&Delete...";
            this.menuCatalogueDelete.ToolTipText = "Delete the folder's RNC.catalogue.";
            this.menuCatalogueDelete.Click += new System.EventHandler(this.Catalogue_Delete);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(177, 6);
            // 
            // menuClearSelection
            // 
            this.menuClearSelection.Name = "menuClearSelection";
            this.menuClearSelection.Size = new System.Drawing.Size(180, 22);
            this.menuClearSelection.Text = "Clear selection";
            this.menuClearSelection.Click += new System.EventHandler(this.Catalogue_ClearSelection);
            // 
            // buttonOpen
            // 
            this.buttonOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.buttonOpen.Enabled = false;
            this.buttonOpen.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpen.Image")));
            this.buttonOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(49, 22);
            this.buttonOpen.Text = "&Open...";
            this.buttonOpen.ToolTipText = "Open the selected chart";
            this.buttonOpen.Click += new System.EventHandler(this.Button_ChartOpen);
            // 
            // labelSelected
            // 
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new System.Drawing.Size(59, 22);
            this.labelSelected.Text = "selected 0";
            this.labelSelected.ToolTipText = "Number of items selected.";
            // 
            // labelWait
            // 
            this.labelWait.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.Color.Yellow;
            this.labelWait.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelWait.Location = new System.Drawing.Point(171, 106);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(175, 22);
            this.labelWait.TabIndex = 12;
            this.labelWait.Text = "Busy . . . please wait";
            this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelWait.Visible = false;
            // 
            // menuCatalogueOpen
            // 
            this.menuCatalogueOpen.Name = "menuCatalogueOpen";
            this.menuCatalogueOpen.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueOpen.Text = "&Open...";
            this.menuCatalogueOpen.ToolTipText = "Open an existing catalogue.";
            this.menuCatalogueOpen.Click += new System.EventHandler(this.Catalogue_Open);
            // 
            // menuCatalogueUnZip
            // 
            this.menuCatalogueUnZip.Name = "menuCatalogueUnZip";
            this.menuCatalogueUnZip.Size = new System.Drawing.Size(180, 22);
            this.menuCatalogueUnZip.Text = "&Install zip-files...";
            this.menuCatalogueUnZip.Click += new System.EventHandler(this.Catalogue_UnZip);
            // 
            // FormRncCatalogue
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(516, 181);
            this.ContextMenuStrip = this.contextMenuStrip;
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelWait);
            this.Controls.Add(this.buttonStopLoading);
            this.Controls.Add(this.buttonSelect);
            this.Controls.Add(this.textBoxSelect);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.labelCharts);
            this.Controls.Add(this.dataGridView);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(532, 220);
            this.Name = "FormRncCatalogue";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "  RNC Chart Catalogue";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label labelCharts;
        private System.Windows.Forms.Button buttonClose;
        private System.Diagnostics.Process helpViewerProcess;
        private System.Windows.Forms.Button buttonSelect;
        private System.Windows.Forms.TextBox textBoxSelect;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Button buttonStopLoading;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuCloseChart;
        private System.Windows.Forms.ToolStripButton toolStripFolder;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolStripButton buttonOpen;
        private System.Windows.Forms.FolderBrowserDialog zipFolderBrowserDialog;
        private System.Windows.Forms.Label labelStatus;
        private ToolStripEx toolStrip;
        private System.Windows.Forms.Label labelWait;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnScale;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnArea;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLatN;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLonW;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLatS;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLonE;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnZipFile;
        private System.Windows.Forms.ToolStripDropDownButton menuCatalogue;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueCreate;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueSave;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueDelete;
        private System.Windows.Forms.ToolStripMenuItem menuUnselect;
        private System.Windows.Forms.ToolStripLabel labelSelected;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem menuClearSelection;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueOpen;
        private System.Windows.Forms.ToolStripMenuItem menuCatalogueUnZip;
    }
}

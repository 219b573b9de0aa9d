namespace MarinePlotter
{
    partial class FormNcvScript
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonOkay = new System.Windows.Forms.Button();
            this.labelFile = new System.Windows.Forms.Label();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.menuFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.makeDefaultScriptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnAcronym = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnCategory = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnPriority = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.labelStatus = new System.Windows.Forms.Label();
            this.openScaminFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.buttonAbort = new System.Windows.Forms.Button();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.encFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip.SuspendLayout();
            ( (System.ComponentModel.ISupportInitialize) ( this.dataGridView ) ).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point( 323, 0 );
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size( 51, 23 );
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip( this.buttonClose, "Close the form" );
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler( this.Form_Close );
            // 
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point( 242, 0 );
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size( 75, 23 );
            this.buttonOkay.TabIndex = 4;
            this.buttonOkay.Text = "Okay";
            this.toolTip.SetToolTip( this.buttonOkay, "Start processing bin-files \r\nwith the the script." );
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler( this.Button_Okay );
            // 
            // labelFile
            // 
            this.labelFile.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelFile.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelFile.Location = new System.Drawing.Point( 2, 26 );
            this.labelFile.Name = "labelFile";
            this.labelFile.Size = new System.Drawing.Size( 370, 20 );
            this.labelFile.TabIndex = 5;
            this.labelFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip( this.labelFile, "The script file." );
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
            // menuStrip
            // 
            this.menuStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.selectToolStripMenuItem} );
            this.menuStrip.Location = new System.Drawing.Point( 2, 2 );
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size( 370, 24 );
            this.menuStrip.TabIndex = 1;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.menuFileNew,
            this.menuFileOpen,
            this.menuFileSave,
            this.menuFileSaveAs,
            this.toolStripMenuItem1,
            this.makeDefaultScriptToolStripMenuItem} );
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size( 37, 20 );
            this.fileToolStripMenuItem.Text = "&File";
            this.fileToolStripMenuItem.ToolTipText = "NCV script file \r\ncommands.";
            // 
            // menuFileNew
            // 
            this.menuFileNew.Name = "menuFileNew";
            this.menuFileNew.Size = new System.Drawing.Size( 184, 22 );
            this.menuFileNew.Text = "&New";
            this.menuFileNew.ToolTipText = "Create a new script file.";
            this.menuFileNew.Click += new System.EventHandler( this.File_New );
            // 
            // menuFileOpen
            // 
            this.menuFileOpen.Name = "menuFileOpen";
            this.menuFileOpen.Size = new System.Drawing.Size( 184, 22 );
            this.menuFileOpen.Text = "&Open...";
            this.menuFileOpen.ToolTipText = "Open an existing script file.";
            this.menuFileOpen.Click += new System.EventHandler( this.File_Open );
            // 
            // menuFileSave
            // 
            this.menuFileSave.Name = "menuFileSave";
            this.menuFileSave.Size = new System.Drawing.Size( 184, 22 );
            this.menuFileSave.Text = "&Save";
            this.menuFileSave.ToolTipText = "Save the changes to the \r\ncurrently opened script file.";
            this.menuFileSave.Click += new System.EventHandler( this.File_Save );
            // 
            // menuFileSaveAs
            // 
            this.menuFileSaveAs.Name = "menuFileSaveAs";
            this.menuFileSaveAs.Size = new System.Drawing.Size( 184, 22 );
            this.menuFileSaveAs.Text = "Save &as...";
            this.menuFileSaveAs.ToolTipText = "Save the script to a new file.";
            this.menuFileSaveAs.Click += new System.EventHandler( this.File_SaveAs );
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size( 181, 6 );
            // 
            // makeDefaultScriptToolStripMenuItem
            // 
            this.makeDefaultScriptToolStripMenuItem.Name = "makeDefaultScriptToolStripMenuItem";
            this.makeDefaultScriptToolStripMenuItem.Size = new System.Drawing.Size( 184, 22 );
            this.makeDefaultScriptToolStripMenuItem.Text = "&Make default script...";
            this.makeDefaultScriptToolStripMenuItem.Click += new System.EventHandler( this.File_MakeDefaultScript );
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.selectAllToolStripMenuItem,
            this.unselectAllToolStripMenuItem} );
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size( 50, 20 );
            this.selectToolStripMenuItem.Text = "&Select";
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size( 134, 22 );
            this.selectAllToolStripMenuItem.Text = "&Select all";
            this.selectAllToolStripMenuItem.ToolTipText = "Check all [X] boxes.";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler( this.Menu_SelectAll );
            // 
            // unselectAllToolStripMenuItem
            // 
            this.unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            this.unselectAllToolStripMenuItem.Size = new System.Drawing.Size( 134, 22 );
            this.unselectAllToolStripMenuItem.Text = "&Unselect all";
            this.unselectAllToolStripMenuItem.ToolTipText = "Uncheck all [X] boxes.";
            this.unselectAllToolStripMenuItem.Click += new System.EventHandler( this.Menu_UnselectAll );
            // 
            // openFileDialog
            // 
            this.openFileDialog.DefaultExt = "ncvScript";
            this.openFileDialog.Filter = "Script files(*.ncvScript)|*.ncvScript|All files(*.*|*.*";
            this.openFileDialog.Title = "Open the NCV script file . . .";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.DefaultExt = "ncvScript";
            this.saveFileDialog.Filter = "Script files(*.ncvScript)|*.ncvScript|All files(*.*|*.*";
            this.saveFileDialog.Title = "Save the NCV Script file as . . . ";
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange( new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnAcronym,
            this.ColumnCategory,
            this.ColumnType,
            this.ColumnPriority,
            this.ColumnLevel,
            this.ColumnDescription} );
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point( 2, 46 );
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView.Size = new System.Drawing.Size( 370, 99 );
            this.dataGridView.TabIndex = 2;
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler( this.DataGridView_CellEndEdit );
            this.dataGridView.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler( this.DataGridView_CellValidating );
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler( this.DataGridView_CellValueChanged );
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = "X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnX.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnX.ToolTipText = "If checked, process.";
            this.ColumnX.Width = 25;
            // 
            // ColumnAcronym
            // 
            this.ColumnAcronym.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnAcronym.FillWeight = 80F;
            this.ColumnAcronym.HeaderText = "Acronym";
            this.ColumnAcronym.Name = "ColumnAcronym";
            this.ColumnAcronym.ReadOnly = true;
            this.ColumnAcronym.ToolTipText = "Object name";
            this.ColumnAcronym.Width = 80;
            // 
            // ColumnCategory
            // 
            this.ColumnCategory.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnCategory.FillWeight = 20F;
            this.ColumnCategory.HeaderText = "C";
            this.ColumnCategory.Name = "ColumnCategory";
            this.ColumnCategory.ReadOnly = true;
            this.ColumnCategory.ToolTipText = "Category: DisplayBase, Standard, Other";
            this.ColumnCategory.Width = 20;
            // 
            // ColumnType
            // 
            this.ColumnType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnType.FillWeight = 20F;
            this.ColumnType.HeaderText = "T";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.ToolTipText = "Type: Area, Line, Point, Sounding";
            this.ColumnType.Width = 20;
            // 
            // ColumnPriority
            // 
            this.ColumnPriority.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnPriority.FillWeight = 20F;
            this.ColumnPriority.HeaderText = "P";
            this.ColumnPriority.Name = "ColumnPriority";
            this.ColumnPriority.ReadOnly = true;
            this.ColumnPriority.ToolTipText = "Priority: 0 to 9";
            this.ColumnPriority.Width = 20;
            // 
            // ColumnLevel
            // 
            this.ColumnLevel.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnLevel.FillWeight = 40F;
            this.ColumnLevel.HeaderText = "Level";
            this.ColumnLevel.MinimumWidth = 40;
            this.ColumnLevel.Name = "ColumnLevel";
            this.ColumnLevel.ToolTipText = "Minimum scale";
            this.ColumnLevel.Width = 40;
            // 
            // ColumnDescription
            // 
            this.ColumnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnDescription.HeaderText = "Description";
            this.ColumnDescription.Name = "ColumnDescription";
            this.ColumnDescription.ReadOnly = true;
            this.ColumnDescription.ToolTipText = "Object description";
            // 
            // folderBrowserDialog
            // 
            this.folderBrowserDialog.Description = "Select the NCV tile creation input bin-file ROOT folder  . . .";
            // 
            // labelStatus
            // 
            this.labelStatus.BackColor = System.Drawing.Color.Yellow;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelStatus.Font = new System.Drawing.Font( "Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) ( 0 ) ) );
            this.labelStatus.Location = new System.Drawing.Point( 2, 125 );
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size( 370, 20 );
            this.labelStatus.TabIndex = 3;
            this.labelStatus.Text = "Loading the table data . . . please wait.";
            this.labelStatus.Visible = false;
            // 
            // openScaminFileDialog
            // 
            this.openScaminFileDialog.DefaultExt = "xml";
            this.openScaminFileDialog.Filter = "SCAMIN files(SCAMIN.xml)|*.xml|All files(*.*|*.*";
            this.openScaminFileDialog.Title = "Open the bin-file SCAMIN.xml file . . .";
            // 
            // buttonAbort
            // 
            this.buttonAbort.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.buttonAbort.BackColor = System.Drawing.Color.Yellow;
            this.buttonAbort.Location = new System.Drawing.Point( 161, 0 );
            this.buttonAbort.Name = "buttonAbort";
            this.buttonAbort.Size = new System.Drawing.Size( 75, 23 );
            this.buttonAbort.TabIndex = 6;
            this.buttonAbort.Text = "&Abort";
            this.buttonAbort.UseVisualStyleBackColor = false;
            this.buttonAbort.Visible = false;
            this.buttonAbort.Click += new System.EventHandler( this.Button_Abort );
            this.buttonAbort.MouseEnter += new System.EventHandler( this.Mouse_Enter );
            this.buttonAbort.MouseLeave += new System.EventHandler( this.Mouse_Leave );
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Location = new System.Drawing.Point( 2, 115 );
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size( 370, 10 );
            this.progressBar.TabIndex = 7;
            this.progressBar.Visible = false;
            // 
            // encFolderBrowserDialog
            // 
            this.encFolderBrowserDialog.Description = "Select the ENC root folder . . .";
            // 
            // FormNcvScript
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size( 374, 147 );
            this.Controls.Add( this.progressBar );
            this.Controls.Add( this.buttonAbort );
            this.Controls.Add( this.labelStatus );
            this.Controls.Add( this.dataGridView );
            this.Controls.Add( this.labelFile );
            this.Controls.Add( this.buttonOkay );
            this.Controls.Add( this.buttonClose );
            this.Controls.Add( this.menuStrip );
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size( 390, 160 );
            this.Name = "FormNcvScript";
            this.Padding = new System.Windows.Forms.Padding( 2 );
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "NCV Tile Cache Script";
            this.toolTip.SetToolTip( this, "Press F1 for Help" );
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.Form_Closing );
            this.Load += new System.EventHandler( this.Form_Load );
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler( this.Help_Requested );
            this.menuStrip.ResumeLayout( false );
            this.menuStrip.PerformLayout();
            ( (System.ComponentModel.ISupportInitialize) ( this.dataGridView ) ).EndInit();
            this.ResumeLayout( false );
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuFileNew;
        private System.Windows.Forms.ToolStripMenuItem menuFileOpen;
        private System.Windows.Forms.ToolStripMenuItem menuFileSave;
        private System.Windows.Forms.ToolStripMenuItem menuFileSaveAs;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.ToolStripMenuItem selectToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectAllToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Button buttonOkay;
        private System.Windows.Forms.Label labelFile;
        private System.Windows.Forms.OpenFileDialog openScaminFileDialog;
        private System.Windows.Forms.Button buttonAbort;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem makeDefaultScriptToolStripMenuItem;
        private System.Windows.Forms.FolderBrowserDialog encFolderBrowserDialog;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnX;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAcronym;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnCategory;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnPriority;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnLevel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescription;
    }
}

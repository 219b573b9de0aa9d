namespace MarinePlotter
{
    partial class FormObjectQuery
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
            this.buttonClose = new System.Windows.Forms.Button();
            this.textBox = new System.Windows.Forms.TextBox();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnObject = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTpx = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTpy = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.labelLimit = new System.Windows.Forms.Label();
            this.buttonDisplayFileInfo = new System.Windows.Forms.Button();
            this.buttonENC = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonMCG = new System.Windows.Forms.CheckBox();
            this.buttonNCV = new System.Windows.Forms.CheckBox();
            this.buttonNCO = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(341, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(53, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox.Size = new System.Drawing.Size(254, 111);
            this.textBox.TabIndex = 0;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeColumns = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnType,
            this.ColumnName,
            this.ColumnObject,
            this.ColumnValue,
            this.ColumnTpx,
            this.ColumnTpy});
            this.dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView.Location = new System.Drawing.Point(0, 0);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(136, 111);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectChanged);
            // 
            // ColumnType
            // 
            this.ColumnType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnType.FillWeight = 25F;
            this.ColumnType.HeaderText = "T";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.ToolTipText = "Area, Line, Point, Sounding, Chain, Node";
            this.ColumnType.Width = 25;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.HeaderText = "Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.ToolTipText = "Object";
            // 
            // ColumnObject
            // 
            this.ColumnObject.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnObject.HeaderText = "Object";
            this.ColumnObject.Name = "ColumnObject";
            this.ColumnObject.ReadOnly = true;
            this.ColumnObject.Visible = false;
            // 
            // ColumnValue
            // 
            this.ColumnValue.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnValue.HeaderText = "Value";
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.ReadOnly = true;
            this.ColumnValue.Visible = false;
            // 
            // ColumnTpx
            // 
            this.ColumnTpx.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnTpx.HeaderText = "X";
            this.ColumnTpx.Name = "ColumnTpx";
            this.ColumnTpx.ReadOnly = true;
            this.ColumnTpx.Visible = false;
            // 
            // ColumnTpy
            // 
            this.ColumnTpy.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnTpy.HeaderText = "Y";
            this.ColumnTpy.Name = "ColumnTpy";
            this.ColumnTpy.ReadOnly = true;
            this.ColumnTpy.Visible = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer.Location = new System.Drawing.Point(0, 29);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.dataGridView);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.textBox);
            this.splitContainer.Size = new System.Drawing.Size(394, 111);
            this.splitContainer.SplitterDistance = 136;
            this.splitContainer.TabIndex = 1;
            this.splitContainer.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.SplitContainer_SplitterMoved);
            // 
            // labelLimit
            // 
            this.labelLimit.BackColor = System.Drawing.SystemColors.Control;
            this.labelLimit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelLimit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelLimit.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLimit.Location = new System.Drawing.Point(2, 141);
            this.labelLimit.Name = "labelLimit";
            this.labelLimit.Size = new System.Drawing.Size(390, 18);
            this.labelLimit.TabIndex = 6;
            // 
            // buttonDisplayFileInfo
            // 
            this.buttonDisplayFileInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDisplayFileInfo.Location = new System.Drawing.Point(236, 0);
            this.buttonDisplayFileInfo.Name = "buttonDisplayFileInfo";
            this.buttonDisplayFileInfo.Size = new System.Drawing.Size(99, 23);
            this.buttonDisplayFileInfo.TabIndex = 5;
            this.buttonDisplayFileInfo.Text = "&Display file info...";
            this.buttonDisplayFileInfo.UseVisualStyleBackColor = true;
            this.buttonDisplayFileInfo.Click += new System.EventHandler(this.Button_DisplayFileInfo);
            // 
            // buttonENC
            // 
            this.buttonENC.AutoSize = true;
            this.buttonENC.Checked = true;
            this.buttonENC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonENC.Location = new System.Drawing.Point(12, 4);
            this.buttonENC.Name = "buttonENC";
            this.buttonENC.Size = new System.Drawing.Size(48, 17);
            this.buttonENC.TabIndex = 1;
            this.buttonENC.Text = "&ENC";
            this.toolTip.SetToolTip(this.buttonENC, "if checked, \r\nlist ENC data.");
            this.buttonENC.UseVisualStyleBackColor = true;
            this.buttonENC.CheckedChanged += new System.EventHandler(this.Button_UpdateDataGridView);
            // 
            // buttonMCG
            // 
            this.buttonMCG.AutoSize = true;
            this.buttonMCG.Checked = true;
            this.buttonMCG.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonMCG.Location = new System.Drawing.Point(66, 4);
            this.buttonMCG.Name = "buttonMCG";
            this.buttonMCG.Size = new System.Drawing.Size(50, 17);
            this.buttonMCG.TabIndex = 2;
            this.buttonMCG.Text = "&MCG";
            this.toolTip.SetToolTip(this.buttonMCG, "if checked, \r\nlist MCG data.");
            this.buttonMCG.UseVisualStyleBackColor = true;
            this.buttonMCG.CheckedChanged += new System.EventHandler(this.Button_UpdateDataGridView);
            // 
            // buttonNCV
            // 
            this.buttonNCV.AutoSize = true;
            this.buttonNCV.Checked = true;
            this.buttonNCV.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonNCV.Location = new System.Drawing.Point(177, 4);
            this.buttonNCV.Name = "buttonNCV";
            this.buttonNCV.Size = new System.Drawing.Size(48, 17);
            this.buttonNCV.TabIndex = 4;
            this.buttonNCV.Text = "&NCV";
            this.toolTip.SetToolTip(this.buttonNCV, "if checked, \r\nlist NCV data.");
            this.buttonNCV.UseVisualStyleBackColor = true;
            this.buttonNCV.CheckedChanged += new System.EventHandler(this.Button_UpdateDataGridView);
            // 
            // buttonNCO
            // 
            this.buttonNCO.AutoSize = true;
            this.buttonNCO.Checked = true;
            this.buttonNCO.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonNCO.Location = new System.Drawing.Point(122, 4);
            this.buttonNCO.Name = "buttonNCO";
            this.buttonNCO.Size = new System.Drawing.Size(49, 17);
            this.buttonNCO.TabIndex = 3;
            this.buttonNCO.Text = "&NCO";
            this.toolTip.SetToolTip(this.buttonNCO, "if checked, \r\nlist NCO data.");
            this.buttonNCO.UseVisualStyleBackColor = true;
            this.buttonNCO.CheckedChanged += new System.EventHandler(this.Button_UpdateDataGridView);
            // 
            // FormObjectQuery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(394, 161);
            this.Controls.Add(this.buttonNCO);
            this.Controls.Add(this.buttonNCV);
            this.Controls.Add(this.buttonMCG);
            this.Controls.Add(this.buttonENC);
            this.Controls.Add(this.buttonDisplayFileInfo);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.labelLimit);
            this.Controls.Add(this.buttonClose);
            this.MinimumSize = new System.Drawing.Size(410, 200);
            this.Name = "FormObjectQuery";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Object Query Information";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.TextBox textBox;
        private System.Windows.Forms.DataGridView dataGridView;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Label labelLimit;
        private System.Windows.Forms.Button buttonDisplayFileInfo;
        private System.Windows.Forms.CheckBox buttonENC;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.CheckBox buttonMCG;
        private System.Windows.Forms.CheckBox buttonNCV;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnType;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnObject;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnValue;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTpx;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTpy;
        private System.Windows.Forms.CheckBox buttonNCO;
    }
}

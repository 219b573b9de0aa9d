namespace MarinePlotter {
	partial class FormGpsClock {
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label labelTimeLag;
		private System.Windows.Forms.CheckBox checkBoxClockSetting;
		private System.Windows.Forms.Label labelCouldNotSetClock;
		private System.Windows.Forms.Label labelTimeResetCountDown;
		private System.Windows.Forms.Label labelClockErrorAvg;
		private System.Windows.Forms.NumericUpDown maxTimeError;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label labelSysTime;
		private System.Windows.Forms.Label labelGpsTime;
		private System.Windows.Forms.Button buttonTimeLogClear;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.CheckBox checkBoxSyncTime;
		private System.Windows.Forms.Button buttonSetSystemTime;
		private System.Windows.Forms.Timer timerClockResetDelay;
		private System.Windows.Forms.Label labelStatus;
		private System.Windows.Forms.CheckBox checkBoxAutoAdjust;
		private System.Windows.Forms.Label labelIncrement;
		private System.Windows.Forms.Label labelAdjustment;
		private System.Windows.Forms.Label labelDelta;
		private System.Windows.Forms.ContextMenuStrip menuGpsTime;
		private System.Windows.Forms.ToolStripMenuItem menuSetSystemClock;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnGpsTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnSysTime;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnInterval;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDrift;
		private System.Windows.Forms.DataGridViewTextBoxColumn columnInfo;
		private System.Windows.Forms.PictureBox uacShield;

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormGpsClock));
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelTimeLag = new System.Windows.Forms.Label();
			this.checkBoxClockSetting = new System.Windows.Forms.CheckBox();
			this.labelCouldNotSetClock = new System.Windows.Forms.Label();
			this.labelTimeResetCountDown = new System.Windows.Forms.Label();
			this.labelClockErrorAvg = new System.Windows.Forms.Label();
			this.maxTimeError = new System.Windows.Forms.NumericUpDown();
			this.labelSysTime = new System.Windows.Forms.Label();
			this.labelGpsTime = new System.Windows.Forms.Label();
			this.menuGpsTime = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuSetSystemClock = new System.Windows.Forms.ToolStripMenuItem();
			this.buttonTimeLogClear = new System.Windows.Forms.Button();
			this.checkBoxSyncTime = new System.Windows.Forms.CheckBox();
			this.buttonSetSystemTime = new System.Windows.Forms.Button();
			this.checkBoxAutoAdjust = new System.Windows.Forms.CheckBox();
			this.labelIncrement = new System.Windows.Forms.Label();
			this.labelAdjustment = new System.Windows.Forms.Label();
			this.labelDelta = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.columnGpsTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnSysTime = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnInterval = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnDrift = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnInfo = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.timerClockResetDelay = new System.Windows.Forms.Timer(this.components);
			this.labelStatus = new System.Windows.Forms.Label();
			this.uacShield = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize) (this.maxTimeError)).BeginInit();
			this.menuGpsTime.SuspendLayout();
			((System.ComponentModel.ISupportInitialize) (this.dataGridView)).BeginInit();
			((System.ComponentModel.ISupportInitialize) (this.uacShield)).BeginInit();
			this.SuspendLayout();
			//
			// buttonClose
			//
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(460, 2);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(51, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			//
			// labelTimeLag
			//
			this.labelTimeLag.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelTimeLag.Location = new System.Drawing.Point(8, 113);
			this.labelTimeLag.Name = "labelTimeLag";
			this.labelTimeLag.Size = new System.Drawing.Size(141, 23);
			this.labelTimeLag.TabIndex = 4;
			this.labelTimeLag.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelTimeLag, "Queued time data count \r\nand processing time lag.");
			//
			// checkBoxClockSetting
			//
			this.checkBoxClockSetting.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.checkBoxClockSetting.Location = new System.Drawing.Point(164, 36);
			this.checkBoxClockSetting.Name = "checkBoxClockSetting";
			this.checkBoxClockSetting.Size = new System.Drawing.Size(122, 17);
			this.checkBoxClockSetting.TabIndex = 7;
			this.checkBoxClockSetting.Text = "&Enable clock setting";
			this.checkBoxClockSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
			this.toolTip.SetToolTip(this.checkBoxClockSetting, "If checked, clock setting is enabled.\r\nRequires clock setting priveleges.");
			this.checkBoxClockSetting.UseVisualStyleBackColor = true;
			this.checkBoxClockSetting.CheckedChanged += new System.EventHandler(this.CheckBox_ClockSettingChanged);
			//
			// labelCouldNotSetClock
			//
			this.labelCouldNotSetClock.BackColor = System.Drawing.Color.Yellow;
			this.labelCouldNotSetClock.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.labelCouldNotSetClock.Location = new System.Drawing.Point(2, 261);
			this.labelCouldNotSetClock.Name = "labelCouldNotSetClock";
			this.labelCouldNotSetClock.Size = new System.Drawing.Size(508, 13);
			this.labelCouldNotSetClock.TabIndex = 6;
			this.labelCouldNotSetClock.Text = "Could not set system clock.";
			this.labelCouldNotSetClock.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelCouldNotSetClock, "The time data processing was\r\neither interrupted or too slow.");
			this.labelCouldNotSetClock.Visible = false;
			//
			// labelTimeResetCountDown
			//
			this.labelTimeResetCountDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelTimeResetCountDown.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
			this.labelTimeResetCountDown.Location = new System.Drawing.Point(275, 61);
			this.labelTimeResetCountDown.Name = "labelTimeResetCountDown";
			this.labelTimeResetCountDown.Size = new System.Drawing.Size(27, 18);
			this.labelTimeResetCountDown.TabIndex = 9;
			this.labelTimeResetCountDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelTimeResetCountDown, "Delay between \r\nauto synchronize");
			//
			// labelClockErrorAvg
			//
			this.labelClockErrorAvg.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelClockErrorAvg.Location = new System.Drawing.Point(8, 86);
			this.labelClockErrorAvg.Name = "labelClockErrorAvg";
			this.labelClockErrorAvg.Size = new System.Drawing.Size(141, 23);
			this.labelClockErrorAvg.TabIndex = 3;
			this.labelClockErrorAvg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelClockErrorAvg, "Average clock error");
			//
			// maxTimeError
			//
			this.maxTimeError.Increment = new decimal(new int[] { 100, 0, 0, 0 });
			this.maxTimeError.Location = new System.Drawing.Point(241, 88);
			this.maxTimeError.Maximum = new decimal(new int[] { 20000, 0, 0, 0 });
			this.maxTimeError.Minimum = new decimal(new int[] { 100, 0, 0, 0 });
			this.maxTimeError.Name = "maxTimeError";
			this.maxTimeError.Size = new System.Drawing.Size(61, 20);
			this.maxTimeError.TabIndex = 11;
			this.toolTip.SetToolTip(this.maxTimeError, "Auto-reset occurs when the time error \r\nexceeds this value in milliseconds.");
			this.maxTimeError.Value = new decimal(new int[] { 1000, 0, 0, 0 });
			//
			// labelSysTime
			//
			this.labelSysTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelSysTime.Location = new System.Drawing.Point(8, 59);
			this.labelSysTime.Name = "labelSysTime";
			this.labelSysTime.Size = new System.Drawing.Size(141, 23);
			this.labelSysTime.TabIndex = 2;
			this.labelSysTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelSysTime, "SYS time UTC when the\r\nGPS time was recorded");
			//
			// labelGpsTime
			//
			this.labelGpsTime.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelGpsTime.ContextMenuStrip = this.menuGpsTime;
			this.labelGpsTime.Location = new System.Drawing.Point(8, 32);
			this.labelGpsTime.Name = "labelGpsTime";
			this.labelGpsTime.Size = new System.Drawing.Size(141, 23);
			this.labelGpsTime.TabIndex = 1;
			this.labelGpsTime.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelGpsTime, "GPS time UTC from\r\nthe GPS receiver");
			//
			// menuGpsTime
			//
			this.menuGpsTime.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.menuSetSystemClock});
			this.menuGpsTime.Name = "menuGpsClock";
			this.menuGpsTime.ShowImageMargin = false;
			this.menuGpsTime.Size = new System.Drawing.Size(146, 26);
			this.menuGpsTime.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_GpsTimeOpening);
			//
			// menuSetSystemClock
			//
			this.menuSetSystemClock.Name = "menuSetSystemClock";
			this.menuSetSystemClock.Size = new System.Drawing.Size(145, 22);
			this.menuSetSystemClock.Text = "&Set system clock...";
			this.menuSetSystemClock.ToolTipText = "For a major system clock error,\r\nforce a system clock reset \r\nbased upon the current \r\nGPS time. \r\n";
			this.menuSetSystemClock.Click += new System.EventHandler(this.Menu_SysClockSet);
			//
			// buttonTimeLogClear
			//
			this.buttonTimeLogClear.Enabled = false;
			this.buttonTimeLogClear.Location = new System.Drawing.Point(426, 113);
			this.buttonTimeLogClear.Name = "buttonTimeLogClear";
			this.buttonTimeLogClear.Size = new System.Drawing.Size(78, 23);
			this.buttonTimeLogClear.TabIndex = 18;
			this.buttonTimeLogClear.Text = "&Clear time log";
			this.toolTip.SetToolTip(this.buttonTimeLogClear, "Clear the system time log");
			this.buttonTimeLogClear.UseVisualStyleBackColor = true;
			this.buttonTimeLogClear.Click += new System.EventHandler(this.Button_ClearTimeLog);
			//
			// checkBoxSyncTime
			//
			this.checkBoxSyncTime.AutoSize = true;
			this.checkBoxSyncTime.Enabled = false;
			this.checkBoxSyncTime.Location = new System.Drawing.Point(165, 63);
			this.checkBoxSyncTime.Name = "checkBoxSyncTime";
			this.checkBoxSyncTime.Size = new System.Drawing.Size(107, 17);
			this.checkBoxSyncTime.TabIndex = 8;
			this.checkBoxSyncTime.Text = "Auto &synchronize";
			this.toolTip.SetToolTip(this.checkBoxSyncTime, resources.GetString("checkBoxSyncTime.ToolTip"));
			this.checkBoxSyncTime.UseVisualStyleBackColor = true;
			this.checkBoxSyncTime.CheckedChanged += new System.EventHandler(this.CheckBox_AutoSynchronize);
			//
			// buttonSetSystemTime
			//
			this.buttonSetSystemTime.BackColor = System.Drawing.SystemColors.Control;
			this.buttonSetSystemTime.Enabled = false;
			this.buttonSetSystemTime.Location = new System.Drawing.Point(164, 113);
			this.buttonSetSystemTime.Name = "buttonSetSystemTime";
			this.buttonSetSystemTime.Size = new System.Drawing.Size(138, 23);
			this.buttonSetSystemTime.TabIndex = 12;
			this.buttonSetSystemTime.Text = "Set the system clock &now";
			this.toolTip.SetToolTip(this.buttonSetSystemTime, "Set the system time to the \r\ncurrent GPS fix time UTC. \r\n\r\nEnabled when the average\r\nsystem clock error exceeds \r\n80 milli-second.");
			this.buttonSetSystemTime.UseVisualStyleBackColor = false;
			this.buttonSetSystemTime.Click += new System.EventHandler(this.Button_SetSystemTime);
			//
			// checkBoxAutoAdjust
			//
			this.checkBoxAutoAdjust.AutoSize = true;
			this.checkBoxAutoAdjust.Enabled = false;
			this.checkBoxAutoAdjust.Location = new System.Drawing.Point(332, 36);
			this.checkBoxAutoAdjust.Name = "checkBoxAutoAdjust";
			this.checkBoxAutoAdjust.Size = new System.Drawing.Size(79, 17);
			this.checkBoxAutoAdjust.TabIndex = 13;
			this.checkBoxAutoAdjust.Text = "Auto &adjust";
			this.toolTip.SetToolTip(this.checkBoxAutoAdjust, "Automatically adjust the clock drift.\r\nAt intervals, Windows adjusts the \r\nclock to reduce the error rate.");
			this.checkBoxAutoAdjust.UseVisualStyleBackColor = true;
			this.checkBoxAutoAdjust.CheckedChanged += new System.EventHandler(this.CheckBox_AutoAdjustChanged);
			//
			// labelIncrement
			//
			this.labelIncrement.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelIncrement.Location = new System.Drawing.Point(332, 59);
			this.labelIncrement.Name = "labelIncrement";
			this.labelIncrement.Size = new System.Drawing.Size(78, 23);
			this.labelIncrement.TabIndex = 15;
			this.labelIncrement.Text = "000000";
			this.labelIncrement.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelIncrement, "Clock time \r\nincrement");
			//
			// labelAdjustment
			//
			this.labelAdjustment.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelAdjustment.Location = new System.Drawing.Point(332, 86);
			this.labelAdjustment.Name = "labelAdjustment";
			this.labelAdjustment.Size = new System.Drawing.Size(78, 23);
			this.labelAdjustment.TabIndex = 16;
			this.labelAdjustment.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelAdjustment, "Clock time \r\nadjustment");
			//
			// labelDelta
			//
			this.labelDelta.BackColor = System.Drawing.SystemColors.ControlLight;
			this.labelDelta.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelDelta.Location = new System.Drawing.Point(332, 113);
			this.labelDelta.Name = "labelDelta";
			this.labelDelta.Size = new System.Drawing.Size(78, 23);
			this.labelDelta.TabIndex = 17;
			this.labelDelta.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelDelta, "Clock rate adjustment. \r\n  -  run slower\r\n  + run faster\r\n\r\ngray - off\r\ngreen - adjusted\r\nyellow - no change\r\nlightPink - failed");
			//
			// label9
			//
			this.label9.AutoSize = true;
			this.label9.Location = new System.Drawing.Point(162, 91);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(73, 13);
			this.label9.TabIndex = 10;
			this.label9.Text = "&Max error (ms)";
			//
			// dataGridView
			//
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.columnGpsTime,
			this.columnSysTime,
			this.ColumnInterval,
			this.ColumnDrift,
			this.columnInfo});
			this.dataGridView.Location = new System.Drawing.Point(5, 142);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(502, 116);
			this.dataGridView.TabIndex = 5;
			//
			// columnGpsTime
			//
			this.columnGpsTime.FillWeight = 138F;
			this.columnGpsTime.HeaderText = "GpsTime";
			this.columnGpsTime.Name = "columnGpsTime";
			this.columnGpsTime.ReadOnly = true;
			this.columnGpsTime.ToolTipText = "GPS fix time UTC";
			this.columnGpsTime.Width = 138;
			//
			// columnSysTime
			//
			this.columnSysTime.FillWeight = 138F;
			this.columnSysTime.HeaderText = "SysTime";
			this.columnSysTime.Name = "columnSysTime";
			this.columnSysTime.ReadOnly = true;
			this.columnSysTime.ToolTipText = "Computer clock time UTC";
			this.columnSysTime.Width = 138;
			//
			// ColumnInterval
			//
			this.ColumnInterval.FillWeight = 50F;
			this.ColumnInterval.HeaderText = "Interval";
			this.ColumnInterval.MinimumWidth = 50;
			this.ColumnInterval.Name = "ColumnInterval";
			this.ColumnInterval.ReadOnly = true;
			this.ColumnInterval.ToolTipText = "Interval between settings in hours";
			this.ColumnInterval.Width = 50;
			//
			// ColumnDrift
			//
			this.ColumnDrift.FillWeight = 70F;
			this.ColumnDrift.HeaderText = "ms/Hour";
			this.ColumnDrift.MinimumWidth = 70;
			this.ColumnDrift.Name = "ColumnDrift";
			this.ColumnDrift.ReadOnly = true;
			this.ColumnDrift.ToolTipText = "Error rate in milliseconds per hour";
			this.ColumnDrift.Width = 70;
			//
			// columnInfo
			//
			this.columnInfo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnInfo.HeaderText = "Information";
			this.columnInfo.MinimumWidth = 512;
			this.columnInfo.Name = "columnInfo";
			this.columnInfo.ReadOnly = true;
			this.columnInfo.ToolTipText = "Clock reset status, errors, etc.";
			//
			// timerClockResetDelay
			//
			this.timerClockResetDelay.Interval = 1000;
			this.timerClockResetDelay.Tick += new System.EventHandler(this.Timer_ClockResetDelay);
			//
			// labelStatus
			//
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelStatus.Location = new System.Drawing.Point(0, 4);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(454, 18);
			this.labelStatus.TabIndex = 0;
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			//
			// uacShield
			//
			this.uacShield.Location = new System.Drawing.Point(292, 30);
			this.uacShield.Name = "uacShield";
			this.uacShield.Size = new System.Drawing.Size(24, 28);
			this.uacShield.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.uacShield.TabIndex = 19;
			this.uacShield.TabStop = false;
			this.uacShield.Visible = false;
			//
			// FormGpsClock
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(512, 276);
			this.Controls.Add(this.uacShield);
			this.Controls.Add(this.checkBoxAutoAdjust);
			this.Controls.Add(this.labelAdjustment);
			this.Controls.Add(this.labelIncrement);
			this.Controls.Add(this.labelDelta);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.labelTimeLag);
			this.Controls.Add(this.checkBoxClockSetting);
			this.Controls.Add(this.labelCouldNotSetClock);
			this.Controls.Add(this.labelTimeResetCountDown);
			this.Controls.Add(this.labelClockErrorAvg);
			this.Controls.Add(this.maxTimeError);
			this.Controls.Add(this.label9);
			this.Controls.Add(this.labelSysTime);
			this.Controls.Add(this.labelGpsTime);
			this.Controls.Add(this.buttonTimeLogClear);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.checkBoxSyncTime);
			this.Controls.Add(this.buttonSetSystemTime);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(520, 300);
			this.Name = "FormGpsClock";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " GPS Clock";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize) (this.maxTimeError)).EndInit();
			this.menuGpsTime.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize) (this.dataGridView)).EndInit();
			((System.ComponentModel.ISupportInitialize) (this.uacShield)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}

/*
 * Lists chart files from the IMG, RNC, MCG and ENC chart lists in a grid with a check box for
 * each, leaving out any path that formChartControlScript already reports as existing. The table is
 * rebuilt each time the form becomes visible, after the form is repainted and pending events are
 * processed. If no row results, the form tells the user and closes with Cancel. Each row carries a
 * type and a name, plus a hidden path and hidden north, west, south and east bounds. Window
 * location and size are restored from user settings when the form is built and saved on closing,
 * except in client mode.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter {
	public class FormChartControlSelect : Form {

		/// <summary>
		/// Per-user window bounds, reloaded in LoadFormSettings and written back in
		/// SaveFormSettings.
		/// </summary>
		protected Settings formSettings = new Settings();

		public FormChartControlSelect() {
			InitializeComponent();
			LoadFormSettings();
		}

		protected sealed class Settings : ClassSettings {
			[UserScopedSetting, DefaultSettingValue("-1, -1")]
			public Point FormLocation {
				get { return (Point)this["FormLocation"]; }
				set { this["FormLocation"] = value; }
			}

			[UserScopedSetting, DefaultSettingValue("315, 198")]
			public Size FormSize {
				get { return (Size)this["FormSize"]; }
				set { this["FormSize"] = value; }
			}
		}

		/// <summary>
		/// Clears and refills the grid. The value order in each Rows.Add call must match the column
		/// order set in InitializeComponent: check box, type, chart, path, north, west, south,
		/// east.
		/// </summary>
		void UpdateTable() {
			UseWaitCursor = true;
			dataGridView.Rows.Clear();

			foreach (ClassImgData data in ClassIMG.ImgList) {
				if (ClassForms.formChartControlScript.Exists(data.pathname)) // skip the ones we already have
					continue;
				ClassRectangleLatLon bdy = data.boundary;
				string name = data.GetChartName();
				string type = ClassForms.formChartControlScript.GetChartType(data.pathname);
				dataGridView.Rows.Add(true, type, name, data.pathname, bdy.North, bdy.West, bdy.South, bdy.East);
			}

			foreach (ClassRncData data in ClassRNC.RncList) {
				if (ClassForms.formChartControlScript.Exists(data.pathname)) // skip the ones we already have
					continue;
				ClassRectangleLatLon bdy = data.boundary;
				string name = data.GetChartName();
				string type = ClassForms.formChartControlScript.GetChartType(data.pathname);
				dataGridView.Rows.Add(true, type, name, data.pathname, bdy.North, bdy.West, bdy.South, bdy.East);
			}

			foreach (ClassMcgData data in ClassMCG.McgList) {
				if (ClassForms.formChartControlScript.Exists(data.pathname)) // skip the ones we already have
					continue;
				ClassRectangleLatLon bdy = data.coverage;
				string name = data.GetChartName();
				string type = ClassForms.formChartControlScript.GetChartType(data.pathname);
				dataGridView.Rows.Add(true, type, name, data.pathname, bdy.North, bdy.West, bdy.South, bdy.East);
			}

			foreach (ClassEncData data in ClassENC.EncList) {
				if (ClassForms.formChartControlScript.Exists(data.pathname)) // skip the ones we already have
					continue;
				// ENC bounds come from GetChartRectangle rather than from a stored boundary field,
				// as the other three lists use.
				ClassRectangleLatLon bdy = data.GetChartRectangle();
				string name = data.GetChartName();
				string type = ClassForms.formChartControlScript.GetChartType(data.pathname);
				dataGridView.Rows.Add(true, type, name, data.pathname, bdy.North, bdy.West, bdy.South, bdy.East);
			}


			// An empty grid means either no charts are loaded or every one is already present, so
			// the form closes at once and returns Cancel.
			if (dataGridView.Rows.Count == 0) {
				MessageBox.Show(this, "You need to open and view the charts.", "Could not open the chart selector");
				DialogResult = DialogResult.Cancel;
				UseWaitCursor = false;
				Close();
				return;
			}
			UseWaitCursor = false;
		}

		/// <summary>
		/// The value Button_Toggle last wrote to every check box; it starts false.
		/// </summary>
		bool mark;
		/// <summary>
		/// Flips mark and writes it to every row's ColumnX cell, so a single click sets all rows
		/// alike whatever their current states are.
		/// </summary>
		void Button_Toggle(object sender, EventArgs e) {
			mark = !mark;
			foreach (DataGridViewRow row in dataGridView.Rows)
				row.Cells[ColumnX.Name].Value = mark;
		}

		void Help_Requested(object sender, HelpEventArgs hlpevent) {
			ClassHelp.ShowHelp(this, "");
		}


		void LoadFormSettings() {
			formSettings.Reload();
			Size size = formSettings.FormSize;
			// Size is passed by ref so that GetValidFormLocation can adjust it along with the
			// location before both are applied.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
			Size = size;
		}

		void SaveFormSettings() {
			if (ClassForms.formMarinePlotter.ThisIsClient())
				return; // not allowed in client mode

			// Restoring the normal state first makes Location and Size report the restored window,
			// not a minimized or maximized one.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}

		void Form_Load(object sender, EventArgs e) {
		}

		void Form_Close(object sender, EventArgs e) {
			Close();
		}

		void Form_Closing(object sender, FormClosingEventArgs e) {
			ClassHelp.Close(this, "");
			SaveFormSettings(); // save our most recent user preference
			// Clears any cancel flag set before this handler, so the close goes ahead.
			e.Cancel = false;
		}

		// prevent this exception: DataGridView Default Error Dialog
		void Form_DataError(object sender, DataGridViewDataErrorEventArgs e) { }

		/// <summary>
		/// Runs on both show and hide. Only the show case acts: it paints the form and handles
		/// pending events before the table is rebuilt under the wait cursor.
		/// </summary>
		void Form_VisibleChanged(object sender, EventArgs e) {
			if (this.Visible) {
				Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				UpdateTable();
			}
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {

			Padding = new Padding(2);
			components = new System.ComponentModel.Container();
			buttonClose = new Button();
			toolTip = new ToolTip(components);
			buttonOpen = new Button();
			buttonToggle = new Button();
			helpViewerProcess = new Process();
			dataGridView = new DataGridView();
			ColumnX = new DataGridViewCheckBoxColumn();
			ColumnType = new DataGridViewTextBoxColumn();
			ColumnChart = new DataGridViewTextBoxColumn();
			ColumnPath = new DataGridViewTextBoxColumn();
			ColumnNorth = new DataGridViewTextBoxColumn();
			ColumnWest = new DataGridViewTextBoxColumn();
			ColumnSouth = new DataGridViewTextBoxColumn();
			ColumnEast = new DataGridViewTextBoxColumn();
			((ISupportInitialize)dataGridView).BeginInit();
			SuspendLayout();
			// 
			// buttonClose
			// 
			buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(190, 41);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new Size(58, 23);
			buttonClose.TabIndex = 0;
			buttonClose.Text = "Close";
			// 
			// toolTip
			// 
			toolTip.SetToolTip(buttonClose, "Close the form");
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += new EventHandler(Form_Close);
			// 
			// buttonOpen
			// 
			buttonOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonOpen.DialogResult = DialogResult.OK;
			buttonOpen.Location = new Point(190, 12);
			buttonOpen.Name = "buttonOpen";
			buttonOpen.Size = new Size(58, 23);
			buttonOpen.TabIndex = 5;
			buttonOpen.Text = "&Okay";
			// 
			// toolTip
			// 
			toolTip.SetToolTip(buttonOpen, "Open the charts \r\nwith a check mark");
			buttonOpen.UseVisualStyleBackColor = true;
			// 
			// buttonToggle
			// 
			buttonToggle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonToggle.Location = new Point(190, 70);
			buttonToggle.Name = "buttonToggle";
			buttonToggle.Size = new Size(58, 23);
			buttonToggle.TabIndex = 4;
			buttonToggle.Text = "&X Toggle";
			// 
			// toolTip
			// 
			toolTip.SetToolTip(buttonToggle, "If any checked, clears all\r\nIf unchecked, checks all");
			buttonToggle.UseVisualStyleBackColor = true;
			buttonToggle.Click += new EventHandler(Button_Toggle);

			// 
			// helpViewerProcess
			// 
			helpViewerProcess.StartInfo.Domain = "";
			helpViewerProcess.StartInfo.LoadUserProfile = false;
			helpViewerProcess.StartInfo.Password = null;
			helpViewerProcess.StartInfo.StandardErrorEncoding = null;
			helpViewerProcess.StartInfo.StandardOutputEncoding = null;
			helpViewerProcess.StartInfo.UserName = "";
			helpViewerProcess.SynchronizingObject = this;
			// 
			// dataGridView
			// 
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnX, ColumnType, ColumnChart, ColumnPath, ColumnNorth, ColumnWest, ColumnSouth, ColumnEast });
			dataGridView.Location = new Point(2, 12);
			dataGridView.MultiSelect = false;
			dataGridView.Name = "dataGridView";
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.Size = new Size(180, 93);
			dataGridView.TabIndex = 1;
			dataGridView.DataError += new DataGridViewDataErrorEventHandler(Form_DataError);
			// 
			// ColumnX
			// 
			ColumnX.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			ColumnX.FillWeight = 25F;
			ColumnX.HeaderText = " X";
			ColumnX.MinimumWidth = 25;
			ColumnX.Name = "ColumnX";
			ColumnX.Resizable = DataGridViewTriState.True;
			ColumnX.ToolTipText = "If checked, open chart";
			ColumnX.Width = 25;
			// 
			// ColumnType
			// 
			ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			ColumnType.FillWeight = 40F;
			ColumnType.HeaderText = "Type";
			ColumnType.MinimumWidth = 40;
			ColumnType.Name = "ColumnType";
			ColumnType.ReadOnly = true;
			ColumnType.ToolTipText = "ENC,MCG,RNC,IMG";
			ColumnType.Width = 40;
			// 
			// ColumnChart
			// 
			ColumnChart.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ColumnChart.FillWeight = 80F;
			ColumnChart.HeaderText = "Chart";
			ColumnChart.MinimumWidth = 80;
			ColumnChart.Name = "ColumnChart";
			ColumnChart.ReadOnly = true;
			ColumnChart.Resizable = DataGridViewTriState.True;
			ColumnChart.ToolTipText = "Chart catalogueed name";
			// 
			// ColumnPath
			// 
			ColumnPath.HeaderText = "Path";
			ColumnPath.Name = "ColumnPath";
			ColumnPath.ReadOnly = true;
			ColumnPath.Resizable = DataGridViewTriState.True;
			ColumnPath.ToolTipText = "Full path to the chart file";
			ColumnPath.Visible = false;
			ColumnPath.Width = 63;
			// 
			// ColumnNorth
			// 
			ColumnNorth.HeaderText = "North";
			ColumnNorth.Name = "ColumnNorth";
			ColumnNorth.ReadOnly = true;
			ColumnNorth.Visible = false;
			// 
			// ColumnWest
			// 
			ColumnWest.HeaderText = "West";
			ColumnWest.Name = "ColumnWest";
			ColumnWest.ReadOnly = true;
			ColumnWest.Visible = false;
			// 
			// ColumnSouth
			// 
			ColumnSouth.HeaderText = "South";
			ColumnSouth.Name = "ColumnSouth";
			ColumnSouth.ReadOnly = true;
			ColumnSouth.Visible = false;
			// 
			// ColumnEast
			// 
			ColumnEast.HeaderText = "East";
			ColumnEast.Name = "ColumnEast";
			ColumnEast.ReadOnly = true;
			ColumnEast.Visible = false;
			// 
			// FormChartControlSelect
			// 
			AcceptButton = buttonOpen;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new Size(254, 106);
			Controls.Add(dataGridView);
			Controls.Add(buttonToggle);
			Controls.Add(buttonOpen);
			Controls.Add(buttonClose);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			MaximumSize = new Size(800, 800);
			MinimizeBox = false;
			MinimumSize = new Size(270, 39);
			Name = "FormChartControlSelect";
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.Manual;
			Text = "Chart Control Select";
			FormClosing += new FormClosingEventHandler(Form_Closing);
			Load += new EventHandler(Form_Load);
			VisibleChanged += new EventHandler(Form_VisibleChanged);
			HelpRequested += new HelpEventHandler(Help_Requested);
			((ISupportInitialize)dataGridView).EndInit();
			ResumeLayout(false);
		}

		#endregion



		private IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Process helpViewerProcess;
		private Button buttonOpen;
		private Button buttonToggle;
		public DataGridView dataGridView;
		/// <summary>
		/// Check box column. Its Name is the key Button_Toggle uses to reach each row's check cell.
		/// </summary>
		private DataGridViewCheckBoxColumn ColumnX;
		private DataGridViewTextBoxColumn ColumnType;
		private DataGridViewTextBoxColumn ColumnChart;
		private DataGridViewTextBoxColumn ColumnPath;
		private DataGridViewTextBoxColumn ColumnNorth;
		private DataGridViewTextBoxColumn ColumnWest;
		private DataGridViewTextBoxColumn ColumnSouth;
		private DataGridViewTextBoxColumn ColumnEast;

	}
}

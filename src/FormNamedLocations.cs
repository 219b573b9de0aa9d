using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MarinePlotter
	{
	public class FormNamedLocations : Form
		{
		public class ClassCountryName
			{
			public string name = "";
			public double lat = double.NaN;
			public double lon = double.NaN;
			public int display = 4;

			public ClassCountryName() { }
			public ClassCountryName(string name, double lat, double lon, int display)
				{
				this.name = name;
				this.lat = lat;
				this.lon = lon;
				this.display = display;
				}
			public void Draw(Graphics g)
				{
				float x = ClassForms.formMarinePlotter.GetXfromLon(lon);
				float y = ClassForms.formMarinePlotter.GetYfromLat(lat);

				using (Font f = new Font(FontFamily.GenericSerif, 12.0f, FontStyle.Bold))
					{
					SizeF size = g.MeasureString(name, f);
					float height = size.Height;
					float width = size.Width;

					using (Brush b = new SolidBrush(Color.FromArgb(50, Color.White)))
						g.FillRectangle(b, x, y, width, height);

					g.DrawString(name, f, Brushes.Black, x, y);
					}
				}
			}
		protected sealed class Settings : ClassSettings
			{
			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BDisplayCountryNames
				{
				get { return (bool)this["BDisplayCountryNames"]; }
				set { this["BDisplayCountryNames"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string CountryNamesFile
				{
				get { return (string)this["CountryNamesFile"]; }
				set { this["CountryNamesFile"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BDisplayNamedLocations
				{
				get { return (bool)this["BDisplayNamedLocations"]; }
				set { this["BDisplayNamedLocations"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string Pathname
				{
				get { return (string)this["Pathname"]; }
				set { this["Pathname"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string CsvFile
				{
				get { return (string)this["CsvFile"]; }
				set { this["CsvFile"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string Province
				{
				get { return (string)this["Province"]; }
				set { this["Province"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string Country
				{
				get { return (string)this["Country"]; }
				set { this["Country"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
				{
				get { return (Point)this["FormLocation"]; }
				set { this["FormLocation"] = value; }
				}
			[UserScopedSetting]
			[DefaultSettingValue("600, 180")]
			public Size FormSize
				{
				get { return (Size)this["FormSize"]; }
				set { this["FormSize"] = value; }
				}
			public Settings() { }
			}
		int priorScale;
		string priorProvince = "";
		string priorCountry = "";
		bool bTerminate;
		bool bModified;
		bool busySelectionChanged;
		DataGridViewRow priorSelectedRow;
		int findIndex;
		bool busyOpeningFiles;
		public List<ClassCountryName> countryNameList = new List<ClassCountryName>();
		readonly List<string> latlonList = new List<string>();
		protected Settings formSettings = new Settings();

		private IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Process helpViewerProcess;
		private OpenFileDialog openFileDialog;
		private SaveFileDialog saveFileDialog;
		private DataGridView dataGridView;
		private ToolStripDropDownButton menuFile;
		private ToolStripMenuItem fileNew;
		private ToolStripMenuItem fileOpen;
		private ToolStripMenuItem fileSave;
		private ToolStripMenuItem fileSaveAs;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem fileExit;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem contextMenuGoTo;
		private ToolStripMenuItem contextMenuDelete;
		private ToolStripMenuItem contextMenuAdd;
		private Label labelBusy;
		private ProgressBar progressBar;
		private ToolStripSeparator toolStripSeparator4;
		private ToolStripLabel labelItems;
		private ToolStripLabel labelItemCount;
		private ToolStripButton buttonTypes;
		private ToolStripSeparator toolStripSeparator5;
		private Label labelMark;
		private ToolStripSeparator toolStripSeparator6;
		private ToolStripTextBox textBoxFind;
		private ToolStripButton buttonFind;
		private ToolStripComboBox comboBoxTypes;
		private ToolStripSeparator toolStripSeparator7;
		private ToolStripMenuItem buttonGoto;
		private ToolStripMenuItem buttonResetLocation;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem menuAdd;
		private ToolStripMenuItem menuDelete;
		private ToolStripMenuItem menuMarkLocation;
		private ToolStripMenuItem menuGoToLocation;
		private ToolStripMenuItem menuResetLocation;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem fileImportCSV;
		private OpenFileDialog openCsvFileDialog;
		private ToolStripMenuItem fileConvertCSV;
		private DataGridView csvDGV;
		private ToolStripMenuItem fileToggle;
		private ToolStripMenuItem fileExtract;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem buttonDeleteType;
		private ToolStripSeparator toolStripMenuItem3;
		public ToolStripMenuItem buttonSelectMarks;
		private ToolStripSeparator toolStripMenuItem5;
		private ToolStripSeparator toolStripMenuItem4;
		private ToolStripMenuItem mergeToolStripMenuItem;
		public ToolStripDropDownButton entryDropDown;
		public ToolStripMenuItem buttonMark;
		private DataGridViewTextBoxColumn ColumnType;
		private DataGridViewTextBoxColumn ColumnLocation;
		private DataGridViewTextBoxColumn ColumnProvince;
		private DataGridViewTextBoxColumn ColumnCountry;
		private DataGridViewTextBoxColumn ColumnScale;
		private DataGridViewTextBoxColumn ColumnDisplay;
		private DataGridViewTextBoxColumn ColumnLat;
		private DataGridViewTextBoxColumn ColumnLon;
		private DataGridViewTextBoxColumn ColumnComment;
		private ToolStripSeparator toolStripMenuItem6;
		private ToolStripMenuItem countryCodesToolStripMenuItem;
		public ToolStripMenuItem buttonDisplayNameLocations;
		private ToolStripMenuItem deletetypeToolStripMenuItem;
		public ToolStripMenuItem buttonDisplayCountryNames;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem importCountryNamesToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator8;
		private Button buttonStop;
		private ToolStripMenuItem menuUnselectRow;
		private ToolStripMenuItem menuSelectMarks;
		private ToolStripButton buttonPlotAll;
		public ToolStripMenuItem buttonMoveLatLon;
		public ToolStripMenuItem buttonAdd;
		public ToolStripMenuItem buttonDelete;
		private ToolStripMenuItem fileClose;
		private Label labelNewRow;
		private ToolStripEx toolStrip;

		public FormNamedLocations()
			{
			InitializeComponent();
			this.Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
			}
		public void FormSettingsUpgrade()
			{
			if (ClassForms.formMarinePlotter.ThisIsHost())
				{
				this.formSettings.Upgrade();
				this.formSettings.Save();
				}
			LoadFormSettings();
			}
		private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
			{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;
			if (e.ColumnIndex == 0)
				{
				using FormNamedLocationType dlg = new FormNamedLocationType();
				if (dlg.ShowDialog(this) == DialogResult.OK)
					{
					if (dlg.comboBox.SelectedItem == null)
						return;
					string newType = ((string)dlg.comboBox.SelectedItem).Trim();
					if (!String.IsNullOrWhiteSpace(newType))
						dataGridView.Rows[e.RowIndex].Cells[0].Value = newType;
					}
				}
			}
		private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
			{
			Button_GoTo(sender, e);
			}
		private void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
			{
			if (e.RowIndex < 0 || e.ColumnIndex < 0)
				return;

			DataGridViewRow dataGridViewRow = dataGridView.Rows[e.RowIndex];
			if (dataGridViewRow.IsNewRow)
				return;
			dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "";

			if (e.ColumnIndex == 4)  // scale
				{
				try
					{
					string scale = (string)dataGridViewRow.Cells[e.ColumnIndex].GetEditedFormattedValue(e.RowIndex, DataGridViewDataErrorContexts.Commit);
					try
						{
						int i = Convert.ToInt32(scale);
						if (i < 0 || i > 20)
							{
							dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "error";
							e.Cancel = true;
							return;
							}
						}
					catch (Exception)
						{
						dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "error";
						e.Cancel = true;
						return;
						}
					}
				catch (Exception)
					{
					dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "error";
					e.Cancel = true;
					return;
					}
				dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "";
				return;
				}

			try     // can not be empty
				{
				if (string.IsNullOrWhiteSpace((string)dataGridViewRow.Cells[e.ColumnIndex].GetEditedFormattedValue(e.RowIndex, DataGridViewDataErrorContexts.Commit)))
					{
					if (e.ColumnIndex == 2) // province can be empty
						return;
					if (e.ColumnIndex == 3) // country can be empty
						return;
					if (e.ColumnIndex == 8) // comment can be empty
						return;
					dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "error";
					e.Cancel = true;
					return;
					}
				}
			catch (Exception ex)
				{
				Console.WriteLine("FormNamedLocations.DataGridView_CellValidating ... {0}", ex.Message);
				dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "error";
				e.Cancel = true;
				return;
				}
			dataGridViewRow.Cells[e.ColumnIndex].ErrorText = "";
			}
		private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
			{
			if (e.ColumnIndex < 0 || e.RowIndex < 0)
				return;
			DataGridViewRow dataGridViewRow = dataGridView.Rows[e.RowIndex];

			if (dataGridViewRow.Cells["ColumnType"].ColumnIndex == e.ColumnIndex)  // type
				{
				string type = (string)dataGridViewRow.Cells["ColumnType"].Value;
				if (!comboBoxTypes.Items.Contains(type))
					comboBoxTypes.Items.Add(type);
				bModified = true;
				return;
				}

			if (dataGridViewRow.Cells["ColumnLocation"].ColumnIndex == e.ColumnIndex)  // location
				{
				bModified = true;
				return;
				}

			if (dataGridViewRow.Cells["ColumnProvince"].ColumnIndex == e.ColumnIndex)  // province
				{
				priorProvince = (string)dataGridViewRow.Cells["ColumnProvince"].Value;
				bModified = true;
				return;
				}

			if (dataGridViewRow.Cells["ColumnCountry"].ColumnIndex == e.ColumnIndex)  // country
				{
				priorCountry = (string)dataGridViewRow.Cells["ColumnCountry"].Value;
				bModified = true;
				return;
				}

			if (dataGridViewRow.Cells["ColumnScale"].ColumnIndex == e.ColumnIndex)
				{
				string scale = (string)dataGridViewRow.Cells["ColumnScale"].Value;
				try
					{
					int i = Convert.ToInt32(scale);
					if (i < 0 || i > 20)
						return;
					priorScale = i;
					bModified = true;

					}
				catch (Exception) { }
				return;
				}

			if (dataGridViewRow.Cells["ColumnDisplay"].ColumnIndex == e.ColumnIndex)
				{
				string display = (string)dataGridViewRow.Cells["ColumnDisplay"].Value;
				try
					{
					int i = Convert.ToInt32(display);
					if (i < 0 || i > 20)
						return;
					priorScale = i;
					bModified = true;
					}
				catch (Exception) { }
				return;
				}

			if (dataGridViewRow.Cells["ColumnComment"].ColumnIndex == e.ColumnIndex)
				{
				bModified = true;
				return;
				}
			}
		private void DataGridView_SelectionChanged(object sender, EventArgs e)
			{
			if (busySelectionChanged)
				return;
			labelNewRow.Hide();

			this.UseWaitCursor = true;
			busySelectionChanged = true;

			ClassRectangleLatLon rec = ClassForms.formMarinePlotter.GetPlotRectangle();

			foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
				{
				if (row == priorSelectedRow)
					break;
				priorSelectedRow = row;
				try
					{
					string s;
					double lat;
					double lon;

					s = (string)row.Cells["ColumnLat"].Value;
					if (string.IsNullOrWhiteSpace(s))
						continue;
					try
						{
						lat = double.Parse(s, CultureInfo.InvariantCulture);
						}
					catch (Exception)
						{
						continue;
						}
					if (lat < rec.South || lat > rec.North)
						continue;

					s = (string)row.Cells["ColumnLon"].Value;
					if (string.IsNullOrWhiteSpace(s))
						continue;
					try
						{
						lon = double.Parse(s, CultureInfo.InvariantCulture);
						}
					catch (Exception)
						{
						continue;
						}
					if (lon < rec.West || lon > rec.East)
						continue;

					Bitmap bitmap = ClassBitmaps.GetOverlayClone();

					using (Graphics g = ClassDisplay.GetGraphics(bitmap))
						{
						row.Selected = true;

						if (buttonSelectMarks.Checked)
							{
							try
								{
								dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
								}
							catch(Exception ex)
                                {
								string msg = string.Format("FormNamedLocations.DataGridView_SelectionChanged Could not move the row into the table view for\r\n\r\n{0}\r\n{1}\r\n{2}",
									(string)row.Cells["ColumnLocation"].Value, ex.Message, ex.StackTrace);
								MessageBox.Show(this, msg, "An unexpected error occurred");
								ClassErrors.Log("Error1962", msg);
								}
							}

						float x, y;

						x = ClassForms.formMarinePlotter.GetXfromLon(lon);
						y = ClassForms.formMarinePlotter.GetYfromLat(lat);

						g.DrawRectangle(Pens.Red, x, y, 2, 2);
						g.DrawEllipse(Pens.Red, x - 7, y - 7, 14, 14);
						g.DrawEllipse(Pens.Red, x - 8, y - 8, 16, 16);
						g.DrawEllipse(Pens.Red, x - 9, y - 9, 18, 18);

						string type = (string)row.Cells["ColumnType"].Value;
						string name = (string)row.Cells["ColumnLocation"].Value;

						using (Font f = new Font(FontFamily.GenericSerif, 14.0f, FontStyle.Bold))
							{
							SizeF size = g.MeasureString(name, f);
							g.FillRectangle(Brushes.LightGray, x + 10, y - 30, size.Width + 2, size.Height + 1);
							g.DrawString(name, f, Brushes.Black, x + 12, y - 29);
							}

						ClassForms.formMarinePlotter.SetImage(bitmap, false);

						}
					break;
					}
				catch (Exception ex)
					{
					string name = (string)row.Cells["ColumnLocation"].Value;
					MessageBox.Show(this, String.Format("Location: {0} ... {1}", name, ex.Message), "Could not select the Name Location");
					break;
					}
				}
			this.UseWaitCursor = false;
			busySelectionChanged = false;
			}
		private void DataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
			{
			if (e.ColumnIndex == 2)
				{
				DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
				string s = (string)cell.Value;
				if ("" == s)
					dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = priorProvince;
				return;
				}
			if (e.ColumnIndex == 3)
				{
				DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
				string s = (string)cell.Value;
				if ("" == s)
					dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = priorCountry;
				return;
				}
			}
		private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
			{
			if (this.UseWaitCursor)
				return;
			labelMark.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			}
		private void DataGridView_Sorted(object sender, EventArgs e)
			{
			this.UseWaitCursor = false;
			labelMark.Hide();
			}
		private void ComboBox_SelectChanged(object sender, EventArgs e)
			{
			if (!comboBoxTypes.Enabled)
				return;
			string type = (string)comboBoxTypes.SelectedItem;
			if (string.IsNullOrWhiteSpace(type))
				return;
			dataGridView.Enabled = false;
			dataGridView.Hide();
			labelMark.Show();
			Refresh();
			labelItemCount.Text = "";
			this.progressBar.Value = 0;
			this.progressBar.Maximum = dataGridView.Rows.Count;
			if (type == "All")
				{
				foreach (DataGridViewRow row in dataGridView.Rows)
					{
					row.Visible = true;
					this.progressBar.Increment(1);
					ClassForms.formMarinePlotter.DoPendingEvents();
					this.labelItemCount.Text = this.progressBar.Value.ToString();
					}
				}
			else
				{
				foreach (DataGridViewRow row in dataGridView.Rows)
					{
					this.progressBar.Increment(1);
					ClassForms.formMarinePlotter.DoPendingEvents();
					row.Visible = (type == (string)row.Cells["ColumnType"].Value);
					this.labelItemCount.Text = this.progressBar.Value.ToString();
					}
				}
			dataGridView.Enabled = true;
			dataGridView.Show();
			this.progressBar.Value = 0;
			labelMark.Hide();
			if (this.buttonMark.Checked) { Mark(); }

			}
		private void FileNew()
			{
			ShouldSave();
			SetTitle("");
			latlonList.Clear();
			dataGridView.Rows.Clear();
			labelItemCount.Text = "0";
			formSettings.Pathname = "";
			csvDGV.Visible = false;
			dataGridView.Visible = true;
			buttonTypes.Enabled = true;
			entryDropDown.Enabled = true;
			comboBoxTypes.Enabled = true;
			textBoxFind.Enabled = true;
			}
		private void FileOpen(bool merge = false)  // if merge entry is true, add new entries; else, clear table first.
			{
			csvDGV.Visible = false;
			dataGridView.Visible = true;
			buttonTypes.Enabled = true;
			entryDropDown.Enabled = true;
			comboBoxTypes.Enabled = true;
			textBoxFind.Enabled = true;

			ShouldSave();

			if (String.IsNullOrWhiteSpace(openFileDialog.InitialDirectory))
				{
				string path = ClassRegistry.GetNamedLocationsFolder();
				openFileDialog.InitialDirectory = path;
				}

			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
				this.Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				FileOpen(openFileDialog.FileName, merge);
				}
			}
		private void FileOpenCountryNames()
			{
			csvDGV.Visible = false;
			dataGridView.Visible = true;
			buttonTypes.Enabled = true;
			entryDropDown.Enabled = true;
			comboBoxTypes.Enabled = true;
			textBoxFind.Enabled = true;

			if (String.IsNullOrWhiteSpace(openFileDialog.InitialDirectory))
				{
				string path = ClassRegistry.GetNamedLocationsFolder();
				openFileDialog.InitialDirectory = path;
				}

			if (openFileDialog.ShowDialog(this) == DialogResult.OK)
				{
				this.Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				FileOpenCountryNames(openFileDialog.FileName);
				}
			}
		private void FileClose()
			{
			ShouldSave();
			dataGridView.Rows.Clear();
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			SetTitle("");
			labelItemCount.Text = "0";
			this.formSettings.Pathname = "";
			buttonPlotAll.Enabled = (dataGridView.Rows.Count > 0);
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.Value = 0;
			this.UseWaitCursor = false;
			this.buttonStop.Hide();
			this.labelMark.Hide();
			}
		private void FileMerge()
			{
			latlonList.Clear();
			foreach (DataGridViewRow row in dataGridView.Rows)
				{
				string lat = (string)row.Cells["ColumnLat"].Value;
				string lon = (string)row.Cells["ColumnLon"].Value;
				string key = String.Format("{0},{1}", lat, lon);
				if (!latlonList.Contains(key))
					latlonList.Add(key);
				}
			FileOpen(true);
			}
		private void FileImportCountryNames()
			{
			ShouldSave();
			if (String.IsNullOrWhiteSpace(openCsvFileDialog.InitialDirectory))
				{
				string path = ClassRegistry.GetNamedLocationsCsvFolder();
				openCsvFileDialog.InitialDirectory = path;
				}

			if (String.IsNullOrWhiteSpace(openCsvFileDialog.FileName))
				openCsvFileDialog.FileName = this.formSettings.CsvFile;

			if (openCsvFileDialog.ShowDialog(this) == DialogResult.OK)
				{
				this.Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				string pathname = this.formSettings.CsvFile = openCsvFileDialog.FileName;

				string s1 = openCsvFileDialog.FileName;
				int i = s1.LastIndexOf('\\');
				if (i > -1)
					s1 = s1.Substring(0, i);
				ClassRegistry.SetNamedLocationsCsvFolder(s1);

				ExtractCountryNames(pathname);
				FileConvert();
				}
			}
		private void FileImportCSV(bool merge = false)
			{
			ShouldSave();
			SetTitle("");
			this.formSettings.Pathname = "";

			if (string.IsNullOrWhiteSpace(openCsvFileDialog.InitialDirectory))
				{
				string path = ClassRegistry.GetNamedLocationsCsvFolder();
				openCsvFileDialog.InitialDirectory = path;
				}

			if (string.IsNullOrWhiteSpace(openCsvFileDialog.FileName))
				openCsvFileDialog.FileName = this.formSettings.CsvFile;

			if (openCsvFileDialog.ShowDialog(this) == DialogResult.OK)
				{
				this.Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				string pathname = this.formSettings.CsvFile = openCsvFileDialog.FileName;

				string s1 = openCsvFileDialog.FileName;
				int i = s1.LastIndexOf('\\');
				if (i > -1)
					s1 = s1.Substring(0, i);
				ClassRegistry.SetNamedLocationsCsvFolder(s1);

				FileImportCSV(pathname);
				}
			}
		private void FileConvert()
			{
			if (csvDGV.Columns.Count > 0 && csvDGV.Columns[0].Name != "ColumnType")
				{
				using FormNamedLocationsColumns dlg = new FormNamedLocationsColumns();
				dlg.SetDataGridView(csvDGV);
				if (dlg.ShowDialog(this) == DialogResult.OK)
					{
					labelMark.Show();
					this.UseWaitCursor = true;
					if (!dlg.GetDataGridView(csvDGV, dataGridView))
						{
						this.UseWaitCursor = false;
						labelMark.Hide();
						return;
						}
					SetTitle("");
					this.formSettings.Pathname = "";
					openFileDialog.FileName = "";
					saveFileDialog.FileName = "";
					csvDGV.Visible = false;
					dataGridView.Visible = true;
					buttonTypes.Enabled = true;
					entryDropDown.Enabled = true;
					comboBoxTypes.Enabled = true;
					textBoxFind.Enabled = true;
					buttonPlotAll.Enabled = (dataGridView.Rows.Count > 0);
					buttonMark.Checked = true;
					this.UseWaitCursor = false;
					labelMark.Hide();
					Mark();
					}
				}
			}
		private void FileToggle()
			{
			if (csvDGV.Visible)
				{
				csvDGV.Visible = false;
				dataGridView.Visible = true;
				buttonTypes.Enabled = true;
				entryDropDown.Enabled = true;
				comboBoxTypes.Enabled = true;
				textBoxFind.Enabled = true;
				SetTitle(this.formSettings.CsvFile, true);
				}
			else
				{
				csvDGV.Visible = true;
				dataGridView.Visible = false;
				buttonTypes.Enabled = false;
				entryDropDown.Enabled = false;
				comboBoxTypes.Enabled = false;
				textBoxFind.Enabled = false;
				SetTitle(formSettings.Pathname);
				}
			}
		private void FileSave()
			{
			if (string.IsNullOrWhiteSpace(this.formSettings.Pathname))
				{ FileSaveAs(); return; }
			FileSave(this.formSettings.Pathname);
			return;
			}
		private void FileSaveAs()
			{
			if (String.IsNullOrWhiteSpace(saveFileDialog.InitialDirectory))
				{
				string path = ClassRegistry.GetNamedLocationsFolder();
				saveFileDialog.InitialDirectory = path;
				}

			if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
				{
				this.Refresh();
				ClassForms.formMarinePlotter.DoPendingEvents();
				FileSave(saveFileDialog.FileName);
				}
			}
		private void ShouldSave()
			{
			if (bModified)
				{
				DialogResult evt = MessageBox.Show(this,
					"Do you want to save the changed?",
					"The named locations have changed",
					MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (evt == DialogResult.No)
					{
					bModified = false;
					return;
					}
				FileSave();
				}
			}
		private bool FileOpen(string pathname, bool merge = false)
			{
			if (!File.Exists(pathname))
				return false;

			busySelectionChanged = true;
			if (!merge)
				{
				comboBoxTypes.Items.Clear();
				comboBoxTypes.Items.Add("All");
				}

			bTerminate = false;
			this.UseWaitCursor = true;
			labelItemCount.Text = "0";
			labelMark.Show();
			buttonStop.Show();
			this.progressBar.Value = 0;
			this.progressBar.Maximum = 100;
			this.progressBar.Style = ProgressBarStyle.Marquee;
			if (!merge)
				{
				dataGridView.Rows.Clear();
				latlonList.Clear();
				}
			dataGridView.Hide();

			try
				{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.ConformanceLevel = ConformanceLevel.Fragment;
				settings.IgnoreWhitespace = true;
				settings.IgnoreComments = true;
				using (XmlReader reader = XmlReader.Create(pathname, settings))
					{
					while (reader.Read())
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (bTerminate)
							break;
						if (!labelMark.Visible)
							labelMark.Show();
						if (reader.Name.ToLower() != "item")
							continue;

						if (reader.HasAttributes)
							{
							string type = "";
							string location = "";
							string province = "";
							string country = "";
							string scale = "";
							string display = "";
							string lat = "";
							string lon = "";
							string comment = "";

							while (reader.MoveToNextAttribute())
								{
								if (bTerminate)
									break;

								string s1 = reader.Name.ToLower();
								if (s1 == "type")  // type
									type = reader.Value;
								else
									if (s1 == "location")   // location
									location = reader.Value;
								else
									if (s1 == "province")   // province
									province = reader.Value;
								else
									if (s1 == "country")    // country
									country = reader.Value;
								else
									if (s1 == "scale")    // scale
									scale = reader.Value;
								else
									if (s1 == "display") // display
									display = reader.Value;
								else
									if (s1 == "lat") // lat
									lat = reader.Value;
								else
									if (s1 == "lon")    // lon
									lon = reader.Value;
								else
									if (s1 == "comment")// comment
									comment = reader.Value;
								}
							reader.MoveToElement();
							if (bTerminate)
								break;

							if (String.IsNullOrWhiteSpace(scale))
								scale = "10";
							try
								{
								int i = Convert.ToInt32(scale);
								if (i < 0 || 20 < i)
									scale = "10";
								}
							catch (Exception)
								{
								scale = "10";
								}

							if (!String.IsNullOrWhiteSpace(lat) && !String.IsNullOrWhiteSpace(lon))
								{
								try
									{
									if (!ClassCoordinate.IsValidLat(Double.Parse(lat, CultureInfo.InvariantCulture)))
										continue;
									}
								catch (Exception)
									{
									continue;
									}
								try
									{
									if (!ClassCoordinate.IsValidLon(Double.Parse(lon, CultureInfo.InvariantCulture)))
										continue;
									}
								catch (Exception)
									{
									continue;
									}

								string key = String.Format("{0},{1}", lat, lon);
								if (!latlonList.Contains(key))
									{
									latlonList.Add(key);
									dataGridView.Rows.Add(new object[] { type, location, province, country, scale, display, lat, lon, comment });
									if (this.Visible && this.WindowState != FormWindowState.Minimized)
										this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
									if (!comboBoxTypes.Items.Contains(type))
										comboBoxTypes.Items.Add(type);
									if (merge)
										bModified = true;
									}
								}
							}
						}
					}
				}
			catch (Exception ex)
				{
				this.UseWaitCursor = false;
				MessageBox.Show(this, pathname + "\r\n\r\n" + ex.Message, "Could not open the file");
				if (bTerminate)
					MessageBox.Show(this, "The table data is incomplete.\r\n\r\nDo not edit or save.", "File open terminated");
				if (!merge) bModified = false;
				comboBoxTypes.Enabled = false;
				comboBoxTypes.SelectedItem = "All";
				comboBoxTypes.Enabled = true;
				busySelectionChanged = false;
				WindowState = FormWindowState.Normal;
				labelItemCount.Text = dataGridView.Rows.Count.ToString();
				dataGridView.Show();

				this.progressBar.Style = ProgressBarStyle.Continuous;
				this.progressBar.Value = 0;
				this.buttonStop.Hide();
				this.labelMark.Hide();

				return false;
				}
			if (bTerminate)
				MessageBox.Show(this, "The table data is incomplete.\r\n\r\nDo not edit or save.", "File open terminated");
			if (!merge)
				{
				this.formSettings.Pathname = pathname;
				SetTitle(pathname);
				}
			if (!merge)
				bModified = false;
			comboBoxTypes.Enabled = false;
			comboBoxTypes.SelectedItem = "All";
			comboBoxTypes.Enabled = true;
			dataGridView.ClearSelection();
			dataGridView.Show();
			this.Activate();
			busySelectionChanged = false;
			WindowState = FormWindowState.Normal;
			buttonPlotAll.Enabled = (dataGridView.Rows.Count > 0);

			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.Value = 0;
			this.UseWaitCursor = false;
			this.buttonStop.Hide();
			this.labelMark.Hide();

			return true;
			}
		private bool FileOpenCountryNames(string pathname)
			{
			if (!File.Exists(pathname))
				return false;

			busySelectionChanged = true;

			this.UseWaitCursor = true;
			labelItemCount.Text = "0";
			labelMark.Show();
			this.progressBar.Style = ProgressBarStyle.Marquee;
			countryNameList.Clear();
			ClassForms.formMarinePlotter.DoPendingEvents();

			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;
			try
				{
				using (XmlReader reader = XmlReader.Create(pathname, settings))
					{
					while (reader.Read())
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						if (reader.Name.ToLower() != "item")
							continue;

						if (reader.HasAttributes)
							{
							string type = "";
							string location = "";
							string province = "";
							string country = "";
							string scale = "";
							string display = "";
							string lat = "";
							string lon = "";
							string comment = "";

							while (reader.MoveToNextAttribute())
								{
								ClassForms.formMarinePlotter.DoPendingEvents();
								string s1 = reader.Name.ToLower();
								if (s1 == "type")  // type
									type = reader.Value;
								else
									if (s1 == "location")   // location
									location = reader.Value;
								else
									if (s1 == "province")   // province
									province = reader.Value;
								else
									if (s1 == "country")    // country
									country = reader.Value;
								else
									if (s1 == "scale")    // scale
									scale = reader.Value;
								else
									if (s1 == "display") // display
									display = reader.Value;
								else
									if (s1 == "lat") // lat
									lat = reader.Value;
								else
									if (s1 == "lon")    // lon
									lon = reader.Value;
								else
									if (s1 == "comment")// comment
									comment = reader.Value;
								}
							reader.MoveToElement();

							if (String.IsNullOrWhiteSpace(scale))
								scale = "10";
							try
								{
								int i = Convert.ToInt32(scale);
								if (i < 0 || 20 < i)
									scale = "10";
								}
							catch (Exception)
								{
								scale = "10";
								}

							if (!String.IsNullOrWhiteSpace(lat) && !String.IsNullOrWhiteSpace(lon))
								{
								double dlat = double.NaN;
								double dlon = double.NaN;

								try
									{
									dlat = Double.Parse(lat, CultureInfo.InvariantCulture);
									if (!ClassCoordinate.IsValidLat(dlat))
										continue;
									}
								catch (Exception)
									{
									continue;
									}
								try
									{
									dlon = Double.Parse(lon, CultureInfo.InvariantCulture);
									if (!ClassCoordinate.IsValidLon(dlon))
										continue;
									}
								catch (Exception)
									{
									continue;
									}
								int i;
								try
									{
									i = Convert.ToInt32(display);
									if (i < 0 || 20 < i)
										continue;
									}
								catch (Exception)
									{
									continue;
									}
								ClassCountryName cn = new ClassCountryName(location, dlat, dlon, i);
								countryNameList.Add(cn);
								labelItemCount.Text = countryNameList.Count.ToString();
								}
							}
						}
					}
				}

			catch (Exception ex)
				{
				this.UseWaitCursor = false;
				MessageBox.Show(this, pathname + "\r\n\r\n" + ex.Message, "Could not open the file");

				busySelectionChanged = false;
				this.progressBar.Style = ProgressBarStyle.Continuous;
				this.progressBar.Value = 0;
				this.labelMark.Hide();
				return false;
				}
			busySelectionChanged = false;
			WindowState = FormWindowState.Normal;
			this.formSettings.CountryNamesFile = pathname;
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.Value = 0;
			this.UseWaitCursor = false;
			this.labelMark.Hide();

			return true;
			}
		private bool FileImportCSV(string pathname)
			{
			labelItemCount.Text = "0";
			labelMark.Show();

			using FormNamedLocationsSelectCsvSeparator formSeparator = new FormNamedLocationsSelectCsvSeparator();

			csvDGV.Rows.Clear();
			csvDGV.Columns.Clear();
			bool bGuessSeparator = true;
			char separator = '\0';
			bTerminate = false;
			bModified = false;
			int lineNo = 0;
			bool bFailed = false;
			try
				{
				csvDGV.Visible = true;
				buttonTypes.Enabled = false;
				dataGridView.Visible = false;
				entryDropDown.Enabled = false;
				comboBoxTypes.Enabled = false;
				textBoxFind.Enabled = false;
				comboBoxTypes.Items.Clear();
				comboBoxTypes.Items.Add("All");
				if (File.Exists(pathname))
					{
					FileInfo fi = new FileInfo(pathname);
					this.progressBar.Value = 0;
					this.progressBar.Maximum = (int)fi.Length;
					this.progressBar.Style = ProgressBarStyle.Continuous;
					}
				using (StreamReader reader = new StreamReader(pathname))
					{
					string fld = "";
					string location = "";
					bool quote = false;
					int r = 0;
					int c = 0;
					List<string> connectors = new List<string>();

					while (!reader.EndOfStream && !bTerminate)
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						lineNo++;
						string line = reader.ReadLine().Trim();
						if (!String.IsNullOrWhiteSpace(line))
							{
							this.progressBar.Value += line.Length;
							if (lineNo == 1)
								{
								if (bGuessSeparator)
									{
									// look for a non-standard connector character, first
									char ch = '\0';
									foreach (char c1 in line)
										{
										if (char.IsLetterOrDigit(c1) || c1 == '-' || c1 == '_')
											continue;
										ch = c1;
										break;
										}
									if (ch != '\0' && MessageBox.Show(this,
										"Columns follow as:\r\n" +
										String.Format("{0}\r\n\r\n", line) +
										String.Format("The detected separator is a '{0}' '{1}'\r\n\r\n", formSeparator.GetSeparatorName(ch), ch) +
										"Is this the correct value separation character?",
										"Verify value separation character",
										MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
										ch = '\0';

									if (ch == '\0')
										{
										formSeparator.SetSample(line);
										if (formSeparator.ShowDialog(this) != DialogResult.OK)
											{
											MessageBox.Show(this,
												"Undefined separator character",
												"Could not read the csv-file");
											bFailed = true;
											break;
											}
										ch = formSeparator.GetSeparator();
										if (ch == '\0')
											{
											MessageBox.Show(this,
												String.Format("Invalid separator character [{0}] value {1} {2:X}", ch, ch, ch),
												"Could not read the csv-file");
											bFailed = true;
											break;
											}
										}
									separator = ch;
									}

								formSeparator.Select(separator);

								string sCharacter = formSeparator.GetSeparatorName();

								while (!String.IsNullOrWhiteSpace(line))
									{
									ClassForms.formMarinePlotter.DoPendingEvents();
									if (!GetNextColumn(ref line, ref fld, separator))
										break;
									csvDGV.Columns.Add("C_" + fld, fld);
									}
								if (csvDGV.Columns[0].HeaderText != "RC")
									{
									string s1 = "";
									foreach (DataGridViewColumn col in csvDGV.Columns)
										s1 += (col.Name + separator + " ");
									MessageBox.Show(this, "Expect \"RC\" for the first column name.\r\n\r\n" +
										"Found:\r\n\r\n" +
										s1 + "\r\n\r\n" +
										"Try using the \"Extract\" method.", "Could not import the csv-file data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
									bFailed = true;
									break;
									}

								connectors.Add("" + separator + "ANCH" + separator);
								connectors.Add("" + separator + "ATOL" + separator);
								connectors.Add("" + separator + "CAPE" + separator);
								connectors.Add("" + separator + "COVE" + separator);
								connectors.Add("" + separator + "BAYS" + separator);
								connectors.Add("" + separator + "BAY" + separator);
								connectors.Add("" + separator + "HBR" + separator);
								connectors.Add("" + separator + "ISL" + separator);
								connectors.Add("" + separator + "ISLS" + separator);
								connectors.Add("" + separator + "OCN" + separator);
								connectors.Add("" + separator + "PCLI" + separator);
								connectors.Add("" + separator + "PEN" + separator);
								connectors.Add("" + separator + "PT" + separator);
								connectors.Add("" + separator + "PRT" + separator);
								connectors.Add("" + separator + "PTS" + separator);
								connectors.Add("" + separator + "RF" + separator);
								connectors.Add("" + separator + "RFC" + separator);
								connectors.Add("" + separator + "RFU" + separator);
								connectors.Add("" + separator + "RK" + separator);
								connectors.Add("" + separator + "RKS" + separator);
								connectors.Add("" + separator + "SEA" + separator);
								connectors.Add("" + separator + "SHLU" + separator);
								connectors.Add("" + separator + "SHOL" + separator);
								connectors.Add("" + separator + "STRT" + separator);

								comboBoxTypes.Items.Add("ANCH");
								comboBoxTypes.Items.Add("ATOL");
								comboBoxTypes.Items.Add("CAPE");
								comboBoxTypes.Items.Add("COVE");
								comboBoxTypes.Items.Add("BAYS");
								comboBoxTypes.Items.Add("BAY");
								comboBoxTypes.Items.Add("HBR");
								comboBoxTypes.Items.Add("ISL");
								comboBoxTypes.Items.Add("ISLS");
								comboBoxTypes.Items.Add("OCN");
								comboBoxTypes.Items.Add("PCLI");
								comboBoxTypes.Items.Add("PEN");
								comboBoxTypes.Items.Add("PRT");
								comboBoxTypes.Items.Add("PT");
								comboBoxTypes.Items.Add("PTS");
								comboBoxTypes.Items.Add("RF");
								comboBoxTypes.Items.Add("RFC");
								comboBoxTypes.Items.Add("RFU");
								comboBoxTypes.Items.Add("RK");
								comboBoxTypes.Items.Add("RKS");
								comboBoxTypes.Items.Add("SEA");
								comboBoxTypes.Items.Add("SHOL");
								comboBoxTypes.Items.Add("STRT");
								comboBoxTypes.Items.Add("SHLU");
								}
							else
								{
								bool bFlag = false;
								foreach (string s in connectors)
									{
									if (line.Contains(s))
										{
										bFlag = true;
										break;
										}
									}
								if (bFlag)
									{
									r = csvDGV.Rows.Add();
									c = 0;
									this.labelItemCount.Text = csvDGV.Rows.Count.ToString();
									while (!string.IsNullOrWhiteSpace(line) && c < csvDGV.Columns.Count && !bTerminate)
										{
										ClassForms.formMarinePlotter.DoPendingEvents();
										if (!GetNextField(ref line, ref fld, separator, ref quote))
											break;
										if (quote)
											{
											location += fld;
											bModified = true;
											continue;
											}
										if (!String.IsNullOrWhiteSpace(location))
											{
											location += fld;
											try
												{ csvDGV.Rows[r].Cells[c].Value = location; }
											catch (Exception) { }
											location = "";
											c++;
											continue;
											}
										try
											{ csvDGV.Rows[r].Cells[c].Value = fld; }
										catch (Exception) { }
										location = "";
										c++;
										}
									}
								}
							}
						}
					}
				}
			catch (Exception ex)
				{
				MessageBox.Show(this, String.Format("Line {0} ... {1}", lineNo, ex.Message),
					"Could not open the csv-file");
				bFailed = true;
				}

			if (!bFailed)
				{
				WindowState = FormWindowState.Normal;
				comboBoxTypes.Enabled = false;
				comboBoxTypes.SelectedItem = "All";
				comboBoxTypes.Enabled = true;
				csvDGV.Visible = true;
				formSeparator.Select(separator);
				dataGridView.Visible = true;
				this.formSettings.CsvFile = pathname;
				SetTitle(pathname, true);
				this.progressBar.Value = 0;
				labelMark.Hide();
				return true;
				}

			WindowState = FormWindowState.Normal;
			comboBoxTypes.Enabled = false;
			comboBoxTypes.SelectedItem = "All";
			comboBoxTypes.Enabled = true;
			csvDGV.Visible = true;
			formSeparator.Select(separator);
			dataGridView.Visible = true;
			this.formSettings.CsvFile = "";
			this.progressBar.Value = 0;
			labelMark.Hide();

			SetTitle("");
			return false;
			}
		private bool FileSave(string pathname)
			{
			labelMark.Show();
			this.UseWaitCursor = true;

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IndentChars = "  ";
			settings.Indent = true;

			this.progressBar.Style = ProgressBarStyle.Marquee;

			try
				{
				using (XmlWriter writer = XmlWriter.Create(pathname, settings))
					{
					foreach (DataGridViewRow row in dataGridView.Rows)
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						bool bFlag = row.Visible;
						try
							{
							string type = (string)row.Cells["ColumnType"].Value;
							string location = (string)row.Cells["ColumnLocation"].Value;
							string province = (string)row.Cells["ColumnProvince"].Value;
							string country = (string)row.Cells["ColumnCountry"].Value;
							string scale = (string)row.Cells["ColumnScale"].Value;
							string display = (string)row.Cells["ColumnDisplay"].Value;
							string lat = (string)row.Cells["ColumnLat"].Value;
							string lon = (string)row.Cells["ColumnLon"].Value;
							string comment = (string)row.Cells["ColumnComment"].Value;

							if (type == null)
								type = ""; else type = type.Trim();
							if (location == null)
								location = ""; else location = location.Trim();
							if (province == null)
								province = ""; else province = province.Trim();
							if (country == null)
								country = ""; else country = country.Trim();

							if (comment == null)
								comment = ""; else comment = comment.Trim();
							if (scale == null)
								scale = "10";
							if (display == null)
								display = "14";
							if (lat == null)
								continue;
							if (lon == null)
								continue;

							try
								{
								writer.WriteStartElement("item");
								if (!String.IsNullOrWhiteSpace(type))
									writer.WriteAttributeString("type", type);

								if (!String.IsNullOrWhiteSpace(location))
									writer.WriteAttributeString("location", location);
								if (!String.IsNullOrWhiteSpace(province))
									writer.WriteAttributeString("province", province);
								if (!String.IsNullOrWhiteSpace(country))
									writer.WriteAttributeString("country", country);
								writer.WriteAttributeString("scale", scale);
								writer.WriteAttributeString("display", display);
								writer.WriteAttributeString("lat", lat);
								writer.WriteAttributeString("lon", lon);
								if (!String.IsNullOrWhiteSpace(comment))
									writer.WriteAttributeString("comment", comment);

								writer.WriteEndElement();
								}
							catch (Exception ex)
								{
								labelMark.Hide();
								this.UseWaitCursor = false;
								Console.WriteLine("FormNamedLocations [1] ... {0}\r\n{1}", ex.Message, ex.StackTrace);
								MessageBox.Show(this, "The named locations file is incomplete! [1]\r\n\r\n" + ex.Message + "\r\n\r\n" +
									"Please correct the data table error and try again.", "Could not write the Named Locations file",
									MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
								return false;
								}
							}
						catch (Exception ex)
							{
							labelMark.Hide();
							this.UseWaitCursor = false;
							Console.WriteLine("FormNamedLocations [2] ... {0}\r\n{1}", ex.Message, ex.StackTrace);
							MessageBox.Show(this, "The named locations file is incomplete! [2]\r\n\r\n" + ex.Message + "\r\n\r\n" +
								"Please correct the data table error and try again.", "Could not write the Named Locations file",
								MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
							return false;
							}
						}
					}
				}
			catch (Exception ex)
				{
				labelMark.Hide();
				this.UseWaitCursor = false;
				this.progressBar.Value = 0;
				this.progressBar.Style = ProgressBarStyle.Continuous;
				Console.WriteLine("FormNamedLocations [3] ... {0}\r\n{1}", ex.Message, ex.StackTrace);
				MessageBox.Show(this, "The named locations file is incomplete! [3]\r\n\r\n" + ex.Message, "Could not write the Named Locations file",
					MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return false;
				}
			this.progressBar.Value = 0;
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.formSettings.Pathname = pathname;
			this.UseWaitCursor = false;
			SetTitle(pathname);
			bModified = false;
			labelMark.Hide();
			return true;
			}
		private void SetTitle(string pathname, bool CSV = false)
			{
			int i = pathname.LastIndexOf(Path.DirectorySeparatorChar);
			if (i > -1)
				{
				string name = pathname.Substring(i + 1);
				if ((i = name.LastIndexOf('.')) > -1)
					name = name.Substring(0, i);
				this.Text = "Named Locations: " + name.ToUpper();
				if (CSV)
					this.Text += " CSV";
				}
			else
				this.Text = "Named Locations";
			}
		private bool GetNextColumn(ref string line, ref string fld, char separator)
			{
			int i = line.IndexOf(separator);
			if (i < 0)
				{
				fld = line.Replace("\"", "");
				line = "";
				return true;
				}
			fld = line.Substring(0, i).Replace("\"", "");
			line = line.Substring(i + 1);
			return true;
			}
		private bool GetNextField(ref string line, ref string fld, char separator, ref bool quote)
			{
			int i = 0;
			foreach (char c in line)
				{
				if (c == '"')
					{
					quote = !quote;
					i++;
					continue;
					}
				if (c == separator)
					{
					if (!quote) break;
					i++;
					continue;
					}
				i++;
				}
			fld = line.Substring(0, i);
			if (line.Length > i)
				line = line.Substring(i + 1);
			else
				line = "";
			return true;
			}
		private bool ExtractCountryNames(string pathname)
			{
			bTerminate = false;
			this.labelItemCount.Text = "";
			labelMark.Show();
			this.Refresh();
			countryNameList.Clear();
			dataGridView.Rows.Clear();
			csvDGV.Rows.Clear();
			try
				{
				FileInfo fi = new FileInfo(pathname);
				this.progressBar.Value = 0;
				this.progressBar.Maximum = (int)fi.Length;
				using (StreamReader reader = new StreamReader(pathname))
					{
					while (!reader.EndOfStream && !bTerminate)
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						string str = reader.ReadLine();
						if (String.IsNullOrWhiteSpace(str)) continue;
						ParseCountryNames(str);
						}
					}
				}
			catch (Exception ex)
				{
				ClassErrors.Write("Error1963", "FormNamedLocations", String.Format(".LoadGeoNames ... {0}", ex.Message));
				}
			this.formSettings.CsvFile = pathname;
			SetTitle(pathname, true);
			this.progressBar.Value = 0;
			labelMark.Hide();
			return true;

			}
		private void ParseCountryNames(string line)
			{
			int i = 0;
			int j;
			string[] strarr = new string[7];

			this.progressBar.Increment(line.Length);
			while (i < 7 && !String.IsNullOrWhiteSpace(line) && !bTerminate)
				{
				if (line[0] == '\"')
					{
					if ((j = line.IndexOf("\"," , 1)) < 0)
						return;
					string sfld = line.Substring(0, j).Replace("\"", "");
					strarr[i++] = sfld;
					line = line.Substring(j + 2);
					continue;
					}
				if ((j = line.IndexOf(',')) == 0)
					{
					line = line.Substring(1);
					strarr[i++] = "";
					continue;
					}
				if (j < 0)
					{
					strarr[i++] = line;
					break;
					}
				strarr[i++] = line.Substring(0, j);
				line = line.Substring(j + 1);
				}
			if (bTerminate)
				return;
			if (String.IsNullOrWhiteSpace(strarr[0]) || strarr[0] == "Country")
				return;
			string location = strarr[0];
			string province = strarr[1];
			string lat = strarr[4];
			string lon = strarr[5];
			if (String.IsNullOrWhiteSpace(lat) || String.IsNullOrWhiteSpace(lon))
				return;

			try
				{
				if (!ClassCoordinate.IsValidLat(Double.Parse(lat, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception) { return; }

			try
				{
				if (!ClassCoordinate.IsValidLon(Double.Parse(lon, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception) { return; }

			dataGridView.Rows.Add(new object[] { "PCLI", location, "", province, "9", "2", lat, lon, "" });
			this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
			}
		private void Mark()
			{
			if (dataGridView.Rows.Count == 0) return;
			Bitmap bitmap = ClassBitmaps.GetOverlayClone();
			Mark(bitmap);
			ClassForms.formMarinePlotter.SetImage(bitmap, false);
			}
		// load a list of locations; return the sorted list of skipped types
		public List<string> LoadGeoNames(string pathname, List<string> types, bool selectAllTypes = false, bool bSkippedTypes = false)
			{
			bTerminate = false;
			this.labelItemCount.Text = "";
			labelMark.Show();
			this.Refresh();

			List<string> listSkippedTypes = new List<string>();

			bool bNorthAmerica = false;
			bool bAntartica = false;
			if (!bSkippedTypes)
				{
				SetTitle("");
				comboBoxTypes.Items.Clear();
				comboBoxTypes.Items.Add("All");
				comboBoxTypes.Enabled = false;
				comboBoxTypes.SelectedItem = "All";
				comboBoxTypes.Enabled = true;
				this.formSettings.Pathname = "";
				dataGridView.Rows.Clear();
				latlonList.Clear();
				ClassForms.formMarinePlotter.DoPendingEvents();
				}
			try
				{
				FileInfo fi = new FileInfo(pathname);
				this.progressBar.Value = 0;
				this.progressBar.Maximum = (int)fi.Length;
				using (StreamReader reader = new StreamReader(pathname))
					{
					while (!reader.EndOfStream && !bTerminate)
						{
						ClassForms.formMarinePlotter.DoPendingEvents();
						string str = reader.ReadLine();
						if (String.IsNullOrWhiteSpace(str)) continue;
						if (str[0] == 'R') // revision record
							continue;
						if (str[0] == 'F')
							{
							bNorthAmerica = true;
							continue;
							}
						if (str[0] == 'A')
							{
							bAntartica = true;
							continue;
							}
						if (bNorthAmerica)
							{
							ExtractFeatures("USA", str, types, selectAllTypes, bSkippedTypes, listSkippedTypes);
							continue;
							}

						if (bAntartica)
							{
							ExtractAntartica("USA", str, types, selectAllTypes, bSkippedTypes, listSkippedTypes);
							continue;
							}

						int i = 0;
						int j;
						string[] strarr = new string[30];

						this.progressBar.Increment(str.Length);
						while (i < 30 && !String.IsNullOrWhiteSpace(str) && !bTerminate)
							{
							if ((j = str.IndexOf('\t')) == 0)
								{
								str = str.Substring(1);
								strarr[i++] = "";
								continue;
								}
							if (j < 0)
								{
								strarr[i++] = str;
								break;
								}
							strarr[i++] = str.Substring(0, j);
							str = str.Substring(j + 1);
							}
						if (bTerminate)
							break;
						for (int k = 0; k < strarr.Length; k++)
							if (strarr[k] == null)
								strarr[k] = "";
						if (String.IsNullOrWhiteSpace(strarr[0]))
							continue;
						string classification = strarr[9].Trim();   // classification C = coastal; N = non-coastal; P = populated; T = terrestrial; U = underground; Z = data for this place not currently available
						string type = strarr[20].Trim();  // populated place = PPL, ANCH, PCLI, etc
						if (!selectAllTypes)
							{
							if (String.IsNullOrWhiteSpace(type))
								{
								if (!ValidClassification(classification, strarr[10]))
									continue;
								}
							else if (!types.Contains(type))
								{
								if(!bSkippedTypes && !listSkippedTypes.Contains(type)) listSkippedTypes.Add(type);
								continue;
								}
							}
						string name = strarr[22].Trim();  // name of location
						if (type.Length > 0)
							name = name.Replace(type, "");
						name = name.Replace("  ", " ");
						name = name.Replace(",", "");
						name = name.Trim();
						if (String.IsNullOrWhiteSpace(name))
							continue;
						string lat = strarr[3];   // latitude
						string lon = strarr[4];   // longitude
						if (String.IsNullOrWhiteSpace(lat) || String.IsNullOrWhiteSpace(lon))
							continue;
						string slatlon = String.Format("{0},{1}", lat, lon);
						if (latlonList.Contains(slatlon))
							continue;

						try
							{
							if (!ClassCoordinate.IsValidLat(Double.Parse(lat, CultureInfo.InvariantCulture)))
								continue;
							}
						catch (Exception)
							{
							continue;
							}

						try
							{
							if (!ClassCoordinate.IsValidLon(Double.Parse(lon, CultureInfo.InvariantCulture)))
								continue;
							}
						catch (Exception)
							{
							continue;
							}
						if (String.IsNullOrWhiteSpace(type))
							type = strarr[10]; // type of feature

						if (!selectAllTypes && !types.Contains(type))
							continue;

						string country = strarr[12].Trim(); // country name
						string display = strarr[29].Trim(); // mod_rec, last modified date
						display = GetDisplayLevel(display);
						dataGridView.Rows.Add(new object[] { type, name, "", country, "10", display, lat, lon, "" });
						this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
						if (!comboBoxTypes.Items.Contains(type))
							comboBoxTypes.Items.Add(type);
						latlonList.Add(slatlon);
						}
					}
				}
			catch (Exception ex)
				{
				ClassErrors.Write("Error1964", "FormNamedLocations", String.Format(".LoadGeoNames ... {0}", ex.Message));
				}
			comboBoxTypes.Enabled = false;
			comboBoxTypes.SelectedItem = "All";
			comboBoxTypes.Enabled = true;
			this.formSettings.CsvFile = pathname;
			SetTitle(pathname, true);
			this.progressBar.Value = 0;
			labelMark.Hide();
			if(listSkippedTypes.Count > 0)    listSkippedTypes.Sort();
			return listSkippedTypes;
			}
		private bool ValidClassification(string classification, string field10) // field  statistical
			{
			if (classification == "P")   // populated
				return true;
			if (classification == "T")   // terrestrial feature
				{
				if (field10 == "ANCH")
					return true;     // anchorage
				if (field10 == "ATOL")
					return true;     // atoll
				if (field10 == "CAPE")
					return true;
				if (field10 == "COVE")
					return true;
				if (field10 == "BAYS")
					return true;
				if (field10 == "BAY")
					return true;
				if (field10 == "HBR")
					return true;
				if (field10 == "ISL")
					return true;
				if (field10 == "ISLS")
					return true;
				if (field10 == "OCN")
					return true;     // ocean(oc)
				if (field10 == "PEN")
					return true;     // peninsula
				if (field10 == "PRT")
					return true;     // port
				if (field10 == "PT")
					return true;     // point
				if (field10 == "PTS")
					return true;
				if (field10 == "RF")
					return true;      // reef
				if (field10 == "RFC")
					return true;     // set net
				if (field10 == "RFU")
					return true;     // umbrella net
				if (field10 == "RK")
					return true;      // rock
				if (field10 == "RKS")
					return true;      // rocks
				if (field10 == "SEA")
					return true;      // sea 
				if (field10 == "SHOL")
					return true;     // shoal
				if (field10 == "STRT")
					return true;     // strait
				if (field10 == "SHLU")
					return true;     // shoreline
				return false;
				}
			if (classification == "U")   // beneath the surface of the earth.
				return true;
			return false;
			}
		private void ExtractAntartica(string country, string line, List<string> types, bool selectAllTypes, bool bSkippedTypes, List<string> skippedTypes)
			{
			int i = 0;
			int j;
			bTerminate = false;
			string[] strarr = new string[13];

			this.progressBar.Increment(line.Length);
			while (i < 13 && !String.IsNullOrWhiteSpace(line) && !bTerminate)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				if ((j = line.IndexOf('|')) == 0)
					{
					line = line.Substring(1);
					strarr[i++] = "";
					continue;
					}
				if (j < 0)
					{
					strarr[i++] = line;
					break;
					}
				strarr[i++] = line.Substring(0, j);
				line = line.Substring(j + 1);
				}
			if (bTerminate)
				return;
			if (String.IsNullOrWhiteSpace(strarr[0]))
				return;

			string type = (strarr[2] ?? "").Trim();

			if (String.IsNullOrWhiteSpace(type))
				return;

			if (!selectAllTypes && !types.Contains(type))
				{
				if (!bSkippedTypes && !skippedTypes.Contains(type))
					skippedTypes.Add(type);
				return;
				}

			string name = strarr[1];
			string unicode = strarr[10];

			name = name.Replace(type, "");
			name = name.Replace("  ", " ");
			name = name.Replace(",", "");
			name = name.Trim();

			if (String.IsNullOrWhiteSpace(name))
				return;

			string lat = strarr[5];   // latitude
			string lon = strarr[6];   // longitude
			if (String.IsNullOrWhiteSpace(lat) || String.IsNullOrWhiteSpace(lon))
				return;

			try
				{
				if (!ClassCoordinate.IsValidLat(Double.Parse(lat, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception) { return; }

			try
				{
				if (!ClassCoordinate.IsValidLon(Double.Parse(lon, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception)
				{
				return;
				}
			dataGridView.Rows.Add(new object[] { type, name, "", "", "10", "", lat, lon, unicode });
			this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
			if (!comboBoxTypes.Items.Contains(type))
				comboBoxTypes.Items.Add(type);
			}
		private void ExtractFeatures(string country, string line, List<string> types, bool selectAllTypes, bool bSkippedTypes, List<string> skippedTypes)
			{
			int i = 0;
			int j;
			bTerminate = false;
			string[] strarr = new string[20];

			this.progressBar.Increment(line.Length);
			while (i < 20 && !String.IsNullOrWhiteSpace(line) && !bTerminate)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				if ((j = line.IndexOf('|')) == 0)
					{
					line = line.Substring(1);
					strarr[i++] = "";
					continue;
					}
				if (j < 0)
					{
					strarr[i++] = line;
					break;
					}
				strarr[i++] = line.Substring(0, j);
				line = line.Substring(j + 1);
				}
			if (bTerminate)
				return;
			if (String.IsNullOrWhiteSpace(strarr[0]))
				return;

			string type = (strarr[2] ?? "").Trim();

			if (String.IsNullOrWhiteSpace(type))
				return;

			if (!selectAllTypes && !types.Contains(type))
				{
				if (!bSkippedTypes && !skippedTypes.Contains(type))
					skippedTypes.Add(type);
				return;
				}

			string name = strarr[1];
			string unicode = strarr[3];
			string note = strarr[5];

			name = name.Replace(type, "");
			name = name.Replace("  ", " ");
			name = name.Replace(",", "");
			name = name.Trim();

			if (String.IsNullOrWhiteSpace(name))
				return;

			string lat = strarr[9];   // latitude
			string lon = strarr[10];   // longitude
			if (String.IsNullOrWhiteSpace(lat) || String.IsNullOrWhiteSpace(lon))
				return;

			try
				{
				if (!ClassCoordinate.IsValidLat(Double.Parse(lat, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception) { return; }

			try
				{
				if (!ClassCoordinate.IsValidLon(Double.Parse(lon, CultureInfo.InvariantCulture)))
					return;
				}
			catch (Exception)
				{
				return;
				}
			dataGridView.Rows.Add(new object[] { type, name, unicode, country, "10", "", lat, lon, note });
			this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
			if (!comboBoxTypes.Items.Contains(type))
				comboBoxTypes.Items.Add(type);
			}
		// number of locations within the region
		public int SelectLocations(double north, double west, double south, double east)
			{
			int count = 0;
			string s;
			foreach (DataGridViewRow row in dataGridView.Rows)
				{
				row.Selected = false;
				s = (string)row.Cells["ColumnLat"].Value;
				double lat;
				try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				s = (string)row.Cells["ColumnLon"].Value;
				double lon;
				try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon)) continue;
				if (lat <= south || lat >= north || lon <= west || lon >= east)
					continue;
				count++;
				}
			return count;
			}
		public void DeleteLocations(double north, double west, double south, double east)
			{
			labelMark.Show();
			this.UseWaitCursor = true;
			string s;
			int i = 0;
			while (i < dataGridView.Rows.Count)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				DataGridViewRow row = dataGridView.Rows[i];
				row.Selected = false;
				s = (string)row.Cells["ColumnLat"].Value;
				double lat;
				try
					{
					lat = Double.Parse(s, CultureInfo.InvariantCulture);
					}
				catch (Exception)
					{
					i++;
					continue;
					}
				s = (string)row.Cells["ColumnLon"].Value;
				double lon;
				try
					{
					lon = Double.Parse(s, CultureInfo.InvariantCulture);
					}
				catch (Exception)
					{
					i++;
					continue;
					}
				if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
					{
					i++;
					continue;
					}
				if (lat <= south || lat >= north || lon <= west || lon >= east)
					{
					i++;
					continue;
					}
				dataGridView.Rows.RemoveAt(i);
				labelItemCount.Text = dataGridView.Rows.Count.ToString();
				bModified = true;
				}
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			this.UseWaitCursor = false;
			labelMark.Hide();
			}
		/// <summary>
		/// Select the first entry with a lat/lon within the region
		/// </summary>
		/// <param name="north">Northern border of region</param>
		/// <param name="west">Western border of region</param>
		/// <param name="south">Southern border of region</param>
		/// <param name="east">Eastern border of region</param>
		public void SelectEntry(double north, double west, double south, double east)
			{
			string s;
			// Mono's grid keeps other rows selected when a row is selected (MultiSelect off), so
			// the earlier selection is cleared first; MoveTo needs the one row.
			busySelectionChanged = true;
			dataGridView.ClearSelection();
			busySelectionChanged = false;
			foreach (DataGridViewRow row in dataGridView.Rows)
				{
				busySelectionChanged = true;
				row.Selected = false;
				busySelectionChanged = false;
				s = (string)row.Cells["ColumnLat"].Value;
				double lat;
				try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				s = (string)row.Cells["ColumnLon"].Value;
				double lon;
				try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
					continue;
				if (lat <= south || lat >= north || lon <= west || lon >= east)
					continue;
				if (!row.Visible) // none nearby
					break;
				row.Selected = true;
				return;
				}
			}
		/// <summary>
		/// Add location
		/// </summary>
		/// <param name="lat">lat is scale-truncated displayed lat</param>
		/// <param name="lon">lon is scale truncated displayed lon</param>
		public void AddNamedLocation(double lat, double lon)
			{
			int scale = (int)ClassForms.formMarinePlotter.MP.GetScale();
			lat = ClassCoordinate.SetPrecision(lat);
			lon = ClassCoordinate.SetPrecision(lon);
			int index = dataGridView.Rows.Add(new object[] { "", "", "", "", scale.ToString(), scale.ToString(),
				lat.ToString("F6", CultureInfo.InvariantCulture), lon.ToString("F6", CultureInfo.InvariantCulture), "" });
			this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
			dataGridView.FirstDisplayedScrollingRowIndex = index;
			dataGridView.Rows[index].Selected = true;

			ClassForms.formMarinePlotter.SetNameLocationsMenu(buttonAdd.Checked = false);
			labelNewRow.Show();
			labelBusy.Hide();
			labelMark.Show();
			bModified = true;
			}
		public void DrawCountryNames(Graphics g, double north, double west, double south, double east)
			{
			if (!buttonDisplayCountryNames.Checked)
				return;

			float scale = ClassForms.formMarinePlotter.MP.GetScale();
			foreach (ClassCountryName countryName in countryNameList)
				{
				if (scale < countryName.display)
					continue;               // not in this scale
				if (countryName.lat < south || countryName.lat > north)
					continue;
				if (countryName.lon < west || countryName.lon > east)
					continue;
				if (countryName.lat < -90 || countryName.lat > 90)
					continue;
				if (countryName.lon < -180 || countryName.lon > 180)
					continue;
				countryName.Draw(g);
				}
			}
		public void ShouldTerminate()
			{
			bTerminate = true;
			}
		public void DeleteLocation()
			{
			foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
				{
				dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
				Button_Delete(null, null);
				break;
				}
			}
		public void MoveTo(double lat, double lon)
			{
			if (dataGridView.SelectedRows.Count == 1)
				{
				foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
					{
					try
						{
						row.Cells["ColumnLat"].Value = lat.ToString("F6", CultureInfo.InvariantCulture);
						row.Cells["ColumnLon"].Value = lon.ToString("F6", CultureInfo.InvariantCulture);
						}
					catch (Exception ex)
						{
						string msg = String.Format("FormNamedLocations.MoveTo '({0:F6}){1:F6}' {2}\r\n{3}", lat, lon, ex.Message, ex.StackTrace);
						MessageBox.Show(this, msg, "An unexpected error occurred");
						ClassErrors.Log("Error1965", msg);
						break;
						}
					ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
					bModified = true;
					break;
					}
				}
			buttonMoveLatLon.Checked = false;
			dataGridView.ClearSelection();
			}
		public void MarkAllLocations()
			{
			Button_Mark(null, null);
			}
		public bool IsSelected()
			{
			return dataGridView.SelectedRows.Count == 1;
			}
		public string GetSelectedLocationName()
			{
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
				return (string)row.Cells["ColumnLocation"].Value;
			return "";
			}
		public string GetLocationName(double north, double west, double south, double east)
			{
			string s;
			foreach (DataGridViewRow row in dataGridView.Rows)
				{
				busySelectionChanged = true;
				row.Selected = false;
				busySelectionChanged = false;
				s = (string)row.Cells["ColumnLat"].Value;
				double lat;
				try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				s = (string)row.Cells["ColumnLon"].Value;
				double lon;
				try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
					continue;
				if (lat <= south || lat >= north || lon <= west || lon >= east)
					continue;
				s = (string)row.Cells["ColumnLocation"].Value;
				return s;
				}
			return "";
			}
		public string GetDisplayLevel(string display)
			{
			if (String.IsNullOrWhiteSpace(display))
				return "";
			try
				{
				if (display.Contains("9"))
					return "10";
				else if (display.Contains("8"))
					return "11";
				else if (display.Contains("7"))
					return "12";
				else if (display.Contains("6"))
					return "13";
				else if (display.Contains("5"))
					return "14";
				else if (display.Contains("4"))
					return "15";
				else if (display.Contains("3"))
					return "16";
				else if (display.Contains("2"))
					return "17";
				else if (display.Contains("1"))
					return "18";
				}
			catch (Exception Exp)
				{
				Console.WriteLine("{0}\r\n{1}", Exp.Message, Exp.StackTrace);
				}
			return "";
			}
		public void GotoLocation()
			{
			foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
				{
				try
					{
					string s;
					int scale;
					double lat;
					double lon;

					s = (string)row.Cells["ColumnScale"].Value;
					try { scale = Convert.ToInt32(s); } catch (Exception) { continue; }
					s = (string)row.Cells["ColumnLat"].Value;
					try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
					s = (string)row.Cells["ColumnLon"].Value;
					try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
					foundRow = row;
					ClassForms.formMarinePlotter.DisplayLocation(lat, lon, scale);
					return;
					}
				catch (Exception ex)
					{
					string name = (string)row.Cells["ColumnLocation"].Value;
					MessageBox.Show(this, String.Format("Location: {0} ... {1}", name, ex.Message), "Could not go to the Name Location");
					return;
					}
				}
			}
		public void SelectMarks() { Button_SelectMarks(null, null); }
		public void ClearSelectMarks() { buttonSelectMarks.Checked = false; }
		public void DrawNames(Graphics g, double north, double west, double south, double east)
			{
			labelMark.Show();
			bTerminate = false;
			string s;
			double lat, lon;
			int scale = (int)ClassForms.formMarinePlotter.MP.GetScale();
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(70, Color.White)))
				{
				foreach (DataGridViewRow row in dataGridView.Rows)
					{
					ClassForms.formMarinePlotter.DoPendingEvents();
					if (bTerminate)
						break;
					if (!row.Selected && !row.Visible)
						continue;
					s = (string)row.Cells["ColumnDisplay"].Value;
					if (String.IsNullOrWhiteSpace(s))
						continue;
					int display;
					try
						{
						display = Convert.ToInt32(s);
						}
					catch (Exception)
						{
						continue;
						}
					if (!row.Selected && scale < display)
						continue;

					string type = (string)row.Cells["ColumnType"].Value;
					if (String.IsNullOrWhiteSpace(type)) continue;

					try
						{
						if (!comboBoxTypes.Items.Contains(type))
							continue;
						}
					catch (Exception ex)
						{
						ClassErrors.Write("Error1966", "FormNamedLocations", String.Format(".Mark ... comboBox.items: {0}", ex.Message));
						continue;
						}
					s = (string)row.Cells["ColumnLat"].Value;
					try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
					if (lat < south || lat > north) continue;
					s = (string)row.Cells["ColumnLon"].Value;
					try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
					if (lon < west || lon > east) continue;
					if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
						continue;
					float x = ClassForms.formMarinePlotter.GetXfromLon(lon);
					float y = ClassForms.formMarinePlotter.GetYfromLat(lat);
					string name = (string)row.Cells["ColumnLocation"].Value;
					using (Font f = new Font(FontFamily.GenericSerif, 12.0f, FontStyle.Bold))
						{
						SizeF size = g.MeasureString(name, f);
						g.FillRectangle(brush, x, y, size.Width, size.Height);
						g.DrawString(name, f, Brushes.Black, x, y);
						}
					}
				}
			labelMark.Hide();
			}
		public void Remark(Graphics g, double north, double west, double south, double east)
			{
			Mark(g, north, west, south, east);
			}
		public void Mark(Bitmap bitmap)
			{
			ClassRectangleLatLon rec = ClassForms.formMarinePlotter.GetPlotRectangle();
			using (Graphics g = ClassDisplay.GetGraphics(bitmap))
				{
				Mark(g, rec.North, rec.West, rec.South, rec.East);
				}
			}
		public void Mark(Graphics g, double north, double west, double south, double east)
			{
			labelMark.Show();
			bTerminate = false;
			string s;
			double lat, lon;
			foreach (DataGridViewRow row in dataGridView.Rows)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				if (bTerminate)
					break;
				if (!row.Visible)
					continue;
				string type = (string)row.Cells["ColumnType"].Value;
				try
					{
					if (!String.IsNullOrWhiteSpace(type))
						{
						if (!comboBoxTypes.Items.Contains(type))
							continue;
						}
					}
				catch (Exception ex)
					{
					ClassErrors.Write("Error1967", "FormNamedLocations", String.Format(".Mark ... comboBox.items: {0}", ex.Message));
					continue;
					}
				s = (string)row.Cells["ColumnLat"].Value;
				try { lat = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				if (lat < south || lat > north) continue;
				s = (string)row.Cells["ColumnLon"].Value;
				try { lon = Double.Parse(s, CultureInfo.InvariantCulture); } catch (Exception) { continue; }
				if (lon < west || lon > east) continue;
				if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
					continue;
				float x = ClassForms.formMarinePlotter.GetXfromLon(lon);
				float y = ClassForms.formMarinePlotter.GetYfromLat(lat);
				g.DrawRectangle(Pens.Red, x, y, 2, 2);
				}
			labelMark.Hide();
			}
		public void Edit()
			{
			buttonSelectMarks.Checked = false;
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
				{
				this.dataGridView.Focus();
				row.Selected = true;
				return;
				}
			}
		private void TextBox_TextChanged(object sender, EventArgs e)
			{
			buttonPlotAll.Enabled = (dataGridView.Rows.Count > 0);
			buttonFind.Enabled = !string.IsNullOrWhiteSpace(textBoxFind.Text) && dataGridView.Rows.Count > 0;
			textBoxFind.BackColor = Color.White;
			}
		private void Button_Types(object sender, EventArgs e)
			{
			using FormNamedLocationType dlg = new FormNamedLocationType();
			dlg.ShowDialog(this);
			}
		private void Button_Add(object sender, EventArgs e)
			{
			buttonSelectMarks.Checked = false;
			buttonAdd.Checked = !buttonAdd.Checked;
			ClassForms.formMarinePlotter.SetNameLocationsMenu(buttonAdd.Checked);
			}
		private void Button_Delete(object sender, EventArgs e)
			{
			labelMark.Show();
			labelNewRow.Hide();
			if (MessageBox.Show(this,
				"Do you really want to delete the selected table entry?",
				"Delete the select row", MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.No)
				return;

			foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
				{
				// An edited cell left empty fails validation, which would keep the removed row current.
				dataGridView.CancelEdit();
				dataGridView.Rows.Remove(row);
				ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
				bModified = true;
				Mark();
				break;
				}
			this.labelItemCount.Text = dataGridView.Rows.Count.ToString();
			labelMark.Hide();
			}
		private void Button_DeleteType(object sender, EventArgs e)
			{
			string type = "";
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
				{
				type = (string)row.Cells["ColumnType"].Value;
				break;
				}
			using FormNamedLocationsTypeQuery dlg = new FormNamedLocationsTypeQuery();
			dlg.textBoxType.Text = type;
			if (dlg.ShowDialog(this) == DialogResult.Cancel)
				return;
			if (String.IsNullOrWhiteSpace(type = dlg.textBoxType.Text))
				{
				MessageBox.Show(this, "Nothing is selected.", "Could not delete the location type.");
				return;
				}
			// A picked suggestion reads "CODE description"; the rows hold the code only.
			if (dlg.textBoxType.AutoCompleteCustomSource.Contains(type))
				type = type.Split(' ')[0];
			labelMark.Show();
			this.UseWaitCursor = true;
			busySelectionChanged = true;
			this.buttonMark.Checked = false;
			this.buttonSelectMarks.Checked = false;
			ClassForms.formMarinePlotter.ClearMouseModal();
			int i = 0;
			while (i < dataGridView.Rows.Count)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				if ((string)dataGridView.Rows[i].Cells["ColumnType"].Value == type)
					{
					dataGridView.Rows.RemoveAt(i);
					labelItemCount.Text = dataGridView.Rows.Count.ToString();
					bModified = true;
					continue;
					}
				i++;
				}
			labelMark.Hide();
			this.UseWaitCursor = false;
			busySelectionChanged = false;
			comboBoxTypes.Items.Remove(type);

			dataGridView.UseWaitCursor = false;
			Mark();
			}
		private void Button_MoveLatLon(object sender, EventArgs e)
			{
			buttonMoveLatLon.Checked = !buttonMoveLatLon.Checked;
			}
		private void Button_DisplayCountryNames(object sender, EventArgs e)
			{
			this.formSettings.BDisplayCountryNames = buttonDisplayCountryNames.Checked = !buttonDisplayCountryNames.Checked;
			if (buttonDisplayCountryNames.Checked)
				{
				if (countryNameList.Count == 0)
					FileOpenCountryNames();
				}
			else
				{
				countryNameList.Clear();
				}
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			}
		private void Button_DisplayNames(object sender, EventArgs e)
			{
			formSettings.BDisplayNamedLocations = buttonDisplayNameLocations.Checked = !buttonDisplayNameLocations.Checked;
			if (buttonDisplayNameLocations.Checked && String.IsNullOrWhiteSpace(formSettings.Pathname))
				FileOpen(false);
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			}
		private void Button_Mark(object sender, EventArgs e)
			{
			buttonMark.Checked = !buttonMark.Checked;
			if (buttonMark.Checked)
				{
				Mark();
				ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
				}
			else
				{
				ClassForms.formMarinePlotter.ClearMouseModal();
				ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
				}
			}
		private void Button_GoTo(object sender, EventArgs e) { GotoLocation(); }
		private void Button_Stop(object sender, EventArgs e) { bTerminate = true; }
		private void Button_Reset(object sender, EventArgs e)
			{
			if (MessageBox.Show(this,
				"Do you really want to change the selected table entry 'Scale', 'Latitude', and 'Longitude' values to the current plot values?",
				"Reset the select row", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
				return;
			labelMark.Show();
			foreach (DataGridViewRow row in dataGridView.SelectedRows)  // only one selected
				{
				int scale = (int)ClassForms.formMarinePlotter.MP.GetScale();
				double lat = ClassForms.formMarinePlotter.MP.GetCenterLat();
				double lon = ClassForms.formMarinePlotter.MP.GetCenterLon();
				lat = ClassCoordinate.SetPrecision(lat);
				lon = ClassCoordinate.SetPrecision(lon);
				row.Cells["ColumnScale"].Value = scale.ToString();
				row.Cells["ColumnLat"].Value = lat.ToString("F6", CultureInfo.InvariantCulture);
				row.Cells["ColumnLon"].Value = lon.ToString("F6", CultureInfo.InvariantCulture);
				bModified = true;
				break;
				}
			labelMark.Hide();
			}
		private void Button_SelectMarks(object sender, EventArgs e)
			{
			bool selectMarks = !buttonSelectMarks.Checked;
			ClassForms.formMarinePlotter.SetNameLocationsMenu(selectMarks);
			buttonAdd.Checked = false;
			buttonSelectMarks.Checked = selectMarks;
			}
		private void Button_CountryCodes(object sender, EventArgs e)
			{
			this.Refresh();
			using FormNamedLocationsCountryCodes dlg = new FormNamedLocationsCountryCodes();
			dlg.ShowDialog(this);
			}
		private void Button_UnselectRows(object sender, EventArgs e)
			{
			dataGridView.ClearSelection();
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			}
		private void Button_Find(object sender, EventArgs e)
			{
			string text = textBoxFind.Text.Trim();
			if (String.IsNullOrWhiteSpace(text)) return;
			labelMark.Show();
			text = text.ToLower();

			for (; findIndex < dataGridView.Rows.Count; findIndex++)
				{
				ClassForms.formMarinePlotter.DoPendingEvents();
				DataGridViewRow row = dataGridView.Rows[findIndex];
				string name = (string)row.Cells["ColumnLocation"].Value;
				name = name.ToLower();
				if (name.Contains(text) && row.Visible)
					{
					string s = (string)row.Cells["ColumnScale"].Value;
					if (!String.IsNullOrWhiteSpace(s))
						{
						int scale;
						try
							{
							scale = Convert.ToInt32(s);
							}
						catch (Exception ex)
							{
							ClassErrors.Write("Error1968", "FormNamedLocations", String.Format(".Button_Find ... invalid scale [{0}] in {1}, {2}", s, name, ex.Message));
							continue;
							}
						s = (string)row.Cells["ColumnLat"].Value;
						if (!String.IsNullOrWhiteSpace(s))
							{
							double lat;
							try
								{
								lat = Double.Parse(s, CultureInfo.InvariantCulture);
								}
							catch (Exception ex)
								{
								ClassErrors.Write("Error1969", "FormNamedLocations", String.Format(".Button_Find ... invalid lat [{0}] in {1}, {2}", s, name, ex.Message));
								continue;
								}
							s = (string)row.Cells["ColumnLon"].Value;
							if (!String.IsNullOrWhiteSpace(s))
								{
								double lon;
								try
									{
									lon = Double.Parse(s, CultureInfo.InvariantCulture);
									}
								catch (Exception ex)
									{
									ClassErrors.Write("Error1970", "FormNamedLocations", String.Format(".Button_Find ... invalid lon [{0}] in {1}, {2}", s, name, ex.Message));
									continue;
									}

								foundRow = row;
								ClassForms.formMarinePlotter.DisplayLocation(lat, lon, scale);
								busySelectionChanged = true;
								row.Selected = true;
								busySelectionChanged = false;
								dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
								textBoxFind.BackColor = SystemColors.Control;
								row.Selected = true;
								labelMark.Hide();
								findIndex++;
								return;
								}
							}
						}
					}
				}
			textBoxFind.BackColor = Color.LightPink;
			labelMark.Hide();
			findIndex = 0;
			}
		private void Button_PlotAllLocations(object sender, EventArgs e)
			{
			// The overlay redraw draws the names while the button is checked, so a repaint of the
			// plot (the vessel's, each second) keeps them.
			buttonPlotAll.Checked = !buttonPlotAll.Checked;
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			}
		// The row Find or Go to went to last; the overlay redraw rings it at the row's lat/lon and
		// shows its name while its row is listed, so a redraw keeps them (and follows Reset/Move).
		DataGridViewRow foundRow;
		public void DrawFoundLocation(Graphics g)
			{
			if (foundRow == null || !dataGridView.Rows.Contains(foundRow))
				return;
			double lat, lon;
			try { lat = Double.Parse((string)foundRow.Cells["ColumnLat"].Value, CultureInfo.InvariantCulture); } catch (Exception) { return; }
			try { lon = Double.Parse((string)foundRow.Cells["ColumnLon"].Value, CultureInfo.InvariantCulture); } catch (Exception) { return; }
			float x, y;
			x = ClassForms.formMarinePlotter.GetXfromLon(lon);
			y = ClassForms.formMarinePlotter.GetYfromLat(lat);
			g.DrawRectangle(Pens.Red, x, y, 2, 2);
			g.DrawEllipse(Pens.Red, x - 7, y - 7, 14, 14);
			g.DrawEllipse(Pens.Red, x - 8, y - 8, 16, 16);
			g.DrawEllipse(Pens.Red, x - 9, y - 9, 18, 18);
			string name = (string)foundRow.Cells["ColumnLocation"].Value;
			using (Font f = new Font(FontFamily.GenericSerif, 14.0f, FontStyle.Bold))
				{
				SizeF size = g.MeasureString(name, f);
				g.FillRectangle(Brushes.LightGray, x + 8, y + 8, size.Width + 2, size.Height + 1);
				g.DrawString(name, f, Brushes.Black, x + 10, y + 10);
				}
			}
		// Draws the names of the listed locations in the view, from the overlay redraw.
		public void PlotAll(Graphics g)
			{
			if (!buttonPlotAll.Checked)
				return;
			this.UseWaitCursor = true;
			busySelectionChanged = true;

			using (Font f = new Font(FontFamily.GenericSerif, 14.0f, FontStyle.Bold))
				{
				foreach (DataGridViewRow row in dataGridView.Rows)
					{
					if (row.Visible)
						{
						try
							{
							string s;
							double lat, lon;

							s = (string)row.Cells["ColumnLat"].Value;
							if (String.IsNullOrWhiteSpace(s))
								continue;
							try
								{
								lat = Double.Parse(s, CultureInfo.InvariantCulture);
								}
							catch (Exception)
								{
								continue;
								}
							s = (string)row.Cells["ColumnLon"].Value;
							if (String.IsNullOrWhiteSpace(s))
								continue;
							try
								{
								lon = Double.Parse(s, CultureInfo.InvariantCulture);
								}
							catch (Exception)
								{
								continue;
								}
							float x, y;

							x = ClassForms.formMarinePlotter.GetXfromLon(lon);
							y = ClassForms.formMarinePlotter.GetYfromLat(lat);
							if (x < 0 || x >= ClassForms.formMarinePlotter.ClientRectangle.Width || y < 0 || y >= ClassForms.formMarinePlotter.ClientRectangle.Height)
								continue;

							g.DrawRectangle(Pens.Red, x, y, 2, 2);
							string type = (string)row.Cells["ColumnType"].Value;
							string name = (string)row.Cells["ColumnLocation"].Value;
							SizeF size = g.MeasureString(name, f);
							g.FillRectangle(Brushes.LightGray, x + 10, y - 30, size.Width + 2, size.Height + 1);
							g.DrawString(name, f, Brushes.Black, x + 12, y - 29);
							}
						catch (Exception) { }
						}
					}
				}
			this.UseWaitCursor = false;
			busySelectionChanged = false;
			}
		private void File_DropDownOpening(object sender, EventArgs e)
			{

			string path = ClassRegistry.GetNamedLocationsFolder();
			fileOpen.Enabled = (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path));
			fileConvertCSV.Enabled = (csvDGV.Rows.Count > 0);
			fileSaveAs.Enabled = (!string.IsNullOrWhiteSpace(path) && Directory.Exists(path)) && !csvDGV.Visible;
			fileSave.Enabled = bModified && !csvDGV.Visible && !String.IsNullOrWhiteSpace(this.formSettings.Pathname);
			buttonTypes.Enabled = !csvDGV.Visible;
			entryDropDown.Enabled = !csvDGV.Visible;
			comboBoxTypes.Enabled = !csvDGV.Visible;
			textBoxFind.Enabled = !csvDGV.Visible;
			}
		// File
		private void File_New(object sender, EventArgs e) { FileNew(); }
		private void File_Open(object sender, EventArgs e) { FileOpen(false); }
		private void File_Close(object sender, EventArgs e) { FileClose(); }
		private void File_ImportCountNames(object sender, EventArgs e) { FileImportCountryNames(); }
		private void File_ImportCSV(object sender, EventArgs e) { FileImportCSV(); }
		private void File_Convert(object sender, EventArgs e) { FileConvert(); }
		private void File_Toggle(object sender, EventArgs e) { FileToggle(); }
		private void File_Extract(object sender, EventArgs e)
			{
			ShouldSave();
			this.formSettings.Pathname = "";
			using FormNamedLocationExtractor formExtractor = new FormNamedLocationExtractor();
			comboBoxTypes.SelectedItem = "All";
			formExtractor.ShowDialog(this);
			}
		private void File_Merge(object sender, EventArgs e) { FileMerge(); }
		private void File_Save(object sender, EventArgs e) { FileSave(); }
		private void File_SaveAs(object sender, EventArgs e) { FileSaveAs(); }

		//Help
		private void Help_Requested(object sender, HelpEventArgs hlpevent) { ClassHelp.ShowHelp(this, ""); }

		// Form
		private void LoadFormSettings()
			{
			priorProvince = this.formSettings.Province;
			priorCountry = this.formSettings.Country;
			this.formSettings.Reload();
			Size sz = this.formSettings.FormSize;
			Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, ref sz, true);
			Size = sz;
			buttonDisplayCountryNames.Checked = this.formSettings.BDisplayCountryNames;
			buttonDisplayNameLocations.Checked = this.formSettings.BDisplayNamedLocations;
			openFileDialog.FileName = this.formSettings.Pathname;

			comboBoxTypes.SelectedItem = "All";
			bModified = false;
			busyOpeningFiles = true;
			try
				{
				if (buttonDisplayCountryNames.Checked && File.Exists(this.formSettings.CountryNamesFile) && countryNameList.Count == 0)
					{
					try
						{
						FileOpenCountryNames(this.formSettings.CountryNamesFile);
						}
					catch (Exception ex)
						{
						ClassErrors.Write("Error1971", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
						buttonDisplayCountryNames.Checked = false;
						}
					}
				if (buttonDisplayNameLocations.Checked && File.Exists(this.formSettings.Pathname) && dataGridView.Rows.Count == 0)
					{
					try
						{
						FileOpen(this.formSettings.Pathname);
						}
					catch (Exception ex)
						{
						ClassErrors.Write("Error1972", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
						buttonDisplayNameLocations.Checked = false;
						dataGridView.Rows.Clear();
						}
					}
				}
			catch (Exception ex)
				{
				ClassErrors.Write("Error1973", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
				}

			busyOpeningFiles = false;
			return;
			}
		private void SaveFormSettings()
			{
			if (ClassForms.formMarinePlotter.ThisIsClient()) return;
			this.formSettings.BDisplayNamedLocations = buttonDisplayNameLocations.Checked;
			this.formSettings.BDisplayCountryNames = buttonDisplayCountryNames.Checked;
			this.formSettings.Province = priorProvince;
			this.formSettings.Country = priorCountry;
			this.WindowState = FormWindowState.Normal;
			this.formSettings.FormLocation = Location;
			this.formSettings.FormSize = Size;
			this.formSettings.Save();
			}
		private void Form_Load(object sender, EventArgs e) { }
		private void Form_Close(object sender, EventArgs e) { Close(); }
		private void Form_Closing(object sender, FormClosingEventArgs e)
			{
			ShouldSave();
			this.buttonSelectMarks.Checked = false;
			if (buttonMark.Checked)
				{
				buttonMark.Checked = false;
				ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
				}
			else
				{
				buttonMark.Checked = false;
				}
			ClassHelp.Close(this, "");
			e.Cancel = true;
			this.Hide();
			if (this.Owner != null)
				this.Owner.Activate();
			else
				Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
			}
		public void FormFinalClose()
			{
			SaveFormSettings();
			this.Close();
			}
		private void Form_VisibleChanged(object sender, EventArgs e)
			{
			if (Visible && !busyOpeningFiles)
				{
				Show();
				ClassForms.formMarinePlotter.DoPendingEvents();
				busyOpeningFiles = true;
				try
					{
					if (buttonDisplayCountryNames.Checked && File.Exists(this.formSettings.CountryNamesFile) && countryNameList.Count == 0)
						{
						try
							{
							FileOpenCountryNames(this.formSettings.CountryNamesFile);
							}
						catch (Exception ex)
							{
							ClassErrors.Write("Error1974", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
							buttonDisplayCountryNames.Checked = false;
							}
						}
					if (buttonDisplayNameLocations.Checked && File.Exists(this.formSettings.Pathname) && dataGridView.Rows.Count == 0)
						{
						try
							{
							FileOpen(this.formSettings.Pathname);
							}
						catch (Exception ex)
							{
							ClassErrors.Write("Error1975", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
							buttonDisplayNameLocations.Checked = false;
							dataGridView.Rows.Clear();
							}
						}
					}
				catch (Exception ex)
					{
					ClassErrors.Write("Error1976", "FormNamedLocations", String.Format(".Form_VisibleChanged ... {0}", ex.Message));
					}
				busyOpeningFiles = false;
				bTerminate = false;
				}
			}

		private void Key_Up(object sender, KeyEventArgs e)
			{
			if (e.KeyCode == Keys.Return) Button_Find(sender, e);
			}

		protected override void Dispose(bool disposing)
			{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
			}

		private void InitializeComponent()
			{
			this.Padding = new Padding(2);
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormNamedLocations));
			this.buttonClose = new Button();
			this.toolTip = new ToolTip(this.components);
			this.buttonStop = new Button();
			this.helpViewerProcess = new Process();
			this.openFileDialog = new OpenFileDialog();
			this.saveFileDialog = new SaveFileDialog();
			this.toolStrip = new ToolStripEx();
			this.menuFile = new ToolStripDropDownButton();
			this.fileNew = new ToolStripMenuItem();
			this.fileOpen = new ToolStripMenuItem();
			this.fileClose = new ToolStripMenuItem();
			this.toolStripSeparator1 = new ToolStripSeparator();
			this.importCountryNamesToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this.fileImportCSV = new ToolStripMenuItem();
			this.fileConvertCSV = new ToolStripMenuItem();
			this.fileToggle = new ToolStripMenuItem();
			this.toolStripSeparator8 = new ToolStripSeparator();
			this.fileExtract = new ToolStripMenuItem();
			this.mergeToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this.fileSave = new ToolStripMenuItem();
			this.fileSaveAs = new ToolStripMenuItem();
			this.toolStripSeparator2 = new ToolStripSeparator();
			this.fileExit = new ToolStripMenuItem();
			this.toolStripSeparator3 = new ToolStripSeparator();
			this.buttonTypes = new ToolStripButton();
			this.toolStripSeparator5 = new ToolStripSeparator();
			this.entryDropDown = new ToolStripDropDownButton();
			this.buttonAdd = new ToolStripMenuItem();
			this.buttonDelete = new ToolStripMenuItem();
			this.buttonDeleteType = new ToolStripMenuItem();
			this.buttonMoveLatLon = new ToolStripMenuItem();
			this.toolStripMenuItem5 = new ToolStripSeparator();
			this.buttonDisplayNameLocations = new ToolStripMenuItem();
			this.buttonDisplayCountryNames = new ToolStripMenuItem();
			this.buttonMark = new ToolStripMenuItem();
			this.buttonGoto = new ToolStripMenuItem();
			this.toolStripMenuItem4 = new ToolStripSeparator();
			this.buttonResetLocation = new ToolStripMenuItem();
			this.toolStripMenuItem3 = new ToolStripSeparator();
			this.buttonSelectMarks = new ToolStripMenuItem();
			this.toolStripMenuItem6 = new ToolStripSeparator();
			this.countryCodesToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripSeparator4 = new ToolStripSeparator();
			this.labelItems = new ToolStripLabel();
			this.labelItemCount = new ToolStripLabel();
			this.toolStripSeparator6 = new ToolStripSeparator();
			this.comboBoxTypes = new ToolStripComboBox();
			this.toolStripSeparator7 = new ToolStripSeparator();
			this.textBoxFind = new ToolStripTextBox();
			this.buttonFind = new ToolStripButton();
			this.buttonPlotAll = new ToolStripButton();
			this.dataGridView = new DataGridView();
			this.ColumnType = new DataGridViewTextBoxColumn();
			this.ColumnLocation = new DataGridViewTextBoxColumn();
			this.ColumnProvince = new DataGridViewTextBoxColumn();
			this.ColumnCountry = new DataGridViewTextBoxColumn();
			this.ColumnScale = new DataGridViewTextBoxColumn();
			this.ColumnDisplay = new DataGridViewTextBoxColumn();
			this.ColumnLat = new DataGridViewTextBoxColumn();
			this.ColumnLon = new DataGridViewTextBoxColumn();
			this.ColumnComment = new DataGridViewTextBoxColumn();
			this.contextMenuStrip = new ContextMenuStrip(this.components);
			this.menuAdd = new ToolStripMenuItem();
			this.menuDelete = new ToolStripMenuItem();
			this.deletetypeToolStripMenuItem = new ToolStripMenuItem();
			this.menuMarkLocation = new ToolStripMenuItem();
			this.menuGoToLocation = new ToolStripMenuItem();
			this.menuResetLocation = new ToolStripMenuItem();
			this.menuUnselectRow = new ToolStripMenuItem();
			this.menuSelectMarks = new ToolStripMenuItem();
			this.contextMenuAdd = new ToolStripMenuItem();
			this.contextMenuDelete = new ToolStripMenuItem();
			this.contextMenuGoTo = new ToolStripMenuItem();
			this.progressBar = new ProgressBar();
			this.labelBusy = new Label();
			this.labelMark = new Label();
			this.openCsvFileDialog = new OpenFileDialog();
			this.csvDGV = new DataGridView();
			this.labelNewRow = new Label();
			this.toolStrip.SuspendLayout();
			((ISupportInitialize)this.dataGridView).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			((ISupportInitialize)this.csvDGV).BeginInit();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.Location = new Point(533, 1);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(51, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.Form_Close);
			// 
			// buttonStop
			// 
			this.buttonStop.Anchor = AnchorStyles.Top;
			this.buttonStop.BackColor = Color.Yellow;
			this.buttonStop.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.buttonStop.Location = new Point(255, 109);
			this.buttonStop.Name = "buttonStop";
			this.buttonStop.Size = new Size(75, 23);
			this.buttonStop.TabIndex = 7;
			this.buttonStop.Text = "&Stop";
			this.toolTip.SetToolTip(this.buttonStop, "Stop");
			this.buttonStop.UseVisualStyleBackColor = false;
			this.buttonStop.Visible = false;
			this.buttonStop.Click += new EventHandler(this.Button_Stop);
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
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "locations";
			this.openFileDialog.Filter = "File (*.locations)|*.locations|All files(*.*)|*.*";
			this.openFileDialog.Title = "Open a location list";
			// 
			// saveFileDialog
			// 
			this.saveFileDialog.DefaultExt = "locations";
			this.saveFileDialog.Filter = "File (*.locations)|*.locations|All files(*.*)|*.*";
			this.saveFileDialog.Title = "Save the location list";
			// 
			// toolStrip
			// 
			this.toolStrip.ClickThrough = true;
			this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new ToolStripItem[] {
				this.menuFile,
				this.toolStripSeparator3,
				this.buttonTypes,
				this.toolStripSeparator5,
				this.entryDropDown,
				this.toolStripSeparator4,
				this.labelItems,
				this.labelItemCount,
				this.toolStripSeparator6,
				this.comboBoxTypes,
				this.toolStripSeparator7,
				this.textBoxFind,
				this.buttonFind,
				this.buttonPlotAll});
			this.toolStrip.Location = new Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Size = new Size(584, 25);
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "toolStrip1";
			// 
			// menuFile
			// 
			this.menuFile.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.menuFile.DropDownItems.AddRange(new ToolStripItem[] {
				this.fileNew,
				this.fileOpen,
				this.fileClose,
				this.toolStripSeparator1,
				this.importCountryNamesToolStripMenuItem,
				this.toolStripMenuItem2,
				this.fileImportCSV,
				this.fileConvertCSV,
				this.fileToggle,
				this.toolStripSeparator8,
				this.fileExtract,
				this.mergeToolStripMenuItem,
				this.toolStripMenuItem1,
				this.fileSave,
				this.fileSaveAs,
				this.toolStripSeparator2,
				this.fileExit});
			this.menuFile.Image = (Image)resources.GetObject("menuFile.Image");
			this.menuFile.ImageTransparentColor = Color.Magenta;
			this.menuFile.Name = "menuFile";
			this.menuFile.Size = new Size(38, 22);
			this.menuFile.Text = "&File";
			this.menuFile.DropDownOpening += new EventHandler(this.File_DropDownOpening);
			// 
			// fileNew
			// 
			this.fileNew.Name = "fileNew";
			this.fileNew.Size = new Size(205, 22);
			this.fileNew.Text = "&New";
			this.fileNew.ToolTipText = "Create a new named \r\nlocation document.";
			this.fileNew.Click += new EventHandler(this.File_New);
			// 
			// fileOpen
			// 
			this.fileOpen.Name = "fileOpen";
			this.fileOpen.Size = new Size(205, 22);
			this.fileOpen.Text = "&Open...";
			this.fileOpen.ToolTipText = "Open an existing named \r\nlocation document.";
			this.fileOpen.Click += new EventHandler(this.File_Open);
			// 
			// fileClose
			// 
			this.fileClose.Name = "fileClose";
			this.fileClose.Size = new Size(205, 22);
			this.fileClose.Text = "&Close";
			this.fileClose.ToolTipText = "Close the file and \r\nclear the table.";
			this.fileClose.Click += new EventHandler(this.File_Close);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new Size(202, 6);
			this.toolStripSeparator1.Click += new EventHandler(this.File_ImportCountNames);
			// 
			// importCountryNamesToolStripMenuItem
			// 
			this.importCountryNamesToolStripMenuItem.Name = "importCountryNamesToolStripMenuItem";
			this.importCountryNamesToolStripMenuItem.Size = new Size(205, 22);
			this.importCountryNamesToolStripMenuItem.Text = "Import Country Names...";
			this.importCountryNamesToolStripMenuItem.ToolTipText = "Import Country \r\nNamed Locations \r\nfrom a csv-file.";
			this.importCountryNamesToolStripMenuItem.Click += new EventHandler(this.File_ImportCountNames);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size(202, 6);
			// 
			// fileImportCSV
			// 
			this.fileImportCSV.Name = "fileImportCSV";
			this.fileImportCSV.Size = new Size(205, 22);
			this.fileImportCSV.Text = "&Import CSV...";
			this.fileImportCSV.ToolTipText = "Import pre-selected \r\nnamed locations \r\nfrom a csv-file.";
			this.fileImportCSV.Click += new EventHandler(this.File_ImportCSV);
			// 
			// fileConvertCSV
			// 
			this.fileConvertCSV.Name = "fileConvertCSV";
			this.fileConvertCSV.Size = new Size(205, 22);
			this.fileConvertCSV.Text = "&Convert...";
			this.fileConvertCSV.Click += new EventHandler(this.File_Convert);
			// 
			// fileToggle
			// 
			this.fileToggle.Name = "fileToggle";
			this.fileToggle.Size = new Size(205, 22);
			this.fileToggle.Text = "&Toggle";
			this.fileToggle.ToolTipText = "Switch table view \r\n - Named Locations, or\r\n - CSV file data.\r\n";
			this.fileToggle.Click += new EventHandler(this.File_Toggle);
			// 
			// toolStripSeparator8
			// 
			this.toolStripSeparator8.Name = "toolStripSeparator8";
			this.toolStripSeparator8.Size = new Size(202, 6);
			// 
			// fileExtract
			// 
			this.fileExtract.Name = "fileExtract";
			this.fileExtract.Size = new Size(205, 22);
			this.fileExtract.Text = "&Extract...";
			this.fileExtract.ToolTipText = "Extract user selected locations \r\nfrom the Geo-Names csv-file.";
			this.fileExtract.Click += new EventHandler(this.File_Extract);
			// 
			// mergeToolStripMenuItem
			// 
			this.mergeToolStripMenuItem.Name = "mergeToolStripMenuItem";
			this.mergeToolStripMenuItem.Size = new Size(205, 22);
			this.mergeToolStripMenuItem.Text = "&Merge...";
			this.mergeToolStripMenuItem.ToolTipText = "Merge a Named Locations file's \r\nselected contents with the table.";
			this.mergeToolStripMenuItem.Click += new EventHandler(this.File_Merge);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(202, 6);
			// 
			// fileSave
			// 
			this.fileSave.Name = "fileSave";
			this.fileSave.Size = new Size(205, 22);
			this.fileSave.Text = "&Save";
			this.fileSave.ToolTipText = "Save the current changes.";
			this.fileSave.Click += new EventHandler(this.File_Save);
			// 
			// fileSaveAs
			// 
			this.fileSaveAs.Name = "fileSaveAs";
			this.fileSaveAs.Size = new Size(205, 22);
			this.fileSaveAs.Text = "Save &as...";
			this.fileSaveAs.ToolTipText = "Save the named \r\nlocation document \r\nwith a new file name.";
			this.fileSaveAs.Click += new EventHandler(this.File_SaveAs);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new Size(202, 6);
			// 
			// fileExit
			// 
			this.fileExit.Name = "fileExit";
			this.fileExit.Size = new Size(205, 22);
			this.fileExit.Text = "E&xit";
			this.fileExit.ToolTipText = "Prompt to save changes \r\nand close this form.";
			this.fileExit.Click += new EventHandler(this.Form_Close);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new Size(6, 25);
			// 
			// buttonTypes
			// 
			this.buttonTypes.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonTypes.Image = (Image)resources.GetObject("buttonTypes.Image");
			this.buttonTypes.ImageTransparentColor = Color.Magenta;
			this.buttonTypes.Name = "buttonTypes";
			this.buttonTypes.Size = new Size(50, 22);
			this.buttonTypes.Text = "&Types...";
			this.buttonTypes.ToolTipText = "Open the location \r\nTypes form.";
			this.buttonTypes.Click += new EventHandler(this.Button_Types);
			// 
			// toolStripSeparator5
			// 
			this.toolStripSeparator5.Name = "toolStripSeparator5";
			this.toolStripSeparator5.Size = new Size(6, 25);
			// 
			// entryDropDown
			// 
			this.entryDropDown.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.entryDropDown.DropDownItems.AddRange(new ToolStripItem[] {
				this.buttonAdd,
				this.buttonDelete,
				this.buttonDeleteType,
				this.buttonMoveLatLon,
				this.toolStripMenuItem5,
				this.buttonDisplayNameLocations,
				this.buttonDisplayCountryNames,
				this.buttonMark,
				this.buttonGoto,
				this.toolStripMenuItem4,
				this.buttonResetLocation,
				this.toolStripMenuItem3,
				this.buttonSelectMarks,
				this.toolStripMenuItem6,
				this.countryCodesToolStripMenuItem});
			this.entryDropDown.Image = (Image)resources.GetObject("entryDropDown.Image");
			this.entryDropDown.ImageTransparentColor = Color.Magenta;
			this.entryDropDown.Name = "entryDropDown";
			this.entryDropDown.Size = new Size(47, 22);
			this.entryDropDown.Text = "&Entry";
			// 
			// buttonAdd
			// 
			this.buttonAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonAdd.Image = (Image)resources.GetObject("buttonAdd.Image");
			this.buttonAdd.ImageTransparentColor = Color.Magenta;
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new Size(203, 22);
			this.buttonAdd.Text = "&Add";
			this.buttonAdd.ToolTipText = "Add a new row to \r\nthe location table.";
			this.buttonAdd.Click += new EventHandler(this.Button_Add);
			// 
			// buttonDelete
			// 
			this.buttonDelete.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonDelete.Image = (Image)resources.GetObject("buttonDelete.Image");
			this.buttonDelete.ImageTransparentColor = Color.Magenta;
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new Size(203, 22);
			this.buttonDelete.Text = "&Delete...";
			this.buttonDelete.ToolTipText = "Delete the selected row.";
			this.buttonDelete.Click += new EventHandler(this.Button_Delete);
			// 
			// buttonDeleteType
			// 
			this.buttonDeleteType.Name = "buttonDeleteType";
			this.buttonDeleteType.Size = new Size(203, 22);
			this.buttonDeleteType.Text = "Delete &type...";
			this.buttonDeleteType.ToolTipText = "Delete all table entries of \r\nthe selected location type.";
			this.buttonDeleteType.Click += new EventHandler(this.Button_DeleteType);
			// 
			// buttonMoveLatLon
			// 
			this.buttonMoveLatLon.Name = "buttonMoveLatLon";
			this.buttonMoveLatLon.Size = new Size(203, 22);
			this.buttonMoveLatLon.Text = "Move location...";
			this.buttonMoveLatLon.ToolTipText = "Select to move the (lat,lon) \r\nwith the plot mouse cursor.";
			this.buttonMoveLatLon.Click += new EventHandler(this.Button_MoveLatLon);
			// 
			// toolStripMenuItem5
			// 
			this.toolStripMenuItem5.Name = "toolStripMenuItem5";
			this.toolStripMenuItem5.Size = new Size(200, 6);
			// 
			// buttonDisplayNameLocations
			// 
			this.buttonDisplayNameLocations.Name = "buttonDisplayNameLocations";
			this.buttonDisplayNameLocations.Size = new Size(203, 22);
			this.buttonDisplayNameLocations.Text = "Display &named locations";
			this.buttonDisplayNameLocations.ToolTipText = "If checked, the program will \r\nplot the location names \r\nvalid for the plot scale.";
			this.buttonDisplayNameLocations.Click += new EventHandler(this.Button_DisplayNames);
			// 
			// buttonDisplayCountryNames
			// 
			this.buttonDisplayCountryNames.Name = "buttonDisplayCountryNames";
			this.buttonDisplayCountryNames.Size = new Size(203, 22);
			this.buttonDisplayCountryNames.Text = "Display country &names";
			this.buttonDisplayCountryNames.ToolTipText = "If checked, the program will \r\nplot all country names.";
			this.buttonDisplayCountryNames.Click += new EventHandler(this.Button_DisplayCountryNames);
			// 
			// buttonMark
			// 
			this.buttonMark.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonMark.Image = (Image)resources.GetObject("buttonMark.Image");
			this.buttonMark.ImageTransparentColor = Color.Magenta;
			this.buttonMark.Name = "buttonMark";
			this.buttonMark.Size = new Size(203, 22);
			this.buttonMark.Text = "&Mark locations";
			this.buttonMark.ToolTipText = "Mark locations in plot \r\nwith red rectangle.";
			this.buttonMark.Click += new EventHandler(this.Button_Mark);
			// 
			// buttonGoto
			// 
			this.buttonGoto.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonGoto.Image = (Image)resources.GetObject("buttonGoto.Image");
			this.buttonGoto.ImageTransparentColor = Color.Magenta;
			this.buttonGoto.Name = "buttonGoto";
			this.buttonGoto.Size = new Size(203, 22);
			this.buttonGoto.Text = "&Go to location";
			this.buttonGoto.ToolTipText = "Draw the location \r\nin the plot window.";
			this.buttonGoto.Click += new EventHandler(this.Button_GoTo);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new Size(200, 6);
			// 
			// buttonResetLocation
			// 
			this.buttonResetLocation.Name = "buttonResetLocation";
			this.buttonResetLocation.Size = new Size(203, 22);
			this.buttonResetLocation.Text = "&Reset location...";
			this.buttonResetLocation.ToolTipText = "Reset the scale and (lat,lon) \r\nto the current plot values.";
			this.buttonResetLocation.Click += new EventHandler(this.Button_Reset);
			// 
			// toolStripMenuItem3
			// 
			this.toolStripMenuItem3.Name = "toolStripMenuItem3";
			this.toolStripMenuItem3.Size = new Size(200, 6);
			// 
			// buttonSelectMarks
			// 
			this.buttonSelectMarks.Name = "buttonSelectMarks";
			this.buttonSelectMarks.Size = new Size(203, 22);
			this.buttonSelectMarks.Text = "&Select marks";
			this.buttonSelectMarks.ToolTipText = "If checked, select a marked \r\nlocation in the plot to \r\nidentify the table entry.";
			this.buttonSelectMarks.Click += new EventHandler(this.Button_SelectMarks);
			// 
			// toolStripMenuItem6
			// 
			this.toolStripMenuItem6.Name = "toolStripMenuItem6";
			this.toolStripMenuItem6.Size = new Size(200, 6);
			// 
			// countryCodesToolStripMenuItem
			// 
			this.countryCodesToolStripMenuItem.Name = "countryCodesToolStripMenuItem";
			this.countryCodesToolStripMenuItem.Size = new Size(203, 22);
			this.countryCodesToolStripMenuItem.Text = "&Country codes...";
			this.countryCodesToolStripMenuItem.ToolTipText = "Display a list of \r\ncountries and \r\ncodes.";
			this.countryCodesToolStripMenuItem.Click += new EventHandler(this.Button_CountryCodes);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			this.toolStripSeparator4.Size = new Size(6, 25);
			// 
			// labelItems
			// 
			this.labelItems.Name = "labelItems";
			this.labelItems.Size = new Size(39, 22);
			this.labelItems.Text = "Items:";
			// 
			// labelItemCount
			// 
			this.labelItemCount.Name = "labelItemCount";
			this.labelItemCount.Size = new Size(13, 22);
			this.labelItemCount.Text = "0";
			// 
			// toolStripSeparator6
			// 
			this.toolStripSeparator6.Name = "toolStripSeparator6";
			this.toolStripSeparator6.Size = new Size(6, 25);
			// 
			// comboBoxTypes
			// 
			this.comboBoxTypes.Items.AddRange(new object[] { "All" });
			this.comboBoxTypes.MaxDropDownItems = 50;
			this.comboBoxTypes.Name = "comboBoxTypes";
			this.comboBoxTypes.Size = new Size(121, 25);
			this.comboBoxTypes.Sorted = true;
			this.comboBoxTypes.ToolTipText = "Select type to list";
			this.comboBoxTypes.SelectedIndexChanged += new EventHandler(this.ComboBox_SelectChanged);
			// 
			// toolStripSeparator7
			// 
			this.toolStripSeparator7.Name = "toolStripSeparator7";
			this.toolStripSeparator7.Size = new Size(6, 25);
			// 
			// textBoxFind
			// 
			this.textBoxFind.Name = "textBoxFind";
			this.textBoxFind.Size = new Size(100, 25);
			// Mono lays the box out at its text's width (none while empty), so it keeps its width as a minimum.
			this.textBoxFind.TextBox.MinimumSize = new Size(100, 0);
			this.textBoxFind.ToolTipText = "Enter name to find";
			this.textBoxFind.KeyUp += new KeyEventHandler(this.Key_Up);
			this.textBoxFind.TextChanged += new EventHandler(this.TextBox_TextChanged);
			// 
			// buttonFind
			// 
			this.buttonFind.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonFind.Enabled = false;
			this.buttonFind.Image = (Image)resources.GetObject("buttonFind.Image");
			this.buttonFind.ImageTransparentColor = Color.Magenta;
			this.buttonFind.Name = "buttonFind";
			this.buttonFind.Size = new Size(34, 22);
			this.buttonFind.Text = "&Find";
			this.buttonFind.ToolTipText = "Find location name";
			this.buttonFind.Click += new EventHandler(this.Button_Find);
			// 
			// buttonPlotAll
			// 
			this.buttonPlotAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.buttonPlotAll.Enabled = false;
			this.buttonPlotAll.Image = (Image)resources.GetObject("buttonPlotAll.Image");
			this.buttonPlotAll.ImageTransparentColor = Color.Magenta;
			this.buttonPlotAll.Name = "buttonPlotAll";
			this.buttonPlotAll.Size = new Size(51, 22);
			this.buttonPlotAll.Text = "Plot-&All";
			this.buttonPlotAll.ToolTipText = "Plot all locations in window.";
			this.buttonPlotAll.Click += new EventHandler(this.Button_PlotAllLocations);
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.ColumnType,
				this.ColumnLocation,
				this.ColumnProvince,
				this.ColumnCountry,
				this.ColumnScale,
				this.ColumnDisplay,
				this.ColumnLat,
				this.ColumnLon,
				this.ColumnComment});
			this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
			this.dataGridView.Dock = DockStyle.Fill;
			this.dataGridView.Location = new Point(0, 35);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new Size(584, 106);
			this.dataGridView.TabIndex = 3;
			this.dataGridView.CellClick += new DataGridViewCellEventHandler(this.DataGridView_CellClick);
			this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
			this.dataGridView.CellEnter += new DataGridViewCellEventHandler(this.DataGridView_CellEnter);
			this.dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.DataGridView_CellValidating);
			this.dataGridView.CellValueChanged += new DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
			this.dataGridView.SelectionChanged += new EventHandler(this.DataGridView_SelectionChanged);
			this.dataGridView.SortCompare += new DataGridViewSortCompareEventHandler(this.DataGridView_SortCompare);
			this.dataGridView.Sorted += new EventHandler(this.DataGridView_Sorted);
			// 
			// ColumnType
			// 
			this.ColumnType.FillWeight = 60f;
			this.ColumnType.HeaderText = "Type";
			this.ColumnType.Name = "ColumnType";
			this.ColumnType.Resizable = DataGridViewTriState.True;
			this.ColumnType.ToolTipText = "Example: bahia, bay, caleta, cove, isla, port, etc.";
			this.ColumnType.Width = 60;
			// 
			// ColumnLocation
			// 
			this.ColumnLocation.FillWeight = 150f;
			this.ColumnLocation.HeaderText = "Location";
			this.ColumnLocation.Name = "ColumnLocation";
			this.ColumnLocation.ToolTipText = "Example: La Paz";
			this.ColumnLocation.Width = 150;
			// 
			// ColumnProvince
			// 
			this.ColumnProvince.FillWeight = 60f;
			this.ColumnProvince.HeaderText = "Province";
			this.ColumnProvince.Name = "ColumnProvince";
			this.ColumnProvince.ToolTipText = "Example: B.C.S. (State)";
			this.ColumnProvince.Width = 60;
			// 
			// ColumnCountry
			// 
			this.ColumnCountry.FillWeight = 50f;
			this.ColumnCountry.HeaderText = "Country";
			this.ColumnCountry.Name = "ColumnCountry";
			this.ColumnCountry.ToolTipText = "Example: Mexico";
			this.ColumnCountry.Width = 50;
			// 
			// ColumnScale
			// 
			this.ColumnScale.FillWeight = 40f;
			this.ColumnScale.HeaderText = "Scale";
			this.ColumnScale.Name = "ColumnScale";
			this.ColumnScale.ToolTipText = "Plot scale (0-21)";
			this.ColumnScale.Width = 40;
			// 
			// ColumnDisplay
			// 
			this.ColumnDisplay.FillWeight = 60f;
			this.ColumnDisplay.HeaderText = "Display";
			this.ColumnDisplay.MinimumWidth = 60;
			this.ColumnDisplay.Name = "ColumnDisplay";
			this.ColumnDisplay.ToolTipText = "Display minimum scale";
			this.ColumnDisplay.Width = 60;
			// 
			// ColumnLat
			// 
			this.ColumnLat.FillWeight = 60f;
			this.ColumnLat.HeaderText = "Latitude";
			this.ColumnLat.Name = "ColumnLat";
			this.ColumnLat.ReadOnly = true;
			this.ColumnLat.ToolTipText = "North/South (+/-) DD.dddddd";
			this.ColumnLat.Width = 60;
			// 
			// ColumnLon
			// 
			this.ColumnLon.FillWeight = 60f;
			this.ColumnLon.HeaderText = "Longitude";
			this.ColumnLon.Name = "ColumnLon";
			this.ColumnLon.ReadOnly = true;
			this.ColumnLon.ToolTipText = "West/East (-/+) DDD.dddddd";
			this.ColumnLon.Width = 60;
			// 
			// ColumnComment
			// 
			this.ColumnComment.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnComment.HeaderText = "Comment";
			this.ColumnComment.Name = "ColumnComment";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.menuAdd,
				this.menuDelete,
				this.deletetypeToolStripMenuItem,
				this.menuMarkLocation,
				this.menuGoToLocation,
				this.menuResetLocation,
				this.menuUnselectRow,
				this.menuSelectMarks});
			this.contextMenuStrip.Name = "contextMenuStrip1";
			this.contextMenuStrip.Size = new Size(158, 180);
			// 
			// menuAdd
			// 
			this.menuAdd.Name = "menuAdd";
			this.menuAdd.Size = new Size(157, 22);
			this.menuAdd.Text = "&Add";
			this.menuAdd.ToolTipText = "Add a new entry.";
			this.menuAdd.Click += new EventHandler(this.Button_Add);
			// 
			// menuDelete
			// 
			this.menuDelete.Name = "menuDelete";
			this.menuDelete.Size = new Size(157, 22);
			this.menuDelete.Text = "&Delete...";
			this.menuDelete.ToolTipText = "Delete the selected entry.";
			this.menuDelete.Click += new EventHandler(this.Button_Delete);
			// 
			// deletetypeToolStripMenuItem
			// 
			this.deletetypeToolStripMenuItem.Name = "deletetypeToolStripMenuItem";
			this.deletetypeToolStripMenuItem.Size = new Size(157, 22);
			this.deletetypeToolStripMenuItem.Text = "Delete &type...";
			this.deletetypeToolStripMenuItem.ToolTipText = "Delete all entries of \r\nthe selected type.";
			this.deletetypeToolStripMenuItem.Click += new EventHandler(this.Button_DeleteType);
			// 
			// menuMarkLocation
			// 
			this.menuMarkLocation.Name = "menuMarkLocation";
			this.menuMarkLocation.Size = new Size(157, 22);
			this.menuMarkLocation.Text = "&Mark location";
			this.menuMarkLocation.ToolTipText = "Mark the selected entry \r\nlocation in the plot.";
			this.menuMarkLocation.Click += new EventHandler(this.Button_Mark);
			// 
			// menuGoToLocation
			// 
			this.menuGoToLocation.Name = "menuGoToLocation";
			this.menuGoToLocation.Size = new Size(157, 22);
			this.menuGoToLocation.Text = "&Go to location";
			this.menuGoToLocation.ToolTipText = "Go to the selected \r\nenrty plot location.";
			this.menuGoToLocation.Click += new EventHandler(this.Button_GoTo);
			// 
			// menuResetLocation
			// 
			this.menuResetLocation.Name = "menuResetLocation";
			this.menuResetLocation.Size = new Size(157, 22);
			this.menuResetLocation.Text = "&Reset location...";
			this.menuResetLocation.ToolTipText = "Set the scale, lat, and lon\r\n to the current plot values.";
			this.menuResetLocation.Click += new EventHandler(this.Button_Reset);
			// 
			// menuUnselectRow
			// 
			this.menuUnselectRow.Name = "menuUnselectRow";
			this.menuUnselectRow.Size = new Size(157, 22);
			this.menuUnselectRow.Text = "&Unselect row";
			this.menuUnselectRow.ToolTipText = "Unselect \r\nthe row.";
			this.menuUnselectRow.Click += new EventHandler(this.Button_UnselectRows);
			// 
			// menuSelectMarks
			// 
			this.menuSelectMarks.Name = "menuSelectMarks";
			this.menuSelectMarks.Size = new Size(157, 22);
			this.menuSelectMarks.Text = "&Select marks";
			this.menuSelectMarks.ToolTipText = "Select plotted marks.";
			this.menuSelectMarks.Click += new EventHandler(this.Button_SelectMarks);
			// 
			// contextMenuAdd
			// 
			this.contextMenuAdd.Name = "contextMenuAdd";
			this.contextMenuAdd.Size = new Size(107, 22);
			this.contextMenuAdd.Text = "Add";
			this.contextMenuAdd.ToolTipText = "Add a new entry \r\nin the table.";
			this.contextMenuAdd.Click += new EventHandler(this.Button_Add);
			// 
			// contextMenuDelete
			// 
			this.contextMenuDelete.Name = "contextMenuDelete";
			this.contextMenuDelete.Size = new Size(107, 22);
			this.contextMenuDelete.Text = "Delete";
			this.contextMenuDelete.ToolTipText = "Delete the selected \r\nlocation from the table.";
			this.contextMenuDelete.Click += new EventHandler(this.Button_Delete);
			// 
			// contextMenuGoTo
			// 
			this.contextMenuGoTo.Name = "contextMenuGoTo";
			this.contextMenuGoTo.Size = new Size(107, 22);
			this.contextMenuGoTo.Text = "Go to";
			this.contextMenuGoTo.ToolTipText = "Go to / plot the \r\nselected location";
			this.contextMenuGoTo.Click += new EventHandler(this.Button_GoTo);
			// 
			// progressBar
			// 
			this.progressBar.Dock = DockStyle.Top;
			this.progressBar.Location = new Point(0, 25);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new Size(584, 10);
			this.progressBar.Style = ProgressBarStyle.Continuous;
			this.progressBar.TabIndex = 2;
			// 
			// labelBusy
			// 
			this.labelBusy.Anchor = AnchorStyles.Top;
			this.labelBusy.AutoSize = true;
			this.labelBusy.BackColor = Color.Yellow;
			this.labelBusy.BorderStyle = BorderStyle.FixedSingle;
			this.labelBusy.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Regular, GraphicsUnit.Point, (byte)0);
			this.labelBusy.Location = new Point(152, 54);
			this.labelBusy.Name = "labelBusy";
			this.labelBusy.Size = new Size(281, 52);
			this.labelBusy.TabIndex = 4;
			this.labelBusy.Text = "Busy extracting name data. \r\nPlease wait.";
			this.labelBusy.TextAlign = ContentAlignment.MiddleCenter;
			this.labelBusy.Visible = false;
			// 
			// labelMark
			// 
			this.labelMark.Anchor = AnchorStyles.Top;
			this.labelMark.AutoSize = true;
			this.labelMark.BackColor = Color.Yellow;
			this.labelMark.BorderStyle = BorderStyle.FixedSingle;
			this.labelMark.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.labelMark.Location = new Point(184, 80);
			this.labelMark.Name = "labelMark";
			this.labelMark.Size = new Size(216, 26);
			this.labelMark.TabIndex = 5;
			this.labelMark.Text = "Busy . . . Please wait. ";
			this.labelMark.Visible = false;
			// 
			// openCsvFileDialog
			// 
			this.openCsvFileDialog.DefaultExt = "txt";
			this.openCsvFileDialog.Filter = "File (*.txt)|*.txt|File (*.csv)|*.csv|All files(*.*)|*.*";
			this.openCsvFileDialog.Title = "Open a location list";
			// 
			// csvDGV
			// 
			this.csvDGV.AllowUserToAddRows = false;
			this.csvDGV.AllowUserToDeleteRows = false;
			this.csvDGV.AllowUserToResizeRows = false;
			this.csvDGV.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.csvDGV.Dock = DockStyle.Fill;
			this.csvDGV.Location = new Point(0, 35);
			this.csvDGV.MultiSelect = false;
			this.csvDGV.Name = "csvDGV";
			this.csvDGV.RowHeadersVisible = false;
			this.csvDGV.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.csvDGV.Size = new Size(584, 106);
			this.csvDGV.TabIndex = 6;
			this.csvDGV.Visible = false;
			this.csvDGV.SelectionChanged += new EventHandler(this.DataGridView_SelectionChanged);
			// 
			// labelNewRow
			// 
			this.labelNewRow.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.labelNewRow.BackColor = Color.Yellow;
			this.labelNewRow.BorderStyle = BorderStyle.FixedSingle;
			this.labelNewRow.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, (byte)0);
			this.labelNewRow.Location = new Point(0, 35);
			this.labelNewRow.Name = "labelNewRow";
			this.labelNewRow.Size = new Size(584, 26);
			this.labelNewRow.TabIndex = 8;
			this.labelNewRow.Text = "Enter the new location row's: Type, Name, . . ., Comment.";
			this.labelNewRow.Visible = false;
			// 
			// FormNamedLocations
			// 
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(584, 141);
			this.Controls.Add(this.labelNewRow);
			this.Controls.Add(this.labelMark);
			this.Controls.Add(this.buttonStop);
			this.Controls.Add(this.labelBusy);
			this.Controls.Add(this.csvDGV);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.toolStrip);
			this.Controls.Add(this.buttonClose);
			this.MaximizeBox = false;
			this.MinimumSize = new Size(600, 180);
			this.Name = "FormNamedLocations";
			this.ShowIcon = false;
			this.SizeGripStyle = SizeGripStyle.Hide;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = " Named Locations";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
			this.Load += new EventHandler(this.Form_Load);
			this.VisibleChanged += new EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new HelpEventHandler(this.Help_Requested);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			((ISupportInitialize)this.dataGridView).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			((ISupportInitialize)this.csvDGV).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
			}
		}
	}

/*
 * Shows a grid of chart entries (ENC, MCG, RNC or IMG) and lets the user open or close each chart
 * through the main form held in ClassForms.formMarinePlotter. SetTable parses text lines into
 * rows, and each row's Action cell holds the next operation for that chart. A double-click or
 * Apply sends rows to ProcessRow, which swaps the Action cell between "Open" and "Close" after
 * each successful open or close. Selecting a single row asks the main form to highlight that
 * chart's rectangle, and the SelectEnabled flag suppresses this while the grid is being refilled.
 * A user close only hides the form so it can be reused, and FormFinalClose is the way to really
 * close it; window bounds persist through the nested Settings class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{

	public class FormChooseChartAction : Form
	{
		/// <summary>
		/// User-scoped persisted window bounds, read by LoadFormSettings and written by
		/// SaveFormSettings; the default size equals the form's MinimumSize of 610 x 180.
		/// </summary>
		protected sealed class Settings :
			ClassSettings
		{
			//================================================================================
			[UserScopedSetting(), DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get
				{
					return (Point)this["FormLocation"];
				}
				set
				{
					this["FormLocation"] = value;
				}
			}

			//================================================================================
			[UserScopedSetting(), DefaultSettingValue("610, 180")]
			public Size FormSize
			{
				get
				{
					return (Size)this["FormSize"];
				}
				set
				{
					this["FormSize"] = value;
				}
			}
		}
		/// <summary>
		/// One settings instance per form, reloaded on every LoadFormSettings call so values saved
		/// elsewhere are picked up.
		/// </summary>
		protected Settings formSettings = new FormChooseChartAction.Settings();

		IContainer components;
		Button buttonClose;
		ToolTip toolTip;
		Process helpViewerProcess;
		DataGridView dataGridView;
		Button buttonApply;
		Button buttonClear;
		Button buttonToggle;
		DataGridViewTextBoxColumn ColumnType;
		DataGridViewTextBoxColumn ColumnAction;
		DataGridViewTextBoxColumn ColumnName;
		DataGridViewTextBoxColumn ColumnTitle;
		DataGridViewTextBoxColumn ColumnScale;
		DataGridViewTextBoxColumn ColumnArea;
		DataGridViewTextBoxColumn ColumnPath;

		//================================================================================
		public FormChooseChartAction()
		{
			// The designer values must be applied first; otherwise they would overwrite the stored
			// location and size applied by LoadFormSettings.
			InitializeComponent();

			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		//================================================================================
		public void FormSettingsUpgrade()
		{
			// Only the host instance upgrades and saves the stored settings, but every instance
			// reloads them afterwards.
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
		}

		//================================================================================
		public void SetTable(
			string chartType,
			List<string> list)
		{
			// While false, the SelectionChanged handler does not highlight any row's chart, so
			// clearing and adding rows here cannot select individual charts on the main form.
			SelectEnabled = false;

			dataGridView.Rows.Clear();

			if ((chartType != "ENC") &&
				(chartType != "MCG") &&
				(chartType != "RNC") &&
				(chartType != "IMG"))
			{
				// Re-enabled before the early return so the grid does not stay cut off from the
				// main form.
				SelectEnabled = true;

				string s = "FormChooseChartAction.SetTable: The chartType is undefined.";
				MessageBox.Show(this, s, "An unexpected error occurred");
				ClassErrors.Log("Error1957", s);
				return;
			}

			Text = string.Format("{0}: Choose Chart Action", chartType);

			try
			{
				//================================================================================
				foreach (var s2 in list)
				{
					string type = "";
					string action = "";
					string name = "";
					string title = "";
					string scale = "";
					string area = "";
					string path = "";

					// Tests run in this order, so a line containing both "ENC" and "RNC" becomes
					// an ENC row; lines that name no known type or no known action are skipped.
					if (s2.Contains("ENC"))
					{
						type = "ENC";
					}
					else if (s2.Contains("MCG"))
					{
						type = "MCG";
					}
					else if (s2.Contains("RNC"))
					{
						type = "RNC";
					}
					else if (s2.Contains("IMG"))
					{
						type = "IMG";
					}
					else
					{
						continue;

					}

					if (s2.Contains("Selected"))
					{
						action = "Selected";
					}
					else if (s2.Contains("Open"))
					{
						action = "Open";
					}
					else if (s2.Contains("Close"))
					{
						action = "Close";
					}
					else
					{
						continue;

					}

					// Line breaks become field separators, so a field that wraps onto the next
					// line splits into another column.
					var s3 = s2.Replace("\r\n", "|");
					// A row is added only for lines that contain a colon; the fields come after
					// the first colon.
					int n = s2.IndexOf(':');
					if (n >= 0)
					{
						//================================================================================
						//ENC Select/Open/Close:     |ENC_ROOT/AMERICA_NORTH_WEST_COAST/US5WA50M/US5WA50M.000|Unknown        |Harbor         |10000      |1023 x 1280   |

						s3 = s3.Substring(n + 1).Trim();

						// Fields are split on '|' in the order name, title, scale, area, path,
						// with the path taking everything after the fourth separator; for example
						// "A | B | 5000 | C | D" gives name A, title B, scale 5000, area C, path
						// D. Fields past the last separator that is present stay empty.
						if ((n = s3.IndexOf('|')) >= 0)
						{
							name = s3.Substring(0, n).Trim();
							s3 = s3.Substring(n + 1).Trim();

							if ((n = s3.IndexOf('|')) >= 0)
							{
								title = s3.Substring(0, n).Trim();
								s3 = s3.Substring(n + 1).Trim();

								if ((n = s3.IndexOf('|')) >= 0)
								{
									scale = s3.Substring(0, n).Trim();
									s3 = s3.Substring(n + 1).Trim();

									if ((n = s3.IndexOf('|')) >= 0)
									{
										area = s3.Substring(0, n).Trim();
										path = s3.Substring(n + 1).Trim();
									}
								}
							}
						}

						// Rows.Add returns the new row's index, which is used to color that row's
						// Action cell.
						n = dataGridView.Rows.Add(
							new object[7] {
								type,
								action,
								name,
								title,
								scale,
								area,
								path
							});
						var row = dataGridView.Rows[n];

						// The Action cell color codes the pending operation: magenta for Selected,
						// yellow for Open, light green for Close.
						if (action == "Selected")
						{
							row.Cells["ColumnAction"].Style.BackColor = Color.Magenta;
						}
						else if (action == "Open")
						{
							row.Cells["ColumnAction"].Style.BackColor = Color.Yellow;
						}
						else if (action == "Close")
						{
							row.Cells["ColumnAction"].Style.BackColor = Color.LightGreen;
						}
						else
						{
							row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
						}
					}
				}
			}
			catch (Exception e1)
			{
				// Rows added before the exception stay in the grid.
				MessageBox.Show(this,
					string.Format(
						"FormChooseChartAction.SetTable\r\n{0}" ,
						e1.Message),
					"An un-expected error occurrred");
			}
			// Clearing after the refill leaves no row selected when SelectEnabled turns back on.
			dataGridView.ClearSelection();
			SelectEnabled = true;
		}

		//================================================================================
		void DataGridView_CellDoubleClick(object sender,
			DataGridViewCellEventArgs e)
		{
			// Header clicks report index -1 and must not reach Rows[].
			if ((e.RowIndex < 0) ||
				(e.ColumnIndex < 0))
			{
				return;
			}
			var row = dataGridView.Rows[e.RowIndex];
			ProcessRow(row, ref bTerminate);
			// ProcessRow leaves the wait display up after a successful open, so it is dismissed
			// here once the row is done.
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			dataGridView.ClearSelection();
		}

		//================================================================================
		void DataGridView_SelectChanged(object sender, 
			EventArgs e)
		{
			// Only a single-row selection highlights a chart; while SelectEnabled is false, or
			// when zero or several rows are selected, the main form is passed ChartType.Unknown
			// with an empty path.
			if ((SelectEnabled) && (dataGridView.SelectedRows.Count == 1))
			{
				foreach (DataGridViewRow row in dataGridView.SelectedRows)
				{
					var path = (string)row.Cells["ColumnPath"].Value;
					switch ((string)row.Cells["ColumnType"].Value)
					{
						case "ENC":
							ClassForms.formMarinePlotter.SelectMasterChartRectangle(ChartType.ENC, path);
							return;

						case "MCG":
							ClassForms.formMarinePlotter.SelectMasterChartRectangle(ChartType.MCG, path);
							return;

						case "RNC":
							ClassForms.formMarinePlotter.SelectMasterChartRectangle(ChartType.RNC, path);
							return;

						case "IMG":
							ClassForms.formMarinePlotter.SelectMasterChartRectangle(ChartType.IMG, path);
							return;
					}
					// A type outside the four cases leaves the loop without asking the main form
					// to highlight anything.
					break;
				}
			}
			else
			{
				ClassForms.formMarinePlotter.SelectMasterChartRectangle(ChartType.Unknown, "");
			}
		}

		//============================================================================
		void ProcessRow(DataGridViewRow row,
			ref bool bTerminate)
		{
			try
			{
				var type = (string)row.Cells["ColumnType"].Value;
				var action = (string)row.Cells["ColumnAction"].Value;
				var name = (string)row.Cells["ColumnName"].Value;
				var path = (string)row.Cells["ColumnPath"].Value;

				// Clears any earlier "error" marker so it only reflects the latest attempt.
				row.Cells["ColumnAction"].ErrorText = "";

				// Any action without "Open" takes the close branch, so a row marked "Selected" is
				// treated like "Close".
				var openFlag = (action.Contains("Open"));
				switch (type)
				{
					//================================================================================
					case "ENC":
						if (openFlag)
						{
							// A missing file is reported and the row is left unchanged, so the
							// user can retry after fixing the path.
							if (!File.Exists(path))
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								MessageBox.Show(this,
									"Could not find the ENC chart:\r\n" + path,
									"Could not open the ENC chart");
								return;
							}
							// A successful open turns the row into a pending Close (green), so the
							// next double-click closes the chart again.
							if (ClassForms.formMarinePlotter.FileOpenENC(path, "Loading ENC " + name))
							{
								ClassForms.formMarinePlotter.ShouldRedraw();

								row.Cells["ColumnAction"].Style.BackColor = Color.LightGreen;
								row.Cells["ColumnAction"].Value = "Close";
							}
							else
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								row.Cells["ColumnAction"].ErrorText = "error";
								row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;

								MessageBox.Show(this,
									path,
									"Could not open the ENC chart");
							}
						}
						else
						{
							// When the chart is not loaded, FileClose is skipped and the row is
							// still reset to "Open". After a close, IsLoaded is checked again to
							// detect that it failed; the row then gets an error marker and keeps
							// its old action.
							if (ClassENC.IsLoaded(path))
							{
								ClassForms.formMarinePlotter.FileClose(path, true);
								if (ClassENC.IsLoaded(path))
								{
									ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
									row.Cells["ColumnAction"].ErrorText = "error";
									row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
									return;
								}
							}
							ClassForms.formMarinePlotter.ShouldRedraw();

							row.Cells["ColumnAction"].Style.BackColor = Color.Yellow;
							row.Cells["ColumnAction"].Value = "Open";
						}
						break;

					//================================================================================
					case "MCG":
						if (openFlag)
						{
							if (!File.Exists(path))
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								MessageBox.Show(this,
									"Could not find the MCG chart:\r\n" + path,
									"Could not open the MCG chart");
								return;
							}
							// MCG and RNC show the wait message here before opening, while ENC
							// passes its message into FileOpenENC instead.
							ClassForms.formMarinePlotter.ShowWait(true, "Loading MCG " + name, false, false);
							if (ClassForms.formMarinePlotter.FileOpenMCG(path))
							{
								ClassForms.formMarinePlotter.ShouldRedraw();

								row.Cells["ColumnAction"].Style.BackColor = Color.LightGreen;
								row.Cells["ColumnAction"].Value = "Close";
							}
							else
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								row.Cells["ColumnAction"].ErrorText = "error";
								row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
								MessageBox.Show(this,
									path,
									"Could not open the MCG chart");
							}
						}
						else
						{
							if (ClassMCG.IsLoaded(path))
							{
								ClassForms.formMarinePlotter.FileClose(path, true);
								if (ClassMCG.IsLoaded(path))
								{
									ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
									row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
									row.Cells["ColumnAction"].ErrorText = "error";
									return;
								}
							}
							ClassForms.formMarinePlotter.ShouldRedraw();

							row.Cells["ColumnAction"].Style.BackColor = Color.Yellow;
							row.Cells["ColumnAction"].Value = "Open";
						}
						break;

					//================================================================================
					case "RNC":
						if (openFlag)
						{
							if (!File.Exists(path))
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								MessageBox.Show(this,
									"Could not find the RNC chart:\r\n" + path,
									"Could not open the RNC chart");
								return;
							}
							ClassForms.formMarinePlotter.ShowWait(true, "RNC open " + name, true, true);
							// The shared bTerminate flag is passed by reference to the RNC loader.
							if (ClassForms.formMarinePlotter.FileOpenRNC(path, ref bTerminate))
							{
								ClassForms.formMarinePlotter.ShouldRedraw();
								row.Cells["ColumnAction"].Style.BackColor = Color.LightGreen;
								row.Cells["ColumnAction"].Value = "Close";
							}
							else
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								row.Cells["ColumnAction"].ErrorText = "error";
								row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
								MessageBox.Show(this,
									path,
									"Could not open the RNC chart");
							}
						}
						else
						{
							if (ClassRNC.IsLoaded(path))
							{
								ClassForms.formMarinePlotter.FileClose(path, true);
								if (ClassRNC.IsLoaded(path))
								{
									ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
									row.Cells["ColumnAction"].ErrorText = "error";
									row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
									return;
								}
							}
							ClassForms.formMarinePlotter.ShouldRedraw();
							row.Cells["ColumnAction"].Style.BackColor = Color.Yellow;
							row.Cells["ColumnAction"].Value = "Open";
						}
						break;

					//================================================================================
					case "IMG":
						if (openFlag)
						{
							if (!File.Exists(path))
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								MessageBox.Show(this,
									"Could not find the IMG chart:\r\n" + path,
									"Could not open the IMG chart");
								return;
							}
							if (ClassForms.formMarinePlotter.FileOpenIMG(path, false))
							{
								ClassForms.formMarinePlotter.ShouldRedraw();
								row.Cells["ColumnAction"].Style.BackColor = Color.LightGreen;
								row.Cells["ColumnAction"].Value = "Close";
							}
							else
							{
								ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
								row.Cells["ColumnAction"].ErrorText = "error";
								row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
								MessageBox.Show(this,
									path,
									"Could not open the IMG chart");
							}
						}
						else
						{
							if (ClassIMG.IsLoaded(path))
							{
								ClassForms.formMarinePlotter.FileClose(path, true);
								if (ClassIMG.IsLoaded(path))
								{
									ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
									row.Cells["ColumnAction"].ErrorText = "error";
									row.Cells["ColumnAction"].Style.BackColor = SystemColors.Control;
									return;
								}
							}
							ClassForms.formMarinePlotter.ShouldRedraw();

							row.Cells["ColumnAction"].Style.BackColor = Color.Yellow;
							row.Cells["ColumnAction"].Value = "Open";
						}
						break;
				}
			}
			catch (Exception e2)
			{
				// Failures are only logged here, with no message box, so Apply moves on to the
				// next row.
				ClassErrors.Write("Error2098", "FormChooseChartAction",
					string.Format(".ProcessRow: {0}\r\n{1}", e2.Message, e2.StackTrace));
			}
		}

		//================================================================================
		bool SelectEnabled { get; set; }

		//================================================================================
		void Button_Apply(object sender, EventArgs e)
		{
			// Apply works only on the selected rows, not on the whole grid.
			if (dataGridView.SelectedRows.Count == 0)
			{
				MessageBox.Show(this, "Please select the chart entries and try again.",
					"Could not apply the actions");
				return;
			}

			// The form is disabled while rows are processed so the grid cannot be changed mid-run.
			Enabled = false;

			// Rows are grouped by their numeric scale. A row whose scale is empty or not an
			// unsigned integer makes Convert throw; it is logged and left out of the run.
			var colMap = new SortedDictionary<uint, List<DataGridViewRow>>();
			foreach (DataGridViewRow row2 in dataGridView.SelectedRows)
			{
				var scale = (string)row2.Cells["ColumnScale"].Value;
				try
				{
					var scale2 = Convert.ToUInt32(scale);
					List<DataGridViewRow> list2;
					if (colMap.ContainsKey(scale2))
					{
						list2 = colMap[scale2];
					}
					else
					{
						colMap.Add(scale2, list2 = new List<DataGridViewRow>());
					}
					list2.Add(row2);
				}
				catch (Exception e2)
				{
					ClassErrors.Write("Error1958", "FormChooseChartAction",
						string.Format("Button_Apply: scale='{0}' {1}", scale, e2.Message));
				}
			}

			var list = new List<uint>();
			foreach (var scale2 in colMap.Keys)
			{
				list.Add(scale2);
			}
			// SortedDictionary keys ascend, so the reversed list runs the largest scale number
			// first. For example, scales 10000, 50000, 10000 process the 50000 row, then both
			// 10000 rows in selection order.
			list.Reverse();
			foreach (var scale3 in list)
			{
				foreach (DataGridViewRow row3 in colMap[scale3])
				{
					ProcessRow(row3, ref bTerminate);
				}
			}

			Enabled = true;
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			dataGridView.ClearSelection();
		}

		//================================================================================
		void Button_Toggle(object sender, EventArgs e)
		{
			// In full-row selection mode, selecting one cell selects its whole row, so this
			// selects every row without clearing any.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				row.Cells["ColumnType"].Selected = true;
			}
		}

		//================================================================================
		void Button_Clear(object sender, EventArgs e)
		{	
			dataGridView.ClearSelection();
			// Passing null to FillChartRectangle goes together with clearing the grid selection.
			ClassForms.formMarinePlotter.FillChartRectangle(null);
		}

		//================================================================================
		void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		//================================================================================
		void LoadFormSettings()
		{
			formSettings.Reload();
			var size = formSettings.FormSize;
			// The size is passed by reference so the returned location and the size that may be
			// adjusted are applied as a pair.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
			Size = size;
		}

		//================================================================================
		void SaveFormSettings()
		{
			// Client instances never write settings; only the host persists the window bounds.
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}
			// Restoring the normal state first means the saved Location and Size are the normal
			// window bounds.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}

		//================================================================================
		void Form_Load(object sender, EventArgs e)
		{
		}

		//================================================================================
		void Form_Close(object sender, EventArgs e)
		{
			// The Close button goes through Form_Closing, so for the user it only hides the form.
			Close();
		}

		//================================================================================
		void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			SaveFormSettings();
			// Let the close go through when FormFinalClose started it or when the system or owner
			// is closing; a user close is cancelled and the form is hidden so this instance can be
			// shown again.
			if (bFinalClose || (e.CloseReason != CloseReason.UserClosing))
			{
				return;
			}
			e.Cancel = true;
			Hide();
			if (Owner != null)
			{
				// Gives focus back to the owner, since the hidden tool window cannot keep it.
				Owner.Activate();
			}
		}

		//================================================================================
		void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				// Each time the form is shown it starts with no row selected, so no chart is
				// highlighted until the user picks one.
				dataGridView.ClearSelection();
			}
		}

		//================================================================================
		public void FormFinalClose()
		{
			// Setting the flag first lets Form_Closing allow the real close instead of hiding the
			// form.
			bFinalClose = true;
			SaveFormSettings();
			Close();
		}

		//================================================================================
		bool bTerminate = false;
		/// <summary>
		/// Set only by FormFinalClose; it separates a final close from a user close, which only
		/// hides the form.
		/// </summary>
		bool bFinalClose = false;

		//================================================================================
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container, which owns the tooltip.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		//================================================================================
		void InitializeComponent()
		{
			components = new Container();
			buttonClose = new Button();
			toolTip = new ToolTip(components);
			buttonApply = new Button();
			buttonClear = new Button();
			buttonToggle = new Button();
			helpViewerProcess = new Process();
			dataGridView = new DataGridView();
			ColumnType = new DataGridViewTextBoxColumn();
			ColumnAction = new DataGridViewTextBoxColumn();
			ColumnName = new DataGridViewTextBoxColumn();
			ColumnTitle = new DataGridViewTextBoxColumn();
			ColumnScale = new DataGridViewTextBoxColumn();
			ColumnArea = new DataGridViewTextBoxColumn();
			ColumnPath = new DataGridViewTextBoxColumn();
			((ISupportInitialize)dataGridView).BeginInit();
			SuspendLayout();

			// buttonClose
			buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonClose.DialogResult = DialogResult.Cancel;
			buttonClose.Location = new Point(540, 4);
			buttonClose.Name = "buttonClose";
			buttonClose.Size = new Size(51, 23);
			buttonClose.TabIndex = 0;
			buttonClose.Text = "Close";
			toolTip.SetToolTip(buttonClose, "Close the form");
			buttonClose.UseVisualStyleBackColor = true;
			buttonClose.Click += Form_Close;

			// buttonApply
			buttonApply.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonApply.Location = new Point(540, 33);
			buttonApply.Name = "buttonApply";
			buttonApply.Size = new Size(51, 23);
			buttonApply.TabIndex = 2;
			buttonApply.Text = "&Apply";
			toolTip.SetToolTip(buttonApply, "Close the form");
			buttonApply.UseVisualStyleBackColor = true;
			buttonApply.Click += Button_Apply;

			// buttonClear
			buttonClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonClear.Location = new Point(540, 110);
			buttonClear.Name = "buttonClear";
			buttonClear.Size = new Size(51, 23);
			buttonClear.TabIndex = 4;
			buttonClear.Text = "&Clear";
			toolTip.SetToolTip(buttonClear, "Clear the selections.");
			buttonClear.UseVisualStyleBackColor = true;
			buttonClear.Click += Button_Clear;

			// buttonToggle
			buttonToggle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonToggle.Location = new Point(540, 81);
			buttonToggle.Name = "buttonToggle";
			buttonToggle.Size = new Size(51, 23);
			buttonToggle.TabIndex = 3;
			buttonToggle.Text = "&Toggle";
			toolTip.SetToolTip(buttonToggle, "Select all charts.");
			buttonToggle.UseVisualStyleBackColor = true;
			buttonToggle.Click += Button_Toggle;

			// helpViewerProcess
			helpViewerProcess.StartInfo.Domain = "";
			helpViewerProcess.StartInfo.LoadUserProfile = false;
			helpViewerProcess.StartInfo.Password = null;
			helpViewerProcess.StartInfo.StandardErrorEncoding = null;
			helpViewerProcess.StartInfo.StandardOutputEncoding = null;
			helpViewerProcess.StartInfo.UserName = "";
			helpViewerProcess.SynchronizingObject = this;

			// dataGridView
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView.Columns.AddRange(new DataGridViewColumn[] {
				ColumnType,
				ColumnAction,
				ColumnName,
				ColumnTitle,
				ColumnScale,
				ColumnArea,
				ColumnPath
			});
			dataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
			dataGridView.Location = new Point(3, 5);
			dataGridView.Name = "dataGridView";
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.Size = new Size(531, 131);
			dataGridView.TabIndex = 1;
			dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
			dataGridView.SelectionChanged += DataGridView_SelectChanged;

			// ColumnType
			ColumnType.FillWeight = 40F;
			ColumnType.HeaderText = "Type";
			ColumnType.MinimumWidth = 40;
			ColumnType.Name = "ColumnType";
			ColumnType.ReadOnly = true;
			ColumnType.ToolTipText = "ENC, MCG, RNC, or IMG";
			ColumnType.Width = 40;

			// ColumnAction
			ColumnAction.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			ColumnAction.FillWeight = 50F;
			ColumnAction.HeaderText = "Action";
			ColumnAction.MinimumWidth = 50;
			ColumnAction.Name = "ColumnAction";
			ColumnAction.ReadOnly = true;
			ColumnAction.ToolTipText = "Open or Close";
			ColumnAction.Width = 50;

			// ColumnName
			ColumnName.HeaderText = "Name";
			ColumnName.MinimumWidth = 100;
			ColumnName.Name = "ColumnName";
			ColumnName.ReadOnly = true;
			ColumnName.ToolTipText = "Chart name";

			// ColumnTitle
			ColumnTitle.HeaderText = "Title";
			ColumnTitle.Name = "ColumnTitle";
			ColumnTitle.ReadOnly = true;
			ColumnTitle.ToolTipText = "Chart title or description";

			// ColumnScale
			ColumnScale.HeaderText = "Scale";
			ColumnScale.Name = "ColumnScale";
			ColumnScale.ReadOnly = true;

			// ColumnArea
			ColumnArea.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			ColumnArea.HeaderText = "Area";
			ColumnArea.Name = "ColumnArea";
			ColumnArea.ReadOnly = true;
			ColumnArea.ToolTipText = "Width * Height";

			// ColumnPath
			ColumnPath.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ColumnPath.FillWeight = 1000F;
			ColumnPath.HeaderText = "Path";
			ColumnPath.Name = "ColumnPath";
			ColumnPath.ReadOnly = true;
			ColumnPath.ToolTipText = "The chart file path";

			// FormChooseChartAction
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonClose;
			ClientSize = new Size(594, 141);
			Controls.Add(buttonToggle);
			Controls.Add(buttonClear);
			Controls.Add(buttonApply);
			Controls.Add(dataGridView);
			Controls.Add(buttonClose);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(610, 180);
			Name = "FormChooseChartAction";
			Padding = new Padding(2);
			ShowIcon = false;
			ShowInTaskbar = false;
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.Manual;
			Text = "Choose Chart Action";
			toolTip.SetToolTip(this, "Press F1 for Help");
			FormClosing += Form_Closing;
			Load += Form_Load;
			VisibleChanged += Form_VisibleChanged;
			HelpRequested += Help_Requested;
			((ISupportInitialize)dataGridView).EndInit();
			ResumeLayout(false);
		}
	}
}

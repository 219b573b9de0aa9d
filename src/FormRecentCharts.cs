/*
 * Keeps a grid of recently used chart files that are not currently open, from which the user can
 * tick rows and open them. Other parts of the program call AddItem, ShowItem, Remove and Enable
 * from any thread, and each one re-posts itself to the UI thread before it touches the grid.
 * LoadRecentCharts and SaveRecentCharts move the list to and from an XML fragment in the data
 * folder. Each time the form becomes visible, UpdateTable hides rows whose files are already
 * loaded and fills in catalogue titles. Opening goes through VerifyOpen, which hands the paths to
 * the main form and then hides this form, because Form_Closing turns every close into a hide.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace MarinePlotter
{
	public class FormRecentCharts : Form
	{
		/// <summary>
		/// Holds the user-scoped form location and size. LoadFormSettings reads them and
		/// SaveFormSettings writes them back.
		/// </summary>
		protected Settings formSettings = new Settings();

		/// <summary>
		/// Remembers the last state set by Button_Toggle. It starts false, so the first click ticks
		/// every row.
		/// </summary>
		private bool mark;

		public FormRecentCharts()
		{
			InitializeComponent();
			// Form_Closing activates this owner after hiding the form.
			this.Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		/// <summary>
		/// Runs the settings upgrade and save only in the host instance, then reloads the settings
		/// in every instance so that clients also pick up the stored location and size.
		/// </summary>
		public void FormSettingsUpgrade()
		{
			// Only the host should do the upgrade
			if (ClassForms.formMarinePlotter.ThisIsHost() == true)
			{
				this.formSettings.Upgrade();
				this.formSettings.Save();
			}
			LoadFormSettings();
		}

		#region Thread safe controls
		private delegate void AddEntryDelegate(string type, string name, string description, string pathname);
		private delegate void AddItemDelegate(string type, string name, string description, string pathname);
		/// <summary>
		/// Records a chart in the list, or refreshes the title of an existing row with the same
		/// type and name. For example, "1234.000" is stored as "1234". The call is ignored while
		/// all charts are busy or while tiles are being created. BeginInvoke makes the cross-thread
		/// call return at once, before the row is added.
		/// </summary>
		public void AddItem(string type, string name, string description, string pathname)
		{
			if (ClassForms.formMarinePlotter.TestAllChartsBusy()) return;

			if (ClassForms.formMarinePlotter.bNciCreateTiles) return;

			if (dataGridView.InvokeRequired)
			{
				AddItemDelegate d = new AddItemDelegate(AddItem);
				try
				{
					this.BeginInvoke(d, new object[] { type, name, description, pathname });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1979", "FormRecentCharts", String.Format(".AddItem: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			if (this.IsDisposed == true) return;

			// Entries whose file no longer exists on disk are never added.
			if (System.IO.File.Exists(pathname) == false) return;

			// Remove any extension
			int i = name.LastIndexOf('.');
			if (i > -1) name = name.Substring(0, i);

			name = name.ToUpper();

			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// Verify same type
				if (type != (string)row.Cells["ColumnType"].Value) continue;

				// Verify same chart (name)
				if (name != (string)row.Cells["ColumnChart"].Value) continue;

				// Update the description?

				if (string.IsNullOrWhiteSpace(description) == true) description = "<no catalogue data>";

				// A matching row only has its title refreshed. It is not moved to the top.
				if (description != (string)row.Cells["ColumnTitle"].Value) row.Cells["ColumnTitle"].Value = description;

				return;
			}// next row

			if (string.IsNullOrWhiteSpace(description) == true) description = "<no catalogue data>";

			// A new entry is inserted at index 0, so the grid stays ordered newest first.
			AddEntry(type, name, description, pathname);
		}

		private delegate void RemoveEntryDelegate(DataGridViewRow row);
		private delegate void ShowItemDelegate(string type, string name, bool show);
		/// <summary>
		/// Sets the visibility of the first row whose type and upper-cased name match. Unlike
		/// AddItem and Remove, it uses the blocking Invoke, so a cross-thread caller waits until
		/// the row has been updated.
		/// </summary>
		public void ShowItem(string type, string name, bool show)
		{
			if (ClassForms.formMarinePlotter.TestAllChartsBusy()) return;

			if (ClassForms.formMarinePlotter.bNciCreateTiles) return;

			if (dataGridView.InvokeRequired)
			{
				ShowItemDelegate d = new ShowItemDelegate(ShowItem);
				try
				{
					this.Invoke(d, new object[] { type, name, show });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1980", "FormRecentCharts", String.Format(".ShowItem: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			// Remove any extension
			int i = name.LastIndexOf('.');
			if (i > -1) name = name.Substring(0, i);

			name = name.ToUpper();

			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// Verify same type
				if (type != (string)row.Cells["ColumnType"].Value) continue;

				// Same chart?
				if (name != ((string)row.Cells["ColumnChart"].Value).ToUpper()) continue;

				// A hidden row is skipped by Button_OpenCharts, but it stays in the grid and is
				// still saved.
				row.Visible = show;

				// This may be called more than once!
				return;
			}// next row
		}

		private delegate void RemoveDelegate(string type, string name);
		/// <summary>
		/// Removes the first row of the given type whose chart name or full path equals the given
		/// name exactly; the comparison is case-sensitive and does not strip extensions. The loop
		/// stops right after the removal, so the collection is not enumerated again after it has
		/// changed.
		/// </summary>
		public void Remove(string type, string name)
		{
			if (string.IsNullOrWhiteSpace(name) == true) return;

			if (dataGridView.InvokeRequired)
			{
				RemoveDelegate d = new RemoveDelegate(Remove);
				try
				{
					this.BeginInvoke(d, new object[] { type, name });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1981", "FormRecentCharts", String.Format(".Remove: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			// This may be called more than once!
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// Verify same type
				if (type != (string)row.Cells["ColumnType"].Value) continue;

				// Search an internal name
				if (name == (string)row.Cells["ColumnChart"].Value)
				{
					RemoveEntry(row);
					break;
				}

				// Search a path name
				if (name == (string)row.Cells["ColumnPath"].Value)
				{
					RemoveEntry(row);

					break;
				}
			}// next row
		}

		private delegate void EnableDelegate(bool value);
		/// <summary>
		/// Enables or disables the whole form from any thread.
		/// </summary>
		public void Enable(bool value)
		{
			if (this.InvokeRequired == true)
			{
				EnableDelegate d = new EnableDelegate(Enable);
				try
				{
					this.BeginInvoke(d, new object[] { value });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1982", "FormRecentCharts", String.Format(".Enable: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			this.Enabled = value;
		}
		#endregion

		#region Hosted operations

		private delegate void LoadRecentChartsDelegate();
		/// <summary>
		/// Rebuilds the grid from "Recent files.xml" in the data folder. The file is a sequence of
		/// File elements whose attributes n, d and p give the chart name, the description and the
		/// path. If there is no data folder or no file, the grid is left empty.
		/// </summary>
		public void LoadRecentCharts()
		{
			if (dataGridView.InvokeRequired)
			{
				LoadRecentChartsDelegate d = new LoadRecentChartsDelegate(LoadRecentCharts);
				try
				{
					this.BeginInvoke(d);
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1983", "FormRecentCharts", String.Format(".LoadRecentCharts: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			// Clear the grid first
			dataGridView.Rows.Clear();

			string folderpathname = ClassRegistry.GetMarinePlotterDataFolder();
			if (string.IsNullOrWhiteSpace(folderpathname) == true) return;

			string pathname = folderpathname + "\\" + "Recent files.xml";
			if (File.Exists(pathname) == false) return;

			XmlReaderSettings settings = new XmlReaderSettings();
			// Fragment conformance lets the file hold several top-level File elements without a
			// single root, matching the form in which SaveRecentCharts writes them.
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;

			XmlReader reader = null;

			try
			{
				reader = XmlReader.Create(pathname, settings);
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Could not load the recently used chart list");
				return;
			}

			try
			{
				while (reader.Read() == true)
				{
					// The type is reset for each element, so an element without a p attribute gets
					// an empty type.
					string type = "";

					if (reader.IsStartElement() == false) continue;

					if (reader.Name != "File") continue;

					if (reader.HasAttributes == false) continue;

					string chart = "";
					string desc = "";
					string path = "";

					while (reader.MoveToNextAttribute() == true)
					{
						if (reader.Name == "n")
						{
							// Chart name e.g. "1234"
							chart = reader.Value;
						}
						else if (reader.Name == "d")
						{
							// Chart description
							desc = reader.Value;
						}
						else if (reader.Name == "p")
						{
							path = reader.Value;

							string pl = path.ToLower();
							// The type is taken from the first extension in this chain that
							// appears anywhere in the lower-cased path. For example, a path ending
							// in ".kap" gives "RNC", and one ending in ".tif" gives "IMG".
							if (pl.Contains(".000") == true) type = "ENC";
							else if (pl.Contains(".mcg") == true) type = "MCG";
							else if (pl.Contains(".kap") == true) type = "RNC";
							else if (pl.Contains(".hdr") == true) type = "IMG";
							else if (pl.Contains(".bmp") == true) type = "IMG";
							else if (pl.Contains(".gif") == true) type = "IMG";
							else if (pl.Contains(".jpeg") == true) type = "IMG";
							else if (pl.Contains(".jpg") == true) type = "IMG";
							else if (pl.Contains(".png") == true) type = "IMG";
							else if (pl.Contains(".tiff") == true) type = "IMG";
							else if (pl.Contains(".tif") == true) type = "IMG";
							else type = "?";
						}
					}

					// Remove any extension
					int i = chart.LastIndexOf('.');
					if (i > -1) chart = chart.Substring(0, i);

					// Moves the reader back from the attributes to the element, so that the next
					// Read continues with the following node.
					reader.MoveToElement();
					// Rows are added only if they have a name and their file still exists, so
					// entries for deleted files drop out of the list the next time it is saved.
					if (string.IsNullOrWhiteSpace(chart) == false && File.Exists(path) == true)
					{
						foreach (DataGridViewRow row in dataGridView.Rows)
						{
							if (chart == (string)row.Cells["ColumnChart"].Value)
							{
								// When a chart name already exists in the grid, the reader is
								// closed and loading stops completely; later entries in the file
								// are not read.
								reader.Close();
								return;
							}
						}

						try
						{
							// The values follow the column order X, Type, Chart, Title, Path, and
							// the tick box starts cleared.
							dataGridView.Rows.Add(new object[] { false, type, chart, desc, path });
						}
						catch (Exception ex)
						{
							ClassErrors.Write("Error1984", "FormRecentCharts", String.Format(".LoadRecentCharts ... at '{0}': '{1};  {2}", chart, desc, ex.Message));
							return;
						}
					}
				}// end while
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, pathname + "\r\n\r\n" + ex, "Could not load the recently used chart list");
			}

			reader.Close();
		}

		private delegate void SaveRecentChartsDelegate();
		/// <summary>
		/// Overwrites "Recent files.xml" with the rows in grid order, whether they are visible or
		/// hidden.
		/// </summary>
		public void SaveRecentCharts()
		{
			if (dataGridView.InvokeRequired)
			{
				SaveRecentChartsDelegate d = new SaveRecentChartsDelegate(SaveRecentCharts);
				try
				{
					this.BeginInvoke(d);
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1985", "FormRecentCharts", String.Format(".SaveRecentCharts: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			string folderpathname = ClassRegistry.GetMarinePlotterDataFolder();
			if (string.IsNullOrWhiteSpace(folderpathname) == true) return;

			string pathname = folderpathname + "\\" + "Recent files.xml";

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IndentChars = "  "; // For debugging
			settings.Indent = true;  // For debugging.

			int count = 0;

			try
			{
				using (XmlWriter writer = XmlWriter.Create(pathname, settings))
				{
					foreach (DataGridViewRow row in dataGridView.Rows)
					{
						string chart = (string)row.Cells["ColumnChart"].Value;
						string desc = (string)row.Cells["ColumnTitle"].Value;
						string path = (string)row.Cells["ColumnPath"].Value;

						writer.WriteStartElement("File");
						writer.WriteAttributeString("n", chart);
						writer.WriteAttributeString("d", desc);
						writer.WriteAttributeString("p", path);
						writer.WriteEndElement();

						// The count is checked after each write, so at most nine rows are saved.
						// Because new entries are inserted at the top, these are the nine most
						// recent.
						if (++count > 8) break;
					}// next row
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(this, ex.Message, "Could not write the recently used charts lists");
			}
		}
		#endregion

		#region DataGridView event handlers

		/// <summary>
		/// Opens the double-clicked chart at once, without asking for confirmation, unless its file
		/// is missing or ClassENC reports that it is already loaded.
		/// </summary>
		private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0) return;

			DataGridViewRow row = dataGridView.Rows[e.RowIndex];
			if (row.IsNewRow == true) return;

			List<string> paths = new List<string>();

			string path = (string)row.Cells["ColumnPath"].Value;
			if (File.Exists(path) == false)
			{
				MessageBox.Show(this, "Could not find the file: " + "\r\n\r\n" + path, "Could not open the file");
				return;
			}

			if (ClassENC.IsLoaded(path) == true)
			{
				string chart = (string)row.Cells["ColumnChart"].Value;
				MessageBox.Show(this, chart, "The follow chart is already opened");
				return;
			}

			paths.Add(path);
			// Ticks the row before opening, so its tick box shows which chart was opened.
			row.Cells["ColumnX"].Value = true;
			VerifyOpen(paths);
		}

		#endregion

		/// <summary>
		/// Inserts one row at the top of the grid. It is reached from AddItem, which has already
		/// checked for a duplicate.
		/// </summary>
		private void AddEntry(string type, string name, string description, string pathname)
		{
			if (dataGridView.InvokeRequired)
			{
				AddEntryDelegate d = new AddEntryDelegate(AddEntry);
				try
				{
					this.BeginInvoke(d, new object[] { type, name, description, pathname });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1986", "FormRecentCharts", String.Format(".AddEntry: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			if (this.IsDisposed == true) return;

			if (string.IsNullOrWhiteSpace(description) == true) description = "<no catalogue data>";

			try
			{
				dataGridView.Rows.Insert(0, new object[] { false, type, name, description, pathname });
			}
			catch (Exception ex)
			{ ClassErrors.Write("Error1987", "FormRecentCharts", String.Format(".AddEntry\r\n{0}", ex)); }
		}

		
		/// <summary>
		/// Removes a row on the UI thread. When called from another thread, the row is removed
		/// later, through BeginInvoke.
		/// </summary>
		private void RemoveEntry(DataGridViewRow row)
		{
			if (dataGridView.InvokeRequired)
			{
				RemoveEntryDelegate d = new RemoveEntryDelegate(RemoveEntry);
				try
				{
					this.BeginInvoke(d, new object[] { row });
				}
				catch (Exception ex)
				{ ClassErrors.Write("Error1988", "FormRecentCharts", String.Format(".RemoveEntry: Invoke failed ... {0}", ex.Message)); }
				return;
			}

			dataGridView.Rows.Remove(row);
		}

		/// <summary>
		/// Hands the paths to the main form's multi-file open and then hides this form. A single
		/// path opens without asking, and two or more paths need a Yes in the confirmation box
		/// first.
		/// </summary>
		private void VerifyOpen(List<string> pathnames)
		{
			// none selected is an error
			if (pathnames.Count == 0)
			{
				MessageBox.Show(this, "No charts selected", "Could not open any charts");
				return;
			}

			if (pathnames.Count == 1)
			{
				ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
				this.Close();
				return;
			}

			if (pathnames.Count > 1)
			{
				string s = String.Format("Do you want to open the {0} charts", pathnames.Count);
				if (MessageBox.Show(this, s, "Verify you want to open the selected charts", MessageBoxButtons.YesNo) == DialogResult.No)
				{
					return;
				}
			}

			ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
			this.Close();
		}

		#region Background operation

		/// <summary>
		/// Runs whenever the form becomes visible. Each row is made visible again, then hidden if
		/// its path matches, ignoring case, any loaded IMG, RNC, MCG or ENC chart, in which case
		/// its title is also taken from that chart's catalogue.
		/// </summary>
		private void UpdateTable()
		{
			this.UseWaitCursor = true;

			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// Lets pending UI events run between rows, so the form stays responsive while a
				// long list is checked.
				ClassForms.formMarinePlotter.DoPendingEvents();

				row.Visible = true;

				// Hide charts that are already loaded
				foreach (ClassImgData img in ClassIMG.ImgList)
				{
					if (img.pathname.ToLower() == ((string)row.Cells["ColumnPath"].Value).ToLower())
					{
						row.Visible = false;
						// The row takes the catalogue title of its own chart only.
						row.Cells["ColumnTitle"].Value = ClassForms.formImgCatalogue.GetTitle(img.GetChartName(), true);
					}
				}

				foreach (ClassRncData rnc in ClassRNC.RncList)
				{
					if (rnc.pathname.ToLower() == ((string)row.Cells["ColumnPath"].Value).ToLower())
					{
						row.Visible = false;
						row.Cells["ColumnTitle"].Value = ClassForms.formRncCatalogue.GetTitle(rnc.GetChartName(), true);
					}
				}

				foreach (ClassMcgData mcg in ClassMCG.McgList)
				{
					if (mcg.pathname.ToLower() == ((string)row.Cells["ColumnPath"].Value).ToLower())
					{
						row.Visible = false;
						row.Cells["ColumnTitle"].Value = ClassForms.formMcgCatalogue.GetTitle(mcg.GetChartName(), true);
					}
				}

				foreach (ClassEncData enc in ClassENC.EncList)
				{
					if (enc.pathname.ToLower() == ((string)row.Cells["ColumnPath"].Value).ToLower())
					{
						row.Visible = false;
						row.Cells["ColumnTitle"].Value = ClassForms.formEncCatalogue.GetTitle(enc.GetChartName(), true);
					}
				}

				// Still unknown?
				string title = (string)row.Cells["ColumnTitle"].Value;

				if (string.IsNullOrWhiteSpace(title) == true || title.Contains("no catalogue data") == true)
				{
					// For rows that still have no real title, the chart name is derived from the
					// path and looked up in the IMG, ENC, RNC and MCG catalogues in turn, and the
					// first title that is not blank is used.
					string chartname = FormMarinePlotter.GetChartName((string)row.Cells["ColumnPath"].Value);

					// No title
					title = "";

					if (string.IsNullOrWhiteSpace(title) == true)
						title = ClassForms.formImgCatalogue.GetTitle(chartname, true);
					
					if (string.IsNullOrWhiteSpace(title) == true)
						title = ClassForms.formEncCatalogue.GetTitle(chartname, true);

					if (string.IsNullOrWhiteSpace(title) == true)
						title = ClassForms.formRncCatalogue.GetTitle(chartname, true);

					if (string.IsNullOrWhiteSpace(title) == true)
						title = ClassForms.formMcgCatalogue.GetTitle(chartname, true);

					// May still be one
					if (string.IsNullOrWhiteSpace(title) == false)
					{
						row.Cells["ColumnTitle"].Value = title;
					}
				}

				// Kludge if still nothing
				if (string.IsNullOrWhiteSpace((string)row.Cells["ColumnTitle"].Value) == true) row.Cells["ColumnTitle"].Value = "<no catalogue data>";

			}// next row

			ClassForms.formErrors.ShowForm(false, false);
			ClassForms.formErrors.Clear();

			this.UseWaitCursor = false;
		}
		#endregion

		/// <summary>
		/// Collects the rows that are both ticked and visible. Missing files are reported one by
		/// one and skipped, so if every ticked file is missing, VerifyOpen receives an empty list
		/// and reports that nothing was selected.
		/// </summary>
		private void Button_OpenCharts(object sender, EventArgs e)
		{
			if (dataGridView.Rows.Count == 0)
			{
				MessageBox.Show(this, "There are no recent charts listed", "Could not open any charts");
				return;
			}

			// Get selected paths
			List<string> paths = new List<string>();

			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if ((bool)row.Cells["ColumnX"].Value != true) continue;

				if (row.Visible == false) continue;

				string path = (string)row.Cells["ColumnPath"].Value;

				if (File.Exists(path) == false)
				{
					MessageBox.Show(this, "Could not find the file: " + "\r\n\r\n" + path, "Could not open the file");
					continue;
				}

				paths.Add(path);
			}

			VerifyOpen(paths);
		}

		/// <summary>
		/// Sets every tick box to the flipped value of mark, whatever the boxes show at the moment.
		/// </summary>
		private void Button_Toggle(object sender, EventArgs e)
		{
			mark = !mark;

			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				row.Cells["ColumnX"].Value = mark;
			}// next item
		}

		/// <summary>
		/// Removes only the first selected row. MultiSelect is off, so there is at most one, and
		/// the early return stops the loop after the collection has changed.
		/// </summary>
		private void Button_Remove(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Selected == false) continue;

				dataGridView.Rows.Remove(row);

				return;
			}// next row
		}

		/// <summary>
		/// Clears only the grid. The file changes only when SaveRecentCharts runs next.
		/// </summary>
		private void Button_RemoveAll(object sender, EventArgs e)
		{
			dataGridView.Rows.Clear();
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		#region Setting loading and saving, resize, move and close

		/// <summary>
		/// The size is passed by reference, so GetValidFormLocation can adjust it before it is
		/// applied together with the returned location.
		/// </summary>
		private void LoadFormSettings()
		{
			// Reload() reloads all of the application scoped properties and the current user scoped
			// properties from the configuration file.
			// Only the current user scoped settings are reloaded because the other properties
			// (application and non current user scoped) cannot change in memory after the fact.
			formSettings.Reload();

			Size size = formSettings.FormSize;

			this.Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
			this.Size = size;
		}

		private void SaveFormSettings()
		{
			// Only the host writes form settings, in the same way that only the host runs the
			// upgrade.
			if (ClassForms.formMarinePlotter.ThisIsClient() == true) return;

			// Y unstable if Maximized
			this.WindowState = FormWindowState.Normal;

			formSettings.FormLocation = this.Location;
			formSettings.FormSize = this.Size;
			formSettings.Save();
		}
		#endregion

		#region Form event handlers

		private void Form_Load(object sender, EventArgs e)
		{
		}

		private void Form_Close(object sender, EventArgs e)
		{
			this.Close();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			e.Cancel = true;
			this.Hide();

			if (this.Owner != null)
				this.Owner.Activate();
			else
				Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
		}

		/// <summary>
		/// Having a handler at all stops the DataGridView from showing its default dialog for cell
		/// data errors.
		/// </summary>
		private void Form_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		/// <summary>
		/// Each time the form is shown, it first paints and handles pending events, and then runs
		/// UpdateTable. This means the wait cursor appears over a form that has already been drawn.
		/// </summary>
		private void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible == true)
			{
				this.Refresh();

				ClassForms.formMarinePlotter.DoPendingEvents();

				UpdateTable();
			}
		}
		#endregion

		/// <summary>
		/// Saves the window placement and then closes. Close still passes through Form_Closing, so
		/// the form is hidden rather than disposed.
		/// </summary>
		public void FormFinalClose()
		{
			SaveFormSettings();
			this.Close();
		}

		#region Settings

		/// <summary>
		/// Stores where the form was and how big it was for each user. The default size of 315 by
		/// 198 equals the form's MinimumSize.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return (Point)this["FormLocation"]; }
				set { this["FormLocation"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("315, 198")]
			public Size FormSize
			{
				get { return (Size)this["FormSize"]; }
				set { this["FormSize"] = value; }
			}

			public Settings()
			{
			}
		}
		#endregion

		#region Windows Form Designer generated code

		private IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Process helpViewerProcess;
		private Button buttonRemove;
		private Button buttonOpen;
		private Button buttonToggle;
		private DataGridView dataGridView;
		private DataGridViewCheckBoxColumn ColumnX;
		private DataGridViewTextBoxColumn ColumnType;
		private DataGridViewTextBoxColumn ColumnChart;
		private DataGridViewTextBoxColumn ColumnTitle;
		private DataGridViewTextBoxColumn ColumnPath;
		private Button button1;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The column Name values set here, ColumnX, ColumnType, ColumnChart, ColumnTitle and
		/// ColumnPath, are the string keys used for every cell lookup in this class. ColumnPath is
		/// hidden but holds the full path used for matching, opening and saving.
		/// </summary>
		private void InitializeComponent()
		{
			this.Padding = new Padding(2);
			this.components = new Container();
			this.buttonClose = new Button();
			this.toolTip = new ToolTip(this.components);
			this.buttonOpen = new Button();
			this.buttonRemove = new Button();
			this.buttonToggle = new Button();
			this.helpViewerProcess = new Process();
			this.dataGridView = new DataGridView();
			this.ColumnX = new DataGridViewCheckBoxColumn();
			this.ColumnType = new DataGridViewTextBoxColumn();
			this.ColumnChart = new DataGridViewTextBoxColumn();
			this.ColumnTitle = new DataGridViewTextBoxColumn();
			this.ColumnPath = new DataGridViewTextBoxColumn();
			this.button1 = new Button();
			((ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.Location = new Point(243, 41);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(58, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.Form_Close);
			// 
			// buttonOpen
			// 
			this.buttonOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonOpen.DialogResult = DialogResult.OK;
			this.buttonOpen.Location = new Point(243, 12);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new Size(58, 23);
			this.buttonOpen.TabIndex = 5;
			this.buttonOpen.Text = "&Open";
			this.toolTip.SetToolTip(this.buttonOpen, "Open the charts \r\nwith a check mark");
			this.buttonOpen.UseVisualStyleBackColor = true;
			this.buttonOpen.Click += new EventHandler(this.Button_OpenCharts);
			// 
			// buttonRemove
			// 
			this.buttonRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonRemove.Location = new Point(243, 70);
			this.buttonRemove.Name = "buttonRemove";
			this.buttonRemove.Size = new Size(58, 23);
			this.buttonRemove.TabIndex = 2;
			this.buttonRemove.Text = "&Remove";
			this.toolTip.SetToolTip(this.buttonRemove, "Remove the selected item");
			this.buttonRemove.UseVisualStyleBackColor = true;
			this.buttonRemove.Click += new EventHandler(this.Button_Remove);
			// 
			// buttonToggle
			// 
			this.buttonToggle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.buttonToggle.Location = new Point(243, 128);
			this.buttonToggle.Name = "buttonToggle";
			this.buttonToggle.Size = new Size(58, 23);
			this.buttonToggle.TabIndex = 4;
			this.buttonToggle.Text = "&X Toggle";
			this.toolTip.SetToolTip(this.buttonToggle, "If any checked, clears all\r\nIf unchecked, checks all");
			this.buttonToggle.UseVisualStyleBackColor = true;
			this.buttonToggle.Click += new EventHandler(this.Button_Toggle);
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
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
				this.ColumnX,
				this.ColumnType,
				this.ColumnChart,
				this.ColumnTitle,
				this.ColumnPath});
			this.dataGridView.Location = new Point(2, 12);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new Size(233, 161);
			this.dataGridView.TabIndex = 1;
			this.dataGridView.CellDoubleClick += new DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
			this.dataGridView.DataError += new DataGridViewDataErrorEventHandler(this.Form_DataError);
			// 
			// ColumnX
			// 
			this.ColumnX.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.ColumnX.FillWeight = 25F;
			this.ColumnX.HeaderText = " X";
			this.ColumnX.MinimumWidth = 25;
			this.ColumnX.Name = "ColumnX";
			this.ColumnX.Resizable = DataGridViewTriState.True;
			this.ColumnX.ToolTipText = "If checked, open chart";
			this.ColumnX.Width = 25;
			// 
			// ColumnType
			// 
			this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.ColumnType.FillWeight = 50F;
			this.ColumnType.HeaderText = "Type";
			this.ColumnType.MinimumWidth = 50;
			this.ColumnType.Name = "ColumnType";
			this.ColumnType.ReadOnly = true;
			this.ColumnType.ToolTipText = "ENC,MCG,RNC,IMG";
			this.ColumnType.Width = 50;
			// 
			// ColumnChart
			// 
			this.ColumnChart.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			this.ColumnChart.FillWeight = 80F;
			this.ColumnChart.HeaderText = "Chart";
			this.ColumnChart.MinimumWidth = 80;
			this.ColumnChart.Name = "ColumnChart";
			this.ColumnChart.ReadOnly = true;
			this.ColumnChart.Resizable = DataGridViewTriState.True;
			this.ColumnChart.ToolTipText = "Chart catalogueed name";
			this.ColumnChart.Width = 80;
			// 
			// ColumnTitle
			// 
			this.ColumnTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnTitle.HeaderText = "Title";
			this.ColumnTitle.MinimumWidth = 512;
			this.ColumnTitle.Name = "ColumnTitle";
			this.ColumnTitle.ReadOnly = true;
			this.ColumnTitle.ToolTipText = "From chart catalogue";
			// 
			// ColumnPath
			// 
			this.ColumnPath.HeaderText = "Path";
			this.ColumnPath.Name = "ColumnPath";
			this.ColumnPath.ReadOnly = true;
			this.ColumnPath.Resizable = DataGridViewTriState.True;
			this.ColumnPath.ToolTipText = "Full path to the chart file";
			this.ColumnPath.Visible = false;
			this.ColumnPath.Width = 63;
			// 
			// button1
			// 
			this.button1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.button1.Location = new Point(243, 99);
			this.button1.Name = "button1";
			this.button1.Size = new Size(58, 23);
			this.button1.TabIndex = 3;
			this.button1.Text = "Rem &all";
			this.toolTip.SetToolTip(this.button1, "Remove all items");
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new EventHandler(this.Button_RemoveAll);
			// 
			// FormRecentCharts
			// 
			this.AcceptButton = this.buttonOpen;
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(307, 174);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonToggle);
			this.Controls.Add(this.buttonRemove);
			this.Controls.Add(this.buttonOpen);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new Size(800, 800);
			this.MinimizeBox = false;
			this.MinimumSize = new Size(315, 198);
			this.Name = "FormRecentCharts";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = SizeGripStyle.Show;
			this.StartPosition = FormStartPosition.Manual;
			this.Text = " Recently used un-opened charts";
			this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
			this.Load += new EventHandler(this.Form_Load);
			this.VisibleChanged += new EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new HelpEventHandler(this.Help_Requested);
			((ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}

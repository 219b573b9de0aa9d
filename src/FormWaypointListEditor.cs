/*
 * Keeps a waypoint list editor window in step with the shared ClassWaypoints store, which holds
 * the waypoints in nested dictionaries keyed by latitude and then longitude. The grid is always
 * rebuilt from that store by UpdateDataGridViewWaypoints, and a grid row is matched back to its
 * waypoint by its exact coordinates through FindWaypoint. Files are written and read as GPX-style
 * XML with a gpx root and wpt elements. Opening a file first clears the current list through the
 * New path, which may prompt to save unsaved changes. The ClassWaypoints.Modified flag and the
 * waypoint pathname stored through ClassRegistry are shared state that the save, load, close and
 * edit paths read and reset.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace MarinePlotter
{
	public class FormWaypointListEditor : System.Windows.Forms.Form
	{
		#region Member Variables
#pragma warning disable 1591

        /// <summary>
        /// User-scoped settings for this form; they are reloaded at construction and saved only on
        /// the final close of a non-client instance.
        /// </summary>
        protected Settings formSettings = new Settings();
        /// <summary>
        /// Set only by FormFinalClose; while false, a user close is turned into a hide by
        /// Form_Closing.
        /// </summary>
        private bool finalClose = false;
        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.DataGridView dataGridView;
		private System.Windows.Forms.MenuStrip menuStripWaypoints;
		private System.Windows.Forms.ToolStripMenuItem waypointFileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem waypointFileNewToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem waypointFileOpenToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem waypointFileSaveToolStripMenuItem;
		private ToolStripMenuItem waypointFileSaveAsToolStripMenuItem;
		private ToolStripMenuItem waypointToolStripMenuItem;
		private ToolStripMenuItem waypointAddAtFixToolStripMenuItem;
		private ToolStripMenuItem waypointEditToolStripMenuItem;
		private ToolStripMenuItem waypointShowToolStripMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem waypointDeleteToolStripMenuItem;
		private OpenFileDialog openWaypointsFileDialog;
		private FolderBrowserDialog waypointFolderBrowserDialog;
		private SaveFileDialog saveWaypointsFileDialog;
		private Label waypointPathNameLabel;
		private ToolTip toolTip;
		private ContextMenuStrip contextMenuStrip;
		private ToolStripMenuItem contextToolStripMenuItemAdd;
		private ToolStripMenuItem contextToolStripMenuItemEdit;
		private ToolStripMenuItem contextToolStripMenuItemShow;
		private ToolStripSeparator toolStripSeparator2;
		private ToolStripMenuItem contextToolStripMenuItemDelete;
		private Button buttonClose;
		private Label labelWait;
		private ToolStripMenuItem closeToolStripMenuItem;
		private DataGridViewTextBoxColumn columnWpName;
		private DataGridViewTextBoxColumn columnWpLatitude;
		private DataGridViewTextBoxColumn columnWpLongitude;
		private DataGridViewTextBoxColumn columnWpSymbol;
		private DataGridViewTextBoxColumn columnWpCmt;
		private DataGridViewTextBoxColumn columnWpDesc;

#pragma warning restore 1591
		#endregion
		#region Constructor

		/// <summary>
		/// The main plotter form becomes the owner, so Form_Closing can reactivate it when this
		/// window hides.
		/// </summary>
		public FormWaypointListEditor()
		{
			InitializeComponent();
			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		#endregion
		#region Sub Forms upgrade functions

		public void FormSettingsUpgrade()
		{
			// Only the host upgrades and saves the stored settings; every instance then reloads
			// them.
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
		}
		#endregion
		#region Waypoint List methods

		private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Header cells report an index of -1, so double-clicks on headers are ignored here.
			if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

			DataGridViewRow row = dataGridView.Rows[e.RowIndex];
			if (row.IsNewRow) return;

			// The row is resolved by its coordinate cells, not its name, so a row whose
			// coordinates no longer match a stored waypoint does nothing.
			ClassWaypoint wp = FindWaypoint(row);
			if (wp != null)
			{
				ClassWaypoints.SelectedWaypoint = wp;
				ClassForms.formMarinePlotter.DisplayWaypoint(wp);
				return;
			}

		}

		#endregion
		#region FILE menu handlers

		private void Waypoint_FileDropDownOpening(object sender, EventArgs e)
		{
			// Save is offered only when there are unsaved changes and a remembered pathname
			// exists; otherwise Save As has to be used.
			waypointFileSaveToolStripMenuItem.Enabled = ClassWaypoints.Modified && !String.IsNullOrWhiteSpace(ClassRegistry.GetWaypointsPathName());
		}

		private void Waypoint_FileNew(object sender, EventArgs e)
		{
			// New and Close share FileClose, which prompts for unsaved changes before it empties
			// the list.
			Refresh();
			FileClose();
		}

		private void Waypoint_FileOpen(object sender, EventArgs e)
		{
			Refresh();
			FileOpen();
		}

		private void Waypoint_FileClose(object sender, EventArgs e)
		{
			Refresh();
			FileClose();
		}

		private void FileClose()
		{
			Refresh();
			// The save prompt has to come before the clears below, since saving writes the
			// contents of ClassWaypoints.points.
			ShouldSaveWaypoints();
			
			ClassWaypoints.points.Clear();
			ClassWaypoints.SelectedWaypoint = null;
			ClassWaypoints.NextWaypoint = null;

			dataGridView.Rows.Clear();
			waypointPathNameLabel.Text = "";
			// Clearing the stored pathname makes a later Save fall through to Save As.
			ClassRegistry.SetWaypointsPathname("");

			ClassForms.formMarinePlotter.ShouldRedraw();
		}

		private void Waypoint_FileSave(object sender, EventArgs e)
		{
			Refresh();
			// With no remembered pathname the save is redirected to Save As, which asks for one.
			if (String.IsNullOrWhiteSpace(ClassRegistry.GetWaypointsPathName()))
			{
				Waypoint_FileSaveAs(null, null);
				return;
			}
			SaveWaypoints(ClassRegistry.GetWaypointsPathName());
		}

		private void Waypoint_FileSaveAs(object sender, EventArgs e)
		{
			Refresh();

			string data_folder = ClassRegistry.GetMarinePlotterDataFolder();
			if (String.IsNullOrWhiteSpace(data_folder))
			{
				MessageBox.Show(this, "The 'MarinePlotterData' folder is undefined.", "Could not selec the waypoints list");
				return;
			}

			// The dialog starts in the Waypoints subfolder of the data folder.
			saveWaypointsFileDialog.InitialDirectory = data_folder + "\\Waypoints";

			if (saveWaypointsFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				string pathname = saveWaypointsFileDialog.FileName;
				// The pathname is stored before writing; SaveWaypoints stores it again once the
				// write completes.
				ClassRegistry.SetWaypointsPathname(pathname);
				SaveWaypoints(pathname);
			}
		}

		#endregion
		#region Context menu and Waypoint dropdown

		private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Turns on Show, Edit and Delete when a selected row resolves to a stored waypoint;
			// this handler never turns them off.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.IsNewRow) continue;
				if (!row.Selected) continue;
				if (FindWaypoint(row) != null)
				{
					contextToolStripMenuItemShow.Enabled = true;
					contextToolStripMenuItemEdit.Enabled = true;
					contextToolStripMenuItemDelete.Enabled = true;
					return;
				}
			}
		}


		private void Waypoint_ItemDropDownOpening(object sender, EventArgs e)
		{
			// Show, Edit and Delete are enabled when a selected row resolves to a waypoint; when
			// none does, only Show is disabled.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.IsNewRow) continue;
				if (!row.Selected) continue;
				if (FindWaypoint(row) != null)
				{
					waypointShowToolStripMenuItem.Enabled = true;
					waypointEditToolStripMenuItem.Enabled = true;
					waypointDeleteToolStripMenuItem.Enabled = true;
					return;
				}
			}
			waypointShowToolStripMenuItem.Enabled = false;
		}

		private void Waypoint_Add(object sender, EventArgs e)
		{
			Refresh();

			// One editor dialog is reused for every pass of the loop and disposed when the method
			// leaves.
			using var waypointEditor = new FormWaypointEditor(this);

			// The dialog reopens after each add, with a fresh default name, until it is cancelled;
			// a blank latitude or longitude just reopens it without adding.
			while (true)
			{
				// Names come from the grid, for example WP3 when WP1 and WP2 are already listed.
				var wp_name = GetNewWaypointName();
				waypointEditor.SetData(null, wp_name);

				if (waypointEditor.ShowDialog() != DialogResult.OK)
					break;

				if (String.IsNullOrWhiteSpace(waypointEditor.textBoxLatitude.Text))
					continue;

				if (String.IsNullOrWhiteSpace(waypointEditor.textBoxLongitude.Text))
					continue;

				string name = waypointEditor.textBoxName.Text;
				// A duplicate name or a duplicate coordinate ends the whole add session, not just
				// this pass.
				if (ClassWaypoints.FindWaypoint(name) != null)
				{
					MessageBox.Show(this, "The waypoint name [" + name + "] already exists.", "Could not add the waypoint data");
					return;
				}

				// Coordinates are parsed with the invariant culture, so a period is the decimal
				// separator.
				double lat = Double.Parse(waypointEditor.textBoxLatitude.Text, CultureInfo.InvariantCulture);
				double lon = Double.Parse(waypointEditor.textBoxLongitude.Text, CultureInfo.InvariantCulture);

				if (ClassWaypoints.Find(lat, lon) != null)
				{
					MessageBox.Show(this, "The waypoint already exists at the selected (lat,lon) coordinate.", "Could not add the waypoint");
					return;
				}

				ClassWaypoint w = new ClassWaypoint(lat, lon);
				w.name = name;
				w.desc = waypointEditor.textBoxDesc.Text;
				w.cmt = waypointEditor.textBoxCmt.Text;

				w.sym = waypointEditor.textBoxSym.Text;
				// The icon is looked up from the symbol name and is null when the symbol is not in
				// the symbol dictionary.
				w.icon = GetSymbol(w.sym);

				ClassWaypoints.Add(w);
				UpdateDataGridViewWaypoints();
				// Rebuilding the grid loses the selection, so the new row is selected again by
				// name.
				SelectWaypoint(w.name);
			}
		}

		private void Waypoint_Edit(object sender, EventArgs e)
		{
			Refresh();

			// Only the first selected row that resolves to a waypoint is edited; the grid allows
			// one selection at a time.
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				ClassWaypoint w = FindWaypoint(row);
				if (w != null)
				{
					EditWaypoint(w);
					SelectWaypoint(w.name);
					return;
				}
			}
		}

		private void Waypoint_Delete(object sender, EventArgs e)
		{
			Refresh();

			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				ClassWaypoint w = FindWaypoint(row);
				if (w != null)
				{

					// Choosing No abandons the delete with nothing changed.
					if (MessageBox.Show(this, w.name + " " + w.cmt + "\r\n\r\n" + "Do you really want to delete the waypoint?", "Verify you want to delete the waypoint", MessageBoxButtons.YesNo) == DialogResult.No)
					{
						return;
					}

					var success = ClassWaypoints.Remove(w);
					if (success)
					{
						// The plot overlay is redrawn so the removed waypoint disappears from the
						// chart as well.
						ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
						UpdateDataGridViewWaypoints();
						// Scrolls to the position one above the deleted row; MakeRowVisible raises
						// any negative index to 0.
						MakeRowVisible(row.Index-1);
						return;
					}
				}
			}
		}

		private void Waypoint_Show(object sender, EventArgs e)
		{
			Refresh();

			// Centres the plot on the first selected row that resolves to a waypoint and makes it
			// the selected waypoint.
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.IsNewRow) continue;
				if (!row.Selected) continue;
				ClassWaypoint wp = FindWaypoint(row);
				if (wp != null)
				{
					ClassWaypoints.SelectedWaypoint = wp;
					ClassForms.formMarinePlotter.DisplayWaypoint(wp);
					return;
				}
			}
		}

		/// <summary>
		/// Grid cells normally hold doubles, as UpdateDataGridViewWaypoints adds them, but string
		/// values are parsed with the invariant culture as well. The lookup is by exact
		/// coordinates, so the result is null when either cell is empty, when the latitude is a
		/// double but the longitude is not, or when parsing throws; errors are logged rather than
		/// raised.
		/// </summary>
		private ClassWaypoint FindWaypoint(DataGridViewRow row)
		{
			ClassWaypoint wp = null;
			try
			{
				var lat_val = row.Cells["columnWpLatitude"].Value;
				var lon_val = row.Cells["columnWpLongitude"].Value;
				if (lat_val == null || lon_val == null)
					return null;
				
				Double lat,lon;
				if (lat_val is double)
				{
					lat = (double)lat_val;
					if (lon_val is double)
					{
						lon = (double)lon_val;
						wp = ClassWaypoints.Find(lat, lon);
						return wp;
					}
				}
				else if (lat_val is string)
				{
					string lat_str = lat_val as string;
					string lon_str = lon_val as string;
					if (lat_str != null && lon_str != null)
					{
						lat = Double.Parse(lat_str, CultureInfo.InvariantCulture);
						lon = Double.Parse(lon_str, CultureInfo.InvariantCulture);
						wp = ClassWaypoints.Find(lat, lon);
						return wp;
					}
				}
			}
			catch(Exception ex)
			{
				ClassErrors.Write("Error2053", "FormWaypointListEditor", string.Format(".FindWaypoint {0}", ex.Message));
			}
			return null;
		}

		#endregion
		#region Load and Save waypoint list methods

		/// <summary>
		/// Returns the chosen pathname after a successful load, or an empty string when the data
		/// folder is undefined, the dialog is cancelled or the load fails.
		/// </summary>
		public string FileOpen()
		{
			string data_folder = ClassRegistry.GetMarinePlotterDataFolder();
			if (String.IsNullOrWhiteSpace(data_folder))
			{
				MessageBox.Show(this, "The 'MarinePlotterData' folder is undefined.", "Could not select the waypoints list");
				return "";
			}
			openWaypointsFileDialog.InitialDirectory = data_folder + "\\Waypoints";

			if (openWaypointsFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				Refresh();
				// LoadWaypoints clears the stored pathname through FileClose, so it is stored
				// again here only after the load succeeds.
				if (LoadWaypoints(openWaypointsFileDialog.FileName))
				{
					string pathname = openWaypointsFileDialog.FileName;
					ClassRegistry.SetWaypointsPathname(pathname);
					ClassForms.formMarinePlotter.ShouldRedraw();
					return pathname;
				}
			}
			return "";
		}

		public void SetWaypointPathNameText(string pathname)
		{
			// Shows only the part after the last backslash, for example "harbor.waypoints" from
			// "D:\Data\Waypoints\harbor.waypoints"; a name without a backslash is shown whole.
			int n = pathname.LastIndexOf('\\');
			if (n < 0)
				waypointPathNameLabel.Text = pathname;
			else 
				waypointPathNameLabel.Text = pathname.Substring(n + 1);
		}

		/// <summary>
		/// Writes every stored waypoint as a wpt element with lat and lon attributes, plus name,
		/// cmt, desc and sym children that are left out when blank. On success it remembers the
		/// pathname, updates the label and clears the Modified flag. It returns false, after
		/// showing the error, only when the file cannot be created.
		/// </summary>
		public bool SaveWaypoints(string pathname)
		{
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.IndentChars = "  ";
			settings.Indent = true;

			XmlWriter xml;
			try
			{
				xml = XmlWriter.Create(pathname, settings);
			}
			catch (Exception err)
			{
				MessageBox.Show(this, err.Message, "Could not save the waypoints");
				return false;
			}

			xml.WriteStartElement("gpx");
			xml.WriteAttributeString("version", "2.0");
			xml.WriteAttributeString("creator", "MarinePlotter");

			ClassWaypoints.Modified = false;
			foreach (double n in ClassWaypoints.points.Keys)
			{
				if (ClassWaypoints.points.ContainsKey(n))
				{
					foreach (double e in ClassWaypoints.points[n].Keys)
					{
						if (ClassWaypoints.points[n].ContainsKey(e))
						{
							ClassWaypoint wp = ClassWaypoints.points[n][e];
							if (wp != null)
							{
								xml.WriteStartElement("wpt");
								// Coordinates are written with six decimals in the invariant
								// culture, so 12.3456789 is saved as "12.345679", and a reload
								// keys that waypoint under the rounded value.
								xml.WriteAttributeString("lat", wp.lat.ToString("F6", CultureInfo.InvariantCulture));
								xml.WriteAttributeString("lon", wp.lon.ToString("F6", CultureInfo.InvariantCulture));
								if (!String.IsNullOrWhiteSpace(wp.name))
									xml.WriteElementString("name",wp.name);
								if (!String.IsNullOrWhiteSpace(wp.cmt))
									xml.WriteElementString("cmt", wp.cmt);
								if (!String.IsNullOrWhiteSpace(wp.desc))
									xml.WriteElementString("desc", wp.desc);
								if (!String.IsNullOrWhiteSpace(wp.sym))
									xml.WriteElementString("sym", wp.sym);
								xml.WriteEndElement();
							}
						}
					}
				}
			}

			xml.WriteEndElement();
			xml.Flush();
			xml.Close();

			ClassRegistry.SetWaypointsPathname(pathname);
			SetWaypointPathNameText(pathname);
			ClassWaypoints.Modified = false;
			return true;
		}

		public bool LoadWaypoints()
		{
			// Loads from the remembered pathname; when none is stored, the overload returns false
			// without touching the list.
			string pathname = ClassRegistry.GetWaypointsPathName();
			return LoadWaypoints(pathname);
		}

		public bool LoadWaypoints(string pathname)
		{
			// A blank path returns false before anything is cleared or shown.
			if (String.IsNullOrWhiteSpace(pathname)) return false;

			bool is_modified = false;
			if (!File.Exists(pathname))
			{
				MessageBox.Show(this, pathname, "Could not find the waypoints file");
				return false;
			}

			labelWait.Show();
			// Clears the current list, grid and stored pathname, and prompts to save unsaved
			// changes, before the file is read.
			Waypoint_FileNew(null, null); // Initialize the waypoint data

			XmlReaderSettings settings = new XmlReaderSettings();
			// Fragment conformance lets the reader open the file without requiring a single
			// well-formed document root up front.
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;

			XmlReader xml = null;
			try
			{
				xml = XmlReader.Create(pathname, settings);
			}
			catch (Exception err)
			{
				if (xml != null)
					xml.Close();
				labelWait.Hide();
				MessageBox.Show(this, err.Message, "Could not open the waypoints file");
				return false;
			}
            
			try
			{
			// Skips the XML declaration, stops at the gpx element, and rejects the file if any
			// other node comes first.
			while (xml.Read())
			{
				if (xml.Name.ToUpper() == "XML") continue;
				if (xml.Name.ToUpper() == "GPX") break;
				xml.Close();
				labelWait.Hide();
				MessageBox.Show(this, "Invalid file format.\r\nExpected:  <gpx ... /gpx>", "Could not load the waypoints");
				return false;
			}

			ClassWaypoint w = null;

			// Each wpt start element creates the current waypoint, and the name, desc, cmt and sym
			// elements that follow fill it in, until the next wpt.
			while (xml.Read())
			{
				if (!xml.IsStartElement()) continue;
				string tag = xml.Name.ToUpper();
                if (tag == "WPT")
                {
                    string name = "-undefined-";
                    if (w != null)
                        name = w.name;
                    if (xml.HasAttributes)
                    {
                        double lat = Double.NaN;
                        double lon = Double.NaN;

                        // A coordinate that fails to parse stops the attribute scan, which leaves
                        // that value NaN so the waypoint is reported as missing its coordinates.
                        while (xml.MoveToNextAttribute())
                        {
                            if (xml.Name.ToUpper() == "LAT")
                            {
                                try
                                {
                                    lat = Double.Parse(xml.Value, CultureInfo.InvariantCulture);
                                }
                                catch (Exception err)
                                {
                                    ClassErrors.Write("Error2105", "FormWaypointListEditor", ".LoadWaypointsSkipped: invalid waypoint [" + name + "] lat '" + xml.Value + "' " + err.Message);
                                    is_modified = true;
                                    break;
                                }
                            }
                            else if (xml.Name.ToUpper() == "LON")
                            {
                                try
                                {
                                    lon = Double.Parse(xml.Value, CultureInfo.InvariantCulture);
                                }
                                catch (Exception err)
                                {
                                    ClassErrors.Write("Error2106", "FormWaypointListEditor", ".LoadWaypointsSkipped: invalid waypoint [" + name + "] lon '" + xml.Value + "' " + err.Message);
                                    is_modified = true;
                                    break;
                                }
                            }
                        }
                        // The reader is moved back from the attributes to the element before
                        // reading continues.
                        xml.MoveToElement();
                        // Double.Equals treats NaN as equal to NaN, so this test detects a lat or
                        // lon attribute that was absent or unparsed.
                        if (lat.Equals(Double.NaN) || lon.Equals(Double.NaN))
                        {
                            ClassErrors.Write("Error2107", "FormWaypointListEditor", ".LoadWaypointsSkipped: waypoint [" + name + "] is missing the (lat,lon) values.");
                            // A skipped waypoint clears the current one, so the children that
                            // follow are ignored, and marks the list as changed so the user is
                            // offered a save.
                            w = null;
                            is_modified = true;
                        }
                        else if (!ClassCoordinate.IsValidLat(lat) || !ClassCoordinate.IsValidLon(lon))
                        {
                            ClassErrors.Write("Error2108", "FormWaypointListEditor", string.Format(".LoadWaypointsSkipped: skipped invalid waypoint [{0}] ({1:F6},{2:F6})", name, lat, lon));
                            w = null;
                            is_modified = true;
                        }
                        else if (ClassWaypoints.Find(lat, lon) != null)
                        {
                            ClassErrors.Write("Error2109", "FormWaypointListEditor", string.Format(".LoadWaypointsSkipped: duplicate waypoint [{0}] ({1:F6},{2:F6})", name, lat, lon));
                            w = null;
                            is_modified = true;
                        }
                        else
                        {
                            w = new ClassWaypoint(lat, lon); 
                            ClassWaypoints.Add(w);
                        }
                    }
                }
                else
				{
					if (w == null)
					{
						Console.WriteLine("FormWapointListEditor.LoadWaypoints ... waypoint is undefined for {0} {1}", tag, xml.Value);
						continue;
					}

					if (tag == "NAME")
					{
						// Steps onto the element's text node so that Value holds the element
						// content.
						xml.Read();
						w.name = xml.Value;
					}
					if (tag == "DESC")
					{
						xml.Read();
						w.desc = xml.Value;
					}
					if (tag == "CMT")
					{
						xml.Read();
						w.cmt = xml.Value;
					}
					if (tag == "SYM")
					{
						xml.Read();
						// Symbol names are lowercased before the icon lookup.
						w.sym = xml.Value.ToLower();
						w.icon = GetSymbol(w.sym);
					}
				}
			}

			}
			catch (XmlException err)
			{
				xml.Close();
				labelWait.Hide();
				MessageBox.Show(this, err.Message, "Could not load the waypoints");
				return false;
			}

			xml.Close();
			UpdateDataGridViewWaypoints();
			// The list counts as modified after a load only if some waypoint was skipped.
			ClassWaypoints.Modified = is_modified;
			SetWaypointPathNameText(pathname);
			labelWait.Hide();
			return true;
		}

		#endregion
		#region Update methods

		/// <summary>
		/// Edits a waypoint in place through the editor dialog, giving it a generated name first if
		/// its name is blank. A name that belongs to another waypoint, or a coordinate held by a
		/// different waypoint, cancels the edit. A latitude or longitude that does not parse is
		/// reported and the old value is kept.
		/// </summary>
		public void EditWaypoint(ClassWaypoint wp)
		{
			if (wp == null)
				return;
			if (String.IsNullOrWhiteSpace(wp.name))
				wp.name = GetNewWaypointName();
			using var waypointEditor = new FormWaypointEditor(this);
			waypointEditor.SetData(wp, "");
			if (waypointEditor.ShowDialog() == DialogResult.OK)
			{
				string name = waypointEditor.textBoxName.Text;
				if (wp.name != name && ClassWaypoints.FindWaypoint(name) != null)
				{
					MessageBox.Show(this, "Waypoint [" + name + "] already exists.", "Could not add the waypoint data");
					return;
				}
				double lat = wp.lat;
				double lon = wp.lon;
				try
				{
					lat = Double.Parse(waypointEditor.textBoxLatitude.Text, CultureInfo.InvariantCulture);
				}
				catch(Exception err)
				{
					MessageBox.Show(this, err.Message, "Waypoint [" + name + "] Could not set the latitude value");
				}
				try
				{
					lon = Double.Parse(waypointEditor.textBoxLongitude.Text, CultureInfo.InvariantCulture);
				}
				catch (Exception err)
				{
					MessageBox.Show(this, err.Message, "Waypoint [" + name + "] Could not set the longitude value");
				}
				ClassWaypoint other = ClassWaypoints.Find(lat, lon);
				if (other != null && other != wp)
				{
					MessageBox.Show(this, "The waypoint already exists at the selected (lat,lon) coordinate.", "Could not edit the waypoint");
					return;
				}
				// Taken out under its old position, so the Add below files it under the new one.
				ClassWaypoints.Remove(wp);
				wp.lat = lat;
				wp.lon = lon;
				// Each field is compared with the dialog before it is overwritten, so Modified is
				// raised when any of them changed.
				ClassWaypoints.Modified |= wp.name != waypointEditor.textBoxName.Text;
				ClassWaypoints.Modified |= wp.desc != waypointEditor.textBoxDesc.Text;
				ClassWaypoints.Modified |= wp.cmt != waypointEditor.textBoxCmt.Text;
				ClassWaypoints.Modified |= wp.sym != waypointEditor.textBoxSym.Text;
				ClassWaypoints.Modified |= wp.icon != GetSymbol(wp.sym);
				wp.name = waypointEditor.textBoxName.Text;
				wp.desc = waypointEditor.textBoxDesc.Text;
				wp.cmt = waypointEditor.textBoxCmt.Text;
				wp.sym = waypointEditor.textBoxSym.Text;
				wp.icon = GetSymbol(wp.sym);
				ClassWaypoints.Add(wp);
				UpdateDataGridViewWaypoints();
				SelectWaypoint(wp.name);
			}
		}

		/// <summary>
		/// Asks for confirmation showing the name, coordinates, description and comment; the grid
		/// is rebuilt only when the store reports a removal.
		/// </summary>
		public void DeleteWaypoint(ClassWaypoint wp)
		{
			if (MessageBox.Show(this, String.Format("Waypoint: {0}\r\nat: ({1:F6},{2:F6})\r\n{3}\r\n{4}\r\n\r\n", wp.name, wp.lat, wp.lon, wp.desc, wp.cmt) + "Do you want to delete the waypoint?", "Verify waypoint delete", MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}

			var b = ClassWaypoints.Remove(wp);
			if (b)
			{
				UpdateDataGridViewWaypoints();
			}
		}

		/// <summary>
		/// Empties the grid and adds one row per stored waypoint in the store's latitude then
		/// longitude key order; the latitude and longitude cells hold doubles, which FindWaypoint
		/// relies on.
		/// </summary>
		public void UpdateDataGridViewWaypoints()
		{
			labelWait.Show();
			dataGridView.Rows.Clear();

			foreach (double lat in ClassWaypoints.points.Keys)
			{
				if (ClassWaypoints.points.ContainsKey(lat))
				{
					foreach (double lon in ClassWaypoints.points[lat].Keys)
					{
						if (ClassWaypoints.points[lat].ContainsKey(lon) && ClassWaypoints.points[lat][lon] != null)
						{
							ClassWaypoint wp = ClassWaypoints.points[lat][lon];
							dataGridView.Rows.Add(new object[] { wp.name, wp.lat, wp.lon, wp.sym, wp.cmt, wp.desc });
						}
						else
						{
							System.Console.WriteLine("FormWaypointListEditor.UpdateDataGridViewWaypoints ... ({0:F6},{1:F6}) not found in list", lat, lon);
						}
					}
				}
			}
			labelWait.Hide();
		}

		public void SelectWaypoint(string name)
		{
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// The first row with the given name is scrolled to the top and selected; with
				// single selection this replaces any earlier selection.
				if ((string)row.Cells["ColumnWpName"].Value == name)
				{
					dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
					row.Selected = true;
					return;
				}
			}
		}

		public void MakeRowVisible(int index)
		{
			// Negative indexes are raised to 0, and an empty grid is left alone.
			if (index < 0) index = 0;

			if (dataGridView.Rows.Count == 0) return;

			dataGridView.FirstDisplayedScrollingRowIndex = index;
		}

		#endregion
		#region Waypoint methods

		/// <summary>
		/// Returns null for a symbol name that is not in the shared symbol dictionary.
		/// </summary>
		public Icon GetSymbol(string name)
		{
			if (ClassWaypoints.WaypointSymbolDictionary.ContainsKey(name))
				return ClassWaypoints.WaypointSymbolDictionary[name];
			return null;
		}

		/// <summary>
		/// Counts up from 1 and returns the first prefix-and-number not already used in the grid's
		/// Name column, for example WP1, WP2 and WP4 in use give WP3; it returns an empty string if
		/// every number below 999999 is taken.
		/// </summary>
		public string GetNewWaypointName(string prefix="WP")
		{
			for (int n = 1; n < 999999; n++)
			{
				bool found = false;
				string name = string.Format("{0}{1}", prefix, n);
				foreach (DataGridViewRow row in dataGridView.Rows)
				{
					if ((string)row.Cells["columnWpName"].Value == name)
					{
						found = true;
						break;
					}
				}
				if (!found)
					return name;
			}
			return "";
		}

		public void ShouldSaveWaypoints()
		{
			if (ClassWaypoints.Modified)
			{
				// Saving writes to the remembered pathname, or asks for one when there is none.
				// Answering No clears the flag, so the same changes are not prompted for again.
				if (MessageBox.Show(this, "Do you want to save the changes?", "The waypoint data has changed", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					Refresh();
					Waypoint_FileSave(null, null);
					return;
				}
				ClassWaypoints.Modified = false;
			}
		}

		/// <summary>
		/// Returns the grid index of the first row whose name matches, or -1 when no row matches.
		/// </summary>
		public int GetIndex(string name)
		{
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				if (row.Cells["ColumnWpName"].Value.ToString() == name)
				{
					return row.Index;
				}
			}
			return -1;
		}

		public void SetModified()
		{
			// Lets other code mark the list as changed so the save prompt appears on close or
			// open.
			ClassWaypoints.Modified = true;
		}

		private void Mouse_Down(object sender, MouseEventArgs e)
		{
			// Maps the click height to a row by treating the column header as one row tall. For
			// example, with the first shown row at 10, rows 22 pixels high and a click at Y = 50,
			// the row is 10 + 50 / 22 - 1 = 11. Clicks above the first shown row or past the last
			// shown row are ignored, so a right-click selects the row under the pointer before the
			// context menu checks the selection.
			if (dataGridView.Rows.Count == 0) return;
			int row_index = dataGridView.FirstDisplayedScrollingRowIndex;
			int row_height = dataGridView.Rows[0].Height;
			row_index += e.Y / row_height - 1;

			if (row_index < dataGridView.FirstDisplayedScrollingRowIndex) return;

			if (row_index >= dataGridView.FirstDisplayedScrollingRowIndex + dataGridView.DisplayedRowCount(true)) return;

			dataGridView.Rows[row_index].Selected = true;
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			// F1 opens the help for this form.
			ClassHelp.ShowHelp(this, "");
		}
        #endregion
        #region Load/Save form size and locations

        private void LoadFormSettings()
		{
            formSettings.Reload();
        }

		private void SaveFormSettings()
		{
			// A client instance never saves its settings or prompts about waypoints here.
			if (ClassForms.formMarinePlotter.ThisIsClient()) return;

			// The window is restored to normal before the settings are saved.
			WindowState = FormWindowState.Normal;

			ShouldSaveWaypoints();

            formSettings.Save();
        }
        #endregion
        #region Form Methods

        private void Form_Load(object sender, EventArgs e)
		{
			// The grid is filled from whatever the shared store already holds when the form first
			// loads.
			UpdateDataGridViewWaypoints();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Any help window tied to this form is closed, whether the form hides or really
			// closes.
			ClassHelp.Close(this, "");

			// FormFinalClose and closes that are not started by the user proceed normally.
			if (finalClose || e.CloseReason != CloseReason.UserClosing) return;

			// Closing by the user is cancelled and the form only hides, so the same instance and its
			// grid are kept for the next time it is shown.
			e.Cancel = true;
			Hide();
			if (Owner != null)
				Owner.Activate();
			else
				Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
		}

		private void Form_Close(object sender, System.EventArgs e)
		{
			// The Close button is also the form's cancel button, so Escape comes here too; the
			// close then goes through Form_Closing.
			Close();
		}

		public void FormFinalClose()
		{
			// Settings are saved and changes are offered for saving before finalClose lets
			// Form_Closing allow the real close.
			SaveFormSettings();
			finalClose = true;
			Close();
		}
		#endregion		
		#region Designer generated code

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


		/// <summary>
		/// Builds a read-only grid with full-row single selection where users cannot add, delete or
		/// resize rows, and wires the menus, context menu, dialogs and form events to the handlers
		/// above.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWaypointListEditor));
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.columnWpName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnWpLatitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnWpLongitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnWpSymbol = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnWpCmt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.columnWpDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.contextToolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
			this.contextToolStripMenuItemEdit = new System.Windows.Forms.ToolStripMenuItem();
			this.contextToolStripMenuItemShow = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.contextToolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStripWaypoints = new System.Windows.Forms.MenuStrip();
			this.waypointFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointFileNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointFileOpenToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.waypointFileSaveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointFileSaveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointAddAtFixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointEditToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.waypointShowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.waypointDeleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.openWaypointsFileDialog = new System.Windows.Forms.OpenFileDialog();
			this.waypointFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			this.saveWaypointsFileDialog = new System.Windows.Forms.SaveFileDialog();
			this.waypointPathNameLabel = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonClose = new System.Windows.Forms.Button();
			this.labelWait = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.contextMenuStrip.SuspendLayout();
			this.menuStripWaypoints.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnWpName,
            this.columnWpLatitude,
            this.columnWpLongitude,
            this.columnWpSymbol,
            this.columnWpCmt,
            this.columnWpDesc});
			this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
			this.dataGridView.Location = new System.Drawing.Point(5, 33);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.RowHeadersWidth = 20;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(755, 406);
			this.dataGridView.TabIndex = 7;
			this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
			this.dataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Mouse_Down);
			this.columnWpName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.columnWpName.FillWeight = 60F;
			this.columnWpName.HeaderText = "Name";
			this.columnWpName.MaxInputLength = 8;
			this.columnWpName.Name = "columnWpName";
			this.columnWpName.ReadOnly = true;
			this.columnWpName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.columnWpName.ToolTipText = "Name of location";
			this.columnWpName.Width = 60;
			this.columnWpLatitude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.columnWpLatitude.FillWeight = 70F;
			this.columnWpLatitude.HeaderText = "Latitude";
			this.columnWpLatitude.Name = "columnWpLatitude";
			this.columnWpLatitude.ReadOnly = true;
			this.columnWpLatitude.ToolTipText = "Latitude in decimal degrees";
			this.columnWpLatitude.Width = 70;
			this.columnWpLongitude.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.columnWpLongitude.FillWeight = 70F;
			this.columnWpLongitude.HeaderText = "Longitude";
			this.columnWpLongitude.Name = "columnWpLongitude";
			this.columnWpLongitude.ReadOnly = true;
			this.columnWpLongitude.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.columnWpLongitude.ToolTipText = "Longitude in decimal degrees";
			this.columnWpLongitude.Width = 70;
			this.columnWpSymbol.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.columnWpSymbol.HeaderText = "Symbol";
			this.columnWpSymbol.MaxInputLength = 20;
			this.columnWpSymbol.Name = "columnWpSymbol";
			this.columnWpSymbol.ReadOnly = true;
			this.columnWpSymbol.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.columnWpSymbol.ToolTipText = "Waypoint image symbol name";
			this.columnWpCmt.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.columnWpCmt.HeaderText = "Comment";
			this.columnWpCmt.Name = "columnWpCmt";
			this.columnWpCmt.ReadOnly = true;
			this.columnWpCmt.ToolTipText = "Title or extended name";
			this.columnWpCmt.Width = 120;
			this.columnWpDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.columnWpDesc.HeaderText = "Description";
			this.columnWpDesc.MinimumWidth = 512;
			this.columnWpDesc.Name = "columnWpDesc";
			this.columnWpDesc.ReadOnly = true;
			this.columnWpDesc.ToolTipText = "Information";
			// 
			// contextMenuStrip
			// 
			this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contextToolStripMenuItemAdd,
            this.contextToolStripMenuItemEdit,
            this.contextToolStripMenuItemShow,
            this.toolStripSeparator2,
            this.contextToolStripMenuItemDelete});
			this.contextMenuStrip.Name = "contextMenuStrip";
			this.contextMenuStrip.Size = new System.Drawing.Size(117, 98);
			this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenu_Opening);
			// 
			// contextToolStripMenuItemAdd
			// 
			this.contextToolStripMenuItemAdd.Name = "contextToolStripMenuItemAdd";
			this.contextToolStripMenuItemAdd.Size = new System.Drawing.Size(116, 22);
			this.contextToolStripMenuItemAdd.Text = "&Add...";
			this.contextToolStripMenuItemAdd.ToolTipText = "Add a new waypoint";
			this.contextToolStripMenuItemAdd.Click += new System.EventHandler(this.Waypoint_Add);
			// 
			// contextToolStripMenuItemEdit
			// 
			this.contextToolStripMenuItemEdit.Enabled = false;
			this.contextToolStripMenuItemEdit.Name = "contextToolStripMenuItemEdit";
			this.contextToolStripMenuItemEdit.Size = new System.Drawing.Size(116, 22);
			this.contextToolStripMenuItemEdit.Text = "&Edit...";
			this.contextToolStripMenuItemEdit.ToolTipText = "Edit the selected waypoint";
			this.contextToolStripMenuItemEdit.Click += new System.EventHandler(this.Waypoint_Edit);
			// 
			// contextToolStripMenuItemShow
			// 
			this.contextToolStripMenuItemShow.Enabled = false;
			this.contextToolStripMenuItemShow.Name = "contextToolStripMenuItemShow";
			this.contextToolStripMenuItemShow.Size = new System.Drawing.Size(116, 22);
			this.contextToolStripMenuItemShow.Text = "&Show";
			this.contextToolStripMenuItemShow.ToolTipText = "Show the waypoint centered in the track plot";
			this.contextToolStripMenuItemShow.Click += new System.EventHandler(this.Waypoint_Show);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(113, 6);
			// 
			// contextToolStripMenuItemDelete
			// 
			this.contextToolStripMenuItemDelete.Enabled = false;
			this.contextToolStripMenuItemDelete.Name = "contextToolStripMenuItemDelete";
			this.contextToolStripMenuItemDelete.Size = new System.Drawing.Size(116, 22);
			this.contextToolStripMenuItemDelete.Text = "&Delete...";
			this.contextToolStripMenuItemDelete.ToolTipText = "Delete the selected waypoint";
			this.contextToolStripMenuItemDelete.Click += new System.EventHandler(this.Waypoint_Delete);
			// 
			// menuStripWaypoints
			// 
			this.menuStripWaypoints.AutoSize = false;
			this.menuStripWaypoints.Dock = System.Windows.Forms.DockStyle.None;
			this.menuStripWaypoints.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.waypointFileToolStripMenuItem,
            this.waypointToolStripMenuItem});
			this.menuStripWaypoints.Location = new System.Drawing.Point(-4, 7);
			this.menuStripWaypoints.Name = "menuStripWaypoints";
			this.menuStripWaypoints.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.menuStripWaypoints.Size = new System.Drawing.Size(126, 24);
			this.menuStripWaypoints.TabIndex = 4;
			this.menuStripWaypoints.TabStop = true;
			// 
			// waypointFileToolStripMenuItem
			// 
			this.waypointFileToolStripMenuItem.BackColor = System.Drawing.Color.Cyan;
			this.waypointFileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.waypointFileNewToolStripMenuItem,
            this.waypointFileOpenToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripMenuItem1,
            this.waypointFileSaveToolStripMenuItem,
            this.waypointFileSaveAsToolStripMenuItem});
			this.waypointFileToolStripMenuItem.Name = "waypointFileToolStripMenuItem";
			this.waypointFileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
			this.waypointFileToolStripMenuItem.Text = "&File";
			this.waypointFileToolStripMenuItem.ToolTipText = "Waypoint file";
			this.waypointFileToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileDropDownOpening);
			// 
			// waypointFileNewToolStripMenuItem
			// 
			this.waypointFileNewToolStripMenuItem.Name = "waypointFileNewToolStripMenuItem";
			this.waypointFileNewToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.waypointFileNewToolStripMenuItem.Text = "&New";
			this.waypointFileNewToolStripMenuItem.ToolTipText = "Create a new waypoint file";
			this.waypointFileNewToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileNew);
			// 
			// waypointFileOpenToolStripMenuItem
			// 
			this.waypointFileOpenToolStripMenuItem.Name = "waypointFileOpenToolStripMenuItem";
			this.waypointFileOpenToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.waypointFileOpenToolStripMenuItem.Text = "&Open...";
			this.waypointFileOpenToolStripMenuItem.ToolTipText = "Open an existing waypoint file";
			this.waypointFileOpenToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileOpen);
			// 
			// closeToolStripMenuItem
			// 
			this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
			this.closeToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.closeToolStripMenuItem.Text = "&Close";
			this.closeToolStripMenuItem.ToolTipText = "Close the waypoint list";
			this.closeToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileClose);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(118, 6);
			// 
			// waypointFileSaveToolStripMenuItem
			// 
			this.waypointFileSaveToolStripMenuItem.Name = "waypointFileSaveToolStripMenuItem";
			this.waypointFileSaveToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.waypointFileSaveToolStripMenuItem.Text = "&Save";
			this.waypointFileSaveToolStripMenuItem.ToolTipText = "Save the waypoint list changes";
			this.waypointFileSaveToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileSave);
			// 
			// waypointFileSaveAsToolStripMenuItem
			// 
			this.waypointFileSaveAsToolStripMenuItem.Name = "waypointFileSaveAsToolStripMenuItem";
			this.waypointFileSaveAsToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
			this.waypointFileSaveAsToolStripMenuItem.Text = "Save &as...";
			this.waypointFileSaveAsToolStripMenuItem.ToolTipText = "Save the waypoint list with a new file name";
			this.waypointFileSaveAsToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_FileSaveAs);
			// 
			// waypointToolStripMenuItem
			// 
			this.waypointToolStripMenuItem.BackColor = System.Drawing.Color.Cyan;
			this.waypointToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.waypointAddAtFixToolStripMenuItem,
            this.waypointEditToolStripMenuItem,
            this.waypointShowToolStripMenuItem,
            this.toolStripMenuItem2,
            this.waypointDeleteToolStripMenuItem});
			this.waypointToolStripMenuItem.Name = "waypointToolStripMenuItem";
			this.waypointToolStripMenuItem.Size = new System.Drawing.Size(70, 20);
			this.waypointToolStripMenuItem.Text = "&Waypoint";
			this.waypointToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Waypoint_ItemDropDownOpening);
			// 
			// waypointAddAtFixToolStripMenuItem
			// 
			this.waypointAddAtFixToolStripMenuItem.Name = "waypointAddAtFixToolStripMenuItem";
			this.waypointAddAtFixToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.waypointAddAtFixToolStripMenuItem.Text = "&Add...";
			this.waypointAddAtFixToolStripMenuItem.ToolTipText = "Add a new waypoint";
			this.waypointAddAtFixToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_Add);
			// 
			// waypointEditToolStripMenuItem
			// 
			this.waypointEditToolStripMenuItem.Enabled = false;
			this.waypointEditToolStripMenuItem.Name = "waypointEditToolStripMenuItem";
			this.waypointEditToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.waypointEditToolStripMenuItem.Text = "&Edit...";
			this.waypointEditToolStripMenuItem.ToolTipText = "Edit the selected waypoint";
			this.waypointEditToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_Edit);
			// 
			// waypointShowToolStripMenuItem
			// 
			this.waypointShowToolStripMenuItem.Enabled = false;
			this.waypointShowToolStripMenuItem.Name = "waypointShowToolStripMenuItem";
			this.waypointShowToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.waypointShowToolStripMenuItem.Text = "&Show";
			this.waypointShowToolStripMenuItem.ToolTipText = "Show the select waypoint\r\ncentered in the track plot";
			this.waypointShowToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_Show);
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new System.Drawing.Size(113, 6);
			// 
			// waypointDeleteToolStripMenuItem
			// 
			this.waypointDeleteToolStripMenuItem.Enabled = false;
			this.waypointDeleteToolStripMenuItem.Name = "waypointDeleteToolStripMenuItem";
			this.waypointDeleteToolStripMenuItem.Size = new System.Drawing.Size(116, 22);
			this.waypointDeleteToolStripMenuItem.Text = "&Delete...";
			this.waypointDeleteToolStripMenuItem.ToolTipText = "Delete the selected waypoint";
			this.waypointDeleteToolStripMenuItem.Click += new System.EventHandler(this.Waypoint_Delete);
			// 
			// openWaypointsFileDialog
			// 
			this.openWaypointsFileDialog.DefaultExt = "waypoints";
			this.openWaypointsFileDialog.Filter = "Waypoints (*.waypoints)|*.waypoints|All files(*.*)|*.*";
			this.openWaypointsFileDialog.Title = "Open a waypoint list . . .";
			// 
			// waypointFolderBrowserDialog
			// 
			this.waypointFolderBrowserDialog.Description = "Browse for waypoint list folder";
			// 
			// saveWaypointsFileDialog
			// 
			this.saveWaypointsFileDialog.DefaultExt = "waypoints";
			this.saveWaypointsFileDialog.Filter = "Waypoints (*.waypoints)|*.waypoints|All files(*.*)|*.*";
			this.saveWaypointsFileDialog.Title = "Save the waypoints as ...";
			// 
			// waypointPathNameLabel
			// 
			this.waypointPathNameLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.waypointPathNameLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.waypointPathNameLabel.Location = new System.Drawing.Point(125, 10);
			this.waypointPathNameLabel.Name = "waypointPathNameLabel";
			this.waypointPathNameLabel.Size = new System.Drawing.Size(582, 20);
			this.waypointPathNameLabel.TabIndex = 8;
			this.waypointPathNameLabel.Text = "-- no waypoint file is loaded --";
			this.waypointPathNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.waypointPathNameLabel, "The current waypoint list file name");
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(713, 9);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(51, 23);
			this.buttonClose.TabIndex = 9;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// labelWait
			// 
			this.labelWait.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.labelWait.BackColor = System.Drawing.Color.Yellow;
			this.labelWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelWait.Location = new System.Drawing.Point(307, 98);
			this.labelWait.Name = "labelWait";
			this.labelWait.Size = new System.Drawing.Size(150, 50);
			this.labelWait.TabIndex = 10;
			this.labelWait.Text = "Loading waypoints \r\nplease wait . . .";
			this.labelWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// FormWaypointListEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(765, 444);
			this.Controls.Add(this.labelWait);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.waypointPathNameLabel);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.menuStripWaypoints);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormWaypointListEditor";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " MarinePlotter Waypoints List Editor";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.contextMenuStrip.ResumeLayout(false);
			this.menuStripWaypoints.ResumeLayout(false);
			this.menuStripWaypoints.PerformLayout();
			this.ResumeLayout(false);

		}
        #endregion
        #region Local classes

        // Get form size and position from these settings
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// The saved window location is user-scoped and defaults to the screen origin.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("0, 0")]
            public Point FormLocation
            {
                get
                {
                    return ((Point)this["FormLocation"]);
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }

            /// <summary>
            /// The saved window size is user-scoped and defaults to 588 by 445.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("588, 445")]
            public Size FormSize
            {
                get
                {
                    return ((Size)this["FormSize"]);
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }

        #endregion
    }
}

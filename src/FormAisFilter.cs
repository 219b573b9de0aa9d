/*
 * Keeps a grid of per-target AIS settings and answers the plotter's questions about each target:
 * whether to draw it, what heading to hold while it is stationary and which minimum separation
 * applies. Rows are found through a dictionary keyed by MMSI. AddVessel and RemoveVessel follow
 * targets as they come and go, but rows holding settings survive and are written to an XML
 * fragment file by the host. User edits reach the target data at once through CellValueChanged,
 * and the updating flag keeps the program's own cell writes out of that path. The modified flag
 * records whether the file needs writing again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MarinePlotter
{
    /// <summary>
    /// One row per AIS target (MMSI): whether it is drawn (X), whether its vector is drawn when
    /// only selected vectors are (V), the heading held while it is stationary (COG) and its own
    /// minimum separation (Alarm). Rows holding such settings are the static filter data kept in
    /// a file in the data folder. The form also holds the vector options and the per-type minimum
    /// separations set in the type filter.
    /// </summary>
    public class FormAisFilter : Form
    {
        public FormAisFilter()
        {
            this.InitializeComponent();
            // The owner is the form activated again when this one hides in Form_Closing.
            this.Owner = ClassForms.formMarinePlotter;
            // Must follow InitializeComponent, because it writes to the controls created there.
            this.LoadFormSettings();
        }

        #region Properties and Methods
        public void FormSettingsUpgrade()
        {
            // Only the host runs Upgrade and saves the result; host and client both then reload
            // the stored values into the controls.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }
            this.LoadFormSettings();
        }

        /// <summary>
        /// Adds a row for a new target and keeps name and type up to date. The row's V setting is
        /// handed to the target, so a target met again keeps its vector choice.
        /// </summary>
        public void AddVessel(ClassAisVesselData data)
        {
            DataGridViewRow row = this.GetRow(data.mmsi);
            // Set before any cell write so CellValueChanged ignores these writes and does not push
            // them back to the target.
            this.updating = true;
            if (row == null)
            {
                // A new row starts drawn (X checked), takes the target's current vector flag, and
                // has empty COG and Alarm; the values follow the grid's column order.
                int index = this.dataGridView.Rows.Add(true, data.vectorSelected, data.mmsi, data.name, data.type, "", "");
                row = this.dataGridView.Rows[index];
                // The dictionary holds the row itself, so lookups by MMSI need no grid scan; it
                // must stay in step with the grid's rows.
                this.rows[data.mmsi] = row;
            }
            else
            {
                // Only changed values are written, so an unchanged name or type raises no cell
                // change.
                if ((string)row.Cells["ColumnName"].Value != data.name)
                {
                    row.Cells["ColumnName"].Value = data.name;
                }
                if ((string)row.Cells["ColumnType"].Value != data.type)
                {
                    row.Cells["ColumnType"].Value = data.type;
                }
                // For an existing row the flow reverses and the row's V overrides the target's
                // flag. Example: a row loaded with vector="True" makes a newly met target with
                // vectorSelected false draw its vector.
                data.vectorSelected = (bool)row.Cells["ColumnV"].Value;
            }
            this.updating = false;
        }

        /// <summary>
        /// Drops the row of a target that has gone, unless the row holds settings.
        /// </summary>
        public void RemoveVessel(string mmsi)
        {
            DataGridViewRow row = this.GetRow(mmsi);
            // A row with settings stays, so the target is still filtered when it returns and the
            // row is still written by SaveStaticFilterData. Example: a row with X unchecked keeps
            // the target hidden after it reappears.
            if (row == null || this.HasSettings(row))
            {
                return;
            }
            // Dictionary and grid are trimmed together so GetRow never returns a row that has left
            // the grid.
            this.rows.Remove(mmsi);
            this.dataGridView.Rows.Remove(row);
        }

        /// <summary>
        /// False only when the target's row is unchecked in column X.
        /// </summary>
        public bool CanDraw(string mmsi)
        {
            DataGridViewRow row = this.GetRow(mmsi);
            // A target with no row is drawn. The cast holds because both places that add rows put
            // a bool in X.
            return row == null || (bool)row.Cells["ColumnX"].Value;
        }

        /// <summary>
        /// Selects and shows the target's row.
        /// </summary>
        public void Select(ClassAisVesselData data)
        {
            // Adding first guarantees that the second lookup finds a row.
            if (this.GetRow(data.mmsi) == null)
            {
                this.AddVessel(data);
            }
            DataGridViewRow row = this.GetRow(data.mmsi);
            // Clearing first leaves this row as the only selection.
            this.dataGridView.ClearSelection();
            row.Selected = true;
            // Scrolling needs the grid on screen.
            if (this.Visible)
            {
                this.dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            }
        }

        /// <summary>
        /// The heading held for the target while it is stationary; 360 when none is held.
        /// </summary>
        public float GetStaticCOG(string mmsi)
        {
            DataGridViewRow row = this.GetRow(mmsi);
            float cog;
            if (row != null && this.TryGetCOG(row, out cog))
            {
                return cog;
            }
            // 360 lies outside the range TryGetCOG accepts, so callers can tell an absent heading
            // from any real one; an unparsable cell also yields 360.
            return 360F;
        }

        /// <summary>
        /// Holds the COG a stationary target reported as its heading. A target turning (rate of
        /// turn not 0) has no steady heading, so its held heading is cleared instead.
        /// </summary>
        public void UpdateCOG(string mmsi, float cog, int rot)
        {
            DataGridViewRow row = this.GetRow(mmsi);
            if (row == null)
            {
                return;
            }
            this.updating = true;
            // Written with one decimal in invariant culture so TryGetCOG reads it back the same on
            // any locale. Example: cog 45.26 with rot 0 is stored as "45.3"; cog 360 or rot 5
            // leaves the cell empty.
            row.Cells["ColumnCOG"].Value = (rot == 0 && cog < 360F) ? cog.ToString("F1", CultureInfo.InvariantCulture) : "";
            this.updating = false;
            // Set here because updating kept the handler that would otherwise mark the change from
            // running.
            this.modified = true;
        }

        /// <summary>
        /// Minimum separation in metres: the target's own (column Alarm), else the one set for
        /// its type, else the one the target carries.
        /// </summary>
        public uint GetMinimumSeparation(ClassAisVesselData vd)
        {
            DataGridViewRow row = this.GetRow(vd.mmsi);
            uint meters;
            // Example: an Alarm of "500" returns 500 whatever the type; an empty Alarm with a type
            // value of 200 returns 200.
            if (row != null && this.TryGetAlarm(row, out meters))
            {
                return meters;
            }
            // A null type skips the lookup, since a dictionary throws on a null key.
            if (vd.type != null && this.typeSeparation.TryGetValue(vd.type, out meters))
            {
                return meters;
            }
            return vd.minimumSeparation;
        }

        /// <summary>
        /// A type's minimum separation from the type filter; the targets of that type without
        /// their own value take it at once.
        /// </summary>
        public void SetMinimumSeparation(string type, uint value)
        {
            // Stored first so targets met later also get the type's value through
            // GetMinimumSeparation.
            this.typeSeparation[type] = value;
            foreach (string mmsi in ClassAIS.ListMMSI())
            {
                // MMSIs that Exists rejects are skipped before GetVesselData is called.
                if (!ClassAIS.Exists(mmsi))
                {
                    continue;
                }
                ClassAisVesselData data = ClassAIS.GetVesselData(mmsi);
                DataGridViewRow row = this.GetRow(mmsi);
                uint own;
                // A target with its own Alarm keeps it. A blank or unparsable Alarm, or no row at
                // all, takes the type's value, and the target's current COG is passed on
                // unchanged.
                if (data.type == type && (row == null || !this.TryGetAlarm(row, out own)))
                {
                    ClassAIS.AddVesselDataAlarmCOG(mmsi, value, data.cog);
                }
            }
        }

        /// <summary>
        /// Reads the static filter data: one &lt;ais&gt; element per MMSI.
        /// </summary>
        public void LoadStaticFilterData()
        {
            string pathname = this.GetStaticFilterPathname();
            // With no data folder or no file there is nothing to load, and no error is shown.
            if (string.IsNullOrWhiteSpace(pathname) || !File.Exists(pathname))
            {
                return;
            }
            // Fragment conformance accepts a series of ais elements with no single root, which is
            // what SaveStaticFilterData writes.
            XmlReaderSettings settings = new XmlReaderSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            // Without this, each cell write would reach CellValueChanged, mark the data modified
            // and push values to targets.
            this.updating = true;
            try
            {
                using (XmlReader reader = XmlReader.Create(pathname, settings))
                {
                    while (reader.Read())
                    {
                        if (reader.NodeType != XmlNodeType.Element || reader.Name != "ais")
                        {
                            continue;
                        }
                        // Elements without an mmsi are skipped, since the row key needs one.
                        string mmsi = reader.GetAttribute("mmsi");
                        if (string.IsNullOrWhiteSpace(mmsi))
                        {
                            continue;
                        }
                        DataGridViewRow row = this.GetRow(mmsi);
                        if (row == null)
                        {
                            // A row is made for a target not yet seen, so its settings apply when
                            // it appears.
                            row = this.dataGridView.Rows[this.dataGridView.Rows.Add(true, false, mmsi, "", "", "", "")];
                            this.rows[mmsi] = row;
                        }
                        // Missing attributes fall back to defaults: display counts as true unless
                        // it is exactly "False", vector as false unless it is exactly "True", and
                        // text cells become empty. These strings are the output of bool.ToString
                        // in the saver.
                        row.Cells["ColumnX"].Value = reader.GetAttribute("display") != "False";
                        row.Cells["ColumnV"].Value = reader.GetAttribute("vector") == "True";
                        row.Cells["ColumnName"].Value = reader.GetAttribute("name") ?? "";
                        row.Cells["ColumnType"].Value = reader.GetAttribute("type") ?? "";
                        row.Cells["ColumnCOG"].Value = reader.GetAttribute("cog") ?? "";
                        row.Cells["ColumnAlarm"].Value = reader.GetAttribute("alarm") ?? "";
                    }
                }
            }
            catch (Exception err)
            {
                // Rows read before the error stay in the grid.
                MessageBox.Show(this, pathname + "\r\n\r\n" + err.Message, "Could not read the AIS filter data");
            }
            // Reset after the try so it is cleared even after an error; modified is false because
            // the rows now match the file.
            this.updating = false;
            this.modified = false;
        }
        #endregion

        #region Private
        private DataGridViewRow GetRow(string mmsi)
        {
            DataGridViewRow row;
            // A null MMSI returns null instead of reaching TryGetValue, which throws on a null
            // key.
            if (mmsi != null && this.rows.TryGetValue(mmsi, out row))
            {
                return row;
            }
            return null;
        }

        private bool HasSettings(DataGridViewRow row)
        {
            // Any departure from the defaults counts as a setting: X unchecked, V checked, or a
            // non-blank COG or Alarm. Name and type never count.
            return !(bool)row.Cells["ColumnX"].Value || (bool)row.Cells["ColumnV"].Value ||
                !string.IsNullOrWhiteSpace(row.Cells["ColumnCOG"].Value as string) ||
                !string.IsNullOrWhiteSpace(row.Cells["ColumnAlarm"].Value as string);
        }

        private bool TryGetCOG(DataGridViewRow row, out float cog)
        {
            // Parsed in invariant culture to match UpdateCOG's format; a null or blank cell fails.
            // Example: "359.9" passes, while "360" and "-1" fail the range check.
            return float.TryParse(row.Cells["ColumnCOG"].Value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out cog) &&
                cog >= 0F && cog < 360F;
        }

        private bool TryGetAlarm(DataGridViewRow row, out uint meters)
        {
            // Integer style allows a sign and surrounding spaces but no decimals. Example: "150"
            // gives 150; "12.5" fails, and so does "-3", which has no uint value.
            return uint.TryParse(row.Cells["ColumnAlarm"].Value as string, NumberStyles.Integer, CultureInfo.InvariantCulture, out meters);
        }

        private string GetStaticFilterPathname()
        {
            string folder = ClassRegistry.GetMarinePlotterDataFolder();
            // Without an existing data folder, the load and save methods both return early on the
            // empty result.
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                return "";
            }
            return Path.Combine(folder, "AisStaticFilter.xml");
        }

        /// <summary>
        /// Writes the rows that hold settings.
        /// </summary>
        private void SaveStaticFilterData()
        {
            string pathname = this.GetStaticFilterPathname();
            if (string.IsNullOrWhiteSpace(pathname))
            {
                return;
            }
            // Fragment output allows several top-level ais elements with no root, the shape
            // LoadStaticFilterData reads.
            XmlWriterSettings settings = new XmlWriterSettings
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IndentChars = "  ",
                Indent = true,
            };
            try
            {
                // The file is rewritten whole, so rows that lost their settings drop out of it.
                using (XmlWriter writer = XmlWriter.Create(pathname, settings))
                {
                    foreach (DataGridViewRow row in this.dataGridView.Rows)
                    {
                        if (!this.HasSettings(row))
                        {
                            continue;
                        }
                        writer.WriteStartElement("ais");
                        writer.WriteAttributeString("mmsi", (string)row.Cells["ColumnMMSI"].Value);
                        writer.WriteAttributeString("name", row.Cells["ColumnName"].Value as string ?? "");
                        writer.WriteAttributeString("type", row.Cells["ColumnType"].Value as string ?? "");
                        // bool.ToString gives "True" or "False", the exact strings the loader
                        // compares against.
                        writer.WriteAttributeString("display", ((bool)row.Cells["ColumnX"].Value).ToString());
                        writer.WriteAttributeString("vector", ((bool)row.Cells["ColumnV"].Value).ToString());
                        writer.WriteAttributeString("cog", row.Cells["ColumnCOG"].Value as string ?? "");
                        writer.WriteAttributeString("alarm", row.Cells["ColumnAlarm"].Value as string ?? "");
                        writer.WriteEndElement();
                    }
                }
                // Cleared only after the writer has finished without error, so a failed write is
                // tried again on the next save.
                this.modified = false;
            }
            catch (Exception err)
            {
                // On failure modified stays true and the error goes only to the console.
                Console.WriteLine("ERROR: FormAisFilter.SaveStaticFilterData {0} ... {1}", pathname, err.Message);
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Check boxes take effect on the click, not when the cell is left.
        /// </summary>
        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.dataGridView.IsCurrentCellDirty && this.dataGridView.CurrentCell is DataGridViewCheckBoxCell)
            {
                // Committing raises CellValueChanged at once, which is where X and V changes take
                // effect.
                this.dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// A value the user changed goes to the target at once. COG and Alarm take a number or
        /// nothing; anything else is cleared.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Program writes and header events (row index -1) are ignored.
            if (this.updating || e.RowIndex < 0)
            {
                return;
            }
            DataGridViewRow row = this.dataGridView.Rows[e.RowIndex];
            string mmsi = (string)row.Cells["ColumnMMSI"].Value;
            string column = this.dataGridView.Columns[e.ColumnIndex].Name;
            // Set before validation, so even a rejected entry marks the file for writing.
            this.modified = true;

            float cog;
            uint meters;
            // An invalid COG is blanked. Setting the cell re-enters this handler with a blank
            // value, which passes the check, so the nested call finishes the work. Example: typing
            // "400" clears the cell.
            if (column == "ColumnCOG" && !this.TryGetCOG(row, out cog) && !string.IsNullOrWhiteSpace(row.Cells[e.ColumnIndex].Value as string))
            {
                row.Cells[e.ColumnIndex].Value = "";
                return;
            }
            // Same pattern as COG: in the nested call the blank Alarm reaches the target update
            // below.
            if (column == "ColumnAlarm" && !this.TryGetAlarm(row, out meters) && !string.IsNullOrWhiteSpace(row.Cells[e.ColumnIndex].Value as string))
            {
                row.Cells[e.ColumnIndex].Value = "";
                return;
            }

            // Edits for a target that is not present change only the row, which keeps them until
            // the target appears.
            if (ClassAIS.Exists(mmsi))
            {
                ClassAisVesselData data = ClassAIS.GetVesselData(mmsi);
                if (column == "ColumnV")
                {
                    data.vectorSelected = (bool)row.Cells["ColumnV"].Value;
                }
                else if (column == "ColumnCOG" && data.sog == 0F && this.TryGetCOG(row, out cog))
                {
                    // A held COG is sent only while the target's speed over ground is 0; otherwise
                    // the edit stays in the row for GetStaticCOG.
                    ClassAIS.AddVesselDataAlarmCOG(mmsi, data.minimumSeparation, cog);
                }
                else if (column == "ColumnAlarm")
                {
                    // A blank or unparsable Alarm sends ClassAIS.DefaultMinimumSeparation, along
                    // with the target's current COG.
                    ClassAIS.AddVesselDataAlarmCOG(mmsi, this.TryGetAlarm(row, out meters) ? meters : ClassAIS.DefaultMinimumSeparation, data.cog);
                }
            }
            // A redraw also covers X changes, which CanDraw reads from the row when drawing.
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Vector_Changed(object sender, EventArgs e)
        {
            // Shared by the vector radio buttons, the length and CROT. The plotter reads these
            // public controls, so a redraw is all that is needed. vectorNone needs no handler,
            // because checking it unchecks All or Selected, whose event fires.
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            // Reload discards values held in memory and reads the stored ones.
            this.formSettings.Reload();
            Size size = this.formSettings.FormSize;
            // GetValidFormLocation receives the size by ref and may change it, so Size is set from
            // it afterwards.
            this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, ref size, true);
            this.Size = size;
            this.vectorAll.Checked = this.formSettings.VectorAll;
            this.vectorSelected.Checked = this.formSettings.VectorSelected;
            // None is not stored; it is checked only when neither stored flag is set.
            this.vectorNone.Checked = !this.formSettings.VectorAll && !this.formSettings.VectorSelected;
            // Clamped to the control's 1 to 60 range, because assigning a NumericUpDown a value
            // outside its range throws. Example: a stored 0 becomes 1.
            this.numericVectorLength.Value = Math.Max(this.numericVectorLength.Minimum, Math.Min(this.numericVectorLength.Maximum, this.formSettings.VectorLength));
            this.checkBoxCROT.Checked = this.formSettings.CROT;
        }

        /// <summary>
        /// Clients never save; only the host writes the settings and the static filter data.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restoring the normal state first means the stored location and size are those of the
            // normal window.
            this.WindowState = FormWindowState.Normal;
            this.formSettings.FormLocation = this.Location;
            this.formSettings.FormSize = this.Size;
            this.formSettings.VectorAll = this.vectorAll.Checked;
            this.formSettings.VectorSelected = this.vectorSelected.Checked;
            this.formSettings.VectorLength = this.numericVectorLength.Value;
            this.formSettings.CROT = this.checkBoxCROT.Checked;
            this.formSettings.Save();
            // The file is written only when rows have changed since the last load or successful
            // save.
            if (this.modified)
            {
                this.SaveStaticFilterData();
            }
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, which saves the settings.
            this.Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Runs on every close, so the host stores settings each time the window is closed.
            this.SaveFormSettings();
            // Closing only hides the form so its rows live on.
            e.Cancel = true;
            this.Hide();
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
            else
            {
                Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }
        #endregion

        #region Shutdown
        public void FormFinalClose()
        {
            // Settings are saved here and again in Form_Closing, which Close raises.
            this.SaveFormSettings();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the tool tip; the base Form disposes the child controls.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        /// <summary>
        /// The column Name values set here are the strings every cell lookup uses, and the Rows.Add
        /// calls pass values in this column order. MMSI, Name and Type are read-only, so only X, V,
        /// COG and Alarm are edited by the user.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.dataGridView = new DataGridView();
            this.ColumnX = new DataGridViewCheckBoxColumn();
            this.ColumnV = new DataGridViewCheckBoxColumn();
            this.ColumnMMSI = new DataGridViewTextBoxColumn();
            this.ColumnName = new DataGridViewTextBoxColumn();
            this.ColumnType = new DataGridViewTextBoxColumn();
            this.ColumnCOG = new DataGridViewTextBoxColumn();
            this.ColumnAlarm = new DataGridViewTextBoxColumn();
            this.groupBoxVector = new GroupBox();
            this.vectorAll = new RadioButton();
            this.vectorSelected = new RadioButton();
            this.vectorNone = new RadioButton();
            this.labelVectorLength = new Label();
            this.numericVectorLength = new NumericUpDown();
            this.checkBoxCROT = new CheckBox();
            this.buttonClose = new Button();
            ((ISupportInitialize)this.dataGridView).BeginInit();
            ((ISupportInitialize)this.numericVectorLength).BeginInit();
            this.groupBoxVector.SuspendLayout();
            this.SuspendLayout();
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnV,
            this.ColumnMMSI,
            this.ColumnName,
            this.ColumnType,
            this.ColumnCOG,
            this.ColumnAlarm});
            this.dataGridView.Location = new Point(12, 12);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new Size(536, 300);
            this.dataGridView.TabIndex = 0;
            this.dataGridView.CellValueChanged += this.DataGridView_CellValueChanged;
            this.dataGridView.CurrentCellDirtyStateChanged += this.DataGridView_CurrentCellDirtyStateChanged;
            this.ColumnX.HeaderText = @"X";
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ToolTipText = "If checked, the target is drawn";
            this.ColumnX.Width = 25;
            this.ColumnV.HeaderText = @"V";
            this.ColumnV.Name = "ColumnV";
            this.ColumnV.ToolTipText = "If checked, the target's vector is drawn\r\nwhen only selected vectors are drawn";
            this.ColumnV.Width = 25;
            this.ColumnMMSI.HeaderText = @"MMSI";
            this.ColumnMMSI.Name = "ColumnMMSI";
            this.ColumnMMSI.ReadOnly = true;
            this.ColumnMMSI.Width = 75;
            this.ColumnName.HeaderText = @"Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.Width = 130;
            this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnType.HeaderText = @"Type";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnCOG.HeaderText = @"COG";
            this.ColumnCOG.Name = "ColumnCOG";
            this.ColumnCOG.ToolTipText = "Heading drawn while the target is stationary,\r\n0 to 359.9 degrees; empty for none";
            this.ColumnCOG.Width = 45;
            this.ColumnAlarm.HeaderText = @"Alarm";
            this.ColumnAlarm.Name = "ColumnAlarm";
            this.ColumnAlarm.ToolTipText = "The target's minimum separation in meters;\r\nempty for the value of its type";
            this.ColumnAlarm.Width = 50;
            this.groupBoxVector.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.groupBoxVector.Controls.Add(this.vectorAll);
            this.groupBoxVector.Controls.Add(this.vectorSelected);
            this.groupBoxVector.Controls.Add(this.vectorNone);
            this.groupBoxVector.Controls.Add(this.labelVectorLength);
            this.groupBoxVector.Controls.Add(this.numericVectorLength);
            this.groupBoxVector.Location = new Point(12, 318);
            this.groupBoxVector.Name = "groupBoxVector";
            this.groupBoxVector.Size = new Size(400, 48);
            this.groupBoxVector.TabIndex = 1;
            this.groupBoxVector.TabStop = false;
            this.groupBoxVector.Text = @"Vectors";
            this.vectorAll.AutoSize = true;
            this.vectorAll.Location = new Point(10, 20);
            this.vectorAll.Name = "vectorAll";
            this.vectorAll.TabIndex = 0;
            this.vectorAll.Text = @"&All";
            this.vectorAll.CheckedChanged += this.Vector_Changed;
            this.vectorSelected.AutoSize = true;
            this.vectorSelected.Location = new Point(60, 20);
            this.vectorSelected.Name = "vectorSelected";
            this.vectorSelected.TabIndex = 1;
            this.vectorSelected.Text = @"&Selected (V)";
            this.vectorSelected.CheckedChanged += this.Vector_Changed;
            this.vectorNone.AutoSize = true;
            this.vectorNone.Location = new Point(160, 20);
            this.vectorNone.Name = "vectorNone";
            this.vectorNone.TabIndex = 2;
            this.vectorNone.Text = @"&None";
            this.labelVectorLength.AutoSize = true;
            this.labelVectorLength.Location = new Point(225, 22);
            this.labelVectorLength.Name = "labelVectorLength";
            this.labelVectorLength.TabIndex = 3;
            this.labelVectorLength.Text = @"&Length (min)";
            this.numericVectorLength.Location = new Point(320, 19);
            this.numericVectorLength.Minimum = 1;
            this.numericVectorLength.Maximum = 60;
            this.numericVectorLength.Value = 6;
            this.numericVectorLength.Name = "numericVectorLength";
            this.numericVectorLength.Size = new Size(50, 20);
            this.numericVectorLength.TabIndex = 4;
            this.toolTip.SetToolTip(this.numericVectorLength, "Minutes of travel a vector shows");
            this.numericVectorLength.ValueChanged += this.Vector_Changed;
            this.checkBoxCROT.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.checkBoxCROT.AutoSize = true;
            this.checkBoxCROT.Location = new Point(12, 374);
            this.checkBoxCROT.Name = "checkBoxCROT";
            this.checkBoxCROT.TabIndex = 2;
            this.checkBoxCROT.Text = @"&Computed rate of turn (experimental)";
            this.toolTip.SetToolTip(this.checkBoxCROT, "Turn rate computed from the course changes;\r\nvectors and CPA follow the turn.");
            this.checkBoxCROT.UseVisualStyleBackColor = true;
            this.checkBoxCROT.CheckedChanged += this.Vector_Changed;
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(497, 370);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(51, 23);
            this.buttonClose.TabIndex = 3;
            this.buttonClose.Text = @"Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += this.Form_Close;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(560, 405);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.groupBoxVector);
            this.Controls.Add(this.checkBoxCROT);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(440, 250);
            this.Name = "FormAisFilter";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = @"AIS Target Filter";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += this.Form_Closing;
            this.HelpRequested += this.Help_Requested;
            ((ISupportInitialize)this.dataGridView).EndInit();
            ((ISupportInitialize)this.numericVectorLength).EndInit();
            this.groupBoxVector.ResumeLayout(false);
            this.groupBoxVector.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Rows are added only by AddVessel and LoadStaticFilterData and removed only by
        /// RemoveVessel, each of which updates both this dictionary and the grid.
        /// </summary>
        private readonly Dictionary<string, DataGridViewRow> rows = new Dictionary<string, DataGridViewRow>();
        /// <summary>
        /// Type name to minimum separation in metres, written by SetMinimumSeparation and read by
        /// GetMinimumSeparation.
        /// </summary>
        private readonly Dictionary<string, uint> typeSeparation = new Dictionary<string, uint>();
        /// <summary>
        /// Set while the program itself writes cells, so CellValueChanged handles user edits only.
        /// </summary>
        private bool updating = false;
        /// <summary>
        /// True when the rows differ from the file. User edits and UpdateCOG set it; a load or a
        /// successful save clears it.
        /// </summary>
        private bool modified = false;
        /// <summary>
        /// Created once; LoadFormSettings reloads it into the controls and SaveFormSettings copies
        /// them back.
        /// </summary>
        protected Settings formSettings = new Settings();

        private IContainer components;
        private ToolTip toolTip;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewCheckBoxColumn ColumnV;
        private DataGridViewTextBoxColumn ColumnMMSI;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnCOG;
        private DataGridViewTextBoxColumn ColumnAlarm;
        private GroupBox groupBoxVector;
        public RadioButton vectorAll;
        public RadioButton vectorSelected;
        private RadioButton vectorNone;
        private Label labelVectorLength;
        public NumericUpDown numericVectorLength;
        public CheckBox checkBoxCROT;
        private Button buttonClose;
        #endregion

        #region Settings
        /// <summary>
        /// User settings, for external use.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue(@"-1, -1")]
            public Point FormLocation
            {
                get { return ((Point)this["FormLocation"]); }
                set { this["FormLocation"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("576, 444")]
            public Size FormSize
            {
                get { return ((Size)this["FormSize"]); }
                set { this["FormSize"] = (value); }
            }

            /// <summary>
            /// With VectorAll true and VectorSelected false by default, all vectors are drawn until
            /// the user changes this.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool VectorAll
            {
                get { return ((bool)this["VectorAll"]); }
                set { this["VectorAll"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool VectorSelected
            {
                get { return ((bool)this["VectorSelected"]); }
                set { this["VectorSelected"] = (value); }
            }

            /// <summary>
            /// Kept as decimal to match NumericUpDown.Value; LoadFormSettings clamps it into the
            /// control's range.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("6")]
            public decimal VectorLength
            {
                get { return ((decimal)this["VectorLength"]); }
                set { this["VectorLength"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool CROT
            {
                get { return ((bool)this["CROT"]); }
                set { this["CROT"] = (value); }
            }
        }
        #endregion
    }
}

/*
 * Manages a scenario of simulated AIS targets held in ClassAisSimulator.Items, keyed by MMSI, and
 * copies them into the ClassAIS vessel records so the plotter draws them. File menu handlers open,
 * save and close scenarios through ClassAisSimulator, then rebuild the grid with RefreshTable. The
 * AIS and context menus create, edit, remove or center on one target at a time, sharing a single
 * editor form that is shown modelessly and polled until it hides. Start arms a one-second timer
 * that moves each target along its route, while a one-minute timer, enabled from construction,
 * timestamps every item. Closing only hides the form; FormFinalClose removes that handler for the
 * real close.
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
    /// <summary>
    /// Scenario contents live in the static ClassAisSimulator and ClassAIS; this form holds only
    /// the grid rows, the two timers, the shared editor and its persisted window settings.
    /// </summary>
    public class FormAisSimulator : Form
    {
        /// <summary>
        /// Holds the tooltip, context menu and both timers, so Dispose releases them together.
        /// </summary>
        private IContainer components = null;
        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        /// <summary>
        /// One editor instance serves both create and edit. Its data field is null for a new target
        /// and refers to the ClassAIS vessel record when editing. EnableMenu also reads that
        /// record's modified flag.
        /// </summary>
        private readonly FormAisSimulatorEditor formAisSimulatorEditor = new FormAisSimulatorEditor();
        /// <summary>
        /// Per-user settings for window location, size and auto-open, reloaded by LoadFormSettings
        /// and written by SaveFormSettings.
        /// </summary>
        protected Settings formSettings = new Settings();
        private ToolStrip toolStrip;
        private ToolStripDropDownButton fileMenu;
        private ToolStripMenuItem fileNew;
        private ToolStripMenuItem fileOpen;
        private ToolStripMenuItem fileClose;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem fileSave;
        private ToolStripMenuItem fileSaveAs;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem fileExit;
        private ToolStripDropDownButton aisMenu;
        private ToolStripMenuItem aisAdd;
        private ToolStripMenuItem aisRemove;
        private ToolStripMenuItem aisEdit;
        private DataGridView dataGridView;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton bnAdd;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuAisRemove;
        private ToolStripMenuItem menuAisEdit;
        private ToolStripMenuItem menuAisAdd;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem fileAutoOpen;
        private ToolStripButton bnStartStop;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripButton bnReset;
        /// <summary>
        /// Start time of the current simulator period. Timer_Simulator subtracts it from now to get
        /// elapsed hours; for example, a tick 1.2 s after the reset gives t.TotalHours of about
        /// 0.000333.
        /// </summary>
        private DateTime interval = DateTime.Now;
        private Timer timer_Simulator;
        private ToolStripMenuItem menuAisGoTo;
        private ToolStripMenuItem aisGoTo;
        /// <summary>
        /// X, R and T sit at column indexes 0 to 2, the only columns DataGridView_CellContentClick
        /// acts on.
        /// </summary>
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewCheckBoxColumn ColumnR;
        private DataGridViewCheckBoxColumn ColumnT;
        private DataGridViewTextBoxColumn ColumnMMSI;
        private DataGridViewTextBoxColumn ColumnName;
        private DataGridViewTextBoxColumn ColumnType;
        /// <summary>
        /// Created enabled with a 60000 ms interval, so it runs whether or not the simulation is
        /// started.
        /// </summary>
        private Timer timer_KeepAlive;
        private ToolStripMenuItem fileReopen;

        /// <summary>
        /// Settings are loaded after InitializeComponent so the stored location and size replace
        /// the designer values. The owner is the main plotter form, which Form_Closing reactivates.
        /// </summary>
        public FormAisSimulator()
        {
            this.InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            this.LoadFormSettings();
        }

        /// <summary>
        /// Only the host instance upgrades and saves the stored settings. Every instance then
        /// reloads them and reapplies location and size.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }

            this.LoadFormSettings();
        }

        /// <summary>
        /// Header clicks (row index -1) and the three text columns are ignored, as are rows whose
        /// MMSI is no longer in the scenario.
        /// </summary>
        private void DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || (e.ColumnIndex != 0 && e.ColumnIndex != 1 && e.ColumnIndex != 2))
                return;

            var mmsi = (string)this.dataGridView.Rows[e.RowIndex].Cells["ColumnMMSI"].Value;
            if (!ClassAisSimulator.Items.ContainsKey(mmsi))
                return;

            // Commits the pending checkbox toggle, so the cell value read below is already the new
            // state.
            this.dataGridView.EndEdit();
            var cell = this.dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];

            var checkBox = (bool)cell.Value;
            if (cell.ColumnIndex == this.ColumnX.Index)
            {
                // The X column controls both drawing and simulation of the target.
                ClassAisSimulator.Items[mmsi].data.visible = checkBox;
                ClassAisSimulator.Items[mmsi].Simulate = checkBox;
            }
            else if (cell.ColumnIndex == this.ColumnR.Index)
            {
                ClassAisSimulator.Items[mmsi].data.drawRoute = checkBox;
            }
            else if (cell.ColumnIndex == this.ColumnT.Index)
            {
                ClassAisSimulator.Items[mmsi].data.drawTail = checkBox;
                // Unchecking the tail discards the segments collected so far, so turning it back
                // on starts a new tail.
                if (!checkBox)
                    ClassAisSimulator.Items[mmsi].data.Tail.segments.Clear();
            }
            else
                return;

            // Marking the scenario modified enables Save in EnableMenu; the overlay is then
            // redrawn with the new flags.
            ClassAisSimulator.Modified = true;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Simulator_StartStop(object sender, EventArgs e)
        {
            // The button text serves as the run state: "&Start" means stopped. StartSimulator and
            // StopSimulator set this exact text, so changing it means changing this test too.
            if (this.bnStartStop.Text == "&Start")
            {
                this.StartSimulator();
                return;
            }

            this.StopSimulator();
        }

        private void Simulator_Reset(object sender, EventArgs e)
        {
            this.ResetSimulator();
        }

        /// <summary>
        /// Only items marked Simulate are touched. Each route is reinitialized from its data with
        /// the given reset flag, its tail is emptied, and its status is blanked, which clears an
        /// earlier "Arrived".
        /// </summary>
        private void InitializeSimulator(bool reset = false)
        {
            foreach (var key in ClassAisSimulator.Items.Keys)
            {
                var item = ClassAisSimulator.Items[key];
                if (!item.Simulate) continue;

                item.data.route.Initialize(item.data, reset);
                item.data.Tail.segments.Clear();
                item.data.status = "";
            }
        }

        /// <summary>
        /// Rebuilds the grid in the dictionary's key order and syncs each item into ClassAIS. An
        /// existing record gets position, type, dimensions, draft and name copied from the
        /// scenario; a missing one is created by two AddVesselData calls, first with position and
        /// then with an empty name and the type.
        /// </summary>
        private void RefreshTable()
        {
            this.dataGridView.Rows.Clear();
            foreach (var key in ClassAisSimulator.Items.Keys)
            {
                var item = ClassAisSimulator.Items[key];
                var data = item.data;

                if (ClassAIS.Exists(key))
                {
                    // Must transfer the values of the selected parameters from the simulator over to the database
                    var aisVesselData = ClassAIS.GetVesselData(key);
                    aisVesselData.lat = data.lat;
                    aisVesselData.lon = data.lon;
                    aisVesselData.type = data.type;
                    aisVesselData.dimBow = data.dimBow;
                    aisVesselData.dimPort = data.dimPort;
                    aisVesselData.dimStern = data.dimStern;
                    aisVesselData.dimStarboard = data.dimStarboard;
                    // Both the database record and the scenario data are flagged as
                    // simulator-generated.
                    aisVesselData.simulator = data.simulator = true; //Mark the AIS vessel signal as generated by the simulator.
                    aisVesselData.draft = data.draft;
                    aisVesselData.name = data.name;
                }
                else
                {
                    ClassAIS.AddVesselData(data.mmsi, data.lat, data.lon);
                    ClassAIS.AddVesselData(data.mmsi, "", data.type);
                }

                // Add the records to the table: one value for each of its six columns (Mono
                // rejects values beyond the last column).
                var index = this.dataGridView.Rows.Add(
                    item.Simulate,
                    data.drawRoute,
                    data.drawTail,
                    data.mmsi,
                    data.name,
                    data.type
                );

                // Disable route and tail for nav aid and platform
                if (data.type != "Nav-Aid" && data.type != "Platform")
                    continue;

                // Nav-Aid and Platform rows cannot toggle route or tail. Cells, grid values and
                // the scenario flags are all forced to false so they agree.
                this.dataGridView.Rows[index].Cells["ColumnR"].ReadOnly = true;
                this.dataGridView.Rows[index].Cells["ColumnT"].ReadOnly = true;
                this.dataGridView.Rows[index].Cells["ColumnR"].Value = false;
                this.dataGridView.Rows[index].Cells["ColumnT"].Value = false;
                data.drawRoute = false;
                data.drawTail = false;
            }

            // No row is left selected after a rebuild, so Edit, Remove and Go to are disabled
            // until the user picks a row.
            this.dataGridView.ClearSelection();
        }

        private void EnableMenu()
        {
            // File and AIS actions need a new or open scenario. Save also needs unsaved changes in
            // the scenario or in the editor's record. && binds tighter than ||, so the null check
            // guards only the editor test.
            var enabled = ClassAisSimulator.IsNew || ClassAisSimulator.IsOpen;
            this.aisMenu.Enabled = enabled;
            this.bnAdd.Enabled = enabled;
            this.bnStartStop.Enabled = enabled;
            this.fileClose.Enabled = enabled;
            this.fileReopen.Enabled = enabled;
            this.fileSaveAs.Enabled = enabled;
            this.fileSave.Enabled =
                ClassAisSimulator.Modified ||
                this.formAisSimulatorEditor.data != null && this.formAisSimulatorEditor.data.modified;
        }

        /// <summary>
        /// Adding, editing, removing and reset are locked while running. Resetting interval here
        /// makes the first tick measure from Start, not from the last Stop. ClassAIS input is then
        /// enabled.
        /// </summary>
        public void StartSimulator()
        {
            this.bnAdd.Enabled = false;
            this.aisMenu.Enabled = false;
            this.bnReset.Enabled = false;
            this.contextMenuStrip.Enabled = false;

            this.bnStartStop.Text = "&Stop";
            this.bnStartStop.BackColor = Color.Pink;

            this.interval = DateTime.Now;
            this.timer_Simulator.Start();

            ClassAisSimulator.Started = true;
            ClassAIS.SetEnabled(true);
        }

        /// <summary>
        /// The timer stops first, so no tick runs while the controls are re-enabled. ClassAIS stays
        /// enabled if the serial port checkbox on formAIS is checked, because live input may still
        /// need it.
        /// </summary>
        public void StopSimulator()
        {
            this.timer_Simulator.Stop();

            this.bnAdd.Enabled = true;
            this.aisMenu.Enabled = true;
            this.bnReset.Enabled = true;
            this.contextMenuStrip.Enabled = true;
            ClassAisSimulator.Started = false;
            
            if (!ClassForms.formAIS.SerialPortEnabledCheckBox.Checked)
                ClassAIS.SetEnabled(false);

            this.bnStartStop.Text = "&Start";
            this.bnStartStop.BackColor = Color.LightGreen;
        }

        /// <summary>
        /// Reset disables itself. Only StopSimulator enables it again, and StartSimulator also
        /// disables it.
        /// </summary>
        public void ResetSimulator()
        {
            this.bnReset.Enabled = false;
            this.InitializeSimulator(true);
        }

        public FormAisSimulatorEditor GetEditor()
        {
            return this.formAisSimulatorEditor;
        }

        private void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Edit, Remove and Go to need a selected cell; Add is always available.
            this.menuAisEdit.Enabled = this.dataGridView.SelectedCells.Count > 0;
            this.menuAisRemove.Enabled = this.dataGridView.SelectedCells.Count > 0;
            this.menuAisGoTo.Enabled = this.dataGridView.SelectedCells.Count > 0;
        }

        /// <summary>
        /// The timer is stopped for the whole pass and restarted at the end with a fresh interval,
        /// so passes never overlap and processing time is not counted as sailing time. Positions
        /// are read and written on the ClassAIS record, not the Items entry.
        /// </summary>
        private void Timer_Simulator(object sender, EventArgs e)
        {
            this.timer_Simulator.Stop();
            var t = DateTime.Now - this.interval;

            foreach (var key in ClassAisSimulator.Items.Keys)
            {
                // Simulate object
                if (ClassAIS.Exists(key))
                {
                    var data = ClassAIS.GetVesselData(key);
                    // A target moves only if it has speed and route points. An arrived target has
                    // sog 0, so it stays put until the route is reinitialized and speed is
                    // restored.
                    if (data.sog > 0 && data.route.points.Count > 0)
                    {
                        var lat = data.lat;
                        var lon = data.lon;
                        var route = data.route;

                        Console.WriteLine($@"MMSI: {key} SOG {data.sog:F1} COG {data.cog:F1}");
                        // Dead reckoning: the position advances along cog by sog times the elapsed
                        // hours.
                        ClassMercatorProjection.GetNextLatLon(data.sog, data.cog, t.TotalHours, ref lat, ref lon);
                        data.lat = lat;
                        data.lon = lon;
                        // A moved target gets its tail and CPA update as a received one does.
                        ClassAisTail.Update(data);
                        ClassCPA.AddTarget(data);

                        // With no current waypoint, one is fetched. If the route still has none,
                        // the target is stopped and marked arrived, and the rest of this pass is
                        // skipped for it.
                        if (route.NextPoint == null)
                        {
                            data.route.GetNextPoint();
                            if (route.NextPoint == null)
                            {
                                Console.WriteLine(@"Arrived.");
                                data.status = "Arrived";
                                data.route.DTG = 0;
                                data.sog = 0;
                                continue;
                            }
                        }

                        var tlat = route.NextPoint.lat;
                        var tlon = route.NextPoint.lon;
                        // Distance in km from the moved position to the current waypoint.
                        var dtg = ClassMercatorProjection.GetDistance(data.lat, data.lon, tlat, tlon);

                        if (data.route.DTG < double.MaxValue)
                            Console.WriteLine($"DTG {dtg:F3} Km prior {data.route.DTG:F3} Km");
                        else
                            Console.WriteLine($"DTG {dtg:F3} Km");

                        // DTG keeps the smallest distance seen to this waypoint, so a distance
                        // that grows means the waypoint has been passed. Example: a prior DTG of
                        // 0.40 and a new 0.35 stores 0.35; a next value of 0.38 is not smaller, so
                        // the next waypoint is taken.
                        if (dtg < data.route.DTG)
                            data.route.DTG = dtg;
                        else // We have passed the waypoint
                        {
                            route.GetNextPoint();
                            if (route.NextPoint == null)
                            {
                                Console.WriteLine(@"Arrived.");
                                data.status = "Arrived";
                                data.route.DTG = 0;
                                data.sog = 0;
                            }
                            else
                            {
                                tlat = route.NextPoint.lat;
                                tlon = route.NextPoint.lon;
                                // DTG goes back to double.MaxValue so the first distance to the
                                // new waypoint is always accepted. Course is recomputed only here,
                                // when the waypoint changes.
                                data.route.DTG = double.MaxValue;
                                data.cog = (float)ClassMercatorProjection.GetBearing(data.lat, data.lon, tlat, tlon);
                            }
                        }
                    }
                }
                else // The AIS target has been removed be the user, re-entry attempt
                {
                    if (!ClassAisSimulator.Items.ContainsKey(key))
                        continue;

                    // Only targets marked Simulate are passed back to ClassAIS.IsOutOfRange.
                    var item = ClassAisSimulator.Items[key];
                    if (item.Simulate)
                        ClassAIS.IsOutOfRange(item.data);
                }
            }

            this.interval = DateTime.Now;
            this.timer_Simulator.Start();
        }

        private void Timer_KeepAlive(object sender, EventArgs e)
        {
            // Stopped and restarted around the pass, as in Timer_Simulator. Every item is stamped
            // with the current UTC time, simulated or not, while only simulated ones go to
            // IsOutOfRange.
            this.timer_KeepAlive.Stop();
            foreach (var key in ClassAisSimulator.Items.Keys)
            {
                var item = ClassAisSimulator.Items[key];
                item.data.timeModified = DateTime.UtcNow;
                if (item.Simulate)
                    ClassAIS.IsOutOfRange(item.data);
            }

            this.timer_KeepAlive.Start();
        }

        private void File_DropDownOpening(object sender, EventArgs e)
        {
            // Refreshes enabled states each time the File menu opens, so Save reflects edits made
            // since the last opening.
            this.EnableMenu();
        }

        private void File_New(object sender, EventArgs e)
        {
            // Clears the grid before ClassAisSimulator.FileNew, so no rows from the previous
            // scenario remain.
            this.dataGridView.Rows.Clear();
            ClassAisSimulator.FileNew();
            this.EnableMenu();
        }

        private void File_Open(object sender, EventArgs e)
        {
            // Overlay and grid are rebuilt only when the open succeeds; menu states are updated
            // either way.
            if (ClassAisSimulator.FileOpen())
            {
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                this.RefreshTable();
            }

            this.EnableMenu();
        }

        private void File_Reopen(object sender, EventArgs e)
        {
            // Same flow as File_Open, using ClassAisSimulator.FileReopen.
            if (ClassAisSimulator.FileReopen())
            {
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                this.RefreshTable();
            }

            this.EnableMenu();
        }

        private void File_AutoOpen(object sender, EventArgs e)
        {
            // The choice is kept only in memory here; SaveFormSettings persists it when the form
            // hides or finally closes.
            this.fileAutoOpen.Checked = !this.fileAutoOpen.Checked;
            this.formSettings.AutoOpen = this.fileAutoOpen.Checked;
        }

        private void File_Close(object sender, EventArgs e)
        {
            // Stops the simulation first so no tick runs against a closing scenario. Each key
            // still in Items after FileClose is then removed from the AIS filter form.
            this.StopSimulator();
            ClassAisSimulator.FileClose();
            this.dataGridView.Rows.Clear();
            foreach (var key in ClassAisSimulator.Items.Keys)
            {
                ClassForms.formAisFilter.RemoveVessel(key);
            }
            this.EnableMenu();
        }

        private void File_Save(object sender, EventArgs e)
        {
            // The editor's modified flag is cleared only when the save succeeds, so EnableMenu
            // keeps Save enabled after a failure.
            if (ClassAisSimulator.FileSave() && this.formAisSimulatorEditor.data != null)
                this.formAisSimulatorEditor.data.modified = false;
        }

        private void File_SaveAs(object sender, EventArgs e)
        {
            ClassAisSimulator.FileSaveAs();
        }

        private void File_Exit(object sender, EventArgs e)
        {
            // Prompts to save, then calls Close, which goes through Form_Closing and only hides
            // the form.
            ClassAisSimulator.ShouldSave();
            this.Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            // GetValidFormLocation receives the stored size by ref and can change it, so the size
            // is applied after the location is chosen.
            this.formSettings.Reload();
            var size = this.formSettings.FormSize;
            this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, ref size, true);
            this.Size = size;
        }

        private void SaveFormSettings()
        {
            // Client instances never write settings.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            // Restoring the normal state first means Location and Size record the normal window
            // bounds.
            this.WindowState = FormWindowState.Normal;
            this.formSettings.FormLocation = this.Location;
            this.formSettings.FormSize = this.Size;
            this.formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            // Shown before any auto-open. The auto-open runs only when the setting is on and no
            // scenario is open or new.
            this.Show();
            this.fileAutoOpen.Checked = this.formSettings.AutoOpen;
            if (!ClassAisSimulator.IsOpen && !ClassAisSimulator.IsNew && this.formSettings.AutoOpen)
                if (ClassAisSimulator.FileAutoOpen())
                {
                    ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                    this.RefreshTable();
                }

            this.EnableMenu();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closing is turned into hiding, so the instance, its timers and the editor survive. The
        /// save prompt and settings write run on every hide. The simulation is not stopped, so
        /// ticks continue while hidden.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassAisSimulator.ShouldSave();
            ClassHelp.Close(this, "");
            this.SaveFormSettings();

            // Now cancel closure and hide form
            e.Cancel = true;
            this.Hide();

            // Return control to Owner
            if (this.Owner != null)
                this.Owner.Activate();
            else
                Console.WriteLine(this.Name + @".Form_Closing: Owner == null, cannot activate!");
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Prompts, saves settings, then unhooks Form_Closing so this Close really closes instead
        /// of hiding.
        /// </summary>
        public void FormFinalClose()
        {
            ClassAisSimulator.ShouldSave();
            this.SaveFormSettings();
            this.FormClosing -= this.Form_Closing;
            this.Close();
        }

        private void AIS_DropDownOpening(object sender, EventArgs e)
        {
            // Same selection rule as ContextMenu_Opening, applied to the AIS drop-down.
            this.aisEdit.Enabled = this.dataGridView.SelectedCells.Count > 0;
            this.aisRemove.Enabled = this.dataGridView.SelectedCells.Count > 0;
            this.aisGoTo.Enabled = this.dataGridView.SelectedCells.Count > 0;
        }

        /// <summary>
        /// A null data value tells the editor to create a new target. The editor is shown
        /// modelessly, and this method pumps messages with DoEvents until the editor hides, acting
        /// like a modal dialog. Sleep(0) yields the thread between pumps. Routes are reinitialized
        /// only on OK, but the grid is rebuilt either way.
        /// </summary>
        private void AIS_Create(object sender, EventArgs e)
        {
            this.Hide();
            this.formAisSimulatorEditor.data = null;
            this.formAisSimulatorEditor.Show(this);
            while (this.formAisSimulatorEditor.Visible)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(0);
            }

            if (this.formAisSimulatorEditor.DialogResult == DialogResult.OK)
                this.InitializeSimulator();

            this.RefreshTable();
            this.Show();
        }

        private void AIS_Remove(object sender, EventArgs e)
        {
            // Removes the row's target from ClassAIS and from the scenario. The break ends the
            // loop right after RemoveAt changes the rows, so only one row is removed per call.
            // Exceptions are ignored.
            try
            {
                foreach (DataGridViewCell cell in this.dataGridView.SelectedCells)
                {
                    var mmsi = (string)this.dataGridView.Rows[cell.RowIndex].Cells["ColumnMMSI"].Value;
                    if (ClassAIS.Exists(mmsi))
                        ClassAIS.Remove(mmsi);
                    if (ClassAisSimulator.Items.ContainsKey(mmsi))
                    {
                        ClassAisSimulator.Items.Remove(mmsi);
                        // Modified is set only when the MMSI was part of the scenario.
                        ClassAisSimulator.Modified = true;
                    }

                    this.dataGridView.Rows.RemoveAt(cell.RowIndex);
                    break;
                }
            }
            catch (Exception)
            {
                // ignore
            }
        }

        /// <summary>
        /// Only the first selected cell whose row names a known AIS target is edited. The method
        /// returns after that one.
        /// </summary>
        private void AIS_Edit(object sender, EventArgs e)
        {
            // The editor works on the ClassAIS record directly. This form is hidden first and
            // shown again on every exit path, including the catch.
            this.Hide();
            try
            {
                foreach (object cell in this.dataGridView.SelectedCells)
                {
                    var mmsi = (string)this.dataGridView.Rows[((DataGridViewCell)cell).RowIndex].Cells["ColumnMMSI"].Value;
                    if (ClassAIS.Exists(mmsi))
                    {
                        this.formAisSimulatorEditor.data = ClassAIS.GetVesselData(mmsi);
                        this.formAisSimulatorEditor.Show(this);
                        while (this.formAisSimulatorEditor.Visible)
                        {
                            Application.DoEvents();
                            System.Threading.Thread.Sleep(0);
                        }

                        if (this.formAisSimulatorEditor.DialogResult == DialogResult.OK)
                        {
                            this.InitializeSimulator();
                            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
                        }

                        this.RefreshTable();
                        this.Show();
                        return;
                    }
                }

                this.Show();
                MessageBox.Show(this, @"Could not find the selected MMSI object in the AIS object list.", @"Could not edit the AIS object");
            }
            catch (Exception)
            {
                this.Show();
            }
        }

        /// <summary>
        /// The target is looked up in ClassAIS, but its position is read from Items. Any exception,
        /// including from that lookup, is shown in a message box.
        /// </summary>
        private void AIS_GoTo(object sender, EventArgs e)
        {
            try
            {
                foreach (object cell in this.dataGridView.SelectedCells)
                {
                    var mmsi = (string)this.dataGridView.Rows[((DataGridViewCell)cell).RowIndex].Cells["ColumnMMSI"].Value;
                    if (ClassAIS.Exists(mmsi))
                    {
                        var item = ClassAisSimulator.Items[mmsi];
                        ClassForms.formMarinePlotter.SetCenter(item.data.lat, item.data.lon, true);
                        ClassForms.formMarinePlotter.ShouldRedraw();
                        return;
                    }
                }

                MessageBox.Show(this, @"Could not find the selected AIS object.", @"Could not go to the AIS object");
            }
            catch (Exception me)
            {
                MessageBox.Show(this, me.Message, @"Could not go to the AIS object");
            }
        }

        /// <summary>
        /// Releases the components container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Wires every handler used above. It enables only the keep-alive timer; the simulator
        /// timer gets its 1000 ms interval but starts only from StartSimulator.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAisSimulator));
            this.buttonClose = new Button();
            this.toolTip = new ToolTip(this.components);
            this.helpViewerProcess = new Process();
            this.toolStrip = new ToolStrip();
            this.fileMenu = new ToolStripDropDownButton();
            this.fileNew = new ToolStripMenuItem();
            this.fileOpen = new ToolStripMenuItem();
            this.fileReopen = new ToolStripMenuItem();
            this.fileAutoOpen = new ToolStripMenuItem();
            this.fileClose = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.fileSave = new ToolStripMenuItem();
            this.fileSaveAs = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.fileExit = new ToolStripMenuItem();
            this.aisMenu = new ToolStripDropDownButton();
            this.aisAdd = new ToolStripMenuItem();
            this.aisRemove = new ToolStripMenuItem();
            this.aisEdit = new ToolStripMenuItem();
            this.aisGoTo = new ToolStripMenuItem();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.bnAdd = new ToolStripButton();
            this.toolStripSeparator3 = new ToolStripSeparator();
            this.bnStartStop = new ToolStripButton();
            this.toolStripSeparator4 = new ToolStripSeparator();
            this.bnReset = new ToolStripButton();
            this.dataGridView = new DataGridView();
            this.ColumnX = new DataGridViewCheckBoxColumn();
            this.ColumnR = new DataGridViewCheckBoxColumn();
            this.ColumnT = new DataGridViewCheckBoxColumn();
            this.ColumnMMSI = new DataGridViewTextBoxColumn();
            this.ColumnName = new DataGridViewTextBoxColumn();
            this.ColumnType = new DataGridViewTextBoxColumn();
            this.contextMenuStrip = new ContextMenuStrip(this.components);
            this.menuAisAdd = new ToolStripMenuItem();
            this.menuAisRemove = new ToolStripMenuItem();
            this.menuAisEdit = new ToolStripMenuItem();
            this.menuAisGoTo = new ToolStripMenuItem();
            this.timer_Simulator = new Timer(this.components);
            this.timer_KeepAlive = new Timer(this.components);
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(292, 4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(51, 23);
            this.buttonClose.TabIndex = 1;
            this.buttonClose.Text = @"Close";
            this.toolTip.SetToolTip(this.buttonClose, @"Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += this.Form_Close;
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
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.fileMenu,
            this.aisMenu,
            this.toolStripSeparator2,
            this.bnAdd,
            this.toolStripSeparator3,
            this.bnStartStop,
            this.toolStripSeparator4,
            this.bnReset});
            this.toolStrip.Location = new Point(2, 2);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(340, 25);
            this.toolStrip.TabIndex = 2;
            this.toolStrip.Text = "toolStrip1";
            // 
            // fileMenu
            // 
            this.fileMenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.fileMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.fileNew,
            this.fileOpen,
            this.fileReopen,
            this.fileAutoOpen,
            this.fileClose,
            this.toolStripSeparator1,
            this.fileSave,
            this.fileSaveAs,
            this.toolStripMenuItem1,
            this.fileExit});
            this.fileMenu.Image = (Image)resources.GetObject("fileMenu.Image");
            this.fileMenu.ImageTransparentColor = Color.Magenta;
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new Size(38, 22);
            this.fileMenu.Text = @"&File";
            this.fileMenu.ToolTipText = @"Simulator senario files";
            this.fileMenu.DropDownOpening += this.File_DropDownOpening;
            // 
            // fileNew
            // 
            this.fileNew.Name = "fileNew";
            this.fileNew.Size = new Size(132, 22);
            this.fileNew.Text = @"&New";
            this.fileNew.ToolTipText = @"Create a new AIS simulator senario";
            this.fileNew.Click += this.File_New;
            // 
            // fileOpen
            // 
            this.fileOpen.Name = "fileOpen";
            this.fileOpen.Size = new Size(132, 22);
            this.fileOpen.Text = @"&Open...";
            this.fileOpen.ToolTipText = @"Open an existing AISsimulator senario";
            this.fileOpen.Click += this.File_Open;
            // 
            // fileReopen
            // 
            this.fileReopen.Enabled = false;
            this.fileReopen.Name = "fileReopen";
            this.fileReopen.Size = new Size(132, 22);
            this.fileReopen.Text = @"&Re-open";
            this.fileReopen.ToolTipText = "If open, close and re-open. \r\nSave and reset the simulator.";
            this.fileReopen.Click += this.File_Reopen;
            // 
            // fileAutoOpen
            // 
            this.fileAutoOpen.Name = "fileAutoOpen";
            this.fileAutoOpen.Size = new Size(132, 22);
            this.fileAutoOpen.Text = @"&Auto-open";
            this.fileAutoOpen.ToolTipText = "If checked, automatically \r\nopen the prior senario.";
            this.fileAutoOpen.Click += this.File_AutoOpen;
            // 
            // fileClose
            // 
            this.fileClose.Enabled = false;
            this.fileClose.Name = "fileClose";
            this.fileClose.Size = new Size(132, 22);
            this.fileClose.Text = @"&Close";
            this.fileClose.ToolTipText = @"Close the AIS simulator senario";
            this.fileClose.Click += this.File_Close;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(129, 6);
            // 
            // fileSave
            // 
            this.fileSave.Enabled = false;
            this.fileSave.Name = "fileSave";
            this.fileSave.Size = new Size(132, 22);
            this.fileSave.Text = @"&Save";
            this.fileSave.ToolTipText = @"Save the AIS senario changes";
            this.fileSave.Click += this.File_Save;
            // 
            // fileSaveAs
            // 
            this.fileSaveAs.Enabled = false;
            this.fileSaveAs.Name = "fileSaveAs";
            this.fileSaveAs.Size = new Size(132, 22);
            this.fileSaveAs.Text = @"Save &as";
            this.fileSaveAs.ToolTipText = @"Save the AIS senario to  a new file";
            this.fileSaveAs.Click += this.File_SaveAs;
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(129, 6);
            // 
            // fileExit
            // 
            this.fileExit.Name = "fileExit";
            this.fileExit.Size = new Size(132, 22);
            this.fileExit.Text = @"E&xit";
            this.fileExit.ToolTipText = @"Close this form and prompt to save changes";
            this.fileExit.Click += this.File_Exit;
            // 
            // aisMenu
            // 
            this.aisMenu.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.aisMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.aisAdd,
            this.aisRemove,
            this.aisEdit,
            this.aisGoTo});
            this.aisMenu.Enabled = false;
            this.aisMenu.Image = (Image)resources.GetObject("aisMenu.Image");
            this.aisMenu.ImageTransparentColor = Color.Magenta;
            this.aisMenu.Name = "aisMenu";
            this.aisMenu.Size = new Size(37, 22);
            this.aisMenu.Text = @"&AIS";
            this.aisMenu.ToolTipText = @"Add, delete, edit AIS Simulator objects.";
            this.aisMenu.DropDownOpening += this.AIS_DropDownOpening;
            // 
            // aisAdd
            // 
            this.aisAdd.Name = "aisAdd";
            this.aisAdd.Size = new Size(163, 22);
            this.aisAdd.Text = @"&Create and add...";
            this.aisAdd.ToolTipText = "Create and add a new AIS MMSI object \r\nto the AIS Simulator document.";
            this.aisAdd.Click += this.AIS_Create;
            // 
            // aisRemove
            // 
            this.aisRemove.Name = "aisRemove";
            this.aisRemove.Size = new Size(163, 22);
            this.aisRemove.Text = @"&Remove...";
            this.aisRemove.Click += this.AIS_Remove;
            // 
            // aisEdit
            // 
            this.aisEdit.Name = "aisEdit";
            this.aisEdit.Size = new Size(163, 22);
            this.aisEdit.Text = @"&Edit...";
            this.aisEdit.Click += this.AIS_Edit;
            // 
            // aisGoTo
            // 
            this.aisGoTo.Name = "aisGoTo";
            this.aisGoTo.Size = new Size(163, 22);
            this.aisGoTo.Text = @"&Go to";
            this.aisGoTo.ToolTipText = "Find, go to, and center \r\nin the plot window the \r\nselected AIS object.";
            this.aisGoTo.Click += this.AIS_GoTo;
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 25);
            // 
            // bnAdd
            // 
            this.bnAdd.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.bnAdd.Enabled = false;
            this.bnAdd.Image = (Image)resources.GetObject("bnAdd.Image");
            this.bnAdd.ImageTransparentColor = Color.Magenta;
            this.bnAdd.Name = "bnAdd";
            this.bnAdd.Size = new Size(23, 22);
            this.bnAdd.Text = @"+";
            this.bnAdd.ToolTipText = @"Create and add a new AIS object.";
            this.bnAdd.Click += this.AIS_Create;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new Size(6, 25);
            // 
            // bnStartStop
            // 
            this.bnStartStop.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.bnStartStop.Enabled = false;
            this.bnStartStop.Image = (Image)resources.GetObject("bnStartStop.Image");
            this.bnStartStop.ImageTransparentColor = Color.Magenta;
            this.bnStartStop.Margin = new Padding(10, 1, 0, 2);
            this.bnStartStop.Name = "bnStartStop";
            this.bnStartStop.Size = new Size(35, 22);
            this.bnStartStop.Text = @"&Start";
            this.bnStartStop.ToolTipText = @"Start/Stop AIS object simulation";
            this.bnStartStop.Click += this.Simulator_StartStop;
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new Size(6, 25);
            // 
            // bnReset
            // 
            this.bnReset.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.bnReset.Enabled = false;
            this.bnReset.Image = (Image)resources.GetObject("bnReset.Image");
            this.bnReset.ImageTransparentColor = Color.Magenta;
            this.bnReset.Name = "bnReset";
            this.bnReset.Size = new Size(39, 22);
            this.bnReset.Text = @"&Reset";
            this.bnReset.ToolTipText = @"Reset the AIS object simulation";
            this.bnReset.Click += this.Simulator_Reset;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnR,
            this.ColumnT,
            this.ColumnMMSI,
            this.ColumnName,
            this.ColumnType});
            this.dataGridView.ContextMenuStrip = this.contextMenuStrip;
            this.dataGridView.Dock = DockStyle.Fill;
            this.dataGridView.Location = new Point(2, 27);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.Size = new Size(340, 97);
            this.dataGridView.TabIndex = 3;
            this.dataGridView.CellContentClick += this.DataGridView_CellContentClick;
            // 
            // ColumnX
            // 
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = @"X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ToolTipText = @"If checked, simulate in plot window.";
            this.ColumnX.Width = 25;
            // 
            // ColumnR
            // 
            this.ColumnR.FillWeight = 25F;
            this.ColumnR.HeaderText = @"R";
            this.ColumnR.Name = "ColumnR";
            this.ColumnR.Resizable = DataGridViewTriState.True;
            this.ColumnR.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ColumnR.ToolTipText = @"if checked, draw AIS vesselroute.";
            this.ColumnR.Width = 25;
            // 
            // ColumnT
            // 
            this.ColumnT.FillWeight = 25F;
            this.ColumnT.HeaderText = @"T";
            this.ColumnT.Name = "ColumnT";
            this.ColumnT.Resizable = DataGridViewTriState.True;
            this.ColumnT.SortMode = DataGridViewColumnSortMode.Automatic;
            this.ColumnT.ToolTipText = @"if checked, draw AIS vessel tail.";
            this.ColumnT.Width = 25;
            // 
            // ColumnMMSI
            // 
            this.ColumnMMSI.FillWeight = 75F;
            this.ColumnMMSI.HeaderText = @"MMSI";
            this.ColumnMMSI.Name = "ColumnMMSI";
            this.ColumnMMSI.ReadOnly = true;
            this.ColumnMMSI.Resizable = DataGridViewTriState.True;
            this.ColumnMMSI.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.ColumnMMSI.ToolTipText = @"AIS identifier";
            this.ColumnMMSI.Width = 75;
            // 
            // ColumnName
            // 
            this.ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnName.HeaderText = @"Name";
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.ReadOnly = true;
            this.ColumnName.ToolTipText = @"The AIS object's name";
            // 
            // ColumnType
            // 
            this.ColumnType.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnType.HeaderText = "Type";
            this.ColumnType.Name = "ColumnType";
            this.ColumnType.ReadOnly = true;
            this.ColumnType.Resizable = DataGridViewTriState.True;
            this.ColumnType.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.ColumnType.ToolTipText = @"AIS object type";
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.menuAisAdd,
            this.menuAisRemove,
            this.menuAisEdit,
            this.menuAisGoTo});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new Size(201, 92);
            this.contextMenuStrip.Opening += this.ContextMenu_Opening;
            // 
            // menuAisAdd
            // 
            this.menuAisAdd.Name = "menuAisAdd";
            this.menuAisAdd.Size = new Size(200, 22);
            this.menuAisAdd.Text = @"&Add a new MMSI object";
            this.menuAisAdd.ToolTipText = @"Create and add a new MMSI  object.";
            this.menuAisAdd.Click += this.AIS_Create;
            // 
            // menuAisRemove
            // 
            this.menuAisRemove.Name = "menuAisRemove";
            this.menuAisRemove.Size = new Size(200, 22);
            this.menuAisRemove.Text = @"&Remove selected MMSI";
            this.menuAisRemove.ToolTipText = @"Remove an AIS object";
            this.menuAisRemove.Click += this.AIS_Remove;
            // 
            // menuAisEdit
            // 
            this.menuAisEdit.Name = "menuAisEdit";
            this.menuAisEdit.Size = new Size(200, 22);
            this.menuAisEdit.Text = @"&Edit selected MMSI...";
            this.menuAisEdit.ToolTipText = @"Edit the selected MMSI object";
            this.menuAisEdit.Click += this.AIS_Edit;
            // 
            // menuAisGoTo
            // 
            this.menuAisGoTo.Name = "menuAisGoTo";
            this.menuAisGoTo.Size = new Size(200, 22);
            this.menuAisGoTo.Text = @"&Go to";
            this.menuAisGoTo.ToolTipText = "Find, go to,and center \r\nthe selected AIS object  \r\nin plot window.";
            this.menuAisGoTo.Click += this.AIS_GoTo;
            // 
            // timer_Simulator
            // 
            this.timer_Simulator.Interval = 1000;
            this.timer_Simulator.Tick += this.Timer_Simulator;
            // 
            // timer_KeepAlive
            // 
            this.timer_KeepAlive.Enabled = true;
            this.timer_KeepAlive.Interval = 60000;
            this.timer_KeepAlive.Tick += this.Timer_KeepAlive;
            // 
            // FormAisSimulator
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(344, 126);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.toolStrip);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(360, 165);
            this.Name = "FormAisSimulator";
            this.Padding = new Padding(2);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Show;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = @"AIS Simulator";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += this.Form_Closing;
            this.Load += this.Form_Load;
            this.VisibleChanged += this.Form_VisibleChanged;
            this.HelpRequested += this.Help_Requested;
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Each property reads and writes the settings indexer under its own name. Defaults are
        /// location (-1, -1), size 288 by 156, and auto-open off.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get => (Point)this["FormLocation"];
                set => this["FormLocation"] = value;
            }

            [UserScopedSetting]
            [DefaultSettingValue("288, 156")]
            public Size FormSize
            {
                get => (Size)this["FormSize"];
                set => this["FormSize"] = value;
            }

            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool AutoOpen
            {
                get => (bool)this["AutoOpen"];
                set => this["AutoOpen"] = value;
            }
        }
    }
}

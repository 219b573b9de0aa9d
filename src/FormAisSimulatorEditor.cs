/*
 * Edits one AIS simulator target held in data, and creates it when data is null. A new target is
 * registered in ClassAIS and the scenario only once EnsureData accepts a unique 9-digit MMSI.
 * After that, Cancel removes it again and OK writes the form fields into the record. Route editing
 * works by modes: while a mode is checked, the main form passes chart clicks to the public
 * FindRoutePoint, SelectRoutePoint, AppendRoutePoint, InsertRoutePoint and MoveRoutePoint, which
 * share the selected point. The form is hidden rather than closed, so the same instance is reused,
 * and LoadControls refills the fields each time the form becomes visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Creates or edits one AIS simulator target: identity, position, speed, course, dimensions
    /// and its route, which is drawn and changed on the chart. FormAisSimulator shows it modeless
    /// and waits until it is hidden; data null means a new target.
    /// </summary>
    public class FormAisSimulatorEditor : Form
    {
        /// <summary>
        /// Read by LoadControls when the form is shown. EnsureData fills it in, and Cancel sets it
        /// back to null for a target made here. Route_New and Route_Delete pass it by ref, so the
        /// main form may replace it.
        /// </summary>
        public ClassAisVesselData data = null;

        /// <summary>
        /// The target was made by this editor and is dropped again on Cancel.
        /// </summary>
        private bool created = false;
        /// <summary>
        /// Only a reference to a point object, so it can outlive the point's place in the route;
        /// GetSelectedRoutePoint checks that the route still contains it.
        /// </summary>
        private ClassAisSimulatorVesselRoutePoint selected = null;

        public FormAisSimulatorEditor()
        {
            this.InitializeComponent();

            // The two fixed entries come first, then the names for type codes 0 to 99. A name
            // already listed is skipped, so codes that share a name appear only once.
            this.comboBoxType.Items.Add("Nav-Aid");
            this.comboBoxType.Items.Add("Platform");
            for (int shipType = 0; shipType < 100; shipType++)
            {
                string name = FormAIS.GetShipTypeName(shipType);
                if (!this.comboBoxType.Items.Contains(name))
                {
                    this.comboBoxType.Items.Add(name);
                }
            }
        }

        #region Route points on the chart
        /// <summary>
        /// Unchecks the route point modes, so clicks on the chart no longer change the route.
        /// </summary>
        public void Uncheck()
        {
            this.menuSelectRoutePoint.Checked = false;
            this.menuAppendRoutePoints.Checked = false;
            this.menuInsertRoutePoints.Checked = false;
            this.menuMoveRoutePoints.Checked = false;
        }

        /// <summary>
        /// Returns the route point within five pixels of the position, the nearest if several,
        /// and its pixel position; null when there is none.
        /// </summary>
        public ClassAisSimulatorVesselRoutePoint FindRoutePoint(double lat, double lon, out int x, out int y)
        {
            // Both outputs stay 0 when no target or no point is found.
            x = 0;
            y = 0;
            if (this.data == null)
            {
                return null;
            }

            // The comparison uses screen pixels, so the five-pixel tolerance is the same at any
            // zoom.
            float px = ClassForms.formMarinePlotter.GetXfromLon(lon);
            float py = ClassForms.formMarinePlotter.GetYfromLat(lat);
            ClassAisSimulatorVesselRoutePoint found = null;
            float nearest = float.MaxValue;
            foreach (ClassRoutePoint point in this.data.route.points)
            {
                float dx = Math.Abs(ClassForms.formMarinePlotter.GetXfromLon(point.lon) - px);
                float dy = Math.Abs(ClassForms.formMarinePlotter.GetYfromLat(point.lat) - py);
                // A point must lie within 5 pixels on each axis, and the smallest dx+dy wins. For
                // a click at (100,100), a point at (98,101) with sum 3 beats one at (103,104) with
                // sum 7. A point at (106,100) is never taken, even though its sum is only 6.
                if (dx <= 5 && dy <= 5 && dx + dy < nearest)
                {
                    nearest = dx + dy;
                    found = point as ClassAisSimulatorVesselRoutePoint;
                }
            }

            if (found != null)
            {
                // Reports the point's own pixel position, not the click's.
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(found.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(found.lat);
            }
            return found;
        }

        /// <summary>
        /// Selects the route point at the position; x and y give its pixel position.
        /// </summary>
        public bool SelectRoutePoint(double lat, double lon, out int x, out int y)
        {
            ClassAisSimulatorVesselRoutePoint point = this.FindRoutePoint(lat, lon, out x, out y);
            if (point == null)
            {
                return false;
            }
            this.selected = point;
            // Asks for a redraw so the overlay shows the new selection.
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            return true;
        }

        /// <summary>
        /// The selected route point and its pixel position; null when none is selected.
        /// </summary>
        public ClassAisSimulatorVesselRoutePoint GetSelectedRoutePoint(out int x, out int y)
        {
            x = 0;
            y = 0;
            // A point that is no longer in the route counts as no selection.
            if (this.data == null || this.selected == null || !this.data.route.points.Contains(this.selected))
            {
                return null;
            }
            x = (int)ClassForms.formMarinePlotter.GetXfromLon(this.selected.lon);
            y = (int)ClassForms.formMarinePlotter.GetYfromLat(this.selected.lat);
            return this.selected;
        }

        /// <summary>
        /// Adds a point at the end of the route and selects it.
        /// </summary>
        public void AppendRoutePoint(ClassRoutePoint point)
        {
            if (this.data == null)
            {
                return;
            }
            // A new simulator route point is built from the clicked coordinates; the passed point
            // itself is not stored.
            this.selected = new ClassAisSimulatorVesselRoutePoint(point.lat, point.lon);
            this.data.route.points.Add(this.selected);
            this.RouteChanged();
        }

        /// <summary>
        /// Adds a point after the selected one, at the end when none is selected, and selects it,
        /// so a run of clicks inserts the points in order.
        /// </summary>
        public void InsertRoutePoint(ClassRoutePoint point)
        {
            if (this.data == null)
            {
                return;
            }
            // IndexOf gives -1 when nothing is selected or the selection has left the route, and
            // then the point goes at the end. With 3 points and index 1 selected, the new point
            // goes to index 2 and is selected, so the next click goes to index 3.
            int index = this.data.route.points.IndexOf(this.selected);
            ClassAisSimulatorVesselRoutePoint inserted = new ClassAisSimulatorVesselRoutePoint(point.lat, point.lon);
            this.data.route.points.Insert(index < 0 ? this.data.route.points.Count : index + 1, inserted);
            this.selected = inserted;
            this.RouteChanged();
        }

        /// <summary>
        /// Moves the selected route point to the position.
        /// </summary>
        public void MoveRoutePoint(double lat, double lon)
        {
            if (this.data == null || this.selected == null)
            {
                return;
            }
            // The point is moved in place, so the same object stays selected.
            this.selected.lat = lat;
            this.selected.lon = lon;
            this.RouteChanged();
        }

        /// <summary>
        /// Every route change goes through here: the target is marked modified and the overlay is
        /// redrawn.
        /// </summary>
        private void RouteChanged()
        {
            this.data.modified = true;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }
        #endregion

        #region Target
        /// <summary>
        /// A new target gets its record in ClassAIS and its place in the scenario as soon as it
        /// is needed (position, route or OK), so its route is drawn while it is being made.
        /// </summary>
        private bool EnsureData()
        {
            if (this.data != null)
            {
                return true;
            }

            string mmsi = this.textBoxMMSI.Text.Trim();
            // After trimming, the MMSI must be exactly 9 characters, all digits; "12345678" or
            // "12345678A" is rejected and nothing is created.
            if (mmsi.Length != 9 || !mmsi.All(char.IsDigit))
            {
                MessageBox.Show(this, "The MMSI is a number of 9 digits.", "Enter the MMSI first");
                return false;
            }
            // The MMSI must be new to the scenario, because it is the key in
            // ClassAisSimulator.Items.
            if (ClassAisSimulator.Items.ContainsKey(mmsi))
            {
                MessageBox.Show(this, "The scenario already has the MMSI " + mmsi + ".", "Enter another MMSI");
                return false;
            }

            // The record gets the simulator flag, is added to the scenario with Simulate on, and
            // gets the position currently in the fields, all before its route is initialized.
            this.data = ClassAIS.GetVesselData(mmsi);
            this.data.simulator = true;
            ClassAisSimulator.Items.Add(mmsi, new ClassAisSimulatorVessel { data = this.data, Simulate = true });
            ClassAIS.AddVesselData(mmsi, (double)this.numericLat.Value, (double)this.numericLon.Value);
            this.data.route.Initialize(this.data, false);
            // From here on Cancel removes the target. The MMSI is locked because it is now the
            // key.
            this.created = true;
            this.textBoxMMSI.ReadOnly = true;
            return true;
        }

        private void LoadControls()
        {
            // Runs on each showing, so the selection, the created flag and the modes from an
            // earlier use are cleared.
            this.selected = null;
            this.created = false;
            this.Uncheck();

            if (this.data == null)
            {
                this.Text = "Create an AIS simulator target";
                this.textBoxMMSI.ReadOnly = false;
                this.textBoxMMSI.Text = "";
                this.textBoxName.Text = "";
                this.comboBoxType.Text = FormAIS.GetShipTypeName(0);
                // A new target starts at the centre of the chart.
                this.numericLat.Value = Math.Max(-90M, Math.Min(90M, (decimal)ClassForms.formMarinePlotter.MP.GetCenterLat()));
                // Both centre coordinates are clamped to the field ranges, because NumericUpDown
                // throws when Value is set outside Minimum and Maximum.
                this.numericLon.Value = Math.Max(-180M, Math.Min(180M, (decimal)ClassForms.formMarinePlotter.MP.GetCenterLon()));
                this.numericSOG.Value = 0;
                this.numericCOG.Value = 0;
                this.numericBow.Value = 0;
                this.numericStern.Value = 0;
                this.numericPort.Value = 0;
                this.numericStarboard.Value = 0;
                this.numericDraft.Value = 0;
                return;
            }

            this.Text = "Edit the AIS simulator target " + this.data.mmsi;
            this.textBoxMMSI.ReadOnly = true;
            this.textBoxMMSI.Text = this.data.mmsi;
            this.textBoxName.Text = this.data.name;
            this.comboBoxType.Text = this.data.type;
            this.SetPosition();
            // Only the upper bound is clamped: a stored SOG of 102.3 shows as 102, the Maximum set
            // in SetNumeric.
            this.numericSOG.Value = Math.Min(this.numericSOG.Maximum, (decimal)this.data.sog);
            this.numericCOG.Value = Math.Min(this.numericCOG.Maximum, (decimal)this.data.cog);
            this.numericBow.Value = Math.Min(this.numericBow.Maximum, this.data.dimBow);
            this.numericStern.Value = Math.Min(this.numericStern.Maximum, this.data.dimStern);
            this.numericPort.Value = Math.Min(this.numericPort.Maximum, this.data.dimPort);
            this.numericStarboard.Value = Math.Min(this.numericStarboard.Maximum, this.data.dimStarboard);
            this.numericDraft.Value = Math.Min(this.numericDraft.Maximum, (decimal)this.data.draft);
        }

        /// <summary>
        /// A target without a position (91, 181) keeps the position shown.
        /// </summary>
        private void SetPosition()
        {
            if (this.data.lat <= 90 && this.data.lon <= 180)
            {
                this.numericLat.Value = (decimal)this.data.lat;
                this.numericLon.Value = (decimal)this.data.lon;
            }
        }

        /// <summary>
        /// Ends any route editing on the chart and hides the form; FormAisSimulator reads
        /// DialogResult.
        /// </summary>
        private void Finish(DialogResult result)
        {
            // Route modes are turned off and the main form stops handing chart clicks to this form
            // before the form hides.
            this.Uncheck();
            ClassForms.formMarinePlotter.SelectAisSimulatorRoutePoint(false);
            this.DialogResult = result;
            // Hidden, not closed, so the instance stays usable for the next target.
            this.Hide();
        }
        #endregion

        #region Events
        private void Button_OK(object sender, EventArgs e)
        {
            // For a new target, OK creates it first. With a rejected MMSI the form stays open.
            if (!this.EnsureData())
            {
                return;
            }

            string mmsi = this.data.mmsi;
            // SOG and COG go straight into the record. Position, name and type, and dimensions go
            // through ClassAIS, with the callsign and destination passed back unchanged since this
            // form does not edit them.
            this.data.sog = (float)this.numericSOG.Value;
            this.data.cog = (float)this.numericCOG.Value;
            ClassAIS.AddVesselData(mmsi, (double)this.numericLat.Value, (double)this.numericLon.Value);
            ClassAIS.AddVesselData(mmsi, this.data.callsign, this.textBoxName.Text.Trim(), this.comboBoxType.Text.Trim());
            ClassAIS.AddVesselDestination(mmsi, this.data.destination, (float)this.numericBow.Value, (float)this.numericStern.Value,
                (float)this.numericPort.Value, (float)this.numericStarboard.Value, (float)this.numericDraft.Value);
            // Runs after the record has its new position, speed and course.
            this.data.route.Initialize(this.data, false);

            this.data.modified = true;
            ClassAisSimulator.Modified = true;
            // Cleared so that a later Cancel no longer removes the stored target.
            this.created = false;
            this.Finish(DialogResult.OK);
        }

        private void Button_Cancel(object sender, EventArgs e)
        {
            // Only a target created during this showing is removed. Route edits already made to an
            // existing target stay in place.
            if (this.created)
            {
                string mmsi = this.data.mmsi;
                // The MMSI is removed from the scenario, from ClassAIS and from the AIS filter
                // form. data becomes null, so FormAisSimulator sees no target.
                ClassAisSimulator.Items.Remove(mmsi);
                ClassAIS.Remove(mmsi);
                ClassForms.formAisFilter.RemoveVessel(mmsi);
                this.data = null;
                this.created = false;
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
            this.Finish(DialogResult.Cancel);
        }

        /// <summary>
        /// Waits for a click on the chart; the main form sets the position and starts the route
        /// from there.
        /// </summary>
        private void Button_Position(object sender, EventArgs e)
        {
            if (!this.EnsureData())
            {
                return;
            }
            // Modes are turned off first, so the next chart click is taken as the position rather
            // than as a route edit.
            this.Uncheck();
            ClassForms.formMarinePlotter.SelectAisSimulatorRoutePoint(false);
            ClassForms.formMarinePlotter.GetAisSimulatorLatLon(this.data);
            // The fields are refreshed from the record, which the main form has updated.
            this.SetPosition();
            this.data.modified = true;
        }

        /// <summary>
        /// Select, append, insert and move are modes: one at a time, and the chart hands its
        /// clicks to this form while one is checked.
        /// </summary>
        private void Route_Mode(object sender, EventArgs e)
        {
            // Shared by the four mode items; a click toggles the item that was clicked.
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            bool check = !item.Checked;
            // A target is needed only to turn a mode on; turning a mode off always works.
            if (check && !this.EnsureData())
            {
                return;
            }
            // Clears all modes, then sets this one, so at most one mode is checked.
            this.Uncheck();
            item.Checked = check;
            if (check)
            {
                // Route drawing is turned on so the points being edited are visible; turning a
                // mode off leaves it as it is.
                this.data.drawRoute = true;
            }
            ClassForms.formMarinePlotter.SelectAisSimulatorRoutePoint(check);
        }

        /// <summary>
        /// Clears the route and appends the points clicked on the chart until Escape.
        /// </summary>
        private void Route_New(object sender, EventArgs e)
        {
            if (!this.EnsureData())
            {
                return;
            }
            this.Uncheck();
            // Append mode is shown while the main form collects the points. The selection is
            // dropped because the old points are cleared.
            this.menuAppendRoutePoints.Checked = true;
            this.selected = null;
            // Passed by ref, so the main form may replace the target or set it to null, which the
            // check below allows for.
            ClassForms.formMarinePlotter.EditAisSimulatorRoute(ref this.data);
            if (this.data != null)
            {
                this.data.modified = true;
            }
        }

        private void Route_Delete(object sender, EventArgs e)
        {
            // Without a target there is no route to delete, and unlike the other route actions no
            // target is created.
            if (this.data == null)
            {
                return;
            }
            this.Uncheck();
            this.selected = null;
            ClassForms.formMarinePlotter.DeleteAisSimulatorRoute(ref this.data);
            this.data.modified = true;
        }

        /// <summary>
        /// Removes the selected route point and selects the one that took its place.
        /// </summary>
        private void Route_RemovePoint(object sender, EventArgs e)
        {
            if (this.data == null || this.selected == null)
            {
                return;
            }
            // -1 when the selected point is no longer in the route; then nothing is removed.
            int index = this.data.route.points.IndexOf(this.selected);
            if (index < 0)
            {
                return;
            }
            this.data.route.points.RemoveAt(index);
            this.selected = null;
            if (this.data.route.points.Count > 0)
            {
                // With 4 points, removing index 1 selects the point that moved into index 1.
                // Removing index 3 selects index 2, the new last point.
                this.selected = this.data.route.points[Math.Min(index, this.data.route.points.Count - 1)] as ClassAisSimulatorVesselRoutePoint;
            }
            this.RouteChanged();
        }

        private void Route_DropDownOpening(object sender, EventArgs e)
        {
            // Recomputed each time the menu opens. New and Append stay enabled because they can
            // create the target.
            bool hasRoute = this.data != null && this.data.route.points.Count > 0;
            this.menuDeleteRoute.Enabled = hasRoute;
            this.menuSelectRoutePoint.Enabled = hasRoute;
            this.menuInsertRoutePoints.Enabled = hasRoute;
            this.menuMoveRoutePoints.Enabled = hasRoute && this.selected != null;
            this.menuRemoveRoutePoints.Enabled = hasRoute && this.selected != null;
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // Only becoming visible reloads the fields; hiding does not.
            if (this.Visible)
            {
                this.LoadControls();
            }
        }

        /// <summary>
        /// Closing is Cancel; the form is only hidden, so FormAisSimulator's wait loop ends.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Only a user close becomes Cancel; any other close reason lets the form close.
            if (e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            // The close is cancelled to keep the instance; Button_Cancel then hides it instead.
            e.Cancel = true;
            this.Button_Cancel(sender, e);
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        #region Designer
        private IContainer components = null;
        private ToolTip toolTip;
        private MenuStrip menuStrip;
        private ToolStripMenuItem routeMenu;
        private ToolStripMenuItem menuNewRoute;
        private ToolStripMenuItem menuDeleteRoute;
        private ToolStripSeparator toolStripSeparator1;
        /// <summary>
        /// The mode items are public, so code outside the form can read and set their Checked
        /// state.
        /// </summary>
        public ToolStripMenuItem menuSelectRoutePoint;
        public ToolStripMenuItem menuAppendRoutePoints;
        public ToolStripMenuItem menuInsertRoutePoints;
        public ToolStripMenuItem menuMoveRoutePoints;
        public ToolStripMenuItem menuRemoveRoutePoints;
        private Label labelMMSI;
        private TextBox textBoxMMSI;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelType;
        private ComboBox comboBoxType;
        private Label labelLat;
        private NumericUpDown numericLat;
        private Label labelLon;
        private NumericUpDown numericLon;
        private Button buttonPosition;
        private Label labelSOG;
        private NumericUpDown numericSOG;
        private Label labelCOG;
        private NumericUpDown numericCOG;
        private Label labelBow;
        private NumericUpDown numericBow;
        private Label labelStern;
        private NumericUpDown numericStern;
        private Label labelPort;
        private NumericUpDown numericPort;
        private Label labelStarboard;
        private NumericUpDown numericStarboard;
        private Label labelDraft;
        private NumericUpDown numericDraft;
        private Button buttonOK;
        private Button buttonCancel;

        /// <summary>
        /// Builds the Route menu and the field rows through SetRow and SetNumeric. It wires
        /// FormClosing and VisibleChanged, which give the form its hide-and-reuse cycle.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.menuStrip = new MenuStrip();
            this.routeMenu = new ToolStripMenuItem();
            this.menuNewRoute = new ToolStripMenuItem();
            this.menuDeleteRoute = new ToolStripMenuItem();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.menuSelectRoutePoint = new ToolStripMenuItem();
            this.menuAppendRoutePoints = new ToolStripMenuItem();
            this.menuInsertRoutePoints = new ToolStripMenuItem();
            this.menuMoveRoutePoints = new ToolStripMenuItem();
            this.menuRemoveRoutePoints = new ToolStripMenuItem();
            this.labelMMSI = new Label();
            this.textBoxMMSI = new TextBox();
            this.labelName = new Label();
            this.textBoxName = new TextBox();
            this.labelType = new Label();
            this.comboBoxType = new ComboBox();
            this.labelLat = new Label();
            this.numericLat = new NumericUpDown();
            this.labelLon = new Label();
            this.numericLon = new NumericUpDown();
            this.buttonPosition = new Button();
            this.labelSOG = new Label();
            this.numericSOG = new NumericUpDown();
            this.labelCOG = new Label();
            this.numericCOG = new NumericUpDown();
            this.labelBow = new Label();
            this.numericBow = new NumericUpDown();
            this.labelStern = new Label();
            this.numericStern = new NumericUpDown();
            this.labelPort = new Label();
            this.numericPort = new NumericUpDown();
            this.labelStarboard = new Label();
            this.numericStarboard = new NumericUpDown();
            this.labelDraft = new Label();
            this.numericDraft = new NumericUpDown();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.menuStrip.SuspendLayout();
            ((ISupportInitialize)this.numericLat).BeginInit();
            ((ISupportInitialize)this.numericLon).BeginInit();
            ((ISupportInitialize)this.numericSOG).BeginInit();
            ((ISupportInitialize)this.numericCOG).BeginInit();
            ((ISupportInitialize)this.numericBow).BeginInit();
            ((ISupportInitialize)this.numericStern).BeginInit();
            ((ISupportInitialize)this.numericPort).BeginInit();
            ((ISupportInitialize)this.numericStarboard).BeginInit();
            ((ISupportInitialize)this.numericDraft).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new ToolStripItem[] { this.routeMenu });
            this.menuStrip.Location = new Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(324, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // routeMenu
            // 
            this.routeMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuNewRoute,
            this.menuDeleteRoute,
            this.toolStripSeparator1,
            this.menuSelectRoutePoint,
            this.menuAppendRoutePoints,
            this.menuInsertRoutePoints,
            this.menuMoveRoutePoints,
            this.menuRemoveRoutePoints});
            this.routeMenu.Name = "routeMenu";
            this.routeMenu.Size = new Size(50, 20);
            this.routeMenu.Text = @"&Route";
            this.routeMenu.DropDownOpening += this.Route_DropDownOpening;
            // 
            // menuNewRoute
            // 
            this.menuNewRoute.Name = "menuNewRoute";
            this.menuNewRoute.Size = new Size(230, 22);
            this.menuNewRoute.Text = @"&New route on the chart";
            this.menuNewRoute.ToolTipText = "Clear the route, then click the route points\r\non the chart; press Escape to finish.";
            this.menuNewRoute.Click += this.Route_New;
            // 
            // menuDeleteRoute
            // 
            this.menuDeleteRoute.Name = "menuDeleteRoute";
            this.menuDeleteRoute.Size = new Size(230, 22);
            this.menuDeleteRoute.Text = @"&Delete route";
            this.menuDeleteRoute.Click += this.Route_Delete;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(227, 6);
            // 
            // menuSelectRoutePoint
            // 
            this.menuSelectRoutePoint.Name = "menuSelectRoutePoint";
            this.menuSelectRoutePoint.Size = new Size(230, 22);
            this.menuSelectRoutePoint.Text = @"&Select route point";
            this.menuSelectRoutePoint.ToolTipText = "Click a route point on the chart to select it.";
            this.menuSelectRoutePoint.Click += this.Route_Mode;
            // 
            // menuAppendRoutePoints
            // 
            this.menuAppendRoutePoints.Name = "menuAppendRoutePoints";
            this.menuAppendRoutePoints.Size = new Size(230, 22);
            this.menuAppendRoutePoints.Text = @"&Append route points";
            this.menuAppendRoutePoints.ToolTipText = "Each click on the chart adds a point\r\nat the end of the route.";
            this.menuAppendRoutePoints.Click += this.Route_Mode;
            // 
            // menuInsertRoutePoints
            // 
            this.menuInsertRoutePoints.Name = "menuInsertRoutePoints";
            this.menuInsertRoutePoints.Size = new Size(230, 22);
            this.menuInsertRoutePoints.Text = @"&Insert route points";
            this.menuInsertRoutePoints.ToolTipText = "Each click on the chart adds a point\r\nafter the selected one.";
            this.menuInsertRoutePoints.Click += this.Route_Mode;
            // 
            // menuMoveRoutePoints
            // 
            this.menuMoveRoutePoints.Name = "menuMoveRoutePoints";
            this.menuMoveRoutePoints.Size = new Size(230, 22);
            this.menuMoveRoutePoints.Text = @"&Move selected route point";
            this.menuMoveRoutePoints.ToolTipText = "Click or drag on the chart to move\r\nthe selected route point.";
            this.menuMoveRoutePoints.Click += this.Route_Mode;
            // 
            // menuRemoveRoutePoints
            // 
            this.menuRemoveRoutePoints.Name = "menuRemoveRoutePoints";
            this.menuRemoveRoutePoints.Size = new Size(230, 22);
            this.menuRemoveRoutePoints.Text = @"&Remove selected route point";
            this.menuRemoveRoutePoints.Click += this.Route_RemovePoint;
            // 
            // labels and fields, two columns
            // 
            this.SetRow(this.labelMMSI, "&MMSI", this.textBoxMMSI, 0, 36);
            this.textBoxMMSI.MaxLength = 9;
            this.toolTip.SetToolTip(this.textBoxMMSI, "The 9 digit AIS identifier");
            this.SetRow(this.labelName, "&Name", this.textBoxName, 2, 62);
            this.textBoxName.MaxLength = 20;
            this.SetRow(this.labelType, "&Type", this.comboBoxType, 4, 88);
            this.comboBoxType.DropDownStyle = ComboBoxStyle.DropDown;
            this.SetRow(this.labelLat, "&Latitude", this.numericLat, 6, 114);
            this.SetNumeric(this.numericLat, -90, 90, 6, 0.001M);
            this.SetRow(this.labelLon, "L&ongitude", this.numericLon, 8, 140);
            this.SetNumeric(this.numericLon, -180, 180, 6, 0.001M);
            this.SetRow(this.labelSOG, "&SOG knots", this.numericSOG, 11, 166);
            this.SetNumeric(this.numericSOG, 0, 102, 1, 0.5M);
            this.SetRow(this.labelCOG, "&COG degrees", this.numericCOG, 13, 192);
            this.SetNumeric(this.numericCOG, 0, 360, 1, 1M);
            this.SetRow(this.labelBow, "To &bow m", this.numericBow, 15, 218);
            this.SetNumeric(this.numericBow, 0, 511, 0, 1M);
            this.SetRow(this.labelStern, "To st&ern m", this.numericStern, 17, 244);
            this.SetNumeric(this.numericStern, 0, 511, 0, 1M);
            this.SetRow(this.labelPort, "To &port m", this.numericPort, 19, 270);
            this.SetNumeric(this.numericPort, 0, 63, 0, 1M);
            this.SetRow(this.labelStarboard, "To st&arboard m", this.numericStarboard, 21, 296);
            this.SetNumeric(this.numericStarboard, 0, 63, 0, 1M);
            this.SetRow(this.labelDraft, "&Draught m", this.numericDraft, 23, 322);
            this.SetNumeric(this.numericDraft, 0, 25.5M, 1, 0.1M);
            // 
            // buttonPosition
            // 
            this.buttonPosition.Location = new Point(246, 126);
            this.buttonPosition.Name = "buttonPosition";
            this.buttonPosition.Size = new Size(66, 23);
            this.buttonPosition.TabIndex = 10;
            this.buttonPosition.Text = @"C&hart...";
            this.toolTip.SetToolTip(this.buttonPosition, "Click the position on the chart");
            this.buttonPosition.UseVisualStyleBackColor = true;
            this.buttonPosition.Click += this.Button_Position;
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOK.Location = new Point(180, 356);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(63, 23);
            this.buttonOK.TabIndex = 25;
            this.buttonOK.Text = @"OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += this.Button_OK;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(249, 356);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(63, 23);
            this.buttonCancel.TabIndex = 26;
            this.buttonCancel.Text = @"Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += this.Button_Cancel;
            // 
            // FormAisSimulatorEditor
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(324, 391);
            this.Controls.Add(this.buttonPosition);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAisSimulatorEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = @"AIS simulator target";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += this.Form_Closing;
            this.VisibleChanged += this.Form_VisibleChanged;
            this.HelpRequested += this.Help_Requested;
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((ISupportInitialize)this.numericLat).EndInit();
            ((ISupportInitialize)this.numericLon).EndInit();
            ((ISupportInitialize)this.numericSOG).EndInit();
            ((ISupportInitialize)this.numericCOG).EndInit();
            ((ISupportInitialize)this.numericBow).EndInit();
            ((ISupportInitialize)this.numericStern).EndInit();
            ((ISupportInitialize)this.numericPort).EndInit();
            ((ISupportInitialize)this.numericStarboard).EndInit();
            ((ISupportInitialize)this.numericDraft).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The label gets tabIndex and its field tabIndex + 1, so the label's &amp; mnemonic moves
        /// focus to the field after it. Numeric fields are 130 pixels wide and end at x 240, which
        /// leaves room for the Chart button at x 246 beside the latitude and longitude rows.
        /// </summary>
        private void SetRow(Label label, string text, Control field, int tabIndex, int y)
        {
            label.AutoSize = true;
            label.Location = new Point(12, y + 3);
            label.Name = "label" + field.Name;
            label.TabIndex = tabIndex;
            label.Text = text;
            field.Location = new Point(110, y);
            field.Size = new Size(field is NumericUpDown ? 130 : 202, 20);
            field.TabIndex = tabIndex + 1;
            this.Controls.Add(label);
            this.Controls.Add(field);
        }

        /// <summary>
        /// These limits are the ones LoadControls clamps to; for example, the draught runs from 0
        /// to 25.5 in steps of 0.1 with one decimal.
        /// </summary>
        private void SetNumeric(NumericUpDown numeric, decimal minimum, decimal maximum, int decimals, decimal increment)
        {
            numeric.Minimum = minimum;
            numeric.Maximum = maximum;
            numeric.DecimalPlaces = decimals;
            numeric.Increment = increment;
            numeric.TextAlign = HorizontalAlignment.Right;
        }
        #endregion
    }
}

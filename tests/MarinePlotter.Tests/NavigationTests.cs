/*
 * Drives the running plotter's main form from xUnit tests to check how the chart view moves: zoom
 * and zoom history, mouse-wheel and rectangle zoom, panning, scale presets, fitting views,
 * Heading-Up orientation and following the vessel. The static Plot helper reaches private fields,
 * event handlers and menu items through reflection, and the tests pass each touch of the form
 * through program.Ui. Every test shares one RunningProgram through the "Program" collection, so
 * the constructor waits with Ready and resets the view before each test. Tests that start the GPS
 * simulator, open charts or change settings undo this in finally blocks, so the next test starts
 * from the same state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Reaches the main form's controls and handlers, which are private, as the program's own
    /// events reach them: menu items are clicked after their menus open (so each menu's opening
    /// handler enables them), mouse events go to the plot's own handlers.
    /// </summary>
    internal static class Plot
    {
        /// <summary>
        /// One flag set covers instance and static, public and non-public members, so the same
        /// lookup finds private fields such as "plot" and private handlers such as Plot_MouseDown.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

        /// <summary>
        /// Reads a field by name from the object's runtime type; a misspelt name makes GetField
        /// return null and GetValue then throws, and a wrong T throws on the cast.
        /// </summary>
        public static T Get<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        public static void Set(object o, string name, object value) => o.GetType().GetField(name, Any).SetValue(o, value);

        /// <summary>
        /// Takes the first method whose name and parameter count match, so overloads with the same
        /// count are not told apart; First throws when nothing matches. Call(f,
        /// "Plot_Orientation_North_Up", null, null) passes two null arguments, as sender and event
        /// args.
        /// </summary>
        public static object Call(object o, string name, params object[] args) =>
            o.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);

        /// <summary>
        /// Waits until start-up has ended (Form_Load clears bProgramStarting last) and the plot
        /// has been drawn once, then until no redraw is pending.
        /// </summary>
        public static void Ready(RunningProgram program)
        {
            FormMarinePlotter f = program.Form;
            // Each wait polls its condition through program.Ui and has its own limit; start-up is
            // given the longest.
            RunningProgram.WaitUntil(() => program.Ui(() => !Get<bool>(f, "bProgramStarting")), 300);
            // An image in the plot box is taken as the sign that the plot has been drawn once.
            RunningProgram.WaitUntil(() => program.Ui(() => Get<PictureBox>(f, "plot").Image != null), 60);
            Idle(program);
        }

        public static void Idle(RunningProgram program)
        {
            FormMarinePlotter f = program.Form;
            // Both checks are needed: a paint can still be queued while no redraw is running, so
            // bRedrawing alone can be false too early.
            RunningProgram.WaitUntil(() => program.Ui(() =>
                Get<System.Collections.ICollection>(f, "paintQueue").Count == 0 && !Get<bool>(f, "bRedrawing")), 60);
        }

        /// <summary>Opens the menus above the item (raising their DropDownOpening), then clicks it.</summary>
        public static void Click(FormMarinePlotter f, string item)
        {
            var menuItem = Get<ToolStripItem>(f, item);
            // Each owner is inserted at the front while the OwnerItem chain is walked upward, so
            // the list runs from the outermost menu inward. For an item in File, then Recent, the
            // list ends up as [File, Recent].
            var owners = new List<ToolStripDropDownItem>();
            for (ToolStripItem o = menuItem.OwnerItem; o != null; o = o.OwnerItem)
                if (o is ToolStripDropDownItem d) owners.Insert(0, d);
            // A context menu opens where the plot was last right-clicked.
            var context = (owners.Count > 0 ? owners[0].Owner : menuItem.Owner) as ContextMenuStrip;
            context?.Show(Get<PictureBox>(f, "plot"), Get<System.Drawing.Point>(f, "plotMouseBU"));
            // Drop-downs are opened outermost first, so each menu's opening handler runs before
            // the menus inside it and before the click.
            foreach (var d in owners) d.ShowDropDown();
            menuItem.PerformClick();
            // Drop-downs close in reverse order, innermost first, leaving the menus shut as they
            // were before.
            foreach (var d in owners.AsEnumerable().Reverse()) d.HideDropDown();
            context?.Close();
        }

        /// <summary>
        /// Sends one click's MouseEventArgs, with the form as sender, to the named handler. Delta
        /// is the wheel amount; the tests use 120 per notch.
        /// </summary>
        public static void Mouse(FormMarinePlotter f, string handler, MouseButtons button, int x, int y, int delta = 0) =>
            Call(f, handler, f, new MouseEventArgs(button, 1, x, y, delta));

        /// <summary>Right-clicks the plot at x, y and picks GPS simulation, Set start position.</summary>
        public static void Simulate(FormMarinePlotter f, int x, int y)
        {
            // The right button's down and up go to the plot first, so the context menu that Click
            // opens refers to the point x, y.
            Mouse(f, "Plot_MouseDown", MouseButtons.Right, x, y);
            Mouse(f, "Plot_MouseUp", MouseButtons.Right, x, y);
            Click(f, "gpsSimulationSetStartPosition");
        }

        public static void StopSimulating(FormMarinePlotter f)
        {
            // Clear is only clicked while ClassGPS.bSimulating is true, so finally blocks can call
            // this whether or not the test reached Simulate.
            if (ClassGPS.bSimulating) Click(f, "gpsSimulationClear");
        }

        public static void View(FormMarinePlotter f, double lat, double lon, float scale)
        {
            // Centre first, then scale, both with their second argument true.
            f.SetCenter(lat, lon, true);
            f.SetPlotScale(scale, true);
        }

        /// <summary>
        /// Views lat, lon at the scale with the simulated vessel in the middle at course 180 and
        /// Heading-Up, and waits until drawn holds; North-Up and the simulator are restored after.
        /// </summary>
        public static void InHeadingUpAt180(RunningProgram program, double lat, double lon, float scale, Func<bool> drawn)
        {
            FormMarinePlotter f = program.Form;
            var course = Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse");
            var speed = Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed");
            // The simulator's course and speed are read first, so the finally block can put them
            // back.
            decimal priorCourse = course.Value, priorSpeed = speed.Value;
            try
            {
                program.Ui(() =>
                {
                    View(f, lat, lon, scale);
                    // Half of W and H places the vessel in the middle of the plot.
                    Simulate(f, Get<int>(f, "W") / 2, Get<int>(f, "H") / 2);
                    course.Value = 180;
                    // Speed 0 keeps the vessel still, so the turned picture stays in place while
                    // drawn is polled.
                    speed.Value = 0;
                    Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick();
                    Click(f, "headingUpToolStripMenuItem");
                });
                // This wait runs outside program.Ui, so drawn must make its own program.Ui call,
                // as turned does.
                RunningProgram.WaitUntil(drawn, 30);
            }
            finally
            {
                program.Ui(() =>
                {
                    // North-Up is restored before the simulator stops, while the GPS that
                    // Heading-Up needs is still running.
                    Call(f, "Plot_Orientation_North_Up", null, null);
                    StopSimulating(f);
                    course.Value = priorCourse;
                    speed.Value = priorSpeed;
                });
            }
        }
    }

    /// <summary>
    /// xUnit gives every class in the "Program" collection the same RunningProgram and does not run
    /// them in parallel, so these tests never touch the form at the same time.
    /// </summary>
    [Collection("Program")]
    public class NavigationTests
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter f;

        /// <summary>
        /// xUnit builds a new instance for each test. ZoomClear(false) empties the zoom history, so
        /// ZoomStack counts start at 0. The view is then set to 50 N, 1 W at scale 8, the values
        /// the assertions below rely on.
        /// </summary>
        public NavigationTests(RunningProgram program)
        {
            this.program = program;
            f = program.Form;
            Plot.Ready(program);
            program.Ui(() =>
            {
                f.ZoomClear(false);
                Plot.View(f, 50.0, -1.0, 8);
            });
            Plot.Idle(program);
        }

        /// <summary>
        /// These read the view through program.Ui on each use, so a value read after an action is
        /// always current.
        /// </summary>
        private float Scale => program.Ui(() => f.MP.GetScale());
        private double Lat => program.Ui(() => f.MP.GetCenterLat());
        private double Lon => program.Ui(() => f.MP.GetCenterLon());

        /// <summary>
        /// The zoom history's count is read through the non-generic ICollection, whatever its
        /// element type.
        /// </summary>
        private int ZoomStack => program.Ui(() => Plot.Get<System.Collections.ICollection>(f, "zoomStack").Count);

        [Fact]
        public void ZoomInAndOutChangeTheScaleOneLevelAndOnlyZoomInIsRemembered()
        {
            // Zoom in raises the scale one level, from 8 to 9, and pushes the prior view; zoom out
            // then returns to 8 and leaves the history at one entry.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZI").PerformClick());
            Assert.Equal(9, Scale);
            Assert.Equal(1, ZoomStack);

            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZO").PerformClick());
            Assert.Equal(8, Scale);
            Assert.Equal(1, ZoomStack);

            // The chart editors' context menus zoom about the right-clicked point.
            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                // The geographic point under the pixel is read before the click; it must become
                // the new centre.
                lat = f.GetLatFromY(100);
                lon = f.GetLonFromX(120);
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Right, 120, 100);
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Right, 120, 100);
                Plot.Click(f, "menuCM93ZoomIn");
            });
            Assert.Equal(9, Scale);
            Assert.Equal(lat, Lat, 6);
            Assert.Equal(lon, Lon, 6);
        }

        [Fact]
        public void PriorViewReturnsToTheViewBeforeTheZoomAndClearReturnsToTheFirst()
        {
            // The first zoom in saves 50 N, 1 W at 8. The centre then moves to 51 N, and the
            // second zoom in saves 51 N at 9, ending at scale 10.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZI").PerformClick());
            program.Ui(() => f.SetCenter(51.0, 0.0));
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZI").PerformClick());
            Assert.Equal(10, Scale);

            // Prior view pops the last saved entry, giving back 51 N at scale 9.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZoomPop").PerformClick());
            Assert.Equal(9, Scale);
            Assert.Equal(51.0, Lat, 6);

            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZI").PerformClick());
            // After one more zoom in, Clear goes back to the oldest entry (50 N at 8), empties the
            // history and disables the prior-view button.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZoomClear").PerformClick());
            Assert.Equal(8, Scale);
            Assert.Equal(50.0, Lat, 6);
            Assert.Equal(0, ZoomStack);
            Assert.False(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonZoomPop").Enabled));
        }

        [Fact]
        public void TheMouseWheelZoomsOnlyInsideThePlot()
        {
            var (w, h) = program.Ui(() => (Plot.Get<int>(f, "W"), Plot.Get<int>(f, "H")));
            // The expected scale depends on the tile display mode, so it is read first.
            bool basic = program.Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuTilesDisplayBasic").Checked);

            // Two notches (2 * 120) over the middle give 10 with basic tiles (one level per notch)
            // or 8.2 otherwise (0.1 per notch), and push one history entry.
            program.Ui(() => Plot.Mouse(f, "Plot_MouseWheel", MouseButtons.Middle, w / 2, h / 2, 2 * 120));
            Assert.Equal(basic ? 10f : 8.2f, Scale, 3);
            Assert.Equal(1, ZoomStack);

            // x = w lies one pixel past the plot's last column, so this notch out must leave the
            // scale unchanged.
            program.Ui(() => Plot.Mouse(f, "Plot_MouseWheel", MouseButtons.Middle, w, h / 2, -120));
            Assert.Equal(basic ? 10f : 8.2f, Scale, 3);
        }

        [Fact]
        public void TheWheelTurnedOverThePlotZooms()
        {
            bool basic = program.Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuTilesDisplayBasic").Checked);
            // The pointer goes onto the plot and the wheel turns, through the X server.
            System.Drawing.Point inside = program.Ui(() =>
            {
                f.BringToFront();
                return Plot.Get<PictureBox>(f, "plot").PointToScreen(new System.Drawing.Point(Plot.Get<int>(f, "W") / 4, Plot.Get<int>(f, "H") / 4));
            });
            try
            {
                // Moving to 0, 0 first makes the move onto the plot a real entry, which sets
                // bMouseInPlotWindow.
                RunningProgram.Xdotool("mousemove 0 0");
                RunningProgram.Xdotool($"mousemove {inside.X} {inside.Y}");
                RunningProgram.WaitUntil(() => program.Ui(() => Plot.Get<bool>(f, "bMouseInPlotWindow")), 10);

                // X buttons 4 and 5 are wheel up and wheel down; one notch up gives 9 with basic
                // tiles, 8.1 otherwise, and one notch down must return to 8.
                RunningProgram.Xdotool("click 4");
                RunningProgram.WaitUntil(() => Scale != 8, 10);
                Assert.Equal(basic ? 9f : 8.1f, Scale, 3);

                RunningProgram.Xdotool("click 5");
                RunningProgram.WaitUntil(() => Math.Abs(Scale - 8) < 0.001, 10);
            }
            finally
            {
                // The pointer is moved off the plot even after a failure, so later tests do not
                // get its events.
                RunningProgram.Xdotool("mousemove 0 0");
            }
        }

        [Fact]
        public void ADraggedRectangleBecomesTheView()
        {
            var (w, h) = program.Ui(() => (Plot.Get<int>(f, "W"), Plot.Get<int>(f, "H")));
            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                // The rectangle runs from (w/4, h/4) to 40 pixels further on each axis, so its
                // middle is 20 pixels in; that point is read now and must become the centre.
                lat = f.GetLatFromY(h / 4 + 20);
                lon = f.GetLonFromX(w / 4 + 20);
                Plot.Get<ToolStripButton>(f, "plotButtonZR").PerformClick();
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, w / 4, h / 4);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, w / 4 + 20, h / 4 + 20);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, w / 4 + 40, h / 4 + 40);
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, w / 4 + 40, h / 4 + 40);
            });

            // A 40-pixel box zooms in by at least three levels from 8; the centre is checked to
            // two decimals only.
            Assert.True(Scale >= 11);
            Assert.Equal(lat, Lat, 2);
            Assert.Equal(lon, Lon, 2);
            Assert.Equal(1, ZoomStack);
            // The X button ends the rectangle-zoom mouse mode for the next test.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonX").PerformClick());
        }

        [Fact]
        public void TheScaleListSetsTheScale()
        {
            program.Ui(() =>
            {
                var combo = Plot.Get<ToolStripComboBox>(f, "plotScaleComboBox");
                // The list's items are parsed with the invariant culture to find the entry worth
                // 12; setting SelectedItem runs the list's change handler.
                combo.SelectedItem = combo.Items.Cast<string>().First(s => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture) == 12f);
            });
            Assert.Equal(12, Scale);
        }

        [Fact]
        public void TheHandDragsTheChartWithTheMouse()
        {
            var (w, h) = program.Ui(() => (Plot.Get<int>(f, "W"), Plot.Get<int>(f, "H")));
            // The longitude 100 pixels left of the middle is read before the drag, because
            // dragging the chart 100 pixels right brings that longitude to the centre.
            double lon0 = Lon, lonLeft = program.Ui(() => f.GetLonFromX(w / 2 - 100));
            program.Ui(() =>
            {
                Plot.Get<ToolStripButton>(f, "plotButtonHP").PerformClick();
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, 200, 200);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, 300, 200);
                // The drag stays on y = 200, so the latitude must stay at 50.0.
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, 300, 200);
            });

            Assert.Equal(lonLeft, Lon, 4);
            Assert.Equal(50.0, Lat, 4);
            // A second click turns the hand off for good (X alone leaves it to come back on the next pan).
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonHP").PerformClick());
            Assert.False(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonHP").Checked));
        }

        [Fact]
        public void ShiftMovesTheViewBy95PercentOfItsSize()
        {
            foreach (var (item, latStep, lonStep) in new[] { ("upToolStripMenuItem", 1, 0), ("downToolStripMenuItem", -1, 0), ("rightToolStripMenuItem", 0, 1), ("leftToolStripMenuItem", 0, -1) })
            {
                double lat = Lat, lon = Lon;
                // Height and width are measured before each click, and each shift starts where the
                // previous one ended. At the start, Up must add 0.95 * (plotNorth - plotSouth) to
                // the latitude.
                double height = program.Ui(() => Plot.Get<double>(f, "plotNorth") - Plot.Get<double>(f, "plotSouth"));
                double width = program.Ui(() => Plot.Get<double>(f, "plotEast") - Plot.Get<double>(f, "plotWest"));

                program.Ui(() => Plot.Click(f, item));

                Assert.Equal(lat + latStep * 0.95 * height, Lat, 6);
                Assert.Equal(lon + lonStep * 0.95 * width, Lon, 6);
            }
        }

        [Fact]
        public void CenterPutsTheRightClickedPointInTheMiddle()
        {
            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                // Right-clicking at (150, 100) fixes the point that Center must move to the
                // middle.
                lat = f.GetLatFromY(100);
                lon = f.GetLonFromX(150);
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Right, 150, 100);
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Right, 150, 100);
                Plot.Click(f, "centerToolStripMenuItem");
            });
            Assert.Equal(lat, Lat, 6);
            Assert.Equal(lon, Lon, 6);
        }

        [Fact]
        public void FitChartsShowsTheOpenChartsAndFitWorldTheWholeWorld()
        {
            // A fresh folder under the temporary directory keeps this chart apart from others and
            // is deleted afterwards.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fit-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            string kap = TestCharts.WriteKap(folder, "fit01");
            program.Ui(() => f.ThreadMultiFileOpen(new List<string> { kap }, true));
            // The pause gives the open thread time to start, so the busy check below does not
            // finish before the open has begun.
            Thread.Sleep(500);
            RunningProgram.WaitUntil(() => program.Ui(() => !f.ThreadFileOpenBusy()), 120);
            try
            {
                // The view is moved far off first, so Fit chart must move it back onto the chart.
                program.Ui(() => { Plot.View(f, 40.0, 10.0, 5); Plot.Get<ToolStripButton>(f, "plotButtonFitChart").PerformClick(); });
                Assert.Equal(50.05, Lat, 2);
                Assert.Equal(-1.05, Lon, 2);
                Assert.True(Scale >= 11, $"scale {Scale}");
                double north = program.Ui(() => Plot.Get<double>(f, "plotNorth")), south = program.Ui(() => Plot.Get<double>(f, "plotSouth"));
                // The fitted view must cover latitudes 50.0 to 50.1, the extent checked for the
                // chart that WriteKap writes.
                Assert.True(north >= 50.1 && south <= 50.0, $"{south} .. {north}");
            }
            finally
            {
                program.Ui(() =>
                {
                    f.FileCloseAll();
                    // Closed charts are listed as recent ones; this test's entry is taken out.
                    var recent = Plot.Get<DataGridView>(ClassForms.formRecentCharts, "dataGridView");
                    // ToList takes the matching rows before any are removed, so the Rows
                    // collection is not changed while it is being enumerated.
                    foreach (DataGridViewRow r in recent.Rows.Cast<DataGridViewRow>().Where(r => ((string)r.Cells["ColumnPath"].Value).Contains(folder)).ToList())
                        recent.Rows.Remove(r);
                    ClassForms.formRecentCharts.Hide();
                });
                System.IO.Directory.Delete(folder, true);
            }

            // Fit world runs after the charts are closed: it needs a scale below 3, a span of at
            // least 359 degrees of longitude, and a centre on 0 longitude.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonFitWorld").PerformClick());
            double east = program.Ui(() => Plot.Get<double>(f, "plotEast")), west = program.Ui(() => Plot.Get<double>(f, "plotWest"));
            Assert.True(Scale < 3);
            Assert.True(east - west >= 359, $"{west} .. {east}");
            Assert.Equal(0.0, Lon, 0);
        }

        [Fact]
        public void CoordinateFormatAndDistanceUnitsFollowTheirLists()
        {
            // Index 1 of the format list selects Minutes; 50.5 degrees then shows as 50° 30.000'
            // because half a degree is 30 minutes. Index 0 is set back afterwards.
            program.Ui(() => Plot.Get<ToolStripComboBox>(f, "plotDMS").SelectedIndex = 1);
            Assert.Equal(ClassCoordinateDisplay.CoordinateDisplayTextFormat.Minutes, ClassCoordinateDisplay.coordinateDisplayTextFormat);
            program.Ui(() => f.SetCenter(50.5, -1.25));
            Assert.Contains("50° 30.000'", program.Ui(() => Plot.Get<ToolStripItem>(f, "plotLatitude").Text));
            program.Ui(() => Plot.Get<ToolStripComboBox>(f, "plotDMS").SelectedIndex = 0);

            program.Ui(() => Plot.Get<ToolStripComboBox>(f, "plotDistanceUnits").SelectedIndex = 2);
            // The distance units are checked through the name of the dimensions value: index 2
            // gives Kilometers and index 0 gives NauticalMiles.
            Assert.Equal("Kilometers", program.Ui(() => Plot.Get<object>(f, "dimensions").ToString()));
            program.Ui(() => Plot.Get<ToolStripComboBox>(f, "plotDistanceUnits").SelectedIndex = 0);
            Assert.Equal("NauticalMiles", program.Ui(() => Plot.Get<object>(f, "dimensions").ToString()));
        }

        [Fact]
        public void RefreshRedrawsThePlot()
        {
            var before = program.Ui(() => Plot.Get<PictureBox>(f, "plot").Image);
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonRefresh").PerformClick());
            Plot.Idle(program);
            // NotSame compares references, so the refresh must put a new Image object into the
            // plot box, not redraw into the old one.
            Assert.NotSame(before, program.Ui(() => Plot.Get<PictureBox>(f, "plot").Image));
        }

        [Fact]
        public void TheGoToTileDialogCentresOnTheTileAtItsZoom()
        {
            // Answer registers a reply for the next dialog; returning null passes dialogs of other
            // types by, and "Okay" names the button to press.
            RunningProgram.Answer(d =>
            {
                if (!(d is FormTileLocationZXY)) return null;
                Plot.Get<TextBox>(d, "textBoxZoom").Text = "10";
                Plot.Get<TextBox>(d, "textBoxX").Text = "509";
                Plot.Get<TextBox>(d, "textBoxY").Text = "342";
                return "Okay";
            });
            program.Ui(() => Plot.Click(f, "goToToolStripMenuItem"));

            // Adding 0.5 to tile X and Y gives the tile's centre, which must become the view's
            // centre at scale 10.
            ClassCoordinate c = ClassTiles.TileToWorldPos(509.5, 342.5, 10);
            Assert.Equal(10, Scale);
            Assert.Equal(c.lat, Lat, 6);
            Assert.Equal(c.lon, Lon, 6);

            RunningProgram.Answer(d =>
            {
                if (!(d is FormTileLocationZXY)) return null;
                // At zoom 3 there are 2^3 = 8 tiles per row, numbered 0 to 7, so X = 8 lies
                // outside the grid and the dialog's request must fail.
                Plot.Get<TextBox>(d, "textBoxZoom").Text = "3";
                Plot.Get<TextBox>(d, "textBoxX").Text = "8";
                return "Okay";
            });
            string message = null;
            RunningProgram.Answer(d => { if (d.GetType().Name != "MessageBoxForm") return null; message = d.Text; return "OK"; });
            program.Ui(() => Plot.Click(f, "goToToolStripMenuItem"));
            Assert.Equal("Could not go to the tile location.", message);
            // The failed request must leave the view at scale 10.
            Assert.Equal(10, Scale);
        }

        [Fact]
        public void KeepTheDisplayOnHoldsOffSleepOnEveryRedrawTick()
        {
            // The previous state, as the kernel32 stand-in keeps it, tells what the timer asked for.
            Func<uint> state = () => Convert.ToUInt32(typeof(ClassNativeMethods).GetMethod("SetThreadExecutionState", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(null, new object[] { Enum.ToObject(typeof(ClassNativeMethods).GetNestedTypes(BindingFlags.NonPublic | BindingFlags.Public).First(t => t.IsEnum), 0x80000000u) }));

            // Each probe calls SetThreadExecutionState itself with 0x80000000 and returns the
            // previous value. Pump(1500) lets at least one redraw tick run between the toggle and
            // the probe.
            program.Ui(() => Plot.Click(f, "viewKeepTheDisplayOn"));
            program.Pump(1500);
            Assert.Equal(0x80000003u, state());

            program.Ui(() => Plot.Click(f, "viewKeepTheDisplayOn"));
            program.Pump(1500);
            Assert.Equal(0x80000000u, state());
        }
        [Fact]
        public void CenterFixPutsTheVesselInTheMiddle()
        {
            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                // The vessel is placed at (90, 80); the view is then moved away to 40 N, 10 E, so
                // Center fix must bring the vessel's point back to the middle.
                lat = f.GetLatFromY(80);
                lon = f.GetLonFromX(90);
                Plot.Simulate(f, 90, 80);
                f.SetCenter(40.0, 10.0);
                Plot.Get<ToolStripButton>(f, "plotButtonCF").PerformClick();
            });
            try
            {
                Assert.Equal(lat, Lat, 6);
                Assert.Equal(lon, Lon, 6);
            }
            finally
            {
                program.Ui(() => Plot.StopSimulating(f));
            }
        }

        [Fact]
        public void HeadingUpNeedsTheGpsAndGivesThePlotTheWholeWindowUntilNorthUp()
        {
            string refused = null;
            RunningProgram.Answer(d => { if (d.GetType().Name != "MessageBoxForm") return null; refused = d.Text; return "OK"; });
            // With no GPS running, Heading-Up is refused with a message box and the main menu
            // stays visible.
            program.Ui(() => Plot.Click(f, "headingUpToolStripMenuItem"));
            Assert.Equal("Could not change the plot orientation", refused);
            Assert.True(program.Ui(() => f.MainMenuStrip.Visible));

            program.Ui(() => Plot.Simulate(f, 200, 200));
            try
            {
                refused = null;
                RunningProgram.Answer(d => { if (d.GetType().Name != "MessageBoxForm") return null; refused = d.Text; return "OK"; });
                // Even with the simulator running, Course-Up is refused here.
                program.Ui(() => Plot.Click(f, "courseUpToolStripMenuItem"));
                Assert.Equal("Could not set the Course-Up orientation", refused);

                program.Ui(() => Plot.Click(f, "headingUpToolStripMenuItem"));
                // Heading-Up hides the main menu, shows the heading button and disables tile
                // downloads.
                Assert.False(program.Ui(() => f.MainMenuStrip.Visible));
                Assert.True(program.Ui(() => Plot.Get<Button>(f, "buttonHeading").Visible));
                Assert.False(program.Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuDownloadTiles").Enabled));
                // The vessel's next drawing turns the chart and draws the north arrow over it.
                RunningProgram.WaitUntil(() => program.Ui(() =>
                {
                    PictureBox arrow = Plot.Get<PictureBox>(f, "northArrowPicture");
                    var image = (System.Drawing.Bitmap)arrow.Image;
                    // The arrow counts as drawn once any pixel is not fully transparent; index i
                    // maps to column i % Width and row i / Width.
                    return arrow.Visible && Enumerable.Range(0, image.Width * image.Height).Any(i => image.GetPixel(i % image.Width, i / image.Width).A != 0);
                }), 20);

                // The north arrow is dragged to where the left button goes while its position is
                // being set from the plot's context menu.
                program.Ui(() =>
                {
                    // Only the right button's down is sent, which is enough to open the context
                    // menu; the left button's move and up then place the arrow and end the
                    // positioning.
                    Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Right, 150, 120);
                    Plot.Click(f, "menuNorthUpPosition");
                    Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, 150, 120);
                    Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, 150, 120);
                });
                Assert.Equal(new System.Drawing.Point(150, 120), program.Ui(() => Plot.Get<PictureBox>(f, "northArrowPicture").Location));
                Assert.False(program.Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuNorthUpPosition").Checked));

                // The heading button returns to North-Up, bringing back the main menu and hiding
                // the arrow and the button.
                program.Ui(() => Plot.Get<Button>(f, "buttonHeading").PerformClick());
                Assert.True(program.Ui(() => f.MainMenuStrip.Visible));
                Assert.False(program.Ui(() => Plot.Get<Button>(f, "buttonHeading").Visible));
                Assert.False(program.Ui(() => Plot.Get<PictureBox>(f, "northArrowPicture").Visible));
            }
            finally
            {
                program.Ui(() => { Plot.Call(f, "Plot_Orientation_North_Up", null, null); Plot.StopSimulating(f); });
            }
        }

        [Fact]
        public void HeadingUpTurnsTheWholeChartWithTheCourse()
        {
            // This chart goes under ChartsFolder rather than the temporary directory.
            string folder = System.IO.Path.Combine(RunningProgram.ChartsFolder, "heading-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(folder);
            // The raster's left half is sea, its right half land.
            string kap = TestCharts.WriteKap(folder, "heading01");
            program.Ui(() => f.ThreadMultiFileOpen(new List<string> { kap }, true));
            Thread.Sleep(500);
            RunningProgram.WaitUntil(() => program.Ui(() => !f.ThreadFileOpenBusy()), 120);
            var sea = System.Drawing.Color.FromArgb(200, 230, 255);
            var land = System.Drawing.Color.FromArgb(250, 230, 180);
            // The probes are near the four corners of the chart, the west ones on sea and the east
            // ones on land.
            var probes = new[] { (50.08, -1.09, sea), (50.08, -1.01, land), (50.02, -1.09, sea), (50.02, -1.01, land) };
            // With the course 180 the chart is turned half round the middle of the picture: each
            // point is drawn where its mirror through the middle lies north-up.
            Func<bool> turned = () => program.Ui(() =>
            {
                using (var plot = new System.Drawing.Bitmap(Plot.Get<PictureBox>(f, "plot").Image))
                    return probes.All(p => plot.GetPixel(plot.Width / 2 * 2 - (int)f.GetXfromLon(p.Item2), plot.Height / 2 * 2 - (int)f.GetYfromLat(p.Item1)) == p.Item3);
            });
            try
            {
                // Scale 12 centred on the chart's middle keeps all four probes inside the plot.
                Plot.InHeadingUpAt180(program, 50.05, -1.05, 12, turned);
            }
            finally
            {
                program.Ui(() =>
                {
                    f.FileCloseAll();
                    var recent = Plot.Get<DataGridView>(ClassForms.formRecentCharts, "dataGridView");
                    foreach (DataGridViewRow r in recent.Rows.Cast<DataGridViewRow>().Where(r => ((string)r.Cells["ColumnPath"].Value).Contains(folder)).ToList())
                        recent.Rows.Remove(r);
                });
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void EscapeEndsTheMouseMode()
        {
            // Turning on the RB mode enables the X button; Escape through Form_KeyDown must
            // uncheck RB and disable X again.
            program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonRB").PerformClick());
            Assert.True(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonX").Enabled));

            program.Ui(() => Plot.Call(f, "Form_KeyDown", f, new KeyEventArgs(Keys.Escape)));

            Assert.False(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonRB").Checked));
            Assert.False(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonX").Enabled));
        }

        [Fact]
        public void ScalePresetsCentreOnTheVesselOnlyWhenTheGpsIsOn()
        {
            // Without GPS, the overview preset only changes the scale: the centre stays at 50 N
            // and nothing is pushed to the history.
            program.Ui(() => Plot.Click(f, "overviewToolStripMenuItem"));
            Assert.Equal(program.Ui(() => ClassForms.formAutoScaling.scaleOverview), Scale);
            Assert.Equal(50.0, Lat, 6);
            Assert.Equal(0, ZoomStack);

            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                lat = f.GetLatFromY(150);
                lon = f.GetLonFromX(150);
                // With the vessel at (150, 150), the harbour preset centres on it and pushes one
                // history entry.
                Plot.Simulate(f, 150, 150);
                Plot.Click(f, "habourToolStripMenuItem");
            });
            try
            {
                Assert.Equal(program.Ui(() => ClassForms.formAutoScaling.scaleHarbour), Scale);
                Assert.Equal(lat, Lat, 6);
                Assert.Equal(lon, Lon, 6);
                Assert.Equal(1, ZoomStack);
            }
            finally
            {
                program.Ui(() => Plot.StopSimulating(f));
            }
        }

        [Fact]
        public void TheAutoScaleSettingsSetThePresetScales()
        {
            program.Ui(() => Plot.Click(f, "menuDisplayAutoScaleSettings"));
            var harbour = program.Ui(() => Plot.Get<ComboBox>(ClassForms.formAutoScaling, "comboBoxHarbour"));
            string before = program.Ui(() => (string)harbour.SelectedItem);
            try
            {
                // Choosing "15" updates scaleHarbour, which the harbour menu item then uses.
                program.Ui(() => harbour.SelectedItem = "15");
                Assert.Equal(15, program.Ui(() => ClassForms.formAutoScaling.scaleHarbour));
                program.Ui(() => Plot.Click(f, "habourToolStripMenuItem"));
                Assert.Equal(15, Scale);

                program.Ui(() => harbour.SelectedItem = "17");
                // The harbour button applies the list's current choice, 17, at once.
                program.Ui(() => Plot.Get<Button>(ClassForms.formAutoScaling, "buttonHarbour").PerformClick());
                Assert.Equal(17, Scale);
            }
            finally
            {
                // The prior choice is put back and the form closed, so later tests get the
                // original harbour scale.
                program.Ui(() => { harbour.SelectedItem = before; ClassForms.formAutoScaling.Close(); });
            }
            Assert.False(program.Ui(() => ClassForms.formAutoScaling.Visible));
        }

        [Fact]
        public void DisplayFitsTheWaypointsRouteAndTrack()
        {
            string refused = null;
            RunningProgram.Answer(d => { if (d.GetType().Name != "MessageBoxForm") return null; refused = d.Text; return "OK"; });
            // With no waypoints, the handler is called directly and must refuse with a message.
            program.Ui(() => Plot.Call(f, "Display_Waypoints", null, null));
            Assert.Equal("Could not display the waypoints.", refused);

            var a = new ClassWaypoint(50.2, -1.3);
            var b = new ClassWaypoint(50.3, -1.1);
            bool shown = program.Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints").Checked);
            program.Ui(() =>
            {
                ClassWaypoints.Add(a);
                ClassWaypoints.Add(b);
                // The waypoint view is turned on only for the click, then reset to its prior
                // state. The fitted view must centre on the midpoint of the two waypoints, 50.25
                // N, 1.2 W.
                Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints").Checked = true;
                Plot.Click(f, "menuDisplayWaypoints");
                Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints").Checked = shown;
            });
            try
            {
                Assert.True(Scale > 8);
                Assert.Equal(50.25, Lat, 2);
                Assert.Equal(-1.2, Lon, 2);
            }
            finally
            {
                program.Ui(() => { ClassWaypoints.Remove(a); ClassWaypoints.Remove(b); });
            }

            program.Ui(() =>
            {
                ClassRoute.points.Add(new ClassRoutePoint(49.0, 2.0));
                ClassRoute.points.Add(new ClassRoutePoint(49.4, 2.4));
                Plot.Click(f, "menuDisplayRoute");
                // The route is emptied inside the same program.Ui call; the fit must centre on
                // 49.2 N, 2.2 E, with the latitude checked to one decimal only.
                ClassRoute.points.Clear();
            });
            Assert.Equal(49.2, Lat, 1);
            Assert.Equal(2.2, Lon, 2);

            var recording = program.Ui(() => Plot.Get<CheckBox>(ClassForms.formVesselSettings, "checkBoxTrackEnabled"));
            bool recorded = program.Ui(() => recording.Checked);
            program.Ui(() =>
            {
                // Recording is turned on so that Append takes the points, and the track is cleared
                // before and after the fit; the fitted view must centre on 48.05 N, 4.1 W.
                recording.Checked = true;
                ClassTrack.Clear(true);
                ClassTrack.Append(48.0, -4.0);
                ClassTrack.Append(48.1, -4.2);
                // The Display menu offers Track only while a tracer is loaded; its handler fits the
                // vessel track.
                Plot.Call(f, "Display_Track", null, null);
                ClassTrack.Clear(true);
                recording.Checked = recorded;
            });
            Assert.Equal(48.05, Lat, 2);
            Assert.Equal(-4.1, Lon, 2);
        }

        [Fact]
        public void FollowingCentredKeepsTheMovingVesselInTheMiddle()
        {
            program.Ui(() =>
            {
                // A large scale 16 makes the vessel's travel at speed 20 cover many pixels within
                // the six-second pump.
                f.SetPlotScale(16);
                Plot.Simulate(f, 100, 100);
                Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed").Value = 20;
                Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick();
                Plot.Click(f, "menuDisplayFollowingVesselEnabled");
                // Centered is only clicked when unchecked, because a click toggles it.
                if (!Plot.Get<ToolStripMenuItem>(f, "menuDisplayFollowingVesselCentered").Checked)
                    Plot.Click(f, "menuDisplayFollowingVesselCentered");
            });
            try
            {
                // Followed, the view moves with the vessel (a redraw or two behind it); not
                // followed, the view stays where it is.
                Func<double, double, double, double, double> pixels = (lat0, lon0, lat1, lon1) => program.Ui(() =>
                    Math.Sqrt(Math.Pow(f.GetXfromLon(lon1) - f.GetXfromLon(lon0), 2) + Math.Pow(f.GetYfromLat(lat1) - f.GetYfromLat(lat0), 2)));
                double startLat = ClassGPS.latFix, startLon = ClassGPS.lonFix, viewLat = Lat, viewLon = Lon;
                program.Pump(6000);
                Assert.True(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonFV").Checked));
                double sailed = pixels(startLat, startLon, ClassGPS.latFix, ClassGPS.lonFix);
                double followed = pixels(viewLat, viewLon, Lat, Lon);
                // The vessel must move more than 30 pixels, and the view at least a third of that,
                // which leaves room for redraws that lag behind the vessel.
                Assert.True(sailed > 30 && followed > sailed / 3, $"vessel moved {sailed} px, view {followed} px");

                program.Ui(() => Plot.Click(f, "menuDisplayFollowingVesselEnabled"));
                Assert.False(program.Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonFV").Checked));
                double lat = Lat, lon = Lon;
                program.Pump(3000);
                // With following turned off, three more seconds of movement must leave the centre
                // fixed to six decimals.
                Assert.Equal(lat, Lat, 6);
                Assert.Equal(lon, Lon, 6);
            }
            finally
            {
                // Speed is reset to 5 after the simulation stops.
                program.Ui(() => { Plot.StopSimulating(f); Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed").Value = 5; });
            }
        }
    }
}

/*
 * Drives the plot's route, tracer, waypoint, man-overboard, target-tracking, range-and-bearing and
 * range-ring features the way a user would. It clicks named menu items and buttons and sends mouse
 * events straight to the plot's handlers, then checks saved files, the program's static route and
 * waypoint state, and pixels of the drawn plot. The constructor fixes the chart view and saves the
 * settings the tests change; Dispose stops any route, go-to or simulation, closes the route
 * without a prompt and restores those settings. Program state is touched only on the UI thread
 * through Ui. Dialogs are answered by handlers registered with Say or RunningProgram.Answer before
 * the click that shows them.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Routes, tracers, waypoints, MOB, target tracking, range and bearing and range rings, each
    /// driven from its menu, context menu or plot button and the plot's own mouse handlers.
    /// </summary>
    [Collection("Program")]
    public class RouteTests : IDisposable
    {
        private readonly RunningProgram program;
        /// <summary>
        /// The main form, used by nearly every step.
        /// </summary>
        private readonly FormMarinePlotter f;
        /// <summary>
        /// A temp folder per test instance for route, tracer, waypoint and clipping files; Dispose
        /// deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "routes-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// States of the tile cache's tracer and coastline buttons at start, written back in
        /// Dispose.
        /// </summary>
        private readonly bool useTracer, useCoastline;
        /// <summary>
        /// The RouteDirectory setting read in the constructor and written back in Dispose after
        /// dialogs have chosen folders.
        /// </summary>
        private readonly object routeDirectory;
        /// <summary>
        /// The VMG window's private CTS at start. A go-to or route leaves its own course there, so
        /// Dispose restores both CTS and priorCTS to this value.
        /// </summary>
        private readonly double cts;

        public RouteTests(RunningProgram program)
        {
            this.program = program;
            f = program.Form;
            Plot.Ready(program);
            Directory.CreateDirectory(folder);
            Ui(() =>
            {
                // ZoomClear followed by a fixed view at 50.0, -1.0 makes the test pixels stand for
                // the same positions in every test.
                f.ZoomClear(false);
                Plot.View(f, 50.0, -1.0, 8);
            });
            Plot.Idle(program);
            useTracer = Ui(() => ClassForms.formTileCacheManager.buttonUseTracer.Checked);
            useCoastline = Ui(() => ClassForms.formTileCacheManager.buttonUseCoastline.Checked);
            routeDirectory = Ui(() => Setting("RouteDirectory"));
            // CTS is private to the VMG window, so it is read through Plot.Get.
            cts = Ui(() => Plot.Get<double>(ClassForms.formVMG, "CTS"));
        }

        public void Dispose()
        {
            RunningProgram.ClearAnswers();
            Plot.Idle(program);
            Ui(() =>
            {
                // Ends any mouse mode a test left on before anything else is reset.
                Plot.Call(f, "ClearMouseModal");
                // routeStartStop toggles, so it is clicked only while a route is being followed.
                if (ClassRoute.IsStarted) Plot.Click(f, "routeStartStop");
                // IsModified is cleared first, so closing the route asks nothing.
                ClassRoute.IsModified = false;
                f.RouteFileClose(false);
                ClassForms.formRouteReport.Hide();
                ClassForms.formTileCacheManager.buttonUseTracer.Checked = useTracer;
                ClassForms.formTileCacheManager.buttonUseCoastline.Checked = useCoastline;
                Setting("RouteDirectory", routeDirectory);
                // The GPS simulation is cleared only if the program is simulating or GPS is
                // enabled.
                if (ClassGPS.bSimulating || ClassGPS.BEnabled) Plot.Call(f, "Menu_GpsSimulationClear", null, null);
                Plot.StopSimulating(f);
                ClassForms.formGpsSimulator.Hide();
                // A go-to or route leaves its course to steer in the VMG window when it ends.
                Plot.Set(ClassForms.formVMG, "CTS", cts);
                Plot.Set(ClassForms.formVMG, "priorCTS", cts);
                f.ZoomClear(false);
            });
            // Waits for the plot to finish drawing before the test folder is deleted.
            Plot.Idle(program);
            RunningProgram.ClearAnswers();
            Directory.Delete(folder, true);
        }

        // The test points, in pixels: A, B and C make a route across the middle of the plot.
        private static readonly Point A = new Point(200, 300), B = new Point(200, 150), C = new Point(420, 150);

        // Where the simulated vessel is set: a click on the vessel opens its settings instead.
        private static readonly Point V = new Point(330, 420);

        #region E1 - E10 routes and tracers

        [Fact]
        public void E1_ARouteIsSavedClosedReopenedAndSavedAgain()
        {
            // The route is saved as GPX XML in trip.route.
            string file = Path.Combine(folder, "trip.route");
            NewRoute(A, B, C);
            var drawn = Points();
            // A new route that has not been saved counts as modified.
            Assert.True(Ui(() => ClassRoute.IsModified));

            // The save dialog may warn that the folder does not exist; Yes goes on.
            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Save"));
            Click("routeFileSaveAs");
            Assert.False(Ui(() => ClassRoute.IsModified));
            Assert.Equal(file, Ui(() => ClassRoute.FileName));
            var gpx = XDocument.Load(file).Root;
            // The GPX route is named after the program; RouteFileOpen later refuses a route with
            // another name.
            Assert.Equal("MarinePlotter", gpx.Element("rte").Element("name").Value);
            // Latitudes are written with six decimals in invariant culture, so the drawn values
            // formatted F6 must match the file text exactly.
            Assert.Equal(drawn.Select(p => p.lat.ToString("F6", CultureInfo.InvariantCulture)),
                gpx.Descendants("rtept").Select(e => e.Attribute("lat").Value));

            Click("routeFileClose");
            Assert.Empty(Points());
            // After Close, no route file is open.
            Assert.False(Ui(() => ClassRoute.FileExists()));

            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Open"));
            Click("routeFileOpen");
            // Reopened points match the drawn ones to 6 decimals, the precision the file keeps.
            var opened = Points();
            Assert.Equal(3, opened.Length);
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(drawn[i].lat, opened[i].lat, 6);
                Assert.Equal(drawn[i].lon, opened[i].lon, 6);
            }
            // Save is offered once the route has changed, and writes to the same file.
            Click("routeAppend");
            // A fourth point 40 pixels right of and below the last point, placed from that point's
            // position in the current view.
            Point d4 = Ui(() => new Point((int)f.GetXfromLon(opened[2].lon) + 40, (int)f.GetYfromLat(opened[2].lat) + 40));
            // routeAppend toggles: the first click turns appending on, Left adds the point and the
            // second click turns appending off.
            Left(d4);
            Click("routeAppend");
            // Save rather than Save As: it writes to trip.route with no dialog.
            Click("routeFileSave");
            Assert.False(Ui(() => ClassRoute.IsModified));
            // Four rtept: the three read back plus the one appended.
            Assert.Equal(4, XDocument.Load(file).Descendants("rtept").Count());
        }

        [Fact]
        public void E2_RoutePointsAreInsertedMovedDeletedAndCleared()
        {
            NewRoute(A, B, C);
            var original = Points();

            // Insert before the right-clicked point.
            Point x = new Point(260, 240);
            // The right click picks B; the new point is inserted before it.
            Right(B);
            Click("routeInsert");
            // The inserted point becomes index 1, and B moves to index 2.
            Left(x);
            Click("routeInsert");
            var inserted = Points();
            Assert.Equal(4, inserted.Length);
            Assert.Equal(LatLon(x).lat, inserted[1].lat, 6);
            Assert.Equal(original[1], inserted[2]);

            // Move: the point under the pointer is dragged.
            Point to = new Point(460, 110);
            Click("routeMove");
            Ui(() =>
            {
                // A move with no button pressed first puts the pointer over C, which is then
                // pressed and dragged to the new place.
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.None, C.X, C.Y);
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, C.X, C.Y);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, to.X, to.Y);
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, to.X, to.Y);
            });
            Click("routeMove");
            // C is index 3 after the insert, so its new place is checked at that index.
            Assert.Equal(LatLon(to), Points()[3], new Near());

            // Delete the inserted point; the following point is offered and kept.
            Say("Delete next route point", "No");
            Right(x);
            Click("routeDelete");
            // With x gone, the first two points are A and B again, and three points remain.
            Assert.Equal(new[] { original[0], original[1] }, Points().Take(2));
            Assert.Equal(3, Points().Length);

            Say("Verify \"route\" clear", "Yes");
            Click("routeClear");
            Assert.Empty(Points());
            // Clear empties the points but leaves the route file open.
            Assert.True(Ui(() => ClassRoute.FileExists()));
        }

        [Fact]
        public void E3_TheRouteIsReversedHiddenAndRestyled()
        {
            Point d = new Point(420, 300);
            NewRoute(A, B, C, d);
            var before = Points();
            Click("menuRouteReverse");
            // Enumerable.Reverse builds the expected reversed sequence from the points read
            // before.
            Assert.Equal(Enumerable.Reverse(before), Points());

            // The leg B-C is level: its middle is drawn in the route colour, and not when hidden.
            Color line = Ui(() => ClassRoute.style.LineColor);
            // 310 is halfway between B.X 200 and C.X 420, on the leg's y of 150. The overlay is
            // drawn on black, so only drawn pixels differ from black.
            Assert.Equal(line.ToArgb(), Overlay().GetPixel(310, 150).ToArgb());
            Click("routeHide");
            Assert.NotEqual(line.ToArgb(), Overlay().GetPixel(310, 150).ToArgb());
            // The second click shows the route again for the style checks.
            Click("routeHide");

            // A wider line in the style window reaches further from the leg.
            var style = ClassForms.formRouteLineStyle;
            var width = Ui(() => Plot.Get<NumericUpDown>(style, "numericWidth"));
            decimal old = Ui(() => width.Value);
            Click("menuRouteLineStyle");
            try
            {
                Assert.True(Ui(() => style.Visible));
                Ui(() => width.Value = 3);
                // At width 3 the line does not reach 4 pixels off the leg.
                Assert.NotEqual(line.ToArgb(), Overlay().GetPixel(310, 154).ToArgb());
                Ui(() => width.Value = 10);
                Assert.Equal(10, Ui(() => ClassRoute.style.LineWidth));
                // At width 10 it does, and the route style already holds the new width once the
                // control changes.
                Assert.Equal(line.ToArgb(), Overlay().GetPixel(310, 154).ToArgb());
            }
            finally
            {
                Ui(() => { width.Value = old; style.Hide(); });
            }
        }

        [Fact]
        public void E4_FollowingARouteSetsTheNextRoutePointAndTheDistanceToGo()
        {
            // Plot.Simulate puts the simulated vessel at V. Settled then waits for the plot to be
            // drawn at its final size, so pixels map to the expected places.
            Ui(() => Plot.Simulate(f, V.X, V.Y));
            Settled();
            NewRoute(A, B, C);
            var p = Points();
            Right(A);
            // Following starts at the right-clicked point A, named RP0. Route points are named RP
            // plus their index.
            Click("routeStartStop");
            Assert.True(Ui(() => ClassRoute.IsStarted));
            Assert.Equal("RP0", Ui(() => ClassWaypoints.NextWaypoint.name));
            Assert.Equal("RP0", Ui(() => Plot.Get<ToolStripItem>(f, "navBarWaypointName").Text));
            // The route data timer runs while a route is being followed.
            Assert.True(Ui(() => Plot.Get<Timer>(f, "timerRouteData").Enabled));

            // The route's distance to go is the way to A and then along A-B-C.
            double km = Km(ClassGPS.latFix, ClassGPS.lonFix, p[0].lat, p[0].lon) + Km(p[0], p[1]) + Km(p[1], p[2]);
            // km sums the way from the fix to A and then the legs A–B and B–C. Calling the timer
            // handler directly fills the nav bar now.
            Ui(() => Plot.Call(f, "Timer_RouteData", null, null));
            string dtg = Ui(() => Plot.Get<ToolStripItem>(f, "navBarRouteDTG").Text);
            Assert.StartsWith("DTG ", dtg);
            // km / 1.852 is the expected distance in nautical miles. The shown DTG may be up to
            // 0.1 nm more or 1 nm less than that.
            Assert.InRange(km / 1.852 - double.Parse(dtg.Split(' ')[1], CultureInfo.InvariantCulture), -0.1, 1);

            Click("routeStartStop");
            Assert.False(Ui(() => ClassRoute.IsStarted));
            // Stopping clears the next waypoint.
            Assert.Null(Ui(() => ClassWaypoints.NextWaypoint));
        }

        [Fact]
        public void E4_FollowingAcrossTheCourseHasNoTimeToGoAndTheRouteEndsOnceAtItsLastPoint()
        {
            // A fix on the first of two route points, the second a quarter of the arrival radius
            // north; the vessel makes 10 knots east, across the course, so its VMG is about 1e-16.
            double north = Ui(() => ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius()) / 4 / 111195.0;
            string file = Path.Combine(folder, "end.route");
            // Both rtept lie on longitude 2.25, north degrees apart; the route name makes this a
            // file that RouteFileOpen accepts.
            File.WriteAllText(file, string.Format(CultureInfo.InvariantCulture,
                "<gpx><rte><name>MarinePlotter</name><rtept lat=\"49.5\" lon=\"2.25\" /><rtept lat=\"{0}\" lon=\"2.25\" /></rte></gpx>", 49.5 + north));
            Assert.True(Ui(() => f.RouteFileOpen(file)));
            Ui(() => Plot.View(f, 49.5, 2.25, 12));
            // GPRMC fields: 4930.0000,N is 49°30′, or 49.5°; 00215.0000,E is 2°15′, or 2.25°. The
            // vessel makes 10.0 knots over the ground on track 90.0, due east.
            using (new GpsFeed(program, "GPRMC,101500.00,A,4930.0000,N,00215.0000,E,10.0,90.0,150325,2.0,W,A"))
            {
                // More than two fixes means the feed has reached the program (limit 20).
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 2, 20);
                Settled();
                // A right click on the first route point, the point following starts from.
                Right(Ui(() => new Point((int)f.GetXfromLon(2.25), (int)f.GetYfromLat(49.5))));
                // The route data at once: its time to go had overflowed and ended the program.
                Assert.True(Ui(() =>
                {
                    Plot.Click(f, "routeStartStop");
                    Plot.Call(f, "Timer_RouteData", null, null);
                    return ClassRoute.IsStarted;
                }));

                // Both points are reached; the route ends as its Stop item ends it.
                RunningProgram.WaitUntil(() => Ui(() => !ClassRoute.IsStarted && ClassWaypoints.NextWaypoint == null), 40);
                Assert.False(Ui(() => Plot.Get<Timer>(f, "timerRouteData").Enabled));
                // Start following is offered again.
                Right(Ui(() => new Point((int)f.GetXfromLon(2.25), (int)f.GetYfromLat(49.5))));
                // The same right click offers Start again after the route has ended.
                Assert.True(Ui(() => { Plot.Click(f, "routeStartStop"); return ClassRoute.IsStarted; }));
            }
        }

        [Fact]
        public void E4_FollowingARouteAtSpeedShowsItsTimeToGoAsNauticalMilesOverTheSpeed()
        {
            // Two route points 0.045 and 0.09 degrees north of a fix that makes 10 knots north.
            string file = Path.Combine(folder, "ttg.route");
            // At 111.195 km per degree, 49.5 to 49.545 is 5.0 km, and 49.545 to 49.59 is another
            // 5.0 km.
            File.WriteAllText(file, "<gpx><rte><name>MarinePlotter</name><rtept lat=\"49.545\" lon=\"2.25\" /><rtept lat=\"49.59\" lon=\"2.25\" /></rte></gpx>");
            Assert.True(Ui(() => f.RouteFileOpen(file)));
            Ui(() => Plot.View(f, 49.545, 2.25, 12));
            var nav = Ui(() => Plot.Get<ToolStrip>(f, "navBar"));
            // The same fix at 49.5, 2.25, but on track 0.0, due north, at 10 knots.
            using (new GpsFeed(program, "GPRMC,101500.00,A,4930.0000,N,00215.0000,E,10.0,0.0,150325,2.0,W,A"))
            {
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 2, 20);
                bool shown = Ui(() => nav.Visible);
                // TTG is read from the nav bar, so the bar is shown for the test and hidden again
                // afterwards if it was hidden.
                if (!shown) Click("viewNavigationBar");
                try
                {
                    Settled();
                    Right(Ui(() => new Point((int)f.GetXfromLon(2.25), (int)f.GetYfromLat(49.545))));
                    Click("routeStartStop");
                    // 10.0 km is 5.40 nm: at 10 knots, 32.4 minutes.
                    string expected = $"TTG {(int)(Km(49.5, 2.25, 49.59, 2.25) / 1.852 / 10 * 60)} minutes";
                    // Km gives 10.0076 km, which is 5.404 nm or 32.42 minutes at 10 knots; the int
                    // cast makes "TTG 32 minutes". The wait (limit 20) needs this exact text.
                    RunningProgram.WaitUntil(() => Ui(() => Plot.Get<ToolStripItem>(f, "navBarRouteTTG").Text) == expected, 20);
                }
                finally
                {
                    if (!shown) Click("viewNavigationBar");
                }
            }
        }

        [Fact]
        public void E4_OnTheNextLegTheVmgIsTheSpeedTowardsItsRoutePoint()
        {
            // A fix that makes 10 knots north; the first route point a quarter of the arrival
            // radius east of it, the second 0.045 degrees north: the first leg runs east, the next north.
            double east = Ui(() => ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius()) / 4 / 111195.0 / Math.Cos(49.5 * Math.PI / 180);
            string file = Path.Combine(folder, "legs.route");
            File.WriteAllText(file, string.Format(CultureInfo.InvariantCulture,
                "<gpx><rte><name>MarinePlotter</name><rtept lat=\"49.5\" lon=\"{0}\" /><rtept lat=\"49.545\" lon=\"2.25\" /></rte></gpx>", 2.25 + east));
            Assert.True(Ui(() => f.RouteFileOpen(file)));
            Ui(() => Plot.View(f, 49.5, 2.25, 12));
            using (new GpsFeed(program, "GPRMC,101500.00,A,4930.0000,N,00215.0000,E,10.0,0.0,150325,2.0,W,A"))
            {
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 2, 20);
                Settled();
                // Following starts at the first point, a quarter of the arrival radius east of the
                // fix.
                Right(Ui(() => new Point((int)f.GetXfromLon(2.25 + east), (int)f.GetYfromLat(49.5))));
                Click("routeStartStop");
                // The first point is reached at once; the vessel heads straight for the next one.
                RunningProgram.WaitUntil(() => Ui(() => ClassWaypoints.NextWaypoint?.name) == "RP1", 20);
                // RP1 is due north of the fix and the vessel makes 10 knots north, so its VMG is
                // within 0.1 of 10.
                Assert.InRange(Ui(() => ClassForms.formVMG.GetVMG()), 9.9f, 10.1f);
            }
        }

        [Fact]
        public void E5_ThePlanListsEachLegWithItsDistanceBearingAndTime()
        {
            NewRoute(A, B, C);
            var p = Points();
            Click("menuRoutePlan");
            var report = ClassForms.formRouteReport;
            var grid = Ui(() => Plot.Get<DataGridView>(report, "dataGridView"));
            // The plan window opens from the menu click.
            Assert.True(Ui(() => report.Visible));
            // It opens no smaller than its minimum size, which keeps Update and Close in view.
            Assert.True(Ui(() => report.Width >= report.MinimumSize.Width), "the plan opens " + Ui(() => report.Size));
            // Row reads one column's text from every row of the grid, first row first.
            string[] Row(int i, string column) => Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToArray());

            // A–B runs straight up the screen, so its bearing is 000. B–C's bearing is the Bearing
            // helper's value, truncated and padded to three digits.
            Assert.Equal(new[] { "000", ((int)Bearing(p[1], p[2])).ToString("000") }, Row(0, "ColumnBearing"));
            // Leg distances are in nautical miles, matched to one decimal against Km / 1.852.
            var legs = Row(0, "ColumnLegD").Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
            Assert.Equal(Km(p[0], p[1]) / 1.852, legs[0], 1);
            Assert.Equal(Km(p[1], p[2]) / 1.852, legs[1], 1);
            // The first row's distance to go covers both legs.
            Assert.Equal(legs[0] + legs[1], double.Parse(Row(0, "ColumnTogoD")[0], CultureInfo.InvariantCulture), 2);

            // A speed typed in the second leg's row is that leg's speed once the cell is left.
            Ui(() =>
            {
                // Moving CurrentCell off the edited cell commits the typed 10 before Update runs.
                grid.CurrentCell = grid.Rows[1].Cells["ColumnSpeed"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "10";
                grid.CurrentCell = grid.Rows[1].Cells["ColumnNotes"];
                Plot.Get<Button>(report, "buttonUpdate").PerformClick();
            });
            // Only the second leg has a speed, shown with one decimal.
            Assert.Equal(new[] { "", "10.0" }, Row(0, "ColumnSpeed"));
            // The speed is stored on the end point of its leg, C at index 2; A and B keep 0.
            Assert.Equal(new[] { 0f, 0f, 10f }, Ui(() => ClassRoute.points.Select(r => r.speed).ToArray()));
            // Leg time is the leg's nautical miles over 10 knots. For example, 3.5 nm is 0.35 h,
            // shown as 0H 21M.
            TimeSpan leg = TimeSpan.FromHours(Km(p[1], p[2]) / 1.852 / 10);
            Assert.Equal($"{leg.Hours}H {leg.Minutes}M", Row(0, "ColumnLegT")[1]);

            // The start time sets the arrival time of each leg.
            var picker = Ui(() => Plot.Get<DateTimePicker>(report, "timePicker"));
            // Checking the picker and pressing Now makes the current time the route's start time.
            Ui(() => { picker.Checked = true; Plot.Get<Button>(report, "buttonNow").PerformClick(); });
            DateTime start = Ui(() => picker.Value);
            // The picker's value must be within 30 seconds of now, since the click ran moments
            // ago.
            Assert.True(Math.Abs((DateTime.Now - start).TotalSeconds) < 30);
            Assert.Equal(start, Ui(() => ClassRoute.startTime));
            Ui(() => Plot.Get<Button>(report, "buttonUpdate").PerformClick());
            // The first row is the start and has no arrival time.
            Assert.Equal("", Row(0, "ColumnETA")[0]);
            // The second leg's ETA is the start time plus the leg's whole seconds, in short time
            // form.
            Assert.Contains(start.AddSeconds(Math.Floor(leg.TotalSeconds)).ToShortTimeString(), Row(0, "ColumnETA")[1]);
        }

        [Fact]
        public void E6_AnAlternateRouteIsCreatedAttachedSwitchedAndSaved()
        {
            string file = Path.Combine(folder, "alternate.route");
            NewRoute(A, B, C);
            // The link is made at B, the point right-clicked.
            Right(B);
            // In the link dialog, inshore is typed into its text box and then Create is pressed.
            RunningProgram.Answer(d =>
            {
                if (!(d is FormRouteAlternateLink)) return null;
                Plot.Get<TextBox>(d, "textBox").Text = "inshore";
                return "Create";
            });
            RunningProgram.Answer(d => d is FormRouteAlternateLink ? "Close" : null);
            Click("routeLinkModify");
            // The closed dialog gives the main window back.
            Assert.True(Ui(() => f.Enabled && ClassForms.formGpsSimulator.Enabled));

            // The alternate hangs on B, index 1 of the route, as its link.
            var link = Ui(() => ClassRoute.points[1].link);
            Assert.NotNull(link);
            Assert.Equal("inshore", link.name);
            Assert.True(link.enabled);
            // GetAlternate finds the same object by name.
            Assert.Same(link, Ui(() => ClassRoute.GetAlternate("inshore")));

            Right(B);
            // Clicking routeLinkEnabled at B turns that link off.
            Click("routeLinkEnabled");
            Assert.False(link.enabled);

            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Save"));
            Click("routeFileSaveAs");
            var saved = XDocument.Load(file).Root;
            var linked = saved.Descendants("rtept").ElementAt(1);
            // The linked rtept names its alternate in lnk and its state in enabled, written as
            // False.
            Assert.Equal("inshore", linked.Attribute("lnk").Value);
            Assert.Equal("False", linked.Attribute("enabled").Value);
            // The alternate is written once, as an alternate element carrying its name.
            Assert.Equal("inshore", saved.Descendants("alternate").Single().Attribute("name").Value);
        }

        [Fact]
        public void E7_AGpxTrackBecomesARouteFile()
        {
            string gpx = Path.Combine(folder, "Sail.gpx"), route = Path.Combine(folder, "Sail.route");
            // Three trkpt forms are used: one with a child ele, one with lon before lat, and one
            // empty with an end tag. All three must be read.
            File.WriteAllText(gpx, "<?xml version=\"1.0\"?><gpx><trk><trkseg>" +
                "<trkpt lat=\"50.1\" lon=\"-1.2\"><ele>0</ele></trkpt><trkpt lon=\"-1.1\" lat=\"50.15\"/><trkpt lat=\"50.2\" lon=\"-1.0\"></trkpt>" +
                "</trkseg></trk></gpx>");
            // The conversion asks first, then asks for the GPX file to open, then for the route
            // file to save.
            Say("Convert a GPX file to a Route file", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, gpx, "Open"));
            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, route, "Save"));
            // Cancel to the delete question leaves the GPX file in place.
            Say("Delete the GPX file", "Cancel");
            // toolStripMenuItem26 is the menu item that starts the conversion.
            Click("toolStripMenuItem26");

            // Track points become rtept in order, and each coordinate is written with six
            // decimals.
            Assert.Equal(new[] { "50.100000", "50.150000", "50.200000" }, XDocument.Load(route).Descendants("rtept").Select(e => e.Attribute("lat").Value));
            Assert.Equal(new[] { "-1.200000", "-1.100000", "-1.000000" }, XDocument.Load(route).Descendants("rtept").Select(e => e.Attribute("lon").Value));
            Assert.True(File.Exists(gpx));
            // The converted route stays open as the current route.
            Assert.Equal(route, Ui(() => ClassRoute.FileName));
        }

        [Fact]
        public void E8_ATracerIsSavedClosedAndReopened()
        {
            string file = Path.Combine(folder, "path.tracer");
            Click("traceFileNew");
            // A new tracer opens in append mode, as a new route does.
            Assert.True(Ui(() => ClassRoute.IsTracer && Plot.Get<ToolStripMenuItem>(f, "tracerAppend").Checked));
            Left(A);
            Left(B);
            Left(C);
            // This click ends appending.
            Click("tracerAppend");
            var drawn = Points();
            Assert.Equal(3, drawn.Length);

            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Save"));
            Click("traceFileSaveAs");
            Assert.Equal(3, XDocument.Load(file).Descendants("rtept").Count());
            // The saved tracer is still a tracer.
            Assert.True(Ui(() => ClassRoute.IsTracer));
            // Nothing changed since the save: Save is not offered.
            Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuRoute").ShowDropDown());
            Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuTraceFile").ShowDropDown());
            Assert.False(Ui(() => Plot.Get<ToolStripMenuItem>(f, "traceFileSave").Enabled));
            Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuRoute").HideDropDown());

            Click("traceFileClose");
            Assert.Empty(Points());
            Say("The folder does not exist.", "Yes");
            RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Open"));
            Click("traceFileOpen");
            Assert.True(Ui(() => ClassRoute.IsTracer));
            // Points compare within 1e-5 degrees; the file's six decimals lose less than that.
            Assert.Equal(drawn, Points(), new Near());
        }

        [Fact]
        public void E9_TracerPointsAreEditedAndUndone()
        {
            Click("traceFileNew");
            Left(A);
            Left(B);
            Left(C);
            // Dragging lays points along the way.
            Ui(() => Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, 440, 200));
            Plot.Idle(program);
            Ui(() => Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, 460, 260));
            Click("tracerAppend");
            // Three clicked points plus two dragged ones make 5; the last one is at the final
            // pointer position.
            Assert.Equal(5, Points().Length);
            Assert.Equal(LatLon(new Point(460, 260)), Points()[4], new Near());

            // Dragging inserts before the right-clicked point.
            Point x = new Point(260, 240);
            Right(B);
            Click("tracerInsert");
            Ui(() =>
            {
                // The drag starts 20 pixels left of x and ends on x; the point is inserted where
                // the button is released.
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, x.X - 20, x.Y);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, x.X, x.Y);
                Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, x.X, x.Y);
            });
            Click("tracerInsert");
            Assert.Equal(LatLon(x), Points()[1], new Near());
            Assert.Equal(6, Points().Length);

            // Undo removes the inserted point, leaving 5.
            Click("tracerUndo");
            Assert.Equal(5, Points().Length);

            Right(A);
            // No keeps the point after A, so only A is deleted and B becomes the first point.
            Say("Delete next route point", "No");
            Click("tracerDelete");
            Assert.Equal(4, Points().Length);
            Assert.Equal(LatLon(B), Points()[0], new Near());

            Say("Verify \"tracer\" clear", "Yes");
            // Once Yes is given, Clear empties the tracer.
            Click("tracerClear");
            Assert.Empty(Points());
        }

        [Fact]
        public void E10_ARouteIsSavedAsAChartClippingPolygon()
        {
            string chart = Path.Combine(folder, "chart.kap");
            var box = ClassForms.formTestAllCharts.checkBoxClippingEnabled;
            // The handler for making a region clipping polygon is called on the all-charts test
            // window, with the checked box as its sender.
            Ui(() => { box.Checked = true; Plot.Call(ClassForms.formTestAllCharts, "Button_MakeRegionClippingPolygon", box, EventArgs.Empty); });
            try
            {
                // The polygon is for chart.kap in the test folder; no chart file by that name is
                // written.
                Ui(() => Plot.Set(f, "regionClippingPolygonChartPathname", chart));
                NewRoute(A, B, C);
                var p = Points();
                // Yes to the clipping-mode question gives an "Include region" polygon.
                Say("Select the clipping mode", "Yes");
                Click("routeFileSave");
                // The polygon is written beside the chart as chart.clippingRegion.
                string[] lines = File.ReadAllLines(Path.Combine(folder, "chart.clippingRegion"));
                // The header lines are the chart's file name, the mode and the point count.
                Assert.Equal(new[] { "Chart chart.kap", "Include region", "Points 4" }, lines.Take(3));
                // Each point line is lat,lon with six decimals, ending in a semicolon.
                Assert.Equal(string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6};", p[0].lat, p[0].lon), lines[3]);
                // A three-point route gives "Points 4": lines[6] repeats lines[3], the first
                // point, which closes the polygon, and "End." follows.
                Assert.Equal(lines[3], lines[6]);
                Assert.Equal("End.", lines[7]);
                // The route is emptied once the polygon is written, and it is no longer new.
                Assert.Empty(Points());
                Assert.False(Ui(() => ClassRoute.IsNew));
            }
            finally
            {
                Ui(() => { box.Checked = false; Plot.Set(f, "regionClippingPolygonChartPathname", ""); });
            }
        }

        #endregion

        #region E11 - E18 waypoints, MOB, tracking, range and bearing, range rings

        [Fact]
        public void E11_WaypointsAreShownAndHidden()
        {
            // The icon files given are blank, so the waypoint gets an icon that shows.
            var wp = AddWaypoint("E11", B, "waypoint");
            Assert.NotNull(wp.icon);
            // The icon is replaced by SystemIcons.Error so the waypoint draws visible pixels.
            wp.icon = SystemIcons.Error;
            var view = Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints"));
            bool shown = Ui(() => view.Checked);
            try
            {
                if (shown) Click("menuViewWaypoints");
                // With waypoints hidden, no pixel in the 17 by 17 square around B is drawn.
                Assert.Equal(0, Marked(Overlay(), B, 8));
                Click("menuViewWaypoints");
                Assert.True(Ui(() => view.Checked));
                // Once shown, more than 20 of those 289 pixels are drawn.
                Assert.True(Marked(Overlay(), B, 8) > 20);
            }
            finally
            {
                // The view item is put back as it was, then the mark is removed.
                Ui(() => view.Checked = shown);
                RemoveWaypoints(wp);
            }
        }

        [Fact]
        public void E12_TheWaypointListIsAddedToSavedClosedAndOpened()
        {
            string file = Path.Combine(folder, "marks.waypoints");
            var editor = ClassForms.formWaypointListEditor;
            // The waypoint file in use before the test; finally loads it again.
            string current = ClassRegistry.GetWaypointsPathName();
            Click("waypointListToolStripMenuItem");
            try
            {
                Assert.True(Ui(() => editor.Visible));
                // Add at fix opens the waypoint editor. This answer fills in latitude, longitude
                // and comment, then presses Okay.
                RunningProgram.Answer(d =>
                {
                    if (!(d is FormWaypointEditor e)) return null;
                    e.textBoxLatitude.Text = "50.25";
                    e.textBoxLongitude.Text = "-1.5";
                    e.textBoxCmt.Text = "buoy";
                    return "Okay";
                });
                RunningProgram.Answer(d => d is FormWaypointEditor ? "Cancel" : null);
                Ui(() => Plot.Get<ToolStripMenuItem>(editor, "waypointAddAtFixToolStripMenuItem").PerformClick());
                var wp = Ui(() => ClassWaypoints.Find(50.25, -1.5));
                // The first waypoint added is named WP1.
                Assert.Equal("WP1", wp.name);

                RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Save"));
                Ui(() => Plot.Get<ToolStripMenuItem>(editor, "waypointFileSaveAsToolStripMenuItem").PerformClick());
                var saved = XDocument.Load(file).Root.Elements("wpt").Single(e => e.Element("name").Value == "WP1");
                // lat is written with six decimals, and the comment goes in cmt.
                Assert.Equal("50.250000", saved.Attribute("lat").Value);
                Assert.Equal("buoy", saved.Element("cmt").Value);
                // Save As makes the saved file the waypoint file recorded in the registry.
                Assert.Equal(file, ClassRegistry.GetWaypointsPathName());

                Ui(() => Plot.Get<ToolStripMenuItem>(editor, "closeToolStripMenuItem").PerformClick());
                // Close empties the waypoint list.
                Assert.Empty(Ui(() => ClassWaypoints.GetWaypointList(null)));

                RunningProgram.Answer(d => Dialogs.ChooseFile(d, file, "Open"));
                Ui(() => Plot.Get<ToolStripMenuItem>(editor, "waypointFileOpenToolStripMenuItem").PerformClick());
                Assert.Equal("buoy", Ui(() => ClassWaypoints.FindWaypoint("WP1").cmt));
                // One waypoint row, not counting the grid's new-row line.
                Assert.Equal(1, Ui(() => Plot.Get<DataGridView>(editor, "dataGridView").Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow)));
            }
            finally
            {
                Ui(() =>
                {
                    // Modified is cleared so the close below asks nothing.
                    ClassWaypoints.Modified = false;
                    Plot.Get<ToolStripMenuItem>(editor, "closeToolStripMenuItem").PerformClick();
                    // The earlier file is loaded again only when there was one.
                    if (!string.IsNullOrWhiteSpace(current)) editor.LoadWaypoints(current);
                    ClassRegistry.SetWaypointsPathname(current);
                    editor.Hide();
                });
            }
        }

        [Fact]
        public void E13_AWaypointIsAddedMovedEditedAndDeletedOnTheChart()
        {
            var view = Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints"));
            bool shown = Ui(() => view.Checked);
            ClassWaypoint wp = null, other = null;
            try
            {
                Ui(() => view.Checked = true);
                // The editor answer names the new waypoint E13.
                RunningProgram.Answer(d => d is FormWaypointEditor e ? (e.textBoxName.Text = "E13") != null ? "Okay" : null : null);
                Right(B);
                Click("menuWaypointAddAtCursor");
                wp = Ui(() => ClassWaypoints.FindWaypoint("E13"));
                // The waypoint lies at B to float precision.
                Assert.Equal(LatLon(B), (wp.lat, wp.lon), new Near());

                Point to = new Point(300, 220);
                Right(B);
                Click("menuWaypointMove");
                // In move mode, a drag from B to the new point carries the waypoint there.
                Ui(() =>
                {
                    Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, B.X, B.Y);
                    Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, to.X, to.Y);
                    Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, to.X, to.Y);
                });
                Assert.Equal(LatLon(to), (wp.lat, wp.lon), new Near());
                // Looking up the new position returns the same object, so the lookup follows the
                // move.
                Assert.Same(wp, Ui(() => ClassWaypoints.Find(wp.lat, wp.lon)));

                RunningProgram.Answer(d => d is FormWaypointEditor e ? (e.textBoxCmt.Text = "moved") != null ? "Okay" : null : null);
                Right(to);
                Click("menuWaypointEdit");
                Assert.Equal("moved", wp.cmt);
                // Editing its place onto another waypoint's place is refused, and it stays listed.
                other = AddWaypoint("E13b", C, "waypoint");
                RunningProgram.Answer(d =>
                {
                    if (!(d is FormWaypointEditor e)) return null;
                    // The R format writes the other waypoint's doubles so they parse back to the
                    // same values.
                    e.textBoxLatitude.Text = other.lat.ToString("R", CultureInfo.InvariantCulture);
                    e.textBoxLongitude.Text = other.lon.ToString("R", CultureInfo.InvariantCulture);
                    return "Okay";
                });
                // The refusal comes as a message box, answered with OK.
                Say("Could not edit the waypoint", "OK");
                Right(to);
                Click("menuWaypointEdit");
                // The waypoint is still found at its own place.
                Assert.Same(wp, Ui(() => ClassWaypoints.Find(wp.lat, wp.lon)));
                RemoveWaypoints(other);

                Say("Verify waypoint delete", "Yes");
                Right(to);
                // Once Yes is given, Delete removes E13 from the list.
                Click("menuWaypointDelete");
                Assert.Null(Ui(() => ClassWaypoints.FindWaypoint("E13")));
                // With no waypoint left the Waypoints menu no longer counts one.
                Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuWaypoints").ShowDropDown());
                // The view item's text is read once the Waypoints menu has opened; with no
                // waypoint left it carries no count.
                Assert.Equal("&Display waypoints", Ui(() => view.Text));
                Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuWaypoints").HideDropDown());
                // Nulled so finally does not remove it a second time.
                wp = null;
            }
            finally
            {
                Ui(() => view.Checked = shown);
                RemoveWaypoints(wp, other);
            }
        }

        [Fact]
        public void E14_GoToAWaypointSetsTheCourseFromTheVessel()
        {
            var view = Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuViewWaypoints"));
            bool shown = Ui(() => view.Checked);
            Ui(() => Plot.Simulate(f, V.X, V.Y));
            Settled();
            var wp = AddWaypoint("E14", C, "waypoint");
            try
            {
                Ui(() => view.Checked = true);
                Right(C);
                Click("menuWaypointGoto");
                // Go To from the context menu starts a go-to with E14 as the next waypoint, and
                // its name appears on the nav bar.
                Assert.True(Ui(() => ClassWaypoints.IsGotoStarted));
                Assert.Same(wp, Ui(() => ClassWaypoints.NextWaypoint));
                Assert.Equal("E14", Ui(() => Plot.Get<ToolStripItem>(f, "navBarWaypointName").Text));
                // The expected course is the bearing from the fix to the waypoint. The simulator's
                // course control must match it to whole degrees.
                double course = Bearing((ClassGPS.latFix, ClassGPS.lonFix), (wp.lat, wp.lon));
                Assert.Equal(course, Ui(() => (double)Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse").Value), 0);

                // Restart makes the leg start where the vessel is now.
                Ui(() => Plot.Simulate(f, V.X - 40, V.Y));
                Right(C);
                Click("menuWaypointRestartGoto");
                Assert.Equal(ClassGPS.latFix, Ui(() => ClassWaypoints.PriorWaypoint.lat), 9);

                Right(C);
                // A second Go To on the same waypoint ends the go-to.
                Click("menuWaypointGoto");
                Assert.False(Ui(() => ClassWaypoints.IsGotoStarted));
                Assert.Null(Ui(() => ClassWaypoints.NextWaypoint));
            }
            finally
            {
                Ui(() =>
                {
                    // Menu_WaypointGoto toggles, so it is called only if a go-to is still running.
                    if (ClassWaypoints.IsGotoStarted) Plot.Call(f, "Menu_WaypointGoto", null, null);
                    view.Checked = shown;
                });
                RemoveWaypoints(wp);
            }
        }

        [Fact]
        public void E15_ManOverboardMarksTheFixAndTracksIt()
        {
            var tracking = Ui(() => Plot.Get<ToolStripMenuItem>(f, "targetTrackingEnabled"));
            ClassWaypoint gps = null, dr = null;
            try
            {
                Ui(() => Plot.Simulate(f, V.X, V.Y));
                Settled();
                // The MOB button marks the fix as MOB1.
                Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonMOB").PerformClick());
                gps = Ui(() => ClassWaypoints.FindWaypoint("MOB1"));
                // Compared as a float to 6 decimals, since waypoints keep float coordinates.
                Assert.Equal((float)ClassGPS.latFix, gps.lat, 6);
                Assert.Equal("mob", gps.sym);
                Assert.Contains("UTC [GPS]", gps.desc);
                // Marking a MOB turns target tracking on and adds the mark to the tracking list.
                Assert.True(Ui(() => tracking.Checked));
                Assert.Contains(gps, Ui(() => ClassTargetTracking.trackingList.ToArray()));

                Right(C);
                // MOB from the context menu at C marks MOB2 at the cursor, flagged as dead
                // reckoning.
                Click("mobToolStripMenuItem");
                dr = Ui(() => ClassWaypoints.FindWaypoint("MOB2"));
                Assert.Equal(LatLon(C), (dr.lat, dr.lon), new Near());
                Assert.Contains("[D.R.]", dr.desc);

                // The line from the vessel to the MOB is drawn in red.
                var image = Vessel();
                // The check reads the point halfway from the vessel to C, on the line drawn to
                // MOB2.
                Point v = Fix(), mid = new Point((v.X + C.X) / 2, (v.Y + C.Y) / 2);
                Assert.Equal(ClassColors.Colors.GetColor("CHRED").ToArgb(), image.GetPixel(mid.X, mid.Y).ToArgb());
            }
            finally
            {
                // Tracking is cleared and turned off, then both marks are removed.
                Ui(() => { ClassTargetTracking.Clear(); tracking.Checked = false; });
                RemoveWaypoints(gps, dr);
            }
        }

        [Fact]
        public void E16_TargetsAreAddedToTrackingAndRemoved()
        {
            var tracking = Ui(() => Plot.Get<ToolStripMenuItem>(f, "targetTrackingEnabled"));
            Ui(() => Plot.Simulate(f, V.X, V.Y));
            Settled();
            try
            {
                Ui(() =>
                {
                    // The drop-down is shown before its items are clicked, as TT also does.
                    Plot.Get<ToolStripDropDownItem>(f, "plotButtonTT").ShowDropDown();
                    Plot.Get<ToolStripMenuItem>(f, "targetTrackingEnabled").PerformClick();
                    // Select lat/lon waits for the next left click on the plot.
                    Plot.Get<ToolStripMenuItem>(f, "targetTrackingSelectLatLon").PerformClick();
                });
                Left(C);
                TT("targetTrackingAddTarget");
                // The picked place is tracked as a ClassCoordinate, the only one in the list.
                var target = Ui(() => ClassTargetTracking.trackingList.OfType<ClassCoordinate>().Single());
                Assert.Equal(LatLon(C), (target.lat, target.lon), new Near());

                var image = Vessel();
                Point v = Fix(), mid = new Point((v.X + C.X) / 2, (v.Y + C.Y) / 2);
                // A tracked coordinate's line is drawn in the NINFO colour.
                Assert.Equal(ClassColors.Colors.GetColor("NINFO").ToArgb(), image.GetPixel(mid.X, mid.Y).ToArgb());

                // Picking the same target again offers Remove.
                TT("targetTrackingSelectLatLon");
                Left(C);
                // Picking a tracked place again offers Remove, which empties the list.
                TT("targetTrackingRemoveTarget");
                Assert.Empty(Ui(() => ClassTargetTracking.trackingList.ToArray()));

                TT("targetTrackingSelectLatLon");
                Left(B);
                TT("targetTrackingAddTarget");
                Assert.Single(Ui(() => ClassTargetTracking.trackingList.ToArray()));
                // Clear removes every tracked target.
                TT("targetTrackingClear");
                Assert.Empty(Ui(() => ClassTargetTracking.trackingList.ToArray()));
            }
            finally
            {
                Ui(() => { ClassTargetTracking.Clear(); tracking.Checked = false; Plot.Get<ToolStripDropDownItem>(f, "plotButtonTT").HideDropDown(); });
            }
        }

        [Fact]
        public void E17_RangeAndBearingIsMeasuredBetweenTwoPoints()
        {
            var rb = Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonRB"));
            Ui(() =>
            {
                // The RB button starts range and bearing. Pressing at A and moving to B measures
                // from A to B.
                rb.PerformClick();
                Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, A.X, A.Y);
                Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, B.X, B.Y);
            });
            try
            {
                // labelData holds the range on its first line and the bearing on its second, split
                // at CRLF.
                string[] text = Ui(() => Plot.Get<Label>(f, "labelData").Text).Split(new[] { "\r\n" }, StringSplitOptions.None);
                // The range text comes from the form's own GetDistanceText, applied to the Km
                // distance.
                Assert.Equal(Ui(() => f.GetDistanceText(Km(LatLon(A), LatLon(B)), false, false)), text[0]);
                // B is straight above A on screen, so the true bearing is 000.
                Assert.Equal("000º T", text[1]);

                Ui(() => Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, C.X, A.Y));
                text = Ui(() => Plot.Get<Label>(f, "labelData").Text).Split(new[] { "\r\n" }, StringSplitOptions.None);
                // Moving to C.X level with A gives the helper's bearing, rounded and padded to
                // three digits.
                Assert.Equal(Math.Round(Bearing(LatLon(A), LatLon(new Point(C.X, A.Y)))).ToString("000") + "º T", text[1]);
            }
            finally
            {
                Ui(() =>
                {
                    Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, C.X, A.Y);
                    // The X button ends the measurement, after which the RB button is unchecked.
                    Plot.Get<ToolStripButton>(f, "plotButtonX").PerformClick();
                });
            }
            Assert.False(Ui(() => rb.Checked));
        }

        [Fact]
        public void E18_RangeRingsAreDrawnAndTheirSettingsApplied()
        {
            var rr = Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonRR"));
            try
            {
                Ui(() =>
                {
                    rr.PerformClick();
                    Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, B.X, B.Y);
                    // The last move before release sets the radius to 60 pixels.
                    Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, B.X + 50, B.Y);
                    Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, B.X + 60, B.Y);
                    Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, B.X + 60, B.Y);
                });
                // bRR, a private flag, is on while a range ring is shown.
                Assert.True(Ui(() => Plot.Get<bool>(f, "bRR")));
                // The ring stays on the chart, 60 pixels round its centre.
                Ui(() => Plot.Get<ToolStripButton>(f, "plotButtonX").PerformClick());
                var ring = Overlay();
                // A 3 by 3 square on the ring, 60 pixels below B, is drawn; the square at 30
                // pixels, inside the ring, is empty.
                Assert.True(Marked(ring, new Point(B.X, B.Y + 60), 1) > 0);
                Assert.Equal(0, Marked(ring, new Point(B.X, B.Y + 30), 1));

                // The settings window: a changed width is applied to the ring.
                Click("menuDisplayRangeRing");
                var form = ClassForms.formRangeRing;
                var apply = Ui(() => Plot.Get<Button>(form, "buttonApply"));
                Ui(() => Plot.Get<NumericUpDown>(form, "vesselRingWidth").Value = 4);
                Assert.True(Ui(() => apply.Enabled));
                // Apply takes the vessel ring width of 4.
                Ui(() => apply.PerformClick());
                Assert.Equal(4, Ui(() => form.GetWidth(true)));
                // The static ring is still 1 wide, so it does not reach the pixel 2 beyond its
                // radius.
                Assert.Equal(0, Marked(Overlay(), new Point(B.X, B.Y + 62), 0));
                Ui(() => Plot.Get<NumericUpDown>(form, "staticRingWidth").Value = 5);
                Ui(() => apply.PerformClick());
                // Width 5 on the static ring reaches that pixel.
                Assert.True(Marked(Overlay(), new Point(B.X, B.Y + 62), 0) > 0);
                Ui(() =>
                {
                    // Both widths go back to 1 before the window is hidden.
                    Plot.Get<NumericUpDown>(form, "staticRingWidth").Value = 1;
                    Plot.Get<NumericUpDown>(form, "vesselRingWidth").Value = 1;
                    form.Hide();
                });

                // The vessel ring is dragged out from the fix.
                Ui(() => Plot.Simulate(f, V.X, V.Y));
                Settled();
                // The vessel's drawn pixel, the centre of the vessel ring.
                Point v = Fix();
                Ui(() =>
                {
                    Plot.Get<ToolStripButton>(f, "plotButtonVR").PerformClick();
                    Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, v.X, v.Y);
                    // A drag of 40 pixels east sets the vessel ring radius.
                    Plot.Mouse(f, "Plot_MouseMove", MouseButtons.Left, v.X + 40, v.Y);
                    Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, v.X + 40, v.Y);
                });
                Assert.True(Ui(() => Plot.Get<bool>(f, "bVRR")));
                // The radius in longitude is the distance in degrees from the fix to the end of
                // the drag, to 6 decimals.
                Assert.Equal(Math.Abs(ClassGPS.lonFix - LatLon(new Point(v.X + 40, v.Y)).lon), Ui(() => form.GetVesselRingRadius().lon), 6);
            }
            finally
            {
                Ui(() =>
                {
                    // X, then the ring buttons only where their flags are still set, then X again,
                    // leave no mode and no ring behind.
                    Plot.Get<ToolStripButton>(f, "plotButtonX").PerformClick();
                    if (Plot.Get<bool>(f, "bRR")) rr.PerformClick();
                    if (Plot.Get<bool>(f, "bVRR")) Plot.Get<ToolStripButton>(f, "plotButtonVR").PerformClick();
                    Plot.Get<ToolStripButton>(f, "plotButtonX").PerformClick();
                    ClassForms.formRangeRing.Hide();
                });
            }
        }

        #endregion

        #region Rules the jobs rest on

        [Fact]
        public void RouteFilesKeepSpeedsNotesAndAlternatesAndSkipBadPoints()
        {
            string file = Path.Combine(folder, "kept.route");
            // Four rtept: a first point with speed and comment, one at latitude 95, one linked to
            // the alternate west, and a repeat of the first point. The alternate west holds two
            // points.
            File.WriteAllText(file,
                "<gpx><rte><name>MarinePlotter</name><startTime>2026-01-02T03:04:05.0000000</startTime>" +
                "<rtept lat=\"50.1\" lon=\"-1.1\" spd=\"6.5\" cmt=\"start\" />" +
                "<rtept lat=\"95\" lon=\"-1.1\" />" +
                "<rtept lat=\"50.2\" lon=\"-1.2\" lnk=\"west\" enabled=\"True\" />" +
                "<rtept lat=\"50.1\" lon=\"-1.1\" />" +
                "<alternates count=\"1\"><alternate name=\"west\" count=\"2\"><arpnt lat=\"50.3\" lon=\"-1.4\" /><arpnt lat=\"50.4\" lon=\"-1.5\" /></alternate></alternates>" +
                "</rte></gpx>");
            Assert.True(Ui(() => f.RouteFileOpen(file)));
            var p = Ui(() => ClassRoute.points.ToArray());
            // Only 50.1 and 50.2 are kept: the point at latitude 95 and the last point, which
            // repeats the first, are both left out.
            Assert.Equal(2, p.Length);
            Assert.Equal(6.5f, p[0].speed);
            Assert.Equal("start", p[0].note);
            // startTime is parsed into the route's start time.
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), Ui(() => ClassRoute.startTime));
            // The kept 50.2 point, now index 1, carries the enabled link to west.
            Assert.True(p[1].link.enabled);
            Assert.Equal(new[] { 50.3, 50.4 }, p[1].link.points.Select(r => r.lat));
            // The end of the route is the end of its enabled alternate.
            Assert.Equal(50.4, Ui(() => ClassRoute.FindEndOfRoute().lat));
            // Following enters the enabled alternate at its linked point and walks along it.
            var next = Ui(() => ClassRoute.GetNextRoutePoint(new ClassWaypoint(p[1].lat, p[1].lon)));
            // Each call moves one point further along the alternate: 50.3, then 50.4.
            Assert.Equal(50.3, next.lat);
            Assert.Equal(50.4, Ui(() => ClassRoute.GetNextRoutePoint(next)?.lat));
            // The next waypoint is cleared before the plan is opened.
            Ui(() => ClassWaypoints.NextWaypoint = null);
            // A speed typed in the plan for the alternate's first leg is that alternate point's.
            Click("menuRoutePlan");
            // Row 1 of the plan is the alternate's first leg. Moving CurrentCell commits the typed
            // 4.
            var grid = Ui(() => Plot.Get<DataGridView>(ClassForms.formRouteReport, "dataGridView"));
            Ui(() =>
            {
                grid.CurrentCell = grid.Rows[1].Cells["ColumnSpeed"];
                grid.BeginEdit(true);
                grid.EditingControl.Text = "4";
                grid.CurrentCell = grid.Rows[1].Cells["ColumnNotes"];
            });

            string copy = Path.Combine(folder, "copy.route");
            // Saved and reopened without dialogs; the main points and the alternate point's speed
            // come back.
            Assert.True(Ui(() => f.RouteFileSave(copy)));
            Assert.True(Ui(() => f.RouteFileOpen(copy)));
            p = Ui(() => ClassRoute.points.ToArray());
            Assert.Equal(new[] { 50.1, 50.2 }, p.Select(r => r.lat));
            Assert.Equal(2, p[1].link.points.Count);
            Assert.Equal(4f, p[1].link.points[0].speed);
            // An alternate with no points yet, saved before another, keeps none of that one's points.
            Ui(() => ClassRoute.alternates.Insert(0, new ClassRouteAlternate("east")));
            // An empty alternate named east goes ahead of west in the list before this save.
            Assert.True(Ui(() => f.RouteFileSave(copy)));
            Assert.True(Ui(() => f.RouteFileOpen(copy)));
            Assert.Empty(Ui(() => ClassRoute.GetAlternate("east").points));
            Assert.Equal(2, Ui(() => ClassRoute.points[1].link.points.Count));
            // An alternate linked from two main points is still one alternate, with its points, for both.
            Ui(() => ClassRoute.points[0].link = ClassRoute.points[1].link);
            // Both main points now link the same alternate object.
            Assert.True(Ui(() => f.RouteFileSave(copy)));
            Assert.True(Ui(() => f.RouteFileOpen(copy)));
            // After the reload they still share one object, not two copies.
            Assert.Same(Ui(() => ClassRoute.points[1].link), Ui(() => ClassRoute.points[0].link));
            Assert.Equal(2, Ui(() => ClassRoute.points[0].link.points.Count));

            // A file that is not a MarinePlotter route is refused.
            File.WriteAllText(file, "<gpx><rte><name>Other</name><rtept lat=\"50\" lon=\"-1\" /></rte></gpx>");
            // The same layout with the route named Other: RouteFileOpen returns false and no
            // points are loaded.
            Assert.False(Ui(() => f.RouteFileOpen(file)));
            Assert.Empty(Points());
        }

        [Fact]
        public void ReversingIsRefusedDuringAGoToAndFollowingWalksTheRoute()
        {
            NewRoute(A, B, C);
            var p = Points();
            // An arrival at the first route point, used to ask for the next one.
            var wp = new ClassWaypoint(p[0].lat, p[0].lon);
            // A go-to is flagged as running without starting one, which is enough for Reverse to
            // be refused.
            Ui(() => ClassWaypoints.IsGotoStarted = true);
            try
            {
                Click("menuRouteReverse");
                Assert.Equal(p, Points());
            }
            finally
            {
                Ui(() => ClassWaypoints.IsGotoStarted = false);
            }
            // The next point after each arrival, to the end of the route.
            var next = Ui(() => ClassRoute.GetNextRoutePoint(wp));
            Assert.Equal(("RP1", p[1].lat), (next.name, next.lat));
            next = Ui(() => ClassRoute.GetNextRoutePoint(next));
            Assert.Equal(("RP2", p[2].lat), (next.name, next.lat));
            // There is no next point after the last one.
            Assert.Null(Ui(() => ClassRoute.GetNextRoutePoint(new ClassWaypoint(p[2].lat, p[2].lon))));
            Ui(() => ClassWaypoints.NextWaypoint = null);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Runs a function on the program's UI thread and returns its result.
        /// </summary>
        private T Ui<T>(Func<T> a) => program.Ui(a);

        private void Ui(Action a) => program.Ui(a);

        /// <summary>
        /// Clicks a named menu item of the main form on the UI thread.
        /// </summary>
        private void Click(string item) => Ui(() => Plot.Click(f, item));

        /// <summary>Clicks an item of the target tracking button's drop-down, which opens it.</summary>
        private void TT(string item) => Ui(() =>
        {
            var button = Plot.Get<ToolStripDropDownItem>(f, "plotButtonTT");
            button.ShowDropDown();
            Plot.Get<ToolStripMenuItem>(f, item).PerformClick();
        });

        /// <summary>
        /// A press and release at the same place, sent to the plot's mouse handlers.
        /// </summary>
        private void Left(Point p) => Ui(() =>
        {
            Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Left, p.X, p.Y);
            Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Left, p.X, p.Y);
        });

        /// <summary>
        /// Right button down and up at p; the menu clicks that follow act on what lies there.
        /// </summary>
        private void Right(Point p) => Ui(() =>
        {
            Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Right, p.X, p.Y);
            Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Right, p.X, p.Y);
        });

        /// <summary>
        /// Answers only a message box with exactly this caption, pressing the named button.
        /// </summary>
        private static void Say(string caption, string button) =>
            RunningProgram.Answer(d => d.GetType().Name == "MessageBoxForm" && d.Text == caption ? button : null);

        /// <summary>Route › File › New, a point clicked at each place, then appending ends.</summary>
        private void NewRoute(params Point[] at)
        {
            Click("routeFileNew");
            // New turns appending on, which is checked before any point is clicked.
            Assert.True(Ui(() => Plot.Get<ToolStripMenuItem>(f, "routeAppend").Checked));
            foreach (Point p in at) Left(p);
            Click("routeAppend");
            // Each click adds one point.
            Assert.Equal(at.Length, Points().Length);
        }

        /// <summary>
        /// Waits until the chart is drawn at the plot's size: the nav bar that comes with the GPS
        /// narrows the plot, and pixels then stand for other places.
        /// </summary>
        private void Settled() => RunningProgram.WaitUntil(() => Ui(() => f.plot.Image?.Size == f.plot.ClientSize), 30);

        /// <summary>Where the vessel is drawn.</summary>
        private Point Fix() => Ui(() => new Point((int)Math.Round(f.GetXfromLon(ClassGPS.lonFix)), (int)Math.Round(f.GetYfromLat(ClassGPS.latFix))));

        /// <summary>
        /// Copies the route points as lat, lon pairs for comparison.
        /// </summary>
        private (double lat, double lon)[] Points() => Ui(() => ClassRoute.points.Select(p => (p.lat, p.lon)).ToArray());

        /// <summary>
        /// Turns a plot pixel into latitude and longitude in the current view.
        /// </summary>
        private (double lat, double lon) LatLon(Point p) => Ui(() => (f.GetLatFromY(p.Y), f.GetLonFromX(p.X)));

        private object Setting(string name, object value = null)
        {
            // formSettings is a private field of the main form; its properties are read and set by
            // reflection.
            object settings = Plot.Get<object>(f, "formSettings");
            var property = settings.GetType().GetProperty(name);
            // A null value means read only, so this helper cannot write null.
            if (value != null) property.SetValue(settings, value);
            return property.GetValue(settings);
        }

        private ClassWaypoint AddWaypoint(string name, Point at, string sym)
        {
            var (lat, lon) = LatLon(at);
            var wp = new ClassWaypoint(lat, lon) { name = name, sym = sym };
            Ui(() =>
            {
                // The icon comes from the list editor's symbol for sym before the waypoint is
                // added.
                wp.icon = ClassForms.formWaypointListEditor.GetSymbol(sym);
                ClassWaypoints.Add(wp);
                // The editor's grid is refreshed to include the new waypoint.
                ClassForms.formWaypointListEditor.UpdateDataGridViewWaypoints();
            });
            return wp;
        }

        private void RemoveWaypoints(params ClassWaypoint[] list) => Ui(() =>
        {
            // Null entries are skipped, so tests can pass marks that were never made.
            foreach (var wp in list.Where(w => w != null)) ClassWaypoints.Remove(wp);
            // Modified is cleared so removing test marks leaves nothing to save.
            ClassWaypoints.Modified = false;
            ClassForms.formWaypointListEditor.UpdateDataGridViewWaypoints();
        });

        /// <summary>
        /// The plot's overlay layers (route, waypoints, range ring) drawn on black, once the
        /// program's own drawing (which shares the pens) has ended.
        /// </summary>
        private Bitmap Overlay()
        {
            // Waits first, because the overlay shares pens with the program's own drawing.
            Plot.Idle(program);
            return Ui(() =>
            {
                // A new bitmap the size of the plot, cleared to black, so any pixel that is not
                // black was drawn by DrawOverlay.
                var bitmap = new Bitmap(f.plot.Width, f.plot.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.Black);
                    Plot.Call(f, "DrawOverlay", g);
                }
                return bitmap;
            });
        }

        /// <summary>Pixels not black within d pixels of p.</summary>
        private static int Marked(Bitmap bitmap, Point p, int d)
        {
            int count = 0;
            // The square is (2d+1) by (2d+1): d = 8 checks 289 pixels, and d = 0 checks one.
            for (int x = p.X - d; x <= p.X + d; x++)
                for (int y = p.Y - d; y <= p.Y + d; y++)
                    if (bitmap.GetPixel(x, y).ToArgb() != Color.Black.ToArgb()) count++;
            return count;
        }

        /// <summary>The plot once the program has drawn the vessel layer (tracking lines) again.</summary>
        private Bitmap Vessel()
        {
            Plot.Idle(program);
            // Pump 1500 gives the program time to redraw the vessel layer before the plot image is
            // copied.
            program.Pump(1500);
            // A copy, so later drawing does not change the pixels being checked.
            return Ui(() => new Bitmap(f.plot.Image));
        }

        private static double Km((double lat, double lon) a, (double lat, double lon) b) => Km(a.lat, a.lon, b.lat, b.lon);

        /// <summary>Great-circle distance on a 6371 km sphere.</summary>
        private static double Km(double lat1, double lon1, double lat2, double lon2)
        {
            // Haversine: h is the squared half-chord. For example, 0.09 degrees of latitude gives
            // 2 × 6371 × asin(sin 0.045°) ≈ 10.0076 km.
            double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLon = (lon2 - lon1) * r;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371 * Math.Asin(Math.Sqrt(h));
        }

        /// <summary>Initial great-circle bearing, degrees clockwise from north.</summary>
        private static double Bearing((double lat, double lon) a, (double lat, double lon) b)
        {
            double r = Math.PI / 180, dLon = (b.lon - a.lon) * r;
            double y = Math.Sin(dLon) * Math.Cos(b.lat * r);
            double x = Math.Cos(a.lat * r) * Math.Sin(b.lat * r) - Math.Sin(a.lat * r) * Math.Cos(b.lat * r) * Math.Cos(dLon);
            // Atan2 returns -180 to 180 degrees. Adding 360 and taking the remainder maps that to
            // 0–360, so -90 becomes 270.
            return (Math.Atan2(y, x) / r + 360) % 360;
        }

        /// <summary>Positions equal to float precision (route and waypoint clicks are stored as floats).</summary>
        private sealed class Near : System.Collections.Generic.IEqualityComparer<(double lat, double lon)>
        {
            /// <summary>
            /// 1e-5 degrees, about a metre, covers the rounding of positions stored as floats.
            /// </summary>
            public bool Equals((double lat, double lon) a, (double lat, double lon) b) => Math.Abs(a.lat - b.lat) < 1e-5 && Math.Abs(a.lon - b.lon) < 1e-5;

            /// <summary>
            /// A constant hash puts every pair in the same bucket, so equality rests on Equals
            /// alone and positions within the tolerance are never split apart by their hash.
            /// </summary>
            public int GetHashCode((double lat, double lon) p) => 0;
        }

        #endregion
    }
}

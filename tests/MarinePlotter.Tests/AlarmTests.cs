/*
 * Drives the running plotter's alarms end to end. Each fact opens an alarm's window from its menu
 * item and feeds input through one of three sources: positions through GpsFeed, AIS sentences
 * through a serial feeder script, or the simulator. It then waits for the expected pop-up text,
 * which Popup reads as an empty string whenever the pop-up is hidden. Every call into the program
 * goes through program.Ui, and WithMessages wraps each body so message display is on during it and
 * the pop-up and proximity alarms are cleared after. The forms, waypoints and targets are static
 * and shared between facts, so each fact saves the settings it changes and restores them in a
 * finally block, and removes the go-tos and AIS targets it created.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// The Alarms menu: each alarm's window, its check in the once-a-second alarm timer with a GPS
    /// receiver (or the simulator) and an AIS receiver as input, the pop-up, silence, sounds and
    /// voice, and the view of the current alarm.
    /// </summary>
    [Collection("Program")]
    public class AlarmTests
    {
        /// <summary>
        /// The shared running program, injected through the xUnit "Program" collection, whose facts
        /// run one at a time rather than in parallel; every access to the UI goes through its Ui
        /// and Pump calls.
        /// </summary>
        private readonly RunningProgram program;
        /// <summary>
        /// The program's main form, taken once from program.Form.
        /// </summary>
        private readonly FormMarinePlotter f;
        /// <summary>
        /// The fix position in decimal degrees, 49º 30' N and 2º 15' E: the same place the Fix
        /// sentence gives.
        /// </summary>
        private const double Lat = 49.5, Lon = 2.25;
        // One degree of longitude at 49.5º N is 72.2 km, one of latitude 111.2 km.
        private const double LonPerKm = 1 / 72.21, LatPerKm = 1 / 111.195;
        /// <summary>
        /// An NMEA RMC sentence, given without a leading "$" or checksum: status A (valid),
        /// 4930.0000 N 00215.0000 E (which is Lat and Lon), 10.0 knots on course 0.0. Some facts
        /// copy it with the position or course replaced by string substitution, so those fields
        /// must keep this exact text.
        /// </summary>
        private static readonly string Fix = "GPRMC,101500.00,A,4930.0000,N,00215.0000,E,10.0,0.0,150325,2.0,W,A";

        /// <summary>
        /// Runs before each fact, so every fact starts from Plot.Ready and a view around Lat and
        /// Lon rather than from wherever the last fact left the chart.
        /// </summary>
        public AlarmTests(RunningProgram program)
        {
            this.program = program;
            f = program.Form;
            Plot.Ready(program);
            program.Ui(() => Plot.View(f, Lat, Lon, 12));
        }

        /// <summary>
        /// Shorthand for program.Ui with a result, so control state is read through the program and
        /// not from the test thread.
        /// </summary>
        private T Ui<T>(Func<T> get) => program.Ui(get);

        /// <summary>
        /// Returns labelMessage's text only while the pop-up is visible, otherwise an empty string,
        /// so asserting "" means no pop-up is on screen.
        /// </summary>
        private string Popup() => Ui(() => ClassForms.formAlarmPopup.Visible ? Plot.Get<Label>(ClassForms.formAlarmPopup, "labelMessage").Text : "");

        /// <summary>Runs the body with alarm messages shown; hides the pop-up and clears the alarms after.</summary>
        private void WithMessages(Action body)
        {
            // Message display is switched on for the body because with it off the pop-up never
            // shows, as the last part of the sounds fact checks.
            var display = Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuMessageDisplay"));
            bool shown = Ui(() => display.Checked);
            program.Ui(() => display.Checked = true);
            try { body(); }
            finally
            {
                program.Ui(() =>
                {
                    // The previous check state is put back, the pop-up hidden and the proximity
                    // alarms cleared, so an alarm raised late in one fact does not appear in the
                    // next.
                    display.Checked = shown;
                    ClassForms.formAlarmPopup.Hide();
                    f.ClearProximityAlarms();
                });
                // Drops any dialog answers the body registered with RunningProgram.Answer, whether
                // a dialog used them or not.
                RunningProgram.ClearAnswers();
            }
        }

        /// <summary>
        /// Waits for more than n fixes, then for the alarm check to tick each second (it is started
        /// 20 s after start-up, and ticks every 20 s while neither GPS nor AIS is on).
        /// </summary>
        private void Fixes(int n)
        {
            // The fix count must pass n, so Fixes(0) waits for at least one fix to have been read.
            RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > n, 20);
            var check = Ui(() => Plot.Get<Timer>(f, "timerGpsAlarmCheck"));
            // The 45 s limit covers the 20 s start-up delay plus one more 20 s tick before the
            // timer is seen running at its one-second interval.
            RunningProgram.WaitUntil(() => Ui(() => check.Enabled && check.Interval == 1000), 45);
        }

        private void Waypoint(double lat, double lon)
        {
            program.Ui(() =>
            {
                // Selects a new waypoint at the given position and clicks menuWaypointGoto to
                // start a go-to to it.
                ClassWaypoints.SelectedWaypoint = new ClassWaypoint(lat, lon);
                Plot.Click(f, "menuWaypointGoto");
            });
        }

        /// <summary>
        /// The same menu item starts and ends a go-to, so it is clicked only while a go-to has a
        /// next waypoint. The selection is then cleared.
        /// </summary>
        private void EndGoto() => program.Ui(() => { if (ClassWaypoints.NextWaypoint != null) Plot.Click(f, "menuWaypointGoto"); ClassWaypoints.SelectedWaypoint = null; });

        /// <summary>
        /// Writes the sentences to ais.nmea and starts the feed-serial.sh stub with the link path,
        /// the file and the interval. It then waits up to 10 s for the link to appear, so the
        /// caller can open it as a serial port at once. The caller owns the returned process and
        /// kills it when done.
        /// </summary>
        internal static Process Ais(string folder, string interval, params string[][] sentences)
        {
            string link = Path.Combine(folder, "ais"), file = Path.Combine(folder, "ais.nmea");
            // Each argument is a group of lines; SelectMany writes them all, in order, one per
            // line.
            File.WriteAllLines(file, sentences.SelectMany(s => s));
            Process feeder = Temp.Start(Path.Combine(Temp.Repository, "stubs", "serial", "feed-serial.sh"), link, file, interval);
            RunningProgram.WaitUntil(() => File.Exists(link), 10);
            return feeder;
        }

        internal static void OpenAis(RunningProgram program, string folder)
        {
            program.Ui(() =>
            {
                // The feeder's link path is typed in as the port name before the enable box is
                // ticked.
                Plot.Get<ComboBox>(ClassForms.formAIS, "comboBoxPort").Text = Path.Combine(folder, "ais");
                ClassForms.formAIS.SerialPortEnabledCheckBox.Checked = true;
            });
            // Fails the fact at once if the port did not open, rather than leaving it to wait out
            // an alarm's time-out.
            Assert.True(program.Ui(() => ClassForms.formAIS.PortOpened()));
        }

        /// <summary>Opens an alarm's window from its menu item and presses Test once the last announcement is over.</summary>
        private void Test(Form form, string item)
        {
            program.Ui(() => Plot.Click(f, item));
            var test = Ui(() => Plot.Get<Button>(form, "buttonTest"));
            // Waits up to 15 s for buttonTest to become enabled before pressing it.
            RunningProgram.WaitUntil(() => Ui(() => test.Enabled), 15);
            program.Ui(() => test.PerformClick());
        }

        [Fact]
        public void ALostGpsFixRaisesThePopupAndTheGpsAlarm()
        {
            var form = ClassForms.formAlarmGPS;
            WithMessages(() =>
            {
                // Clicking alarmGPS shows the GPS alarm's window, which the next two asserts
                // require to be visible and enabled.
                program.Ui(() => Plot.Click(f, "alarmGPS"));
                Assert.True(Ui(() => form.Visible));
                Assert.True(Ui(() => form.IsEnabled()));
                // The receiver talks, but gives no valid position.
                using (new GpsFeed(program, "GPRMC,101500.00,V,4930.0000,N,00215.0000,E,0.0,0.0,150325,2.0,W,N"))
                {
                    // Status V means no valid position, so within 20 s the alarm check should
                    // raise the lost-signal pop-up. The flag and AlarmExists are checked while the
                    // feed still runs.
                    RunningProgram.WaitUntil(() => Popup() == "Lost the GPS signal", 20);
                    Assert.True(ClassGPS.BLostFix);
                    Assert.True(Ui(() => f.AlarmExists()));
                }
                // The window is closed inside the body, before WithMessages hides the pop-up and
                // clears the alarms.
                program.Ui(() => form.Close());
            });
        }

        [Fact]
        public void ALostAisSignalRaisesThePopupAndTheAisAlarm()
        {
            string folder = Temp.Folder();
            // The AIS window's lost-signal limit is saved so the finally block can put it back
            // after the test lowers it to 10.
            var lost = Ui(() => Plot.Get<NumericUpDown>(ClassForms.formAIS, "numericLostSignal"));
            decimal seconds = Ui(() => lost.Value);
            // One position, then silence for a minute.
            using (Process feeder = Ais(folder, "60", Nmea.Sentences(Nmea.Position("235000501", 49.6, 2.3, 0, 0), 'A', 0)))
            using (new GpsFeed(program, Fix))
            {
                WithMessages(() =>
                {
                    try
                    {
                        // With a 10 s limit and a feeder interval of 60, one target position
                        // arrives and nothing else follows for a minute. That leaves the
                        // lost-signal alarm room to fire inside the 20 s wait.
                        program.Ui(() => { lost.Value = 10; Plot.Click(f, "alarmAIS"); });
                        Assert.True(Ui(() => ClassForms.formAlarmAIS.Visible && ClassForms.formAlarmAIS.IsEnabled()));
                        // The port is opened only once the alarm window is enabled, so the single
                        // sentence arrives while the alarm is watching.
                        OpenAis(program, folder);
                        RunningProgram.WaitUntil(() => Popup() == "Lost the A I S signal", 20);
                        Assert.True(ClassAIS.bLostSignal);
                    }
                    finally
                    {
                        program.Ui(() =>
                        {
                            // The port is closed, the limit restored, the window closed and the
                            // target removed before the feeder is killed.
                            ClassForms.formAIS.SerialPortEnabledCheckBox.Checked = false;
                            lost.Value = seconds;
                            ClassForms.formAlarmAIS.Close();
                            Targets.Remove("235000501");
                        });
                        feeder.Kill();
                        // A sentence read before the port closed may still add the target: it is removed again.
                        program.Pump(500);
                        program.Ui(() => Targets.Remove("235000501"));
                    }
                });
            }
        }

        [Fact]
        public void TheAnchorAlarmSetAtTheCursorFiresOutsideItsRadiusIsSilencedAndShown()
        {
            var anchor = ClassForms.formAlarmAnchor;
            var radius = Ui(() => Plot.Get<NumericUpDown>(anchor, "numericUpDown"));
            decimal radiusBefore = Ui(() => radius.Value);
            using (new GpsFeed(program, Fix))
            {
                // Waits for more than ten fixes before the anchor is placed and measured against
                // the fix.
                Fixes(10);
                WithMessages(() =>
                {
                    double distance = 0;
                    // Stays null unless a dialog is raised while the anchor is set; the handler
                    // registered next records the dialog's text and answers OK.
                    string refused = null;
                    RunningProgram.Answer(d => { refused = Targets.Text(d); return "OK"; });
                    program.Ui(() =>
                    {
                        // The anchor 300 m east of the fix, put there from the plot's context menu.
                        int x = (int)f.GetXfromLon(Lon + 0.3 * LonPerKm), y = (int)f.GetYfromLat(Lat);
                        // A right press and release at the anchor point opens the plot's context
                        // menu there. Its anchor item sets the anchor window's lat and lon.
                        Plot.Mouse(f, "Plot_MouseDown", MouseButtons.Right, x, y);
                        Plot.Mouse(f, "Plot_MouseUp", MouseButtons.Right, x, y);
                        Plot.Click(f, "anchorPositionToolStripMenuItem");
                        // GetDistance is scaled by 1000, so distance is in metres, expected near
                        // the 300 m aimed at.
                        distance = 1000 * ClassMercatorProjection.GetDistance(anchor.lat, anchor.lon, Lat, Lon);
                        Plot.Click(f, "alarmAnchor");
                        // The radius is the rounded distance plus 20 m: for example, 302 m gives
                        // 322 m, which puts the vessel inside the circle.
                        radius.Value = (decimal)Math.Round(distance) + 20;
                        Plot.Get<CheckBox>(anchor, "checkBoxEnabled").Checked = true;
                    });
                    try
                    {
                        // No dialog was raised while the anchor was set.
                        Assert.Null(refused);
                        Assert.True(Ui(() => anchor.IsEnabled()));
                        // The 250 to 350 m range allows for rounding the click to whole pixels
                        // around the 300 m target.
                        Assert.InRange(distance, 250, 350);
                        // Inside the radius: no alarm.
                        program.Pump(2500);
                        Assert.False(Ui(() => f.AnchorAlarm()));
                        Assert.NotEqual("Anchor Alarm", Popup());

                        // The rounded distance minus 20 m, for example 282 m for 302 m, puts the
                        // vessel outside, so the check raises the anchor alarm within 20 s.
                        program.Ui(() => radius.Value = (decimal)Math.Round(distance) - 20);
                        RunningProgram.WaitUntil(() => Ui(() => f.AnchorAlarm()) && Popup() == "Anchor Alarm", 20);

                        // Show the current alarm: the view takes in the vessel and the anchor.
                        program.Ui(() => { f.SetCenter(0, 0, true); Plot.Click(f, "alarmsDisplayCurrent"); });
                        // Plot.Idle lets the program finish redrawing; this first view of the
                        // current alarm is not asserted.
                        Plot.Idle(program);
                        // Silence hides the pop-up and holds it back until clicked again.
                        var silence = Ui(() => Plot.Get<ToolStripMenuItem>(f, "alarmSilence"));
                        // The first click silences the alarms.
                        program.Ui(() => Plot.Click(f, "alarmSilence"));
                        Assert.True(Ui(() => f.AlarmsSilenced()));
                        // While silenced, the item reads "&Re-enable alarm audio", where the &
                        // marks its access key.
                        Assert.Equal("&Re-enable alarm audio", Ui(() => silence.Text));
                        Assert.Equal("", Popup());
                        // The pop-up stays hidden through 2.5 s of checks, even though the vessel
                        // is still outside the radius.
                        program.Pump(2500);
                        Assert.Equal("", Popup());
                        // A second click lifts the silence, and the alarm, still active, brings
                        // the pop-up back within 5 s.
                        program.Ui(() => Plot.Click(f, "alarmSilence"));
                        Assert.False(Ui(() => f.AlarmsSilenced()));
                        RunningProgram.WaitUntil(() => Popup() == "Anchor Alarm", 5);

                        // Show the current alarm: the vessel at the alarm scale.
                        program.Ui(() => { f.SetCenter(0, 0, true); Plot.Click(f, "alarmsDisplayCurrent"); });
                        // SetCenter moved the view away first. The asserts below show that
                        // alarmsDisplayCurrent itself set the scale to scaleAlarm and brought Lat
                        // and Lon within the plot's width and height.
                        Plot.Idle(program);
                        Assert.Equal(Ui(() => ClassForms.formAutoScaling.scaleAlarm), Ui(() => f.MP.GetScale()));
                        Assert.InRange(Ui(() => f.GetXfromLon(Lon)), 0, Ui(() => f.plot.Width));
                        Assert.InRange(Ui(() => f.GetYfromLat(Lat)), 0, Ui(() => f.plot.Height));
                    }
                    finally
                    {
                        program.Ui(() =>
                        {
                            Plot.Get<CheckBox>(anchor, "checkBoxEnabled").Checked = false;
                            radius.Value = radiusBefore;
                            anchor.Close();
                        });
                    }
                });
            }
        }

        [Fact]
        public void SoundsVoiceAndMessageDisplayFollowTheirMenuItems()
        {
            // A path in a new temp folder, handed to the program through MARINEPLOTTER_SOUND_FILE.
            // The fact takes the file's appearance as the sign that an alarm sound was played.
            string sound = Path.Combine(Temp.Folder(), "alarm.wav");
            Environment.SetEnvironmentVariable("MARINEPLOTTER_SOUND_FILE", sound);
            int spoken = 0;
            // Counts each SpeakStarted of the shared speech synthesizer. The handler is removed in
            // the finally block so it stops counting once the fact ends.
            EventHandler<System.Speech.Synthesis.SpeakStartedEventArgs> count = (s, e) => spoken++;
            ClassSpeech.tts.SpeakStarted += count;
            var sounds = Ui(() => Plot.Get<ToolStripMenuItem>(f, "alarmSounds"));
            var voice = Ui(() => Plot.Get<ToolStripMenuItem>(f, "alarmVoiceAnnounce"));
            // Both menu states are saved so the finally block can click each item back only if it
            // now differs.
            bool soundsBefore = Ui(() => sounds.Checked), voiceBefore = Ui(() => voice.Checked);
            try
            {
                WithMessages(() =>
                {
                    // Sounds off, voice off: the departure alarm's test is silent.
                    program.Ui(() =>
                    {
                        // Each click toggles its item, so an item is clicked only while checked,
                        // to turn it off.
                        if (sounds.Checked) Plot.Click(f, "alarmSounds");
                        if (voice.Checked) Plot.Click(f, "alarmVoiceAnnounce");
                    });
                    Test(ClassForms.formAlarmDeparture, "alarmDeparture");
                    program.Pump(3000);
                    // After 3 s, no sound file and no speech start means the departure test made
                    // no noise.
                    Assert.False(File.Exists(sound));
                    Assert.Equal(0, spoken);

                    // Sounds on: the lost GPS fix alarm's test plays its sound, still without a voice.
                    program.Ui(() => Plot.Click(f, "alarmSounds"));
                    Test(ClassForms.formAlarmGPS, "alarmGPS");
                    // The sound file should appear within 10 s. A further second of pumping gives
                    // any speech time to start, and none may.
                    RunningProgram.WaitUntil(() => File.Exists(sound), 10);
                    program.Pump(1000);
                    Assert.Equal(0, spoken);

                    // Voice on, sounds off: the depth alarm's test speaks.
                    program.Ui(() => { Plot.Click(f, "alarmSounds"); Plot.Click(f, "alarmVoiceAnnounce"); });
                    Assert.True(Ui(() => !sounds.Checked && voice.Checked));
                    Test(ClassForms.formAlarmDepth, "alarmDepth");
                    // Exactly one speech start is expected from the depth alarm's test.
                    RunningProgram.WaitUntil(() => spoken == 1, 10);

                    // Message display off: the pop-up goes and stays away.
                    program.Ui(() => f.ShowPopupAlarm("Anchor Alarm"));
                    Assert.Equal("Anchor Alarm", Popup());
                    // Turning message display off hides the pop-up shown a moment ago, and a new
                    // ShowPopupAlarm call does not show it. WithMessages later puts the item back
                    // as it found it.
                    program.Ui(() => Plot.Click(f, "menuMessageDisplay"));
                    Assert.Equal("", Popup());
                    program.Ui(() => f.ShowPopupAlarm("Anchor Alarm"));
                    Assert.Equal("", Popup());
                });
            }
            finally
            {
                ClassSpeech.tts.SpeakStarted -= count;
                // Setting the variable to null removes it from the process environment again.
                Environment.SetEnvironmentVariable("MARINEPLOTTER_SOUND_FILE", null);
                program.Ui(() =>
                {
                    if (sounds.Checked != soundsBefore) Plot.Click(f, "alarmSounds");
                    if (voice.Checked != voiceBefore) Plot.Click(f, "alarmVoiceAnnounce");
                    ClassForms.formAlarmDeparture.Close();
                    ClassForms.formAlarmGPS.Close();
                    ClassForms.formAlarmDepth.Close();
                });
            }
        }

        [Fact]
        public void TheCrossTrackAlarmMeasuresTheErrorInMetresWithItsSide()
        {
            var form = ClassForms.formAlarmCrossTrack;
            var enabled = Ui(() => Plot.Get<CheckBox>(form, "checkBoxEnabled"));
            bool before = Ui(() => enabled.Checked);
            using (new GpsFeed(program, Fix))
            {
                // At least one fix must be read before the go-to can give a cross-track error.
                Fixes(0);
                WithMessages(() =>
                {
                    try
                    {
                        program.Ui(() => { Plot.Click(f, "alarmCrossTrack"); enabled.Checked = true; });
                        // The alarm's limit is three quarters of the arrival radius (231 m by default).
                        Assert.True(Ui(() => ClassForms.formAlarmWaypoint.GetArrivalAlarmRadius()) * 3 / 4 < 1000);
                        // A leg north, 1 km west of the vessel (which is off to its right), then one 1 km east.
                        foreach (int side in new[] { 1, -1 })
                        {
                            // The error is reset so the wait below can pass only on a value
                            // computed for this leg, not one left from the previous side.
                            program.Ui(() => ClassWaypoints.crossTrackError = 0);
                            // With side 1 the waypoint is 5 km north and 1 km west, so the vessel
                            // lies 1 km right of a northward leg; with side −1 the leg is 1 km
                            // east and the vessel lies on its left.
                            Waypoint(Lat + 5 * LatPerKm, Lon - side * LonPerKm);
                            // The prior waypoint, 5 km south on the same meridian, is set after
                            // the go-to starts, so the leg runs due north past the vessel.
                            program.Ui(() => ClassWaypoints.PriorWaypoint = new ClassWaypoint(Lat - 5 * LatPerKm, Lon - side * LonPerKm));
                            RunningProgram.WaitUntil(() => Ui(() => f.CrossTrackAlarm() && Math.Abs(ClassWaypoints.crossTrackError) > 500), 20);
                            // Multiplying by side makes both cases positive. The error is expected
                            // near +1000 m with the vessel on the right and near −1000 m on the
                            // left, within 15 m.
                            Assert.InRange(side * ClassWaypoints.crossTrackError, 985, 1015);
                            RunningProgram.WaitUntil(() => Popup() == "Off Course Alarm", 5);
                            // The go-to is ended and the pop-up hidden before the next side, so
                            // that side's pop-up is a new one.
                            EndGoto();
                            program.Ui(() => ClassForms.formAlarmPopup.Hide());
                        }
                    }
                    finally
                    {
                        // EndGoto runs again in case an assert failed mid-leg; it does nothing
                        // once no go-to has a next waypoint.
                        EndGoto();
                        program.Ui(() => { enabled.Checked = before; form.Close(); });
                    }
                });
            }
        }

        [Fact]
        public void TheArrivalAlarmFiresWithinTheArrivalRadiusAndANewGotoStartsAfresh()
        {
            var form = ClassForms.formAlarmWaypoint;
            var arrival = Ui(() => Plot.Get<CheckBox>(form, "checkBoxWaypointArrival"));
            bool before = Ui(() => arrival.Checked);
            using (new GpsFeed(program, Fix))
            {
                Fixes(0);
                WithMessages(() =>
                {
                    try
                    {
                        program.Ui(() => { Plot.Click(f, "alarmArrival"); arrival.Checked = true; });
                        Assert.True(Ui(() => form.Visible && form.IsEnabled()));
                        // Between half the radius (the waypoint counts as reached) and the radius.
                        double km = Ui(() => form.GetArrivalAlarmRadius()) * 0.75 / 1000;
                        // The waypoint is placed that far due north of the fix.
                        Waypoint(Lat + km * LatPerKm, Lon);
                        RunningProgram.WaitUntil(() => Popup() == "Waypoint Arrival", 20);

                        // A new go-to farther off is measured afresh, not against the last waypoint's closest approach.
                        EndGoto();
                        program.Ui(() => ClassForms.formAlarmPopup.Hide());
                        // The cross-track fact asserts that three quarters of the radius is below
                        // 1000 m, so the radius is under 1333 m and a point 2 km south lies
                        // outside it.
                        Waypoint(Lat - 2 * LatPerKm, Lon);
                        // 3 s of one-second checks with no pop-up shows the new go-to started
                        // without the last waypoint's arrival state.
                        program.Pump(3000);
                        Assert.Equal("", Popup());
                    }
                    finally
                    {
                        EndGoto();
                        program.Ui(() => { arrival.Checked = before; form.Close(); });
                    }
                });
            }
        }

        [Fact]
        public void AtTheGotoWaypointTheGotoEndsWithOneDestinationArrival()
        {
            using (new GpsFeed(program, Fix))
            {
                Fixes(0);
                WithMessages(() =>
                {
                    try
                    {
                        // The waypoint is the fix itself, so the vessel is already there at the
                        // first check.
                        Waypoint(Lat, Lon);
                        RunningProgram.WaitUntil(() => Popup() == "Destination Arrival", 30);
                        // The go-to ends as its own menu item ends it, and is not arrived at again.
                        RunningProgram.WaitUntil(() => Ui(() => ClassWaypoints.NextWaypoint == null), 10);
                        Assert.False(Ui(() => ClassWaypoints.IsGotoStarted));
                        program.Ui(() => ClassForms.formAlarmPopup.Hide());
                        // After the pop-up is hidden, 3 s more of checks must raise no second
                        // arrival.
                        program.Pump(3000);
                        Assert.Equal("", Popup());
                    }
                    finally
                    {
                        EndGoto();
                    }
                });
            }
        }

        [Fact]
        public void TheNavBarShowsTheWaypointsTimeToGoAsTheDistanceOverTheSpeedMadeGood()
        {
            var nav = Ui(() => Plot.Get<ToolStrip>(f, "navBar"));
            var ttg = Ui(() => Plot.Get<ToolStripItem>(f, "navBarWaypointTTG"));
            // A fix moving 18.5 m to and fro at 10 knots, heading 000 to a waypoint 10 km north, then 180 away from it.
            foreach (string course in new[] { "0.0", "180.0" })
                using (new GpsFeed(program, new[] { "4930.0000", "4930.0100" }.Select(lat => Fix.Replace("4930.0000", lat).Replace(",10.0,0.0,", ",10.0," + course + ",")).ToArray()))
                {
                    // The feed alternates the two sentences, so the fix steps 0.01' of latitude
                    // (18.5 m) to and fro, with the course field reading 000 or 180.
                    Fixes(0);
                    // With the GPS on, View > Navigation bar shows the bar if it was hidden.
                    bool shown = Ui(() => nav.Visible);
                    // The bar is shown only if it was hidden, and the finally block hides it again
                    // only in that case.
                    if (!shown) program.Ui(() => Plot.Click(f, "viewNavigationBar"));
                    try
                    {
                        // The waypoint is 10 km due north of Lat.
                        Waypoint(Lat + 10 * LatPerKm, Lon);
                        // 5.39 nm at 10 knots is 32.3 minutes; with no speed towards it the time is unknown.
                        string expected = course == "0.0" ? $"TTG {(int)(9.98 / 1.852 / 10 * 60)} minutes" : "";
                        RunningProgram.WaitUntil(() => Ui(() => ttg.Text) == expected, 20);
                    }
                    finally
                    {
                        // The go-to is ended after each course, so the next course starts its own.
                        EndGoto();
                        if (!shown) program.Ui(() => Plot.Click(f, "viewNavigationBar"));
                    }
                }
        }

        [Fact]
        public void TheDepartureAlarmFiresWhenTheVesselSailsAwayFromItsWaypoint()
        {
            var form = ClassForms.formAlarmDeparture;
            // The cross-track alarm steers a simulated vessel to its waypoint.
            var crossTrack = Ui(() => Plot.Get<CheckBox>(ClassForms.formAlarmCrossTrack, "checkBoxEnabled"));
            bool crossTrackBefore = Ui(() => crossTrack.Checked);
            WithMessages(() =>
            {
                try
                {
                    // The cross-track alarm is switched off before the departure window opens, so
                    // nothing steers the simulated vessel back towards the waypoint.
                    program.Ui(() => { crossTrack.Checked = false; Plot.Click(f, "alarmDeparture"); });
                    Assert.True(Ui(() => form.Visible && form.IsEnabled()));
                    // Plot.Simulate is called with 300 and 300; the simulated fix is then read
                    // from ClassGPS to place the waypoint.
                    program.Ui(() => Plot.Simulate(f, 300, 300));
                    double lat = ClassGPS.latFix, lon = ClassGPS.lonFix;
                    // The waypoint is 2 km due north of the simulated fix.
                    Waypoint(lat + 2 * LatPerKm, lon);
                    program.Ui(() =>
                    {
                        // Course 180 at speed 30 takes the vessel due south, away from the
                        // waypoint.
                        Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse").Value = 180;
                        Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed").Value = 30;
                        Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick();
                    });
                    RunningProgram.WaitUntil(() => Popup() == "Waypoint Departure", 20);
                    // The fix has moved south of where the go-to started.
                    Assert.True(ClassGPS.latFix < lat);
                }
                finally
                {
                    // Clear the simulation first: it is offered only while its start point is the prior waypoint.
                    program.Ui(() => Plot.StopSimulating(f));
                    EndGoto();
                    program.Ui(() => { crossTrack.Checked = crossTrackBefore; form.Close(); });
                }
            });
        }

        [Fact]
        public void AnAisTargetWithinTheProximityRadiusAlarmsUntilReset()
        {
            var form = ClassForms.formAlarmProximity;
            var enabled = Ui(() => Plot.Get<CheckBox>(form, "checkBoxEnabled"));
            var radius = Ui(() => Plot.Get<NumericUpDown>(form, "numericRadius"));
            bool before = Ui(() => enabled.Checked);
            // The enabled state, radius and minimum SOG are saved so the finally block can restore
            // all three.
            decimal radiusBefore = Ui(() => radius.Value), sog = Ui(() => form.numericMinimumSOG.Value);
            string folder = Temp.Folder();
            // A target 500 m north of the vessel, making 5 knots.
            using (Process feeder = Ais(folder, "0.5", Nmea.Sentences(Nmea.Position("235000601", Lat + 0.5 * LatPerKm, Lon, 5, 90), 'A', 0)))
            using (new GpsFeed(program, Fix))
            {
                WithMessages(() =>
                {
                    try
                    {
                        program.Ui(() =>
                        {
                            Plot.Click(f, "alarmProximity");
                            enabled.Checked = true;
                            // A 1000 m radius takes in the target 500 m off, and a minimum SOG of
                            // 0 keeps the target's speed from excluding it.
                            radius.Value = 1000;
                            form.numericMinimumSOG.Value = 0;
                        });
                        // The vessel needs a fix before a target's distance can be measured, so
                        // the port opens only after one is read.
                        Fixes(0);
                        OpenAis(program, folder);
                        RunningProgram.WaitUntil(() => Popup().StartsWith("Alarm: A I S Proximity"), 20);
                        // The target's MMSI must appear in the form's proximityAisAlarmDataList,
                        // which is read by name.
                        Assert.Contains(Ui(() => Plot.Get<System.Collections.Generic.List<ClassAisVesselData>>(f, "proximityAisAlarmDataList")), d => d.mmsi == "235000601");

                        // The Alarms menu is opened before alarmResetAll is clicked; the reset
                        // empties the proximity list.
                        program.Ui(() => { Plot.Click(f, "menuAlarms"); Plot.Click(f, "alarmResetAll"); });
                        Assert.Empty(Ui(() => Plot.Get<System.Collections.Generic.List<ClassAisVesselData>>(f, "proximityAisAlarmDataList")));
                    }
                    finally
                    {
                        program.Ui(() =>
                        {
                            ClassForms.formAIS.SerialPortEnabledCheckBox.Checked = false;
                            enabled.Checked = before;
                            radius.Value = radiusBefore;
                            form.numericMinimumSOG.Value = sog;
                            form.Close();
                            Targets.Remove("235000601");
                        });
                        feeder.Kill();
                        // A sentence read before the port closed may still add the target: it is removed again.
                        program.Pump(500);
                        program.Ui(() => Targets.Remove("235000601"));
                    }
                });
            }
        }

        [Fact]
        public void AnAisTargetOnACollisionCourseRaisesTheCpaAlarm()
        {
            var cpa = ClassForms.formAlarmCPA;
            var enabled = Ui(() => Plot.Get<CheckBox>(cpa, "checkBoxEnabled"));
            bool before = Ui(() => enabled.Checked);
            string folder = Temp.Folder();
            // Head on: 1.5 km north, making 10 knots south; the vessel makes 10 knots north.
            using (Process feeder = Ais(folder, "0.5", Nmea.Sentences(Nmea.Position("235000701", Lat + 1.5 * LatPerKm, Lon, 10, 180), 'A', 0)))
            using (new GpsFeed(program, Fix))
            {
                WithMessages(() =>
                {
                    try
                    {
                        program.Ui(() => { Plot.Click(f, "alarmCPA"); enabled.Checked = true; });
                        Assert.True(Ui(() => cpa.Visible && cpa.IsEnabled()));
                        Fixes(0);
                        OpenAis(program, folder);
                        // Both the CPA alarm keyed by the MMSI and the pop-up must appear. Head on
                        // at 10 + 10 = 20 knots (37 km/h), the 1.5 km gap closes in about 2.4
                        // minutes.
                        RunningProgram.WaitUntil(() => ClassCPA.alarms.ContainsKey("235000701") && Popup().StartsWith("Closest Point of Approach"), 20);
                    }
                    finally
                    {
                        program.Ui(() =>
                        {
                            ClassForms.formAIS.SerialPortEnabledCheckBox.Checked = false;
                            enabled.Checked = before;
                            cpa.Close();
                            Targets.Remove("235000701");
                            // ClearAlarms empties the CPA alarms so the next fact starts with
                            // none.
                            ClassCPA.ClearAlarms();
                        });
                        feeder.Kill();
                        // A sentence read before the port closed may still add the target: it is removed again.
                        program.Pump(500);
                        program.Ui(() => Targets.Remove("235000701"));
                    }
                });
            }
        }

        [Fact]
        public void TheDepthAlarmFiresNearAShallowSoundingAndInsideAShallowAreaOfAnOpenChart()
        {
            var depth = ClassForms.formAlarmDepth;
            var proximity = ClassForms.formAlarmProximity;
            var enabled = Ui(() => Plot.Get<CheckBox>(proximity, "checkBoxEnabled"));
            bool before = Ui(() => enabled.Checked);
            var radius = Ui(() => Plot.Get<NumericUpDown>(proximity, "numericRadius"));
            decimal safe = Ui(() => depth.numericMinSafe.Value), radiusBefore = Ui(() => radius.Value);
            bool areas = Ui(() => depth.checkBoxDEPARE.Checked);
            string folder = Temp.Folder();
            // WriteEnc writes a chart cell into the folder and returns its path, which AnswerFile
            // then supplies to the file-open dialog.
            string cell = TestCharts.WriteEnc(folder);
            // 360 m east of the 8.5 m sounding at 50.06 N 1.02 W.
            using (new GpsFeed(program, "GPRMC,101500.00,A,5003.6000,N,00100.9000,W,0.0,0.0,150325,2.0,W,A"))
            {
                WithMessages(() =>
                {
                    try
                    {
                        PlotterReach.AnswerFile(cell);
                        program.Ui(() => Plot.Click(f, "menuEncFileOpen"));
                        // Waits until exactly one chart is loaded and the file-open thread is no
                        // longer busy.
                        RunningProgram.WaitUntil(() => Ui(() => ClassENC.EncList.Count == 1 && !f.ThreadFileOpenBusy()), 20);
                        program.Ui(() =>
                        {
                            Plot.View(f, 50.06, -1.02, 14);
                            Plot.Click(f, "alarmDepth");
                            // A minimum depth of 10 m puts the 8.5 m sounding below it. With depth
                            // areas off, the sounding is what alarms, and the 500 m proximity
                            // radius takes in its 360 m distance.
                            depth.numericMinSafe.Value = 10;
                            depth.checkBoxDEPARE.Checked = false;
                            radius.Value = 500;
                            enabled.Checked = true;
                        });
                        Assert.True(Ui(() => depth.Visible && depth.IsEnabled()));
                        RunningProgram.WaitUntil(() => Popup().Contains("depth"), 20);
                        // The message names the sounding's depth.
                        Assert.Contains("depth 8.5 meters", Popup());

                        // With depth areas the vessel is inside one 5 m deep: the alarm is at the vessel.
                        program.Ui(() => { depth.checkBoxDEPARE.Checked = true; ClassForms.formAlarmPopup.Hide(); });
                        RunningProgram.WaitUntil(() => Popup().EndsWith("\r\ndepth 5.0 meters"), 20);

                        // The 10 m contour, with a safe depth of 11 m, alarms 90 m off the middle of
                        // its last segment (1.7 km from its first); 180 m south of its middle vertex,
                        // each of its two segments keeps its own nearest point.
                        var lines = Ui(() => Plot.Get<System.Collections.Generic.SortedDictionary<ClassCoordinate, ClassAisVesselData>>(f, "proximityLineCoordinates"));
                        // Depth areas are switched off again and the minimum depth is raised to 11
                        // m, so the 10 m contour counts as too shallow.
                        program.Ui(() => { depth.checkBoxDEPARE.Checked = false; depth.numericMinSafe.Value = 11; Plot.Get<Button>(ClassForms.formGPS, "buttonOpen").PerformClick(); });
                        // Each tuple gives an RMC position, the latitude it decodes to (50º 01.26'
                        // is 50.021, 50º 01.68' is 50.028), and how many distinct nearest points
                        // the contour should keep.
                        foreach (var (position, lat, segments) in new[] { ("5001.2600,N,00101.8000,W", 50.021, 1), ("5001.6800,N,00103.0000,W", 50.028, 2) })
                        {
                            using (new GpsFeed(program, $"GPRMC,101500.00,A,{position},0.0,0.0,150325,2.0,W,A"))
                            {
                                Fixes(0);
                                // Waits until this position has been read, so the alarms cleared
                                // next cannot be refilled from the previous position.
                                RunningProgram.WaitUntil(() => Math.Abs(ClassGPS.latFix - lat) < 1e-6, 20);
                                program.Ui(() => { f.ClearProximityAlarms(); ClassForms.formAlarmPopup.Hide(); });
                                // For the contour, the depth line sits inside the message, with
                                // text on both sides.
                                RunningProgram.WaitUntil(() => Popup().Contains("\r\ndepth 10.0 meters\r\n"), 20);
                                // Counts distinct lat/lon pairs among the keys of
                                // proximityLineCoordinates: one off the last segment, and two
                                // south of the middle vertex.
                                Assert.Equal(segments, Ui(() => lines.Keys.Select(c => (c.lat, c.lon)).Distinct().Count()));
                            }
                        }
                    }
                    finally
                    {
                        program.Ui(() =>
                        {
                            enabled.Checked = before;
                            depth.numericMinSafe.Value = safe;
                            depth.checkBoxDEPARE.Checked = areas;
                            radius.Value = radiusBefore;
                            depth.Close();
                            // FileCloseAll closes the chart opened above.
                            f.FileCloseAll();
                            // The chart closed is listed as a recent one; it is taken out.
                            var recent = Plot.Get<DataGridView>(ClassForms.formRecentCharts, "dataGridView");
                            // ToList copies the rows under the temp folder before any is removed,
                            // so the Rows collection is not changed while it is being enumerated.
                            foreach (DataGridViewRow r in recent.Rows.Cast<DataGridViewRow>().Where(r => ((string)r.Cells["ColumnPath"].Value).StartsWith(folder)).ToList())
                                recent.Rows.Remove(r);
                        });
                    }
                });
            }
        }

        [Fact]
        public void TheCpaMessageWordsTheDistanceAndTime()
        {
            var target = new ClassAisVesselData { mmsi = "235000801" };
            // Raises a CPA alarm at the given metres and minutes for count targets, with all six
            // coordinates at the fix, and returns the pop-up text.
            Func<double, double, int, string> message = (metres, minutes, count) =>
            {
                program.Ui(() => f.ActivateCpaAlarm(new ClassCpaAlarm(target, metres, minutes, Lat, Lon, Lat, Lon, Lat, Lon), count));
                return Popup();
            };
            WithMessages(() =>
            {
                // 2778 m is 1.5 × 1852 m, so the distance is worded in nautical miles. A count of
                // 2 adds "for 2 targets", and 5.5 minutes is expected as "less than 5 minutes".
                Assert.Equal("Closest Point of Approach\r\n for 2 targets is 1.5 nautical miles in less than 5 minutes", message(2778, 5.5, 2));
                // 1500 m is expected in kilometers, and 1.5 minutes as "less than 2 minutes".
                Assert.Equal("Closest Point of Approach\r\n is 1.5 kilometers in less than 2 minutes", message(1500, 1.5, 1));
                // Under a minute, the time is given in seconds (0.5 minutes as 30), and 47 m is
                // expected as "40 meters".
                Assert.Equal("Closest Point of Approach\r\n is 40 meters in less than 30 seconds", message(47, 0.5, 1));
                // 1 m takes the singular "meter", and 0.1 minutes (6 seconds) is expected as "less
                // than 10 seconds".
                Assert.Equal("Closest Point of Approach\r\n is 1 meter in less than 10 seconds", message(1, 0.1, 1));
            });
        }
    }
}

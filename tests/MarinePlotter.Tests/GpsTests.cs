/*
 * Feeds NMEA sentences to the running plotter through a pseudo-terminal opened as its GPS serial
 * port, or drives its GPS simulator, and checks what follows: the fix, course and speed, the
 * signal, fix, log and clock windows, the vessel symbol and track, the navigation bar, the VMG
 * window and colour settings. GpsFeed writes a temporary sentence file, starts a shell feeder on
 * it, waits for the terminal link and opens it from the GPS port dialog; disposing it closes the
 * port and removes the feeder and its folder. Tests wait on counts or labels with
 * RunningProgram.WaitUntil, read and change controls on the UI thread through program.Ui and Plot,
 * and undo their changes in finally blocks because the program is shared.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// A GPS receiver on a serial port, as the program meets one: the stand-in feeder
    /// (stubs/serial/feed-serial.sh) makes a pseudo-terminal and writes the test's NMEA lines to
    /// it over and over; the GPS port dialog opens it. Mono opens a pseudo-terminal as a serial
    /// port only with the stand-in shim preloaded (LD_PRELOAD=.../libptyshim.so).
    /// </summary>
    internal sealed class GpsFeed : IDisposable
    {
        /// <summary>
        /// The shell process that writes the sentence file to the terminal; both Unplug and Dispose
        /// kill it.
        /// </summary>
        private readonly Process feeder;
        /// <summary>
        /// A folder per feed holding the sentence file and the terminal link, deleted with its
        /// contents on Dispose.
        /// </summary>
        private readonly string folder;
        private readonly FormMarinePlotter f;
        private readonly RunningProgram program;

        public GpsFeed(RunningProgram program, params string[] bodies)
        {
            // Without this preload the port cannot open the terminal, so the feed fails here with
            // a clear message instead of a wait timing out later.
            Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("libptyshim.so"),
                "the serial port stand-in needs LD_PRELOAD=<output>/libptyshim.so, as start.sh sets it");
            this.program = program;
            f = program.Form;
            // A new GUID-named folder keeps the feeds of consecutive tests apart.
            folder = Path.Combine(Path.GetTempPath(), "gps-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, "gps.nmea");
            // Bodies become the file's lines: an empty body stays a blank line, a body starting
            // with ! is written as given with $ in place of the !, keeping its own checksum, and
            // any other body gets $ and a computed checksum from Sentence.
            File.WriteAllLines(file, bodies.Select(b => b.Length == 0 ? b : b.StartsWith("!") ? "$" + b.Substring(1) : Sentence(b)));
            string link = Path.Combine(folder, "tty");
            string script = Path.Combine(Stubs(), "serial", "feed-serial.sh");
            // The script is given the link path to create, the sentence file and a third argument;
            // the quotes keep paths with spaces whole.
            feeder = Process.Start(new ProcessStartInfo("/bin/bash", $"\"{script}\" \"{link}\" \"{file}\" 0.05") { UseShellExecute = false });
            // The port can only be opened once the feeder has made the link.
            RunningProgram.WaitUntil(() => File.Exists(link), 20);

            // Opens the GPS settings from the main menu, types the link as the port name and
            // presses Open, all on the UI thread.
            program.Ui(() =>
            {
                Plot.Click(f, "menuGpsSettings");
                Plot.Get<ComboBox>(ClassForms.formGPS, "comboBoxPort").Text = link;
                Plot.Get<Button>(ClassForms.formGPS, "buttonOpen").PerformClick();
            });
        }

        /// <summary>$body*hh, hh the exclusive-or of the body's characters.</summary>
        public static string Sentence(string body) =>
            "$" + body + "*" + body.Aggregate(0, (sum, c) => sum ^ c).ToString("X2", CultureInfo.InvariantCulture);

        /// <summary>
        /// Walks up from the test assembly's folder until one holds stubs/serial, and throws once
        /// the root is passed without finding it.
        /// </summary>
        private static string Stubs()
        {
            for (var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "stubs", "serial")))
                    return Path.Combine(dir.FullName, "stubs");
            throw new DirectoryNotFoundException("stubs/serial");
        }

        /// <summary>The receiver goes away: its pseudo-terminal closes under the open port.</summary>
        public void Unplug()
        {
            feeder.Kill();
            // Gives the feeder up to five seconds to end, so the terminal is gone before the test
            // waits for the port's failure.
            feeder.WaitForExit(5000);
        }

        public void Dispose()
        {
            program.Ui(() =>
            {
                // The Open button toggles the port, so it is pressed only while the port is open,
                // leaving it closed either way.
                if (ClassForms.formGPS.PortOpened()) Plot.Get<Button>(ClassForms.formGPS, "buttonOpen").PerformClick();
                ClassForms.formGPS.Close();
            });
            // After Unplug the process has already ended and Kill may throw
            // InvalidOperationException, which is ignored.
            try { feeder.Kill(); } catch (InvalidOperationException) { }
            feeder.WaitForExit(5000);
            // Removes the sentence file and the link together with their folder.
            Directory.Delete(folder, true);
        }
    }

    /// <summary>
    /// Shares the running program with the other tests of the collection and runs one test at a
    /// time.
    /// </summary>
    [Collection("Program")]
    public class GpsTests
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter f;

        // A fix at 49°30' N 2°15' E, course 45, speed 5.5, with its satellites; a position with a
        // wrong checksum and a void position that must both be dropped.
        private static readonly string[] Receiver =
        {
            "GPRMC,101500.00,A,4930.0000,N,00215.0000,E,5.5,45.0,150325,2.0,W,A",
            "GPGGA,101500.00,4930.0000,N,00215.0000,E,1,05,0.9,15.2,M,48.0,M,,",
            "GPGSA,A,3,07,11,19,,,,,,,,,,1.8,0.9,1.5",
            "GPGSV,2,1,05,07,70,120,45,11,40,250,38,19,25,040,31,23,10,300,20",
            "GPGSV,2,2,05,28,05,180,12",
            "!GPRMC,101501.00,A,1000.0000,N,01000.0000,E,5.5,45.0,150325,2.0,W,A*00",
            "GPRMC,101502.00,V,2000.0000,S,02000.0000,W,5.5,45.0,150325,2.0,W,N",
        };

        /// <summary>
        /// Each test starts with the chart ready and the view on 49.5, 2.25, the fix in Receiver,
        /// whose 4930.0000,N and 00215.0000,E are degrees and minutes: 49° 30' is 49.5 and 2° 15'
        /// is 2.25.
        /// </summary>
        public GpsTests(RunningProgram program)
        {
            this.program = program;
            f = program.Form;
            Plot.Ready(program);
            program.Ui(() => Plot.View(f, 49.5, 2.25, 12));
        }

        /// <summary>
        /// Shorthand for reading a value on the UI thread.
        /// </summary>
        private T Ui<T>(Func<T> get) => program.Ui(get);

        [Fact]
        public void TheGpsPortReadsTheReceiversFixAndDropsBadSentences()
        {
            using (new GpsFeed(program, Receiver))
            {
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 5, 30);
                program.Pump(1500);

                Assert.True(Ui(() => ClassForms.formGPS.PortOpened()));
                // The fix stays at 49.5, 2.25: neither the 10° N line with its wrong checksum nor
                // the void 20° S line replaced it.
                Assert.Equal(49.5, ClassGPS.latFix, 6);
                Assert.Equal(2.25, ClassGPS.lonFix, 6);
                Assert.Equal(45f, ClassGPS.GetCOG());
                Assert.Equal(5.5f, ClassGPS.GetSOG());
                Assert.Equal(Color.Lime, Ui(() => Plot.Get<ToolStripMenuItem>(f, "menuGPS").BackColor));
                string counts = Ui(() => Plot.Get<Label>(ClassForms.formGPS, "labelCounts").Text);
                // The sentence with the wrong checksum shows up as a non-zero error count on the
                // GPS form.
                Assert.Matches(@"Errors [1-9]", counts);

                // Pressing Open a second time closes the port and turns the GPS off.
                program.Ui(() => Plot.Get<Button>(ClassForms.formGPS, "buttonOpen").PerformClick());
                Assert.False(Ui(() => ClassForms.formGPS.PortOpened()));
                Assert.False(ClassGPS.BEnabled);
            }
        }

        [Fact]
        public void WhenTheReceiverGoesAwayThePortFailsAndTheProgramGoesOn()
        {
            using (var feed = new GpsFeed(program, Receiver))
            {
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 5, 30);
                feed.Unplug();
                // The closed device ends in the port's failure path, and the program answers.
                RunningProgram.WaitUntil(() => Ui(() => ClassGPS.currentStatus) == "GPS port failed: the device has closed", 20);
                // After the failure the port is shut and the GPS disabled, while the program
                // itself keeps running.
                Assert.False(Ui(() => ClassForms.formGPS.PortOpened()));
                Assert.False(ClassGPS.BEnabled);
            }
        }

        [Fact]
        public void ABlankLineNowAndThenIsDroppedAndThePortStaysOpen()
        {
            // The receiver's sentences with a blank line (LF alone) after every five.
            using (new GpsFeed(program, Receiver.Take(5).Concat(new[] { "" }).ToArray()))
            {
                // The wait also ends if the port closes, so a failure shows at once as a failed
                // assert instead of waiting out the limit.
                RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount() > 10 || !ClassForms.formGPS.PortOpened()), 30);
                Assert.True(Ui(() => ClassForms.formGPS.PortOpened()));
            }
        }

        [Fact]
        public void TheSignalFixAndLogWindowsShowWhatTheReceiverSends()
        {
            using (new GpsFeed(program, Receiver))
            {
                // Opens the signal, fix and log windows and turns on sentence logging, which the
                // log list needs to fill.
                program.Ui(() =>
                {
                    Plot.Click(f, "menuGpsSignal");
                    Plot.Click(f, "fixToolStripMenuItem");
                    Plot.Click(f, "logToolStripMenuItem");
                    Plot.Get<CheckBox>(ClassForms.formGpsLog, "checkBoxSentences").Checked = true;
                });
                try
                {
                    RunningProgram.WaitUntil(() => Ui(() => ClassForms.formGPS.GetFixCount()) > 5, 30);
                    program.Pump(2500);

                    var satellites = Ui(() => Plot.Get<ListView>(ClassForms.formGpsSignalData, "listViewSatellites").Items.Cast<ListViewItem>()
                        .Select(i => i.Text + " " + i.SubItems[3].Text + " " + i.SubItems[4].Text).ToArray());
                    // Each row is the satellite number, its signal strength and whether it is
                    // used: 07, 11 and 19 are listed in the GSA sentence and show yes, while 23
                    // and 28, seen only in GSV, show blank.
                    Assert.Equal(new[] { "07 45 yes", "11 38 yes", "19 31 yes", "23 20 ", "28 12 " }, satellites);

                    string fix = Ui(() => Plot.Get<Label>(ClassForms.formGpsFixData, "labelFix").Text);
                    // The fix label gives degrees and minutes to three decimals, with longitude
                    // padded to three degree digits.
                    Assert.Contains("N 49º 30.000'", fix);
                    Assert.Contains("E 002º 15.000'", fix);
                    Assert.Contains("Quality GPS   Satellites 05", fix);

                    string[] log = Ui(() => Plot.Get<ListBox>(ClassForms.formGpsLog, "listBoxLog").Items.Cast<string>().ToArray());
                    // The log keeps each whole sentence with its checksum, as Sentence builds it.
                    Assert.Contains(GpsFeed.Sentence(Receiver[0]), log);
                }
                finally
                {
                    // Logging is switched off before the windows close so later feeds are not
                    // logged.
                    program.Ui(() =>
                    {
                        Plot.Get<CheckBox>(ClassForms.formGpsLog, "checkBoxSentences").Checked = false;
                        ClassForms.formGpsSignalData.Close();
                        ClassForms.formGpsFixData.Close();
                        ClassForms.formGpsLog.Close();
                    });
                }
            }
        }

        [Fact]
        public void TheSimulatorMovesTheVesselFromTheClickedStartUntilCleared()
        {
            string refused = null;
            // Every message box is answered OK and its title kept; with no start position set yet,
            // pressing Start must be refused.
            RunningProgram.Answer(d => { if (d.GetType().Name != "MessageBoxForm") return null; refused = d.Text; return "OK"; });
            program.Ui(() => { Plot.Click(f, "menuGpsSimulation"); Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick(); });
            Assert.Equal("Could not start the GPS simulation", refused);

            double lat = 0, lon = 0;
            program.Ui(() =>
            {
                // The pixel's latitude and longitude are read before the click so the fix can be
                // compared with them exactly.
                lat = f.GetLatFromY(120);
                lon = f.GetLonFromX(140);
                Plot.Simulate(f, 140, 120);
            });
            try
            {
                Assert.True(ClassGPS.bSimulating);
                // The simulator starts exactly at the clicked point, to nine decimals.
                Assert.Equal(lat, ClassGPS.latFix, 9);
                Assert.Equal(lon, ClassGPS.lonFix, 9);

                program.Ui(() =>
                {
                    // Course 90 at 20 knots is due east: latitude stays the same to four decimals
                    // while longitude grows.
                    Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse").Value = 90;
                    Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed").Value = 20;
                    Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick();
                });
                program.Pump(2500);
                Assert.Equal(lat, ClassGPS.latFix, 4);
                Assert.True(ClassGPS.lonFix > lon, "the vessel moves east");
                // Quality 8 is NMEA's code for a simulated fix.
                Assert.Equal("8", ClassGPS.fixQuality);
            }
            finally
            {
                // The simulator is stopped however the asserts end; the checks after it show that
                // stopping clears the simulation, the GPS, the fix and the simulator window.
                program.Ui(() => Plot.StopSimulating(f));
            }
            Assert.False(ClassGPS.bSimulating);
            Assert.False(ClassGPS.BEnabled);
            Assert.False(ClassGPS.IsValidFix());
            Assert.False(Ui(() => ClassForms.formGpsSimulator.Visible));
        }
        /// <summary>Sets a start position at x, y and starts the simulator on a course and speed.</summary>
        private void Sail(int x, int y, int course, int knots)
        {
            program.Ui(() =>
            {
                Plot.Simulate(f, x, y);
                Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse").Value = course;
                Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericSpeed").Value = knots;
                Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStart").PerformClick();
            });
        }

        [Fact]
        public void TheGpsClockCannotSetTheSystemClockHere()
        {
            // Today's fixes, seconds ahead of the system clock (the clock only takes today's date).
            DateTime now = DateTime.UtcNow;
            // Each RMC carries today's UTC date and a time 2 to 11 seconds ahead of now; quoted
            // parts of the format are copied as they are, so only HHmmss.ff and ddMMyy are filled
            // in.
            string[] fixes = Enumerable.Range(0, 10).Select(i => now.AddSeconds(2 + i).ToString("HHmmss.ff,'A,4930.0000,N,00215.0000,E,5.5,45.0,'ddMMyy',2.0,W,A'", CultureInfo.InvariantCulture))
                .Select(t => "GPRMC," + t).ToArray();
            using (new GpsFeed(program, fixes))
            {
                var form = ClassForms.formGpsClock;
                var setTime = Ui(() => Plot.Get<Button>(form, "buttonSetSystemTime"));
                // The question about clock setting privileges is answered No.
                RunningProgram.Answer(d => d.Text == "The MarinePlotter requires clock setting privileges" ? "No" : null);
                program.Ui(() =>
                {
                    Plot.Click(f, "clockToolStripMenuItem");
                    Plot.Get<CheckBox>(form, "checkBoxClockSetting").Checked = true;
                });
                try
                {
                    // The clock setting box stays checked even though the privileges question was
                    // declined.
                    Assert.True(Ui(() => Plot.Get<CheckBox>(form, "checkBoxClockSetting").Checked), "clock setting needs administrator rights");
                    // Set time becomes enabled once a GPS time has arrived from the feed.
                    RunningProgram.WaitUntil(() => Ui(() => setTime.Enabled), 30);
                    // The GPS time label starts with today's date taken from the fixes.
                    Assert.StartsWith(now.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture), Ui(() => Plot.Get<Label>(form, "labelGpsTime").Text));

                    program.Ui(() => setTime.PerformClick());
                    // Setting the system clock fails in this environment and the form says so in
                    // its label.
                    RunningProgram.WaitUntil(() => Ui(() => Plot.Get<Label>(form, "labelCouldNotSetClock").Text) == "Could not set the system clock.", 30);
                    // The system clock still reads within five minutes after the captured time, so
                    // it was not moved.
                    Assert.InRange(DateTime.UtcNow, now, now.AddMinutes(5));
                }
                finally
                {
                    program.Ui(() => { Plot.Get<CheckBox>(form, "checkBoxClockSetting").Checked = false; form.Close(); });
                }
            }
        }

        [Fact]
        public void VesselSettingsCheckTheDimensionsAndChooseTheVesselSymbol()
        {
            var vessel = ClassForms.formVesselSettings;
            program.Ui(() => Plot.Click(f, "menuDisplayVesselSettings"));
            var length = Ui(() => Plot.Get<TextBox>(vessel, "textBoxLength"));
            string lengthBefore = Ui(() => length.Text);
            var position = Ui(() => Plot.Get<RadioButton>(vessel, "radioButtonPosition"));
            // The current length and symbol choice are kept for finally; First throws if none of
            // the nine symbol buttons is checked.
            var chosen = Ui(() => new[] { "radioButtonScaled", "radioButtonPosition", "radioButtonConstant", "radioButtonMark", "radioButtonSmall",
                "radioButtonMedium", "radioButtonLarge", "radioButtonBig", "radioButtonOther" }.Select(n => Plot.Get<RadioButton>(vessel, n)).First(r => r.Checked));
            try
            {
                program.Ui(() => length.Text = "twelve");
                // A length that is not a number turns the box pink; a number turns it white again
                // and becomes the vessel's length.
                Assert.Equal(Color.LightPink, Ui(() => length.BackColor));
                program.Ui(() => length.Text = "12.5");
                Assert.Equal(Color.White, Ui(() => length.BackColor));
                Assert.Equal(12.5f, Ui(() => vessel.GetLength()));

                // The vessel stands at a fix with course and speed 0, then the position symbol is
                // chosen, whose acronym the main form now holds.
                Sail(200, 150, 0, 0);
                program.Ui(() => position.Checked = true);
                Assert.Equal("POSITN02", Ui(() => Plot.Get<ClassSymbol>(f, "gpsVesselSymbol")?.acronym));
                program.Pump(2500);
                Plot.Idle(program);
                // A copy of the plot image is examined: the pixel 5 in from the bottom-left corner
                // is taken as background, and the 13 by 13 square around the fix's pixel must
                // differ from it in more than 10 places.
                using (var image = new Bitmap(Ui(() => Plot.Get<PictureBox>(f, "plot").Image)))
                {
                    Color background = image.GetPixel(5, image.Height - 5);
                    int x = (int)Ui(() => f.GetXfromLon(ClassGPS.lonFix)), y = (int)Ui(() => f.GetYfromLat(ClassGPS.latFix));
                    int marked = 0;
                    for (int dx = -6; dx <= 6; dx++)
                        for (int dy = -6; dy <= 6; dy++)
                            if (image.GetPixel(x + dx, y + dy) != background) marked++;
                    Assert.True(marked > 10, "the position symbol is drawn at the fix");
                }
            }
            finally
            {
                program.Ui(() =>
                {
                    length.Text = lengthBefore;
                    chosen.Checked = true;
                    Plot.StopSimulating(f);
                    vessel.Close();
                });
            }
        }

        [Fact]
        public void TheTrackRecordsEachCourseChangeIsSavedAndIsCleared()
        {
            var vessel = ClassForms.formVesselSettings;
            // The recording switch is kept and forced on for the test, then put back in finally.
            var recording = Ui(() => Plot.Get<CheckBox>(vessel, "checkBoxTrackEnabled"));
            bool recorded = Ui(() => recording.Checked);
            string file = Path.Combine(RunningProgram.DataFolder, "Vessel.track");
            program.Ui(() => recording.Checked = true);
            try
            {
                // East at 30 knots, then a turn to north, then stop, which gives the three points
                // checked below.
                Sail(200, 200, 90, 30);
                program.Pump(1500);
                program.Ui(() => Plot.Get<NumericUpDown>(ClassForms.formGpsSimulator, "numericCourse").Value = 0);
                program.Pump(1500);
                program.Ui(() => Plot.Get<Button>(ClassForms.formGpsSimulator, "buttonStop").PerformClick());

                // The first two fixes, then one point for the turn; fixes on a steady course move
                // the last point.
                int points = ClassTrack.GetTotalPointCount();
                Assert.Equal(3, points);
                // The last point has followed the fix to where the vessel stopped.
                var last = ClassTrack.segment.points.Last();
                Assert.Equal(ClassGPS.latFix, last.lat, 9);
                Assert.Equal(ClassGPS.lonFix, last.lon, 9);

                // The track is written at exit and read at start.
                ClassTrack.Save();
                Assert.Contains("VesselTrack", File.ReadAllText(file));
                // Clear(true) empties the track in memory; Load must bring the same count back
                // from the saved file.
                ClassTrack.Clear(true);
                ClassTrack.Load();
                Assert.Equal(points, ClassTrack.GetTotalPointCount());

                // Clearing asks for confirmation, answered Yes.
                RunningProgram.Answer(d => d.Text == "Verify: Clear the vessel track line" ? "Yes" : null);
                program.Ui(() =>
                {
                    Plot.Click(f, "menuDisplayVesselSettings");
                    Plot.Get<Button>(vessel, "buttonClear").PerformClick();
                });
                Assert.Equal(0, ClassTrack.GetTotalPointCount());
            }
            finally
            {
                program.Ui(() =>
                {
                    Plot.StopSimulating(f);
                    recording.Checked = recorded;
                    vessel.Close();
                });
                // The track file is removed so no later start finds it.
                File.Delete(file);
            }
        }

        [Fact]
        public void AStartWithTheTrackAndTheGpsPortEnabledLoadsTheSavedTrackAndExitKeepsIt()
        {
            // The two forms' settings objects are fetched by name so their switches can be stored
            // on and restored afterwards.
            var gps = Ui(() => Plot.Get<ApplicationSettingsBase>(ClassForms.formGPS, "formSettings"));
            var vessel = Ui(() => Plot.Get<ApplicationSettingsBase>(ClassForms.formVesselSettings, "formSettings"));
            var (enabled, recording) = Ui(() => ((bool)gps["BSerialPortEnabled"], (bool)vessel["BTrackEnabled"]));
            string file = Path.Combine(RunningProgram.DataFolder, "Vessel.track");
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            using (new RegistrySnapshot())
            {
                try
                {
                    // Both switches are saved on, so the started program opens the port and loads
                    // the track.
                    program.Ui(() => { gps["BSerialPortEnabled"] = true; gps.Save(); vessel["BTrackEnabled"] = true; vessel.Save(); });
                    // The program's exe, started on this home, reads these settings: Mono keeps its user.config
                    // under its company's name, in a folder named after the SHA-1 of its URL.
                    string url = new Uri(Path.Combine(folder, "MarinePlotter.exe")).AbsoluteUri;
                    // The folder is LocalApplicationData, then the company folder, then the exe
                    // name, _Url_ and the lowercase hex SHA-1 of the exe's file URL; this test's
                    // user.config is copied there for the started program to read.
                    string config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Harbourlight Labs",
                        "MarinePlotter.exe_Url_" + string.Concat(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes(url)).Select(b => b.ToString("x2"))));
                    Directory.CreateDirectory(config);
                    File.Copy(Parts.UserConfig(program), Path.Combine(config, "user.config"), true);
                    // A saved track of two points, which the started program must load at start
                    // and write back at exit.
                    File.WriteAllText(file, "<VesselTrack><segment><point lat=\"49.5\" lon=\"2.25\" /><point lat=\"49.6\" lon=\"2.3\" /></segment></VesselTrack>");

                    // No receiver is plugged in, so the port fails to open. Files > Exit by its keys, again
                    // until the start has enabled the menus and the program has ended.
                    string[] before = Windows();
                    // A second program process, started from the test output folder.
                    using (var start = Process.Start(new ProcessStartInfo("mono", "MarinePlotter.exe") { WorkingDirectory = folder, UseShellExecute = false }))
                    {
                        try
                        {
                            RunningProgram.WaitUntil(() =>
                            {
                                // Every two seconds each main window not present before gets focus
                                // and the keys Escape, then Alt+F and X; the loop ends when the
                                // process exits or the limit of 180 passes.
                                foreach (string w in Windows().Except(before)) RunningProgram.Xdotool($"windowfocus {w} key Escape alt+f x");
                                return start.WaitForExit(2000);
                            }, 180);
                        }
                        finally
                        {
                            // A program still running at the limit is killed so it does not
                            // outlive the test.
                            if (!start.HasExited) start.Kill();
                        }
                    }

                    // Splitting on "<point " gives one part more than there are points, so two
                    // points make three parts; the track survived both the start and the exit.
                    Assert.Equal(2, File.ReadAllText(file).Split(new[] { "<point " }, StringSplitOptions.None).Length - 1);
                }
                finally
                {
                    // The two switches go back to their earlier values and are saved, whatever the
                    // outcome.
                    program.Ui(() => { gps["BSerialPortEnabled"] = enabled; gps.Save(); vessel["BTrackEnabled"] = recording; vessel.Save(); });
                    File.Delete(file);
                }
            }
        }

        /// <summary>The visible main windows of the program, of this and of any other process.</summary>
        private static string[] Windows()
            => RunningProgram.Xdotool("search --onlyvisible --name \"^MarinePlotter [0-9]\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);

        [Fact]
        public void TheNavigationBarShowsCourseAndSpeedTrueOrMagneticUntilHidden()
        {
            var nav = Ui(() => Plot.Get<ToolStrip>(f, "navBar"));
            var container = Ui(() => Plot.Get<ToolStripContainer>(f, "toolStripContainer"));
            // The plot's width before the bar shows is the baseline for the room the bar takes.
            int plotWidth = Ui(() => Plot.Get<PictureBox>(f, "plot").Width);
            Sail(200, 200, 60, 10);
            try
            {
                // The bar takes its room at the window's right edge as soon as it shows.
                int left = 0, width = 0;
                program.Ui(() =>
                {
                    // The bar is hidden first if showing, so the click on the navigation bar item
                    // is sure to show it.
                    if (nav.Visible) Plot.Click(f, "hideToolStripMenuItem");
                    Plot.Click(f, "viewNavigationBar");
                    left = container.RightToolStripPanel.Left;
                    width = container.ClientSize.Width;
                });
                // The bar's left edge must lie more than 50 pixels in from the container's right
                // side.
                Assert.True(left < width - 50, $"the bar starts at {left} in a window {width} wide");
                program.Pump(1500);
                Assert.True(Ui(() => nav.Visible));
                Assert.True(Ui(() => Plot.Get<PictureBox>(f, "plot").Width) < plotWidth - 50, "the plot gives the bar its room");
                // The chart is drawn again to the plot's new size, so it lies where the mouse reads it.
                RunningProgram.WaitUntil(() => Ui(() => Plot.Get<PictureBox>(f, "plot").Image?.Size == Plot.Get<PictureBox>(f, "plot").ClientSize), 30);
                Assert.Equal("COG 060º T", Ui(() => Plot.Get<ToolStripItem>(f, "navBarCOG").Text));
                Assert.Equal("SOG 10.0 knots", Ui(() => Plot.Get<ToolStripItem>(f, "navBarSOG").Text));
                // An empty speed given on another thread is shown on the UI thread.
                var sog = Ui(() => Plot.Get<ToolStripItem>(f, "navBarSOG"));
                // The UI thread's id is read on that thread; the handler records the thread on
                // which the label turned to SOG ??.
                int uiThread = Ui(() => Thread.CurrentThread.ManagedThreadId), blankedOn = 0;
                EventHandler blanked = (s, e) => { if (sog.Text == "SOG ??") blankedOn = Thread.CurrentThread.ManagedThreadId; };
                program.Ui(() => sog.TextChanged += blanked);
                // SetSOG with an empty speed is called from a new thread; after the join the
                // change may still be queued, so the wait follows.
                var gps = new Thread(() => f.SetSOG(""));
                gps.Start();
                gps.Join();
                RunningProgram.WaitUntil(() => blankedOn != 0, 10);
                program.Ui(() => sog.TextChanged -= blanked);
                Assert.Equal(uiThread, blankedOn);

                var compute = Ui(() => Plot.Get<CheckBox>(ClassForms.formGpsFixData, "checkBoxComputeVariation"));
                bool computed = Ui(() => compute.Checked);
                // With variation computed, the degrees button switches the bar to magnetic, a
                // three-digit course followed by M.
                program.Ui(() => { compute.Checked = true; Plot.Click(f, "navBarDegrees"); });
                program.Pump(1500);
                Assert.Matches(@"^COG \d{3}º M$", Ui(() => Plot.Get<ToolStripItem>(f, "navBarCOG").Text));
                // The degrees button is clicked back and the variation box restored.
                program.Ui(() => { Plot.Click(f, "navBarDegrees"); compute.Checked = computed; });

                program.Ui(() => Plot.Click(f, "hideToolStripMenuItem"));
                Assert.False(Ui(() => nav.Visible));
                Assert.False(Ui(() => Plot.Get<ToolStripMenuItem>(f, "viewNavigationBar").Checked));
                // Hidden, the bar gives the plot its full width back.
                Assert.Equal(plotWidth, Ui(() => Plot.Get<PictureBox>(f, "plot").Width));
                RunningProgram.WaitUntil(() => Ui(() => Plot.Get<PictureBox>(f, "plot").Image?.Size == Plot.Get<PictureBox>(f, "plot").ClientSize), 30);
            }
            finally
            {
                program.Ui(() => { Plot.Click(f, "viewNavigationBar"); Plot.StopSimulating(f); });
            }
            Assert.False(Ui(() => nav.Visible));
        }

        [Fact]
        public void AfterAFixWithoutCourseTheNextCourseInTrueBearingsIsNotGreyed()
        {
            var cog = Ui(() => Plot.Get<ToolStripItem>(f, "navBarCOG"));
            // A position before any course, as at start-up before the first RMC, greys the label;
            // the RMC's position differs, or it would be dropped as unchanged.
            using (new GpsFeed(program, "GPGGA,101400.00,4929.0000,N,00214.0000,E,1,05,0.9,15.2,M,48.0,M,,"))
                RunningProgram.WaitUntil(() => !Ui(() => cog.Enabled), 30);
            // The first feed is disposed before this one starts, so the RMC arrives only after the
            // label has been greyed.
            using (new GpsFeed(program, Receiver[0]))
            {
                RunningProgram.WaitUntil(() => Ui(() => cog.Text) == "COG 045º T", 30);
                // The RMC's course enables the label again.
                Assert.True(Ui(() => cog.Enabled));
            }
        }

        [Fact]
        public void TheVmgWindowShowsTheSpeedMadeGoodAlongTheCourseToSteer()
        {
            var cts = Ui(() => Plot.Get<NumericUpDown>(ClassForms.formVMG, "numericCTS"));
            Sail(200, 200, 60, 10);
            try
            {
                program.Ui(() => Plot.Click(f, "viewVMG"));
                program.Pump(1500);
                Assert.True(Ui(() => ClassForms.formVMG.Visible));
                // No waypoint: the course to steer is north, so 10 knots at 60º make 5 good.
                Assert.Equal("VMG\r\n5.0\r\nkts", Ui(() => Plot.Get<Label>(ClassForms.formVMG, "labelVMG").Text));
                Assert.Equal(5f, Ui(() => ClassForms.formVMG.GetVMG()), 3);

                // A course to steer typed in the window: 10 knots along it are all made good.
                program.Ui(() => cts.Value = 60);
                Assert.Equal("VMG\r\n10.0\r\nkts", Ui(() => Plot.Get<Label>(ClassForms.formVMG, "labelVMG").Text));

                // A second click on the VMG item hides the window and unchecks the item.
                program.Ui(() => Plot.Click(f, "viewVMG"));
                Assert.False(Ui(() => ClassForms.formVMG.Visible));
                Assert.False(Ui(() => Plot.Get<ToolStripMenuItem>(f, "viewVMG").Checked));
            }
            finally
            {
                // The course to steer is set back to 0, so later tests steer north again.
                program.Ui(() => { Plot.StopSimulating(f); cts.Value = 0; });
            }
        }

        [Fact]
        public void WithTheNavigationBarShowingTheSimulationStartsAtTheRightClick()
        {
            var plot = Ui(() => Plot.Get<PictureBox>(f, "plot"));
            var recording = Ui(() => Plot.Get<CheckBox>(ClassForms.formVesselSettings, "checkBoxTrackEnabled"));
            bool recorded = Ui(() => recording.Checked);
            // The fix moves to and fro on its course, so a recorded track holds a point.
            using (new GpsFeed(program, Receiver.Concat(new[] { Receiver[0].Replace("4930.0000", "4930.0100") }).ToArray()))
            {
                // The bar shows and the plot is redrawn to its new size before any click, so a
                // clicked pixel maps to the place the test reads from it.
                RunningProgram.WaitUntil(() => Ui(() => Plot.Get<ToolStrip>(f, "navBar").Visible && plot.Image?.Size == plot.ClientSize), 30);
                Plot.Idle(program);
                // Recording is on only until one track point exists, then put back.
                program.Ui(() => recording.Checked = true);
                try { RunningProgram.WaitUntil(() => ClassTrack.GetTotalPointCount() > 0, 10); }
                finally { program.Ui(() => recording.Checked = recorded); }
                // Declined, the port stays open and the vessel's track is kept.
                int points = ClassTrack.GetTotalPointCount();
                // Declining the close-port question leaves the port open and the track untouched.
                RunningProgram.Answer(d => d.Text == "The GPS is connect to an open serial port" ? "No" : null);
                program.Ui(() => Plot.Simulate(f, 140, 120));
                Assert.True(Ui(() => ClassForms.formGPS.PortOpened()));
                Assert.Equal(points, ClassTrack.GetTotalPointCount());
                double lat = 0, lon = 0;
                // Answered Yes, the port is closed and the simulation starts at the clicked pixel.
                RunningProgram.Answer(d => d.Text == "The GPS is connect to an open serial port" ? "Yes" : null);
                program.Ui(() =>
                {
                    lat = f.GetLatFromY(120);
                    lon = f.GetLonFromX(140);
                    Plot.Simulate(f, 140, 120);
                });
                try
                {
                    Assert.False(Ui(() => ClassForms.formGPS.PortOpened()));
                    Assert.Equal(lat, ClassGPS.latFix, 9);
                    Assert.Equal(lon, ClassGPS.lonFix, 9);
                }
                finally
                {
                    program.Ui(() => Plot.StopSimulating(f));
                }
            }
        }

        [Fact]
        public void AVectorColourChosenAfterTheTrackColourLeavesTheTrackColourSaved()
        {
            var vessel = ClassForms.formVesselSettings;
            // The vessel form's settings object, whose two colours are kept and restored in
            // finally.
            var settings = Ui(() => Plot.Get<System.Configuration.ApplicationSettingsBase>(vessel, "formSettings"));
            var (track, vector) = Ui(() => (settings["TrackColor"], settings["VectorColor"]));
            try
            {
                program.Ui(() => Plot.Click(f, "menuDisplayVesselSettings"));
                // Blue is chosen for the track first, then orange for the vector.
                Choose(Color.Blue, "buttonTrackColor");
                Choose(Color.FromArgb(255, 128, 0), "buttonVectorColor");
                // Files > Exit saves the window's settings (its final close, which then closes it
                // for good, so here the save alone); the next start reads them.
                program.Ui(() => { Plot.Call(vessel, "SaveFormSettings"); Plot.Call(vessel, "LoadFormSettings"); });
                // The track colour chosen before the vector colour must still read blue after the
                // save and load.
                Assert.Equal(Color.Blue.ToArgb(), Ui(() => ((Color)settings["TrackColor"]).ToArgb()));
                // A user's close only hides the window; the final close closes it.
                var spare = Ui(() => new FormVesselSettings());
                program.Ui(() => { spare.Show(); spare.Close(); });
                Assert.False(Ui(() => spare.IsDisposed));
                program.Ui(() => spare.FormFinalClose());
                Assert.True(Ui(() => spare.IsDisposed));
            }
            finally
            {
                program.Ui(() =>
                {
                    // The colours are put back and saved, then loaded into the form.
                    settings["TrackColor"] = track;
                    settings["VectorColor"] = vector;
                    settings.Save();
                    Plot.Call(vessel, "LoadFormSettings");
                    vessel.Close();
                });
            }
        }

        /// <summary>
        /// Clicks the vessel settings' colour button, then in Mono's colour dialog the swatch of
        /// the colour (its click handler, as a mouse click raises it) and OK.
        /// </summary>
        private void Choose(Color color, string button)
        {
            // Answers the Color dialog: finds among its controls the one whose InternalColor
            // property, public or not, has the ARGB of the wanted colour, calls Control's
            // protected OnClick on it, and presses OK; First throws if none matches.
            RunningProgram.Answer(d =>
            {
                if (d.Text != "Color") return null;
                Control swatch = Dialogs.All(d).First(c => (c.GetType().GetProperty("InternalColor", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    ?.GetValue(c) as Color?)?.ToArgb() == color.ToArgb());
                typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(swatch, new object[] { EventArgs.Empty });
                return "OK";
            });
            program.Ui(() => Plot.Get<Button>(ClassForms.formVesselSettings, button).PerformClick());
        }

        [Fact]
        public void TheVmgFollowsASpeedThatFallsToTheCourse()
        {
            // 60 knots at 045, then at rest with course 000 (the course to steer is north).
            using (new GpsFeed(program, "GPRMC,101500.00,A,4930.5000,N,00215.5000,E,60.0,45.0,150325,2.0,W,A"))
                RunningProgram.WaitUntil(() => Ui(() => Plot.Get<ToolStripItem>(f, "navBarSOG").Text) == "SOG 60.0 knots", 30);
            // This feed reports 0 knots with course 0; once the bar shows it, the VMG label must
            // have followed down to 0.0 instead of keeping a value from the 60-knot fix.
            using (new GpsFeed(program, "GPRMC,101600.00,A,4931.0000,N,00216.0000,E,0.0,0.0,150325,2.0,W,A"))
            {
                RunningProgram.WaitUntil(() => Ui(() => Plot.Get<ToolStripItem>(f, "navBarSOG").Text) == "SOG 0.0 knots", 30);
                Assert.Equal("VMG\r\n0.0\r\nkts", Ui(() => Plot.Get<Label>(ClassForms.formVMG, "labelVMG").Text));
            }
        }
    }
}

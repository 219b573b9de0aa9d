/*
 * Checks the AIS features of one running MarinePlotter, shared by every test of the "Program"
 * collection, by setting its controls and static state on its UI thread and looking at what it
 * draws. Nmea builds the receiver's sentences that are fed through a pseudo-terminal. Targets
 * renders the AIS overlay onto a white bitmap and counts its coloured pixels. View moves the plot
 * for a test, and Reach marshals calls and reaches private members by reflection. Dialogs and Temp
 * answer file dialogs and make scratch folders and processes. The program outlives each test, so
 * every test undoes in its finally block what it changed: targets, filters, menu checks and forms.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// AIS: reception from a receiver, drawing of targets with vectors and tails, the type and
    /// target filters, the scan range, zooming to targets, vessel information and the simulator.
    /// </summary>
    [Collection("Program")]
    public class AisTests
    {
        /// <summary>
        /// The fixture xUnit hands to every test of the collection; tests of one collection run one
        /// after another, so two tests never work on the program at the same time.
        /// </summary>
        private readonly RunningProgram program;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test first waits, up to 180 seconds,
        /// until the program's start-up has finished.
        /// </summary>
        public AisTests(RunningProgram program)
        {
            this.program = program;
            Reach.WaitStarted(program);
        }

        /// <summary>
        /// Shorthands for Reach.Ui: each runs its delegate on the program's UI thread and blocks
        /// until it returns.
        /// </summary>
        private T Ui<T>(Func<T> f) => Reach.Ui(program, f);

        private void Ui(Action a) => Reach.Ui(program, a);

        [Fact]
        public void AisPortDecodesTheReceiversSentencesIntoTargets()
        {
            // When the variable is unset or names another library, the test stops here with the
            // hint as its message.
            Assert.True((Environment.GetEnvironmentVariable("LD_PRELOAD") ?? "").Contains("libptyshim.so"),
                "Mono opens the receiver's pseudo-terminal only with LD_PRELOAD=<output>/libptyshim.so (tests/run should set it)");
            string folder = Temp.Folder();
            string link = Path.Combine(folder, "ais0");
            string file = Path.Combine(folder, "ais.nmea");
            // The static message is 424 bits, padded by 2 to 71 payload characters, so it goes out
            // as two sentences of 60 and 11 characters sharing sequence id 3; the file takes both.
            string[] name = Nmea.Sentences(Nmea.Static("244123456", "TEST VESSEL", 70), 'A', 3);
            // A sentence whose checksum is wrong is dropped.
            string bad = Nmea.Sentences(Nmea.Position("244999999", 51.0, 1.0, 5, 90), 'B', 0)[0];
            // The last two characters are the hex checksum; they become 00, or 01 when they
            // already were 00, so the checksum never matches.
            bad = bad.Substring(0, bad.Length - 2) + (bad.EndsWith("00") ? "01" : "00");
            // The file holds, in order, the position, both parts of the name message and the bad
            // sentence.
            File.WriteAllLines(file, new[] { Nmea.Sentences(Nmea.Position("244123456", 51.5, 1.25, 10.3, 45.6), 'A', 0)[0], name[0], name[1], bad });
            FormAIS form = ClassForms.formAIS;
            // The feeder script gets the link path, the sentence file and "0.05"; the test relies
            // only on the link appearing.
            using (Process feeder = Temp.Start(Path.Combine(Temp.Repository, "stubs", "serial", "feed-serial.sh"), link, file, "0.05"))
            {
                // The port box is filled only once the link exists, at most 10 seconds on.
                RunningProgram.WaitUntil(() => File.Exists(link), 10);
                try
                {
                    Ui(() =>
                    {
                        Reach.Get<ComboBox>(form, "comboBoxPort").Text = link;
                        form.SerialPortEnabledCheckBox.Checked = true;
                    });
                    // On failure the assertion shows ClassAIS.currentStatus, the port's own status
                    // text.
                    Assert.True(Ui(() => form.PortOpened()), Ui(() => ClassAIS.currentStatus));
                    // Waits up to 20 seconds for the name, which comes with the static message
                    // after the position sentence in the file.
                    RunningProgram.WaitUntil(() => Ui(() => ClassAIS.Exists("244123456") && ClassAIS.GetVesselData("244123456").name == "TEST VESSEL"), 20);

                    ClassAisVesselData data = Ui(() => ClassAIS.GetVesselData("244123456"));
                    // Position is compared to 4 places, speed and course to 1; ship type 70 of the
                    // static message comes out as the cargo type text.
                    Assert.Equal(51.5, data.lat, 4);
                    Assert.Equal(1.25, data.lon, 4);
                    Assert.Equal(10.3f, data.sog, 1);
                    Assert.Equal(45.6f, data.cog, 1);
                    Assert.Equal("Cargo, all ships of this type", data.type);
                    Assert.True(Ui(() => ClassAIS.BEnabled));
                    // Only the bad sentence carried 244999999, so no such target means the
                    // checksum check dropped it.
                    Assert.False(Ui(() => ClassAIS.Exists("244999999")));

                    // Unchecking the box closes the port and turns AIS reception off again.
                    Ui(() => form.SerialPortEnabledCheckBox.Checked = false);
                    Assert.False(Ui(() => form.PortOpened()));
                    Assert.False(Ui(() => ClassAIS.BEnabled));
                }
                finally
                {
                    // Runs even after a failed assertion, so the next test finds the port closed
                    // and neither test target left.
                    Ui(() =>
                    {
                        form.SerialPortEnabledCheckBox.Checked = false;
                        Targets.Remove("244123456", "244999999");
                    });
                    feeder.Kill();
                }
            }
        }

        [Fact]
        public void WhenTheAisReceiverGoesAwayThePortFailsAndTheProgramGoesOn()
        {
            // The expected failure status below names folder/ais as the port.
            string folder = Temp.Folder();
            string link = Path.Combine(folder, "ais");
            FormAIS form = ClassForms.formAIS;
            using (Process feeder = AlarmTests.Ais(folder, "0.05", Nmea.Sentences(Nmea.Position("244123457", 51.5, 1.25, 10.3, 45.6), 'A', 0)))
            {
                try
                {
                    AlarmTests.OpenAis(program, folder);
                    // The target's arrival, within 20 seconds, shows the port is reading the
                    // feeder's sentence.
                    RunningProgram.WaitUntil(() => Ui(() => ClassAIS.Exists("244123457")), 20);
                    // Killing the feeder while the port is open takes the device away under the
                    // program.
                    feeder.Kill();
                    // The closed device ends in the port's failure path, and the program answers.
                    RunningProgram.WaitUntil(() => Ui(() => ClassAIS.currentStatus) == "Port " + link + " failed: the device has closed", 20);
                    // After the failure the port reports closed and AIS is off, and the UI thread
                    // still answers these calls.
                    Assert.False(Ui(() => form.PortOpened()));
                    Assert.False(Ui(() => ClassAIS.BEnabled));
                }
                finally
                {
                    Ui(() =>
                    {
                        form.SerialPortEnabledCheckBox.Checked = false;
                        Targets.Remove("244123457");
                    });
                }
            }
        }

        [Fact]
        public void TargetsAreDrawnWithTheirVectorTailAndHighlight()
        {
            // The View centres the plot at 50° N 0° E at scale 12 and puts it back when disposed.
            using (new View(program, 50, 0, 12))
            {
                CheckBox tails = Reach.Get<CheckBox>(ClassForms.formAisTail, "checkBoxEnabled");
                // The tail setting belongs to the shared program, so its old value is restored in
                // finally.
                bool tailsWere = Ui(() => tails.Checked);
                try
                {
                    Ui(() =>
                    {
                        tails.Checked = true;
                        // Two reports for the same MMSI, first at longitude -0.05 and then at 0,
                        // give the target a past position west of its current one for the tail to
                        // run through.
                        ClassAIS.AddVesselData("235000101", 50, -0.05, 20, 90, 0, "");
                        ClassAIS.AddVesselData("235000101", 50, 0, 20, 90, 0, "");
                    });
                    // Read on the UI thread, since the pixel position depends on the plot's
                    // current centre and scale.
                    PointF at = Ui(() => new PointF(program.Form.GetXfromLon(0), program.Form.GetYfromLat(50)));

                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.True(Targets.Shown(drawn, at), "the target is not drawn");
                        // The symbol is an outline without a fill: its inside stays white.
                        Assert.Equal(Color.White.ToArgb(), drawn.GetPixel((int)at.X + 3, (int)at.Y - 3).ToArgb());
                        // The vector leads east of the target, the tail trails west of it.
                        Assert.True(Targets.Marked(drawn, (int)at.X + 30, (int)at.X + 200, (int)at.Y) > 0, "no vector ahead of the target");
                        // Both bands start 30 pixels from the target, so the symbol itself is not
                        // counted.
                        Assert.True(Targets.Marked(drawn, (int)at.X - 200, (int)at.X - 30, (int)at.Y) > 0, "no tail behind the target");
                        // Twelve pixels above the target is where the highlight shows up below;
                        // before it is turned on that pixel must not be light blue.
                        Assert.NotEqual(Color.LightBlue.ToArgb(), drawn.GetPixel((int)at.X, (int)at.Y - 12).ToArgb());
                    }

                    // The highlight menu toggles, so this click turns it on; tails off and no
                    // vectors must then leave both bands empty.
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "menuAisHighlight");
                        tails.Checked = false;
                        Reach.Get<RadioButton>(ClassForms.formAisFilter, "vectorNone").Checked = true;
                    });
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.Equal(Color.LightBlue.ToArgb(), drawn.GetPixel((int)at.X, (int)at.Y - 12).ToArgb());
                        Assert.Equal(0, Targets.Marked(drawn, (int)at.X + 30, (int)at.X + 200, (int)at.Y));
                        Assert.Equal(0, Targets.Marked(drawn, (int)at.X - 200, (int)at.X - 30, (int)at.Y));
                    }
                }
                finally
                {
                    Ui(() =>
                    {
                        // Clicked only when still on, since a click on an off highlight would turn
                        // it on.
                        if (ClassAIS.bHighlight) Reach.Click(program.Form, "menuAisHighlight");
                        ClassForms.formAisFilter.vectorAll.Checked = true;
                        tails.Checked = tailsWere;
                        Targets.Remove("235000101");
                    });
                }
            }
        }

        [Fact]
        public void AutoScaleDrawsShipsToTheirSize()
        {
            // Scale 18 zooms in far enough that the scaled hull reaches the band checked below.
            using (new View(program, 50, 0, 18))
            {
                bool autoScale = Ui(() => program.Form.menuAisAutoScale.Checked);
                try
                {
                    Ui(() =>
                    {
                        ClassAIS.AddVesselData("235000151", 50, 0, 5, 90, 0, "");
                        // The dimensions 150 and 50 add up to the 200 m hull the check relies on;
                        // vectors are turned off so only the hull can mark that band.
                        ClassAIS.AddVesselDestination("235000151", "", 150, 50, 15, 15, 8);
                        Reach.Get<RadioButton>(ClassForms.formAisFilter, "vectorNone").Checked = true;
                        // The auto-scale menu toggles, so it is clicked only when it was off.
                        if (!autoScale) Reach.Click(program.Form, "menuAisAutoScale");
                    });
                    PointF at = Ui(() => new PointF(program.Form.GetXfromLon(0), program.Form.GetYfromLat(50)));

                    // Scaled to a 200 m hull at this zoom the outline reaches far ahead of the
                    // antenna; the plain symbol stays small. (The program's very first target draw
                    // takes the plain symbol, the overlay draws again at once.)
                    Targets.Draw(program).Dispose();
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        // The band from 40 to 80 pixels east of the antenna is reached only by the
                        // outline drawn to the ship's size.
                        Assert.True(Targets.Marked(drawn, (int)at.X + 40, (int)at.X + 80, (int)at.Y) > 0, "the ship is not drawn to its length");
                    }
                    // The second click turns auto-scale off, back to the plain symbol.
                    Ui(() => Reach.Click(program.Form, "menuAisAutoScale"));
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.Equal(0, Targets.Marked(drawn, (int)at.X + 40, (int)at.X + 80, (int)at.Y));
                    }
                }
                finally
                {
                    Ui(() =>
                    {
                        if (program.Form.menuAisAutoScale.Checked != autoScale) Reach.Click(program.Form, "menuAisAutoScale");
                        ClassForms.formAisFilter.vectorAll.Checked = true;
                        Targets.Remove("235000151");
                    });
                }
            }
        }

        [Fact]
        public void TheTypeFilterHidesUncheckedShipTypes()
        {
            using (new View(program, 50, 0, 12))
            {
                DataGridView grid = Reach.Get<DataGridView>(ClassForms.formAisFilterType, "dataGridView");
                // Finds a type row by its ColumnType text; First throws when no row has it.
                Func<string, DataGridViewRow> row = type => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnType"].Value == type);
                // Calls the form's own cell handler for column 0 of the row, as a click on the
                // row's check box cell does.
                Action<DataGridViewRow> click = r => Reach.Call(ClassForms.formAisFilterType, "DataGridView_CellContentClick", grid, new DataGridViewCellEventArgs(0, r.Index));
                try
                {
                    Ui(() =>
                    {
                        ClassAIS.AddVesselData("235000201", 50, 0, 0, 0, 0, "");
                        ClassAIS.AddVesselData("235000201", "", "TANKER ONE", "Tanker, all ships of this type");
                        ClassAIS.AddVesselData("235000202", 50, 0.01, 0, 0, 0, "");
                        ClassAIS.AddVesselData("235000202", "", "CARGO ONE", "Cargo, all ships of this type");
                        ClassAIS.AddVesselData("235000203", 50, 0.02, 0, 0, 0, "");
                        // The first click takes the check off the full tanker type's row only.
                        click(row("Tanker, all ships of this type"));
                    });
                    // The three targets sit 0.01° of longitude apart on the same latitude, so
                    // their marks do not overlap at this scale.
                    PointF tanker = Ui(() => new PointF(program.Form.GetXfromLon(0), program.Form.GetYfromLat(50)));
                    PointF cargo = Ui(() => new PointF(program.Form.GetXfromLon(0.01), program.Form.GetYfromLat(50)));
                    PointF untyped = Ui(() => new PointF(program.Form.GetXfromLon(0.02), program.Form.GetYfromLat(50)));

                    // A row is part of every longer type it begins: "Tanker" still shows "Tanker, all
                    // ships of this type".
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.True(Targets.Shown(drawn, tanker), "the target is not drawn");
                    }

                    // With both unchecked the tanker is hidden; the blank row stands for no type only.
                    Ui(() => click(row("Tanker")));
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.False(Targets.Shown(drawn, tanker), "a hidden target is drawn");
                        Assert.True(Targets.Shown(drawn, cargo), "the target is not drawn");
                        Assert.True(Targets.Shown(drawn, untyped), "the target with no type is not drawn");
                    }

                    Ui(() => click(row("")));
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.False(Targets.Shown(drawn, untyped), "a hidden target is drawn");
                        Assert.True(Targets.Shown(drawn, cargo), "the target is not drawn");
                    }
                }
                finally
                {
                    Ui(() =>
                    {
                        // Every type row is checked again, setting the cell values directly, so
                        // later tests see all types.
                        foreach (DataGridViewRow r in grid.Rows)
                        {
                            r.Cells[0].Value = true;
                        }
                        Targets.Remove("235000201", "235000202", "235000203");
                    });
                }
            }
        }

        [Fact]
        public void TheTargetFilterHidesUncheckedTargetsAndSelectsVectors()
        {
            using (new View(program, 50, 0, 12))
            {
                DataGridView grid = Reach.Get<DataGridView>(ClassForms.formAisFilter, "dataGridView");
                // Finds a target's row by its MMSI; First throws when the target has no row.
                Func<string, DataGridViewRow> row = mmsi => grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnMMSI"].Value == mmsi);
                try
                {
                    Ui(() =>
                    {
                        ClassAIS.AddVesselData("235000301", 50, 0, 20, 90, 0, "");
                        ClassAIS.AddVesselData("235000302", 50.01, 0, 20, 90, 0, "");
                        // With vectorSelected only rows whose ColumnV is checked get a vector, and
                        // unchecking ColumnX hides 235000302.
                        ClassForms.formAisFilter.vectorSelected.Checked = true;
                        row("235000301").Cells["ColumnV"].Value = true;
                        row("235000302").Cells["ColumnX"].Value = false;
                    });
                    PointF shown = Ui(() => new PointF(program.Form.GetXfromLon(0), program.Form.GetYfromLat(50)));
                    // The hidden target lies 0.01° north of the shown one.
                    PointF hidden = Ui(() => new PointF(program.Form.GetXfromLon(0), program.Form.GetYfromLat(50.01)));

                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.True(Targets.Shown(drawn, shown), "the target is not drawn");
                        Assert.True(Targets.Marked(drawn, (int)shown.X + 30, (int)shown.X + 200, (int)shown.Y) > 0, "the selected target has no vector");
                        Assert.False(Targets.Shown(drawn, hidden), "a hidden target is drawn");
                    }

                    // Unchecking ColumnV takes the vector away, so the band ahead of the target is
                    // empty again.
                    Ui(() => row("235000301").Cells["ColumnV"].Value = false);
                    using (Bitmap drawn = Targets.Draw(program))
                    {
                        Assert.Equal(0, Targets.Marked(drawn, (int)shown.X + 30, (int)shown.X + 200, (int)shown.Y));
                    }
                }
                finally
                {
                    Ui(() =>
                    {
                        row("235000301").Cells["ColumnV"].Value = false;
                        row("235000302").Cells["ColumnX"].Value = true;
                        ClassForms.formAisFilter.vectorAll.Checked = true;
                        Targets.Remove("235000301", "235000302");
                    });
                }
            }
        }

        [Fact]
        public void TheScanRangeMenuSetsTheCpaZoneAndItsRing()
        {
            FormAlarmCPA cpa = ClassForms.formAlarmCPA;
            // The zone and ring setting are kept to be restored in finally.
            FormAlarmCPA.ScanZone before = Ui(() => cpa.GetScanZone());
            bool ringBefore = Ui(() => cpa.checkBoxDraw.Checked);
            ToolStripComboBox range = Reach.Get<ToolStripComboBox>(program.Form, "comboBoxAisScanRange");
            try
            {
                Ui(() =>
                {
                    // The choice in the combo box is applied through the menu item's click.
                    range.SelectedItem = "Harbour";
                    Reach.Click(program.Form, "menuAisSetScanRange");
                });
                Assert.Equal(FormAlarmCPA.ScanZone.Harbour, Ui(() => cpa.GetScanZone()));
                // The harbour radius is kept so the ocean one can be checked to be larger.
                decimal harbour = Ui(() => cpa.scanRadius.Value);

                Ui(() =>
                {
                    range.SelectedItem = "Ocean";
                    Reach.Click(program.Form, "menuAisSetScanRange");
                });
                Assert.Equal(FormAlarmCPA.ScanZone.Ocean, Ui(() => cpa.GetScanZone()));
                Assert.True(Ui(() => cpa.scanRadius.Value) > harbour);

                // The ring menu item flips the CPA form's draw check box.
                Ui(() => Reach.Click(program.Form, "menuAisDrawRangeRing"));
                Assert.Equal(!ringBefore, Ui(() => cpa.checkBoxDraw.Checked));
            }
            finally
            {
                Ui(() =>
                {
                    cpa.checkBoxDraw.Checked = ringBefore;
                    // Maps the saved zone back to its combo text; a zone missing from the table
                    // passes an empty string.
                    cpa.SetScanRange(new Dictionary<FormAlarmCPA.ScanZone, string>
                    {
                        { FormAlarmCPA.ScanZone.ScanMeters, "Scan by meters" }, { FormAlarmCPA.ScanZone.Automatic, "Automatic by scale" },
                        { FormAlarmCPA.ScanZone.Ocean, "Ocean" }, { FormAlarmCPA.ScanZone.Coastal, "Coastal" },
                        { FormAlarmCPA.ScanZone.Approach, "Approach" }, { FormAlarmCPA.ScanZone.Harbour, "Harbour" },
                        { FormAlarmCPA.ScanZone.Local, "Local" },
                    }.TryGetValue(before, out string text) ? text : "");
                });
            }
        }

        [Fact]
        public void ZoomToAllTargetsFitsThemInTheView()
        {
            // Starts zoomed out at scale 3 around 0°, 0°, so fitting the two targets has to zoom
            // in.
            using (new View(program, 0, 0, 3))
            {
                try
                {
                    Ui(() =>
                    {
                        ClassAIS.AddVesselData("235000401", 50.10, -1.20, 0, 0, 0, "");
                        ClassAIS.AddVesselData("235000402", 50.30, -0.90, 0, 0, 0, "");
                        Reach.Click(program.Form, "menuDisplayAisObjectsAll");
                    });
                    // Waits up to 10 seconds for the scale to pass 8.
                    RunningProgram.WaitUntil(() => Ui(() => program.Form.MP.GetScale()) > 8, 10);

                    // Both targets, 0.2° of latitude and 0.3° of longitude apart, must then lie
                    // inside the plot.
                    foreach (var p in new[] { new { lat = 50.10, lon = -1.20 }, new { lat = 50.30, lon = -0.90 } })
                    {
                        PointF at = Ui(() => new PointF(program.Form.GetXfromLon(p.lon), program.Form.GetYfromLat(p.lat)));
                        Assert.InRange(at.X, 0, Ui(() => program.Form.plot.Width));
                        Assert.InRange(at.Y, 0, Ui(() => program.Form.plot.Height));
                    }

                    // Zooming to the closest target measures from the own vessel, so it needs the GPS.
                    string message = null;
                    // Every message box is answered OK, its caption and text kept in message for
                    // the check.
                    RunningProgram.Answer(f => { message = Targets.Text(f); return "OK"; });
                    bool gps = Ui(() => ClassGPS.BEnabled);
                    // With the GPS on no message is expected, so only the GPS-off case is checked.
                    if (!gps)
                    {
                        Ui(() => Reach.Click(program.Form, "menuDisplayAisObjectClosest"));
                        Assert.Contains("The GPS is not enabled.", message);
                    }
                    // Clears the answers so later dialogs are not answered by this test.
                    RunningProgram.ClearAnswers();
                }
                finally
                {
                    Ui(() => Targets.Remove("235000401", "235000402"));
                }
            }
        }

        [Fact]
        public void HoveringOverATargetShowsItsInformation()
        {
            using (new View(program, 50, 0, 12))
            {
                try
                {
                    Ui(() =>
                    {
                        ClassAIS.AddVesselData("235000501", 50, 0, 7, 180, 0, "Under way using engine");
                        ClassAIS.AddVesselData("235000501", "G1ABC", "HOVER TEST", "Passenger, all ships of this type");
                    });
                    Point at = Ui(() => new Point((int)program.Form.GetXfromLon(0), (int)program.Form.GetYfromLat(50)));
                    Label label = Reach.Get<Label>(program.Form, "labelData");

                    // A mouse move 2 pixels right of and 1 below the target, passed straight to
                    // the form's handler.
                    Ui(() => Reach.Call(program.Form, "Plot_MouseMove", program.Form.plot, new MouseEventArgs(MouseButtons.None, 0, at.X + 2, at.Y + 1, 0)));
                    string text = Ui(() => label.Text);
                    Assert.Contains("235000501", text);
                    Assert.Contains("HOVER TEST", text);
                    // The label also names a country for this MMSI.
                    Assert.Contains("United Kingdom", text);

                    // Away from the target there is nothing to tell about it.
                    Ui(() => Reach.Call(program.Form, "Plot_MouseMove", program.Form.plot, new MouseEventArgs(MouseButtons.None, 0, at.X + 60, at.Y + 60, 0)));
                    Assert.DoesNotContain("HOVER TEST", Ui(() => label.Text));
                }
                finally
                {
                    Ui(() => Targets.Remove("235000501"));
                }
            }
        }

        [Fact]
        public void TheSimulatorOpensRunsSavesAndClosesAScenario()
        {
            string file = Path.Combine(Temp.Folder(), "scenario.csv");
            // The one row starts the target at 50° N 0° E with speed 60 and course 90, one route
            // point at 50° N 0.5° E, and Simulate, Route and Tail set.
            File.WriteAllLines(file, new[]
            {
                "MMSI,Name,Type,Latitude,Longitude,SOG,COG,Bow,Stern,Port,Starboard,Draft,Simulate,Route,Tail,RoutePoints",
                "235000601,\"SIM ONE\",\"Cargo, all ships of this type\",50.000000,0.000000,60.0,90.0,10,20,3,3,2.5,True,True,True,50.000000 0.500000",
            });
            FormAisSimulator form = ClassForms.formAisSimulator;
            DataGridView table = Reach.Get<DataGridView>(form, "dataGridView");
            CheckBox tails = Reach.Get<CheckBox>(ClassForms.formAisTail, "checkBoxEnabled");
            bool tailsWere = Ui(() => tails.Checked);
            using (new View(program, 50, 0, 10))
            {
                try
                {
                    Ui(() => Reach.Click(program.Form, "menuAisSimulator"));
                    // The file dialog is answered by typing the scenario's path and pressing Open.
                    RunningProgram.Answer(f => Dialogs.ChooseFile(f, file, "Open"));
                    Ui(() => Reach.Click(form, "fileOpen"));
                    RunningProgram.ClearAnswers();

                    // Opening fills the table and adds the target to ClassAIS with the file's
                    // name.
                    Assert.Equal(new[] { "235000601" }, Ui(() => table.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["ColumnMMSI"].Value).ToArray()));
                    Assert.Equal("SIM ONE", Ui(() => ClassAIS.GetVesselData("235000601").name));

                    // Tails are turned on, the simulation started and the tail's length read in
                    // one UI call, so the baseline is taken as the target starts moving.
                    int tail = Ui(() =>
                    {
                        tails.Checked = true;
                        Reach.Click(form, "bnStartStop");
                        return ClassAIS.GetVesselData("235000601").Tail.Length;
                    });
                    Assert.True(Ui(() => ClassAIS.bSimulating && ClassAIS.BEnabled));
                    // Waits up to 20 seconds for the target to move east of longitude 0.001.
                    RunningProgram.WaitUntil(() => Ui(() => ClassAIS.GetVesselData("235000601").lon) > 0.001, 20);
                    // The moving target's tail grows, as a received one's does.
                    Assert.True(Ui(() => ClassAIS.GetVesselData("235000601").Tail.Length) > tail, "the simulated target's tail does not grow");
                    Ui(() => Reach.Click(form, "bnStartStop"));
                    Assert.False(Ui(() => ClassAIS.bSimulating));
                    double stopped = Ui(() => ClassAIS.GetVesselData("235000601").lon);
                    // Sailing east keeps the latitude at 50 to 3 places.
                    Assert.Equal(50, Ui(() => ClassAIS.GetVesselData("235000601").lat), 3);

                    // Saving keeps the start of the route, not where the target has got to.
                    Ui(() => ClassAisSimulator.Modified = true);
                    // Modified is forced so that Save writes the file.
                    Ui(() => Reach.Click(form, "fileSave"));
                    string saved = File.ReadAllLines(file)[1];
                    Assert.StartsWith("235000601,\"SIM ONE\",\"Cargo, all ships of this type\",50.000000,0.000000,60.0,", saved);
                    Assert.EndsWith(",True,True,True,50.000000 0.500000", saved);

                    // Closing the scenario removes its target from ClassAIS and its rows from the
                    // table.
                    Ui(() => Reach.Click(form, "fileClose"));
                    Assert.False(Ui(() => ClassAIS.Exists("235000601")));
                    Assert.Equal(0, Ui(() => table.Rows.Count));
                    Assert.True(stopped > 0.001);
                }
                finally
                {
                    Ui(() =>
                    {
                        // Each step checks the state first, so a test that failed midway is undone
                        // without clicking anything twice.
                        if (ClassAisSimulator.Started) Reach.Click(form, "bnStartStop");
                        ClassAisSimulator.Modified = false;
                        if (ClassAisSimulator.IsOpen) Reach.Click(form, "fileClose");
                        form.Hide();
                        tails.Checked = tailsWere;
                    });
                }
            }
        }

        [Fact]
        public void TheSimulatorEditorAddsATargetToANewScenario()
        {
            FormAisSimulator form = ClassForms.formAisSimulator;
            DataGridView table = Reach.Get<DataGridView>(form, "dataGridView");
            using (new View(program, 50, 0, 10))
            {
                try
                {
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "menuAisSimulator");
                        Reach.Click(form, "fileNew");
                    });
                    // The editor is fetched before it is shown, so the test can watch its
                    // visibility.
                    FormAisSimulatorEditor editor = Ui(() => form.GetEditor());
                    // The editor is shown without blocking the caller, which waits for it.
                    program.Form.BeginInvoke((Action)(() => Reach.Click(form, "bnAdd")));
                    // The test thread polls for the editor to appear, then fills it on the UI
                    // thread.
                    RunningProgram.WaitUntil(() => Ui(() => editor.Visible), 10);
                    Ui(() =>
                    {
                        Reach.Get<TextBox>(editor, "textBoxMMSI").Text = "235000701";
                        Reach.Get<TextBox>(editor, "textBoxName").Text = "EDITED";
                        Reach.Get<NumericUpDown>(editor, "numericSOG").Value = 8;
                        Reach.Get<NumericUpDown>(editor, "numericCOG").Value = 270;
                        Reach.Get<Button>(editor, "buttonOK").PerformClick();
                    });
                    // OK closes the editor; the wait ends when it is gone and the simulator form
                    // is showing.
                    RunningProgram.WaitUntil(() => Ui(() => form.Visible && !editor.Visible), 10);

                    Assert.Equal(new[] { "235000701" }, Ui(() => table.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["ColumnMMSI"].Value).ToArray()));
                    ClassAisVesselData data = Ui(() => ClassAIS.GetVesselData("235000701"));
                    Assert.Equal("EDITED", data.name);
                    Assert.Equal(8f, data.sog, 1);
                    Assert.Equal(270f, data.cog, 1);
                    // The new target is also an item of the open scenario, not only a ClassAIS
                    // target.
                    Assert.True(Ui(() => ClassAisSimulator.Items.ContainsKey("235000701")));
                }
                finally
                {
                    Ui(() =>
                    {
                        ClassAisSimulator.Modified = false;
                        Reach.Click(form, "fileClose");
                        form.Hide();
                        Targets.Remove("235000701");
                    });
                }
            }
        }
    }

    /// <summary>
    /// AIS sentences made by the tests: 6-bit payloads of the message types the receiver sends,
    /// cut into !AIVDM sentences with their checksum.
    /// </summary>
    internal static class Nmea
    {
        /// <summary>
        /// Message type 1; the position is in 1/600000 of a degree, so latitude 51.5 becomes
        /// 30,900,000. Its 168 bits make 28 payload characters with no fill.
        /// </summary>
        public static Message Position(string mmsi, double lat, double lon, double sog, double cog)
        {
            var bits = new Bits();
            // Speed and course go in tenths: 10.3 becomes 103 and 45.6 becomes 456.
            bits.Add(1, 6).Add(0, 2).Add(long.Parse(mmsi), 30).Add(0, 4).Add(-128, 8).Add((long)Math.Round(sog * 10), 10).Add(0, 1)
                .Add((long)Math.Round(lon * 600000), 28).Add((long)Math.Round(lat * 600000), 27).Add((long)Math.Round(cog * 10), 12)
                .Add(511, 9).Add(60, 6).Add(0, 2).Add(0, 3).Add(0, 1).Add(0, 19);
            return bits.Message();
        }

        /// <summary>
        /// Message type 5, with the call sign CALL, the name padded to 20 characters, the ship type
        /// and the destination SOUTHAMPTON; 424 bits in all.
        /// </summary>
        public static Message Static(string mmsi, string name, int shipType)
        {
            var bits = new Bits();
            // Each Text field takes 6 bits a character: 7 characters for the call sign, 20 each
            // for name and destination.
            bits.Add(5, 6).Add(0, 2).Add(long.Parse(mmsi), 30).Add(0, 2).Add(0, 30).Text("CALL", 7).Text(name, 20).Add(shipType, 8)
                .Add(100, 9).Add(20, 9).Add(5, 6).Add(5, 6).Add(1, 4).Add(0, 20).Add(52, 8).Text("SOUTHAMPTON", 20).Add(0, 2);
            return bits.Message();
        }

        /// <summary>
        /// The payload in sentences of at most 60 characters; a multi-part message gets the
        /// sequence id given.
        /// </summary>
        public static string[] Sentences(Message message, char channel, int sequence)
        {
            // The fill goes on the last sentence only, and the sequence id is left blank when
            // there is a single part.
            string payload = message.Payload;
            int fill = message.Fill;
            var parts = new List<string>();
            for (int i = 0; i < payload.Length; i += 60)
            {
                parts.Add(payload.Substring(i, Math.Min(60, payload.Length - i)));
            }
            var sentences = new List<string>();
            for (int i = 0; i < parts.Count; i++)
            {
                string body = string.Format("AIVDM,{0},{1},{2},{3},{4},{5}", parts.Count, i + 1, parts.Count > 1 ? sequence.ToString() : "", channel, parts[i], i == parts.Count - 1 ? fill : 0);
                int sum = 0;
                // The checksum XORs every character between ! and *, then is written as two
                // uppercase hex digits.
                foreach (char c in body) sum ^= c;
                sentences.Add(string.Format("!{0}*{1:X2}", body, sum));
            }
            return sentences.ToArray();
        }

        /// <summary>
        /// Keeps the bits as '0' and '1' characters, most significant bit first.
        /// </summary>
        private class Bits
        {
            private readonly StringBuilder bits = new StringBuilder();

            public Bits Add(long value, int length)
            {
                // Takes the low length bits of the two's complement value, so -128 in 8 bits is
                // 10000000.
                for (int i = length - 1; i >= 0; i--) bits.Append(((value >> i) & 1) == 1 ? '1' : '0');
                return this;
            }

            public Bits Text(string text, int characters)
            {
                // Pads with '@', which codes as 0, then cuts to exactly the count; 'A' (65) codes
                // as 1 and a space (32) stays 32.
                text = text.PadRight(characters, '@');
                foreach (char c in text.Substring(0, characters)) Add(c >= 64 ? c - 64 : c, 6);
                return this;
            }

            public Message Message()
            {
                // Zero bits up to the next multiple of 6: 424 bits get 2, 168 bits get none.
                int fill = (6 - bits.Length % 6) % 6;
                string all = bits.ToString() + new string('0', fill);
                var payload = new StringBuilder();
                for (int i = 0; i < all.Length; i += 6)
                {
                    int v = Convert.ToInt32(all.Substring(i, 6), 2);
                    // Six-bit values 0 to 39 become '0' to 'W' and 40 to 63 become '`' to 'w'.
                    payload.Append((char)(v < 40 ? v + 48 : v + 56));
                }
                return new Message { Payload = payload.ToString(), Fill = fill };
            }
        }

        public struct Message
        {
            public string Payload;
            public int Fill;
        }
    }

    /// <summary>
    /// Draws the AIS targets as the plot's overlay does and looks at what was drawn.
    /// </summary>
    internal static class Targets
    {
        public static Bitmap Draw(RunningProgram program)
        {
            return Reach.Ui(program, () =>
            {
                // A bitmap the size of the plot, cleared white so Marked counts anything drawn.
                var bitmap = new Bitmap(program.Form.plot.Width, program.Form.plot.Height);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    // Draws with the program's own overlay routine and its current centre and
                    // scale.
                    ClassAIS.DrawVessels(g, bitmap.Width, bitmap.Height);
                }
                return bitmap;
            });
        }

        /// <summary>
        /// Whether the orange mark every drawn target has at its position is there.
        /// </summary>
        public static bool Shown(Bitmap bitmap, PointF at)
        {
            // Looks at the 3 × 3 pixels around the point, since the position was cut to whole
            // pixels; the colour must be exactly orange.
            for (int x = (int)at.X - 1; x <= (int)at.X + 1; x++)
            {
                for (int y = (int)at.Y - 1; y <= (int)at.Y + 1; y++)
                {
                    if (bitmap.GetPixel(x, y).ToArgb() == Color.Orange.ToArgb()) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Pixels not white in the band of x from x0 to x1 within 3 pixels of row y.
        /// </summary>
        public static int Marked(Bitmap bitmap, int x0, int x1, int y)
        {
            int count = 0;
            // The band is clipped to the bitmap; each column adds up to 7 pixels, so X+30 to X+200
            // counts at most 171 × 7 = 1197.
            for (int x = Math.Max(0, x0); x <= Math.Min(bitmap.Width - 1, x1); x++)
            {
                for (int dy = -3; dy <= 3; dy++)
                {
                    if (y + dy >= 0 && y + dy < bitmap.Height && bitmap.GetPixel(x, y + dy).ToArgb() != Color.White.ToArgb()) count++;
                }
            }
            return count;
        }

        public static void Remove(params string[] mmsis)
        {
            foreach (string mmsi in mmsis)
            {
                // Removed from ClassAIS and from the filter form's grid, so no row of an earlier
                // test is left behind.
                ClassAIS.Remove(mmsi);
                ClassForms.formAisFilter.RemoveVessel(mmsi);
            }
        }

        /// <summary>
        /// The caption and message of a message box (Mono's message box draws its text itself).
        /// </summary>
        public static string Text(Form f)
        {
            // When the form has no such field, only its caption is returned.
            FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            return f.Text + "\n" + (text == null ? "" : (string)text.GetValue(f));
        }
    }

    /// <summary>
    /// Puts the plot at a centre and scale for a test and back where it was afterwards.
    /// </summary>
    internal sealed class View : IDisposable
    {
        private readonly RunningProgram program;
        /// <summary>
        /// The centre and scale the plot had before the test, restored on Dispose.
        /// </summary>
        private double lat, lon;
        private float scale;

        public View(RunningProgram program, double lat, double lon, float scale)
        {
            this.program = program;
            Reach.Ui(program, () =>
            {
                this.lat = program.Form.MP.GetCenterLat();
                this.lon = program.Form.MP.GetCenterLon();
                this.scale = program.Form.MP.GetScale();
                // The scale is set before the centre.
                program.Form.SetPlotScale(scale, false);
                program.Form.SetCenter(lat, lon, true);
            });
        }

        public void Dispose()
        {
            Reach.Ui(program, () =>
            {
                program.Form.SetPlotScale(scale, false);
                program.Form.SetCenter(lat, lon, true);
                // Restoring ends with a redraw so the plot shows the old view again.
                program.Form.ShouldRedraw();
            });
        }
    }

    /// <summary>
    /// The program's own controls and handlers, reached as its menus and forms reach them.
    /// </summary>
    internal static class Reach
    {
        /// <summary>
        /// Public and private instance members, so private fields and handlers are reached; static
        /// members are not.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Runs the call on the program's UI thread. Under Mono the main form itself answers
        /// InvokeRequired with false on every thread (RunningProgram.Ui then runs the call on the
        /// caller's thread), so the call goes through its menu strip, whose window the UI thread
        /// made.
        /// </summary>
        public static T Ui<T>(RunningProgram program, Func<T> f)
        {
            // Control.Invoke runs the delegate on the thread that made the menu strip's window,
            // waits, and returns its result as object, cast back to T.
            return (T)program.Form.MainMenuStrip.Invoke(f);
        }

        public static void Ui(RunningProgram program, Action a)
        {
            program.Form.MainMenuStrip.Invoke(a);
        }

        /// <summary>
        /// Form_Load shows the main form before it has finished (the fixture's start-up wait ends
        /// there); the program has started once Form_Load clears bProgramStarting, which the
        /// paint timer and the redraws wait for.
        /// </summary>
        public static void WaitStarted(RunningProgram program)
        {
            // Polls up to 180 seconds, reading the private flag on the UI thread each time.
            RunningProgram.WaitUntil(() => !Ui(program, () => Get<bool>(program.Form, "bProgramStarting")), 180);
        }

        /// <summary>
        /// Waits until the plot has no redraw queued, running or due after a resize (the window
        /// settles in the first seconds), as a user does before the next command: a redraw ends
        /// the tile cache manager's one-pass modes.
        /// </summary>
        public static void WaitIdle(RunningProgram program)
        {
            // The three checks are read together in one UI call each poll, for up to 60 seconds.
            RunningProgram.WaitUntil(() => Ui(program, () => Get<System.Collections.IList>(program.Form, "paintQueue").Count == 0 && !Get<bool>(program.Form, "bRedrawing") &&
                !Get<Timer>(program.Form, "timerResizeRedraw").Enabled), 60);
        }

        public static T Get<T>(object owner, string field)
        {
            // Looks the field up on the owner's runtime type; a private field of a base class is
            // not found, and a missing name throws NullReferenceException.
            return (T)owner.GetType().GetField(field, Any).GetValue(owner);
        }

        public static void Click(object owner, string item)
        {
            // PerformClick runs the item's Click handlers.
            Get<ToolStripItem>(owner, item).PerformClick();
        }

        public static object Call(object owner, string method, params object[] args)
        {
            try
            {
                // Invoke wraps what the method throws in TargetInvocationException; the inner
                // exception is thrown instead, so the test sees the handler's own exception.
                return owner.GetType().GetMethod(method, Any).Invoke(owner, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }
    }

    /// <summary>
    /// Answers the program's file dialogs as a user does: types the file name and presses the
    /// dialog's button.
    /// </summary>
    internal static class Dialogs
    {
        public static string ChooseFile(Form dialog, string file, string button)
        {
            // The first editable combo box found depth-first is taken as the file name box.
            ComboBox name = All(dialog).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null)
            {
                // A dialog without one gets no answer.
                return null;
            }
            name.Text = file;
            return button;
        }

        public static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                // Depth-first: each control is given before its children.
                foreach (Control inner in All(child)) yield return inner;
            }
        }
    }

    /// <summary>
    /// Scratch folders and outside processes of the tests.
    /// </summary>
    internal static class Temp
    {
        /// <summary>
        /// The repository: the test assembly runs from tests/MarinePlotter.Tests/bin/Debug/net48.
        /// </summary>
        public static string Repository => Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        public static string Folder()
        {
            // A new GUID in "N" form, 32 hex digits, gives each call its own folder under the
            // run's scratch folder.
            string folder = Path.Combine(RunningProgram.Scratch, "temp", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static Process Start(string program, params string[] args)
        {
            // Each argument is put in double quotes and the arguments joined by spaces.
            var info = new ProcessStartInfo(program, string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                // Starts the program itself, without the shell.
                UseShellExecute = false,
            };
            return Process.Start(info);
        }
    }
}

/*
 * Drives the running plotter program through its main form the way a user does, to check that
 * charts of each kind open, draw, close and report their details. Menu items are clicked after
 * their parent drop-downs are opened, and the modal dialogs and message boxes they raise are
 * answered by handlers queued beforehand through RunningProgram.Answer. Results are read from the
 * static chart lists and from pixels of the plot image, and private controls are reached by
 * reflection through FormField, Field and Item. Each test writes its charts into a folder named
 * from a fresh GUID, so Id and the path filters can pick its own rows out of shared lists such as
 * the recent charts grid. Dispose waits for pending opens, closes every chart and removes this
 * folder's recent entries; tests that change registry folders, menu toggles or display settings
 * restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Jobs of area B: opening and showing charts of each kind, through the main form's menus.
    /// Every test writes its charts (TestCharts) into a folder of its own and closes all charts
    /// when it ends.
    /// </summary>
    [Collection("Program")]
    public class ChartDisplayTests : IDisposable
    {
        /// <summary>
        /// The program shared by the "Program" collection; the tests send their form and control
        /// work through its Ui and Pump calls.
        /// </summary>
        private readonly RunningProgram program;
        /// <summary>
        /// This test's own chart folder. Its last path part, eight hex digits, is what Id,
        /// McgFolder and the recent-row filters match on.
        /// </summary>
        private readonly string folder;
        /// <summary>
        /// Set only by McgFolder; while it is null, Dispose leaves the MCG root alone.
        /// </summary>
        private string priorMcgRoot;

        public ChartDisplayTests(RunningProgram program)
        {
            this.program = program;
            // The "N" format gives 32 hex digits with no dashes, and only the first eight are kept
            // (for example "3f2a9c01"). That is still unique enough that parallel or repeated runs
            // do not share a folder.
            folder = Path.Combine(RunningProgram.ChartsFolder, "ChartDisplayTests", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
        }

        /// <summary>
        /// Cleanup runs in a set order: answers, then the open thread, then closing, then the
        /// recent list, then the registry.
        /// </summary>
        public void Dispose()
        {
            // An answer a test queued but never used could otherwise answer a dialog raised by
            // this cleanup or by the next test.
            RunningProgram.ClearAnswers();
            // Closing while the loading thread is still busy could leave a chart that finishes
            // loading after the close-all and leaks into the next test.
            WaitForOpen();
            program.Ui(() =>
            {
                // Done through program.Ui, together with the grid edits below, so the recent rows
                // the close adds already exist when the filter looks for them.
                program.Form.FileCloseAll();
                // The charts closed are listed as recent ones; this test's entries are taken out.
                foreach (DataGridViewRow r in RecentRows().Where(r => ((string)r.Cells["ColumnPath"].Value).Contains(Path.GetFileName(folder))).ToList())
                    ((DataGridView)FormField(ClassForms.formRecentCharts, "dataGridView")).Rows.Remove(r);
                // The recent charts window is hidden so it does not stay open over the next test.
                ClassForms.formRecentCharts.Hide();
            });
            // Only tests that called McgFolder changed the MCG root, so only they restore it here.
            if (priorMcgRoot != null) ClassRegistry.SetMcgRootFolder(priorMcgRoot);
        }

        /// <summary>
        /// The cell at 20 N 20 E spans 0.1 degrees, so its north edge is 20.1. The update file
        /// written beside it must raise the update number to 1, add a LIGHTS point and change the
        /// text of record 5.
        /// </summary>
        [Fact]
        public void EncOpenLoadsTheCellAndAppliesItsUpdate()
        {
            // The view is zoomed in on a chart elsewhere, so it has to move to the cell.
            OpenThroughDialog("menuRncOpen", TestCharts.WriteKap(folder, "elsewhere", 10.0, 10.0));
            // The raster chart only moved the view; closing it leaves the plot to the cell alone.
            Click("fileCloseAllCharts");
            string cell = TestCharts.WriteEnc(folder, "TEST0001", 20.0, 20.0);
            TestCharts.WriteEncUpdate(folder, "TEST0001", 20.0, 20.0);

            OpenThroughDialog("menuEncFileOpen", cell);

            // Drawn where it lies: its land and its water differ.
            RunningProgram.WaitUntil(() => PlotPixel(20.065, 20.025) != PlotPixel(20.02, 20.08), 60);
            ClassEncData chart = ClassENC.EncList.Single();
            Assert.Equal(cell, chart.pathname);
            Assert.Equal("1", chart.s57Data.DSID.updn);
            Assert.Contains(chart.Points.List, p => p.item.acronym == "LIGHTS");
            // FindFRID looks the feature record up by its id, which the update file changed.
            ClassFRID buoy = chart.s57Data.FindFRID(5);
            Assert.Equal("Updated Buoy", buoy.ATTFlist.Single(a => a.attl == 116).atvl);
            Assert.Equal(new[] { "DEPARE", "LNDARE" }, chart.Areas.List.Select(a => a.item.acronym).OrderBy(a => a));
            // A zero size would mean an area was read but has no extent to draw.
            Assert.All(chart.Areas.List, a => Assert.True(a.size != 0));
            // A restriction list picks its area symbol: entry prohibited with no wake.
            var restricted = new ClassFeatureData { frid = new ClassFRID() };
            restricted.frid.ATTFlist.Add(new ClassATTF { attl = 131, atvl = "7,13" });
            // RESTRN01 runs inside program.Ui, like the other calls into the program's drawing
            // code.
            Assert.Equal("ENTRES61", program.Ui(() => restricted.RESTRN01().acronym));
            // Three soundings are expected as separate SOUNDG points in the cell.
            Assert.Equal(3, chart.Points.List.Count(p => p.item.acronym == "SOUNDG"));
            Assert.Equal(20.1, chart.GetChartRectangle().North, 6);
            // Its points are all valid, so none of them is logged as invalid.
            Assert.DoesNotContain("Error2247", TestMcgCharts.ErrorLog());
        }

        /// <summary>
        /// The automatic update option is a toggle behind a confirm question. Answering No turns it
        /// off for this test, and the finally block answers Yes and clicks again to turn it back
        /// on.
        /// </summary>
        [Fact]
        public void EncUpdatesAreLeftOutWhenTheUserSaysNo()
        {
            string cell = TestCharts.WriteEnc(folder);
            TestCharts.WriteEncUpdate(folder);
            try
            {
                // The answer is queued before the click because the message box is modal, so Click
                // does not return until the box is answered.
                Answer("Automatically load and apply chart updates", "No");
                Click("menuEncUpdateAutomatic");
                OpenThroughDialog("menuEncFileOpen", cell);

                ClassEncData chart = ClassENC.EncList.Single();
                // With updates off the cell keeps update number 0 and lacks the LIGHTS point the
                // update adds.
                Assert.Equal("0", chart.s57Data.DSID.updn);
                Assert.DoesNotContain(chart.Points.List, p => p.item.acronym == "LIGHTS");
            }
            finally
            {
                Answer("Automatically load and apply chart updates", "Yes");
                Click("menuEncUpdateAutomatic");
            }
            // Checked after the finally block, to prove the toggle was restored for the other
            // tests.
            Assert.True((bool)Field("bApplyUpdates"));
        }

        /// <summary>
        /// The test KAP is a 64 x 65 raster. Its day palette colours pixels as sea (200, 230, 255),
        /// land (250, 230, 180) or black, and its chart placed at 10 N 10 E spans 0.1 degrees.
        /// </summary>
        [Fact]
        public void RncOpenReadsTheKapRasterWithItsDayPalette()
        {
            string kap = TestCharts.WriteKap(folder, "Test01", 10.0, 10.0);

            OpenThroughDialog("menuRncOpen", kap);

            ClassRncData chart = ClassRNC.RncList.Single();
            Assert.Equal("TEST RASTER CHART", chart.title);
            // The scale is compared as an unsigned value, hence the u suffix.
            Assert.Equal(22000u, chart.scale);
            Assert.Equal(new System.Drawing.Size(64, 65), chart.bitmap.Size);
            Assert.Equal(System.Drawing.Color.FromArgb(200, 230, 255), chart.bitmap.GetPixel(0, 0));
            Assert.Equal(System.Drawing.Color.FromArgb(200, 230, 255), chart.bitmap.GetPixel(10, 5));
            Assert.Equal(System.Drawing.Color.FromArgb(250, 230, 180), chart.bitmap.GetPixel(63, 64));
            Assert.Equal(System.Drawing.Color.FromArgb(250, 230, 180), chart.bitmap.GetPixel(40, 5));
            Assert.Equal(System.Drawing.Color.FromArgb(0, 0, 0), chart.bitmap.GetPixel(40, 32));
            Assert.Equal(10.0, chart.boundary.South, 6);
            Assert.Equal(10.1, chart.boundary.East, 6);
            // 10.09 N 10.01 E lies inside the chart on a sea pixel, so once drawn the plot shows
            // the palette's sea colour there.
            RunningProgram.WaitUntil(() => PlotPixel(10.09, 10.01) == System.Drawing.Color.FromArgb(200, 230, 255), 60);
        }

        /// <summary>
        /// The header path is what the dialog receives, and the chart's place comes from the header
        /// rather than from the picture.
        /// </summary>
        [Fact]
        public void ImgOpenReadsTheImageAndPlacesItByItsHeader()
        {
            string hdr = TestCharts.WriteImg(folder, "Test02");

            OpenThroughDialog("menuImgFileOpen", hdr);

            ClassImgData chart = ClassIMG.ImgList.Single();
            Assert.Equal("TEST IMAGE CHART", chart.title);
            Assert.Equal(System.Drawing.Color.FromArgb(250, 230, 180), chart.bitmap.GetPixel(50, 10));
            Assert.Equal(50.1, chart.boundary.North, 6);
            // A west edge of -1.1 with a north edge of 50.1 places the image in the area the other
            // default test charts use.
            Assert.Equal(-1.1, chart.boundary.West, 6);
        }

        [Fact]
        public void McgOpenReadsTheChartAndItsFeatures()
        {
            // McgFolder also registers the MCG root and records the prior root for Dispose.
            string mcg = TestCharts.WriteMcg(McgFolder());

            OpenThroughDialog("menuMcgFileOpen", mcg);

            ClassMcgData chart = ClassMCG.McgList.Single();
            Assert.Equal("TEST MCG", chart.title);
            Assert.Equal("BOYLAT", chart.Points.list.Single().acronym);
            Assert.Equal(12.3f, chart.Soundings.list.Single().depth, 3);
            Assert.Equal("COALNE", chart.Lines.list.Single().acronym);
            Assert.Equal("LNDARE", chart.Areas.list.Single().acronym);
            Assert.Equal(50.1, chart.coverage.North, 6);
        }

        /// <summary>
        /// The watcher reacts twice: a changed file triggers a confirm and a reload, and a deleted
        /// file closes the chart.
        /// </summary>
        [Fact]
        public void AnMcgChangedOnDiskIsReloadedAndOneDeletedIsClosed()
        {
            // With no chart left open, the MCG root's watcher starts with this chart, on today's root.
            Click("fileCloseAllCharts");
            string mcg = TestCharts.WriteMcg(McgFolder());
            OpenThroughDialog("menuMcgFileOpen", mcg);

            // Queued before the file is rewritten, since the change raises the confirm question at
            // once.
            Answer("The MCG file has changed external to this program", "Yes");
            TestCharts.WriteMcg(Path.GetDirectoryName(mcg), title: "CHANGED MCG");
            // The reload closes the chart, which stops the watcher, and opens it again, which restarts
            // it; the file is deleted once the watcher runs again, not while the reload is pumping events.
            RunningProgram.WaitUntil(() => program.Ui(() => ClassMCG.McgList.Count == 1 && ClassMCG.McgList[0].title == "CHANGED MCG" && program.Form.mcgFileSystemWatcher.EnableRaisingEvents), 30);

            // No answer is queued for the deletion: the chart is expected to close without asking.
            File.Delete(mcg);
            RunningProgram.WaitUntil(() => program.Ui(() => ClassMCG.McgList.Count == 0), 30);
        }

        /// <summary>
        /// The drop holds an ENC cell, a KAP, an image (its path without the ".hdr" ending) and a
        /// text file. One chart of each kind is expected to open and nothing else.
        /// </summary>
        [Fact]
        public void DroppedChartFilesAreOpenedAndOtherFilesLeftOut()
        {
            string[] files =
            {
                TestCharts.WriteEnc(folder),
                TestCharts.WriteKap(folder),
                TestCharts.WriteImg(folder).Replace(".hdr", ""),
                Path.Combine(folder, "notes.txt"),
            };
            File.WriteAllText(files[3], "not a chart");
            var data = new DataObject(DataFormats.FileDrop, files);

            program.Ui(() =>
            {
                // DragEnter must offer Copy for a drop that holds chart files, or the form would
                // refuse the drop.
                var enter = new DragEventArgs(data, 0, 10, 10, DragDropEffects.All, DragDropEffects.None);
                Raise("OnDragEnter", enter);
                Assert.Equal(DragDropEffects.Copy, enter.Effect);
                // The drop is raised with Copy as the effect, as the drag enter chose.
                Raise("OnDragDrop", new DragEventArgs(data, 0, 10, 10, DragDropEffects.All, DragDropEffects.Copy));
            });
            // The pause gives the loading thread time to start, so WaitForOpen does not see the
            // idle state from before the drop.
            System.Threading.Thread.Sleep(500);
            WaitForOpen();

            Assert.Single(ClassENC.EncList);
            Assert.Single(ClassRNC.RncList);
            Assert.Single(ClassIMG.ImgList);
        }

        [Fact]
        public void CloseAllClosesEveryKindAndListsThemAsRecent()
        {
            // Id keeps the names unique to this test. The kinds "r", "i" and "m" are written in
            // lower case, while "E" is upper case.
            var charts = new List<string> { TestCharts.WriteEnc(folder, Id("E")), TestCharts.WriteKap(folder, Id("r")), TestCharts.WriteImg(folder, Id("i")), TestCharts.WriteMcg(folder, Id("m")) };
            Open(charts);
            Assert.Equal(4, ClassENC.EncList.Count + ClassRNC.RncList.Count + ClassIMG.ImgList.Count + ClassMCG.McgList.Count);

            Click("fileCloseAllCharts");

            Assert.Empty(ClassENC.EncList);
            Assert.Empty(ClassRNC.RncList);
            Assert.Empty(ClassIMG.ImgList);
            Assert.Empty(ClassMCG.McgList);
            // Pumping lets the recent list take in the closed charts before its rows are read.
            program.Pump(500);
            // The expected names use upper-case kinds for all four charts, so the recent list is
            // expected to show each name in upper case. The list is sorted, so the order in which
            // charts closed does not matter.
            Assert.Equal(new[] { "ENC " + Id("E"), "IMG " + Id("I"), "MCG " + Id("M"), "RNC " + Id("R") },
                program.Ui(() => RecentRows().Where(r => ((string)r.Cells["ColumnPath"].Value).Contains(Path.GetFileName(folder)))
                                             .Select(r => r.Cells["ColumnType"].Value + " " + r.Cells["ColumnChart"].Value).OrderBy(t => t).ToArray()));
        }

        [Fact]
        public void RecentChartsOpensTheTickedChart()
        {
            // Both cells are opened and closed so both appear in the recent list; only B is then
            // ticked.
            string first = TestCharts.WriteEnc(folder, Id("A"));
            // The second cell is placed at 50.2 N so the two cells do not overlap.
            string second = TestCharts.WriteEnc(folder, Id("B"), 50.2);
            Open(new List<string> { first, second });
            Click("fileCloseAllCharts");
            program.Pump(500);

            Click("fileRecent");
            program.Ui(() =>
            {
                DataGridViewRow row = RecentRows().Single(r => (string)r.Cells["ColumnChart"].Value == Id("B"));
                // Ticking ColumnX marks the row for opening when the Open button is pressed.
                row.Cells["ColumnX"].Value = true;
                ((Button)FormField(ClassForms.formRecentCharts, "buttonOpen")).PerformClick();
            });
            // Same pause as after a drop, so WaitForOpen sees the open that the button started.
            System.Threading.Thread.Sleep(500);
            WaitForOpen();

            Assert.Equal(second, ClassENC.EncList.Single().pathname);
            Assert.False(ClassForms.formRecentCharts.Visible);

            // While B, which the ENC catalogue knows, is loaded, A's row keeps a title of its own.
            var catalogue = (DataGridView)FormField(ClassForms.formEncCatalogue, "dataGridView");
            // A catalogue row is added that names B. A's recent row must then keep its own title
            // and not take B's.
            int added = program.Ui(() => catalogue.Rows.Add());
            program.Ui(() => { catalogue.Rows[added].Cells["ColumnName"].Value = Id("B"); catalogue.Rows[added].Cells["ColumnTitle"].Value = "BAY B"; });
            try
            {
                Click("fileRecent");
                Assert.NotEqual("BAY B", program.Ui(() => RecentRows().Single(r => (string)r.Cells["ColumnChart"].Value == Id("A")).Cells["ColumnTitle"].Value));
            }
            finally
            {
                // The added catalogue row is removed so other tests see the catalogue unchanged.
                program.Ui(() => { catalogue.Rows.RemoveAt(added); ClassForms.formRecentCharts.Hide(); });
            }
        }

        /// <summary>
        /// A real double-click is sent through the X server with xdotool, so the grid's own mouse
        /// handling decides which row is opened.
        /// </summary>
        [Fact]
        public void RecentChartsOpensADoubleClickedRow()
        {
            string chart = TestCharts.WriteKap(folder, Id("r"));
            Open(new List<string> { chart });
            Click("fileCloseAllCharts");
            Click("fileRecent");
            var grid = (DataGridView)FormField(ClassForms.formRecentCharts, "dataGridView");
            // The row's chart name is double-clicked with the mouse, through the X server.
            System.Drawing.Point cell = program.Ui(() =>
            {
                // Brought to the front so the click lands on this window and not on the main form.
                ClassForms.formRecentCharts.BringToFront();
                DataGridViewRow row = RecentRows().Single(r => (string)r.Cells["ColumnChart"].Value == Id("R"));
                // The row is scrolled into view first; a row off the screen would have an empty
                // display rectangle.
                grid.FirstDisplayedScrollingRowIndex = row.Index;
                System.Drawing.Rectangle bounds = grid.GetCellDisplayRectangle(grid.Columns["ColumnChart"].Index, row.Index, true);
                // The cell's centre, in screen coordinates, is where the pointer is sent.
                return grid.PointToScreen(new System.Drawing.Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
            });

            try
            {
                // Two clicks of button 1, 80 ms apart, are close enough to count as a
                // double-click.
                RunningProgram.Xdotool($"mousemove {cell.X} {cell.Y} click --repeat 2 --delay 80 1");
                RunningProgram.WaitUntil(() => program.Ui(() => ClassRNC.RncList.Count == 1), 30);
            }
            finally
            {
                // The pointer is moved to the corner so it does not hover over controls during
                // later tests.
                RunningProgram.Xdotool("mousemove 0 0");
            }
            WaitForOpen();
            Assert.Equal(chart, ClassRNC.RncList.Single().pathname);
            Assert.False(ClassForms.formRecentCharts.Visible);
        }

        /// <summary>
        /// Of the four open charts, the selector's handler ticks all but TEST0001. Only that cell
        /// should stay open, and the other three should become recent entries.
        /// </summary>
        [Fact]
        public void CloseSelectedClosesOnlyTheTickedChartsAndListsThemAsRecent()
        {
            string enc = TestCharts.WriteEnc(folder);
            string closedEnc = TestCharts.WriteEnc(folder, "TEST0002", 50.2);
            string kap = TestCharts.WriteKap(folder);
            string img = TestCharts.WriteImg(folder);
            Open(new List<string> { enc, closedEnc, kap, img });
            string[] listed = null;
            // The handler records what the selector lists before ticking; it returns null for
            // other forms so they stay unanswered by it.
            RunningProgram.Answer(f =>
            {
                if (!(f is FormChartCloseSelector)) return null;
                var rows = ((DataGridView)FormField(f, "dataGridView")).Rows.Cast<DataGridViewRow>().ToList();
                listed = rows.Select(r => r.Cells["ColumnType"].Value + " " + r.Cells["ColumnChart"].Value).ToArray();
                foreach (DataGridViewRow r in rows.Where(r => (string)r.Cells["ColumnChart"].Value != "TEST0001"))
                    r.Cells["ColumnX"].Value = true;
                return "Okay";
            });

            Click("fileCloseCharts");

            // The selector lists the RNC by its file name without the ending, and the image by its
            // file name with ".png".
            Assert.Equal(new[] { "ENC TEST0001", "ENC TEST0002", "IMG test02.png", "RNC test01" }, listed.OrderBy(t => t));
            Assert.Equal(enc, ClassENC.EncList.Single().pathname);
            Assert.Empty(ClassRNC.RncList);
            Assert.Empty(ClassIMG.ImgList);
            // Each closed chart is listed as a recent one, under its own path.
            RunningProgram.WaitUntil(() => program.Ui(() => RecentRows().Count(r => ((string)r.Cells["ColumnPath"].Value).Contains(Path.GetFileName(folder))) == 3), 10);
            // Here the rows are compared by full path, so each closed chart must be listed under
            // the file it came from.
            Assert.Equal(new[] { "ENC " + closedEnc, "IMG " + img, "RNC " + kap },
                program.Ui(() => RecentRows().Where(r => ((string)r.Cells["ColumnPath"].Value).Contains(Path.GetFileName(folder)))
                                             .Select(r => r.Cells["ColumnType"].Value + " " + r.Cells["ColumnPath"].Value).OrderBy(t => t).ToArray()));
        }

        /// <summary>
        /// In the open charts list, unticking a chart and applying hides it. A double-click centres
        /// the view on its chart, and Save As writes only the ticked rows.
        /// </summary>
        [Fact]
        public void OpenChartsListHidesUntickedChartsFitsADoubleClickedOneAndSavesTheTickedOnes()
        {
            string enc = TestCharts.WriteEnc(folder);
            // This KAP lies at 51 N 1 E and spans 0.1 degrees, so fitting it centres the view near
            // 51.05 N 1.05 E.
            string kap = TestCharts.WriteKap(folder, "test01", 51.0, 1.0);
            Open(new List<string> { enc, kap });
            string saved = Path.Combine(folder, "open charts.txt");

            Click("viewOpenCharts");
            try
            {
                Form form = ClassForms.formViewOpenCharts;
                var grid = (DataGridView)FormField(form, "dataGridView");
                program.Ui(() =>
                {
                    DataGridViewRow rnc = grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnType"].Value == "RNC");
                    rnc.Cells["ColumnX"].Value = false;
                    ((Button)FormField(form, "buttonApply")).PerformClick();
                });
                // The chart stays open and only its visible flag changes.
                Assert.False(ClassRNC.RncList.Single().visible);
                Assert.True(ClassENC.EncList.Single().visible);

                // Column 2 of the RNC row is double-clicked through the grid's protected
                // OnCellDoubleClick.
                program.Ui(() => Raise(grid, "OnCellDoubleClick", new DataGridViewCellEventArgs(2, grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnType"].Value == "RNC").Index)));
                ClassRectangleLatLon view = program.Ui(() => program.Form.GetPlotRectangle());
                // The range of ±0.01 degrees allows for rounding the view to whole pixels.
                Assert.InRange((view.North + view.South) / 2, 51.04, 51.06);
                Assert.InRange((view.West + view.East) / 2, 1.04, 1.06);

                AnswerFileDialog(saved, "Save");
                program.Ui(() => ((Button)FormField(form, "buttonSaveAs")).PerformClick());
                // The RNC row was unticked, so only the header and the ENC row are written. The
                // cell has no catalogue entry, so its title is the placeholder.
                Assert.Equal(new[] { "Type, Name, \"Title\"", "ENC,TEST0001,\"<no catalogue data>\"" }, File.ReadAllLines(saved));
            }
            finally
            {
                program.Ui(() => ClassForms.formViewOpenCharts.Hide());
            }
        }

        [Fact]
        public void ChartSequenceReordersTheChartsOfTheChosenType()
        {
            // Two KAPs give the RNC sequence something to reverse, and the ENC cell makes a second
            // type available.
            Open(new List<string> { TestCharts.WriteKap(folder, "first"), TestCharts.WriteKap(folder, "second", 50.05, -1.05), TestCharts.WriteEnc(folder) });
            string[] before = ClassRNC.RncList.Select(r => r.GetChartName()).ToArray();
            // Filled by the type form's handler: one flag each for ENC, MCG, RNC and IMG.
            bool[] enabled = null;
            // Two handlers are queued: the first form chooses the chart type, and the second, the
            // sequence form, reverses the order, applies it and closes.
            RunningProgram.Answer(f =>
            {
                if (!(f is FormChartDisplaySequenceType)) return null;
                enabled = new[] { "radioENC", "radioMCG", "radioRNC", "radioIMG" }.Select(n => ((RadioButton)FormField(f, n)).Enabled).ToArray();
                ((RadioButton)FormField(f, "radioRNC")).Checked = true;
                return "Okay";
            });
            RunningProgram.Answer(f =>
            {
                if (!(f is FormChartDisplaySequence)) return null;
                ((Button)FormField(f, "buttonReverse")).PerformClick();
                ((Button)FormField(f, "buttonApply")).PerformClick();
                return "Close";
            });

            Click("menuDisplayChartSequence");

            // Only ENC and RNC charts are open, so only their radio buttons are enabled.
            Assert.Equal(new[] { true, false, true, false }, enabled);
            // The order is compared by chart name, so the RNC list itself must have been
            // reordered.
            Assert.Equal(Enumerable.Reverse(before), ClassRNC.RncList.Select(r => r.GetChartName()));
        }

        [Fact]
        public void TransparencyMenusBlendEachKindOfChartWithWhatLiesBelow()
        {
            // The plot background below the chart differs from the chart's sea colour, so a
            // half-transparent chart changes that pixel.
            Open(new List<string> { TestCharts.WriteKap(folder) });
            System.Drawing.Color sea = System.Drawing.Color.FromArgb(200, 230, 255);
            // 50.09 N 1.09 W lies on sea in the default KAP; the test waits until the opaque draw
            // shows the plain sea colour.
            RunningProgram.WaitUntil(() => PlotPixel(50.09, -1.09) == sea, 60);
            var combos = new[] { "EncTransparencyComboBox", "McgTransparencyComboBox", "RncTransparencyComboBox", "ImgTransparencyComboBox" };
            try
            {
                foreach (string combo in combos)
                    program.Ui(() => ((ToolStripComboBox)Field(combo)).SelectedItem = 0.5F);

                Assert.Equal(new[] { 0.5F, 0.5F, 0.5F, 0.5F }, new[] { ClassDisplay.encTransparency, ClassDisplay.mcgTransparency, ClassDisplay.rncTransparency, ClassDisplay.imgTransparency });
                RunningProgram.WaitUntil(() => PlotPixel(50.09, -1.09) != sea, 60);
                System.Drawing.Color blended = PlotPixel(50.09, -1.09);
                Assert.NotEqual(sea, blended);
            }
            finally
            {
                foreach (string combo in combos)
                    program.Ui(() => ((ToolStripComboBox)Field(combo)).SelectedItem = 1F);
            }
            Assert.Equal(1F, ClassDisplay.rncTransparency);
        }

        /// <summary>
        /// A brightness change both switches the named colour table and swaps the raster palette
        /// entries in place on the open KAP's bitmap.
        /// </summary>
        [Fact]
        public void BrightnessSwitchesTheColourTablesAndTheRasterPalettes()
        {
            Open(new List<string> { TestCharts.WriteKap(folder) });
            var brightness = (ToolStripComboBox)Field("plotBrightness");
            // The day value is read before any change so that Night can be shown to differ from
            // it.
            System.Drawing.Color dayBlack = ClassColors.Colors.GetColor("CHBLK");
            try
            {
                program.Ui(() => brightness.SelectedItem = "Dusk");

                Assert.Equal(ClassColors.ColorMode.eDusk, ClassColors.colorMode);
                // Palette entry 1 is the KAP's sea colour: (200, 230, 255) by day, expected to be
                // (100, 115, 128) at dusk.
                Assert.Equal(System.Drawing.Color.FromArgb(100, 115, 128), ClassRNC.RncList.Single().bitmap.Palette.Entries[1]);
                // The plot must also pick up the new palette, not just the bitmap.
                RunningProgram.WaitUntil(() => PlotPixel(50.09, -1.09) == System.Drawing.Color.FromArgb(100, 115, 128), 60);

                program.Ui(() => brightness.SelectedItem = "Night");
                Assert.Equal(System.Drawing.Color.FromArgb(60, 60, 60), ClassRNC.RncList.Single().bitmap.Palette.Entries[3]);
                Assert.NotEqual(dayBlack, ClassColors.Colors.GetColor("CHBLK"));
            }
            finally
            {
                program.Ui(() => brightness.SelectedItem = "Day");
            }
            // Back in Day mode the sea entry has its day colour again, so the palette swap is
            // reversible.
            Assert.Equal(System.Drawing.Color.FromArgb(200, 230, 255), ClassRNC.RncList.Single().bitmap.Palette.Entries[1]);
        }

        [Fact]
        public void DisplayFilterHidesAnObjectClassInTheMarinersDisplay()
        {
            // The default cell has land at 50.065 N 1.075 W and water at 50.02 N 1.02 W.
            Open(new List<string> { TestCharts.WriteEnc(folder) });
            // Once the cell is drawn its land and its water differ.
            RunningProgram.WaitUntil(() => PlotPixel(50.065, -1.075) != PlotPixel(50.02, -1.02), 60);
            // The land colour is kept so that hiding LNDARE can be shown to change that pixel.
            System.Drawing.Color land = PlotPixel(50.065, -1.075);

            Click("menuEncDisplayFilter");
            Form filter = ClassForms.formObjectDisplayFilter;
            var grid = (DataGridView)FormField(filter, "dataGridView");
            try
            {
                Assert.True(filter.Visible);
                program.Ui(() => ((RadioButton)FormField(filter, "radioMariners")).Checked = true);
                // Choosing the Mariner's radio button must also update the main form's category
                // item text.
                Assert.Equal("Mariner's Display", Item("plotCategory").Text);
                // Unticking the grid's visible cell is expected to take effect without any apply
                // button.
                program.Ui(() => grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnAcronym"].Value == "LNDARE").Cells["ColumnVisible"].Value = false);

                Assert.False(ClassObjects.IsVisible("LNDARE"));
                RunningProgram.WaitUntil(() => PlotPixel(50.065, -1.075) != land, 60);
            }
            finally
            {
                program.Ui(() =>
                {
                    // LNDARE is made visible again and Standard Display restored, so the category
                    // and filter state do not leak into other tests.
                    grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["ColumnAcronym"].Value == "LNDARE").Cells["ColumnVisible"].Value = true;
                    ((RadioButton)FormField(filter, "radioStandard")).Checked = true;
                    filter.Hide();
                });
            }
            Assert.Equal("Standard Display", Item("plotCategory").Text);
            Assert.True(ClassObjects.IsVisible("LNDARE"));
        }

        [Fact]
        public void ReferenceMarksOfRasterChartsAreDrawnAndSwitchedOffFromTheirMenus()
        {
            // The default KAP has a reference mark at 50.0 N 1.0 W. The image placed at 50.2 N has
            // one at 50.2 N 1.0 W.
            Open(new List<string> { TestCharts.WriteKap(folder), TestCharts.WriteImg(folder, "test02", 50.2) });
            // A mark is a small red cross centred on the reference position.
            Func<double, double, bool> marked = (lat, lon) => program.Ui(() =>
            {
                using (var plot = new System.Drawing.Bitmap(((PictureBox)Field("plot")).Image))
                {
                    int x = (int)Math.Round(program.Form.GetXfromLon(lon)), y = (int)Math.Round(program.Form.GetYfromLat(lat));
                    // Rows y - 1 to y + 1 are checked, so a one-pixel rounding error still finds
                    // the horizontal arm of the cross.
                    return Enumerable.Range(-1, 3).Any(d => { var c = plot.GetPixel(x + 2, y + d); return c.R > 180 && c.G < 90 && c.B < 90; });
                }
            });
            RunningProgram.WaitUntil(() => marked(50.0, -1.0) && marked(50.2, -1.0), 60);
            try
            {
                Click("rncDisplayReference");
                Click("imgDisplayReferences");
                Assert.False(ClassRNC.bShowReferenceMarks);
                Assert.False(ClassIMG.bShowReferenceMarks);
                // Each menu item switches off only the marks of its own kind, so both must be
                // clicked to clear both positions.
                RunningProgram.WaitUntil(() => !marked(50.0, -1.0) && !marked(50.2, -1.0), 60);

                // The filter sets both kinds of mark to its own new state.
                Click("menuRncDisplayFilter");
                // One click toggles the filter. If the marks ended up off, its state had been on
                // and a second click turns it on.
                if (!ClassRNC.bShowReferenceMarks) Click("menuRncDisplayFilter");
                Assert.True(ClassRNC.bShowReferenceMarks && ClassRNC.bShowTextMarks && ((ToolStripMenuItem)Item("menuRncDisplayFilter")).Checked);
                RunningProgram.WaitUntil(() => marked(50.0, -1.0), 60);
                Click("menuRncDisplayFilter");
                // Switching the filter off clears the reference marks and the text marks together.
                Assert.False(ClassRNC.bShowReferenceMarks || ClassRNC.bShowTextMarks);
            }
            finally
            {
                // Marks are left switched on for other tests, whichever step failed.
                if (!ClassRNC.bShowReferenceMarks) Click("menuRncDisplayFilter");
                if (!ClassIMG.bShowReferenceMarks) Click("imgDisplayReferences");
            }
        }

        [Fact]
        public void ChartInformationShowsTheEncRecordsAndTheMcgAdministration()
        {
            // The update file raises the update number to 1, which the identification text must
            // report.
            string cell = TestCharts.WriteEnc(folder);
            TestCharts.WriteEncUpdate(folder);
            Open(new List<string> { cell, TestCharts.WriteMcg(folder) });

            Click("menuEncInformation");
            Form form = ClassForms.formChartInformation;
            // This helper selects a chart and a data type, presses Update and returns the text
            // that results.
            Func<string, string, string> show = (chart, type) => program.Ui(() =>
            {
                ((ComboBox)FormField(form, "comboBoxChart")).SelectedItem = chart;
                ((ComboBox)FormField(form, "comboBoxData")).SelectedItem = type;
                ((Button)FormField(form, "buttonUpdate")).PerformClick();
                return ((TextBox)FormField(form, "textBox")).Text;
            });
            try
            {
                // The chart list holds the ENC cell by name and the MCG chart by its file name,
                // test03.
                Assert.Equal(new[] { "TEST0001", "test03" }, program.Ui(() => ((ComboBox)FormField(form, "comboBoxChart")).Items.Cast<string>().ToArray()));
                string identification = show("TEST0001", "Identification");
                Assert.Contains("Data set name: TEST0001.000", identification);
                Assert.Contains("Update number: 1", identification);
                Assert.Contains("Intended usage: Navigational purpose - harbour", identification);
                Assert.Contains("Geo records: 6", show("TEST0001", "Structure information"));
                string parameters = show("TEST0001", "Parameters");
                Assert.Contains("Compilation scale: 1:22000", parameters);
                Assert.Contains("Coordinate multiplication factor: 10000000", parameters);
                Assert.Contains("Horizontal geodetic datum: 2 WGS 84", parameters);
                Assert.Contains("Area records: 2", show("TEST0001", "Tally"));
                // A cell without projection records gives this fixed text instead of an empty one.
                Assert.Equal("Data not found.", show("TEST0001", "Projection"));
                Assert.Contains("TEST MCG", show("test03", "Identification"));
            }
            finally
            {
                program.Ui(() => form.Hide());
            }
        }

        [Fact]
        public void RncInformationShowsTheKapHeader()
        {
            // Two KAPs give the combo box a choice; the second, placed at 50.2 N, has its own
            // reference line.
            Open(new List<string> { TestCharts.WriteKap(folder, "first"), TestCharts.WriteKap(folder, "second", 50.2) });

            Click("menuRncInformation");
            Form form = ClassForms.formRncInformation;
            try
            {
                var charts = (ComboBox)FormField(form, "comboBoxChart");
                Assert.Equal(new[] { "first", "second" }, program.Ui(() => charts.Items.Cast<string>().OrderBy(n => n).ToArray()));
                string header = program.Ui(() =>
                {
                    // Selecting an item is enough to fill the text box; no update button is
                    // pressed.
                    charts.SelectedItem = "second";
                    return ((TextBox)FormField(form, "textBox")).Text;
                });
                Assert.Contains("BSB/NA=TEST RASTER CHART,NU=SECOND", header);
                Assert.Contains("REF/4,0,100,50.200000,-1.100000", header);
            }
            finally
            {
                program.Ui(() => form.Hide());
            }
        }

        [Fact]
        public void ImgInformationShowsTheImageHeader()
        {
            Open(new List<string> { TestCharts.WriteImg(folder) });

            Click("menuImgInformation");
            Form form = ClassForms.formImgInformation;
            try
            {
                // The window title begins with two spaces.
                Assert.Equal("  IMG Information", program.Ui(() => form.Text));
                var charts = (ComboBox)FormField(form, "comboBoxChart");
                string header = program.Ui(() =>
                {
                    // The image is listed under its header file name.
                    charts.SelectedItem = "test02.png.hdr";
                    return ((TextBox)FormField(form, "textBox")).Text;
                });
                Assert.Contains("BSB/NA=TEST IMAGE CHART,RA=64,100", header);
                Assert.Contains("REF/2,64,100,50.000000,-1.000000", header);
            }
            finally
            {
                program.Ui(() => form.Hide());
            }
        }

        /// <summary>
        /// Each of the first four lines below carries a bad field and gets its own question; the
        /// answers are queued in that order. Of the eight lines, the kept ones are -12.5 as 12.5,
        /// -0.0 as 0 and -120 as 120. The 4.0 above the surface and the -130 beyond 120 are
        /// dropped.
        /// </summary>
        [Fact]
        public void XyzSoundingsKeepTheDepthsFromTheSurfaceTo120MetresSkipBadLinesAndAreCleared()
        {
            Open(new List<string> { TestCharts.WriteEnc(folder) });
            string xyz = Path.Combine(folder, "soundings.xyz");
            // Each field of a line can be bad; the user answers that the reading goes on, past that line.
            File.WriteAllLines(xyz, new[] { "-1.05 50.05 -12.5", "bad 50.045 -7", "-1.045 bad -8", "-1.045 50.045 bad", "-1.04 50.04 -0.0", "-1.03 50.03 4.0", "-1.02 50.02 -130", "-1.01 50.01 -120" });
            // The sounding display setting is saved so the finally block can restore it through
            // SetVisible.
            bool drawSoundings = ClassDisplay.bDrawSoundings;
            try
            {
                program.Ui(() => ClassObjects.SetVisible("SOUNDG", true));
                AnswerFileDialog(xyz, "Open");
                foreach (string field in new[] { "LON", "LAT", "DEPTH" })
                    Answer("Could not parse the input line " + field, "Yes");
                Answer("Completed processing the xyz-file", "OK");

                Click("toolsXyzSoundingsOpen");

                // Depths are stored as positive figures below the surface, in file order.
                Assert.Equal(new[] { 12.5f, 0f, 120f }, ClassSoundings.XyzSoundings.Select(s => s.depth));
                Assert.Equal(50.05, ClassSoundings.XyzSoundings[0].lat, 6);
                Assert.Equal(-1.05, ClassSoundings.XyzSoundings[0].lon, 6);

                Click("toolsXyzSoundingsClear");
                Assert.Empty(ClassSoundings.XyzSoundings);
            }
            finally
            {
                // Cleared here as well, in case an assertion failed before the Clear menu was
                // used.
                ClassSoundings.XyzSoundings.Clear();
                program.Ui(() => ClassObjects.SetVisible("SOUNDG", drawSoundings));
            }
        }

        [Fact]
        public void InHeadingUpTheSoundingsTurnWithTheChart()
        {
            Open(new List<string> { TestCharts.WriteEnc(folder) });
            FormMarinePlotter f = program.Form;
            // With the course 180 the 8.5 m sounding (50.06 N, 1.02 W) is drawn where its mirror
            // through the middle of the picture lies north-up: its black figure is there.
            Func<bool> drawn = () => program.Ui(() =>
            {
                using (var plot = new System.Drawing.Bitmap(Plot.Get<PictureBox>(f, "plot").Image))
                {
                    // Integer division rounds an odd size down before doubling, so the mirror is
                    // taken about the centre pixel. For example, with a width of 801 the mirror of
                    // x = 300 is 800 - 300 = 500.
                    int x = plot.Width / 2 * 2 - (int)f.GetXfromLon(-1.02), y = plot.Height / 2 * 2 - (int)f.GetYfromLat(50.06);
                    // A 21 x 21 box around the mirrored point is searched for a dark pixel
                    // (brightness below 0.2), which allows for the width of the figure.
                    return Enumerable.Range(-10, 21).Any(dx => Enumerable.Range(-10, 21).Any(dy => plot.GetPixel(x + dx, y + dy).GetBrightness() < 0.2));
                }
            });
            bool drawSoundings = ClassDisplay.bDrawSoundings;
            try
            {
                program.Ui(() => ClassObjects.SetVisible("SOUNDG", true));
                // The view is centred on 50.05 N 1.05 W; the drawn check decides the result.
                Plot.InHeadingUpAt180(program, 50.05, -1.05, 13, drawn);
            }
            finally
            {
                program.Ui(() => ClassObjects.SetVisible("SOUNDG", drawSoundings));
            }
        }

        [Fact]
        public void XyzTrimWritesACopyWithTheDepthsFromTheSurfaceTo120Metres()
        {
            // Of these lines, only -12.5 and -120 are expected in the trimmed copy. The 4.0 line
            // is above the surface, -130 is too deep, and "bad line" cannot be read.
            string xyz = Path.Combine(folder, "survey.xyz");
            File.WriteAllLines(xyz, new[] { "-1.05 50.05 -12.5", "-1.03 50.03 4.0", "bad line", "-1.02 50.02 -130", "-1.01 50.01 -120" });
            // The folder the user last chose in the XYZ folder dialog.
            ((FolderBrowserDialog)FormField(ClassForms.formNcvTileCache, "xyzSoundingsFolderBrowserDialog")).SelectedPath = folder;
            Answer("Trim XYZ Soundings", "Yes");
            // The folder browser has no caption to match, so it is recognised by its tree view and
            // its "Make New Folder" button.
            RunningProgram.Answer(f => Controls(f).OfType<TreeView>().Any() && Controls(f).OfType<Button>().Any(b => b.Text == "Make New Folder") ? "OK" : null);
            AnswerFileDialog(xyz, "Open");

            Click("trimRangeToolStripMenuItem");

            // The copy goes beside the input under its name plus " 0-120".
            Assert.Equal(new[] { "-1.05 50.05 -12.5", "-1.01 50.01 -120" }, File.ReadAllLines(Path.Combine(folder, "survey 0-120.xyz")));
        }

        [Fact]
        public void TheChosenCoastlineIsLoadedAndDrawn()
        {
            // The coastline files go in a folder of this test's own, which the registry then
            // points to.
            string coastFolder = Path.Combine(folder, "Coastline");
            Directory.CreateDirectory(coastFolder);
            TestCharts.WriteCoastline(coastFolder);
            // The cell only sets the view over the coastline's area; it is closed before the
            // drawing check.
            Open(new List<string> { TestCharts.WriteEnc(folder) });
            string priorFolder = ClassRegistry.GetCoastlineFolder();
            FormCoastlineSelector selector = ClassForms.formCoastlineSelector;
            var enabled = (ToolStripMenuItem)FormField(selector, "menuCoastlineEnabled");
            var files = (ToolStripComboBox)FormField(selector, "comboBoxCoastlineFile");
            try
            {
                // The folder the user chose (File > Folders).
                ClassRegistry.SetCoastlineFolder(coastFolder);
                Click("viewCoastlineSelect");
                program.Ui(() =>
                {
                    // The coastline is enabled only if it is off, so this click never turns it
                    // off.
                    if (!enabled.Checked) enabled.PerformClick();
                    // The file list is reloaded so it reads the newly registered folder before
                    // "test coast" is selected.
                    selector.LoadFileList();
                    files.SelectedItem = "test coast";
                });
                Assert.Contains("test coast", program.Ui(() => files.Items.Cast<string>().ToList()));
                // Loading runs in the background, so the test waits until data exists and loading
                // has ended.
                RunningProgram.WaitUntil(() => program.Ui(() => selector.CoastlineExists() && !selector.CoastlineDataLoading()), 60);

                // The box here is north 50.1, west -1.1, south 50.0, east -1.0. Three points come
                // back, the last two at 50.08 N.
                List<ClassCoordinate> points = program.Ui(() => selector.GetSegmentCoordinates(50.1, -1.1, 50.0, -1.0));
                Assert.Equal(new[] { "50.050 -1.090", "50.080 -1.090", "50.080 -1.060" },
                    points.Select(p => string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F3} {1:F3}", p.lat, p.lon)));

                // The coastline is drawn below the charts; the cell only set the view.
                Click("fileCloseAllCharts");
                if (!((ToolStripMenuItem)Item("viewCoastline")).Checked) Click("viewCoastline");
                Func<bool> drawn = () => program.Ui(() =>
                {
                    using (var plot = new System.Drawing.Bitmap(((PictureBox)Field("plot")).Image))
                    {
                        // 1.075 W at 50.08 N lies on the segment between 1.09 W and 1.06 W, so a
                        // coastline drawn there gives a dark pixel.
                        System.Drawing.Color c = plot.GetPixel((int)program.Form.GetXfromLon(-1.075), (int)Math.Round(program.Form.GetYfromLat(50.08)));
                        return c.R < 60 && c.G < 60 && c.B < 60;
                    }
                });
                RunningProgram.WaitUntil(drawn, 60);
            }
            finally
            {
                if (((ToolStripMenuItem)Item("viewCoastline")).Checked) Click("viewCoastline");
                program.Ui(() =>
                {
                    if (enabled.Checked) enabled.PerformClick();
                    selector.Hide();
                });
                ClassRegistry.SetCoastlineFolder(priorFolder);
            }
        }

        [Fact]
        public void TheWorldRectangleIsDrawnRoundTheWorld()
        {
            var item = (ToolStripMenuItem)Item("viewWorldRectangle");
            bool wasChecked = item.Checked;
            Func<bool> edgeDrawn = () => program.Ui(() =>
            {
                using (var plot = new System.Drawing.Bitmap(((PictureBox)Field("plot")).Image))
                {
                    // The test checks the world's west edge at 180 W, halfway down the picture,
                    // and allows one pixel on either side.
                    int x = (int)Math.Round(program.Form.GetXfromLon(-180)), y = plot.Height / 2;
                    return Enumerable.Range(-1, 3).Any(d => { var c = plot.GetPixel(x + d, y); return c.R < 60 && c.G < 60 && c.B < 60; });
                }
            });
            try
            {
                // Fitting the world and then zooming out once brings the 180 W edge inside the
                // picture.
                program.Ui(() => ((ToolStripButton)Item("plotButtonFitWorld")).PerformClick());
                program.Ui(() => ((ToolStripButton)Item("plotButtonZO")).PerformClick());
                if (item.Checked) Click("viewWorldRectangle");
                // The image must exist and lack the edge before the item is switched on; otherwise
                // a stale drawing could pass the check.
                RunningProgram.WaitUntil(() => program.Ui(() => ((PictureBox)Field("plot")).Image != null) && !edgeDrawn(), 60);

                Click("viewWorldRectangle");

                Assert.True(item.Checked);
                RunningProgram.WaitUntil(edgeDrawn, 60);
            }
            finally
            {
                // The item is put back to how it was found, which may be on.
                if (item.Checked != wasChecked) Click("viewWorldRectangle");
            }
        }

        [Fact]
        public void TestAllChartsOpensEveryEncUnderTheRootOneAfterAnother()
        {
            // Two cells under the ENC root give the run more than one chart to open in turn.
            TestCharts.WriteEnc(folder, "TEST0001");
            TestCharts.WriteEnc(folder, "TEST0002", 50.2);
            string priorRoot = ClassRegistry.GetEncRootFolder();
            FormTestAllCharts form = ClassForms.formTestAllCharts;
            CheckBox errorStop = form.checkBoxErrorStop;
            bool priorErrorStop = errorStop.Checked;
            string result = null;
            try
            {
                ClassRegistry.SetEncRootFolder(folder);
                Click("toolsTestAllCharts");
                Assert.True(form.Visible);
                program.Ui(() =>
                {
                    // Stop on error is switched off so the run reaches its end and shows the
                    // completion message.
                    errorStop.Checked = false;
                    ((ToolStripMenuItem)FormField(form, "toolsTestAllEncCharts")).PerformClick();
                });
                Assert.Equal(" Test all \"ENC\" charts", form.Text);
                RunningProgram.Answer(f =>
                {
                    if (f.Text != "Test all charts") return null;
                    // The message box's text (Mono keeps it in this field).
                    result = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
                    return "OK";
                });
                // Start is clicked while the plot redraws (the click is handled by the events the
                // redraw pumps): the test starts once the redraw has ended.
                program.Ui(() =>
                {
                    // The click is posted with BeginInvoke, so it runs only once the Refresh below
                    // lets queued messages through.
                    program.Form.BeginInvoke(new Action(() => ((Button)FormField(form, "buttonStartStop")).PerformClick()));
                    program.Form.ShouldRedraw();
                    ((PictureBox)Field("plot")).Refresh();
                });
                // Both the message and the busy flag are required, so the run has truly ended
                // before the asserts.
                RunningProgram.WaitUntil(() => result != null && program.Ui(() => !program.Form.TestAllChartsBusy()), 120);

                Assert.Equal("Test Completed", result);
                // After a completed run, the start number is expected to be back at 1.
                Assert.Equal(1, (int)program.Ui(() => form.numericStart.Value));
            }
            finally
            {
                program.Ui(() =>
                {
                    errorStop.Checked = priorErrorStop;
                    form.Hide();
                });
                ClassRegistry.SetEncRootFolder(priorRoot);
            }
        }

        [Fact]
        public void ChartSizeScanReportsTheRasterSizesUnderTheRncRoot()
        {
            // Two KAPs of different sizes are written under a root of their own, so the scan
            // counts exactly 2 files.
            TestCharts.WriteKap(folder, "north", 50.0);
            TestCharts.WriteKap(folder, "south", 10.0);
            string priorRoot = ClassRegistry.GetRncRootFolder();
            string report = null;
            try
            {
                ClassRegistry.SetRncRootFolder(folder);
                // The scan first reports how many files it found and asks whether to go on.
                Answer("Found 2 kap-files", "Yes");
                RunningProgram.Answer(f =>
                {
                    if (f.Text != "Bitmap file scan completed") return null;
                    report = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(f);
                    return "OK";
                });

                Click("toolsChartSizeScan");

                // Each size is the side of the square of the same area: 64 x 100 gives 80, 64 x 65 gives 64.
                Assert.Contains("Summary of 2 bitmap sizes:", report);
                Assert.Contains("  - Min         64 pixels square", report);
                // The average of 64 and 80 is 72.
                Assert.Contains("  - Avg         72 pixels square", report);
                Assert.Contains("  - Max         80 pixels square", report);
                Assert.Contains(" 0000 : 2\r\n", report);
            }
            finally
            {
                ClassRegistry.SetRncRootFolder(priorRoot);
            }
        }

        #region Helpers

        /// <summary>The colour the plot shows at a position.</summary>
        private System.Drawing.Color PlotPixel(double lat, double lon)
        {
            return program.Ui(() =>
            {
                using (var plot = new System.Drawing.Bitmap(((PictureBox)Field("plot")).Image))
                    return plot.GetPixel((int)program.Form.GetXfromLon(lon), (int)program.Form.GetYfromLat(lat));
            });
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Looks up the protected On method on the control's runtime type and invokes it with
            // the event args.
            control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        /// <summary>A chart name of this test's own, so entries of other tests do not mix in.</summary>
        private string Id(string kind) => kind + Path.GetFileName(folder).Substring(0, 6).ToUpper();

        private static object FormField(Form form, string name)
        {
            // Reads a non-public instance field declared on the form's own runtime type, where
            // designer controls are kept.
            return form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static IEnumerable<DataGridViewRow> RecentRows()
        {
            // The recent charts grid's rows, in grid order.
            return ((DataGridView)FormField(ClassForms.formRecentCharts, "dataGridView")).Rows.Cast<DataGridViewRow>();
        }

        /// <summary>Opens the charts as the program's other windows do, on its chart loading thread.</summary>
        private void Open(List<string> paths)
        {
            // The second argument is passed as true, as the program's other windows do.
            program.Ui(() => program.Form.ThreadMultiFileOpen(paths, true));
            // The pause lets the loading thread start before WaitForOpen checks whether it is
            // busy.
            System.Threading.Thread.Sleep(500);
            WaitForOpen();
        }

        /// <summary>Raises a form event as Windows Forms does, through its protected On method.</summary>
        private void Raise(string method, EventArgs e)
        {
            // The method is looked up on Control and invoked on the main form.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(program.Form, new object[] { e });
        }

        /// <summary>
        /// A folder under the MCG root, which the program watches for changed charts. The root is
        /// the charts folder's MCG_ROOT, registered as the first run registers it (joined with a
        /// backslash), and the root before is set back when the test ends.
        /// </summary>
        private string McgFolder()
        {
            // Each call overwrites the saved root; tests call it only once.
            priorMcgRoot = ClassRegistry.GetMcgRootFolder();
            // The root is joined with a backslash rather than Path.Combine, so it matches the form
            // already in the registry.
            ClassRegistry.SetMcgRootFolder(RunningProgram.ChartsFolder + "\\MCG_ROOT");
            string mcgFolder = Path.Combine(RunningProgram.ChartsFolder, "MCG_ROOT", "ChartDisplayTests", Path.GetFileName(folder));
            Directory.CreateDirectory(mcgFolder);
            return mcgFolder;
        }

        /// <summary>The next message box with this caption is answered with the button.</summary>
        private static void Answer(string caption, string button)
        {
            // Returning null for other captions lets boxes this handler does not match go to other
            // answers.
            RunningProgram.Answer(f => f.Text == caption ? button : null);
        }

        private object Field(string name)
        {
            // Public is included as well, since some of the form's members read here may be
            // public.
            return typeof(FormMarinePlotter).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(program.Form);
        }

        /// <summary>
        /// The named main-form field, cast to a tool strip item.
        /// </summary>
        private ToolStripItem Item(string name) => (ToolStripItem)Field(name);

        /// <summary>
        /// Opens the item's menus, as a user does (their opening handlers bring the items up to
        /// date), then clicks it.
        /// </summary>
        private void Click(string item)
        {
            program.Ui(() =>
            {
                var menus = new List<ToolStripItem>();
                // The chain of owner items is walked upward, and each owner is inserted at the
                // front, so the outermost menu opens first.
                for (ToolStripItem owner = Item(item).OwnerItem; owner != null; owner = owner.OwnerItem) menus.Insert(0, owner);
                foreach (ToolStripItem menu in menus.OfType<ToolStripDropDownItem>())
                    typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(menu, new object[] { EventArgs.Empty });
                // The item is looked up again rather than kept, after the opening handlers have
                // run.
                Item(item).PerformClick();
            });
        }

        private void WaitForOpen()
        {
            // Waits until the loading thread is no longer busy; slow loads are given a long wait.
            RunningProgram.WaitUntil(() => program.Ui(() => !program.Form.ThreadFileOpenBusy()), 120);
        }

        /// <summary>
        /// Clicks the menu item and answers its open-file dialog with the path, as a user types it.
        /// </summary>
        private void OpenThroughDialog(string item, string path)
        {
            // The answer is queued before the click, because the open dialog is modal and Click
            // returns only after it closes.
            AnswerFileDialog(path, "Open");
            Click(item);
            // The pause before waiting covers the loading thread's start, as in Open.
            System.Threading.Thread.Sleep(500);
            WaitForOpen();
        }

        /// <summary>The next file dialog gets the path typed as its file name and the button.</summary>
        private static void AnswerFileDialog(string path, string button)
        {
            RunningProgram.Answer(f =>
            {
                // The file name box is a plain editable ComboBox. The exact type is required, so
                // combo boxes of derived types are skipped.
                ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown && c.GetType() == typeof(ComboBox));
                // A form without the file view control is not a file dialog, so null leaves it to
                // other handlers.
                if (name == null || !Controls(f).Any(c => c.GetType().Name == "MWFFileView")) return null;
                name.Text = path;
                return button;
            });
        }

        private static IEnumerable<Control> Controls(Control c)
        {
            // Walks the tree depth-first, giving each control before the controls inside it.
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        #endregion Helpers
    }
}

/*
 * Tests drive the running plotter's NCV tile cache window through its menus and dialogs, as a user
 * would, and check the files and drawings that result. Each test first makes ENC bin-files from a
 * test ENC cell, then makes level 13 tiles from a bin-file, an XYZ file or a script, and checks
 * the tile files on disk, what they contain, or the plot image. Dialog answers are queued before
 * the menu click that opens them, in the order the dialogs appear. Dispose clears unused answers,
 * closes the charts still listed in `opened`, and turns NCV display off.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// These tests share the "Program" collection, so xUnit does not run them in parallel with one
    /// another; they all drive one running program and its static forms and registry.
    /// </summary>
    [Collection("Program")]
    public class NcvTests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter form;
        /// <summary>
        /// This is the single tile cache form held by ClassForms, so its state carries over from
        /// one test to the next.
        /// </summary>
        private readonly FormNcvTileCache cache;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own chart, bin and tile
        /// folders.
        /// </summary>
        private readonly string charts;
        private readonly string bins;
        private readonly string tiles;
        /// <summary>
        /// This lists charts opened by a test; Dispose closes only those still listed, so a test
        /// that clears it leaves its charts open.
        /// </summary>
        private readonly List<string> opened = new List<string>();

        public NcvTests(RunningProgram program)
        {
            this.program = program;
            form = program.Form;
            cache = ClassForms.formNcvTileCache;
            charts = PlotterReach.NewFolder("charts");
            bins = PlotterReach.NewFolder("ncvbin");
            tiles = PlotterReach.NewFolder("ncv");
            PlotterReach.PlotImage(program);
        }

        public void Dispose()
        {
            // Pending answers are cleared first so that no leftover answer is taken by a dialog
            // raised during cleanup.
            RunningProgram.ClearAnswers();
            Ui(() =>
            {
                foreach (string chart in opened) form.FileClose(chart);
                if (cache.Visible) cache.Close();
                // The display item is clicked rather than having Checked set, so its click handler
                // runs; the click is made only when it is checked, because a click toggles it.
                if (Menu("menuTilesDisplayNCV").Checked) Menu("menuTilesDisplayNCV").PerformClick();
            });
        }

        /// <summary>
        /// Every control access goes through these wrappers because WinForms controls must be used
        /// on the thread that made them.
        /// </summary>
        private T Ui<T>(Func<T> f) => PlotterReach.Ui(program, f);

        private void Ui(Action a) => PlotterReach.Ui(program, a);

        private ToolStripMenuItem Menu(string name) => PlotterReach.Field<ToolStripMenuItem>(form, name);

        /// <summary>
        /// This reads a named field of the tile cache form, including its private menu items and
        /// dialogs.
        /// </summary>
        private T Part<T>(string name) => PlotterReach.Field<T>(cache, name);

        /// <summary>The next folder browser is answered with OK on the folder it was given.</summary>
        private static void AnswerFolder()
        {
            // Any form whose type name contains "FolderBrowser" or whose title contains "Browse"
            // gets "OK"; every other form gets null.
            RunningProgram.Answer(f => f.GetType().Name.Contains("FolderBrowser") || f.Text.Contains("Browse") ? "OK" : null);
        }

        /// <summary>
        /// Opens the test ENC cell and makes its ENC bin-files into the test's bin folder through
        /// the NCV tile cache window, as a user does (the folder browser shows that folder).
        /// </summary>
        private void MakeEncBinFiles()
        {
            string enc = TestCharts.WriteEnc(charts);
            Assert.True(Ui(() => form.FileOpenENC(enc, "")));
            opened.Add(enc);
            Ui(() => Menu("menuNcvTileCache").PerformClick());
            // The ENC item is clicked only when it is unchecked, since clicking toggles it.
            Ui(() => { if (!Part<ToolStripMenuItem>("menuSelectChartDataAsENC").Checked) Part<ToolStripMenuItem>("menuSelectChartDataAsENC").PerformClick(); });
            // The path is set before the click so that the folder browser opens on the bin folder,
            // and AnswerFolder then accepts it.
            Ui(() => Part<FolderBrowserDialog>("encBinFileFolderBrowserDialog").SelectedPath = bins);
            AnswerFolder();
            PlotterReach.AnswerMessage("Verify: Make ENC bin-files", "Yes");
            PlotterReach.AnswerMessage("Completed making \"encBin\" files");
            // The click opens the folder browser, the verify message and the completion message in
            // turn, which is why the answers above are queued first.
            Ui(() => Part<ToolStripMenuItem>("menuMakeBinFilesFromOpenFiles").PerformClick());
        }

        [Fact]
        public void BinFilesAreMadeFromTheOpenEncPerObjectClass()
        {
            MakeEncBinFiles();

            Assert.True(Ui(() => cache.Visible));
            Assert.Equal("Using ENC bin-files", Ui(() => Part<Label>("labelUsing").Text));
            // The bin folder prefix and its separator are cut off, so that
            // bins\Areas\LNDARE.ncvBin becomes Areas\LNDARE.ncvBin, which matches the Path.Combine
            // values below.
            string[] made = Directory.GetFiles(bins, "*.ncvBin", SearchOption.AllDirectories).Select(f => f.Substring(bins.Length + 1)).OrderBy(f => f).ToArray();
            // Depth areas go to one file per depth shade: 5 to 20 m is medium shallow.
            Assert.Contains(Path.Combine("Areas", "DEPARE_MS.ncvBin"), made);
            Assert.Contains(Path.Combine("Areas", "LNDARE.ncvBin"), made);
            Assert.Contains(Path.Combine("Lines", "DEPCNT.ncvBin"), made);
            Assert.Contains(Path.Combine("Points", "BOYLAT.ncvBin"), made);
            Assert.Contains(Path.Combine("Soundings", "SOUNDG.ncvBin"), made);
        }
        /// <summary>
        /// Makes the level 13 NCV tiles of one bin-file: the file is picked in the bin-file dialog
        /// and the tile folder in the folder browser, which starts at the NCV tile folder.
        /// </summary>
        private void MakeTiles(string binFile)
        {
            Ui(() =>
            {
                Part<NumericUpDown>("levelMin").Value = 13;
                Part<NumericUpDown>("levelMax").Value = 13;
                // With min and max level both 13, one zoom level is made; the registry folder is
                // set so that the second folder browser starts at the test's tile folder.
                ClassRegistry.SetNcvTileCacheFolder(tiles);
            });
            PlotterReach.AnswerMessage("Make NCV tiles from selected chart objects", "Yes");
            AnswerFolder();
            PlotterReach.AnswerFile(binFile);
            AnswerFolder();
            PlotterReach.AnswerMessage("Verify: Make selected tile files", "Yes");
            // The returned function gives the text of the final message once the click below has
            // shown it.
            Func<string> done = PlotterReach.AnswerMessage("Process SELECTED ENC bin-files");
            Ui(() => Part<ToolStripMenuItem>("selectedBinfilesToolStripMenuItem").PerformClick());
            Assert.Equal("The program finished processing the SELECTED ENC bin-files.", done());
        }

        [Fact]
        public void TilesAreMadeFromASelectedBinFileAndDrawn()
        {
            MakeEncBinFiles();
            MakeTiles(Path.Combine(bins, "Areas", "LNDARE.ncvBin"));
            opened.Clear();

            ClassTilePosition land = ClassTiles.WorldToTilePos(50.065, -1.075, 13);
            // Tiles are stored as level\x\y.ncv; the cast drops the fractional part of the tile
            // position, so an X of 4071.6 gives folder 4071.
            string tile = Path.Combine(tiles, "13", ((int)land.X).ToString(), (int)land.Y + ".ncv");
            // The message lists every file written, so a failure shows where the tiles went.
            Assert.True(File.Exists(tile), string.Join(", ", Directory.GetFiles(tiles, "*", SearchOption.AllDirectories)));
            Assert.Equal(tiles, Ui(() => Part<Label>("labelTileCacheFolder").Text));

            // Displayed, the land area is drawn on the plot.
            Ui(() => form.DisplayLocation(50.065, -1.075, 13));
            // The plot centre is where DisplayLocation placed the land position.
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            Bitmap before = PlotterReach.PlotImage(program);
            // Opening Tiles > NCV enables Display for the tile folder chosen since the start.
            Ui(() =>
            {
                Menu("menuNcvTiles").ShowDropDown();
                Menu("menuNcvTiles").HideDropDown();
                Menu("menuTilesDisplayNCV").PerformClick();
            });
            Assert.True(Ui(() => Menu("menuTilesDisplayNCV").Checked));
            Assert.Equal(Path.GetFileName(tiles), Ui(() => PlotterReach.Field<ToolStripTextBox>(form, "textBoxNcvTilesToView").Text));
            // The condition asks for more than 100 differences in the 20 by 20 square centred on
            // the plot, compared with the image taken before display was turned on.
            PlotterReach.PlotImage(program, after => PlotterReach.Differences(before, after, new Rectangle(c.X - 10, c.Y - 10, 20, 20)) > 100);
        }
        [Fact]
        public void ATileWhollyInsideAnAreaIsWrittenFilled()
        {
            MakeEncBinFiles();
            MakeTiles(Path.Combine(bins, "Areas", "DEPARE_MS.ncvBin"));

            // A tile of open sea, all inside the depth area.
            ClassTilePosition sea = ClassTiles.WorldToTilePos(50.07, -1.03, 13);
            string tile = Path.Combine(tiles, "13", ((int)sea.X).ToString(), (int)sea.Y + ".ncv");
            Assert.True(File.Exists(tile), string.Join(", ", Directory.GetFiles(tiles, "*", SearchOption.AllDirectories)));
            ClassNcvTile ncv = new ClassNcvTile();
            Assert.True(ncv.FileOpen(tile));
            // Assert.Single fails unless the tile holds exactly one area, and returns that area so
            // its filled flag can be checked.
            Assert.True(Assert.Single(ncv.Areas).filled);
        }
        [Fact]
        public void ATileSelectedOnThePlotListsItsData()
        {
            MakeEncBinFiles();
            MakeTiles(Path.Combine(bins, "Areas", "LNDARE.ncvBin"));
            opened.Clear();
            Ui(() =>
            {
                form.DisplayLocation(50.065, -1.075, 13);
                Menu("menuNciTileCache").PerformClick();
                ClassForms.formNciTileCache.numericLevel.Value = 13;
                // Choosing NCV and ticking the select box turns the plot into a tile selector; the
                // assertion below checks that the plot's context menu became the NCV selection
                // menu.
                PlotterReach.Field<RadioButton>(ClassForms.formNciTileCache, "radioSelectNcv").Checked = true;
                PlotterReach.Field<CheckBox>(ClassForms.formNciTileCache, "checkBoxSelect").Checked = true;
            });
            try
            {
                Assert.Same(PlotterReach.Field<ContextMenuStrip>(form, "contextNcvTileSelect"), Ui(() => form.plot.ContextMenuStrip));
                Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
                Ui(() => PlotterReach.Click(form, c.X, c.Y));
                // A left click at the centre selects exactly the one level 13 tile under it.
                Assert.Single(ClassTiles.SelectedTileLocations);

                Ui(() =>
                {
                    // The mouse handlers and the menu's Opening handler are called directly by
                    // reflection instead of showing the menu, and this is what enables the tile
                    // list item.
                    PlotterReach.Call(form, "Plot_MouseDown", form.plot, new MouseEventArgs(MouseButtons.Right, 1, c.X, c.Y, 0));
                    PlotterReach.Call(form, "Plot_MouseUp", form.plot, new MouseEventArgs(MouseButtons.Right, 1, c.X, c.Y, 0));
                    PlotterReach.Call(form, "NCV_TilesSelectOpening", PlotterReach.Field<ContextMenuStrip>(form, "contextNcvTileSelect"), new System.ComponentModel.CancelEventArgs());
                });
                Assert.True(Ui(() => Menu("ncvMenuTileList").Enabled));
                string listed = null;
                RunningProgram.Answer(f =>
                {
                    // Any other form is left alone; the list window has its text captured and is
                    // closed, so the click below returns.
                    if (!(f is FormNcvTileDataList)) return null;
                    listed = ((FormNcvTileDataList)f).textBox.Text;
                    f.Close();
                    return "";
                });
                Ui(() => Menu("ncvMenuTileList").PerformClick());
                Assert.Contains("Level 13", listed);
                // A matching line has "a", a number, then LNDARE.
                Assert.Matches(@"a \d+ LNDARE", listed);
            }
            finally
            {
                // The finally block turns the selector off and restores NCI selection even when an
                // assertion fails, so later tests start without a tile selector.
                Ui(() =>
                {
                    Menu("ncvMenuDisableSelector").PerformClick();
                    ClassTiles.SelectedTileLocationsClear();
                    PlotterReach.Field<RadioButton>(ClassForms.formNciTileCache, "radioSelectNci").Checked = true;
                    ClassForms.formNciTileCache.Close();
                });
            }
        }
        [Fact]
        public void TilesAreMadeFromXyzSoundings()
        {
            // Four soundings inside one level 13 tile: lon lat depth (negative down); depths
            // outside 0 to -120 m are left out.
            ClassTilePosition p = ClassTiles.WorldToTilePos(50.065, -1.075, 13);
            // This maps a fractional offset inside the tile to "lon lat" text; for example, (0.3,
            // 0.3) lies 30% of a tile width and height from the tile's corner. The invariant
            // culture keeps the point as the decimal separator.
            Func<double, double, string> at = (dx, dy) =>
            {
                ClassCoordinate c = ClassTiles.TileToWorldPos((int)p.X + dx, (int)p.Y + dy, 13);
                return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F6} {1:F6}", c.lon, c.lat);
            };
            // The scale is recorded so the test can check that making the tiles leaves the view as
            // it was.
            float scale = Ui(() => form.MP.GetScale());
            string xyz = Path.Combine(PlotterReach.NewFolder("xyz"), "survey.xyz");
            // The -3.5 and -12.5 rows are in range; -130 is too deep and 2 is above zero, so only
            // two soundings are expected, listed as positive meters.
            File.WriteAllLines(xyz, new[] { at(0.3, 0.3) + " -3.5", at(0.6, 0.6) + " -12.5", at(0.4, 0.7) + " -130", at(0.7, 0.4) + " 2" });
            Ui(() =>
            {
                Menu("menuNcvTileCache").PerformClick();
                Part<NumericUpDown>("levelMin").Value = 13;
                Part<NumericUpDown>("levelMax").Value = 13;
                ClassRegistry.SetNcvTileCacheFolder(tiles);
            });
            AnswerFolder();
            PlotterReach.AnswerFile(xyz);
            AnswerFolder();
            PlotterReach.AnswerMessage("Verify: Make selected tile files", "Yes");
            Func<string> done = PlotterReach.AnswerMessage("Process SELECTED XYZ-Soundings files");
            Ui(() => Part<ToolStripMenuItem>("menuMakeTilesFromXyzSoundings").PerformClick());
            Assert.Equal("The program finished processing the SELECTED XYZ-Soundings files.", done());

            string tile = Path.Combine(tiles, "13", ((int)p.X).ToString(), (int)p.Y + ".ncv");
            Assert.True(File.Exists(tile), string.Join(", ", Directory.GetFiles(tiles, "*", SearchOption.AllDirectories)));
            ClassNcvTile ncv = new ClassNcvTile();
            Assert.True(ncv.FileOpen(tile));
            string listed = ncv.GetTextRepresentation();
            Assert.Contains("Soundings 2", listed);
            Assert.Contains(" 3.5 meters", listed);
            Assert.Contains(" 12.5 meters", listed);

            // The job gives the view back, and the scale still follows a zoom step.
            Assert.Equal(scale, Ui(() => form.MP.GetScale()));
            Ui(() => PlotterReach.Field<ToolStripButton>(form, "plotButtonZI").PerformClick());
            // One zoom-in step raises the scale by exactly one; ZoomPop then returns to the
            // previous view.
            Assert.Equal(scale + 1, Ui(() => form.MP.GetScale()));
            Ui(() => PlotterReach.Field<ToolStripButton>(form, "plotButtonZoomPop").PerformClick());

            // Displayed, a depth filter that hides the 3.5 m sounding still draws the 12.5 m one
            // after it.
            CheckBox soundings = PlotterReach.Field<CheckBox>(ClassForms.formObjectDisplayFilter, "checkBoxSoundings");
            NumericUpDown shallow = PlotterReach.Field<NumericUpDown>(ClassForms.formObjectDisplayFilter, "numericShallow");
            // These three values are saved so that the finally block can put the filter and the
            // display back for later tests.
            bool soundingsWere = Ui(() => soundings.Checked);
            decimal shallowWas = Ui(() => shallow.Value);
            bool displayed = Ui(() => Menu("menuTilesDisplayNCV").Checked);
            try
            {
                Ui(() =>
                {
                    soundings.Checked = true;
                    // A shallow limit of 20 hides both the 3.5 m and the 12.5 m soundings, which
                    // gives the baseline image with no soundings.
                    shallow.Value = 20;
                    form.DisplayLocation(50.065, -1.075, 13);
                    Menu("menuNcvTiles").ShowDropDown();
                    Menu("menuNcvTiles").HideDropDown();
                    Menu("menuTilesDisplayNCV").PerformClick();
                });
                ClassCoordinate deeper = ClassTiles.TileToWorldPos((int)p.X + 0.6, (int)p.Y + 0.6, 13);
                // d is the screen point of the 12.5 m sounding, placed at tile offset (0.6, 0.6).
                Point d = Ui(() => new Point((int)form.GetXfromLon(deeper.lon), (int)form.GetYfromLat(deeper.lat)));
                program.Pump(1000);
                // The message pump and the idle wait let the tile display finish drawing before
                // the baseline image is taken.
                Plot.Idle(program);
                Bitmap none = PlotterReach.PlotImage(program);
                Ui(() => shallow.Value = 5);
                // With the limit at 5, only the 3.5 m sounding stays hidden, so the 12.5 m one
                // must change the 40 by 40 square around d.
                PlotterReach.PlotImage(program, after => PlotterReach.Differences(none, after, new Rectangle(d.X - 20, d.Y - 20, 40, 40)) > 10);
            }
            finally
            {
                Ui(() =>
                {
                    shallow.Value = shallowWas;
                    soundings.Checked = soundingsWere;
                    // The display item is clicked only when its state differs from before, since a
                    // click toggles it.
                    if (Menu("menuTilesDisplayNCV").Checked != displayed) Menu("menuTilesDisplayNCV").PerformClick();
                });
            }
        }
        [Fact]
        public void AScriptMadeFromTheEncsIsSavedReadAgainAndMakesTheTiles()
        {
            MakeEncBinFiles();
            opened.Clear();
            Ui(() =>
            {
                Part<NumericUpDown>("levelMin").Value = 13;
                Part<NumericUpDown>("levelMax").Value = 13;
                ClassRegistry.SetNcvTileCacheFolder(tiles);
            });
            string script = Path.Combine(PlotterReach.NewFolder("scripts"), "test.ncvScript");
            string[] rows = null;

            // The script window is modal: the user's steps in it are queued to it once it shows.
            bool started = false;
            RunningProgram.Answer(f =>
            {
                // The started flag makes the handler act only on the first script window; the
                // window shown later in the test is left to the second handler.
                if (!(f is FormNcvScript) || started) return null;
                started = true;
                FormNcvScript scriptForm = (FormNcvScript)f;
                // BeginInvoke posts the steps to the modal window's message loop, so they run
                // after the window has shown, while the menu click that opened it is still
                // waiting.
                f.BeginInvoke((Action)(() =>
                {
                    // Make default script: the folder browser shows the folder of the test ENC.
                    PlotterReach.Field<FolderBrowserDialog>(scriptForm, "encFolderBrowserDialog").SelectedPath = charts;
                    PlotterReach.Field<ToolStripMenuItem>(scriptForm, "makeDefaultScriptToolStripMenuItem").PerformClick();
                    // The file answer is queued before Save As, whose file dialog takes it.
                    PlotterReach.AnswerFile(script);
                    PlotterReach.Field<ToolStripMenuItem>(scriptForm, "menuFileSaveAs").PerformClick();
                    // Each row becomes acronym-type text such as "LNDARE-A", which is what the
                    // assertions below compare.
                    rows = PlotterReach.Field<DataGridView>(scriptForm, "dataGridView").Rows.Cast<DataGridViewRow>()
                        .Select(r => r.Cells["ColumnAcronym"].Value + "-" + r.Cells["ColumnType"].Value).ToArray();
                    // OK closes the script window, and the tile making continues through the
                    // dialogs queued below.
                    PlotterReach.Field<Button>(scriptForm, "buttonOkay").PerformClick();
                }));
                return null;
            });
            // The queued answers follow the dialog order: a folder browser, confirming the script,
            // two more folder browsers, then confirming the tile making.
            AnswerFolder();
            PlotterReach.AnswerMessage("Verify: Make NCV Script from ENC objects", "Yes");
            AnswerFolder();
            AnswerFolder();
            PlotterReach.AnswerMessage("Verify: Make NCV tiles", "Yes");
            Func<string> done = PlotterReach.AnswerMessage("Process ALL ENC bin-files");
            Ui(() => Part<ToolStripMenuItem>("menuMakeTilesFromScript").PerformClick());

            Assert.Contains("LNDARE-A", rows);
            Assert.Contains("DEPCNT-L", rows);
            Assert.Contains("BOYLAT-P", rows);
            // The saved script file must name LNDARE, so the script was written to disk.
            Assert.Contains("LNDARE", File.ReadAllText(script));
            Assert.Equal("The program finished processing ALL ENC bin-files.", done());
            ClassTilePosition land = ClassTiles.WorldToTilePos(50.065, -1.075, 13);
            ClassNcvTile ncv = new ClassNcvTile();
            Assert.True(ncv.FileOpen(Path.Combine(tiles, "13", ((int)land.X).ToString(), (int)land.Y + ".ncv")));
            Assert.Matches(@"a \d+ LNDARE", ncv.GetTextRepresentation());

            // The next time, the script window opens the saved script; New makes one from the
            // bin-files of a folder.
            string[] reopened = null, renewed = null;
            RunningProgram.Answer(f =>
            {
                // The reopened flag makes this handler act only once; the grid is read as soon as
                // the window shows, before any step changes it.
                if (!(f is FormNcvScript) || reopened != null) return null;
                FormNcvScript scriptForm = (FormNcvScript)f;
                DataGridView grid = PlotterReach.Field<DataGridView>(scriptForm, "dataGridView");
                reopened = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ColumnAcronym"].Value + "-" + r.Cells["ColumnType"].Value).ToArray();
                f.BeginInvoke((Action)(() =>
                {
                    PlotterReach.Field<FolderBrowserDialog>(scriptForm, "folderBrowserDialog").SelectedPath = bins;
                    object settings = PlotterReach.Field<object>(scriptForm, "formSettings");
                    // BinFolder is set by reflection on the window's settings object, next to the
                    // dialog path, before New reads the folder.
                    settings.GetType().GetProperty("BinFolder").SetValue(settings, bins);
                    AnswerFolder();
                    PlotterReach.AnswerMessage("Verify the selected bin-file folder", "Yes");
                    // The file answer picks SCAMIN.xml in the bin folder during the New command.
                    PlotterReach.AnswerFile(Path.Combine(bins, "SCAMIN.xml"));
                    PlotterReach.Field<ToolStripMenuItem>(scriptForm, "menuFileNew").PerformClick();
                    renewed = grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["ColumnAcronym"].Value + "-" + r.Cells["ColumnType"].Value).ToArray();
                    // Answering No to the changed-data prompt before Close keeps the new rows from
                    // replacing the saved script.
                    PlotterReach.AnswerMessage("The NCV script data has changed", "No");
                    PlotterReach.Field<Button>(scriptForm, "buttonClose").PerformClick();
                }));
                return null;
            });
            Ui(() => Part<ToolStripMenuItem>("menuMakeTilesFromScript").PerformClick());
            // Equal rows show that the saved script was read back unchanged.
            Assert.Equal(rows, reopened);
            Assert.Contains("LNDARE-A", renewed);
            // SOUNDG-S comes from the bin-files, so New built the rows from the folder and not
            // from the saved script.
            Assert.Contains("SOUNDG-S", renewed);
        }
        [Fact]
        public void BinFilesAreDrawnForInspectionAndTheBitmapViewerShows()
        {
            MakeEncBinFiles();
            // Without the chart on the plot, only the drawn bin-file shows there.
            Ui(() => opened.ForEach(chart => form.FileClose(chart)));
            opened.Clear();
            Ui(() => form.DisplayLocation(50.065, -1.075, 13));
            Plot.Idle(program);
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            Bitmap before = PlotterReach.PlotImage(program);

            AnswerFolder();
            PlotterReach.AnswerFile(Path.Combine(bins, "Areas", "LNDARE.ncvBin"));
            Ui(() => Part<ToolStripMenuItem>("menuDrawEncObjectFiles").PerformClick());
            // The bitmap is copied at once, so later redraws of the plot image do not change what
            // is compared.
            Bitmap drawn = Ui(() => new Bitmap(form.plot.Image));
            Assert.True(PlotterReach.Differences(before, drawn, new Rectangle(c.X - 10, c.Y - 10, 20, 20)) > 100);

            Ui(() => Part<ToolStripMenuItem>("toolsShowBitmap").PerformClick());
            // The first click opens the bitmap viewer; the second one, below, leaves the form's
            // viewer field null.
            Assert.True(Ui(() => cache.formTileBitmap != null && cache.formTileBitmap.Visible));
            Ui(() => Part<ToolStripMenuItem>("toolsShowBitmap").PerformClick());
            Assert.Null(Ui(() => cache.formTileBitmap));
        }
    }
}

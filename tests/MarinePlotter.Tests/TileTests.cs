/*
 * Checks the plotter's web tile features end to end against a tile server the tests run
 * themselves. TileSource registers a throwaway source: it writes an .attribution file whose
 * command points at a loopback HttpListener, sets the source's cache folder, and serves plain
 * single-colour 256-pixel PNGs for z/x/y paths, logging every request path. Tests write tiles
 * straight into that folder or let the program download them, then check files on disk, the
 * request log, dialog texts and the colour at the plot centre. Dialogs are answered by handlers
 * queued with RunningProgram.Answer before the action that opens them and cleared after it, and
 * every test puts back the selections, modes and form states it changed in finally blocks or in
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Basic (web) tiles: display, downloads for the view, automatically, along a rectangle trace
    /// and by whole levels, deleting, the tile cache scan and its report, attribution links, going
    /// to a z/x/y tile and the tile server form.
    /// </summary>
    [Collection("Program")]
    public class TileTests
    {
        /// <summary>
        /// The running program shared by the "Program" collection, whose tests xUnit runs one at a
        /// time.
        /// </summary>
        private readonly RunningProgram program;

        public TileTests(RunningProgram program)
        {
            this.program = program;
            // Waits until the program has started before any test touches its forms.
            Reach.WaitStarted(program);
        }

        /// <summary>
        /// Runs a function on the program's UI thread through Reach and returns its value.
        /// </summary>
        private T Ui<T>(Func<T> f) => Reach.Ui(program, f);

        /// <summary>
        /// Runs an action on the program's UI thread through Reach.
        /// </summary>
        private void Ui(Action a) => Reach.Ui(program, a);

        [Fact]
        public void TileArithmeticFollowsTheSlippyMapGrid()
        {
            // At level 1 the grid is 2 by 2 tiles, so 0 N, 0 E falls on the corner all four share,
            // position 1.0, 1.0.
            ClassTilePosition centre = ClassTiles.WorldToTilePos(0, 0, 1);
            Assert.Equal(1.0, centre.X, 9);
            Assert.Equal(1.0, centre.Y, 9);

            // Level 10 has 1024 columns: (−0.12 + 180) / 360 × 1024 ≈ 511.66, so the column is
            // 511; 51.5 N falls in row 340.
            ClassTilePosition london = ClassTiles.WorldToTilePos(51.5, -0.12, 10);
            Assert.Equal(511, (int)london.X);
            Assert.Equal(340, (int)london.Y);
            // Rows counted from the south (TMS) mirror the row.
            Assert.Equal(1024 - 340 - 1, (int)ClassTiles.WorldToTilePos(51.5, -0.12, 10, true).Y);

            // The grid's north-west corner lies at the Web Mercator latitude limit of about
            // 85.0511 and at longitude −180.
            ClassCoordinate corner = ClassTiles.TileToWorldPos(0, 0, 3);
            Assert.Equal(85.0511, corner.lat, 4);
            Assert.Equal(-180.0, corner.lon, 9);
            // Turning the fractional position back must give the original point to nine decimals.
            ClassCoordinate back = ClassTiles.TileToWorldPos(london.X, london.Y, 10);
            Assert.Equal(51.5, back.lat, 9);
            Assert.Equal(-0.12, back.lon, 9);
            // The poles stay on the grid.
            Assert.Equal(0.0, ClassTiles.WorldToTilePos(90, 0, 4).Y, 6);
        }

        [Fact]
        public void BasicTilesOfTheChosenSourceAreDrawnUnderTheCharts()
        {
            // The server's colour differs from the colour of the tiles written to disk, so a
            // centre pixel of the written colour shows the cached tiles were drawn.
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 6))
            {
                // Tiles of the view's level 6 are written around its centre.
                source.WriteViewTiles(6, Color.FromArgb(255, 200, 30, 60));
                try
                {
                    source.Display(true);
                    // Drawing runs in the background, so the centre pixel is polled for up to 20.
                    RunningProgram.WaitUntil(() => source.CentrePixel() == Color.FromArgb(255, 200, 30, 60).ToArgb(), 20);

                    source.Display(false);
                    // Turning the display off must take the tile colour away from the centre
                    // pixel.
                    RunningProgram.WaitUntil(() => source.CentrePixel() != Color.FromArgb(255, 200, 30, 60).ToArgb(), 20);
                }
                finally
                {
                    // Display(false) again here, so a failed wait never leaves the test source
                    // displayed.
                    source.Display(false);
                }
            }
        }

        // I4: Tiles > Download missing tiles fetches the view's tiles from the source's server in
        // one pass; a tile the server does not have is remembered and not asked for again.
        [Fact]
        public void MissingTilesOfTheViewAreDownloadedFromTheSourcesServer()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 5))
            {
                try
                {
                    source.Display(true);
                    ClassTilePosition centre = ClassTiles.WorldToTilePos(50, 1, 5);
                    // The row below the centre tile is the one the server answers with 404.
                    int missingRow = (int)centre.Y + 1;
                    // The server thread reads NotFound for every request it gets.
                    source.NotFound = (z, x, y) => y == missingRow;
                    Web.WaitConnected();

                    // The new-tile count before the download lets the test check that it grew.
                    int newTiles = ClassTiles.CountNewTiles;
                    // Waiting for idle keeps a queued redraw from running during the download.
                    Reach.WaitIdle(program);
                    Ui(() => Reach.Click(program.Form, "menuTileDownloadNew"));
                    string file = source.TilePath(5, (int)centre.X, (int)centre.Y);
                    // The download runs in the background: the test waits for the centre tile's
                    // file and for the cache manager to leave its Missing mode, which marks the
                    // end of the pass.
                    RunningProgram.WaitUntil(() => File.Exists(file) && !Ui(() => ClassForms.formTileCacheManager.IsButtonMissingChecked()), 60);
                    // Once downloaded, the centre tile is drawn, so the centre pixel takes the
                    // server's colour.
                    RunningProgram.WaitUntil(() => source.CentrePixel() == source.Colour.ToArgb(), 20);

                    using (var tile = new Bitmap(file))
                    {
                        // The middle pixel, 128, 128 of a 256 × 256 tile, must carry the colour
                        // the server painted.
                        Assert.Equal(source.Colour.ToArgb(), tile.GetPixel(128, 128).ToArgb());
                    }
                    Assert.True(ClassTiles.CountNewTiles > newTiles);
                    // The request path is /z/x/y.png, the order the attribution command's
                    // {3}/{1}/{2} gives.
                    Assert.Contains("/5/" + (int)centre.X + "/" + (int)centre.Y + ".png", source.Requests);
                    string missing = source.TilePath(5, (int)centre.X, missingRow);
                    Assert.False(File.Exists(missing));
                    // The 404 must be recorded as a not-found tile for that source, level and
                    // position.
                    Assert.True(ClassTiles.TileNotFoundExists(new ClassTileDownloadParameters("", missing, source.Name, 0, 0, new ClassTilePosition(centre.X, missingRow), 5)));
                    // The missing tile was asked for once in the first pass.
                    int asked = source.Requests.Count(r => r == "/5/" + (int)centre.X + "/" + missingRow + ".png");
                    Assert.Equal(1, asked);

                    Reach.WaitIdle(program);
                    Ui(() => Reach.Click(program.Form, "menuTileDownloadNew"));
                    RunningProgram.WaitUntil(() => !Ui(() => ClassForms.formTileCacheManager.IsButtonMissingChecked()), 60);
                    // A second pass must not ask for the remembered missing tile; its request
                    // count stays the same.
                    Assert.Equal(asked, source.Requests.Count(r => r == "/5/" + (int)centre.X + "/" + missingRow + ".png"));
                }
                finally
                {
                    // Whatever happened, the cache manager goes back to no mode and the source
                    // stops being drawn.
                    Ui(() => ClassForms.formTileCacheManager.SetButtonNone(true));
                    source.Display(false);
                }
            }
        }

        // I34: a missing GoogleMaps tile is asked for at the address its shipped command builds
        // (a server of the list in {0}, the version in {4}) instead of failing with Error0141. The
        // web browser cannot load the page here, so the download is stopped with [Stop].
        [Fact]
        public void MissingGoogleMapsTilesAreAskedForAtTheCommandsAddress()
        {
            using (new View(program, 50, 1, 5))
            {
                // The selected basic source and whether basic tiles were displayed are kept for
                // the finally block.
                string basic = Ui(() => (string)program.Form.tilesBasicList.SelectedItem);
                bool displayed = Ui(() => program.Form.menuTilesDisplayBasic.Checked);
                // The wait label shows the address being downloaded.
                Label wait = Reach.Get<Label>(program.Form, "labelWait");
                try
                {
                    Web.WaitConnected();
                    Ui(() =>
                    {
                        // GoogleMaps is chosen in the basic list, and basic display turned on if
                        // it was off.
                        program.Form.tilesBasicList.SelectedItem = "GoogleMaps";
                        if (!program.Form.menuTilesDisplayBasic.Checked) program.Form.menuTilesDisplayBasic.PerformClick();
                    });
                    Reach.WaitIdle(program);
                    // The click is queued with BeginInvoke, so the Ui call returns at once and the
                    // test can poll the wait label while the download runs.
                    Ui(() => program.Form.BeginInvoke((Action)(() => Reach.Click(program.Form, "menuTileDownloadNew"))));
                    // The pattern: "Downloading ", a loopback address with an optional port 8090,
                    // the /kh path, the version constant, then an x and a y of digits and z=5.
                    string address = @"^Downloading http://127\.0\.0\.1(:8090)?/kh\?v=" + FormMarinePlotter.GoogleMapsTileVersion + @"&&x=\d+&y=\d+&z=5$";
                    // The label text is matched after its doubled ampersands are collapsed into
                    // single ones, polling for up to 30.
                    RunningProgram.WaitUntil(() => System.Text.RegularExpressions.Regex.IsMatch(Ui(() => wait.Text).Replace("&&", "&"), address), 30);
                    // The page cannot load here, so the activity is stopped with the Stop button.
                    Ui(() => Reach.Get<Button>(program.Form, "buttonStopActivity").PerformClick());
                    Reach.WaitIdle(program);
                    // The error log must not hold Error0141: the tile was asked for instead of
                    // failing.
                    Assert.DoesNotContain("Error0141", TestMcgCharts.ErrorLog());
                }
                finally
                {
                    Ui(() =>
                    {
                        // Hides the browser form the download brought up and returns the cache
                        // manager to no mode.
                        ClassForms.formWebBrowser.Hide();
                        ClassForms.formTileCacheManager.SetButtonNone(true);
                        program.Form.ShouldTerminate(false);
                        // Puts back the basic source, and clicks the display item only when its
                        // state differs, since it toggles.
                        program.Form.tilesBasicList.SelectedItem = basic;
                        if (program.Form.menuTilesDisplayBasic.Checked != displayed) program.Form.menuTilesDisplayBasic.PerformClick();
                    });
                }
            }
        }

        // I5: Tiles > Download tiles automatically fetches the tiles of each new view from the
        // source's server until it is turned off. A source other than GoogleMaps (whose tiles come
        // through the web browser, which cannot load a page here) is offered it while it is drawn
        // as the NCI tiles: chosen in Tiles > NCI > Select tiles to view, in a group of its own.
        [Fact]
        public void TilesAreDownloadedAutomaticallyWhileTheViewMoves()
        {
            FormNciTileCacheSelector selector = ClassForms.formNciTileCacheSelector;
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new RegistrySnapshot())
            using (new View(program, 50, 1, 5))
            {
                try
                {
                    // Automatic download must start disabled.
                    Assert.False(Ui(() => Reach.Get<ToolStripMenuItem>(program.Form, "menuTileDownloadAutomatically").Enabled));
                    // The NCI tile cache folder is pointed at the source's folder, where the
                    // selector's folder browser then starts.
                    ClassRegistry.SetNciTileCacheFolder(source.Folder);
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "menuSelectTilesToView");
                        // A new group, "Automatic download", keeps the test source apart from any
                        // existing NCI group.
                        Reach.Get<ToolStripComboBox>(selector, "comboBoxGroup").Text = "Automatic download";
                        Reach.Get<ToolStripButton>(selector, "buttonGroupAdd").PerformClick();
                    });
                    // The file dialog of Add source is answered with the test source's attribution
                    // file.
                    PlotterReach.AnswerFile(Path.Combine(ClassFolders.GetAttributionFolder(), source.Name + ".attribution"));
                    Ui(() => Reach.Get<Button>(selector, "buttonAddSource").PerformClick());
                    // The folder column browses for the tile folder, starting at the NCI tile folder.
                    RunningProgram.Answer(f => f.GetType().Name.Contains("FolderBrowser") || f.Text.Contains("Browse") ? "OK" : null);
                    Ui(() =>
                    {
                        DataGridView grid = Reach.Get<DataGridView>(selector, "dataGridView");
                        // The cell click handler is called for the folder column of the first row,
                        // which brings up the folder browser.
                        Reach.Call(selector, "DataGridView_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["ColumnFolder"].Index, 0));
                        grid.ClearSelection();
                        // The current cell is moved to the source column before the selector
                        // closes.
                        grid.CurrentCell = grid.Rows[0].Cells["ColumnSource"];
                        selector.Close();
                    });
                    RunningProgram.ClearAnswers();
                    // Turning NCI display on draws the test source, which the assertion before had
                    // required for automatic download.
                    CatalogueUi.Click(program, "menuTilesDisplayNCI");
                    Web.WaitConnected();
                    Reach.WaitIdle(program);

                    CatalogueUi.Click(program, "menuTileDownloadAutomatically");
                    Assert.True(ClassTiles.bAutomaticDownload);
                    // At level 5, 1 E is column 16 and 40 E column 19 ((40 + 180) / 360 × 32 =
                    // 19.56), so each move needs its own centre tile.
                    foreach (double lon in new[] { 1.0, 40.0 })
                    {
                        Ui(() => { program.Form.SetCenter(50, lon, true); program.Form.ShouldRedraw(); });
                        ClassTilePosition centre = ClassTiles.WorldToTilePos(50, lon, 5);
                        // Waits up to 60 for each new view's centre tile to be written.
                        RunningProgram.WaitUntil(() => File.Exists(source.TilePath(5, (int)centre.X, (int)centre.Y)), 60);
                    }

                    Reach.WaitIdle(program);
                    CatalogueUi.Click(program, "menuTileDownloadAutomatically");
                    Assert.False(ClassTiles.bAutomaticDownload);
                    // Turning automatic download off must also end the cache manager's Missing
                    // mode.
                    Assert.False(Ui(() => ClassForms.formTileCacheManager.IsButtonMissingChecked()));
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                    Ui(() =>
                    {
                        // Automatic download and NCI display are turned off only if still on,
                        // since the menu click toggles.
                        if (ClassTiles.bAutomaticDownload) Reach.Click(program.Form, "menuTileDownloadAutomatically");
                        if (program.Form.menuTilesDisplayNCI.Checked) program.Form.DisplayTilesNCI(false);
                    });
                    // The group is deleted only when it exists; its delete confirmation is
                    // answered Yes.
                    if (Ui(() => ClassNciGroup.Exists("Automatic download")))
                    {
                        RunningProgram.Answer(f => f.Text == "Verify: Delete NCI tile group" ? "Yes" : null);
                        Ui(() =>
                        {
                            selector.Show();
                            Reach.Get<ToolStripComboBox>(selector, "comboBoxGroup").SelectedItem = "Automatic download";
                            Reach.Get<ToolStripButton>(selector, "buttonGroupDelete").PerformClick();
                            selector.Close();
                        });
                    }
                    Reach.WaitIdle(program);
                }
            }
        }

        // I9: the tile cache manager's whole-level download fetches every tile of the chosen levels.
        [Fact]
        public void WholeLevelsAreDownloadedFromTheSourcesServer()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            {
                Web.WaitConnected();
                // A redraw still queued (the last test's view) would run when the dialog opens and
                // end the Missing mode.
                Reach.WaitIdle(program);
                // Set to true when the confirmation is answered, which the test then asserts.
                bool asked = false;
                RunningProgram.Answer(f =>
                {
                    // The level dialog ticks the item at index 1, which the later assertions tie
                    // to level 1, and closes with Okay.
                    if (!(f is FormTileCacheDownloadBasicTiles)) return null;
                    Reach.Get<CheckedListBox>(f, "checkedListBoxLevels").SetItemChecked(1, true);
                    return "Okay";
                });
                // Only the basic tile set confirmation is answered Yes.
                RunningProgram.Answer(f => f.Text == "Verify download of basic tile set" ? StartupTests.Said(ref asked, "Yes") : null);
                try
                {
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "tileBasicCacheManager");
                        // Missing mode is set before the whole-level download starts.
                        ClassForms.formTileCacheManager.SetButtonMissing(true);
                        Reach.Get<Button>(ClassForms.formTileCacheManager, "buttonDownloadLevels").PerformClick();
                    });
                    Assert.True(asked);
                    // Level 1 has 2 × 2 tiles, columns and rows 0 and 1, and all four must be on
                    // disk.
                    foreach (int x in new[] { 0, 1 })
                    {
                        foreach (int y in new[] { 0, 1 })
                        {
                            Assert.True(File.Exists(source.TilePath(1, x, y)), "tile 1/" + x + "/" + y);
                        }
                    }
                    // Exactly four requests, all for level 1, and none for any other level.
                    Assert.Equal(4, source.Requests.Count(r => r.StartsWith("/1/")));
                    Assert.DoesNotContain(source.Requests, r => !r.StartsWith("/1/"));
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                    Ui(() =>
                    {
                        // Back to no mode, with the manager hidden.
                        ClassForms.formTileCacheManager.SetButtonNone(true);
                        ClassForms.formTileCacheManager.Hide();
                    });
                }
            }
        }

        [Fact]
        public void DeletingTilesRemovesTheViewsTilesOnlyWhenConfirmed()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 6))
            {
                // The view centre at 50 N, 1 E, level 6, gives the tile whose file is watched.
                ClassTilePosition centre = ClassTiles.WorldToTilePos(50, 1, 6);
                string file = source.TilePath(6, (int)centre.X, (int)centre.Y);
                // A tile at level 7 is written too; the delete must leave it.
                string other = source.TilePath(7, 10, 10);
                source.WriteViewTiles(6, Color.Blue);
                source.WriteTile(7, 10, 10, Color.Blue);
                FormTileCacheManager manager = ClassForms.formTileCacheManager;
                // The trace method checked at the start is kept for the finally block.
                RadioButton method = Ui(() => new[] { manager.buttonUseRectangle, manager.buttonUseWaypoints, manager.buttonUseTracer, manager.buttonUseCoastline, manager.buttonUseENC, manager.buttonUseMCG }.First(r => r.Checked));
                try
                {
                    source.Display(true);
                    Reach.WaitIdle(program);
                    // Answering No to the confirmation must leave the tile on disk.
                    RunningProgram.Answer(f => "No");
                    Ui(() => Reach.Click(program.Form, "menuTileDownloadDelete"));
                    RunningProgram.ClearAnswers();
                    Assert.True(File.Exists(file));

                    // A rectangle traced before, away from the view, no longer limits the delete
                    // once the trace method is Coastline again.
                    Ui(() =>
                    {
                        // Rectangle is chosen and given a rectangle near 10 N, 0.5 to 1 E, far
                        // from the view, then the method is set back to Coastline.
                        manager.buttonUseRectangle.Checked = true;
                        ClassTiles.DownloadRectangle = new ClassRectangleLatLon(10.5, 0.5, 10, 1, "");
                        manager.buttonUseCoastline.Checked = true;
                    });
                    Reach.WaitIdle(program);
                    RunningProgram.Answer(f => "Yes");
                    Ui(() => Reach.Click(program.Form, "menuTileDownloadDelete"));
                    RunningProgram.ClearAnswers();
                    // Deleting runs in the background: waits for the file to go, then for the
                    // Delete mode to end.
                    RunningProgram.WaitUntil(() => !File.Exists(file), 60);
                    RunningProgram.WaitUntil(() => !Ui(() => ClassForms.formTileCacheManager.IsButtonDeleteChecked()), 30);
                    // Only the view's level is touched, and nothing is asked of the server.
                    Assert.True(File.Exists(other));
                    // The delete sends no request to the server.
                    Assert.Empty(source.Requests);
                }
                finally
                {
                    Ui(() =>
                    {
                        ClassTiles.DownloadRectangle = null;
                        method.Checked = true;
                        manager.SetButtonNone(true);
                    });
                    source.Display(false);
                }
            }
        }

        [Fact]
        public void ARectangleTraceDownloadsTheRectanglesTilesLevelByLevel()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 4))
            {
                FormTileCacheManager manager = ClassForms.formTileCacheManager;
                // A trace of a source other than GoogleMaps keeps its place by the tile's file in
                // the NCI tile cache, so the cache folder must be set.
                string nci = ClassRegistry.GetNciTileCacheFolder();
                // The rate and level range are kept for the finally block.
                decimal rate = Ui(() => manager.numericRate.Value), min = Ui(() => manager.tileMinLevel.Value), max = Ui(() => manager.tileMaxLevel.Value);
                bool useRectangle = Ui(() => manager.buttonUseRectangle.Checked);
                RadioButton method = Ui(() => new[] { manager.buttonUseRectangle, manager.buttonUseWaypoints, manager.buttonUseTracer, manager.buttonUseCoastline, manager.buttonUseENC, manager.buttonUseMCG }.First(r => r.Checked));
                try
                {
                    // Only when no NCI cache folder is set is a temporary one used; the finally
                    // block then removes the value again.
                    if (string.IsNullOrWhiteSpace(nci)) ClassRegistry.SetNciTileCacheFolder(Temp.Folder());
                    // The trace is watched with the source's tiles drawn: the plot's scale list then
                    // holds the tile levels the trace steps through.
                    source.Display(true);
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "tileBasicCacheManager");
                        // Rate 20 and levels 2 to 3, both below the view's level 4.
                        manager.numericRate.Value = 20;
                        manager.tileMaxLevel.Value = 3;
                        manager.tileMinLevel.Value = 2;
                        manager.buttonUseRectangle.Checked = true;
                        // The rectangle spans 49.5 to 50.5 N and 0.5 to 1.5 E.
                        ClassTiles.DownloadRectangle = new ClassRectangleLatLon(50.5, 0.5, 49.5, 1.5, "");
                    });
                    Reach.WaitIdle(program);
                    var answers = new List<string>();
                    // Three handlers, each recording every dialog title: the window size question
                    // is answered No, the sanity and ready-to-start questions Yes.
                    RunningProgram.Answer(f => { answers.Add(f.Text); return f.Text.Contains("window size") ? "No" : null; });
                    RunningProgram.Answer(f => { answers.Add(f.Text); return f.Text.Contains("sanity") ? "Yes" : null; });
                    RunningProgram.Answer(f => { answers.Add(f.Text); return f.Text.Contains("ready to start") ? "Yes" : null; });
                    Ui(() =>
                    {
                        // Missing mode, then the trace starts.
                        manager.SetButtonMissing(true);
                        Reach.Get<Button>(manager, "buttonTraceStart").PerformClick();
                    });
                    RunningProgram.ClearAnswers();

                    var wanted = new List<string>();
                    // Builds the expected files: every tile between the rectangle's north-west and
                    // south-east corners at each level, e.g. at level 2 both 0.5 and 1.5 E give
                    // column 2 (180.5 / 360 × 4 ≈ 2.005).
                    foreach (int z in new[] { 2, 3 })
                    {
                        ClassTilePosition nw = ClassTiles.WorldToTilePos(50.5, 0.5, z), se = ClassTiles.WorldToTilePos(49.5, 1.5, z);
                        for (int x = (int)nw.X; x <= (int)se.X; x++)
                        {
                            for (int y = (int)nw.Y; y <= (int)se.Y; y++)
                            {
                                wanted.Add(source.TilePath(z, x, y));
                            }
                        }
                    }
                    // The last downloads of the trace may still be on their way.
                    RunningProgram.WaitUntil(() => wanted.All(File.Exists), 30);
                    // Neither the view's level 4 nor level 1 may be asked for.
                    Assert.DoesNotContain(source.Requests, r => r.StartsWith("/4/") || r.StartsWith("/1/"));
                    // The trace puts the view back where it started.
                    Assert.Equal(4f, Ui(() => program.Form.MP.GetScale()));
                }
                finally
                {
                    Ui(() =>
                    {
                        ClassTiles.DownloadRectangle = null;
                        manager.SetButtonNone(true);
                        // The level range, rate and trace method are put back and the manager
                        // hidden.
                        manager.tileMinLevel.Value = min;
                        manager.tileMaxLevel.Value = max;
                        manager.numericRate.Value = rate;
                        method.Checked = true;
                        manager.Hide();
                    });
                    source.Display(false);
                    if (string.IsNullOrWhiteSpace(nci))
                    {
                        // When the test set the NCI folder, that registry value is removed; false
                        // means no error if it is already gone.
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\Harbourlight Labs\MarinePlotter", true))
                        {
                            key.DeleteValue("NciTileCache", false);
                        }
                    }
                }
            }
        }

        [Fact]
        public void TheCacheScanReportsAndDeletesTheTilesItFinds()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 3))
            {
                FormTileCacheScanner scanner = ClassForms.formTileCacheScanner;
                ListView levels = Reach.Get<ListView>(scanner, "listViewLevels");
                // Two red tiles at level 3 and one at level 4; the transparent level 4 tile is the
                // blank one.
                source.WriteTile(3, 4, 2, Color.Red);
                source.WriteTile(3, 4, 3, Color.Red);
                source.WriteTile(4, 8, 5, Color.Red);
                source.WriteTile(4, 8, 6, Color.Transparent);
                // The checked state of every level item is kept for the finally block.
                bool[] checkedBefore = Ui(() => levels.Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray());
                try
                {
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "menuScanAllTiles");
                        Reach.Get<ComboBox>(scanner, "comboBoxSource").SelectedItem = source.Name;
                        // Only the items at indexes 3 and 4 are ticked, the levels of the written
                        // tiles.
                        foreach (ListViewItem item in levels.Items) item.Checked = item.Index == 3 || item.Index == 4;
                    });
                    string report = null;
                    // The report's text is captured and the box answered OK.
                    RunningProgram.Answer(f => { report = Targets.Text(f); return "OK"; });
                    Ui(() => Reach.Get<Button>(scanner, "buttonScan").PerformClick());
                    RunningProgram.ClearAnswers();
                    // All four tiles written are found.
                    Assert.Contains("Tiles found 4 of 4 tiles scanned.", report);
                    Assert.Contains("Level 3: 2 tiles", report);
                    Assert.Contains("Level 4: 2 tiles", report);
                    // Keys are two-digit level, six-digit column and six-digit row, e.g. level 3,
                    // column 4, row 2 gives "03,000004,000002", in this order.
                    Assert.Equal(new[] { "03,000004,000002", "03,000004,000003", "04,000008,000005", "04,000008,000006" },
                        Ui(() => ClassTiles.ScannedTileLocationList.Keys.ToArray()));

                    // Deleting blanks keeps the tiles that show something.
                    Ui(() => Reach.Get<Button>(scanner, "buttonSelectWorld").PerformClick());
                    // The confirmation is answered Yes and the report that follows OK.
                    RunningProgram.Answer(f => "Yes");
                    RunningProgram.Answer(f => "OK");
                    Ui(() => Reach.Get<Button>(scanner, "buttonDeleteBlanks").PerformClick());
                    RunningProgram.ClearAnswers();
                    // Only the transparent tile counts as blank.
                    Assert.False(File.Exists(source.TilePath(4, 8, 6)));
                    Assert.True(File.Exists(source.TilePath(4, 8, 5)));

                    // A delete clears the area it used, so the next one asks for it again.
                    Ui(() => Reach.Get<Button>(scanner, "buttonSelectWorld").PerformClick());
                    RunningProgram.Answer(f => "Yes");
                    RunningProgram.Answer(f => "OK");
                    Ui(() => Reach.Get<Button>(scanner, "buttonDelete").PerformClick());
                    RunningProgram.ClearAnswers();
                    Assert.False(File.Exists(source.TilePath(3, 4, 2)));
                    // Every scanned tile is gone after the full delete.
                    Assert.False(File.Exists(source.TilePath(4, 8, 5)));
                }
                finally
                {
                    Ui(() =>
                    {
                        // Clears the scan, puts back each level's checked state and hides the
                        // scanner.
                        Reach.Get<Button>(scanner, "buttonClear").PerformClick();
                        for (int i = 0; i < checkedBefore.Length; i++) levels.Items[i].Checked = checkedBefore[i];
                        scanner.Hide();
                    });
                    RunningProgram.ClearAnswers();
                }
            }
        }

        [Fact]
        public void AttributionLinksListTheDrawnSourcesLinks()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            using (new View(program, 50, 1, 6))
            {
                FormAttributionLinks links = ClassForms.formAttributionLinks;
                try
                {
                    source.Display(true);
                    Ui(() => Reach.Get<Button>(program.Form, "buttonShowAttributionLinks").PerformClick());
                    // Finds the link for the test source among the panel's links, or null.
                    LinkLabel link = Ui(() => Reach.Get<FlowLayoutPanel>(links, "flowLayoutPanelLinks").Controls.OfType<LinkLabel>().FirstOrDefault(l => l.Text.StartsWith(source.Name)));
                    Assert.True(Ui(() => links.Visible));
                    Assert.NotNull(link);
                    // The link reads the source name, ": " and its URL.
                    Assert.Equal(source.Name + ": " + source.Url, Ui(() => link.Text));

                    // Following a link opens it in a browser, which cannot be opened here.
                    Web.WaitConnected();
                    string message = null;
                    RunningProgram.Answer(f => { message = Targets.Text(f); return "OK"; });
                    // The link handler is called directly with the link's first Link.
                    Ui(() => Reach.Call(links, "Link_Clicked", link, new LinkLabelLinkClickedEventArgs(link.Links[0])));
                    RunningProgram.ClearAnswers();
                    // The message starts with its text, then the URL on the next line.
                    Assert.StartsWith("Could not go to the web page\n" + source.Url, message);

                    RunningProgram.Answer(f => "OK");
                    // The menu item writes a page file in the data folder; its message is answered
                    // OK.
                    Ui(() => Reach.Click(program.Form, "googleMapsToolStripMenuItem"));
                    RunningProgram.ClearAnswers();
                    string page = File.ReadAllText(Path.Combine(ClassRegistry.GetMarinePlotterDataFolder(), "GoogleMaps display.htm"));
                    // The page holds the view centre to six decimals, level 6 and t=k, with &
                    // written as &amp;.
                    Assert.Contains("ll=50.000000,1.000000&amp;z=6&amp;t=k", page);
                }
                finally
                {
                    Ui(() => links.Hide());
                    source.Display(false);
                }
            }
        }

        [Fact]
        public void GoToATileLocationCentresThatTileAtItsLevel()
        {
            using (new View(program, 0, 0, 2))
            {
                // The dialog is filled with level 10, column 511, row 340.
                RunningProgram.Answer(f => TileSource.FillZxy(f, "10", "511", "340"));
                Ui(() => Reach.Click(program.Form, "goToToolStripMenuItem"));
                RunningProgram.ClearAnswers();
                Assert.Equal(10f, Ui(() => program.Form.MP.GetScale()));
                // The middle of tile 511, 340 is the fractional position 511.5, 340.5.
                ClassCoordinate tileCentre = ClassTiles.TileToWorldPos(511.5, 340.5, 10);
                Assert.Equal(tileCentre.lat, Ui(() => program.Form.MP.GetCenterLat()), 4);
                Assert.Equal(tileCentre.lon, Ui(() => program.Form.MP.GetCenterLon()), 4);

                // A column beyond the level's grid is refused.
                string message = null;
                // Level 3 has 8 columns, 0 to 7, so column 8 is off the grid; the refusal message
                // is captured.
                RunningProgram.Answer(f => TileSource.FillZxy(f, "3", "8", "0"));
                RunningProgram.Answer(f => { message = Targets.Text(f); return "OK"; });
                Ui(() => Reach.Click(program.Form, "goToToolStripMenuItem"));
                RunningProgram.ClearAnswers();
                Assert.Contains("The tile location is undefined or invalid.", message);
                // The refusal leaves the scale at 10.
                Assert.Equal(10f, Ui(() => program.Form.MP.GetScale()));
            }
        }

        [Fact]
        public void TheTileServerFormChangesTheSourcesServersAndCommand()
        {
            using (var source = new TileSource(program, Color.FromArgb(255, 40, 160, 90)))
            {
                FormTileCacheAttribution form = ClassForms.formTileCacheAttribution;
                try
                {
                    Ui(() =>
                    {
                        Reach.Click(program.Form, "tileBasicCacheManager");
                        ClassForms.formTileCacheManager.SelectSource(source.Name);
                        Reach.Get<Button>(ClassForms.formTileCacheManager, "buttonAttribution").PerformClick();
                    });
                    // The attribution form opens on the source the manager had selected.
                    Assert.Equal(source.Name, Ui(() => (string)Reach.Get<ComboBox>(form, "comboBoxSource").SelectedItem));

                    RunningProgram.Answer(f =>
                    {
                        if (!(f is FormTileCacheServer server)) return null;
                        // Two servers, comma and space between them, and a command of {0} server,
                        // {3} level, then {1} and {2}.
                        server.textBoxServers.Text = "127.0.0.1:" + source.Port + ", localhost:" + source.Port;
                        server.textBoxFormat.Text = "http://{0}/tiles/{3}/{1}/{2}.png";
                        return "Okay";
                    });
                    Ui(() => Reach.Get<Button>(form, "buttonServer").PerformClick());
                    RunningProgram.ClearAnswers();
                    Ui(() => Reach.Get<Button>(form, "buttonSave").PerformClick());

                    ClassAttribution attribution = ClassTiles.GetAttribution(source.Name);
                    // The servers come back as two entries with the space trimmed.
                    Assert.Equal(new[] { "127.0.0.1:" + source.Port, "localhost:" + source.Port }, attribution.servers);
                    Assert.Equal("http://{0}/tiles/{3}/{1}/{2}.png", attribution.cmd);
                    string saved = File.ReadAllText(Path.Combine(source.Folder, source.Name + ".attribution"));
                    // The saved file must list the servers joined by a bare comma.
                    Assert.Contains("servers=\"127.0.0.1:" + source.Port + ",localhost:" + source.Port + "\"", saved);
                    Assert.Contains("cmd=\"http://{0}/tiles/{3}/{1}/{2}.png\"", saved);
                }
                finally
                {
                    Ui(() =>
                    {
                        form.Hide();
                        ClassForms.formTileCacheManager.Hide();
                    });
                }
            }
        }
    }

    /// <summary>
    /// A tile source made by a test: its .attribution file in the program's attribution folder,
    /// its tile cache folder, and a server on a free loopback port that answers z/x/y.png with a
    /// plain tile of one colour (or 404 where the test says so). The source is selected in the
    /// tile cache manager; disposing takes it away again.
    /// </summary>
    internal sealed class TileSource : IDisposable
    {
        private readonly RunningProgram program;
        /// <summary>
        /// Answers tile requests; started in the constructor, stopped in Dispose.
        /// </summary>
        private readonly HttpListener listener = new HttpListener();
        private readonly string attributionFile;
        /// <summary>
        /// The tile source selected at creation, put back by Dispose.
        /// </summary>
        private readonly string sourceBefore;
        /// <summary>
        /// The basic list's selection at creation, put back by Display(false) and Dispose.
        /// </summary>
        private readonly string basicBefore;
        /// <summary>
        /// Every request path in arrival order; the server thread adds to it, so every access locks
        /// it.
        /// </summary>
        private readonly List<string> requests = new List<string>();

        /// <summary>
        /// Six hex characters of a GUID give each instance a source name of its own.
        /// </summary>
        public string Name { get; } = "TestTiles" + Guid.NewGuid().ToString("N").Substring(0, 6);
        public string Folder { get; } = Temp.Folder();
        public int Port { get; }
        public string Url => string.Format("http://127.0.0.1:{0}/", Port);
        public Color Colour { get; }
        /// <summary>
        /// Decides for each z, x, y whether to answer 404; by default every tile is served.
        /// </summary>
        public Func<int, int, int, bool> NotFound { get; set; } = (z, x, y) => false;

        public List<string> Requests
        {
            // Returns a copy taken under the lock, so callers enumerate it while the server thread
            // keeps adding.
            get { lock (requests) return requests.ToList(); }
        }

        public TileSource(RunningProgram program, Color colour)
        {
            this.program = program;
            Colour = colour;
            // Binding to port 0 lets the system pick a free loopback port, which is read and
            // released for the HttpListener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread never keeps the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();

            attributionFile = Path.Combine(ClassFolders.GetAttributionFolder(), Name + ".attribution");
            File.WriteAllText(attributionFile, string.Format("<source>{0}</source>\r\n<url>{1}</url>\r\n<chart servers=\"127.0.0.1:{2}\" cmd=\"http://{{0}}/{{3}}/{{1}}/{{2}}.png\" />\r\n", Name, Url, Port));
            // Sets the source's cache folder in the registry.
            ClassRegistry.SetTileCacheFolder(Name, Folder);
            sourceBefore = ClassTiles.source;
            basicBefore = Reach.Ui(program, () => (string)program.Form.tilesBasicList.SelectedItem);
            Reach.Ui(program, () =>
            {
                // The manager reads the source list again, so the new attribution file is found,
                // then selects it.
                ClassForms.formTileCacheManager.UpdateTileSourceListings(false);
                ClassForms.formTileCacheManager.SelectSource(Name);
            });
        }

        public string TilePath(int z, int x, int y)
        {
            // Cache layout z/x/y.png, e.g. level 5, column 16, row 10 gives Folder\5\16\10.png.
            return Path.Combine(Folder, z.ToString(), x.ToString(), y + ".png");
        }

        public void WriteTile(int z, int x, int y, Color colour)
        {
            string file = TilePath(z, x, y);
            // Creates the level and column folders first.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var tile = new Bitmap(256, 256, PixelFormat.Format32bppArgb))
            {
                // The whole tile is one colour; Transparent gives the blank tile the scan test
                // needs.
                using (Graphics g = Graphics.FromImage(tile)) g.Clear(colour);
                tile.Save(file, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Tiles of level z around the plot centre, two tiles further than the window on every side.
        /// </summary>
        public void WriteViewTiles(int z, Color colour)
        {
            // The centre tile at level z from the plot's current centre.
            ClassTilePosition centre = Reach.Ui(program, () => ClassTiles.WorldToTilePos(program.Form.MP.GetCenterLat(), program.Form.MP.GetCenterLon(), z));
            Size size = Reach.Ui(program, () => program.Form.plot.Size);
            // 512 pixels span two tiles; e.g. a 1024 × 768 plot gives nx = 4, ny = 3, so 9 columns
            // by 7 rows are written.
            int nx = size.Width / 512 + 2, ny = size.Height / 512 + 2;
            for (int x = (int)centre.X - nx; x <= (int)centre.X + nx; x++)
            {
                for (int y = (int)centre.Y - ny; y <= (int)centre.Y + ny; y++)
                {
                    // Only positions inside the level's 2^z by 2^z grid are written; at level 6
                    // that is 0 to 63.
                    if (x >= 0 && y >= 0 && x < 1 << z && y < 1 << z) WriteTile(z, x, y, colour);
                }
            }
        }

        /// <summary>
        /// Draws this source's basic tiles under the charts (Tiles › Basic › Display), or stops.
        /// </summary>
        public void Display(bool display)
        {
            Reach.Ui(program, () =>
            {
                // Selects this source when displaying, otherwise the one selected at creation.
                program.Form.tilesBasicList.SelectedItem = display ? Name : basicBefore;
                // The display item toggles, so it is clicked only when its state differs.
                if (program.Form.menuTilesDisplayBasic.Checked != display)
                {
                    program.Form.menuTilesDisplayBasic.PerformClick();
                }
                // A redraw is requested so the change shows.
                program.Form.ShouldRedraw();
            });
        }

        /// <summary>
        /// The colour the charts' picture has at the plot centre.
        /// </summary>
        public int CentrePixel()
        {
            return Reach.Ui(program, () =>
            {
                // A clone of the master picture, disposed once the pixel is read.
                using (Bitmap master = ClassBitmaps.GetMasterClone())
                {
                    // 0 when there is no picture; every colour the tests compare with is opaque,
                    // so 0 never matches one.
                    return master == null ? 0 : master.GetPixel(master.Width / 2, master.Height / 2).ToArgb();
                }
            });
        }

        /// <summary>
        /// Answers the z/x/y dialog.
        /// </summary>
        public static string FillZxy(Form f, string z, string x, string y)
        {
            // Returns null for any other form; otherwise fills the three boxes and returns "Okay".
            if (!(f is FormTileLocationZXY)) return null;
            Reach.Get<TextBox>(f, "textBoxZoom").Text = z;
            Reach.Get<TextBox>(f, "textBoxX").Text = x;
            Reach.Get<TextBox>(f, "textBoxY").Text = y;
            return "Okay";
        }

        private void Serve()
        {
            // GetContext throws once Stop is called, which ends the loop and the thread.
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                // Every path is logged under the lock before it is answered.
                lock (requests) requests.Add(path);
                // E.g. "/5/16/10.png" becomes "5/16/10", three parts.
                string[] zxy = path.Trim('/').Replace(".png", "").Split('/');
                int z = 0, x = 0, y = 0;
                // A path without three whole numbers, e.g. "/favicon.ico", is not a tile.
                bool tile = zxy.Length == 3 && int.TryParse(zxy[0], out z) && int.TryParse(zxy[1], out x) && int.TryParse(zxy[2], out y);
                try
                {
                    // NotFound is consulted only for a well-formed tile path.
                    if (!tile || NotFound(z, x, y))
                    {
                        context.Response.StatusCode = 404;
                    }
                    else
                    {
                        using (var bitmap = new Bitmap(256, 256, PixelFormat.Format32bppArgb))
                        using (var stream = new MemoryStream())
                        {
                            using (Graphics g = Graphics.FromImage(bitmap)) g.Clear(Colour);
                            bitmap.Save(stream, ImageFormat.Png);
                            context.Response.ContentType = "image/png";
                            context.Response.OutputStream.Write(stream.ToArray(), 0, (int)stream.Length);
                        }
                    }
                }
                finally
                {
                    // Closing in finally sends the response even when building the tile throws.
                    context.Response.Close();
                }
            }
        }

        public void Dispose()
        {
            // Stopped first, so no request arrives while the source is taken away.
            listener.Stop();
            File.Delete(attributionFile);
            // Removes the source from the attributions the program holds.
            ClassTiles.AttributionRemove(Name);
            Reach.Ui(program, () =>
            {
                // The manager reads the list again without this source and puts back the earlier
                // selections.
                ClassForms.formTileCacheManager.UpdateTileSourceListings(false);
                ClassForms.formTileCacheManager.SelectSource(sourceBefore);
                program.Form.tilesBasicList.SelectedItem = basicBefore;
            });
        }
    }
}

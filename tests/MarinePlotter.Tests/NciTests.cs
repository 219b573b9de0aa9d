/*
 * Exercises the plotter's NCI tile features through its own menus, forms and private handlers:
 * making and replacing a tile cache from an open ENC chart, keeping tile source groups in the
 * selector, drawing a selected source's tiles with transparency, selecting tile locations by click
 * and by range, and editing a tile. The constructor makes fresh chart and tile folders, remembers
 * the registry's NCI tile cache folder and waits for a first plot image. Dispose undoes the shared
 * state the tests change, such as open charts, selections, menu ticks, the test group and the
 * cache folder, so the next test in the collection starts from the same program. Control access
 * goes through Ui so it runs on the form's UI thread, and message boxes and dialogs are answered
 * beforehand with RunningProgram.Answer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// The "Program" collection shares one RunningProgram, so xUnit runs these tests one after
    /// another against the same form and the same static ClassForms and ClassTiles state.
    /// </summary>
    [Collection("Program")]
    public class NciTests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter form;
        /// <summary>
        /// A fresh folder that OpenEnc writes the test ENC file into.
        /// </summary>
        private readonly string charts;
        /// <summary>
        /// A fresh folder that the tests set as the NCI tile cache folder; the tiles under it are
        /// laid out as level/x/y.png.
        /// </summary>
        private readonly string tiles;
        /// <summary>
        /// The registry's cache folder before the test; Dispose puts it back unless it was null or
        /// empty.
        /// </summary>
        private readonly string savedTiles;
        /// <summary>
        /// Charts opened by OpenEnc, which Dispose closes.
        /// </summary>
        private readonly List<string> opened = new List<string>();

        public NciTests(RunningProgram program)
        {
            this.program = program;
            form = program.Form;
            // NewFolder adds a random suffix, so each test instance gets folders of its own.
            charts = PlotterReach.NewFolder("charts");
            tiles = PlotterReach.NewFolder("nci");
            savedTiles = Ui(() => ClassRegistry.GetNciTileCacheFolder());
            // Waits until the plot has an image, so a test starts only after the program has drawn
            // once.
            PlotterReach.PlotImage(program);
        }

        public void Dispose()
        {
            // Drops answers the test did not use, so they cannot answer a dialog in a later test.
            RunningProgram.ClearAnswers();
            // Removes the selector group made by SelectTestSource, if there is one, and answers
            // its delete confirmation.
            DeleteTestGroup();
            Ui(() =>
            {
                foreach (string chart in opened) form.FileClose(chart);
                if (ClassForms.formNciTileCache.Visible) ClassForms.formNciTileCache.Close();
                // The selection and the T1/T2 range are cleared before the menus are reset, so no
                // selected tile carries into the next test.
                ClassTiles.SelectedTileLocationsClear();
                ClassTiles.ClearTileRange();
                Menu("nciMenuEnableRangeSelect").Checked = false;
                // DisplayTilesNCI(false) is called only when display is ticked.
                if (Menu("menuTilesDisplayNCI").Checked) form.DisplayTilesNCI(false);
                // Clicking Off leaves edit mode the same way the user does.
                if (Menu("menuNciSelectAndEditTile").Checked) Menu("menuNciSelectAndEditOff").PerformClick();
                // Leaving select mode gives the plot its normal context menu back, as the range
                // test checks at its end.
                if (ClassForms.formNciTileCache.SelectTileLocations()) ClassForms.formNciTileCache.DisableSelectTileLocations();
                // An empty saved value is not written back.
                if (!string.IsNullOrEmpty(savedTiles)) ClassRegistry.SetNciTileCacheFolder(savedTiles);
            });
        }

        /// <summary>
        /// Runs f on the UI thread through PlotterReach.Ui and rethrows any exception it throws.
        /// </summary>
        private T Ui<T>(Func<T> f) => PlotterReach.Ui(program, f);

        private void Ui(Action a) => PlotterReach.Ui(program, a);

        /// <summary>
        /// Reads a private menu item field of the main form by its field name.
        /// </summary>
        private ToolStripMenuItem Menu(string name) => PlotterReach.Field<ToolStripMenuItem>(form, name);

        /// <summary>
        /// Reads a private field of the shared NCI tile cache form by name.
        /// </summary>
        private T CachePart<T>(string name) => PlotterReach.Field<T>(ClassForms.formNciTileCache, name);

        /// <summary>Opens the test ENC cell (50.0 to 50.1 N, 1.1 to 1.0 W) and views it at level 13.</summary>
        private string OpenEnc()
        {
            // WriteEnc writes the test cell into the charts folder and returns its path.
            string enc = TestCharts.WriteEnc(charts);
            Assert.True(Ui(() => form.FileOpenENC(enc, "")));
            opened.Add(enc);
            // Centres the plot on the middle of the cell at level 13, the level the cache tests
            // make tiles for.
            Ui(() => form.DisplayLocation(50.05, -1.05, 13));
            return enc;
        }

        /// <summary>The colour the cached tile at level z shows at lat, lon.</summary>
        private Color TilePixel(double lat, double lon, int z = 13)
        {
            // WorldToTilePos gives fractional tile coordinates: the whole parts name the tile file
            // and the fractions place the point inside it.
            ClassTilePosition p = ClassTiles.WorldToTilePos(lat, lon, z);
            using (Bitmap tile = new Bitmap(Path.Combine(tiles, z.ToString(), ((int)p.X).ToString(), (int)p.Y + ".png")))
            {
                // The fraction times 256 gives the pixel; for example p.X = 4071.25 reads the file
                // in column 4071 at pixel x 64.
                return tile.GetPixel((int)((p.X % 1) * 256), (int)((p.Y % 1) * 256));
            }
        }

        [Fact]
        public void TheTileCacheMakesIndexedPngTilesOfTheOpenChartAtTheChosenLevel()
        {
            OpenEnc();
            Ui(() =>
            {
                // The cache is written into this test's own tile folder.
                ClassRegistry.SetNciTileCacheFolder(tiles);
                Menu("menuNciTileCache").PerformClick();
                ClassForms.formNciTileCache.numericLevel.Value = 13;
                // Create mode makes new tiles; the next test uses Replace instead.
                ClassForms.formNciTileCache.buttonCreate.Checked = true;
                // Select Charts fills SelectedTileLocations with the tiles that cover the open
                // chart at the chosen level, which the asserts below check.
                CachePart<Button>("buttonSelectCharts").PerformClick();
            });
            Assert.True(Ui(() => ClassForms.formNciTileCache.Visible));
            List<ClassTileLocation> selected = Ui(() => ClassTiles.SelectedTileLocations.Values.ToList());
            Assert.NotEmpty(selected);
            Assert.All(selected, t => Assert.Equal(13, t.Z));

            // The answer is set before Start, so the completion message is answered when it
            // appears.
            RunningProgram.Answer(f => f.Text == "The NCI tile processing completed" ? "Yes" : null);
            // Start is clicked as the plot begins to redraw, so the redraw's own events handle the
            // click; the tiles are still cut from the views drawn for them.
            Ui(() =>
            {
                // The click is posted rather than made here, so it runs only after this block
                // returns to the message loop, once ShouldRedraw and Update have run.
                form.BeginInvoke((Action)(() => CachePart<Button>("buttonStart").PerformClick()));
                form.ShouldRedraw();
                form.plot.Update();
            });
            // Polls the status label until it reads "Completed.", with a limit of 60.
            RunningProgram.WaitUntil(() => Ui(() => CachePart<Label>("labelStatus").Text) == "Completed.", 60);
            // Locations are removed from the selection once their tiles are made.
            Assert.Empty(ClassTiles.SelectedTileLocations);
            foreach (ClassTileLocation t in selected)
            {
                // Each selected location must have a file at level/x/y.png under the cache folder.
                string png = Path.Combine(tiles, "13", t.X.ToString(), t.Y + ".png");
                Assert.True(File.Exists(png), png);
                using (Bitmap tile = new Bitmap(png))
                {
                    Assert.Equal(new Size(256, 256), tile.Size);
                    // The cache saves 8-bit indexed PNGs rather than full-colour images.
                    Assert.Equal(PixelFormat.Format8bppIndexed, tile.PixelFormat);
                }
            }
            // Each tile shows its own part of the chart: the land and the sea around it.
            Color land = TilePixel(50.065, -1.075), sea = TilePixel(50.02, -1.02);
            // Both sampled pixels are fully opaque.
            Assert.Equal(255, land.A);
            Assert.Equal(255, sea.A);
            Assert.NotEqual(land, sea);
            // A second point on land and a second one at sea give the same colours as the first
            // two, so each tile was cut from its own part of the chart.
            Assert.Equal(land, TilePixel(50.075, -1.085));
            Assert.Equal(sea, TilePixel(50.09, -1.02));
            // After the job the plot is back at level 13.
            Assert.Equal(13, Ui(() => (int)form.MP.GetScale()));
        }
        // I29: Replace makes the chart's tiles again over the tiles already there; two tiles that
        // no longer match the view (plain red) are rewritten from it.
        [Fact]
        public void ReplaceRewritesTheTilesThatNoLongerMatchTheView()
        {
            OpenEnc();
            Ui(() =>
            {
                ClassRegistry.SetNciTileCacheFolder(tiles);
                Menu("menuNciTileCache").PerformClick();
                ClassForms.formNciTileCache.numericLevel.Value = 13;
                ClassForms.formNciTileCache.buttonReplace.Checked = true;
                CachePart<Button>("buttonSelectCharts").PerformClick();
            });
            // Builds the file paths of the first two selected tiles, which are overwritten with
            // red before Start.
            string[] old = Ui(() => ClassTiles.SelectedTileLocations.Values.Take(2).Select(t => Path.Combine(tiles, "13", t.X.ToString(), t.Y + ".png")).ToArray());
            // The chart covers at least two tiles at level 13.
            Assert.Equal(2, old.Length);
            foreach (string png in old) WriteRedTile(png);

            RunningProgram.Answer(f => f.Text == "The NCI tile processing completed" ? "Yes" : null);
            Ui(() => CachePart<Button>("buttonStart").PerformClick());
            // The wait needs both an empty selection and the "Completed." status.
            RunningProgram.WaitUntil(() => ClassTiles.SelectedTileLocations.Count == 0 && Ui(() => CachePart<Label>("labelStatus").Text) == "Completed.", 60);
            // The next job's wait looks for this status.
            Ui(() => ClassForms.formNciTileCache.SetStatus(""));
            foreach (string png in old)
            {
                using (Bitmap tile = new Bitmap(png))
                {
                    Assert.Equal(PixelFormat.Format8bppIndexed, tile.PixelFormat);
                    // The centre pixel is no longer plain red, so the tile was rewritten from the
                    // view.
                    Assert.NotEqual(Color.Red.ToArgb(), tile.GetPixel(128, 128).ToArgb());
                }
            }
        }

        /// <summary>
        /// Reads a private field of the shared source selector form by name.
        /// </summary>
        private T SelectorPart<T>(string name) => PlotterReach.Field<T>(ClassForms.formNciTileCacheSelector, name);

        /// <summary>
        /// Cells whose source value is null are left out.
        /// </summary>
        private string[] SelectorSources(DataGridView grid) => Ui(() => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["ColumnSource"].Value).Where(v => v != null).ToArray());

        /// <summary>
        /// Makes, with the source selector as a user does, the group "Test group" with the source
        /// "TestTiles" (an attribution file the test writes) whose tiles are in the test's tile
        /// folder, selects that source and closes the selector.
        /// </summary>
        private void SelectTestSource()
        {
            FormNciTileCacheSelector selector = ClassForms.formNciTileCacheSelector;
            DataGridView grid = SelectorPart<DataGridView>("dataGridView");
            // The attribution file goes in a fresh folder of its own and is named after its
            // source.
            string attribution = Path.Combine(PlotterReach.NewFolder("attribution"), "TestTiles.attribution");
            // The selector lists a source by the name in the file's source element, here
            // TestTiles.
            File.WriteAllText(attribution, "<attribution><source>TestTiles</source><cmd=\"http://127.0.0.1:8090/test/{z}/{x}/{y}.png\"></attribution>");
            Ui(() =>
            {
                // Opens the selector, then adds a group under the name typed into the group box.
                Menu("menuSelectTilesToView").PerformClick();
                SelectorPart<ToolStripComboBox>("comboBoxGroup").Text = "Test group";
                SelectorPart<ToolStripButton>("buttonGroupAdd").PerformClick();
            });
            // The answer is set before the click, so the file dialog of Add Source is answered
            // with the attribution path.
            PlotterReach.AnswerFile(attribution);
            Ui(() => SelectorPart<Button>("buttonAddSource").PerformClick());
            // The folder column browses for the tile folder, starting at the NCI tile folder.
            Ui(() => ClassRegistry.SetNciTileCacheFolder(tiles));
            // OK accepts the folder the browser starts at, which is the tile folder just set, so
            // the source's folder becomes tiles.
            RunningProgram.Answer(f => f.GetType().Name.Contains("FolderBrowser") || f.Text.Contains("Browse") ? "OK" : null);
            Ui(() =>
            {
                // Calls the grid's cell click handler for the folder column of row 0 directly, as
                // a click on that cell would.
                PlotterReach.Call(selector, "DataGridView_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["ColumnFolder"].Index, 0));
                grid.ClearSelection();
                // Making the source cell of row 0 current selects TestTiles as the source.
                grid.CurrentCell = grid.Rows[0].Cells["ColumnSource"];
                selector.Close();
            });
        }

        private void DeleteTestGroup()
        {
            // Returns when the group does not exist, so Dispose can call this after any test.
            if (!Ui(() => ClassNciGroup.Exists("Test group"))) return;
            // The delete asks for confirmation, which is answered Yes.
            RunningProgram.Answer(f => f.Text == "Verify: Delete NCI tile group" ? "Yes" : null);
            Ui(() =>
            {
                // The group is deleted through the selector's own combo box and delete button.
                ClassForms.formNciTileCacheSelector.Show();
                SelectorPart<ToolStripComboBox>("comboBoxGroup").SelectedItem = "Test group";
                SelectorPart<ToolStripButton>("buttonGroupDelete").PerformClick();
                ClassForms.formNciTileCacheSelector.Close();
            });
        }

        [Fact]
        public void TheSourceSelectorKeepsGroupsAndSourcesWithTheirTileFolders()
        {
            FormNciTileCacheSelector selector = ClassForms.formNciTileCacheSelector;
            ToolStripComboBox groups = SelectorPart<ToolStripComboBox>("comboBoxGroup");
            DataGridView grid = SelectorPart<DataGridView>("dataGridView");
            Ui(() => Menu("menuSelectTilesToView").PerformClick());
            Assert.True(Ui(() => selector.Visible));

            // The default groups hold the shared attribution files by their names.
            Assert.Subset(new HashSet<string>(Ui(() => groups.Items.Cast<string>().ToArray())), new HashSet<string> { "NCI Local", "New Zealand", "United States", "General" });
            // The General group must list the OpenStreetMap source.
            Ui(() => groups.SelectedItem = "General");
            Assert.Contains("OpenStreetMap", SelectorSources(grid));

            SelectTestSource();

            Assert.Equal("Test group", Ui(() => selector.GetSelectedGroup()));
            Assert.Equal(new[] { "TestTiles" }, SelectorSources(grid));
            // The folder cell of the new source holds the test's tile folder.
            Assert.Equal(tiles, Ui(() => (string)grid.Rows[0].Cells["ColumnFolder"].Value));
            Assert.Equal("TestTiles", Ui(() => selector.GetSelectedSource()));
            Assert.Equal(tiles, Ui(() => selector.GetSelectedFolder()));
            // The main form's tiles-to-view box shows the selected source.
            Assert.Equal("TestTiles", Ui(() => PlotterReach.Field<ToolStripTextBox>(form, "textBoxNciTilesToView").Text));
            // The associations file in the program's data folder records the source with its
            // folder.
            Assert.Contains("TestTiles", File.ReadAllText(Path.Combine(RunningProgram.DataFolder, "TileGroupSourceFolder.associations")));

            DeleteTestGroup();
            Assert.DoesNotContain("Test group", Ui(() => groups.Items.Cast<string>().ToArray()));

            // A user's close only hides a selector; the final close at Exit closes it.
            var spare = Ui(() => new FormNciTileCacheSelector());
            Ui(() => { spare.Show(); spare.Close(); });
            Assert.False(Ui(() => spare.IsDisposed));
            Ui(() => spare.FormFinalClose());
            Assert.True(Ui(() => spare.IsDisposed));
        }

        /// <summary>
        /// A solid red tile at level 13 under lat 50.05, lon -1.05 in the test's tile folder,
        /// selected as the source "TestTiles"; the plot views that place at level 13.
        /// </summary>
        private void RedTileSource()
        {
            // The tile location at level 13 under the point the plot is centred on.
            ClassTileLocation tile = new ClassTileLocation(ClassTiles.WorldToTilePos(50.05, -1.05, 13), 13);
            // Written before the source is selected, so the tile is already there when display is
            // turned on.
            WriteRedTile(Path.Combine(tiles, "13", tile.X.ToString(), tile.Y + ".png"));
            SelectTestSource();
            Ui(() => form.DisplayLocation(50.05, -1.05, 13));
        }

        /// <summary>Writes a solid red 256 x 256 tile at png, making its folders.</summary>
        private static void WriteRedTile(string png)
        {
            // Makes the level and x folders when they are missing.
            Directory.CreateDirectory(Path.GetDirectoryName(png));
            using (Bitmap red = new Bitmap(256, 256))
            {
                // The Graphics is disposed before the bitmap is saved.
                using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
                red.Save(png, ImageFormat.Png);
            }
        }

        [Fact]
        public void DisplayDrawsTheSelectedSourcesTilesWithTheirTransparency()
        {
            RedTileSource();
            // The plot centre, where DisplayLocation puts lat 50.05, lon -1.05, and so inside the
            // red tile.
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            // Before display is on the centre pixel is not red; PlotImage waits until that holds.
            PlotterReach.PlotImage(program, image => image.GetPixel(c.X, c.Y).ToArgb() != Color.Red.ToArgb());

            // Opening the Tiles menu enables Display for the tile folder the source selected.
            Ui(() =>
            {
                Menu("menuTiles").ShowDropDown();
                Menu("menuTiles").HideDropDown();
                Menu("menuTilesDisplayNCI").PerformClick();
            });
            Assert.True(Ui(() => Menu("menuTilesDisplayNCI").Checked));
            // Waits until the centre pixel shows the red tile.
            PlotterReach.PlotImage(program, image => image.GetPixel(c.X, c.Y).ToArgb() == Color.Red.ToArgb());

            // At half transparency the red tile is washed over what lies beneath it.
            ToolStripComboBox transparency = PlotterReach.Field<ToolStripComboBox>(form, "menuNciTileTransparency");
            // The current index is restored in finally, so later tests keep the same transparency.
            int index = Ui(() => transparency.SelectedIndex);
            try
            {
                // Picks the entry whose value is 0.5.
                Ui(() => transparency.SelectedItem = transparency.Items.Cast<object>().First(i => Convert.ToSingle(i) == 0.5f));
                Assert.Equal(0.5f, ClassDisplay.nciTileTransparency);
                PlotterReach.PlotImage(program, image =>
                {
                    Color p = image.GetPixel(c.X, c.Y);
                    // Half over the plot, red stays above 200 while green lies between 50 and 200,
                    // so the pixel is neither plain red nor the colour beneath.
                    return p.R > 200 && p.G > 50 && p.G < 200;
                });
            }
            finally
            {
                Ui(() => transparency.SelectedIndex = index);
            }

            // A second click turns display off and the centre pixel is no longer red.
            Ui(() => Menu("menuTilesDisplayNCI").PerformClick());
            Assert.False(Ui(() => Menu("menuTilesDisplayNCI").Checked));
            PlotterReach.PlotImage(program, image => image.GetPixel(c.X, c.Y).ToArgb() != Color.Red.ToArgb());
        }
        /// <summary>A right click at p, as the user does to open the plot menu there.</summary>
        private void RightClick(Point p)
        {
            Ui(() =>
            {
                // The mouse down at p comes first, then the opening handler of the tile select
                // menu runs as if that menu were opening there.
                PlotterReach.Call(form, "Plot_MouseDown", form.plot, new MouseEventArgs(MouseButtons.Right, 1, p.X, p.Y, 0));
                PlotterReach.Call(form, "NCI_TilesSelectOpening", PlotterReach.Field<ContextMenuStrip>(form, "contextNciTileSelect"), new System.ComponentModel.CancelEventArgs());
            });
        }

        [Fact]
        public void TileLocationsAreSelectedByClicksAndByARangeAtTheCacheLevel()
        {
            Ui(() =>
            {
                form.DisplayLocation(50.05, -1.05, 13);
                Menu("menuNciTileCache").PerformClick();
                ClassForms.formNciTileCache.numericLevel.Value = 13;
                // Ticking Select switches the plot's context menu to the tile select menu, as the
                // next assert checks.
                CachePart<CheckBox>("checkBoxSelect").Checked = true;
            });
            Assert.Same(PlotterReach.Field<ContextMenuStrip>(form, "contextNciTileSelect"), Ui(() => form.plot.ContextMenuStrip));
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            // The tile under the plot centre at level 13, which a click there must select.
            ClassTilePosition under = Ui(() => ClassTiles.WorldToTilePos(form.GetLatFromY(c.Y), form.GetLonFromX(c.X), 13));

            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            ClassTileLocation one = Assert.Single(ClassTiles.SelectedTileLocations.Values);
            Assert.Equal(new[] { (int)under.X, (int)under.Y, 13 }, new[] { one.X, one.Y, one.Z });
            Assert.Equal("Selected tile locations: 1", Ui(() => CachePart<Label>("labelSelected").Text));
            // A second click on the same location unselects it.
            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            Assert.Empty(ClassTiles.SelectedTileLocations);

            // Clicks at another plot level are refused.
            Ui(() => ClassForms.formNciTileCache.numericLevel.Value = 12);
            // The answer is set before the click, and the returned function gives the message text
            // once the box has been answered.
            Func<string> refused = PlotterReach.AnswerMessage("Could not select the tile location");
            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            Assert.StartsWith("The plot scale does not match the NCI tile cache scale.", refused());
            Assert.Empty(ClassTiles.SelectedTileLocations);
            Ui(() => ClassForms.formNciTileCache.numericLevel.Value = 13);

            // T1 and T2, two tiles apart each way, select the 3 x 3 tiles between them.
            Point t1 = new Point(c.X - 256, c.Y - 256), t2 = new Point(c.X + 256, c.Y + 256);
            // T1 and T2 are offered once range select is enabled, and the menu ticks what is set.
            RightClick(t1);
            // Until range select is enabled, T1 is offered but disabled.
            Assert.False(Ui(() => Menu("nciMenuSelectT1").Enabled));
            Ui(() => Menu("nciMenuEnableRangeSelect").PerformClick());
            RightClick(t1);
            Assert.True(Ui(() => Menu("nciMenuEnableRangeSelect").Checked && Menu("nciMenuSelectT1").Enabled));
            Ui(() => Menu("nciMenuSelectT1").PerformClick());
            RightClick(t2);
            // The menu ticks T1 once it has been set.
            Assert.True(Ui(() => Menu("nciMenuSelectT1").Checked));
            Ui(() => Menu("nciMenuSelectT2").PerformClick());
            RightClick(t2);
            Ui(() => Menu("nciMenuSelectRange").PerformClick());
            Assert.Equal(9, ClassTiles.SelectedTileLocations.Count);
            // The range includes the tile under the centre.
            Assert.Contains(ClassTiles.GetTileLocationKey(under, 13), ClassTiles.SelectedTileLocations.Keys);

            RightClick(t2);
            Ui(() => Menu("nciMenuUnselectRange").PerformClick());
            Assert.Empty(ClassTiles.SelectedTileLocations);

            // Zoom in at the point goes to the cache level there.
            Ui(() => form.DisplayLocation(50.05, -1.05, 10));
            RightClick(c);
            // The mouse up completes the right click before the menu item is used.
            Ui(() => PlotterReach.Call(form, "Plot_MouseUp", form.plot, new MouseEventArgs(MouseButtons.Right, 1, c.X, c.Y, 0)));
            Ui(() => Menu("nciMenuSelectZoomInPoint").PerformClick());
            // Zoom in at the point takes the plot to the cache level, 13.
            Assert.Equal(13, Ui(() => (int)form.MP.GetScale()));

            Ui(() => Menu("nciMenuDisableSelector").PerformClick());
            Assert.False(Ui(() => ClassForms.formNciTileCache.SelectTileLocations()));
            // Disabling the selector gives the plot its normal context menu back.
            Assert.Same(PlotterReach.Field<ContextMenuStrip>(form, "contextMenuStrip"), Ui(() => form.plot.ContextMenuStrip));
        }

        [Fact]
        public void ATileClickedInEditModeIsEditedAndSaved()
        {
            RedTileSource();
            // The same tile that RedTileSource wrote.
            ClassTileLocation tile = new ClassTileLocation(ClassTiles.WorldToTilePos(50.05, -1.05, 13), 13);
            string png = Path.Combine(tiles, "13", tile.X.ToString(), tile.Y + ".png");
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            Ui(() =>
            {
                Menu("menuTiles").ShowDropDown();
                Menu("menuTiles").HideDropDown();
                Menu("menuTilesDisplayNCI").PerformClick();
                Menu("menuNciTiles").ShowDropDown();
                Menu("menuNciTiles").HideDropDown();
                // Turns on edit mode with its default choice; the drop-downs are opened first, as
                // for the Tiles menu above.
                Menu("menuNciSelectAndEditTileDefault").PerformClick();
            });
            Assert.True(Ui(() => Menu("menuNciSelectAndEditTile").Checked));

            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            FormNciTileEditor editor = PlotterReach.Field<FormNciTileEditor>(form, "formNciTileEditor");
            Assert.True(Ui(() => editor.Visible));
            // The label may show backslashes, so they are changed to this platform's separator
            // before comparing.
            Assert.Equal(png, Ui(() => PlotterReach.Field<Label>(editor, "labelPath").Text.Replace('\\', Path.DirectorySeparatorChar)));

            // The left button paints with the pen colour; each tile pixel is two editor pixels.
            Color pen = Ui(() => PlotterReach.Field<Button>(editor, "buttonPenColor").BackColor);
            Ui(() =>
            {
                // Editor point (21, 31) falls on tile pixel (10, 15), since 21 / 2 = 10 and 31 / 2
                // = 15 with the remainder dropped.
                PlotterReach.Call(editor, "PictureBox_Mouse", editor, new MouseEventArgs(MouseButtons.Left, 1, 21, 31, 0));
                PlotterReach.Field<Button>(editor, "buttonSave").PerformClick();
                editor.Close();
            });
            using (Bitmap saved = new Bitmap(png))
            {
                Assert.Equal(pen.ToArgb(), saved.GetPixel(10, 15).ToArgb());
                // A pixel that was not painted stays red.
                Assert.Equal(Color.Red.ToArgb(), saved.GetPixel(100, 100).ToArgb());
            }

            Ui(() => Menu("menuNciSelectAndEditOff").PerformClick());
            Assert.False(Ui(() => Menu("menuNciSelectAndEditTile").Checked));
        }
    }
}

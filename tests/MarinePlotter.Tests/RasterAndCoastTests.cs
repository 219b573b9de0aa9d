/*
 * Drives the running program's raster-chart preparation jobs and its coast-area building through
 * the program's own forms, menus and buttons, then checks the files they write and the state they
 * leave behind. Each test gets its own chart folder from the constructor. Dispose waits for any
 * chart load to finish, closes every chart, hides the error window and deletes the folder. Dialogs
 * that pop up are answered by handlers registered with RunningProgram.Answer; ClearAnswers runs at
 * start, at end and in each finally so one test's handlers never answer another test's dialogs.
 * Roots and settings a test changes are saved first and put back in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri;
using Xunit;
using Point = System.Drawing.Point;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Jobs of area Q (raster preparation: hdr update, IMG aligner, RNC align, RNC palettes) and
    /// the coast areas made from GSHHS shapefiles (B24, B25), through the program's own menus and
    /// buttons. Each test writes its charts into a folder of its own.
    /// </summary>
    [Collection("Program")]
    public class RasterAndCoastTests : IDisposable
    {
        /// <summary>
        /// The single RunningProgram shared by every test of the Program collection. xUnit runs
        /// that collection's tests one at a time, so the program's static state belongs to one test
        /// at a time.
        /// </summary>
        private readonly RunningProgram program;
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so each test gets a folder of its
        /// own and charts from different tests never share a name.
        /// </summary>
        private readonly string folder;

        public RasterAndCoastTests(RunningProgram program)
        {
            this.program = program;
            // Drops answer handlers left by an earlier test before this one registers its own.
            RunningProgram.ClearAnswers();
            // The first eight hex characters of a new Guid name the folder under
            // ChartsFolder/RasterAndCoast.
            folder = Path.Combine(RunningProgram.ChartsFolder, "RasterAndCoast", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            RunningProgram.ClearAnswers();
            // Closing waits until ThreadFileOpenBusy reports no load in progress (limit 20), so
            // FileCloseAll only runs on charts that have finished opening.
            RunningProgram.WaitUntil(() => program.Ui(() => !program.Form.ThreadFileOpenBusy()), 20);
            program.Ui(() =>
            {
                program.Form.FileCloseAll();
                ClassForms.formErrors.Hide();
            });
            // The recursive delete also removes any offset, palette or header files a test wrote
            // beside its charts.
            Directory.Delete(folder, true);
        }

        private void Open(string path)
        {
            // Opens the chart through the program's own multi-file open on the UI thread, the same
            // path its File menu uses.
            program.Ui(() => program.Form.ThreadMultiFileOpen(new List<string> { path }, true));
            // The pause lets the open begin, so the busy check below waits for the load rather
            // than passing before loading has started.
            System.Threading.Thread.Sleep(500);
            RunningProgram.WaitUntil(() => program.Ui(() => !program.Form.ThreadFileOpenBusy()), 20);
        }

        /// <summary>
        /// Offset files hold their numbers in invariant culture, so expected lines are built the
        /// same way whatever the machine's locale is.
        /// </summary>
        private static string Invariant(double d) => d.ToString(CultureInfo.InvariantCulture);

        [Fact]
        public void UpdateRewritesAnOldHeaderWithTheValuesItLacks()
        {
            // A header of an older version: no attribution and no chart scale.
            string image = CatalogueUi.MakeImg(folder, "Old", 40.5, 9.0, 40.25, 9.25, 0);
            // Drops every !SRC line and strips ",SC=0" from each line, leaving a header with
            // neither attribution nor scale for the update to fill in.
            File.WriteAllLines(image + ".hdr", File.ReadAllLines(image + ".hdr").Where(l => !l.StartsWith("!SRC")).Select(l => l.Replace(",SC=0", "")));
            FormImgHeaderEditor editor = ClassForms.formImgHeaderEditor;
            // The IMG root is saved here because SetRoot below points it at the test folder;
            // finally puts it back.
            string before = ClassRegistry.GetImgRootFolder();
            string finished = null, scale = null;
            // The main form's wait label shows text starting "Loading IMG" while the update opens
            // each chart; its TextChanged event is the hook used to act in the middle of that
            // load.
            Label wait = CatalogueUi.Field<Label>(program.Form, "labelWait");
            EventHandler loading = null;
            try
            {
                CatalogueUi.SetRoot("IMG", folder);
                CatalogueUi.Click(program, "menuImgEdit");
                program.Ui(() => CatalogueUi.Field<FolderBrowserDialog>(editor, "folderBrowserDialog").SelectedPath = "");
                // Each Answer handler looks at a shown dialog and returns the text of the button
                // to press, or null to leave the dialog for another handler.
                RunningProgram.Answer(f => f.Text == "Verify you want to update the hdr-files" ? "Yes" : null);
                // Any dialog that is not a message box but has an OK button is accepted.
                RunningProgram.Answer(f => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Ready to update the IMG hdr-files" ? "Yes" : null);
                // The nested conditional stores the finish message's text in finished before
                // returning OK. A non-null finished is what ends the wait below.
                RunningProgram.Answer(f => f.Text == "The hdr-file update finished." ? (finished = CatalogueUi.MessageText(f)) != null ? "OK" : null : null);
                RunningProgram.Answer(f => f.Text == "The image header file has changed" ? "Yes" : null);
                // The header is edited and [Next] clicked while its chart is still being opened
                // (the wait message shows; the editor's timer enables [Next] during the update).
                loading = (s, e) =>
                {
                    // TextChanged fires on every change of the label; only the loading text means
                    // the editor is holding the header being updated.
                    if (!wait.Text.StartsWith("Loading IMG")) return;
                    // The scale the editor proposes for a header with no SC value is read before
                    // anything is changed; the test expects 1500000.
                    scale = CatalogueUi.Field<TextBox>(editor, "textBoxChartScale").Text;
                    CatalogueUi.Field<ComboBox>(editor, "comboBoxAttributions").SelectedItem = "NOAA";
                    // Calling the timer handler directly enables [Next] now instead of on the
                    // timer's next tick.
                    CatalogueUi.Call(editor, "Timer_References", null, EventArgs.Empty);
                    // BeginInvoke posts the click, so it runs after this handler returns rather
                    // than nested inside the label's TextChanged event.
                    wait.BeginInvoke((Action)(() => CatalogueUi.Field<Button>(editor, "buttonNext").PerformClick()));
                };
                // The handler is attached on the UI thread, where the label raises the event.
                program.Ui(() => wait.TextChanged += loading);
                // The update waits for [Next] on each header, so the menu click is not waited for.
                program.Form.MainMenuStrip.BeginInvoke((Action)(() => CatalogueUi.Menu(editor, "fileUpdateCmd").PerformClick()));
                // The wait (limit 60) ends once the finish message has been answered and its text
                // captured.
                RunningProgram.WaitUntil(() => finished != null, 60);

                Assert.Equal("1500000", scale);
                // Only one header exists in the folder, so the finish message reports "Updated 1".
                Assert.Contains("Updated 1", finished);
                string[] header = File.ReadAllLines(image + ".hdr");
                Assert.Contains("!SRC=NOAA", header);
                // The rewritten KNP line carries SC=1500000, the proposed scale, where the removed
                // SC=0 used to be.
                Assert.Contains("KNP/GD=WGS84,PR=MERCATOR,SK=0.000000,UN=meters,SC=1500000", header);
                // REF/1 keeps the first two coordinates passed to MakeImg, 40.5 and 9.0, at pixel
                // 0,0, written with six decimals.
                Assert.Contains("REF/1,0,0,40.500000,9.000000", header);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                CatalogueUi.SetRoot("IMG", before);
                // Detaches the handler and uses reflection to set the editor's private bUpdate
                // field to false, so a later test does not find it still set. Both windows are
                // hidden, not closed.
                program.Ui(() => { wait.TextChanged -= loading; typeof(FormImgHeaderEditor).GetField("bUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(editor, false); ClassForms.formImgCoordinates.Hide(); editor.Hide(); });
            }
        }

        [Fact]
        public void ImgAlignerSavesTheMovedImageAsTheChartOffsetAndResetDeletesIt()
        {
            // WriteImg returns the header path. The aligner saves its offset as Aligned.png.offset
            // beside the image.
            string hdr = TestCharts.WriteImg(folder, "Aligned");
            string offsetFile = Path.Combine(folder, "Aligned.png.offset");
            Open(hdr);
            FormMarinePlotter main = program.Form;
            // Set inside start once the main form's private formImgAligner field holds a visible
            // aligner.
            FormImgAlignWnd aligner = null;
            // The aligner holds the menu click while it is shown, so the click is not waited for.
            Action start = () =>
            {
                // Posted with BeginInvoke because the menu handler does not return while the
                // aligner is shown, and a Ui call would block on it.
                main.MainMenuStrip.BeginInvoke((Action)(() => CatalogueUi.Menu(main, "menuImgAligner").PerformClick()));
                // Polls (limit 20) until the aligner exists and is visible. The assignment inside
                // the condition keeps the found form for the calls that follow.
                RunningProgram.WaitUntil(() => (aligner = program.Ui(() => CatalogueUi.Field<FormImgAlignWnd>(main, "formImgAligner"))) != null && program.Ui(() => aligner.Visible), 20);
                // As on screen, the plot repaints while the aligner is up: the redraw hides the
                // aligner and opens it again from within the paint, where it stays until it closes.
                program.Ui(() => main.plot.Invalidate());
                // paintBusy true while the aligner is visible means the paint handler is holding
                // it open. The keys and menu clicks are sent in this state.
                RunningProgram.WaitUntil(() => program.Ui(() => CatalogueUi.Field<bool>(main, "paintBusy") && aligner.Visible), 20);
            };
            try
            {
                start();
                // The single IMG chart is not drawn while it is being aligned.
                Assert.False(ClassIMG.ImgList.Single().visible);

                // Shift+Right moves the image ten pixels east; the save takes its new place.
                program.Ui(() => CatalogueUi.Call(aligner, "Form_KeyDown", aligner, new KeyEventArgs(Keys.Right | Keys.Shift)));
                // Save asks for confirmation in a dialog titled "IMG alignment"; Yes is given.
                RunningProgram.Answer(f => f.Text == "IMG alignment" ? "Yes" : null);
                program.Ui(() => CatalogueUi.Field<ToolStripMenuItem>(aligner, "menuSave").PerformClick());
                // After Save the aligner is hidden and the chart is drawn again (limit 5).
                RunningProgram.WaitUntil(() => program.Ui(() => !aligner.Visible && ClassIMG.ImgList.Single().visible), 5);

                // Degrees of longitude spanned by one screen pixel in the current view; the
                // offsets are checked against it.
                double pixel = program.Ui(() => main.GetLonFromX(1) - main.GetLonFromX(0));
                string[] lines = File.ReadAllLines(offsetFile);
                // The first line, latitude, stays within 1.5 pixels of zero because the move was
                // east only.
                Assert.Equal(0.0, double.Parse(lines[0], CultureInfo.InvariantCulture), pixel * 1.5);
                // The second line is about ten pixels of longitude. For example, it is 0.001
                // degrees when one pixel spans 0.0001.
                Assert.Equal(10 * pixel, double.Parse(lines[1], CultureInfo.InvariantCulture), pixel * 1.5);
                // The loaded chart's xOffset equals the saved longitude to 12 decimals.
                Assert.Equal(double.Parse(lines[1], CultureInfo.InvariantCulture), ClassIMG.ImgList.Single().xOffset, 12);

                // Reset alignment removes the offset file and the offset.
                start();
                // The aligner is opened again because Save closed it; Reset then takes effect
                // within the click itself.
                program.Ui(() => CatalogueUi.Field<ToolStripMenuItem>(aligner, "menuReset").PerformClick());
                Assert.False(File.Exists(offsetFile));
                Assert.Equal(0.0, ClassIMG.ImgList.Single().xOffset);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // aligner stays null if start failed before finding the form.
                if (aligner != null) program.Ui(() => aligner.Hide());
                // Waits until the chart is drawn again, so the next test starts with visible
                // charts.
                RunningProgram.WaitUntil(() => program.Ui(() => ClassIMG.ImgList.All(i => i.visible)), 5);
            }
        }

        [Fact]
        public void RncAlignCreatesSavesModifiesResetsAndDeletesTheChartOffset()
        {
            string kap = TestCharts.WriteKap(folder, "Align01");
            string offsetFile = Path.Combine(folder, "Align01.offset");
            Open(kap);
            FormRncAlign align = ClassForms.formRncAlign;
            FormMarinePlotter main = program.Form;
            try
            {
                // The align window opens with the chart just loaded selected in its combo box.
                CatalogueUi.Click(program, "menuRncAlign");
                Assert.Equal("Align01.kap", program.Ui(() => (string)align.comboBoxChart.SelectedItem));

                // Create: a drag on the chart moves it by the drag.
                Point from = program.Ui(() => new Point((int)main.GetXfromLon(-1.05), (int)main.GetYfromLat(50.05)));
                // A drag of 5 pixels right and 3 down from the point at -1.05, 50.05.
                Point to = new Point(from.X + 5, from.Y + 3);
                program.Ui(() => align.checkBoxCreateOffset.Checked = true);
                program.Ui(() => PlotterReach.Drag(main, from, to));
                // dx and dy are the degrees the drag spans in the current view. The chart offset
                // must match them to 9 decimals.
                double dx = program.Ui(() => main.GetLonFromX(to.X) - main.GetLonFromX(from.X));
                double dy = program.Ui(() => main.GetLatFromY(to.Y) - main.GetLatFromY(from.Y));
                ClassRncData chart = ClassRNC.RncList.Single();
                Assert.Equal(dx, chart.xOffset, 9);
                Assert.Equal(dy, chart.yOffset, 9);
                // Create works for a single drag: the box clears itself after the drag.
                Assert.False(program.Ui(() => align.checkBoxCreateOffset.Checked));

                // Save writes the offset file beside the chart, latitude first.
                Button save = CatalogueUi.Field<Button>(align, "buttonSave");
                // Waits (limit 5) for Save to become enabled.
                RunningProgram.WaitUntil(() => program.Ui(() => save.Enabled), 5);
                program.Ui(() => save.PerformClick());
                // Two lines, dy then dx, each in invariant culture's default number format.
                Assert.Equal(new[] { Invariant(dy), Invariant(dx) }, File.ReadAllLines(offsetFile));

                // Opened again, the chart takes its offset from the file.
                program.Ui(() => main.FileCloseAll());
                // Reopening reads Align01.offset back from beside the chart.
                Open(kap);
                // The reopen fills RncList with a new chart object, so the chart is fetched again.
                chart = ClassRNC.RncList.Single();
                Assert.Equal(dx, chart.xOffset, 9);

                // Modify adds a second drag to the offset.
                RunningProgram.WaitUntil(() => program.Ui(() => align.checkBoxModifyOffset.Enabled), 5);
                program.Ui(() => align.checkBoxModifyOffset.Checked = true);
                // The same two pixels are converted in the view as it is now, before the second
                // drag.
                double dx2 = program.Ui(() => main.GetLonFromX(to.X) - main.GetLonFromX(from.X));
                double dy2 = program.Ui(() => main.GetLatFromY(to.Y) - main.GetLatFromY(from.Y));
                program.Ui(() => PlotterReach.Drag(main, from, to));
                // Modify adds to the offset: with an unchanged view, each sum is twice the first
                // drag.
                Assert.Equal(dx + dx2, chart.xOffset, 9);
                Assert.Equal(dy + dy2, chart.yOffset, 9);

                // Reset sets the chart back to no offset; Delete removes the file.
                Button reset = CatalogueUi.Field<Button>(align, "buttonReset");
                program.Ui(() => reset.PerformClick());
                // Reset clears the offsets in memory at once; the file stays until Delete.
                Assert.Equal(0.0, chart.xOffset);
                Assert.Equal(0.0, chart.yOffset);
                Button delete = CatalogueUi.Field<Button>(align, "buttonDelete");
                // Waits (limit 5) for Delete to become enabled.
                RunningProgram.WaitUntil(() => program.Ui(() => delete.Enabled), 5);
                program.Ui(() => delete.PerformClick());
                Assert.False(File.Exists(offsetFile));
            }
            finally
            {
                program.Ui(() =>
                {
                    // modified is cleared and both mode boxes are unchecked before Close, so the
                    // window closes with no pending change from this test.
                    align.modified = false;
                    align.checkBoxCreateOffset.Checked = false;
                    align.checkBoxModifyOffset.Checked = false;
                    align.Close();
                });
            }
        }

        [Fact]
        public void RncPaletteEditIsSavedBesideTheChartReadOnOpenAndResetToThePublishedColours()
        {
            string kap = TestCharts.WriteKap(folder, "Colours");
            string paletteFile = Path.Combine(folder, "Colours.palette");
            Open(kap);
            Form palettes = ClassForms.formRncPalettes;
            try
            {
                CatalogueUi.Click(program, "menuRncPalettes");
                // Index 0 of the palette list is the DAY palette, as the title of the edit dialog
                // below shows.
                program.Ui(() => CatalogueUi.Field<ComboBox>(palettes, "comboBoxPalette").SelectedIndex = 0);
                // The edit dialog: every colour one step brighter.
                RunningProgram.Answer(f =>
                {
                    if (f.Text != " RNC Color Palette Edit: DAY") return null;
                    // checkBoxBrighnessAll makes the brightness step apply to every colour of the
                    // palette at once.
                    CatalogueUi.Field<CheckBox>(f, "checkBoxBrighnessAll").Checked = true;
                    CatalogueUi.Field<Button>(f, "buttonBrightnessUp").PerformClick();
                    // Okay keeps the edited colours.
                    return "Okay";
                });
                program.Ui(() => CatalogueUi.Field<Button>(palettes, "buttonEdit").PerformClick());
                // DAY[0], the colour written later as DAY/1, reads 201,231,255 after the step.
                Assert.Equal(Color.FromArgb(201, 231, 255), ClassRNC.RncList.Single().DAY[0]);

                program.Ui(() => CatalogueUi.Field<Button>(palettes, "buttonSave").PerformClick());
                // Save writes one line per entry as NAME/index,R,G,B. DAY/2 was the published
                // 250,230,180, which the reset below brings back; the step has raised it to
                // 251,231,181.
                Assert.Equal(new[] { "DAY/1,201,231,255", "DAY/2,251,231,181", "DAY/3,1,1,1" }, File.ReadAllLines(paletteFile));

                program.Ui(() => program.Form.FileCloseAll());
                Open(kap);
                // After the reopen, the file's colours reach the chart bitmap: palette entry 2
                // carries the DAY/2 colour.
                Assert.Equal(Color.FromArgb(251, 231, 181), ClassRNC.RncList.Single().bitmap.Palette.Entries[2]);

                // The palette window is hidden and then opened again from the menu for the chart
                // that was loaded again.
                program.Ui(() => palettes.Hide());
                CatalogueUi.Click(program, "menuRncPalettes");
                // A second palette edited and saved: the DAY palette read from the file stays in it.
                program.Ui(() => CatalogueUi.Field<ComboBox>(palettes, "comboBoxPalette").SelectedIndex = 2);
                // Index 2 is the night palette. Its dialog title ends in NIGHT, and its lines are
                // written with the NGT prefix.
                RunningProgram.Answer(f => f.Text == " RNC Color Palette Edit: NIGHT" ? "Okay" : null);
                program.Ui(() => CatalogueUi.Field<Button>(palettes, "buttonEdit").PerformClick());
                program.Ui(() => CatalogueUi.Field<Button>(palettes, "buttonSave").PerformClick());
                // The NGT lines follow the DAY lines read from the file. Those DAY lines are
                // unchanged, because Okay was given to the night dialog with no edit.
                Assert.Equal(new[] { "DAY/1,201,231,255", "DAY/2,251,231,181", "DAY/3,1,1,1", "NGT/1,20,23,26", "NGT/2,25,23,18", "NGT/3,60,60,60" }, File.ReadAllLines(paletteFile));

                RunningProgram.Answer(f => f.Text == "Reset the chart palettes" ? "Yes" : null);
                // Reset, once Yes is given, deletes the palette file and restores the published
                // colours: entry 2 returns to 250,230,180.
                program.Ui(() => CatalogueUi.Field<Button>(palettes, "buttonReset").PerformClick());
                Assert.False(File.Exists(paletteFile));
                Assert.Equal(Color.FromArgb(250, 230, 180), ClassRNC.RncList.Single().bitmap.Palette.Entries[2]);
            }
            finally
            {
                program.Ui(() => palettes.Close());
            }
        }

        [Fact]
        public void OffsetAndPaletteFilesOfAnUpperCaseKapAreFoundBesideIt()
        {
            // Published raster charts often have upper-case names; the files beside them keep
            // the chart's own name.
            string kap = TestCharts.WriteKap(folder, "upper");
            // The chart gets an upper-case name. The offset and palette files keep that upper-case
            // name with lower-case extensions.
            string upper = Path.Combine(folder, "UPPER.KAP");
            File.Move(kap, upper);
            // Latitude comes first: 0.002 becomes yOffset and -0.001 becomes xOffset, as the
            // asserts below check.
            File.WriteAllLines(Path.Combine(folder, "UPPER.offset"), new[] { "0.002", "-0.001" });
            // A single DAY entry sets only DAY[0], to 10,20,30.
            File.WriteAllLines(Path.Combine(folder, "UPPER.palette"), new[] { "DAY/1,10,20,30" });

            Open(upper);

            ClassRncData chart = ClassRNC.RncList.Single();
            Assert.Equal(-0.001, chart.xOffset);
            Assert.Equal(0.002, chart.yOffset);
            Assert.Equal(Color.FromArgb(10, 20, 30), chart.DAY[0]);
            // GetOffsetFile swaps .KAP for .offset and keeps the upper-case name of the chart.
            Assert.Equal(Path.Combine(folder, "UPPER.offset"), ClassRNC.GetOffsetFile(upper));
        }

        [Fact]
        public void MakeCoastAreasTurnsTheGshhsShapefilesIntoCoastAreaFilesThatLoad()
        {
            // GSHHS layout: <Coastline>/Areas/GSHHS_shp/<resolution>/GSHHS_<resolution>_L<level>.shp
            string coast = Path.Combine(folder, "Coastline");
            // Only the resolution folder f is made, holding level 1 and level 2 shapefiles.
            string shp = Path.Combine(coast, "Areas", "GSHHS_shp", "f");
            Directory.CreateDirectory(shp);
            var gf = new GeometryFactory();
            // square builds a closed ring of five coordinates, with x as longitude and y as
            // latitude, starting and ending at the corner (x, y).
            Func<double, double, double, LinearRing> square = (x, y, size) => gf.CreateLinearRing(new[]
            {
                new Coordinate(x, y), new Coordinate(x, y + size), new Coordinate(x + size, y + size), new Coordinate(x + size, y), new Coordinate(x, y)
            });
            // The island is a 0.1-degree square from -1.1, 50.0. Its hole is a 0.02-degree square
            // from -1.08, 50.02.
            var island = gf.CreatePolygon(square(-1.1, 50.0, 0.1), new[] { square(-1.08, 50.02, 0.02) });
            Shapefile.WriteAllFeatures(new[] { new Feature(island, new AttributesTable { { "id", 1 } }) }, Path.Combine(shp, "GSHHS_f_L1.shp"));
            // The lake is a 0.01-degree square at -1.06, 50.05. It lies inside the island's outer
            // ring but outside the hole, which ends at 50.04.
            var lake = gf.CreatePolygon(square(-1.06, 50.05, 0.01));
            Shapefile.WriteAllFeatures(new[] { new Feature(lake, new AttributesTable { { "id", 2 } }) }, Path.Combine(shp, "GSHHS_f_L2.shp"));

            FormCoastlineSelector selector = ClassForms.formCoastlineSelector;
            // The selector's enable item and file combo box are private fields, reached through
            // CatalogueUi.Field.
            var enabled = CatalogueUi.Field<ToolStripMenuItem>(selector, "menuCoastlineEnabled");
            var files = CatalogueUi.Field<ToolStripComboBox>(selector, "comboBoxCoastlineFile");
            string priorFolder = ClassRegistry.GetCoastlineFolder();
            // SelectedCoastline is a property of the selector's private settings object. It is
            // saved here by reflection and put back in finally.
            object settings = CatalogueUi.Field<object>(selector, "formSettings");
            var selected = settings.GetType().GetProperty("SelectedCoastline");
            object priorSelected = selected.GetValue(settings);
            // The coast area file that the make step writes under Areas.
            string caf = Path.Combine(coast, "Areas", "a1-highest.caf");
            try
            {
                ClassRegistry.SetCoastlineFolder(coast);
                CatalogueUi.Click(program, "viewCoastlineSelect");
                // Enabling the selector may report that coastline data is missing; No is given to
                // that prompt.
                RunningProgram.Answer(f => f.Text == "The coastline data is missing" ? "No" : null);
                // Checked only when off, so a coastline that is already enabled is not toggled.
                program.Ui(() => { if (!enabled.Checked) enabled.Checked = true; });
                RunningProgram.Answer(f => f.Text == "Verify you want to make the coast area files" ? "Yes" : null);

                CatalogueUi.Click(program, "menuMakeCoastAreas", selector);

                // Waits (limit 20) for a1-highest.caf to exist and for the selector to stop
                // loading.
                RunningProgram.WaitUntil(() => File.Exists(caf) && program.Ui(() => !selector.CoastlineDataLoading()), 20);
                // The coast areas made are loaded through the file list.
                program.Ui(() => ClassCoastAreas.Clear());
                // The cleared areas are loaded again only by selecting a1-highest in the reloaded
                // list, so everything checked below comes from the file just written.
                program.Ui(() => { selector.LoadFileList(); files.SelectedItem = "a1-highest"; });
                RunningProgram.WaitUntil(() => program.Ui(() => ClassCoastAreas.Exists && !selector.CoastlineDataLoading()), 20);

                List<ClassCoastArea> areas = program.Ui(() => ClassCoastAreas.Areas.ToList());
                // Level 1 (land) and level 2 (lake) each give an area of their colour, in the order
                // of the levels, so the lake is painted over the land.
                Assert.Equal(new[] { "LANDA", "DEPMS" }, areas.Select(a => a.ColorToken));
                ClassCoastArea land = areas.Single(a => a.ColorToken == "LANDA");
                // Rounding to 6 decimals absorbs floating-point error in the stored bounds. The
                // box runs from 50.0 to 50.1 in latitude and from -1.1 to -1.0 in longitude.
                Assert.Equal(new[] { 50.1, -1.1, 50.0, -1.0 }, new[] { land.MaxLat, land.MinLon, land.MinLat, land.MaxLon }.Select(d => Math.Round(d, 6)));
                // The outer ring and its hole, points as latitude then longitude.
                Assert.Equal(2, land.Polygons.Count);
                // Land has two polygons, the outer ring and the hole. The hole keeps all five
                // points of its closed ring.
                Assert.Equal(5, land.Polygons[1].Coordinates.Count);
                // The hole's corner -1.08, 50.02 appears as lat 50.02 and lon -1.08.
                Assert.Contains(land.Polygons[1].Coordinates, c => Math.Abs(c.lat - 50.02) < 1e-9 && Math.Abs(c.lon + 1.08) < 1e-9);
                // CoastlineExists reports true once these areas are loaded.
                Assert.True(program.Ui(() => selector.CoastlineExists()));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                program.Ui(() =>
                {
                    // PerformClick runs the item's own handler, so the coastline is switched off
                    // the way a user's click would switch it off.
                    if (enabled.Checked) enabled.PerformClick();
                    ClassCoastAreas.Clear();
                    selected.SetValue(settings, priorSelected);
                    selector.Hide();
                });
                // The coastline root goes back to the folder read before the test.
                CatalogueUi.SetRoot("Coastline", priorFolder);
            }
        }
    }
}

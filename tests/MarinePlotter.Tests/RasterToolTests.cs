/*
 * Drives the running plotter through its raster image tools by automating its windows: making and
 * geo-referencing an image header, converting an image to a KAP chart, batch creating and updating
 * headers, saving and clearing a clipping region, copying the cursor coordinate and toggling a
 * chart warning. Each test registers answer rules for the dialogs it expects before the action
 * that raises them, then checks the files written or the program's state. All tests share one
 * running program and the singleton forms from ClassForms, so each finally block clears answers,
 * restores registry roots, hides or closes forms and deletes its folder. The "Program" collection
 * keeps these tests from running in parallel with others on the same program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    [Collection("Program")]
    public class RasterToolTests
    {
        /// <summary>
        /// Shared running program; every click, field change and UI-thread call goes through it.
        /// </summary>
        private readonly RunningProgram program;

        public RasterToolTests(RunningProgram program)
        {
            this.program = program;
            // xUnit builds a new instance for each test, so this runs before every test and stops
            // answer rules left by an earlier test from replying to this test's dialogs.
            RunningProgram.ClearAnswers();
        }

        /// <summary>
        /// Writes a 40 by 30 single-colour PNG named name.png into folder, creating the folder
        /// first, and returns its path. The 40 by 30 size is why headers later read RA=40,30 and
        /// why the far corner is pixel (39,29).
        /// </summary>
        private static string NewImage(string folder, string name)
        {
            Directory.CreateDirectory(folder);
            string image = Path.Combine(folder, name + ".png");
            using (var bm = new Bitmap(40, 30))
            {
                using (Graphics g = Graphics.FromImage(bm)) g.Clear(Color.SandyBrown);
                bm.Save(image, ImageFormat.Png);
            }
            return image;
        }

        /// <summary>
        /// Adds the form to the list and passes it straight on, so an answer rule can keep each
        /// dialog for a later disposal check while still filling it with Corner.
        /// </summary>
        private static Form Kept(List<Form> forms, Form f)
        {
            forms.Add(f);
            return f;
        }

        /// <summary>Fills the corner dialog (pixel and latitude/longitude) and returns its Okay.</summary>
        private static string Corner(Form f, int x, int y, string lat, string lon)
        {
            CatalogueUi.Field<NumericUpDown>(f, "pixelX").Value = x;
            CatalogueUi.Field<NumericUpDown>(f, "pixelY").Value = y;
            CatalogueUi.Field<TextBox>(f, "textBoxLatitude").Text = lat;
            CatalogueUi.Field<TextBox>(f, "textBoxLongitude").Text = lon;
            // The returned text names the button the answer rule presses once the four fields are
            // set.
            return "Okay";
        }

        /// <summary>
        /// Walks a new header from image pick to saved file and back: title, attribution,
        /// projection, units, datum, scale and two reference corners must all reach the .hdr, and
        /// the header must then reopen and show in a text editor.
        /// </summary>
        [Fact]
        public void ANewHeaderForAnImageIsGeoReferencedByTwoCornersSavedAndViewed()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "NewHeader");
            string image = NewImage(folder, "Bay");
            FormImgHeaderEditor editor = ClassForms.formImgHeaderEditor;
            FormImgCoordinates coordinates = ClassForms.formImgCoordinates;
            Process notepad = null;
            var corners = new List<Form>();
            try
            {
                CatalogueUi.Click(program, "menuImgEdit");
                // Answers are registered before the click that shows the dialog, so the rule is in
                // place when the dialog appears.
                RunningProgram.Answer(f => f.Text == "Select the image file" ? CatalogueUi.PickFile(f, image) : null);
                CatalogueUi.Click(program, "fileNewCmd", editor);
                // The title comes from the image name upper-cased: "Bay" gives "BAY".
                Assert.Equal("BAY", CatalogueUi.OnUi(program, () => CatalogueUi.Field<TextBox>(editor, "textBoxTitle").Text));

                CatalogueUi.OnUi(program, () =>
                {
                    CatalogueUi.Field<ComboBox>(editor, "comboBoxAttributions").Text = "Harbour survey";
                    // The typed attribution is only added by this button, which is what produces
                    // the "!SRC=Harbour survey" line checked later.
                    CatalogueUi.Field<Button>(editor, "buttonAddAttribution").PerformClick();
                    CatalogueUi.Field<ComboBox>(editor, "comboBoxProjections").SelectedItem = "mercator";
                    CatalogueUi.Field<ComboBox>(editor, "comboBoxDepthUnits").SelectedItem = "meters";
                    CatalogueUi.Field<ComboBox>(editor, "comboBoxGeodeticDatum").SelectedItem = "WGS84";
                    CatalogueUi.Field<TextBox>(editor, "textBoxChartScale").Text = "25000";
                    CatalogueUi.Field<Button>(editor, "buttonEditImage").PerformClick();
                });
                Assert.True(CatalogueUi.OnUi(program, () => coordinates.Visible));
                // C1 ties the top-left pixel (0,0) to 12.5, -61.25 and C2 the bottom-right pixel
                // (39,29) to 12.25, -61. Each rule matches only its own dialog title, leading
                // space included.
                RunningProgram.Answer(f => f.Text == " Enter the C1 coordinate:" ? Corner(Kept(corners, f), 0, 0, "12.5", "-61.25") : null);
                CatalogueUi.Click(program, "menuC1Add", coordinates);
                RunningProgram.Answer(f => f.Text == " Enter the C2 coordinate:" ? Corner(Kept(corners, f), 39, 29, "12.25", "-61") : null);
                CatalogueUi.Click(program, "menuC2Add", coordinates);

                // Okay raises a save prompt for the changed header; Yes writes it.
                RunningProgram.Answer(f => f.Text == "The image header file has changed" ? "Yes" : null);
                CatalogueUi.OnUi(program, () => CatalogueUi.Field<Button>(editor, "buttonOkay").PerformClick());

                // The header sits beside the image as its full path plus ".hdr". Coordinates are
                // written with six decimals, so "-61" becomes -61.000000 in the REF/2 line.
                string[] header = File.ReadAllLines(image + ".hdr");
                Assert.Contains("!SRC=Harbour survey", header);
                Assert.Contains("BSB/NA=BAY,RA=40,30", header);
                Assert.Contains("KNP/GD=WGS84,PR=MERCATOR,SK=0.000000,UN=meters,SC=25000", header);
                Assert.Contains("REF/1,0,0,12.500000,-61.250000", header);
                Assert.Contains("REF/2,39,29,12.250000,-61.000000", header);
                // The corner dialogs are disposed when closed, not left to Mono's finalizer thread.
                Assert.Equal(2, corners.Count);
                Assert.All(corners, c => Assert.True(c.IsDisposed));
                program.CollectGarbage();

                // File > View shows the header in Notepad (its stand-in opens a text editor).
                CatalogueUi.Click(program, "menuImgEdit");
                // Reopening the written header must restore the attribution, showing the value was
                // saved and read back.
                RunningProgram.Answer(f => f.Text == "Select the header file" ? CatalogueUi.PickFile(f, image + ".hdr") : null);
                CatalogueUi.Click(program, "fileOpenCmd", editor);
                Assert.Equal("Harbour survey", CatalogueUi.OnUi(program, () => CatalogueUi.Field<ComboBox>(editor, "comboBoxAttributions").SelectedItem));
                CatalogueUi.Click(program, "fileViewCmd", editor);
                // The process is assigned inside the wait so the finally block can kill it; the
                // wait ends once some process holds the header path, with a limit of 20.
                RunningProgram.WaitUntil(() => (notepad = CatalogueUi.ProcessWith(image + ".hdr")) != null, 20);
            }
            finally
            {
                // Answers go first so no rule from this test outlives it.
                RunningProgram.ClearAnswers();
                notepad?.Kill();
                // The editor and coordinates window are shared singletons, so the file is closed
                // and both are hidden rather than disposed.
                CatalogueUi.OnUi(program, () => { CatalogueUi.Call(editor, "FileClose"); coordinates.Hide(); editor.Hide(); program.Form.FileCloseAll(); });
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Converts an image with a header into a KAP in the RNC root, then opens that KAP and
        /// checks its boundary, colour count and a corner colour.
        /// </summary>
        [Fact]
        public void ConvertToKapMakesAKapThatOpensAtTheHeadersCorners()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "ToKap");
            // MakeImg's arguments 5.5, 70.0, 5.25, 70.25 reappear below as the chart's north,
            // west, south and east edges.
            string image = CatalogueUi.MakeImg(folder, "Lagoon", 5.5, 70.0, 5.25, 70.25, 40000);
            // More colours than a BSB 3 chart can hold: no two pixels alike.
            using (var bm = new Bitmap(40, 30))
            {
                for (int x = 0; x < 40; x++)
                    for (int y = 0; y < 30; y++) bm.SetPixel(x, y, Color.FromArgb(x * 6, y * 8, 255 - x * 6));
                bm.Save(image, ImageFormat.Png);
            }
            string rnc = Path.Combine(RunningProgram.ChartsFolder, "RNC_ROOT", "FromImg");
            Directory.CreateDirectory(rnc);
            // Both roots are read before the test changes them so the finally block can put them
            // back.
            string before = ClassRegistry.GetRncRootFolder();
            string imgRoot = ClassRegistry.GetImgRootFolder();
            string shown = null;
            try
            {
                CatalogueUi.SetRoot("RNC", rnc);
                CatalogueUi.SetRoot("IMG", folder);
                CatalogueUi.OnUi(program, () => CatalogueUi.Field<OpenFileDialog>(program.Form, "openImgFileDialog").InitialDirectory = "");
                RunningProgram.Answer(f => f.Text == "Open IMG charts . . ." ? CatalogueUi.PickFile(f, image + ".hdr") : null);
                // Any non-message-box form offering OK is accepted, covering the folder-choice
                // dialogs the conversion shows.
                RunningProgram.Answer(f => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Verify the IMG to KAP file conversion" ? "Yes" : null);
                // The finish message is stored in shown; OK is returned only once its text has
                // been read.
                RunningProgram.Answer(f => f.Text == "IMG to KAP conversion process finished" ? (shown = CatalogueUi.MessageText(f)) != null ? "OK" : null : null);

                CatalogueUi.Click(program, "menuImgToKap");

                Assert.Contains("Converted 1", shown);
                // The conversion leaves no Lagoon.txt beside the image.
                Assert.False(File.Exists(Path.Combine(folder, "Lagoon.txt")));
                string kap = Path.Combine(rnc, "Lagoon.kap");
                // The KAP is opened directly rather than through a menu; the wait needs both the
                // chart loaded and the threaded opener idle before the list is read.
                CatalogueUi.OnUi(program, () => program.Form.ThreadMultiFileOpen(new System.Collections.Generic.List<string> { kap }, true));
                RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => ClassRNC.IsLoaded(kap) && !program.Form.ThreadFileOpenBusy()), 30);
                ClassRncData chart = ClassRNC.RncList.Single();
                Assert.Equal(new[] { 5.5, 70.0, 5.25, 70.25 }, new[] { chart.boundary.North, chart.boundary.West, chart.boundary.South, chart.boundary.East });
                // The colour count of the converted chart is checked to lie between 2 and 127.
                Assert.InRange(chart.iRGB, 2, 127);
                // Pixel (39,29) was written as red 39*6=234, green 29*8=232 and blue 255-234=21;
                // the ±32 window allows the colour reduction during conversion to shift it.
                Color corner = CatalogueUi.OnUi(program, () => chart.bitmap.GetPixel(39, 29));
                Assert.InRange(corner.R, 234 - 32, 234 + 32);
                Assert.InRange(corner.G, 232 - 32, 232 + 32);
                Assert.InRange(corner.B, 21 - 32, 21 + 32);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                CatalogueUi.OnUi(program, () => program.Form.FileCloseAll());
                // Roots are restored before the folders are deleted.
                CatalogueUi.SetRoot("RNC", before);
                CatalogueUi.SetRoot("IMG", imgRoot);
                Directory.Delete(folder, true);
                Directory.Delete(rnc, true);
            }
        }

        /// <summary>
        /// Runs the create-all batch over an IMG root holding one image at top level and one in a
        /// subfolder, geo-referencing each in turn and pressing [Next].
        /// </summary>
        [Fact]
        public void CreateHdrFilesMakesAHeaderForEachImageOfTheFolderOneAfterTheOther()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "Batch");
            string first = NewImage(folder, "Anchorage");
            string second = NewImage(Path.Combine(folder, "More"), "Breakwater");
            FormImgHeaderEditor editor = ClassForms.formImgHeaderEditor;
            FormImgCoordinates coordinates = ClassForms.formImgCoordinates;
            string before = ClassRegistry.GetImgRootFolder();
            string finished = null;
            try
            {
                CatalogueUi.SetRoot("IMG", folder);
                CatalogueUi.Click(program, "menuImgEdit");
                // The folder dialog's path is emptied before the batch starts.
                CatalogueUi.OnUi(program, () => CatalogueUi.Field<FolderBrowserDialog>(editor, "folderBrowserDialog").SelectedPath = "");
                RunningProgram.Answer(f => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Ready to create the IMG hdr-files" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "The hdr-file creation is finished." ? (finished = CatalogueUi.MessageText(f)) != null ? "OK" : null : null);
                // The batch waits for [Next] on each image, so the menu click is not waited for.
                program.Form.MainMenuStrip.BeginInvoke((Action)(() => CatalogueUi.Menu(editor, "createAllFilesToolStripMenuItem").PerformClick()));

                // The order ANCHORAGE then BREAKWATER is awaited, so the top-level image must be
                // offered before the one in More.
                foreach (string title in new[] { "ANCHORAGE", "BREAKWATER" })
                {
                    // The batch's wait loop shows this status once the image is handed to the
                    // coordinates window; [Next] is enabled by the editor's timer (it may still be
                    // enabled from an earlier batch).
                    RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => CatalogueUi.Field<TextBox>(editor, "textBoxTitle").Text == title && CatalogueUi.Field<Label>(editor, "labelStatus").Text == "Geo-reference, [Redraw], offset, [Next]." && CatalogueUi.Field<Button>(editor, "buttonNext").Enabled), 30);
                    CatalogueUi.OnUi(program, () =>
                    {
                        CatalogueUi.Field<ComboBox>(editor, "comboBoxAttributions").SelectedItem = "NOAA";
                        CatalogueUi.Field<ComboBox>(editor, "comboBoxProjections").SelectedItem = "mercator";
                        CatalogueUi.Field<ComboBox>(editor, "comboBoxDepthUnits").SelectedItem = "meters";
                        CatalogueUi.Field<ComboBox>(editor, "comboBoxGeodeticDatum").SelectedItem = "WGS84";
                    });
                    // Both images get the same corners, pixel (0,0) at 41, 9 and pixel (39,29) at
                    // 40.5, 9.5.
                    RunningProgram.Answer(f => f.Text == " Enter the C1 coordinate:" ? Corner(f, 0, 0, "41", "9") : null);
                    CatalogueUi.Click(program, "menuC1Add", coordinates);
                    RunningProgram.Answer(f => f.Text == " Enter the C2 coordinate:" ? Corner(f, 39, 29, "40.5", "9.5") : null);
                    CatalogueUi.Click(program, "menuC2Add", coordinates);
                    RunningProgram.Answer(f => f.Text == "The image header file has changed" ? "Yes" : null);
                    // [Next] saves through the changed-header prompt answered above and moves the
                    // batch to the following image.
                    CatalogueUi.OnUi(program, () => CatalogueUi.Field<Button>(editor, "buttonNext").PerformClick());
                }
                // The finish message is read on the UI thread, so this waits for the batch to
                // report it.
                RunningProgram.WaitUntil(() => finished != null, 30);

                Assert.Contains("Created 2", finished);
                Assert.Contains("BSB/NA=ANCHORAGE,RA=40,30", File.ReadAllLines(first + ".hdr"));
                Assert.Contains("BSB/NA=BREAKWATER,RA=40,30", File.ReadAllLines(second + ".hdr"));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                CatalogueUi.SetRoot("IMG", before);
                // The editor's private bCreate flag is set to false so the shared editor does not
                // carry this batch's state into later tests.
                CatalogueUi.OnUi(program, () => { typeof(FormImgHeaderEditor).GetField("bCreate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(editor, false); coordinates.Hide(); editor.Hide(); program.Form.FileCloseAll(); });
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Runs the update-all batch while [Next] is pressed during each header's load, and checks
        /// that both files are still reported as updated.
        /// </summary>
        [Fact]
        public void UpdateAllFilesPassesAFileWhoseNextIsClickedWhileItsHeaderLoads()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "UpdateNext");
            foreach (string name in new[] { "Inlet", "Quay" }) CatalogueUi.MakeImg(folder, name, 41, 9, 40.5, 9.5, 20000);
            FormImgHeaderEditor editor = ClassForms.formImgHeaderEditor;
            // The title box is fetched once so the handler and the cleanup refer to the same
            // control.
            TextBox title = CatalogueUi.Field<TextBox>(editor, "textBoxTitle");
            string before = ClassRegistry.GetImgRootFolder();
            string finished = null;
            var clicked = new List<string>();
            // The title is shown while the header loads, before the load pumps events: [Next] is
            // clicked then, once for each file.
            EventHandler loading = (s, e) =>
            {
                // Empty titles and titles already handled are skipped, so each file gets exactly
                // one click even though the title changes several times.
                if (title.Text == "" || clicked.Contains(title.Text)) return;
                clicked.Add(title.Text);
                // The editor's reference timer handler is called directly with no sender, so
                // [Next] can be enabled without waiting for the timer.
                CatalogueUi.Call(editor, "Timer_References", null, EventArgs.Empty);
                // The click is queued rather than performed inside TextChanged, so it runs on a
                // later pass of the message loop.
                title.BeginInvoke((Action)(() => CatalogueUi.Field<Button>(editor, "buttonNext").PerformClick()));
            };
            try
            {
                CatalogueUi.SetRoot("IMG", folder);
                CatalogueUi.Click(program, "menuImgEdit");
                CatalogueUi.OnUi(program, () => { CatalogueUi.Field<FolderBrowserDialog>(editor, "folderBrowserDialog").SelectedPath = ""; title.TextChanged += loading; });
                RunningProgram.Answer(f => f.Text == "Verify you want to update the hdr-files" ? "Yes" : null);
                RunningProgram.Answer(f => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Ready to update the IMG hdr-files" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "The hdr-file update finished." ? (finished = CatalogueUi.MessageText(f)) != null ? "OK" : null : null);
                // The update waits for [Next] on each header, so the menu click is not waited for.
                program.Form.MainMenuStrip.BeginInvoke((Action)(() => CatalogueUi.Menu(editor, "fileUpdateCmd").PerformClick()));
                // The update keeps waiting for [Next] itself; this wait ends only once the finish
                // message has been captured.
                RunningProgram.WaitUntil(() => finished != null, 60);

                // Titles are sorted before comparing, so only that each file was clicked once is
                // checked, not the order.
                Assert.Equal(new[] { "INLET", "QUAY" }, clicked.OrderBy(t => t));
                Assert.Contains("Updated 2", finished);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                CatalogueUi.SetRoot("IMG", before);
                // The handler is detached and the private bUpdate flag set to false on the UI
                // thread so the shared editor leaves no hook or update state behind.
                CatalogueUi.OnUi(program, () => { title.TextChanged -= loading; typeof(FormImgHeaderEditor).GetField("bUpdate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(editor, false); ClassForms.formImgCoordinates.Hide(); editor.Hide(); program.Form.FileCloseAll(); });
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Opens an IMG chart through IMG > Open... and waits for it to load.</summary>
        private void OpenImg(string image)
        {
            // Sets the IMG root to the image's folder; callers restore the root themselves.
            CatalogueUi.SetRoot("IMG", Path.GetDirectoryName(image));
            RunningProgram.Answer(f => f.Text == "Open IMG charts . . ." ? CatalogueUi.PickFile(f, image + ".hdr") : null);
            CatalogueUi.Click(program, "menuImgFileOpen");
            RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => ClassIMG.IsLoaded(image + ".hdr")), 30);
        }

        /// <summary>
        /// Builds a clipping region from the header's references, checks it is saved as PLY lines,
        /// then clears it and checks the lines are gone after saving on close.
        /// </summary>
        [Fact]
        public void TheClippingRegionFromTheReferencesIsSavedInTheHeaderAndCleared()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "Clip");
            string image = CatalogueUi.MakeImg(folder, "Shoal", 30.5, -80.5, 30.25, -80.25, 20000);
            string before = ClassRegistry.GetImgRootFolder();
            try
            {
                OpenImg(image);
                RunningProgram.Answer(f => f.Text == "Varify the new clipping region" ? "Yes" : null);
                CatalogueUi.Click(program, "menuImgUseReferences");
                // Four polygon points come from the reference corners.
                Assert.Equal(4, CatalogueUi.OnUi(program, () => ClassIMG.ImgList[0].polyList.Count));

                // The header editor holds the open chart: its File > Save writes the region.
                CatalogueUi.Click(program, "fileSaveCmd", ClassForms.formImgHeaderEditor);
                string[] header = File.ReadAllLines(image + ".hdr");
                // The points go around the rectangle from MakeImg's bounds: north-west,
                // north-east, south-east, then south-west, each with six decimals.
                Assert.Equal(new[] { "PLY/1,30.500000,-80.500000", "PLY/2,30.500000,-80.250000", "PLY/3,30.250000,-80.250000", "PLY/4,30.250000,-80.500000" },
                    header.Where(l => l.StartsWith("PLY/")).ToArray());

                CatalogueUi.Click(program, "menuImgClippingRegionClear");
                // This rule is registered after the clear and before FileCloseAll, which raises
                // the changed-data prompt; Yes writes the header without PLY lines.
                RunningProgram.Answer(f => f.Text == "The image header file data has changed" ? "Yes" : null);
                CatalogueUi.OnUi(program, () => program.Form.FileCloseAll());
                Assert.DoesNotContain(File.ReadAllLines(image + ".hdr"), l => l.StartsWith("PLY/"));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                CatalogueUi.OnUi(program, () => program.Form.FileCloseAll());
                CatalogueUi.SetRoot("IMG", before);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CopyCoordinatePutsTheCursorPositionOnTheClipboardAsTheImgReference()
        {
            // The static lat and lon are set through reflection because the test cannot move a
            // real cursor; the binding flags accept them whether public or not.
            CatalogueUi.OnUi(program, () => typeof(ClassCoordinateDisplay).GetField("lat", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, 12.3456789));
            CatalogueUi.OnUi(program, () => typeof(ClassCoordinateDisplay).GetField("lon", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, -4.5));

            CatalogueUi.Click(program, "imgCoordinate");

            // The clipboard holds "lat,lon" with six decimals, so 12.3456789 rounds to 12.345679
            // and -4.5 becomes -4.500000.
            Assert.Equal("12.345679,-4.500000", CatalogueUi.OnUi(program, () => Clipboard.GetText()));
            // The copied position is also kept as the IMG reference.
            Assert.Equal(-4.5, ClassIMG.pReference.lon);
        }

        [Fact]
        public void TheWarningOptionsSetWhichChartFilesAreWarnedAbout()
        {
            FormRncWarningOptions form = ClassForms.formRncWarningOptions;
            // The checkbox's starting state is read first so the test toggles it and then puts it
            // back.
            bool offset = CatalogueUi.OnUi(program, () => form.checkBoxOffset.Checked);
            try
            {
                CatalogueUi.Click(program, "menuRncWarnings");
                Assert.True(CatalogueUi.OnUi(program, () => form.Visible));

                CatalogueUi.OnUi(program, () => form.checkBoxOffset.Checked = !offset);
                // The flag follows the checkbox at once, without any OK or Apply step.
                Assert.Equal(!offset, ClassRNC.bWarnOffset);
                CatalogueUi.OnUi(program, () => form.checkBoxOffset.Checked = offset);
                Assert.Equal(offset, ClassRNC.bWarnOffset);
            }
            finally
            {
                CatalogueUi.OnUi(program, () => form.Close());
            }
        }
    }
}

/*
 * Drives the program's MCG chart editor and its plot the way a user would, with every control
 * access run on the UI thread through program.Ui. Each test builds a small chart file, opens it
 * through the editor's File menu, switches an edit mode with a radio button, and then
 * right-clicks, clicks or drags the plot at chart positions turned into pixels. Any message box,
 * file dialog or form a step will show must have its answer queued before that step, in the order
 * the dialogs appear. Results are checked on the editor's current MCG, on the files written and on
 * the loaded-chart list. Dispose resets the shared editor and main form, because every test in the
 * "Program" collection uses the same running program, and xUnit runs the tests of one collection
 * one at a time.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MarinePlotter.Tests.TestMcgCharts;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// The MCG chart editor (jobs M1-M17): the editor form's file menu, fields and modes, and the
    /// plot's MCG context menus and mouse clicks, on small charts the tests make.
    /// </summary>
    [Collection("Program")]
    public class McgEditorTests : IDisposable
    {
        // The test chart: 0.02 degrees square, shown whole at the plot's zoom level 15.
        private const double N = 10.02, W = 20.0, S = 10.0, E = 20.02;

        /// <summary>
        /// The running program that all tests share; its Ui calls run a delegate on the program's
        /// UI thread and hand back the result, so every form and chart read below goes through
        /// them.
        /// </summary>
        private readonly RunningProgram program;
        /// <summary>
        /// xUnit makes a new instance for each test, so each test writes its charts into a folder
        /// of its own, named from the first 8 hex digits of a new Guid.
        /// </summary>
        private readonly string folder;

        public McgEditorTests(RunningProgram program)
        {
            this.program = program;
            // Outside the MCG root: its file watcher reports each written file late, and a chart
            // open by then is reloaded, which drops the edits made since.
            folder = Path.Combine(RunningProgram.ChartsFolder, "McgEditorTests", Guid.NewGuid().ToString("N").Substring(0, 8));
            // Waits for the UI thread before the first step posts work to it.
            program.WaitForUiThread();
        }

        /// <summary>
        /// Runs after each test and puts the shared editor and plot back in their starting state:
        /// no charts open, the none mode, and no editor or align form shown.
        /// </summary>
        public void Dispose()
        {
            // Answers a test queued but never used are dropped, so they cannot answer a dialog in
            // the next test.
            RunningProgram.ClearAnswers();
            program.Ui(() =>
            {
                // Cleared before closing, so the editor does not ask about unsaved changes; there
                // is no queued answer for that question here.
                Editor.SetModified(false);
                // The none mode gives the plot back its standard context menu;
                // EachEditModeGivesThePlotItsMenuAndNoneTheStandardOne checks this.
                Editor.buttonNone.Checked = true;
                // Closes every chart that is loaded on the plot, including charts a test opened
                // directly with FileOpenMCG.
                Main.FileCloseAll();
                if (ClassForms.formMcgAlign.Visible) ClassForms.formMcgAlign.Close();
                if (Editor.Visible) Editor.Close();
            });
        }

        private FormMarinePlotter Main => program.Form;
        private FormMcgEditor Editor => ClassForms.formMcgEditor;
        /// <summary>
        /// The plot is a private field of the main form, so it is read through reflection.
        /// </summary>
        private Control Plot => Field<Control>(Main, "plot");
        /// <summary>
        /// Read again on the UI thread at each use, so it always gives the chart the editor holds
        /// at that moment, and null once the chart is closed.
        /// </summary>
        private ClassMcgData Mcg => program.Ui(() => Editor.GetMCG());

        /// <summary>Opens the editor's File menu (its opening handler enables the items) and picks an item.</summary>
        private void Click(string editorMenuItem) => program.Ui(() =>
        {
            // The handler is called directly because no real mouse opens the menu; it enables the
            // File items before the chosen one is clicked.
            Call(Editor, "File_DropDownOpening", Field<ToolStripItem>(Editor, "menuFile"), EventArgs.Empty);
            Field<ToolStripItem>(Editor, editorMenuItem).PerformClick();
        });

        private void ClickButton(string editorButton) => program.Ui(() => Field<Button>(Editor, editorButton).PerformClick());

        /// <summary>
        /// Checking the radio button raises its CheckedChanged event, which changes the editor mode
        /// and the plot's context menu.
        /// </summary>
        private void Mode(RadioButton button) => program.Ui(() => button.Checked = true);

        /// <summary>
        /// Setting Text raises the box's TextChanged handlers just as typing would; the tests use
        /// this for the box colours and the modified flag.
        /// </summary>
        private void TypeIn(string textBox, string text) => program.Ui(() => Field<TextBox>(Editor, textBox).Text = text);

        /// <summary>Makes the test chart and opens it in the editor through File > Open; the plot shows it whole.</summary>
        private string OpenForEditing(string name, Action<ClassMcgData> fill = null)
        {
            // Writes the test chart into this test's folder; fill, when given, receives the chart
            // data so nodes, chains or soundings can be added to it.
            string pathname = Make(program, folder, name, N, W, S, E, fill);
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());
            // The file dialog is modal and opens during the click, so its answer has to be queued
            // first.
            AnswerFileDialog(pathname);
            Click("fileOpen");
            // On failure, the program's error log is the assertion message.
            Assert.True(Mcg != null, ErrorLog());
            // The open closed the editor's empty file first, which starts its watch for a single
            // loaded MCG; its tick opens the file again and clears the fields typed meanwhile.
            RunningProgram.WaitUntil(() => !program.Ui(() => Field<Timer>(Editor, "timerFileWatch").Enabled), 5);
            // Done last, once the reloading is over, so the pixel positions used by later clicks
            // belong to the final view.
            ShowChart();
            return pathname;
        }

        private void ShowChart()
        {
            program.Ui(() =>
            {
                // The zoom level is set on the plot's projection: SetPlotScale recurses through
                // Invoke in the test host, whose plot tool strip reports another thread.
                Field<ClassMercatorProjection>(Main, "MP").SetScale(15f);
                // Centres the plot on the middle of the chart: latitude (10.02 + 10.0) / 2 = 10.01
                // and longitude (20.0 + 20.02) / 2 = 20.01.
                Main.SetCenter((N + S) / 2, (W + E) / 2);
                Main.ShouldRedraw();
            });
            // Latitude grows northwards but Y grows downwards, so the north-west corner has the
            // smaller X and the smaller Y, and the south-east corner the larger ones.
            Point nw = Px(N, W), se = Px(S, E);
            Assert.True(nw.X > 0 && nw.Y > 0 && se.X < program.Ui(() => Plot.Width) && se.Y < program.Ui(() => Plot.Height), $"the chart is not shown whole: {nw} {se}");
        }

        /// <summary>
        /// Changes a chart position into a plot pixel through the main form's projection, rounded
        /// because mouse events take whole pixels; the error of less than a pixel is within Near's
        /// tolerance.
        /// </summary>
        private Point Px(double lat, double lon) => program.Ui(() => new Point((int)Math.Round(Main.GetXfromLon(lon)), (int)Math.Round(Main.GetYfromLat(lat))));

        // A point of the test chart: fractions of its height (from the south) and width (from the west).
        private static double Lat(double f) => S + f * (N - S);
        private static double Lon(double f) => W + f * (E - W);

        private void LeftClick(double lat, double lon)
        {
            Point p = Px(lat, lon);
            program.Ui(() =>
            {
                // The move comes before the press so the plot knows the pointer position when the
                // button goes down, as it would after a real pointer movement.
                Mouse(Plot, "MouseMove", MouseButtons.None, p);
                Mouse(Plot, "MouseDown", MouseButtons.Left, p);
                Mouse(Plot, "MouseUp", MouseButtons.Left, p);
            });
        }

        /// <summary>
        /// A left-button drag from the first position to the second, with one move at the midpoint
        /// and one at the end, so the plot sees movement both during and at the end of the drag.
        /// </summary>
        private void Drag(double lat1, double lon1, double lat2, double lon2)
        {
            Point p1 = Px(lat1, lon1), p2 = Px(lat2, lon2);
            program.Ui(() =>
            {
                Mouse(Plot, "MouseMove", MouseButtons.None, p1);
                Mouse(Plot, "MouseDown", MouseButtons.Left, p1);
                // The midpoint is computed in pixels with integer division; for example, 100 and
                // 201 give 150.
                Mouse(Plot, "MouseMove", MouseButtons.Left, new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2));
                Mouse(Plot, "MouseMove", MouseButtons.Left, p2);
                Mouse(Plot, "MouseUp", MouseButtons.Left, p2);
            });
        }

        /// <summary>Right-clicks the plot and picks an item of the context menu it shows (or, not offered, finds it disabled).</summary>
        private void ContextMenu(double lat, double lon, string item, bool offered = true)
        {
            Point p = Px(lat, lon);
            program.Ui(() =>
            {
                Mouse(Plot, "MouseMove", MouseButtons.None, p);
                // The right press and release let the plot record the clicked position before the
                // menu for it is shown.
                Mouse(Plot, "MouseDown", MouseButtons.Right, p);
                Mouse(Plot, "MouseUp", MouseButtons.Right, p);
                ContextMenuStrip menu = Plot.ContextMenuStrip;
                // Enabled is read after the menu is shown, so it holds the state set while the
                // menu opened at this point.
                menu.Show(Plot, p);
                // The menu items are fields of the main form, looked up by name.
                ToolStripMenuItem menuItem = Field<ToolStripMenuItem>(Main, item);
                bool enabled = menuItem.Enabled;
                if (enabled && offered) menuItem.PerformClick();
                // The menu is closed before the assertion, so a failure does not leave it open for
                // the next test.
                menu.Close();
                Assert.True(enabled == offered, item + (offered ? " is disabled" : " is offered"));
            });
        }

        /// <summary>
        /// The tolerance of 0.0002 degrees is 1% of the chart's 0.02-degree side, more than the
        /// error a rounded pixel brings.
        /// </summary>
        private static void Near(double expected, double actual) => Assert.InRange(actual, expected - 0.0002, expected + 0.0002);

        [Fact]
        public void TheEditMenuShowsTheEditorAndItsListPicksTheMcgToEdit()
        {
            string a = Make(program, folder, "a", N, W, S, E);
            string b = Make(program, folder, "b", N, W, S, E);
            // The && runs the second open only when the first one succeeds, and the result comes
            // back through Ui.
            program.Ui(() => Main.FileOpenMCG(a) && Main.FileOpenMCG(b));

            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());
            Assert.True(program.Ui(() => Editor.Visible));

            ComboBox list = Field<ComboBox>(Editor, "comboBoxMCG");
            program.Ui(() =>
            {
                // The list is filled when it drops down; OnDropDown is protected, so it is called
                // through reflection to raise the DropDown event as opening the list would.
                typeof(ComboBox).GetMethod("OnDropDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { EventArgs.Empty });
                // The list shows the loaded MCGs by path name, in the order they were opened.
                Assert.Equal(new[] { a, b }, list.Items.Cast<string>());
                // Choosing an entry makes the editor switch to that MCG.
                list.SelectedItem = b;
            });
            Assert.Equal(b, Mcg.pathname);
            // The label shows the file name with no folder and no extension.
            Assert.Equal("b", program.Ui(() => Field<Label>(Editor, "labelFileName").Text));

            program.Ui(() => list.SelectedItem = a);
            Assert.Equal(a, Mcg.pathname);
        }

        [Fact]
        public void ANewMcgIsSavedClosedAndOpenedAgain()
        {
            string pathname = Path.Combine(folder, "new chart.mcg");
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());

            // A new MCG has no file yet, so the first save has to go through Save As.
            Click("fileNew");
            // Until it has a coverage, only the coverage mode is offered.
            Assert.False(program.Ui(() => Editor.buttonNodes.Enabled));
            TypeIn("textBoxTitle", "New chart");
            // The four coverage boxes must be filled before the save; the save builds the chart's
            // boundary from them.
            TypeIn("textBoxN", "10.5");
            TypeIn("textBoxW", "20");
            TypeIn("textBoxS", "10");
            TypeIn("textBoxE", "20.5");
            AnswerFileDialog(pathname);
            Click("fileSaveAs");
            Assert.True(File.Exists(pathname), ErrorLog());

            Click("fileClose");
            Assert.Null(Mcg);

            AnswerFileDialog(pathname);
            Click("fileOpen");
            ClassMcgData mcg = Mcg;
            Assert.True(mcg != null, ErrorLog());
            Assert.Equal("New chart", mcg.title);
            // Compared to six decimal places, because the value went through the file and back.
            Assert.Equal(10.5, mcg.coverage.North, 6);
            // The save made the boundary from the coverage: four corners, closed.
            Assert.Equal(5, mcg.Boundary.Nodes.Count);
            Assert.True(ClassMCG.IsLoaded(pathname));
            Assert.True(program.Ui(() => Editor.buttonNodes.Enabled));

            // Once the chart is loaded on the plot, closing it in the editor asks whether to close
            // the chart as well, and Yes unloads it.
            AnswerMessage("close the chart now", "Yes");
            Click("fileClose");
            Assert.False(ClassMCG.IsLoaded(pathname));
        }

        [Fact]
        public void ANewMcgClosedWithChangesIsSavedThroughSaveAs()
        {
            string pathname = Path.Combine(folder, "closed new.mcg");
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());
            Click("fileNew");
            TypeIn("textBoxTitle", "Closed new");
            TypeIn("textBoxN", "10.5");
            TypeIn("textBoxW", "20");
            TypeIn("textBoxS", "10");
            TypeIn("textBoxE", "20.5");

            // Closing with changes asks whether to save, and for a chart with no file the Yes
            // answer opens the Save As dialog; the two answers are queued in that order.
            AnswerMessage("The MCG data has changed", "Yes");
            AnswerFileDialog(pathname);
            Click("fileClose");
            Assert.Null(Mcg);
            Assert.True(File.Exists(pathname), ErrorLog());
            // The title typed before the close is in the saved XML.
            Assert.Contains("<title>Closed new</title>", File.ReadAllText(pathname));
        }

        [Fact]
        public void SaveVersionWritesTheNextVersionAndDeleteRemovesTheFile()
        {
            // v-1 and old v-9 are there to show how the next version is chosen: the proposal is
            // v-4, one more than the number of the opened v-3. The higher v-9 belongs to another
            // name, and the gap at v-2 is not used.
            Make(program, folder, "v-1", N, W, S, E);
            string v3 = Make(program, folder, "v-3", N, W, S, E);
            Make(program, folder, "old v-9", N, W, S, E);
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());
            // The drop handler is called directly with a file-drop data object holding the path;
            // this is the same path a file dropped on the editor takes.
            program.Ui(() => Call(Editor, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { v3 }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));
            Assert.Equal(v3, Mcg?.pathname);
            // The open started the editor's file watch (no MCG was loaded); its next tick opens the
            // loaded MCG again and refills the fields, so the title is typed after it.
            RunningProgram.WaitUntil(() => !program.Ui(() => Field<Timer>(Editor, "timerFileWatch").Enabled), 5);

            TypeIn("textBoxTitle", "Version 4");
            // Answers the dialog with the file name it proposes; the returned function reads that
            // name after the dialog has been shown.
            Func<string> proposed = AnswerFileDialogAsProposed();
            Click("fileSaveVersion");
            Assert.Equal("v-4.mcg", proposed());
            string v4 = Path.Combine(folder, "v-4.mcg");
            Assert.True(File.Exists(v4), ErrorLog());
            Assert.Contains("<title>Version 4</title>", File.ReadAllText(v4));
            // After the save, the editor holds the new version instead of v-3.
            Assert.Equal(v4, Mcg.pathname);

            Assert.True(ClassMCG.IsLoaded(v4));

            // The delete asks first; without the Yes answer the file would stay.
            AnswerMessage("Do you really want to delete the MCG?", "Yes");
            Click("fileDelete");
            Assert.False(File.Exists(v4));
            Assert.Null(Mcg);
            // The chart is closed too.
            Assert.False(ClassMCG.IsLoaded(v4));
        }

        [Fact]
        public void OnlyAnMcgFileIsTakenWhenDropped()
        {
            string text = Path.Combine(folder, "notes.txt");
            // Make is not called in this test, so the folder has to be created here.
            Directory.CreateDirectory(folder);
            File.WriteAllText(text, "not a chart");
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());

            AnswerMessage("Could not accept the dropped file", "OK");
            // The file is refused because of its extension, so a text file's contents are never
            // read as a chart.
            program.Ui(() => Call(Editor, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { text }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy)));

            Assert.Contains(Messages, m => m.Contains("The file name extension is not \"mcg\"."));
            Assert.Null(Mcg);
        }

        [Fact]
        public void XmlNotePadAndNotePadAreStartedOnTheMcgFile()
        {
            // A text editor the NotePad and XmlNotePad stand-ins find first on PATH, recording what it is given.
            string bin = Path.Combine(folder, "bin");
            string record = Path.Combine(folder, "opened.txt");
            Directory.CreateDirectory(bin);
            // A shell script that writes its arguments as one line to the record file, so each
            // start of the editor adds one line there.
            File.WriteAllText(Path.Combine(bin, "mousepad"), "#!/bin/sh\necho \"$@\" >> '" + record + "'\n");
            // The written script is not executable until chmod sets the flag.
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(bin, "mousepad") + "\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // Finds XmlNotePad.exe on the PATH as it was before the change; First throws when
            // there is none, and then the test fails here.
            string xmlNotePad = path.Split(':').Select(d => Path.Combine(d, "XmlNotePad.exe")).First(File.Exists);
            // Put in front of the PATH, so the script is found before any other editor of that
            // name.
            Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
            try
            {
                string pathname = OpenForEditing("edited outside");

                // With no location stored, the XmlNotePad item reports that the location is
                // undefined and that the application could not be opened; only the first message
                // gets a queued answer.
                ClassRegistry.SetPath("XmlNotePad", "");
                AnswerMessage("The XmlNotePad location is undefined", "OK");
                Click("fileXmlNotePad");
                Assert.Contains(Messages, m => m.Contains("Could not open the XmlNotePad application"));

                // Browse asks for the location, stores it, and starts XmlNotePad on the chart,
                // which writes the first line.
                AnswerFileDialog(xmlNotePad);
                Click("fileBrowse");
                Assert.Equal(xmlNotePad, ClassRegistry.GetPath("XmlNotePad"));
                // The editor starts as a separate process, so the test waits up to 20 for its line
                // to appear.
                RunningProgram.WaitUntil(() => File.Exists(record) && File.ReadAllLines(record).Length == 1, 20);
                Assert.Equal(pathname, File.ReadAllLines(record)[0]);

                Click("fileNotePad");
                RunningProgram.WaitUntil(() => File.ReadAllLines(record).Length == 2, 20);
                Assert.Equal(pathname, File.ReadAllLines(record)[1]);
            }
            finally
            {
                // The PATH is put back in finally, so the tests that follow see the original value
                // even after a failure.
                Environment.SetEnvironmentVariable("PATH", path);
            }
        }

        [Fact]
        public void AdministrationFieldsMarkTheMcgChangedAndTheMinimumScaleIsSet()
        {
            OpenForEditing("administration");
            // A chart just opened has no changes, which makes the next check meaningful.
            Assert.False(Mcg.IsModified());

            Mode(Editor.buttonAdministration);
            Assert.True(program.Ui(() => Field<TextBox>(Editor, "textBoxTitle").Enabled), "title enabled");
            TypeIn("textBoxDescription", "A test chart");
            Assert.True(Mcg.IsModified(), "modified");

            // The minimum scale is set in the coverage mode.
            Mode(Editor.buttonCoverage);
            // 50000 is accepted with no message.
            TypeIn("textBoxMinimumScale", "50000");
            ClickButton("buttonMinimumScaleSet");
            Assert.Equal(50000u, Mcg.textMinScale);

            // 1000 is accepted too, but only after a warning that has to be answered.
            AnswerMessage("Verify the minimum scale value", "OK");
            TypeIn("textBoxMinimumScale", "1000");
            ClickButton("buttonMinimumScaleSet");
            Assert.Equal(1000u, Mcg.textMinScale);
            Assert.Contains(Messages, m => m.Contains("The scale is less than most chart scales."));

            // "1:5000" is not a plain number, so it is refused and the stored value stays 1000.
            AnswerMessage("Could not set the minimum scale", "OK");
            TypeIn("textBoxMinimumScale", "1:5000");
            ClickButton("buttonMinimumScaleSet");
            Assert.Equal(1000u, Mcg.textMinScale);

            // The save keeps what was set.
            Click("fileSave");
            // The chart is read into new data from the saved file, so the checks prove what was
            // written to disk and not what is in memory.
            var saved = new ClassMcgData();
            Assert.True(program.Ui(() => saved.FileOpen(Mcg.pathname, false, false)));
            Assert.Equal("A test chart", saved.description);
            Assert.Equal(1000u, saved.textMinScale);
        }

        [Fact]
        public void TheCoverageBoxesAcceptOnlyAnOrderedRectangle()
        {
            OpenForEditing("coverage boxes");
            Mode(Editor.buttonCoverage);
            TextBox north = Field<TextBox>(Editor, "textBoxN");
            TextBox south = Field<TextBox>(Editor, "textBoxS");

            // A north of 9.5 below the south of 10.0 makes the pair out of order; the south box is
            // the one shown in pink.
            TypeIn("textBoxN", "9.5");
            Assert.Equal(Color.LightPink, program.Ui(() => south.BackColor));
            // Text that is not a number marks the north box itself.
            TypeIn("textBoxN", "north");
            Assert.Equal(Color.LightPink, program.Ui(() => north.BackColor));
            // An empty box is yellow, not pink.
            TypeIn("textBoxN", "");
            Assert.Equal(Color.Yellow, program.Ui(() => north.BackColor));
            // 10.03 is above the south again, so both boxes turn white.
            TypeIn("textBoxN", "10.03");
            Assert.Equal(Color.White, program.Ui(() => north.BackColor));
            Assert.Equal(Color.White, program.Ui(() => south.BackColor));
        }

        [Fact]
        public void EachEditModeGivesThePlotItsMenuAndNoneTheStandardOne()
        {
            OpenForEditing("modes");
            // The soundings mode asks whether depth soundings should be enabled; with No, the mode
            // still gives the plot its soundings menu.
            AnswerMessage("Depth soundings not enabled", "No");
            foreach (var (mode, menu) in new[]
            {
                (Editor.buttonCoverage, "contextMcgCoverage"),
                (Editor.buttonNodes, "contextMcgNode"),
                (Editor.buttonChains, "contextMcgChain"),
                (Editor.buttonBoundary, "contextMcgBoundary"),
                (Editor.buttonSoundings, "contextMcgSoundings"),
                (Editor.buttonPoints, "contextMcgPoint"),
                (Editor.buttonLines, "contextMcgLine"),
                (Editor.buttonAreas, "contextMcgArea"),
            })
            {
                Mode(mode);
                Assert.Same(Field<ContextMenuStrip>(Main, menu), program.Ui(() => Plot.ContextMenuStrip));
            }
            Mode(Editor.buttonNone);
            Assert.Same(Field<ContextMenuStrip>(Main, "contextMenuStrip"), program.Ui(() => Plot.ContextMenuStrip));
        }

        [Fact]
        public void TheCoverageIsDrawnWithTheMouseAndItsEdgesMoved()
        {
            // A new MCG with no file and no coverage: creating the coverage starts from an empty
            // rectangle.
            program.Ui(() => Menu(Main, "MCG", "Edit...").PerformClick());
            Click("fileNew");
            ShowChart();
            Mode(Editor.buttonCoverage);

            ContextMenu(Lat(0.5), Lon(0.5), "mcgCoverageCreateCustomCell");
            // The drag gives the rectangle from its north-west to its south-east corner: north
            // 10.018, west 20.002, south 10.004 and east 20.016.
            Drag(Lat(0.9), Lon(0.1), Lat(0.2), Lon(0.8));
            ClassRectangleLatLon coverage = Mcg.coverage;
            Near(Lat(0.9), coverage.North);
            Near(Lon(0.1), coverage.West);
            Near(Lat(0.2), coverage.South);
            Near(Lon(0.8), coverage.East);
            // The north box shows the new value with six decimals in the invariant culture.
            Assert.Equal(coverage.North.ToString("F6", System.Globalization.CultureInfo.InvariantCulture), program.Ui(() => Field<TextBox>(Editor, "textBoxN").Text));

            // Move top sets only the north edge to the clicked latitude, 10.019.
            ContextMenu(Lat(0.95), Lon(0.5), "mcgCoverageMoveTop");
            Near(Lat(0.95), Mcg.coverage.North);
            // Move right sets the east edge to 20.018; the south edge stays at 10.004.
            ContextMenu(Lat(0.5), Lon(0.9), "mcgCoverageMoveRight");
            Near(Lon(0.9), Mcg.coverage.East);
            Near(Lat(0.2), Mcg.coverage.South);

            // Move: the click becomes the north-west corner, the size is kept.
            double height = Mcg.coverage.North - Mcg.coverage.South;
            ContextMenu(Lat(0.8), Lon(0.05), "mcgCoverageMove");
            Near(Lat(0.8), Mcg.coverage.North);
            Near(Lon(0.05), Mcg.coverage.West);
            Near(Lat(0.8) - height, Mcg.coverage.South);
        }

        [Fact]
        public void NodesAreCreatedMovedNorthSouthAndDeleted()
        {
            OpenForEditing("nodes");
            Mode(Editor.buttonNodes);
            // The opened chart already has the nodes of its boundary, so counts are measured from
            // there.
            int boundaryNodes = Mcg.Nodes.Count;

            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeCreate");
            Assert.Equal(boundaryNodes + 1, Mcg.Nodes.Count);
            ClassMcgNode node = Mcg.Nodes.NodesByID.Values.Last();
            Near(Lat(0.5), node.lat);

            // After Move north/south, only the latitude follows the drag: the drag ends at
            // Lon(0.6), but the node keeps Lon(0.5).
            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeMoveNS");
            Drag(Lat(0.5), Lon(0.5), Lat(0.7), Lon(0.6));
            Near(Lat(0.7), node.lat);
            Near(Lon(0.5), node.lon);

            // Undo takes back the move of the node under the mouse; with no node there it is not offered.
            ContextMenu(Lat(0.3), Lon(0.3), "mcgNodeUndo", offered: false);
            // The node now sits at Lat(0.7), so Undo is offered there, and it takes the node back
            // to 10.01.
            ContextMenu(Lat(0.7), Lon(0.5), "mcgNodeUndo");
            Near(Lat(0.5), node.lat);

            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeDelete");
            Assert.Equal(boundaryNodes, Mcg.Nodes.Count);
            Assert.True(Mcg.IsModified(), "modified");

            // A node can be created again where one was deleted.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeCreate");
            Assert.Equal(boundaryNodes + 1, Mcg.Nodes.Count);
        }

        [Fact]
        public void ANodeCanBeCreatedWhereAMovedNodeWas()
        {
            OpenForEditing("node moved away");
            Mode(Editor.buttonNodes);
            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeCreate");
            int nodes = Mcg.Nodes.Count;

            // The node moves away to Lat(0.7), so the old position is free again; creating a node
            // there adds a new one.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeMoveNS");
            Drag(Lat(0.5), Lon(0.5), Lat(0.7), Lon(0.5));
            ContextMenu(Lat(0.5), Lon(0.5), "mcgNodeCreate");
            Assert.Equal(nodes + 1, Mcg.Nodes.Count);
        }

        [Fact]
        public void AChartSavedUnderACommaDecimalCultureOpensAgain()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Making the file and opening it both happen under German formatting, where the
            // decimal separator is a comma. The original culture is put back in finally, so later
            // tests keep it.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The sounding is attached to a new node by its id, with a depth that has a
                // fraction so the separator matters.
                OpenForEditing("comma culture", mcg => mcg.Soundings.Add(mcg.Nodes.AddNode(Lat(0.5), Lon(0.5), false).nid, 4.5f));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
            ClassMcgSounding sounding = Assert.Single(Mcg.Soundings.list);
            // The depth comes back exactly, and the node is at the same position.
            Assert.Equal(4.5f, sounding.depth);
            Near(Lat(0.5), sounding.node.lat);
        }

        [Fact]
        public void AChainIsDrawnNodeByNodeEditedAndDeleted()
        {
            OpenForEditing("chains");
            Mode(Editor.buttonChains);

            // The click where the chain is created gives its first node, and each left click after
            // that adds one more: three nodes in all.
            ContextMenu(Lat(0.2), Lon(0.2), "mcgChainCreate");
            LeftClick(Lat(0.5), Lon(0.5));
            LeftClick(Lat(0.8), Lon(0.5));
            ClassMcgChain chain = Assert.Single(Mcg.Chains.list);
            Assert.Equal(3, chain.Nodes.Count);
            Assert.Equal("1", program.Ui(() => Editor.labelChains.Text));

            // Remove takes out only the chain's node under the mouse.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgChainRemove");
            Assert.Equal(2, chain.Nodes.Count);

            // Delete at any remaining node of the chain removes the whole chain.
            ContextMenu(Lat(0.8), Lon(0.5), "mcgChainDelete");
            Assert.Empty(Mcg.Chains.list);
        }

        [Fact]
        public void TheBoundaryIsRedrawnTurnByTurnAndClosed()
        {
            OpenForEditing("boundary");
            Mode(Editor.buttonBoundary);

            // Re-creating asks whether the old boundary should go, and the first append shows a
            // note; both answers are queued before the menu click.
            AnswerMessage("re-create the boundary", "Yes");
            AnswerMessage("Boundary node APPEND", "OK");
            ContextMenu(Lat(0.5), Lon(0.5), "mcgBoundaryCreate");
            Assert.Empty(Mcg.Boundary.Nodes);
            // The first left click after create starts the new boundary; every other corner is
            // added with Append and then a click.
            LeftClick(Lat(0.9), Lon(0.1));
            foreach (var (lat, lon) in new[] { (Lat(0.9), Lon(0.9)), (Lat(0.1), Lon(0.9)), (Lat(0.1), Lon(0.1)) })
            {
                ContextMenu(lat, lon, "mcgBoundaryAppend");
                LeftClick(lat, lon);
            }
            Assert.Equal(4, Mcg.Boundary.Nodes.Count);
            Assert.False(Mcg.Boundary.IsClosed());

            // End closes the boundary by adding an entry that repeats the first node, so the label
            // counts 4 + 1 = 5.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgBoundaryEnd");
            Assert.True(Mcg.Boundary.IsClosed());
            Assert.True(Mcg.Boundary.CalculateArea() > 0);
            Assert.Equal("5", program.Ui(() => Editor.labelBoundary.Text));
        }

        private void AnswerDepth(string depth)
        {
            // Enters the depth in the depth form and presses Okay.
            AnswerForm<FormDepth>(f => { f.textBoxValue.Text = depth; return "Okay"; });
        }

        [Fact]
        public void SoundingsAreCreatedWithTheirDepthCopiedPastedAndDeleted()
        {
            OpenForEditing("soundings");
            AnswerMessage("Depth soundings not enabled", "No");
            Mode(Editor.buttonSoundings);

            // A sounding is created by a left click after the menu item; the click shows the depth
            // form and then the sounding form, answered in that order.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgSoundingCreate");
            AnswerDepth("4.5");
            AnswerForm<FormMcgEditFeatureSounding>(f => "Okay");
            LeftClick(Lat(0.5), Lon(0.5));
            ClassMcgSounding sounding = Assert.Single(Mcg.Soundings.list);
            Assert.Equal(4.5f, sounding.depth);
            Assert.Equal("1", program.Ui(() => Editor.labelSoundings.Text));

            // Modify: the depth is changed through the sounding's form.
            AnswerForm<FormMcgEditFeatureSounding>(f => { AnswerDepth("6.2"); return "Depth..."; });
            AnswerForm<FormMcgEditFeatureSounding>(f => "Okay");
            ContextMenu(Lat(0.5), Lon(0.5), "mcgSoundingModify");
            Assert.Equal(6.2f, sounding.depth);

            // The paste makes a second sounding at the new position with the copied depth, 6.2.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgSoundingCopy");
            ContextMenu(Lat(0.3), Lon(0.3), "mcgSoundingPaste");
            Assert.Equal(2, Mcg.Soundings.list.Count);
            Assert.Equal(6.2f, Mcg.Soundings.list[1].depth);

            // Delete takes the sounding under the mouse.
            ClassMcgNode pasted = Mcg.Soundings.list[1].node;
            ContextMenu(pasted.lat, pasted.lon, "mcgSoundingDelete");
            Assert.Same(sounding, Assert.Single(Mcg.Soundings.list));
        }

        /// <summary>Picks an object type in a feature form and sets it; the attribute form that follows is accepted.</summary>
        private void AnswerFeature<T>(string acronym) where T : FormMcgEditFeatureBase
        {
            AnswerForm<T>(f =>
            {
                DataGridView objects = Field<DataGridView>(f, "dataGridViewObjects");
                DataGridViewRow row = objects.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == acronym);
                // The current cell and the selection are both set, so the chosen row is the
                // selected object when Set is pressed.
                objects.CurrentCell = row.Cells[0];
                row.Selected = true;
                return "Set";
            });
            AnswerForm<FormMcgEditAttributesBase>(f => "Okay");
            AnswerForm<T>(f => "Okay");
        }

        [Fact]
        public void PointFeaturesAreCreatedCopiedPastedAndDeleted()
        {
            OpenForEditing("points");
            Mode(Editor.buttonPoints);

            AnswerFeature<FormMcgEditFeaturePoint>("LNDMRK");
            ContextMenu(Lat(0.5), Lon(0.5), "mcgPointCreate");
            ClassMcgPoint point = Assert.Single(Mcg.Points.list);
            Assert.Equal("LNDMRK", point.acronym);
            Near(Lat(0.5), point.node.lat);

            ContextMenu(Lat(0.5), Lon(0.5), "mcgPointCopy");
            // The copy is pasted on a new node at the clicked position, 20.014.
            ContextMenu(Lat(0.3), Lon(0.7), "mcgPointPaste");
            Assert.Equal(2, Mcg.Points.list.Count);
            Assert.Equal("LNDMRK", Mcg.Points.list[1].acronym);
            Near(Lon(0.7), Mcg.Points.list[1].node.lon);

            // Delete takes the point under the mouse, so the pasted one at Lon(0.7) is the one
            // left.
            ContextMenu(Lat(0.5), Lon(0.5), "mcgPointDelete");
            Assert.Same(Mcg.Points.list.Single().node, Mcg.Points.list[0].node);
            Near(Lon(0.7), Mcg.Points.list.Single().node.lon);
        }

        // Lines and areas are drawn through existing nodes.
        private void AddNodes(ClassMcgData mcg, params (double lat, double lon)[] nodes)
        {
            // Each pair becomes a node of the chart before it is saved, for line and area clicks
            // to land on.
            foreach (var (lat, lon) in nodes) mcg.Nodes.AddNode(lat, lon, false);
        }

        [Fact]
        public void ALineFeatureIsCreatedExtendedAndDeleted()
        {
            OpenForEditing("lines", mcg => AddNodes(mcg, (Lat(0.2), Lon(0.2)), (Lat(0.5), Lon(0.6)), (Lat(0.8), Lon(0.6))));
            Mode(Editor.buttonLines);

            AnswerFeature<FormMcgEditFeatureLine>("COALNE");
            // The line starts on the existing node under the click, with the acronym chosen in the
            // feature form.
            ContextMenu(Lat(0.2), Lon(0.2), "mcgLineCreate");
            ClassMcgLine line = Assert.Single(Mcg.Lines.list);
            Assert.Equal("COALNE", line.acronym);

            // The one-node line's form lists its attributes; cancelling it, or a new line begun on
            // its node, keeps that node.
            program.Ui(() => line.attributes[(ushort)ClassAttributes.GetCode("OBJNAM")] = new ClassAttribute("OBJNAM", "Shore"));
            string[] shown = null;
            // Records the first cell of each attribute row, then closes the form.
            AnswerForm<FormMcgEditFeatureLine>(f => { shown = Field<DataGridView>(f, "dataGridViewAttributes").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray(); return "Close"; });
            ContextMenu(Lat(0.2), Lon(0.2), "mcgLineModify");
            Assert.Equal(new[] { "OBJNAM" }, shown);
            AnswerForm<FormMcgEditFeatureLine>(f => "Close");
            // With the form closed, the create makes no second line, and the line's first node is
            // still the node at that point.
            ContextMenu(Lat(0.2), Lon(0.2), "mcgLineCreate");
            Assert.Single(Mcg.Lines.list);
            Assert.Same(line.GetNodeList()[0], Mcg.Nodes.GetNode(Lat(0.2), Lon(0.2)));

            ContextMenu(Lat(0.2), Lon(0.2), "mcgLineAppendNode");
            LeftClick(Lat(0.5), Lon(0.6));
            LeftClick(Lat(0.8), Lon(0.6));
            // The latitudes are rounded to six decimals to compare them with 10.004, 10.01 and
            // 10.016.
            Assert.Equal(new[] { 0.2, 0.5, 0.8 }.Select(Lat), line.GetNodeList().Select(n => Math.Round(n.lat, 6)));

            ContextMenu(Lat(0.8), Lon(0.6), "mcgLineDeleteLine");
            Assert.Empty(Mcg.Lines.list);
        }

        [Fact]
        public void AnAreaFeatureIsCreatedClosedAndDeleted()
        {
            OpenForEditing("areas", mcg =>
            {
                // Three nodes for the corners of the area, and a two-node chain east of them for
                // the chain insert.
                AddNodes(mcg, (Lat(0.8), Lon(0.2)), (Lat(0.8), Lon(0.8)), (Lat(0.2), Lon(0.8)));
                ClassMcgChain chain = mcg.Chains.Create();
                chain.Add(Lat(0.6), Lon(0.9));
                chain.Add(Lat(0.4), Lon(0.9));
            });
            Mode(Editor.buttonAreas);

            AnswerFeature<FormMcgEditFeatureArea>("LNDARE");
            ContextMenu(Lat(0.8), Lon(0.2), "mcgAreaCreate");
            ClassMcgArea area = Assert.Single(Mcg.Areas.list);
            Assert.Equal("LNDARE", area.acronym);
            // A restriction list picks its area symbol: fishing prohibited with no wake.
            Assert.Equal("FSHRES61", program.Ui(() =>
            {
                area.attributes[(ushort)ClassAttributes.GetCode("RESTRN")] = new ClassAttribute("RESTRN", "3,13");
                return area.RESTRN01().acronym;
            }));

            // Cancelling the one-node area's form keeps its node.
            AnswerForm<FormMcgEditFeatureArea>(f => "Close");
            ContextMenu(Lat(0.8), Lon(0.2), "mcgAreaModify");
            Assert.Same(area.GetNodeList()[0], Mcg.Nodes.GetNode(Lat(0.8), Lon(0.2)));

            ContextMenu(Lat(0.8), Lon(0.2), "mcgAreaAppendNode");
            LeftClick(Lat(0.8), Lon(0.8));
            LeftClick(Lat(0.2), Lon(0.8));
            // A chain inserted before the last node, from its entry to its exit node, ends the
            // chain insert.
            ContextMenu(Lat(0.2), Lon(0.8), "mcgAreaInsertChainNode");
            LeftClick(Lat(0.6), Lon(0.9));
            LeftClick(Lat(0.4), Lon(0.9));
            // The items are the first node, the second node, the chain, then the last node, so the
            // chain is at index 2.
            Assert.IsType<ClassMcgChainReference>(area.LineItems[2]);
            Assert.False(program.Ui(() => Field<ToolStripMenuItem>(Main, "mcgAreaInsertChainNode").Checked), "the chain insert is still on");
            // End closes the area; the closed ring encloses a positive area.
            ContextMenu(Lat(0.2), Lon(0.8), "mcgAreaEnd");
            Assert.True(area.IsClosed());
            Assert.True(area.CalculateArea() > 0);

            // The point lies inside the closed area, so clicking there selects it; Delete then
            // removes the selected area.
            ContextMenu(Lat(0.6), Lon(0.6), "mcgAreaSelect");
            ContextMenu(Lat(0.6), Lon(0.6), "mcgAreaDeleteArea");
            Assert.Empty(Mcg.Areas.list);
        }

        [Fact]
        public void CleanRemovesUnusedChainsAndNodesAfterAsking()
        {
            OpenForEditing("clean", mcg =>
            {
                // A node and an empty chain that no feature uses, for the clean to find.
                mcg.Nodes.AddNode(Lat(0.5), Lon(0.5), false);
                mcg.Chains.Create();
            });
            // The made chart's boundary puts four nodes in the node list.
            int boundaryNodes = 4;
            Assert.Equal(boundaryNodes + 1, Mcg.Nodes.Count);
            Mode(Editor.buttonNodes);
            Mode(Editor.buttonNone);
            Assert.True(program.Ui(() => Field<Button>(Editor, "buttonClean").Enabled), "clean offered");

            // The three questions are asked in this order, so the answers are queued in it.
            AnswerMessage("Remove unused chains", "Yes");
            AnswerMessage("Remove empty chains", "Yes");
            AnswerMessage("Remove unused nodes", "Yes");
            ClickButton("buttonClean");
            Assert.Empty(Mcg.Chains.list);
            Assert.Equal(boundaryNodes, Mcg.Nodes.Count);
            Assert.True(Mcg.IsModified(), "modified");
        }

        [Fact]
        public void NodesOutsideTheCoverageAreMarked()
        {
            OpenForEditing("bad nodes");
            // A node 0.01 degrees north of the chart's north edge, outside the coverage.
            program.Ui(() => Mcg.Nodes.AddNode(N + 0.01, Lon(0.5), false));
            Mode(Editor.buttonCoverage);
            // Typing the same north value again makes the editor check the coverage, which shows
            // the mark button.
            TypeIn("textBoxN", N.ToString(System.Globalization.CultureInfo.InvariantCulture));
            Button mark = Field<Button>(Editor, "buttonMarkBadNodes");
            Assert.True(program.Ui(() => mark.Visible));

            ClickButton("buttonMarkBadNodes");
            // The node is still outside after marking, so the button stays visible.
            Assert.True(program.Ui(() => mark.Visible));
        }

        [Fact]
        public void AlignMovesTheMcgByTheDraggedOffset()
        {
            OpenForEditing("align", mcg => mcg.Nodes.AddNode(Lat(0.5), Lon(0.5), false));
            // The node added by fill is found by its latitude among the nodes of the boundary.
            ClassMcgNode node = Mcg.Nodes.NodesByID.Values.Single(n => Math.Abs(n.lat - Lat(0.5)) < 1e-6);
            // Two more MCGs, one of them hidden: the visible ones are offset together.
            string visible = Make(program, folder, "align visible", N, W, S, E);
            string hidden = Make(program, folder, "align hidden", N, W, S, E);
            program.Ui(() => Main.FileOpenMCG(visible) && Main.FileOpenMCG(hidden));
            ClassMcgData visibleMcg = ClassMCG.McgList.Single(m => m.pathname == visible);
            ClassMcgData hiddenMcg = ClassMCG.McgList.Single(m => m.pathname == hidden);
            // The hidden MCG must not take part in the offset.
            program.Ui(() => hiddenMcg.Visible = false);
            ShowChart();
            // The question whether to offset the visible MCGs together is answered Yes before the
            // drag that asks it.
            AnswerMessage("offset the visible MCGs together", "Yes");
            // The align button is in the coverage mode's group.
            Mode(Editor.buttonCoverage);
            ClickButton("buttonAlign");
            Assert.True(program.Ui(() => ClassForms.formMcgAlign.Visible), "align form shown");
            Mode(Editor.buttonNone);
            program.Ui(() => ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked = true);
            Point from = Px(Lat(0.5), Lon(0.5));
            Drag(Lat(0.5), Lon(0.5), Lat(0.6), Lon(0.55));
            // The expected shift is measured between the rounded pixels of the drag, since those
            // pixels, not the exact positions, are what the plot receives.
            double dLat = program.Ui(() => Main.GetLatFromY(Px(Lat(0.6), Lon(0.55)).Y) - Main.GetLatFromY(from.Y));

            // Drag and drop turns itself off after one drag.
            Assert.False(program.Ui(() => ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked));
            // The dragged node lands at the end of the drag; the whole chart, and its coverage,
            // moves by the same offset.
            Near(Lat(0.6), node.lat);
            Near(Lon(0.55), node.lon);
            Near(N + dLat, Mcg.coverage.North);
            Assert.True(Mcg.IsModified(), "modified");
            Near(N + dLat, visibleMcg.coverage.North);
            // The hidden MCG keeps its north edge of 10.02.
            Assert.Equal(N, hiddenMcg.coverage.North, 6);
            // The other two MCGs are marked unchanged, so closing them in Dispose asks nothing.
            program.Ui(() => { visibleMcg.SetModified(false); hiddenMcg.SetModified(false); });
        }

        [Fact]
        public void ValidateListsEachMcgFileWithItsProblems()
        {
            Make(program, folder, "good", N, W, S, E);
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            // A file in a subfolder that holds only a version, for the validation to report with
            // errors.
            File.WriteAllText(Path.Combine(folder, "sub", "bad.mcg"), "<Mariners_Cruising_Guide><version>0.5</version></Mariners_Cruising_Guide>");

            program.Ui(() => Field<ToolStripMenuItem>(Main, "toolsMcgValidate").PerformClick());
            FormMcgValidate form = ClassForms.formMcgValidate;
            Assert.True(program.Ui(() => form.Visible));
            // The folder label is set directly instead of through a folder dialog.
            program.Ui(() => Field<Label>(form, "labelFolder").Text = folder);
            program.Ui(() => Field<Button>(form, "buttonValidate").PerformClick());

            var rows = program.Ui(() => Field<DataGridView>(form, "dataGridView").Rows.Cast<DataGridViewRow>()
                .ToDictionary(r => Path.GetFileName((string)r.Cells[0].Value), r => (string)r.Cells[1].Value));
            Assert.Equal("okay", rows["good.mcg"]);
            // The subfolder's file is listed as well, so subfolders are searched.
            Assert.Equal("errors", rows["bad.mcg"]);
            program.Ui(() => form.Close());
        }

        [Fact]
        public void TheSoundingsMinimumScaleIsSetFromTheMcgMenu()
        {
            OpenForEditing("soundings scale");

            AnswerForm<FormDepthMinScale>(f => { f.textBoxValue.Text = "25000"; return "Okay"; });
            // Okay with 25000 sets the soundings' minimum scale.
            program.Ui(() => Field<ToolStripMenuItem>(Main, "mcgSoundingsMinScale").PerformClick());
            Assert.Equal(25000u, Mcg.Soundings.SCAMIN);

            // Cancel drops the 5 typed in the form, so the value stays 25000.
            AnswerForm<FormDepthMinScale>(f => { f.textBoxValue.Text = "5"; return "Cancel"; });
            program.Ui(() => Field<ToolStripMenuItem>(Main, "mcgSoundingsMinScale").PerformClick());
            Assert.Equal(25000u, Mcg.Soundings.SCAMIN);
        }
    }
}

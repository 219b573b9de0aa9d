/*
 * Drives the running plotter's symbol and object windows through their real controls and checks
 * what they show, using ENC and MCG test charts written into a folder of this test's own. Every
 * read or action on a form goes through program.Ui so it runs on the program's UI thread, and
 * private controls of the forms are reached by name with Field. The helpers build on each other:
 * MenuClick opens a window from the main menu, Column reads one grid column as text, ClickRow
 * selects a row the way the mouse does, and OpenEnc together with Px turns a chart position into a
 * plot pixel. Dispose closes every window a test may have opened and every chart, so the next test
 * in the shared program starts from the same state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MarinePlotter.Tests.TestMcgCharts;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Symbols and chart objects (jobs O1-O7): the symbol library window and its tables, the symbol
    /// editor, the objects list, the information picker, the object query, the chart control
    /// script and the object display filter, on test charts the tests write.
    /// </summary>
    [Collection("Program")]
    public class SymbolObjectTests : IDisposable
    {
        /// <summary>
        /// The one running program shared by the "Program" collection; xUnit runs the tests of one
        /// collection one after another, never in parallel.
        /// </summary>
        private readonly RunningProgram program;
        /// <summary>
        /// Folder for this test instance's chart, symbol and note files, under the program's charts
        /// folder.
        /// </summary>
        private readonly string folder;

        public SymbolObjectTests(RunningProgram program)
        {
            this.program = program;
            // Eight hex characters of a new GUID give each test instance a folder of its own, so a
            // file one test writes, such as the copied BUISGL01.sym, never meets a file of another
            // test.
            folder = Path.Combine(RunningProgram.ChartsFolder, "objects tests", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            // Waits for the UI thread before any test step touches the forms.
            program.WaitForUiThread();
        }

        public void Dispose()
        {
            // Dialog answers a test queued are dropped first, so a handler left from a failing
            // test cannot answer a dialog of the next one.
            RunningProgram.ClearAnswers();
            program.Ui(() =>
            {
                // Only visible forms are closed; they are shared instances that later tests reach
                // again through ClassForms.
                foreach (Form f in new Form[] { ClassForms.formSymbols, ClassForms.formSymbolEditor, ClassForms.formObjects, ClassForms.formObjectQuery, ClassForms.formChartControlScript, ClassForms.formObjectDisplayFilter })
                    if (f.Visible) f.Close();
                // The picker button is a toggle, so clicking it while it is checked turns the
                // information picker off and hides its form.
                if (Field<ToolStripButton>(Main, "plotButtonIP").Checked) Field<ToolStripButton>(Main, "plotButtonIP").PerformClick();
                // Closes every chart the test opened, so later tests start with no chart loaded.
                Main.FileCloseAll();
            });
        }

        private FormMarinePlotter Main => program.Form;
        /// <summary>
        /// The plot control, which receives the synthetic mouse events and to which Px pixel
        /// positions refer.
        /// </summary>
        private Control Plot => Field<Control>(Main, "plot");

        /// <summary>Opens a main menu by its captions (its opening enables the items) and picks the item.</summary>
        private void MenuClick(params string[] captions) => program.Ui(() =>
        {
            // Menu finds the item by its chain of captions, e.g. "ENC" then "Symbols...".
            ToolStripMenuItem item = Menu(Main, captions);
            var owner = (ToolStripMenuItem)item.OwnerItem;
            // Showing the owner's drop-down runs its opening code, which sets the items' Enabled
            // state; PerformClick raises Click only on an enabled item.
            owner.ShowDropDown();
            item.PerformClick();
            // The drop-down is hidden again so no menu stays open over the window the click brings
            // up.
            owner.HideDropDown();
        });

        /// <summary>
        /// Reads one column as strings on the UI thread, skipping the grid's new-row placeholder;
        /// an empty cell comes back as "" because Convert.ToString turns a null into an empty
        /// string.
        /// </summary>
        private string[] Column(DataGridView grid, string column) => program.Ui(() =>
            grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray());

        /// <summary>Writes the ENC test cell, opens it and shows it whole.</summary>
        private string OpenEnc()
        {
            // WriteEnc returns the path of the ENC cell it wrote into the test folder.
            string enc = TestCharts.WriteEnc(folder);
            // The error log is the assertion's message, so a failed open shows the program's
            // reason.
            Assert.True(program.Ui(() => Main.FileOpenENC(enc, "")), ErrorLog());
            program.Ui(() =>
            {
                // Scale 13 with the centre at 50.05 N, 1.05 W shows the whole test cell, which the
                // hover and query tests rely on to find the buoy at 50.04 N, 1.03 W on screen.
                Field<ClassMercatorProjection>(Main, "MP").SetScale(13f);
                Main.SetCenter(50.05, -1.05);
                Main.ShouldRedraw();
            });
            // The chart is drawn in the background; hovering and picking use what was drawn.
            program.Pump(4000);
            return enc;
        }

        /// <summary>Clicks the first row that matches, as the mouse does (the grid selects that row only).</summary>
        private void ClickRow(DataGridView grid, Func<DataGridViewRow, bool> match)
        {
            // Scrolling the matching row to the top makes it displayed, because
            // GetCellDisplayRectangle gives an empty rectangle for a cell off screen; First throws
            // when no row matches.
            int index = program.Ui(() => grid.FirstDisplayedScrollingRowIndex = grid.Rows.Cast<DataGridViewRow>().First(match).Index);
            program.Ui(() =>
            {
                // The centre of the cell in column 1 is hit, e.g. a cell at X 100 that is 80 wide
                // is clicked at X 140.
                Rectangle cell = grid.GetCellDisplayRectangle(1, index, false);
                Point p = new Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2);
                // Down and up are sent as mouse events so the grid's own selection code runs, as
                // with a real click.
                Mouse(grid, "MouseDown", MouseButtons.Left, p);
                Mouse(grid, "MouseUp", MouseButtons.Left, p);
            });
            // The click must leave exactly that one row selected.
            Assert.Equal(new[] { index }, program.Ui(() => grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).ToArray()));
        }

        /// <summary>
        /// Turns latitude and longitude into a plot pixel with the program's own projection,
        /// rounded to the nearest pixel; the result holds only for the view at the time of the
        /// call.
        /// </summary>
        private Point Px(double lat, double lon) => program.Ui(() => new Point((int)Math.Round(Main.GetXfromLon(lon)), (int)Math.Round(Main.GetYfromLat(lat))));

        [Fact]
        public void TheSymbolsWindowListsTheLibraryAndShowsTheSelectedScript()
        {
            MenuClick("ENC", "Symbols...");
            FormSymbols form = ClassForms.formSymbols;
            Assert.True(program.Ui(() => form.Visible));
            DataGridView grid = Field<DataGridView>(form, "dataGridView");
            ToolStripMenuItem symbols = Field<ToolStripMenuItem>(form, "viewSymbolsToolStripMenuItem");
            // The view item is a toggle; it is clicked only when off, so that the grid holds the
            // symbols list.
            if (!program.Ui(() => symbols.Checked)) program.Ui(() => symbols.PerformClick());

            Assert.Contains("BUISGL01", Column(grid, "ColumnSymbol"));
            // Every distinct value in the type column must be SYM, LIN or PAT.
            Assert.All(Column(grid, "ColumnType").Distinct(), t => Assert.Contains(t, new[] { "SYM", "LIN", "PAT" }));
            // Name and type are both matched, so the row picked is the SYM entry of BUISGL01.
            ClickRow(grid, r => (string)r.Cells["ColumnSymbol"].Value == "BUISGL01" && (string)r.Cells["ColumnType"].Value == "SYM");
            // The text box is expected to show the library file's text exactly as stored.
            string script = File.ReadAllText(Path.Combine(ClassFolders.GetCommonSymbolizationFolder(), "BUISGL01.sym"));
            Assert.Equal(script, program.Ui(() => Field<TextBox>(form, "textBox").Text));
            // Selecting the symbol also shows its preview form.
            Assert.True(program.Ui(() => Field<FormSymbol>(form, "formSymbol").Visible));

            // Reload all keeps the list and the selected row.
            int count = Column(grid, "ColumnSymbol").Length;
            // Reload All must leave the same number of rows and the same text for the selected
            // symbol.
            program.Ui(() => Field<ToolStripMenuItem>(form, "reloadAllToolStripMenuItem").PerformClick());
            Assert.Equal(count, Column(grid, "ColumnSymbol").Length);
            Assert.Equal(script, program.Ui(() => Field<TextBox>(form, "textBox").Text));
        }

        [Fact]
        public void ThePointAndAreaTablesAreSwitchedAndTheChartsUpdated()
        {
            // This test opens the window from the MCG menu, where the other tests use the ENC
            // menu.
            MenuClick("MCG", "Symbols...");
            FormSymbols form = ClassForms.formSymbols;
            ToolStripMenuItem point = Field<ToolStripMenuItem>(form, "menuPointSymbolized");
            ToolStripMenuItem area = Field<ToolStripMenuItem>(form, "menuAreaSymbolized");
            ToolStripTextBox notice = Field<ToolStripTextBox>(form, "textBoxUpdateCharts");
            // Each table's starting state is kept so the test can check that a click flips it and
            // put it back at the end.
            bool pointWas = program.Ui(() => point.Checked), areaWas = program.Ui(() => area.Checked);

            program.Ui(() => point.PerformClick());
            Assert.NotEqual(pointWas, program.Ui(() => point.Checked));
            program.Ui(() => area.PerformClick());
            Assert.NotEqual(areaWas, program.Ui(() => area.Checked));
            // After a table is switched, the update-charts notice in the window's tool strip must
            // be available.
            Assert.True(program.Ui(() => notice.Available));

            // The answer is queued before the click, since the message box it answers appears
            // during the click.
            AnswerMessage("Could not change the line drawing style", "OK");
            program.Ui(() => Field<ToolStripMenuItem>(form, "menuLineSymbolized").PerformClick());
            // Lines have only the default symbolized style, so picking that menu item shows the
            // message instead of switching.
            Assert.Contains(Messages, m => m.Contains("The default symbolized line drawing style is the only style available for lines."));

            ToolStripMenuItem update = Field<ToolStripMenuItem>(form, "menuUpdateCharts");
            // Opening and closing the owner menu runs its opening code, which is what enables the
            // Update charts item.
            program.Ui(() => { ((ToolStripMenuItem)update.OwnerItem).ShowDropDown(); ((ToolStripMenuItem)update.OwnerItem).HideDropDown(); });
            Assert.True(program.Ui(() => update.Enabled));
            program.Ui(() => update.PerformClick());
            // Updating the charts takes the notice away again.
            Assert.False(program.Ui(() => notice.Available));

            // Back to the tables the program had.
            program.Ui(() => { point.PerformClick(); area.PerformClick(); update.PerformClick(); });
            Assert.Equal(pointWas, program.Ui(() => point.Checked));
        }

        [Fact]
        public void TheSymbolEditorEditsAndSavesASymbolScript()
        {
            // A copy of a library symbol, opened in the editor from Tools.
            string library = Path.Combine(ClassFolders.GetCommonSymbolizationFolder(), "BUISGL01.sym");
            // The editor works on a copy in the test folder, so saving never writes to the library
            // file.
            string pathname = Path.Combine(folder, "BUISGL01.sym");
            File.Copy(library, pathname);
            program.Ui(() => Field<ToolStripMenuItem>(Main, "toolsSymbolEditor").PerformClick());
            FormSymbolEditor editor = ClassForms.formSymbolEditor;
            Assert.True(program.Ui(() => editor.Visible));
            // The file dialog that Open shows is answered with the copy's path.
            AnswerFileDialog(pathname);
            program.Ui(() => Field<ToolStripMenuItem>(editor, "menuOpen").PerformClick());
            // The title shows the file name in upper case after a leading space.
            Assert.Equal(" Symbol Editor - BUISGL01.SYM", program.Ui(() => editor.Text));
            Assert.StartsWith("BUISGL01 SYM", program.Ui(() => Field<Label>(editor, "labelStatus").Text));

            TextBox script = Field<TextBox>(editor, "textBox");
            // Appending a line break changes the text, which must turn Save on.
            program.Ui(() => script.Text += "\r\n");
            Assert.True(program.Ui(() => Field<ToolStripMenuItem>(editor, "menuSave").Enabled));
            program.Ui(() => Field<ToolStripMenuItem>(editor, "menuSave").PerformClick());
            // The saved file must be the library text plus that one line break.
            Assert.Equal(File.ReadAllText(library) + "\r\n", File.ReadAllText(pathname));

            // A script that does not parse is not saved.
            program.Ui(() => script.Text = "not a symbol script");
            // The save failure message is answered OK before Save is clicked.
            AnswerMessage("Could not save the symbol", "OK");
            program.Ui(() => Field<ToolStripMenuItem>(editor, "menuSave").PerformClick());
            Assert.Equal(File.ReadAllText(library) + "\r\n", File.ReadAllText(pathname));
            // The failed save leaves the file as it was and colours the status label light pink.
            Assert.Equal(Color.LightPink, program.Ui(() => Field<Label>(editor, "labelStatus").BackColor));
            // Reload is clicked last, while the copy on disk still holds the text saved earlier.
            program.Ui(() => Field<ToolStripMenuItem>(editor, "menuReload").PerformClick());
        }

        [Fact]
        public void EditInTheSymbolsWindowOpensTheSymbolInTheEditor()
        {
            MenuClick("ENC", "Symbols...");
            FormSymbols form = ClassForms.formSymbols;
            DataGridView grid = Field<DataGridView>(form, "dataGridView");
            ToolStripMenuItem symbols = Field<ToolStripMenuItem>(form, "viewSymbolsToolStripMenuItem");
            if (!program.Ui(() => symbols.Checked)) program.Ui(() => symbols.PerformClick());
            // POSITN02 is matched by name alone.
            ClickRow(grid, r => (string)r.Cells["ColumnSymbol"].Value == "POSITN02");
            program.Ui(() => Field<ToolStripMenuItem>(form, "editToolStripMenuItem").PerformClick());
            Assert.True(program.Ui(() => ClassForms.formSymbolEditor.Visible));
            // The editor's title names the symbol selected in the list.
            Assert.Equal(" Symbol Editor - POSITN02.SYM", program.Ui(() => ClassForms.formSymbolEditor.Text));
        }

        [Fact]
        public void TheObjectsListShowsTheFeaturesOfTheOpenCharts()
        {
            // Make writes an MCG chart named "objects" bounded by latitudes 10.0 and 10.02 and
            // longitudes 20.0 and 20.02, and the callback adds one LNDMRK point at its middle.
            string mcg = Make(program, folder, "objects", 10.02, 20.0, 10.0, 20.02, m =>
            {
                var point = new ClassMcgPoint(m, 10.01, 20.01) { acronym = "LNDMRK" };
                m.Points.Add(point);
            });
            string enc = TestCharts.WriteEnc(folder);
            // Both charts are opened so the list must hold rows from each; && skips the ENC open
            // when the MCG open fails.
            program.Ui(() => Main.FileOpenMCG(mcg) && Main.FileOpenENC(enc, ""));

            MenuClick("MCG", "Objects...");
            FormObjects form = ClassForms.formObjects;
            Assert.True(program.Ui(() => form.Visible));
            DataGridView grid = Field<DataGridView>(form, "dataGridView");
            // Each row is flattened into its first six cell values joined by spaces, e.g. starting
            // "objects MCG" and containing "Point LNDMRK", so one check covers chart, kind and
            // acronym.
            string[] rows = program.Ui(() => grid.Rows.Cast<DataGridViewRow>()
                .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Take(6).Select(c => Convert.ToString(c.Value)))).ToArray());
            // The MCG landmark and the ENC's lateral buoy and land area must all be listed.
            Assert.Contains(rows, r => r.StartsWith("objects MCG") && r.Contains("Point LNDMRK"));
            Assert.Contains(rows, r => r.StartsWith("TEST0001 ENC") && r.Contains("Point BOYLAT"));
            Assert.Contains(rows, r => r.StartsWith("TEST0001 ENC") && r.Contains("Area LNDARE"));

            // The selected row's data is shown.
            ClickRow(grid, r => (string)r.Cells["ColumnAcronym"].Value == "BOYLAT");
            // The detail text of the selected row names the object class in words.
            Assert.Contains("Buoy, lateral", program.Ui(() => Field<TextBox>(form, "textBox").Text));

            // Closing the MCG chart must take its rows out of the list.
            program.Ui(() => Main.FileClose(mcg, true));
            Assert.DoesNotContain(Column(grid, "ColumnChart"), c => c == "objects");
        }

        [Fact]
        public void TheInformationPickerNamesTheObjectUnderTheMouse()
        {
            // OpenEnc also waits for the background drawing, which the hover depends on.
            OpenEnc();
            ToolStripButton picker = Field<ToolStripButton>(Main, "plotButtonIP");
            // The button is enabled before the click, since PerformClick does nothing on a
            // disabled button.
            program.Ui(() => { picker.Enabled = true; picker.PerformClick(); });
            FormObjectInformationPicker form = Field<FormObjectInformationPicker>(Main, "formObjectInformationPicker");
            Assert.True(program.Ui(() => form.Visible));
            // ENC objects of point type are to be picked.
            program.Ui(() => { form.buttonENC.Checked = true; form.pickPoints.Checked = true; });

            // The test cell's lateral buoy lies at 50.04 N, 1.03 W.
            Point buoy = Px(50.04, -1.03);
            // A mouse move with no button over the buoy's pixel is what the picker reacts to.
            program.Ui(() => Mouse(Plot, "MouseMove", MouseButtons.None, buoy));
            Assert.Contains("Buoy, lateral", program.Ui(() => Field<Label>(Main, "labelData").Text));

            // Clicking the toggle again turns picking off and must hide the picker form.
            program.Ui(() => picker.PerformClick());
            Assert.False(program.Ui(() => form.Visible));
        }

        [Fact]
        public void TheInformationFilesOfTheObjectsAreListedAndShown()
        {
            string mcg = Make(program, folder, "information", 10.02, 20.0, 10.0, 20.02, m =>
            {
                var point = new ClassMcgPoint(m, 10.01, 20.01) { acronym = "LNDMRK" };
                // The point gets a TXTDSC attribute whose value is only a file name, which the
                // file written beside the chart must match.
                ushort txtdsc = (ushort)ClassAttributes.GetCode("TXTDSC");
                point.attributes.Add(txtdsc, new ClassAttribute(txtdsc, "note.txt"));
                m.Points.Add(point);
            });
            // The named file is written into the chart's folder with the text the viewer is
            // expected to show.
            File.WriteAllText(Path.Combine(folder, "note.txt"), "A landmark to steer by.");
            program.Ui(() => Main.FileOpenMCG(mcg));

            ToolStripButton picker = Field<ToolStripButton>(Main, "plotButtonIP");
            program.Ui(() => { picker.Enabled = true; picker.PerformClick(); });
            FormObjectInformationPicker form = Field<FormObjectInformationPicker>(Main, "formObjectInformationPicker");
            // The picker's display button opens the window listing the objects' information files.
            program.Ui(() => Field<Button>(form, "buttonDisplayInfo").PerformClick());
            FormObjectInformationFiles files = ClassForms.formObjectInformationFiles;
            Assert.True(program.Ui(() => files.Visible));
            DataGridView grid = Field<DataGridView>(files, "dataGridView");
            Assert.Equal(new[] { "note.txt" }, Column(grid, "ColumnFile"));
            // The only row is clicked.
            ClickRow(grid, r => true);
            Assert.Equal("A landmark to steer by.", program.Ui(() => Field<TextBox>(files, "textBox").Text));

            // Closes the files window and turns the picker off.
            program.Ui(() => { files.Close(); picker.PerformClick(); });
        }

        [Fact]
        public void QueryObjectsListsTheObjectsAtThePoint()
        {
            OpenEnc();
            Point buoy = Px(50.04, -1.03);
            program.Ui(() =>
            {
                // Right button down and up at the buoy's pixel come first; the context menu is
                // then shown at that pixel and its query item clicked directly.
                Mouse(Plot, "MouseDown", MouseButtons.Right, buoy);
                Mouse(Plot, "MouseUp", MouseButtons.Right, buoy);
                ContextMenuStrip menu = Field<ContextMenuStrip>(Main, "contextMenuStrip");
                menu.Show(Plot, buoy);
                Field<ToolStripMenuItem>(Main, "queryObjects").PerformClick();
                menu.Close();
            });
            FormObjectQuery query = ClassForms.formObjectQuery;
            Assert.True(program.Ui(() => query.Visible));
            // Object names are read from the query window's grid.
            string[] objects = Column(Field<DataGridView>(query, "dataGridView"), "ColumnName");
            // Both a point object, the buoy, and an area object must be listed at that pixel.
            Assert.Contains(objects, o => o.Contains("POINT"));
            Assert.Contains(objects, o => o.Contains("AREA"));
        }

        [Fact]
        public void TheChartControlScriptKeepsTheChosenChartsAndClosesThemOutOfRange()
        {
            // The chart is made without a callback, so it holds no objects.
            string mcg = Make(program, folder, "scripted", 10.02, 20.0, 10.0, 20.02);
            program.Ui(() => Main.FileOpenMCG(mcg));
            program.Ui(() => Field<ToolStripMenuItem>(Main, "menuChartControlScript").PerformClick());
            FormChartControlScript form = ClassForms.formChartControlScript;
            Assert.True(program.Ui(() => form.Visible));
            DataGridView grid = Field<DataGridView>(form, "dataGridView");
            // Starting from an empty list makes the later one-row check exact.
            program.Ui(() => grid.Rows.Clear());

            // The selection dialog that Add shows ticks only the row whose path is the test chart
            // and is closed with Okay.
            AnswerForm<FormChartControlSelect>(f =>
            {
                foreach (DataGridViewRow row in f.dataGridView.Rows)
                    row.Cells["ColumnX"].Value = (string)row.Cells["ColumnPath"].Value == mcg;
                return "Okay";
            });
            program.Ui(() => Field<Button>(form, "buttonAdd").PerformClick());
            Assert.Equal(new[] { mcg }, Column(grid, "ColumnPath"));
            program.Ui(() => Field<Button>(form, "buttonSave").PerformClick());
            // Save writes the list to "Chart control.script" in the program's data folder.
            Assert.Contains(mcg, File.ReadAllText(Path.Combine(RunningProgram.DataFolder, "Chart control.script")));

            // A view far from the chart closes it.
            program.Ui(() => form.UpdateChartLists(60f, 0f, 59f, 1f, 15));
            RunningProgram.WaitUntil(() => !ClassMCG.IsLoaded(mcg), 10);

            // The list is emptied and saved so later tests run with no chart control rows.
            program.Ui(() => { grid.Rows.Clear(); Field<Button>(form, "buttonSave").PerformClick(); });
        }

        [Fact]
        public void TheDisplayFilterSwitchesSoundingsAndObjectClasses()
        {
            MenuClick("ENC", "Display filter...");
            FormObjectDisplayFilter form = ClassForms.formObjectDisplayFilter;
            Assert.True(program.Ui(() => form.Visible));
            CheckBox soundings = Field<CheckBox>(form, "checkBoxSoundings");
            // The starting state is kept and put back, since the filter applies to the whole
            // program.
            bool was = program.Ui(() => soundings.Checked);

            // Flipping the check box must change sounding visibility in ClassObjects at once.
            program.Ui(() => soundings.Checked = !was);
            Assert.Equal(!was, ClassObjects.IsVisible("SOUNDG"));
            program.Ui(() => soundings.Checked = was);
            Assert.Equal(was, ClassObjects.IsVisible("SOUNDG"));

            // "Other" draws every class; the mariner's display draws the checked ones.
            program.Ui(() => Field<RadioButton>(form, "radioOther").Checked = true);
            Assert.True(ClassObjects.IsVisible("LNDMRK"));
            program.Ui(() => Field<RadioButton>(form, "radioMariners").Checked = true);
            DataGridView grid = Field<DataGridView>(form, "dataGridView");
            program.Ui(() =>
            {
                // The LNDMRK row is found by acronym and its visible cell cleared.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnAcronym"].Value == "LNDMRK");
                row.Cells["ColumnVisible"].Value = false;
            });
            // With the mariner's display chosen, the cleared row must hide the class.
            Assert.False(ClassObjects.IsVisible("LNDMRK"));
            // The standard display is chosen last.
            program.Ui(() => Field<RadioButton>(form, "radioStandard").Checked = true);
        }
    }
}

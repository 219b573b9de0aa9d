/*
 * Drives the running program's catalogue and chart-update windows end to end, as xUnit facts that
 * share one RunningProgram through the "Program" collection. Each fact writes chart files,
 * catalogue XML or zip-files under a chart type's root folder and points the registry root at that
 * folder. It then opens the window through menu clicks and queues answers for the dialogs the
 * window will raise before the click that raises them. Private controls are reached by field name
 * and pressed on the UI thread, and grid columns are read back as strings for the assertions. Each
 * fact undoes its changes in a finally block, because the program and its form instances outlive
 * the fact.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// The per-folder ENC/MCG/RNC catalogue windows (create, save, open, delete, scales, zip
    /// updates), the ENC and RNC update windows (catalogue, compare, install), and opening charts
    /// from the master catalogue's rectangles on the plot.
    /// </summary>
    [Collection("Program")]
    public class CatalogueFormTests
    {
        /// <summary>
        /// The program shared by the collection; its Ui method runs a delegate on the form's thread
        /// and hands back the delegate's result, which is how every grid read below reaches the
        /// test thread.
        /// </summary>
        private readonly RunningProgram program;

        /// <summary>
        /// xUnit builds a new instance of the class for each fact, so this constructor runs before
        /// every fact with the shared fixture.
        /// </summary>
        public CatalogueFormTests(RunningProgram program)
        {
            this.program = program;
            // Drops any dialog answers a previous fact left queued, so that they cannot answer a
            // dialog this fact raises.
            RunningProgram.ClearAnswers();
        }

        /// <summary>
        /// For example, Root("ENC", "FormCells") gives ChartsFolder/ENC_ROOT/FormCells; the folder
        /// itself is only created by the callers that need it.
        /// </summary>
        private static string Root(string type, string name) => Path.Combine(RunningProgram.ChartsFolder, type + "_ROOT", name);

        /// <summary>Clicks a form's tool-strip button or menu item on the UI thread.</summary>
        private void Press(Form form, string name) => program.Ui(() => CatalogueUi.Field<ToolStripItem>(form, name).PerformClick());

        /// <summary>The form's folder button, with the browser answered as proposed (the type's root folder).</summary>
        private void SelectRootFolder(Form form)
        {
            // The answer is queued before the press because the browser is shown during the click;
            // it answers OK only to a form that is neither a message box nor a file dialog.
            RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
            Press(form, "toolStripFolder");
        }

        /// <summary>Opens a form's context menu (its Opening handler enables the items) and clicks an item.</summary>
        private void ContextMenu(Form form, string item) => program.Ui(() =>
        {
            // The context menu is never shown; only its Opening logic is run.
            var menu = CatalogueUi.Field<ContextMenuStrip>(form, "contextMenuStrip");
            // OnOpening is protected on ToolStripDropDown, so it is invoked by reflection; this
            // raises the form's Opening handler, which sets the items' Enabled state for the
            // selected row.
            typeof(ToolStripDropDown).GetMethod("OnOpening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(menu, new object[] { new System.ComponentModel.CancelEventArgs() });
            ToolStripItem i = CatalogueUi.Field<ToolStripItem>(form, item);
            // Fails with the item's name when the Opening handler left it disabled, instead of
            // clicking an item that would do nothing.
            Assert.True(i.Enabled, item + " is disabled");
            i.PerformClick();
        });

        /// <summary>Waits until the charts' open thread has opened the chart and ended (it then marks the catalogue row).</summary>
        private void WaitForOpened(Func<bool> loaded)
        {
            // Gives the open thread time to start, so the busy poll below does not see the state
            // from before the open began and return at once.
            System.Threading.Thread.Sleep(500);
            // Polls on the UI thread until the file-open thread reports it is no longer busy, with
            // a limit of 20 passed to WaitUntil.
            RunningProgram.WaitUntil(() => program.Ui(() => !program.Form.ThreadFileOpenBusy()), 20);
            // The error log is the failure message, so a chart that did not load shows why.
            Assert.True(program.Ui(loaded), TestMcgCharts.ErrorLog());
        }

        /// <summary>
        /// Tells the folder browser apart from the other dialogs: it is not a message box, it has
        /// an OK button, and unlike a file dialog it has no Open button.
        /// </summary>
        private static bool FolderBrowserDialogForm(Form f) => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") && !CatalogueUi.HasButton(f, "Open");

        /// <summary>
        /// Skips the grid's blank new-row line and converts each cell with the invariant culture,
        /// so a scale reads as "22000" whatever the current culture; an empty cell becomes an empty
        /// string.
        /// </summary>
        private static string[] Column(DataGridView grid, string column)
            => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value, CultureInfo.InvariantCulture)).ToArray();

        private static void SelectRow(DataGridView grid, string column, string value)
        {
            // Clears the selection first so that exactly one row ends up selected.
            grid.ClearSelection();
            // First throws if no row holds the value, which ends the fact there.
            grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[column].Value) == value).Selected = true;
        }

        /// <summary>
        /// With no cells it writes an empty catalogue that still has its title and validity date.
        /// </summary>
        private static string EncProductCatalogue(params string[] cells)
            => "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<EncProductCatalogue>\r\n<title>ENC Product Catalogue</title>\r\n<date_valid>20240101</date_valid>\r\n" + string.Concat(cells) + "</EncProductCatalogue>\r\n";

        /// <summary>
        /// Each cell gets a coverage panel whose two vertices span 50.0 to 50.1 north and -1.1 to
        /// -1.0 east; the first fact checks the catalogue keeps 50.1 as LatN and -1.0 as LonE, the
        /// larger latitude and longitude of the two.
        /// </summary>
        private static string EncCell(string name, string title, string status, string extra = "")
            => "<cell><name>" + name + "</name><lname>" + title + "</lname><zipfile_location>http://www.charts.noaa.gov/ENCs/" + name + ".zip</zipfile_location>"
               + "<status>" + status + "</status>" + extra
               + "<cov><panel><vertex><lat>50.1</lat><long>-1.1</long></vertex><vertex><lat>50.0</lat><long>-1.0</long></vertex></panel></cov></cell>\r\n";

        [Fact]
        public void TheEncCatalogueIsMadeFromTheProductCatalogueAndFromTheCellsAndOpensItsCharts()
        {
            // The folder is named per fact, so the facts' root folders do not overlap.
            string root = Root("ENC", "FormCells");
            string cell = TestCharts.WriteEnc(Directory.CreateDirectory(Path.Combine(root, "GB5FORM1")).FullName, "GB5FORM1");
            string xml = Path.Combine(root, "ENCProdCat.xml");
            // Three cells: one active and on disk, one cancelled, and one active but with no
            // folder under the root.
            File.WriteAllText(xml, EncProductCatalogue(
                EncCell("GB5FORM1", "Form harbour", "Active"),
                EncCell("GB5GONE1", "Gone harbour", "Cancelled"),
                EncCell("GB5MISS1", "Missing harbour", "Active")));
            // The registry root is read first so that the finally block can put it back.
            string before = ClassRegistry.GetEncRootFolder();
            FormEncCatalogue form = ClassForms.formEncCatalogue;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            string catalogue = Path.Combine(root, "ENC.catalogue");
            try
            {
                CatalogueUi.SetRoot("ENC", root);
                CatalogueUi.Click(program, "menuEncCatalogue");
                SelectRootFolder(form);

                // From the product catalogue: the cell on disk is listed with its title; the
                // cancelled cell and the one not on disk are not.
                TestMcgCharts.AnswerFileDialog(xml);
                // The changed-data prompt is answered Yes; the catalogue is then read back from
                // ENC.catalogue on disk by a separate ClassCatalogues rather than from the form.
                RunningProgram.Answer(f => f.Text == "The ENC catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreateXML", form);
                var saved = new ClassCatalogues(ChartType.ENC);
                Assert.True(saved.FileOpen(catalogue), TestMcgCharts.ErrorLog());
                // Single fails unless the cancelled cell and the cell missing from disk were both
                // left out.
                ClassCatalogueData chart = Assert.Single(saved.Items.Values);
                Assert.Equal("Form harbour", chart.ChartTitle, StringComparer.OrdinalIgnoreCase);
                // Compared to six decimal places, since the coordinates are doubles parsed from
                // text.
                Assert.Equal(50.1, chart.LatN, 6);
                Assert.Equal(-1.0, chart.LonE, 6);

                // The product catalogue gave no scale: the chart's own compilation scale is read.
                program.Ui(() => form.GetChartScales());
                // GetChartScales fills the scale column from the cell file, which WriteEnc writes
                // with a compilation scale of 22000.
                Assert.Equal(new[] { "22000" }, program.Ui(() => Column(grid, "ColumnScale")));

                Assert.Equal(cell, program.Ui(() => Column(grid, "ColumnPath"))[0]);
                // The selected row's chart opens, and its context menu closes it.
                program.Ui(() => { SelectRow(grid, "ColumnPath", cell); Press(form, "buttonOpen"); });
                WaitForOpened(() => ClassENC.IsLoaded(cell));
                program.Ui(() => SelectRow(grid, "ColumnPath", cell));
                // The row is selected again before the context menu is used, because its Opening
                // handler enables items for the selected row.
                ContextMenu(form, "menuCloseChart");
                Assert.False(program.Ui(() => ClassENC.IsLoaded(cell)));

                // By scanning the cells: the scale comes from the cell itself.
                RunningProgram.Answer(f => f.Text == "Verify you want to create the ENC catalogue" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "The ENC catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreateENCs", form);
                saved = new ClassCatalogues(ChartType.ENC);
                Assert.True(saved.FileOpen(catalogue));
                // Scale is unsigned, hence the 22000u literal.
                Assert.Equal(22000u, Assert.Single(saved.Items.Values).Scale);

                // This box is matched on its message text rather than its title.
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("really want to delete the catalogue") ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueDelete", form);
                Assert.False(File.Exists(catalogue));
                // Deleting the catalogue also empties the table.
                Assert.Empty(program.Ui(() => Column(grid, "ColumnName")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Closes any chart the fact left open as well as the window, since both belong to
                // the shared program.
                program.Ui(() => { program.Form.FileCloseAll(); form.Close(); });
                // Puts back the root read before the try.
                CatalogueUi.SetRoot("ENC", before);
                // The folder is emptied rather than deleted, as explained on EmptyFolder.
                EmptyFolder(root);
            }
        }
        [Fact]
        public void TheEncCatalogueIsMadeFromTheExchangeSetsCatalog031()
        {
            string root = Root("ENC", "Form031");
            string cell = TestCharts.WriteEnc(Directory.CreateDirectory(Path.Combine(root, "GB5CAT01")).FullName, "GB5CAT01");
            // The catalogue names the cell by a path relative to its own folder, written with a
            // backslash.
            string catalog = TestCharts.WriteCatalog031(root, "GB5CAT01\\GB5CAT01.000");
            string before = ClassRegistry.GetEncRootFolder();
            FormEncCatalogue form = ClassForms.formEncCatalogue;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            try
            {
                CatalogueUi.SetRoot("ENC", root);
                CatalogueUi.Click(program, "menuEncCatalogue");
                SelectRootFolder(form);

                // The standard name, upper case; the cell is found below the catalogue's folder.
                TestMcgCharts.AnswerFileDialog(catalog);
                // No here: the table is checked directly, so the changed data is not saved.
                RunningProgram.Answer(f => f.Text == "The ENC catalogue data has changed" ? "No" : null);
                CatalogueUi.Click(program, "menuCatalogueCreate031", form);
                // The one cell is listed with its full path, resolved below the catalogue's
                // folder.
                Assert.Equal(new[] { cell }, program.Ui(() => Column(grid, "ColumnPath")));
                Assert.Equal(new[] { "22000" }, program.Ui(() => Column(grid, "ColumnScale")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // The rows are cleared as well as the window closed, since this fact left its
                // table unsaved.
                program.Ui(() => { program.Form.FileCloseAll(); grid.Rows.Clear(); form.Close(); });
                CatalogueUi.SetRoot("ENC", before);
                EmptyFolder(root);
            }
        }

        /// <summary>
        /// Empties the folder but keeps it: Mono's file dialog keeps it as the folder it opens next.
        /// </summary>
        private static void EmptyFolder(string root)
        {
            // Subfolders are deleted recursively and files one by one; the root folder itself
            // stays.
            foreach (string entry in Directory.GetFileSystemEntries(root)) { if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry); }
        }

        /// <summary>Writes a zip-file holding the given file under the entry name.</summary>
        private static void Zip(string zipPath, string entryName, string file)
        {
            // ZipFile is from the Ionic (DotNetZip) library; AddEntry takes the file's bytes under
            // the given entry name, which may include folders such as "Cove/cove1.mcg".
            using (var zip = new ZipFile())
            {
                zip.AddEntry(entryName, File.ReadAllBytes(file));
                zip.Save(zipPath);
            }
        }

        /// <summary>The form's Install zip-files item, with the zip folder picked in its browser.</summary>
        private void InstallZipFiles(Form form, string zips, string type)
        {
            // The browser's SelectedPath is set before it opens, so answering OK picks the zip
            // folder.
            program.Ui(() => CatalogueUi.Field<FolderBrowserDialog>(form, "zipFolderBrowserDialog").SelectedPath = zips);
            RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
            // The confirmation title is built with the chart type, for example "Verify unzip and
            // install MCG files".
            RunningProgram.Answer(f => f.Text == "Verify unzip and install " + type + " files" ? "Yes" : null);
            CatalogueUi.Click(program, "menuCatalogueUnZip", form);
        }

        [Fact]
        public void TheMcgCatalogueIsMadeSavedReopenedAndItsZipUpdatesInstalled()
        {
            string root = Root("MCG", "FormMcg");
            string zips = Root("MCG", "FormMcgZips");
            TestCharts.WriteMcg(Directory.CreateDirectory(Path.Combine(root, "Bay")).FullName, "bay", title: "BAY CHART");
            Directory.CreateDirectory(zips);
            // WriteMcg puts cove1.mcg loose in the zip folder before it is zipped; it is removed
            // with that folder in the finally block.
            Zip(Path.Combine(zips, "Cove.zip"), "Cove/cove1.mcg", TestCharts.WriteMcg(zips, "cove1", title: "COVE CHART"));
            string before = ClassRegistry.GetMcgRootFolder();
            FormMcgCatalogue form = ClassForms.formMcgCatalogue;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            string catalogue = Path.Combine(root, "MCG.catalogue");
            try
            {
                CatalogueUi.SetRoot("MCG", root);
                CatalogueUi.Click(program, "menuMcgCatalogue");
                SelectRootFolder(form);

                RunningProgram.Answer(f => f.Text == "The MCG catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreate", form);
                var saved = new ClassCatalogues(ChartType.MCG);
                Assert.True(saved.FileOpen(catalogue), TestMcgCharts.ErrorLog());
                Assert.Equal("BAY CHART", Assert.Single(saved.Items.Values).ChartTitle);

                // Opened again, the saved catalogue fills the table.
                program.Ui(() => grid.Rows.Clear());
                CatalogueUi.Click(program, "menuCatalogueOpen", form);
                Assert.Equal(new[] { "BAY CHART" }, program.Ui(() => Column(grid, "ColumnTitle")));

                // A zip-file's charts go into the root folder named after the zip-file.
                InstallZipFiles(form, zips, "MCG");
                // The expected folder is COVE in upper case, although both the zip-file and its
                // entry folder are named Cove.
                Assert.True(File.Exists(Path.Combine(root, "COVE", "cove1.mcg")), TestMcgCharts.ErrorLog());

                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("really want to delete the catalogue") ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueDelete", form);
                Assert.False(File.Exists(catalogue));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                program.Ui(() => { program.Form.FileCloseAll(); form.Close(); });
                CatalogueUi.SetRoot("MCG", before);
                // Here the folders are deleted outright, unlike the ENC facts, which only empty
                // theirs.
                Directory.Delete(root, true);
                Directory.Delete(zips, true);
            }
        }

        [Fact]
        public void TheRncCatalogueIsMadeFromTheKapFilesAndItsZipUpdatesInstalled()
        {
            string root = Root("RNC", "FormRnc");
            string zips = Root("RNC", "FormRncZips");
            string kap = TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, "11111")).FullName, "11111_1");
            // A chart named in upper case is found too.
            string upper = Path.ChangeExtension(TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, "33333")).FullName, "33333_1", west: -1.0), ".KAP");
            File.Move(Path.ChangeExtension(upper, ".kap"), upper);
            Directory.CreateDirectory(zips);
            // The entry sits under BSB_ROOT/22222, and the install is expected to drop the
            // BSB_ROOT part.
            Zip(Path.Combine(zips, "22222.zip"), "BSB_ROOT/22222/22222_1.KAP", TestCharts.WriteKap(zips, "22222_1"));
            string before = ClassRegistry.GetRncRootFolder();
            FormRncCatalogue form = ClassForms.formRncCatalogue;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            string catalogue = Path.Combine(root, "RNC.catalogue");
            try
            {
                CatalogueUi.SetRoot("RNC", root);
                CatalogueUi.Click(program, "menuRncCatalogue");
                SelectRootFolder(form);

                RunningProgram.Answer(f => f.Text == "The RNC catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreate", form);
                var saved = new ClassCatalogues(ChartType.RNC);
                Assert.True(saved.FileOpen(catalogue), TestMcgCharts.ErrorLog());
                // Both the lower-case and upper-case charts are catalogued; the paths are sorted
                // so their order does not matter.
                Assert.Equal(new[] { kap, upper }, saved.Items.Values.Select(c => c.ChartPath).OrderBy(p => p).ToArray());
                ClassCatalogueData chart = saved.Items.Values.Single(c => c.ChartPath == kap);
                Assert.Equal(22000u, chart.Scale);
                // The 0.1 by 0.1 degree charts at 50 N are about 3.85 by 6 nautical miles.
                Assert.Equal(new[] { "24", "24" }, program.Ui(() => Column(grid, "ColumnArea")));

                program.Ui(() => { SelectRow(grid, "ColumnPath", kap); Press(form, "buttonOpen"); });
                WaitForOpened(() => ClassRNC.IsLoaded(kap));

                // Installed while the chart opened above is still loaded.
                InstallZipFiles(form, zips, "RNC");
                // The chart lands in a folder named after the zip-file, without the BSB_ROOT level
                // of the entry.
                Assert.True(File.Exists(Path.Combine(root, "22222", "22222_1.KAP")), TestMcgCharts.ErrorLog());
            }
            finally
            {
                RunningProgram.ClearAnswers();
                program.Ui(() => { program.Form.FileCloseAll(); form.Close(); });
                CatalogueUi.SetRoot("RNC", before);
                Directory.Delete(root, true);
                Directory.Delete(zips, true);
            }
        }

        /// <summary>
        /// Every update cell is edition 1, with the given update number and a single date used as
        /// both its update and its issue date.
        /// </summary>
        private static string UpdateCell(string name, string status, string updn, string uadt)
            => EncCell(name, name + " harbour", status, "<edtn>1</edtn><updn>" + updn + "</updn><uadt>" + uadt + "</uadt><isdt>" + uadt + "</isdt>");

        /// <summary>
        /// Maps each row's chart name to its status; ToDictionary would throw on a chart name
        /// listed twice.
        /// </summary>
        private static Dictionary<string, string> Statuses(DataGridView grid)
            => grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells["ColumnChart"].Value, r => (string)r.Cells["ColumnStatus"].Value);

        /// <summary>
        /// Runs an action while no errors are on record: the comparison of a cell with its update
        /// data takes any logged error as making it unreliable.
        /// </summary>
        private void WithoutLoggedErrors(Action action)
        {
            // The log is set aside as Error.log.kept rather than deleted, so that errors from
            // earlier facts survive.
            string log = Path.Combine(RunningProgram.DataFolder, "Error.log"), kept = log + ".kept";
            // hasErrors is private to FormErrors, so it is read and written by reflection.
            var shown = typeof(FormErrors).GetField("hasErrors", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            bool wasShown = (bool)shown.GetValue(ClassForms.formErrors);
            // Moving the log aside makes the action start with no logged errors.
            if (File.Exists(log)) File.Move(log, kept);
            // Clears the flag too, since the comparison's view of past errors includes the form's
            // flag as well as the file.
            shown.SetValue(ClassForms.formErrors, false);
            try
            {
                action();
            }
            finally
            {
                // The flag is only set back when it was set before; otherwise it keeps whatever
                // the action left.
                if (wasShown) shown.SetValue(ClassForms.formErrors, true);
                // Restores the log with the kept lines first and the action's lines appended: if
                // the kept log had lines A and the action wrote B, Error.log ends as A followed by
                // B. When no log existed before, one written by the action simply stays.
                if (File.Exists(kept))
                {
                    string written = File.Exists(log) ? File.ReadAllText(log) : "";
                    File.Delete(log);
                    File.Move(kept, log);
                    File.AppendAllText(log, written);
                }
            }
        }

        // D13: the ENC update gets the product catalogue from the web site (the stand-in), compares
        // it with the cells, downloads the zip-file of each ticked cell and installs it.
        [Fact]
        public void EncUpdatesByTheProductCatalogueAreComparedWithTheCellsDownloadedAndInstalled()
        {
            string root = Root("ENC", "FormUpdate");
            // Three local cells: one the catalogue says has updates, one it lists as current, and
            // one it does not list at all.
            foreach (string name in new[] { "GB5UPD01", "GB5OKAY1", "GB5XTRA1" })
                TestCharts.WriteEnc(Directory.CreateDirectory(Path.Combine(root, name)).FullName, name);
            // Web.File gives the local file served for a URL; what is written there is what the
            // program downloads.
            string catalogue = Web.File("http://www.charts.noaa.gov/ENCs/ENCProdCat.xml"), served = Web.File("http://www.charts.noaa.gov/ENCs/GB5UPD01.zip");
            // The update cell has update number 2 while its local cell has none; the other listed
            // cells have update 0, one not on disk and one cancelled.
            File.WriteAllText(catalogue, EncProductCatalogue(
                UpdateCell("GB5UPD01", "Active", "2", "20240101"),
                UpdateCell("GB5OKAY1", "Active", "0", "20240101"),
                UpdateCell("GB5MISS1", "Active", "0", "20240101"),
                UpdateCell("GB5GONE1", "Cancelled", "0", "20240101")));
            string before = ClassRegistry.GetEncRootFolder();
            FormEncUpdateMethodXML form = ClassForms.formEncUpdateMethodXML;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            TextBox url = CatalogueUi.Field<TextBox>(form, "textBoxURL");
            // Kept null until read, so the finally block only restores or deletes what was
            // actually reached.
            string zips = null, urlBefore = null;
            try
            {
                // Waits for the local web server to accept connections before anything is
                // downloaded.
                Web.WaitConnected();
                // The ENC root is chosen through the program's Folder root item, which hands it on.
                CatalogueUi.SetRoot("ENC", root);
                RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
                CatalogueUi.Click(program, "menuEncFolderRoot");
                CatalogueUi.Click(program, "updateChartsToolStripMenuItem");
                // The zip folder the form shows is read from its label, to check the download
                // below.
                zips = program.Ui(() => CatalogueUi.Field<Label>(form, "labelZipFolder").Text);
                // The URL is kept so that the finally block can undo the default URL set next.
                urlBefore = program.Ui(() => url.Text);

                // The catalogue of the default URL is downloaded into the ENC root and loaded.
                program.Ui(() => CatalogueUi.Field<Button>(form, "buttonDefaultURL").PerformClick());
                program.Ui(() => CatalogueUi.Field<Button>(form, "buttonGetCatalogue").PerformClick());
                // The downloaded catalogue is byte for byte the served one, saved in the ENC root.
                Assert.Equal(File.ReadAllText(catalogue), File.ReadAllText(Path.Combine(root, "ENCProdCat.xml")));
                // Before any comparison, the local cell that is not in the catalogue is already
                // listed as Extra.
                Assert.Equal("Extra", program.Ui(() => Statuses(grid))["GB5XTRA1"]);

                // Run without logged errors, since the comparison treats any logged error as
                // making a cell's result unreliable.
                WithoutLoggedErrors(() => program.Ui(() => CatalogueUi.Field<Button>(form, "buttonCompare").PerformClick()));
                var statuses = program.Ui(() => Statuses(grid));
                // Update number 2 against a local cell with no updates gives UPDATE; the cell with
                // no folder gives missing, and the cancelled one CANCELLED.
                Assert.Equal("UPDATE", statuses["GB5UPD01"]);
                Assert.Equal("okay", statuses["GB5OKAY1"]);
                Assert.Equal("missing", statuses["GB5MISS1"]);
                Assert.Equal("CANCELLED", statuses["GB5GONE1"]);
                // The cell to update is ticked in ColumnX, which is what Download acts on.
                Assert.True(program.Ui(() => (bool)grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnChart"].Value == "GB5UPD01").Cells["ColumnX"].Value));
                // The comparison's wait text and Stop button are taken down when it ends.
                Assert.False(program.Ui(() => ((Label)Parts.Field(program.Form, "labelWait")).Visible || ((Button)Parts.Field(program.Form, "buttonStopActivity")).Visible));

                // The ticked cell's zip-file is downloaded into the zip folder; its cell files go
                // into the cell's folder in the ENC root.
                string update = TestCharts.WriteEncUpdate(zips, "GB5UPD01");
                Zip(served, "ENC_ROOT/GB5UPD01/GB5UPD01.001", update);
                File.Delete(update);
                program.Ui(() => CatalogueUi.Field<Button>(form, "buttonDownload").PerformClick());
                Assert.Equal("downloaded", program.Ui(() => Statuses(grid))["GB5UPD01"]);
                // The downloaded zip-file is byte for byte the served one.
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(Path.Combine(zips, "GB5UPD01.zip")));
                program.Ui(() => CatalogueUi.Field<Button>(form, "buttonInstall").PerformClick());
                // Install drops the entry's ENC_ROOT level and puts the update file in the cell's
                // own folder.
                Assert.True(File.Exists(Path.Combine(root, "GB5UPD01", "GB5UPD01.001")), TestMcgCharts.ErrorLog());
                Assert.Equal("installed", program.Ui(() => Statuses(grid))["GB5UPD01"]);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // The form keeps its own ENC root, so it is set back through SetEncRootFolder as
                // well as in the registry.
                program.Ui(() => { if (urlBefore != null) url.Text = urlBefore; grid.Rows.Clear(); form.Close(); form.SetEncRootFolder(before); });
                CatalogueUi.SetRoot("ENC", before);
                // zips stays null if the fact failed before reading the label, and then there is
                // nothing to delete.
                if (zips != null) File.Delete(Path.Combine(zips, "GB5UPD01.zip"));
                Directory.Delete(root, true);
                File.Delete(catalogue);
                File.Delete(served);
            }
        }

        // Under Mono a catalogue row is added and selected before its values are set: the
        // selection of that row is no error (any logged error made every update compare "errors").
        [Fact]
        public void FillingTheEncAndRncCataloguesLogsNoNullRectangle()
        {
            // Each folder gets a one-record catalogue whose chart file is never written; only the
            // catalogue rows are tested.
            string enc = Directory.CreateDirectory(Root("ENC", "FormFill")).FullName, rnc = Directory.CreateDirectory(Root("RNC", "FormFill")).FullName;
            CatalogueUi.WriteCatalogue(Path.Combine(enc, "ENC.catalogue"), ChartType.ENC, CatalogueUi.Record(22000, 50.1, -1.1, 50.0, -1.0, "FILL CELL", Path.Combine(enc, "GB5FILL1.000")));
            CatalogueUi.WriteCatalogue(Path.Combine(rnc, "RNC.catalogue"), ChartType.RNC, CatalogueUi.Record(22000, 50.1, -1.1, 50.0, -1.0, "FILL CHART", Path.Combine(rnc, "fill01.kap")));
            string encBefore = ClassRegistry.GetEncRootFolder(), rncBefore = ClassRegistry.GetRncRootFolder();
            try
            {
                // All the opening runs without logged errors, so the error-log check below sees
                // only errors logged while the tables fill.
                WithoutLoggedErrors(() =>
                {
                    CatalogueUi.SetRoot("ENC", enc);
                    CatalogueUi.Click(program, "menuEncCatalogue");
                    SelectRootFolder(ClassForms.formEncCatalogue);
                    CatalogueUi.SetRoot("RNC", rnc);
                    CatalogueUi.Click(program, "menuRncCatalogue");
                    SelectRootFolder(ClassForms.formRncCatalogue);
                    // The RNC table is filled from its catalogue even though the chart file is
                    // absent.
                    Assert.Equal(new[] { "FILL CHART" }, program.Ui(() => Column(CatalogueUi.Field<DataGridView>(ClassForms.formRncCatalogue, "dataGridView"), "ColumnTitle")));
                    Assert.DoesNotContain("Error0605", TestMcgCharts.ErrorLog());
                });
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Both windows are closed here, since the fact opened both.
                program.Ui(() => { ClassForms.formEncCatalogue.Close(); ClassForms.formRncCatalogue.Close(); });
                CatalogueUi.SetRoot("ENC", encBefore);
                CatalogueUi.SetRoot("RNC", rncBefore);
                Directory.Delete(enc, true);
                Directory.Delete(rnc, true);
            }
        }

        /// <summary>
        /// Only the number and source date vary; editions, the notice date and the zip date are the
        /// same for every chart, so the comparisons below turn on the source date.
        /// </summary>
        private static string RncChart(string number, string sourceDate)
            => "<chart><number>" + number + "</number><title>Chart " + number + "</title><source_edition>1</source_edition>"
               + "<raster_edition_last_correction>1</raster_edition_last_correction><source_date>" + sourceDate + "</source_date>"
               + "<ntm_edition>1</ntm_edition><ntm_edition_last_correction>1</ntm_edition_last_correction><ntm_date>2024-01-01</ntm_date>"
               + "<zipfile_datetime>20240301_000000</zipfile_datetime><zipfile_location>http://www.charts.noaa.gov/RNCs/" + number + ".zip</zipfile_location></chart>\r\n";

        [Fact]
        public void RncUpdatesByTheProductCatalogueAreComparedExtrasDeletedAndZipFilesInstalled()
        {
            string root = Root("RNC", "FormRncUpdate");
            // Named as the product's charts are (upper-case extension).
            foreach (string number in new[] { "11111", "33333" })
            {
                string written = TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, number)).FullName, number + "_1");
                File.Move(written, Path.ChangeExtension(written, ".KAP"));
            }
            // A chart named in lower case is an existing chart too.
            TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, "44444")).FullName, "44444");
            // The catalogue lists 11111, 22222 and 44444; 33333 exists only on disk, and 44444's
            // source date is a year older than the others'.
            File.WriteAllText(Path.Combine(root, "RNCProdCat.xml"), "<?xml version=\"1.0\"?>\r\n<RncProductCatalog><Header><title>RNC Product Catalog</title></Header>\r\n"
                + RncChart("11111", "2024-03-01") + RncChart("22222", "2024-03-01") + RncChart("44444", "2023-03-01") + "</RncProductCatalog>\r\n");
            string before = ClassRegistry.GetRncRootFolder();
            FormRncUpdateMethodXML form = ClassForms.formRncUpdateMethodXML;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            string urlBefore = null, zips = null;
            try
            {
                urlBefore = LoadRncCatalogue(form, root, "RNCProdCat.xml");
                zips = program.Ui(() => CatalogueUi.Field<Label>(form, "labelZipFolder").Text);
                // The table lists the union of the catalogue's charts and the local ones.
                Assert.Equal(new[] { "11111", "22222", "33333", "44444" }, program.Ui(() => Statuses(grid).Keys.OrderBy(k => k).ToArray()));

                // By chart edition date: the catalogue's source date is newer than the chart's.
                // The summary counts the KAP files of the RNC folder.
                string summary = null;
                // The predicate saves the box's text as a side effect; the assignment is non-null
                // for any message, so the box is answered OK.
                RunningProgram.Answer(f => f.Text == "Completed the chart update data comparison" && (summary = CatalogueUi.MessageText(f)) != null ? "OK" : null);
                CatalogueUi.Click(program, "menuCompareCED", form);
                // Waited for, because the summary is shown after the comparison has run.
                RunningProgram.WaitUntil(() => summary != null, 20);
                // The count of 3 covers 11111_1.KAP, 33333_1.KAP and 44444.kap, counted in either
                // case.
                Assert.Contains("Total existing charts: 3\r\n", summary);
                var statuses = program.Ui(() => Statuses(grid));
                // 11111's catalogue source date is newer than its local chart: UPDATE. 22222 has
                // no local chart: missing. 33333 is not listed: Extra. 44444's older date leaves
                // it okay.
                Assert.Equal("UPDATE", statuses["11111"]);
                Assert.Equal("missing", statuses["22222"]);
                Assert.Equal("Extra", statuses["33333"]);
                Assert.Equal("okay", statuses["44444"]);

                // Local charts the catalogue does not list are deleted from the RNC root.
                RunningProgram.Answer(f => f.Text == "Delete extra chart files" ? "Yes" : null);
                CatalogueUi.Click(program, "menuDeleteExtras", form);
                // The whole chart folder goes, not just its file.
                Assert.False(Directory.Exists(Path.Combine(root, "33333")));

                // The chart's folder is emptied and the zip-file's chart files put in it.
                string kap = TestCharts.WriteKap(zips, "11111_2");
                Zip(Path.Combine(zips, "11111.zip"), "BSB_ROOT/11111/11111_2.KAP", kap);
                File.Delete(kap);
                CatalogueUi.Click(program, "menuInstall", form);
                // Only the new file remains: the old 11111_1.KAP was removed before the zip's file
                // was put in.
                Assert.Equal(new[] { "11111_2.KAP" }, Directory.GetFiles(Path.Combine(root, "11111")).Select(Path.GetFileName).ToArray());
            }
            finally
            {
                CloseRncUpdate(form, urlBefore, before);
                if (zips != null) File.Delete(Path.Combine(zips, "11111.zip"));
                Directory.Delete(root, true);
            }
        }

        /// <summary>
        /// Opens the RNC update window on the root and loads the catalogue there named as the URL's
        /// file (the one downloaded before is used); returns the URL the window had.
        /// </summary>
        private string LoadRncCatalogue(FormRncUpdateMethodXML form, string root, string name)
        {
            TextBox url = CatalogueUi.Field<TextBox>(form, "textBoxURL");
            CatalogueUi.SetRoot("RNC", root);
            CatalogueUi.Click(program, "menuRncUpdateMethod");
            RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
            CatalogueUi.Click(program, "menuRncFolder", form);
            // The old URL is read in the same UI call that replaces it; the loopback address only
            // supplies a file name, since the file of that name is already in the root.
            string urlBefore = program.Ui(() => { string u = url.Text; url.Text = "http://127.0.0.1/" + name; return u; });
            // No here keeps the catalogue already in the root rather than fetching it again.
            RunningProgram.Answer(f => f.Text == "A previously downloaded RNC Product Catalogue exists" ? "No" : null);
            CatalogueUi.Click(program, "menuGetCatalogue", form);
            return urlBefore;
        }

        private void CloseRncUpdate(FormRncUpdateMethodXML form, string urlBefore, string rootBefore)
        {
            // Answers are cleared first so that nothing answers a box raised while the form is
            // reset or closed.
            RunningProgram.ClearAnswers();
            // The form opens its Procedure menu to lead the user on; it is closed with the form,
            // which is reset to the start of the procedure.
            program.Ui(() => { CatalogueUi.Field<ToolStripMenuItem>(form, "menuProcedure").HideDropDown(); if (urlBefore != null) CatalogueUi.Field<TextBox>(form, "textBoxURL").Text = urlBefore; Reach.Call(form, "Menu_Reset", null, EventArgs.Empty); form.Close(); });
            // The registry root is set back after the form has closed.
            CatalogueUi.SetRoot("RNC", rootBefore);
        }

        // A catalogue named "...19115..." is read in that layout, each value following the one
        // before (22222) or wrapped (11111); the local chart it lacks is Extra.
        [Fact]
        public void TheRncUpdate19115CatalogueListsTheLocalChartItLacksAsExtra()
        {
            string root = Root("RNC", "FormRnc19115");
            foreach (string number in new[] { "11111", "33333" })
                TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, number)).FullName, number + "_1");
            // 22222's metadata has each value directly after the one before; 11111's has each
            // value wrapped in its own element, and both are expected to be read.
            File.WriteAllText(Path.Combine(root, "RNCProdCat_19115.xml"), "<?xml version=\"1.0\"?>\r\n<DS_Series xmlns:gco=\"http://www.isotc211.org/2005/gco\">"
                + "<composedOf><DS_DataSet><has><MD_Metadata><MD_DataIdentification><title>22222</title><alternateTitle>Chart 22222</alternateTitle><edition>source edition: 1; raster edition: 1; ntm edition: 1</edition>"
                + "<gco:Date>2024-03-01</gco:Date><CI_DateTypeCode>publication</CI_DateTypeCode><gco:Date>2024-03-02</gco:Date><CI_DateTypeCode>revision</CI_DateTypeCode></MD_DataIdentification>"
                + "<CI_OnlineResource><URL>http://www.charts.noaa.gov/RNCs/22222.zip</URL><description>zip: 2024-03-02T00:00:00Z</description></CI_OnlineResource></MD_Metadata></has></DS_DataSet></composedOf>"
                + "<composedOf><DS_DataSet><has><MD_Metadata><MD_DataIdentification>"
                + "<c><title>11111</title></c><a><alternateTitle>Chart 11111</alternateTitle></a><e><edition>source edition: 1; raster edition: 1; ntm edition: 1</edition></e>"
                + "<d><gco:Date>2024-03-01</gco:Date></d><t><CI_DateTypeCode>publication</CI_DateTypeCode></t><d><gco:Date>2024-03-01</gco:Date></d><t><CI_DateTypeCode>revision</CI_DateTypeCode></t></MD_DataIdentification>"
                + "<CI_OnlineResource><l><URL>http://www.charts.noaa.gov/RNCs/11111.zip</URL></l><s><description>zip: 2024-03-01T00:00:00Z</description></s></CI_OnlineResource></MD_Metadata></has></DS_DataSet></composedOf></DS_Series>\r\n");
            string before = ClassRegistry.GetRncRootFolder(), urlBefore = null;
            FormRncUpdateMethodXML form = ClassForms.formRncUpdateMethodXML;
            try
            {
                urlBefore = LoadRncCatalogue(form, root, "RNCProdCat_19115.xml");
                DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
                // No comparison has run, so the catalogue's charts have empty statuses and only
                // the local chart it lacks is marked Extra.
                Assert.Equal(new[] { "11111=", "22222=", "33333=Extra" }, program.Ui(() => Statuses(grid).Select(s => s.Key + "=" + s.Value).OrderBy(s => s).ToArray()));
                // Rows keep the catalogue's order, with the local extra appended last.
                Assert.Equal(new[] { "Chart 22222", "Chart 11111", "Existing chart not in catalogue" }, program.Ui(() => Column(grid, "ColumnDescription")));
                // The extra chart has no zip-file, so its cell converts to an empty string.
                Assert.Equal(new[] { "http://www.charts.noaa.gov/RNCs/22222.zip", "http://www.charts.noaa.gov/RNCs/11111.zip", "" }, program.Ui(() => Column(grid, "ColumnZipFile")));
            }
            finally
            {
                CloseRncUpdate(form, urlBefore, before);
                Directory.Delete(root, true);
            }
        }

        // D14: the RNC update gets the product catalogue from the web site (the stand-in),
        // compares the charts by the time of their zip-files there (newer than the catalogue's zip
        // date: UPDATE) and downloads the ticked ones into the zip folder.
        [Fact]
        public void RncUpdatesAreComparedByZipDateAndDownloaded()
        {
            string root = Root("RNC", "FormRncZipDate");
            foreach (string number in new[] { "44444", "55555" })
            {
                string written = TestCharts.WriteKap(Directory.CreateDirectory(Path.Combine(root, number)).FullName, number + "_1");
                File.Move(written, Path.ChangeExtension(written, ".KAP"));
            }
            string catalogue = Web.File("http://www.charts.noaa.gov/RNCs/RNCProdCat.xml");
            File.WriteAllText(catalogue, "<?xml version=\"1.0\"?>\r\n<RncProductCatalog><Header><title>RNC Product Catalog</title></Header>\r\n"
                + RncChart("44444", "2024-03-01") + RncChart("55555", "2024-03-01") + "</RncProductCatalog>\r\n");
            // The catalogue's zip date is 2024-03-01 (UTC): 44444's zip-file on the site is newer, 55555's older.
            var served = new Dictionary<string, string>();
            // The zip times are set on the served files themselves: 44444's months after the
            // catalogue's zip time, 55555's two hours before it, in UTC.
            foreach (var made in new Dictionary<string, DateTime> { ["44444"] = new DateTime(2024, 6, 1), ["55555"] = new DateTime(2024, 2, 29, 22, 0, 0) })
            {
                // The chart is written in a temporary folder, since only its zipped copy is
                // served.
                string kap = TestCharts.WriteKap(Temp.Folder(), made.Key + "_2");
                served[made.Key] = Web.File("http://www.charts.noaa.gov/RNCs/" + made.Key + ".zip");
                Zip(served[made.Key], "BSB_ROOT/" + made.Key + "/" + made.Key + "_2.KAP", kap);
                // The last-write time is set after Save, which would otherwise set it to the time
                // of writing.
                File.SetLastWriteTimeUtc(served[made.Key], made.Value);
            }
            string before = ClassRegistry.GetRncRootFolder();
            FormRncUpdateMethodXML form = ClassForms.formRncUpdateMethodXML;
            DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
            TextBox url = CatalogueUi.Field<TextBox>(form, "textBoxURL");
            string urlBefore = null, zips = null;
            try
            {
                Web.WaitConnected();
                CatalogueUi.SetRoot("RNC", root);
                CatalogueUi.Click(program, "menuRncUpdateMethod");
                RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
                CatalogueUi.Click(program, "menuRncFolder", form);
                urlBefore = program.Ui(() => url.Text);
                // The default URL is set only after the old one is kept.
                CatalogueUi.Click(program, "setDefaultURLToolStripMenuItem", form);
                zips = program.Ui(() => CatalogueUi.Field<Label>(form, "labelZipFolder").Text);

                // The root holds no RNCProdCat.xml yet, so no previous-download prompt is raised
                // and none is answered.
                CatalogueUi.Click(program, "menuGetCatalogue", form);
                Assert.Equal(File.ReadAllText(catalogue), File.ReadAllText(Path.Combine(root, "RNCProdCat.xml")));
                Assert.Equal(new[] { "44444", "55555" }, program.Ui(() => Statuses(grid).Keys.OrderBy(k => k).ToArray()));

                bool summarised = false;
                // Sets the flag while answering, so the wait below knows the summary has been
                // shown.
                RunningProgram.Answer(f => f.Text == "Completed the chart update data comparison" && (summarised = true) ? "OK" : null);
                // On a machine east of UTC, whose culture writes dates with dots.
                string zone = Environment.GetEnvironmentVariable("TZ");
                try
                {
                    // Etc/GMT-3 is three hours east of UTC; 55555's zip time, two hours before the
                    // catalogue's, reads one hour after it in that zone's local time, so the
                    // expected okay holds only if the comparison is made in UTC.
                    Environment.SetEnvironmentVariable("TZ", "Etc/GMT-3");
                    // TimeZoneInfo caches the local zone; clearing the cache makes it read the new
                    // TZ.
                    TimeZoneInfo.ClearCachedData();
                    // Applies to threads that have not set a culture, so the comparison runs with
                    // a culture that writes dates with dots.
                    CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                    CatalogueUi.Click(program, "byZipDateToolStripMenuItem", form);
                    // The summary is answered before its box returns; Download is enabled after it.
                    RunningProgram.WaitUntil(() => summarised && program.Ui(() => CatalogueUi.Field<ToolStripMenuItem>(form, "menuDownload").Enabled), 60);
                }
                finally
                {
                    // Culture and zone are put back before any assertion, so a failure cannot
                    // leave them changed for later facts.
                    CultureInfo.DefaultThreadCurrentCulture = null;
                    Environment.SetEnvironmentVariable("TZ", zone);
                    TimeZoneInfo.ClearCachedData();
                }
                var statuses = program.Ui(() => Statuses(grid));
                Assert.Equal("UPDATE", statuses["44444"]);
                Assert.Equal("okay", statuses["55555"]);

                bool downloaded = false;
                // Three boxes are answered: the download's offer, its confirmation, and the
                // completion message, which also sets the flag waited on below.
                RunningProgram.Answer(f => f.Text == "Download of chart zip-files" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "Verify: Download chart updates" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text.StartsWith("The download completed") && (downloaded = true) ? "OK" : null);
                CatalogueUi.Click(program, "menuDownload", form);
                RunningProgram.WaitUntil(() => downloaded, 60);
                // Only the chart marked UPDATE is downloaded, byte for byte as served.
                Assert.Equal(File.ReadAllBytes(served["44444"]), File.ReadAllBytes(Path.Combine(zips, "44444.zip")));
                Assert.False(File.Exists(Path.Combine(zips, "55555.zip")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // The form's Reset item leaves it at the start of the procedure again.
                program.Ui(() => { CatalogueUi.Field<ToolStripMenuItem>(form, "menuProcedure").HideDropDown(); if (urlBefore != null) url.Text = urlBefore; Reach.Call(form, "Menu_Reset", null, EventArgs.Empty); form.Close(); });
                CatalogueUi.SetRoot("RNC", before);
                if (zips != null) File.Delete(Path.Combine(zips, "44444.zip"));
                Directory.Delete(root, true);
                File.Delete(catalogue);
                // The served catalogue and each served zip-file are deleted; the folder they were
                // served from is kept.
                foreach (string zip in served.Values) File.Delete(zip);
            }
        }
        [Fact]
        public void ChartsUnderTheMouseOpenAndCloseFromTheirCatalogueRectanglesAndFromTheChooseChartList()
        {
            string folder = Root("RNC", "FormPlot");
            string kap = TestCharts.WriteKap(Directory.CreateDirectory(folder).FullName, "plot01");
            // The master catalogue is written where the program keeps its catalogues, in its data
            // folder.
            string master = Path.Combine(RunningProgram.DataFolder, "Catalogues", "RNC.catalogues");
            Directory.CreateDirectory(Path.GetDirectoryName(master));
            // One record, with scale 22000 and corners at 50.1, -1.1 and 50.0, -1.0.
            CatalogueUi.WriteCatalogue(master, ChartType.RNC, CatalogueUi.Record(22000, 50.1, -1.1, 50.0, -1.0, "PLOT CHART", kap));
            FormMarinePlotter main = program.Form;
            Control plot = CatalogueUi.Field<Control>(main, "plot");
            FormChooseChartAction choose = ClassForms.formChooseChartAction;
            // Set inside the UI call below, because the pixel position depends on the projection
            // set there.
            System.Drawing.Point centre = System.Drawing.Point.Empty;
            try
            {
                program.Ui(() =>
                {
                    main.MasterRncChartCatalogue.FileOpen(master);
                    // MP is reached by field name and given scale 11 before the plot is centred.
                    CatalogueUi.Field<ClassMercatorProjection>(main, "MP").SetScale(11f);
                    // 50.05, -1.05 is the middle of the record's rectangle, so the centre pixel
                    // lies inside it.
                    main.SetCenter(50.05, -1.05, true);
                    // The pixel is rounded from the projection's x and y, which are not integers.
                    centre = new System.Drawing.Point((int)Math.Round(main.GetXfromLon(-1.05)), (int)Math.Round(main.GetYfromLat(50.05)));
                });
                // Draws the master catalogue's rectangles, then waits for the drawing thread.
                CatalogueUi.Click(program, "menuRncDrawRectanglesByScale");
                RunningProgram.WaitUntil(() => program.Ui(() => !program.Form.ThreadFileOpenBusy()), 20);

                // B9: the rectangle under the mouse is selected; a double-click opens its chart, another closes it.
                // (A move is passed over while the plot is being drawn: the mouse moves on and back.)
                RunningProgram.WaitUntil(() => program.Ui(() =>
                {
                    // One pixel off and back again, each try, so a move passed over during drawing
                    // is made again until the selection follows.
                    TestMcgCharts.Mouse(plot, "MouseMove", MouseButtons.None, new System.Drawing.Point(centre.X + 1, centre.Y + 1));
                    TestMcgCharts.Mouse(plot, "MouseMove", MouseButtons.None, centre);
                    // The rectangle selected under the mouse must be the one naming the chart's
                    // file.
                    return CatalogueUi.Field<ClassRectangleLatLon>(main, "selectedChartRectangle")?.FilePath == kap;
                }), 20);
                // The double-click opens the selected chart; the next one closes it.
                program.Ui(() => TestMcgCharts.Call(plot, "OnDoubleClick", EventArgs.Empty));
                Assert.True(program.Ui(() => ClassRNC.IsLoaded(kap)), TestMcgCharts.ErrorLog());
                program.Ui(() => TestMcgCharts.Call(plot, "OnDoubleClick", EventArgs.Empty));
                Assert.False(program.Ui(() => ClassRNC.IsLoaded(kap)));

                // B10: a right click lists the charts under the point; Apply opens the selected one.
                // (The rectangles are listed again by the redraw the close made: the click waits for it.)
                Reach.WaitIdle(program);
                program.Ui(() =>
                {
                    // Down and up are both sent; the list opens on the pair.
                    TestMcgCharts.Mouse(plot, "MouseDown", MouseButtons.Right, centre);
                    TestMcgCharts.Mouse(plot, "MouseUp", MouseButtons.Right, centre);
                });
                DataGridView grid = CatalogueUi.Field<DataGridView>(choose, "dataGridView");
                Assert.True(program.Ui(() => choose.Visible));
                // The closed chart is offered for opening.
                Assert.Equal(new[] { "Open" }, program.Ui(() => Column(grid, "ColumnAction")));
                Assert.Equal(new[] { kap }, program.Ui(() => Column(grid, "ColumnPath")));
                program.Ui(() => { grid.Rows[0].Selected = true; CatalogueUi.Field<Button>(choose, "buttonApply").PerformClick(); });
                Assert.True(program.Ui(() => ClassRNC.IsLoaded(kap)), TestMcgCharts.ErrorLog());
                // After Apply, the same row offers Close, since the chart is now loaded.
                Assert.Equal(new[] { "Close" }, program.Ui(() => Column(grid, "ColumnAction")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Clicked outside the UI call, like the other menu clicks, before the rest of the
                // closing.
                CatalogueUi.Click(program, "menuRncDrawRectangles");
                program.Ui(() =>
                {
                    choose.Close();
                    main.FileCloseAll();
                    // Clears the selection, which would otherwise still name the chart file
                    // deleted below.
                    main.SetSelectedChartRectangle(null);
                    // The master catalogue is closed before its file is deleted.
                    main.MasterRncChartCatalogue.FileClose();
                });
                File.Delete(master);
                Directory.Delete(folder, true);
            }
        }
    }
}

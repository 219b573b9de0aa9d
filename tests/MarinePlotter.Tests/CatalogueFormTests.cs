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
        private readonly RunningProgram program;

        public CatalogueFormTests(RunningProgram program)
        {
            this.program = program;
            RunningProgram.ClearAnswers();
        }

        private static string Root(string type, string name) => Path.Combine(RunningProgram.ChartsFolder, type + "_ROOT", name);

        /// <summary>Clicks a form's tool-strip button or menu item on the UI thread.</summary>
        private void Press(Form form, string name) => program.Ui(() => CatalogueUi.Field<ToolStripItem>(form, name).PerformClick());

        /// <summary>The form's folder button, with the browser answered as proposed (the type's root folder).</summary>
        private void SelectRootFolder(Form form)
        {
            RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
            Press(form, "toolStripFolder");
        }

        /// <summary>Opens a form's context menu (its Opening handler enables the items) and clicks an item.</summary>
        private void ContextMenu(Form form, string item) => program.Ui(() =>
        {
            var menu = CatalogueUi.Field<ContextMenuStrip>(form, "contextMenuStrip");
            typeof(ToolStripDropDown).GetMethod("OnOpening", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(menu, new object[] { new System.ComponentModel.CancelEventArgs() });
            ToolStripItem i = CatalogueUi.Field<ToolStripItem>(form, item);
            Assert.True(i.Enabled, item + " is disabled");
            i.PerformClick();
        });

        private static bool FolderBrowserDialogForm(Form f) => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") && !CatalogueUi.HasButton(f, "Open");

        private static string[] Column(DataGridView grid, string column)
            => grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value, CultureInfo.InvariantCulture)).ToArray();

        private static void SelectRow(DataGridView grid, string column, string value)
        {
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => Convert.ToString(r.Cells[column].Value) == value).Selected = true;
        }

        private static string EncProductCatalogue(params string[] cells)
            => "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<EncProductCatalogue>\r\n<title>ENC Product Catalogue</title>\r\n<date_valid>20240101</date_valid>\r\n" + string.Concat(cells) + "</EncProductCatalogue>\r\n";

        private static string EncCell(string name, string title, string status, string extra = "")
            => "<cell><name>" + name + "</name><lname>" + title + "</lname><zipfile_location>http://127.0.0.1/" + name + ".zip</zipfile_location>"
               + "<status>" + status + "</status>" + extra
               + "<cov><panel><vertex><lat>50.1</lat><long>-1.1</long></vertex><vertex><lat>50.0</lat><long>-1.0</long></vertex></panel></cov></cell>\r\n";

        [Fact]
        public void TheEncCatalogueIsMadeFromTheProductCatalogueAndFromTheCellsAndOpensItsCharts()
        {
            string root = Root("ENC", "FormCells");
            string cell = TestCharts.WriteEnc(Directory.CreateDirectory(Path.Combine(root, "GB5FORM1")).FullName, "GB5FORM1");
            string xml = Path.Combine(root, "ENCProdCat.xml");
            File.WriteAllText(xml, EncProductCatalogue(
                EncCell("GB5FORM1", "Form harbour", "Active"),
                EncCell("GB5GONE1", "Gone harbour", "Cancelled"),
                EncCell("GB5MISS1", "Missing harbour", "Active")));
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
                RunningProgram.Answer(f => f.Text == "The ENC catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreateXML", form);
                var saved = new ClassCatalogues(ChartType.ENC);
                Assert.True(saved.FileOpen(catalogue), TestMcgCharts.ErrorLog());
                ClassCatalogueData chart = Assert.Single(saved.Items.Values);
                Assert.Equal("Form harbour", chart.ChartTitle, StringComparer.OrdinalIgnoreCase);
                Assert.Equal(50.1, chart.LatN, 6);
                Assert.Equal(-1.0, chart.LonE, 6);

                // The product catalogue gave no scale: the chart's own compilation scale is read.
                program.Ui(() => form.GetChartScales());
                Assert.Equal(new[] { "22000" }, program.Ui(() => Column(grid, "ColumnScale")));

                Assert.Equal(cell, program.Ui(() => Column(grid, "ColumnPath"))[0]);
                // The selected row's chart opens, and its context menu closes it.
                program.Ui(() => { SelectRow(grid, "ColumnPath", cell); Press(form, "buttonOpen"); });
                RunningProgram.WaitUntil(() => program.Ui(() => ClassENC.IsLoaded(cell)), 20);
                program.Ui(() => SelectRow(grid, "ColumnPath", cell));
                ContextMenu(form, "menuCloseChart");
                Assert.False(program.Ui(() => ClassENC.IsLoaded(cell)));

                // By scanning the cells: the scale comes from the cell itself.
                RunningProgram.Answer(f => f.Text == "Verify you want to create the ENC catalogue" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "The ENC catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreateENCs", form);
                saved = new ClassCatalogues(ChartType.ENC);
                Assert.True(saved.FileOpen(catalogue));
                Assert.Equal(22000u, Assert.Single(saved.Items.Values).Scale);

                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("really want to delete the catalogue") ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueDelete", form);
                Assert.False(File.Exists(catalogue));
                Assert.Empty(program.Ui(() => Column(grid, "ColumnName")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                program.Ui(() => { program.Form.FileCloseAll(); form.Close(); });
                CatalogueUi.SetRoot("ENC", before);
                Directory.Delete(root, true);
            }
        }
        /// <summary>Writes a zip-file holding the given file under the entry name.</summary>
        private static void Zip(string zipPath, string entryName, string file)
        {
            using (var zip = new ZipFile())
            {
                zip.AddEntry(entryName, File.ReadAllBytes(file));
                zip.Save(zipPath);
            }
        }

        /// <summary>The form's Install zip-files item, with the zip folder picked in its browser.</summary>
        private void InstallZipFiles(Form form, string zips, string type)
        {
            program.Ui(() => CatalogueUi.Field<FolderBrowserDialog>(form, "zipFolderBrowserDialog").SelectedPath = zips);
            RunningProgram.Answer(f => FolderBrowserDialogForm(f) ? "OK" : null);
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
            Directory.CreateDirectory(zips);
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
                ClassCatalogueData chart = Assert.Single(saved.Items.Values);
                Assert.Equal(22000u, chart.Scale);
                Assert.Equal(kap, chart.ChartPath);

                program.Ui(() => { SelectRow(grid, "ColumnPath", kap); Press(form, "buttonOpen"); });
                RunningProgram.WaitUntil(() => program.Ui(() => ClassRNC.IsLoaded(kap)), 20);

                InstallZipFiles(form, zips, "RNC");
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
    }
}

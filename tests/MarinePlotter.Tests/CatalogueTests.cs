/*
 * End-to-end tests for the running program's chart catalogue menus across the ENC, RNC, MCG and
 * IMG types, with a static helper class that drives its UI. Each test writes catalogue files or
 * IMG charts under the shared data and charts folders and records whether a type's catalogue menu
 * was checked. It then queues answers for the dialogs an action will show, clicks the menu on the
 * UI thread, and checks the in-memory master catalogue or the file saved to disk. The finally
 * blocks put checked states back, clear queued answers and delete files, because every test drives
 * the same program instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Joining the "Program" xUnit collection gives every test here the one shared RunningProgram
    /// fixture, and tests in one collection run one after another, so menu toggles and queued
    /// answers never interleave.
    /// </summary>
    [Collection("Program")]
    public class CatalogueTests
    {
        /// <summary>
        /// The shared running program: its main form, its UI thread and the dialog answers queued
        /// for it.
        /// </summary>
        private readonly RunningProgram program;

        public CatalogueTests(RunningProgram program)
        {
            this.program = program;
            // Drops answers queued by an earlier test, so a handler left behind cannot press a
            // button on a dialog this test shows.
            RunningProgram.ClearAnswers();
        }

        /// <summary>
        /// Folder of the master catalogue files, named after the type: ENC.catalogues,
        /// RNC.catalogues and so on.
        /// </summary>
        private static string Catalogues => Path.Combine(RunningProgram.DataFolder, "Catalogues");

        [Fact]
        public void EnablingACatalogueLoadsItsMasterCatalogueAndDisablingClosesIt()
        {
            Directory.CreateDirectory(Catalogues);
            // Two records for the ENC master file; the second stores scale 0, which the assertion
            // below expects back as 99999999.
            CatalogueUi.WriteCatalogue(Path.Combine(Catalogues, "ENC.catalogues"), ChartType.ENC,
                CatalogueUi.Record(50000, 1, 2, 1.5, 2.5, "HARBOUR", "/charts/ENC_ROOT/A/H1.000"),
                CatalogueUi.Record(0, 1, 2, 1.2, 2.2, "BAY", "/charts/ENC_ROOT/A/H2.000"));
            ClassCatalogues master = program.Form.MasterEncChartCatalogue;
            try
            {
                // Turns the ENC catalogue off first if it was on, so the next click is sure to
                // enable it and load the file just written.
                bool wasOn = CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueENC").Checked);
                if (wasOn) CatalogueUi.Click(program, "fileEnableCatalogueENC");

                CatalogueUi.Click(program, "fileEnableCatalogueENC");

                Assert.True(CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueENC").Checked));
                Assert.Equal(2, CatalogueUi.OnUi(program, () => master.Count()));
                // A stored scale of 0 means "no scale" and is read as 99999999.
                Assert.Equal(new uint[] { 50000, 99999999 }, CatalogueUi.OnUi(program, () => master.Items.Values.Select(c => c.Scale).ToArray()));

                // A second click disables the catalogue, and the master's count drops back to 0.
                CatalogueUi.Click(program, "fileEnableCatalogueENC");
                Assert.Equal(0, CatalogueUi.OnUi(program, () => master.Count()));
            }
            finally
            {
                // Only the file is removed; the menu is left as the second click set it.
                File.Delete(Path.Combine(Catalogues, "ENC.catalogues"));
            }
        }

        [Fact]
        public void OpenTheMasterCatalogueReloadsItAfterItWasClosedAndRejectsAnotherTypesFile()
        {
            Directory.CreateDirectory(Catalogues);
            string rnc = Path.Combine(Catalogues, "RNC.catalogues");
            ClassCatalogues master = program.Form.MasterRncChartCatalogue;
            // The checked state is read before any click, so the finally block can restore it.
            bool wasOn = CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueRNC").Checked);
            try
            {
                CatalogueUi.WriteCatalogue(rnc, ChartType.RNC, CatalogueUi.Record(80000, 10, 20, 9, 21, "SOUND", "/x/sound.kap"));
                // Enabled, then disabled: the master catalogue was loaded once and is closed now.
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueRNC");
                // After this click the catalogue is off in both cases: if it was on, this single
                // click turns it off; if it was off, the click above enabled it first.
                CatalogueUi.Click(program, "fileEnableCatalogueRNC");
                Assert.Equal(0, CatalogueUi.OnUi(program, () => master.Count()));

                CatalogueUi.Click(program, "menuRncOpenMasterCatalogue");
                Assert.Equal(new[] { "SOUND" }, CatalogueUi.OnUi(program, () => master.Items.Values.Select(c => c.ChartTitle).ToArray()));

                // Closing first empties the master, so the count of 0 below comes from the
                // rejected reopen and not from data left over.
                CatalogueUi.OnUi(program, () => master.FileClose());
                // The file keeps its RNC name but its header names the IMG type, so opening it as
                // the RNC master loads nothing.
                CatalogueUi.WriteCatalogue(rnc, ChartType.IMG, CatalogueUi.Record(80000, 10, 20, 9, 21, "WRONG TYPE", "/x/y.kap"));
                CatalogueUi.Click(program, "menuRncOpenMasterCatalogue");
                Assert.Equal(0, CatalogueUi.OnUi(program, () => master.Count()));

                // Deleting the master catalogue removes its file.
                CatalogueUi.OnUi(program, () => master.Delete());
                Assert.False(File.Exists(rnc));
            }
            finally
            {
                CatalogueUi.OnUi(program, () => master.FileClose());
                // The test ends with the catalogue off, so only a catalogue that was on before
                // needs a click to turn it back on.
                if (wasOn) CatalogueUi.Click(program, "fileEnableCatalogueRNC");
                File.Delete(rnc);
            }
        }

        [Fact]
        public void ListAllMissingCatalogueNamesTheChartFoldersWithoutOne()
        {
            string root = Path.Combine(RunningProgram.ChartsFolder, "MCG_ROOT");
            string without = Path.Combine(root, "NoCatalogue");
            string with = Path.Combine(root, "WithCatalogue");
            Directory.CreateDirectory(without);
            Directory.CreateDirectory(with);
            // An empty MCG.catalogue is enough for this folder to count as having a catalogue;
            // NoCatalogue holds none.
            File.WriteAllText(Path.Combine(with, "MCG.catalogue"), "");
            bool wasOn = CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueMCG").Checked);
            try
            {
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueMCG");
                var shown = new List<string>();
                // Each Answer handler returns the text of the button to press on a form it
                // recognises, or null for any other form; this one confirms the check.
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("check for missing catalogues now") ? "Yes" : null);
                // Records the text of every form this handler sees and presses OK on the
                // completion box, so the last recorded text is the summary that lists the folders.
                RunningProgram.Answer(f => { shown.Add(CatalogueUi.MessageText(f)); return f.Text == "The check for missing catalogues completed" ? "OK" : null; });

                CatalogueUi.Click(program, "fileListAllMissingChartCatalogues");

                string message = shown.Last();
                Assert.Contains("NoCatalogue", message);
                Assert.DoesNotContain("WithCatalogue", message);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Turns MCG off again only if this test enabled it.
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueMCG");
                Directory.Delete(without, true);
                Directory.Delete(with, true);
            }
        }

        [Fact]
        public void RebuildMergesTheFolderCataloguesIntoTheMasterCatalogue()
        {
            string root = Path.Combine(RunningProgram.ChartsFolder, "ENC_ROOT");
            string cells = Path.Combine(root, "Cells");
            string bare = Path.Combine(root, "Bare");
            Directory.CreateDirectory(cells);
            Directory.CreateDirectory(bare);
            // A chart is written in each folder, but only Cells gets an ENC.catalogue; Bare has a
            // chart and no catalogue.
            File.WriteAllText(Path.Combine(cells, "GB4X0000.000"), "");
            File.WriteAllText(Path.Combine(bare, "GB5X0000.000"), "");
            CatalogueUi.WriteCatalogue(Path.Combine(cells, "ENC.catalogue"), ChartType.ENC,
                CatalogueUi.Record(22000, 50.2, -1.5, 50.0, -1.0, "SOLENT", Path.Combine(cells, "GB4X0000.000")),
                CatalogueUi.Record(90000, 51, -2, 49, 0, "CHANNEL", Path.Combine(cells, "GB3X0000.000")));
            string master = Path.Combine(Catalogues, "ENC.catalogues");
            var shown = new List<string>();
            bool wasOn = CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueENC").Checked);
            try
            {
                // A type's catalogues are rebuilt while they are enabled.
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueENC");
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("rebuild the ENC master chart catalogue now") ? "Yes" : null);
                // The selector is accepted with whatever folders it proposes.
                RunningProgram.Answer(f => f.Text.Contains("ENC Chart Catalogue Selector") ? "Okay" : null);
                RunningProgram.Answer(f => { shown.Add(f.Text); return f.Text == "The ENC master catalogue rebuild completed" ? "OK" : null; });

                CatalogueUi.Click(program, "fileRebuildEncMasterCatalogue");

                string[] titles = CatalogueUi.OnUi(program, () => program.Form.MasterEncChartCatalogue.Items.Values.Select(c => c.ChartTitle).ToArray());
                Assert.Contains("SOLENT", titles);
                Assert.Contains("CHANNEL", titles);
                // The rebuild writes the master file as well as filling the in-memory catalogue.
                Assert.True(File.Exists(master));
                // A separate catalogue object reads the saved file back, so its count checks what
                // was written to disk and not what is in memory.
                var saved = new ClassCatalogues(ChartType.ENC);
                Assert.True(saved.FileOpen(master));
                Assert.Equal(titles.Length, saved.Count());
            }
            finally
            {
                RunningProgram.ClearAnswers();
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueENC");
                // Closes the in-memory master so a later test starts from an empty ENC catalogue.
                CatalogueUi.OnUi(program, () => program.Form.MasterEncChartCatalogue.FileClose());
                File.Delete(master);
                Directory.Delete(cells, true);
                Directory.Delete(bare, true);
            }
        }

        [Fact]
        public void RebuildAllSaysNoErrorsWhenEveryFolderLoadedAndCountsAFolderWithoutACatalogue()
        {
            string root = Path.Combine(RunningProgram.ChartsFolder, "ENC_ROOT");
            string cells = Path.Combine(root, "AllCells"), bare = Path.Combine(root, "AllBare");
            Directory.CreateDirectory(cells);
            File.WriteAllText(Path.Combine(cells, "GB4Y0000.000"), "");
            CatalogueUi.WriteCatalogue(Path.Combine(cells, "ENC.catalogue"), ChartType.ENC,
                CatalogueUi.Record(22000, 50.2, -1.5, 50.0, -1.0, "SOLENT", Path.Combine(cells, "GB4Y0000.000")));
            string master = Path.Combine(Catalogues, "ENC.catalogues");
            string[] types = { "ENC", "MCG" };
            // One checked state per entry of types, read in the same order so the loops below can
            // index both arrays with i.
            bool[] wasOn = types.Select(t => CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogue" + t).Checked)).ToArray();
            // Queues a full set of answers and runs Rebuild All, returning the text of the
            // completion message box.
            string RebuildAll()
            {
                string summary = null;
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("rebuild the master chart catalogues now") ? "Yes" : null);
                // The ENC selector rebuilds from this test's folders alone; other types' selectors
                // (whatever folders other tests left) are cancelled, which leaves their catalogues.
                RunningProgram.Answer(f =>
                {
                    if (!f.Text.Contains("ENC Chart Catalogue Selector")) return null;
                    foreach (DataGridViewRow row in CatalogueUi.Field<DataGridView>(f, "dataGridView").Rows)
                    {
                        string folder = (string)row.Cells["ColumnCatalogues"].Value;
                        // Ticks only this test's folders: when AllBare does not exist yet, only
                        // AllCells matches, so the first rebuild covers one folder with a
                        // catalogue.
                        row.Cells["ColumnX"].Value = folder.EndsWith("AllCells") || folder.EndsWith("AllBare");
                    }
                    return "Okay";
                });
                foreach (string other in new[] { "MCG", "RNC", "IMG" })
                    RunningProgram.Answer(f => f.Text.Contains(other + " Chart Catalogue Selector") ? "Cancel" : null);
                // The assignment inside the condition runs only when the title matches;
                // MessageText never returns null, so a match always stores the summary and returns
                // OK.
                RunningProgram.Answer(f => f.Text == "The master chart catalogue rebuild completed" && (summary = CatalogueUi.MessageText(f)) != null ? "OK" : null);
                CatalogueUi.Click(program, "fileRebuildAllMasterCatalogues");
                return summary;
            }
            try
            {
                // "Rebuild all" is offered while two types' catalogues are enabled.
                for (int i = 0; i < types.Length; i++)
                    if (!wasOn[i]) CatalogueUi.Click(program, "fileEnableCatalogue" + types[i]);

                Assert.EndsWith("No errors encountered.", RebuildAll());

                // A folder with a chart but no catalogue file fails to load.
                Directory.CreateDirectory(bare);
                File.WriteAllText(Path.Combine(bare, "GB5Y0000.000"), "");
                Assert.Contains("The rebuild completed with 1 errors", RebuildAll());
            }
            finally
            {
                RunningProgram.ClearAnswers();
                for (int i = 0; i < types.Length; i++)
                    if (!wasOn[i]) CatalogueUi.Click(program, "fileEnableCatalogue" + types[i]);
                CatalogueUi.OnUi(program, () => program.Form.MasterEncChartCatalogue.FileClose());
                File.Delete(master);
                Directory.Delete(cells, true);
                // Bare may not exist if the test stopped before it was created, and
                // Directory.Delete throws on a missing folder.
                if (Directory.Exists(bare)) Directory.Delete(bare, true);
            }
        }

        [Fact]
        public void RemakeDeletesTheOldFolderCataloguesAndMakesThemFromTheCharts()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "Remade");
            // MakeImg writes Cove.png and its header Cove.png.hdr in the folder.
            CatalogueUi.MakeImg(folder, "Cove", 48.5, -4.6, 48.3, -4.3, 25000);
            // The stale catalogue and the .cxml file must both be gone or rewritten after the
            // remake for the checks below to pass.
            File.WriteAllText(Path.Combine(folder, "IMG.catalogue"), "stale");
            File.WriteAllText(Path.Combine(folder, "Cove.cxml"), "obsolete");
            bool wasOn = CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogueIMG").Checked);
            try
            {
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueIMG");
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("remake the IMG chart catalogues now") ? "Yes" : null);
                RunningProgram.Answer(f => f.Text.Contains("IMG Chart Catalogue Selector") ? "Okay" : null);
                RunningProgram.Answer(f => f.Text == "Finished remaking IMG chart master catalogue" ? "OK" : null);

                CatalogueUi.Click(program, "fileRemakeImgMasterCatalogue");

                Assert.False(File.Exists(Path.Combine(folder, "Cove.cxml")));
                var remade = new ClassCatalogues(ChartType.IMG);
                Assert.True(remade.FileOpen(Path.Combine(folder, "IMG.catalogue")));
                ClassCatalogueData chart = Assert.Single(remade.Items.Values);
                // The title comes from the header's BSB/NA field, which MakeImg upper-cases:
                // "Cove" becomes "COVE".
                Assert.Equal("COVE", chart.ChartTitle);
                Assert.Equal(25000u, chart.Scale);
                // LatN is the n passed to MakeImg on REF/1 (48.5), and LonE is the e on REF/2
                // (-4.3).
                Assert.Equal(48.5, chart.LatN, 6);
                Assert.Equal(-4.3, chart.LonE, 6);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                if (!wasOn) CatalogueUi.Click(program, "fileEnableCatalogueIMG");
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void RemakeAllRemakesEachEnabledTypeInItsOwnRoot()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "RemadeAll");
            CatalogueUi.MakeImg(folder, "Inlet", 10.5, 20.0, 10.0, 20.5, 30000);
            string[] types = { "ENC", "MCG", "RNC", "IMG" };
            bool[] wasOn = types.Select(t => CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogue" + t).Checked)).ToArray();
            try
            {
                // Only the ENC and IMG catalogues are enabled: ENC_ROOT and IMG_ROOT are remade.
                for (int i = 0; i < types.Length; i++)
                    if (wasOn[i] != (types[i] == "ENC" || types[i] == "IMG")) CatalogueUi.Click(program, "fileEnableCatalogue" + types[i]);
                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("remake the chart master catalogues now") ? "Yes" : null);
                RunningProgram.Answer(f => f.Text.Contains("ENC Chart Catalogue Selector") ? "Okay" : null);
                // Only ENC and IMG are enabled, so only their two selectors are expected to be
                // answered.
                RunningProgram.Answer(f => f.Text.Contains("IMG Chart Catalogue Selector") ? "Okay" : null);
                RunningProgram.Answer(f => f.Text == "Finished remaking all chart master catalogues" ? "OK" : null);

                CatalogueUi.Click(program, "fileRemakeAllMasterCatalogues");

                var remade = new ClassCatalogues(ChartType.IMG);
                Assert.True(remade.FileOpen(Path.Combine(folder, "IMG.catalogue")));
                Assert.Equal("INLET", Assert.Single(remade.Items.Values).ChartTitle);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                for (int i = 0; i < types.Length; i++)
                    if (CatalogueUi.OnUi(program, () => CatalogueUi.Menu(program.Form, "fileEnableCatalogue" + types[i]).Checked) != wasOn[i])
                        CatalogueUi.Click(program, "fileEnableCatalogue" + types[i]);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void TheDirectoriesEditorAddsAndRemovesChartDirectoriesOfTheMasterCatalogue()
        {
            string root = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT");
            string north = Path.Combine(root, "North"), south = Path.Combine(root, "South");
            Directory.CreateDirectory(north);
            Directory.CreateDirectory(south);
            CatalogueUi.WriteCatalogue(Path.Combine(north, "IMG.catalogue"), ChartType.IMG,
                CatalogueUi.Record(20000, 60, 5, 59, 6, "FJORD", Path.Combine(north, "Fjord.png.hdr")),
                CatalogueUi.Record(40000, 61, 5, 60, 6, "SKERRY", Path.Combine(north, "Sub", "Skerry.png.hdr")));
            CatalogueUi.WriteCatalogue(Path.Combine(south, "IMG.catalogue"), ChartType.IMG,
                CatalogueUi.Record(20000, 40, 5, 39, 6, "LAGOON", Path.Combine(south, "Lagoon.png.hdr")));
            // The data folder's Catalogues folder is there once a master catalogue was built.
            Directory.CreateDirectory(Catalogues);
            string master = Path.Combine(Catalogues, "IMG.catalogues");
            ClassCatalogues catalogue = program.Form.MasterImgChartCatalogue;
            Form editor = null;
            try
            {
                CatalogueUi.Click(program, "fileEditCatalogueDirectoriesIMG");
                // The editor is found among the open forms by its type.
                editor = CatalogueUi.OnUi(program, () => Application.OpenForms.Cast<Form>().First(f => f is FormCatalogueEditor));
                DataGridView grid = CatalogueUi.Field<DataGridView>(editor, "dataGridView");

                RunningProgram.Answer(f => f.Text.Contains("IMG Chart Catalogue Selector") ? "Okay" : null);
                // Add runs the selector, answered Okay above, which brings in both folders'
                // catalogues.
                CatalogueUi.OnUi(program, () => CatalogueUi.Field<Button>(editor, "buttonAdd").PerformClick());
                // Maps each row's folder name to the count in its second column; North counts 2
                // because the Sub chart belongs to the North catalogue.
                var rows = CatalogueUi.OnUi(program, () => grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => Path.GetFileName((string)r.Cells[0].Value), r => (int)r.Cells[1].Value));
                Assert.Equal(2, rows["North"]);
                Assert.Equal(1, rows["South"]);

                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("remove the charts of these directories") ? "Yes" : null);
                CatalogueUi.OnUi(program, () =>
                {
                    grid.ClearSelection();
                    // Selects only the North row so that Remove drops that folder and nothing
                    // else.
                    grid.Rows.Cast<DataGridViewRow>().First(r => ((string)r.Cells[0].Value).EndsWith("North")).Selected = true;
                    CatalogueUi.Field<Button>(editor, "buttonRemove").PerformClick();
                    // Save writes the master file that is read back below.
                    CatalogueUi.Field<Button>(editor, "buttonSave").PerformClick();
                });

                var saved = new ClassCatalogues(ChartType.IMG);
                Assert.True(saved.FileOpen(master));
                // Only the LAGOON record of South is left in the saved master.
                Assert.Equal(new[] { "LAGOON" }, saved.Items.Values.Select(c => c.ChartTitle).ToArray());
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Clears Modified after closing so the shared master is left unmodified for later
                // tests; the editor is hidden, not closed.
                CatalogueUi.OnUi(program, () => { catalogue.FileClose(); catalogue.Modified = false; editor?.Hide(); });
                File.Delete(master);
                Directory.Delete(north, true);
                Directory.Delete(south, true);
            }
        }

        [Fact]
        public void ChartRectanglesByScaleOutlineTheChartsOfTheCheckedScales()
        {
            Directory.CreateDirectory(Catalogues);
            string rnc = Path.Combine(Catalogues, "RNC.catalogues");
            // Both charts cover the whole plot window, wherever it is.
            CatalogueUi.WriteCatalogue(rnc, ChartType.RNC,
                CatalogueUi.Record(20000, 85, -179, -85, 179, "LARGE", "/charts/large.kap"),
                CatalogueUi.Record(80000, 84, -178, -84, 178, "SMALL", "/charts/small.kap"));
            ClassCatalogues master = program.Form.MasterRncChartCatalogue;
            // The form's private list of rectangles currently outlined on the chart; every read of
            // it below runs on the UI thread.
            var drawn = CatalogueUi.Field<List<ClassRectangleLatLon>>(program.Form, "ChartDisplayDataList");
            try
            {
                CatalogueUi.OnUi(program, () => master.FileOpen(rnc));
                CatalogueUi.Click(program, "menuRncDrawRectanglesByScale");
                Form scales = CatalogueUi.Field<Form>(program.Form, "formRncScales");
                DataGridView grid = CatalogueUi.Field<DataGridView>(scales, "dataGridView");
                Assert.True(CatalogueUi.OnUi(program, () => scales.Visible));
                // The scales form lists one row per distinct scale in the catalogue, here 20000
                // and 80000.
                Assert.Equal(new uint[] { 20000, 80000 }, CatalogueUi.OnUi(program, () => grid.Rows.Cast<DataGridViewRow>().Select(r => (uint)r.Cells["ColumnValue"].Value).ToArray()));
                // The outlines are drawn after the menu click returns, so the test polls until
                // both are in the list.
                RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => drawn.Count) == 2, 20);

                // Unticking the 80000 row removes the SMALL outline, and one outline remains.
                CatalogueUi.OnUi(program, () => grid.Rows.Cast<DataGridViewRow>().First(r => (uint)r.Cells["ColumnValue"].Value == 80000).Cells["ColumnX"].Value = false);

                RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => drawn.Count) == 1, 20);
                // The remaining outline's north of 85 identifies it as the LARGE chart.
                Assert.Equal(85, CatalogueUi.OnUi(program, () => drawn[0].North));

                // The catalogue's own outline of a chart of that scale in the middle of the view
                // runs along the chart's north edge.
                var middle = new ClassCatalogues(ChartType.RNC);
                Color edge = CatalogueUi.OnUi(program, () =>
                {
                    FormMarinePlotter f = program.Form;
                    int w = CatalogueUi.Field<int>(f, "W"), h = CatalogueUi.Field<int>(f, "H");
                    // The rectangle spans from a quarter to three quarters of the view's width and
                    // height, converted to latitude and longitude by the form's own mapping, so
                    // its north edge is on screen.
                    var R = new ClassRectangleLatLon(f.GetLatFromY(h / 4), f.GetLonFromX(w / 4.0), f.GetLatFromY(h * 3 / 4.0), f.GetLonFromX(w * 3 / 4.0));
                    middle.Add(new ClassCatalogueData(R, 20000, 0, "MIDDLE", "/charts/middle.kap", ""));
                    using var bitmap = new Bitmap(w, h);
                    using (Graphics g = Graphics.FromImage(bitmap)) middle.Draw(g, new RectangleF(0, 0, w, h), 20000);
                    // Samples the pixel at the middle of the bitmap's width on the row where the
                    // form maps the rectangle's north latitude.
                    return bitmap.GetPixel(w / 2, (int)Math.Round(f.GetYfromLat(R.North)));
                });
                Assert.Equal(Color.Red.ToArgb(), edge.ToArgb());
            }
            finally
            {
                // Leaves the by-scale view and ticks every scale row again, so the scales form
                // holds no unticked scale for later tests.
                CatalogueUi.Click(program, "menuRncDrawRectangles");
                CatalogueUi.OnUi(program, () =>
                {
                    CatalogueUi.Field<DataGridView>(CatalogueUi.Field<Form>(program.Form, "formRncScales"), "dataGridView").Rows.Cast<DataGridViewRow>().ToList().ForEach(r => r.Cells["ColumnX"].Value = true);
                    master.FileClose();
                });
                File.Delete(rnc);
            }
        }

        [Fact]
        public void TheImgCatalogueIsMadeFromTheHeadersOfItsFolderAndOpensTheSelectedChart()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "Catalogued");
            string cove = CatalogueUi.MakeImg(folder, "Cove", 48.5, -4.6, 48.3, -4.3, 25000);
            // Reef sits in a Sub folder below the root and loses its image at the next line.
            CatalogueUi.MakeImg(Path.Combine(folder, "Sub"), "Reef", 47.5, -3.6, 47.3, -3.3, 50000);
            File.Delete(Path.Combine(folder, "Sub", "Reef.png"));   // its header alone still makes a row
            string before = ClassRegistry.GetImgRootFolder();
            FormImgCatalogue form = ClassForms.formImgCatalogue;
            string catalogue = Path.Combine(folder, "IMG.catalogue");
            try
            {
                // Points the IMG root at this test's folder, so the catalogue is made from its
                // headers alone.
                CatalogueUi.SetRoot("IMG", folder);
                CatalogueUi.Click(program, "menuImgCatalogue");
                // Answers Yes when the form reports that the catalogue data has changed, which
                // lets the test read the saved file below.
                RunningProgram.Answer(f => f.Text == "The IMG catalogue data has changed" ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueCreate", form);

                var saved = new ClassCatalogues(ChartType.IMG);
                Assert.True(saved.FileOpen(catalogue));
                // Titles are sorted before comparing, so the order rows come back from the file
                // does not matter.
                Assert.Equal(new[] { "COVE", "REEF" }, saved.Items.Values.Select(c => c.ChartTitle).OrderBy(t => t).ToArray());

                DataGridView grid = CatalogueUi.Field<DataGridView>(form, "dataGridView");
                // The X column ticks the rows whose image file exists, as made and as read back from the saved catalogue.
                Func<bool[]> ticks = () => CatalogueUi.OnUi(program, () => grid.Rows.Cast<DataGridViewRow>().OrderBy(r => (string)r.Cells["ColumnTitle"].Value).Select(r => (bool)r.Cells["ColumnX"].Value).ToArray());
                // Ordered by title: COVE is ticked because Cove.png exists; REEF is not because
                // its image was deleted.
                Assert.Equal(new[] { true, false }, ticks());
                // Hiding and showing the form makes it read the rows again, and the ticks must
                // come out the same.
                CatalogueUi.OnUi(program, () => { form.Hide(); form.Show(); });
                Assert.Equal(new[] { true, false }, ticks());
                // A chart's description, asked for by the name in its row, is its title.
                Assert.Equal("COVE", CatalogueUi.OnUi(program, () => form.GetChartDescription((string)grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnTitle"].Value == "COVE").Cells["ColumnName"].Value)));
                CatalogueUi.OnUi(program, () =>
                {
                    grid.ClearSelection();
                    grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["ColumnTitle"].Value == "COVE").Selected = true;
                    CatalogueUi.Field<ToolStripButton>(form, "buttonOpen").PerformClick();
                });
                // Opening a chart completes after the click returns, so the test waits until
                // ClassIMG reports the header as loaded.
                RunningProgram.WaitUntil(() => CatalogueUi.OnUi(program, () => ClassIMG.IsLoaded(cove + ".hdr")), 30);

                RunningProgram.Answer(f => CatalogueUi.MessageText(f).Contains("really want to delete the catalogue") ? "Yes" : null);
                CatalogueUi.Click(program, "menuCatalogueDelete", form);
                Assert.False(File.Exists(catalogue));

                // REF lines as in the documented sample: decimal pixels and a trailing comma.
                string bay = Path.Combine(folder, "Bay.png.hdr");
                // A header with no image: RA gives a 40 by 30 image, and the two REF lines place
                // the top-left corner at 48.5, -4.6 and the bottom-right corner at 48.3, -4.3.
                File.WriteAllLines(bay, new[] { "BSB/NA=BAY,RA=40,30", "REF/1,0.50, 0.50, 48.500000, -4.600000,", "REF/2,39.50, 29.50, 48.300000, -4.300000," });
                ClassImgCatalogueData bayData = ClassIMG.GetCatalogueData(bay);
                Assert.Equal(48.5, bayData.latN, 6);
                // The parser must take the decimal pixel values and the trailing commas as
                // written: latN comes from REF/1 and lonE from REF/2.
                Assert.Equal(-4.3, bayData.lonE, 6);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                // Closes every open chart, including Cove, and the catalogue form before the
                // folder is deleted.
                CatalogueUi.OnUi(program, () => { program.Form.FileCloseAll(); form.Close(); });
                CatalogueUi.SetRoot("IMG", before);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void FolderRootStoresTheFolderChosenInTheBrowser()
        {
            string before = ClassRegistry.GetImgRootFolder();
            try
            {
                // An empty folder removes the IMG value from the registry, so the menu starts with
                // no root set.
                CatalogueUi.SetRoot("IMG", "");
                // With no IMG root yet, the browser opens on the charts folder; the user takes it.
                RunningProgram.Answer(f => !CatalogueUi.IsMessageBox(f) && CatalogueUi.HasButton(f, "OK") ? "OK" : null);

                CatalogueUi.Click(program, "menuImgFolderRoot");

                Assert.Equal(RunningProgram.ChartsFolder, ClassRegistry.GetImgRootFolder());
            }
            finally
            {
                CatalogueUi.SetRoot("IMG", before);
            }
        }
    }

    /// <summary>Drives the program's menus and answers its dialogs for the catalogue and raster tests.</summary>
    internal static class CatalogueUi
    {
        public static T Field<T>(object o, string name)
        {
            // Walks from the runtime type up through its base types, because GetField with
            // NonPublic does not return private fields declared on a base class.
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                // The cast throws InvalidCastException if the field holds some other type.
                if (f != null) return (T)f.GetValue(o);
            }
            // Reached only when no type in the chain declares the name.
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static object Call(object o, string method, params object[] args)
        {
            // Chooses the first method with that name and argument count; overloads with the same
            // count are not told apart by argument types.
            MethodInfo m = o.GetType().GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .First(x => x.Name == method && x.GetParameters().Length == args.Length);
            return m.Invoke(o, args);
        }

        public static T OnUi<T>(RunningProgram program, Func<T> f) => program.Ui(f);

        public static void OnUi(RunningProgram program, Action a) => program.Ui(a);

        /// <summary>
        /// Sets (or, with an empty folder, removes) a chart type's root folder in the registry, as
        /// the program's Folder root menus keep it; the program's own setter ignores an empty one.
        /// </summary>
        public static void SetRoot(string type, string folder)
        {
            // CreateSubKey opens the key, or creates it if it is missing, under the current user's
            // hive.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Harbourlight Labs\MarinePlotter"))
            {
                // Passing false makes DeleteValue do nothing when the value is already missing,
                // instead of throwing.
                if (string.IsNullOrWhiteSpace(folder)) key.DeleteValue(type, false);
                else key.SetValue(type, folder);
            }
        }

        /// <summary>
        /// Menu items are looked up as fields of the form, so the name is the field name, not the
        /// item's text.
        /// </summary>
        public static ToolStripMenuItem Menu(Form form, string name) => Field<ToolStripMenuItem>(form, name);

        /// <summary>
        /// Clicks a menu item of a form on the program's UI thread as the user does: its menus
        /// open first (their DropDownOpening handlers set what is enabled; Mono raises that event
        /// from OnDropDownShow), and it must be enabled.
        /// </summary>
        public static void Click(RunningProgram program, string name, Form form = null) => OnUi(program, () =>
        {
            ToolStripMenuItem item = Menu(form ?? program.Form, name);
            var menus = new List<ToolStripDropDownItem>();
            // Inserting each owner at index 0 lists the menus outermost first, so they open in the
            // order a user would open them.
            for (var p = item.OwnerItem as ToolStripDropDownItem; p != null; p = p.OwnerItem as ToolStripDropDownItem) menus.Insert(0, p);
            MethodInfo opening = typeof(ToolStripDropDownItem).GetMethod("OnDropDownShow", BindingFlags.Instance | BindingFlags.NonPublic);
            // OnDropDownShow is protected, so it is reached by reflection.
            foreach (var p in menus) opening.Invoke(p, new object[] { EventArgs.Empty });
            // Fails the test with the item's name when the opened menus leave it disabled, rather
            // than clicking an item a user could not reach.
            Assert.True(item.Enabled, name + " is disabled");
            item.PerformClick();
        });

        /// <summary>
        /// Message boxes are recognised by the name of their runtime form type.
        /// </summary>
        public static bool IsMessageBox(Form f) => f.GetType().Name == "MessageBoxForm";

        public static string MessageText(Form f)
        {
            if (!IsMessageBox(f)) return "";
            // Reads the box's private text field; any form that is not a message box, and a box
            // whose text is null, both give "".
            return (string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f) ?? "";
        }

        /// <summary>
        /// Removes &amp; mnemonic markers, so "&amp;OK" matches "OK".
        /// </summary>
        public static bool HasButton(Control c, string text) => Controls(c).OfType<Button>().Any(b => b.Text.Replace("&", "") == text);

        /// <summary>
        /// Yields every nested control depth-first, each parent before its children.
        /// </summary>
        public static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        /// <summary>Types a path into a file dialog's file-name box and returns its accept button's text.</summary>
        public static string PickFile(Form f, string path)
        {
            // The file-name box is taken to be a control whose type is exactly ComboBox, not a
            // subclass, in DropDown style; null means the form has no such box.
            ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.GetType().Name == "ComboBox" && c.DropDownStyle == ComboBoxStyle.DropDown);
            if (name == null) return null;
            name.Text = path;
            // First throws if the dialog has neither an Open nor a Save button.
            return Controls(f).OfType<Button>().Select(b => b.Text.Replace("&", "")).First(t => t == "Open" || t == "Save");
        }

        /// <summary>A process (other than this one) whose command line holds the text, or null.</summary>
        public static System.Diagnostics.Process ProcessWith(string text)
        {
            // Scans the numeric folders under /proc, one per process.
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                if (!int.TryParse(Path.GetFileName(dir), out int pid) || pid == System.Diagnostics.Process.GetCurrentProcess().Id) continue;
                try
                {
                    // Arguments in cmdline are separated by NUL characters, which are replaced
                    // with spaces so text spanning two arguments can match.
                    if (File.ReadAllText(Path.Combine(dir, "cmdline")).Replace('\0', ' ').Contains(text))
                        return System.Diagnostics.Process.GetProcessById(pid);
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        /// <summary>An IMG chart: a small image and its header geo-referenced by two corners.</summary>
        public static string MakeImg(string folder, string name, double n, double w, double s, double e, uint scale)
        {
            Directory.CreateDirectory(folder);
            string image = Path.Combine(folder, name + ".png");
            // A 40 by 30 image, filled with one colour, matching the RA=40,30 written in the
            // header.
            using (var bm = new Bitmap(40, 30))
            {
                using (Graphics g = Graphics.FromImage(bm)) g.Clear(Color.LightBlue);
                bm.Save(image, ImageFormat.Png);
            }
            // Invariant culture keeps a decimal point in the coordinates whatever the machine's
            // locale.
            var c = CultureInfo.InvariantCulture;
            // REF/1 ties pixel 0,0 to the north-west corner and REF/2 ties pixel 39,29 to the
            // south-east corner; the header path is the image path plus ".hdr".
            File.WriteAllLines(image + ".hdr", new[]
            {
                "!SRC=Test", "BSB/NA=" + name.ToUpper() + ",RA=40,30", "KNP/GD=WGS84,PR=MERCATOR,SK=0.000000,UN=meters,SC=" + scale,
                "DTM/0.0,0.0", "CPH=0", string.Format(c, "REF/1,0,0,{0:F6},{1:F6}", n, w), string.Format(c, "REF/2,39,29,{0:F6},{1:F6}", s, e), "!END"
            });
            return image;
        }

        public static Tuple<uint, uint, double[], string, string> Record(uint scale, double n, double w, double s, double e, string title, string path)
            => Tuple.Create(scale, 149029913u, new[] { n, w, s, e }, title, path);

        /// <summary>Writes a (master or folder) chart catalogue in the program's binary layout.</summary>
        public static void WriteCatalogue(string path, ChartType type, params Tuple<uint, uint, double[], string, string>[] records)
        {
            using (var w = new BinaryWriter(File.Create(path)))
            {
                // BinaryWriter writes a length-prefixed string, so for ENC the header reads "ENC
                // Chart Catalogue Version-1".
                w.Write(type + " Chart Catalogue Version-1");
                w.Write((int)type);
                foreach (var r in records)
                {
                    w.Write(r.Item1);
                    w.Write(r.Item2);
                    foreach (double d in r.Item3) w.Write(d);
                    w.Write(r.Item4);
                    w.Write(r.Item5);
                    // Every record ends with one extra, empty string after the title and path.
                    w.Write("");
                }
                // Closes the list with uint.MaxValue where the next record's scale would be.
                w.Write(uint.MaxValue);
            }
        }
    }
}

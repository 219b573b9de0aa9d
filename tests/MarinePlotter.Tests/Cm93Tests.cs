/*
 * End-to-end tests of the CM93-to-MCG converter on the running program. WriteCell builds an
 * encoded level-A cell and its dictionaries in a fresh cm93 folder. OpenAndScan opens the
 * converter and lists the cells, and Convert starts a conversion and waits for the converter to go
 * idle. The tests then check the coverage list, the grid, the plot's cell-picking menu, the
 * written .mcg and .log files and the error messages. The converter form, ClassCM93's static
 * coverage list and selectedCM93Cell are shared by every test, so Dispose returns them to their
 * idle state.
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
    /// Every test class in the "Program" collection shares one RunningProgram fixture, and xUnit
    /// runs them one at a time, so they never drive the program's forms together.
    /// </summary>
    [Collection("Program")]
    public class Cm93Tests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter form;
        /// <summary>
        /// The converter form belongs to the program and is shared, so each test opens it again and
        /// Dispose hides it.
        /// </summary>
        private readonly FormCM93toMCG converter;
        /// <summary>
        /// The cm93 folder is the source folder for the cells and dictionaries, and the mcg folder
        /// receives the converted output and the coverage file.
        /// </summary>
        private readonly string cm93;
        private readonly string mcg;

        // The cell's corners (lat -37 to -36.5, lon 174.5 to 175).
        private const double South = -37, North = -36.5, West = 174.5, East = 175;

        public Cm93Tests(RunningProgram program)
        {
            this.program = program;
            form = program.Form;
            converter = ClassForms.formCM93toMCG;
            // NewFolder is called for every test, so files written by one test never show up in
            // another test's scan.
            cm93 = PlotterReach.NewFolder("cm93");
            mcg = PlotterReach.NewFolder("mcg");
            PlotterReach.PlotImage(program);
        }

        public void Dispose()
        {
            // Answers still queued from a test that failed part-way are dropped first, so they
            // cannot answer a dialog raised by the clean-up.
            RunningProgram.ClearAnswers();
            // While the converter is busy the plot keeps its cell-select mode (CM93SelectCell).
            RunningProgram.WaitUntil(() => Ui(() => !converter.IsBusy()), 30);
            Ui(() =>
            {
                // Selection mode is switched off before the static cell state is cleared, so the
                // plot stops picking cells before selectedCM93Cell becomes null.
                converter.DisableSelectCell();
                converter.Hide();
                ClassForms.formCM93SelectGroup.Hide();
                ClassCM93.FileClose();
                ClassCM93.selectedCM93Cell = null;
            });
        }

        /// <summary>
        /// Every read or change of a form in these tests goes through Ui and the program fixture,
        /// not through a direct call.
        /// </summary>
        private T Ui<T>(Func<T> f) => PlotterReach.Ui(program, f);

        private void Ui(Action a) => PlotterReach.Ui(program, a);

        /// <summary>
        /// Part reads a converter field by its name, so a renamed control fails here at run time,
        /// not at build time.
        /// </summary>
        private T Part<T>(string name) => PlotterReach.Field<T>(converter, name);

        /// <summary>
        /// The object and attribute dictionaries (ACRONYM|code|...) and one cell of level A,
        /// written as the chart maker's files are: every byte through the program's own encode
        /// table (Table0 XOR 8, as ClassCM93.Initialize builds it). The cell holds a land area (one
        /// closed vector record), a sounding of 5.7 m and a chimney landmark named "Test rock" with
        /// orientation 90.
        /// </summary>
        private string WriteCell(string name, bool truncated = false, double south = South, double west = West)
        {
            // The cell always spans half a degree each way, so south 10 and west 0 give the cell
            // from 10 to 10.5 and 0 to 0.5.
            double north = south + 0.5, east = west + 0.5;
            // The object codes written here (71, 74, 129) are the same numbers the feature records
            // below use to name their objects.
            File.WriteAllLines(Path.Combine(cm93, "CM93OBJ.DIC"), new[] { "LNDARE|71|A||Land area|", "LNDMRK|74|P||Landmark|OBJNAM|", "SOUNDG|129|P||Sounding|" });
            // Attribute codes 116, 35 and 117 are the lead bytes of the landmark's attributes
            // written below.
            File.WriteAllLines(Path.Combine(cm93, "CM93ATTR.DIC"), new[] { "OBJNAM|116|aSTRING|", "CATLMK|35|aBYTE|1,20|", "ORIENT|117|aFLOAT|0,360|" });

            var body = new MemoryStream();
            var w = new BinaryWriter(body);
            // Easting grows in step with longitude, while northing uses the log-tan Mercator form
            // of latitude, so the cell's bounds are stored both in degrees and as projected
            // values.
            Func<double, double> easting = lon => lon * 111323.87156969607;
            Func<double, double> northing = lat => 6378388.0 * Math.Log(Math.Tan(Math.PI / 4 + lat * Math.PI / 360));
            // Eight doubles take 64 bytes: first the bounds in degrees (west, south, east, north),
            // then the same corners as easting and northing.
            foreach (double d in new[] { west, south, east, north, easting(west), northing(south), easting(east), northing(north) }) w.Write(d);
            w.Write((ushort)1); w.Write(5); w.Write(0); w.Write(0);     // vector records, their points, m_46, m_4a
            w.Write((ushort)1); w.Write(1); w.Write(0);                 // 3D point records, m_50, m_54
            w.Write((ushort)1); w.Write((ushort)0); w.Write((ushort)0); // 2D point records, m_5a, m_5c
            w.Write((ushort)3); w.Write(0); w.Write(0);                 // feature records, m_60, m_64
            w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0); // m_68, m_6a, m_6c
            w.Write(0); w.Write(0); w.Write((ushort)0); w.Write(0); w.Write(0); // related pointers, m_72, m_76, m_78, m_7c
            // The header fields add up to 64 + 14 + 10 + 6 + 10 + 6 + 18 = 128 bytes, and that
            // count is later written as the header length.
            int header = (int)body.Length;
            // The vector record: a closed ring in the cell's 0..65535 grid.
            w.Write((ushort)5);
            // The first and last points are the same, which closes the five-point ring into a
            // square from 10000 to 50000 on both axes.
            foreach (var p in new[] { (10000, 10000), (50000, 10000), (50000, 50000), (10000, 50000), (10000, 10000) })
            {
                w.Write((ushort)p.Item1); w.Write((ushort)p.Item2);
            }
            // The depth 57 is read as tenths of a metre, which is why the first test expects
            // m="5.7".
            w.Write((ushort)1); w.Write((ushort)30000); w.Write((ushort)30000); w.Write((ushort)57); // one 3D point, depth 5.7 m
            w.Write((ushort)40000); w.Write((ushort)20000);                                          // one 2D point
            // Each feature record starts with its object code from CM93OBJ.DIC (71 LNDARE, 129
            // SOUNDG, 74 LNDMRK), and the last ushort names the geometry record it uses.
            w.Write((byte)71); w.Write((byte)4); w.Write((ushort)4); w.Write((ushort)1); w.Write((ushort)0); // area on record 0
            w.Write((byte)129); w.Write((byte)8); w.Write((ushort)2); w.Write((ushort)0);                  // sounding on 3D point 0
            // The OBJNAM value is the attribute code 116, then the text, then a zero byte that
            // ends the string.
            byte[] objnam = { 116, (byte)'T', (byte)'e', (byte)'s', (byte)'t', (byte)' ', (byte)'r', (byte)'o', (byte)'c', (byte)'k', 0 };
            // CATLMK (35) is followed by one value byte, 3, and ORIENT (117) by the four bytes of
            // a float, so the attributes take 11 + 3 + 4 = 18 bytes.
            byte[] attributes = objnam.Concat(new byte[] { 35, 3, 117 }).Concat(BitConverter.GetBytes(90f)).ToArray(); // chimney, orientation 90
            // The record length is 7 + 18 = 25. That is these six bytes, the attribute-count byte
            // and the 18 attribute bytes, and it is exactly what the truncated cell drops.
            w.Write((byte)74); w.Write((byte)(1 | 128)); w.Write((ushort)(7 + attributes.Length)); w.Write((ushort)0); // point on 2D point 0
            w.Write((byte)3); w.Write(attributes);                                                             // three attributes
            w.Flush();

            // A truncated cell ends where the landmark's record begins.
            byte[] data = body.ToArray().Take((int)body.Length - (truncated ? 6 + attributes.Length + 1 : 0)).ToArray();
            // The cell file starts with a ushort 10, then the header length (128), then the body
            // length, then the header and body bytes.
            var cell = new MemoryStream();
            var c = new BinaryWriter(cell);
            c.Write((ushort)10);
            c.Write(header);
            c.Write(data.Length - header);
            c.Write(data);
            c.Flush();

            // The encode table is read from the program's own ClassCM93 field, so the test file
            // always matches the table the reader decodes with.
            byte[] table0 = PlotterReach.Field<byte[]>(typeof(ClassCM93), "Table0");
            // Every byte of the file, prefix included, is mapped through Table0 and then XORed
            // with 8.
            byte[] bytes = cell.ToArray().Select(b => (byte)(table0[b] ^ 8)).ToArray();
            // Scans only find cells under this folder layout, and the converted files are written
            // under the same 00300000\A path in the mcg folder.
            string folder = Path.Combine(cm93, "00300000", "A");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        /// <summary>Opens the converter on the test's folders and lists the cells by a scan.</summary>
        private void OpenAndScan(string question = "Yes", string button = "buttonRescan", string mcgFolder = null)
        {
            // The converter is opened from the main form's Tools menu, and its folder labels are
            // then set directly, without a folder dialog.
            Ui(() =>
            {
                PlotterReach.Field<ToolStripMenuItem>(form, "toolsCM93toMCG").PerformClick();
                Part<Label>("labelCM93Folder").Text = cm93;
                Part<Label>("labelMcgFolder").Text = mcgFolder ?? mcg;
                // Flat layers are turned off so the output goes to the nested 00300000\A folders
                // that most tests expect.
                Part<ToolStripMenuItem>("menuFlatLayers").Checked = false;
            });
            Assert.True(Ui(() => converter.Visible));
            // Conversion is limited to the viewed area unless the World is viewed.
            RunningProgram.Answer(f => f.Text == "Initializing the CM93 data processing boundary" ? question : null);
            Ui(() => Part<Button>(button).PerformClick());
            // Both the scan and the load run while the converter reports busy, so the test waits
            // up to 30 before it reads any results.
            RunningProgram.WaitUntil(() => Ui(() => !converter.IsBusy()), 30);
        }

        private void Convert()
        {
            Ui(() => Part<ToolStripMenuItem>("menuConvertStart").PerformClick());
            // Conversion gets a longer wait, 60, than a scan does.
            RunningProgram.WaitUntil(() => Ui(() => !converter.IsBusy()), 60);
        }

        [Fact]
        public void TheConverterListsTheCellsAndConvertsTheSelectedGroupToMcg()
        {
            string cell = WriteCell("03001234.A");

            OpenAndScan();

            // The scan fills the static CoverageList with one entry per cell file, and Single
            // fails if a cell was listed twice.
            ClassCM93Coverage coverage = Assert.Single(ClassCM93.CoverageList.Values);
            Assert.Equal(cell, coverage.pathname);
            // The bounds read back from the encoded header must match the corners written by
            // WriteCell to six decimals.
            Assert.Equal(North, coverage.coverage.North, 6);
            Assert.Equal(West, coverage.coverage.West, 6);
            DataGridView grid = Part<DataGridView>("dataGridView");
            Assert.Equal(new object[] { "03001234.A", "A" }, Ui(() => new[] { grid.Rows[0].Cells["ColumnCell"].Value, grid.Rows[0].Cells["ColumnLevel"].Value }));
            // The scan also writes a coverage file into the mcg folder that names each cell's
            // path, and buttonLoad reads this file later.
            Assert.Contains(cell, File.ReadAllText(Path.Combine(mcg, "CM93V2 coverage.xml")));

            Ui(() =>
            {
                ClassForms.formCM93SelectGroup.Show();
                // Ticking level A in the group form marks every level-A cell as selected, which is
                // what the next assert checks.
                ClassForms.formCM93SelectGroup.checkBoxA.Checked = true;
            });
            Assert.True(coverage.selected);

            Convert();

            // The output name swaps the cell name's dot for a hyphen and adds .mcg, so 03001234.A
            // becomes 03001234-A.mcg.
            string made = Path.Combine(mcg, "00300000", "A", "03001234-A.mcg");
            // If the file is missing, the status label text is given as the failure message.
            Assert.True(File.Exists(made), Ui(() => Part<Label>("labelStatus").Text));
            Assert.Equal("Converted 1 of 1 cells", Ui(() => Part<Label>("labelStatus").Text));
            Assert.True(File.Exists(Path.ChangeExtension(made, ".log")));
            Assert.True(coverage.converted);
            // A converted cell is unselected, so running the conversion again does not convert it
            // a second time.
            Assert.False(coverage.selected);
            string text = File.ReadAllText(made);
            Assert.Contains("<a1 nm=\"LNDARE\">", text);
            Assert.Contains("<av nm=\"OBJNAM\" v=\"Test rock\" />", text);
            Assert.Contains("<av nm=\"CATLMK\" v=\"3\" />", text);
            Assert.Contains("<av nm=\"ORIENT\" v=\"90\" />", text);
            Assert.Contains("m=\"5.7\"", text);
        }
        private ToolStripMenuItem PlotMenu(string name) => PlotterReach.Field<ToolStripMenuItem>(form, name);

        /// <summary>Turns on cell picking, points the mouse at the cell and opens the plot menu.</summary>
        private void PickCellAtCentre()
        {
            // Turning on cell picking swaps the plot's context menu for contextCM93, and the next
            // line checks the swap.
            Ui(() => Part<ToolStripMenuItem>("menuSelectCell").PerformClick());
            Assert.Same(PlotterReach.Field<ContextMenuStrip>(form, "contextCM93"), Ui(() => form.plot.ContextMenuStrip));
            // -36.75, 174.75 is the middle of the cell (-37 to -36.5 and 174.5 to 175), so the
            // centre pixel of the plot lies inside it.
            Ui(() => form.DisplayLocation(-36.75, 174.75, 9));
            Point c = Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));
            // The pointer is moved twice, ending on the centre pixel.
            foreach (int x in new[] { c.X - 1, c.X })
            {
                Ui(() => PlotterReach.Call(form, "Plot_MouseMove", form.plot, new MouseEventArgs(MouseButtons.None, 0, x, c.Y, 0)));
            }
            // The menu-opening handler is called directly, with no real right-click, and it is
            // what sets selectedCM93Cell from the pointer's place.
            Ui(() => PlotterReach.Call(form, "Menu_CM93MenuOpening", PlotterReach.Field<ContextMenuStrip>(form, "contextCM93"), new System.ComponentModel.CancelEventArgs()));
        }

        [Fact]
        public void CellsAreSelectedAndUnselectedFromThePlotMenu()
        {
            WriteCell("03001234.A");
            OpenAndScan();
            ClassCM93Coverage coverage = ClassCM93.CoverageList.Values.Single();
            DataGridView grid = Part<DataGridView>("dataGridView");

            PickCellAtCentre();
            Assert.Same(coverage, ClassCM93.selectedCM93Cell);
            Assert.True(Ui(() => PlotMenu("menuCM93Select").Enabled));

            Ui(() => PlotMenu("menuCM93Select").PerformClick());
            Assert.True(coverage.selected);
            // The grid's ColumnX tick follows the cell's selected flag both ways.
            Assert.Equal(true, Ui(() => grid.Rows[0].Cells["ColumnX"].Value));

            Ui(() => PlotMenu("menuCM93Unselect").PerformClick());
            Assert.False(coverage.selected);
            Assert.Equal(false, Ui(() => grid.Rows[0].Cells["ColumnX"].Value));

            Ui(() => PlotMenu("menuCM93Select").PerformClick());
            // Unselect all clears the selection that the line before made.
            Ui(() => PlotMenu("menuCM93UnselectAll").PerformClick());
            Assert.False(coverage.selected);

            Ui(() => PlotMenu("menuCM93DisableSelector").PerformClick());
            // Turning the selector off gives the plot back its normal context menu.
            Assert.Same(PlotterReach.Field<ContextMenuStrip>(form, "contextMenuStrip"), Ui(() => form.plot.ContextMenuStrip));
        }

        [Fact]
        public void ThePlotMenuConvertsTheCellThenOpensItsMcgAndLog()
        {
            WriteCell("03001234.A");
            OpenAndScan();
            string made = Path.Combine(mcg, "00300000", "A", "03001234-A.mcg");
            PickCellAtCentre();

            // The text of each message is the path it refers to, so the assert compares it with
            // the expected .mcg path.
            Func<string> notConverted = PlotterReach.AnswerMessage("The cell has not been converted");
            Ui(() => PlotMenu("menuCM93OpenMCG").PerformClick());
            Assert.Equal(made, notConverted());
            Func<string> noLog = PlotterReach.AnswerMessage("The cell has no conversion log");
            Ui(() => PlotMenu("viewLogToolStripMenuItem").PerformClick());
            Assert.Equal(Path.ChangeExtension(made, ".log"), noLog());

            // The cell is selected first, because the plot menu's Convert only converts selected
            // cells.
            Ui(() => PlotMenu("menuCM93Select").PerformClick());
            Ui(() => PlotMenu("menuCM93Convert").PerformClick());
            RunningProgram.WaitUntil(() => Ui(() => !converter.IsBusy()), 60);
            Assert.True(File.Exists(made));

            try
            {
                Ui(() => PlotMenu("menuCM93OpenMCG").PerformClick());
                // Opening the chart adds it to ClassMCG.McgList, and the chart read back holds
                // exactly one area, the LNDARE ring.
                ClassMcgData chart = Assert.Single(ClassMCG.McgList, m => m.pathname == made);
                Assert.Equal("LNDARE", chart.Areas.list.Single().acronym);
            }
            finally
            {
                // The chart is closed even when an assert fails, so it is not left open for later
                // tests.
                Ui(() => form.FileClose(made));
            }
        }

        [Fact]
        public void ViewTheLogOpensTheSelectedCellsLogInTheTextEditor()
        {
            WriteCell("03001234.A");
            // The MCG folder named as the program names its chart roots (<Charts>\MCG_ROOT).
            OpenAndScan(mcgFolder: Path.GetDirectoryName(mcg) + "\\" + Path.GetFileName(mcg));
            Ui(() => converter.ToggleCheckBoxes("All", true));
            Convert();
            string log = Path.Combine(mcg, "00300000", "A", "03001234-A.log");
            Assert.True(File.Exists(log));
            System.Diagnostics.Process editor = null;
            try
            {
                Ui(() =>
                {
                    Part<DataGridView>("dataGridView").Rows[0].Selected = true;
                    Part<ToolStripMenuItem>("menuViewLogs").PerformClick();
                });
                // The test passes once a process with the log open has started, within 20, and the
                // finally kills that editor.
                RunningProgram.WaitUntil(() => (editor = CatalogueUi.ProcessWith(log)) != null, 20);
            }
            finally
            {
                editor?.Kill();
            }
        }

        [Fact]
        public void TheListIsLoadedAgainFromItsCoverageFileAndFlatLayersMakeOneFolderPerLevel()
        {
            string cell = WriteCell("03001234.A");
            OpenAndScan();
            // Closing the converter and opening it again with buttonLoad rebuilds the list from
            // the coverage file the scan wrote, with no new scan.
            Ui(() => Part<Button>("buttonClose").PerformClick());

            OpenAndScan(button: "buttonLoad");
            Assert.Equal(cell, Assert.Single(ClassCM93.CoverageList.Values).pathname);
            DataGridView grid = Part<DataGridView>("dataGridView");
            Assert.Equal("03001234.A", Ui(() => grid.Rows[0].Cells["ColumnCell"].Value));

            Ui(() =>
            {
                Part<ToolStripMenuItem>("menuFlatLayers").Checked = true;
                converter.ToggleCheckBoxes("All", true);
            });
            try
            {
                // With flat layers on, each level gets one folder directly under the mcg folder,
                // so the output goes to mcg\A and not to mcg\00300000\A.
                Convert();
            }
            finally
            {
                // The menu's checked state stays on the shared form, so it is cleared even when
                // the conversion fails.
                Ui(() => Part<ToolStripMenuItem>("menuFlatLayers").Checked = false);
            }
            Assert.True(File.Exists(Path.Combine(mcg, "A", "03001234-A.mcg")));
        }

        [Fact]
        public void OutsideTheViewedAreaNothingIsListedUnlessTheWorldIsViewed()
        {
            WriteCell("03001234.A");
            // This second cell covers 10 to 10.5 and 0 to 0.5, far from the viewed area around
            // -36.75, 174.75.
            WriteCell("10000000.A", south: 10, west: 0);
            Ui(() => form.DisplayLocation(-36.75, 174.75, 8));

            // "No" keeps only cells that lie in the viewed area, so only the first cell is listed.
            OpenAndScan("No");
            Assert.Equal("03001234.A", Assert.Single(ClassCM93.CoverageList.Values).cellname);

            OpenAndScan("Yes");
            Assert.Equal(2, ClassCM93.CoverageList.Count);
            // Answering "Yes" also switches the plot to the World view, at scale 1.
            Assert.Equal(1, Ui(() => (int)form.MP.GetScale()));
        }

        [Fact]
        public void ConversionAsksForCellsAndDictionariesAndReportsATruncatedCell()
        {
            WriteCell("03001234.A", truncated: true);
            OpenAndScan();

            // With nothing selected, Convert only shows this message and writes no files.
            Func<string> none = PlotterReach.AnswerMessage("No CM93 cells are selected");
            Convert();
            Assert.Equal("Select the CM93 cells to convert first.", none());

            Ui(() => converter.ToggleCheckBoxes("All", true));
            Convert();
            // The truncated cell counts as failed, yet an .mcg file is still written for it.
            Assert.Equal("Converted 0 of 1 cells, 1 failed (see the logs)", Ui(() => Part<Label>("labelStatus").Text));
            // What was read before the end is still converted.
            string text = File.ReadAllText(Path.Combine(mcg, "00300000", "A", "03001234-A.mcg"));
            Assert.Contains("<a1 nm=\"LNDARE\">", text);
            // The landmark record was cut off, so its name never reaches the output.
            Assert.DoesNotContain("Test rock", text);
            Assert.Contains("unexpected end-of-file", File.ReadAllText(Path.Combine(mcg, "00300000", "A", "03001234-A.log")));

            // With a dictionary missing, the scan shows a message and lists no cells.
            File.Delete(Path.Combine(cm93, "CM93OBJ.DIC"));
            Func<string> noDictionary = PlotterReach.AnswerMessage("Could not start the CM93 conversion");
            OpenAndScan();
            Assert.Equal("The CM93 folder must hold the dictionaries CM93OBJ.DIC and CM93ATTR.DIC.", noDictionary());
            Assert.Empty(ClassCM93.CoverageList);
        }
    }
}

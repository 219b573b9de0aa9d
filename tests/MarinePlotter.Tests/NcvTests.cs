using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    [Collection("Program")]
    public class NcvTests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter form;
        private readonly FormNcvTileCache cache;
        private readonly string charts;
        private readonly string bins;
        private readonly string tiles;
        private readonly List<string> opened = new List<string>();

        public NcvTests(RunningProgram program)
        {
            this.program = program;
            form = program.Form;
            cache = ClassForms.formNcvTileCache;
            charts = PlotterReach.NewFolder("charts");
            bins = PlotterReach.NewFolder("ncvbin");
            tiles = PlotterReach.NewFolder("ncv");
            PlotterReach.PlotImage(program);
        }

        public void Dispose()
        {
            RunningProgram.ClearAnswers();
            Ui(() =>
            {
                foreach (string chart in opened) form.FileClose(chart);
                if (cache.Visible) cache.Close();
                if (Menu("menuTilesDisplayNCV").Checked) Menu("menuTilesDisplayNCV").PerformClick();
            });
        }

        private T Ui<T>(Func<T> f) => PlotterReach.Ui(program, f);

        private void Ui(Action a) => PlotterReach.Ui(program, a);

        private ToolStripMenuItem Menu(string name) => PlotterReach.Field<ToolStripMenuItem>(form, name);

        private T Part<T>(string name) => PlotterReach.Field<T>(cache, name);

        /// <summary>Answers the next message box whose title is title, and keeps its text.</summary>
        private static Func<string> AnswerMessage(string title, string button = "OK")
        {
            string text = null;
            RunningProgram.Answer(f =>
            {
                if (f.Text != title || PlotterReach.MessageText(f) == null) return null;
                text = PlotterReach.MessageText(f);
                return button;
            });
            return () => text;
        }

        /// <summary>The next folder browser is answered with OK on the folder it was given.</summary>
        private static void AnswerFolder()
        {
            RunningProgram.Answer(f => f.GetType().Name.Contains("FolderBrowser") || f.Text.Contains("Browse") ? "OK" : null);
        }

        /// <summary>
        /// Opens the test ENC cell and makes its ENC bin-files into the test's bin folder through
        /// the NCV tile cache window, as a user does (the folder browser shows that folder).
        /// </summary>
        private void MakeEncBinFiles()
        {
            string enc = TestCharts.WriteEnc(charts);
            Assert.True(Ui(() => form.FileOpenENC(enc, "")));
            opened.Add(enc);
            Ui(() => Menu("menuNcvTileCache").PerformClick());
            Ui(() => { if (!Part<ToolStripMenuItem>("menuSelectChartDataAsENC").Checked) Part<ToolStripMenuItem>("menuSelectChartDataAsENC").PerformClick(); });
            Ui(() => Part<FolderBrowserDialog>("encBinFileFolderBrowserDialog").SelectedPath = bins);
            AnswerFolder();
            AnswerMessage("Verify: Make ENC bin-files", "Yes");
            AnswerMessage("Completed making \"encBin\" files");
            Ui(() => Part<ToolStripMenuItem>("menuMakeBinFilesFromOpenFiles").PerformClick());
        }

        [Fact]
        public void BinFilesAreMadeFromTheOpenEncPerObjectClass()
        {
            MakeEncBinFiles();

            Assert.True(Ui(() => cache.Visible));
            Assert.Equal("Using ENC bin-files", Ui(() => Part<Label>("labelUsing").Text));
            string[] made = Directory.GetFiles(bins, "*.ncvBin", SearchOption.AllDirectories).Select(f => f.Substring(bins.Length + 1)).OrderBy(f => f).ToArray();
            // Depth areas go to one file per depth shade: 5 to 20 m is medium shallow.
            Assert.Contains(Path.Combine("Areas", "DEPARE_MS.ncvBin"), made);
            Assert.Contains(Path.Combine("Areas", "LNDARE.ncvBin"), made);
            Assert.Contains(Path.Combine("Lines", "DEPCNT.ncvBin"), made);
            Assert.Contains(Path.Combine("Points", "BOYLAT.ncvBin"), made);
            Assert.Contains(Path.Combine("Soundings", "SOUNDG.ncvBin"), made);
        }
    }
}

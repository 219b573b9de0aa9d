using System;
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
        private readonly RunningProgram program;

        public RasterToolTests(RunningProgram program)
        {
            this.program = program;
            RunningProgram.ClearAnswers();
            Dialogs.Started(program);
        }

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

        /// <summary>Fills the corner dialog (pixel and latitude/longitude) and returns its Okay.</summary>
        private static string Corner(Form f, int x, int y, string lat, string lon)
        {
            Dialogs.Field<NumericUpDown>(f, "pixelX").Value = x;
            Dialogs.Field<NumericUpDown>(f, "pixelY").Value = y;
            Dialogs.Field<TextBox>(f, "textBoxLatitude").Text = lat;
            Dialogs.Field<TextBox>(f, "textBoxLongitude").Text = lon;
            return "Okay";
        }

        [Fact]
        public void ANewHeaderForAnImageIsGeoReferencedByTwoCornersSavedAndViewed()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "NewHeader");
            string image = NewImage(folder, "Bay");
            FormImgHeaderEditor editor = ClassForms.formImgHeaderEditor;
            FormImgCoordinates coordinates = ClassForms.formImgCoordinates;
            Process notepad = null;
            try
            {
                Dialogs.Click(program, "menuImgEdit");
                RunningProgram.Answer(f => f.Text == "Select the image file" ? Dialogs.PickFile(f, image) : null);
                Dialogs.Click(program, "fileNewCmd", editor);
                Assert.Equal("BAY", Dialogs.OnUi(program, () => Dialogs.Field<TextBox>(editor, "textBoxTitle").Text));

                Dialogs.OnUi(program, () =>
                {
                    Dialogs.Field<ComboBox>(editor, "comboBoxAttributions").Text = "Harbour survey";
                    Dialogs.Field<Button>(editor, "buttonAddAttribution").PerformClick();
                    Dialogs.Field<ComboBox>(editor, "comboBoxProjections").SelectedItem = "mercator";
                    Dialogs.Field<ComboBox>(editor, "comboBoxDepthUnits").SelectedItem = "meters";
                    Dialogs.Field<ComboBox>(editor, "comboBoxGeodeticDatum").SelectedItem = "WGS84";
                    Dialogs.Field<TextBox>(editor, "textBoxChartScale").Text = "25000";
                    Dialogs.Field<Button>(editor, "buttonEditImage").PerformClick();
                });
                Assert.True(Dialogs.OnUi(program, () => coordinates.Visible));
                RunningProgram.Answer(f => f.Text == " Enter the C1 coordinate:" ? Corner(f, 0, 0, "12.5", "-61.25") : null);
                Dialogs.Click(program, "menuC1Add", coordinates);
                RunningProgram.Answer(f => f.Text == " Enter the C2 coordinate:" ? Corner(f, 39, 29, "12.25", "-61") : null);
                Dialogs.Click(program, "menuC2Add", coordinates);

                RunningProgram.Answer(f => f.Text == "The image header file has changed" ? "Yes" : null);
                Dialogs.OnUi(program, () => Dialogs.Field<Button>(editor, "buttonOkay").PerformClick());

                string[] header = File.ReadAllLines(image + ".hdr");
                Assert.Contains("!SRC=Harbour survey", header);
                Assert.Contains("BSB/NA=BAY,RA=40,30", header);
                Assert.Contains("KNP/GD=WGS84,PR=MERCATOR,SK=0.000000,UN=meters,SC=25000", header);
                Assert.Contains("REF/1,0,0,12.500000,-61.250000", header);
                Assert.Contains("REF/2,39,29,12.250000,-61.000000", header);

                // File > View shows the header in Notepad (its stand-in opens a text editor).
                Dialogs.Click(program, "menuImgEdit");
                RunningProgram.Answer(f => f.Text == "Select the header file" ? Dialogs.PickFile(f, image + ".hdr") : null);
                Dialogs.Click(program, "fileOpenCmd", editor);
                Assert.Equal("Harbour survey", Dialogs.OnUi(program, () => Dialogs.Field<ComboBox>(editor, "comboBoxAttributions").SelectedItem));
                Dialogs.Click(program, "fileViewCmd", editor);
                RunningProgram.WaitUntil(() => (notepad = Dialogs.ProcessWith(image + ".hdr")) != null, 20);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                notepad?.Kill();
                Dialogs.OnUi(program, () => { Dialogs.Call(editor, "FileClose"); coordinates.Hide(); editor.Hide(); program.Form.FileCloseAll(); });
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ConvertToKapHandsTheImageAndAHeaderCopyToImgkapAndCountsTheKap()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "ToKap");
            string image = Dialogs.MakeImg(folder, "Lagoon", 5.5, 70.0, 5.25, 70.25, 40000);
            string rnc = Path.Combine(RunningProgram.ChartsFolder, "RNC_ROOT", "FromImg");
            Directory.CreateDirectory(rnc);
            // imgkap, which imgkap.exe's stand-in hands on to, is not in Debian: this one records
            // its arguments and writes the kap from the header copy it is given.
            string bin = Path.Combine(RunningProgram.Scratch, "imgkap-bin");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "imgkap"), "#!/bin/sh\necho \"$@\" > \"$3.args\"\ncp \"$2\" \"$3\"\n");
            Process.Start("chmod", "+x " + Path.Combine(bin, "imgkap")).WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            string before = ClassRegistry.GetRncRootFolder();
            string imgRoot = ClassRegistry.GetImgRootFolder();
            string shown = null;
            try
            {
                Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
                ClassRegistry.SetRncRootFolder(rnc);
                ClassRegistry.SetImgRootFolder(folder);
                Dialogs.OnUi(program, () => Dialogs.Field<OpenFileDialog>(program.Form, "openImgFileDialog").InitialDirectory = "");
                RunningProgram.Answer(f => f.Text == "Open IMG charts . . ." ? Dialogs.PickFile(f, image + ".hdr") : null);
                RunningProgram.Answer(f => !Dialogs.IsMessageBox(f) && Dialogs.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Verify the IMG to KAP file conversion" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "IMG to KAP conversion process finished" ? (shown = Dialogs.MessageText(f)) != null ? "OK" : null : null);

                Dialogs.Click(program, "menuImgToKap");
    
                string kap = Path.Combine(rnc, "Lagoon.kap");
                Assert.Contains("Converted 1", shown);
                Assert.Equal(File.ReadAllText(image + ".hdr"), File.ReadAllText(kap));
                string[] args = File.ReadAllText(kap + ".args").Trim().Split(' ');
                Assert.Equal(new[] { image, Path.Combine(folder, "Lagoon.txt"), rnc + "/Lagoon.kap", "-n" }, args);
                Assert.False(File.Exists(Path.Combine(folder, "Lagoon.txt")));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                Environment.SetEnvironmentVariable("PATH", path);
                ClassRegistry.SetRncRootFolder(before);
                ClassRegistry.SetImgRootFolder(imgRoot);
                Directory.Delete(folder, true);
                Directory.Delete(rnc, true);
            }
        }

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
                ClassRegistry.SetImgRootFolder(folder);
                Dialogs.Click(program, "menuImgEdit");
                Dialogs.OnUi(program, () => Dialogs.Field<FolderBrowserDialog>(editor, "folderBrowserDialog").SelectedPath = "");
                RunningProgram.Answer(f => !Dialogs.IsMessageBox(f) && Dialogs.HasButton(f, "OK") ? "OK" : null);
                RunningProgram.Answer(f => f.Text == "Ready to create the IMG hdr-files" ? "Yes" : null);
                RunningProgram.Answer(f => f.Text == "The hdr-file creation is finished." ? (finished = Dialogs.MessageText(f)) != null ? "OK" : null : null);
                // The batch waits for [Next] on each image, so the menu click is not waited for.
                program.Form.MainMenuStrip.BeginInvoke((Action)(() => Dialogs.Menu(editor, "createAllFilesToolStripMenuItem").PerformClick()));

                foreach (string title in new[] { "ANCHORAGE", "BREAKWATER" })
                {
                    RunningProgram.WaitUntil(() => Dialogs.OnUi(program, () => Dialogs.Field<TextBox>(editor, "textBoxTitle").Text) == title && Dialogs.OnUi(program, () => Dialogs.Field<Button>(editor, "buttonNext").Enabled), 30);
                    Dialogs.OnUi(program, () =>
                    {
                        Dialogs.Field<ComboBox>(editor, "comboBoxAttributions").SelectedItem = "NOAA";
                        Dialogs.Field<ComboBox>(editor, "comboBoxProjections").SelectedItem = "mercator";
                        Dialogs.Field<ComboBox>(editor, "comboBoxDepthUnits").SelectedItem = "meters";
                        Dialogs.Field<ComboBox>(editor, "comboBoxGeodeticDatum").SelectedItem = "WGS84";
                    });
                    RunningProgram.Answer(f => f.Text == " Enter the C1 coordinate:" ? Corner(f, 0, 0, "41", "9") : null);
                    Dialogs.Click(program, "menuC1Add", coordinates);
                    RunningProgram.Answer(f => f.Text == " Enter the C2 coordinate:" ? Corner(f, 39, 29, "40.5", "9.5") : null);
                    Dialogs.Click(program, "menuC2Add", coordinates);
                    RunningProgram.Answer(f => f.Text == "The image header file has changed" ? "Yes" : null);
                    Dialogs.OnUi(program, () => Dialogs.Field<Button>(editor, "buttonNext").PerformClick());
                }
                RunningProgram.WaitUntil(() => finished != null, 30);

                Assert.Contains("Created 2", finished);
                Assert.Contains("BSB/NA=ANCHORAGE,RA=40,30", File.ReadAllLines(first + ".hdr"));
                Assert.Contains("BSB/NA=BREAKWATER,RA=40,30", File.ReadAllLines(second + ".hdr"));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                ClassRegistry.SetImgRootFolder(before);
                Dialogs.OnUi(program, () => { typeof(FormImgHeaderEditor).GetField("bCreate", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(editor, false); coordinates.Hide(); editor.Hide(); program.Form.FileCloseAll(); });
                Directory.Delete(folder, true);
            }
        }

        /// <summary>Opens an IMG chart through IMG > Open... and waits for it to load.</summary>
        private void OpenImg(string image)
        {
            ClassRegistry.SetImgRootFolder(Path.GetDirectoryName(image));
            RunningProgram.Answer(f => f.Text == "Open IMG charts . . ." ? Dialogs.PickFile(f, image + ".hdr") : null);
            Dialogs.Click(program, "menuImgFileOpen");
            RunningProgram.WaitUntil(() => Dialogs.OnUi(program, () => ClassIMG.IsLoaded(image + ".hdr")), 30);
        }

        [Fact]
        public void TheClippingRegionFromTheReferencesIsSavedInTheHeaderAndCleared()
        {
            string folder = Path.Combine(RunningProgram.ChartsFolder, "IMG_ROOT", "Clip");
            string image = Dialogs.MakeImg(folder, "Shoal", 30.5, -80.5, 30.25, -80.25, 20000);
            string before = ClassRegistry.GetImgRootFolder();
            try
            {
                OpenImg(image);
                RunningProgram.Answer(f => f.Text == "Varify the new clipping region" ? "Yes" : null);
                Dialogs.Click(program, "menuImgUseReferences");
                Assert.Equal(4, Dialogs.OnUi(program, () => ClassIMG.ImgList[0].polyList.Count));

                // The header editor holds the open chart: its File > Save writes the region.
                Dialogs.Click(program, "fileSaveCmd", ClassForms.formImgHeaderEditor);
                string[] header = File.ReadAllLines(image + ".hdr");
                Assert.Equal(new[] { "PLY/1,30.500000,-80.500000", "PLY/2,30.500000,-80.250000", "PLY/3,30.250000,-80.250000", "PLY/4,30.250000,-80.500000" },
                    header.Where(l => l.StartsWith("PLY/")).ToArray());

                Dialogs.Click(program, "menuImgClippingRegionClear");
                RunningProgram.Answer(f => f.Text == "The image header file data has changed" ? "Yes" : null);
                Dialogs.OnUi(program, () => program.Form.FileCloseAll());
                Assert.DoesNotContain(File.ReadAllLines(image + ".hdr"), l => l.StartsWith("PLY/"));
            }
            finally
            {
                RunningProgram.ClearAnswers();
                Dialogs.OnUi(program, () => program.Form.FileCloseAll());
                ClassRegistry.SetImgRootFolder(before);
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void CopyCoordinatePutsTheCursorPositionOnTheClipboardAsTheImgReference()
        {
            Dialogs.OnUi(program, () => typeof(ClassCoordinateDisplay).GetField("lat", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, 12.3456789));
            Dialogs.OnUi(program, () => typeof(ClassCoordinateDisplay).GetField("lon", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, -4.5));

            Dialogs.Click(program, "imgCoordinate");

            Assert.Equal("12.345679,-4.500000", Dialogs.OnUi(program, () => Clipboard.GetText()));
            Assert.Equal(-4.5, ClassIMG.pReference.lon);
        }

        [Fact]
        public void TheWarningOptionsSetWhichChartFilesAreWarnedAbout()
        {
            FormRncWarningOptions form = ClassForms.formRncWarningOptions;
            bool offset = Dialogs.OnUi(program, () => form.checkBoxOffset.Checked);
            try
            {
                Dialogs.Click(program, "menuRncWarnings");
                Assert.True(Dialogs.OnUi(program, () => form.Visible));

                Dialogs.OnUi(program, () => form.checkBoxOffset.Checked = !offset);
                Assert.Equal(!offset, ClassRNC.bWarnOffset);
                Dialogs.OnUi(program, () => form.checkBoxOffset.Checked = offset);
                Assert.Equal(offset, ClassRNC.bWarnOffset);
            }
            finally
            {
                Dialogs.OnUi(program, () => form.Close());
            }
        }
    }
}

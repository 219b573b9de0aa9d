/*
 * Holds PlotterReach, the reflection and threading helpers that the plotter tests share, and
 * NcoTests, which exercises NCO data (soundings, lines, areas and place coverages) through the
 * main form's menus and the NCO editor. PlotterReach finds private fields and methods by name,
 * runs code on the form's UI thread, plays mouse and key events on the plot by calling the form's
 * own handlers, answers message boxes and file dialogs, and waits for the plot image. Each
 * NcoTests test starts at a fixed place and level with the earlier NCO folder remembered. Dispose
 * empties the NCO state and puts that folder back, or removes it from the registry when there was
 * none.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Reaches the main form's private handlers and controls, and plays the user's mouse and keys
    /// on the plot, as the program's own events would.
    /// </summary>
    internal static class PlotterReach
    {
        /// <summary>
        /// Finds members of any access, instance or static.
        /// </summary>
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Runs f on the program's UI thread. Under Mono the main form's own InvokeRequired is
        /// false on every thread (its creator thread is not recorded), so RunningProgram.Ui runs
        /// the code on the calling thread; BeginInvoke always posts to the form's UI thread.
        /// </summary>
        public static T Ui<T>(RunningProgram program, Func<T> f)
        {
            // An exception is caught inside the posted delegate and rethrown on the calling
            // thread, wrapped with the same message and kept as the inner exception.
            Exception failure = null;
            T result = default(T);
            // EndInvoke blocks until the posted delegate has run on the UI thread, so the result
            // is set before it is read.
            program.Form.EndInvoke(program.Form.BeginInvoke((Action)(() =>
            {
                try { result = f(); }
                catch (Exception e) { failure = e; }
            })));
            if (failure != null) throw new Exception(failure.Message, failure);
            return result;
        }

        public static void Ui(RunningProgram program, Action a)
        {
            // The Action is wrapped as a Func so both overloads share one path.
            Ui(program, () => { a(); return true; });
        }

        public static T Field<T>(object o, string name)
        {
            // A Type passed as o means a static field, read with a null instance.
            Type t = o as Type ?? o.GetType();
            // Walks up the base types, because GetField on a type does not return private fields
            // declared in its base classes.
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Any);
                if (f != null) return (T)f.GetValue(o is Type ? null : o);
            }
            throw new MissingFieldException(o.GetType().Name, name);
        }

        public static object Call(object o, string name, params object[] args)
        {
            Type t = o as Type ?? o.GetType();
            // Takes the first method with that name whose parameter count matches and whose
            // parameters each accept their argument or get null; First throws when nothing
            // matches.
            MethodInfo m = t.GetMethods(Any).First(x => x.Name == name && x.GetParameters().Length == args.Length
                && x.GetParameters().Select(p => p.ParameterType).Zip(args, (p, a) => a == null || p.IsInstanceOfType(a)).All(ok => ok));
            try
            {
                return m.Invoke(o is Type ? null : o, args);
            }
            catch (TargetInvocationException e)
            {
                // Unwraps the reflection wrapper so the caller sees the handler's own exception.
                throw e.InnerException;
            }
        }

        public static void Click(FormMarinePlotter f, int x, int y, MouseButtons button = MouseButtons.Left)
        {
            // One event args object serves for both down and up, so the click lands at one point.
            MouseEventArgs e = new MouseEventArgs(button, 1, x, y, 0);
            Call(f, "Plot_MouseDown", f.plot, e);
            Call(f, "Plot_MouseUp", f.plot, e);
        }

        public static void Drag(FormMarinePlotter f, Point from, Point to)
        {
            Call(f, "Plot_MouseDown", f.plot, new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            // The move has a click count of 0, as a drag between the press and the release.
            Call(f, "Plot_MouseMove", f.plot, new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            Call(f, "Plot_MouseUp", f.plot, new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        public static void Key(FormMarinePlotter f, Keys key)
        {
            // Calls the form's key handler directly, as a key press on the form would.
            Call(f, "Form_KeyDown", f, new KeyEventArgs(key));
        }

        /// <summary>The text of a MessageBox (Mono's message box form keeps it in a field).</summary>
        public static string MessageText(Form box)
        {
            // Null for any other form, which lets AnswerMessage pass over it.
            return box.GetType().Name == "MessageBoxForm" ? Field<string>(box, "msgbox_text") : null;
        }

        /// <summary>Answers the next message box whose title is title, and keeps its text.</summary>
        public static Func<string> AnswerMessage(string title, string button = "OK")
        {
            // The text is kept by the closure; the returned function gives null until the box has
            // been answered.
            string text = null;
            RunningProgram.Answer(f =>
            {
                // Forms with another title, or that are not message boxes, are left for other
                // answers.
                if (f.Text != title || MessageText(f) == null) return null;
                text = MessageText(f);
                return button;
            });
            return () => text;
        }

        /// <summary>Answers the next open/save file dialog with a full path.</summary>
        public static void AnswerFile(string path)
        {
            RunningProgram.Answer(f =>
            {
                // The file name box is found by its name, or as a drop-down combo box placed
                // directly on the dialog.
                ComboBox name = Controls(f).OfType<ComboBox>().FirstOrDefault(c => c.Name == "fileNameComboBox" || c.Parent == f && c.DropDownStyle == ComboBoxStyle.DropDown);
                // Message boxes are left alone even when they hold a matching combo box.
                if (name == null || f.GetType().Name == "MessageBoxForm") return null;
                name.Text = path;
                // The & of the mnemonic is removed before matching Save or Open; First throws when
                // neither button is there.
                return Controls(f).OfType<Button>().Select(b => b.Text.Replace("&", "")).First(t => t == "Save" || t == "Open");
            });
        }

        public static IEnumerable<Control> Controls(Control c)
        {
            foreach (Control child in c.Controls)
            {
                // Depth first: each child comes before its own descendants.
                yield return child;
                foreach (Control inner in Controls(child)) yield return inner;
            }
        }

        /// <summary>Counts the pixels that differ between two images of the same size in a box.</summary>
        public static int Differences(Bitmap a, Bitmap b, Rectangle box)
        {
            int n = 0;
            // The box is clipped to a's size, so a box starting at x = -5 starts at 0; b must be
            // at least as large as a.
            for (int x = Math.Max(0, box.Left); x < Math.Min(a.Width, box.Right); x++)
                for (int y = Math.Max(0, box.Top); y < Math.Min(a.Height, box.Bottom); y++)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }

        /// <summary>
        /// The plot image once the program has drawn it (and, with ready, once it shows what
        /// ready looks for); Update lets a queued paint run at once.
        /// </summary>
        public static Bitmap PlotImage(RunningProgram program, Func<Bitmap, bool> ready = null)
        {
            Bitmap image = null;
            RunningProgram.WaitUntil(() => Ui(program, () =>
            {
                // Update lets a queued paint run before the image is read.
                program.Form.plot.Update();
                // Copies the image, so later drawing does not change the bitmap the caller gets.
                image = program.Form.plot.Image == null ? null : new Bitmap(program.Form.plot.Image);
                return image != null && (ready == null || ready(image));
            }), 30);
            return image;
        }

        public static string NewFolder(string name)
        {
            // Six hex characters from a new GUID keep folder names apart between tests.
            string folder = Path.Combine(RunningProgram.Scratch, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 6));
            Directory.CreateDirectory(folder);
            return folder;
        }
    }

    [Collection("Program")]
    public class NcoTests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly FormMarinePlotter form;
        /// <summary>
        /// The form's private NCO object, which every test in this class uses.
        /// </summary>
        private readonly ClassNCO nco;
        /// <summary>
        /// The NCO folder before the test, which Dispose restores.
        /// </summary>
        private readonly string savedFolder;

        public NcoTests(RunningProgram program)
        {
            this.program = program;
            form = program.Form;
            nco = PlotterReach.Field<ClassNCO>(form, "NCO");
            savedFolder = Ui(() => form.NcoFolder);
            // The scale list is filled by the first drawing; a scale set before it is lost.
            PlotterReach.PlotImage(program);
            // A fixed place and level, so plot points map to the same coordinates in each test.
            Ui(() => form.DisplayLocation(-36.84, 174.77, 14));
        }

        public void Dispose()
        {
            RunningProgram.ClearAnswers();
            Ui(() =>
            {
                // UncheckAll(true) is called only while the editor is visible.
                if (ClassForms.formNcoEditor.Visible) ClassForms.formNcoEditor.UncheckAll(true);
                ClassForms.formNcoEditor.Hide();
                Menu("tilesNcoDraw").Checked = false;
                // Opening a fresh empty folder drops the objects the test loaded or added.
                nco.Open(PlotterReach.NewFolder("nco-empty"));
                // Also drops any line or area still being drawn.
                nco.LineCoordinatesClear();
                nco.AreaCoordinatesClear();
            });
            // A null or empty saved folder is removed from the registry instead of being set.
            if (string.IsNullOrEmpty(savedFolder)) ClearNcoFolder();
            else Ui(() => form.NcoFolder = savedFolder);
        }

        /// <summary>The program never sets an empty NCO folder; a first run has none.</summary>
        private static void ClearNcoFolder()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Harbourlight Labs\MarinePlotter"))
            {
                // With false, no exception is thrown when the value is missing.
                key.DeleteValue("NcoFolder", false);
            }
        }

        private T Ui<T>(Func<T> f) => PlotterReach.Ui(program, f);

        private void Ui(Action a) => PlotterReach.Ui(program, a);

        private ToolStripMenuItem Menu(string name) => PlotterReach.Field<ToolStripMenuItem>(form, name);

        private Point Centre => Ui(() => new Point(form.plot.Width / 2, form.plot.Height / 2));

        /// <summary>Writes NCO.soundings as the program saves it: folder, count, then min, max, lat, lon, depth.</summary>
        private static void WriteSoundings(string folder, string owner, params (double lat, double lon, float depth)[] soundings)
        {
            using (BinaryWriter b = new BinaryWriter(File.Open(Path.Combine(folder, "NCO.soundings"), FileMode.Create)))
            {
                // The owning folder comes first; opening refuses the file when it names another
                // folder, as a later test checks.
                b.Write(owner);
                b.Write(soundings.Length);
                foreach (var s in soundings)
                {
                    // Minimum and maximum levels 0 and 21 as shorts, then latitude and longitude
                    // narrowed to float and the depth: 16 bytes for each sounding.
                    b.Write((short)0);
                    b.Write((short)21);
                    b.Write((float)s.lat);
                    b.Write((float)s.lon);
                    b.Write(s.depth);
                }
            }
        }

        [Fact]
        public void DrawReadsTheNcoFolderAndDrawsItsSoundings()
        {
            string folder = PlotterReach.NewFolder("nco");
            Point c = Centre;
            // The coordinates under the plot centre, so the sounding is drawn there.
            double lat = Ui(() => form.GetLatFromY(c.Y));
            double lon = Ui(() => form.GetLonFromX(c.X));
            // The owner is the folder itself, so opening accepts the file.
            WriteSoundings(folder, folder, (lat, lon, 12.5f));
            Ui(() =>
            {
                form.NcoFolder = folder;
                // Unticked first, so the click below ticks Draw and loads the folder.
                Menu("tilesNcoDraw").Checked = false;
                Menu("tilesNcoDrawSoundings").Checked = true;
            });
            // The image before drawing, to compare with later.
            Bitmap before = PlotterReach.PlotImage(program);

            Ui(() => Menu("tilesNcoDraw").PerformClick());

            Assert.True(Ui(() => Menu("tilesNcoDraw").Checked));
            ClassNcoSounding sounding = Assert.Single(nco.SoundingList);
            Assert.Equal(12.5f, sounding.depth);
            // Loading the file does not mark the data modified.
            Assert.False(nco.Modified);
            // Waits until more than 10 pixels in the 40 x 40 box around the centre differ from the
            // earlier image.
            PlotterReach.PlotImage(program, after => PlotterReach.Differences(before, after, new Rectangle(c.X - 20, c.Y - 20, 40, 40)) > 10);

            ToolStripComboBox transparency = PlotterReach.Field<ToolStripComboBox>(form, "menuNcoTransparency");
            int index = Ui(() => transparency.SelectedIndex);
            // The sixth transparency entry gives 0.5, and the old index is put back afterwards.
            Ui(() => transparency.SelectedIndex = 5);
            Assert.Equal(0.5f, ClassDisplay.ncoTransparency);
            Ui(() => transparency.SelectedIndex = index);
        }

        private void Mode(NCOMODE mode)
        {
            // Clicks the editor's menu item for the mode, taken from its private modeItems
            // dictionary.
            Ui(() => PlotterReach.Field<Dictionary<NCOMODE, ToolStripMenuItem>>(ClassForms.formNcoEditor, "modeItems")[mode].PerformClick());
        }

        private static void AnswerObject(string title, string button = "OK")
        {
            // Answers only the object form with this title.
            RunningProgram.Answer(f => f is FormNcoObjects && f.Text == title ? button : null);
        }

        [Fact]
        public void EditorAddsASoundingALineAndAnAreaFromPlotClicks()
        {
            Ui(() => Menu("tilesNcoEdit").PerformClick());
            Assert.True(Ui(() => ClassForms.formNcoEditor.Visible));
            Point c = Centre;

            Mode(NCOMODE.AddSounding);
            Assert.Equal(NCOMODE.AddSounding, nco.NcoMode);
            // Set before the click, since the click opens the object form.
            AnswerObject("Add an NCO sounding");
            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            ClassNcoSounding sounding = Assert.Single(nco.SoundingList);
            // The sounding lies under the clicked point, to six decimal places.
            Assert.Equal(Ui(() => form.GetLatFromY(c.Y)), sounding.lat, 6);
            Assert.Equal(Ui(() => form.GetLonFromX(c.X)), sounding.lon, 6);

            Mode(NCOMODE.AddLine);
            // Three clicks make a line that rises 40 pixels above the centre at its middle vertex.
            foreach (Point p in new[] { new Point(c.X - 60, c.Y), new Point(c.X, c.Y - 40), new Point(c.X + 60, c.Y) })
            {
                Ui(() => PlotterReach.Click(form, p.X, p.Y));
            }
            AnswerObject("Add an NCO line");
            // Escape ends the line and opens the object form, which is answered by the line's
            // answer.
            Ui(() => PlotterReach.Key(form, Keys.Escape));
            ClassNcoLine line = Assert.Single(nco.LineList);
            Assert.Equal(3, line.Coordinates.Count);
            // The coordinates of the line being drawn are cleared once it is added.
            Assert.Empty(nco.GetLineCoordinates());

            // A split at the middle vertex leaves two lines that both hold it.
            Mode(NCOMODE.EditLineSplit);
            // The click falls on the middle vertex of the line.
            Ui(() => PlotterReach.Click(form, c.X, c.Y - 40));
            Assert.Equal(new[] { 2, 2 }, nco.LineList.Select(l => l.Coordinates.Count));
            // The second line starts at the vertex where the first was split.
            Assert.Equal(line.Coordinates[1].lat, nco.LineList[1].Coordinates[0].lat);

            Mode(NCOMODE.AddArea);
            // Four clicks at the corners of a 100 x 40 pixel box below the centre.
            foreach (Point p in new[] { new Point(c.X - 50, c.Y + 50), new Point(c.X - 50, c.Y + 90), new Point(c.X + 50, c.Y + 90), new Point(c.X + 50, c.Y + 50) })
            {
                Ui(() => PlotterReach.Click(form, p.X, p.Y));
            }
            AnswerObject("Add an NCO area");
            Ui(() => PlotterReach.Key(form, Keys.Escape));
            ClassNcoArea area = Assert.Single(nco.AreaList);
            Assert.Equal(4, area.Coordinates.Count);
            // The added objects mark the data modified.
            Assert.True(nco.Modified);

            Ui(() => PlotterReach.Field<ToolStripMenuItem>(ClassForms.formNcoEditor, "menuOff").PerformClick());
            Assert.Equal(NCOMODE.None, nco.NcoMode);
        }
        /// <summary>Adds a sounding and a depth contour line at the plot centre, as the editor adds them.</summary>
        private void AddObjects()
        {
            Point c = Centre;
            Ui(() =>
            {
                // Both objects are placed at the point under the plot centre.
                double lat = form.GetLatFromY(c.Y), lon = form.GetLonFromX(c.X);
                nco.AddToSoundings(new ClassNcoSounding(lat, lon, 7.5f, 0, 21));
                // A depth contour line with levels 0 to 21, which Save needs.
                ClassNcoLine line = new ClassNcoLine("DEPCNT", new List<ClassAttribute>(), 0, 21)
                {
                    Coordinates = new List<ClassCoordinate> { new ClassCoordinate(lat, lon - 0.01), new ClassCoordinate(lat + 0.01, lon), new ClassCoordinate(lat, lon + 0.01) }
                };
                // The bound is updated from the coordinates before the line is added.
                line.UpdateBound();
                nco.AddToLines(line);
            });
        }

        [Fact]
        public void SaveWritesTheNcoFilesThatRestoreAndFileInformationRead()
        {
            string folder = PlotterReach.NewFolder("nco");
            Ui(() => form.NcoFolder = folder);
            AddObjects();

            Ui(() => Menu("tilesNcoSave").PerformClick());

            Assert.True(File.Exists(Path.Combine(folder, "NCO.soundings")));
            Assert.True(File.Exists(Path.Combine(folder, "NCO.lines")));
            // There are no points, so no points file is written.
            Assert.False(File.Exists(Path.Combine(folder, "NCO.points")));
            Assert.False(nco.Modified);

            // A second sounding added after the save, which Restore must drop.
            Ui(() => nco.AddToSoundings(new ClassNcoSounding(-36.9, 174.9, 3f, 0, 21)));
            Assert.Equal(2, nco.SoundingList.Count);
            // Restore asks for confirmation, which is answered Yes.
            PlotterReach.AnswerMessage("Restore the NCO data", "Yes");
            Ui(() => Menu("tilesNcoRestore").PerformClick());
            Assert.Equal(7.5f, Assert.Single(nco.SoundingList).depth);
            Assert.Single(nco.LineList);

            Func<string> information = PlotterReach.AnswerMessage("NCO file information");
            Ui(() => Menu("tilesNcoFileInformation").PerformClick());
            // The information comes from the saved files: counts and the levels of their objects.
            Assert.Contains("soundings 1, levels 0 to 21", information());
            Assert.Contains("lines 1, levels 0 to 21", information());
            Assert.Contains("Points file not found", information());

            // Deleting the last line and saving removes NCO.lines, so a restore brings no line back.
            Ui(() => nco.Delete(nco.LineList.Single()));
            Ui(() => Menu("tilesNcoSave").PerformClick());
            Ui(() => Menu("tilesNcoRestore").PerformClick());
            Assert.Empty(nco.LineList);
            Assert.Single(nco.SoundingList);
        }

        [Fact]
        public void ExportWritesTheObjectsThatImportReadsBackIntoTheSameFolderOnly()
        {
            string folder = PlotterReach.NewFolder("nco");
            string file = Path.Combine(folder, "export.xml");
            Ui(() => form.NcoFolder = folder);
            AddObjects();
            // Export asks first about the changed data; the answer is No.
            PlotterReach.AnswerMessage("The NCO data has changed", "No");

            PlotterReach.AnswerFile(file);
            Ui(() => Menu("tilesNcoExport").PerformClick());

            Assert.Contains("<Soundings N=\"1\">", File.ReadAllText(file));
            // After the export the data counts as unmodified.
            Assert.False(nco.Modified);

            // Opens an empty folder, so the import starts from no objects.
            Ui(() => nco.Open(PlotterReach.NewFolder("nco-empty")));
            PlotterReach.AnswerFile(file);
            Ui(() => Menu("tilesNcoImport").PerformClick());
            Assert.Equal(7.5f, Assert.Single(nco.SoundingList).depth);
            Assert.Equal(3, Assert.Single(nco.LineList).Coordinates.Count);
            // The imported objects mark the data modified.
            Assert.True(nco.Modified);

            // An export names its folder; another folder refuses it.
            Ui(() => form.NcoFolder = PlotterReach.NewFolder("nco-other"));
            PlotterReach.AnswerMessage("The NCO data has changed", "No");
            Func<string> refused = PlotterReach.AnswerMessage("Could not import the NCO data");
            PlotterReach.AnswerFile(file);
            Ui(() => Menu("tilesNcoImport").PerformClick());
            Assert.Contains("The imported NCO xml-file is for tile-cache", refused());
        }

        [Fact]
        public void FolderCreatesTheNcoFolderInTheTileCacheFolder()
        {
            string tiles = PlotterReach.NewFolder("tiles");
            // The current source and its folder, restored in finally.
            string source = Ui(() => ClassRegistry.GetTileCacheSource());
            string sourceFolder = Ui(() => ClassRegistry.GetTileCacheFolder(source));
            try
            {
                Ui(() =>
                {
                    // A test source whose tile folder is the fresh folder.
                    ClassRegistry.SetTileCacheSource("NCI Test");
                    ClassRegistry.SetTileCacheFolder("NCI Test", tiles);
                });
                // The NCO folder is cleared, so the menu item asks to create one.
                ClearNcoFolder();
                Func<string> question = PlotterReach.AnswerMessage("Create and select the NCO Folder", "Yes");

                Ui(() => Menu("tileNcoFolder").PerformClick());

                Assert.Contains("The NCO Folder is undefined.", question());
                // The NCO folder is made inside the tile folder, joined with a backslash.
                Assert.Equal(tiles + "\\NCO", Ui(() => form.NcoFolder));
                Assert.True(Directory.Exists(Path.Combine(tiles, "NCO")));
            }
            finally
            {
                Ui(() =>
                {
                    // Restored only when there was a source before.
                    if (!string.IsNullOrEmpty(source)) ClassRegistry.SetTileCacheSource(source);
                    if (!string.IsNullOrEmpty(source)) ClassRegistry.SetTileCacheFolder(source, sourceFolder);
                });
            }
        }

        [Fact]
        public void ACoverageDrawnWithTheEditorIsListedByPlaceNames()
        {
            Ui(() => Menu("tilesNcoEdit").PerformClick());
            Mode(NCOMODE.AddCoverage);
            Point c = Centre;
            // The place coverage question is answered No.
            PlotterReach.AnswerMessage("Add NCO place coverage", "No");

            // The drag waits, in its own loop, for the place name typed into the editor.
            IAsyncResult drag = form.MainMenuStrip.BeginInvoke((Action)(() => PlotterReach.Drag(form, new Point(c.X - 40, c.Y - 30), new Point(c.X + 40, c.Y + 30))));
            // Waits until the place name box is enabled, with a limit of 20.
            RunningProgram.WaitUntil(() => Ui(() => PlotterReach.Field<TextBox>(ClassForms.formNcoEditor, "textBoxPlaceName").Enabled), 20);
            Ui(() =>
            {
                PlotterReach.Field<TextBox>(ClassForms.formNcoEditor, "textBoxPlaceName").Text = "Test Harbour";
                PlotterReach.Field<Button>(ClassForms.formNcoEditor, "buttonOkay").PerformClick();
            });
            form.MainMenuStrip.EndInvoke(drag);

            ClassNcoCoverage coverage = Assert.Single(nco.CoverageList.Values);
            Assert.Equal("Test Harbour", coverage.Name);
            // The drag ran from (c.X - 40, c.Y - 30) to (c.X + 40, c.Y + 30), so the north edge
            // lies at y = c.Y - 30 and the east edge at x = c.X + 40.
            Assert.Equal(Ui(() => form.GetLatFromY(c.Y - 30)), coverage.Coverage.North, 6);
            Assert.Equal(Ui(() => form.GetLonFromX(c.X + 40)), coverage.Coverage.East, 6);

            Ui(() => Menu("tilesNcoPlaceNames").PerformClick());
            FormNcoPlaces places = PlotterReach.Field<FormNcoPlaces>(form, "formNcoPlaces");
            Assert.True(Ui(() => places.Visible));
            // The place names list shows the new coverage by its name.
            Assert.Equal(new[] { "Test Harbour" }, Ui(() => PlotterReach.Field<ListBox>(places, "listBoxPlaces").Items.Cast<string>().ToArray()));
            Ui(() => places.Close());
        }
        [Fact]
        public void OpenRefusesFilesOfAnotherFolderAndSaveRefusesObjectsWithoutLevels()
        {
            string folder = PlotterReach.NewFolder("nco");
            // The owner names another folder, so opening refuses the file.
            WriteSoundings(folder, "/elsewhere/NCO", (-36.84, 174.77, 4f));
            Ui(() =>
            {
                form.NcoFolder = folder;
                Menu("tilesNcoDraw").Checked = false;
            });
            Func<string> refused = PlotterReach.AnswerMessage("Could not open the NCO data");
            Ui(() => Menu("tilesNcoDraw").PerformClick());
            Assert.Contains("The NCO soundings file is for tile-cache", refused());
            // A refused file loads no soundings.
            Assert.Empty(nco.SoundingList);

            // The file is removed, so a save that went through would write a new one.
            File.Delete(Path.Combine(folder, "NCO.soundings"));
            // A minimum level of -1 makes the save refuse the sounding.
            Ui(() => nco.AddToSoundings(new ClassNcoSounding(-36.84, 174.77, 4f, -1, 21)));
            Func<string> notSaved = PlotterReach.AnswerMessage("Could not save the NCO data");
            Ui(() => Menu("tilesNcoSave").PerformClick());
            // The error text names the save step that failed.
            Assert.Contains("ClassNCO.Save soundings", notSaved());
            Assert.False(File.Exists(Path.Combine(folder, "NCO.soundings")));
            // The refused save leaves the data modified.
            Assert.True(nco.Modified);
        }

        [Fact]
        public void ALineThatCrossesItselfOrAStoredLineOfItsClassIsRefused()
        {
            AddObjects();
            Ui(() => Menu("tilesNcoEdit").PerformClick());
            Mode(NCOMODE.AddLine);
            Point c = Centre;
            // The stored depth contour peaks above the centre; this line runs up through it.
            Ui(() => PlotterReach.Click(form, c.X + 20, c.Y + 30));
            Ui(() => PlotterReach.Click(form, c.X + 20, c.Y - 200));
            Ui(() => PlotterReach.Click(form, c.X + 60, c.Y - 100));
            Func<string> selfCrossing = PlotterReach.AnswerMessage("Could not add the line point");
            // This segment from (c.X + 60, c.Y - 100) to (c.X - 20, c.Y - 150) passes x = c.X + 20
            // at y = c.Y - 125, on the first segment from c.Y + 30 to c.Y - 200, so the point is
            // refused.
            Ui(() => PlotterReach.Click(form, c.X - 20, c.Y - 150));
            Assert.Equal("A line cannot intersect itself.", selfCrossing());
            // The refused point is not added.
            Assert.Equal(3, nco.GetLineCoordinates().Count);

            // U removes the last point, leaving 2.
            Ui(() => PlotterReach.Key(form, Keys.U));
            Assert.Equal(2, nco.GetLineCoordinates().Count);

            // The object form is answered by choosing its first DEPCNT entry, the class of the
            // stored contour.
            RunningProgram.Answer(f =>
            {
                if (!(f is FormNcoObjects)) return null;
                ComboBox objects = PlotterReach.Field<ComboBox>(f, "comboBoxObject");
                objects.SelectedItem = objects.Items.Cast<string>().First(i => i.StartsWith("DEPCNT"));
                return "OK";
            });
            Func<string> crossing = PlotterReach.AnswerMessage("Could not add the line");
            Ui(() => PlotterReach.Key(form, Keys.Escape));
            // The two remaining points, at x = c.X + 20 from 30 pixels below the centre to 200
            // above it, cross the stored contour.
            Assert.Equal("The line crosses another DEPCNT line.", crossing());
            Assert.Single(nco.LineList);
            // The points drawn so far are kept after the refusal.
            Assert.Equal(2, nco.GetLineCoordinates().Count);
        }

        [Fact]
        public void ACopiedSoundingIsPastedWhereClickedAndDeletedFromThePlotMenu()
        {
            AddObjects();
            Ui(() => Menu("tilesNcoEdit").PerformClick());
            Point c = Centre;
            // The editor's mode items, read so that Paste can be checked.
            Dictionary<NCOMODE, ToolStripMenuItem> modes = PlotterReach.Field<Dictionary<NCOMODE, ToolStripMenuItem>>(ClassForms.formNcoEditor, "modeItems");

            Mode(NCOMODE.EditSoundingCopy);
            // Copying the sounding at the centre enables Paste.
            Ui(() => PlotterReach.Click(form, c.X, c.Y));
            Assert.True(Ui(() => modes[NCOMODE.EditSoundingPaste].Enabled));

            Mode(NCOMODE.EditSoundingPaste);
            Ui(() => PlotterReach.Click(form, c.X + 50, c.Y));
            Assert.Equal(2, nco.SoundingList.Count);
            // The pasted sounding is added after the original and keeps its depth.
            ClassNcoSounding pasted = nco.SoundingList[1];
            Assert.Equal(7.5f, pasted.depth);
            Assert.Equal(Ui(() => form.GetLonFromX(c.X + 50)), pasted.lon, 6);

            Mode(NCOMODE.EditSoundingDelete);
            Ui(() => PlotterReach.Click(form, c.X + 50, c.Y));
            // A click in delete mode picks the pasted sounding, and the plot menu's Delete removes
            // it.
            Ui(() => PlotterReach.Field<ToolStripMenuItem>(form, "contextNcoDelete").PerformClick());
            // The one sounding left is the original.
            Assert.Same(nco.SoundingList.Single(), nco.SoundingList.First(s => s.lon != pasted.lon));
        }
    }
}

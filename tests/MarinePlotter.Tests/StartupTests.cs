/*
 * Drives the running plotter's main form through its menus and private methods, checking menus,
 * the navigation warning, the error log, the data and charts folders and the settings upgrade.
 * Each test registers answer handlers with RunningProgram.Answer, then triggers the action through
 * program.Ui. A handler returns the button text to press for a dialog it recognises and null for
 * any other dialog. Tests that change the registry wrap their work in RegistrySnapshot so the
 * key's values are restored afterwards. Parts reaches menu items, fields and methods by name
 * through reflection. RecordingPrograms puts recording shell scripts first on PATH so launched
 * programs can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MarinePlotter.Tests
{
    [Collection("Program")]
    public class StartupTests
    {
        /// <summary>
        /// Shared through the "Program" collection, so every test here uses the same running form
        /// and its static state.
        /// </summary>
        private readonly RunningProgram program;

        public StartupTests(RunningProgram program)
        {
            this.program = program;
        }

        [Fact]
        public void TheProgramStartsWithItsMenusAndWindows()
        {
            // Strips the "&" mnemonic markers so the texts compare with the plain names below.
            string[] menus = program.Ui(() => program.Form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", "")).ToArray());

            // Assert.Equal compares the arrays element by element, so the top-level menu order is
            // checked as well as the names.
            Assert.Equal(new[] { "Files", "View", "Display", "ENC", "MCG", "RNC", "IMG", "Tiles", "Route", "Waypoints", "AIS", "GPS", "Alarms", "Xtools", "Help" }, menus);
            Assert.Same(program.Form, ClassForms.formMarinePlotter);
            Assert.NotNull(ClassForms.formGPS);
            Assert.NotNull(ClassForms.formTileCacheManager);
            // The symbol library is loaded from the shared Application Data folder.
            Assert.True(ClassSymbols.SymDictionary.ContainsKey("VECGND02"));
        }

        // A4: Help > Navigation warning; accepting it keeps the program running and the warning off.
        [Fact]
        public void TheNavigationWarningAcceptedFromTheHelpMenuKeepsTheProgram()
        {
            bool shown = false;
            // The lambda captures shown, and Said sets it through ref, so the assertion below sees
            // whether the warning form was answered.
            RunningProgram.Answer(f => f is FormNotForNavigationWarning ? Said(ref shown, "I agree") : null);

            program.Ui(() => Parts.Menu(program.Form, "navigationWarningToolStripMenuItem").PerformClick());

            Assert.True(shown);
            Assert.True(program.Ui(() => program.Form.Visible && !program.Form.IsDisposed));
            Assert.False(ClassRegistry.ShowWarning());
        }

        // A4: declining the warning marks it, and the watermark, to be shown again.
        [Fact]
        public void DecliningTheWarningMarksItToBeShownAgain()
        {
            using (new RegistrySnapshot())
            {
                RunningProgram.Answer(f => f is FormNotForNavigationWarning ? "Decline" : null);

                // UserAgrees is private, so it is invoked by reflection; the handler answers
                // "Decline" on the warning form.
                bool agrees = program.Ui(() => (bool)Parts.Call(program.Form, "UserAgrees"));

                Assert.False(agrees);
                Assert.True(ClassRegistry.ShowWarning());
                // The watermark flag is read back as the string "True", not as a boolean registry
                // value.
                Assert.Equal("True", RegistrySnapshot.Value("bShowWaterMark"));
            }
        }

        // A1: the error log a last run left is cleared at start, so it holds this run's entries only.
        [Fact]
        public void TheErrorLogOfTheLastRunIsClearedAtStart()
        {
            string log = Path.Combine(RunningProgram.DataFolder, "Error.log");

            // Passes when the log is absent or lacks the entry that RunningProgram.LastRunError
            // names.
            Assert.False(File.Exists(log) && File.ReadAllText(log).Contains(RunningProgram.LastRunError));
        }

        // A6: File > Folders > Documents lets the user pick the data folder again while one is set,
        // and fills the chosen folder with the program's sub-folders.
        [Fact]
        public void TheDataFolderIsPickedAgainAndFilled()
        {
            // The "N" format gives 32 hex digits without hyphens, so each run browses to a new
            // folder that does not exist yet.
            string chosen = Path.Combine(RunningProgram.Scratch, "Chosen data " + Guid.NewGuid().ToString("N"));
            var dialog = (FolderBrowserDialog)Parts.Field(program.Form, "folderBrowserDialog");
            using (new RegistrySnapshot())
            {
                var asked = new List<string>();
                // The handler creates the folder and writes it into the form's own dialog field
                // before pressing OK, so the menu handler finds it as the selected path.
                RunningProgram.Answer(f => f.Text == "Browse For Folder" ? Do(() => { Directory.CreateDirectory(chosen); dialog.SelectedPath = chosen; }, "OK") : null);
                // Both verification prompts are recorded by title, so the count below shows that
                // each one was raised.
                RunningProgram.Answer(f => f.Text == "Verify your 'MarinePlotterData' folder location" ? Note(asked, f, "Yes") : null);
                RunningProgram.Answer(f => f.Text == "Verify this is the correct 'MarinePlotterData' folder" ? Note(asked, f, "Yes") : null);

                program.Ui(() => Parts.Menu(program.Form, "fileFolderDocuments").PerformClick());

                Assert.Equal(2, asked.Count);
                Assert.Equal(chosen, ClassRegistry.GetMarinePlotterDataFolder());
                foreach (string sub in new[] { "Filters", "Routes", "Waypoints" })
                    Assert.True(Directory.Exists(Path.Combine(chosen, sub)), sub);
            }
            // Runs after the snapshot is disposed, so these handlers cannot answer dialogs in
            // later tests.
            RunningProgram.ClearAnswers();
        }

        // A7: File > Folders > Charts asks for the charts folder, fills it with the chart-type
        // folders and registers them.
        [Fact]
        public void TheChartsFolderIsChosenFilledAndRegistered()
        {
            string chosen = Path.Combine(RunningProgram.Scratch, "Chosen charts " + Guid.NewGuid().ToString("N"));
            using (new RegistrySnapshot())
            {
                // The charts folder is stored, and the dialog's previous path emptied, before the
                // menu runs; the browse handler below then only creates the folder and presses OK.
                ClassRegistry.SetMarinePlotterChartsFolder(chosen);
                program.Ui(() => ((FolderBrowserDialog)Parts.Field(program.Form, "chartFolderBrowserDialog")).SelectedPath = "");
                bool verified = false;
                RunningProgram.Answer(f => f.Text == "Browse For Folder" ? Do(() => Directory.CreateDirectory(chosen), "OK") : null);
                RunningProgram.Answer(f => f.Text == "Verify this is the correct 'MarinePlotterCharts' folder" ? Said(ref verified, "Yes") : null);

                program.Ui(() => Parts.Menu(program.Form, "fileFoldersAllCharts").PerformClick());

                Assert.True(verified);
                Assert.Equal(chosen, ClassRegistry.GetMarinePlotterChartsFolder());
                foreach (string sub in new[] { "Coastline", "ENC_ROOT", "IMG_ROOT", "MCG_ROOT", "RNC_ROOT", "TileCache" })
                    Assert.True(Directory.Exists(Path.Combine(chosen, sub)), sub);
                // The sub-folder paths are expected to be joined with a literal backslash.
                Assert.Equal(chosen + "\\ENC_ROOT", ClassRegistry.GetEncRootFolder());
                Assert.Equal(chosen + "\\Coastline", ClassRegistry.GetCoastlineFolder());
            }
            RunningProgram.ClearAnswers();
        }

        // A8: after a new version the settings are upgraded once, with a one-time notice.
        [Fact]
        public void ANewVersionUpgradesTheSettingsOnceWithItsNotice()
        {
            using (new RegistrySnapshot())
            {
                // Marks the version notice as still pending, as a fresh upgrade would leave it.
                Registry.CurrentUser.CreateSubKey(RegistrySnapshot.Key).SetValue("bNotifyVersion8", "true");
                Properties.Settings.Default.UpdateSettings = true;
                int notices = 0;
                RunningProgram.Answer(f => f.Text == "Warning: The MarinePlotter's major version has changed" ? Count(ref notices, "OK") : null);

                // The first call must clear UpdateSettings, showing the upgrade ran.
                program.Ui(() => Parts.Call(program.Form, "UpdateFormSettings"));
                Assert.False(Properties.Settings.Default.UpdateSettings);

                // Setting the flag again forces a second upgrade; with bNotifyVersion8 now
                // "false", no second notice may appear, so notices stays at 1.
                Properties.Settings.Default.UpdateSettings = true;
                program.Ui(() => Parts.Call(program.Form, "UpdateFormSettings"));

                Assert.Equal(1, notices);
                Assert.False(Properties.Settings.Default.UpdateSettings);
                Assert.Equal("false", RegistrySnapshot.Value("bNotifyVersion8"));
            }
            RunningProgram.ClearAnswers();
        }

        /// <summary>
        /// Said, Count, Note and Do each perform one side effect and return the button, so they fit
        /// in the conditional expression of an answer handler.
        /// </summary>
        internal static string Said(ref bool flag, string button)
        {
            flag = true;
            return button;
        }

        internal static string Count(ref int count, string button)
        {
            count++;
            return button;
        }

        internal static string Note(List<string> list, Form f, string button)
        {
            list.Add(f.Text);
            return button;
        }

        internal static string Do(Action action, string button)
        {
            action();
            return button;
        }
    }

    /// <summary>
    /// Reaches the main form's menu items by name and its private members, as its own handlers
    /// use them.
    /// </summary>
    internal static class Parts
    {
        /// <summary>
        /// Includes static and non-public members, so private fields and methods of the form can be
        /// reached.
        /// </summary>
        private const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static ToolStripMenuItem Menu(Form form, string name)
        {
            // Throws when the name is not found anywhere in the menu tree, so a misspelt name
            // fails the test at once rather than with a null reference.
            return Find(form.MainMenuStrip.Items, name) ?? throw new ArgumentException("no menu item " + name);
        }

        public static ToolStripMenuItem Find(ToolStripItemCollection items, string name)
        {
            // Searches depth first through each item's drop-down and returns the first match;
            // separators and other non-menu items are skipped.
            foreach (ToolStripItem item in items)
            {
                if (!(item is ToolStripMenuItem menu)) continue;
                if (menu.Name == name) return menu;
                ToolStripMenuItem found = Find(menu.DropDownItems, name);
                if (found != null) return found;
            }
            return null;
        }

        public static object Field(object o, string name)
        {
            return o.GetType().GetField(name, All).GetValue(o);
        }

        public static void SetField(object o, string name, object value)
        {
            o.GetType().GetField(name, All).SetValue(o, value);
        }

        public static object Call(object o, string name, params object[] args)
        {
            // Picks the first method with the given name and the same number of parameters;
            // argument types are not compared.
            MethodInfo method = o.GetType().GetMethods(All).First(m => m.Name == name && m.GetParameters().Length == args.Length);
            try
            {
                return method.Invoke(o, args);
            }
            catch (TargetInvocationException e)
            {
                // Rethrows the method's own exception, so tests see it rather than the reflection
                // wrapper.
                throw e.InnerException;
            }
        }

        /// <summary>The user.config in use, saved first so that it exists.</summary>
        public static string UserConfig(RunningProgram program)
        {
            // Save runs through program.Ui before the path is read, so the configuration file
            // exists when ClassForms.GetConfigurationFile reports it.
            program.Ui(() =>
            {
                Properties.Settings settings = Properties.Settings.Default;
                settings.UpdateSettings = settings.UpdateSettings;
                settings.Save();
            });
            return ClassForms.GetConfigurationFile();
        }

        public static void WaitFor(Func<bool> condition, int seconds = 20)
        {
            RunningProgram.WaitUntil(condition, seconds);
        }
    }

    /// <summary>
    /// Keeps the program's registry values as they were: every value of its key is put back, and
    /// values added meanwhile are removed, when disposed.
    /// </summary>
    internal sealed class RegistrySnapshot : IDisposable
    {
        public const string Key = @"Software\Harbourlight Labs\MarinePlotter";
        /// <summary>
        /// Holds every value name of the key and its value as read at construction.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public RegistrySnapshot()
        {
            // CreateSubKey opens the key, or creates it if absent, so the snapshot also works on a
            // machine where the program never ran.
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
                foreach (string name in key.GetValueNames())
                    values[name] = key.GetValue(name);
        }

        public static string Value(string name)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
                return key.GetValue(name) as string;
        }

        /// <summary>
        /// Values added since construction are deleted first; then every captured value is written
        /// back, which also restores values that were changed or deleted.
        /// </summary>
        public void Dispose()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Key))
            {
                foreach (string name in key.GetValueNames())
                    if (!values.ContainsKey(name)) key.DeleteValue(name);
                foreach (var value in values)
                    key.SetValue(value.Key, value.Value);
            }
        }
    }

    /// <summary>
    /// Stands in, for one test, for the Windows programs the program starts (hh.exe, NotePad.exe):
    /// a script of each name, first on PATH, that records the arguments it is given.
    /// </summary>
    internal sealed class RecordingPrograms : IDisposable
    {
        /// <summary>
        /// A new folder for each instance, so scripts and call records from different tests stay
        /// apart.
        /// </summary>
        private readonly string folder = Path.Combine(RunningProgram.Scratch, "programs " + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// PATH as it was at construction, which Dispose restores.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH");

        public RecordingPrograms(params string[] names)
        {
            Directory.CreateDirectory(folder);
            foreach (string name in names)
            {
                string script = Path.Combine(folder, name);
                // Each script appends its arguments, joined by spaces, as one line to a ".calls"
                // file beside it, so every invocation adds one line.
                File.WriteAllText(script, "#!/bin/sh\nprintf '%s\\n' \"$*\" >> '" + script + ".calls'\n");
                // The script is made executable, and the constructor waits for chmod so the script
                // can run as soon as PATH is changed.
                using (var chmod = System.Diagnostics.Process.Start("chmod", "+x '" + script + "'")) chmod.WaitForExit();
            }
            // The folder is put before the old PATH, so these scripts are found before any program
            // of the same name.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
        }

        /// <summary>The argument lines each call of the program was given, waiting for count.</summary>
        public string[] Calls(string name, int count)
        {
            string calls = Path.Combine(folder, name + ".calls");
            string[] lines = new string[0];
            // Polls every 100 ms for up to 10 seconds until at least count lines exist; after the
            // timeout it returns what it read, which may be fewer, for example one line when two
            // were awaited.
            DateTime end = DateTime.Now.AddSeconds(10);
            while (DateTime.Now < end)
            {
                lines = File.Exists(calls) ? File.ReadAllLines(calls) : new string[0];
                if (lines.Length >= count) break;
                Thread.Sleep(100);
            }
            return lines;
        }

        public void Dispose()
        {
            // Only PATH is restored; the script folder and its records stay in Scratch.
            Environment.SetEnvironmentVariable("PATH", path);
        }
    }
}

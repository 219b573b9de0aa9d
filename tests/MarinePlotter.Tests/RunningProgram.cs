using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// Starts the program once, in this process, as Program.Main does: the real FormMarinePlotter
    /// on a UI thread of its own, its Form_Load creating every window through ClassForms.Create.
    /// The first-run folders are set up as a user's answers leave them (registry values Documents
    /// and Charts, filled from the program's own MarinePlotterData and MarinePlotterCharts), and the
    /// "not for navigation" warning is accepted through its own button. The data folder holds the
    /// error log of a last run (LastRunError). tests/run gives the process a scratch HOME and a
    /// network namespace with loopback only.
    /// </summary>
    public sealed class RunningProgram : IDisposable
    {
        public static readonly string Scratch = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "MarinePlotter.Tests");
        public static string DataFolder => Path.Combine(Scratch, "MarinePlotterData");
        public static string ChartsFolder => Path.Combine(Scratch, "MarinePlotterCharts");
        public const string LastRunError = "Error9999 FormMarinePlotter.Test an error of the last run";

        private readonly Thread ui;
        private readonly Thread answering;
        private volatile bool stopping;
        private WindowsFormsSynchronizationContext context;
        private static readonly List<Func<Form, string>> answers = new List<Func<Form, string>>();

        public FormMarinePlotter Form { get; private set; }

        public RunningProgram()
        {
            string exeFolder = AppDomain.CurrentDomain.BaseDirectory;
            if (Directory.Exists(Scratch)) Directory.Delete(Scratch, true);
            CopyFolder(Path.Combine(exeFolder, "MarinePlotterData"), DataFolder);
            CopyFolder(Path.Combine(exeFolder, "MarinePlotterCharts"), ChartsFolder);
            File.WriteAllText(Path.Combine(DataFolder, "Error.log"), LastRunError + "\r\n");
            // The program copies its shared data from beside its exe on the first run; here the
            // exe is the test host, elsewhere, so the copy is made as that first run makes it.
            string shared = ClassFolders.GetMarinePlotterApplicationDataFolder();
            if (!Directory.Exists(shared)) CopyFolder(Path.Combine(exeFolder, "Application Data"), shared);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\Harbourlight Labs\MarinePlotter"))
            {
                key.SetValue("Documents", DataFolder);
                key.SetValue("Charts", ChartsFolder);
            }

            var started = new ManualResetEventSlim();
            Exception failure = null;
            ui = new Thread(() =>
            {
                try
                {
                    // Calls are marshalled through a context made on this thread: under Mono the
                    // form's own Invoke runs on the caller's thread once its handle is remade.
                    context = new WindowsFormsSynchronizationContext();
                    Form = new FormMarinePlotter(new string[0]);
                    Form.Shown += (s, e) => started.Set();
                    Application.Run(Form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    started.Set();
                }
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();

            answering = new Thread(AnswerDialogs) { IsBackground = true };
            answering.Start();

            Assert.True(started.Wait(TimeSpan.FromMinutes(3)), "the main window did not open");
            if (failure != null) throw new Exception("the program did not start", failure);
            // Under Mono the window shows while Form_Load still runs; Form_Load ends by clearing
            // bProgramStarting, which the program's timers wait for too.
            var starting = typeof(FormMarinePlotter).GetField("bProgramStarting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            WaitUntil(() => Ui(() => Form.Visible && !(bool)starting.GetValue(Form)), 120);
        }

        /// <summary>Runs an action on the program's UI thread and returns its result.</summary>
        public T Ui<T>(Func<T> f)
        {
            T result = default(T);
            Exception failure = null;
            context.Send(_ =>
            {
                try { result = f(); }
                catch (Exception ex) { failure = ex; }
            }, null);
            if (failure != null) throw new Exception(failure.Message, failure);
            return result;
        }

        public void Ui(Action a) => Ui(() => { a(); return 0; });

        /// <summary>Lets the program's UI thread work for a while (timers, queued invokes).</summary>
        public void Pump(int milliseconds) => Thread.Sleep(milliseconds);

        /// <summary>
        /// Runs the finalizers of what the program has let go of, as Mono's collector does some
        /// time after a job, on its finalizer thread (where an exception ends the process), and
        /// checks that the program still answers.
        /// </summary>
        public void CollectGarbage()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(Ui(() => Form.Visible));
        }

        public static void WaitUntil(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.Now > end) throw new TimeoutException("condition not met in " + seconds + " s");
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Moves or clicks the pointer through the X server, as a user's mouse does (xdotool), so
        /// the program gets the events through its own windowing code. Returns what it writes (the
        /// windows a search finds).
        /// </summary>
        public static string Xdotool(string args)
        {
            using (var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                string output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// The next dialog (a MessageBox or a modal form) for which <paramref name="rule"/> returns a
        /// button's text is answered with that button. Without a rule, the warning is accepted and
        /// any other dialog gets its default (accept) button.
        /// </summary>
        public static void Answer(Func<Form, string> rule)
        {
            lock (answers) answers.Add(rule);
        }

        public static void ClearAnswers()
        {
            lock (answers) answers.Clear();
        }

        private void AnswerDialogs()
        {
            while (!stopping)
            {
                Thread.Sleep(200);
                Form main = Form;
                if (main == null || !main.IsHandleCreated) continue;
                try
                {
                    context.Post(_ => AnswerOpenDialogs(), null);
                }
                catch (Exception)
                {
                }
            }
        }

        private static void AnswerOpenDialogs()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
            {
                if (!f.Visible || !f.Modal) continue;
                string text = null;
                lock (answers)
                {
                    foreach (var rule in answers)
                    {
                        text = rule(f);
                        if (text != null) { answers.Remove(rule); break; }
                    }
                }
                if (text == null && f is FormNotForNavigationWarning) text = "I agree";
                if (text == null && f.GetType().Name == "MessageBoxForm")
                {
                    (f.AcceptButton as Button ?? Buttons(f).FirstOrDefault())?.PerformClick();
                    continue;
                }
                if (text == null) continue;
                Buttons(f).FirstOrDefault(b => b.Text.Replace("&", "") == text)?.PerformClick();
            }
        }

        private static IEnumerable<Button> Buttons(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is Button b) yield return b;
                foreach (Button inner in Buttons(child)) yield return inner;
            }
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(dir.Replace(from, to));
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, file.Replace(from, to), true);
        }

        /// <summary>
        /// Closes the program as a user does (its closing code stops its own threads and saves its
        /// settings), so that the test host can end: a program left running keeps it alive.
        /// </summary>
        public void Dispose()
        {
            try
            {
                Ui(() => Form.Close());
                ui.Join(TimeSpan.FromSeconds(60));
            }
            finally
            {
                stopping = true;
            }
        }
    }

    /// <summary>
    /// The web server stand-in that tests/run starts (stubs/TileServer): the names of stubs/hosts
    /// reach it, and it serves the URL http://host/path from the file Folder/host/path.
    /// </summary>
    internal static class Web
    {
        public static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "MarinePlotterWeb");

        public static string File(string url)
        {
            var uri = new Uri(url);
            string file = Path.Combine(Folder, uri.Host, uri.AbsolutePath.TrimStart('/'));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            return file;
        }

        /// <summary>Waits for the program's Internet check to reach the names the hosts file maps here.</summary>
        public static void WaitConnected()
        {
            RunningProgram.WaitUntil(() => ClassInternet.IsConnected, 60);
        }
    }

    [CollectionDefinition("Program")]
    public class ProgramCollection : ICollectionFixture<RunningProgram>
    {
    }
}

using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    [Collection("Program")]
    public class HelpTests
    {
        private readonly RunningProgram program;

        public HelpTests(RunningProgram program)
        {
            this.program = program;
        }

        // T1: Help > Contents, and F1 in a window, open the help file at the window's topic.
        [Fact]
        public void HelpOpensTheHelpFileAtTheTopic()
        {
            string chm = Path.Combine(RunningProgram.Scratch, "Help files", "MarinePlotter Help.chm");
            Directory.CreateDirectory(Path.GetDirectoryName(chm));
            File.WriteAllText(chm, "ITSF");
            using (new RegistrySnapshot())
            using (var programs = new RecordingPrograms("hh.exe"))
            {
                try
                {
                    ClassRegistry.SetHelpFile(chm);

                    program.Ui(() => Parts.Menu(program.Form, "contentToolStripMenuItem").PerformClick());
                    program.Ui(() => Parts.Call(ClassForms.formErrors, "OnHelpRequested", new HelpEventArgs(Point.Empty)));

                    Assert.Equal(new[] { chm + "::/topics/contents.htm", chm + "::/topics/" + ClassForms.formErrors.Name + ".htm" }, programs.Calls("hh.exe", 2));
                }
                finally
                {
                    ClassHelp.Close(program.Form, "contents.htm");
                    ClassHelp.Close(ClassForms.formErrors);
                }
            }
        }

        // T1: without a help file the user is asked to browse for it; No opens nothing.
        [Fact]
        public void HelpWithoutAHelpFileAsksToBrowse()
        {
            using (new RegistrySnapshot())
            using (var programs = new RecordingPrograms("hh.exe"))
            {
                try
                {
                    ClassRegistry.SetHelpFile(Path.Combine(RunningProgram.Scratch, "no such help.chm"));
                    bool asked = false;
                    RunningProgram.Answer(f => f.Text == "Could open the Help file" ? StartupTests.Said(ref asked, "No") : null);

                    program.Ui(() => Parts.Menu(program.Form, "contentToolStripMenuItem").PerformClick());

                    Assert.True(asked);
                    Assert.Empty(programs.Calls("hh.exe", 0));
                    Assert.False(ClassHelp.processes.ContainsKey("contents.htm"));
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                }
            }
        }

        // T2: Help > Running the COPY and Xtools > XYZ soundings > Help open their topics.
        [Fact]
        public void TheCopyAndXyzSoundingsHelpOpenTheirTopics()
        {
            string chm = Path.Combine(RunningProgram.Scratch, "Help files", "MarinePlotter Help.chm");
            Directory.CreateDirectory(Path.GetDirectoryName(chm));
            File.WriteAllText(chm, "ITSF");
            using (new RegistrySnapshot())
            using (var programs = new RecordingPrograms("hh.exe"))
            {
                try
                {
                    ClassRegistry.SetHelpFile(chm);

                    program.Ui(() => Parts.Menu(program.Form, "helpRunCOPY").PerformClick());
                    program.Ui(() => Parts.Menu(program.Form, "helpToolStripMenuItem").PerformClick());

                    Assert.Equal(new[] { chm + "::/topics/aboutRunningMultipleInstances.htm", chm + "::/topics/menuTools.htm" }, programs.Calls("hh.exe", 2));
                }
                finally
                {
                    ClassHelp.Close(program.Form, "aboutRunningMultipleInstances.htm");
                    ClassHelp.Close(program.Form, "menuTools.htm");
                }
            }
        }

        // T3: Help > Check for update reads the published version from the web site (the stand-in)
        // and compares it with the program's: newer (Yes goes to the download page, which cannot be
        // opened here), the same, older.
        [Fact]
        public void CheckForUpdateComparesThePublishedVersion()
        {
            Web.WaitConnected();
            string published = Web.File("http://www.marineplotter.example/MarinePlotter/Version.xml");
            Version version = typeof(FormMarinePlotter).Assembly.GetName().Version;
            var told = new System.Collections.Generic.List<string>();
            try
            {
                foreach (string other in new[] { "99.0.0.0", version.ToString(), "1.0.0.0" })
                {
                    File.WriteAllText(published, "<?xml version=\"1.0\"?>\r\n<MarinePlotter>\r\n<version>" + other + "</version>\r\n</MarinePlotter>\r\n");
                    RunningProgram.Answer(f => f.Text == "MarinePlotter version check completed" ? StartupTests.Do(() => told.Add(Targets.Text(f)), Targets.Text(f).Contains("new version") ? "Yes" : "OK") : null);
                    RunningProgram.Answer(f => f.Text == "Could not open the MarinePlotter web page" ? StartupTests.Do(() => told.Add(f.Text), "OK") : null);

                    program.Ui(() => Parts.Menu(program.Form, "checkForupdateToolStripMenuItem").PerformClick());
                    RunningProgram.ClearAnswers();
                }

                Assert.Equal(4, told.Count);
                Assert.Contains("MarinePlotter new version [99.0.0.0] detected.", told[0]);
                Assert.Equal("Could not open the MarinePlotter web page", told[1]);
                Assert.Contains("Your MarinePlotter copy is the current version.", told[2]);
                Assert.Contains("Your MarinePlotter copy is the newest version.", told[3]);
                Assert.Contains("The latest release is: 1.0.0.0", told[3]);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                File.Delete(published);
            }
        }

        // T3: an I typed while that message box is up (Mono's message box takes it for a third
        // button, Ignore) leaves the box to its OK and the program running.
        [Fact]
        public void AnITypedIntoAMessageBoxLeavesTheProgramRunning()
        {
            Web.WaitConnected();
            string published = Web.File("http://www.marineplotter.example/MarinePlotter/Version.xml");
            File.WriteAllText(published, "<MarinePlotter><version>" + typeof(FormMarinePlotter).Assembly.GetName().Version + "</version></MarinePlotter>");
            bool told = false;
            RunningProgram.Answer(f => f.Text == "MarinePlotter version check completed" ? Type(f, 'i') : null);
            RunningProgram.Answer(f => f.Text == "MarinePlotter version check completed" ? StartupTests.Said(ref told, "OK") : null);
            try
            {
                program.Ui(() => Parts.Menu(program.Form, "checkForupdateToolStripMenuItem").PerformClick());
            }
            finally
            {
                File.Delete(published);
            }

            Assert.True(told);
            program.CollectGarbage();
        }

        /// <summary>
        /// Posts a character to a window's focused control, as Mono's X11 driver does for a key, and
        /// returns an answer that clicks no button, so the window stays up for the next answer.
        /// </summary>
        private static string Type(Form f, char c)
        {
            Type xplat = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI");
            Type msg = typeof(Form).Assembly.GetType("System.Windows.Forms.Msg");
            xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null)
                .Invoke(null, new object[] { (f.ActiveControl ?? f).Handle, Enum.ToObject(msg, 0x0102), (IntPtr)c, IntPtr.Zero });
            return "";
        }

        // T4: Help > Go to the web site and Help > Tutorials: no browser can be opened here, and
        // each says so instead of ending the program.
        [Fact]
        public void WebSiteAndTutorialsSayWhenNoBrowserOpens()
        {
            Web.WaitConnected();
            var told = new System.Collections.Generic.List<string>();
            RunningProgram.Answer(f => f.Text == "Could not go to web-site" ? StartupTests.Do(() => told.Add(Targets.Text(f)), "OK") : null);
            RunningProgram.Answer(f => f.Text == "Could not open the tutorials" ? StartupTests.Do(() => told.Add(Targets.Text(f)), "OK") : null);

            program.Ui(() => Parts.Menu(program.Form, "gotoWebsiteToolStripMenuItem").PerformClick());
            program.Ui(() => Parts.Menu(program.Form, "tutorialsToolStripMenuItem").PerformClick());

            RunningProgram.ClearAnswers();
            Assert.Equal(2, told.Count);
            Assert.DoesNotContain(told, t => t.Contains("Internet not available."));
        }

        // T5: Help > About shows the product, version and company recorded in the program.
        [Fact]
        public void AboutShowsTheProgramsNameVersionAndCompany()
        {
            string[] shown = null;
            RunningProgram.Answer(f => f is AboutBox
                ? StartupTests.Do(() => shown = new[] { "labelProductName", "labelVersion", "labelCompanyName" }.Select(n => f.Controls.Find(n, true).Single().Text).ToArray(), "OK")
                : null);

            program.Ui(() => Parts.Menu(program.Form, "aboutToolStripMenuItem").PerformClick());

            string version = typeof(FormMarinePlotter).Assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyInformationalVersionAttribute), false)
                .Cast<System.Reflection.AssemblyInformationalVersionAttribute>().Single().InformationalVersion;
            Assert.Equal(new[] { "MarinePlotter", "Version " + version, "Harbourlight Labs" }, shown);
        }

        // T7: an error lights the [E] button; the button, View > Error log and Shift+E show it in
        // the Errors window.
        [Fact]
        public void AnErrorLightsTheErrorButtonThatShowsTheErrorsWindow()
        {
            var button = (ToolStripButton)Parts.Field(program.Form, "plotButtonErrors");
            try
            {
                ClassErrors.Write("Error9997", "HelpTests", ".an error for the Errors window");
                Parts.WaitFor(() => program.Ui(() => button.Enabled));

                program.Ui(() => button.PerformClick());
                Assert.True(program.Ui(() => ClassForms.formErrors.Visible));
                Assert.Contains("Error9997 HelpTests.an error for the Errors window", program.Ui(() => ((TextBox)Parts.Field(ClassForms.formErrors, "textBox")).Text));

                program.Ui(() => ClassForms.formErrors.ShowForm(false, false));
                program.Ui(() => Parts.Call(program.Form, "Form_KeyDown", program.Form, new KeyEventArgs(Keys.Shift | Keys.E)));
                Assert.True(program.Ui(() => ClassForms.formErrors.Visible));

                program.Ui(() => ClassForms.formErrors.ShowForm(false, false));
                program.Ui(() => Parts.Menu(program.Form, "viewErrorLog").PerformClick());
                Assert.True(program.Ui(() => ClassForms.formErrors.Visible));
            }
            finally
            {
                program.Ui(() => { ClassForms.formErrors.Clear(); ClassForms.formErrors.ShowForm(false, false); });
                ClassErrors.DeleteLog();
            }
        }

        // T8: View > Log file opens the error log in Notepad.
        [Fact]
        public void TheLogFileOpensInNotepad()
        {
            using (var programs = new RecordingPrograms("NotePad.exe"))
            {
                try
                {
                    ClassErrors.Log("Error9998", "HelpTests", ".a line for the log file");

                    program.Ui(() => Parts.Call(program.Form, "View_LogFile", null, EventArgs.Empty));

                    string opened = programs.Calls("NotePad.exe", 1).Single().Replace('\\', '/');
                    Assert.Contains("HelpTests.a line for the log file", File.ReadAllText(opened));
                }
                finally
                {
                    ClassErrors.DeleteLog();
                }
            }
        }

        // T9: Xtools > Find the forms brings an off-screen window back to the corner, and says so
        // when there is none.
        [Fact]
        public void FindTheFormsBringsOffScreenWindowsBack()
        {
            Form form = ClassForms.formErrors;
            try
            {
                program.Ui(() => { form.Show(); form.Location = new Point(-5000, -5000); });

                program.Ui(() => Parts.Menu(program.Form, "findFormToolStripMenuItem").PerformClick());
                Assert.Equal(Point.Empty, program.Ui(() => form.Location));

                bool none = false;
                RunningProgram.Answer(f => f.Text == "Search for off screen forms" ? StartupTests.Said(ref none, "OK") : null);
                program.Ui(() => Parts.Menu(program.Form, "findFormToolStripMenuItem").PerformClick());
                Assert.True(none);
            }
            finally
            {
                RunningProgram.ClearAnswers();
                program.Ui(() => form.Hide());
            }
        }

        // T10: Xtools > Fix the big red X puts a new plot in place of the broken one.
        [Fact]
        public void FixTheRedXReplacesThePlot()
        {
            PictureBox old = program.Form.plot;
            Control panel = program.Ui(() => old.Parent);
            int fixes = 0;
            RunningProgram.Answer(f => f.Text == "Big Red X error recovery" ? StartupTests.Count(ref fixes, "Yes") : null);
            RunningProgram.Answer(f => f.Text == "Fixed the Big Red-X error" ? StartupTests.Count(ref fixes, "OK") : null);

            program.Ui(() => Parts.Menu(program.Form, "redXFixToolStripMenuItem").PerformClick());

            PictureBox plot = program.Form.plot;
            Assert.Equal(2, fixes);
            Assert.NotSame(old, plot);
            Assert.True(old.IsDisposed);
            Assert.Same(panel, program.Ui(() => plot.Parent));
            Assert.Equal(DockStyle.Fill, plot.Dock);
            Assert.Same(Parts.Field(program.Form, "contextMenuStrip"), plot.ContextMenuStrip);

            // The new plot answers as the old one did: a double-click zooms in one level.
            ClassMercatorProjection mp = program.Form.MP;
            float scale = program.Ui(() => mp.GetScale());
            double lat = program.Ui(() => mp.GetCenterLat()), lon = program.Ui(() => mp.GetCenterLon());
            try
            {
                program.Ui(() => Parts.Call(plot, "OnDoubleClick", EventArgs.Empty));
                Assert.Equal(scale + 1, program.Ui(() => mp.GetScale()));
            }
            finally
            {
                program.Ui(() => { program.Form.SetCenter(lat, lon); mp.SetScale(scale); program.Form.SetPlotScale(scale); });
            }
        }

        // T11: the developers' error reporting item only says it is reserved.
        [Fact]
        public void ReviseErrorReportingIsReservedForDevelopment()
        {
            bool told = false;
            RunningProgram.Answer(f => f.Text == "Revise the error reporting methods" ? StartupTests.Said(ref told, "OK") : null);

            program.Ui(() => Parts.Call(program.Form, "Xtools_ReviseErrorReporting", null, EventArgs.Empty));

            Assert.True(told);
        }

        // T13: the Stop button raises the terminate flag that long jobs watch.
        [Fact]
        public void TheStopButtonStopsLongJobs()
        {
            var stop = (Button)Parts.Field(program.Form, "buttonStopActivity");
            try
            {
                program.Ui(() => { program.Form.ShouldTerminate(false); program.Form.ShowStopButton(true); });

                program.Ui(() => stop.PerformClick());

                Assert.True((bool)Parts.Field(program.Form, "bTerminate"));
            }
            finally
            {
                program.Ui(() => { program.Form.ShowStopButton(false); program.Form.ShouldTerminate(false); });
            }
        }

        // T13: the wait text, the progress bar and the Stop button a long job shows, and the tiles'
        // attribution button, lie in the main window: every window above each, up to the main
        // window, is mapped.
        [Fact]
        public void TheWaitTextProgressBarStopAndAttributionButtonsLieInTheMainWindow()
        {
            try
            {
                program.Ui(() => { program.Form.ProgressBarSetMaximum(400); program.Form.ShowWait(true, "Opening ENC 1 of 400", true, true); });

                foreach (string name in new[] { "labelWait", "progressBar", "buttonStopActivity", "buttonShowAttributionLinks" })
                    Assert.True(program.Ui(() => InTheMainWindow(program.Form, (Control)Parts.Field(program.Form, name))), name);
            }
            finally
            {
                program.Ui(() => { program.Form.ShowWait(false); program.Form.ProgressBarSetMaximum(0); });
            }
        }

        private static bool InTheMainWindow(Form form, Control control)
        {
            Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");
            object w = hwnd.GetMethod("ObjectFromHandle").Invoke(null, new object[] { control.Handle });
            while ((w = hwnd.GetProperty("Parent").GetValue(w)) != null)
            {
                if (!(bool)hwnd.GetProperty("Mapped").GetValue(w)) return false;
                if ((IntPtr)hwnd.GetProperty("Handle").GetValue(w) == form.Handle) return true;
            }
            return false;
        }
    }
}

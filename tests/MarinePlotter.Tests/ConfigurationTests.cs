/*
 * Drives the running plotter's Tools menu items from tests and checks what they leave behind: the
 * configuration switches in memory and in the registry, the user.config backup and restore, window
 * settings kept across a restart, and the coastline folder choice. Each test first registers
 * answers for the dialogs it expects with RunningProgram.Answer, each matching a window by title
 * or type and returning the button to press, then clicks a menu item on the UI thread through
 * program.Ui. Shared state such as answers, form flags, registry values and files is put back in
 * finally blocks, so later tests in the collection meet the same program.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these tests can share the
    /// single running program given to the constructor and change its global state in turn.
    /// </summary>
    [Collection("Program")]
    public class ConfigurationTests
    {
        private readonly RunningProgram program;

        public ConfigurationTests(RunningProgram program)
        {
            this.program = program;
        }

        // R1, A13: Tools > Configuration; Okay stores the switches, and the restart is offered.
        [Fact]
        public void ConfigurationOkayStoresTheSwitchesAndOffersARestart()
        {
            // Set by StartupTests.Said when the restart question appears; answering it No keeps
            // this program running, which every later assert relies on.
            bool offered = false;
            try
            {
                // The configuration dialog is answered by clearing its IMG check box and pressing
                // Okay; only that switch is touched, so bENC must still read True in the registry.
                RunningProgram.Answer(f => f is FormConfiguration ? StartupTests.Do(() => Check(f, "checkBoxIMG").Checked = false, "Okay") : null);
                RunningProgram.Answer(f => f.Text == "MarinePlotter configuration changed" ? StartupTests.Said(ref offered, "No") : null);

                program.Ui(() => Parts.Menu(program.Form, "configurationToolStripMenuItem").PerformClick());

                Assert.True(offered);
                Assert.False(ClassConfiguration.bIMG);
                Assert.Equal("False", RegistrySnapshot.Value("bIMG"));
                Assert.Equal("True", RegistrySnapshot.Value("bENC"));
                // The restart was declined, so no restart is pending and the main window is still
                // shown.
                Assert.False(program.Form.bRestartProgram);
                Assert.True(program.Ui(() => program.Form.Visible));
            }
            finally
            {
                // Answers are cleared first so none carry into the next test; bIMG is then set
                // back and written to the registry so later tests see the switch on again.
                RunningProgram.ClearAnswers();
                ClassConfiguration.bIMG = true;
                ClassRegistry.SetConfiguration();
            }
        }

        // R1: Cancel leaves the switches as they were.
        [Fact]
        public void ConfigurationCancelChangesNothing()
        {
            // The registry value is read before the dialog opens, so the comparison after Cancel
            // catches any write to the registry, not only a change to the in-memory flag.
            string stored = RegistrySnapshot.Value("bENC");
            try
            {
                // ENC is unchecked in the dialog but Cancel is pressed, so neither
                // ClassConfiguration.bENC nor its registry value may change.
                RunningProgram.Answer(f => f is FormConfiguration ? StartupTests.Do(() => Check(f, "checkBoxENC").Checked = false, "Cancel") : null);

                program.Ui(() => Parts.Menu(program.Form, "configurationToolStripMenuItem").PerformClick());

                Assert.True(ClassConfiguration.bENC);
                Assert.Equal(stored, RegistrySnapshot.Value("bENC"));
            }
            finally
            {
                RunningProgram.ClearAnswers();
            }
        }

        // R2: Tools > User settings > Make a backup copy, to a new name picked in the backup
        // folder; the copy of user.config is written when the program closes.
        [Fact]
        public void BackupCopyIsMadeUnderThePickedName()
        {
            string folder = ClassRegistry.GetSettingsBackupFolder();
            string backup = Path.Combine(folder, "picked.backup");
            using (new RegistrySnapshot())
            {
                try
                {
                    // Existing backups are removed so the menu item asks the first-backup
                    // question; with one present it asks the already-exists question instead, as
                    // the second half of this test shows.
                    foreach (string old in Directory.GetFiles(folder, "*.backup")) File.Delete(old);
                    // A bare file name with no folder is what the save dialog returns here; the
                    // asserts show it is taken as lying in the backup folder and stored as the
                    // backup file name.
                    program.Ui(() => ((SaveFileDialog)Parts.Field(program.Form, "saveSettingsBackupFileDialog")).FileName = "picked.backup");
                    int refused = 0;
                    RunningProgram.Answer(f => f.Text == "Make a program configuration settings backup file" ? "Yes" : null);
                    RunningProgram.Answer(f => f.Text == "Save the settings backup file . . ." ? "Save" : null);
                    // Counts each refusal of the picked folder; this test expects none, since the
                    // bare name lies in the backup folder.
                    RunningProgram.Answer(f => f.Text == "Invalid MarinePlotter settings backup folder" ? StartupTests.Count(ref refused, "OK") : null);
                    // A second answer for the same save dialog, Cancel, ends a repeated asking
                    // after a refusal instead of leaving the dialog open.
                    RunningProgram.Answer(f => f.Text == "Save the settings backup file . . ." ? "Cancel" : null);
                    // Declines the follow-up question so the program keeps running.
                    RunningProgram.Answer(f => f.Text == "Program setting backup" ? "Cancel" : null);

                    program.Ui(() => Parts.Menu(program.Form, "toolsMakeBackupCopy").PerformClick());

                    Assert.Equal(0, refused);
                    Assert.Equal("picked.backup", ClassRegistry.GetSettingsBackupFileName());
                    // The copy is only scheduled: bBackupSettings tells the close to make it, and
                    // no restart is set.
                    Assert.True(program.Form.bBackupSettings);
                    Assert.False(program.Form.bRestartProgram);

                    // What Form_Closing does with bBackupSettings set.
                    string config = Parts.UserConfig(program);
                    Assert.True(File.Exists(config), config);
                    // Makes the copy the close would make, so the backup's text can be compared
                    // with user.config without ending the program.
                    ClassForms.BackupSettings();

                    Assert.Equal(File.ReadAllText(config), File.ReadAllText(backup));

                    // With a backup there, Yes picks a new name for the next one.
                    RunningProgram.ClearAnswers();
                    // Cleared so the assert after the second click proves that click set the flag
                    // again.
                    program.Form.bBackupSettings = false;
                    program.Ui(() => ((SaveFileDialog)Parts.Field(program.Form, "saveSettingsBackupFileDialog")).FileName = "second.backup");
                    // With picked.backup now in the folder, the first question has a different
                    // title; Yes goes on to pick a new name.
                    RunningProgram.Answer(f => f.Text == "A configuration file backup copy already exists" ? "Yes" : null);
                    RunningProgram.Answer(f => f.Text == "Save the settings backup file . . ." ? "Save" : null);
                    RunningProgram.Answer(f => f.Text == "Program setting backup" ? "Cancel" : null);

                    program.Ui(() => Parts.Menu(program.Form, "toolsMakeBackupCopy").PerformClick());

                    Assert.Equal("second.backup", ClassRegistry.GetSettingsBackupFileName());
                    Assert.True(program.Form.bBackupSettings);
                }
                finally
                {
                    // The flag is cleared so the program's own close makes no backup, and the
                    // picked backup file is removed.
                    RunningProgram.ClearAnswers();
                    program.Form.bBackupSettings = false;
                    File.Delete(backup);
                }
            }
        }

        // R2: a backup name outside the backup folder is refused and asked for again.
        [Fact]
        public void BackupOutsideTheBackupFolderIsAskedForAgain()
        {
            string folder = ClassRegistry.GetSettingsBackupFolder();
            using (new RegistrySnapshot())
            {
                try
                {
                    foreach (string old in Directory.GetFiles(folder, "*.backup")) File.Delete(old);
                    // The pick is made one folder up from the backup folder; asked again, it is cancelled.
                    program.Ui(() => ((SaveFileDialog)Parts.Field(program.Form, "saveSettingsBackupFileDialog")).FileName = Path.Combine(RunningProgram.DataFolder, "elsewhere.backup"));
                    int refused = 0;
                    RunningProgram.Answer(f => f.Text == "Make a program configuration settings backup file" ? "Yes" : null);
                    RunningProgram.Answer(f => f.Text == "Save the settings backup file . . ." ? "Save" : null);
                    RunningProgram.Answer(f => f.Text == "Invalid MarinePlotter settings backup folder" ? StartupTests.Count(ref refused, "OK") : null);
                    RunningProgram.Answer(f => f.Text == "Save the settings backup file . . ." ? "Cancel" : null);

                    program.Ui(() => Parts.Menu(program.Form, "toolsMakeBackupCopy").PerformClick());

                    // One refusal, then the repeated save dialog is cancelled, so no backup is
                    // scheduled and the stored name is not replaced by the outside one.
                    Assert.Equal(1, refused);
                    Assert.False(program.Form.bBackupSettings);
                    Assert.NotEqual("elsewhere.backup", ClassRegistry.GetSettingsBackupFileName());
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                }
            }
        }

        // R3: Tools > User settings > Restore from a backup copy replaces user.config with the
        // chosen backup and closes the program for its restart (the close is held back here).
        [Fact]
        public void RestoreReplacesTheUserSettingsAndClosesForTheRestart()
        {
            string folder = ClassRegistry.GetSettingsBackupFolder();
            string backup = Path.Combine(folder, "restore me.backup");
            string config = Parts.UserConfig(program);
            // The current user.config text, written back in finally whatever the restore did to
            // it.
            string original = File.ReadAllText(config);
            bool closing = false;
            // Records the close the restore starts and cancels it, so the shared main window
            // survives for the asserts and for later tests.
            FormClosingEventHandler holdBack = (s, e) => { closing = true; e.Cancel = true; };
            using (new RegistrySnapshot())
            {
                try
                {
                    // The backup is the current settings plus a marker comment, so the assert can
                    // tell the restored file by its ending; the text stays well-formed XML, as a
                    // comment may follow the root element.
                    File.WriteAllText(backup, original + "<!-- restored -->\n");
                    // The open dialog returns a bare name, read from the backup folder where the
                    // file was written, as the stored name checked below shows.
                    program.Ui(() => ((OpenFileDialog)Parts.Field(program.Form, "openSettingsBackupFileDialog")).FileName = "restore me.backup");
                    program.Ui(() => program.Form.FormClosing += holdBack);
                    RunningProgram.Answer(f => f.Text == "Open a settings backup file . . ." ? "Open" : null);

                    program.Ui(() => Parts.Menu(program.Form, "toolsRestoreSettings").PerformClick());

                    Assert.Equal("restore me.backup", ClassRegistry.GetSettingsBackupFileName());
                    Assert.EndsWith("<!-- restored -->\n", File.ReadAllText(config));
                    Assert.True(closing);
                    Assert.True(program.Form.bRestartProgram);
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                    program.Ui(() => program.Form.FormClosing -= holdBack);
                    // These private flags are reset by reflection, together with the restart and
                    // backup flags, so the held-back close leaves no trace on the shared form.
                    Parts.SetField(program.Form, "MarinePlotterClosed", false);
                    Parts.SetField(program.Form, "bShuttingDown", false);
                    program.Form.bRestartProgram = false;
                    program.Form.bBackupSettings = false;
                    File.WriteAllText(config, original);
                    File.Delete(backup);
                }
            }
        }

        // R3: with no backup at all, the restore says so and changes nothing.
        [Fact]
        public void RestoreWithoutABackupChangesNothing()
        {
            string folder = ClassRegistry.GetSettingsBackupFolder();
            string config = Parts.UserConfig(program);
            string original = File.ReadAllText(config);
            // A backup file kept outside the backup folder, which holds no backups once the old
            // ones are deleted.
            string stray = Path.Combine(RunningProgram.Scratch, "stray.backup");
            using (new RegistrySnapshot())
            {
                try
                {
                    foreach (string old in Directory.GetFiles(folder, "*.backup")) File.Delete(old);
                    File.WriteAllText(stray, "<configuration/>");
                    program.Ui(() => ((OpenFileDialog)Parts.Field(program.Form, "openSettingsBackupFileDialog")).FileName = stray);
                    bool told = false;
                    RunningProgram.Answer(f => f.Text == "Open a settings backup file . . ." ? "Open" : null);
                    // Said records that the failure message appeared; its title is matched exactly
                    // as the program shows it.
                    RunningProgram.Answer(f => f.Text == "Could not restore the your settings configuration file." ? StartupTests.Said(ref told, "OK") : null);

                    program.Ui(() => Parts.Menu(program.Form, "toolsRestoreSettings").PerformClick());

                    Assert.True(told);
                    // Nothing was copied and no restart began, so user.config, the restart flag
                    // and the visible main window are all as before.
                    Assert.Equal(original, File.ReadAllText(config));
                    Assert.False(program.Form.bRestartProgram);
                    Assert.True(program.Ui(() => program.Form.Visible));
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                    File.Delete(stray);
                }
            }
        }

        // R4: a window's place and size are kept in user.config when the program closes and read
        // back when it starts.
        [Fact]
        public void AWindowKeepsItsPlaceAndSizeAcrossARestart()
        {
            // The window's current place and size are kept here and put back, with one more final
            // close, in finally.
            FormRecentCharts form = ClassForms.formRecentCharts;
            Point location = program.Ui(() => form.Location);
            Size size = program.Ui(() => form.Size);
            // The program closes its windows once they have a handle; a close before that disposes them.
            program.Ui(() => form.Handle);
            try
            {
                program.Ui(() => { form.Location = new Point(123, 45); form.Size = new Size(456, 321); });
                // The final close stores 123,45 and 456 by 321; the window is then moved and
                // resized so only a read of the stored values can bring those numbers back.
                program.Ui(() => form.FormFinalClose());
                program.Ui(() => { form.Location = new Point(5, 5); form.Size = new Size(300, 200); });

                // FormSettingsUpgrade reads the stored settings back, as a start would.
                program.Ui(() => form.FormSettingsUpgrade());

                Assert.Equal(new Point(123, 45), program.Ui(() => form.Location));
                Assert.Equal(new Size(456, 321), program.Ui(() => form.Size));
            }
            finally
            {
                program.Ui(() => { form.Location = location; form.Size = size; form.FormFinalClose(); });
            }
        }

        // R4: a colour the user did not change, the own-ship vector's Orange, is kept in
        // user.config when the program closes and read back when it starts.
        [Fact]
        public void AnUnchangedColourIsKeptAcrossARestart()
        {
            FormVesselSettings form = ClassForms.formVesselSettings;
            // Forces the handle to exist, as the window test above does, before the save.
            program.Ui(() => form.Handle);
            // The save of its final close, which would then close it for good.
            program.Ui(() => Plot.Call(form, "SaveFormSettings"));
            program.Ui(() => form.FormSettingsUpgrade());
            // The vector colour is not set by this test, so the value read back is the one the
            // save stored unchanged.
            Assert.Equal(Color.Orange, program.Ui(() => form.GetVectorColor()));
        }

        // R5: the coastline selector's Folder item asks for the coastline data folder.
        [Fact]
        public void TheCoastlineFolderIsChosenFromItsSelector()
        {
            using (new RegistrySnapshot())
            {
                try
                {
                    // With the coastline folder cleared, the browse dialog is offered the charts
                    // folder, which OK then accepts.
                    ClassRegistry.SetCoastlineFolder("");
                    bool asked = false;
                    RunningProgram.Answer(f => f.Text == "Browse For Folder" ? StartupTests.Said(ref asked, "OK") : null);
                    // The Folder item is a private field of the selector window, fetched by name.
                    var item = (ToolStripMenuItem)Parts.Field(ClassForms.formCoastlineSelector, "menuCoastlineFolder");

                    program.Ui(() => item.PerformClick());

                    Assert.True(asked);
                    // With no coastline folder yet, the charts folder is offered.
                    Assert.Equal(ClassRegistry.GetMarinePlotterChartsFolder(), ClassRegistry.GetCoastlineFolder());
                }
                finally
                {
                    RunningProgram.ClearAnswers();
                }
            }
        }

        /// <summary>
        /// Finds the named check box anywhere among the form's nested controls; Single throws when
        /// there is none or more than one.
        /// </summary>
        private static CheckBox Check(Form f, string name) => (CheckBox)f.Controls.Find(name, true).Single();
    }
}

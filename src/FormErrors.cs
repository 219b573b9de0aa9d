/*
 * Collects error text in a read-only text box that lasts the whole session, because a user close
 * is always cancelled and the window only hides. Insert may be called from any thread: it sets a
 * volatile flag at once and posts the text to the UI thread, so HasErrors can be true before the
 * text appears. Window placement is kept per user in Settings. Every instance reloads it on
 * creation and on upgrade, but only a host saves it, through FormFinalClose. Clicking a line that
 * begins with "FILE:" opens the named file in Notepad.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The 'Errors' window: the messages ClassErrors writes during this session (View > Error log,
    /// the [E] button). Closing only hides it; FormFinalClose saves its placement.
    /// </summary>
    public class FormErrors : Form
    {
        /// <summary>
        /// Per-user window placement; every instance reloads it, but only a host upgrades or saves
        /// it.
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// Set at once by Insert, on any thread, so HasErrors never has to read the text box from
        /// another thread.
        /// </summary>
        private volatile bool hasErrors = false;

        /// <summary>
        /// Matches Insert's signature so BeginInvoke can run Insert again on the UI thread.
        /// </summary>
        private delegate void InsertDelegate(string text);

        public FormErrors()
        {
            InitializeComponent();
            // The owner is set so Form_Closing can hand activation back to the main form when the
            // window hides.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the stored settings; a client only reloads them.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }

            LoadFormSettings();
        }

        /// <summary>
        /// Adds the text as the last line. Callers may be on any thread and may hold the
        /// ClassErrors lock, so the text is posted to the UI thread and never waited for. A failure
        /// goes to the console only, because ClassErrors would call back here.
        /// </summary>
        public void Insert(string text)
        {
            // Set before any marshalling, so HasErrors is true even while the posted text is still
            // queued.
            hasErrors = true;

            if (textBox.InvokeRequired)
            {
                try
                {
                    // Posts a call to this same method; on the UI thread InvokeRequired is false
                    // and the text is appended. BeginInvoke throws when the form has no window
                    // handle yet, which lands in the catch.
                    BeginInvoke(new InsertDelegate(Insert), new object[] { text });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FormErrors.Insert: Invoke failed ... {0}\r\n{1}", ex.Message, text);
                }
                return;
            }

            // A call that reaches the UI thread after the form is disposed is dropped.
            if (IsDisposed)
            {
                return;
            }

            // Each message ends with CRLF so the next one starts on its own line, which the FILE:
            // click relies on.
            textBox.AppendText(text + "\r\n");
        }

        public bool HasErrors()
        {
            return hasErrors;
        }

        public void Clear()
        {
            // Resets the flag together with the text, so HasErrors covers only messages since the
            // last clear.
            hasErrors = false;
            textBox.Clear();
        }

        /// <summary>
        /// topMost keeps the window above the charts, as when a chart test stops on an error.
        /// </summary>
        public void ShowForm(bool show, bool topMost)
        {
            if (!show)
            {
                Hide();
                return;
            }

            TopMost = topMost;
            // Restores a minimized window first; otherwise Show would leave it minimized.
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            Show();
            Activate();
        }

        /// <summary>
        /// Messages name a file on a line of its own that starts with "FILE:"; clicking that line
        /// opens the file.
        /// </summary>
        private void TextBox_MouseClick(object sender, MouseEventArgs e)
        {
            int line = textBox.GetLineFromCharIndex(textBox.GetCharIndexFromPosition(e.Location));
            // Guards the Lines lookup, for example when the box is empty and Lines has no entries.
            if (line < 0 || line >= textBox.Lines.Length)
            {
                return;
            }

            string text = textBox.Lines[line].Trim();
            if (!text.StartsWith("FILE:"))
            {
                return;
            }

            // Skips the five characters of "FILE:", so "FILE:  run.log " gives "run.log"; a name
            // that does not exist is ignored without a message.
            string file = text.Substring(5).Trim();
            if (!File.Exists(file))
            {
                return;
            }

            try
            {
                System.Diagnostics.Process.Start("NotePad.exe", file);
            }
            catch (Exception ex)
            {
                // A failed Notepad start is reported with the file name and the exception message.
                ClassErrors.Write("Error2252", "FormErrors", $".TextBox_MouseClick Start NotePad {file}\r\n{ex.Message}");
            }
        }

        private void Button_Clear(object sender, EventArgs e)
        {
            Clear();
        }

        private void Button_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();

            Size size = formSettings.FormSize;
            // GetValidFormLocation may change the size through ref, so Size is applied after
            // Location, from the adjusted value.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        private void SaveFormSettings()
        {
            // A client never writes the placement.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            // Restores the window first so Location and Size record the normal placement, not a
            // minimized or maximized one.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // never allow form to really close; just hide
            ClassHelp.Close(this, "");
            // Cancelling keeps the form and its text alive for the session; the Close button and
            // Esc, through CancelButton, end up here too.
            e.Cancel = true;
            Hide();

            if (Owner != null)
                Owner.Activate();
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }

        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting]
            [DefaultSettingValue("600, 300")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is read-only, has no word wrap and is anchored on all sides, so it grows
        /// with the window.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            textBox = new TextBox();
            buttonClear = new Button();
            buttonClose = new Button();
            SuspendLayout();
            //
            // textBox
            //
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.BackColor = SystemColors.Window;
            textBox.Location = new Point(5, 34);
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Size = new Size(574, 222);
            textBox.TabIndex = 2;
            textBox.WordWrap = false;
            toolTip.SetToolTip(textBox, "Click a \"FILE:\" line to open that file");
            textBox.MouseClick += TextBox_MouseClick;
            //
            // buttonClear
            //
            buttonClear.Location = new Point(5, 5);
            buttonClear.Name = "buttonClear";
            buttonClear.Size = new Size(75, 23);
            buttonClear.TabIndex = 0;
            buttonClear.Text = "Clear";
            toolTip.SetToolTip(buttonClear, "Clear the messages shown in this window");
            buttonClear.UseVisualStyleBackColor = true;
            buttonClear.Click += Button_Clear;
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(504, 5);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Hide the window");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Button_Close;
            //
            // FormErrors
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(584, 261);
            Controls.Add(textBox);
            Controls.Add(buttonClose);
            Controls.Add(buttonClear);
            MinimumSize = new Size(300, 150);
            Name = "FormErrors";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Errors";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private TextBox textBox;
        private Button buttonClear;
        private Button buttonClose;
    }
}

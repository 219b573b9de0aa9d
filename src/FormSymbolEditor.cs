/*
 * Keeps one script file's text, its parsed symbol and a modified flag in step. LoadSymbol reads
 * the file, takes acronym and type from the file name and parses it; edits set the flag, Apply
 * reparses for the preview only, and Save reparses, writes the file and hands the symbol to the
 * library before the main form updates its items. ShouldSave guards every path that would lose
 * edits: opening, reloading and closing. Window placement and splitter position persist in user
 * settings.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Editor for one symbol library file (.sym, .lin or .pat). The script text is edited on the
    /// left and the parsed symbol is previewed on the right. Saving writes the file and puts the
    /// new symbol in place of the loaded one, then updates the charts. Closing only hides it.
    /// </summary>
    public class FormSymbolEditor : Form
    {
        /// <summary>
        /// Window placement kept between runs; the defaults apply until settings have been saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("600, 400")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("360")]
            public int SplitterDistance
            {
                get { return (int)this["SplitterDistance"]; }
                set { this["SplitterDistance"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem menuOpen;
        private ToolStripMenuItem menuSave;
        private ToolStripMenuItem menuReload;
        private ToolStripMenuItem menuApply;
        private SplitContainer splitContainer;
        private TextBox textBox;
        private PictureBox pictureBox;
        private Label labelStatus;
        private OpenFileDialog openFileDialog;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// File being edited; empty until a file is loaded, which keeps Save disabled and makes
        /// Reload do nothing.
        /// </summary>
        private string pathname = "";
        private string acronym = "";
        private string type = "";
        /// <summary>
        /// Last successful parse, or null when the script has errors or nothing is loaded; the
        /// preview draws only this.
        /// </summary>
        private ClassSymbol symbol;
        /// <summary>
        /// True from the first text change until a load, a save or a discard.
        /// </summary>
        private bool modified;

        public FormSymbolEditor()
        {
            InitializeComponent();
            // The main form owns the editor so it can be reactivated when the editor hides.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host process upgrades and saves the stored settings, so a client never
            // writes them; every process then reloads its window placement.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Opens the symbol file for editing. The name and type are taken from the file name, as
        /// the symbol library does, for example "ACHARE02.SYM".
        /// </summary>
        public void LoadSymbol(string pathname)
        {
            // Unsaved edits are settled first; a cancel leaves the current file and text
            // untouched, as does a read failure below.
            if (!ShouldSave()) return;
            string text;
            try
            {
                text = File.ReadAllText(pathname);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message + "\r\n\r\n" + pathname, "Could not open the symbol file");
                return;
            }
            // Example: "C:\Sym\achare02.sym" upper-cases to "ACHARE02.SYM", the dot is at 8, the
            // acronym is "ACHARE02" and the type is "SYM". With no separator the index is -1, so
            // the whole path is the name; with no dot the type is empty.
            string name = pathname.Substring(pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar }) + 1).ToUpper();
            int dot = name.LastIndexOf('.');
            this.pathname = pathname;
            acronym = dot < 0 ? name : name.Substring(0, dot).Trim();
            type = dot < 0 ? "" : name.Substring(dot + 1).Trim();
            // Setting the text raises TextChanged and marks the editor modified, so
            // SetModified(false) must come after it.
            textBox.Text = text;
            Text = " Symbol Editor - " + name;
            Parse();
            SetModified(false);
        }

        /// <summary>
        /// Builds the symbol from the script text the same way the library loads it. Returns false
        /// when the script does not parse; the reason is in the error log.
        /// </summary>
        private bool Parse()
        {
            ClassSymbol newSymbol = new ClassSymbol(acronym, type);
            if (!ClassSymbols.ReadScript(newSymbol, textBox.Text, true))
            {
                symbol = null;
                labelStatus.BackColor = Color.LightPink;
                labelStatus.Text = "The script has errors; see the error log.";
                pictureBox.Invalidate();
                return false;
            }
            symbol = newSymbol;
            labelStatus.BackColor = SystemColors.Control;
            labelStatus.Text = string.Format("{0} {1} {2}", acronym, type, symbol.description);
            pictureBox.Invalidate();
            return true;
        }

        private void SetModified(bool value)
        {
            modified = value;
            // Save also needs a file path; Apply needs only unparsed edits.
            menuSave.Enabled = value && !string.IsNullOrWhiteSpace(pathname);
            menuApply.Enabled = value;
        }

        /// <summary>
        /// Writes the script and replaces the library symbol with the new one, so the charts draw
        /// it after they are updated.
        /// </summary>
        private bool Save()
        {
            // Parsing first keeps a script with errors from being written or put in the library.
            if (!Parse())
            {
                MessageBox.Show(this, "Please correct the script before saving it.", "Could not save the symbol");
                return false;
            }
            try
            {
                File.WriteAllText(pathname, textBox.Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message + "\r\n\r\n" + pathname, "Could not save the symbol file");
                return false;
            }
            // The library and charts are updated only after the file is written; when the write
            // fails, the text stays modified.
            SetModified(false);
            ClassSymbols.Replace(symbol);
            ClassForms.formMarinePlotter.UpdateItems();
            return true;
        }

        /// <summary>
        /// Returns false when the user cancels, so the current text stays.
        /// </summary>
        private bool ShouldSave()
        {
            if (!modified) return true;
            DialogResult answer = MessageBox.Show(this, "Do you want to save the changes?", "The symbol script has changed", MessageBoxButtons.YesNoCancel);
            if (answer == DialogResult.Cancel) return false;
            // Yes returns the save result, so a failed save also stops the open, reload or close.
            if (answer == DialogResult.Yes) return Save();
            // No discards the edits: clearing the flag lets the caller go ahead without asking
            // again.
            SetModified(false);
            return true;
        }

        private void Menu_Open(object sender, EventArgs e)
        {
            openFileDialog.InitialDirectory = ClassFolders.GetCommonSymbolizationFolder();
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                LoadSymbol(openFileDialog.FileName);
        }

        private void Menu_Save(object sender, EventArgs e)
        {
            Save();
        }

        private void Menu_Reload(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(pathname)) return;
            // Clearing the flag first stops LoadSymbol from asking to save the very edits Reload
            // is meant to discard.
            SetModified(false);
            LoadSymbol(pathname);
        }

        private void Menu_Apply(object sender, EventArgs e)
        {
            Parse();
            // Apply only redraws the preview; the text stays modified, and the next edit enables
            // Apply again.
            menuApply.Enabled = false;
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            SetModified(true);
        }

        private void PictureBox_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(ClassColors.Colors.GetColor("CHWHT"));
            if (symbol == null) return;
            try
            {
                symbol.DrawCentered(e.Graphics, pictureBox.ClientSize.Width, pictureBox.ClientSize.Height);
            }
            catch (Exception ex)
            {
                // Errors are logged under this form's own code, so a bad script leaves the preview
                // blank.
                ClassErrors.Write("Error3703", "FormSymbolEditor", $".PictureBox_Paint {acronym} {type} ... {ex.Message}");
            }
        }

        private void PictureBox_Resize(object sender, EventArgs e)
        {
            pictureBox.Invalidate();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // The stored size is passed by reference so GetValidFormLocation can adjust it along
            // with the location.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            splitContainer.SplitterDistance = formSettings.SplitterDistance;
        }

        private void SaveFormSettings()
        {
            // Client processes return without writing settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // Restoring the normal state first makes Location and Size the normal bounds rather
            // than those of a minimised or maximised window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.SplitterDistance = splitContainer.SplitterDistance;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // A cancelled or failed save keeps the window open with its text.
            if (!ShouldSave())
            {
                e.Cancel = true;
                return;
            }
            e.Cancel = true;
            Hide();
            // The owner is activated so focus returns to the main window after the hide.
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The split container is added first so it is docked last and fills only the space the
        /// menu strip and status label leave.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            menuStrip = new MenuStrip();
            menuFile = new ToolStripMenuItem();
            menuOpen = new ToolStripMenuItem();
            menuSave = new ToolStripMenuItem();
            menuReload = new ToolStripMenuItem();
            menuApply = new ToolStripMenuItem();
            splitContainer = new SplitContainer();
            textBox = new TextBox();
            pictureBox = new PictureBox();
            labelStatus = new Label();
            openFileDialog = new OpenFileDialog();
            menuStrip.SuspendLayout();
            ((ISupportInitialize)splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)pictureBox).BeginInit();
            SuspendLayout();
            // 
            // menuStrip
            // 
            menuStrip.Items.AddRange(new ToolStripItem[] { menuFile, menuApply });
            menuStrip.Location = new Point(2, 2);
            menuStrip.Name = "menuStrip";
            menuStrip.TabIndex = 0;
            // 
            // menuFile
            // 
            menuFile.DropDownItems.AddRange(new ToolStripItem[] { menuOpen, menuSave, menuReload });
            menuFile.Name = "menuFile";
            menuFile.Text = "&File";
            // 
            // menuOpen
            // 
            menuOpen.Name = "menuOpen";
            menuOpen.Text = "&Open...";
            menuOpen.ToolTipText = "Open a symbol, line or pattern file";
            menuOpen.Click += Menu_Open;
            // 
            // menuSave
            // 
            menuSave.Enabled = false;
            menuSave.Name = "menuSave";
            menuSave.Text = "&Save";
            menuSave.ToolTipText = "Save the script and use the symbol in the charts";
            menuSave.Click += Menu_Save;
            // 
            // menuReload
            // 
            menuReload.Name = "menuReload";
            menuReload.Text = "&Reload";
            menuReload.ToolTipText = "Discard the changes and read the file again";
            menuReload.Click += Menu_Reload;
            // 
            // menuApply
            // 
            menuApply.Enabled = false;
            menuApply.Name = "menuApply";
            menuApply.Text = "&Apply";
            menuApply.ToolTipText = "Draw the edited script in the preview";
            menuApply.Click += Menu_Apply;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Name = "splitContainer";
            splitContainer.Panel1.Controls.Add(textBox);
            splitContainer.Panel2.Controls.Add(pictureBox);
            splitContainer.Size = new Size(596, 346);
            splitContainer.SplitterDistance = 360;
            splitContainer.TabIndex = 1;
            // 
            // textBox
            // 
            textBox.AcceptsReturn = true;
            textBox.Dock = DockStyle.Fill;
            textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ScrollBars = ScrollBars.Both;
            textBox.TabIndex = 0;
            textBox.WordWrap = false;
            textBox.TextChanged += TextBox_TextChanged;
            // 
            // pictureBox
            // 
            pictureBox.Dock = DockStyle.Fill;
            pictureBox.Name = "pictureBox";
            pictureBox.TabIndex = 0;
            pictureBox.TabStop = false;
            toolTip.SetToolTip(pictureBox, "Preview; the circle marks the pivot point");
            pictureBox.Paint += PictureBox_Paint;
            pictureBox.Resize += PictureBox_Resize;
            // 
            // labelStatus
            // 
            labelStatus.Dock = DockStyle.Bottom;
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(596, 18);
            labelStatus.TabIndex = 2;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "Symbol files (*.sym;*.lin;*.pat)|*.sym;*.lin;*.pat|All Files (*.*)|*.*";
            openFileDialog.Title = "Open a symbol file";
            // 
            // FormSymbolEditor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(600, 390);
            Controls.Add(splitContainer);
            Controls.Add(labelStatus);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            MinimumSize = new Size(300, 200);
            Name = "FormSymbolEditor";
            Padding = new Padding(2);
            ShowIcon = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Symbol Editor";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel1.PerformLayout();
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)pictureBox).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

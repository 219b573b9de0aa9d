/*
 * Lets the user pick one NCO editing mode for the plot and, for a new coverage, type its place
 * name. ModeItem builds each mode item, tags it with its mode and records it in modeItems.
 * Clicking an item writes the mode to the main plotter form and asks it to redraw its overlay, and
 * UpdateMode then checks the item matching the mode it is given. EnablePlaceName opens the place
 * name entry and UncheckAll closes it, while OK and Cancel report through DialogResult. Closing
 * only hides the window, so one instance is reused.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The NCO editor tool window. Each menu item sets one NCO editing mode of the plot, and the
    /// mouse then adds, selects, moves, copies, pastes or deletes NCO objects. While a coverage is
    /// added the window also asks for the place name of the coverage rectangle.
    /// </summary>
    public class FormNcoEditor : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private MenuStrip menuStrip;
        private ToolStripMenuItem menuCoverage;
        private ToolStripMenuItem menuSounding;
        private ToolStripMenuItem menuPoint;
        private ToolStripMenuItem menuLine;
        private ToolStripMenuItem menuArea;
        private ToolStripMenuItem menuOff;
        private Label labelMode;
        private Label labelPlaceName;
        private TextBox textBoxPlaceName;
        private Button buttonOkay;
        private Button buttonCancel;
        private Button buttonClose;

        // One menu item per editing mode, and the paste item each copy mode enables.
        private readonly Dictionary<NCOMODE, ToolStripMenuItem> modeItems = new Dictionary<NCOMODE, ToolStripMenuItem>();
        /// <summary>
        /// Keys are the copy modes and values their paste modes; every value must be a mode given
        /// to ModeItem, or the modeItems lookups throw KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<NCOMODE, NCOMODE> pasteModes = new Dictionary<NCOMODE, NCOMODE>
        {
            { NCOMODE.EditSoundingCopy, NCOMODE.EditSoundingPaste },
            { NCOMODE.EditPointCopy, NCOMODE.EditPointPaste },
            { NCOMODE.EditLineCopy, NCOMODE.EditLinePaste },
            { NCOMODE.EditAreaCopy, NCOMODE.EditAreaPaste }
        };
        /// <summary>
        /// Used only to reject a place name already in CoverageList; while it is null, duplicate
        /// names are not checked.
        /// </summary>
        private ClassNCO nco;

        /// <summary>
        /// Holds the saved window location between runs.
        /// </summary>
        protected Settings formSettings = new Settings();

        public FormNcoEditor()
        {
            InitializeComponent();
            // Form_Closing activates this owner after hiding the window.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the settings, but every instance reloads them and
            // moves the window.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// The place name typed for the new coverage.
        /// </summary>
        public string PlaceName
        {
            // Trimmed, so " Bay " and "Bay" count as the same name in both checks in Button_Okay.
            get { return textBoxPlaceName.Text.Trim(); }
        }

        public void SetNCO(ClassNCO nco)
        {
            this.nco = nco;
        }

        /// <summary>
        /// Shows the mode: its menu item checked, the others not. Called whenever the mode is set
        /// and on every plot paint.
        /// </summary>
        public void UpdateMode(NCOMODE mode)
        {
            foreach (KeyValuePair<NCOMODE, ToolStripMenuItem> item in modeItems)
            {
                // NCOMODE.None has no item, so for it every item ends unchecked.
                item.Value.Checked = item.Key == mode;
            }
            string text = mode == NCOMODE.None ? "Not editing" : mode.ToString();
            // Setting Text only on change avoids relabelling on every paint.
            if (labelMode.Text != text)
            {
                labelMode.Text = text;
            }
        }

        /// <summary>
        /// A copy was made in the copy mode given, so its paste mode can be used.
        /// </summary>
        public void EnablePaste(NCOMODE mode)
        {
            // Modes other than copy modes are ignored, so any mode may be passed.
            if (pasteModes.ContainsKey(mode))
            {
                modeItems[pasteModes[mode]].Enabled = true;
            }
        }

        /// <summary>
        /// Asks for the place name of the coverage rectangle just drawn; OK or Cancel then hides
        /// the window with its DialogResult set.
        /// </summary>
        public void EnablePlaceName()
        {
            // Clears a result left from an earlier entry, so it is not read as the answer to this
            // one.
            DialogResult = DialogResult.None;
            textBoxPlaceName.Text = "";
            labelPlaceName.Enabled = true;
            textBoxPlaceName.Enabled = true;
            buttonOkay.Enabled = true;
            buttonCancel.Enabled = true;
            // Enter presses OK only while the entry is open; UncheckAll clears this again.
            AcceptButton = buttonOkay;
            Activate();
            textBoxPlaceName.Focus();
        }

        /// <summary>
        /// Unchecks every mode and closes the place name entry; with resetMode the plot leaves
        /// NCO editing as well.
        /// </summary>
        public void UncheckAll(bool resetMode)
        {
            labelPlaceName.Enabled = false;
            textBoxPlaceName.Enabled = false;
            buttonOkay.Enabled = false;
            buttonCancel.Enabled = false;
            AcceptButton = null;
            if (resetMode)
            {
                // The plotter's mode is changed before UpdateMode below, so the plotter and the
                // menu agree.
                ClassForms.formMarinePlotter.NcoMode = NCOMODE.None;
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
            UpdateMode(resetMode ? NCOMODE.None : ClassForms.formMarinePlotter.NcoMode);
        }

        /// <summary>
        /// A mode item sets its mode, or with a click on the checked item ends editing.
        /// </summary>
        private void Mode_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = (ToolStripMenuItem)sender;
            // Tag is the mode ModeItem stored; clicking the item already checked gives None and
            // ends editing. The checks themselves are changed only by UpdateMode.
            NCOMODE mode = item.Checked ? NCOMODE.None : (NCOMODE)item.Tag;
            ClassForms.formMarinePlotter.NcoMode = mode;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Menu_Off(object sender, EventArgs e)
        {
            UncheckAll(true);
        }

        private void Button_Okay(object sender, EventArgs e)
        {
            // An empty or blank name is refused and the entry stays open for another try.
            if (string.IsNullOrWhiteSpace(PlaceName))
            {
                MessageBox.Show(this, "Enter the place name.", "Could not add the NCO coverage");
                return;
            }
            if (nco != null && nco.CoverageList.ContainsKey(PlaceName))
            {
                MessageBox.Show(this, string.Format("The place name \"{0}\" is already used.", PlaceName), "Could not add the NCO coverage");
                return;
            }
            // The window stays alive after Hide, so the caller can still read this result.
            DialogResult = DialogResult.OK;
            Hide();
        }

        private void Button_Cancel(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Hide();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // The stored location and the current Size are passed to GetValidFormLocation, which
            // gives the location used.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
        }

        private void SaveFormSettings()
        {
            // Clients never write the settings; only other instances save the location.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // The window is restored first, so the saved Location is that of the normal window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // Goes through Form_Closing, which hides the window instead of closing it.
            Close();
        }

        /// <summary>
        /// Closing hides the window and ends NCO editing; the place name entry counts as
        /// cancelled.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Read before Hide, which makes Visible false; only a window that was showing ends
            // editing.
            bool editing = Visible;
            SaveFormSettings();
            ClassHelp.Close(this);
            // Cancelling the close keeps the form so it can be shown again.
            e.Cancel = true;
            DialogResult = DialogResult.Cancel;
            Hide();
            if (editing)
            {
                UncheckAll(true);
            }
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        public void FormFinalClose()
        {
            // Saves the location before requesting the close.
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private ToolStripMenuItem ModeItem(string text, NCOMODE mode, string toolTip)
        {
            // Name is built from the mode, and Mode_Click reads the mode back from Tag.
            ToolStripMenuItem item = new ToolStripMenuItem
            {
                Name = "menu" + mode,
                Tag = mode,
                Text = text,
                ToolTipText = toolTip
            };
            item.Click += Mode_Click;
            // Dictionary.Add throws on a mode added twice, so each mode has exactly one item.
            modeItems.Add(mode, item);
            return item;
        }

        /// <summary>
        /// ModeItem fills modeItems here, so the loop disabling the paste items must come after
        /// every ModeItem call.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            menuStrip = new MenuStrip();
            menuCoverage = new ToolStripMenuItem();
            menuSounding = new ToolStripMenuItem();
            menuPoint = new ToolStripMenuItem();
            menuLine = new ToolStripMenuItem();
            menuArea = new ToolStripMenuItem();
            menuOff = new ToolStripMenuItem();
            labelMode = new Label();
            labelPlaceName = new Label();
            textBoxPlaceName = new TextBox();
            buttonOkay = new Button();
            buttonCancel = new Button();
            buttonClose = new Button();
            menuStrip.SuspendLayout();
            SuspendLayout();
            //
            // menuStrip
            //
            menuStrip.Items.AddRange(new ToolStripItem[] { menuCoverage, menuSounding, menuPoint, menuLine, menuArea, menuOff });
            menuStrip.Location = new Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.Size = new Size(352, 24);
            menuStrip.TabIndex = 0;
            //
            // menuCoverage
            //
            menuCoverage.DropDownItems.AddRange(new ToolStripItem[] {
                ModeItem("&Add...", NCOMODE.AddCoverage, "Draw the coverage rectangle of a named place."),
                ModeItem("&Delete", NCOMODE.EditCoverageDelete, "Click the coverage rectangle to delete.") });
            menuCoverage.Name = "menuCoverage";
            menuCoverage.Text = "&Coverage";
            //
            // menuSounding
            //
            menuSounding.DropDownItems.AddRange(new ToolStripItem[] {
                ModeItem("&Add...", NCOMODE.AddSounding, "Click the sounding location."),
                ModeItem("&Delete", NCOMODE.EditSoundingDelete, "Click the sounding, then right-click and select Delete."),
                ModeItem("&Move", NCOMODE.EditSoundingMove, "Drag and drop the sounding."),
                ModeItem("&Copy", NCOMODE.EditSoundingCopy, "Click the sounding to copy."),
                ModeItem("&Paste", NCOMODE.EditSoundingPaste, "Click the location to paste the copied sounding.") });
            menuSounding.Name = "menuSounding";
            menuSounding.Text = "&Sounding";
            //
            // menuPoint
            //
            menuPoint.DropDownItems.AddRange(new ToolStripItem[] {
                ModeItem("&Add...", NCOMODE.AddPoint, "Click the point location."),
                ModeItem("A&ttributes...", NCOMODE.EditPointAttributes, "Click the point to edit its attributes."),
                ModeItem("&Delete", NCOMODE.EditPointDelete, "Click the point to delete."),
                ModeItem("&Move", NCOMODE.EditPointMove, "Drag and drop the point."),
                ModeItem("&Copy", NCOMODE.EditPointCopy, "Click the point to copy."),
                ModeItem("&Paste", NCOMODE.EditPointPaste, "Click the location to paste the selected points.") });
            menuPoint.Name = "menuPoint";
            menuPoint.Text = "&Point";
            //
            // menuLine
            //
            menuLine.DropDownItems.AddRange(new ToolStripItem[] {
                ModeItem("&Add...", NCOMODE.AddLine, "Click the line vertices, [U] to undo, [Esc] to end."),
                ModeItem("A&ttributes...", NCOMODE.EditLineAttributes, "Click the line to edit its attributes."),
                ModeItem("&Delete", NCOMODE.EditLineDelete, "Click the line to delete."),
                ModeItem("&Move", NCOMODE.EditLineMove, "Drag and drop the line."),
                ModeItem("&Copy", NCOMODE.EditLineCopy, "Click the line to copy."),
                ModeItem("&Paste", NCOMODE.EditLinePaste, "Click a line, then the location to paste the copied line."),
                ModeItem("&Split", NCOMODE.EditLineSplit, "Click the vertex where the line splits."),
                new ToolStripSeparator(),
                ModeItem("Appe&nd vertices", NCOMODE.EditLinePointAppend, "Click the line, then the vertices to append, [U] to undo."),
                ModeItem("&Insert vertices", NCOMODE.EditLinePointInsert, "Click the line vertex, then the vertices to insert before it, [U] to undo."),
                ModeItem("D&elete vertex", NCOMODE.EditLinePointDelete, "Click the vertex to delete."),
                ModeItem("M&ove vertex", NCOMODE.EditLinePointMove, "Drag and drop the vertex.") });
            menuLine.Name = "menuLine";
            menuLine.Text = "&Line";
            //
            // menuArea
            //
            menuArea.DropDownItems.AddRange(new ToolStripItem[] {
                ModeItem("&Add...", NCOMODE.AddArea, "Click the area vertices clockwise, [U] to undo, [Esc] to end."),
                ModeItem("A&ttributes...", NCOMODE.EditAreaAttributes, "Click the area to edit its attributes."),
                ModeItem("&Delete", NCOMODE.EditAreaDelete, "Click the area to delete."),
                ModeItem("&Move", NCOMODE.EditAreaMove, "Drag and drop the area."),
                ModeItem("&Copy", NCOMODE.EditAreaCopy, "Click the area to copy."),
                ModeItem("&Paste", NCOMODE.EditAreaPaste, "Click an area, then the location to paste the copied area."),
                new ToolStripSeparator(),
                ModeItem("Appe&nd vertices", NCOMODE.EditAreaPointAppend, "Click the area, then the vertices to append."),
                ModeItem("&Insert vertices", NCOMODE.EditAreaPointInsert, "Click the area vertex, then the vertices to insert before it."),
                ModeItem("D&elete vertex", NCOMODE.EditAreaPointDelete, "Click the vertex to delete."),
                ModeItem("M&ove vertex", NCOMODE.EditAreaPointMove, "Drag and drop the vertex.") });
            menuArea.Name = "menuArea";
            menuArea.Text = "&Area";
            //
            // menuOff
            //
            menuOff.Name = "menuOff";
            menuOff.Text = "O&ff";
            menuOff.ToolTipText = "End NCO editing.";
            menuOff.Click += Menu_Off;
            // Nothing is copied yet.
            foreach (NCOMODE paste in pasteModes.Values)
            {
                modeItems[paste].Enabled = false;
            }
            //
            // labelMode
            //
            labelMode.AutoSize = true;
            labelMode.Location = new Point(8, 32);
            labelMode.Name = "labelMode";
            labelMode.Size = new Size(62, 13);
            labelMode.TabIndex = 1;
            labelMode.Text = "Not editing";
            toolTip.SetToolTip(labelMode, "The NCO editing mode.");
            //
            // labelPlaceName
            //
            labelPlaceName.AutoSize = true;
            labelPlaceName.Location = new Point(8, 58);
            labelPlaceName.Name = "labelPlaceName";
            labelPlaceName.Size = new Size(64, 13);
            labelPlaceName.TabIndex = 2;
            labelPlaceName.Enabled = false;
            labelPlaceName.Text = "Place &name";
            //
            // textBoxPlaceName
            //
            textBoxPlaceName.Enabled = false;
            textBoxPlaceName.Location = new Point(80, 55);
            textBoxPlaceName.Name = "textBoxPlaceName";
            textBoxPlaceName.Size = new Size(264, 20);
            textBoxPlaceName.TabIndex = 3;
            toolTip.SetToolTip(textBoxPlaceName, "The name of the place the coverage rectangle covers.");
            //
            // buttonOkay
            //
            buttonOkay.Enabled = false;
            buttonOkay.Location = new Point(107, 84);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 4;
            buttonOkay.Text = "&OK";
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            //
            // buttonCancel
            //
            buttonCancel.Enabled = false;
            buttonCancel.Location = new Point(188, 84);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += Button_Cancel;
            //
            // buttonClose
            //
            buttonClose.Location = new Point(269, 84);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 6;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormNcoEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(352, 115);
            Controls.Add(labelMode);
            Controls.Add(labelPlaceName);
            Controls.Add(textBoxPlaceName);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            Controls.Add(buttonClose);
            Controls.Add(menuStrip);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MainMenuStrip = menuStrip;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNcoEditor";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "NCO Editor";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// FormLocation is stored per user.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
        }
    }
}

/*
 * Lets the user pick a tile source that has a cache folder and check the zoom levels to work on,
 * then hands each action to the main plot form with that source's folder. Scanning, area
 * selection, deleting and clearing all run through methods of ClassForms.formMarinePlotter.
 * Results come back through the public SetLevelCount and Selected. The form is hidden rather than
 * closed, so one instance lives on. Its location, size, checked levels and source persist in
 * per-user settings.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Scans a source's tile cache level by level, outlines the tiles it finds on the plot and
    /// shows their number per level; then deletes the found tiles, or the blank ones among them,
    /// inside a selected area.
    /// </summary>
    public class FormTileCacheScanner : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelSource;
        private ComboBox comboBoxSource;
        private Label labelFolder;
        private ListView listViewLevels;
        private ColumnHeader columnLevel;
        private ColumnHeader columnTiles;
        private Label labelArea;
        private Button buttonSelectArea;
        private Button buttonSelectWorld;
        private Button buttonScan;
        private Button buttonDelete;
        private Button buttonDeleteBlanks;
        private Button buttonClear;
        private Button buttonClose;

        /// <summary>
        /// Per-user persisted state; reloaded in the constructor and by FormSettingsUpgrade, and
        /// written by SaveFormSettings except on a client.
        /// </summary>
        protected Settings formSettings = new Settings();

        public FormTileCacheScanner()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            // One row per level, added in order, so a row's index equals its level number;
            // GetSelectedLevels, SetLevelCount and LoadFormSettings all rely on this.
            for (int level = 0; level < ClassTiles.LevelCount; level++)
            {
                listViewLevels.Items.Add(new ListViewItem(new string[] { level.ToString(CultureInfo.InvariantCulture), "" }));
            }
            // Must run after the rows exist, because it checks saved levels by row index.
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the stored settings, but every instance reloads
            // them afterwards.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// The checked levels, lowest first.
        /// </summary>
        public List<int> GetSelectedLevels()
        {
            List<int> levels = new List<int>();
            foreach (ListViewItem item in listViewLevels.CheckedItems)
            {
                // The row index is the level number, as the constructor built the list in level
                // order.
                levels.Add(item.Index);
            }
            // Sorting gives the lowest-first order whatever order CheckedItems yields.
            levels.Sort();
            return levels;
        }

        /// <summary>
        /// Shows a level's scan state: -2 not scanned yet, -1 scan of the level finished, else the
        /// number of tiles found so far.
        /// </summary>
        public void SetLevelCount(int level, int count)
        {
            // Levels with no row are ignored rather than throwing.
            if ((level < 0) || (level >= listViewLevels.Items.Count))
            {
                return;
            }
            ListViewItem.ListViewSubItem tiles = listViewLevels.Items[level].SubItems[1];
            if (count == -2)
            {
                tiles.Text = "";
            }
            else if (count == -1)
            {
                // A level that finished with no count reported yet shows "0 (done)"; after a count
                // of 1234 it shows "1,234 (done)" in an en-US culture.
                if (string.IsNullOrWhiteSpace(tiles.Text))
                {
                    tiles.Text = "0";
                }
                tiles.Text += " (done)";
            }
            else
            {
                tiles.Text = count.ToString("N0", CultureInfo.CurrentCulture);
            }
            // Repaints the list at once, so counts show while the caller is still busy on the UI
            // thread.
            listViewLevels.Update();
        }

        /// <summary>
        /// The area drawn on the plot for deleting; null when none is selected.
        /// </summary>
        public void Selected(ClassRectangleLatLon rectangle)
        {
            if (rectangle == null)
            {
                labelArea.Text = "Area: none selected";
            }
            else
            {
                // Invariant culture and four decimals, e.g. "Area: N 54.1234, W 3.5000, S 53.0000,
                // E 1.2500".
                labelArea.Text = string.Format(CultureInfo.InvariantCulture, "Area: N {0:F4}, W {1:F4}, S {2:F4}, E {3:F4}",
                    rectangle.North, rectangle.West, rectangle.South, rectangle.East);
            }
            // Brings this form back to the front after the area was chosen on the plot.
            Activate();
        }

        /// <summary>
        /// Lists the sources that have a tile cache folder: the loaded attributions and the NCI
        /// group sources.
        /// </summary>
        private void UpdateSources()
        {
            // The current choice is kept so rebuilding the list does not lose it; the saved source
            // is used when nothing is selected yet, as on first showing.
            string selected = (string)comboBoxSource.SelectedItem;
            if (string.IsNullOrWhiteSpace(selected))
            {
                selected = formSettings.Source;
            }
            List<string> sources = new List<string>();
            // The dictionary is locked while it is enumerated, so code that locks it too cannot
            // change it mid-loop.
            lock (ClassTiles.attributions)
            {
                foreach (string source in ClassTiles.attributions.Keys)
                {
                    if (!string.IsNullOrWhiteSpace(ClassTiles.GetTileFolder(source)))
                    {
                        sources.Add(source);
                    }
                }
            }
            foreach (ClassNciGroupData group in ClassNciGroup.groupData.Values)
            {
                foreach (ClassNciGroupItem item in group.groupItems.Values)
                {
                    // A source that is already listed or has no folder is skipped, so each name
                    // appears once.
                    if (!string.IsNullOrWhiteSpace(item.folder) && !sources.Contains(item.source))
                    {
                        sources.Add(item.source);
                    }
                }
            }
            sources.Sort();
            comboBoxSource.Items.Clear();
            comboBoxSource.Items.AddRange(sources.ToArray());
            if (comboBoxSource.Items.Contains(selected))
            {
                comboBoxSource.SelectedItem = selected;
            }
            else if (comboBoxSource.Items.Count > 0)
            {
                comboBoxSource.SelectedIndex = 0;
            }
            // Called directly because selecting the same item again, or having no items, raises no
            // change event, and the folder label must still match.
            ComboBox_SourceChanged(null, null);
        }

        private string GetSelectedFolder()
        {
            return ClassTiles.GetTileFolder((string)comboBoxSource.SelectedItem);
        }

        private void ComboBox_SourceChanged(object sender, EventArgs e)
        {
            string folder = GetSelectedFolder();
            labelFolder.Text = string.IsNullOrWhiteSpace(folder) ? "Folder: undefined" : "Folder: " + folder;
        }

        private void Button_SelectArea(object sender, EventArgs e)
        {
            // The area is dragged on the plot; the plot hands it back through Selected.
            ClassForms.formMarinePlotter.TileCacheSelectTiles(true, true);
            ClassForms.formMarinePlotter.Activate();
        }

        private void Button_SelectWorld(object sender, EventArgs e)
        {
            // The whole-world choice needs no drag, so the rectangle is read back from the plot at
            // once.
            ClassForms.formMarinePlotter.TileCacheSelectTiles(false, false);
            Selected(ClassForms.formMarinePlotter.GetTileCacheSelectionRectangle());
        }

        private void Button_Scan(object sender, EventArgs e)
        {
            // The folder is passed as GetTileFolder returns it, even when it is empty.
            ClassForms.formMarinePlotter.TileCachePlotTiles(GetSelectedFolder());
        }

        private void Button_Delete(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.TileCacheDeleteTiles(GetSelectedFolder());
        }

        private void Button_DeleteBlanks(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.TileCacheDeleteBlankTiles(GetSelectedFolder());
        }

        private void Button_Clear(object sender, EventArgs e)
        {
            // The plot's tiles are cleared first, then every row's count is blanked with -2.
            ClassForms.formMarinePlotter.TileCacheClearTiles();
            for (int level = 0; level < listViewLevels.Items.Count; level++)
            {
                SetLevelCount(level, -2);
            }
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // The source list is rebuilt on each showing, so sources loaded while the form was
            // hidden appear.
            if (Visible)
            {
                UpdateSources();
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = formSettings.FormSize;
            // GetValidFormLocation can change the size through the ref argument, so Size is set
            // from formSize after the call.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;
            // An empty Levels string splits into one empty entry; it fails TryParse, as do bad or
            // out-of-range entries, and those are skipped.
            foreach (string level in formSettings.Levels.Split(','))
            {
                if (int.TryParse(level, NumberStyles.Integer, CultureInfo.InvariantCulture, out int index) && (index >= 0) && (index < listViewLevels.Items.Count))
                {
                    listViewLevels.Items[index].Checked = true;
                }
            }
        }

        private void SaveFormSettings()
        {
            // Clients never write settings; only the host's values are kept.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restoring the normal state first makes the saved location and size those of the
            // normal window, not the minimized or maximized one.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            // Gives the same comma-separated form, e.g. "12,13,14", that LoadFormSettings parses.
            formSettings.Levels = string.Join(",", GetSelectedLevels());
            // With no source selected, the previously saved source is kept.
            if (comboBoxSource.SelectedItem != null)
            {
                formSettings.Source = (string)comboBoxSource.SelectedItem;
            }
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, so this also ends in Form_Closing, which hides the form.
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            SaveFormSettings();
            ClassHelp.Close(this);
            // Cancelling keeps the form and its controls alive, so showing it again reuses this
            // instance and its scan counts.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        public void FormFinalClose()
        {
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

        /// <summary>
        /// Builds and places the controls; the form-level events are attached last, after every
        /// control exists.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            labelSource = new Label();
            comboBoxSource = new ComboBox();
            labelFolder = new Label();
            listViewLevels = new ListView();
            columnLevel = new ColumnHeader();
            columnTiles = new ColumnHeader();
            labelArea = new Label();
            buttonSelectArea = new Button();
            buttonSelectWorld = new Button();
            buttonScan = new Button();
            buttonDelete = new Button();
            buttonDeleteBlanks = new Button();
            buttonClear = new Button();
            buttonClose = new Button();
            SuspendLayout();
            //
            // labelSource
            //
            labelSource.AutoSize = true;
            labelSource.Location = new Point(5, 10);
            labelSource.Name = "labelSource";
            labelSource.Size = new Size(41, 13);
            labelSource.TabIndex = 0;
            labelSource.Text = "&Source";
            //
            // comboBoxSource
            //
            comboBoxSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxSource.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSource.Location = new Point(52, 7);
            comboBoxSource.Name = "comboBoxSource";
            comboBoxSource.Size = new Size(190, 21);
            comboBoxSource.TabIndex = 1;
            comboBoxSource.SelectedIndexChanged += ComboBox_SourceChanged;
            toolTip.SetToolTip(comboBoxSource, "The tile source whose tile cache is scanned.");
            //
            // labelFolder
            //
            labelFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            labelFolder.AutoEllipsis = true;
            labelFolder.Location = new Point(5, 34);
            labelFolder.Name = "labelFolder";
            labelFolder.Size = new Size(237, 15);
            labelFolder.TabIndex = 2;
            labelFolder.Text = "Folder:";
            //
            // listViewLevels
            //
            listViewLevels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listViewLevels.CheckBoxes = true;
            listViewLevels.Columns.AddRange(new ColumnHeader[] { columnLevel, columnTiles });
            listViewLevels.FullRowSelect = true;
            listViewLevels.HideSelection = false;
            listViewLevels.Location = new Point(8, 54);
            listViewLevels.Name = "listViewLevels";
            listViewLevels.Size = new Size(234, 280);
            listViewLevels.TabIndex = 3;
            listViewLevels.UseCompatibleStateImageBehavior = false;
            listViewLevels.View = View.Details;
            toolTip.SetToolTip(listViewLevels, "Check the levels to scan. Levels below the plot scale are skipped.");
            //
            // columnLevel
            //
            columnLevel.Text = "Level";
            columnLevel.Width = 70;
            //
            // columnTiles
            //
            columnTiles.Text = "Tiles found";
            columnTiles.Width = 140;
            //
            // labelArea
            //
            labelArea.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            labelArea.AutoEllipsis = true;
            labelArea.Location = new Point(5, 340);
            labelArea.Name = "labelArea";
            labelArea.Size = new Size(330, 15);
            labelArea.TabIndex = 4;
            labelArea.Text = "Area: none selected";
            //
            // buttonScan
            //
            buttonScan.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonScan.Location = new Point(250, 5);
            buttonScan.Name = "buttonScan";
            buttonScan.Size = new Size(85, 23);
            buttonScan.TabIndex = 5;
            buttonScan.Text = "S&can";
            buttonScan.UseVisualStyleBackColor = true;
            buttonScan.Click += Button_Scan;
            toolTip.SetToolTip(buttonScan, "Find the cached tiles of the checked levels and outline them on the plot.");
            //
            // buttonSelectArea
            //
            buttonSelectArea.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSelectArea.Location = new Point(250, 54);
            buttonSelectArea.Name = "buttonSelectArea";
            buttonSelectArea.Size = new Size(85, 23);
            buttonSelectArea.TabIndex = 6;
            buttonSelectArea.Text = "Select &area";
            buttonSelectArea.UseVisualStyleBackColor = true;
            buttonSelectArea.Click += Button_SelectArea;
            toolTip.SetToolTip(buttonSelectArea, "Drag the area to work on across the plot.");
            //
            // buttonSelectWorld
            //
            buttonSelectWorld.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSelectWorld.Location = new Point(250, 83);
            buttonSelectWorld.Name = "buttonSelectWorld";
            buttonSelectWorld.Size = new Size(85, 23);
            buttonSelectWorld.TabIndex = 7;
            buttonSelectWorld.Text = "&Whole world";
            buttonSelectWorld.UseVisualStyleBackColor = true;
            buttonSelectWorld.Click += Button_SelectWorld;
            //
            // buttonDelete
            //
            buttonDelete.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonDelete.Location = new Point(250, 126);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new Size(85, 23);
            buttonDelete.TabIndex = 8;
            buttonDelete.Text = "&Delete";
            buttonDelete.UseVisualStyleBackColor = true;
            buttonDelete.Click += Button_Delete;
            toolTip.SetToolTip(buttonDelete, "Delete the scanned tiles inside the selected area.");
            //
            // buttonDeleteBlanks
            //
            buttonDeleteBlanks.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonDeleteBlanks.Location = new Point(250, 155);
            buttonDeleteBlanks.Name = "buttonDeleteBlanks";
            buttonDeleteBlanks.Size = new Size(85, 23);
            buttonDeleteBlanks.TabIndex = 9;
            buttonDeleteBlanks.Text = "Delete &blanks";
            buttonDeleteBlanks.UseVisualStyleBackColor = true;
            buttonDeleteBlanks.Click += Button_DeleteBlanks;
            toolTip.SetToolTip(buttonDeleteBlanks, "Delete the scanned tiles inside the selected area that have no visible pixel.");
            //
            // buttonClear
            //
            buttonClear.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClear.Location = new Point(250, 198);
            buttonClear.Name = "buttonClear";
            buttonClear.Size = new Size(85, 23);
            buttonClear.TabIndex = 10;
            buttonClear.Text = "C&lear";
            buttonClear.UseVisualStyleBackColor = true;
            buttonClear.Click += Button_Clear;
            toolTip.SetToolTip(buttonClear, "Forget the scanned tiles.");
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(250, 311);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(85, 23);
            buttonClose.TabIndex = 11;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormTileCacheScanner
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(340, 360);
            Controls.Add(buttonClose);
            Controls.Add(buttonClear);
            Controls.Add(buttonDeleteBlanks);
            Controls.Add(buttonDelete);
            Controls.Add(buttonSelectWorld);
            Controls.Add(buttonSelectArea);
            Controls.Add(buttonScan);
            Controls.Add(labelArea);
            Controls.Add(listViewLevels);
            Controls.Add(labelFolder);
            Controls.Add(comboBoxSource);
            Controls.Add(labelSource);
            MaximizeBox = false;
            MinimumSize = new Size(356, 300);
            Name = "FormTileCacheScanner";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Tile Cache Scanner";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            VisibleChanged += Form_VisibleChanged;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// User-scoped values stored by key through ClassSettings; each key string must match its
        /// property name.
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

            [UserScopedSetting()]
            [DefaultSettingValue("356, 399")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }

            /// <summary>
            /// The checked levels, as "12,13,14".
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string Levels
            {
                get { return (string)this["Levels"]; }
                set { this["Levels"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string Source
            {
                get { return (string)this["Source"]; }
                set { this["Source"] = value; }
            }
        }
    }
}

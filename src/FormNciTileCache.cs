/*
 * Drives NCI tile making from a window that stays alive after it is first built: closing it only
 * hides it, and its settings persist between sessions. Tile locations go into the shared
 * ClassTiles selection, either by plot clicks while checkBoxSelect is on or by
 * Button_SelectCharts. The level and action radios say what to do with them. Button_Start waits
 * for the plot to go idle and then calls the plot's NciProcessTilesInitialize,
 * NciProcessSelectedTiles, NciProcessTilesStopped and NciRestoreInitialPlot in that order. A stop
 * request sets bTerminate here and also tells the plot to terminate.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The NCI tile cache window: selects the tile locations at one level (by clicks, ranges or
    /// the open charts) and makes the NCI tiles there from the displayed charts, doing the action
    /// chosen for the tiles already in the cache. Tile selection also serves the NCV tiles.
    /// </summary>
    public class FormNciTileCache : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelTileCacheFolder;
        private Label labelLevel;
        public NumericUpDown numericLevel;
        private GroupBox groupBoxAction;
        public RadioButton buttonNone;
        public RadioButton buttonCreate;
        public RadioButton buttonMerge;
        public RadioButton buttonReplace;
        public RadioButton buttonDelete;
        private CheckBox checkBoxSelect;
        private RadioButton radioSelectNci;
        private RadioButton radioSelectNcv;
        private Button buttonSelectCharts;
        private Button buttonClearSelection;
        private Label labelSelected;
        private Button buttonStart;
        private Button buttonStop;
        private Label labelStatus;
        private Button buttonClose;

        /// <summary>
        /// Cleared at the start of each tile run and set by ShouldTerminate. Button_Start reads it
        /// after processing to choose between "Stopped." and "Completed.".
        /// </summary>
        private bool bTerminate;

        /// <summary>
        /// Stores the window position, level and action index. It is read in LoadFormSettings and
        /// written only by SaveFormSettings.
        /// </summary>
        protected Settings formSettings = new Settings();

        public FormNciTileCache()
        {
            InitializeComponent();
            // The plot form becomes the owner, which Form_Closing relies on to hand the focus back
            // after hiding this window.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // The stored settings are only upgraded and saved when this instance is the host.
            // Every instance then reloads them onto the controls.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// True while plot clicks select tile locations.
        /// </summary>
        public bool SelectTileLocations()
        {
            return checkBoxSelect.Checked;
        }

        public void DisableSelectTileLocations()
        {
            checkBoxSelect.Checked = false;
        }

        public void UpdateSelections()
        {
            int count = ClassTiles.SelectedTileLocations.Count;
            labelSelected.Text = string.Format("Selected tile locations: {0:N0}", count);
            // Clearing is offered only when something is selected. The count is shown with group
            // separators, for example 1234 as "1,234" in an English culture.
            buttonClearSelection.Enabled = count > 0;
        }

        public void SetStatus(string status)
        {
            labelStatus.Text = status;
            // Refresh repaints the label at once, so the status shows even while the tile run that
            // follows keeps the message loop busy.
            labelStatus.Refresh();
        }

        /// <summary>
        /// Stops a tile run from outside the form; the run sees it through the plot's terminate
        /// flag.
        /// </summary>
        public void ShouldTerminate()
        {
            buttonStop.Hide();
            bTerminate = true;
        }

        /// <summary>
        /// The folder of the NCI tile source chosen in the tile source selector; new tiles are
        /// made there.
        /// </summary>
        public void SetNciTileCacheFolder(string folder)
        {
            // A blank folder is ignored, so the previously stored folder and label stay as they
            // were.
            if (string.IsNullOrWhiteSpace(folder))
            {
                return;
            }
            ClassRegistry.SetNciTileCacheFolder(folder);
            labelTileCacheFolder.Text = folder;
        }

        private void CheckBox_SelectChanged(object sender, EventArgs e)
        {
            // The NCI/NCV choice is locked while selecting is on, so the plot is always switched
            // off in the same mode it was switched on in.
            radioSelectNci.Enabled = !checkBoxSelect.Checked;
            radioSelectNcv.Enabled = !checkBoxSelect.Checked;
            // Tiles exist only at whole levels.
            ClassForms.formMarinePlotter.CheckTileScale(checkBoxSelect.Checked);
            // Only one of the plot's selection modes is told about the change: the one the radio
            // picks.
            if (radioSelectNcv.Checked)
            {
                ClassForms.formMarinePlotter.NcvSelectTileLocations(checkBoxSelect.Checked);
            }
            else
            {
                ClassForms.formMarinePlotter.NciSelectTileLocations(checkBoxSelect.Checked);
            }
        }

        private void Numeric_LevelChanged(object sender, EventArgs e)
        {
            // Selected tiles are drawn only at their level.
            if (checkBoxSelect.Checked)
            {
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
        }

        private void Radio_ActionChanged(object sender, EventArgs e)
        {
            // This handler is wired only to buttonNone. Because the action radios share one group
            // box, None's CheckedChanged fires whenever any other action is picked or unpicked.
            // Making tiles is therefore possible exactly when an action other than None is chosen.
            buttonStart.Enabled = !buttonNone.Checked;
        }

        private void Button_SelectCharts(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.NciSelectChartTileLocations();
            UpdateSelections();
        }

        private void Button_ClearSelection(object sender, EventArgs e)
        {
            ClassTiles.SelectedTileLocationsClear();
            // The tile range is cleared along with the locations, and the overlay is then redrawn
            // so the plot no longer marks them.
            ClassTiles.ClearTileRange();
            UpdateSelections();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Makes the tiles of the selected locations at the form's level, then offers to restore
        /// the plot as it was.
        /// </summary>
        private async void Button_Start(object sender, EventArgs e)
        {
            if (ClassTiles.SelectedTileLocations.Count == 0)
            {
                MessageBox.Show(this, "Select the tile locations first.", "Could not make the NCI tiles");
                return;
            }
            if (string.IsNullOrWhiteSpace(ClassRegistry.GetNciTileCacheFolder()))
            {
                MessageBox.Show(this, "The NCI tile cache folder is undefined.\r\n\r\nSelect the NCI tile source first.", "Could not make the NCI tiles");
                return;
            }
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            // The tiles are cut from views the plot paints, so they are made once it is idle.
            await mp.WhenIdle();
            // Selection is turned off before the run, so plot clicks during it don't change the
            // locations being processed.
            DisableSelectTileLocations();
            bTerminate = false;
            buttonStart.Enabled = false;
            buttonStop.Show();
            SetStatus("Making the NCI tiles . . .");

            mp.NciProcessTilesInitialize();
            mp.NciProcessSelectedTiles();
            // The stop flag is captured right after processing, before the stop and restore calls.
            // That same value goes to NciRestoreInitialPlot and decides the status text.
            bool terminated = bTerminate;
            mp.NciProcessTilesStopped();
            mp.NciRestoreInitialPlot(true, terminated);

            buttonStop.Hide();
            // The Start button is enabled again by the same rule as Radio_ActionChanged.
            buttonStart.Enabled = !buttonNone.Checked;
            UpdateSelections();
            SetStatus(terminated ? "Stopped." : "Completed.");
        }

        private void Button_Stop(object sender, EventArgs e)
        {
            ShouldTerminate();
            // Both flags are set: the local one for Button_Start's result, and the plot's one,
            // which the running tile processing watches.
            ClassForms.formMarinePlotter.ShouldTerminate(true);
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            // A stored level outside the control's range is clamped rather than rejected. For
            // example, 25 becomes 21 and -3 becomes the minimum of 0.
            numericLevel.Value = Math.Max(numericLevel.Minimum, Math.Min(numericLevel.Maximum, formSettings.Level));
            RadioButton[] actions = { buttonNone, buttonCreate, buttonMerge, buttonReplace, buttonDelete };
            // The action is stored as an index into this array, whose order must match the one in
            // SaveFormSettings. An index out of range keeps the designer default, None.
            if (formSettings.Action >= 0 && formSettings.Action < actions.Length)
            {
                actions[formSettings.Action].Checked = true;
            }
        }

        private void SaveFormSettings()
        {
            // Instances that are clients never write settings, so only the host's choices persist.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // The window is put back to normal first, so the Location stored next is that of the
            // normal window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Level = numericLevel.Value;
            RadioButton[] actions = { buttonNone, buttonCreate, buttonMerge, buttonReplace, buttonDelete };
            // If no radio is checked, FindIndex gives -1, which LoadFormSettings later ignores.
            formSettings.Action = Array.FindIndex(actions, b => b.Checked);
            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            labelTileCacheFolder.Text = ClassRegistry.GetNciTileCacheFolder();
            UpdateSelections();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing hides the window and ends tile selection; a tile run is stopped first if the
        /// user agrees.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The question is asked only while a run is in progress and its Stop button is
            // showing. Answering No keeps the window open and the run going.
            if (ClassForms.formMarinePlotter.bNciCreateTiles && buttonStop.Visible)
            {
                if (MessageBox.Show(this, "The program is creating NCI tiles.\r\n\r\nDo you want to stop creating tiles?", "Could not close the form", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    e.Cancel = true;
                    return;
                }
                Button_Stop(null, null);
            }
            DisableSelectTileLocations();
            SaveFormSettings();
            ClassHelp.Close(this);
            // The close is always cancelled and the window hidden instead, so the same instance
            // and its selection state carry on to the next time it is shown.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        public void FormFinalClose()
        {
            // Settings are saved before asking to close.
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            labelTileCacheFolder = new Label();
            labelLevel = new Label();
            numericLevel = new NumericUpDown();
            groupBoxAction = new GroupBox();
            buttonNone = new RadioButton();
            buttonCreate = new RadioButton();
            buttonMerge = new RadioButton();
            buttonReplace = new RadioButton();
            buttonDelete = new RadioButton();
            checkBoxSelect = new CheckBox();
            radioSelectNci = new RadioButton();
            radioSelectNcv = new RadioButton();
            buttonSelectCharts = new Button();
            buttonClearSelection = new Button();
            labelSelected = new Label();
            buttonStart = new Button();
            buttonStop = new Button();
            labelStatus = new Label();
            buttonClose = new Button();
            ((System.ComponentModel.ISupportInitialize)numericLevel).BeginInit();
            groupBoxAction.SuspendLayout();
            SuspendLayout();
            //
            // labelTileCacheFolder
            //
            labelTileCacheFolder.AutoEllipsis = true;
            labelTileCacheFolder.Location = new Point(8, 8);
            labelTileCacheFolder.Name = "labelTileCacheFolder";
            labelTileCacheFolder.Size = new Size(360, 13);
            labelTileCacheFolder.TabIndex = 0;
            labelTileCacheFolder.Text = "Undefined NCI tile cache folder.";
            toolTip.SetToolTip(labelTileCacheFolder, "The NCI tile cache folder of the selected tile source.");
            //
            // labelLevel
            //
            labelLevel.AutoSize = true;
            labelLevel.Location = new Point(8, 34);
            labelLevel.Name = "labelLevel";
            labelLevel.Size = new Size(52, 13);
            labelLevel.TabIndex = 1;
            labelLevel.Text = "Tile &level";
            //
            // numericLevel
            //
            numericLevel.Location = new Point(72, 31);
            numericLevel.Maximum = new decimal(new int[] { 21, 0, 0, 0 });
            numericLevel.Name = "numericLevel";
            numericLevel.Size = new Size(44, 20);
            numericLevel.TabIndex = 2;
            numericLevel.Value = new decimal(new int[] { 12, 0, 0, 0 });
            numericLevel.ValueChanged += Numeric_LevelChanged;
            toolTip.SetToolTip(numericLevel, "The tiles are selected and made at this level.\r\nThe plot scale must match it when selecting.");
            //
            // buttonNone
            //
            buttonNone.AutoSize = true;
            buttonNone.Checked = true;
            buttonNone.Location = new Point(10, 18);
            buttonNone.Name = "buttonNone";
            buttonNone.Size = new Size(51, 17);
            buttonNone.TabIndex = 0;
            buttonNone.TabStop = true;
            buttonNone.Text = "N&one";
            buttonNone.CheckedChanged += Radio_ActionChanged;
            toolTip.SetToolTip(buttonNone, "No tile action: only select tile locations.");
            //
            // buttonCreate
            //
            buttonCreate.AutoSize = true;
            buttonCreate.Location = new Point(10, 40);
            buttonCreate.Name = "buttonCreate";
            buttonCreate.Size = new Size(56, 17);
            buttonCreate.TabIndex = 1;
            buttonCreate.Text = "&Create";
            toolTip.SetToolTip(buttonCreate, "Make the missing tiles; keep the existing tiles.");
            //
            // buttonMerge
            //
            buttonMerge.AutoSize = true;
            buttonMerge.Location = new Point(10, 62);
            buttonMerge.Name = "buttonMerge";
            buttonMerge.Size = new Size(55, 17);
            buttonMerge.TabIndex = 2;
            buttonMerge.Text = "&Merge";
            toolTip.SetToolTip(buttonMerge, "Draw the existing tiles under the charts\r\nand make the tiles from both.");
            //
            // buttonReplace
            //
            buttonReplace.AutoSize = true;
            buttonReplace.Location = new Point(100, 18);
            buttonReplace.Name = "buttonReplace";
            buttonReplace.Size = new Size(65, 17);
            buttonReplace.TabIndex = 3;
            buttonReplace.Text = "&Replace";
            toolTip.SetToolTip(buttonReplace, "Delete the existing tiles and make them again.");
            //
            // buttonDelete
            //
            buttonDelete.AutoSize = true;
            buttonDelete.Location = new Point(100, 40);
            buttonDelete.Name = "buttonDelete";
            buttonDelete.Size = new Size(56, 17);
            buttonDelete.TabIndex = 4;
            buttonDelete.Text = "&Delete";
            toolTip.SetToolTip(buttonDelete, "Delete the tiles; make none.\r\nSelecting the chart tiles then includes the hidden charts.");
            //
            // groupBoxAction
            //
            groupBoxAction.Controls.Add(buttonNone);
            groupBoxAction.Controls.Add(buttonCreate);
            groupBoxAction.Controls.Add(buttonMerge);
            groupBoxAction.Controls.Add(buttonReplace);
            groupBoxAction.Controls.Add(buttonDelete);
            groupBoxAction.Location = new Point(8, 58);
            groupBoxAction.Name = "groupBoxAction";
            groupBoxAction.Size = new Size(200, 88);
            groupBoxAction.TabIndex = 3;
            groupBoxAction.TabStop = false;
            groupBoxAction.Text = "Tile action";
            //
            // checkBoxSelect
            //
            checkBoxSelect.Appearance = Appearance.Button;
            checkBoxSelect.Location = new Point(216, 62);
            checkBoxSelect.Name = "checkBoxSelect";
            checkBoxSelect.Size = new Size(152, 23);
            checkBoxSelect.TabIndex = 4;
            checkBoxSelect.Text = "&Select tile locations";
            checkBoxSelect.TextAlign = ContentAlignment.MiddleCenter;
            checkBoxSelect.UseVisualStyleBackColor = true;
            checkBoxSelect.CheckedChanged += CheckBox_SelectChanged;
            toolTip.SetToolTip(checkBoxSelect, "If checked, a click on the plot selects or unselects a tile location,\r\nand the plot's context menu selects tile ranges.");
            //
            // radioSelectNci
            //
            radioSelectNci.AutoSize = true;
            radioSelectNci.Checked = true;
            radioSelectNci.Location = new Point(220, 90);
            radioSelectNci.Name = "radioSelectNci";
            radioSelectNci.Size = new Size(42, 17);
            radioSelectNci.TabIndex = 5;
            radioSelectNci.TabStop = true;
            radioSelectNci.Text = "NC&I";
            toolTip.SetToolTip(radioSelectNci, "Select NCI tile locations.");
            //
            // radioSelectNcv
            //
            radioSelectNcv.AutoSize = true;
            radioSelectNcv.Location = new Point(272, 90);
            radioSelectNcv.Name = "radioSelectNcv";
            radioSelectNcv.Size = new Size(47, 17);
            radioSelectNcv.TabIndex = 6;
            radioSelectNcv.Text = "NC&V";
            toolTip.SetToolTip(radioSelectNcv, "Select NCV tile locations, for example to list a tile's data.");
            //
            // buttonSelectCharts
            //
            buttonSelectCharts.Location = new Point(216, 112);
            buttonSelectCharts.Name = "buttonSelectCharts";
            buttonSelectCharts.Size = new Size(152, 23);
            buttonSelectCharts.TabIndex = 7;
            buttonSelectCharts.Text = "Select the c&hart tiles";
            buttonSelectCharts.UseVisualStyleBackColor = true;
            buttonSelectCharts.Click += Button_SelectCharts;
            toolTip.SetToolTip(buttonSelectCharts, "Select the tile locations covering the displayed charts.");
            //
            // labelSelected
            //
            labelSelected.AutoSize = true;
            labelSelected.Location = new Point(8, 158);
            labelSelected.Name = "labelSelected";
            labelSelected.Size = new Size(128, 13);
            labelSelected.TabIndex = 8;
            labelSelected.Text = "Selected tile locations: 0";
            //
            // buttonClearSelection
            //
            buttonClearSelection.Location = new Point(216, 153);
            buttonClearSelection.Name = "buttonClearSelection";
            buttonClearSelection.Size = new Size(152, 23);
            buttonClearSelection.TabIndex = 9;
            buttonClearSelection.Text = "&Unselect all";
            buttonClearSelection.UseVisualStyleBackColor = true;
            buttonClearSelection.Click += Button_ClearSelection;
            //
            // labelStatus
            //
            labelStatus.AutoEllipsis = true;
            labelStatus.Location = new Point(8, 188);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(360, 13);
            labelStatus.TabIndex = 10;
            //
            // buttonStart
            //
            buttonStart.Enabled = false;
            buttonStart.Location = new Point(131, 210);
            buttonStart.Name = "buttonStart";
            buttonStart.Size = new Size(75, 23);
            buttonStart.TabIndex = 11;
            buttonStart.Text = "&Make tiles";
            buttonStart.UseVisualStyleBackColor = true;
            buttonStart.Click += Button_Start;
            toolTip.SetToolTip(buttonStart, "Do the tile action at the selected tile locations.");
            //
            // buttonStop
            //
            buttonStop.Location = new Point(212, 210);
            buttonStop.Name = "buttonStop";
            buttonStop.Size = new Size(75, 23);
            buttonStop.TabIndex = 12;
            buttonStop.Text = "S&top";
            buttonStop.UseVisualStyleBackColor = true;
            buttonStop.Visible = false;
            buttonStop.Click += Button_Stop;
            //
            // buttonClose
            //
            buttonClose.Location = new Point(293, 210);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 13;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormNciTileCache
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(376, 241);
            Controls.Add(labelTileCacheFolder);
            Controls.Add(labelLevel);
            Controls.Add(numericLevel);
            Controls.Add(groupBoxAction);
            Controls.Add(checkBoxSelect);
            Controls.Add(radioSelectNci);
            Controls.Add(radioSelectNcv);
            Controls.Add(buttonSelectCharts);
            Controls.Add(labelSelected);
            Controls.Add(buttonClearSelection);
            Controls.Add(labelStatus);
            Controls.Add(buttonStart);
            Controls.Add(buttonStop);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNciTileCache";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "NCI Tile Cache";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            Load += Form_Load;
            ((System.ComponentModel.ISupportInitialize)numericLevel).EndInit();
            groupBoxAction.ResumeLayout(false);
            groupBoxAction.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// User-scoped settings for the window. The Level and Action defaults match the designer
        /// defaults of 12 and None.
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
            [DefaultSettingValue("12")]
            public decimal Level
            {
                get { return (decimal)this["Level"]; }
                set { this["Level"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("0")]
            public int Action
            {
                get { return (int)this["Action"]; }
                set { this["Action"] = value; }
            }
        }
    }
}

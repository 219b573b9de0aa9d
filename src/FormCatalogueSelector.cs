/*
 * Shows a dialog that lists each top-level subfolder of one chart type's root folder, with a check
 * box beside each, and returns the paths of the checked folders. On load, the chart type picks the
 * root subfolder and a file pattern. In catalogue mode a folder qualifies if it holds a
 * `.catalogue` file; otherwise it qualifies if a file matching the pattern is found anywhere
 * beneath it. Folders that do not qualify are added unchecked with a read-only check box, so
 * Toggle cannot check them and FileList never returns them. Window bounds are restored from user
 * settings when the form is built and saved when it closes, except on a client.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace MarinePlotter
{

#pragma warning disable IDE1006,CA1515  // ignore VS Style & FCA warnings
    public class FormCatalogueSelector : Form
    {
        /// <summary>
        /// `chartType` selects the root and pattern in Form_Load, and `usingExistingCatalogue`
        /// chooses between the catalogue test and the chart-file test. Settings load after
        /// InitializeComponent so the stored bounds replace the designer's values.
        /// </summary>
        public FormCatalogueSelector(ChartType chartType, bool usingExistingCatalogue)
        {
            InitializeComponent();

            this.chartType = chartType;
            this.usingExistingCatalogue = usingExistingCatalogue;
            Text = "  " + chartType + " Chart Catalogue Selector";
            LoadFormSettings();
        }


        /// <summary>
        /// Walks the rows in grid order and collects the folder path held in the second column of
        /// each checked row. It returns an empty list when nothing is checked. The bool cast holds
        /// because Form_Load adds every row with a true or false value, and users cannot add rows.
        /// </summary>
        public List<string> FileList()
        {
            List<string> files = new();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if ((bool) row.Cells["ColumnX"].Value)
                {
                    string catalogue = (string) row.Cells["ColumnCatalogues"].Value;
                    files.Add(catalogue);
                }
            }

            return files;
        }


        /// <summary>
        /// `toggle` starts true and qualifying rows start checked, so the first click unchecks them
        /// all and the next click checks them again. Locked rows are skipped, so they stay
        /// unchecked.
        /// </summary>
        private void Button_Toggle(object sender, EventArgs e)
        {
            toggle = !toggle;

            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!row.Cells["ColumnX"].ReadOnly)
                {
                    row.Cells["ColumnX"].Value = toggle;
                }
            }
            dataGridView.ClearSelection();
        }


        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }


        /// <summary>
        /// `size` is passed by ref, so the Size assigned afterwards is whatever
        /// GetValidFormLocation leaves in it, and the location is chosen against that size.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }


        /// <summary>
        /// A client returns without saving. The window state is reset to Normal first so that
        /// Location and Size give the restored bounds rather than maximized or minimized ones.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }


        /// <summary>
        /// The chart type is checked inside the try. An unrecognised type returns early, which
        /// skips both the wait-cursor reset and the empty-grid message, leaving the grid empty and
        /// the form open.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            string folder = ClassRegistry.GetMarinePlotterChartsFolder();

            try
            {
                string pattern;

                switch (chartType)
                {
                    case ChartType.ENC:
                        // For example, RNC gives the folder `<charts>\RNC_ROOT` and the pattern
                        // `*.kap`. Only that root's immediate subfolders become rows.
                        folder += "\\ENC_ROOT";
                        pattern = "*.000";
                        break;

                    case ChartType.MCG:
                        folder += "\\MCG_ROOT";
                        pattern = "*.mcg";
                        break;

                    case ChartType.RNC:
                        folder += "\\RNC_ROOT";
                        pattern = "*.kap";
                        break;

                    case ChartType.IMG:
                        folder += "\\IMG_ROOT";
                        pattern = "*.hdr";
                        break;

                    default:
                        return;
                }

                // The grid is cleared so that a second Load does not add duplicate rows.
                UseWaitCursor = true;
                dataGridView.Rows.Clear();

                // For each directory, look for .000, .mcg, .kap, or .hdr file, as appropriate.
                foreach (string d in Directory.GetDirectories(folder, "*", SearchOption.TopDirectoryOnly))
                {
                    // If looking for catalogues . . .
                    if (usingExistingCatalogue)
                    {
                        // Lock the folder's row unchecked if it does not have a catalogue.
                        if (Directory.GetFiles(d, "*.catalogue").Length == 0)
                        {
                            // Add returns the new row's index, which is used to lock that row's
                            // check box in the unchecked state.
                            int row = dataGridView.Rows.Add(new object[] { false, d });
                            dataGridView.Rows[row].Cells["ColumnX"].ReadOnly = true;
                        }
                        else
                        {
                            dataGridView.Rows.Add(new object[] { true, d });
                        }
                    }
                    // else looking for chart(s) . . .
                    else
                    {
                        // Lock the folder's row unchecked if it does not have a chart of the required type.
                        if (ClassRNC.GetFilesAnyCase(d, pattern, SearchOption.AllDirectories).Length == 0)
                        {
                            int row = dataGridView.Rows.Add(new object[] { false, d });
                            dataGridView.Rows[row].Cells["ColumnX"].ReadOnly = true;
                            // ErrorText marks the cell with an error glyph; only chart mode sets
                            // it.
                            dataGridView.Rows[row].Cells["ColumnCatalogues"].ErrorText = "no charts";
                        }
                        else
                        {
                            dataGridView.Rows.Add(new object[] { true, d });
                        }
                    }
                }

                dataGridView.ClearSelection();
                UseWaitCursor = false;
            }
            catch (Exception ex)
            {
                // Any failure during the scan, for example a missing root folder making
                // GetDirectories throw, is reported and the form is closed.
                MessageBox.Show(this, $"Form_Load: {chartType} catalogue-files - {ex.Message}", $"Could not open the {chartType} Catalogue Selector");
                Close();
                return;
            }

            dataGridView.ClearSelection();
            UseWaitCursor = false;

            // Rows are counted whether locked or not, so this message appears only when the root
            // has no subfolders at all.
            if (dataGridView.Rows.Count == 0)
            {
                MessageBox.Show(this, $"Could not find any {chartType} catalogue-files in {folder}.", $"Could not open the {chartType} Catalogue Selector");
                Close();
            }
        }


        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Closing is never cancelled here, unlike the chart-list summary form; help is closed and
        /// the bounds are saved on every close.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
            SaveFormSettings();
            e.Cancel = false;
        }


        /// <summary>
        /// Close raises FormClosing, so the settings are saved a second time through Form_Closing.
        /// </summary>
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


        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            buttonCancel = new Button();
            toolTip = new ToolTip(components);
            buttonToggle = new Button();
            helpViewerProcess = new System.Diagnostics.Process();
            dataGridView = new DataGridView();
            ColumnX = new DataGridViewCheckBoxColumn();
            ColumnCatalogues = new DataGridViewTextBoxColumn();
            buttonOkay = new Button();
            label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(379, 4);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the form");
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += Form_Close;
            //
            // buttonToggle
            //
            buttonToggle.Location = new Point(215, 4);
            buttonToggle.Name = "buttonToggle";
            buttonToggle.Size = new Size(75, 23);
            buttonToggle.TabIndex = 5;
            buttonToggle.Text = "&Toggle";
            toolTip.SetToolTip(buttonToggle, "Check or uncheck \r\nall [X] check boxes.");
            buttonToggle.UseVisualStyleBackColor = true;
            buttonToggle.Click += Button_Toggle;
            //
            // helpViewerProcess
            //
            helpViewerProcess.StartInfo.Domain = "";
            helpViewerProcess.StartInfo.LoadUserProfile = false;
            helpViewerProcess.StartInfo.Password = null;
            helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            helpViewerProcess.StartInfo.UserName = "";
            helpViewerProcess.SynchronizingObject = this;
            //
            // dataGridView
            //
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnX, ColumnCatalogues });
            dataGridView.Location = new Point(5, 33);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dataGridView.Size = new Size(449, 103);
            dataGridView.TabIndex = 2;
            //
            // ColumnX
            //
            ColumnX.FillWeight = 25F;
            ColumnX.HeaderText = "X";
            ColumnX.MinimumWidth = 25;
            ColumnX.Name = "ColumnX";
            ColumnX.Resizable = DataGridViewTriState.True;
            ColumnX.SortMode = DataGridViewColumnSortMode.Automatic;
            ColumnX.ToolTipText = "If checked, then selected.";
            ColumnX.Width = 25;
            //
            // ColumnCatalogues
            //
            ColumnCatalogues.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnCatalogues.HeaderText = "Chart Folder Catalogues";
            ColumnCatalogues.MinimumWidth = 100;
            ColumnCatalogues.Name = "ColumnCatalogues";
            ColumnCatalogues.ReadOnly = true;
            ColumnCatalogues.ToolTipText = "Chart ENC, MG, RNC, or IMG catalogue-files";
            //
            // buttonOkay
            //
            buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOkay.DialogResult = DialogResult.OK;
            buttonOkay.Location = new Point(298, 4);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 3;
            buttonOkay.Text = "Okay";
            buttonOkay.UseVisualStyleBackColor = true;
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.Location = new Point(5, 7);
            label1.Name = "label1";
            label1.Size = new Size(204, 16);
            label1.TabIndex = 4;
            label1.Text = "Select the desired charts . . .";
            //
            // FormCatalogueSelector
            //
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(459, 141);
            Controls.Add(buttonToggle);
            Controls.Add(label1);
            Controls.Add(buttonOkay);
            Controls.Add(dataGridView);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(475, 180);
            Name = "FormCatalogueSelector";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.Manual;
            Text = "  Chart Catalogue Selector";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }


        /// <summary>
        /// These are user-scoped values read by LoadFormSettings and written by SaveFormSettings;
        /// the attributes supply their defaults until a value has been saved.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get => (Point)this["FormLocation"];
                set => this["FormLocation"] = value;
            }


            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValue("475, 200")]
            public Size FormSize
            {
                get => (Size)this["FormSize"];
                set => this["FormSize"] = value;
            }
        }


        protected Settings formSettings = new();
        /// <summary>
        /// The value set here is replaced in the constructor before any handler reads it.
        /// </summary>
        private readonly ChartType chartType = ChartType.Unknown;
        /// <summary>
        /// This holds the value the next Toggle click will invert; it is shared across clicks.
        /// </summary>
        private bool toggle = true;
        private readonly bool usingExistingCatalogue;

        private System.ComponentModel.IContainer components;
        private Button buttonCancel;
        private ToolTip toolTip;
        private System.Diagnostics.Process helpViewerProcess;
        private Button buttonOkay;
        private DataGridView dataGridView;
        private Label label1;
        private Button buttonToggle;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnCatalogues;
    }
#pragma warning restore IDE1006,CA1515 // restore warnings
}

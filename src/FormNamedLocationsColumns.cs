/*
 * Pairs each of the nine named locations columns with a column of a loaded csv grid, one drop-down
 * per column, preselecting a header from a fixed proposal list. SetDataGridView must run before
 * the dialog is shown, and GetDataGridView after it returns OK. Both rely on the drop-down order:
 * "(none)" first, then the csv columns in grid order. Okay will not close until Lat and Lon are
 * mapped. Conversion copies the chosen cells as trimmed text, drops rows whose coordinates fail to
 * parse or fail the range checks, and replaces the target table only when at least one row
 * survives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Maps the columns of an imported names table (csv) to the columns of the named locations
    /// table, then converts the rows. The columns of the usual gazetteer files are proposed by
    /// their header names (DSG, FULL_NAME_RO, ADM1, CC1, LAT, LONG, NOTE).
    /// </summary>
    public class FormNamedLocationsColumns : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private Label[] labels;
        private ComboBox[] comboBoxes;
        private Button buttonOkay;
        private Button buttonCancel;

        /// <summary>
        /// The named locations table's columns, in its order, with the csv headers proposed for
        /// each.
        /// </summary>
        private static readonly string[] targets = { "Type", "Location", "Province", "Country", "Scale", "Display", "Lat", "Lon", "Comment" };
        /// <summary>
        /// proposals[i] belongs to targets[i]; the first header found wins, so the order sets
        /// priority, e.g. FULL_NAME_RO is chosen over NAME.
        /// </summary>
        private static readonly string[][] proposals =
        {
            new[] { "DSG", "TYPE" },
            new[] { "FULL_NAME_RO", "FULL_NAME_ND_RO", "FULL_NAME", "NAME", "LOCATION" },
            new[] { "ADM1", "PROVINCE" },
            new[] { "CC1", "COUNTRY" },
            new[] { "SCALE" },
            new[] { "DISPLAY" },
            new[] { "LAT", "LATITUDE" },
            new[] { "LONG", "LON", "LONGITUDE" },
            new[] { "NOTE", "COMMENT" }
        };
        /// <summary>
        /// Always item 0 of each drop-down, so selected index 0 maps to no column.
        /// </summary>
        private const string none = "(none)";

        public FormNamedLocationsColumns()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Offers the csv table's columns for each target column.
        /// </summary>
        public void SetDataGridView(DataGridView csv)
        {
            for (int i = 0; i < targets.Length; i++)
            {
                comboBoxes[i].Items.Clear();
                comboBoxes[i].Items.Add(none);
                // Stays on "(none)" when no proposal matches.
                comboBoxes[i].SelectedIndex = 0;
                foreach (DataGridViewColumn column in csv.Columns)
                    comboBoxes[i].Items.Add(column.HeaderText);
                foreach (string header in proposals[i])
                {
                    // FindStringExact ignores case, so a header "lat" also matches "LAT".
                    int index = comboBoxes[i].FindStringExact(header);
                    if (index < 0) continue;
                    comboBoxes[i].SelectedIndex = index;
                    break;
                }
            }
        }

        /// <summary>
        /// Fills the named locations table from the csv table. Rows without a valid latitude and
        /// longitude are left out; an empty scale becomes "10". Returns false, leaving the table
        /// as it was, when no row could be converted.
        /// </summary>
        public bool GetDataGridView(DataGridView csv, DataGridView table)
        {
            // Turns a drop-down index into a csv column index: "(none)" at 0 becomes -1, and index
            // 3 becomes csv column 2.
            int[] source = new int[targets.Length];
            for (int i = 0; i < targets.Length; i++)
                source[i] = comboBoxes[i].SelectedIndex - 1;
            List<string[]> rows = new List<string[]>();
            foreach (DataGridViewRow row in csv.Rows)
            {
                // Skips the grid's placeholder row for new entries.
                if (row.IsNewRow) continue;
                ClassForms.formMarinePlotter.DoPendingEvents();
                string[] values = new string[targets.Length];
                for (int i = 0; i < targets.Length; i++)
                    values[i] = source[i] < 0 ? "" : ((row.Cells[source[i]].Value as string) ?? "").Trim();
                double lat, lon;
                // Indexes 6 and 7 are Lat and Lon; the invariant culture takes "51.5", while
                // "51,5" fails, so that row is dropped.
                if (!double.TryParse(values[6], NumberStyles.Float, CultureInfo.InvariantCulture, out lat) || !ClassCoordinate.IsValidLat(lat)) continue;
                if (!double.TryParse(values[7], NumberStyles.Float, CultureInfo.InvariantCulture, out lon) || !ClassCoordinate.IsValidLon(lon)) continue;
                // Index 4 is Scale.
                if (string.IsNullOrWhiteSpace(values[4])) values[4] = "10";
                rows.Add(values);
            }
            if (rows.Count == 0)
            {
                MessageBox.Show(this, string.Format("None of the {0} rows has a valid latitude and longitude.", csv.Rows.Count),
                    "Could not convert the table");
                return false;
            }
            // Rows are added as arrays in targets order, so the table's columns must follow that
            // order.
            table.Rows.Clear();
            foreach (string[] values in rows)
                table.Rows.Add(values);
            return true;
        }

        private void Button_Okay(object sender, EventArgs e)
        {
            // Below 1 means "(none)" or no selection at all.
            if (comboBoxes[6].SelectedIndex < 1 || comboBoxes[7].SelectedIndex < 1)
            {
                MessageBox.Show(this, "Please select the latitude and longitude columns.", "Could not convert the table");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            labels = new Label[targets.Length];
            comboBoxes = new ComboBox[targets.Length];
            buttonOkay = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // one label and column choice per target column
            // 
            for (int i = 0; i < targets.Length; i++)
            {
                labels[i] = new Label();
                labels[i].AutoSize = true;
                labels[i].Location = new Point(8, 11 + 26 * i);
                labels[i].Name = "label" + targets[i];
                labels[i].TabIndex = 2 * i;
                labels[i].Text = targets[i];
                comboBoxes[i] = new ComboBox();
                comboBoxes[i].DropDownStyle = ComboBoxStyle.DropDownList;
                comboBoxes[i].Location = new Point(70, 8 + 26 * i);
                comboBoxes[i].Name = "comboBox" + targets[i];
                comboBoxes[i].Size = new Size(150, 21);
                comboBoxes[i].TabIndex = 2 * i + 1;
                toolTip.SetToolTip(comboBoxes[i], "The csv column copied to the " + targets[i] + " column");
                Controls.Add(labels[i]);
                Controls.Add(comboBoxes[i]);
            }
            // 
            // buttonOkay
            // 
            buttonOkay.Location = new Point(228, 6);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 20;
            buttonOkay.Text = "Okay";
            toolTip.SetToolTip(buttonOkay, "Convert the table");
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            // 
            // buttonCancel
            // 
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(228, 35);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 21;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the dialog");
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormNamedLocationsColumns
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(310, 12 + 26 * targets.Length);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNamedLocationsColumns";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Named Locations Columns";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Builds a read-only, searchable table of country codes from the region data the system knows. The
 * constructor walks every specific culture, turns each into a RegionInfo and keeps one region per
 * two-letter code. The regions go into the grid as rows of two-letter code, three-letter code and
 * English name. From then on, TextBox_FindChanged only shows or hides existing rows; it never adds
 * or removes any. ClassHelp is opened by F1 and closed when the form closes.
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
    /// Lists the ISO 3166 country codes used in the Country column of the named locations, with
    /// the country names, as the system's region data knows them. Typing in the find box shows
    /// the rows whose code or name contains the text.
    /// </summary>
    public class FormNamedLocationsCountryCodes : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private Label labelFind;
        private TextBox textBoxFind;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn ColumnCode;
        private DataGridViewTextBoxColumn ColumnCode3;
        private DataGridViewTextBoxColumn ColumnCountry;
        private Button buttonClose;

        public FormNamedLocationsCountryCodes()
        {
            InitializeComponent();
            // Keying on the two-letter code does two jobs: it drops the many cultures that share
            // one region, and it puts the rows in code order. For example, en-US and es-US both
            // give "US", and only the first one seen is kept.
            SortedDictionary<string, RegionInfo> regions = new SortedDictionary<string, RegionInfo>();
            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.SpecificCultures))
            {
                RegionInfo region;
                // Cultures whose name RegionInfo rejects with ArgumentException are skipped, so
                // one bad culture doesn't stop the list.
                try { region = new RegionInfo(culture.Name); }
                catch (ArgumentException) { continue; }
                // Region names that are not exactly two characters long never become rows, so
                // every row's code has two characters.
                if (region.TwoLetterISORegionName.Length == 2 && !regions.ContainsKey(region.TwoLetterISORegionName))
                    regions.Add(region.TwoLetterISORegionName, region);
            }
            foreach (RegionInfo region in regions.Values)
                dataGridView.Rows.Add(region.TwoLetterISORegionName, region.ThreeLetterISORegionName, region.EnglishName);
        }

        private void TextBox_FindChanged(object sender, EventArgs e)
        {
            string text = textBoxFind.Text.Trim();
            // The current cell is cleared first because DataGridView throws when the row holding
            // the current cell is made invisible.
            dataGridView.CurrentCell = null;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // An empty or all-space search shows every row. Otherwise a row stays if either
                // code equals the text (ignoring case) or the English name contains it. For
                // example, "de" keeps the DE row and also Bangladesh. The cell lookups by name
                // rely on the column Name values set in InitializeComponent.
                row.Visible = text.Length == 0
                    || string.Equals((string)row.Cells["ColumnCode"].Value, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals((string)row.Cells["ColumnCode3"].Value, text, StringComparison.OrdinalIgnoreCase)
                    || ((string)row.Cells["ColumnCountry"].Value).IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0;
            }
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
            labelFind = new Label();
            textBoxFind = new TextBox();
            dataGridView = new DataGridView();
            ColumnCode = new DataGridViewTextBoxColumn();
            ColumnCode3 = new DataGridViewTextBoxColumn();
            ColumnCountry = new DataGridViewTextBoxColumn();
            buttonClose = new Button();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // labelFind
            // 
            labelFind.AutoSize = true;
            labelFind.Location = new Point(6, 9);
            labelFind.Name = "labelFind";
            labelFind.TabIndex = 0;
            labelFind.Text = "&Find";
            // 
            // textBoxFind
            // 
            textBoxFind.Location = new Point(40, 6);
            textBoxFind.Name = "textBoxFind";
            textBoxFind.Size = new Size(150, 20);
            textBoxFind.TabIndex = 1;
            toolTip.SetToolTip(textBoxFind, "Code or part of the country name");
            textBoxFind.TextChanged += TextBox_FindChanged;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnCode, ColumnCode3, ColumnCountry });
            dataGridView.Location = new Point(4, 32);
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(276, 300);
            dataGridView.TabIndex = 2;
            // 
            // columns
            // 
            ColumnCode.HeaderText = "Code";
            ColumnCode.Name = "ColumnCode";
            ColumnCode.Width = 45;
            ColumnCode3.HeaderText = "ISO 3";
            ColumnCode3.Name = "ColumnCode3";
            ColumnCode3.Width = 45;
            ColumnCountry.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnCountry.HeaderText = "Country";
            ColumnCountry.Name = "ColumnCountry";
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(205, 4);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 3;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the dialog");
            buttonClose.UseVisualStyleBackColor = true;
            // 
            // FormNamedLocationsCountryCodes
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(284, 336);
            Controls.Add(labelFind);
            Controls.Add(textBoxFind);
            Controls.Add(dataGridView);
            Controls.Add(buttonClose);
            MinimumSize = new Size(260, 200);
            Name = "FormNamedLocationsCountryCodes";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Country Codes";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

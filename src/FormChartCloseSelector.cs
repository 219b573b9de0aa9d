/*
 * Lets the user pick open charts to close. A caller clears the list with Initialize, adds one row
 * per chart with Add, and shows the form as a dialog. If the dialog returns OK, the caller calls
 * Remove, which closes each checked chart by the path in its hidden column. The check column is
 * the only editable one; Toggle and double-click change it, and closing commits any pending edit
 * so that Remove sees it.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lists the open charts with a check box each; after OK, Remove closes the checked ones.
    /// </summary>
    public class FormChartCloseSelector : Form
    {
        /// <summary>
        /// Bounds are kept per user, loaded in the constructor and stored on every close unless
        /// ThisIsClient is true.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("460, 300")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnChart;
        private DataGridViewTextBoxColumn ColumnTitle;
        private DataGridViewTextBoxColumn ColumnPath;
        private Button buttonOkay;
        private Button buttonCancel;
        private Button buttonToggle;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Starts false, so the first toggle checks every row.
        /// </summary>
        private bool mark;

        public FormChartCloseSelector()
        {
            InitializeComponent();
            formSettings.Reload();
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        public void Initialize()
        {
            dataGridView.Rows.Clear();
            // Resetting mark makes the first toggle on a refilled list check every row.
            mark = false;
        }

        public void Add(string type, string name, string title, string pathname)
        {
            // Values follow the column order. The check starts false, so the bool casts in Remove
            // and the double-click handler always find a value, and pathname goes to the hidden
            // column that Remove reads.
            dataGridView.Rows.Add(false, type, name, title, pathname);
        }

        /// <summary>
        /// Closes the checked charts; the caller redraws the plot once after all of them.
        /// </summary>
        public void Remove()
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (!(bool)row.Cells["ColumnX"].Value) continue;
                ClassForms.formMarinePlotter.FileClose((string)row.Cells["ColumnPath"].Value, false);
            }
        }

        private void Button_Toggle(object sender, EventArgs e)
        {
            // Sets every row to the same state whatever its current check, so after some checks by
            // hand the next press may check all rows or clear all of them.
            mark = !mark;
            foreach (DataGridViewRow row in dataGridView.Rows)
                row.Cells["ColumnX"].Value = mark;
        }

        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicking a header gives row -1 and is ignored; a double-click on any other
            // cell of a row flips that row's check.
            if (e.RowIndex < 0) return;
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells["ColumnX"];
            cell.Value = !(bool)cell.Value;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Commits a check box edit still in progress, so the values Remove reads include the
            // user's last click.
            dataGridView.EndEdit();
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // Setting Normal first makes the stored bounds the restored ones.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// OK and Cancel carry DialogResult values that end the modal dialog, and Enter and Escape
        /// map to them. MultiSelect is off, since rows are chosen by their check boxes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            dataGridView = new DataGridView();
            ColumnX = new DataGridViewCheckBoxColumn();
            ColumnType = new DataGridViewTextBoxColumn();
            ColumnChart = new DataGridViewTextBoxColumn();
            ColumnTitle = new DataGridViewTextBoxColumn();
            ColumnPath = new DataGridViewTextBoxColumn();
            buttonOkay = new Button();
            buttonCancel = new Button();
            buttonToggle = new Button();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnX, ColumnType, ColumnChart, ColumnTitle, ColumnPath });
            dataGridView.Location = new Point(4, 4);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(362, 252);
            dataGridView.TabIndex = 0;
            dataGridView.CellDoubleClick += DataGridView_CellDoubleClick;
            // 
            // columns
            // 
            ColumnX.HeaderText = " X";
            ColumnX.Name = "ColumnX";
            ColumnX.ToolTipText = "If checked, close the chart";
            ColumnX.Width = 25;
            ColumnType.HeaderText = "Type";
            ColumnType.Name = "ColumnType";
            ColumnType.ReadOnly = true;
            ColumnType.Width = 40;
            ColumnChart.HeaderText = "Chart";
            ColumnChart.Name = "ColumnChart";
            ColumnChart.ReadOnly = true;
            ColumnTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnTitle.HeaderText = "Title";
            ColumnTitle.Name = "ColumnTitle";
            ColumnTitle.ReadOnly = true;
            ColumnPath.Name = "ColumnPath";
            ColumnPath.Visible = false;
            // 
            // buttonOkay
            // 
            buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOkay.DialogResult = DialogResult.OK;
            buttonOkay.Location = new Point(372, 4);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 1;
            buttonOkay.Text = "&Okay";
            toolTip.SetToolTip(buttonOkay, "Close the charts\r\nwith a check mark");
            buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(372, 33);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the form");
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonToggle
            // 
            buttonToggle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonToggle.Location = new Point(372, 62);
            buttonToggle.Name = "buttonToggle";
            buttonToggle.Size = new Size(75, 23);
            buttonToggle.TabIndex = 3;
            buttonToggle.Text = "&X Toggle";
            toolTip.SetToolTip(buttonToggle, "Check or clear every row");
            buttonToggle.UseVisualStyleBackColor = true;
            buttonToggle.Click += Button_Toggle;
            // 
            // FormChartCloseSelector
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(452, 260);
            Controls.Add(dataGridView);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            Controls.Add(buttonToggle);
            MinimumSize = new Size(300, 150);
            Name = "FormChartCloseSelector";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Close Charts";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
        }
    }
}

/*
 * Lists attributes in a grid where each row's Tag holds a private copy of one ClassAttribute, so
 * edits never reach the feature until the user confirms. AddRow builds each copy from the value
 * already held under the same key. FindRow matches rows by acronym text, and EditValue changes
 * only the copy and its displayed cell. Button_Okay walks every row and makes the attributes
 * dictionary agree with the tick column. Window size and location are restored on creation and
 * saved on close by the host only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Attribute picker shared by the MCG feature edit dialogs. A subclass points attributes at the
    /// feature's own attribute collection, fills the list with AddAttributes and ticks the ones the
    /// feature holds with SelectAttribute. Values are edited in FormMcgEditAttributeValues on a copy;
    /// only Okay writes the ticked attributes into the collection and removes the unticked ones.
    /// </summary>
    public class FormMcgEditAttributesBase : Form
    {
        #region Variables

        /// <summary>
        /// Keyed by the attribute code cast to ushort; AddRow and Button_Okay derive the key the
        /// same way, so a held value is found again and replaced.
        /// </summary>
        protected SortedDictionary<ushort, ClassAttribute> attributes = new SortedDictionary<ushort, ClassAttribute>();
        protected Label labelAcronym;
        protected Label labelTitle;

        private IContainer components;
        private ToolTip toolTip;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn ColumnX;
        private DataGridViewTextBoxColumn ColumnAcronym;
        private DataGridViewTextBoxColumn ColumnTitle;
        private DataGridViewTextBoxColumn ColumnValue;
        private Button buttonEdit;
        private Button buttonOkay;
        private Button buttonCancel;
        private Settings formSettings = new Settings();

        #endregion Variables

        #region Constructors

        public FormMcgEditAttributesBase()
        {
            InitializeComponent();
            LoadFormSettings();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Adds one unticked row per attribute code, in the order given; a code listed twice or
        /// unknown to ClassAttributes is skipped. A held attribute brings its value along.
        /// </summary>
        protected void AddAttributes(List<uint> codes)
        {
            foreach (uint code in codes)
            {
                string acronym = ClassAttributes.GetAcronym(code);
                // Duplicates are detected by acronym rather than by code, so the first occurrence
                // in the list wins.
                if (string.IsNullOrWhiteSpace(acronym) || FindRow(acronym) != null) continue;
                AddRow(code);
            }
        }

        /// <summary>
        /// Ticks the attribute's row, adding the row when the attribute is not in the list.
        /// </summary>
        protected void SelectAttribute(string acronym)
        {
            if (string.IsNullOrWhiteSpace(acronym)) return;
            DataGridViewRow row = FindRow(acronym);
            if (row == null)
            {
                uint code = ClassAttributes.GetCode(acronym);
                // A code of 0 is treated as an unknown acronym and leaves the list untouched.
                if (code == 0) return;
                row = AddRow(code);
            }
            row.Cells["ColumnX"].Value = true;
        }

        private DataGridViewRow AddRow(uint code)
        {
            ushort key = (ushort)code;
            // A fresh ClassAttribute is built even for a held attribute, so grid edits stay off
            // the collection; an attribute not yet held starts with an empty value.
            string value = attributes.ContainsKey(key) ? attributes[key].value : "";
            ClassAttribute attribute = new ClassAttribute(code, value);
            // Cell values follow the column order ColumnX, ColumnAcronym, ColumnTitle,
            // ColumnValue, and the tick always starts false.
            int index = dataGridView.Rows.Add(false, attribute.acronym, attribute.title, attribute.value);
            DataGridViewRow row = dataGridView.Rows[index];
            row.Tag = attribute;
            return row;
        }

        private DataGridViewRow FindRow(string acronym)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                // Linear scan over all rows, comparing the acronym cell text exactly.
                if ((string)row.Cells["ColumnAcronym"].Value == acronym) return row;
            }
            return null;
        }

        /// <summary>
        /// Opens the value editor for the selected row's attribute copy and ticks the row.
        /// </summary>
        private void EditValue()
        {
            if (dataGridView.CurrentRow == null) return;
            DataGridViewRow row = dataGridView.CurrentRow;
            ClassAttribute attribute = (ClassAttribute)row.Tag;
            // The value editor changes the copy in place, so the old value is kept to be put back
            // if the dialog is not confirmed.
            string value = attribute.value;
            using (FormMcgEditAttributeValues form = new FormMcgEditAttributeValues(attribute))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                {
                    attribute.value = value;
                    return;
                }
            }
            // The grid cell only mirrors the copy, so it is refreshed by hand; editing a value
            // also ticks the row, so Okay keeps it.
            row.Cells["ColumnValue"].Value = attribute.value;
            row.Cells["ColumnX"].Value = true;
        }

        #endregion Methods

        #region Events

        /// <summary>
        /// A click in the tick column flips the box at once, without waiting for the cell edit to
        /// be committed.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex != 0 || e.RowIndex < 0) return;
            DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            // ColumnX is read-only, so the grid never toggles it itself; FormattedValue yields a
            // bool to negate. Example: a row added with false shows unticked, and one click stores
            // true.
            cell.Value = !(bool)cell.FormattedValue;
        }

        private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header rows and the tick column are excluded, so double-clicking the box only
            // toggles it through CellClick.
            if (e.RowIndex < 0 || e.ColumnIndex == 0) return;
            EditValue();
        }

        private void Button_Edit(object sender, EventArgs e)
        {
            EditValue();
        }

        private void Button_Okay(object sender, EventArgs e)
        {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                ClassAttribute attribute = (ClassAttribute)row.Tag;
                ushort key = (ushort)attribute.code;
                // FormattedValue is read rather than Value so the check always yields a bool.
                if ((bool)row.Cells["ColumnX"].FormattedValue)
                {
                    // An existing entry keeps its own object and takes the new value; a new
                    // attribute adds the row's copy itself.
                    if (attributes.ContainsKey(key)) attributes[key].value = attribute.value;
                    else attributes.Add(key, attribute);
                }
                else
                {
                    // Removing a key that is not held does nothing, so unticked rows that were
                    // never held are harmless.
                    attributes.Remove(key);
                }
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // The size is passed by ref because the helper may change it along with the location;
            // the result is applied afterwards.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        private void SaveFormSettings()
        {
            // Only the host saves; a client keeps whatever placement the host last stored.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Runs for Okay, Cancel and the window's close box alike, so placement is saved
            // whatever the outcome.
            SaveFormSettings();
            ClassHelp.Close(this, "");
        }

        #endregion Events

        #region Windows Stuff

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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelAcronym = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnAcronym = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnValue = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAcronym
            // 
            this.labelAcronym.AutoSize = true;
            this.labelAcronym.BackColor = System.Drawing.Color.Yellow;
            this.labelAcronym.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelAcronym.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAcronym.Location = new System.Drawing.Point(0, 7);
            this.labelAcronym.Name = "labelAcronym";
            this.labelAcronym.Size = new System.Drawing.Size(70, 18);
            this.labelAcronym.TabIndex = 0;
            this.labelAcronym.Text = "OBJECT";
            this.labelAcronym.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(0, 34);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(417, 18);
            this.labelTitle.TabIndex = 1;
            this.labelTitle.Text = "The object is undefined!";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ColumnX
            // 
            this.ColumnX.HeaderText = " X";
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ReadOnly = true;
            this.ColumnX.ToolTipText = "Check to give the feature this attribute";
            this.ColumnX.Width = 25;
            // 
            // ColumnAcronym
            // 
            this.ColumnAcronym.HeaderText = "Acronym";
            this.ColumnAcronym.Name = "ColumnAcronym";
            this.ColumnAcronym.ReadOnly = true;
            this.ColumnAcronym.Width = 60;
            // 
            // ColumnTitle
            // 
            this.ColumnTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnTitle.HeaderText = "Attribute";
            this.ColumnTitle.Name = "ColumnTitle";
            this.ColumnTitle.ReadOnly = true;
            // 
            // ColumnValue
            // 
            this.ColumnValue.HeaderText = "Value";
            this.ColumnValue.Name = "ColumnValue";
            this.ColumnValue.ReadOnly = true;
            this.ColumnValue.Width = 90;
            // 
            // dataGridView
            // 
            this.dataGridView.AllowUserToAddRows = false;
            this.dataGridView.AllowUserToDeleteRows = false;
            this.dataGridView.AllowUserToResizeRows = false;
            this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnAcronym,
            this.ColumnTitle,
            this.ColumnValue});
            this.dataGridView.Location = new System.Drawing.Point(1, 82);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(416, 263);
            this.dataGridView.TabIndex = 3;
            this.toolTip.SetToolTip(this.dataGridView, "Check the attributes of the feature; \r\ndouble-click to edit a value");
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
            // 
            // buttonEdit
            // 
            this.buttonEdit.Location = new System.Drawing.Point(0, 55);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(75, 23);
            this.buttonEdit.TabIndex = 2;
            this.buttonEdit.Text = "&Edit value";
            this.toolTip.SetToolTip(this.buttonEdit, "Edit the value of the selected attribute");
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.Button_Edit);
            // 
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point(261, 4);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 4;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler(this.Button_Okay);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(342, 4);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.toolTip.SetToolTip(this.buttonCancel, "Close without changing the feature");
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormMcgEditAttributesBase
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(417, 346);
            this.Controls.Add(this.labelAcronym);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(425, 300);
            this.Name = "FormMcgEditAttributesBase";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " MCG Edit Attributes";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// User-scoped window placement, shared by every attribute picker.
        /// </summary>
        private sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return ((Point)(this["FormLocation"])); }
                set { this["FormLocation"] = value; }
            }
            [UserScopedSetting()]
            [DefaultSettingValue("425, 385")]
            public Size FormSize
            {
                get { return ((Size)(this["FormSize"])); }
                set { this["FormSize"] = value; }
            }
        }

        #endregion Windows Stuff
    }
}

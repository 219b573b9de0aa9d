/*
 * A modal dialog for adding a sounding, point, line or area at a position, or for editing the
 * attributes and display levels of an existing point, line or area. The caller first calls one
 * SetData overload, which uses SetMode to fill the object class list and grid for the kind of
 * object and SetObject to load an existing object's values. It then shows the dialog and, after
 * OK, reads the result with GetSounding, GetPoint, GetLine or GetArea. Button_Okay gathers the
 * class and attribute rows into shared fields and writes the levels back to the NCO data and the
 * user settings. When editing, it also refills the object's own attribute list in place.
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
    /// The NCO object dialog: the object class, attributes and display levels of a new sounding,
    /// point, line or area, or the attributes and levels of an existing point, line or area.
    /// </summary>
    public class FormNcoObjects : Form
    {
        // The NCO editor acronym lists; ClassNCO skips any other object or attribute on open,
        // save, import and export.
        private static readonly string[] areaAcronyms = { "DEPARE", "LNDARE" };
        private static readonly string[] lineAcronyms = { "BRIDGE", "CBLOHD", "CBLSUB", "COALNE", "DEPCNT", "NAVLNE", "OBSTRN", "RCRTCL", "RECTRC", "RESARE" };
        private static readonly string[] pointAcronyms = { "ACHARE", "ACHBRT", "BCNISD", "BCNLAT", "BCNSAW", "BCNSPP", "BOYINB", "BOYISD", "BOYLAT", "BOYSAW", "BOYSPP", "BUAARE", "BUISGL", "CHKPNT", "CRANES", "FOGSIG", "HULKES", "LIGHTS", "LITFLT", "LITVES", "LNDARE", "LNDMRK", "MORFAC", "OBSTRN", "OFSPLF", "PILPNT", "PONTON", "PYLONS", "SBDARE", "SILTNK", "SMCFAC", "UWTROC", "WATTUR", "WEDKLP", "WRECKS" };
        private static readonly string[] attributeAcronyms = { "BCNSHP", "BOYSHP", "CATBRG", "CATCBL", "CATCOA", "CATCRN", "CATDPG", "CATFOG", "CATHLK", "CATLAM", "CATLIT", "CATLMK", "CATNAV", "CATOBS", "CATOFP", "CATPLE", "CATPYL", "CATREA", "CATSIL", "CATWAT", "CATWED", "CATWRK", "COLOUR", "DRVAL1", "DRVAL2", "HORCLR", "INFORM", "NATSUR", "OBJNAM", "RESTRN", "TXTDSC", "VALDCO", "VERCLR", "WATLEV" };
        // Structures that carry a light: after adding one the user is offered a light at the same place.
        private static readonly string[] lightAcronyms = { "BCNISD", "BCNLAT", "BCNSAW", "BCNSPP", "BOYINB", "BOYISD", "BOYLAT", "BOYSAW", "BOYSPP", "LITFLT", "LITVES", "LNDMRK" };

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelPosition;
        private Label labelObject;
        private ComboBox comboBoxObject;
        private DataGridView dataGridView;
        private DataGridViewComboBoxColumn ColumnAttribute;
        private DataGridViewTextBoxColumn ColumnValue;
        private Label labelDepth;
        private NumericUpDown numericDepth;
        private Label labelMin;
        private NumericUpDown numericMin;
        private Label labelMax;
        private NumericUpDown numericMax;
        private Button buttonOkay;
        private Button buttonCancel;

        /// <summary>
        /// The NCO data the dialog writes its last used levels to, and which is marked modified
        /// after an edit.
        /// </summary>
        private ClassNCO nco;
        private NCOMODE mode = NCOMODE.None;
        private double lat;
        private double lon;
        // The attribute list of the existing object being edited, or null when adding.
        private List<ClassAttribute> editedAttributes;
        /// <summary>
        /// Set only in Button_Okay from the first six characters of the chosen class item, so it is
        /// read by AddLight and the Get methods only after OK.
        /// </summary>
        private string acronym = "";
        /// <summary>
        /// Rebuilt on each OK from the non-blank grid rows; the Get methods hand out copies of it.
        /// </summary>
        private List<ClassAttribute> attributes = new List<ClassAttribute>();
        /// <summary>
        /// While true, the min/max handlers do not push the other box, so SetObject can load a
        /// stored pair exactly as it was saved.
        /// </summary>
        private bool levelBusy;

        protected Settings formSettings = new Settings();

        public FormNcoObjects()
        {
            InitializeComponent();
            formSettings.Reload();
            // The attribute column offers the known acronyms; AddAttributeRow adds any other
            // acronym met in loaded data.
            ColumnAttribute.Items.AddRange(attributeAcronyms);
        }

        /// <summary>
        /// The level boxes run from 0 to 21, so the cast to short never overflows.
        /// </summary>
        public short Min
        {
            get { return (short)numericMin.Value; }
        }

        public short Max
        {
            get { return (short)numericMax.Value; }
        }

        /// <summary>
        /// True when the point last accepted is a structure that usually carries a light.
        /// </summary>
        public bool AddLight
        {
            get { return mode == NCOMODE.AddPoint && Array.IndexOf(lightAcronyms, acronym) > -1; }
        }

        /// <summary>
        /// A new object at lat, lon: AddSounding, AddPoint, AddLine or AddArea.
        /// </summary>
        public void SetData(ClassNCO nco, NCOMODE mode, double lat, double lon)
        {
            // The new object takes the levels last saved in the user settings, capped at 21.
            // Setting min first may push max up through Numeric_MinChanged, and max is set after
            // that.
            SetMode(nco, mode, lat, lon, null);
            numericMin.Value = Math.Min(numericMin.Maximum, formSettings.Min);
            numericMax.Value = Math.Min(numericMax.Maximum, formSettings.Max);
        }

        public void SetData(ClassNCO nco, NCOMODE mode, ClassNcoPoint point)
        {
            SetMode(nco, mode, point.PdLat, point.PdLon, point.Attributes);
            SetObject(point.acronym, point.Attributes, point.min, point.max);
        }

        public void SetData(ClassNCO nco, NCOMODE mode, ClassNcoLine line)
        {
            // A line or area is labelled with the position of its first coordinate.
            SetMode(nco, mode, line.Coordinates[0].lat, line.Coordinates[0].lon, line.Attributes);
            SetObject(line.acronym, line.Attributes, line.min, line.max);
        }

        public void SetData(ClassNCO nco, NCOMODE mode, ClassNcoArea area)
        {
            SetMode(nco, mode, area.Coordinates[0].lat, area.Coordinates[0].lon, area.Attributes);
            SetObject(area.acronym, area.Attributes, area.min, area.max);
        }

        /// <summary>
        /// Preselects the object class and an attribute row for the next time the dialog opens.
        /// </summary>
        public void Select(string objectAcronym, string attributeAcronym)
        {
            SelectObject(objectAcronym);
            dataGridView.Rows.Clear();
            int row = AddAttributeRow(attributeAcronym, "");
            // Putting the current cell on the value column leaves the user ready to type the
            // value.
            dataGridView.CurrentCell = dataGridView.Rows[row].Cells[ColumnValue.Index];
        }

        public ClassNcoSounding GetSounding()
        {
            return new ClassNcoSounding(lat, lon, (float)numericDepth.Value, Min, Max);
        }

        public ClassNcoPoint GetPoint()
        {
            // The list is copied, so later edits in the dialog do not change the returned object.
            return new ClassNcoPoint(acronym, new List<ClassAttribute>(attributes), lat, lon, Min, Max);
        }

        public ClassNcoLine GetLine()
        {
            return new ClassNcoLine(acronym, new List<ClassAttribute>(attributes), Min, Max);
        }

        public ClassNcoArea GetArea()
        {
            return new ClassNcoArea(acronym, new List<ClassAttribute>(attributes), Min, Max);
        }

        private void SetMode(ClassNCO nco, NCOMODE mode, double lat, double lon, List<ClassAttribute> edited)
        {
            this.nco = nco;
            this.mode = mode;
            this.lat = lat;
            this.lon = lon;
            // A non-null edited list marks edit mode: it titles the dialog "Edit", locks the class
            // list and is refilled on OK.
            editedAttributes = edited;

            bool sounding = mode == NCOMODE.AddSounding;
            string[] acronyms = pointAcronyms;
            string kind = "point";
            if (mode == NCOMODE.AddLine || mode == NCOMODE.EditLineAttributes)
            {
                acronyms = lineAcronyms;
                kind = "line";
            }
            else if (mode == NCOMODE.AddArea || mode == NCOMODE.EditAreaAttributes)
            {
                acronyms = areaAcronyms;
                kind = "area";
            }
            else if (sounding)
            {
                // A sounding has no object class, so the class list stays empty and hidden and
                // only the depth box is shown.
                acronyms = new string[0];
                kind = "sounding";
            }
            Text = (edited == null ? "Add an NCO " : "Edit the NCO ") + kind;

            comboBoxObject.Items.Clear();
            foreach (string a in acronyms)
            {
                // A point must also be a point object class, or saving drops it.
                ClassObject o = ClassObjects.FindObject(a);
                if (o == null || (kind == "point" && !ClassObjects.PointObject(a)))
                {
                    continue;
                }
                // Items read as the six-letter acronym, two spaces, then the title. SelectObject
                // and Button_Okay rely on this layout.
                comboBoxObject.Items.Add(string.Format("{0}  {1}", a, o.title));
            }
            if (comboBoxObject.Items.Count > 0)
            {
                comboBoxObject.SelectedIndex = 0;
            }
            // The class of an existing object cannot be changed, only its attributes and levels.
            comboBoxObject.Enabled = edited == null;
            labelObject.Visible = !sounding;
            comboBoxObject.Visible = !sounding;
            dataGridView.Visible = !sounding;
            labelDepth.Visible = sounding;
            numericDepth.Visible = sounding;
            dataGridView.Rows.Clear();
            // The position is written with six decimals in invariant culture, for example 51.5
            // gives "51.500000" whatever the locale.
            labelPosition.Text = string.Format(CultureInfo.InvariantCulture, "Position {0:F6}, {1:F6}", lat, lon);
        }

        private void SetObject(string objectAcronym, List<ClassAttribute> objectAttributes, short min, short max)
        {
            SelectObject(objectAcronym);
            foreach (ClassAttribute a in objectAttributes)
            {
                AddAttributeRow(a.acronym, a.value);
            }
            levelBusy = true;
            numericMin.Value = Math.Max(numericMin.Minimum, Math.Min(numericMin.Maximum, min));
            numericMax.Value = Math.Max(numericMax.Minimum, Math.Min(numericMax.Maximum, max));
            levelBusy = false;
        }

        private void SelectObject(string objectAcronym)
        {
            for (int i = 0; i < comboBoxObject.Items.Count; i++)
            {
                // The space after the acronym stops one acronym from matching a longer one that
                // starts with it.
                if (((string)comboBoxObject.Items[i]).StartsWith(objectAcronym + " "))
                {
                    comboBoxObject.SelectedIndex = i;
                    return;
                }
            }
            // A class that is not in the list is added bare, with no title, so an existing object
            // keeps its class when the dialog opens.
            comboBoxObject.SelectedIndex = comboBoxObject.Items.Add(objectAcronym + "  ");
        }

        private int AddAttributeRow(string attributeAcronym, string value)
        {
            // A DataGridViewComboBoxColumn cell whose value is not among the column items raises a
            // data error, so unknown acronyms are added first.
            if (!ColumnAttribute.Items.Contains(attributeAcronym))
            {
                ColumnAttribute.Items.Add(attributeAcronym);
            }
            int row = dataGridView.Rows.Add(attributeAcronym, value);
            SetValueToolTip(dataGridView.Rows[row]);
            return row;
        }

        /// <summary>
        /// The value cell of an enumerated or list attribute shows the codes it takes.
        /// </summary>
        private void SetValueToolTip(DataGridViewRow row)
        {
            string a = row.Cells[ColumnAttribute.Index].Value as string;
            // The dictionary entry is split at each semicolon so that each code sits on its own
            // tooltip line.
            row.Cells[ColumnValue.Index].ToolTipText = (a != null && ClassAttributes.vDictionary.ContainsKey(a))
                ? ClassAttributes.vDictionary[a].Replace(";", "\r\n") : "";
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1 && e.ColumnIndex == ColumnAttribute.Index)
            {
                SetValueToolTip(dataGridView.Rows[e.RowIndex]);
            }
        }

        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // The combo cell is committed as soon as it changes, so CellValueChanged fires at once
            // and the tooltip follows the new attribute without leaving the cell.
            if (dataGridView.IsCurrentCellDirty && dataGridView.CurrentCell.ColumnIndex == ColumnAttribute.Index)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Keeps min &lt;= max: the other box follows the one edited.
        /// </summary>
        private void Numeric_MinChanged(object sender, EventArgs e)
        {
            // For example, raising min to 12 while max is 9 sets max to 12.
            if (!levelBusy && numericMin.Value > numericMax.Value)
            {
                numericMax.Value = numericMin.Value;
            }
        }

        private void Numeric_MaxChanged(object sender, EventArgs e)
        {
            if (!levelBusy && numericMax.Value < numericMin.Value)
            {
                numericMin.Value = numericMax.Value;
            }
        }

        private void Button_Okay(object sender, EventArgs e)
        {
            // Ends any edit still open, so a value being typed in the grid is read below.
            dataGridView.EndEdit();
            if (mode != NCOMODE.AddSounding)
            {
                if (comboBoxObject.SelectedItem == null)
                {
                    MessageBox.Show(this, "Select the object class.", "Could not accept the NCO object");
                    // The dialog stays open, because DialogResult is not set.
                    return;
                }
                acronym = ((string)comboBoxObject.SelectedItem).Substring(0, 6);
            }

            // Rows without an attribute or a value are left out.
            attributes = new List<ClassAttribute>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string a = row.Cells[ColumnAttribute.Index].Value as string;
                string v = row.Cells[ColumnValue.Index].Value as string;
                if (string.IsNullOrWhiteSpace(a) || string.IsNullOrWhiteSpace(v))
                {
                    continue;
                }
                attributes.Add(new ClassAttribute(a, v));
            }

            // The object's own list is changed in place, so the object being edited takes the new
            // attributes without being replaced.
            if (editedAttributes != null)
            {
                editedAttributes.Clear();
                editedAttributes.AddRange(attributes);
                nco.Modified = true;
            }

            // The last levels used for each kind are kept with the NCO data.
            switch (mode)
            {
                case NCOMODE.AddSounding:
                    nco.MinSoundingScale = Min;
                    nco.MaxSoundingScale = Max;
                    break;
                case NCOMODE.AddPoint:
                case NCOMODE.EditPointAttributes:
                    nco.MinPointScale = Min;
                    nco.MaxPointScale = Max;
                    break;
                case NCOMODE.AddLine:
                case NCOMODE.EditLineAttributes:
                    nco.MinLineScale = Min;
                    nco.MaxLineScale = Max;
                    break;
            }
            // The levels are saved as the defaults for the next new object unless ThisIsClient
            // returns true.
            if (!ClassForms.formMarinePlotter.ThisIsClient())
            {
                formSettings.Min = numericMin.Value;
                formSettings.Max = numericMax.Value;
                formSettings.Save();
            }

            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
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
            labelPosition = new Label();
            labelObject = new Label();
            comboBoxObject = new ComboBox();
            dataGridView = new DataGridView();
            ColumnAttribute = new DataGridViewComboBoxColumn();
            ColumnValue = new DataGridViewTextBoxColumn();
            labelDepth = new Label();
            numericDepth = new NumericUpDown();
            labelMin = new Label();
            numericMin = new NumericUpDown();
            labelMax = new Label();
            numericMax = new NumericUpDown();
            buttonOkay = new Button();
            buttonCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)dataGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericDepth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericMin).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericMax).BeginInit();
            SuspendLayout();
            //
            // labelPosition
            //
            labelPosition.AutoSize = true;
            labelPosition.Location = new Point(8, 8);
            labelPosition.Name = "labelPosition";
            labelPosition.Size = new Size(44, 13);
            labelPosition.TabIndex = 0;
            labelPosition.Text = "Position";
            //
            // labelObject
            //
            labelObject.AutoSize = true;
            labelObject.Location = new Point(8, 34);
            labelObject.Name = "labelObject";
            labelObject.Size = new Size(38, 13);
            labelObject.TabIndex = 1;
            labelObject.Text = "&Object";
            //
            // comboBoxObject
            //
            comboBoxObject.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxObject.Location = new Point(64, 31);
            comboBoxObject.Name = "comboBoxObject";
            comboBoxObject.Size = new Size(296, 21);
            comboBoxObject.TabIndex = 2;
            toolTip.SetToolTip(comboBoxObject, "The object class.");
            //
            // ColumnAttribute
            //
            ColumnAttribute.HeaderText = "Attribute";
            ColumnAttribute.Name = "ColumnAttribute";
            ColumnAttribute.Width = 90;
            //
            // ColumnValue
            //
            ColumnValue.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnValue.HeaderText = "Value";
            ColumnValue.Name = "ColumnValue";
            //
            // dataGridView
            //
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnAttribute, ColumnValue });
            dataGridView.Location = new Point(8, 60);
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersWidth = 24;
            dataGridView.Size = new Size(352, 150);
            dataGridView.TabIndex = 3;
            dataGridView.CellValueChanged += DataGridView_CellValueChanged;
            dataGridView.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
            toolTip.SetToolTip(dataGridView, "The object attributes: an attribute and its value.");
            //
            // labelDepth
            //
            labelDepth.AutoSize = true;
            labelDepth.Location = new Point(8, 34);
            labelDepth.Name = "labelDepth";
            labelDepth.Size = new Size(51, 13);
            labelDepth.TabIndex = 4;
            labelDepth.Text = "&Depth (m)";
            //
            // numericDepth
            //
            numericDepth.DecimalPlaces = 1;
            numericDepth.Location = new Point(80, 31);
            numericDepth.Maximum = new decimal(new int[] { 11000, 0, 0, 0 });
            numericDepth.Name = "numericDepth";
            numericDepth.Size = new Size(70, 20);
            numericDepth.TabIndex = 5;
            //
            // labelMin
            //
            labelMin.AutoSize = true;
            labelMin.Location = new Point(8, 222);
            labelMin.Name = "labelMin";
            labelMin.Size = new Size(73, 13);
            labelMin.TabIndex = 6;
            labelMin.Text = "Levels: m&in";
            //
            // numericMin
            //
            numericMin.Location = new Point(86, 219);
            numericMin.Maximum = new decimal(new int[] { 21, 0, 0, 0 });
            numericMin.Name = "numericMin";
            numericMin.Size = new Size(44, 20);
            numericMin.TabIndex = 7;
            numericMin.ValueChanged += Numeric_MinChanged;
            toolTip.SetToolTip(numericMin, "The object is drawn from this plot scale level . . .");
            //
            // labelMax
            //
            labelMax.AutoSize = true;
            labelMax.Location = new Point(140, 222);
            labelMax.Name = "labelMax";
            labelMax.Size = new Size(27, 13);
            labelMax.TabIndex = 8;
            labelMax.Text = "m&ax";
            //
            // numericMax
            //
            numericMax.Location = new Point(172, 219);
            numericMax.Maximum = new decimal(new int[] { 21, 0, 0, 0 });
            numericMax.Name = "numericMax";
            numericMax.Size = new Size(44, 20);
            numericMax.TabIndex = 9;
            numericMax.Value = new decimal(new int[] { 21, 0, 0, 0 });
            numericMax.ValueChanged += Numeric_MaxChanged;
            toolTip.SetToolTip(numericMax, ". . . to this plot scale level.");
            //
            // buttonOkay
            //
            buttonOkay.Location = new Point(204, 250);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 10;
            buttonOkay.Text = "&OK";
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            //
            // buttonCancel
            //
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(285, 250);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 11;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // FormNcoObjects
            //
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(368, 281);
            Controls.Add(labelPosition);
            Controls.Add(labelObject);
            Controls.Add(comboBoxObject);
            Controls.Add(dataGridView);
            Controls.Add(labelDepth);
            Controls.Add(numericDepth);
            Controls.Add(labelMin);
            Controls.Add(numericMin);
            Controls.Add(labelMax);
            Controls.Add(numericMax);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormNcoObjects";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "NCO object";
            toolTip.SetToolTip(this, "Press F1 for Help");
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)dataGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericDepth).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericMin).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericMax).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The saved levels used by SetData for a new object. The defaults 0 and 21 span the full
        /// range of the level boxes.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("0")]
            public decimal Min
            {
                get { return (decimal)this["Min"]; }
                set { this["Min"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("21")]
            public decimal Max
            {
                get { return (decimal)this["Max"]; }
                set { this["Max"] = value; }
            }
        }
    }
}

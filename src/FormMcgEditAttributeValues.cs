/*
 * Edits the value of one chart attribute, identified by its acronym, either by checking entries in
 * a code list or by typing free text. The constructor resolves the attribute's type letter, fills
 * the grid through LoadCategories, pre-checks rows whose IDs appear in the stored value, and then
 * chooses list mode (grid editable, text box a read-only mirror) or text mode (text box edited
 * through the Edit button). Checkbox clicks run UpdateValue, which rebuilds attribute.value from
 * the checked rows; ending an edit or pressing Okay writes normalised typed text into
 * attribute.value. The attribute object passed in is changed in place, and window position and
 * size persist through a nested settings class that is loaded in the constructor and saved on
 * closing.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter {
    /// <summary>
    /// Dialog window tied to a single ClassAttribute. All edits are written straight onto that
    /// object, and the grid, the text box and the Edit button change roles depending on the type
    /// letter handled in the constructor.
    /// </summary>
    public class FormMcgEditAttributeValues : Form {
        /// <summary>
        /// Builds the controls and wires their events. The grid is wrapped in BeginInit/EndInit and
        /// layout is suspended until every control is added, so sizes and anchors are applied once.
        /// The grid allows one full-row selection, hides row headers and does not let the user add
        /// or delete rows. Only the checkbox column can be edited, because ID and Description are
        /// read-only. Okay and Close are the form's Accept and Cancel buttons. The text box starts
        /// read-only, and the 500 ms scale timer is created but not started. Description has a
        /// 512-pixel minimum width inside a 334-pixel grid, so its text can extend past the visible
        /// area.
        /// </summary>
        protected void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.dataGridView = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColumnID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.buttonEdit = new System.Windows.Forms.Button();
            this.labelScaleFactor = new System.Windows.Forms.Label();
            this.labelType = new System.Windows.Forms.Label();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.labelAcronym = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.timerCheckScaleFactor = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(262, 4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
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
            this.ColumnID,
            this.ColumnDescription});
            this.dataGridView.Location = new System.Drawing.Point(1, 82);
            this.dataGridView.MultiSelect = false;
            this.dataGridView.Name = "dataGridView";
            this.dataGridView.RowHeadersVisible = false;
            this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView.Size = new System.Drawing.Size(334, 243);
            this.dataGridView.TabIndex = 7;
            this.toolTip.SetToolTip(this.dataGridView, "Select an entry to \r\nAdd, Edit, Remove");
            this.dataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick);
            this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellEndEdit);
            this.dataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValidated);
            this.dataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValueChanged);
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = " X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ToolTipText = "Check to select";
            this.ColumnX.Width = 25;
            // 
            // ColumnID
            //
            this.ColumnID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnID.FillWeight = 30F;
            this.ColumnID.HeaderText = "ID";
            this.ColumnID.MinimumWidth = 30;
            this.ColumnID.Name = "ColumnID";
            this.ColumnID.ReadOnly = true;
            this.ColumnID.ToolTipText = "Description identifier value";
            this.ColumnID.Width = 30;
            // 
            // ColumnDescription
            //
            this.ColumnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnDescription.FillWeight = 60F;
            this.ColumnDescription.HeaderText = "Description";
            this.ColumnDescription.MinimumWidth = 512;
            this.ColumnDescription.Name = "ColumnDescription";
            this.ColumnDescription.ReadOnly = true;
            this.ColumnDescription.ToolTipText = "Attribute descriptive title";
            // 
            // buttonEdit
            // 
            this.buttonEdit.Location = new System.Drawing.Point(0, 53);
            this.buttonEdit.Name = "buttonEdit";
            this.buttonEdit.Size = new System.Drawing.Size(58, 23);
            this.buttonEdit.TabIndex = 4;
            this.buttonEdit.Text = "&Edit";
            this.toolTip.SetToolTip(this.buttonEdit, "Edit the attribute value");
            this.buttonEdit.UseVisualStyleBackColor = true;
            this.buttonEdit.Click += new System.EventHandler(this.Button_Edit);
            // 
            // labelScaleFactor
            // 
            this.labelScaleFactor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelScaleFactor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelScaleFactor.Location = new System.Drawing.Point(262, 55);
            this.labelScaleFactor.Name = "labelScaleFactor";
            this.labelScaleFactor.Size = new System.Drawing.Size(75, 20);
            this.labelScaleFactor.TabIndex = 6;
            this.labelScaleFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelScaleFactor, "Current plot scale");
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.BackColor = System.Drawing.Color.Yellow;
            this.labelType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelType.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelType.Location = new System.Drawing.Point(99, 7);
            this.labelType.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(56, 18);
            this.labelType.TabIndex = 2;
            this.labelType.Text = "<type>";
            this.labelType.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.labelType, "E=one description, \r\nL=List of descriptions, \r\nI=Integer, \r\nF = Real/Float\r\nS = " +
                     "String text");
            // 
            // helpViewerProcess
            // 
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            // 
            // buttonOkay
            //
            this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point(181, 4);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 8;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            this.buttonOkay.Click += new System.EventHandler(this.Form_Okay);
            // 
            // labelAcronym
            // 
            this.labelAcronym.AutoSize = true;
            this.labelAcronym.BackColor = System.Drawing.Color.Yellow;
            this.labelAcronym.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelAcronym.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelAcronym.Location = new System.Drawing.Point(0, 7);
            this.labelAcronym.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelAcronym.Name = "labelAcronym";
            this.labelAcronym.Size = new System.Drawing.Size(96, 18);
            this.labelAcronym.TabIndex = 1;
            this.labelAcronym.Text = "ATTRIBUTE";
            this.labelAcronym.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTitle
            // 
            this.labelTitle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTitle.BackColor = System.Drawing.SystemColors.Control;
            this.labelTitle.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(0, 34);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(0, 0, 3, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(337, 18);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "The attribute is undefined!";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(64, 55);
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.Size = new System.Drawing.Size(192, 20);
            this.textBox.TabIndex = 5;
            this.textBox.TextChanged += new System.EventHandler(this.TextBox_TextChanged);
            this.textBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.KeyBoard_PreviewKeyDown);
            // 
            // timerCheckScaleFactor
            // 
            this.timerCheckScaleFactor.Interval = 500;
            this.timerCheckScaleFactor.Tick += new System.EventHandler(this.Timer_CheckScaleFactor);
            //
            // FormMcgEditAttributeValues
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(337, 326);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.labelScaleFactor);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.buttonEdit);
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.labelAcronym);
            this.Controls.Add(this.dataGridView);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(345, 350);
            this.Name = "FormMcgEditAttributeValues";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " MCG Edit Attribute Values";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Persisted per-user window geometry. Each property reads and writes the base class
        /// indexer under its own name. When nothing is stored yet, the DefaultSettingValue text is
        /// converted to the property type, giving a location of (-1, -1) and a size of 345 by 350.
        /// </summary>
        protected sealed class Settings : ClassSettings {
            /// <summary>
            /// User scope means Save stores the value for the current Windows user, not for all
            /// users.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation {
                // The stored object is unboxed back to Point. This matches because the setter only
                // ever stores Point values under this key.
                get { return ((Point)(this["FormLocation"])); }
                set { this["FormLocation"] = value; }
            }
            /// <summary>
            /// The default equals the form's MinimumSize, so the form starts at its smallest
            /// allowed size until a size has been saved.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("345, 350")]
            public Size FormSize {
                // Unboxed as Size, the same type the setter stores.
                get { return ((Size)(this["FormSize"])); }
                set { this["FormSize"] = value; }
            }
        }
        /// <summary>
        /// Container that owns the tool tip and the timer. Dispose releases it, and that also stops
        /// the timer.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// The attribute being edited. UpdateValue, Button_Edit and Form_Okay write to it directly,
        /// so the caller reads the result from its own reference after the form closes. The
        /// constructor may also fill in its type letter when that is unset.
        /// </summary>
        public ClassAttribute attribute;
        /// <summary>
        /// In text mode the user types the value here. In list mode it only shows the comma-joined
        /// IDs written by UpdateValue.
        /// </summary>
        private TextBox textBox;
        protected Button buttonClose;
        protected Button buttonEdit;
        /// <summary>
        /// Button_Edit disables this while typing is in progress, and ending the edit or Form_Okay
        /// enables it again.
        /// </summary>
        protected Button buttonOkay;
        /// <summary>
        /// Each row holds (checked, ID, description). The ID strings are what stored values are
        /// matched against and what new values are built from.
        /// </summary>
        protected DataGridView dataGridView;
        protected Label labelAcronym;
        protected Label labelTitle;
        /// <summary>
        /// Shows the type letter as words, or 'error' on pink when the letter is unknown.
        /// </summary>
        protected Label labelType;
        /// <summary>
        /// The timer fills this only for SCAMIN. For every other acronym the constructor blanks it.
        /// </summary>
        private Label labelScaleFactor;
        protected Process helpViewerProcess;
        /// <summary>
        /// Created together with the form. LoadFormSettings reloads it before reading, and
        /// SaveFormSettings writes it back.
        /// </summary>
        protected FormMcgEditAttributeValues.Settings formSettings = new FormMcgEditAttributeValues.Settings();
        /// <summary>
        /// Holds the trimmed text as it was at the last TextChanged, which is the string checked
        /// there.
        /// </summary>
        private string value = "";
        protected ToolTip toolTip;
        /// <summary>
        /// Started only for SCAMIN and ticks every 500 ms. Disposing the components container stops
        /// it.
        /// </summary>
        private Timer timerCheckScaleFactor;
        /// <summary>
        /// Column 0 and the only editable column. DataGridView_CellClick toggles its value in code.
        /// </summary>
        private DataGridViewCheckBoxColumn ColumnX;
        /// <summary>
        /// Lookup key for both pre-checking and building the value. It is compared as an exact
        /// string, so a stored '07' would not match a row with ID '7'.
        /// </summary>
        private DataGridViewTextBoxColumn ColumnID;
        private DataGridViewTextBoxColumn ColumnDescription;
        /// <summary>
        /// Toggles the X checkbox on a single click and rebuilds the value straight away.
        /// UpdateValue then works the whole value out again from all rows rather than applying only
        /// this one change, so for one-of attributes the checks on other rows are also
        /// re-evaluated.
        /// </summary>
        protected void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e) {
            // Column 0 is ColumnX. A header click arrives with RowIndex -1, which must not be used
            // to index Rows.
            if (e.ColumnIndex == 0 && e.RowIndex >= 0) {
                DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
                // FormattedValue gives a bool for the checkbox column even when Value is null, so
                // the cast does not depend on the cell having been set.
                bool check = (bool)cell.FormattedValue;
                cell.Value = !check;
                // Rebuilds attribute.value and the text box from every row, including the one just
                // toggled.
                UpdateValue();
            }
        }
        private void DataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e) {
        }
        private void DataGridView_CellValidated(object sender, DataGridViewCellEventArgs e) {
        }
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
        }
        /// <summary>
        /// Enter in the text box works like pressing Edit and toggles edit mode. When the box was
        /// writable, this press ends the edit and commits the normalised text into the attribute.
        /// </summary>
        private void KeyBoard_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e) {
            if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Return) {
                this.Button_Edit(sender, e);
            }
        }
        /// <summary>
        /// Sets the form up for one attribute: resolves the type, shows acronym and title, restores
        /// the window geometry, fills the code list, picks list or text mode, and starts the scale
        /// display for SCAMIN. The order matters. LoadCategories must run before pre-checking,
        /// because pre-checking looks rows up by ID. UpdateValue must run after pre-checking,
        /// because it rewrites the value from the checked rows.
        /// </summary>
        public FormMcgEditAttributeValues(ClassAttribute attribute) {
            if (attribute == null) {
                return;
            }
            // The controls must exist before any label, the grid or the timer below is touched.
            this.InitializeComponent();
            this.attribute = attribute;
            // A type of 0 means unset. It is filled from the acronym lookup and written back onto
            // the caller's attribute object.
            if (attribute.type == 0) {
                attribute.type = ClassAttributes.GetType(attribute.acronym);
            }
            switch (attribute.type) {
                case 'A': // text
                    this.labelType.Text = "A text";
                    break;
                case 'E': // one of
                    this.labelType.Text = "One of";
                    break;
                case 'L': // list of
                    this.labelType.Text = "List of";
                    break;
                case 'I': // Integer
                    this.labelType.Text = "Integer #";
                    break;
                case 'F': // Real number
                    this.labelType.Text = "Float #.#";
                    break;
                case 'S': // string
                    this.labelType.Text = "String";
                    break;
                default:
                    this.labelType.BackColor = Color.LightPink;
                    this.labelType.Text = "error";
                    break;
            }
            this.labelAcronym.Text = attribute.acronym;
            // The title comes from the global attribute table. If the acronym is not found there,
            // the designer's 'undefined' text stays.
            ClassAttribute foundAttribute = ClassAttributes.FindAttribute(attribute.acronym);
            if (foundAttribute != null) {
                this.labelTitle.Text = foundAttribute.title;
            }
            // Window geometry is restored independently of the attribute being edited.
            this.LoadFormSettings();
            // Fills the rows. For free-value acronyms it also sets a text box tool tip and enables
            // Edit, but the branches below set Edit's state again.
            this.LoadCategories();
            if (attribute.type == 'A' || attribute.type == 'S' || attribute.type == 'I' || attribute.type == 'F') {
                this.dataGridView.ReadOnly = true;
                this.buttonEdit.Enabled = true;
                // The type letter is appended to the caption; for example, a float attribute shows
                // '&Edit F'.
                this.buttonEdit.Text = "&Edit " + attribute.type;
                this.textBox.Text = attribute.value;
                this.textBox.ReadOnly = false;
                this.textBox.Enabled = true;
            } else {
                // List mode: only the checkbox column can change, and the box is a read-only
                // mirror of the value.
                this.dataGridView.ReadOnly = false;
                this.textBox.ReadOnly = true;
                // The stored value is read as tokens separated by single spaces. Each token checks
                // the first row whose ID equals it.
                string strings = attribute.value;
                // Trace for '1 3 5'. The first pass finds a space at index 1, takes '1' and leaves
                // '3 5'. The second pass takes '3' and leaves '5'. The third finds no space, so
                // the tail '5' is matched and the loop breaks, leaving rows 1, 3 and 5 checked. A
                // token with no matching ID is ignored. A double space produces an empty token,
                // which matches no row.
                while (!string.IsNullOrWhiteSpace(strings)) {
                    int index = strings.IndexOf(' ');
                    if (index > -1) {
                        string result = strings.Substring(0, index);
                        strings = strings.Substring(index + 1);
                        // Stops at the first row with this ID, so with duplicate IDs only the
                        // first such row is checked.
                        foreach (DataGridViewRow row in dataGridView.Rows) {
                            if (result == (string)row.Cells["ColumnID"].Value) {
                                row.Cells["ColumnX"].Value = true;
                                break;
                            }
                        }
                        // Carries on with the rest of the string after the token just used.
                        continue;
                    }
                    // The last token has no trailing space, so it is matched here instead of in
                    // the branch above.
                    if (!string.IsNullOrWhiteSpace(strings)) {
                        foreach (DataGridViewRow row in dataGridView.Rows) {
                            if (strings == (string)row.Cells["ColumnID"].Value) {
                                row.Cells["ColumnX"].Value = true;
                                break;
                            }
                        }
                    }
                    // The tail has been used up, so the loop ends.
                    break;
                }
                // Rewrites attribute.value and the box from the checked rows, joining IDs with
                // commas, so a stored '1 3 5' becomes '1,3,5'. For one-of attributes, every row
                // that is not selected at this moment loses its check here.
                UpdateValue();
                // Set after UpdateValue, which also disables Edit. List mode never offers typing.
                this.buttonEdit.Enabled = false;
                this.buttonEdit.Text = "&Edit";
                this.textBox.Enabled = false;
            }
            // Only SCAMIN starts the timer. Every other acronym stops it and blanks the scale
            // label.
            if (attribute.acronym == "SCAMIN") {
                timerCheckScaleFactor.Start();
            } else {
                timerCheckScaleFactor.Stop();
                labelScaleFactor.Text = "";
            }
        }
        /// <summary>
        /// Rebuilds the grid for the attribute's acronym. Code-list acronyms add rows of
        /// (unchecked, ID string, description) in column order X, ID, Description. Free-value
        /// acronyms add no rows but put a format hint in the text box tool tip and enable Edit.
        /// Acronyms with no case leave the grid empty and the tool tip blank. Rows are always
        /// cleared first, so calling this twice does not duplicate entries.
        /// </summary>
        private void LoadCategories() {
            // Clears any hint left by an earlier call; only the free-value cases set a new one.
            toolTip.SetToolTip(textBox, "");
            // The same fallback as in the constructor, so the method also works when called on its
            // own with an unset type.
            if (attribute.type == 0) {
                attribute.type = ClassAttributes.GetType(attribute.acronym);
            }
            // Cleared before adding, so pre-checking and UpdateValue see only this acronym's
            // codes.
            this.dataGridView.Rows.Clear();
            // Case labels are exact, case-sensitive acronyms. An acronym written with different
            // casing matches no case and produces an empty grid.
            switch (attribute.acronym) {
                // Each Add passes values in column order. The checkbox starts false, the ID is a
                // string so it can be compared with tokens from the stored value, and the
                // description is display text only. Checking the 'cairn' row here contributes ID
                // '6' to the value.
                case "BCNSHP":
                    this.dataGridView.Rows.Add(false, "1", "stake, pole, perch, post");
                    this.dataGridView.Rows.Add(false, "2", "withy");
                    this.dataGridView.Rows.Add(false, "3", "beacon tower");
                    this.dataGridView.Rows.Add(false, "4", "lattice beacon");
                    this.dataGridView.Rows.Add(false, "5", "pile beacon");
                    this.dataGridView.Rows.Add(false, "6", "cairn");
                    this.dataGridView.Rows.Add(false, "7", "buoyant beacon");
                    break;
                // IDs need not start at 1 or be contiguous; here they begin at 5. Only the ID
                // string ends up in the value, not the row's position.
                case "BUISHP":  // building shape
                    this.dataGridView.Rows.Add(false, "5", "high-rise building");
                    this.dataGridView.Rows.Add(false, "6", "pyramid");
                    this.dataGridView.Rows.Add(false, "7", "cylindrical");
                    this.dataGridView.Rows.Add(false, "8", "spherical");
                    this.dataGridView.Rows.Add(false, "9", "cubic");
                    break;
                // With 'spherical' and 'pillar' both checked on a list-type attribute, UpdateValue
                // writes '3,4'.
                case "BOYSHP":  // Buoy shape
                    this.dataGridView.Rows.Add(false, "1", "conical (nun, ogival)");
                    this.dataGridView.Rows.Add(false, "2", "can (cylindrical)");
                    this.dataGridView.Rows.Add(false, "3", "spherical");
                    this.dataGridView.Rows.Add(false, "4", "pillar");
                    this.dataGridView.Rows.Add(false, "5", "spar (spindle)");
                    this.dataGridView.Rows.Add(false, "6", "barrel (tun)");
                    this.dataGridView.Rows.Add(false, "7", "super-buoy");
                    this.dataGridView.Rows.Add(false, "8", "ice buoy");
                    break;
                // Free-value acronym. No rows are added, the tool tip shows the expected number
                // format, and Edit is enabled. The constructor sets Edit's state again after this
                // call, so the state here is replaced there.
                case "BURDEP":  // Berth depth
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Only a hint is set. The value is whatever is typed, trimmed and collapsed when
                // the edit is committed.
                case "CALSGN":  // Call sign
                    toolTip.SetToolTip(textBox, "Station callsign");
                    buttonEdit.Enabled = true;
                    break;
                // ID 7 is not in this list. A stored '7' token therefore matches no row and is
                // dropped when UpdateValue rebuilds the value.
                case "CATAIR":  // Category of aiport/landing ground
                    this.dataGridView.Rows.Add(false, "1", "military aeroplane airport");
                    this.dataGridView.Rows.Add(false, "2", "civil aeroplane airport");
                    this.dataGridView.Rows.Add(false, "3", "military heliport");
                    this.dataGridView.Rows.Add(false, "4", "civil heliport");
                    this.dataGridView.Rows.Add(false, "5", "glider airfield");
                    this.dataGridView.Rows.Add(false, "6", "small planes airfield");
                    this.dataGridView.Rows.Add(false, "8", "emergency airfield");
                    break;
                // IDs are compared as whole strings, so a stored '10' checks only the row with ID
                // '10' and never the row with ID '1'.
                case "CATACH":  // Category of anchorage
                    this.dataGridView.Rows.Add(false, "1", "unrestricted anchorage");
                    this.dataGridView.Rows.Add(false, "2", "deep water anchorage");
                    this.dataGridView.Rows.Add(false, "3", "tanker anchorage");
                    this.dataGridView.Rows.Add(false, "4", "explosives anchorage");
                    this.dataGridView.Rows.Add(false, "5", "quarantine anchorage");
                    this.dataGridView.Rows.Add(false, "6", "sea-plane anchorage");
                    this.dataGridView.Rows.Add(false, "7", "small craft anchorage");
                    this.dataGridView.Rows.Add(false, "8", "small craft mooring area");
                    this.dataGridView.Rows.Add(false, "9", "anchorage for periods up to 24 hours");
                    this.dataGridView.Rows.Add(false, "10", "anchorage for a limited period of time");
                    break;
                // On a list-type attribute with 'fixed bridge' and 'swing bridge' checked,
                // UpdateValue writes '1,3'. Reopening the form with the value '1 3' checks the
                // same two rows.
                case "CATBRG":  // Category of bridge
                    this.dataGridView.Rows.Add(false, "1", "fixed bridge");
                    this.dataGridView.Rows.Add(false, "2", "opening bridge");
                    this.dataGridView.Rows.Add(false, "3", "swing bridge");
                    this.dataGridView.Rows.Add(false, "4", "lifting bridge");
                    this.dataGridView.Rows.Add(false, "5", "bascule bridge");
                    this.dataGridView.Rows.Add(false, "6", "pontoon bridge");
                    this.dataGridView.Rows.Add(false, "7", "draw bridge");
                    this.dataGridView.Rows.Add(false, "8", "transporter bridge");
                    this.dataGridView.Rows.Add(false, "9", "footbridge");
                    this.dataGridView.Rows.Add(false, "10", "viaduct");
                    this.dataGridView.Rows.Add(false, "11", "aqueduct");
                    this.dataGridView.Rows.Add(false, "12", "suspension bridge");
                    break;
                // Rows are added in this order, and that is also the order of IDs in the built
                // value, because UpdateValue walks the rows from top to bottom.
                case "CATBUA":  // Category of built-up area
                    this.dataGridView.Rows.Add(false, "1", "urban area");
                    this.dataGridView.Rows.Add(false, "2", "settlement");
                    this.dataGridView.Rows.Add(false, "3", "village");
                    this.dataGridView.Rows.Add(false, "4", "town");
                    this.dataGridView.Rows.Add(false, "5", "city");
                    this.dataGridView.Rows.Add(false, "6", "holiday village");
                    break;
                // Checking 'telegraph' first and 'power line' second still yields '1,5'. The order
                // of the clicks does not matter, only the order of the rows.
                case "CATCBL":  // Category of cable
                    this.dataGridView.Rows.Add(false, "1", "power line");
                    this.dataGridView.Rows.Add(false, "2", "telephone/telegraph");
                    this.dataGridView.Rows.Add(false, "3", "transmission line");
                    this.dataGridView.Rows.Add(false, "4", "telephone");
                    this.dataGridView.Rows.Add(false, "5", "telegraph");
                    this.dataGridView.Rows.Add(false, "6", "mooring cable/chain");
                    break;
                // If a stored value contains only IDs outside 1 to 3, nothing is pre-checked, and
                // the constructor's UpdateValue replaces the value with an empty string.
                case "CATCAN":  // Category of canal
                    this.dataGridView.Rows.Add(false, "1", "transportation");
                    this.dataGridView.Rows.Add(false, "2", "drainage");
                    this.dataGridView.Rows.Add(false, "3", "irrigation");
                    break;
                 // Only the ID reaches the value; the direction word in the description is never
                 // stored.
                 case "CATCAM":  // Category of cardinal mark
                    this.dataGridView.Rows.Add(false, "1", "north cardinal mark");
                    this.dataGridView.Rows.Add(false, "2", "east cardinal mark");
                    this.dataGridView.Rows.Add(false, "3", "south cardinal mark");
                    this.dataGridView.Rows.Add(false, "4", "west cardinal mark");
                    break;
                // A single entry, so the value is either '1' or empty. Form_Okay shows a message
                // instead of closing when the value is empty.
                case "CATCHP":  // Category of check point
                    this.dataGridView.Rows.Add(false, "1", "customs");
                    break;
                // IDs 10 and 11 follow 9. A stored '11' checks only the 'shelly shore' row,
                // because the comparison uses the whole string.
                case "CATCOA":  // Category of coastline
                    this.dataGridView.Rows.Add(false, "1", "steep coast");
                    this.dataGridView.Rows.Add(false, "2", "flat coast");
                    this.dataGridView.Rows.Add(false, "3", "sandy shore");
                    this.dataGridView.Rows.Add(false, "4", "stony shore");
                    this.dataGridView.Rows.Add(false, "5", "shingly shore");
                    this.dataGridView.Rows.Add(false, "6", "glacier (seaward end)");
                    this.dataGridView.Rows.Add(false, "7", "mangrove");
                    this.dataGridView.Rows.Add(false, "8", "marshy shore");
                    this.dataGridView.Rows.Add(false, "9", "coral reef");
                    this.dataGridView.Rows.Add(false, "10", "ice coast");
                    this.dataGridView.Rows.Add(false, "11", "shelly shore");
                    break;
                case "CATCON":  // Category of conveyor
                    this.dataGridView.Rows.Add(false, "1", "aerial cableway (telepheric)");
                    this.dataGridView.Rows.Add(false, "2", "belt conveyor");
                    break;
                // Both opposite codes can be checked at the same time unless the attribute is of
                // one-of type, in which case UpdateValue keeps only the selected row.
                case "CATCOV":  // Category of coverage
                    this.dataGridView.Rows.Add(false, "1", "coverage available");
                    this.dataGridView.Rows.Add(false, "2", "no coverage available");
                    break;
                // There is no ID 1 here; the first row is '2', so a stored '1' is dropped when the
                // value is rebuilt.
                case "CATCRN":  // Category of cranes
                    this.dataGridView.Rows.Add(false, "2", "container crane/gantry");
                    this.dataGridView.Rows.Add(false, "3", "sheerlegs");
                    this.dataGridView.Rows.Add(false, "4", "travelling crane");
                    this.dataGridView.Rows.Add(false, "5", "A-frame");
                    break;
                // Seven codes, all added unchecked. Checks come only from the stored value or from
                // clicks.
                case "CATCTR":  // Category of control point
                    this.dataGridView.Rows.Add(false, "1", "triangulation point");
                    this.dataGridView.Rows.Add(false, "2", "observation spot");
                    this.dataGridView.Rows.Add(false, "3", "fixed point");
                    this.dataGridView.Rows.Add(false, "4", "bench-mark");
                    this.dataGridView.Rows.Add(false, "5", "boundary mark");
                    this.dataGridView.Rows.Add(false, "6", "horizontal control, main station");
                    this.dataGridView.Rows.Add(false, "7", "horizontal control, secondary station");
                    break;
                case "CATDAM":  // Category of dam
                    this.dataGridView.Rows.Add(false, "1", "weir");
                    this.dataGridView.Rows.Add(false, "2", "dam");
                    this.dataGridView.Rows.Add(false, "3", "flood barrage");
                    break;
                case "CATDIS":  // Category of distance mark
                    this.dataGridView.Rows.Add(false, "1", "distance mark not physically installed");
                    this.dataGridView.Rows.Add(false, "2", "visible mark, pole");
                    this.dataGridView.Rows.Add(false, "3", "visible mark, board");
                    this.dataGridView.Rows.Add(false, "4", "visible mark, unknown shape");
                    break;
                case "CATDOC":  // Category of dock
                    this.dataGridView.Rows.Add(false, "1", "tidal");
                    this.dataGridView.Rows.Add(false, "2", "non-tidal (wet dock)");
                    break;
                // This list starts at ID 2, so the value can never contain '1' for this acronym.
                case "CATDPG":  // Category of dumping ground
                    this.dataGridView.Rows.Add(false, "2", "chemical waste dumping ground");
                    this.dataGridView.Rows.Add(false, "3", "nuclear waste dumping ground");
                    this.dataGridView.Rows.Add(false, "4", "explosives dumping ground");
                    this.dataGridView.Rows.Add(false, "5", "spoil ground");
                    this.dataGridView.Rows.Add(false, "6", "vessel dumping ground");
                    break;
                case "CATFNC":  // Category of fence
                    this.dataGridView.Rows.Add(false, "1", "fence");
                    this.dataGridView.Rows.Add(false, "2", "hedge");
                    this.dataGridView.Rows.Add(false, "3", "wall");
                    break;
                case "CATFRY":  // Category of ferry crossing
                    this.dataGridView.Rows.Add(false, "1", "'free-moving' ferry");
                    this.dataGridView.Rows.Add(false, "2", "cable ferry");
                    this.dataGridView.Rows.Add(false, "3", "ice ferry");
                    break;
                // The description texts are shown exactly as written, including any stray
                // punctuation, and they never reach the stored value.
                case "CATFIF":  // Category of fishing facility
                    this.dataGridView.Rows.Add(false, "1", "fishing stake");
                    this.dataGridView.Rows.Add(false, "2", "fish trap");
                    this.dataGridView.Rows.Add(false, "3", "fish weir'");
                    this.dataGridView.Rows.Add(false, "4", "tunny net");
                    break;
                // Ten codes. On a list-type attribute, checking 'siren' and 'horn' gives '3,10'.
                case "CATFOG":  // Category of fog signal
                    this.dataGridView.Rows.Add(false, "1", "explosive");
                    this.dataGridView.Rows.Add(false, "2", "diaphone");
                    this.dataGridView.Rows.Add(false, "3", "siren");
                    this.dataGridView.Rows.Add(false, "4", "nautophone");
                    this.dataGridView.Rows.Add(false, "5", "reed");
                    this.dataGridView.Rows.Add(false, "6", "tyfon");
                    this.dataGridView.Rows.Add(false, "7", "bell");
                    this.dataGridView.Rows.Add(false, "8", "whistle");
                    this.dataGridView.Rows.Add(false, "9", "gong");
                    this.dataGridView.Rows.Add(false, "10", "horn");
                    break;
                case "":  // Category of fortified structure
                    this.dataGridView.Rows.Add(false, "1", "castle");
                    this.dataGridView.Rows.Add(false, "2", "fort");
                    this.dataGridView.Rows.Add(false, "3", "battery");
                    this.dataGridView.Rows.Add(false, "4", "blockhouse");
                    this.dataGridView.Rows.Add(false, "5", "Martello tower");
                    this.dataGridView.Rows.Add(false, "6", "redoubt");
                    break;
                // Starts at ID 2, like the other lists where no code 1 is offered.
                case "CATGAT":  // Category of gate
                    this.dataGridView.Rows.Add(false, "2", "flood barrage gate");
                    this.dataGridView.Rows.Add(false, "3", "caisson");
                    this.dataGridView.Rows.Add(false, "4", "lock gate");
                    this.dataGridView.Rows.Add(false, "5", "dyke gate");
                    this.dataGridView.Rows.Add(false, "6", "sluice");
                    break;
                // ID 2 is not offered here; the IDs go from '1' straight to '3'.
                case "CATHAF":  // Category of harbour area
                    this.dataGridView.Rows.Add(false, "1", "RoRo-terminal (roll-on/roll-off)");
                    this.dataGridView.Rows.Add(false, "3", "ferry terminal");
                    this.dataGridView.Rows.Add(false, "4", "fishing harbour");
                    this.dataGridView.Rows.Add(false, "5", "yacht harbour/marina");
                    this.dataGridView.Rows.Add(false, "6", "naval base");
                    this.dataGridView.Rows.Add(false, "7", "tanker terminal");
                    this.dataGridView.Rows.Add(false, "8", "passenger terminal");
                    this.dataGridView.Rows.Add(false, "9", "shipyard");
                    this.dataGridView.Rows.Add(false, "10", "container terminal");
                    this.dataGridView.Rows.Add(false, "11", "bulk terminal");
                    this.dataGridView.Rows.Add(false, "12", "syncrolift");
                    this.dataGridView.Rows.Add(false, "13", "straddle carrier");
                    break;
                case "CATHLK":  // Category of hulk
                    this.dataGridView.Rows.Add(false, "1", "floating restaurant");
                    this.dataGridView.Rows.Add(false, "2", "historic ship");
                    this.dataGridView.Rows.Add(false, "3", "museum");
                    this.dataGridView.Rows.Add(false, "4", "accommodation");
                    this.dataGridView.Rows.Add(false, "5", "floating breakwater");
                    break;
                // Only IDs 1, 5 and 8 exist. Any other stored number is dropped when the value is
                // rebuilt.
                case "CATICE":  // Category of ice
                    this.dataGridView.Rows.Add(false, "1", "fast ice");
                    this.dataGridView.Rows.Add(false, "5", "glacier");
                    this.dataGridView.Rows.Add(false, "8", "polar ice");
                    break;
                case "CATINB":  // Category of installation buoy
                    this.dataGridView.Rows.Add(false, "1", "catenary anchor leg mooring (CALM)");
                    this.dataGridView.Rows.Add(false, "2", "single buoy mooring (SBM or SPM)");
                    break;
                // Twenty codes. The grid's height shows only part of them at once, so later rows
                // are reached by scrolling.
                case "CATLND":  // Category of land region
                    this.dataGridView.Rows.Add(false, "1", "fen");
                    this.dataGridView.Rows.Add(false, "2", "marsh");
                    this.dataGridView.Rows.Add(false, "3", "moor/bog");
                    this.dataGridView.Rows.Add(false, "4", "heathland");
                    this.dataGridView.Rows.Add(false, "5", "mountain range");
                    this.dataGridView.Rows.Add(false, "6", "lowlands");
                    this.dataGridView.Rows.Add(false, "7", "canyon lands");
                    this.dataGridView.Rows.Add(false, "8", "paddy field");
                    this.dataGridView.Rows.Add(false, "9", "agricultural land");
                    this.dataGridView.Rows.Add(false, "10", "savanna/grassland");
                    this.dataGridView.Rows.Add(false, "11", "parkland");
                    this.dataGridView.Rows.Add(false, "12", "swamp");
                    this.dataGridView.Rows.Add(false, "13", "landslide");
                    this.dataGridView.Rows.Add(false, "14", "lava flow");
                    this.dataGridView.Rows.Add(false, "15", "salt pan");
                    this.dataGridView.Rows.Add(false, "16", "moraine");
                    this.dataGridView.Rows.Add(false, "17", "crater");
                    this.dataGridView.Rows.Add(false, "18", "cave");
                    this.dataGridView.Rows.Add(false, "19", "rock column or pinnacle");
                    this.dataGridView.Rows.Add(false, "20", "cay");
                    break;
                // Twenty-one codes. Each checked row turns lime after UpdateValue, which makes the
                // selection easy to see in a long list.
                case "CATLMK":  // Category of landmark
                    this.dataGridView.Rows.Add(false, "1", "cairn");
                    this.dataGridView.Rows.Add(false, "2", "cemetery");
                    this.dataGridView.Rows.Add(false, "3", "chimney");
                    this.dataGridView.Rows.Add(false, "4", "dish aerial");
                    this.dataGridView.Rows.Add(false, "5", "flagstaff (flagpole)");
                    this.dataGridView.Rows.Add(false, "6", "flare stack");
                    this.dataGridView.Rows.Add(false, "7", "mast");
                    this.dataGridView.Rows.Add(false, "8", "windsock");
                    this.dataGridView.Rows.Add(false, "9", "monument");
                    this.dataGridView.Rows.Add(false, "10", "column (pillar)");
                    this.dataGridView.Rows.Add(false, "11", "memorial plaque");
                    this.dataGridView.Rows.Add(false, "12", "obelisk");
                    this.dataGridView.Rows.Add(false, "13", "statue");
                    this.dataGridView.Rows.Add(false, "14", "cross");
                    this.dataGridView.Rows.Add(false, "15", "dome");
                    this.dataGridView.Rows.Add(false, "16", "radar scanner");
                    this.dataGridView.Rows.Add(false, "17", "tower");
                    this.dataGridView.Rows.Add(false, "18", "windmill");
                    this.dataGridView.Rows.Add(false, "19", "windmotor");
                    this.dataGridView.Rows.Add(false, "20", "spire/minaret");
                    this.dataGridView.Rows.Add(false, "21", "large rock or boulder on land");
                    break;
                case "CATLAM":  // Category of lateral mark
                    this.dataGridView.Rows.Add(false, "1", "port-hand lateral mark");
                    this.dataGridView.Rows.Add(false, "2", "starboard-hand lateral mark");
                    this.dataGridView.Rows.Add(false, "3", "preferred channel to starboard lateral mark");
                    this.dataGridView.Rows.Add(false, "4", "preferred channel to port lateral mark");
                    break;
                // The list starts with 1 and then jumps to 4; IDs 2 and 3 are not listed.
                case "CATLIT":  // Category of light
                    this.dataGridView.Rows.Add(false, "1", "directional function");
                    this.dataGridView.Rows.Add(false, "4", "leading light");
                    this.dataGridView.Rows.Add(false, "5", "aero light");
                    this.dataGridView.Rows.Add(false, "6", "air obstruction light");
                    this.dataGridView.Rows.Add(false, "7", "fog detector light");
                    this.dataGridView.Rows.Add(false, "8", "flood light");
                    this.dataGridView.Rows.Add(false, "9", "strip light");
                    this.dataGridView.Rows.Add(false, "10", "subsidiary light");
                    this.dataGridView.Rows.Add(false, "11", "spotlight");
                    this.dataGridView.Rows.Add(false, "12", "front");
                    this.dataGridView.Rows.Add(false, "13", "rear");
                    this.dataGridView.Rows.Add(false, "14", "lower");
                    this.dataGridView.Rows.Add(false, "15", "upper");
                    this.dataGridView.Rows.Add(false, "16", "moiré effect");
                    this.dataGridView.Rows.Add(false, "17", "emergency");
                    this.dataGridView.Rows.Add(false, "18", "bearing light");
                    this.dataGridView.Rows.Add(false, "19", "horizontally disposed");
                    this.dataGridView.Rows.Add(false, "20", "vertically disposed");
                    break;
                case "CATMFA":  // Category of marine farm
                    this.dataGridView.Rows.Add(false, "1", "crustaceans");
                    this.dataGridView.Rows.Add(false, "2", "oysters/mussels");
                    this.dataGridView.Rows.Add(false, "3", "fish");
                    this.dataGridView.Rows.Add(false, "4", "seaweed");
                    this.dataGridView.Rows.Add(false, "5", "pearl culture farm");
                    break;
                case "CATMPA":  // Category of military practice area
                    this.dataGridView.Rows.Add(false, "2", "torpedo exercise area");
                    this.dataGridView.Rows.Add(false, "3", "submarine exercise area");
                    this.dataGridView.Rows.Add(false, "4", "firing danger area");
                    this.dataGridView.Rows.Add(false, "5", "mine-laying practice area");
                    this.dataGridView.Rows.Add(false, "6", "small arms firing range");
                    break;
                // On a list-type attribute with 'bollard' and 'mooring buoy' checked, the value
                // becomes '3,7'.
                case "CATMOR":  // Category of mooring facility
                    this.dataGridView.Rows.Add(false, "1", "dolphin");
                    this.dataGridView.Rows.Add(false, "2", "deviation dolphin");
                    this.dataGridView.Rows.Add(false, "3", "bollard");
                    this.dataGridView.Rows.Add(false, "4", "tie-up wall");
                    this.dataGridView.Rows.Add(false, "5", "post or pile");
                    this.dataGridView.Rows.Add(false, "6", "chain/wire/cable");
                    this.dataGridView.Rows.Add(false, "7", "mooring buoy");
                    break;
                case "CATNAV":  // Category of navigational system of marks
                    this.dataGridView.Rows.Add(false, "1", "clearing line");
                    this.dataGridView.Rows.Add(false, "2", "transit line");
                    this.dataGridView.Rows.Add(false, "3", "leading line bearing a recommended track");
                    break;
                case "CATOBS":  // Category of obstruction
                    this.dataGridView.Rows.Add(false, "1", "snag/stump");
                    this.dataGridView.Rows.Add(false, "2", "wellhead");
                    this.dataGridView.Rows.Add(false, "3", "diffuser");
                    this.dataGridView.Rows.Add(false, "4", "crib");
                    this.dataGridView.Rows.Add(false, "5", "fish haven");
                    this.dataGridView.Rows.Add(false, "6", "foul area");
                    this.dataGridView.Rows.Add(false, "7", "foul ground");
                    this.dataGridView.Rows.Add(false, "8", "ice boom");
                    this.dataGridView.Rows.Add(false, "9", "ground tackle");
                    this.dataGridView.Rows.Add(false, "10", "boom");
                    break;
                // Several descriptions are long. They sit in the Fill column, and the value still
                // receives only the short ID.
                case "CATOFP":  // Category of offshore platform
                    this.dataGridView.Rows.Add(false, "1", "oil derrick/rig");
                    this.dataGridView.Rows.Add(false, "2", "production platform");
                    this.dataGridView.Rows.Add(false, "3", "observation/research platform");
                    this.dataGridView.Rows.Add(false, "4", "articulated loading platform (ALP)");
                    this.dataGridView.Rows.Add(false, "5", "single anchor leg mooring (SALM)");
                    this.dataGridView.Rows.Add(false, "6", "mooring tower");
                    this.dataGridView.Rows.Add(false, "7", "artificial island");
                    this.dataGridView.Rows.Add(false, "8", "floating production, storage and off-loading vessel (FPSO)");
                    this.dataGridView.Rows.Add(false, "9", "accommodation platform");
                    this.dataGridView.Rows.Add(false, "10", "navigation, communication and control buoy (NCCB)");
                    break;
                case "CATOLB":  // Category of oil barrier
                    this.dataGridView.Rows.Add(false, "1", "oil retention (high pressure pipe)");
                    this.dataGridView.Rows.Add(false, "2", "floating oil barrier");
                    break;
                // Here the description repeats the ID, for example '3 : post', while the ID cell
                // holds just '3'. Only that part is written into the value.
                case "CATPLE":  // Category of pile
                    this.dataGridView.Rows.Add(false, "1", "1 : stake");
                    this.dataGridView.Rows.Add(false, "3", "3 : post");
                    this.dataGridView.Rows.Add(false, "4", "4 : tripodal");
                    break;
                case "CATPIL":  // Category of pilot boarding place
                    this.dataGridView.Rows.Add(false, "1", "boarding by pilot-cruising vessel");
                    this.dataGridView.Rows.Add(false, "2", "boarding by helicopter");
                    this.dataGridView.Rows.Add(false, "3", "pilot comes out from shore");
                    break;
                case "CATPIP":  // Category of pipeline overhead/surface
                    this.dataGridView.Rows.Add(false, "2", "outfall pipe");
                    this.dataGridView.Rows.Add(false, "3", "intake pipe");
                    this.dataGridView.Rows.Add(false, "4", "sewer");
                    this.dataGridView.Rows.Add(false, "5", "bubbler system");
                    this.dataGridView.Rows.Add(false, "6", "supply pipe");
                    break;
                case "CATPRA":  // Category of production area
                    this.dataGridView.Rows.Add(false, "1", "quarry");
                    this.dataGridView.Rows.Add(false, "2", "mine");
                    this.dataGridView.Rows.Add(false, "3", "stockpile");
                    this.dataGridView.Rows.Add(false, "4", "power station area");
                    this.dataGridView.Rows.Add(false, "5", "refinery area");
                    this.dataGridView.Rows.Add(false, "6", "timber yard");
                    this.dataGridView.Rows.Add(false, "8", "factory area");
                    this.dataGridView.Rows.Add(false, "9", "tank farm");
                    this.dataGridView.Rows.Add(false, "9", "wind farm");
                    this.dataGridView.Rows.Add(false, "10", "slag heap/spoil heap");
                    break;
                case "CATPYL":  // Category of pylon/bridge support
                    this.dataGridView.Rows.Add(false, "1", "power transmission pylon/pole");
                    this.dataGridView.Rows.Add(false, "2", "telephone/telegraph pylon/pole");
                    this.dataGridView.Rows.Add(false, "3", "aerial cableway/sky pylon");
                    this.dataGridView.Rows.Add(false, "4", "bridge pylon/tower");
                    this.dataGridView.Rows.Add(false, "5", "bridge pier");
                    break;
                case "CATRAS":  // Category of radar station
                    this.dataGridView.Rows.Add(false, "1", "radar surveillance station");
                    this.dataGridView.Rows.Add(false, "2", "coast radar station");
                    break;
                case "CATROD":  // Category of road
                    this.dataGridView.Rows.Add(false, "1", "motorway");
                    this.dataGridView.Rows.Add(false, "2", "major road");
                    this.dataGridView.Rows.Add(false, "3", "minor road");
                    this.dataGridView.Rows.Add(false, "4", "track/path");
                    this.dataGridView.Rows.Add(false, "5", "major street");
                    this.dataGridView.Rows.Add(false, "6", "minor street");
                    this.dataGridView.Rows.Add(false, "7", "crossing");
                    break;
                case "CATROS":  // Category of radio station
                    this.dataGridView.Rows.Add(false, "1", "circular (non-directional) marine or aero-marine radiobeacon");
                    this.dataGridView.Rows.Add(false, "2", "directional radiobeacon");
                    this.dataGridView.Rows.Add(false, "3", "rotating-pattern radiobeacon");
                    this.dataGridView.Rows.Add(false, "4", "Consol beacon");
                    this.dataGridView.Rows.Add(false, "5", "radio direction-finding station");
                    this.dataGridView.Rows.Add(false, "6", "coast radio station providing QTG service");
                    this.dataGridView.Rows.Add(false, "7", "aeronautical radiobeacon");
                    this.dataGridView.Rows.Add(false, "8", "Decca");
                    this.dataGridView.Rows.Add(false, "9", "Loran C");
                    this.dataGridView.Rows.Add(false, "10", "Differential GPS");
                    this.dataGridView.Rows.Add(false, "11", "Toran");
                    this.dataGridView.Rows.Add(false, "12", "Omega");
                    this.dataGridView.Rows.Add(false, "13", "Syledis");
                    this.dataGridView.Rows.Add(false, "14", "Chaika (Chayka)");
                    break;
                // ID 3 is not offered; the IDs go from '2' to '4'.
                case "CATRSC":  // Category of rescue station
                    this.dataGridView.Rows.Add(false, "1", "rescue station with lifeboat");
                    this.dataGridView.Rows.Add(false, "2", "rescue station with rocket");
                    this.dataGridView.Rows.Add(false, "4", "refuge for shipwrecked mariners");
                    this.dataGridView.Rows.Add(false, "5", "refuge for intertidal area walkers");
                    this.dataGridView.Rows.Add(false, "6", "lifeboat lying at a mooring");
                    this.dataGridView.Rows.Add(false, "7", "aid radio station");
                    this.dataGridView.Rows.Add(false, "8", "first aid equipment");
                    break;
                case "CATRTB":  // Category of radar transponder beacon
                    this.dataGridView.Rows.Add(false, "1", "ramark, radar beacon transmitting continuously");
                    this.dataGridView.Rows.Add(false, "2", "racon, radar transponder beacon");
                    this.dataGridView.Rows.Add(false, "3", "leading racon/radar transponder beacon");
                    break;
                case "CATRUN":  // Category of runway
                    this.dataGridView.Rows.Add(false, "1", "aeroplane runway");
                    this.dataGridView.Rows.Add(false, "2", "helicopter landing pad");
                    break;
                // Thirty-three codes, compared as strings, so '3' and '33' stay distinct when a
                // stored value is matched.
                case "CATSCF":  // Category of small craft facility
                    this.dataGridView.Rows.Add(false, "1", "visitor=s berth");
                    this.dataGridView.Rows.Add(false, "2", "nautical club");
                    this.dataGridView.Rows.Add(false, "3", "boat hoist");
                    this.dataGridView.Rows.Add(false, "4", "sailmaker");
                    this.dataGridView.Rows.Add(false, "5", "boatyard");
                    this.dataGridView.Rows.Add(false, "6", "public inn");
                    this.dataGridView.Rows.Add(false, "7", "restaurant");
                    this.dataGridView.Rows.Add(false, "8", "chandler");
                    this.dataGridView.Rows.Add(false, "9", "provisions");
                    this.dataGridView.Rows.Add(false, "10", "doctor");
                    this.dataGridView.Rows.Add(false, "11", "pharmacy");
                    this.dataGridView.Rows.Add(false, "12", "water tap");
                    this.dataGridView.Rows.Add(false, "13", "fuel station");
                    this.dataGridView.Rows.Add(false, "14", "electricity");
                    this.dataGridView.Rows.Add(false, "15", "bottle gas");
                    this.dataGridView.Rows.Add(false, "16", "showers");
                    this.dataGridView.Rows.Add(false, "17", "launderette");
                    this.dataGridView.Rows.Add(false, "18", "public toilets");
                    this.dataGridView.Rows.Add(false, "19", "post box");
                    this.dataGridView.Rows.Add(false, "20", "public telephone");
                    this.dataGridView.Rows.Add(false, "21", "refuse bin");
                    this.dataGridView.Rows.Add(false, "22", "car park");
                    this.dataGridView.Rows.Add(false, "23", "parking for boats and trailers");
                    this.dataGridView.Rows.Add(false, "24", "caravan site");
                    this.dataGridView.Rows.Add(false, "25", "camping site");
                    this.dataGridView.Rows.Add(false, "26", "sewerage pump-out station");
                    this.dataGridView.Rows.Add(false, "27", "emergency telephone");
                    this.dataGridView.Rows.Add(false, "28", "landing/launching place for boats");
                    this.dataGridView.Rows.Add(false, "29", "visitors mooring");
                    this.dataGridView.Rows.Add(false, "30", "scrubbing berth");
                    this.dataGridView.Rows.Add(false, "31", "picnic area");
                    this.dataGridView.Rows.Add(false, "32", "mechanics workshop");
                    this.dataGridView.Rows.Add(false, "33", "guard and/or security service");
                    break;
                case "CATSIL":  // Category of silo
                    this.dataGridView.Rows.Add(false, "1", "silo in general");
                    this.dataGridView.Rows.Add(false, "2", "tank in general");
                    this.dataGridView.Rows.Add(false, "3", "grain elevator");
                    this.dataGridView.Rows.Add(false, "4", "water tower");
                    break;
                case "CATSIT":  // Category of signal station (traffic)
                    this.dataGridView.Rows.Add(false, "1", "port control");
                    this.dataGridView.Rows.Add(false, "2", "port entry and departure");
                    this.dataGridView.Rows.Add(false, "3", "International Port Traffic");
                    this.dataGridView.Rows.Add(false, "4", "berthing");
                    this.dataGridView.Rows.Add(false, "5", "dock");
                    this.dataGridView.Rows.Add(false, "6", "lock");
                    this.dataGridView.Rows.Add(false, "7", "flood barrage");
                    this.dataGridView.Rows.Add(false, "8", "bridge passage");
                    this.dataGridView.Rows.Add(false, "9", "dredging");
                    this.dataGridView.Rows.Add(false, "10", "traffic control light");
                    break;
                case "CATSIW":  // Category of signal station (warning)
                    this.dataGridView.Rows.Add(false, "1", "danger");
                    this.dataGridView.Rows.Add(false, "2", "maritime obstruction");
                    this.dataGridView.Rows.Add(false, "3", "cable");
                    this.dataGridView.Rows.Add(false, "4", "military practice");
                    this.dataGridView.Rows.Add(false, "5", "distress");
                    this.dataGridView.Rows.Add(false, "6", "weather");
                    this.dataGridView.Rows.Add(false, "7", "storm");
                    this.dataGridView.Rows.Add(false, "8", "ice");
                    this.dataGridView.Rows.Add(false, "9", "time");
                    this.dataGridView.Rows.Add(false, "10", "tide");
                    this.dataGridView.Rows.Add(false, "11", "tidal stream");
                    this.dataGridView.Rows.Add(false, "12", "tide gauge");
                    this.dataGridView.Rows.Add(false, "13", "tide scale");
                    this.dataGridView.Rows.Add(false, "14", "diving");
                    this.dataGridView.Rows.Add(false, "15", "water level gauge");
                    break;
                case "CATSLO":  // Category of slope
                    this.dataGridView.Rows.Add(false, "1", "cutting");
                    this.dataGridView.Rows.Add(false, "2", "embankment");
                    this.dataGridView.Rows.Add(false, "3", "dune");
                    this.dataGridView.Rows.Add(false, "4", "hill");
                    this.dataGridView.Rows.Add(false, "5", "pingo");
                    this.dataGridView.Rows.Add(false, "6", "cliff");
                    this.dataGridView.Rows.Add(false, "7", "scree");
                    break;
                // ID 38 is not listed; the sequence goes from '37' to '39'.
                case "CATSPM":  // Category of special purpose mark
                    this.dataGridView.Rows.Add(false, "1", "firing danger area mark");
                    this.dataGridView.Rows.Add(false, "2", "target mark");
                    this.dataGridView.Rows.Add(false, "3", "marker ship mark");
                    this.dataGridView.Rows.Add(false, "4", "degaussing range mark");
                    this.dataGridView.Rows.Add(false, "5", "barge mark");
                    this.dataGridView.Rows.Add(false, "6", "cable mark");
                    this.dataGridView.Rows.Add(false, "7", "spoil ground mark");
                    this.dataGridView.Rows.Add(false, "8", "outfall mark");
                    this.dataGridView.Rows.Add(false, "9", "ODAS (Ocean-Data-Acquisition-System)");
                    this.dataGridView.Rows.Add(false, "10", "recording mark");
                    this.dataGridView.Rows.Add(false, "11", "seaplane anchorage mark");
                    this.dataGridView.Rows.Add(false, "12", "recreation zone mark");
                    this.dataGridView.Rows.Add(false, "13", "private mark");
                    this.dataGridView.Rows.Add(false, "14", "mooring mark");
                    this.dataGridView.Rows.Add(false, "15", "LANBY (Large Automatic Navigational Buoy)");
                    this.dataGridView.Rows.Add(false, "16", "leading mark");
                    this.dataGridView.Rows.Add(false, "17", "measured distance mark");
                    this.dataGridView.Rows.Add(false, "18", "notice mark");
                    this.dataGridView.Rows.Add(false, "19", "TSS mark (Traffic Separation Scheme)");
                    this.dataGridView.Rows.Add(false, "20", "anchoring prohibited mark");
                    this.dataGridView.Rows.Add(false, "21", "berthing prohibited mark");
                    this.dataGridView.Rows.Add(false, "22", "overtaking prohibited mark");
                    this.dataGridView.Rows.Add(false, "23", "two-way traffic prohibited mark");
                    this.dataGridView.Rows.Add(false, "24", "'reduced wake' mark");
                    this.dataGridView.Rows.Add(false, "25", "speed limit mark");
                    this.dataGridView.Rows.Add(false, "26", "stop mark");
                    this.dataGridView.Rows.Add(false, "27", "general warning mark");
                    this.dataGridView.Rows.Add(false, "28", "'sound ship's siren' mark");
                    this.dataGridView.Rows.Add(false, "29", "restricted vertical clearance mark");
                    this.dataGridView.Rows.Add(false, "30", "maximum vessel's draft mark");
                    this.dataGridView.Rows.Add(false, "31", "restricted horizontal clearance mark");
                    this.dataGridView.Rows.Add(false, "32", "strong current warning mark");
                    this.dataGridView.Rows.Add(false, "33", "berthing permitted mark");
                    this.dataGridView.Rows.Add(false, "34", "overhead power cable mark");
                    this.dataGridView.Rows.Add(false, "35", "'channel edge gradient' mark");
                    this.dataGridView.Rows.Add(false, "36", "telephone mark");
                    this.dataGridView.Rows.Add(false, "37", "ferry crossing mark");
                    this.dataGridView.Rows.Add(false, "39", "pipeline mark");
                    this.dataGridView.Rows.Add(false, "40", "anchorage mark");
                    this.dataGridView.Rows.Add(false, "41", "clearing mark");
                    this.dataGridView.Rows.Add(false, "42", "control mark");
                    this.dataGridView.Rows.Add(false, "43", "diving mark");
                    this.dataGridView.Rows.Add(false, "44", "refuge beacon");
                    break;
                case "CATTRK":  // Category of track
                    this.dataGridView.Rows.Add(false, "1", "based on a system of fixed marks");
                    this.dataGridView.Rows.Add(false, "2", "not based on a system of fixed marks");
                    break;
                case "CATTSS":  // Category of traffic separation scheme
                    this.dataGridView.Rows.Add(false, "1", "IMO - adopted");
                    this.dataGridView.Rows.Add(false, "2", "not IMO - adopted");
                    break;
                // IDs 2, 8 and 9 are not listed, so stored tokens with those numbers are dropped
                // on rebuild.
                case "CATVEG":  // Category of vegetation
                    this.dataGridView.Rows.Add(false, "1", "grass");
                    this.dataGridView.Rows.Add(false, "3", "bush");
                    this.dataGridView.Rows.Add(false, "4", "deciduous wood");
                    this.dataGridView.Rows.Add(false, "5", "coniferous wood");
                    this.dataGridView.Rows.Add(false, "6", "wood in general (inc mixed wood)");
                    this.dataGridView.Rows.Add(false, "7", "mangroves");
                    this.dataGridView.Rows.Add(false, "10", "mixed crops");
                    this.dataGridView.Rows.Add(false, "11", "reed");
                    this.dataGridView.Rows.Add(false, "12", "moss");
                    this.dataGridView.Rows.Add(false, "13", "tree in general");
                    this.dataGridView.Rows.Add(false, "14", "evergreen tree");
                    this.dataGridView.Rows.Add(false, "15", "coniferous tree");
                    this.dataGridView.Rows.Add(false, "16", "palm tree");
                    this.dataGridView.Rows.Add(false, "17", "nipa palm tree");
                    this.dataGridView.Rows.Add(false, "18", "casuarina tree");
                    this.dataGridView.Rows.Add(false, "19", "eucalypt tree");
                    this.dataGridView.Rows.Add(false, "20", "deciduous tree");
                    this.dataGridView.Rows.Add(false, "21", "mangrove tree");
                    this.dataGridView.Rows.Add(false, "22", "filao tree");
                    break;
                case "CATWAT":  // Category of water turbulence
                    this.dataGridView.Rows.Add(false, "1", "breakers");
                    this.dataGridView.Rows.Add(false, "2", "eddies");
                    this.dataGridView.Rows.Add(false, "3", "overfalls");
                    this.dataGridView.Rows.Add(false, "4", "tide rips");
                    this.dataGridView.Rows.Add(false, "5", "bombora");
                    break;
                case "CATWED":  // Category of weed/kelp
                    this.dataGridView.Rows.Add(false, "1", "kelp");
                    this.dataGridView.Rows.Add(false, "2", "sea weed");
                    this.dataGridView.Rows.Add(false, "3", "sea grass");
                    this.dataGridView.Rows.Add(false, "4", "saragasso");
                    break;
                case "CATWRK":  // Category of wreck
                    this.dataGridView.Rows.Add(false, "1", "non-dangerous wreck");
                    this.dataGridView.Rows.Add(false, "2", "dangerous wreck");
                    this.dataGridView.Rows.Add(false, "3", "distributed remains of wreck");
                    this.dataGridView.Rows.Add(false, "4", "wreck showing mast/masts");
                    this.dataGridView.Rows.Add(false, "5", "wreck showing any portion of hull or superstructure");
                    break;
                // No rows and no hint. In list mode the grid stays empty, nothing can be checked,
                // and UpdateValue leaves the value empty.
                case "CGUSTA":
                    break;
                // On a list-type attribute with 'red' clicked before 'black', the value is still
                // '2,3', following row order.
                case "COLOUR":  // Colour
                    this.dataGridView.Rows.Add(false, "1", "white");
                    this.dataGridView.Rows.Add(false, "2", "black");
                    this.dataGridView.Rows.Add(false, "3", "red");
                    this.dataGridView.Rows.Add(false, "4", "green");
                    this.dataGridView.Rows.Add(false, "5", "blue");
                    this.dataGridView.Rows.Add(false, "6", "yellow");
                    this.dataGridView.Rows.Add(false, "7", "gray");
                    this.dataGridView.Rows.Add(false, "8", "brown");
                    this.dataGridView.Rows.Add(false, "9", "amber");
                    this.dataGridView.Rows.Add(false, "10", "violet");
                    this.dataGridView.Rows.Add(false, "11", "orange");
                    this.dataGridView.Rows.Add(false, "12", "magenta");
                    this.dataGridView.Rows.Add(false, "13", "pink");
                    break;
                case "COLPAT":  // colour pattern
                    this.dataGridView.Rows.Add(false, "1", "horizontal stripes");
                    this.dataGridView.Rows.Add(false, "2", "vertical stripes");
                    this.dataGridView.Rows.Add(false, "3", "diagonal stripes");
                    this.dataGridView.Rows.Add(false, "4", "squared");
                    this.dataGridView.Rows.Add(false, "5", "stripes (direction unknown)");
                    this.dataGridView.Rows.Add(false, "6", "border stripe");
                    break;
                // The hint shows channels separated by semicolons. Committing does not split or
                // check this text; it only trims it and collapses repeated '-', '.' and spaces.
                case "COMCHA":  // Communication channel
                    toolTip.SetToolTip(this.textBox, "example (VHF channels): 07;16;22");
                    buttonEdit.Enabled = true;
                    break;
                case "CONDTN":  // Condition
                    this.dataGridView.Rows.Add(false, "1", "under construction");
                    this.dataGridView.Rows.Add(false, "2", "ruined");
                    this.dataGridView.Rows.Add(false, "3", "under reclamation");
                    this.dataGridView.Rows.Add(false, "4", "wingless");
                    this.dataGridView.Rows.Add(false, "5", "planned construction");
                    break;
                case "CONRAD":  // Conspicuous, radar
                    this.dataGridView.Rows.Add(false, "1", "radar conspicuous");
                    this.dataGridView.Rows.Add(false, "2", "not radar conspicuous");
                    this.dataGridView.Rows.Add(false, "3", "radar conspicuous (has radar reflector)");
                    break;
                case "CONVIS":  // Conspicuous, visual
                    this.dataGridView.Rows.Add(false, "1", "visually conspicuous");
                    this.dataGridView.Rows.Add(false, "2", "not visually conspicuous");
                    break;
                // Same hint and handling as the other metre-valued cases. The pattern in the tool
                // tip is only advice; nothing checks the number of digits.
                case "DRVAL1":  // Depth range value 1
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Handled exactly like DRVAL1.
                case "DRVAL2":  // Depth range value 2
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                case "ELEVAT":  // Elevation
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // The hint gives nautical miles. The unit is not stored; only the typed number
                // text is.
                case "ESTRNG":  // Estimated range of transmission
                    toolTip.SetToolTip(textBox, "##.# nautical miles");
                    buttonEdit.Enabled = true;
                    break;
                case "EXCLIT":  // Exhibition of light
                    this.dataGridView.Rows.Add(false, "1", "light shown without change of character");
                    this.dataGridView.Rows.Add(false, "2", "daytime light");
                    this.dataGridView.Rows.Add(false, "3", "fog light");
                    this.dataGridView.Rows.Add(false, "4", "night light");
                    break;
                case "EXPSOU":  // Exceptional depth
                    this.dataGridView.Rows.Add(false, "1", "within the range of depth of the surrounding depth area");
                    this.dataGridView.Rows.Add(false, "2", "shoaler than the range of depth of the surrounding depth area");
                    this.dataGridView.Rows.Add(false, "3", "deeper than the range of depth of the surrounding depth area");
                    break;
                // This list starts at ID 2 and runs without gaps to 42.
                case "FUNCTN":  // Function
                    this.dataGridView.Rows.Add(false, "2", "harbour-master's office");
                    this.dataGridView.Rows.Add(false, "3", "custom office");
                    this.dataGridView.Rows.Add(false, "4", "health office");
                    this.dataGridView.Rows.Add(false, "5", "hospital");
                    this.dataGridView.Rows.Add(false, "6", "post office");
                    this.dataGridView.Rows.Add(false, "7", "hotel");
                    this.dataGridView.Rows.Add(false, "8", "railway station");
                    this.dataGridView.Rows.Add(false, "9", "police station");
                    this.dataGridView.Rows.Add(false, "10", "water-police station");
                    this.dataGridView.Rows.Add(false, "11", "pilot office");
                    this.dataGridView.Rows.Add(false, "12", "pilot lookout");
                    this.dataGridView.Rows.Add(false, "13", "bank office");
                    this.dataGridView.Rows.Add(false, "14", "headquarters for district control");
                    this.dataGridView.Rows.Add(false, "15", "transit shed/warehouse");
                    this.dataGridView.Rows.Add(false, "16", "factory");
                    this.dataGridView.Rows.Add(false, "17", "power station");
                    this.dataGridView.Rows.Add(false, "18", "administrative");
                    this.dataGridView.Rows.Add(false, "19", "educational facility");
                    this.dataGridView.Rows.Add(false, "20", "church");
                    this.dataGridView.Rows.Add(false, "21", "chapel");
                    this.dataGridView.Rows.Add(false, "22", "temple");
                    this.dataGridView.Rows.Add(false, "23", "pagoda");
                    this.dataGridView.Rows.Add(false, "24", "shinto shrine");
                    this.dataGridView.Rows.Add(false, "25", "buddhist temple");
                    this.dataGridView.Rows.Add(false, "26", "mosque");
                    this.dataGridView.Rows.Add(false, "27", "marabout");
                    this.dataGridView.Rows.Add(false, "28", "lookout");
                    this.dataGridView.Rows.Add(false, "29", "communication");
                    this.dataGridView.Rows.Add(false, "30", "television");
                    this.dataGridView.Rows.Add(false, "31", "radio");
                    this.dataGridView.Rows.Add(false, "32", "radar");
                    this.dataGridView.Rows.Add(false, "33", "light support");
                    this.dataGridView.Rows.Add(false, "34", "microwave");
                    this.dataGridView.Rows.Add(false, "35", "cooling");
                    this.dataGridView.Rows.Add(false, "36", "observation");
                    this.dataGridView.Rows.Add(false, "37", "timeball");
                    this.dataGridView.Rows.Add(false, "38", "clock");
                    this.dataGridView.Rows.Add(false, "39", "control");
                    this.dataGridView.Rows.Add(false, "40", "airship mooring");
                    this.dataGridView.Rows.Add(false, "41", "stadium");
                    this.dataGridView.Rows.Add(false, "42", "bus station");
                    break;
                case "HEIGHT":  // Height
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // The hint allows fewer integer digits than the depth cases, but the number is not
                // range-checked anywhere in this form.
                case "HORCLR":  // Horizontal clearance
                    toolTip.SetToolTip(textBox, "###.# meters");
                    buttonEdit.Enabled = true;
                    break;
                case "HORDAT":  // Horizontal Datum
                    this.dataGridView.Rows.Add(false, "1", "WGS 72");
                    this.dataGridView.Rows.Add(false, "2", "WGS 84");
                    this.dataGridView.Rows.Add(false, "3", "European 1950");
                    this.dataGridView.Rows.Add(false, "4", "Potsdam Datum");
                    this.dataGridView.Rows.Add(false, "5", "Adindan");
                    this.dataGridView.Rows.Add(false, "6", "Afgooye");
                    this.dataGridView.Rows.Add(false, "7", "Ain el Abd 1970");
                    this.dataGridView.Rows.Add(false, "8", "Anna 1 Astro 1965");
                    this.dataGridView.Rows.Add(false, "9", "Antigua Island Astro 1943");
                    this.dataGridView.Rows.Add(false, "10", "Arc 1950");
                    this.dataGridView.Rows.Add(false, "11", "Arc 1960");
                    this.dataGridView.Rows.Add(false, "12", "Ascension Island 1958");
                    this.dataGridView.Rows.Add(false, "13", "Astro beacon \"E\" 1945");
                    this.dataGridView.Rows.Add(false, "14", "Astro DOS 71/4");
                    this.dataGridView.Rows.Add(false, "15", "Astro Tern Island (FRIG) 1961");
                    this.dataGridView.Rows.Add(false, "16", "Astronomical Station 1952");
                    this.dataGridView.Rows.Add(false, "17", "Australian Geodetic 1966");
                    this.dataGridView.Rows.Add(false, "18", "Australian Geodetic 1984");
                    this.dataGridView.Rows.Add(false, "19", "Ayabelle Lighthouse");
                    this.dataGridView.Rows.Add(false, "20", "Bellevue (IGN)");
                    this.dataGridView.Rows.Add(false, "21", "Bermuda 1957");
                    this.dataGridView.Rows.Add(false, "22", "Bissau");
                    this.dataGridView.Rows.Add(false, "23", "Bogota Observatory");
                    this.dataGridView.Rows.Add(false, "24", "Bukit Rimpah");
                    this.dataGridView.Rows.Add(false, "25", "Camp Area Astro");
                    this.dataGridView.Rows.Add(false, "26", "Campo Inchauspe 1969");
                    this.dataGridView.Rows.Add(false, "27", "Canton Astro 1966");
                    this.dataGridView.Rows.Add(false, "28", "Cape");
                    this.dataGridView.Rows.Add(false, "29", "Cape Canaveral");
                    this.dataGridView.Rows.Add(false, "30", "Carthage");
                    this.dataGridView.Rows.Add(false, "31", "Chatam Island Astro 1971");
                    this.dataGridView.Rows.Add(false, "32", "Chua Astro");
                    this.dataGridView.Rows.Add(false, "33", "Corrego Alegre");
                    this.dataGridView.Rows.Add(false, "34", "Dabola");
                    this.dataGridView.Rows.Add(false, "35", "Djakarta (Batavia)");
                    this.dataGridView.Rows.Add(false, "36", "DOS 1968");
                    this.dataGridView.Rows.Add(false, "37", "Easter Island 1967");
                    this.dataGridView.Rows.Add(false, "38", "European 1979");
                    this.dataGridView.Rows.Add(false, "39", "Fort Thomas 1955");
                    this.dataGridView.Rows.Add(false, "40", "Gan 1970");
                    this.dataGridView.Rows.Add(false, "41", "Geodetic Datum 1949");
                    this.dataGridView.Rows.Add(false, "42", "Graciosa Base SW 1948");
                    this.dataGridView.Rows.Add(false, "43", "Guam 1963");
                    this.dataGridView.Rows.Add(false, "44", "Gunung Segara");
                    this.dataGridView.Rows.Add(false, "45", "GUX 1 Astro");
                    this.dataGridView.Rows.Add(false, "46", "Herat North");
                    this.dataGridView.Rows.Add(false, "47", "Hjorsey 1955");
                    this.dataGridView.Rows.Add(false, "48", "Hong Kong 1963");
                    this.dataGridView.Rows.Add(false, "49", "Hu-Tzu-Shan");
                    this.dataGridView.Rows.Add(false, "50", "Indian");
                    this.dataGridView.Rows.Add(false, "51", "Indian 1954");
                    this.dataGridView.Rows.Add(false, "52", "Indian 1975");
                    this.dataGridView.Rows.Add(false, "53", "Ireland 1965");
                    this.dataGridView.Rows.Add(false, "54", "ISTS 061 Astro 1968");
                    this.dataGridView.Rows.Add(false, "55", "ISTS 073 Astro 1969");
                    this.dataGridView.Rows.Add(false, "56", "Johnston Island 1961");
                    this.dataGridView.Rows.Add(false, "57", "Kandawala");
                    this.dataGridView.Rows.Add(false, "58", "Kerguelen Island 1949");
                    this.dataGridView.Rows.Add(false, "59", "Kertau 1948");
                    this.dataGridView.Rows.Add(false, "60", "Kusaie Astro 1951");
                    this.dataGridView.Rows.Add(false, "61", "L. C. 5 Astro 1961");
                    this.dataGridView.Rows.Add(false, "62", "Leigon");
                    this.dataGridView.Rows.Add(false, "63", "Liberia 1964");
                    this.dataGridView.Rows.Add(false, "64", "Luzon");
                    this.dataGridView.Rows.Add(false, "65", "Mahe 1971");
                    this.dataGridView.Rows.Add(false, "66", "Massawa");
                    this.dataGridView.Rows.Add(false, "67", "Merchich");
                    this.dataGridView.Rows.Add(false, "68", "Midway Astro 1961");
                    this.dataGridView.Rows.Add(false, "69", "Minna");
                    this.dataGridView.Rows.Add(false, "70", "Montserrat Island Astro 1958");
                    this.dataGridView.Rows.Add(false, "71", "M=Poraloko");
                    this.dataGridView.Rows.Add(false, "72", "Nahrwan");
                    this.dataGridView.Rows.Add(false, "73", "Naparima, BWI");
                    this.dataGridView.Rows.Add(false, "74", "North American 1927");
                    this.dataGridView.Rows.Add(false, "75", "North American 1983");
                    this.dataGridView.Rows.Add(false, "76", "Observatorio Meteorologico 1939");
                    this.dataGridView.Rows.Add(false, "77", "Old Egyptian 1907");
                    this.dataGridView.Rows.Add(false, "78", "Old Hawaiian");
                    this.dataGridView.Rows.Add(false, "79", "Oman");
                    this.dataGridView.Rows.Add(false, "80", "Ordnance Survey of Great Britain 1936");
                    this.dataGridView.Rows.Add(false, "81", "Pico de las Nieves");
                    this.dataGridView.Rows.Add(false, "82", "Pitcairn Astro 1967");
                    this.dataGridView.Rows.Add(false, "83", "Point 58");
                    this.dataGridView.Rows.Add(false, "84", "Pointe Noire 1948");
                    this.dataGridView.Rows.Add(false, "85", "Porto Santo 1936");
                    this.dataGridView.Rows.Add(false, "86", "Provisional South American 1956");
                    this.dataGridView.Rows.Add(false, "87", "Provisional South Chilean 1963 (also known as Hito XVIII 1963)");
                    this.dataGridView.Rows.Add(false, "88", "Puerto Rico");
                    this.dataGridView.Rows.Add(false, "89", "Qatar national");
                    this.dataGridView.Rows.Add(false, "90", "Qornoq");
                    this.dataGridView.Rows.Add(false, "91", "Reunion");
                    this.dataGridView.Rows.Add(false, "92", "Rome 1940");
                    this.dataGridView.Rows.Add(false, "93", "Santo (DOS) 1965");
                    this.dataGridView.Rows.Add(false, "94", "Sao Braz");
                    this.dataGridView.Rows.Add(false, "95", "Sapper Hill 1943");
                    this.dataGridView.Rows.Add(false, "96", "Schwarzeck");
                    this.dataGridView.Rows.Add(false, "97", "Selvagem Grande 1938");
                    this.dataGridView.Rows.Add(false, "98", "South American 1969");
                    this.dataGridView.Rows.Add(false, "99", "South Asia");
                    this.dataGridView.Rows.Add(false, "100", "Tananarive Observatory 1925");
                    this.dataGridView.Rows.Add(false, "101", "Timbalai 1948");
                    this.dataGridView.Rows.Add(false, "2", "Tokyo");
                    this.dataGridView.Rows.Add(false, "3", "Tristan Astro 1968");
                    this.dataGridView.Rows.Add(false, "4", "Viti Levu 1916");
                    this.dataGridView.Rows.Add(false, "5", "Wake-Eniwetok 1960");
                    this.dataGridView.Rows.Add(false, "6", "Wake Island Astro 1952");
                    this.dataGridView.Rows.Add(false, "7", "Yacare");
                    this.dataGridView.Rows.Add(false, "8", "Zanderij");
                    this.dataGridView.Rows.Add(false, "9", "American Samoa 1962");
                    this.dataGridView.Rows.Add(false, "0", "Deception Island");
                    this.dataGridView.Rows.Add(false, "1", "Indian 1960");
                    this.dataGridView.Rows.Add(false, "2", "Indonesian 1974");
                    this.dataGridView.Rows.Add(false, "3", "North Sahara 1959");
                    this.dataGridView.Rows.Add(false, "4", "Pulkovo 1942");
                    this.dataGridView.Rows.Add(false, "5", "S-42 (Pulkovo 1942)");
                    this.dataGridView.Rows.Add(false, "6", "S-JYSK");
                    this.dataGridView.Rows.Add(false, "7", "Voirol 1950");
                    this.dataGridView.Rows.Add(false, "8", "Average Terrestrial System 1977");
                    this.dataGridView.Rows.Add(false, "9", "Compensation Géodésique du Québe 1977");
                    this.dataGridView.Rows.Add(false, "0", "Finnish (KKJ)");
                    this.dataGridView.Rows.Add(false, "1", "Ordnance Survey of Ireland");
                    this.dataGridView.Rows.Add(false, "2", "Revised Kertau");
                    this.dataGridView.Rows.Add(false, "3", "Revised Nahrwan");
                    this.dataGridView.Rows.Add(false, "4", "GGRS 76 (Greece)");
                    this.dataGridView.Rows.Add(false, "5", "Nouvelle Triangulation de France");
                    this.dataGridView.Rows.Add(false, "6", "RT 90 (Sweden)");
                    this.dataGridView.Rows.Add(false, "7", "Geocentric Datum of Australia (GDA)");
                    this.dataGridView.Rows.Add(false, "8", "BJZ54 (A954 Beijing Coordinates)");
                    this.dataGridView.Rows.Add(false, "9", "Modified BJZ54");
                    this.dataGridView.Rows.Add(false, "0", "GDZ80");
                    this.dataGridView.Rows.Add(false, "1", "Local datum");
                    break;
                // A free-value case with a metre hint and no trailing comment; it is handled like
                // the other numeric hints.
                case "ICEFAC":
                    toolTip.SetToolTip(textBox, "##.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // The \r\n in the hint splits the tool tip into two lines.
                case "INFORM":  // information (general)
                    toolTip.SetToolTip(textBox, "textual\r\ninformation");
                    buttonEdit.Enabled = true;
                    break;
                // Hint in tonnes. If the attribute's type is F, TextBox_TextChanged still checks
                // that the text parses as a number.
                case "LIFCAP":  // lifting capacity
                    toolTip.SetToolTip(textBox, "####.# tonnes");
                    buttonEdit.Enabled = true;
                    break;
                // IDs jump from '20' to '25'; 21 to 24 are not listed.
                case "LITCHR":  // light characteristic
                    this.dataGridView.Rows.Add(false, "1", "fixed");
                    this.dataGridView.Rows.Add(false, "2", "flashing");
                    this.dataGridView.Rows.Add(false, "3", "long-flashing");
                    this.dataGridView.Rows.Add(false, "4", "quick-flashing");
                    this.dataGridView.Rows.Add(false, "5", "very quick-flashing");
                    this.dataGridView.Rows.Add(false, "6", "ultra quick-flashing");
                    this.dataGridView.Rows.Add(false, "7", "isophased");
                    this.dataGridView.Rows.Add(false, "8", "occulting");
                    this.dataGridView.Rows.Add(false, "9", "interrupted quick-flashing");
                    this.dataGridView.Rows.Add(false, "10", "interrupted very quick-flashing");
                    this.dataGridView.Rows.Add(false, "11", "interrupted ultra quick-flashing");
                    this.dataGridView.Rows.Add(false, "12", "morse");
                    this.dataGridView.Rows.Add(false, "13", "fixed/flash");
                    this.dataGridView.Rows.Add(false, "14", "flash/long-flash");
                    this.dataGridView.Rows.Add(false, "15", "occulting/flash");
                    this.dataGridView.Rows.Add(false, "16", "fixed/long-flash");
                    this.dataGridView.Rows.Add(false, "17", "occulting alternating");
                    this.dataGridView.Rows.Add(false, "18", "long-flash alternating");
                    this.dataGridView.Rows.Add(false, "19", "flash alternating");
                    this.dataGridView.Rows.Add(false, "20", "group alternating");
                    this.dataGridView.Rows.Add(false, "25", "quick-flash plus long-flash");
                    this.dataGridView.Rows.Add(false, "26", "very quick-flash plus long-flash");
                    this.dataGridView.Rows.Add(false, "27", "ultra quick-flash plus long-flash");
                    this.dataGridView.Rows.Add(false, "28", "alternating");
                    this.dataGridView.Rows.Add(false, "29", "fixed and alternating flashing");
                    break;
                case "LITVIS":  // light visibility
                    this.dataGridView.Rows.Add(false, "1", "high intensity");
                    this.dataGridView.Rows.Add(false, "2", "low intensity");
                    this.dataGridView.Rows.Add(false, "3", "faint");
                    this.dataGridView.Rows.Add(false, "4", "intensified");
                    this.dataGridView.Rows.Add(false, "5", "unintensified");
                    this.dataGridView.Rows.Add(false, "6", "visibility deliberately restricted");
                    this.dataGridView.Rows.Add(false, "7", "obscured");
                    this.dataGridView.Rows.Add(false, "8", "partially obscured");
                    break;
                // IDs jump from '2' to '9', so only four codes can be stored.
                case "MARSYS":  // marine system
                    this.dataGridView.Rows.Add(false, "1", "IALA System A");
                    this.dataGridView.Rows.Add(false, "2", "IALA System B");
                    this.dataGridView.Rows.Add(false, "9", "no system");
                    this.dataGridView.Rows.Add(false, "10", "other system");
                    break;
                case "MLTYLT":  // Multi
                    toolTip.SetToolTip(textBox, "example: 3");
                    buttonEdit.Enabled = true;
                    break;
                case "NATQUA":  // Nature of quality of sea bed
                    this.dataGridView.Rows.Add(false, "1", "fine");
                    this.dataGridView.Rows.Add(false, "2", "medium");
                    this.dataGridView.Rows.Add(false, "3", "coarse");
                    this.dataGridView.Rows.Add(false, "4", "broken");
                    this.dataGridView.Rows.Add(false, "5", "sticky");
                    this.dataGridView.Rows.Add(false, "6", "soft");
                    this.dataGridView.Rows.Add(false, "7", "stiff");
                    this.dataGridView.Rows.Add(false, "8", "volcanic");
                    this.dataGridView.Rows.Add(false, "9", "calcareous");
                    this.dataGridView.Rows.Add(false, "10", "hard");
                    break;
                // IDs 10, 12, 13, 15 and 16 are not listed.
                case "NATSUR":  // Nature of Surface
                    this.dataGridView.Rows.Add(false, "1", "mud");
                    this.dataGridView.Rows.Add(false, "2", "clay");
                    this.dataGridView.Rows.Add(false, "3", "silt");
                    this.dataGridView.Rows.Add(false, "4", "sand");
                    this.dataGridView.Rows.Add(false, "5", "stone");
                    this.dataGridView.Rows.Add(false, "6", "gravel");
                    this.dataGridView.Rows.Add(false, "7", "pebbles");
                    this.dataGridView.Rows.Add(false, "8", "cobbles");
                    this.dataGridView.Rows.Add(false, "9", "rock");
                    this.dataGridView.Rows.Add(false, "11", "lava");
                    this.dataGridView.Rows.Add(false, "14", "coral");
                    this.dataGridView.Rows.Add(false, "17", "shells");
                    this.dataGridView.Rows.Add(false, "18", "boulder");
                    break;
                case "OBJNAM":  // Object name
                    toolTip.SetToolTip(textBox, "name");
                    buttonEdit.Enabled = true;
                    break;
                // The hint uses a dot as the decimal separator. If the type is F, the
                // invariant-culture parse in TextBox_TextChanged accepts '247.4'.
                case "ORIENT":  // Orientation
                    toolTip.SetToolTip(textBox, "decimal degrees (247.4)");
                    buttonEdit.Enabled = true;
                    break;
                // Only a hint is set. The typed file name is stored as text, and this form neither
                // opens nor checks the file.
                case "PICREP":  // Pictorial representation
                    toolTip.SetToolTip(textBox, "jpg, png, tif, bmp\r\nfile nname");
                    buttonEdit.Enabled = true;
                    break;
                case "PILDST":  // Pilot district
                    toolTip.SetToolTip(textBox, "Pilot's area of service");
                    buttonEdit.Enabled = true;
                    break;
                // Twenty-two products. On a list-type attribute, checking 'oil' and 'gas' gives
                // '1,2'.
                case "PRODCT":  // Product
                    this.dataGridView.Rows.Add(false, "1", "oil");
                    this.dataGridView.Rows.Add(false, "2", "gas");
                    this.dataGridView.Rows.Add(false, "3", "water");
                    this.dataGridView.Rows.Add(false, "4", "stone");
                    this.dataGridView.Rows.Add(false, "5", "coal");
                    this.dataGridView.Rows.Add(false, "6", "ore");
                    this.dataGridView.Rows.Add(false, "7", "chemicals");
                    this.dataGridView.Rows.Add(false, "8", "drinking water");
                    this.dataGridView.Rows.Add(false, "9", "milk");
                    this.dataGridView.Rows.Add(false, "10", "bauxite");
                    this.dataGridView.Rows.Add(false, "11", "coke");
                    this.dataGridView.Rows.Add(false, "12", "iron ingots");
                    this.dataGridView.Rows.Add(false, "13", "salt");
                    this.dataGridView.Rows.Add(false, "14", "sand");
                    this.dataGridView.Rows.Add(false, "15", "timber");
                    this.dataGridView.Rows.Add(false, "16", "sawdust/wood chips");
                    this.dataGridView.Rows.Add(false, "17", "scrap metal");
                    this.dataGridView.Rows.Add(false, "18", "liquified natural gas (LNG)");
                    this.dataGridView.Rows.Add(false, "19", "liquified petroleum gas (LPG)");
                    this.dataGridView.Rows.Add(false, "20", "wine");
                    this.dataGridView.Rows.Add(false, "21", "cement");
                    this.dataGridView.Rows.Add(false, "22", "grain");
                    break;
                case "QUASOU":  // Quality of sounding measurement
                    this.dataGridView.Rows.Add(false, "1", "depth known");
                    this.dataGridView.Rows.Add(false, "2", "depth unknown");
                    this.dataGridView.Rows.Add(false, "3", "doubtful sounding");
                    this.dataGridView.Rows.Add(false, "4", "unreliable sounding");
                    this.dataGridView.Rows.Add(false, "5", "no bottom found at value shown");
                    this.dataGridView.Rows.Add(false, "6", "least depth known");
                    this.dataGridView.Rows.Add(false, "7", "least depth unknown, safe clearance at value shown");
                    this.dataGridView.Rows.Add(false, "8", "value reported (not surveyed)");
                    this.dataGridView.Rows.Add(false, "9", "value reported (not confirmed)");
                    this.dataGridView.Rows.Add(false, "10", "maintained depth");
                    this.dataGridView.Rows.Add(false, "11", "not regularly maintained");
                    break;
                case "RADIUS":  // Radius
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Twenty-seven restrictions, so several can be combined on a list-type attribute,
                // for example '1,3' for anchoring and fishing prohibited.
                case "RESTRN":  // Restriction
                    this.dataGridView.Rows.Add(false, "1", "anchoring prohibited");
                    this.dataGridView.Rows.Add(false, "2", "anchoring restricted");
                    this.dataGridView.Rows.Add(false, "3", "fishing prohibited");
                    this.dataGridView.Rows.Add(false, "4", "fishing restricted");
                    this.dataGridView.Rows.Add(false, "5", "trawling prohibited");
                    this.dataGridView.Rows.Add(false, "6", "trawling restricted");
                    this.dataGridView.Rows.Add(false, "7", "entry prohibited");
                    this.dataGridView.Rows.Add(false, "8", "entry restricted");
                    this.dataGridView.Rows.Add(false, "9", "dredging prohibited");
                    this.dataGridView.Rows.Add(false, "10", "dredging restricted");
                    this.dataGridView.Rows.Add(false, "11", "diving prohibited");
                    this.dataGridView.Rows.Add(false, "12", "diving restricted");
                    this.dataGridView.Rows.Add(false, "13", "no wake");
                    this.dataGridView.Rows.Add(false, "14", "area to be avoided");
                    this.dataGridView.Rows.Add(false, "15", "construction prohibited");
                    this.dataGridView.Rows.Add(false, "16", "discharging prohibited");
                    this.dataGridView.Rows.Add(false, "17", "discharging restricted");
                    this.dataGridView.Rows.Add(false, "18", "industrial or mineral exploration/development prohibited");
                    this.dataGridView.Rows.Add(false, "19", "industrial or mineral exploration/development restricted");
                    this.dataGridView.Rows.Add(false, "20", "drilling prohibited");
                    this.dataGridView.Rows.Add(false, "21", "drilling restricted");
                    this.dataGridView.Rows.Add(false, "22", "removal of historical artifacts prohibited");
                    this.dataGridView.Rows.Add(false, "23", "cargo transhipment (lightering) prohibited");
                    this.dataGridView.Rows.Add(false, "24", "dragging prohibited");
                    this.dataGridView.Rows.Add(false, "25", "stopping prohibited");
                    this.dataGridView.Rows.Add(false, "26", "landing prohibited");
                    this.dataGridView.Rows.Add(false, "27", "speed restricted");
                    break;
                // The constructor starts the scale timer for this acronym only, so the current
                // display scale appears next to the box while a value such as 125001 is typed.
                case "SCAMIN":  // Scale minimum, seaward limit of display
                    toolTip.SetToolTip(textBox, "example: 125001");
                    buttonEdit.Enabled = true;
                    break;
                // The hint expects a whole number of Hertz. If the type is I, a decimal such as
                // '1000.5' turns the box pink.
                case "SIGFRQ":  // Signal frequency
                    toolTip.SetToolTip(textBox, "example (Hertz): 1000");
                    buttonEdit.Enabled = true;
                    break;
                case "SIGGEN":  // Signal generation
                    this.dataGridView.Rows.Add(false, "1", "automatically");
                    this.dataGridView.Rows.Add(false, "2", "by wave action");
                    this.dataGridView.Rows.Add(false, "3", "by hand");
                    this.dataGridView.Rows.Add(false, "4", "by wind");
                    break;
                // The hint offers no example, yet Edit is enabled and any typed text is stored
                // after normalisation.
                case "SIGGRP":  // Signal group
                    toolTip.SetToolTip(textBox, "example: (not supported)");
                    buttonEdit.Enabled = true;
                    break;
                // Handled the same way as SIGGRP.
                case "SIGPER":  // Signal period
                    toolTip.SetToolTip(textBox, "example: (not supported)");
                    buttonEdit.Enabled = true;
                    break;
                // Handled the same way as SIGGRP.
                case "SIGSEQ":  // Signal sequence
                    toolTip.SetToolTip(textBox, "example: (not supported)");
                    buttonEdit.Enabled = true;
                    break;
                case "TECSOU":  // Technique of sounding measurement
                    this.dataGridView.Rows.Add(false, "1", "found by echo-sounder");
                    this.dataGridView.Rows.Add(false, "2", "found by side scan sonar");
                    this.dataGridView.Rows.Add(false, "3", "found by multi-beam");
                    this.dataGridView.Rows.Add(false, "4", "found by diver");
                    this.dataGridView.Rows.Add(false, "5", "found by lead-line");
                    this.dataGridView.Rows.Add(false, "6", "swept by wire-drag");
                    this.dataGridView.Rows.Add(false, "7", "found by laser");
                    this.dataGridView.Rows.Add(false, "8", "swept by vertical acoustic system");
                    this.dataGridView.Rows.Add(false, "9", "found by electromagnetic sensor");
                    this.dataGridView.Rows.Add(false, "10", "photogrammetry");
                    this.dataGridView.Rows.Add(false, "11", "satellite imagery");
                    this.dataGridView.Rows.Add(false, "12", "found by levelling");
                    this.dataGridView.Rows.Add(false, "13", "swept by side-scan sonar");
                    this.dataGridView.Rows.Add(false, "14", "computer generated");
                    break;
                // Thirty-three shapes. The last row's description refers to INFORM, which is
                // edited separately as a text attribute.
                case "TOPSHP":  // Topmark shape
                    this.dataGridView.Rows.Add(false, "1", "cone, point up");
                    this.dataGridView.Rows.Add(false, "2", "cone, point down");
                    this.dataGridView.Rows.Add(false, "3", "sphere");
                    this.dataGridView.Rows.Add(false, "4", "two spheres");
                    this.dataGridView.Rows.Add(false, "5", "cylinder (can)");
                    this.dataGridView.Rows.Add(false, "6", "board");
                    this.dataGridView.Rows.Add(false, "7", "x-shape (St. Andrew=s cross)");
                    this.dataGridView.Rows.Add(false, "8", "upright cross (St George=s cross)");
                    this.dataGridView.Rows.Add(false, "9", "cube, point up");
                    this.dataGridView.Rows.Add(false, "10", "cones, point to point");
                    this.dataGridView.Rows.Add(false, "11", "cones, base to base");
                    this.dataGridView.Rows.Add(false, "12", "rhombus (diamond)");
                    this.dataGridView.Rows.Add(false, "13", "two cones (points upward)");
                    this.dataGridView.Rows.Add(false, "14", "two cones (points downward)");
                    this.dataGridView.Rows.Add(false, "15", "besom, point up (broom or perch)");
                    this.dataGridView.Rows.Add(false, "16", "besom, point down (broom or perch)");
                    this.dataGridView.Rows.Add(false, "17", "flag");
                    this.dataGridView.Rows.Add(false, "18", "sphere over rhombus");
                    this.dataGridView.Rows.Add(false, "19", "square");
                    this.dataGridView.Rows.Add(false, "20", "rectangle, horizontal");
                    this.dataGridView.Rows.Add(false, "21", "rectangle, vertical");
                    this.dataGridView.Rows.Add(false, "22", "trapezium, up");
                    this.dataGridView.Rows.Add(false, "23", "trapezium, down");
                    this.dataGridView.Rows.Add(false, "24", "triangle, point up");
                    this.dataGridView.Rows.Add(false, "25", "triangle, point down");
                    this.dataGridView.Rows.Add(false, "26", "circle");
                    this.dataGridView.Rows.Add(false, "27", "two upright crosses (one over the other)");
                    this.dataGridView.Rows.Add(false, "28", "T-shape");
                    this.dataGridView.Rows.Add(false, "29", "triangle pointing up over a circle");
                    this.dataGridView.Rows.Add(false, "30", "upright cross over a circle");
                    this.dataGridView.Rows.Add(false, "31", "rhombus over a circle");
                    this.dataGridView.Rows.Add(false, "32", "circle over a triangle pointing up");
                    this.dataGridView.Rows.Add(false, "33", "other shape (see INFORM)");
                    break;
                case "TRAFIC":  // Traffic
                    this.dataGridView.Rows.Add(false, "1", "inbound");
                    this.dataGridView.Rows.Add(false, "2", "outbound");
                    this.dataGridView.Rows.Add(false, "3", "one-way");
                    this.dataGridView.Rows.Add(false, "4", "two-way");
                    break;
                // Like PICREP, only a file name is stored; the file is not read here.
                case "TXTDSC":  // Text, field of description
                    toolTip.SetToolTip(textBox, "text file\r\nname");
                    buttonEdit.Enabled = true;
                    break;
                // The three vertical-clearance cases below share the same metre hint and the same
                // handling.
                case "VERCLR":  // Vertical clearance
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                case "VERCCL":  // Vertical clearance
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                case "VERCOP":  // Vertical clearance
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Thirty tidal datums with IDs 1 to 30 in order.
                case "VERDAT":  // Vertical datum
                    this.dataGridView.Rows.Add(false, "1", "Mean low water springs");
                    this.dataGridView.Rows.Add(false, "2", "Mean lower low water springs");
                    this.dataGridView.Rows.Add(false, "3", "Mean sea level");
                    this.dataGridView.Rows.Add(false, "4", "Lowest low water");
                    this.dataGridView.Rows.Add(false, "5", "Mean low water");
                    this.dataGridView.Rows.Add(false, "6", "Lowest low water springs");
                    this.dataGridView.Rows.Add(false, "7", "Approximate mean low water springs");
                    this.dataGridView.Rows.Add(false, "8", "Indian spring low water");
                    this.dataGridView.Rows.Add(false, "9", "Low water springs");
                    this.dataGridView.Rows.Add(false, "10", "Approximate lowest astronomical tide");
                    this.dataGridView.Rows.Add(false, "11", "Nearly lowest low water");
                    this.dataGridView.Rows.Add(false, "12", "Mean lower low water");
                    this.dataGridView.Rows.Add(false, "13", "Low water");
                    this.dataGridView.Rows.Add(false, "14", "Approximate mean low water");
                    this.dataGridView.Rows.Add(false, "15", "Approximate mean lower low water");
                    this.dataGridView.Rows.Add(false, "16", "Mean high water");
                    this.dataGridView.Rows.Add(false, "17", "Mean high water springs");
                    this.dataGridView.Rows.Add(false, "18", "High water");
                    this.dataGridView.Rows.Add(false, "19", "Approximate mean sea level");
                    this.dataGridView.Rows.Add(false, "20", "High water springs");
                    this.dataGridView.Rows.Add(false, "21", "Mean higher high water");
                    this.dataGridView.Rows.Add(false, "22", "Equinoctial spring low water");
                    this.dataGridView.Rows.Add(false, "23", "Lowest astronomical tide");
                    this.dataGridView.Rows.Add(false, "24", "Local datum");
                    this.dataGridView.Rows.Add(false, "25", "International Great Lakes Datum 1985");
                    this.dataGridView.Rows.Add(false, "26", "Mean water level");
                    this.dataGridView.Rows.Add(false, "27", "Lower low water large tide");
                    this.dataGridView.Rows.Add(false, "28", "Higher high water large tide");
                    this.dataGridView.Rows.Add(false, "29", "Nearly highest high water");
                    this.dataGridView.Rows.Add(false, "30", "Highest astronomical tide (HAT)");
                    break;
                case "VALDCO":  // Value of depth contour
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Free-value case with a nautical-mile hint and no trailing comment.
                case "VALNMR":
                    toolTip.SetToolTip(textBox, "#####.# nautical miles");
                    buttonEdit.Enabled = true;
                    break;
                case "VALSOU":  // Value of sounding
                    toolTip.SetToolTip(textBox, "#####.# meters");
                    buttonEdit.Enabled = true;
                    break;
                case "VERCSA":  // Vertical clearance safe
                    toolTip.SetToolTip(textBox, "###.# meters");
                    buttonEdit.Enabled = true;
                    break;
                // Seven codes. On a one-of attribute only the selected row keeps its check, so the
                // value is a single ID such as '4'.
                case "WATLEV":  // Watter level effect
                    this.dataGridView.Rows.Add(false, "1", "partly submerged at high water");
                    this.dataGridView.Rows.Add(false, "2", "always dry");
                    this.dataGridView.Rows.Add(false, "3", "always under water/submerged");
                    this.dataGridView.Rows.Add(false, "4", "covers and uncovers");
                    this.dataGridView.Rows.Add(false, "5", "awash");
                    this.dataGridView.Rows.Add(false, "6", "subject to inundation or flooding");
                    this.dataGridView.Rows.Add(false, "7", "floating");
                    break;
           }
        }
        /// <summary>
        /// Works out attribute.value again from scratch using the checked rows and mirrors it in
        /// the text box. Each row is first reset to a white background. For one-of ('E')
        /// attributes, any unselected row is unchecked and skipped. Checked rows turn lime and add
        /// their ID, comma-separated in grid order; for example, checked rows '2' and '5' give
        /// '2,5'. With nothing checked the value ends as an empty string.
        /// </summary>
        protected void UpdateValue() {
            // Both are cleared first, so a grid with nothing checked leaves an empty value rather
            // than the previous one.
            textBox.Text = attribute.value = "";
            foreach (DataGridViewRow row in dataGridView.Rows) {
                row.DefaultCellStyle.BackColor = Color.White;
                // For one-of attributes only the selected row may stay checked. The grid allows at
                // most one selected row, so at most one ID survives.
                if (attribute.type == 'E' && !row.Selected) {
                    row.Cells["ColumnX"].Value = false;
                    continue;
                }
                // The checkbox column reports FormattedValue as a bool, so this cast does not
                // depend on Value having been set.
                if ((bool)row.Cells["ColumnX"].FormattedValue) {
                    string id = (string)row.Cells["ColumnID"].Value;
                    row.DefaultCellStyle.BackColor = Color.Lime;
                    // The first ID is taken as it is and later ones get a comma in front, so the
                    // value never starts with a separator.
                    if (string.IsNullOrWhiteSpace(attribute.value)) {
                        attribute.value = id;
                    } else {
                        attribute.value += "," + id;
                    }
                    this.textBox.Text = attribute.value;
                    // Deselecting lets the lime colour show instead of the selection highlight.
                    // For 'E' it also means the next UpdateValue run unchecks this row unless it
                    // has been selected again by then.
                    row.Selected = false;
                }
            }
            // List mode never re-enables Edit, so it stays off after every rebuild.
            this.buttonEdit.Enabled = false;
        }
        /// <summary>
        /// Live checking for numeric types. The trimmed text is stored in the value field and the
        /// background is reset to white. For 'I' or 'F' a parse is tried only to turn the box pink
        /// on failure; the parsed number is thrown away and attribute.value is not touched here.
        /// Other types are not checked.
        /// </summary>
        private void TextBox_TextChanged(object sender, EventArgs e) {
            textBox.BackColor = Color.White;
            value = textBox.Text.Trim();
            switch (this.attribute.type) {
                case 'I': // Integer
                    try {
                        // Convert.ToInt32 parses with the current culture. An empty string, a
                        // decimal such as '3.5', or a number beyond the Int32 range such as
                        // '3000000000' throws and turns the box pink.
                        Convert.ToInt32(value);
                    } catch (Exception) {
                        textBox.BackColor = Color.LightPink;
                    }
                    break;
                case 'F': // Real number
                    try {
                        // Parsed with the invariant culture: '12.5' and '-0.25' pass, while 'abc'
                        // and an empty string fail and turn the box pink.
                        double.Parse(value, CultureInfo.InvariantCulture);
                    } catch (Exception) {
                        textBox.BackColor = Color.LightPink;
                    }
                    break;
            }
        }
        /// <summary>
        /// Toggles the text box between editing and read-only. Entering edit mode disables Okay and
        /// relabels the button '&amp;End'. Leaving it enables Okay and commits the text: it is
        /// trimmed, runs of '-' and '.' collapse to one character, runs of spaces collapse to one
        /// space, and the result becomes attribute.value. For example, '  12..50  ' becomes '12.50'
        /// and '--5' becomes '-5'. The value's type is not checked here.
        /// </summary>
        protected void Button_Edit(object sender, EventArgs e) {
            // The ReadOnly flag itself is the edit-mode state. There is no separate flag, so any
            // other code that changes ReadOnly changes the mode too.
            this.textBox.ReadOnly = !this.textBox.ReadOnly;
            if (textBox.ReadOnly) {
                this.buttonEdit.Text = "&Edit";
                this.buttonOkay.Enabled = true;
                toolTip.SetToolTip(this.buttonEdit, "Begin the edit mode");
                {
                    // Works on a trimmed copy; the text box keeps showing the untrimmed text.
                    string result = textBox.Text.Trim();
                    // Replace works left to right without overlap, so '----' becomes '--' on the
                    // first pass. The loop repeats until no pair is left, ending at '-'.
                    while (result.Contains("--")) {
                        result = result.Replace("--", "-");
                    }
                    // Works the same way for dots: '1...5' becomes '1..5' and then '1.5'.
                    while (result.Contains("..")) {
                        result = result.Replace("..", ".");
                    }
                    // Runs of spaces shrink to one; four spaces take two passes, four to two and
                    // then two to one.
                    while (result.Contains("  ")) {
                        result = result.Replace("  ", " ");
                    }
                    // The value is committed only when editing ends. While editing is in progress,
                    // the attribute keeps its earlier text.
                    attribute.value = result;
                }
            } else {
                // Entering edit mode: Okay stays disabled until editing ends.
                toolTip.SetToolTip(this.buttonEdit, "End the edit mode");
                this.buttonOkay.Enabled = false;
                this.buttonEdit.Text = "&End";
            }
        }
        /// <summary>
        /// Runs every 500 ms while SCAMIN is being edited and shows the scale returned by
        /// ClassDisplay.GetDisplayScale, using the default ToString of its type.
        /// </summary>
        private void Timer_CheckScaleFactor(object sender, EventArgs e) {
            labelScaleFactor.Text = ClassDisplay.GetDisplayScale().ToString();
        }
        /// <summary>
        /// Reload throws away the in-memory settings and reads the stored ones again. The size is
        /// passed by reference, so ClassForms.GetValidFormLocation can change it as well as return
        /// the location, and the form then takes both. On first use the call receives the defaults
        /// (-1, -1) and 345 by 350.
        /// </summary>
        protected void LoadFormSettings() {
            this.formSettings.Reload();
            Size size = formSettings.FormSize;
            this.Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            this.Size = size;
        }
        /// <summary>
        /// Writes the current geometry back. When ClassForms.formMarinePlotter.ThisIsClient()
        /// returns true, nothing is stored. It is called from Form_Closing, so both the Okay and
        /// the Close paths save.
        /// </summary>
        protected void SaveFormSettings() {
            if (ClassForms.formMarinePlotter.ThisIsClient()) {
                return;
            }
            // Location and Size are read from the form as it is while closing, including any
            // resizing the user has done.
            formSettings.FormLocation = this.Location;
            formSettings.FormSize = this.Size;
            formSettings.Save();
        }
        /// <summary>
        /// Clears the grid's selection once the form loads, so no row starts highlighted. For
        /// one-of attributes, the first UpdateValue after a click then unchecks every row except
        /// the one selected at that moment.
        /// </summary>
        protected void Form_Load(object sender, EventArgs e) {
            dataGridView.ClearSelection();
        }
        /// <summary>
        /// Confirms the dialog. It takes the box out of edit mode, commits the normalised text the
        /// same way Button_Edit does, and calls Close only if the result is neither empty nor
        /// whitespace. In list mode the box holds the comma-joined IDs from UpdateValue, so the
        /// same normalisation rewrites that string, for example '1,3'.
        /// </summary>
        private void Form_Okay(object sender, EventArgs e) {
            // Leaves the box read-only whichever mode it was in, and restores the Edit caption and
            // tool tip.
            this.textBox.ReadOnly = true;
            this.buttonEdit.Text = "&Edit";
            this.buttonOkay.Enabled = true;
            toolTip.SetToolTip(this.buttonEdit, "Begin the edit mode");
            {
                // The same trimming and collapsing as in Button_Edit; for example, 'Pier  4'
                // becomes 'Pier 4'.
                string result = textBox.Text.Trim();
                while (result.Contains("--")) {
                    result = result.Replace("--", "-");
                }
                while (result.Contains("..")) {
                    result = result.Replace("..", ".");
                }
                while (result.Contains("  ")) {
                    result = result.Replace("  ", " ");
                }
                attribute.value = result;
            }
            // An empty result shows a message and returns before Close. By this point
            // attribute.value has already been set to that empty or whitespace string.
            if (string.IsNullOrWhiteSpace(attribute.value)) {
                MessageBox.Show(this, "Define the value or select Cancel.", "Could not close the form");
                return;
            }
            // Close raises FormClosing, which saves the window geometry.
            this.Close();
        }
        /// <summary>
        /// Closes without touching attribute.value. Changes already written by UpdateValue or by
        /// ending an edit stay on the object.
        /// </summary>
        protected void Form_Close(object sender, EventArgs e) {
            this.Close();
        }
        /// <summary>
        /// Okay, Close, Escape (through CancelButton) and the window's close box all arrive here,
        /// so the geometry is saved on every path.
        /// </summary>
        protected void Form_Closing(object sender, FormClosingEventArgs e) {
            this.SaveFormSettings();
        }
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            // components owns the tool tip and the timer. Disposing it stops the timer, so no
            // further tick updates the scale label.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            // Base disposal releases the controls themselves after the components container.
            base.Dispose(disposing);
        }
    }
}

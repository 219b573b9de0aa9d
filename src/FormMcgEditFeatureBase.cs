/*
 * Provides the shared dialog for assigning a chart object type. An upper grid lists object types
 * by acronym and title, and a lower grid shows the attributes of the object being edited. Derived
 * forms fill the type grid and point the attributes field at the edited object's dictionary. They
 * also override the empty Set, Edit, Reset, Depth, View symbol and help handlers that the designer
 * wires to the buttons. The bAcronymDefined flag locks the type grid to the assigned type, and
 * selectedRow remembers the row GetRowData last loaded. Window location, size and splitter
 * distance come from user settings and are saved on close.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// MCG Chart Object
    /// </summary>
    public class FormMcgEditFeatureBase : Form
    {
        #region Variables

        /// <summary>
        /// Row selected in the object grid
        /// </summary>
        protected DataGridViewRow selectedRow;

        /// <summary>
        /// True when the object type acronym is defined
        /// </summary>
        protected bool bAcronymDefined;

        /// <summary>
        /// Attributes of the object
        /// </summary>
        public SortedDictionary<ushort, ClassAttribute> attributes;

        /// <summary>
        /// Object type selected
        /// </summary>
        protected string symbolType = "";

        /// <summary>
        /// Acronym of type
        /// </summary>
        protected string acronym = "";

        /// <summary>
        /// Descriptive title for object
        /// </summary>
        protected string title = "";

        /// <summary>
        /// Form settings
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// Constructor
        /// </summary>
        protected FormMcgEditFeatureBase()
        {
            // InitializeComponent must run first because LoadFormSettings writes to the form and
            // to the splitContainer it creates.
            InitializeComponent();
            LoadFormSettings();
        }

        /// <summary>
        /// Column check was toggled
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        protected void DataGridView_CellChecked(object sender, DataGridViewCellEventArgs e)
        {
            // Once a type is assigned, a click moves the selection back to the remembered row
            // instead of loading the clicked one.
            if (bAcronymDefined)
            {
                if (selectedRow != null)
                    dataGridViewObjects.Rows[selectedRow.Index].Selected = true;
                return;
            }

            // RowIndex is -1 for a click on the column header, which has no row to read.
            if (e.RowIndex < 0)
                return;

            var row = dataGridViewObjects.Rows[e.RowIndex];
            GetRowData(row);
        }

        /// <summary>
        /// Selection change
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        protected void DataGridView_SelectChanged(object sender, EventArgs e)
        {
            if (bAcronymDefined)
            {
                if (selectedRow != null)
                    dataGridViewObjects.Rows[selectedRow.Index].Selected = true;
                else
                {
                    // No row is remembered yet, as when the form opens with a type already
                    // assigned, so the row is found by matching the acronym field; if no row
                    // matches, nothing is loaded.
                    foreach (DataGridViewRow row in dataGridViewObjects.Rows)
                    {
                        if (acronym == (string)row.Cells["ColumnAcronym"].Value)
                        {
                            GetRowData(row);
                            return;
                        }
                    }
                }
                return;
            }

            // The grid allows one selected row, so only the first selected row is loaded; an empty
            // selection does nothing.
            foreach (DataGridViewRow row in dataGridViewObjects.SelectedRows)
            {
                GetRowData(row);
                return;
            }
        }

        /// <summary>
        /// Get the acronym of the selected row
        /// </summary>
        /// <returns>Selected acronym</returns>
        protected string GetAcronym()
        {
            // Returns the acronym of the single selected row, or an empty string when nothing is
            // selected, which the Set handlers treat as no choice.
            foreach (DataGridViewRow row in dataGridViewObjects.SelectedRows)
                return (string) row.Cells["ColumnAcronym"].Value;
            return "";
        }

        /// <summary>
        /// Read the row and gather the data for the object
        /// </summary>
        /// <param name="row">Row selected in the data grid</param>
        protected void GetRowData(DataGridViewRow row)
        {
            // Reads the row's title into the title field and makes the row the remembered one,
            // then syncs Set and Reset to the lock flag.
            title = (string)row.Cells["ColumnTitle"].Value;
            selectedRow = row;
            buttonSet.Enabled = !bAcronymDefined;
            buttonReset.Enabled = bAcronymDefined;
            dataGridViewAttributes.Rows.Clear();
            // The attribute grid is refilled with the object's attributes, each acronym once.
            foreach (var l in attributes.Keys)
            {
                // Attribute keys are numeric codes, and ClassAttributes turns each one into the
                // acronym and title shown in the grid.
                var acr = ClassAttributes.GetAcronym(l);
                // Exists scans the rows already added, so a second code giving the same acronym
                // adds no row.
                if (!Exists(acr))
                    dataGridViewAttributes.Rows.Add(acr, ClassAttributes.GetTitle(l));
            }
            // Scrolls the loaded row to the top of the view and selects it; the attribute grid is
            // then left with no selected row.
            dataGridViewObjects.FirstDisplayedScrollingRowIndex = row.Index;
            row.Selected = true;
            dataGridViewAttributes.ClearSelection();
        }

        /// <summary>
        /// Check for the sounding depth
        /// </summary>
        /// <param name="depth">Entered depth for sounding</param>
        protected void GetSoundingDescription(float depth)
        {
            // Every row of the type grid is checked, but only a row whose acronym is SOUNDG and
            // also appears in cDictionary gets its title replaced; for example, a depth of 12.5
            // gives "Sounding 12.500000 meters".
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                // This local acronym hides the acronym field inside the loop.
                var acronym = (string) row.Cells["ColumnAcronym"].Value;
                foreach (var key in ClassObjects.cDictionary.Keys)
                {
                    if (acronym != ClassObjects.cDictionary[key].acronym)
                        continue;
                    // The inner loop stops at the first dictionary entry with the row's acronym,
                    // and a match other than SOUNDG ends the search without a change.
                    if (acronym != "SOUNDG")
                        break;

                    row.Cells["ColumnTitle"].Value = $"Sounding {depth:F6} meters";
                    break;
                }
            }
        }

        /// <summary>
        /// Check if the attribute acronym exists
        /// </summary>
        /// <param name="sAcronym">Attributes acronym</param>
        /// <returns>True if name exists</returns>
        private bool Exists(string sAcronym)
        {
            foreach (DataGridViewRow row in dataGridViewAttributes.Rows)
            {
                // Compares against the attribute grid's acronym column, so only rows already in
                // that grid count.
                if (sAcronym == (string)row.Cells["ColumnAttributeAcronym"].Value)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Show the symbol
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public virtual void Button_ViewSymbol(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Button was pressed to set the depth value
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public virtual void Button_Depth(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Set the feature
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public virtual void Button_Set(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Edit the feature
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public virtual void Button_Edit(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reset the object type
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        public virtual void Button_Reset(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Show the help form
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="hlpevent">Event</param>
        public virtual void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
        }

        /// <summary>
        /// Load default form settings from file
        /// </summary>
        protected void LoadFormSettings()
        {
            // Reload rereads the stored values, so the second call made from a derived constructor
            // still starts from the saved state.
            formSettings.Reload();
            var size = formSettings.FormSize;
            // GetValidFormLocation receives the stored location, which defaults to -1, -1, and
            // receives the size by reference, so any change it makes to the size is the one
            // applied next.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;

            // The default splitter distance is 322, the same as the designer's value.
            splitContainer.SplitterDistance = formSettings.Splitter;
        }

        /// <summary>
        /// Save these settings to file
        /// </summary>
        protected void SaveFormSettings()
        {
            // A client instance leaves the stored layout unchanged, so only a non-client instance
            // writes it.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            formSettings.Splitter = splitContainer.SplitterDistance;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        /// <summary>
        /// Form was displayed
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        private void Form_Load(object sender, EventArgs e)
        {
            Activate();
            Show();
        }

        /// <summary>
        /// Form is closing
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        protected void Form_Close(object sender, EventArgs e)
        {
            // Close raises FormClosing, so the Close button also saves the layout through
            // Form_Closing.
            Close();
        }

        /// <summary>
        /// Form is closing
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        protected void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Saving here covers closing by either button or by the window frame.
            SaveFormSettings();
        }

        /// <summary>
        /// Save, close
        /// </summary>
        protected void FormFinalClose()
        {
            // Saves explicitly, and then Close raises FormClosing, which saves again through
            // Form_Closing.
            SaveFormSettings();
            Close();
        }

        /// <summary>
        /// Form was made visible
        /// </summary>
        /// <param name="sender">Caller object</param>
        /// <param name="e">Event</param>
        protected void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // An unassigned form opens with no row selected, so Set needs a fresh choice; an
                // assigned form reselects the row that matches the acronym field.
                if (!bAcronymDefined)
                    dataGridViewObjects.ClearSelection();

                if (bAcronymDefined)
                    foreach (DataGridViewRow row in dataGridViewObjects.Rows)
                        if (acronym == (string) row.Cells["ColumnAcronym"].Value)
                        {
                            row.Selected = true;
                            break;
                        }

                // Set is offered only while no type is assigned, and Reset only while one is.
                buttonReset.Enabled = bAcronymDefined;
                buttonSet.Enabled = !bAcronymDefined;
            }
        }

        #region Windows Designer Code

        /// <summary>
        /// Cleanup resources
        /// </summary>
        /// <param name="disposing">Proceed flag</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // The selection handler keeps a defined type's row selected, also while Mono's grid
            // clears its selection to be disposed, and the grid then throws.
            if (disposing)
                dataGridViewObjects.SelectionChanged -= DataGridView_SelectChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.ToolTip toolTip;
        protected System.Diagnostics.Process helpViewerProcess;
        protected System.Windows.Forms.SplitContainer splitContainer;
        protected System.Windows.Forms.Button buttonClose;
        /// <summary>
        /// Has DialogResult OK and is the form's AcceptButton; the base wires no Click handler to
        /// it.
        /// </summary>
        protected System.Windows.Forms.Button buttonOkay;
        /// <summary>
        /// Uses single-row, full-row selection; its CellClick and SelectionChanged events go to
        /// DataGridView_CellChecked and DataGridView_SelectChanged.
        /// </summary>
        protected System.Windows.Forms.DataGridView dataGridViewObjects;
        /// <summary>
        /// Read-only; rows added here fill only the acronym and title columns, leaving Description
        /// empty.
        /// </summary>
        protected System.Windows.Forms.DataGridView dataGridViewAttributes;
        protected System.Windows.Forms.Button buttonSet;
        protected System.Windows.Forms.Button buttonEdit;
        protected System.Windows.Forms.Button buttonReset;
        /// <summary>
        /// Hidden and disabled by the designer.
        /// </summary>
        protected System.Windows.Forms.Button buttonViewSymbol;
        protected System.Windows.Forms.Label labelType;
        /// <summary>
        /// Hidden by the designer and wired to Button_Depth, which is empty in this class.
        /// </summary>
        protected System.Windows.Forms.Button buttonDepth;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAcronym;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAttributeAcronym;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnAttributeTitle;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDescription;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public virtual void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new System.Windows.Forms.ToolTip(components);
            buttonClose = new System.Windows.Forms.Button();
            buttonSet = new System.Windows.Forms.Button();
            buttonEdit = new System.Windows.Forms.Button();
            buttonReset = new System.Windows.Forms.Button();
            dataGridViewObjects = new System.Windows.Forms.DataGridView();
            ColumnAcronym = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            dataGridViewAttributes = new System.Windows.Forms.DataGridView();
            ColumnAttributeAcronym = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnAttributeTitle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ColumnDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            buttonDepth = new System.Windows.Forms.Button();
            helpViewerProcess = new System.Diagnostics.Process();
            splitContainer = new System.Windows.Forms.SplitContainer();
            buttonOkay = new System.Windows.Forms.Button();
            buttonViewSymbol = new System.Windows.Forms.Button();
            labelType = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize) dataGridViewObjects).BeginInit();
            ((System.ComponentModel.ISupportInitialize) dataGridViewAttributes).BeginInit();
            ((System.ComponentModel.ISupportInitialize) splitContainer).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            buttonClose.Location = new System.Drawing.Point(638, 0);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(75, 23);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // buttonSet
            // 
            buttonSet.Enabled = false;
            buttonSet.Location = new System.Drawing.Point(3, 30);
            buttonSet.Name = "buttonSet";
            buttonSet.Size = new System.Drawing.Size(55, 23);
            buttonSet.TabIndex = 3;
            buttonSet.Text = "&Set";
            toolTip.SetToolTip(buttonSet, "Set the object to the \r\nselected category.");
            buttonSet.UseVisualStyleBackColor = true;
            buttonSet.Click += Button_Set;
            // 
            // buttonEdit
            // 
            buttonEdit.Enabled = false;
            buttonEdit.Location = new System.Drawing.Point(64, 30);
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Size = new System.Drawing.Size(55, 23);
            buttonEdit.TabIndex = 4;
            buttonEdit.Text = "&Edit...";
            toolTip.SetToolTip(buttonEdit, "Edit the object \r\nattributes values");
            buttonEdit.UseVisualStyleBackColor = true;
            buttonEdit.Click += Button_Edit;
            // 
            // buttonReset
            // 
            buttonReset.Enabled = false;
            buttonReset.Location = new System.Drawing.Point(125, 30);
            buttonReset.Name = "buttonReset";
            buttonReset.Size = new System.Drawing.Size(55, 23);
            buttonReset.TabIndex = 5;
            buttonReset.Text = "&Reset...";
            toolTip.SetToolTip(buttonReset, "Reset the object \r\nto undefined.");
            buttonReset.UseVisualStyleBackColor = true;
            buttonReset.Click += Button_Reset;
            // 
            // dataGridViewObjects
            // 
            dataGridViewObjects.AllowUserToAddRows = false;
            dataGridViewObjects.AllowUserToDeleteRows = false;
            dataGridViewObjects.AllowUserToResizeColumns = true;
            dataGridViewObjects.AllowUserToResizeRows = false;
            dataGridViewObjects.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewObjects.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {ColumnAcronym, ColumnTitle});
            dataGridViewObjects.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewObjects.Location = new System.Drawing.Point(0, 0);
            dataGridViewObjects.MultiSelect = false;
            dataGridViewObjects.Name = "dataGridViewObjects";
            dataGridViewObjects.RowHeadersVisible = false;
            dataGridViewObjects.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.EnableResizing;
            dataGridViewObjects.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewObjects.Size = new System.Drawing.Size(714, 322);
            dataGridViewObjects.TabIndex = 0;
            toolTip.SetToolTip(dataGridViewObjects, "Select an entry to \r\nSet, Edit, Remove");
            dataGridViewObjects.CellClick += DataGridView_CellChecked;
            dataGridViewObjects.SelectionChanged += DataGridView_SelectChanged;
            // 
            // ColumnAcronym
            // 
            ColumnAcronym.FillWeight = 60F;
            ColumnAcronym.HeaderText = "Acronym";
            ColumnAcronym.MinimumWidth = 60;
            ColumnAcronym.Name = "ColumnAcronym";
            ColumnAcronym.ReadOnly = true;
            ColumnAcronym.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            ColumnAcronym.ToolTipText = "Identification acronym";
            ColumnAcronym.Width = 60;
            // 
            // ColumnTitle
            // 
            ColumnTitle.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnTitle.HeaderText = "Title";
            ColumnTitle.MinimumWidth = 512;
            ColumnTitle.Name = "ColumnTitle";
            ColumnTitle.ReadOnly = true;
            ColumnTitle.ToolTipText = "Descriptive title";
            // 
            // dataGridViewAttributes
            // 
            dataGridViewAttributes.AllowUserToAddRows = false;
            dataGridViewAttributes.AllowUserToDeleteRows = false;
            dataGridViewAttributes.AllowUserToResizeRows = false;
            dataGridViewAttributes.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAttributes.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {ColumnAttributeAcronym, ColumnAttributeTitle, ColumnDescription});
            dataGridViewAttributes.Dock = System.Windows.Forms.DockStyle.Fill;
            dataGridViewAttributes.Location = new System.Drawing.Point(0, 0);
            dataGridViewAttributes.MultiSelect = false;
            dataGridViewAttributes.Name = "dataGridViewAttributes";
            dataGridViewAttributes.ReadOnly = true;
            dataGridViewAttributes.RowHeadersVisible = false;
            dataGridViewAttributes.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.EnableResizing;
            dataGridViewAttributes.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewAttributes.Size = new System.Drawing.Size(714, 198);
            dataGridViewAttributes.TabIndex = 1;
            toolTip.SetToolTip(dataGridViewAttributes, "Attributes \r\nin use.");
            // 
            // ColumnAttributeAcronym
            // 
            ColumnAttributeAcronym.FillWeight = 60F;
            ColumnAttributeAcronym.HeaderText = "Acronym";
            ColumnAttributeAcronym.MinimumWidth = 60;
            ColumnAttributeAcronym.Name = "ColumnAttributeAcronym";
            ColumnAttributeAcronym.ReadOnly = true;
            ColumnAttributeAcronym.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            ColumnAttributeAcronym.ToolTipText = "Attribute identification acronym";
            ColumnAttributeAcronym.Width = 60;
            // 
            // ColumnAttributeTitle
            // 
            ColumnAttributeTitle.HeaderText = "Title";
            ColumnAttributeTitle.MinimumWidth = 100;
            ColumnAttributeTitle.Name = "ColumnAttributeTitle";
            ColumnAttributeTitle.ReadOnly = true;
            ColumnAttributeTitle.ToolTipText = "Attribute descriptive title";
            // 
            // ColumnDescription
            // 
            ColumnDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            ColumnDescription.HeaderText = "Description";
            ColumnDescription.MinimumWidth = 512;
            ColumnDescription.Name = "ColumnDescription";
            ColumnDescription.ReadOnly = true;
            ColumnDescription.ToolTipText = "Category description";
            // 
            // buttonDepth
            // 
            buttonDepth.Location = new System.Drawing.Point(149, 0);
            buttonDepth.Name = "buttonDepth";
            buttonDepth.Size = new System.Drawing.Size(55, 23);
            buttonDepth.TabIndex = 2;
            buttonDepth.Text = "&Depth...";
            toolTip.SetToolTip(buttonDepth, "Edit the sounding \r\ndepth value.");
            buttonDepth.UseVisualStyleBackColor = true;
            buttonDepth.Visible = false;
            buttonDepth.Click += Button_Depth;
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
            // splitContainer
            // 
            splitContainer.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            splitContainer.Location = new System.Drawing.Point(0, 59);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(dataGridViewObjects);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(dataGridViewAttributes);
            splitContainer.Size = new System.Drawing.Size(714, 524);
            splitContainer.SplitterDistance = 322;
            splitContainer.TabIndex = 4;
            // 
            // buttonOkay
            // 
            buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            buttonOkay.Location = new System.Drawing.Point(557, 0);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new System.Drawing.Size(75, 23);
            buttonOkay.TabIndex = 7;
            buttonOkay.Text = "Okay";
            buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonViewSymbol
            // 
            buttonViewSymbol.Enabled = false;
            buttonViewSymbol.Location = new System.Drawing.Point(186, 30);
            buttonViewSymbol.Name = "buttonViewSymbol";
            buttonViewSymbol.Size = new System.Drawing.Size(75, 23);
            buttonViewSymbol.TabIndex = 6;
            buttonViewSymbol.Text = "&View symbol";
            buttonViewSymbol.UseVisualStyleBackColor = true;
            buttonViewSymbol.Visible = false;
            buttonViewSymbol.Click += Button_ViewSymbol;
            // 
            // labelType
            // 
            labelType.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            labelType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelType.Location = new System.Drawing.Point(0, 0);
            labelType.Name = "labelType";
            labelType.Size = new System.Drawing.Size(143, 23);
            labelType.TabIndex = 1;
            labelType.Text = "Create/Edit object";
            labelType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FormMcgEditFeatureBase
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(714, 582);
            Controls.Add(buttonDepth);
            Controls.Add(buttonReset);
            Controls.Add(labelType);
            Controls.Add(buttonViewSymbol);
            Controls.Add(buttonSet);
            Controls.Add(buttonEdit);
            Controls.Add(buttonOkay);
            Controls.Add(buttonClose);
            Controls.Add(splitContainer);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(375, 400);
            Name = "FormMcgEditFeatureBase";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = " MCG Chart Objects";
            FormClosing += Form_Closing;
            Load += Form_Load;
            VisibleChanged += Form_VisibleChanged;
            ((System.ComponentModel.ISupportInitialize)dataGridViewObjects).EndInit();
            ((System.ComponentModel.ISupportInitialize)dataGridViewAttributes).EndInit();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        #endregion

        /// <summary>
        /// Local class for saving settings to the local directory
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// Splitter distance between controls
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("322")]
            public int Splitter
            {
                // Each setting is stored and looked up under the property's own name.
                get => (int) this[nameof(Splitter)];
                set => this[nameof(Splitter)] = value;
            }

            /// <summary>
            /// Form screen location
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                // The default of -1, -1 is what GetValidFormLocation receives before any location
                // has been saved.
                get => (Point) this[nameof(FormLocation)];
                set => this[nameof(FormLocation)] = value;
            }

            /// <summary>
            /// Form screen size
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("400,480")]
            public Size FormSize
            {
                // The default of 400 by 480 is above the form's minimum size of 375 by 400.
                get => (Size) this[nameof(FormSize)];
                set => this[nameof(FormSize)] = value;
            }
        }
    }
}

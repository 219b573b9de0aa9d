/*
 * Keeps an editable list of location type words and tests text lines against it. The list starts
 * with the entries built in InitializeComponent, then FileOpen merges in the lines of a types file
 * under the user's data folder. Add and Delete change the list, set the modified flag and enable
 * Save, and FileSave rewrites the file from the current items. Closing with an OK result offers to
 * save unsaved changes. The form's size and position are restored when it is built and stored when
 * it closes, unless ThisIsClient reports a client.
 */
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class FormNamedLocationType : Form
    {
        #region Fields

        /// <summary>
        /// Set when the list changes after the last load or save, and read by ShouldSave to decide
        /// whether to prompt; FileOpen, FileSave and LoadFormSettings clear it.
        /// </summary>
        private bool bModified      = false;

        #endregion
        #region Components

        private System.ComponentModel.IContainer components = null;
        private Button buttonCancel;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private Button buttonOkay;
        private Button buttonSave;
        private Button buttonDelete;
        private Button buttonAdd;
        public ComboBox comboBox;
        public CheckBox checkBoxAllTypes;

        #endregion
        #region Form

        protected Settings formSettings     = new Settings();

        /// <summary>
        /// InitializeComponent must run first because FileOpen adds to the combo box it creates and
        /// to its built-in items; FileOpen then clears the flag, so the loaded list starts out
        /// unmodified.
        /// </summary>
        public FormNamedLocationType()
        {
            InitializeComponent();
            LoadFormSettings();
            FileOpen();
        }

        /// <summary>
        /// Checking the box warns the user, then clicks Okay, whose DialogResult of OK becomes the
        /// form's result and ends a modal dialog; unchecking does nothing.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if(checkBoxAllTypes.Checked)
            {
                MessageBox.Show(this, "This operation might take require a couple minutes to several hours to load the table. "
                        + "The duration depends upon the number of locations in the source csv-file." + "\r\n" + "\r\n"
                        + "After loading the table, selectively examine location types to determine which types to eliminate before you save the table to a Named Locations file."
                        , "Warning: Select \"ALL TYPES\" is enabled", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                buttonOkay.PerformClick();
            }
        }

        /// <summary>
        /// Answering No leaves the changes unsaved, and the file keeps its previous contents.
        /// </summary>
        private void ShouldSave()
        {
            if (bModified)
            {
                if (DialogResult.Yes == MessageBox.Show(this, "Do you want to save the changes?", "The location types list has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    FileSave();
            }
        }

        /// <summary>
        /// Items are added as given, with no trimming or duplicate check, and the sorted combo box
        /// places them in order; an empty list leaves the flag and the Save button unchanged.
        /// </summary>
        public void AddNamedLocationTypes(List<string> newTypes)
        {
            if (newTypes.Count > 0)
            {
                foreach (String newType in newTypes)
                    comboBox.Items.Add( newType );
                buttonSave.Enabled = true;
                bModified = true;
            }
        }

        /// <summary>
        /// Returns a new list in the combo box's sorted order, so changing it does not change the
        /// form.
        /// </summary>
        public List<string> GetNamedLocationTypes()
        {
            List<string> newTypes = new List<string>();
            foreach (String type in comboBox.Items)
                newTypes.Add(type);
            return newTypes;
        }

        /// <summary>
        /// Case-insensitive substring match against every type. For "Isla Mujeres ANCHORAGE" the
        /// lowered line contains "anchorage" and returns true; "Bayview" also matches "bay". An
        /// empty list returns false.
        /// </summary>
        public bool ContainsLocationType( string line )
        {
            line = line.ToLower();
            foreach (string type in comboBox.Items)
            {
                if (line.Contains(type.ToLower()))
                    return true;
            }
            return false;
        }
        public void FileOpen()
        {
            // Get the user's data folder
            string folderPath = ClassRegistry.GetMarinePlotterDataFolder();
            // With no data folder nothing is read, the built-in types stay, and the flag and Save
            // button are left as they were.
            if (String.IsNullOrWhiteSpace(folderPath)) return;

            // Create the NAMED LOCATIONS subfolder if it doesn't exist
            folderPath += "\\Named locations";
            if (Directory.Exists(folderPath) == false)
            {
                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, String.Format( "\"{0}\"\r\n\r\n{1}", folderPath, ex.Message), "Could not create the folder");
                    return;
                }
            }

            // A missing file is not reported; the list keeps its built-in types.
            string filePath = folderPath + "\\Named locations.types";
            if (!File.Exists(filePath))
                return;

            try
            {
                using (StreamReader sr = File.OpenText(filePath))
                {
                    while (!sr.EndOfStream)
                    {
                        // FindStringExact ignores case, so a file line "harbor" is skipped when
                        // "Harbor" is already listed, and blank lines are dropped.
                        string record = sr.ReadLine().Trim();
                        if (!String.IsNullOrWhiteSpace(record))
                            if (comboBox.FindStringExact(record) <= -1)
                            {
                                try
                                {
                                    comboBox.Items.Add( record );
                                }
                                catch (Exception ex)
                                {
                                    ClassErrors.Write("Error1977", "FormNamedLocationType", String.Format(".FileOpen: {0}", ex.Message));
                                }
                            }
                    }
                }
            }
            catch (Exception ex)
            {
                // Lines read before the failure stay in the list, and the flag is still cleared
                // below.
                MessageBox.Show(this, ex.Message, "Could not open the named locations types file");
            }

            // Reset these variables because we loaded the types successfully
            buttonSave.Enabled = false;
            bModified = false;
        }
        /// <summary>
        /// Writes every item, one per line in sorted order, which is the format FileOpen reads
        /// back; File.CreateText replaces any existing file.
        /// </summary>
        public void FileSave()
        {
            // Get the user's data folder
            string folderPath = ClassRegistry.GetMarinePlotterDataFolder();
            if (String.IsNullOrWhiteSpace(folderPath)) return;

            // Create the NAMED LOCATIONS subfolder if it doesn't exist
            folderPath += "\\Named locations";
            if (Directory.Exists(folderPath) == false)
            {
                try
                {
                    Directory.CreateDirectory(folderPath);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, "" + folderPath + "\r\n\r\n" + ex.Message, "Could not create the folder");
                    return;
                }
            }

            // Write each Named Location
            string filePath = folderPath + "\\Named locations.types";
            try
            {
                using (StreamWriter sr = File.CreateText(filePath))
                {
                    foreach (String item in comboBox.Items)
                    {
                        try
                        {
                            sr.WriteLine(item);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error1978", "FormNamedLocationType", String.Format(".FileSave ... {0}", ex.Message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "" + filePath + "\r\n\r\n" + ex.Message, "Could not open the name locations types file");
            }

            // Reset these variables because we saved the list
            buttonSave.Enabled = false;
            bModified = false;
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Reads the typed text from the combo box's edit field. A case-insensitive match selects
        /// the existing item instead of adding a copy; otherwise Add returns the item's sorted
        /// index, which is then selected.
        /// </summary>
        private void Button_Add( object sender, EventArgs e )
        {
            if (String.IsNullOrWhiteSpace(comboBox.Text))
                return;

            // Trim the text first
            string newItem = comboBox.Text.Trim();

            int i = comboBox.FindStringExact(newItem);
            if (i > -1)
            {
                comboBox.SelectedIndex = i; // An item already exist
                return;
            }
            i = comboBox.Items.Add(newItem); // Add the new item
            comboBox.SelectedIndex = i;
            buttonSave.Enabled = true;
            bModified = true;
        }

        /// <summary>
        /// After removal the selection moves to the item that took its place, or to the new last
        /// item. With three items, deleting index 2 leaves two, so index 1 is selected; deleting
        /// the only item gives -1, which clears the selection.
        /// </summary>
        private void Button_Delete(object sender, EventArgs e)
        {
            int i = comboBox.SelectedIndex;
            if (i < 0) return;

            comboBox.Items.RemoveAt(i);
            if (i >= comboBox.Items.Count)
                i = comboBox.Items.Count - 1;
            comboBox.SelectedIndex = i;
            buttonSave.Enabled = true;
            bModified = true;
        }
        private void Button_Save(object sender, EventArgs e)
        {
            FileSave();
        }

        #endregion
        #region Help

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        #endregion
        #region Settings

        // Must restore the location of the form before making it visible.

        private void LoadFormSettings()
        {
            // Reload reads the stored values. GetValidFormLocation can adjust the size through its
            // ref parameter, so Size is set from the returned value.
            formSettings.Reload();

            // Form size and position
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            bModified = false;
        }
        /// <summary>
        /// The window is set to Normal first so the stored Location and Size are its normal bounds
        /// rather than those of a minimized window.
        /// </summary>
        private void SaveFormSettings()
        {
            // It's unnecessary to save the form's attributes on the client.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            // If the form is minimized, make it visible.
            WindowState = FormWindowState.Normal;

            // Get the form's location and dimensions.
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;

            // Save.
            formSettings.Save();
        }

        #endregion
        #region Form Events

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Handles the Cancel button, whose DialogResult is Cancel, so Form_Closing skips the save
        /// prompt.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Only an OK result asks about unsaved changes; any other result closes without saving the
        /// list. The help view is closed and the window bounds are stored either way.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult.OK == this.DialogResult)
            {
                ShouldSave();
            }
            ClassHelp.Close(this, "");
            SaveFormSettings();
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sorted is true, so items stay in alphabetical order and the index returned by Items.Add
        /// is the new item's sorted position. The Simple drop-down style keeps the list and its
        /// edit field visible together.
        /// </summary>
        private void InitializeComponent()
        {
            this.Padding = new System.Windows.Forms.Padding(2);
            this.components = new System.ComponentModel.Container();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonDelete = new System.Windows.Forms.Button();
            this.checkBoxAllTypes = new System.Windows.Forms.CheckBox();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.comboBox = new System.Windows.Forms.ComboBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(135, 41);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.toolTip.SetToolTip(this.buttonCancel, "Close the form");
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.Form_Close);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(134, 111);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(75, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "&Add";
            this.toolTip.SetToolTip(this.buttonAdd, "Add a new type");
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.Button_Add);
            // 
            // buttonDelete
            // 
            this.buttonDelete.Location = new System.Drawing.Point(134, 140);
            this.buttonDelete.Name = "buttonDelete";
            this.buttonDelete.Size = new System.Drawing.Size(75, 23);
            this.buttonDelete.TabIndex = 4;
            this.buttonDelete.Text = "&Delete";
            this.toolTip.SetToolTip(this.buttonDelete, "Delete a type");
            this.buttonDelete.UseVisualStyleBackColor = true;
            this.buttonDelete.Click += new System.EventHandler(this.Button_Delete);
            // 
            // checkBoxAllTypes
            // 
            this.checkBoxAllTypes.AutoSize = true;
            this.checkBoxAllTypes.Location = new System.Drawing.Point(135, 88);
            this.checkBoxAllTypes.Name = "checkBoxAllTypes";
            this.checkBoxAllTypes.Size = new System.Drawing.Size(65, 17);
            this.checkBoxAllTypes.TabIndex = 6;
            this.checkBoxAllTypes.Text = "All types";
            this.toolTip.SetToolTip(this.checkBoxAllTypes, "If checked, the program will \r\nprocess all Named Location \r\nTypes.");
            this.checkBoxAllTypes.UseVisualStyleBackColor = true;
            this.checkBoxAllTypes.CheckedChanged += new System.EventHandler(this.CheckBox_CheckedChanged);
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
            this.buttonOkay.Location = new System.Drawing.Point(135, 12);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 2;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            // 
            // comboBox
            // 
            this.comboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.comboBox.FormattingEnabled = true;
            this.comboBox.IntegralHeight = false;
            this.comboBox.Items.AddRange(new object[] {
            "Anchorage",
            "Approach",
            "Arrecife",
            "Bahia",
            "Bay",
            "Caletta",
            "Cove",
            "Entrada",
            "Entrance",
            "Harbor",
            "Isla",
            "Island",
            "Marina",
            "Overview",
            "Piedra",
            "Point",
            "Port",
            "Punta",
            "Reef",
            "Roca",
            "Rock"});
            this.comboBox.Location = new System.Drawing.Point(12, 14);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new System.Drawing.Size(110, 309);
            this.comboBox.Sorted = true;
            this.comboBox.TabIndex = 1;
            // 
            // buttonSave
            // 
            this.buttonSave.Enabled = false;
            this.buttonSave.Location = new System.Drawing.Point(134, 169);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 5;
            this.buttonSave.Text = "&Save";
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.Button_Save);
            // 
            // FormNamedLocationType
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(214, 335);
            this.Controls.Add(this.checkBoxAllTypes);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDelete);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.comboBox);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(230, 480);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(230, 230);
            this.Name = "FormNamedLocationType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Named Location Type";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// User-scoped settings read and written through the base class indexer, keyed by the
        /// property names; the default values apply until Save first stores others.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("-1, -1")]
            public System.Drawing.Point FormLocation
            {
                get
                {
                    return ((System.Drawing.Point)(this["FormLocation"]));
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }

            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("288, 156")]
            public System.Drawing.Size FormSize
            {
                get
                {
                    return ((System.Drawing.Size)(this["FormSize"]));
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }
    }
}

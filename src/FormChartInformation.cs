using System;
using System.Windows.Forms;
using System.Drawing;
using System.Configuration;
using System.Diagnostics;

namespace MarinePlotter
{
#pragma warning disable CA1307
    public class FormChartInformation:Form
    {
        // Private variables.
        private System.ComponentModel.IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private bool finalClosing;

        private TextBox textBox;
        private ComboBox comboBoxChart;
        private Label labelChart;
        private ComboBox comboBoxData;
        private Label labelData;
        private Button buttonUpdate;
        
        // Provide storage and a default instance of the settings.
        protected Settings formSettings= new Settings();

        /// <summary>
        /// This class provides persistent storage for the form settings.
        /// Form settings should be accessible via the standard dialog box.
        /// </summary>
        sealed protected class Settings: ClassSettings
        {
            /// <summary>
            /// Each setting's key string must match its property name, as ApplicationSettingsBase
            /// looks values up by that name.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string ChartName
            {
                get { return (string)this["ChartName"]; }
                set { this["ChartName"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("")]
            public string DataType
            {
                get { return (string)this["DataType"]; }
                set { this["DataType"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("CenterScreen")]
            public FormStartPosition FormStartPosition
            {
                get { return (FormStartPosition)this["FormStartPosition"]; }
                set { this["FormStartPosition"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("Normal")]
            public FormWindowState FormWindowState
            {
                get { return (FormWindowState)this["FormWindowState"]; }
                set { this["FormWindowState"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("415,380")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        /// <summary>
        /// This class represents the form.
        /// </summary>
        public FormChartInformation()
        {
            // Preliminary initializations.
            InitializeComponent();
            // The owner is used when the form closes to return focus to the main window.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Implement a request to upgrade the form settings.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Check to see if we are the host.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }

            LoadFormSettings();
        }

        /// <summary>
        /// Manage the event triggered when the chart type is about to open its drop-down window.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void ComboBox_ChartDropDown(object sender, EventArgs e)
        {
            UpdateChartList();
        }

        /// <summary>
        /// Manage the event triggered when the chart type has been changed.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void ComboBox_ChartChanged(object sender, EventArgs e)
        {
            ShowData();
        }

        /// <summary>
        /// Manage the event triggered when the chart data type has been changed.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void ComboBox_TypeChanged(object sender, EventArgs e)
        {
            ShowData();
        }

        /// <summary>
        /// Update the chart list in the combo-box.
        /// </summary>
        private void UpdateChartList()
        {
            // Clearing the items also clears the current selection, so opening the drop-down
            // leaves no chart selected until the user picks one.
            comboBoxChart.Items.Clear();

            // ENC charts are listed before MCG charts; ShowData searches in the same order.
            foreach (ClassEncData chart in ClassENC.EncList)
            {
                comboBoxChart.Items.Add(chart.GetChartName());
            }

            foreach (ClassMcgData chart in ClassMCG.McgList)
            {
                comboBoxChart.Items.Add(chart.GetChartName());
            }
        }

        /// <summary>
        /// Show the data for the selected chart and data type.
        /// </summary>
        private void ShowData()
        {
            // Check that a chart has been selected.
            if(comboBoxChart.SelectedItem==null)
            {
                textBox.Text="The chart is not selected.";
                return;
            }

            // Get the chart name.
            string chartName=(string)comboBoxChart.SelectedItem;

            // Check that a chart data type has been selected.
            if(comboBoxData.SelectedItem==null)
            {
                textBox.Text="The chart data type is not selected.";
                return;
            }

            // Get the data type.
            string dataType=(string)comboBoxData.SelectedItem;

            // Select S.57 chart data.
            foreach (ClassEncData data in ClassENC.EncList)
            {
                // Get the S.57 dataset parameters.
                ClassDSID DSID = data.s57Data.DSID;
                // DSID and DSPM are read for every chart in the list, not just the matching one,
                // and either may be null; each case below checks before use.
                ClassDSPM DSPM = data.s57Data.DSPM;

                // Only the first ENC chart with a matching name is used; the break after the
                // switch stops the search even when that chart has no data of the chosen type. The
                // MCG lists are still searched and, failing them, "Data not found." is shown.
                if (data.GetChartName() == chartName)
                {
                    // "Registration control" is offered in the data list but has no case, so it
                    // always ends in "Data not found."
                    switch (dataType)
                    {
                        // Identification.
                        case "Identification":
                            // A missing section breaks out so the text falls through to the MCG
                            // search and then to "Data not found." rather than staying stale.
                            if (DSID != null)
                            {
                                textBox.Text = DSID.GetSummary();
                                return;
                            }
                            break;
                        // Structure information.
                        case "Structure information":
                            if (DSID != null)
                            {
                                if (DSID.DSSI != null)
                                {
                                    textBox.Text = DSID.DSSI.GetSummary();
                                    return;
                                }
                            }
                            break;
                        // Parameters.
                        case "Parameters":
                            if (DSPM != null)
                            {
                                textBox.Text = DSPM.GetSummary();
                                return;
                            }
                            break;
                        // Projection.
                        case "Projection":
                            if (DSPM != null)
                            {
                                if (DSPM.DSPR != null)
                                {
                                    textBox.Text = DSPM.DSPR.GetSummary();
                                    return;
                                }
                            }
                            break;
                        // Tally.
                        case "Tally":
                            // Tally needs no dataset section, so it always returns for a matching
                            // ENC chart.
                            textBox.Text = data.GetFeatureTally();
                            return;
                    }
                    break;
                }
            }

            // Select MCG chart data.
            foreach (ClassMcgData data in ClassMCG.McgList)
            {
                if (data.GetChartName() == chartName)
                {
                    // MCG charts answer only "Identification" and "Tally"; any other type ends in
                    // "Data not found."
                    switch (dataType)
                    {
                        // Administration.
                        case "Identification":
                            textBox.Text = data.GetAdministrationSummary();
                            return;
                        // Tally.
                        case "Tally":
                            textBox.Text=data.GetFeatureTally();
                            return;
                    }
                    break;
                }
            }

            textBox.Text="Data not found.";
        }

        /// <summary>
        /// Manage the event triggered when the form help is invoked.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="hlpevent">Event arguments.</param>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this,"");
        }

        #region Form management.

        /// <summary>
        /// Load the form settings.
        /// </summary>
        private void LoadFormSettings()
        {
            // Load the persistent application settings.
            formSettings.Reload();
            Size size=formSettings.FormSize;

            // Set the location and size.
            Location=ClassForms.GetValidFormLocation(formSettings.FormLocation,ref size,true);
            Size=size;
        }

        /// <summary>
        /// Save the form settings.
        /// </summary>
        private void SaveFormSettings()
        {
            // Check to see if we are the client.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }

            // The window is set back to Normal first so Location and Size below are the restored
            // bounds, not the maximised or minimised ones.
            WindowState=FormWindowState.Normal;

            // Save the form data to persistent form settings.
            formSettings.ChartName=(string)comboBoxChart.SelectedItem;
            formSettings.DataType=(string)comboBoxData.SelectedItem;
            formSettings.FormLocation=Location;
            formSettings.FormSize=Size;
            
            // Save the persistent settings to the app settings file.
            formSettings.Save();
        }

        /// <summary>
        /// Manage the event triggered when the form is first loaded.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void Form_Load(object sender, EventArgs e)
        {
            // Define the chart name.
            comboBoxChart.Items.Clear();

            foreach (ClassEncData chart in ClassENC.EncList)
            {
                comboBoxChart.Items.Add(chart.GetChartName());
            }

            // Setting SelectedItem raises SelectedIndexChanged and so calls ShowData; a saved name
            // that is not in the list leaves nothing selected. Only ENC charts are listed here, so
            // a saved MCG chart is not restored until the form becomes visible.
            comboBoxChart.SelectedItem=formSettings.ChartName;
            comboBoxData.SelectedItem=formSettings.DataType;
            ShowData();
        }

        /// <summary>
        /// Manage the event triggered exiting the form.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void Form_Close(object sender, EventArgs e)
        {
            // This goes through Form_Closing, so the Close button hides the form rather than
            // disposing it.
            Close();
        }

        /// <summary>
        /// Manage the event triggered closing the form.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Close the help form.
            ClassHelp.Close(this,"");

            // Cancelling here means a user close never disposes the form.
            if (e.CloseReason == CloseReason.UserClosing && !finalClosing)
            {
                e.Cancel = true;
                Hide();
                // Closing is cancelled and the form only hidden, so the same instance and its
                // selections survive to be shown again; the owner is re-activated so focus goes back
                // to the main window instead of another application.
                if (Owner != null) { Owner.Activate(); } else { Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!"); }
            }
        }

        /// <summary>
        /// Close this form.
        /// </summary>
        public void FormFinalClose()
        {
            // Settings are saved before Close so the current selections and bounds are written.
            SaveFormSettings();
            finalClosing = true;
            Close();
        }

        /// <summary>
        /// Manage the event triggered when the refresh button is clicked.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void Form_Refresh(object sender, EventArgs e)
        {
            ShowData();
        }

        /// <summary>
        /// Manage the event triggered when the form visibility is changed.
        /// </summary>
        /// <param name="sender">The form that event was from.</param>
        /// <param name="e">Event arguments.</param>
        private void Form_VisibilityChanged(object sender, EventArgs e)
        {
            UpdateChartList();
            // The chart list now holds both ENC and MCG charts, so the saved choice is restored
            // against the full list.
            comboBoxChart.SelectedItem=formSettings.ChartName;
            comboBoxData.SelectedItem=formSettings.DataType;

            // Check for chart items but no chart items selected.
            if(comboBoxChart.Items.Count>0 && comboBoxChart.SelectedIndex<0)
            {
                comboBoxChart.SelectedIndex=0;
            }

            // Check for chart data items but no chart data items selected.
            if(comboBoxData.Items.Count>0 && comboBoxData.SelectedIndex<0)
            {
                comboBoxData.SelectedIndex=0;
            }

            ShowData();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param> 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Padding = new System.Windows.Forms.Padding(2);
            this.components = new System.ComponentModel.Container();
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.comboBoxChart = new System.Windows.Forms.ComboBox();
            this.comboBoxData = new System.Windows.Forms.ComboBox();
            this.buttonUpdate = new System.Windows.Forms.Button();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.labelChart = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.labelData = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(266, 4);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(56, 23);
            this.buttonClose.TabIndex = 6;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // comboBoxChart
            // 
            this.comboBoxChart.FormattingEnabled = true;
            this.comboBoxChart.Location = new System.Drawing.Point(50, 6);
            this.comboBoxChart.Name = "comboBoxChart";
            this.comboBoxChart.Size = new System.Drawing.Size(121, 21);
            this.comboBoxChart.TabIndex = 1;
            this.toolTip.SetToolTip(this.comboBoxChart, "Data is for the selected chart");
            this.comboBoxChart.DropDown += new System.EventHandler(this.ComboBox_ChartDropDown);
            this.comboBoxChart.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ChartChanged);
            // 
            // comboBoxData
            // 
            this.comboBoxData.FormattingEnabled = true;
            this.comboBoxData.Items.AddRange(new object[] {
            "Identification",
            "Structure information",
            "Parameters",
            "Projection",
            "Registration control",
            "Tally"});
            this.comboBoxData.Location = new System.Drawing.Point(50, 33);
            this.comboBoxData.Name = "comboBoxData";
            this.comboBoxData.Size = new System.Drawing.Size(204, 21);
            this.comboBoxData.TabIndex = 3;
            this.toolTip.SetToolTip(this.comboBoxData, "Data is for the select type");
            this.comboBoxData.SelectedIndexChanged += new System.EventHandler(this.ComboBox_TypeChanged);
            // 
            // buttonUpdate
            // 
            this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonUpdate.Location = new System.Drawing.Point(266, 31);
            this.buttonUpdate.Name = "buttonUpdate";
            this.buttonUpdate.Size = new System.Drawing.Size(56, 23);
            this.buttonUpdate.TabIndex = 5;
            this.buttonUpdate.Text = "&Refresh";
            this.toolTip.SetToolTip(this.buttonUpdate, "Refresh the data");
            this.buttonUpdate.UseVisualStyleBackColor = true;
            this.buttonUpdate.Click += new System.EventHandler(this.Form_Refresh);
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
            // labelChart
            // 
            this.labelChart.AutoSize = true;
            this.labelChart.Location = new System.Drawing.Point(12, 9);
            this.labelChart.Name = "labelChart";
            this.labelChart.Size = new System.Drawing.Size(32, 13);
            this.labelChart.TabIndex = 0;
            this.labelChart.Text = "&Chart";
            // 
            // textBox
            // 
            this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox.Location = new System.Drawing.Point(3, 66);
            this.textBox.Multiline = true;
            this.textBox.Name = "textBox";
            this.textBox.ReadOnly = true;
            this.textBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox.Size = new System.Drawing.Size(319, 255);
            this.textBox.TabIndex = 4;
            this.textBox.TabStop = false;
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.Location = new System.Drawing.Point(12, 36);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(30, 13);
            this.labelData.TabIndex = 2;
            this.labelData.Text = "&Data";
            // 
            // FormChartInformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(324, 343);
            this.Controls.Add(this.buttonUpdate);
            this.Controls.Add(this.comboBoxData);
            this.Controls.Add(this.labelData);
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.comboBoxChart);
            this.Controls.Add(this.labelChart);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(330, 365);
            this.Name = "FormChartInformation";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "  Chart Information";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibilityChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
#pragma warning restore CA1307
}

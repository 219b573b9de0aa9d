using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;

namespace MarinePlotter
{
    /// <summary>
    /// Show RNC information for chart
    /// </summary>
    public class FormRncInformation : Form
    {
        //================================================================================
        // Form settings

        protected sealed class Settings : ClassSettings
        {
            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("")]
            public System.String ChartName
            {
                get
                {
                    return ((System.String)(this["ChartName"]));
                }
                set
                {
                    this["ChartName"] = value;
                }
            }

            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("")]
            public System.String DataType
            {
                get
                {
                    return ((System.String)(this["DataType"]));
                }
                set
                {
                    this["DataType"] = value;
                }
            }

            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("CenterScreen")]
            public System.Windows.Forms.FormStartPosition FormStartPosition
            {
                get
                {
                    return ((System.Windows.Forms.FormStartPosition)(this["FormStartPosition"]));
                }
                set
                {
                    this["FormStartPosition"] = value;
                }
            }

            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("Normal")]
            public System.Windows.Forms.FormWindowState FormWindowState
            {
                get
                {
                    return ((System.Windows.Forms.FormWindowState)(this["FormWindowState"]));
                }
                set
                {
                    this["FormWindowState"] = value;
                }
            }

            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("-1, -1")]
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
            [global::System.Configuration.UserScopedSetting()]
            [global::System.Configuration.DefaultSettingValue("415,380")]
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
        protected Settings formSettings = new Settings();

        private IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private TextBox textBox;
        private ComboBox comboBoxChart;
        private Label labelChart;
        private Button buttonUpdate;
        private bool finalClose;

        public FormRncInformation()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;   // Set owner as the main form.
            LoadFormSettings();     // Load settings that are to be remain between instances
        }

        /// <summary>
        /// Load the settings from the last time the form was run
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {   // We only need to do this for the host
                // Upgrade copies user settings from the previous application version, and Save
                // writes them so the following Reload sees them.
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }



        private void ComboBox_ChartChanged(object sender, EventArgs e)
        {
            ShowData();
        }

        private void ShowData()
        {
            // Null covers an empty list and a saved name that matched no item.
            if (comboBoxChart.SelectedItem == null)
            {
                textBox.Text = "The chart is not selected.";
                return;
            }
            // Find the RNC data for the chart
            string pathName = ((string)comboBoxChart.SelectedItem).ToLower();
            foreach (ClassRncData rnc in ClassRNC.RncList)
            {
                // Both sides are lowered, and the chart's name is made as the list makes it (the
                // file name without its extension), so "Harbour.KAP" matches a list entry
                // "harbour".
                if (FormMarinePlotter.GetChartName(rnc.pathname).ToLower() == pathName)
                {
                    textBox.Text = rnc.header;
                    return;
                }
            }
            // Reached when the selected name matches no loaded RNC chart after lowering and
            // removing ".bsb".
            textBox.Text = "Data not found.";
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();      // Load Form Settings
            Size size = formSettings.FormSize;
            // Size is passed by ref because the location check may adjust it; the adjusted value
            // is applied after Location.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        private void SaveFormSettings()
        {
            // A client returns before anything is stored, so its settings file keeps whatever the
            // host side last wrote.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {   // Clients should have no local setting changes
                return;
            }
            // Location and Size are read next; forcing Normal first means the saved bounds are the
            // restored window, not a maximised or minimised one.
            WindowState = FormWindowState.Normal;        // Make sure not minimised or maximised
            formSettings.ChartName = (string)comboBoxChart.SelectedItem;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        /// <summary>
        /// Load data into the form controls.
        /// They must exist or a NULL data condition is ignored.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            comboBoxChart.Items.Clear();
            // Load fills the list from the ENC list, but the VisibleChanged handler refills it
            // from the RNC list when the form is shown.
            foreach (ClassEncData enc in ClassENC.EncList)
            {
                comboBoxChart.Items.Add(enc.GetChartName());
            }
            comboBoxChart.SelectedItem = formSettings.ChartName;

            ShowData();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This event occurs when the form is about to close. This is also triggered by the upper right x.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Help is closed first so that the owner, not the help window, ends up in front when
            // it is activated.
            ClassHelp.Close(this, ""); // This must be done before Owner.Activate is called, otherwise the form is behind (if docked).
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
            {   // Program exit or owner closing: let the form close
                return;
            }
            // Cancelling keeps the form alive so it can be shown again with its state; only
            // FormFinalClose saves the settings.
            e.Cancel = true;    // This prevents it from actually closing, but allows us to cleanup
            Hide();
            if (Owner != null)
            {
                Owner.Activate();   // Switch focus back to the owner form
            }
            else
            {
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }

        /// <summary>
        /// This is the normal form close, called from the main form on program exit.
        /// </summary>
        public void FormFinalClose()
        {
            // Settings are saved before Close because Form_Closing cancels a user close, and this is
            // the only place the chosen chart, location and size are written.
            SaveFormSettings();
            finalClose = true;
            Close();
        }

        private void Form_Refresh(object sender, EventArgs e)
        {
            ShowData();
        }

        /// <summary>
        /// This event occurs when the visibility of the control changes
        /// </summary>
        private void Form_VisibilityChanged(object sender, EventArgs e)
        {
            // The list is rebuilt from the RNC list each time visibility changes, so newly loaded
            // charts appear and the saved name is reselected if present.
            comboBoxChart.Items.Clear();
            foreach (ClassRncData rnc in ClassRNC.RncList)
            {
                // Names come from the path through the main form's helper, as ShowData makes
                // them when it matches.
                comboBoxChart.Items.Add(FormMarinePlotter.GetChartName(rnc.pathname));
            }
            // If the saved name is not in the list, nothing is selected and ShowData shows the
            // not-selected message.
            comboBoxChart.SelectedItem = formSettings.ChartName;

            ShowData();
        }

        private void InitializeComponent()
        {
            Padding = new Padding(2);
            components = new Container();
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            comboBoxChart = new ComboBox();
            buttonUpdate = new Button();
            helpViewerProcess = new Process();
            labelChart = new Label();
            textBox = new TextBox();
            SuspendLayout();
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(493, 4);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(56, 23);
            buttonClose.TabIndex = 6;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // comboBoxChart
            //
            comboBoxChart.FormattingEnabled = true;
            comboBoxChart.Location = new Point(50, 6);
            comboBoxChart.Name = "comboBoxChart";
            comboBoxChart.Size = new Size(121, 21);
            comboBoxChart.TabIndex = 1;
            toolTip.SetToolTip(comboBoxChart, "Data is for the selected chart");
            comboBoxChart.SelectedIndexChanged += ComboBox_ChartChanged;
            //
            // buttonUpdate
            //
            buttonUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonUpdate.Location = new Point(493, 31);
            buttonUpdate.Name = "buttonUpdate";
            buttonUpdate.Size = new Size(56, 23);
            buttonUpdate.TabIndex = 5;
            buttonUpdate.Text = "&Refresh";
            toolTip.SetToolTip(buttonUpdate, "Close the form");
            buttonUpdate.UseVisualStyleBackColor = true;
            buttonUpdate.Click += Form_Refresh;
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
            // labelChart
            //
            labelChart.AutoSize = true;
            labelChart.Location = new Point(12, 9);
            labelChart.Name = "labelChart";
            labelChart.Size = new Size(32, 13);
            labelChart.TabIndex = 0;
            labelChart.Text = "&Chart";
            //
            // textBox
            //
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.Location = new Point(3, 66);
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Size = new Size(546, 408);
            textBox.TabIndex = 4;
            textBox.TabStop = false;
            //
            // FormRncInformation
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(551, 496);
            Controls.Add(buttonUpdate);
            Controls.Add(textBox);
            Controls.Add(comboBoxChart);
            Controls.Add(labelChart);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(330, 365);
            Name = "FormRncInformation";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Show;
            StartPosition = FormStartPosition.Manual;
            Text = "  RNC Information";
            FormClosing += Form_Closing;
            Load += Form_Load;
            VisibleChanged += Form_VisibilityChanged;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

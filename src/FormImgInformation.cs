/*
 * Shows the header text of the IMG data entry whose chart name matches the chart picked in the
 * combo box. The combo box is refilled with chart names when the form loads and each time its
 * visibility changes, and the chart name kept in the settings is preselected. Selection changes,
 * the Refresh button and these refills all call ShowData, which writes the header, or a message,
 * into the read-only text box. Size and location come from the per-user settings on construction
 * and are written back, with the chosen chart, by FormFinalClose unless this is a client. A user
 * close is cancelled and the form is hidden, so the same instance is shown again later.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Show IMG information for chart
    /// </summary>
    public class FormImgInformation : Form
    {
        //================================================================================
        // Form settings

        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// Each property keeps its value in the base store under its own name, and the
            /// attribute gives the value used until one has been saved, here an empty chart name.
            /// </summary>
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

            /// <summary>
            /// LoadFormSettings does not use this default directly; it passes it, with the saved
            /// size, through ClassForms.GetValidFormLocation before placing the form.
            /// </summary>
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
        /// <summary>
        /// Read by LoadFormSettings and by both combo box fills for ChartName, and written by
        /// SaveFormSettings and FormSettingsUpgrade.
        /// </summary>
        protected Settings formSettings = new Settings();

        private IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private TextBox textBox;
        private ComboBox comboBoxChart;
        private Label labelChart;
        private Button buttonUpdate;

        public FormImgInformation()
        {
            InitializeComponent();
            // Form_Closing activates this owner after hiding the form.
            Owner = ClassForms.formMarinePlotter;   // Set owner as the main form.
            LoadFormSettings();     // Load settings that are to be remain between instances
        }

        /// <summary>
        /// Load the settings from the last time the form was run
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Both host and client fall through to LoadFormSettings, so each takes the stored
            // values.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {   // We only need to do this for the host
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
            // After the items are cleared and refilled, a saved name that is not in the list
            // leaves nothing selected and lands here.
            if (comboBoxChart.SelectedItem == null)
            {
                textBox.Text = "The chart is not selected.";
                return;
            }
            // Find the IMG data for the chart
            string pathName = (string)comboBoxChart.SelectedItem;
            // This is a linear search in which the first entry with an exactly equal name wins, so
            // the comparison is case-sensitive and "Harbour" does not match "harbour".
            foreach (ClassImgData img in ClassIMG.ImgList)
            {
                if (img.GetChartName() == pathName)
                {
                    textBox.Text = img.header;
                    return;
                }
            }
            textBox.Text = "Data not found.";
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();      // Load Form Settings
            // The size is passed by ref so the helper can return a size that goes with the
            // location it gives back, and Size is set from it afterwards.
            Size size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {   // Clients should have no local setting changes
                return;
            }
            // Restoring the normal state first means Location and Size record the normal window
            // bounds, not the bounds of a minimised or maximised window.
            WindowState = FormWindowState.Normal;        // Make sure not minimised or maximised
            // When nothing is selected, the cast gives null and that null is stored.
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
            // The list is cleared first so that repeated loads do not duplicate names.
            comboBoxChart.Items.Clear();
            foreach (ClassEncData enc in ClassENC.EncList)
            {
                comboBoxChart.Items.Add(enc.GetChartName());
            }
            // A successful selection raises SelectedIndexChanged, which already calls ShowData;
            // the explicit call below also covers the case where nothing is selected.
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
            ClassHelp.Close(this, ""); // This must be done before Owner.Activate is called, otherwise the form is behind (if docked).
            // Cancelling keeps the instance and its controls alive, and Hide then raises
            // VisibleChanged, which rebuilds the chart list.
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
            // The chart, location and size are saved here, before Close is called.
            SaveFormSettings();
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
            // This fill runs on every show and hide and takes its names from the same IMG list
            // that ShowData searches, so a listed name can be found there.
            comboBoxChart.Items.Clear();
            foreach (ClassImgData img in ClassIMG.ImgList)
            {
                comboBoxChart.Items.Add(img.GetChartName());
            }
            comboBoxChart.SelectedItem = formSettings.ChartName;

            ShowData();
        }

        /// <summary>
        /// The text box is anchored on all four sides so it grows with the window, and the buttons
        /// stay at the top right. CancelButton lets Escape close the form through Form_Close.
        /// Layout is suspended while the controls are built.
        /// </summary>
        private void InitializeComponent()
        {
            Padding = new Padding(2);
            components = new Container();
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            comboBoxChart = new ComboBox();
            buttonUpdate = new Button();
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
            // FormImgInformation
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
            Text = "  IMG Information";
            FormClosing += Form_Closing;
            Load += Form_Load;
            VisibleChanged += Form_VisibilityChanged;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

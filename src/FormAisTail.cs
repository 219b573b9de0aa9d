/*
 * Holds the AIS tail settings in a small tool window and passes them to the static ClassAisTail:
 * whether tails are drawn and how many points each one keeps. Each control change goes straight
 * through Initialize, and switching drawing on or off also asks the main form to redraw. When a
 * target is picked on the chart, Selected stores it and enables the per-target checkbox and Clear
 * button, which then change that target's drawTail flag or empty its segment list. Settings are
 * loaded on construction and on upgrade, saved only by a non-client, and closing only hides the
 * window.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// AIS target tails: on or off, their length, and for the target last selected on the chart
    /// whether its tail is drawn.
    /// </summary>
    public class FormAisTail : Form
    {
        /// <summary>
        /// The target last passed to Selected. While it is null, both per-target handlers return at
        /// once.
        /// </summary>
        private ClassAisVesselData selected = null;

        public FormAisTail()
        {
            this.InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            // Owner is set first because loading the controls can fire their change handlers,
            // which call into ClassForms.formMarinePlotter.
            this.LoadFormSettings();
        }

        #region Properties and Methods
        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the stored settings, but every instance reloads
            // them so its controls show the current values.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }
            this.LoadFormSettings();
        }

        /// <summary>
        /// Hands the tail settings to ClassAisTail.
        /// </summary>
        public void Initialize()
        {
            ClassAisTail.Enabled = this.checkBoxEnabled.Checked;
            // The control keeps Value between 2 and 10000, so the cast always gives a count in
            // that range.
            ClassAisTail.MaximumPoints = (int)this.numericPoints.Value;
        }

        /// <summary>
        /// The target selected on the chart; its tail can then be switched or cleared here.
        /// </summary>
        public void Selected(ClassAisVesselData data)
        {
            this.selected = data;
            // A blank or whitespace name shows the MMSI alone; otherwise the MMSI, two spaces and
            // the name are shown.
            this.labelSelected.Text = string.IsNullOrWhiteSpace(data.name) ? data.mmsi : data.mmsi + "  " + data.name;
            this.checkBoxSelected.Enabled = true;
            this.buttonClear.Enabled = true;
            // Setting Checked fires Selected_CheckedChanged after this.selected already points at
            // the new target. That handler returns because drawTail equals the box, so picking a
            // target never changes its tail.
            this.checkBoxSelected.Checked = data.drawTail;
        }
        #endregion

        #region Events
        private void Enabled_CheckedChanged(object sender, EventArgs e)
        {
            this.Initialize();
            // Only the on/off switch forces a redraw. A new point count is passed on without one.
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Points_ValueChanged(object sender, EventArgs e)
        {
            this.Initialize();
        }

        /// <summary>
        /// A tail switched off is dropped, so switched on again it starts afresh.
        /// </summary>
        private void Selected_CheckedChanged(object sender, EventArgs e)
        {
            // Also returns when the box already matches the flag, which is the case when Selected
            // itself has just set the box.
            if (this.selected == null || this.selected.drawTail == this.checkBoxSelected.Checked)
            {
                return;
            }
            this.selected.drawTail = this.checkBoxSelected.Checked;
            if (!this.selected.drawTail)
            {
                this.selected.Tail.segments.Clear();
            }
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Button_Clear(object sender, EventArgs e)
        {
            if (this.selected == null)
            {
                return;
            }
            // Holds the list's lock while emptying it, so code locking the same list never sees it
            // part-cleared.
            lock (this.selected.Tail.segments)
            {
                this.selected.Tail.segments.Clear();
            }
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            this.formSettings.Reload();
            // The stored location, which defaults to -1, -1, goes through GetValidFormLocation
            // with the form's size before it is applied.
            this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, this.Size, true);
            this.checkBoxEnabled.Checked = this.formSettings.Enabled;
            // Clamps the stored count into the control's range: a stored 1 becomes 2 and 20000
            // becomes 10000. A Value outside Minimum..Maximum would throw.
            this.numericPoints.Value = Math.Max(this.numericPoints.Minimum, Math.Min(this.numericPoints.Maximum, this.formSettings.Points));
        }

        /// <summary>
        /// Clients never save; only the host writes the settings.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // The window is restored to Normal before its location is read, so the position saved
            // is that of the normal window.
            this.WindowState = FormWindowState.Normal;
            this.formSettings.FormLocation = this.Location;
            this.formSettings.Enabled = this.checkBoxEnabled.Checked;
            this.formSettings.Points = this.numericPoints.Value;
            this.formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Settings are saved on every close, so hiding the form keeps the stored values
            // current.
            this.SaveFormSettings();
            // Closing only hides the form.
            e.Cancel = true;
            this.Hide();
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
            else
            {
                Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }
        #endregion

        #region Shutdown
        public void FormFinalClose()
        {
            // Close runs Form_Closing, which saves again and cancels the close, so the form ends
            // up hidden rather than closed.
            this.SaveFormSettings();
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.checkBoxEnabled = new CheckBox();
            this.labelPoints = new Label();
            this.numericPoints = new NumericUpDown();
            this.groupBoxSelected = new GroupBox();
            this.labelSelected = new Label();
            this.checkBoxSelected = new CheckBox();
            this.buttonClear = new Button();
            this.buttonClose = new Button();
            ((ISupportInitialize)this.numericPoints).BeginInit();
            this.groupBoxSelected.SuspendLayout();
            this.SuspendLayout();
            this.checkBoxEnabled.AutoSize = true;
            this.checkBoxEnabled.Location = new Point(12, 12);
            this.checkBoxEnabled.Name = "checkBoxEnabled";
            this.checkBoxEnabled.TabIndex = 0;
            this.checkBoxEnabled.Text = @"&Draw the tails of AIS targets";
            this.checkBoxEnabled.UseVisualStyleBackColor = true;
            this.checkBoxEnabled.CheckedChanged += this.Enabled_CheckedChanged;
            this.labelPoints.AutoSize = true;
            this.labelPoints.Location = new Point(12, 41);
            this.labelPoints.Name = "labelPoints";
            this.labelPoints.TabIndex = 1;
            this.labelPoints.Text = @"&Points per tail";
            this.numericPoints.Location = new Point(140, 38);
            this.numericPoints.Minimum = 2;
            this.numericPoints.Maximum = 10000;
            this.numericPoints.Value = 100;
            this.numericPoints.Name = "numericPoints";
            this.numericPoints.Size = new Size(70, 20);
            this.numericPoints.TabIndex = 2;
            this.toolTip.SetToolTip(this.numericPoints, "A target's oldest positions are dropped\r\nbeyond this number of points.");
            this.numericPoints.ValueChanged += this.Points_ValueChanged;
            this.groupBoxSelected.Controls.Add(this.labelSelected);
            this.groupBoxSelected.Controls.Add(this.checkBoxSelected);
            this.groupBoxSelected.Controls.Add(this.buttonClear);
            this.groupBoxSelected.Location = new Point(12, 68);
            this.groupBoxSelected.Name = "groupBoxSelected";
            this.groupBoxSelected.Size = new Size(260, 80);
            this.groupBoxSelected.TabIndex = 3;
            this.groupBoxSelected.TabStop = false;
            this.groupBoxSelected.Text = @"Selected target";
            this.labelSelected.Location = new Point(8, 20);
            this.labelSelected.Name = "labelSelected";
            this.labelSelected.Size = new Size(244, 16);
            this.labelSelected.TabIndex = 0;
            this.labelSelected.Text = @"Click a target on the chart";
            this.checkBoxSelected.AutoSize = true;
            this.checkBoxSelected.Enabled = false;
            this.checkBoxSelected.Location = new Point(10, 48);
            this.checkBoxSelected.Name = "checkBoxSelected";
            this.checkBoxSelected.TabIndex = 1;
            this.checkBoxSelected.Text = @"&Tail";
            this.checkBoxSelected.UseVisualStyleBackColor = true;
            this.checkBoxSelected.CheckedChanged += this.Selected_CheckedChanged;
            this.buttonClear.Enabled = false;
            this.buttonClear.Location = new Point(180, 44);
            this.buttonClear.Name = "buttonClear";
            this.buttonClear.Size = new Size(70, 23);
            this.buttonClear.TabIndex = 2;
            this.buttonClear.Text = @"C&lear";
            this.toolTip.SetToolTip(this.buttonClear, "Clear the selected target's tail");
            this.buttonClear.UseVisualStyleBackColor = true;
            this.buttonClear.Click += this.Button_Clear;
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(221, 156);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(51, 23);
            this.buttonClose.TabIndex = 4;
            this.buttonClose.Text = @"Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += this.Form_Close;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(284, 191);
            this.Controls.Add(this.checkBoxEnabled);
            this.Controls.Add(this.labelPoints);
            this.Controls.Add(this.numericPoints);
            this.Controls.Add(this.groupBoxSelected);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAisTail";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = @"AIS Tails";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += this.Form_Closing;
            this.HelpRequested += this.Help_Requested;
            ((ISupportInitialize)this.numericPoints).EndInit();
            this.groupBoxSelected.ResumeLayout(false);
            this.groupBoxSelected.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Fields
        /// <summary>
        /// Points is a decimal so it matches NumericUpDown.Value without conversion.
        /// </summary>
        protected Settings formSettings = new Settings();

        private IContainer components;
        private ToolTip toolTip;
        private CheckBox checkBoxEnabled;
        private Label labelPoints;
        private NumericUpDown numericPoints;
        private GroupBox groupBoxSelected;
        private Label labelSelected;
        private CheckBox checkBoxSelected;
        private Button buttonClear;
        private Button buttonClose;
        #endregion

        #region Settings
        /// <summary>
        /// User settings, for external use.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue(@"-1, -1")]
            public Point FormLocation
            {
                get { return ((Point)this["FormLocation"]); }
                set { this["FormLocation"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool Enabled
            {
                get { return ((bool)this["Enabled"]); }
                set { this["Enabled"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("100")]
            public decimal Points
            {
                get { return ((decimal)this["Points"]); }
                set { this["Points"] = (value); }
            }
        }
        #endregion
    }
}

/*
 * A small tool window that holds the trace choices: whether to trace chart coastlines, whether to
 * trace depth soundings, and the least and greatest sounding depth. The two depth boxes keep each
 * other in order through their change handlers, and the soundings check box turns both boxes on or
 * off. The choices are loaded from per-user settings when the form is built, and saved each time
 * the window closes. Closing only hides the window, so one instance lives on and its public
 * controls stay readable.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// What an ENC or MCG trace follows: the charts' coastlines, their depth soundings between a
    /// least and a greatest depth (both excluded), or both.
    /// </summary>
    public class FormTileCacheTraceOptions : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Button buttonClose;
        /// <summary>
        /// Public so code outside the form can read the choices straight from the controls.
        /// </summary>
        public CheckBox xbTraceChartCoastline;
        public CheckBox xbTraceChartDepthSoundings;
        private Label labelMinDepth;
        private Label labelMaxDepth;
        public NumericUpDown nudMinDepth;
        public NumericUpDown nudMaxDepth;

        /// <summary>
        /// Per-user stored values for this form only, so its keys do not mix with other forms'
        /// settings.
        /// </summary>
        protected Settings formSettings = new Settings();

        public FormTileCacheTraceOptions()
        {
            InitializeComponent();
            // Setting the owner keeps this tool window above the main form.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves the settings, but every instance reloads them
            // afterwards.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Keeps the least depth below the greatest: the other box follows the one edited.
        /// </summary>
        private void Numeric_MinDepthChanged(object sender, EventArgs e)
        {
            // If the least depth is raised to 20 while the greatest is 20, the greatest becomes
            // 21. That raise fires Numeric_MaxDepthChanged, but 21 is above 20, so it changes
            // nothing and the two handlers do not loop.
            if (nudMinDepth.Value >= nudMaxDepth.Value)
            {
                nudMaxDepth.Value = Math.Min(nudMaxDepth.Maximum, nudMinDepth.Value + 1);
            }
        }

        private void Numeric_MaxDepthChanged(object sender, EventArgs e)
        {
            // If the greatest depth is lowered to 5 while the least is 5, the least becomes 4.
            // Because the greatest box has a Minimum of 1, the least depth can go no lower than 0.
            if (nudMaxDepth.Value <= nudMinDepth.Value)
            {
                nudMinDepth.Value = Math.Max(nudMinDepth.Minimum, nudMaxDepth.Value - 1);
            }
        }

        private void CheckBox_SoundingsChanged(object sender, EventArgs e)
        {
            // Depth limits only matter to the soundings trace, so the boxes are greyed out when it
            // is off.
            nudMinDepth.Enabled = xbTraceChartDepthSoundings.Checked;
            nudMaxDepth.Enabled = xbTraceChartDepthSoundings.Checked;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            // Reload throws away unsaved in-memory changes, so the controls show what was last
            // saved.
            formSettings.Reload();
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            xbTraceChartCoastline.Checked = formSettings.TraceCoastline;
            xbTraceChartDepthSoundings.Checked = formSettings.TraceDepthSoundings;
            // Stored values are clamped because NumericUpDown throws on a Value outside
            // Minimum..Maximum. The greatest depth is set before the least so the least can push
            // it up: stored 30 and 20 give a greatest of 20, then a least of 30, then a greatest
            // of 31.
            nudMaxDepth.Value = Math.Max(nudMaxDepth.Minimum, Math.Min(nudMaxDepth.Maximum, formSettings.MaxDepth));
            nudMinDepth.Value = Math.Max(nudMinDepth.Minimum, Math.Min(nudMinDepth.Maximum, formSettings.MinDepth));
            // CheckedChanged does not fire when the loaded value equals the current one, so
            // Enabled is brought in line by calling the handler directly.
            CheckBox_SoundingsChanged(null, null);
        }

        private void SaveFormSettings()
        {
            // A client never writes the settings.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // A minimized or maximized form does not report its normal position, so the state is
            // restored before Location is read.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.TraceCoastline = xbTraceChartCoastline.Checked;
            formSettings.TraceDepthSoundings = xbTraceChartDepthSoundings.Checked;
            formSettings.MinDepth = nudMinDepth.Value;
            formSettings.MaxDepth = nudMaxDepth.Value;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // Saving happens on every hide, so the stored choices follow each use of the window.
            SaveFormSettings();
            ClassHelp.Close(this);
            // The form is kept: the trace reads its choices while it is hidden.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        /// <summary>
        /// Saves first. Close then raises FormClosing, which Form_Closing also handles.
        /// </summary>
        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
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
            buttonClose = new Button();
            xbTraceChartCoastline = new CheckBox();
            xbTraceChartDepthSoundings = new CheckBox();
            labelMinDepth = new Label();
            labelMaxDepth = new Label();
            nudMinDepth = new NumericUpDown();
            nudMaxDepth = new NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)nudMinDepth).BeginInit();
            ((System.ComponentModel.ISupportInitialize)nudMaxDepth).BeginInit();
            SuspendLayout();
            //
            // xbTraceChartCoastline
            //
            xbTraceChartCoastline.AutoSize = true;
            xbTraceChartCoastline.Location = new Point(8, 8);
            xbTraceChartCoastline.Name = "xbTraceChartCoastline";
            xbTraceChartCoastline.Size = new Size(131, 17);
            xbTraceChartCoastline.TabIndex = 0;
            xbTraceChartCoastline.Text = "Trace chart &coastlines";
            xbTraceChartCoastline.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(xbTraceChartCoastline, "Follow the coastline (COALNE) lines of the open ENC and MCG charts.");
            //
            // xbTraceChartDepthSoundings
            //
            xbTraceChartDepthSoundings.AutoSize = true;
            xbTraceChartDepthSoundings.Location = new Point(8, 31);
            xbTraceChartDepthSoundings.Name = "xbTraceChartDepthSoundings";
            xbTraceChartDepthSoundings.Size = new Size(160, 17);
            xbTraceChartDepthSoundings.TabIndex = 1;
            xbTraceChartDepthSoundings.Text = "Trace chart depth &soundings";
            xbTraceChartDepthSoundings.UseVisualStyleBackColor = true;
            xbTraceChartDepthSoundings.CheckedChanged += CheckBox_SoundingsChanged;
            toolTip.SetToolTip(xbTraceChartDepthSoundings, "Follow the soundings deeper than the least depth and shallower than the greatest depth.");
            //
            // labelMinDepth
            //
            labelMinDepth.AutoSize = true;
            labelMinDepth.Location = new Point(24, 57);
            labelMinDepth.Name = "labelMinDepth";
            labelMinDepth.Size = new Size(78, 13);
            labelMinDepth.TabIndex = 2;
            labelMinDepth.Text = "&Least depth (m)";
            //
            // nudMinDepth
            //
            nudMinDepth.Location = new Point(130, 55);
            nudMinDepth.Maximum = new decimal(new int[] { 11000, 0, 0, 0 });
            nudMinDepth.Name = "nudMinDepth";
            nudMinDepth.Size = new Size(70, 20);
            nudMinDepth.TabIndex = 3;
            nudMinDepth.ValueChanged += Numeric_MinDepthChanged;
            //
            // labelMaxDepth
            //
            labelMaxDepth.AutoSize = true;
            labelMaxDepth.Location = new Point(24, 83);
            labelMaxDepth.Name = "labelMaxDepth";
            labelMaxDepth.Size = new Size(94, 13);
            labelMaxDepth.TabIndex = 4;
            labelMaxDepth.Text = "&Greatest depth (m)";
            //
            // nudMaxDepth
            //
            nudMaxDepth.Location = new Point(130, 81);
            nudMaxDepth.Maximum = new decimal(new int[] { 11000, 0, 0, 0 });
            nudMaxDepth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            nudMaxDepth.Name = "nudMaxDepth";
            nudMaxDepth.Size = new Size(70, 20);
            nudMaxDepth.TabIndex = 5;
            nudMaxDepth.Value = new decimal(new int[] { 20, 0, 0, 0 });
            nudMaxDepth.ValueChanged += Numeric_MaxDepthChanged;
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(212, 5);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 6;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormTileCacheTraceOptions
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(292, 110);
            Controls.Add(buttonClose);
            Controls.Add(nudMaxDepth);
            Controls.Add(labelMaxDepth);
            Controls.Add(nudMinDepth);
            Controls.Add(labelMinDepth);
            Controls.Add(xbTraceChartDepthSoundings);
            Controls.Add(xbTraceChartCoastline);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormTileCacheTraceOptions";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Tile Cache Trace Options";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((System.ComponentModel.ISupportInitialize)nudMinDepth).EndInit();
            ((System.ComponentModel.ISupportInitialize)nudMaxDepth).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// User-scoped settings with defaults: coastline tracing on, soundings tracing off, depths
        /// 0 to 20 m.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                // Values come back as object from the settings indexer and are cast to the
                // property's type.
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool TraceCoastline
            {
                get { return (bool)this["TraceCoastline"]; }
                set { this["TraceCoastline"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("False")]
            public bool TraceDepthSoundings
            {
                get { return (bool)this["TraceDepthSoundings"]; }
                set { this["TraceDepthSoundings"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("0")]
            public decimal MinDepth
            {
                get { return (decimal)this["MinDepth"]; }
                set { this["MinDepth"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("20")]
            public decimal MaxDepth
            {
                get { return (decimal)this["MaxDepth"]; }
                set { this["MaxDepth"] = value; }
            }
        }
    }
}

/*
 * Edits the route's line colour, width, dash, highlight, corner mark and sample background, with
 * formSettings as the single holder of the style. A control change goes through ChangeStyle, which
 * copies the control values into formSettings, and then ApplyStyle, which copies formSettings into
 * ClassRoute.style, rebuilds the pens and repaints the sample. The main form is then told to draw
 * a new overlay. The colour buttons write their colour into formSettings first and then take the
 * same path. LoadFormSettings fills the controls with loading set, so their change events do
 * nothing until one ApplyStyle runs at the end.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Route line style window: colour, width, dash, highlight and corner marks of the route.
    /// Every change goes at once into ClassRoute.style and the route pens, and is kept in the
    /// user settings. Closing only hides the window; FormFinalClose saves and really closes it.
    /// </summary>
    public class FormRouteLineStyle : Form
    {
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("LimeGreen")]
            public Color LineColor
            {
                get { return (Color)this["LineColor"]; }
                set { this["LineColor"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("3")]
            public int LineWidth
            {
                get { return (int)this["LineWidth"]; }
                set { this["LineWidth"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("Solid")]
            public DashStyle LineStyle
            {
                get { return (DashStyle)this["LineStyle"]; }
                set { this["LineStyle"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool BHighlight
            {
                get { return (bool)this["BHighlight"]; }
                set { this["BHighlight"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("White")]
            public Color HighlightColor
            {
                get { return (Color)this["HighlightColor"]; }
                set { this["HighlightColor"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("False")]
            public bool BDrawCorner
            {
                get { return (bool)this["BDrawCorner"]; }
                set { this["BDrawCorner"] = value; }
            }

            /// <summary>
            /// Stored as the text of the chosen corner item and copied as it is into
            /// ClassRoute.style.CornerType.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("Dot")]
            public string CornerType
            {
                get { return (string)this["CornerType"]; }
                set { this["CornerType"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("Blue")]
            public Color SampleBackColor
            {
                get { return (Color)this["SampleBackColor"]; }
                set { this["SampleBackColor"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private ColorDialog colorDialog;
        private Button buttonClose;
        private Button buttonColor;
        private Button buttonHighlightColor;
        private Button buttonSampleColor;
        private Label labelWidth;
        private Label labelDash;
        private NumericUpDown numericWidth;
        private ComboBox comboBoxDash;
        private CheckBox checkBoxHighlight;
        private CheckBox checkBoxCorner;
        private ComboBox comboBoxCorner;
        private PictureBox pictureBoxSample;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Set while the controls are filled from the settings, so their change events do not
        /// write back.
        /// </summary>
        private bool loading;

        public FormRouteLineStyle()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host upgrades and saves; LoadFormSettings then refreshes the controls and
            // the route style on every instance.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Copies the settings into the route style and rebuilds the route pens from it.
        /// </summary>
        private void ApplyStyle()
        {
            ClassRoute.style.LineColor = formSettings.LineColor;
            ClassRoute.style.LineWidth = formSettings.LineWidth;
            ClassRoute.style.LineStyle = formSettings.LineStyle;
            ClassRoute.style.bHighlight = formSettings.BHighlight;
            ClassRoute.style.HighlightColor = formSettings.HighlightColor;
            ClassRoute.style.bDrawCorner = formSettings.BDrawCorner;
            ClassRoute.style.CornerType = formSettings.CornerType;
            ClassRoute.style.SampleBackColor = formSettings.SampleBackColor;
            // SetStyle runs after all the field copies so the pens are built from the new values;
            // Invalidate then makes Sample_Paint draw with them.
            ClassRoute.SetStyle();
            pictureBoxSample.Invalidate();
        }

        private void ChangeStyle()
        {
            // Setting numericWidth first would otherwise write back the dash, highlight and corner
            // values still left in the controls from before the load.
            if (loading) return;
            // Colours are not read here; the colour buttons put them into formSettings before
            // calling this method.
            formSettings.LineWidth = (int)numericWidth.Value;
            formSettings.LineStyle = (DashStyle)comboBoxDash.SelectedItem;
            formSettings.BHighlight = checkBoxHighlight.Checked;
            formSettings.BDrawCorner = checkBoxCorner.Checked;
            formSettings.CornerType = (string)comboBoxCorner.SelectedItem;
            // The highlight colour button and the corner list are enabled only while their
            // checkbox is ticked.
            buttonHighlightColor.Enabled = checkBoxHighlight.Checked;
            comboBoxCorner.Enabled = checkBoxCorner.Checked;
            ApplyStyle();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Control_Changed(object sender, EventArgs e)
        {
            ChangeStyle();
        }

        private Color PickColor(Color color)
        {
            colorDialog.Color = color;
            if (colorDialog.ShowDialog(this) == DialogResult.OK)
                return colorDialog.Color;
            // Cancel returns the colour passed in, so the setting keeps its value, although
            // ChangeStyle still runs.
            return color;
        }

        private void Button_Color(object sender, EventArgs e)
        {
            formSettings.LineColor = PickColor(formSettings.LineColor);
            ChangeStyle();
        }

        private void Button_HighlightColor(object sender, EventArgs e)
        {
            formSettings.HighlightColor = PickColor(formSettings.HighlightColor);
            ChangeStyle();
        }

        private void Button_SampleColor(object sender, EventArgs e)
        {
            formSettings.SampleBackColor = PickColor(formSettings.SampleBackColor);
            ChangeStyle();
        }

        /// <summary>
        /// Two route legs drawn with the route's own pens and corner marks.
        /// </summary>
        private void Sample_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(ClassRoute.style.SampleBackColor);
            int w = pictureBoxSample.ClientSize.Width;
            int h = pictureBoxSample.ClientSize.Height;
            // Two legs meet at the top middle. With the designer size of 140 by 108 and a single
            // border, the client area is 138 by 106, so the legs run from (15, 91) to (69, 15) and
            // on to (123, 91).
            ClassRoute.Draw(g, 15, h - 15, w / 2, 15);
            ClassRoute.Draw(g, w / 2, 15, w - 15, h - 15);
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = Size;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, false);
            loading = true;
            // Clamps the stored width into the control's range of 1 to 10, because
            // NumericUpDown.Value rejects values outside it; a stored 15 shows as 10 and a stored
            // 0 as 1.
            numericWidth.Value = Math.Max(numericWidth.Minimum, Math.Min(numericWidth.Maximum, formSettings.LineWidth));
            // Assigning SelectedItem can raise SelectedIndexChanged, which reaches ChangeStyle but
            // stops at the loading check.
            comboBoxDash.SelectedItem = formSettings.LineStyle;
            checkBoxHighlight.Checked = formSettings.BHighlight;
            checkBoxCorner.Checked = formSettings.BDrawCorner;
            comboBoxCorner.SelectedItem = formSettings.CornerType;
            buttonHighlightColor.Enabled = checkBoxHighlight.Checked;
            comboBoxCorner.Enabled = checkBoxCorner.Checked;
            loading = false;
            // One ApplyStyle after the flag is cleared pushes the loaded settings into the route
            // style; the overlay is not asked to redraw here.
            ApplyStyle();
        }

        private void SaveFormSettings()
        {
            // Clients store nothing. ChangeStyle never saves, so on the host this Save and the one
            // in FormSettingsUpgrade are the only writes in this class.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // The close is cancelled and the window hidden, so the same instance keeps its
            // controls and settings for the next time it is shown.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            colorDialog = new ColorDialog();
            buttonClose = new Button();
            buttonColor = new Button();
            buttonHighlightColor = new Button();
            buttonSampleColor = new Button();
            labelWidth = new Label();
            labelDash = new Label();
            numericWidth = new NumericUpDown();
            comboBoxDash = new ComboBox();
            checkBoxHighlight = new CheckBox();
            checkBoxCorner = new CheckBox();
            comboBoxCorner = new ComboBox();
            pictureBoxSample = new PictureBox();
            ((ISupportInitialize)numericWidth).BeginInit();
            ((ISupportInitialize)pictureBoxSample).BeginInit();
            SuspendLayout();
            // 
            // buttonColor
            // 
            buttonColor.Location = new Point(8, 8);
            buttonColor.Name = "buttonColor";
            buttonColor.Size = new Size(90, 23);
            buttonColor.TabIndex = 0;
            buttonColor.Text = "Line &color...";
            toolTip.SetToolTip(buttonColor, "Select the route line color");
            buttonColor.UseVisualStyleBackColor = true;
            buttonColor.Click += Button_Color;
            // 
            // labelWidth
            // 
            labelWidth.AutoSize = true;
            labelWidth.Location = new Point(8, 42);
            labelWidth.Name = "labelWidth";
            labelWidth.TabIndex = 1;
            labelWidth.Text = "&Width";
            // 
            // numericWidth
            // 
            numericWidth.Location = new Point(56, 40);
            numericWidth.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            numericWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericWidth.Name = "numericWidth";
            numericWidth.Size = new Size(42, 20);
            numericWidth.TabIndex = 2;
            numericWidth.Value = new decimal(new int[] { 3, 0, 0, 0 });
            toolTip.SetToolTip(numericWidth, "Route line width in pixels");
            numericWidth.ValueChanged += Control_Changed;
            // 
            // labelDash
            // 
            labelDash.AutoSize = true;
            labelDash.Location = new Point(8, 70);
            labelDash.Name = "labelDash";
            labelDash.TabIndex = 3;
            labelDash.Text = "&Dash";
            // 
            // comboBoxDash
            // 
            comboBoxDash.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDash.Items.AddRange(new object[] { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot });
            comboBoxDash.Location = new Point(56, 67);
            comboBoxDash.Name = "comboBoxDash";
            comboBoxDash.Size = new Size(90, 21);
            comboBoxDash.TabIndex = 4;
            toolTip.SetToolTip(comboBoxDash, "Route line dash style");
            comboBoxDash.SelectedIndexChanged += Control_Changed;
            // 
            // checkBoxHighlight
            // 
            checkBoxHighlight.AutoSize = true;
            checkBoxHighlight.Location = new Point(8, 98);
            checkBoxHighlight.Name = "checkBoxHighlight";
            checkBoxHighlight.TabIndex = 5;
            checkBoxHighlight.Text = "&Highlight";
            toolTip.SetToolTip(checkBoxHighlight, "If checked, a wider band is drawn under the route line");
            checkBoxHighlight.UseVisualStyleBackColor = true;
            checkBoxHighlight.CheckedChanged += Control_Changed;
            // 
            // buttonHighlightColor
            // 
            buttonHighlightColor.Location = new Point(90, 94);
            buttonHighlightColor.Name = "buttonHighlightColor";
            buttonHighlightColor.Size = new Size(56, 23);
            buttonHighlightColor.TabIndex = 6;
            buttonHighlightColor.Text = "Color...";
            toolTip.SetToolTip(buttonHighlightColor, "Select the highlight color");
            buttonHighlightColor.UseVisualStyleBackColor = true;
            buttonHighlightColor.Click += Button_HighlightColor;
            // 
            // checkBoxCorner
            // 
            checkBoxCorner.AutoSize = true;
            checkBoxCorner.Location = new Point(8, 127);
            checkBoxCorner.Name = "checkBoxCorner";
            checkBoxCorner.TabIndex = 7;
            checkBoxCorner.Text = "C&orners";
            toolTip.SetToolTip(checkBoxCorner, "If checked, the route points are marked");
            checkBoxCorner.UseVisualStyleBackColor = true;
            checkBoxCorner.CheckedChanged += Control_Changed;
            // 
            // comboBoxCorner
            // 
            comboBoxCorner.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCorner.Items.AddRange(new object[] { "Dot", "O>", "Square", "\\/" });
            comboBoxCorner.Location = new Point(90, 124);
            comboBoxCorner.Name = "comboBoxCorner";
            comboBoxCorner.Size = new Size(56, 21);
            comboBoxCorner.TabIndex = 8;
            toolTip.SetToolTip(comboBoxCorner, "Route point mark");
            comboBoxCorner.SelectedIndexChanged += Control_Changed;
            // 
            // pictureBoxSample
            // 
            pictureBoxSample.BorderStyle = BorderStyle.FixedSingle;
            pictureBoxSample.Location = new Point(156, 8);
            pictureBoxSample.Name = "pictureBoxSample";
            pictureBoxSample.Size = new Size(140, 108);
            pictureBoxSample.TabIndex = 9;
            pictureBoxSample.TabStop = false;
            pictureBoxSample.Paint += Sample_Paint;
            // 
            // buttonSampleColor
            // 
            buttonSampleColor.Location = new Point(156, 122);
            buttonSampleColor.Name = "buttonSampleColor";
            buttonSampleColor.Size = new Size(90, 23);
            buttonSampleColor.TabIndex = 10;
            buttonSampleColor.Text = "&Background...";
            toolTip.SetToolTip(buttonSampleColor, "Select the sample background color");
            buttonSampleColor.UseVisualStyleBackColor = true;
            buttonSampleColor.Click += Button_SampleColor;
            // 
            // buttonClose
            // 
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(252, 122);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(44, 23);
            buttonClose.TabIndex = 11;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the dialog");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // FormRouteLineStyle
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(304, 153);
            Controls.Add(buttonColor);
            Controls.Add(labelWidth);
            Controls.Add(numericWidth);
            Controls.Add(labelDash);
            Controls.Add(comboBoxDash);
            Controls.Add(checkBoxHighlight);
            Controls.Add(buttonHighlightColor);
            Controls.Add(checkBoxCorner);
            Controls.Add(comboBoxCorner);
            Controls.Add(pictureBoxSample);
            Controls.Add(buttonSampleColor);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormRouteLineStyle";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Route Line Style";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ((ISupportInitialize)numericWidth).EndInit();
            ((ISupportInitialize)pictureBoxSample).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

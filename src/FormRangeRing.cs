/*
 * Presents the range ring settings dialog, whose values the plotter reads back through the public
 * getters. The nested Settings class holds the user-scoped values. LoadFormSettings reloads them
 * into the controls at construction and after FormSettingsUpgrade, and SaveFormSettings copies the
 * controls back and saves, except on a client. Colors and the static width go into formSettings as
 * soon as they change, the rest only at save. Any change enables Apply, which asks the main form
 * to redraw its overlay; a user close only hides the form, while FormFinalClose saves and then
 * closes it for real.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

namespace MarinePlotter
{
    public class FormRangeRing : System.Windows.Forms.Form
    {
		public enum RingType
		{
			FollowShip,
			LastFix,
			Fixed
		}

		/// <summary>
		/// Each property reads and writes the base indexer under a key equal to its own name, with
		/// the attribute string as its default.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("")]
			public ClassCoordinate VesselRingRadius {
				get {
					return ((ClassCoordinate)(this["VesselRingRadius"]));
				}
				set {
					this["VesselRingRadius"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("True")]
			public bool StaticRingText {
				get {
					return ((bool)(this["StaticRingText"]));
				}
				set {
					this["StaticRingText"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("1")]
			public decimal StaticRingWidth {
				get {
					return ((decimal)(this["StaticRingWidth"]));
				}
				set {
					this["StaticRingWidth"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("White")]
			public Color StaticRingColor {
				get {
					return ((Color)(this["StaticRingColor"]));
				}
				set {
					this["StaticRingColor"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("True")]
			public bool VesselRingText {
				get {
					return ((bool)(this["VesselRingText"]));
				}
				set {
					this["VesselRingText"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("1")]
			public decimal VesselRingCount {
				get {
					return ((decimal)(this["VesselRingCount"]));
				}
				set {
					this["VesselRingCount"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("1")]
			public decimal VesselRingWidth {
				get {
					return ((decimal)(this["VesselRingWidth"]));
				}
				set {
					this["VesselRingWidth"] = value;
				}
			}
			[global::System.Configuration.UserScopedSetting()]
			[global::System.Configuration.DefaultSettingValueAttribute("White")]
			public Color VesselRingColor {
				get {
					return ((Color)(this["VesselRingColor"]));
				}
				set {
					this["VesselRingColor"] = value;
				}
			}
		}

		private IContainer components;
		private Label labelWidth;
		private Button buttonClose;
		private ToolTip toolTip;
		private Button staticRingColor;
		private ColorDialog colorDialog;
		private CheckBox staticRingText;
		private NumericUpDown staticRingWidth;
		private Button buttonApply;
		private GroupBox groupBoxStatic;
		private GroupBox groupBoxVessel;
		private Label label2;
		private NumericUpDown vesselRingCount;
		private Button buttonVesselColor;
		private Label label1;
		private NumericUpDown vesselRingWidth;
		private CheckBox vesselRingText;

		/// <summary>
		/// Shared by every method here; the color getters read it directly, so a color picked in
		/// the dialog takes effect before any save.
		/// </summary>
		protected FormRangeRing.Settings formSettings = new FormRangeRing.Settings();

		/// <summary>
		/// Set only by FormFinalClose, it lets Form_Closing pass a user close through instead of
		/// turning it into a hide.
		/// </summary>
		private bool finalClose = false;

		public FormRangeRing()
        {
            InitializeComponent();
            // The main form owns this dialog, so Form_Closing can hand activation back to it after
            // hiding.
            Owner = ClassForms.formMarinePlotter;

            LoadFormSettings();
        }

		/// <summary>
		/// Upgrades and saves only on the host; every caller, host or client, then reloads the
		/// controls from formSettings.
		/// </summary>
		public void FormSettingsUpgrade()
		{
			// upgrade setting version
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();     // save upgraded version setting
			}

			LoadFormSettings();
		}


		private void CheckBox_TextChanged(object sender, EventArgs e)
		{
			buttonApply.Enabled = true;
		}

		/// <summary>
		/// Only sets the value in memory; it reaches storage at the next formSettings.Save, in
		/// SaveFormSettings or FormSettingsUpgrade.
		/// </summary>
		public void SetVesselRingRadius(ClassCoordinate radius)
        {
            // save for next form run
            formSettings.VesselRingRadius = radius;
        }

		public ClassCoordinate GetVesselRingRadius()
		{
			return formSettings.VesselRingRadius;
		}

		public int GetRingCount()
        {
            return (int)vesselRingCount.Value;
        }

        /// <summary>
        /// With vessel false, the default, each of these getters answers for the static rings; with
        /// true, for the vessel rings.
        /// </summary>
        public bool IsTextEnabled(bool vessel = false)
        {
            if (vessel)
                return vesselRingText.Checked;
            else
                return staticRingText.Checked;
		}

        /// <summary>
        /// Reads formSettings rather than a control, because no control holds the colors.
        /// </summary>
        public Color GetColor(bool vessel = false)
        {
            if (vessel)
                return formSettings.VesselRingColor;
            else
                return formSettings.StaticRingColor;
		}

        public int GetWidth(bool vessel = false)
        {
            if (vessel)
                return (int)vesselRingWidth.Value;
            else
                return (int)staticRingWidth.Value;
		}

		private void Numeric_WidthChanged(object sender, EventArgs e)
		{
			// The static width is stored at once, but the vessel width is stored only by
			// SaveFormSettings; changing the vessel width or count enables Apply through
			// CheckBox_TextChanged.
			formSettings.StaticRingWidth = staticRingWidth.Value;

			buttonApply.Enabled = true;
		}

		private void Button_VesselRingColor(object sender, EventArgs e)
		{
			colorDialog.Color = formSettings.VesselRingColor;
			// The dialog opens on the current color; Cancel leaves both the stored color and the
			// Apply button unchanged.
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				formSettings.VesselRingColor = colorDialog.Color;
				buttonApply.Enabled = true;
			}
		}

		private void Button_StaticRingColor(object sender, EventArgs e)
		{
			colorDialog.Color = formSettings.StaticRingColor;
			if (colorDialog.ShowDialog(this) == DialogResult.OK)
			{
				formSettings.StaticRingColor = colorDialog.Color;
				buttonApply.Enabled = true;
			}
		}

		private void Button_Apply(object sender, EventArgs e)
		{
			// Saves nothing; the redraw picks up the current values through the getters.
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			buttonApply.Enabled = false;
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		/// <summary>
		/// Setting a NumericUpDown value outside its Minimum and Maximum throws, so stored widths
		/// must lie in 1 to 20 and the count in 1 to 3. These assignments can raise the change
		/// handlers, which enable Apply and write the same static width back.
		/// </summary>
		private void LoadFormSettings()
		{
			formSettings.Reload();

			staticRingText.Checked   = formSettings.StaticRingText;
			staticRingWidth.Value    = formSettings.StaticRingWidth;
			vesselRingText.Checked	 = formSettings.VesselRingText;
			vesselRingWidth.Value	 = formSettings.VesselRingWidth;
			vesselRingCount.Value    = formSettings.VesselRingCount;
		}

		private void SaveFormSettings()
		{
			// never save from client, just use host settings
			if (ClassForms.formMarinePlotter.ThisIsClient())
				return;

			WindowState = FormWindowState.Normal;
			formSettings.StaticRingWidth = staticRingWidth.Value;
			formSettings.StaticRingText = staticRingText.Checked;

			formSettings.VesselRingCount = vesselRingCount.Value;
			formSettings.VesselRingWidth = vesselRingWidth.Value;
			formSettings.VesselRingText  = vesselRingText.Checked;

			// Colors and the vessel radius set earlier are written too, since Save stores all of
			// formSettings.
			formSettings.Save();
		}

		private void Form_Load(object sender, EventArgs e)
		{
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// a user close only hides the form; final, owner or application closes go through
			ClassHelp.Close(this, "");
			if (finalClose || e.CloseReason != CloseReason.UserClosing)
				return;
			// Cancelling keeps the form and its control values for the next show.
			e.Cancel = true;
			this.Hide();

			if (Owner != null)
				Owner.Activate();
			else
				Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
		}

		private void Form_Close(object sender, EventArgs e)
		{
			// invoke form's closing event
			Close();
		}

		public void FormFinalClose() // force close
		{
			// Save first, then close for real.
			SaveFormSettings();
			finalClose = true;
			// Close runs Form_Closing again, where finalClose now lets it through.
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
				components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// Static width is wired to Numeric_WidthChanged, while vessel width, count and both text
		/// boxes go to CheckBox_TextChanged; the numeric limits set here bound what GetWidth and
		/// GetRingCount return.
		/// </summary>
		private void InitializeComponent()
		{
			this.Padding = new Padding(2);
			this.components = new Container();
			this.labelWidth = new Label();
			this.buttonClose = new Button();
			this.toolTip = new ToolTip(this.components);
			this.staticRingColor = new Button();
			this.staticRingText = new CheckBox();
			this.staticRingWidth = new NumericUpDown();
			this.buttonApply = new Button();
			this.buttonVesselColor = new Button();
			this.vesselRingWidth = new NumericUpDown();
			this.vesselRingText = new CheckBox();
			this.vesselRingCount = new NumericUpDown();
			this.colorDialog = new ColorDialog();
			this.groupBoxStatic = new GroupBox();
			this.groupBoxVessel = new GroupBox();
			this.label2 = new Label();
			this.label1 = new Label();
			((ISupportInitialize)(this.staticRingWidth)).BeginInit();
			((ISupportInitialize)(this.vesselRingWidth)).BeginInit();
			((ISupportInitialize)(this.vesselRingCount)).BeginInit();
			this.groupBoxStatic.SuspendLayout();
			this.groupBoxVessel.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelWidth
			// 
			this.labelWidth.AutoSize = true;
			this.labelWidth.Location = new Point(39, 46);
			this.labelWidth.Name = "labelWidth";
			this.labelWidth.Size = new Size(35, 13);
			this.labelWidth.TabIndex = 1;
			this.labelWidth.Text = "&Width";
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = DialogResult.Cancel;
			this.buttonClose.Location = new Point(300, 12);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new Size(66, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the dialog.");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new EventHandler(this.Form_Close);
			// 
			// staticRingColor
			// 
			this.staticRingColor.DialogResult = DialogResult.Cancel;
			this.staticRingColor.Location = new Point(61, 15);
			this.staticRingColor.Name = "staticRingColor";
			this.staticRingColor.Size = new Size(66, 23);
			this.staticRingColor.TabIndex = 0;
			this.staticRingColor.Text = "&Color...";
			this.toolTip.SetToolTip(this.staticRingColor, "Open the range ring\r\ncolor selection dialog.");
			this.staticRingColor.UseVisualStyleBackColor = true;
			this.staticRingColor.Click += new EventHandler(this.Button_StaticRingColor);
			// 
			// staticRingText
			// 
			this.staticRingText.AutoSize = true;
			this.staticRingText.Checked = true;
			this.staticRingText.CheckState = CheckState.Checked;
			this.staticRingText.Location = new Point(80, 70);
			this.staticRingText.Name = "staticRingText";
			this.staticRingText.Size = new Size(47, 17);
			this.staticRingText.TabIndex = 3;
			this.staticRingText.Text = "&Text";
			this.toolTip.SetToolTip(this.staticRingText, "If checked, the ring text is drawn.");
			this.staticRingText.UseVisualStyleBackColor = true;
			this.staticRingText.CheckedChanged += new EventHandler(this.CheckBox_TextChanged);
			// 
			// staticRingWidth
			// 
			this.staticRingWidth.Location = new Point(80, 44);
			this.staticRingWidth.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
			this.staticRingWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.staticRingWidth.Name = "staticRingWidth";
			this.staticRingWidth.Size = new Size(47, 20);
			this.staticRingWidth.TabIndex = 2;
			this.toolTip.SetToolTip(this.staticRingWidth, "Ring width\r\n thickness");
			this.staticRingWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.staticRingWidth.ValueChanged += new EventHandler(this.Numeric_WidthChanged);
			// 
			// buttonApply
			// 
			this.buttonApply.Enabled = false;
			this.buttonApply.Location = new Point(228, 12);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new Size(66, 23);
			this.buttonApply.TabIndex = 3;
			this.buttonApply.Text = "&Apply...";
			this.toolTip.SetToolTip(this.buttonApply, "Apply the changes \r\nto the range rings.");
			this.buttonApply.UseVisualStyleBackColor = true;
			this.buttonApply.Click += new EventHandler(this.Button_Apply);
			// 
			// buttonVesselColor
			// 
			this.buttonVesselColor.DialogResult = DialogResult.Cancel;
			this.buttonVesselColor.Location = new Point(64, 23);
			this.buttonVesselColor.Name = "buttonVesselColor";
			this.buttonVesselColor.Size = new Size(66, 23);
			this.buttonVesselColor.TabIndex = 0;
			this.buttonVesselColor.Text = "&Color...";
			this.toolTip.SetToolTip(this.buttonVesselColor, "Open the vessel range ring \r\ncolor selection dialog.");
			this.buttonVesselColor.UseVisualStyleBackColor = true;
			this.buttonVesselColor.Click += new EventHandler(this.Button_VesselRingColor);
			// 
			// vesselRingWidth
			// 
			this.vesselRingWidth.Location = new Point(83, 78);
			this.vesselRingWidth.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
			this.vesselRingWidth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.vesselRingWidth.Name = "vesselRingWidth";
			this.vesselRingWidth.Size = new Size(47, 20);
			this.vesselRingWidth.TabIndex = 4;
			this.toolTip.SetToolTip(this.vesselRingWidth, "Vessel Ring \r\nline thickness.");
			this.vesselRingWidth.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.vesselRingWidth.ValueChanged += new EventHandler(this.CheckBox_TextChanged);
			// 
			// vesselRingText
			// 
			this.vesselRingText.AutoSize = true;
			this.vesselRingText.Checked = true;
			this.vesselRingText.CheckState = CheckState.Checked;
			this.vesselRingText.Location = new Point(83, 104);
			this.vesselRingText.Name = "vesselRingText";
			this.vesselRingText.Size = new Size(47, 17);
			this.vesselRingText.TabIndex = 5;
			this.vesselRingText.Text = "&Text";
			this.toolTip.SetToolTip(this.vesselRingText, "If checked, the \r\nring text is drawn.");
			this.vesselRingText.UseVisualStyleBackColor = true;
			this.vesselRingText.CheckedChanged += new EventHandler(this.CheckBox_TextChanged);
			// 
			// vesselRingCount
			// 
			this.vesselRingCount.Location = new Point(83, 52);
			this.vesselRingCount.Maximum = new decimal(new int[] { 3, 0, 0, 0 });
			this.vesselRingCount.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
			this.vesselRingCount.Name = "vesselRingCount";
			this.vesselRingCount.Size = new Size(47, 20);
			this.vesselRingCount.TabIndex = 2;
			this.toolTip.SetToolTip(this.vesselRingCount, "Number \r\nof vessel \r\nrange rings.");
			this.vesselRingCount.Value = new decimal(new int[] { 1, 0, 0, 0 });
			this.vesselRingCount.ValueChanged += new EventHandler(this.CheckBox_TextChanged);
			// 
			// colorDialog
			// 
			this.colorDialog.Color = Color.Silver;
			// 
			// groupBoxStatic
			// 
			this.groupBoxStatic.Controls.Add(this.staticRingColor);
			this.groupBoxStatic.Controls.Add(this.labelWidth);
			this.groupBoxStatic.Controls.Add(this.staticRingWidth);
			this.groupBoxStatic.Controls.Add(this.staticRingText);
			this.groupBoxStatic.Location = new Point(192, 46);
			this.groupBoxStatic.Name = "groupBoxStatic";
			this.groupBoxStatic.Size = new Size(174, 100);
			this.groupBoxStatic.TabIndex = 2;
			this.groupBoxStatic.TabStop = false;
			this.groupBoxStatic.Text = "&Static";
			// 
			// groupBoxVessel
			// 
			this.groupBoxVessel.Controls.Add(this.label2);
			this.groupBoxVessel.Controls.Add(this.vesselRingCount);
			this.groupBoxVessel.Controls.Add(this.buttonVesselColor);
			this.groupBoxVessel.Controls.Add(this.label1);
			this.groupBoxVessel.Controls.Add(this.vesselRingWidth);
			this.groupBoxVessel.Controls.Add(this.vesselRingText);
			this.groupBoxVessel.Location = new Point(12, 12);
			this.groupBoxVessel.Name = "groupBoxVessel";
			this.groupBoxVessel.Size = new Size(174, 134);
			this.groupBoxVessel.TabIndex = 1;
			this.groupBoxVessel.TabStop = false;
			this.groupBoxVessel.Text = "&Vessel (dynamic)";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new Point(33, 54);
			this.label2.Name = "label2";
			this.label2.Size = new Size(44, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "&Number";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new Point(42, 80);
			this.label1.Name = "label1";
			this.label1.Size = new Size(35, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "&Width";
			// 
			// FormRangeRing
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new Size(377, 158);
			this.Controls.Add(this.groupBoxVessel);
			this.Controls.Add(this.groupBoxStatic);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRangeRing";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = " Range Ring Settings";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
			this.Load += new EventHandler(this.Form_Load);
			this.HelpRequested += new HelpEventHandler(this.Help_Requested);
			((ISupportInitialize)(this.staticRingWidth)).EndInit();
			((ISupportInitialize)(this.vesselRingWidth)).EndInit();
			((ISupportInitialize)(this.vesselRingCount)).EndInit();
			this.groupBoxStatic.ResumeLayout(false);
			this.groupBoxStatic.PerformLayout();
			this.groupBoxVessel.ResumeLayout(false);
			this.groupBoxVessel.PerformLayout();
			this.ResumeLayout(false);
		}
	}
} // end namespace

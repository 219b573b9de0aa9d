using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Media;
using System.Windows.Forms;

namespace MarinePlotter
{
	public class FormVesselSettings : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Diagnostics.Process helpViewerProcess;

		private delegate void UpdateTrackInformationDelegate();

		private System.Windows.Forms.GroupBox groupBoxSymbol;
		public System.Windows.Forms.CheckBox checkBoxBlink;
		public System.Windows.Forms.RadioButton radioButtonScaled;
		public System.Windows.Forms.RadioButton radioButtonPosition;
		public System.Windows.Forms.RadioButton radioButtonConstant;
		private System.Windows.Forms.GroupBox groupBoxTrack;
		private System.Windows.Forms.Button buttonDefault;
		private System.Windows.Forms.NumericUpDown trackWidth;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button buttonTrackColor;
		private System.Windows.Forms.CheckBox checkBoxTrackEnabled;
		private System.Windows.Forms.Button buttonClear;
		private System.Windows.Forms.NumericUpDown trackMaxPoints;
		private System.Windows.Forms.Label labelMaxPoints;
		private System.Windows.Forms.ColorDialog colorDialog;
		private System.Windows.Forms.GroupBox groupBoxDimensions;
		private System.Windows.Forms.TextBox textBoxGPS;
		private System.Windows.Forms.Label labelGPS;
		private System.Windows.Forms.TextBox textBoxDraft;
		private System.Windows.Forms.Label labelDraft;
		private System.Windows.Forms.TextBox textBoxBeam;
		private System.Windows.Forms.Label labelBeam;
		private System.Windows.Forms.TextBox textBoxLength;
		private System.Windows.Forms.Label labelLength;
		private System.Windows.Forms.Label labelTotalPoints;
		private System.Windows.Forms.Label labelSegmentPoints;
		private System.Windows.Forms.Label labelSegments;
		private System.Windows.Forms.Button buttonRemove1;
		private System.Windows.Forms.NumericUpDown trackMaxSegments;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelVesselName;
		public System.Windows.Forms.TextBox textBoxVesselName;
		public System.Windows.Forms.RadioButton radioButtonBig;
		public System.Windows.Forms.RadioButton radioButtonSmall;
		public System.Windows.Forms.RadioButton radioButtonLarge;
		public System.Windows.Forms.RadioButton radioButtonMedium;
		public System.Windows.Forms.RadioButton radioButtonMark;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.Button buttonDepthAlarm;
		public System.Windows.Forms.Button buttonProximityAlarm;
		public System.Windows.Forms.Button buttonAnchorAlarm;
		private System.Windows.Forms.GroupBox groupBoxSogCogRotVector;
		private System.Windows.Forms.Button buttonVectorColor;
		public System.Windows.Forms.CheckBox checkBoxVectorEnabled;
		public System.Windows.Forms.NumericUpDown numericVectorLength;
		private System.Windows.Forms.Label labelLoaded;
		private System.Windows.Forms.Button buttonLoadOtherIcon;
		public System.Windows.Forms.RadioButton radioButtonOther;
		private System.Windows.Forms.OpenFileDialog openFileDialog;
		public System.Windows.Forms.CheckBox checkBoxCROT;
		private bool finalClose; // Set by FormFinalClose, so the close goes through

		public FormVesselSettings()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Owner = ClassForms.formMarinePlotter;

			LoadFormSettings();
		} // FormVesselSettings

		public void FormSettingsUpgrade()
		{
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();
			}

			LoadFormSettings();
		} // FormSettingsUpgrade

		//MARK: FormVesselSettings Public Methods
		public void UpdateTrackInformation()
		{
			if (labelSegmentPoints.InvokeRequired
			|| labelTotalPoints.InvokeRequired
			|| labelSegments.InvokeRequired
			|| buttonRemove1.InvokeRequired
			|| buttonClear.InvokeRequired)
			{
				UpdateTrackInformationDelegate d = new UpdateTrackInformationDelegate(UpdateTrackInformation);

				try
				{
					this.BeginInvoke(d);
				}
				catch (Exception error)
				{
					ClassErrors.Write("Error1991", this.Name, string.Format(".SetTrackTitle: Invoke failed ... {0}", error.Message));
				}

				return;
			}

			int segments = ClassTrack.GetSegmentCount();
			int segmentPoints = ClassTrack.GetCurrentPointCount();
			int totalPoints = ClassTrack.GetTotalPointCount();

			buttonRemove1.Enabled = segments > 1;
			buttonClear.Enabled = segments > 0;
            labelSegments.Text = segments.ToString();
            labelSegments.Refresh();
            labelSegmentPoints.Text = segmentPoints.ToString();
            labelSegmentPoints.Refresh();
            labelTotalPoints.Text = totalPoints.ToString();
            labelTotalPoints.Refresh();
        } // UpdateTrackInformation

        public void ClearTrackData(bool all)
		{
			ClassTrack.Clear(all);
			if (all == true)
			{
				buttonClear.Enabled = false;
				labelSegmentPoints.Text = "";
				labelTotalPoints.Text = "";
				labelSegments.Text = "";
			}
			else
			{
				UpdateData();
			}
		} // ClearTrackData

		public void DisableTrack()
		{
			checkBoxTrackEnabled.Checked = false;
			ClassTrack.BEnabled = false;
		} // DisableTrack

		public float GetLength()
		{
			try
			{
				return float.Parse(textBoxLength.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				ClassErrors.Write("Error1992", this.Name, string.Format(".GetLength ... {0}", error.Message));
			}

			return 1f;
		} // GetLength

		public float GetBeam()
		{
			try
			{
				return float.Parse(textBoxBeam.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				ClassErrors.Write("Error1993", this.Name, string.Format(".GetBeam ... {0}", error.Message));
			}

			return 1f;
		} // GetBeam

		public float GetDraft()
		{
			try
			{
				return float.Parse(textBoxDraft.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				ClassErrors.Write("Error1994", this.Name, string.Format(".GetDraft ... {0}", error.Message));
			}

			return 1f;
		} // GetDraft

		public float GetGpsFromBow()
		{
			string gps = textBoxGPS.Text;

			int comma = gps.IndexOf(',');
			if (comma < 0)
			{
				return GetLength() / 2f;
			}

			gps = gps.Substring(0, comma).Trim();
			if (string.IsNullOrWhiteSpace(gps))
			{
				return GetLength() / 2f;
			}

			try
			{
				return float.Parse(gps, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				ClassErrors.Write("Error1995", this.Name, string.Format(".GetGPS position ... {0}", error.Message));
			}

			return GetLength() / 2f;
		} // GetGpsFromBow

		public float GetGpsFromPort()
		{
			string gps = textBoxGPS.Text;

			int comma = gps.IndexOf(',');
			if (comma < 0)
			{
				return GetBeam() / 2f;
			}

			gps = gps.Substring(comma + 1).Trim();
			if (string.IsNullOrWhiteSpace(gps))
			{
				return GetBeam() / 2f;
			}

			try
			{
				return float.Parse(gps, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				ClassErrors.Write("Error1996", this.Name, string.Format(".GetGPS position ... {0}", error.Message));
			}

			return GetBeam() / 2f;
		} // GetGpsFromPort

		public Color GetVectorColor()
		{
			return formSettings.VectorColor;
		} // GetVectorColor

		//MARK: FormVesselSettings Private Methods
		private void UpdateData()
		{
			int segments = ClassTrack.GetSegmentCount();

			buttonRemove1.Enabled = (segments > 1);
			buttonClear.Enabled = (segments > 0);
			labelSegments.Text = segments.ToString();
			labelSegmentPoints.Text = ClassTrack.GetCurrentPointCount().ToString();
			labelTotalPoints.Text = ClassTrack.GetTotalPointCount().ToString();
		} // UpdateData

		private void LoadIcon(string pathname)
		{
			string iconA;
			string iconB;

			radioButtonOther.Enabled = false;
			labelLoaded.Hide();

			if (pathname.ToUpper().Contains("-W.ICO"))
			{
				string file = pathname.Substring(0, pathname.ToUpper().LastIndexOf("-W.ICO"));
				iconA = file + "-W.ico";
				iconB = file + "-B.ico";
			}
			else if (pathname.ToUpper().Contains("-B.ICO"))
			{
				string file = pathname.Substring(0, pathname.ToUpper().LastIndexOf("-B.ICO"));
				iconA = file + "-W.ico";
				iconB = file + "-B.ico";
			}
			else
			{
				iconA = pathname;
				iconB = pathname;
			}

			if (!LoadIconW(iconA)) { return; }
			if (!LoadIconB(iconB)) { return; }

			radioButtonOther.Enabled = true;
			labelLoaded.Show();
		} // LoadIcon

		private bool LoadIconW(string FileW)
		{
			Icon iconNew;

			try
			{
				iconNew = Icon.ExtractAssociatedIcon(FileW);
			}
			catch (Exception error)
			{
				MessageBox.Show(this, string.Format("{0}\r\n\r\n", FileW) + error.Message, "Could not load the icon.");
				ClassForms.formMarinePlotter.iconShipCW4 = null;
				return false;
			}

			ClassForms.formMarinePlotter.iconShipCW4 = iconNew;
			formSettings.FileW = FileW;

			return true;
		} // LoadIconW

		private bool LoadIconB(string FileB)
		{
			Icon iconNew;

			try
			{
				iconNew = Icon.ExtractAssociatedIcon(FileB);
			}
			catch (Exception error)
			{
				MessageBox.Show(this, string.Format("{0}\r\n\r\n", FileB) + error.Message, "Could not load the icon.");
				ClassForms.formMarinePlotter.iconShipCB4 = null;
				return false;
			}

			ClassForms.formMarinePlotter.iconShipCB4 = iconNew;
			formSettings.FileB = FileB;

			return true;
		} // LoadIconB

		private void Vessel_Length(object sender, EventArgs e)
		{
			if (CheckValue(textBoxLength))
			{
				if (radioButtonScaled.Checked)
				{
					ClassForms.formMarinePlotter.SetGpsVesselSymbol();
				}
			}
		} // Vessel_Length

		private void Vessel_Beam(object sender, EventArgs e)
		{
			CheckValue(textBoxBeam);
		} // Vessel_Beam

		private void Vessel_Draft(object sender, EventArgs e)
		{
			CheckValue(textBoxDraft);
		} // Vessel_Draft

		private void Vessel_GPS(object sender, EventArgs e)
		{
			CheckValues(textBoxGPS);
		} // Vessel_GPS

		private bool CheckValues(TextBox tb)
		{
			string values = tb.Text;
			if (string.IsNullOrWhiteSpace(values))
			{
				return false;
			}

			int comma = values.IndexOf(',');
			if (comma < 0)
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			string valueA = values.Substring(0, comma).Trim();
			string valueB = values.Substring(comma + 1).Trim();

			if (string.IsNullOrWhiteSpace(valueA))
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			if (string.IsNullOrWhiteSpace(valueB))
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			float gpsBow;
			try
			{
				gpsBow = float.Parse(valueA, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			float length;
			try
			{
				length = float.Parse(textBoxLength.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				tb.BackColor = Color.LightPink;
				SystemSounds.Beep.Play();
				MessageBox.Show(this, error.Message, "Vessel length not specified");
				return false;
			}

			if ((gpsBow < 1) || (gpsBow > length))
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			float gpsPort;
			try
			{
				gpsPort = float.Parse(valueB, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			float beam;
			try
			{
				beam = float.Parse(textBoxBeam.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception error)
			{
				tb.BackColor = Color.LightPink;
				SystemSounds.Beep.Play();
				MessageBox.Show(this, error.Message, "Vessel beam not specified");
				return false;
			}

			if ((gpsPort < 1) || (gpsPort > beam))
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			tb.BackColor = Color.White;
			return true;
		} // CheckValues

		private bool CheckValue(TextBox tb)
		{
			string text = tb.Text;

			float result;
			try
			{
				result = float.Parse(text, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}
			if (result < 1)
			{
				SystemSounds.Beep.Play();
				tb.BackColor = Color.LightPink;
				return false;
			}

			tb.BackColor = Color.White;
			return true;
		} // CheckValue

		private void Button_VesselChanged(object sender, EventArgs e)
		{
			if (radioButtonScaled.Checked)
			{
				if (!CheckValue(textBoxLength)) return;
				if (!CheckValue(textBoxBeam)) return;
				if (!CheckValue(textBoxDraft)) return;
				if (!CheckValues(textBoxGPS)) return;
			}

			ClassForms.formMarinePlotter.SetGpsVesselSymbol();
		} // Button_VesselChanged

		private void Button_AlarmAnchor(object sender, EventArgs e)
		{
			ClassForms.formAlarmAnchor.Activate();
			ClassForms.formAlarmAnchor.Show();
		} // Button_AlarmAnchor

		private void Button_AlarmProximity(object sender, EventArgs e)
		{
			ClassForms.formAlarmProximity.Activate();
			ClassForms.formAlarmProximity.Show();
		} // Button_AlarmProximity

		private void Button_AlarmDepth(object sender, EventArgs e)
		{
			ClassForms.formAlarmDepth.Activate();
			ClassForms.formAlarmDepth.Show();
		} // Button_AlarmDepth

		private void Button_VectorColor(object sender, EventArgs e)
		{
			colorDialog.Color = formSettings.VectorColor;
			DialogResult result = colorDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				formSettings.VectorColor = colorDialog.Color;
			}
		} // Button_VectorColor

		private void Button_VectorLength(object sender, EventArgs e)
		{
			formSettings.VectorLength = numericVectorLength.Value;
		} // Button_VectorLength

		private void Button_VectorEnabled(object sender, EventArgs e)
		{
			formSettings.VectorEnabled = checkBoxVectorEnabled.Checked;
		} // Button_VectorEnabled

		private void Button_LoadOtherIcon(object sender, EventArgs eventArgs)
		{
			openFileDialog.InitialDirectory = ClassRegistry.GetMarinePlotterDataFolder();
			DialogResult result = openFileDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				bool selected = radioButtonOther.Checked;
				if (selected)
				{
					radioButtonMark.Checked = true;
				}

				string pathname = openFileDialog.FileName;
				LoadIcon(pathname);

				if (selected)
				{
					radioButtonOther.Checked = selected;
				}
			}
		} // Button_LoadOtherIcon

		private void Track_MaxSegments(object sender, EventArgs e)
		{
			formSettings.TrackMaxSegments = (decimal)(int)trackMaxSegments.Value;
			ClassTrack.maxSegments = (decimal)(int)trackMaxSegments.Value;
		} // Track_MaxSegments

		private void Track_MaxPointsChanged(object sender, EventArgs e)
		{
			formSettings.TrackMaxPoints = (decimal)(int)trackMaxPoints.Value;
			ClassTrack.maxPoints = (decimal)(int)trackMaxPoints.Value;
		} // Track_MaxPointsChanged

		private void Track_EnabledChanged(object sender, EventArgs e)
		{
			formSettings.BTrackEnabled = checkBoxTrackEnabled.Checked;
			ClassTrack.BEnabled = checkBoxTrackEnabled.Checked;
			ClassTrack.CreateSegment();
		} // Track_EnabledChanged

		private void Track_WidthChanged(object sender, EventArgs e)
		{
			ClassTrack.SetWidth((int)trackWidth.Value);
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
		} // Track_WidthChanged

		private void Track_ColorChanged(object sender, EventArgs e)
		{
			colorDialog.Color = formSettings.TrackColor;
			DialogResult result = colorDialog.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				formSettings.TrackColor = colorDialog.Color;
				ClassTrack.SetColor(colorDialog.Color);
			}
		} // Track_ColorChanged

		private void Track_Default(object sender, EventArgs e)
		{
			ClassTrack.UseDefaultPen();
		} // Track_Default

		private void Track_Clear(object sender, EventArgs e)
		{
			DialogResult result = MessageBox.Show(this, "Do you really want to erase the vessel track?", "Verify: Clear the vessel track line", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.No)
			{
				return;
			}

			ClearTrackData(true);
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
		} // Track_Clear

		private void Track_RemoveFirstSegment(object sender, EventArgs e)
		{
			ClearTrackData(false);
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
		} // Track_RemoveFirstSegment

		//MARK: Window Events
		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		} // Help_Requested

		private void LoadFormSettings()
		{
			formSettings.Reload();

			checkBoxBlink.Checked = formSettings.Blink;

			textBoxVesselName.Text = ClassRegistry.GetVesselName();

			if (!string.IsNullOrWhiteSpace(formSettings.FileW))
			{
				LoadIcon(formSettings.FileW);
			}
			else if (!string.IsNullOrWhiteSpace(formSettings.FileB))
			{
				LoadIcon(formSettings.FileB);
			}

			switch (formSettings.VesselIndex)
			{
				case -3:
					radioButtonConstant.Checked = true;
					break;
				case -2:
					radioButtonPosition.Checked = true;
					break;
				case -1:
					radioButtonScaled.Checked = true;
					break;
				case 5:
					radioButtonOther.Checked = true;
					break;
				case 4:
					radioButtonBig.Checked = true;
					break;
				case 3:
					radioButtonLarge.Checked = true;
					break;
				case 2:
					radioButtonMedium.Checked = true;
					break;
				case 1:
					radioButtonSmall.Checked = true;
					break;
				default:
					radioButtonMark.Checked = true;
					break;
			}

			checkBoxCROT.Checked = formSettings.BCROT;
			checkBoxVectorEnabled.Checked = formSettings.VectorEnabled;
			numericVectorLength.Value = formSettings.VectorLength;

			checkBoxTrackEnabled.Checked = formSettings.BTrackEnabled;
			trackMaxSegments.Value = formSettings.TrackMaxSegments;
			trackMaxPoints.Value = formSettings.TrackMaxPoints;
			trackWidth.Value = formSettings.TrackWidth;
			colorDialog.Color = formSettings.TrackColor;
			ClassTrack.SetColor(colorDialog.Color);

			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				checkBoxTrackEnabled.Enabled = false;
				checkBoxTrackEnabled.Checked = false;
			}

			ClassTrack.BEnabled = checkBoxTrackEnabled.Checked;
			ClassTrack.maxSegments = (decimal)(int)trackMaxSegments.Value;
			ClassTrack.maxPoints = (decimal)(int)trackMaxPoints.Value;

			ClassForms.formMarinePlotter.SetGpsVesselSymbol();

			textBoxLength.Text = formSettings.VesselLength.ToString("F2", CultureInfo.InvariantCulture);
			textBoxBeam.Text = formSettings.VesselBeam.ToString("F2", CultureInfo.InvariantCulture);
			textBoxDraft.Text = formSettings.VesselDraft.ToString("F2", CultureInfo.InvariantCulture);
			textBoxGPS.Text = formSettings.VesselGPS;

			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, true);
		} // LoadFormSettings

		private void SaveFormSettings()
		{
			if (ClassForms.formMarinePlotter.ThisIsClient()) // don't save when just a client to another host
			{
				return;
			}

			WindowState = FormWindowState.Normal;

			ClassRegistry.SetVesselName(textBoxVesselName.Text);

			try
			{
				formSettings.VesselLength = float.Parse(textBoxLength.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				formSettings.VesselLength = 0f;
			}

			try
			{
				formSettings.VesselBeam = float.Parse(textBoxBeam.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				formSettings.VesselBeam = 0f;
			}

			try
			{
				formSettings.VesselDraft = float.Parse(textBoxDraft.Text, CultureInfo.InvariantCulture);
			}
			catch (Exception)
			{
				formSettings.VesselDraft = 0f;
			}

			formSettings.VesselGPS = textBoxGPS.Text;

			if (radioButtonConstant.Checked)
			{
				formSettings.VesselIndex = -3;
			}
			else if (radioButtonPosition.Checked)
			{
				formSettings.VesselIndex = -2;
			}
			else if (radioButtonScaled.Checked)
			{
				formSettings.VesselIndex = -1;
			}
			else if (radioButtonMark.Checked)
			{
				formSettings.VesselIndex = 0;
			}
			else if (radioButtonSmall.Checked)
			{
				formSettings.VesselIndex = 1;
			}
			else if (radioButtonMedium.Checked)
			{
				formSettings.VesselIndex = 2;
			}
			else if (radioButtonLarge.Checked)
			{
				formSettings.VesselIndex = 3;
			}
			else if (radioButtonOther.Checked)
			{
				formSettings.VesselIndex = 5;
			}
			else
			{
				formSettings.VesselIndex = 4;
			}

			formSettings.Blink = checkBoxBlink.Checked;
			formSettings.BCROT = checkBoxCROT.Checked;

			formSettings.BTrackEnabled = checkBoxTrackEnabled.Checked;
			formSettings.TrackMaxSegments = trackMaxSegments.Value;
			formSettings.TrackMaxPoints = trackMaxPoints.Value;
			formSettings.TrackWidth = trackWidth.Value;

			formSettings.FormLocation = Location;
			formSettings.Save();
		} // SaveFormSettings

		private void Form_Load(object sender, EventArgs e)
		{
		} // Form_Load

		private void Form_Cancel(object sender, EventArgs e)
		{
			Close();
		} // Form_Cancel

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			if (finalClose || e.CloseReason != CloseReason.UserClosing)
				return;

			e.Cancel = true;
			this.Hide();

			if (Owner != null)
			{
				Owner.Activate();
			}
			else
			{
				System.Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
			}
		} // Form_Closing

		public void FormFinalClose()
		{
			SaveFormSettings();
			finalClose = true;
			Close();
		} // FormFinalClose

		private void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				UpdateData();
			}
		} // Form_VisibleChanged

		//MARK: FormSettings
		protected sealed class Settings : ClassSettings
		{
			[UserScopedSettingAttribute]
			[DefaultSettingValue("True")]
			public bool Blink
			{
				get { return ((bool)this["Blink"]); }
				set { this["Blink"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("False")]
			public bool BCROT
			{
				get { return ((bool)this["BCROT"]); }
				set { this["BCROT"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("1")]
			public int VesselIndex
			{
				get { return ((int)this["VesselIndex"]); }
				set { this["VesselIndex"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("")]
			public string FileW
			{
				get { return ((string)(this["FileW"])); }
				set { this["FileW"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("")]
			public string FileB
			{
				get { return ((string)(this["FileB"])); }
				set { this["FileB"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("False")]
			public bool BTrackEnabled
			{
				get { return ((bool)this["BTrackEnabled"]); }
				set { this["BTrackEnabled"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("True")]
			public bool BStepSizeAutomatic
			{
				get { return ((bool)this["BStepSizeAutomatic"]); }
				set { this["BStepSizeAutomatic"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("100")]
			public decimal TrackMaxSegments
			{
				get { return ((decimal)this["TrackMaxSegments"]); }
				set { this["TrackMaxSegments"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("1000")]
			public decimal TrackMaxPoints
			{
				get { return ((decimal)this["TrackMaxPoints"]); }
				set { this["TrackMaxPoints"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("1")]
			public decimal TrackWidth
			{
				get { return ((decimal)this["TrackWidth"]); }
				set { this["TrackWidth"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("White")]
			public Color TrackColor
			{
				get { return ((Color)this["TrackColor"]); }
				set { this["TrackColor"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("False")]
			public bool VectorEnabled
			{
				get { return ((bool)this["VectorEnabled"]); }
				set { this["VectorEnabled"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("1")]
			public decimal VectorLength
			{
				get { return ((decimal)this["VectorLength"]); }
				set { this["VectorLength"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("Orange")]
			public Color VectorColor
			{
				get { return ((Color)this["VectorColor"]); }
				set { this["VectorColor"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("0.002")]
			public string StepSizeStationary
			{
				get { return ((string)(this["StepSizeStationary"])); }
				set { this["StepSizeStationary"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("0.01")]
			public string StepSizeUnderway
			{
				get { return ((string)(this["StepSizeUnderway"])); }
				set { this["StepSizeUnderway"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("11")]
			public float VesselLength
			{
				get { return ((float)this["VesselLength"]); }
				set { this["VesselLength"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("3.3")]
			public float VesselBeam
			{
				get { return ((float)this["VesselBeam"]); }
				set { this["VesselBeam"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("1.8")]
			public float VesselDraft
			{
				get { return ((float)this["VesselDraft"]); }
				set { this["VesselDraft"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("9,3")]
			public string VesselGPS
			{
				get { return ((string)(this["VesselGPS"])); }
				set { this["VesselGPS"] = value; }
			}

			[UserScopedSettingAttribute]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return ((Point)this["FormLocation"]); }
				set { this["FormLocation"] = value; }
			}
		} // Settings

		protected Settings formSettings = new Settings();

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		} // Dispose

		private void InitializeComponent()
		{
			this.Padding = new System.Windows.Forms.Padding(2);

			components = new System.ComponentModel.Container();
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxBlink = new System.Windows.Forms.CheckBox();
			this.buttonDefault = new System.Windows.Forms.Button();
			this.trackWidth = new System.Windows.Forms.NumericUpDown();
			this.buttonTrackColor = new System.Windows.Forms.Button();
			this.checkBoxTrackEnabled = new System.Windows.Forms.CheckBox();
			this.buttonClear = new System.Windows.Forms.Button();
			this.trackMaxPoints = new System.Windows.Forms.NumericUpDown();
			this.textBoxLength = new System.Windows.Forms.TextBox();
			this.textBoxBeam = new System.Windows.Forms.TextBox();
			this.textBoxDraft = new System.Windows.Forms.TextBox();
			this.textBoxGPS = new System.Windows.Forms.TextBox();
			this.radioButtonConstant = new System.Windows.Forms.RadioButton();
			this.radioButtonPosition = new System.Windows.Forms.RadioButton();
			this.groupBoxSymbol = new System.Windows.Forms.GroupBox();
			this.labelLoaded = new System.Windows.Forms.Label();
			this.buttonLoadOtherIcon = new System.Windows.Forms.Button();
			this.radioButtonOther = new System.Windows.Forms.RadioButton();
			this.radioButtonBig = new System.Windows.Forms.RadioButton();
			this.radioButtonSmall = new System.Windows.Forms.RadioButton();
			this.radioButtonLarge = new System.Windows.Forms.RadioButton();
			this.radioButtonMedium = new System.Windows.Forms.RadioButton();
			this.radioButtonMark = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonScaled = new System.Windows.Forms.RadioButton();
			this.groupBoxTrack = new System.Windows.Forms.GroupBox();
			this.trackMaxSegments = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.buttonRemove1 = new System.Windows.Forms.Button();
			this.labelTotalPoints = new System.Windows.Forms.Label();
			this.labelSegmentPoints = new System.Windows.Forms.Label();
			this.labelSegments = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.labelMaxPoints = new System.Windows.Forms.Label();
			this.groupBoxDimensions = new System.Windows.Forms.GroupBox();
			this.labelGPS = new System.Windows.Forms.Label();
			this.labelDraft = new System.Windows.Forms.Label();
			this.labelBeam = new System.Windows.Forms.Label();
			this.labelLength = new System.Windows.Forms.Label();
			this.buttonAnchorAlarm = new System.Windows.Forms.Button();
			this.buttonProximityAlarm = new System.Windows.Forms.Button();
			this.buttonDepthAlarm = new System.Windows.Forms.Button();
			this.checkBoxVectorEnabled = new System.Windows.Forms.CheckBox();
			this.numericVectorLength = new System.Windows.Forms.NumericUpDown();
			this.checkBoxCROT = new System.Windows.Forms.CheckBox();
			this.helpViewerProcess = new System.Diagnostics.Process();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.labelVesselName = new System.Windows.Forms.Label();
			this.textBoxVesselName = new System.Windows.Forms.TextBox();
			this.groupBoxSogCogRotVector = new System.Windows.Forms.GroupBox();
			this.buttonVectorColor = new System.Windows.Forms.Button();
			this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.trackWidth)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trackMaxPoints)).BeginInit();
			this.groupBoxSymbol.SuspendLayout();
			this.groupBoxTrack.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackMaxSegments)).BeginInit();
			this.groupBoxDimensions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericVectorLength)).BeginInit();
			this.groupBoxSogCogRotVector.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(341, 0);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(51, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Cancel);
			// 
			// checkBoxBlink
			// 
			this.checkBoxBlink.AutoSize = true;
			this.checkBoxBlink.Checked = true;
			this.checkBoxBlink.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxBlink.Location = new System.Drawing.Point(19, 24);
			this.checkBoxBlink.Name = "checkBoxBlink";
			this.checkBoxBlink.Size = new System.Drawing.Size(88, 17);
			this.checkBoxBlink.TabIndex = 0;
			this.checkBoxBlink.Text = "&Blink position";
			this.toolTip.SetToolTip(this.checkBoxBlink, "Blink/Flash to \r\nenhance visibility");
			this.checkBoxBlink.UseVisualStyleBackColor = true;
			// 
			// buttonDefault
			// 
			this.buttonDefault.Location = new System.Drawing.Point(147, 40);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(67, 23);
			this.buttonDefault.TabIndex = 10;
			this.buttonDefault.Text = "&IHO track";
			this.toolTip.SetToolTip(this.buttonDefault, "Set the track to \r\nthe IHO standard \r\ncolor = \"PSTRK\" \r\nwidth = 1");
			this.buttonDefault.UseVisualStyleBackColor = true;
			this.buttonDefault.Click += new System.EventHandler(this.Track_Default);
			// 
			// trackWidth
			// 
			this.trackWidth.Location = new System.Drawing.Point(73, 127);
			this.trackWidth.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.trackWidth.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.trackWidth.Name = "trackWidth";
			this.trackWidth.Size = new System.Drawing.Size(60, 20);
			this.trackWidth.TabIndex = 9;
			this.toolTip.SetToolTip(this.trackWidth, "Track line width.");
			this.trackWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.trackWidth.ValueChanged += new System.EventHandler(this.Track_WidthChanged);
			// 
			// buttonTrackColor
			// 
			this.buttonTrackColor.Location = new System.Drawing.Point(147, 66);
			this.buttonTrackColor.Name = "buttonTrackColor";
			this.buttonTrackColor.Size = new System.Drawing.Size(67, 23);
			this.buttonTrackColor.TabIndex = 11;
			this.buttonTrackColor.Text = "&Color...";
			this.toolTip.SetToolTip(this.buttonTrackColor, "Track line color.");
			this.buttonTrackColor.UseVisualStyleBackColor = true;
			this.buttonTrackColor.Click += new System.EventHandler(this.Track_ColorChanged);
			// 
			// checkBoxTrackEnabled
			// 
			this.checkBoxTrackEnabled.AutoSize = true;
			this.checkBoxTrackEnabled.Location = new System.Drawing.Point(15, 44);
			this.checkBoxTrackEnabled.Name = "checkBoxTrackEnabled";
			this.checkBoxTrackEnabled.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.checkBoxTrackEnabled.Size = new System.Drawing.Size(65, 17);
			this.checkBoxTrackEnabled.TabIndex = 3;
			this.checkBoxTrackEnabled.Text = "&Enabled";
			this.toolTip.SetToolTip(this.checkBoxTrackEnabled, "If checked, GPS (lat,lon)\r\nis graphically tracked.");
			this.checkBoxTrackEnabled.UseVisualStyleBackColor = true;
			this.checkBoxTrackEnabled.CheckedChanged += new System.EventHandler(this.Track_EnabledChanged);
			// 
			// buttonClear
			// 
			this.buttonClear.Enabled = false;
			this.buttonClear.Location = new System.Drawing.Point(147, 124);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(67, 23);
			this.buttonClear.TabIndex = 13;
			this.buttonClear.Text = "Clear...";
			this.toolTip.SetToolTip(this.buttonClear, "Clear/Erase \r\nall segments.");
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.Track_Clear);
			// 
			// trackMaxPoints
			// 
			this.trackMaxPoints.Location = new System.Drawing.Point(73, 98);
			this.trackMaxPoints.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.trackMaxPoints.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.trackMaxPoints.Name = "trackMaxPoints";
			this.trackMaxPoints.Size = new System.Drawing.Size(59, 20);
			this.trackMaxPoints.TabIndex = 7;
			this.toolTip.SetToolTip(this.trackMaxPoints, "Maximum points per segment.");
			this.trackMaxPoints.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.trackMaxPoints.ValueChanged += new System.EventHandler(this.Track_MaxPointsChanged);
			// 
			// textBoxLength
			// 
			this.textBoxLength.Location = new System.Drawing.Point(55, 23);
			this.textBoxLength.Name = "textBoxLength";
			this.textBoxLength.Size = new System.Drawing.Size(39, 20);
			this.textBoxLength.TabIndex = 1;
			this.textBoxLength.Text = "10";
			this.toolTip.SetToolTip(this.textBoxLength, "Vessel length in meters");
			this.textBoxLength.WordWrap = false;
			this.textBoxLength.TextChanged += new System.EventHandler(this.Vessel_Length);
			// 
			// textBoxBeam
			// 
			this.textBoxBeam.Location = new System.Drawing.Point(55, 50);
			this.textBoxBeam.Name = "textBoxBeam";
			this.textBoxBeam.Size = new System.Drawing.Size(39, 20);
			this.textBoxBeam.TabIndex = 3;
			this.textBoxBeam.Text = "3.1";
			this.toolTip.SetToolTip(this.textBoxBeam, "Vessel width in meters");
			this.textBoxBeam.TextChanged += new System.EventHandler(this.Vessel_Beam);
			// 
			// textBoxDraft
			// 
			this.textBoxDraft.Location = new System.Drawing.Point(55, 76);
			this.textBoxDraft.Name = "textBoxDraft";
			this.textBoxDraft.Size = new System.Drawing.Size(39, 20);
			this.textBoxDraft.TabIndex = 5;
			this.textBoxDraft.Text = "2";
			this.toolTip.SetToolTip(this.textBoxDraft, "Meters below water line");
			this.textBoxDraft.TextChanged += new System.EventHandler(this.Vessel_Draft);
			// 
			// textBoxGPS
			// 
			this.textBoxGPS.Location = new System.Drawing.Point(55, 102);
			this.textBoxGPS.Name = "textBoxGPS";
			this.textBoxGPS.Size = new System.Drawing.Size(39, 20);
			this.textBoxGPS.TabIndex = 7;
			this.textBoxGPS.Text = "5,3";
			this.toolTip.SetToolTip(this.textBoxGPS, "GPS sensor distance \r\nin meters from the \r\nbow and port.\r\n\r\nExample 5,3");
			this.textBoxGPS.TextChanged += new System.EventHandler(this.Vessel_GPS);
			// 
			// radioButtonConstant
			// 
			this.radioButtonConstant.AutoSize = true;
			this.radioButtonConstant.Location = new System.Drawing.Point(19, 75);
			this.radioButtonConstant.Name = "radioButtonConstant";
			this.radioButtonConstant.Size = new System.Drawing.Size(93, 17);
			this.radioButtonConstant.TabIndex = 2;
			this.radioButtonConstant.Text = "&Constant mark";
			this.toolTip.SetToolTip(this.radioButtonConstant, "Constant size, \r\ndouble ring, \r\nposition mark.");
			this.radioButtonConstant.UseVisualStyleBackColor = true;
			this.radioButtonConstant.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonPosition
			// 
			this.radioButtonPosition.AutoSize = true;
			this.radioButtonPosition.Location = new System.Drawing.Point(19, 98);
			this.radioButtonPosition.Name = "radioButtonPosition";
			this.radioButtonPosition.Size = new System.Drawing.Size(88, 17);
			this.radioButtonPosition.TabIndex = 3;
			this.radioButtonPosition.Text = "&Position mark";
			this.toolTip.SetToolTip(this.radioButtonPosition, "Constant size, \r\ncircled cross, \r\nposition mark.");
			this.radioButtonPosition.UseVisualStyleBackColor = true;
			this.radioButtonPosition.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// groupBoxSymbol
			// 
			this.groupBoxSymbol.Controls.Add(this.labelLoaded);
			this.groupBoxSymbol.Controls.Add(this.buttonLoadOtherIcon);
			this.groupBoxSymbol.Controls.Add(this.radioButtonOther);
			this.groupBoxSymbol.Controls.Add(this.radioButtonBig);
			this.groupBoxSymbol.Controls.Add(this.radioButtonSmall);
			this.groupBoxSymbol.Controls.Add(this.radioButtonLarge);
			this.groupBoxSymbol.Controls.Add(this.radioButtonMedium);
			this.groupBoxSymbol.Controls.Add(this.radioButtonMark);
			this.groupBoxSymbol.Controls.Add(this.label2);
			this.groupBoxSymbol.Controls.Add(this.label1);
			this.groupBoxSymbol.Controls.Add(this.radioButtonConstant);
			this.groupBoxSymbol.Controls.Add(this.radioButtonPosition);
			this.groupBoxSymbol.Controls.Add(this.checkBoxBlink);
			this.groupBoxSymbol.Controls.Add(this.radioButtonScaled);
			this.groupBoxSymbol.Location = new System.Drawing.Point(11, 10);
			this.groupBoxSymbol.Name = "groupBoxSymbol";
			this.groupBoxSymbol.Size = new System.Drawing.Size(135, 374);
			this.groupBoxSymbol.TabIndex = 1;
			this.groupBoxSymbol.TabStop = false;
			this.groupBoxSymbol.Text = "Vessel Symbol";
			this.toolTip.SetToolTip(this.groupBoxSymbol, "Vessel GPS position indicator\r\n\r\nVector based vessel or \r\na bitmap boat image.\r\n");
			// 
			// labelLoaded
			// 
			this.labelLoaded.AutoSize = true;
			this.labelLoaded.BackColor = System.Drawing.Color.Yellow;
			this.labelLoaded.Location = new System.Drawing.Point(70, 317);
			this.labelLoaded.Name = "labelLoaded";
			this.labelLoaded.Size = new System.Drawing.Size(49, 13);
			this.labelLoaded.TabIndex = 13;
			this.labelLoaded.Text = "is loaded";
			this.labelLoaded.Visible = false;
			// 
			// buttonLoadOtherIcon
			// 
			this.buttonLoadOtherIcon.Location = new System.Drawing.Point(19, 338);
			this.buttonLoadOtherIcon.Name = "buttonLoadOtherIcon";
			this.buttonLoadOtherIcon.Size = new System.Drawing.Size(101, 23);
			this.buttonLoadOtherIcon.TabIndex = 12;
			this.buttonLoadOtherIcon.Text = "&Load other icon...";
			this.toolTip.SetToolTip(this.buttonLoadOtherIcon, "Click to open the \r\nicon file browser \r\nand load the icon.");
			this.buttonLoadOtherIcon.UseVisualStyleBackColor = true;
			this.buttonLoadOtherIcon.Click += new System.EventHandler(this.Button_LoadOtherIcon);
			// 
			// radioButtonOther
			// 
			this.radioButtonOther.AutoSize = true;
			this.radioButtonOther.Enabled = false;
			this.radioButtonOther.Location = new System.Drawing.Point(19, 315);
			this.radioButtonOther.Name = "radioButtonOther";
			this.radioButtonOther.Size = new System.Drawing.Size(51, 17);
			this.radioButtonOther.TabIndex = 11;
			this.radioButtonOther.Text = "&Other";
			this.toolTip.SetToolTip(this.radioButtonOther, "Use a custom externally \r\ndefined ownship icon.");
			this.radioButtonOther.UseVisualStyleBackColor = true;
			this.radioButtonOther.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonBig
			// 
			this.radioButtonBig.AutoSize = true;
			this.radioButtonBig.Location = new System.Drawing.Point(19, 170);
			this.radioButtonBig.Name = "radioButtonBig";
			this.radioButtonBig.Size = new System.Drawing.Size(94, 17);
			this.radioButtonBig.TabIndex = 6;
			this.radioButtonBig.Text = "&8 Big boat size";
			this.toolTip.SetToolTip(this.radioButtonBig, "Big, constant \r\nsize 8 boat");
			this.radioButtonBig.UseVisualStyleBackColor = true;
			this.radioButtonBig.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonSmall
			// 
			this.radioButtonSmall.AutoSize = true;
			this.radioButtonSmall.Checked = true;
			this.radioButtonSmall.Location = new System.Drawing.Point(19, 239);
			this.radioButtonSmall.Name = "radioButtonSmall";
			this.radioButtonSmall.Size = new System.Drawing.Size(59, 17);
			this.radioButtonSmall.TabIndex = 9;
			this.radioButtonSmall.TabStop = true;
			this.radioButtonSmall.Text = "&1 Small";
			this.toolTip.SetToolTip(this.radioButtonSmall, "Small, constant \r\nsize 1 boat");
			this.radioButtonSmall.UseVisualStyleBackColor = true;
			this.radioButtonSmall.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonLarge
			// 
			this.radioButtonLarge.AutoSize = true;
			this.radioButtonLarge.Location = new System.Drawing.Point(19, 193);
			this.radioButtonLarge.Name = "radioButtonLarge";
			this.radioButtonLarge.Size = new System.Drawing.Size(82, 17);
			this.radioButtonLarge.TabIndex = 7;
			this.radioButtonLarge.Text = "&4 Large size";
			this.toolTip.SetToolTip(this.radioButtonLarge, "Large, constant \r\nsize 4 boat");
			this.radioButtonLarge.UseVisualStyleBackColor = true;
			this.radioButtonLarge.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonMedium
			// 
			this.radioButtonMedium.AutoSize = true;
			this.radioButtonMedium.Location = new System.Drawing.Point(19, 216);
			this.radioButtonMedium.Name = "radioButtonMedium";
			this.radioButtonMedium.Size = new System.Drawing.Size(71, 17);
			this.radioButtonMedium.TabIndex = 8;
			this.radioButtonMedium.Text = "&2 Medium";
			this.toolTip.SetToolTip(this.radioButtonMedium, "Medium, constant \r\nsize 2 boat");
			this.radioButtonMedium.UseVisualStyleBackColor = true;
			this.radioButtonMedium.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// radioButtonMark
			// 
			this.radioButtonMark.AutoSize = true;
			this.radioButtonMark.Location = new System.Drawing.Point(19, 262);
			this.radioButtonMark.Name = "radioButtonMark";
			this.radioButtonMark.Size = new System.Drawing.Size(58, 17);
			this.radioButtonMark.TabIndex = 10;
			this.radioButtonMark.Text = "&0 Mark";
			this.toolTip.SetToolTip(this.radioButtonMark, "Zero orientation \r\nconstant size \r\nposition mark.");
			this.radioButtonMark.UseVisualStyleBackColor = true;
			this.radioButtonMark.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 154);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(60, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "&Icon based";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 59);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(70, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "&Vector based";
			// 
			// radioButtonScaled
			// 
			this.radioButtonScaled.AutoSize = true;
			this.radioButtonScaled.Location = new System.Drawing.Point(19, 121);
			this.radioButtonScaled.Name = "radioButtonScaled";
			this.radioButtonScaled.Size = new System.Drawing.Size(97, 17);
			this.radioButtonScaled.TabIndex = 4;
			this.radioButtonScaled.Text = "&Scale own-ship";
			this.toolTip.SetToolTip(this.radioButtonScaled, "Variable vessel \r\nsize scaled to the \r\nvessel length.\r\n\r\nIf to small, then  \r\nconstant mark\r\nis displayed.");
			this.radioButtonScaled.UseVisualStyleBackColor = true;
			this.radioButtonScaled.CheckedChanged += new System.EventHandler(this.Button_VesselChanged);
			// 
			// groupBoxTrack
			// 
			this.groupBoxTrack.Controls.Add(this.trackMaxSegments);
			this.groupBoxTrack.Controls.Add(this.label6);
			this.groupBoxTrack.Controls.Add(this.buttonRemove1);
			this.groupBoxTrack.Controls.Add(this.labelTotalPoints);
			this.groupBoxTrack.Controls.Add(this.labelSegmentPoints);
			this.groupBoxTrack.Controls.Add(this.labelSegments);
			this.groupBoxTrack.Controls.Add(this.buttonDefault);
			this.groupBoxTrack.Controls.Add(this.trackWidth);
			this.groupBoxTrack.Controls.Add(this.label4);
			this.groupBoxTrack.Controls.Add(this.buttonTrackColor);
			this.groupBoxTrack.Controls.Add(this.checkBoxTrackEnabled);
			this.groupBoxTrack.Controls.Add(this.buttonClear);
			this.groupBoxTrack.Controls.Add(this.trackMaxPoints);
			this.groupBoxTrack.Controls.Add(this.labelMaxPoints);
			this.groupBoxTrack.Location = new System.Drawing.Point(152, 148);
			this.groupBoxTrack.Name = "groupBoxTrack";
			this.groupBoxTrack.Size = new System.Drawing.Size(229, 156);
			this.groupBoxTrack.TabIndex = 3;
			this.groupBoxTrack.TabStop = false;
			this.groupBoxTrack.Text = "&Track vessel path";
			this.toolTip.SetToolTip(this.groupBoxTrack, "Vessel GPS position track");
			// 
			// trackMaxSegments
			// 
			this.trackMaxSegments.Location = new System.Drawing.Point(73, 69);
			this.trackMaxSegments.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.trackMaxSegments.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.trackMaxSegments.Name = "trackMaxSegments";
			this.trackMaxSegments.Size = new System.Drawing.Size(59, 20);
			this.trackMaxSegments.TabIndex = 5;
			this.toolTip.SetToolTip(this.trackMaxSegments, "Maximum track segments.");
			this.trackMaxSegments.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			this.trackMaxSegments.ValueChanged += new System.EventHandler(this.Track_MaxSegments);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(13, 71);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(54, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "&Segments";
			// 
			// buttonRemove1
			// 
			this.buttonRemove1.Enabled = false;
			this.buttonRemove1.Location = new System.Drawing.Point(147, 95);
			this.buttonRemove1.Name = "buttonRemove1";
			this.buttonRemove1.Size = new System.Drawing.Size(67, 23);
			this.buttonRemove1.TabIndex = 12;
			this.buttonRemove1.Text = "&Remove 1";
			this.toolTip.SetToolTip(this.buttonRemove1, "Remove the first \r\ntrack segment.");
			this.buttonRemove1.UseVisualStyleBackColor = true;
			this.buttonRemove1.Click += new System.EventHandler(this.Track_RemoveFirstSegment);
			// 
			// labelTotalPoints
			// 
			this.labelTotalPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelTotalPoints.Location = new System.Drawing.Point(147, 16);
			this.labelTotalPoints.Name = "labelTotalPoints";
			this.labelTotalPoints.Size = new System.Drawing.Size(67, 18);
			this.labelTotalPoints.TabIndex = 2;
			this.labelTotalPoints.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelTotalPoints, "Total points \r\nin the track.");
			// 
			// labelSegmentPoints
			// 
			this.labelSegmentPoints.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelSegmentPoints.Location = new System.Drawing.Point(81, 16);
			this.labelSegmentPoints.Name = "labelSegmentPoints";
			this.labelSegmentPoints.Size = new System.Drawing.Size(60, 18);
			this.labelSegmentPoints.TabIndex = 1;
			this.labelSegmentPoints.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelSegmentPoints, "Total points in the \r\ncurrent segment.");
			// 
			// labelSegments
			// 
			this.labelSegments.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelSegments.Location = new System.Drawing.Point(15, 16);
			this.labelSegments.Name = "labelSegments";
			this.labelSegments.Size = new System.Drawing.Size(60, 18);
			this.labelSegments.TabIndex = 0;
			this.labelSegments.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelSegments, "Total segments in the track. \r\nExcess point or a lost fix \r\nstarts a new segment.");
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(33, 129);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(35, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "&Width";
			// 
			// labelMaxPoints
			// 
			this.labelMaxPoints.AutoSize = true;
			this.labelMaxPoints.Location = new System.Drawing.Point(9, 100);
			this.labelMaxPoints.Name = "labelMaxPoints";
			this.labelMaxPoints.Size = new System.Drawing.Size(58, 13);
			this.labelMaxPoints.TabIndex = 6;
			this.labelMaxPoints.Text = "&Points/seg";
			// 
			// groupBoxDimensions
			// 
			this.groupBoxDimensions.Controls.Add(this.textBoxGPS);
			this.groupBoxDimensions.Controls.Add(this.labelGPS);
			this.groupBoxDimensions.Controls.Add(this.textBoxDraft);
			this.groupBoxDimensions.Controls.Add(this.labelDraft);
			this.groupBoxDimensions.Controls.Add(this.textBoxBeam);
			this.groupBoxDimensions.Controls.Add(this.labelBeam);
			this.groupBoxDimensions.Controls.Add(this.textBoxLength);
			this.groupBoxDimensions.Controls.Add(this.labelLength);
			this.groupBoxDimensions.Location = new System.Drawing.Point(152, 10);
			this.groupBoxDimensions.Name = "groupBoxDimensions";
			this.groupBoxDimensions.Size = new System.Drawing.Size(107, 132);
			this.groupBoxDimensions.TabIndex = 2;
			this.groupBoxDimensions.TabStop = false;
			this.groupBoxDimensions.Text = "&Dimensions (m)";
			this.toolTip.SetToolTip(this.groupBoxDimensions, "Vessel dimensions");
			// 
			// labelGPS
			// 
			this.labelGPS.AutoSize = true;
			this.labelGPS.Location = new System.Drawing.Point(9, 105);
			this.labelGPS.Name = "labelGPS";
			this.labelGPS.Size = new System.Drawing.Size(29, 13);
			this.labelGPS.TabIndex = 6;
			this.labelGPS.Text = "&GPS";
			// 
			// labelDraft
			// 
			this.labelDraft.AutoSize = true;
			this.labelDraft.Location = new System.Drawing.Point(9, 79);
			this.labelDraft.Name = "labelDraft";
			this.labelDraft.Size = new System.Drawing.Size(30, 13);
			this.labelDraft.TabIndex = 4;
			this.labelDraft.Text = "&Draft";
			// 
			// labelBeam
			// 
			this.labelBeam.AutoSize = true;
			this.labelBeam.Location = new System.Drawing.Point(9, 53);
			this.labelBeam.Name = "labelBeam";
			this.labelBeam.Size = new System.Drawing.Size(34, 13);
			this.labelBeam.TabIndex = 2;
			this.labelBeam.Text = "&Beam";
			// 
			// labelLength
			// 
			this.labelLength.AutoSize = true;
			this.labelLength.Location = new System.Drawing.Point(9, 26);
			this.labelLength.Name = "labelLength";
			this.labelLength.Size = new System.Drawing.Size(40, 13);
			this.labelLength.TabIndex = 0;
			this.labelLength.Text = "&Length";
			// 
			// buttonAnchorAlarm
			// 
			this.buttonAnchorAlarm.Location = new System.Drawing.Point(265, 59);
			this.buttonAnchorAlarm.Name = "buttonAnchorAlarm";
			this.buttonAnchorAlarm.Size = new System.Drawing.Size(116, 23);
			this.buttonAnchorAlarm.TabIndex = 8;
			this.buttonAnchorAlarm.Text = "&Anchor alarm...";
			this.toolTip.SetToolTip(this.buttonAnchorAlarm, "Open the vessel's \r\nanchor alarm \r\nsettings form.");
			this.buttonAnchorAlarm.UseVisualStyleBackColor = true;
			this.buttonAnchorAlarm.Click += new System.EventHandler(this.Button_AlarmAnchor);
			// 
			// buttonProximityAlarm
			// 
			this.buttonProximityAlarm.Location = new System.Drawing.Point(265, 88);
			this.buttonProximityAlarm.Name = "buttonProximityAlarm";
			this.buttonProximityAlarm.Size = new System.Drawing.Size(116, 23);
			this.buttonProximityAlarm.TabIndex = 9;
			this.buttonProximityAlarm.Text = "&Proximity alarm...";
			this.toolTip.SetToolTip(this.buttonProximityAlarm, "Open the vessel's \r\nproximity alarm \r\nsettings form.");
			this.buttonProximityAlarm.UseVisualStyleBackColor = true;
			this.buttonProximityAlarm.Click += new System.EventHandler(this.Button_AlarmProximity);
			// 
			// buttonDepthAlarm
			// 
			this.buttonDepthAlarm.Location = new System.Drawing.Point(265, 117);
			this.buttonDepthAlarm.Name = "buttonDepthAlarm";
			this.buttonDepthAlarm.Size = new System.Drawing.Size(116, 23);
			this.buttonDepthAlarm.TabIndex = 10;
			this.buttonDepthAlarm.Text = "&Depth alarm...";
			this.toolTip.SetToolTip(this.buttonDepthAlarm, "Open the vessel's \r\ndepth alarm \r\nsettings form");
			this.buttonDepthAlarm.UseVisualStyleBackColor = true;
			this.buttonDepthAlarm.Click += new System.EventHandler(this.Button_AlarmDepth);
			// 
			// checkBoxVectorEnabled
			// 
			this.checkBoxVectorEnabled.AutoSize = true;
			this.checkBoxVectorEnabled.Location = new System.Drawing.Point(19, 19);
			this.checkBoxVectorEnabled.Name = "checkBoxVectorEnabled";
			this.checkBoxVectorEnabled.Size = new System.Drawing.Size(65, 17);
			this.checkBoxVectorEnabled.TabIndex = 0;
			this.checkBoxVectorEnabled.Text = "&Enabled";
			this.toolTip.SetToolTip(this.checkBoxVectorEnabled, "If checked, the program will \r\ndraw an esimated position \r\nvector in front of the vessel.");
			this.checkBoxVectorEnabled.UseVisualStyleBackColor = true;
			this.checkBoxVectorEnabled.Click += new System.EventHandler(this.Button_VectorEnabled);
			// 
			// numericVectorLength
			// 
			this.numericVectorLength.Location = new System.Drawing.Point(90, 18);
			this.numericVectorLength.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.numericVectorLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericVectorLength.Name = "numericVectorLength";
			this.numericVectorLength.Size = new System.Drawing.Size(45, 20);
			this.numericVectorLength.TabIndex = 1;
			this.toolTip.SetToolTip(this.numericVectorLength, "Select the vector maximum \r\nlength in 1-minute intervals.");
			this.numericVectorLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.numericVectorLength.ValueChanged += new System.EventHandler(this.Button_VectorLength);
			// 
			// checkBoxCROT
			// 
			this.checkBoxCROT.AutoSize = true;
			this.checkBoxCROT.Location = new System.Drawing.Point(19, 42);
			this.checkBoxCROT.Name = "checkBoxCROT";
			this.checkBoxCROT.Size = new System.Drawing.Size(163, 17);
			this.checkBoxCROT.TabIndex = 3;
			this.checkBoxCROT.Text = "&C-ROT (compute rate of turn)";
			this.toolTip.SetToolTip(this.checkBoxCROT, "If checked, \r\nthe program compute the vessel's \r\nrate of turn (ROT) and project the \r\nvessel's location as a curve.");
			this.checkBoxCROT.UseVisualStyleBackColor = true;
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
			// colorDialog
			// 
			this.colorDialog.AnyColor = true;
			this.colorDialog.SolidColorOnly = true;
			// 
			// labelVesselName
			// 
			this.labelVesselName.AutoSize = true;
			this.labelVesselName.Location = new System.Drawing.Point(266, 17);
			this.labelVesselName.Name = "labelVesselName";
			this.labelVesselName.Size = new System.Drawing.Size(69, 13);
			this.labelVesselName.TabIndex = 6;
			this.labelVesselName.Text = "&Vessel Name";
			// 
			// textBoxVesselName
			// 
			this.textBoxVesselName.Location = new System.Drawing.Point(266, 33);
			this.textBoxVesselName.Name = "textBoxVesselName";
			this.textBoxVesselName.Size = new System.Drawing.Size(115, 20);
			this.textBoxVesselName.TabIndex = 7;
			this.textBoxVesselName.Text = "My Vessel";
			// 
			// groupBoxSogCogRotVector
			// 
			this.groupBoxSogCogRotVector.Controls.Add(this.checkBoxCROT);
			this.groupBoxSogCogRotVector.Controls.Add(this.numericVectorLength);
			this.groupBoxSogCogRotVector.Controls.Add(this.buttonVectorColor);
			this.groupBoxSogCogRotVector.Controls.Add(this.checkBoxVectorEnabled);
			this.groupBoxSogCogRotVector.Location = new System.Drawing.Point(152, 310);
			this.groupBoxSogCogRotVector.Name = "groupBoxSogCogRotVector";
			this.groupBoxSogCogRotVector.Size = new System.Drawing.Size(229, 74);
			this.groupBoxSogCogRotVector.TabIndex = 4;
			this.groupBoxSogCogRotVector.TabStop = false;
			this.groupBoxSogCogRotVector.Text = "Vessel SOG, COG && ROT Vector";
			// 
			// buttonVectorColor
			// 
			this.buttonVectorColor.Location = new System.Drawing.Point(147, 15);
			this.buttonVectorColor.Name = "buttonVectorColor";
			this.buttonVectorColor.Size = new System.Drawing.Size(67, 23);
            this.buttonVectorColor.TabIndex = 2;
			this.buttonVectorColor.Text = "&Color...";
			this.buttonVectorColor.UseVisualStyleBackColor = true;
			this.buttonVectorColor.Click += new System.EventHandler(this.Button_VectorColor);
			// 
			// openFileDialog
			// 
			this.openFileDialog.DefaultExt = "ico";
			this.openFileDialog.Filter = "Own ship (*.ico)|*.ico|All files(*.*)|*.*";
			this.openFileDialog.Title = "Select the vessel icon . . .";
			// 
			// FormVesselSettings
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(392, 396);
			this.Controls.Add(this.groupBoxSogCogRotVector);
			this.Controls.Add(this.buttonDepthAlarm);
			this.Controls.Add(this.buttonProximityAlarm);
			this.Controls.Add(this.buttonAnchorAlarm);
			this.Controls.Add(this.textBoxVesselName);
			this.Controls.Add(this.labelVesselName);
			this.Controls.Add(this.groupBoxDimensions);
			this.Controls.Add(this.groupBoxTrack);
			this.Controls.Add(this.groupBoxSymbol);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormVesselSettings";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " Vessel Settings";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize)(this.trackWidth)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trackMaxPoints)).EndInit();
			this.groupBoxSymbol.ResumeLayout(false);
			this.groupBoxSymbol.PerformLayout();
			this.groupBoxTrack.ResumeLayout(false);
			this.groupBoxTrack.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.trackMaxSegments)).EndInit();
			this.groupBoxDimensions.ResumeLayout(false);
			this.groupBoxDimensions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericVectorLength)).EndInit();
			this.groupBoxSogCogRotVector.ResumeLayout(false);
			this.groupBoxSogCogRotVector.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		} // InitializeComponent
	} // class FormVesselSettings
} // namespace MarinePlotter

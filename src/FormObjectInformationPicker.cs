/*
 * A floating WinForms dialog that chooses which kind of chart object the main plotter picks: ENC,
 * MCG, NCV or NCO, each with its own group of pick buttons. At most one chart type checkbox stays
 * checked. ChartTypeCheckedChanged enables only that type's button group, and only for chart types
 * that are currently open. Every change to a pick button or the mark-nodes box asks the main form
 * for a new overlay. The constructor loads the saved position and picks, Form_Load restores the
 * chart type and the remaining picks, and closing saves the state and hides the form instead of
 * destroying it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.ComponentModel;

namespace MarinePlotter
{
	/// <summary>
	/// Form allows the user to specify in more detail what objects are to be picked from ENC, MCG, NCV and NCO charts.
	/// The dialog is free floating to allow for simultaneous selection of Lines, Areas, etc.
	/// Limit the number of these modeless forms for ENC, NCV and MCG objects!
	/// </summary>
    public class FormObjectInformationPicker : Form
    {
        /// <summary>
        /// Each instance has its own settings object; LoadFormSettings calls Reload on it before
        /// any value is read.
        /// </summary>
        protected FormObjectInformationPicker.Settings formSettings = new FormObjectInformationPicker.Settings();
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
        private Process helpViewerProcess;

		/// <summary>
		/// These pick buttons sit in groupBoxEncButtons, and each other chart type's picks sit in
		/// their own box. WinForms radio buttons are exclusive only within one container, so each
		/// chart type keeps exactly one pick of its own.
		/// </summary>
		public RadioButton pickPoints;
		public RadioButton pickLines;
		public RadioButton pickAreas;
		public CheckBox pickMarkNodes;
		private GroupBox groupBoxMCG;
		public RadioButton pickMcgChains;
		public RadioButton pickMcgNodes;
		public RadioButton pickMcgAreas;
		public RadioButton pickMcgLines;
		public RadioButton pickMcgPoints;
		public RadioButton pickMcgSoundings;
		private GroupBox groupBoxENC;
		public RadioButton pickOff;
		public RadioButton pickMcgOff;
		public RadioButton pickMcgBoundary;
		private Button buttonDisplayInfo;

		public CheckBox buttonMCG;
		public CheckBox buttonENC;
		public CheckBox buttonNCV;
		private GroupBox groupBoxNCV;
		public RadioButton pickNcvOff;
		public RadioButton pickNcvSoundings;
		public RadioButton pickNcvAreas;
		public RadioButton pickNcvLines;
		public RadioButton pickNcvPoints;
		public RadioButton pickNcvNodes;
		private Label labelStatus;
		private GroupBox groupBoxNcvButtons;
		private GroupBox groupBoxEncButtons;
		private GroupBox groupBoxMcgButtons;
		private GroupBox groupBoxNCO;
		private GroupBox groupBoxNcoButtons;
		public RadioButton pickNcoOff;
		public RadioButton pickNcoPoints;
		public RadioButton pickNcoSoundings;
		public RadioButton pickNcoLines;
		public CheckBox buttonNCO;
		public RadioButton pickNcoCoverage;

        /// <summary>
		/// Initializes a new instance of the <see cref="FormObjectInformationPicker"/> class.
		/// </summary>
		public FormObjectInformationPicker()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Owning the form keeps it above the main plotter. When the owner closes, this form
            // closes too, which Form_Closing sees as CloseReason.FormOwnerClosing.
            this.Owner = ClassForms.formMarinePlotter;

            // This runs before the Load event, so Form_Load later overwrites the point, line and
            // area picks set here with the Pick* settings.
            LoadFormSettings();
        }

		/// <summary>
		/// When a pick option changes, redraw the overlay.
		/// Note that radioButtons lose focus at the same time pressing the button causes their 'on' value to be updated.
		/// So caution is used to ensure a refresh draws the pick points, using the updated pick button rather than previous value.
		/// </summary>
		private void RadioButton_Changed(object sender, EventArgs e)
        {
			// A switch between two radio buttons raises CheckedChanged on both, so one user click
			// sends two redraw requests.
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
		}

		/// <summary>
		/// Only one chart type may be picked at a time.
		/// </summary>
		private void CheckBox_EncCheckedChanged(object sender, EventArgs e)
        {
			// Unchecking a sibling raises that sibling's CheckedChanged handler. That handler
			// skips its own block and calls ChartTypeCheckedChanged, so the update runs nested
			// before this call also runs it.
			if (buttonENC.Checked)
            {
				buttonMCG.Checked = false;
				buttonNCV.Checked = false;
				buttonNCO.Checked = false;
			}
			// This runs on uncheck as well, so clearing the only checked type disables every pick
			// group.
			ChartTypeCheckedChanged();
		}

		/// <summary>
		/// Mirrors the ENC handler for MCG: checking it clears the other three chart types, then
		/// the groups are refreshed.
		/// </summary>
		private void CheckBox_McgCheckedChanged(object sender, EventArgs e)
		{
			if (buttonMCG.Checked)
			{
				buttonENC.Checked = false;
				buttonNCV.Checked = false;
				buttonNCO.Checked = false;
			}
			ChartTypeCheckedChanged();
		}

		/// <summary>
		/// Same exclusion rule for NCV charts.
		/// </summary>
		private void CheckBox_NcvCheckedChanged(object sender, EventArgs e)
		{
			if (buttonNCV.Checked)
			{
				buttonENC.Checked = false;
				buttonMCG.Checked = false;
				buttonNCO.Checked = false;
			}
			ChartTypeCheckedChanged();
		}

		/// <summary>
		/// Same exclusion rule for NCO charts; its availability comes from the main form's
		/// NcoEnabled flag instead of a chart count.
		/// </summary>
		private void CheckBox_NcoCheckedChanged(object sender, EventArgs e)
		{
			if (buttonNCO.Checked)
			{
				buttonENC.Checked = false;
				buttonMCG.Checked = false;
				buttonNCV.Checked = false;
			}
			ChartTypeCheckedChanged();
		}

		/// <summary>
		/// Enable the chart type buttons for opened charts and the pick buttons of the checked chart type.
		/// </summary>
		private void ChartTypeCheckedChanged()
		{
			// A chart type can be selected only while charts of that type are open: ENC and MCG by
			// list count, NCV by tile count.
			buttonENC.Enabled = (ClassENC.EncList.Count > 0);
			buttonMCG.Enabled = (ClassMCG.McgList.Count > 0);
			buttonNCV.Enabled = (ClassNcvTiles.GetTileCount() > 0);
			buttonNCO.Enabled = ClassForms.formMarinePlotter.NcoEnabled;

			// Collects the names of unavailable types. For example, with ENC and NCV open, no MCG
			// charts and NCO off, the label reads "MCGs NCOs charts are not opened."
			string status = "";
			if (!buttonENC.Enabled)
				status += "ENCs ";
			if (!buttonMCG.Enabled)
				status += "MCGs ";
			if (!buttonNCV.Enabled)
				status += "NCVs ";
			if (!buttonNCO.Enabled)
				status += "NCOs ";

			// The string stays empty only when all four types are available, and then the warning
			// label is hidden.
			if (string.IsNullOrWhiteSpace(status))
				labelStatus.Hide();
			else
			{
				labelStatus.Text = status + "charts are not opened.";
				labelStatus.Show();
				// A type whose charts were closed loses its check here. This raises its handler
				// again and leaves its pick group disabled.
				if (status.Contains("ENCs"))
					buttonENC.Checked = false;
				if (status.Contains("MCGs"))
					buttonMCG.Checked = false;
				if (status.Contains("NCVs"))
					buttonNCV.Checked = false;
				if (status.Contains("NCOs"))
					buttonNCO.Checked = false;
			}

			// Checks run in ENC, MCG, NCV, NCO order, so the first checked type wins, and any
			// later checked one is cleared to restore the single-selection rule.
			if (buttonENC.Checked)
			{
				groupBoxEncButtons.Enabled = true;
				groupBoxMcgButtons.Enabled = false;
				groupBoxNcvButtons.Enabled = false;
				groupBoxNcoButtons.Enabled = false;
				buttonMCG.Checked = false;
				buttonNCV.Checked = false;
				buttonNCO.Checked = false;
			}
			else if (buttonMCG.Checked)
			{
				groupBoxEncButtons.Enabled = false;
				groupBoxMcgButtons.Enabled = true;
				groupBoxNcvButtons.Enabled = false;
				groupBoxNcoButtons.Enabled = false;
				buttonENC.Checked = false;
				buttonNCV.Checked = false;
				buttonNCO.Checked = false;
			}
			else if (buttonNCV.Checked)
			{
				groupBoxEncButtons.Enabled = false;
				groupBoxMcgButtons.Enabled = false;
				groupBoxNcvButtons.Enabled = true;
				groupBoxNcoButtons.Enabled = false;
				buttonMCG.Checked = false;
				buttonENC.Checked = false;
				buttonNCO.Checked = false;
			}
			else if (buttonNCO.Checked)
			{
				groupBoxEncButtons.Enabled = false;
				groupBoxMcgButtons.Enabled = false;
				groupBoxNcvButtons.Enabled = false;
				groupBoxNcoButtons.Enabled = true;
				buttonMCG.Checked = false;
				buttonENC.Checked = false;
				buttonNCV.Checked = false;
			}
			else
			{
				// With no type checked, every pick group is disabled, although the radio buttons
				// keep their values.
				groupBoxEncButtons.Enabled = false;
				groupBoxMcgButtons.Enabled = false;
				groupBoxNcvButtons.Enabled = false;
				groupBoxNcoButtons.Enabled = false;
			}
		}


		/// <summary>
		/// Handles the mark-nodes checkbox, which is independent of the radio groups; toggling it
		/// only needs the overlay redrawn.
		/// </summary>
		private void CheckBox_CheckChanged(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

		/// <summary>
		/// Attempt to display the textfile info pertaining to this chart object.
		/// </summary>
		private void Button_DisplayFileInfo(object sender, EventArgs e)
        {
            // Because the code behaviour is identical usually, the ENC and MCG can use the same form.
            ClassForms.formObjectInformationFiles.Activate();
            // The file-info form is a single shared instance, so it is brought forward and shown
            // rather than created.
            ClassForms.formObjectInformationFiles.Show();
        }

		/// <summary>
		/// Request for help using F1 key.
		/// </summary>
		private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            // Shows help for this form with an empty topic string.
            ClassHelp.ShowHelp(this, "");
        }

		#region Form Begin and close section

		/// <summary>
		/// Load persistent data, located in the user's local application data folder (user.config).
		/// </summary>
		private void LoadFormSettings()
        {
            // The user settings are only loaded once. Call Reload() to update window if the user has changed.
            formSettings.Reload();
            // Only the property reads are guarded here. A corrupt user.config surfaces as
            // ConfigurationErrorsException, and the form then keeps its designer defaults.
            try
            {
                // The stored point defaults to (-1, -1) and is passed with the current size to
                // GetValidFormLocation, which decides where the form appears.
                Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, true);
				pickAreas.Checked = formSettings.BAreas;
				pickLines.Checked = formSettings.BLines;
				pickPoints.Checked = formSettings.BPoints;
			}
			catch (System.Configuration.ConfigurationErrorsException eX)
            {
                // The message names the settings file as the cause and shows the configuration
                // error text; loading does not continue after this.
                MessageBox.Show(this, "FormObjectQueryFilter.LoadFormSettings\r\n\r\n" + String.Format("The 'user.config' file is corrupted.\r\n\r\n{0}", eX.Message), "Could not load the form settings");
            }
        }
		
		/// <summary>
		/// Save the persistent data.
		/// Note that only "one" instance of plotter should do this.
		/// </summary>
		private void SaveFormSettings()
        {
            // If this is data transfer, then do not save the settings.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            // Don't save Minimized/Maximized location.
            this.WindowState = FormWindowState.Normal;

            // WindowState is set to Normal just before this, so the saved location is the restored
            // position, not a minimized or maximized one.
            formSettings.FormLocation = Location;

			formSettings.BAreas = pickAreas.Checked;
			formSettings.BLines = pickLines.Checked;
			formSettings.BPoints = pickPoints.Checked;

			// ENC takes precedence over MCG. If no chart type is checked, ChartType keeps its
			// previous value.
			if (buttonENC.Checked)
				formSettings.ChartType = "ENC";
			else if (buttonMCG.Checked)
				formSettings.ChartType = "MCG";
			// This is a separate if, so NCV overrides either earlier choice. Form_Load only
			// matches "ENC" and "MCG", so this stored value leaves every chart type unchecked on
			// the next load.
			if (buttonNCV.Checked)
				formSettings.ChartType = "NCv";

			// Each pick is stored whether or not its group is enabled, so a disabled group still
			// restores its last choice.
			formSettings.PickMarkNodes = pickMarkNodes.Checked;
			formSettings.PickPoints = pickPoints.Checked;
			formSettings.PickLines = pickLines.Checked;
			formSettings.PickAreas = pickAreas.Checked;
			formSettings.PickOff = pickOff.Checked;

			formSettings.PickMcgNodes = pickMcgNodes.Checked;
			formSettings.PickMcgChains = pickMcgChains.Checked;
			formSettings.PickMcgBoundary = pickMcgBoundary.Checked;
			formSettings.PickMcgSoundings = pickMcgSoundings.Checked;
			formSettings.PickMcgPoints = pickMcgPoints.Checked;
			formSettings.PickMcgLines = pickMcgLines.Checked;
			formSettings.PickMcgAreas = pickMcgAreas.Checked;
			formSettings.PickMcgOff = pickMcgOff.Checked;

			formSettings.PickNcvNodes = pickNcvNodes.Checked;
			formSettings.PickNcvSoundings = pickNcvSoundings.Checked;
			formSettings.PickNcvPoints = pickNcvPoints.Checked;
			formSettings.PickNcvLines = pickNcvLines.Checked;
			formSettings.PickNcvAreas = pickNcvAreas.Checked;
			formSettings.PickNcvOff= pickNcvOff.Checked;

			// Writes the values to the user-scoped settings file. The early return for a client
			// instance skips this, so client sessions leave stored settings unchanged.
			formSettings.Save();
        }

		/// <summary>
		/// Persistent user settings of the form.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			/// <summary>
			/// Each property is a user-scoped entry in user.config keyed by its own name. When no
			/// stored value exists, the DefaultSettingValue string is converted to the property
			/// type, so every "Off" pick starts true and the other picks start false.
			/// </summary>
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgNodes
			{
				get
				{
					return ((bool)(this["PickMcgNodes"]));
				}
				set
				{
					this["PickMcgNodes"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgChains
			{
				get
				{
					return ((bool)(this["PickMcgChains"]));
				}
				set
				{
					this["PickMcgChains"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgBoundary
			{
				get
				{
					return ((bool)(this["PickMcgBoundary"]));
				}
				set
				{
					this["PickMcgBoundary"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgSoundings
			{
				get
				{
					return ((bool)(this["PickMcgSoundings"]));
				}
				set
				{
					this["PickMcgSoundings"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgPoints
			{
				get
				{
					return ((bool)(this["PickMcgPoints"]));
				}
				set
				{
					this["PickMcgPoints"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgLines
			{
				get
				{
					return ((bool)(this["PickMcgLines"]));
				}
				set
				{
					this["PickMcgLines"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMcgAreas
			{
				get
				{
					return ((bool)(this["PickMcgAreas"]));
				}
				set
				{
					this["PickMcgAreas"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool PickMcgOff
			{
				get
				{
					return ((bool)(this["PickMcgOff"]));
				}
				set
				{
					this["PickMcgOff"] = value;
				}
			}

			// NCV settings ------------------------------------------------------

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvNodes
			{
				get
				{
					return ((bool)(this["PickNcvNodes"]));
				}
				set
				{
					this["PickNcvNodes"] = value;
				}
			}
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvChains
			{
				get
				{
					return ((bool)(this["PickNcvChains"]));
				}
				set
				{
					this["PickNcvChains"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvBoundary
			{
				get
				{
					return ((bool)(this["PickNcvBoundary"]));
				}
				set
				{
					this["PickNcvBoundary"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvSoundings
			{
				get
				{
					return ((bool)(this["PickNcvSoundings"]));
				}
				set
				{
					this["PickNcvSoundings"] = value;
				}
			}


			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvPoints
			{
				get
				{
					return ((bool)(this["PickNcvPoints"]));
				}
				set
				{
					this["PickNcvPoints"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvLines
			{
				get
				{
					return ((bool)(this["PickNcvLines"]));
				}
				set
				{
					this["PickNcvLines"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickNcvAreas
			{
				get
				{
					return ((bool)(this["PickNcvAreas"]));
				}
				set
				{
					this["PickNcvAreas"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool PickNcvOff
			{
				get
				{
					return ((bool)(this["PickNcvOff"]));
				}
				set
				{
					this["PickNcvOff"] = value;
				}
			}
			//--------------------------------------------------------------------

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickPoints
			{
				get
				{
					return ((bool)(this["PickPoints"]));
				}
				set
				{
					this["PickPoints"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickLines
			{
				get
				{
					return ((bool)(this["PickLines"]));
				}
				set
				{
					this["PickLines"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickAreas
			{
				get
				{
					return ((bool)(this["PickAreas"]));
				}
				set
				{
					this["PickAreas"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool PickOff
			{
				get
				{
					return ((bool)(this["PickOff"]));
				}
				set
				{
					this["PickOff"] = value;
				}
			}
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("false")]
			public bool PickMarkNodes
			{
				get
				{
					return ((bool)(this["PickMarkNodes"]));
				}
				set
				{
					this["PickMarkNodes"] = value;
				}
			}

			/// <summary>
			/// The string is compared by exact text in Form_Load. Only "ENC" and "MCG" select a
			/// chart type there.
			/// </summary>
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("ENC")]
			public string ChartType
			{
				get
				{
					return ((string)(this["ChartType"]));
				}
				set
				{
					this["ChartType"] = value;
				}
			}

			/// <summary>
			/// These three are read in the constructor, but the Pick* values assigned in Form_Load
			/// replace them on the same buttons.
			/// </summary>
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool BAreas
			{
				get
				{
					return ((bool)(this["BAreas"]));
				}
				set
				{
					this["BAreas"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool BLines
			{
				get
				{
					return ((bool)(this["BLines"]));
				}
				set
				{
					this["BLines"] = value;
				}
			}

			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("true")]
			public bool BPoints
			{
				get
				{
					return ((bool)(this["BPoints"]));
				}
				set
				{
					this["BPoints"] = value;
				}
			}

			/// <summary>
			/// "-1, -1" is converted by the Point type converter to Point(-1, -1) and given to
			/// GetValidFormLocation on load.
			/// </summary>
			[System.Configuration.UserScopedSetting()]
			[System.Configuration.DefaultSettingValue("-1, -1")]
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
		}

        /// <summary>
        /// Form load.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            // Use the information read from the settings file.
            if (formSettings.ChartType == "ENC")
            {
                // Setting Checked raises CheckBox_EncCheckedChanged, which runs
                // ChartTypeCheckedChanged. If no ENC charts are open, that immediately unchecks
                // the box again and shows the status label.
                buttonENC.Checked = true;
            }
            else if (formSettings.ChartType == "MCG")
			{
                buttonMCG.Checked = true;
            }

            // Each radio assignment that changes a value raises RadioButton_Changed and requests a
            // redraw. Assigning true to one radio also unchecks its group siblings, so the last
            // true value in each group wins.
            pickMarkNodes.Checked = formSettings.PickMarkNodes;
            pickPoints.Checked = formSettings.PickPoints;
            pickLines.Checked = formSettings.PickLines;
            pickAreas.Checked = formSettings.PickAreas;
            pickOff.Checked = formSettings.PickOff;

            pickMcgNodes.Checked = formSettings.PickMcgNodes;
            pickMcgChains.Checked = formSettings.PickMcgChains;
            pickMcgBoundary.Checked = formSettings.PickMcgBoundary;
            pickMcgSoundings.Checked = formSettings.PickMcgSoundings;
            pickMcgPoints.Checked = formSettings.PickMcgPoints;
            pickMcgLines.Checked = formSettings.PickMcgLines;
            pickMcgAreas.Checked = formSettings.PickMcgAreas;
            pickMcgOff.Checked = formSettings.PickMcgOff;

			pickNcvNodes.Checked = formSettings.PickNcvNodes;
			pickNcvSoundings.Checked = formSettings.PickNcvSoundings;
			pickNcvPoints.Checked = formSettings.PickNcvPoints;
			pickNcvLines.Checked = formSettings.PickNcvLines;
			pickNcvAreas.Checked = formSettings.PickNcvAreas;
			pickNcvOff.Checked = formSettings.PickNcvOff;
		}

		/// <summary>
		/// The form is hidden instead of closed, so it can be shown again.
		/// </summary>
		private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The main form's mouse mode and this form's help are released before the state is
            // saved.
            ClassForms.formMarinePlotter.ClearMouseModal();
            ClassHelp.Close(this, "");

            // Remember settings for next time.
            SaveFormSettings();

            // Unless the owner is closing, the close is cancelled and the form is hidden. The one
            // instance, with its control state, is kept for the next Show, and its handles stay alive.
            if (e.CloseReason == CloseReason.FormOwnerClosing)
                return;
            // Cancelling keeps the single instance and its control state alive for the next Show.
            // An owner-driven close skips this and lets the form close for real.
            e.Cancel = true;
            Hide();

            // Hiding the form leaves no active window, so focus is returned to the main plotter.
            if (Owner != null)
                Owner.Activate();
            else
                System.Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
        }

		/// <summary>
		/// User pressed a Close form button.
		/// </summary>
		private void Form_Close(object sender, EventArgs e)
        {
            // Raises FormClosing, which saves and hides. buttonClose is also the CancelButton, so
            // Esc follows the same path.
            Close();
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
        }

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
        {
            // Disposes the designer container, which holds the tooltip, only on explicit disposal
            // and not during finalization.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // The base Form disposes the child controls and the window handle.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormObjectInformationPicker));
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonENC = new System.Windows.Forms.CheckBox();
            this.buttonMCG = new System.Windows.Forms.CheckBox();
            this.pickOff = new System.Windows.Forms.RadioButton();
            this.pickAreas = new System.Windows.Forms.RadioButton();
            this.pickLines = new System.Windows.Forms.RadioButton();
            this.pickMarkNodes = new System.Windows.Forms.CheckBox();
            this.pickPoints = new System.Windows.Forms.RadioButton();
            this.pickMcgBoundary = new System.Windows.Forms.RadioButton();
            this.pickMcgOff = new System.Windows.Forms.RadioButton();
            this.pickMcgSoundings = new System.Windows.Forms.RadioButton();
            this.pickMcgAreas = new System.Windows.Forms.RadioButton();
            this.pickMcgLines = new System.Windows.Forms.RadioButton();
            this.pickMcgPoints = new System.Windows.Forms.RadioButton();
            this.pickMcgChains = new System.Windows.Forms.RadioButton();
            this.pickMcgNodes = new System.Windows.Forms.RadioButton();
            this.pickNcvOff = new System.Windows.Forms.RadioButton();
            this.pickNcvSoundings = new System.Windows.Forms.RadioButton();
            this.pickNcvAreas = new System.Windows.Forms.RadioButton();
            this.pickNcvLines = new System.Windows.Forms.RadioButton();
            this.pickNcvPoints = new System.Windows.Forms.RadioButton();
            this.pickNcvNodes = new System.Windows.Forms.RadioButton();
            this.buttonNCV = new System.Windows.Forms.CheckBox();
            this.buttonDisplayInfo = new System.Windows.Forms.Button();
            this.pickNcoOff = new System.Windows.Forms.RadioButton();
            this.pickNcoPoints = new System.Windows.Forms.RadioButton();
            this.pickNcoSoundings = new System.Windows.Forms.RadioButton();
            this.pickNcoLines = new System.Windows.Forms.RadioButton();
            this.buttonNCO = new System.Windows.Forms.CheckBox();
            this.pickNcoCoverage = new System.Windows.Forms.RadioButton();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.groupBoxMCG = new System.Windows.Forms.GroupBox();
            this.groupBoxMcgButtons = new System.Windows.Forms.GroupBox();
            this.groupBoxENC = new System.Windows.Forms.GroupBox();
            this.groupBoxEncButtons = new System.Windows.Forms.GroupBox();
            this.groupBoxNCV = new System.Windows.Forms.GroupBox();
            this.groupBoxNcvButtons = new System.Windows.Forms.GroupBox();
            this.labelStatus = new System.Windows.Forms.Label();
            this.groupBoxNCO = new System.Windows.Forms.GroupBox();
            this.groupBoxNcoButtons = new System.Windows.Forms.GroupBox();
            this.groupBoxMCG.SuspendLayout();
            this.groupBoxMcgButtons.SuspendLayout();
            this.groupBoxENC.SuspendLayout();
            this.groupBoxEncButtons.SuspendLayout();
            this.groupBoxNCV.SuspendLayout();
            this.groupBoxNcvButtons.SuspendLayout();
            this.groupBoxNCO.SuspendLayout();
            this.groupBoxNcoButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(459, 8);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(51, 23);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // buttonENC
            // 
            this.buttonENC.AutoSize = true;
            this.buttonENC.Location = new System.Drawing.Point(12, 19);
            this.buttonENC.Name = "buttonENC";
            this.buttonENC.Size = new System.Drawing.Size(89, 17);
            this.buttonENC.TabIndex = 0;
            this.buttonENC.Text = "&ENC enabled";
            this.toolTip.SetToolTip(this.buttonENC, "If checked, \r\npick ENC \r\nobjects.");
            this.buttonENC.UseVisualStyleBackColor = true;
            this.buttonENC.CheckedChanged += new System.EventHandler(this.CheckBox_EncCheckedChanged);
            // 
            // buttonMCG
            // 
            this.buttonMCG.AutoSize = true;
            this.buttonMCG.Location = new System.Drawing.Point(12, 19);
            this.buttonMCG.Name = "buttonMCG";
            this.buttonMCG.Size = new System.Drawing.Size(91, 17);
            this.buttonMCG.TabIndex = 0;
            this.buttonMCG.Text = "&MCG enabled";
            this.toolTip.SetToolTip(this.buttonMCG, "If checked, \r\npick MCG \r\nobjects.");
            this.buttonMCG.UseVisualStyleBackColor = true;
            this.buttonMCG.CheckedChanged += new System.EventHandler(this.CheckBox_McgCheckedChanged);
            // 
            // pickOff
            // 
            this.pickOff.AutoSize = true;
            this.pickOff.Checked = true;
            this.pickOff.Location = new System.Drawing.Point(6, 180);
            this.pickOff.Name = "pickOff";
            this.pickOff.Size = new System.Drawing.Size(39, 17);
            this.pickOff.TabIndex = 4;
            this.pickOff.TabStop = true;
            this.pickOff.Text = "&Off";
            this.toolTip.SetToolTip(this.pickOff, "Chart picker OFF");
            this.pickOff.UseVisualStyleBackColor = true;
            this.pickOff.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickAreas
            // 
            this.pickAreas.AutoSize = true;
            this.pickAreas.Location = new System.Drawing.Point(6, 157);
            this.pickAreas.Name = "pickAreas";
            this.pickAreas.Size = new System.Drawing.Size(52, 17);
            this.pickAreas.TabIndex = 3;
            this.pickAreas.Text = "&Areas";
            this.toolTip.SetToolTip(this.pickAreas, "Pick areas");
            this.pickAreas.UseVisualStyleBackColor = true;
            this.pickAreas.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickLines
            // 
            this.pickLines.AutoSize = true;
            this.pickLines.Location = new System.Drawing.Point(6, 134);
            this.pickLines.Name = "pickLines";
            this.pickLines.Size = new System.Drawing.Size(50, 17);
            this.pickLines.TabIndex = 2;
            this.pickLines.Text = "&Lines";
            this.toolTip.SetToolTip(this.pickLines, "Pick lines");
            this.pickLines.UseVisualStyleBackColor = true;
            this.pickLines.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMarkNodes
            // 
            this.pickMarkNodes.AutoSize = true;
            this.pickMarkNodes.Location = new System.Drawing.Point(6, 20);
            this.pickMarkNodes.Name = "pickMarkNodes";
            this.pickMarkNodes.Size = new System.Drawing.Size(82, 17);
            this.pickMarkNodes.TabIndex = 0;
            this.pickMarkNodes.Text = "&Mark nodes";
            this.toolTip.SetToolTip(this.pickMarkNodes, "If checked, draw \r\nan orange marker \r\nat pick points.");
            this.pickMarkNodes.UseVisualStyleBackColor = true;
            this.pickMarkNodes.CheckedChanged += new System.EventHandler(this.CheckBox_CheckChanged);
            // 
            // pickPoints
            // 
            this.pickPoints.AutoSize = true;
            this.pickPoints.Location = new System.Drawing.Point(6, 111);
            this.pickPoints.Name = "pickPoints";
            this.pickPoints.Size = new System.Drawing.Size(54, 17);
            this.pickPoints.TabIndex = 1;
            this.pickPoints.Text = "&Points";
            this.toolTip.SetToolTip(this.pickPoints, "Pick points");
            this.pickPoints.UseVisualStyleBackColor = true;
            this.pickPoints.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgBoundary
            // 
            this.pickMcgBoundary.AutoSize = true;
            this.pickMcgBoundary.Location = new System.Drawing.Point(6, 65);
            this.pickMcgBoundary.Name = "pickMcgBoundary";
            this.pickMcgBoundary.Size = new System.Drawing.Size(70, 17);
            this.pickMcgBoundary.TabIndex = 2;
            this.pickMcgBoundary.Text = "&Boundary";
            this.toolTip.SetToolTip(this.pickMcgBoundary, "Pick \r\nBoundary nodes");
            this.pickMcgBoundary.UseVisualStyleBackColor = true;
            this.pickMcgBoundary.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgOff
            // 
            this.pickMcgOff.AutoSize = true;
            this.pickMcgOff.Checked = true;
            this.pickMcgOff.Location = new System.Drawing.Point(6, 180);
            this.pickMcgOff.Name = "pickMcgOff";
            this.pickMcgOff.Size = new System.Drawing.Size(39, 17);
            this.pickMcgOff.TabIndex = 7;
            this.pickMcgOff.TabStop = true;
            this.pickMcgOff.Text = "&Off";
            this.toolTip.SetToolTip(this.pickMcgOff, "Picker OFF");
            this.pickMcgOff.UseVisualStyleBackColor = true;
            this.pickMcgOff.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgSoundings
            // 
            this.pickMcgSoundings.AutoSize = true;
            this.pickMcgSoundings.Location = new System.Drawing.Point(6, 88);
            this.pickMcgSoundings.Name = "pickMcgSoundings";
            this.pickMcgSoundings.Size = new System.Drawing.Size(75, 17);
            this.pickMcgSoundings.TabIndex = 3;
            this.pickMcgSoundings.Text = "&Soundings";
            this.toolTip.SetToolTip(this.pickMcgSoundings, "Pick Soundings");
            this.pickMcgSoundings.UseVisualStyleBackColor = true;
            this.pickMcgSoundings.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgAreas
            // 
            this.pickMcgAreas.AutoSize = true;
            this.pickMcgAreas.Location = new System.Drawing.Point(6, 157);
            this.pickMcgAreas.Name = "pickMcgAreas";
            this.pickMcgAreas.Size = new System.Drawing.Size(52, 17);
            this.pickMcgAreas.TabIndex = 6;
            this.pickMcgAreas.Text = "&Areas";
            this.toolTip.SetToolTip(this.pickMcgAreas, "Pick Areas");
            this.pickMcgAreas.UseVisualStyleBackColor = true;
            this.pickMcgAreas.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgLines
            // 
            this.pickMcgLines.AutoSize = true;
            this.pickMcgLines.Location = new System.Drawing.Point(6, 134);
            this.pickMcgLines.Name = "pickMcgLines";
            this.pickMcgLines.Size = new System.Drawing.Size(50, 17);
            this.pickMcgLines.TabIndex = 5;
            this.pickMcgLines.Text = "&Lines";
            this.toolTip.SetToolTip(this.pickMcgLines, "Pick Lines");
            this.pickMcgLines.UseVisualStyleBackColor = true;
            this.pickMcgLines.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgPoints
            // 
            this.pickMcgPoints.AutoSize = true;
            this.pickMcgPoints.Location = new System.Drawing.Point(6, 111);
            this.pickMcgPoints.Name = "pickMcgPoints";
            this.pickMcgPoints.Size = new System.Drawing.Size(54, 17);
            this.pickMcgPoints.TabIndex = 4;
            this.pickMcgPoints.Text = "&Points";
            this.toolTip.SetToolTip(this.pickMcgPoints, "Pick Points");
            this.pickMcgPoints.UseVisualStyleBackColor = true;
            this.pickMcgPoints.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgChains
            // 
            this.pickMcgChains.AutoSize = true;
            this.pickMcgChains.Location = new System.Drawing.Point(6, 42);
            this.pickMcgChains.Name = "pickMcgChains";
            this.pickMcgChains.Size = new System.Drawing.Size(57, 17);
            this.pickMcgChains.TabIndex = 1;
            this.pickMcgChains.Text = "&Chains";
            this.toolTip.SetToolTip(this.pickMcgChains, "Pick Chains");
            this.pickMcgChains.UseVisualStyleBackColor = true;
            this.pickMcgChains.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickMcgNodes
            // 
            this.pickMcgNodes.AutoSize = true;
            this.pickMcgNodes.Location = new System.Drawing.Point(6, 19);
            this.pickMcgNodes.Name = "pickMcgNodes";
            this.pickMcgNodes.Size = new System.Drawing.Size(56, 17);
            this.pickMcgNodes.TabIndex = 0;
            this.pickMcgNodes.Text = "&Nodes";
            this.toolTip.SetToolTip(this.pickMcgNodes, "Pick Nodes");
            this.pickMcgNodes.UseVisualStyleBackColor = true;
            this.pickMcgNodes.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvOff
            // 
            this.pickNcvOff.AutoSize = true;
            this.pickNcvOff.Checked = true;
            this.pickNcvOff.Location = new System.Drawing.Point(6, 180);
            this.pickNcvOff.Name = "pickNcvOff";
            this.pickNcvOff.Size = new System.Drawing.Size(39, 17);
            this.pickNcvOff.TabIndex = 6;
            this.pickNcvOff.TabStop = true;
            this.pickNcvOff.Text = "&Off";
            this.toolTip.SetToolTip(this.pickNcvOff, "Picker OFF");
            this.pickNcvOff.UseVisualStyleBackColor = true;
            this.pickNcvOff.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvSoundings
            // 
            this.pickNcvSoundings.AutoSize = true;
            this.pickNcvSoundings.Location = new System.Drawing.Point(6, 88);
            this.pickNcvSoundings.Name = "pickNcvSoundings";
            this.pickNcvSoundings.Size = new System.Drawing.Size(75, 17);
            this.pickNcvSoundings.TabIndex = 2;
            this.pickNcvSoundings.Text = "&Soundings";
            this.toolTip.SetToolTip(this.pickNcvSoundings, "Pick Soundings");
            this.pickNcvSoundings.UseVisualStyleBackColor = true;
            this.pickNcvSoundings.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvAreas
            // 
            this.pickNcvAreas.AutoSize = true;
            this.pickNcvAreas.Location = new System.Drawing.Point(6, 157);
            this.pickNcvAreas.Name = "pickNcvAreas";
            this.pickNcvAreas.Size = new System.Drawing.Size(52, 17);
            this.pickNcvAreas.TabIndex = 5;
            this.pickNcvAreas.Text = "&Areas";
            this.toolTip.SetToolTip(this.pickNcvAreas, "Pick Areas");
            this.pickNcvAreas.UseVisualStyleBackColor = true;
            this.pickNcvAreas.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvLines
            // 
            this.pickNcvLines.AutoSize = true;
            this.pickNcvLines.Location = new System.Drawing.Point(6, 134);
            this.pickNcvLines.Name = "pickNcvLines";
            this.pickNcvLines.Size = new System.Drawing.Size(50, 17);
            this.pickNcvLines.TabIndex = 4;
            this.pickNcvLines.Text = "&Lines";
            this.toolTip.SetToolTip(this.pickNcvLines, "Pick Lines");
            this.pickNcvLines.UseVisualStyleBackColor = true;
            this.pickNcvLines.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvPoints
            // 
            this.pickNcvPoints.AutoSize = true;
            this.pickNcvPoints.Location = new System.Drawing.Point(6, 111);
            this.pickNcvPoints.Name = "pickNcvPoints";
            this.pickNcvPoints.Size = new System.Drawing.Size(54, 17);
            this.pickNcvPoints.TabIndex = 3;
            this.pickNcvPoints.Text = "&Points";
            this.toolTip.SetToolTip(this.pickNcvPoints, "Pick Points");
            this.pickNcvPoints.UseVisualStyleBackColor = true;
            this.pickNcvPoints.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // pickNcvNodes
            // 
            this.pickNcvNodes.AutoSize = true;
            this.pickNcvNodes.Location = new System.Drawing.Point(6, 19);
            this.pickNcvNodes.Name = "pickNcvNodes";
            this.pickNcvNodes.Size = new System.Drawing.Size(56, 17);
            this.pickNcvNodes.TabIndex = 0;
            this.pickNcvNodes.Text = "&Nodes";
            this.toolTip.SetToolTip(this.pickNcvNodes, "Pick Nodes");
            this.pickNcvNodes.UseVisualStyleBackColor = true;
            this.pickNcvNodes.CheckedChanged += new System.EventHandler(this.RadioButton_Changed);
            // 
            // buttonNCV
            // 
            this.buttonNCV.AutoSize = true;
            this.buttonNCV.Location = new System.Drawing.Point(12, 19);
            this.buttonNCV.Name = "buttonNCV";
            this.buttonNCV.Size = new System.Drawing.Size(89, 17);
            this.buttonNCV.TabIndex = 0;
            this.buttonNCV.Text = "&NCV enabled";
            this.toolTip.SetToolTip(this.buttonNCV, "If checked, \r\npick NCV \r\nobjects.");
            this.buttonNCV.UseVisualStyleBackColor = true;
            this.buttonNCV.CheckedChanged += new System.EventHandler(this.CheckBox_NcvCheckedChanged);
            // 
            // buttonDisplayInfo
            // 
            this.buttonDisplayInfo.Location = new System.Drawing.Point(12, 8);
            this.buttonDisplayInfo.Name = "buttonDisplayInfo";
            this.buttonDisplayInfo.Size = new System.Drawing.Size(115, 23);
            this.buttonDisplayInfo.TabIndex = 4;
            this.buttonDisplayInfo.Text = "&Display file info...";
            this.toolTip.SetToolTip(this.buttonDisplayInfo, "Open the object text \r\nfile information form.");
            this.buttonDisplayInfo.UseVisualStyleBackColor = true;
            this.buttonDisplayInfo.Click += new System.EventHandler(this.Button_DisplayFileInfo);
            // 
            // pickNcoOff
            // 
            this.pickNcoOff.AutoSize = true;
            this.pickNcoOff.Checked = true;
            this.pickNcoOff.Location = new System.Drawing.Point(6, 180);
            this.pickNcoOff.Name = "pickNcoOff";
            this.pickNcoOff.Size = new System.Drawing.Size(39, 17);
            this.pickNcoOff.TabIndex = 6;
            this.pickNcoOff.TabStop = true;
            this.pickNcoOff.Text = "&Off";
            this.toolTip.SetToolTip(this.pickNcoOff, "Picker OFF");
            this.pickNcoOff.UseVisualStyleBackColor = true;
            // 
            // pickNcoPoints
            // 
            this.pickNcoPoints.AutoSize = true;
            this.pickNcoPoints.Location = new System.Drawing.Point(6, 111);
            this.pickNcoPoints.Name = "pickNcoPoints";
            this.pickNcoPoints.Size = new System.Drawing.Size(54, 17);
            this.pickNcoPoints.TabIndex = 3;
            this.pickNcoPoints.Text = "&Points";
            this.toolTip.SetToolTip(this.pickNcoPoints, "Pick Points");
            this.pickNcoPoints.UseVisualStyleBackColor = true;
            // 
            // pickNcoSoundings
            // 
            this.pickNcoSoundings.AutoSize = true;
            this.pickNcoSoundings.Location = new System.Drawing.Point(6, 88);
            this.pickNcoSoundings.Name = "pickNcoSoundings";
            this.pickNcoSoundings.Size = new System.Drawing.Size(75, 17);
            this.pickNcoSoundings.TabIndex = 2;
            this.pickNcoSoundings.Text = "&Soundings";
            this.toolTip.SetToolTip(this.pickNcoSoundings, "Pick Soundings");
            this.pickNcoSoundings.UseVisualStyleBackColor = true;
            // 
            // pickNcoLines
            // 
            this.pickNcoLines.AutoSize = true;
            this.pickNcoLines.Location = new System.Drawing.Point(6, 134);
            this.pickNcoLines.Name = "pickNcoLines";
            this.pickNcoLines.Size = new System.Drawing.Size(50, 17);
            this.pickNcoLines.TabIndex = 4;
            this.pickNcoLines.Text = "&Lines";
            this.toolTip.SetToolTip(this.pickNcoLines, "Pick Lines");
            this.pickNcoLines.UseVisualStyleBackColor = true;
            // 
            // buttonNCO
            // 
            this.buttonNCO.AutoSize = true;
            this.buttonNCO.Location = new System.Drawing.Point(12, 19);
            this.buttonNCO.Name = "buttonNCO";
            this.buttonNCO.Size = new System.Drawing.Size(90, 17);
            this.buttonNCO.TabIndex = 0;
            this.buttonNCO.Text = "&NCO enabled";
            this.toolTip.SetToolTip(this.buttonNCO, "If checked, \r\npick NCO\r\nobjects.");
            this.buttonNCO.UseVisualStyleBackColor = true;
            this.buttonNCO.CheckedChanged += new System.EventHandler(this.CheckBox_NcoCheckedChanged);
            // 
            // pickNcoCoverage
            // 
            this.pickNcoCoverage.AutoSize = true;
            this.pickNcoCoverage.Location = new System.Drawing.Point(6, 65);
            this.pickNcoCoverage.Name = "pickNcoCoverage";
            this.pickNcoCoverage.Size = new System.Drawing.Size(71, 17);
            this.pickNcoCoverage.TabIndex = 7;
            this.pickNcoCoverage.Text = "&Coverage";
            this.toolTip.SetToolTip(this.pickNcoCoverage, "Pick Coverage");
            this.pickNcoCoverage.UseVisualStyleBackColor = true;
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
            // groupBoxMCG
            // 
            this.groupBoxMCG.Controls.Add(this.groupBoxMcgButtons);
            this.groupBoxMCG.Controls.Add(this.buttonMCG);
            this.groupBoxMCG.Location = new System.Drawing.Point(133, 37);
            this.groupBoxMCG.Name = "groupBoxMCG";
            this.groupBoxMCG.Size = new System.Drawing.Size(119, 265);
            this.groupBoxMCG.TabIndex = 2;
            this.groupBoxMCG.TabStop = false;
            this.groupBoxMCG.Text = "&MCG objects";
            // 
            // groupBoxMcgButtons
            // 
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgNodes);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgBoundary);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgChains);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgOff);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgPoints);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgSoundings);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgLines);
            this.groupBoxMcgButtons.Controls.Add(this.pickMcgAreas);
            this.groupBoxMcgButtons.Enabled = false;
            this.groupBoxMcgButtons.Location = new System.Drawing.Point(6, 44);
            this.groupBoxMcgButtons.Name = "groupBoxMcgButtons";
            this.groupBoxMcgButtons.Size = new System.Drawing.Size(107, 214);
            this.groupBoxMcgButtons.TabIndex = 1;
            this.groupBoxMcgButtons.TabStop = false;
            // 
            // groupBoxENC
            // 
            this.groupBoxENC.Controls.Add(this.groupBoxEncButtons);
            this.groupBoxENC.Controls.Add(this.buttonENC);
            this.groupBoxENC.Location = new System.Drawing.Point(8, 37);
            this.groupBoxENC.Name = "groupBoxENC";
            this.groupBoxENC.Size = new System.Drawing.Size(119, 265);
            this.groupBoxENC.TabIndex = 1;
            this.groupBoxENC.TabStop = false;
            this.groupBoxENC.Text = "&ENC objects";
            // 
            // groupBoxEncButtons
            // 
            this.groupBoxEncButtons.Controls.Add(this.pickMarkNodes);
            this.groupBoxEncButtons.Controls.Add(this.pickOff);
            this.groupBoxEncButtons.Controls.Add(this.pickPoints);
            this.groupBoxEncButtons.Controls.Add(this.pickAreas);
            this.groupBoxEncButtons.Controls.Add(this.pickLines);
            this.groupBoxEncButtons.Enabled = false;
            this.groupBoxEncButtons.Location = new System.Drawing.Point(6, 44);
            this.groupBoxEncButtons.Name = "groupBoxEncButtons";
            this.groupBoxEncButtons.Size = new System.Drawing.Size(107, 214);
            this.groupBoxEncButtons.TabIndex = 1;
            this.groupBoxEncButtons.TabStop = false;
            // 
            // groupBoxNCV
            // 
            this.groupBoxNCV.Controls.Add(this.groupBoxNcvButtons);
            this.groupBoxNCV.Controls.Add(this.buttonNCV);
            this.groupBoxNCV.Location = new System.Drawing.Point(258, 37);
            this.groupBoxNCV.Name = "groupBoxNCV";
            this.groupBoxNCV.Size = new System.Drawing.Size(119, 265);
            this.groupBoxNCV.TabIndex = 3;
            this.groupBoxNCV.TabStop = false;
            this.groupBoxNCV.Text = "&NCV objects";
            // 
            // groupBoxNcvButtons
            // 
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvNodes);
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvOff);
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvPoints);
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvSoundings);
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvLines);
            this.groupBoxNcvButtons.Controls.Add(this.pickNcvAreas);
            this.groupBoxNcvButtons.Enabled = false;
            this.groupBoxNcvButtons.Location = new System.Drawing.Point(6, 44);
            this.groupBoxNcvButtons.Name = "groupBoxNcvButtons";
            this.groupBoxNcvButtons.Size = new System.Drawing.Size(107, 214);
            this.groupBoxNcvButtons.TabIndex = 1;
            this.groupBoxNcvButtons.TabStop = false;
            // 
            // labelStatus
            // 
            this.labelStatus.BackColor = System.Drawing.Color.Yellow;
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(2, 309);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(506, 20);
            this.labelStatus.TabIndex = 5;
            this.labelStatus.Text = "No charts loaded.";
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxNCO
            // 
            this.groupBoxNCO.Controls.Add(this.groupBoxNcoButtons);
            this.groupBoxNCO.Controls.Add(this.buttonNCO);
            this.groupBoxNCO.Location = new System.Drawing.Point(383, 37);
            this.groupBoxNCO.Name = "groupBoxNCO";
            this.groupBoxNCO.Size = new System.Drawing.Size(119, 265);
            this.groupBoxNCO.TabIndex = 4;
            this.groupBoxNCO.TabStop = false;
            this.groupBoxNCO.Text = "&NCO objects";
            // 
            // groupBoxNcoButtons
            // 
            this.groupBoxNcoButtons.Controls.Add(this.pickNcoCoverage);
            this.groupBoxNcoButtons.Controls.Add(this.pickNcoOff);
            this.groupBoxNcoButtons.Controls.Add(this.pickNcoPoints);
            this.groupBoxNcoButtons.Controls.Add(this.pickNcoSoundings);
            this.groupBoxNcoButtons.Controls.Add(this.pickNcoLines);
            this.groupBoxNcoButtons.Enabled = false;
            this.groupBoxNcoButtons.Location = new System.Drawing.Point(6, 44);
            this.groupBoxNcoButtons.Name = "groupBoxNcoButtons";
            this.groupBoxNcoButtons.Size = new System.Drawing.Size(107, 214);
            this.groupBoxNcoButtons.TabIndex = 1;
            this.groupBoxNcoButtons.TabStop = false;
            // 
            // FormObjectInformationPicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(510, 331);
            this.Controls.Add(this.groupBoxNCO);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.groupBoxNCV);
            this.Controls.Add(this.buttonDisplayInfo);
            this.Controls.Add(this.groupBoxENC);
            this.Controls.Add(this.groupBoxMCG);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "FormObjectInformationPicker";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Object information picker";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.groupBoxMCG.ResumeLayout(false);
            this.groupBoxMCG.PerformLayout();
            this.groupBoxMcgButtons.ResumeLayout(false);
            this.groupBoxMcgButtons.PerformLayout();
            this.groupBoxENC.ResumeLayout(false);
            this.groupBoxENC.PerformLayout();
            this.groupBoxEncButtons.ResumeLayout(false);
            this.groupBoxEncButtons.PerformLayout();
            this.groupBoxNCV.ResumeLayout(false);
            this.groupBoxNCV.PerformLayout();
            this.groupBoxNcvButtons.ResumeLayout(false);
            this.groupBoxNcvButtons.PerformLayout();
            this.groupBoxNCO.ResumeLayout(false);
            this.groupBoxNCO.PerformLayout();
            this.groupBoxNcoButtons.ResumeLayout(false);
            this.groupBoxNcoButtons.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}

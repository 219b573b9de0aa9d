/*
 * A dialog for the anchor alarm: it keeps a circle of user-set radius around a stored anchor
 * position, draws it on the chart, and plays a sound and a spoken warning when asked. The main
 * form calls DrawAlarmZone on each overlay draw and AnnounceAlarm when an alarm is in effect.
 * AnnounceAlarm runs one background thread at a time, which disables the Test button until it
 * ends. The checkboxes hold the live state, and the lat and lon fields hold the anchor position.
 * Both are read from the user settings at construction and written back to them only by
 * FormFinalClose on a host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using System.ComponentModel;


using System.Threading;
using System.Media;// SoundPlayer

namespace MarinePlotter
{
public class FormAlarmAnchor : Form
{
	/// <summary>
	/// Stays null if the wave file could not be loaded; the announce thread checks for this before
	/// playing.
	/// </summary>
	private readonly SoundPlayer player = null;
	protected Settings formSettings = new Settings();
	/// <summary>
	/// The running announce thread, or null; used so that only one announcement runs at a time.
	/// </summary>
	private Thread thread = null;
	/// <summary>
	/// Set while Button_Enabled runs, because that handler unchecks checkBoxEnabled itself and
	/// would otherwise re-enter.
	/// </summary>
	private bool busyEnable = false;
	/// <summary>
	/// Lets Form_Closing pass a user close through instead of hiding the form.
	/// </summary>
	private bool finalClose = false;
	/// <summary>
	/// Toggled on each flashing draw, so successive overlay redraws alternate red and green.
	/// </summary>
	private bool blink = false;
	/// <summary>
	/// Anchor centre in degrees; NaN when no location has been set.
	/// </summary>
	public double lat;
	public double lon;
	private readonly Brush brushTransparentRed = new SolidBrush( Color.FromArgb(80, 255,0,0) );
	private readonly Brush brushTransparentGreen = new SolidBrush( Color.FromArgb(80, 0,255,0) );

	/// <summary>
	/// User-scoped values that are persisted between runs; the NaN defaults for the anchor position
	/// mean that no location has been set.
	/// </summary>
	protected sealed class Settings : ClassSettings
	{
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("False")]
		public bool BEnabled
		{
			get { return ((bool)(this["BEnabled"])); }
			set { this["BEnabled"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("True")]
		public bool BFlash
		{
			get { return ((bool)(this["BFlash"])); }
			set { this["BFlash"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("True")]
		public bool BVoice
		{
			get { return ((bool)(this["BVoice"])); }
			set { this["BVoice"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("True")]
		public bool BSound
		{
			get { return ((bool)(this["BSound"])); }
			set { this["BSound"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("100")]
		public double Radius
		{
			get { return ((double)(this["Radius"])); }
			set { this["Radius"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("NaN")]
		public double AnchorLat
		{
			get { return ((double)(this["AnchorLat"])); }
			set { this["AnchorLat"] = value; }
		}
		[UserScopedSettingAttribute()]
		[DefaultSettingValueAttribute("NaN")]
		public double AnchorLon
		{
			get { return ((double)(this["AnchorLon"])); }
			set { this["AnchorLon"] = value; }
		}

	}

	public FormAlarmAnchor( )
	{
		InitializeComponent();
		// The main form owns the dialog, so Form_Closing can hand focus back to it after hiding.
		this.Owner = ClassForms.formMarinePlotter;
		string s = ClassFolders.GetCommonSoundsFolder();
		// If the player cannot be created, the error is logged and the alarm still works without
		// sound.
		try
		{
			player = new SoundPlayer( s + @"\Alarm Anchor.wav" ) ; // Full Path to your wave file
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0853", "FormAlarmAnchor", string.Format(".FormAlarmAnchor.c_tor ... Could not create the alarm sound player\r\n{0}",e.Message ));
		}

		LoadFormSettings();
	}

	public void FormSettingsUpgrade()
	{
		// Only the host migrates and saves settings from an earlier build; every instance then
		// reloads them into the controls.
		if ( ClassForms.formMarinePlotter.ThisIsHost() )
		{
			formSettings.Upgrade();
			formSettings.Save();
		}
		LoadFormSettings();
	}

	public void AnnounceAlarm()
	{
		// Clients stay silent, so only the host announces the alarm.
		if ( ClassForms.formMarinePlotter.ThisIsClient() )
			return;

		// The thread sets itself to null when done, so a call made during the sound, speech or
		// 5-second pause is ignored.
		if ( thread == null || !thread.IsAlive )
		{
			thread = new Thread( ThreadAnnounceAlarm );
			thread.Start();
		}
	}

	public bool AudioEnabled()
	{
		// Returns true when voice is checked, whether or not the alarm is enabled, or when both
		// enabled and sound are checked.
		return ( checkBoxEnabled.Checked && checkBoxSound.Checked ) || checkBoxVoice.Checked; 
	}

	public void DisableAlarm()
	{
		checkBoxEnabled.Checked = false;
		ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
	}
	public bool IsEnabled()
	{
		return checkBoxEnabled.Checked;
	}
	public void SetAnchorLocation( double lat, double lon )
	{
		// Updates the in-memory settings too, but nothing is written to disk until Save runs.
		formSettings.AnchorLat = this.lat = lat;
		formSettings.AnchorLon = this.lon = lon;
	}

	public void DrawAlarmZone( Graphics g, int W, int H, bool alarm )
	{
		if ( !IsEnabled() )
			return;

		ClassMercatorProjection MP = ClassForms.formMarinePlotter.MP;

		try
		{
			// Converts the radius from metres to degrees of latitude, at 1852 m per nautical mile
			// and 60 nautical miles per degree. For example, 100 m gives 100 / 1852 / 60, which is
			// about 0.0009°.
			double miles = (double)numericUpDown.Value / 1852.0d / 60.0d;
			// Diameter in pixels, taken from the vertical projection of one radius north of the
			// anchor. The ellipse is drawn in a square of this size.
			double pix = 2 * Math.Abs(MP.GetYfromLat( lat, H ) - MP.GetYfromLat( lat + miles, H ) );
			int height = (int)pix;
			int width = (int)pix;
			// Zones 14 pixels or less across are not drawn at all, so at small scales nothing
			// marks the anchor.
			if ( width > 14 )
			{
				int x = (int)MP.GetXfromLon( lon, W );
				int y = (int)MP.GetYfromLat( lat, H );
				int x1 = x - width/2;
				int y1 = y - height/2;
				// Without an alarm, or with Flash off, the zone is steady green.
				if ( alarm && checkBoxFlash.Checked  )
				{
					if ( blink )
						g.FillEllipse( brushTransparentRed, x1 , y1 , width, height );
					else
						g.FillEllipse( brushTransparentGreen, x1 , y1 , width, height );

					blink = !blink; 
				}
				else
					g.FillEllipse( brushTransparentGreen, x1 , y1 , width, height );

				// A small white square marks the anchor point itself.
				g.FillRectangle( Brushes.White, x-2, y-2, 4, 4 );
			}
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0854", "FormAlarmAnchor", string.Format(".FormAlarmAnchor.DrawAlarmZone ... {0}",e.Message));
		}

	}

	private void TestEnabled( bool enabled )
	{
		// When called from the announce thread, the call is re-posted to the UI thread with
		// BeginInvoke and returns at once.
		if (buttonTest.InvokeRequired)
		{
			var d = new TestEnabledDelegate(TestEnabled);
			
			try
			{
				BeginInvoke( d, new object[] { enabled } );
			}
			catch ( Exception e )
			{
				ClassErrors.Write("Error0855", "FormAlarmAnchor", string.Format(".TestEnabled: Invoke failed ... {0}", e.Message ));
			}
			return;
		}
		buttonTest.Enabled = enabled;
	}

	private delegate void TestEnabledDelegate( bool enabled );

	/// <summary>
	/// Runs on the worker thread: it disables Test, plays the wave file synchronously, then speaks,
	/// then waits, then enables Test again. Sound needs both the main form's alarm-sounds item and
	/// the Sound checkbox.
	/// </summary>
	private void ThreadAnnounceAlarm()
	{
		if ( !checkBoxEnabled.Checked )
			return;

		TestEnabled( false );
				
		if ( ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && player != null )
		{
			try
			{
				player.PlaySync();
			}
			catch ( Exception e )
			{
				ClassErrors.Write("Error0856", "FormAlarmAnchor", string.Format(".FormAnchorAlarm.ThreadAnnounceAlarm ... Play sound failed\r\n{0}",e.Message));
			}
		}
		
		if ( checkBoxVoice.Checked )
			ClassSpeech.Speak("Anchor alarm");
		
		// Holds the thread alive for 5 seconds after announcing, which spaces out repeated alarms
		// and keeps Test disabled.
		System.Threading.Thread.Sleep( 5000 );

		TestEnabled( true );
				
		// Clearing the field lets the next AnnounceAlarm start a new thread.
		thread = null;
	}


	private void Radius_Changed(object sender, EventArgs e)
	{
		if ( IsEnabled() )
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
	}

	private void Button_Enabled(object sender, EventArgs e)
	{
		// Unchecking the box inside this handler fires CheckedChanged again; this flag makes that
		// nested call return at once.
		if ( busyEnable )
			return;

		busyEnable = true;
		if ( IsEnabled() )
		{
			// Enabling drops any active go-to waypoint, so the user is asked first when one
			// exists. Answering No unchecks the box.
			if ( ClassWaypoints.NextWaypoint != null )
				if ( MessageBox.Show( this, "Enabling the anchor alarm will disable the current waypoint 'go to'.\r\n\r\nDo you want to enable the anchor alarm now?", "Verify anchor alarm enable", MessageBoxButtons.YesNo) == DialogResult.No )
				{
					checkBoxEnabled.Checked = false;
					busyEnable = false;
					return;
				}
			
			// double.Equals treats NaN as equal to NaN, so this detects an anchor position that
			// was never set.
			if ( formSettings.AnchorLat.Equals( double.NaN ) || formSettings.AnchorLon.Equals( double.NaN ) )
			{
				MessageBox.Show( this, "Anchor location not set.\r\n\r\nThe alarm is disabled.", "Could not enable the alarm");
				checkBoxEnabled.Checked = false;
				busyEnable = false;
				return;
			}
			// With the alarm on, the display stops following, shows the anchorage, and clears the
			// next waypoint.
			ClassForms.formMarinePlotter.SetFollowing( false, true);
			ClassForms.formMarinePlotter.DisplayAnchorage();
			ClassWaypoints.NextWaypoint = null;
			busyEnable = false;
		}
		else
		{
			ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			busyEnable = false;
		}
	}

	private void Button_SetLocation(object sender, EventArgs e)
	{
		Refresh();
		// The anchor centre is taken from the current GPS fix, and only when GPS is enabled and
		// has a fix.
		if ( ClassGPS.BEnabled )
		{
 			if ( ClassGPS.BLostFix )
				MessageBox.Show( this, "GPS lost fix.", "Could not set the Anchor alarm location." );
			else
			{
				formSettings.AnchorLat = lat = ClassGPS.latFix;
				formSettings.AnchorLon = lon = ClassGPS.lonFix;
				if ( IsEnabled() )
					ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
			}
		}
		else
			MessageBox.Show( this, "GPS is not enabled.", "Could not set the Anchor alarm location." );
	}
	private void Button_Test(object sender, EventArgs e)
	{
		AnnounceAlarm();
	}
 	private void Help_Requested(object sender, HelpEventArgs hlpevent)
	{
		ClassHelp.ShowHelp( this, "" );
	}

	// =========================
	// LoadFormSettings
	private void LoadFormSettings()
	{
		// Each value is loaded in its own try block, so one bad stored value does not stop the
		// rest. A radius outside the control's 5 to 9999 range throws and leaves the control's
		// current value.
		formSettings.Reload();

		try
		{ 
			numericUpDown.Value = (decimal)formSettings.Radius;
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0857", "FormAlarmAnchor", string.Format(".LoadFormSettings radius:\r\n{0}",e.Message));
		}

		try { checkBoxVoice.Checked = formSettings.BVoice; }
		catch ( Exception e )
		{
			ClassErrors.Write("Error0858", "FormAlarmAnchor", string.Format(".LoadFormSettings BVoice:\r\n{0}",e.Message));
		}

		try
		{ 
			checkBoxSound.Checked = formSettings.BSound; 
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0859", "FormAlarmAnchor", string.Format(".LoadFormSettings BSound:\r\n{0}",e.Message));
		}

		try
		{ 
			checkBoxFlash.Checked = formSettings.BFlash; 
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0860", "FormAlarmAnchor", string.Format(".LoadFormSettings BFlash:\r\n{0}",e.Message));
		}

		try
		{ 
			// Setting Checked raises Button_Enabled, which may show its prompts while loading.
			checkBoxEnabled.Checked = formSettings.BEnabled; 
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0861", "FormAlarmAnchor", string.Format(".LoadFormSettings BEnabled:\r\n{0}",e.Message));
		}

		try
		{ 
			lat = formSettings.AnchorLat; 
			lon = formSettings.AnchorLon; 
		}
		catch ( Exception e )
		{
			ClassErrors.Write("Error0862", "FormAlarmAnchor", string.Format(".LoadFormSettings (lat,lon):\r\n{0}",e.Message));
		}

		// Without a stored anchor position the alarm cannot stay enabled, so it is switched off
		// both in the settings and in the control.
		if ( double.IsNaN( lat ) || double.IsNaN( lon ) )
			formSettings.BEnabled = checkBoxEnabled.Checked = false;

	}

	// =========================
	// SaveFormSettings
	private void SaveFormSettings()
	{
		// GoTo client doesn't have to save settings, host saves them
		if ( ClassForms.formMarinePlotter.ThisIsClient() )
			return;

		this.WindowState = FormWindowState.Normal;
		formSettings.Radius 		= (double)numericUpDown.Value;
		formSettings.BEnabled 		= checkBoxEnabled.Checked;
		formSettings.BVoice 		= checkBoxVoice.Checked;
		formSettings.BSound 		= checkBoxSound.Checked;
		formSettings.BFlash 		= checkBoxFlash.Checked;
		formSettings.AnchorLat 		= lat;
		formSettings.AnchorLon 		= lon;

		formSettings.Save();
	}

	// =========================
	// Form_Load
	private void Form_Load(object sender, EventArgs e)
	{
	}
	// =========================
	// Form_Closing
	private void Form_Closing(object sender, FormClosingEventArgs e)
	{
		ClassHelp.Close( this, "" );
		// A user close only hides the dialog so it can be shown again with its state intact;
		// FormFinalClose saves the settings before its Close call.
		if ( finalClose || e.CloseReason != CloseReason.UserClosing )
			return;
		e.Cancel = true;
		this.Hide();
		if ( Owner != null )
			Owner.Focus();
	}

	// =========================
	// Form_Close method
	private void Form_Close(object sender, EventArgs e)
	{
		Close();
	}
	// =========================
	// FormFinalClose
	public void FormFinalClose()
	{
		// Settings are saved first; finalClose is then set before Close, so Form_Closing lets this
		// close go through instead of hiding.
		SaveFormSettings();
		finalClose = true;
		Close();
	}

	protected override void Dispose( bool disposing )
	{
		if (disposing)
			if (components != null)
			{
				// The brushes are disposed here together with the designer components.
				brushTransparentGreen.Dispose();
				brushTransparentRed.Dispose();
				components.Dispose();
			}
		base.Dispose(disposing);
	}

    // ==============================================================================
    // Method: InitializeComponent
    // Purpose: Create the form
    private void InitializeComponent()
    {
    	this.Padding = new System.Windows.Forms.Padding(2);
	    this.components 			= new System.ComponentModel.Container();
	    this.checkBoxEnabled 		= new System.Windows.Forms.CheckBox();
	    this.toolTip 				= new System.Windows.Forms.ToolTip(this.components);
	    this.numericUpDown 			= new System.Windows.Forms.NumericUpDown();
	    this.checkBoxSound 			= new System.Windows.Forms.CheckBox();
	    this.checkBoxVoice 			= new System.Windows.Forms.CheckBox();
	    this.buttonSetLocation 		= new System.Windows.Forms.Button();
	    this.buttonTest 			= new System.Windows.Forms.Button();
	    this.buttonClose 			= new System.Windows.Forms.Button();
	    this.label1 				= new System.Windows.Forms.Label();
	    this.checkBoxFlash 			= new System.Windows.Forms.CheckBox();
	    ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).BeginInit();
	    this.SuspendLayout();

	    // 
	    // checkBoxEnabled
	    // 
	    this.checkBoxEnabled.AutoSize 	= true;
	    this.checkBoxEnabled.Location 	= new System.Drawing.Point(31, 85);
	    this.checkBoxEnabled.Name 		= "checkBoxEnabled";
	    this.checkBoxEnabled.Size 		= new System.Drawing.Size(65, 17);
	    this.checkBoxEnabled.TabIndex 	= 3;
	    this.checkBoxEnabled.Text 		= "&Enabled";
	    this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the anchor alarm");
	    this.checkBoxEnabled.UseVisualStyleBackColor = true;
	    this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.Button_Enabled);
	    // 
	    // numericUpDown
	    // 
	    this.numericUpDown.Location 	= new System.Drawing.Point(31, 30);
	    this.numericUpDown.Maximum 		= new decimal(new int[] { 9999, 0, 0, 0});
	    this.numericUpDown.Minimum 		= new decimal(new int[] { 5, 0, 0, 0});
	    this.numericUpDown.Name 		= "numericUpDown";
	    this.numericUpDown.Size 		= new System.Drawing.Size(57, 20);
	    this.numericUpDown.TabIndex 	= 1;
	    this.toolTip.SetToolTip(this.numericUpDown, "Anchor alarm zone radius\r\nUnits = meters");
	    this.numericUpDown.Value 		= new decimal(new int[] { 50, 0, 0, 0});
	    this.numericUpDown.ValueChanged += new System.EventHandler(this.Radius_Changed);
	    // 
	    // checkBoxSound
	    // 
	    this.checkBoxSound.AutoSize = true;
	    this.checkBoxSound.Checked 		= true;
	    this.checkBoxSound.CheckState 	= System.Windows.Forms.CheckState.Checked;
	    this.checkBoxSound.Location 	= new System.Drawing.Point(31, 108);
	    this.checkBoxSound.Name 		= "checkBoxSound";
	    this.checkBoxSound.Size 		= new System.Drawing.Size(57, 17);
	    this.checkBoxSound.TabIndex 	= 4;
	    this.checkBoxSound.Text 		= "&Sound";
	    this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the anchor alarm sound");
	    this.checkBoxSound.UseVisualStyleBackColor = true;
	    // 
	    // checkBoxVoice
	    // 
	    this.checkBoxVoice.AutoSize = true;
	    this.checkBoxVoice.Checked 		= true;
	    this.checkBoxVoice.CheckState 	= System.Windows.Forms.CheckState.Checked;
	    this.checkBoxVoice.Location 	= new System.Drawing.Point(31, 131);
	    this.checkBoxVoice.Name 		= "checkBoxVoice";
	    this.checkBoxVoice.Size 		= new System.Drawing.Size(53, 17);
	    this.checkBoxVoice.TabIndex 	= 5;
	    this.checkBoxVoice.Text 		= "&Voice";
	    this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce an anchor alarm");
	    this.checkBoxVoice.UseVisualStyleBackColor = true;
	    // 
	    // buttonSetLocation
	    // 
	    this.buttonSetLocation.Location = new System.Drawing.Point(31, 56);
	    this.buttonSetLocation.Name 	= "buttonSetLocation";
	    this.buttonSetLocation.Size 	= new System.Drawing.Size(75, 23);
	    this.buttonSetLocation.TabIndex = 2;
	    this.buttonSetLocation.Text 	= "&Set location";
	    this.toolTip.SetToolTip(this.buttonSetLocation, "Set the anchor alarm center to the current FIX ");
	    this.buttonSetLocation.UseVisualStyleBackColor = true;
	    this.buttonSetLocation.Click 	+= new System.EventHandler(this.Button_SetLocation);
	    // 
	    // buttonTest
	    // 
	    this.buttonTest.Location 		= new System.Drawing.Point(115, 27);
	    this.buttonTest.Name 			= "buttonTest";
	    this.buttonTest.Size 			= new System.Drawing.Size(75, 23);
	    this.buttonTest.TabIndex 		= 6;
	    this.buttonTest.Text 			= "&Test";
	    this.toolTip.SetToolTip(this.buttonTest, "Click to test the anchor alarm sounds\r\n\r\nTo test the anchor alarm, \r\nmove the anchor alarm zone so that \r\nthe current GPS fix is outside the zone.");

	    this.buttonTest.UseVisualStyleBackColor = true;
	    this.buttonTest.Click 			+= new System.EventHandler(this.Button_Test);
	    // 
	    // buttonClose
	    // 
	    this.buttonClose.Anchor 		= (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
	    this.buttonClose.DialogResult 	= System.Windows.Forms.DialogResult.Cancel;
	    this.buttonClose.Location 		= new System.Drawing.Point(115, 56);
	    this.buttonClose.Name 			= "buttonClose";
	    this.buttonClose.Size 			= new System.Drawing.Size(75, 23);
	    this.buttonClose.TabIndex 		= 7;
	    this.buttonClose.Text 			= "Close";
	    this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
	    this.buttonClose.UseVisualStyleBackColor = true;
	    this.buttonClose.Click 			+= new System.EventHandler(this.Form_Close);
	    //             
	    // label1
	    // 
	    this.label1.AutoSize 		= true;
	    this.label1.Location 		= new System.Drawing.Point(28, 14);
	    this.label1.Name 			= "label1";
	    this.label1.Size 			= new System.Drawing.Size(57, 13);
	    this.label1.TabIndex 		= 0;
	    this.label1.Text 			= "Radius (m)";
	    // 
	    // checkBoxFlash
	    // 
	    this.checkBoxFlash.AutoSize = true;
	    this.checkBoxFlash.Checked 		= true;
	    this.checkBoxFlash.CheckState 	= System.Windows.Forms.CheckState.Checked;
	    this.checkBoxFlash.Location 	= new System.Drawing.Point(115, 131);
	    this.checkBoxFlash.Name 		= "checkBoxFlash";
	    this.checkBoxFlash.Size 		= new System.Drawing.Size(51, 17);
	    this.checkBoxFlash.TabIndex 	= 8;
	    this.checkBoxFlash.Text 		= "&Flash";
	    this.toolTip.SetToolTip(this.checkBoxFlash, "If checked and an alarm exists, \r\nthe program will flash the l\r\nzone red and then green.");

	    this.checkBoxFlash.UseVisualStyleBackColor = true;
	    //           
	    // FormAlarmAnchor
	    // 
	    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
	    this.AutoScaleMode 	= System.Windows.Forms.AutoScaleMode.Font;
	    this.AutoSize 		= true;
	    this.CancelButton = this.buttonClose;
	    this.ClientSize = new System.Drawing.Size(202, 164);
	    this.Controls.Add(this.checkBoxFlash);
	    this.Controls.Add(this.buttonClose);
	    this.Controls.Add(this.buttonTest);
	    this.Controls.Add(this.buttonSetLocation);
	    this.Controls.Add(this.label1);
	    this.Controls.Add(this.checkBoxVoice);
	    this.Controls.Add(this.checkBoxSound);
	    this.Controls.Add(this.numericUpDown);
	    this.Controls.Add(this.checkBoxEnabled);
	    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
	    this.MaximizeBox = false;
	    this.MinimizeBox = false;
	    this.Name = "FormAlarmAnchor";
	    this.ShowIcon 		= false;
	    this.ShowInTaskbar 	= false;
	    this.SizeGripStyle 	= System.Windows.Forms.SizeGripStyle.Hide;
	    this.StartPosition 	= System.Windows.Forms.FormStartPosition.CenterScreen;
	    this.Text 			= " Anchor Alarm";
	    this.toolTip.SetToolTip(this, "Press F1 for Help");
	    this.FormClosing 	+= new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
	    this.Load 			+= new System.EventHandler(this.Form_Load);
	    this.HelpRequested 	+= new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
	    ((System.ComponentModel.ISupportInitialize)(this.numericUpDown)).EndInit();
	    this.ResumeLayout(false);
	    this.PerformLayout();
	}

	private System.Windows.Forms.CheckBox checkBoxEnabled;
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolTip toolTip;
	private System.Windows.Forms.CheckBox checkBoxSound;
	private System.Windows.Forms.CheckBox checkBoxVoice;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.Button buttonSetLocation;
	private System.Windows.Forms.Button buttonTest;
	private System.Windows.Forms.Button buttonClose;
    /// <summary>
    /// Public so other code can read the zone radius in metres.
    /// </summary>
    public System.Windows.Forms.NumericUpDown numericUpDown;
	private System.Windows.Forms.CheckBox checkBoxFlash;
}
}

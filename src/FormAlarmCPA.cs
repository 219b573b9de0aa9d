/*
 * Provides the settings dialog for the closest-point-of-approach alarm and the code that plays and
 * speaks that alarm. A Settings object persists per-zone scan radii in meters and times in
 * minutes. Choosing a zone radio button copies that zone's pair into scanRadius and scanTime, then
 * resets alarmDistance so the alarm stays within the scan radius. The owner form calls SetRange
 * when the chart scale changes, DrawScanZone to paint the scan circle and AnnounceAlarm, which
 * plays sound then voice on a single background thread and sends UI updates back through
 * BeginInvoke. A user close only hides the form; FormFinalClose saves the settings and performs
 * the real close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Media;

namespace MarinePlotter
{
	/// <summary>
	/// CPA distance and time alarm
	/// </summary>
	public class FormAlarmCPA : Form
	{

		/// <summary>
		/// Scan-zone choices, one per radio button. Each zone except Automatic has its own stored
		/// radius and time in Settings, while Automatic picks Ocean through Local from the chart
		/// scale in SetRange.
		/// </summary>
		public enum ScanZone
		{
			ScanMeters,
			Automatic,
			Ocean,
			Coastal,
			Approach,
			Harbour,
			Local
		}
		
		#region Private member variables

		private readonly SoundPlayer player;					// The alarm sound player
		private Thread thread;									// The alarm announcement thread
		private bool finalClose;								// Set by FormFinalClose, so the close goes through
		private System.ComponentModel.IContainer components;	// Required by Visual Studio designer
		private CheckBox checkBoxEnabled;
		private ToolTip toolTip;
		private CheckBox checkBoxSound;
		private CheckBox checkBoxVoice;
		private Label label1;
		private Button buttonTest;
		private Button buttonClose;
		public NumericUpDown scanRadius;
		private Label labelScanNM;
		private RadioButton areaOcean;
		private RadioButton areaCoastal;
		private RadioButton areaHarbour;
		private GroupBox groupBoxScan;
		private RadioButton areaLocal;
		private GroupBox groupBoxAlarm;
		private RadioButton areaAutomatic;
		/// <summary>
		/// CPA alarm distance in meters. Its Maximum is reset to the scan radius whenever a zone is
		/// chosen, so the alarm stays inside the scan circle.
		/// </summary>
		public NumericUpDown alarmDistance;
		private Label labelAlarmNM;
		private Label label2;
		/// <summary>
		/// Alarm time in minutes, 1 to 60; the zone handlers copy scanTime into it.
		/// </summary>
		public NumericUpDown AlarmTime;
		private Label label4;
		private Label label3;
		public NumericUpDown numericMinimumSOG;
		private Label labelAisCount;
		private System.Windows.Forms.Timer timerTargets;
		private RadioButton areaApproach;
		public CheckBox checkBoxDraw;
		public CheckBox checkBoxTandD;
		private RadioButton areaScanMeters;
		public NumericUpDown scanTime;
		private Button buttonSetRadius;
		private readonly Brush brushTransparentGreen = new SolidBrush( Color.FromArgb( 80, 0, 255, 0 ));
		/// <summary>
		/// Text for the next voice announcement, shared between AnnounceAlarm on the caller's
		/// thread and ThreadAnnounceAlarm, which speaks it and then clears it.
		/// </summary>
		private string alarmText = "";
		/// <summary>
		/// Last scan radius seen by Radius_ScanChanged, in whole meters. Starting at -1 means the
		/// first change is not treated as a shrink.
		/// </summary>
		private int priorScanRadius = -1;
		#endregion




		/// <summary>
		/// Construct the dialog
		/// </summary>

		public FormAlarmCPA()
		{
			// Required by Visual Studio designer
			InitializeComponent();
			// Tell our app this form is part of the main form.
			Owner = ClassForms.formMarinePlotter;

			// Create the sound player
			string commonSoundsFolder = ClassFolders.GetCommonSoundsFolder();
			// If the SoundPlayer cannot be created, the error is logged and player stays null,
			// which ThreadAnnounceAlarm checks before playing.
			try
			{
				player = new SoundPlayer( commonSoundsFolder + "\\Alarm CPA.wav" );
			}
			catch ( Exception ex )
			{
				ClassErrors.Write( "Error0863", "FormAlarmCPA", string.Format( ".FormAlarmCPA.c_tor ... Could not create the alarm sound player\r\n{0}", ex.Message ));
			}

			// Runs after InitializeComponent because it writes into the controls, which also fires
			// their change handlers.
			LoadFormSettings();
		}



		/// <summary>
		/// In-memory copy of the user settings. Zone values stored with the Set button stay here
		/// until SaveFormSettings calls Save.
		/// </summary>
		protected Settings formSettings = new Settings();


		public void FormSettingsUpgrade()
		{
			// Only the host migrates and saves the stored settings; host and client both then
			// reload them into the controls.
			if ( ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();
			}

			LoadFormSettings();
		}

		#region User settings

		/// <summary>
		/// Persistent user-scoped settings with radii in meters and times in minutes. The radius
		/// defaults divided by 1852 give 200, 100, 50, 25, 12.5, 6 and 1 nm for ScanMeters through
		/// Local.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "False" )]
			public bool BEnabled
			{
				get { return ( ( bool )(this[ "BEnabled" ])); }
				set { this[ "BEnabled" ] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "False" )]
			public bool BDraw
			{
				get { return ( ( bool )(this[ "BDraw" ])); }
				set { this[ "BDraw" ] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "True" )]
			public bool BZone
			{
				get { return ( ( bool )(this[ "BZone" ])); }
				set { this[ "BZone" ] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "True" )]
			public bool BVoice
			{
				get { return ( ( bool )(this[ "BVoice" ])); }
				set { this[ "BVoice" ] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "True" )]
			public bool BSound
			{
				get { return ( ( bool )(this[ "BSound" ])); }
				set { this[ "BSound" ] = value; }
			}

			/// <summary>
			/// Alarm distance in meters; LoadFormSettings caps it at the selected zone's scan
			/// radius.
			/// </summary>
			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "100" )]
			public decimal AlarmRadius
			{
				get { return ( ( decimal )(this[ "AlarmRadius" ])); }
				set { this[ "AlarmRadius" ] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "60" )]
			public decimal AlarmTime
			{
				get { return ( ( decimal )(this[ "AlarmTime" ])); }
				set { this[ "AlarmTime" ] = value; }
			}

			/// <summary>
			/// Last zone selected. The zone handlers overwrite it, so in Automatic mode it holds
			/// the concrete zone chosen by SetRange until SaveFormSettings writes Automatic back
			/// from the radio button.
			/// </summary>
			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "Local" )]
			public ScanZone ScanZone
			{
				get { return ( ( ScanZone )(this[ "ScanZone" ])); }
				set { this[ "ScanZone" ]	= value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "370400" )]
			public decimal RadiusScanMeters
			{
				get { return ( ( decimal )(this[ "RadiusScanMeters" ])); }
				set { this[ "RadiusScanMeters"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "185200" )]
			public decimal RadiusAutomatic
			{
				get { return ( ( decimal )(this[ "RadiusAutomatic" ])); }
				set { this[ "RadiusAutomatic"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "92600" )]
			public decimal RadiusOcean
			{
				get { return ( ( decimal )(this[ "RadiusOcean" ])); }
				set { this[ "RadiusOcean"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "46300" )]
			public decimal RadiusCoastal
			{
				get { return ( ( decimal )(this[ "RadiusCoastal" ])); }
				set { this[ "RadiusCoastal"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "23150" )]
			public decimal RadiusApproach
			{
				get { return ( ( decimal )(this[ "RadiusApproach" ])); }
				set { this[ "RadiusApproach"]	= value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "11112" )]
			public decimal RadiusHarbour
			{
				get { return ( ( decimal )(this[ "RadiusHarbour" ])); }
				set { this[ "RadiusHarbour"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "1852" )]
			public decimal RadiusLocal
			{
				get { return ( ( decimal )(this[ "RadiusLocal" ])); }
				set { this[ "RadiusLocal"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "60" )]
			public decimal TimeScanMeters
			{
				get { return ( ( decimal )(this[ "TimeScanMeters" ])); }
				set { this[ "TimeScanMeters"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "60" )]
			public decimal TimeAutomatic
			{
				get { return ( ( decimal )(this[ "TimeAutomatic" ])); }
				set { this[ "TimeAutomatic"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "60" )]
			public decimal TimeOcean
			{
				get { return ( ( decimal )(this[ "TimeOcean" ])); }
				set { this[ "TimeOcean"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "30" )]
			public decimal TimeCoastal
			{
				get { return ( ( decimal )(this[ "TimeCoastal" ])); }
				set { this[ "TimeCoastal"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "15" )]
			public decimal TimeApproach
			{
				get { return ( ( decimal )(this[ "TimeApproach" ])); }
				set { this[ "TimeApproach"]	= value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "5" )]
			public decimal TimeHarbour
			{
				get { return ( ( decimal )(this[ "TimeHarbour" ])); }
				set { this[ "TimeHarbour"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "1" )]
			public decimal TimeLocal
			{
				get { return ( ( decimal )(this[ "TimeLocal" ])); }
				set { this[ "TimeLocal"] = value; }
			}

			[UserScopedSettingAttribute()]
			[DefaultSettingValue( "0.5" )]
			public decimal MinimumSOG
			{
				get { return ( ( decimal )(this[ "MinimumSOG" ])); }
				set { this[ "MinimumSOG"] = value; }
			}

		}
		
		
		#endregion
		

		
		#region Accessors
		
		
		/// <summary>
		/// Called by our owner to announce the alarm.
		/// </summary>
		
		public void AnnounceAlarm( string text )
		{
			// On a client this method neither stores the text nor starts a thread.
			if ( ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}
			// Save the text to be spoken
			alarmText = text;
			
			// Should there be a new thread?
			if ( thread == null ||
				 thread.IsAlive == false )
			{
				// Yes
				thread = new Thread( ThreadAnnounceAlarm );
				// At most one announcement thread is alive at a time. A call made while it plays,
				// speaks or waits only replaces alarmText and starts no new announcement.
				thread.Start();
			}
		}
		
		/// <summary>
		/// Returns true if the alarm is sound-enabled
		/// </summary>
		
		public bool AudioEnabled()
		{
			// Voice alone makes this true even when the alarm is disabled. Enabled off, Sound on,
			// Voice on gives true; Enabled off, Sound on, Voice off gives false.
			return ( checkBoxEnabled.Checked && checkBoxSound.Checked ) ||
				checkBoxVoice.Checked;
		}
		
		/// <summary>
		/// Called by our owner to disable the alarm.
		/// </summary>

		public void DisableAlarm()
		{
			// Unchecking fires CheckBox_Enabled, which clears the target count and resets
			// ClassCPA. If the box is already unchecked, no event fires.
			checkBoxEnabled.Checked = false;
		}
		
		/// <summary>
		/// Returns true of the alarm is enabled
		/// </summary>
		
		public bool IsEnabled()
		{
			return checkBoxEnabled.Checked;
		}
		
		/// <summary>
		/// Enables/disables the timer.
		/// </summary>
		
		public void EnableTimer()
		{
			// The target-count timer runs only while AIS is enabled; LoadFormSettings applies the
			// same rule.
			timerTargets.Enabled = ClassAIS.BEnabled;
		}
		
		
		/// <summary>
		/// Called by our owner whenever the scale changes in case we are automatic.
		/// </summary>
		/// <param name="scale"></param>
		
		public void SetRange( float scale )
		{
			// Scan by meters ignores the scale and just reloads its stored radius and time. Any
			// other fixed zone leaves the controls alone.
			if ( areaScanMeters.Checked	)
			{
				Button_ScanMeters( null, null );
			}

			else if ( areaAutomatic.Checked	)
			{
				// Larger scale values select smaller zones. For example, scale 10 fails scale < 9
				// and passes scale < 12, so Coastal is chosen; 18 or more chooses Local. Each
				// Button_ call also sets formSettings.ScanZone to that zone.
				if ( scale < 9)
				{
					Button_Ocean( null, null );	
				}
				else if ( scale < 12 )
				{
					Button_Coastal( null, null );	
				}
				else if ( scale < 15 )
				{
					Button_Approach( null	, null );				
				}
				else if ( scale < 18 )
				{
					Button_Harbour( null, null );						
				}
				else	 // scale >= 18
				{
					Button_Local( null, null );
				}
			}
		}
		
		/// <summary>
		/// These accessors return the current control values as float: scan and alarm radii in
		/// meters, alarm time in minutes.
		/// </summary>
		public float GetScanRadius()
		{
			return ( float )scanRadius.Value;
		}
		
		public float GetAlarmRadius()
		{
			return ( float )alarmDistance.Value;
		}
		
		public float GetAlarmTime()
		{
			return ( float )AlarmTime.Value;
		}
		

        /// <summary>
        /// Draws a circle showing the CPA scan radius.
        /// </summary>

		public void DrawScanZone( Graphics g, int W, int H )
		{
			// Does the user want CPA/TCPA?
			if ( ! ClassGPS.IsValidFix() || ( ! ClassForms.formAIS.PortOpened() && ! ClassAisSimulator.IsOpen ))
			{
				// Nothing is drawn without a valid GPS fix, or when neither the AIS port nor the
				// simulator is open.
				return;
			}
			
			double lat	= ClassGPS.latFix;
			double lon = ClassGPS.lonFix;
			ClassMercatorProjection MP = ClassForms.formMarinePlotter.MP;
			
			// Draw an ellipse for the total scan radius
			try
			{
                // Center of ellipse is participant's lat/lon
                // Width is 2 X scan radius in meters
                //
                // First compute the radius in pixels
				double rlat	= ( double )scanRadius.Value / 1852.0 / 60;			// 60 arcmin per degree
                // The radius becomes a latitude span that is then projected, so the size follows
                // the projection's vertical scale at this latitude. For example, 1852 m is 1/60 =
                // 0.01667 degrees; if that spans 20 pixels, dy is 40.
                double dy = 2.0F * Math.Abs( MP.GetYfromLat( lat, H ) - MP.GetYfromLat( lat + rlat, H ));
                // Width and height both use the north-south distance, so the zone is drawn as a
                // circle in pixels.
                int width = ( int )dy;
                int height = ( int )dy;

                // Diameters of 14 pixels or less are not drawn.
                if ( height > 14 )
                {

                    int x0 = ( int )MP.GetXfromLon( lon, W );
                    int y0 = ( int )MP.GetYfromLat( lat, H );

                    // FillEllipse and DrawEllipse take the top-left corner, so the center is
                    // shifted back by half the size.
                    int X0 = x0 - width / 2;
                    int Y0 = y0 - height / 2;

                    // A faint orange fill (alpha 32 of 255) is created and disposed on each call,
                    // then the solid outline is drawn over it.
                    using ( Brush brushTransparentOrange = new SolidBrush( Color.FromArgb( 32, Color.Orange )))
                    {
                        g.FillEllipse( brushTransparentOrange, X0, Y0, width, height );
                    }
                    g.DrawEllipse( Pens.Orange, X0, Y0, width, height );

                }

			}
			catch ( Exception ex )
			{
				// Any projection or drawing exception is logged, and painting continues without
				// the circle.
				ClassErrors.Write( "Error0864", "FormAlarmAnchor", string.Format( ".FormAlarmAnchor.DrawAlarmZone ... {0}", ex.Message ));
			}
		}

		/// <summary>
		/// Maps a zone caption, without its mnemonic ampersand, to its radio button. Checking an
		/// unchecked button runs its CheckedChanged handler; an unknown string changes nothing.
		/// </summary>
		public void SetScanRange( string range )
		{
			switch ( range )
			{
				case "Scan by meters":
					areaScanMeters.Checked = true;
					return;

				case "Automatic by scale":
					areaAutomatic.Checked = true;
					return;

				case "Ocean":
					areaOcean.Checked = true;
					return;

				case "Coastal":
					areaCoastal.Checked = true;
					return;

				case "Approach":
					areaApproach.Checked = true;
					return;

				case "Harbour":
					areaHarbour.Checked = true;
					return;

				case "Local":
					areaLocal.Checked = true;
					return;
			}
		}
		
		/// <summary>
		/// Called by the client to get the scan zone.
		/// </summary>
		/// <returns></returns>
		
		public ScanZone GetScanZone()
		{
			// After an automatic range change this is the concrete zone SetRange picked rather
			// than Automatic.
			return formSettings.ScanZone;
		}

		#endregion



		#region Event services

		void CheckBox_Enabled( object sender, EventArgs e )
		{
			// Is alarm disabled?
			if ( checkBoxEnabled.Checked == false )
			{
				// Disabling clears the displayed vessel count and any alarm ClassCPA holds.
				// Enabling only changes the state read by ThreadAnnounceAlarm and IsEnabled.
				labelAisCount.Text = "";	// zero the count
				ClassCPA.Reset();	// removes stale alarm
			}
		}

		#endregion



		#region Private services
		
		private delegate void TestEnabledDelegate( bool enabled );
		
		private void TestEnabled( bool enabled )
		{
			// TestEnabled, SetScanNM and SetAlarmNM share one pattern. From a worker thread they
			// re-post themselves to the form's thread with BeginInvoke, which returns at once. If
			// posting throws, for example before the window handle exists, the failure is logged.
			if ( buttonTest.InvokeRequired)
			{
				// From a non-GUI thread
				TestEnabledDelegate enable = new TestEnabledDelegate( TestEnabled );
				try
				{
					// Invoke the above delegate on the GUI thread
					BeginInvoke( enable, new object[]{ enabled });
				}
				catch ( Exception ex )
				{
					ClassErrors.Write( "Error0865", "FormAlarmCPA", string.Format( ".TestEnabled: Invoke failed ... {0}", ex.Message ));
				}
			}
			else
			{
				// From the GUI thread
				buttonTest.Enabled = enabled;
			}
		}

		
		/// <summary>
		/// Changes the scan NM label
		/// </summary>
		
		private delegate void SetScanNMDelegate( string text );

		private void SetScanNM( string text )
		{
			if ( labelScanNM.InvokeRequired )
			{
				// From a non-GUI thread
				SetScanNMDelegate set = new SetScanNMDelegate( SetScanNM );
				try
				{
					// Invoke the above delegate on the GUI thread
					BeginInvoke( set, new object[]{text});
				}
				catch ( Exception ex )
				{
					ClassErrors.Write( "Error0866", "FormAlarmCPA", string.Format( ".SetScanNM: Invoke failed ... {0}", ex.Message ));
				}				
			}
			else
			{
				// On the GUI thread
				labelScanNM.Text = text;
			}
		}
		
		
		/// <summary>
		/// Changes the alarm NM label
		/// </summary>
		
		private delegate void SetAlarmNMDelegate( string text );
		
		private void SetAlarmNM( string text )
		{
			// Is this a cross-thread request?
			if ( labelAlarmNM.InvokeRequired )
			{
				// From a non-GUI thread
				SetAlarmNMDelegate set = new SetAlarmNMDelegate( SetAlarmNM );
				try
				{
					// Invoke the above delegate on the GUI thread
					BeginInvoke( set, new object[]{ text });
				}
				catch ( Exception ex )
				{
					ClassErrors.Write( "Error0867", "FormAlarmCPA", string.Format( ".SetAlarmNM: Invoke failed ... {0}", ex.Message ));
				}
			}
			else
			{
				// Called from the GUI thread
				labelAlarmNM.Text = text;
			}
		}
		
		/// <summary>
		/// Announces the CPA alarm
		/// </summary>

		private void ThreadAnnounceAlarm()
		{
			// Runs on the announcement thread. A disabled alarm plays nothing and leaves thread
			// set but no longer alive, which AnnounceAlarm treats the same as null.
			if ( checkBoxEnabled.Checked == false )
			{
				return;
			}

			// Disable the Test button			
			TestEnabled( false );
			
			// Play the sound on a thread
			if ( ClassForms.formMarinePlotter.alarmSounds.Checked &&
				 checkBoxSound.Checked && player != null )
			{
				// Sound needs the main form's alarm-sound switch, this form's Sound box and a
				// player that was created.
				try
				{
					// PlaySync blocks this thread until the wave finishes, so the voice starts
					// only after the sound.
					player.PlaySync();
				}
				catch ( Exception ex )
				{
					ClassErrors.Write( "Error0868", "FormAlarmCPA", string.Format( ".FormAlarmCPA.ThreadAnnounceAlarm ... Play sound failed\r\n{0}", ex.Message ));
				}
			}

			// Announce by voice
			if ( checkBoxVoice.Checked )
			{
				// Speaks whatever alarmText holds now. Afterwards the text is cleared and the
				// thread sleeps ten seconds before re-enabling Test, so alarms arriving in that
				// window start no new announcement.
				ClassSpeech.Speak( alarmText );
			}
			
			// Reset the text
			alarmText = "";
			
			// Wait
			Thread.Sleep( 10000 );
			
			// Re-enable the Test button			
			TestEnabled( true );

			// Release the thread handle
			thread = null;
		}
		

		void Radius_ScanChanged( object sender, System.EventArgs e )
		{
			// Keeps the alarm distance inside the scan radius, updates the nm label, checks AIS
			// targets when the radius shrinks, and enables Set when the radius differs from the
			// selected zone's stored value.
			int minRadius = ( int )scanRadius.Value;
			
			// Does the alarm exceed the scan radius
			if ( alarmDistance.Value > minRadius )
			{
				// Yes
				alarmDistance.Maximum	= scanRadius.Value;
				// Maximum drops to the new scan radius and the value follows it; a scan of 1000
				// with an alarm of 1500 leaves the alarm at 1000, at most 1000.
				alarmDistance.Value		= minRadius;
			}
            // For example, 46300 m shows as 25.000 nm.
            SetScanNM( string.Format( "{0:F3} nm", minRadius / 1852.0F ));
			// Ask the AIS tab to remove vessels that are now out of range
			List<string> list = ClassAIS.ListMMSI();
			// Only a shrink runs the range check. Going from 46300 to 23150 passes every listed
			// MMSI's vessel data to ClassAIS.IsOutOfRange, while growing the radius skips the
			// loop.
			if ( minRadius < priorScanRadius )
			{
				for ( int i = 0; i < list.Count; ++i )
				{
                    ClassAIS.IsOutOfRange( ClassAIS.GetVesselData( list[ i ]));
				}
			}
			priorScanRadius = minRadius;

			// Automatic has no stored radius, so in that mode the Set button keeps its previous
			// state.
			if ( formSettings.ScanZone == ScanZone.ScanMeters )
			{
				buttonSetRadius.Enabled = formSettings.RadiusScanMeters	!= minRadius;
			}
			else if ( formSettings.ScanZone == ScanZone.Ocean )
			{
				buttonSetRadius.Enabled = formSettings.RadiusOcean	!= minRadius;
			}
			else if ( formSettings.ScanZone == ScanZone.Coastal )
			{
				buttonSetRadius.Enabled = formSettings.RadiusCoastal != minRadius;
			}
			else if ( formSettings.ScanZone == ScanZone.Approach )
			{
				buttonSetRadius.Enabled = formSettings.RadiusApproach != minRadius;
			}
			else if ( formSettings.ScanZone == ScanZone.Harbour )
			{
				buttonSetRadius.Enabled = formSettings.RadiusHarbour != minRadius;
			}
			else if ( formSettings.ScanZone == ScanZone.Local )
			{
				buttonSetRadius.Enabled = formSettings.RadiusLocal != minRadius;
			}
		}

		void Radius_AlarmChanged( object sender, System.EventArgs e )
		{
			int radius = ( int )alarmDistance.Value;
			// When the scan radius is smaller, the value first drops to Minimum so it is not above
			// the lowered Maximum, then rises to the scan radius.
			if ( scanRadius.Value < alarmDistance.Value )
			{
				alarmDistance.Value		= alarmDistance.Minimum;
				alarmDistance.Maximum	= scanRadius.Value;
				alarmDistance.Value		= scanRadius.Value;
			}
            // For example, 500 m shows as 0.270 nm.
            SetAlarmNM( string.Format( "{0:F3} nm", radius / 1852.0F ));

			if ( formSettings.ScanZone == ScanZone.ScanMeters )
			{
				buttonSetRadius.Enabled = formSettings.RadiusScanMeters	!= radius;
			}
			else if ( formSettings.ScanZone == ScanZone.Ocean )
			{
				buttonSetRadius.Enabled = formSettings.RadiusOcean	!= radius;
			}
			else if ( formSettings.ScanZone == ScanZone.Coastal )
			{
				buttonSetRadius.Enabled = formSettings.RadiusCoastal != radius;
			}
			else if ( formSettings.ScanZone == ScanZone.Approach )
			{
				buttonSetRadius.Enabled = formSettings.RadiusApproach != radius;
			}
			else if ( formSettings.ScanZone == ScanZone.Harbour )
			{
				buttonSetRadius.Enabled = formSettings.RadiusHarbour != radius;
			}
			else if ( formSettings.ScanZone == ScanZone.Local )
			{
				buttonSetRadius.Enabled = formSettings.RadiusLocal != radius;
			}
			
		}
		



		void Button_SetRadius( object sender, EventArgs e )
		{
			// Stores the current scan radius and time as the checked zone's values, in memory
			// only. Automatic has no branch, so nothing is stored for it.
			buttonSetRadius.Enabled = false;

			// Save the scan radius
			if ( areaScanMeters.Checked	)
			{
				formSettings.RadiusScanMeters	= scanRadius.Value;
			}
			else if ( areaOcean.Checked	)
			{
				formSettings.RadiusOcean	= scanRadius.Value;
			}
			else if ( areaCoastal.Checked	)
			{
				formSettings.RadiusCoastal	= scanRadius.Value;
			}
			else if ( areaApproach.Checked	)
			{
				formSettings.RadiusApproach	= scanRadius.Value;
			}
			else if ( areaHarbour.Checked	)
			{
				formSettings.RadiusHarbour	= scanRadius.Value;
			}
			else if ( areaLocal.Checked	)
			{
				formSettings.RadiusLocal	= scanRadius.Value;
			}

			// Save the time
			if ( areaScanMeters.Checked	)
			{
				formSettings.TimeScanMeters	= scanTime.Value;
			}
			else if ( areaOcean.Checked	)
			{
				formSettings.TimeOcean	= scanTime.Value;
			}
			else if ( areaCoastal.Checked	)
			{
				formSettings.TimeCoastal	= scanTime.Value;
			}
			else if ( areaApproach.Checked	)
			{
				formSettings.TimeApproach	= scanTime.Value;
			}
			else if ( areaHarbour.Checked	)
			{
				formSettings.TimeHarbour	= scanTime.Value;
			}
			else if ( areaLocal.Checked	)
			{
				formSettings.TimeLocal	= scanTime.Value;
			}

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			// Re-aligns the alarm to the full scan radius and scan time, as a zone change does.
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}


		
		/// <summary>
		/// Checking Automatic at once applies the zone that matches the current chart scale.
		/// SetRange then overwrites formSettings.ScanZone with that zone.
		/// </summary>
		void Button_Automatic( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Automatic;
			float scale = ClassForms.formMarinePlotter.MP.GetScale();
			
			// Align radii based upon scale
			SetRange( scale );
		}
		
		
		/// <summary>
		/// Every zone handler follows this sequence: record the zone, load its stored time and
		/// radius, reset alarmDistance to the new radius, then copy the time. Setting scanRadius
		/// fires Radius_ScanChanged before the alarm is aligned.
		/// </summary>
		void Button_ScanMeters( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.ScanMeters;

			// Align the scanner with scan meters settings
			scanTime.Value 		= formSettings.TimeScanMeters;
			scanRadius.Value	= formSettings.RadiusScanMeters;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			// Value drops to Minimum first, so lowering Maximum below the old value cannot leave
			// Value out of range. With a radius of 1852 the alarm then becomes 1852 m.
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}
		
		
		
		void Button_Ocean( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Ocean;
			
			// Align the scanner with ocean settings
			scanTime.Value 		= formSettings.TimeOcean;
			scanRadius.Value	= formSettings.RadiusOcean;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}
		
		void Button_Coastal( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Coastal;
			
			// Align the scanner with coastal settings
			scanTime.Value 		= formSettings.TimeCoastal;
			scanRadius.Value	= formSettings.RadiusCoastal;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}
		
		void Button_Approach( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Approach;
			
			// Align the scanner with approach settings
			scanTime.Value 		= formSettings.TimeApproach;
			scanRadius.Value	= formSettings.RadiusApproach;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}
		
		void Button_Harbour( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Harbour;
			
			// Align the scanner with harbour settings
			scanTime.Value 		= formSettings.TimeHarbour;
			scanRadius.Value	= formSettings.RadiusHarbour;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}
		
		void Button_Local( object sender, EventArgs e )
		{
			// Save current settings
			formSettings.ScanZone = ScanZone.Local;
			
			// Align the scanner with local settings
			scanTime.Value 		= formSettings.TimeLocal;
			scanRadius.Value	= formSettings.RadiusLocal;

			// Align the Alarm scrollbar
			alarmDistance.Value		= alarmDistance.Minimum;
			alarmDistance.Maximum	= scanRadius.Value;
			alarmDistance.Value		= scanRadius.Value;
			AlarmTime.Value			= scanTime.Value;
		}

		void Button_Test( object sender, EventArgs e )
		{
			// Goes through the normal announce path. It is silent on a client or while Enabled is
			// unchecked, and does nothing while an announcement thread is still alive.
			AnnounceAlarm( "Closest point of approach alarm test" );
		}
		
		void Timer_Targets( object sender, EventArgs e )
		{
			// Runs once a second (Interval 1000) and shows ClassAIS's total vessel count.
			labelAisCount.Text = ClassAIS.GetVesselCount().ToString();
		}
		
		void Help_Requested( object sender, HelpEventArgs hlpevent )
		{
			ClassHelp.ShowHelp(  this, "" );	
		}
		
		/// <summary>
		/// Load the form's settings
		/// </summary>
		
		void LoadFormSettings()
		{
			// Load the settings
			formSettings.Reload();

			
			// Each branch checks its radio last. An unchecked radio's handler reloads the same
			// values; an already checked one, such as Local from the designer, fires no event, so
			// the explicit assignments are the only ones made.
			if ( formSettings.ScanZone == ScanZone.Automatic )
			{
				// Automatic has no stored radius. Checking it runs Button_Automatic, which applies
				// the zone for the current chart scale.
				areaAutomatic.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.ScanMeters )
			{
				scanRadius.Value	= formSettings.RadiusScanMeters;
				scanTime.Value		= formSettings.TimeScanMeters;
				areaScanMeters.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.Ocean )
			{
				scanRadius.Value	= formSettings.RadiusOcean;
				scanTime.Value		= formSettings.TimeOcean;
				areaOcean.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.Coastal )
			{
				scanRadius.Value	= formSettings.RadiusCoastal;
				scanTime.Value		= formSettings.TimeCoastal;
				areaCoastal.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.Approach )
			{
				scanRadius.Value	= formSettings.RadiusApproach;
				scanTime.Value		= formSettings.TimeApproach;
				areaApproach.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.Harbour )
			{
				scanRadius.Value	= formSettings.RadiusHarbour;
				scanTime.Value		= formSettings.TimeHarbour;
				areaHarbour.Checked = true;
			}
			else if ( formSettings.ScanZone == ScanZone.Local )
			{
				scanRadius.Value	= formSettings.RadiusLocal;
				scanTime.Value		= formSettings.TimeLocal;
				areaLocal.Checked = true;
			}
			else
			{
				// Default to Local
				scanRadius.Value	= formSettings.RadiusLocal;
				scanTime.Value		= formSettings.TimeLocal;
				areaLocal.Checked = true;
			}

			AlarmTime.Value = formSettings.AlarmTime;

			try
			{
				// Caps the alarm at the scan radius. AlarmRadius 20000 with a scan of 46300 gives
				// 20000, which exceeds a Maximum of 9260, so Maximum is raised to 46300 first.
				decimal minRadius = Math.Min( formSettings.AlarmRadius, scanRadius.Value );
				
				// Does user's alarm setting exceed the scan radius
				if ( minRadius > alarmDistance.Maximum )
				{
					// Yes, align the alarm with the minimum scan radius
					alarmDistance.Value = alarmDistance.Minimum;
					alarmDistance.Maximum = scanRadius.Value;
				}
				// Align the alarm to the user's setting
				alarmDistance.Value = minRadius;
			}
			catch ( Exception ex )
            {
                // An out-of-range assignment, such as a stored value below the 50 m Minimum, is
                // logged, and the alarm keeps its previous value.
                ClassErrors.Write( "Error0869", "FormAlarmCPA", string.Format( ".LoadFormSettings intialize CPA alarm distance: {0}", ex.Message ));
            }


			numericMinimumSOG.Value		= formSettings.MinimumSOG;
			// Setting these boxes fires their handlers when the state changes; unchecking Enabled
			// this way also resets ClassCPA.
			timerTargets.Enabled		= ClassAIS.BEnabled;
			checkBoxEnabled.Checked		= formSettings.BEnabled;
			checkBoxVoice.Checked		= formSettings.BVoice;
			checkBoxSound.Checked		= formSettings.BSound;
			checkBoxDraw.Checked		= formSettings.BDraw;
		}

		
		/// <summary>
		/// Save the form's settings
		/// </summary>
		
		void SaveFormSettings()
		{
			// On a client the method returns here, so nothing is saved.
			if ( ClassForms.formMarinePlotter.ThisIsClient())		// Client cannot save or set the form's attributes.
			{
				return;
			}
			WindowState = FormWindowState.Normal;

			// Save settings
			
			formSettings.AlarmRadius	= alarmDistance.Value;
			formSettings.MinimumSOG		= numericMinimumSOG.Value;

			formSettings.BEnabled		= checkBoxEnabled.Checked;
			formSettings.BVoice			= checkBoxVoice.Checked;
			formSettings.BSound			= checkBoxSound.Checked;
			formSettings.BDraw			= checkBoxDraw.Checked;

			// Scan by meters has no branch here. ScanZone keeps the ScanMeters value that
			// Button_ScanMeters stored, and an automatic session writes Automatic back.
			if ( areaAutomatic.Checked )
			{
				formSettings.ScanZone = ScanZone.Automatic;
			}
			else if ( areaOcean.Checked )
			{
				formSettings.ScanZone = ScanZone.Ocean;
			}
			else if ( areaCoastal.Checked )
			{
				formSettings.ScanZone = ScanZone.Coastal;
			}
			else if ( areaApproach.Checked )
			{
				formSettings.ScanZone = ScanZone.Approach;
			}
			else if ( areaHarbour.Checked )
			{
				formSettings.ScanZone = ScanZone.Harbour;
			}
			else if ( areaLocal.Checked )
			{
				formSettings.ScanZone = ScanZone.Local;
			}
			
			formSettings.AlarmTime	= AlarmTime.Value;
			
			// Per-zone radii and times stored with the Set button are written to disk here, along
			// with the dialog values.
			formSettings.Save();
		}

		#endregion


		#region Event Handlers
		
		void Form_Load( object sender, EventArgs e )
		{
		}
		
		/// <summary>
		/// Hides the dialog when the user clicks the Close button
		/// </summary>

		void Form_Closing( object sender, FormClosingEventArgs e )
		{
			ClassHelp.Close( this, "" );
			// ClassHelp.Close runs for every close. Closes for other reasons and the final close
			// go through; a user close is cancelled and the form hidden, keeping its controls and
			// settings.
			if ( finalClose || e.CloseReason != CloseReason.UserClosing )
				return;
			// Disable closing by the user
			e.Cancel = true;

			// Hide for later use
			Hide();
			
			if ( Owner != null )
			{
				Owner.Focus();
			}
		}

		void Form_Close( object sender, EventArgs e )
		{
			// Close goes through Form_Closing, which decides between hiding and closing.
			Close();
		}
		
		/// <summary>
		/// Settings are saved, then finalClose is set before Close. Without the flag, Form_Closing
		/// would cancel a user-reason close and only hide the form.
		/// </summary>
		public void FormFinalClose()	
		{
			// Save the current form settings
			SaveFormSettings();
			finalClose = true;
			Close();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					// The green brush is disposed here only when components exists, which
					// InitializeComponent creates.
					brushTransparentGreen.Dispose();
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		
		
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support
		/// </summary>

		void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
			this.timerTargets = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxSound = new System.Windows.Forms.CheckBox();
			this.checkBoxVoice = new System.Windows.Forms.CheckBox();
			this.label1 = new System.Windows.Forms.Label();
			this.labelAlarmNM = new System.Windows.Forms.Label();
			this.buttonTest = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.label3 = new System.Windows.Forms.Label();
			this.labelScanNM = new System.Windows.Forms.Label();
			this.areaOcean = new System.Windows.Forms.RadioButton();
			this.areaCoastal = new System.Windows.Forms.RadioButton();
			this.areaHarbour = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.areaLocal = new System.Windows.Forms.RadioButton();
			this.labelAisCount = new System.Windows.Forms.Label();
			this.groupBoxScan = new System.Windows.Forms.GroupBox();
			this.areaApproach = new System.Windows.Forms.RadioButton();
			this.areaAutomatic = new System.Windows.Forms.RadioButton();
			this.groupBoxAlarm = new System.Windows.Forms.GroupBox();
			this.checkBoxDraw = new System.Windows.Forms.CheckBox();
			this.checkBoxTandD = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.buttonSetRadius = new System.Windows.Forms.Button();
			this.scanRadius = new System.Windows.Forms.NumericUpDown();
			this.alarmDistance = new System.Windows.Forms.NumericUpDown();
			this.scanTime = new System.Windows.Forms.NumericUpDown();
			this.AlarmTime = new System.Windows.Forms.NumericUpDown();
			this.areaScanMeters = new System.Windows.Forms.RadioButton();
			this.numericMinimumSOG = new System.Windows.Forms.NumericUpDown();
			this.groupBoxScan.SuspendLayout();
			this.groupBoxAlarm.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.scanRadius)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.alarmDistance)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.scanTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AlarmTime)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMinimumSOG)).BeginInit();
			this.SuspendLayout();
			// 
			// checkBoxEnabled
			// 
			this.checkBoxEnabled.AutoSize = true;
			this.checkBoxEnabled.Location = new System.Drawing.Point(12, 18);
			this.checkBoxEnabled.Name = "checkBoxEnabled";
			this.checkBoxEnabled.Size = new System.Drawing.Size(65, 17);
			this.checkBoxEnabled.TabIndex = 0;
			this.checkBoxEnabled.Text = "&Enabled";
			this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable \r\nthe target scan \r\nand CPA alarm.");
			this.checkBoxEnabled.UseVisualStyleBackColor = true;
			this.checkBoxEnabled.CheckedChanged += new System.EventHandler(this.CheckBox_Enabled);
			// 
			// scanRadius
			// 
			this.scanRadius.Location = new System.Drawing.Point(12, 48);
			this.scanRadius.Maximum = new decimal(new int[] {
            370400,
            0,
            0,
            0});
			this.scanRadius.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.scanRadius.Name = "scanRadius";
			this.scanRadius.Size = new System.Drawing.Size(65, 20);
			this.scanRadius.TabIndex = 2;
			this.toolTip.SetToolTip(this.scanRadius, "Closest point of approach \r\ntarget scan zone radius.");
			this.scanRadius.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
			this.scanRadius.ValueChanged += new System.EventHandler(this.Radius_ScanChanged);
			// 
			// checkBoxSound
			// 
			this.checkBoxSound.AutoSize = true;
			this.checkBoxSound.Checked = true;
			this.checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxSound.Location = new System.Drawing.Point(12, 41);
			this.checkBoxSound.Name = "checkBoxSound";
			this.checkBoxSound.Size = new System.Drawing.Size(57, 17);
			this.checkBoxSound.TabIndex = 1;
			this.checkBoxSound.Text = "&Sound";
			this.toolTip.SetToolTip(this.checkBoxSound, "If checked, \r\nplay the CPA \r\nalarm sound");
			this.checkBoxSound.UseVisualStyleBackColor = true;
			// 
			// checkBoxVoice
			// 
			this.checkBoxVoice.AutoSize = true;
			this.checkBoxVoice.Checked = true;
			this.checkBoxVoice.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxVoice.Location = new System.Drawing.Point(12, 64);
			this.checkBoxVoice.Name = "checkBoxVoice";
			this.checkBoxVoice.Size = new System.Drawing.Size(53, 17);
			this.checkBoxVoice.TabIndex = 2;
			this.checkBoxVoice.Text = "&Voice";
			this.toolTip.SetToolTip(this.checkBoxVoice, "If checked, \r\nannounce a \r\nCPA alarm");
			this.checkBoxVoice.UseVisualStyleBackColor = true;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 26);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Scan (meters)";
			// 
			// labelAlarmNM
			// 
			this.labelAlarmNM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelAlarmNM.Location = new System.Drawing.Point(12, 143);
			this.labelAlarmNM.Name = "labelAlarmNM";
			this.labelAlarmNM.Size = new System.Drawing.Size(65, 18);
			this.labelAlarmNM.TabIndex = 5;
			this.labelAlarmNM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// buttonTest
			// 
			this.buttonTest.Location = new System.Drawing.Point(13, 312);
			this.buttonTest.Name = "buttonTest";
			this.buttonTest.Size = new System.Drawing.Size(75, 23);
			this.buttonTest.TabIndex = 5;
			this.buttonTest.Text = "&Test";
			this.toolTip.SetToolTip(this.buttonTest, "Click to test the CPA alarm sounds.");
			this.buttonTest.UseVisualStyleBackColor = true;
			this.buttonTest.Click += new System.EventHandler(this.Button_Test);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(172, 312);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(52, 287);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(147, 13);
			this.label3.TabIndex = 3;
			this.label3.Text = "&Ignore when SOG is less than";
			// 
			// labelScanNM
			// 
			this.labelScanNM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelScanNM.Location = new System.Drawing.Point(83, 48);
			this.labelScanNM.Name = "labelScanNM";
			this.labelScanNM.Size = new System.Drawing.Size(45, 20);
			this.labelScanNM.TabIndex = 3;
			this.labelScanNM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelScanNM, "Scan in nms.");
			// 
			// areaOcean
			// 
			this.areaOcean.AutoSize = true;
			this.areaOcean.Location = new System.Drawing.Point(13, 146);
			this.areaOcean.Name = "areaOcean";
			this.areaOcean.Size = new System.Drawing.Size(57, 17);
			this.areaOcean.TabIndex = 8;
			this.areaOcean.Text = "&Ocean";
			this.toolTip.SetToolTip(this.areaOcean, "Set the scan range for \r\nopen ocean AIS targets.");
			this.areaOcean.UseVisualStyleBackColor = true;
			this.areaOcean.CheckedChanged += new System.EventHandler(this.Button_Ocean);
			// 
			// areaCoastal
			// 
			this.areaCoastal.AutoSize = true;
			this.areaCoastal.Location = new System.Drawing.Point(13, 169);
			this.areaCoastal.Name = "areaCoastal";
			this.areaCoastal.Size = new System.Drawing.Size(60, 17);
			this.areaCoastal.TabIndex = 9;
			this.areaCoastal.Text = "&Coastal";
			this.toolTip.SetToolTip(this.areaCoastal, "Set the scan range \r\nfor coast AIS targets.");
			this.areaCoastal.UseVisualStyleBackColor = true;
			this.areaCoastal.CheckedChanged += new System.EventHandler(this.Button_Coastal);
			// 
			// areaHarbour
			// 
			this.areaHarbour.AutoSize = true;
			this.areaHarbour.Location = new System.Drawing.Point(13, 215);
			this.areaHarbour.Name = "areaHarbour";
			this.areaHarbour.Size = new System.Drawing.Size(63, 17);
			this.areaHarbour.TabIndex = 11;
			this.areaHarbour.Text = "&Harbour";
			this.toolTip.SetToolTip(this.areaHarbour, "Set the scan range \r\nfor harbour AIS targets.");
			this.areaHarbour.UseVisualStyleBackColor = true;
			this.areaHarbour.CheckedChanged += new System.EventHandler(this.Button_Harbour);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(9, 189);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(66, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "Time to CPA";
			// 
			// areaLocal
			// 
			this.areaLocal.AutoSize = true;
			this.areaLocal.Checked = true;
			this.areaLocal.Location = new System.Drawing.Point(13, 238);
			this.areaLocal.Name = "areaLocal";
			this.areaLocal.Size = new System.Drawing.Size(51, 17);
			this.areaLocal.TabIndex = 12;
			this.areaLocal.TabStop = true;
			this.areaLocal.Text = "&Local";
			this.toolTip.SetToolTip(this.areaLocal, "Set the scan range \r\nfor local AIS targets.");
			this.areaLocal.UseVisualStyleBackColor = true;
			this.areaLocal.CheckedChanged += new System.EventHandler(this.Button_Local);
			// 
			// labelAisCount
			// 
			this.labelAisCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelAisCount.Location = new System.Drawing.Point(70, 237);
			this.labelAisCount.Name = "labelAisCount";
			this.labelAisCount.Size = new System.Drawing.Size(65, 18);
			this.labelAisCount.TabIndex = 13;
			this.labelAisCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelAisCount, "The total number \r\nof AIS objects.");
			// 
			// groupBoxScan
			// 
			this.groupBoxScan.Controls.Add(this.areaScanMeters);
			this.groupBoxScan.Controls.Add(this.checkBoxDraw);
			this.groupBoxScan.Controls.Add(this.scanTime);
			this.groupBoxScan.Controls.Add(this.labelAisCount);
			this.groupBoxScan.Controls.Add(this.areaApproach);
			this.groupBoxScan.Controls.Add(this.areaAutomatic);
			this.groupBoxScan.Controls.Add(this.buttonSetRadius);
			this.groupBoxScan.Controls.Add(this.areaLocal);
			this.groupBoxScan.Controls.Add(this.label1);
			this.groupBoxScan.Controls.Add(this.areaHarbour);
			this.groupBoxScan.Controls.Add(this.scanRadius);
			this.groupBoxScan.Controls.Add(this.areaCoastal);
			this.groupBoxScan.Controls.Add(this.labelScanNM);
			this.groupBoxScan.Controls.Add(this.areaOcean);
			this.groupBoxScan.Location = new System.Drawing.Point(13, 10);
			this.groupBoxScan.Name = "groupBoxScan";
			this.groupBoxScan.Size = new System.Drawing.Size(141, 269);
			this.groupBoxScan.TabIndex = 1;
			this.groupBoxScan.TabStop = false;
			this.groupBoxScan.Text = "&AIS target scan radius";
			// 
			// areaApproach
			// 
			this.areaApproach.AutoSize = true;
			this.areaApproach.Location = new System.Drawing.Point(14, 192);
			this.areaApproach.Name = "areaApproach";
			this.areaApproach.Size = new System.Drawing.Size(71, 17);
			this.areaApproach.TabIndex = 10;
			this.areaApproach.Text = "&Approach";
			this.toolTip.SetToolTip(this.areaApproach, "Set the scan range for \r\napproach AIS targets.");
			this.areaApproach.UseVisualStyleBackColor = true;
			this.areaApproach.CheckedChanged += new System.EventHandler(this.Button_Approach);
			// 
			// areaAutomatic
			// 
			this.areaAutomatic.AutoSize = true;
			this.areaAutomatic.Location = new System.Drawing.Point(13, 123);
			this.areaAutomatic.Name = "areaAutomatic";
			this.areaAutomatic.Size = new System.Drawing.Size(114, 17);
			this.areaAutomatic.TabIndex = 7;
			this.areaAutomatic.Text = "&Automatic by scale";
			this.toolTip.SetToolTip(this.areaAutomatic, "Automatically set \r\nthe scan range based \r\nupon the plot scale.");
			this.areaAutomatic.UseVisualStyleBackColor = true;
			this.areaAutomatic.CheckedChanged += new System.EventHandler(this.Button_Automatic);
			// 
			// groupBoxAlarm
			// 
			this.groupBoxAlarm.Controls.Add(this.checkBoxTandD);
			this.groupBoxAlarm.Controls.Add(this.AlarmTime);
			this.groupBoxAlarm.Controls.Add(this.label4);
			this.groupBoxAlarm.Controls.Add(this.alarmDistance);
			this.groupBoxAlarm.Controls.Add(this.labelAlarmNM);
			this.groupBoxAlarm.Controls.Add(this.label2);
			this.groupBoxAlarm.Controls.Add(this.checkBoxEnabled);
			this.groupBoxAlarm.Controls.Add(this.checkBoxSound);
			this.groupBoxAlarm.Controls.Add(this.checkBoxVoice);
			this.groupBoxAlarm.Location = new System.Drawing.Point(160, 10);
			this.groupBoxAlarm.Name = "groupBoxAlarm";
			this.groupBoxAlarm.Size = new System.Drawing.Size(87, 269);
			this.groupBoxAlarm.TabIndex = 2;
			this.groupBoxAlarm.TabStop = false;
			this.groupBoxAlarm.Text = "Alarm";
			// 
			// checkBoxDraw
			// 
			this.checkBoxDraw.Location = new System.Drawing.Point(83, 21);
			this.checkBoxDraw.Name = "checkBoxDraw";
			this.checkBoxDraw.Size = new System.Drawing.Size(51, 24);
			this.checkBoxDraw.TabIndex = 1;
			this.checkBoxDraw.Text = "&Draw";
			this.toolTip.SetToolTip(this.checkBoxDraw, "If checked, \r\nthe program will draw \r\nan orange circle with \r\nthe selected raduis" +
        "\r\naround your vessel.");
			this.checkBoxDraw.UseVisualStyleBackColor = true;
			// 
			// checkBoxTandD
			// 
			this.checkBoxTandD.AutoSize = true;
			this.checkBoxTandD.Location = new System.Drawing.Point(12, 239);
			this.checkBoxTandD.Name = "checkBoxTandD";
			this.checkBoxTandD.Size = new System.Drawing.Size(65, 17);
			this.checkBoxTandD.TabIndex = 8;
			this.checkBoxTandD.Text = "&T and D";
			this.toolTip.SetToolTip(this.checkBoxTandD, "If checked, \r\nthe program will report \r\nonly the closest CPA.");
			this.checkBoxTandD.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(9, 104);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(71, 13);
			this.label2.TabIndex = 3;
			this.label2.Text = "CPA distance";
			// 
			// buttonSetRadius
			// 
			this.buttonSetRadius.Enabled = false;
			this.buttonSetRadius.Location = new System.Drawing.Point(83, 74);
			this.buttonSetRadius.Name = "buttonSetRadius";
			this.buttonSetRadius.Size = new System.Drawing.Size(45, 20);
			this.buttonSetRadius.TabIndex = 5;
			this.buttonSetRadius.Text = "Set";
			this.toolTip.SetToolTip(this.buttonSetRadius, "Set the radius value \r\nand the time value\r\nto ocean, coastal, \r\napproach, harbour," +
        " \r\nor local.");
			this.buttonSetRadius.UseVisualStyleBackColor = true;
			this.buttonSetRadius.Click += new System.EventHandler(this.Button_SetRadius);
			// 
			// alarmDistance
			// 
			this.alarmDistance.Location = new System.Drawing.Point(12, 120);
			this.alarmDistance.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
			this.alarmDistance.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
			this.alarmDistance.Name = "alarmDistance";
			this.alarmDistance.Size = new System.Drawing.Size(65, 20);
			this.alarmDistance.TabIndex = 4;
			this.toolTip.SetToolTip(this.alarmDistance, "Minimum allowed distance in meters \r\nto the closest point of approach (CPA.)");
			this.alarmDistance.Value = new decimal(new int[] {
            500,
            0,
            0,
            0});
			this.alarmDistance.ValueChanged += new System.EventHandler(this.Radius_AlarmChanged);
			// 
			// scanTime
			// 
			this.scanTime.Location = new System.Drawing.Point(12, 74);
			this.scanTime.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.scanTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.scanTime.Name = "scanTime";
			this.scanTime.Size = new System.Drawing.Size(65, 20);
			this.scanTime.TabIndex = 4;
			this.toolTip.SetToolTip(this.scanTime, "Minimum allowed \r\nminutes to CPA.");
			this.scanTime.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
			// 
			// AlarmTime
			// 
			this.AlarmTime.Location = new System.Drawing.Point(12, 205);
			this.AlarmTime.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
			this.AlarmTime.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.AlarmTime.Name = "AlarmTime";
			this.AlarmTime.Size = new System.Drawing.Size(65, 20);
			this.AlarmTime.TabIndex = 7;
			this.toolTip.SetToolTip(this.AlarmTime, "Minimum allowed minutes to the \r\nclosest point of approach (CPA.)");
			this.AlarmTime.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
			// 
			// areaScanMeters
			// 
			this.areaScanMeters.AutoSize = true;
			this.areaScanMeters.Location = new System.Drawing.Point(13, 100);
			this.areaScanMeters.Name = "areaScanMeters";
			this.areaScanMeters.Size = new System.Drawing.Size(98, 17);
			this.areaScanMeters.TabIndex = 6;
			this.areaScanMeters.Text = "&Scan by meters";
			this.toolTip.SetToolTip(this.areaScanMeters, "Set the scan range based \r\non the scan meters value:\r\n50 to 370400 meters.");
			this.areaScanMeters.UseVisualStyleBackColor = true;
			this.areaScanMeters.CheckedChanged += new System.EventHandler(this.Button_ScanMeters);
			// 
			// numericMinimumSOG
			// 
			this.numericMinimumSOG.DecimalPlaces = 1;
			this.numericMinimumSOG.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
			this.numericMinimumSOG.Location = new System.Drawing.Point(205, 285);
			this.numericMinimumSOG.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            65536});
			this.numericMinimumSOG.Name = "numericMinimumSOG";
			this.numericMinimumSOG.Size = new System.Drawing.Size(42, 20);
			this.numericMinimumSOG.TabIndex = 4;
			this.toolTip.SetToolTip(this.numericMinimumSOG, "Hide alarms of stationary \r\nobjects with SOG less than \r\nthe specified value.\r\n\r\nFor" +
        " marines, anchorages, or\r\nharbors with stationary but \r\nactive AIS vessels");
			this.numericMinimumSOG.Value = new decimal(new int[] {
            5,
            0,
            0,
            65536});
			// 
			// timerTargets
			// 
			this.timerTargets.Interval = 1000;
			this.timerTargets.Tick += new System.EventHandler(this.Timer_Targets);
			// 
			// FormAlarmCPA
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(259, 345);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.numericMinimumSOG);
			this.Controls.Add(this.groupBoxAlarm);
			this.Controls.Add(this.groupBoxScan);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonTest);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormAlarmCPA";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = " CPA distance and time Alarm";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.groupBoxScan.ResumeLayout(false);
			this.groupBoxScan.PerformLayout();
			this.groupBoxAlarm.ResumeLayout(false);
			this.groupBoxAlarm.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.scanRadius)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.alarmDistance)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.scanTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AlarmTime)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericMinimumSOG)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
		#endregion
	}
}

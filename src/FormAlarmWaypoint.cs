/*
 * Configures and plays the alarms for waypoint arrival, course change and destination arrival. The
 * nested Settings class stores, per user, each alarm checkbox, the selected location, the six
 * location radii in meters and the next and prior goto waypoint coordinates. LoadFormSettings
 * copies those values into the controls, and SaveFormSettings copies them back and saves. Other
 * code reads the controls through GetArrivalAlarmRadius and the Enabled methods, and starts alarms
 * through the Announce methods, which run sound, speech and a pause on one background thread held
 * in the thread field. A client instance never announces or saves, and a user close only hides the
 * form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using System.ComponentModel;
using System.Configuration;

namespace MarinePlotter
{
  public class FormAlarmWaypoint : Form
  {
    /// <summary>
    /// Each property reads and writes one named entry of the settings store, and the
    /// DefaultSettingValue string is used when nothing has been saved yet. The indexer keys must
    /// match the property names, because each getter casts whatever is stored under that key.
    /// </summary>
    protected sealed class Settings : ClassSettings
    {     
        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BWaypointArrival
        {
          get { return (bool) this[ "BWaypointArrival" ]; }
          set { this[ "BWaypointArrival" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BWaypointArrivalSound
        {
          get { return (bool) this[ "BWaypointArrivalSound" ]; }
          set { this[ "BWaypointArrivalSound" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BWaypointArrivalVoice
        {
          get { return (bool) this[ "BWaypointArrivalVoice" ]; }
          set { this[ "BWaypointArrivalVoice" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BChangeCourse
        {
          get { return (bool) this[ "BChangeCourse" ]; }
          set { this[ "BChangeCourse" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BChangeCourseSound
        {
          get { return (bool) this[ "BChangeCourseSound" ]; }
          set { this[ "BChangeCourseSound" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BChangeCourseVoice
        {
          get { return (bool) this[ "BChangeCourseVoice" ]; }
          set { this[ "BChangeCourseVoice" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BDestinationArrival
        {
          get { return (bool) this[ "BDestinationArrival" ]; }
          set { this[ "BDestinationArrival" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BDestinationArrivalSound
        {
          get { return (bool) this[ "BDestinationArrivalSound" ]; }
          set { this[ "BDestinationArrivalSound" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BDestinationArrivalVoice
        {
          get { return (bool) this[ "BDestinationArrivalVoice" ]; }
          set { this[ "BDestinationArrivalVoice" ] = value; }
        }



        /// <summary>
        /// The six location flags mirror the six radio buttons, and SaveFormSettings writes at most
        /// one of them as true. Only BDefault defaults to true, so a fresh store selects the
        /// Default location.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue( "False" )]
      public bool BOcean
        {
          get { return (bool) this[ "BOcean" ]; }
          set { this[ "BOcean" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "False" )]
      public bool BCoastal
        {
          get { return (bool) this[ "BCoastal" ]; }
          set { this[ "BCoastal" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "False" )]
      public bool BApproach
        {
          get { return (bool) this[ "BApproach" ]; }
          set { this[ "BApproach" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "False" )]
      public bool BHarbour
        {
          get { return (bool) this[ "BHarbour" ]; }
          set { this[ "BHarbour" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "False" )]
      public bool BLocal
        {
          get { return (bool) this[ "BLocal" ]; }
          set { this[ "BLocal" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "True" )]
      public bool BDefault
        {
          get { return (bool) this[ "BDefault" ]; }
          set { this[ "BDefault" ] = value; }
        }


        /// <summary>
        /// The radius defaults are in meters and are copied into NumericUpDown controls that accept
        /// 10 to 9260, so a stored value outside that range would make the assignment in
        /// LoadFormSettings throw.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue( "7408" )]
      public decimal RadiusOcean
        {
          get { return (decimal) this[ "RadiusOcean" ]; }
          set { this[ "RadiusOcean" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "3704" )]
      public decimal RadiusCoastal
        {
          get { return (decimal) this[ "RadiusCoastal" ]; }
          set { this[ "RadiusCoastal" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "1852" )]
      public decimal RadiusApproach
        {
          get { return (decimal) this[ "RadiusApproach" ]; }
          set { this[ "RadiusApproach" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "926" )]
      public decimal RadiusHarbour
        {
          get { return (decimal) this[ "RadiusHarbour" ]; }
          set { this[ "RadiusHarbour" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "463" )]
      public decimal RadiusLocal
        {
          get { return (decimal) this[ "RadiusLocal" ]; }
          set { this[ "RadiusLocal" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "231" )]
      public decimal RadiusDefault
        {
          get { return (decimal) this[ "RadiusDefault" ]; }
          set { this[ "RadiusDefault" ] = value; }
        }



        /// <summary>
        /// NaN marks "no waypoint". SaveFormSettings writes it when there is no goto waypoint, and
        /// RestoreWaypointGoto tests for it before looking anything up.
        /// </summary>
        [UserScopedSetting()]
        [DefaultSettingValue( "NaN" )]
      public double NextWaypointLat
        {
          get { return (double) this[ "NextWaypointLat" ]; }
          set { this[ "NextWaypointLat" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "NaN" )]
      public double NextWaypointLon
        {
          get { return (double) this[ "NextWaypointLon" ]; }
          set { this[ "NextWaypointLon" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "NaN" )]
      public double PriorWaypointLat
        {
          get { return (double) this[ "PriorWaypointLat" ]; }
          set { this[ "PriorWaypointLat" ] = value; }
        }


        [UserScopedSetting()]
        [DefaultSettingValue( "NaN" )]
      public double PriorWaypointLon
        {
          get { return (double) this[ "PriorWaypointLon" ]; }
          set { this[ "PriorWaypointLon" ] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue( "" )]
      public string PriorWaypointName
        {
          get { return (string) this[ "PriorWaypointName" ]; }
          set { this[ "PriorWaypointName" ] = value; }
        }
    }

    /// <summary>
    /// Shared by LoadFormSettings, SaveFormSettings and FormSettingsUpgrade. Values assigned to it
    /// stay in memory until Save is called.
    /// </summary>
    protected Settings formSettings = new Settings();

    public FormAlarmWaypoint()
    {
      InitializeComponent();

      // Setting Owner keeps this dialog tied to the main plotter window, and Form_Closing hands
      // focus back to that window when the dialog hides.
      Owner = ClassForms.formMarinePlotter;

      string filename = ClassFolders.GetCommonSoundsFolder() + "\\" + "Alarm Arrival.wav";

      // A missing sound file is only logged, and construction goes on. The player is still created
      // with that path.
      if ( !File.Exists( filename ))
      {
        ClassErrors.Write( "Error0890", nameof( FormAlarmWaypoint ), string.Format( ".FormAlarmWaypoint.c_tor ... The alarm sound file not found:\r\n{0}", filename ));
      } 
    // If the player cannot be created, player stays null, and every announce method then skips the
    // sound step but still speaks and pauses.
    try
    {
      player = new SoundPlayer( filename );
    }
    catch (Exception ex)
    {
      ClassErrors.Write(
        "Error0891",
        nameof(FormAlarmWaypoint),
        string.Format(
          ".FormAlarmWaypoint.c_tor ... Could not create the alarm sound player\r\n{0}",
          ex.Message));
    }

      // This runs last so the controls built by InitializeComponent are overwritten with the
      // stored values.
      LoadFormSettings();
    }


    /// <summary>
    /// Upgrade and Save rewrite the store only on the host. Every instance then reloads, so the
    /// controls show whatever the store now holds.
    /// </summary>
    public void FormSettingsUpgrade()
    {
      // Only do the upgrade if this is the host.
      if ( ClassForms.formMarinePlotter.ThisIsHost() )
      {
        formSettings.Upgrade();
        formSettings.Save();
      }

      LoadFormSettings();
    }


    /// <summary>
    /// Returns the selected location's radius in meters, converted from decimal to float. The radio
    /// buttons share one container, so at most one is checked, and the checks run from Ocean to
    /// Local. If none of those five is checked, the Default radius is returned. For example, with
    /// Harbour selected at its default value the result is 926.
    /// </summary>
    public float GetArrivalAlarmRadius()
    {
      if ( buttonOcean.Checked )
      {
        return (float) radiusOcean.Value;
      }
      else   
        if ( buttonCoastal.Checked )
        {
          return (float) radiusCoastal.Value;
        }
      else     
        if ( buttonApproach.Checked )
        {
          return (float) radiusApproach.Value;
        }
        else
          if ( buttonHarbour.Checked )
          {
            return (float) radiusHarbour.Value;
          }

      // Local
      else   
        if ( buttonLocal.Checked )
        {
          return (float) radiusLocal.Value;
        }

      // Default
      else
      {
        return (float) radiusDefault.Value;
      }
    }


    /// <summary>
    /// Only reports whether course changes should be announced; it plays nothing. A client always
    /// gets false, whatever the checkbox says.
    /// </summary>
    public bool AnnounceCourseChange()
    {
      if ( ClassForms.formMarinePlotter.ThisIsClient() )
      {
        return false;
      }
      else
      {
        return checkBoxChangeCourse.Checked;
      }
    }


    /// <summary>
    /// Unlike the waypoint arrival alarm, a destination arrival does not wait. Any announcement
    /// thread that is still running is aborted first, so the destination alarm always starts on the
    /// host.
    /// </summary>
    public void AnnounceDestinationArrival()
    {
      if ( ClassForms.formMarinePlotter.ThisIsClient() )
      {
        return;
      }

      if ( thread != null )
      {
        thread.Abort();
        thread = null;
      }

      // The thread was just set to null, so this test passes and a new thread is started.
      if ((thread == null) || (!thread.IsAlive))
      {
        thread = new Thread( new ThreadStart( ThreadAnnounceDestination ));
        thread.Start();
      }
    }


    /// <summary>
    /// If an announcement thread is still alive, including during its closing sleep, this call is
    /// dropped. Repeated arrival triggers inside that window therefore produce a single
    /// announcement.
    /// </summary>
    public void AnnounceWaypointArrivalAlarm()
    {
      if ( ClassForms.formMarinePlotter.ThisIsClient() )
      {
        return;
      }

      if ((thread == null) || (!thread.IsAlive))
      {
        thread = new Thread( new ThreadStart( ThreadAnnounceArrivalAlarm ));
        thread.Start();
      }
    }


    // Returns TRUE if any of the audio checkboxes is checked
    public bool AudioEnabled()
    {
      // && binds tighter than ||, so a Sound box counts only when its alarm box is also checked,
      // while a Voice box counts on its own. For example, with Waypoint arrival unchecked and its
      // Voice box checked, the result is true.
      return  checkBoxWaypointArrival.Checked  && checkBoxWaypointArrivalSound.Checked    ||
              checkBoxWaypointArrivalVoice.Checked                                       ||
              checkBoxChangeCourse.Checked         && checkBoxChangeCourseSound.Checked  || 
              checkBoxChangeCourseVoice.Checked                                          ||
              checkBoxDestinationArrival.Checked   && checkBoxDestinationArrivalSound.Checked ||
              checkBoxDestinationArrivalVoice.Checked;
    }


    public bool WaypointArrivalVoiceEnabled()
    {
      return checkBoxWaypointArrivalVoice.Checked;
    }


    public bool ChangeCourseVoiceEnabled()
    {
      return checkBoxChangeCourseVoice.Checked;
    }


    public bool DestinationArrivalVoiceEnabled()
    {
      return checkBoxDestinationArrivalVoice.Checked;
    }


    public bool IsEnabled()
    {
      // True when at least one of the three alarm types is switched on, regardless of its Sound
      // and Voice boxes.
      return checkBoxWaypointArrival.Checked || 
             checkBoxChangeCourse.Checked    ||
             checkBoxDestinationArrival.Checked;
    }


    public void RestoreWaypointGoto()
    {
      // double.Equals treats NaN as equal to NaN, which is why this works where == NaN would
      // always be false. Only the latitude is tested, because SaveFormSettings writes NaN to the
      // latitude and longitude together.
      if ( formSettings.NextWaypointLat.Equals( Double.NaN ))
      {
        ClassWaypoints.NextWaypoint = null;
        return;
      }

      // Find looks the waypoint up by its stored coordinates among the loaded waypoints.
      ClassWaypoints.NextWaypoint = ClassWaypoints.Find( formSettings.NextWaypointLat, 
                                                         formSettings.NextWaypointLon ); 

      // When there is no stored next waypoint, the method has already returned above, so
      // PriorWaypoint is left as it was.
      if ( formSettings.PriorWaypointLat.Equals( Double.NaN ))
      {
        ClassWaypoints.PriorWaypoint = null;
        return;
      }

      // Don't use Find. The prior waypoint may have been deleted. If we use Find it could
      //                  return the next waypoint instead.
      ClassWaypoints.PriorWaypoint = new ClassWaypoint( formSettings.PriorWaypointLat,
                                                        formSettings.PriorWaypointLon ); 

      // If in goto mode update the boat position to find the closest course to the goto line
      ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
    }
    #region THREADS
    /*
     * The following methods are used to execute alarms and announcements
     * on a background thread.
     * 
     * We also need to use .Invoke when changing any visiable UI.                      
     *                                      
     * */

    private delegate void TestEnabledDelegate( bool enabled );
    /// <summary>
    /// Called from the announce threads, so it re-enters itself on the UI thread through
    /// BeginInvoke. BeginInvoke does not wait, so the button state may change after the caller has
    /// moved on. If the form's handle is gone, the failure is only logged.
    /// </summary>
    private void TestEnabled( bool enabled )
    {
      if ( buttonTest.InvokeRequired )
      {
        TestEnabledDelegate Delegate = new TestEnabledDelegate( TestEnabled );

        try
        {
          BeginInvoke(Delegate, new object[] { enabled });
        } 
        catch ( Exception Ex )
        {
          ClassErrors.Write( "Error0892", nameof( FormAlarmWaypoint ), string.Format(".TestEnabled: Invoke failed ... {0}", Ex.Message ));
        }
      } 

      // We're on the UI thread if we got this far
      else
      {
        buttonTest.Enabled = enabled;
      }
    }


    private void ThreadAnnounceArrivalAlarm()
    {
      // If this alarm type is switched off, the method returns before disabling the Test button,
      // so no sound, speech or pause happens.
      if ( !checkBoxWaypointArrival.Checked )
      {
        return;
      }

      // The Test button is disabled for the whole announcement and enabled again at the end.
      TestEnabled( false );

      // SOUNDS
      if ( ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxWaypointArrivalSound.Checked )
      {
        if ( player != null )
        {
          try
          {
            // PlaySync blocks this background thread until the sound ends, so the voice
            // announcement always comes after the sound has finished.
            player.PlaySync();
          } 
          catch ( Exception Ex )
          {
            ClassErrors.Write( "Error0893", nameof( FormAlarmWaypoint ), string.Format(".FormAlarmWaypoint.c_tor ... Could not create the waypoint arrival alarm sound player\r\n{0}", Ex.Message ));
          }
        }
      }

      // VOICE 
      if ( checkBoxWaypointArrivalVoice.Checked )
      {
        ClassSpeech.Speak( "Waypoint Arrival" ); // will delay arrival detection
      }

      // ALLOW some time to elapse, otherwise a long voice announcement may trigger a 
      // double announce, if the cross track error growth is not detected.
      Thread.Sleep( 5000 );

      // The thread is only cleared if it is still this thread, so a newer thread started elsewhere
      // is not forgotten. When this runs inside the Test sequence, clearing it lets a new
      // announcement start while the test is still going on.
      TestEnabled( true );
      if ( thread == Thread.CurrentThread ) thread = null;
    }


    /// <summary>
    /// Only the Test button calls this in the shown code, on its background thread, which it holds
    /// for the sound, the speech and the 2 second sleep.
    /// </summary>
    private void ThreadAnnounceChangeCourse()
    {
      // Returns at once when course change alarms are off, leaving the Test button and the thread
      // field untouched.
      if ( !checkBoxChangeCourse.Checked )
      {
        return;
      }

      TestEnabled( false );

      // SOUNDS
      if ( ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxChangeCourseSound.Checked ) 
      {
        if ( player != null )
        {
          try
          {
            // Uses the same shared player as the other alarms, so every alarm type plays the same
            // sound file.
            player.PlaySync();
          } 
          catch ( Exception Ex )
          {
            ClassErrors.Write( "Error0894", nameof( FormAlarmWaypoint ), string.Format(".FormAlarmWaypoint.c_tor ... Could not create the change course alarm sound player\r\n{0}", Ex.Message ));
          }
        }
      }

      // VOICE 
      if ( checkBoxChangeCourseVoice.Checked )
      {
        ClassSpeech.Speak( "Change course" ); // will delay arrival detection
      }

      // ALLOW some time to elapse, otherwise a long voice announcement may trigger a 
      // double announce, if the cross track error growth is not detected.
      Thread.Sleep( 2000 );

      TestEnabled( true );
      if ( thread == Thread.CurrentThread ) thread = null;
    }


    /// <summary>
    /// Works the same way as the waypoint arrival method, with its own checkboxes and phrase and a
    /// 2 second pause instead of 5.
    /// </summary>
    private void ThreadAnnounceDestination()
    {
      if ( !checkBoxDestinationArrival.Checked )
      {
        return;
      }

      TestEnabled( false );

      // SOUNDS
      if ( ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxDestinationArrivalSound.Checked )
      {
        if ( player != null )
        {
          try
          {
            player.PlaySync();
          } 
          catch ( Exception Ex )
          {
            ClassErrors.Write( "Error0895", nameof( FormAlarmWaypoint ), string.Format(".FormAlarmWaypoint.c_tor ... Could not create the destination arrival alarm sound player\r\n{0}", Ex.Message ));
          }
        }
      }

      if ( checkBoxDestinationArrivalVoice.Checked )
      {
        ClassSpeech.Speak( "Destination Arrival" );
      }

      // ALLOW some time to elapse, otherwise a long voice announcement may trigger a 
      // double announce, if the cross track error growth is not detected.
      Thread.Sleep( 2000 );

      TestEnabled( true );
      // As in the other announce methods, the shared field is cleared only if it still refers to
      // this thread.
      if ( thread == Thread.CurrentThread ) thread = null;
    }
    #endregion THREADS

    #region EVENTS
    /// <summary>
    /// Multiplying by 0.000539957 divides by 1852, the number of meters in a nautical mile. For
    /// example, 1852 gives "1.000", 7408 gives "4.000" and 231 gives "0.125". The F3 format with
    /// InvariantCulture always uses a period and three decimals.
    /// </summary>
    private void SetNMS( decimal meters )
    {
      // Conversion to nautical miles
      var factor = (float) meters * 0.000539957f;

      // Have to do this manually because of inconsistencies in the InvariantCulture
      labelNms.Text = factor.ToString( "F3", CultureInfo.InvariantCulture );
    }


    /// <summary>
    /// The three announce methods run in turn on one background thread, so the form stays
    /// responsive during the test. The test is skipped while another announcement thread is alive.
    /// </summary>
    private void Button_Test( object sender, EventArgs e )
    {
      // Uses the same alive check as AnnounceWaypointArrivalAlarm, so a test can't overlap a real
      // announcement that is still running.
      if ((thread == null) || (!thread.IsAlive))
      {
        // Each step checks its own alarm checkbox, so unchecked alarm types are skipped silently.
        // With all three on, the thread stays busy for at least 9 seconds of sleeps.
        thread = new Thread( () =>
        {
          ThreadAnnounceArrivalAlarm();
          ThreadAnnounceChangeCourse();
          ThreadAnnounceDestination();
        });
        thread.Start();
      }
    }


    /// <summary>
    /// Wired to ValueChanged on every radius box and to Click on every location radio button.
    /// Whichever control fired, the label shows the selected location's radius, so changing another
    /// location's radius changes nothing visible. Assigning the radii in LoadFormSettings can also
    /// raise this event.
    /// </summary>
    private void Radius_Changed( object sender, EventArgs e )
    {
      if (buttonOcean.Checked)
      {
        SetNMS( radiusOcean.Value );
      }
      if ( buttonCoastal.Checked )
      {
        SetNMS( radiusCoastal.Value );
      }
      if ( buttonApproach.Checked )
      {
        SetNMS( radiusApproach.Value );
      }
      if (buttonHarbour.Checked)
      { 
        SetNMS( radiusHarbour.Value );
      }
      if ( buttonLocal.Checked )
      {
        SetNMS( radiusLocal.Value );
      }
      if ( buttonDefault.Checked )
      {
        SetNMS( radiusDefault.Value );
      }

      // Redrawn on every change because this radius also sets the drawn arrival zone and the
      // cross-track width.
      ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
    }
    #endregion

    #region FORM
    private void LoadFormSettings()
    {
      // A general Reload() which will pull correct semantic version with LocalUserConfig if it exist
      formSettings.Reload();

      // The first stored flag that is true wins. Checking a radio button unchecks its siblings. If
      // no flag is true, none is set here and the current selection stays, which on first load is
      // the designer's Default button.
      if (formSettings.BOcean) buttonOcean.Checked = true;
      else if (formSettings.BCoastal) buttonCoastal.Checked = true;
      else if (formSettings.BApproach) buttonApproach.Checked = true;
      else if (formSettings.BHarbour) buttonHarbour.Checked = true;
      else if (formSettings.BLocal) buttonLocal.Checked = true;
      else if (formSettings.BDefault) buttonDefault.Checked = true;

      // Each assignment can raise Radius_Changed, which updates the label and asks for a new
      // overlay.
      radiusOcean.Value        = formSettings.RadiusOcean;
      radiusCoastal.Value      = formSettings.RadiusCoastal;
      radiusApproach.Value     = formSettings.RadiusApproach;
      radiusHarbour.Value      = formSettings.RadiusHarbour;
      radiusLocal.Value        = formSettings.RadiusLocal;
      radiusDefault.Value      = formSettings.RadiusDefault;
            
      checkBoxWaypointArrival.Checked      = formSettings.BWaypointArrival;
      checkBoxWaypointArrivalSound.Checked = formSettings.BWaypointArrivalSound;
      checkBoxWaypointArrivalVoice.Checked = formSettings.BWaypointArrivalVoice;

      checkBoxChangeCourse.Checked         = formSettings.BChangeCourse;
      checkBoxChangeCourseSound.Checked    = formSettings.BChangeCourseSound;
      checkBoxChangeCourseVoice.Checked    = formSettings.BChangeCourseVoice;

      checkBoxDestinationArrival.Checked         = formSettings.BDestinationArrival;
      checkBoxDestinationArrivalSound.Checked    = formSettings.BDestinationArrivalSound;
      checkBoxDestinationArrivalVoice.Checked    = formSettings.BDestinationArrivalVoice;
    }


    private void SaveFormSettings()
    {
      // Only the host writes the settings, so a client never overwrites the shared user store.
      if ( ClassForms.formMarinePlotter.ThisIsClient() )
      {
        return;
      }

      WindowState = FormWindowState.Normal;

      // PRIOR_WAYPOINT
      if ( ClassWaypoints.PriorWaypoint != null )
      {
        formSettings.PriorWaypointLat    = ClassWaypoints.PriorWaypoint.lat;
        formSettings.PriorWaypointLon    = ClassWaypoints.PriorWaypoint.lon;    
      }
      else
      {
        formSettings.PriorWaypointLat = Double.NaN;    
        formSettings.PriorWaypointLon = Double.NaN;    
      }

      // NEXT_WAYPOINT
      if ( ClassWaypoints.NextWaypoint != null )
      {
        formSettings.NextWaypointLat    = ClassWaypoints.NextWaypoint.lat;    
        formSettings.NextWaypointLon    = ClassWaypoints.NextWaypoint.lon;
      }
      else
      {
        formSettings.NextWaypointLat = Double.NaN;
        formSettings.NextWaypointLon = Double.NaN;    
      }

      // LOCATIONS      
      formSettings.BOcean              = buttonOcean.Checked;
      // Radio buttons are mutually exclusive, so at most one of these flags is saved as true.
      formSettings.BCoastal            = buttonCoastal.Checked;
      formSettings.BApproach           = buttonApproach.Checked;
      formSettings.BHarbour            = buttonHarbour.Checked;
      formSettings.BLocal              = buttonLocal.Checked;
      formSettings.BDefault            = buttonDefault.Checked;

      // RADII
      formSettings.RadiusOcean         = radiusOcean.Value;
      formSettings.RadiusCoastal       = radiusCoastal.Value;
      formSettings.RadiusApproach      = radiusApproach.Value;
      formSettings.RadiusHarbour       = radiusHarbour.Value;
      formSettings.RadiusLocal         = radiusLocal.Value;
      formSettings.RadiusDefault       = radiusDefault.Value;

      // ALARMS
      formSettings.BWaypointArrival        = checkBoxWaypointArrival.Checked;
      formSettings.BWaypointArrivalSound   = checkBoxWaypointArrivalSound.Checked;
      formSettings.BWaypointArrivalVoice   = checkBoxWaypointArrivalVoice.Checked;
      
      formSettings.BChangeCourse           = checkBoxChangeCourse.Checked;
      formSettings.BChangeCourseSound      = checkBoxChangeCourseSound.Checked;
      formSettings.BChangeCourseVoice      = checkBoxChangeCourseVoice.Checked;

      formSettings.BDestinationArrival         = checkBoxDestinationArrival.Checked;
      formSettings.BDestinationArrivalSound    = checkBoxDestinationArrivalSound.Checked;
      formSettings.BDestinationArrivalVoice    = checkBoxDestinationArrivalVoice.Checked;

      // Save the form settings
      formSettings.Save();
    }

    private void Form_Load( object sender, EventArgs e )
    {
    }


    /// <summary>
    /// A user close is cancelled and the form is only hidden, so it keeps its state and can be
    /// shown again. FormFinalClose and an application exit let the close go through.
    /// </summary>
    private void Form_Closing( object sender, FormClosingEventArgs e )
    {
      // Help for this form is closed before deciding whether to hide it or let it close.
      ClassHelp.Close( this, "" );
      // The close goes through only after FormFinalClose or for a reason other than a user close,
      // for example Windows shutting down.
      if ( finalClose || e.CloseReason != CloseReason.UserClosing )
        return;
      e.Cancel = true;
      Hide();

      // Hiding this form does not change focus to the parent
      if ( Owner != null )
      {
        // Focus returns to the main window explicitly, because hiding this form does not do that.
        Owner.Focus();
      }
    }


    private void Form_Close( object sender, EventArgs e )
    {
      // Calls Close, which goes through Form_Closing, so the Close button only hides the form.
      Close();
    }


    public void FormFinalClose()
    {
      // The settings are saved first, while the controls still hold their values. finalClose is
      // set before Close so that Form_Closing lets this close through.
      SaveFormSettings();
      finalClose = true;
      Close();
    }


    private void Help_Requested( object sender, HelpEventArgs hlpevent )
    {
      // Display the help text for this form
      ClassHelp.ShowHelp( this, "" );     
    }


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // components holds the tooltip, so disposing it releases that too.
      if ( disposing && (components != null) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion FORM


    #region WINDOWS_FORM_DESIGNER
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.radiusDefault = new System.Windows.Forms.NumericUpDown();
      this.checkBoxWaypointArrival = new System.Windows.Forms.CheckBox();
      this.buttonTest = new System.Windows.Forms.Button();
      this.checkBoxChangeCourse = new System.Windows.Forms.CheckBox();
      this.buttonClose = new System.Windows.Forms.Button();
      this.checkBoxDestinationArrival = new System.Windows.Forms.CheckBox();
      this.radiusOcean = new System.Windows.Forms.NumericUpDown();
      this.radiusCoastal = new System.Windows.Forms.NumericUpDown();
      this.radiusApproach = new System.Windows.Forms.NumericUpDown();
      this.radiusHarbour = new System.Windows.Forms.NumericUpDown();
      this.radiusLocal = new System.Windows.Forms.NumericUpDown();
      this.checkBoxDestinationArrivalSound = new System.Windows.Forms.CheckBox();
      this.checkBoxWaypointArrivalSound = new System.Windows.Forms.CheckBox();
      this.checkBoxChangeCourseSound = new System.Windows.Forms.CheckBox();
      this.checkBoxDestinationArrivalVoice = new System.Windows.Forms.CheckBox();
      this.checkBoxWaypointArrivalVoice = new System.Windows.Forms.CheckBox();
      this.checkBoxChangeCourseVoice = new System.Windows.Forms.CheckBox();
      this.label1 = new System.Windows.Forms.Label();
      this.buttonOcean = new System.Windows.Forms.RadioButton();
      this.buttonCoastal = new System.Windows.Forms.RadioButton();
      this.buttonApproach = new System.Windows.Forms.RadioButton();
      this.buttonHarbour = new System.Windows.Forms.RadioButton();
      this.buttonLocal = new System.Windows.Forms.RadioButton();
      this.buttonDefault = new System.Windows.Forms.RadioButton();
      this.label2 = new System.Windows.Forms.Label();
      this.labelNms = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.labelWaypointArrivalLocations = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.radiusDefault)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusOcean)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusCoastal)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusApproach)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusHarbour)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusLocal)).BeginInit();
      this.SuspendLayout();
      // 
      // radiusDefault
      // 
      this.radiusDefault.Location = new System.Drawing.Point(89, 148);
      this.radiusDefault.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusDefault.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusDefault.Name = "radiusDefault";
      this.radiusDefault.Size = new System.Drawing.Size(57, 20);
      this.radiusDefault.TabIndex = 14;
      this.toolTip.SetToolTip(this.radiusDefault, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusDefault.Value = new decimal(new int[] {
            231,
            0,
            0,
            0});
      this.radiusDefault.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // checkBoxWaypointArrival
      // 
      this.checkBoxWaypointArrival.AutoSize = true;
      this.checkBoxWaypointArrival.Checked = true;
      this.checkBoxWaypointArrival.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxWaypointArrival.Location = new System.Drawing.Point(163, 57);
      this.checkBoxWaypointArrival.Name = "checkBoxWaypointArrival";
      this.checkBoxWaypointArrival.Size = new System.Drawing.Size(102, 17);
      this.checkBoxWaypointArrival.TabIndex = 17;
      this.checkBoxWaypointArrival.Text = "&Waypoint arrival";
      this.toolTip.SetToolTip(this.checkBoxWaypointArrival, "Check to announce \r\na waypoint arrival");
      this.checkBoxWaypointArrival.UseVisualStyleBackColor = true;
      // 
      // buttonTest
      // 
      this.buttonTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonTest.Location = new System.Drawing.Point(270, 27);
      this.buttonTest.Name = "buttonTest";
      this.buttonTest.Size = new System.Drawing.Size(58, 23);
      this.buttonTest.TabIndex = 26;
      this.buttonTest.Text = "&Test";
      this.toolTip.SetToolTip(this.buttonTest, "Click to test the anchor alarm");
      this.buttonTest.UseVisualStyleBackColor = true;
      this.buttonTest.Click += new System.EventHandler(this.Button_Test);
      // 
      // checkBoxChangeCourse
      // 
      this.checkBoxChangeCourse.AutoSize = true;
      this.checkBoxChangeCourse.Checked = true;
      this.checkBoxChangeCourse.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxChangeCourse.Location = new System.Drawing.Point(163, 80);
      this.checkBoxChangeCourse.Name = "checkBoxChangeCourse";
      this.checkBoxChangeCourse.Size = new System.Drawing.Size(98, 17);
      this.checkBoxChangeCourse.TabIndex = 20;
      this.checkBoxChangeCourse.Text = "&Change course";
      this.toolTip.SetToolTip(this.checkBoxChangeCourse, "Check to announce \r\na course change");
      this.checkBoxChangeCourse.UseVisualStyleBackColor = true;
      // 
      // buttonClose
      // 
      this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Location = new System.Drawing.Point(334, 27);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(58, 23);
      this.buttonClose.TabIndex = 0;
      this.buttonClose.Text = "Close";
      this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.Form_Close);
      // 
      // checkBoxDestinationArrival
      // 
      this.checkBoxDestinationArrival.AutoSize = true;
      this.checkBoxDestinationArrival.Checked = true;
      this.checkBoxDestinationArrival.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDestinationArrival.Location = new System.Drawing.Point(163, 103);
      this.checkBoxDestinationArrival.Name = "checkBoxDestinationArrival";
      this.checkBoxDestinationArrival.Size = new System.Drawing.Size(110, 17);
      this.checkBoxDestinationArrival.TabIndex = 23;
      this.checkBoxDestinationArrival.Text = "&Destination arrival";
      this.toolTip.SetToolTip(this.checkBoxDestinationArrival, "Check to enable \r\ndestination arrival");
      this.checkBoxDestinationArrival.UseVisualStyleBackColor = true;
      // 
      // radiusOcean
      // 
      this.radiusOcean.Location = new System.Drawing.Point(89, 33);
      this.radiusOcean.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusOcean.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusOcean.Name = "radiusOcean";
      this.radiusOcean.Size = new System.Drawing.Size(57, 20);
      this.radiusOcean.TabIndex = 4;
      this.toolTip.SetToolTip(this.radiusOcean, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusOcean.Value = new decimal(new int[] {
            7408,
            0,
            0,
            0});
      this.radiusOcean.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // radiusCoastal
      // 
      this.radiusCoastal.Location = new System.Drawing.Point(89, 56);
      this.radiusCoastal.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusCoastal.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusCoastal.Name = "radiusCoastal";
      this.radiusCoastal.Size = new System.Drawing.Size(57, 20);
      this.radiusCoastal.TabIndex = 6;
      this.toolTip.SetToolTip(this.radiusCoastal, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusCoastal.Value = new decimal(new int[] {
            3704,
            0,
            0,
            0});
      this.radiusCoastal.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // radiusApproach
      // 
      this.radiusApproach.Location = new System.Drawing.Point(89, 79);
      this.radiusApproach.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusApproach.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusApproach.Name = "radiusApproach";
      this.radiusApproach.Size = new System.Drawing.Size(57, 20);
      this.radiusApproach.TabIndex = 8;
      this.toolTip.SetToolTip(this.radiusApproach, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusApproach.Value = new decimal(new int[] {
            1852,
            0,
            0,
            0});
      this.radiusApproach.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // radiusHarbour
      // 
      this.radiusHarbour.Location = new System.Drawing.Point(89, 102);
      this.radiusHarbour.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusHarbour.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusHarbour.Name = "radiusHarbour";
      this.radiusHarbour.Size = new System.Drawing.Size(57, 20);
      this.radiusHarbour.TabIndex = 10;
      this.toolTip.SetToolTip(this.radiusHarbour, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusHarbour.Value = new decimal(new int[] {
            926,
            0,
            0,
            0});
      this.radiusHarbour.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // radiusLocal
      // 
      this.radiusLocal.Location = new System.Drawing.Point(89, 125);
      this.radiusLocal.Maximum = new decimal(new int[] {
            9260,
            0,
            0,
            0});
      this.radiusLocal.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.radiusLocal.Name = "radiusLocal";
      this.radiusLocal.Size = new System.Drawing.Size(57, 20);
      this.radiusLocal.TabIndex = 12;
      this.toolTip.SetToolTip(this.radiusLocal, "Arrival detection zone radius\r\nUnits = meters");
      this.radiusLocal.Value = new decimal(new int[] {
            463,
            0,
            0,
            0});
      this.radiusLocal.ValueChanged += new System.EventHandler(this.Radius_Changed);
      // 
      // checkBoxDestinationArrivalSound
      // 
      this.checkBoxDestinationArrivalSound.AutoSize = true;
      this.checkBoxDestinationArrivalSound.Checked = true;
      this.checkBoxDestinationArrivalSound.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDestinationArrivalSound.Location = new System.Drawing.Point(279, 103);
      this.checkBoxDestinationArrivalSound.Name = "checkBoxDestinationArrivalSound";
      this.checkBoxDestinationArrivalSound.Size = new System.Drawing.Size(57, 17);
      this.checkBoxDestinationArrivalSound.TabIndex = 24;
      this.checkBoxDestinationArrivalSound.Text = "&Sound";
      this.toolTip.SetToolTip(this.checkBoxDestinationArrivalSound, "Check to play the arrival alarm sound");
      this.checkBoxDestinationArrivalSound.UseVisualStyleBackColor = true;
      // 
      // checkBoxWaypointArrivalSound
      // 
      this.checkBoxWaypointArrivalSound.AutoSize = true;
      this.checkBoxWaypointArrivalSound.Checked = true;
      this.checkBoxWaypointArrivalSound.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxWaypointArrivalSound.Location = new System.Drawing.Point(279, 57);
      this.checkBoxWaypointArrivalSound.Name = "checkBoxWaypointArrivalSound";
      this.checkBoxWaypointArrivalSound.Size = new System.Drawing.Size(57, 17);
      this.checkBoxWaypointArrivalSound.TabIndex = 18;
      this.checkBoxWaypointArrivalSound.Text = "&Sound";
      this.toolTip.SetToolTip(this.checkBoxWaypointArrivalSound, "Check to play the arrival alarm sound");
      this.checkBoxWaypointArrivalSound.UseVisualStyleBackColor = true;
      // 
      // checkBoxChangeCourseSound
      // 
      this.checkBoxChangeCourseSound.AutoSize = true;
      this.checkBoxChangeCourseSound.Checked = true;
      this.checkBoxChangeCourseSound.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxChangeCourseSound.Location = new System.Drawing.Point(279, 80);
      this.checkBoxChangeCourseSound.Name = "checkBoxChangeCourseSound";
      this.checkBoxChangeCourseSound.Size = new System.Drawing.Size(57, 17);
      this.checkBoxChangeCourseSound.TabIndex = 21;
      this.checkBoxChangeCourseSound.Text = "&Sound";
      this.toolTip.SetToolTip(this.checkBoxChangeCourseSound, "Check to play the arrival alarm sound");
      this.checkBoxChangeCourseSound.UseVisualStyleBackColor = true;
      // 
      // checkBoxDestinationArrivalVoice
      // 
      this.checkBoxDestinationArrivalVoice.AutoSize = true;
      this.checkBoxDestinationArrivalVoice.Checked = true;
      this.checkBoxDestinationArrivalVoice.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDestinationArrivalVoice.Location = new System.Drawing.Point(342, 103);
      this.checkBoxDestinationArrivalVoice.Name = "checkBoxDestinationArrivalVoice";
      this.checkBoxDestinationArrivalVoice.Size = new System.Drawing.Size(53, 17);
      this.checkBoxDestinationArrivalVoice.TabIndex = 25;
      this.checkBoxDestinationArrivalVoice.Text = "&Voice";
      this.toolTip.SetToolTip(this.checkBoxDestinationArrivalVoice, "Check to announce an arrival alarm");
      this.checkBoxDestinationArrivalVoice.UseVisualStyleBackColor = true;
      // 
      // checkBoxWaypointArrivalVoice
      // 
      this.checkBoxWaypointArrivalVoice.AutoSize = true;
      this.checkBoxWaypointArrivalVoice.Checked = true;
      this.checkBoxWaypointArrivalVoice.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxWaypointArrivalVoice.Location = new System.Drawing.Point(342, 57);
      this.checkBoxWaypointArrivalVoice.Name = "checkBoxWaypointArrivalVoice";
      this.checkBoxWaypointArrivalVoice.Size = new System.Drawing.Size(53, 17);
      this.checkBoxWaypointArrivalVoice.TabIndex = 19;
      this.checkBoxWaypointArrivalVoice.Text = "&Voice";
      this.toolTip.SetToolTip(this.checkBoxWaypointArrivalVoice, "Check to announce an arrival alarm");
      this.checkBoxWaypointArrivalVoice.UseVisualStyleBackColor = true;
      // 
      // checkBoxChangeCourseVoice
      // 
      this.checkBoxChangeCourseVoice.AutoSize = true;
      this.checkBoxChangeCourseVoice.Checked = true;
      this.checkBoxChangeCourseVoice.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxChangeCourseVoice.Location = new System.Drawing.Point(342, 80);
      this.checkBoxChangeCourseVoice.Name = "checkBoxChangeCourseVoice";
      this.checkBoxChangeCourseVoice.Size = new System.Drawing.Size(53, 17);
      this.checkBoxChangeCourseVoice.TabIndex = 22;
      this.checkBoxChangeCourseVoice.Text = "&Voice";
      this.toolTip.SetToolTip(this.checkBoxChangeCourseVoice, "Check to announce an arrival alarm");
      this.checkBoxChangeCourseVoice.UseVisualStyleBackColor = true;
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(86, 17);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(57, 13);
      this.label1.TabIndex = 2;
      this.label1.Text = "Radius (m)";
      // 
      // buttonOcean
      // 
      this.buttonOcean.AutoSize = true;
      this.buttonOcean.Location = new System.Drawing.Point(12, 33);
      this.buttonOcean.Name = "buttonOcean";
      this.buttonOcean.Size = new System.Drawing.Size(57, 17);
      this.buttonOcean.TabIndex = 3;
      this.buttonOcean.TabStop = true;
      this.buttonOcean.Text = "Ocean";
      this.buttonOcean.UseVisualStyleBackColor = true;
      this.buttonOcean.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // buttonCoastal
      // 
      this.buttonCoastal.AutoSize = true;
      this.buttonCoastal.Location = new System.Drawing.Point(12, 56);
      this.buttonCoastal.Name = "buttonCoastal";
      this.buttonCoastal.Size = new System.Drawing.Size(60, 17);
      this.buttonCoastal.TabIndex = 5;
      this.buttonCoastal.TabStop = true;
      this.buttonCoastal.Text = "Coastal";
      this.buttonCoastal.UseVisualStyleBackColor = true;
      this.buttonCoastal.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // buttonApproach
      // 
      this.buttonApproach.AutoSize = true;
      this.buttonApproach.Location = new System.Drawing.Point(12, 79);
      this.buttonApproach.Name = "buttonApproach";
      this.buttonApproach.Size = new System.Drawing.Size(71, 17);
      this.buttonApproach.TabIndex = 7;
      this.buttonApproach.TabStop = true;
      this.buttonApproach.Text = "Approach";
      this.buttonApproach.UseVisualStyleBackColor = true;
      this.buttonApproach.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // buttonHarbour
      // 
      this.buttonHarbour.AutoSize = true;
      this.buttonHarbour.Location = new System.Drawing.Point(12, 102);
      this.buttonHarbour.Name = "buttonHarbour";
      this.buttonHarbour.Size = new System.Drawing.Size(63, 17);
      this.buttonHarbour.TabIndex = 9;
      this.buttonHarbour.TabStop = true;
      this.buttonHarbour.Text = "Harbour";
      this.buttonHarbour.UseVisualStyleBackColor = true;
      this.buttonHarbour.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // buttonLocal
      // 
      this.buttonLocal.AutoSize = true;
      this.buttonLocal.Location = new System.Drawing.Point(12, 125);
      this.buttonLocal.Name = "buttonLocal";
      this.buttonLocal.Size = new System.Drawing.Size(51, 17);
      this.buttonLocal.TabIndex = 11;
      this.buttonLocal.TabStop = true;
      this.buttonLocal.Text = "Local";
      this.buttonLocal.UseVisualStyleBackColor = true;
      this.buttonLocal.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // buttonDefault
      // 
      this.buttonDefault.AutoSize = true;
      this.buttonDefault.Checked = true;
      this.buttonDefault.Location = new System.Drawing.Point(12, 148);
      this.buttonDefault.Name = "buttonDefault";
      this.buttonDefault.Size = new System.Drawing.Size(59, 17);
      this.buttonDefault.TabIndex = 13;
      this.buttonDefault.TabStop = true;
      this.buttonDefault.Text = "Default";
      this.buttonDefault.UseVisualStyleBackColor = true;
      this.buttonDefault.Click += new System.EventHandler(this.Radius_Changed);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(12, 17);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(48, 13);
      this.label2.TabIndex = 1;
      this.label2.Text = "&Location";
      // 
      // labelNms
      // 
      this.labelNms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.labelNms.Location = new System.Drawing.Point(163, 33);
      this.labelNms.Name = "labelNms";
      this.labelNms.Size = new System.Drawing.Size(55, 20);
      this.labelNms.TabIndex = 16;
      this.labelNms.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(161, 17);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(26, 13);
      this.label4.TabIndex = 15;
      this.label4.Text = "nms";
      // 
      // labelWaypointArrivalLocations
      // 
      this.labelWaypointArrivalLocations.AutoSize = true;
      this.labelWaypointArrivalLocations.BackColor = System.Drawing.Color.Yellow;
      this.labelWaypointArrivalLocations.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelWaypointArrivalLocations.Location = new System.Drawing.Point(163, 132);
      this.labelWaypointArrivalLocations.Name = "labelWaypointArrivalLocations";
      this.labelWaypointArrivalLocations.Padding = new System.Windows.Forms.Padding(4);
      this.labelWaypointArrivalLocations.Size = new System.Drawing.Size(230, 36);
      this.labelWaypointArrivalLocations.TabIndex = 27;
      this.labelWaypointArrivalLocations.Text = "The arrival alarm locations radius also defines\r\nthe cross-track error width.";
      this.labelWaypointArrivalLocations.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // FormAlarmWaypoint
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSize = true;
      this.CancelButton = this.buttonClose;
      this.ClientSize = new System.Drawing.Size(404, 181);
      this.Controls.Add(this.labelWaypointArrivalLocations);
      this.Controls.Add(this.checkBoxChangeCourseVoice);
      this.Controls.Add(this.checkBoxWaypointArrivalVoice);
      this.Controls.Add(this.checkBoxDestinationArrivalVoice);
      this.Controls.Add(this.checkBoxChangeCourseSound);
      this.Controls.Add(this.checkBoxWaypointArrivalSound);
      this.Controls.Add(this.checkBoxDestinationArrivalSound);
      this.Controls.Add(this.label4);
      this.Controls.Add(this.labelNms);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.radiusLocal);
      this.Controls.Add(this.radiusHarbour);
      this.Controls.Add(this.radiusApproach);
      this.Controls.Add(this.radiusCoastal);
      this.Controls.Add(this.radiusOcean);
      this.Controls.Add(this.buttonDefault);
      this.Controls.Add(this.buttonLocal);
      this.Controls.Add(this.buttonHarbour);
      this.Controls.Add(this.buttonApproach);
      this.Controls.Add(this.buttonCoastal);
      this.Controls.Add(this.buttonOcean);
      this.Controls.Add(this.checkBoxDestinationArrival);
      this.Controls.Add(this.buttonClose);
      this.Controls.Add(this.checkBoxChangeCourse);
      this.Controls.Add(this.buttonTest);
      this.Controls.Add(this.checkBoxWaypointArrival);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.radiusDefault);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormAlarmWaypoint";
      this.Padding = new System.Windows.Forms.Padding(2);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = " Waypoint Arrival Zone Radius";
      this.toolTip.SetToolTip(this, "Press F1 for Help");
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
      this.Load += new System.EventHandler(this.Form_Load);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
      ((System.ComponentModel.ISupportInitialize)(this.radiusDefault)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusOcean)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusCoastal)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusApproach)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusHarbour)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radiusLocal)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    private ToolTip toolTip;
    private Label label1;
    private Button buttonTest;
    private CheckBox checkBoxChangeCourse;
    private Button buttonClose;
    /// <summary>
    /// Public, as are the other radius controls, so code outside this form can read or set a
    /// location's radius directly.
    /// </summary>
    public NumericUpDown radiusDefault;
    private CheckBox checkBoxDestinationArrival;
    private CheckBox checkBoxWaypointArrival;

    /// <summary>
    /// Set only in the constructor, and null if creating it threw. One player is shared by all
    /// three alarm types.
    /// </summary>
    private readonly SoundPlayer player;
    /// <summary>
    /// The one announcement thread, shared by the Announce methods, Button_Test and the thread
    /// methods, which clear it when they finish.
    /// </summary>
    private Thread thread;
    /// <summary>
    /// Set only by FormFinalClose. Once it is set, Form_Closing no longer cancels the close.
    /// </summary>
    private bool finalClose;
    private RadioButton buttonOcean;
    private RadioButton buttonCoastal;
    private RadioButton buttonApproach;
    private RadioButton buttonHarbour;
    private RadioButton buttonLocal;
    private RadioButton buttonDefault;
    public NumericUpDown radiusOcean;
    public NumericUpDown radiusCoastal;
    public NumericUpDown radiusApproach;
    public NumericUpDown radiusHarbour;
    public NumericUpDown radiusLocal;
    private Label label2;
    private Label labelNms;
    private Label label4;
    private CheckBox checkBoxDestinationArrivalSound;
    private CheckBox checkBoxWaypointArrivalSound;
    private CheckBox checkBoxChangeCourseSound;
    private CheckBox checkBoxDestinationArrivalVoice;
    private CheckBox checkBoxWaypointArrivalVoice;
    private CheckBox checkBoxChangeCourseVoice;
    private Label labelWaypointArrivalLocations;
    #endregion WINDOWS_FORM_DESIGNER
  }
}

using System;
using System.Configuration;
using System.IO;
using System.Media;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
   public partial class FormAlarmDeparture : Form
   {
      /// <summary>
      /// The Alarm sound player
      /// </summary>
      readonly SoundPlayer player;

      /// <summary>
      /// The alarm thread
      /// </summary>
      Thread thread;

      /// <summary>
      /// Set when the form is being closed for good
      /// </summary>
      bool finalClose;

      /// <summary>
      /// Form settings
      /// </summary>
      protected sealed class Settings : ClassSettings
      {
         [UserScopedSetting]
         [DefaultSettingValue("True")]
         public bool BEnabled {
            get {
               return ((bool)this["BEnabled"]);
            }
            set {
               this["BEnabled"] = value;
            }
         }

         [UserScopedSetting]
         [DefaultSettingValue("True")]
         public bool BVoice {
            get {
               return ((bool)this["BVoice"]);
            }
            set {
               this["BVoice"] = value;
            }
         }

         [UserScopedSetting]
         [DefaultSettingValue("True")]
         public bool BSound {
            get {
               return ((bool)this["BSound"]);
            }
            set {
               this["BSound"] = value;
            }
         }

         [UserScopedSetting]
         [DefaultSettingValue("20")]
         public decimal Margin {
            get {
               return ((decimal)this["Margin"]);
            }
            set {
               this["Margin"] = value;
            }
         }
      }

      /// <summary>
      /// Form Settings
      /// </summary>
      protected
        Settings formSettings = new Settings();

      /// <summary>
      /// Construct a departure alarm form
      /// </summary>
      public FormAlarmDeparture()
      {
         InitializeComponent();

         string soundFileName = ClassFolders.GetCommonSoundsFolder() + @"\Alarm Departure.wav";
         // A missing file is only logged; the player is still created and any play error is
         // swallowed later.
         if (!File.Exists(soundFileName))
         {
            ClassErrors.Write(
               "Error0874", "FormAlarmDeparture",
               String.Format(".FormAlarmDeparture.c_tor ... The alarm sound file not found:\r\n{0}", soundFileName));
         }

         try
         {
            // If construction fails, player stays null and the alarm thread skips the sound.
            player = new SoundPlayer(soundFileName);
         }
         catch (Exception e)
         {
            ClassErrors.Write(
               "Error0875", "FormAlarmDeparture",
               String.Format(".FormAlarmDeparture.c_tor ... Could not create the alarm sound player\r\n{0}", e.Message));
         }

         LoadFormSettings();
      }

      /// <summary>
      /// Sets user values from that of the standard values.
      /// </summary>
      /// <remarks>
      /// See reference : https://www.codeproject.com/articles/30820/upgrade-user-settings-on-application-upgrade 
      /// </remarks>
      public void FormSettingsUpgrade()
      {
         // Saves the base my version
         if (ClassForms.formMarinePlotter.ThisIsHost())
         {
            // Upgrade copies values saved under a previous application version into the current
            // user settings; it is done only on the host so that clients never write settings.
            formSettings.Upgrade();
            formSettings.Save();
         }

         // Reloads after any upgrade so the controls reflect the stored values on both host and
         // client.
         LoadFormSettings();
      }

      /// <summary>
      /// Plays the warning sound and shows a message.
      /// </summary>
      /// <remarks>
      /// A thread is used to play the sound so that it may be looped.
      /// </remarks>
      public void AnnounceAlarm()
      {
         // Client stations never announce; only the host plays the alarm.
         if (ClassForms.formMarinePlotter.ThisIsClient()) { return; }

         // A new thread starts only when none is running; a repeated call during the 15 s pause is
         // ignored rather than queued.
         if ((thread == null) || !thread.IsAlive)
         {
            thread = new Thread(ThreadAnnounceAlarm);
            thread.Start();
         }
      }

      /// <summary>
      /// Determines if audio of any kind is enabled
      /// </summary>
      /// <returns>true if any audio is enabled</returns>
      public bool AudioEnabled()
      {
         // The Enable box gates only the sound here; voice alone still counts as audio enabled
         // even when the alarm is disabled.
         return (checkBoxEnabled.Checked && checkBoxSound.Checked) || checkBoxVoice.Checked;
      }

      /// <summary>
      /// Gets the Margin value (m)
      /// </summary>
      /// <returns>Margin (m)</returns>
      public decimal GetMargin()
      {
         return (numericUpDownMargin.Value);
      }

      /// <summary>
      /// Determines if the Alarm function is enabled
      /// </summary>
      /// <returns>true if enabled</returns>
      public bool IsEnabled()
      {
         return checkBoxEnabled.Checked;
      }

      /// <summary>
      /// A delegate for enabling controls
      /// </summary>
      /// <param name="enabled">true to enable the controls</param>
      delegate void TestEnabledDelegate(bool enabled);

      /// <summary>
      /// Enables or disables controls
      /// </summary>
      /// <param name="enabled">true to enable the controls.</param>
      void TestEnabled(bool enabled)
      {
         // The send button may be on a different thread than the form
         if (buttonTest.InvokeRequired)
         {
            // Called from the alarm thread, so the enable change is marshalled to the UI thread;
            // BeginInvoke does not wait, so the alarm thread continues at once.
            var d = new TestEnabledDelegate(TestEnabled);
            try
            {
               // BeginInvoke throws if the form's handle has not been created yet, which is why
               // failures are logged rather than propagated.
               BeginInvoke(d, new object[] { enabled });
            }
            catch (Exception e)
            {
               ClassErrors.Write("Error0876", "FormAlarmDeparture", String.Format(".TestEnabled: Invoke failed ... {0}", e.Message));
            }
         }
         else
         {
            buttonTest.Enabled = enabled;
         }
      }

      /// <summary>
      /// Plays the audio sounds for user
      /// </summary>
      void ThreadAnnounceAlarm()
      {
         // Return if not client enabled
         if (!checkBoxEnabled.Checked) { return; }

         // Disable send to prevent multiple activations
         TestEnabled(false);

         // Play danger sound
         if (ClassForms.formMarinePlotter.alarmSounds.Checked && checkBoxSound.Checked && player != null)
         {
            try
            {
               // PlaySync blocks the alarm thread until the sound ends, so the voice always
               // follows the sound rather than overlapping it.
               player.PlaySync();
            }
            catch (Exception)
            { }
         }

         // Play danger voice
         if (checkBoxVoice.Checked)
         {
            ClassSpeech.Speak("Waypoint Departure");
         }

         // Wait some time before enabling the send button again
         Thread.Sleep(15000);
         // Re-enabling comes only after the sound, the voice and a 15 s pause, so the Test button
         // stays disabled for at least 15 s per announcement.
         TestEnabled(true);

         // Not thread any more
         thread = null;
      }

      /// <summary>
      /// Executes a send notification
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void Button_Test(object sender, EventArgs e)
      {
         AnnounceAlarm();
      }

      /// <summary>
      /// Loads the form's setting, performing an upgrade if version is different
      /// </summary>
      void LoadFormSettings()
      {
         // Reload discards unsaved in-memory values so the controls show what was last persisted.
         formSettings.Reload();

         // The stored margin must lie within the control's 1 to 1000 range, otherwise setting
         // Value throws.
         numericUpDownMargin.Value = formSettings.Margin;

         checkBoxEnabled.Checked = formSettings.BEnabled;
         checkBoxVoice.Checked = formSettings.BVoice;
         checkBoxSound.Checked = formSettings.BSound;
      }

      /// <summary>
      /// Saves the the form settings
      /// </summary>
      void SaveFormSettings()
      {
         // Clients never write settings, so only the host's choices persist.
         if (ClassForms.formMarinePlotter.ThisIsClient()) { return; }

         // Restoring a normal window state before saving keeps a minimized or maximized state out
         // of the saved session.
         WindowState = FormWindowState.Normal;

         formSettings.Margin = numericUpDownMargin.Value;

         formSettings.BEnabled = checkBoxEnabled.Checked;
         formSettings.BVoice = checkBoxVoice.Checked;
         formSettings.BSound = checkBoxSound.Checked;
         formSettings.Save();
      }

      /// <summary>
      /// Processes initialization prior to showing the form.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void Form_Load(object sender, EventArgs e)
      {
      }

      /// <summary>
      /// Processes closing of the form via the X
      /// <para />See :
      /// Put Code Before Application Exits in Windows Forms:
      /// stackoverflow.com/questions/2185019/put-code-before-application-exits-in-windows-forms#2222411
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void Form_Closing(object sender, FormClosingEventArgs e)
      {
         ClassHelp.Close(this, "");
         if (finalClose || e.CloseReason != CloseReason.UserClosing) { return; }
         // Cancelling the close keeps the form alive so it can be shown again; without it the
         // first X click would dispose the dialog and later calls to its controls would fail.
         e.Cancel = true;
         Hide();
         if (Owner != null)
         {
            Owner.Focus();
         }
      }

      /// <summary>
      /// Processes closing of the form via the Close button.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      void Form_Close(object sender, EventArgs e)
      {
         // Close raises FormClosing, which cancels and hides, so this button only hides the
         // dialog; settings are saved only through FormFinalClose.
         Close();
      }

      /// <summary>
      /// Closes the form for User and Application
      /// </summary>
      public void FormFinalClose()
      {
         // Settings are saved before Close, which is not cancelled by Form_Closing here and closes
         // the form.
         SaveFormSettings();
         finalClose = true;
         Close();
      }

      /// <summary>
      /// Displays help by overriding the HelpRequested handler and supplying a URL based on a control.
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="hlpevent"></param>
      void Help_Requested(object sender, HelpEventArgs hlpevent)
      {
         ClassHelp.ShowHelp(this, "");
      }
   }
}

/*
 * Drives the Alarms menu. When the menu opens, the silence, reset-all and display-current items
 * are enabled and highlighted only while an alarm exists, and each alarm type's check mark mirrors
 * whether its settings form reports itself enabled. The click handlers toggle check states,
 * silence, speech and the alarm popup, or bring an alarm settings form to the front.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {

        #region Alarms Menu

        /// <summary>
        /// Runs each time the menu drops down, so item states reflect the moment of opening and are
        /// not kept current in between.
        /// </summary>
        void Alarms_DropDownOpening(object sender, EventArgs e)
        {
            bool alarms = AlarmExists();
            alarmSilence.Enabled = alarms;
			alarmResetAll.Enabled = alarms;
			alarmsDisplayCurrent.Enabled = alarms;
			// Yellow marks the two items that act on live alarms; with no alarm they return to the
			// default control color.
			if (alarms)
			{
                alarmsDisplayCurrent.BackColor = Color.Yellow;
                alarmResetAll.BackColor = Color.Yellow;
            }
			else
			{
                alarmsDisplayCurrent.BackColor = SystemColors.Control;
                alarmResetAll.BackColor = SystemColors.Control;
            }
            // These check marks only display the state read from each alarm form's IsEnabled.
            alarmGPS.Checked = ClassForms.formAlarmGPS.IsEnabled();
            alarmAIS.Checked = ClassForms.formAlarmAIS.IsEnabled();
            alarmCPA.Checked = ClassForms.formAlarmCPA.IsEnabled();
            alarmDepth.Checked = ClassForms.formAlarmDepth.IsEnabled();
			alarmAnchor.Checked = ClassForms.formAlarmAnchor.IsEnabled();
            alarmArrival.Checked = ClassForms.formAlarmWaypoint.IsEnabled();
            alarmProximity.Checked = ClassForms.formAlarmProximity.IsEnabled();
            alarmDeparture.Checked = ClassForms.formAlarmDeparture.IsEnabled();
            alarmCrossTrack.Checked = ClassForms.formAlarmCrossTrack.IsEnabled();
		}

        void Alarms_Silence(object sender, EventArgs e)
        {
            // Inverts the current silence state, so one menu item both silences and unsilences.
            if (AlarmsSilenced())
            {
                AlarmSilence(false);        // toggle Silence
            }
            else
            {
                AlarmSilence(true);        // toggle Silence
            }
        }

        void Alarm_Sounds(object sender, EventArgs e)
        {
            // Only the check mark is toggled; nothing else is called here.
            alarmSounds.Checked = !alarmSounds.Checked;
        }

        void Alarms_VoiceAnnounce(object sender, EventArgs e)
        {
            // The assignment toggles the check mark and passes the new state straight to
            // ClassSpeech.CanSpeak.
            ClassSpeech.CanSpeak(alarmVoiceAnnounce.Checked = !alarmVoiceAnnounce.Checked);
        }

        void Alarms_MessageDisplay(object sender, EventArgs e)
        {
            menuMessageDisplay.Checked = !menuMessageDisplay.Checked;
            // Turning display off hides the popup at once; turning it on does not show it.
            if (!menuMessageDisplay.Checked) { ClassForms.formAlarmPopup.Hide(); }
        }

        void Alarms_ResetProximityAlarms(object sender, EventArgs e)
        {
            ClearProximityAlarms();
        }

        void Alarms_Anchor(object sender, EventArgs e)
        {
            ClassForms.formAlarmAnchor.Show();
            ClassForms.formAlarmAnchor.Activate();
			// Show and Activate leave a minimized form minimized, so its state is restored to
			// Normal.
			if (ClassForms.formAlarmAnchor.WindowState == System.Windows.Forms.FormWindowState.Minimized)
			{
                ClassForms.formAlarmAnchor.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
		}

		/// <summary>
		/// Same show, activate and restore sequence as the anchor handler, applied to the GPS alarm
		/// form.
		/// </summary>
		void Alarms_GpsLostFix(object sender, EventArgs e)
		{
            ClassForms.formAlarmGPS.Show();
            ClassForms.formAlarmGPS.Activate();
            if (ClassForms.formAlarmGPS.WindowState == System.Windows.Forms.FormWindowState.Minimized)
            {
                ClassForms.formAlarmGPS.WindowState = System.Windows.Forms.FormWindowState.Normal;
            }
        }

		#endregion

	}
}

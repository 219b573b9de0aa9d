/*
 * Compares the time in GPS fix sentences with the Windows clock, shows the averaged error, and can
 * correct the clock by setting it outright or by changing its tick rate. SetSystemDateTime is the
 * entry point: it filters and parses the date and time strings into a SYSTEMTIME and passes them
 * to SetSystemTimeClock. SetSystemTimeClock updates the running average and decides whether to do
 * nothing, enable the manual button, honour a pending request, or sync automatically. Every clock
 * set goes through SetSystemClock, which logs to the grid; the grid is rewritten to Clock.xml
 * after each entry. The pending request flag is buttonSetSystemTime.Tag, and the 60 s countdown
 * timer stops repeated automatic sets.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Configuration;
namespace MarinePlotter {
    public partial class FormGpsClock : Form {
        /// <summary>
        /// User-scoped settings for this form. They are reloaded by LoadFormSettings and written to
        /// disk only by SaveFormSettings and FormSettingsUpgrade.
        /// </summary>
        protected Settings formSettings = new Settings();
        /// <summary>
        /// Set only by FormFinalClose, so that Form_Closing lets the close go through instead of
        /// hiding the form.
        /// </summary>
        private bool finalClose;

		/// <summary>
		/// Root element name of Clock.xml. LoadClockHistory rejects and deletes a file whose first
		/// element has any other name.
		/// </summary>
		readonly string ClockLogVersion = "MarinePlotterClockLogVersion1";
		/// <summary>
		/// Buffer passed by ref to GetSystemTime in LogSystemClockEvent.
		/// </summary>
		SYSTEMTIME sysTime;
		/// <summary>
		/// UTC time of the last successful clock set or rate check. Each SetSystemTime success
		/// resets it, and CheckTimeAdjust returns early if it equals the current time.
		/// </summary>
		DateTime timeAdjustPrior = DateTime.UtcNow;
		/// <summary>
		/// Ticks counted by Timer_ClockResetDelay since the countdown was started, from 0 up to 60.
		/// </summary>
		uint nClockResetDelayCount = 0;
		/// <summary>
		/// Last rate offset computed by CheckTimeAdjust, in clock-increment units. Dividing by
		/// 10000 gives the milliseconds shown in labelDelta.
		/// </summary>
		int timeAdjust = 0;
		/// <summary>
		/// Running sum of per-sentence clock errors in ms, where positive means the system clock is
		/// ahead. SetSystemTimeClock folds it into its own average once clockErrorCount passes 20.
		/// </summary>
		int clockErrorTotal = 0;
		int clockErrorCount = 0;
		/// <summary>
		/// Last value accepted by SetSystemTimeAdjustment. It starts at 0 and lets CheckTimeAdjust
		/// skip calls that would change nothing.
		/// </summary>
		uint priorAdjustment = 0;
		/// <summary>
		/// Re-entry guard for CheckTimeAdjust. Every exit path clears it again.
		/// </summary>
		bool checkTimeAdjustBusy = false;
		/// <summary>
		/// Re-entry guard. CheckBox_ClockSettingChanged unchecks its own checkbox, which raises
		/// CheckedChanged again.
		/// </summary>
		bool bClockSettingChangeBusy = false;
		/// <summary>
		/// Only its Count is shown in labelTimeLag, and it is cleared when processing lags by more
		/// than a second.
		/// </summary>
		List<InputData> InputQueue = new List<InputData>();

		/// <summary>
		/// Last date and time strings seen. They let SetSystemDateTime act only on changed fix
		/// times and skip the first sentence after a date or minute change.
		/// </summary>
		string priorFixDate = "";
		string priorFixTime = "";

		/// <summary>
		/// One received line, stamped with the UTC time at construction.
		/// </summary>
		private class InputData {
			public DateTime inputTime;
			public string line = "";
			public InputData(string line) {
				this.line = line;
				inputTime = DateTime.UtcNow;
			}
		}

		public FormGpsClock() {
			InitializeComponent();
			// The main plotter form owns this window, so Form_Closing can hand focus back to it.
			Owner = ClassForms.formMarinePlotter;
			// Shown beside the clock-setting checkbox by SetShield when the process is not running
			// as administrator.
			uacShield.Image = System.Drawing.Bitmap.FromHicon(SystemIcons.Shield.Handle);
			LoadFormSettings();
		}

		public void FormSettingsUpgrade() {
			// Only the host migrates and saves old settings. Every instance then reloads them.
			if(ClassForms.formMarinePlotter.ThisIsHost()) {
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
		}

		public void SetGpsEnabled(bool enabled) {
            // Simulated GPS or a client instance never drives the clock, so the form is shown as
            // disabled.
            if(ClassGPS.bSimulating || ClassForms.formMarinePlotter.ThisIsClient()) {
                enabled = false;
            }
			SetShield();
			if(enabled) {
				// Restoring the saved state can raise CheckBox_ClockSettingChanged, which checks
				// for admin rights and enables the sub-options.
				checkBoxClockSetting.Checked = formSettings.BEnableClockSetting;
				labelTimeResetCountDown.Visible = formSettings.BSynchronizeTime;
				// A non-null Tag marks a pending set request, so the button stays disabled until
				// that request is handled.
				buttonSetSystemTime.Enabled = checkBoxClockSetting.Checked && (buttonSetSystemTime.Tag == null);
				buttonTimeLogClear.Enabled = dataGridView.Rows.Count > 0;
                checkBoxClockSetting.Enabled = true;
                maxTimeError.Enabled = true;
                SetSystemClockCountDown("");
            }
			else {
				labelSysTime.Text = "No Signal";
				labelGpsTime.Text = "DISABLED";
				labelClockErrorAvg.Text = "";
				labelTimeLag.Text = "";
				labelAdjustment.Text = "";
				labelIncrement.Text = "";
				labelDelta.BackColor = SystemColors.Control;
				labelDelta.Text = "";
				// Hands rate control back to Windows before unchecking auto adjust. Once the box
				// is unchecked, DisableTimeAdjustment would do nothing.
				DisableTimeAdjustment();
				maxTimeError.Enabled = false;
				checkBoxClockSetting.Enabled = false;
				checkBoxClockSetting.Checked = false;
				menuGpsTime.Enabled = false;
				checkBoxAutoAdjust.Enabled = false;
				checkBoxAutoAdjust.Checked = false;
				checkBoxSyncTime.Enabled = false;
				checkBoxSyncTime.Checked = false;
				DisableSystemTimeSetButton();
			}
		}

		/// <summary>
		/// Pink labels mark an error of a minute or more. The context menu for a forced reset is
		/// enabled only when enabledMenu is also true.
		/// </summary>
		public void SetClockError(bool error, bool enabledMenu) {
			if(error) {
				labelSysTime.BackColor = Color.LightPink;
				labelGpsTime.BackColor = Color.LightPink;
				menuGpsTime.Enabled = enabledMenu;
			}
			else {
				labelSysTime.BackColor = SystemColors.Control;
				labelGpsTime.BackColor = SystemColors.Control;
				menuGpsTime.Enabled = false;
			}
        }

        public void SetStatus(string status) {
            // Yellow tells the user the status comes from simulated data.
            if (ClassGPS.bSimulating) {
                labelStatus.BackColor = Color.Yellow;
            } else {
                labelStatus.BackColor = SystemColors.Control;
            }
            labelStatus.Text = status;
        }

		public void DisableTimeAdjustment() {
			if(checkBoxAutoAdjust.Checked) {
				try {
					// Passing true for the disabled flag returns tick-rate control to Windows.
					// Failures are only written to the console.
					NativeMethods.SetSystemTimeAdjustment(priorAdjustment, true);
				}
				catch(Exception ex) {
					Console.WriteLine("FormGpsClock.DisableTimeAdjustment ... {0}", ex.Message);
				}
			}
		}

		/// <summary>
		/// Copies the checkbox states into formSettings without saving. SaveFormSettings later
		/// calls formSettings.Save.
		/// </summary>
		public void SaveClockSettings() {
			formSettings.BEnableClockSetting = checkBoxClockSetting.Checked;
			formSettings.BSynchronizeTime = checkBoxSyncTime.Checked;
			formSettings.BTimeAdjust = checkBoxAutoAdjust.Checked;
		}

		/// <summary>
		/// fixDate is read as ddmmyy and fixTime as hhmmss with optional fraction digits. inputTime
		/// is the UTC time the sentence arrived, and the clock error is measured against it.
		/// </summary>
		public void SetSystemDateTime(string fixDate, string fixTime, DateTime inputTime) {
            if (ClassGPS.bSimulating) return;
			// The first sentence of a new date only records that date and marks the label yellow.
			// Clock work starts with the next sentence.
			if(fixDate != priorFixDate) {
				labelGpsTime.BackColor = Color.Yellow;
				priorFixDate = fixDate;
				return;
			}

			// On the first call this makes priorFixTime equal fixTime, so the else branch below
			// returns and that sentence is skipped.
			if(string.IsNullOrWhiteSpace(priorFixTime)) {
				priorFixTime = fixTime;
			}

			if(fixTime != priorFixTime) {
				// The first four characters are hours and minutes. When they change, for example
				// "123459" to "123500", that sentence is skipped unless the forced-reset menu is
				// enabled.
				string hourStr = fixTime.Length >= 4 ? fixTime.Substring(0, 4) : fixTime;
				string priorHourStr = priorFixTime.Length >= 4 ? priorFixTime.Substring(0, 4) : priorFixTime;
				if((hourStr != priorHourStr) && !menuGpsTime.Enabled) {
					labelGpsTime.BackColor = Color.Yellow;
					priorFixTime = fixTime;
					return;
				}
				priorFixTime = fixTime;
			}
			else
				return;

			// ddmmyy must be exactly 6 characters and hhmmss at least 6. A shorter field would
			// make the Substring calls below throw.
			if(fixDate.Length != 6 || fixTime.Length < 6) {
				labelGpsTime.BackColor = Color.LightPink;
				return;
			}

			labelGpsTime.BackColor = SystemColors.Control;
			if(!ClassGPS.BEnabled || ClassGPS.BLostFix)
				return;

			// At least 10 fixes are needed from the GPS form before its time is trusted.
			if(ClassForms.formGPS.GetFixCount() < 10) {
				return;
			}

			SYSTEMTIME gpsTime;
			// SetSystemTime ignores wDayOfWeek, so it is not computed.
			gpsTime.wDayOfWeek = 0;

			try {
				gpsTime.wDay = Convert.ToUInt16(fixDate.Substring(0, 2));
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime day [{0}] {1}", fixDate, ex.Message);
				return;
			}
			try {
				gpsTime.wMonth = Convert.ToUInt16(fixDate.Substring(2, 2));
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime month [{0}] {1}", fixDate, ex.Message);
				return;
			}
			try {
				// Two-digit years are taken as 2000 to 2099.
				gpsTime.wYear = (ushort) (Convert.ToUInt16(fixDate.Substring(4, 2)) + 2000);
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime year [{0}] {1}", fixDate, ex.Message);
				return;
			}
			try {
				gpsTime.wHour = Convert.ToUInt16(fixTime.Substring(0, 2));
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime hour [{0}] {1}", fixTime, ex.Message);
				return;
			}
			try {
				gpsTime.wMinute = Convert.ToUInt16(fixTime.Substring(2, 2));
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime minute [{0}] {1}", fixTime, ex.Message);
				return;
			}
			try {
				gpsTime.wSecond = Convert.ToUInt16(fixTime.Substring(4, 2));
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime second [{0}] {1}", fixTime, ex.Message);
				return;
			}

			// Digits after the point are read as a fraction of a second, so ".5", ".50" and
			// ".500" all give 500 ms.
			int n = fixTime.IndexOf('.');
			if(n > 0 && n + 1 < fixTime.Length)
				try {
					// Text that is not a number fails the conversion and the sentence is skipped.
					string frac = fixTime.Substring(n + 1);
					// Extra digits are cut, not rounded. ".12345" becomes "123", which is 123 ms.
					frac = (frac.Length > 3 ? frac.Substring(0, 3) : frac).PadRight(3, '0');
					gpsTime.wMilliseconds = Convert.ToUInt16(frac);
				}
				catch(Exception ex) {
					Console.WriteLine("SetSystemDateTime milliseconds [{0}] {1}", fixTime, ex.Message);
					return;
				}
			else
				gpsTime.wMilliseconds = 0;

			// The shared fix strings are updated only after every field has parsed.
			ClassGPS.fixDate = fixDate;
			ClassGPS.fixTime = fixTime;
			try {
				// Any exception from the comparison and setting path is logged here and not
				// rethrown to the caller.
				SetSystemTimeClock(inputTime, gpsTime);
			}
			catch(Exception ex) {
				Console.WriteLine("FormGPSClock.SetSystemDateTime ... {0}", ex.Message);
			}
		}

		/// <summary>
		/// Sets the clock to gpsTime, then forward by correction, which is the time since the
		/// sentence arrived. Example: if the sentence arrived 300 ms ago, the first call sets the
		/// fix time and the second sets UtcNow plus 300 ms, so the processing delay does not become
		/// a new error.
		/// </summary>
		private void SetSystemClock(double absAvgError, bool fast, string text, SYSTEMTIME gpsTime, DateTime inputTime, TimeSpan correction) {
			string timeGPS = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
				gpsTime.wYear, gpsTime.wMonth, gpsTime.wDay, gpsTime.wHour, gpsTime.wMinute, gpsTime.wSecond, gpsTime.wMilliseconds);

			string msg;

			try {
				// SetSystemTime returns zero on failure, for example without the system-time
				// privilege. Clearing the request makes the user ask again.
				if(NativeMethods.SetSystemTime(ref gpsTime) == 0) {
					SetClockErrorLabel("Could not set the system clock.");
					DisableSystemTimeSetButton();
					return;
				}
				timeAdjustPrior = DateTime.UtcNow;
				SetClockErrorLabel("");
				// The average is restarted because samples taken before the set measure the old
				// clock.
				clockErrorTotal = 0;
				clockErrorCount = 0;
			}
			catch(Exception ex) {
				SetClockErrorLabel(ex.Message);
				DisableSystemTimeSetButton();
				return;
			}

			// Only a positive lag is applied. With zero or negative lag the first set stands.
			if(correction.TotalMilliseconds > 0) {
				DateTime dateTime = DateTime.UtcNow + correction;
				gpsTime.wYear = (ushort) dateTime.Year;
				gpsTime.wMonth = (ushort) dateTime.Month;
				gpsTime.wDay = (ushort) dateTime.Day;
				gpsTime.wHour = (ushort) dateTime.Hour;
				gpsTime.wMinute = (ushort) dateTime.Minute;
				gpsTime.wSecond = (ushort) dateTime.Second;
				gpsTime.wMilliseconds = (ushort) dateTime.Millisecond;
				try {
					if(NativeMethods.SetSystemTime(ref gpsTime) == 0) {
						SetClockErrorLabel("Could not set the system clock.");
						DisableSystemTimeSetButton();
						return;
					}
					timeAdjustPrior = DateTime.UtcNow;
					SetClockErrorLabel("");
					clockErrorTotal = 0;
					clockErrorCount = 0;
				}
				catch(Exception ex) {
					SetClockErrorLabel(ex.Message);
					DisableSystemTimeSetButton();
					return;
				}
			}


			msg = "System clock was " + text;
			timeAdjustPrior = DateTime.UtcNow;
			// Clears the button and any pending request once the clock has been set.
			DisableSystemTimeSetButton();
			labelClockErrorAvg.Text = "";
			clockErrorTotal = 0;
			clockErrorCount = 0;
			LogSystemClockEvent(msg, inputTime, timeGPS, text, absAvgError, fast);
			// Starts the 60 s countdown. While its timer runs, automatic sync in
			// SetSystemTimeClock is held off.
			SetSystemClockCountDown("start");
		}

		private void AddSystemTimeLog(string timeGPS, string timeSYS, string intervalHours, string msPerHourError, string text) {
			// Trims the grid to 99 rows before inserting, so it holds at most 100 entries with the
			// newest at row 0.
			while(dataGridView.Rows.Count > 99)
				dataGridView.Rows.RemoveAt(dataGridView.Rows.Count - 1);
			if(dataGridView.Rows.Count > 0)
				dataGridView.Rows[0].Selected = false;
			dataGridView.Rows.Insert(0, new object[] { timeGPS, timeSYS, intervalHours, msPerHourError, text });
			dataGridView.Rows[0].Selected = false;
			// The whole grid is rewritten to Clock.xml on every new entry.
			SaveClockHistory();
		}

		/// <summary>
		/// Works out the interval since the previous set from row 0's GPS time, and the drift as
		/// the average error divided by that interval. Example: a 600 ms error 12 hours after the
		/// last set gives "12.000" and "50.0" ms/hour.
		/// </summary>
		private void LogSystemClockEvent(string msg, DateTime inputTime, string timeGPS, string text, double absAvgError, bool fast) {
			string msPerHourError = "";
			string intervalHours = "";
			string timeSYS;
			if(dataGridView.Rows.Count > 0) {
				string priorTimeGPS = (string) dataGridView.Rows[0].Cells[0].Value;
				bool noError = true;
				DateTime priorTime = DateTime.UtcNow;
				DateTime currentTime = DateTime.UtcNow;
				// If the previous row has no parsable GPS time, the interval and drift cells are
				// left empty.
				if(string.IsNullOrWhiteSpace(priorTimeGPS))
					noError = false;
				else
					try {
						priorTime = DateTime.Parse(priorTimeGPS);
					}
					catch(Exception ex) {
						Console.WriteLine("ERROR: SetSystemClock, DateTime.Parse ... {0}", ex.Message);
						noError = false;
					}

				try {
					currentTime = DateTime.Parse(timeGPS);
				}
				catch(Exception ex) {
					Console.WriteLine("ERROR: SetSystemClock, DateTime.Parse ... {0}", ex.Message);
					noError = false;
				}

				if(noError) {
					double totalHours = ((currentTime - priorTime)).TotalHours;
					float errorRate = (float) (absAvgError / totalHours);
					intervalHours = totalHours.ToString("F3", CultureInfo.InvariantCulture);
					msPerHourError = errorRate.ToString("F1", CultureInfo.InvariantCulture);
				}
			}

			try {
				NativeMethods.GetSystemTime(ref sysTime);
			}
			catch(Exception ex) {
				msg = string.Format("System clock is {0}, GetSystemTime failed: {1}", text, ex.Message);
				dataGridView.Rows.Insert(0, new object[] { timeGPS, "error", msg });
				dataGridView.Rows[0].Selected = false;
				SaveClockHistory();
				AddSystemTimeLog(timeGPS, "error", intervalHours, msPerHourError, msg);
				return;
			}

			// The SYS column shows when the sentence arrived, the same instant the error was
			// measured against.
			timeSYS = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
				inputTime.Year, inputTime.Month, inputTime.Day, inputTime.Hour, inputTime.Minute, inputTime.Second, inputTime.Millisecond);
			AddSystemTimeLog(timeGPS, timeSYS, intervalHours, msPerHourError, msg);
		}

		/// <summary>
		/// Turns the averaged error into a new clock tick adjustment and applies it. absAvgError is
		/// in ms, and fast means the system clock is ahead.
		/// </summary>
		private void CheckTimeAdjust(float absAvgError, bool fast) {
			if(checkTimeAdjustBusy)
				return;
			checkTimeAdjustBusy = true;

			uint lpTimeAdjustment;
			uint lpTimeIncrement;
			bool lpTimeAdjustmentDisabled;

			// This also reads the tick increment and the current adjustment, shown in the two
			// labels below.
			if(!NativeMethods.GetSystemTimeAdjustment(out lpTimeAdjustment, out lpTimeIncrement, out lpTimeAdjustmentDisabled)) {
				SetClockErrorLabel("GetSystemTimeAdjustment failed [4]");
				Console.WriteLine("Time adjust failed4");
				labelDelta.BackColor = Color.LightPink;
				checkTimeAdjustBusy = false;
				SetTimeAdjust("");
				return;
			}

			labelIncrement.Text = lpTimeIncrement.ToString();
			labelAdjustment.Text = lpTimeAdjustment.ToString();

			if(checkBoxAutoAdjust.Checked) {
				int clockError;
				// A fast clock gives a positive error, which the formula below turns into a
				// smaller adjustment so the clock runs slower.
				if(fast)
					clockError = (int) absAvgError;
				else
					clockError = -((int) absAvgError);

				TimeSpan td = timeAdjustPrior - DateTime.UtcNow;
				if(td.TotalHours == 0) {
					checkTimeAdjustBusy = false;
					return;
				}
				timeAdjustPrior = DateTime.UtcNow;
				// Scales the error against the tick increment, then by the error's power of ten.
				// Example: increment 156250 and error +50 give pct -32, n 1 and timeAdjust -320.
				double pct = (int) (100000.0 * (-clockError) / lpTimeIncrement);
				if(clockError != 0) {
					int n = (int) Math.Log10(Math.Abs(clockError));
					double mult = Math.Pow(10, n);
					timeAdjust = (int) (mult * pct);
				}
				else {
					timeAdjust = 0;
				}
				// In the default unchecked context a negative timeAdjust wraps when cast to uint,
				// and the sum wraps back. 156250 + (uint)(-320) gives 155930.
				lpTimeAdjustment = lpTimeIncrement + (uint) timeAdjust;
				// The same value as last time is not sent again, and labelDelta keeps its colour.
				if(lpTimeAdjustment == priorAdjustment) {
					checkTimeAdjustBusy = false;
					return;
				}

				if(timeAdjust > 0)
					SetTimeAdjust(string.Format("+{0} ms", timeAdjust / 10000.00));
				else if(timeAdjust < 0)
					SetTimeAdjust(string.Format("{0} ms", timeAdjust / 10000.00));
				else
					SetTimeAdjust("0");

				// Passing false makes Windows use lpTimeAdjustment instead of its own tick
				// adjustment. The privilege for this is requested when auto adjust is checked.
				if(NativeMethods.SetSystemTimeAdjustment(lpTimeAdjustment, false)) {
					labelDelta.BackColor = Color.Lime;
					priorAdjustment = lpTimeAdjustment;
					checkTimeAdjustBusy = false;
					SetClockErrorLabel("");
				}
				else {
					Console.WriteLine("Time adjust enable FAILED!");
					labelDelta.BackColor = Color.LightPink;
					checkTimeAdjustBusy = false;
				}
				return;
			}
			checkTimeAdjustBusy = false;
			SetTimeAdjust("");
		}

		/// <summary>
		/// Decides what to do with one parsed fix. The order of checks is: pending forced reset,
		/// processing lag, a gap of a minute or more, the small-error path with rate adjustment,
		/// then a manual request or automatic sync.
		/// </summary>
		private void SetSystemTimeClock(DateTime inputTime, SYSTEMTIME gpsTime) {
			DateTime newGpsTime = DateTime.UtcNow;
			int milliseconds;
			string text;

			if(!ClassGPS.BEnabled || ClassGPS.BLostFix) {
				DisableSystemTimeSetButton();
				return;
			}
			// The clear-log button is only usable when there are log rows.
			buttonTimeLogClear.Enabled = dataGridView.Rows.Count > 0;

			try {
				// If the fields do not form a valid date, newGpsTime keeps the current UTC time.
				newGpsTime = new DateTime(gpsTime.wYear, gpsTime.wMonth, gpsTime.wDay,
					gpsTime.wHour, gpsTime.wMinute, gpsTime.wSecond, gpsTime.wMilliseconds);
			}
			catch(Exception ex) {
				Console.WriteLine("SetSystemDateTime {0} {1} {2} {3} {4} {5} {6} \r\n{7}",
					gpsTime.wYear, gpsTime.wMonth, gpsTime.wDay, gpsTime.wHour, gpsTime.wMinute, gpsTime.wSecond, gpsTime.wMilliseconds, ex.Message);
			}

			// A forced reset from the context menu or button while in error mode sets the clock
			// straight to the fix time. It does not correct for lag and writes no log entry.
			if(menuGpsTime.Enabled && (string) buttonSetSystemTime.Tag == "reset") {
				DisableSystemTimeSetButton();
				menuGpsTime.Enabled = false;
				if(NativeMethods.SetSystemTime(ref gpsTime) == 0) {
					SetClockErrorLabel("Could not set the system clock.");
					DisableSystemTimeSetButton();
					return;
				}
				timeAdjustPrior = DateTime.UtcNow;
				SetClockErrorLabel("");
				clockErrorTotal = 0;
				clockErrorCount = 0;
				return;
			}

            // Positive means the system clock was ahead when the sentence arrived. Example:
            // arrival 12:00:00.250 with fix 12:00:00.000 gives +250 ms.
            TimeSpan gpsDT = inputTime - newGpsTime;
			TimeSpan lagDT = DateTime.UtcNow - inputTime;

			if(InputQueue.Count == 0) {
				labelTimeLag.Text = string.Format("{0} lags {1} ms", InputQueue.Count + 1, (int) lagDT.TotalMilliseconds);
			}
			else {
				labelTimeLag.Text = string.Format("{0} lag {1} ms", InputQueue.Count + 1, (int) lagDT.TotalMilliseconds);
			}
			labelTimeLag.BackColor = SystemColors.Control;

			// Each sample adds its whole milliseconds. Once the count passes 20, the sum is
			// replaced by its average with a count of 1. Example: 21 samples summing 2100 become
			// 100/1, and a next sample of 40 gives 140/2, an average of 70.
			clockErrorTotal += (int) gpsDT.TotalMilliseconds;
			++clockErrorCount;
			if(clockErrorCount > 20) {
				clockErrorTotal /= clockErrorCount;
				clockErrorCount = 1;
			}
			int delta = clockErrorTotal / clockErrorCount;
			uint absAvgError = (uint) Math.Abs(delta);
			bool fast = (delta > 0);

			// The FAST or SLOW text comes from this single sample. gpsDT is then made positive so
			// its parts build the text below.
			bool isLate = gpsDT > TimeSpan.Zero;
			if(gpsDT < TimeSpan.Zero)
				gpsDT = newGpsTime - inputTime;

			if(this.Visible) {
				labelGpsTime.Text = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}",
						gpsTime.wYear, gpsTime.wMonth, gpsTime.wDay, gpsTime.wHour, gpsTime.wMinute, gpsTime.wSecond, gpsTime.wMilliseconds);
				labelGpsTime.Refresh();
				labelSysTime.Text = string.Format("{0:D4}/{1:D2}/{2:D2} {3:D2}:{4:D2}:{5:D2}.{6:D3}", inputTime.Year, inputTime.Month, inputTime.Day, inputTime.Hour, inputTime.Minute, inputTime.Second, inputTime.Millisecond);
				labelSysTime.Refresh();
				SetClockLabel(labelClockErrorAvg, absAvgError, fast, "Average");
			}

			// Over a second of processing delay makes any error value meaningless. The sample is
			// dropped and the countdown holds off automatic sync.
			if(lagDT.TotalMilliseconds > 999) {
				labelStatus.Text = "System time error: Manually set the system clock.";
				labelTimeLag.BackColor = Color.Yellow;
				SetSystemClockCountDown("start");
				InputQueue.Clear();
				return;
			}
			else
			if((int) gpsDT.TotalDays > 0 || (int) gpsDT.TotalHours > 0 || (int) gpsDT.TotalMinutes > 0) {
				SetClockError(true, true);
				return;
			}
            else {
                SetClockError(false, false);
            }

			// Below the maximum the clock is not set automatically. Averages above 10 ms enable
			// the manual button, and 10 ms or less end here. A pending request (non-null Tag) with
			// more than 10 ms falls through and is carried out below.
			if(absAvgError < (uint) maxTimeError.Value) {
				if(checkBoxAutoAdjust.Checked) {
					CheckTimeAdjust(absAvgError, fast);
				}
				if(buttonSetSystemTime.Enabled) {
					return;
				}
				labelTimeLag.BackColor = SystemColors.Control;
				labelCouldNotSetClock.Hide();
				if(absAvgError > 10) {
					if(buttonSetSystemTime.Tag == null) {
						buttonSetSystemTime.Enabled = checkBoxClockSetting.Checked;
						return;
					}
				}
				else
					return;
			}

			if(!checkBoxClockSetting.Checked)
				return;

			// Builds text such as "1s 005ms FAST" for the log. Milliseconds are always written
			// with three digits.
			text = "";
			if(gpsDT.Days > 0)
				text += gpsDT.Days + "d ";
			if(gpsDT.Hours > 0)
				text += gpsDT.Hours + "h ";
			if(gpsDT.Minutes > 0)
				text += gpsDT.Minutes + "m ";
			if(gpsDT.Seconds > 0)
				text += gpsDT.Seconds + "s ";
			milliseconds = gpsDT.Milliseconds;
			if(milliseconds > 0)
				text += milliseconds.ToString("D3") + "ms ";
			string s;
			if(isLate)
				s = string.Format("{0}FAST", text);
			else
				s = string.Format("{0}SLOW", text);

			// With no pending request this only offers the button. A pending request sets the
			// clock now, with lag correction.
			if(buttonSetSystemTime.Tag == null)
				buttonSetSystemTime.Enabled = checkBoxClockSetting.Checked;
			else {
				SetSystemClock(absAvgError, fast, s, gpsTime, inputTime, lagDT);
				return;
			}

			// Automatic sync happens only when the average has reached the maximum and no
			// countdown is running, so there is at most one automatic set per countdown.
			if(checkBoxSyncTime.Checked) {
				if(absAvgError < maxTimeError.Value) {
					return;
				}
				if(timerClockResetDelay.Enabled) {
					return;
				}
				SetSystemClock(absAvgError, fast, s, gpsTime, inputTime, lagDT);
			}
		}

		/// <summary>
		/// Splits a millisecond count into days to milliseconds and shows the non-zero parts.
		/// Example: 3723004 gives "1h 2m 3s 4ms" followed by FAST or SLOW.
		/// </summary>
		private void SetClockLabel(Label label, uint error, bool fast, string typeTime) {
			uint days, hours, minutes, seconds, milliseconds, n;
			if(this.Visible == false)
				return;
			// Zero is shown as "0" with no direction.
			if(error < 1) {
				label.Text = "0";
				return;
			}
			n = error;
			days = n / (24 * 3600 * 1000); n -= days * (24 * 3600 * 1000);
			hours = n / (3600 * 1000); n -= hours * (3600 * 1000);
			minutes = n / (60 * 1000); n -= minutes * (60 * 1000);
			seconds = n / 1000; n -= seconds * 1000;
			milliseconds = n;

			label.Text = "";
			if(days > 0)
				label.Text += days.ToString() + "d ";
			if(hours > 0)
				label.Text += hours.ToString() + "h ";
			if(minutes > 0)
				label.Text += minutes.ToString() + "m ";
			if(seconds > 0)
				label.Text += seconds.ToString() + "s ";
			if(milliseconds > 0)
				label.Text += milliseconds.ToString() + "ms ";

			if(fast)
				label.Text += " FAST";
			else
				label.Text += " SLOW";
		}

		/// <summary>
		/// Each setter with a delegate re-posts itself with BeginInvoke when called off the UI
		/// thread. It returns without waiting for the label to change.
		/// </summary>
		delegate void SetSystemClockCountDownDelegate(string text);
		private void SetSystemClockCountDown(string text) {
			if(labelTimeResetCountDown.InvokeRequired) {
				SetSystemClockCountDownDelegate d = new SetSystemClockCountDownDelegate(SetSystemClockCountDown);
				try {
					this.BeginInvoke(d, new object[] { text });
				}
				catch(Exception ex) {
					ClassErrors.Write("Error1381", "FormGpsClock", string.Format(".SetSystemClockCountDown: Invoke failed ... {0}", ex.Message));
				}
				return;
			}
			// "start" restarts the countdown at 60. Empty or whitespace stops and hides it. Any
			// other text is shown as the seconds left.
			if(text == "start") {
				nClockResetDelayCount = 0;
				timerClockResetDelay.Stop();
				labelTimeResetCountDown.BackColor = Color.LightPink;
				labelTimeResetCountDown.Text = "60";
				timerClockResetDelay.Start();
			}
			else
			if(string.IsNullOrWhiteSpace(text)) {
				timerClockResetDelay.Stop();
				labelTimeResetCountDown.BackColor = SystemColors.Control;
				labelTimeResetCountDown.Text = "";
				labelTimeResetCountDown.Hide();
				nClockResetDelayCount = 0;
			}
			else {
				labelTimeResetCountDown.BackColor = Color.LightPink;
				labelTimeResetCountDown.Text = text;
			}
		}

		delegate void SetTimeAdjustDelegate(string text);
		private void SetTimeAdjust(string text) {
			if(labelDelta.InvokeRequired) {
				SetTimeAdjustDelegate d = new SetTimeAdjustDelegate(SetTimeAdjust);
				try {
					this.BeginInvoke(d, new object[] { text });
				}
				catch(Exception ex) {
					ClassErrors.Write("Error1382", "FormGpsClock", string.Format(".SetTimeAdjust: Invoke failed ... {0}", ex.Message));
				}
				return;
			}
			labelDelta.Text = text;
		}

		delegate void SetClockErrorLabelDelegate(string text);
		/// <summary>
		/// Empty text hides the warning bar. Other text shows it in yellow.
		/// </summary>
		private void SetClockErrorLabel(string text) {
			if(labelCouldNotSetClock.InvokeRequired) {
				SetClockErrorLabelDelegate d = new SetClockErrorLabelDelegate(SetClockErrorLabel);
				try {
					this.BeginInvoke(d, new object[] { text });
				}
				catch(Exception ex) {
					ClassErrors.Write("Error1383", "FormGpsClock", string.Format(".SetClockErrorLabel: Invoke failed ... {0}", ex.Message));
				}
				return;
			}

			if(string.IsNullOrWhiteSpace(text)) {
				labelCouldNotSetClock.BackColor = SystemColors.Control;
				labelCouldNotSetClock.Text = "";
				labelCouldNotSetClock.Hide();
			}
			else {
				labelCouldNotSetClock.Text = string.Format("{0}", text);
				labelCouldNotSetClock.BackColor = Color.Yellow;
				labelCouldNotSetClock.Show();
			}
		}

		/// <summary>
		/// Clearing Tag also cancels any pending set request.
		/// </summary>
		private void DisableSystemTimeSetButton() {
			buttonSetSystemTime.Enabled = false;
			buttonSetSystemTime.Tag = null;
		}

		/// <summary>
		/// Fills the grid from Clock.xml in file order. Saving writes rows newest-first, so the
		/// order survives a round trip.
		/// </summary>
		private void LoadClockHistory() {
			string FullPathName = ClassRegistry.GetMarinePlotterDataFolder() + @"\Clock.xml";
			if(!File.Exists(FullPathName)) {
				return;
			}
			dataGridView.Rows.Clear();
			XmlReaderSettings readerSettings = new XmlReaderSettings();
			// Fragment conformance accepts the file's root without an XML declaration.
			readerSettings.ConformanceLevel = ConformanceLevel.Fragment;
			readerSettings.IgnoreWhitespace = true;
			readerSettings.IgnoreComments = true;
			XmlReader pointsReader;
			try {
				pointsReader = XmlReader.Create(FullPathName, readerSettings);
			}
			catch(Exception ex) {
				MessageBox.Show(this, FullPathName + "\r\n\r\n" + ex.Message,
					"Could not load the clock xml-file");
				return;
			}

			bool foundMarinePlotterClockLog;
			try {
				using(pointsReader) {
					foundMarinePlotterClockLog = false;
					while(pointsReader.Read()) {
						// The first element must be the version root. Anything else throws, and
						// the handler below reports it and deletes the file.
						if(pointsReader.IsStartElement()) {
							if(pointsReader.Name == this.ClockLogVersion) {
								foundMarinePlotterClockLog = true;
								break;
							}
							else
								throw new Exception(FullPathName + "\r\n\r\nExpected: " + this.ClockLogVersion);
						}
					}
					if(!foundMarinePlotterClockLog)
						throw new Exception(FullPathName + "\r\n\r\nXML reader failed.\r\nFile invalid or bad.");

					try {
						while(pointsReader.Read()) {
							if(pointsReader.IsStartElement()) {
								if(pointsReader.Name == "clk") {
									if(pointsReader.HasAttributes) {
										string gps = "";
										string sys = "";
										string hrs = "";
										string dft = "";
										string txt = "";
										// Attributes may come in any order. Missing ones leave
										// empty cells.
										while(pointsReader.MoveToNextAttribute()) {
											if(pointsReader.Name == "gps")
												gps = pointsReader.Value;
											else
											if(pointsReader.Name == "sys")
												sys = pointsReader.Value;
											else
											if(pointsReader.Name == "hrs")
												hrs = pointsReader.Value;
											else
											if(pointsReader.Name == "dft")
												dft = pointsReader.Value;
											else
											if(pointsReader.Name == "txt")
												txt = pointsReader.Value;
										}
										pointsReader.MoveToElement();
										dataGridView.Rows.Add(new object[] { gps, sys, hrs, dft, txt });
									}
								}
							}
						}
					}
					catch(Exception) {
						throw;
					}

					foreach(DataGridViewRow dgv in dataGridView.Rows)
						dgv.Selected = false;
				}
			}
			catch(Exception ex) {
				MessageBox.Show(this, "An unexpected clock xml-file read error occurred.\r\n\r\n"
					+ string.Format("{0}\r\n\r\n{1}\r\n\r\n", FullPathName, ex.Message),
					"Could not load the clock xml-data");
				// After a failed read the file is deleted, so a bad log does not fail again on the
				// next load.
				if(File.Exists(FullPathName)) {
					try {
						File.Delete(FullPathName);
					}
					catch(Exception deleteEx) {
						MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}\r\n\r\n", FullPathName,
							deleteEx.Message) + "Please manually delete the clock xml-file.",
							"Could not delete the bad clock xml-file");
					}
				}
			}
		}

		/// <summary>
		/// Rewrites the whole log from the grid, in grid order, under the version root.
		/// </summary>
		private void SaveClockHistory() {
			string FullPathName = ClassRegistry.GetMarinePlotterDataFolder() + @"\Clock.xml";
			XmlWriterSettings readerSettings = new XmlWriterSettings();
			readerSettings.IndentChars = "  ";
			readerSettings.Indent = true;
			using(XmlWriter pointsWriter = XmlWriter.Create(FullPathName, readerSettings)) {
				int n = 0;
				pointsWriter.WriteStartElement(this.ClockLogVersion);
				foreach(DataGridViewRow dgvr in dataGridView.Rows) {
					pointsWriter.WriteStartElement("clk");
					pointsWriter.WriteAttributeString("gps", (string) dgvr.Cells["ColumnGpsTime"].Value);
					pointsWriter.WriteAttributeString("sys", (string) dgvr.Cells["ColumnSysTime"].Value);
					pointsWriter.WriteAttributeString("hrs", (string) dgvr.Cells["ColumnInterval"].Value);
					pointsWriter.WriteAttributeString("dft", (string) dgvr.Cells["ColumnDrift"].Value);
					pointsWriter.WriteAttributeString("txt", (string) dgvr.Cells["ColumnInfo"].Value);
					pointsWriter.WriteEndElement();
					pointsWriter.Flush();
					// Returning inside the using still disposes the writer, which closes the open
					// root element.
					if(++n > 100)
						return;
				}
			}
		}

		/// <summary>
		/// The shield is shown only when GPS is enabled and the process lacks administrator rights,
		/// because setting the clock needs them.
		/// </summary>
		private void SetShield() {
			if(!ClassGPS.BEnabled) {
				uacShield.Hide();
				return;
			}
			if(!ClassUAC.IsAdministrator()) {
				uacShield.Show();
				return;
			}
			uacShield.Hide();
		}

		private void CheckBox_ClockSettingChanged(object sender, EventArgs e) {
			if(bClockSettingChangeBusy)
				return;
			bClockSettingChangeBusy = true;

			// Enabling works only with live GPS and admin rights. Then the saved sync and adjust
			// choices are restored and the GPS form is told to adjust the clock.
			if(checkBoxClockSetting.Checked) {
                if (ClassGPS.BEnabled && !ClassGPS.bSimulating) {
					if(ClassUAC.IsAdministrator()) {
						formSettings.BEnableClockSetting = true;
						ClassForms.formGPS.AdjustClockToGPS(true);
						checkBoxSyncTime.Checked = formSettings.BSynchronizeTime;
						checkBoxAutoAdjust.Checked = formSettings.BTimeAdjust;
						checkBoxAutoAdjust.Enabled = true;
						checkBoxSyncTime.Enabled = true;
						bClockSettingChangeBusy = false;
						return;
					}

					// Yes closes the main form and leaves this box checked. No falls through and
					// unchecks it.
					if(MessageBox.Show(this, "The GPS Clock form is enabled to update the system clock time.\r\n"
							+ "\r\n"
							+ "You need to start the application with \"Run as administrator\".\r\n"
							+ "\r\n"
							+ "Click 'Yes' to exit the application.\r\n"
							+ "Click 'No' to ignore and continue."
							, "The MarinePlotter requires clock setting privileges"
							, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == System.Windows.Forms.DialogResult.Yes) {
						ClassForms.formMarinePlotter.Close();
						bClockSettingChangeBusy = false;
						return;
					}
				}
				// Unchecking here raises this handler again, and the busy flag makes that call
				// return at once.
				checkBoxClockSetting.Checked = false;
			}
			// From here every sub-option is turned off and any pending request is cleared.
			ClassForms.formGPS.AdjustClockToGPS(false);
			checkBoxAutoAdjust.Checked = false;
			checkBoxAutoAdjust.Enabled = false;
			checkBoxSyncTime.Checked = false;
			checkBoxSyncTime.Enabled = false;
			DisableSystemTimeSetButton();
			bClockSettingChangeBusy = false;
		}

		private void CheckBox_AutoAdjustChanged(object sender, EventArgs e) {
			uint lpTimeAdjustment;
			uint lpTimeIncrement;
			bool lpTimeAdjustmentDisabled;

			SetTimeAdjust("");
			if(checkBoxAutoAdjust.Checked) {
				SetClockErrorLabel("");
				try {
					// Checking the box only gets the privilege. CheckTimeAdjust applies rates on
					// later fixes.
					SetTimeAdjustPrivilege.SetPrivilege();
				}
				catch(Exception ex) {
					MessageBox.Show(this, "SetTimeAdjustPrivilege failed\r\n\r\n" + ex.Message,
						"Could not enable the auto adjust privilege");
					return;
				}
			}
			else
				if(NativeMethods.GetSystemTimeAdjustment(out lpTimeAdjustment, out lpTimeIncrement, out lpTimeAdjustmentDisabled)) {
					if(NativeMethods.SetSystemTimeAdjustment(lpTimeAdjustment, true)) {
						labelDelta.BackColor = SystemColors.Control;
					}
					else {
						labelDelta.BackColor = Color.LightPink;
						MessageBox.Show(this, "SetSystemTimeAdjustment failed", "Could not disable the auto adjust");
					}
				}
				else {
					labelDelta.BackColor = Color.LightPink;
					MessageBox.Show(this, "GetSystemTimeAdjustment failed", "Could not disable the auto adjust");
				}
		}

		private void CheckBox_AutoSynchronize(object sender, EventArgs e) {
		}

		private void Button_SetSystemTime(object sender, EventArgs e) {
			// Disabling first clears Tag, so Tag must be set after it. SetSystemTimeClock acts on
			// the request with a later fix.
			DisableSystemTimeSetButton();
			buttonSetSystemTime.Tag = "reset";
		}

		private void Button_ClearTimeLog(object sender, EventArgs e) {
			// Disabled while the prompt is open. On No it is re-enabled if rows remain.
			buttonTimeLogClear.Enabled = false;
			if(MessageBox.Show(this, "Do yo really want to delete all entries?",
							"Clear GPS time log", MessageBoxButtons.YesNo)
							== DialogResult.No) {
				buttonTimeLogClear.Enabled = dataGridView.Rows.Count > 0;
				return;
			}
			dataGridView.Rows.Clear();
			SaveClockHistory();
		}

		private void Timer_ClockResetDelay(object sender, EventArgs e) {
			// The timer fires every second. Ticks 1 to 59 show 59 down to 1, and the 60th stops
			// the timer and hides the label.
			if(++nClockResetDelayCount < 60) {
				uint n = 60 - nClockResetDelayCount;
				SetSystemClockCountDown(n.ToString());
				return;
			}
			timerClockResetDelay.Stop();
			SetSystemClockCountDown("");
		}

		private void Menu_GpsTimeOpening(object sender, CancelEventArgs e) {
			// The forced-reset menu can open only when clock setting is enabled.
			menuGpsTime.Enabled = checkBoxClockSetting.Checked;
		}

		/// <summary>
		/// Same request as the button. In error mode it is handled by the forced reset path in
		/// SetSystemTimeClock.
		/// </summary>
		private void Menu_SysClockSet(object sender, EventArgs e) {
			DisableSystemTimeSetButton();
			buttonSetSystemTime.Tag = "reset";
		}

		public void Help_Requested(object sender, HelpEventArgs hlpevent) {
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings() {
			formSettings.Reload();
			Size formSize = formSettings.FormSize;
			// The saved location and size go through ClassForms.GetValidFormLocation before being
			// applied.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
			Size = formSize;

			maxTimeError.Value = formSettings.MaxTimeError;
		}

		private void SaveFormSettings() {
            // Client instances never write the settings.
            if (ClassForms.formMarinePlotter.ThisIsClient()) {
                return;
            }
            // Restores a normal window so the saved Location and Size are its normal bounds.
            WindowState = FormWindowState.Normal;
			formSettings.MaxTimeError = maxTimeError.Value;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}

		private void Form_Load(object sender, EventArgs e) {
			LoadClockHistory();
		}

		private void Form_Close(object sender, EventArgs e) {
			this.Close();
		}

		/// <summary>
		/// A user close is cancelled and the form hidden, so one instance is reused for the app's
		/// lifetime; FormFinalClose and an application exit let the close go through.
		/// </summary>
		private void Form_Closing(object sender, FormClosingEventArgs e) {
			// Help is closed on every close, including the cancelled user close.
			ClassHelp.Close(this, "");
			if (finalClose || e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			this.Hide();
			if (Owner != null) {
				Owner.Activate();
			} else {
				Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
			}
		}

		public void FormFinalClose() {
			// Settings are saved and the flag set before Close, so Form_Closing lets the close
			// complete.
			SaveFormSettings();
			finalClose = true;
			Close();
		}

		private void Form_VisibleChanged(object sender, EventArgs e) {
			// Rechecked each time the form is shown, since ClassGPS.BEnabled may have changed
			// while it was hidden.
			if(Visible)
				SetShield();
		}

		/// <summary>
		/// Field order matches the Win32 SYSTEMTIME layout that kernel32 reads and writes by ref,
		/// so the fields must not be reordered.
		/// </summary>
		internal struct SYSTEMTIME {
			/// WORD->unsigned short
			public ushort wYear;

			/// WORD->unsigned short
			public ushort wMonth;

			/// WORD->unsigned short
			public ushort wDayOfWeek;

			/// WORD->unsigned short
			public ushort wDay;

			/// WORD->unsigned short
			public ushort wHour;

			/// WORD->unsigned short
			public ushort wMinute;

			/// WORD->unsigned short
			public ushort wSecond;

			/// WORD->unsigned short
			public ushort wMilliseconds;
		}

		internal static class NativeMethods {
			[DllImport("kernel32.dll", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool GetSystemTimeAdjustment(out uint lpTimeAdjustment, out uint lpTimeIncrement, out bool lpTimeAdjustmentDisabled);

			[DllImport("kernel32.dll", SetLastError = true)]
			[return: MarshalAs(UnmanagedType.Bool)]
			internal static extern bool SetSystemTimeAdjustment(uint dwTimeAdjustment, bool bTimeAdjustmentDisabled);

			[DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true)]
			internal static extern void GetSystemTime(ref SYSTEMTIME lpSystemTime);

			/// <summary>
			/// Returns nonzero on success and zero on failure. Callers test for zero.
			/// </summary>
			[DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true)]
			internal static extern uint SetSystemTime(ref SYSTEMTIME lpSystemTime);

			[DllImport("Kernel32.dll", SetLastError = true, PreserveSig = true)]
			internal static extern uint GetLastError();
		}

		/// <summary>
		/// User-scoped settings. The default of each property comes from its attribute, and each
		/// indexer key matches its property name.
		/// </summary>
		protected sealed class Settings : ClassSettings {
			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BEnableClockSetting {
				get { return (bool) this["BEnableClockSetting"]; }
				set { this["BEnableClockSetting"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BSynchronizeTime {
				get { return (bool) this["BSynchronizeTime"]; }
				set { this["BSynchronizeTime"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("1")]
			public decimal TimeAdjustRate {
				get { return (decimal) this["TimeAdjustRate"]; }
				set { this["TimeAdjustRate"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BShowAdjustRate {
				get { return (bool) this["BShowAdjustRate"]; }
				set { this["BShowAdjustRate"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("1000")]
			public decimal MaxTimeError {
				get { return (decimal) this["MaxTimeError"]; }
				set { this["MaxTimeError"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BTimeAdjust {
				get { return (bool) this["BTimeAdjust"]; }
				set { this["BTimeAdjust"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation {
				get { return (Point) this["FormLocation"]; }
				set { this["FormLocation"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("470, 430")]
			public Size FormSize {
				get { return (Size) this["FormSize"]; }
				set { this["FormSize"] = value; }
			}
		}
    }
}

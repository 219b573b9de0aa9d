using System;
using System.Collections.Generic;
using System.Configuration;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using MarinePlotter.Properties;

namespace MarinePlotter
{
	/// <summary>
	/// Route report form class.
	/// </summary>
	public class FormRouteReport : Form
	{
		DateTime arrivalTime;
		private IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private DataGridView dataGridView;
		private Label labelSpeed;
		private Button buttonUpdate;
		private Timer timerUpdate;
		private Label labelSeconds;
		private CheckBox checkBoxGpsUpdating;
		private DateTimePicker timePicker;
		private Button buttonNow;
		private List<ClassRoutePoint> pointList = new List<ClassRoutePoint>();
		private uint seconds = 9;
		private DataGridViewTextBoxColumn ColumnPoint;
		private DataGridViewTextBoxColumn ColumnSpeed;
		private DataGridViewTextBoxColumn ColumnLegD;
		private DataGridViewTextBoxColumn ColumnLegT;
		private DataGridViewTextBoxColumn ColumnBearing;
		private DataGridViewTextBoxColumn ColumnTogoD;
		private DataGridViewTextBoxColumn ColumnTogoT;
		private DataGridViewTextBoxColumn ColumnETA;
		private DataGridViewTextBoxColumn ColumnNotes;
		private Label labelTimeNow;
		private Button buttonReset;
		protected Settings formSettings = new Settings();

		/// <summary>
		/// class constructor
		/// </summary>
		public FormRouteReport()
		{
			InitializeComponent();
			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
			return;
		}

		/// <summary>
		/// Upgrade the form settings.
		/// </summary>
		public void FormSettingsUpgrade()
		{
			// Only the host carries the settings forward from an earlier install. Every instance
			// then reloads them.
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{	// save the user app settings from upgrade
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
			return;
		}

		/// <summary>
		/// DateTimePicker's time changed event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DateTimePicker_TimeChanged(object sender, EventArgs e)
		{
			// The check stops the handler from running again when the value is set from
			// ClassRoute.startTime.
			if (ClassRoute.startTime != timePicker.Value)
			{
				ClassRoute.startTime = timePicker.Value;
				ClassRoute.IsModified = true;
				timePicker.Refresh();
				UpdateTable();
			}
			return;
		}

		/// <summary>
		/// DataGridView's selection changed event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DataGridView_SelectionChanged(object sender, EventArgs e)
		{
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{	// find first selected
				ClassRoutePoint rp = (ClassRoutePoint)row.Tag;
				if (rp != null)
				{	// highlight the currently selected leg
					rp.DrawHighlight();
				}
				break;
			}
			return;
		}

		/// <summary>
		/// DataGridView's cell validated event handler.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void DataGridView_CellValidated(object sender, DataGridViewCellEventArgs e)
		{
			// A read-only grid means the table is being refreshed from GPS, so edits are ignored.
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || dataGridView.ReadOnly)
				return; // not updating
			DataGridViewRow row = dataGridView.Rows[e.RowIndex];
			if (row.Cells[e.ColumnIndex] == row.Cells["ColumnSpeed"])
			{   // Speed column
				float speed;
				// An empty cell keeps the existing speed. Text that cannot be parsed is logged and
				// leaves the speed as it was.
				if (string.IsNullOrWhiteSpace((string)row.Cells[e.ColumnIndex].Value))
					return;
				try
				{
					speed = float.Parse((string)row.Cells["ColumnSpeed"].Value, CultureInfo.InvariantCulture);
				}
				catch (Exception ex)
				{
					ClassErrors.Write("Error1951", "FormRouteReport",
							string.Format(".DataGridView_CellValidated Speed [{0}]: {1}", row.Cells["ColumnSpeed"].Value, ex.Message));
					return;
				}
				ClassRoutePoint rp = (ClassRoutePoint)row.Tag;
				if (rp != null)
				{	// route point column found, update the speed into the route
					ClassRoute.IsModified = true;
					rp.speed = speed;
					// The route point, on the main route or on the enabled alternate the table
					// follows, is matched by exact latitude and longitude. If two points share a
					// position, only the first is updated.
					ClassRoutePoint route_point = ClassRoute.Find(rp.lat, rp.lon);
					if (route_point != null)
						route_point.speed = rp.speed;
				}
			}
			else if (row.Cells[e.ColumnIndex] == row.Cells["ColumnNotes"])
			{	// Note Column
				ClassRoutePoint rp = (ClassRoutePoint)row.Tag;
				if (rp != null)
				{	// route point column found, update the note into the route
					ClassRoute.IsModified = true;
					rp.note = (string)row.Cells["ColumnNotes"].Value;
					ClassRoutePoint route_point = ClassRoute.Find(rp.lat, rp.lon);
					if (route_point != null)
						route_point.note = rp.note;
				}
			}
				
			return;
		}

		/// <summary>
		/// On/off gps update
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void CheckBox_UpdateChanged(object sender, EventArgs e)
		{
			// Manual updating is turned off only while a started route is being refreshed by GPS.
			buttonUpdate.Enabled = !(ClassRoute.IsStarted == true && checkBoxGpsUpdating.Checked == true);

			if (checkBoxGpsUpdating.Checked)
			{   // gps update
				if (ClassRoute.IsStarted == false)
				{	// route not started, just create a table of the data
					dataGridView.ReadOnly = false;
					InitializeTable();
					UpdateTable();
				}
				else
				{	// create a dynamic table of the data
					dataGridView.ReadOnly = true;
					timerUpdate.Enabled = true;
					InitializeTable();
					UpdateTable();
				}
			}
			else
			{   // no gps update
				dataGridView.ReadOnly = false;
				timerUpdate.Enabled = false;
				InitializeTable();
				UpdateTable();
			}
			return;
		}

		/// <summary>
		/// Set a row of the table's data from the current parameters.
		/// </summary>
		/// <param name="i"></param>
		/// <param name="selected"></param>
		/// <param name="rp"></param>
		/// <param name="distance"></param>
		/// <param name="bearing"></param>
		/// <param name="speed"></param>
		/// <param name="totalTime"></param>
		/// <param name="totalDistance"></param>
		/// <param name="arrivalTime"></param>
		void SetRowData(int i, int selected, ClassRoutePoint rp, 
				double distance, double bearing, float speed,
				ref double totalTime, ref double totalDistance, ref DateTime arrivalTime)
		{
			const string format = "F3";
			// This brings the bearing into 0..359 before it is cut to an integer. For example, -30
			// becomes 330, and 360 becomes 0.
			if (bearing < 0)
				bearing += 360;
			bearing %= 360;
			string speedText;
			string legDText = distance.ToString(format, CultureInfo.InvariantCulture);
			string legTText = "";
			string bearingText = ((int)bearing).ToString("D3");
			string togoDText = totalDistance.ToString(format, CultureInfo.InvariantCulture);
			string togoTText = "";
			string etaText = "";
			// A speed of zero on the point shows as an empty cell, but the carried-over speed
			// below replaces it whenever it is above zero.
			if (rp.speed == 0)
			{
				speedText = "";
			}
			else
			{
				speedText = rp.speed.ToString("F1", CultureInfo.InvariantCulture);
			}
			// With no speed, the time, time-to-go and ETA cells stay empty and totalTime is not
			// reduced. The distance to go is still counted down.
			if (speed > 0)
			{
				speedText = speed.ToString("F1", CultureInfo.InvariantCulture);
				// Speed is in knots and distance in nautical miles, so this gives hours. For
				// example, 7.5 nm at 5 kn is 1.5 h.
				double legTime = distance / speed;
				legTText = GetTimeText(legTime);
				togoTText = GetTimeText(totalTime);
				if (timePicker.Checked)
				{
					TimeSpan tSpan = GetTimeSpan(legTime);
					// The ETA moves forward by each leg in turn, starting from the picker's time.
					// It is shown only when the picker's check box is ticked.
					arrivalTime += tSpan;
					etaText = string.Format("{0} {1}:{2:D2}",
							arrivalTime.ToShortDateString(),
							arrivalTime.ToShortTimeString(),
							arrivalTime.Second);
				}
				else
				{
					etaText = "";
				}
				totalTime -= legTime;
			}
			totalDistance -= distance;
			int rows = dataGridView.Rows.Add(new object[]
				{	// create all the variable cell values of the data row
					i,				// Point#
					speedText,		// Speed (kn)
					legDText,		// Leg D
					legTText,		// Leg T
					bearingText,	// Bearing (T)
					togoDText,		// To go D
					togoTText,		// To go T
                    etaText,		// ETA
                    rp.note				// notes
				});
			if (selected == i)
			{
				dataGridView.Rows[rows].Selected = true;
			}
			dataGridView.Rows[rows].Tag = rp;
			return;
		}

		/// <summary>
		/// Convert the time amount of decimal hours to a TimeSpan amount.
		/// </summary>
		/// <param name="time"></param>
		/// <returns>time span</returns>
		TimeSpan GetTimeSpan(double time)
		{
			// The fraction of an hour is split into whole units, each cut down, not rounded. For
			// example, 1.51 h is 1 h 30 min 36 s.
			int days = (int)(time / 24);
			time -= (days * 24);
			int hours = (int)time;
			time -= hours;
			int minutes = (int)(time *= 60);
			time -= minutes;
			int seconds = (int)(60 * time);
			return new TimeSpan(days, hours, minutes, seconds);
		}

		/// <summary>
		/// Convert the time amount of decimal hours to a text string.
		/// </summary>
		/// <param name="time"></param>
		/// <returns>text string</returns>
		string GetTimeText(double time)
		{
			int days = (int)(time / 24);
			time -= (days * 24);
			int hours = (int)time;
			time -= hours;
			int minutes = (int)(time *= 60);
			time -= minutes;
			int seconds = (int)(60 * time);
			// Seconds are dropped once a leg reaches an hour, and an exact zero gives an empty
			// string. For example, 1.51 h shows as "1H 30M".
			if (days == 0)
			{
				if (hours == 0)
				{
					if (minutes == 0)
					{
						if (seconds == 0)
							return "";
						return string.Format("{0}S", seconds);
					}
					return string.Format("{0}M {1}S", minutes, seconds);
				}
				return string.Format("{0}H {1}M", hours, minutes);
			}
			return string.Format("{0}D {1}H {2}M", days, hours, minutes);
		}

		/// <summary>
		/// Set the table's start time.
		/// </summary>
		public void SetStartTime()
		{
			if (ClassRoute.startTime != timePicker.Value)
			{
				timePicker.Value = formSettings.StartTime = ClassRoute.startTime;
			}
		}

		/// <summary>
		/// Set the arrival time to now if updating
		/// </summary>
		public void SetArrivalTimeNow()
		{	// only used during route following
			if (checkBoxGpsUpdating.Checked == true)
				timePicker.Value = DateTime.Now;
		}

		/// <summary>
		/// Get the currently selected route point.
		/// </summary>
		/// <returns>route point or null</returns>
		public ClassRoutePoint GetSelectedRoutePoint()
		{	// find the selected row and get the route point if any
			foreach (DataGridViewRow row in dataGridView.SelectedRows)
			{
				return (ClassRoutePoint)row.Tag;
			}
			return null;
		}

		/// <summary>
		/// Find and select the table row of the route point.
		/// </summary>
		/// <param name="point">The route point to find.</param>
		/// <returns>A semi-colon separated set of notes and speeds for the map.</returns>
		public string Select(ClassRoutePoint point)
		{   // select the row of the point
			if (point == null)
				return "";
			string speed = "";
			dataGridView.ClearSelection();
			foreach (DataGridViewRow row in dataGridView.Rows)
			{
				// The last speed seen at or before the matched row is used, so a leg with no speed
				// of its own shows the speed carried from earlier rows.
				if ((string)row.Cells["ColumnSpeed"].Value != "")
				{
					speed = (string)row.Cells["ColumnSpeed"].Value;
				}
				ClassRoutePoint rp = (ClassRoutePoint)row.Tag;
				if (rp != null && point.lat == rp.lat && point.lon == rp.lon)
				{   // select the row that is the point
					string bearing = (string)row.Cells["ColumnBearing"].Value;
					string legD = (string)row.Cells["ColumnLegD"].Value;
					string legT = (string)row.Cells["ColumnLegT"].Value;
					string togoD = (string)row.Cells["ColumnTogoD"].Value;
					string togoT = (string)row.Cells["ColumnTogoT"].Value;
					string note = (string)row.Cells["ColumnNotes"].Value;
					string notes =
						string.Format("Current leg {0} nms {1}\r\n" +
								"Remaining {2} nms {3}\r\n" +
								"Bearing {4}° True\r\n" +
								"speed {5} knots\r\n{6}",
							legD, legT, togoD, togoT, bearing, (string.IsNullOrWhiteSpace(speed) ? "?" : speed), note);
					// Setting the first displayed row scrolls the grid so the selected row is
					// visible.
					if (row.Displayed == false)
					{   // ensure the row is visible.  Just set the first so that it is visible.
						dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
					}
					row.Selected = true;
					return notes;
				}
			}
			return "";
		}

		/// <summary>
		/// Set the GPS update enable.
		/// </summary>
		/// <param name="value"></param>
		public void SetGpsEnabled(bool value)
		{
			checkBoxGpsUpdating.Enabled = value;
			buttonUpdate.Enabled = !(ClassRoute.IsStarted == true && checkBoxGpsUpdating.Checked == true);
			if (checkBoxGpsUpdating.Enabled)
			{   // enabled, label is shown
				labelSeconds.Text = "?";
				labelSeconds.Show();
			}
			else
			{   // disabled, label is hidden
				// Turning off the GPS also unticks updating, which raises CheckBox_UpdateChanged
				// and stops the timer.
				checkBoxGpsUpdating.Checked = false;
				labelSeconds.Hide();
			}
			return;
		}

		/// <summary>
		/// Initialize the table to using a started route or not.
		/// </summary>
		/// <param name="value">true = started, false = not started.</param>
		/// <param name="automatic">true = gps updated, false = not updated.</param>
		public void InitializeTable(bool value, bool automatic = false)
		{
			if (value)
			{	// started plot
				checkBoxGpsUpdating.Checked = automatic;
				InitializeTable();
				UpdateTable();
			}
			else
			{	// no updates
				dataGridView.Rows.Clear();
				pointList.Clear();
			}
			return;
		}

		/// <summary>
		/// Initialize the table.
		/// </summary>
		public void InitializeTable()
		{
			buttonUpdate.Enabled = false;
			if (ClassRoute.points.Count > 0)
			{
				pointList.Clear();
				if (ClassRoute.IsStarted == true)
				{   // for a started route, add the current leg's start point from the route
					ClassWaypoint wp = ClassWaypoints.PriorWaypoint;
					// The start point is a new point with no speed or note, so its row shows no
					// planned speed.
					ClassRoutePoint start_rp = new ClassRoutePoint(wp.lat, wp.lon);
					pointList.Add(start_rp);
				}
				foreach (ClassRoutePoint valid_rp in ClassRoute.points)
				{
					// These are copies, so a speed or note edited in the table must be copied back
					// to ClassRoute.points by position.
					ClassRoutePoint rp = new ClassRoutePoint(valid_rp.lat, valid_rp.lon);
					rp.speed = valid_rp.speed;
					rp.note = valid_rp.note;
					pointList.Add(rp);
					// An enabled link switches the list to the alternate route. The rest of the
					// main route after that point is skipped.
					if (valid_rp.link != null && valid_rp.link.enabled == true)
					{	// alternate route
						InitializeTableAlternate(valid_rp);
						break;
					}
				}
			}
			buttonUpdate.Enabled = !(ClassRoute.IsStarted == true && checkBoxGpsUpdating.Checked == true);
			UpdateTable();
			return;
		}

		/// <summary>
		/// Initialize the plot recursively.
		/// </summary>
		/// <param name="rtp">The point to add.</param>
		/// <returns>enabled link off.</returns>
		bool InitializeTableAlternate(ClassRoutePoint rtp)
		{
			if (rtp == null || rtp.link == null || rtp.link.enabled == false || rtp.link.points.Count == 0)
				return false;   // invalid
			foreach (ClassRoutePoint valid_rp in rtp.link.points)
			{	// out in the order added by the user
				ClassRoutePoint rp = new ClassRoutePoint(valid_rp.lat, valid_rp.lon);
				rp.speed = valid_rp.speed;
				rp.note = valid_rp.note;
				pointList.Add(rp);
				// Points are added along each branch by recursion, following only the first
				// enabled link at each level.
				if (valid_rp.link != null && valid_rp.link.enabled == true)
				{	// alternate route
					InitializeTableAlternate(valid_rp);
					break;
				}
			}
			return false;
		}

		/// <summary>
		/// Update the table from the route.
		/// </summary>
		public void UpdateTable()
		{
			// UpdateTable can be called before the columns exist, so it returns early when there
			// are none.
			if (dataGridView.Columns.Count == 0)
				return;
			buttonUpdate.Enabled = false;
			if (pointList.Count > 0)
			{
				dataGridView.Rows.Clear();
				double totalTime = 0;
				double totalDistance = 0;
				double distance = 0;
				double bearing = 0;
				float speed = 0;
				int selected = -1;
				arrivalTime = timePicker.Value;
				ClassWaypoint wp = ClassWaypoints.NextWaypoint;
				int i;
				ClassRoutePoint rpA;
				ClassRoutePoint rpB;
				// find the selected point
				for (i = 0; i < pointList.Count; i++)
				{	
					rpB = pointList[i];
					if (selected < 0 && wp != null && wp.lat == rpB.lat && wp.lon == rpB.lon)
					{
						selected = i;
						break;
					}
				}
				// A started route has the prior waypoint at index 0, so the first leg runs from
				// there. A route that is not started has no such point, so its rows begin at index
				// 1.
				if (ClassRoute.IsStarted == true)
					i = 0;	// started
				else
					i = 1;	// not started - skip the start leg
				// With no next waypoint matched, every leg from the start index on counts as still
				// to come.
				if (selected < 0)
				{   // selected was not found
					selected = i;
				}
				// calculate total distance, total time
				for (rpA = pointList[0]; i < pointList.Count; i++)
				{	// for each point, evaluate its bearing by the from point (rpA to rpB)
					rpB = pointList[i];
					// Points before the next waypoint only move the "from" point forward, so the
					// leg into the next waypoint starts at the last point passed.
					if (i < selected)
					{   // already past this point
						rpA = rpB;
						continue;
					}
					// the point is in the future
					ClassMercatorProjection.GetRangeAndBearing(rpA.lat, rpA.lon, rpB.lat, rpB.lon, ref distance, ref bearing);
					// The factor turns the distance into nautical miles, which means
					// GetRangeAndBearing returns kilometres. For example, 10 km × 0.539957 =
					// 5.39957 nm.
					distance *= 0.539957;	// convert to nautical miles
					totalDistance += distance;
					// The speed carries on from earlier legs, so a point with no speed of its own
					// uses the last speed set.
					if (rpB.speed > 0)
					{	// use the route point
						speed = rpB.speed;
					}
					// While updating from GPS, a parsable speed over ground replaces the planned
					// speed. If it cannot be parsed, only this point's own speed is used.
					if (checkBoxGpsUpdating.Checked && string.IsNullOrWhiteSpace(ClassGPS.sog) == false)
					{	// use the gps speed (if not set or not set properly
						try
						{
							speed = float.Parse(ClassGPS.sog, CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{	// the value is invalid, use the route point
							speed = rpB.speed;
						}
					}
					if (speed > 0)
					{   // update the total time when a valid speed exists
						totalTime += (distance / speed);
						// The speed is written back to the table's copy of the point, not to
						// ClassRoute.points, so the second pass can read it.
						rpB.speed = speed;	// set the route point
					}
					rpA = rpB;
				}
				// now evaluate the leg values with the total remaining time in hours, distance in nautical miles
				rpA = pointList[0];
				if (checkBoxGpsUpdating.Checked == false)
				{	// use the set start time instead of actual time if not gps updating
					arrivalTime = timePicker.Value;
				}
				if (ClassRoute.IsStarted == true)
					i = 0;	// started
				else
					i = 1;	// not started - skip the start leg
				// for each route point...
				for (; i < pointList.Count; i++)
				{
					rpB = pointList[i];
					if (i < selected)
					{   // already past this point
						rpA = rpB;
						continue;
					}
					// calculate leg
					ClassMercatorProjection.GetRangeAndBearing(rpA.lat, rpA.lon, rpB.lat, rpB.lon, ref distance, ref bearing);
					distance *= 0.539957;	// convert to nautical miles
					speed = rpB.speed;
					// calculate and fill in the table's columns for this point
					SetRowData(i, selected, rpB, distance, bearing, speed, ref totalTime, ref totalDistance, ref arrivalTime);
					rpA = rpB;
				}
			}
			buttonUpdate.Enabled = !(ClassRoute.IsStarted == true && checkBoxGpsUpdating.Checked == true);
			return;
		}

		/// <summary>
		/// Clear the table.
		/// </summary>
		public void Clear()
		{
			dataGridView.Rows.Clear();
			return;
		}

		/// <summary>
		/// Set the table's start time to now event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Button_SetStartTImeNow(object sender, EventArgs e)
		{
			timePicker.Value = ClassRoute.startTime = DateTime.Now;
		}

		/// <summary>
		/// Update button event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Button_Update(object sender, EventArgs e)
		{
			UpdateTable();
			return;
		}

		/// <summary>
		/// Reset button event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Button_Reset(object sender, EventArgs e)
		{
			timePicker.Value = ClassRoute.startTime;
			return;
		}

		/// <summary>
		/// Timer event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Timer_Update(object sender, EventArgs e)
		{
			// The timer is stopped while the tick runs, so a long UpdateTable cannot overlap the
			// next tick.
			timerUpdate.Stop();
			labelTimeNow.Text = DateTime.Now.ToString("HH:mm:ss");
			if (ClassRoute.IsStarted == true)
			{   // route started
				labelSeconds.Text = seconds.ToString();
				// The countdown goes 9 down to 0 and then refreshes, so the table is rebuilt about
				// every ten one-second ticks. The unsigned value never goes below zero because it
				// is reset at 0.
				if (seconds-- < 1)
				{
					seconds = 9;
					UpdateTable();
				}
			}
			else
			{   // not started
				labelSeconds.Text = "?";
			}
			timerUpdate.Start();
		}

		/// <summary>
		/// F1 key pressed event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="hlpevent"></param>
		void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		/// <summary>
		/// Load all the form controls from the settings file.
		/// </summary>
		void LoadFormSettings()
		{
			formSettings.Reload();	// reload
			Size formSize = formSettings.FormSize;
			// Mono does not hold a restored size to MinimumSize, which Update and Close need.
			formSize = new Size(Math.Max(formSize.Width, MinimumSize.Width), Math.Max(formSize.Height, MinimumSize.Height));
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
			Size = formSize;
			if (formSettings.BStartTime)
			{	// use the user's setting
				timePicker.Checked = true;
				try
				{
					// Setting the picker here also sets the route's start time. A stored value the
					// picker will not accept falls back to the current time.
					timePicker.Value = ClassRoute.startTime = formSettings.StartTime; // use the last updated time
				}
				catch (Exception)
				{	// this catch is here because if the application was upgraded (1.4.02) the
					// setting was invalid
					timePicker.Value = DateTime.Now;   // just use the current time
				}
			}
			else
			{	// not modified
				timePicker.Checked = false;
			}
			return;
		}

		/// <summary>
		/// Save all the form controls to the settings file.
		/// </summary>
		void SaveFormSettings()
		{
			// A client does not save the settings, so only the host writes them.
			if (ClassForms.formMarinePlotter.ThisIsClient())
				return;
			WindowState = FormWindowState.Normal;
			formSettings.BStartTime = timePicker.Checked;
			formSettings.StartTime = ClassRoute.startTime;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
			return;
		}

		/// <summary>
		/// Form's loaded event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_Load(object sender, EventArgs e)
		{
			return;
		}

		/// <summary>
		/// Form's on form close event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_Close(object sender, EventArgs e)
		{
			ClassHelp.Close(this, "");
			Hide();
			if (Owner != null)
				Owner.Activate();
			else
				Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
			return;
		}

		/// <summary>
		/// Form's closing event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			// Closing only hides the form, so it keeps its state. FormFinalClose saves the
			// settings before the real close.
			e.Cancel = true; // KEEP form hidden than closing
			Hide();
			if (Owner != null)
				Owner.Activate();
			else
				Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
			return;
		}

		/// <summary>
		/// Form final close
		/// </summary>
		public void FormFinalClose()
		{
			SaveFormSettings();
			Close();
		}

		/// <summary>
		/// Hide the form and activate its owner.
		/// </summary>
		public void FormClose()
		{
			ClassHelp.Close(this, "");
			Hide();
			if (Owner != null)
				Owner.Activate();
			else
				Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
			return;
		}

		/// <summary>
		/// Form's visible changed event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible == true)
			{	// form was hidden
				base.Show();
				ClassForms.formMarinePlotter.DoPendingEvents();
				SetGpsEnabled(ClassGPS.BEnabled);
				if (checkBoxGpsUpdating.Checked == false)
				{	// warn the user
					if (ClassGPS.BEnabled == true && ClassAIS.BEnabled == true)
					{
						if (MessageBox.Show(this, "When editing the route plan, the AIS and GPS" +
								" signal inputs should be disabled.\r\n\r\nDo you want to disable the AIS" +
								" and GPS now?", "Warning: AIS and GPS enabled", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{	// disable the ais port and the gps port
							ClassForms.formAIS.PortClose();
							ClassForms.formGPS.PortClose();
						}
					}
					else if (ClassGPS.BEnabled == true)
					{
						if (MessageBox.Show(this, "When editing the route plan, the GPS" +
								" signal input should be disabled.\r\n\r\nDo you want to disable the GPS" +
								" now?", "Warning: GPS enabled", MessageBoxButtons.YesNo, MessageBoxIcon.Question) ==
								DialogResult.Yes)
						{	// disable the gps port
							ClassForms.formGPS.PortClose();
						}
					}
					else if (ClassAIS.BEnabled == true)
					{
						if (MessageBox.Show(this, "When editing the route plan, the AIS signal" +
								" input should be disabled.\r\n\r\nDo you want to disable the AIS" +
								" now?", "Warning: AIS enabled", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
						{	// disable the ais port
							ClassForms.formAIS.PortClose();
						}
					}
				}
				// The point list is built only the first time the form is shown. After that, the
				// existing list is refreshed.
				if (pointList.Count == 0)
					InitializeTable();
				UpdateTable();
			}
			return;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonUpdate = new System.Windows.Forms.Button();
			this.checkBoxGpsUpdating = new System.Windows.Forms.CheckBox();
			this.labelSeconds = new System.Windows.Forms.Label();
			this.timePicker = new System.Windows.Forms.DateTimePicker();
			this.buttonNow = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.ColumnPoint = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnSpeed = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnLegD = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnLegT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnBearing = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnTogoD = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnTogoT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnETA = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnNotes = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.labelSpeed = new System.Windows.Forms.Label();
			this.timerUpdate = new System.Windows.Forms.Timer(this.components);
			this.labelTimeNow = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(542, 4);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(51, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// buttonUpdate
			// 
			this.buttonUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonUpdate.Location = new System.Drawing.Point(461, 4);
			this.buttonUpdate.Name = "buttonUpdate";
			this.buttonUpdate.Size = new System.Drawing.Size(75, 23);
			this.buttonUpdate.TabIndex = 9;
			this.buttonUpdate.Text = "&Update";
			this.toolTip.SetToolTip(this.buttonUpdate, "Recalculate ETAs \r\nafter you change \r\nthe speeds");
			this.buttonUpdate.UseVisualStyleBackColor = true;
			this.buttonUpdate.Click += new System.EventHandler(this.Button_Update);
			// 
			// checkBoxGpsUpdating
			// 
			this.checkBoxGpsUpdating.AutoSize = true;
			this.checkBoxGpsUpdating.Location = new System.Drawing.Point(12, 8);
			this.checkBoxGpsUpdating.Name = "checkBoxGpsUpdating";
			this.checkBoxGpsUpdating.Size = new System.Drawing.Size(92, 17);
			this.checkBoxGpsUpdating.TabIndex = 1;
			this.checkBoxGpsUpdating.Text = "&GPS updating";
			this.toolTip.SetToolTip(this.checkBoxGpsUpdating, "If checked, the GPS will \r\nupdate the table as your \r\nvessel follows the route.\r" +
        "\n\r\nIf unchecked, the program \r\nwill display your route plan.");
			this.checkBoxGpsUpdating.UseVisualStyleBackColor = true;
			this.checkBoxGpsUpdating.CheckedChanged += new System.EventHandler(this.CheckBox_UpdateChanged);
			// 
			// labelSeconds
			// 
			this.labelSeconds.AutoSize = true;
			this.labelSeconds.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelSeconds.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelSeconds.Location = new System.Drawing.Point(110, 9);
			this.labelSeconds.Name = "labelSeconds";
			this.labelSeconds.Size = new System.Drawing.Size(16, 15);
			this.labelSeconds.TabIndex = 2;
			this.labelSeconds.Text = "9";
			this.labelSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.toolTip.SetToolTip(this.labelSeconds, "Seconds to update \r\nif [?]  then no goto.");
			this.labelSeconds.Visible = false;
			// 
			// timePicker
			// 
			this.timePicker.Checked = false;
			this.timePicker.CustomFormat = "yyyy-MM-dd HH:mm:ss";
			this.timePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.timePicker.Location = new System.Drawing.Point(243, 7);
			this.timePicker.Name = "timePicker";
			this.timePicker.ShowCheckBox = true;
			this.timePicker.Size = new System.Drawing.Size(154, 20);
			this.timePicker.TabIndex = 5;
			this.toolTip.SetToolTip(this.timePicker, "Start time from \r\nvessel position.");
			this.timePicker.ValueChanged += new System.EventHandler(this.DateTimePicker_TimeChanged);
			// 
			// buttonNow
			// 
			this.buttonNow.Location = new System.Drawing.Point(141, 4);
			this.buttonNow.Name = "buttonNow";
			this.buttonNow.Size = new System.Drawing.Size(42, 23);
			this.buttonNow.TabIndex = 3;
			this.buttonNow.Text = "&Now";
			this.toolTip.SetToolTip(this.buttonNow, "Set start time \r\nto time now.");
			this.buttonNow.UseVisualStyleBackColor = true;
			this.buttonNow.Click += new System.EventHandler(this.Button_SetStartTImeNow);
			// 
			// buttonReset
			// 
			this.buttonReset.Location = new System.Drawing.Point(189, 4);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(48, 23);
			this.buttonReset.TabIndex = 4;
			this.buttonReset.Text = "&Reset";
			this.toolTip.SetToolTip(this.buttonReset, "Reset the start time \r\nand update the table \r\nto the original plan.");
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.Button_Reset);
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnPoint,
            this.ColumnSpeed,
            this.ColumnLegD,
            this.ColumnLegT,
            this.ColumnBearing,
            this.ColumnTogoD,
            this.ColumnTogoT,
            this.ColumnETA,
            this.ColumnNotes});
			this.dataGridView.Location = new System.Drawing.Point(5, 33);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(584, 161);
			this.dataGridView.TabIndex = 7;
			this.dataGridView.CellValidated += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValidated);
			// Mono raises CellValidated before the typed value is in the cell, and CellEndEdit after.
			this.dataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellValidated);
			this.dataGridView.SelectionChanged += new System.EventHandler(this.DataGridView_SelectionChanged);
			// 
			// ColumnPoint
			// 
			this.ColumnPoint.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnPoint.FillWeight = 40F;
			this.ColumnPoint.HeaderText = "Leg";
			this.ColumnPoint.MinimumWidth = 40;
			this.ColumnPoint.Name = "ColumnPoint";
			this.ColumnPoint.ReadOnly = true;
			this.ColumnPoint.ToolTipText = "Route leg";
			this.ColumnPoint.Width = 40;
			// 
			// ColumnSpeed
			// 
			this.ColumnSpeed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnSpeed.FillWeight = 60F;
			this.ColumnSpeed.HeaderText = "Speed*";
			this.ColumnSpeed.MinimumWidth = 60;
			this.ColumnSpeed.Name = "ColumnSpeed";
			this.ColumnSpeed.ToolTipText = "Vessel speed (knots)";
			this.ColumnSpeed.Width = 60;
			// 
			// ColumnLegD
			// 
			this.ColumnLegD.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnLegD.FillWeight = 70F;
			this.ColumnLegD.HeaderText = "Leg D";
			this.ColumnLegD.MinimumWidth = 70;
			this.ColumnLegD.Name = "ColumnLegD";
			this.ColumnLegD.ReadOnly = true;
			this.ColumnLegD.ToolTipText = "Leg nautical miles";
			this.ColumnLegD.Width = 70;
			// 
			// ColumnLegT
			// 
			this.ColumnLegT.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnLegT.FillWeight = 70F;
			this.ColumnLegT.HeaderText = "Leg T";
			this.ColumnLegT.MinimumWidth = 70;
			this.ColumnLegT.Name = "ColumnLegT";
			this.ColumnLegT.ReadOnly = true;
			this.ColumnLegT.ToolTipText = "Leg travel time";
			this.ColumnLegT.Width = 70;
			// 
			// ColumnBearing
			// 
			this.ColumnBearing.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnBearing.FillWeight = 50F;
			this.ColumnBearing.HeaderText = "Bearing";
			this.ColumnBearing.MinimumWidth = 50;
			this.ColumnBearing.Name = "ColumnBearing";
			this.ColumnBearing.ReadOnly = true;
			this.ColumnBearing.ToolTipText = "Degrees True to next point";
			this.ColumnBearing.Width = 50;
			// 
			// ColumnTogoD
			// 
			this.ColumnTogoD.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.ColumnTogoD.FillWeight = 70F;
			this.ColumnTogoD.HeaderText = "DTG";
			this.ColumnTogoD.MinimumWidth = 70;
			this.ColumnTogoD.Name = "ColumnTogoD";
			this.ColumnTogoD.ReadOnly = true;
			this.ColumnTogoD.ToolTipText = "Distance to go";
			this.ColumnTogoD.Width = 70;
			// 
			// ColumnTogoT
			// 
			this.ColumnTogoT.FillWeight = 70F;
			this.ColumnTogoT.HeaderText = "TTG";
			this.ColumnTogoT.MinimumWidth = 70;
			this.ColumnTogoT.Name = "ColumnTogoT";
			this.ColumnTogoT.ReadOnly = true;
			this.ColumnTogoT.ToolTipText = "Time to go";
			this.ColumnTogoT.Width = 70;
			// 
			// ColumnETA
			// 
			this.ColumnETA.FillWeight = 110F;
			this.ColumnETA.HeaderText = "ETA";
			this.ColumnETA.Name = "ColumnETA";
			this.ColumnETA.ReadOnly = true;
			this.ColumnETA.ToolTipText = "Estimated time of arrival";
			this.ColumnETA.Width = 110;
			// 
			// ColumnNotes
			// 
			this.ColumnNotes.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnNotes.FillWeight = 200F;
			this.ColumnNotes.HeaderText = "Notes*";
			this.ColumnNotes.MinimumWidth = 200;
			this.ColumnNotes.Name = "ColumnNotes";
			this.ColumnNotes.ToolTipText = "Leg information";
			// 
			// labelSpeed
			// 
			this.labelSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelSpeed.AutoSize = true;
			this.labelSpeed.Location = new System.Drawing.Point(12, 197);
			this.labelSpeed.Name = "labelSpeed";
			this.labelSpeed.Size = new System.Drawing.Size(415, 13);
			this.labelSpeed.TabIndex = 8;
			this.labelSpeed.Text = "*Set the speed at the first leg and each leg where the speed changes.  *Add leg n" +
    "otes.";
			// 
			// timerUpdate
			// 
			this.timerUpdate.Interval = 1000;
			this.timerUpdate.Tick += new System.EventHandler(this.Timer_Update);
			// 
			// labelTimeNow
			// 
			this.labelTimeNow.AutoSize = true;
			this.labelTimeNow.Location = new System.Drawing.Point(403, 9);
			this.labelTimeNow.Name = "labelTimeNow";
			this.labelTimeNow.Size = new System.Drawing.Size(49, 13);
			this.labelTimeNow.TabIndex = 6;
			this.labelTimeNow.Text = "00:00:00";
			this.labelTimeNow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormRouteReport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(594, 211);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.labelTimeNow);
			this.Controls.Add(this.buttonNow);
			this.Controls.Add(this.timePicker);
			this.Controls.Add(this.labelSeconds);
			this.Controls.Add(this.checkBoxGpsUpdating);
			this.Controls.Add(this.labelSpeed);
			this.Controls.Add(this.buttonUpdate);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonClose);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2048, 2048);
			this.MinimumSize = new System.Drawing.Size(610, 250);
			this.Name = "FormRouteReport";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " Route Report (for trip planning) ";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Form settings helper class.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			[UserScopedSetting()]
			[DefaultSettingValue("False")]
			public bool BStartTime
			{
				get
				{
					return (bool)this["BStartTime"];
				}
				set
				{
					this["BStartTime"] = value;
				}
			}

			[UserScopedSetting()]
			[DefaultSettingValue("2015-01-01 00:00:00")]
			public DateTime StartTime
			{
				get
				{
					return (DateTime)this["StartTime"];
				}
				set
				{
					this["StartTime"] = value;
				}
			}
			[UserScopedSetting()]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get
				{
					return (Point)this["FormLocation"];
				}
				set
				{
					this["FormLocation"] = value;
				}
			}
			[UserScopedSetting()]
			[DefaultSettingValue("560, 250")]
			public Size FormSize
			{
				get
				{
					return (Size)this["FormSize"];
				}
				set
				{
					this["FormSize"] = value;
				}
			}
		}
	}
}

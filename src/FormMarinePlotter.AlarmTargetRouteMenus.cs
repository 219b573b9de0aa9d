/*
 * Handles the main plotter form's menu and button events for alarm windows, the stop button,
 * target tracking, and route and tracer editing and files. Drop-down-opening handlers set each
 * item's Enabled, Checked or Text from the current state of ClassRoute, ClassTargetTracking,
 * ClassGPS and ClassWaypoints just before the menu is shown. Click handlers change that shared
 * state, and edits to the point list usually set ClassRoute.IsModified, rebuild the route report
 * table and call ShouldDrawNewOverlay so the chart overlay is redrawn. Routes and tracers share
 * the single ClassRoute point list, and ClassRoute.IsTracer tells which kind is loaded.
 * SetUsingTracer guards every switch between the two kinds. ButtonStop cancels whatever
 * long-running work is active.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form
	{
		/// <summary>
		/// Each alarm handler shows its settings window, brings it to the front, and restores it if
		/// it was minimized, so the click always ends with a visible window.
		/// </summary>
		private void Alarms_AisLostSignal(object sender, EventArgs e)
		{
			ClassForms.formAlarmAIS.Show();
			ClassForms.formAlarmAIS.Activate();
			if (ClassForms.formAlarmAIS.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmAIS.WindowState = FormWindowState.Normal;
		}

		private void Alarms_Proximity(object sender, EventArgs e)
		{
			ClassForms.formAlarmProximity.Show();
			ClassForms.formAlarmProximity.Activate();
			if (ClassForms.formAlarmProximity.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmProximity.WindowState = FormWindowState.Normal;
		}

		private void Alarms_CrossTrack(object sender, EventArgs e)
		{
			ClassForms.formAlarmCrossTrack.Show();
			ClassForms.formAlarmCrossTrack.Activate();
			if (ClassForms.formAlarmCrossTrack.WindowState == FormWindowState.Minimized)
				 ClassForms.formAlarmCrossTrack.WindowState = FormWindowState.Normal;
		}

		private void Alarms_WaypointArrival(object sender, EventArgs e)
		{
			ClassForms.formAlarmWaypoint.Show();
			ClassForms.formAlarmWaypoint.Activate();
			if (ClassForms.formAlarmWaypoint.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmWaypoint.WindowState = FormWindowState.Normal;
		}

		private void Alarms_WaypointDeparture(object sender, EventArgs e)
		{
			ClassForms.formAlarmDeparture.Show();
			ClassForms.formAlarmDeparture.Activate();
			if (ClassForms.formAlarmDeparture.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmDeparture.WindowState = FormWindowState.Normal;
		}

		private void Alarms_Depth(object sender, EventArgs e)
		{
			ClassForms.formAlarmDepth.Show();
			ClassForms.formAlarmDepth.Activate();
			if (ClassForms.formAlarmDepth.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmDepth.WindowState = FormWindowState.Normal;
		}

		private void Alarms_CPA(object sender, EventArgs e)
		{
			ClassForms.formAlarmCPA.Show();
			ClassForms.formAlarmCPA.Activate();
			if (ClassForms.formAlarmCPA.WindowState == FormWindowState.Minimized)
				ClassForms.formAlarmCPA.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Places the anchor at the position where the mouse button went down (plotMouseBD), not
		/// where it was released. It then asks for a new overlay so the anchor is drawn.
		/// </summary>
		private void Alarms_AnchorPosition(object sender, EventArgs e)
		{
			double	lat = GetLatFromY(plotMouseBD.Y);
			double	lon = GetLonFromX(plotMouseBD.X);

			ClassForms.formAlarmAnchor.SetAnchorLocation(lat, lon);
			ShouldDrawNewOverlay();
		}

		private void Button_Stop(object sender, EventArgs e)
		{
			ButtonStop();
		}

		/// <summary>
		/// Stops every background activity and shows a message naming whichever activity was
		/// interrupted. The terminate flag is raised first so that running loops can see it while
		/// each subsystem is told to stop. DoPendingEvents and Sleep(0) then let those loops react
		/// before the per-activity cleanup runs.
		/// </summary>
		public void ButtonStop()
		{
			ShouldTerminate(true);
			try
			{
				TerminatePendingTileDownloads();
				ClassForms.formTileCacheManager.ClearCommands();
				ClassForms.formRncCatalogue.ShouldTerminate();
				ClassForms.formMcgCatalogue.ShouldTerminate();
				ClassForms.formNciTileCache.ShouldTerminate();
				ClassForms.formNcvTileCache.ShouldTerminate();
				ClassNcvTile.ShouldTerminate(true);
				ClassNcvTiles.ShouldTerminate();
				DoPendingEvents();
				System.Threading.Thread.Sleep(0);

				ShowWait(false, "", true, true);

				// A trace is an active paint that Tracing() reports. When a trace ends, the tile
				// cache manager is told and brought forward, so the user lands back in the window
				// that started the trace.
				if (paintMode != PaintMode.None && Tracing())
				{
					ShowWait(true, "Trace aborted.", true, true);
					// Each cleanup step has its own try/catch, so a failure in one logs its error
					// code and the remaining steps still run.
					try { RedrawStop(); }
					catch (Exception ex) { ClassErrors.Write("Error0368", "FormMarinePlotter", string.Format(".Button_Stop ... Trace terminate: {0}", ex.Message)); }

					ClassForms.formTileCacheManager.TraceEnded();
					ClassForms.formTileCacheManager.Activate();
					ClassForms.formTileCacheManager.Show();
					if (ClassForms.formTileCacheManager.WindowState == FormWindowState.Minimized)
						ClassForms.formTileCacheManager.WindowState = FormWindowState.Normal;
				}

				if (bTestAllCharts)
				{
					ShowWait(true, "Test all charts process aborted.", true, true);
					try { TestAllChartsStop(); }
					catch (Exception ex) { ClassErrors.Write("Error0369", "FormMarinePlotter", string.Format(".Button_Stop ... TestAllChartsStop(): {0}", ex.Message)); }
				}

				// A non-null threadFileOpen means a chart file load is still in progress.
				if (threadFileOpen != null)
				{
					ShowWait(true, "File not loaded: Load aborted.", true, true);
					try{ ThreadFileOpenStop(); }
					catch (Exception ex) { ClassErrors.Write("Error0370", "FormMarinePlotter", string.Format(".Button_Stop ... ThreadFileOpenStop: {0}", ex.Message)); }
				}

				if (paintMode != PaintMode.None)
				{
					ShowWait(true, "Chart image incomplete: Drawing aborted.", true, true);
					try{ RedrawStop(); }
					catch (Exception ex) { ClassErrors.Write("Error0371", "FormMarinePlotter", string.Format(".Button_Stop ... RedrawStop: {0}", ex.Message)); }
					GC.Collect();
				}
			}
			catch (Exception ex) { ClassErrors.Write("Error0372", "FormMarinePlotter", string.Format(".Button_Stop ... {0}\r\n{1}", ex.Message, ex.StackTrace)); }

			// Keeps pumping events for at least about one second (100 passes of a 10 ms sleep) so
			// that stopped threads and pending redraws can settle before the wait display is
			// hidden.
			for (int i = 0; i < 100; i++)
			{
				DoPendingEvents();
				System.Threading.Thread.Sleep(10);
				System.Threading.Thread.Sleep(0);
			}
			ShowWait(false, "", true, true);
		}

		/// <summary>
		/// Forces an arrow over the stop button so it still looks clickable while the rest of the
		/// form shows the wait cursor.
		/// </summary>
		private void Button_StopMouseMove(object sender, MouseEventArgs e)
		{
			System.Windows.Forms.Cursor.Current = Cursors.Arrow;
		}

		private void Button_StopEnter(object sender, EventArgs e)
		{
			this.UseWaitCursor = false;
		}

		/// <summary>
		/// Restores the wait cursor on leaving the button, but only while the stop button is
		/// visible, that is, only while some activity can still be stopped.
		/// </summary>
		private void Button_StopLeave(object sender, EventArgs e)
		{
			this.UseWaitCursor = buttonStopActivity.Visible;
		}

		/// <summary>
		/// Add is enabled only when a target is selected and not yet tracked, and Remove only when
		/// the selected target is in the list. At most one of the two is enabled at a time.
		/// </summary>
		private void TargetTracking_DropdownOpening(object sender, EventArgs e)
		{
			targetTrackingSelectTarget.Enabled = targetTrackingEnabled.Checked;
			targetTrackingLabels.Checked = ClassTargetTracking.bShowLabels;
			targetTrackingClear.Enabled = ClassTargetTracking.trackingList.Count > 0;
			targetTrackingRemoveTarget.Enabled = targetTrackingObject != null && ClassTargetTracking.trackingList.Contains(targetTrackingObject);
			targetTrackingAddTarget.Enabled = (targetTrackingObject != null && !ClassTargetTracking.trackingList.Contains(targetTrackingObject));
		}

		/// <summary>
		/// Turning tracking on clears any earlier selection and reopens the drop-down so the user
		/// can pick a selection mode next.
		/// </summary>
		private void TargetTracking_Enabled(object sender, EventArgs e)
		{
			DoPendingEvents();
			targetTrackingObject = null;
			targetTrackingEnabled.Checked = !targetTrackingEnabled.Checked;
			if	(targetTrackingEnabled.Checked)
				 plotButtonTT.ShowDropDown();
			else targetTrackingObject = null;
		}

		/// <summary>
		/// Each selection-mode item toggles its own check. While it is checked, a prompt label is
		/// shown at the last mouse-up point. Unchecking it hides the label by passing empty text at
		/// 0,0.
		/// </summary>
		private void TargetTracking_SelectLatLon(object sender, EventArgs e)
		{
			DoPendingEvents();
			targetTrackingObject = null;
			targetTrackingSelectLatLon.Checked = !targetTrackingSelectLatLon.Checked;
			if (targetTrackingSelectLatLon.Checked)
				SetLabelData("Select\r\n(lat,lon)", plotMouseBU.X, plotMouseBU.Y);
			else SetLabelData("", 0, 0);
		}

		private void TargetTracking_SelectRoutePoint(object sender, EventArgs e)
		{
			DoPendingEvents();
			targetTrackingObject = null;
			targetTrackingSelectRoutePoint.Checked = !targetTrackingSelectRoutePoint.Checked;
			if (targetTrackingSelectRoutePoint.Checked)
				SetLabelData("Select\r\nRoute point", plotMouseBU.X, plotMouseBU.Y);
			else SetLabelData("", 0, 0);
		}

		private void TargetTracking_SelectWaypoint(object sender, EventArgs e)
		{
			DoPendingEvents();
			targetTrackingObject = null;
			targetTrackingSelectWaypoint.Checked = !targetTrackingSelectWaypoint.Checked;
			if (targetTrackingSelectWaypoint.Checked)
				SetLabelData("Select\r\nWaypoint", plotMouseBU.X, plotMouseBU.Y);
			else SetLabelData("", 0, 0);
		}

		private void TargetTracking_SelectAisTarget(object sender, EventArgs e)
		{
			DoPendingEvents();
			targetTrackingObject = null;
			targetTrackingSelectAisObject.Checked = !targetTrackingSelectAisObject.Checked;
			if (targetTrackingSelectAisObject.Checked)
				SetLabelData("Select\r\nAIS target", plotMouseBU.X, plotMouseBU.Y);
			else SetLabelData("", 0, 0);
		}

		/// <summary>
		/// The selection is cleared only when the add succeeds. If the list is full, a message is
		/// shown and the selection is kept.
		/// </summary>
		private void TargetTracking_AddTarget(object sender, EventArgs e)
		{
			DoPendingEvents();
			if (ClassTargetTracking.CanAdd())
			{
				ClassTargetTracking.Track(targetTrackingObject);
				targetTrackingObject = null;
			}
			else MessageBox.Show(this, "The target tracking list is full.", "Could not add the target");
		}

		private void TargetTracking_RemoveTarget(object sender, EventArgs e)
		{
			DoPendingEvents();
			ClassTargetTracking.Remove(targetTrackingObject);
			targetTrackingObject = null;
		}

		private void TargetTracking_Clear(object sender, EventArgs e)
		{
			DoPendingEvents();
			ClassTargetTracking.Clear();
			targetTrackingObject = null;
		}

		private void TargetTracking_Labels(object sender, EventArgs e)
		{
			DoPendingEvents();
			ClassTargetTracking.bShowLabels = !ClassTargetTracking.bShowLabels;
		}

		/// <summary>
		/// Start/Stop is enabled in two cases. The first is starting: GPS is on, no route is
		/// running, no waypoint go-to is in progress and a route point is selected. The second is
		/// stopping: a route is running and has a next waypoint.
		/// </summary>
		private void Route_ContextDropDownOpening(object sender, EventArgs e)
		{
			routeStartStop.Enabled =
				(ClassGPS.BEnabled && !ClassRoute.IsStarted && ClassWaypoints.NextWaypoint == null && ClassRoute.SelectedPoint != null) ||
				( ClassRoute.IsStarted && ClassWaypoints.NextWaypoint != null);
			// The item text covers three states: following a route, a waypoint go-to already
			// running, or idle.
			if (ClassRoute.IsStarted)
				 routeStartStop.Text = "&Stop following";
			else if (ClassWaypoints.IsGotoStarted) routeStartStop.Text = "Waypoint \"go to\" started";
			else routeStartStop.Text = "&Start following";
			routeAppend.Enabled = true;
			// Delete and Insert stay enabled while checked, even with no point selected, so the
			// user can still turn an active mode off.
			routeDelete.Enabled = ClassRoute.SelectedPoint != null || routeDelete.Checked;
			routeInsert.Enabled = ClassRoute.SelectedPoint != null || routeInsert.Checked;
			routeClear.Enabled = ClassRoute.points.Count > 0;
			routeMove.Enabled = ClassRoute.points.Count > 0;
		}

		private void Trace_ContextDropDownOpening(object sender, EventArgs e)
		{
			// The Undo text shows how many steps can be undone, for example "&Undo (3)" when
			// UndoCount returns 3.
			tracerUndo.Enabled = ClassRoute.IsTracer && ClassRoute.CanUndo();
			if (ClassRoute.UndoCount() > 0)
				 tracerUndo.Text = string.Format("&Undo ({0})", ClassRoute.UndoCount());
			else tracerUndo.Text = "&Undo";
			tracerAppend.Enabled = true;
			tracerDelete.Enabled = ClassRoute.SelectedPoint != null || tracerDelete.Checked;
			tracerInsert.Enabled = ClassRoute.SelectedPoint != null || tracerInsert.Checked;
			tracerClear.Enabled = ClassRoute.points.Count > 0;
			tracerMove.Enabled = ClassRoute.points.Count > 0;
		}

		/// <summary>
		/// Toggles route following. Stopping hides the route data in the navigation bar, stops the
		/// update timer and rebuilds the route report.
		/// </summary>
		private void Route_StartStop(object sender, EventArgs e)
		{
			if (ClassRoute.IsStarted)
			{
				NavBarRouteData(false);
				timerRouteData.Stop();
				StopFollowingRoute();
				ShouldDrawNewOverlay();
				ClassForms.formRouteReport.InitializeTable();
				ClassForms.formRouteReport.UpdateTable();
			}
			else
			{
				// priorDistance is reset to the largest double so that the first measured distance
				// to the next waypoint always compares as smaller.
				priorDistance = double.MaxValue;
				ClassRoutePoint	point;
				// If the mouse went down on a route point, the first leg runs from the current GPS
				// fix to that point.
				if ((point = GetRoutePoint(plotMouseBD.X, plotMouseBD.Y)) != null)
				{
					ClassWaypoints.PriorWaypoint = new ClassWaypoint(ClassGPS.latFix, ClassGPS.lonFix);
					ClassWaypoints.NextWaypoint = new ClassWaypoint(point.lat, point.lon);
				}
				ClassRoute.Start();
				// ClassRoute.Start can leave the route unstarted. In that case the waypoints set
				// above are cleared so no half-started leg remains.
				if (!ClassRoute.IsStarted)
				{
					MessageBox.Show(this, "Invalid route point selected.", "Could not start route following");
					ClassWaypoints.PriorWaypoint = null;
					ClassWaypoints.NextWaypoint = null;
				}
				else
				{
					NavBarRouteData(true);
					NextWaypointChanged();
					routeStartStop.Text = " &Stop following";
					SetCourse();
					if (ClassGPS.bSimulating)
					{
						ClassForms.formGpsSimulator.Show();
						ClassForms.formGpsSimulator.Activate();
						if (ClassForms.formGpsSimulator.WindowState == FormWindowState.Minimized)
							ClassForms.formGpsSimulator.WindowState = FormWindowState.Normal;
					}
					ClassForms.formRouteReport.InitializeTable();
					ClassForms.formRouteReport.UpdateTable();
					// The data timer starts only after the report table is built and the course is
					// set, so its first tick sees a complete route state.
					timerRouteData.Start();
					DrawWaypointGoTo();
				}
			}
		}

		private void Route_LineStyle(object sender, EventArgs e)
		{
			ClassForms.formRouteLineStyle.Show();
			ClassForms.formRouteLineStyle.Activate();
			if (ClassForms.formRouteLineStyle.WindowState == FormWindowState.Minimized)
				ClassForms.formRouteLineStyle.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Reversing changes point order, so the report table is rebuilt and the route is marked as
		/// needing a save.
		/// </summary>
		private void Route_Reverse(object sender, EventArgs e)
		{
			ClassRoute.Reverse();
			ShouldDrawNewOverlay();
			ClassForms.formRouteReport.InitializeTable();
			ClassRoute.IsModified = true;
		}

		private void Route_Hide(object sender, EventArgs e)
		{
			routeHide.Checked = !routeHide.Checked;
			ShouldDrawNewOverlay();
		}

		/// <summary>
		/// Switches ClassRoute between route and tracer mode. The switch is refused unless the
		/// loaded points can be discarded first.
		/// </summary>
		private void SetUsingTracer(bool value)
		{
			// If a file is open and holds points, the user must agree to close it. Answering No
			// leaves the mode unchanged.
			if (ClassRoute.FileExists())
			{
				if (ClassRoute.points.Count > 0)
				{
					string message = string.Format("A {0} file is open and must be closed.\r\n\r\n",
						ClassRoute.IsTracer ? "tracer" : "route");
					if (MessageBox.Show(this, message + "Do you want to close the file now?", "Could not change the tracing state",
						MessageBoxButtons.YesNo) == DialogResult.No) return;
				}
				ClassRoute.FileClose();
				ShouldDrawNewOverlay();
			}
			else if (ClassRoute.points.Count > 0)
			{
				MessageBox.Show(this, "You must Save and/or Clear the tracer.", "Could not change the tracer state");
				return;
			}

			if (ClassRoute.points.Count > 0)
				ClassForms.formTileCacheManager.buttonUseTracer.Checked = true;
			ClassRoute.IsTracer = value;
			ClearMouseModal();
			// The tile cache manager's tracer and coastline buttons are set to match the new mode.
			if (ClassRoute.IsTracer)
				ClassForms.formTileCacheManager.buttonUseTracer.Checked = true;
			else ClassForms.formTileCacheManager.buttonUseCoastline.Checked = true;
		}

		/// <summary>
		/// Appends a trace point at the given screen position, first clamping latitude to ±85 and
		/// longitude to ±180.
		/// </summary>
		private void TracePointAdd(int x, int y)
		{
			double lat = GetLatFromY(y);
			double lon = GetLonFromX(x);
			if (lat < -85.0) lat = -85.0;
			else if (lat > +85.0) lat = +85.0;
			if (lon < -180.0) lon = -180.0;
			else if (lon > +180.0) lon = +180.0;
			if (ValidLatLon(lat, lon))
			{
				// Points that land too close to the last point are dropped. For example, a
				// GetDistance of 0.005 gives 1000 × 0.005 = 5, which is under 10, so nothing is
				// added. The check runs only when there are already two or more points, so the
				// second point is always added.
				if (ClassRoute.points.Count > 1)
				{
					int index = ClassRoute.points.Count - 1;
					double _lat = ClassRoute.points[index].lat;
					double _lon = ClassRoute.points[index].lon;
					if (1000 * ClassMercatorProjection.GetDistance(_lat, _lon, lat, lon) < 10)
						return;
				}
				ClassRoute.Append(new ClassRoutePoint((float)lat, (float)lon), false);
				// Draws the route onto a copy of the current overlay for immediate feedback,
				// instead of rebuilding the whole overlay. Nothing is drawn while the route is
				// hidden.
				if (!routeHide.Checked)
				{
					Bitmap bitmap = ClassBitmaps.GetOverlayClone();
					using (Graphics g = ClassDisplay.GetGraphics(bitmap))
					{
						DrawRoute(g);
						SetImage(bitmap, false);
					}
				}
			}
		}

		/// <summary>
		/// Inserts a point at the given screen position with no clamping and no closeness filter.
		/// After the quick draw it also asks for a full new overlay.
		/// </summary>
		private void TracePointInsert(int x, int y)
		{
			double lat = GetLatFromY(y);
			double lon = GetLonFromX(x);
			ClassRoute.Insert(new ClassRoutePoint(lat, lon));
			Bitmap bitmap = ClassBitmaps.GetOverlayClone();
			using (Graphics g = ClassDisplay.GetGraphics(bitmap))
			{
				DrawRoute(g);
				SetImage(bitmap, false);
				ShouldDrawNewOverlay();
			}
		}

		/// <summary>
		/// The File checkmarks show whether the open file is a route or a tracer. Clear and Reverse
		/// are disabled while a route is being followed.
		/// </summary>
		private void Route_DropDownOpening(object sender, EventArgs e)
		{
			menuRouteFile.Checked = !ClassRoute.IsTracer && ClassRoute.FileExists();
			menuTraceFile.Checked = ClassRoute.IsTracer && ClassRoute.FileExists();
			routeClear.Enabled = !ClassRoute.IsStarted && ClassRoute.points.Count > 0;
			menuRouteReverse.Enabled = !ClassRoute.IsStarted;
			menuRoutePlan.Enabled = menuRouteFile.Checked;
		}

		/// <summary>
		/// The new check state is worked out before ClearMouseModal runs, so the item ends up with
		/// the opposite of its state at click time, whatever that call does to the other modes.
		/// plotButtonX is enabled only while the mode is on.
		/// </summary>
		private void Route_Append(object sender, EventArgs e)
		{
			bool	bChecked = !routeAppend.Checked;
			ClearMouseModal();
			routeAppend.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		/// <summary>
		/// Delete acts right away on the point ClassRoute has selected. It is not a mode the user
		/// toggles.
		/// </summary>
		private void Route_Delete(object sender, EventArgs e)
		{
			ClearMouseModal();
			ClassRoute.Delete();
			ShouldDrawNewOverlay();
		}

		private void Route_Insert(object sender, EventArgs e)
		{
			bool	bChecked = !routeInsert.Checked;
			ClearMouseModal();
			routeInsert.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		private void Route_Move(object sender, EventArgs e)
		{
			bool	bChecked = !routeMove.Checked;
			ClearMouseModal();
			routeMove.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		private void Route_Clear(object sender, EventArgs e)
		{
			RouteTraceClear("route");
		}

		/// <summary>
		/// Looks up the route point under the last mouse-up position. The enable-link item is
		/// usable only if that point has a link, and it is checked only when that link is enabled.
		/// </summary>
		private void Route_LinkDropDrowOpening(object sender, EventArgs e)
		{
			ClassRoutePoint point = GetRoutePoint(plotMouseBU.X, plotMouseBU.Y);
			routeLinkEnabled.Enabled = point != null && point.link != null;
			routeLinkEnabled.Checked = point != null && point.link != null && point.link.enabled;
			routeLinkModify.Enabled = point != null;
		}

		private void Route_LinkModify(object sender, EventArgs e)
		{
			using FormRouteAlternateLink DlgAlternateLink = new FormRouteAlternateLink();
			if (DlgAlternateLink.ShowDialog(this) == DialogResult.OK)
				GetRoutePoint(plotMouseBU.X, plotMouseBU.Y);
		}

		/// <summary>
		/// Flips the link of the point under the last mouse-up position, marks the route modified,
		/// and refreshes the report and overlay. It does nothing if that point has no link.
		/// </summary>
		private void Route_LinkEnabled(object sender, EventArgs e)
		{
			ClassRoutePoint point = GetRoutePoint(plotMouseBU.X, plotMouseBU.Y);
			if (point != null && point.link != null)
			{
				ClassRoute.IsModified = true;
				point.link.enabled = !point.link.enabled;
				ClassForms.formRouteReport.InitializeTable();
				ShouldDrawNewOverlay();
			}
		}

		private void Route_Plan(object sender, EventArgs e)
		{
			ClassForms.formRouteReport.Activate();
			ClassForms.formRouteReport.Show();
			if (ClassForms.formRouteReport.WindowState == FormWindowState.Minimized)
				ClassForms.formRouteReport.WindowState = FormWindowState.Normal;
		}

		/// <summary>
		/// Save is enabled only when there are unsaved changes. Save As and Close are enabled only
		/// when a file is open.
		/// </summary>
		private void Route_FileDropDownOpening(object sender, EventArgs e)
		{
			routeFileSave.Enabled = ClassRoute.IsModified;
			bool bEnabled = ClassRoute.FileExists();
			routeFileSaveAs.Enabled = bEnabled;
			routeFileClose.Enabled = bEnabled;
		}

		private void Route_FileNew(object sender, EventArgs e)
		{
			RouteFileNew();
		}

		/// <summary>
		/// Opens a route file from the "Routes" subfolder of the data folder. It returns early if
		/// that folder is not set or if CanCloseRoute returns false.
		/// </summary>
		private void Route_FileOpen(object sender, EventArgs e)
		{
			string folder = ClassRegistry.GetMarinePlotterDataFolder();
			if (String.IsNullOrWhiteSpace(folder))
			{
				MessageBox.Show(this, "The 'MarinePlotterData' folder is undefined.", "Could not open the route.");
				return;
			}
			if (!CanCloseRoute()) return;
			// Switches to route mode before the dialog appears, so a loaded tracer is closed even
			// if the user then cancels.
			SetUsingTracer(false);
			ShouldSaveRoute(false);
			openRouteFileDialog.InitialDirectory = folder + "\\Routes";
			openRouteFileDialog.Filter = "Route (*.route)|*.route|All files(*.*)|*.*";
			openRouteFileDialog.Title = "Open a route file . . .";
			openRouteFileDialog.FileName = routeFileName;
			openRouteFileDialog.DefaultExt = "route";
			openRouteFileDialog.FilterIndex = 1;
			folder = openRouteFileDialog.InitialDirectory;
			// Offers to create the missing folder. If creation fails or the user declines, the
			// dialog still opens.
			if (!Directory.Exists(folder) && MessageBox.Show(this, string.Format("Do you want to create the folder:\r\n\r\n{0}\r\n\r\n", folder), "The folder does not exist.", MessageBoxButtons.YesNo) == DialogResult.Yes)
				try { Directory.CreateDirectory(folder); }
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Could not create the folder");
				}
			if (openRouteFileDialog.ShowDialog(this) == DialogResult.OK)
				if (RouteFileOpen(openRouteFileDialog.FileName))
				{
					// routeFileName is updated only when RouteFileOpen succeeds, so a failed open
					// keeps the last good name as the next default.
					routeFileName = openRouteFileDialog.FileName;
					DisplayRoute();
				}
		}

		private void Route_FileClose(object sender, EventArgs e)
		{
			RouteFileClose(false);
		}

		private void Route_FileSave(object sender, EventArgs e)
		{
			RouteFileSave();
		}

		private void Route_FileSaveAs(object sender, EventArgs e)
		{
			RouteFileSaveAs("");
		}

		private void Trace_FileDropDownOpening(object sender, EventArgs e)
		{
			traceFileSave.Enabled = ClassRoute.IsModified;
			bool bEnabled = ClassRoute.FileExists();
			traceFileSaveAs.Enabled = bEnabled;
			traceFileClose.Enabled = bEnabled;
		}

		/// <summary>
		/// A new tracer starts with Append mode on, so clicks on the chart add points right away.
		/// </summary>
		private void Trace_FileNew(object sender, EventArgs e)
		{
			if (!CanCloseRoute()) return;
			SetUsingTracer(true);
			ShouldSaveRoute(false);
			ClassRoute.FileNew();
			tracerAppend.Checked = true;
			plotButtonX.Enabled = true;
		}

		/// <summary>
		/// Opens a tracer file from the "Tracers" subfolder. Unlike the route version, it calls
		/// ShouldSaveRoute before switching mode and does not call DisplayRoute afterwards.
		/// </summary>
		private void Trace_FileOpen(object sender, EventArgs e)
		{
			string folder = ClassRegistry.GetMarinePlotterDataFolder();
			if (String.IsNullOrWhiteSpace(folder))
			{
				MessageBox.Show(this, "The 'MarinePlotterData' folder is undefined.", "Could not open the trace.");
				return;
			}
			if (!CanCloseRoute()) return;
			ShouldSaveRoute(false);
			SetUsingTracer(true);
			openRouteFileDialog.InitialDirectory = folder + "\\Tracers";
			openRouteFileDialog.Filter = "Tracer (*.tracer)|*.tracer|All files(*.*)|*.*";
			openRouteFileDialog.Title = "Open a tracer file . . .";
			openRouteFileDialog.FileName = traceFileName;
			openRouteFileDialog.DefaultExt = "tracer";
			openRouteFileDialog.FilterIndex = 1;
			folder = openRouteFileDialog.InitialDirectory;
			if (!Directory.Exists(folder) && MessageBox.Show(this, string.Format("Do you want to create the folder:\r\n\r\n{0}\r\n\r\n", folder), "The folder does not exist.", MessageBoxButtons.YesNo) == DialogResult.Yes)
				try { Directory.CreateDirectory(folder); }
				catch (Exception ex)
				{
					MessageBox.Show(this, ex.Message, "Could not create the folder");
				}
			if (openRouteFileDialog.ShowDialog(this) == DialogResult.OK)
				if (RouteFileOpen(openRouteFileDialog.FileName))
				{
					traceFileName = openRouteFileDialog.FileName;
				}
		}

		/// <summary>
		/// Closing a tracer also clears any active mouse mode, so no editing mode stays armed with
		/// no file open.
		/// </summary>
		private void Trace_FileClose(object sender, EventArgs e)
		{
			if (!CanCloseRoute()) return;
			ShouldSaveRoute(false);
			ClassRoute.FileClose();
			ClearMouseModal();
			ShouldDrawNewOverlay();
		}

		private void Trace_FileSave(object sender, EventArgs e)
		{
			RouteFileSave();
		}

		private void Trace_FileSaveAs(object sender, EventArgs e)
		{
			RouteFileSaveAs("");
		}

		private void Trace_Undo(object sender, EventArgs e)
		{
			ClassRoute.Undo();
			ShouldDrawNewOverlay();
		}

		private void Trace_Append(object sender, EventArgs e)
		{
			bool	bChecked = !tracerAppend.Checked;
			ClearMouseModal();
			tracerAppend.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		private void Trace_Delete(object sender, EventArgs e)
		{
			ClearMouseModal();
			ClassRoute.Delete();
			ShouldDrawNewOverlay();
		}

		private void Trace_Insert(object sender, EventArgs e)
		{
			bool	bChecked = !tracerInsert.Checked;
			ClearMouseModal();
			tracerInsert.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		private void Trace_Move(object sender, EventArgs e)
		{
			bool	bChecked = !tracerMove.Checked;
			ClearMouseModal();
			tracerMove.Checked = bChecked;
			plotButtonX.Enabled = bChecked;
		}

		private void Trace_Clear(object sender, EventArgs e)
		{
			RouteTraceClear("tracer");
		}

		/// <summary>
		/// Erases all points but keeps the file open. Confirmation is asked only when a file
		/// exists.
		/// </summary>
		private void RouteTraceClear(string fileType)
		{
			if (ClassRoute.FileExists())
				if (MessageBox.Show(this, string.Format("This method will erase all the \"{0}\" points but will not close the {1}-file.\r\n\r\n", fileType, fileType) +
					string.Format("Do you really want to erase all the current \"{0}\" points?", fileType),
						string.Format("Verify \"{0}\" clear", fileType), MessageBoxButtons.YesNo) ==  DialogResult.No)
								return;

			ClassRoute.points.Clear();
			// The cleared list is marked modified so that Save becomes available and the now-empty
			// file can be written.
			ClassRoute.IsModified = true;
			ClassForms.formRouteReport.InitializeTable();
			ShouldDrawNewOverlay();
		}
	}
}

/*
 * Handles clicks and buttons on the chart plot: switching the plot orientation, panning by one
 * screen, recentering, double-click chart loading or zooming, and routing each mouse press to the
 * edit mode that is active. Orientation is held as a number in selectedPlotOrientation. 0 is
 * north-up, 1 is Course-Up (it needs an active waypoint) and 2 is Heading-Up. The mouse handlers
 * share plotMouseDown, plotMouseBD and plotMouseBU with the rest of the form. Plot_MouseDown does
 * nothing unless the plot is north-up, and a double-click is left to Plot_DoubleClick.
 */
using MarinePlotter.Properties;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Switches to Heading-Up only after CanChangePlotOrientation(2) passes. It turns off
        /// automatic and manual tile download, marks the orientation button in yellow, and hides
        /// the info bar, plot buttons and menu strip. FormResize runs last, after those controls
        /// have been hidden.
        /// </summary>
        private void Plot_Orientation_Heading_Up(object sender, EventArgs e)
        {

            // Leaves every control unchanged when neither the GPS nor the GPS simulation is on.
            if (!CanChangePlotOrientation(2)) return;

            buttonHeading.Text = "Heading-Up";
            buttonHeading.Show();

            EnableAutomaticDownload(false);
            menuDownloadTiles.Enabled = false;
            tileDownload.Enabled = false;

            plotOrientations.BackColor = Color.Yellow;
            plotOrientations.Text = "&Heading-Up";
            selectedPlotOrientation = 2;
            plotInfoBar.Hide();
            plotButtons.Hide();
            menuStrip.Hide();

            FormResize();
        }

        /// <summary>
        /// Always ends in north-up. If view-only mode is checked, it is switched off first.
        /// </summary>
        private void Plot_OrentationClicked(object sender, EventArgs e)
        {
            if (!menuViewOnly.Checked)
            {
                Plot_Orientation_North_Up(sender, e);
                return;
            }
            // The assignment inside the call unchecks the menu item and passes its new value,
            // false, to SetViewOnly.
            SetViewOnly(menuViewOnly.Checked = false);
            Plot_Orientation_North_Up(sender, e);
        }

        /// <summary>
        /// North-up (0) is always allowed. Any other orientation needs the live GPS or the
        /// simulator. Course-Up (1) also needs a next waypoint. On failure it shows why in a
        /// message box and returns false, so the caller changes nothing.
        /// </summary>
        private bool CanChangePlotOrientation(int orientation)
        {
            if (orientation == 0) return true;

            if (!ClassGPS.BEnabled && !ClassGPS.bSimulating)
            {
                _ = MessageBox.Show(this, "Please enable the GPS or the GPS simulation input.", "Could not change the plot orientation");
                return false;
            }

            if (orientation == 1 && ClassWaypoints.NextWaypoint == null)
            {
                _ = MessageBox.Show(this, "Please start\r\nwaypoint \"goto\", or\r\nstart following a route.", "Could not set the Course-Up orientation");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Falls back to north-up only when another orientation is active. It passes nulls because
        /// the north-up handler is called directly, not from an event.
        /// </summary>
        public void SetDefaultPlotOrientation()
        {
            if (selectedPlotOrientation > 0)
            {
                Plot_Orientation_North_Up(null, null);
            }
        }

        private void Plot_Center(object sender, EventArgs e)
        {
            // Converts the stored mouse position plotMouseBU to latitude and longitude and makes
            // that the new plot center.
            double latMouse = GetLatFromY(plotMouseBU.Y);
            double lonMouse = GetLonFromX(plotMouseBU.X);
            SetCenter(latMouse, lonMouse, true);
            ShouldRedraw();
        }
        private void Plot_ShiftOpening(object sender, EventArgs e)
        {
        }

        private void Plot_ShiftUp(object sender, EventArgs e)
        {
            // Moves the center north by 95% of the visible latitude span, so 5% of the old view
            // stays on screen. For example, with north 50 and south 48 the span is 2, so the
            // center moves up 1.9 degrees.
            double panLat = MP.GetCenterLat();
            double panLon = MP.GetCenterLon();

            double panLatDelta = plotNorth - plotSouth;

            panLat += 0.95 * panLatDelta;
            // Clamps the center at the North Pole.
            if (panLat > 90) panLat = 90;
            SetCenter(panLat, panLon, true);
            ShouldRedraw();
        }

        private void Plot_ShiftDown(object sender, EventArgs e)
        {
            // Mirror of Plot_ShiftUp. With a 2-degree span the center moves 1.9 degrees south,
            // clamped at -90.
            double panLat = MP.GetCenterLat();
            double panLon = MP.GetCenterLon();

            double panLatDelta = plotNorth - plotSouth;

            panLat -= 0.95 * panLatDelta;
            if (panLat < -90) panLat = -90;
            SetCenter(panLat, panLon, true);
            ShouldRedraw();
        }

        private void Plot_ShiftRight(object sender, EventArgs e)
        {
            // Moves the center east by 95% of the visible longitude span. For example, with east
            // 10 and west 6 the span is 4 and the center moves 3.8 degrees. The result is clamped
            // at 180.
            double panLat = MP.GetCenterLat();
            double panLon = MP.GetCenterLon();
            double panLonDelta = plotEast - plotWest;

            panLon += 0.95 * panLonDelta;
            if (panLon > 180) panLon = 180;
            SetCenter(panLat, panLon, true);
            ShouldRedraw();
        }

        private void Plot_ShiftLeft(object sender, EventArgs e)
        {
            double panLat = MP.GetCenterLat();
            double panLon = MP.GetCenterLon();
            double panLonDelta = plotEast - plotWest;

            // Mirror of Plot_ShiftRight, moving west and clamped at -180.
            panLon -= 0.95 * panLonDelta;
            if (panLon < -180) panLon = -180;
            SetCenter(panLat, panLon, true);
            ShouldRedraw();
        }

        private void Plot_MOB(object sender, EventArgs e)
        {
            // Places a Man Over Board waypoint at the current GPS fix, labelled with the source
            // "GPS".
            AddMOB(ClassGPS.latFix, ClassGPS.lonFix, "GPS");
        } // Plot_MOB

        /// <summary>
        /// There are two paths. With a chart rectangle selected, it toggles that chart's file: it
        /// closes the file if loaded, otherwise opens it. The chart type is decided by the first
        /// checked rectangle menu, in the order ENC, MCG, RNC, IMG. With no rectangle selected, it
        /// zooms in one step at the clicked point.
        /// </summary>
        private void Plot_DoubleClick(object sender, EventArgs e)
        {
            if (selectedChartRectangle != null)
            {
                string path = selectedChartRectangle.FilePath;
                if (!string.IsNullOrWhiteSpace(path))
                {
                    // ENC cell files need the .000 extension, so a path "chart" becomes
                    // "chart.000". A path that already contains ".000" is left alone.
                    if (selectedChartType == ChartType.ENC)
                    {
                        if (!path.Contains(".000"))
                        {
                            path += ".000";
                        }
                    }
                    if (menuEncDrawRectangles.Checked)
                    {
                        if (ClassENC.IsLoaded(path))
                        {
                            FileClose(path, true);
                        }
                        else
                        {
                            // Errors from opening an ENC are shown in a message box instead of
                            // ending the handler, so the redraw below still runs.
                            try
                            {
                                _ = FileOpenENC(path, "Opening the selected ENC . . .");
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, ex.Message, "Could not open the selected ENC");
                            }
                        } // if file is loaded
                        ShouldRedraw();
                        return;
                    } // menu ENC Draw Rectangles

                    if (menuMcgDrawRectangles.Checked)
                    {
                        if (ClassMCG.IsLoaded(path))
                        {
                            FileClose(path, true);
                        }
                        else
                        {
                            ClassMcgData mcgData = new ClassMcgData();
                            mcgData.FileOpen(path, false, true);
                        } // if loaded
                        ShouldRedraw();
                        return;
                    } //menu MCG Draw Rectangles

                    if (menuRncDrawRectangles.Checked)
                    {
                        if (ClassRNC.IsLoaded(path))
                        {
                            FileClose(path, true);
                        }
                        else
                        {
                            // bTerminate is passed by reference into the RNC open call.
                            _ = ClassRNC.OpenRNC(path, true, ref bTerminate);
                        }
                        ShouldRedraw();
                        return;
                    } // menu RNC Draw Rectangles


                    if (menuImgDrawRectangles.Checked)
                    {
                        if (ClassIMG.IsLoaded(path))
                        {
                            FileClose(path, true);
                        }
                        else
                        {
                            ClassIMG.Open(path);
                        }
                        ShouldRedraw();
                        return;
                    } //menu IMG Draw Rectangles

                } // if chart selected
                // Any selected rectangle ends the handler here, even with a blank path or no
                // rectangle menu checked, so a double-click on a chart never zooms.
                return;
            }


            // Zoom path. It clears the drag state and the modal zoom/pan buttons, saves the
            // current view with PushCurrentView, and recenters on the double-clicked point.
            plotMouseDown = false;
            ClearMouseModal(); // clear zoom/pan view buttons
            PushCurrentView();
            double latMouse = GetLatFromY(plotMouseBU.Y);
            double lonMouse = GetLonFromX(plotMouseBU.X);
            SetCenter(latMouse, lonMouse, true);
            // Zooms one scale step. For example, scale 12 with a maximum of 18 becomes 13. At 18
            // the new value 19 is over the maximum, so only the recentering above takes effect and
            // vessel following stays on.
            float newScale = MP.GetScale() + 1;
            if (newScale <= MP.GetMaxScale())
            {
                DisableFollowingVessel();
                MP.SetScale(newScale);
                // Reads the scale back from MP, so SetPlotScale gets the value MP actually stored.
                newScale = MP.GetScale();
                SetPlotScale(newScale, true);
            }
            plotMouseDown = false;
            ZoomEnable();
            ShouldPan();
        }

        /// <summary>
        /// Dispatches a mouse press. The Middle, Right and Left buttons each take their own branch.
        /// Within a branch, the first mode that matches handles the press and returns. The position
        /// is saved in plotMouseBD and priorMousePosition, and a hit box is built around it for
        /// selecting objects.
        /// </summary>
        private void Plot_MouseDown(object sender, MouseEventArgs e)
        {
            // A press with more than one click belongs to a double-click, which Plot_DoubleClick
            // handles.
            if (e.Clicks > 1)
            {
                return;
            }

            // Editing and selecting by mouse work only in north-up orientation.
            if (selectedPlotOrientation > 0)
            {
                // not north-up
                return;
            }

            plotMouseDown = true;
            Point location = e.Location;
            priorMousePosition = e.Location;
            plotMouseBD = e.Location;
            SetLabelData("");

            // The hit box reaches 6 pixels on each side of the press point, converted to latitude
            // and longitude. Waypoint, NCO and named-location selection use it.
            double hitTestLatNorth = GetLatFromY(plotMouseBD.Y - 6);
            double hitTestLatSouth = GetLatFromY(plotMouseBD.Y + 6);
            double hitTestLonWest = GetLonFromX(plotMouseBD.X - 6);
            double hitTestLonEast = GetLonFromX(plotMouseBD.X + 6);

            if (e.Button == MouseButtons.Middle)
            {
                // The middle button only gives the plot keyboard focus.
                plot.Focus();
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                // Right-button priority: cancel zoom-in mode, then select a boundary node in the
                // MCG editor, then leave AIS simulator route editing, then select a route point,
                // and otherwise select a waypoint.
                if (bZoomIn)
                {
                    bZoomIn = false;
                    ShouldDrawNewOverlay();
                    return;
                } // zoom-in right add waypoints

                if (ClassForms.formMcgEditor.buttonBoundary.Checked)
                {
                    ClassForms.formMcgEditor.GetMCG()
                          .Boundary.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);
                    return;
                } // have boundary edit mode

                if (EditAisSimulatorVesselRouteEnabled)
                {
                    ClassForms.formAisSimulator.GetEditor().Uncheck();
                    EditAisSimulatorVesselRouteEnabled = false;
                    ShouldDrawNewOverlay();
                    return;
                } // have AIS sim mode on

                if (SelectRoutePoint(plotMouseBD.X, plotMouseBD.Y))
                {
                    return;
                } // have route point mode on

                SelectWaypoint(plotMouseBD.X, plotMouseBD.Y);
                return;
            } // mouse right down

            if (e.Button == MouseButtons.Left)
            {
                // The left button does nothing while any of these plot buttons, AIS route editing
                // or named-location mark selection is active.
                if (plotButtonZR.Checked || plotButtonHP.Checked || plotButtonRR.Checked || plotButtonRB.Checked || plotButtonVR.Checked ||
                    EditAisSimulatorVesselRouteEnabled || ClassForms.formNamedLocation.buttonSelectMarks.Checked)
                {
                    return;
                }

                // More than 50 undo steps (51 or more) triggers a prompt to save. Yes saves the
                // route and ends this press. No clears the undo history and the press goes on to
                // the checks below.
                int changes = ClassRoute.UndoCount();
                if (changes > 50)
                {
                    string route;
                    if (ClassRoute.IsTracer) route = "Tracer";
                    else route = "Route";
                    string text = String.Format("{0} current changes: {1}\r\n\r\n", route, changes);
                    string text2 = "You have made a number of unsaved " + route + " changes";

                    DialogResult result = MessageBox.Show(this, text + "Do you want to save the changes now?", text2, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (result == DialogResult.Yes)
                    {
                        RouteFileSave();
                        return;
                    }
                    else
                    {
                        ClassRoute.ClearUndo();
                    }
                } // undo prompt

                // In route append or insert mode, the press only takes an undo snapshot. The route
                // point itself is not added in this handler.
                if ((!ClassRoute.IsTracer && routeAppend.Checked) || routeInsert.Checked) // route Append
                {
                    ClassRoute.SaveUndo();
                    return;
                }

                if ((ClassRoute.IsTracer && tracerAppend.Checked) || tracerInsert.Checked) // tracer Append
                {
                    // Same as above for the tracer: the state is saved to undo before the tracer
                    // changes.
                    ClassRoute.SaveUndo();
                    return;
                }

                if (ClassAIS.HasVesselData())
                {
                    ClassAisVesselData info = null;
                    // GetVesselInfo returns text only when a vessel lies at the press point. It
                    // also fills info with that vessel.
                    labelData.Text = ClassAIS.GetVesselInfo(plotMouseBD.X, plotMouseBD.Y, ref info);

                    if (!string.IsNullOrWhiteSpace(labelData.Text))
                    {
                        // Brings the AIS filter form forward, restoring it if minimized. The
                        // vessel is then selected there and in the tail form, and the label is
                        // shown next to the press point.
                        ClassForms.formAisFilter.Show();
                        ClassForms.formAisFilter.Activate();
                        if (ClassForms.formAisFilter.WindowState == FormWindowState.Minimized)
                        {
                            ClassForms.formAisFilter.WindowState = FormWindowState.Normal;
                        }
                        ClassForms.formAisFilter.Select(info);
                        ClassForms.formAisTail.Selected(info);

                        MakeVisible(labelData, plotMouseBD);
                        bMouseMoveBusy = false;
                        return;
                    }
                }

                // Waypoint MOB case
                foreach (double lat in ClassWaypoints.points.Keys)
                {
                    // Waypoints are kept in a nested latitude→longitude table. The search scans
                    // latitude keys inside the hit box, then longitude keys inside it. Only a
                    // waypoint whose name contains "MOB" is handled.
                    if (!(lat > hitTestLatNorth) && !(lat < hitTestLatSouth) && ClassWaypoints.points.ContainsKey(lat))
                    {
                        foreach (double lon in ClassWaypoints.points[lat].Keys)
                        {
                            if (!(lon < hitTestLonWest) && !(lon > hitTestLonEast) && ClassWaypoints.points[lat].ContainsKey(lon))
                            {
                                ClassWaypoint waypoint = ClassWaypoints.points[lat][lon];
                                if (waypoint.name.Contains("MOB"))
                                {
                                    DialogResult result = MessageBox.Show(this, "If this MOB tracking is not needed,\r\nyou should delete the MOB waypoint.\r\n\r\nDo you want to delete the MOB now?", "You selected a Man Over Board waypoint", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                                    // Answering No keeps the waypoint and ends the press.
                                    if (result == DialogResult.No) return;

                                    // The waypoint is also removed from target tracking, but only
                                    // if removing it from the waypoint table succeeded.
                                    if (ClassWaypoints.Remove(waypoint))
                                    {
                                        ClassTargetTracking.Remove(waypoint);
                                        ShouldDrawNewOverlay();
                                        ClassForms.formGpsLog.LogMessage(string.Format("Removed {0} from MOB tracking.", waypoint.name));
                                        ShouldDrawNewOverlay();
                                    }
                                    // Returning right after the removal means the loops over the
                                    // changed table never run again.
                                    return;
                                } // if waypoint has MOB
                            } // if inside of longitude
                        } // waypoints lon keys
                    } // if inside latitude
                } // waypoint lat keys

                // RNC align select to move RNC rectangle case
                if (ClassForms.formRncAlign.checkBoxCreateOffset.Checked || ClassForms.formRncAlign.checkBoxModifyOffset.Checked)
                {
                    // The chart picked in the RNC align form is lowercased and has ".kap" removed.
                    // It is then compared to the names of visible RNC charts. On the first match,
                    // reference point 1 is set to the press position and reference point 2 is
                    // reset.
                    string str = ((string)ClassForms.formRncAlign.comboBoxChart.SelectedItem).ToLower();
                    str = str.Replace(".kap", "");

                    foreach (ClassRncData rnc in ClassRNC.RncList)
                    {
                        if (rnc.visible)
                        {
                            string x = GetChartName(rnc.pathname).ToLower();
                            if (str == x)
                            {
                                ClassRNC.pReference1.lat = GetLatFromY(plotMouseBD.Y);
                                ClassRNC.pReference1.lon = GetLonFromX(plotMouseBD.X);
                                ClassRNC.pReference2 = new ClassCoordinate();
                                break;
                            }
                        }
                    }
                    // Returns even when no visible chart matched, so align mode always consumes
                    // the press.
                    return;
                } // RNC align select chart

                // MCG align select to move MCG rectangle case
                if (ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked)
                {
                    // For MCG drag-and-drop alignment, the press position becomes reference point
                    // 1 and reference point 2 starts fresh.
                    ClassMcgData.pReference1.lat = GetLatFromY(plotMouseBD.Y);
                    ClassMcgData.pReference1.lon = GetLonFromX(plotMouseBD.X);
                    ClassMcgData.pReference2 = new ClassCoordinate();
                    return;
                } // MCG align select chart

                // MCG modify node case
                if (mcgSelectedNode != null)
                {
                    // Each of the four move modes saves the selected node's data with PushData
                    // before the node moves. With a node selected, the press ends here whether or
                    // not a move mode is checked.
                    if (mcgNodeMove.Checked) // if move node
                    {
                        mcgSelectedNode.PushData();
                        return;
                    }

                    if (mcgNodeMoveNS.Checked) // if move node north-south
                    {
                        mcgSelectedNode.PushData();
                        return;
                    }

                    if (mcgNodeMoveWE.Checked) // if move node west-east
                    {
                        mcgSelectedNode.PushData();
                        return;
                    }

                    if (mcgNodeMove45.Checked) // if move node 45 degrees steps
                    {
                        mcgSelectedNode.PushData();
                        return;
                    }
                    return;
                } // Modify MCG node

                // NCO move soundings case
                if (NCO.NcoMode == NCOMODE.EditSoundingMove)
                {
                    // In sounding-move mode, the press selects the sounding inside the hit box.
                    NcoGetSelectedSounding(location, hitTestLatNorth, hitTestLonWest, hitTestLatSouth, hitTestLonEast);
                    return;
                } //NCO sounding edit or delete

                // NCO leading lines move line case
                if (NCO.NcoMode == NCOMODE.EditPointMove)
                {
                    // Selects the NCO points inside the hit box and moves each one to the press
                    // position. e.X and e.Y are the same point as plotMouseBD.
                    NcoGetSelectedPoints(location, hitTestLatNorth, hitTestLonWest, hitTestLatSouth, hitTestLonEast);
                    if (ncoSelectedPoints.Count > 0)
                    {
                        double latNew = GetLatFromY(e.Y);
                        double lonNew = GetLonFromX(e.X);
                        foreach (ClassNcoPoint ncoPoint in ncoSelectedPoints)
                        {
                            ClassNcoPoint pn = ncoPoint;
                            pn.PdLat = pn.PdLat = latNew;
                            pn.PdLon = pn.PdLon = lonNew;
                        }
                        ShouldRedraw();
                    }
                    return;
                } // NCO leading lines move a point set

                if (NCO.NcoMode == NCOMODE.EditLineMove)
                {
                    // Line-move and area-move modes only select the line or area under the hit
                    // box.
                    NcoGetSelectedLine(location, hitTestLatNorth, hitTestLonWest, hitTestLatSouth, hitTestLonEast);
                    return;
                } // NCO shoreline edit move

                if (NCO.NcoMode == NCOMODE.EditAreaMove)
                {
                    NcoGetSelectedArea(location, hitTestLatNorth, hitTestLonWest, hitTestLatSouth, hitTestLonEast);
                    return;
                } // NCO depth area edit move

                if (plotButtonRR.Checked || plotButtonVR.Checked)
                {
                    SetPaintMode(PaintMode.DrawVessel); // set mode for drawing a new route 
                }

                if (ClassForms.formNamedLocation.buttonMoveLatLon.Checked)
                {
                    // In named-location move mode, the entry inside the hit box is selected.
                    ClassForms.formNamedLocation.SelectEntry(hitTestLatNorth, hitTestLonWest, hitTestLatSouth, hitTestLonEast);
                    return;
                }
            } // left mouse down

        } // Plot_MouseDown
    }
}

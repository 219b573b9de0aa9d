/*
 * Renders the chart's overlay layer and handles clicks on chart outline rectangles. DrawNewOverlay
 * takes a fresh overlay image from ClassBitmaps, paints every enabled layer onto it in a fixed
 * order, and passes it to SetImage. DrawCoastline instead clones the current overlay and stamps
 * the coastline image onto it. Both return at once while timerShouldRedraw.Tag is set, and both
 * serialize on NewOverlayObject. Every layer stops early once bTerminate is set. The rectangle
 * methods turn a mouse-up point into latitude and longitude and fill ChooseChartActionList with
 * Open or Close entries for the charts under it, which formChooseChartAction then shows.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Layers are drawn onto one Graphics in sequence, so a later call paints over an earlier
        /// one. Moving a block changes what ends up on top. Any early return before SetImage leaves
        /// the previously shown image in place.
        /// </summary>
        public void DrawNewOverlay()
        {
            //  Avoid 2 overlapping redraws.
            if (timerShouldRedraw.Tag != null) { return; }
            //  This startup is initially called from the timer and often called from the ENC new callback.
            lock (NewOverlayObject)
            {
                // Checked again inside the lock because a redraw that was waiting for the lock may
                // start after termination has begun.
                if (bTerminate) { return; }

                // A null overlay means there is nothing to draw onto, so the method returns
                // without publishing anything.
                var gOverlay = ClassBitmaps.GetNewOverlay();
                if (gOverlay == null) { return; }

                try
                {
                    // The using block disposes the Graphics before SetImage is reached. A return
                    // inside it also skips SetImage, so the screen keeps its old overlay.
                    using (var g = ClassDisplay.GetGraphics(gOverlay))
                    {
                        if (g == null) { return; }
                        // DrawOverlay draws routes, waypoints, alarm zones, chart rectangles,
                        // tracks and marks as well as text. All of those layers are skipped when
                        // none of these four flags is set.
                        if (ClassDisplay.bDrawRncText
                        || ClassDisplay.bDrawImgText
                        || ClassDisplay.bDrawSoundings
                        || ClassDisplay.bDrawText) DrawOverlay(g);

                        if (bTileCacheSelectionRectangleDraw) TileCacheSelectionRectangleDraw(g);

                        // Coverage outlines need both loaded coverage data and the CM93 form's
                        // DisplayCoverage switch.
                        if (ClassCM93.CoverageList.Count > 0 && ClassForms.formCM93toMCG.DisplayCoverage)
                        {
                            DrawCM93Coverages(g, gOverlay, false);
                        }

                        // The depth-units label and the XYZ soundings are left out while
                        // bNciCreateTiles is set.
                        if (dUnits.Count > 0 && !bNciCreateTiles) DrawDepthString(g);
                        if (ClassSoundings.XyzSoundings.Count > 0)
                        {
                            // The scale is truncated before the comparison, so a scale of 10.9
                            // becomes 10 and soundings are not drawn, while 11.0 draws them.
                            if ((int) MP.GetScale() > 10 && !bNciCreateTiles) DrawXyzSoundings(g);
                        }
                        if (menuTilesDrawLocationsEnabled.Checked) DrawBasicTileLocations(g);
                        // Selected tiles appear only when the tile cache form's level equals the
                        // truncated map scale. For example, level 12 and scale 12.4 both give 12,
                        // so the tiles are drawn; at scale 13.1 they are not.
                        if (ClassTiles.SelectedTileLocations.Count > 0
                        && ClassForms.formNciTileCache.SelectTileLocations()
                        && (int)ClassForms.formNciTileCache.numericLevel.Value == (int)MP.GetScale())
                        {
                            DrawSelectedTileLocations(g, false);
                        }
                        if (ClassTiles.ScannedTileLocationList.Count > 0)
                        {
                            DrawScannedTileLocations(g, gOverlay);
                            DrawScannedTileLocationRectangle(g);
                        }
                        if (ClassForms.formTileCacheManager.buttonUseRectangle.Checked && ClassTiles.DownloadRectangle != null)
                        {
                            DrawDownloadRectangle(g);
                        }

                        // Marks each vertex of visible picked objects with an orange square. The
                        // square starts 2 px up and left of the point and is 5 px wide, so it is
                        // centred on the point.
                        if (formObjectInformationPicker.pickMarkNodes.Checked)
                        {
                            //  Mark priority nodes
                            if (formObjectInformationPicker.pickAreas.Checked)
                            {
                                foreach (ClassEncData enc in ClassENC.EncList)
                                {
                                    // Area lists are walked by priority index 0 through 9, so
                                    // AreaDisplayList must hold at least ten lists. An index error
                                    // here is caught by the outer catch, which drops the whole
                                    // overlay.
                                    for (var priority = 0; priority < 10; ++priority)
                                    {
                                        foreach (ClassAreaData data in enc.AreaDisplayList[priority])
                                        {
                                            // break leaves only the innermost loop. Each enclosing
                                            // loop keeps iterating, and every new inner loop then
                                            // breaks at its first item.
                                            if (bTerminate) { break; }
                                            // Areas that are hidden, have no item, or whose
                                            // acronym ClassObjects reports as not visible get no
                                            // marks.
                                            if (!data.visible || data.item == null || !ClassObjects.IsVisible(data.item.acronym)) { continue; }
                                            foreach (var co in data.areaVector.List)
                                            {
                                                if (bTerminate) { break; }
                                                var x = GetXfromLon(co.lon);
                                                var y = GetYfromLat(co.lat);
                                                // Points outside 0..W and 0..H are skipped; the
                                                // bounds themselves are included. A vertex at x = W
                                                // is still marked, even though half its square falls
                                                // off the edge.
                                                if (x < 0) { continue; }
                                                if (x > W) { continue; }
                                                if (y < 0) { continue; }
                                                if (y > H) { continue; }
                                                g.DrawRectangle(Pens.Orange, x - 2, y - 2, 5, 5);
                                            }
                                        }
                                    }
                                }
                            }
                            // Line features use the same visibility filter and vertex marks as
                            // areas, but have a single display list per ENC with no priorities.
                            if (formObjectInformationPicker.pickLines.Checked)
                            {
                                foreach (ClassEncData enc in ClassENC.EncList)
                                {
                                    foreach (ClassLineData data in enc.LineDisplayList)
                                    {
                                        if (bTerminate) { break; }
                                        if (!data.visible || data.item == null || !ClassObjects.IsVisible(data.item.acronym)) { continue; }
                                        foreach (var co in data.lineVector.List)
                                        {
                                            if (bTerminate) { break; }
                                            var x = GetXfromLon(co.lon);
                                            var y = GetYfromLat(co.lat);
                                            if (x < 0) { continue; }
                                            if (x > W) { continue; }
                                            if (y < 0) { continue; }
                                            if (y > H) { continue; }
                                            g.DrawRectangle(Pens.Orange, x - 2, y - 2, 5, 5);
                                        }
                                    }
                                }
                            }
                            // Point features have a single position each, so each gets one square.
                            if (formObjectInformationPicker.pickPoints.Checked)
                            {
                                foreach (ClassEncData enc in ClassENC.EncList)
                                {
                                    foreach (ClassPointData data in enc.PointDisplayList)
                                    {
                                        if (bTerminate) { break; }
                                        if (!data.visible || data.item == null || !ClassObjects.IsVisible(data.item.acronym)) { continue; }
                                        if (bTerminate) { break; }
                                        var x = GetXfromLon(data.lon);
                                        var y = GetYfromLat(data.lat);
                                        if (x < 0) { continue; }
                                        if (x > W) { continue; }
                                        if (y < 0) { continue; }
                                        if (y > H) { continue; }
                                        g.DrawRectangle(Pens.Orange, x - 2, y - 2, 5, 5);
                                    }
                                }
                            }
                        }
                        // The three optional name layers receive the current plot bounds. PlotAll
                        // and DrawFoundLocation run on every redraw, whatever these buttons say.
                        if (ClassForms.formNamedLocation.buttonDisplayNameLocations.Checked)
                        {
                            ClassForms.formNamedLocation.DrawNames(g, plotNorth, plotWest, plotSouth, plotEast);
                        }
                        if (ClassForms.formNamedLocation.buttonDisplayCountryNames.Checked)
                        {
                            ClassForms.formNamedLocation.DrawCountryNames(g, plotNorth, plotWest, plotSouth, plotEast);
                        }
                        if (ClassForms.formNamedLocation.buttonMark.Checked)
                        {
                            ClassForms.formNamedLocation.Remark(g, plotNorth, plotWest, plotSouth, plotEast);
                        }
                        ClassForms.formNamedLocation.PlotAll(g);
                        ClassForms.formNamedLocation.DrawFoundLocation(g);
                        // While a line is being added in NCO mode, its coordinates entered so far
                        // are drawn on the overlay.
                        if (NcoMode == NCOMODE.AddLine) NCO.LineCoordinatesDraw(g);
                        // The world rectangle is skipped during tile creation. Termination here
                        // returns before Flush, so this overlay is discarded.
                        if (viewWorldRectangle.Checked)
                        {
                            if(!bNciCreateTiles)
                                DrawWorldRectangle(g);
                            if (bTerminate) { return; }
                        }
                        // The follow-vessel rectangle appears only when both the follow option and
                        // its progress display are checked.
                        if (menuDisplayFollowingVesselEnabled.Checked
                        && menuDisplayFollowingVesselProgress.Checked) g.DrawRectangle(Pens.Orange, followVesselRectangle);

                        // The coastline has its own try, so a failure is logged as Error0077 and
                        // the rest of the overlay is still published. Failures elsewhere reach the
                        // outer catch, which only writes to the console and skips SetImage.
                        try
                        {
                            DrawCoastlineCoordinates(g, false);
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0077", "FormMarinePlotter", string.Format(".DrawNewOverlay @DrawCoastlineCoordinates ... {0}", ex.Message));
                        }

                        g.Flush();
                    }

                    // Hands the finished overlay to the display. The second argument is true at
                    // every call in this code.
                    SetImage(gOverlay, true);
                    return;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("DrawNewOverlay ... {0}\r\n\r\n{1}", ex.Message, ex.StackTrace);
                    return;
                }
            }
        }

        /// <summary>
        /// Lays the coastline image over a copy of the current overlay without redrawing the other
        /// layers. It uses the same Tag guard and lock as DrawNewOverlay, so the two never paint at
        /// the same time.
        /// </summary>
        public void DrawCoastline()
        {
            //  Avoid 2 overlapping redraws.
            if (timerShouldRedraw.Tag != null) { return; }
            //  This startup is initially called from the timer and often called from the ENC new callback.
            lock (NewOverlayObject)
            {
                // Pending events are processed while the lock is held and before the termination
                // check, so a termination raised by those events is seen here.
                DoPendingEvents();
                if (bTerminate) { return; }

                var gCoastline = ClassBitmaps.GetCoastline();
                if (gCoastline == null) { return; }

                // A clone is drawn on, so the overlay ClassBitmaps holds is not changed by the
                // coastline.
                var gOverlay = ClassBitmaps.GetOverlayClone();

                try
                {
                    using (var g = ClassDisplay.GetGraphics(gOverlay))
                    {
                        // Drawn at the origin, so the coastline image is expected to share the
                        // overlay's pixel grid.
                        g.DrawImage(gCoastline, 0, 0);
                        g.Flush();
                    }

                    SetImage(gOverlay, true);
                    return;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("DrawCoastline overlay ... {0}\r\n\r\n{1}", ex.Message, ex.StackTrace);
                    return;
                }
            }
        }

        /// <summary>
        /// Fills the download rectangle with orange at alpha 64 and outlines it with a 3 px orange
        /// pen. The size comes from the projected corners: if West maps to x = 100 and East to x =
        /// 300, the width is 200 px. The pen and brush are created and disposed on each call.
        /// </summary>
        private void DrawDownloadRectangle(Graphics g)
        {
            using (var pOrange = new Pen(Color.Orange, 3))
            using (var brush = new SolidBrush(Color.FromArgb(64, Color.Orange)))
            {
                var r = ClassTiles.DownloadRectangle;
                var x0 = GetXfromLon(r.West);
                var y0 = GetYfromLat(r.North);
                var x1 = GetXfromLon(r.East);
                var y1 = GetYfromLat(r.South);
                var width = x1 - x0;
                var height = y1 - y0;
                g.FillRectangle(brush, x0, y0, width, height);
                g.DrawRectangle(pOrange, x0, y0, width, height);
            }
        }

        /// <summary>
        /// Builds a label such as "Depths: metres, feet" from dUnits and draws it in a light gray
        /// box at the top right. The box is the text width plus 10 px, and is moved left by the nav
        /// bar width plus 2 when that bar is visible on the right. The text sits 4 px in and 1 px
        /// down.
        /// </summary>
        private void DrawDepthString(Graphics g)
        {
            var ts = "";
            foreach (var u in dUnits)
            {
                // ts starts empty, so this branch fires only for the first unit and adds the
                // prefix. Later units are appended after a comma. With an empty dUnits the label
                // would be blank, but the caller only calls this when dUnits has entries.
                if (string.IsNullOrWhiteSpace(ts))
                {
                    ts = string.Format("Depths: {0}", u.ToLower());
                }
                else
                {
                    ts += string.Format(", {0}", u.ToLower());
                }
            }
            var ds = g.MeasureString(ts, unitsFont);
            var dw = ds.Width + 10;
            var x = W - dw;
            if( navBar.Visible && formSettings.BarNav == BarLocation.Right) x -= (navBar.Width + 2);
            g.FillRectangle(Brushes.LightGray, x, 0, dw, ds.Height + 2);
            g.DrawString(ts, unitsFont, Brushes.Black, x + 4, 1);
        }

        /// <summary>
        /// Republishes a copy of the current overlay without redrawing any layer.
        /// </summary>
        public void DrawOverlayRefresh()
        {
            SetImage(ClassBitmaps.GetOverlayClone(), true);
        }

        /// <summary>
        /// Draws the interactive layers in this order: text, route, AIS simulator routes, alarm
        /// zone, waypoints, RR, chart rectangles, the selected place and chart, the track, and IMG
        /// and RNC marks. The alarm-zone and waypoint layers have their own try blocks, so one
        /// failing there is logged and the rest still draw. Any other failure is logged as
        /// Error0081 and stops the remaining layers.
        /// </summary>
        private void DrawOverlay(Graphics g)
        {
            //  Avoid 2 overlapping redraws.
            if (timerShouldRedraw.Tag != null) { return; }
            try
            {
                if (ClassTextDrawData.TextList.Count > 0)
                {
                    ClassTextDrawData.Draw(g);
                }
                if (!routeHide.Checked && ClassRoute.points.Count > 0) DrawRoute(g);
                if (ClassAisSimulator.Items.Count > 0)
                {
                    var formEditor = ClassForms.formAisSimulator.GetEditor();
                    // Simulated routes are drawn with showRoute true only while the simulator's
                    // editor window is open.
                    var showRoute = formEditor != null && formEditor.Visible;
                    // Each key is looked up again to get its vessel. Only vessels whose data has
                    // drawRoute set get a route.
                    foreach (var mmsi in ClassAisSimulator.Items.Keys)
                    {
                        var vessel = ClassAisSimulator.Items[mmsi];
                        if (vessel.data.drawRoute)
                        {
                            ClassAIS.DrawAisSimulatorVesselRoute(g, vessel.data, showRoute);
                        }
                    }
                }
                if (bTerminate) return;

                // Only one alarm zone is drawn. The anchor alarm wins when it is enabled; the
                // next-waypoint zone is used only otherwise, and only when routes are not hidden.
                if (ClassForms.formAlarmAnchor.IsEnabled())
                {
                    try
                    {
                        ClassForms.formAlarmAnchor.DrawAlarmZone(g, W, H, false);
                    }
                    catch(Exception ex)
                    {
                        ClassErrors.Write("Error0078", "FormMarinePlotter", string.Format(".DrawOverlay ... formAlarmAnchor.DrawAlarmZone\r\n{0}\r\n{1}", ex.Message, ex.StackTrace));
                    }
                }
                else if (!routeHide.Checked && ClassWaypoints.NextWaypoint != null)
                {
                    try
                    {
                        DrawWaypointAlarmZone(g);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0079", "FormMarinePlotter", string.Format(".DrawOverlay ... DrawGotoWaypoint\r\n{0}\r\n{1}", ex.Message, ex.StackTrace));
                    }
                }
                if (bTerminate) return;

                if (ClassWaypoints.points.Count > 0)
                {
                    try
                    {
                        DrawWaypoints(g);
                    }
                    catch(Exception ex)
                    {
                        ClassErrors.Write("Error0080", "FormMarinePlotter", string.Format(".DrawOverlay ... DrawWaypoints\r\n{0}\r\n{1}", ex.Message, ex.StackTrace));
                    }
                }
                if (bTerminate) return;

                if (bRR) DrawRR(g);
                if (bTerminate) return;
                DrawChartRectangles(g);
                // While the NCO places form is visible, its selected rectangle gets a 3 px red
                // outline if ClassRectangles accepts it as valid.
                if (formNcoPlaces != null && formNcoPlaces.Visible)
                {
                    var rect = formNcoPlaces.GetSelected();
                    if (ClassRectangles.IsValidRectangle(rect, "ChkPnt07"))
                    {
                        var x0 = GetXfromLon(rect.West);
                        var y0 = GetYfromLat(rect.North);
                        var x1 = GetXfromLon(rect.East);
                        var y1 = GetYfromLat(rect.South);
                        using (var pRed = new Pen(Color.Red, 3))
                        {
                            g.DrawRectangle(pRed, x0, y0, x1 - x0, y1 - y0);
                        }
                    }
                }

                // The field is read once into a local, so the checks and drawing below all use the
                // same rectangle object even if the field is reassigned meanwhile.
                var selected = selectedChartRectangle;
                if (selected != null && ClassRectangles.IsValidRectangle(selected, "ChkPnt08"))
                {
                    var x0 = GetXfromLon(selected.West);
                    var y0 = GetYfromLat(selected.North);
                    var x1 = GetXfromLon(selected.East);
                    var y1 = GetYfromLat(selected.South);

                    // The selected chart gets a translucent light yellow fill (alpha 64) under a 3
                    // px red outline.
                    using (var brush = new SolidBrush(Color.FromArgb(64, Color.LightYellow)))
                    {
                        g.FillRectangle(brush, x0, y0, x1 - x0, y1 - y0);
                    }

                    using (var pRed = new Pen(Color.Red, 3))
                    {
                        g.DrawRectangle(pRed, x0, y0, x1 - x0, y1 - y0);
                    }
                    // With a known chart type, ShowWait gets true and text such as "ENC: "
                    // followed by the name GetFileName returns for the chart's path. With an
                    // unknown type, or no valid selection, it is called with false and empty text.
                    if (selectedChartType == ChartType.Unknown)
                    {
                        ShowWait(false, "", true, true);
                    }
                    else
                    {
                        var fn = string.Format("{0}: {1}", selectedChartType, GetFileName(selected.FilePath));
                        ShowWait(true, fn, false, false);
                    }
                }
                else
                {
                    ShowWait(false, "", true, true);
                }
                if (bTerminate) return;

                if (ClassTrack.BEnabled) ClassTrack.DrawSegments(g);
                if (bTerminate) return;
                // IMG and RNC marks require both their show flag and at least one loaded chart.
                // Termination is checked after each group.
                if (ClassIMG.bShowReferenceMarks && ClassIMG.ImgList.Count > 0)
                {
                    DrawImgReferenceMarks(g);
                    if (bTerminate) return;
                }
                if (ClassIMG.bShowTextMarks && ClassIMG.ImgList.Count > 0)
                {
                    DrawImgTextMarks(g);
                    if (bTerminate) return;
                }
                if (ClassRNC.bShowReferenceMarks && ClassRNC.RncList.Count > 0)
                {
                    DrawRncReferenceMarks(g);
                    if (bTerminate) return;
                }
                if (ClassRNC.bShowTextMarks && ClassRNC.RncList.Count > 0)
                {
                    DrawRncTextMarks(g);
                    if (bTerminate) return;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0081", "FormMarinePlotter", string.Format(".DrawOverlay ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Draws a 7 px red plus at each reference point of every loaded IMG chart that is on
        /// screen. For charts flagged spans, positive longitudes are moved 360 degrees west: 179.5
        /// becomes -180.5, which keeps them next to the chart's negative longitudes.
        /// </summary>
        private void DrawImgReferenceMarks(Graphics g)
        {
            foreach (var img in ClassIMG.ImgList)
            {
                if (bTerminate) return;
                // The show flag is checked again for each chart, as well as by the caller. Charts
                // without reference points are skipped.
                if (!ClassIMG.bShowReferenceMarks || img.references.Count <= 0) continue;
                foreach (var prn in img.references)
                {
                    if (bTerminate) return;
                    var lat = prn.lat;
                    var lon = prn.lon;
                    if (img.spans && lon > 0)
                    {
                        lon -= 360.0;
                    }
                    var x = GetXfromLon(lon);
                    // Only y is cast to float, so each DrawLine call works with x as GetXfromLon
                    // returns it.
                    var y = (float)GetYfromLat(lat);
                    if (x < 0) continue;
                    if (x > W) continue;
                    if (y < 0) continue;
                    if (y > H) continue;
                    g.DrawLine(penRed, x - 3, y, x + 3, y);
                    g.DrawLine(penRed, x, y - 3, x, y + 3);
                }
            }
        }

        /// <summary>
        /// Marks each text position of loaded IMG charts with a red X inside a 10 px square, both
        /// centred on the point. Longitudes get the same 360-degree shift for spanning charts as
        /// the reference marks.
        /// </summary>
        private void DrawImgTextMarks(Graphics g)
        {
            foreach (var img in ClassIMG.ImgList)
            {
                if (bTerminate) return;
                if (!ClassIMG.bShowTextMarks || img.textList.Count <= 0) continue;
                foreach (var ptxt in img.textList)
                {
                    if (bTerminate) return;
                    var lat = ptxt.lat;
                    var lon = ptxt.lon;
                    if (img.spans && lon > 0)
                    {
                        lon -= 360.0;
                    }
                    var x = GetXfromLon(lon);
                    var y = (float)GetYfromLat(lat);
                    if (x < 0) continue;
                    if (x > W) continue;
                    if (y < 0) continue;
                    if (y > H) continue;
                    g.DrawLine(penRed, x - 5, y - 5, x + 5, y + 5);
                    g.DrawLine(penRed, x - 5, y + 5, x + 5, y - 5);
                    g.DrawRectangle(penRed, x - 5, y - 5, 10, 10);
                }
            }
        }

        /// <summary>
        /// Works like the IMG reference marks, except that each RNC chart's xOffset and yOffset are
        /// added to the longitude and latitude after the spans shift.
        /// </summary>
        private void DrawRncReferenceMarks(Graphics g)
        {
            foreach (var rnc in ClassRNC.RncList)
            {
                if (bTerminate) return;
                if (!ClassRNC.bShowReferenceMarks || rnc.references.Count <= 0) continue;
                foreach (var prn in rnc.references)
                {
                    if (bTerminate) return;
                    var lat = prn.lat;
                    var lon = prn.lon;
                    if (rnc.spans && lon > 0)
                    {
                        lon -= 360.0;
                    }
                    // The offsets are in degrees because they are added before projection. For
                    // example, lon 10.0 with xOffset 0.001 is placed at 10.001.
                    var x = GetXfromLon(lon + rnc.xOffset);
                    var y = (float)GetYfromLat(lat + rnc.yOffset);
                    if (x < 0) continue;
                    if (x > W) continue;
                    if (y < 0) continue;
                    if (y > H) continue;
                    g.DrawLine(penRed, x - 3, y, x + 3, y);
                    g.DrawLine(penRed, x, y - 3, x, y + 3);
                }
            }
        }

        /// <summary>
        /// Draws RNC text positions as X-in-square marks. It uses the same spans shift and chart
        /// offsets as the RNC reference marks.
        /// </summary>
        private void DrawRncTextMarks(Graphics g)
        {
            foreach (var rnc in ClassRNC.RncList)
            {
                if (bTerminate) return;
                if (!ClassRNC.bShowTextMarks || rnc.textList.Count <= 0) continue;
                foreach (var ptxt in rnc.textList)
                {
                    if (bTerminate) return;
                    var lat = ptxt.lat;
                    var lon = ptxt.lon;
                    if (rnc.spans && lon > 0)
                    {
                        lon -= 360.0;
                    }
                    var x = GetXfromLon(lon + rnc.xOffset);
                    var y = (float)GetYfromLat(lat + rnc.yOffset);
                    if (x < 0) continue;
                    if (x > W) continue;
                    if (y < 0) continue;
                    if (y > H) continue;
                    g.DrawLine(penRed, x - 5, y - 5, x + 5, y + 5);
                    g.DrawLine(penRed, x - 5, y + 5, x + 5, y - 5);
                    g.DrawRectangle(penRed, x - 5, y - 5, 10, 10);
                }
            }
        }

        /// <summary>
        /// Turns off every chart-rectangle display mode: the plain, by-purpose, by-scale and
        /// by-area menu items for ENC, MCG, RNC and IMG, sixteen in all. It also clears the
        /// selected chart and hides any purpose, scale or area form that has been created. Forms
        /// that were never created stay null and are left alone.
        /// </summary>
        private void DrawRectanglesClear()
        {
            menuEncDrawRectanglesByPurpose.Checked = false;
            menuMcgDrawRectanglesByPurpose.Checked = false;
            menuRncDrawRectanglesByPurpose.Checked = false;
            menuImgDrawRectanglesByPurpose.Checked = false;
            menuEncDrawRectanglesByScale.Checked = false;
            menuMcgDrawRectanglesByScale.Checked = false;
            menuRncDrawRectanglesByScale.Checked = false;
            menuImgDrawRectanglesByScale.Checked = false;
            menuEncDrawRectanglesByArea.Checked = false;
            menuMcgDrawRectanglesByArea.Checked = false;
            menuRncDrawRectanglesByArea.Checked = false;
            menuImgDrawRectanglesByArea.Checked = false;
            menuEncDrawRectangles.Checked = false;
            menuMcgDrawRectangles.Checked = false;
            menuRncDrawRectangles.Checked = false;
            menuImgDrawRectangles.Checked = false;
            selectedChartRectangle = null;
            if (formEncPurpose != null) formEncPurpose.Hide();
            if (formMcgPurpose != null) formMcgPurpose.Hide();
            if (formRncPurpose != null) formRncPurpose.Hide();
            if (formImgPurpose != null) formImgPurpose.Hide();
            if (formEncScales != null) formEncScales.Hide();
            if (formMcgScales != null) formMcgScales.Hide();
            if (formRncScales != null) formRncScales.Hide();
            if (formImgScales != null) formImgScales.Hide();
            if (formEncAreas != null) formEncAreas.Hide();
            if (formMcgAreas != null) formMcgAreas.Hide();
            if (formRncAreas != null) formRncAreas.Hide();
            if (formImgAreas != null) formImgAreas.Hide();
        }

        /// <summary>
        /// Converts the mouse-up point plotMouseBU to latitude and longitude and, when a rectangle
        /// mode is on, opens the chart action chooser for the charts under that point. Menus are
        /// tested in the order ENC, MCG, RNC, IMG, the same order GetDrawRectangleInfo uses. The
        /// table label therefore names the chart type the list was built for.
        /// </summary>
        private void DrawRectangleActionSelection()
        {
            var lat = GetLatFromY(plotMouseBU.Y);
            var lon = GetLonFromX(plotMouseBU.X);

            if (menuEncDrawRectangles.Checked || menuMcgDrawRectangles.Checked || menuRncDrawRectangles.Checked || menuImgDrawRectangles.Checked)
            {
                // Returns false when no chart under the point yields catalogue entries, so the
                // chooser is not shown.
                if (GetDrawRectangleInfo(lat, lon))
                {
                    if (menuEncDrawRectangles.Checked)
                    {
                        ClassForms.formChooseChartAction.SetTable("ENC", ChooseChartActionList);
                    }
                    else if (menuMcgDrawRectangles.Checked)
                    {
                        ClassForms.formChooseChartAction.SetTable("MCG", ChooseChartActionList);
                    }
                    else if (menuRncDrawRectangles.Checked)
                    {
                        ClassForms.formChooseChartAction.SetTable("RNC", ChooseChartActionList);
                    }
                    else if (menuImgDrawRectangles.Checked)
                    {
                        ClassForms.formChooseChartAction.SetTable("IMG", ChooseChartActionList);
                    }
                    // Activate is called in both branches. A hidden chooser is also shown, owned
                    // by this form.
                    if (ClassForms.formChooseChartAction.Visible)
                    {
                        ClassForms.formChooseChartAction.Activate();
                    }
                    else
                    {
                        ClassForms.formChooseChartAction.Activate();
                        ClassForms.formChooseChartAction.Show(this);
                    }
                }
            }
        }

        /// <summary>
        /// Fills ChooseChartActionList for the first checked rectangle menu and returns whether it
        /// has any entries. If no such menu is checked, it returns false and leaves the list as it
        /// was. Each chart rectangle in ChartDisplayDataList that contains the point is looked up
        /// in that type's master catalogue. Each tuple found becomes an entry of five lines, with
        /// Item4 printed to six decimals and Item5 used as the key for the loaded-chart lookup.
        /// </summary>
        private bool GetDrawRectangleInfo(double lat, double lon)
        {
            if (menuEncDrawRectangles.Checked)
            {
                // The list is cleared first, so entries from an earlier click, possibly for
                // another chart type, do not carry over.
                ChooseChartActionList.Clear();
                foreach (var rect in ChartDisplayDataList)
                {
                    if (rect.Contains(lat, lon))
                    {
                        var info = MasterEncChartCatalogue.GetChartInformationTuple(rect);
                        if (info.Count == 0) continue;
                        foreach (var x in info)
                        {
                            string item;
                            // A null from GetEncData for Item5 means that chart is not loaded, so
                            // the entry offers Open; otherwise it offers Close.
                            if (ClassENC.GetEncData(x.Item5) == null)
                            {
                                item = string.Format("ENC Open: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            else
                            {
                                item = string.Format("ENC Close: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            // Entries are compared as whole strings, so one chart found through
                            // two containing rectangles is listed once.
                            if (!ChooseChartActionList.Contains(item)) ChooseChartActionList.Add(item);
                        }
                    }
                }
                return ChooseChartActionList.Count > 0;
            }

            // The MCG branch follows the ENC branch, using the MCG catalogue and ClassMCG to
            // decide between Open and Close.
            if (menuMcgDrawRectangles.Checked)
            {
                ChooseChartActionList.Clear();
                foreach (var rect in ChartDisplayDataList)
                {
                    if (rect.Contains(lat, lon))
                    {
                        var info = MasterMcgChartCatalogue.GetChartInformationTuple(rect);
                        if (info.Count == 0) continue;
                        foreach (var x in info)
                        {
                            string item;
                            if (ClassMCG.GetMcgData(x.Item5) == null)
                            {
                                item = string.Format("MCG Open: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            else
                            {
                                item = string.Format("MCG Close: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            if (!ChooseChartActionList.Contains(item)) ChooseChartActionList.Add(item);
                        }
                    }
                }
                return ChooseChartActionList.Count > 0;
            }

            // The RNC branch uses the RNC catalogue and ClassRNC's loaded data for the same check.
            if (menuRncDrawRectangles.Checked)
            {
                ChooseChartActionList.Clear();
                foreach (var rect in ChartDisplayDataList)
                {
                    if (rect.Contains(lat, lon))
                    {
                        var info = MasterRncChartCatalogue.GetChartInformationTuple(rect);
                        if (info.Count == 0) continue;
                        foreach (var x in info)
                        {
                            string item;
                            if (ClassRNC.GetRncData(x.Item5) == null)
                            {
                                item = string.Format("RNC Open: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            else
                            {
                                item = string.Format("RNC Close: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            if (!ChooseChartActionList.Contains(item)) ChooseChartActionList.Add(item);
                        }
                    }
                }
                return ChooseChartActionList.Count > 0;
            }

            // The IMG branch uses the IMG catalogue and ClassIMG. All four branches scan the same
            // ChartDisplayDataList.
            if (menuImgDrawRectangles.Checked)
            {
                ChooseChartActionList.Clear();
                foreach (var rect in ChartDisplayDataList)
                {
                    if (rect.Contains(lat, lon))
                    {
                        var info = MasterImgChartCatalogue.GetChartInformationTuple(rect);
                        if (info.Count == 0) continue;
                        foreach (var x in info)
                        {
                            string item;
                            if (ClassIMG.GetImgData(x.Item5) == null)
                            {
                                item = string.Format("IMG Open: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            else
                            {
                                item = string.Format("IMG Close: {0}\r\n{1}\r\n{2}\r\n{3:F6}\r\n{4}", x.Item1, x.Item2, x.Item3, x.Item4, x.Item5);
                            }
                            if (!ChooseChartActionList.Contains(item)) ChooseChartActionList.Add(item);
                        }
                    }
                }
                return ChooseChartActionList.Count > 0;
            }
            return false;
        }
    }
}

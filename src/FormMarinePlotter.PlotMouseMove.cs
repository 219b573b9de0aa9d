#define ENABLE_NCO

using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Diagnostics;
using Ionic.Zip;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Web;
using System.Resources;
using System.Net.NetworkInformation;
using System.ComponentModel;   //used as CancelEventArgs
using System.Security.Policy;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        private void Plot_MouseMove(object sender, MouseEventArgs e)
        {
            if (bSetImageBusy)
                return;

            labelPlotXY.Text = String.Format("{0},{1}", e.Location.X, e.Location.Y);

            Point current = e.Location;
            if (current == plotMouse)
                return;
            plotMouse = current;

            if (threadFileOpen != null)
                return;

            if (bMouseMoveBusy == true)
                return;

            try
            {
                this.Refresh();
            }
            catch
            {
                return;
            }

            bMouseMoveBusy = true;
            try
            {

            if (plotButtonIP.Checked)
            {
                plot.Cursor = Cursors.Help;
            }
            else if (plotButtonHP.Checked)
            {
                plot.Cursor = Cursors.Hand;
            }
            else if (plotButtonZR.Checked || (ClassRoute.IsTracer && !ClassRoute.IsTracer))
            {
                plot.Cursor = Cursors.Cross;
            }
            else
            {
                plot.Cursor = Cursors.Arrow;
            };

            double[] lat = new double[1];
            double[] lon = new double[1];
            lat[0] = GetLatFromY(current.Y);
            lon[0] = GetLonFromX(current.X);

            ClassCoordinateDisplay.SetCoordinateDisplay(lat[0], lon[0]);

            int px = current.X;
            int py = current.Y;
            
            double latNorth = GetLatFromY(py - 6);
            double lonWest = GetLonFromX(px - 6);
            double latSouth = GetLatFromY(py + 6);
            double lonEast = GetLonFromX(px + 6);
            ClassRectangleLatLon rectangle = new ClassRectangleLatLon(latNorth, lonWest, latSouth, lonEast, "");

            ClassRoutePoint selectedRoutePoint;
            ClassWaypoint selectedWaypoint;

            if (rectangle.Valid())
            {
                if (e.Button == MouseButtons.Left)
                {
                    if( selectedPlotOrientation > 0 && menuNorthUpPosition.Checked)
                    {
                        SetLabelData("Move", px, py);
                        northArrowX = px;
                        northArrowY = py;
                        SetNorthArrowPosition();
                        plot.Refresh();
                        goto end;
                    }
                }
                else
                {
                    if (selectedPlotOrientation > 0 && menuNorthUpPosition.Checked)
                    {
                        if (northArrowPicture.ClientRectangle.Contains(current))
                        {
                            SetLabelData("North\r\nArrow", px, py);
                            goto end;
                        }
                    }
                }

                if (selectedPlotOrientation <= 0)
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        if (EditAisSimulatorVesselRouteEnabled)
                        {
                            FormAisSimulatorEditor formAisSimulatorEditor = ClassForms.formAisSimulator.GetEditor();
                            if (formAisSimulatorEditor.menuMoveRoutePoints.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nMoving route point.", px, py);
                                MarkSelectedRoutePoint(px, py);
                                formAisSimulatorEditor.MoveRoutePoint(lat[0], lon[0]);
                                goto end;
                            }
                        }

                        if (routeMove.Checked)
                        {
                            if (ClassRoute.SelectedPoint == null)
                            {
                                SetLabelData("No route point\r\nselected", px, py);
                            }
                            else
                            {
                                if (ClassWaypoints.NextWaypoint != null)
                                {
                                    if ((ClassRoute.SelectedPoint.lat == ClassWaypoints.NextWaypoint.lat) &&
                                        (ClassRoute.SelectedPoint.lon == ClassWaypoints.NextWaypoint.lon))
                                    {
                                        ClassWaypoints.NextWaypoint.lat = lat[0];
                                        ClassWaypoints.NextWaypoint.lon = lon[0];
                                    }
                                }

                                ClassRoute.SelectedPoint.lat = lat[0];
                                ClassRoute.SelectedPoint.lon = lon[0];
                                ClassRoute.IsModified = true;
                                DrawSelectedRoutePointMove();
                            }
                        }
                        else if (routeAppend.Checked || routeInsert.Checked)
                        {
                            SetLabelData("route", px, py);
                        }
                        else if (tracerMove.Checked)
                        {
                            if (ClassRoute.SelectedPoint == null)
                            {
                                SetLabelData("No trace point\r\nselected", px, py);
                            }
                            else
                            {
                                if (ClassWaypoints.NextWaypoint != null)
                                {
                                    if ((ClassRoute.SelectedPoint.lat == ClassWaypoints.NextWaypoint.lat) &&
                                        (ClassRoute.SelectedPoint.lon == ClassWaypoints.NextWaypoint.lon))
                                    {
                                        ClassWaypoints.NextWaypoint.lat = lat[0];
                                        ClassWaypoints.NextWaypoint.lon = lon[0];
                                    }
                                }

                                ClassRoute.SelectedPoint.lat = lat[0];
                                ClassRoute.SelectedPoint.lon = lon[0];
                                ClassRoute.IsModified = true;
                                DrawSelectedRoutePointMove();
                            }
                        }
                        else if (tracerAppend.Checked)
                        {
                            SetLabelData("trace", px, py);
                            TracePointAdd(px, py);
                        }
                        else if (tracerAppend.Checked || tracerInsert.Checked)
                        {
                            SetLabelData("trace", px, py);
                            TracePointInsert(px, py);
                        }
                        else
                        {
                            if (ClassForms.formRncAlign.checkBoxCreateOffset.Checked)
                            {
                                string chart = ((string)ClassForms.formRncAlign.comboBoxChart.SelectedItem).ToLower();
                                chart = chart.Replace(".kap", "");
                                foreach (ClassRncData rnc in ClassRNC.RncList)
                                {
                                    if (rnc.visible)
                                    {
                                        string rncChartName = GetChartName(rnc.pathname).ToLower();
                                        if (chart == rncChartName)
                                        {
                                            SetLabelData("RNC dragging", px, py);
                                            goto end;
                                        }
                                    }
                                }
                            }

                            if (ClassForms.formRncAlign.checkBoxModifyOffset.Checked)
                            {
                                string chart = ((string)ClassForms.formRncAlign.comboBoxChart.SelectedItem).ToLower();
                                chart = chart.Replace(".kap", "");

                                foreach (ClassRncData rnc in ClassRNC.RncList)
                                {
                                    if (rnc.visible)
                                    {
                                        string rncChartName = GetChartName(rnc.pathname).ToLower();
                                        if (chart == rncChartName)
                                        {
                                            SetLabelData("RNC dragging", px, py);
                                            goto end;
                                        }
                                    }
                                }
                            }

                            if (ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked)
                            {
                                SetLabelData("MCG dragging", px, py);
                            }
#if ENABLE_NCO
                                
                            else if (NcoMode == NCOMODE.AddLine)
                            {
                                try
                                {
                                    ClassCoordinate c = NcoGetLineCoordinate(e.X, e.Y);
                                    if (c != null)
                                        NCO.LineCoordinatesAppend(c);
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(this, exception.Message, "Could not create the line.");
                                    NCO.LineCoordinatesClear();
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.AddArea)
                            {
                                try
                                {
                                    ClassCoordinate c = NcoGetAreaCoordinate(e.X, e.Y);
                                    if (c != null)
                                        NCO.AreaCoordinatesAppend(c);
                                }
                                catch (Exception exception)
                                {
                                    MessageBox.Show(this, exception.Message, "Could not create the area.");
                                    NCO.AreaCoordinatesClear();
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.AddCoverage)
                            {
                                SetLabelData("NCO coverage", px, py);
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if( NcoMode == NCOMODE.EditSoundingMove)
                            {
                                if( ncoSelectedSounding != null)
                                {
                                    ncoSelectedSounding.lat = lat[0];
                                    ncoSelectedSounding.lon = lon[0];
                                    NCO.Modified = true;
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.EditPointMove)
                            {
                                if (ncoSelectedPoints.Count > 0)
                                {
                                    foreach( ClassNcoPoint point in ncoSelectedPoints)
                                    {
                                        point.PdLat = lat[0];
                                        point.PdLon = lon[0];
                                    }
                                    NCO.Modified = true;
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.EditAreaMove)
                            {
                                if (ncoSelectedArea != null)
                                {
                                    double latDistance = lat[0] - ncoSelectedArea.Coordinates[0].lat;
                                    double lonDistance = lon[0] - ncoSelectedArea.Coordinates[0].lon;
                                    foreach ( ClassCoordinate coordinate in ncoSelectedArea.Coordinates)
                                    {
                                        coordinate.lat += latDistance;
                                        coordinate.lon += lonDistance;
                                    }
                                    ncoSelectedArea.UpdateBound();
                                    NCO.Modified = true;
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.EditLineMove)
                            {
                                if (ncoSelectedLine != null)
                                {
                                    double latDistance = lat[0] - ncoSelectedLine.Coordinates[0].lat;
                                    double lonDistance = lon[0] - ncoSelectedLine.Coordinates[0].lon;
                                    foreach (ClassCoordinate coordinate in ncoSelectedLine.Coordinates)
                                    {
                                        coordinate.lat += latDistance;
                                        coordinate.lon += lonDistance;
                                    }
                                    ncoSelectedLine.UpdateBound();
                                    NCO.Modified = true;
                                    ShouldRedraw();
                                }
                            }
                            else if (NcoMode == NCOMODE.EditLinePointMove)
                            {
                                if (ncoSelectedLine == null)
                                    NcoGetSelectedLine(current, latNorth, lonWest, latSouth, lonEast);
                                else if (ncoSelectedLinePoint != null)
                                {
                                    ncoSelectedLinePoint.lat = lat[0];
                                    ncoSelectedLinePoint.lon = lon[0];
                                    NCO.Modified = true;
                                    ShouldRedraw();
                                }
                            }
#endif
                            else if (plotButtonZR.Checked)
                            {
                                if (plotButtonZR.Enabled)
                                {
                                    DrawZoomRectangle(plotMouseBD, plotMouse);
                                }
                            }
                            else if (plotButtonRR.Checked)
                            {
                                if (plotMouseBD != current)
                                {
                                    RR1.X = plotMouseBD.X;
                                    RR1.Y = plotMouseBD.Y;
                                    RR2.X = current.X;
                                    RR2.Y = current.Y;
                                    DrawRR(RR1, RR2);
                                    plotButtonRR.Image = Properties.Resources.ImageRRg;
                                    plotButtonRR.ToolTipText = "Range Ring\r\nExists";
                                    bRR = true;
                                }
                            }
                            else if (plotButtonVR.Checked)
                            {
                                if ((plotMouseBD != current) && ClassGPS.BEnabled)
                                {
                                    float xf = GetXfromLon(ClassGPS.lonFix);
                                    float yf = GetYfromLat(ClassGPS.latFix);

                                    Point rp1 = new Point((int)xf, (int)yf);

                                    radiusVRR.lon = Math.Abs(ClassGPS.lonFix - GetLonFromX(current.X));
                                    radiusVRR.lat = Math.Abs(ClassGPS.latFix - GetLatFromY(current.Y));

                                    ClassForms.formRangeRing.SetVesselRingRadius(radiusVRR);

                                    xf = GetXfromLon(ClassGPS.lonFix + radiusVRR.lon);
                                    yf = GetYfromLat(ClassGPS.latFix + radiusVRR.lat);

                                    Point rp2 = new Point((int)xf, (int)yf);

                                    DrawVRR(rp1, rp2);
                                    plotButtonVR.Image = Properties.Resources.ImageVRRg;
                                    plotButtonVR.ToolTipText = "Vessel RR\r\nExists";
                                    bVRR = true;
                                }
                            }
                            else if (plotButtonRB.Checked)
                            {
                                RB1 = plotMouseBD;
                                RB2 = current;
                                DrawRB(RB1, RB2);
                            }
                            else if (ClassForms.formNamedLocation.buttonSelectMarks.Checked)
                            {
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (ClassForms.formNamedLocation.buttonMoveLatLon.Checked)
                            {
                                if (ClassForms.formNamedLocation.IsSelected())
                                {
                                    SetLabelData("Named locations\r\nDragging mark.", px, py);
                                }
                                else
                                {
                                    SetLabelData("Named locations\r\nMark not selected.", px, py);
                                }
                            }
                            else if (bSelectTileRectangle)
                            {
                                SetLabelData("Select\r\nTiles", px, py);
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (bTileCacheSelectionRectangleCreate)
                            {
                                SetLabelData("Select\r\nSegments", px, py);
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (tileCoastlineSegmentAdd.Checked)
                            {
                                SetLabelData("Select Add\r\nSegments", px, py);
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (tileCoastlineSegmentRemove.Checked)
                            {
                                SetLabelData("Select Remove\r\nPoints", px, py);
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (menuImgMakeRectangle.Checked)
                            {
                                DrawZoomRectangle(plotMouseBD, current);
                            }
                            else if (menuWaypointMove.Checked)
                            {
                                if (ClassWaypoints.SelectedWaypoint == null)
                                {
                                    SetLabelData("No waypoint\r\nselected", px, py);
                                }
                                else
                                {
                                    ClassWaypoint waypoint = ClassWaypoints.SelectedWaypoint;
                                    ClassWaypoints.Remove(waypoint);
                                    ClassWaypoints.SelectedWaypoint = waypoint;
                                    ClassWaypoints.SelectedWaypoint.lat = lat[0];
                                    ClassWaypoints.SelectedWaypoint.lon = lon[0];
                                    ClassWaypoints.Add(waypoint);

                                    DrawSelectedWaypointMove();
                                }
                            }
                            else if (plotButtonHP.Checked || ((!plotButtonX.Enabled) && (plot.ContextMenuStrip == contextMenuStrip)))
                            {
                                Point startPosition = priorMousePosition;
                                Point endPosition = e.Location;
                                priorMousePosition = endPosition;
                                if (startPosition != endPosition)
                                {
                                    Point diff = new Point((startPosition.X - endPosition.X), (startPosition.Y - endPosition.Y));
                                    diff.X += W / 2;
                                    diff.Y += H / 2;
                                    lat[0] = GetLatFromY(diff.Y);
                                    lon[0] = GetLonFromX(diff.X);
                                    if (lon[0] < -360d)
                                        lon[0] = -360.0d;
                                    else if (lon[0] > 180d)
                                        lon[0] = 180d;

                                    lock (plotMoveBusy)
                                    {
                                        ShouldTerminate(false);
                                        SetCenter(lat[0], lon[0], true);
                                        ShouldRedraw();
                                    }
                                }
                            }
                            else if (ClassForms.formMcgEditor.buttonCoverage.Checked)
                            {
                                if (mcgCoverageCreateCustomCell.Checked)
                                {
                                    DrawZoomRectangle(plotMouseBD, current);
                                }
                            }
                            else
                            {
                                if (ClassForms.formMcgEditor.buttonNodes.Checked && (mcgSelectedNode != null))
                                {
                                    string prompt;
                                    if (mcgSelectedNode == null)
                                        prompt = "MCG edit\r\nnode ";
                                    else
                                        prompt = String.Format("MCG edit\r\nNODE {0}\r\n", mcgSelectedNode.nid);

                                    if (mcgNodeMove.Checked)
                                    {
                                        SetLabelData(prompt + "dragging", px, py);
                                    }
                                    else if (mcgNodeMove45.Checked)
                                    {
                                        SetLabelData(prompt + "dragging 45", px, py);
                                    }
                                    else if (mcgNodeMoveNS.Checked)
                                    {
                                        SetLabelData(prompt + "dragging NS", px, py);
                                    }
                                    else if (mcgNodeMoveWE.Checked)
                                    {
                                        SetLabelData(prompt + "dragging WE", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData(prompt, px, py);
                                    }

                                    if (mcgNodeMove.Checked)
                                    {
                                        mcgSelectedNode.Move(lat[0], lon[0]);
                                        goto end;
                                    }
                                    else if (mcgNodeMoveNS.Checked)
                                    {
                                        mcgSelectedNode.MoveLat(lat[0], lon[0]);
                                        goto end;
                                    }
                                    else if (mcgNodeMoveWE.Checked)
                                    {
                                        mcgSelectedNode.MoveLon(lat[0], lon[0]);
                                        goto end;
                                    }
                                    else if (mcgNodeMove45.Checked)
                                    {
                                        mcgSelectedNode.Move45(lat[0], lon[0]);
                                        goto end;
                                    }
                                }

                                if ((!ClassForms.formMcgEditor.buttonLines.Checked || (mcgSelectedLine != null && mcgSelectedNode != null))
                                    && ClassForms.formMcgEditor.buttonAreas.Checked)
                                {
                                    ClassMcgFeatureAreas areas = ClassForms.formMcgEditor.GetAreas();
                                    if ((areas == null) || (areas.selectedArea == null) || (areas.selectedArea.selectedNode != null))
                                    {
                                        // have to have a selected area, but no selected node.
                                        goto end;
                                    }
                                }
                            }
                        }
                    }
                    else if (bAisSimulatorLatLon)
                    {
                        SetLabelData("AIS Simulator\r\nClick (lat,lon)", px, py);
                    }
                    else
                    {
                        if (EditAisSimulatorVesselRouteEnabled)
                        {
                            FormAisSimulatorEditor formAisSimulatorEditor = ClassForms.formAisSimulator.GetEditor();
                            if (formAisSimulatorEditor == null) goto end;

                            int segment, node;
                            ClassAisSimulatorVesselRoutePoint sp = formAisSimulatorEditor.GetSelectedRoutePoint(out segment, out node);
                            if (sp != null)
                            {
                                MarkSelectedRoutePoint(segment, node);
                            }

                            if (formAisSimulatorEditor.menuSelectRoutePoint.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nSelect route point", px, py);
                                ClassAisSimulatorVesselRoutePoint srp = formAisSimulatorEditor.FindRoutePoint(lat[0], lon[0], out segment, out node);
                                if (srp == null) goto end;
                                MarkSelectedRoutePoint(segment, node);
                                goto end;
                            }
                            else if (formAisSimulatorEditor.menuAppendRoutePoints.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nAppend route point.", px, py);
                                goto end;
                            }
                            else if (formAisSimulatorEditor.menuInsertRoutePoints.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nInsert route point.", px, py);
                                goto end;
                            }
                            else if (formAisSimulatorEditor.menuRemoveRoutePoints.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nRemove route point.", px, py);
                                goto end;
                            }
                            else if (formAisSimulatorEditor.menuMoveRoutePoints.Checked)
                            {
                                SetLabelData("AIS Simulator\r\nMove route point\r\nDrag and drop.", px, py);
                                goto end;
                            }
                        }

                        // select the tile location and place the coordinate in the label
                        if (ClassForms.formNciTileCache.SelectTileLocations() && menuTilesDisplayNCI.Checked)
                        {
                            if (!bNciCreateTiles)
                            {
                                string prompt = "";
                                if ((lat[0] < -90d) || (lat[0] > 90.0) || (lon[0] < -180.0) || (lon[0] > 180.0))
                                {
                                    prompt = "Out of bounds\r\n";
                                }

                                int scale = (int)MP.GetScale();
                                ClassTilePosition pt = ClassTiles.WorldToTilePos(lat[0], lon[0], scale, false);
                                string path = ClassTiles.GetNciTilePath(pt, scale);
                                if (!File.Exists(path))
                                {
                                    SetLabelData(prompt + "NCI tile location (file not found)\r\n" + path, px, py);
                                }
                                else if (ClassTiles.TileLocationContainsKey(pt, scale))
                                {
                                    SetLabelData(prompt + "NCI tile location (selected)\r\n" + path, px, py);
                                }
                                else
                                {
                                    SetLabelData(prompt + "NCI tile location\r\n" + path, px, py);
                                }
                                DrawTileLocationHighlight(current.X, current.Y);
                                plotButtonX.Enabled = true;
                            }
                        }
                        else if (menuNciSelectAndEditTile.Checked && menuTilesDisplayNCI.Checked)
                        {
                            if (!bNciCreateTiles)
                            {
                                string prompt = "";
                                if ((lat[0] < -90d) || (lat[0] > 90.0) || (lon[0] < -180.0) || (lon[0] > 180.0))
                                {
                                    prompt = "Out of bounds\r\n";
                                }

                                int scale = (int)MP.GetScale();
                                ClassTilePosition pt = ClassTiles.WorldToTilePos(lat[0], lon[0], scale, false);
                                string path = ClassTiles.GetNciTilePath(pt, scale);
                                if (!File.Exists(path))
                                {
                                    SetLabelData(prompt + "NCI tile location (file not found)\r\n" + path, px, py);
                                }
                                else if (ClassTiles.TileLocationContainsKey(pt, scale))
                                {
                                    SetLabelData(prompt + "NCI tile location (selected)\r\n" + path, px, py);
                                }
                                else
                                {
                                    SetLabelData(prompt + "NCI tile location\r\n" + path, px, py);
                                }
                                DrawTileLocationHighlight(current.X, current.Y);
                                plotButtonX.Enabled = true;
                            }
                        }
                        else if (menuNcvEdit.Checked)
                        {
                            string prompt = "";
                            if ((lat[0] < -90d) || (lat[0] > 90.0) || (lon[0] < -180.0) || (lon[0] > 180.0))
                            {
                                prompt = "Out of bounds\r\n";
                            }

                            int scale = (int)MP.GetScale();
                            ClassTilePosition pt = ClassTiles.WorldToTilePos(lat[0], lon[0], scale, false);
                            string path = ClassNcvTiles.GetNcvTilePath(pt, scale);
                            if (!File.Exists(path))
                            {
                                SetLabelData(prompt + "NCV tile location (file not found)\r\n" + path, px, py);
                            }
                            else if (ClassTiles.TileLocationContainsKey(pt, scale))
                            {
                                SetLabelData(prompt + "NCV tile location (selected)\r\n" + path, px, py);
                            }
                            else
                            {
                                SetLabelData(prompt + "NCV tile location\r\n" + path, px, py);
                            }

                            DrawTileLocationHighlight(current.X, current.Y);
                            plotButtonX.Enabled = true;
                        }

                        else
                        {
                            bool ncoModeHandled = false;
#if ENABLE_NCO

                            if ((NcoMode != NCOMODE.None) && ClassForms.formNcoEditor.Visible)
                            {
                                ncoModeHandled = true;
                                if (plotButtonX.Enabled)
                                {
                                    SetLabelData("NCO is disabled. To enable,\r\nclick the [X] tool bar button.", px, py);
                                }
                                else
                                {
                                    if (NcoMode == NCOMODE.AddCoverage)
                                    {
                                        SetLabelData("NCO ADD Coverage\r\nDraw the coverage rectangle.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.AddSounding)
                                    {
                                        SetLabelData("NCO ADD Sounding\r\nClick location.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.AddPoint)
                                    {
                                        SetLabelData("NCO ADD Point\r\nClick location.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.AddLine)
                                    {
                                        SetLabelData("NCO ADD Line\r\nClick locations.\r\n[U] to undo.\r\n[Esc] to end.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.AddArea)
                                    {
                                        SetLabelData("NCO ADD Area (CW)\r\nClick locations.\r\n[U] to undo.\r\n[Esc] to end.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditCoverageDelete)
                                    {
                                        foreach (string key in NCO.CoverageList.Keys)
                                        {
                                            ClassNcoCoverage coverage = NCO.CoverageList[key];
                                            if (coverage.Coverage.Contains(lat[0], lon[0]))
                                                coverage.Coverage.Selected = true;
                                            else
                                                coverage.Coverage.Selected = false;
                                            DrawNewOverlay();
                                        }
                                        SetLabelData("NCO DELETE Coverage\r\nClick the coverage rectangle.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditSoundingAttributes)
                                    {
                                        if (NcoSelectSounding(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Sounding SELECTED\r\nClick to edit attributes.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditSoundingDelete)
                                    {
                                        if (NcoSelectSounding(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Sounding SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditSoundingMove)
                                    {
                                        if (NcoSelectSounding(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Sounding SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditSoundingCopy)
                                    {
                                        if (NcoSelectSounding(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Sounding SELECTED\r\nClick to copy.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditSoundingPaste)
                                    {
                                        if( ncoCopiedSounding != null)
                                            SetLabelData("NCO Sounding SELECTED\r\nClick location to paste.", px, py);
                                        else if (NcoSelectSounding(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Sounding SELECT.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditPointAttributes)
                                    {
                                        if (NcoSelectPoints(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Point SELECTED\r\nClick to edit attributes.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditPointDelete)
                                    {
                                        if (NcoSelectPoints(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Point SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditPointMove)
                                    {
                                        if (NcoSelectPoints(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Point SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditPointCopy)
                                    {
                                        if (NcoSelectPoints(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Point SELECTED\r\nClick to copy.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditPointPaste)
                                    {
                                        SetLabelData("NCO Point SELECTED\r\nClick location to paste.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLineAttributes)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line SELECTED\r\nClick to edit attributes.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLineDelete)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLineMove)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLineCopy)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line SELECTED\r\nClick to copy.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLinePaste)
                                    {
                                        if( ncoCopiedLine != null)
                                            SetLabelData("NCO Line SELECTED\r\nClick location to paste.", px, py);
                                        else
                                            SetLabelData("NCO Line SELECT.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLineSplit)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line SELECTED\r\nClick vertex of split.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLinePointAppend)
                                    {
                                        if (ncoSelectedLine == null)
                                        {
                                            if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                                SetLabelData("NCO Line APPEND\r\nClick to select.\r\n[Esc] to end.", px, py);
                                        }
                                        else
                                            SetLabelData("NCO Line SELECTED\r\nClick append point.\r\n[Esc] to end.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLinePointInsert)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Line point SELECTED\r\nClick insert point.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLinePointDelete)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Lines point SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditLinePointMove)
                                    {
                                        if (NcoSelectLine(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Lines point SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaAttributes)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Area SELECTED\r\nClick to edit attributes.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaDelete)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Area SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaMove)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Area SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaCopy)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Area SELECTED\r\nClick to copy.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaPaste)
                                    {
                                        if( ncoCopiedArea != null)
                                            SetLabelData("NCO Area SELECTED\r\nClick location to paste.", px, py);
                                        else
                                            SetLabelData("NCO Area SELECT.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaPointAppend)
                                    {
                                        if (ncoSelectedArea == null)
                                        {
                                            if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                                SetLabelData("NCO Area APPEND\r\nClick to select.\r\n[Esc] to end.", px, py);
                                        }
                                        else
                                            SetLabelData("NCO Area SELECTED\r\nClick append point.\r\n[Esc] to end.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaPointInsert)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Area point SELECTED\r\nClick insert point.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaPointDelete)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Areas point SELECTED\r\nClick to delete.", px, py);
                                    }
                                    else if (NcoMode == NCOMODE.EditAreaPointMove)
                                    {
                                        if (NcoSelectArea(current, latNorth, lonWest, latSouth, lonEast))
                                            SetLabelData("NCO Areas point SELECTED\r\nDrag-and-Drop to move.", px, py);
                                    }
                                    else
                                    {
                                        ncoModeHandled = false;
                                    }
                                }
                            }
#endif
                            if (ncoModeHandled)
                            {
                                goto end;
                            }

                            if (targetTrackingSelectLatLon.Checked)
                            {
                                foreach (object o in ClassTargetTracking.trackingList)
                                {
                                    ClassCoordinate t = o as ClassCoordinate;
                                    if (t != null)
                                    {
                                        if ((latNorth >= t.lat) &&
                                            (t.lat >= latSouth) &&
                                            (lonWest <= t.lon) &&
                                            (t.lon <= lonEast))
                                        {
                                            SetLabelData("Target\r\n(LAT,LON)", px, py);
                                            goto end;
                                        }
                                    }
                                }

                                SetLabelData("Target\r\n(lat,lon)", px, py);
                            }
                            else if (targetTrackingSelectRoutePoint.Checked)
                            {
                                if (ClassRoute.Find(latNorth, lonWest, latSouth, lonEast) != null)
                                {
                                    SetLabelData("Target\r\nROUTE POINT", px, py);
                                }
                                else
                                {
                                    SetLabelData("Target\r\nRoute Point", px, py);
                                }
                            }
                            else if (targetTrackingSelectAisObject.Checked)
                            {
                                if (ClassAIS.Find(latNorth, lonWest, latSouth, lonEast) != null)
                                {
                                    SetLabelData("Target\r\nAIS OBJECT", px, py);
                                }
                                else
                                {
                                    SetLabelData("Target\r\nAIS object", px, py);
                                }
                            }
                            else if (targetTrackingSelectWaypoint.Checked)
                            {
                                if (ClassWaypoints.Find(latNorth, lonWest, latSouth, lonEast) != null)
                                {
                                    SetLabelData("Target\r\nWAYPOINT", px, py);
                                }
                                else
                                {
                                    SetLabelData("Target\r\nWaypoint", px, py);
                                }
                            }
                            else if (plotButtonHP.Checked)
                            {

                            }
                            else if (plotButtonZR.Checked)
                            {
                                SetLabelData("ZR", px, py);
                            }
                            else if (plotButtonRB.Checked)
                            {
                                SetLabelData("R/B", px, py);
                            }
                            else if (plotButtonRR.Checked)
                            {
                                SetLabelData("RR", px, py);
                            }
                            else if (plotButtonVR.Checked)
                            {
                                SetLabelData("VR", px, py);
                            }
                            else if (ClassForms.formRncAlign.checkBoxCreateOffset.Checked)
                            {
                                SetLabelData("RNC drag", px, py);
                            }
                            else if (ClassForms.formRncAlign.checkBoxModifyOffset.Checked)
                            {
                                SetLabelData("RNC drag", px, py);
                            }
                            else if (ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked)
                            {
                                SetLabelData("MCG drag", px, py);
                            }
                            else if (menuWaypointMove.Checked)
                            {
                                if (ClassWaypoints.SelectedWaypoint == null)
                                {
                                    SetLabelData("Drag point\r\nWaypoint not selected", px, py);
                                }
                                else
                                {
                                    SetLabelData("Drag\r\nwaypoint", px, py);
                                }
                            }
                            else if (routeAppend.Checked || tracerAppend.Checked)
                            {
                                if (ClassRoute.IsTracer)
                                {
                                    if (ClassRoute.points.Count == 0)
                                    {
                                        SetLabelData("Create\r\ntrace point", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("Append\r\ntrace point", px, py);
                                    }
                                }
                                else
                                {
                                    if (ClassRoute.points.Count == 0)
                                    {
                                        SetLabelData("Create\r\nroute point", px, py);
                                    }
                                    else
                                    {
                                        int last = ClassRoute.points.Count - 1;
                                        ClassRoutePoint lastPoint = ClassRoute.points[last];
                                        lat[0] = GetLatFromY(py);
                                        lon[0] = GetLonFromX(px);
                                        double range = 0;
                                        double bearing = 0;
                                        if (ClassMercatorProjection.GetRangeAndBearing(lastPoint.lat, lastPoint.lon, lat[0], lon[0], ref range, ref bearing))
                                        {
                                            double total = 0.0;
                                            ClassRoutePoint previous = ClassRoute.points[0];
                                            for (int j = 1; j < ClassRoute.points.Count; ++j)
                                            {
                                                ClassRoutePoint next = ClassRoute.points[j];
                                                total += ClassMercatorProjection.GetDistance(previous.lat, previous.lon, next.lat, next.lon);
                                                previous = next;
                                            }
                                            total += range;

                                            string rangeString = GetDistanceText(range, false, false);
                                            string totalString = GetDistanceText(total, false, false);
                                            SetLabelData(String.Format("Append\r\nroute point\r\n{0}\r\n{1:D3} degrees\r\ntotal: {2}",
                                                rangeString, (int)bearing, totalString), px, py);
                                        }
                                        else
                                        {
                                            SetLabelData("Append\r\nroute point", px, py);
                                        }
                                    }
                                }
                            }
                            else if (routeInsert.Checked || tracerInsert.Checked)
                            {
                                if (ClassRoute.SelectedPoint == null)
                                {
                                    if (ClassRoute.IsTracer)
                                    {
                                        SetLabelData("Insert before point\r\nTracer point not selected", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("Insert before point\r\nRoute point not selected", px, py);
                                    }
                                }
                                else if (ClassRoute.IsTracer)
                                {
                                    SetLabelData("Insert\r\ntracer point", px, py);
                                }
                                else
                                {
                                    SetLabelData("Insert\r\nroute point", px, py);
                                }
                            }
                            else if (routeMove.Checked || tracerMove.Checked)
                            {
                                ClassRoute.SelectedPoint = GetRoutePoint(px, py);
                                if (ClassRoute.SelectedPoint == null)
                                {
                                    if (ClassRoute.IsTracer)
                                    {
                                        SetLabelData("Drag point\r\nTracer point not selected", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("Drag point\r\nRoute point not selected", px, py);
                                    }
                                }
                                else
                                {
                                    if (ClassRoute.IsTracer)
                                    {
                                        SetLabelData("Drag\r\ntracer point", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("Drag\r\nroute point", px, py);
                                    }
                                }
                            }
                            else if ((selectedRoutePoint = GetRoutePoint(px, py)) != null)
                            {
                                if (selectedRoutePoint != null)
                                {
                                    selectedRoutePoint.DrawHighlight();
                                    DoPendingEvents();
                                }

                                if (ClassRoute.IsTracer)
                                {
                                    SetLabelData(String.Format("Tracer point\r\n{0:F6}, {1:F6}", selectedRoutePoint.lat, selectedRoutePoint.lon), px, py);
                                }
                                else
                                {
                                    string selection = ClassForms.formRouteReport.Select(selectedRoutePoint);
                                    string alternate = "";
                                    if (selectedRoutePoint.link != null)
                                    {
                                        alternate = " with alternate";
                                        if (selectedRoutePoint.link.enabled)
                                            alternate += " ENABLED";
                                    }
                                    if (!String.IsNullOrWhiteSpace(selection))
                                    {
                                        SetLabelData(String.Format("Route point{0}\r\n{1:F6}, {2:F6}\r\n{3}",
                                            alternate, selectedRoutePoint.lat, selectedRoutePoint.lon, selection), px, py);
                                    }
                                    else
                                    {
                                        SetLabelData(String.Format("Route point{0}\r\n{1:F6}, {2:F6}",
                                            alternate, selectedRoutePoint.lat, selectedRoutePoint.lon), px, py);
                                    }
                                }
                            }
                            else if (ClassRoute.IsTracer)
                            {
                                SetLabelData("tracer", px, py);
                            }
                            else if ((latSouth <= ClassGPS.latFix) && (ClassGPS.latFix <= latNorth) &&
                                     (lonWest <= ClassGPS.lonFix) && (ClassGPS.lonFix <= lonEast))
                            {
                                string v = String.Format("{0}{1}\r\nSOG {2} knots\r\nCOG {3} True\r\n{4}{5:F6}, {6:F6}",
                                    ClassForms.formVesselSettings.textBoxVesselName.Text, (ClassGPS.bSimulating ? "\r\n - simulated position - " : ""),
                                    ClassGPS.sog, ClassGPS.cog, (ClassGPS.BLostFix ? "\r\nLOST FIX at " : ""), ClassGPS.latFix, ClassGPS.lonFix);

                                if (!ClassForms.formAlarmProximity.checkBoxZone.Checked)
                                {
                                    ClassForms.formAlarmProximity.bDrawProximityAlarmRing = true;
                                }

                                SetLabelData(v, px, py);
                            }
                            else
                            {
                                ClassAisVesselData vessel = null;

                                if (ClassAIS.HasVesselData())
                                {
                                    labelData.Text = ClassAIS.GetVesselInfo(px, py, ref vessel);
                                    if (vessel != null)
                                    {
                                        if (!vessel.showMinimumSeparationRing)
                                        {
                                            vessel.temporarilyShowProximityRing = true;
                                        }

                                        if (!String.IsNullOrWhiteSpace(labelData.Text))
                                        {
                                            ClassForms.formAisFilter.Select(vessel);
                                            ClassForms.formAisTail.Selected(vessel);
                                            MakeVisible(labelData, current);
                                            goto end;
                                        }
                                    }
                                }

                                if (plotButtonIP.Checked)
                                {
                                    using (Bitmap bitmap = ClassBitmaps.GetOverlayClone())
                                    {
                                        {
                                            using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
                                            {
                                                ClassCoordinate mouseCoordinate = new ClassCoordinate();

                                                if (formObjectInformationPicker.buttonENC.Checked)
                                                {
                                                    if (formObjectInformationPicker.pickPoints.Checked)
                                                    {
                                                        List<ClassPointData> pointList = new List<ClassPointData>();
                                                        foreach (ClassEncData encData in ClassENC.EncList)
                                                        {
                                                            List<ClassPointData> PointDisplayList = encData.PointDisplayList;
                                                            lock (PointDisplayList)
                                                            {
                                                                foreach (ClassPointData pointData in encData.PointDisplayList)
                                                                {
                                                                    if (bTerminate)
                                                                        goto end;
                                                                    if (!pointData.visible)
                                                                        continue;
                                                                    if (pointData.item == null)
                                                                        continue;
                                                                    if (!ClassObjects.IsVisible(pointData.item.acronym))
                                                                        continue;

                                                                    ClassObject obj = ClassObjects.cDictionary[pointData.frid.objl];
                                                                    if (pointData.lat < latSouth)
                                                                        continue;
                                                                    if (pointData.lat > latNorth)
                                                                        continue;
                                                                    if (pointData.lon < lonWest)
                                                                        continue;
                                                                    if (pointData.lon > lonEast)
                                                                        continue;

                                                                    if (pointData.item == null)
                                                                    {
                                                                        pointData.DrawHighlight(graphics);
                                                                        SetImage(bitmap, true);

                                                                        if (obj.acronym == "SOUNDG")
                                                                        {
                                                                            ClassForms.formObjects.SelectObject(pointData.chartName, pointData.frid);
                                                                            ShowVridLabel(pointData.frid, pointData.depth, pointData.quasou, px, py);
                                                                            goto end;
                                                                        }
                                                                        pointList.Add(pointData);
                                                                    }
                                                                    else if (CanDraw(pointData.lon, pointData.lat))
                                                                    {
                                                                        pointData.DrawHighlight(graphics);
                                                                        SetImage(bitmap, true);

                                                                        if (obj.acronym == "SOUNDG")
                                                                        {
                                                                            ClassForms.formObjects.SelectObject(pointData.chartName, pointData.frid);
                                                                            ShowVridLabel(pointData.frid, pointData.depth, pointData.quasou, px, py);
                                                                            if (pointData.item != null) ClassForms.formObjectDisplayFilter.SelectObjectClass(pointData.item.acronym);
                                                                            goto end;
                                                                        }
                                                                        pointList.Add(pointData);
                                                                    }
                                                                }
                                                            }

                                                            if (pointList.Count > 0)
                                                            {
                                                                ClassENC.GetEncData(pointList[0].chartName);

                                                                ClassForms.formObjects.SelectObject(pointList[0].chartName, pointList[0].frid);
                                                                ShowVridLabel(pointList[0].frid, px, py, (pointList.Count > 1));
                                                                if (pointList[0].item != null) ClassForms.formObjectDisplayFilter.SelectObjectClass(pointList[0].item.acronym);
                                                                goto end;
                                                            }
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickLines.Checked)
                                                    {
                                                        foreach (ClassEncData encData in ClassENC.EncList)
                                                        {
                                                            List<ClassLineData> LineDisplayList = encData.LineDisplayList;
                                                            lock (LineDisplayList)
                                                            {
                                                                foreach (ClassLineData lineData in encData.LineDisplayList)
                                                                {
                                                                    if (bTerminate)
                                                                        goto end;
                                                                    if (!lineData.visible)
                                                                        continue;
                                                                    if (lineData.item == null)
                                                                        continue;
                                                                    if (!ClassObjects.IsVisible(lineData.item.acronym))
                                                                        continue;

                                                                    foreach (ClassCoordinate coordinate in lineData.lineVector.List)
                                                                    {
                                                                        if (coordinate.lat < latSouth)
                                                                            continue;
                                                                        if (coordinate.lat > latNorth)
                                                                            continue;
                                                                        if (coordinate.lon < lonWest)
                                                                            continue;
                                                                        if (coordinate.lon > lonEast)
                                                                            continue;

                                                                        lineData.lineVector.DrawLine(graphics, true);
                                                                        SetImage(bitmap, true);

                                                                        ClassENC.GetEncData(lineData.chartName);

                                                                        ClassForms.formObjects.SelectObject(lineData.chartName, lineData.frid);
                                                                        if (lineData.item != null) ClassForms.formObjectDisplayFilter.SelectObjectClass(lineData.item.acronym);
                                                                        ShowVridLabel(lineData.frid, px, py);

                                                                        goto end;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickAreas.Checked)
                                                    {
                                                        ClassAreaData minData = null;
                                                        double minArea = 4294967295.0;

                                                        foreach (ClassEncData encData in ClassENC.EncList)
                                                        {
                                                            List<ClassAreaData>[] AreaDisplayList = encData.AreaDisplayList;
                                                            lock (AreaDisplayList)
                                                            {
                                                                for (int i = 0; i < 10; ++i)
                                                                {
                                                                    foreach (ClassAreaData areaData in encData.AreaDisplayList[i])
                                                                    {
                                                                        if (!areaData.visible)
                                                                            continue;
                                                                        if (areaData.item == null)
                                                                            continue;
                                                                        if (!ClassObjects.IsVisible(areaData.item.acronym))
                                                                            continue;

                                                                        if (areaData.Contains(lat[0], lon[0]))
                                                                        {
                                                                            double area = areaData.CalculateArea();
                                                                            if (area < minArea)
                                                                            {
                                                                                minData = areaData;
                                                                                minArea = area;
                                                                            }
                                                                        }
                                                                    }
                                                                }

                                                                if (minData != null)
                                                                {
                                                                    minData.DrawHighlight(graphics);
                                                                    SetImage(bitmap, true);

                                                                    ClassENC.GetEncData(minData.chartName);

                                                                    ClassForms.formObjects.SelectObject(minData.chartName, minData.frid);
                                                                    if (minData.item != null) ClassForms.formObjectDisplayFilter.SelectObjectClass(minData.item.acronym);
                                                                    ShowVridLabel(minData.frid, px, py);

                                                                    goto end;
                                                                }
                                                            }
                                                        }
                                                    }
                                                }

                                                if (formObjectInformationPicker.buttonMCG.Checked
                                                    && ClassForms.formMcgEditor.buttonNone.Checked
                                                    && (!formObjectInformationPicker.pickMcgOff.Checked))
                                                {
                                                    foreach (ClassMcgData mcgData in ClassMCG.McgList)
                                                    {
                                                        if (mcgData.Visible)
                                                        {
                                                            if ((int)MP.GetScale() > 8)
                                                            {
                                                                DrawInformationPickerMcgObjects(mcgData, bitmap, graphics);
                                                                SetImage(bitmap, true);
                                                            }

                                                            string chartName = mcgData.GetChartName();

                                                            if (formObjectInformationPicker.pickMcgNodes.Checked)
                                                            {
                                                                ClassMcgNode selectedNode = SelectNode(mcgData, px, py);
                                                                if (selectedNode == null)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    ShowMcgLabel(selectedNode, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgChains.Checked)
                                                            {
                                                                ClassMcgChain selectedChain = SelectChain(mcgData, px, py);
                                                                if (selectedChain == null)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    ShowMcgLabel(selectedChain, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgBoundary.Checked)
                                                            {
                                                                ClassMcgFeatureBoundary boundary = SelectBoundary(px, py);
                                                                if (boundary == null)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    ShowMcgLabel(boundary, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgSoundings.Checked)
                                                            {
                                                                ClassMcgSounding selectedSounding = SelectSounding(mcgData, px, py);
                                                                if (selectedSounding == null)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    if (CreateMcgFRID(selectedSounding))
                                                                    {
                                                                        ClassForms.formObjects.SelectObject(chartName, mcgFRID);
                                                                    }
                                                                    ClassForms.formObjectDisplayFilter.SelectObjectClass(selectedSounding.acronym);
                                                                    ShowMcgLabel(selectedSounding, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgPoints.Checked)
                                                            {
                                                                List<ClassMcgPoint> pickedObjects = SelectPoints(mcgData, px, py);
                                                                if (pickedObjects.Count == 0)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else if (pickedObjects.Count == 1)
                                                                {
                                                                    if (CreateMcgFRID(pickedObjects[0]))
                                                                    {
                                                                        ClassForms.formObjects.SelectObject(chartName, mcgFRID);
                                                                    }
                                                                    ClassForms.formObjectDisplayFilter.SelectObjectClass(pickedObjects[0].acronym);
                                                                    ShowMcgLabel(pickedObjects[0], px, py);
                                                                    goto end;
                                                                }
                                                                else
                                                                {
                                                                    string information = "";
                                                                    ClassForms.formObjectDisplayFilter.SelectObjectClass(pickedObjects[0].acronym);
                                                                    foreach (ClassMcgPoint point in pickedObjects)
                                                                    {
                                                                        information = point.GetFeatureInformation();
                                                                        SetLabelData(information, px, py);
                                                                        goto end;
                                                                    }

                                                                    if (String.IsNullOrWhiteSpace(information) || information == "No Coverage")
                                                                    {
                                                                        labelData.Text = "";
                                                                        SetLabelData("", 0, 0);
                                                                        goto end;
                                                                    }
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgLines.Checked)
                                                            {
                                                                List<ClassMcgLine> pickedObjects = SelectLines(mcgData, px, py);
                                                                if (pickedObjects.Count == 0)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }

                                                                string information = "";
                                                                foreach (ClassMcgLine line in pickedObjects)
                                                                {
                                                                    information = line.GetFeatureInformation();
                                                                    ClassForms.formObjectDisplayFilter.SelectObjectClass(pickedObjects[0].acronym);
                                                                    SetLabelData(information, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                            else if (formObjectInformationPicker.pickMcgAreas.Checked)
                                                            {
                                                                List<ClassMcgArea> pickedObjects = SelectAreas(mcgData, px, py);
                                                                if (pickedObjects.Count > 0)
                                                                {
                                                                    ClassForms.formObjectDisplayFilter.SelectObjectClass(pickedObjects[0].acronym);

                                                                    String information = "";
                                                                    bool BFirst = true;
                                                                    foreach (ClassMcgArea mcgArea in pickedObjects)
                                                                    {
                                                                        if (mcgArea.acronym != "M_COVR" && mcgArea.acronym != "CTNARE")
                                                                        {
                                                                            information = mcgArea.GetFeatureInformation(BFirst);
                                                                            BFirst = false;
                                                                            information = information.Trim();
                                                                            SetLabelData(information, px, py);
                                                                            goto end;
                                                                        }
                                                                    }

                                                                    foreach (ClassMcgArea mcgArea in pickedObjects)
                                                                    {
                                                                        if (mcgArea.acronym == "CTNARE")
                                                                        {
                                                                            information = mcgArea.GetFeatureInformation(BFirst);
                                                                            BFirst = false;
                                                                            information = information.Trim();
                                                                            SetLabelData(information, px, py);
                                                                            goto end;
                                                                        }
                                                                    }

                                                                    foreach (ClassMcgArea mcgArea in pickedObjects)
                                                                    {
                                                                        if (mcgArea.acronym == "M_COVR")
                                                                        {
                                                                            information = mcgArea.GetFeatureInformation(BFirst);
                                                                            BFirst = false;
                                                                            information = information.Trim();
                                                                            SetLabelData(information, px, py);
                                                                            goto end;
                                                                        }
                                                                    }

                                                                    information = information.Trim();
                                                                    SetLabelData(information, px, py);
                                                                    goto end;

                                                                }

                                                                ClassMcgArea area = SelectArea(mcgData, px, py);
                                                                if (area == null)
                                                                {
                                                                    SetLabelData("", 0, 0);
                                                                    continue;
                                                                }
                                                                else
                                                                {
                                                                    if (CreateMcgFRID(area))
                                                                    {
                                                                        ClassForms.formObjects.SelectObject(chartName, mcgFRID);
                                                                    }
                                                                    ShowMcgLabel(area, px, py);
                                                                    goto end;
                                                                }
                                                            }
                                                        }
                                                    }

                                                    goto end;
                                                }
                                                else if (formObjectInformationPicker.buttonNCV.Checked)
                                                {
                                                    if (formObjectInformationPicker.pickNcvOff.Checked)
                                                        goto end;

                                                    if ((lat[0] <= -85.0) || (lat[0] >= 85.0))
                                                        goto end;

                                                    // world location
                                                    int scale = (int)MP.GetScale();
                                                    ClassTilePosition p = ClassTiles.WorldToTilePos(lat[0], lon[0], scale, false);

                                                    // NCV tile at tile position location
                                                    ClassNcvTile tile = ClassNcvTiles.GetTile((int)p.X, (int)p.Y, scale);
                                                    if (tile == null)
                                                    {
                                                        goto end;
                                                    }

                                                    Point pt = GetTilePlotLocation(lat[0], lon[0], scale);
                                                    int x = pt.X;
                                                    int y = pt.Y;
                                                    graphics.DrawRectangle(Pens.Red, x, y, 256, 256);

                                                    byte ux = (byte)(256d * (p.X - (int)p.X));
                                                    byte uy = (byte)(256d * (p.Y - (int)p.Y));

                                                    string information = "";

                                                    if (formObjectInformationPicker.pickNcvNodes.Checked)
                                                    {
                                                        try
                                                        {
                                                            foreach (ushort key in tile.NodesByID.Keys)
                                                            {
                                                                ClassNcvNode node = tile.NodesByID[key];
                                                                if (node.HitTest(ux, uy))
                                                                {
                                                                    node.Draw(graphics, x, y, W, H);
                                                                    SetImage(bitmap, true);

                                                                    information = String.Format("Node {0} {1}x {2}y", node.nid, node.x, node.y);
                                                                    information = information.Trim();
                                                                    break;
                                                                }
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCV sounding ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcvAreas.Checked)
                                                    {
                                                        try
                                                        {
                                                            ClassNcvArea area = null;
                                                            foreach (ClassNcvArea a in tile.Areas)
                                                            {
                                                                if (!ClassObjects.IsVisible(a.acronym))
                                                                    continue;
                                                                if (a.acronym == "M_COVR")
                                                                    continue;
                                                                if (a.acronym == "CTNARE")
                                                                    continue;

                                                                if (a.HitTest(ux, uy))
                                                                {
                                                                    area = a;
                                                                    break;
                                                                }
                                                            }
                                                            if (area != null)
                                                            {
                                                                area.Draw(graphics, x, y, W, H, true);
                                                                SetImage(bitmap, true);

                                                                information = area.GetFeatureInformation();
                                                                information = information.Trim();
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCV area ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcvLines.Checked)
                                                    {
                                                        try
                                                        {
                                                            foreach (ClassNcvLine line in tile.Lines)
                                                            {
                                                                if (!ClassObjects.IsVisible(line.acronym))
                                                                    continue;

                                                                if (line.HitTest(ux, uy))
                                                                {
                                                                    line.Draw(graphics, x, y, W, H, true);
                                                                    SetImage(bitmap, true);

                                                                    information = line.GetFeatureInformation();
                                                                    information = information.Trim();
                                                                    break;
                                                                }
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCV line ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcvPoints.Checked)
                                                    {
                                                        try
                                                        {
                                                            foreach (ClassNcvPoint point in tile.Points)
                                                            {
                                                                if (!ClassObjects.IsVisible(point.acronym))
                                                                    continue;

                                                                if (point.HitTest(ux, uy))
                                                                {
                                                                    point.Draw(graphics, x, y, W, H, true);
                                                                    SetImage(bitmap, true);

                                                                    information = point.GetFeatureInformation();
                                                                    information = information.Trim();
                                                                    break;
                                                                }
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCV point ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcvSoundings.Checked)
                                                    {
                                                        try
                                                        {
                                                            foreach (ClassNcvSounding sounding in tile.Soundings)
                                                            {
                                                                if (!ClassObjects.IsVisible("SOUNDG"))
                                                                    continue;

                                                                if (sounding.HitTest(ux, uy))
                                                                {
                                                                    sounding.Draw(graphics, x, y, W, H);
                                                                    SetImage(bitmap, true);

                                                                    information = sounding.GetFeatureInformation();
                                                                    information = information.Trim();
                                                                    break;
                                                                }
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCV sounding ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    goto end;
                                                }
                                                else if (formObjectInformationPicker.buttonNCO.Checked)
                                                {
                                                    if (formObjectInformationPicker.pickNcoOff.Checked)
                                                        goto end;

                                                    if ((lat[0] <= -85.0) || (lat[0] >= 85.0))
                                                        goto end;

                                                    // world location
                                                    int scale = (int)MP.GetScale();
                                                    float pickX = e.X;
                                                    float pickY = e.Y;

                                                    if (formObjectInformationPicker.pickNcoLines.Checked)
                                                    {
                                                        try
                                                        {
                                                            string information = "";

                                                            ClassNcoLine selectedLine = null;
                                                            foreach (ClassNcoLine line in NCO.LineList)
                                                            {
                                                                if (selectedLine != null)
                                                                    break;

                                                                if (!ClassObjects.IsVisible(line.acronym))
                                                                    continue;
                                                                if (scale < line.min)
                                                                    continue;
                                                                if (line.max < scale)
                                                                    continue;
                                                                if (line.Bounds.North < plotSouth)
                                                                    continue;
                                                                if (line.Bounds.South > plotNorth)
                                                                    continue;
                                                                if (line.Bounds.West > plotEast)
                                                                    continue;
                                                                if (line.Bounds.East < plotWest)
                                                                    continue;

                                                                ClassCoordinate c = line.SymbolCoordinate;
                                                                if (c != null)
                                                                {
                                                                    float cX = GetXfromLon(c.lon);
                                                                    float cY = GetYfromLat(c.lat);

                                                                    if ((cX >= pickX - 3) && (pickX + 3 >= cX))
                                                                    {
                                                                        if ((cY >= pickY - 3) && (pickY + 3 >= cY))
                                                                        {
                                                                            selectedLine = line;
                                                                            graphics.DrawEllipse(Pens.Orange, cX - 2, cY - 2, 4, 4);
                                                                            selectedLine.Draw(graphics, true);
                                                                            graphics.DrawEllipse(Pens.Red, cX - 3, cY - 3, 6, 6);
                                                                            graphics.DrawEllipse(Pens.Red, cX - 5, cY - 5, 10, 10);
                                                                            SetImage(bitmap, true);

                                                                            if (information == "")
                                                                                information = selectedLine.GetFeatureInformation();
                                                                            else
                                                                                information += selectedLine.GetFeatureInformation(false);
                                                                            if (!String.IsNullOrWhiteSpace(information.Trim()))
                                                                            {
                                                                                SetLabelData(information, px, py);
                                                                            }
                                                                            else
                                                                            {
                                                                                SetLabelData("", 0, 0);
                                                                            }
                                                                            selectedLine = null;
                                                                        }
                                                                    }
                                                                }

                                                                foreach (ClassCoordinate coordinate in line.Coordinates)
                                                                {
                                                                    float cX = GetXfromLon(coordinate.lon);
                                                                    float cY = GetYfromLat(coordinate.lat);

                                                                    if ((cX >= pickX - 3) && (pickX + 3 >= cX))
                                                                    {
                                                                        if ((cY >= pickY - 3) && (pickY + 3 >= cY))
                                                                        {
                                                                            selectedLine = line;
                                                                            break;
                                                                        }
                                                                    }
                                                                }
                                                            }

                                                            if (selectedLine != null)
                                                            {
                                                                // draw selected here
                                                                foreach (ClassCoordinate coordinate in selectedLine.Coordinates)
                                                                {
                                                                    float cX = GetXfromLon(coordinate.lon);
                                                                    float cY = GetYfromLat(coordinate.lat);
                                                                    graphics.DrawEllipse(Pens.Orange, cX - 2, cY - 2, 4, 4);
                                                                    if ((cX >= pickX - 3) && (pickX + 3 >= cX))
                                                                    {
                                                                        if ((cY >= pickY - 3) && (pickY + 3 >= cY))
                                                                        {
                                                                            selectedLine.Draw(graphics, true);
                                                                            graphics.DrawEllipse(Pens.Red, cX - 3, cY - 3, 6, 6);
                                                                            graphics.DrawEllipse(Pens.Red, cX - 5, cY - 5, 10, 10);
                                                                            SetImage(bitmap, true);

                                                                            if (information == "")
                                                                                information = selectedLine.GetFeatureInformation();
                                                                            else
                                                                                information += selectedLine.GetFeatureInformation(false);
                                                                            if (!String.IsNullOrWhiteSpace(information.Trim()))
                                                                            {
                                                                                SetLabelData(information, px, py);
                                                                                break;
                                                                            }
                                                                            else
                                                                            {
                                                                                SetLabelData("", 0, 0);
                                                                                break;
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCO line ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcoPoints.Checked)
                                                    {
                                                        try
                                                        {
                                                            string information = "";
                                                            foreach (ClassNcoPoint point in NCO.PointList)
                                                            {
                                                                if (!ClassObjects.IsVisible(point.acronym))
                                                                    continue;
                                                                if (scale < point.min)
                                                                    continue;
                                                                if (point.max < scale)
                                                                    continue;

                                                                float pX = GetXfromLon(point.PdLon);
                                                                float pY = GetYfromLat(point.PdLat);
                                                                if ((pX < pickX - 3) || (pickX + 3 < pX))
                                                                    continue;
                                                                if ((pY < pickY - 3) || (pickY + 3 < pY))
                                                                    continue;

                                                                graphics.DrawEllipse(Pens.Red, pX - 3, pY - 3, 6, 6);
                                                                SetImage(bitmap, true);
                                                                if (information == "")
                                                                    information = point.GetFeatureInformation();
                                                                else
                                                                    information += point.GetFeatureInformation(false);
                                                            }
                                                            if (!String.IsNullOrWhiteSpace(information.Trim()))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCO point ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcoSoundings.Checked)
                                                    {
                                                        try
                                                        {
                                                            string information = "";
                                                            int lineCount = 0;
                                                            foreach (ClassNcoSounding sounding in NCO.SoundingList)
                                                            {
                                                                if (!ClassObjects.IsVisible("SOUNDG"))
                                                                    continue;
                                                                if (scale < sounding.min)
                                                                    continue;
                                                                if (sounding.max < scale)
                                                                    continue;

                                                                float pX = GetXfromLon(sounding.lon);
                                                                float pY = GetYfromLat(sounding.lat);
                                                                if ((pX < pickX - 3) || (pickX + 3 < pX))
                                                                    continue;
                                                                if ((pY < pickY - 3) || (pickY + 3 < pY))
                                                                    continue;

                                                                graphics.DrawEllipse(Pens.Red, pX - 3, pY - 3, 6, 6);
                                                                SetImage(bitmap, true);
                                                                if (information == "")
                                                                    information = String.Format("SOUNDING depth {0:F1} meters\r\n", sounding.depth);
                                                                else
                                                                {
                                                                    information += String.Format(", depth {0:F1}", sounding.depth);
                                                                    ++lineCount;
                                                                    
                                                                    if( lineCount > 9)
                                                                    {
                                                                        information += "\r\n";
                                                                        lineCount = 0;
                                                                    }
                                                                    
                                                                }
                                                            }

                                                            if (!String.IsNullOrWhiteSpace(information.Trim()))
                                                            {
                                                                SetLabelData(information, px, py);
                                                            }
                                                            else
                                                            {
                                                                SetLabelData("", 0, 0);
                                                            }
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCO sounding ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }
                                                    }

                                                    if (formObjectInformationPicker.pickNcoCoverage.Checked)
                                                    {
                                                        try
                                                        {
                                                            string information = "";

                                                            foreach (string key in NCO.CoverageList.Keys)
                                                            {
                                                                ClassNcoCoverage coverageData = NCO.CoverageList[key];
                                                                if (coverageData.Coverage.Contains(lat[0], lon[0]))
                                                                {
                                                                    if (formNcoPlaces == null)
                                                                    {
                                                                        formNcoPlaces = new FormNcoPlaces();
                                                                    }
                                                                    formNcoPlaces.Select(NCO, key);
                                                                    SetLabelData(key, px, py);

                                                                    float x0 = GetXfromLon(coverageData.Coverage.West);
                                                                    float y0 = GetYfromLat(coverageData.Coverage.North);
                                                                    float x1 = GetXfromLon(coverageData.Coverage.East);
                                                                    float y1 = GetYfromLat(coverageData.Coverage.South);
                                                                    using (Pen pen = new Pen(System.Drawing.Color.Red, 3.0f))
                                                                    {
                                                                        graphics.DrawRectangle(pen, x0, y0, x1 - x0, y1 - y0);
                                                                    }

                                                                    SetImage(bitmap, true);
                                                                }
                                                            }

                                                            goto end;
                                                        }
                                                        catch (Exception exception)
                                                        {
                                                            Console.WriteLine("Check NCO sounding ... {0}\r\n{1}", exception.Message, exception.StackTrace);
                                                        }

                                                    }

                                                    goto end;
                                                }

                                                foreach (ClassImgData img in ClassIMG.ImgList)
                                                {
                                                    if (bTerminate)
                                                        goto end;
                                                    if (!img.visible)
                                                        continue;

                                                    if (formObjectInformationPicker.pickMarkNodes.Checked)
                                                    {
                                                        foreach (ClassPixelLatLonText pll in img.textList)
                                                        {
                                                            if (bTerminate)
                                                                goto end;
                                                            float pX = GetXfromLon(pll.lon);
                                                            float pY = GetYfromLat(pll.lat);
                                                            graphics.DrawRectangle(Pens.Orange, pX - 2, pY - 2, 5, 5);
                                                        }
                                                    }

                                                    foreach (ClassPixelLatLonRef reference in img.references)
                                                    {
                                                        if (bTerminate)
                                                            goto end;

                                                        mouseCoordinate.lat = reference.lat;
                                                        mouseCoordinate.lon = reference.lon;

                                                        mouseCoordinate.lat += img.yOffset;
                                                        mouseCoordinate.lon += img.xOffset;

                                                        ShowInformationPickerMarks(graphics, mouseCoordinate);

                                                        if ((mouseCoordinate.lat < latSouth) || (mouseCoordinate.lat > latNorth) || (mouseCoordinate.lon < lonWest) || (mouseCoordinate.lon > lonEast))
                                                            continue;

                                                        string information = String.Format("Reference ({0:F6},{1:F6})\r\nOffset to... ({2:F6},{3:F6})",
                                                            reference.lat, reference.lon, lat[0], lon[0]);

                                                        SetLabelData(information, px, py);
                                                        goto end;
                                                    }
                                                }

                                                foreach (ClassImgData img in ClassIMG.ImgList)
                                                {
                                                    if (bTerminate)
                                                        goto end;

                                                    if (!img.visible)
                                                        continue;

                                                    if (formObjectInformationPicker.pickMarkNodes.Checked)
                                                    {
                                                        foreach (ClassPixelLatLonText text in img.textList)
                                                        {
                                                            if (bTerminate)
                                                                goto end;
                                                            mouseCoordinate.lat = text.lat;
                                                            mouseCoordinate.lon = text.lon;
                                                            float pX = GetXfromLon(mouseCoordinate.lon);
                                                            float pY = GetYfromLat(mouseCoordinate.lat);
                                                            graphics.DrawRectangle(Pens.Orange, pX - 2, pY - 2, 5, 5);
                                                        }
                                                    }

                                                    foreach (ClassPixelLatLonText text in img.textList)
                                                    {
                                                        if (bTerminate)
                                                            goto end;

                                                        mouseCoordinate.lat = text.lat;
                                                        mouseCoordinate.lon = text.lon;

                                                        mouseCoordinate.lat += img.yOffset;
                                                        mouseCoordinate.lon += img.xOffset;

                                                        ShowInformationPickerMarks(graphics, mouseCoordinate);

                                                        if ((mouseCoordinate.lat < latSouth) || (mouseCoordinate.lat > latNorth) || (mouseCoordinate.lon < lonWest) || (mouseCoordinate.lon > lonEast))
                                                            continue;

                                                        SetLabelData(text.text, px, py);
                                                        goto end;
                                                    }
                                                }

                                                foreach (ClassRncData rnc in ClassRNC.RncList)
                                                {
                                                    if (bTerminate)
                                                        goto end;

                                                    if (!rnc.visible)
                                                        continue;

                                                    if (formObjectInformationPicker.pickMarkNodes.Checked)
                                                    {
                                                        foreach (ClassPixelLatLonText text in rnc.textList)
                                                        {
                                                            if (bTerminate)
                                                                goto end;

                                                            mouseCoordinate.lat = text.lat;
                                                            mouseCoordinate.lon = text.lon;

                                                            float pX = GetXfromLon(mouseCoordinate.lon);
                                                            float pY = GetYfromLat(mouseCoordinate.lat);
                                                            graphics.DrawRectangle(Pens.Orange, pX - 2, pY - 2, 5, 5);
                                                        }
                                                    }

                                                    foreach (ClassPixelLatLonRef reference in rnc.references)
                                                    {
                                                        if (bTerminate)
                                                            goto end;

                                                        mouseCoordinate.lat = reference.lat;
                                                        mouseCoordinate.lon = reference.lon;

                                                        mouseCoordinate.lat += rnc.yOffset;
                                                        mouseCoordinate.lon += rnc.xOffset;

                                                        ShowInformationPickerMarks(graphics, mouseCoordinate);

                                                        if ((mouseCoordinate.lat < latSouth) || (mouseCoordinate.lat > latNorth) || (mouseCoordinate.lon < lonWest) || (mouseCoordinate.lon > lonEast))
                                                            continue;

                                                        string information = String.Format("Reference ({0:F6},{1:F6})\r\nOffset to... ({2:F6},{3:F6})",
                                                            reference.lat, reference.lon, mouseCoordinate.lat, mouseCoordinate.lon);

                                                        SetLabelData(information, px, py);

                                                        goto end;
                                                    }
                                                }

                                                foreach (ClassRncData rnc in ClassRNC.RncList)
                                                {
                                                    if (bTerminate)
                                                        goto end;

                                                    if (!rnc.visible)
                                                        continue;

                                                    if (formObjectInformationPicker.pickMarkNodes.Checked)
                                                    {
                                                        foreach (ClassPixelLatLonText text in rnc.textList)
                                                        {
                                                            if (bTerminate)
                                                                goto end;

                                                            mouseCoordinate.lat = text.lat;
                                                            mouseCoordinate.lon = text.lon;

                                                            float pX = GetXfromLon(mouseCoordinate.lon);
                                                            float pY = GetYfromLat(mouseCoordinate.lat);
                                                            graphics.DrawRectangle(Pens.Orange, pX - 2, pY - 2, 5, 5);
                                                        }
                                                    }

                                                    foreach (ClassPixelLatLonText text in rnc.textList)
                                                    {
                                                        if (bTerminate)
                                                            goto end;

                                                        mouseCoordinate.lat = text.lat;
                                                        mouseCoordinate.lon = text.lon;

                                                        mouseCoordinate.lat += rnc.yOffset;
                                                        mouseCoordinate.lon += rnc.xOffset;

                                                        ShowInformationPickerMarks(graphics, mouseCoordinate);

                                                        if ((mouseCoordinate.lat < latSouth) || (mouseCoordinate.lat > latNorth) || (mouseCoordinate.lon < lonWest) || (mouseCoordinate.lon > lonEast))
                                                            continue;

                                                        SetLabelData(text.text, px, py);
                                                        goto end;
                                                    }
                                                }
                                            }

                                            ClassForms.formObjects.SelectObject("", null);
                                            SetLabelData("", 0, 0);
                                            SetImage(bitmap, true);
                                        }
                                    }
                                }
                                else if ((selectedWaypoint = GetWaypoint(px, py)) != null)
                                {
                                    string v = String.Format("Waypoint {0}\r\n{1:F6}, {2:F6}\r\n{3}\r\n{4}", selectedWaypoint.name, selectedWaypoint.lat, selectedWaypoint.lon, selectedWaypoint.desc, selectedWaypoint.cmt);
                                    SetLabelData(v, px, py);
                                }
                                else if (bSelectTileRectangle)
                                {
                                    SetLabelData("Select\r\nTiles", px, py);
                                }
                                else if (bTileCacheSelectionRectangleCreate)
                                {
                                    SetLabelData("Select\r\nTiles", px, py);
                                }
                                else if (tileCoastlineSegmentAdd.Checked)
                                {
                                    SetLabelData("Select Add\r\nSegments", px, py);
                                }
                                else if (tileCoastlineSegmentRemove.Checked)
                                {
                                    SetLabelData("Select Remove\r\nPoints", px, py);
                                }
                                else if (menuImgMakeRectangle.Checked)
                                {
                                    SetLabelData("Clipping\r\nrectangle", px, py);
                                }
                                else if (menuImgMakePolygon.Checked)
                                {
                                    SetLabelData("Clipping\r\npolygon", px, py);
                                }
                                else if (ClassForms.formNamedLocation.buttonAdd.Checked)
                                {
                                    SetLabelData("Named Locations:\r\nTo add point,\r\nClick mouse.", px, py);
                                }
                                else if (ClassForms.formNamedLocation.buttonSelectMarks.Checked)
                                {
                                    ClassForms.formNamedLocation.SelectEntry(latNorth, lonWest, latSouth, lonEast);
                                    if (ClassForms.formNamedLocation.IsSelected())
                                    {
                                        string locationName = ClassForms.formNamedLocation.GetSelectedLocationName();
                                        if (String.IsNullOrWhiteSpace(locationName))
                                        {
                                            SetLabelData("Named Location\r\nSELECTED.", px, py);
                                        }
                                        else
                                        {
                                            SetLabelData(String.Format("Named Location\r\n{0}\r\nSELECTED.", locationName), px, py);
                                        }
                                    }
                                    else
                                    {
                                        SetLabelData("Named Locations\r\nSelect a mark.", px, py);
                                    }
                                }
                                else if (ClassForms.formNamedLocation.buttonMoveLatLon.Checked)
                                {
                                    ClassForms.formNamedLocation.SelectEntry(latNorth, lonWest, latSouth, lonEast);
                                    if (ClassForms.formNamedLocation.IsSelected())
                                    {
                                        SetLabelData("Named locations\r\nDrag mark.", px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("Named locations\r\nSelect mark.", px, py);
                                    }
                                }
                                else if (ClassForms.formNamedLocation.buttonMark.Checked)
                                {
                                    string locationName = ClassForms.formNamedLocation.GetLocationName(latNorth, lonWest, latSouth, lonEast);
                                    if (!String.IsNullOrWhiteSpace(locationName))
                                    {
                                        SetLabelData(String.Format("Named Location\r\n{0}", locationName), px, py);
                                    }
                                }
                                else if (plot.ContextMenuStrip == contextCM93 && !ClassForms.formCM93toMCG.IsBusy())
                                {
                                    ClassCM93.selectedCM93Cell = null;
                                    hiddenCells.Clear();

                                    foreach (string key in ClassCM93.CoverageList.Keys)
                                    {
                                        DoPendingEvents();

                                        if (bTerminate)
                                            goto end;

                                        ClassCM93Coverage coverage = ClassCM93.CoverageList[key];

                                        if (coverage.coverage.Contains(lat[0], lon[0]))
                                        {
                                            ClassForms.formCM93toMCG.SelectRow(coverage);
                                            ClassCM93.selectedCM93Cell = coverage;
                                            DrawCM93Coverage(coverage, true, false);
                                        }
                                    }

                                    foreach (string key in ClassCM93.CoverageList.Keys)
                                    {
                                        DoPendingEvents();

                                        if (bTerminate)
                                            goto end;

                                        ClassCM93Coverage coverage = ClassCM93.CoverageList[key];

                                        if (hiddenCells.Contains(coverage))
                                            continue;

                                        if (!coverage.coverage.Contains(lat[0], lon[0]))
                                            continue;

                                        if (String.IsNullOrWhiteSpace(coverage.cellname))
                                            continue;

                                        hiddenCells.Add(coverage);
                                    }

                                    if (hiddenCells.Count > 1)
                                    {
                                        SetLabelData("CM93\r\nselect\r\ncells " + hiddenCells.Count.ToString(), px, py);
                                    }
                                    else if (ClassCM93.selectedCM93Cell != null)
                                    {
                                        string v = "";
                                        if (ClassCM93.selectedCM93Cell.selected)
                                        {
                                            v += "\r\nselected";
                                        }
                                        else
                                        {
                                            v += "\r\nselect";
                                        }

                                        if (ClassCM93.selectedCM93Cell.converted)
                                        {
                                            v += "\r\nconverted";
                                        }

                                        SetLabelData(String.Format("CM93{0}", v), px, py);
                                    }
                                    else
                                    {
                                        SetLabelData("CM93\r\nselect", px, py);
                                    }
                                }
                                else
                                {
                                    if( ClassForms.formGpsFixData.checkBoxAveragePosition.Checked 
                                        && ClassGPS.BEnabled 
                                        && !ClassGPS.bSimulating )
                                    {
                                        ClassCoordinate averageLocation = ClassGPS.GetAveragePosition();
                                        float averageDisplay_X = GetXfromLon(averageLocation.lon);
                                        float averageDisplay_Y = GetYfromLat(averageLocation.lat);
                                        if ((px - 6 < averageDisplay_X) && (averageDisplay_X < px + 6) &&
                                            (py - 1 < averageDisplay_Y) && (averageDisplay_Y < py + 6))
                                        {
                                            SetLabelData("GPS\r\naverage\r\nstatic position", px, py);
                                            goto end;
                                        }
                                    }

                                    if( ClassForms.formMcgEditor.Visible)
                                    {
                                        if ((ClassForms.formMcgEditor.buttonNone.Checked) || (ClassForms.formMcgEditor.buttonAdministration.Checked))
                                        {
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonCoverage.Checked)
                                        {
                                            ClassMcgData mcgData = ClassForms.formMcgEditor.GetMCG();
                                            if (mcgData == null) goto end;
                                            ClassRectangleLatLon c = mcgData.coverage;
                                            if(!ClassRectangles.IsValidRectangle(c, "ChkPnt31"))
                                            {
                                                SetLabelData("MCG edit\r\ncoverage", px, py);
                                                goto end;
                                            }
                                            else
                                            {
                                                SetLabelData("MCG edit\r\ndefine coverage", px, py);
                                                goto end;
                                            }
                                        }

                                        ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
                                        if (boundary == null) goto end;

                                        if (!boundary.Defined())
                                        {
                                            if (boundary.CanClose())
                                            {
                                                SetLabelData("MCG edit\r\nboundary not closed", px, py);
                                                goto end;
                                            }
                                            else
                                            {
                                                SetLabelData("MCG edit\r\ncreate boundary", px, py);
                                                goto end;
                                            }
                                        }

                                        if (boundary.PointInPolygon(lat[0], lon[0], false) == false)
                                        {
                                            goto end;
                                        }

                                        ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
                                        if ( mcg == null) goto end;

                                        //annotate interest points from file data
                                        string baseMetaData = GetMcgEditMouseText(mcg, px, py);
                                        DrawMcgEditObjects();

                                        if (ClassForms.formMcgEditor.buttonNodes.Checked)
                                        {
                                            if (mcgSelectedNode == null)
                                                baseMetaData = "MCG edit\r\nany node ";
                                            else
                                                baseMetaData = String.Format("MCG edit\r\nNODE {0} selected\r\n", mcgSelectedNode.nid);

                                            // only select the features already underlying the selected node...
                                            ClassMcgNode point = SelectNode(px, py);
                                            if (mcgSelectedNode != null && point != mcgSelectedNode)
                                            {
                                                SetLabelData(baseMetaData + "not on node", px, py);
                                                goto end;
                                            }

                                            if (mcgNodeMove.Checked)
                                            {
                                                SetLabelData(baseMetaData + "Drag", px, py);
                                                goto end;
                                            }
                                            else if (mcgNodeMove45.Checked)
                                            {
                                                SetLabelData(baseMetaData + "Drag 45", px, py);
                                                goto end;
                                            }
                                            else if (mcgNodeMoveNS.Checked)
                                            {
                                                SetLabelData(baseMetaData + "Drag NS", px, py);
                                                goto end;
                                            }
                                            else if (mcgNodeMoveWE.Checked)
                                            {
                                                SetLabelData(baseMetaData + "Drag WE", px, py);
                                                goto end;
                                            }

                                            if (mcg != null)
                                            {
                                                point = SelectNode(mcg, px, py);
                                            }
                                            if ( point == null)
                                            {
                                                SetLabelData(baseMetaData, px, py);
                                                goto end;
                                            }

                                            SetLabelData(String.Format("MCG edit\r\nNODE {0}\r\n", point.nid), px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonChains.Checked)
                                        {

                                            SetLabelData(baseMetaData, px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonBoundary.Checked)
                                        {
                                            ClassMcgNode node = boundary.SelectNode(MP, px, py, W, H);
                                            if (node == null)
                                            {
                                                if (mcgBoundaryAppend.Checked)
                                                {
                                                    if (mcgSelectedBoundaryNode != null)
                                                    {
                                                        SetLabelData(baseMetaData + "\r\nappend after node " + mcgSelectedBoundaryNode.nid.ToString(), px, py);
                                                        goto end;
                                                    }
                                                    else if (!boundary.IsClosed())
                                                    {
                                                        SetLabelData(baseMetaData + "\r\nappend node", px, py);
                                                        goto end;
                                                    }
                                                    else
                                                    {
                                                        mcgBoundaryAppend.Checked = false;
                                                        goto end;
                                                    }
                                                }

                                                SetLabelData(baseMetaData, px, py);
                                                goto end;
                                            }

                                            SetLabelData(baseMetaData + "\r\nNODE " + node.nid.ToString(), px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonSoundings.Checked)
                                        {
                                            SetLabelData(baseMetaData, px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonPoints.Checked)
                                        {
                                            SetLabelData(baseMetaData, px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonLines.Checked)
                                        {
                                            SetLabelData(baseMetaData, px, py);
                                            goto end;
                                        }
                                        else if (ClassForms.formMcgEditor.buttonAreas.Checked)
                                        {
                                            SetLabelData(baseMetaData, px, py);
                                            goto end;
                                        }
                                    }

                                    ClassRectangleLatLon old = selectedChartRectangle;
                                    RectangleType rt = GetRectangleType();

                                    if (menuEncDrawRectangles.Checked)
                                    {
                                        selectedChartType = ChartType.ENC;
                                        ClassRectangleLatLon chartRectangle = GetChartRectangle(MasterEncChartCatalogue, selectedChartType, rt, lat[0], lon[0]);
                                        SetSelectedChartRectangle(chartRectangle);
                                    }
                                    else
                                    if (menuMcgDrawRectangles.Checked)
                                    {
                                        selectedChartType = ChartType.MCG;
                                        ClassRectangleLatLon chartRectangle = GetChartRectangle(MasterMcgChartCatalogue, selectedChartType, rt, lat[0], lon[0]);
                                        SetSelectedChartRectangle(chartRectangle);
                                    }
                                    else
                                    if (menuRncDrawRectangles.Checked)
                                    {
                                        selectedChartType = ChartType.RNC;
                                        ClassRectangleLatLon chartRectangle = GetChartRectangle(MasterRncChartCatalogue, selectedChartType, rt, lat[0], lon[0]);
                                        SetSelectedChartRectangle(chartRectangle);
                                    }
                                    else
                                    if (menuImgDrawRectangles.Checked)
                                    {
                                        selectedChartType = ChartType.IMG;
                                        ClassRectangleLatLon chartRectangle = GetChartRectangle(MasterImgChartCatalogue, selectedChartType, rt, lat[0], lon[0]);
                                        SetSelectedChartRectangle(chartRectangle);
                                    }
                                    else
                                    {
                                        if ((selectedChartRectangle == null) && (old != null))
                                            ShouldDrawNewOverlay();

                                        SetLabelData("", 0, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }

        end:;
            }
            finally
            {
                bMouseMoveBusy = false;
            }
        }
    }
}

/*
 * Handles a mouse button release on the chart plot and turns it into at most one edit or tool
 * action, chosen from the released button and from the menu items, flags and tool forms that are
 * active. Right releases close a clipping polygon or open the chart rectangle actions. Left
 * releases pass through an ordered series of checks: vessel symbol, AIS simulator, polygon
 * vertices, centering, named locations, NCI tiles and the IMG rectangle. After those comes a
 * switch on the NCO mode whose default case holds zoom rectangles, chart alignment, target
 * tracking, range rings, routes, tracers and MCG editing. The first matching check acts and
 * usually returns, so the order of checks decides which mode wins when several are set. The
 * handler shares plotMouseBD (only read here), plotMouseBU (stored here), the NCO and MCG
 * selection and copy fields, and one-shot flags such as bZoomIn with the rest of the form.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
   public partial class FormMarinePlotter : Form
   {
      /// <summary>
      /// Receives the release position in plot pixels through e.Location, e.X and e.Y, and converts
      /// them with GetLatFromY and GetLonFromX whenever a geographic position is needed. Nearly
      /// every branch ends with a return or a break, so at most one action runs per release. The
      /// exceptions are the CM93 cell selection and the MCG node move completion, which fall
      /// through to later checks.
      /// </summary>
      private void Plot_MouseUp(object sender, MouseEventArgs e)
      {
         // A release that reports more than one click returns at once, before plotMouseDown is
         // cleared, so none of the actions below run for it and the pressed state is left as it
         // was.
         if (e.Clicks > 1) return;

         // The pressed state is cleared before any of the early returns below. Every single-click
         // release therefore ends it, even when no action follows.
         plotMouseDown = false;

         // Cancel North Up if dragging.
         if (menuNorthUpPosition.Checked)
         {
            // While North Up is checked, a release only unchecks it and refreshes the plot. The
            // event is consumed, so no click action runs on the same release that ends North Up.
            menuNorthUpPosition.Checked = false;
            plot.Refresh();
            return;
         }
         // Any positive selectedPlotOrientation blocks every action below, the right-button ones
         // included. Only zero or a negative value lets the click through to the checks that
         // follow.
         if (selectedPlotOrientation > 0) return;

         // Draw pixel coordinates at mouse point.
         Point mouseUp = e.Location;
         // plotMouseBU keeps the release point for the centering, IMG rectangle and zoom rectangle
         // steps, which pair it with plotMouseBD, the press point. Both are in plot pixels, not
         // coordinates.
         plotMouseBU = mouseUp;

         // Builds a hit box for picking objects: a 12-pixel square around the release. For a
         // release at (100, 200), latMax comes from y 194, latMin from y 206, lonMin from x 94 and
         // lonMax from x 106. These four bounds feed the vessel test, the NCO selection helpers
         // and the tracking Find calls. The zoom rectangle step later overwrites them with the
         // dragged rectangle's bounds.
         double latMax = GetLatFromY(mouseUp.Y - 6);
         double latMin = GetLatFromY(mouseUp.Y + 6);
         double lonMin = GetLonFromX(mouseUp.X - 6);
         double lonMax = GetLonFromX(mouseUp.X + 6);

         // The middle button triggers nothing. It returns only after the North Up and orientation
         // checks and after the hit box is computed, so those side effects still apply to it.
         if (e.Button == MouseButtons.Middle) return;

         // ------------------------------------------------
         // Process the right button up action . . .
         // ------------------------------------------------
         if (e.Button == MouseButtons.Right)
         {
            // ------------------------------
            // 1. Is this an end-of-polygon operation?
            // ------------------------------
            if (menuImgMakePolygon.Checked)
            {
               // The menu is closed and the form refreshed before the vertex count is checked. The
               // context menu is therefore dismissed even when the polygon is refused.
               contextMenuStrip.Close();
               Refresh();

               // Fewer than three vertices cannot enclose an area. ClippingPointList is not
               // cleared on this path, so the user can go on adding vertices with left clicks and
               // then right-click again to close the polygon.
               if (ClippingPointList.Count < 3)
               {
                  MessageBox.Show(this, "The polygon must have at least three points.", "Could not make the clipping region polygon");
                  return;
               }

               // Only the first entry of ClassIMG.ImgList receives the polygon. Its previous
               // polyList is discarded before the new vertices are converted and added.
               ClassImgData data = ClassIMG.ImgList[0];
               data.polyList.Clear();

               // The vertices were stored as plot pixels by earlier left clicks. Each is converted
               // here with the view in effect at the closing right-click, in the order the clicks
               // were made.
               foreach (Point point in ClippingPointList)
               {
                  double latP = GetLatFromY(point.Y);
                  double lonP = GetLonFromX(point.X);
                  data.polyList.Add(new ClassCoordinate(latP, lonP));
               }
               // The pixel list is emptied only after a successful conversion, leaving it ready
               // for the next polygon.
               ClippingPointList.Clear();

               // Marking the data clip-modified and requesting both a redraw and a reclip is the
               // same finish used by the left-button IMG rectangle step. Both ways of defining a
               // clipping region therefore end identically.
               data.bClipModified = true;
               ShouldRedraw();
               ShouldReclip();
               return;
            }

            // --------------------------------------------------------------------
            // 2. Skip the object selection operation if an object has been selected,
            // otherwise if nothing is selected and this is a click of the
            // right mouse button, select the object.
            // --------------------------------------------------------------------
            // If sounding has been selected then skip the following.
            if (ncoSelectedSounding != null) return;
            // If points have been selected then skip the following.
            if (ncoSelectedPoints.Count > 0) return;
            // If line has been selected then skip the following.
            if (ncoSelectedLine != null) return;

            // --------------------------------------------------------------------
            // 3. If any of the menuCharts has been selected
            // --------------------------------------------------------------------
            //  a. menuEncDrawRectangles - Display editor rectangles
            //  b. menuMcgDrawRectangles - Display editor rectangles
            //  c. menuRncDrawRectangles - Display editor rectangles
            //  d. menuImgDrawRectangles - Show IMG rectangles
            if (
               menuEncDrawRectangles.Checked ||
               menuMcgDrawRectangles.Checked ||
               menuRncDrawRectangles.Checked ||
               menuImgDrawRectangles.Checked)
            {
               // Reached only while one of the four rectangle overlays is shown. The exact release
               // point, not the 12-pixel hit box, is used to look up the chart rectangles.
               double latC = GetLatFromY(mouseUp.Y);
               double lonC = GetLonFromX(mouseUp.X);

               // The action chooser opens only when GetDrawRectangleInfo returns true and
               // ChooseChartActionList has entries. In any other case the right-button release
               // ends with no action, because the left-button block below does not run for the
               // right button.
               if (GetDrawRectangleInfo(latC, lonC))
               {
                  if (ChooseChartActionList.Count > 0)
                  {
                     DrawRectangleActionSelection();
                     return;
                  }
               }
            }
         }

         // ------------------------------------------------
         // Right-button up is processed; next process
         // other actions or return if the right button is up.
         // ------------------------------------------------

         // ------------------------------
         // Process the left button up action
         // ------------------------------
         if (e.Button == MouseButtons.Left)
         {
            // -------------------------
            // 1. Is this the vessel symbol?
            // -------------------------
            // 
            // Left-button up on vessel symbol opens the vessel settings form
            // overriding other actions.
            //
            if (latMin <= ClassGPS.latFix && ClassGPS.latFix <= latMax && lonMin <= ClassGPS.lonFix && ClassGPS.lonFix <= lonMax)
            {
               // Reached when the GPS fix lies inside the hit box. A minimized settings form is
               // restored to Normal first, then activated and shown, so the form comes forward
               // whether it was hidden, minimized or behind other windows. This step overrides
               // every later left-button action.
               if (ClassForms.formVesselSettings.WindowState == FormWindowState.Minimized)
                  ClassForms.formVesselSettings.WindowState = FormWindowState.Normal;
               ClassForms.formVesselSettings.Activate();
               ClassForms.formVesselSettings.Show();
               return;
            }

            // -------------------------
            // 2. Is this an update of the AIS simulator latitude or longitude?
            // -------------------------
            if (bAisSimulatorLatLon)
            {
               // bAisSimulatorLatLon is a one-shot request. It is cleared first and the simulated
               // object then takes the release position, so only the first left click after the
               // request moves the object.
               bAisSimulatorLatLon = false;
               aisSimulatorObject.lat = GetLatFromY(e.Y);
               aisSimulatorObject.lon = GetLonFromX(e.X);
               return;
            }

            // -------------------------
            // 3. Is this an update of the AIS simulator route?
            // -------------------------
            //  - EditAisSimulatorVesselRouteEnabled \ FormMarinePlot.AisSimulator.cs
            if (EditAisSimulatorVesselRouteEnabled)
            {
               // Route editing needs an open simulator editor. When there is none the click ends
               // here with no effect, and EditAisSimulatorVesselRouteEnabled stays set for later
               // clicks.
               FormAisSimulatorEditor editor = ClassForms.formAisSimulator.GetEditor();
               if (editor == null) return;
               double latSim = GetLatFromY(e.Y);
               double lonSim = GetLonFromX(e.X);

               // Select from route.
               if (editor.menuSelectRoutePoint.Checked)
               {
                  int iLat, iLon;
                  // SelectRoutePoint searches near the clicked position and reports indices
                  // through iLat and iLon. Only a successful find marks the point, but the click
                  // ends either way.
                  if (editor.SelectRoutePoint(latSim, lonSim, out iLat, out iLon))
                  {
                     MarkSelectedRoutePoint(iLat, iLon);
                  }
                  return;
               }

               // Append, insert and move all need editor.data. Route point selection above does
               // not, so selection still works when data is null.
               if (editor.data == null) return;

               // Append, insert, or move.
               if (editor.menuAppendRoutePoints.Checked)
               {
                  // The three menu checks are tested in this order, so if more than one is
                  // checked, append wins over insert and insert over move. Append and insert stay
                  // checked, letting each further click add another point.
                  editor.AppendRoutePoint(new ClassRoutePoint(latSim, lonSim));
               }
               else if (editor.menuInsertRoutePoints.Checked)
               {
                  editor.InsertRoutePoint(new ClassRoutePoint(latSim, lonSim));
               }
               else if (editor.menuMoveRoutePoints.Checked)
               {
                  // Move is one-shot: its check is cleared before the point is moved, so the next
                  // click no longer moves a point unless the menu is checked again.
                  editor.menuMoveRoutePoints.Checked = false;
                  editor.MoveRoutePoint(latSim, lonSim);
               }

               return;
            }

            // ------------------------------
            // 4. Is this an OPTION:\MAKE\POLYGON action?
            // ------------------------------
            if (menuImgMakePolygon.Checked)
            {
               // While the polygon option is checked, each left click only stores a vertex in plot
               // pixels. The right-button release converts these vertices and closes the polygon.
               ClippingPointList.Add(new Point(mouseUp.X, mouseUp.Y));
               return;
            }

            // ------------------------------
            // 5. Is this the plot centering operation (AISV2)?
            // ------------------------------
            if (bMoveCenterPoint)
            {
               // Centering is one-shot: the flag is cleared first. A release at the exact press
               // point returns without changing the center.
               bMoveCenterPoint = false;
               Point ptDownC = plotMouseBD;
               Point ptUpC = plotMouseBU;
               if (ptDownC == ptUpC) return;
               // The new center is press minus release plus the plot middle. With W 800 and H 600,
               // a press at (300, 200) and a release at (350, 260) give an offset of (-50, -60)
               // and a center pixel of (350, 240). Dragging the chart right and down moves the
               // view center left and up by the same amount, so the chart follows the pointer.
               Point ptC = new Point(ptDownC.X - ptUpC.X, ptDownC.Y - ptUpC.Y);
               ptC.X += W / 2;
               ptC.Y += H / 2;
               double latC = GetLatFromY(ptC.Y);
               double lonC = GetLonFromX(ptC.X);
               // The derived longitude is clamped to the range -360 to +180 before it is given to
               // SetCenter. ShouldTerminate(false) is then called ahead of the center change and
               // the redraw request.
               if (lonC < -360) lonC = -360;
               if (lonC > +180) lonC = +180;
               ShouldTerminate(false);
               SetCenter(latC, lonC, true);
               ShouldRedraw();
               return;
            }

            // ------------------------------
            // 6. Are named location actions enabled?
            // ------------------------------
            if (ClassForms.formNamedLocation.buttonAdd.Checked)
            {
               // The three named location buttons are tested in a fixed order: add, select marks,
               // then move. The first checked button takes the click. None of the helpers is given
               // the position as an argument.
               NamedLocationsAdd();
               return;
            }
            if (ClassForms.formNamedLocation.buttonSelectMarks.Checked)
            {
               NamedLocationsDelete();
               return;
            }
            if (ClassForms.formNamedLocation.buttonMoveLatLon.Checked)
            {
               NamedLocationsMove();
               return;
            }

            // ------------------------------
            // 7. Are NCI cache or and edit tile actions enabled?
            // ------------------------------
            if (ClassForms.formNciTileCache.SelectTileLocations())
            {
               // The tile cache form is open and a tile location action is active.

               // Check.
               int scale = (int)MP.GetScale();

               // Reject if no match.
               decimal selectedLevel = ClassForms.formNciTileCache.numericLevel.Value;
               // The tile level must equal the plot scale. MP.GetScale() is cast to int, which
               // drops any fraction, and the result is compared with the decimal numericLevel. On
               // a mismatch the user is told and nothing is selected, while panning and zooming
               // remain available to reach the matching scale.
               if (scale != selectedLevel)
               {
                  MessageBox.Show(this,
                     "The plot scale does not match the NCI tile cache scale.\r\n\r\nYou can pan and zoom the plot to find the tile selection locations; however, when you select the tiles, the plot scale must match the tile processing level of the NCI Tile Cache form.", "Could not select the tile location");

                  return;
               }

               // Disable rectangle and single action after a tile location is selected.
               menuNciSelectAndEditTile.Checked = false;
               // Once a tile is chosen through the cache form, the single select-and-edit menu is
               // both unchecked and disabled. It therefore cannot compete for the following clicks
               // while the cache form's tile action is active.
               menuNciSelectAndEditTile.Enabled = false;

               // Select a tile location.
               ClassTiles.SelectTileLocation(mouseUp.X, mouseUp.Y, scale);

               // Update and redraw.
               ClassForms.formNciTileCache.UpdateSelections();
               // The cache form refreshes its selection list before the overlay redraw is
               // requested, and the click then ends.
               ShouldDrawNewOverlay();

               return;
            }

            // Without the cache form's tile action, the select-and-edit menu handles the click on
            // its own. It selects the tile under the click at the current scale, redraws the
            // overlay and opens that tile in the editor. The menu stays checked, so each later
            // click repeats this.
            if (menuNciSelectAndEditTile.Checked)
            {
               // Select a tile location.
               int scale = (int)MP.GetScale();
               // The tile location is selected in pixels. The tile passed to the editor is derived
               // from the click's latitude and longitude at the same integer scale.
               ClassTiles.SelectTileLocation(mouseUp.X, mouseUp.Y, scale);
               ShouldDrawNewOverlay();
               // The clicked tile opens in the NCI tile editor.
               NciEditTile(new ClassTileLocation(ClassTiles.WorldToTilePos(GetLatFromY(mouseUp.Y), GetLonFromX(mouseUp.X), scale, false), scale));

               return;
            }

            // ------------------------------
            // 8. Are we creating a CM93 IMG clipping rectangle?
            // ------------------------------
            if (menuImgMakeRectangle.Checked)
            {
               // The IMG rectangle definition only works with
               // a cell with no clipping rectangle, so ignore
               // this operation if there are multiple IMG cells.
               if (ClassIMG.ImgList.Count != 1) return;

               // bZoomIn is cleared so that the same drag is not also treated as a zoom rectangle.
               // The corners come from the press point plotMouseBD and the release point
               // plotMouseBU, converted with the current view.
               bZoomIn = false;
               double latS = GetLatFromY(plotMouseBD.Y);
               double lonS = GetLonFromX(plotMouseBD.X);
               double latN = GetLatFromY(plotMouseBU.Y);
               double lonN = GetLonFromX(plotMouseBU.X);

               ClassImgData img = ClassIMG.ImgList[0];

               // The old polygon is replaced by four corners listed around the rectangle, so
               // consecutive entries share a side. A press at lat 10, lon 20 and a release at lat
               // 11, lon 21 give (10, 20), (10, 21), (11, 21), (11, 20).
               img.polyList.Clear();

               img.polyList.Add(new ClassCoordinate(latS, lonS));
               img.polyList.Add(new ClassCoordinate(latS, lonN));
               img.polyList.Add(new ClassCoordinate(latN, lonN));
               img.polyList.Add(new ClassCoordinate(latN, lonS));

               img.bClipModified = true;
               ShouldRedraw();
               ShouldReclip();
               return;
            }

            // --------------------------------------------------------
            // Process left button click for NCO Marks . . .
            // This depends on the mouse mode (Tools\Nco Tools\Mark Editor).
            // --------------------------------------------------------
            double latM; double lonM;
            FormNcoObjects ncoform;
            // The mode set in the NCO mark editor picks the action. Each listed case ends the
            // handler after its work. The default case holds every remaining click action that
            // does not depend on an NCO mode.
            switch (NCO.NcoMode)
            {
               // ------------------------------
               // 9. Add a sounding to the list?
               // ------------------------------
               case NCOMODE.AddSounding:
                  // A dialog is opened at the click position for a new sounding. The sounding is
                  // added only on OK, but the plot is redrawn either way and the dialog is
                  // disposed once it closes.
                  latM = GetLatFromY(e.Y);
                  lonM = GetLonFromX(e.X);
                  ncoform = new FormNcoObjects();
                  ncoform.SetData(NCO, NCO.NcoMode, latM, lonM);
                  if (ncoform.ShowDialog(this) == DialogResult.OK)
                  {
                     ClassNcoSounding sounding = ncoform.GetSounding();
                     NCO.AddToSoundings(sounding);
                     ShouldRedraw();
                  }
                  else
                  {
                     ShouldRedraw();
                  }
                  ncoform.Dispose();
                  break;

               // ------------------------------
               // 10. Add a point to the list?
               // ------------------------------
               case NCOMODE.AddPoint:
                  latM = GetLatFromY(e.Y);
                  lonM = GetLonFromX(e.X);
                  ncoform = new FormNcoObjects();
                  ncoform.SetData(NCO, NCO.NcoMode, latM, lonM);
                  // This loop lets one click add a point and then, when ncoform.AddLight is set
                  // and the user answers Yes, reopen the same dialog with LIGHTS and COLOUR
                  // selected. The light is added at the same position. The loop ends on any result
                  // other than OK, on No, or when AddLight is false.
                  while (true)
                  {
                     if (ncoform.ShowDialog(this) != DialogResult.OK) break;
                     ClassNcoPoint point = ncoform.GetPoint();
                     NCO.AddToPoints(point);
                     ShouldRedraw();

                     // If this was a NIP light with one of the 
                     // symbols then suggest and add to autofill.
                     if (ncoform.AddLight)
                     {
                        if (MessageBox.Show(this, "Do you want to add a light?", "Option: Add a light", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) break;
                        ncoform.Select("LIGHTS", "COLOUR");
                     }
                     else
                     {
                        break;
                     }
                  }
                  ncoform.Dispose();
                  break;

               // ------------------------------
               // 11. Add a line to the list?
               // ------------------------------
               case NCOMODE.AddLine:
                  try
                  {
                     // NcoGetLineCoordinate turns the click into a coordinate or returns null, and
                     // nothing is appended for null. Any exception clears every collected line
                     // coordinate, so the line must be started again from its first point.
                     ClassCoordinate coor = NcoGetLineCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     NCO.LineCoordinatesAppend(coor);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this, ex.Message, "Could not create the line.");
                     NCO.LineCoordinatesClear();
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 12. Add an area to the list?
               // ------------------------------
               case NCOMODE.AddArea:
                  try
                  {
                     // Same flow as the line case, for area coordinates. An exception clears the
                     // whole area being built.
                     ClassCoordinate coor = NcoGetAreaCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     NCO.AreaCoordinatesAppend(coor);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this, ex.Message, "Could not create the area.");
                     NCO.AreaCoordinatesClear();
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 13. Edit coverage of deletion?
               // ------------------------------
               case NCOMODE.EditCoverageDelete:
                  // Only the first coverage whose rectangle is marked Selected is removed. The
                  // loop stops right after the Remove, so at most one coverage goes per click and
                  // the dictionary is not enumerated again after it changes. The overlay is
                  // redrawn directly with DrawNewOverlay.
                  foreach (string id in NCO.CoverageList.Keys)
                  {
                     if (NCO.CoverageList[id].Coverage.Selected)
                     {
                        NCO.CoverageList.Remove(id);
                        DrawNewOverlay();
                        break;
                     }
                  }
                  break;

               // ------------------------------
               // 14. Edit soundings, copy?
               // ------------------------------
               case NCOMODE.EditSoundingCopy:
                  // NcoGetSelectedSounding searches the hit box, and its result is read from
                  // ncoSelectedSounding. The copy holds a reference to that same sounding object,
                  // and the editor's paste command is enabled for the current mode.
                  NcoGetSelectedSounding(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedSounding != null)
                  {
                     ncoCopiedSounding = ncoSelectedSounding;
                     ClassForms.formNcoEditor.EnablePaste(NCO.NcoMode);
                  }
                  break;

               // ------------------------------
               // 15. Edit soundings, delete?
               // ------------------------------
               case NCOMODE.EditSoundingDelete:
                  // In delete mode the release only selects the sounding under the click. This
                  // case does not remove anything itself.
                  NcoGetSelectedSounding(mouseUp, latMax, lonMin, latMin, lonMax);
                  break;

               // ------------------------------
               // 16. Edit soundings, move?
               // ------------------------------
               case NCOMODE.EditSoundingMove:
                  // Nothing happens on release in sounding move mode. This case exists so that the
                  // default case, with its zoom and tool actions, does not run instead.
                  break;

               // ------------------------------
               // 17. Edit soundings, paste?
               // ------------------------------
               case NCOMODE.EditSoundingPaste:
                  // The selection call runs first. When a sounding has been copied, a fresh Copy
                  // is placed at the click and added. The copied sounding itself is never moved,
                  // so it can be pasted again and again.
                  NcoGetSelectedSounding(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoCopiedSounding != null)
                  {
                     latM = GetLatFromY(e.Y);
                     lonM = GetLonFromX(e.X);
                     ClassNcoSounding sounding = ncoCopiedSounding.Copy();
                     sounding.lat = latM;
                     sounding.lon = lonM;
                     NCO.AddToSoundings(sounding);
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 18. Edit points, attributes?
               // ------------------------------
               case NCOMODE.EditPointAttributes:
                  // Each selected point is edited in its own dialog, one after another, reusing
                  // one form that SetData refills each time. Only OK changes that point's min and
                  // max, and Cancel on one point does not stop the rest.
                  NcoGetSelectedPoints(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedPoints.Count > 0)
                  {
                     ncoform = new FormNcoObjects();
                     foreach (ClassNcoPoint select in ncoSelectedPoints)
                     {
                        ncoform.SetData(NCO, NcoMode, select);
                        if (ncoform.ShowDialog(this) == DialogResult.OK)
                        {
                           select.min = ncoform.Min;
                           select.max = ncoform.Max;
                           ShouldRedraw();
                        }
                     }
                     ncoform.Dispose();
                  }
                  break;

               // ------------------------------
               // 19. Edit points, copy?
               // ------------------------------
               case NCOMODE.EditPointCopy:
                  NcoGetSelectedPoints(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedPoints.Count > 0)
                  {
                     // ncoCopiedPoints is set to the same list object as ncoSelectedPoints, not to
                     // a new list. The editor's paste command is then enabled for this mode.
                     ncoCopiedPoints = ncoSelectedPoints;
                     ClassForms.formNcoEditor.EnablePaste(NCO.NcoMode);
                  }
                  break;

               // ------------------------------
               // 20. Edit points, delete?
               // ------------------------------
               case NCOMODE.EditPointDelete:
                  NcoGetSelectedPoints(mouseUp, latMax, lonMin, latMin, lonMax);
                  // No point under the click ends the handler. A single point is deleted at once.
                  // Several points go to a list form so the user can choose which of them to
                  // delete.
                  int npoints = ncoSelectedPoints.Count;
                  if (npoints == 0) return;
                  if (npoints == 1)
                  {
                     NCO.Delete(ncoSelectedPoints[0]);
                     ncoSelectedPoints.Clear();
                     ShouldRedraw();
                     break;
                  }
                  FormNcoList form = new FormNcoList();
                  foreach (ClassNcoPoint item in ncoSelectedPoints)
                  {
                     form.AddItem(item);
                  }
                  if (form.ShowDialog(this) == DialogResult.OK)
                  {
                     // Only the items returned by GetItems are deleted. One returned item follows
                     // the single-point path. Several are deleted in turn, with a redraw request
                     // after each. On Cancel the selection is kept.
                     List<ClassNcoPoint> items = form.GetItems();
                     // The points checked in the list form are deleted.
                     if (items.Count == 1)
                     {
                        NCO.Delete(items[0]);
                        ncoSelectedPoints.Clear();
                        ShouldRedraw();
                        form.Dispose();
                        break;
                     }
                     for (int item = 0; item < items.Count; item++)
                     {
                        ClassNcoPoint point = items[item];
                        NCO.Delete(point);
                        ShouldRedraw();
                     }
                     ncoSelectedPoints.Clear();
                  }
                  form.Dispose();
                  break;

               // ------------------------------
               // 21. Edit points, move?
               // ------------------------------
               case NCOMODE.EditPointMove:
                  // The release ends a point move: clearing the selection drops the dragged points
                  // from the editing state.
                  ncoSelectedPoints.Clear();
                  break;

               // ------------------------------
               // 22. Edit points, paste?
               // ------------------------------
               case NCOMODE.EditPointPaste:
                  // Paste uses the current selection, not ncoCopiedPoints. Every copy is given the
                  // same click position, so pasting three selected points adds three points
                  // stacked at one place.
                  if (ncoSelectedPoints.Count > 0)
                  {
                     latM = GetLatFromY(e.Y);
                     lonM = GetLonFromX(e.X);
                     foreach (ClassNcoPoint select in ncoSelectedPoints)
                     {
                        ClassNcoPoint point = select.Copy();
                        point.PdLat = latM;
                        point.PdLon = lonM;
                        NCO.AddToPoints(point);
                     }
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 23. Edit lines, attributes?
               // ------------------------------
               case NCOMODE.EditLineAttributes:
                  // Attribute editing opens one dialog for the line under the hit box. Only OK
                  // writes back min and max and requests a redraw.
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedLine != null)
                  {
                     ncoform = new FormNcoObjects();
                     ncoform.SetData(NCO, NcoMode, ncoSelectedLine);
                     if (ncoform.ShowDialog(this) == DialogResult.OK)
                     {
                        ncoSelectedLine.min = ncoform.Min;
                        ncoSelectedLine.max = ncoform.Max;
                        ShouldRedraw();
                     }
                     ncoform.Dispose();
                  }
                  break;

               // ------------------------------
               // 24. Edit lines, copy?
               // ------------------------------
               case NCOMODE.EditLineCopy:
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedLine != null)
                  {
                     // The copied line is the selected line object itself. The editor's paste
                     // command is enabled for this mode.
                     ncoCopiedLine = ncoSelectedLine;
                     ClassForms.formNcoEditor.EnablePaste(NCO.NcoMode);
                  }
                  break;

               // ------------------------------
               // 25. Edit lines, delete?
               // ------------------------------
               case NCOMODE.EditLineDelete:
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedLine != null)
                  {
                     // The line is deleted from the NCO data and the selection is cleared, so it
                     // is not referenced by later clicks.
                     NCO.Delete(ncoSelectedLine);
                     ncoSelectedLine = null;
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 26. Edit lines, move?
               // ------------------------------
               case NCOMODE.EditLineMove:
                  // After a drag in move mode, the selected line's bound is recomputed from its
                  // moved coordinates. Nothing else runs on this release.
                  if (ncoSelectedLine != null) ncoSelectedLine.UpdateBound();
                  break;

               // ------------------------------
               // 27. Edit lines, paste?
               // ------------------------------
               case NCOMODE.EditLinePaste:
                  // Paste works in two steps. With no selected line, the click only selects one.
                  // Once a line is selected, each click pastes a copy of ncoCopiedLine.
                  if (ncoSelectedLine == null)
                  {
                     NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  if (ncoCopiedLine != null)
                  {
                     latM = GetLatFromY(e.Y);
                     lonM = GetLonFromX(e.X);
                     ClassNcoLine line = ncoCopiedLine.Copy();
                     // The copy is translated so its first vertex lands on the click. With the
                     // first vertex at (10.0, 20.0) and a click at (10.5, 19.8), latD is 0.5 and
                     // lonD is -0.2. Every vertex shifts by these amounts, so the shape is kept,
                     // and the bound is recomputed after the shift.
                     double latD = latM - line.Coordinates[0].lat;
                     double lonD = lonM - line.Coordinates[0].lon;
                     foreach (ClassCoordinate point in line.Coordinates)
                     {
                        point.lat += latD;
                        point.lon += lonD;
                     }
                     line.UpdateBound();
                     NCO.AddToLines(line);
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 28. Edit lines, split?
               // ------------------------------
               case NCOMODE.EditLineSplit:
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  // A split needs both a selected line and a selected vertex, as set by
                  // NcoGetSelectedLine from the hit box.
                  if (ncoSelectedLine != null && ncoSelectedLinePoint != null)
                  {
                     List<ClassCoordinate> newLine = new List<ClassCoordinate>();
                     List<ClassCoordinate> splitLine = new List<ClassCoordinate>();
                     // Vertices up to and including the chosen vertex stay on the original line.
                     // A copy of the chosen vertex and the vertices after it form the new line.
                     int n = ncoSelectedLine.Coordinates.Count;
                     // With vertices A, B, C, D and C chosen, the original keeps A, B, C. The new
                     // line gets a fresh copy of C followed by D, so the two lines meet at C
                     // without sharing one coordinate object. The chosen vertex is found with ==.
                     for (int item = 0; item < n; item++)
                     {
                        ClassCoordinate point = ncoSelectedLine.Coordinates[item];
                        newLine.Add(point);
                        if (point == ncoSelectedLinePoint)
                        {
                           splitLine.Add(new ClassCoordinate(point.lat, point.lon));
                           for (int item2 = item + 1; item2 < n; item2++)
                           {
                              point = ncoSelectedLine.Coordinates[item2];
                              splitLine.Add(point);
                           }
                           // Choosing the first vertex would leave the original line with one
                           // vertex. Choosing the last would leave the new line holding only the
                           // copy. Both are refused, and the selections are cleared.
                           if (newLine.Count < 2 || splitLine.Count < 2)
                           {
                              MessageBox.Show(this,
                                 "The split is at vertex that would leave\r\n" +
                                 "less than 2 points in one of the lines.\r\n" +
                                 "A line must have two or more vertices.", "Could not split the line", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                              ncoSelectedLinePoint = null;
                              ncoSelectedLine = null;
                              return;
                           }

                           // Modify original and create copy.
                           ncoSelectedLine.Coordinates = newLine;
                           // Each line's Bounds come from its own coordinate list. The new line is
                           // a Copy taken after the original was trimmed and is then given
                           // splitLine, so it keeps the original's other properties.
                           ncoSelectedLine.Bounds = NCO.GetBounds(newLine);
                           ClassNcoLine split = ncoSelectedLine.Copy();
                           split.Bounds = NCO.GetBounds(splitLine);
                           split.Coordinates = splitLine;
                           NCO.AddToLines(split);

                           // Both selections are cleared to end the split. The next split must
                           // select again.
                           ncoSelectedLinePoint = null;
                           ncoSelectedLine = null;

                           ShouldRedraw();
                           return;
                        }
                     }
                  }
                  break;

               // ------------------------------
               // 29. Edit lines, vertices?
               // ------------------------------
               case NCOMODE.EditLineVertices:
                  // In vertex mode the release only selects a line and vertex through the hit box.
                  // No vertex is changed in this case.
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  break;

               // ------------------------------
               // 30. Edit lines, point append?
               // ------------------------------
               case NCOMODE.EditLinePointAppend:
                  // Append works in two steps: the first click selects a line, and later clicks
                  // add coordinates to it while it stays selected. The bound, the Modified flag
                  // and the redraw follow only when Append returns true.
                  if (ncoSelectedLine == null)
                  {
                     NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  try
                  {
                     ClassCoordinate coor = NcoGetLineCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     if (ncoSelectedLine.Append(coor))
                     {
                        ncoSelectedLine.UpdateBound();
                        NCO.Modified = true;
                        ShouldRedraw();
                     }
                  }
                  catch (Exception ex)
                  {
                     // An error while appending shows its message and also calls ClearMouseModal.
                     // The insert case below only shows the message.
                     MessageBox.Show(this, ex.Message, "Could not append the line point.");
                     ClearMouseModal();
                  }
                  break;

               // ------------------------------
               // 31. Edit lines, point insert?
               // ------------------------------
               case NCOMODE.EditLinePointInsert:
                  // Insert needs both a line and a reference vertex. If either is missing, the
                  // click only selects.
                  if (ncoSelectedLine == null || ncoSelectedLinePoint == null)
                  {
                     NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  try
                  {
                     ClassCoordinate coor = NcoGetLineCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     if (ncoSelectedLine.Insert(ncoSelectedLinePoint, coor))
                     {
                        ncoSelectedLine.UpdateBound();
                        // The inserted coordinate becomes the reference vertex, so repeated clicks
                        // keep inserting relative to the newest point.
                        ncoSelectedLinePoint = coor;
                        NCO.Modified = true;
                        ShouldRedraw();
                     }
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this, ex.Message, "Could not insert the line point.");
                  }
                  break;

               // ------------------------------
               // 32. Edit lines, point delete?
               // ------------------------------
               case NCOMODE.EditLinePointDelete:
                  // The selections are cleared whether or not a vertex was removed, so each
                  // deletion needs a fresh pick.
                  NcoGetSelectedLine(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedLine != null && ncoSelectedLinePoint != null)
                  {
                     ncoSelectedLine.Remove(ncoSelectedLinePoint);
                     ncoSelectedLine.UpdateBound();
                     ShouldRedraw();
                  }
                  ncoSelectedLinePoint = null;
                  ncoSelectedLine = null;
                  break;

               // ------------------------------
               // 33. Edit lines, point move?
               // ------------------------------
               case NCOMODE.EditLinePointMove:
                  // After a vertex drag, the line's bound is recomputed and both selections are
                  // cleared, ending the move.
                  if (ncoSelectedLine != null) ncoSelectedLine.UpdateBound();
                  ncoSelectedLinePoint = null;
                  ncoSelectedLine = null;
                  break;

               // ------------------------------
               // 34. Edit areas, attributes?
               // ------------------------------
               case NCOMODE.EditAreaAttributes:
                  // Same flow as line attributes, applied to the area under the hit box: one
                  // dialog, and only OK writes back min and max.
                  NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedArea != null)
                  {
                     ncoform = new FormNcoObjects();
                     ncoform.SetData(NCO, NcoMode, ncoSelectedArea);
                     if (ncoform.ShowDialog(this) == DialogResult.OK)
                     {
                        ncoSelectedArea.min = ncoform.Min;
                        ncoSelectedArea.max = ncoform.Max;
                        ShouldRedraw();
                     }
                     ncoform.Dispose();
                  }
                  break;

               // ------------------------------
               // 35. Edit areas, copy?
               // ------------------------------
               case NCOMODE.EditAreaCopy:
                  // The copied area is the selected area object itself. The editor's paste command
                  // is enabled for this mode.
                  NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedArea != null)
                  {
                     ncoCopiedArea = ncoSelectedArea;
                     ClassForms.formNcoEditor.EnablePaste(NCO.NcoMode);
                  }
                  break;

               // ------------------------------
               // 36. Edit areas, delete?
               // ------------------------------
               case NCOMODE.EditAreaDelete:
                  // The area is deleted and its selection cleared before the redraw request.
                  NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedArea != null)
                  {
                     NCO.Delete(ncoSelectedArea);
                     ncoSelectedArea = null;
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 37. Edit areas, move?
               // ------------------------------
               case NCOMODE.EditAreaMove:
                  // After an area drag, only the area's bound is recomputed.
                  if (ncoSelectedArea != null) ncoSelectedArea.UpdateBound();
                  break;

               // ------------------------------
               // 38. Edit areas, paste?
               // ------------------------------
               case NCOMODE.EditAreaPaste:
                  // Same two-step paste as for lines: the first click selects an area, and later
                  // clicks paste ncoCopiedArea.
                  if (ncoSelectedArea == null)
                  {
                     NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  if (ncoCopiedArea != null)
                  {
                     latM = GetLatFromY(e.Y);
                     lonM = GetLonFromX(e.X);
                     ClassNcoArea area = ncoCopiedArea.Copy();
                     // Every vertex moves by the offset that puts the first vertex on the click,
                     // as in line paste. The bound is recomputed before the area is added.
                     double latD = latM - area.Coordinates[0].lat;
                     double lonD = lonM - area.Coordinates[0].lon;
                     foreach (ClassCoordinate point in area.Coordinates)
                     {
                        point.lat += latD;
                        point.lon += lonD;
                     }
                     area.UpdateBound();
                     NCO.AddToAreas(area);
                     ShouldRedraw();
                  }
                  break;

               // ------------------------------
               // 39. Edit areas, vertices?
               // ------------------------------
               case NCOMODE.EditAreaVertices:
                  // In vertex mode the release only selects an area and vertex.
                  NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                  break;

               // ------------------------------
               // 40. Edit areas, point append?
               // ------------------------------
               case NCOMODE.EditAreaPointAppend:
                  // Append mirrors the line case: the first click selects, and later clicks add
                  // coordinates while the area stays selected.
                  if (ncoSelectedArea == null)
                  {
                     NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  try
                  {
                     ClassCoordinate coor = NcoGetAreaCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     if (ncoSelectedArea.Append(coor))
                     {
                        ncoSelectedArea.UpdateBound();
                        NCO.Modified = true;
                        ShouldRedraw();
                     }
                  }
                  catch (Exception ex)
                  {
                     // As with line append, an error here also calls ClearMouseModal.
                     MessageBox.Show(this, ex.Message, "Could not append the area point.");
                     ClearMouseModal();
                  }
                  break;

               // ------------------------------
               // 41. Edit areas, point insert?
               // ------------------------------
               case NCOMODE.EditAreaPointInsert:
                  // Insert needs both an area and a reference vertex. If either is missing, the
                  // click only selects.
                  if (ncoSelectedArea == null || ncoSelectedAreaPoint == null)
                  {
                     NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                     break;
                  }
                  try
                  {
                     ClassCoordinate coor = NcoGetAreaCoordinate(e.X, e.Y);
                     if (coor == null) break;
                     if (ncoSelectedArea.Insert(ncoSelectedAreaPoint, coor))
                     {
                        ncoSelectedArea.UpdateBound();
                        // The new coordinate becomes the reference vertex for the next insert.
                        ncoSelectedAreaPoint = coor;
                        NCO.Modified = true;
                        ShouldRedraw();
                     }
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this, ex.Message, "Could not insert the area point.");
                  }
                  break;

               // ------------------------------
               // 42. Edit areas, point delete?
               // ------------------------------
               case NCOMODE.EditAreaPointDelete:
                  // The selections are cleared after each attempt, whether or not a vertex was
                  // removed.
                  NcoGetSelectedArea(mouseUp, latMax, lonMin, latMin, lonMax);
                  if (ncoSelectedArea != null && ncoSelectedAreaPoint != null)
                  {
                     ncoSelectedArea.Remove(ncoSelectedAreaPoint);
                     ncoSelectedArea.UpdateBound();
                     ShouldRedraw();
                  }
                  ncoSelectedAreaPoint = null;
                  ncoSelectedArea = null;
                  break;

               // ------------------------------
               // 43. Edit areas, point move?
               // ------------------------------
               case NCOMODE.EditAreaPointMove:
                  // After an area vertex drag, the bound is recomputed and both selections are
                  // cleared.
                  if (ncoSelectedArea != null) ncoSelectedArea.UpdateBound();
                  ncoSelectedAreaPoint = null;
                  ncoSelectedArea = null;
                  break;

               // Every mode not listed above falls through to the steps below. Their order decides
               // which active tool takes the release.
               default:
                  // --------------------------------
                  // 44. Plot zoom-in-from-rectangle?
                  // --------------------------------
                  if (bZoomIn && plotButtonZR.Enabled)
                  {
                     float lonWmin = plotMouseBD.X;
                     float latWmin = plotMouseBD.Y;
                     float lonWmax = plotMouseBU.X;
                     float latWmax = plotMouseBU.Y;

                     // Ignore if no rectangle.
                     if (lonWmin == lonWmax) return;
                     // A drag of zero height returns here with bZoomIn still set, just as a drag
                     // of zero width does.
                     if (latWmin == latWmax) return;

                     // Transform screen coordinates to geographic coordinates.
                     if (lonWmin > lonWmax) { float value = lonWmin; lonWmin = lonWmax; lonWmax = value; }
                     // Swapping sorts the corners so a drag in any direction gives the same
                     // rectangle. A press at (500, 100) and a release at (300, 400) give x 300 to
                     // 500 and y 100 to 400. The smallest Y then gives latMax and the smallest X
                     // gives lonMin, replacing the hit box values.
                     if (latWmin > latWmax) { float value = latWmin; latWmin = latWmax; latWmax = value; }
                     latMax = GetLatFromY((int)latWmin); lonMin = GetLonFromX((int)lonWmin);
                     latMin = GetLatFromY((int)latWmax); lonMax = GetLonFromX((int)lonWmax);

                     // ---------------------------------------------------------
                     // Is this a NCI tile selection rectangle?
                     // ---------------------------------------------------------
                     if (bSelectTileRectangle)
                     {
                        // A tile selection rectangle only resets its flag and the ZR button's
                        // image and check, then redraws the overlay. The rectangle's coordinates
                        // are not used in this branch, and bZoomIn stays set.
                        bSelectTileRectangle = false;
                        plotButtonZR.Image = bitmapImageZrOff;
                        plotButtonZR.Checked = false;
                        ShouldDrawNewOverlay();
                        return;
                     }

                     // --------------------------------------------------------
                     // Is this a tile cache scanner selection rectangle?
                     // --------------------------------------------------------
                     if (bTileCacheSelectionRectangleCreate)
                     {
                        // Longitudes are folded with % 180, which keeps the sign of the dividend
                        // in C#. For a span of 170 to 190, lonMax becomes 10; lonMin 170 is then
                        // greater, so it becomes -180, giving -180 to 10. A longitude of -190
                        // folds to -10.
                        bZoomIn = false;
                        lonMin %= 180; lonMax %= 180;
                        if (lonMin > lonMax) lonMin = -180;

                        // Create the NCI tile cache selection rectangle.
                        bTileCacheSelectionRectangleCreate = false;
                        // The rectangle takes north, west, south, east, filled here from latMax,
                        // lonMin, latMin and lonMax. A rectangle that fails IsValidRectangle is
                        // stored as null, and the scanner form is then given null.
                        ClassRectangleLatLon rect = new ClassRectangleLatLon(latMax, lonMin, latMin, lonMax, "");
                        if (ClassRectangles.IsValidRectangle(rect, "ChkPnt32"))
                        {
                           TileCacheSelectionRectangle = rect;
                        }
                        else
                        {
                           TileCacheSelectionRectangle = null;
                        }

                        // Pass the selected rectangle to the scanner form.
                        ClassForms.formTileCacheScanner.Selected(TileCacheSelectionRectangle);

                        // Draw again.
                        Bitmap bitmap = ClassBitmaps.GetOverlayClone();

                        // The red outline is drawn at the sorted pixel corners on a clone of the
                        // overlay. The image is set and refreshed,
                        // DrawScannedTileLocationRectangle draws on the same graphics, and the
                        // image is set and refreshed again.
                        using (Graphics g = ClassDisplay.GetGraphics(bitmap))
                        {
                           g.DrawRectangle(Pens.Red, lonWmin, latWmin, lonWmax - lonWmin, latWmax - latWmin);
                           SetImage(bitmap, true);
                           Refresh();
                           DrawScannedTileLocationRectangle(g);
                        }
                        SetImage(bitmap, true);
                        Refresh();
                        return;
                     }

                     // --------------------------------------------------------
                     // Is this a selection rectangle for coastline segments?
                     // --------------------------------------------------------
                     if (tileCoastlineSegmentAdd.Checked || tileCoastlineSegmentRemove.Checked)
                     {
                        // Done with the zoom rectangle operation.
                        bZoomIn = false;

                        // Make sure the rectangle coordinates are in range.
                        lonMin %= 180; lonMax %= 180;
                        // Same longitude folding as for the scanner rectangle. An invalid
                        // rectangle returns with the add or remove button still checked.
                        if (lonMin > lonMax) lonMin = -180;

                        bTileCacheSelectionRectangleCreate = false;
                        ClassRectangleLatLon rect = new ClassRectangleLatLon(latMax, lonMin, latMin, lonMax, "");
                        if (!ClassRectangles.IsValidRectangle(rect, "ChkPnt33")) return;

                        // Show the wait message.
                        UseWaitCursor = true;
                        // Refreshing after setting the wait cursor lets the cursor show before the
                        // long collection below begins.
                        Refresh();

                        // Add / remove the selected coastline coordinates to / from the segment list.
                        if (tileCoastlineSegmentAdd.Checked)
                        {
                           // The add button is unchecked before the work starts.
                           // GetSegmentCoordinates receives the rectangle's north, west, south and
                           // east bounds.
                           tileCoastlineSegmentAdd.Checked = false;
                           ShowWait(true, "Collecting the selected coastline coordinates . . . Please wait.", true, true);
                           List<ClassCoordinate> coordinates = ClassForms.formCoastlineSelector.GetSegmentCoordinates(
                              rect.North, rect.West, rect.South, rect.East);

                           // Mark the coordinates in the NCI tile cache coastline list.
                           ShowWait(true, "Adding the selected coastline coordinates to the segments list . . . Please wait.", true, true);
                           // The progress bar takes one step per coordinate. Application.DoEvents
                           // keeps the window responsive and lets bTerminate change during the
                           // loop; once it is set, the loop stops and the remaining coordinates
                           // are not added.
                           ProgressBarSetMaximum(coordinates.Count);
                           foreach (ClassCoordinate point in coordinates)
                           {
                              ProgressBarIncrement();
                              Application.DoEvents();
                              if (bTerminate) break;
                              ClassCoastline.Add(point);
                           }
                        }
                        else if (tileCoastlineSegmentRemove.Checked)
                        {
                           // Remove mirrors add, calling ClassCoastline.Remove per coordinate with
                           // the same progress steps and stop check.
                           tileCoastlineSegmentRemove.Checked = false;
                           ShowWait(true, "Collecting the selected coastline coordinates . . . Please wait.", true, true);
                           List<ClassCoordinate> coordinates = ClassForms.formCoastlineSelector.GetSegmentCoordinates(
                              rect.North, rect.West, rect.South, rect.East);

                           // Mark the coordinates in the NCI tile cache coastline list.
                           ShowWait(true, "Removing the selected coastline coordinates from the segments list . . . Please wait.", true, true);
                           ProgressBarSetMaximum(coordinates.Count);
                           foreach (ClassCoordinate point in coordinates)
                           {
                              ProgressBarIncrement();
                              Application.DoEvents();
                              if (bTerminate) break;
                              ClassCoastline.Remove(point);
                           }
                        }

                        // Reset the coastline segment add and remove buttons.
                        tileCoastlineSegmentRemove.Checked = false;
                        // Both buttons are unchecked again whichever branch ran, before the wait
                        // display is closed and a redraw is requested.
                        tileCoastlineSegmentAdd.Checked = false;

                        // Finish.
                        UseWaitCursor = false;
                        ShowWait(false, "", true, true);
                        ShouldRedraw();
                        return;
                     }

                     // --------------------------------------------------------
                     // Is this a place name coverage dialog rectangle?
                     // --------------------------------------------------------
                     if (NcoMode == NCOMODE.AddCoverage)
                     {
                        // For a place name coverage, the user chooses between bounds fitted to the
                        // NCO objects inside the rectangle (Yes), the drawn rectangle as it is
                        // (No), or cancelling.
                        lonMin %= 180; lonMax %= 180;
                        if (lonMin > lonMax) lonMin = -180;

                        // The start values are opposite extremes, so the first object inside the
                        // rectangle sets all four bounds. If no object falls inside, they stay at
                        // these extremes. The rectangle built from them then goes to the same
                        // validity check, whose failure is reported as nothing found.
                        double latN = Double.MinValue, latS = Double.MaxValue, lonW = Double.MaxValue, lonE = Double.MinValue;
                        DialogResult dialogResult = MessageBox.Show(this,
                           "You can define a coverage rectangle as absolute to identify a named place with no NCO objects or you can fit the rectangle to a place with NCO objects.\r\n\r\n" +
                           "Do you want to fit the coverage rectangle to the selected lines, points, and soundings?",
                           "Add NCO place coverage",
                           MessageBoxButtons.YesNoCancel,
                           MessageBoxIcon.Warning
                           );
                        switch (dialogResult)
                        {
                           // Evaluate the selected area for lines and points.
                           case DialogResult.Yes:
                              // An object counts only if it lies inside the drawn rectangle, edges
                              // included. Two points at (10.2, 5.1) and (10.4, 5.3) give latN
                              // 10.4, latS 10.2, lonW 5.1 and lonE 5.3. Areas and lines contribute
                              // every vertex, points use PdLat and PdLon, and soundings use lat
                              // and lon.
                              foreach (ClassNcoArea area in NCO.AreaList)
                              {
                                 foreach (ClassCoordinate point in area.Coordinates)
                                 {
                                    if (point.lat > latMax) continue;
                                    if (point.lat < latMin) continue;
                                    if (point.lon > lonMax) continue;
                                    if (point.lon < lonMin) continue;

                                    if (latN < point.lat) latN = point.lat;
                                    if (latS > point.lat) latS = point.lat;
                                    if (lonW > point.lon) lonW = point.lon;
                                    if (lonE < point.lon) lonE = point.lon;
                                 }
                              }

                              foreach (ClassNcoLine line in NCO.LineList)
                              {
                                 foreach (ClassCoordinate point in line.Coordinates)
                                 {
                                    if (point.lat > latMax) continue;
                                    if (point.lat < latMin) continue;
                                    if (point.lon > lonMax) continue;
                                    if (point.lon < lonMin) continue;

                                    if (latN < point.lat) latN = point.lat;
                                    if (latS > point.lat) latS = point.lat;
                                    if (lonW > point.lon) lonW = point.lon;
                                    if (lonE < point.lon) lonE = point.lon;
                                 }
                              }

                              foreach (ClassNcoPoint point in NCO.PointList)
                              {
                                 if (point.PdLat > latMax) continue;
                                 if (point.PdLat < latMin) continue;
                                 if (point.PdLon > lonMax) continue;
                                 if (point.PdLon < lonMin) continue;

                                 if (latN < point.PdLat) latN = point.PdLat;
                                 if (latS > point.PdLat) latS = point.PdLat;
                                 if (lonW > point.PdLon) lonW = point.PdLon;
                                 if (lonE < point.PdLon) lonE = point.PdLon;
                              }

                              foreach (ClassNcoSounding point in NCO.SoundingList)
                              {
                                 if (point.lat > latMax) continue;
                                 if (point.lat < latMin) continue;
                                 if (point.lon > lonMax) continue;
                                 if (point.lon < lonMin) continue;

                                 if (latN < point.lat) latN = point.lat;
                                 if (latS > point.lat) latS = point.lat;
                                 if (lonW > point.lon) lonW = point.lon;
                                 if (lonE < point.lon) lonE = point.lon;
                              }

                              break;

                           // Use the selected rectangle.
                           case DialogResult.No:
                              latN = latMax; latS = latMin; lonW = lonMin; lonE = lonMax;
                              break;

                           // Cancel.
                           default:
                              // Cancel unchecks every editor mode button and redraws without
                              // creating anything.
                              ClassForms.formNcoEditor.UncheckAll(true);
                              ShouldRedraw();
                              return;
                        }

                        ClassRectangleLatLon rectLatLon = new ClassRectangleLatLon(latN, lonW, latS, lonE, "");
                        if (!ClassRectangles.IsValidRectangle(rectLatLon, "ChkPnt34"))
                        {
                           ShouldRedraw();
                           ClassForms.formNcoEditor.UncheckAll(true);
                           MessageBox.Show(this, "Could not find any lines, points, or soundings in the selected area.", "Could not create the NCO coverage rectangle");
                           return;
                        }

                        // The wait display is closed before the editor is brought up for the place
                        // name.
                        ShowWait(false, "", true, true);

                        // Activate the editor form.
                        if (!ClassForms.formNcoEditor.Visible) ClassForms.formNcoEditor.Show(this);
                        // The editor is shown modelessly if it is hidden, given the NCO data, and
                        // switched to place name mode. The mode is set both in the form's NcoMode
                        // field and through the editor's UpdateMode.
                        ClassForms.formNcoEditor.SetNCO(NCO);
                        FormNcoEditor formPlotNCO = ClassForms.formNcoEditor;
                        NCOMODE coverageMode = NCOMODE.AddPlaceName;
                        NcoMode = coverageMode;
                        formPlotNCO.UpdateMode(coverageMode);
                        ClassForms.formNcoEditor.EnablePlaceName();

                        // Wait until the editor form closes.
                        while (ClassForms.formNcoEditor.Visible && !bTerminate)
                        {
                           // This loop blocks the handler, pumping messages every 100 ms, until
                           // the editor hides itself or bTerminate is set. The place name can
                           // therefore be entered before the coverage is built.
                           Application.DoEvents();
                           Thread.Sleep(100);
                        }
                        ShowWait(false, "", true, true);

                        // If OK then draw the NCO coverage areas.
                        Application.DoEvents();
                        // The editor's DialogResult decides what happens. Only OK shows the editor
                        // again and adds a coverage made from the entered PlaceName and the
                        // rectangle chosen above.
                        if (ClassForms.formNcoEditor.DialogResult == DialogResult.OK)
                        {
                           ClassForms.formNcoEditor.Show(this);

                           ClassNcoCoverage coverage = new ClassNcoCoverage(ClassForms.formNcoEditor.PlaceName, rectLatLon);
                           NCO.AddToCoverages(coverage);
                        }

                        // Uncheck the form mode buttons after closing.
                        ClassForms.formNcoEditor.UncheckAll(true);
                        ShowWait(false, "", true, true);
                        ShouldRedraw();
                        return;
                     }

                     // -----------------------------------------------------
                     // 44.2. Is this a rectangle for MCG NCI tile selection?
                     // -----------------------------------------------------
                     if (ClassForms.formMcgEditor.buttonCoverage.Checked && mcgCoverageCreateCustomCell.Checked)
                     {
                        // A trace line is written to the console before the MCG coverage is set.
                        Console.WriteLine("CHKPNT ClassForms.formMcgEditor.buttonCoverage.Checked && mcgCoverageCreateCustomCell.Checked");

                        // The folded longitudes and the bounds, in north, west, south, east order,
                        // go to the MCG editor. This branch performs no zoom.
                        lonMin %= 180; lonMax %= 180;
                        if (lonMin > lonMax) lonMin = -180;
                        ClassForms.formMcgEditor.SetCoverage(latMax, lonMin, latMin, lonMax);
                        return;
                     }

                     // With the tile cache form selecting tiles, or the cache manager's rectangle
                     // button checked, ZoomInFromRectangle is called with true. Otherwise it is
                     // called with false. Every path clears bZoomIn afterwards.
                     if (ClassForms.formNciTileCache.SelectTileLocations())
                     {
                        ZoomInFromRectangle(true);
                        bZoomIn = false;
                        return;
                     }

                     if (ClassForms.formTileCacheManager.buttonUseRectangle.Checked)
                     {
                        ZoomInFromRectangle(true);
                        bZoomIn = false;
                        return;
                     }

                     // If not in one of the above then just do a zoom-in action.
                     ZoomInFromRectangle(false);
                     bZoomIn = false;
                     return;
                  }

                  // ---------------------------------------
                  // 45. Is this a CM93 selection.
                  // ---------------------------------------
                  if (ClassForms.formCM93toMCG.menuSelectCell.Checked)
                  {
                     // The cell selection runs under the busyButton lock, so it does not overlap
                     // other code that locks the same object. This step does not return, so the
                     // steps below still run for the same release.
                     lock (busyButton)
                     {
                        Menu_CM93SelectCell(null, null);
                     }
                  }

                  // ---------------------------------------
                  // 46. Get the latitude and logitude from
                  // the mouse screen coordinates.
                  // ---------------------------------------
                  latM = GetLatFromY(mouseUp.Y);
                  // latM and lonM hold the release position for the RNC alignment steps that
                  // follow.
                  lonM = GetLonFromX(mouseUp.X);

                  // ---------------------------------------
                  // 47. RNC form - Drag and drop alignment?
                  // ---------------------------------------
                  if (ClassForms.formRncAlign.checkBoxCreateOffset.Checked)
                  {
                     string chartSelected;
                     // The chart chosen in the align form is lowercased and has .kap removed, then
                     // compared with the lowercased name of each visible RNC. The first visible
                     // match takes the offset. With no visible match, the release falls through to
                     // the next step.
                     chartSelected = ((string)ClassForms.formRncAlign.comboBoxChart.SelectedItem).ToLower();
                     chartSelected = chartSelected.Replace(".kap", "");

                     // ---------------------------------------------------
                     // If the selected chart is also visible then
                     // save the mouse start drag lat, lon as a reference.
                     // ---------------------------------------------------
                     foreach (ClassRncData item in ClassRNC.RncList)
                     {
                        if (item.visible)
                        {
                           string chartVisible = GetChartName(item.pathname).ToLower();
                           if (chartSelected == chartVisible)
                           {
                              // Create mode replaces the chart's offset with the drag distance:
                              // pReference2 is the release, and pReference1 is read as already
                              // set. With pReference1 lon -70.0010 and a release at lon -70.0000,
                              // xOffset becomes 0.0010.
                              ClassRNC.pReference2.lat = latM;
                              ClassRNC.pReference2.lon = lonM;
                              ClassForms.formRncAlign.modified = true;
                              item.xOffset = ClassRNC.pReference2.lon - ClassRNC.pReference1.lon;
                              item.yOffset = ClassRNC.pReference2.lat - ClassRNC.pReference1.lat;

                              // Turn off both SHIFT and ALT keys after use.
                              ClassForms.formRncAlign.checkBoxModifyOffset.Checked = false;
                              ClassForms.formRncAlign.checkBoxCreateOffset.Checked = false;
                              ShouldRedraw();
                              return;
                           }
                        }
                     }
                  }

                  // ------------------------------------------------------
                  // 48. RNC form - Drag and drop modify existing alignment?
                  // ------------------------------------------------------
                  if (ClassForms.formRncAlign.checkBoxModifyOffset.Checked)
                  {
                     string chartSelected;
                     chartSelected = ((string)ClassForms.formRncAlign.comboBoxChart.SelectedItem).ToLower();
                     chartSelected = chartSelected.Replace(".kap", "");

                     // ---------------------------------------------------
                     // If the selected chart is also visible then
                     // save the mouse start drag lat, lon as a reference.
                     // ---------------------------------------------------
                     foreach (ClassRncData item in ClassRNC.RncList)
                     {
                        if (item.visible)
                        {
                           string chartVisible = GetChartName(item.pathname).ToLower();
                           if (chartSelected == chartVisible)
                           {
                              // Modify mode adds the drag distance to the existing offset instead
                              // of replacing it. An xOffset of 0.0010 and a new drag of 0.0005
                              // give 0.0015.
                              ClassRNC.pReference2.lat = latM;
                              ClassRNC.pReference2.lon = lonM;
                              ClassForms.formRncAlign.modified = true;
                              double xTemp = ClassRNC.pReference2.lon - ClassRNC.pReference1.lon;
                              double yTemp = ClassRNC.pReference2.lat - ClassRNC.pReference1.lat;
                              item.xOffset += xTemp;
                              item.yOffset += yTemp;

                              // Turn off both SHIFT and ALT keys after use.
                              ClassForms.formRncAlign.checkBoxModifyOffset.Checked = false;
                              ClassForms.formRncAlign.checkBoxCreateOffset.Checked = false;
                              ShouldRedraw();
                              return;
                           }
                        }
                     }
                  }

                  // ------------------------------------------
                  // 49. Save the end position of MCG alignment
                  //     drag operation.
                  // ------------------------------------------
                  if (ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked)
                  {
                     // Both reference points must be real numbers. A NaN start or end point shows
                     // a warning and returns, leaving drag mode checked.
                     if (double.IsNaN(ClassMcgData.pReference1.lat) || double.IsNaN(ClassMcgData.pReference1.lon))
                     {
                        MessageBox.Show(this,
                           $"The reference point at the start of the drag in invalid.",
                           $"Warning: Invalid reference coordinates",
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                     }

                     ClassMcgData.pReference2.lat = GetLatFromY(mouseUp.Y);
                     ClassMcgData.pReference2.lon = GetLonFromX(mouseUp.X);
                     if (double.IsNaN(ClassMcgData.pReference2.lat) || double.IsNaN(ClassMcgData.pReference2.lon))
                     {
                        MessageBox.Show(this,
                           $"The reference point at the end of the drag in invalid.",
                           $"Warning: Invalid reference coordinates",
                           MessageBoxButtons.OK, MessageBoxIcon.Warning);

                        return;
                     }

                     // Turn off the drag and drop.
                     ClassForms.formMcgAlign.checkBoxDragAndDrop.Checked = false;

                     // Calculate the difference between the start and end of the MCG alignment drag operation.
                     double xTemp = ClassMcgData.pReference2.lon - ClassMcgData.pReference1.lon;
                     // The drag distance is the end reference minus the start reference.
                     // SetPrecision is applied to both parts before the zero test, so a distance
                     // that SetPrecision reduces to zero on both axes ends the step with no change
                     // and no redraw.
                     double yTemp = ClassMcgData.pReference2.lat - ClassMcgData.pReference1.lat;
                     xTemp = ClassCoordinate.SetPrecision(xTemp);
                     yTemp = ClassCoordinate.SetPrecision(yTemp);

                     // Done.
                     if (xTemp == 0 && yTemp == 0) return;

                     // Warn if improbably large alignment change.
                     if (Math.Abs(xTemp) > 0.01 || Math.Abs(yTemp) > 0.01)
                     {
                        // A shift of more than 0.01 degrees on either axis, for example an xTemp
                        // of 0.015, needs confirmation. Answering No ends the step with drag mode
                        // already off.
                        if (MessageBox.Show(this, "The MCG data offset exceeds 0.01 degrees.\r\n\r\nDo you want to use the offset anyway?", "Warning: Possibly erroneous offset", MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                           == DialogResult.No) return;
                     }

                     // Count the number of visible MCGs.
                     int nMCG = 0;
                     // Visible MCGs are counted to decide whether moving them together is offered.
                     foreach (ClassMcgData mcg in ClassMCG.McgList)
                     {
                        if (mcg.Visible) nMCG++;
                     }

                     // Allow a move of all MCGs together
                     // (such as when they are aligned copies
                     // of an overlapping MCG data set).
                     if (nMCG > 1)
                     {
                        // With two or more visible MCGs, the user may shift all of them. Each
                        // SetMcgOffset call has its own try, so one failure is logged and the rest
                        // still move. Answering No, or having fewer than two visible, shifts only
                        // the editor's selected MCG.
                        if (MessageBox.Show(this,
                           $"Reference: View Open Charts Form.\r\n\r\n" +
                           $"There are {nMCG} visible MCGs." +
                           "Do you want to offset the visible MCGs together?", "MCG data alignment", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                           // Apply to all visible MCGs.
                           foreach (ClassMcgData mcg in ClassMCG.McgList)
                           {
                              if (!mcg.Visible) continue;
                              try
                              {
                                 SetMcgOffset(xTemp, yTemp, mcg);
                              }
                              catch (Exception ex)
                              {
                                 ClassErrors.Write("Error0402", "FormMarinePlotter",
                                    $".Plot_MouseUp set offsets MCG ... {ex.Message}");
                              }
                           }
                           ShouldRedraw();
                           return;
                        }
                     }

                     // Apply to the selected MCG only.
                     try
                     {
                        // A failure here is logged through ClassErrors rather than shown, and a
                        // redraw is requested either way.
                        SetMcgOffset(xTemp, yTemp, ClassForms.formMcgEditor.GetSelectedMCG());
                     }
                     catch (Exception ex)
                     {
                        ClassErrors.Write("Error0403", "FormMarinePlotter",
                           $".Plot_MouseUp set offset MCG ... {ex.Message}");
                     }

                     ShouldRedraw();
                     return;
                  }

                  // --------------------------------------
                  // 50. Select a marker for tracking?
                  // --------------------------------------
                  //  a. From lat, lon coordinates.
                  //  b. From a route point.
                  //  c. From an AIS object.
                  //  d. From a waypoint.
                  object marker = null;
                  // Lat/lon tracking first looks for an existing coordinate marker inside the hit
                  // box. A found marker is moved to the release position and reused; otherwise a
                  // new coordinate marker is created there. This mode therefore always yields a
                  // marker.
                  if (targetTrackingSelectLatLon.Checked)
                  {
                     latM = GetLatFromY(mouseUp.Y);
                     lonM = GetLonFromX(mouseUp.X);
                     foreach (object item in ClassTargetTracking.trackingList)
                     {
                        if (item is ClassCoordinate track)
                        {
                           if (latMax >= track.lat && track.lat >= latMin && lonMin <= track.lon && track.lon <= lonMax)
                           {
                              marker = track; track.lat = latM; track.lon = lonM;
                              break;
                           }
                        }
                     }
                     if (marker == null)
                     {
                        marker = new ClassCoordinate() { lat = latM, lon = lonM };
                     }
                  }
                  else if (targetTrackingSelectRoutePoint.Checked)
                  {
                     // Route point, AIS and waypoint modes search their collections with the hit
                     // box in north, west, south, east order. marker stays null when nothing is
                     // found.
                     ClassRoutePoint point = ClassRoute.Find(latMax, lonMin, latMin, lonMax);
                     if (point != null)
                        marker = point;
                  }
                  else if (targetTrackingSelectAisObject.Checked)
                  {
                     ClassAisVesselData data = ClassAIS.Find(latMax, lonMin, latMin, lonMax);
                     if (data != null)
                        marker = data;
                  }
                  else if (targetTrackingSelectWaypoint.Checked)
                  {
                     ClassWaypoint waypoint = ClassWaypoints.Find(latMax, lonMin, latMin, lonMax);
                     if (waypoint != null)
                        marker = waypoint;
                  }

                  // --------------------------------------
                  // 51. Add new tracker to track list?
                  // --------------------------------------
                  if (targetTrackingSelectRoutePoint.Checked || targetTrackingSelectAisObject.Checked || targetTrackingSelectWaypoint.Checked || targetTrackingSelectLatLon.Checked)
                  {
                     // With a marker, all four selection modes are unchecked and the tracking
                     // drop-down is opened for it. A marker already in trackingList enables remove
                     // and disables add. A new marker leaves those buttons as they were. Without a
                     // marker, the modes stay checked and the release falls through.
                     if (marker != null)
                     {
                        targetTrackingSelectRoutePoint.Checked = false;
                        targetTrackingSelectAisObject.Checked = false;
                        targetTrackingSelectWaypoint.Checked = false;
                        targetTrackingSelectLatLon.Checked = false;

                        if (ClassTargetTracking.trackingList.Contains(marker))
                        {
                           targetTrackingRemoveTarget.Enabled = true;
                           targetTrackingAddTarget.Enabled = false;
                           targetTrackingObject = marker;
                           plotButtonTT.ShowDropDown();
                           return;
                        }
                        else
                        {
                           targetTrackingObject = marker;
                           plotButtonTT.ShowDropDown();
                           return;
                        }
                     }
                  }

                  // --------------------------------------
                  // 52. Is this a range ring action?
                  // --------------------------------------
                  if (plotButtonRR.Checked)
                  {
                     // Change mousedown to refresh screen.
                     if (plotMouseBD == mouseUp)
                     {
                        // A release at the exact press point counts as a click. The range ring
                        // button is reset to its enabled image and text, a create label is placed
                        // at the click, and bRR is cleared. After either a click or a drag, the
                        // ring label is hidden and the handler ends.
                        plotButtonRR.Image = MarinePlotter.Properties.Resources.ImageRRy;
                        plotButtonRR.ToolTipText = "Range Ring\r\nEnabled"; ;
                        SetLabelData("Range ring\r\nCreate", mouseUp.X, mouseUp.Y);
                        bRR = false;
                     }

                     labelRangeRing.Hide();
                     return;
                  }

                  // --------------------------------------
                  // 53. Is this a vessel range ring action?
                  // --------------------------------------
                  if (plotButtonVR.Checked)
                  {
                     if (plotMouseBD == mouseUp)
                     {
                        // Same handling for the vessel range ring, which clears bVRR instead of
                        // bRR.
                        plotButtonVR.Image = MarinePlotter.Properties.Resources.ImageVRRy;
                        plotButtonVR.ToolTipText = "Vessel RR\r\nEnabled"; ;
                        SetLabelData("Vessel RR\r\nCreate", mouseUp.X, mouseUp.Y);
                        bVRR = false;
                     }

                     labelRangeRing.Hide();
                     return;
                  }

                  // ---------------------------------------------
                  // 54. Finish route append, insert, move action.
                  // ---------------------------------------------
                  //  The prior operation was :
                  //   a. Append route points to the end of the route?
                  //   b. Insert route point before a point?
                  //   c. Move a route point to a new position?
                  if (routeAppend.Checked)
                  {
                     // Route append calls AppendRoutePoint with no position passed, while route
                     // insert places a new point at the release. The menu checks stay on, so each
                     // further click repeats the action.
                     AppendRoutePoint();
                     ShouldDrawNewOverlay();
                     return;
                  }

                  if (routeInsert.Checked)
                  {
                     latM = GetLatFromY(mouseUp.Y); lonM = GetLonFromX(mouseUp.X);
                     ClassRoute.Insert(new ClassRoutePoint(latM, lonM));
                     ShouldDrawNewOverlay();
                     return;
                  }

                  if (routeMove.Checked)
                  {
                     // After a route point move, the route report table is rebuilt along with the
                     // overlay.
                     ShouldDrawNewOverlay();
                     ClassForms.formRouteReport.InitializeTable();
                     return;
                  }

                  // --------------------------------------
                  // 55. Select a route link to activate?
                  // --------------------------------------
                  // A route may have multiple links.
                  // The selected link will override other
                  // route links and enforce use of the selected route.
                  if (ClassRoute.points.Count > 0)
                  {
                     // Only a selected route point can toggle a link. The search starts in
                     // ClassRoute.points. When it meets an enabled link before finding a match, it
                     // continues in that link's points from their start. The first point with
                     // equal lat and lon toggles its own link, if it has one, and ends the
                     // handler.
                     ClassRoutePoint selectedPoint = ClassRoute.SelectedPoint;
                     if (selectedPoint != null)
                     {
                        List<ClassRoutePoint> points = ClassRoute.points;
                        bool linked = true;
                        while (linked)
                        {
                           linked = false;
                           for (int item = 0; item < points.Count; item++)
                           {
                              ClassRoutePoint point = points[item];
                              if (selectedPoint.lat == point.lat && selectedPoint.lon == point.lon)
                              {
                                 if (point.link != null)
                                 {
                                    ClassRoute.IsModified = true;
                                    point.link.enabled = !point.link.enabled;
                                    ClassForms.formRouteReport.InitializeTable();
                                    ShouldDrawNewOverlay();
                                 }
                                 return;
                              }
                              if (point.link != null && point.link.enabled)
                              {
                                 // Switching lists breaks out of the for loop and the while loop
                                 // starts it again. The walk thus follows enabled links until the
                                 // selected point is found or a list ends without one.
                                 points = point.link.points;
                                 linked = true;
                                 break;
                              }
                           }
                        }
                     }
                  }

                  // --------------------------------------
                  // 56. Do a tracer operation.
                  // --------------------------------------
                  // Append points to the track.
                  if (tracerAppend.Checked)
                  {
                     // Tracer append uses the same AppendRoutePoint call as route append.
                     AppendRoutePoint();
                     return;
                  }

                  // Insert a track point before the selected point.
                  if (tracerInsert.Checked)
                  {
                     latM = GetLatFromY(mouseUp.Y); lonM = GetLonFromX(mouseUp.X);
                     // The tracer insert converts the release position to float coordinates and
                     // inserts the point. It then calls ClearMouseModal, so each activation
                     // inserts only one point.
                     ClassRoute.Insert(new ClassRoutePoint((float)latM, (float)lonM));
                     ClearMouseModal();
                     ShouldDrawNewOverlay();
                     return;
                  }

                  // Move a point.
                  if (tracerMove.Checked)
                  {
                     // Tracer move and waypoint move only redraw the overlay on release.
                     ShouldDrawNewOverlay();
                     return;
                  }

                  // Must click the Move button to get this to work.
                  if (menuWaypointMove.Checked)
                  {
                     ShouldDrawNewOverlay();
                     return;
                  }

                  // --------------------------------------
                  // 57. Do a Marine Coverage Generator operation.
                  // --------------------------------------
                  //  Primarily for:
                  //   a. Booleans (nodes, lines, and areas).
                  //   b. Chains
                  //   c. Boundary
                  //   d. Soundings
                  //   e. Points
                  if (ClassForms.formMcgEditor.Visible)
                  {
                     // ------------------------------------
                     // If node move or 45deg is active then 
                     // complete the operation.
                     // ------------------------------------
                     if (mcgNodeMove.Checked || mcgNodeMove45.Checked || mcgNodeMoveNS.Checked || mcgNodeMoveWE.Checked)
                     {
                        // Redraw the element on latest mouse coordinates.
                        if (mcgSelectedNode != null)
                        {
                           // When a node move mode is active, the selected node is drawn at its
                           // final position and a redraw is requested. This does not return, so
                           // the chain, boundary and other checks below still run.
                           mcgSelectedNode.Draw(false);
                        }
                        ShouldRedraw();
                     }

                     // -----------------
                     // Chains operations?
                     // -----------------
                     if (ClassForms.formMcgEditor.buttonChains.Checked)
                     {
                        // Chain edits need a boundary and a click inside boundary.mcg; outside it,
                        // a beep sounds and nothing changes. A selected chain and an MCG are
                        // needed after that.
                        ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
                        if (boundary == null) return;
                        lonM = GetLonFromX(mouseUp.X);
                        latM = GetLatFromY(mouseUp.Y);
                        if (!ValidLatLon(latM, lonM)) return;

                        if (!boundary.mcg.Contains(latM, lonM))
                        {
                           System.Media.SystemSounds.Beep.Play();
                           return;
                        }
                        if (mcgSelectedChain == null) return;

                        ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
                        if (mcg == null) return;

                        if (mcgChainAppend.Checked)
                        {
                           // A nearby existing node is reused, or else a new node is added at the
                           // release. With no selected node, it goes to the end of the chain.
                           // Otherwise it goes after the selected node, and the node returned by
                           // Append becomes the selected one, so the next click continues from it.
                           ClassMcgNode nextNode = SelectNode(mcg, mouseUp.X, mouseUp.Y);
                           if (nextNode == null)
                              nextNode = ClassForms.formMcgEditor.GetNodes().AddNode(latM, lonM, false);
                           if (mcgSelectedNode == null)
                              mcgSelectedChain.Append(nextNode);
                           else
                           {
                              mcgSelectedNode = mcgSelectedChain.Append(mcgSelectedNode, nextNode);
                           }
                           mcgSelectedChain.Draw();
                           return;
                        }
                        else if (mcgChainInsert.Checked)
                        {
                           // Insert needs a selected node. The picked or new node is passed to
                           // Insert together with the selected node, and mcgSelectedNode is not
                           // changed.
                           if (mcgSelectedNode == null) return;
                           ClassMcgNode nextNode = SelectNode(mcg, mouseUp.X, mouseUp.Y);
                           if (nextNode == null)
                              nextNode = ClassForms.formMcgEditor.GetNodes().AddNode(latM, lonM, false);
                           mcgSelectedChain.Insert(mcgSelectedNode, nextNode);
                           mcgSelectedChain.Draw();
                           return;
                        }
                     }

                     // -----------------
                     // Boundary operations?
                     // -----------------
                     if (ClassForms.formMcgEditor.buttonBoundary.Checked)
                     {
                        // Boundary append is one-shot: its check and the selected boundary node
                        // are cleared after every click. With a selected node, the point goes
                        // after it. Without one, the point is added to the end only while the
                        // boundary is not closed; a closed boundary gives a beep instead.
                        if (mcgBoundaryAppend.Checked)
                        {
                           ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
                           if (boundary == null) return;
                           lonM = GetLonFromX(mouseUp.X);
                           latM = GetLatFromY(mouseUp.Y);
                           if (!ValidLatLon(latM, lonM))
                           {
                              System.Media.SystemSounds.Beep.Play();
                              return;
                           }
                           if (!boundary.mcg.Contains(latM, lonM))
                           {
                              System.Media.SystemSounds.Beep.Play();
                              return;
                           }
                           if (mcgSelectedBoundaryNode != null)
                           {
                              if (boundary.InsertAfter(mcgSelectedBoundaryNode, latM, lonM, true) != null)
                              {
                                 boundary.Draw();
                                 ClassForms.formMcgEditor.labelBoundary.Text = boundary.Nodes.Count.ToString();
                                 ClassForms.formMcgEditor.SetModified(true);
                              }
                              mcgBoundaryAppend.Checked = false;
                              mcgSelectedBoundaryNode = null;
                           }
                           else
                           {
                              mcgBoundaryAppend.Checked = false;
                              mcgSelectedBoundaryNode = null;
                              if (!boundary.IsClosed())
                              {
                                 if (boundary.Add(latM, lonM) != null)
                                 {
                                    boundary.Draw();
                                    ClassForms.formMcgEditor.labelBoundary.Text = boundary.Nodes.Count.ToString();
                                    ClassForms.formMcgEditor.SetModified(true);
                                 }
                              }
                              else
                              {
                                 System.Media.SystemSounds.Beep.Play();
                              }
                           }
                           return;
                        }
                        else if (mcgBoundaryInsert.Checked)
                        {
                           // The node returned by Insert becomes the selected boundary node, so
                           // repeated inserts continue from the newest node. The node count label
                           // is updated each time.
                           ClassMcgFeatureBoundary boundary = ClassForms.formMcgEditor.GetBoundary();
                           if (boundary == null || mcgSelectedBoundaryNode == null) return;
                           latM = GetLatFromY(mouseUp.Y);
                           lonM = GetLonFromX(mouseUp.X);
                           if (!ValidLatLon(latM, lonM)) return;
                           if (!boundary.mcg.Contains(latM, lonM))
                           {
                              System.Media.SystemSounds.Beep.Play();
                              return;
                           }
                           mcgSelectedBoundaryNode = boundary.Insert(mcgSelectedBoundaryNode, latM, lonM, true);
                           ClassForms.formMcgEditor.labelBoundary.Text = boundary.Nodes.Count.ToString();
                           ClassForms.formMcgEditor.SetModified(true);
                           boundary.Draw();
                           return;
                        }
                     }

                     // -------------------
                     // Soundings operations?
                     // -------------------
                     if (ClassForms.formMcgEditor.buttonSoundings.Checked)
                     {
                        if (mcgSoundingCreate.Checked)
                        {
                           ClassMcgFeatureSoundings soundings = ClassForms.formMcgEditor.GetSoundings();
                           if (soundings == null) return;
                           latM = GetLatFromY(mouseUp.Y);
                           lonM = GetLonFromX(mouseUp.X);
                           if (!ValidLatLon(latM, lonM)) return;
                           ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
                           // A sounding must fall inside the MCG boundary polygon. Clicks outside
                           // it return with no message.
                           if (mcg == null || !mcg.Boundary.PointInPolygon(latM, lonM, true)) return;

                           // Get a new sounding depth.
                           using FormDepth formDepth = new FormDepth();
                           // The depth dialog is prefilled with the last accepted depth, formatted
                           // with one decimal in the invariant culture, so 12.34 shows as 12.3.
                           // priorSounding counts as set only while it is below float.MaxValue.
                           if (priorSounding < float.MaxValue)
                           {
                              formDepth.textBoxValue.Text = priorSounding.ToString("F1", CultureInfo.InvariantCulture);
                           }
                           if (formDepth.ShowDialog(this) != DialogResult.OK) return;
                           string value = formDepth.textBoxValue.Text;
                           if (String.IsNullOrWhiteSpace(value))
                           {
                              MessageBox.Show(this,
                                 "Depth value not valid.", "Could not set the depth");
                              return;
                           }
                           float depth = 0;
                           try
                           {
                              // Parsing uses the invariant culture, so the decimal separator is a
                              // point. After a failed parse, the break leaves the NCO mode switch,
                              // which ends the handler just as a return would.
                              depth = float.Parse(value, CultureInfo.InvariantCulture);
                              priorSounding = depth;
                           }
                           catch (Exception ex)
                           {
                              MessageBox.Show(this, ex.Message, "Could not set the depth");
                              break;
                           }

                           // Only when soundings.Add returns a sounding is it modified, counted
                           // and marked. The mark is a 5-pixel red square drawn from 2 pixels left
                           // of and above the point.
                           ClassMcgSounding sounding = soundings.Add(latM, lonM, depth);
                           if (sounding != null)
                           {
                              McgSoundingModify(sounding);
                              ClassForms.formMcgEditor.labelSoundings.Text = soundings.list.Count.ToString();
                              ClassForms.formMcgEditor.SetModified(true);
                              float xM = GetXfromLon(lonM);
                              float yM = GetYfromLat(latM);
                              Bitmap clone = ClassBitmaps.GetOverlayClone();
                              using (Graphics g = ClassDisplay.GetGraphics(clone))
                              {
                                 g.DrawRectangle(Pens.Red, xM - 2, yM - 2, 5, 5);
                                 SetImage(clone, false);
                              }
                           }
                           return;
                        }
                     }

                     // --------------------
                     // Points operations?
                     // --------------------
                     if (ClassForms.formMcgEditor.buttonPoints.Checked)
                     {
                        if (mcgPointCreate.Checked)
                        {
                           ClassMcgFeaturePoints points = ClassForms.formMcgEditor.GetPoints();
                           if (points == null) return;
                           latM = GetLatFromY(mouseUp.Y);
                           lonM = GetLonFromX(mouseUp.X);
                           if (!ValidLatLon(latM, lonM)) return;
                           ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
                           if (mcg == null || !mcg.Boundary.PointInPolygon(latM, lonM, true)) return;
                           // Points follow the same inside-boundary rule as soundings before
                           // McgPointCreate adds one at the release.
                           McgPointCreate(points, latM, lonM);
                           return;
                        }
                     }

                     // --------------------
                     // Lines operations?
                     // --------------------
                     if (ClassForms.formMcgEditor.buttonLines.Checked)
                     {
                        // Line edits need a selected MCG line. The chain steps build one chain
                        // reference over two clicks, while the node steps add one node per click.
                        if (mcgSelectedLine == null) return;
                        latM = GetLatFromY(mouseUp.Y);
                        lonM = GetLonFromX(mouseUp.X);

                        // Select node in the chain.
                        ClassMcgChain chain;
                        ClassMcgNode referenceNode;
                        // On the first click, a chain node near the release becomes the entry of a
                        // new chain reference, and a guide line is drawn from the selected node.
                        // On the second click, with a reference present, the node picked on the
                        // chain becomes the exit and must differ from the entry.
                        if (mcgLineAppendChainNode.Checked)
                        {
                           if (mcgSelectedLine == null) return;
                           chain = SelectChain(mouseUp.X, mouseUp.Y);
                           if (chain == null) return;
                           referenceNode = chain.SelectNode(MP, mouseUp.X, mouseUp.Y, W, H);
                           if (referenceNode == null) return;
                           if (mcgChainReference != null)
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              if (mcgChainReference.enter == referenceNode)
                              {
                                 MessageBox.Show(this,
                                    $"Please select the node where you want to exit chain {chain.cid}\r\n\r\n" +
                                    $"The node cannot be the entry node {mcgChainReference.enter.nid}",
                                    "Could not reference the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference.exit = referenceNode;

                              // This is first node.
                              if (mcgSelectedNode == null)
                              {
                                 // With no selected node, the reference is added at the end of
                                 // LineItems. The mode then switches to appending nodes, and the
                                 // exit node becomes the selected node.
                                 mcgSelectedLine.LineItems.Add(mcgChainReference);
                                 mcgLineAppendChainNode.Checked = false;
                                 mcgLineAppendNode.Checked = true;
                                 mcgChainReference = null;
                                 mcgSelectedNode = referenceNode;
                                 mcgSelectedLine.DrawLine();
                                 SetLabelData("MCG edit\r\nAPPEND chain to node", mouseUp.X, mouseUp.Y);
                                 return;
                              }
                              // The reference goes right after the selected node. With items N1,
                              // N2, N3, N4 and N2 selected at index 1, index becomes 2 and the
                              // reference is inserted there, between N2 and N3. When the selected
                              // node is last, the reference is added at the end.
                              for (int index = 0; index < mcgSelectedLine.LineItems.Count; index++)
                              {
                                 ClassMcgNode node = mcgSelectedLine.LineItems[index] as ClassMcgNode;
                                 if (node != null)
                                 {
                                    if (node.nid == mcgSelectedNode.nid)
                                    {
                                       index++;
                                       if (index < mcgSelectedLine.LineItems.Count - 1)
                                       {
                                          mcgSelectedLine.LineItems.Insert(index, mcgChainReference);
                                       }
                                       else
                                       {
                                          mcgSelectedLine.LineItems.Add(mcgChainReference);
                                       }
                                       mcgLineAppendChainNode.Checked = false;
                                       mcgLineAppendNode.Checked = true;
                                       mcgChainReference = null;
                                       mcgSelectedNode = referenceNode;
                                       mcgSelectedLine.DrawLine();
                                       SetLabelData("MCG edit\r\nAPPEND chain to node", mouseUp.X, mouseUp.Y);
                                       return;
                                    }
                                 }
                              }
                              // Reached when no node in LineItems has the selected node's nid. The
                              // pending reference is kept for another try.
                              MessageBox.Show(this,
                                 "Could not link the chain to the node.\r\n\r\nPlease try again.",
                                 "An unexpected error occurred");
                              return;
                           }
                           else
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference = new ClassMcgChainReference(chain, referenceNode, null);
                              SetLabelData("MCG edit\r\nSELECT CHAIN END NODE", mouseUp.X, mouseUp.Y);
                              McgDrawLine(mcgSelectedNode, referenceNode);
                              return;
                           }
                        }

                        // Insert needs a selected node. The reference is inserted at that node's
                        // index, which puts it before the selected node, and the mode then
                        // switches to inserting nodes.
                        if (mcgLineInsertChainNode.Checked)
                        {
                           if (mcgSelectedLine == null) return;
                           if (mcgSelectedNode == null) return;              // A reference node must be selected when using insert.
                           chain = SelectChain(mouseUp.X, mouseUp.Y);
                           if (chain == null) return;
                           referenceNode = chain.SelectNode(MP, mouseUp.X, mouseUp.Y, W, H);
                           if (referenceNode == null) return;
                           if (mcgChainReference != null)
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain a reference to node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              if (mcgChainReference.enter == referenceNode)
                              {
                                 MessageBox.Show(this,
                                    $"Please select the node where you want to exit the chain {chain.cid}\r\n\r\n" +
                                    $"The node cannot be the entry node {mcgChainReference.enter.nid}",
                                    "Could not reference the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference.exit = referenceNode;
                              for (int index = 0; index < mcgSelectedLine.LineItems.Count; index++)
                              {
                                 ClassMcgNode node = mcgSelectedLine.LineItems[index] as ClassMcgNode;
                                 if (node != null)
                                 {
                                    if (node.nid == mcgSelectedNode.nid)
                                    {
                                       if (index < mcgSelectedLine.LineItems.Count)
                                       {
                                          mcgSelectedLine.LineItems.Insert(index, mcgChainReference);
                                       }
                                       else
                                       {
                                          return;
                                       }
                                       mcgLineInsertChainNode.Checked = false;
                                       mcgLineInsertNode.Checked = true;
                                       mcgChainReference = null;
                                       mcgSelectedNode = referenceNode;
                                       mcgSelectedLine.DrawLine();
                                       return;
                                    }
                                 }
                              }
                              return;
                           }
                           else
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain a reference to node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference = new ClassMcgChainReference(chain, referenceNode, null);
                              SetLabelData("MCG edit\r\nSELECT CHAIN END NODE", mouseUp.X, mouseUp.Y); McgDrawLine(mcgSelectedNode, referenceNode);
                              return;
                           }
                        }

                        // Nodes operations.
                        referenceNode = SelectNode(mouseUp.X, mouseUp.Y);
                        if (referenceNode == null) return;

                        // Append node to line.
                        if (mcgLineAppendNode.Checked)
                        {
                           // The first appended node is added to the line; later ones go after the
                           // selected node. The selection then moves to the new node, so
                           // successive clicks build the line in order.
                           if (mcgSelectedNode == null)
                           {
                              mcgSelectedLine.Add(referenceNode);
                           }
                           else
                           {
                              mcgSelectedLine.InsertAfter(mcgSelectedNode, referenceNode);
                           }
                           mcgSelectedNode = referenceNode;
                           mcgSelectedLine.DrawLine();
                           return;
                        }

                        // Insert node to line.
                        if (mcgLineInsertNode.Checked)
                        {
                           // Insert places the picked node before the selected one and makes it
                           // the new selected node.
                           if (mcgSelectedNode == null) return;         // A reference node must be selected when using insert.
                           if (referenceNode == null)
                           {
                              mcgSelectedLine.Insert(mcgSelectedNode, latM, lonM);
                           }
                           else
                           {
                              mcgSelectedLine.InsertBefore(mcgSelectedNode, referenceNode);
                           }
                           mcgSelectedNode = referenceNode;
                           mcgSelectedLine.DrawLine();
                           return;
                        }
                     }

                     // --------------------
                     // Area operations?
                     // --------------------
                     if (ClassForms.formMcgEditor.buttonAreas.Checked)
                     {
                        // Area edits mirror the line edits with some differences: appending a
                        // chain needs a selected node, the exit node must belong to the entry's
                        // chain, and a failed link resets the area selection state.
                        if (mcgSelectedArea == null) return;
                        latM = GetLatFromY(mouseUp.Y);
                        lonM = GetLonFromX(mouseUp.X);
                        ClassMcgChain chain;
                        ClassMcgNode referenceNode;

                        // Select chain node for area operation.
                        if (mcgAreaAppendChainNode.Checked)
                        {
                           // The reference node is required to tie the end of the chain to.
                           if (mcgSelectedNode == null) return;
                           chain = SelectChain(mouseUp.X, mouseUp.Y);
                           if (chain == null) return;
                           referenceNode = chain.SelectNode(MP, mouseUp.X, mouseUp.Y, W, H);
                           if (referenceNode == null) return;
                           if (mcgChainReference != null)
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              if (mcgChainReference.chain != chain)
                              {
                                 MessageBox.Show(this,
                                    $"Please select the chain exit node chain {mcgChainReference.chain.cid}\r\n\r\n" +
                                    $"The node is not from chain {mcgChainReference.chain.cid}",
                                    "Could not reference the chain node"
                                    );
                                 return;
                              }
                              if (mcgChainReference.enter == referenceNode)
                              {
                                 MessageBox.Show(this,
                                    $"Please select the node where you want to exit chain {chain.cid}\r\n\r\n" +
                                    $"The node cannot be the entry node {mcgChainReference.enter.nid}",
                                    "Could not reference the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference.exit = referenceNode;
                              for (int index = 0; index < mcgSelectedArea.LineItems.Count; index++)
                              {
                                 ClassMcgNode node = mcgSelectedArea.LineItems[index] as ClassMcgNode;
                                 if (node != null)
                                 {
                                    if (node.nid == mcgSelectedNode.nid)
                                    {
                                       index++;
                                       if (index < mcgSelectedArea.LineItems.Count - 1)
                                       {
                                          mcgSelectedArea.LineItems.Insert(index, mcgChainReference);
                                       }
                                       else
                                       {
                                          mcgSelectedArea.LineItems.Add(mcgChainReference);
                                       }
                                       mcgAreaAppendChainNode.Checked = false;
                                       mcgAreaAppendNode.Checked = true;
                                       mcgChainReference = null;
                                       mcgSelectedNode = referenceNode;
                                       mcgSelectedArea.DrawArea(false);
                                       SetLabelData("MCG edit\r\nAPPEND chain to node", mouseUp.X, mouseUp.Y);
                                       return;
                                    }
                                 }
                              }
                              // When the selected node is not found in the area's items, every
                              // area editing selection and the pending reference are cleared
                              // before the error is shown, so editing restarts from nothing.
                              mcgAreaAppendChainNode.Checked = false;
                              mcgAreaAppendNode.Checked = false;
                              mcgChainReference = null;
                              mcgSelectedChain = null;
                              mcgSelectedNode = null;
                              mcgSelectedArea = null;
                              MessageBox.Show(this,
                                 "An unexpected error occurred.\r\n\r\nPlease try again.",
                                 "Could not link the chain to the area");
                              return;
                           }
                           else
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference = new ClassMcgChainReference(chain, referenceNode, null);
                              SetLabelData("MCG edit\r\nSELECT CHAIN END NODE", mouseUp.X, mouseUp.Y); McgDrawLine(mcgSelectedNode, referenceNode);
                              break;
                           }
                        }

                        // Select chain insert node for area operation.
                        if (mcgAreaInsertChainNode.Checked)
                        {
                           // The reference node is required to tie the end of the chain to.
                           if (mcgSelectedNode == null) return;
                           chain = SelectChain(mouseUp.X, mouseUp.Y);
                           if (chain == null) return;
                           referenceNode = chain.SelectNode(MP, mouseUp.X, mouseUp.Y, W, H);
                           if (referenceNode == null) return;
                           if (mcgChainReference != null)
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              if (mcgChainReference.enter == referenceNode)
                              {
                                 MessageBox.Show(this,
                                    $"Please select the node where you want to exit the chain {chain.cid}\r\n\r\n" +
                                    $"The node cannot be the entry node {mcgChainReference.enter.nid}",
                                    "Could not reference the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference.exit = referenceNode;
                              for (int index = 0; index < mcgSelectedArea.LineItems.Count; index++)
                              {
                                 ClassMcgNode node = mcgSelectedArea.LineItems[index] as ClassMcgNode;
                                 if (node != null)
                                 {
                                    if (node.nid == mcgSelectedNode.nid)
                                    {
                                       if (index < mcgSelectedArea.LineItems.Count)
                                       {
                                          mcgSelectedArea.LineItems.Insert(index, mcgChainReference);
                                       }
                                       else
                                       {
                                          return;
                                       }
                                       mcgAreaInsertChainNode.Checked = false;
                                       mcgAreaAppendNode.Checked = true;
                                       mcgChainReference = null;
                                       mcgSelectedNode = referenceNode;
                                       mcgSelectedArea.DrawArea(false);
                                       return;
                                    }
                                 }
                              }
                              break;
                           }
                           else
                           {
                              if (!chain.Contains(referenceNode))
                              {
                                 MessageBox.Show(this,
                                    $"Chain {chain.cid} does not contain node {referenceNode.nid}.\r\n\r\nPlease try again.",
                                    "Could not link the chain node"
                                    );
                                 return;
                              }
                              mcgChainReference = new ClassMcgChainReference(chain, referenceNode, null);
                              SetLabelData("MCG edit\r\nSELECT CHAIN END NODE", mouseUp.X, mouseUp.Y); McgDrawLine(mcgSelectedNode, referenceNode);
                              break;
                           }
                        }

                        // Step 2: Select regular mcg node for area operation.
                        referenceNode = SelectNode(mouseUp.X, mouseUp.Y);
                        // The break statements in the area steps leave the NCO mode switch and so
                        // end the handler, just as return does.
                        if (referenceNode == null) break;

                        // Append nodes?
                        if (mcgAreaAppendNode.Checked)
                        {
                           // With no selected node, the first click only selects the picked node.
                           // Each later click adds the picked node to the area and moves the
                           // selection to it. Once IsClosed reports true, a full redraw is
                           // requested.
                           if (mcgSelectedNode != null) mcgSelectedArea.Add(referenceNode);
                           mcgSelectedNode = referenceNode;
                           mcgSelectedArea.DrawArea(false);
                           if (mcgSelectedArea.IsClosed()) ShouldRedraw();
                           break;
                        }

                        // Insert nodes?
                        if (mcgAreaInsertNode.Checked)
                        {
                           // Insert needs a selected node. The picked node goes before it and
                           // becomes the new selection.
                           if (mcgSelectedNode == null) return;         // A reference node must be selected when using insert.
                           if (referenceNode == null)
                           {
                              mcgSelectedArea.Insert(mcgSelectedNode, latM, lonM);
                           }
                           else
                           {
                              mcgSelectedArea.InsertBefore(mcgSelectedNode, referenceNode);
                           }
                           mcgSelectedNode = referenceNode;
                           mcgSelectedArea.DrawArea(false);
                           break;
                        }
                     }
                  }
                  // End of the default case. Every other NCO case has already broken out or
                  // returned.
                  break;
            }
         }
      }
   }
}

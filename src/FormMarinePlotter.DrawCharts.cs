/*
 * Renders chart layers onto a Graphics surface: raster charts positioned from their
 * pixel-to-lat/lon reference points with optional clip polygons, ENC and MCG vector charts drawn
 * in layer passes, red coverage rectangles, and map tiles or their "not found" markers. The shared
 * flag bTerminate is checked between steps so a redraw can stop early. Menu check states choose
 * clipping, region outlines and strip drawing, and dUnits gathers the depth units of what was
 * drawn. Large or translucent raster bitmaps go through DrawImage, which cuts them into horizontal
 * strips and copies each strip with CopyBitmapRegion before drawing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Media;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using MarinePlotter.Properties;
using ShapefileLib;

namespace MarinePlotter
{
  public partial class FormMarinePlotter : Form
  {
    #region Draw Raster

    /// <summary>
    /// Draws one raster chart under a transform built from its reference points, then restores the
    /// Graphics state. If there is only one reference point, the pair search finds no pair, rd1
    /// stays 0, Error0121 is logged and nothing is drawn.
    /// </summary>
    private void DrawRNC(Graphics g, ClassRncData data, bool fromImgData = false)
    {
      if (bTerminate)
      {
        return;
      }

      if (data.visible)
      {
        if (data.references.Count < 1)
        {
          ClassErrors.Write("Error0120", "FormMarinePlotter",
            ".DrawRNC ... data.reference.Count == 0\r\nCould not position the RNC.");
          return;
        }

        // dUnits keeps each depth unit once, however many charts use it.
        if (!dUnits.Contains(data.depthUnits))
        {
          dUnits.Add(data.depthUnits);
        }

        // The transform and clip are saved so later layers are unaffected by this chart; they are
        // put back only when bClipChart is false.
        Matrix mtxSave = g.Transform;
        Region rgnSave = g.Clip;

        Point[] ppts = null;

        bool loadedIncludes = false;

        // In chart-rectangle test mode the raster clip is skipped and a red outline of the bitmap
        // is drawn in its own pixel coordinates instead.
        bool bClipChart = (ClassForms.formTestAllCharts != null &&
                           ClassForms.formTestAllCharts.checkBoxDrawChartRectangle.Checked);

        // Image data is clipped only if the IMG clip menu item is checked and test mode is off;
        // RNC data is clipped if the RNC clip menu item is checked, whether or not test mode is
        // on.
        bool doClip = (!bClipChart && fromImgData && menuImgClipRegion.Checked) ||
                      (!fromImgData && menuRncClipRegion.Checked);

        if (doClip)
        {
          // An include polygon needs more than three vertices. Its lat/lon points become truncated
          // screen pixels, and SetClip(path) replaces the current clip with it.
          if (data.clippingIncludePoints != null &&
              data.clippingIncludePoints.Count > 3)
          {
            try
            {
              int j = 0;
              // ppts outlives this block; the region outline drawn after restore uses it, and
              // after the exclude loop it holds the last exclude polygon built.
              ppts = new Point[data.clippingIncludePoints.Count];
              foreach (ClassCoordinate p in data.clippingIncludePoints)
              {
                int px = (int) GetXfromLon(p.lon);
                int py = (int) GetYfromLat(p.lat);
                ppts[j].X = px;
                ppts[j].Y = py;
                j++;
              }

              var path = new GraphicsPath
              {
                FillMode = FillMode.Winding
              };
              path.AddPolygon(ppts);
              g.SetClip(path);

              loadedIncludes = true;
            }
            catch (Exception ex)
            {
              // On failure the chart is still drawn, only without the include clip, and
              // loadedIncludes stays false.
              MessageBox.Show(this,
                string.Format(
                  "The INCLUDE region clipping polygon is invalid.\r\n\r\n" +
                  "{0}\r\n\r\n{1}", ex.Message, data.pathname),
                "Could not clip the chart region");
            }
          }

          if (data.clippingExcludeList != null &&
              data.clippingExcludeList.Count > 0)
          {
            try
            {
              // Each exclude polygon with more than three vertices is cut out of the current clip
              // with CombineMode.Exclude; shorter lists are passed over without a message.
              foreach (var list in data.clippingExcludeList)
              {
                if (list.Count > 3)
                {
                  int j = 0;
                  ppts = new Point[list.Count];
                  foreach (ClassCoordinate p in list)
                  {
                    int px = (int) GetXfromLon(p.lon);
                    int py = (int) GetYfromLat(p.lat);
                    ppts[j].X = px;
                    ppts[j].Y = py;
                    j++;
                  }

                  {
                    var path = new GraphicsPath
                    {
                      FillMode = FillMode.Winding
                    };
                    path.AddPolygon(ppts);
                    g.SetClip(path, CombineMode.Exclude);
                  }
                }
              }
            }
            catch (Exception ex)
            {
              MessageBox.Show(this,
                string.Format(
                  "An EXCLUDE region clipping polygon is invalid.\r\n\r\n" +
                  "{0}\r\n\r\n{1}", ex.Message, data.pathname),
                "Could not clip the chart region");
            }
          }
        }

        // The coverage polygon is shifted by the chart's degree offsets before projection, so the
        // clip moves with the offset image.
        if (doClip && data.polyList.Count > 1)
        {
          var pts = new PointF[data.polyList.Count];
          for (int j = 0; j < data.polyList.Count; j++)
          {
            float px = GetXfromLon(data.polyList[j].lon + data.xOffset);
            float py = GetYfromLat(data.polyList[j].lat + data.yOffset);
            pts[j].X = px;
            pts[j].Y = py;
          }

          var path = new GraphicsPath();
          path.AddPolygon(pts);
          path.FillMode = FillMode.Winding;
          // After an include region, the coverage polygon is intersected with it and its exclude
          // cut-outs. Without one, the coverage polygon is intersected with the current clip.
          if (loadedIncludes)
          {
            g.SetClip(path, CombineMode.Intersect);
          }
          else
          {
            g.SetClip(path, CombineMode.Intersect);
          }
        }

        // Searches for the two reference points farthest apart in bitmap pixels, which gives the
        // most precise scale. The inner loop leaves i1 equal to Count, so the outer loop runs once
        // and only pairs with reference 0 are compared. Example: references at (0,0), (100,0) and
        // (0,300) give squared distances 10000 and 90000, so i1Best = 2 and rd1 = 90000.
        ClassPixelLatLonRef rp0, rp1;
        // i0Best starts at Count and i1Best at -1, so the later i1Best >= i0Best test fails unless
        // a pair was recorded.
        int i0 = 0, i1 = i0 + 1, i0Best = data.references.Count, i1Best = -1;
        double rd1 = 0.0;
        double dx, dy;
        while (i1 < data.references.Count)
        {
          rp0 = data.references[i0];
          int x0 = rp0.X;
          int y0 = rp0.Y;
          i1 = i0 + 1;
          for (; i1 < data.references.Count; i1++)
          {
            rp1 = data.references[i1];
            int x1 = rp1.X;
            int y1 = rp1.Y;
            //use base 0 as the longest distance reference, not 0 & 1 which may y-overlap
            dx = x1 - x0;
            dy = y1 - y0;
            dx *= dx;
            dy *= dy;
            double d = dx + dy;
            if (rd1 < d)
            {
              rd1 = d;
              i0Best = i0;
              i1Best = i1;
            }
          }

          i0++;
        }

        // rd1 is 0 when there is a single reference or every reference shares reference 0's pixel;
        // nothing is drawn, but clip and transform are still restored below.
        if (rd1 == 0)
        {
          ClassErrors.Write("Error0121", "FormMarinePlotter", ".DrawRNC ... Invalid scale value rd1 = 0.");
        }
        else if (i1Best >= i0Best && rd1 != 0)
        {
          // Both references are projected to screen, and the ratio of screen distance to bitmap
          // distance gives one uniform scale. Example: 500 bitmap pixels apart and 250 screen
          // pixels apart gives a scale of 0.5.
          var px0 = data.references[i0Best];
          rp1 = data.references[i1Best];
          double lon0 = px0.lon;
          double lat0 = px0.lat;
          double lon1 = rp1.lon;
          double lat1 = rp1.lat;

          float x0 = GetXfromLon(lon0);
          var y0 = (float) GetYfromLat(lat0);
          float x1 = GetXfromLon(lon1);
          var y1 = (float) GetYfromLat(lat1);

          dx = x1 - x0;
          dy = y1 - y0;

          double bmDistance = (dx * dx) + (dy * dy);

          bmDistance = Math.Sqrt(bmDistance);

          rd1 = Math.Sqrt(rd1);

          // Reference 0's bitmap pixel is the anchor placed on its projected screen position.
          float x = px0.X;
          float y = px0.Y;


          // The offset is turned into screen pixels as the projected difference between
          // lon0+xOffset and lon0 (and likewise for lat), and it is applied first so it moves the
          // whole chart.
          if (data.xOffset != 0 || data.yOffset != 0)
          {
            float xOffset = GetXfromLon(lon0 + data.xOffset);
            var yOffset = (float) GetYfromLat(lat0 + data.yOffset);
            xOffset -= x0;
            yOffset -= y0;
            g.TranslateTransform(xOffset, yOffset);
          }

          // GDI+ prepends each of these calls, so a bitmap point is first moved by -anchor, then
          // rotated, then scaled, then translated to (x0, y0). Bitmap pixel (x, y) therefore lands
          // exactly on the anchor's screen point.
          g.TranslateTransform(x0, y0);

          var bmScLck = (float) (bmDistance / rd1);
          // float.NaN.Equals(float.NaN) is true, so this test rejects a NaN scale as well as a
          // zero scale.
          if (bmScLck != 0 && bmScLck.Equals(float.NaN) == false)
          {
            float scaleX;
            float scaleY;
            scaleX = scaleY = bmScLck;

            bool scaled = true;
            try
            {
              g.ScaleTransform(scaleX, scaleY);
            }
            catch (Exception exb)
            {
              ClassErrors.Write("Error0123", "FormMarinePlotter", string.Format(
                ".DrawRNC angle {0}, scaleX {1}, scaleY {2} ... {3}", data.angle, scaleX, scaleY, exb.Message));
              scaled = false;
            }

            if (scaled)
            {
              // Only positive angles cause a rotation.
              if (data.angle > 0)
              {
                g.RotateTransform(-data.angle);
              }

              g.TranslateTransform(-x, -y);

              float transparency = fromImgData ? ClassDisplay.imgTransparency : ClassDisplay.rncTransparency;
              // Only a fully opaque bitmap under 1048576 pixels (1024 × 1024) is drawn in one
              // call. Translucent or larger bitmaps go through ImageAttributes and strip drawing.
              if (transparency == 1 && data.bmW * data.bmH < 1048576)
              {
                try
                {
                  g.DrawImage(data.bitmap, 0, 0);
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error0124", "FormMarinePlotter", string.Format(
                    ".DrawImage ... g.DrawImage failed\r\n{0}", ex.Message));
                }
              }
              else
              {
                var imageAttr = GetImageAttributes(transparency);
                DrawImage(g, data, 0, 0, imageAttr);
              }
            }
          }
        }

        // In test mode the chart transform and clip remain in effect, so the red rectangle is
        // drawn in bitmap pixels on top of the image, and the state is not restored here.
        if (bClipChart)
        {
          var rectangle = new Rectangle(0, 0, data.bitmap.Width, data.bitmap.Height);
          using (var pen = new Pen(Brushes.Red))
          {
            g.DrawRectangle(pen, rectangle);
          }
        }
        else
        {
          g.Clip = rgnSave;
          g.Transform = mtxSave;

          // These outlines come after the restore, so they are in plain screen coordinates. The
          // coverage polygon is drawn without its offsets and is closed by repeating its first
          // point.
          if (menuImgDrawRegion.Checked || menuRncDrawRegion.Checked)
          {
            if (ClassForms.formTestAllCharts != null &&
                ClassForms.formTestAllCharts.checkBoxClippingEnabled.Checked && ppts != null)
            {
              g.DrawPolygon(Pens.Orange, ppts);
            }
            else if (data.polyList.Count > 1)
            {
              int j = 0;
              var pts = new PointF[data.polyList.Count + 1];
              foreach (ClassCoordinate c in data.polyList)
              {
                float px = GetXfromLon(c.lon);
                float py = GetYfromLat(c.lat);
                pts[j] = new PointF(px, py);
                j++;
              }

              pts[j] = pts[0];

              using (var pen = new Pen(Color.Orange, 3))
              {
                g.DrawPolygon(pen, pts);
              }
            }
          }
        }
      }
    }

    #endregion

    #region Draw ENC

    /// <summary>
    /// Draws every loaded ENC chart whose rectangle overlaps the plot. Areas of all charts are
    /// drawn first, then lines, then points, so no chart's areas cover another chart's lines. Any
    /// exception stops the pass and is logged as Error0125.
    /// </summary>
    private void DrawENC(Graphics g)
    {
      if (ClassENC.EncList.Count > 0)
      {
        if (!dUnits.Contains("METERS"))
        {
          dUnits.Add("METERS");
        }

        try
        {
          // The map scale is truncated to an integer for the threshold test at 9.
          var scale = (int) MP.GetScale();

          var charts = new List<ClassEncData>();
          foreach (ClassEncData data in ClassENC.EncList)
          {
            if (bTerminate)
            {
              break;
            }

            // A chart is dropped when it lies wholly east, west, north or south of the plot; a
            // rectangle that only touches a plot edge counts as outside.
            ClassRectangleLatLon r = data.GetChartRectangle();
            if (r.East <= plotWest)
            {
              continue;
            }

            if (r.West >= plotEast)
            {
              continue;
            }

            if (r.North <= plotSouth)
            {
              continue;
            }

            if (r.South >= plotNorth)
            {
              continue;
            }

            charts.Add(data);
          }

          //draw coverage so upper splat can appear
          foreach (ClassEncData data in charts)
          {
            if (bTerminate)
            {
              break;
            }

            if (data.Areas.List.Count > 0)
            {
              DrawAreas(data, g);
              if (bTerminate)
              {
                break;
              }
            }
          }

          foreach (ClassEncData data in charts)
          {
            if (bTerminate)
            {
              break;
            }

            if (data.Lines.List.Count > 0)
            {
              DrawLines(data, g);
              if (bTerminate)
              {
                break;
              }
            }
          }

          // Below scale 9 no points are drawn; in test mode coverage rectangles are still outlined
          // before returning.
          if (scale < 9)
          {
            if (ClassForms.formTestAllCharts != null &&
                ClassForms.formTestAllCharts.checkBoxDrawChartRectangle.Checked)
            {
              foreach (ClassEncData data in charts)
              {
                if (bTerminate)
                {
                  break;
                }

                ClassRectangleLatLon R = data.GetChartRectangle();
                if (R.Valid())
                {
                  DrawCoverage(g, R);
                }
              }
            }

            return;
          }

          foreach (ClassEncData data in charts)
          {
            if (bTerminate)
            {
              break;
            }

            if (data.Points.List.Count > 0)
            {
              DrawPoints(data, g);
              if (bTerminate)
              {
                break;
              }
            }
          }

          if (ClassForms.formTestAllCharts != null &&
              ClassForms.formTestAllCharts.checkBoxDrawChartRectangle.Checked)
          {
            foreach (ClassEncData data in charts)
            {
              if (bTerminate)
              {
                break;
              }

              ClassRectangleLatLon R = data.GetChartRectangle();
              if (R.Valid())
              {
                DrawCoverage(g, R);
              }
            }
          }
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error0125", "FormMarinePlotter", string.Format(".DrawENC {0}", ex.Message));
        }
      }
    }

    #endregion

    #region Draw MCG

    /// <summary>
    /// Draws visible MCG charts in two passes: first it collects the charts whose coverage overlaps
    /// the plot, then for each one it draws coverage (in test mode), areas, lines and, depending on
    /// scale, points and soundings. A chart that crosses the date line is drawn a second time
    /// shifted by 360 degrees. Any logged failure sets error and is signalled by two exclamation
    /// sounds at the end.
    /// </summary>
    private void DrawMCG(Graphics g, Bitmap bitmap, int scale)
    {
      if (bTerminate)
      {
        return;
      }

      bool error = false;
      if (ClassMCG.McgList.Count > 0)
      {
        //When the scale is too small only the coverage needs to be drawn
        //but not the soundings because they are out of range
        bool terminated = false;
        List<ClassMcgData> data = new List<ClassMcgData>();
        foreach (ClassMcgData mcg in ClassMCG.McgList)
        {
          if (bTerminate)
          {
            terminated = true;
            break;
          }

          if (mcg.Visible == false)
          {
            continue;
          }
            
          // An invalid coverage is logged here but not yet skipped; if it also passes the overlap
          // tests it is logged again as Error2118 and left out.
          ClassRectangleLatLon R = mcg.coverage;
          if (R.Valid() == false)
          {
            ClassErrors.Write("Error2207", "FormMarinePlotter",
              string.Format(".DrawMCG Invalid mcg.coverage rectangle ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E) in {4}.",
                R.North, R.West, R.South, R.East, mcg.pathname));
            error = true;
          }

          // A chart whose coverage runs west of -180 while its east edge is past -180, and that
          // has nodes, skips the overlap tests because it crosses the date line. The other tests
          // use strict comparisons, so a chart touching a plot edge is kept.
          if ((mcg.coverage.West < -180) && (-180 < mcg.coverage.East) &&
              (mcg.Nodes.NodesByID.Count > 0))
          {}
          else if (R.North < plotSouth)
          {
            continue;
          }
          else if (R.South > plotNorth)
          {
            continue;
          }
          else if (R.East < plotWest)
          {
            continue;
          }
          else if (R.West > plotEast)
          {
            continue;
          }

          if (R.Valid())
          {
            data.Add(mcg);
          }
          else
          {
            ClassErrors.Write("Error2118", "FormMarinePlotter",
              string.Format(".DrawMCG Invalid mcg.coverage rectangle ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E) in {4}.",
                R.North, R.West, R.South, R.East, mcg.pathname));
            error = true;
          }
        }

        if (!terminated)
        {
          // areaAcronyms is cleared once per redraw and passed by reference to each chart's area
          // drawing, so it gathers entries across all charts.
          areaAcronyms.Clear();
          // The progress bar advances once per selected chart and is reset to 0 only when the pass
          // was not stopped.
          ProgressBarSetMaximum(data.Count);
          foreach (ClassMcgData mcg in data)
          {
            if (bTerminate)
            {
              terminated = true;
              break;
            }

            ProgressBarIncrement();

            bool bOverDateLine = (mcg.coverage.West < -180) && (-180 < mcg.coverage.East) &&
                                 (mcg.Nodes.NodesByID.Count > 0);

            if (ClassForms.formTestAllCharts != null &&
                ClassForms.formTestAllCharts.checkBoxDrawChartRectangle.Checked)
            {
              try
              {
                DrawCoverage(g, mcg.coverage);
                // Shift(360) moves the chart's coordinates for the second copy; the finally block
                // shifts them back even if drawing throws, so the stored data is not left offset.
                if (bOverDateLine)
                {
                  mcg.Shift(360);
                  try
                  {
                    DrawCoverage(g, mcg.coverage);
                  }
                  finally
                  {
                    mcg.Shift(-360);
                  }
                }
              }
              catch (Exception ex)
              {
                ClassErrors.Write("Error2183", "FormMarinePlotter",
                  ".DrawMCG at mcg.DrawCoverage ... " + ex.Message);
                error = true;
              }
            }

            try
            {
              mcg.Areas.Draw(g, scale, ref areaAcronyms);
              if (bOverDateLine)
              {
                mcg.Shift(360);
                try
                {
                  mcg.Areas.Draw(g, scale, ref areaAcronyms);
                }
                finally
                {
                  mcg.Shift(-360);
                }
              }
            }
            catch (Exception ex)
            {
              ClassErrors.Write("Error0126", "FormMarinePlotter",
                string.Format(
                  ".DrawMCG at mcg.Areas.Draw ... {0}\r\n{1}",
                  ex.Message, ex.StackTrace));
              error = true;
            }

            if (bTerminate)
            {
              terminated = true;
              break;
            }

            //Throws an exception here if both north and south pole are in the rectangle of interest
            try
            {
              mcg.Lines.Draw(g, scale);
              if (bOverDateLine)
              {
                mcg.Shift(360);
                try
                {
                  mcg.Lines.Draw(g, scale);
                }
                finally
                {
                  mcg.Shift(-360);
                }
              }
            }
            catch (Exception ex)
            {
              ClassErrors.Write("Error0127", "FormMarinePlotter",
                string.Format(
                  ".DrawMCG at mcg.Lines.Draw ... {0}\r\n{1}",
                  ex.Message, ex.StackTrace));
              error = true;
            }

            // Scale thresholds: below 9 only areas and lines are drawn, from 9 to 11 points are
            // added, and from 12 up soundings are added. Each branch calls SetImage to show the
            // result so far.
            if (scale < 9)
            {
              SetImage(bitmap, true);
            } //There is no need to draw points and such at these scales
            else
            {
              if (bTerminate)
              {
                terminated = true;
                break;
              }

              try
              {
                mcg.Points.Draw(g, W, H);
                if (bOverDateLine)
                {
                  mcg.Shift(360);
                  try
                  {
                    mcg.Points.Draw(g, W, H);
                  }
                  finally
                  {
                    mcg.Shift(-360);
                  }
                }
              }
              catch (Exception ex)
              {
                ClassErrors.Write("Error0128", "FormMarinePlotter",
                  string.Format(
                    ".DrawMCG at mcg.Points.Draw ... {0}\r\n{1}", ex.Message,
                    ex.StackTrace));
                error = true;
              }

              if (scale < 12)            
              {
                //How much faster is it when soundings are not drawn when too small to show detail anyway?
                //There should be plenty of soundings at larger scales but maybe still not enough
                //to benefit from a counter?
                SetImage(bitmap, true);
              }
              else
              {
                if (bTerminate)
                {
                  terminated = true;
                  break;
                }

                // Soundings also require the display setting to allow them. A SCAMIN of 0 sets no
                // minimum; a positive SCAMIN must pass ValidScale.
                if (!ClassDisplay.CanDrawSoundings())
                {
                  SetImage(bitmap, true);
                }
                else if (mcg.Soundings.SCAMIN > 0 && !ClassDisplay.ValidScale(mcg.Soundings.SCAMIN))
                {
                  SetImage(bitmap, true);
                }
                else
                {
                  try
                  {
                    mcg.Soundings.DrawMcgSoundings(g);
                    if (bOverDateLine)
                    {
                      mcg.Shift(360);
                      try
                      {
                        mcg.Soundings.DrawMcgSoundings(g);
                      }
                      finally
                      {
                        mcg.Shift(-360);
                      }
                    }
                  }
                  catch (Exception ex)
                  {
                    ClassErrors.Write("Error0129", "FormMarinePlotter",
                      string.Format(".DrawMCG @DrawMcgSoundings {0}",
                        ex.Message));
                    error = true;
                  }

                  SetImage(bitmap, true);
                }
              }
            }
          }

          if (!terminated)
          {
            ProgressBarSetValue(0);
          }
        }
      }

      // error is set by any failure logged during either pass.
      if (error)
      {
        SystemSounds.Exclamation.Play();
        SystemSounds.Exclamation.Play();
      }
    }

    #endregion

    #region DrawCoverage

    //      PURPOSE ..... Draws rectangle on the sheet
    //      NOTES ....... Draws rectangles in red color

    public void DrawCoverage(Graphics g, ClassRectangleLatLon R)
    {
      try
      {
        // Corners are truncated to whole pixels. A rectangle with zero width or height is skipped,
        // and the rest are widened by one pixel on every side so the outline sits just outside the
        // coverage.
        var x1 = (int) GetXfromLon(R.West);
        var y1 = (int) GetYfromLat(R.North);
        var x2 = (int) GetXfromLon(R.East);
        var y2 = (int) GetYfromLat(R.South);
        int w = Math.Abs(x2 - x1);
        int h = Math.Abs(y2 - y1);
        if (w == 0 || h == 0)
        {
          return;
        }

        var rectangle = new Rectangle(x1 - 1, y1 - 1, w + 2, h + 2);
        g.DrawRectangle(Pens.Red, rectangle);
        g.Flush();
      }
      catch (Exception ex)
      {
        // Only the first failure is logged; reportOnce is then cleared, so later failures pass
        // silently.
        if (reportOnce)
        {
          ClassErrors.Write("Error2184", "ClassMcgData", ".DrawCoverage " + ex.Message);
        }

        reportOnce = false;
      }
    }

    #endregion

    //Draws a bitmap at x/y destination, no Draw() wrapper functions
    private bool DrawImage(
      Graphics g, ClassImgData data,
      int x, int y,
      ImageAttributes imageAttr)
    {
      if (bTerminate)
      {
        return false;
      }

      // The destination covers the whole bitmap from the origin; x and y go on as ix and iy, and
      // iy becomes the first source row copied.
      Rectangle destRect = Rectangle.Empty;
      destRect.X = 0;
      destRect.Y = 0;
      destRect.Width = data.bmW;
      destRect.Height = data.bmH;

      return DrawImage(g, data, destRect, x, y, imageAttr);
    }

    /// <summary>
    /// Draws the bitmap as horizontal strips: each strip is copied into one reused bitmap and drawn
    /// at its row offset under the current transform. Returns true when done, when it is too small
    /// to draw or when stopped, and false when the strip bitmap cannot be created, a copy fails or
    /// a draw fails without a retry.
    /// </summary>
    private bool DrawImage(
      Graphics g, ClassImgData data,
      Rectangle destRect, int ix, int iy,
      ImageAttributes imageAttr)
    {
      if (destRect.Width < 2 || destRect.Height < 2)
      {
        return true;//not an error, just not drawn
      }

      Bitmap srcBitmap = data.bitmap;

      // n is the smallest strip count that keeps each strip at or under 1024 × 1024 pixels.
      // Example: 2000 × 1500 = 3,000,000 pixels gives n = 2 at first, 1,500,000 is still too big,
      // so n = 3 gives 1,000,000. Small bitmaps use n = 1, and with RNC rasterize off the whole
      // bitmap is a single strip.
      const float fMax = 1024.0f * 1024.0f;
      float fSize = data.bmW * data.bmH;
      var n = (int) (fSize / fMax);

      if (n > 0)
      {
        //ensure each bm partition is 1.0Mb
        for (; fSize / n > fMax; n++)
        {
        }
      }
      else
      {
        n = 1;
      }

      if (!menuRncRasterize.Checked)
      {
        n = 1;
      }

      Rectangle srcRect = Rectangle.Empty;
      // Strip height is the integer division of the height by n; for 1500 rows and n = 3 each
      // strip is 500 rows.
      srcRect.Height = destRect.Height / n;
      srcRect.Width = destRect.Width;
      srcRect.X = destRect.X;
      int srcX = ix;

      int bmW = data.bmW;
      int bmH = data.bmH;
      int bmhQ = bmH / n;
      int bmwQ = bmW;

      var rectD = Rectangle.Empty;
      rectD.Height = srcRect.Height;
      rectD.Width = srcRect.Width;

      var rectS = Rectangle.Empty;
      rectS.Width = bmW;
      rectS.Height = bmhQ;

      var copyRect = Rectangle.Empty;
      copyRect.Height = bmhQ;
      copyRect.Width = bmwQ;

      //note PixelFormat.Format8bppIndexed had problem on process overrun
      //having to do with bit packing because 1024 does not divide by 3
      PixelFormat pixelFormat = PixelFormat.Format8bppIndexed;
      if (srcBitmap != null)
      {
        // The strip bitmap takes the source's pixel format, so rows can be copied byte for byte.
        pixelFormat = srcBitmap.PixelFormat;
      }

      Bitmap imageDeRef = null;
      try
      {
        imageDeRef = new Bitmap(bmwQ, bmhQ, pixelFormat);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error0130", "FormMarinePlotter",
          string.Format(
            ".DrawImage ... could not create the bitmap " +
            "{0}W {1}H: {2}format '{3}' IMG={4}\r\n{5}",
            bmwQ, bmhQ,
            pixelFormat, bIMG, ex.Message, data.pathname));
        return false;
      }

      if (srcBitmap != null && pixelFormat == PixelFormat.Format8bppIndexed)
      {
        // An indexed strip needs the chart's palette, or its index bytes would map to the wrong
        // colours.
        imageDeRef.Palette = data.Palette;
      }

      int srcH = bmhQ;
      int srcIndex = iy;

      // Strips start at iy and step by bmhQ rows, and the loop ends as soon as a full strip of
      // bmhQ rows no longer fits inside bmH.
      for (; srcIndex < bmH; srcIndex += srcH)
      {
        if (bTerminate)
        {
          imageDeRef?.Dispose();
          return true;
        }

        //shift the scan by srcH
        rectS.Y = srcIndex;
          //The value of the property Rectangle.Y represents the top left corner's Y coordinate

        if (srcIndex + bmhQ > bmH)
        {
          break;
        }

        try
        {
          CopyBitmapRegion(srcBitmap, rectS, ref imageDeRef, copyRect, srcIndex, bmhQ, data.bmH);
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error0131", "FormMarinePlotter",
            string.Format(
              ".DrawImage ... CopyBitmapRegion failed\r\n" +
              "at: {0}ix {1}x {2}W, {3}iy {4}y {5}H {6}nh\r\n{7}\r\n{8}",
              ix, srcX, bmW, iy,
              srcIndex, bmH, n, ex.Message, data.pathname));
          imageDeRef?.Dispose();
          return false;
        }

        //shift the draw by srcH
        srcRect.Y = srcIndex;
        try
        {
          // Destination is srcRect, placed at row srcIndex with the strip's width and height, so
          // the strips line up into the whole image; imageAttr applies the transparency.
          g.DrawImage(imageDeRef, srcRect, 0, 0, rectD.Width, rectD.Height, GraphicsUnit.Pixel, imageAttr);
        }
        catch (Exception)
        {
          // On a failed draw the rasterize menu item for the current kind is checked, the method
          // calls itself, and the item is restored before logging. Inside the retry the item is
          // already checked, so a second failure returns false with no further retry. The logged
          // byte count assumes 4 bytes per pixel.
          if (bIMG)//do not worry about exceeding process memory
          {
            if (!menuImgRasterize.Checked)
            {
              //restart with subDrawImage disabled to use baseDrawImage
              menuImgRasterize.Checked = true;
              bool rv = DrawImage(g, data, destRect, ix, iy, imageAttr);
              menuImgRasterize.Checked = false;
              string text = string.Format(
                "Bitmap {0}W, {1}H, {2:N0} bytes, max-bytes {3:N0}\r\n",
                bmwQ,
                bmhQ,
                sizeof(int) * bmwQ * bmhQ, int.MaxValue);
              ClassErrors.Write("Error0132", "FormMarinePlotter",
                string.Format(".DrawImage ... Rasterized the chart:\r\n{0}{1}", text, data.pathname));
              imageDeRef?.Dispose();
              return rv;
            }
          }
          else if (menuRncRasterize.Checked == false)
          {
            //restart with subDrawImage disabled to use baseDrawImage
            menuRncRasterize.Checked = true;
            bool rv = DrawImage(g, data, destRect, ix, iy, imageAttr);
            menuRncRasterize.Checked = false;
            string text = string.Format(
              "Bitmap {0}W, {1}H, {2:N0} bytes, max-bytes {3:N0}\r\n",
              bmwQ,
              bmhQ,
              sizeof(int) * bmwQ * bmhQ, int.MaxValue);
            ClassErrors.Write("Error0133", "FormMarinePlotter",
              string.Format(".DrawImage ... Rasterized the chart:\r\n{0}{1}", text, data.pathname));
            imageDeRef?.Dispose();
            return rv;
          }

          imageDeRef?.Dispose();
          return false;
        }
      }

      imageDeRef?.Dispose();
      return true;
    }

    /// <summary>
    /// Copies up to h rows from the locked source region into the locked destination, one row at a
    /// time through a managed buffer the length of the source stride. Row j starts at y and stays
    /// below srcH. A failure while copying is logged as Error0134 and both locks are still
    /// released; a LockBits failure throws to the caller.
    /// </summary>
    public void CopyBitmapRegion(
      Bitmap srcBitmap, Rectangle srcRect,
      ref Bitmap dstBitmap, Rectangle dstRect,
      int y, int h, int srcH)
    {
      //General Note: the Lock when opened has to be closed
      //The difference is not apparent during single threading but will show when it runs multithreaded
      //  it would be the classic resource lock issue but not on a file.
      //  on x86 it kills the Bitmap and when you examine it, it will read the stride as negative.
      //  on x64 the process does not get killed rather it runs to completion producing a corrupt duplicate image
      //  of the kind where you can make out the features in the picture but there are mysterious dark shadow
      //  and washout across the picture
      //  When you let it run to completion, the Lock remains open and when you do another page of charts
      //  there won't be anything, but that's not the reason it won't work, it's just a side effect
      //  which when run multithreaded would produce the same effect that locking without unlocking does normally
      BitmapData srcBmData = srcBitmap.LockBits(srcRect, ImageLockMode.ReadOnly, srcBitmap.PixelFormat);
      BitmapData dstBmData = dstBitmap.LockBits(dstRect, ImageLockMode.WriteOnly, dstBitmap.PixelFormat);
      // Get the address of the first line.

      try
      {
        IntPtr srcPntr = srcBmData.Scan0;
        IntPtr dstPntr = dstBmData.Scan0;

        var bufferA = new byte[srcBmData.Stride];
        // j is the source row and k the number of rows written. Example: y = 1000, h = 500, srcH =
        // 1500 copies rows 1000 to 1499. In DrawImage the destination has the source's width and
        // pixel format, so both strides match the buffer length.
        for (int j = y, k = 0; j < srcH && k < h; j++, k++)
        {
          Marshal.Copy(srcPntr, bufferA, 0, bufferA.Length);
          Marshal.Copy(bufferA, 0, dstPntr, bufferA.Length);
          srcPntr += srcBmData.Stride;
          dstPntr += dstBmData.Stride;
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error0134", "FormMarinePlotter",
          string.Format(".CopyBitmapRegion ... {0}", ex.Message));
      }

      // Unlock the bits.
      srcBitmap.UnlockBits(srcBmData);
      dstBitmap.UnlockBits(dstBmData);
    }

    #region Tiles

    /// <summary>
    /// Draws one downloaded tile image at its own size at (cx, cy). MbCharts and MbMaps sources
    /// need no dstFile or source string. Without a tile cache manager form nothing is drawn. A tile
    /// with no image gets a "not found" marker and returns false.
    /// </summary>
    private bool DrawTile(Graphics g,
      ClassTileDownloadParameters data, string source)
    {
      if (g == null)
      {
        return false;
      }

      if (data == null)
      {
        return false;
      }

      if (!(source == "MbCharts" || source == "MbMaps"))
      {
        if (string.IsNullOrWhiteSpace(data.dstFile))
        {
          return false;
        }

        if (string.IsNullOrWhiteSpace(data.source))
        {
          return false;
        }
      }

      if (ClassForms.formTileCacheManager == null)
      {
        return false;
      }

      try
      {
        if (data.image == null)
        {
          DrawTileNotFound(g, data, source);
          return false;
        }

        float cx = data.cx;
        float cy = data.cy;

        try
        {
          g.DrawImage(data.image, cx, cy);
        }
        catch (Exception ex)
        {
          // A tile that fails to draw is filled with a 256 × 256 red square, so the failure shows
          // on the map.
          g.FillRectangle(brushA100Red, cx, cy, 256, 256);
          ClassErrors.Write("Error0135", "FormMarinePlotter",
            string.Format(
              ".DrawTile ... Could not draw the tile\r\n-> {0}\r\n-> {1}",
              data.dstFile, ex.Message));
          return false;
        }

        return true;
      }
      catch (Exception ex)
      {
        Console.WriteLine("FormMarinePlotter.DrawTile ... {0}\r\n{1}", ex.Message, ex.StackTrace);
        return false;
      }
    }

    /// <summary>
    /// Draws a "not found" label and an orange 256 × 256 outline for a tile, but only when that
    /// source's display menu item and its ClassTiles show-flag are both on.
    /// </summary>
    public void DrawTileNotFound(Graphics gx,
      ClassTileDownloadParameters data, string source)
    {
      if (source == "Tile-level")
      {
        return;
      }

      string text;
      if (source.Contains("GoogleMaps"))
      {
        if (!menuTilesDisplayBasic.Checked)
        {
          return;
        }

        if (!ClassTiles.bShowTileNotFoundBasic)
        {
          return;
        }

        text = "GoogleMaps tile not found";
      }
      else if (source == "NCV Local")
      {
        if (!menuTilesDisplayNCV.Checked)
        {
          return;
        }

        if (!ClassTiles.bShowTileNotFoundNCV)
        {
          return;
        }

        text = "NCV tile not found";
      }
      else
      {
        if (!menuTilesDisplayNCI.Checked)
        {
          return;
        }

        if (!ClassTiles.bShowTileNotFoundNCI)
        {
          return;
        }

        text = "NCI tile not found";
      }

      // Labels are placed one, two or four text heights below the tile top, by source, so labels
      // from several sources on one tile stack without overlapping.
      SizeF size = gx.MeasureString(text, fontNoImage);
      float h = size.Height;

      if (source.Contains("GoogleMaps"))
      {
        try
        {
          // If a label cannot be drawn, the method returns before drawing the outline.
          gx.DrawString(text, fontNoImage, Brushes.Orange, data.cx + 2, data.cy + h);
        }
        catch (Exception)
        {
          return;
        }
      }
      else if (source == "NCV Local")
      {
        try
        {
          gx.DrawString(text, fontNoImage, Brushes.Orange, data.cx + 2, data.cy + 2 * h);
        }
        catch (Exception)
        {
          return;
        }
      }
      else if (source == "Tile-level")
      {
        try
        {
          gx.DrawString(text, fontNoImage, Brushes.Orange, data.cx + 2, data.cy + 3 * h);
        }
        catch (Exception)
        {
          return;
        }
      }
      else
      {
        try
        {
          gx.DrawString(text, fontNoImage, Brushes.Orange, data.cx + 2, data.cy + 4 * h);
        }
        catch (Exception)
        {
          return;
        }
      }

      try
      {
        gx.DrawRectangle(Pens.Orange, data.cx, data.cy, 256, 256);
      }
      catch (Exception)
      {
      }
    }

    #endregion
  }
}

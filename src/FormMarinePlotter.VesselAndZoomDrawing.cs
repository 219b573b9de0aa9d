/*
 * Draws the own vessel, its predicted course vector, AIS target vectors, range-and-bearing lines
 * with great-circle routes, zoom rectangles and the world outline onto the plot. It also turns a
 * dragged pixel rectangle into a lat/lon area used for zooming, tile selection or editing named
 * locations. Every method converts between pixels and coordinates through GetXfromLon/GetYfromLat
 * and their inverses, so all results depend on the current projection and the W/H plot size.
 * Interactive overlays are drawn on a clone from ClassBitmaps.GetOverlayClone and handed to
 * SetImage; the other draw methods paint on a Graphics supplied by the caller. Shared fields such
 * as flash, bZoomIn, plotMouseBD/plotMouseBU and the cached plot bounds link these methods to the
 * mouse and paint handlers.
 */
using MarinePlotter.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region GPS Vessel

        /// <summary>
        /// Draws a 16x16 own-ship marker centred on the point, picking the black set (EB/CB) or the
        /// white set (EW/CW). With blinking on, each call flips flash, so successive repaints
        /// alternate between the two sets. Otherwise the Day brightness selects black and any other
        /// brightness selects white. An iconShipIdx of -2 draws a plain square, -1 draws an icon,
        /// and 0, 1, 2 and 4 pick their ship images. Every other value falls through to the index-3
        /// image. Exceptions are logged with their stack trace instead of being rethrown.
        /// </summary>
        private void DrawVesselIcon(Graphics g, float X, float Y)
        {
            // The coordinates are truncated before the bounds test, and the edges are inclusive: X
            // = -0.5 becomes 0 and is still drawn, while X = Width + 1 skips drawing entirely.
            int x = (int)X;
            int y = (int)Y;
            if (x < 0 || x > plot.Width)
            {
                return;
            }

            if (y < 0 || y > plot.Height)
            {
                return;
            }

            try
            {
                if (ClassForms.formVesselSettings.checkBoxBlink.Checked)
                {
                    // flash is the same field that BlinkSelected toggles, so both blinking
                    // features advance one shared phase.
                    flash = !flash;
                    if (flash)
                    {
                        switch (iconShipIdx)
                        {
                            // The -8 offsets place the 16-pixel square or icon so that its centre
                            // falls on the vessel point.
                            case -2: g.FillRectangle(Brushes.Black, x - 8, y - 8, 16, 16); break;
                            case -1: g.DrawIcon(iconShipEB, x - 8, y - 8); break;
                            case 0: DrawShip(g, iconShipCB0, x, y); break;
                            case 1: DrawShip(g, iconShipCB1, x, y); break;
                            case 2: DrawShip(g, iconShipCB2, x, y); break;
                            case 4: DrawShip(g, iconShipCB4, x, y); break;
                            default: DrawShip(g, iconShipCB3, x, y); break;
                        }
                    }
                    else
                    {
                        switch (iconShipIdx)
                        {
                            case -2: g.FillRectangle(Brushes.White, x - 8, y - 8, 16, 16); break;
                            case -1: g.DrawIcon(iconShipEW, x - 8, y - 8); break;
                            case 0: DrawShip(g, iconShipCW0, x, y); break;
                            case 1: DrawShip(g, iconShipCW1, x, y); break;
                            case 2: DrawShip(g, iconShipCW2, x, y); break;
                            case 4: DrawShip(g, iconShipCW4, x, y); break;
                            default: DrawShip(g, iconShipCW3, x, y); break;
                        }
                    }
                }
                else if (GetBrightness() == "Day")
                {
                    // With blinking off, the colour set depends only on the GetBrightness text,
                    // and only the exact value "Day" selects the black variants.
                    switch (iconShipIdx)
                    {
                        case -2: g.FillRectangle(Brushes.Black, x - 8, y - 8, 16, 16); break;
                        case -1: g.DrawIcon(iconShipEB, x - 8, y - 8); break;
                        case 0: DrawShip(g, iconShipCB0, x, y); break;
                        case 1: DrawShip(g, iconShipCB1, x, y); break;
                        case 2: DrawShip(g, iconShipCB2, x, y); break;
                        case 4: DrawShip(g, iconShipCB4, x, y); break;
                        default: DrawShip(g, iconShipCB3, x, y); break;
                    }
                }
                else
                {
                    switch (iconShipIdx)
                    {
                        case -2: g.FillRectangle(Brushes.White, x - 8, y - 8, 16, 16); break;
                        case -1: g.DrawIcon(iconShipEW, x - 8, y - 8); break;
                        case 0: DrawShip(g, iconShipCW0, x, y); break;
                        case 1: DrawShip(g, iconShipCW1, x, y); break;
                        case 2: DrawShip(g, iconShipCW2, x, y); break;
                        case 4: DrawShip(g, iconShipCW4, x, y); break;
                        default: DrawShip(g, iconShipCW3, x, y); break;
                    }
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write(
                    "Error0174",
                    "FormMarinePlotter",
                    $".DrawVesselIcon ... {ex.Message}\r\n{ex.StackTrace}"
                );
            }
        }

        /// <summary>
        /// Draws the GPS vessel symbol at a screen point. For the OWNSHP05 symbol it first updates
        /// the heading from COG, then scales the symbol to the vessel's real length and beam at the
        /// current zoom. It places the symbol's pivot at the GPS antenna position and draws it
        /// rotated, with an orange dot on the antenna. Any other symbol is drawn unscaled and
        /// unrotated.
        /// </summary>
        private void DrawVesselSymbol(Graphics g, float x, float y)
        {
            if (gpsVesselSymbol.acronym == "OWNSHP05") //hack to read in standard OWNSHP05 symbol and overwrite with special ships icons
            {
                float angle = 0;
                // While the anchor alarm is enabled the orientation is not refreshed, so the
                // symbol keeps whatever iconShipAngle was last set.
                if (!ClassForms.formAlarmAnchor.IsEnabled())
                {
                    if (!string.IsNullOrWhiteSpace(ClassGPS.cog))
                    {
                        try
                        {
                            // A missing COG keeps angle at 0, and an unparseable one is reset to
                            // 0, so the ship then points north.
                            angle = float.Parse(ClassGPS.cog, CultureInfo.InvariantCulture);
                        }
                        catch (Exception)
                        {
                            angle = 0;
                        }
                    }
                    // Adding 0.5 before the int cast rounds positive angles to the nearest degree:
                    // a COG of 123.6 becomes 124.
                    SetShipOrientation((int)(angle + 0.5));
                }

                // A negative iconShipAngle suppresses the symbol completely, including the orange
                // GPS dot.
                if (iconShipAngle < 0)
                {
                    return;
                }

                angle = iconShipAngle; //0...90...180...270...360

                //length and beam must be in meters
                double earthRadiusMeters = 6.371e+06;
                // The size factors are metres times 2^scale divided by the earth radius, then
                // enlarged by 1.2. For example, a 12 m vessel at scale 20 gives 12 x 1048576 /
                // 6.371e6 ≈ 1.975, and times 1.2 that is about 2.37.
                double z = Math.Pow(2, MP.GetScale());
                double length = ClassForms.formVesselSettings.GetLength();
                double beam = ClassForms.formVesselSettings.GetBeam();
                double gpsFromBow = ClassForms.formVesselSettings.GetGpsFromBow();
                double gpsFromPort = ClassForms.formVesselSettings.GetGpsFromPort();

                gpsVesselScaleY = 1.2f * (float)(length * z / earthRadiusMeters);
                gpsVesselScaleX = 1.2f * (float)(beam * z / earthRadiusMeters);

                PointF PP = Point.Empty;
                // The pivot is the antenna offset as a fraction of the vessel size, applied to the
                // symbol's bounding box: 3 m from the bow on a 12 m hull puts PP.Y at a quarter of
                // BB.Height. A zero length or beam is a floating-point division, so it yields
                // infinity or NaN rather than an exception.
                float tZ = (float)(gpsFromBow / length);
                PP.Y = gpsVesselSymbol.BB.Height * tZ;
                tZ = (float)(gpsFromPort / beam);
                PP.X = gpsVesselSymbol.BB.Width * tZ;
                gpsVesselSymbol.PP = PP;

                //patch to make X-scale reasonable for images that are mostly taller than wide
                gpsVesselScaleX *= (gpsVesselSymbol.BB.Height / gpsVesselSymbol.BB.Width);
                // DrawOriented receives the GPS screen point, both scale factors and the heading,
                // and rotates the symbol around the pivot PP set above.
                gpsVesselSymbol.DrawOriented(g, x, y, gpsVesselScaleX, gpsVesselScaleY, angle);

                //put a little bullseye where the GPS is, x and y
                g.FillRectangle(Brushes.Orange, x - 1f, y - 1f, 3f, 3f);
            }
            else
            {
                //general case, such as an OWNSHP.WMF image
                gpsVesselSymbol.Draw(g, 1f, 1f, x, y);
            }

            return;
        }

        /// <summary>
        /// Draws the own vessel's predicted track from (x, y) for numericVectorLength minutes at
        /// the current SOG and COG. When the option is on, the track curves by the rate of turn.
        /// Nothing is drawn when the fix is lost or SOG is exactly zero. Geographic stepping starts
        /// from latFix/lonFix, but the first segment starts at the caller's screen point. An
        /// optional arrow marks the tip, rotated to the final course.
        /// </summary>
        public void DrawVesselVector(Graphics g, float x, float y)
        {
            if (ClassGPS.BLostFix)
            {
                return;
            }

            float rot = ClassGPS.rot;
            float sog = ClassGPS.GetSOG();
            if (sog == 0f)
            {
                return;
            }

            float cog = ClassGPS.GetCOG();

            Color color = ClassForms.formVesselSettings.GetVectorColor();
            float length = (float)ClassForms.formVesselSettings.numericVectorLength.Value;

            // After these two lines sog is kilometres per minute: 6 knots becomes 11.112 km/h,
            // which is 0.1852 km/min.
            sog *= 1.852f; //knots to km/h
            sog /= 60f; //convert hour to minutes

            double latVess = ClassGPS.latFix;
            double lonVess = ClassGPS.lonFix;

            // The step starts at about one sixtieth of a minute and doubles until the vector needs
            // at most 100 steps. For a 10 minute vector the counts go 600, 300, 150, 75, ending
            // with stepMinute ≈ 0.1333.
            float stepMinute = 0.01666666f;
            float count = length / stepMinute;
            while (count > 100)
            {
                stepMinute *= 2f;
                count = length / stepMinute;
            }

            // Distance covered per step. At 0.1852 km/min and a step of 0.1333 min, each segment
            // covers about 0.0247 km.
            float stepKm = sog * stepMinute;

            // With the curved-track option on and a non-zero rot, rot is divided by 2π and
            // multiplied by the step, and the result is added to cog on every step. For example,
            // rot = 6 gives 6 / 6.283 x 0.1333 ≈ 0.127 per step. Otherwise the track is straight.
            if (ClassForms.formVesselSettings.checkBoxCROT.Checked && (Math.Abs(rot) > 0))
            {
                try
                {
                    rot /= (2 * (float)Math.PI);
                    rot *= stepMinute;
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OWN COG  {0}, {1} d/s ERROR: {2}", cog, rot, ex.Message);
                    rot = 0;
                }
            }
            else
            {
                rot = 0;
            }

            using (Pen penCource = new Pen(color))
            {
                // The caller's transform is saved once, reapplied before every segment and
                // restored at the end. The arrow rotation therefore never leaks into later drawing
                // on g.
                Matrix matrix = g.Transform;
                float track = 0f;
                while (track < length)
                {
                    DoPendingEvents();
                    if (rot != 0)
                    {
                        cog += rot;
                        // A single wrap keeps cog within 0..360 as long as one step's change is
                        // smaller than a full turn.
                        if (cog > 360)
                        {
                            cog -= 360;
                        }
                        else if (cog < 0f)
                        {
                            cog += 360;
                        }
                    }

                    ClassCPA.GetNextCoordinate(ref latVess, ref lonVess, cog, stepKm);
                    float vx = GetXfromLon(lonVess);
                    float vy = GetYfromLat(latVess);

                    g.Transform = matrix;
                    // A negative speed also makes stepKm negative, so the positions move backwards
                    // along cog. The segment endpoints are then swapped, and the arrow is later
                    // turned 180 degrees.
                    if (sog < 0)
                    {
                        g.DrawLine(penCource, vx, vy, x, y);
                    }
                    else
                    {
                        g.DrawLine(penCource, x, y, vx, vy);
                    }

                    // Each segment's end becomes the next start, so the segments join into one
                    // polyline. After the loop, x and y hold the tip where the arrow is drawn.
                    x = vx;
                    y = vy;
                    track += stepMinute;
                }

                if (null != vectorArrow)
                {
                    g.Transform = matrix;
                    // Translating to the tip, rotating, then translating back makes the arrow,
                    // which is drawn at (x, y), rotate around the tip instead of around the plot
                    // origin.
                    g.TranslateTransform(x, y);
                    if (sog < 0)
                    {
                        g.RotateTransform(cog - 180);
                    }
                    else
                    {
                        g.RotateTransform(cog);
                    }
                    g.TranslateTransform(-x, -y);
                    vectorArrow.Draw(g, 1f, 1f, x, y, color);
                }
                g.Transform = matrix;
            }
        }
        #endregion

        #region AIS

        /// <summary>
        /// Draws a dashed RESBL-coloured predicted track for one AIS target, starting from the
        /// target's own position converted to pixels. It uses the same knots-to-km/min conversion
        /// and the same step doubling as the own-vessel vector, with numericVectorLength taken from
        /// the AIS filter form. Hidden targets and targets with zero speed draw nothing.
        /// </summary>
        public void DrawAisVector(Graphics g, ClassAisVesselData data)
        {
            if (!data.visible)
            {
                return;
            }

            float sog = data.sog;
            if (sog == 0f)
            {
                return;
            }

            Color color = ClassColors.Colors.GetColor("RESBL");
            float length = (float)ClassForms.formAisFilter.numericVectorLength.Value;

            sog *= 1.852f; //knots to km/h
            sog /= 60f; //convert hour to minutes

            double latVess = data.lat;
            double lonVess = data.lon;
            double cog = data.cog;

            float x = GetXfromLon(lonVess);
            float y = GetYfromLat(latVess);

            float stepMinutes = 0.01666666f;
            float count = length / stepMinutes;
            while (count > 100)
            {
                stepMinutes *= 2f;
                count = length / stepMinutes;
            }

            float stepKm = sog * stepMinutes;

            double rotRadiansPerStep = 0;
            // Turn is applied only when the option is checked and rot is not ±127, -128 or 0. The
            // per-step change is the square root of |rot|, divided by 2π and multiplied by the
            // step, with the sign of rot restored. For example, rot = -16 gives √16 = 4, then 4 /
            // 6.283 ≈ 0.637, and times 0.1333 that is about -0.085 per step.
            if (ClassForms.formAisFilter.checkBoxCROT.Checked && (Math.Abs(data.rot) != 127) && (data.rot != -128) && (data.rot != 0))
            {
                int s = Math.Sign(data.rot);
                try
                {
                    rotRadiansPerStep = (float)Math.Sqrt(Math.Abs(data.rot));
                    rotRadiansPerStep /= (2 * (float)Math.PI);
                    rotRadiansPerStep *= stepMinutes;
                    if (s < 0)
                    {
                        rotRadiansPerStep = -rotRadiansPerStep;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("AIS C-ROT {0} ERROR: {1}", data.rot, ex.Message);
                    rotRadiansPerStep = 0;
                }
            }

            using (Pen penCource = new Pen(color))
            {
                penCource.DashStyle = DashStyle.Dash;
                float track = 0f;
                while (track < length)
                {
                    if (rotRadiansPerStep != 0)
                    {
                        cog += rotRadiansPerStep;
                        if (cog > 360)
                        {
                            cog -= 360;
                        }
                        else if (cog < 0f)
                        {
                            cog += 360;
                        }
                    }

                    ClassCPA.GetNextCoordinate(ref latVess, ref lonVess, cog, stepKm);
                    float vx = GetXfromLon(lonVess);
                    float vy = GetYfromLat(latVess);

                    // A step that maps to exactly the same screen point draws nothing and leaves
                    // the start point where it was; track still advances, so the loop always ends.
                    if ((x != vx) || (y != vy))
                    {
                        g.DrawLine(penCource, x, y, vx, vy);
                        x = vx;
                        y = vy;
                    }
                    track += stepMinutes;
                }
            }
        }

        /// <summary>
        /// Hands the tracking overlay to ClassTargetTracking, which does the drawing at the given
        /// point.
        /// </summary>
        private void DrawTargetTracking(Graphics g, float x, float y)
        {
            ClassTargetTracking.Draw(g, x, y);
        }
        #endregion

        #region Misc
        /// <summary>
        /// Blinks the selection overlay and does nothing while the MCG editor is visible. Each call
        /// clears paintMode and flips the shared flash flag. The on phase shows a fresh overlay
        /// clone through SetImage; the off phase disposes the clone without showing it.
        /// </summary>
        private void BlinkSelected()
        {
            if (ClassForms.formMcgEditor.Visible)
            {
                return;
            }

            paintMode = PaintMode.None;

            Bitmap image = ClassBitmaps.GetOverlayClone();

            flash = !flash;
            if (flash)
            {
                SetImage(image, false);
            }
            else
            {
                image?.Dispose();
                return;
            }
        }


        /// <summary>
        /// Interactive range-and-bearing between two pixel points. It converts both points to
        /// lat/lon and shifts longitudes that fell west of -180 back into range. It draws a
        /// straight line and a great-circle route on an overlay clone. It then shows a label near
        /// the mouse with the distance, the true bearing, and the magnetic bearing or "Magnetic
        /// NA". Identical points return at once.
        /// </summary>
        private void DrawRB(Point p1, Point p2)
        {
            if (p1 == p2)
            {
                return;
            }

            double lat1 = GetLatFromY(p1.Y);
            double lon1 = GetLonFromX(p1.X);
            double lat2 = GetLatFromY(p2.Y);
            double lon2 = GetLonFromX(p2.X);

            double d = 0;
            double b = 0;

            // The shift happens only when lon1 is below -180 and lon2 below 180. Because C# %
            // keeps the sign, lon1 = -200 and lon2 = -185 become 160 and 175. Any longitude still
            // outside -180..180 afterwards returns without drawing and leaves the label unchanged.
            if (lon1 < -180.0)
            {
                if (lon2 < 180)
                {
                    lon1 = lon1 % 360;
                    lon2 = lon2 % 360;

                    lon1 += 360;
                    lon2 += 360;
                }
            }

            if (lon1 < -180.0)
            {
                return;
            }

            if (lon2 < -180.0)
            {
                return;
            }

            if (lon1 > 180.0)
            {
                return;
            }

            if (lon2 > 180.0)
            {
                return;
            }

            // The pixel points are recomputed from the shifted longitudes, so the line is drawn
            // where the normalised coordinates fall. Point is a struct, so the caller's points are
            // not changed.
            p1.X = (int)GetXfromLon(lon1);
            p1.Y = (int)GetYfromLat(lat1);
            p2.X = (int)GetXfromLon(lon2);
            p2.Y = (int)GetYfromLat(lat2);

            if (ClassMercatorProjection.GetRangeAndBearing(lat1, lon1, lat2, lon2, ref d, ref b))
            {
                string text = GetDistanceText(d, false, false);

                if (ClassForms.formGpsFixData.MagneticValid())
                {
                    // The true bearing is rounded and padded to three digits, so 7.6 shows as
                    // "008º T". The magnetic value is truncated by the int cast, not rounded.
                    text = $"{text}\r\n{(int)Math.Round(b):000}º T\r\n{(int)ClassForms.formGpsFixData.GetMagneticBearing(b):000}º M";
                }
                else
                {
                    text = $"{text}\r\n{(int)Math.Round(b):000}º T\r\nMagnetic NA";
                }
                Bitmap image = ClassBitmaps.GetOverlayClone();
                using (Graphics g = ClassDisplay.GetGraphics(image))
                {
                    // If no Graphics can be obtained, the error is logged and the method returns
                    // before SetImage and before the label is updated.
                    if (g == null)
                    {
                        ClassErrors.Write(
                            "Error0175",
                            "FormMarinePlotter",
                            ".DrawLine ... ClassDisplay.GetGraphics(bitmap) failed"
                        );
                        return;
                    }
                    g.DrawLine(penRB, p1, p2);
                    DrawGreatCircleRoute(g, p1, p2);
                }
                SetImage(image, false);

                labelData.Text = text;
                // The label follows the current mouse position in plot client coordinates, not p2.
                Point P = plot.PointToClient(Control.MousePosition);
                MakeVisible(labelData, P);
            }
            else
            {
                // If range and bearing cannot be computed, the data label is cleared instead.
                SetLabelData("");
            }
        }

        /// <summary>
        /// Same range-and-bearing output drawn on the caller's Graphics. It applies no longitude
        /// shift and anchors the label at p2 rather than at the mouse.
        /// </summary>
        private void DrawRB(Graphics g, Point p1, Point p2)
        {
            if (p1 == p2)
            {
                return;
            }

            double lat1 = GetLatFromY(p1.Y);
            double lon1 = GetLonFromX(p1.X);
            double lat2 = GetLatFromY(p2.Y);
            double lon2 = GetLonFromX(p2.X);

            double d = 0;
            double b = 0;
            if (ClassMercatorProjection.GetRangeAndBearing(lat1, lon1, lat2, lon2, ref d, ref b))
            {
                string text = GetDistanceText(d, false, false);
                if (ClassForms.formGpsFixData.MagneticValid())
                {
                    text = $"{text}\r\n{(int)Math.Round(b):000}º T\r\n{(int)ClassForms.formGpsFixData.GetMagneticBearing(b):000}º M";
                }
                else
                {
                    text = $"{text}\r\n{(int)Math.Round(b):000}º T\r\nMagnetic NA";
                }
                g.DrawLine(penRB, p1, p2);
                DrawGreatCircleRoute(g, p1, p2);

                labelData.Text = text;
                MakeVisible(labelData, p2);
            }
            else
            {
                SetLabelData("");
            }
        }

        /// <summary>
        /// Places the label 12 px right of and 24 px below the point. It flips the label to the
        /// left or above when it would pass W or H, then clamps to 0. For example, with W = 800, a
        /// label 150 wide and p.X = 700: 712 + 150 &gt; 800, so X becomes 712 - 164 = 548, which
        /// ends 2 px left of the point. R and B are zero margins.
        /// </summary>
        private void MakeVisible(Label label, Point p)
        {
            int R = 0;
            int B = 0;

            Point P = Point.Empty;
            P.X = p.X;
            P.Y = p.Y;
            P.Offset(12, 24);

            if ((P.X + label.Width) > (W + R))
            {
                P.X -= (label.Width + 14);
            }

            if (P.X < 0)
            {
                P.X = 0;
            }

            if ((P.Y + label.Height) > (H + B))
            {
                P.Y -= (label.Height + 26);
            }

            if (P.Y < 0)
            {
                P.Y = 0;
            }

            // A label wider than W or taller than H gets a MaximumSize of W by H, which limits its
            // later growth but not the location already computed.
            if (label.Width > W)
            {
                label.MaximumSize = new Size(W, H);
            }

            if (label.Height > H)
            {
                label.MaximumSize = new Size(W, H);
            }

            label.Location = P;
            label.Show();
        }

        /// <summary>
        /// Outlines the world's pixel extent, then draws three dashed rings each 4 px further out
        /// with alpha 64, 32 and 16. Nothing is drawn when the world lies fully off-screen or fully
        /// encloses the view, since no edge would be visible. The clip set on g stays in place
        /// after return. Errors are logged.
        /// </summary>
        private void DrawWorldRectangle(Graphics g)
        {
            try
            {
                if (WorldRectangle.Left > W)
                {
                    return;
                }

                if (WorldRectangle.Right < 0)
                {
                    return;
                }

                if (WorldRectangle.Top > H)
                {
                    return;
                }

                if (WorldRectangle.Bottom < 0)
                {
                    return;
                }

                if ((WorldRectangle.Left < 0) && (WorldRectangle.Top < 0) && (WorldRectangle.Right > W) && (WorldRectangle.Bottom > H))
                {
                    return;
                }

                Rectangle R = Rectangle.Empty;
                R.Height = WorldRectangle.Height;
                R.Width = WorldRectangle.Width;
                R.X = WorldRectangle.X;
                R.Y = WorldRectangle.Y;

                // Edges that are far off-screen are pulled to -2 while the far edge is kept, so
                // the border sits just outside the view. For example, X = -50 and Width = 1000
                // become X = -2 and Width = 952, and the right edge stays at 950.
                if (R.X < -2)
                {
                    R.Width += R.X + 2;
                    R.X = -2;
                }

                if (R.Y < -2)
                {
                    R.Height += R.Y + 2;
                    R.Y = -2;
                }

                // An oversized width or height is replaced by the view size plus 2. The clip
                // region below limits what is drawn to the 0..W, 0..H area.
                if (R.Width > W)
                {
                    R.Width = W + 2;
                }

                if (R.Height > H)
                {
                    R.Height = H + 2;
                }

                g.Clip = new Region(new Rectangle(0, 0, W, H));

                using (Pen penBlack = ClassColors.Colors.GetPen("CHBLK", 1f, 255))
                {
                    g.DrawRectangle(penBlack, R);
                }

                R.Inflate(4, 4);
                using (Pen penGray = ClassColors.Colors.GetPen("CHBLK", 1f, 64))
                {
                    penGray.DashStyle = DashStyle.Dash;
                    g.DrawRectangle(penGray, R);
                }

                R.Inflate(4, 4);
                using (Pen penGray = ClassColors.Colors.GetPen("CHBLK", 1f, 32))
                {
                    penGray.DashStyle = DashStyle.Dash;
                    g.DrawRectangle(penGray, R);
                }

                R.Inflate(4, 4);
                using (Pen penGray = ClassColors.Colors.GetPen("CHBLK", 1f, 16))
                {
                    penGray.DashStyle = DashStyle.Dash;
                    g.DrawRectangle(penGray, R);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0176",
                    "FormMarinePlotter",
                    $".DrawWorldRectangle: {ex.Message}"
                );
            }
        }

        /// <summary>
        /// Hands the current scale, the map centre and the plot size to the coastline selector
        /// form, but only when a coastline is loaded. Failures are logged, not thrown.
        /// </summary>
        private void DrawCoastline(Graphics g)
        {
            try
            {
                float scale = MP.GetScale();

                if (ClassForms.formCoastlineSelector.CoastlineExists())
                {
                    double cLat = MP.GetCenterLat();
                    double cLon = MP.GetCenterLon();
                    ClassForms.formCoastlineSelector.DrawCoastline(g, scale, cLat, cLon, W, H);
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0177",
                    "FormMarinePlotter",
                    $".DrawCoastline: {ex.Message}"
                );
            }
        }

        /// <summary>
        /// Converts both pixel points to lat/lon, asks GreateCirclePoints for intermediate
        /// coordinates, and draws them in penRed as a polyline that starts at p1. p2 is overwritten
        /// by each list point, so the route ends at the list's last coordinate. The NaN starting
        /// values show in the error log which coordinates were computed before a failure.
        /// </summary>
        private void DrawGreatCircleRoute(Graphics g, Point p1, Point p2)
        {
            double startLat = double.NaN;
            double startLon = double.NaN;
            double endLat = double.NaN;
            double endLon = double.NaN;

            try
            {
                if (g == null)
                {
                    return; // no graphics, no drawing
                }
                else if (p1 == p2)
                {
                    return; // same point, no great circle route
                }

                startLat = GetLatFromY(p1.Y);
                startLon = GetLonFromX(p1.X);
                endLat = GetLatFromY(p2.Y);
                endLon = GetLonFromX(p2.X);


                List<ClassCoordinate> L = ClassMercatorProjection.GreateCirclePoints(startLat, startLon, endLat, endLon);
                // An empty list draws nothing. A null list throws on Count, and the exception is
                // caught and logged.
                if (L.Count == 0)
                {
                    return; // no points, no great circle route
                }

                foreach (ClassCoordinate CC in L)
                {
                    p2.X = (int)GetXfromLon(CC.lon); //calculate pixel location
                    p2.Y = (int)GetYfromLat(CC.lat); //calculate pixel location

                    g.DrawLine(penRed, p1, p2); //draw the segment

                    p1.X = p2.X; //transfer p2 location to p1 for next 
                    p1.Y = p2.Y; // and last segment
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0178",
                    "FormMarinePlotter",
                    $".DrawGreatCircleRoute: p1({p1.X},{p1.Y}); p2({p2.X},{p2.Y}); C1({startLat:F6},{startLon:F6}); C2({endLat:F6},{endLon:F6}); {ex.Message}"
                );
            }
        }

        // Main Screen Zoom Rectangle 

        private void DrawZoomRectangle(PointF p1, PointF p2)
        {
            // Orders the two corners into a top-left point plus width and height, so the drag
            // direction does not matter; a zero width or height returns. It then draws a
            // translucent red fill with a red border on an overlay clone. It lets named locations
            // mark the image when select-marks is on, and shows the result.
            try
            {
                float x, y, w, h;

                x = p1.X;
                if (x > p2.X)
                {
                    x = p2.X;
                }

                y = p1.Y;
                if (y > p2.Y)
                {
                    y = p2.Y;
                }

                w = Math.Abs(p1.X - p2.X);
                h = Math.Abs(p1.Y - p2.Y);

                if (w == 0f)
                {
                    return;
                }

                if (h == 0f)
                {
                    return;
                }

                // bZoomIn is set as soon as the rectangle has area, before the overlay is built,
                // so it stays set even when the graphics cannot be created.
                bZoomIn = true;

                Bitmap image = ClassBitmaps.GetOverlayClone();
                using (Graphics g = ClassDisplay.GetGraphics(image))
                {
                    if (g == null)
                    {
                        ClassErrors.Write(
                            "Error0179",
                            "FormMarinePlotter",
                            ".DrawZoomRectangle ... ClassDisplay.GetGraphics(bitmap) failed"
                        );
                        return;
                    }

                    g.FillRectangle(brushA100Red, x, y, w, h);
                    g.DrawRectangle(Pens.Red, x, y, w, h);
                }
                if (ClassForms.formNamedLocation.buttonSelectMarks.Checked)
                {
                    ClassForms.formNamedLocation.Mark(image);
                }

                SetImage(image, false);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0180",
                    "FormMarinePlotter",
                    $".DrawZoomRectangle: {ex.Message}"
                );
            }
        }

        /// <summary>
        /// Uses the mouse-down and mouse-up points as a drag rectangle; a drag with no width or no
        /// height does nothing. In download-rectangle mode it stores the lat/lon area for tile
        /// downloads and resets the ZR button. In tile-selection mode it selects tiles at the
        /// current integer scale and redraws if any were selected. Otherwise it clears the tile
        /// layers, fits the view to the rectangle and enables zooming.
        /// </summary>
        private void ZoomInFromRectangle(bool selectTileLocations = false)
        {
            try
            {
                float x1 = plotMouseBD.X;
                float y1 = plotMouseBD.Y;
                float x2 = plotMouseBU.X;
                float y2 = plotMouseBU.Y;

                if (x1 == x2)
                {
                    return;
                }

                if (y1 == y2)
                {
                    return;
                }
                if (!selectTileLocations)
                {
                    // The view is pushed for every drag with area outside tile selection,
                    // including the download-rectangle exit and the invalid-rectangle exit below.
                    PushCurrentView();
                }

                if (x1 > x2)
                {
                    float t = x1;
                    x1 = x2;
                    x2 = t;
                }

                if (y1 > y2)
                {
                    float t = y1;
                    y1 = y2;
                    y2 = t;
                }

                // After the corners are sorted, the top pixel row gives north and the left column
                // gives west. The local W here shadows the W field for the rest of this method.
                double N = GetLatFromY((int)y1);
                double W = GetLonFromX((int)x1);
                double S = GetLatFromY((int)y2);
                double E = GetLonFromX((int)x2);
                if (ClassForms.formTileCacheManager.buttonUseRectangle.Checked)
                {
                    ClassTiles.DownloadRectangle = new ClassRectangleLatLon(N, W, S, E);
                    plotButtonZR.Image = bitmapImageZrOff;
                    plotButtonZR.Checked = false;
                    plotButtonX.Enabled = false;
                    return;
                }
                if (selectTileLocations)
                {
                    // The scale is truncated for the tile level: 12.7 becomes level 12.
                    int scale = (int)MP.GetScale();
                    ClassForms.formNciTileCache.numericLevel.Value = scale;
                    ClassTiles.SelectTileLocations(N, W, S, E, scale);
                    if (ClassTiles.SelectedTileLocations.Count > 0)
                    {
                        ShouldDrawNewOverlay();
                    }
                    return;
                }

                // All three tile layers are flagged for clearing before the new view is fitted.
                bClearTilesBasic = bClearTilesNCI = bClearTilesNCV = true;

                ClassRectangleLatLon R;

                R = new ClassRectangleLatLon(N, W, S, E);
                if (!ClassRectangles.IsValidRectangle(R, "ChkPnt09"))
                {
                    return;
                }

                FitToView(R);

                ZoomEnable();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0181",
                    "FormMarinePlotter",
                    $".ZoomInFromRectangle: {ex.Message}"
                );
            }
        }

        /// <summary>
        /// Empties the zoom stack and disposes both bitmaps of each entry. Each Dispose is wrapped
        /// on its own, so a failure on one bitmap does not stop the rest from being released. A
        /// null stack is left as is.
        /// </summary>
        private void ZoomStackClear()
        {
            if (zoomStack == null)
            {
                return;
            }

            while (zoomStack.Count > 0)
            {
                ClassZoomData z = zoomStack.Pop();

                try
                {
                    z.overlay.Dispose();
                }
                catch (Exception)
                {
                }

                try
                {
                    z.master.Dispose();
                }
                catch (Exception)
                {
                }
            }
        }

        // XYZ Soundings
        private void DrawXyzSoundings(Graphics g)
        {
            // Each sounding draws its depth onto g, in list order.
            foreach (ClassSG3D XYZ in ClassSoundings.XyzSoundings)
            {
                XYZ.DrawDepth(g);
            }
        }

        //  Named Locations General

        private void NamedLocationsDelete()
        {
            // Converts the drag rectangle to N, W, S and E the same way the zoom does, and selects
            // named locations inside it. If none are found, the zoom flag is cleared and the
            // overlay is redrawn. Otherwise it asks for Yes/No confirmation: No clears the
            // selection marks and redraws, while Yes deletes within the same bounds.
            float x1 = plotMouseBD.X;
            float y1 = plotMouseBD.Y;
            float x2 = plotMouseBU.X;
            float y2 = plotMouseBU.Y;

            if (x1 == x2)
            {
                return;
            }

            if (y1 == y2)
            {
                return;
            }

            if (x1 > x2)
            {
                float t = x1;
                x1 = x2;
                x2 = t;
            }

            if (y1 > y2)
            {
                float t = y1;
                y1 = y2;
                y2 = t;
            }

            double N = GetLatFromY((int)y1);
            double W = GetLonFromX((int)x1);
            double S = GetLatFromY((int)y2);
            double E = GetLonFromX((int)x2);

            // % keeps the sign, so 370 becomes 10 and -370 becomes -10, while longitudes already
            // within ±360 are unchanged.
            W %= 360;
            E %= 360;

            int count = ClassForms.formNamedLocation.SelectLocations(N, W, S, E);

            if (count == 0)
            {
                bZoomIn = false;
                ShouldDrawNewOverlay();
                return;
            }

            // The dialog is owned by this form and blocks until the user answers; only an explicit
            // No cancels the delete.
            if (MessageBox.Show(
                    this,
                    $"Do you really want to delete the [{count}] selected Named Locations?",
                    "Verify delete of selected Named Locations",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                 ) == DialogResult.No)
            {
                ClassForms.formNamedLocation.ClearSelectMarks();
                bZoomIn = false;
                ShouldDrawNewOverlay();
                return;
            }

            ClassForms.formNamedLocation.DeleteLocations(N, W, S, E);
        }

        /// <summary>
        /// Moves the selected named location to the lat/lon under the mouse-up point only; the
        /// mouse-down point is not used.
        /// </summary>
        private void NamedLocationsMove()
        {
            float x = plotMouseBU.X;
            float y = plotMouseBU.Y;

            double latitude = GetLatFromY((int)y);
            double longitude = GetLonFromX((int)x);

            ClassForms.formNamedLocation.MoveTo(latitude, longitude);
        }

        /// <summary>
        /// Adds a named location at the mouse-up point, then requests an overlay redraw so it
        /// appears.
        /// </summary>
        private void NamedLocationsAdd()
        {
            float x = plotMouseBU.X;
            float y = plotMouseBU.Y;

            double latitude = GetLatFromY((int)y);
            double longitude = GetLonFromX((int)x);

            ClassForms.formNamedLocation.AddNamedLocation(latitude, longitude);
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Projects a lat/lon rectangle to pixels, with the origin at West/North. Width and height
        /// are absolute differences, so they stay positive even if East projects left of West,
        /// while the origin remains at West.
        /// </summary>
        private RectangleF GetViewRectangle(ClassRectangleLatLon R)
        {
            RectangleF viewRectangle = (RectangleF)Rectangle.Empty;

            viewRectangle.X = GetXfromLon(R.West);
            viewRectangle.Y = GetYfromLat(R.North);

            float x2 = GetXfromLon(R.East);
            float y2 = GetYfromLat(R.South);

            viewRectangle.Width = Math.Abs(x2 - viewRectangle.X);
            viewRectangle.Height = Math.Abs(y2 - viewRectangle.Y);

            return viewRectangle;
        }

        /// <summary>
        /// Builds the union of the visible tiles, ENCs, MCGs and RNCs and of all NCO coverages. The
        /// extremes start inverted (north -90, south 90, west 180, east -180), and the first valid
        /// rectangle, marked by virgin, seeds them. bUpdateCheckbox records that some source
        /// contributed. If nothing did, or the union fails validation, the whole world is returned.
        /// </summary>
        private ClassRectangleLatLon GetBoundingRectangle()
        {
            ClassRectangleLatLon R;
            bool virgin = true;
            bool bUpdateCheckbox = false;

            double maxNorth = -90;
            double maxWest = 180;
            double maxSouth = 90;
            double maxEast = -180;

            ////////////////////////////////////////////////////////////////////////////////
            // Tiles
            if (ClassIMG.ImgList.Count > 0)
            {
                foreach (ClassImgData tile in ClassIMG.ImgList)
                {
                    if (tile.visible)
                    {
                        R = tile.boundary;
                        if (ClassRectangles.IsValidRectangle(R, "ChkPnt10"))
                        {
                            if (virgin)
                            {
                                virgin = false;
                                maxNorth = R.North;
                                maxWest = R.West;
                                maxEast = R.East;
                                maxSouth = R.South;
                                bUpdateCheckbox = true;
                            }
                            else
                            {
                                if (maxNorth < R.North)
                                {
                                    maxNorth = R.North;
                                }

                                if (maxWest > R.West)
                                {
                                    maxWest = R.West;
                                }

                                if (maxEast < R.East)
                                {
                                    maxEast = R.East;
                                }

                                if (maxSouth > R.South)
                                {
                                    maxSouth = R.South;
                                }

                                bUpdateCheckbox = true;
                            }
                        }
                    }
                }
            }

            ////////////////////////////////////////////////////////////////////////////////
            // ENCs
            if (ClassENC.EncList.Count > 0)
            {
                try
                {
                    foreach (ClassEncData enc in ClassENC.EncList)
                    {
                        if (enc.visible)
                        {
                            // The catalogue rectangle is preferred; the chart's own rectangle is
                            // used when that is null or invalid. An exception ends the ENC scan
                            // only, and the later sources are still gathered.
                            R = ClassForms.formEncCatalogue.GetChartRectangle(enc.GetChartName());
                            if ((R == null) || !ClassRectangles.IsValidRectangle(R, "ChkPnt11"))
                            {
                                R = enc.GetChartRectangle();
                            }

                            if (ClassRectangles.IsValidRectangle(R, "ChkPnt12"))
                            {
                                if (virgin)
                                {
                                    virgin = false;
                                    maxNorth = R.North;
                                    maxWest = R.West;
                                    maxEast = R.East;
                                    maxSouth = R.South;
                                    bUpdateCheckbox = true;
                                }
                                else
                                {
                                    if (maxNorth < R.North)
                                    {
                                        maxNorth = R.North;
                                    }

                                    if (maxWest > R.West)
                                    {
                                        maxWest = R.West;
                                    }

                                    if (maxEast < R.East)
                                    {
                                        maxEast = R.East;
                                    }

                                    if (maxSouth > R.South)
                                    {
                                        maxSouth = R.South;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0182",
                        "FormMarinePlotter",
                        $".GetBoundingRectangle() ... {ex.Message}"
                    );
                }
            }

            ////////////////////////////////////////////////////////////////////////////////
            // MCGs
            if (ClassMCG.McgList.Count > 0)
            {
                foreach (ClassMcgData mcg in ClassMCG.McgList)
                {
                    if (mcg.Visible)
                    {
                        // The MCG boundary rectangle is preferred, with the coverage rectangle as
                        // the fallback.
                        R = mcg.Boundary.GetRectangle();
                        if (!ClassRectangles.IsValidRectangle(R, "ChkPnt13"))
                        {
                            R = mcg.coverage;
                        }
                        if (ClassRectangles.IsValidRectangle(R, "ChkPnt14"))
                        {
                            if (virgin)
                            {
                                virgin = false;
                                maxNorth = R.North;
                                maxWest = R.West;
                                maxEast = R.East;
                                maxSouth = R.South;
                                bUpdateCheckbox = true;
                            }
                            else
                            {
                                if (maxNorth < R.North)
                                {
                                    maxNorth = R.North;
                                }

                                if (maxWest > R.West)
                                {
                                    maxWest = R.West;
                                }

                                if (maxEast < R.East)
                                {
                                    maxEast = R.East;
                                }

                                if (maxSouth > R.South)
                                {
                                    maxSouth = R.South;
                                }

                                bUpdateCheckbox = true;
                            }
                        }
                    }
                }
            }

            ////////////////////////////////////////////////////////////////////////////////
            // ARCS-7,8,9,10,20 Charts (RNCs)

            if (ClassRNC.RncList.Count > 0)
            {
                foreach (ClassRncData R0 in ClassRNC.RncList)
                {
                    if (R0.visible)
                    {
                        // RNCs use the offset maximum rectangle, passed through Rotate when the
                        // angle is non-zero. Only when an RNC seeds the union are its xOffset and
                        // yOffset added to the edges.
                        R = R0.GetOffsetMaximumRectangle(); // include the worst possible rotation
                        if (ClassRectangles.IsValidRectangle(R, "ChkPnt15"))
                        {
                            if (R0.angle != 0)
                            {
                                R = Rotate(R, R0.angle);
                            }

                            if (virgin)
                            {
                                virgin = false;
                                maxNorth = R.North + R0.yOffset;
                                maxSouth = R.South + R0.yOffset;
                                maxWest = R.West + R0.xOffset;
                                maxEast = R.East + R0.xOffset;
                                bUpdateCheckbox = true;
                            }
                            else
                            {
                                if (maxNorth < R.North)
                                {
                                    maxNorth = R.North;
                                }

                                if (maxWest > R.West)
                                {
                                    maxWest = R.West;
                                }

                                if (maxEast < R.East)
                                {
                                    maxEast = R.East;
                                }

                                if (maxSouth > R.South)
                                {
                                    maxSouth = R.South;
                                }

                                bUpdateCheckbox = true;
                            }
                        }
                    }
                }
            }

            ////////////////////////////////////////////////////////////////////////////////
            // NCOs
            if (NCO.CoverageList.Count > 0)
            {
                // NCO coverages are compared directly with the running extremes, without the
                // seeding step. bUpdateCheckbox is set whenever the list is non-empty, even if
                // every Coverage is null, which leaves the outcome to the validity check.
                foreach (string key in NCO.CoverageList.Keys)
                {
                    ClassRectangleLatLon RS = NCO.CoverageList[key].Coverage;
                    if (RS != null)
                    {
                        if (maxNorth < RS.North)
                        {
                            maxNorth = RS.North;
                        }

                        if (maxSouth > RS.South)
                        {
                            maxSouth = RS.South;
                        }

                        if (maxWest > RS.West)
                        {
                            maxWest = RS.West;
                        }

                        if (maxEast < RS.East)
                        {
                            maxEast = RS.East;
                        }
                    }
                }

                bUpdateCheckbox = true;
            }

            ////////////////////////////////////////////////////////////////////////////////
            // Bounding Rectangle
            if (bUpdateCheckbox)
            {
                R = new ClassRectangleLatLon(maxNorth, maxWest, maxSouth, maxEast);
                if (ClassRectangles.IsValidRectangle(R, "ChkPnt16"))
                {
                    return R;
                }
            }

            // The whole-world fallback stops the east edge just short of 180.
            return new ClassRectangleLatLon(90.0, -180.0, -90.0, 179.999999);
        }

        /// <summary>
        /// Builds the north-west and south-east corners and returns a rectangle with its edges
        /// ordered, so west ≤ east and north ≥ south. For example, north 10 and south 20 come back
        /// as north 20 and south 10.
        /// </summary>
        private ClassRectangleLatLon Rotate(ClassRectangleLatLon r, float angle)
        {
            ClassCoordinate[] C = new ClassCoordinate[2];
            C[0] = new ClassCoordinate(r.North, r.West);
            C[1] = new ClassCoordinate(r.South, r.East);

            double west, east, north, south;

            if (C[0].lon < C[1].lon)
            {
                west = C[0].lon;
                east = C[1].lon;
            }
            else
            {
                west = C[1].lon;
                east = C[0].lon;
            }

            if (C[1].lat < C[0].lat)
            {
                north = C[0].lat;
                south = C[1].lat;
            }
            else
            {
                north = C[1].lat;
                south = C[0].lat;
            }

            return new ClassRectangleLatLon(north, west, south, east);
        }

        /// <summary>
        /// Stores the pixel extent of lon ±180 and lat ±90 in WorldRectangle, truncating each edge
        /// to int; the size is east minus west and south minus north.
        /// </summary>
        private void CreateWorldRectangle()
        {
            int w = (int)GetXfromLon(-180.0);
            int n = (int)GetYfromLat(90.0);
            int e = (int)GetXfromLon(180.0);
            int s = (int)GetYfromLat(-90.0);

            int X = e - w;
            int Y = s - n;

            Point P = Point.Empty;
            P.X = w;
            P.Y = n;

            Size S = Size.Empty;
            S.Height = Y;
            S.Width = X;

            WorldRectangle.Location = P;
            WorldRectangle.Size = S;
        }

        /// <summary>
        /// Caches the lat/lon of the view corners (0, 0) and (W, H) in plotRectangle and in the
        /// four bound fields that CanDraw reads. They describe the view as it was at the time of
        /// the call.
        /// </summary>
        private void CreatePlotRectangle()
        {
            double n = GetLatFromY(0);
            double w = GetLonFromX(0);
            double s = GetLatFromY(H);
            double e = GetLonFromX(W);

            plotRectangle = new ClassRectangleLatLon(n, w, s, e);
            plotNorth = plotRectangle.North;
            plotSouth = plotRectangle.South;
            plotWest = plotRectangle.West;
            plotEast = plotRectangle.East;
        }

        private bool CanDraw(double lon, double lat)
        {
            // An inclusive box test with no wrapping. When plotWest exceeds plotEast, no longitude
            // passes both comparisons.
            if ((plotWest <= lon) && (lon <= plotEast) && (plotSouth <= lat) && (lat <= plotNorth))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}

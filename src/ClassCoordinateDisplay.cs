/*
 * Turns the last known latitude/longitude into display text and sends both strings to the main
 * form's DisplayCoordinate. SetCoordinateDisplay stores a position, wraps its longitude into ±180°
 * and then redraws. CoordinateDisplayUpdate can also be called on its own to redraw the stored
 * position after coordinateDisplayTextFormat changes. The static lat/lon pair is the only state,
 * and GetCoordinate reads it back.
 */
using System;
using System.Drawing;

namespace MarinePlotter
{
  public static class ClassCoordinateDisplay
  {
    #region Enumerations

    public enum CoordinateDisplayTextFormat
    {
      Degrees,
      Minutes,
      Seconds,
    }

    #endregion

    #region Private declarations

    /// <summary>
    /// Last position passed to SetCoordinateDisplay; lon holds the wrapped value, lat is kept
    /// unchanged.
    /// </summary>
    private static double lat;
    private static double lon;

    #endregion

    #region Public declarations

    /// <summary>
    /// Starts as Degrees, the enum's first member; any value other than Degrees or Minutes is shown
    /// in the seconds style.
    /// </summary>
    public static CoordinateDisplayTextFormat coordinateDisplayTextFormat;

    #endregion

    #region Display brightness

    /// <summary>
    /// Sets fixed white background and black text on both fields and takes no input.
    /// </summary>
    public static void SetCoordinateDisplayBrightness()
    {
      ClassForms.formMarinePlotter.plotLatitude.BackColor = Color.White;
      ClassForms.formMarinePlotter.plotLatitude.ForeColor = Color.Black;
      ClassForms.formMarinePlotter.plotLongitude.BackColor = Color.White;
      ClassForms.formMarinePlotter.plotLongitude.ForeColor = Color.Black;
    }

    #endregion

    #region Latitude display formats

    private static string CoordinateDisplayFormatDegreesLat(double degrees)
    {

      // The hemisphere letter carries the sign, so the digits are always positive; exactly 0.0
      // falls through to the text without a letter.
      if (degrees > 0.0)
      {
        return string.Format("{0:F6}° N", degrees);
      }

      if (degrees < 0.0)
      {
        return string.Format("{0:F6}° S", -degrees);
      }

      return "0.0° Latitude";
    }

    private static string CoordinateDisplayFormatDegreesLon(double degrees)
    {
      if (degrees > 0.0)
      {
        return string.Format("{0:F6}° E", degrees);
      }

      if (degrees < 0.0)
      {
        return string.Format("{0:F6}° W", -degrees);
      }

      return "0.0° Longitude";
    }

    private static string CoordinateDisplayFormatMinutesLat(double degrees)
    {
      // Example: -33.5 gives (int)-33.5 = -33 and a fraction of -0.5, which becomes 30 minutes
      // after Math.Abs, so the text is "33° 30.000' S".
      double decmin = Math.Abs((degrees - (int)degrees) * 60.0);
      if (degrees > 0.0)
      {
        return string.Format("{0}° {1:F3}' N", (int)degrees, decmin);
      }
      if (degrees < 0.0)
      {
        // (int) truncates toward zero, so -0.5 shows as "0° 30.000' S" and the letter alone marks
        // the south side.
        return string.Format("{0}° {1:F3}' S", (int)-degrees, decmin);
      }
      return "0° 0.0' Latitude";
    }

    private static string CoordinateDisplayFormatMinutesLon(double degrees)
    {
      double decmin = Math.Abs((degrees - (int)degrees) * 60.0);
      if (degrees > 0.0)
      {
        return string.Format("{0}° {1:F3}' E", (int)degrees, decmin);
      }
      if (degrees < 0.0)
      {
        return string.Format("{0}° {1:F3}' W", (int)-degrees, decmin);
      }
      return "0° 0.0' Longitude";
    }

    private static string CoordinateDisplayFormatSecondsLat(double degrees)
    {
      double decmin = Math.Abs((degrees - (int)degrees) * 60.0);
      // Minutes and seconds are truncated, not rounded: 10.2583 gives decmin 15.498 and secs
      // 29.88, shown as 10° 15' 29" N.
      double secs = (decmin - (int)decmin) * 60.0;
      if (degrees > 0.0)
      {
        return string.Format("{0}° {1}' {2}\" N", (int)degrees, (int)decmin, (int)secs);
      }
      if (degrees < 0.0)
      {
        return string.Format("{0}° {1}' {2}\" S", (int)-degrees, (int)decmin, (int)secs);
      }
      return "0° 0' 0\" Latitude";
    }

    private static string CoordinateDisplayFormatSecondsLon(double degrees)
    {
      double decmin = Math.Abs((degrees - (int)degrees) * 60.0);
      double secs = (decmin - (int)decmin) * 60.0;
      if (degrees > 0.0)
      {
        return string.Format("{0}° {1}' {2}\" E", (int)degrees, (int)decmin, (int)secs);
      }
      if (degrees < 0.0)
      {
        return string.Format("{0}° {1}' {2}\" W", (int)-degrees, (int)decmin, (int)secs);
      }
      return "0° 0' 0\" Lonitude";
    }

    #endregion

    #region Coordinate display

    public static void SetCoordinateDisplay(double latitude, double longitude)
    {
      lat = latitude;
      lon = longitude;

      // Example: -200 stays -200 after % 360, then % 180 gives -20 and +180 gives 160; 200 gives
      // 20 and -180 gives -160.
      lon %= 360.0;
      if (lon < -180.0)
      {
        lon %= 180.0;
        lon += 180.0;
        CoordinateDisplayUpdate();
      }
      else if (lon > 180.0)
      {
        lon %= 180.0;
        lon -= 180.0;
        CoordinateDisplayUpdate();
      }
      else
      {
        CoordinateDisplayUpdate();
      }
    }

    public static void CoordinateDisplayUpdate()
    {
      string strLat;
      string strLon;
      // Each branch formats both values in the same style and hands them to the form together.
      if (coordinateDisplayTextFormat == CoordinateDisplayTextFormat.Degrees)
      {

        strLat = CoordinateDisplayFormatDegreesLat(lat);
        strLon = CoordinateDisplayFormatDegreesLon(lon);
        ClassForms.formMarinePlotter.DisplayCoordinate(strLat, strLon);
      }
      else if (coordinateDisplayTextFormat == CoordinateDisplayTextFormat.Minutes)
      {
        strLat = CoordinateDisplayFormatMinutesLat(lat);
        strLon = CoordinateDisplayFormatMinutesLon(lon);
        ClassForms.formMarinePlotter.DisplayCoordinate(strLat, strLon);
      }
      else
      {
        strLat = CoordinateDisplayFormatSecondsLat(lat);
        strLon = CoordinateDisplayFormatSecondsLon(lon);
        ClassForms.formMarinePlotter.DisplayCoordinate(strLat, strLon);
      }
    }

    public static ClassCoordinate GetCoordinate()
    {
      // Returns the stored position, with longitude already wrapped and latitude as given.
      return new ClassCoordinate(lat, lon);
    }

    #endregion
  }
}

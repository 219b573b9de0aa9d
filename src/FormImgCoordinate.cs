/*
 * Lets the user tie one image pixel (x, y) to a latitude and longitude. The caller seeds the
 * dialog with SetLatitude and SetLongitude, shows it, and after OK reads GetX, GetY, GetLatitude
 * and GetLongitude. The coordinate text boxes accept decimal degrees, space-separated
 * degrees-minutes(-seconds), degree-sign text with a hemisphere letter, or a pasted "lat, lon"
 * pair. TextChanged handlers rewrite the text and colour each box by the IsValid checks.
 * ValidCoordinate turns both boxes into decimal degrees before OK closes the dialog or a redraw is
 * sent to ClassForms.formImgHeaderEditor by the Draw and N/S/E/W step buttons.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
  public partial class FormImgCoordinate : Form
  {
    public FormImgCoordinate()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Set the latitude and the pixel row
    /// </summary>
    /// <param name="value">Latitude</param>
    /// <param name="y">Pixel </param>
    /// <param name="bmH">Bitmap maximum height</param>
    public void SetLatitude(double value, int y, int bmH)
    {
      // Out-of-range latitudes are clamped rather than rejected, so 95 is shown as 90 and -100 as
      // -90.
      if (value > 90)
      {
        value = 90;
      }
      if (value < -90)
      {
        value = -90;
      }
      // Invariant culture keeps the decimal point a '.', matching the invariant parsing in
      // GetLatitude and the validators.
      textBoxLatitude.Text = value.ToString(CultureInfo.InvariantCulture);
      // Maximum is set before Value because NumericUpDown throws when Value lies outside
      // Minimum..Maximum; the valid rows run from 0 to bmH - 1.
      pixelY.Maximum = bmH - 1;
      // A row at or past the bitmap height is pulled back to the last row, e.g. bmH 600 and y 700
      // gives 599.
      if (y < bmH)
      {
        pixelY.Value = y;
      }
      else
      {
        pixelY.Value = (bmH - 1);
      }
    }

    /// <summary>
    /// Set the longitude and the pixel column
    /// </summary>
    /// <param name="value">Longitude</param>
    /// <param name="x">Pixel</param>
    /// <param name="bmW">Bitmap maximum width</param>
    public void SetLongitude(double value, int x, int bmW)
    {
      // Same clamping as latitude but to the ±180 range, so 190 is shown as 180.
      if (value > 180)
      {
        value = 180;
      }
      if (value < -180)
      {
        value = -180;
      }
      textBoxLongitude.Text = value.ToString(CultureInfo.InvariantCulture);
      // Maximum is set before Value for the same NumericUpDown range reason; columns run from 0 to
      // bmW - 1.
      pixelX.Maximum = bmW - 1;
      if (x < bmW)
      {
        pixelX.Value = x;
      }
      else
      {
        pixelX.Value = (bmW - 1);
      }
    }

    /// <summary>
    /// DecimalPlaces is left at its default of 0, so the decimal value is a whole pixel and the
    /// cast loses nothing.
    /// </summary>
    public int GetX()
    {
      return (int)pixelX.Value;
    }

    public int GetY()
    {
      return (int)pixelY.Value;
    }

    /// <summary>
    /// After OK, ValidCoordinate has already rewritten the box in decimal degrees, so this parse
    /// normally succeeds; any failure is logged and read as 0.
    /// </summary>
    public double GetLatitude()
    {
      double v;
      try
      {
        v = double.Parse(textBoxLatitude.Text, CultureInfo.InvariantCulture);
      }
      catch (Exception e)
      {
        Console.WriteLine("FormCoordinate.GetLatitude: {0}", e.Message);
        return 0;
      }
      return v;
    }

    public double GetLongitude()
    {
      double v;
      try
      {
        v = double.Parse(textBoxLongitude.Text, CultureInfo.InvariantCulture);
      }
      catch (Exception e)
      {
        Console.WriteLine("FormCoordinate.GetLongitude: {0}", e.Message);
        return 0;
      }
      return v;
    }

    /// <summary>
    /// Used by the step buttons on ConvertToDegrees output, so an empty result from a failed
    /// conversion steps from 0.
    /// </summary>
    public double GetLatitude(string text)
    {
      double v;
      try
      {
        v = double.Parse(text, CultureInfo.InvariantCulture);
      }
      catch (Exception e)
      {
        Console.WriteLine("FormCoordinate.GetLatitude: {0}", e.Message);
        return 0;
      }
      return v;
    }

    public double GetLongitude(string text)
    {
      double v;
      try
      {
        v = double.Parse(text, CultureInfo.InvariantCulture);
      }
      catch (Exception e)
      {
        Console.WriteLine("FormCoordinate.GetLongitude: {0}", e.Message);
        return 0;
      }
      return v;
    }

    private void Button_Okay(object sender, EventArgs e)
    {
      // On invalid input the dialog stays open and the failing box is already pink, so the user
      // can correct it.
      if (!ValidCoordinate())
      {
        return;
      }
      // DialogResult is set before Close so the caller of ShowDialog sees OK.
      DialogResult = DialogResult.OK;
      Close();
    }

    /// <summary>
    /// Latitude is checked first; if it fails, the longitude box is neither tested nor recoloured.
    /// On success both boxes are rewritten in decimal degrees, which also raises their TextChanged
    /// handlers. RedrawImage depends on this rewrite.
    /// </summary>
    private bool ValidCoordinate()
    {
      // Lat is valid
      if (!IsValidLatitude())
      {
        textBoxLatitude.BackColor = Color.LightPink;
        return false;
      }
      // Long is valid
      if (!IsValidLongitude())
      {
        textBoxLongitude.BackColor = Color.LightPink;
        return false;
      }
      // Mark the textbox to white when data was good and it is actually Okay
      textBoxLatitude.BackColor = Color.White;
      textBoxLongitude.BackColor = Color.White;
      // Convert to text in decimal degree representation
      textBoxLongitude.Text = ConvertToDegrees(textBoxLongitude.Text);
      textBoxLatitude.Text = ConvertToDegrees(textBoxLatitude.Text);
      // The comparison is made after conversion, so "45 30" and "45.5" both become "45.5" and
      // still trigger the prompt.
      if (textBoxLatitude.Text == textBoxLongitude.Text)        // unlikely situation
      {
        DialogResult t = MessageBox.Show(this, "The latitude and longitude values are same.\r\n\r\nAre these values correct?",
          "Verify the coordinates", MessageBoxButtons.YesNo);
        if (t == DialogResult.No)
        {
          return false;
        }
      }
      return true;
    }

    private void Button_Cancel(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
      Close();
    }
    // typically comes from the MarinePlotter main view cursor coordinate
    private void Button_Paste(object sender, EventArgs e)
    {
      // get reference coordinate to paste
      ClassCoordinate cc = ClassIMG.pReference;
      // With no reference coordinate available the boxes are left untouched.
      if (cc == null)
      {
        return;
      }
      try
      {
        // F6 gives six decimals; setting Text raises Latitude_TextChanged, which validates and
        // colours the box.
        textBoxLatitude.Text = cc.lat.ToString("F6", CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, "Invalid coordinate latitude");
      }
      try
      {
        // The longitude is written the same way and coloured by Longitude_TextChanged.
        textBoxLongitude.Text = cc.lon.ToString("F6", CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        MessageBox.Show(this, ex.Message, "Invalid coordinate longitude");
      }
    }
    // Redraw the image in a MarinePlotter
    private void Button_Draw(object sender, EventArgs e)
    {
      // Draw passes true so the view is fitted to the image; the step buttons pass false so the
      // view stays put while nudging.
      RedrawImage(true);
    }

    private void RedrawImage(bool bFitToView)
    {
      // ValidCoordinate may show the equal-values prompt, and answering No cancels the redraw.
      if (ValidCoordinate())
      {
        int x = (int)pixelX.Value;
        int y = (int)pixelY.Value;
        // The boxes already hold decimal degrees here, so ConvertToDegrees finds no space and
        // returns the text unchanged.
        string lat = ConvertToDegrees(textBoxLatitude.Text);
        string lon = ConvertToDegrees(textBoxLongitude.Text);
        double l;
        try
        {
          l = double.Parse(lat, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return;
        }
        double n;
        try
        {
          n = double.Parse(lon, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return;
        }
        // Hands the pixel and the parsed coordinate to the header editor, which does the actual
        // drawing.
        ClassForms.formImgHeaderEditor.RedrawImage(x, y, l, n, bFitToView);
      }
    }

    /// <summary>
    /// Convert format to Decimal Degrees.
    /// Decimal Degrees format        [+/-]dd.dddddd
    /// Degrees with Decimal Minutes  [+/-]dd mm.mmmmmm
    /// Degrees Minutes and Seconds   [+/-]dd mm ss.ssssss
    /// </summary>
    /// <param name="text">Original format</param>
    /// <returns>Decimal Degrees</returns>
    private string ConvertToDegrees(string text)
    {
      // Empty or blank input gives "", which the step buttons read back as 0.
      if (string.IsNullOrWhiteSpace(text))
      {
        return "";
      }
      int i;
      // Degree Minutes Seconds
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        string s;
        // negated?
        bool negated = false;
        // Degrees
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return "";
        }
        // The sign is held apart so minutes and seconds add to the magnitude: "-45 30" gives 45 +
        // 30/60 = 45.5, then -45.5.
        if (dd < 0)
        {
          dd = -dd;
          negated = true;
        }
        // Minutes
        text = text.Substring(i + 1);
        // A second space marks seconds. Example: "12 30 36" gives 12 + 30/60 + 36/3600 = 12.51.
        if ((i = text.IndexOf(' ')) > 0)
        {
          m = text.Substring(0, i);
          try
          {
            dd = dd + (double.Parse(m, CultureInfo.InvariantCulture)/60);
          }
          catch (Exception)
          {
            return "";
          }
          s = text.Substring(i + 1);
          try
          {
            dd = dd + (double.Parse(s, CultureInfo.InvariantCulture)/3600);
          }
          catch (Exception)
          {
            return "";
          }
          if (negated)
          {
            dd = -dd;
          }
          // Formats with the invariant culture, like the "F6" InvariantCulture formatting used by
          // the step buttons.
          return dd.ToString(CultureInfo.InvariantCulture);
        }
        // Degrees Minutes
        if (!string.IsNullOrWhiteSpace(text))
        {
          // With one space the rest is minutes. A trailing space alone, as in "45 ", leaves the
          // degrees unchanged.
          m = text;
          try
          {
            dd = dd + (double.Parse(m, CultureInfo.InvariantCulture)/60);
          }
          catch (Exception)
          {
            return "";
          }
        }
        if (negated)
        {
          dd = -dd;
        }
        return dd.ToString(CultureInfo.InvariantCulture);
      }
      // Degrees Minutes
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return "";
        }
        m = text.Substring(i + 1);
        if (dd < 0)
        {
          try
          {
            dd = dd - (double.Parse(m, CultureInfo.InvariantCulture)/60);
          }
          catch (Exception)
          {
            return "";
          }
        }
        else
        {
          try
          {
            dd = dd + (double.Parse(m, CultureInfo.InvariantCulture)/60);
          }
          catch (Exception)
          {
            return "";
          }
        }
        return dd.ToString(CultureInfo.InvariantCulture);
      }
      // return decimal degree format or empty string
      return text;
    }

    /// <summary>
    /// Test if valid Latitude format
    /// </summary>
    private bool IsValidLatitude()
    {
      // Surrounding spaces are trimmed first, so "45 " is tested as a plain decimal rather than as
      // degrees-minutes.
      string text = textBoxLatitude.Text.Trim();
      if (string.IsNullOrWhiteSpace(text))
      {
        return false;
      }
      int i;
      // Degree Minutes Seconds
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        string s;
        // negated?
        bool negated = false;
        // Degrees
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        if (dd < 0)
        {
          dd = -dd;
          negated = true;
        }
        // The degree magnitude is range-checked before any minutes are added.
        if (dd > 90)
        {
          return false;
        }
        // Minutes
        text = text.Substring(i + 1);
        if ((i = text.IndexOf(' ')) > 0)
        {
          m = text.Substring(0, i);
          double mm;
          try
          {
            mm = double.Parse(m, CultureInfo.InvariantCulture);
          }
          catch (Exception)
          {
            return false;
          }
          // Minutes above 59 are rejected outright, e.g. "45 60 0".
          if (mm > 59)
          {
            return false;
          }
          dd = dd + (mm/60);
          // Catches cases like "90 30 0", where the minutes push the magnitude past 90.
          if (dd > 90)
          {
            return false;
          }
          s = text.Substring(i + 1);
          double ss;
          try
          {
            ss = double.Parse(s, CultureInfo.InvariantCulture);
          }
          catch (Exception)
          {
            return false;
          }
          if (ss > 59)
          {
            return false;
          }
          dd = dd + (ss/3600);
          if (negated)
          {
            dd = -dd;
          }
          // Example: "-89 59 59" gives 89 + 59/60 + 59/3600 ≈ 89.99972, negated to about
          // -89.99972, which is in range.
          return ((-90 <= dd) && (dd <= 90));
        }
        // Degrees Minutes
        m = text;
        double mmm;
        try
        {
          mmm = double.Parse(m, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        // Minutes above 59 fail here as in the seconds form.
        if (mmm > 59)
        {
          return false;
        }
        if (negated)
        {
          dd = -dd;
        }
        dd = dd + (mmm/60);
        return ((-90 <= dd) && (dd <= 90));
      }
      // Degrees Minutes
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        // negated?
        bool negated = false;
        if (dd < 0)
        {
          dd = -dd;
          negated = true;
        }
        m = text.Substring(i + 1);
        double mm;
        try
        {
          mm = double.Parse(m, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        if (mm > 59)
        {
          return false;
        }
        dd = dd + (mm/60);
        if (negated)
        {
          dd = -dd;
        }
        return ((-90 <= dd) && (dd <= 90));
      }
      // Deciamal degree
      double v;
      // Plain decimal degrees, e.g. "45.5", pass only inside -90..90.
      try
      {
        v = double.Parse(text, CultureInfo.InvariantCulture);
      }
      catch (Exception)
      {
        return false;
      }
      return ((-90 <= v) && (v <= 90));
    }

    /// <summary>
    /// Test if valid longitude format
    /// </summary>
    private bool IsValidLongitude()
    {
      // Unlike latitude, the text is not trimmed. A leading space makes IndexOf return 0, so the
      // text falls to the decimal parse, which accepts surrounding whitespace.
      string text = textBoxLongitude.Text;
      if (string.IsNullOrWhiteSpace(text))
      {
        return false;
      }
      int i;
      // Degrees Minutes Seconds - add the Degrees to the seconds value
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        string s;
        // negated?
        bool negated = false;
        // Degrees
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        if (dd < 0)
        {
          dd = -dd;
          negated = true;
        }
        // The degree magnitude must not exceed 180 before the minutes are added.
        if (dd > 180)
        {
          return false;
        }
        // Minutes
        text = text.Substring(i + 1);
        if ((i = text.IndexOf(' ')) > 0)
        {
          m = text.Substring(0, i);
          double mm;
          try
          {
            mm = double.Parse(m, CultureInfo.InvariantCulture);
          }
          catch (Exception)
          {
            return false;
          }

          // Minutes above 59 are rejected, e.g. "10 75 0".
          if (mm > 59)
          {
            return false;
          }
          dd = dd + (mm/60);
          // Catches "180 30 0", where the minutes push the magnitude past 180.
          if (dd > 180)
          {
            return false;
          }
          s = text.Substring(i + 1);
          double ss;
          try
          {
            ss = double.Parse(s, CultureInfo.InvariantCulture);
          }
          catch (Exception)
          {
            return false;
          }
          if (ss > 59)
          {
            return false;
          }
          dd = dd + (ss/3600);
          if (negated)
          {
            dd = -dd;
          }
          // Example: "-122 18 36" gives 122 + 18/60 + 36/3600 = 122.31, negated to -122.31.
          return ((-180 <= dd) && (dd <= 180));
        }
        // Degrees Minutes
        m = text;
        // A trailing space after the degrees, as in "122 ", is accepted as degrees only.
        if (string.IsNullOrWhiteSpace(m))
        {
          return ((-180 <= dd) && (dd <= 180));
        }
        double mmm;
        try
        {
          mmm = double.Parse(m, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        if (mmm > 59)
        {
          return false;
        }
        // The sign is not reapplied on this path, so the range is tested on the magnitude; since
        // the range is symmetric the outcome is the same.
        dd = dd + (mmm/60);
        return ((-180 <= dd) && (dd <= 180));
      }
      // Degrees Minutes
      if ((i = text.IndexOf(' ')) > 0)
      {
        string d;
        double dd;
        string m;
        d = text.Substring(0, i);
        try
        {
          dd = double.Parse(d, CultureInfo.InvariantCulture);
        }
        catch (Exception)
        {
          return false;
        }
        // negated?
        bool negated = false;
        if (dd < 0)
        {
          dd = -dd;
          negated = true;
        }
        if (dd > 180)
        {
          return false;
        }
        m = text.Substring(i + 1);
        double mm;
        try
        {
          mm = double.Parse(m, CultureInfo.InvariantCulture)/60;
        }
        catch (Exception)
        {
          return false;
        }
        if (mm > 59)
        {
          return false;
        }
        dd = dd + (mm/60);
        if (negated)
        {
          dd = -dd;
        }
        return ((-180 <= dd) && (dd <= 180));
      }
      // Decimal degree
      double v;
      // Plain decimal degrees, e.g. "-122.3", pass only inside -180..180.
      try
      {
        v = double.Parse(text, CultureInfo.InvariantCulture);
      }
      catch (Exception)
      {
        return false;
      }
      return ((-180 <= v) && (v <= 180));
    }

    /// <summary>
    /// Move the latitude NORTH
    /// </summary>
    private void Button_N(object sender, EventArgs e)
    {
      // The current text is converted from any accepted format first, so the step works on
      // degree-minute input too.
      string text = ConvertToDegrees(textBoxLatitude.Text);
      // A 0.0001° step in latitude is roughly 11 m; unreadable text is read as 0 and stepping
      // starts from the equator.
      double v = GetLatitude(text) + 0.0001;
      if (v > 90)     // shouldn't happen that max > 90, but just in case...
      {
        v = 90;
      }
      // Example: 45.5 becomes 45.5001, written as "45.500100". This raises the validation handler;
      // the redraw keeps the current view.
      textBoxLatitude.Text = v.ToString("F6", CultureInfo.InvariantCulture);
      RedrawImage(false);
    }

    /// <summary>
    /// Move the latitude SOUTH
    /// </summary>
    private void Button_S(object sender, EventArgs e)
    {
      string text = ConvertToDegrees(textBoxLatitude.Text);
      // Same step southward; 45.5 becomes 45.4999.
      double v = GetLatitude(text) - 0.0001;
      if (v < -90)      // shouldn't happen that min < -90, but just in case...
      {
        v = -90;
      }
      textBoxLatitude.Text = v.ToString("F6", CultureInfo.InvariantCulture);
      RedrawImage(false);
    }

    /// <summary>
    /// Move the longitude WEST
    /// </summary>
    private void Button_W(object sender, EventArgs e)
    {
      string text = ConvertToDegrees(textBoxLongitude.Text);
      // West is decreasing longitude; -122.3 becomes -122.3001.
      double v = GetLongitude(text) - 0.0001;
      if (v < -180)      // shouldn't happen that min < -180, but just in case...
      {
        v = -180;
      }
      textBoxLongitude.Text = v.ToString("F6", CultureInfo.InvariantCulture);
      RedrawImage(false);
    }

    /// <summary>
    /// Move the longitude EAST
    /// </summary>
    private void Button_E(object sender, EventArgs e)
    {
      string text = ConvertToDegrees(textBoxLongitude.Text);
      // East is increasing longitude; -122.3 becomes -122.2999.
      double v = GetLongitude(text) + 0.0001;
      if (v > 180)      // shouldn't happen that max > 180, but just in case...
      {
        v = 180;
      }
      textBoxLongitude.Text = v.ToString("F6", CultureInfo.InvariantCulture);
      RedrawImage(false);
    }

    /// <summary>
    /// Runs on every change, including text set by code, so pasted or stepped values are validated
    /// as well as typed ones.
    /// </summary>
    private void Latitude_TextChanged(object sender, EventArgs e)
    {
      // Blank text returns early and keeps the previous colour.
      if (string.IsNullOrWhiteSpace(textBoxLatitude.Text))
      {
        return;
      }
      string text = textBoxLatitude.Text;
      // Possible delimiter between the latitude and longitude...
      int index = text.IndexOf(',');
      // A pasted pair keeps only the part before the first comma: "45.5, -122.3" becomes "45.5".
      // Setting Text re-enters this handler with the shorter text.
      if (index > -1)
      {
        textBoxLatitude.Text = text.Substring(0, index);
        if (IsValidLatitude())
        {
          if (textBoxLatitude.ReadOnly)
          {
            textBoxLatitude.BackColor = SystemColors.Control;
          }
          else
          {
            textBoxLatitude.BackColor = Color.White;
          }
        }
        else
        {
          textBoxLatitude.BackColor = Color.LightPink;
        }
      }
      else if (text.IndexOf('°') > -1)
      {
        // Degree-sign text such as 45°30'0"N becomes "45.5". Text that will not parse becomes
        // "NaN", which fails validation and turns the box pink.
        textBoxLatitude.Text = GetDegreesLat(text);
      }
      // A read-only box gets the control colour rather than white so it still looks inactive.
      if (IsValidLatitude())
      {
        if (textBoxLatitude.ReadOnly)
        {
          textBoxLatitude.BackColor = SystemColors.Control;
        }
        else
        {
          textBoxLatitude.BackColor = Color.White;
        }
      }
      else
      {
        textBoxLatitude.BackColor = Color.LightPink;
      }
    }

    /// <summary>
    /// Mirror of Latitude_TextChanged for longitude. A pasted "lat, lon" pair keeps only the text
    /// after the first comma, trimmed, so the same clipboard text can be pasted into both boxes. A
    /// degree sign sends the text through GetDegreesLon, where a W after the last mark found
    /// makes the value negative.
    /// </summary>
    private void Longitude_TextChanged(object sender, EventArgs e)
    {
      // Blank text returns early and keeps the previous colour, as for latitude.
      if (string.IsNullOrWhiteSpace(textBoxLongitude.Text))
      {
        return;
      }
      string text = textBoxLongitude.Text;
      // Possible delimiter between the latitude and longitude...
      int index = text.IndexOf(',');
      if (index > -1)
      {
        textBoxLongitude.Text = text.Substring(index + 1).Trim();
        if (IsValidLongitude())
        {
          if (textBoxLongitude.ReadOnly)
          {
            textBoxLongitude.BackColor = SystemColors.Control;
          }
          else
          {
            textBoxLongitude.BackColor = Color.White;
          }
        }
        else
        {
          textBoxLongitude.BackColor = Color.LightPink;
        }
      }
      else if (text.IndexOf('°') > -1)
      {
        textBoxLongitude.Text = GetDegreesLon(text);
      }
      if (IsValidLongitude())
      {
        if (textBoxLongitude.ReadOnly)
        {
          textBoxLongitude.BackColor = SystemColors.Control;
        }
        else
        {
          textBoxLongitude.BackColor = Color.White;
        }
      }
      else
      {
        textBoxLongitude.BackColor = Color.LightPink;
      }
    }

    // Set latitude as degrees
    private string GetDegreesLat(string text)
    {
      // Reads text shaped like 12°34'56"S. The minutes and seconds are read only when their marks
      // are present. The hemisphere letter is looked for after the last mark found, so a
      // degrees-only or degrees-minutes value is also made negative. Example: 12°30'0"S gives 12
      // + 30/60 = -12.5.
      int index;
      // Text without a degree sign gives "", though the caller only calls this after finding one.
      if ((index = text.IndexOf('°')) < 0)        // test and save index
      {
        return "";
      }
      // N/S
      bool negated = false;
      // Degree
      string dd = text.Substring(0, index).Trim();
      // Minutes
      string mm = "";
      // Seconds
      string ss = "";
      text = text.Substring(index + 1);
      // Seconds are searched for only after a minutes mark, so a seconds value with no minutes
      // mark is not read.
      if ((index = text.IndexOf('\'')) > -1)
      {
        mm = text.Substring(0, index).Trim();
        text = text.Substring(index + 1);
        if ((index = text.IndexOf('"')) > -1)
        {
          ss = text.Substring(0, index);
          text = text.Substring(index + 1);
        }
      }
      // Only an upper-case S after the marks negates; N, a lower-case letter, or no letter leaves
      // the value positive.
      if (text.IndexOf('S') > -1)
      {
        negated = true;
      }
      double dddddd;
      try
      {
        // An empty degrees part, as in °30', counts as 0 degrees, giving 0.5.
        if (!string.IsNullOrWhiteSpace(dd))
        {
          dddddd = double.Parse(dd, CultureInfo.InvariantCulture);
        }
        else
        {
          dddddd = 0;
        }
        if (!string.IsNullOrWhiteSpace(mm))
        {
          dddddd = dddddd + (double.Parse(mm, CultureInfo.InvariantCulture)/60);
        }
        if (!string.IsNullOrWhiteSpace(ss))
        {
          dddddd = dddddd + (double.Parse(ss, CultureInfo.InvariantCulture)/3600);
        }
        if (negated)
        {
          dddddd = -dddddd;
        }
      }
      catch (Exception e)
      {
        Console.WriteLine("GetDegreesLat: {0}", e.Message);
        // NaN formats as "NaN", which the validators reject, so a bad value shows up as a pink
        // box.
        dddddd = double.NaN;          // oops, not valid
      }
      // Uses InvariantCulture, like every parser in this form, so the result parses back under any
      // culture.
      return dddddd.ToString(CultureInfo.InvariantCulture);
    }

    // Set longitude as degrees
    private string GetDegreesLon(string text)
    {
      int index;
      // Text without a degree sign gives "".
      if ((index = text.IndexOf('°')) < 0)        // test and save index
      {
        return "";
      }
      // W/E
      bool negated = false;
      // Degree
      string dd = text.Substring(0, index).Trim();
      // Minutes
      string mm = "";
      // Seconds
      string ss = "";
      text = text.Substring(index + 1);
      if ((index = text.IndexOf('\'')) > -1)
      {
        mm = text.Substring(0, index).Trim();
        text = text.Substring(index + 1);
        if ((index = text.IndexOf('"')) > -1)
        {
          ss = text.Substring(0, index);
          text = text.Substring(index + 1);
        }
      }
      // Example: 122°18'W gives 122 + 18/60 = 122.3, negated to -122.3; an upper-case E or no
      // letter stays positive.
      if (text.IndexOf('W') > -1)
      {
        negated = true;
      }
      double dddddd;
      try
      {
        if (!string.IsNullOrWhiteSpace(dd))
        {
          dddddd = double.Parse(dd, CultureInfo.InvariantCulture);
        }
        else
        {
          dddddd = 0;
        }
        if (!string.IsNullOrWhiteSpace(mm))
        {
          dddddd = dddddd + (double.Parse(mm, CultureInfo.InvariantCulture)/60);
        }
        if (!string.IsNullOrWhiteSpace(ss))
        {
          dddddd = dddddd + (double.Parse(ss, CultureInfo.InvariantCulture)/3600);
        }
        if (negated)
        {
          dddddd = -dddddd;
        }
      }
      catch (Exception e)
      {
        Console.WriteLine("GetDegreesLon: {0}", e.Message);
        dddddd = double.NaN;          // oops, not valid
      }
      return dddddd.ToString(CultureInfo.InvariantCulture);
    }

    private void Help_Requested(object sender, HelpEventArgs hlpevent)      // F1 key
    {
      // F1 opens the help through ClassHelp with an empty topic string.
      ClassHelp.ShowHelp(this, "");
    }

    /// <summary>
    /// When dialog comes visible, set the text value to the decimal degree format
    /// </summary>
    private void Form_VisibleChanged(object sender, EventArgs e)
    {
      // This handler is attached to the Okay button's VisibleChanged, which fires as the dialog is
      // shown; the form's Visible is tested so hiding does nothing.
      if (Visible)
      {
        Activate();
        textBoxLatitude.Focus();
        // Trimming strips padding left by the caller, so the validators see only the spaces inside
        // the coordinate.
        string text = textBoxLatitude.Text.Trim();
        textBoxLatitude.Text = text;
        textBoxLatitude.Refresh();
      }
    }

    /// <summary>
    /// Cannot activate the owner from OnClosing -> infinite loop
    /// </summary>
    private void Form_Closing(object sender, FormClosingEventArgs e)
    {
      // De-register HelpProvider
      ClassHelp.Close(this, "");
      // Runs on every close, whether by OK, Cancel or the window's close box, so the owner gets
      // focus back each time.
      if (Owner != null)
      {
        Owner.Activate();
      }
      else
      {
        Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
      }
    }
  }
}

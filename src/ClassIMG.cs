/*
 * Loads raster chart images that come paired with .hdr header files and keeps them in the shared
 * ImgList. Open finds the header and image paths, loads the bitmap, gets header data through
 * GetHdrData, and applies any position offset from a sibling .offset file with ChartOffsetRead. It
 * then stores the bitmap, adds the entry to ImgList and selects it in the header editor.
 * ChartOffsetWrite and ChartOffsetDelete keep the same two-line offset format. GetCatalogueData
 * reads title, scale and a reference-point bounding box from a header's NA=, SC= and REF/ lines
 * without loading any image.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace MarinePlotter
{
  public static class ClassIMG
  {
    #region Public definitions

    /// <summary>
    /// Shared list of loaded images: Open appends to it, and GetRectangles, IsLoaded and GetImgData
    /// scan it.
    /// </summary>
    public static List<ClassImgData> ImgList = new List<ClassImgData>();

    public static bool bNotMercatorProjection = false;

    public static bool bShowReferenceMarks = true;
    public static bool bShowChartWarning = true;
    public static bool bChartSpans180 = false;

    public static bool bShowTextMarks = true;

    public static bool bPngHdrMake = false;

    public static string ChartProjection = "";

    public static ClassCoordinate pReference1 = new ClassCoordinate();
    public static ClassCoordinate pReference2 = new ClassCoordinate();
    public static ClassCoordinate pReference = null;

    public static System.Drawing.Bitmap currentImage = null;

    #endregion

    #region Public methods

    public static bool Open(string pathname)
    {
      try
      {
        string hdrpathname;
        // Accepts either the header or the image path; the lowercase test matches ".hdr" anywhere
        // in the path, in any case.
        if (pathname.ToLower().Contains(".hdr"))
        {
          hdrpathname = pathname;
        }
        else
        {
          hdrpathname = pathname + ".hdr";
        }
        if (!File.Exists(hdrpathname))
        {

          ClassErrors.Write("Error1433", "ClassIMG", string.Format(".Open ... file not found: {0}", hdrpathname));
          return false;
        }

        // Removes every ".hdr" in any case, so "chart.png.hdr" yields the image path "chart.png".
        string filepathname = Regex.Replace(hdrpathname, @"\.hdr", "", RegexOptions.IgnoreCase);
        if (!File.Exists(filepathname))
        {
          ClassErrors.Write("Error1434", "ClassIMG", string.Format(".Open ... file not found: {0}\r\nThe hdr-file exists but the image file is missing.", filepathname));
          return false;
        }
        Bitmap bm;
        try
        {
          bm = (Bitmap)Bitmap.FromFile(filepathname);
          if (bm == null)
          {
            ClassErrors.Write("Error1435", "ClassIMG", string.Format("Open ... could not open: {0}", filepathname));
            return false;
          }
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1436", "ClassIMG", string.Format("Open ... could not open: {0}\r\n{1}", filepathname, ex.Message));
          return false;
        }

        // The clone is what gets stored; the bitmap loaded from the file is disposed straight
        // away.
        Bitmap clone = (Bitmap)bm.Clone();
        bm.Dispose();

        ClassImgData data;
        try
        {
          // A header parsing exception returns false here without writing an error entry, unlike
          // the other failures in this method.
          data = GetHdrData(hdrpathname, clone.Width, clone.Height);
        }
        catch (Exception)
        {
          return false;
        }
        if (data == null)
        {
          return false;
        }

        // Offsets are read before the bitmap is attached, because ChartOffsetRead needs only
        // data.pathname.
        ChartOffsetRead(data);

        data.bitmap = clone;
        data.bmW = clone.Width;
        data.bmH = clone.Height;
        data.bClipModified = false;
        // The entry is added before the palette copy and the form selection, so if SelectImage
        // throws, the outer catch logs and returns false while the entry stays in ImgList.
        ImgList.Add(data);
        // A palette is kept only for 8-bit indexed images; for other formats Palette stays null.
        if (data.bitmap.PixelFormat == PixelFormat.Format8bppIndexed)
        {
          data.Palette = data.bitmap.Palette;
        }
        ClassForms.formImgHeaderEditor.SelectImage(data);
        return true;
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1437", "ClassIMG", string.Format(".Open {0}\r\n{1}\r\n{2}", pathname, ex.Message, ex.StackTrace));
      }
      return false;
    }

    /// <summary>
    /// Falls back to an entry that holds only the image path when no header data can be
    /// obtained.
    /// </summary>
    public static ClassImgData GetHdrData(string hdrfile, int bmWidth, int bmHeight)
    {

      if (string.IsNullOrWhiteSpace(hdrfile))
      {
        return null;
      }

      ClassImgData data = null;
      // A missing header file skips parsing and goes straight to the fallback below.
      if (File.Exists(hdrfile))
      {
        data = ClassRNC.GetHeaderData(hdrfile, bmWidth, bmHeight);
      }

      if (data == null)
      {
        data = new ClassImgData
        {
          pathname = hdrfile.Replace(".hdr", "")
        };
      }
      return data;
    }

    /// <summary>
    /// Returns the image as a 32bppArgb bitmap. Any other format is converted and written back over
    /// the file on disk.
    /// </summary>
    public static Bitmap Load(string pathname)
    {
      Bitmap bm;
      try
      {
        bm = (Bitmap)Bitmap.FromFile(pathname);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1438", "ClassIMG", string.Format(".LoadImage ... {0}\r\nFile: {1}", ex.Message, pathname));
        return null;
      }
      if (bm == null)
      {
        return null;
      }
      // The image is copied into a new Bitmap so that the instance loaded from the file can be
      // disposed.
      Bitmap clone = new Bitmap(bm);
      bm.Dispose();

      if (clone.PixelFormat != PixelFormat.Format32bppArgb)
      {
        // If conversion returns null, null is returned and the file is left alone.
        Bitmap cloneConverted = ClassDisplay.ChangeToFormat32bppArgb(clone);

        if (cloneConverted != null)
        {
          try
          {
            // The file is deleted before the save. If the delete fails, the converted bitmap is
            // still returned and the file is unchanged; if the save then fails, the original file
            // is already gone.
            File.Delete(pathname);
          }
          catch (Exception ex)
          {
            ClassErrors.Write("Error1439", "ClassIMG", string.Format(".Load ... converted image format - image save failed[1]: {0}\r\nFile: {1}", ex.Message, pathname));
            return cloneConverted;
          }
          try
          {
            cloneConverted.Save(pathname);
          }
          catch (Exception ex)
          {
            ClassErrors.Write("Error1440", "ClassIMG", string.Format(".Load ... converted image format - image save failed[2]: {0}\r\nFile: {1}", ex.Message, pathname));
          }
        }
        return cloneConverted;
      }
      return clone;
    }

    /// <summary>
    /// Returns the file name without its last extension; it returns "" when the path has no
    /// backslash (or the platform's separator) or the name has no dot.
    /// </summary>
    public static string GetChartName(string pathname)
    {
      if (string.IsNullOrWhiteSpace(pathname))
      {
        return "";
      }

      // Example: "charts\harbour.png.hdr" gives "harbour.png", because only the last extension is
      // dropped.
      int ix = pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
      if (ix > -1)
      {
        pathname = pathname.Substring(ix + 1);
        ix = pathname.LastIndexOf('.');
        if (ix > -1)
        {
          return pathname.Substring(0, ix);
        }
      }
      return "";
    }

    /// <summary>
    /// Extends two reference pixels with known lat/lon out to the bitmap edges and writes the
    /// results to lat1/lon1 (north-west) and lat2/lon2 (south-east). It returns false for a
    /// zero-sized bitmap or when the two points share an x, y, lat or lon.
    /// </summary>
    public static bool Maximize(int bmW, int bmH, int rx1, int ry1, double rlat1, double rlon1, int rx2, int ry2, double rlat2, double rlon2, ref double lat1, ref double lon1, ref double lat2, ref double lon2)
    {
      if (bmW == 0 || bmH == 0)
      {
        return false;
      }
      if (rx1 == rx2 || ry1 == ry2)
      {
        return false;
      }
      if (rlat1 == rlat2 || rlon1 == rlon2)
      {
        return false;
      }

      int ix1;
      int iy1;
      double latMin;
      double lonMax;
      double factorX;
      double factorY;
      int iTemp;
      double dTemp;

      // Puts x in left-to-right order and swaps the longitudes with it, so each longitude stays
      // paired with its own x.
      if (rx1 > rx2)
      {
        iTemp = rx1;
        rx1 = rx2;
        rx2 = iTemp;
        dTemp = rlon1;
        rlon1 = rlon2;
        rlon2 = dTemp;
      }
      // If the left longitude is still the larger one, the chart crosses 180°. Shifting it by -360
      // keeps the span positive: 179 and -179 become -181 and -179, a span of 2.
      if (rlon1 > rlon2)
      {
        rlon1 -= 360.0;
      }
      // y and latitude are sorted separately, and latitude in descending order, so that rlat1 is
      // the north value.
      if (ry1 > ry2)
      {
        iTemp = ry1;
        ry1 = ry2;
        ry2 = iTemp;
      }
      if (rlat1 < rlat2)
      {
        dTemp = rlat1;
        rlat1 = rlat2;
        rlat2 = dTemp;
      }
      ix1 = rx2 - rx1;
      iy1 = ry2 - ry1;
      latMin = rlat1 - rlat2;
      lonMax = rlon2 - rlon1;

      // How many times the spacing between the reference points fits into the bitmap width or
      // height.
      factorX = bmW / (double)ix1;
      factorY = bmH / (double)iy1;

      //simple solution not exact
      double factorLon = (factorX * lonMax - lonMax) / 2.0;
      // Example: bmW 1000, rx 250 and 750 give factorX 2. With a 1° longitude span, factorLon is
      // (2·1−1)/2 = 0.5, so the result spans 2°, widened evenly on both sides.
      double factorLat = (factorY * latMin - latMin) / 2.0;

      // Latitude grows northward, so the north edge gets the extra latitude added and the south
      // edge gets it taken away.
      lat1 = rlat1 + factorLat;
      lon1 = rlon1 - factorLon;
      lat2 = rlat2 - factorLat;
      lon2 = rlon2 + factorLon;
      return true;
    }

    public static List<ClassRectangleLatLon> GetRectangles()
    {
      List<ClassRectangleLatLon> rectList = new List<ClassRectangleLatLon>();

      // Hidden images and images without a boundary are left out of the result.
      foreach (ClassImgData d in ImgList)
      {
        if (d.visible == false)
        {
          continue;
        }

        ClassRectangleLatLon r = d.boundary;
        if (r == null)
        {
          continue;
        }
        rectList.Add(r);
      }
      return rectList;

    }

    public static bool IsLoaded(string folder, string chartName)
    {
      if (!string.IsNullOrWhiteSpace(folder))
      {
        // Adds a leading backslash so folder joins the root correctly; a blank folder gives
        // root\chartName.
        if (!folder[0].Equals('\\'))
        {
          folder = "\\" + folder;
        }
      }
      return IsLoaded(string.Format("{0}{1}\\{2}", ClassRegistry.GetImgRootFolder(), folder, chartName));
    }

    public static bool IsLoaded(string pathname)
    {
      // Exact path match, ignoring case, against each stored pathname.
      pathname = pathname.ToLower();
      foreach (ClassImgData d in ImgList)
      {
        if (pathname == d.pathname.ToLower())
          return true;
      }
      return false;
    }

    public static ClassImgCatalogueData GetCatalogueData(string pathname)
    {
      string[] lines;
      try
      {
        lines = File.ReadAllLines(pathname);
      }
      catch (Exception)
      {

        // Read errors reach the caller unchanged.
        throw;
      }

      ClassImgCatalogueData catinfo = new ClassImgCatalogueData
      {
        chartPath = pathname
      };

      List<ClassCoordinate> references = new List<ClassCoordinate>();
      for (int i = 0; i < lines.Length; i++)
      {
        int iStart;
        int iEnd;

        // Only the first NA= line sets the title, from after "NA=" up to the next comma or the end
        // of the line: "NA=Harbour,NU=1" gives "Harbour".
        if (string.IsNullOrWhiteSpace(catinfo.title))
        {
          if ((iStart = lines[i].IndexOf("NA=")) > -1)
          {
            iStart += 3;
            if((iEnd = lines[i].IndexOf(',', iStart))<0)
            {
              iEnd = lines[i].Length;
            }
            catinfo.title = lines[i].Substring(iStart, iEnd-iStart);
          }
        }

        if ((iStart = lines[i].IndexOf("SC=")) > -1)
        {
          // Once a positive scale is stored, any later line containing SC= is skipped by continue,
          // which also skips the REF/ test for that line.
          if (catinfo.scale > 0)
          {
            continue;
          }
          iStart += 3;
          if ((iEnd = lines[i].IndexOf(',', iStart)) < 0)
          {
            iEnd = lines[i].Length;
          }
          string sval = lines[i].Substring(iStart, iEnd - iStart);
          try
          {
            catinfo.scale = Convert.ToUInt32(sval);
          }
          catch (Exception ex)
          {
            ClassErrors.Write("Error1441", "FormImgCatalogue", string.Format(".GetCatalogueData: Invalid SC={0} in\r\n{1}\r\n{2}", sval, pathname, ex.Message));
            // A bad value is logged and reset to 0, so a later SC= line can still supply the
            // scale.
            catinfo.scale = 0;
          }
        }

        //REF/12,1745.83, 2243.33, 32.99937000, -79.39890000,
        if (lines[i].ToUpper().Contains("REF/"))
        {
          double lat = 0.0;
          double lon = 0.0;
          int x = 0;
          int y = 0;
          if (GetRefxyLatLon(lines[i], ref x, ref y, ref lat, ref lon))
          {
            ClassCoordinate cc = new ClassCoordinate(x, y, lat, lon);
            references.Add(cc);
            continue;
          }

        }
      }
      //calculate boundary
      if (references.Count > 0)
      {
        // Bounding box of all reference points; a single reference gives a zero-sized box.
        double latmin = double.MaxValue;
        double lonmin = double.MaxValue;
        double latmax = double.MinValue;
        double lonmax = double.MinValue;
        foreach (ClassCoordinate co in references)
        {
          if (co.lat < latmin) latmin = co.lat;
          if (co.lon < lonmin) lonmin = co.lon;
          if (co.lat > latmax) latmax = co.lat;
          if (co.lon > lonmax) lonmax = co.lon;
        }
        references.Clear();
        catinfo.latN = latmax;
        catinfo.lonW = lonmin;
        catinfo.latS = latmin;
        catinfo.lonE = lonmax;
        ClassRectangleLatLon rr = new ClassRectangleLatLon(latmax, lonmin, latmin, lonmax, "");
        // Area is rounded up to a whole number. With no references, the four edges and the area
        // stay 0.
        catinfo.area = (uint)Math.Ceiling(rr.GetArea());
      }
      return catinfo;
    }

    public static ClassImgData GetImgData(string pathname)
    {
      // Appends ".hdr" when missing and compares ignoring case, so only entries whose stored
      // pathname includes ".hdr" can match.
      pathname = pathname.ToLower();
      if(!pathname.Contains(".hdr"))
      {
        pathname += ".hdr";
      }
      foreach (ClassImgData d in ImgList)
      {
        if (d.pathname.ToLower() == pathname)
          return d;
      }
      return null;
    }

    public static bool ChartOffsetWrite(ClassImgData data)
    {
      string ofsFile = GetOffsetFile(data.pathname);
      if (string.IsNullOrWhiteSpace(ofsFile))
      {
        return false;
      }

      if (File.Exists(ofsFile))
      {
        try
        {
          File.Delete(ofsFile);
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1445", "ClassRNC", string.Format(".ChartOffsetWrite ... Could not replace the chart's current offset file: \r\n{0}\r\n{1}", ofsFile, ex.Message));
          return false;
        }
      }
      StreamWriter sw;
      try
      {
        sw = File.CreateText(ofsFile);
      }
      catch (Exception)
      {
        ClassErrors.Write("Error1446", "ClassRNC", string.Format(".ChartOffsetWrite ... Could not create the chart's new offset file: \r\n{0}", ofsFile));
        return false;
      }
      // The using block also disposes the writer on the early returns inside it.
      using (sw)
      {
        try
        {
          sw.WriteLine(data.yOffset.ToString(CultureInfo.InvariantCulture));
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1447", "ClassRNC", string.Format(".ChartOffsetWrite ... write error lat: {0}", ex.Message));
          return false;
        }

        try
        {
          sw.WriteLine(data.xOffset.ToString(CultureInfo.InvariantCulture));
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1448", "ClassRNC", string.Format(".ChartOffsetWrite ... write error lon: {0}", ex.Message));
          return false;
        }
      }
      return true;
    }

    public static void ChartOffsetDelete(ClassImgData data)
    {
      // Offsets are cleared in memory first, so the chart loses its shift even if the file cannot
      // be deleted.
      data.xOffset = 0.0;
      data.yOffset = 0.0;

      string ofsFile = GetOffsetFile(data.pathname);
      if (string.IsNullOrWhiteSpace(ofsFile))
      {
        return;
      }

      if (File.Exists(ofsFile))
      {
        try
        {
          File.Delete(ofsFile);
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1449", "ClassRNC", string.Format(".ChartOffsetDelete ... Could not delete the chart's current offset file: \r\n{0}\r\n{1}", ofsFile, ex.Message));
          return;
        }
        // A redraw is requested only after an existing file was actually deleted.
        ClassForms.formMarinePlotter.ShouldRedraw();
      }
    }

    /// <summary>
    /// Example: "chart.png.hdr" gives "chart.png.offset". A path without ".hdr" returns a marker
    /// text instead of a path, and that text is not empty.
    /// </summary>
    public static string GetOffsetFile(string pathname)
    {
      string t = pathname.ToLower();
      if(t.LastIndexOf(".hdr") < 0)
      {
        return "-- invalid IMG offset file --";
      }
      // The path keeps its case: Mono paths are case-sensitive.
      return pathname.Replace(".hdr", ".offset");

    }
    #endregion

    #region Private definitions

    /// <summary>
    /// One entry per chart pathname. ChartOffsetRead adds entries for charts with a non-zero
    /// offset.
    /// </summary>
    private static readonly SortedDictionary<string, ClassRncChartWarning> chartWarningList = new SortedDictionary<string, ClassRncChartWarning>();

    #endregion

    #region Private methods

    private static void ChartOffsetRead(ClassImgData data)
    {
      // Offsets are reset first, so every failure below leaves the chart unshifted.
      data.xOffset = 0.0;
      data.yOffset = 0.0;

      string ofsFile = GetOffsetFile(data.pathname);
      if (string.IsNullOrWhiteSpace(ofsFile))
      {
        return;
      }

      if (!File.Exists(ofsFile))
      {
        return;
      }

      StreamReader sr;
      try
      {
        sr = File.OpenText(ofsFile);
      }
      catch (Exception)
      {
        sr = null;
      }

      if (sr != null)
      {
        string strLat;
        string strLon;
        double lat;
        double lon;
        try
        {
          // If the file has only one line, strLon is null and double.Parse throws, which the lon
          // catch below logs.
          strLat = sr.ReadLine();       //get offset file line-1
          strLon = sr.ReadLine();       //get offset file line-2
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1442", "ClassRNC", string.Format(".ChartOffsetRead ... failed: {0}", ex.Message));
          sr.Close();
          return;
        }

        try
        {
          lat = double.Parse(strLat, CultureInfo.InvariantCulture);
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1443", "ClassRNC", string.Format(".ChartOffsetRead ... invalid file line-1 lat: {0}", ex.Message));
          sr.Close();
          return;
        }

        try
        {
          lon = double.Parse(strLon, CultureInfo.InvariantCulture);
        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1444", "ClassRNC", string.Format(".ChartOffsetRead ... invalid file line-2 lon: {0}", ex.Message));
          sr.Close();
          return;
        }
        sr.Close();

        data.xOffset = lon;
        data.yOffset = lat;
      }
      // A zero offset needs no warning entry.
      if (data.xOffset == 0.0 && data.yOffset == 0.0)
        return;

      // Warnings are collected only when the offset option is checked. ContainsKey prevents the
      // exception that SortedDictionary.Add throws for a duplicate key.
      if (ClassForms.formRncWarningOptions.checkBoxOffset.Checked)
      {
        if (chartWarningList.ContainsKey(data.pathname))
          return;

        chartWarningList.Add(data.pathname, new ClassRncChartWarning(data));
      }
      return;
    }

    /// <summary>
    /// Parses "REF/12,1745.83, 2243.33, 32.99937000, -79.39890000," into x 1746, y 2243, lat
    /// 32.99937 and lon -79.3989. It returns false when a comma is missing and throws when a number
    /// does not parse.
    /// </summary>
    private static bool GetRefxyLatLon(string line, ref int x, ref int y, ref double lat, ref double lon)
    {
      int iStart;
      string strX;
      string strY;
      string strLat;
      string strLon;

      iStart = line.IndexOf(',');
      if (iStart < 0)
      {
        return false;
      }
      // Drops the leading field up to the first comma, the "REF/12" part in the example.
      string value = line.Substring(iStart + 1);

      if ((iStart = value.IndexOf(',')) < 0)
      {
        return false;
      }
      strX = value.Substring(0, iStart);
      value = value.Substring(++iStart);
      try
      {
        // x is parsed as a double and rounded to the nearest integer, with ties going to even, so
        // 1745.83 becomes 1746; the default number style also accepts the space after each comma.
        x = Convert.ToInt32(double.Parse(strX, CultureInfo.InvariantCulture));
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("ClassIMG.GetRefLatLon ... x: {0}", ex.Message));
      }
      if ((iStart = value.IndexOf(',')) < 0)
      {
        return false;
      }
      strY = value.Substring(0, iStart);
      value = value.Substring(++iStart);
      try
      {
        y = Convert.ToInt32(double.Parse(strY, CultureInfo.InvariantCulture));
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("ClassIMG.GetRefLatLon ... y: {0}", ex.Message));
      }
      if ((iStart = value.IndexOf(',')) < 0)
      {
        return false;
      }
      strLat = value.Substring(0, iStart);
      value = value.Substring(++iStart);
      try
      {
        lat = double.Parse(strLat, CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("ClassIMG.GetRefLatLon ... lat: {0}", ex.Message));
      }
      // The longitude is the trimmed text up to the next comma or to the end of the line.
      iStart = value.IndexOf(',');
      strLon = (iStart < 0 ? value : value.Substring(0, iStart)).Trim();
      try
      {
        lon = double.Parse(strLon, CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        throw new Exception(string.Format("ClassIMG.GetRefLatLon ... lon: {0}", ex.Message));
      }
      return true;
    }
    #endregion
  }

  /// <summary>
  /// Per-image state. Open fills bitmap, bmW, bmH and Palette, and ChartOffsetRead fills xOffset
  /// and yOffset.
  /// </summary>
  public class ClassImgData
  {
    public bool spans;
    public float angle;

    public uint scale;
    public double xOffset;
    public double yOffset;
    public double lat;
    public double lon;

    public Bitmap bitmap;

    public ColorPalette Palette;
    public int bmW;
    public int bmH;

    public bool bRgbModified;
    public bool bDayModified;
    public bool bDskModified;
    public bool bNgtModified;
    public bool bClipModified;

    public List<ClassPixelLatLonRef> references = new List<ClassPixelLatLonRef>();
    public List<ClassPixelLatLonText> textList = new List<ClassPixelLatLonText>();
    public List<ClassCoordinate> polyList = new List<ClassCoordinate>();
    public ClassRectangleLatLon boundary = new ClassRectangleLatLon();
    public Rectangle window = Rectangle.Empty;
    public string attribution = "";
    public string projection = "";
    public string geoDatum = "";

    public string pathname = "";
    public string header = "";
    public string depthUnits = "";
    public bool visible = true;

    public string title = "";

    #region Public methods

    /// <summary>
    /// Keeps every extension, unlike ClassIMG.GetChartName, which drops the last one.
    /// </summary>
    public string GetChartName()
    {
      if (string.IsNullOrWhiteSpace(pathname))
      {
        return "";
      }

      int ix = pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
      if (ix > -1)
      {
        return pathname.Substring(ix + 1);
      }
      return pathname;
    }

    /// <summary>
    /// Edges count as inside; each test compares the plain numbers against the boundary rectangle.
    /// </summary>
    public bool Contains(double lat, double lon)
    {
      ClassRectangleLatLon r = boundary;
      if (lon < r.West) return false;
      if (lat > r.North) return false;
      if (lon > r.East) return false;
      if (lat < r.South) return false;
      return true;
    }
    #endregion
  }

  /// <summary>
  /// Filled by ClassIMG.GetCatalogueData, which sets every member except zipFile.
  /// </summary>
  public class ClassImgCatalogueData
  {
    public string title = "";
    public string chartPath = "";
    public uint scale;
    public uint area;
    public string zipFile = "";
    public double latN;
    public double latS;
    public double lonW;
    public double lonE;
  }
}

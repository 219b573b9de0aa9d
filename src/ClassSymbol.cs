/*
 * Holds one chart symbol, line style or fill pattern as pen-command text, turns it into drawable
 * entries, draws it in several ways and writes it back out as tagged text records. ConfigureVector
 * joins the command strings, maps colour keys through the colors list and parses the result in
 * ProcessCommands, which collects point runs into ClassSymbolData entries through AddPoints.
 * Configure then either normalises the geometry or shifts it so the box starts at the origin, and
 * for PAT builds a fill-pattern bitmap from the finished geometry. The drawing methods work
 * relative to the pivot PP and restore the Graphics transform they change; GetSymbolText
 * serialises the current state according to type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;

namespace MarinePlotter
{
  public class ClassSymbol
  {
    /// <summary>
    /// Set false at the start of GetSymbolText and raised by GetSYM, GetLIN or GetPAT when an entry
    /// has no colour key or the key "?"; read through HasErrors.
    /// </summary>
    bool                         bHasErrors;
    /// <summary>
    /// Bitmap built by CreateFillPatternBitmap for PAT symbols; when set, both vector-based drawing
    /// methods fill the area with it instead of stamping the symbol.
    /// </summary>
    public Bitmap                fillPattern;
    public Bitmap                linePattern;
    public Bitmap                bitmap;
    /// <summary>
    /// Raised by MoveAll after shifting the geometry; nothing in this class clears it.
    /// </summary>
    public bool                  bModified;
    /// <summary>
    /// Set by parsing, dimension and DrawCentered failures; when true, DrawError prints a marker in
    /// the preview.
    /// </summary>
    public bool                  error;
    public bool                  show;
    /// <summary>
    /// Raw command strings; ConfigureVector trims and joins them into one stream before parsing.
    /// </summary>
    public List<string>          commands   = new List<string>();
    public List<PointF>          pointList  = new List<PointF>();
    /// <summary>
    /// Each entry is a colour key character followed by its colour token; ConfigureVector reads it,
    /// and the GetSYM, GetLIN and GetPAT writers clear it and rebuild it from symbolData.
    /// </summary>
    public List<string>          colors     = new List<string>();
    /// <summary>
    /// Drawable entries, one per single point or point run, rebuilt from commands by
    /// ConfigureVector.
    /// </summary>
    public List<ClassSymbolData> symbolData = new List<ClassSymbolData>();
    public string                description = "";
    public string                acronym   = "";
    public string                type      = "";
    public string                id        = "";
    /// <summary>
    /// Extra 8-character groups split off a PAT dimension record by GetDimensions and written back
    /// by GetPAT.
    /// </summary>
    public string                xf        = "";
    /// <summary>
    /// Raw dimension record text; GetDimensions strips its prefix and parses six five-digit fields
    /// from it.
    /// </summary>
    public string                dimension = "";
    /// <summary>
    /// Bounding box of the symbol in its own coordinates; its Width also sets the step between
    /// repeated stamps along a symbolic line.
    /// </summary>
    public RectangleF            BB        = RectangleF.Empty;
    /// <summary>
    /// Pivot point; the drawing methods place the symbol so that this point sits on the target
    /// location.
    /// </summary>
    public PointF                PP        = PointF.Empty;
    public ClassSymbol(string acronym, string type)
    {
      this.acronym = acronym;
      this.type    = type;
    }
    /// <summary>
    /// Finalizer releases the three bitmaps if they were created.
    /// </summary>
    ~ClassSymbol()
    {
      if (fillPattern != null) fillPattern.Dispose();
      if (linePattern != null) linePattern.Dispose();
      if (bitmap      != null)      bitmap.Dispose();
    }
    /// <summary>
    /// Draws a sector arc of radius 75 around (x,y) between two angles, edged by thin black arcs,
    /// with dashed radial lines when the sector is not a full circle.
    /// </summary>
    public void DrawLightArc(Graphics g, float x, float y, float a1, float a2, Color color)
    {
      RectangleF rec = Rectangle.Empty;
      rec.X     = x - 75;
      rec.Y     = y - 75;
      rec.Width = 150;
      rec.Height= 150;

      using(var pen = new Pen(ClassColors.Colors.GetColor("CHWHT"), 3))
      {
        pen.DashStyle = DashStyle.Solid;
        // Tile creation draws the colour opaque; otherwise alpha 127 makes the arc about half
        // transparent.
        if (ClassForms.formMarinePlotter.bNciCreateTiles)
          pen.Color     = color;
        else
          pen.Color     = Color.FromArgb(127,color);
        pen.Width     = 3;

        // The net shift is +90 degrees into GDI+ angles, which grow clockwise from the +x axis
        // with y pointing down. Example: inputs 0 and 90 become 90 and 180, so the arc starts
        // straight below the centre.
        a1 += 180;
        a2 += 180;

        a1 -= 90;
        a2 -= 90;

        // After the shift, a1 is zero only for an input of -90; if a2 is zero too, the two ends
        // coincide and the sweep is widened to a full circle.
        if (a1 == 0)
        {
          if (a2 == 0)
          {
            a2 = 360;
          }
        }

        // Sweep from a1 to a2, wrapped into range. Example: inputs 300 and 60 become 390 and 150;
        // 150-390 = -240, and adding 360 gives a 120-degree sweep.
        float a    = a2 - a1;
        if (a < 0)
          a += 360;

        g.DrawArc(pen, rec, a1, a);
        // The same sweep is drawn 1 px wide in black, first on a box 2 px larger and then on one 2
        // px smaller than the coloured arc, outlining it on both sides.
        pen.Color = ClassColors.Colors.GetColor("CHBLK");
        pen.Width = 1;
        rec.X -= 2;
        rec.Y -= 2;
        rec.Width += 4;
        rec.Height += 4;
        g.DrawArc(pen, rec, a1, a);
        rec.X += 4;
        rec.Y += 4;
        rec.Width -= 8;
        rec.Height -= 8;
        g.DrawArc(pen, rec, a1, a);

        // Radial lines of length 90 mark both ends of a partial sector; the int casts truncate the
        // offsets.
        if (a < 360)
        {
          float RAD   = (float)(Math.PI / 180.0);
          int   ry    = (int)(90.0 * Math.Sin(a1 * RAD));
          int   rx    = (int)(90.0 * Math.Cos(a1 * RAD));
          pen.DashStyle   = DashStyle.Dash;
          pen.Color   = Color.Gray;
          g.DrawLine(pen, x, y, x + rx, y + ry);
          ry = (int)(90.0 * Math.Sin(a2 * RAD));
          rx = (int)(90.0 * Math.Cos(a2 * RAD));
          g.DrawLine(pen, x, y, x + rx, y + ry);
        }
      }
    }
    public void DrawCircle(Graphics g, float x, float y, float radius, bool fill, Color color, int width)
    {
      // Converts centre and radius into the top-left corner and diameter that GDI+ expects; errors
      // are logged, not thrown.
      float   d  = 2 * radius;
      x -= radius;
      y -= radius;

      try
      {
        if (fill)
        {
          using(Brush b = new SolidBrush(color))
          {
            g.FillEllipse(b, x, y, d, d);
          }
        }
        else
        {
          using(Pen p = new Pen(color))
          {
            p.Width = width;
            g.DrawEllipse(p, x, y, d, d);
          }
        }
      }
      catch(Exception ex)
      {
        ClassErrors.Write("Error0628", "ClassSymbols", string.Format(".DrawCircle {0}", ex.Message));
      }
    }
    /// <summary>
    /// Each entry triggers a full pass of DrawPoints or DrawVectors, and each of those passes loops
    /// over every entry itself, drawing only the kind it handles.
    /// </summary>
    public void DrawOriented(Graphics g, float x, float y, float scaleX, float scaleY, float angle)
    {
      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
          DrawPoints(g, x, y, scaleX, scaleY, angle);
        else
          DrawVectors(g, x, y, scaleX, scaleY, angle);
    }
    /// <summary>
    /// Draws the text in 10-point serif black with its top-left corner at (x,y); item is not read.
    /// </summary>
    public void DrawText(Graphics g, float x, float y, string text, ClassSymbolTableItem item)
    {
      PointF p    = Point.Empty;
      p.X = x;
      p.Y = y;

      using(Brush b = new SolidBrush(ClassColors.Colors.GetColor("CHBLK")))
      {
        using(Font f = new Font(FontFamily.GenericSerif, 10))
        {
          g.DrawString(text, f, b, p);
        }
      }
    }
    /// <summary>
    /// Preview of the symbol, scaled so its bounding box fills half of W by H and centred in that
    /// area. Example: W=H=100 and BB=(10,20,25,50) give scaleX=2 and scaleY=1, then x=y=50,
    /// dx=25-20=5 and dy=25-20=5, so the box spans 25..75 on both axes.
    /// </summary>
    public void DrawCentered(Graphics g, float W, float H)
    {
      float     scaleX = W/2 / BB.Width;
      float     scaleY = H/2 / BB.Height;

      error = false;
      // A zero W or H gives a zero scale; that case logs, flags the symbol and draws only the
      // error marker.
      if (scaleX == 0 || scaleY == 0)
      {
        error = true;
        ClassErrors.Write("Error0629", "ClassSymbols", ".DrawCentered ... scale is zero.");
        DrawError(g, W, H);
        return;
      }

      float  x=scaleX*BB.Width,
             y=scaleY*BB.Height;

      // Centres the scaled box, then subtracts the scaled box origin so that a box not starting at
      // 0,0 still lands in the centre.
      float  dx= (W -x)/2;
      float  dy= (H -y)/2;

      dx -= scaleX * BB.X;
      dy -= scaleY * BB.Y;

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
          DrawPointCentered(g, data, scaleX, scaleY, dx, dy);
        else
          DrawVectorCentered(g, data, scaleX, scaleY, dx, dy);

      // The pivot is drawn in screen space after the entries, so its marker keeps a fixed size.
      DrawFixedSizePivotPoint(g, scaleX, scaleY, dx, dy);
      DrawError(g, W, H);
    }
    /// <summary>
    /// Edit view: each entry draws its own handles, then the pivot gets a small blue square.
    /// </summary>
    public void DrawVertices(Graphics g, float x, float y)
    {
      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
          data.DrawVertex(g, x, y);
        else           
          data.DrawVertices(g, x, y);
      
      g.DrawRectangle(ClassSymbols.penBlue, PP.X - 1, PP.Y - 1, 3, 3);
    }
    /// <summary>
    /// Fills the vector's area with the pattern when one exists; otherwise stamps the symbol at
    /// scale 1 on every graphic point of the vector.
    /// </summary>
    public void DrawLine(Graphics g, ClassVector vector)
    {
      if (fillPattern != null)
      {
        vector.DrawArea(g, fillPattern);
        return;
      }
      PointF[] points = vector.GetGraphicPoints();
      if (points.Length == 0)
        return;
      foreach (PointF p in points)
        Draw(g, 1.0F, 1.0F, p.X, p.Y);
    }
    /// <summary>
    /// Same choice as DrawLine, but without a pattern the symbol is stamped once at the area
    /// centre, and only when GetAreaCenterXY reports success.
    /// </summary>
    public void Draw(Graphics g, ClassVector vector)
    {
      if (fillPattern != null)
      {
        vector.DrawArea(g, fillPattern);
        return;
      }
      float   x = 0, y = 0;

      if (vector.GetAreaCenterXY(ref x, ref y))
        Draw(g, 1, 1, x, y);
    }
    /// <summary>
    /// Subtracting PP before translating makes the pivot land on (x,y) at scale 1; at other scales
    /// the stamp is offset by PP times (scale-1). The caller's transform is saved and restored.
    /// </summary>
    public void Draw(Graphics g, float scaleX, float scaleY, float x, float y)
    {
      x -= PP.X;
      y -= PP.Y;

      Matrix transform = g.Transform;
      g.TranslateTransform(x, y);
      g.ScaleTransform(scaleX, scaleY);

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
          data.DrawPoint(g);
        else
          data.DrawVector(g);

      g.Transform = transform;
    }
    /// <summary>
    /// Same placement as the four-argument Draw, but vector entries are stroked in the given
    /// colour; point entries keep their own pens.
    /// </summary>
    public void Draw(Graphics g, float scaleX, float scaleY, float x, float y, Color color)
    {
      x -= PP.X;
      y -= PP.Y;

      Matrix transform = g.Transform;
      g.TranslateTransform(x, y);
      g.ScaleTransform(scaleX, scaleY);

      // This pen supplies only a width; a new Pen starts at width 1, so recoloured outlines use
      // that width rather than the entry's own.
      using (Pen pen = new Pen(ClassColors.Colors.GetColor("CHWHT")))
      {
        foreach (ClassSymbolData data in symbolData)
          if (data.bSinglePoint)
            data.DrawPoint(g);
          else
          {
            // Each vector entry gets a temporary pen in the given colour; after disposal the
            // entry's own pen is put back.
            Pen ownPen = data.pen;
            using(data.pen = new Pen(color, pen.Width)) 
            {
              data.DrawVector(g);
            }
            data.pen = ownPen;
          }
      }
      g.Transform = transform;
    }
    /// <summary>
    /// Draws the pivot cross and 12 px circle in symbol coordinates, so the marker scales with the
    /// current transform.
    /// </summary>
    public void DrawPivotPoint(Graphics g)
    {
      g.DrawLine(ClassSymbols.penBlack, PP.X - 6, PP.Y, PP.X + 6, PP.Y);
      g.DrawLine(ClassSymbols.penBlack, PP.X, PP.Y - 6, PP.X, PP.Y + 6);
      g.DrawEllipse(ClassSymbols.penBlack, PP.X - 6, PP.Y - 6, 12, 12);
    }
    /// <summary>
    /// Skips segments that lie entirely off one side of the plot client area, then turns the
    /// segment direction into degrees for the stamping helpers.
    /// </summary>
    public void DrawSymbolicLine(Graphics g, PointF p1, PointF p2)
    {
      if(p1.X < 0 && p2.X < 0)
        return;
      if(p1.Y < 0 && p2.Y < 0)
        return;

      int   w  = ClassForms.formMarinePlotter.plot.ClientRectangle.Width;
      if (p1.X > w && p2.X > w)
        return;

      int   h  = ClassForms.formMarinePlotter.plot.ClientRectangle.Height;
      if (p1.Y > h && p2.Y > h)
        return;

      float   x  =   p1.X;
      float   y  =   p1.Y;
      float   dx = p2.X - p1.X;
      float   dy = p2.Y - p1.Y;

      float   angle;
      if (dy == 0)
      {
        angle = dx > 0 ? 0 : 180;
      }
      else
      if (dx == 0)
      {
        angle = dy > 0 ? 90 : 270;
      }
      else
      {
        // Asin gives -90..90, and mirroring for negative dx covers the left half. Example: dx=-3,
        // dy=4 gives asin(0.8)=53.13, then 180-53.13=126.87 degrees; dx=3, dy=-4 gives -53.13.
        double len = Math.Sqrt(dx*dx+dy*dy);
        angle = (float)(Math.Asin(dy/len)*180/Math.PI);
        if(dx < 0)
          angle = 180.0F - angle;
      }
      DrawSymbolicLine(g, x, y, dx, dy, angle);
    }
    /// <summary>
    /// Hit test with a 6x6 box centred on the pick; entries are tried in order and the first hit
    /// returns true, with the pivot tried last.
    /// </summary>
    public bool SelectVertex(PointF pick, ref PointF SelectedPoint)
    {
      RectangleF rectangle    = Rectangle.Empty;
      rectangle.X             = pick.X - 3;
      rectangle.Y             = pick.Y - 3;
      rectangle.Height        = 6;
      rectangle.Width         = 6;
      foreach (ClassSymbolData data in symbolData)
        if (data.Select(rectangle, ref SelectedPoint))
          return true;
      if (rectangle.Contains(PP))
      {
        SelectedPoint = PP;
        return true;
      }
      return false;
    }
    /// <summary>
    /// Finds the first point exactly equal to SelectedPoint, as returned by SelectVertex, and moves
    /// it to location; the pivot is checked only after all entries.
    /// </summary>
    public bool MoveVertex(PointF SelectedPoint, PointF location)
    {
      foreach (ClassSymbolData data in symbolData)
      {
        if (data.bSinglePoint)
        {
          if (data.point != SelectedPoint)
            continue;
          data.point.X = location.X;
          data.point.Y = location.Y;
          return true;
        }
        else
        {
          // Writing through the array index changes the element stored in the entry itself.
          int n = data.points.Count();
          for (int k = 0; k < n; k++)
            if (data.points[k] == SelectedPoint)
            {
              data.points[k].X = location.X;
              data.points[k].Y = location.Y;
              return true;
            }
        }
      }
      if (SelectedPoint == PP)
      {
        PP.X = location.X;
        PP.Y = location.Y;
        return true;
      }
      return false;
    }
    public void MarkVertex(Graphics g, PointF point)
    {
      g.DrawRectangle(ClassSymbols.penOrange, point.X - 2, point.Y - 2, 4, 4);
    }
    /// <summary>
    /// Translates the pivot and every entry point by the drag offset; BB is not shifted. A zero
    /// offset returns before bModified is set.
    /// </summary>
    public void MoveAll(PointF fromPoint, PointF toPoint)
    {
      float   dx = toPoint.X - fromPoint.X;
      float   dy = toPoint.Y - fromPoint.Y;

      if(dx == 0 && dy == 0)
        return;

      PP.X += dx;
      PP.Y += dy;

      foreach (ClassSymbolData data in symbolData)
      {
        if (data.bSinglePoint)
        {
          data.point.X += dx;
          data.point.Y += dy;
        }
        else
        {
          for (int f = 0; f < data.points.Length; f++)
          {
            data.points[f].X += dx;
            data.points[f].Y += dy;
          }
        }
      }
      bModified      = true;
    }
    /// <summary>
    /// Order matters here: the entries must be rebuilt before the geometry is normalised or
    /// shifted, and the PAT bitmap is drawn from the finished geometry and BB.
    /// </summary>
    public void Configure(bool normalize)
    {
      ConfigureVector();

      if (normalize)
        Normalize();
      else
        SetOriginToZero();

      if (type == "PAT")
        CreateFillPatternBitmap();
    }
    #region ComputeSize
    /// <summary>
    /// Extent of the pivot and all entry points; BB is not consulted. With no entries the result is
    /// 0 by 0, because only the pivot counts.
    /// </summary>
    public SizeF ComputeSize()
    {
      SizeF size   = Size.Empty;
      float minx   = float.MaxValue;
      float miny   = float.MaxValue;
      float maxx   = float.MinValue;
      float maxy   = float.MinValue;
      if (minx > PP.X)
        minx = PP.X;
      if (maxx < PP.X)
        maxx = PP.X;
      if (miny > PP.Y)
        miny = PP.Y;
      if (maxy < PP.Y)
        maxy = PP.Y;

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          if (minx > data.point.X)
            minx = data.point.X;
          if (maxx < data.point.X)
            maxx = data.point.X;
          if (miny > data.point.Y)
            miny = data.point.Y;
          if (maxy < data.point.Y)
            maxy = data.point.Y;
        }
        else
        {
          foreach (PointF point in data.points)
          {
            if (minx > point.X)
              minx = point.X;
            if (maxx < point.X)
              maxx = point.X;
            if (miny > point.Y)
              miny = point.Y;
            if (maxy < point.Y)
              maxy = point.Y;
          }
        }
      size.Width  = Math.Abs(maxx - minx);
      size.Height = Math.Abs(maxy - miny);
      return size;
    }
    #endregion
    #region GetSymbolText()
    /// <summary>
    /// Serialises according to type; any type other than SYM, LIN or PAT yields an empty string.
    /// The error flag is cleared first, so HasErrors reports only on this run.
    /// </summary>
    public string GetSymbolText()
    {
      bHasErrors = false;
      switch (type)
      {
        case "SYM": return GetSYM();

        case "LIN": return GetLIN();

        case "PAT": return GetPAT();
      }
      return "";
    }
    #endregion
    public bool HasErrors()
    {
      return bHasErrors;
    }
    /// <summary>
    /// Parses the joined command text into entries. The text is split before each ';SP', so every
    /// chunk after the first starts with a pen selection; each chunk is read field by field, and
    /// the points it collects are flushed through AddPoints at the end.
    /// </summary>
    bool ProcessCommands(string cmd, SortedDictionary<char, Color> colorList, SortedDictionary<char, char> oldKeyNewKeyList, bool show)
    {
      List<PointF>  PointList = new List<PointF>();

      List<string>  cmdList = new List<string>();

      while (!string.IsNullOrWhiteSpace(cmd))
      {
        int j;
        // Example: 'SPA;PU1,2;SPB;PD3,4;' splits into 'SPA;PU1,2;' and 'SPB;PD3,4;', with the ';'
        // staying on the left piece.
        if ((j = cmd.IndexOf(";SP")) < 0)
        {
          cmdList.Add(cmd);
          cmd = "";
        }
        else
        {
          string s1 = cmd.Substring(0, j+1);
          cmd   = cmd.Substring(j + 1);
          cmdList.Add(s1);
        }
      }

      // One pen serves the whole parse, so a colour or width set in one chunk carries into later
      // chunks unless it is changed.
      using (Pen pen = new Pen(ClassColors.Colors.GetColor("CHWHT")))
      {
        foreach (string s in cmdList)
        {
          cmd = s;

          // ck, ci, fill and sc belong to the pending point list and are reset each time that list
          // is flushed.
          string  ck        = "";         // colorKey
          string  sc        = "";         // SC
          int     ci        = 0;          // CI
          bool    fill      = false;
          while (!string.IsNullOrWhiteSpace(cmd))
          {
            string field = GetCommandField(ref cmd);
            if (show)
            {
              Console.WriteLine(field);
            }
            // Codes are found anywhere in the field, not only at its start, so the order of these
            // tests decides which branch a field takes.
            if (field.IndexOf("CI") > -1)               // circle  CI radius;
            {
              // The radius follows the code; a missing or non-numeric value sets error and leaves
              // ci unchanged.
              field = field.Substring(2);
              if (string.IsNullOrWhiteSpace(field))
              {
                ClassErrors.Write("Error0630", "ClassSymbols", ".ProcessCommands, missing 'CI' value");
                error = true;
              }
              else
              if(!GetIntValue(ref field, ref ci))
                error = true;
            }  
            else
            if (field.IndexOf("FP") > -1)               // fill     FP;
            {
              fill    = true;
            }
            else
            if (field.IndexOf("SC") > -1)               // scale    SC numer,denom;
            {
              // The SC text is kept so that GetLIN can write it back, and it also sets error.
              error   = true;
              sc      = field;
            }
            else
            if (field.IndexOf("SP") > -1)               // symbol pen SPc[r[g[b]]]]
            {
              if (field.Length < 3)
              {
                ClassErrors.Write("Error0631", "ClassSymbols", ".ConfigureVector, missing 'SP' colorKey value");
                error = true;
              }
              else
              {
                // field[2] is mapped through oldKeyNewKeyList; a key missing from the map is
                // logged and used unchanged.
                char oldKey;
                try
                {
                  oldKey = oldKeyNewKeyList[field[2]];
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error0632", "ClassSymbols", string.Format(".ProcessCommands ... '{0}' oldKey '{1}'\r\n{2}", acronym, field[2], ex.Message));
                  oldKey = field[2];
                }
                // The colour comes from the map first, then from the fixed keys R, G and B, then
                // from the colour table; an unknown key gives a fully transparent pen and sets
                // error.
                ck = oldKey.ToString();
                if(colorList.ContainsKey(oldKey))
                  pen.Color = colorList[oldKey];
                else
                if(oldKey == 'R')
                  pen.Color = ClassColors.Colors.GetColor("CHRED");
                else
                if(oldKey == 'G')
                  pen.Color = ClassColors.Colors.GetColor("CHGRN");
                else
                if(oldKey == 'B')
                  pen.Color = Color.Blue;
                else
                {
                  string colorToken = ClassColors.Colors.GetColorTokenFromKey(ck);
                  if (!string.IsNullOrWhiteSpace(colorToken))
                    pen.Color = ClassColors.Colors.GetColor(colorToken);
                  else
                  {
                    ClassErrors.Write("Error0633", "ClassSymbols", 
                      string.Format(".ConfigureVector, unknown '{0}' colorKey", oldKey));
                    pen.Color = Color.FromArgb(0, Color.LightPink);
                    error     = true;
                  }
                }
              }
            }
            else
            if (field.IndexOf("SW") > -1)   // symbol width SWn;
            {
              if (field.Length < 3)
              {
                ClassErrors.Write("Error0634", "ClassSymbols", ".ProcessCommands, missing 'SW' value");
                error = true;
              }
              else
              {
                // Only the single character after 'SW' is read, so widths run from 0 to 9; a
                // non-digit fails conversion and is logged.
                string widthString = field[2].ToString();
                try
                {
                  pen.Width = Convert.ToInt32(widthString);
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error0635", "ClassSymbols", string.Format(".ProcessCommands, 'SW' ... {0}", ex));
                  error = true;
                }
              }
            }
            else
            if (field.IndexOf("ST") > -1)   // 'ST'
            {
              if (field.Length < 3)
              {
                ClassErrors.Write("Error0636", "ClassSymbols", ".ConfigureVector, missing 'ST' value");
                error = true;
              }
              else
              {
                char fontType   = field[2];
                try
                {
                  Convert.ToInt32(fontType);
                }
                catch(Exception ex)
                {
                  ClassErrors.Write("Error0637", "ClassSymbols", string.Format(".ConfigureVector, 'ST' ... {0}", ex));
                  error = true;
                }
              }
            }
            else
            if (field.IndexOf("PM") > -1)   // 'PM'
            {
              if (field.Length < 3)
              {
                ClassErrors.Write("Error0638", "ClassSymbols", ".ConfigureVector, missing 'PM' value");
                error = true;
              }
            }
            else
            if (field.IndexOf("PU") > -1)   // 'PU'
            {
              // PU starts a new run: any pending points, with their fill, radius, scale and colour
              // key, become an entry first, then the pen-up point begins the next list.
              field = field.Substring(2);       // skip PU;
              if (PointList.Count > 0)
              {
                AddPoints(pen, PointList, fill, ci, sc, ck);
                fill            = false;
                sc              = "";
                ci              = 0;
              }
              PointList.Add(GetPoint(ref field));
            }
            else
            if (field.IndexOf("PD") > -1)   // 'PD'
            {
              // PD carries one or more pairs. Example: '3,4,5,6' reads 3,4 with GetPoint, leaving
              // ',5,6'; the loop drops the comma, and GetPointField returns '5,6' for the next
              // point.
              field = field.Substring(2);

              if (!string.IsNullOrWhiteSpace(field))
              {
                Point nextPoint = GetPoint(ref field);
                PointList.Add(nextPoint);
              
                //
                //  next field
                //
                while (!string.IsNullOrWhiteSpace(field) && field[0] == ',')
                {
                  field = field.Substring(1);
                  string nextField = GetPointField(ref field);
                  if(string.IsNullOrWhiteSpace(nextField))
                    break;
                  nextPoint = GetPoint(ref nextField);
                  // A pair that fails to parse ends the list and sets error.
                  if (nextPoint.IsEmpty)
                  {
                    error = true;
                    break;
                  }
                  PointList.Add(nextPoint);
                }
              }
            }
            else
            {
              // Any other field is logged with a stack trace and flags the symbol.
              string trace = ClassErrors.GetStackTrace();
              ClassErrors.Write("Error0639", "ClassSymbols", string.Format(".ProcessCommands ... unknown '{0}'\r\n\r\n{1}", field, trace));
              error = true;
            }
          }
          // Flushes the points left in the chunk; ci, fill and sc then reset for the next chunk.
          AddPoints(pen, PointList, fill, ci, sc, ck);
          fill            = false;
          sc              = "";
          ci              = 0;
        }
      }
      return true;
    }
    /// <summary>
    /// One point becomes a point entry carrying fill, circle radius, scale text and colour key; two
    /// or more become a vector entry with a transparency chosen by acronym. The list is cleared in
    /// both cases because the caller reuses it, and an empty list adds nothing.
    /// </summary>
    void AddPoints(Pen pen, List<PointF> points, bool fill, int ci, string sc, string ck)
    {
      if (points.Count == 0)
        return;
      if (points.Count == 1)
      {
        ClassSymbolData data = new ClassSymbolData(pen, points[0])
        {
          fill= fill,                       // fill flag
          ci  = ci,                         // circle radius
          sc  = sc,                         // SC
          ck  = ck,
          ct  = ClassColors.Colors.GetColorTokenFromKey(ck)
        };
        symbolData.Add(data);
        points.Clear();
        return;
      }
      if (points.Count > 1)
      {
        ClassSymbolData data = new ClassSymbolData(pen, points);
        // The listed acronyms get 0.75 or 0.50 and all others 1.0. Transparency keeps the
        // configured value and transparency the value in use, so SetSymbolTransparent can switch
        // between them.
        float transparency    = 1.0F;
        if (acronym == "DNGHILIT" ||
            acronym == "DWRUTE51" ||
            acronym == "TSSLPT51")
          transparency = 0.75F;
        else
        if (acronym == "LIGHTS11" ||
            acronym == "LIGHTS12" ||
            acronym == "LIGHTS13" ||
            acronym == "LITDEF11")
          transparency = 0.50F;
        data.Transparency = transparency;
        data.transparency = transparency;
        data.fill = fill;
        data.ck   = ck;
        data.ct = ClassColors.Colors.GetColorTokenFromKey(ck);
        data.sc   = sc;
        symbolData.Add(data);
        points.Clear();
        return;
      }
      return;
    }
    /// <summary>
    /// true restores each entry's configured transparency; false makes every entry opaque at 1.0.
    /// </summary>
    public void SetSymbolTransparent(bool bTransparent)
    {
      if (bTransparent)
      {
        foreach (ClassSymbolData data in symbolData)
          data.transparency = data.Transparency;
      }
      else
      {
        foreach (ClassSymbolData data in symbolData)
          data.transparency = 1.0F;
      }
    }
    /// <summary>
    /// Reads a leading run of digits and '-' signs, stores its value and leaves the rest in fld.
    /// Example: '-12,5' gives -12 and leaves ',5'. An empty run returns false; a run that fails to
    /// convert, such as '1-2', is logged and returns false with fld unchanged.
    /// </summary>
    bool GetIntValue(ref string fld, ref int value)
    {
      int   i;
      string value1 = "";
      for (i = 0; i < fld.Length; i++)
      {
        if (!(char.IsDigit(fld[i]) || fld[i] == '-'))
          break;
        value1 += fld[i].ToString();
      }
      if (string.IsNullOrWhiteSpace(value1))
        return false;
      try
      {
        value   = Convert.ToInt32(value1);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error0640", "ClassSymbols", string.Format(".GetIntValue [{0}] ... {1}", fld, ex.Message));
        return false;
      }
      fld = fld.Substring(i);
      return true;
    }
    /// <summary>
    /// Returns the text before the next ';'. With no ';' it returns the rest of cmd and empties
    /// cmd.
    /// </summary>
    string GetCommandField(ref string cmd)
    {
      int j = cmd.IndexOf(';');
      if (j < 0)
      {
        string rest = cmd;
        cmd = "";
        return rest;
      }
      string fld = cmd.Substring(0, j);
      cmd = cmd.Substring(j + 1);
      return fld;
    }
    /// <summary>
    /// Takes 'digits,digits' from the front of fld and returns it as text, leaving the rest in fld.
    /// Example: '5,6,7,8' returns '5,6' and leaves ',7,8'. Any non-digit before the comma,
    /// including '-', is logged and returns empty with fld unchanged.
    /// </summary>
    string GetPointField(ref string fld)
    {
      string  value1;
      int     i;

      value1 = "";
      for (i = 0; i < fld.Length; i++)        // "n, ...". get the first numeric sequence for n
      {
        char c = fld[i];
        if (char.IsDigit(c))
        {
          value1 += c.ToString();
          continue;
        }
        if (c != ',')
        {
          ClassErrors.Write("Error0641", "ClassSymbols", string.Format(".GetPointField ... missing X,Y separator comma"));
          return "";
        }
        i++;
        break;
      }

      string value2 = "";
      for (; i < fld.Length; i++)
      {
        char c = fld[i];
        if (!char.IsDigit(c))
          break;
        value2  += c.ToString();
      }

      fld = fld.Substring(i);

      return(value1 + "," + value2);
    }
    /// <summary>
    /// Parses 'x,y' from the front of value through two GetIntValue calls, leaving any rest in
    /// value; each failure returns Point.Empty.
    /// </summary>
    Point GetPoint(ref string value)
    {
      int x = 0;
      int y = 0;
      if (string.IsNullOrWhiteSpace(value))
        return Point.Empty;
      if (!GetIntValue(ref value, ref x))
        return Point.Empty;
      if (string.IsNullOrWhiteSpace(value) || value[0] != ',')
      {
        ClassErrors.Write("Error0642", "ClassSymbols", string.Format(".GetPoint ... X,Y pair is missing the comma"));
        return Point.Empty;
      }
      // Skips the comma checked above.
      value = value.Substring(1);
      if (!GetIntValue(ref value, ref y))
        return Point.Empty;
      return new Point(x, y);
    }
    #region CreateFillPatternBitmap
    /// <summary>
    /// Renders the symbol once into a transparent bitmap used to tile PAT fills, widening the size
    /// to cover a box offset from the origin. Example: BB=(-5,0,20,10) gives 25 by 10; BB.X=30 with
    /// width 20 gives width 30.
    /// </summary>
    void CreateFillPatternBitmap()
    {
      float     W = BB.Width;
      float     H = BB.Height;
      
      if (W == 0 || H == 0)
      {
        ClassErrors.Write("Error0643", "ClassSymbols", string.Format(".CreateFillPatternBitmap ... invalid height {0} width {1}", BB.Height, BB.Width));
        return;
      }
      if (W < BB.X)
        W  = BB.X;
      else
      if (BB.X < 0)
        W -= BB.X;
      if (H < BB.Y)
        H  = BB.Y;
      else
      if (BB.Y < 0)
        H -= BB.Y;

      Bitmap    bitmap     = new Bitmap((int)W, (int)H);
      using(Brush b = new SolidBrush(Color.FromArgb(0, ClassColors.Colors.GetColor("CHWHT"))))
      {
        using(Graphics g = ClassDisplay.GetGraphics(bitmap))
        {
          if (g == null)
          {
            bitmap.Dispose();
            return;
          }
          // Drawing at PP cancels the pivot offset inside Draw, so symbol coordinates map straight
          // onto bitmap pixels.
          g.FillRectangle(b, 0, 0, W, H);
          Draw(g, 1.0F, 1.0F, PP.X, PP.Y);
        }
      }
      // The old pattern is disposed only once a new bitmap is ready.
      if (fillPattern != null)
        fillPattern.Dispose();
      fillPattern  = bitmap;
    }
    #endregion
    #region DrawVectorCentered
    /// <summary>
    /// Draws one vector entry for DrawCentered: a polygon fill in the pen colour when fill is set,
    /// then the outline.
    /// </summary>
    void DrawVectorCentered(Graphics g, ClassSymbolData data, float scaleX, float scaleY, float x, float y)
    {
      Matrix    transform = g.Transform;
      g.TranslateTransform(x, y);
      g.ScaleTransform(scaleX, scaleY);
      if (data.bSinglePoint)
        return;
      if (data.fill)
      {
        if (data.transparency < 0)
        {
          using(Brush brush = new SolidBrush(Color.FromArgb((byte)(255*(1-data.transparency)),data.pen.Color)))
          {
            g.FillPolygon(brush, data.points);
          }
        }
        else
        {
          using (Brush brush = new SolidBrush(data.pen.Color))
          {
            g.FillPolygon(brush, data.points);
          }
        }
      }
      g.DrawLines(data.pen, data.points);
      g.Transform = transform;
    }
    #endregion
    #region DrawVectors
    /// <summary>
    /// Transform order: move to (x,y), rotate by angle degrees, scale, then shift by -PP, so the
    /// pivot lands on (x,y) and the symbol turns and scales about it.
    /// </summary>
    void DrawVectors(Graphics g, float x, float y, float scaleX, float scaleY, float angle)
    {
      Matrix        transform           = g.Transform;
      g.TranslateTransform(x, y);
      g.RotateTransform(angle);
      g.ScaleTransform(scaleX, scaleY);
      g.TranslateTransform(-PP.X, -PP.Y);

      foreach (ClassSymbolData data in symbolData)
        if (!data.bSinglePoint)
        {
          if (data.fill)
          {
            // Alpha is 255*(1-transparency) truncated to a byte. Example: a transparency of 0.75
            // gives 63.
            if (data.transparency < 1)
            {
              using(Brush b = new SolidBrush(Color.FromArgb((byte)(255*(1-data.transparency)),data.pen.Color)))
              {
                g.FillPolygon(b, data.points);
              }
            }
            else
            {
              using (Brush b = new SolidBrush(data.pen.Color))
              {
                g.FillPolygon(b, data.points);
              }
            }
          }
          g.DrawLines(data.pen, data.points);
        }

      g.Transform = transform;
    }
    #endregion
    #region DrawPointCentered
    /// <summary>
    /// Circle entries draw through DrawCircle with the radius in symbol units; other points become
    /// a 1 by 1 rectangle just above and to the left of the point.
    /// </summary>
    void DrawPointCentered(Graphics g, ClassSymbolData data, float scaleX, float scaleY, float x, float y)
    {
      if (data.bSinglePoint)
      {
        Matrix t = g.Transform;
        g.TranslateTransform(x, y);
        g.ScaleTransform(scaleX, scaleY);
        if (data.ci > 0)
        {
          DrawCircle (g, (int)data.point.X, (int)data.point.Y,
                      data.ci, data.fill,data.pen.Color, (int)data.pen.Width);
        }
        else
          g.DrawRectangle(data.pen, data.point.X - 1, data.point.Y - 1, 1, 1);

        g.Transform = t;
      }
    }
    #endregion
    #region DrawPoints
    /// <summary>
    /// Uses the same transform chain as DrawVectors; only entries with a positive circle radius are
    /// drawn.
    /// </summary>
    void DrawPoints(Graphics g, float x, float y, float scaleX, float scaleY, float angle)
    {
      if (symbolData.Count <= 0)
        return;
      
      Matrix        transform           = g.Transform;
      g.TranslateTransform(x, y);
      g.RotateTransform(angle);
      g.ScaleTransform(scaleX, scaleY);
      g.TranslateTransform(-PP.X, -PP.Y);
            
      for (int j = 0; j < symbolData.Count; j++)
      {
        ClassSymbolData data = symbolData[j];
        if (data.ci > 0)
        {
          DrawCircle (g, (int)data.point.X, (int)data.point.Y,
                      data.ci, data.fill,data.pen.Color, (int)data.pen.Width);
        }
      }
      g.Transform = transform;
    }
    #endregion
    #region DrawError
    /// <summary>
    /// Writes 'error' in red at the bottom-right corner of the W by H area when the error flag is
    /// set.
    /// </summary>
    void DrawError(Graphics g, float W, float H)
    {
      if (error)
        using (Font f = new Font(FontFamily.GenericSerif, 10))
        {
          using (Brush b = new SolidBrush(ClassColors.Colors.GetColor("CHRED")))
          {
            SizeF size = g.MeasureString("error", f);
            float x    = W - (int)size.Width - 2;
            float y    = H - (int)size.Height - 2;
            g.DrawString("error", f, b, x, y);
          }
        }
    }
    #endregion
    #region DrawSymbolicLine
    /// <summary>
    /// Horizontal, vertical and sloped segments each have their own stamping routine.
    /// </summary>
    void DrawSymbolicLine(Graphics g, float x, float y, float dx, float dy, float angle)
    {
      if (dy == 0)
        DrawSymbolicLineH(g, x, y, dx, dy, angle);
      else
      if(dx == 0)
        DrawSymbolicLineV(g, x, y, dx, dy, angle);
      else
        DrawSymbolicLineS(g, x, y, dx, dy, angle);
    }
    #endregion
    #region DrawSymbolicLineH
    /// <summary>
    /// Stamps the symbol along a horizontal segment every BB.Width pixels, rotating each stamp by
    /// angle about PP. Example: x=10, dx=50 and BB.Width=20 stamp at 10, 30 and 50, stopping once
    /// p1 reaches 70. For negative dx the stamps start at the right end and move left. Progress
    /// relies on a positive BB.Width.
    /// </summary>
    void DrawSymbolicLineH(Graphics g, float x, float y, float dx, float dy, float angle)
    {
      float start1= x;
      float start2= y;
      if (dy == 0)
      {
        float p1,
              p2;
        if (dx > 0)
        {
          p1 = start1;
          p2 = start1 + dx;
        }
        else
        {
          p1 = start1 + dx;
          p2 = start1;
        }
        if (p1 < 0 && p2 < 0)
          return;
        if (p1 > ClassForms.formMarinePlotter.plot.Width && p2 > ClassForms.formMarinePlotter.plot.Width)
          return;
        while (p1 < p2)
        {
          Matrix t = g.Transform;
          g.TranslateTransform(start1, start2);
          g.RotateTransform(angle);
          g.TranslateTransform(-PP.X, -PP.Y);

          // Each entry gets the current range p1..p2; point entries that fail to draw are logged,
          // and vector entries draw only when CanDrawLineSegments allows it.
          foreach (ClassSymbolData data in symbolData)
            if (data.bSinglePoint)
            {
              if(!data.DrawLinePoint(g, p1, p2))
                ClassErrors.Write("Error0644", "ClassSymbols", 
                  string.Format(".DrawSymbolicLine ... symbol '{0}' type '{1}' point error", acronym, type));
            }
            else
            if (data.CanDrawLineSegments(p1, p2))
            {
              data.DrawLineSegments(g, p1, p2);
            }
          g.Transform = t;

          if (dx > 0)
          {
            p1   += BB.Width;
            start1  = p1;
          }
          else
          {
            p2      -= BB.Width;
            start1   = p2;
          }
        }
      }
    }
    #endregion
    #region DrawSymbolicLineV
    /// <summary>
    /// Vertical counterpart of DrawSymbolicLineH: the range and culling use y and the plot height,
    /// and each stamp is placed along y.
    /// </summary>
    void DrawSymbolicLineV(Graphics g, float x, float y, float dx, float dy, float angle)
    {
      float start1 = x;
      float start2 = y;
      if (dx == 0)
      {
        float p1,
              p2;
        if (dy > 0)
        {
          p1 = start2;
          p2 = start2 + dy;
        }
        else
        {
          p1 = start2 + dy;
          p2 = start2;
        }
        if (p1 < 0 && p2 < 0)
          return;
        if (p1 > ClassForms.formMarinePlotter.plot.Height && p2 > ClassForms.formMarinePlotter.plot.Height)
          return;
        while (p1 < p2)
        {
          Matrix t = g.Transform;
          g.TranslateTransform(start1, start2);
          g.RotateTransform(angle);
          g.TranslateTransform(-PP.X, -PP.Y);

          foreach (ClassSymbolData data in symbolData)
            if (data.bSinglePoint)
            {
              if(!data.DrawLinePoint(g, p1, p2))
                ClassErrors.Write("Error0645", "ClassSymbols", 
                  string.Format(".DrawSymbolicLine ... symbol '{0}' type '{1}' point error", acronym, type));
            }
            else
            if (data.CanDrawLineSegments(p1, p2))
            {
              data.DrawLineSegments(g, p1, p2);
            }
          g.Transform = t;

          if (dx > 0)
          {
            p1 += BB.Width;
            start2  = p1;
          }
          else
          {
            p2      -= BB.Width;
            start2   = p2;
          }
        }
      }
    }
    #endregion
    #region DrawSymbolicLineS
    /// <summary>
    /// Stamps along a sloped segment, stepping each axis by its share of BB.Width, and stops once
    /// either axis range is used up. Culling compares the ranges of both axes with the plot size.
    /// </summary>
    void DrawSymbolicLineS(Graphics g, float x, float y, float dx, float dy, float angle)
    {
      float start1 = x;
      float start2 = y;

      float p1x,
            p2x;
      if (dx > 0)
      {
        p1x = start1;
        p2x = start1 + dx;
      }
      else
      {
        p1x = start1 + dx;
        p2x = start1;
      }
      float p1y,
            p2y;
      if (dy > 0)
      {
        p1y = start2;
        p2y = start2 + dy;
      }
      else
      {
        p1y = start2 + dy;
        p2y = start2;
      }

      if (p1x < 0 && p2x < 0)
        return;
      if (p1x > ClassForms.formMarinePlotter.plot.Width && p2x > ClassForms.formMarinePlotter.plot.Width)
        return;
      if (p1y < 0 && p2y < 0)
        return;
      if (p1y > ClassForms.formMarinePlotter.plot.Height && p2y > ClassForms.formMarinePlotter.plot.Height)
        return;

      // Step factors from the segment's unit direction. Example: dx=3 and dy=4 give length 5, with
      // 0.8 (named cosine) scaling the y steps and 0.6 (named sine) the x steps, so each step is
      // BB.Width long.
      float hypotenuse = (float)Math.Sqrt(dx*dx + dy*dy);
      float cosine     = (float)Math.Abs(dy/hypotenuse);
      float sine       = (float)Math.Abs(dx/hypotenuse);

      while (p1x < p2x && p1y < p2y)
      {
        Matrix t = g.Transform;
        g.TranslateTransform(start1, start2);
        g.RotateTransform(angle);
        g.TranslateTransform(-PP.X, -PP.Y);

        foreach (ClassSymbolData data in symbolData)
        {
          // Instead of coordinate bounds, entries receive the distance from the segment start to
          // this stamp and the full segment length.
          float ddx = start1 - x;
          float dyy = start2 - y;
          float length1 = (float)Math.Sqrt(ddx*ddx + dyy*dyy);
          if (data.bSinglePoint)
          {
            if(!data.DrawLinePoint(g, length1, hypotenuse))
              ClassErrors.Write("Error0646", "ClassSymbols", 
                string.Format(".DrawSymbolicLine ... symbol '{0}' type '{1}' point error", acronym, type));
          }
          else
          if (data.CanDrawLineSegments(length1, hypotenuse))
          {
            data.DrawLineSegments(g, length1, hypotenuse);
          }
        }
        g.Transform = t;

        if (dx > 0)
        {
          p1x    += sine*BB.Width;
           start1 = p1x;
        }
        else
        if (dx < 0)
        {
          p2x   -= sine*BB.Width;
          start1 = p2x;
        }

        if (dy > 0)
        {
          p1y    += cosine*BB.Width;
          start2 = p1y;
        }
        else
        if (dy < 0)
        {
          p2y    -= cosine*BB.Width;
          start2 = p2y;
        }
      }
    }
    #endregion
    /// <summary>
    /// Pivot in screen space at the scaled position plus offset, drawn as a black cross and circle
    /// over a white halo so it shows on any background and keeps a fixed pixel size.
    /// </summary>
    void DrawFixedSizePivotPoint(Graphics g, float scaleX, float scaleY, float x, float y)
    {
      float px  = scaleX * PP.X + x;
      float py  = scaleY * PP.Y + y;
      g.DrawLine(ClassSymbols.penWhite, px - 6, py - 1, px + 6, py - 1);
      g.DrawLine(ClassSymbols.penWhite, px - 6, py + 1, px + 6, py + 1);
      g.DrawLine(ClassSymbols.penWhite, px - 1, py - 6, px - 1, py + 6);
      g.DrawLine(ClassSymbols.penWhite, px + 1, py - 6, px + 1, py + 6);
      g.DrawLine(ClassSymbols.penBlack, px - 6, py, px + 6, py);
      g.DrawLine(ClassSymbols.penBlack, px, py - 6, px, py + 6);

      g.DrawEllipse(ClassSymbols.penWhite, px - 7, py - 7, 14, 14);
      g.DrawEllipse(ClassSymbols.penBlack, px - 6, py - 6, 12, 12);
    }
    #region SetOriginToZero
    /// <summary>
    /// Moves the geometry so that the smallest coordinate of the box, pivot and entry points
    /// becomes 0,0. Example: a minimum of (-10,5) and a maximum of (40,25) give BB=(0,0,50,20) and
    /// subtract -10 and 5 from every point. Box size and pivot shift are truncated to whole
    /// numbers; entry points shift by the exact minimum.
    /// </summary>
    void SetOriginToZero()
    {
      float minx    = float.MaxValue;
      float maxx    = float.MinValue;
      float miny    = float.MaxValue;
      float maxy    = float.MinValue;

      if (minx > BB.X)
        minx = BB.X;
      if (miny > BB.Y)
        miny = BB.Y;
      if (maxx < BB.X + BB.Width)
        maxx = BB.X + BB.Width;
      if (maxy < BB.Y + BB.Height)
        maxy = BB.Y + BB.Height;

      if (minx > PP.X)
        minx = PP.X;
      if (maxx < PP.X)
        maxx = PP.X;
      if (miny > PP.Y)
        miny = PP.Y;
      if (maxy < PP.Y)
        maxy = PP.Y;

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          PointF p = data.point;
          if (minx > p.X)
            minx = p.X;
          if (maxx < p.X)
            maxx = p.X;
          if (miny > p.Y)
            miny = p.Y;
          if (maxy < p.Y)
            maxy = p.Y;
        }
        else
        {
          int n = data.points.Count();
          for (int k = 0; k < n; k++)
          {
            PointF p = data.points[k];
            if (minx > p.X)
              minx = p.X;
            if (maxx < p.X)
              maxx = p.X;
            if (miny > p.Y)
              miny = p.Y;
            if (maxy < p.Y)
              maxy = p.Y;
          }
        }

      BB.X      = 0;
      BB.Y      = 0;
      BB.Width  = (int)(maxx - minx);
      BB.Height = (int)(maxy - miny);

      PP.X     -= (int)minx;
      PP.Y     -= (int)miny;

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          PointF p = data.point;
          p.X     -= minx;
          p.Y     -= miny;
          data.point = p;
        }
        else
        {
          if(data.points.Length > 1)
          {
            int n = data.points.Count();
            for (int k = 0; k < n; k++)
            {
              PointF p = data.points[k];
              p.X    -= minx;
              p.Y    -= miny;
              data.points[k]  = p;
            }
          }
        }
    }
    #endregion
    #region GetSYM()
    /// <summary>
    /// Writes a SYM as text records, each made of a four-letter tag, the payload length
    /// right-aligned in 5 columns, the payload and CRLF: a header with id, the dimensions, the
    /// description, the colour references, then one vector record per entry.
    /// </summary>
    string GetSYM()
    {
      string str;
      string sym = "";

      // id is text, so it is right-aligned to 5 characters between SY and NIL.
      str   = string.Format("SY{0,5:D}NIL",id);
      sym  += string.Format("SYMB{0,5:D}{1}\r\n", str.Length, str);

      // Acronym right-aligned in 8 columns, a V, then pivot, box size and box origin as 5-digit
      // zero-padded integers. Example: PP=(12,3) starts the numbers with 0001200003. This is the
      // 30-character block that GetDimensions reads back.
      str   = string.Format("{0,8}V{1:D5}{2:D5}{3:D5}{4:D5}{5:D5}{6:D5}",
                            acronym,
                            (int)PP.X, (int)PP.Y,
                            (int)BB.Width, (int)BB.Height,
                            (int)BB.X, (int)BB.Y);
      sym += string.Format("SYMD{0,5:D}{1}\r\n", str.Length, str);

      str  = string.Format("{0}", description);
      sym += string.Format("SXPO{0,5:D}{1}\r\n", str.Length, str);

      str = "";
      colors.Clear();
      // Colour references: each distinct key plus token, in first-seen order, written
      // right-aligned in 6 columns.
      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) ||
            string.IsNullOrWhiteSpace(data.ck))
          bHasErrors = true;
        string s = data.ck + data.ct;
        bool bFound = false;
        foreach (string s1 in colors)
          if (s1 == s)
          {
            bFound = true;
            break;
          }
        if (!bFound)
          colors.Add(s);
      }
      foreach (string s in colors)
        str += string.Format("{0,6}", s);

      sym += string.Format("SCRF{0,5:D}{1}\r\n", str.Length, str);

      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) || data.ck == "?")
          bHasErrors = true;
        // Point entries write the SP key, the SW width and PU with the point as stored, then CI
        // and FP when set; vector entries write PU for the first point and PD for each later one,
        // truncated to integers, then FP.
        if (data.bSinglePoint)
        {
          str = string.Format("SP{0};SW{1};PU{2},{3};",
                              data.ck,
                              data.pen.Width,
                              data.point.X, data.point.Y);
          if (data.ci > 0)
          {
            str += string.Format("CI{0};", data.ci);
          }
          if (data.fill)
          {
            str += "FP;";
          }
        }
        else
        {
          str = string.Format("SP{0};SW{1};", data.ck, data.pen.Width);
          str += string.Format("PU{0},{1};", (int)data.points[0].X, (int)data.points[0].Y);
          for (int k = 1; k < data.points.Length; k++)
          {
            str += string.Format("PD{0},{1};", (int)data.points[k].X, (int)data.points[k].Y);
          }
          if (data.fill)
          {
            str += "FP;";
          }
        }
        sym += string.Format("SVCT{0,5:D}{1}\r\n", str.Length, str);
      }

      return sym;
    }
    #endregion
    #region GetLIN()
    /// <summary>
    /// Same record layout as GetSYM with LIN tags, no V after the acronym, and each entry's SC text
    /// appended when present.
    /// </summary>
    string GetLIN()
    {
      string str;
      string lin = "";

      str   = string.Format("LS{0,5:D}NIL", id);
      lin  += string.Format("LNST{0,5:D}{1}\r\n", str.Length, str);

      str   = string.Format("{0,8}{1:D5}{2:D5}{3:D5}{4:D5}{5:D5}{6:D5}",
                            acronym,
                            (int)PP.X, (int)PP.Y,
                            (int)BB.Width, (int)BB.Height,
                            (int)BB.X, (int)BB.Y);
      lin  += string.Format("LIND{0,5:D}{1}\r\n", str.Length, str);

      str   = string.Format("{0}", description);
      lin  += string.Format("LXPO{0,5:D}{1}\r\n", str.Length, str);
      
      str = "";
      colors.Clear();
      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) ||
            string.IsNullOrWhiteSpace(data.ck))
          bHasErrors = true;
        string s = data.ck + data.ct;
        bool bFound = false;
        foreach (string s1 in colors)
          if (s1 == s)
          {
            bFound = true;
            break;
          }
        if (!bFound)
          colors.Add(s);
      }
      foreach (string s in colors)
        str += string.Format("{0,6}", s);

      lin += string.Format("LCRF{0,5:D}{1}\r\n", str.Length, str);

      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) || data.ck == "?")
          bHasErrors = true;
        if (data.bSinglePoint)
        {
          str = string.Format("SP{0};SW{1};PU{2},{3};",
                              data.ck,
                              data.pen.Width,
                              data.point.X, data.point.Y);
          if (data.ci > 0)
          {
            str += string.Format("CI{0};", data.ci);
          }
          if (data.fill)
          {
            str += "FP;";
          }
          if(!string.IsNullOrWhiteSpace(data.sc))
          {
            str += string.Format("{0};", data.sc);
          }
        }
        else
        {
          str = string.Format("SP{0};SW{1};", data.ck, data.pen.Width);
          str += string.Format("PU{0},{1};", (int)data.points[0].X, (int)data.points[0].Y);
          for (int k = 1; k < data.points.Length; k++)
          {
            str += string.Format("PD{0},{1};", (int)data.points[k].X, (int)data.points[k].Y);
          }
          if (data.fill)
          {
            str += "FP;";
          }
          if(!string.IsNullOrWhiteSpace(data.sc))
          {
            str += string.Format("{0};", data.sc);
          }
        }
        lin += string.Format("LVCT{0,5:D}{1}\r\n", str.Length, str);
      }

      return lin;
    }
    #endregion
    #region GetPAT()
    /// <summary>
    /// Same record layout as GetSYM with PAT tags; the xf groups follow the V, padded to at least 8
    /// columns, before the six numbers.
    /// </summary>
    string GetPAT()
    {
      string str;
      string pat = "";

      str   = string.Format("PT{0,5:D}NIL",id);
      pat  += string.Format("PATT{0,5:D}{1}\r\n", str.Length, str);

      str   = string.Format("{0,8}V{1,8}{2:D5}{3:D5}{4:D5}{5:D5}{6:D5}{7:D5}",
                            acronym, 
                            xf, 
                            (int)PP.X, (int)PP.Y,
                            (int)BB.Width, (int)BB.Height,
                            (int)BB.X, (int)BB.Y);
      pat  += string.Format("PATD{0,5:D}{1}\r\n", str.Length, str);

      str = string.Format("{0}", description);
      pat += string.Format("PXPO{0,5:D}{1}\r\n", str.Length, str);

      str = "";
      colors.Clear();
      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) ||
            string.IsNullOrWhiteSpace(data.ck))
          bHasErrors = true;
        string s = data.ck + data.ct;
        bool bFound = false;
        foreach (string s1 in colors)
          if (s1 == s)
          {
            bFound = true;
            break;
          }
        if (!bFound)
          colors.Add(s);
      }
      foreach (string s in colors)
        str += string.Format("{0,6}", s);
      
      pat += string.Format("PCRF{0,5:D}{1}\r\n", str.Length, str);

      foreach (ClassSymbolData data in symbolData)
      {
        if (string.IsNullOrWhiteSpace(data.ck) || data.ck == "?")
          bHasErrors = true;
        if (data.bSinglePoint)
        {
          str = string.Format("SP{0};SW{1};PU{2},{3};",
                              data.ck,
                              data.pen.Width,
                              data.point.X, data.point.Y);
          if (data.ci > 0)
          {
            str += string.Format("CI{0};", data.ci);
          }
          if (data.fill)
          {
            str += "FP;";
          }
        }
        else
        {
          str = string.Format("SP{0};SW{1};", data.ck, data.pen.Width); 
          str += string.Format("PU{0},{1};", (int)data.points[0].X, (int)data.points[0].Y);
          for (int k = 1; k < data.points.Length; k++)
          {
            str += string.Format("PD{0},{1};", (int)data.points[k].X, (int)data.points[k].Y);
          }
          if (data.fill)
          {
            str += "FP;";
          }
        }

        pat += string.Format("PVCT{0,5:D}{1}\r\n", str.Length, str);
      }

      return pat;
    }
    #endregion
    #region ConfigureVector()
    /// <summary>
    /// Rebuilds symbolData from commands. Each colors entry maps a key character to a token; a
    /// command's key is translated through oldKeyNewKeyList, and its colour is looked up under the
    /// translated key. A token with no known key keeps its own key.
    /// </summary>
    public void ConfigureVector()
    {
      if(show)
      {
        Console.WriteLine();
        Console.WriteLine("{0} {1}", acronym, description);
      }

      symbolData.Clear();

      SortedDictionary<char, Color> bitmapSymbolColorList = new SortedDictionary<char, Color>();
      SortedDictionary<char, char> oldKeyNewKeyList       = new SortedDictionary<char, char>();
      foreach (string color in colors)
      {
        char ck = color[0];
        string ct = color.Substring(1);

        string gpsColorKey = ClassColors.Colors.GetColorKey(ct);
        Color c = ClassColors.Colors.GetColor(ct);
        if (string.IsNullOrWhiteSpace(gpsColorKey))
        {
          ClassErrors.Write("Error0647", "ClassSymbols", string.Format(".ConfigureVector ... newKey undefined for colorToken '{0}'",ct));
          oldKeyNewKeyList[ck]  = ck;
          bitmapSymbolColorList[ck] = c;
        }
        else
        {
          oldKeyNewKeyList[ck]      = gpsColorKey[0];
          bitmapSymbolColorList[gpsColorKey[0]] = c;
        }

        if(show)
          Console.WriteLine("Color '{0}' \"{1}\" R{2:D3} G{3:D3} B{4:D3}", ck, ct, c.R, c.G, c.B);
      }

      // Commands are trimmed and joined, and every 0x1F character is removed before parsing.
      string cmds = "";
      foreach (string s in commands)
        cmds += s.Trim();
      string eol = string.Format("{0}", (char)0x1F);
      cmds       = cmds.Replace(eol, "");
      ProcessCommands(cmds, bitmapSymbolColorList, oldKeyNewKeyList, show);
    }
    #endregion
    #region GetDimensions()
    /// <summary>
    /// Strips the record prefix for the given type and, for PAT, splits off 8-character xf groups
    /// until 30 characters remain. It then reads pivot X and Y, box width and height, and box X and
    /// Y as six 5-character integers. A length other than 30 is logged and flags error; longer text
    /// still parses its first 30 characters, and shorter text returns false.
    /// </summary>
    public bool GetDimensions(string type)
    {
      if (type == "SYM")                        // SYMB\r\n
      {
        dimension = dimension.Substring(9);
      }

      if (type == "LIN")                        // LNST\r\n
      {
        dimension = dimension.Substring(8);
      }
      
      if (type == "PAT")
      {
        dimension = dimension.Substring(9);     // PATT......\r\n
        // Example: 46 characters after the prefix lose two 8-character groups to xf, leaving 30.
        if (dimension.Length > 30)
        {
          xf        = "";
          while (dimension.Length > 30)
          {
            xf       += dimension.Substring(0, 8);
            dimension = dimension.Substring(8);
          }
        }
      }

      if (dimension.Length != 30)
      {
        ClassErrors.Write("Error0648", "ClassSymbols", string.Format(".GetDimensions\r\nCould not configure the bitmap\r\ndimension invalid {0} {1} [{2}]", id, acronym, dimension));
        error = true;
      }
      if (dimension.Length < 30)
        return false;

      try
      {
        PP.X        = Convert.ToInt32(dimension.Substring(0, 5));
        PP.Y        = Convert.ToInt32(dimension.Substring(5, 5));
        BB.Width    = Convert.ToInt32(dimension.Substring(10, 5));
        BB.Height   = Convert.ToInt32(dimension.Substring(15, 5));
        BB.X        = Convert.ToInt32(dimension.Substring(20, 5));
        BB.Y        = Convert.ToInt32(dimension.Substring(25, 5));
      }
      catch(Exception ex)
      {
        ClassErrors.Write("Error0649", "ClassSymbols", string.Format(".GetDimensions ... {0} ... {1}", dimension, ex.Message));
        error = true;
        return false;
      }
      return true;
    }
    #endregion
    #region Normalize()
    /// <summary>
    /// Shifts the geometry to the origin, then divides every coordinate by 35. Example: a point x
    /// of 70 becomes 2, and a circle radius ci of 100 becomes 2 by integer division. A zero box
    /// width or height becomes 3, so later stepping and scaling have a non-zero size.
    /// </summary>
    public void Normalize()
    {
      SetOriginToZero();

      int k = 35;

      PP.X /= k;
      PP.Y /= k;

      BB.X      /= k;
      BB.Y      /= k;
      BB.Width  /= k;
      BB.Height /= k;

      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          data.point.X /= k;
          data.point.Y /= k;
          data.ci      /= k;
        }
        else
          for (int j = 0; j < data.points.Length; j++)
          {
            data.points[j].X /= k;
            data.points[j].Y /= k;
          }

      if (BB.Width == 0)
        BB.Width = 3;

      if (BB.Height == 0)
        BB.Height = 3;
    }
    #endregion
    /// <summary>
    /// Smallest x among the box origin, the pivot and the entry points; values taken from entry
    /// points are truncated to integers.
    /// </summary>
    public float GetMinX()
    {
      float   x = BB.X;
      if (x > PP.X)
        x = PP.X;
      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          if (x > data.point.X)
            x = (int)data.point.X;
        }
        else
          foreach (PointF p in data.points)
          {
            if (x > p.X)
              x = (int)p.X;
          }
      return x;
    }
    /// <summary>
    /// Same search as GetMinX on the y axis.
    /// </summary>
    public float GetMinY()
    {
      float   y = BB.Y;
      if (y > PP.Y)
        y = PP.Y;
      foreach (ClassSymbolData data in symbolData)
        if (data.bSinglePoint)
        {
          if(y > data.point.Y)
            y = (int)data.point.Y;
        }
        else
          foreach (PointF p in data.points)
          {
            if (y > p.Y)
              y = (int)p.Y;
          }
      return y;
    }
  }
}

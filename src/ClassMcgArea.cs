/*
 * Models a chart area as a node path that is treated as a polygon, and provides the geometry, text
 * and rendering built on that path. Every method reads the vertices through the inherited
 * GetNodeList, so the order of LineItems decides containment, area sign and centroid. The drawing
 * methods copy the nodes into a ClassCoordinate list and pass it to ClassVector. DrawArea is the
 * main render path: it normalizes the acronym, picks a fill token or a point symbol, draws
 * symbol-table text, fills closed paths, adds a highlight and finally draws the acronym's outline.
 * PunchHole and ClosePath rewrite LineItems in place, and GetDepthColorToken writes defaults back
 * into the attributes dictionary.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Media;

namespace MarinePlotter
{
  public class ClassMcgArea : ClassMcgLine
  {
    /// <summary>
    /// Used by subclasses, which pass their own class name to the base. DrawArea, DrawFill and Draw
    /// compare that name with "ClassMcgFeatureBoundary" and draw such subclasses as an outline
    /// only. A fresh identifier is taken from mcg.Areas.
    /// </summary>
    protected ClassMcgArea(string className, ClassMcgData mcg) : base(className, mcg)
    {
      fid = mcg.Areas.GetIdentifier();
    }

    /// <summary>
    /// The identifier comes from mcg.Areas.GetIdentifier(fid) and replaces the fid the base
    /// constructor received, so the stored fid is whatever the registry returns for the requested
    /// value.
    /// </summary>
    public ClassMcgArea(ClassMcgData mcg, uint fid) : base("ClassMcgArea", mcg, fid)
    {
      this.fid = mcg.Areas.GetIdentifier(fid);
    }

    /// <summary>
    /// Takes a fresh identifier from mcg.Areas and then starts the path with the given node,
    /// through the inherited Add overload for nodes.
    /// </summary>
    public ClassMcgArea(ClassMcgData mcg, ClassMcgNode node) : base("ClassMcgArea", mcg)
    {
      fid = mcg.Areas.GetIdentifier();
      Add(node);
    }

    /// <summary>
    /// Takes a fresh identifier from mcg.Areas. The coordinate arguments are not read in this
    /// constructor.
    /// </summary>
    public ClassMcgArea(ClassMcgData mcg, double lat, double lon) : base("ClassMcgArea", mcg)
    {
      fid = mcg.Areas.GetIdentifier();
    }

    /// <summary>
    /// Appends a vertex through the base class and then clears selectedNode. As a result, a
    /// following Insert returns false until a node is selected again. Always returns true.
    /// </summary>
    public bool Add(double lat, double lon)
    {
      base.Add(lat, lon);
      selectedNode = null;
      return true;
    }

    /// <summary>
    /// Needs a selected node. Without one, it returns false and the path is left unchanged.
    /// </summary>
    public bool Insert(double lat, double lon)
    {
      if (selectedNode == null) { return (false); }

      base.Insert(lat, lon);

      // After inserting, it re-selects the node found at the new coordinates. Repeated Insert
      // calls therefore chain, each placing its vertex relative to the one just inserted.
      selectedNode = mcg.Nodes.GetNode(lat, lon);
      return true;
    }

    public void Clear()
    {
      base.Clear();
    }

    /// <summary>
    /// Tests only the other area's vertices against this polygon, using the even-odd rule. Edges
    /// that cross this boundary between two inside vertices are not detected. An other area with no
    /// nodes gives true, because the loop never runs.
    /// </summary>
    public bool Contains(ClassMcgArea area)
    {
      foreach (ClassMcgNode node in area.GetNodeList())
      {
        if (!Contains(node.lat, node.lon)) { return (false); }
      }
      return (true);
    }

    /// <summary>
    /// Uses the current node order. See the static overload for how the test works.
    /// </summary>
    public bool Contains(double lat, double lon)
    {
      List<ClassMcgNode> nodeList = GetNodeList();
      return Contains(lat, lon, nodeList);
    }

    /// <summary>
    /// Even-odd ray test. It counts how many edges a horizontal ray from the point crosses on its
    /// western (smaller-longitude) side, and an odd count means inside. Only edges between
    /// consecutive nodes are visited, with no edge from the last node back to the first, so the
    /// path must repeat its first node at the end. Example: for nodes (lat,lon)
    /// (0,0),(0,2),(2,2),(2,0),(0,0) and the point (1,1), only the edges (0,2)-(2,2) and
    /// (2,0)-(0,0) straddle lat 1. They cross at lon 2 and lon 0, only lon 0 is west of 1, so the
    /// result is true.
    /// </summary>
    public static bool Contains(double lat, double lon, List<ClassMcgNode> nodeList)
    {
      // An empty list is never inside. A single node is also never inside, because the loop has no
      // edge to test.
      if (nodeList.Count == 0) { return (false); }

      int i;
      int n = nodeList.Count;
      // The previous vertex, carried from one step to the next so each pass handles the edge from
      // the node before to the current node.
      double lata = nodeList[0].lat, lona = nodeList[0].lon;

      double lonx = lon;
      double laty = lat;
      Boolean inside = false;

      // Boundary includes first node >>>>>>>>>>>>>>>>>>>>
      for (i = 1; i < n; i++)
      {
        // The current vertex, which is the far end of the edge being tested.
        double latb = nodeList[i].lat;
        double lonb = nodeList[i].lon;

        // The half-open test (one end strictly below, the other at or above) counts a ray passing
        // through a shared vertex exactly once. It also excludes horizontal edges, whose latitudes
        // are equal, so the division on the next step never divides by zero.
        if (((lata < laty) && (laty <= latb)) || ((latb < laty) && (laty <= lata)))
        {
          // Interpolates the longitude at which the edge reaches the point's latitude. The
          // crossing counts only if it lies strictly west of the point.
          if (lona + (laty - lata) / (latb - lata) * (lonb - lona) < lonx)
          {
            inside = !inside;
          }
        }
        // Advances the previous vertex so the next pass tests the following edge.
        lata = latb;
        lona = lonb;
      }
      return inside;
    }

    /// <summary>
    /// Shoelace formula with longitude as x and latitude as y, in square degrees with no
    /// projection. The result is negated, so a path that runs counterclockwise in the lon-lat plane
    /// is negative. Example: nodes (lat,lon) (0,0),(0,2),(2,2),(2,0),(0,0) give Σx1·y2 = 8 and
    /// Σx2·y1 = 0, so the result is -(8-0)/2 = -4. The rectangle that SetNodes builds runs the
    /// other way and comes out positive.
    /// </summary>
    public double CalculateArea()
    {
      List<ClassMcgNode> nodeList = GetNodeList();

      // An empty path has zero area. A single node also yields zero, because x2 and y2 stay 0 and
      // both closing terms vanish.
      if (nodeList.Count == 0) { return (0.0); }

      double sum = 0.0;

      double x1y2_y1x2 = 0.0;
      double y1x2_x1y2 = 0.0;

      double x1, y1, x2, y2;

      ClassMcgNode m = nodeList[0];

      // Any null node makes the area undefined, so NaN is returned instead of a partial sum.
      if (m == null) { return double.NaN; }

      x1 = m.lon;
      y1 = m.lat;

      x2 = 0.0;
      y2 = 0.0;

      for (int i = 1; i < nodeList.Count; i++)
      {
        m = nodeList[i];

        if (m == null) { return double.NaN; }

        x2 = m.lon;
        y2 = m.lat;

        // The two cross-product halves are kept in separate sums and combined only once, after the
        // closing edge has been added.
        x1y2_y1x2 += x1 * y2; // Cross
        y1x2_x1y2 += x2 * y1; // Cross

        x1 = x2;
        y1 = y2;
      }
      // Closes the polygon from the last node back to the first. When the path already repeats its
      // first node, these two terms cancel and add nothing.
      x1y2_y1x2 += x2 * nodeList[0].lat; // Cross
      y1x2_x1y2 += nodeList[0].lon * y2; // Cross

      sum += -(x1y2_y1x2 - y1x2_x1y2) / 2.0;
      return sum;
    }

    /// <summary>
    /// Computes the polygon centroid. It uses Cx = Σ(xi+xi+1)·fi / (6A), where fi = xi·yi+1 −
    /// xi+1·yi, with longitude as x, and writes the result into the ref arguments. Returns false
    /// and logs when there are no nodes or when GetPolygonArea throws. Example: for the square
    /// (lat,lon) (0,0),(0,2),(2,2),(2,0),(0,0), both sums are 24 and the trapezoid area is -4. So
    /// each coordinate is 24/(6·-4) = -1, which the negation turns into (1,1).
    /// </summary>
    public bool FindAreaCentroid(ref double lat, ref double lon)
    {
      List<ClassMcgNode> nodeList = GetNodeList();
      if (nodeList.Count == 0)
      {
        string pathname = mcg.pathname;
        ClassErrors.Log("Error1483", "ClassMcgArea.FindAreaCentroid ... area " + fid + " " + acronym +
          " nodeList is empty" + "\r\nin " + pathname);
        return (false);
      }

      List<ClassCoordinate> cs = new List<ClassCoordinate>();

      foreach (ClassMcgNode n in nodeList)
      {
        ClassCoordinate c = new ClassCoordinate(n.lat, n.lon);
        cs.Add(c);
      }

      // Edges run from i to i+1 for i below Count-1, so the repeated closing node is used only as
      // the end of the last edge, never as a start.
      int nCoords = cs.Count - 1; // remove closing latlon before calculating.

      double[] lats = new double[cs.Count];
      double[] lons = new double[cs.Count];

      for (int k = 0; k < cs.Count; k++)
      {
        lats[k] = cs[k].lat;
        lons[k] = cs[k].lon;
      }

      lat = 0.0;
      lon = 0.0;

      for (int i = 0; i < nCoords; i++)
      {
        // Twice the signed area contribution of edge i. It weights that edge's midpoint in both
        // sums.
        double f = lons[i] * lats[i + 1] - lons[i + 1] * lats[i];
        lon = lon + (lons[i] + lons[i + 1]) * f;
        lat = lat + (lats[i] + lats[i + 1]) * f;
      }
      try
      {
        // GetPolygonArea visits the same consecutive pairs as the loop above, so both measure the
        // same polygon. It must run on the same arrays.
        double x = GetPolygonArea(lats, lons);
        double f = 6 * x;
        lat = lat / f;
        lon = lon / f;

        // The trapezoid area has the opposite sign to the sums above for either winding, so the
        // quotient is always negated.
        lat = -lat;
        lon = -lon;
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1484", "ClassMcgArea", ".FindAreaCentroid @ GetPolygonArea ... " + ex.Message);
        return (false);
      }
      return (true);
    }

    /// <summary>
    /// Trapezoid rule over consecutive pairs: Σ(lon[i+1]−lon[i])·(lat[i+1]+lat[i])/2. There is no
    /// closing edge, so the arrays must already end with the first point repeated. The arrays must
    /// be the same length. For a counterclockwise path in the lon-lat plane the sign is negative.
    /// </summary>
    private double GetPolygonArea(double[] lats, double[] lons)
    {
      int j = lats.Length - 1;
      double area = 0.0;

      for (int i = 0; i < j; i++)
      {
        area += (lons[i + 1] - lons[i]) * (lats[i + 1] + lats[i]) / 2.0;
      }
      return area;
    }

    /// <summary>
    /// Places a label point. It takes the arithmetic mean of the vertices and, when that mean lies
    /// off the visible plot, the vertex nearest the plot's center. Returns false with lat and lon
    /// set to 0 when there are fewer than two nodes. Otherwise it returns true.
    /// </summary>
    public bool GetCenter(ref double lat, ref double lon)
    {
      List<ClassMcgNode> nodeList = GetNodeList();
      lat = 0.0;
      lon = 0.0;
      int count = nodeList.Count;
      if (count < 2) { return false; }
      // A closed path repeats its first node object at the end. Dropping the duplicate stops it
      // from pulling the mean toward that vertex. Example: nodes A,B,C,A average only A, B and C.
      if (nodeList[0] == nodeList[count - 1]) { count--; }

      for (int i = 0; i < count; i++)
      {
        var node = nodeList[i];
        lat += node.lat;
        lon += node.lon;
      }
      lat /= count;
      lon /= count;
      // The rectangle of the chart currently shown, taken from the main plotter form. The result
      // therefore depends on the present view as well as on the area.
      ClassRectangleLatLon nfos = ClassForms.formMarinePlotter.GetPlotRectangle();

      // Requested center is not within window rectangle nfos >>>>>>>>
      if (!nfos.Contains(lat, lon))
      {
        double distance = Double.MaxValue;
        // The middle of the visible rectangle. It is the reference point for picking the
        // substitute vertex.
        double northSouthCenter = (nfos.North + nfos.South) / 2;
        double westEastCenter = (nfos.West + nfos.East) / 2;

        ClassMcgNode closestCenterNode = null;

        // Linear scan over every node, keeping the one with the smallest distance from the window
        // center. The strict comparison keeps the earliest node when two are tied.
        foreach (var node in nodeList)
        {
          double d = ClassMercatorProjection.GetDistance(northSouthCenter, westEastCenter, node.lat, node.lon);

          if (distance > d)
          {
            distance = d;
            closestCenterNode = node;
          }
        }

        if (closestCenterNode != null)
        {
          lat = closestCenterNode.lat;
          lon = closestCenterNode.lon;
        }
      }

      return true;
    }

    /// <summary>
    /// Builds the multi-line info text for the area. The text is a chart line (only when addName is
    /// true), the "AREA fid acronym" line and the object title when it is known. After that comes
    /// one block per attribute, plus list or enumeration descriptions where the attribute type
    /// calls for them. The result always ends in a line break.
    /// </summary>
    public string GetFeatureInformation(bool addName = true)
    {
      string text = "MCG: " + mcg.GetChartName() + "\r\n";
      if (addName)
      {
        text += string.Format("AREA {0} {1}", fid, acronym);
      }
      else
      {
        // Without addName, the chart line built above is discarded and the text starts with the
        // AREA line.
        text = string.Format("AREA {0} {1}", fid, acronym);
      }
      ClassObject obj = ClassObjects.FindObject(acronym);
      if (obj != null)
      {
        text += string.Format(" {0}", obj.title);
      }
      foreach (ushort key in attributes.Keys)
      {
        // The dictionary key is the numeric attribute code. Attributes without special handling
        // are printed as that code, not as their acronym.
        ClassAttribute attribute = attributes[key];
        if (attribute.acronym == "INFORM")
        {
          // INFORM values are parsed as '|'-separated pieces: a label, an optional
          // case-insensitive repeat of that label, then the text. Example: "A|A|text|B|more"
          // produces "A:" followed by "text", then "B:" followed by "more". A value with no '|' is
          // printed as a single unlabeled block.
          string value = attribute.value;
          string s = "";
          // Line breaks are inserted after "; " and ". " so that long notes wrap at sentence
          // boundaries. The punctuation itself is kept.
          value = value.Replace("; ", ";\r\n");
          value = value.Replace(". ", ".\r\n");
          while (!string.IsNullOrWhiteSpace(value))
          {
            // When a '|' is present, the text before it becomes the label, but only if no label is
            // already pending.
            int index = value.IndexOf('|');
            if (index > -1)
            {
              if (string.IsNullOrWhiteSpace(s)) { s = value.Substring(0, index).ToUpper(); }
              value = value.Substring(index + 1);
              index = value.IndexOf('|');
              if (index > -1)
              {
                // Skips a second copy of the label when it repeats the first, compared in upper
                // case.
                if (s == value.Substring(0, index).ToUpper()) { value = value.Substring(index + 1); }
              }
              index = value.IndexOf('|');
              if (index > -1)
              {
                // A label made only of white space is dropped, and the text is printed alone.
                if (string.IsNullOrWhiteSpace(s))
                {
                  text += string.Format("\r\n{0}", ClassMcgFeature.SplitText(value.Substring(0, index)));
                }
                else
                {
                  text += string.Format("\r\n{0}:\r\n{1}", s, ClassMcgFeature.SplitText(value.Substring(0, index)));
                }
                value = value.Substring(index + 1);
                // Resets the label so the next '|' group starts a new label.
                s = "";
              }
              else
              {
                // The last piece has no closing '|', so everything left is printed under the
                // pending label and the loop ends.
                text += string.Format("\r\n{0}:\r\n{1}", s, ClassMcgFeature.SplitText(value));
                s = "";
                value = "";
              }
            }
            else
            {
              if (string.IsNullOrWhiteSpace(s))
              {
                text += string.Format("\r\n{0}", ClassMcgFeature.SplitText(value));
              }
              else
              {
                text += string.Format("\r\n{0}:\r\n{1}", s, ClassMcgFeature.SplitText(value));
              }
              value = "";
            }
          }
        }
        else if (attribute.acronym == "DRVAL1")
        {
          // DRVAL1 and DRVAL2 values are printed as they are stored, without parsing, and are
          // labeled in meters.
          text += string.Format("\r\nMinimum depth {0} meters", attribute.value);
        }
        else if (attribute.acronym == "DRVAL2")
        {
          text += string.Format("\r\nMaximum depth {0} meters", attribute.value);
        }
        else
        {
          text += string.Format("\r\n{0}: {1}", key, attribute.value);
        }
        // A type of 0 means not yet resolved. It is looked up once from the acronym and stored on
        // the attribute, so later calls reuse it.
        if (attribute.type == 0) { attribute.type = ClassAttributes.GetType(attribute.acronym); }
        // Only 'L' and 'E' attributes get value descriptions appended from
        // ClassMcgData.GetDescriptions.
        if (attribute.type == 'L' || attribute.type == 'E')
        {
          string str2 = ClassMcgData.GetDescriptions(attribute, false);
          if (!string.IsNullOrWhiteSpace(str2)) { text += str2; }
        }
      }
      return text + "\r\n";
    }

    /// <summary>
    /// Retrieves color token to fill a DEPARE area based on its depth range,
    /// attribute values for DRVAL1 and DRVAL2.
    /// </summary>
    /// <returns>color token</returns>
    public string GetDepthColorToken()
    {
      // Works out the depth range and also normalizes the stored attributes. A blank or missing
      // DRVAL1 becomes "-1", and a missing or blank DRVAL2 becomes DRVAL1 + 0.01. A DRVAL2 that is
      // not above DRVAL1 is raised to DRVAL1 + 0.01. Example: DRVAL1 "5" with no DRVAL2 stores
      // DRVAL2 "5.01" and returns the token for depth 5.
      ClassAttribute mcgDRVAL1 = null;
      ClassAttribute mcgDRVAL2 = null;

      // Get attribute values for DRVAL1 or DRVAL2 >>>>>>>>>>>>>>>>>
      ushort att = (ushort)ClassAttributes.GetCode("DRVAL1");
      if (attributes.ContainsKey(att)) { mcgDRVAL1 = attributes[att]; }
      ushort att2 = (ushort)ClassAttributes.GetCode("DRVAL2");
      if (attributes.ContainsKey(att2)) { mcgDRVAL2 = attributes[att2]; }

      try
      {
        // Only when both depths are absent or blank is the area treated as having no data. One
        // usable value is enough to continue.
        if (mcgDRVAL1 == null || string.IsNullOrWhiteSpace(mcgDRVAL1.value))
        {
          if (mcgDRVAL2 == null || string.IsNullOrWhiteSpace(mcgDRVAL2.value))
          {
            return "NODTA";
          }
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1485", "ClassMcgArea", ".DrawArea DEPARE ... " + ex.Message);
        return "NODTA";
      }

      // At this point at least one of the two values is present, so a missing DRVAL1 is given -1.
      // The new attribute is stored in the dictionary, not only in the local variable.
      if (mcgDRVAL1 == null || string.IsNullOrWhiteSpace(mcgDRVAL1.value))
      {
        attributes[att] = mcgDRVAL1 = new ClassAttribute(att, "-1");
      }

      // A DRVAL1 that cannot be parsed is logged and treated as -1, the same value a missing one
      // gets.
      float depth1 = 0f;
      try
      {
        depth1 = float.Parse(mcgDRVAL1.value, CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1486", "ClassMcgArea", ".Draw ... invalid DRVAL1 value " +
          mcgDRVAL1.value + "\r\n" + ex.Message);
        depth1 = -1f;
      }

      if (mcgDRVAL2 == null)
      {
        // The key is known to be absent here, so Add cannot collide with an existing entry.
        attributes.Add(att2,
          mcgDRVAL2 = new ClassAttribute(att2, (depth1 + 0.01f).ToString("F2", CultureInfo.InvariantCulture)));
      }
      else if (string.IsNullOrWhiteSpace(mcgDRVAL2.value))
      {
        // The dictionary entry is the same object as mcgDRVAL2, so the parse that follows reads
        // this filled-in value.
        attributes[att2].value = (depth1 + 0.01f).ToString("F2", CultureInfo.InvariantCulture);
      }

      float depth2 = 0f;
      try
      {
        // If this parse fails, depth2 keeps 0. The check below then lifts it above depth1 whenever
        // depth1 is 0 or more.
        depth2 = float.Parse(mcgDRVAL2.value, CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1487", "ClassMcgArea", ".Draw ... invalid DRVAL2 value " +
          mcgDRVAL2.value + "\r\n" + ex.Message);
      }

      if (depth2 <= depth1)
      { // Avoid zero height in areas between a DEPARE and a DEPCNT.
        depth2 = depth1 + 0.01f; // add a miniscule height
        // The DRVAL2 entry is guaranteed to exist here, because it was either found or added
        // above, so the indexer cannot miss.
        attributes[att2].value = depth2.ToString("F2", CultureInfo.InvariantCulture);
      }
      // The color token depends on depth1 alone. DRVAL2 is only normalized, not used for the
      // color.
      return ClassSoundings.GetColorToken(depth1);
    }

    /// <summary>
    /// Returns true when the area's bounding box lies entirely north, south, east or west of the
    /// window. A box that only touches an edge counts as outside. With no nodes, maxLat stays at
    /// double.MinValue, so the area is reported as outside.
    /// </summary>
    public bool IsOutsideWindow(double north, double west, double south, double east)
    {
      double maxLat = double.MinValue;
      double minLon = double.MaxValue;
      double minLat = double.MaxValue;
      double maxLon = double.MinValue;

      // Find the longitude and latitude range of this area. Do not swap 
      // positive and negative here. All that is needed is the encompassing rectangle. >>>>>>>>>
      foreach (var node in GetNodeList())
      {
        if (maxLat < node.lat) { maxLat = node.lat; }

        if (minLat > node.lat) { minLat = node.lat; }
        if (minLon > node.lon) { minLon = node.lon; }
        if (maxLon < node.lon) { maxLon = node.lon; }
      }
      // Each test compares one extreme of the box with the opposite window edge. Example: an area
      // spanning latitudes 10 to 12 against a window whose south edge is 12 is outside.
      return (maxLat <= south || minLat >= north || maxLon <= west || minLon >= east);
    }

    /// <summary>
    /// Draws only the boundary, with no fill, symbols or acronym styling. IsClosed tells the vector
    /// whether to join the ends. Coordinates are narrowed to float before being stored.
    /// </summary>
    public void DrawOutline(Graphics g)
    {
      List<ClassMcgNode> nodeList = GetNodeList();
      if (nodeList.Count > 0)
      {
        ClassVector v = new ClassVector();
        List<ClassCoordinate> cs = new List<ClassCoordinate>();
        for (int i = 0; i < nodeList.Count; i++)
        {
          ClassMcgNode node1 = nodeList[i];
          ClassCoordinate cn = new ClassCoordinate((float)node1.lat, (float)node1.lon);
          cs.Add(cn);
        }
        v.List = cs;
        v.DrawAreaOutline(g, IsClosed());
      }
    }

    /// <summary>
    /// Main renderer. Its steps run in a fixed order: checks, fill-color or point-symbol choice,
    /// symbol-table text, the RESTRN01 symbol, the fill and its pattern, the highlight rings, then
    /// the outline. Later layers therefore paint over earlier ones. Any exception is logged and
    /// ends the drawing without being passed on.
    /// </summary>
    public void DrawArea(Graphics g, bool highlight = false, bool fill = false, bool outline = true, bool selected = false)
    {
      try
      {
        // Cuts any suffix after "DEPARE" so that an acronym like "DEPARE_3" is drawn as "DEPARE".
        // The shortened acronym is written back to the field and kept after this call.
        string acr = acronym;
        int i = acr.IndexOf("DEPARE_");
        if (i > -1)
        {
          acr = acr.Substring(0, i + 6);
        }
        acronym = acr;
        // Objects that ClassObjects does not list as area objects are logged and not drawn at all.
        if (!ClassObjects.AreaObject(acronym))
        {
          ClassErrors.Write("Error1488", "ClassMcgArea", ".Draw ... '" + acronym + "' not an area object");
          return;
        }

        List<ClassMcgNode> nodeList = GetNodeList();
        if (nodeList.Count == 0)
        {
          string pathname = mcg.pathname;
          ClassErrors.Log("Error1489", "ClassMcgArea.Draw ... area " + fid + " " + acronym +
            " nodeList is empty" + "\r\nin " + pathname);
          return;
        }

        // UINFO is the fallback fill token for acronyms with no branch below, and it stays when
        // the depth lookup throws.
        string stringColor = ClassMcgDefinitions.UINFO;
        bool pattern = false;
        Color fillColor = ClassColors.Colors.GetColor(stringColor);

        // Do not draw $AREAS or M_ objects
        if (acronym == "$AREAS" || acr.Contains("M_"))
        {
          return;
        }

        float x, y;
        double lat = 0.0;
        double lon = 0.0;
        ClassSymbol symbol;

        // Draw point items
        if (
          acronym == ClassMcgDefinitions.CTNARE ||
          acronym == ClassMcgDefinitions.CBLARE ||
          acronym == ClassMcgDefinitions.FSHGRD ||
          acronym == ClassMcgDefinitions.HRBFAC || // harbour facility
          acronym == ClassMcgDefinitions.LOCMAG || // local magnetic anomaly
          acronym == ClassMcgDefinitions.RCTLPT ||
          acronym == ClassMcgDefinitions.SPLARE ||
          acronym == ClassMcgDefinitions.SUBTLN ||
          acronym == ClassMcgDefinitions.TSSCRS || // traffic separation scheme crossing
          acronym == ClassMcgDefinitions.TSSRON || // traffic separation scheme roundabout
          acronym == ClassMcgDefinitions.TWRTPT ||
          acronym == ClassMcgDefinitions.WEDKLP || // weed or kelp
          false)
        {
          // These acronyms get a single symbol at the label point from GetCenter. The symbol is
          // chosen by acronym and, for some, by an attribute. Everything not matched earlier falls
          // to the CATHAF switch in the last branch.
          if (acronym == ClassMcgDefinitions.CBLARE)
          {
            symbol = ClassSymbols.GetSymbol("CBLARE51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.FSHGRD)
          {
            symbol = ClassSymbols.GetSymbol("FSHGRD01", "SYM");
          }
          else if (acronym == "ICNARE")
          {  // Information area
            symbol = ClassSymbols.GetSymbol("INFARE51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.LOCMAG)
          { // Local magnetic anomaly
            symbol = ClassSymbols.GetSymbol("LOCMAG51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.RCTLPT)
          { // recommended track
            // An ORIENT attribute selects the oriented track symbol, and its absence selects the
            // default one.
            ushort att = (ushort)ClassAttributes.GetCode("ORIENT");
            if (attributes.ContainsKey(att))
            {
              symbol = ClassSymbols.GetSymbol("RCTLPT52", "SYM");
            }
            else
            {
              symbol = ClassSymbols.GetSymbol("RTLDEF51", "SYM");
            }
          }
          else if (acronym == ClassMcgDefinitions.SPLARE)
          { // Sea-plane landing area
            symbol = ClassSymbols.GetSymbol("CHINFO06", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.SUBTLN)
          { // Cable or pipeline area
            symbol = ClassSymbols.GetSymbol("CTYARE51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.TSSCRS)
          { // TSS Crossing
            symbol = ClassSymbols.GetSymbol("LOCMAG51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.TSSRON)
          { // TSS Roundabout
            symbol = ClassSymbols.GetSymbol("TSSRON51", "SYM");
          }
          else if (acronym == ClassMcgDefinitions.TWRTPT)
          { // Two-way traffic route part
            // A TRAFIC value of 1, 2 or 3 selects one symbol and 4 selects another. Any other
            // value, or no TRAFIC at all, selects the default symbol.
            ushort att = (ushort)ClassAttributes.GetCode(ClassMcgDefinitions.TRAFIC);
            if (attributes.ContainsKey(att))
            {
              ClassAttribute a = attributes[att];
              if (a.value == "1" || a.value == "2" || a.value == "3")
              {
                symbol = ClassSymbols.GetSymbol("TWRTPT53", "SYM");
              }
              else if (a.value == "4")
              {
                symbol = ClassSymbols.GetSymbol("TWRTPT52", "SYM");
              }
              else
              {
                symbol = ClassSymbols.GetSymbol("TWRDEF51", "SYM");
              }
            }
            else
            {
              symbol = ClassSymbols.GetSymbol("TWRDEF51", "SYM");
            }
          }
          else
          { // harbour facility and others
            // Falls back to CHINFO07 both when CATHAF is absent and when its value is not 1, 4 or
            // 5.
            ushort att = (ushort)ClassAttributes.GetCode("CATHAF");
            if (attributes.ContainsKey(att))
            {
              switch (attributes[att].value)
              {
                case "1":
                  symbol = ClassSymbols.GetSymbol("ROLROL01", "SYM"); // roll on-roll off; fishing facility; ferry terminal
                  break;
                case "4":
                  symbol = ClassSymbols.GetSymbol("HRBFAC09", "SYM"); // harbour
                  break;
                case "5":
                  symbol = ClassSymbols.GetSymbol("SMCFAC02", "SYM"); // submarine cable buoy
                  break;
                default:
                  symbol = ClassSymbols.GetSymbol("CHINFO07", "SYM"); // other - 15 cm clearance
                  break;
              }
            }
            else
            {
              symbol = ClassSymbols.GetSymbol("CHINFO07", "SYM"); // other - 15 cm clearance
            }
          }
          // The symbol is drawn only when it was found and GetCenter succeeds, meaning the area
          // has at least two nodes. The chosen lat/lon is converted to screen pixels by the
          // plotter form.
          if (symbol != null && GetCenter(ref lat, ref lon))
          {
            x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
            y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);

            ushort orientationCode = (ushort)ClassAttributes.GetCode("ORIENT");
            // With an ORIENT attribute, the symbol is rotated by the angle from GetAngle. If no
            // angle can be read, it falls back to an upright draw.
            if (attributes.ContainsKey(orientationCode)) // For example, recommended track.
            {
              float angle = 0;
              if (GetAngle(ref angle))
              { // place the item
                symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle);
              }
              else
              {
                symbol.Draw(g, 1.0f, 1.0f, x, y);
              }
            }
            else
            {
              symbol.Draw(g, 1.0f, 1.0f, x, y);
            }
          }
        }
        else if (acronym == "AIRARE")
        { // AIRPORT/AIRFIELD
          // The following branches only choose a fill token and force fill on. The caller's fill
          // flag is overridden for these acronyms, while the others keep the flag they were given.
          stringColor = "LANDA";
          fill = true;
        }
        else if (acronym == "BUISGL")
        { // BUILDING/SINGLE
          stringColor = "LANDF";
          fill = true;
        }
        else if (acronym == "BUAARE")
        { // BUILT-UP AREA
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "CANALS")
        {
          stringColor = "DEPVS"; // DEPIT: DEPVS
          fill = true;
        }
        else if (acronym == "DEPARE")
        { // DEPTH AREA
          // GetDepthColorToken may rewrite DRVAL1 and DRVAL2 on this area. If it throws, the UINFO
          // fallback is kept and the area is still filled.
          try
          {
            stringColor = GetDepthColorToken();
          }
          catch (Exception ex)
          {
            ClassErrors.Write("Error1490", "ClassMcgArea", ".GetDepthColorToken .. " +
              ex.Message + "\r\n" + ex.StackTrace);
          }
          fill = true;
        }
        else if (acronym == "DOCARE")
        {
          stringColor = "DEPVS";
          fill = true; // Fill
        }
        else if (acronym == "DRGARE")
        {
          // A dredged area is colored only when it has a DRVAL1 attribute. Without one, it keeps
          // UINFO and the caller's fill flag.
          ushort att = (ushort)ClassAttributes.GetCode(ClassMcgDefinitions.DRVAL1);
          if (attributes.ContainsKey(att))
          {
            ClassAttribute mcgDRVAL1 = attributes[att];
            if (string.IsNullOrWhiteSpace(mcgDRVAL1.value))
            {
              // A blank depth is stored as "-1", so the value parses and the attribute keeps that
              // value afterward.
              mcgDRVAL1.value = "-1";
            }
            float depth1 = 0f;

            try
            {
              depth1 = float.Parse(mcgDRVAL1.value, CultureInfo.InvariantCulture);
            }
            catch (Exception ex)
            {
              ClassErrors.Write("Error1491", "ClassMcgArea", ".Draw ... invalid DRVAL1 value " +
                mcgDRVAL1.value + "\r\n" + ex.Message);
            }
            ushort att2 = (ushort)ClassAttributes.GetCode("DRVAL2");
            // Unlike GetDepthColorToken, DRVAL2 is filled in here only when the attribute exists
            // and is blank. A missing DRVAL2 is not added.
            if (attributes.ContainsKey(att2) && string.IsNullOrWhiteSpace(attributes[att2].value))
            {
              attributes[att2].value = (depth1 + 0.01).ToString("F2", CultureInfo.InvariantCulture);
            }

            stringColor = ClassSoundings.GetColorToken(depth1);
            fill = true;
          }
        }
        else if (acronym == "DRYDOC")
        {
          stringColor = "LANDA"; // CSTLN: DEPVS
          fill = true; // Fill
        }
        else if (acronym == "DYKCON")
        {
          stringColor = "CHBRN"; // LANDF: CHBRN;  Causes the island outline to disappear.
          fill = true;
        }
        else if (acronym == "FLODOC")
        {
          stringColor = "CHBRN"; // CSTLN: CHBRN
          fill = true;
        }
        else if (acronym == "FORSTC")
        {
          stringColor = "CHBRN"; // LANDF: CHBRN; Causes the island outline to disappear.
          fill = true;
        }
        else if (acronym == "GATCON")
        {
          stringColor = "CHBRN"; // CSTLN: CHBRN;
          fill = true;
        }
        else if (acronym == "HULKES")
        {
          stringColor = "CHBRN"; // UINFO
          fill = true;
        }
        else if (acronym == "ICEARE")
        {
          stringColor = "NODTA"; // EMBRD -> NODTA, NODTA + ICEARE04
          fill = true;
        }
        else if (acronym == "LAKARE")
        {
          stringColor = "DEPVS";
          fill = true;
        }
        else if (acronym == "LNDARE")
        { // LAND AREA
          stringColor = "LANDA"; // LANDA; LAND
          fill = true;
        }
        else if (acronym == "LNDMRK")
        { // LANDMARK
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "LOKBSN")
        { // LOCK BASIN
          stringColor = "DEPVS";
          fill = true;
        }
        else if (acronym == "MORFAC")
        { // Mooring facility. Anchorage.
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "M_COVR")
        { // COVERAGE
          stringColor = "NODTA";
          fill = true;
        }
        else if (acronym == "OFSPLF")
        {
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "OBSTRN")
        {
          stringColor = "CHGRF";
          fill = true;
        }
        else if (acronym == "PONTON")
        {
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "PYLONS")
        {
          stringColor = "CHBRN";
          fill = true;
        }
        else if (acronym == "ROADWY")
        { // DEPIT: LAND -> DEPVS, 
          stringColor = "LANDA"; // LANDA: DEPVS - area - DEPIT.
          fill = true;
        }
        else if (acronym == "RUNWAY")
        { // PSTRK: CHBRN, 
          stringColor = "CHBRN"; // LANDF: CHBRN
          fill = true;
        }
        else if (acronym == "SILTNK")
        {
          stringColor = "CHBRN"; // OTHER: CHBRN
          fill = true;
        }
        else if (acronym == "TSEZNE")
        { // TSS area to be avoided - normally vessels are permitted to use the area under special circumstances.
          stringColor = "TRFCF";
          fill = true;
        }
        else if (acronym == "UNSARE")
        { // UNSURVEYED AREA
          stringColor = "NODTA";
          fill = true;
        }

        // The closing test compares the first and last coordinates by value. An area whose last
        // node equals its first in position counts as closed even if the two are different node
        // objects.
        List<ClassCoordinate> datumList = new List<ClassCoordinate>();
        foreach (ClassMcgNode node in nodeList)
        {
          ClassCoordinate cn = new ClassCoordinate(node.lat, node.lon);
          datumList.Add(cn);
        }
        int nCoords = datumList.Count - 1;
        bool closed = (nCoords > -1 && datumList[0].lat == datumList[nCoords].lat && datumList[0].lon == datumList[nCoords].lon);

        ClassVector vector = new ClassVector { List = datumList };
        
        // Subclasses that register as coverage boundaries get only an outline, and every later
        // layer is skipped.
        if (className == "ClassMcgFeatureBoundary") // Coverage boundary. 
        {
          vector.DrawAreaOutline(g, closed);
          return;
        }

        // Draw defined pattern for an area ------------
        if (item == null) // The item may not already exist.
        {
          // The symbol-table entry is looked up once and then kept in item. Later calls reuse it
          // even if the acronym or attributes have changed since.
          item = ClassSymbolTables.AreaTableLookup(acronym, attributes);
        }
        if (item != null)
        {
          foreach (string command in item.commands)
          {
            float xPos = 0.0f, yPos = 0.0f;
            // The centroid is recomputed for each command and truncated to whole pixels. Commands
            // other than TX and TE draw nothing here.
            if (vector != null && vector.FindAreaCentroid(ref xPos, ref yPos))
            {
              if (command.Contains("TX("))
              {
                ClassSymbolTables.DrawTX(g, command, item, (int)xPos, (int)yPos, attributes);
              }
              else if (command.Contains("TE("))
              {
                ClassSymbolTables.DrawTE(g, command, item, (int)xPos, (int)yPos, attributes);
              }
            }
          }
        }

        // Draws the RESTRN01 symbol at the label point when that method returns one. It uses the
        // same ORIENT handling as the point symbols above.
        if ((symbol = RESTRN01()) != null && GetCenter(ref lat, ref lon))
        {
          x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
          y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);

          ushort orientationCode = (ushort)ClassAttributes.GetCode("ORIENT");
          if (attributes.ContainsKey(orientationCode)) // For example, recommended track.
          {
            float angle = 0;
            if (GetAngle(ref angle))
            { // place the item
              symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle);
            }
            else
            {
              symbol.Draw(g, 1.0f, 1.0f, x, y);
            }
          }
          else
          {
            symbol.Draw(g, 1.0f, 1.0f, x, y);
          }
        }

        // The token chosen by the branches above is resolved to a color only now, just before
        // filling.
        fillColor = ClassColors.Colors.GetColor(stringColor);

        // Only closed paths are filled. An open path is drawn as an outline instead.
        if (closed) // Area ------------------
        {
          if (fill)
          {
            if (selected)
            {
              // Selection overrides the chart color with a semi-transparent orange.
              fillColor = Color.FromArgb(150, Color.Orange);
            }
            else // Can select lighter fill ranges of traffic separation areas
            {
              // Fills start fully opaque, and traffic separation fills start at alpha 192.
              byte alpha = 255;
              if (stringColor == "TRFCF")
              {
                alpha = 192;
              }

              // Set transparency as a function of the global chart transparency (0-1)
              float transparency = ClassDisplay.mcgTransparency;
              // The global transparency scales the alpha only when it is strictly between 0 and 1.
              // Otherwise the base alpha is used. Example: at 0.5, a TRFCF fill gets alpha 96 and
              // any other fill gets 127, since 255·0.5 = 127.5 is truncated.
              if (0.0f < transparency && transparency < 1.0f)
              {
                fillColor = Color.FromArgb((byte)(alpha * transparency), fillColor);
              }
              else
              {
                fillColor = Color.FromArgb(alpha, fillColor);
              }
            }
            // The fill is drawn before the pattern so that the pattern stays visible on top of it.
            vector.DrawAreaXY(g, fillColor);

            if (pattern)
            {
              symbol = ClassSymbols.GetSymbol("PRTSUR01", "PAT");
              if (symbol == null)
              {
                ClassErrors.Write("Error1492", "ClassMcgArea",
                  ".DrawArea ... 'PRTSUR01' symbol not found");
                return;
              }
              symbol.Draw(g, vector);
            }
            else if (acronym == "DRGARE") // a pattern was defined
            {
              // Dredged and ice areas get their fixed pattern over the fill. A missing pattern
              // symbol is logged and ends the drawing before the highlight and outline.
              symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.DRGARE01, ClassMcgDefinitions.PAT);
              if (symbol == null)
              {
                ClassErrors.Write("Error1493", "ClassMcgArea",
                  ".DrawArea ... 'DRGARE' symbol not found");
                return;
              }
              symbol.Draw(g, vector);
            }
            else if (acronym == "ICEARE")
            {
              symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.ICEARE04, ClassMcgDefinitions.PAT);
              if (symbol == null)
              {
                ClassErrors.Write("Error1494", "ClassMcgArea",
                  ".DrawArea ... 'DRGARE' symbol not found");
                return;
              }
              symbol.Draw(g, vector);
            }
          }
        }
        else // Coverage boundary
        {
          vector.DrawAreaOutlineXY(g, closed);
        }

        // Marks the area with four concentric rings, alternating black and white, centered on the
        // first node's screen position.
        if (highlight)
        {
          fillColor = Color.FromArgb(100, ClassColors.Colors.GetColor(ClassMcgDefinitions.UINFO));
          x = (float)ClassForms.formMarinePlotter.GetXfromLon(vector.List[0].lon);
          y = (float)ClassForms.formMarinePlotter.GetYfromLat(vector.List[0].lat);
          // The rings are skipped, and so is the outline that follows, when the first node maps to
          // a negative screen coordinate.
          if (x < 0 || y < 0) { return; }
          using (Pen pen = new Pen(ClassColors.Colors.GetColor(ClassMcgDefinitions.CHWHT), 1.0f))
          {
            pen.Width = 2;
            pen.Color = ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK);
            g.DrawEllipse(pen, x - 8, y - 8, 16, 16);
            pen.Width = 2;
            pen.Color = ClassColors.Colors.GetColor(ClassMcgDefinitions.CHWHT);
            g.DrawEllipse(pen, x - 13, y - 13, 26, 26);
            pen.Width = 3;
            pen.Color = ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK);
            g.DrawEllipse(pen, x - 18, y - 18, 36, 36);
            pen.Width = 3;
            pen.Color = ClassColors.Colors.GetColor(ClassMcgDefinitions.CHWHT);
            g.DrawEllipse(pen, x - 23, y - 23, 46, 46);
          }
        }

        // The outline style is chosen per acronym: dash or solid, pen width and color token. It
        // comes last so the fill does not cover it. Cases that only break draw no outline.
        if (outline) // Outline of area - after fill so that outline is not occluded
        {
          switch (acronym)
          {
            // Aid to navigation
            case "ADMARE":  // ADMIRALTY SECTOR                                                      
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "ACHARE": // ANCHOR AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGF), g);
              break;
            case "ACHBRT": // ANCHOR BERTH
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGF), g);
              break;
            case "AIRARE": // AIRPORT/AIRFIELD
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "BRIDGE":
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "BUAARE": // BUILT-UP AREA
              break;
            case "BUISGL": // BUILDING, SINGLE
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "CANALS": // DEPIT
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "CAUSWY":  // Chain
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "CBLARE":  // CABLE AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "CHKPNT": // CHECKPOINT
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGF), g);
              break;
            case "CONZNE": // CONTIGUOUS ZONE
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "COSARE":  // CONTROL AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "CTNARE": // CAUTION AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCD), g);
              break;
            case "CRANES":
              break;
            case "CTSARE":  // CARGO TRANSHIPMENT AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGF), g);
              break;
            case "CUSZNE": // Custom Zone
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "DAMCON":  // Chain
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "DEPARE": // DEPTH AREA
              // Depth areas get a solid outline only when pattern is set, which nothing in this
              // method does.
              if (pattern)
              {
                vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              }
              break;
            case "DRGARE": // DREDGED AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "DMPGRD":  // Chain
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "DOCARE": // DOCK AREA  CSTLN CHBLK
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "DWRTPT": // deep water route part
              // Beyond the dashed outline, deep-water route parts get one or two direction symbols
              // at the label point. If GetCenter fails, the whole method returns.
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 3, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCD), g);

              // Draw the one-directional triangle where the deep water route crosses the one in the other direction.
              if (GetCenter(ref lat, ref lon))
              {
                x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
                y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);
              }
              else { return; }

              // With ORIENT and a readable angle, two rotated symbols are drawn: TSSLPT51 for
              // TRAFIC 1 to 3, otherwise DWRUTE51, followed by DWRTPT51. Without them, a single
              // upright TSLDEF51 is drawn.
              ushort att = (ushort)ClassAttributes.GetCode(ClassMcgDefinitions.ORIENT);
              if (attributes.ContainsKey(att))
              {
                float angle = 0;
                if (GetAngle(ref angle))
                {
                  att = (ushort)ClassAttributes.GetCode(ClassMcgDefinitions.TRAFIC);
                  if (attributes.ContainsKey(att))
                  {
                    if (attributes[att].value == "1" || attributes[att].value == "2" || attributes[att].value == "3")
                    {
                      symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.TSSLPT51, ClassMcgDefinitions.SYM);
                    }
                    else
                    {
                      symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.DWRUTE51, ClassMcgDefinitions.SYM);
                    }
                  }
                  else
                  {
                    symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.DWRUTE51, ClassMcgDefinitions.SYM);
                  }
                  if (symbol != null) { symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle); }

                  symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.DWRTPT51, ClassMcgDefinitions.SYM);
                  if (symbol != null) { symbol.DrawOriented(g, x, y, 1.0f, 1.0f, angle); }
                }
                else
                {
                  symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.TSLDEF51, ClassMcgDefinitions.SYM);
                  if (symbol != null) { symbol.Draw(g, 1.0f, 1.0f, x, y); }
                }
              }
              else
              {
                symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.TSLDEF51, ClassMcgDefinitions.SYM);
                if (symbol != null) { symbol.Draw(g, 1.0f, 1.0f, x, y); }
              }
              break;
            case "DRYDOC": // DRY DOCK
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "DYKCON": // DYKE (CONSTRUCTION)
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g); // CTYARE_51
              break;
            case "EXEZNE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "FAIRWY": // FAIRWAY
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "FERYRT": // FERRY ROUTE
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "FLODOC":  // Floating dock
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "FORSTC":
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "FSHFAC": // FISHING FACILITY
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);

              // The fishing-facility pattern depends on CATFIF: 3 and 4 select their own patterns,
              // and any other value or no CATFIF selects FSHHAV02.
              ushort att2 = (ushort)ClassAttributes.GetCode("CATFIF");
              if (attributes.ContainsKey(att2))
              {
                ClassAttribute a = attributes[att2];
                if (a.value == "3") // aquaculture
                {
                  symbol = ClassSymbols.GetSymbol("FSHFAC03", "PAT"); // not sm
                }
                else if (a.value == "4") // seaweeds
                {
                  symbol = ClassSymbols.GetSymbol("FSHFAC04", "PAT"); // not sm
                }
                else
                {
                  symbol = ClassSymbols.GetSymbol("FSHHAV02", "PAT"); // LH only
                }
              }
              else
              {
                symbol = ClassSymbols.GetSymbol("FSHHAV02", "PAT"); // LH only
              }
              if (symbol != null)
              {
                symbol.Draw(g, vector);
              }
              break;
            case "FRPARE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "FSHGRD":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "FSHZNE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "GATCON": // Gate
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "GRIDRN": // iron-ore loading grid
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "HRBARE": // HARBOUR AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "HRBFAC": // HARBOUR FACILITY - point or area
              break;
            case "HULKES": // HULKS
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "ICEARE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "ICNARE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGF), g);
              break;
            case "LAKARE": // LAKE
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "LNDARE": // LAND AREA
              break;
            case "LNDMRK": // LANDMARK
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "LOCMAG": // LOCAL MAGNETIC ANOMALY
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "LOKBSN":
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK),
                g); // CSTLN, CHBLK
              break;
            case "LOGPON":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.FLTHAZ02, ClassMcgDefinitions.SYM);

              if (symbol != null && GetCenter(ref lat, ref lon))
              {
                x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
                y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);
                symbol.Draw(g, 1.0f, 1.0f, x, y);
              }
              break;
            case "LNDRGN": // LAND REGION
              // The marsh pattern is drawn only when either of these attribute codes is present on
              // the area. Otherwise no outline or pattern is drawn for a land region.
              ushort att3 = (ushort)ClassAttributes.GetCode("CATLND2");
              ushort att4 = (ushort)ClassAttributes.GetCode("CATLND12");
              if (attributes.ContainsKey(att3) || attributes.ContainsKey(att4)) // LNDRGN 2: coastline; LH-specific
              {
                symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.MARSHES1, ClassMcgDefinitions.PAT);
                if (symbol != null) { symbol.Draw(g, vector); }
              }
              break;
            case "MARCUL":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2,
                ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.MARCUL02, ClassMcgDefinitions.PAT);
              if (symbol != null) { symbol.Draw(g, vector); }
              break;
            case "MIPARE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "MORFAC": // LH-specific
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "OBSTRN":
              break;
            case "OFSPLF":  // Oil rig
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 4, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "OSPARE": // Offshore MB activity ... treat as caution area
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              symbol = ClassSymbols.GetSymbol(ClassMcgDefinitions.CTYARE51, ClassMcgDefinitions.SYM);
              if (symbol != null && GetCenter(ref lat, ref lon))
              {
                x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
                y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);
                symbol.Draw(g, 1.0f, 1.0f, x, y);
              }
              break;
            case "PILBOP":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCF), g);
              break;
            case "PIPARE":
              ushort att5 = (ushort)ClassAttributes.GetCode("CATPIP2");
              ushort att6 = (ushort)ClassAttributes.GetCode("CATPIP3");
              ushort att7 = (ushort)ClassAttributes.GetCode("PRODCT3");
              // Any of the three attribute codes switches the dashed outline from CHMGD to CHGRD.
              if (attributes.ContainsKey(att5) || attributes.ContainsKey(att6) || attributes.ContainsKey(att7))
              {
                vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              }
              else
              {
                vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              }
              break;
            case "PONTON": // Pontoon - constructed on or set into a water area
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "PRCARE":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCD), g);
              break;
            case "PRDARE":  // PILOT DISTRICT  
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "PYLONS":   // Chain
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "RADRNG": // Radio station range
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCF), g);
              break;
            case "RAPIDS": // Rapids / ferry service
            case "RCTLPT": // RECOMMENDED TRACK
              break;
            case "RESARE":  // REGULATED N.A.V. AREA  || RESTRICTED AREA  
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "ROADWY": // DEPIT: LAND -> DEPVS
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "RUNWAY":
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "RIVERS": // DEPIT: DEPVS -> CHBLK
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            case "SBDARE": // SEABED AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "SEAARE":
              break;
            case "SILTNK":  // Chain   ROADWY: CHBRN -> LANDF
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "SLCONS": // CSTLN: DEPVS
              // For LH-type data only. This drawing object causes red lines to appear as STD-type data lines are drawn.
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CSTLN), g);
              break;
            case "SMCFAC":
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "SNDWAV": // SAND WAVES
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "SPLARE": // SEAPLANE LANDING AREA  SPLARE51
              break;
            case "SUBTLN": // SUBMARINE TRANSIT LANE
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "TESARE": // TESTING AREA
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "TIDEWY": // TIDAL WAY
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "TSEZNE": // TSS area to be avoided - normally vessels are permitted to use the area under special circumstances.
              break;
            case "TSSCRS":
              // Crossings and roundabouts get the TSSJCT02 area pattern instead of a line.
              // Crossings also get the RESTRN01 symbol, drawn upright.
              symbol = ClassSymbols.GetSymbol("TSSJCT02", "PAT"); // not sm
              if (symbol != null)
              {
                symbol.Draw(g, vector);
              }
              if ((symbol = RESTRN01()) != null && GetCenter(ref lat, ref lon))
              {
                x = (float)ClassForms.formMarinePlotter.GetXfromLon(lon);
                y = (float)ClassForms.formMarinePlotter.GetYfromLat(lat);

                symbol.Draw(g, 1.0f, 1.0f, x, y);
              }
              break;
            case "TSSLPT": // Traffic separation scheme line
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 3, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCD), g);
              break;
            case "TSSRON": // TSS Roundabout
              symbol = ClassSymbols.GetSymbol("TSSJCT02", "PAT"); // not sm
              if (symbol != null)
              {
                symbol.Draw(g, vector);
              }
              break;
            case "TWRTPT": // TWO-WAY ROUTE PART
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 4, ClassColors.Colors.GetColor(ClassMcgDefinitions.TRFCD), g);
              break;
            case "UNSARE": // UNSURVEYED AREA
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 2, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRD), g);
              break;
            case "VEGATN":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.LANDF), g);
              break;
            case "WATTUR": // WATER TURBULENCE
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHMGD), g);
              break;
            case "WEDKLP": // WEED OR KELP
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHGRF), g);
              break;
            case "WRECKS":
              vector.DrawLineXY(ClassMcgDefinitions.DASH, 1, ClassColors.Colors.GetColor(ClassMcgDefinitions.CHBLK), g);
              break;
            // An acronym with no case is reported on the console. Unless it is M_SREL, it is also
            // logged, drawn as a thick UINFO line of width 5 and signaled with two exclamation
            // sounds.
            default:
              Console.WriteLine("ClassMcgArea.DrawArea ... acronym '{0}' unknown", acronym);
              if (acronym == "M_SREL") { return; } // map feature not found

              ClassErrors.Log("Error1495", "ClassMcgArea.DrawArea: " +
                "AREA fid " + fid + " [" + acronym + "] drawn as orange line in " + mcg.GetChartName() + ".");
              vector.DrawLineXY(ClassMcgDefinitions.SOLID, 5, ClassColors.Colors.GetColor(ClassMcgDefinitions.UINFO), g);
              SystemSounds.Exclamation.Play();
              SystemSounds.Exclamation.Play();
              break;
          } // end outline
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1496", "ClassMcgArea", ".DrawArea ... " + ex.Message +
          "\rn" + ex.StackTrace);
      }
    }

    /// <summary>
    /// Draws the area onto a copy of the overlay bitmap and then hands that copy to the plotter
    /// form. With fill set, it runs the full render with highlight on. Otherwise it draws only the
    /// outline.
    /// </summary>
    public void DrawArea(bool fill = false)
    {
      Bitmap bitmap = ClassBitmaps.GetOverlayClone();
      using (Graphics graphics = ClassDisplay.GetGraphics(bitmap))
      {
        if (fill)
        {
          DrawArea(graphics, true, fill);
        }
        else
        {
          DrawOutline(graphics);
        }
      }
      ClassForms.formMarinePlotter.SetImage(bitmap, false);
    }

    /// <summary>
    /// Fills the area with the given color. A coverage boundary
    /// is drawn as an outline only.
    /// </summary>
    /// <param name="g"></param>
    /// <param name="color"></param>
    public void DrawFill(Graphics g, Color color)
    {
      // An empty area is logged and nothing is drawn.
      List<ClassMcgNode> nodeList = GetNodeList();
      if (nodeList.Count == 0)
      {
        string pathname = mcg.pathname;
        ClassErrors.Log("Error1497", "ClassMcgArea.Draw ... area " + fid + " " + acronym +
          " nodeList is empty" + "\r\nin " + pathname);
        return;
      }

      List<ClassCoordinate> datumList = new List<ClassCoordinate>();
      foreach (ClassMcgNode node in nodeList)
      {
        ClassCoordinate coord = new ClassCoordinate(node.lat, node.lon);
        datumList.Add(coord);
      }

      int nCoords = datumList.Count - 1;
      bool closed = (nCoords > -1 && datumList[0].lat == datumList[nCoords].lat && datumList[0].lon == datumList[nCoords].lon);

      ClassVector vector = new ClassVector { List = datumList };
      // Coverage boundaries keep their outline-only style even when a fill color is given.
      if (className == "ClassMcgFeatureBoundary") // Coverage boundary.
      {
        vector.DrawAreaOutline(g, closed);
        return;
      }
      // Unlike Draw, this fills with the given color without checking whether the path is closed.
      vector.DrawAreaXY(g, color);
    }

    /// <summary>
    /// Renders with a caller-chosen color token and no acronym styling: a closed path is filled
    /// with that color, and an open one is outlined.
    /// </summary>
    public void Draw(Graphics g, string colorToken)
    {
      List<ClassMcgNode> nodeList = GetNodeList();
      if (nodeList.Count == 0)
      {
        string pathname = mcg.pathname;
        ClassErrors.Log("Error1498", "ClassMcgArea.Draw ... area " + fid + " " + acronym +
          " nodeList is empty" + "\r\nin " + pathname);
        return;
      }

      List<ClassCoordinate> datumList = new List<ClassCoordinate>();
      foreach (ClassMcgNode node in nodeList)
      {
        ClassCoordinate cn = new ClassCoordinate(node.lat, node.lon);
        datumList.Add(cn);
      }
      int nCoords = datumList.Count - 1;
      bool closed = (nCoords > -1 && datumList[0].lat == datumList[nCoords].lat && datumList[0].lon == datumList[nCoords].lon);
      ClassVector v = new ClassVector { List = datumList };
      if (className == "ClassMcgFeatureBoundary") // Coverage boundary.
      {
        v.DrawAreaOutline(g, closed);
        return;
      }
      Color color = ClassColors.Colors.GetColor(colorToken);
      if (closed)
      {
        v.DrawAreaXY(g, color);
      }
      else
      {
        v.DrawAreaOutlineXY(g, closed);
      }
    }

    /// <summary>
    /// Three distinct nodes are the minimum for a polygon, so a path that is already closed, or has
    /// two nodes or fewer, cannot be closed.
    /// </summary>
    public bool CanClose()
    {
      return !IsClosed() && GetNodeList().Count > 2;
    }

    /// <summary>
    /// Closes the path by appending its first node again, or the enter node of a leading chain
    /// reference. The same object is appended, so reference checks such as the one in GetCenter see
    /// the path as closed.
    /// </summary>
    public void ClosePath()
    {
      if (CanClose())
      {
        if (LineItems[0] is ClassMcgNode)
        {
          LineItems.Add(LineItems[0]);
        }
        else
        {
          ClassMcgChainReference ncr1 = LineItems[0] as ClassMcgChainReference;
          if (ncr1 != null)
          {
            LineItems.Add(ncr1.enter);
          }
          else
          {
            ClassErrors.Write("Error1499", "ClassMcgArea",
              ".ClosePath ... Unexpected error: Could not close the path.");
          }
        }
      }
    }

    /// <summary>
    /// Removes a final node that repeats the node just before it. The removal is applied to the
    /// list GetNodeList returned, and only when it holds more than two nodes.
    /// </summary>
    public void CheckClosure()
    { // remove lingering end node in an area
      List<ClassMcgNode> nodeList = GetNodeList();
      int count = nodeList.Count;
      if (count > 2)
      {
        if (nodeList[count - 1] == nodeList[count - 2])
        {
          nodeList.RemoveAt(count - 1);
        }
      }
    }

    /// <summary>
    /// Joins a hole into this area's path. The new LineItems are this area's items, then the hole's
    /// items in reverse order with each chain's enter and exit swapped, then this area's start node
    /// again. Both paths must start and end on the same single node. Any failed check returns false
    /// and leaves LineItems unchanged, because the list is replaced only at the end.
    /// </summary>
    public bool PunchHole(ClassMcgArea hole)
    {
      if (hole == null) { return false; }

      Console.WriteLine("\r\nPunch hole");

      // -------- Validate the area begin and end nodes ------------------- ---
      ClassMcgNode abeg = LineItems[0] as ClassMcgNode, aend;
      if (abeg == null)
      {
        ClassErrors.Write("Error1500", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe area " + fid + " does not start with a single node.");
        return false;
      }

      // The last item must be a node, and it must be the same node as the first, which the next
      // check enforces.
      if (LineItems[LineItems.Count - 1] is ClassMcgNode)
      {
        aend = (ClassMcgNode)LineItems[LineItems.Count - 1];
      }
      else
      {
        ClassErrors.Write("Error1501", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe area " + fid + " does not end with a single node equal to the start node " + abeg.nid + ".");
        return false;
      }

      if (abeg != aend)
      {
        ClassErrors.Write("Error1502", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe area " + fid +
          " start node " + abeg.nid + " is not the same as the area end node " + aend.nid + ".");
        return false;
      }

      // The outer path's start node, kept so the joined path can return to it after the hole.
      ClassMcgNode anode = aend;
      List<ClassMcgLineItem> areaLineItems = new List<ClassMcgLineItem>();

      // -------- Add area LineItem nodes and chainRefs to the new mcg area -----------
      ClassMcgNode n;
      bool reachedLastNode;
      foreach (ClassMcgLineItem item in LineItems)
      {
        n = item as ClassMcgNode;
        if (n != null)
        {
          Console.WriteLine("Area node {0}", n.nid);
          areaLineItems.Add(n);
          continue;
        }
        ClassMcgChainReference c = item as ClassMcgChainReference;
        if (c != null)
        {
          // Chain references are copied into new objects, so the rebuilt path does not share
          // reference objects with the old LineItems.
          c = new ClassMcgChainReference(c.chain, c.enter, c.exit);
          Console.WriteLine("Area cr {0} s={1} e={2}", c.chain.cid, c.enter.nid, c.exit.nid);
          areaLineItems.Add(c);
          continue;
        }
        ClassErrors.Write("Error1503", "ClassMcgArea",
          ".PunchHole ... invalid LineItem [" + item + "] in area " + fid);
        return false;
      }

      // -------- Validate the hole begin and end nodes ------------------- ---
      if (!(hole.LineItems[0] is ClassMcgNode))
      {
        ClassErrors.Write("Error1504", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe hole " + fid + " does not start with a single node.");
        return false;
      }

      // From here, abeg and aend refer to the hole's start and end nodes. The outer start node
      // remains in anode.
      abeg = (ClassMcgNode)hole.LineItems[0];
      if (hole.LineItems[hole.LineItems.Count - 1] is ClassMcgNode)
      {
        aend = (ClassMcgNode)hole.LineItems[hole.LineItems.Count - 1];
      }
      else
      {
        ClassErrors.Write("Error1505", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe hole " + fid + " does not end with a single node equal to the start node " + abeg.nid + ".");
        return false;
      }

      if (abeg != aend)
      {
        ClassErrors.Write("Error1506", "ClassMcgArea",
          ".PunchHole ... Could not punch the area hole." +
          "\r\nThe hole " + fid +
          " start node " + abeg.nid + " is not the same as the hole end node " + aend.nid + ".");
        return false;
      }

      reachedLastNode = false;
      // A copy of the hole's items is reversed, so the hole's own LineItems are not changed.
      List<ClassMcgLineItem> holeItems = new List<ClassMcgLineItem>(hole.LineItems);
      holeItems.Reverse();
      foreach (ClassMcgLineItem item in holeItems)
      {
        n = item as ClassMcgNode;
        if (n != null)
        {
          Console.WriteLine("Hole node {0}", n.nid);
          areaLineItems.Add(n);
          // The first item in the reversed list is the hole's end node, which sets the flag. The
          // loop stops after the next occurrence of that node, normally the hole's original first
          // node, so the hole ring is added exactly once.
          if (reachedLastNode && (n == aend)) { break; } // node after the last one we are done
          if (n == abeg) { reachedLastNode = true; }    // remember we saw the last node, that is punching the hole
          continue;
        }
        ClassMcgChainReference c = item as ClassMcgChainReference;
        if (c != null)
        {
          // Enter and exit are swapped so that each chain is traversed in the same reversed
          // direction as the list.
          c = new ClassMcgChainReference(c.chain, c.exit, c.enter);
          Console.WriteLine("Hole cr {0} s={1} e={2}", c.chain.cid, c.enter.nid, c.exit.nid);
          areaLineItems.Add(c);
          continue;
        }
        ClassErrors.Write("Error1507", "ClassMcgArea",
          ".PunchHole ... invalid LineItem [" + item + "] in area " + fid);
        return false;
      }

      // add area end and begin node
      Console.WriteLine("Hole node {0}", anode.nid);
      // Returning to the outer start node closes the combined path, since the outer items already
      // begin with it.
      areaLineItems.Add(anode);

      Console.WriteLine("Finished punching the hole.\r\n");
      // Called while LineItems still holds the old path. The new list is installed afterward and
      // the chart is marked modified.
      PushData();

      this.LineItems = areaLineItems;
      mcg.SetModified(true);
      return true;
    }

    /// <summary>
    /// Replaces the path with a rectangle running north-west, north-east, south-east, south-west
    /// and back to north-west. The repeated corner makes it closed by coordinates. Each Add also
    /// clears selectedNode. With north 2, west 0, south 0, east 2, CalculateArea returns +4.
    /// </summary>
    public void SetNodes(double north, double west, double south, double east)
    {
      LineItems.Clear();
      Add(north, west);
      Add(north, east);
      Add(south, east);
      Add(south, west);
      Add(north, west);
    }
  }
} // namespace MarinePlotter

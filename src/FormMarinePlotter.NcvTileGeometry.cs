/*
 * Splits closed rings of chart nodes into an outline and its holes, converts node lists to screen
 * points, finds where segments cross the edges of 256-pixel tiles, saves modified tiles, and reads
 * and draws the area and line records of ".ncvBin" files. The intersection path depends on shared
 * state: NcvMakeTileEdgeIntercepts fills the edge coefficient fields (A2T…C2R), which the
 * coefficient-based NcvIntersectTile overload then reads. Each file reader checks the script
 * selection first. It then reads records shaped as a tag, a uint ID, "attr", a count, attribute
 * triples, "attrEnd", "nodes", a count, node triples and "nodesEnd", until a different tag or the
 * end of the stream. The drawing methods turn reader results into objects painted on a cloned
 * overlay bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
  public partial class FormMarinePlotter : Form
  {
    /// <summary>
    /// The first node opens the outer ring, which closes at the first later node that is the same
    /// object or has the same lat and lon. Everything after that node goes to ExtractHoles. For A B
    /// C A D E D the result is [A B C A] and then [D E D]. If the ring never closes, the whole
    /// input comes back as a single list.
    /// </summary>
    private List<List<ClassMcgNode>> GetNodeLists(List<ClassMcgNode> nodes)
    {
      List<List<ClassMcgNode>> nodeLists = new List<List<ClassMcgNode>>();
      if (nodes.Count == 0)
        return nodeLists;
      List<ClassMcgNode> nodeList = new List<ClassMcgNode>();
      ClassMcgNode node1 = nodes[0];
      nodeList.Add(node1);
      for (int index = 1; index < nodes.Count; ++index)
      {
        ClassMcgNode node2 = nodes[index];
        nodeList.Add(node2);
        // node1 stays nodes[0] for the whole loop, so only a return to the starting node closes
        // the outer ring.
        if (node1 == node2 || node1.lat == node2.lat && node1.lon == node2.lon)
        {
          nodeLists.Add(nodeList);
          nodeList = new List<ClassMcgNode>();
          this.ExtractHoles(nodeLists, nodes, index);
          break;
        }
      }
      // After the break nodeList is a fresh empty list and is skipped. It is non-empty only when
      // no closing node was found, and then it holds every node.
      if (nodeList.Count > 0)
        nodeLists.Add(nodeList);
      return nodeLists;
    }

    /// <summary>
    /// Scans the nodes after index i. Each start node i1 is paired with the first later node i2 at
    /// the same position, and the inclusive run i1..i2 is appended as one list. Start nodes with no
    /// later match produce nothing.
    /// </summary>
    private void ExtractHoles(
      List<List<ClassMcgNode>> nodeLists,
      List<ClassMcgNode> nodes,
      int i)
    {
      for (int i1 = i + 1; i1 < nodes.Count; ++i1)
      {
        ClassMcgNode node1 = nodes[i1];
        for (int i2 = i1 + 1; i2 < nodes.Count; ++i2)
        {
          ClassMcgNode node2 = nodes[i2];
          if (node1 == node2 || node1.lat == node2.lat && node1.lon == node2.lon)
          {
            List<ClassMcgNode> nodeList = new List<ClassMcgNode>();
            for (int index = i1; index <= i2; ++index)
              nodeList.Add(nodes[index]);
            // A run whose second node matches its second-to-last node loses both ends. For D E F E
            // D, index = 3 and both nodeList[1] and nodeList[3] are E, so the run becomes E F E.
            // The later index is removed first so the earlier one does not shift.
            if (nodeList.Count > 3)
            {
              int index = nodeList.Count - 2;
              if (nodeList[1] == nodeList[index] || nodeList[1].lat == nodeList[index].lat && nodeList[1].lon == nodeList[index].lon)
              {
                nodeList.RemoveAt(index + 1);
                nodeList.RemoveAt(0);
              }
            }
            nodeLists.Add(nodeList);
            // With the loop's ++i1, scanning resumes just after the closing node, so runs never
            // overlap.
            i1 = i2;
            break;
          }
        }
      }
    }

    /// <summary>
    /// Moves tp to the neighbouring tile when point p sits on, or one pixel past, the edge of tile
    /// (tx, ty) that the segment n1→n2 is heading toward. Returns whether any move was made. X and
    /// Y are tested separately, so a point at a corner moves tp diagonally. A zero-length segment
    /// never moves tp.
    /// </summary>
    private bool GetAdjacentTile(
      ClassTilePosition tp,
      Point p,
      int n1x,
      int n1y,
      int n2x,
      int n2y,
      int tx,
      int ty)
    {
      int dx = n2x - n1x;
      int dy = n2y - n1y;
      if (dx == 0 && dy == 0)
        return false;
      int offsetX = p.X - tx;
      int offsetY = p.Y - ty;
      bool adjacentTile = false;
      // Example: tx = 512 and p.X = 511 gives offsetX = -1. With the segment heading left, tp.X drops
      // by one.
      if (dx < 0 && (offsetX == 0 || offsetX == -1))
      {
        adjacentTile = true;
        --tp.X;
      }
      // byte.MaxValue is 255. With the tile origin at 0, a rightward segment at p.X = 256 gives
      // offsetX = 256 and tp.X rises by one.
      if (dx > 0 && (offsetX == byte.MaxValue || offsetX == 256))
      {
        adjacentTile = true;
        ++tp.X;
      }
      if (dy < 0 && (offsetY == 0 || offsetY == -1))
      {
        adjacentTile = true;
        --tp.Y;
      }
      if (dy > 0 && (offsetY == byte.MaxValue || offsetY == 256))
      {
        adjacentTile = true;
        ++tp.Y;
      }
      return adjacentTile;
    }

    /// <summary>
    /// Orders p1 and p2 so that p2 - p1 has the same sign as (dx, dy) on each axis. On an axis
    /// where the direction is zero, any nonzero difference on that axis also triggers the swap. For
    /// example, dx = 1, dy = 0, p1 = (5,5) and p2 = (3,5) give a = -2, so the first branch swaps to
    /// (3,5) → (5,5). Every path swaps at most once.
    /// </summary>
    private void CheckDirection(ref Point p1, ref Point p2, int dx, int dy)
    {
      int a = p2.X - p1.X;
      int b = p2.Y - p1.Y;
      if (dx > 0 && a < 0)
      {
        this.Swap(ref p1, ref p2);
      }
      else
      {
        // These four tests catch the cases where a single axis opposes the direction. Each one
        // swaps and returns, so the nested tests below run only when no axis is directly opposed.
        if (dx < 0 && a > 0)
        {
          this.Swap(ref p1, ref p2);
          return;
        }
        if (dy > 0 && b < 0)
        {
          this.Swap(ref p1, ref p2);
          return;
        }
        if (dy < 0 && b > 0)
        {
          this.Swap(ref p1, ref p2);
          return;
        }
        if (dx > 0)
        {
          if (dy > 0)
          {
            if (a < 0 || b < 0)
              this.Swap(ref p1, ref p2);
          }
          else if (dy < 0)
          {
            if (a < 0 || b > 0)
              this.Swap(ref p1, ref p2);
          }
          else if (a < 0 || b != 0)
            this.Swap(ref p1, ref p2);
        }
        else if (dx < 0)
        {
          if (dy > 0)
          {
            if (a > 0 || b < 0)
              this.Swap(ref p1, ref p2);
          }
          else if (dy < 0)
          {
            if (a > 0 || b > 0)
              this.Swap(ref p1, ref p2);
          }
          else if (a > 0 || b != 0)
            this.Swap(ref p1, ref p2);
        }
        else if (dy > 0)
        {
          if (a != 0 || b < 0)
            this.Swap(ref p1, ref p2);
        }
        else if (dy < 0)
        {
          if (a != 0 || b > 0)
            this.Swap(ref p1, ref p2);
        }
        else
        {
          // With no direction on either axis, coincident points stay as they are and any other
          // pair is swapped.
          if (a == 0 && b == 0)
            return;
          this.Swap(ref p1, ref p2);
        }
      }
    }

    private void Swap(ref Point p1, ref Point p2)
    {
      Point point1 = p1;
      Point point2 = p2;
      p2 = point1;
      p1 = point2;
    }

    /// <summary>
    /// Writes each tile that reports GetModified and holds any areas, lines, points, soundings or
    /// nodes. The tile cache is then emptied. Because the Clear comes after the loop, tiles not yet
    /// reached when bTerminate stops the loop are also removed from the cache without being
    /// written.
    /// </summary>
    private void SaveTiles()
    {
      if (ClassNcvTiles.NcvTiles.Count == 0)
        return;
      if (ClassNcvTiles.NcvTiles.Count > 100)
        this.ShowWait(true, string.Format("Saving/updating {0} tiles.", ClassNcvTiles.NcvTiles.Count), true, true);
      // The progress bar's current range and position are kept so they can be restored after the
      // bar is reused for the tile count.
      int maximum = this.progressBar.Maximum;
      int num1 = this.progressBar.Value;
      int num2 = 0;
      this.ProgressBarSetMaximum(ClassNcvTiles.NcvTiles.Count);
      foreach (string key in ClassNcvTiles.NcvTiles.Keys)
      {
        this.DoPendingEvents();
        if (this.bTerminate)
          break;
        ClassNcvTile ncvTile = ClassNcvTiles.NcvTiles[key];
        if (ncvTile.GetModified() && (ncvTile.Areas.Count != 0 || ncvTile.Lines.Count != 0 || ncvTile.Points.Count != 0 || ncvTile.Soundings.Count != 0 || ncvTile.NodesByID.Count != 0))
        {
          ncvTile.FileSave();
          // The post-increment makes the test true on the 1st, 101st, 201st save and so on, which
          // updates the bar once per hundred saved tiles.
          if (num2++ % 100 == 0)
            this.ProgressBarSetValue(num2);
        }
      }
      // Value is zeroed before the old Maximum comes back so it never lies outside the range while
      // the bar is reset. The saved Value is then put back.
      this.progressBar.Value = 0;
      this.progressBar.Maximum = maximum;
      this.progressBar.Value = num1;
      ClassNcvTiles.NcvTiles.Clear();
    }

    /// <summary>
    /// Stores the line-form coefficients of the top, left, bottom and right edges of the 256×256
    /// tile whose top-left pixel is (tx, ty). These fields must be set for the current tile before
    /// NcvIntersectTile is called.
    /// </summary>
    private void NcvMakeTileEdgeIntercepts(int tx, int ty)
    {
      this.NcvGetLineForm(tx, ty, tx + 256, ty, out this.A2T, out this.B2T, out this.C2T);
      this.NcvGetLineForm(tx, ty, tx, ty + 256, out this.A2L, out this.B2L, out this.C2L);
      this.NcvGetLineForm(tx, ty + 256, tx + 256, ty + 256, out this.A2B, out this.B2B, out this.C2B);
      this.NcvGetLineForm(tx + 256, ty, tx + 256, ty + 256, out this.A2R, out this.B2R, out this.C2R);
    }

    /// <summary>
    /// Intersects the segment's line with the tile edges in the order top, left, bottom, right. The
    /// first crossing that passes that edge's check, is snapped by NcvIntersectPoint, has
    /// non-negative coordinates and differs from p1 is returned. Excluding p1 means a segment that
    /// starts on an edge reports where it leaves. For example, with R = (0,0,256,256), the segment
    /// (100,100)→(300,100) is parallel to top and bottom, misses the left edge's range, and returns
    /// (256,100) from the right edge. (-1,-1) means no crossing was found.
    /// </summary>
    private Point NcvIntersectTile(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      Rectangle R,
      Point p1)
    {
      double x = -1.0;
      double y = -1.0;
      double A1;
      double B1;
      double C1;
      this.NcvGetLineForm(p1x, p1y, p2x, p2y, out A1, out B1, out C1);
      Point point;
      if (this.NcvIntersectTile(A1, B1, C1, this.A2T, this.B2T, this.C2T, out x, out y) && this.NcvIntersectCheckTop(p1x, p1y, p2x, p2y, R, x, y))
      {
        point = this.NcvIntersectPoint(x, y, R);
        if (point.X > -1 && point.Y > -1 && (point.X != p1.X || point.Y != p1.Y))
          return point;
      }
      if (this.NcvIntersectTile(A1, B1, C1, this.A2L, this.B2L, this.C2L, out x, out y) && this.NcvIntersectCheckLeft(p1x, p1y, p2x, p2y, R, x, y))
      {
        point = this.NcvIntersectPoint(x, y, R);
        if (point.X > -1 && point.Y > -1 && (point.X != p1.X || point.Y != p1.Y))
          return point;
      }
      if (this.NcvIntersectTile(A1, B1, C1, this.A2B, this.B2B, this.C2B, out x, out y) && this.NcvIntersectCheckBottom(p1x, p1y, p2x, p2y, R, x, y))
      {
        point = this.NcvIntersectPoint(x, y, R);
        if (point.X > -1 && point.Y > -1 && (point.X != p1.X || point.Y != p1.Y))
          return point;
      }
      if (this.NcvIntersectTile(A1, B1, C1, this.A2R, this.B2R, this.C2R, out x, out y) && this.NcvIntersectCheckRight(p1x, p1y, p2x, p2y, R, x, y))
      {
        point = this.NcvIntersectPoint(x, y, R);
        if (point.X > -1 && point.Y > -1 && (point.X != p1.X || point.Y != p1.Y))
          return point;
      }
      return new Point(-1, -1);
    }

    /// <summary>
    /// Rounds the crossing and accepts it only if it lies inside R, edges included, and inside the
    /// segment's bounding box in both axes, whichever way the segment runs.
    /// </summary>
    private bool NcvIntersectCheckTop(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      Rectangle R,
      double x,
      double y)
    {
      x = Math.Round(x);
      y = Math.Round(y);
      return R.Left <= x && x <= R.Right && R.Top <= y && y <= R.Bottom && (p1x <= x && x <= p2x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || p2x <= x && x <= p1x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y));
    }

    private bool NcvIntersectCheckLeft(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      Rectangle R,
      double x,
      double y)
    {
      x = Math.Round(x);
      y = Math.Round(y);
      return R.Left <= x && x <= R.Right && R.Top <= y && y <= R.Bottom && (p1x <= x && x <= p2x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || p2x <= x && x <= p1x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y));
    }

    private bool NcvIntersectCheckBottom(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      Rectangle R,
      double x,
      double y)
    {
      x = Math.Round(x);
      y = Math.Round(y);
      // The extra clause also accepts a crossing on a segment whose x equals the truncated p1x,
      // provided x ≤ p2x and y lies strictly between p1y and p2y, with p1y below p2y.
      return R.Left <= x && x <= R.Right && R.Top <= y && y <= R.Bottom && (p1x <= x && x <= p2x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || p2x <= x && x <= p1x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || x == (int) p1x && x <= p2x && (p1y < y && y < p2y));
    }

    private bool NcvIntersectCheckRight(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      Rectangle R,
      double x,
      double y)
    {
      x = Math.Round(x);
      y = Math.Round(y);
      // The extra clause also accepts a crossing with y equal to the truncated p1y, provided y ≤
      // p2y and x lies strictly between p1x and p2x.
      return R.Left <= x && x <= R.Right && R.Top <= y && y <= R.Bottom && (p1x <= x && x <= p2x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || p2x <= x && x <= p1x && (p1y <= y && y <= p2y || p2y <= y && y <= p1y) || y == (int) p1y && y <= p2y && (p1x < x && x < p2x));
    }

    /// <summary>
    /// Rounds the crossing, then snaps each coordinate onto a tile edge when it lies within 1 pixel
    /// of it after rounding. Left is tested before right, and top before bottom. For example, with
    /// R.Left = 512, x = 513.4 rounds to 513, differs by 1 and becomes 512.
    /// </summary>
    private Point NcvIntersectPoint(double x, double y, Rectangle R)
    {
      Point empty = Point.Empty;
      x = Math.Round(x);
      y = Math.Round(y);
      double num = Math.Abs(R.Left - x);
      if (-1 < num && num < 2.0)
      {
        x = R.Left;
      }
      else
      {
        num = Math.Abs(R.Right - x);
        if (-1 < num && num < 2.0)
          x = R.Right;
      }
      num = Math.Abs(R.Top - y);
      if (-1 < num && num < 2.0)
      {
        y = R.Top;
      }
      else
      {
        num = Math.Abs(R.Bottom - y);
        if (-1 < num && num < 2.0)
          y = R.Bottom;
      }
      empty.X = (int) x;
      empty.Y = (int) y;
      return empty;
    }

    /// <summary>
    /// Gives the line through the two points as A·x + B·y = C. For (0,0)→(256,0), A = 0, B = -256
    /// and C = 0, which is the line y = 0.
    /// </summary>
    private void NcvGetLineForm(
      double p1x,
      double p1y,
      double p2x,
      double p2y,
      out double A,
      out double B,
      out double C)
    {
      A = p2y - p1y;
      B = p1x - p2x;
      C = A * p1x + B * p1y;
    }

    /// <summary>
    /// Solves the two line equations by Cramer's rule. A zero determinant means the lines are
    /// parallel or the same line, and false is returned with (0,0). For the top edge (0, -256, 0)
    /// and the line through (100,50)→(100,150), which is (100, 0, 10000), the determinant is
    /// -25600, x = -2560000 / -25600 = 100 and y = 0. The result is the crossing of the infinite
    /// lines, and segment bounds are checked by the callers.
    /// </summary>
    private bool NcvIntersectTile(
      double A1,
      double B1,
      double C1,
      double A2,
      double B2,
      double C2,
      out double x,
      out double y)
    {
      double num1 = A1 * B2 - A2 * B1;
      if (num1 == 0.0)
      {
        x = 0.0;
        y = 0.0;
        return false;
      }
      double num2 = B2 * C1 - B1 * C2;
      double num3 = A1 * C2 - A2 * C1;
      x = num2 / num1;
      y = num3 / num1;
      return true;
    }

    /// <summary>
    /// Passes the largest latitude, smallest longitude, smallest latitude and largest longitude, in
    /// that order. An empty list passes the untouched sentinels double.MinValue, double.MaxValue,
    /// double.MaxValue and double.MinValue.
    /// </summary>
    public ClassRectangleLatLon GetRectangle(List<ClassMcgNode> nodes)
    {
      double lat1 = double.MinValue;
      double lat2 = double.MaxValue;
      double lon1 = double.MaxValue;
      double lon2 = double.MinValue;
      foreach (ClassMcgNode node in nodes)
      {
        if (lat1 < node.lat)
          lat1 = node.lat;
        if (lat2 > node.lat)
          lat2 = node.lat;
        if (lon1 > node.lon)
          lon1 = node.lon;
        if (lon2 < node.lon)
          lon2 = node.lon;
      }
      return new ClassRectangleLatLon(lat1, lon1, lat2, lon2, "");
    }

    /// <summary>
    /// Maps each node to whole screen pixels through GetXfromLon and GetYfromLat, truncating toward
    /// zero, and drops a point equal to the one kept before it. Null is returned for a null list,
    /// fewer than 4 nodes, a conversion exception, bounds lying wholly outside 0..W by 0..H, or
    /// fewer than 4 points left.
    /// </summary>
    public PointF[] GetMcgAreaPlotPoints(List<ClassMcgNode> nodes)
    {
      if (nodes == null)
      {
        ClassErrors.Write("Error0286", nameof (FormMarinePlotter), ".GetGraphicPoints ... node list is empty.");
        return null;
      }
      if (nodes.Count < 4)
      {
        ClassErrors.Write("Error0287", nameof (FormMarinePlotter), ".GetGraphicPoints ... node list length less than 4.");
        return null;
      }
      PointF[] pointFArray;
      int count = 0;
      try
      {
        pointFArray = new PointF[nodes.Count];
        foreach (ClassMcgNode node in nodes)
        {
          int x = (int) this.GetXfromLon(node.lon);
          int y = (int) this.GetYfromLat(node.lat);
          if (count <= 0 || (double) pointFArray[count - 1].X != x || (double) pointFArray[count - 1].Y != y)
          {
            pointFArray[count].X = x;
            pointFArray[count].Y = y;
            ++count;
          }
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error0288", nameof (FormMarinePlotter), string.Format(".GetGraphicPoints [1] ... {0}", ex));
        return null;
      }
      // Only the first count entries are scanned. Slots past count still hold (0,0) and would
      // distort the bounds.
      float minX = int.MaxValue;
      float minY = int.MaxValue;
      float maxX = -int.MaxValue;
      float maxY = -int.MaxValue;
      for (int index = 0; index < count; ++index)
      {
        PointF pf = pointFArray[index];
        if ((double) minX > (double) pf.X)
          minX = pf.X;
        if ((double) minY > (double) pf.Y)
          minY = pf.Y;
        if ((double) maxX < (double) pf.X)
          maxX = pf.X;
        if ((double) maxY < (double) pf.Y)
          maxY = pf.Y;
      }
      if ((double) minX >= this.W || (double) minY >= this.H || (double) maxX <= 0.0 || (double) maxY <= 0.0)
        return null;
      if (pointFArray.Length < 4)
        return null;
      List<PointF> pointFList1 = new List<PointF>();
      PointF pf3 = pointFArray[0];
      pointFList1.Add(pf3);
      for (int index2 = 1; index2 < count; ++index2)
      {
        PointF pf4 = pointFArray[index2];
        if ((double) pf3.X != (double) pf4.X || (double) pf3.Y != (double) pf4.Y)
        {
          pointFList1.Add(pf4);
          pf3 = pf4;
        }
      }
      // This is the rule that decides the area's fate: at least 4 distinct consecutive points are
      // needed for a closed outline.
      if (pointFList1.Count < 4)
        return null;
      // The array was sized to the node count, so it is rebuilt at the kept length whenever points
      // were dropped. For example, nodes mapping to (10,10),(10,10),(20,10),(20,20),(10,10) leave
      // 4 points in a 5-slot array, and the result has 4.
      if (pointFList1.Count < pointFArray.Length)
      {
        List<PointF> pointFList2 = pointFList1;
        pointFArray = new PointF[pointFList2.Count];
        for (int index2 = 0; index2 < pointFList2.Count; ++index2)
          pointFArray[index2] = pointFList2[index2];
      }
      return pointFArray;
    }

    /// <summary>
    /// Works like GetMcgAreaPlotPoints, but one node is enough and there is no off-screen test. The
    /// same truncation and dropping of consecutive duplicates apply.
    /// </summary>
    public PointF[] GetMcgPlotPoints(List<ClassMcgNode> nodes)
    {
      if (nodes == null)
      {
        ClassErrors.Write("Error0289", nameof (FormMarinePlotter), ".GetGraphicPoints ... node list is empty.");
        return null;
      }
      if (nodes.Count == 0)
      {
        ClassErrors.Write("Error0290", nameof (FormMarinePlotter), ".GetGraphicPoints ... node list length less than 1.");
        return null;
      }
      PointF[] pointFArray;
      int index1 = 0;
      try
      {
        pointFArray = new PointF[nodes.Count];
        foreach (ClassMcgNode node in nodes)
        {
          double lat = node.lat;
          double lon = node.lon;
          int x = (int) this.GetXfromLon(lon);
          int y = (int) this.GetYfromLat(lat);
          if (index1 <= 0 || (double) pointFArray[index1 - 1].X != x || (double) pointFArray[index1 - 1].Y != y)
          {
            pointFArray[index1].X = x;
            pointFArray[index1].Y = y;
            ++index1;
          }
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error0291", nameof (FormMarinePlotter), string.Format(".GetGraphicPoints ... {0}", ex));
        return null;
      }
      int length = index1;
      if (length == 0)
        return null;
      List<PointF> pointFList1 = new List<PointF>();
      PointF pf1 = pointFArray[0];
      pointFList1.Add(pf1);
      for (int index2 = 1; index2 < length; ++index2)
      {
        PointF pf2 = pointFArray[index2];
        if ((double) pf1.X != (double) pf2.X || (double) pf1.Y != (double) pf2.Y)
        {
          pointFList1.Add(pf2);
          pf1 = pf2;
        }
      }
      if (pointFList1.Count == 0)
        return null;
      // The trailing unused slots of the node-sized array are cut off by copying the kept points
      // into an exact-length array.
      if (pointFList1.Count < pointFArray.Length)
      {
        List<PointF> pointFList2 = pointFList1;
        pointFArray = new PointF[pointFList2.Count];
        for (int index2 = 0; index2 < pointFList2.Count; ++index2)
          pointFArray[index2] = pointFList2[index2];
      }
      return pointFArray;
    }

    /// <summary>
    /// For each ".ncvBin" path, reads its areas, lines, points and soundings, and paints them in
    /// that order onto a new clone of the overlay. The clone is then handed to SetImage. bTerminate
    /// is checked between files and before each object. A break leaves only the current object
    /// loop, so the later loops stop at their first check and the partly drawn clone is still
    /// shown.
    /// </summary>
    public void NcvDrawEncBinFiles(string[] files)
    {
      if (files.Length == 0)
      {
        MessageBox.Show(this, "No ENC object files selected.", "Could not draw the ENC bin-file");
      }
      else
      {
        int num1 = 0;
        this.ShouldTerminate(false);
        this.ShowWait(true, "Drawing ENC binfiles . . . please wait", true, true);
        foreach (string file in files)
        {
          this.DoPendingEvents();
          if (this.bTerminate)
            break;
          // The file name after the last separator, minus ".ncvBin", is used only for messages
          // here. The readers derive the acronym the same way.
          int length = file.LastIndexOf(Path.DirectorySeparatorChar);
          string str = file.Substring(length + 1);
          if (str.Contains(".ncvBin"))
          {
            str = str.Replace(".ncvBin", "");
          }
          else
          {
            ClassErrors.Write("Error0292", nameof (FormMarinePlotter), string.Format(".NcvDrawEncBinFiles ... invalid file {0}", str));
            continue;
          }
          this.ShowWait(true, "Getting the ENC bin-file . . . please wait", true, true);
          // Each reader opens the file on its own. A null result, from a read error or a path
          // without a separator, becomes an empty list so drawing can go on.
          List<ClassMcgArea> objectAcronymAreaList = this.GetObjectAcronymAreaList(file, -1) ?? new List<ClassMcgArea>();
          List<ClassMcgLine> objectAcronymLineList = this.GetObjectAcronymLineList(file, -1) ?? new List<ClassMcgLine>();
          List<ClassMcgPoint> acronymPointList = this.GetObjectAcronymPointList(file, -1) ?? new List<ClassMcgPoint>();
          List<ClassMcgSounding> objectAcronymSoundingList = this.GetObjectAcronymSoundingList(file, -1) ?? new List<ClassMcgSounding>();
          this.ShowWait(true, string.Format("Drawing the ENC {0} bin-file {1} of {2} . . . please wait", str, ++num1, files.Length), true, true);
          Bitmap overlayClone = ClassBitmaps.GetOverlayClone();
          using (Graphics graphics = ClassDisplay.GetGraphics(overlayClone))
          {
            foreach (ClassMcgArea classMcgArea in objectAcronymAreaList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgArea.DrawArea(graphics, false, true, false, false);
            }
            foreach (ClassMcgLine classMcgLine in objectAcronymLineList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgLine.DrawLine(graphics, false, false, false);
            }
            foreach (ClassMcgPoint classMcgPoint in acronymPointList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgPoint.Draw(graphics, false, false);
            }
            foreach (ClassMcgSounding classMcgSounding in objectAcronymSoundingList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgSounding.Draw(graphics, false, false);
            }
          }
          this.SetImage(overlayClone, false);
        }
        this.ShowWait(false, "", true, true);
      }
    }

    /// <summary>
    /// Works like NcvDrawEncBinFiles but differs in one respect: this per-file loop pumps events
    /// without testing bTerminate. After a stop request each remaining file is still read, and only
    /// its drawing loops are skipped.
    /// </summary>
    public void NcvDrawMcgBinFiles(string[] files)
    {
      if (files.Length == 0)
      {
        MessageBox.Show(this, "No MCG object files selected.", "Could not draw the MCG bin-file");
      }
      else
      {
        int num1 = 0;
        this.ShouldTerminate(false);
        this.ShowWait(true, "Drawing MCG bin-files . . . please wait", true, true);
        foreach (string file in files)
        {
          this.DoPendingEvents();
          int length = file.LastIndexOf(Path.DirectorySeparatorChar);
          string str = file.Substring(length + 1);
          if (str.Contains(".ncvBin"))
          {
            str = str.Replace(".ncvBin", "");
          }
          else
          {
            ClassErrors.Write("Error0293", nameof (FormMarinePlotter), string.Format(".NcvDrawMcgBinFiles ... invalid file {0}", str));
            continue;
          }
          this.ShowWait(true, "Getting the MCG bin-file . . . please wait", true, true);
          List<ClassMcgArea> objectAcronymAreaList = this.GetObjectAcronymAreaList(file, -1) ?? new List<ClassMcgArea>();
          List<ClassMcgLine> objectAcronymLineList = this.GetObjectAcronymLineList(file, -1) ?? new List<ClassMcgLine>();
          List<ClassMcgPoint> acronymPointList = this.GetObjectAcronymPointList(file, -1) ?? new List<ClassMcgPoint>();
          List<ClassMcgSounding> objectAcronymSoundingList = this.GetObjectAcronymSoundingList(file, -1) ?? new List<ClassMcgSounding>();
          this.ShowWait(true, string.Format("Drawing the MCG {0} bin-file {1} of {2} . . . please wait", str, ++num1, files.Length), true, true);
          Bitmap overlayClone = ClassBitmaps.GetOverlayClone();
          using (Graphics graphics = ClassDisplay.GetGraphics(overlayClone))
          {
            foreach (ClassMcgArea classMcgArea in objectAcronymAreaList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgArea.DrawArea(graphics, false, true, false, false);
            }
            foreach (ClassMcgLine classMcgLine in objectAcronymLineList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgLine.DrawLine(graphics, false, false, false);
            }
            foreach (ClassMcgPoint classMcgPoint in acronymPointList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgPoint.Draw(graphics, false, false);
            }
            foreach (ClassMcgSounding classMcgSounding in objectAcronymSoundingList)
            {
              this.DoPendingEvents();
              if (this.bTerminate)
                break;
              classMcgSounding.Draw(graphics, false, false);
            }
          }
          this.SetImage(overlayClone, false);
        }
        this.ShowWait(false, "", true, true);
      }
    }

    /// <summary>
    /// Reads consecutive "Area" records from the file, tagging each with the acronym taken from the
    /// file name. A record is added only after its "nodesEnd" marker is read.
    /// </summary>
    public List<ClassMcgArea> GetObjectAcronymAreaList(string binFilename, int level)
    {
      List<ClassMcgArea> objectAcronymAreaList = new List<ClassMcgArea>();
      ClassMcgData clsMcgData = new ClassMcgData();
      string newValue = binFilename;
      int length = newValue.LastIndexOf(Path.DirectorySeparatorChar);
      // A path with no folder separator yields null rather than an empty list.
      if (length < 0)
        return null;
      string acronym = newValue.Substring(length + 1).Replace(".ncvBin", "");
      int num;
      // The name is cut just after the six letters "DEPARE", so "DEPARE_2" becomes "DEPARE" and
      // every numbered variant shares one selection entry.
      if ((num = acronym.IndexOf("DEPARE_")) > -1)
        acronym = acronym.Substring(0, num + 6);
      // An unselected acronym returns an empty list without opening the file.
      if (!ClassForms.formNcvTileCache.ncvScript.IsObjectSelected(acronym, "A", level))
        return objectAcronymAreaList;
      // File.Open sits outside the try, so a failure to open the file leaves this method as an
      // exception instead of a null result.
      using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(System.IO.File.Open(binFilename, FileMode.Open, FileAccess.Read, FileShare.Read)))
      {
        try
        {
          string str;
          // Any tag other than "Area" ends the loop and returns the areas collected so far.
          while ((str = binaryReader.ReadString()) == "Area")
          {
            uint currID = binaryReader.ReadUInt32();
            ClassMcgArea classMcgArea = new ClassMcgArea(clsMcgData, currID) {
              acronym = acronym
            };
            // When "attr" is missing the area is dropped, and the next string read is taken as the
            // next record tag.
            if ((str = binaryReader.ReadString()) != "attr")
            {
              ClassErrors.Write("Error0294", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... read expected \"attr\" not {0}\r\nFile: {1}", str, binFilename));
            }
            else
            {
              int num1 = binaryReader.ReadInt32();
              for (int index = 0; index < num1; ++index)
              {
                try
                {
                  ClassAttribute clsAtt = new ClassAttribute() {
                    code = binaryReader.ReadUInt32(),
                    acronym = binaryReader.ReadString(),
                    value = binaryReader.ReadString()
                  };
                  clsAtt.type = ClassAttributes.GetType(clsAtt.acronym);
                  // Attributes are keyed by the code narrowed to ushort. A repeated code replaces
                  // only the stored value, while the first acronym and type are kept.
                  if (!classMcgArea.attributes.ContainsKey((ushort) clsAtt.code))
                    classMcgArea.attributes.Add((ushort) clsAtt.code, clsAtt);
                  else
                    classMcgArea.attributes[(ushort) clsAtt.code].value = clsAtt.value;
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error0296", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... attr bad {0}\r\nFile: {1}\r\nError: {2}", str, binFilename, ex.Message));
                }
              }
              if ((str = binaryReader.ReadString()) != "attrEnd")
              {
                ClassErrors.Write("Error0297", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... read expected \"attrEnd\" not {0}\r\nFile: {1}", str, binFilename));
              }
              else if ((str = binaryReader.ReadString()) != "nodes")
              {
                ClassErrors.Write("Error0298", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... read expected \"nodes\" not {0}\r\nFile: {1}", str, binFilename));
              }
              else
              {
                // Each node is read as a uint ID and two doubles, in the order the ClassMcgNode
                // constructor takes them.
                int num2 = binaryReader.ReadInt32();
                for (int index = 0; index < num2; ++index)
                {
                  ClassMcgNode classMcgNode = new ClassMcgNode(clsMcgData, binaryReader.ReadUInt32(), binaryReader.ReadDouble(), binaryReader.ReadDouble());
                  classMcgArea.Add(classMcgNode);
                }
                if ((str = binaryReader.ReadString()) != "nodesEnd")
                  ClassErrors.Write("Error0299", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... read expected \"nodeEnd\" not {0}\r\nFile: {1}", str, binFilename));
                else
                  objectAcronymAreaList.Add(classMcgArea);
              }
            }
          }
        }
        catch (Exception ex)
        {
          // End of stream is the normal way to finish. The areas completed so far are returned,
          // and a record cut off mid-way is lost. Any other exception returns null.
          if (ex is EndOfStreamException)
            return objectAcronymAreaList;
          ClassErrors.Write("Error0300", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymAreaList ... read error\r\nFile: {0}", binFilename));
          return null;
        }
      }
      return objectAcronymAreaList;
    }

    /// <summary>
    /// Reads "Line" records using the same layout, markers and error handling as
    /// GetObjectAcronymAreaList, with selection type "L". The file name is used unchanged as the
    /// acronym, with no "DEPARE" trimming.
    /// </summary>
    public List<ClassMcgLine> GetObjectAcronymLineList(string binFilename, int level)
    {
      List<ClassMcgLine> objectAcronymLineList = new List<ClassMcgLine>();
      ClassMcgData clsMcgData = new ClassMcgData();
      string newValue = binFilename;
      int length = newValue.LastIndexOf(Path.DirectorySeparatorChar);
      if (length < 0)
        return null;
      string acronym = newValue.Substring(length + 1).Replace(".ncvBin", "");
      if (!ClassForms.formNcvTileCache.ncvScript.IsObjectSelected(acronym, "L", level))
        return objectAcronymLineList;
      using (System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(System.IO.File.Open(binFilename, FileMode.Open, FileAccess.Read, FileShare.Read)))
      {
        try
        {
          string str;
          while ((str = binaryReader.ReadString()) == "Line")
          {
            uint currID = binaryReader.ReadUInt32();
            ClassMcgLine classMcgLine = new ClassMcgLine(nameof (GetObjectAcronymLineList), clsMcgData, currID) {
              acronym = acronym
            };
            if ((str = binaryReader.ReadString()) != "attr")
            {
              ClassErrors.Write("Error0301", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... read expected \"attr\" not {0}\r\nFile: {1}", str, binFilename));
            }
            else
            {
              int num1 = binaryReader.ReadInt32();
              for (int index = 0; index < num1; ++index)
              {
                try
                {
                  ClassAttribute clsAtt = new ClassAttribute() {
                    code = binaryReader.ReadUInt32(),
                    acronym = binaryReader.ReadString(),
                    value = binaryReader.ReadString()
                  };
                  clsAtt.type = ClassAttributes.GetType(clsAtt.acronym);
                  // As with areas, a repeated attribute code keeps its first entry and replaces
                  // only the value.
                  if (!classMcgLine.attributes.ContainsKey((ushort) clsAtt.code))
                    classMcgLine.attributes.Add((ushort) clsAtt.code, clsAtt);
                  else
                    classMcgLine.attributes[(ushort) clsAtt.code].value = clsAtt.value;
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error0303", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... invalid attr code {0}\r\nFile: {1}\r\nError: {2}", str, binFilename, ex.Message));
                }
              }
              if ((str = binaryReader.ReadString()) != "attrEnd")
              {
                ClassErrors.Write("Error0304", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... read expected \"attrEnd\" not {0}\r\nFile: {1}", str, binFilename));
              }
              else if ((str = binaryReader.ReadString()) != "nodes")
              {
                ClassErrors.Write("Error0305", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... read expected \"nodes\" not {0}\r\nFile: {1}", str, binFilename));
              }
              else
              {
                int num2 = binaryReader.ReadInt32();
                for (int index = 0; index < num2; ++index)
                {
                  ClassMcgNode classMcgNode = new ClassMcgNode(clsMcgData, binaryReader.ReadUInt32(), binaryReader.ReadDouble(), binaryReader.ReadDouble());
                  classMcgLine.Add(classMcgNode);
                }
                // A line is added only after "nodesEnd" is read. Any other string logs the error
                // and drops that line.
                if ((str = binaryReader.ReadString()) != "nodesEnd")
                  ClassErrors.Write("Error0306", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... read expected \"nodeEnd\" not {0}\r\nFile: {1}", str, binFilename));
                else
                  objectAcronymLineList.Add(classMcgLine);
              }
            }
          }
        }
        catch (Exception ex)
        {
          // Reaching the end of the file returns the lines completed so far. Any other read error
          // returns null, which the drawing methods turn into an empty list.
          if (ex is EndOfStreamException)
            return objectAcronymLineList;
          ClassErrors.Write("Error0307", nameof (FormMarinePlotter), string.Format(".GetObjectAcronymLineList ... read error\r\nFile: {0}", binFilename));
          return null;
        }
      }
      return objectAcronymLineList;
    }
  }
}

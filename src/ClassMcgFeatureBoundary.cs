using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    /// <summary>
    /// Outer chart boundary kept as an ordered node list, closed by repeating the first node at the
    /// end.
    /// </summary>
    public class ClassMcgFeatureBoundary : ClassMcgFeature
    {
        /// <summary>
        /// Undo stack
        /// </summary>
        private readonly Stack<List<ClassMcgNode>> undoStack = new Stack<List<ClassMcgNode>>();

        /// <summary>
        /// Chart boundary node list
        /// </summary>
        public List<ClassMcgNode> Nodes = new List<ClassMcgNode>();

        /// <summary>
        /// Constructor, defines mcg
        /// </summary>
        /// <param name="mcg"></param>
        public ClassMcgFeatureBoundary(ClassMcgData mcg) :
            base(mcg)
        {
            className = nameof(ClassMcgFeatureBoundary);
        }
        /// <summary>
        /// True if lat & lon are within the boundary
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <param name="report">If true report the chart boundary is improperly defined if the lat & lon are outside it</param>
        /// <returns></returns>
#pragma warning disable IDE1006 // naming styles
        public bool PointInPolygon(double lat, double lon, bool report = false)
#pragma warning restore IDE1006 // naming styles
        {
            bool c = false;
            int i, j;
            int nvert = Nodes.Count;
            // Even-odd ray casting: each edge from node j to node i that straddles lat and lies
            // east of the point toggles c, so an odd crossing count means inside.
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                ClassMcgNode nodeI = Nodes[i];
                ClassMcgNode nodeJ = Nodes[j];
                // The straddle test comes first, so the division by (nodeJ.lat - nodeI.lat) only
                // runs when the two latitudes differ and never divides by zero.
                if (((nodeI.lat > lat) != (nodeJ.lat > lat)) && (lon < (nodeJ.lon - nodeI.lon) * (lat - nodeI.lat) / (nodeJ.lat - nodeI.lat) + nodeI.lon))
                {
                    c = !c;
                }
            }
            // Points on a boundary vertex can fall outside the ray test, so an exact vertex match
            // is accepted as inside before reporting.
            if (!c)
            {
                foreach (var node in Nodes)
                {
                    if (node.lat == lat && node.lon == lon)
                    {
                        return true;
                    }
                }
                if (report)
                {
                    ClassErrors.Write("Error1510", "ClassMcgBoundary", string.Format(".PointInPolygon: The location is outside the boundary at ({0:F6},{1:F6})", lat, lon));
                }
            }

            return c;
        }
        /// <summary>
        /// Boundary has nid
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
#pragma warning disable IDE1006 // naming styles
        public bool PolygonNode(uint nid)
#pragma warning restore IDE1006 // naming styles
        {
            foreach (var node in Nodes)
            {
                if (node.nid == nid)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Add a node to boundary. true if node found in mcg.
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
        public ClassMcgNode Add(uint nid)
        {
            ClassMcgNode node = mcg.Nodes.GetNode(nid);
            if (node == null)
            {
                return null;
            }
            // The snapshot is taken before the change so Undo restores the list as it was before
            // this node was added.
            PushData();
            Nodes.Add(node);
            return node;
        }
        /// <summary>
        /// Add a new boundary node to the mcg.Nodes and the boundary. true if its position can be calculated.
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public ClassMcgNode Add(double lat, double lon)
        {
            // An existing node at the position is appended to the boundary without an undo
            // snapshot.
            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);//If there is a node already there
            if (node != null)//Use it
            {
                Nodes.Add(node);
                return node;
            }
            // Unlike Add(uint), this path records no undo state.
            node = mcg.Nodes.AddNode(lat, lon, true);//else make a new one
            if (node != null)//if calculated position is OK
            {
                Nodes.Add(node);
            }
            return node;
        }
        /// <summary>
        /// Insert a node at the lat and lon provide it is in the boundary list
        /// </summary>
        /// <param name="afterNode">The existing node that will be before the new node</param>
        /// <param name="lat">latitude of new node</param>
        /// <param name="lon">longitude of new node</param>
        /// <param name="push">true to record for undo</param>
        public ClassMcgNode InsertAfter(ClassMcgNode afterNode, double lat, double lon, bool push = true)
        {
            if (afterNode == null)
            {
                return null;
            }

            int index = -1;
            int c = 0;
            foreach (ClassMcgNode beforeNode in Nodes)
            {
                if (beforeNode == afterNode)
                {
                    // index points just after afterNode; when afterNode is last, index equals
                    // Nodes.Count and the node is appended.
                    index = c + 1;
                    break;
                }
                ++c;
            }
            if (index < 0)
            {
                return null;
            }
            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);//If this is an existing node
            if (node == null)//add a new node
            {
                node = mcg.Nodes.AddNode(lat, lon, true);
            }
            if (node == null)
            {
                return null;
            }
            if (push)
            {
                PushData();
            }
            mcg.SetModified(true);
            if (index >= Nodes.Count)//advance beyond last item
            {
                Nodes.Add(node);
            }
            else
            {
                Nodes.Insert(index, node);
            }
            return node;
        }
        /// <summary>
        /// True if node exists and can be removed from the boundary before the first or last node if it is a closed chain
        /// </summary>
        /// <param name="node">node to remove</param>
        /// <returns></returns>
        public bool Remove(ClassMcgNode node)
        {
            return (node == null) ? false : Nodes.Remove(node);
        }
        /// <summary>
        /// Latitude of most northern boundary node
        /// </summary>
        /// <returns></returns>
        public double GetNorth()
        {
            // With no nodes each extent getter returns its starting sentinel, double.MinValue or
            // double.MaxValue, so callers must check for an empty boundary.
            double lat = double.MinValue;
            foreach (ClassMcgNode node in Nodes)
            {
                if (lat < node.lat)
                {
                    lat = node.lat;
                }
            }
            return lat;
        }
        /// <summary>
        /// Latitude of most southern boundary node
        /// </summary>
        /// <returns></returns>
        public double GetSouth()
        {
            double lat = double.MaxValue;
            foreach (ClassMcgNode node in Nodes)
            {
                if (lat > node.lat)
                {
                    lat = node.lat;
                }
            }
            return lat;
        }
        /// <summary>
        /// Longitude of most western boundary node
        /// </summary>
        /// <returns></returns>
        public double GetWest()
        {
            double lon = double.MaxValue;
            foreach (ClassMcgNode node in Nodes)
            {
                if (lon > node.lon)
                {
                    lon = node.lon;
                }
            }
            return lon;
        }
        /// <summary>
        /// Longitude of most eastern boundary node
        /// </summary>
        /// <returns></returns>
        public double GetEast()
        {
            double lon = double.MinValue;
            foreach (ClassMcgNode node in Nodes)
            {
                if (lon < node.lon)
                {
                    lon = node.lon;
                }
            }
            return lon;
        }
        /// <summary>
        /// True if boundary has not been closed and At least 4 nodes are defined
        /// </summary>
        /// <returns></returns>
        public bool CanClose()
        {
            // Four or more distinct nodes are required; with the closing repeat that gives the
            // five entries IsClosed needs.
            return !IsClosed() && Nodes.Count > 3;
        }
        /// <summary>
        /// Connect start to end if not already connected
        /// </summary>
        public void ClosePath()
        {
            if (IsClosed())
            {
                return;
            }
            // Needs at least four nodes before the start node is repeated, matching CanClose; the
            // appended node is the same object as Nodes[0].
            if (Nodes.Count - 1 < 3)
            {
                return;
            }
            Nodes.Add(Nodes[0]);
        }
        /// <summary>
        /// Record the boundary for undo
        /// </summary>
        public void PushData()
        {
            // With the editor's "None" option checked no snapshot is taken, so the change cannot
            // be undone.
            if (ClassForms.formMcgEditor.buttonNone.Checked)
            {
                return;
            }

            // The list is copied so later edits to Nodes do not alter the stored snapshot; the
            // node objects themselves are shared.
            List<ClassMcgNode> nodes = new List<ClassMcgNode>();
            foreach (var node in Nodes)
            {
                nodes.Add(node);
            }
            undoStack.Push(nodes);
        }
        /// <summary>
        /// Clear the undo stack
        /// </summary>
        public void ClearUndo()
        {
            undoStack.Clear();
        }
        /// <summary>
        /// Undo count
        /// </summary>
        /// <returns></returns>
        public int UndoCount()
        {
            return undoStack.Count;
        }
        /// <summary>
        /// Whether undo stack has content
        /// </summary>
        /// <returns></returns>
        public bool CanUndo()
        {
            return undoStack.Count > 0;
        }
        /// <summary>
        /// Clear undo stack and nodes
        /// </summary>
        public void Clear()
        {
            undoStack.Clear();
            Nodes.Clear();
        }
        /// <summary>
        /// Clear the nodes and replace them with the contents of the pop of the undo stack
        /// </summary>
        public void Undo()
        {
            // Throws if the stack is empty; callers should check CanUndo first.
            Nodes.Clear();
            var nodes = undoStack.Pop();
            foreach (var node in nodes)
            {
                Nodes.Add(node);
            }
        }
        /// <summary>
        /// Provide feature information for display in popup information
        /// </summary>
        /// <returns></returns>
        public string GetFeatureInformation()
        {
            return "MCG: " + mcg.GetChartName() + "\r\n" +
                "Boundary";
        }
        /// <summary>
        /// Select node within the rectangle represented by x & y
        /// </summary>
        /// <param name="MP"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="W"></param>
        /// <param name="H"></param>
        /// <returns></returns>
        public ClassMcgNode SelectNode(ClassMercatorProjection MP, int x, int y, int W, int H)
        {
            // Builds a 12-pixel square centred on the click, e.g. y=100 gives latitudes for rows
            // 94 and 106; the first node inside in list order is returned.
            double north = MP.GetLatFromY(y - 6, H);
            double west = MP.GetLonFromX(x - 6, W);
            double south = MP.GetLatFromY(y + 6, H);
            double east = MP.GetLonFromX(x + 6, W);

            foreach (var node in Nodes)
            {
                if (node.lat <= north && node.lat >= south && node.lon >= west && node.lon <= east)
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// Insert a new node in the chart boundary if provided node exists, lat & lon are unique, the current node is found & it is not the first
        /// </summary>
        /// <param name="beforeNode">current node defined to insert new node after it</param>
        /// <param name="lat">new node latitude</param>
        /// <param name="lon">new node longitude</param>
        /// <param name="boundary">true if this is a boundary node</param>
        /// <returns></returns>
        public ClassMcgNode Insert(ClassMcgNode beforeNode, double lat, double lon, bool boundary = true)
        {
            int index = -1;
            int c = 0;
            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
            if (node == null)
            {
                node = mcg.Nodes.AddNode(lat, lon, boundary);
            }
            if (beforeNode != null && node != null)
            {
                foreach (ClassMcgNode line in Nodes)
                {
                    // index stays at the position of beforeNode so the new node goes in front of
                    // it; if beforeNode is not found index stays -1 and null is returned.
                    if (line is ClassMcgNode curnode && curnode == beforeNode)
                    {
                        index = c;
                        break;
                    }
                    ++c;
                }
                // Inserting before the first node would change the start that closure relies on,
                // so it is refused; the node may already have been added to mcg.Nodes.
                if (index <= 0)//Can't insert before *start* of boundary
                {
                    return null;
                }
                PushData();
                mcg.SetModified(true);
                Nodes.Insert(index, node);
                return node;
            }
            return node;
        }
        /// <summary>
        /// Test whether point is in boundary polygon
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
#pragma warning disable IDE1006 // naming styles
        public bool PointInArea(double lat, double lon)
#pragma warning restore IDE1006 // naming styles
        {
            bool c = false;
            int i, j;
            int nvert = Nodes.Count;
            for (i = 0, j = nvert - 1; i < nvert; j = i++)
            {
                ClassMcgNode nodeI = Nodes[i];
                ClassMcgNode nodeJ = Nodes[j];
                if (((nodeI.lat > lat) != (nodeJ.lat > lat)) && (lon < (nodeJ.lon - nodeI.lon) * (lat - nodeI.lat) / (nodeJ.lat - nodeI.lat) + nodeI.lon))
                {
                    c = !c;
                }
            }
            return c;
        }
        /// <summary>
        /// Calculate polygon area
        /// </summary>
        /// <returns></returns>
        public double CalculateArea()
        {
            if (Nodes.Count == 0)
            {
                return 0;
            }

            double area = 0;
            double answer1 = 0;
            double answer2 = 0;

            // Shoelace formula with lon as x and lat as y; the result is negated so a clockwise
            // list gives a positive area. E.g. (0,0),(0,1),(1,1),(1,0) in lon,lat gives +1.
            ClassMcgNode p1 = Nodes[0];
            if (p1 == null)
            {
                return double.NaN;
            }

            double x1 = p1.lon;
            double y1 = p1.lat;
            double x2 = 0;
            double y2 = 0;

            for (int i = 1; i < Nodes.Count; i++)
            {
                ClassMcgNode p2 = Nodes[i];
                if (p2 == null)
                {
                    return double.NaN;
                }
                x2 = p2.lon;
                y2 = p2.lat;

                answer1 += x1 * y2;
                answer2 += x2 * y1;

                x1 = x2;
                y1 = y2;
            }

            // Adds the edge from the last node back to the first; for a closed list that edge has
            // zero length and changes nothing.
            answer1 += x2 * p1.lat; //Adding last point since we are wrapping around the shape.
            answer2 += p1.lon * y2;

            area += (-(answer1 - answer2) / 2);

            return area;
        }

        /// <summary>
        /// Get a rectangle that bounds the boundary
        /// </summary>
        /// <returns></returns>
        public ClassRectangleLatLon GetRectangle()
        {
            if (Nodes.Count == 0)
            {
                return null;
            }

            double north = double.MinValue;
            double west = double.MaxValue;
            double south = double.MaxValue;
            double east = double.MinValue;

            foreach (var node in Nodes)
            {
                if (north < node.lat) { north = node.lat; }
                if (south > node.lat) { south = node.lat; }
                if (west > node.lon) { west = node.lon; }
                if (east < node.lon) { east = node.lon; }
            }
            ClassRectangleLatLon rect = new ClassRectangleLatLon(north, west, south, east);
            if (rect.Valid())
            {
                return rect;
            }
            ClassErrors.Write("Error2239", "ClassMcgBoundary", string.Format("Invalid rectangle ({0:F6},{1:F6})NW ({2},{3})SE", north, west, south, east));
            return null;

        }
        /// <summary>
        /// True if node is the lat and lon represents a node in the boundary
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public bool Contains(double lat, double lon)
        {
            // Rounds the query to the stored coordinate precision so exact equality with node
            // positions can match.
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            foreach (var node in Nodes)
            {
                if (lat == node.lat && lon == node.lon)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True if node in boundary list
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool Contains(ClassMcgNode node)
        {
            foreach (var n in Nodes)
            {
                if (n == node)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True if first and last nodes are the same
        /// </summary>
        /// <returns></returns>
        public bool IsClosed()
        {
            // Requires at least five entries, four distinct nodes plus the repeated start, before
            // comparing first and last by reference.
            int c = Nodes.Count - 1;
            if (c < 4)
            {
                return false;
            }
            return Nodes[0] == Nodes[c];
        }
        /// <summary>
        /// True if first and last point are the same, there are least 5 points and boundary area is greater than zero.
        /// </summary>
        /// <returns></returns>
        public bool Defined()
        {
            if (!IsClosed())
            {
                return false;
            }
            double area = CalculateArea();
            // A negative area means anti-clockwise order; the list is reversed in place so later
            // callers see clockwise order.
            if (area < 0)//Order is anti-clockwise, therefore reverse the points
            {
                List<ClassMcgNode> nodes = new List<ClassMcgNode>();
                for (int i = Nodes.Count - 1; -1 < i; --i)
                {
                    nodes.Add(Nodes[i]);
                }
                Nodes = nodes;
                area = CalculateArea();
            }
            // The threshold rejects degenerate outlines whose area is effectively zero in square
            // degrees.
            return area > 0.000001f;
        }

        /// <summary>
        /// Draw only the chart boundary nodes
        /// </summary>
        public void DrawNodes()
        {
            Bitmap image = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(image))
            {
                foreach (ClassMcgNode node in Nodes)
                {
                    node.Draw(g, false);
                }
                ClassForms.formMarinePlotter.SetImage(image, false);
            }
        }
        /// <summary>
        /// Draw the chart boundary nodes and chains with an orange single pixel line
        /// </summary>
        public void Draw()
        {
            Bitmap image = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(image))
            {
                // Returns inside the using block, so the Graphics is disposed but the cloned image
                // is not shown.
                if (Nodes.Count == 0)
                {
                    return;
                }

                float x0 = ClassForms.formMarinePlotter.GetXfromLon(Nodes[0].lon);
                float y0 = ClassForms.formMarinePlotter.GetYfromLat(Nodes[0].lat);

                // Node 0 is not drawn as a node, only as the start of the first line; for a closed
                // boundary it is drawn as the last entry.
                for (int i = 1; i < Nodes.Count; ++i)
                {
                    Nodes[i].Draw(g, false);
                    float x1 = ClassForms.formMarinePlotter.GetXfromLon(Nodes[i].lon);
                    float y1 = ClassForms.formMarinePlotter.GetYfromLat(Nodes[i].lat);
                    g.DrawLine(Pens.Orange, x0, y0, x1, y1);
                    x0 = x1;
                    y0 = y1;
                }
                ClassForms.formMarinePlotter.SetImage(image, false);
            }
        }
    }
}

/*
 * Holds a chart's depth soundings and the nodes they sit on, and draws and edits them.
 * ClassMcgNodes keeps every node of one MCG in two indexes, by identifier and by a rounded lat/lon
 * text key, and hands out new identifiers from a running counter. ClassMcgNode changes its own
 * position only through that collection, which re-keys it, and shares the collection's single undo
 * stack of positions. Each ClassMcgSounding points at one node and draws itself from that node's
 * current position. ClassMcgFeatureSoundings keeps the soundings in a list, tracks one selected
 * node for delete and copy, and keeps a copied depth for paste.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace MarinePlotter
{
    /// <summary>
    /// One sounding: a depth tied to a shared node, so moving the node moves the sounding; its
    /// feature id is the node id.
    /// </summary>
    public class ClassMcgSounding:ClassMcgFeature
    {
        /// <summary>
        /// A single symbol object reused by every call to Draw; its depth and position are
        /// overwritten just before each draw.
        /// </summary>
        private readonly ClassSG3D          sg3d = new ClassSG3D();
        public float                        depth = float.NaN;     // Used for SOUNDG sg3d class
        public ClassSymbol                  symbol;
        public ClassMcgNode                 node;

        public ClassMcgSounding(ClassMcgData mcg, ClassMcgNode node, float depth = float.NaN) : base(mcg)
        {
            acronym       = "SOUNDG";
            symbol        = null;
            fid           = node.nid;
            this.depth    = depth;
            this.node     = node;
        }

        /// <summary>
        /// With addName true the chart name line comes first; otherwise only the sounding line is
        /// returned. For fid 42 and depth 12.345 the sounding line reads "Sounding 42 Depth 12.3
        /// meters", since F1 rounds to one decimal.
        /// </summary>
        public String GetFeatureInformation(bool addName=true)
        {
            string information = ("MCG: " + mcg.GetChartName() + "\r\n");
            if (addName == true)
            {
                information += string.Format("Sounding {0} Depth {1:F1} meters\r\n", fid, depth);
                return information;
            }
            information = string.Format("Sounding {0} Depth {1:F1} meters\r\n", fid, depth);
            return information;
        }

        /// <summary>
        /// Both the global soundings switch and the display filter's depth test must pass; the
        /// node's current position is copied into the shared symbol each time, so a moved node
        /// draws at its new place.
        /// </summary>
        public void Draw(Graphics g, bool highlight = false, bool selected = false)
        {
            if (ClassDisplay.bDrawSoundings == false)
                return;

            if (ClassForms.formObjectDisplayFilter.CanDraw(depth) == false)
                return;

            sg3d.depth = depth;
            sg3d.lat   = node.lat;
            sg3d.lon   = node.lon;

            sg3d.Draw(g, highlight, selected);
            sg3d.DrawDepth(g);
        }   //Draw

        /// <summary>
        /// Marks the sounding with two rings in the given colour token, centred on the node's pixel
        /// position. Points outside the plot's client area are skipped; edge pixels still count as
        /// inside.
        /// </summary>
        public void Draw(Graphics g, string colorToken)
        {
            FormMarinePlotter FM = ClassForms.formMarinePlotter;
            PictureBox plot = FM.plot;
            // Pixel positions come from the plotter's map projection at the plot's current client
            // size, truncated to whole pixels by the int cast.
            int x = (int) FM.MP.GetXfromLon(node.lon, plot.ClientRectangle.Width);
            int y = (int) FM.MP.GetYfromLat(node.lat, plot.ClientRectangle.Height);
            if ((x < 0) || (x > plot.ClientRectangle.Width))
            {
                return;
            }
            if ((y < 0) || (y > plot.ClientRectangle.Height))
            {
                return;
            }
            using (Pen pen = new Pen(ClassColors.Colors.GetColor(colorToken), 2))
            {
                try
                {
                    // A 5-pixel dot-ring and a 20-pixel ring, both offset so their centres fall on
                    // (x, y).
                    g.DrawEllipse(pen, x-2, y-2, 5, 5);
                    g.DrawEllipse(pen, x-10, y-10, 20, 20);
                }
                catch (Exception e)
                {
                    Console.WriteLine("ClassMcgSoundings.Draw ... {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// True when the node's pixel position lies within 0..W and 0..H, edges included; for W =
        /// 800, x = 800 is visible and x = 800.5 is not.
        /// </summary>
        public bool IsVisible(int W, int H)
        {
            FormMarinePlotter FM = ClassForms.formMarinePlotter;
            float x = FM.GetXfromLon(node.lon);
            float y = FM.GetYfromLat(node.lat);
            if (x < 0)
                return false;
            if (y < 0)
                return false;
            if (x > W)
                return false;
            if (y > H)
                return false;
            return true;
        }
    }   //class ClassMcgSounding

    /// <summary>
    /// The collection of soundings for one MCG. It has no undo of its own: the undo members report
    /// nothing to undo and do nothing.
    /// </summary>
    public class ClassMcgFeatureSoundings: ClassMcgFeature
    {
        public List<ClassMcgSounding> list = new List<ClassMcgSounding>();
        /// <summary>
        /// Set by Select and used by Delete and Copy; it holds the node, not the sounding, and is
        /// compared by reference.
        /// </summary>
        private ClassMcgNode selectedNode;                                  // Node SOUNDG is near.

        /// <summary>
        /// Collection-wide minimum scale, stored by SetMinScale.
        /// </summary>
        public uint SCAMIN;                                                 // Sounding min scale

        /// <summary>
        /// Depth kept by Copy for Paste; NaN means nothing has been copied.
        /// </summary>
        private float depthCopy = float.NaN;

        public ClassMcgFeatureSoundings(ClassMcgData mcg): base(mcg)
        {
            acronym = "SOUNDG";
        }

        public void Clear()
        {
            selectedNode = null;
            list.Clear();
        }

        public void PushData()
        {
            // ***** DO NOT write to undo stack
        }

        /// <summary>
        /// Adds a sounding for an existing node id. An unknown id is logged and rejected with
        /// false. This overload does not check whether the node already has a sounding.
        /// </summary>
        public bool Add(uint nid, float depth)
        {
            ClassMcgNode node = mcg.Nodes.GetNode(nid);
            if (node == null)
            {
                ClassErrors.Write("Error1698","ClassMcgSoundings", string.Format(".Add ... Sounding reference to undefined node {0}", nid));
                return false;
            }

            ClassMcgSounding sounding = new ClassMcgSounding(mcg, node, depth);
            list.Add(sounding);
            return true;
        }

        /// <summary>
        /// A sounding on a node id already in the list is not added. The call still returns true,
        /// so callers cannot tell a skip from an add.
        /// </summary>
        public bool Add(ClassMcgSounding sounding)
        {
            foreach (ClassMcgSounding SF in list)
            {
                if (SF.node.nid == sounding.node.nid)
                    return true;
            }
            if (list.Contains(sounding) == false)
                list.Add(sounding);
            return true;
        }

        /// <summary>
        /// Places a sounding at a map position, reusing or creating the node there. A position
        /// outside the MCG boundary gives null. A sounding already at the exact position is
        /// returned unchanged, keeping its old depth.
        /// </summary>
        public ClassMcgSounding Add(double lat, double lon, float depth)
        {
            // MCG is not allowed for "duplicate" sounding locations!

            if (mcg.Boundary.PointInPolygon(lat, lon, true) == false)
                return null;

            // Exact comparison against the node coordinates, so the position must match the
            // stored, precision-rounded values to be found.
            ClassMcgSounding node = FindSounding(lat, lon);
            if (node != null)
                return node;    // Already has a sounding

            // An MCG node is required for the sounding

            ClassMcgNode mcgNode = mcg.Nodes.GetNode(lat, lon);
            // The node lookup rounds the position first. When no node is there, one is created
            // with the next free id and a sounding is built on it.
            if (mcgNode == null)        // nope - Add one
            {
                mcgNode = mcg.Nodes.AddNode(lat, lon);
                node = new ClassMcgSounding(mcg, mcgNode, depth);
                list.Add(node);
                return node;
            }

            // A node exists
            node = new ClassMcgSounding(mcg, mcgNode, depth);
            list.Add(node);
            return node;
        }

        /// <summary>
        /// Removes the sounding on the selected node and clears the selection; false if nothing is
        /// selected or no sounding uses that node.
        /// </summary>
        public bool Delete()
        {
            // Occupies a grid location. Do not push to Undo.

            if (selectedNode == null)
                return false;

            foreach (ClassMcgSounding F in list)
            {
                if (F.node == selectedNode)
                {
                    selectedNode = null;
                    // Returning right after Remove matters: continuing the foreach after changing
                    // the list would throw an InvalidOperationException.
                    list.Remove(F);
                    // Do not remove node. We are sharing
                    // with other lines/soundings/etc.
                    return true;
                }
            }
            return false;
        }

        public bool CanUndo()
        {
            return false;
        }

        public void Undo()
        {
            return;
        }

        /// <summary>
        /// Keeps only the depth of the selected sounding, so Paste can create a new sounding with
        /// that depth at another position.
        /// </summary>
        public bool Copy()
        {
            // Copy just the depth value
            if (selectedNode == null)
                return false;

            foreach (ClassMcgSounding F in list)
            {
                if (F.node == selectedNode)
                {
                    depthCopy = F.depth;
                    return true;
                }
            }
            return false;
        }

        public bool CanPaste()
        {
            // Equals is used rather than ==, because NaN == NaN is false while Single.Equals
            // treats two NaNs as equal.
            return !depthCopy.Equals(float.NaN);
        }

        /// <summary>
        /// Creates a sounding with the copied depth at a position inside the boundary. It reuses a
        /// node found there or adds one. A node that already carries a sounding makes the call
        /// fail, so one node never gets two soundings this way.
        /// </summary>
        public bool Paste(double lat, double lon)
        {
            // Does not push to Undo

            if (depthCopy.Equals(float.NaN))
                return false;

            if (mcg.Boundary.PointInPolygon(lat, lon, true) == false)
                return false;

            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
            if (node == null)
                node = mcg.Nodes.AddNode(lat, lon);
            else if (Contains(node))
                return false;

            Add(node.nid, depthCopy);

            return true;
        }

        /// <summary>
        /// Returns the first sounding, in list order, whose node lies in the box; the bounds are
        /// inclusive and soundings without a node are skipped. A box with north 10.5, south 10.4,
        /// west 20.1, east 20.2 matches a node at (10.45, 20.15).
        /// </summary>
        public ClassMcgSounding FindSounding(double north, double west, double south, double east)
        {
            // block search to nodes w/i the block specified.

            foreach (ClassMcgSounding F in list)
            {
                if (F.node != null)
                {
                    ClassMcgNode node = F.node;
                    if ((south <= node.lat) && (node.lat <= north))
                    {
                        if ((west <= node.lon) && (node.lon <= east))
                        {
                            return F;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Matches only on exact lat and lon equality, with no tolerance.
        /// </summary>
        public ClassMcgSounding FindSounding(double lat, double lon)
        {
            // Used to insure we do not load "duplicate" sounding locations within an MCG

            foreach (ClassMcgSounding F in list)
            {
                if ((lat == F.node.lat) && (lon == F.node.lon))
                {
                    return F;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same inclusive box test as FindSounding and stores the first hit's node. A miss
        /// returns false but keeps any earlier selection.
        /// </summary>
        public bool Select(double north, double west, double south, double east)
        {
            foreach (ClassMcgSounding F in list)
            {
                if (F.node != null)
                {
                    ClassMcgNode node = F.node;
                    if ((south <= node.lat) && (node.lat <= north))
                    {
                        if ((west <= node.lon) && (node.lon <= east))
                        {
                            selectedNode = F.node;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public bool Selected()
        {
            return (selectedNode != null);
        }

        /// <summary>
        /// Compares by reference, so a different node object at the same position does not count.
        /// </summary>
        public bool Contains(ClassMcgNode node)
        {
            // Determines if a sounding references node

            foreach (ClassMcgSounding F in list)
            {
                if (F.node == node)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Exact coordinate match against each sounding's node.
        /// </summary>
        public bool Contains(double lat, double lon)
        {
            // Determines if a sounding references node

            foreach (ClassMcgSounding F in list)
            {
                if ((F.node.lat == lat) && (F.node.lon == lon))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws this MCG's soundings that fall inside the current plot rectangle, edges included.
        /// Nothing is drawn below plotter scale 10 or when soundings are switched off. The
        /// terminate flag is checked before each sounding so a long redraw can stop early. Each
        /// sounding's SCAMIN attributes decide whether it is drawn.
        /// </summary>
        public void DrawMcgSoundings(Graphics g)
        {
            // Do not draw soundings if display check is disabled
            if (ClassDisplay.bDrawSoundings == false)
                return;

            if (ClassForms.formMarinePlotter.MP.GetScale() < 10f)
                return;                   // Scale is not yet large enough to display

            ClassRectangleLatLon rect = ClassForms.formMarinePlotter.GetPlotRectangle();

            foreach (ClassMcgSounding sg3d in list)
            {
                if (ClassDisplay.terminate == true)
                    return;

                if (sg3d.node.lat > rect.North) continue;
                if (sg3d.node.lat < rect.South) continue;
                if (sg3d.node.lon < rect.West ) continue;
                if (sg3d.node.lon > rect.East ) continue;

                if (ClassDisplay.NotSCAMIN(sg3d.attributes) == true)
                    sg3d.Draw(g);
            }
        }

        /// <summary>
        /// Draws the soundings of every loaded MCG. It has no scale test and no rectangle culling
        /// here; each sounding's own Draw still applies the display filter.
        /// </summary>
        public static void DrawSoundings(Graphics g)
        {
            if (ClassDisplay.bDrawSoundings == false)
                return;

            foreach (ClassMcgData MCG in ClassMCG.McgList)
            {
                foreach (ClassMcgSounding sg3d in MCG.Soundings.list)
                {
                    if (ClassDisplay.NotSCAMIN(sg3d.attributes) == true)
                        sg3d.Draw(g);
                }
            }
        }

        public int UndoCount()
        {
            return 0;
        }

        public void ClearUndo()
        {
            return;
        }

        /// <summary>
        /// Summary for the collection as a whole: the chart name, the word "Sounding", then the
        /// SOUNDG object title, or an empty line when that object is not found.
        /// </summary>
        public string GetFeatureInformation()
        {
            string description = "";
            string information = ("MCG: " + mcg.GetChartName() + "\r\nSounding");
            ClassObject objSG3D = ClassObjects.FindObject("SOUNDG");
            if (objSG3D != null)
                description = objSG3D.title;
            information += string.Format("\r\n{0}", description);
            return information;
        }

        /// <summary>
        /// Removes any per-sounding SCAMIN attribute from every sounding, then stores the value
        /// once for the collection. With an empty list only the stored value changes.
        /// </summary>
        public void SetMinScale(uint value)
        {
            foreach(ClassMcgSounding sounding in list)
            {
                UInt16 code = (UInt16)ClassAttributes.GetCode("SCAMIN");
                if (sounding.attributes.ContainsKey(code))
                    sounding.attributes.Remove(code);
            }
            SCAMIN = value;
        }

    }   // ClassMcgFeatureSoundings class

    /// <summary>
    /// Empty base type that node objects derive from.
    /// </summary>
    public class ClassMcgLineItem
    {
        public ClassMcgLineItem()
        {
        }
    }   // ClassMcgLineItem

    /// <summary>
    /// A point in one MCG, with an id and a rounded position. Its moves go through the owning node
    /// collection so the lat/lon index stays current.
    /// </summary>
    public class ClassMcgNode : ClassMcgLineItem
    {
        /// <summary>
        /// Needed for the node collection, the coverage limits, the modified flag and the chart
        /// name.
        /// </summary>
        private readonly ClassMcgData mcg;      // My MCG - Need so I can PushData()

        public uint nid;
        public double lat = double.NaN;
        public double lon = double.NaN;

        /// <summary>
        /// Loading path: the file's id is kept, and the collection's id counter is raised to at
        /// least this id so later automatic ids cannot reuse it.
        /// </summary>
        public ClassMcgNode(ClassMcgData mcg, uint nid, double lat, double lon)
        {
            // Used when loading from MCG File
            mcg.Nodes.UpdateNextNodeIdentifier(nid);
            this.lat = ClassCoordinate.SetPrecision(lat);
            this.lon = ClassCoordinate.SetPrecision(lon);
            this.mcg = mcg;
            this.nid = nid;
        }

        /// <summary>
        /// New-node path: the id is drawn from the collection's counter. Coordinates are rounded so
        /// key lookups and equality tests agree with stored values.
        /// </summary>
        public ClassMcgNode(ClassMcgData mcg, double lat, double lon)
        {
            this.lat = ClassCoordinate.SetPrecision(lat);
            this.lon = ClassCoordinate.SetPrecision(lon);
            this.mcg = mcg;
            nid = mcg.Nodes.GetNextNodeIdentifier();
        }

        public string GetFeatureInformation()
        {
            string information = ("MCG: " + mcg.GetChartName() + "\r\n");
            information += string.Format("Node {0}", nid);
            information += mcg.GetNodeUserDescriptions(this);
            return information;
        }

        /// <summary>
        /// Saves the node's current position on the MCG's shared undo stack; the stack holds
        /// positions only, not node ids.
        /// </summary>
        public void PushData()
        {
            mcg.Nodes.Push(lat, lon);
        }

        /// <summary>
        /// Moves only the latitude and keeps the current longitude. A node already at the supplied
        /// full (lat, lon) blocks the move. Success marks the MCG modified.
        /// </summary>
        public bool MoveLat(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            if (mcg.Nodes.Exists(lat, lon))
                return false;
            if ((lat == this.lat) && (lon == this.lon))
                return true;
            mcg.Nodes.Move(nid, lat, this.lon);
            mcg.SetModified(true);
            return true;
        }

        /// <summary>
        /// Moves only the longitude and keeps the current latitude, with the same blocking test on
        /// the supplied full position.
        /// </summary>
        public bool MoveLon(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            if (mcg.Nodes.Exists(lat, lon))
                return false;
            if ((lat == this.lat) && (lon == this.lon))
                return true;
            mcg.Nodes.Move(nid, this.lat, lon);
            mcg.SetModified(true);
            return true;
        }

        /// <summary>
        /// Snaps a drag to a 45-degree diagonal. Each axis moves by the full drag distance dz, in
        /// the drag's direction. From (10, 20) to (10.3, 20.4): dx 0.4, dy 0.3, dz 0.5, so the node
        /// goes to (10.5, 20.5); a purely horizontal drag still moves the latitude up by dz.
        /// </summary>
        public bool Move45(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            if (mcg.Nodes.Exists(lat, lon))
                return false;
            if ((lat == this.lat) && (lon == this.lon))
                return true;
            double dx = lon - this.lon;
            double dy = lat - this.lat;
            double dz = Math.Sqrt(dx * dx + dy * dy);
            if (dx < 0)
                lon = this.lon - dz;
            else
                lon = this.lon + dz;
            if (dy < 0)
                lat = this.lat - dz;
            else
                lat = this.lat + dz;
            // The snapped position is not rounded here; the collection's Move rounds it when
            // storing.
            mcg.Nodes.Move(nid, lat, lon);
            mcg.SetModified(true);
            return true;
        }

        /// <summary>
        /// Free move. The move is refused only when a different node already occupies the rounded
        /// target; finding this node itself there lets it continue. A target equal to the current
        /// position succeeds without marking the MCG modified.
        /// </summary>
        public bool Move(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            if (mcg.Nodes.Exists(lat, lon))
            {
                ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
                if (node != null)
                    if (node != this)
                        return false;
            }
            if ((lat == this.lat) && (lon == this.lon))
                return true;
            mcg.Nodes.Move(nid, lat, lon);
            mcg.SetModified(true);
            return true;
        }

        /// <summary>
        /// Clamps a latitude into the MCG coverage; with North 45, an input of 45.2 returns 45.
        /// </summary>
        public double LimitLat(double lat)
        {
            if (lat > mcg.coverage.North)
                return mcg.coverage.North;
            if (lat < mcg.coverage.South)
                return mcg.coverage.South;
            return lat;
        }

        /// <summary>
        /// Clamps a longitude into the coverage's west..east range.
        /// </summary>
        public double LimitLon(double lon)
        {
            if (lon < mcg.coverage.West)
                return mcg.coverage.West;
            if (lon > mcg.coverage.East)
                return mcg.coverage.East;
            return lon;
        }

        public List<string> GetDescription()
        {
            // The list starts with one entry, so the count test below is true and the second line
            // is appended on each call.
            List<string> desc = new List<string> { string.Format("MCG node\r\nnid {0}", nid) };

            if (desc.Count == 1)
                desc.Add("is not used!");
            return desc;
        }

        /// <summary>
        /// A 12-pixel ring centred on the node, drawn with no check that the node is on screen.
        /// </summary>
        public void Highlight(Graphics g)
        {
            FormMarinePlotter FM = ClassForms.formMarinePlotter;
            float x = FM.GetXfromLon(lon);
            float y = FM.GetYfromLat(lat);
            using (Pen pen = new Pen(ClassColors.Colors.GetColor("UINFO"), 2))
            {
                g.DrawEllipse(pen, x - 6, y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Draws at caller-supplied pixel coordinates: a 4-pixel white dot, then either an 8-pixel
        /// red ring when flag is set or a 4-pixel ring.
        /// </summary>
        public void Draw(Graphics g, float x, float y, bool flag = false)
        {
            using (Brush sb = new SolidBrush(ClassColors.Colors.GetColor("CHWHT")))
            {
                using (Pen ob = new Pen(ClassColors.Colors.GetColor("UINFO"), 2))
                {
                    using (Pen sr = new Pen(ClassColors.Colors.GetColor("CHRED"), 3))
                    {
                        g.FillEllipse(sb, x - 2, y - 2, 4, 4);
                        if (flag)
                            g.DrawEllipse(sr, x - 4, y - 4, 8, 8);
                        else
                            g.DrawEllipse(ob, x - 2, y - 2, 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Converts the node to plot pixels and returns when it falls outside the plot's client
        /// area, edges included as inside. Otherwise it draws an 8-pixel white dot with the red
        /// ring or a small ring.
        /// </summary>
        public void Draw(Graphics g, bool flag = false)
        {
            // if flag is true draw a red circle

            FormMarinePlotter FM = ClassForms.formMarinePlotter;
            float x = FM.GetXfromLon(lon);
            float y = FM.GetYfromLat(lat);
            if (x < 0)
                return;
            if (x > FM.plot.ClientRectangle.Width)
                return;
            if (y < 0)
                return;
            if (y > FM.plot.ClientRectangle.Height)
                return;

            using (Brush sb = new SolidBrush(ClassColors.Colors.GetColor("CHWHT")))
            {
                using (Pen ob = new Pen(ClassColors.Colors.GetColor("UINFO"), 2))
                {
                    using (Pen sr = new Pen(ClassColors.Colors.GetColor("CHRED"), 3))
                    {
                        g.FillEllipse(sb, x - 4, y - 4, 8, 8);
                        if (flag)
                            g.DrawEllipse(sr, x - 4, y - 4, 8, 8);
                        else
                            g.DrawEllipse(ob, x - 2, y - 2, 4, 4);
                    }
                }
            }
        }

        /// <summary>
        /// Two filled circles, a 6-pixel white one under a 4-pixel one, giving a solid marker with
        /// a light rim.
        /// </summary>
        public void Fill(Graphics g)
        {
            FormMarinePlotter FM = ClassForms.formMarinePlotter;
            float x = FM.GetXfromLon(lon);
            float y = FM.GetYfromLat(lat);
            using (Brush sb = new SolidBrush(ClassColors.Colors.GetColor("CHWHT")))
            {
                using (Brush ob = new SolidBrush(ClassColors.Colors.GetColor("UINFO")))
                {
                    g.FillEllipse(sb, x - 3, y - 3, 6, 6);
                    g.FillEllipse(ob, x - 2, y - 2, 4, 4);
                }
            }
        }

        /// <summary>
        /// Draws onto a clone of the overlay bitmap; the Graphics is disposed before the image is
        /// handed to the main form.
        /// </summary>
        public void Draw(bool flag = false)
        {
            Bitmap plotter = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(plotter))
            {
                Draw(g, flag);
            }
            ClassForms.formMarinePlotter.SetImage(plotter, false);
        }

        /// <summary>
        /// Counts from the stack shared by every node of this MCG, not only this node's moves.
        /// </summary>
        public int UndoCount()
        {
            return mcg.Nodes.UndoCount();
        }

        public bool CanUndo()
        {
            return mcg.Nodes.CanUndo();
        }

        /// <summary>
        /// Pops the most recent saved position and moves this node there. Because the stack is
        /// shared and stores no id, a position pushed for another node is applied to whichever node
        /// this is called on. The pop does not mark the MCG modified.
        /// </summary>
        public bool Undo()
        {
            // Pop Undo information
            if (mcg.Nodes.CanUndo())
            {
                POINTD p = mcg.Nodes.Pop();
                mcg.Nodes.Move(nid, p.lat, p.lon);
                return true;
            }
            return false;
        }
    }   //class ClassMcgNode

    /// <summary>
    /// All nodes of one MCG, indexed by id and by a text key of the rounded position. New ids come
    /// from a counter, and moves go through Move so both indexes stay consistent.
    /// </summary>
    public class ClassMcgNodes
    {
        /// <summary>
        /// Sorted by id, so scans like FindNode and XmlWrite visit nodes in ascending id order.
        /// </summary>
        public SortedDictionary<UInt32, ClassMcgNode> NodesByID = new SortedDictionary<UInt32, ClassMcgNode>();
        /// <summary>
        /// Key is lat,lon at six decimals. Only the first node registered under a key is kept, so a
        /// second node at the same position is reachable only by id.
        /// </summary>
        private readonly SortedDictionary<string, ClassMcgNode> NodesByLatLon = new SortedDictionary<string, ClassMcgNode>();
        /// <summary>
        /// Set by SelectNode.
        /// </summary>
        public ClassMcgNode selectedNode;              // copy this node to add new

        /// <summary>
        /// Highest id handed out or loaded; zero after a clear, so the first automatic id is 1.
        /// </summary>
        private UInt32 nodeCount;                      // Used to assign node ids
        private readonly ClassMcgData mcg;                  // I know my MCG

        /// <summary>
        /// Shared undo stack of positions for all nodes of this MCG.
        /// </summary>
        private readonly Stack<POINTD> undoStack = new Stack<POINTD>();

        #region constructors ...................................................
        public ClassMcgNodes(ClassMcgData mcg)
        {
            this.mcg = mcg;
        }
        #endregion

        #region add nodes ......................................................
        /// <summary>
        /// Adds a node with a given id; an id of 0 asks for an automatic id instead. An id already
        /// in use is logged and gives null. A position outside the boundary is only logged and the
        /// node is still added.
        /// </summary>
        public ClassMcgNode AddNode(uint nid, double lat, double lon, bool boundary = false)
        {
            if (nid == 0)
            {
                return AddNode(lat, lon, boundary);     // add the node and let the function assign an identifier
            }

            if (NodesByID.ContainsKey(nid))
            {
                ClassErrors.Write("Error1673", "ClassMcgNodes", string.Format(".AddNode ... Node {0} already exists.", nid));
                return null;
            }
            ClassMcgNode node = GetNode(nid, lat, lon);
            if (node != null)
            {
                ClassErrors.Write("Error1674", "ClassMcgNodes", string.Format(".AddNode ... A node {0} already exists at ({1:F6},{2:F6}). Node {3} not added.", node.nid, lat, lon, nid));
                return node;
            }
            if (boundary == false)
            {
                if (mcg.Boundary.PointInPolygon(lat, lon, boundary) == false)
                {
                    ClassErrors.Write("Error1675", "ClassMcgNodes", string.Format(".AddNode node {0} at ({1:F6},{2:F6}) outside boundary!", nid, lat, lon));
                }
            }
            // The node constructor raises the id counter to this id before it is registered.
            node = new ClassMcgNode(mcg, nid, lat, lon);
            if (node == null)
            {
                ClassErrors.Write("Error1676", "ClassMcgNodes", string.Format(".AddNode ... Could not create node {0} at ({1:F6},{2:F6}).", nid, lat, lon));
                return null;
            }
            mcg.Nodes.AddNode(node);

            return node;
        }
        /// <summary>
        /// Adds a node at a rounded position with the next free id. An existing node at that
        /// position is logged and gives null rather than the existing node. With boundary true the
        /// inside test is skipped; an outside point is still added and reported afterwards with the
        /// MCG path.
        /// </summary>
        public ClassMcgNode AddNode(double lat, double lon, bool boundary = false)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            ClassMcgNode node = GetNode(lat, lon);
            if (node != null)
            {
                ClassErrors.Write("Error1677", "ClassMcgNodes", string.Format(".AddNode ... A node {0} already exists at ({1:F6},{2:F6}).", node.nid, lat, lon));
                return null;
            }
            bool outside = false;
            if (boundary == false)
            {
                if (mcg.Boundary.PointInPolygon(lat, lon, boundary) == false)
                    outside = true;
            }

            // Each pass takes the next counter value until an unused id turns up; with the counter
            // at 5 and id 6 already present, the first pass gets 6 and the second gets 7.
            do
            {
                node = new ClassMcgNode(mcg, lat, lon);
            } while (NodesByID.ContainsKey(node.nid));        // Can this ever really be an issue?

            NodesByID.Add(node.nid, node);

            string key = GetNodeKey(node.lat, node.lon);
            if (NodesByLatLon.ContainsKey(key) == false)
                NodesByLatLon.Add(key, node);

            if (outside)
            {
                ClassErrors.Write("Error1678", "ClassMcgNodes", string.Format(".AddNode node {0} at ({1:F6},{2:F6}) outside boundary!\r\n{3}", node.nid, lat, lon, mcg.pathname));
            }

            return node;
        }

        /// <summary>
        /// Registers an existing node in both indexes, skipping an index that already holds its id
        /// or position, so it can be called again after a move to re-key the node. It returns true
        /// whether or not anything was added; a boundary miss is only logged.
        /// </summary>
        public bool AddNode(ClassMcgNode node, bool checkInBounds = false)
        {
            if (NodesByID.ContainsKey(node.nid) == false)
                NodesByID.Add(node.nid, node);
            string key = GetNodeKey(node.lat, node.lon);
            if (NodesByLatLon.ContainsKey(key) == false)
                NodesByLatLon.Add(key, node);

            if (checkInBounds)
            {
                if (mcg.Boundary.PointInPolygon(node.lat, node.lon, checkInBounds) == false)
                {
                    ClassErrors.Write("Error1679", "ClassMcgNodes", string.Format(".AddNode node {0} at ({1:F6},{2:F6}) outside boundary!", node.nid, node.lat, node.lon));
                }
            }

            return true;
        }

        #endregion add nodes

        #region node attributes ........................................
        /// <summary>
        /// Six fixed decimals, formatted with the current culture; (10.5, 20.25) gives
        /// "10.500000,20.250000" where the decimal mark is a point.
        /// </summary>
        string GetNodeKey(double lat, double lon)
        {
            return string.Format("{0:F6},{1:F6}", lat, lon);
        }

        /// <summary>
        /// Drops the key only when it maps to this node, so another node sharing the position keeps
        /// its entry.
        /// </summary>
        private void RemoveNodeKey(ClassMcgNode node)
        {
            string key = GetNodeKey(node.lat, node.lon);
            if (NodesByLatLon.ContainsKey(key) && NodesByLatLon[key] == node)
                NodesByLatLon.Remove(key);
        }

        /// <summary>
        /// Empties both indexes and restarts ids at 1; the undo stack and selection are left alone,
        /// and Clear resets those as well.
        /// </summary>
        public void NodesClear()
        {
            // Clear the nodeTable
            NodesByLatLon.Clear();
            NodesByID.Clear();
            nodeCount = 0;
        }

        public int Count
        {
            get { return NodesByID.Count; }
        }

        /// <summary>
        /// Looks up by id and returns that node even when its position differs from the supplied
        /// one after rounding; the mismatch is only logged.
        /// </summary>
        public ClassMcgNode GetNode(uint nid, double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            ClassMcgNode node;
            if ((node = GetNode(nid)) != null)
            {
                if ((node.lat != lat) || (node.lon != lon))
                {
                    ClassErrors.Write("Error1680", "ClassMcgNodes", string.Format(".GetNode ... Node location conflict, using current:"));
                    ClassErrors.Write("Error1681", "ClassMcgNodes", string.Format(".GetNode: i={0} ({1:F6},{2:F6}) current", nid, lat, lon));
                    ClassErrors.Write("Error1682", "ClassMcgNodes", string.Format(".GetNode: i={0} ({1:F6},{2:F6}) new node", nid, lat, lon));
                }
                return node;
            }
            if (NodesByID.ContainsKey(nid))
                return NodesByID[nid];
            return null;
        }

        /// <summary>
        /// Rounds first so the key matches what the indexes hold; the lookup is by key, not by
        /// scanning.
        /// </summary>
        public ClassMcgNode GetNode(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);

            string key = GetNodeKey(lat, lon);
            if (NodesByLatLon.ContainsKey(key))
                return NodesByLatLon[key];
            return null;
        }

        public ClassMcgNode GetNode(uint nid)
        {
            if (NodesByID.ContainsKey(nid))
                return NodesByID[nid];
            return null;
        }

        /// <summary>
        /// First node in id order inside the inclusive box, or null.
        /// </summary>
        public ClassMcgNode FindNode(double north, double west, double south, double east)
        {
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                double lat = node.lat;
                double lon = node.lon;
                if ((south <= lat) && (lat <= north))
                    if ((west <= lon) && (lon <= east))
                        return node;
            }
            return null;
        }

        /// <summary>
        /// Like FindNode, but it also records the result as the selection and clears the selection
        /// on a miss.
        /// </summary>
        public ClassMcgNode SelectNode(double north, double west, double south, double east)
        {
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                double lat = node.lat;
                double lon = node.lon;
                if ((south <= lat) && (lat <= north))
                    if ((west <= lon) && (lon <= east))
                        return selectedNode = node;
            }
            selectedNode = null;
            return null;
        }

        /// <summary>
        /// Re-keys a node: the old position key is removed before the coordinates change, because
        /// the key is built from the current coordinates; re-adding then indexes the new position.
        /// Unknown ids are ignored.
        /// </summary>
        public void Move(uint nid, double lat, double lon)
        {
            if (NodesByID.ContainsKey(nid))
            {
                RemoveNodeKey(NodesByID[nid]);
                NodesByID[nid].lat = ClassCoordinate.SetPrecision(lat);
                NodesByID[nid].lon = ClassCoordinate.SetPrecision(lon);
                AddNode(NodesByID[nid]);
            }
        }

        /// <summary>
        /// Writes a nodes element with one child per node, named n plus the id, giving latitude as
        /// y and longitude as x at six decimals in invariant culture. Node 12 at (47.123456,
        /// -122.5) becomes n12 y="47.123456" x="-122.500000". A failed attribute is logged and the
        /// element is still closed; any other failure returns false.
        /// </summary>
        public bool XmlWrite(System.Xml.XmlWriter w)
        {
            try
            {
                w.WriteStartElement("nodes");
                foreach (UInt32 key in NodesByID.Keys)
                {
                    ClassMcgNode node = NodesByID[key];
                    w.WriteStartElement("n" + node.nid.ToString());
                    try
                    {
                        w.WriteAttributeString("y", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F6}", node.lat));
                        w.WriteAttributeString("x", string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:F6}", node.lon));
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error2167","ClassMcgData", "Write " + e.Message);
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();

                return true;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1683", "ClassMcgNodes", string.Format(".WriteNodes line {0}", e.Message));
                return false;
            }
        }

        /// <summary>
        /// Removes from both indexes; false when the id is unknown.
        /// </summary>
        public bool Remove(UInt32 nid)
        {
            ClassMcgNode node = GetNode(nid);
            if (node != null)
            {
                RemoveNodeKey(node);
                return NodesByID.Remove(node.nid);
            }
            return false;
        }

        /// <summary>
        /// Works by the node's id; null or an unregistered node gives false.
        /// </summary>
        public bool Remove(ClassMcgNode node)
        {
            if (node == null)
                return false;
            if (NodesByID.ContainsKey(node.nid))
            {
                UInt32 nid = node.nid;
                RemoveNodeKey(node);
                return NodesByID.Remove(nid);
            }
            return false;
        }

        /// <summary>
        /// Rounds the position, then scans every node for an exact match, so a node held only in
        /// the id index is still found.
        /// </summary>
        public bool Exists(double lat, double lon)
        {
            lat = ClassCoordinate.SetPrecision(lat);
            lon = ClassCoordinate.SetPrecision(lon);
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                if ((lat == node.lat) && (lon == node.lon))
                    return true;
            }
            return false;
        }

        public bool Exists(UInt32 nid)
        {
            return NodesByID.ContainsKey(nid);
        }
        #endregion

        #region nodes fit coverage rectangle ...................................
        /// <summary>
        /// Does nothing unless the boundary is closed. It computes the bounding box of the
        /// boundary's nodes. When that box differs from the coverage, it replaces the coverage
        /// without asking in auto mode, or after a Yes/No prompt otherwise, and only if the
        /// rectangle is valid. Boundary nodes at (10, 20) and (11, 22) give north 11, south 10,
        /// west 20, east 22.
        /// </summary>
        public void FitCoverageToBoundary(bool autoFitCoverage = false)
        {
            if (mcg == null)
            {
                ClassErrors.Write("Error1684", "ClassMcgNodes", ".FitNodesToCoverage ... MCG undefined");
                return;
            }

            // Start values at the extreme ends of the double range so the first boundary node sets
            // all four edges.
            double north = double.MinValue;
            double south = double.MaxValue;
            double west = double.MaxValue;
            double east = double.MinValue;
            if (mcg.Boundary.IsClosed() == true)
            {
                foreach (ClassMcgNode node in mcg.Boundary.Nodes)
                {
                    if (north < node.lat)
                    {
                        north = node.lat;
                    }
                    if (south > node.lat)
                    {
                        south = node.lat;
                    }
                    if (west > node.lon)
                    {
                        west = node.lon;
                    }
                    if (east < node.lon)
                    {
                        east = node.lon;
                    }
                }
                if ((mcg.coverage.North != north) || (mcg.coverage.West != west) || (mcg.coverage.South != south) || (mcg.coverage.East != east))
                {
                    if (autoFitCoverage == true)
                    {
                        // Never prompt user to adjust coverage of the files they are saving
                        ClassRectangleLatLon newCoverage = new ClassRectangleLatLon(north, west, south, east, "");
                        if (ClassRectangles.IsValidRectangle(newCoverage, "ChkPnt48") == true)
                        {
                            Console.WriteLine("AutoFitCoverage ({0:F6},{1:F6}),({2:F6},{3:F6})", north, west, south, east);
                            mcg.coverage = newCoverage;
                            mcg.SetModified(true);
                            return;
                        }
                        ClassErrors.Write("Error1685", "ClassMcgNodes", string.Format(".FitCoverageToBoundary ... Invalid rectangle ({0:F6},{1:F6}),({2:F6},{3:F6})\r\n{4}", north, west, south, east, mcg.pathname));
                        return;
                    }

                    DialogResult answer =
                        MessageBox.Show(ClassForms.formMarinePlotter,
                            "The MCG data extends beyond the MCG coverage.\r\n\r\n" +
                            "Do you want to fit the coverage to the data.",
                            "The MCG data coverage rectangle is invalid",
                            MessageBoxButtons.YesNo
                        );
                    if (answer == DialogResult.Yes)
                    {
                        ClassRectangleLatLon newcoverage = new ClassRectangleLatLon(north, west, south, east, "");
                        if (ClassRectangles.IsValidRectangle(newcoverage, "ChkPnt49") == true)
                        {
                            mcg.coverage = newcoverage;
                            mcg.SetModified(true);
                        }
                    }
                }
            }
        }
        #endregion

        #region determine node boundary overlap ........................
        /// <summary>
        /// True when every node is inside the MCG as its Contains judges; an empty table gives
        /// true.
        /// </summary>
        public bool BoundBy()
        {
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                if (mcg.Contains(node.lat, node.lon) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same all-inside test against a given polygon; the first node outside returns false.
        /// </summary>
        public bool BoundBy(ClassMcgFeatureBoundary boundary)
        {
            // Tests a list of nodes to assure all nodes are wholly within a boundary
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                if (boundary.PointInPolygon(node.lat, node.lon, false) == false)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True as soon as one node for which PolygonNode gives false lies inside the polygon;
        /// otherwise false, including for an empty table.
        /// </summary>
        public bool Inside(ClassMcgFeatureBoundary boundary)
        {
            foreach (UInt32 key in NodesByID.Keys)
            {
                if (boundary.PolygonNode(key) == false)
                {
                    ClassMcgNode node = NodesByID[key];
                    if (boundary.PointInPolygon(node.lat, node.lon, false) == true)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region clear ..................................................
        // Clear the nodes table
        public void Clear()
        {
            selectedNode = null;
            undoStack.Clear();
            NodesClear();
        }
        #endregion

        #region node identifiers and drawing ............................
        /// <summary>
        /// Keeps the counter at the largest id seen. With the counter at 10, loading id 25 raises
        /// it to 25, so the next automatic id is 26; loading id 3 changes nothing.
        /// </summary>
        public void UpdateNextNodeIdentifier(UInt32 nid)
        {
            if (nodeCount < nid)
                nodeCount = nid;
        }

        /// <summary>
        /// Pre-increments, so after a clear the first id is 1 and 0 is never handed out, which lets
        /// AddNode treat id 0 as a request for an automatic id.
        /// </summary>
        public UInt32 GetNextNodeIdentifier()
        {
            return ++nodeCount;
        }

        /// <summary>
        /// Culls nodes outside the given lat/lon box, edges included; each node's own Draw then
        /// repeats the test in pixels.
        /// </summary>
        public void Draw(Graphics g, double plotN, double plotW, double plotS, double plotE)
        {
            foreach (UInt32 key in NodesByID.Keys)
            {
                ClassMcgNode node = NodesByID[key];
                if (node.lat < plotS)
                    continue;
                if (node.lat > plotN)
                    continue;
                if (node.lon < plotW)
                    continue;
                if (node.lon > plotE)
                    continue;
                node.Draw(g);
            }
        }
        #endregion

        #region undo functions required within ClassMcgNodes ...........
        /// <summary>
        /// Stores a position for a later Pop; nothing records which node it belongs to.
        /// </summary>
        public void Push(double dlat, double dlon)
        {
            POINTD pack = new POINTD
            {
                lat = dlat,
                lon = dlon
            };
            undoStack.Push(pack);
        }

        public void ClearUndo()
        {
            undoStack.Clear();
        }

        public int UndoCount()
        {
            return undoStack.Count;
        }

        public bool CanUndo()
        {
            return undoStack.Count > 0;
        }

        /// <summary>
        /// Stack.Pop throws on an empty stack, so callers test CanUndo first, as ClassMcgNode.Undo
        /// does.
        /// </summary>
        public POINTD Pop()
        {
            return undoStack.Pop();
        }

        #endregion undo functions required within ClassMcgNodes

    }   //class ClassMcgNodes
}

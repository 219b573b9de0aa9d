/*
 * Holds a chart line feature as an ordered list of items, which the code treats as single nodes or
 * as references to a span of a shared chain, and draws it onto a Graphics surface. GetNodeList
 * flattens those items into plain nodes, and drawing, hit tests, selection and the bounding
 * rectangle all work from that flattened list. Most editing methods push a copy of the item list
 * onto an undo stack before they change it and mark the owning chart data modified, so Undo can
 * bring back an earlier list. DrawLine picks a colour, dash style and width from the feature
 * acronym and attributes. In its normal style path it passes a navigation line with a single node
 * to a separate routine, which finds a second end point itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace MarinePlotter
{
    /// <summary>
    /// A line feature of ClassMcgData. In every constructor, fid is assigned only when the
    /// className argument is exactly "ClassMcgLine"; for any other name the constructors here do
    /// not set fid.
    /// </summary>
    public class ClassMcgLine : ClassMcgFeature
    {
        /// <summary>
        /// Colour token used by Draw and by the fallback branch of DrawLine. The DEPARE and DEPCNT
        /// branches of DrawLine overwrite it, so the token they choose stays for later Draw calls.
        /// GetColorToken does not touch it, because it declares a local of the same name.
        /// </summary>
        public string colorToken = "UINFO";
        /// <summary>
        /// Ordered items of the line. Each item is expected to be a ClassMcgNode or a
        /// ClassMcgChainReference: GetNodeList expands the references, and IsClosed casts any end
        /// item that is not a node to a chain reference. Undo replaces this list object with a
        /// stored copy, so any reference held to the old list stops following the line.
        /// </summary>
        public List<ClassMcgLineItem> LineItems = new List<ClassMcgLineItem>();
        /// <summary>
        /// Copies of LineItems pushed by PushData, typed as object. Undo accepts only a
        /// List&lt;ClassMcgLineItem&gt; popped from here and logs anything else. The stack has no
        /// size limit and is emptied only by ClearUndo.
        /// </summary>
        private readonly Stack<object> undoStack = new Stack<object>();
        /// <summary>
        /// Creates an empty line. The fid is drawn from the chart's line identifiers only for the
        /// exact class name "ClassMcgLine".
        /// </summary>
        public ClassMcgLine(string className, ClassMcgData mcg) : base(mcg)
        {
            if (className == "ClassMcgLine")
                fid = mcg.Lines.GetIdentifier();
        }

        /// <summary>
        /// Starts the line at a position. It reuses a node already stored at exactly lat and lon
        /// when GetNode finds one, so features at the same spot refer to one node object; otherwise
        /// it adds a new node to the chart data.
        /// </summary>
        public ClassMcgLine(string className, ClassMcgData mcg, double lat, double lon) : base(mcg)
        {
            if (className == "ClassMcgLine")
                fid = mcg.Lines.GetIdentifier();

            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
            if (node == null)
                node = mcg.Nodes.AddNode(lat, lon);
            LineItems.Add(node);
        }

        /// <summary>
        /// Starts the line with a given node, which is appended as is, with no lookup, no undo copy
        /// and no modified flag.
        /// </summary>
        public ClassMcgLine(string className, ClassMcgData mcg, ClassMcgNode node) : base(mcg)
        {
            if (className == "ClassMcgLine")
                fid = mcg.Lines.GetIdentifier();
            LineItems.Add(node);
        }

        /// <summary>
        /// Passes the requested fid to the chart's line identifiers and stores whatever
        /// GetIdentifier returns. Nothing is added to LineItems.
        /// </summary>
        public ClassMcgLine(string className, ClassMcgData mcg, uint fid) : base(mcg)
        {
            if (className == "ClassMcgLine")
                this.fid = mcg.Lines.GetIdentifier(fid);
        }

        /// <summary>
        /// Draws a navigation line that has only one node by finding a second end point for it. It
        /// reads ORIENT through GetAngle, then scans every point of the chart for a rear marker: a
        /// point with a CATSPM attribute and an INFORM value of REAR in any letter case. It joins
        /// the node to the first marker whose bearing from the node fits the line bearing. A match
        /// found through the ±20 degree window also rewrites ORIENT, so drawing changes the
        /// feature's stored data.
        /// </summary>
        private void DrawNavLine(Graphics g, List<ClassMcgNode> nodeList, Color color, int lineWidth, string style, bool highlight)
        {
            if (nodeList.Count == 0)
            {
                ClassErrors.Log("Error1656", string.Format("ClassMcgLine.Draw ... line l{0} {1} nodeList is empty", fid, acronym));
                return;
            }

            ushort att = (ushort)ClassAttributes.GetCode("ORIENT");
            if (!attributes.ContainsKey(att))
            {
                ClassErrors.Write("Error1657", "ClssMcgFeatureLine", string.Format(".DrawLine ... line l{0} NAVLNE 'ORIENT' undefined", fid));
                return;
            }

            // GetAngle fills orient from the feature. When it reports failure, the line is not
            // drawn at all.
            float orient = 0;
            if (!GetAngle(ref orient))
                return;

            if (orient < 0)
                orient = -orient;

            orient += 180;
            orient += 90;
            orient %= 360;

            // The stored ORIENT is mirrored to positive, then turned by 270 degrees, and 90 is
            // taken off again, wrapping within 0..359. For example ORIENT 30 gives 30 + 270 = 300, and 300 - 90 = 210,
            // which is the reverse bearing. The result is truncated to whole degrees for matching.
            int lineBearing = (int)((orient + 270) % 360);

            if (highlight)
                lineWidth = 2;

            ClassCoordinate c;
            List<ClassCoordinate> list = new List<ClassCoordinate>();
            // The single node is always the first end of the drawn segment.
            ClassMcgNode node = nodeList[0];
            c = new ClassCoordinate
            {
                lat = node.lat,
                lon = node.lon
            };
            list.Add(c);

            // Collects every candidate far end before any bearing is measured. The attribute codes
            // are looked up again for each point.
            List<ClassMcgPoint> pList = new List<ClassMcgPoint>();
            foreach (ClassMcgPoint p in mcg.Points.list)
            {
                ushort attI = (ushort)ClassAttributes.GetCode("INFORM");
                ushort attC = (ushort)ClassAttributes.GetCode("CATSPM");
                if (p.attributes.ContainsKey(attI) && p.attributes.ContainsKey(attC))
                {
                    if ("REAR" == p.attributes[attI].value.ToUpper())
                        pList.Add(p);
                }
            }
            // Points are tried in chart order, and the first one that passes either test ends the
            // search. When none passes, list keeps only the start coordinate.
            if (pList.Count > 0)
            {
                foreach (ClassMcgPoint p in pList)
                {
                    double b = ClassMercatorProjection.GetBearing(node.lat, node.lon, p.node.lat, p.node.lon);
                    // An exact match compares whole degrees, because both bearings are truncated.
                    // Measured bearings of 210.1 and 210.9 both match a line bearing of 210.
                    if (lineBearing == (int)b)
                    {
                        c = new ClassCoordinate
                        {
                            lat = p.node.lat,
                            lon = p.node.lon
                        };
                        list.Add(c);
                        break;
                    }

                    // The window is wrapped into 0..359. When it crosses north, for example b =
                    // 350 giving 330 and 10, the bounds are swapped to 10 and 330. The swapped
                    // test then checks the arc outside them, and both ends are exclusive.
                    int min = (int)(b - 20) % 360;
                    int max = (int)(b + 20) % 360;
                    if (min < 0)
                        min += 360;
                    bool wrapped = min > max;
                    if (min > max)
                    {
                        int x = min;
                        min = max;
                        max = x;
                    }

                    // For b = 100 the window is 80..120 with both ends excluded, so a line bearing
                    // of 85 is accepted and a line bearing of 80 is not.
                    if (wrapped ? (lineBearing < min || max < lineBearing) : (min < lineBearing && lineBearing < max))
                    {
                        // On a window match, ORIENT is rewritten as the reverse of the measured
                        // bearing, to one decimal place in invariant culture. For example, b =
                        // 95.37 stores "275.4", and on later draws that stored value feeds the
                        // bearing computation above.
                        b += 180d;
                        b %= 360;
                        att = (ushort)ClassAttributes.GetCode("ORIENT");
                        attributes[att].value = b.ToString("F1", System.Globalization.CultureInfo.InvariantCulture);

                        c = new ClassCoordinate
                        {
                            lat = p.node.lat,
                            lon = p.node.lon
                        };
                        list.Add(c);
                        break;
                    }
                }
            }
            else
            {
                // With no rear marker at all, the far end is placed 300 screen pixels further
                // along x at the same latitude, converted back to longitude through the main
                // plotter form.
                c = new ClassCoordinate();
                float x = ClassForms.formMarinePlotter.GetXfromLon(nodeList[0].lon) + 300;
                c.lon = ClassForms.formMarinePlotter.GetLonFromX(x);
                c.lat = nodeList[0].lat;
                list.Add(c);
            }
            ClassVector v = new ClassVector();
            v.bConvertFromLatLon = false;
            v.List = list;
            v.DrawLineXY(style, lineWidth, color, g, false);
        }

        /// <summary>
        /// Appends the stored node with identifier nid. An unknown id returns null and leaves the
        /// line, the undo stack and the modified flag untouched. The copy is pushed before the
        /// append, so Undo returns to the list without this node.
        /// </summary>
        public ClassMcgNode Add(uint nid)
        {
            ClassMcgNode node = mcg.Nodes.GetNode(nid);
            if (node != null)
            {
                PushData();
                mcg.SetModified(true);
                LineItems.Add(node);
            }
            return node;
        }

        /// <summary>
        /// Appends a given node. The undo copy and the modified flag come before the duplicate
        /// test, so adding the only node of a one-node line a second time returns that node without
        /// appending it but still pushes an undo entry. A repeat anywhere else is appended: for [A,
        /// B], adding A gives [A, B, A].
        /// </summary>
        public ClassMcgNode Add(ClassMcgNode node)
        {
            if (node != null)
            {
                PushData();
                mcg.SetModified(true);
                if (LineItems.Count == 1 && node == LineItems[0])
                    return node;
                LineItems.Add(node);
            }
            return node;
        }

        /// <summary>
        /// Appends a node at a position unless the line is already closed, reusing a stored node at
        /// exactly that position. The third AddNode argument is true only for the class name
        /// "ClassMcgFeatureBoundary". A null from AddNode returns null before any undo copy is
        /// taken.
        /// </summary>
        public ClassMcgNode Add(double lat, double lon)
        {
            if (IsClosed())
                return null;

            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
            if (node == null)
                node = mcg.Nodes.AddNode(lat, lon, className == "ClassMcgFeatureBoundary");
            if (node == null)
                return null;

            PushData();
            LineItems.Add(node);
            mcg.SetModified(true);
            return node;
        }

        /// <summary>
        /// Appends an item with no undo copy, no modified flag and no check of its type or of
        /// duplicates.
        /// </summary>
        public void CM93Add(ClassMcgLineItem item)
        {
            LineItems.Add(item);
        }

        /// <summary>
        /// Places chainReference directly before the first top-level node equal to node; nodes
        /// inside other chain references are not searched. If either argument is null, nothing is
        /// inserted and chainReference is returned as given.
        /// </summary>
        public ClassMcgChainReference Insert(ClassMcgNode node, ClassMcgChainReference chainReference)
        {
            int index = -1;
            int count = 0;
            if (node != null && chainReference != null)
            {
                foreach (ClassMcgLineItem c in LineItems)
                    if (c is ClassMcgNode cNode && cNode == node)
                    {
                        index = count;
                        break;
                    }
                    else
                        count++;
                // Position 0 is refused here, as is a node that is not found (index stays at -1).
                if (index <= 0)
                    return null;

                PushData();
                mcg.SetModified(true);
                LineItems.Insert(index, chainReference);
            }

            return chainReference;
        }

        /// <summary>
        /// Appends a chain reference unless the list already Contains it. In that case the same
        /// reference is returned with no undo copy and no modified flag.
        /// </summary>
        public ClassMcgChainReference Add(ClassMcgChainReference chainReference)
        {
            if (chainReference != null)
            {
                if (LineItems.Contains(chainReference))
                    return chainReference;
                PushData();
                mcg.SetModified(true);
                LineItems.Add(chainReference);
            }
            return chainReference;
        }

        /// <summary>
        /// Places node before the first top-level node equal to beforeNode. Unlike the
        /// chain-reference Insert, position 0 is allowed here, so a node can be put at the very
        /// start. A missing beforeNode returns null, and null arguments return node without
        /// inserting it.
        /// </summary>
        public ClassMcgNode InsertBefore(ClassMcgNode beforeNode, ClassMcgNode node)
        {
            int index = -1;

            int count = 0;
            if (beforeNode != null && node != null)
            {
                foreach (ClassMcgLineItem x in LineItems)
                    if (x is ClassMcgNode ccNode && ccNode == beforeNode)
                    {
                        index = count;
                        break;
                    }
                    else
                        count++;

                if (index < 0)
                    return null;
                PushData();
                mcg.SetModified(true);
                LineItems.Insert(index, node);
            }

            return node;
        }

        /// <summary>
        /// Places node after the first item that is either afterNode itself or a chain reference
        /// entering or leaving at afterNode. For items [A, R, B] with afterNode B, the index is 3,
        /// which equals Count, so the node is appended. When afterNode is the exit of R, the node
        /// goes between R and B.
        /// </summary>
        public ClassMcgNode InsertAfter(ClassMcgNode afterNode, ClassMcgNode node)
        {
            int index = -1;

            int count = 0;
            if (afterNode != null && node != null)
            {
                foreach (ClassMcgLineItem x in LineItems)
                {
                    if (x is ClassMcgNode ccNode)
                    {
                        if (ccNode == afterNode)
                        {
                            index = count + 1;
                            break;
                        }
                    }
                    else if (x is ClassMcgChainReference ccReference)
                        if (ccReference.enter == afterNode || ccReference.exit == afterNode)
                        {
                            index = count + 1;
                            break;
                        }
                    // count moves on for every item, chain references included, so it always
                    // equals the position of the current item in LineItems.
                    count++;
                }
                if (index < 0)
                    return null;

                PushData();
                mcg.SetModified(true);

                if (index >= LineItems.Count)
                    LineItems.Add(node);
                else
                    LineItems.Insert(index, node);
            }

            return node;
        }

        /// <summary>
        /// Puts a node for the given position before beforeNode, and returns null for position 0 or
        /// a missing beforeNode. The node is looked up or created in the chart's node store before
        /// the position is checked, so a created node stays in the store even when the insert is
        /// refused.
        /// </summary>
        public ClassMcgNode Insert(ClassMcgNode beforeNode, double lat, double lon)
        {
            int index = -1;
            int count = 0;
            ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);
            if (node == null)
                node = mcg.Nodes.AddNode(lat, lon);

            if (beforeNode != null && node != null)
            {
                foreach (ClassMcgLineItem x in LineItems)
                    if (x is ClassMcgNode ccNode && ccNode == beforeNode)
                    {
                        index = count;
                        break;
                    }
                    else
                        count++;

                if (index <= 0)
                    return null;

                PushData();
                mcg.SetModified(true);
                LineItems.Insert(index, node);
            }
            return node;
        }

        /// <summary>
        /// Inserts a new node at lat, lon directly before the selected node. It returns
        /// selectedNode unchanged when the position exactly equals any node of the expanded list.
        /// It returns null when nothing is selected, or when the selected node is not itself a
        /// top-level item, for example when it lies inside a chain span.
        /// </summary>
        public ClassMcgNode Insert(double lat, double lon)
        {
            if (selectedNode == null)
                return null;

            List<ClassMcgNode> list = GetNodeList();
            foreach (ClassMcgNode n in list)
                if (lat == n.lat && lon == n.lon)
                    return selectedNode;

            for (int i = 0; i < LineItems.Count; i++)
                if (selectedNode == LineItems[i])
                {
                    // A new node is always created here, rather than looked up as the other
                    // position-based adders do.
                    ClassMcgNode node = mcg.Nodes.AddNode(lat, lon);
                    PushData();
                    LineItems.Insert(i, node);
                    mcg.SetModified(true);
                    return node;
                }
            return null;
        }

        /// <summary>
        /// Returns the first node, in expanded order, that lies inside the box; all four edges are
        /// inclusive. A box with west greater than east matches nothing, because longitudes are
        /// compared directly.
        /// </summary>
        public ClassMcgNode FindNode(double north, double west, double south, double east)
        {
            List<ClassMcgNode> nodeList = GetNodeList();
            foreach (ClassMcgNode vm in nodeList)
                if (south <= vm.lat && vm.lat <= north && west <= vm.lon && vm.lon <= east)
                    return vm;
            return null;
        }

        /// <summary>
        /// Hit test in screen space: a box 6 pixels each way around x, y, so 12 by 12 pixels, is
        /// converted to latitude and longitude through MP. The test treats lat1 as the upper
        /// latitude bound and lat2 as the lower one, which holds when latitude falls as y grows.
        /// </summary>
        public ClassMcgNode SelectNode(ClassMercatorProjection MP, int x, int y, int W, int H)
        {

            double lat1 = MP.GetLatFromY(y - 6, H);
            double lon1 = MP.GetLonFromX(x - 6, W);
            double lat2 = MP.GetLatFromY(y + 6, H);
            double lon2 = MP.GetLonFromX(x + 6, W);
            List<ClassMcgNode> nodeList = GetNodeList();
            foreach (ClassMcgNode n in nodeList)
            {
                double lat = n.lat;
                double lon = n.lon;
                if (lat <= lat1 && lat >= lat2 && lon >= lon1 && lon <= lon2)
                    return n;
            }
            return null;
        }


        public ClassMcgNode GetSelectedNode()
        {
            return selectedNode;
        }

        /// <summary>
        /// Returns the chain of the first chain reference that has any node inside the same 12 by
        /// 12 pixel box that SelectNode uses. Every node of the chain is tested, not only the span
        /// between the reference's entry and exit.
        /// </summary>
        public ClassMcgChain SelectChain(ClassMercatorProjection MP, int x, int y, int W, int H)
        {
            double lat = MP.GetLatFromY(y - 6, H);
            double lon = MP.GetLonFromX(x - 6, W);
            double lat2a = MP.GetLatFromY(y + 6, H);
            double lon2a = MP.GetLonFromX(x + 6, W);

            foreach (ClassMcgLineItem n in LineItems)
            {
                if (n is ClassMcgChainReference rf)
                {
                    ClassMcgChain chain = rf.chain;
                    foreach (ClassMcgNode mnode in chain.Nodes)
                    {
                        double x1 = mnode.lat;
                        double x2 = mnode.lon;
                        if (x1 <= lat && x1 >= lat2a && x2 >= lon && x2 <= lon2a)
                            return chain;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Sets selectedNode to the first expanded node inside the inclusive box and returns true.
        /// When no node is inside, any earlier selection is cleared.
        /// </summary>
        public bool Select(double north, double west, double south, double east)
        {
            List<ClassMcgNode> nodeList = GetNodeList();
            foreach (ClassMcgNode vm in nodeList)
                if (vm != null && south <= vm.lat && vm.lat <= north && west <= vm.lon && vm.lon <= east)
                {
                    selectedNode = vm;
                    return true;
                }
            selectedNode = null;
            return false;
        }

        public bool Selected()
        {
            return selectedNode != null;
        }

        /// <summary>
        /// Pushes a copy of the current item list. ToList makes a new list, but the items in it are
        /// the same objects, so Undo restores the order and membership of items, not changes made
        /// to the nodes themselves. Nothing is recorded while the editor form's buttonNone is
        /// checked.
        /// </summary>
        public void PushData()
        {
            if (ClassForms.formMcgEditor.buttonNone.Checked)
                return;

            undoStack.Push(LineItems.ToList());
        }

        /// <summary>
        /// Removes the first reference to chain and clears the selection. The break right after
        /// Remove is required, because enumerating LineItems throws once the list has changed. It
        /// returns true whether or not anything was removed, and it pushes no undo copy.
        /// </summary>
        public bool Remove(ClassMcgChain chain)
        {
            foreach (ClassMcgChainReference node in LineItems.OfType<ClassMcgChainReference>())
                if (node.chain == chain)
                {
                    LineItems.Remove(node);
                    selectedNode = null;
                    mcg.SetModified(true);
                    break;
                }
            return true;
        }

        /// <summary>
        /// Removes the first top-level occurrence of node; a node inside a chain span is not
        /// affected. It returns true in every case and pushes no undo copy.
        /// </summary>
        public bool Remove(ClassMcgNode node)
        {
            LineItems.Remove(node);
            selectedNode = null;
            mcg.SetModified(true);
            return true;
        }

        /// <summary>
        /// Pushes an undo copy, then empties the line and clears the selection. The modified flag
        /// is not set here.
        /// </summary>
        public void Clear()
        {
            PushData();
            selectedNode = null;
            LineItems.Clear();
        }

        /// <summary>
        /// Matches chain references by cid rather than by object, so a different chain object with
        /// the same cid also counts.
        /// </summary>
        public bool Uses(ClassMcgChain chain)
        {
            foreach (ClassMcgLineItem n in LineItems)
                if (n is ClassMcgChainReference rf)
                    if (chain.cid == rf.chain.cid)
                        return true;
            return false;
        }

        /// <summary>
        /// A line counts as closed only when it has at least three items and its first start node
        /// and last end node share a nid. A chain reference starts at its enter node and ends at
        /// its exit node, so [R1, N5, R2] is closed when R1.enter.nid equals R2.exit.nid.
        /// </summary>
        public bool IsClosed()
        {
            int index = LineItems.Count - 1;

            if (index < 2)
                return false;

            if (LineItems[0] is ClassMcgNode n0)
            {
                if (LineItems[index] is ClassMcgNode ni)
                    return n0.nid == ni.nid;

                return n0.nid == ((ClassMcgChainReference)LineItems[index]).exit.nid;
            }

            if (LineItems[index] is ClassMcgNode ni0)
                return ((ClassMcgChainReference)LineItems[0]).enter.nid == ni0.nid;

            return ((ClassMcgChainReference)LineItems[0]).enter.nid == ((ClassMcgChainReference)LineItems[index]).exit.nid;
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
        /// Brings back the most recent copy by replacing LineItems with the popped list. The
        /// selection, the modified flag and the cached rectangle are left as they are.
        /// </summary>
        public void Undo()
        {
            if (undoStack.Count == 0)
                return;
            object obj = undoStack.Pop();

            if (obj is List<ClassMcgLineItem> list)
            {
                LineItems = list;
            }
            else
                ClassErrors.Write("Error1658", "ClassMcgLine", string.Format(".Undo ... unexpected error: Object is " + obj.GetType().ToString(), new object[0]));
        }

        /// <summary>
        /// Finds where the reference's entry and exit sit in chain.Nodes. Any s or e that is
        /// already zero or more is kept, so callers start both at -1. s is the first entry
        /// position, and e is the first exit position that differs from s, which may lie before or
        /// after s. For nodes [A, B, C, A] with entry and exit both A, s = 0 and e = 3, which
        /// covers the whole loop. For [X, Y, Z] with entry Z and exit X, s = 2 and e = 0, read
        /// backwards.
        /// </summary>
        public bool GetChainIndexes(ClassMcgChainReference cr, ref int s, ref int e)
        {
            ClassMcgChain chain = cr.chain;
            ClassMcgNode entry = cr.enter;
            ClassMcgNode exit = cr.exit;
            if (entry == null || exit == null)
                return false;

            for (int i = 0; i < chain.Nodes.Count; i++)
            {
                ClassMcgNode n = chain.Nodes[i];
                if (n == entry && s < 0)
                    s = i;
                if (n == exit && s != i && e < 0)
                    e = i;
                if (s > -1 && e > -1)
                    break;
            }
            if (s < 0 || e < 0)
                return false;
            if (s == e)
                return false;
            return true;
        }

        /// <summary>
        /// Flattens LineItems into nodes. Plain nodes are copied, and each chain reference adds its
        /// chain's nodes from entry to exit inclusive, forward when s &lt; e and backward
        /// otherwise. Nodes shared by neighbouring items are not merged, so a node followed by a
        /// reference that enters at that node appears twice in a row. Any bad reference is logged
        /// and the whole result is emptied, so callers get an empty list rather than part of the
        /// line.
        /// </summary>
        public List<ClassMcgNode> GetNodeList()
        {
            List<ClassMcgNode> nodeList = new List<ClassMcgNode>();
            foreach (ClassMcgLineItem item in LineItems)
                if (item is ClassMcgNode n)
                    nodeList.Add(n);
                else if (item is ClassMcgChainReference reference)
                {
                    int s = -1;
                    int e = -1;
                    if (!GetChainIndexes(reference, ref s, ref e))
                    {
                        ClassErrors.Write("Error1659", "ClassMcgLine", string.Format(".BuildNodeList ... GetChainIndexes failed for chain reference {0} entry={1} exit={2}, s={3} e={4}", new object[]
            {
          reference.chain.cid,
          reference.enter?.nid,
          reference.exit?.nid,
          s,
          e
            }));

                        if (s < 0 || e < 0)
                        {
                            if (s < 0)
                                ClassErrors.Write("Error1660", "ClassMcgLine", string.Format(".GetNodeList: Entry node {0} does not exist in chain {1}", reference.enter?.nid, reference.chain.cid));
                            if (e < 0)
                                ClassErrors.Write("Error1661", "ClassMcgLine", string.Format(".GetNodeList: Exit node {0} does not exist in chain {1}", reference.exit?.nid, reference.chain.cid));
                        }

                        nodeList.Clear();
                        return nodeList;
                    }

                    ClassMcgChain chain = reference.chain;
                    ClassMcgNode entry = reference.enter;
                    ClassMcgNode exit = reference.exit;
                    if (entry == null || exit == null)
                    {
                        ClassErrors.Write("Error1662", "ClassMcgLine", string.Format(".GetNodeList ... chain reference {0} entry and exit nodes undefined. ", chain.cid));

                        nodeList.Clear();
                        return nodeList;
                    }
                    int i;
                    if (!(s < e))
                    {
                        if (!(e < s))
                        {
                            ClassErrors.Write("Error1663", "ClassMcgLine", string.Format(".GetNodeList ... invalid reference s == e at c={0}", chain.cid));

                            nodeList.Clear();
                            return nodeList;
                        }

                        // Backward walk: for s = 5 and e = 2 this adds the nodes at positions 5,
                        // 4, 3 and 2.
                        i = s;
                        for (; e <= i; i--)
                            nodeList.Add(chain.Nodes[i]);
                    }
                    else
                    {
                        i = s;
                        for (; i <= e; i++)
                            nodeList.Add(chain.Nodes[i]);
                    }
                }
            return nodeList;
        }

        /// <summary>
        /// Builds the text shown for the line: a chart name line, then the acronym, fid and object
        /// title, then one line per attribute keyed by its numeric code. addName decides whether
        /// the chart name line is kept, because the false branch overwrites it. For example, false
        /// leaves just "LINE &lt;acronym&gt; &lt;fid&gt;" before the title.
        /// </summary>
        public string GetFeatureInformation(bool addName = true)
        {
            string txt = "MCG: " + mcg.GetChartName() + "\r" + "\n";
            if (addName)
                txt += string.Format("LINE {0} {1}", acronym, fid);
            else
                txt = string.Format("LINE {0} {1}", acronym, fid);
            
            ClassObject obj = ClassObjects.FindObject(acronym);
            if (obj != null)
                txt += string.Format(" {0}", obj.title);
            foreach (ushort k in attributes.Keys)
            {
                ClassAttribute att = attributes[k];

                if (acronym == "NAVLNE")
                {
                    string s = att.value;
                    if (att.acronym == "ORIENT")
                    {
                        try
                        {
                            // For navigation lines, ORIENT is shown turned by 180 degrees and
                            // truncated, so 210.5 becomes 30. If parsing fails, the error is
                            // logged and the raw value is shown.
                            int bearing = (int)((float.Parse(att.value, CultureInfo.InvariantCulture) + 180f) % 360f);
                            s = bearing.ToString();
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error1664", "ClassMcgLine", string.Format(".GetFeatureInformation NAVLNE ORIENT value '{0}': {1}", att.value, ex.Message));
                        }
                    }
                    txt += string.Format("\r\n{0}: {1}", k, s);
                }
                else
                    txt += string.Format("\r\n{0}: {1}", k, att.value);

                // Units depend only on the attribute acronym, so they are appended after the value
                // in both branches above.
                if (att.acronym == "ELEVAT" || att.acronym == "VALDCO")
                    txt += " meters";
                else if (att.acronym == "ORIENT")
                {
                    txt += " degrees";
                    if (acronym == "NAVLNE")
                        txt += " to markers";
                }

                // A type of 0 is filled in from ClassAttributes and written back to the attribute,
                // so later calls skip the lookup. Only types 'L' and 'E' get description text
                // appended, and only when that text is not blank.
                if (att.type == 0)
                    att.type = ClassAttributes.GetType(att.acronym);
                if (att.type == 'L' || att.type == 'E')
                {
                    string d = ClassMcgData.GetDescriptions(att, true);
                    if (!string.IsNullOrWhiteSpace(d))
                        txt += d;
                }
            }
            // Trim removes whitespace and line breaks at both ends, and then exactly one CRLF
            // closes the text.
            return txt.Trim() + "\r\n";
        }

        /// <summary>
        /// Reads a colour token from the first symbol table entry for the acronym whose
        /// instructions contain AC( when area is true, or LC( otherwise. The token is the text
        /// after the bracket up to the closing bracket, cut at the first comma: instructions
        /// AC(DEPDW,3) give DEPDW. Every failure returns UINFO.
        /// </summary>
        public string GetColorToken(bool area)
        {
            List<ClassSymbolTableItem> items = ClassSymbolTables.FindAreaItems(acronym);
            string colorToken = "UINFO";
            if (items.Count == 0)
                return colorToken;

            int index = -1;
            string s = "";
            string s1 = area ? "AC(" : "LC(";
            foreach (ClassSymbolTableItem item in items)
                if ((index = item.instructions.IndexOf(s1)) > -1)
                {
                    s = item.instructions.Substring(index += 3);
                    break;
                }
            // When no entry holds the bracket, the last IndexOf has left index at -1, so this test
            // also covers a search that found nothing.
            if (index < 0)
                return colorToken;

            // s already starts past the opening bracket, so the closing bracket is searched for
            // from the start of s.
            if ((index = s.IndexOf(")")) < 0)
                return colorToken;

            colorToken = s.Substring(0, index);

            if ((index = colorToken.IndexOf(",")) < 0)
                return colorToken;

            colorToken = colorToken.Substring(0, index);
            return colorToken;
        }

        public void DrawLine(Graphics g, bool highlight = false, bool black = false, bool areaPerimeter = false)
        {
            if (acronym == "M_SREL")
                return;
            if (!black && !areaPerimeter && !ClassObjects.LineObject(acronym))
            {
                ClassErrors.Write("Error1665", "ClassMcgLine", string.Format(".Draw ... fid {0} acronym '{1}' is not a line object", fid, acronym));
                highlight = true;
            }

            if (LineItems.Count == 0)
            {
                ClassErrors.Write("Error1666", "ClassMcgLine", string.Format(".Draw ... '{0}' LineItems.Count is zero", acronym));
                return;
            }

            int width = 1;
            string style = "SOLID";
            // The node list is built before the style is chosen, because the NAVLNE branch needs
            // its count.
            List<ClassMcgNode> nodeList = GetNodeList();
            Color color;
            if (black)
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                width = 3;
            }
            else if (highlight)
            {
                color = ClassColors.Colors.GetColor("UINFO");
                width = 5;
            }
            else if (acronym == "ACHARE")
            {
                color = ClassColors.Colors.GetColor("CHMGF");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "ACHBRT")
            {
                color = ClassColors.Colors.GetColor("CHMGF");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "ARCSLN")
            {
                color = ClassColors.Colors.GetColor("CHMGF");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "ADMARE")
            {
                color = ClassColors.Colors.GetColor("CHGRF");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "AIRARE")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "ASLXIS")
            {
                color = ClassColors.Colors.GetColor("CHMGF");
                style = "DASH";
                width = 3;
            }
            else if (acronym == "BRIDGE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "SOLID";
                width = 4;
            }
            else if (acronym == "BUAARE" || acronym == "BUISGL")
            {
                color = ClassColors.Colors.GetColor("LANDF");
            }
            else if (acronym == "CANALS")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                width = 1;
            }
            else if (acronym == "CAUSWY")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "CBLARE")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "CBLOHD")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 4;
            }
            else if (acronym == "CBLSUB")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
            }
            else if (acronym == "COALNE")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "CRANES")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "CTNARE")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "CTSARE")
            {
                color = ClassColors.Colors.GetColor("CHMGF");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "DAMCON")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "DEPARE")
            {
                // DEPARE takes its colour token from the depth value through ClassSoundings and
                // stores it in the colorToken field, so a later Draw uses the same colour. A
                // DRVAL1 that does not parse is reset to "-1" in the attribute itself and used as
                // -1.
                colorToken = "CHGRF";
                style = "SOLID";
                float drval1 = -1.0f;
                foreach (ushort k in attributes.Keys)
                {
                    ClassAttribute att = attributes[k];
                    if (att.acronym == "DRVAL1")
                    {
                        if (!string.IsNullOrWhiteSpace(att.value))
                            try
                            {
                                drval1 = float.Parse(att.value, CultureInfo.InvariantCulture);
                            }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1667", "ClassMcgLine", string.Format(".DrawLine ... invalid DEPARE DRVAL1 {0} set to -1 meters\r\nError: {1}", att.value, ex.Message));
                                att.value = "-1";
                                drval1 = -1f;
                            }
                    }
                    else if (att.acronym == "DRVAL2" && !string.IsNullOrWhiteSpace(att.value))
                        try
                        {
                            drval1 = float.Parse(att.value, CultureInfo.InvariantCulture);
                        }
                        catch (Exception ex)
                        {
                            float x = drval1 + 0.01f;
                            att.value = x.ToString("F2", CultureInfo.InvariantCulture);
                            ClassErrors.Write("Error1668", "ClassMcgLine", string.Format(".DrawLine ... invalid DEPARE DRVAL2 {0} set to {1} meters\r\nError: {2}", att.value, att.value, ex.Message));
                        }
                }
                colorToken = ClassSoundings.GetDepthLineColorToken(drval1);
                color = ClassColors.Colors.GetColor(colorToken);
            }
            else if (acronym == "DEPCNT")
            {
                // DEPCNT starts from CHGRF. A parsable VALDCO and any QUAPOS both end the loop, so
                // whichever comes first in attributes.Keys decides the result and the other is
                // never read. A VALDCO that does not parse is skipped with continue. A blank
                // QUAPOS stops the search and keeps CHGRF. Otherwise a QUAPOS of 0, or one that
                // does not parse, gives a solid DEPCN line and any other value a dashed one; a
                // QUAPOS that does not parse is blanked in the attribute.
                colorToken = "CHGRF";
                style = "SOLID";
                foreach (ushort k in attributes.Keys)
                {
                    ClassAttribute att = attributes[k];
                    if (att.acronym == "VALDCO" && !string.IsNullOrWhiteSpace(att.value))
                    {
                        float dco;
                        try
                        {
                            dco = float.Parse(att.value, CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            continue;
                        }

                        colorToken = ClassSoundings.GetDepthLineColorToken(dco);
                        break;
                    }
                    if (att.acronym == "QUAPOS")
                    {
                        if (string.IsNullOrWhiteSpace(att.value))
                            break;
                        int qu = 0;
                        try
                        {
                            qu = Convert.ToInt32(att.value);
                        }
                        catch (Exception ex)
                        {
                            qu = 0;
                            att.value = "";
                            ClassErrors.Write("Error1669", "ClassMcgLine", string.Format(".DrawLine ... invalid DEPCNT QUAPOS {0}\r\nError: {1}", att.value, ex.Message));
                        }

                        if (qu == 0)
                        {
                            colorToken = "DEPCN";
                            style = "SOLID";
                            width = 1;
                            break;
                        }
                        colorToken = "DEPCN";
                        style = "DASH";
                        width = 1;
                        break;
                    }
                }
                color = ClassColors.Colors.GetColor(colorToken);
            }
            else if (acronym == "DMPGRD")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "DOCARE")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "DRYDOC")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "DWRTPT")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 3;
            }
            else if (acronym == "DYKCON")
            {
                // DYKCON is drawn black and 2 wide when CONRAD is exactly "1", and in LANDF 3 wide
                // otherwise, including when CONRAD is missing.
                style = "SOLID";
                ushort comvis = (ushort)ClassAttributes.GetCode("CONRAD");
                if (attributes.ContainsKey(comvis) && attributes[comvis].value == "1")
                {
                    color = ClassColors.Colors.GetColor("CHBLK");
                    width = 2;
                }
                else
                {
                    color = ClassColors.Colors.GetColor("LANDF");
                    width = 3;
                }
            }
            else if (acronym == "FAIRWY")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "FERYRT")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "FLODOC")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "FORSTC")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                width = 3;
            }
            else if (acronym == "FSHFAC")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "FSHGRD")
            {
                color = ClassColors.Colors.GetColor("CHGRF");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "GATCON")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "HULKES")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "ICEARE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "ISTZNE")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "LAKARE")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "LNDELV")
            {
                color = ClassColors.Colors.GetColor("LANDF");
            }
            else if (acronym == "LNDMRK")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
            }
            else if (acronym == "LOGPON")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "LOKBSN")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "M_NSYS")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "M_QUAL")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "MARCUL")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "MIPARE")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "MORFAC")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "NAVLNE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
                // highlight is always false when this branch runs, because the highlight branch
                // comes first. A single-node navigation line is handed to DrawNavLine, and the
                // return keeps it from being drawn again below. Longer NAVLNE lines fall through
                // to the normal dashed drawing.
                if (nodeList.Count == 1)
                {
                    DrawNavLine(g, nodeList, color, width, style, highlight);
                    return;
                }
            }
            else if (acronym == "OBSTRN")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "OFSPLF")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 4;
            }
            else if (acronym == "OSPARE")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "PILBOP")
            {
                color = ClassColors.Colors.GetColor("TRFCF");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "PIPARE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "PIPSOL")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "PONTON")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "PRDARE")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "DASH";
            }
            else if (acronym == "PYLONS")
            {
                color = ClassColors.Colors.GetColor("CSTLN");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "RAILWY")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "RDOCAL")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "RECTRC")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "RESARE")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "RIVERS")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
            }
            else if (acronym == "ROADWY")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                width = 2;
            }
            else if (acronym == "RUNWAY")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                width = 3;
            }
            else if (acronym == "SBDARE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "SILTNK")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "SLOGRD")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "SLCONS")
            {
                // SLCONS is always dashed and 2 wide, and its colour follows CATSLO. For CATSLO 2,
                // a CONRAD of "1" gives CHBLK, any other CONRAD gives LANDF, and a missing CONRAD
                // gives CHGRD. CATSLO 6 does the same when CONRAD is present; otherwise CONVIS "1"
                // gives CHBLK, and any other or missing CONVIS gives CHGRD. Any other or missing
                // CATSLO gives CSTLN.
                ushort catslo = (ushort)ClassAttributes.GetCode("CATSLO");
                if (attributes.ContainsKey(catslo))
                {
                    ClassAttribute catsloAtt = attributes[catslo];
                    if (catsloAtt.value == "2")
                    {
                        catslo = (ushort)ClassAttributes.GetCode("CONRAD");
                        if (attributes.ContainsKey(catslo))
                        {
                            catsloAtt = attributes[catslo];
                            if (catsloAtt.value == "1")
                                color = ClassColors.Colors.GetColor("CHBLK");
                            else
                                color = ClassColors.Colors.GetColor("LANDF");
                        }
                        else
                            color = ClassColors.Colors.GetColor("CHGRD");
                    }
                    else if (catsloAtt.value == "6")
                    {
                        catslo = (ushort)ClassAttributes.GetCode("CONRAD");
                        if (attributes.ContainsKey(catslo))
                        {
                            catsloAtt = attributes[catslo];
                            if (catsloAtt.value == "1")
                                color = ClassColors.Colors.GetColor("CHBLK");
                            else
                                color = ClassColors.Colors.GetColor("LANDF");
                        }
                        else
                        {
                            catslo = (ushort)ClassAttributes.GetCode("CONVIS");
                            if (attributes.ContainsKey(catslo))
                            {
                                catsloAtt = attributes[catslo];
                                if (catsloAtt.value == "1")
                                    color = ClassColors.Colors.GetColor("CHBLK");
                                else
                                    color = ClassColors.Colors.GetColor("CHGRD");
                            }
                            else
                                color = ClassColors.Colors.GetColor("CHGRD");
                        }
                    }
                    else
                        color = ClassColors.Colors.GetColor("CSTLN");
                }
                else
                    color = ClassColors.Colors.GetColor("CSTLN");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "SLOTOP")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "SMCFAC")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "SOLID";
                width = 1;
            }
            else if (acronym == "SNDWAV")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 2;
            }
            else if (acronym == "SPLARE")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "SUBTLN")
            {
                color = ClassColors.Colors.GetColor("CHMGD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "SWPARE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "TSELNE")
            {
                color = ClassColors.Colors.GetColor("TRFCF");
                style = "SOLID";
                width = 6;
            }
            else if (acronym == "TSSBND")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 3;
            }
            else if (acronym == "TUNNEL")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "TWRTPT")
            {
                color = ClassColors.Colors.GetColor("TRFCD");
                style = "DASH";
                width = 4;
            }
            else if (acronym == "UNSARE")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "SOLID";
                width = 2;
            }
            else if (acronym == "VEGATN")
            {
                color = ClassColors.Colors.GetColor("LANDF");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "WATTUR")
            {
                color = ClassColors.Colors.GetColor("CHGRD");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "WEDKLP")
            {
                color = ClassColors.Colors.GetColor("CHGRF");
                style = "DASH";
                width = 1;
            }
            else if (acronym == "WRECKS")
            {
                color = ClassColors.Colors.GetColor("CHBLK");
                style = "DASH";
                width = 1;
            }
            else
                color = ClassColors.Colors.GetColor(colorToken);

            ClassVector v = new ClassVector();
            // GetNodeList returns an empty list for any bad chain reference, and that case stops
            // here.
            if (nodeList.Count == 0)
            {
                ClassErrors.Log("Error1670", string.Format("ClassMcgLine.Draw ... line l{0} {1} nodeList is empty", fid, acronym));
                return;
            }
            List<ClassCoordinate> list = new List<ClassCoordinate>();
            ClassMcgNode node1 = nodeList[0];
            ClassCoordinate c1 = new ClassCoordinate(node1.lat, node1.lon);
            list.Add(c1);
            // The line is cut into separate strokes wherever a node comes back to the coordinates
            // of the current stroke's start, so several closed rings in one node list are not
            // joined. node1 stays the stroke's start and moves only at a cut. For [A, B, C, A, D,
            // E, D] the strokes are A-B-C-A and D-E-D. No cut is made when the repeated node is
            // the last one.
            for (int index = 1; index < nodeList.Count; ++index)
            {
                ClassMcgNode node2 = nodeList[index];
                ClassCoordinate c2 = new ClassCoordinate(node2.lat, node2.lon);
                list.Add(c2);
                // The start of the next stroke is taken with ++index, so the loop resumes after
                // it. The shared list is cleared only after DrawLineXY has returned.
                if (node1.lat == node2.lat && node1.lon == node2.lon && index + 1 < nodeList.Count)
                {
                    v.List = list;
                    v.bConvertFromLatLon = false;
                    v.DrawLineXY(style, width, color, g, false);
                    list.Clear();
                    node1 = nodeList[++index];
                    ClassCoordinate c3 = new ClassCoordinate(node1.lat, node1.lon);
                    list.Add(c3);
                }
            }

            v.List = list;
            v.bConvertFromLatLon = false;
            v.DrawLineXY(style, width, color, g, false);
            // v.List is the same list object, so after a cut the highlight rings are centred on
            // the first coordinate of the last stroke, not of the whole line. Nothing is ringed
            // when that point has a negative screen x or y, and a stroke of one coordinate also
            // gets a DrawPoint mark.
            if (highlight)
            {
                float x = ClassForms.formMarinePlotter.GetXfromLon(v.List[0].lon);
                float y = ClassForms.formMarinePlotter.GetYfromLat(v.List[0].lat);
                if (x < 0 || y < 0)
                    return;
                if (list.Count == 1)
                    v.DrawPoint(g, ClassColors.Colors.GetColor("UINFO"), 5);

                // Four rings of radius 8, 13, 18 and 23 pixels alternate black and white; the
                // inner two are 2 pixels wide and the outer two 3.
                using (Pen pen = new Pen(ClassColors.Colors.GetColor("CHWHT"), 1.0f))
                {
                    pen.Width = 2f;
                    pen.Color = ClassColors.Colors.GetColor("CHBLK");
                    g.DrawEllipse(pen, x - 8f, y - 8f, 16f, 16f);
                    pen.Width = 2f;
                    pen.Color = ClassColors.Colors.GetColor("CHWHT");
                    g.DrawEllipse(pen, x - 13f, y - 13f, 26f, 26f);
                    pen.Width = 3f;
                    pen.Color = ClassColors.Colors.GetColor("CHBLK");
                    g.DrawEllipse(pen, x - 18f, y - 18f, 36f, 36f);
                    pen.Width = 3f;
                    pen.Color = ClassColors.Colors.GetColor("CHWHT");
                    g.DrawEllipse(pen, x - 23f, y - 23f, 46f, 46f);
                }
            }
        }

        /// <summary>
        /// Draws this line highlighted onto a clone of the overlay bitmap and shows the clone. The
        /// using block disposes the Graphics before the bitmap is passed to SetImage.
        /// </summary>
        public void DrawLine()
        {
            Bitmap clone = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(clone))
                DrawLine(g, true);
            ClassForms.formMarinePlotter.SetImage(clone, false);
        }

        /// <summary>
        /// Plain draw in the colour of the colorToken field, solid and 3 wide, joining every
        /// expanded node in one stroke with no cuts at repeated points.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (LineItems.Count == 0)
            {
                ClassErrors.Write("Error1671", "ClassMcgLine", string.Format(".Draw ... '{0}' LineItems.Count is zero", acronym));
                return;
            }

            List<ClassMcgNode> nodeList = GetNodeList();
            ClassVector v = new ClassVector();
            if (nodeList.Count == 0)
            {
                ClassErrors.Log("Error1672", string.Format("ClassMcgLine.Draw ... line l{0} {1} nodeList is empty", fid, acronym));
                return;
            }
            List<ClassCoordinate> list = new List<ClassCoordinate>();
            for (int index = 0; index < nodeList.Count; ++index)
            {
                ClassCoordinate c = new ClassCoordinate(nodeList[index].lat, nodeList[index].lon);
                list.Add(c);
            }
            Color color = ClassColors.Colors.GetColor(colorToken);
            v.List = list;
            v.bConvertFromLatLon = false;
            v.DrawLineXY("SOLID", 3, color, g, false);
        }

        /// <summary>
        /// Cache behind Rectangle, filled on the first read.
        /// </summary>
        private ClassRectangleLatLon rectangle;
        /// <summary>
        /// Set by Select and read by Insert(lat, lon) and GetSelectedNode. It is cleared by Select
        /// when nothing is hit, and by Remove and Clear.
        /// </summary>
        public ClassMcgNode selectedNode;
        public ClassSymbol symbol;

        /// <summary>
        /// Bounding box of the expanded nodes, computed on the first read and returned unchanged
        /// afterwards; no member here resets it. The arguments are the largest latitude, the
        /// smallest longitude, the smallest latitude and the largest longitude. With no nodes, the
        /// two largest values stay at double.MinValue and the two smallest at double.MaxValue.
        /// </summary>
        public ClassRectangleLatLon Rectangle
        {
            get
            {
                if (rectangle == null)
                {
                    double north = double.MinValue;
                    double min1 = double.MaxValue;
                    double min2 = double.MaxValue;
                    double east = double.MinValue;
                    foreach (ClassMcgNode item in GetNodeList())
                    {
                        if (north < item.lat)
                            north = item.lat;
                        if (min1 > item.lat)
                            min1 = item.lat;
                        if (min2 > item.lon)
                            min2 = item.lon;
                        if (east < item.lon)
                            east = item.lon;
                    }
                    rectangle = new ClassRectangleLatLon(north, min2, min1, east, "");
                }
                return rectangle;
            }
        }

        /// <summary>
        /// Drops every stored copy, after which CanUndo returns false.
        /// </summary>
        public void ClearUndo()
        {
            undoStack.Clear();
        }
    }
}

/*
 * Holds one ordered list of MCG nodes as a chain and edits it through add, append, insert, remove
 * and delete calls. The editing methods push an undo entry before they change the list, and most
 * of them also mark the owning data set modified. Undo pops either a plain copy of the node list
 * or a DeletedItem, which also restores a deleted node's coordinates. Drawing converts each node's
 * lon/lat to screen pixels through the main form and joins consecutive nodes with lines.
 * Identifiers come from the owning ClassMcgData's chain collection, so a chain must be built
 * against the data set that later looks it up.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms.VisualStyles;

namespace MarinePlotter
{
   public class ClassMcgChain
   {
      // A mcg chain is a series of hard connected mcg nodes. A chain is terminated by connecting back to the first node
      // or it is a separated chain if it terminates at an arbitrary point.

      private readonly ClassMcgData mcg;

      /// <summary>
      /// Chain identifier taken from the collection's counter; GetChain finds chains by this value.
      /// </summary>
      public uint cid;
      /// <summary>
      /// Nodes in drawing order; a closed chain repeats its first node as its last entry (see
      /// IsClosed). Undo replaces this list object, so callers should not keep a reference to it
      /// across an Undo.
      /// </summary>
      public List<ClassMcgNode> Nodes = new List<ClassMcgNode>();

      /// <summary>
      /// Holds either List&lt;ClassMcgNode&gt; copies from PushData or DeletedItem records from
      /// Delete; Undo tells them apart by type.
      /// </summary>
      private readonly Stack<object> undoStack = new Stack<object>();

      /// <summary>
      /// Takes the next identifier from the collection's counter, e.g. 4 when three were issued
      /// before.
      /// </summary>
      public ClassMcgChain(ClassMcgData mcg)
      {
         cid = mcg.Chains.GetIdentifier();
         this.mcg = mcg;
      }

      /// <summary>
      /// Keeps the given identifier, as when loading stored chains, and raises the collection's
      /// counter to at least cid so later automatic ids come after it.
      /// </summary>
      public ClassMcgChain(ClassMcgData mcg, uint cid)
      {
         this.cid = mcg.Chains.GetIdentifier(cid);
         this.mcg = mcg;
      }

      /// <summary>
      /// Builds the info text: the chart name, then the chain id on a new line, then any user
      /// descriptions the data set holds for this chain.
      /// </summary>
      public string GetFeatureInformation()
      {
         var body = "MCG: " + mcg.GetChartName();
         body += $"\r\nChain {cid}";
         body += mcg.GetChainUserDescriptions(this);

         return body;
      }

      public List<string> GetDescription()
      {
         var temp = new List<string>
         {
            $"MCG chain\r\nvid {cid}"
         };

         if (temp.Count == 1)
            temp.Add("is not used!");

         return temp;
      }

      /// <summary>
      /// Draws onto g in screen pixels: the first node as a filled 4-pixel dot, then a line from
      /// each node to the one before it. With drawNodes set, outlines are drawn at both ends of
      /// every segment, so inner nodes are outlined twice. A list with zero or one node draws no
      /// line.
      /// </summary>
      public void Draw(Graphics g, bool drawNodes = true, bool selected = false)
      {
         bool first = true;
         float lastx = float.NaN, lasty = float.NaN;

         using (Brush brush = new SolidBrush(ClassColors.Colors.GetColor("UINFO")))
         {
            using (Pen pen = new Pen(ClassColors.Colors.GetColor("UINFO"), 1f))
            {
               foreach (var node in Nodes)
               {
                  if (first)
                  {
                     lastx = ClassForms.formMarinePlotter.GetXfromLon(node.lon);
                     lasty = ClassForms.formMarinePlotter.GetYfromLat(node.lat);
                     g.FillEllipse(brush, (float)(lastx - 2), (float)(lasty - 2), 4, 4);
                     first = false;
                  }
                  else
                  {
                     float thisx = ClassForms.formMarinePlotter.GetXfromLon(node.lon);
                     float thisy = ClassForms.formMarinePlotter.GetYfromLat(node.lat);

                     if (drawNodes)
                     {
                        g.DrawEllipse(pen, lastx - 2, lasty - 2, 4, 4);
                        g.DrawEllipse(pen, thisx - 2, thisy - 2, 4, 4);
                     }

                     if (selected)
                     {
                        // A selected chain is drawn 3 pixels wide; the width goes back to 1
                        // because the same pen is reused for later segments and node circles.
                        pen.Width = 3;
                        g.DrawLine(pen, lastx, lasty, thisx, thisy);
                        pen.Width = 1;

                        var midx = (lastx + thisx) / 2;
                        var midy = (lasty + thisy) / 2;

                        // The direction arrow from midpoint to end is added only when the
                        // half-segment spans more than 8 pixels both horizontally and vertically;
                        // e.g. from (0,0) to (40,10) the half-segment is 20 by 5, so no arrow is
                        // drawn, and a purely horizontal segment never gets one.
                        if (Math.Abs(thisx - midx) > 8 && Math.Abs(thisy - midy) > 8)
                        {
                           pen.StartCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                           pen.EndCap = System.Drawing.Drawing2D.LineCap.ArrowAnchor;
                           pen.Width = 5;
                           g.DrawLine(pen, midx, midy, thisx, thisy);
                           pen.Width = 1;
                           // Caps are reset so that later lines and circles drawn with this pen
                           // have no arrowheads.
                           pen.StartCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                           pen.EndCap = System.Drawing.Drawing2D.LineCap.NoAnchor;
                        }
                     }
                     else
                     {
                        pen.Width = 1;
                        g.DrawLine(pen, lastx, lasty, thisx, thisy);
                     }

                     lastx = thisx;
                     lasty = thisy;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Draws this chain with node outlines, unselected, on the bitmap returned by GetOverlayClone
      /// and hands that bitmap to the main form for display.
      /// </summary>
      public void Draw()
      {
         Bitmap overlay = ClassBitmaps.GetOverlayClone();

         using (Graphics g = ClassDisplay.GetGraphics(overlay))
         {
            Draw(g, true, false);
         }

         ClassForms.formMarinePlotter.SetImage(overlay, false);
      }

      /// <summary>
      /// Appends an existing node by id; the same node object can appear in several chains, or
      /// twice in one chain, which is how a chain closes back to its start. An unknown id is
      /// logged, and nothing is pushed or changed.
      /// </summary>
      public ClassMcgNode Add(uint nid)
      {
         ClassMcgNode node = mcg.Nodes.GetNode(nid);

         if (node == null)
         {
            ClassErrors.Write("Error1511", "ClassMcgChain", $".Add ... Could not reference undefined node {nid}.");
            return null;
         }

         PushData();

         mcg.SetModified(true);
         Nodes.Add(node);

         return node;
      }

      /// <summary>
      /// Creates a new node at lat/lon in the data set and appends it; a closed chain refuses new
      /// nodes and returns null without creating one.
      /// </summary>
      public ClassMcgNode Add(double lat, double lon)
      {
         if (IsClosed()) return null;

         ClassMcgNode node = mcg.Nodes.AddNode(lat, lon, false);

         if (node == null)
            return null;

         PushData();

         mcg.SetModified(true);
         Nodes.Add(node);

         return node;
      }


      /// <summary>
      /// Inserts node right after afterNode. A null afterNode or an empty list returns node without
      /// inserting it, so a non-null result does not by itself prove that an insert happened.
      /// </summary>
      public ClassMcgNode Add(ClassMcgNode afterNode, ClassMcgNode node)
      {
         if (afterNode == null) return node;

         if (Nodes.Count == 0)
            return node;

         for (var ii = 0; ii < Nodes.Count; ii++)
         {
            if (Nodes[ii] == afterNode)
            {
               // ii is advanced to the insert index. The insert is refused when that index is past
               // the last slot, so nothing is placed after the final node, and null is returned.
               if ((ii = ii + 1) < Nodes.Count)
               {
                  PushData();
                  Nodes.Insert(ii, node);

                  mcg.SetModified(true);
                  return node;
               }

               return null;
            }
         }

         return null;
      }

      /// <summary>
      /// Returns the first node inside the box given in degrees, with inclusive bounds; in a closed
      /// chain the earliest occurrence of the repeated node is returned.
      /// </summary>
      public ClassMcgNode GetNode(double north, double west, double south, double east)
      {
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
      /// Turns a 12-pixel square centred on x,y into a lat/lon box through the projection; y - 6
      /// gives the north edge because screen y grows downward. W and H are passed to the projection
      /// as the view size.
      /// </summary>
      public ClassMcgNode SelectNode(ClassMercatorProjection MP, int x, int y, int W, int H)
      {
         var north = MP.GetLatFromY(y - 6, H);
         var west = MP.GetLonFromX(x - 6, W);
         var south = MP.GetLatFromY(y + 6, H);
         var east = MP.GetLonFromX(x + 6, W);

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
      /// Compares with ==, so a match means the node object itself, not another node at the same
      /// position.
      /// </summary>
      public bool Contains(ClassMcgNode node)
      {
         foreach (var nd in Nodes)
            if (nd == node)
               return true;

         return false;
      }

      /// <summary>
      /// The snapshot is pushed before it is known whether the node is present, so a failed remove
      /// still leaves an undo entry. List.Remove takes only the first occurrence, so a closing
      /// duplicate at the end stays in place.
      /// </summary>
      public bool RemoveSelectedNode(ClassMcgNode node)
      {
         if (node == null) return false;

         PushData();

         if (Nodes.Remove(node)) 
            return true;

         return false;
      }

      public ClassMcgNode Append(ClassMcgNode node)
      {
         if (node == null) return null;

         PushData();

         Nodes.Add(node);
         mcg.SetModified(true);

         return node;
      }

      /// <summary>
      /// Works like Add(afterNode, node), but a match on the last node appends instead of failing.
      /// Checking the last node first also matters for a closed chain, whose first and last entries
      /// are the same node: the loop alone would insert after index 0.
      /// </summary>
      public ClassMcgNode Append(ClassMcgNode afterNode, ClassMcgNode node)
      {
         if (afterNode == null || node == null) return null;

         if (Nodes.Count > 0 && afterNode == Nodes[Nodes.Count - 1])
         {
            PushData();

            Nodes.Add(node);

            mcg.SetModified(true);
            return node;
         }

         for (var ii = 0; ii < Nodes.Count; ii++)
         {
            if (Nodes[ii] == afterNode)
            {
               // Here, as in Add, inserting just before the final node is allowed; only a match
               // on the last node falls through and appends.
               if ((ii = ii + 1) < Nodes.Count)
               {
                  PushData();

                  Nodes.Insert(ii, node);

                  mcg.SetModified(true);
                  return node;
               }

               PushData();

               Nodes.Add(node);
               mcg.SetModified(true);

               return node;
            }
         }

         return null;
      }

      /// <summary>
      /// Puts node in front of the first occurrence of beforeNode; returns false, with nothing
      /// pushed, when beforeNode is not in the list.
      /// </summary>
      public bool Insert(ClassMcgNode beforeNode, ClassMcgNode node)
      {
         if (beforeNode == null || node == null) return false;

         if (Nodes.Count == 0)
         {
            // ignore the before node

            PushData();

            Nodes.Add(node);
            mcg.SetModified(true);

            return true;
         }

         for (var ii = 0; ii < Nodes.Count; ii++)
         {
            if (Nodes[ii] == beforeNode)
            {
               PushData();

               Nodes.Insert(ii, node);
               mcg.SetModified(true);

               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Reuses a node the data set already has at lat/lon, otherwise creates one, and then inserts
      /// it after afterNode through Add. The result is false when afterNode is the last node or is
      /// not in the chain.
      /// </summary>
      public bool InsertAfterSelectedNode(ClassMcgNode afterNode, double lat, double lon)
      {
         if (afterNode == null) return false;

         ClassMcgNode node = mcg.Nodes.GetNode(lat, lon);

         if (node == null)
         {
            node = mcg.Nodes.AddNode(lat, lon, false);
         }

         PushData();

         afterNode = Add(afterNode, node);

         return afterNode != null;
      }

      /// <summary>
      /// Moves the node object itself, so every chain that shares the node moves with it; no undo
      /// entry is pushed.
      /// </summary>
      public bool MoveSelectedNode(ClassMcgNode node, double lat, double lon)
      {
         if (node == null)
         {
            return false;
         }

         return node.Move(lat, lon);
      }

      /// <summary>
      /// Does nothing while the editor's buttonNone is checked, so no undo history builds up in
      /// that mode.
      /// </summary>
      public void PushData()
      {
         if (ClassForms.formMcgEditor.buttonNone.Checked) return;

         undoStack.Push(Nodes.ToList());      // ToList creates a copy of nodes and push that, the ref remains the same thus the content would change!
      }

      /// <summary>
      /// Undo record for Delete: the list as it was before removal, plus the removed node and its
      /// coordinates at that moment.
      /// </summary>
      private struct DeletedItem
      {
         public List<ClassMcgNode> nodes;
         public ClassMcgNode node;
         public double lat;
         public double lon;
      }

      /// <summary>
      /// Shoelace sum over lon/lat in degrees, wrapping from the last node back to the first, with
      /// the sign flipped. Trace for (lon,lat) (0,0),(1,0),(1,1),(0,1): s1 = 2, s2 = 0, and the
      /// result is -(2-0)/2 = -1, so this counter-clockwise square gives a negative area. A closed
      /// chain's repeated end node adds the same amount to both sums, so it does not change the
      /// result.
      /// </summary>
      public double CalculateArea()
      {
         double area = 0;
         double s1 = 0;
         double s2 = 0;
         double lat;
         double lon;

         if (Nodes.Count == 0)
            return 0;

         lon = Nodes[0].lon;
         lat = Nodes[0].lat;

         for (var ii = 1; ii < Nodes.Count; ii++)
         {
            var nlon = Nodes[ii].lon;
            var nlat = Nodes[ii].lat;

            s1 += lon * nlat;
            s2 += nlon * lat;

            lon = nlon;
            lat = nlat;
         }

         s1 += lon * Nodes[0].lat;
         s2 += Nodes[0].lon * lat;

         area += -(s1 - s2) / 2;

         return area;
      }

      /// <summary>
      /// Pushes a DeletedItem directly instead of calling PushData, so a delete is recorded even
      /// while buttonNone is checked. Only the first occurrence of the node is removed.
      /// </summary>
      public bool Delete(ClassMcgNode node)
      {
         if (node == null) return false;

         DeletedItem item = new DeletedItem
         {
            lat = node.lat,
            lon = node.lon,
            nodes = Nodes.ToList(),
            node = node
         };

         undoStack.Push(item);

         Nodes.Remove(node);

         mcg.SetModified(true);

         return true;
      }

      /// <summary>
      /// Empties the chain after a snapshot, so Undo can bring the whole list back; the data set is
      /// not marked modified here.
      /// </summary>
      public void Clear()
      {
         PushData();

         Nodes.Clear();
      }

      /// <summary>
      /// A chain counts as closed when it has at least five entries and its last entry is the same
      /// node as its first; e.g. A,B,C,D,A gives len 4 and is closed, while A,B,C,A is not.
      /// </summary>
      public bool IsClosed()
      {
         int len = Nodes.Count - 1;

         if (len < 4) 
            return false;

         return Nodes[0] == Nodes[len];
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
      /// Restores the popped state by replacing Nodes with the stored list. Node objects are
      /// shared, not copied, so only a Delete entry brings back coordinates, and only those of the
      /// deleted node; a list snapshot restores order and membership only.
      /// </summary>
      public bool Undo()
      {
         if (undoStack.Count == 0) return false;

         var item = undoStack.Pop();

         if (item is DeletedItem)
         {
            var deleted = (DeletedItem)item;

            Nodes = deleted.nodes;

            foreach(var node in Nodes)
            {
               if (node == deleted.node)
               {
                  node.lon = deleted.lon;
                  node.lat = deleted.lat;
                  break;
               }
            }
         }
         else if (item is List<ClassMcgNode>)
         {
            // rollback sequence list

            Nodes = (List<ClassMcgNode>)item;
         }

         return true;
      }
   }
}

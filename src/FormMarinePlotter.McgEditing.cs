/*
 * Lets the main plotter form edit and display the features of the MCG held by the editor form. It
 * keeps the chart rectangle chosen for display and runs modal dialogs that create or change
 * points, lines and areas. It draws MCG objects onto the bitmap from ClassBitmaps.GetOverlayClone
 * and shows the result through SetImage. It maps a mouse position to the nodes, chains, soundings,
 * points, lines and areas near it, mostly by converting the screen point plus and minus 6 pixels
 * to latitude and longitude and keeping objects with a node in that box. The selection fields
 * mcgSelectedLine, mcgSelectedArea, mcgSelectedPoint, mcgSelectedNode, mcgSelectedChain and
 * mcgSelectedSounding are read and written by the editing, drawing and selection methods alike,
 * and most drawing loops stop early once bTerminate is set.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Linq;

using ShapefileLib;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {

        #region Draw Selected Chart Rectangle

        /// <summary>
        /// For when we are looking for available charts to load
        /// </summary>
        private ClassRectangleLatLon selectedChartRectangle;

        /// <summary>
        /// Establishes the boundaries for the displayed chart
        /// </summary>
        public void SetSelectedChartRectangle(ClassRectangleLatLon R1)
        {
            // A null rectangle clears the selection only when one was set before. In that case the
            // chart type falls back to Unknown and the overlay is redrawn once, so repeated null
            // calls do nothing.
            if (R1 == null)
            {
                if (this.priorSelectedChartRectangle != null)
                {
                    this.selectedChartType = ChartType.Unknown;
                    this.priorSelectedChartRectangle = null;
                    this.selectedChartRectangle = null;
                    this.ShouldDrawNewOverlay();
                }
                return;
            }

            // The comparison is made against priorSelectedChartRectangle, not
            // selectedChartRectangle. Both fields are set together below, so after any change made
            // here they hold the same object.
            ClassRectangleLatLon R2 = this.priorSelectedChartRectangle;
            // Passing the same object again returns without a redraw, even if its corners were
            // changed in place since the last call.
            if (ReferenceEquals(R1, R2))
            {
                return;
            }
            // For the first rectangle after none, it is stored in both fields and the overlay is
            // redrawn.
            if (R2 == null)
            {
                this.priorSelectedChartRectangle = R1;
                this.selectedChartRectangle = R1;
                this.ShouldDrawNewOverlay();
                return;
            }
            // A different object only replaces the stored one when an edge differs. For example, a
            // new rectangle with North 50, West -5, South 49, East -4 that replaces one with the
            // same four values keeps the old object stored and triggers no redraw.
            if (R1.North != R2.North ||
                R1.West != R2.West ||
                R1.South != R2.South ||
                R1.East != R2.East)
            {
                this.priorSelectedChartRectangle = R1;
                this.selectedChartRectangle = R1;
                this.ShouldDrawNewOverlay();

            }
        }
        #endregion

        #region MCG Feature Editing

        /// <summary>
        /// Edits an existing point feature and redraws it on the overlay.
        /// </summary>
        private void McgPointModify(ClassMcgPoint point)
        {
            // Nothing happens for a null point or when the editor holds no MCG.
            if (point == null)
            {
                return;
            }
            if (ClassForms.formMcgEditor.GetMCG() == null)
            {
                return;
            }
            // The point may be swapped for another one from SelectFromMultiplePointObjects. A null
            // result ends the edit without opening the dialog.
            point = this.SelectFromMultiplePointObjects(point);
            if (point == null)
            {
                return;
            }
            using FormMcgEditFeaturePoint form = new FormMcgEditFeaturePoint(point);
            // Only an accepted dialog changes anything here. A cancelled edit leaves the label,
            // the modified flag and the display as they were.
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                ClassMcgFeaturePoints points = point.mcg.Points;
                // The points label is refreshed from the point's own MCG. Nothing is added in this
                // method, so the count is only redisplayed.
                ClassForms.formMcgEditor.labelPoints.Text = points.list.Count.ToString();
                ClassForms.formMcgEditor.SetModified(true);
                // Only the edited point is drawn onto the overlay bitmap before SetImage shows it.
                Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                using (Graphics g = ClassDisplay.GetGraphics(bitmap))
                {
                    point.Draw(g, false, false);
                    this.SetImage(bitmap, false);
                }
            }
        }

        /// <summary>
        /// Creates a new line feature starting at the given location.
        /// </summary>
        private void McgLineCreate(ClassMcgFeatureLines lines, double lat, double lon)
        {
            // Without an MCG in the editor, an error is logged and no line is made.
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                ClassErrors.Write("Error0224", "FormMarinePlotter", ".McgLineCreate ... MCG undefined.");
                return;
            }
            // The line is built from the given position in the editor's MCG. McgLineModify is
            // called with create set, so the line joins mcg.Lines only if the user accepts the
            // dialog.
            ClassMcgLine line = new ClassMcgLine("ClassMcgLine", mcg, lat, lon);
            // A true result makes the new line the selection. A false result, from a cancelled
            // dialog or from a line with no nodes, clears mcgSelectedLine here, even though
            // McgLineModify may already have set it.
            if (this.McgLineModify(mcg, line, true))
            {
                this.mcgSelectedLine = line;
                return;
            }
            this.mcgSelectedLine = null;
        }

        /// <summary>
        /// Creates a new line feature starting at an existing node.
        /// </summary>
        private void McgLineCreate(ClassMcgFeatureLines lines, ClassMcgNode node)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                ClassErrors.Write("Error0225", "FormMarinePlotter", ".McgLineCreate ... MCG undefined.");
                return;
            }
            // Works like the position overload but starts from an existing node. A false result
            // here leaves mcgSelectedLine as it was.
            ClassMcgLine line = new ClassMcgLine("ClassMcgLine", mcg, node);
            if (this.McgLineModify(mcg, line, true))
            {
                this.mcgSelectedLine = line;
            }
        }

        /// <summary>
        /// Edits a line feature, adding it to the MCG when it is new. A cancelled new line drops its lone node.
        /// </summary>
        private bool McgLineModify(ClassMcgData mcg, ClassMcgLine line, bool create = false)
        {
            // A null line logs an error and returns false without opening a dialog.
            if (line == null)
            {
                ClassErrors.Write("Error0226", "FormMarinePlotter", ".McgLineCreate ... Line undefined.");
                return false;
            }
            using FormMcgEditFeatureLine form = new FormMcgEditFeatureLine(line);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The count label is taken from the editor's GetLines, while a new line is added
                // to mcg.Lines.
                ClassMcgFeatureLines lines = ClassForms.formMcgEditor.GetLines();
                // Only a new line is added to the MCG and made the selection. An existing line is
                // not added again.
                if (create)
                {
                    mcg.Lines.Add(line);
                    this.mcgSelectedLine = line;
                    ClassForms.formMcgEditor.labelLines.Text = lines.list.Count.ToString();
                }
                ClassForms.formMcgEditor.SetModified(true);
                Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                List<ClassMcgNode> nodeList = line.GetNodeList();
                // A line without nodes logs an error and returns false. If the line was new, it
                // has by then already been added, selected and flagged as modified.
                if (nodeList.Count == 0)
                {
                    ClassErrors.Write("Error0227", "FormMarinePlotter", ".McgLineCreate ... No line node to draw.");
                    return false;
                }
                // Only the first node is marked. The line's symbol, if it has one, is drawn there,
                // and a red 5 by 5 pixel square is drawn from x-2 to x+3. For a first node at
                // screen point (200, 120), the square spans 198 to 203 across and 118 to 123 down.
                ClassMcgNode first = nodeList[0];
                float x = this.GetXfromLon(first.lon);
                float y = this.GetYfromLat(first.lat);
                using (Graphics g = ClassDisplay.GetGraphics(bitmap))
                {
                    if (line.symbol != null)
                    {
                        line.symbol.Draw(g, 1f, 1f, x, y);
                    }
                    g.DrawRectangle(Pens.Red, x - 2f, y - 2f, 5f, 5f);
                    this.SetImage(bitmap, false);
                }
                return true;
            }
            // A cancelled dialog leaves a lone start node. If the line's only item is a node that no
            // feature uses, that node is removed from the MCG, so cancelling a new line leaves no
            // stray node, while an existing line or a feature sharing the node keeps it.
            if (line.LineItems.Count == 1)
            {
                // The as cast gives null when the single item is not a node, and then nothing is
                // removed.
                ClassMcgNode node = line.LineItems[0] as ClassMcgNode;
                if (node != null && !mcg.InUse(node))
                {
                    mcg.Nodes.Remove(node);
                }
            }
            return false;
        }

        /// <summary>
        /// Creates a new area feature starting at the given location.
        /// </summary>
        private void McgAreaCreate(ClassMcgFeatureAreas areas, double lat, double lon)
        {
            // Without an MCG in the editor, an error is logged and no area is made. The result of
            // McgAreaModify is not used, so a new area becomes mcgSelectedArea only inside
            // McgAreaModify, when the dialog is accepted.
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                ClassErrors.Write("Error0228", "FormMarinePlotter", ".McgAreaCreate ... MCG undefined.");
                return;
            }
            // The area is built from the given position and joins mcg.Areas only if the dialog is
            // accepted.
            ClassMcgArea area = new ClassMcgArea(mcg, lat, lon);
            this.McgAreaModify(mcg, area, true);
        }

        /// <summary>
        /// Creates a new area feature starting at an existing node.
        /// </summary>
        private void McgAreaCreate(ClassMcgFeatureAreas areas, ClassMcgNode node)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                ClassErrors.Write("Error0229", "FormMarinePlotter", ".McgAreaCreate ... MCG undefined.");
                return;
            }
            ClassMcgArea area = new ClassMcgArea(mcg, node);
            this.McgAreaModify(mcg, area, true);
        }

        /// <summary>
        /// Edits an area feature, adding it to the MCG when it is new. A cancelled new area drops its lone node.
        /// </summary>
        private bool McgAreaModify(ClassMcgData mcg, ClassMcgArea area, bool create = false)
        {
            if (area == null)
            {
                ClassErrors.Write("Error0230", "FormMarinePlotter", ".McgAreaModify ... Area undefined.");
                return false;
            }
            using FormMcgEditFeatureArea form = new FormMcgEditFeatureArea(area);
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                // The MCG is checked only after the dialog is accepted. If the error is logged
                // here, a new area is left out of the MCG.
                if (mcg == null)
                {
                    ClassErrors.Write("Error0231", "FormMarinePlotter", ".McgAreaModify ... MCG undefined");
                    return false;
                }
                if (create)
                {
                    // CheckClosure is called on a new area before it is added to mcg.Areas and
                    // before IsClosed is tested below.
                    area.CheckClosure();
                    mcg.Areas.Add(area);
                    this.mcgSelectedArea = area;
                    // Unlike the line label, the area label counts mcg.Areas directly.
                    ClassForms.formMcgEditor.labelAreas.Text = mcg.Areas.list.Count.ToString();
                }
                // A closed area with an acronym that is not blank and not NEWOBJ loses its symbol,
                // so only the red square is drawn at its first node below. An open area, or one
                // still named NEWOBJ, keeps its symbol. This applies to existing areas as well as
                // new ones.
                if (area.IsClosed() && !string.IsNullOrWhiteSpace(area.acronym) && area.acronym != "NEWOBJ")
                {
                    area.symbol = null;
                }
                ClassForms.formMcgEditor.SetModified(true);
                Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                List<ClassMcgNode> nodeList = area.GetNodeList();
                // An area without nodes logs an error and returns false, after a new area has
                // already been added and flagged as modified.
                if (nodeList.Count == 0)
                {
                    ClassErrors.Write("Error0232", "FormMarinePlotter", ".McgAreaModify ... No node to draw.");
                    return false;
                }
                // The first node gets the symbol, if any, and the red 5 by 5 pixel square reaching
                // from 2 pixels left of and above the node to 3 pixels right of and below it.
                ClassMcgNode first = nodeList[0];
                float x = this.GetXfromLon(first.lon);
                float y = this.GetYfromLat(first.lat);
                using (Graphics g = ClassDisplay.GetGraphics(bitmap))
                {
                    if (area.symbol != null)
                    {
                        area.symbol.Draw(g, 1f, 1f, x, y);
                    }
                    g.DrawRectangle(Pens.Red, x - 2f, y - 2f, 5f, 5f);
                    this.SetImage(bitmap, false);
                }
                return true;
            }
            // A cancelled dialog leaves a lone start node. If the area's only item is a node that no
            // feature uses, that node is removed from the MCG, so an abandoned new area leaves no
            // stray node, while an existing area or a feature sharing the node keeps it.
            if (area.LineItems.Count == 1)
            {
                // The as cast gives null when the single item is not a node, and then nothing is
                // removed from mcg.Nodes.
                ClassMcgNode node = area.LineItems[0] as ClassMcgNode;
                if (node != null && !mcg.InUse(node))
                {
                    mcg.Nodes.Remove(node);
                }
            }
            return false;
        }

        /// <summary>
        /// Draws a line between two nodes on the overlay.
        /// </summary>
        private void McgDrawLine(ClassMcgNode n1, ClassMcgNode n2)
        {
            // Both ends are converted to screen coordinates with the current view. The segment is
            // drawn only on the overlay bitmap and shown at once, and nothing is stored in the
            // MCG.
            float x1 = this.GetXfromLon(n1.lon);
            float y1 = this.GetYfromLat(n1.lat);
            float x2 = this.GetXfromLon(n2.lon);
            float y2 = this.GetYfromLat(n2.lat);
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                // The pen is 2 pixels wide in the UINFO colour and is disposed right after the
                // single DrawLine.
                using (Pen pen = new Pen(ClassColors.Colors.GetColor("UINFO"), 2f))
                {
                    g.DrawLine(pen, x1, y1, x2, y2);
                }
                this.SetImage(bitmap, false);
            }
        }

        /// <summary>
        /// Punches a hole into an area when every node of the hole lies inside the area.
        /// </summary>
        private void McgPunchAreaHole(ClassMcgArea area, ClassMcgArea hole)
        {
            // A null area or hole returns silently, with no message and no cursor change.
            if (area == null || hole == null)
            {
                return;
            }
            // The wait cursor stays on during the containment test and the punch. It is reset on
            // both exit paths, and on the failure path this happens before the message box
            // appears.
            this.UseWaitCursor = true;
            List<ClassMcgNode> areaNodes = area.GetNodeList();
            // Every node of the hole is tested against the area's node list. The first node
            // outside stops the loop with a message naming the hole fid, the node nid and the area
            // fid. A hole with no nodes passes the loop and is punched.
            foreach (ClassMcgNode node in hole.GetNodeList())
            {
                if (!ClassMcgArea.Contains(node.lat, node.lon, areaNodes))
                {
                    this.UseWaitCursor = false;
                    MessageBox.Show(this,
                        string.Format("The hole {0} node {1} extends beyond the enclosing area {2}", hole.fid, node.nid, area.fid),
                        "Could not punch the hole");
                    return;
                }
            }
            // Reached only when every hole node lies inside the area.
            area.PunchHole(hole);
            this.UseWaitCursor = false;
        }
        #endregion

        #region Draw MCG Objects

        /// <summary>
        /// Draws the MCG objects chosen in the object information picker around the mouse position.
        /// </summary>
        private void DrawInformationPickerMcgObjects(ClassMcgData mcg, Bitmap bitmap, Graphics g)
        {
            // Four guards return without drawing: the information picker button is off, there is
            // no MCG, CanDraw is false, or there is no Graphics.
            if (!this.plotButtonIP.Checked)
            {
                return;
            }
            if (mcg == null)
            {
                return;
            }
            if (!this.CanDraw())
            {
                return;
            }
            if (g == null)
            {
                return;
            }
            // The mouse position is converted once to latitude and longitude. It is used only for
            // the boundary tests of the node, chain, boundary, sounding and point groups.
            double lat = this.GetLatFromY(this.plotMouse.Y);
            double lon = this.GetLonFromX(this.plotMouse.X);
            // Each checked group tests again whether the mouse lies inside the MCG boundary. A
            // failed test returns from the whole method, so no later group is drawn and the
            // closing SelectObject call is skipped.
            if (this.formObjectInformationPicker.pickMcgNodes.Checked)
            {
                if (!mcg.Boundary.PointInPolygon(lat, lon, false))
                {
                    return;
                }
                foreach (uint nid in mcg.Nodes.NodesByID.Keys)
                {
                    mcg.Nodes.NodesByID[nid].Draw(g, false);
                }
            }
            if (this.formObjectInformationPicker.pickMcgChains.Checked)
            {
                if (!mcg.Boundary.PointInPolygon(lat, lon, false))
                {
                    return;
                }
                foreach (ClassMcgChain chain in mcg.Chains.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    chain.Draw(g, true, false);
                }
            }
            if (this.formObjectInformationPicker.pickMcgBoundary.Checked)
            {
                if (!mcg.Boundary.PointInPolygon(lat, lon, false))
                {
                    return;
                }
                foreach (ClassMcgNode node in mcg.Boundary.Nodes)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    node.Draw(g, false);
                }
            }
            if (this.formObjectInformationPicker.pickMcgSoundings.Checked)
            {
                if (!mcg.Boundary.PointInPolygon(lat, lon, false))
                {
                    return;
                }
                foreach (ClassMcgSounding sounding in mcg.Soundings.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    sounding.node.Draw(g, false);
                }
            }
            if (this.formObjectInformationPicker.pickMcgPoints.Checked)
            {
                if (!mcg.Boundary.PointInPolygon(lat, lon, false))
                {
                    return;
                }
                foreach (ClassMcgPoint point in mcg.Points.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    // Each point draws its node and then its informer.
                    point.node.Draw(g, false);
                    point.DrawInformer(g);
                }
            }
            if (this.formObjectInformationPicker.pickMcgLines.Checked)
            {
                // Every line with a node within 6 pixels of the mouse is drawn. No choice dialog
                // opens, and no boundary test applies to lines.
                foreach (ClassMcgLine line in this.SelectLines(mcg, this.plotMouse.X, this.plotMouse.Y))
                {
                    line.DrawLine(g, true, false, false);
                }
            }
            if (this.formObjectInformationPicker.pickMcgAreas.Checked)
            {
                // SelectArea gives at most one area, chosen by its precedence rules, and no
                // boundary test applies here.
                ClassMcgArea area = this.SelectArea(mcg, this.plotMouse.X, this.plotMouse.Y);
                if (area != null)
                {
                    area.DrawArea(g, false, true, false, true);
                }
            }
            // Once all checked groups are drawn, the objects form is called with an empty name and
            // null.
            ClassForms.formObjects.SelectObject("", null);
        }

        /// <summary>
        /// Draws the MCG objects of the editor, highlighting the selected ones and those under the mouse.
        /// </summary>
        private void DrawMcgEditObjects(Graphics g)
        {
            // Without drawing permission or a Graphics, nothing is drawn.
            if (!this.CanDraw())
            {
                return;
            }
            if (g == null)
            {
                return;
            }
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return;
            }
            // Groups are drawn in a fixed order, each over the earlier ones: nodes, chains,
            // boundary nodes, soundings, points, then the selected or hovered line, then the
            // selected or hovered area.
            if (ClassForms.formMcgEditor.buttonNodes.Checked)
            {
                foreach (uint nid in mcg.Nodes.NodesByID.Keys)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    ClassMcgNode node = mcg.Nodes.NodesByID[nid];
                    float x = this.GetXfromLon(node.lon);
                    float y = this.GetYfromLat(node.lat);
                    // Nodes whose screen position falls outside 0..W by 0..H are skipped, and the
                    // edges count as visible. With W 800, a node at x 800 is drawn and one at x
                    // 805 is not.
                    if (x < 0f || x > this.W || y < 0f || y > this.H)
                    {
                        continue;
                    }
                    // A node is highlighted when it is the stored selection or the node SelectNode
                    // finds under the mouse. SelectNode is called again for each node drawn.
                    bool selected = node == this.mcgSelectedNode || node == this.SelectNode(this.plotMouse.X, this.plotMouse.Y);
                    node.Draw(g, x, y, selected);
                }
            }
            // Chains are drawn when the chains, lines or areas button is on. A chain is
            // highlighted when it is the stored chain or the one SelectChain finds under the
            // mouse.
            if (ClassForms.formMcgEditor.buttonChains.Checked ||
                ClassForms.formMcgEditor.buttonLines.Checked ||
                ClassForms.formMcgEditor.buttonAreas.Checked)
            {
                if (this.bTerminate)
                {
                    return;
                }
                foreach (ClassMcgChain chain in mcg.Chains.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    bool selected = false;
                    if (this.mcgSelectedChain == chain || chain == this.SelectChain(this.plotMouse.X, this.plotMouse.Y))
                    {
                        selected = true;
                    }
                    chain.Draw(g, true, selected);
                }
            }
            if (ClassForms.formMcgEditor.buttonBoundary.Checked)
            {
                // Boundary nodes are drawn only when the mouse lies inside a boundary.
                // SelectBoundary(x, y) searches every MCG in ClassMCG.McgList, not only the edited
                // one.
                ClassMcgFeatureBoundary boundary = this.SelectBoundary(this.plotMouse.X, this.plotMouse.Y);
                if (boundary != null)
                {
                    foreach (ClassMcgNode node in boundary.Nodes)
                    {
                        if (this.bTerminate)
                        {
                            return;
                        }
                        node.Draw(g, false);
                    }
                }
            }
            if (ClassForms.formMcgEditor.buttonSoundings.Checked)
            {
                if (this.bTerminate)
                {
                    return;
                }
                foreach (ClassMcgSounding sounding in mcg.Soundings.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    ClassMcgNode node = sounding.node;
                    float x = this.GetXfromLon(node.lon);
                    float y = this.GetYfromLat(node.lat);
                    if (x < 0f || x > this.W || y < 0f || y > this.H)
                    {
                        continue;
                    }
                    // A sounding is highlighted when it is the stored sounding or the one under
                    // the mouse, and it gets the same screen-bounds skip as nodes.
                    bool selected = sounding == this.mcgSelectedSounding || sounding == this.SelectSounding(this.plotMouse.X, this.plotMouse.Y);
                    sounding.Draw(g, true, selected);
                }
            }
            if (ClassForms.formMcgEditor.buttonPoints.Checked)
            {
                if (this.bTerminate)
                {
                    return;
                }
                foreach (ClassMcgPoint point in mcg.Points.list)
                {
                    if (this.bTerminate)
                    {
                        return;
                    }
                    ClassMcgNode node = point.node;
                    float x = this.GetXfromLon(node.lon);
                    float y = this.GetYfromLat(node.lat);
                    if (x < 0f || x > this.W || y < 0f || y > this.H)
                    {
                        continue;
                    }
                    // A point is highlighted when it is the stored point or the one SelectPoint
                    // finds. That call never opens a choice dialog, because it passes multiSelect
                    // false.
                    bool selected = point == this.mcgSelectedPoint || point == this.SelectPoint(this.plotMouse.X, this.plotMouse.Y);
                    point.Draw(g, x, y, true, selected);
                }
            }
            if (ClassForms.formMcgEditor.buttonLines.Checked)
            {
                // The stored line wins. Otherwise SelectLine runs with multiSelect true, so
                // several lines under the mouse open the choice dialog during drawing, and the
                // pick is stored in mcgSelectedLine for later draws.
                ClassMcgLine line = this.mcgSelectedLine;
                if (this.mcgSelectedLine == null)
                {
                    line = this.SelectLine(mcg, this.plotMouse.X, this.plotMouse.Y, true);
                }
                if (line != null)
                {
                    line.DrawLine(g, true, false, false);
                }
            }
            if (ClassForms.formMcgEditor.buttonAreas.Checked)
            {
                // A stored selected area is drawn and the method returns, so the area under the
                // mouse is ignored while one is selected.
                if (this.mcgSelectedArea != null)
                {
                    if (this.mcgSelectedArea.IsClosed())
                    {
                        // A closed area is filled with UINFO at alpha 64 of 255, about a quarter
                        // opaque, before its outline is drawn on top.
                        Color color = ClassColors.Colors.GetColor("UINFO");
                        this.mcgSelectedArea.DrawFill(g, Color.FromArgb(64, color));
                    }
                    this.mcgSelectedArea.DrawOutline(g);
                    // The selected node is drawn last, above the fill and outline.
                    if (this.mcgSelectedNode != null)
                    {
                        this.mcgSelectedNode.Draw(g, true);
                    }
                    return;
                }
                // With no stored area, the area under the mouse is shown in the same style.
                ClassMcgArea area = this.SelectArea(mcg, this.plotMouse.X, this.plotMouse.Y);
                if (area != null)
                {
                    if (area.IsClosed())
                    {
                        Color color = ClassColors.Colors.GetColor("UINFO");
                        area.DrawFill(g, Color.FromArgb(64, color));
                    }
                    area.DrawOutline(g);
                    if (this.mcgSelectedNode != null)
                    {
                        this.mcgSelectedNode.Draw(g, true);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the MCG editor objects onto a copy of the overlay and shows it.
        /// </summary>
        private void DrawMcgEditObjects()
        {
            // Without drawing permission, the overlay is left as it was.
            if (!this.CanDraw())
            {
                return;
            }
            // The editor objects are drawn on the overlay bitmap and then shown through SetImage.
            Bitmap bitmap = ClassBitmaps.GetOverlayClone();
            using (Graphics g = ClassDisplay.GetGraphics(bitmap))
            {
                this.DrawMcgEditObjects(g);
                this.SetImage(bitmap, false);
            }
        }
        #endregion

        #region Select MCG Objects

        /// <summary>
        /// Node of the edited MCG within 6 pixels of the screen position.
        /// </summary>
        private ClassMcgNode SelectNode(int x, int y)
        {
            // Without an MCG in the editor, nothing is found.
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectNode(mcg, x, y);
        }

        /// <summary>
        /// Chain of the edited MCG with a node within 6 pixels of the screen position.
        /// </summary>
        private ClassMcgChain SelectChain(int x, int y)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectChain(mcg, x, y);
        }

        /// <summary>
        /// Returns the first node met while enumerating NodesByID whose position lies in the box
        /// spanned by the screen point plus and minus 6 pixels. For the mouse at (300, 200), the
        /// box runs from x 294 to 306 and y 194 to 206, converted to latitude and longitude. It
        /// returns null when no node is inside.
        /// </summary>
        private ClassMcgNode SelectNode(ClassMcgData mcg, int x, int y)
        {
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            foreach (uint nid in mcg.Nodes.NodesByID.Keys)
            {
                ClassMcgNode node = mcg.Nodes.NodesByID[nid];
                // The negated test keeps nodes with south <= lat <= north and west <= lon <= east,
                // so nodes on the edges count as hits.
                if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east))
                {
                    return node;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first chain in list order that has any node inside the 6 pixel box, or null.
        /// </summary>
        private ClassMcgChain SelectChain(ClassMcgData mcg, int x, int y)
        {
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            foreach (ClassMcgChain chain in mcg.Chains.list)
            {
                foreach (ClassMcgNode node in chain.Nodes)
                {
                    if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east))
                    {
                        return chain;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The boundary is returned only when the first node found under the mouse is one of its
        /// nodes. Another node in the box that belongs to the boundary is not considered.
        /// </summary>
        private ClassMcgFeatureBoundary SelectBoundary(ClassMcgData mcg, int x, int y)
        {
            ClassMcgNode selectedNode = this.SelectNode(mcg, x, y);
            if (selectedNode == null)
            {
                return null;
            }
            foreach (ClassMcgNode node in mcg.Boundary.Nodes)
            {
                if (selectedNode == node)
                {
                    return mcg.Boundary;
                }
            }
            return null;
        }

        /// <summary>
        /// Boundary of the first loaded MCG that holds the screen position.
        /// </summary>
        private ClassMcgFeatureBoundary SelectBoundary(int x, int y)
        {
            // Unlike the node-based overload, this tests the exact mouse position with PointInArea
            // against each loaded MCG in list order.
            double lat = this.GetLatFromY(y);
            double lon = this.GetLonFromX(x);
            foreach (ClassMcgData mcg in ClassMCG.McgList)
            {
                if (mcg.Boundary.PointInArea(lat, lon))
                {
                    return mcg.Boundary;
                }
            }
            return null;
        }

        private ClassMcgSounding SelectSounding(int x, int y)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectSounding(mcg, x, y);
        }

        /// <summary>
        /// Returns the first sounding in list order whose node lies inside the 6 pixel box, or
        /// null.
        /// </summary>
        private ClassMcgSounding SelectSounding(ClassMcgData mcg, int x, int y)
        {
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            foreach (ClassMcgSounding sounding in mcg.Soundings.list)
            {
                double lat = sounding.node.lat;
                double lon = sounding.node.lon;
                if (!(lat > north || south > lat || lon < west || lon > east))
                {
                    return sounding;
                }
            }
            return null;
        }

        /// <summary>
        /// Passes multiSelect false, so this never opens a choice dialog.
        /// </summary>
        private ClassMcgPoint SelectPoint(int x, int y)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectPoint(mcg, x, y, false);
        }

        /// <summary>
        /// Point near the screen position. With several candidates the user may choose one when multiSelect is set.
        /// </summary>
        private ClassMcgPoint SelectPoint(ClassMcgData mcg, int x, int y, bool multiSelect = false)
        {
            // Candidates are gathered from the 6 pixel box, and the Contains check keeps each
            // point once.
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            List<ClassMcgPoint> points = new List<ClassMcgPoint>();
            foreach (ClassMcgPoint point in mcg.Points.list)
            {
                double lat = point.node.lat;
                double lon = point.node.lon;
                if (!(lat > north || south > lat || lon < west || lon > east) && !points.Contains(point))
                {
                    points.Add(point);
                }
            }
            if (points.Count == 1)
            {
                return points[0];
            }
            if (points.Count > 1)
            {
                // Several candidates resolve only while the editor's points button is checked.
                // Otherwise null is returned even though points were found.
                if (!ClassForms.formMcgEditor.buttonPoints.Checked)
                {
                    return null;
                }
                // With multiSelect, the user's pick replaces mcgSelectedPoint, including a null
                // pick. Without it, the first candidate in list order is returned.
                if (multiSelect)
                {
                    this.mcgSelectedPoint = this.SelectFromMultiplePoints(mcg, points);
                    return this.mcgSelectedPoint;
                }
                return points[0];
            }
            return null;
        }

        /// <summary>
        /// Returns every point in the 6 pixel box without asking the user. The list is empty when
        /// none are near.
        /// </summary>
        private List<ClassMcgPoint> SelectPoints(ClassMcgData mcg, int x, int y)
        {
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            List<ClassMcgPoint> points = new List<ClassMcgPoint>();
            foreach (ClassMcgPoint point in mcg.Points.list)
            {
                double lat = point.node.lat;
                double lon = point.node.lon;
                if (!(lat > north || south > lat || lon < west || lon > east) && !points.Contains(point))
                {
                    points.Add(point);
                }
            }
            return points;
        }

        /// <summary>
        /// Passes multiSelect false, so two or more lines under the mouse give null.
        /// </summary>
        private ClassMcgLine SelectLine(int x, int y)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectLine(mcg, x, y, false);
        }

        /// <summary>
        /// Line with a node near the screen position. With several candidates the user may choose one when multiSelect is set.
        /// </summary>
        private ClassMcgLine SelectLine(ClassMcgData mcg, int x, int y, bool multiSelect = false)
        {
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            List<ClassMcgLine> lines = new List<ClassMcgLine>();
            foreach (ClassMcgLine line in mcg.Lines.list)
            {
                foreach (ClassMcgNode node in line.GetNodeList())
                {
                    // A line is added once, even when several of its nodes fall inside the box.
                    if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east) && !lines.Contains(line))
                    {
                        lines.Add(line);
                    }
                }
            }
            if (lines.Count == 1)
            {
                return lines[0];
            }
            if (lines.Count > 1)
            {
                // Several lines resolve only when the information picker or the editor's lines
                // button is on. Without multiSelect the result is null. With it, the dialog's pick
                // is stored in mcgSelectedLine.
                if (!this.plotButtonIP.Checked && !ClassForms.formMcgEditor.buttonLines.Checked)
                {
                    return null;
                }
                if (multiSelect)
                {
                    this.mcgSelectedLine = this.SelectFromMultipleLines(mcg, lines);
                    return this.mcgSelectedLine;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Returns every line with a node in the 6 pixel box, each line once, in list order.
        /// </summary>
        private List<ClassMcgLine> SelectLines(ClassMcgData mcg, int x, int y)
        {
            List<ClassMcgLine> lines = new List<ClassMcgLine>();
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            foreach (ClassMcgLine line in mcg.Lines.list)
            {
                foreach (ClassMcgNode node in line.GetNodeList())
                {
                    if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east) && !lines.Contains(line))
                    {
                        lines.Add(line);
                    }
                }
            }
            return lines;
        }

        /// <summary>
        /// Without an MCG in the editor, nothing is found.
        /// </summary>
        private ClassMcgArea SelectArea(int x, int y)
        {
            ClassMcgData mcg = ClassForms.formMcgEditor.GetMCG();
            if (mcg == null)
            {
                return null;
            }
            return this.SelectArea(mcg, x, y);
        }

        /// <summary>
        /// Area at the screen position: one sharing the node under the mouse, else a single building,
        /// else a built up area, else the other enclosing areas or those with a node nearby. Among
        /// several candidates the smallest wins.
        /// </summary>
        private ClassMcgArea SelectArea(ClassMcgData mcg, int x, int y)
        {
            // Stage one collects every area that has the node under the mouse among its nodes. For
            // example, two areas sharing a corner node are both collected there.
            ClassMcgNode selectedNode = this.SelectNode(mcg, x, y);
            List<ClassMcgArea> areas = new List<ClassMcgArea>();
            if (selectedNode != null)
            {
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    foreach (ClassMcgNode node in area.GetNodeList())
                    {
                        if (selectedNode == node && !areas.Contains(area))
                        {
                            areas.Add(area);
                        }
                    }
                }
            }
            // A single area sharing the node is returned directly.
            if (areas.Count == 1)
            {
                return areas[0];
            }
            // Containment is tried only when no area shares the node under the mouse.
            if (areas.Count == 0)
            {
                double lat = this.GetLatFromY(y);
                double lon = this.GetLonFromX(x);
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    // A valid BUISGL area holding the point is returned at once, and before a
                    // BUAARE one, even when other areas also hold the point.
                    if (area.acronym == "BUISGL" && area.IsValid() && area.Contains(lat, lon))
                    {
                        return area;
                    }
                }
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    if (area.acronym == "BUAARE" && area.IsValid() && area.Contains(lat, lon))
                    {
                        return area;
                    }
                }
                // All other valid areas holding the point are collected for the size comparison
                // below.
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    if (area.acronym != "BUAARE" && area.acronym != "BUISGL" &&
                        area.IsValid() && area.Contains(lat, lon) && !areas.Contains(area))
                    {
                        areas.Add(area);
                    }
                }
                if (areas.Count == 1)
                {
                    return areas[0];
                }
                // As a last resort, areas with a node inside the 6 pixel box are collected.
                if (areas.Count == 0)
                {
                    double north = this.GetLatFromY(y - 6);
                    double south = this.GetLatFromY(y + 6);
                    double west = this.GetLonFromX(x - 6);
                    double east = this.GetLonFromX(x + 6);
                    foreach (ClassMcgArea area in mcg.Areas.list)
                    {
                        foreach (ClassMcgNode node in area.GetNodeList())
                        {
                            if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east) && !areas.Contains(area))
                            {
                                areas.Add(area);
                            }
                        }
                    }
                }
            }
            // Several candidates are reduced to the one with the smallest CalculateArea, and a tie
            // keeps the earlier area. With sizes 12.5 and 3.0, the area of size 3.0 is returned.
            // smallestArea stays null only when no size is below double.MaxValue.
            if (areas.Count > 1)
            {
                double smallest = double.MaxValue;
                ClassMcgArea smallestArea = null;
                foreach (ClassMcgArea area in areas)
                {
                    double size = area.CalculateArea();
                    if (size < smallest)
                    {
                        smallest = size;
                        smallestArea = area;
                    }
                }
                if (smallestArea != null)
                {
                    return smallestArea;
                }
                if (!ClassForms.formMcgEditor.buttonAreas.Checked)
                {
                    return null;
                }
                if (this.mcgSelectedArea != null)
                {
                    return this.mcgSelectedArea;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Areas at the screen position, in the same order of precedence as SelectArea.
        /// </summary>
        private List<ClassMcgArea> SelectAreas(ClassMcgData mcg, int x, int y)
        {
            // The stages match SelectArea, but each of the first three stops at its first match.
            // Only the fourth and fifth stages collect several areas, and no size reduction is
            // applied.
            List<ClassMcgArea> areas = new List<ClassMcgArea>();
            ClassMcgNode selectedNode = this.SelectNode(mcg, x, y);
            if (selectedNode != null)
            {
                foreach (ClassMcgArea area in mcg.Areas.list)
                {
                    foreach (ClassMcgNode node in area.GetNodeList())
                    {
                        if (selectedNode == node && !areas.Contains(area))
                        {
                            areas.Add(area);
                            return areas;
                        }
                    }
                }
            }
            double lat = this.GetLatFromY(y);
            double lon = this.GetLonFromX(x);
            foreach (ClassMcgArea area in mcg.Areas.list)
            {
                if (area.acronym == "BUISGL" && area.IsValid() && area.Contains(lat, lon))
                {
                    areas.Add(area);
                    return areas;
                }
            }
            foreach (ClassMcgArea area in mcg.Areas.list)
            {
                if (area.acronym == "BUAARE" && area.IsValid() && area.Contains(lat, lon))
                {
                    areas.Add(area);
                    return areas;
                }
            }
            foreach (ClassMcgArea area in mcg.Areas.list)
            {
                if (area.acronym != "BUAARE" && area.acronym != "BUISGL" &&
                    area.IsValid() && area.Contains(lat, lon) && !areas.Contains(area))
                {
                    areas.Add(area);
                }
            }
            if (areas.Count > 0)
            {
                return areas;
            }
            // Reached only when no area shares the node under the mouse or contains the point.
            double north = this.GetLatFromY(y - 6);
            double south = this.GetLatFromY(y + 6);
            double west = this.GetLonFromX(x - 6);
            double east = this.GetLonFromX(x + 6);
            foreach (ClassMcgArea area in mcg.Areas.list)
            {
                foreach (ClassMcgNode node in area.GetNodeList())
                {
                    if (!(node.lat > north || south > node.lat || node.lon < west || node.lon > east) && !areas.Contains(area))
                    {
                        areas.Add(area);
                    }
                }
            }
            return areas;
        }

        /// <summary>
        /// Another area inside the selected area that holds the node under the mouse.
        /// </summary>
        private ClassMcgArea SelectHoleInSelectedArea(int x, int y, ClassMcgArea selectedArea)
        {
            // The mouse must lie inside the selected area first, or null is returned.
            double lat = this.GetLatFromY(y);
            double lon = this.GetLonFromX(x);
            if (!selectedArea.Contains(lat, lon))
            {
                return null;
            }
            ClassMcgData mcg = selectedArea.mcg;
            // The node comes from the editor's MCG through SelectNode(x, y). It is matched to
            // areas of selectedArea's MCG by nid rather than by reference.
            ClassMcgNode selectedNode = this.SelectNode(x, y);
            if (selectedNode == null)
            {
                return null;
            }
            // The first other area in list order with a node of that nid is returned. The selected
            // area itself is skipped.
            foreach (ClassMcgArea area in mcg.Areas.list)
            {
                if (area == selectedArea)
                {
                    continue;
                }
                foreach (ClassMcgNode node in area.GetNodeList())
                {
                    if (node.nid == selectedNode.nid)
                    {
                        return area;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lets the user choose one of several points.
        /// </summary>
        private ClassMcgPoint SelectFromMultiplePoints(ClassMcgData mcg, List<ClassMcgPoint> pointList)
        {
            using FormMcgEditSelectFeature form = new FormMcgEditSelectFeature();
            // Each choice reads point, fid and acronym separated by single spaces, and the fid is
            // parsed back out of this text below.
            foreach (ClassMcgPoint point in pointList)
            {
                form.AddChoice(string.Format("point {0} {1}", point.fid, point.acronym));
            }
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                string choice = form.GetSelectedValue();
                if (string.IsNullOrWhiteSpace(choice))
                {
                    return null;
                }
                // The fid is the text between the first and second spaces. "point 42 XYZ" becomes
                // "42 XYZ" and then "42", giving fid 42. With an empty acronym, "point 42 "
                // becomes "42 " and then "42".
                int index = choice.IndexOf(' ');
                if (index > -1)
                {
                    choice = choice.Substring(index + 1);
                }
                index = choice.IndexOf(' ');
                if (index > -1)
                {
                    choice = choice.Substring(0, index);
                }
                uint fid;
                try
                {
                    // Text that is not a whole number in uint range throws. The exception is
                    // caught, logged with the choice text, and null is returned.
                    fid = Convert.ToUInt32(choice);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0233", "FormMarinePlotter",
                        string.Format(".SelectFromMultiplePoints choice [{0}] ... {1}", choice, ex.Message));
                    return null;
                }
                // The fid is looked up in mcg.Points rather than in the list that was offered.
                return mcg.Points.GetPoint(fid);
            }
            return null;
        }

        /// <summary>
        /// Lets the user choose one of several lines.
        /// </summary>
        private ClassMcgLine SelectFromMultipleLines(ClassMcgData mcg, List<ClassMcgLine> lineList)
        {
            using FormMcgEditSelectFeature form = new FormMcgEditSelectFeature();
            foreach (ClassMcgLine line in lineList)
            {
                // Each choice reads line, fid and acronym, parsed the same way as for points.
                form.AddChoice(string.Format("line {0} {1}", line.fid, line.acronym));
            }
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                string choice = form.GetSelectedValue();
                if (string.IsNullOrWhiteSpace(choice))
                {
                    return null;
                }
                int index = choice.IndexOf(' ');
                if (index > -1)
                {
                    choice = choice.Substring(index + 1);
                }
                index = choice.IndexOf(' ');
                if (index > -1)
                {
                    choice = choice.Substring(0, index);
                }
                uint fid;
                try
                {
                    // A number that fails to parse is caught and logged, and null is returned.
                    fid = Convert.ToUInt32(choice);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0234", "FormMarinePlotter",
                        string.Format(".SelectFromMultipleLines choice [{0}] ... {1}", choice, ex.Message));
                    return null;
                }
                // The fid is looked up in mcg.Lines rather than in the list that was offered.
                return mcg.Lines.GetLine(fid);
            }
            return null;
        }
        #endregion
    }
}

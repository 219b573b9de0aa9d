/*
 * Builds the text for the chart hover label and the MCG editor cursor hint, gathers everything
 * near a clicked point into the object query form, and handles the View menu commands. Hover text
 * is built from a feature's depth plus its QUASOU and TECSOU attribute descriptions, then handed
 * to SetLabelData. The MCG hint comes from the checked editor toolbar button, the current
 * selections and hit tests at the cursor. If a node is under the cursor, the hint shows that
 * node's references and append, insert or hole-punch prompts. QueryPoint clears the query form and
 * then walks ENC, MCG, NCO and NCV data in that order, adding one list entry per hit. The View
 * handlers keep menu check marks, saved settings and the visibility of helper forms in step.
 */
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Media;
using System.Speech.Synthesis;
using System.Windows.Forms;



namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form
	{
        public void ShowVridLabel(ClassFRID frid, float depth, string quasou, int x, int y)
        {
            string tip;
            if (depth == 0)
            {
                tip = String.Format("FRID {0}\r\nDepth 0 meters", frid.rcid);
            }
            else if (depth > 0)
            {
                tip = String.Format("FRID {0}\r\nDepth {1:F1} meters", frid.rcid, depth);
            }
            else
            {
                tip = String.Format("FRID {0}\r\nExposed {1:F1} meters", frid.rcid, -depth);
            }
            if (!String.IsNullOrWhiteSpace(quasou))
            {
                tip += "\r\n" + quasou;
            }
            tip += "\r\n" + GetFeatureInformation(frid);
            // Trimming removes the leading or trailing line break left when the feature
            // information or quasou is empty, so the label has no blank line.
            tip = tip.Trim();
            // A blank result or the literal "No Coverage" clears the label text and parks the
            // label at 0,0 instead of showing it at the cursor.
            if (String.IsNullOrWhiteSpace(tip) || tip == "No Coverage")
            {
                labelData.Text = "";
                SetLabelData("", 0, 0);
            }
            else
            {
                SetLabelData(tip, x, y);
            }
        }
        private string GetFeatureInformation(ClassFRID frid)
        {
            string information = "";
            foreach (ClassATTF attf in frid.ATTFlist)
            {
                if (ClassAttributes.aDictionary.ContainsKey(attf.attl))
                {
                    ClassAttribute attr = ClassAttributes.aDictionary[attf.attl];
                    switch (attr.acronym)
                    {
                        case "QUASOU":
                        case "TECSOU":
                            // A separator is added only once something has been written, so two
                            // matches give "desc1\r\ndesc2" with no leading or trailing break.
                            if  (!String.IsNullOrWhiteSpace(information))
                            {
                                information += "\r\n";
                            }
                            information += attr.GetValueDescription(attf.atvl);
                            break;
                        default:
                            break;
                    }
                }
            }
            return information;
        }
        private string GetMcgEditMouseText(ClassMcgData mcg, int x, int y)
        {
            string text = "MCG Edit ";
            // The toolbar buttons are checked in a fixed order and only the first checked one
            // names the mode. If none is checked, the heading stays "MCG Edit " with no line
            // break.
            if (ClassForms.formMcgEditor.buttonAdministration.Checked)
            {
                text += "Administration\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonCoverage.Checked)
            {
                text += "Coverage\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonBoundary.Checked)
            {
                text += "Boundary\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonNodes.Checked)
            {
                text += "Nodes\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonChains.Checked)
            {
                text += "Chains\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonSoundings.Checked)
            {
                text += "Soundings\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonPoints.Checked)
            {
                text += "Points\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonLines.Checked)
            {
                text += "Lines\r\n";
            }
            else if (ClassForms.formMcgEditor.buttonAreas.Checked)
            {
                text += "Areas\r\n";
            }
            if (mcg == null)
            {
                return text;
            }
            // A chart without a coverage rectangle can only be given one. With the custom-cell
            // option the rectangle is drawn by dragging, so the hint adds that instruction.
            if (mcg.coverage == null)
            {
                if (mcgCoverageCreateCustomCell.Checked)
                {
                    text += "Create rectangle\r\nDrag mouse";
                }
                else
                {
                    text += "Create rectangle";
                }
                return text;
            }
            // Every kind of object under the cursor is hit-tested up front, before the selection
            // lines are written. The point and line tests pass false as an extra flag, unlike the
            // other tests.
            ClassMcgFeatureBoundary boundary = SelectBoundary(mcg, x, y);
            ClassMcgNode node = SelectNode(mcg, x, y);
            ClassMcgChain chain = SelectChain(mcg, x, y);
            ClassMcgSounding sounding = SelectSounding(mcg, x, y);
            ClassMcgPoint point = SelectPoint(mcg, x, y, false);
            ClassMcgLine line = SelectLine(mcg, x, y, false);
            ClassMcgArea area = SelectArea(mcg, x, y);
            if (boundary != null)
            {
                text += "Boundary\r\n";
            }

            // A pending chain reference is reported here under the selected area, because it means
            // the first click on a chain (its entry node) was made and the exit node on the same
            // chain is still needed.
            if (mcgSelectedArea != null)
            {
                text += string.Format("AREA {0} selected\r\n", mcgSelectedArea.fid);
                if (mcgChainReference != null)
                {
                    text += string.Format("need chain {0} EXIT node\r\n", mcgChainReference.chain.cid);
                }
            }
            if (mcgSelectedLine != null)
            {
                text += string.Format("LINE {0} selected\r\n", mcgSelectedLine.fid);
            }
            if (mcgSelectedPoint != null)
            {
                text += string.Format("POINT {0} selected\r\n", mcgSelectedPoint.fid);
            }
            if (mcgSelectedChain != null)
            {
                text += string.Format("CHAIN {0} selected\r\n", mcgSelectedChain.cid);
            }
            if (mcgSelectedNode != null)
            {
                text += string.Format("NODE {0} selected\r\n", mcgSelectedNode.nid);
            }
            if (mcgSelectedSounding != null)
            {
                text += string.Format("SOUNDING {0} selected\r\n", mcgSelectedSounding.fid);
            }
            if (mcgSelectedPointCopy != null)
            {
                text += string.Format("POINT copy {0} selected\r\n", mcgSelectedPointCopy.fid);
            }
            // A node under the cursor takes precedence: its references are listed and the method
            // returns, so chain, sounding, point, line and area hits are not reported. The append,
            // insert and hole-punch prompts only apply when the Lines or Areas editor mode is
            // active.
            if (node != null)
            {
                text += string.Format("node {0}\r\n", node.nid);
                text += GetMcgNodeReferenceText(mcg, node);
                if (ClassForms.formMcgEditor.buttonLines.Checked || ClassForms.formMcgEditor.buttonAreas.Checked)
                {
                    text += GetMcgAppendInsertChainText(x, y);
                    text += GetMcgAppendInsertNodeText();
                    text += GetMcgHolePunchText(x, y);
                }
                return text;
            }
            if (chain != null)
            {
                text += string.Format("chain {0}\r\n", chain.cid);
            }
            if (sounding != null)
            {
                text += string.Format("sounding {0}\r\n", sounding.fid);
            }
            if (point != null)
            {
                text += string.Format("point {0}\r\n", point.fid);
            }
            if (line != null)
            {
                text += string.Format("line {0}\r\n", line.fid);
            }
            if (area != null)
            {
                text += string.Format("area {0}\r\n", area.fid);
            }
            if (mcgChainReference != null)
            {
                text += string.Format("need chain {0} EXIT node\r\n", mcgChainReference.chain.cid);
            }
            return text;
        }
        private string GetMcgNodeReferenceText(ClassMcgData mcg, ClassMcgNode node)
        {
            string text = "";
            foreach (ClassMcgChain chain in mcg.Chains.list)
            {
                foreach (ClassMcgNode n in chain.Nodes)
                {
                    // The break stops scanning this chain after the first match, so a chain that
                    // visits the node twice is still listed once.
                    if (node == n)
                    {
                        text += string.Format("in chain {0}\r\n", chain.cid);
                        break;
                    }
                }
            }
            foreach (ClassMcgArea a in mcg.Areas.list)
            {
                foreach (ClassMcgNode n in a.GetNodeList())
                {
                    if (node == n)
                    {
                        string s = string.Format("in area {0}\r\n", a.fid);
                        // Areas and lines can repeat a node in their node lists. The Contains
                        // check keeps each owner to one line, and the trailing CRLF keeps "in area
                        // 1" from matching inside "in area 11".
                        if (!text.Contains(s))
                        {
                            text += s;
                        }
                    }
                }
            }
            foreach (ClassMcgLine l in mcg.Lines.list)
            {
                foreach (ClassMcgNode n in l.GetNodeList())
                {
                    if (node == n)
                    {
                        string s = string.Format("in line {0}\r\n", l.fid);
                        if (!text.Contains(s))
                        {
                            text += s;
                        }
                    }
                }
            }
            foreach (ClassMcgPoint point in mcg.Points.list)
            {
                if (node == point.node)
                {
                    string s = string.Format("in point {0}\r\n", point.fid);
                    if (!text.Contains(s))
                    {
                        text += s;
                    }
                }
            }
            foreach (ClassMcgSounding sounding in mcg.Soundings.list)
            {
                if (node == sounding.node)
                {
                    string s = string.Format("in sounding {0}\r\n", sounding.fid);
                    if (!text.Contains(s))
                    {
                        text += s;
                    }
                }
            }
            return text;
        }
        private string GetMcgAppendInsertChainText(int x, int y)
        {
            if (mcgChainReference == null)
            {
                ClassMcgChain chain = SelectChain(x, y);
                string s = (chain == null) ? "NOT A CHAIN\r\n" : "";
                if (mcgAreaAppendChainNode.Checked || mcgLineAppendChainNode.Checked)
                {
                    return string.Format("append chain ENTRY node\r\n{0}", s);
                }
                else if (mcgAreaInsertChainNode.Checked || mcgLineInsertChainNode.Checked)
                {
                    return string.Format("insert chain ENTRY node\r\n{0}", s);
                }
            }
            else
            {
                if (mcgAreaAppendChainNode.Checked || mcgLineAppendChainNode.Checked || mcgAreaInsertChainNode.Checked || mcgLineInsertChainNode.Checked)
                {
                    // In the second phase the cursor must be on the referenced chain, compared by
                    // chain id. Otherwise a warning replaces the append or insert prompt.
                    ClassMcgChain chain = SelectChain(x, y);
                    if (chain == null || chain.cid != mcgChainReference.chain.cid)
                    {
                        // This warning has no trailing line break, unlike the other hint lines.
                        return string.Format("NOT chain {0} EXIT node", mcgChainReference.chain.cid);
                    }
                }
                if (mcgAreaAppendChainNode.Checked || mcgLineAppendChainNode.Checked)
                {
                    return string.Format("append chain {0} EXIT node\r\n", mcgChainReference.chain.cid);
                }
                else if (mcgAreaInsertChainNode.Checked || mcgLineInsertChainNode.Checked)
                {
                    return string.Format("insert chain {0} EXIT node\r\n", mcgChainReference.chain.cid);
                }
            }
            return "";
        }
        private string GetMcgAppendInsertNodeText()
        {
            if (mcgAreaAppendNode.Checked || mcgLineAppendNode.Checked)
            {
                return "append node\r\n";
            }
            else if (mcgAreaInsertNode.Checked || mcgLineInsertNode.Checked)
            {
                return "insert node\r\n";
            }
            return "";
        }
        private string GetMcgHolePunchText(int x, int y)
        {
            if (mcgSelectedArea == null)
            {
                return "";
            }
            ClassMcgArea punchHole = SelectHoleInSelectedArea(x, y, mcgSelectedArea);
            if (punchHole == null)
            {
                return "";
            }
            return string.Format("can punch hole {0}\r\n", punchHole.fid);
        }
        private void QueryPoint(int x, int y)
        {
            string t = "";
            // The box corners are the clicked pixel plus or minus 6 pixels, converted to lat/lon.
            // For example, a click at (400,300) uses pixels (394,294) and (406,306). Working in
            // pixels keeps the pick tolerance the same size on screen at every scale.
            double latitudeP1 = GetLatFromY(y - 6);
            double latitudeP2 = GetLatFromY(y + 6);
            double longitudeP1 = GetLonFromX(x - 6);
            double longitudeP2 = GetLonFromX(x + 6);
            double latitude = GetLatFromY(y);
            double longitude = GetLonFromX(x);
            ClassRectangleLatLon rectangle = new ClassRectangleLatLon(latitudeP1, longitudeP1, latitudeP2, longitudeP2, "");
            // The query form is cleared before any entries are added, so only this click's results
            // are listed.
            ClassForms.formObjectQuery.Initialize();
            if (ClassENC.EncList.Count > 0)
            {
                foreach (ClassEncData data in ClassENC.EncList)
                {
                    // Only visible ENC charts whose extent contains the clicked position are
                    // searched. The chart name heading e is prefixed to each entry's text.
                    if (data.visible && data.Contains(latitude, longitude))
                    {
                        string chartname = data.GetChartName();
                        string e = string.Format("ENC: {0}\r\n", chartname);
                        foreach (ClassAreaData areaData in data.Areas.List)
                        {
                            // Areas are tested with the centre of the pick box rather than the box
                            // itself. latitude and longitude are overwritten here, and the MCG
                            // containment test below reads these values.
                            latitude = (latitudeP1 + latitudeP2) / 2;
                            longitude = (longitudeP1 + longitudeP2) / 2;
                            if (areaData.Contains(latitude, longitude))
                            {
                                t = e;
                                string tag = string.Format("AREA {0}", areaData.frid.rcid);
                                t += data.GetFeatureInformation(areaData.frid);
                                if (!ClassForms.formObjectQuery.AddListEntry("A", tag, areaData, t, -1, -1))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                        foreach (ClassLineData lineData in data.Lines.List)
                        {
                            // A line is tested vertex by vertex against the box, and each vertex
                            // inside adds its own entry. A line with three vertices in the box
                            // therefore appears three times.
                            foreach (ClassCoordinate c in lineData.lineVector.List)
                            {

                                if (c.lon >= rectangle.West && c.lon <= rectangle.East &&
                                    c.lat <= rectangle.North && c.lat >= rectangle.South)
                                {
                                    t = e;
                                    string tag = string.Format("LINE {0}", lineData.frid.rcid);
                                    t += data.GetFeatureInformation(lineData.frid);
                                    if (!ClassForms.formObjectQuery.AddListEntry("L", tag, lineData, t, -1, -1))
                                    {
                                        break;
                                    }
                                    t = "";
                                }
                            }
                        }
                        foreach (ClassPointData pointData in data.Points.List)
                        {
                            if (pointData.lon >= rectangle.West && pointData.lon <= rectangle.East &&
                                pointData.lat <= rectangle.North && pointData.lat >= rectangle.South)
                            {
                                t = e;
                                string tag = string.Format("POINT {0}", pointData.frid.rcid);
                                t += data.GetFeatureInformation(pointData.frid);
                                if (!ClassForms.formObjectQuery.AddListEntry("P", tag, pointData, t, -1, -1))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                }
            }
            // MCG charts are searched when they are visible and either their extent or their
            // boundary polygon contains the position. Nodes, chain nodes, soundings, points, lines
            // and areas are each tested in turn.
            if (ClassMCG.McgList.Count > 0)
            {
                foreach (ClassMcgData mcg in ClassMCG.McgList)
                {
                    if (mcg.Visible)
                    {
                        if (mcg.Contains(latitude, longitude) || mcg.Boundary.PointInPolygon(latitude, longitude))
                        {
                            string chartName = mcg.GetChartName();
                            string e = string.Format("MCG: {0}\r\n",chartName);
                            string tag = "";
                            // Every node in the chart's id map is tested, including nodes that
                            // also belong to chains, lines or areas. Those nodes can therefore
                            // also appear again under their owners below.
                            foreach (uint nid in mcg.Nodes.NodesByID.Keys)
                            {
                                ClassMcgNode node = mcg.Nodes.NodesByID[nid];
                                if (rectangle.Contains(node.lat, node.lon))
                                {
                                    t = e;
                                    tag = string.Format("NODE {0}", node.nid);
                                    
                                    t += "\r\n" + tag;
                                    if (!ClassForms.formObjectQuery.AddListEntry("N", tag, node, t, -1, -1))
                                    {
                                        break;
                                    }
                                    t = "";
                                }
                            }
                            foreach (ClassMcgChain chain in mcg.Chains.list)
                            {
                                // Chains are listed once per node in the box, with the node id in
                                // the tag, so the entry says which node of the chain was hit.
                                foreach (ClassMcgNode node in chain.Nodes)
                                {
                                    if (rectangle.Contains(node.lat, node.lon))
                                    {
                                        t = e;
                                        tag = string.Format("Chain {0} node {1}\r\n", chain.cid, node.nid);
                                        
                                        t += "\r\n" + tag;
                                        if (!ClassForms.formObjectQuery.AddListEntry("C", tag, chain, t, -1, -1))
                                        {
                                            break;
                                        }
                                        t = "";
                                    }
                                }
                            }
                            foreach (ClassMcgSounding sounding in mcg.Soundings.list)
                            {
                                if (rectangle.Contains(sounding.node.lat, sounding.node.lon))
                                {
                                    t = e;
                                    tag = string.Format("Sounding {0} {1:F1} meters\r\n", sounding.fid, sounding.depth);
                                    
                                    t += "\r\n" + tag;
                                    if (!ClassForms.formObjectQuery.AddListEntry("S", tag, sounding, t, -1, -1))
                                    {
                                        break;
                                    }
                                    t = "";
                                }
                            }
                            foreach (ClassMcgPoint point in mcg.Points.list)
                            {
                                if (rectangle.Contains(point.node.lat, point.node.lon))
                                {
                                    t = e;
                                    tag = string.Format("{0} {1}", point.acronym, point.fid);
                                    t += "\r\n" + point.GetFeatureInformation();
                                    if (!ClassForms.formObjectQuery.AddListEntry("P", tag, point, t, -1, -1))
                                    {
                                        break;
                                    }
                                    t = "";
                                }
                            }
                            foreach (ClassMcgLine line in mcg.Lines.list)
                            {
                                // As with ENC lines, each MCG line node inside the box adds a
                                // separate entry for the same line.
                                foreach (ClassMcgNode node in line.GetNodeList())
                                {
                                    if (rectangle.Contains(node.lat, node.lon))
                                    {
                                        t = e;
                                        tag = string.Format("{0} {1}", line.acronym, line.fid);
                                        t += "\r\n" + line.GetFeatureInformation();
                                        if (!ClassForms.formObjectQuery.AddListEntry("L", tag, line, t, -1, -1))
                                        {
                                            break;
                                        }
                                        t = "";
                                    }
                                }
                            }
                            // latitude and longitude are reset to the exact clicked pixel because
                            // the area containment test below should use the click itself.
                            latitude = GetLatFromY(y);
                            longitude = GetLonFromX(x);
                            foreach (ClassMcgArea area in mcg.Areas.list)
                            {
                                // Non-coverage areas are matched first, either by containing the
                                // click or by having a boundary node in the box. This lists
                                // features ahead of the M_COVR coverage areas handled in the next
                                // loop.
                                if (area.acronym != "M_COVR")
                                {
                                    if (area.Contains(latitude, longitude))
                                    {
                                        t = e;
                                        tag = string.Format("{0} {1}", area.acronym, area.fid);
                                        t += "\r\n" + area.GetFeatureInformation();
                                        if (!ClassForms.formObjectQuery.AddListEntry("A", tag, area, t, -1, -1))
                                        {
                                            break;
                                        }
                                        t = "";
                                    }
                                    else
                                    {
                                        // The node test only runs when the area does not contain
                                        // the click. It lets a click on an area's outline select
                                        // it from outside. The entry carries the node, not the
                                        // area.
                                        foreach (ClassMcgNode node in area.GetNodeList())
                                        {
                                            if (rectangle.Contains(node.lat, node.lon))
                                            {
                                                t = e;
                                                tag = string.Format("{0} {1}", area.acronym, area.fid);
                                                t += "\r\n" + area.GetFeatureInformation();
                                                if (!ClassForms.formObjectQuery.AddListEntry("A", tag, node, t, -1, -1))
                                                {
                                                    break;
                                                }
                                                t = "";
                                                // Stops after the first node in the box so each area
                                                // is listed at most once from its outline.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // M_COVR coverage areas are matched on containment only and are added
                            // after all other areas, so they sit at the end of each chart's
                            // results.
                            foreach (ClassMcgArea area in mcg.Areas.list)
                            {
                                if (area.acronym == "M_COVR")
                                {
                                    if (area.Contains(latitude, longitude))
                                    {
                                        t = e;
                                        tag = string.Format("{0} {1}", area.acronym, area.fid);
                                        t += "\r\n" + area.GetFeatureInformation();
                                        if (!ClassForms.formObjectQuery.AddListEntry("A", tag, area, t, -1, -1))
                                        {
                                            break;
                                        }
                                        t = "";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (NCO.CoverageList.Count > 0)
            {
                int coverageIndex = 0;
                foreach (string label in NCO.CoverageList.Keys)
                {
                    ClassNcoCoverage coverage = NCO.CoverageList[label];
                    // North minus half the height and West plus half the width give the box
                    // centre. Math.Abs makes this work whichever sign Height and Width carry.
                    latitude = rectangle.North - Math.Abs(rectangle.Height / 2);
                    longitude = rectangle.West + Math.Abs(rectangle.Width / 2);
                    if (coverage.Coverage.Contains(latitude, longitude))
                    {
                        string tag = string.Format("COVERAGE{0}", ++coverageIndex);
                        t += string.Format("Name: {0}", label);
                        if (!ClassForms.formObjectQuery.AddListEntry("A", tag, coverage, t, -1, -1))
                        {
                            break;
                        }
                        t = "";
                    }
                }
            }
            if (NCO.LineList.Count > 0)
            {
                int index = 0;
                foreach (ClassNcoLine line in NCO.LineList)
                {
                    string tag = "";
                    // An NCO line can be hit by its symbol position or, when its bounds contain
                    // the current query position, by any vertex in the box. Each hit adds its own
                    // entry with a new LINEn tag.
                    ClassCoordinate symbol = line.SymbolCoordinate;
                    if (symbol != null)
                    {
                        if (rectangle.Contains(symbol.lat, symbol.lon))
                        {
                            tag = string.Format("LINE{0}", ++index);
                            t += string.Format("NCO: LINE {0}", line.acronym);
                            t += "\r\n" + line.GetFeatureInformation();
                            if (!ClassForms.formObjectQuery.AddListEntry("L", tag, symbol, t, -1, -1))
                            {
                                break;
                            }
                            t = "";
                        }
                    }
                    if (line.Bounds.Contains(latitude, longitude))
                    {
                        foreach (ClassCoordinate c in line.Coordinates)
                        {
                            if (rectangle.Contains(c.lat, c.lon))
                            {
                                tag = string.Format("LINE{0}", ++index);
                                t += string.Format("NCO: LINE {0}", line.acronym);
                                t += "\r\n" + line.GetFeatureInformation();
                                if (!ClassForms.formObjectQuery.AddListEntry("L", tag, c, t, -1, -1))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                }
            }
            if (NCO.PointList.Count > 0)
            {
                int index = 0;
                foreach (ClassNcoPoint point in NCO.PointList)
                {
                    string tag = "";
                    if (rectangle.Contains(point.PdLat, point.PdLon))
                    {
                        tag = string.Format("POINT{0}", ++index);
                        t += string.Format("NCO: POINT {0}", point.acronym);
                        t += "\r\n" + point.GetFeatureInformation();
                        // A new coordinate is created from the point's position so the query entry
                        // holds a coordinate, as the line entries do.
                        ClassCoordinate symbol = new ClassCoordinate(point.PdLat, point.PdLon);
                        ClassForms.formObjectQuery.AddListEntry("P", tag, symbol, t, -1, -1);
                        t = "";
                    }
                }
            }
            if (NCO.SoundingList.Count > 0)
            {
                int index = 0;
                foreach (ClassNcoSounding sounding in NCO.SoundingList)
                {
                    string tag = "";
                    if (rectangle.Contains(sounding.lat, sounding.lon))
                    {
                        tag = string.Format("SOUNDING{0}", ++index);
                        t += string.Format("NCO: SOUNDING depth {0:F1} meters", sounding.depth);
                        // Soundings are reported by depth only, with a coordinate built from their
                        // position as the entry object.
                        ClassCoordinate symbol = new ClassCoordinate(sounding.lat, sounding.lon);
                        if (!ClassForms.formObjectQuery.AddListEntry("S", tag, symbol, t, -1, -1))
                        {
                            break;
                        }
                        t = "";
                    }
                }
            }
            // The NCV tile lookup uses the exact clicked position, not the box centre.
            latitude = GetLatFromY(y);
            longitude = GetLonFromX(x);
            if (menuTilesDisplayNCV.Checked)
            {
                // The tile zoom is the current map scale cast to int, so fractional scales are
                // truncated. The tile position's fractional parts are dropped to get the index of
                // the tile that contains the click.
                int z = (int)MP.GetScale();
                ClassTilePosition position = ClassTiles.WorldToTilePos(latitude, longitude, z, false);
                position.X = (int)position.X;
                position.Y = (int)position.Y;
                // Only the single tile under the click is searched. If that tile is not loaded,
                // NCV adds nothing.
                string tilePositionKey = ClassNcvTiles.GetTilePositionKey((int)position.X, (int)position.Y, z);
                if (ClassNcvTiles.NcvTiles.ContainsKey(tilePositionKey))
                {
                    ClassNcvTile tile = ClassNcvTiles.NcvTiles[tilePositionKey];
                    // The tile's world origin is converted to screen pixels (hx, hy). Node x and y
                    // are pixel offsets from that origin, so origin plus offset is turned back
                    // into lat/lon and tested against the pick box. The origin is also passed to
                    // the query form with each entry.
                    ClassCoordinate c = ClassTiles.TileToWorldPos(position.X, position.Y, tile.GetTileZ());
                    int hx = (int)GetXfromLon(c.lon);
                    int hy = (int)GetYfromLat(c.lat);
                    string key = string.Format("{0}x, {1}y, {2}z", (int)position.X,(int)position.Y, z);
                    string txt = string.Format("NCV: {0}\r\n", key);
                    foreach (ClassNcvSounding sounding in tile.Soundings)
                    {
                        ClassNcvNode node = sounding.node;
                        if (node != null)
                        {
                            double lat = GetLatFromY(hy + node.y);
                            double lon = GetLonFromX(hx + node.x);
                            if (rectangle.Contains(lat, lon))
                            {
                                t = txt;
                                string tag = string.Format("Sounding {0} {1:F1} meters\r\n", sounding.fid, sounding.depth);

                                t += "\r\n" + tag;
                                if (!ClassForms.formObjectQuery.AddListEntry("S", tag, sounding, t, hx, hy))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                    foreach (ClassNcvPoint point in tile.Points)
                    {
                        ClassNcvNode node = point.node;
                        if (node != null)
                        {
                            double lat = GetLatFromY(hy + node.y);
                            double lon = GetLonFromX(hx + node.x);
                            if (rectangle.Contains(lat, lon))
                            {
                                t = txt;
                                string tag = string.Format("{0} {1}", point.acronym, point.fid);
                                t += "\r\n" + point.GetFeatureInformation(false);
                                if (!ClassForms.formObjectQuery.AddListEntry("P", tag, point, t, hx, hy))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                    foreach (ClassNcvLine line in tile.Lines)
                    {
                        foreach (List<ClassNcvNode> nodes in line.vectors)
                        {
                            // Each line can hold several node vectors, and every node inside the
                            // box adds an entry for the line. A line crossing the box at several
                            // nodes appears several times.
                            foreach (ClassNcvNode node in nodes)
                            {
                                double lat = GetLatFromY(hy + node.y);
                                double lon = GetLonFromX(hx + node.x);
                                if (rectangle.Contains(lat, lon))
                                {
                                    t = txt;
                                    string tag = string.Format("{0} {1}", line.acronym, line.fid);
                                    t += "\r\n" + line.GetFeatureInformation(false);
                                    if (!ClassForms.formObjectQuery.AddListEntry("L", tag, line, t, hx, hy))
                                    {
                                        break;
                                    }
                                    t = "";
                                }
                            }
                        }
                    }
                    // Areas are hit-tested in the tile's own compressed coordinates. The click
                    // position is converted once with CompressNode and reused for every area.
                    ClassNcvBytePair node2 = tile.CompressNode(latitude, longitude);
                    foreach (ClassNcvArea area in tile.Areas)
                    {
                        if (area.acronym != "M_COVR")
                        {
                            if (area.HitTest(node2.X, node2.Y))
                            {
                                t = txt;
                                string tag = string.Format("{0} {1}", area.acronym, area.fid);
                                t += "\r\n" + area.GetFeatureInformation(false);
                                if (!ClassForms.formObjectQuery.AddListEntry("A", tag, area, t, hx, hy))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                    // M_COVR areas are tested in a second pass so coverage entries follow the
                    // other NCV areas, matching the MCG order above.
                    foreach (ClassNcvArea area in tile.Areas)
                    {
                        if (area.acronym == "M_COVR")
                        {
                            if (area.HitTest(node2.X, node2.Y))
                            {
                                t = txt;
                                string tag = string.Format("{0} {1}", area.acronym, area.fid);
                                t += "\r\n" + area.GetFeatureInformation(false);
                                if (!ClassForms.formObjectQuery.AddListEntry("A", tag, area, t, hx, hy))
                                {
                                    break;
                                }
                                t = "";
                            }
                        }
                    }
                }
            }
        }
        private void View_DropDownOpening(object sender, EventArgs e)
        {
            viewLogFile.Enabled = ClassErrors.LogFileExists();
            viewNavigationBar.Checked = navBar.Visible;
            viewNavigationBar.Enabled = ClassGPS.BEnabled;
            viewCoastline.Enabled = ClassForms.formCoastlineSelector.CoastlineExists();
            // Without coastline data the command is disabled and its check mark cleared, so a
            // checked but unusable item is never shown.
            if (!viewCoastline.Enabled)
            {
                viewCoastline.Checked = false;
            }
            viewSegmentsFile.Checked = ClassCoastline.Exists;
            viewSegment.Enabled = ClassCoastline.Exists;
            viewCoastlineSelect.Checked = ClassForms.formCoastlineSelector.IsEnabled();
            // If the VMG form was closed some other way, the saved setting and the menu check are
            // cleared so the two agree.
            if (!ClassForms.formVMG.Visible)
            {
                formSettings.BViewVMG = false;
                viewVMG.Checked = false;
            }
        }
        private void View_MarinePlotterCOPY(object sender, EventArgs e)
        {
            ViewMarinePlotterCOPY(true);
        }
        private void ViewMarinePlotterCOPY(bool view)
        {
            if (view)
            {
                try
                {
                    System.Diagnostics.Process.Start(Application.ExecutablePath, "MarinePlotterCOPY");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Could not start the MarinePlotter COPY");
                }
            }
        }
        private void View_Coastline(object sender, EventArgs e)
        {
            viewCoastline.Checked = !viewCoastline.Checked;
            if (viewCoastline.Checked && !ClassForms.formCoastlineSelector.IsEnabled())
            {
                ClassForms.formCoastlineSelector.Show(this);
                ClassForms.formCoastlineSelector.Activate();
                ClassForms.formCoastlineSelector.RefreshDrawing();
                if (ClassForms.formCoastlineSelector.WindowState == FormWindowState.Minimized)
                {
                    ClassForms.formCoastlineSelector.WindowState = FormWindowState.Normal;
                }
                MessageBox.Show(this, "To display the World coastline, you need to enable the drawing method.\r\n\r\nIn the Graphical Chart Selector form, select the coastline and then select the \"Coastline\" menu \"Enabled\" command.\r\n\r\nCould not display the coastline data");
            }
            else
            {
                ShouldRedraw();
            }
        }
        private void View_SelectCoastline(object sender, EventArgs e)
        {
            // Repainting the main form before showing the selector keeps the chart current behind
            // the new window.
            this.Refresh();
            if (!ClassForms.formCoastlineSelector.Visible)
            {
                ClassForms.formCoastlineSelector.Show(this);
            }
            ClassForms.formCoastlineSelector.Activate();
        }
        private void View_OpenCharts(object sender, EventArgs e)
        {
            ClassForms.formViewOpenCharts.Show();
            ClassForms.formViewOpenCharts.Activate();
            if (ClassForms.formViewOpenCharts.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formViewOpenCharts.WindowState = FormWindowState.Normal;
            }
        }
        private bool InitializeCoastline()
        {
            if (ThisIsClient())
            {
                return false;
            }
            if (ClassForms.formCoastlineSelector.HasCoastlineData())
            {
                ClassForms.formCoastlineSelector.LoadFileList();
                if (ClassForms.formCoastlineSelector.IsEnabled())
                {
                    ClassForms.formCoastlineSelector.ThreadCoastlineLoadStart();
                    return true;
                }
            }
            viewCoastline.Checked = false;
            return false;
        }
        private void View_WorldRectangle(object sender, EventArgs e)
        {
            viewWorldRectangle.Checked = !viewWorldRectangle.Checked;
            ShouldRedraw();
        }
        private void View_NavBar(object sender, EventArgs e)
        {
            viewNavigationBar.Checked = !viewNavigationBar.Checked;
            formSettings.BarNavVisible = viewNavigationBar.Checked;
            ShowNavBar(formSettings.BarNavVisible);
        }
        private void View_VMG(object sender, EventArgs e)
        {
            bool visible = ClassForms.formVMG.Visible;
            ShowFormVMG(!visible);
        }
        public void ShowFormVMG(bool show)
        {
            formSettings.BViewVMG = show;
            viewVMG.Checked = show;
            ClassForms.formVMG.Visible = show;
        }
        private void View_ErrorLog(object sender, EventArgs e)
        {
            ClassForms.formErrors.ShowForm(true, false);
        }
        private void View_LogFile(object sender, EventArgs e)
        {
            ClassErrors.OpenLog();
        }
        private void View_KeepDisplayOn(object sender, EventArgs e)
        {
            viewKeepTheDisplayOn.Checked = !viewKeepTheDisplayOn.Checked;
            formSettings.KeepDisplayOn = viewKeepTheDisplayOn.Checked;
        }
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    /// <summary>
    /// One loaded S-57 ENC cell. ClassISO8211 reads the records into s57Data (and an update file
    /// into s57Update); the Build methods turn the feature records and their vector records into
    /// the area, line and point features the plot draws, and the main form sorts those into the
    /// display lists.
    /// </summary>
    public class ClassEncData
    {
        public string pathname = "";
        public string title = "";
        public bool visible = true;

        /// <summary>
        /// Set when a build failed or was stopped, so the chart still has to be built.
        /// </summary>
        public bool bBuildRequired = true;
        /// <summary>
        /// Checked before every feature; a running build stops and returns false when it is set.
        /// </summary>
        public bool bTerminateBuild = false;

        public ClassS57Data s57Data = new ClassS57Data();
        public ClassS57Data s57Update;

        public ClassEncAreas Areas = new ClassEncAreas();
        public ClassEncLines Lines = new ClassEncLines();
        public ClassEncPoints Points = new ClassEncPoints();

        /// <summary>
        /// Areas by display priority 0 to 9; lower lists are drawn first.
        /// </summary>
        public List<ClassAreaData>[] AreaDisplayList = new List<ClassAreaData>[10];
        public List<ClassLineData> LineDisplayList = new List<ClassLineData>();
        public List<ClassPointData> PointDisplayList = new List<ClassPointData>();

        /// <summary>
        /// Area boundaries whose edges did not close into a ring during the last build.
        /// </summary>
        public List<ClassVector> ErrorLines = new List<ClassVector>();

        private ClassRectangleLatLon chartRectangle;

        public ClassEncData(string pathname)
        {
            this.pathname = pathname;
            for (int i = 0; i < AreaDisplayList.Length; i++)
            {
                AreaDisplayList[i] = new List<ClassAreaData>();
            }
        }

        public string GetChartName()
        {
            return ClassENC.GetChartName(pathname);
        }

        /// <summary>
        /// The rectangle set after opening (catalogue or cell data), otherwise the extent of the
        /// coordinates read so far.
        /// </summary>
        public ClassRectangleLatLon GetChartRectangle()
        {
            return chartRectangle ?? s57Data.ChartRectangle;
        }

        public void SetChartRectangle(ClassRectangleLatLon rectangle)
        {
            chartRectangle = rectangle;
        }

        /// <summary>
        /// Points on the edge of the chart rectangle count as inside.
        /// </summary>
        public bool Contains(double lat, double lon)
        {
            return GetChartRectangle().Contains(lat, lon);
        }

        #region Build

        /// <summary>
        /// Makes an area feature of every area record (PRIM 3) from its exterior and interior
        /// boundary edges and draws it on g. A boundary whose edges do not close is kept in
        /// ErrorLines and drawn as an error. Returns false when the build is stopped.
        /// </summary>
        public bool BuildFeatureAreas(Graphics g)
        {
            Areas.List.Clear();
            ErrorLines.Clear();
            string chartName = GetChartName();

            foreach (ClassFRID frid in s57Data.FRIDlist)
            {
                if (bTerminateBuild) return false;
                if (frid.prim != 3) continue;

                ClassVector exterior = null;
                List<ClassVector> holes = new List<ClassVector>();
                ClassVector ring = null;
                uint usage = 0;

                // The boundary edges come in ring order; a ring ends where it returns to its first
                // point. USAG 2 marks an interior boundary (a hole), 1 and 3 the exterior.
                foreach (ClassFSPT fspt in frid.FSPTlist)
                {
                    ClassVRID edge = GetVRID(fspt.rcnm, fspt.rcid);
                    if (edge == null)
                    {
                        ClassErrors.Write("Error2254", "ClassEncData", string.Format(".BuildFeatureAreas: '{0}' FRID {1} edge RCNM {2} RCID {3} not found", chartName, frid.rcid, fspt.rcnm, fspt.rcid));
                        continue;
                    }
                    if (ring == null)
                    {
                        ring = new ClassVector();
                        usage = fspt.usag;
                    }
                    AddEdge(ring, edge, fspt.ornt == 2);
                    if (ring.IsArea())
                    {
                        if (usage == 2) holes.Add(ring);
                        else if (exterior == null) exterior = ring;
                        else holes.Add(ring);
                        ring = null;
                    }
                }

                if (ring != null)
                {
                    ClassErrors.Write("Error2255", "ClassEncData", string.Format(".BuildFeatureAreas: '{0}' FRID {1} boundary is not closed", chartName, frid.rcid));
                    ErrorLines.Add(ring);
                    if (g != null) ring.DrawError(g);
                    // An open exterior is still filled as if it were closed.
                    if (exterior == null && usage != 2) exterior = ring;
                }
                if (exterior == null) continue;

                foreach (ClassVector hole in holes)
                {
                    exterior.AddHole(hole);
                }

                ClassAreaData area = new ClassAreaData(chartName, frid, exterior);
                Areas.List.Add(area);

                if (g != null && area.item != null && ClassObjects.IsVisible(area.item.acronym))
                {
                    try
                    {
                        area.Draw(g);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error2256", "ClassEncData", string.Format(".BuildFeatureAreas: '{0}' FRID {1} ... {2}", chartName, frid.rcid, ex.Message));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Makes a line feature of every line record (PRIM 2) by joining its edges in order, each
        /// reversed when its orientation is 2, and draws it on g. Returns false when the build is
        /// stopped.
        /// </summary>
        public bool BuildFeatureLines(Graphics g)
        {
            Lines.List.Clear();
            string chartName = GetChartName();

            foreach (ClassFRID frid in s57Data.FRIDlist)
            {
                if (bTerminateBuild) return false;
                if (frid.prim != 2) continue;

                ClassVector vector = new ClassVector();
                foreach (ClassFSPT fspt in frid.FSPTlist)
                {
                    ClassVRID edge = GetVRID(fspt.rcnm, fspt.rcid);
                    if (edge == null)
                    {
                        ClassErrors.Write("Error2257", "ClassEncData", string.Format(".BuildFeatureLines: '{0}' FRID {1} edge RCNM {2} RCID {3} not found", chartName, frid.rcid, fspt.rcnm, fspt.rcid));
                        continue;
                    }
                    AddEdge(vector, edge, fspt.ornt == 2);
                }

                ClassLineData line = new ClassLineData(chartName, frid, vector);
                Lines.List.Add(line);

                if (g != null && line.item != null && ClassObjects.IsVisible(line.item.acronym))
                {
                    try
                    {
                        line.Draw(g, pathname);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error2258", "ClassEncData", string.Format(".BuildFeatureLines: '{0}' FRID {1} ... {2}", chartName, frid.rcid, ex.Message));
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Makes a point feature of every point record (PRIM 1) at each of its nodes; a node with
        /// 3-D coordinates (soundings) gives one point per sounding with its depth. Returns false
        /// when the build is stopped.
        /// </summary>
        public bool BuildFeaturePoints(Graphics g)
        {
            Points.List.Clear();
            string chartName = GetChartName();

            foreach (ClassFRID frid in s57Data.FRIDlist)
            {
                if (bTerminateBuild) return false;
                if (frid.prim != 1) continue;

                foreach (ClassFSPT fspt in frid.FSPTlist)
                {
                    ClassVRID node = GetVRID(fspt.rcnm, fspt.rcid);
                    if (node == null)
                    {
                        ClassErrors.Write("Error2259", "ClassEncData", string.Format(".BuildFeaturePoints: '{0}' FRID {1} node RCNM {2} RCID {3} not found", chartName, frid.rcid, fspt.rcnm, fspt.rcid));
                        continue;
                    }
                    foreach (ClassSG3D sounding in node.SG3Dlist)
                    {
                        AddPoint(new ClassPointData(chartName, frid, sounding.lat, sounding.lon, sounding.depth), g);
                    }
                    foreach (ClassSG2D position in node.SG2Dlist)
                    {
                        AddPoint(new ClassPointData(chartName, frid, position.lat, position.lon, float.NaN), g);
                    }
                }
            }
            return true;
        }

        private void AddPoint(ClassPointData point, Graphics g)
        {
            Points.List.Add(point);

            if (g != null && point.item != null && ClassObjects.IsVisible(point.item.acronym))
            {
                try
                {
                    point.Draw(g);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2260", "ClassEncData", string.Format(".BuildFeaturePoints: '{0}' FRID {1} ... {2}", point.chartName, point.frid.rcid, ex.Message));
                }
            }
        }

        /// <summary>
        /// Appends the edge's points, start node first and end node last, or the other way round
        /// when reversed. A first point that repeats the vector's last point is not added again.
        /// </summary>
        private void AddEdge(ClassVector vector, ClassVRID edge, bool reverse)
        {
            List<ClassSG2D> points = new List<ClassSG2D>();
            ClassVRID start = edge.GetStartNode(this);
            ClassVRID end = edge.GetEndNode(this);

            if (start != null && start.SG2Dlist.Count > 0) points.Add(start.SG2Dlist[0]);
            points.AddRange(edge.SG2Dlist);
            if (end != null && end.SG2Dlist.Count > 0) points.Add(end.SG2Dlist[0]);
            if (reverse) points.Reverse();

            if (points.Count > 0 && vector.List.Count > 0)
            {
                ClassCoordinate last = vector.List[vector.List.Count - 1];
                if (last.lat == points[0].lat && last.lon == points[0].lon) points.RemoveAt(0);
            }
            vector.Add(false, points);
        }

        /// <summary>
        /// Finds a vector record by its record name (110 isolated node, 120 connected node, 130
        /// edge) and id.
        /// </summary>
        private ClassVRID GetVRID(uint rcnm, uint rcid)
        {
            SortedDictionary<uint, ClassVRID> dictionary;
            switch (rcnm)
            {
                case 110: dictionary = s57Data.VIdictionary; break;
                case 120: dictionary = s57Data.VCdictionary; break;
                case 130: dictionary = s57Data.VEdictionary; break;
                default: return null;
            }
            ClassVRID vrid;
            return dictionary.TryGetValue(rcid, out vrid) ? vrid : null;
        }

        #endregion Build

        #region Display lists

        /// <summary>
        /// Files the area under its symbol table display priority (0 to 9).
        /// </summary>
        public void AreaDisplayListAdd(ClassAreaData area)
        {
            int priority = 0;
            if (area.item != null) int.TryParse(area.item.priority, out priority);
            if (priority < 0) priority = 0;
            if (priority > 9) priority = 9;
            AreaDisplayList[priority].Add(area);
        }

        public void DisplayListClear()
        {
            foreach (List<ClassAreaData> list in AreaDisplayList)
            {
                list.Clear();
            }
            LineDisplayList.Clear();
            PointDisplayList.Clear();
        }

        /// <summary>
        /// Looks the symbol table items up again, e.g. after the symbol tables were switched.
        /// </summary>
        public void UpdateItems()
        {
            Areas.UpdateItems();
            Lines.UpdateItems();
            Points.UpdateItems();
        }

        /// <summary>
        /// Releases everything read and built for the cell.
        /// </summary>
        public void DeleteChart()
        {
            DisplayListClear();
            Areas.List.Clear();
            Lines.List.Clear();
            Points.List.Clear();
            ErrorLines.Clear();
            s57Data = new ClassS57Data();
            s57Update = null;
            chartRectangle = null;
        }

        #endregion Display lists

        #region Information

        public string GetFeatureInformation(ClassFRID frid)
        {
            string primitive;
            switch (frid.prim)
            {
                case 1: primitive = "point"; break;
                case 2: primitive = "line"; break;
                case 3: primitive = "area"; break;
                default: primitive = "no geometry"; break;
            }
            return frid.GetFeatureInformation() + string.Format("\r\n{0} feature, record version {1}\r\n", primitive, frid.rver);
        }

        public string GetFeatureTally()
        {
            int points = 0, lines = 0, areas = 0, others = 0;
            foreach (ClassFRID frid in s57Data.FRIDlist)
            {
                switch (frid.prim)
                {
                    case 1: points++; break;
                    case 2: lines++; break;
                    case 3: areas++; break;
                    default: others++; break;
                }
            }
            int soundings = 0;
            foreach (ClassVRID vrid in s57Data.VIdictionary.Values)
            {
                soundings += vrid.SG3Dlist.Count;
            }

            string text = "Feature counts:\r\n";
            text += string.Format("Feature records: {0}\r\n", s57Data.FRIDlist.Count);
            text += string.Format(" Point records: {0}\r\n", points);
            text += string.Format(" Line records: {0}\r\n", lines);
            text += string.Format(" Area records: {0}\r\n", areas);
            text += string.Format(" Records without geometry: {0}\r\n\r\n", others);
            text += string.Format("Isolated nodes: {0}\r\n", s57Data.VIdictionary.Count);
            text += string.Format("Connected nodes: {0}\r\n", s57Data.VCdictionary.Count);
            text += string.Format("Edges: {0}\r\n", s57Data.VEdictionary.Count);
            text += string.Format("Soundings: {0}\r\n\r\n", soundings);
            text += string.Format("Points: {0}\r\n", Points.List.Count);
            text += string.Format("Lines: {0}\r\n", Lines.List.Count);
            text += string.Format("Areas: {0}\r\n", Areas.List.Count);
            text += string.Format("Unclosed area boundaries: {0}\r\n", ErrorLines.Count);
            return text;
        }

        #endregion Information

        #region Update

        /// <summary>
        /// Applies the update file read into s57Update to the cell, record by record in file
        /// order (RUIN 1 insert, 2 delete, 3 modify, the modify instructions taken from the
        /// FSPC/FFPC/VRPC/SGCC control fields), then builds the chart again.
        /// </summary>
        public void UpdateData()
        {
            if (s57Update == null) return;

            foreach (ClassDR dr in s57Update.DRlist)
            {
                if (dr.VRID != null) UpdateVRID(dr.VRID);
                else if (dr.FRID != null) UpdateFRID(dr.FRID);
            }

            ClassDSID DSID = s57Update.DSID;
            if (DSID != null && s57Data.DSID != null)
            {
                s57Data.DSID.updn = DSID.updn;
                s57Data.DSID.uadt = DSID.uadt;
                s57Data.DSID.isdt = DSID.isdt;
            }
            s57Update = null;

            DisplayListClear();
            ClassForms.formMarinePlotter.EncBuild(this, "");
        }

        private void UpdateVRID(ClassVRID u)
        {
            switch (u.ruin)
            {
                case 1:
                    if (s57Data.FindVRID(u.rcnm, u.rcid) != null) s57Data.DeleteVRID(u.rcnm, u.rcid);
                    switch (u.rcnm)
                    {
                        case 110: s57Data.VIdictionary[u.rcid] = u; break;
                        case 120: s57Data.VCdictionary[u.rcid] = u; break;
                        case 130: s57Data.VEdictionary[u.rcid] = u; break;
                        default: return;
                    }
                    s57Data.VRIDlist.Add(u);
                    return;
                case 2:
                    s57Data.DeleteVRID(u.rcnm, u.rcid);
                    return;
                case 3:
                    ClassVRID v = GetVRID(u.rcnm, u.rcid);
                    if (v == null)
                    {
                        ClassErrors.Write("Error2261", "ClassEncData", string.Format(".UpdateData: '{0}' VRID RCNM {1} RCID {2} to modify not found", GetChartName(), u.rcnm, u.rcid));
                        return;
                    }
                    v.rver = u.rver;
                    foreach (ClassATTV a in u.ATTVlist)
                    {
                        v.ATTVlist.RemoveAll(x => x.attl == a.attl);
                        if (a.atvl != deleteValue) v.ATTVlist.Add(a);
                    }
                    if (u.VRPC != null) UpdateList(v.VRPTlist, u.VRPTlist, u.VRPC.vpui, u.VRPC.vpix, u.VRPC.nvpt);
                    if (u.SGCC != null)
                    {
                        if (v.SG3Dlist.Count > 0 || u.SG3Dlist.Count > 0) UpdateList(v.SG3Dlist, u.SG3Dlist, u.SGCC.ccui, u.SGCC.ccix, u.SGCC.ccnc);
                        else UpdateList(v.SG2Dlist, u.SG2Dlist, u.SGCC.ccui, u.SGCC.ccix, u.SGCC.ccnc);
                    }
                    return;
            }
        }

        private void UpdateFRID(ClassFRID u)
        {
            switch (u.ruin)
            {
                case 1:
                    s57Data.DeleteFRID(u.rcid);
                    s57Data.FRIDlist.Add(u);
                    return;
                case 2:
                    s57Data.DeleteFRID(u.rcid);
                    return;
                case 3:
                    ClassFRID f = s57Data.FindFRID(u.rcid);
                    if (f == null)
                    {
                        ClassErrors.Write("Error2262", "ClassEncData", string.Format(".UpdateData: '{0}' FRID {1} to modify not found", GetChartName(), u.rcid));
                        return;
                    }
                    f.rver = u.rver;
                    foreach (ClassATTF a in u.ATTFlist)
                    {
                        f.ATTFlist.RemoveAll(x => x.attl == a.attl);
                        if (a.atvl != deleteValue) f.ATTFlist.Add(a);
                    }
                    foreach (ClassNATF a in u.NATFlist)
                    {
                        f.NATFlist.RemoveAll(x => x.attl == a.attl);
                        if (a.atvl != deleteValue) f.NATFlist.Add(a);
                    }
                    if (u.FFPC != null) UpdateList(f.FFPTlist, u.FFPTlist, u.FFPC.ffui, u.FFPC.ffix, u.FFPC.nfpt);
                    if (u.FSPC != null) UpdateList(f.FSPTlist, u.FSPTlist, u.FSPC.fsui, u.FSPC.fsix, u.FSPC.nspt);
                    return;
            }
        }

        /// <summary>
        /// Applies one update control field to a list: instruction 1 inserts the items before the
        /// 1-based index, 2 deletes count entries from it, 3 replaces count entries from it.
        /// </summary>
        private static void UpdateList<T>(List<T> list, List<T> items, uint instruction, uint index, uint count)
        {
            int i = (int)index - 1;
            if (i < 0) i = 0;
            if (i > list.Count) i = list.Count;
            int n = Math.Min((int)count, list.Count - i);

            switch (instruction)
            {
                case 1:
                    list.InsertRange(i, items);
                    break;
                case 2:
                    list.RemoveRange(i, n);
                    break;
                case 3:
                    list.RemoveRange(i, n);
                    list.InsertRange(i, items);
                    break;
            }
        }

        /// <summary>
        /// An update attribute with this value deletes the attribute.
        /// </summary>
        private const string deleteValue = "\u007F";

        #endregion Update
    }
}

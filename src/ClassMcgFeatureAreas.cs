using System;
using System.Collections.Generic;
using System.Drawing;

namespace MarinePlotter
{
    /// <summary>
    /// Chart area
    /// </summary>
    public class ClassMcgFeatureAreas
    {
        private readonly ClassMcgData mcg;

        /// <summary>
        /// Highest area fid issued so far
        /// </summary>
        private uint areaCount = 0;

        private RectangleF rectangle = RectangleF.Empty;

        /// <summary>
        /// list of areas
        /// </summary>
        public List<ClassMcgArea> list = new List<ClassMcgArea>();

        /// <summary>
        /// selected chart area
        /// </summary>
        public ClassMcgArea selectedArea = null;

        /// <summary>
        /// Constructor, defines mcg
        /// </summary>
        /// <param name="mcg"></param>
        public ClassMcgFeatureAreas(ClassMcgData mcg)
        {
            this.mcg = mcg;
        }

        /// <summary>
        /// Add a new chart area
        /// </summary>
        /// <param name="area"></param>
        public void Add(ClassMcgArea area)
        {
            // A negative signed area means the node list runs counter-clockwise; the area is still
            // added but is given a fresh symbol after the error is logged.
            if (area.CalculateArea() < 0)
            {
                ClassErrors.Write("Error1508", nameof(ClassMcgFeatureAreas), $".Add ... area {area.fid} {area.acronym} defined with a counter-clock-wise node list:\r\n{area.mcg.pathname}");
                area.symbol = ClassSymbols.GetNewObject();
            }
            // Marks the chart modified before the list grows, so every added area, valid or not,
            // counts as an unsaved change.
            mcg.SetModified(true);
            list.Add(area);
        }

        /// <summary>
        /// Check all areas, ports and coastlines for display location and SCAMIN
        /// </summary>
        /// <param name="g">Graphics pane</param>
        /// <param name="scale">Scale factor</param>
        /// <param name="areaAcronyms">List of area acronyms drawnwhen the chart is zoomed out</param>
        public void Draw(Graphics g, int scale, ref List<string> areaAcronyms)
        {
            // p0 holds areas waiting to be drawn at the current priority and p1 collects those
            // deferred to a later pass; the two lists swap after each priority.
            List<ClassMcgArea> p0 = new List<ClassMcgArea>();
            List<ClassMcgArea> p1 = new List<ClassMcgArea>();
            foreach (var area in list)
            {
                try
                {
                    // Checked for each area so a cancelled redraw stops at once instead of
                    // finishing the filter pass.
                    if (ClassDisplay.terminate)
                    {
                        return;
                    }
                    if (!ClassObjects.IsVisible(area.acronym))
                    {
                        continue;
                    }
                    if
                    (!ClassDisplay.NotSCAMIN(area.attributes))
                    {
                        continue;
                    }
                    if (!ClassForms.formMarinePlotter.RectangleVisible(area.Rectangle))
                    {
                        continue;
                    }

                    // These four acronyms are added here and, when scale is 10 or more, added
                    // again below, so they can appear twice in p0 and be drawn twice in their
                    // priority pass.
                    if (area.acronym == "DEPARE")
                    {
                        p0.Add(area);
                    }
                    else if (area.acronym == "COALNE")
                    {
                        p0.Add(area);
                    }
                    else if (area.acronym == "LAKARE")
                    {
                        p0.Add(area);
                    }
                    else if (area.acronym == "LNDARE")
                    {
                        p0.Add(area);
                    }

                    // Below scale 10 only the acronym is recorded, once per acronym, for the
                    // caller; other areas are not queued, while the four base acronyms above
                    // already are.
                    if (scale < 10)
                    {
                        if (!areaAcronyms.Contains(area.acronym))
                        {
                            Console.WriteLine("Area {0}", area.acronym);
                            areaAcronyms.Add(area.acronym);
                        }
                        continue;
                    }
                    p0.Add(area);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2094", "ClassMcgAreas", $".Draw {ex.Message}");
                }
            }

            // Priorities are compared as strings, so only the exact single-digit values "0" to "9"
            // match a pass.
            string[] priority = new string[]
            {
                "0",
                "1",
                "2",
                "3",
                "4",
                "5",
                "6",
                "7",
                "8",
                "9"
            };
            //All explicelt defines priorities
            foreach (var n in priority)
            {
                if (ClassDisplay.terminate)
                {
                    return;
                }
                foreach (var a in p0)
                {
                    try
                    {
                        if (ClassDisplay.terminate)
                        {
                            return;
                        }
                        // An area with no priority is dropped from every pass and is never drawn,
                        // not even in the final loop.
                        string prio = ClassSymbolTables.GetItemPriority(a);
                        if (string.IsNullOrWhiteSpace(prio))
                        {
                            continue;
                        }
                        // An area whose priority differs is carried into p1 for the next pass; an
                        // area matching none of "0" to "9" is carried through all ten passes.
                        if (prio != n)
                        {
                            //Next highest priority
                            p1.Add(a);
                            continue;
                        }
                        a.DrawArea(g, false, false, true);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error2095", "ClassMcgAreas", $".Draw {ex.Message}");
                    }
                }
                // Copying p1 into p0 and clearing p1 means after the last pass p1 is empty, so
                // leftovers remain in p0, not p1.
                p0.Clear();
                foreach(var p in p1)
                {
                    p0.Add(p);
                }
                p1.Clear();
            }
            //Rest of areas
            if (p1.Count > 0)
            {
                foreach (var area in p1)
                {
                    if (ClassDisplay.terminate)
                    {
                        return;
                    }
                    try
                    {
                        area.DrawArea(g, false, false, true);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1509", nameof(ClassMcgFeatureAreas), $".Draw ... {ex.Message}");
                    }
                }
            }
        }
        /// <summary>
        /// Remove all chart areas
        /// </summary>
        public void ClearAll()
        {
            list.Clear();
        }
        /// <summary>
        /// Connect start to end
        /// </summary>
        public void ClosePath()
        {
            // Throws if no area is selected; the caller must ensure selectedArea is set.
            if (selectedArea.CanClose())
            {
                selectedArea.ClosePath();
            }
        }
        /// <summary>
        /// Get chart area with fid
        /// </summary>
        /// <param name="fid"></param>
        /// <returns></returns>
        public ClassMcgArea GetArea(uint fid)
        {
            foreach (var area in list)
            {
                if (area.fid == fid)
                {
                    return area;
                }
            }
            return null;
        }
        /// <summary>
        /// Remove area and nodes not used by other objects
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public bool Delete(ClassMcgArea area)
        {
            if (list.Remove(area))
            {
                // Only a single-item area is treated as a point feature whose node may be removed;
                // nodes of multi-item areas are left in mcg.
                if (area.LineItems.Count == 1)//nodes only
                {
                    ClassMcgNode node = area.LineItems[0] as ClassMcgNode;//non-shared node
                    if (node != null)
                    {
                        // The node is removed from mcg only when no other object still references
                        // it.
                        if (!mcg.InUse(node))
                        {
                            mcg.Nodes.Remove(node);
                        }
                    }
                }
                return true;
            }

            return false;
        }
        /// <summary>
        /// True if node in chart area
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public bool Contains(ClassMcgNode node)
        {
            foreach(var area in list)
            {
                foreach(var n in area.GetNodeList())
                {
                    if(n == node)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// True if chain in any area
        /// </summary>
        /// <param name="chain"></param>
        /// <returns></returns>
        public bool Uses(ClassMcgChain chain)
        {
            foreach(var area in list)
            {
                if (area.Uses(chain))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Remove all chart areas and clear the selection
        /// </summary>
        public void Clear()
        {
            list.Clear();
            // Resetting the counter lets the next GetIdentifier start again at 1, so it should
            // only be done when no old fids remain.
            areaCount = 0;
            selectedArea = null;
        }
        /// <summary>
        /// Get a bounding rectangle for all chart areas
        /// </summary>
        /// <returns></returns>
        public RectangleF GetRectangle()
        {
            return rectangle;
        }

        /// <summary>
        /// Set an area as selected if the lat & lon are within it
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public bool Select(double lat, double lon)
        {
            foreach (var area in list)
            {
                // The first area in list order containing the point wins; overlapping areas later
                // in the list are not selected.
                if (area.Contains(lat, lon))
                {
                    selectedArea = area;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// True if the boundary is selected
        /// </summary>
        /// <returns></returns>
        public bool Selected()
        {
            if (selectedArea != null)
            {
                if (selectedArea.selectedNode != null)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Insert the lat & lon into the boundary if it has been selected and the new node is within the boundary
        /// </summary>
        /// <param name="lat"></param>
        /// <param name="lon"></param>
        /// <returns></returns>
        public bool Insert(double lat, double lon)
        {
            if (selectedArea == null)
            {
                return false;
            }
            if (selectedArea.selectedNode == null)
            {
                return false;
            }
            // The point must lie inside the chart boundary, not just inside the area; passing true
            // logs an error when it is outside.
            if (!mcg.Boundary.PointInPolygon(lat, lon, true))
            {
                return false;
            }
            return selectedArea.Insert(lat, lon);
        }

        /// <summary>
        /// Not used
        /// </summary>
        public void PushData()
        {
        }
        /// <summary>
        /// Clear undo stack of all areas
        /// </summary>
        public void ClearUndo()
        {
            foreach (var area in list)
            {
                area.ClearUndo();
            }
        }
        /// <summary>
        /// Not used
        /// </summary>
        /// <returns></returns>
        public bool CanUndo()
        {
            return false;
        }
        /// <summary>
        /// Not used
        /// </summary>
        public void Undo()
        {
        }
        /// <summary>
        /// Increase the chart area fid by 1 and return the new fid
        /// </summary>
        /// <returns></returns>
        public uint GetIdentifier()
        {
            // Pre-increment makes the first issued fid 1 and each call returns a value one higher
            // than the last; 0 is never issued while the counter has not wrapped.
            return ++areaCount;
        }
        /// <summary>
        /// Replace the value of areaCount if fid is greater than areaCount
        /// </summary>
        /// <param name="fid"></param>
        /// <returns></returns>
        public uint GetIdentifier(uint fid)
        {
            // Used when loading existing fids so later calls to GetIdentifier() never reuse one;
            // e.g. loading fids 3 and 7 leaves areaCount at 7 and the next new fid is 8.
            if (areaCount < fid)
            {
                areaCount = fid;
            }
            return fid;
        }
    }
}

/*
 * Keeps the chart's line features in one list owned by a ClassMcgData and handles drawing, lookup,
 * selection and deletion over it. One line at a time can be selected. Select sets it, and Insert,
 * Undo, CanUndo and PushData then act on that line. Add and Delete call SetModified on the owning
 * data, and Delete may also drop a lone node from mcg.Nodes. A counter hands out line identifiers:
 * either the next number, or a loaded number that raises the counter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
namespace MarinePlotter
{
    public class ClassMcgFeatureLines
    {
        #region Fields
        private readonly ClassMcgData mcg;
        private RectangleF rectangle = RectangleF.Empty;
        /// <summary>
        /// Highest line identifier handed out or seen so far; Clear resets it, ClearAll leaves it.
        /// </summary>
        private uint lineCount;
        /// <summary>
        /// The line that Insert, Undo, CanUndo and PushData act on; null when nothing is selected.
        /// </summary>
        public ClassMcgLine selectedLine;
        public List<ClassMcgLine> list = new List<ClassMcgLine>();
        #endregion
        #region Constructors
        public ClassMcgFeatureLines(ClassMcgData mcg)
        {
            this.mcg = mcg;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Empties the list only; unlike Clear, it keeps the identifier counter and the selected
        /// line.
        /// </summary>
        public void ClearAll()
        {
            list.Clear();
        }
        public void Draw(Graphics g, float scale)     // Draw display form & print
        {
            // The try wraps the whole loop, so an exception from one line ends the pass and the
            // remaining lines are not drawn.
            try
            {
                foreach(ClassMcgLine line in list)
                {
                    // Checked before each line so a long redraw can be abandoned midway.
                    if(ClassDisplay.terminate)
                        return;
                    if(line == null)
                        continue;
                    if(ClassObjects.IsVisible(line.acronym))
                        if(ClassDisplay.NotSCAMIN(line.attributes))  // Scale minimum
                        {
                            // Below scale 6 only COALNE lines are drawn: at scale 5.5 every other
                            // acronym is skipped, even when visible and passing SCAMIN.
                            if((scale < 6.0f) && (line.acronym != "COALNE"))
                                continue;
                            line.DrawLine(g, false, false, false);
                        }
                }
            }
            catch(Exception e)
            {
                ClassErrors.Write("Error2096", "ClassMcgLines", string.Format(".Draw {0}", e.Message));
            }
        }
        /// <summary>
        /// Marks the chart modified, as Delete also does for lines.
        /// </summary>
        public void Add(ClassMcgLine line)
        {
            list.Add(line);
            mcg.SetModified(true);
        }
        public bool CanUndo()
        {
            // Expects selectedLine to be set, as after a successful Select; the same holds for
            // Undo and PushData.
            return selectedLine.CanUndo();
        }
        public void Undo()
        {
            selectedLine.Undo();
        }
        /// <summary>
        /// Linear search returning the first line with this fid, or null.
        /// </summary>
        public ClassMcgLine GetLine(uint fid)
        {
            foreach(ClassMcgLine line in list)
                if(line.fid == fid)
                    return line;
            return null;
        }
        public bool Uses(ClassMcgChain chain)
        {
            foreach(ClassMcgLine line in list)
                if(line.Uses(chain))
                    return true;
            return false;
        }
        public void Clear()
        {
            list.Clear();           // Remove all lines
            lineCount = 0;          // Identifier counter to 0
            selectedLine = null;
        }
        public bool Contains(ClassMcgNode node)
        {
            // Walks every node of every line and compares by reference, so a separate node at the
            // same position does not match.
            foreach(ClassMcgLine line in list)
                foreach(ClassMcgNode n in line.GetNodeList())
                    if(n == node)
                        return true;
            return false;
        }
        public RectangleF GetRectangle()
        {
            return rectangle;
        }
        public ClassMcgLine FindLine(double north, double west, double south, double east)
        {
            // Returns the first line in list order that has a node inside the
            // north/west/south/east box, or null.
            foreach(ClassMcgLine line in list)
                if(line.FindNode(north, west, south, east) != null)
                    return line;
            return null;
        }
        public bool Select(double north, double west, double south, double east)
        {
            // Cleared first, so a miss leaves no line selected rather than the previous one.
            selectedLine = null;
            foreach(ClassMcgLine line in list)
                if(line.Select(north, west, south, east))
                {
                    selectedLine = line;
                    return true;
                }
            return false;
        }
        public bool Selected()
        {
            return (selectedLine != null);
        }
        public ClassMcgNode Insert(double lat, double lon)  // Insert node into selected node
        {
            // Returns null without a selection, or when the point lies outside the chart's
            // Boundary polygon; otherwise the selected line does the insertion.
            if(selectedLine == null)
                return null;

            if(!mcg.Boundary.PointInPolygon(lat, lon, true))
                return null;

            return selectedLine.Insert(lat, lon);
        }
        public void PushData()
        {
            selectedLine.PushData();
        }
        public bool Delete(ClassMcgLine line)
        {
            if(list.Remove(line))
            {
                // Only a line with exactly one item can release a node here; nodes of longer lines
                // stay in mcg.Nodes.
                if(line.LineItems.Count == 1)   // Isolated node - delete it
                {
                    ClassMcgNode n = line.LineItems[0] as ClassMcgNode; // Cast to make sure we're not deleteing a LINE
                    if((n != null) && !mcg.InUse(n))
                        mcg.Nodes.Remove(n);
                }
                mcg.SetModified(true);
                return true;
            }
            return false;
        }
        public void ClearUndo()
        {
            foreach(ClassMcgLine line in list)
                line.ClearUndo();
        }
        public uint GetIdentifier()
        {
            // Pre-increments, so the first identifier after Clear is 1.
            return ++lineCount;
        }
        public uint GetIdentifier(uint fid)
        {
            // The counter only moves up: with counter 3, fid 10 sets it to 10 and the next
            // GetIdentifier returns 11; fid 2 leaves it at 3 and still returns 2.
            if(lineCount < fid)
                lineCount = fid;
            return fid;
        }
        #endregion
    }
}

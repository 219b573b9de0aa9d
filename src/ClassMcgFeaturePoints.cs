/*
 * Keeps the chart's point features in a list owned by a ClassMcgData, and creates, finds, draws
 * and deletes them. Each point refers to a node in mcg.Nodes. Add can create that node from a
 * position, and Delete removes it only when mcg.InUse reports it unused. Adding or deleting calls
 * SetModified on the owning data. A counter hands out point identifiers, which the ClassMcgPoint
 * constructors request through mcg.Points.
 */
using System.Collections.Generic;
using System.Drawing;
namespace MarinePlotter
{
    public class ClassMcgFeaturePoints
    {
        #region Fields
        private readonly ClassMcgData mcg;
        /// <summary>
        /// Highest point identifier handed out or seen so far; reset only by Clear.
        /// </summary>
        private uint pointCount;
        public List<ClassMcgPoint> list = new List<ClassMcgPoint>();
        #endregion
        #region Constructors
        public ClassMcgFeaturePoints(ClassMcgData mcg)
        {
            this.mcg = mcg;
        }
        #endregion
        #region Methods
        public ClassMcgPoint Add(double lat, double lon)
        {
            // The point is constructed before its node is checked, so an identifier is taken from
            // the counter even when AddNode fails and null is returned.
            ClassMcgPoint p = new ClassMcgPoint(mcg)
            {
                node = mcg.Nodes.AddNode(lat, lon, false)
            };
            if(p.node == null)
                return null;
            return Add(p);
        }
        public ClassMcgPoint Add(ClassMcgPoint point)
        {
            list.Add(point);
            mcg.SetModified(true);
            return point;
        }
        public bool Delete(ClassMcgPoint point)
        {
            if(list.Remove(point))
            {
                // A point's node may be shared, so it is kept while mcg.InUse reports it in use.
                if(!mcg.InUse(point.node))
                    mcg.Nodes.Remove(point.node);
                mcg.SetModified(true);
                return true;
            }
            return false;
        }
        public ClassMcgPoint FindPoint(double north, double west, double south, double east)
        {
            // The box test is inclusive on all four edges and returns the first match in list
            // order.
            foreach(ClassMcgPoint point in list)
                if((south <= point.node.lat) && (point.node.lat <= north) && (west <= point.node.lon) && (point.node.lon <= east))
                    return point;
            return null;
        }
        public ClassMcgPoint FindPoint(double lat, double lon)
        {
            // Uses exact double equality, so only a node at precisely this latitude and longitude
            // matches.
            foreach(ClassMcgPoint point in list)
                if((point.node.lat == lat) && (point.node.lon == lon))
                    return point;
            return null;
        }
        public ClassMcgPoint GetPoint(uint fid)
        {
            foreach(ClassMcgPoint point in list)
                if(point.fid == fid)
                    return point;
            return null;
        }
        public bool Contains(ClassMcgNode node)
        {
            // Compares node objects by reference.
            foreach(ClassMcgPoint point in list)
                if(point.node == node)
                    return true;
            return false;
        }
        public bool Contains(double lat, double lon)
        {
            foreach(ClassMcgPoint point in list)
                if((point.node.lat == lat) && (point.node.lon == lon))
                    return true;
            return false;
        }
        public void ClearModified()
        {
        }
        public bool IsModified()
        {
            return false;
        }
        public void Clear()
        {
            list.Clear();
            // Also restarts identifiers, so the next GetIdentifier returns 1.
            pointCount = 0;
        }
        public void Draw(Graphics g, int W, int H)     // Draw display & print
        {
            if(list.Count == 0)
                return;

            // Each point has its own try, so a failure is logged and the loop moves on. The inner
            // try also logs the stack trace for failures inside point.Draw itself.
            foreach(ClassMcgPoint point in list)
                try
                {
                    if(ClassDisplay.terminate)
                        return;
                    if(ClassObjects.IsVisible(point.acronym))
                        if(ClassDisplay.NotSCAMIN(point.attributes))  // Scale minimum
                            if(point.IsVisible(W, H))
                                try
                                {
                                    point.Draw(g, false, false);
                                }
                                catch(System.Exception e)
                                {
                                    ClassErrors.Write("Error1697", "ClassMcgFeaturePoints", string.Format(".Draw ... {0}\r\n{1}", e.Message, e.StackTrace));
                                }
                }
                catch(System.Exception e)
                {
                    ClassErrors.Write("Error2097", "ClassMcgPoints", string.Format(".Draw {0}", e.Message));
                }
        }
        public uint GetIdentifier()
        {
            return ++pointCount;
        }
        public uint GetIdentifier(uint fid)
        {
            // Same rule as for lines: the counter only rises, so a loaded fid above it makes later
            // automatic identifiers continue past it.
            if(pointCount < fid)
                pointCount = fid;
            return fid;
        }
        #endregion
    }
}

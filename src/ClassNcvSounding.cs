/*
 * A sounding depth attached to a node that the constructor looks up by id in the tile's NodesByID;
 * node stays null when the id is absent. Draw renders the depth text, a ring marker in a named
 * color, or a small orange circle whose longitude has been wrapped. fid is not set by the
 * constructor, so it stays 0 unless assigned.
 */
using System;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassNcvSounding
    {
        #region Properties

        private readonly ClassNcvTile tile;
        public UInt32 fid;
        public ClassNcvNode node;
        public float depth;

        #endregion

        #region Creators

        public ClassNcvSounding(ClassNcvTile tile, UInt16 sid, float depth)
        {
            this.tile = tile;
            this.depth = depth;
            if (this.tile.NodesByID.ContainsKey(sid))
            {
                node = this.tile.NodesByID[sid];
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Logs the missing node with the tile's x, y and z, then returns without drawing.
        /// </summary>
        public void Draw(Graphics g, int x, int y)
        {
            if (node == null)
            {
                ClassNcvLog.Write(String.Format("ClassNcvSounding.Draw ... node missing for depth {0} at tile ({1}x,{2}y,{3}z).", depth, tile.GetTileX(), tile.GetTileY(), tile.GetTileZ()));
                return;
            }
            int tx = x + node.x;
            int ty = y + node.y;
            ClassSoundings.DrawText(g, tx, ty, depth);
        }
        /// <summary>
        /// This overload and the next one return without drawing when node is null.
        /// </summary>
        public void Draw(Graphics g, int x, int y, int w, int h, string colorToken)
        {
            // Culls when the 256-pixel tile is wholly off the w×h surface.
            if ((node == null) || (x + 256 < 0) || (x > w) || (y + 256 < 0) || (y > h)) { return; }
            int tx = x + node.x;
            int ty = y + node.y;
            using (Pen p = new Pen(ClassColors.Colors.GetColor(colorToken), 2.0F))
            {
                g.DrawEllipse(p, tx - 5, ty - 5, 10, 10);
                g.DrawEllipse(p, tx - 2, ty - 2, 4, 4);
            }
        }
        /// <summary>
        /// Here tx and ty are the tile's pixel origin.
        /// </summary>
        public void Draw(Graphics g, int tx, int ty, int w, int h)
        {
            if ((node == null) || (tx + 256 < 0) || (tx > w) || (ty + 256 < 0) || (ty > h)) { return; }
            if (ClassDisplay.terminate) { return; }
            if (!ClassObjects.IsVisible("SOUNDG")) { return; }
            // Converts to latitude and longitude and back so that a longitude outside ±180 wraps;
            // for example, 185 becomes -175 before being mapped back to x.
            double lat = ClassForms.formMarinePlotter.GetLatFromY(ty + node.y);
            double lon = ClassForms.formMarinePlotter.GetLonFromX(tx + node.x);
            if (lon < -180.0) { lon += 360.0; }
            if (lon > 180.0) { lon -= 360.0; }
            tx = (int)ClassForms.formMarinePlotter.GetXfromLon(lon);
            ty = (int)ClassForms.formMarinePlotter.GetYfromLat(lat);
            g.DrawEllipse(Pens.Orange, tx - 2, ty - 2, 4, 4);
        }
        /// <summary>
        /// The header ends with a single line break, and addName false drops it; depth is labelled
        /// in meters.
        /// </summary>
        public string GetFeatureInformation(bool addName = true)
        {
            Int32 z = tile.GetTileZ();
            ClassTilePosition tp = tile.GetTilePosition();
            string info = String.Format("NCV: {0}x, {1}y, {2}z\r\n", (int)tp.X, (int)tp.Y, z);
            if (addName)
            {
                info += String.Format(@"SOUNDING {0} {1} meters", fid, depth);
            }
            else
            {
                info = String.Format(@"SOUNDING {0} {1} meters", fid, depth);
            }
            return info + "\r\n";
        }
        /// <summary>
        /// Returns false when the node is null; otherwise it is a hit within 2 pixels on both axes,
        /// in tile coordinates.
        /// </summary>
        public bool HitTest(int x, int y)
        {
            try
            {
                if (node != null)
                {
                    if (x - 2 <= node.x && node.x <= x + 2 && y - 2 <= node.y && node.y <= y + 2)
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception Ex)
            {
                ClassNcvLog.Write(String.Format("ClassNcvSoundings.HitTest ... {0}", Ex.Message));
            }
            return false;
        }
        #endregion
    }
}

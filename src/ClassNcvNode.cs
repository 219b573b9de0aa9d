/*
 * A tile node with an id and byte offsets x and y, each 0–255, measured from the tile's top-left
 * pixel. Draw puts an orange ring on it, and HitTest checks a tile-relative point against a small
 * square around it.
 */
using System;
using System.Drawing;

namespace MarinePlotter
{
    public class ClassNcvNode
    {
        public UInt16 nid;
        public Byte x;
        public Byte y;

        public ClassNcvNode(UInt16 nid, Byte x, Byte y)
        {
            this.nid = nid;
            this.x = x;
            this.y = y;
        }
        public void Draw(Graphics g, int tx, int ty, int W, int H)
        {
            // Skips tiles that lie wholly outside the W×H surface, taking a tile as 256 pixels on
            // a side.
            if ((tx + 256 < 0) || (tx > W) || (ty + 256 < 0) || (ty > H)) { return; }
            if (ClassDisplay.terminate) { return; }
            using (Pen p = new Pen(Color.Orange, 3.0F))
            {
                g.DrawEllipse(p, tx + x - 6, ty + y - 6, 12, 12);
            }
        }
        /// <summary>
        /// Here tx and ty are a point relative to the tile. It is a hit when the point lies within
        /// 2 pixels of the node on both axes; for example, node (10,10) and point (12,9) give true.
        /// </summary>
        public bool HitTest(int tx, int ty)
        {
            try
            {
                if (x - 2 <= tx && tx <= x + 2 && ty - 2 <= y && y <= ty + 2)
                {
                    return true;
                }
                return false;
            }
            catch (Exception Ex)
            {
                ClassNcvLog.Write(String.Format("ClassNcvSoundings.HitTest ... {0}", Ex.Message));
            }
            return false;
        }
    }
}

/*
 * Splits chart line features into per-tile node lists at one zoom level. Each input line is walked
 * node by node: its points are projected to screen pixels around the centre of the tile that holds
 * the current point, and stored as offsets from that tile's origin. Where a segment crosses the
 * tile rectangle, edge intersection points are added, the neighbouring tile is made current and
 * the walk goes on there in a new vector of the same line. Tiles come from a shared tile
 * collection, are loaded from their file when one exists, and are flushed by SaveTiles when memory
 * use or the tile count grows large, and again at the end. The map centre, the tile origin, the
 * tileR00 rectangle and the cached tile indices are state shared by the steps, so each tile switch
 * must reset them before any node is stored.
 */
using MarinePlotter.Properties;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region NcvAis
        /// <summary>
        /// Process MCG attribute format line data file to writes NCV files tiles limited in geographic/logical size.
        /// </summary>
        private bool NcvProcessLine(List<ClassMcgLine> lineList, int level, int levelMax, string acronym, string file, uint ifile, List<string> lineFiles)
        {
            ProgressBarSetMaximum(lineList.Count);
            List<ClassMcgNode> nodes;
            ClassMcgNode P, Q;

            int x, y;
            // Pixel position of the next node Q, compared with the current pixel (x, y) so that
            // nodes rounding to the same pixel are skipped.
            int lQ = -1;
            int tQ = -1;

            int dx, dy;

            // Pixel origin of the current tile; every stored node is an offset from it.
            int xOld = -1;
            int yOld = -1;

            // Count of lines taken so far, used for the progress text and log messages.
            uint il = 0;

            ProgressBarSetMaximum(lineList.Count);

            ClassNcvTile tile = null;
            int I, J;

            // Indices of the tile that is currently set up; -1 forces the next line to set up its
            // tile again, which is why it is reset after SaveTiles.
            int t00x = -1;
            int t00y = -1;

            try
            {
                // Line record inside the current tile that receives the vectors; it is found by
                // acronym and fid, or created.
                ClassNcvLine line = null;

                // Current vector of offsets; a new one starts each time a line enters a tile, so
                // one line can hold several vectors per tile.
                List<ClassNcvNode> nodeList = null;

                foreach (ClassMcgLine _line in lineList)
                {
                    // Keeps the UI responsive and lets a termination request stop the walk between
                    // lines; tiles built so far are still saved after the loop.
                    DoPendingEvents();
                    if (bTerminate)
                    {
                        break;
                    }
                    // Refreshes the wait text and progress bar every 100 lines; for example, 250
                    // of 1000 lines shows 25%.
                    if (il % 100 == 0)
                    {
                        ShowWait(true, string.Format("Read LINES level {0} to {1}, bin-file {2} to {3}, {4} {5} to {6} {7}% . . . please wait",level, levelMax, ifile, lineFiles.Count, acronym, il, lineList.Count, (int)(100 * il / lineList.Count)), true, true);
                        ProgressBarSetValue(il);
                    }
                    il++;

                    // Test memory use.

                    if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                    {
                        // Flushes tiles when physical memory use is above 90% or more than 9999
                        // tiles are held, then clears t00x so the tile for this line is fetched or
                        // created again.
                        SaveTiles();
                        t00x = -1;
                    }
                    // Lines without nodes are skipped.
                    nodes = _line.GetNodeList();
                    if (nodes.Count == 0)
                    {
                        continue;
                    }
                    P = null;
                    // i1 is the node index shared by the whole walk; the jumps back to L1 and L0
                    // keep their place through it.
                    int i1 = 0;
                // Restart point: from i1 on, finds the first node whose longitude lies within
                // -180..180 and makes it the start point P; nodes outside that range are passed
                // over.
                L1:
                    while (i1 < nodes.Count)
                    {
                        if ((nodes[i1].lon >= -180) && (nodes[i1].lon <= 180))
                        {
                            P = nodes[i1];
                            break;
                        }
                        i1++;
                    }
                    // No usable node remains, so the rest of the line is dropped.
                    if (P == null)
                    {
                        continue;
                    }

                    // Tile indices of P at this level; a null result drops the rest of the line.
                    ClassTilePosition tilePos = ClassTiles.WorldToTilePos(P.lat, P.lon, level, false);
                    if (tilePos == null)
                    {
                        continue;
                    }

                // Entry for a tile switch: tilePos may here be a neighbour found by
                // GetAdjacentTile rather than the tile holding P.
                L0:
                    I = (int)tilePos.X;
                    J = (int)tilePos.Y;

                    // A negative column is skipped by moving to the next node and searching again.
                    if (I < 0)
                    {
                        i1++;
                        goto L1;
                    }
                    // The map is re-centred only when the tile differs from the one set up last;
                    // consecutive lines in one tile reuse the same origin and rectangle.
                    if ((I != t00x) || (J != t00y))
                    {
                        t00x = I;
                        t00y = J;
                        // Looks the tile up in the shared collection first. A new tile is filled
                        // from its file on disk if one exists, and a failure to open that file
                        // ends the whole run with false and no final save.
                        if ((tile = ClassNcvTiles.GetTile(I, J, level)) == null)
                        {
                            tile = new ClassNcvTile(I, J, level);
                            string path = ClassNcvTiles.GetNcvTilePath(I, J, level);
                            if (File.Exists(path))
                            {
                                if (!tile.FileOpen(path))
                                {
                                    return false;
                                }
                            }
                            ClassNcvTiles.Add(tile);
                        }
                        // Adding 0.5 aims at the tile centre; for example, tile (3, 5) gives (3.5,
                        // 5.5), so centring the map on it puts this tile in the middle of the
                        // view.
                        double x1 = 0.5 + I;
                        double y1 = 0.5 + J;

                        ClassCoordinate ccP = ClassTiles.TileToWorldPos(x1, y1, level);
                        MP.SetCenter(ccP.lat, ccP.lon);

                        // The pixel origin of the centred tile becomes the base for offsets and
                        // the corner of the tileR00 rectangle used by every containment and
                        // intersection test below.
                        Point Q00 = GetCenterTileOrigin();
                        xOld = Q00.X;
                        yOld = Q00.Y;

                        tileR00.X = xOld;
                        tileR00.Y = yOld;

                        NcvMakeTileEdgeIntercepts(xOld, yOld);

                        // When line watching is on, draws the tile grid, the current tile in red
                        // and the whole source line over a white overlay copy, and shows it.
                        if (ClassForms.formNcvTileCache.menuWatchLines.Checked)
                        {
                            Bitmap bM = ClassBitmaps.GetOverlayClone();
                            using (Graphics g1 = ClassDisplay.GetGraphics(bM))
                            {
                                g1.FillRectangle(Brushes.White, 0, 0, W, H);
                                DrawBasicTileLocations(g1);
                                g1.DrawRectangle(Pens.Red, tileR00);
                                _line.DrawLine(g1, false, true, false);
                                SetImage(bM, false);
                            }
                        }
                    }
                    // Test memory use.

                    if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                    {
                        // A second memory check after the tile is set up: the tile is flushed with
                        // the rest and added back so the current line can still write into it.
                        SaveTiles();
                        ClassNcvTiles.Add(tile);
                    }

                    try
                    {
                        // Finds this feature's line record in the tile by acronym and fid, or
                        // creates one and copies in the source attributes whose keys it does not
                        // have yet.
                        if ((line = tile.GetLine(_line.acronym, _line.fid)) == null)
                        {
                            line = new ClassNcvLine(tile, _line.fid, _line.acronym);
                            foreach (ushort key in _line.attributes.Keys)
                            {
                                ClassAttribute a = _line.attributes[key];
                                if (!line.attributes.ContainsKey(key))
                                {
                                    line.attributes.Add(key, a);
                                }
                            }
                            tile.Lines.Add(line);
                        }
                        // Each entry into a tile starts a fresh vector, so the parts of one line
                        // cut by tile edges are stored as separate node lists.
                        nodeList = new List<ClassNcvNode>();
                        line.vectors.Add(nodeList);
                    }
                    catch (Exception e)
                    {
                        // A failure here skips the rest of this line only.
                        ClassNcvLog.Write(string.Format("FormMarinePlotter.NcvMakeTilesFromLineBinFiles @GetNewFID ... {0}", e.Message));
                        continue;
                    }

                    // Projects P into pixels for the current map centre; rounding makes (x, y) the
                    // current pixel that later nodes are compared with.
                    x = (int)Math.Round(GetXfromLon(P.lon));
                    y = (int)Math.Round(GetYfromLat(P.lat));

                    // P is stored only when it lies inside the tile; otherwise an edge point is
                    // added when the next node is handled.
                    if (tileR00.Contains(x, y))
                    {
                        dx = x - xOld;
                        dy = y - yOld;
                        if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                        {
                            ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[1] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                            continue;
                        }
                    }

                    // Walks the remaining nodes from i1; when i1 still points at P, that first
                    // pass maps to the same pixel and stores nothing.
                    while (i1 < nodes.Count)
                    {
                        Q = nodes[i1];
                        lQ = (int)Math.Round(GetXfromLon(Q.lon));
                        tQ = (int)Math.Round(GetYfromLat(Q.lat));

                        // Nodes rounding to the same pixel as the current point are skipped, so no
                        // zero-length step is stored.
                        if ((x != lQ) || (y != tQ))
                        {
                            dx = lQ - x;
                            dy = tQ - y;
                            // Q lies outside the tile: the segment from (x, y) to Q is intersected
                            // with tileR00 up to twice, with the second call given the first hit
                            // B.
                            if (!tileR00.Contains(lQ, tQ))
                            {
                                Point B = new Point(-1, -1), C = new Point(-1, -1);
                                B = NcvIntersectTile(x, y, lQ, tQ, tileR00, B);
                                C = NcvIntersectTile(x, y, lQ, tQ, tileR00, B);
                                // No intersection: the walk restarts at Q via L1, which makes Q
                                // the new start point in the tile that holds it, with a new
                                // vector.
                                if ((B.X == -1) && (B.Y == -1) && (C.X == -1) && (C.Y == -1))
                                {
                                    goto L1;
                                }
                                // Two hits: the segment crosses the tile, so both edge points are
                                // stored. CheckDirection then orders them along the step (dx, dy),
                                // and if GetAdjacentTile succeeds with the exit point C, the walk
                                // continues in that tile through L0.
                                if ((B.X > -1) && (B.Y > -1) && (C.X > -1) && (C.X > -1))
                                {
                                    dx = B.X - xOld;
                                    dy = B.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[2.0] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        break;
                                    }
                                    dx = C.X - xOld;
                                    dy = C.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[3.0] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        break;
                                    }
                                    dx = lQ - x;
                                    dy = tQ - y;
                                    CheckDirection(ref B, ref C, dx, dy);
                                    if (GetAdjacentTile(tilePos, C, x, y, lQ, tQ, xOld, yOld))
                                    {
                                        goto L0;
                                    }
                                    // Otherwise the exit point becomes the start of a further
                                    // intersection from C toward Q.
                                    B = C;
                                    C = NcvIntersectTile(C.X, C.Y, lQ, tQ, tileR00, B);
                                    // No further hit: the current point, if inside, and B are
                                    // stored, and without a neighbour tile for B the walk restarts
                                    // through L1.
                                    if ((C.X == -1) || (C.Y == -1))
                                    {
                                        if (tileR00.Contains(x, y))
                                        {
                                            dx = x - xOld;
                                            dy = y - yOld;
                                            if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                            {
                                                ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[7] ... invalid node ({0},{1}) file {2} {3} area {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                                break;
                                            }
                                        }
                                        dx = B.X - xOld;
                                        dy = B.Y - yOld;
                                        if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                        {
                                            ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[8] ... invalid node ({0},{1}) file {2} {3} area {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                            break;
                                        }
                                        if (!GetAdjacentTile(tilePos, B, x, y, lQ, tQ, xOld, yOld))
                                        {
                                            goto L1;
                                        }
                                    }
                                    // Stores B and C of this further step; a rejected node moves
                                    // past Q and restarts through L1.
                                    dx = B.X - xOld;
                                    dy = B.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.NcvProcessLine @AddToNodeList[3.1b] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        i1++;
                                        goto L1;
                                    }
                                    dx = C.X - xOld;
                                    dy = C.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.NcvProcessLine @AddToNodeList[3.2b] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        i1++;
                                        goto L1;
                                    }
                                    // A neighbour tile at C continues the walk through L0;
                                    // otherwise the walk moves past Q and restarts through L1.
                                    if (GetAdjacentTile(tilePos, C, x, y, lQ, tQ, xOld, yOld))
                                    {
                                        goto L0;
                                    }
                                    i1++;
                                    goto L1;
                                }
                                // One hit only: the segment leaves the tile at B. The current
                                // point, if inside, and B are stored, then the walk moves into the
                                // neighbour tile at B through L0, or restarts at Q through L1.
                                if ((((B.X > -1) && (B.Y > -1)) && ((C.X == -1) || (C.X == -1))))
                                {
                                    if (tileR00.Contains(x, y))
                                    {
                                        dx = x - xOld;
                                        dy = y - yOld;
                                        if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                        {
                                            ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[7] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                            break;
                                        }
                                    }
                                    dx = B.X - xOld;
                                    dy = B.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[8] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        break;
                                    }
                                    if (GetAdjacentTile(tilePos, B, x, y, lQ, tQ, xOld, yOld))
                                    {
                                        goto L0;
                                    }
                                    goto L1;
                                }
                                // Neither case matched: Q becomes the start point, i1 moves past
                                // it, and the same tile is tried again through L0; the line ends
                                // when no node is left.
                                ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[5] ... intersection failed."));
                                P = Q;
                                i1++;
                                if (i1 >= nodes.Count)
                                {
                                    break;
                                }
                                goto L0;
                            }
                            // Q is inside but the current point is not, so the entry point on the
                            // tile edge is stored first and the vector starts at the boundary.
                            if (!tileR00.Contains(x, y))
                            {
                                Point B = new Point(-1, -1);
                                B = NcvIntersectTile(x, y, lQ, tQ, tileR00, B);
                                if ((B.X > -1) && (B.Y > -1))
                                {
                                    dx = B.X - xOld;
                                    dy = B.Y - yOld;
                                    if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                                    {
                                        ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[4] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                        break;
                                    }
                                }
                            }
                            // Q is stored as an offset from the tile origin, not from the previous
                            // point; for example, origin (100, 40) and Q at (130, 55) give (30,
                            // 15).
                            dx = lQ - xOld;
                            dy = tQ - yOld;
                            if (tile.AddToNodeLists(nodeList, dx, dy) == null)
                            {
                                ClassNcvLog.Write(string.Format("ClassNcvTile.AddToNodeList[6] ... invalid node ({0},{1}) file {2} {3} line {4}, node {5}", dx, dy, ifile, acronym, il, i1));
                                // On a rejected node, one extra index is skipped on top of the
                                // normal step at the loop end; the line ends if that passes the
                                // last node.
                                if (++i1 >= nodes.Count)
                                {
                                    break;
                                }
                            }
                            // Q becomes the current point for the next segment.
                            P = Q;
                            x = lQ;
                            y = tQ;
                        }
                        i1++;
                    }
                }
            }
            catch (Exception e)
            {
                // Any other exception ends the walk of all remaining lines; it is logged and the
                // tiles built so far are still saved.
                ClassErrors.Write("Error0285", "FormMarinePlotter", string.Format(".NcvMakeTilesFromLineBinFiles ... {0}\r\n{1}", e.Message, e.StackTrace));
            }
            // Flushes everything left; true is returned even after an exception or a termination
            // request.
            SaveTiles();
            return true;
        }
        #endregion NcvAis
    }
}

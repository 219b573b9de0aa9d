/*
 * Clips S-57 area outlines into per-tile polygon pieces for one zoom level and stores them in
 * cached NCV tiles that are written to disk. For each area whose name has a line style, each node
 * sub-list is walked in order. Nodes are converted to rounded world pixels, and the tile holding
 * the current node is fetched from the tile cache or loaded from its file. Segments are stored in
 * tile-local pixels, with crossing points added where a segment meets the tile rectangle. When a
 * segment leaves the tile, GetAdjacentTile can trigger another pass on a neighbour tile, or else
 * the walk restarts from a later node; each pass opens a new perimeter list on that tile's area.
 * Tile state (tileXprev, tileXorigin, tileR00, xTile) is shared across areas, and SaveTiles
 * flushes the cache under memory or tile-count pressure and once at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Returns false only when an existing tile file fails to open, and that return skips the
        /// final SaveTiles. Exceptions anywhere else are logged, the tiles are still saved, and
        /// true is returned. level selects the tile grid, while levelMax, ifile and areaFiles
        /// appear only in progress and log text. oName is shown in the progress text and is also
        /// the source of the area name used for line-style and area lookups.
        /// </summary>
        private bool NcvProcessAreaPerimeter(List<ClassMcgArea> areaList, int level, int levelMax, string oName,
                string file, uint ifile, List<string> areaFiles)
        {
            // The progress bar gets one step per source area, whether or not that area is later
            // skipped.
            ProgressBarSetMaximum(areaList.Count);

            List<ClassMcgNode> nodeList;
            ClassMcgNode node;
            ClassMcgNode nodeNext;
            int x;                  // next node in world pixels
            int y;
            int xPrev;              // current node in world pixels
            int yPrev;
            int i;
            int j;

            // Holds the tile of the previous node across polygons and areas, so consecutive nodes
            // on the same tile skip the cache lookup and re-centring; -1 forces a fresh lookup.
            int tileXprev = -1;     // cache tile that was previous to this one
            int tileYprev = -1;

            uint areaIndex = 0;     // progress bar indexer, 0 base

            string name = oName;

            // An object name containing DEPARE_ is cut just after DEPARE, dropping the underscore
            // and any suffix. For "ADEPARE_7", iPos is 1 and Substring(0, 7) gives "ADEPARE", so
            // all such variants share one area name.
            int iPos = name.IndexOf("DEPARE_");
            if (iPos > -1)
            {
                name = name.Substring(0, iPos + 6);
            }

            ProgressBarSetMaximum(areaList.Count);
            // xTile and the tile origin persist through the loops and only get values at the first
            // tile switch below.
            ClassNcvTile xTile = null;
            int tileX;
            int tileY;
            int tileXorigin = -1;   // top-left corner of tile in world pixels
            int tileYorigin = -1;
            try
            {
                ClassNcvArea areaNew = null;
                foreach (var area in areaList)      // S-57 AREA(outline) definitions
                {
                    // Pumps UI events so the display updates, and lets a set bTerminate end the
                    // run between areas; tiles built so far are still saved after the loop.
                    DoPendingEvents();
                    if (bTerminate) break;

                    // The status text is refreshed every 100 areas, and its percent uses integer
                    // division: area 300 of 1200 shows 25%.
                    if ((areaIndex % 100) == 0)
                    {
                        ShowWait(true, $"Read AREAS (outlines) level {level} to {levelMax}, bin-file {ifile} to {areaFiles.Count}, {oName} {areaIndex} to {areaList.Count} {100 * areaIndex / areaList.Count}% . . . please wait", true, true);
                    }
                    ProgressBarSetValue(areaIndex);
                    areaIndex++;    // statistics

                    // Areas whose name has no line style produce no tile data and are skipped
                    // before any memory check or tile work.
                    if (!ClassObjects.HasAreaLineStyle(name))
                    {
                        continue;
                    }

                    // Above 90% physical memory or 9999 cached tiles, the tiles are written out.
                    // Resetting tileXprev makes the next node look its tile up again instead of
                    // reusing xTile.
                    if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                    {
                        SaveTiles();
                        tileXprev = -1;
                    }

                    nodeList = area.GetNodeList();
                    if (nodeList.Count == 0)
                    {
                        continue;   // bad list, go to next area
                    }

                    // The area's nodes are split into separate lists, and each one is walked as
                    // its own polygon. All pieces land in the tile area selected by name and fid.
                    List<List<ClassMcgNode>> nodeLists = GetNodeLists(nodeList);
                    foreach (List<ClassMcgNode> nl in nodeLists)
                    {
                        nodeList = nl;

                        List<ClassNcvNode> areaPerimeters = null;   // next polygon of matching area definition

                        // iNode is the walk cursor into nodeList. It is shared by the valid-node
                        // search and the segment walk, so every restart resumes where the previous
                        // pass stopped.
                        int iNode = 0;
                        node = null;
                        bool nextPolygon = false;
                        bool stopArea = false;      // leave the remaining polygons of this area
                        // Each pass starts from the next valid node. Passes repeat after restarts,
                        // and they end when nodes run out or when a failure sets nextPolygon or
                        // stopArea.
                        while (!nextPolygon && !stopArea)
                        {
                            // find next node with valid location
                            while (iNode < nodeList.Count)
                            {
                                // Longitudes outside -180..180 mark nodes with no usable location,
                                // and those nodes are skipped.
                                if (nodeList[iNode].lon < -180 || 180 < nodeList[iNode].lon)
                                {
                                    iNode++;
                                    continue;
                                }

                                node = nodeList[iNode];                     // found valid node position
                                iNode++;
                                break;
                            }

                            // This is also true when the valid node found is the last one, because
                            // that node has no next node to form a segment with. The break leaves
                            // the polygon loop.
                            if (iNode >= nodeList.Count)
                            {
                                nextPolygon = true;
                                break;
                            }

                            // Guards against having no start node; leaving the loop ends this
                            // polygon.
                            if (node == null)
                            {
                                break;
                            }

                            // Tile indices come from the node's latitude and longitude at this
                            // level. The int casts below truncate, so a position of 12.7 lands on
                            // tile 12.
                            ClassTilePosition position = ClassTiles.WorldToTilePos(node.lat, node.lon, level, false);
                            if (position == null)
                            {
                                break;
                            }

                            // retile is set when GetAdjacentTile accepts a crossing. The pass then
                            // repeats from the same node, re-reading tileX and tileY from
                            // position, so the segment is clipped again against the new tile.
                            bool retile = true;
                            while (retile)
                            {
                                retile = false;
                                tileX = (int)position.X;
                                tileY = (int)position.Y;
                                // A negative tile X advances iNode once more beyond the already
                                // advanced cursor and leaves the retile loop. The outer loop then
                                // searches for the next valid node from there.
                                if (tileX < 0)
                                {
                                    iNode++;    // skip this node entirely
                                    break;
                                }
                                // Only a change of tile reloads xTile and moves the origin,
                                // tileR00 and the edge intercepts; staying on the same tile keeps
                                // them as they are.
                                if (tileX != tileXprev || tileY != tileYprev)       // next tile to make area and polygon
                                {
                                    tileXprev = tileX;
                                    tileYprev = tileY;

                                    // The cache is checked first. On a miss, a new tile is
                                    // created, filled from its file when one exists, and added to
                                    // the cache.
                                    xTile = ClassNcvTiles.GetTile(tileX, tileY, level);
                                    if (xTile == null)      // no cached tile loaded at this location
                                    {
                                        xTile = new ClassNcvTile(tileX, tileY, level);
                                        string path = ClassNcvTiles.GetNcvTilePath(tileX, tileY, level);
                                        if (File.Exists(path))
                                        {
                                            // A failed open returns false immediately, and the
                                            // final SaveTiles does not run.
                                            if (!xTile.FileOpen(path)) return false;
                                        }
                                        ClassNcvTiles.Add(xTile);
                                    }

                                    // Adding 0.5 to the tile index gives the tile centre, so tile
                                    // (12, 7) centres at (12.5, 7.5). After SetCenter,
                                    // GetCenterTileOrigin gives the world-pixel top-left corner,
                                    // which turns world pixels into tile-local ones.
                                    double x1 = 0.5 + tileX;            // 0.5 for center of tile instead of corner
                                    double y1 = 0.5 + tileY;
                                    ClassCoordinate xy = ClassTiles.TileToWorldPos(x1, y1, level);
                                    MP.SetCenter(xy.lat, xy.lon);       // center map cache of images on this tile
                                    Point org = GetCenterTileOrigin();
                                    tileXorigin = org.X;
                                    tileYorigin = org.Y;
                                    // tileR00 is the current tile rectangle in world pixels, and
                                    // every Contains and intersection test below uses it.
                                    tileR00.X = tileXorigin;
                                    tileR00.Y = tileYorigin;
                                    NcvMakeTileEdgeIntercepts(tileXorigin, tileYorigin);

                                    // Optional debug view that redraws the tile grid, outlines the
                                    // current tile in red and draws this area's outline on a white
                                    // overlay.
                                    if (ClassForms.formNcvTileCache.menuWatchEdges.Checked)
                                    {
                                        Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                                        using (var gr = ClassDisplay.GetGraphics(bitmap))
                                        {
                                            gr.FillRectangle(Brushes.White, 0, 0, W, H);
                                            DrawBasicTileLocations(gr);
                                            gr.DrawRectangle(Pens.Red, tileR00);
                                            area.DrawLine(gr, false, true, false);
                                            SetImage(bitmap, false);
                                        }
                                    }
                                }

                                // The memory check repeats on every pass because one area can
                                // touch many tiles. After the flush, the current tile is reloaded
                                // from its file and added back to the cache.
                                if (ClassMemory.PercentPhysicalMemoryUsed() > 90 || ClassNcvTiles.NcvTiles.Count > 9999)
                                {
                                    SaveTiles();
                                    xTile = new ClassNcvTile(tileX, tileY, level);
                                    string path = ClassNcvTiles.GetNcvTilePath(tileX, tileY, level);
                                    if (File.Exists(path))
                                    {
                                        if (!xTile.FileOpen(path)) return false;
                                    }
                                    ClassNcvTiles.Add(xTile);
                                }

                                try
                                {
                                    // Each tile keeps one ClassNcvArea per name and fid, so later
                                    // polygons or revisits of the same area reuse it. A new one
                                    // copies the source attributes, skipping keys it already
                                    // holds.
                                    if ((areaNew = xTile.GetArea(name, area.fid)) == null)  //fid from outline.bin json
                                    {
                                        areaNew = new ClassNcvArea(xTile, area.fid, name);
                                        foreach (ushort attribKey in area.attributes.Keys)
                                        {
                                            ClassAttribute atrib = area.attributes[attribKey];
                                            if (areaNew.attributes.ContainsKey(attribKey))
                                            {
                                                continue;
                                            }
                                            areaNew.attributes.Add(attribKey, atrib);
                                        }
                                        xTile.Areas.Add(areaNew);
                                    }

                                    // Each pass starts a fresh perimeter list, so one source
                                    // polygon can become several clipped pieces on the same tile.
                                    areaPerimeters = new List<ClassNcvNode>();
                                    areaNew.perimeters.Add(areaPerimeters);     // another polygon of this S57 area
                                }
                                catch (Exception ex)
                                {
                                    // A failure here ends this polygon, but the remaining node
                                    // lists of the area still run.
                                    ClassNcvLog.Write($"FormMarinePlotter.NcvMakeTilesFromAreaBinFiles @GetNewFID ... {ex.Message}");
                                    nextPolygon = true;
                                    break;
                                }

                                // The start node in rounded world pixels, recomputed on each pass
                                // so a retile clips the same segment from the same start.
                                xPrev = (int)Math.Round(GetXfromLon(node.lon));
                                yPrev = (int)Math.Round(GetYfromLat(node.lat));

                                // The start node is stored only if it lies on this tile, using
                                // local pixels (world minus origin): origin (5120, 3072) and node
                                // (5200, 3100) give (80, 28). A rejected node sets stopArea, which
                                // skips the rest of this area's polygons.
                                if (tileR00.Contains(xPrev, yPrev)) // first node is on this tile
                                {
                                    i = xPrev - tileXorigin;                    // local tile pixels
                                    j = yPrev - tileYorigin;
                                    if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)   // node left original tile
                                    {
                                        ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[1] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                        stopArea = true;
                                        break;
                                    }
                                }

                                // findNode asks the outer loop to restart from nodeList[iNode].
                                // That node becomes the new start, and its tile is derived from
                                // its own position.
                                bool findNode = false;      // search again for a node with valid location
                                while (iNode < nodeList.Count)
                                {
                                    nodeNext = nodeList[iNode];
                                    x = (int)Math.Round(GetXfromLon(nodeNext.lon));
                                    y = (int)Math.Round(GetYfromLat(nodeNext.lat));
                                    // A node that rounds to the same pixel as the previous one
                                    // adds nothing and is skipped.
                                    if (x == xPrev && y == yPrev)
                                    {
                                        iNode++;
                                        continue;           // try next line
                                    }

                                    int dx = x - xPrev;
                                    int dy = y - yPrev;
                                    // The next node is off this tile, so the segment is clipped
                                    // against tileR00. The second call receives the first hit as
                                    // its last argument, and -1 coordinates are treated as no
                                    // crossing.
                                    if (!tileR00.Contains(x, y))
                                    {
                                        Point point1 = new Point(-1, -1), point2 = new Point(-1, -1);
                                        point1 = NcvIntersectTile(xPrev, yPrev, x, y, tileR00, point1);
                                        point2 = NcvIntersectTile(xPrev, yPrev, x, y, tileR00, point1);
                                        // check if the polygon exactly tangentially touches a tile corner
                                        if (point1.X == -1 && point1.Y == -1 && point2.X == -1 && point2.Y == -1)
                                        {
                                            // With no crossing, nothing is stored for this segment
                                            // and the walk restarts from the next node.
                                            findNode = true;
                                            break;
                                        }

                                        // With two crossings, both are stored in local pixels.
                                        // CheckDirection then gets them by ref along with the
                                        // segment direction dx, dy, and point2 is tried as the way
                                        // into a neighbour tile.
                                        if (point1.X > -1 && point1.Y > -1 && point2.X > -1 && point2.X > -1)
                                        {
                                            i = point1.X - tileXorigin;
                                            j = point1.Y - tileYorigin;
                                            if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                            {
                                                ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[2.0] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                nextPolygon = true;
                                                break;
                                            }

                                            i = point2.X - tileXorigin;
                                            j = point2.Y - tileYorigin;
                                            if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                            {
                                                ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[3.0] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                nextPolygon = true;
                                                break;
                                            }

                                            dx = x - xPrev;
                                            dy = y - yPrev;
                                            CheckDirection(ref point1, ref point2, dx, dy);
                                            // When GetAdjacentTile accepts, the same segment is
                                            // redone on the neighbour tile, starting again from
                                            // node.
                                            if (GetAdjacentTile(position, point2, xPrev, yPrev, x, y, tileXorigin, tileYorigin))
                                            {
                                                retile = true;
                                                break;
                                            }

                                            // Otherwise the search continues from point2 toward
                                            // the next node, looking for a further crossing.
                                            point1 = point2;
                                            point2 = NcvIntersectTile(point1.X, point1.Y, x, y, tileR00, point1);
                                            // With no further crossing, the start node (if it is
                                            // on the tile) and the last crossing are stored.
                                            // point1 is then tried for a neighbour tile, and
                                            // otherwise the walk restarts from the next node.
                                            if (point2.X == -1 || point2.Y == -1)
                                            {
                                                if (tileR00.Contains(xPrev, yPrev))
                                                {
                                                    i = xPrev - tileXorigin;
                                                    j = yPrev - tileYorigin;
                                                    if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                                    {
                                                        ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[7] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                        nextPolygon = true;
                                                        break;
                                                    }
                                                }

                                                i = point1.X - tileXorigin;
                                                j = point1.Y - tileYorigin;
                                                if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                                {
                                                    ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[8] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                    nextPolygon = true;
                                                    break;
                                                }

                                                if (GetAdjacentTile(position, point1, xPrev, yPrev, x, y, tileXorigin, tileYorigin))
                                                {
                                                    retile = true;
                                                    break;
                                                }

                                                findNode = true;
                                                break;
                                            }

                                            // A further crossing exists, so both points are stored
                                            // again and point2 is tried for a neighbour tile.
                                            // Failing that, or when a point is rejected, iNode
                                            // moves past the next node and the walk restarts
                                            // instead of ending the polygon.
                                            i = point1.X - tileXorigin;
                                            j = point1.Y - tileYorigin;
                                            if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                            {
                                                ClassNcvLog.Write($"ClassNcvTile.NcvProcessAreaPerimeter @AddToNodeList[3.1a] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                iNode++;
                                                findNode = true;
                                                break;
                                            }

                                            i = point2.X - tileXorigin;
                                            j = point2.Y - tileYorigin;
                                            if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                            {
                                                ClassNcvLog.Write($"ClassNcvTile.NcvProcessAreaPerimeter @AddToNodeList[3.2a] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                iNode++;
                                                findNode = true;
                                                break;
                                            }

                                            if (GetAdjacentTile(position, point2, xPrev, yPrev, x, y, tileXorigin, tileYorigin))
                                            {
                                                retile = true;
                                                break;
                                            }

                                            iNode++;
                                            findNode = true;
                                            break;
                                        }

                                        // With a single crossing, where the segment leaves the
                                        // tile, the start node (if on the tile) and the exit point
                                        // are stored. The neighbour tile at the exit point is
                                        // tried next, and otherwise the walk restarts from the
                                        // next node.
                                        if (point1.X > -1 && point1.Y > -1)
                                        {
                                            if (point2.X == -1 || point2.X == -1)
                                            {
                                                if (tileR00.Contains(xPrev, yPrev))
                                                {
                                                    i = xPrev - tileXorigin;
                                                    j = yPrev - tileYorigin;
                                                    if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                                    {
                                                        ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[7] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                        nextPolygon = true;
                                                        break;
                                                    }
                                                }

                                                i = point1.X - tileXorigin;
                                                j = point1.Y - tileYorigin;
                                                if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)
                                                {
                                                    ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[8] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                    nextPolygon = true;
                                                    break;
                                                }

                                                if (GetAdjacentTile(position, point1, xPrev, yPrev, x, y, tileXorigin, tileYorigin))
                                                {
                                                    retile = true;
                                                    break;
                                                }

                                                findNode = true;
                                                break;
                                            }
                                        }

                                        // Crossing results that match none of the cases above are
                                        // logged, and the walk steps past the next node before
                                        // restarting.
                                        ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[5] ... intersection failed.");
                                        node = nodeNext;
                                        iNode++;
                                        findNode = true;
                                        break;
                                    }

                                    // The next node is on the tile. If the previous node was not,
                                    // the entry crossing is stored first so the piece starts on
                                    // the tile edge.
                                    if (!tileR00.Contains(xPrev, yPrev))
                                    {
                                        Point tile = new Point(-1, -1);
                                        tile = NcvIntersectTile(xPrev, yPrev, x, y, tileR00, tile);
                                        if (tile.X > -1 && tile.Y > -1)
                                        {
                                            i = tile.X - tileXorigin;
                                            j = tile.Y - tileYorigin;
                                            if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)    // invalid node, can't add to tile
                                            {
                                                ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[4] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                                nextPolygon = true;
                                                break;
                                            }
                                        }
                                    }

                                    // The next node itself is stored in local pixels. If it is
                                    // rejected, the polygon ends only when no nodes remain;
                                    // otherwise the walk continues, with iNode advanced here and
                                    // again below.
                                    i = x - tileXorigin;
                                    j = y - tileYorigin;
                                    if (xTile.AddToNodeLists(areaPerimeters, i, j) == null)    // invalid node, can't add to tile
                                    {
                                        ClassNcvLog.Write($"ClassNcvTile.AddToNodeList[6] ... invalid node ({i},{j}) file {ifile} {name} area {areaIndex}, node {iNode}");
                                        if (++iNode >= nodeList.Count)
                                        {
                                            nextPolygon = true;
                                            break;
                                        }
                                    }

                                    // The next node becomes the start of the following segment.
                                    node = nodeNext;
                                    xPrev = x;
                                    yPrev = y;
                                    iNode++;
                                }

                                // Running out of nodes with no restart or retile pending means the
                                // polygon is finished.
                                if (!findNode && !retile)
                                {
                                    nextPolygon = true;     // all nodes of this polygon done
                                }
                            }
                        }

                        // A rejected first node skips the remaining node lists of this area, but
                        // the next area still runs.
                        if (stopArea)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged, and execution still falls through to SaveTiles, so tiles
                // built before the failure are written and true is returned.
                ClassErrors.Write("Error0284", "FormMarinePlotter", $".NcvMakeTilesFromAreaBinFiles ... {ex.Message}\r\n{ex.StackTrace}");
            }
            // Writes the tiles still cached after the loop, including after termination or a
            // caught exception.
            SaveTiles();
            return true;
        }
    }
}

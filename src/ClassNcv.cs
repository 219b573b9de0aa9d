/*
 * Keeps an in-memory cache of vector chart tiles keyed by "x,y,level" strings, loads them on
 * demand from a folder tree of .ncv files, draws the tiles queued for display and saves the
 * modified ones. Drawing makes four passes over the draw dictionary: areas, then lines, then
 * points, then soundings. Each layer is therefore painted over that layer of every tile. Drawing
 * and saving both pump pending UI events between tiles and stop early once ShouldTerminate sets
 * the shared flag, which each of them clears on entry. Save calls GetETR every 1000 tiles, which
 * averages remaining-time estimates over a 128-slot window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Ionic.Zip;
using Microsoft.VisualBasic.Logging;
using System.Security.AccessControl;
using System.Drawing.Drawing2D;

namespace MarinePlotter
{
    /// <summary>
    /// Pairs a 32-bit ofid with a 16-bit nfid; note the constructor takes ofid first, the reverse
    /// of the field order.
    /// </summary>
    public class ClassNcvFidPair
    {
        public ushort nfid;
        public uint ofid;

        public ClassNcvFidPair(uint ofid, ushort nfid)
        {
            this.ofid = ofid;
            this.nfid = nfid;
        }
    }

    internal static class ClassNcvTiles
    {
        /// <summary>
        /// Set by ShouldTerminate, cleared at the start of DrawTiles and Save, and checked before
        /// each tile is handled.
        /// </summary>
        private static bool bTerminate = false;

        /// <summary>
        /// Sorted by string comparison of the key, so "10,3,7" comes before "2,3,7"; iteration
        /// order follows this, not numeric tile order.
        /// </summary>
        public static SortedDictionary<string, ClassNcvTile> NcvTiles = new SortedDictionary<string, ClassNcvTile>();

        public static readonly string MajicNumber = "NCVT2014";

        public static readonly string Version = "1.0";

        private static bool bSaving = false;

        /// <summary>
        /// Most recent 128 remaining-time estimates in seconds; a zero slot counts as empty and is
        /// filled by GetETR.
        /// </summary>
        private static readonly float[] etaRunningAvg = new float[128];

        public static void DrawTiles(Graphics g, int w, int h)
        {
            if (ClassTiles.tileDrawDictionaryNCV.Keys.Count == 0) return;

            // Reset so a stop request from an earlier draw or save does not cancel this draw.
            bTerminate = false;

            // First pass draws only areas so that lines, points and soundings from later passes
            // land on top of every tile's fill.
            foreach (var tpk in ClassTiles.tileDrawDictionaryNCV.Keys)
            {
                // Lets the UI handle events mid-draw, so a ShouldTerminate call made during event
                // handling is seen by the check that follows.
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate) return;

                ClassTileDownloadParameters param = ClassTiles.tileDrawDictionaryNCV[tpk];

                ClassNcvTile ncv = ClassTiles.tileDrawDictionaryNCV[tpk].ncv;

                if ( ncv == null ) continue;

                if (ncv.Areas.Count == 0) continue;

                // Casting truncates the tile's screen origin toward zero.
                int gcx = (int)param.cx;
                int gcy = (int)param.cy;

                ncv.DrawAreas(g, gcx, gcy, w, h);
            }

            foreach (var tpk in ClassTiles.tileDrawDictionaryNCV.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate) return;

                ClassTileDownloadParameters param = ClassTiles.tileDrawDictionaryNCV[tpk];

                ClassNcvTile ncv = ClassTiles.tileDrawDictionaryNCV[tpk].ncv;

                if (ncv == null || ncv.Lines.Count == 0)
                    continue;

                int gcx = (int)param.cx;
                int gcy = (int)param.cy;

                ncv.DrawLines(g, gcx, gcy, w, h);
            }

            foreach (var tpk in ClassTiles.tileDrawDictionaryNCV.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate) return;

                ClassTileDownloadParameters param = ClassTiles.tileDrawDictionaryNCV[tpk];

                ClassNcvTile ncv = ClassTiles.tileDrawDictionaryNCV[tpk].ncv;

                if (ncv == null || ncv.Points.Count == 0)
                    continue;

                int gcx = (int)param.cx;
                int gcy = (int)param.cy;

                ncv.DrawPoints(g, gcx, gcy, w, h);
            }

            foreach (var tpk in ClassTiles.tileDrawDictionaryNCV.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate) return;

                ClassTileDownloadParameters param = ClassTiles.tileDrawDictionaryNCV[tpk];

                ClassNcvTile ncv = ClassTiles.tileDrawDictionaryNCV[tpk].ncv;

                if (ncv == null || ncv.Soundings.Count == 0)
                    continue;

                int gcx = (int)param.cx;
                int gcy = (int)param.cy;

                ncv.DrawSoundings(g, gcx, gcy, w, h);
            }
        }

        /// <summary>
        /// A tile whose key is already cached is ignored, so the first tile added for a position
        /// stays.
        /// </summary>
        public static void Add(ClassNcvTile tile)
        {
            string tilePositionKey = GetTilePositionKey(tile.GetTilePosition(), tile.GetTileZ());

            if (!NcvTiles.ContainsKey(tilePositionKey))
                NcvTiles.Add(tilePositionKey, tile);
        }

        public static ClassNcvTile GetTile(ClassTilePosition tp, int level)
        {
            return GetTile((int)tp.X, (int)tp.Y, level);
        }

        /// <summary>
        /// Returns the cached tile when present; otherwise the new tile is registered before
        /// loading, so a missing file yields an empty tile, and when FileOpen fails null is
        /// returned while the empty tile remains in NcvTiles for later calls.
        /// </summary>
        public static ClassNcvTile GetTile(int x, int y, int level)
        {
            string tilePositionKey = GetTilePositionKey(x, y, level);

            if (NcvTiles.ContainsKey(tilePositionKey))
            {
                return NcvTiles[tilePositionKey];
            }

            ClassNcvTile tile = new ClassNcvTile();

            tile.SetTilePosition(x, y, level);

            NcvTiles.Add(tilePositionKey, tile);

            string ncvTilePath = GetNcvTilePath(x, y, level);

            if (File.Exists(ncvTilePath))
            {
                if (!tile.FileOpen(ncvTilePath))
                    return null;
            }

            return tile;
        }

        public static int GetTileCount()
        {
            return NcvTiles.Count;
        }

        /// <summary>
        /// For example x=5, y=12, level=7 gives "5,12,7".
        /// </summary>
        public static string GetTilePositionKey(int x, int y, int level)
        {
            return $"{x},{y},{level}";
        }

        public static string GetTilePositionKey(ClassTilePosition tp, int level)
        {
            return GetTilePositionKey((int)tp.X, (int)tp.Y, level);
        }

        public static string GetNcvTilePath(string newTilesFolder, ClassTilePosition tp, int level)
        {
            int x = (int)tp.X;
            int y = (int)tp.Y;
            int z = level;

            // Layout is folder\level\x\y.ncv, so tile (5,12) at level 7 under C:\T becomes
            // C:\T\7\5\12.ncv.
            return string.Format("{0}\\{1}\\{2}\\{3}.ncv", newTilesFolder, z, x, y);
        }

        /// <summary>
        /// Same level\x\y.ncv layout as above, rooted at the cache folder read from ClassRegistry.
        /// </summary>
        public static string GetNcvTilePath(int x, int y, int level)
        {
            string mainCachePath = ClassRegistry.GetNcvTileCacheFolder();
            return $@"{mainCachePath}\{level}\{x}\{y}.ncv";
        }

        public static string GetNcvTilePath(ClassTilePosition tp, int level)
        {
            string mainCachePath = ClassRegistry.GetNcvTileCacheFolder();

            int x = (int)tp.X;
            int y = (int)tp.Y;
            int z = level;

            return $@"{mainCachePath}\{z}\{x}\{y}.ncv";
        }

        public static string GetNcvTilePath(ClassTileLocation tl)
        {
            string mainCachePath = ClassRegistry.GetNcvTileCacheFolder();

            int x = tl.X;
            int y = tl.Y;
            int z = tl.Z;

            return $@"{mainCachePath}\{z}\{x}\{y}.ncv";
        }

        public static bool IsModified()
        {
            // Stops at the first modified tile found.
            foreach (string key in NcvTiles.Keys)
            {
                if (NcvTiles[key].GetModified()) return true;
            }

            return false;
        }

        public static void ShouldTerminate()
        {
            bTerminate = true;
        }

        public static bool IsSaving()
        {
            return bSaving;
        }

        /// <summary>
        /// Walks every cached tile, writing only modified ones, and sets bSaving for the duration
        /// so IsSaving reports progress to callers.
        /// </summary>
        public static void Save()
        {
            int tilesSavedCount = 0;
            int errorCount = 0;
            int totalTilesToSave = ClassNcvTiles.NcvTiles.Count();

            bTerminate = false;

            bSaving = true;

            int tileSaveCounter = 0;

            DateTime lastChk = DateTime.UtcNow;

            foreach (string key in ClassNcvTiles.NcvTiles.Keys)
            {
                ClassForms.formMarinePlotter.DoPendingEvents();

                if (bTerminate)
                    break;

                ClassForms.formMarinePlotter.DoPendingEvents();

                ClassNcvTile tile = ClassNcvTiles.NcvTiles[key];

                // Tiles with no nodes are skipped without being counted toward the progress
                // interval.
                if (tile.GetNodeCount() == 0)
                {
                    continue;
                }

                // Tiles with a negative X are skipped and logged instead of written.
                if (tile.GetTileX() < 0)
                {
                    ClassNcvLog.Write($"ClassNcvTiles.Save ... skipped: invalid tile level {tile.GetTileX()} for key {key}");
                    continue;
                }

                // Unmodified tiles fall through and are only counted for progress.
                if (tile.GetModified())
                {
                    if (tile.FileSave())
                        tilesSavedCount++;
                    else
                        errorCount++;
                }

                // Pre-increment means this fires on every 1000th counted tile; remaining is the
                // total cache size minus tiles saved so far, so it includes unmodified tiles.
                if (++tileSaveCounter > 999)
                {
                    GetETR((DateTime.UtcNow - lastChk).TotalSeconds,
                           tileSaveCounter,
                           totalTilesToSave - tilesSavedCount);

                    ClassForms.formMarinePlotter.DoPendingEvents();

                    lastChk = DateTime.UtcNow;

                    tileSaveCounter = 0;
                }
            }

            // Reached after a terminate break too, so bSaving never stays set when the loop ends.
            bSaving = false;
        }

        public static void ClearETR()
        {
            for (int i = 0; i < etaRunningAvg.Length; ++i)
                etaRunningAvg[i] = 0;
        }

        /// <summary>
        /// Per-unit time is totalSeconds / delta, scaled by remaining: 20 s for 1000 tiles with
        /// 5000 left gives 0.02 * 5000 = 100 s, which is then averaged with the window.
        /// </summary>
        public static string GetETR(double totalSeconds, int delta, int remaining)
        {
            float sec;

            sec = (float)(totalSeconds / delta);

            sec *= remaining;

            double sum = 0;

            float sec1, min, hrs, days;

            int j = 0;

            // Shifts the window left by one slot; empty slots take the new estimate, so right
            // after ClearETR the average equals the new estimate instead of being pulled toward
            // zero.
            for (int i = 1; i < etaRunningAvg.Length; ++i)
            {
                etaRunningAvg[j] = etaRunningAvg[i];

                if (etaRunningAvg[j] == 0)
                    etaRunningAvg[j] = sec;

                sum += etaRunningAvg[j];

                j++;
            }

            // The newest estimate always occupies the last slot, and the sum then covers all 128
            // slots.
            etaRunningAvg[etaRunningAvg.Length - 1] = sec;

            sum += sec;

            sec = (float)(sum / etaRunningAvg.Length);

            sec1 = sec;

            // Each unit is derived from the previous one: 5400 s gives 90 min, 1.5 hrs and 0.0625
            // days, so the days test fails and "ETR 1.5 hours" is returned.
            min = sec = sec / 60;

            hrs = sec = sec / 60;

            days = sec = sec / 24;

            if ((int)days > 0)
            {
                return string.Format("ETR {0:F1} days", days);
            }

            if ((int)hrs > 0)
            {
                return string.Format("ETR {0:F1} hours", hrs);
            }

            if ((int)min > 0)
            {
                return string.Format("ETR {0:F1} minutes", min);
            }

            if ((int)sec1 > 0)
            {
                return string.Format("ETR {0} seconds", (int)sec1);
            }

            // Averages below one second end up here.
            return "ETR 0";
        }

        /// <summary>
        /// Drops all cached tiles without saving, so any modifications not yet written are lost.
        /// </summary>
        public static void Clear()
        {
            ClassNcvTiles.NcvTiles.Clear();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace MarinePlotter
{
    /// <summary>
    /// Web (slippy-map) tile bookkeeping shared by the plot and the tile forms: the tile
    /// arithmetic (spherical Mercator, 256-pixel tiles, 2^z tiles a side at level z), the tile
    /// paths under each source's tile cache folder, the selected and scanned tile locations, the
    /// tile-draw dictionaries, the download counters by HTTP status and the tile sources'
    /// attributions.
    /// </summary>
    public static class ClassTiles
    {
        /// <summary>
        /// Levels 0 to 21, the plot's scale range.
        /// </summary>
        public const int LevelCount = 22;

        /// <summary>
        /// The web-Mercator latitude limit, the same one the plot projection clamps to. Clamping
        /// keeps the tile row of a pole on the grid (row 0 or 2^z) rather than at infinity.
        /// </summary>
        private const double MaxLatitude = 85.051128779806589;

        public static bool bAutomaticDownload = false;
        /// <summary>
        /// Set by the tile cache manager while it downloads or deletes the basic tiles of whole
        /// levels; the paint timer skips its paints meanwhile.
        /// </summary>
        public static bool bDownloadNewOrMissing = false;
        public static bool bShowTileNotFoundBasic = false;
        public static bool bShowTileNotFoundNCI = false;
        public static bool bShowTileNotFoundNCV = false;
        public static bool bTracing = false;

        /// <summary>
        /// The tile source selected in the tile cache manager; downloads and deletes work on it.
        /// </summary>
        public static string source = "";

        // Download and cache counters. The download code counts each HTTP status it tells apart;
        // the tile cache manager shows them.
        public static int Count400 = 0;
        public static int Count403 = 0;
        public static int Count404 = 0;
        public static int Count429 = 0;
        public static int Count500 = 0;
        public static int Count503 = 0;
        public static int CountXXX = 0;
        public static int CountTimedOut = 0;
        public static int CountTileRequests = 0;
        public static int CountNewTiles = 0;
        public static int CountChartTiles = 0;
        public static int CountExists = 0;
        public static int CountDeleted = 0;
        public static int CountTotal = 0;
        public static readonly int[] CountTileLevel = new int[LevelCount];

        /// <summary>
        /// Requests sent to each server of a source, keyed by server name.
        /// </summary>
        public static readonly Dictionary<string, int> serverRequests = new Dictionary<string, int>();

        /// <summary>
        /// The rectangle drawn for a rectangle download or trace; null means the whole view.
        /// </summary>
        public static ClassRectangleLatLon DownloadRectangle = null;

        /// <summary>
        /// Tile keys already looked at in the current draw pass.
        /// </summary>
        public static readonly Dictionary<string, string> tileDownloadProcessed = new Dictionary<string, string>();

        /// <summary>
        /// Tile files already handed to a download, or points already traced, at this level.
        /// </summary>
        public static readonly HashSet<string> traceTileProcessed = new HashSet<string>();

        /// <summary>
        /// Tiles selected on the plot, keyed by GetTileLocationKey so the keys sort by level,
        /// column and row.
        /// </summary>
        public static readonly SortedDictionary<string, ClassTileLocation> SelectedTileLocations = new SortedDictionary<string, ClassTileLocation>();

        /// <summary>
        /// Tiles found by the last tile cache scan.
        /// </summary>
        public static readonly SortedDictionary<string, ClassTileLocation> ScannedTileLocationList = new SortedDictionary<string, ClassTileLocation>();

        // The T1 and T2 corners of a tile range, and the level they were picked at (-1: none).
        public static ClassTilePosition tileRangePosition1 = null;
        public static ClassTilePosition tileRangePosition2 = null;
        public static int tileRangeZ = -1;

        /// <summary>
        /// The attributions read so far, keyed by source.
        /// </summary>
        public static readonly Dictionary<string, ClassAttribution> attributions = new Dictionary<string, ClassAttribution>();

        /// <summary>
        /// Tiles drawn in this pass, keyed by cache file (basic and NCI) or by "cx,cy,z" (NCV).
        /// </summary>
        private static readonly Dictionary<string, ClassTileDownloadParameters> tileDrawDictionaryBasic = new Dictionary<string, ClassTileDownloadParameters>();
        private static readonly Dictionary<string, ClassTileDownloadParameters> tileDrawDictionaryNCI = new Dictionary<string, ClassTileDownloadParameters>();
        public static readonly Dictionary<string, ClassTileDownloadParameters> tileDrawDictionaryNCV = new Dictionary<string, ClassTileDownloadParameters>();

        /// <summary>
        /// Tiles a server answered "not found" (404) for, keyed by GetTileKey; they are not asked
        /// for again.
        /// </summary>
        private static readonly HashSet<string> tileNotFound = new HashSet<string>();

        #region Tile arithmetic

        /// <summary>
        /// Tile position of a point at level z. With flipY the rows count from the south (TMS
        /// order), so row r becomes 2^z - 1 - r.
        /// </summary>
        public static ClassTilePosition WorldToTilePos(double lat, double lon, int z, bool flipY = false)
        {
            double n = Math.Pow(2.0, z);
            lat = Math.Min(MaxLatitude, Math.Max(-MaxLatitude, lat));
            double latRad = lat * Math.PI / 180.0;
            double x = (lon + 180.0) / 360.0 * n;
            double y = (1.0 - Math.Log(Math.Tan(latRad) + 1.0 / Math.Cos(latRad)) / Math.PI) / 2.0 * n;
            if (flipY)
            {
                y = n - y;
            }
            return new ClassTilePosition(x, y);
        }

        /// <summary>
        /// The point at tile position (x, y) of level z; whole numbers give a tile's north-west
        /// corner, x + 0.5 and y + 0.5 its centre.
        /// </summary>
        public static ClassCoordinate TileToWorldPos(double x, double y, int z)
        {
            double n = Math.Pow(2.0, z);
            double lon = x / n * 360.0 - 180.0;
            double latRad = Math.Atan(Math.Sinh(Math.PI * (1.0 - 2.0 * y / n)));
            return new ClassCoordinate(latRad * 180.0 / Math.PI, lon);
        }

        /// <summary>
        /// The plot point of a tile's top-left corner, from the plot point of the top-left corner
        /// of the tile under the plot centre (GetCenterTileOrigin). False when the tile is not on
        /// the level the plot is drawn at, where the 256-pixel grid does not apply.
        /// </summary>
        public static bool GetTileDrawPoint(Point centerTileOrigin, ClassTileLocation tl, ref float x, ref float y)
        {
            ClassMercatorProjection mp = ClassForms.formMarinePlotter.MP;
            if (tl.Z != (int)mp.GetScale())
            {
                return false;
            }
            ClassTilePosition center = WorldToTilePos(mp.GetCenterLat(), mp.GetCenterLon(), tl.Z, false);
            x = centerTileOrigin.X + 256f * (tl.X - (int)center.X);
            y = centerTileOrigin.Y + 256f * (tl.Y - (int)center.Y);
            return true;
        }

        /// <summary>
        /// Centres from which a plot window of W by H pixels covers every tile of the download
        /// rectangle at the plot's level: one centre for each block of tiles the window holds.
        /// Nothing is added without a download rectangle.
        /// </summary>
        public static void GetTilePointList(int W, int H, ref List<ClassCoordinate> pointList)
        {
            if (DownloadRectangle == null)
            {
                return;
            }
            int z = (int)ClassForms.formMarinePlotter.MP.GetScale();
            ClassTilePosition nw = WorldToTilePos(DownloadRectangle.North, DownloadRectangle.West, z);
            ClassTilePosition se = WorldToTilePos(DownloadRectangle.South, DownloadRectangle.East, z);
            int x0 = (int)Math.Min(nw.X, se.X);
            int x1 = (int)Math.Max(nw.X, se.X);
            int y0 = (int)Math.Min(nw.Y, se.Y);
            int y1 = (int)Math.Max(nw.Y, se.Y);
            int nx = Math.Max(1, W / 256);
            int ny = Math.Max(1, H / 256);
            for (int x = x0; x <= x1; x += nx)
            {
                for (int y = y0; y <= y1; y += ny)
                {
                    pointList.Add(TileToWorldPos(x + nx / 2.0, y + ny / 2.0, z));
                }
            }
        }

        #endregion

        #region Tile paths and keys

        /// <summary>
        /// A source's tile cache folder: the registered one, the NCV tile cache for "NCV Local", or
        /// the folder an NCI group gives the source. Empty when none is set.
        /// </summary>
        public static string GetTileFolder(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return "";
            }
            if (source == "NCV Local")
            {
                return ClassRegistry.GetNcvTileCacheFolder();
            }
            string folder = ClassRegistry.GetTileCacheFolder(source);
            if (string.IsNullOrWhiteSpace(folder) && (ClassForms.formNciTileCacheSelector != null))
            {
                folder = ClassForms.formNciTileCacheSelector.GetFolder(source);
            }
            return folder;
        }

        /// <summary>
        /// The cache file of tile x, y at level z: folder\z\x\y.png. Empty without a folder.
        /// </summary>
        public static string GetNciTilePath(string folder, int x, int y, int z)
        {
            if (string.IsNullOrWhiteSpace(folder))
            {
                return "";
            }
            return string.Format("{0}\\{1}\\{2}\\{3}.png", folder, z, x, y);
        }

        public static string GetNciTilePath(string folder, ClassTilePosition tp, int z)
        {
            return GetNciTilePath(folder, (int)tp.X, (int)tp.Y, z);
        }

        public static string GetNciTilePath(string folder, ClassTileLocation tl)
        {
            return GetNciTilePath(folder, tl.X, tl.Y, tl.Z);
        }

        /// <summary>
        /// The tile's file in the NCI tile cache.
        /// </summary>
        public static string GetNciTilePath(ClassTilePosition tp, int z)
        {
            return GetNciTilePath(ClassRegistry.GetNciTileCacheFolder(), tp, z);
        }

        public static string GetNciTilePath(ClassTileLocation tl)
        {
            return GetNciTilePath(ClassRegistry.GetNciTileCacheFolder(), tl);
        }

        public static string GetTilePath(string folder, int z, int x, int y)
        {
            return GetNciTilePath(folder, x, y, z);
        }

        /// <summary>
        /// The tile's file in a folder that is already the level's folder: levelFolder\x\y.png.
        /// </summary>
        public static string TileCoordinateToPath(string levelFolder, ClassTilePosition tp)
        {
            if (string.IsNullOrWhiteSpace(levelFolder))
            {
                return "";
            }
            return string.Format("{0}\\{1}\\{2}.png", levelFolder, (int)tp.X, (int)tp.Y);
        }

        /// <summary>
        /// "source,z,x,y": one key per tile of a source.
        /// </summary>
        public static string GetTileKey(ClassTileDownloadParameters data)
        {
            return string.Format("{0},{1},{2},{3}", data.source, data.level, (int)data.tp.X, (int)data.tp.Y);
        }

        /// <summary>
        /// "zz,xxxxxxx,yyyyyyy", zero-padded so the keys sort by level, column and row.
        /// </summary>
        public static string GetTileLocationKey(ClassTilePosition tp, int z)
        {
            return GetTileLocationKey((int)tp.X, (int)tp.Y, z);
        }

        private static string GetTileLocationKey(int x, int y, int z)
        {
            return string.Format("{0:D2},{1:D7},{2:D7}", z, x, y);
        }

        #endregion

        #region Selected tile locations

        public static bool TileLocationContainsKey(ClassTilePosition tp, int z)
        {
            return SelectedTileLocations.ContainsKey(GetTileLocationKey(tp, z));
        }

        /// <summary>
        /// Selects the tile; false when it was already selected.
        /// </summary>
        public static bool SelectedTileLocationsAdd(ClassTilePosition tp, int z)
        {
            string key = GetTileLocationKey(tp, z);
            if (SelectedTileLocations.ContainsKey(key))
            {
                return false;
            }
            SelectedTileLocations.Add(key, new ClassTileLocation(tp, z));
            return true;
        }

        public static void SelectedTileLocationRemove(ClassTileLocation tl)
        {
            SelectedTileLocations.Remove(GetTileLocationKey(tl.X, tl.Y, tl.Z));
        }

        public static void SelectedTileLocationsClear()
        {
            SelectedTileLocations.Clear();
        }

        /// <summary>
        /// Selects the tile under plot point x, y at level z, or unselects it when it is selected.
        /// </summary>
        public static void SelectTileLocation(int x, int y, int z)
        {
            double lat = ClassForms.formMarinePlotter.GetLatFromY(y);
            double lon = ClassForms.formMarinePlotter.GetLonFromX(x);
            ClassTilePosition tp = WorldToTilePos(lat, lon, z, false);
            string key = GetTileLocationKey(tp, z);
            if (!SelectedTileLocations.Remove(key))
            {
                SelectedTileLocations.Add(key, new ClassTileLocation(tp, z));
            }
        }

        /// <summary>
        /// Selects every tile of level z that the rectangle touches.
        /// </summary>
        public static void SelectTileLocations(double north, double west, double south, double east, int z)
        {
            SelectTiles(WorldToTilePos(north, west, z), WorldToTilePos(south, east, z), z, false);
        }

        /// <summary>
        /// Selects, or with remove unselects, every tile from T1 to T2 at the range's level.
        /// False when either corner or the level is not set.
        /// </summary>
        public static bool SelectTileRange(bool remove = false)
        {
            if ((tileRangePosition1 == null) || (tileRangePosition2 == null) || (tileRangeZ < 0))
            {
                return false;
            }
            SelectTiles(tileRangePosition1, tileRangePosition2, tileRangeZ, remove);
            return true;
        }

        public static void ClearTileRange()
        {
            tileRangePosition1 = null;
            tileRangePosition2 = null;
            tileRangeZ = -1;
        }

        private static void SelectTiles(ClassTilePosition tp1, ClassTilePosition tp2, int z, bool remove)
        {
            int x0 = (int)Math.Min(tp1.X, tp2.X);
            int x1 = (int)Math.Max(tp1.X, tp2.X);
            int y0 = (int)Math.Min(tp1.Y, tp2.Y);
            int y1 = (int)Math.Max(tp1.Y, tp2.Y);
            for (int x = x0; x <= x1; x++)
            {
                for (int y = y0; y <= y1; y++)
                {
                    string key = GetTileLocationKey(x, y, z);
                    if (remove)
                    {
                        SelectedTileLocations.Remove(key);
                    }
                    else if (!SelectedTileLocations.ContainsKey(key))
                    {
                        SelectedTileLocations.Add(key, new ClassTileLocation(x, y, z));
                    }
                }
            }
        }

        #endregion

        #region Tile cache scan

        public static void InitializeTileCount()
        {
            Array.Clear(CountTileLevel, 0, CountTileLevel.Length);
        }

        /// <summary>
        /// The tiles the last scan found, in all and by level; empty when it found none.
        /// </summary>
        public static string GetTileCacheScanSummary()
        {
            if (ScannedTileLocationList.Count == 0)
            {
                return "";
            }
            StringBuilder summary = new StringBuilder();
            summary.AppendFormat("Tiles found {0:N0} of {1:N0} tiles scanned.\r\n", ScannedTileLocationList.Count, CountTotal);
            for (int z = 0; z < LevelCount; z++)
            {
                if (CountTileLevel[z] > 0)
                {
                    summary.AppendFormat("\r\n - Level {0}: {1:N0} tiles", z, CountTileLevel[z]);
                }
            }
            return summary.ToString();
        }

        #endregion

        #region Tile draw dictionaries

        /// <summary>
        /// Keeps a loaded tile for this pass: GoogleMaps tiles with the basic tiles, all other
        /// image tiles with the NCI tiles. A tile kept before under the same file is released.
        /// </summary>
        public static void TileDrawDictionaryAdd(string path, ClassTileDownloadParameters data)
        {
            Dictionary<string, ClassTileDownloadParameters> dictionary = data.source.Contains("GoogleMaps") ? tileDrawDictionaryBasic : tileDrawDictionaryNCI;
            if (dictionary.TryGetValue(path, out ClassTileDownloadParameters prior) && !ReferenceEquals(prior, data))
            {
                prior.SetImage(null);
            }
            dictionary[path] = data;
        }

        public static ClassTileDownloadParameters TileDrawDictionaryData(string path)
        {
            if (tileDrawDictionaryBasic.TryGetValue(path, out ClassTileDownloadParameters data))
            {
                return data;
            }
            if (tileDrawDictionaryNCI.TryGetValue(path, out data))
            {
                return data;
            }
            return null;
        }

        public static void TileDrawDictionaryRemove(string path)
        {
            if (tileDrawDictionaryBasic.TryGetValue(path, out ClassTileDownloadParameters data))
            {
                data.SetImage(null);
                tileDrawDictionaryBasic.Remove(path);
            }
            if (tileDrawDictionaryNCI.TryGetValue(path, out data))
            {
                data.SetImage(null);
                tileDrawDictionaryNCI.Remove(path);
            }
        }

        /// <summary>
        /// Drops the image tiles, whose draw points are stale once the centre or scale changes.
        /// The NCV tiles are rebuilt at the start of every tile pass.
        /// </summary>
        public static void TileDrawDictionaryClear()
        {
            TileDrawDictionaryRelease(tileDrawDictionaryBasic);
            TileDrawDictionaryRelease(tileDrawDictionaryNCI);
        }

        public static void TileDrawDictionaryClearAll()
        {
            TileDrawDictionaryClear();
            tileDrawDictionaryNCV.Clear();
        }

        public static void TileDrawDictionaryClearNCI()
        {
            TileDrawDictionaryRelease(tileDrawDictionaryNCI);
        }

        public static void TileDrawDictionaryClearNCV()
        {
            tileDrawDictionaryNCV.Clear();
        }

        private static void TileDrawDictionaryRelease(Dictionary<string, ClassTileDownloadParameters> dictionary)
        {
            foreach (ClassTileDownloadParameters data in dictionary.Values)
            {
                data.SetImage(null);
            }
            dictionary.Clear();
        }

        #endregion

        #region Tiles not found

        public static bool TileNotFoundExists(ClassTileDownloadParameters data)
        {
            lock (tileNotFound)
            {
                return tileNotFound.Contains(GetTileKey(data));
            }
        }

        public static void TileNotFoundAdd(ClassTileDownloadParameters data)
        {
            lock (tileNotFound)
            {
                tileNotFound.Add(GetTileKey(data));
            }
        }

        public static void TileNotFoundClear()
        {
            lock (tileNotFound)
            {
                tileNotFound.Clear();
            }
        }

        #endregion

        #region Attributions

        /// <summary>
        /// The source's attribution, read from its .attribution file the first time it is asked
        /// for; null when the source is blank or its file cannot be read.
        /// </summary>
        public static ClassAttribution GetAttribution(string source)
        {
            if (string.IsNullOrWhiteSpace(source))
            {
                return null;
            }
            lock (attributions)
            {
                if (attributions.TryGetValue(source, out ClassAttribution attribution))
                {
                    return attribution;
                }
                attribution = new ClassAttribution(source);
                if (!attribution.FileOpen())
                {
                    return null;
                }
                attributions.Add(source, attribution);
                return attribution;
            }
        }

        public static void AttributionRemove(string source)
        {
            lock (attributions)
            {
                attributions.Remove(source);
            }
        }

        /// <summary>
        /// Writes back every attribution that was changed.
        /// </summary>
        public static void AttributionsSave()
        {
            lock (attributions)
            {
                foreach (ClassAttribution attribution in attributions.Values)
                {
                    attribution.FileSave();
                }
            }
        }

        #endregion
    }
}

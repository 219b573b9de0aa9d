/*
 * Builds NCV tiles from XYZ sounding files. For each file and each zoom level from the start level
 * up to levelMax, it reads the soundings and collects the tile keys each fid touches. It then
 * writes every sounding into pixel nodes of those tiles, keeping the shallowest depth per node.
 * Pixel offsets are measured by recentring the plot on a tile and reading the center tile origin,
 * so SetPlotScale and the rectangle rebuilds must come before any GetXfromLon/GetYfromLat call.
 * Tiles collect in the shared ClassNcvTiles store and are flushed by SaveTiles after each level,
 * under memory pressure and at the end.
 */
using MarinePlotter.Properties;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Metadata.W3cXsd2001;
using System.Runtime.Remoting.Services;
using System.Security.Cryptography;
using System.Security.Policy;
using System.Speech.Synthesis;
using System.Windows.Forms;


namespace MarinePlotter {
	public partial class FormMarinePlotter : Form {


		/// <summary>
		/// Returns true when no name contains ".xyz" or the run finishes. Returns false on a name
		/// without a directory separator, an empty sounding list with an empty ncvScript, or when
		/// bTerminate is set. The level parameter is reused as the loop counter.
		/// </summary>
		public bool NcvMakeTilesFromXyzSoundingFiles (string [] files, int level, int levelMax, bool logErrors = false) {

			// Contains matches ".xyz" anywhere in the path and is case-sensitive.
			List<string> fileList = new List<string>();
			foreach (string file in files) {
				if (file.Contains(".xyz")) {
					fileList.Add(file);
				}
			}
			if (fileList.Count == 0) {
				return true;
			}

			ShowWait(true, string.Format("Checking {0} xyz-sounding files for processing . . . please wait", fileList.Count), true, true);
			DoPendingEvents();
			if (bTerminate) {
                return false;
			}

			SetPlotScale(level, true);

			// Clearing the shared tile store keeps tiles from an earlier run from being merged
			// into this one.
			ClassNcvTiles.Clear();
			int levelStart = level;
			int fileCount = 0;
			foreach (string file in fileList) {
				fileCount++;

				DoPendingEvents();
				if (bTerminate) {
					break;
				}

				// A bare name with no separator is rejected, either logged or shown in a dialog
				// depending on logErrors.
				int index = file.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
				if (index < 0) {
					if (logErrors) {
                        ClassErrors.Write("Error0283", "FormMarinePlotter", string.Format( ".NcvMakeTilesFromXyzSoundingFiles ...\r\nFile: {0}\r\nError: Invalid file name.", file));
					} else {
						MessageBox.Show(this, "Invalid XYZ-Soundings input file:\r\n\r\n" + file, "Could not make the tile file");
					}
					ShowWait(false, "", true, true);
					return false;
				}

				// level restarts from the starting level for each file, so every file runs
				// all levels.
				for (level = levelStart; level <= levelMax; level++) {
					SetPlotScale(level, true);

					List<ClassMcgSounding> MS = GetXyzSoundingList(file, level);
					if (MS == null || MS.Count == 0) {
						// An empty list is skipped only while ncvScript has entries. Otherwise the
						// whole run stops.
						if (!ClassForms.formNcvTileCache.ncvScript.IsEmpty()) {
							continue;
						}
						ShowWait(false, "", true, true);
						return false;
					}

					ProgressBarSetMaximum(MS.Count);
					SortedDictionary<string, ClassTilePosition> tiles;
					// Maps each fid to its sorted set of "x,y" tile keys at this level, for
					// example "5,12". Repeated keys collapse into one entry.
					SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>> fidDic = new SortedDictionary<uint, SortedDictionary<string, ClassTilePosition>>();

					int count = 0;
					foreach (ClassMcgSounding M in MS) {

						DoPendingEvents();
						if (bTerminate) {
							break;
						}
						// Progress updates every 100 soundings with an integer percent: at count
						// 200 of 1000 it shows 20%.
						if ((count % 100) == 0) {
							ShowWait(true, string.Format("Read[1] SOUNDINGS level {0} to {1}, file {2} to {3}, {4} to {5} {6}% . . . please wait", level, levelMax, fileCount, fileList.Count, count, MS.Count, (100 * count) / MS.Count), true, true);
							ProgressBarSetValue(count);
						}
						count++;

						if (fidDic.ContainsKey(M.fid)) {
							tiles = fidDic[M.fid];
						} else {
							tiles = new SortedDictionary<string, ClassTilePosition>();
							fidDic.Add(M.fid, tiles);
						}

						// Fractional tile coordinates are truncated to whole tile indices.
						ClassTilePosition tilePos = ClassTiles.WorldToTilePos(M.node.lat, M.node.lon, level, false);
						int xTile = (int)tilePos.X;
						int yTile = (int)tilePos.Y;
						string key = string.Format("{0},{1}", xTile, yTile);
						if (!tiles.ContainsKey(key)) {
							tilePos = new ClassTilePosition(xTile, yTile);
							tiles.Add(key, tilePos);
						}
					}

					//
					// Read the soundings into the tiles
					//

					ProgressBarSetMaximum(MS.Count);
					ClassNcvTile Tile = null;
					string keyPrev = "";
					int x0 = -1;
					int y0 = -1;

					count = 0;
					foreach (ClassMcgSounding M in MS) {

						DoPendingEvents();
						if (bTerminate) {
							break;
						}
						if ((count % 100) == 0) {
							ShowWait(true, string.Format("Read[2] SOUNDINGS level {0} to {1}, file {2} to {3}, {4} to {5} {6}% . . . please wait", level,levelMax,fileCount, fileList.Count, count, MS.Count, (100 * count) / MS.Count), true, true);
							ProgressBarSetValue(count);
						}
						count++;

						// Each sounding is written once for every tile key recorded for its fid,
						// not only for the tile it lies in.
						if (fidDic.ContainsKey(M.fid)) {
							tiles = fidDic[M.fid];
							foreach (string key in tiles.Keys) {
								DoPendingEvents();
								if (bTerminate) {
									break;
								}

								ClassTilePosition tilePos = tiles[key];
								int xTile = (int)tilePos.X;
								int yTile = (int)tilePos.Y;

								// Recentring and rebuilding the rectangles happens only when the
								// tile key changes. Consecutive soundings on the same tile reuse
								// Tile, x0 and y0.
								if (keyPrev != key) {
									keyPrev = key;
									Tile = ClassNcvTiles.GetTile(xTile, yTile, level);
									if (Tile == null) {
										Tile = new ClassNcvTile(xTile, yTile, level);
										ClassNcvTiles.Add(Tile);
									}
									ClassCoordinate Pos = ClassTiles.TileToWorldPos(xTile + 0.5, yTile + 0.5, level);
									MP.SetCenter(Pos.lat, Pos.lon);
									CreateWorldRectangle();
									CreatePlotRectangle();
									Point compArea = GetCenterTileOrigin();
									x0 = compArea.X;
									y0 = compArea.Y;
								}

								int x1;
								int y1;
								// While a sounding lies left of or above the tile origin, step
								// back one tile and recompute the origin. The loop ends when both
								// offsets are non-negative, or clamps an offset to 0 at tile index
								// 0.
								for (; ; ) {
									double lat = M.node.lat;
									double lon = M.node.lon;

									int x = (int)GetXfromLon(lon);
									int y = (int)GetYfromLat(lat);

									x1 = x - x0;
									y1 = y - y0;

									bool bGotY = false;
									if (x1 < 0) {
										if (xTile > 0) {
											bGotY = true;
											xTile--;
										} else {
											x1 = 0;
										}
									}
									if (y1 < 0) {
										if (yTile > 0) {
											bGotY = true;
											yTile--;
										} else {
											y1 = 0;
										}
									}
									if (!bGotY) {
										break;
									}

									// keyPrev follows the stepped tile, so the next key comparison
									// sees the tile that is actually loaded.
									keyPrev = string.Format("{0},{1}", xTile, yTile);
									Tile = ClassNcvTiles.GetTile(xTile, yTile, level);
									if (Tile == null) {
										Tile = new ClassNcvTile(xTile, yTile, level);
										ClassNcvTiles.Add(Tile);
									}

									ClassCoordinate Pos = ClassTiles.TileToWorldPos(xTile + 0.5, yTile + 0.5, level);
									MP.SetCenter(Pos.lat, Pos.lon);
									CreateWorldRectangle();
									CreatePlotRectangle();
									Point compArea = GetCenterTileOrigin();
									x0 = compArea.X;
									y0 = compArea.Y;

								}

								// Offsets are clamped to the byte range. A sounding 300 pixels
								// right of the origin lands on edge column 255.
								if (x1 > 255) {
									x1 = 255;
								}
								if (y1 > 255) {
									y1 = 255;
								}

								ClassNcvNode node = Tile.GetNode((byte)x1, (byte)y1);
								if (node == null) {
									node = new ClassNcvNode(Tile.GetNextNodeID(), (byte)x1, (byte)y1);
									Tile.AddNode(node);
								}

								// Each node holds one sounding. Keep the shallower depth: an
								// existing 12.4 and a new 10.1 give 10.1, and SetModified marks
								// the tile for saving.
								ClassNcvSounding sounding = Tile.GetSounding(node.nid);
								if (sounding == null) {
									sounding = new ClassNcvSounding(Tile, node.nid, M.depth);
									Tile.Soundings.Add(sounding);
									Tile.SetModified();
								} else if (sounding.depth > M.depth) {
									sounding.depth = M.depth;
									Tile.SetModified();
								}
								
								// Flush above 90% memory use or 10000 tiles. Clearing keyPrev
								// makes the next sounding fetch its Tile again instead of reusing
								// the object from before the save.
								if ((ClassMemory.PercentPhysicalMemoryUsed() > 90) || ClassNcvTiles.NcvTiles.Count>9999) {
									// getting low on memory
									SaveTiles();
									keyPrev = "";
								}
							}
						}
					}
					SaveTiles();   // save tiles after reading this soundings file 
				}
			}

			// The last event pump can still pick up a termination request. That ends the run with
			// false, without the final save.
			DoPendingEvents();
			if (!bTerminate) {
				SaveTiles();
				ShowWait(false, "", true, true);
				return true;
			}

			ShowWait(false, "", true, true);
			return false;
		}
	}
}

/*
 * Renders the chart's raster and vector layers onto a Graphics for the current view. DrawTiles
 * walks a 256-pixel grid over the window, maps each cell's centre to a tile path, and hands the
 * cell to GetTileDrawData. GetTileDrawData loads the cached image or NCV tile and, when the tile
 * cache manager is in missing-tile or automatic mode, queues a download. Non-GoogleMaps downloads
 * run on worker threads tracked in tileDownloadList, while GoogleMaps tiles are fetched
 * synchronously through the web browser form. bTerminate is polled throughout, so a stop request
 * unwinds drawing, downloading and waiting; DrawAreas and DrawLines draw the ENC area and line
 * lists.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
namespace MarinePlotter {

	public partial class FormMarinePlotter : System.Windows.Forms.Form {

/// <summary>
/// Fills data.image or data.ncv for one grid cell from the local cache and, if the image is still
/// missing, may queue a download. A cell that already owns a thread is left alone because its
/// worker is still filling it. Sources split three ways: "NCV Local", a source naming an existing
/// directory (NCI tiles), and everything else; GoogleMaps sources jump straight to the basic-tile
/// section.
/// </summary>
void GetTileDrawData(ClassTileDownloadParameters data)
		{
                        if (bTerminate) return;

			if (data == null) return;

                        if (data.thread != null) return;

			string source = data.source;

			try
			{
				if (!source.Contains("GoogleMaps")) {
					if (source == "NCV Local") {
						if (bClearTilesNCV) {
							data.SetImage(null);
						}
						// An NCV tile already on data is reused and only a missing one is loaded.
						// NCV cells never reach the download section.
						if (data.ncv == null) {
							data.ncv = GetNcvTile(data);
						}
						return;
					}

					// A source that is a folder on disk is treated as an NCI tile set. When its
					// file yields no image, the cell falls back to the basic-tile handling below
					// rather than returning empty.
					if (Directory.Exists(source)) {
						if (bClearTilesNCI) {
							data.SetImage(null);
						}

						// In tile-creation mode the cached image is dropped first. With Delete or
						// Replace chosen in the NCI cache form, the existing file is removed and
						// the cell returns with no image, so nothing is drawn from the old file.
						if (bNciCreateTiles) {
							data.SetImage(null);

							if (ClassForms.formNciTileCache.buttonDelete.Checked) {
								if (File.Exists(data.dstFile)) {
									try {
										File.Delete(data.dstFile);
									}
									catch (Exception e) {
										ClassErrors.Write("Error0136", "FormMarinePlotter", string.Format(".GetTileDrawData Delete NCI ... {0}\r\n{1}", e.Message, data.dstFile));
									}
								}
								return;
							}

							if (ClassForms.formNciTileCache.buttonReplace.Checked) {
								if (File.Exists(data.dstFile)) {
									try {
										File.Delete(data.dstFile);
									}
									catch (Exception e) {
										ClassErrors.Write("Error0137", "FormMarinePlotter", string.Format(".GetTileDrawData Delete NCI ... {0}\r\n{1}", e.Message, data.dstFile));
									}
								}
								return;
							}
						}

						// The loaded image stays on data; a call that finds an image already set
						// leaves it as is.
						if (data.image == null) {
							data.SetImage(GetTileImage(data));

							if (data.image == null) {
								goto WRITE_BASIC_TILE;
							}
						}

						return;
					}

					// Remaining non-GoogleMaps sources repeat the NCI steps. The difference is
					// that a missing image falls through to the basic-tile section only when tile
					// creation is off.
					if (bClearTilesNCI) {
						data.SetImage(null);
					}

					if (bNciCreateTiles) {
						data.SetImage(null);

						if (ClassForms.formNciTileCache.buttonDelete.Checked) {
							if (File.Exists(data.dstFile)) {
								try {
									File.Delete(data.dstFile);
								}
								catch (Exception e) {
									ClassErrors.Write("Error0138", "FormMarinePlotter", string.Format(".GetTileDrawData Delete NCI ... {0}\r\n{1}", e.Message, data.dstFile));
								}
							}
							return;
						}

						if (ClassForms.formNciTileCache.buttonReplace.Checked) {
							if (File.Exists(data.dstFile)) {
								try {
									File.Delete(data.dstFile);
								}
								catch (Exception e) {
									ClassErrors.Write("Error0139", "FormMarinePlotter", string.Format(".GetTileDrawData Delete NCI ... {0}\r\n{1}", e.Message, data.dstFile));
								}
							}
							return;
						}
					}

					if (data.image == null) {
						data.SetImage(GetTileImage(data));
					}

					if (data.image == null && bNciCreateTiles) return;
					if (data.image != null) return;
				}

				// Reached by GoogleMaps sources, by a folder source whose file gave no image, and
				// by other sources with no image outside creation mode.
				WRITE_BASIC_TILE:

				if (bClearTilesBasic) {
					data.SetImage(null);
				}

				// With automatic download off and neither the Missing nor the Delete button
				// checked, the cache is only read and nothing is ever queued.
				if (!ClassTiles.bAutomaticDownload && 
						!ClassForms.formTileCacheManager.IsButtonMissingChecked() &&
						!ClassForms.formTileCacheManager.IsButtonDeleteChecked()) {
					data.SetImage(GetTileImage(data));
					return;
				}
				else {
					try {
						System.Drawing.Image image = GetTileImage(data);
						data.SetImage(image);
					}
					catch (Exception e) {
						ClassErrors.Write("Error0140", "FormMarinePlotter", String.Format(".DrawTiles GetTileImage failed.\r\n{0}", e.Message));
						Console.WriteLine("FormMarinePlotter.DrawTiles GetTileImage failed.\r\n{0}", e.StackTrace);

						return;
					}

					// Attribution is shown only on the download-capable path, and only after the
					// load attempt did not throw.
					ShowAttribution(true);
				}

                                if (bTerminate) return;

				// Download is considered only for a still-missing image. tileDownloadProcessed
				// holds one key per tile and is cleared at the start of each DrawTiles pass, so a
				// tile reached twice in one pass is queued once.
				if (data.image == null) {
					if (!CanDownloadTile(source) && !CanDeleteTile(source)) {
						return;
					}

					if (bTerminate) return;

					string srcKey = ClassTiles.GetTileKey(data);
					if (ClassTiles.tileDownloadProcessed.ContainsKey(srcKey)) {
						return;
					}

					ClassTiles.tileDownloadProcessed.Add(srcKey, "");

					if (data.thread == null) {
						// download tile

						if (File.Exists(data.dstFile)) {
							ClassTiles.CountExists++;
						}
						else {
                                                        if (bTerminate) return;

							if (ClassTiles.traceTileProcessed.Contains(data.dstFile)) {
								return;
							}

							ClassTiles.traceTileProcessed.Add(data.dstFile);

							CreateTileDownloadThread(data);
						}
					}
					else {
						Console.WriteLine("BREAK POINT download thread exists");
					}
				}
			}
			catch (Exception e) {
				// The catch-all logs the failure so one bad cell does not stop the grid walk in
				// DrawTiles.
				ClassErrors.Write("Error0141", "FormMarinePlotter", string.Format(".GetTileDrawData ... {0}\r\n{1}", e.Message, e.StackTrace));
			}
		}

		/// <summary>
		/// Returns true when the tile is already on disk, has been saved, or a worker thread was
		/// started for it, and false when it is skipped or fails. A tile recorded as not found, a
		/// client instance, or a stop request ends the call early.
		/// </summary>
		public bool CreateTileDownloadThread(ClassTileDownloadParameters data)
		{
			if (ClassTiles.TileNotFoundExists(data)) {
				ClassForms.formTileCacheManager.SetSkipped404Errors(false);
				return false;
			}

			if (ThisIsClient()) return false;

                        if (bTerminate) return false;

			// GoogleMaps tiles are fetched on the calling thread through the web browser form. The
			// GPS simulator is paused for the fetch and resumed on both outcomes.
			if (data.source.Contains("GoogleMaps")) {

				if (File.Exists(data.dstFile)) return true;

				ClassForms.formTileCacheManager.SetRequestsCount(++ClassTiles.CountTileRequests);

                                if (bTerminate) return false;

				ClassForms.formGpsSimulator.ShouldPause(true);

				if (!ClassForms.formWebBrowser.GetImage(data, ref bTerminate)) {
					ClassForms.formGpsSimulator.ShouldPause(false);

					// A failed fetch whose page text holds "Error 404" returns false at once. Any
					// other failure brings the forms forward, shows the browser form and pumps
					// pending messages before returning false.
					if (ClassForms.formWebBrowser.webBrowser.DocumentText.Contains("Error 404")) {
						return false;
					}

					Activate();
					ClassForms.formTileCacheManager.TileDownloadRatePause();
					ClassForms.formWebBrowser.Show();

					System.Windows.Forms.Application.DoEvents();
					System.Threading.Thread.Sleep(20);

					return false;
				}

				ClassForms.formGpsSimulator.ShouldPause(false);

                                if (bTerminate) return false;

				ClassForms.formTileCacheManager.TileDownloadRatePause();

				// An empty image after a successful fetch counts as a 404. Otherwise the image is
				// copied into a new Bitmap and the original disposed before saving, and a failed
				// save is also counted in the 404 tally.
				if (data.image == null) {
					ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, data);
					return false;
				}

				Bitmap bitmap = new Bitmap(data.image);

				data.image.Dispose();
				data.image = null;

				if (SaveImageFile(bitmap, data.dstFile)) {
					ClassForms.formTileCacheManager.SetNewTileCount(++ClassTiles.CountNewTiles);
					return true;
				}

				ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, data);
				data.image = null;
				return false;
			}

			// For other sources, a destination file already in tileDownloadList is not queued
			// twice.
			for (int k = 0; k < tileDownloadList.Count; k++) {
				ClassTileDownloadParameters p = tileDownloadList[k];
				if (data.dstFile == p.dstFile) {
					return false;
				}
			}

			// This is the concurrency cap. With five or more pending downloads the call blocks
			// until every pending worker finishes; otherwise only finished entries are pruned. For
			// example, a Count of 5 waits for all, while a Count of 4 prunes and then starts a
			// fifth.
			if (tileDownloadList.Count > 4) {
				WaitForPendingTileDownloads();
			}
			else {
				RemoveCompletedTileDownloads();
			}

                        if (bTerminate) return false;

			ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);

			// The thread is stored on data before it is listed, so GetTileDrawData and DrawTiles
			// treat the cell as busy until the removal helpers clear it.
			data.thread = new Thread(new ParameterizedThreadStart(ThreadDownloadTile));
			data.thread.Start(data);
			tileDownloadList.Add(data);

			return true;
		}

		/// <summary>
		/// Empties tileDownloadList from the front, dropping each image and aborting any thread,
		/// then reports the now-empty pending count.
		/// </summary>
		public void TerminatePendingTileDownloads()
		{
			while (tileDownloadList.Count > 0) {
				ClassTileDownloadParameters data = tileDownloadList[0];
				tileDownloadList.RemoveAt(0);
				data.SetImage(null);

				if (data.thread != null) {
					data.thread.Abort();
					data.thread = null;
				}
			}

			ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);
		}

		/// <summary>
		/// Spins on RemoveCompletedTileDownloads, which pumps UI events between checks, until the
		/// list is empty or a stop is requested.
		/// </summary>
		public void WaitForPendingTileDownloads()
		{
			while (tileDownloadList.Count > 0 && !bTerminate) {
				RemoveCompletedTileDownloads();
			}
		}

		public void RemoveCompletedTileDownloads()
		{
			int i = 0;
			// i advances only when the entry at i is still running, because a removal shifts the
			// next entry into slot i. For example, with [done, running], removing slot 0 moves the
			// running entry to slot 0; it then fails the check, i becomes 1, and the loop ends.
			while (i < tileDownloadList.Count && !bTerminate) {
				ClassTileDownloadParameters data = tileDownloadList[i];
				if (!RemoveCompletedTileDownload(data)) {
					DoPendingEvents();
					Thread.Sleep(0);
					++i;  
				}
			}

			ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);
			DoPendingEvents();
			Thread.Sleep(0);
		}

		/// <summary>
		/// Removes one entry whose worker has ended or never started, releasing its image and
		/// clearing its thread so the cell is no longer busy. Returns false, leaving the entry, for
		/// a live worker.
		/// </summary>
		bool RemoveCompletedTileDownload(ClassTileDownloadParameters data)
		{
			if (data.thread == null || !data.thread.IsAlive) {
				tileDownloadList.Remove(data);
				data.SetImage(null);
				data.thread = null;
				ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);
				DoPendingEvents();
				Thread.Sleep(0);
				return true;
			}

			return false;
		}

		public void TileDownloadCheck()
		{
		}

		/// <summary>
		/// Reads the y-axis flip setting from the source's attribution; a source with no
		/// attribution is not flipped.
		/// </summary>
		bool FlipY(string source) {

			ClassAttribution attribution = ClassTiles.GetAttribution(source);

			if (attribution == null) return false;
			return attribution.flipY;
		}

		/// <summary>
		/// Draws, without waiting, every download that has already finished. Each pass removes the
		/// first finished entry and draws it either as data or as a not-found placeholder. When a
		/// pass finds none finished, it hides the wait indicator and returns true, leaving live
		/// workers listed. Exceptions are logged and the scan is retried; false means a stop was
		/// requested.
		/// </summary>
		bool CheckForDownloadedTiles(Graphics gx, string source)
		{
			if (tileDownloadList.Count == 0) {
				return true;
			}

			bool removed = false;
			ClassTileDownloadParameters data = null;

			while (!bTerminate) {
				try {
					for (int i = 0; i < tileDownloadList.Count && !bTerminate; ++i) {
						data = tileDownloadList[i];
						if (data.thread == null || !data.thread.IsAlive) {
							tileDownloadList.Remove(data);
							removed = true;
							break;
						}
					}

					// data still holds the entry removed in the scan. It is drawn here, outside
					// the for loop, because the removal changed the indices.
					if (removed) {
						removed = false;

						if (data.image == null) {
							try {
								DrawTileNotFound(gx, data, source);
							}
							catch (Exception e) {
								ClassErrors.Write("Error0142", "FormMarinePlotter", string.Format(".DrawTiles DrawTileNotFound: {0}x, {1}y {2}", data.cx, data.cy, e.Message));
							}
						}
						else {
							try {
								DrawTileData(gx, data, source);
							}
							catch (Exception e) {
								ClassErrors.Write("Error0143", "FormMarinePlotter", string.Format(".DrawTiles DrawTileData: {0}x, {1}y {2}", data.cx, data.cy, e.Message));
							}
						}
						continue;
					}

					ShowWait(false, "", true, true);

					return true;
				}
				catch (Exception e) {
					if (data == null) {
						ClassErrors.Write("Error0144", "FormMarinePlotter", string.Format(".DrawTiles @CheckForDownloadedTiles: {0}", e.Message));
					}
					else {
						ClassErrors.Write("Error0145", "FormMarinePlotter", string.Format(".DrawTiles @CheckForDownloadedTiles: {0}x, {1}y {2}", data.cx, data.cy, e.Message));
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Worker thread body: fetches the tile through DownloadTile, which takes data by ref. A
		/// failed download leaves no image, and any exception requests a stop of the whole drawing
		/// pass.
		/// </summary>
		private void ThreadDownloadTile(object odata)
		{
			ClassTileDownloadParameters data = (ClassTileDownloadParameters)odata;

			if (IsDisposed || bTerminate || data == null) return;

			try {
				if (!DownloadTile(ref data)) {
					data.SetImage(null);
				}
			}
			catch (Exception) {
				ShouldTerminate(true);
				ShowWait(false, "", true, true);
			}
		}

		/// <summary>
		/// Returns false if the scale is negative, no tile folder is known, or a stop occurs. The
		/// per-pass dedupe table and the tile draw dictionary are reset, and earlier downloads are
		/// awaited, before the grid walk starts.
		/// </summary>
		bool DrawTiles(Graphics gx, string source)
		{
			int iMapZ = (int)MP.GetScale();

			if (iMapZ < 0) return false;
			if (string.IsNullOrWhiteSpace(source)) return false;

			string dstFolder;

			if (source == "Tile-level") {
				dstFolder = "Tile-level";
			}
			else {
				dstFolder = ClassTiles.GetTileFolder(source);
			}

			if (string.IsNullOrWhiteSpace(dstFolder)) return false;

                        if (bTerminate) return false;

			ClassTiles.tileDownloadProcessed.Clear();
			ClassTiles.TileDrawDictionaryClearAll();

			WaitForPendingTileDownloads();
			tileDownloadDrawList.Clear();

			bool flipY = FlipY(source);

			try
			{

				// The origin is moved left and up in whole tiles until it is at or below zero, so
				// the first column and row start at or just off the edge and stay aligned with the
				// tiles. For example, an origin X of 300 becomes 44 and then -212.
				System.Drawing.Point origin = GetCenterTileOrigin();

				while (origin.X > 0) origin.X -= 256;
				while (origin.Y > 0) origin.Y -= 256;

				float x_min = origin.X;
				float y_min = origin.Y;

				float x_max = W;
				float y_max = H;

				// In tracing mode the grid becomes a square extended by one tile on each side.
				// With W 800, H 600 and origin (-212,-100), it runs from -468 to 1056 on both
				// axes; cells outside -256..W or -256..H are still skipped below.
				if (Tracing()) {
					float min = Math.Min(x_min, y_min) - 256;
					float max = Math.Max(x_max, y_max) + 256;

					x_min = y_min = min;
					y_max = max;
					x_max = max;
				}

				for (float cx = x_min; cx < x_max; cx += 256) {

					if (bTerminate) break;

					if (cx < -256) continue;
					if (cx >= W) continue;

					// Coordinates are sampled at the cell centre, 128 pixels in, and wrapped with
					// %, which keeps the sign: 370 becomes 10 and -370 becomes -10.
					double dLon = GetLonFromX(cx + 128);
					dLon = dLon % 360;

					for (float cy = y_min; cy < y_max; cy += 256) {

						if (bTerminate) break;

						if (cy < -256) continue;
						if (cy >= H) continue;

						double dLat = GetLatFromY(cy + 128);
						dLat = dLat % 90;

						// Cells beyond plus or minus 85 degrees latitude are not drawn. The
						// northern limit skips only that cell, while the southern limit ends the
						// whole column.
						if (dLat >= 85) continue;
						if (dLat <= -85) break;

						ClassTilePosition tp = ClassTiles.WorldToTilePos(dLat, dLon, iMapZ, flipY);

                                                String path;

                                                // NCV Local uses NCV tile paths and other sources
                                                // use NCI paths; an empty path skips the cell.
                                                if (source == "NCV Local") {
                                                        path = ClassNcvTiles.GetNcvTilePath(dstFolder, tp, iMapZ);
                                                }
                                                else {
                                                        path = ClassTiles.GetNciTilePath(dstFolder, tp, iMapZ);
                                                }

						if (string.IsNullOrWhiteSpace(path)) continue;

						ClassTileDownloadParameters data = null;

						// In delete mode for the selected source, cells inside the download
						// rectangle, or all cells when none is set, lose their cached file. Each
						// deletion is counted per zoom level and dropped from the draw dictionary,
						// then the cell shows the not-found placeholder. Every delete-mode cell
						// ends here, whether inside the rectangle or not.
						if (CanDeleteTile(source)) {
							if (ClassTiles.DownloadRectangle == null || ClassTiles.DownloadRectangle.Contains(dLat, dLon)) {
								if (File.Exists(path)) {
									try {
										File.Delete(path);
										ClassTiles.CountDeleted++;
                                                                                ClassTiles.CountTileLevel[iMapZ]++;
										ClassTiles.TileDrawDictionaryRemove(path);
									}
									catch (Exception e) {
										ClassErrors.Write("Error0146", "FormMarinePlotter", string.Format(".DrawTiles ... delete failed\r\n{0}\r\n{1}", path, e.Message));
									}
								}

								data = new ClassTileDownloadParameters("", path, source, (int)cx, (int)cy, tp, iMapZ);

								try {
									DrawTileNotFound(gx, data, source);
								}
								catch (Exception e) {
									ClassErrors.Write("Error0147", "FormMarinePlotter", string.Format(".DrawTiles @DrawTileNotFound: {0}x, {1}y {2}", cx, cy, e.Message));
								}
							}

							continue;
						}

						if (bTerminate) break;

						// NCV cells are loaded but not drawn here; only missing ones get a
						// placeholder. Found tiles are keyed by screen position and zoom, such as
						// "256,0,12", and the first entry for a key is kept.
						if (source == "NCV Local" && path.Contains(".ncv")) {
							data = new ClassTileDownloadParameters("", path, source, (int)cx, (int)cy, tp, iMapZ);
							GetTileDrawData(data);

							if (bTerminate) {
								ShowWait(false, "", true, true);
								return false;
							}

							if (data.ncv == null) {
								DrawTileNotFound(gx, data, "NCV Local");
							}
							else {
								string key = string.Format("{0},{1},{2}", cx, cy, iMapZ);

								if (!ClassTiles.tileDrawDictionaryNCV.ContainsKey(key)) {
									ClassTiles.tileDrawDictionaryNCV.Add(key, data);
								}
							}
							continue;
						}

						// Below scale 5 each cell is loaded fresh. Otherwise the draw dictionary
						// is checked first, and a cell not found there is loaded in the block
						// below and added only when an image was found.
						if (MP.GetScale() < 5) {
							try {
								data = new ClassTileDownloadParameters("", path, source, (int)cx, (int)cy, tp, iMapZ);
								GetTileDrawData(data);

								if (bTerminate) {
									ShowWait(false, "", true, true);
									return false;
								}

								if (data.image != null) {
									ClassTiles.TileDrawDictionaryAdd(path, data);
								}
							}
							catch (Exception e) {
								ClassErrors.Write("Error0148", "FormMarinePlotter", string.Format(".DrawTiles ... {0}", e.Message));
								data.SetImage(null);
								continue;
							}
						}
						else {
							data = ClassTiles.TileDrawDictionaryData(path);
						}

						if (data == null) {
							try {
								data = new ClassTileDownloadParameters("", path, source, (int)cx, (int)cy, tp, iMapZ);

								if (bTerminate) {
									ShowWait(false, "", true, true);
									return false;
								}

								GetTileDrawData(data);

								if (bTerminate) {
									ShowWait(false, "", true, true);
									return false;
								}

								if (data.image != null) {
									ClassTiles.TileDrawDictionaryAdd(path, data);
								}
							}
							catch (Exception e) {
								ClassErrors.Write("Error0149", "FormMarinePlotter", string.Format(".DrawTiles ... {0}", e.Message));
								data.SetImage(null);

								// An out-of-memory message stops the whole pass, whereas other
								// load errors skip just this cell.
								if (e.Message.Contains("Out of memory")) {
									ShouldTerminate(true);
									ShowWait(false, "", true, true);
									return false;
								}

								continue;
							}
						}

						if (bTerminate) {
							ShowWait(false, "", true, true);
							return false;
						}

						// A cell with no image gets the placeholder and then still reaches
						// DrawTileData. Cells whose worker is still running, and every cell while
						// the window is minimized, are not drawn now.
						if (data.image == null) {
							DrawTileNotFound(gx, data, source);
						}

						if (bTerminate) break;

						if (WindowState != System.Windows.Forms.FormWindowState.Minimized && data.thread == null) {

							if (bTerminate) {
								ShowWait(false, "", true, true);
								return false;
							}

							try {
								DrawTileData(gx, data, source);
							}
							catch (Exception e) {
								Console.WriteLine("FormMarinePlotter.DrawTileData ... {0}\r\n{1}", e.Message, e.StackTrace);
							}
						}
					}
				}
			}
			catch (Exception e) {
				Console.WriteLine(".DrawTiles ... {0}\r\n{1}", e.Message, e.StackTrace);
				ShowWait(false, "", true, true);

				return false;
			}

			// A stop aborts all workers. Otherwise, while following the vessel, downloads that
			// have already finished are drawn without waiting. When not following, the pass blocks
			// with the stop button shown and a progress bar sized to the pending count.
			ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);

			if (bTerminate) {
				TerminatePendingTileDownloads();
			}
			else if (tileDownloadList.Count > 0) {
				if (menuDisplayFollowingVesselEnabled.Checked) {
					CheckForDownloadedTiles(gx, source);
				}
				else {
					ProgressBarSetMaximum(tileDownloadList.Count);
					ShowStopButton(true);
					WaitForPendingTileDownloads();
					ShowWait(false, "", true, true);
				}

                                if (bTerminate) {
					ShowWait(false, "", true, true);
					return false;
				}

				// The 503 warning appears when the count is a non-zero multiple of ten (10, 20,
				// and so on). Answering No stops the pass, and Yes resets the count to zero.
				if (0 < ClassTiles.Count503 && ClassTiles.Count503 % 10 == 0) {
					if (System.Windows.Forms.MessageBox.Show("The program is encountering \"Server not available (503)\" errors.\r\n\r\nThe servers might be down for maintenance or you might have exceeded the daily download quota.\r\n\r\nYou might need to wait 24-hours or more to download additional tiles.\r\n\r\nDo you want to try again?",
								"Warning: Server not available",
								System.Windows.Forms.MessageBoxButtons.YesNo,
								System.Windows.Forms.MessageBoxIcon.Warning,
								System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
					{
						ShouldTerminate(true);
						ShowWait(false, "", true, true);
						return false;
					}

					ClassTiles.Count503 = 0;
				}

				// At zoom below 5, entries in tileDownloadDrawList are drawn last. Any missing
				// image is loaded first, and each image is released after drawing.
				if (iMapZ < 5) {
					foreach (ClassTileDownloadParameters p in tileDownloadDrawList) {
						if (p.image == null) {
							p.SetImage(GetTileImage(p));
						}

						DrawTile(gx, p, p.source);
						p.SetImage(null);
					}
				}
			}

			ClassForms.formTileCacheManager.SetPending(tileDownloadList.Count);

			// The one-shot clear flags are reset only by a pass that gets this far, so a pass that
			// returns early leaves them set for the next one.
			bClearTilesBasic = false;
			bClearTilesNCI = false;
			bClearTilesNCV = false;
			ShowWait(false, "", true, true);

			return !bTerminate;
		}

		/// <summary>
		/// Downloading is allowed only while the cache manager's Missing button is checked. It is
		/// then always allowed for GoogleMaps sources, never for NCV Local or blank sources, and
		/// for others only when their attribution has a non-blank cmd.
		/// </summary>
		bool CanDownloadTile(string source)
		{
			if (ClassForms.formTileCacheManager.IsButtonMissingChecked()) {
				if (string.IsNullOrWhiteSpace(source)) return false;
				if (source.Contains("GoogleMaps")) return true;
				if (source == "NCV Local") return false;

				ClassAttribution attribution = ClassTiles.GetAttribution(source);
				if (attribution == null) return false;
				if (string.IsNullOrWhiteSpace(attribution.cmd)) return false;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Deletion applies only to the source selected in the cache manager, and only while its
		/// Delete button is checked.
		/// </summary>
		bool CanDeleteTile(string source)
		{
			if (source != ClassForms.formTileCacheManager.GetSelectedSource()) {
				return false;
			}

			return ClassForms.formTileCacheManager.IsButtonDeleteChecked();
		}

		/// <summary>
		/// Asks for confirmation only while the display is following the vessel; answering No also
		/// switches automatic download off.
		/// </summary>
		private bool UseAutomaticTileDownload()
		{
			if (menuDisplayFollowingVesselEnabled.Checked) {
				if (System.Windows.Forms.MessageBox.Show(this, "The MarinePlotter plot update might not be able to follow your vessel while automatically downloading tiles.\r\n\r\nDo you still want to automatic download tiles?",
							"Verify: Automatic tile download",
							System.Windows.Forms.MessageBoxButtons.YesNo,
							System.Windows.Forms.MessageBoxIcon.Warning)
						== System.Windows.Forms.DialogResult.No) {
					EnableAutomaticDownload(false);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Returns a Bitmap copy of the tile file, or null when the file is missing, unreadable, or
		/// a stop is requested. Errors are logged, not thrown.
		/// </summary>
		private Image GetTileImage(ClassTileDownloadParameters p)
		{
			try {
				Bitmap bitmap = null;

				if (File.Exists(p.dstFile)) {

                                        if (bTerminate) return null;

					Image image;
					try {
						// GDI+ opens the file itself, so the path is given with the system's separator.
						image = Image.FromFile(p.dstFile.Replace('\\', Path.DirectorySeparatorChar));
					}
					catch (System.Runtime.InteropServices.SEHException ex) {
						ClassErrors.Write("Error0150", "FormMarinePlotter", string.Format(".GetTileImage ... could not load tile\r\n{0}\r\nThe file is corrupted or {1}.", p.dstFile, ex.Message));
						Console.WriteLine("GetTileImage[2] {0}", ex.Message);
						return null;
					}
					catch (Exception e) {
						ClassErrors.Write("Error0151", "FormMarinePlotter", string.Format(".GetTileImage ... could not load tile\r\n{0}\r\nThe file is corrupted or {1}.", p.dstFile, e.Message));
						Console.WriteLine("GetTileImage[2] {0}", e.Message);
						return null;
					}

					if (image == null) {
						ShowBusyWait("", 0);
						return null;
					}

					try {
						// Copying into a new Bitmap and disposing the loaded image releases the
						// file lock GDI+ holds for images made with Image.FromFile, so the tile
						// file can later be deleted or replaced.
						bitmap = new Bitmap(image);
					}
					catch (Exception e) {
						ClassErrors.Write("Error0152", "FormMarinePlotter", string.Format(".GetTileImage ... could not load tile\r\n{0}\r\nThe file is corrupted or {1}.", p.dstFile, e.Message));
						Console.WriteLine("GetTileImage[1] {0}", e.Message);
						return null;
					}

					image.Dispose();
					ShowBusyWait("", 0);

					if (bitmap == null) {
						ClassErrors.Write("Error0153", "FormMarinePlotter", string.Format(".GetTileImage ... could not load tile bitmap\r\n{0}", p.dstFile));
					}
				}

				return bitmap;
			}
			catch (Exception e) {
				ClassErrors.Write("Error0154", "FormMarinePlotter", string.Format(".GetTileImage {0}\r\n{1}", p.dstFile, e.Message));
			}

			return null;
		}

/// <summary>
/// Takes z, x and y from the last three backslash-separated path segments after stripping the
/// extension; for example, "...\12\1205\1539.ncv" gives z 12, x 1205 and y 1539. A segment that is
/// not a number is logged and yields null. A tile already in ClassNcvTiles.NcvTiles under that key
/// is reused; otherwise the file is opened and the new tile registered, and a failed open returns
/// null.
/// </summary>
ClassNcvTile GetNcvTile(ClassTileDownloadParameters data) {

	if (!File.Exists(data.dstFile)) {
		return null;
	}

        string path = data.dstFile;
        int index;

        if ((index = path.LastIndexOf('.')) > -1) {
                path = path.Substring(0, index);
        }

        string t = "";

        if ((index = path.LastIndexOf('\\')) > -1) {
                t = path.Substring(index + 1);
                path = path.Substring(0, index);
        }

        int ty;

        try {
                ty = Convert.ToInt32(t);
        }
        catch (Exception e) {
                ClassErrors.Write("Error0155", "FormMarinePlotter", string.Format(".GetNcvTile[ty] ... invalid tile path, {0}\r\nFile: {1}", e.Message, data.dstFile));
                return null;
        }

        string x = "";

        if ((index = path.LastIndexOf('\\')) > -1) {
                x = path.Substring(index + 1);
                path = path.Substring(0, index);
        }

        int tx;

        try {
                tx = Convert.ToInt32(x);
        }
        catch (Exception e) {
                ClassErrors.Write("Error0156", "FormMarinePlotter", string.Format(".GetNcvTile[tx] ... invalid tile path, {0}\r\nFile: {1}", e.Message, data.dstFile));
                return null;
        }

        string z = "";

        if ((index = path.LastIndexOf('\\')) > -1) {
                z = path.Substring(index + 1);
        }

        int tz;

        try {
                tz = Convert.ToInt32(z);
        }
        catch (Exception e) {
                ClassErrors.Write("Error0157", "FormMarinePlotter", string.Format(".GetNcvTile[tz] ... invalid tile path, {0}\r\nFile: {1}", e.Message, data.dstFile));
                return null;
        }

        string key = ClassNcvTiles.GetTilePositionKey(tx, ty, tz);
        if (ClassNcvTiles.NcvTiles.ContainsKey(key)) {
                return ClassNcvTiles.NcvTiles[key];
        }

        ClassNcvTile tile = new ClassNcvTile();

        if (tile.FileOpen(data.dstFile)) {
                ClassNcvTiles.Add(tile);
                return tile;
        }

        return null;
}

		/// <summary>
		/// Wraps DrawTile so that a failure is written to the console and reported as false instead
		/// of propagating.
		/// </summary>
		bool DrawTileData(Graphics g, ClassTileDownloadParameters data, string source)
		{
			try {
				return DrawTile(g, data, source);
			}
			catch (Exception e) {
				Console.WriteLine("FormMarinePlotter.DrawTileData at DrawTile\r\n{0}\r\n{1}", e.Message, e.StackTrace);
			}

			return false;
		}

		/// <summary>
		/// Draws the whole bitmap at the top-left of g at its own pixel size through
		/// imageAttributes; returns false if drawing throws.
		/// </summary>
		bool DrawAttributes(Bitmap bitmap, Graphics g, System.Drawing.Imaging.ImageAttributes imageAttributes)
		{
			try {
				Rectangle rect = Rectangle.Empty;
				rect.X = 0;
				rect.Y = 0;
				rect.Height = bitmap.Height;
				rect.Width = bitmap.Width;

				try {
					g.DrawImage(bitmap, rect, 0, 0, bitmap.Width, bitmap.Height, GraphicsUnit.Pixel, imageAttributes);
				}
				catch (Exception e) {
					ClassErrors.Write("Error0158", "FormMarinePlotter", string.Format(".DrawAttributes ... {0}", e.Message));
					return false;
				}
			}
			catch (Exception e) {
				Console.WriteLine(".DrawAttributes ... {0}", e.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Draws area features from ten display lists in index order, so each later list paints
		/// over earlier ones. An area is drawn only if it is visible, has an item, has a visible
		/// acronym, passes the scamin check, and has an on-screen rectangle.
		/// </summary>
		private void DrawAreas(ClassEncData data, Graphics g)
		{
			try {
				int scale = (int)MP.GetScale();

				for (int j = 0; j < 10; j++) {

					if (bTerminate) return;

					if (data.AreaDisplayList[j].Count > 0) {
						foreach (ClassAreaData area in data.AreaDisplayList[j]) {

							if (bTerminate) return;

							if (!area.visible) continue;
							if (area.item == null) continue;
							if (!ClassObjects.IsVisible(area.item.acronym)) continue;
							if (!ClassDisplay.ValidScale(area.scamin)) continue;
							if (!RectangleVisible(area.Rectangle)) continue;

							string acronym = area.item.acronym;

							// LAKARE, LNDARE and DEPARE areas are drawn at every scale; all others
							// only at scale 9 and above. While SelectedFridRcid is positive, the
							// highlight form replaces the normal draw. This first group has no
							// per-area try, so an exception there ends the remaining lists through
							// the outer catch.
							if (acronym == "LAKARE" || acronym == "LNDARE" || acronym == "DEPARE") {
								if (SelectedFridRcid > 0) {
									area.DrawHighlight(g);
								} else {
									area.Draw(g);
								}
							} else if (scale >= 9) {
								if (SelectedFridRcid > 0) {
									try {
										area.DrawHighlight(g);
									}
									catch (Exception e) {
										ClassErrors.Write("Error0159", "FormMarinePlotter", string.Format(".DrawAreas area.DrawHighlight: {0}\r\n{1}", e.Message, e.StackTrace));
									}
									continue;
								}

								try {
									area.Draw(g);
								}
								catch (Exception e) {
									ClassErrors.Write("Error0160", "FormMarinePlotter", string.Format(".DrawAreas area.Draw: {0}\r\n{1}", e.Message, e.StackTrace));
								}
							}
						}
					}
				}

			}
			catch (Exception e) {
				ClassErrors.Write("Error0161", "FormMarinePlotter", string.Format(".DrawAreas {0}\r\n{1}", e.Message, e.StackTrace));
			}
		}

		/// <summary>
		/// Applies the same filters as DrawAreas except the rectangle test. COALNE lines draw at
		/// every scale and others only at scale 9 and above, highlighted while SelectedFridRcid is
		/// positive. A failed draw is logged without stopping the remaining lines.
		/// </summary>
		private void DrawLines(ClassEncData data, Graphics g)
		{
			try {
				int scale = (int)MP.GetScale();

				foreach (ClassLineData line in data.LineDisplayList) {

					if (bTerminate) return;

					if (!line.visible) continue;
					if (line.item == null) continue;
					if (!ClassObjects.IsVisible(line.item.acronym)) continue;
					if (!ClassDisplay.ValidScale(line.scamin)) continue;

					if (scale >= 9 || line.item.acronym == "COALNE") {
						if (SelectedFridRcid > 0) {
							try {
								line.DrawHighlight(g);
							}
							catch (Exception e) {
								ClassErrors.Write("Error0162", "FormMarinePlotter", string.Format(".DrawLines line.DraHighlight: {0}\r\n{1}", e.Message, e.StackTrace));
							}
							continue;
						}

						try {
							line.Draw(g, data.GetChartName());
						}
						catch (Exception e) {
							ClassErrors.Write("Error0163", "FormMarinePlotter", string.Format(".DrawLines line.Draw: {0}\r\n{1}", e.Message, e.StackTrace));
						}
					}
				}

			}
			catch (Exception e) {
				ClassErrors.Write("Error0164", "FormMarinePlotter", string.Format(".DrawLines {0}\r\n{1}", e.Message, e.StackTrace));
			}
		}
	}
} // namespace

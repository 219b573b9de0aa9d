/*
 * Reads chart objects from binary and text files and reports on chart, tile and folder state for
 * the main plotter form. The point and sounding readers first ask the tile-cache script whether
 * the object is selected at the given level, then parse a tagged binary stream or a
 * space-separated text file into lists built on one shared ClassMcgData per call. Other methods
 * verify NCV tiles with a progress bar and a terminate flag, choose an NCO folder kept in the
 * registry, and pass crash-report consent to App Center. They also marshal image, brightness and
 * coordinate calls onto the UI thread, compare chart update dates, and search loaded ENC data for
 * the object nearest a GPS position.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using Ionic.Zip;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter;
using System.Globalization;
using System.Drawing;

namespace MarinePlotter {
	public partial class FormMarinePlotter : Form {
		#region METHODS - read chart objects

		// get points for the current area and return a list of points
		public List<ClassMcgPoint> GetObjectAcronymPointList(string binFilename, int level) {
			// Returned list: empty when the object is not selected, null when the path has no
			// separator or a read fails with anything other than end of stream.
			List<ClassMcgPoint> list_ClassMcgPoint = new List<ClassMcgPoint>();

			// One data context is shared by every point and node created from this file.
			ClassMcgData classMcgData = new ClassMcgData();
			// The acronym is the file name without folder or extension, e.g. "...\BOYLAT.ncvBin"
			// gives "BOYLAT". A path with no folder separator returns null.
			string acronym = binFilename;
			int index = acronym.LastIndexOf(Path.DirectorySeparatorChar);
			if ( 0 > index) { return null;	}
			acronym = acronym.Substring(index + 1);
			acronym = acronym.Replace(".ncvBin", "");
			// The selection check runs before the file is opened, so an unselected acronym costs
			// no I/O and yields an empty list rather than null.
			if ( !ClassForms.formNcvTileCache.ncvScript.IsObjectSelected(acronym, "P", level)) {
				// User does not want this object
				return list_ClassMcgPoint;
			}

			// FileShare.Read lets other readers keep the file open, and the using block closes the
			// stream on every return inside the try.
			using (BinaryReader reader = new BinaryReader(File.Open(binFilename, FileMode.Open, FileAccess.Read, FileShare.Read))) {
				try {
					// Each record is "Point", a uint object code, "attr", an int count of (uint
					// code, string acronym, string value) triples, "attrEnd", "nodes", an int
					// count of (uint code, double lat, double lon), then "nodesEnd"; strings are
					// BinaryReader length-prefixed.
					for(; ;) {
						string strReadRecordType = reader.ReadString();
						// Any tag other than "Point" ends the loop normally and returns the points
						// collected so far.
						if ( strReadRecordType != "Point") {
							// end of data
							break;
						}
						// Record type is "Point" ... read objec attributes
						uint objectCode = reader.ReadUInt32();
						ClassMcgPoint point = new ClassMcgPoint(classMcgData, objectCode);
						point.acronym = acronym;
						strReadRecordType = reader.ReadString();
						if ( strReadRecordType != "attr") {
							// Compilation error
							ClassErrors.Write("Error0308", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... read expected \"attr\" not {0}\r\nFile: {1}", strReadRecordType, binFilename));
							// The point is dropped, and the next string read is treated as a
							// record tag, so anything but "Point" there ends the loop.
							continue;
						}
						// read attributes
						int attrCount = reader.ReadInt32();
						for ( int i = 0; i < attrCount; i++) {
							try {
								// Errors are caught per attribute, logged, and reading moves on to
								// the next index of attrCount.
								ClassAttribute a = new ClassAttribute();
								a.code = reader.ReadUInt32();
								a.acronym = reader.ReadString();
								a.value = reader.ReadString();
								a.type = ClassAttributes.GetType(a.acronym);
								// The uint code is narrowed to ushort for the key, so code 70000
								// is stored as 4464; a repeated key keeps the first acronym and
								// type and only replaces the value.
								if ( !point.attributes.ContainsKey((ushort)a.code)) {
									point.attributes.Add((ushort)a.code, a);
								} else {
									point.attributes[(ushort)a.code].value = a.value;
								}
							} catch ( Exception e) {
								ClassErrors.Write("Error0310", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... invalid attr code {0}\r\nFile: {1}\r\nError: {2}", strReadRecordType, binFilename, e.Message));
							}
						}
						strReadRecordType = reader.ReadString();
						if ( strReadRecordType != "attrEnd") {
							// Compilation error
							ClassErrors.Write("Error0311", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... read expected \"attrEnd\" not {0}\r\nFile: {1}", strReadRecordType, binFilename));
							continue;
						}
						strReadRecordType = reader.ReadString();
						if ( strReadRecordType != "nodes") {
							// Compilation error
							ClassErrors.Write("Error0312", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... read expected \"nodes\" not {0}\r\nFile: {1}", strReadRecordType, binFilename));
							continue;
						}
						// There is always one point.
						int nodeCount = reader.ReadInt32();
						// Each node read overwrites point.node, so when nodeCount is above one
						// only the last node is kept.
						for ( int i = 0; i < nodeCount; i++) {
							uint nodeCode = reader.ReadUInt32();
							double lat = reader.ReadDouble();
							double lon = reader.ReadDouble();
							ClassMcgNode node = new ClassMcgNode(classMcgData, nodeCode, lat, lon);
							point.node = node;
						}
						strReadRecordType = reader.ReadString();
						if ( strReadRecordType != "nodesEnd") {
							// Compilation error
							ClassErrors.Write("Error0313", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... read expected \"nodeEnd\" not {0}\r\nFile: {1}", strReadRecordType, binFilename));
							continue;
						}
						list_ClassMcgPoint.Add(point);
					}
				} catch( Exception e1) {
					// End of stream counts as the normal end of data; every other exception is
					// logged and the partial list is discarded by returning null.
					if ( e1 is EndOfStreamException) {
						return list_ClassMcgPoint;
					}
					ClassErrors.Write("Error0314", "FormMarinePlotter", string.Format(".GetObjectAcronymPointList ... read error\r\nFile: {0}", binFilename));
					return null;
				}
			}
			return list_ClassMcgPoint;
		}

		// get soundings for the current area and return a list of soundings
		public List<ClassMcgSounding> GetObjectAcronymSoundingList(string binFilename, int level) {
			// Same contract as the point reader: empty when unselected, null for a path without a
			// separator or a non-EOF read error.
			List<ClassMcgSounding> list_ClassMcgSounding = new List<ClassMcgSounding>();

			ClassMcgData classMcgData = new ClassMcgData();
			// The separator index is only tested for presence; the file name itself is not used
			// for the acronym.
			int index = binFilename.LastIndexOf(Path.DirectorySeparatorChar);
			if ( 0 > index) { return null; }
			// Soundings are always checked under the fixed acronym "SOUNDG" with type "S".
			if ( !ClassForms.formNcvTileCache.ncvScript.IsObjectSelected("SOUNDG", "S", level)) {
				// User does not want this object
				return list_ClassMcgSounding;
			}
			using (BinaryReader reader = new BinaryReader(File.Open(binFilename, FileMode.Open, FileAccess.Read, FileShare.Read))) {
				try {
					// Each record is "Sounding", a uint code, double lat, double lon and an int
					// depth in tenths; any other tag ends the loop.
					for(; ; ) {
						 string strReadRecordType = reader.ReadString();
						if (strReadRecordType != "Sounding") {
							// Compile error (or EOF)
							break;
						}
						uint code = reader.ReadUInt32();
						double lat = reader.ReadDouble();
						double lon = reader.ReadDouble();
						// convert depth to meters using one decimal resolution
						float depth = reader.ReadInt32()/10f;
						ClassMcgNode node = new ClassMcgNode(classMcgData, code, lat, lon);
						ClassMcgSounding sounding = new ClassMcgSounding(classMcgData, node, depth);
						sounding.acronym = "SOUNDG";
						list_ClassMcgSounding.Add(sounding);
					}
				} catch( Exception e) {
					// End of stream returns the soundings read so far; other errors log and return
					// null.
					if ( e is EndOfStreamException) {
						return list_ClassMcgSounding;
					}
					ClassErrors.Write("Error0315", "FormMarinePlotter", string.Format(".GetObjectAcronymSoundingList ... read error\r\nFile: {0}", binFilename));
					return null;
				}
			}
			return list_ClassMcgSounding;
		}

		// get soundings for the current area and return a list of soundings
		public List<ClassMcgSounding> GetXyzSoundingList(string xyzFilename, int level) {
			// Reads text lines of "lon lat depth" separated by single spaces, parsed with the
			// invariant culture, so the decimal mark is always '.'.
			List<ClassMcgSounding> list_ClassMcgSounding = new List<ClassMcgSounding>();

			ClassMcgData classMcgData = new ClassMcgData();
			int start, stop;
			double lon, lat;
			float depth;
			int index = xyzFilename.LastIndexOf(Path.DirectorySeparatorChar);
			if ( 0 > index) { return null; }
			if ( !ClassForms.formNcvTileCache.ncvScript.IsObjectSelected("SOUNDG", "S", level)) {
				// User does not want this object
				return list_ClassMcgSounding;
			}
			// The whole file is read into memory; an empty file returns null, unlike an unselected
			// object, which returns an empty list.
			string[] xyzLines = File.ReadAllLines(xyzFilename);
			if ( 0 >= xyzLines.Length) { return null; }
			string subStr;
			foreach ( string line in xyzLines) {
				// Blank or whitespace-only lines are skipped without logging.
				if ( string.IsNullOrWhiteSpace(line)) { continue; }
				// [longitude, latitude, depth]

				// get next longitude ... terminated with space
				stop = line.IndexOf(' ');
				// A line with no space is skipped silently; only parse failures are logged.
				if ( 0 <= stop) {
					subStr = line.Substring(0, stop);
					try {
						// A bad longitude logs Error0316 and skips just this line.
						lon = double.Parse(subStr, CultureInfo.InvariantCulture);
					} catch ( Exception e) {
						ClassErrors.Write("Error0316", "FormMarinePlotter", string.Format(".GetXyzSoundingList ... Invalid lon '{0}', {1}", subStr, e.Message));
continue;
					}

					// get next latitude ... terminated with space
					start = stop + 1;
					// The second space separates latitude from depth; a line with only one space
					// is skipped silently.
					stop = line.IndexOf(' ', start);
					if ( 0 <= stop) {
						subStr = line.Substring(start, stop - start);
						try {
							lat = double.Parse(subStr, CultureInfo.InvariantCulture);
						} catch ( Exception e) {
							ClassErrors.Write("Error0317", "FormMarinePlotter", string.Format(".GetXyzSoundingList ... Invalid lat '{0}', {1}", subStr, e.Message));
							continue;
						}

						// get next depth
						subStr = line.Substring(stop + 1);
						try {
							depth = float.Parse(subStr, CultureInfo.InvariantCulture);
						} catch ( Exception e) {
							ClassErrors.Write("Error0318", "FormMarinePlotter", string.Format(".GetXyzSoundingList ... Invalid depth '{0}', {1}", subStr, e.Message));
							continue;
						}
						// Only depths from -120 to 0 inclusive are kept: "-4.5" becomes a sounding
						// of 4.5 after the sign flip below, while "3" or "-130" is dropped.
						if ( 0 < depth || depth < -120) { continue; }
						try {
							// This node constructor takes no code, unlike the binary readers.
							ClassMcgNode node = new ClassMcgNode(classMcgData, lat, lon);
							ClassMcgSounding sounding = new ClassMcgSounding(classMcgData, node, -depth);
							sounding.acronym = "SOUNDG";
							list_ClassMcgSounding.Add(sounding);
						} catch( Exception e) {
							// Any failure building the node or sounding ends the whole file: null
							// is returned and earlier soundings are lost, unless it is an
							// EndOfStreamException.
							if ( e is EndOfStreamException) {
								return list_ClassMcgSounding;
							}
							ClassErrors.Write("Error0319", "FormMarinePlotter", string.Format(".GetObjectAcronymSoundingList ... read error\r\nFile: {0}", xyzFilename));
							return null;
						}
					}
				}
			}
			return list_ClassMcgSounding;
		}

		// get folder pathname from full pathname
		private string GetFolderFromPathname(string pathname) {
			// Splits on a literal backslash: "C:\a\b.txt" gives "C:\a", and a name with no
			// backslash gives "".
			int index = pathname.LastIndexOf('\\');
			if ( -1 < index) {
				return pathname.Substring(0, index);
			}
			return "";
		}
		#endregion
		#region METHODS - check status of a new or updated chart file

		// validate NCV tiles
		public void NcvVerifyTiles(string folder) {
			// A missing folder is reported before the wait screen is shown, so nothing needs to be
			// hidden on this return.
			if ( !Directory.Exists(folder)) {
				MessageBox.Show(this, "Could not find the folder:\r\n\r\n" + folder, "Could not verify the NCV tile cache files");
				return;
			}
			ShowWait(true, "Loading ncv-file names . . . please wait.", true, true);
			DoPendingEvents();
			// Searches all subfolders; the full list is built before the progress bar can be
			// sized.
			string[] filesNcv = Directory.GetFiles(folder, "*.ncv", SearchOption.AllDirectories);
			if ( 0 == filesNcv.Length) {
				MessageBox.Show(this, "Could not find any ncv-files.", "Could not verify the NCV tile cache files");
				ShowWait(false, "", true, true);
				return;
			}
			int count = 0;
			int error = 0;
			// Called with false before the loop; afterwards the loop stops only when bTerminate is
			// found true after pending UI events have run.
			ShouldTerminate(false);
			ProgressBarSetMaximum( filesNcv.Length);
			foreach ( string file in filesNcv) {
				// count is incremented inside the arguments, so the percentage uses the new value:
				// the 3rd of 8 files shows 300/8 = 37% by integer division.
				ShowWait(true, string.Format("Checking NCV {0} of {1} ... {2}%"
					                                                , ++count, filesNcv.Length
					                                                , (100 * count)/filesNcv.Length), true, true);
				// Stays within the maximum set above, since count never exceeds filesNcv.Length.
				progressBar.Value = count;
				DoPendingEvents();
				// The flag is tested after DoPendingEvents so a cancel click handled there stops
				// the loop before the next file is opened.
				if ( bTerminate) { break; }
				ClassNcvTile ncvTile = new ClassNcvTile();
				// A tile counts as one error if it fails to open or if GetTileZ returns a negative
				// value.
				if ( !ncvTile.FileOpen( file)) {
					++error;
				} else {
					int Z = ncvTile.GetTileZ();
					if ( 0 > Z) {
						++error;
					}
				}
			}
			// Picks one of four summaries from whether the run was terminated and whether any
			// errors were counted.
			if ( bTerminate) {
				if ( 0 < error) {
					MessageBox.Show(this, string.Format("User terminated.\r\n\r\nChecked {0} files of {1}.\r\nFound {2} errors", count, filesNcv.Length, error), "NCV verify ended");
				} else {
					MessageBox.Show(this, string.Format("User terminated.\r\n\r\nChecked {0} files of {1}.\r\nNo errors found.", count, filesNcv.Length), "NCV verify ended");
				}
			} else {
				if ( 0 < error) {
					MessageBox.Show(this, string.Format("Found {0} errors.", error), "NCV valid completed");
				} else {
					MessageBox.Show(this, "No errors found.", "NCV valid completed");
				}
			}
			ShowWait(false, "", true, true);
		}

		// NCO folder methods
		public string GetNewNcoFolder() {
			// Builds a status message about the tile-cache and NCO folders, then offers Yes (use
			// tile-cache\NCO), No (browse) or Cancel; "" means no folder was chosen.
			string tileFolder = ClassRegistry.GetTileCacheFolder(ClassRegistry.GetTileCacheSource());
			string msg;
			if (string.IsNullOrWhiteSpace(tileFolder)) {
				// There is no tile-cache folder
				msg = "The Tile-Cache Folder is undefined.\r\n\r\n";
			} else if (!Directory.Exists(tileFolder)) {
				// The tile-cache folder is not a folder
				msg = string.Format("Could not find the Tile-Cache Folder:\r\n\"{0}\"\r\n\r\n", tileFolder);
			} else {
				// There is a tile-cache folder
				msg = string.Format("The Tile-Cache Folder is:\r\n\"{0}\"\r\n\r\n", tileFolder);
			}
			if (string.IsNullOrWhiteSpace(this.NcoFolder)) {
				// There is no NCO folder
				msg += "The NCO Folder is undefined.\r\n\r\n";
			} else if (!Directory.Exists(this.NcoFolder)) {
				// There is an NCO folder, but it does not exist
				msg += string.Format("Could not find the NCO Folder:\r\n\"{0}\"\r\n\r\n", this.NcoFolder);
			} else {
				// there is an existing NCO folder
				msg += string.Format("The NCO Folder is:\r\n\"{0}\"\r\n\r\n", this.NcoFolder);
			}
			if (!string.IsNullOrWhiteSpace(this.NcoFolder)) {
				// Association is an exact, case-sensitive string match with the tile folder plus
				// "\NCO".
				if (this.NcoFolder == tileFolder + "\\NCO") {
					// There is an NCO folder and it is associated with the tile-cache.
					msg += "The NCO Folder is associated with the Tile-Cache.\r\n\r\n";
				} else {
					// There is an NCO folder but it is not associated with the tile-cache.
					msg += "The NCO Folder is not associated with a Tile-Cache.\r\n\r\n";
				}
			}
			// There is no NCO folder
			if (string.IsNullOrWhiteSpace(this.NcoFolder)) {
				if (Directory.Exists(tileFolder)) {
					// Create the NCO folder using the tile-cache folder
					msg += "Click [Cancel] to stop the NCO folder selection.\r\n";
					msg += "Click [Yes] to create the NCO Folder in the Tile-Cache Folder.\r\n";
				} else {
					// select the tile-cache folder
					msg += "Click [Cancel] to associate the NCO Folder with a tile-cache.\r\n" +
						"Select and display the desired tile-cache,\r\nand then try again.\r\n\r\n";
				}
			} else if (Directory.Exists(this.NcoFolder)) {
				// the NCO folder exists
				msg += "Click [Cancel] to stop the NCO folder selection.\r\n";
				msg += "Click [Yes] to create the NCO Folder in the Tile-Cache Folder.\r\n";
			} else {
				// the NCO folder does not exist
				msg += "Click [Cancel] to associate the NCO Folder with a tile-cache.\r\n" +
					"Select and display the desired tile-cache,\r\nand then try again.\r\n\r\n";
			}
			msg += "Click [No] to browse for a new NCO folder.\r\n\r\n" +
				"If necessary, browse for the NCO Folder location,\r\n" +
				"create the folder and then select it.\r\n";
			// The message text changes with the folder states, but all three buttons are always
			// offered.
			DialogResult dr = MessageBox.Show(this, msg, "Create and select the NCO Folder", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
			switch (dr) {
				case DialogResult.Cancel:
					// Nothing to do
					return "";
				// Yes only requires a non-blank tile folder; the NCO subfolder is created when
				// missing.
				case DialogResult.Yes:
					// use the tile-cache
					if (string.IsNullOrWhiteSpace(tileFolder)) {
						MessageBox.Show(this, "The Tile-Cache Folder is undefined.", "Could not select the NCO Folder.");
						return "";
					}
					// the tile cache folder exists
					string newNcoFolder = tileFolder + "\\NCO";
					if (!Directory.Exists(newNcoFolder)) {
						try {
							Directory.CreateDirectory(newNcoFolder);
						} catch (Exception e) {
							// A creation failure is shown to the user and "" is returned without
							// touching the stored folder.
							MessageBox.Show(this, e.Message, "Could not create the NCO folder");
							return "";
						}
					}
					// Assigning through the NcoFolder property writes the registry and returns the
					// new path.
					return this.NcoFolder = newNcoFolder;
				// Reached for No, the only result left from a Yes/No/Cancel box.
				default:
					// User want to browse for another
					if (string.IsNullOrWhiteSpace(this.folderNcoBrowserDialog.SelectedPath)) {
						this.folderNcoBrowserDialog.SelectedPath = this.NcoFolder;
					}
					if (this.folderNcoBrowserDialog.ShowDialog(this)
						                                == System.Windows.Forms.DialogResult.OK) {
						// User has requested another folder
						return this.NcoFolder = this.folderNcoBrowserDialog.SelectedPath;
					}
					return "";
 			}
 		}

		/// <summary>
		/// No field caches the value; every get reads the registry and every set writes it.
		/// </summary>
		public string NcoFolder {
			get {
				return ClassRegistry.GetNcoFolder();
			}
			set {
				ClassRegistry.SetNcoFolder(value);
			}
		}
		/// <summary>
		/// Read-only view of bDrawNcoArea.
		/// </summary>
		public bool DrawNcoArea {
			get {
				return this.bDrawNcoArea;
			}
		}
		#endregion
		#region METHODS  - Diagnostics

		// This method will be called if there are a new reports for sending, to get user input
		public void GetReportPermission(string reportText) {
			// This is a callback; it may be called on another thread.
			if (this.InvokeRequired) {
				// Synchronize this call w/ the UI thread.
				GetReportPermissionDelegate wrapper = this.GetReportPermission;
				// Invoke blocks until the UI thread has run the call, and the return keeps the
				// dialog from also opening on the calling thread.
				this.Invoke(wrapper, new object[] { reportText });
				return;
			}
			using FormCrashDiagnosticsReport rp = new FormCrashDiagnosticsReport();
			rp.SetReport(reportText);
			DialogResult d = rp.ShowDialog(this);
			// If the dialog is not closed with OK, no confirmation is passed to the SDK at all.
			if ( d == System.Windows.Forms.DialogResult.OK) {
				// Tell SDK to handle error reporting (for ALL errors) based on user confirmation.
				switch (rp.Permission) {
					case FormCrashDiagnosticsReport.REPORT_PERMISSION.Send:
						Crashes.NotifyUserConfirmation(UserConfirmation.Send);
						break;
					case FormCrashDiagnosticsReport.REPORT_PERMISSION.AlwaysSend:
						Crashes.NotifyUserConfirmation(UserConfirmation.AlwaysSend);
						break;
					// Any permission other than Send or AlwaysSend is reported as DontSend.
					default:
						Crashes.NotifyUserConfirmation(UserConfirmation.DontSend);
						break;
				}
			}
			// Reacquire the focus
			this.Activate();
		}
		#endregion
		#region METHODS - chart purpose and catalogue methods
		/// <summary>
		/// Routes the purpose to one of four purpose forms; other chart types are ignored.
		/// </summary>
		public void SetChartPurpose(ChartType chartType, ClassChartPurpose chartPurpose) {
			switch ( chartType) {
			case ChartType.ENC:
				this.formEncPurpose.ChartPurpose = chartPurpose;
				break;
			case ChartType.MCG:
				this.formMcgPurpose.ChartPurpose = chartPurpose;
				break;
			case ChartType.RNC:
				this.formRncPurpose.ChartPurpose = chartPurpose;
				break;
			case ChartType.IMG:
				this.formImgPurpose.ChartPurpose = chartPurpose;
				break;
			default:
				break;
			}
		}
		/// <summary>
		/// Returns null for any chart type outside the four handled ones.
		/// </summary>
		public ClassChartPurpose GetChartPurpose(ChartType chartType) {
			switch ( chartType) {
			case ChartType.ENC:
				return this.formEncPurpose.ChartPurpose;
			case ChartType.MCG:
				return this.formMcgPurpose.ChartPurpose;
			case ChartType.RNC:
				return this.formRncPurpose.ChartPurpose;
			case ChartType.IMG:
				return this.formImgPurpose.ChartPurpose;
			default:
				return null;
			}
		}
		/// <summary>
		/// Every chart type, listed or not, returns false.
		/// </summary>
		public bool CatalogueExists(ChartType  type) {
			switch (type) {
				case ChartType.ENC:
				case ChartType.IMG:
				case ChartType.MCG:
				case ChartType.RNC:
					return false;
				default:
					return false;
			}
		}
		#endregion
		#region METHODS  - general FormMarinePlotter methods

		// get latest events from the system, so the UI is responsive
		public void DoPendingEvents() {
			// Application.DoEvents runs queued window messages, such as a cancel click during a
			// long loop; any exception is only written to the console.
			try {
				Application.DoEvents();
			} catch(Exception e) {
				Console.WriteLine( "DoEvents {0}\r\n{1}", e.Message, e.StackTrace);
			}
		}
		/// <summary>
		/// Takes the text after the first '=', so "v=123" gives "123"; without '=' nothing changes.
		/// The value is not checked as a number or saved, unlike SetGoogleMapsTileVersion.
		/// </summary>
		public void CheckGoogleMapsTileVersion(string version) {
			if (!string.IsNullOrWhiteSpace(version)) {
				int index = version.IndexOf('=');
				if (0 > index) {
					// The proposed version does not have '='
				} else {
					version = version.Substring(index + 1);
					// The box turns green only when the shown text actually changes.
					if (this.plotGoogleMapsTileVersion.Text != version) {
						// The proposed tileVersion is different
						this.plotGoogleMapsTileVersion.Text = version;
						plotGoogleMapsTileVersion.BackColor = System.Drawing.Color.LightGreen;
					}
				}
			}
		}
		/// <summary>
		/// Returns -1 when the settings value is not an integer.
		/// </summary>
		public int GetTileVersion() {
			int tileVersion;
			if (!int.TryParse(this.formSettings.GoogleMapsTileVersion, out tileVersion)) {
				return -1;
			}
			return tileVersion;
		}
		/// <summary>
		/// Accepts either "name=value" or a bare value; "v=0123" is normalised to "123" by the
		/// parse and format below.
		/// </summary>
		public void SetGoogleMapsTileVersion(string version) {
			if (!string.IsNullOrWhiteSpace(version)) {
				int index = version.IndexOf('=');
				if (0 > index) {
					// The proposed version does not have '='
				} else {
					version = version.Substring(index + 1);
				}
				int newTileVersion;
				// Zero and positive integers are accepted; "-5" or "abc" logs Error0329 and
				// changes nothing.
				if (int.TryParse(version, out newTileVersion) && -1 < newTileVersion) {
					// The proposed tileVersion is acceptable
					FormMarinePlotter.GoogleMapsTileVersion = version = string.Format("{0}", newTileVersion);
					plotGoogleMapsTileVersion.Text = version;
					this.formSettings.GoogleMapsTileVersion = version;
					ClassForms.formTileCacheManager.UpdateTileVersion(version);
					this.formSettings.GoogleMapsTileVersionDate = DateTime.UtcNow;
					plotGoogleMapsTileVersion.BackColor = System.Drawing.Color.LightGreen;
				} else {
					ClassErrors.Write("Error0329", "FormMarinePlotter", ".SetGoogleMapsTileVersion: Invalid '" + version + "'.");
				}
			}
		}
		public void SetTileProcessingCount(string text) {
			this.ShowWait(true, text, true, true);
		}
		public void SetImage(System.Drawing.Bitmap bitmap, bool clone = true) {
			// From a worker thread the call is re-sent synchronously to the UI thread; failures in
			// either layer are logged, not rethrown.
			if (this.plot.InvokeRequired) {
				try {
					// Synchronize this call w/ the UI thread.
					SetImageDelegate method = new SetImageDelegate(this.SetImage);
					try {
						this.Invoke(method, new object[] { bitmap, clone });
					} catch (Exception err) {
						ClassErrors.Write("Error0320", "FormMarinePlotter"
							, string.Format(".SetImage: Invoke failed ... {0}\r\n{1}", err.Message, err.StackTrace));
					}
				} catch (Exception err) {
					ClassErrors.Write("Error0321", "FormMarinePlotter"
						, string.Format(".SetImage Invoke: {0}\r\n{1}", err.Message, err.StackTrace));
				}
			} else {
				// A call arriving while an earlier one is still in this branch returns at once and
				// leaves the flag set.
				if (this.bSetImageBusy) {
					return;
				}
				this.bSetImageBusy = true;
				// A null bitmap clears the plot; the old image is disposed only when ClassBitmaps
				// marks it as neither master nor overlay, and those two kinds are left undisposed.
				if (null == bitmap) {
					if (null != this.plot.Image) {
						// remove the reference to the old image
						if (!ClassBitmaps.IsBitmapMaster((Bitmap)this.plot.Image)) {
							if (!ClassBitmaps.IsBitmapOverlay((Bitmap)this.plot.Image)) {
								this.plot.Image.Dispose();
							}
						}
						this.plot.Image = null;
					}
				} else if (this.plot.Image == bitmap) {
					// prevent being called with the same image again
					try {
						this.plot.Refresh();
					} catch (Exception err) {
						ClassErrors.Write("Error0322", "FormMarinePlotter"
							, string.Format(".SetImage plot.Refresh failed ... {0}\r\n{1}", err.Message, err.StackTrace));
					}
				} else {
					try {
						// remove the reference to the old image
						if (null != this.plot.Image) {
							if (!ClassBitmaps.IsBitmapMaster((Bitmap)this.plot.Image)) {
								if (!ClassBitmaps.IsBitmapOverlay((Bitmap)this.plot.Image)) {
									this.plot.Image.Dispose();
								}
							}
						}
						// set the Tile's Image
						if (clone) {
							try {
								this.plot.Image = new System.Drawing.Bitmap(bitmap);
							} catch (Exception e) {
								ClassErrors.Write("Error0323", "FormMarinePlotter", string.Format(".SetImage plot.Image ... {0}W, {1}H {2}", bitmap.Width, bitmap.Height, e.Message));
							}
						} else {
							try {
								this.plot.Image = bitmap;
							} catch (Exception e) {
								ClassErrors.Write("Error0324", "FormMarinePlotter", string.Format(".SetImage plot.Image ... {0}W, {1}H {2}\r\n{3}", bitmap.Width, bitmap.Height, e.Message, e.StackTrace));
							}
						}
					} catch (Exception e) {
						ClassErrors.Write("Error0325", "FormMarinePlotter", string.Format(".SetImage plot.Image ... {0}W, {1}H {2}\r\n{3}", bitmap.Width, bitmap.Height, e.Message, e.StackTrace));
					}
				}
			}
			bSetImageBusy = false;
		}

		public string GetBrightness() {
			string result;
			// On another thread the call is invoked synchronously and its result returned; if
			// Invoke throws, it logs and reads the control directly on the calling thread.
			if ( this.plotButtons.InvokeRequired) {
				// This is a callback; it is called by the client (thread), on this forms thread.
				GetBrightnessDelegate method = new GetBrightnessDelegate(this.GetBrightness);
				try {
					return (string) this.Invoke(method);
				} catch (Exception err) {
					ClassErrors.Write("Error0326", "FormMarinePlotter", string.Format(".GetBrightness: Invoke failed ... {0}", err.Message));
				}
			}
			// "Day" is kept only if the cast throws; a null SelectedItem casts to null without an
			// exception and is returned as null.
			result = "Day";
			try {
				result = (string) this.plotBrightness.SelectedItem;
			} catch ( Exception e) {
				ClassErrors.Write("Error0327", "FormMarinePlotter", string.Format(".GetBrightness\r\n{0}", e));
			}
			return result;
		}
		public bool ThisIsClient(string valueName) {
			// When a client instance exists, it writes a console note naming the registry value
			// and returns true.
			if ( this.classSingleInstanceClient.Exists()) {
				Console.WriteLine("The MarinePlotter COPY cannot change the System Registry value for:\r\n\r\n" + valueName);
				return true;
			}
			return false;
		}
		public bool ThisIsClient() {
			return this.classSingleInstanceClient.Exists();
		}
		public bool ThisIsHost() {
			// A missing host object or an exception from Exists both count as not being the host.
			if ( null == this.classSingleInstanceHost) {
				return false;
			}
			try {
				return this.classSingleInstanceHost.Exists();
			} catch (Exception) {
				return false;
			}
		}
		public bool ShuttingDown {
			get {
				// True when either the system shutdown flag or the form's own shutdown flag is
				// set.
				return (bSystemShutDown || bShuttingDown);
			}
		}
		public void DisplayCoordinate(string lat, string lon) {
			// BeginInvoke queues the update and returns at once, unlike GetBrightness, which waits
			// for the UI thread.
			if (this.plotInfoBar.InvokeRequired) {
				// This is a callback; it is called by the client (thread), on this forms thread.
				DisplayCoordinateDelegate method = new DisplayCoordinateDelegate(this.DisplayCoordinate);
				try {
					this.BeginInvoke(method, new object[] { lat, lon });
				} catch (Exception err) {
					ClassErrors.Write("Error0328", "FormMarinePlotter", string.Format(".DisplayCoordinate: Invoke failed ... {0}", err.Message));
				}
				return;
			}
			this.plotLatitude.Text = lat;
			this.plotLongitude.Text = lon;
		}
		public string GetChartUpdateStatus(string pathname, string chart, string uadt, string isdt) {
			// Results are "eFolder", "null", "errors", "UPDATE" or "okay"; the chart state is
			// reset and the wait screen hidden first.
			this.chartState = ChartState.None;
			ShowWait(false, "", true, true);
			string encRootFolder = ClassRegistry.GetEncRootFolder();
			if ( !Directory.Exists( encRootFolder)) {
				return "eFolder";
			}
			string isCatalog = string.Format("Compare chart {0} with update data", chart);
			// The loaded chart is deleted before every later return, so no comparison leaves it
			// open.
			ClassEncData encData = CompareFileOpen(pathname, isCatalog);
			if (encData == null) {
				return "null";
			}
			string displayName = encData.GetChartName();
			// Any logged error, not only one from this load, makes the result "errors".
			if (ClassErrors.HasErrors()) {
				encData.DeleteChart();
				return "errors";
			}
			// The chart's own update date is compared with the supplied one after '-' and '/' are
			// removed, so "yyyy-mm-dd" becomes "yyyymmdd"; both must use the same digit layout for
			// CompareTo to order them.
			string srcDate = encData.s57Data.DSID.uadt;
			uadt = uadt.Replace("-", "");
			isdt = isdt.Replace("-", "");
			uadt = uadt.Replace("/", "");
			isdt = isdt.Replace("/", "");
			encData.DeleteChart();
			// "UPDATE" when the chart's date sorts before the supplied one; isdt is only printed.
			if (srcDate.CompareTo(uadt) < 0) {
				Console.WriteLine("{0} uadt {1} < {2} {3}", displayName, srcDate, uadt, isdt);
				return "UPDATE";
			}
			return "okay";
		}
		/// <summary>
		/// Compares the supplied edition or notice date with the file's version data and returns
		/// "UPDATE" when the supplied one sorts higher; a null version gives "null", and other
		/// modes give "okay".
		/// </summary>
		public string GetRncUpdateStatus(string pathname, FormRncUpdateMethodXML.CompareMode mode, string cedd, string ntmd) {
			ClassRncVersion rncVersion;
			rncVersion = ClassRNC.GetVersionData(pathname);
			if (null == rncVersion) {
				return "null";
			}
			if (mode == FormRncUpdateMethodXML.CompareMode.CED) {
				string cedd1 = rncVersion.cedd;
				if (cedd.CompareTo(cedd1) > 0) {
					// source date is > than destination ... get info for console
					string chart = GetChartName(pathname);
					Console.WriteLine("chart {0} cedd {1} > {2}", chart , cedd, cedd1);
					return "UPDATE";
				}
			} else if (mode == FormRncUpdateMethodXML.CompareMode.NTM) {
				string ntmd1 = rncVersion.ntmd;
				if (ntmd.CompareTo(ntmd1) > 0) {
					// source date is > than destination ... get info for console
					string chart = GetChartName(pathname);
					Console.WriteLine("chart {0} ntmn {1} > {2}", chart , ntmd, ntmd1);
					return "UPDATE";
				}
			}
			return "okay";

		}

		/// <summary>
		/// distance is both input and output: only objects closer than the value passed in replace
		/// it, so double.MaxValue lets any object win. Returns the acronym as name with its
		/// position, "" at 0,0 when nothing is closer, or null when terminated.
		/// </summary>
		public ClassAisVesselData GetMinimumDistantObject(double gpsLat, double gpsLon, ref double distance) {
			double obj_lat =  0, obj_lon =  0;
			string obj_acronym = "";
			double d;
			foreach (ClassEncData encData in ClassENC.EncList) {
				// LNDARE ... get closest point (not area center)
				for ( int priority = 0; priority < 10; priority++) {
					foreach (ClassAreaData area in encData.AreaDisplayList[priority]) {
						if (this.bTerminate) { return null; }
						if ( area.item.acronym != "LNDARE") { continue; }
						d = double.MaxValue;
						foreach ( ClassCoordinate vertex in area.areaVector.List) {
							if (this.bTerminate) { return null; }
							try {
								// Distances from GetDistance are scaled by 1000 before comparison.
								d = Math.Abs(1000d * ClassMercatorProjection.GetDistance(vertex.lat, vertex.lon, gpsLat, gpsLon));
							} catch (Exception e) {
								Console.WriteLine(@".GetMinimumDistanceObject ... {0}", e.Message);
								// A failed distance abandons the remaining vertices of this area
								// only.
								break;
							}
							if ( d < distance) {
								obj_acronym = area.item.acronym;
								distance = d;
								obj_lat = vertex.lat;
								obj_lon = vertex.lon;
							}
						}
					}
				}
				// get closest intercept on LineList
				foreach ( ClassLineData lineData in encData.LineDisplayList) {
					if (this.bTerminate) { return null; }
					if ( lineData.item.acronym == "BRIDGE"
						 || lineData.item.acronym == "CRANES"
						 || lineData.item.acronym == "CONVYR"
						 || lineData.item.acronym == "CBLOHD"
						 || lineData.item.acronym == "PIPOHD") {
						// get min distance from gpsLat, gpsLon to line
						// and the line's closest point to the intercept
						d = double.MaxValue;
						float interceptDistance;
						ClassCoordinate c0, c1;
						// Segments run over consecutive vertex pairs (0,1), (1,2) and so on.
						ClassCoordinate c1Prev = lineData.lineVector.List[0];
						ClassCoordinate intercept = new ClassCoordinate();
						for ( int i = 1; i < lineData.lineVector.List.Count; i++) {
							c0 = c1Prev;
							// The intercept is reset to NaN before each segment so no earlier
							// result carries over.
							intercept.lat = double.NaN;
							intercept.lon = double.NaN;
							c1 = lineData.lineVector.List[i];
							c1Prev = c1;
							// Only segments for which an intercept is found compete for the
							// minimum.
							if ( ClassMercatorProjection.PointToSegmentIntercept(gpsLon, gpsLat, c0.lon, c0.lat, c1.lon, c1.lat, ref intercept.lon, ref intercept.lat)) {
								// get interceptDistance
								interceptDistance = 1000f * (float) ClassMercatorProjection.GetDistance(gpsLat, gpsLon, intercept.lat, intercept.lon);
								if ( distance > interceptDistance) {
									obj_acronym = lineData.item.acronym;
									distance = interceptDistance;
									obj_lat = intercept.lat;
									obj_lon = intercept.lon;
								}
							}
						}
					}
				}
				// any other Point objects > brow
				// BCNCAR, BCNISD, BCNLAT, BCNSAW, BCNSPP COULD BE on land when ATTRIBUTES missing 
				// BOYCAR, BOYINB, BOYISD, BOYLAT 
				// HULKES, LITFLT, LITVES, MORFAC, OBSTRN 
				// OFSPLF, OILBAR, PILPNT, PILBOP, PONTON, PYLONS 
				// RADRFL, RETRFL, RTPBCN, UWTROC, WRECKS
				d = double.MaxValue;
				foreach (ClassPointData pointData in encData.PointDisplayList) {
					if (this.bTerminate) { return null; }
					// Contains matches any acronym holding "BCN" or "BOY", such as BCNLAT, BOYCAR
					// and RTPBCN.
					if ( pointData.item.acronym.Contains("BCN")
						 || pointData.item.acronym.Contains("BOY")
						 || pointData.item.acronym == "HULKES"
						 || pointData.item.acronym == "LITFLT"
						 || pointData.item.acronym == "LITVES"
						 || pointData.item.acronym == "MORFAC"
						 || pointData.item.acronym == "OBSTRN"
						 || pointData.item.acronym == "OFSPLF"
						 || pointData.item.acronym == "OILBAR"
						 || pointData.item.acronym == "PILPNT"
						 || pointData.item.acronym == "PILBOP"
						 || pointData.item.acronym == "PONTON"
						 || pointData.item.acronym == "PYLONS"
						 || pointData.item.acronym == "RADRFL"
						 || pointData.item.acronym == "RTPBCN"
						 || pointData.item.acronym == "RETRFL"
						 || pointData.item.acronym == "UWTROC"
						 || pointData.item.acronym == "WRECKS") {
						// get min distance from gpsLat, gpsLon
						try {
							d = Math.Abs(1000d * ClassMercatorProjection.GetDistance(pointData.lat, pointData.lon, gpsLat, gpsLon));
						} catch (Exception e) {
							Console.WriteLine(@".GetMinimumDistanceObject ... {0}", e.Message);
							// A failed distance ends the whole point scan for this chart.
							break;
						}
						if ( d < distance) {
							obj_acronym = pointData.item.acronym;
							distance = d;
							obj_lat = pointData.lat;
							obj_lon = pointData.lon;
						}
					}
				}
			}
			// Only the acronym and position of the winner are returned, packed into a vessel
			// record.
			return new ClassAisVesselData() { name = obj_acronym, lat = obj_lat, lon = obj_lon };
		}
		#endregion
	}
}

/*
 * Records the vessel's path as a list of segments of points, draws it on the plot, and keeps it
 * between runs in an XML file in the data folder. Append takes each new position and, while the
 * reported course holds, moves the last point instead of adding one. Real additions go to
 * AppendPoint, which caps both the points per segment and the number of segments. Append,
 * DrawSegmentEnd, DrawSegments, GetRectangle and the file load and save lock currentTrack, so they
 * do not change the lists under one another. The static segment field is the one that receives new
 * points.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Drawing;

namespace MarinePlotter
{
	public static class ClassTrack
	{
		/// <summary>
		/// One pen is shared by the drawing methods. Its color is reset to PSTRK before each draw
		/// unless SetColor has chosen a color.
		/// </summary>
		private static readonly Pen pen = new Pen(ClassColors.Colors.GetColor("CHWHT"), 1F);
		private static readonly ClassVector vector = new ClassVector();
		private static bool bUseDefaultPen = true;
		/// <summary>
		/// 361 lies outside the 0 to 359 course range and marks that no course has been seen yet in
		/// the current segment. CreateSegment resets it to this value.
		/// </summary>
		static int priorCOG = 361;

		public static ClassSegments currentTrack = new ClassSegments ();
		public static ClassSegment segment = null;

		/// <summary>
		/// Limits applied by AppendPoint. A segment that reaches maxPoints is closed and a new one
		/// begun, and once the list holds more than maxSegments segments the oldest is dropped.
		/// </summary>
		public static decimal maxSegments = 100;
		public static decimal maxPoints = 1000;

		public static bool BEnabled = true;

		static readonly List<ClassCoordinate> shortLine = new List<ClassCoordinate> ();

		/// <summary>
		/// A new segment is added only when the current one already has points, so repeated calls
		/// do not pile up empty segments. An empty current segment is reused, and is put back in
		/// the list when Clear emptied the list while this field still pointed at it.
		/// </summary>
		public static void CreateSegment()
		{
			priorCOG = 361;
			lock (currentTrack) {
				if (segment == null) {
					currentTrack.segments.Add (segment = new ClassSegment ());
				} else {
					if (segment.points.Count > 0) {
						currentTrack.segments.Add (segment = new ClassSegment ());					
					} else
						if (currentTrack.segments.Count == 0) {
							currentTrack.segments.Add (segment);
						}
				}
			}
		}

		public static int GetSegmentCount()
		{
			return currentTrack.segments.Count;
		}

		public static int GetCurrentPointCount()
		{
			if (segment == null) {
				return 0;
			}
			return segment.points.Count;
		}

		public static int GetTotalPointCount()
		{
			int count = 0;
			lock (currentTrack) {
			foreach (var segment in currentTrack.segments) {
				count += segment.points.Count;
			}
			}
			return count;
		}

		public static void Append(double lat, double lon)
		{
			if (!BEnabled) {
				return;
			}
			lock (currentTrack) {
					if (currentTrack.segments.Count == 0) {
						CreateSegment ();
					}
					if (segment.points.Count > 0) {
						ClassCoordinate previousPoint = segment.points [segment.points.Count - 1];
						if (priorCOG == 361) {
							priorCOG = (int)(ClassGPS.GetCOG ());
						} else {
						int cog = (int)(ClassGPS.GetCOG ());
							// When the two headings straddle north, the prior course is shifted by
							// a full turn so the difference is taken the short way round. For
							// example, a prior course of 355 and a new one of 3 give a prior of -5
							// and a difference of 8, not 352.
							if (cog > 350 && priorCOG < 10) {
								priorCOG += 360;
							} else
							if (cog < 10 && priorCOG > 350) {
								priorCOG -= 360;
							}
							int difference = Math.Abs (priorCOG - cog);
							priorCOG = cog;
							// On the same whole-degree course, the last point is moved to the new
							// position instead of a point being added, so a straight run keeps
							// only its two ends. The settings form is not updated on this path.
							if (difference < 1) {
								// don't change the course
								previousPoint.lat = lat;
								previousPoint.lon = lon;
								return;
							}
					}
				}
				AppendPoint (lat, lon);
				ClassForms.formVesselSettings.UpdateTrackInformation ();
			}
		}

		public static void DrawSegmentEnd(Graphics g)
		{
			if (segment == null) {
				return;
			}
			// Locks currentTrack, as Append and DrawSegments do.
			lock (currentTrack) {
				if (segment.points.Count < 2) {
					return; // don't draw a line to a single point
				}
				int i = segment.points.Count-1;
				PointF pt0 = ClassForms.formMarinePlotter.GetGraphicPoint (segment.points [i-1]);
				PointF drawTo = ClassForms.formMarinePlotter.GetGraphicPoint (segment.points [i]);
				if (bUseDefaultPen) {
					pen.Color = ClassColors.Colors.GetColor ("PSTRK");
				}
				g.DrawLine (pen, pt0, drawTo);
			}
		}


		public static void DrawSegments(Graphics g)
		{
			lock (currentTrack)
			{
				if (bUseDefaultPen)
				{
					pen.Color = ClassColors.Colors.GetColor ("PSTRK");
				}
				Rectangle R = ClassForms.formMarinePlotter.plot.ClientRectangle;
				foreach (var cs in currentTrack.segments) {
					if (cs.points.Count >= 2) {
						ClassCoordinate p;
						int i = 0;
						p = cs.points [i];
						PointF pt1 = ClassForms.formMarinePlotter.GetGraphicPoint (p);
						i++;
						for (; i < cs.points.Count; i++) {
							p = cs.points [i];
							PointF pt2 = ClassForms.formMarinePlotter.GetGraphicPoint (p);
							// A line whose ends both fall outside the plot's client area is
							// skipped, but the start still moves so the next line begins at this
							// point.
							if (!R.Contains ((int)pt1.X, (int)pt1.Y) && !R.Contains ((int)pt2.X, (int)pt2.Y)) {
								pt1 = pt2;
								continue; // both points are off the screen
							}
							if (pt1.Equals (pt2)) {
								continue; // both points represent the same pixel
							}
							// one of the ends is on the screen
							if ((pt1.X != pt2.X) || (pt1.Y != pt2.Y)) {
								try {
									g.DrawLine (pen, pt1, pt2);
								}
								catch (Exception ex) {
									// A drawing failure is logged once and ends the drawing of the
									// whole track for this paint, not just of this segment.
									ClassErrors.Write ("Error0807", "ClassTrack", string.Format (".DrawSegments... DrawLine\r\n{0}", ex.Message));
									return;
								}
								pt1 = pt2;
							}
						}
					}						
				}
			}
		}

		public static void SetColor(Color color)
		{
			bUseDefaultPen = false;
			pen.Color = color;
		}

		/// <summary>
		/// Draws only between the first two projected points of shortLine, and draws nothing when
		/// fewer than two come back. Unlike the other drawing methods it takes no lock.
		/// </summary>
		public static void DrawLine(Graphics g)
		{
			if (shortLine.Count == 0) {
				return;
			}
			PointF[] pts = vector.GetGraphicPoints (shortLine);
			if (pts == null || pts.Length < 2) {
				return;
			}
			if (bUseDefaultPen) {
				pen.Color = ClassColors.Colors.GetColor ("PSTRK");
			}
			g.DrawLine (pen, pts [0], pts [1]);
		}

		public static void SetWidth(int value)
		{
			pen.Width = value;
		}


		public static void UseDefaultPen()
		{
			bUseDefaultPen = true;
		}

		/// <summary>
		/// With all set to false, only the oldest segment is dropped, but a track of just one
		/// segment is cleared whole. The segment field still refers to the current segment after a
		/// full clear. The next Append therefore finds the list empty, and CreateSegment puts that
		/// same, now empty, segment back.
		/// </summary>
		public static void Clear(bool all)
		{
			lock (currentTrack) {
				if (currentTrack.segments.Count == 1) {
					all = true;
				}
				if (all) {
					foreach (var segment in currentTrack.segments) {
						segment.points.Clear ();
					}
					currentTrack.segments.Clear ();
				} else {
					if (currentTrack.segments.Count > 0) {
						currentTrack.segments.RemoveAt (0);
					}
				}
			}
			ClassForms.formVesselSettings.UpdateTrackInformation ();
		}

		public static void Load()
		{
			string strpath = ClassRegistry.GetMarinePlotterDataFolder ();
			if (string.IsNullOrWhiteSpace (strpath)) {
				return;
			}
			if (Directory.Exists (strpath)) {
				// The file is always named Vessel.track in the data folder. Nothing is loaded when
				// the folder setting is blank or when the folder or the file is missing.
				string file = strpath + "\\Vessel.track";
				if (File.Exists (file)) {
					Load (file);
				}
			}
		}

		public static void Save()
		{
			string strpath = ClassRegistry.GetMarinePlotterDataFolder ();
			if (string.IsNullOrWhiteSpace (strpath)) {
				return;
			}
			if (!Directory.Exists (strpath)) {
				return;
			}
			string path = strpath + "\\Vessel.track";
			// The old file is deleted first. A failed delete is only logged, and the write is
			// still attempted.
			if (File.Exists (path)) {
				try {
					File.Delete (path);
				} catch (Exception ex) {
					ClassErrors.Write ("Error0808", "ClassTrack", string.Format (".Save ... could not delete the existing track file.\r\n{0}\r\n{1}", path, ex.Message));
				}
			}
			Save (path);
		}

		private static void Load(string pathname)
		{
			XmlReaderSettings settings = new XmlReaderSettings ();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;

			try {
				using(XmlReader reader = XmlReader.Create (pathname, settings))
				{
					bool bStart = false;
					lock (currentTrack) {
						// search for the VesselTrack record
						currentTrack.segments.Clear ();
						while (reader.Read ()) {
							if (reader.IsStartElement ()) {
								if (reader.Name == "VesselTrack") {
									bStart = true;
									break;
								}
							}
						}
						// Such a file is deleted so that the next Save starts a fresh one.
						if (!bStart) {
							ClassErrors.Write ("Error0809", "ClassTrack", ".Load ... Creating a new vessel track file. The data from an earlier version not loaded or the file is not valid:\r\nFile: " + pathname);
							try {
								File.Delete (pathname);
							} catch (Exception ex) {
								ClassErrors.Write ("Error0810", "ClassTrack", string.Format(".Load ... {0}\r\nFile: {1}",ex.Message,pathname));
							}
							return;
						}
						while (reader.Read ()) {
							if (reader.IsStartElement ()) {
								if (reader.Name == "VesselTrack") {
									// no ation needed
								} else 
									if (reader.Name == "segment") {
										// start a new segment
										CreateSegment();
									} else
										if (reader.Name == "point") {
											// add to the current visble track
											if (reader.HasAttributes) {
												// Each coordinate starts as NaN and stays NaN when
												// its attribute is missing or fails to parse. The
												// point is then skipped rather than stored at a
												// wrong position.
												string strValue;
												double lat = double.NaN;
												double lon = double.NaN;
												while (reader.MoveToNextAttribute ()) {
													if (reader.Name == "lat") {
														strValue = reader.Value;
														try
														{
															lat = double.Parse (strValue, CultureInfo.InvariantCulture);
														}
														catch(Exception ex)
														{
															ClassErrors.Write("Error0811","ClassTrack",string.Format(".Load ... invalid lat [{0}]\r\n{1}",strValue,ex.Message));
														}
													}
													else
													if (reader.Name == "lon") {
														strValue = reader.Value;
														try
														{
															lon = double.Parse (strValue, CultureInfo.InvariantCulture);
														}
														catch(Exception ex)
														{
															ClassErrors.Write("Error0812","ClassTrack",string.Format(".Load ... invalid lon [{0}]\r\n{1}",strValue,ex.Message));
														}
													}
												}
												// Moves back from the attributes to the element so
												// that the next Read continues with the following
												// node.
												reader.MoveToElement ();
												if (!lat.Equals(double.NaN) && !lon.Equals(double.NaN)) {
														// AppendPoint is used here instead of Append. Loaded
														// points are therefore taken as they are, with no
														// course check and no settings-form update, while
														// the per-segment and segment-count limits still
														// apply.
														AppendPoint (lat, lon);
													}
												}
											}
									}
							}
						}
					}
				}
			catch(Exception ex)
			{
				ClassErrors.Write("Error0813","ClassTrack",string.Format(".Load ... Could not open the track file\r\n{0}\r\n{1}",pathname,ex.Message));
			}
		}

		private static void Save(string pathname)
		{
			XmlWriter writer;
			XmlWriterSettings settings;

			settings = new XmlWriterSettings ();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IndentChars = "  ";
			settings.Indent = true;
			try
			{
				writer = XmlWriter.Create(pathname,settings);
			}
			catch(Exception ex) {
				ClassErrors.Write ("Error0814", "ClassTrack", string.Format (".Save ... Could not save the track {0}\r\n{1}", pathname, ex.Message));
				return;
			}

			try
			{
				lock (currentTrack) {
						writer.WriteStartElement ("VesselTrack");
						foreach (var segment in currentTrack.segments) {
							writer.WriteStartElement ("segment");
							foreach (var point in segment.points) {
							// Points with a NaN coordinate are left out of the file and noted on
							// the console only.
							if ((double.IsNaN (point.lon) || (double.IsNaN (point.lat)))) {
								Console.WriteLine ("ClassTrack.Save ... encountered NaN in (lat,lon)");
							} else {
								writer.WriteStartElement ("point");
								// Six decimals in invariant culture let the file read back the
								// same in any locale. At that precision a latitude is kept to
								// about a decimetre.
								writer.WriteAttributeString ("lat", point.lat.ToString ("F6", CultureInfo.InvariantCulture));
								writer.WriteAttributeString ("lon", point.lon.ToString ("F6", CultureInfo.InvariantCulture));
								writer.WriteEndElement ();
							}
						}
						writer.WriteEndElement ();
						writer.Flush ();
					}
					writer.WriteEndElement ();
				}
			}
			catch(Exception ex)
			{
				ClassErrors.Write("Error0815","ClassTrack",string.Format(".Save ... write failed\r\n{0}",ex.Message));
			}
			writer.Close();
		}

		/// <summary>
		/// Expects the segment field to be set and the caller to hold the lock on currentTrack, as
		/// Append and Load do. The repeat check runs only once the segment has two points: with
		/// points A and B stored, a new B is dropped. A point that brings the count to maxPoints
		/// (1000 by default) starts a new, empty segment at once.
		/// </summary>
		private static void AppendPoint(double lat, double lon)
		{
			int i = segment.points.Count;
			if (i > 1) {
				if ((lat == segment.points [i - 1].lat) && (lon == segment.points [i - 1].lon)) {
					return; // don't add consecutive redundant records
				}
			}
			ClassCoordinate c = new ClassCoordinate (lat, lon);
			segment.points.Add (c);
			if (segment.points.Count >= maxPoints) {
				CreateSegment ();
			}
			if (currentTrack.segments.Count > maxSegments) {
				currentTrack.segments.RemoveAt (0);
			}
		}

		public static ClassRectangleLatLon GetRectangle()
		{
			if (currentTrack.segments.Count == 0) {
				return null;
			}
			double maxLat = double.MinValue;
			double minLat = double.MaxValue;
			double maxLon = double.MinValue;
			double minLon = double.MaxValue;
			ClassRectangleLatLon r;
			lock (currentTrack) {
			foreach (var th in currentTrack.segments) {
				foreach (ClassCoordinate coord in th.points) {
					if (maxLat < coord.lat) {
						maxLat = coord.lat;
					}
					if (minLat > coord.lat) {
						minLat = coord.lat;
					}
					if (minLon > coord.lon) {
						minLon = coord.lon;
					}
					if (maxLon < coord.lon) {
						maxLon = coord.lon;
					}
				}
			}
			}
			// A track that spans no latitude or longitude is widened by 0.00001 degrees each way
			// so the rectangle has size. For example, every point at 45.0 gives a range of
			// 44.99999 to 45.00001.
			if (maxLat == minLat) {
				maxLat += 0.00001;
				minLat -= 0.00001;
			}
			if (maxLon == minLon) {
				maxLon += 0.00001;
				minLon -= 0.00001;
			}
			r = new ClassRectangleLatLon (maxLat, minLon, minLat, maxLon, "");
			if (r.Valid ()) {
				return r;
			}
			ClassErrors.Write ("Error2240", "ClassMcgBoundary", string.Format ("Invalid rectangle ({0:F6},{1:F6})NW ({2},{3})SE", maxLat, minLon, minLat, maxLon));
			return null;
		}

	}

	public class ClassSegment
	{
		public List<ClassCoordinate> points = new List<ClassCoordinate>();
	}

	public class ClassSegments
	{
		public List<ClassSegment> segments = new List<ClassSegment>();
	} // end of class ClassSegments
}

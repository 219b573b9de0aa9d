using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace MarinePlotter
{
	public static class ClassWaypoints
	{
		public static SortedDictionary<string, Icon> WaypointSymbolDictionary = new SortedDictionary<string, Icon>();
		/// <summary>
		/// Waypoints are keyed by exact latitude and then exact longitude. Positions that differ by
		/// the smallest fraction are separate entries, and key order gives south-to-north,
		/// west-to-east iteration.
		/// </summary>
		public static SortedDictionary<double, SortedDictionary<double, ClassWaypoint>> points = new SortedDictionary<double, SortedDictionary<double, ClassWaypoint>>();

		public static ClassWaypoint SelectedWaypoint { get; set; } = null;
		public static ClassWaypoint PriorWaypoint { get; set; } = null;
		public static ClassWaypoint NextWaypoint { get; set; } = null;
		public static bool IsGotoStarted { get; set; } = false;

		public static float crossTrackError = 0.0F;

		public static bool Modified = false;

		public static void Add(ClassWaypoint wp)
		{
			double lat = wp.lat;
			double lon = wp.lon;
			// A waypoint at a position that is already taken is ignored silently, so at most one
			// waypoint is held per position.
			if (Find (lat, lon) != null) {
				return;
			}
			SortedDictionary<double, ClassWaypoint> L;
			if (points.ContainsKey (lat)) {
				L = points [lat];
				L.Add (lon, wp);
				Modified = true;
				return;
			}
			// latitude is not in the list
			L = new SortedDictionary<double, ClassWaypoint> ();
			L.Add (lon, wp);
			points.Add (lat, L);
			Modified = true;
		}

		public static ClassWaypoint Find(double lat, double lon)
		{
			if (!points.ContainsKey (lat)) {
				return null;
			}
			SortedDictionary<double, ClassWaypoint> listLon = points [lat];
			if (!listLon.ContainsKey (lon)) {
				return null;
			}
			return listLon [lon];
		}

		/// <summary>
		/// Returns the first match in key order, which is the southernmost and then westernmost
		/// waypoint. The rectangle is inclusive, and it is not handled when it crosses the 180th
		/// meridian.
		/// </summary>
		public static ClassWaypoint Find(double north,double west,double south,double east)
		{
			ClassWaypoint wp;
			foreach (double lat in points.Keys) {
				if ((lat <= north) && (lat >= south)) {
					// latitude is in the rectangle
					SortedDictionary<double, ClassWaypoint> rowDic = points [lat];
					foreach (double lon in rowDic.Keys) {
						if ((lon >= west) && (lon <= east)) {
							// latitude and longitude are in the rectangle
							wp = rowDic [lon];
							return wp;
						}
					}
				}			
			}
			return null;
		}

		public static bool LoadSymbols(string folder)
		{
			string[] coastlineFiles;
			try
			{
				coastlineFiles = Directory.GetFiles (folder, "*.ico", SearchOption.TopDirectoryOnly);
			}
			catch(Exception ex) {
				ClassErrors.Write ("Error0816", "ClassWaypoints", string.Format (".Loadsymbols ... Could not load the waypoint symbols\r\n{0}", ex.Message));
				return false;
			}
			Size size = new Size (16, 16);
			WaypointSymbolDictionary.Clear ();
			foreach (string file in coastlineFiles) {
				// Either separator: on Mono the file paths end in '/'.
				int j = file.LastIndexOfAny (new[] { '\\', '/' });
				// The symbol name is the file name up to its first dot, in lower case. Two files
				// whose names match up to the first dot make Add throw.
				string symName = file.Substring (j + 1);
				j = symName.IndexOf ('.');
				symName = symName.Substring (0, j);
				Icon ico = new Icon (file, size);
				WaypointSymbolDictionary.Add (symName.ToLower(), ico); 
			}
			return true;
		}

		// remove a specific point from waypoints, cannot be used to remove by the other properties (e.g. name)
		public static bool Remove(ClassWaypoint wp)
		{
			double lat = wp.lat;
			double lon = wp.lon;
			if (points.ContainsKey (lat)) {
				SortedDictionary<double, ClassWaypoint> listLon = points [lat];
				if (listLon.ContainsKey (lon)) {
					ClassWaypoint compareWp = listLon [lon];
					// Removes only when the stored object is this same instance, not merely one at
					// the same position. An emptied latitude entry goes too, so points.Count stays
					// the number of waypoint rows (the menus and Display > Waypoints read it).
					if (wp == compareWp) {
						// this is the one: remove it and return true
						points [lat] [lon] = null;
						points [lat].Remove (lon);
						if (points [lat].Count == 0) points.Remove (lat);
						SelectedWaypoint = null;
						Modified = true;
						return true;
					}
				}
			}
			return false;
		}

		public static ClassWaypoint FindWaypoint(string name)
		{
			foreach (double lat in points.Keys) {
				SortedDictionary<double, ClassWaypoint> rowDic = points [lat];
				foreach (double lon in rowDic.Keys) {
						ClassWaypoint wp = rowDic [lon];
						// The name match ignores case. A null name in the argument or in a
						// waypoint throws.
						if (wp.name.ToUpper() == name.ToUpper()) {
							return wp;
						}
				}
			}
			return null;
		}

		// get an array of all waypoints
		public static void GetPointList(ref List<ClassCoordinate> list)
		{
			// must have been intitialized with .Clear() or .NewInstance
			foreach (double lat in points.Keys) {
				var listLon = points [lat];
				foreach (double lon in listLon.Keys) {
					ClassWaypoint wp = listLon [lon];
					list.Add (new ClassCoordinate (wp.lat, wp.lon));
				}
			}
		}

		public static bool Contains(ClassWaypoint wp)
		{
			double lat = wp.lat;
			double lon = wp.lon;
			if (!points.ContainsKey (lat)) {
				return false;
			}
			var listLon = points [lat];
			if (listLon.ContainsKey (lon)) {
				return true;
			}
			return false;
		}

		public static void Select(double north,double west,double south,double east)
		{
			foreach (double lat in points.Keys) {
				if ((lat >= south) && (lat <= north)) {
					// latitude is in the rectangle
					var rowDic = points [lat];
					foreach (double lon in rowDic.Keys) {
						if ((lon >= west) && (lon <= east)) {
							// latitude and longitude are in the rectangle
							ClassWaypoint wp = rowDic [lon];
							SelectedWaypoint = wp;
							return; // first waypoint in this rectangle
						}
					}
				}			
			}
			// When no waypoint is inside the rectangle, PriorWaypoint is selected instead, but
			// only if it lies inside the rectangle.
			ClassWaypoint wpSaved = PriorWaypoint;
			if (wpSaved == null) {
				SelectedWaypoint = null;
				return;
			}
			if ((wpSaved.lat < south) || (wpSaved.lat > north)) {
				SelectedWaypoint = null;
				return;
			}
			if ((wpSaved.lon < west) || (wpSaved.lon > east)) {
				SelectedWaypoint = null;
				return;
			}
			SelectedWaypoint = wpSaved;
			return;
		}

		/// <summary>
		/// With no waypoints this returns MinValue and MaxValue edges, an inverted rectangle.
		/// </summary>
		public static ClassRectangleLatLon GetBoundingRectangle()
		{
			double north = double.MinValue;
			double south = double.MaxValue;
			double west = double.MaxValue;
			double east = double.MinValue;
			foreach (double lat in points.Keys) {
				if (points.ContainsKey (lat)) {
					var listLon = points [lat];
					foreach (double lon in listLon.Keys) {
						ClassWaypoint wp = listLon [lon];
						if (wp != null) {
							if (north < wp.lat) {
								north = wp.lat;
							}
							if (south > wp.lat) {
								south = wp.lat;
							}
							if (west > wp.lon) {
								west = wp.lon;
							}
							if (east < wp.lon) {
								east = wp.lon;
							}
						}
					}
				}
			}
			return new ClassRectangleLatLon (north, west, south, east, "");
		}

		/// <summary>
		/// A null rectangle returns every waypoint.
		/// </summary>
		public static List<ClassWaypoint> GetWaypointList(ClassRectangleLatLon R)
		{
			List<ClassWaypoint> listWp = new List<ClassWaypoint> ();
			// returm a list of waypoints completely within the rectangle
			foreach (double lat in points.Keys) {
				var listLon = points [lat];
				foreach (double lon in listLon.Keys) {
					ClassWaypoint wp = listLon [lon];
					if (R != null) {
						if (R.Contains (lat, lon)) {
							listWp.Add (wp);
						}
					} else {
						listWp.Add (wp);
					}
				}
			}
			return listWp;
		}
	} // end of ClassWaypoints

	public class ClassWaypoint
	{
		// only lat and lon are really necessary.
		// however, if name or desc are present, they will be shown on the waypoint map
		// cmp, sym, fix, and sat were in the original .gpx files.

		public double lat;
		public double lon;
		public string name = "";
		public string desc = "";
		public string sym = "";
		public string cmt = "";
		public Icon icon = null;

		public ClassWaypoint() 
		{
		}

		public ClassWaypoint(double dlat, double dlon)
		{
			lat = dlat;
			lon = dlon;
		}
	}
}

/*
 * Holds chart point features in one list. It finds the first point inside a bounding box, and
 * UpdateItems refreshes each point's symbol entry through ClassSymbolTables.GetItem.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using ShapefileLib;
using System.Security.Cryptography;
namespace MarinePlotter
{
	/// <summary>
	/// this class manages point objects
	/// </summary>
	public class ClassEncPoints
	{
		public List<ClassPointData> List = new List<ClassPointData> ();

		public ClassEncPoints ()
		{
		} // ClassEncPoints

		/// <summary>
		/// Parameters run north, west, south, east and the bounds are inclusive; list order decides
		/// which match wins, and null means none.
		/// </summary>
		public ClassPointData Find (double north, double west, double south, double east)
		{
			foreach (ClassPointData pointData in List) {
				double lat = pointData.lat;
				double lon = pointData.lon;
				if (lon < west || lon > east || lat < south || lat > north)
					continue;
				return pointData;
			}
			return null;
		} // Find

		public void UpdateItems ()
		{
			foreach (ClassPointData pointData in List)
				pointData.item = ClassSymbolTables.GetItem (pointData);

		} // UpdateItems

	} // ClassEncPoints
} // namespace MarinePlotter

using System;
using System.Collections.Generic;
using System.IO;

namespace MarinePlotter
{
	/// <summary>
	/// One closed outline (contour or island) of a coast area, as lat/lon points.
	/// </summary>
	public class ClassCoastAreaPolygon
	{
		private readonly List<ClassCoordinate> coordinates = new List<ClassCoordinate>();

		public void Add(ClassCoordinate c)
		{
			coordinates.Add(c);
		}

		public List<ClassCoordinate> Coordinates
		{
			get { return coordinates; }
		}
	}

	/// <summary>
	/// One shape of a coast area file: its bounding box, the colour token it is filled with and
	/// its outlines.
	/// </summary>
	public class ClassCoastArea
	{
		private readonly List<ClassCoastAreaPolygon> polygons = new List<ClassCoastAreaPolygon>();

		public string ColorToken = "LANDA";
		public double MaxLat;
		public double MinLon;
		public double MinLat;
		public double MaxLon;

		public ClassCoastArea(double north, double west, double south, double east)
		{
			MaxLat = north;
			MinLon = west;
			MinLat = south;
			MaxLon = east;
		}

		public void Add(ClassCoastAreaPolygon polygon)
		{
			polygons.Add(polygon);
		}

		public List<ClassCoastAreaPolygon> Polygons
		{
			get { return polygons; }
		}
	}

	/// <summary>
	/// The coast areas held in memory and their "*.caf" (coast areas file) store. The file is a
	/// token stream in the manner of the coastline file: one rectangle token with the outer
	/// N, W, S, E bounds, then per area an area token with its colour token and bounds, per outline
	/// a polygon token with its point count, and the points as lat, lon doubles.
	/// </summary>
	public static class ClassCoastAreas
	{
		private static readonly List<ClassCoastArea> areas = new List<ClassCoastArea>();

		private static double north = double.NaN;
		private static double west = double.NaN;
		private static double south = double.NaN;
		private static double east = double.NaN;

		private static readonly byte tkRectangle = 1;
		private static readonly byte tkArea = 2;
		private static readonly byte tkPolygon = 3;
		private static readonly byte tkEndofStream = 4;

		public static List<ClassCoastArea> Areas
		{
			get { return areas; }
		}

		public static bool Exists
		{
			get { return areas.Count > 0; }
		}

		public static void Clear()
		{
			areas.Clear();
			north = west = south = east = double.NaN;
		}

		public static void Add(ClassCoastArea area)
		{
			areas.Add(area);
		}

		/// <summary>
		/// Each shape file of a set reports its own bounds, so the stored rectangle grows to hold
		/// every rectangle set since the last Clear.
		/// </summary>
		public static void SetRectangle(double north, double west, double south, double east)
		{
			if (double.IsNaN(ClassCoastAreas.north))
			{
				ClassCoastAreas.north = north;
				ClassCoastAreas.west = west;
				ClassCoastAreas.south = south;
				ClassCoastAreas.east = east;
				return;
			}
			ClassCoastAreas.north = Math.Max(ClassCoastAreas.north, north);
			ClassCoastAreas.west = Math.Min(ClassCoastAreas.west, west);
			ClassCoastAreas.south = Math.Min(ClassCoastAreas.south, south);
			ClassCoastAreas.east = Math.Max(ClassCoastAreas.east, east);
		}

		/// <summary>
		/// Replaces the areas held with those of the file. Errors are thrown to the caller with
		/// the file name; the areas read before the error stay loaded.
		/// </summary>
		public static void FileOpen(string file)
		{
			Clear();
			try
			{
				using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
				{
					ClassCoastArea area = null;
					byte bToken;
					while ((bToken = GetToken(r)) != tkEndofStream)
					{
						if (bToken == tkRectangle)
						{
							SetRectangle(r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble());
						}
						else if (bToken == tkArea)
						{
							string token = r.ReadString();
							area = new ClassCoastArea(r.ReadDouble(), r.ReadDouble(), r.ReadDouble(), r.ReadDouble());
							area.ColorToken = token;
							areas.Add(area);
						}
						else if (bToken == tkPolygon && area != null)
						{
							ClassCoastAreaPolygon polygon = new ClassCoastAreaPolygon();
							int count = r.ReadInt32();
							for (int i = 0; i < count; i++)
							{
								double lat = r.ReadDouble();
								double lon = r.ReadDouble();
								polygon.Add(new ClassCoordinate(lat, lon));
							}
							area.Add(polygon);
						}
						else
						{
							throw new Exception(string.Format("unexpected token {0}", bToken));
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("ClassCoastAreas.FileOpen {0}\r\n{1}", ex.Message, file));
			}
		}

		/// <summary>
		/// Overwrites the file with the areas held.
		/// </summary>
		public static void FileSave(string file)
		{
			try
			{
				using (BinaryWriter w = new BinaryWriter(File.Create(file)))
				{
					w.Write(tkRectangle);
					w.Write(north);
					w.Write(west);
					w.Write(south);
					w.Write(east);
					foreach (ClassCoastArea area in areas)
					{
						w.Write(tkArea);
						w.Write(area.ColorToken ?? "");
						w.Write(area.MaxLat);
						w.Write(area.MinLon);
						w.Write(area.MinLat);
						w.Write(area.MaxLon);
						foreach (ClassCoastAreaPolygon polygon in area.Polygons)
						{
							w.Write(tkPolygon);
							w.Write(polygon.Coordinates.Count);
							foreach (ClassCoordinate c in polygon.Coordinates)
							{
								w.Write(c.lat);
								w.Write(c.lon);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("ClassCoastAreas.FileSave {0}\r\n{1}", ex.Message, file));
			}
		}

		/// <summary>
		/// The end of the file ends the read loop.
		/// </summary>
		private static byte GetToken(BinaryReader r)
		{
			try
			{
				return r.ReadByte();
			}
			catch (EndOfStreamException)
			{
				return tkEndofStream;
			}
		}
	}
}

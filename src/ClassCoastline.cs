/*
 * Keeps one coastline as a shared, in-memory list of latitude/longitude points and moves it to and
 * from a small binary file. The file is a token stream: a byte 1 header, then for each point a
 * byte 2 followed by two doubles, latitude then longitude. Open rebuilds the list from that stream
 * and Save writes it back. The edit methods mark the data modified so the caller knows a save is
 * due, and New, Open and Close set whether a coastline is currently loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MarinePlotter
{
	public static class ClassCoastline
	{
		/// <summary>
		/// Shared by every caller. The Coordinates property hands out this same list, so changes
		/// made through it do not set the modified flag.
		/// </summary>
		private static readonly List<ClassCoordinate> coordinates = new List<ClassCoordinate>();
		private static bool bModified = false;
		private static bool bExists = false;
		private static string filePath = "";

		// file of gps only tokens
		private static readonly byte tkCoordinates = 1;
		private static readonly byte tkCoordinate = 2;
		/// <summary>
		/// Never written to the file. GetToken returns it when the reader runs out of bytes, which
		/// is how Open knows to stop.
		/// </summary>
		private static readonly byte tkEndofStream = 3;

		public static string FilePath
		{
			get
			{
				return filePath;
			}
			set
			{
				filePath = value;
			}
		}

		public static void New()
		{
			coordinates.Clear ();
			bModified = false;
			bExists = true;
			filePath = "";
		}

		public static bool Open(string file)
		{
			coordinates.Clear ();
			if (!File.Exists (file)) 
			{
				// The list has already been cleared here, while the path and the flags keep their
				// earlier values.
				return false; // signals a new file here
			}
			try {
				// read the coastline file as binary
				using (BinaryReader r = new BinaryReader (File.OpenRead (file))) {
					byte bToken;           // one byte token
					// Bytes other than the two known tokens are read and passed over without
					// error.
					while ((bToken = GetToken (r)) != tkEndofStream) {
						if (bToken == tkCoordinates) {
							// no action needed
						} else if (bToken == tkCoordinate) {
							try
							{
								double lat = r.ReadDouble ();
								double lon = r.ReadDouble ();
								coordinates.Add (new ClassCoordinate (lat, lon));
							}
							catch (Exception ex)
							{
								// A point cut short by the end of the file lands here, because
								// ReadDouble throws rather than returning the end token; the outer
								// catch then wraps this message again.
								throw new Exception(string.Format("ClassCoastline.Open (lat,lon) {0}\r\n{1}",ex.Message,file));
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("ClassCoastline.Open {0}\r\n{1}",ex.Message,file));
			}
			filePath = file;
			bModified = false;
			bExists = true;
			return true;
		}

		public static bool Save()
		{
			return Save (filePath);
		}

		public static bool Save(string file)
		{
			if (string.IsNullOrWhiteSpace(file)) {
				return false;
			}
			try {
				using (BinaryWriter w = new BinaryWriter (File.Create(file)))
				{
					// write tokens
					w.Write (tkCoordinates);
					foreach (var coord in coordinates) {
						w.Write (tkCoordinate);
						w.Write (coord.lat);
						w.Write (coord.lon);
					}
				}
			}
			catch (Exception ex)
			{
				throw new Exception(string.Format("ClassCoastline.Save {0}\r\n{1}",ex.Message,file));
			}
			filePath = file;
			bModified = false;
			return true;
		}

		public static void Close()
		{
			coordinates.Clear ();
			bModified = false;
			bExists = false;
			FilePath = "";
		}

		public static void Delete(string file)
		{
			if (File.Exists (file)) {
				try {
					File.Delete (file);
				}
				catch(Exception ex) {
					throw new Exception (string.Format ("{0}\r\n\r\n{1}", ex.Message, file));
				}
			}
		}

		public static void Add(ClassCoordinate c)
		{
			coordinates.Add (c);
			bModified = true;
		}

		public static void Remove(ClassCoordinate c)
		{
			coordinates.Remove (c);
			bModified = true;
		}

		public static void Clear()
		{
			coordinates.Clear ();
			bModified = false;
		}

		public static List<ClassCoordinate> Coordinates
		{
			get
			{
				return coordinates;
			}
		}

		public static int CoordinateCount
		{
			get
			{
				return coordinates.Count;
			}
		}

		public static bool Exists
		{
			get
			{
				return bExists;
			}
		}

		public static bool Modified
		{
			get
			{
				return bModified;
			}
			set
			{
				bModified = value;
			}
		}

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
			catch(Exception ex)
			{
				throw new Exception(string.Format("ClassCoastline.GetToken {0}\r\n{1}",ex.Message,filePath));
			}
		}

	}
}

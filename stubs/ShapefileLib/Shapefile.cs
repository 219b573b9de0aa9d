// Stand-in for ShapefileLib, the ESRI shapefile reader that FormCoastlineSelector uses to turn
// GSHHS .shp files into coast areas; no registry serves it. It holds only the members the program
// calls and hands the reading of the .shp file to NetTopologySuite.IO.Esri.Shapefile.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO.Esri.Shp;
using NetTopologySuite.IO.Esri.Shp.Readers;

namespace ShapefileLib
{
    /// <summary>
    /// Values are the ESRI shape type codes; a record of any other type keeps its own code.
    /// </summary>
    public enum ShapeType
    {
        Polygon = 5
    }

    /// <summary>
    /// X is the longitude and Y the latitude.
    /// </summary>
    public struct PointD
    {
        public double X;
        public double Y;

        public PointD(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// Top is the largest Y (north), Bottom the smallest (south).
    /// </summary>
    public struct RectangleD
    {
        public double Left;
        public double Top;
        public double Right;
        public double Bottom;

        internal RectangleD(Envelope envelope)
        {
            Left = envelope.MinX;
            Top = envelope.MaxY;
            Right = envelope.MaxX;
            Bottom = envelope.MinY;
        }
    }

    public class Shape
    {
        public ShapeType Type { get; }
        public int RecordNumber { get; }

        internal Shape(ShapeType type, int recordNumber)
        {
            Type = type;
            RecordNumber = recordNumber;
        }
    }

    /// <summary>
    /// Parts are the rings of the record: each outer ring followed by its holes.
    /// </summary>
    public class ShapePolygon : Shape
    {
        public RectangleD BoundingBox { get; }
        public IList<PointD[]> Parts { get; }

        internal ShapePolygon(int recordNumber, Geometry geometry) : base(ShapeType.Polygon, recordNumber)
        {
            BoundingBox = new RectangleD(geometry.EnvelopeInternal);
            var parts = new List<PointD[]>();
            for (int i = 0; i < geometry.NumGeometries; i++)
            {
                var polygon = (Polygon)geometry.GetGeometryN(i);
                parts.Add(ToPoints(polygon.ExteriorRing));
                foreach (var hole in polygon.InteriorRings)
                {
                    parts.Add(ToPoints(hole));
                }
            }
            Parts = parts;
        }

        private static PointD[] ToPoints(LineString ring)
        {
            var points = new PointD[ring.NumPoints];
            for (int i = 0; i < points.Length; i++)
            {
                Coordinate c = ring.GetCoordinateN(i);
                points[i] = new PointD(c.X, c.Y);
            }
            return points;
        }
    }

    /// <summary>
    /// Reads the .shp file only (no .shx or .dbf needed); the shapes are read one by one while
    /// enumerating.
    /// </summary>
    public class Shapefile : IEnumerable<Shape>, IDisposable
    {
        private readonly FileStream stream;
        private readonly ShpReader reader;

        /// <summary>
        /// The extent of all shapes, from the file header.
        /// </summary>
        public RectangleD BoundingBox { get; }

        /// <summary>
        /// The number of records in the file.
        /// </summary>
        public int Count { get; }

        public Shapefile(string path)
        {
            Count = CountRecords(path);
            stream = File.OpenRead(path);
            reader = Shp.OpenRead(stream);
            BoundingBox = new RectangleD(reader.BoundingBox);
        }

        public IEnumerator<Shape> GetEnumerator()
        {
            int recordNumber = 0;
            while (reader.Read())
            {
                recordNumber++;
                Geometry geometry = reader.Geometry;
                if (reader.ShapeType == NetTopologySuite.IO.Esri.ShapeType.Polygon && !geometry.IsEmpty)
                {
                    yield return new ShapePolygon(recordNumber, geometry);
                }
                else
                {
                    yield return new Shape(geometry.IsEmpty ? 0 : (ShapeType)reader.ShapeType, recordNumber);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            reader.Dispose();
            stream.Dispose();
        }

        /// <summary>
        /// Walks the record headers: after the 100-byte file header each record has an 8-byte
        /// header whose second big-endian int is the content length in 16-bit words.
        /// </summary>
        private static int CountRecords(string path)
        {
            using (var file = File.OpenRead(path))
            {
                var header = new byte[8];
                int count = 0;
                long position = 100;
                while (position + 8 <= file.Length)
                {
                    file.Position = position;
                    if (file.Read(header, 0, 8) < 8)
                    {
                        break;
                    }
                    int words = (header[4] << 24) | (header[5] << 16) | (header[6] << 8) | header[7];
                    position += 8 + 2L * words;
                    count++;
                }
                return count;
            }
        }
    }
}

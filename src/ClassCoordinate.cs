/*
 * Holds one position as latitude and longitude in decimal degrees, rounded to six decimal places
 * on construction, together with chart pixel coordinates and text fields recorded with the
 * position. Instances sort by longitude ascending and then by latitude descending, and static
 * helpers check latitude and longitude ranges, logging any value that fails.
 */
using System;
using System.Globalization;

namespace MarinePlotter
{
    /// <summary>
    /// Data structure: lat degrees, lon degrees, and drawing positions.
    /// </summary>
    public class ClassCoordinate : IComparable
    {
        /// <summary>
        /// SetPrecision uses this reciprocal pair as scale factors to round a value to millionths.
        /// </summary>
        const double fp = 0.000001, ip = 1000000.0;

        public int RncX;         // current datum position
        public int RncY;         // current datum position
        public float DOG;
        public float COG;

        // EncPosition
        public double lat = double.NaN;	// latitude  in decimal degrees
        /// <summary>
        /// lat and lon start as NaN, so a coordinate built with the parameterless constructor has
        /// no position; every other constructor passes both values through SetPrecision.
        /// </summary>
        public double lon = double.NaN;	// longitude  Greenwich positive meridian system degrees

        public string dateTime = "";		// data recorded date and time
        public string status = "";
        public string sog = "";	        // speed of ship over ground
        public string cog = "";		// course of ship over ground

        public ClassCoordinate() { }

        public ClassCoordinate(double lat, double lon)
        {
            this.lat = SetPrecision(lat);
            this.lon = SetPrecision(lon);
        }

        public ClassCoordinate(string dateTime, double lat, double lon)
        {
            this.dateTime = dateTime;
            this.lat = SetPrecision(lat);
            this.lon = SetPrecision(lon);
        }

        public ClassCoordinate(string dateTime, double lat, double lon, string status)
        {
            this.dateTime = dateTime;
            this.status = status;
            this.lat = SetPrecision(lat);
            this.lon = SetPrecision(lon);
        }

        public ClassCoordinate(int x, int y, double lat, double lon)
        {
            this.lat = SetPrecision(lat);
            this.lon = SetPrecision(lon);
            this.RncX = x;
            this.RncY = y;
        }

        /// <summary>
        /// Orders west to east by longitude, then north to south for equal longitudes. For example,
        /// two points at lon 5 with lat 10 and lat 20 give 1 when this is the lat 10 point, so the
        /// northern point sorts first. A null argument sorts this instance first. An argument that
        /// is not a ClassCoordinate makes the cast throw InvalidCastException. The == test compares
        /// references, since no operator overload is shown. NaN values fail every comparison and
        /// end in 0.
        /// </summary>
        public int CompareTo(object o)
        {
            ClassCoordinate other = (ClassCoordinate)o;
            if (other == null)
                return -1;

            if (this == other)
                return 0;

            if (this.lon < other.lon)
                return -1;
            else if (this.lon > other.lon)
                return 1;

            if (this.lat > other.lat)
                return -1;
            else if (this.lat < other.lat)
                return 1;

            return 0;
        }

        /// <summary>
        /// Scales by 1,000,000, rounds, scales back by 0.000001, then formats with F6 and parses
        /// the text to drop binary residue left by the multiplication. For example, 12.3456789
        /// becomes 12345678.9, rounds to 12345679, and ends as 12.345679. Math.Round rounds exact
        /// halves to even. NaN is logged and returned unchanged.
        /// </summary>
        public static double SetPrecision(double value)
        {
            if (double.IsNaN(value))
            {
                ClassErrors.Write("Error2117", "ClassCoordinate", ".SetPrecision value='NaN' is not a number. " + ClassErrors.GetStackTrace());
                return value;
            }

            if (Math.Abs(value) < ip)
                value = Math.Round(ip * value);
            else
                ClassErrors.Write("Error2237", "ClassCoordinate", string.Format(".SetPrecision[1] '{0}' {1}", value, ClassErrors.GetStackTrace()));

            value = value * fp;

            if(Math.Abs(value) > ip)
                ClassErrors.Write("Error2238", "ClassCoordinate", string.Format(".SetPrecision[2] '{0}' {1}", value, ClassErrors.GetStackTrace()));

            string t = value.ToString("F6", CultureInfo.InvariantCulture);
            try
            {
                value = double.Parse(t, CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error2104", "ClassCoordinate", string.Format(".SetPrecision '{0}'.\r\n{1}\r\n{2}", value, e.Message, e.StackTrace));
            }

            return value;
        }

        /// <summary>
        /// The range -90 to 90 is inclusive at both ends; NaN fails the comparisons, so it is
        /// rejected and logged.
        /// </summary>
        public static bool IsValidLat(double lat)
        {
            if (!(lat >= -90.0 && lat <= 90.0))
            {
                ClassErrors.Write("Error2102", "ClassCoordinate", string.Format("Invalid latitude '{0}'. Expected -90.0 to 90.0 .", lat));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The range is half-open: -180 is accepted and 180 is not, so the same meridian is never
        /// stored under two values.
        /// </summary>
        public static bool IsValidLon(double lon)
        {
            if (!(lon >= -180.0 && lon < 180.0))
            {
                ClassErrors.Write("Error2103", "ClassCoordinate", string.Format("Invalid latitude '{0}'. Expected -180.0 to 179.999999 .", lon));
                return false;
            }
            return true;
        }
    }
}

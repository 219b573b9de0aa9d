/*
 * Collects what is parsed from one chart file: its data descriptive record, dataset records, lists
 * and dictionaries of vector and feature records, and the geographic extent of the points seen.
 * UpdateChartRectangle grows that extent one point at a time. The find and delete methods search
 * the lists linearly by record identifiers, and DeleteVRID also removes the record from the
 * dictionary its rcnm selects.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassS57Data
    {
        public ClassDSID DSID;
        public ClassDSPM DSPM;
        /// <summary>
        /// The bounds start inverted, with north below south and west east of east, so the first
        /// point sets all four. For example, a first point at lat 10, lon 20 gives north = south =
        /// 10 and west = east = 20.
        /// </summary>
        double north = -90, south = 90, west = 180, east = -180;

        public ClassRectangleLatLon ChartRectangle = new ClassRectangleLatLon();
        public SortedDictionary<int, string> IndexDictionary = new SortedDictionary<int, string>();
        public SortedDictionary<string, ClassDataTypes> NamedTypeDictionary = new SortedDictionary<string, ClassDataTypes>();
        public List<ClassVRID> VRIDlist = new List<ClassVRID>();
        public List<ClassFRID> FRIDlist = new List<ClassFRID>();
        public List<ClassCATD> CATDlist = new List<ClassCATD>();
        public List<ClassDR> DRlist = new List<ClassDR>();
        public SortedDictionary<uint, ClassVRID> VCdictionary = new SortedDictionary<uint, ClassVRID>();
        public SortedDictionary<uint, ClassVRID> VEdictionary = new SortedDictionary<uint, ClassVRID>();
        public SortedDictionary<uint, ClassVRID> VIdictionary = new SortedDictionary<uint, ClassVRID>();
        public ClassDDR DDR = new ClassDDR();

        public ClassS57Data() { }

        /// <summary>
        /// Widens the four bounds before building the rectangle, so they keep every point even when
        /// the resulting rectangle is rejected and ChartRectangle is left as it was.
        /// </summary>
        public void UpdateChartRectangle(double lat, double lon)
        {
            if (west > lon) west = lon;
            if (north < lat) north = lat;

            if (east < lon) east = lon;
            if (south > lat) south = lat;

            ClassRectangleLatLon newRectangle = new ClassRectangleLatLon(north, west, south, east, "");

            if (newRectangle.Valid())
            {
                ChartRectangle = newRectangle;
            }
            // Until the points span an area (the first point, or points on one line) the rectangle
            // is not valid yet; only a point out of range is reported.
            else if (!(lat >= -90 && lat <= 90 && lon >= -180 && lon <= 180))
            {
                ClassErrors.Write("Error2247", "ClassS75Data", string.Format(".UpdateChartRectangle: Invalid (lat,lon) ({0:F6}.{1:F6}).", lat, lon));
            }
        }

        /// <summary>
        /// Find existing VRID.
        /// </summary>
        /// <param name="rcnm"></param>
        /// <param name="rcid"></param>
        /// <returns>VRID or null.</returns>
        public ClassVRID FindVRID(uint rcnm, uint rcid)
        {
            // Returns the first entry matching both rcnm and rcid; only VRIDlist is searched, not
            // the three dictionaries.
            foreach (var vrid in VRIDlist)
                if (vrid.rcnm == rcnm && vrid.rcid == rcid)
                    return vrid;
            return null;
        }

        /// <summary>
        /// Find an existing FRID.
        /// </summary>
        /// <param name="rcid"></param>
        /// <returns>FRID or null.</returns>
        public ClassFRID FindFRID(uint rcid)
        {
            foreach (var frid in FRIDlist)
                if (frid.rcid == rcid)
                    return frid;

            return null;
        }

        /// <summary>
        /// Removes only the first FRID with this rcid and reports whether one was found.
        /// </summary>
        public bool DeleteFRID(uint rcid)
        {
            for (int i = 0; i < FRIDlist.Count; i++)
            {
                if (FRIDlist[i].rcid == rcid)
                {
                    FRIDlist.RemoveAt(i);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes the record from the dictionary chosen by rcnm (110 VIdictionary, 120
        /// VCdictionary, 130 VEdictionary), then removes the first matching entry from VRIDlist.
        /// Any other rcnm is logged and returns false before VRIDlist is touched.
        /// SortedDictionary.Remove returns false for an absent key instead of throwing, and the
        /// method returns true whether or not a list entry matched.
        /// </summary>
        public bool DeleteVRID(uint rcnm, uint rcid)
        {
            try
            {
                switch (rcnm)
                {
                    case 110:
                        VIdictionary.Remove(rcid);
                        break;
                    case 120:
                        VCdictionary.Remove(rcid);
                        break;
                    case 130:
                        VEdictionary.Remove(rcid);
                        break;
                    default:
                        ClassErrors.Write("Error1313", "ClassS57Data", string.Format(".DeleteVRID ... Invalid RCNM {0} RCID {1}", rcnm, rcid));
                        return false;
                }
            }
            catch (Exception E)
            {
                ClassErrors.Write("Error1314", "ClassS57Data", string.Format(".DeleteVRID ... RCNM {0} RCID {1}: {2}", rcnm, rcid, E.Message));
                return false;
            }

            for (int i = 0; i < VRIDlist.Count; i++)
            {
                if (VRIDlist[i].rcnm == rcnm && VRIDlist[i].rcid == rcid)
                {
                    VRIDlist.RemoveAt(i);
                    return true;
                }
            }

            return true;
        }
    }
}

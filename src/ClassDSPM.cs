using System;

//
// Purpose: The Data Set Parameter (DSPM) field holds the parameters of the data set: datums, compilation
// scale, units and the coordinate and sounding multiplication factors.
//

namespace MarinePlotter
{
    /// <summary>
    /// Holds the DSPM field values of one data set, filled one subfield at a time through SetValue.
    /// The DSPR projection field of the same record, when present, is kept in DSPR.
    /// </summary>
    public class ClassDSPM
    {
        public uint rcnm = 20;                      // 1. Record name (always 20)
        public uint rcid;                           // 10. Record identification number
        public uint hdat;                           // 201. Horizontal geodetic datum
        public uint vdat;                           // 202. Vertical datum
        public uint sdat;                           // 203. Sounding datum
        public uint cscl;                           // 204. Compilation scale of data
        public uint duni;                           // 205. Units of depth measurement
        public uint huni;                           // 206. Units of height measurement
        public uint puni;                           // 207. Units of positional accuracy
        public uint coun;                           // 208. Coordinate units
        public uint comf = 1;                       // 209. Coordinate multiplication factor
        public uint somf = 1;                       // 210. 3-D (sounding) multiplication factor
        public string comt = "";                    // 105. Comment
        public ClassDSPR DSPR;

        public ClassDSPM()
        {
        }
        /// <summary>
        /// Stores one subfield by its tag name. COMF and SOMF also become the factors that every
        /// later SG2D and SG3D coordinate and sounding of the data set is divided by.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            string property = DataType.name;
            string type = DataType.type;

            try
            {
                switch (property)
                {
                    case "RCNM":
                        if (Convert.ToUInt32(value) != rcnm) ClassErrors.Write("Error1324", "ClassDSPM", string.Format(".SetValue: RCNM = [{0}], expected [{1}] ... ", value, rcnm));
                        break;
                    case "RCID": rcid = Convert.ToUInt32(value); break;
                    case "HDAT": hdat = Convert.ToUInt32(value); break;
                    case "VDAT": vdat = Convert.ToUInt32(value); break;
                    case "SDAT": sdat = Convert.ToUInt32(value); break;
                    case "CSCL": cscl = Convert.ToUInt32(value); break;
                    case "DUNI": duni = Convert.ToUInt32(value); break;
                    case "HUNI": huni = Convert.ToUInt32(value); break;
                    case "PUNI": puni = Convert.ToUInt32(value); break;
                    case "COUN": coun = Convert.ToUInt32(value); break;
                    case "COMF": ClassSG2D.comf = comf = Convert.ToUInt32(value); break;
                    case "SOMF": ClassSG3D.somf = somf = Convert.ToUInt32(value); break;
                    case "COMT": comt = value; break;
                    default:
                        ClassErrors.Write("Error2252", "ClassDSPM", string.Format(".SetValue: unknown property [{0}]", property));
                        break;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2253", "ClassDSPM", string.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", property, value, type, ex.Message));
            }
        }
        /// <summary>
        /// Builds a multi-line text with CRLF line breaks. Datums are named from the HORDAT and VERDAT
        /// attribute value lists; codes outside the known values are shown as "unknown".
        /// </summary>
        public string GetSummary()
        {
            string DUNI;
            switch (duni)
            {
                case 1: DUNI = "metres"; break;
                case 2: DUNI = "fathoms and feet"; break;
                case 3: DUNI = "feet"; break;
                case 4: DUNI = "fathoms and fractions of fathoms"; break;
                default: DUNI = "unknown"; break;
            }
            string HUNI;
            switch (huni)
            {
                case 1: HUNI = "metres"; break;
                case 2: HUNI = "feet"; break;
                default: HUNI = "unknown"; break;
            }
            string PUNI;
            switch (puni)
            {
                case 1: PUNI = "metres"; break;
                case 2: PUNI = "degrees of arc"; break;
                case 3: PUNI = "millimetres"; break;
                case 4: PUNI = "feet"; break;
                case 5: PUNI = "centimetres"; break;
                default: PUNI = "unknown"; break;
            }
            string COUN;
            switch (coun)
            {
                case 1: COUN = "latitude/longitude"; break;
                case 2: COUN = "easting/northing"; break;
                case 3: COUN = "units on chart/map"; break;
                default: COUN = "unknown"; break;
            }

            return String.Format(
                "Data set parameters (DSPM)\r\nRecord identification number: {0}\r\nHorizontal geodetic datum: {1} {2}\r\nVertical datum: {3} {4}\r\nSounding datum: {5} {6}\r\n" +
                "Compilation scale: 1:{7}\r\nUnits of depth measurement: {8}\r\nUnits of height measurement: {9}\r\nUnits of positional accuracy: {10}\r\nCoordinate units: {11}\r\n" +
                "Coordinate multiplication factor: {12}\r\n3-D (sounding) multiplication factor: {13}\r\nComment: {14}\r\n",
                rcid, hdat, GetDatum(400, hdat), vdat, GetDatum(185, vdat), sdat, GetDatum(185, sdat),
                cscl, DUNI, HUNI, PUNI, COUN, comf, somf, comt
                );
        }
        /// <summary>
        /// Looks the datum code up in the value list of the attribute with the given code (400 HORDAT,
        /// 185 VERDAT).
        /// </summary>
        private static string GetDatum(uint attribute, uint value)
        {
            if (!ClassAttributes.aDictionary.ContainsKey(attribute)) return "unknown";
            string description = ClassAttributes.aDictionary[attribute].GetValueDescription(value.ToString());
            return string.IsNullOrWhiteSpace(description) ? "unknown" : description.Trim();
        }
    }
}

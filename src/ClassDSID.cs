/*
 * Holds the data set identification record read from a chart file and turns its coded fields into
 * readable text. A reader calls SetValue once per subfield, and the subfield name picks the field
 * to fill; numeric subfields are converted on the way in. Conversion errors and unknown names are
 * logged rather than thrown. GetSummary and the Get methods then decode the stored codes,
 * reporting unknown or out-of-range values as text instead of failing.
 */
using System;

//
// Purpose: The Data Set Identification (DSID) field is used to contain the identification information for the described entity.
//

namespace MarinePlotter
{
    public class ClassDSID
    {
        /// <summary>
        /// Fixed at 10; SetValue only checks an incoming RCNM against it and never overwrites it.
        /// </summary>
        public uint rcnm = 10;                      // 1. Record Name (always 10)
        public uint rcid;                           // 10. Record identification number
        public string dsnm = "";                    // 91. Data set name (file name)
        public int expp;                            // 93. Exchange purpose (new or revision)
        public int intu;                            // 94. Intended usage
        public string edtn = "";                    // 95. Data set edition number
        public string updn = "";                    // 96. Update number
        public string uadt = "";                    // 97. Update application date
        public string isdt = "";                    // 98. Issue date
        public string sted = "";                    // 99. Edition number of S-57
        public string prsp = "";                    // 100. Product specification
        public string psdn = "";                    // 101. Product specification description
        public string pred = "";                    // 102. Product specification edition number
        public string prof = "";                    // 103. Application profile identification
        public uint agen;                           // 104. Producing agency
        public string comt = "";                    // 105. Comment
        /// <summary>
        /// Starts null; SetValue does not set it.
        /// </summary>
        public ClassDSSI DSSI;

        public ClassDSID()
        {
        }
        /// <summary>
        /// Dispatches on the subfield name, which is case-sensitive. A failed conversion, such as
        /// "abc" or a negative number for a uint field, is caught and logged, leaving the field at
        /// its earlier value.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            string property = DataType.name;
            string type = DataType.type;

            try
            {
                switch (property) {
                    case "RCNM":
                        // A mismatch is only logged, and the record continues to load.
                        if (Convert.ToUInt32(value) != rcnm) ClassErrors.Write("Error1321", "ClassDSID", string.Format(".SetValue: RCNM = [{0}], expected [{1}] ... ", value, rcnm));
                        break;
                    case "RCID": rcid = Convert.ToUInt32(value); break;                 // Unique (not necessarily consecutive) record number.
                    case "EXPP": expp = Convert.ToInt32(value); break;                  // New or revision.
                    case "INTU": intu = Convert.ToInt32(value); break;                  // Usage intent: 1-6.
                    case "DSNM": dsnm = value; break;                                   // Data set name (file name).
                    case "EDTN": edtn = value; break;                                   // Edition Number.
                    case "UPDN": updn = value; break;                                   // Update Number.
                    case "UADT": uadt = value; break;                                   // Update application date.
                    case "ISDT": isdt = value; break;                                   // Issue date.
                    case "STED": sted = value; break;                                   // Edition Number of S-57 spec
                    case "PRSP": prsp = value; break;                                   // Product speification.
                    case "PSDN": psdn = value; break;                                   // Product specification description.
                    case "PRED": pred = value; break;                                   // Product specification edition.
                    case "PROF": prof = value; break;                                   // Profile.
                    case "AGEN": agen = Convert.ToUInt32(value); break;                 // Agency.
                    case "COMT": comt = value; break;                                   // Comment.
                    default:
                        ClassErrors.Write("Error1322", "ClassDSID", string.Format(".SetValue: unknown property [{0}]", property));
                        break;
                }
            } catch (Exception ex)
            {
                ClassErrors.Write("Error1323", "ClassDSID", string.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", property, value, type, ex.Message));
            }
        }
        /// <summary>
        /// Example: expp 2, prsp "ENC" and intu 5 give "Revision to existing data set", the ENC
        /// text and "Navigational purpose - harbour". PRSP accepts both the numeric code and the
        /// text mnemonic. Lines are separated by CR LF.
        /// </summary>
        public string GetSummary()
        {
            string EXPP = "unknown";
            if      (expp == 1) EXPP = "New data set";
            else if (expp == 2) EXPP = "Revision to existing data set";

            string PRSP = "unknown";
            if      ((prsp == "1") || (prsp == "ENC")) PRSP = "\"ENC\" Electronic Nautical Chart";
            else if ((prsp == "2") || (prsp == "ODD")) PRSP = "\"ODD\" IHO Object Catalogue Data SortedDictionary";

            string INTU = "Navigational purpose - ";
            switch (intu)
            {
                case 1: INTU += "overview"; break;
                case 2: INTU += "general"; break;
                case 3: INTU += "coastal"; break;
                case 4: INTU += "approach"; break;
                case 5: INTU += "harbour"; break;
                case 6: INTU += "berthing"; break;
                default: INTU += "unknown"; break;
            }

            return String.Format(
                "Data set identification (DSID)\r\nRecord identification number: {0}\r\nExchange purpose: {1}\r\nIntended usage: {2}\r\nData set name: {3}\r\nEdition number: {4}\r\nUpdate number: {5}\r\n" +
                "Update application date: {6} ... All updates dated on or before this date must have been applied.\r\nIssue date: {7}\r\nEdition number of S-57: {8}\r\nProduct Specification: {9}\r\nProduct specification description: {10}\r\n" +
                "Product specification edition number: {11}\r\nApplication profile identification: {12}\r\nProducing agency: {13}\r\nComment: {14}\r\n",
                rcid, EXPP, INTU, dsnm, edtn, updn, uadt, isdt, sted, PRSP, psdn, pred, prof, agen, comt
                );
        }
        /// <summary>
        /// Returns "DS" whatever rcnm holds.
        /// </summary>
        public string GetRCNM()
        {
            return "DS";
        }
        public string GetEXPP()
        {
            if (expp == 1) return "new";
            else if (expp == 2) return "revision";

            return String.Format("invalid EXPP [{0}]", expp);
        }
        /// <summary>
        /// The range check comes first, so values[intu - 1] always stays within the six entries.
        /// For example, intu 3 gives "coastal", while 0 or 7 give the invalid message.
        /// </summary>
        public string GetINTU()
        {
            string[] values = { "overview", "general", "coastal", "approach", "harbour", "berthing" };
            if (intu < 1 || intu > 6) return String.Format("invalid INTU [{0}]", intu);
            return values[intu - 1];
        }
    }
}

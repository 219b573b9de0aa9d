/*
 * Holds one vector record pointer: the target record's name and id, plus orientation, usage,
 * topology indicator and mask, filled one subfield at a time through SetValue. GetStartNode and
 * GetEndNode search a given record's pointer list for indicator 1 or 2 and report the name and id
 * found.
 */
using System;

namespace MarinePlotter
{
    public class ClassVRPT
    {
        public uint rcnm;//  8 RCNM Record name
        public uint rcid;//  9 RCID Record identification number
        public uint ornt;// 11 ORNT Orientation
        public uint usag;// 12 USAG Usage indicator
        public uint topi;// 13 TOPI Topology indicator
        public uint mask;// 14 MASK Mask
        public string name = "";

        public ClassVRPT()
        {
        }

        public void SetValue(ClassDataType DataType, string value)
        {
            // The local name holds the subfield name, so the stored NAME text is reached as
            // this.name.
            var name = DataType.name;
            var type = DataType.type;
            try
            {
                switch (name)
                {
                    // name            Code // Descriptoin
                    case "NAME": this.name = value;
                        // As in ClassFSPT, byte 0 of the decoded NAME is rcnm and bytes 1 to 4 are
                        // rcid; short or undecodable text leaves both unchanged.
                        if (this.name.Length > 1)
                        {
                            var bytes = ClassISO8211.GetBytesFromByteFields(this.name);
                            if (bytes != null)
                            {
                                if (bytes.Length > 0) rcnm = bytes[0];
                                if (bytes.Length > 4) rcid = ClassISO8211.GetUIntFromByteArray(bytes, 1, 4);
                            }
                        } 
                        break; // name
                    case "ORNT": ornt = Convert.ToUInt32(value); break; // 11 ORNT Orientation
                    case "USAG": usag = Convert.ToUInt32(value); break; // 12 USAG Usage indicator
                    case "TOPI": topi = Convert.ToUInt32(value); break; // 13 TOPI Topology indicator
                    case "MASK": mask = Convert.ToUInt32(value); break; // 14 MASK Mask
                    default:
                        ClassErrors.Write("Error1377", "ClassVRPT",
                            String.Format(".SetValue: unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1378", "ClassVRPT",
                    String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", this.name, value, type, e.Message));
            }
        }

        /// <summary>
        /// Searches the pointers of the record passed in, not this instance, for topology indicator
        /// 1. Unlike ClassVRID.GetStartNode, it accepts any rcnm and returns only the name and id.
        /// </summary>
        public bool GetStartNode(ClassVRID vrid, ref uint rcnm, ref uint rcid) // some nodes do not have this pointer
        {
            return GetNode(vrid, 1, ref rcnm, ref rcid);
        }

        public bool GetEndNode(ClassVRID vrid, ref uint rcnm, ref uint rcid)
        {
            return GetNode(vrid, 2, ref rcnm, ref rcid);
        }

        /// <summary>
        /// The first pointer with a matching indicator wins; when none matches, false is returned
        /// and rcnm and rcid keep their incoming values.
        /// </summary>
        private bool GetNode(ClassVRID vrid, uint topi, ref uint rcnm, ref uint rcid)
        {
            foreach (var p in vrid.VRPTlist)
            {
                if (p.topi == topi)
                {
                    rcnm = p.rcnm;
                    rcid = p.rcid;
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Collects, per record id, the distinct record name strings seen with it. Add creates a
 * ClassRecordTypes entry on an id's first use, whose constructor stores the name; later calls go
 * through AddType, which skips and reports a repeated pair.
 */
using System;
using System.Collections.Generic;

namespace MarinePlotter
{
    public class ClassRecords
    {
        /// <summary>
        /// Keyed by rcid, so enumeration runs in ascending id order.
        /// </summary>
        public SortedDictionary<UInt16, ClassRecordTypes> records = new SortedDictionary<ushort, ClassRecordTypes>();

        public ClassRecords()
        {

        }

        public void Add(UInt16 rcid, string rcnm)
        {
            if (records.ContainsKey(rcid) == false)
            {
                records.Add(rcid, new ClassRecordTypes(rcid,rcnm));
            }
            else
            {
                records[rcid].AddType(rcid, rcnm);
            }
        }

    }

    public class ClassRecordTypes
    {
        public List<string> types = new List<string>();

        public ClassRecordTypes(UInt16 rcid, string rcnm)
        {
            AddType(rcid, rcnm);
        }

        public void AddType(UInt16 rcid, string rcnm)
        {
            foreach (string str in this.types)
            {
                // Exact, case-sensitive match; a repeat is reported and not added, so each id's
                // list holds unique names.
                if (str == rcnm)
                {
                    ClassErrors.Write("Error1341", "ClassRecords", String.Format(".RCID + RCNM not unique for rcid {0} rcnm {1}", rcid, rcnm));
                    return;
                }
            }
            this.types.Add(rcnm);
        }
    } 

}

/*
 * Parses AGEN, FIDN and FIDS from text and rebuilds lnam after each successful set. lnam is the
 * fields packed little-endian into eight bytes, written as decimal numbers each followed by a
 * comma.
 */
using System;

namespace MarinePlotter
{
    public class ClassFOID
    {
        public uint agen;    
        public uint fidn;    
        public uint fids;
        public string lnam = "";

        public ClassFOID() { }

        /// <summary>
        /// accepts string value and converts it to appropriate type
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            string name = DataType.name;
            string type = DataType.type;

            // Hyphens are removed before parsing, so "12-34" parses as 1234 and "-5" as 5 instead
            // of overflowing.
            if (value.IndexOf('-') > -1) value = value.Replace("-", "");

            try
            {
                switch (name)
                {
                    case "AGEN": agen = Convert.ToUInt32(value); break;
                    case "FIDN": fidn = Convert.ToUInt32(value); break;
                    case "FIDS": fids = Convert.ToUInt32(value); break;
                    default: ClassErrors.Write("Error1332", "ClassFOID", String.Format(".SetValue: unknown property [{0}]", name)); break;
                }
                // This runs after every set that does not throw, including an unknown name, so
                // lnam shows the fields set so far with the rest at 0. A failed parse skips it and
                // leaves the earlier lnam.
                MakeLNAM();
            }
            catch (Exception e) { ClassErrors.Write("Error1333", "ClassFOID", String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", name, value, type, e.Message)); }
        }

        private void MakeLNAM()
        {
            // The layout is 2 bytes of agen, 4 of fidn and 2 of fids; any higher bits of agen and
            // fids are dropped.
            byte[] bytes = new byte[8];
            uint ui;

            ui = agen;
            bytes[0] = (byte)(ui & 0xFF);
            ui = ui >> 8;
            bytes[1] = (byte)(ui & 0xFF);
            ui = fidn;
            bytes[2] = (byte)(ui & 0xFF);
            ui = (ui >> 8);
            bytes[3] = (byte)(ui & 0xFF);
            ui = (ui >> 8);
            bytes[4] = (byte)(ui & 0xFF);
            ui = (ui >> 8);
            bytes[5] = (byte)(ui & 0xFF);
            ui = fids;
            bytes[6] = (byte)(ui & 0xFF);
            ui = ui >> 8;
            bytes[7] = (byte)(ui & 0xFF);

            // For example, agen 550, fidn 1 and fids 2 give bytes 38,2 then 1,0,0,0 then 2,0, so
            // lnam becomes "38,2,1,0,0,0,2,0," with a trailing comma.
            lnam = "";
            for (int i = 0; i < 8; i++)
                lnam += string.Format("{0},",bytes[i]);
        }

    }
}

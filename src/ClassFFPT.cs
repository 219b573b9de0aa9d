/*
 * Stores a record's LNAM and COMT text as given and parses RIND as an unsigned number, all set by
 * field name. Unknown names and parse failures are logged through ClassErrors.
 */
using System;


namespace MarinePlotter
{
    public class ClassFFPT
    {
        public uint agen;    
        public uint fidn;    
        public uint fids;
        /// <summary>
        /// The two text fields start as "" so they are never null before SetValue runs.
        /// </summary>
        public string lnam = "";
        public uint rind;
        public string comt = "";    


        public ClassFFPT() { }

        /// <summary>
        /// accepts string value and converts it to appropriate type
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {

            string name = DataType.name;
            string type = DataType.type;

            try
            {
                switch (name)
                {
                    // LNAM and COMT are stored as raw strings, so only RIND can reach the
                    // Error1331 catch.
                    case "LNAM": lnam = value; break;
                    case "RIND": rind = Convert.ToUInt32(value); break;
                    case "COMT": comt = value; break;

                    // An unknown name is logged and no field changes.
                    default: ClassErrors.Write("Error1330", "ClassFFPT", String.Format(".SetValue: unknown property [{0}]", name)); break;
                }
            }
            catch (Exception e) { ClassErrors.Write("Error1331", "ClassFFPT", String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", name, value, type, e.Message)); }
        }
    }
}

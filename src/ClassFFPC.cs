/*
 * Stores three unsigned values set by field name from text. Unknown names and parse failures are
 * reported on the console instead of through ClassErrors.
 */
using System;


namespace MarinePlotter
{
    public class ClassFFPC
    {
        public uint ffui;    
        public uint ffix;    
        public uint nfpt;    

        public ClassFFPC() { }

        /// <summary>
        /// accepts string value and converts it to appropriate type
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {

            // The type is used only in the failure message.
            string name = DataType.name;
            string type = DataType.type;

            try
            {
                switch (name)
                {
                    // Convert.ToUInt32 throws on text that is not a number or is out of range, and
                    // the catch below reports that with the value and type.
                    case "FFUI": ffui = Convert.ToUInt32(value); break;
                    case "FFIX": ffix = Convert.ToUInt32(value); break;
                    case "NFPT": nfpt = Convert.ToUInt32(value); break;           


                    default: Console.WriteLine("ERROR: ClassFFPC.SetValue ... unknown property [{0}]", name); break;
                }
            }
            catch (Exception e) { Console.WriteLine("ERROR: ClassFFPC.SetValue [{0}] to type [{1}] ... {2}", value, type, e.Message); }
        }
    }
}

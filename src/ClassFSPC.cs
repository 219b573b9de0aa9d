using System;

namespace MarinePlotter
{
    // support for SFSPT (feature subfield for link multiling x,y .. vector data)
    public class ClassFSPC
    {
        public uint fsui = 0;  //FSUI  22   Feature subfield integer U      Feature subfield index number
        public uint fsix = 0;  //FSIX  10   Feature subfield integer U      Feature subfield index character number
        public uint nspt = 0;  //NSPT  12   Feature subfield integer U      Feature subfield number of points

        public ClassFSPC()
        {

        }

        /// <summary>
        /// Unknown names and unparsable values are only logged to the console, so a bad subfield
        /// leaves the field at its prior value, zero for a fresh instance.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            // The type is read only so that a conversion failure can report it.
            string name = DataType.name;
            string type = DataType.type;

            try
            {
                switch (name)
                {
                    // Convert.ToUInt32 treats null as zero and throws on negative or non-numeric
                    // text, which the catch below reports.
                    case "FSUI": fsui = Convert.ToUInt32(value); break;
                    case "FSIX": fsix = Convert.ToUInt32(value); break;
                    case "NSPT": nspt = Convert.ToUInt32(value); break;
                    default: Console.WriteLine("ERROR: ClassFSPC.SetValue ... unknown property [{0}]", name); break;
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine("ERROR: ClassFSPC.SetValue [{0}] to type [{1}] ... {2}",value, type, exception.Message);
            }
        }
    }

}

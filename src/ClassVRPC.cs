using System;

namespace MarinePlotter
{
    /// <summary>
    /// Vector record pointer control; errors go to the console instead of ClassErrors.
    /// </summary>
    public class ClassVRPC // CT2D
    {
        public uint vpui;//  8 VPUI Vector pointer update indicator
        public uint vpix;// 10 VPIX Vector pointer index
        public uint nvpt;// 12 NVPT Number of vector pointers

        public ClassVRPC()
        {
        }

        public void SetValue(ClassDataType DataType, string value)
        {
            var name = DataType.name;
            var type = DataType.type;
            try
            {
                // Each field is parsed on its own; a failed field is reported and leaves its
                // previous value.
                switch (name)
                {
                    // name            Description
                    case "VPUI": vpui = Convert.ToUInt32(value); break; //  8 VPUI Vector pointer update indicator
                    case "VPIX": vpix = Convert.ToUInt32(value); break; // 10 VPIX Vector pointer index
                    case "NVPT": nvpt = Convert.ToUInt32(value); break; // 12 NVPT Number of vector pointers
                    default:
                        Console.WriteLine("ERROR: ClassVRPC.SetValue ... unknown property [{0}]", name);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("ERROR: ClassVRPC.SetValue [{0}] to type [{1}] ... {2}", value, type, e.Message);
            }
        }
    }
}

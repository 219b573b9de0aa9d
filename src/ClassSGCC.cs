/*
 * Stores three unsigned integer values set by name from text. SetValue chooses the field from the
 * descriptor's name, converts the string and reports problems on the console instead of throwing.
 */
using System;

namespace MarinePlotter
{
    public class ClassSGCC
    {
        public uint ccui;
        public uint ccix;  
        public uint ccnc;

        /* CCUI - Unique Chart Description */
        /* CCNC - Edition Number */
        /* CCIX - Intermediate File Update Number */

        public ClassSGCC()
        {
        }

        public void SetValue(ClassDataType DataType, string value)
        {
            string name = DataType.name;
            string type = DataType.type;
            try
            {
                switch (name)
                {
                    // A null value converts to 0, while text such as "-1" or "abc" throws and
                    // leaves the field's previous value in place.
                    case "CCUI": ccui = System.Convert.ToUInt32(value); break;
                    case "CCIX": ccix = System.Convert.ToUInt32(value); break;
                    case "CCNC": ccnc = System.Convert.ToUInt32(value); break;
                    // Unknown names change no field.
                    default: Console.WriteLine("ERROR: ClassSGCC.SetValue ... unknown property [{0}]", name); break;
                }
            }
            catch (System.Exception ext)
            {
                Console.WriteLine("ERROR: ClassSGCC.SetValue [{0}] to type [{1}] ... {2}", value, type, ext.Message);
            }
        }

    } // ClassSGCC
} // namespace

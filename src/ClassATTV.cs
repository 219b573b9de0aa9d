/*
 * Holds one attribute label and value belonging to a vector record, filled one subfield at a time
 * through SetValue. Unknown subfield names and failed conversions are written to ClassErrors
 * instead of being thrown, so parsing carries on with the field left as it was.
 */
using System;

namespace MarinePlotter
{
    public class ClassATTV
    {// not a geographic feature
        public uint attl;//  8 ATTL Attribute label
        public string atvl = "";//  9 ATVL Attribute value

        public ClassATTV()
        {
        }

        /// <summary>
        /// ATTL goes through Convert.ToUInt32, so text such as "-3" or "abc" lands in the catch and
        /// attl keeps its earlier value, 0 if never set. ATVL is stored exactly as given.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            var name = DataType.name;
            var type = DataType.type;
            try
            {
                switch (name)
                {
                    // name            Code // Descriptoin
                    case "ATTL": attl = Convert.ToUInt32(value); break; //  8 ATTL Attribute label
                    case "ATVL": atvl = value; break; //  9 ATVL Attribute value
                    default:
                        ClassErrors.Write("Error1317", "ClassATTV",
                            String.Format(".SetValue: unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1318", "ClassATTV",
                    String.Format(".SetValue: [{0}] [{1}] to type [{2}] ... {3}", name, value, type, e.Message));
            }
        }


    }
}

/*
 * Holds one feature-record attribute as an unsigned type code and a text value, filled one
 * subfield at a time through SetValue.
 */
using System;
//  S-57 Feature record attribute subfield

namespace MarinePlotter
{
    public class ClassATTF
    {
        // Attribute Type Code
        public uint attl = 0;
        // Attribute Value
        public string atvl = "";

        public ClassATTF() { }

        /// <summary>
        /// Routes the value by subfield name: ATTL is converted to an unsigned code, ATVL is kept
        /// as given, and any other name is logged. A value Convert.ToUInt32 rejects, such as "abc"
        /// or "-1", is logged and leaves attl unchanged.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            string name = DataType.name;
            string type = DataType.type;
            try
            {
                switch (name)
                {
                    case "ATTL":
                        attl = Convert.ToUInt32(value);
                        break;

                    case "ATVL":
                        atvl = value;
                        break;

                    default:
                        ClassErrors.Write("Error1315", "ClassATTF", string.Format(".SetValue: Unknown property [{0}]", name));
                        break;
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1316", "ClassATTF", string.Format(".SetValue: [{0}] to type [{1}] ... {2}", value, type, ex.Message));
            }
        }
    }
}

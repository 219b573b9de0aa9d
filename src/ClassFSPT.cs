/*
 * Holds one spatial pointer of a feature record, with the target record name and id, orientation,
 * usage and mask, filled one subfield at a time through SetValue.
 */
using System;

namespace MarinePlotter
{
    public class ClassFSPT // NAME
    {
        public uint rcnm;//  1 MNEM Record name
        public uint rcid;//  2 RCID Record identification number
        public uint ornt;//  8 ORNT Orientation
        public uint usag;//  9 USAG Usage indicator
        public uint mask;// 10 MASK Mask
        /// <summary>
        /// Starts as an empty record; SetValue never fills it.
        /// </summary>
        public ClassVRID VRID=new ClassVRID();
        public string name = "";

        public ClassFSPT()
        {
        }

        /// <summary>
        /// The local is called dataName because name is the field that keeps the raw NAME text.
        /// Conversion failures are logged with the stack trace and leave the field unchanged.
        /// </summary>
        public void SetValue(ClassDataType DataType, string value)
        {
            var dataName = DataType.name;
            var type = DataType.type;

            try
            {
                switch (dataName)
                {
                    // name            To        Description
                    case "NAME": name = value;
                        // The NAME text is decoded into bytes: byte 0 gives rcnm and bytes 1 to 4
                        // give rcid, so rcid needs at least five bytes. Text of one character or
                        // less, a null result or too few bytes leaves the existing values.
                        if (name.Length > 1)
                        {
                            var bytes = ClassISO8211.GetBytesFromByteFields(name);
                            if (bytes != null)
                            {
                                if (bytes.Length > 0) rcnm = bytes[0];
                                if (bytes.Length > 4) rcid = ClassISO8211.GetUIntFromByteArray(bytes, 1, 4);
                            }
                        }  
                        break; // name
                    case "ORNT": ornt = Convert.ToUInt32(value); break; //  8 ORNT Orientation
                    case "USAG": usag = Convert.ToUInt32(value); break; //  9 USAG Usage indicator
                    case "MASK": mask = Convert.ToUInt32(value); break; // 10 MASK Mask
                    default:
                        ClassErrors.Write("Error1337", "ClassFSPT",
                            String.Format(".SetValue: unknown property [{0}]", dataName));
                        break;
                }
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1338", "ClassFSPT",
                    string.Format(".SetValue: [{0}] [{1}] to type [{2}]\r\n{3}\r\n{4}", dataName, value, type, e.Message, e.StackTrace));
            }
        }
    }
}

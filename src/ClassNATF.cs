/*
 * Holds an attribute pair, an unsigned number and a text value, filled one field at a time by
 * SetValue, which picks the field by the data type's name and logs unknown names or failed
 * conversions instead of throwing.
 */
using System;

namespace MarinePlotter
{
    public class ClassNATF
    {
		public UInt32 attl = 0;
		public string atvl = "";

		public ClassNATF() { }



		public void SetValue(ClassDataType DataType, string value)
		{

			string name = DataType.name;
			string type = DataType.type;
			try
			{
				switch (name)
				{
					case "ATTL":
						// Non-numeric, negative or overflowing text makes Convert throw; the catch
						// below logs it and attl keeps its previous value.
						attl = Convert.ToUInt32(value);
						break;
					case "ATVL":
						atvl = value;
						break;
					default:
						ClassErrors.Write("Error1339", "ClassNATF", string.Format(".SetValue: unknown property [{0}]", name));
						break;

				}
			}
			catch(Exception e)
			{
				ClassErrors.Write("Error1340", "ClassNATF", string.Format(".ERROR ClassATTL.SetValue [{0}] to type [{1}] ... {2}", value, type, e.Message));
			}
		}
	}
}

using System;

namespace MarinePlotter
{
	/// <summary>
	/// Numbering starts at 1, so a default value of 0 is none of these.
	/// </summary>
	public enum ChartType { ENC = 1, MCG = 2, RNC = 3, IMG = 4, Unknown = 5 }

	/// <summary>
	/// ISO8211 one subfield
	/// </summary>
	public struct ChartData
	{
		/// <summary>
		/// RI=03 means RecordIdentifier = 3
		/// </summary>
		public string RI;
		/// <summary>
		/// Tells which of the value fields below holds the subfield value.
		/// </summary>
		public string subFieldName;
		public string subFieldType;
		public uint subFieldUInt;
		public Int32 subFieldInt;
		public float subFieldFloat;
		public string subFieldString;
		public string subFieldBString;
		/// <summary>
		/// Running count of data read, in kilobytes.
		/// </summary>
		public uint nKiloBytesRead;
	}
}

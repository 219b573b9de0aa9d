namespace MarinePlotter
{
	/// <summary>
	/// Latitude and longitude in degrees
	/// </summary>
	public struct POINTD
	{
		/// <summary>
		/// Latitude in degrees, north positive by usual convention.
		/// </summary>
		public double lat;
		public double lon;
	}
}

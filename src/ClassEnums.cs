namespace MarinePlotter
{
	/// <summary>
	/// Navigational purpose of a chart
	/// </summary>
	public enum PURPOSE
	{
		/// <summary>
		/// All selects every purpose, not one chart level.
		/// </summary>
		All,
		Overview,
		General,
		Coastal,
		Approach,
		Harbour,
		Berthing
	}

	/// <summary>
	/// Kind of rectangle drawn around charts
	/// </summary>
	public enum RectangleType
	{
		/// <summary>
		/// None means no rectangle is drawn.
		/// </summary>
		Purpose,
		Scale,
		Area,
		None
	}
}

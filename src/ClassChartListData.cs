namespace MarinePlotter
{
	//--------------------------------------------------------------------------
	///	<summary>
	///
	///	Purpose:    Keep data about the charts in the list.
	///
	///
	///	Created:	8/30/2017 (moved here from existing file)
	///
	///	Revisions:
	///		-	8/30/2017	Moved ClassChartListData to file ClassChartListData.cs
	///
	///	</summary>
	//--------------------------------------------------------------------------
	//

	public class	ClassChartListData
	{
		/// <summary>
		/// Pairs a chart's rectangle with its file path, both stored exactly as given.
		/// </summary>
		public	ClassRectangleLatLon	R;
		public	string			path = "";

		public	ClassChartListData(ClassRectangleLatLon R, string path)
		{
			this.path = path;
			this.R    = R;
		}

	}//class ClassChartListData
}

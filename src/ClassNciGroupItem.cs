namespace MarinePlotter
{
	/// <summary>
	/// Purpose:	Handle the data defining one source (NCI-earth_z10_bluemarble1k) and how it and
	///				its group are associated with folders on the Local, NZ, and Google servers.
	///
	/// Created:	1/25/2015
	///
	/// Dependencies:
	///
	///		-	ClassNciGroupData
	///
	/// Updated:	07-13-15
	///
	/// Notes:
	///
	///		Group information is saved in a file in ...
	///
	///		ClassRegistry.GetMarinePlotterDataFolder() + ClassNciGroup.associationsFile ... which is<documents folder>\\MarinePlotter\\TileGroupSourceFolder.associations.
	///
	///		GroupData --> name = name of selection group ... Select source then action group button
	///				  --> selectedItem = The group member selected by clicking a pushbutton or selecting from a region menu
	///				  --> groupItems --> Dictionary ==> key = Source
	///									value = dictionary keyed by folder with entry = key
	///		valueData = folder & attribution document details ... things like NCI-earth, z10, and bluemarble
	///
	/// </summary>
	public class ClassNciGroupItem
	{
		/// <summary>
		/// Folder and attribution may be empty. FileSave leaves empty values out, and on load a
		/// missing folder reads back as empty.
		/// </summary>
		public string attribution = "";		//	C:\Documents\MarinePlotter\Attribution\NCI-earth_z10_bluemarble1k_NOAA.attribution
		public string folder = "";			//	D:\NOAA_GPS\GE_Local_Tiles
		public string source = "";			//	key = source = z10 = map scale = chart scale

		//	--------------------
		//	Class Constructor
		//	--------------------

		/// <summary>
		/// Purpose:	Construct it!
		/// </summary>
		/// <param name="source"></param>
		/// <param name="folder"></param>
		/// <param name="attribution"></param>
		public ClassNciGroupItem(string source, string folder, string attribution)
		{
			// Values are stored as given, with no checks for blank or null.
			this.folder = folder;
			this.source = source;
			this.attribution = attribution;
		}
	}//class ClassNciGroupItem
}

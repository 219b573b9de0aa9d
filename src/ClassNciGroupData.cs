namespace MarinePlotter{using System;using System.Collections.Generic;

	/// <summary>
	/// Purpose:	Contains details about the group selector that are used in the
	///				class ClassMyWebBrowser.GoToLocation.
	/// 
	/// Created:	12/10/2014
	/// 
	/// Dependencies:
	/// 
	///		-	ClassNciGroup
	///		-	ClassNciGroupItem
	///		-	ClassMyWebBrowser
	///		-	ClassList.FileOpen
	///		-	ClassOwner ... uses in a subtle way for things like .SelectedItem
	/// 
	/// - Updated:	07-13-15
	///
	/// </summary>
	public class ClassNciGroupData
	{
		//	The key is the source ... NCI-earth_z10_bluemarble1k
		//	NCI-earth_z10_bluemarble1k means ... source Z10 bluemarble1k
		public Dictionary<string, ClassNciGroupItem> groupItems = new Dictionary<string, ClassNciGroupItem>();

		//	The name assigned the the group ... such as NCI Local, Global Research, United States, etc
		public string groupName = "";

		//	The name of the last source this group selected
		public string selectedItem = "";

		//	--------------------
		//	Class Constructor
		//	--------------------

		//	A key is used to add the ClassNciGroupData object as follows:
		//
		//		MainFrm.SelectGroup.AddNode(UsGroupD);
		//		ClassNciGroup.groupData.Add("United States", UsGroupD);

		/// <summary>
		/// Purpose:	Construct it!
		/// </summary>
		/// <param name="groupName"></param>
		public ClassNciGroupData(string groupName)
		{
			this.groupName = groupName;
		}

		//	--------------------
		//	Class Functions
		//	--------------------

		public bool Rename(string oldSource, string newSource)
		{
			// Returns false for a blank name or an unknown oldSource.
			if (string.IsNullOrWhiteSpace(oldSource)) return false;
			if (string.IsNullOrWhiteSpace(newSource)) return false;
			if (!groupItems.ContainsKey(oldSource)) return false;
			if (newSource != oldSource && groupItems.ContainsKey(newSource)) return false;

			ClassNciGroupItem i = groupItems[oldSource];
			groupItems.Remove(oldSource);

			// The item's source is kept equal to its dictionary key.
			i.source = newSource;
			groupItems.Add(newSource, i);

			return true;
		}

		/// <summary>
		/// Purpose:	Add source to a group if not already present.
		/// 
		///	note		Opposite of this function is Delete.
		///	</summary>
		/// <param name="source"></param>
		/// <param name="folder"></param>
		/// <param name="attribution"></param>
		public void Add(string source, string folder, string attribution)
		{
			if (string.IsNullOrWhiteSpace(source))
			{
				// ClassNciGroup.FileOpen catches this and logs it.
				throw new Exception("The source is undefined.");
			}

			ClassNciGroupItem i;
			// Updating an existing source does not mark the groups modified. Only adding a new one
			// does.
			if (groupItems.ContainsKey(source))
			{
				i = groupItems[source];
				i.attribution = attribution;
				i.folder = folder;
			}
			else
			{
				i = new ClassNciGroupItem(source, folder, attribution);

				groupItems.Add(source, i);

				ClassNciGroup.Modified();
			}
		}

		/// <param name="source"></param>
		public bool Delete(string source)
		{
			// Always returns true, whether the source was missing, removed, or removal failed.
			if (groupItems.ContainsKey(source))
			{
				try
				{
					groupItems.Remove(source);

					ClassNciGroup.Modified();
				}
				catch (Exception e)
				{
					ClassErrors.Write("Error1756", "ClassNciGroup", string.Format(".Delete source ... {0}: {1}", source, e.Message));
					return true;
				}
			}

			return true;
		}

		/// <summary>
		///  Whether the source is present in this group
		/// </summary>
		/// <param name="source"></param>
		/// <returns></returns>
		public bool Exists(string source)
		{
			return groupItems.ContainsKey(source);
		}

	}//class ClassNciGroupData
}

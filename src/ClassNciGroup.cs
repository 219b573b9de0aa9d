namespace MarinePlotter
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Xml;

	//--------------------------------------------------------------------------
	/// <summary>
	/// Purpose:	Handle groups that contain NCI selection items.
	/// 
	/// Created
	/// 
	///		-	11/10/2014
	///		
	/// Dependencies:
	/// 
	///		-	ClassFolders
	///		-	ClassRegistry
	///		-	Subordinate to ClassOwner
	/// 
	/// Update
	/// 
	///		-	07-13-15
	///		
	/// Notes
	/// 
	///		-	This class is Static and controls the use of several objects:
	///		
	///			-	ClassNciGroup
	///			-	ClassNciGroupData
	///			-	ClassNciGroupItem
	/// 
	/// </summary>
	/// <remarks>
	/// 
	/// http://www.codeguru.com/csharp/.net/net_xml/article.php/c4441/Understanding-XmlReader-and-XmlWriter-in-the-NET-Framework.htm
	/// 
	/// </remarks>
	//--------------------------------------------------------------------------
	//
	using System.Xml.Serialization;

	//
	//	Source 1    --> Folder --┐
	//	Source 2    --> Folder   |
	//	Source ...  --> ...      |-- GroupData --- GroupName
	//	                       --┘
	//

	static class ClassNciGroup
	{
		#region Class Variables

		/// <summary>
		/// Starts with a backslash because it is appended directly to the data folder path.
		/// </summary>
		private static readonly string  associationsFile = "\\TileGroupSourceFolder.associations";

		//	Use this to ensure we only save when needed.
		//	Static so will remain the same no matter what group is being accessed.
		//	Static updated by .Delete, .Add (or .AddSource), .FileOpen and .FileSave.
		//	.FileOpen sets to false.   .FileSave sets to false, .AddSource & .Delete set to true

		private static bool modified = false;

		//	Dictionary of groups
		//	Static so will remain the same no matter what group is being accessed.

		public static Dictionary<string, ClassNciGroupData> groupData = new Dictionary<string, ClassNciGroupData>();

		#endregion Class Variables


		#region Functions dealing with the entire ClassNciGroup class and groups within groupData

		/// <summary>
		/// Tells if a group has been defined.
		/// </summary>
		/// <param name="groupName"></param>
		public static bool Exists(string groupName)
		{
			// Keys are compared case-sensitively by the dictionary.
			return	groupData.ContainsKey(groupName);
		}

		/// <summary>
		/// Adds an entry to the groupData dictionary.
		/// </summary>
		/// <param name="groupName"></param>
		public static bool Add(string groupName)
		{
			//	If the group has not been defined, define it as empty.

			if (groupData.ContainsKey(groupName))  return true;

			// Only a new group sets modified. Adding an existing name changes nothing and still
			// returns true.
			ClassNciGroupData d = new ClassNciGroupData(groupName);
			groupData.Add(groupName, d);
			modified = true;

			return true;
		}

		/// <summary>
		/// Deletes the specified group.
		/// </summary>
		/// <param name="groupName"></param>
		public static bool Delete(string groupName)
		{
			// A missing group is not an error and returns true.
			if (!groupData.ContainsKey(groupName))  return true;

			groupData.Remove(groupName);
			modified = true;

			return true;
		}

		public static void SetModified(bool value)
		{
			modified = value;
		}

		public static bool IsModified()
		{
			return modified;
		}

		public static void Modified()
		{
			modified = true;
		}

		/// <summary>
		/// Opens the associations file that defines how the sources (Oct, Z9, BAA, etc)
		/// are associated with the folders on the Local, New Zealand, and Google servers.
		/// </summary>
		/// <returns></returns>
		public static bool FileOpen()
		{
			string document = ClassRegistry.GetMarinePlotterDataFolder();
			if (string.IsNullOrWhiteSpace(document))
			{
				ClassErrors.Write("Error1744", "ClassNciGroup", ".FileOpen[1] ... Document folder undefined.");
				return false;
			}
			else if (!Directory.Exists(document))
			{
				ClassErrors.Write("Error1745", "ClassNciGroup", string.Format(".FileOpen: could not find \r\nFolder: {0}", document));
				return false;
			}

			string filename = document + associationsFile;
			if (!File.Exists(filename))
			{
				// Builds and saves default groups when no file exists, but returns false because
				// nothing was read.
				MakeDefaultGroups();
				return false;
			}

			// Loading replaces every group in memory.
			groupData.Clear();

			XmlReaderSettings	settings = new XmlReaderSettings();
			// Fragment is needed because the file has no single root. The header and each group
			// sit side by side at the top level.
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IgnoreWhitespace = true;
			settings.IgnoreComments = true;

			try
			{
				//--------------------------------
				// Open the associations file
				//--------------------------------

				using (XmlReader r = XmlReader.Create(filename, settings))
				{

					//--------------------------------
					// Position to the header
					//--------------------------------

					if (!ReadHeader(r, filename))
					{
						return false;
					}

					//
					//	Now read each group and other items
					//

					string name = "";
					string attribution = "";
					string source = "";
					// name and select persist between elements, so each source goes to the most
					// recently read group.
					string folderPath = "", select = "";        // folderPath = FolderAttribute.Value, select = SelectAttribute.Value

					while (r.Read())
					{
						if (r.IsStartElement())
						{
							//	Tile = group = group folder-source association
							//	Source = source = map scale = chart scale

							string tag = r.Name.ToUpper();

							// Tags are upper-cased, so element names match in any case.
							if (tag == "GROUP")
							{
								//--------------------------------
								// Read the attributes
								//--------------------------------

								name = "";
								select = "";

								if (r.HasAttributes)
								{
									//	Tile = group

									while (r.MoveToNextAttribute())
									{
										// An xmlns attribute is accepted as the group name as
										// well.
										if (r.Name.ToLower() == "name" || r.Name.ToLower() == "xmlns")
										{
											name = r.Value;
											if (Exists(name))
											{
												// A duplicate group stops the whole load. Groups
												// read so far stay in groupData.
												ClassErrors.Write("Error1746", "ClassNciGroup", string.Format(".FileOpen: Group {0} already defined.\r\n{1}", name, filename));
												modified = false;
												return false;
											}
											// Add sets modified. It is cleared again once loading
											// succeeds.
											Add(name);
										}
										else
										{
											if (r.Name.ToLower() == "select")
											{
												select = r.Value;
											}
										}
									}
								}

								//	Reposition XmlReader on the element so we can .Read for the next element.

								r.MoveToElement();
							}

							//--------------------------------
							// Source = source = map scale = chart scale
							//--------------------------------

							if (tag == "SOURCE")
							{
								if (r.HasAttributes)
								{
									source = "";
									folderPath = "";
									attribution = "";
									while (r.MoveToNextAttribute())
									{
										string t = r.Name.ToUpper();
										if (t == "FOLDER")
										{
											folderPath = r.Value;
										}
										else if (t == "ATTRIBUTION")
										{
											attribution = r.Value;
										}
										else if (t == "NAME" || t == "XMLNS")
										{
											source = r.Value;
										}
									}
								}

								//	Reposition XmlReader on the element so we can .Read for the next element.

								r.MoveToElement();

								if (string.IsNullOrWhiteSpace(name))
								{
									// A source that appears before any group is logged and
									// skipped.
									ClassErrors.Write("Error1747", "ClassNciGroup", string.Format(".FileOpen: Group not defined for source {0}\r\n{1}", source, filename));
								}
								else if (!string.IsNullOrWhiteSpace(source))
								{
									ClassNciGroupData d;
									if (groupData.ContainsKey(name))
									{
										d = groupData[name];
									}
									else
									{
										Add(name);
										d = groupData[name];
									}

									if (d.groupItems.ContainsKey(source))
									{
										// For a duplicate source the first entry is kept.
										ClassErrors.Write("Error1748", "ClassNciGroup", string.Format(".FileOpen: Source {0} already defined for group {1}\r\n{2}",
																					source, name, filename));
									}
									else
									{
										if (string.IsNullOrWhiteSpace(attribution))
										{
											//	Use the default attribution file path for this source.

											attribution = string.Format("{0}\\{1}.attribution",
																		ClassFolders.GetAttributionFolder(), source);
										}

										d.selectedItem = select;

										//                      v--- Note that Add can modify IsModified.
										try
										{
											// A blank source makes Add throw. The error is logged
											// and reading continues.
											d.Add(source, folderPath, attribution);
										}
										catch (Exception e)
										{
											ClassErrors.Write("Error2203", "ClassNciGroup", string.Format(".FileOpen: {0}", e.Message));
										}
									}
								}
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// A parse or IO error aborts the load, leaving whatever groups were already read.
				ClassErrors.Write("Error1749", "ClassNciGroup", string.Format(".FileOpen: {0}", e.Message));
				modified = false;
				return false;
			}

			// What is in memory now matches the file, so nothing needs saving.
			modified = false;

			return true;
		}

		/// <summary>
		/// Purpose:	Save the associtaions of sources to folders.
		/// </summary>
		/// <returns></returns>
		public static bool FileSave()
		{
			// Nothing is written unless a change was flagged.
			if (!modified)  return true;        // already saved.

			string document = ClassRegistry.GetMarinePlotterDataFolder();
			if (string.IsNullOrWhiteSpace(document))
			{
				ClassErrors.Write("Error1750", "ClassNciGroup", ".FileSave[1] ... Document folder undefined.");
				return false;
			}
			else if (!Directory.Exists(document))
			{
				ClassErrors.Write("Error1751", "ClassNciGroup", string.Format(".FileSave ... could not find the folder:\r\n'{0}'", document));
				return false;
			}

			string path = document + associationsFile;

			//	Save the prior version.

			if (File.Exists(path))
			{
				try
				{
					// The backup is overwritten on every save. If copying fails, the save still
					// goes ahead.
					File.Copy(path, path + " - prior", true);
				}
				catch (Exception e)
				{
					ClassErrors.Write("Error1752", "ClassNciGroup", string.Format(".FileSave ... error creating copy of prior associations: {0}", e.Message));
				}
			}

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			settings.IndentChars = " ";
			settings.Indent = true;

			try
			{
				// Groups and sources are written in dictionary order. An empty select, folder or
				// attribution is left out.
				using (XmlWriter writer = XmlWriter.Create(path, settings))
				{
					//	This makes it valid XML but it is nice to document what it is for.
					//	Makes reading these files much easier.

					writer.WriteElementString("Tile-Group-Source-Folder-Association", "1.0");

					foreach (string groupName in groupData.Keys)
					{
						writer.WriteStartElement("group");
						writer.WriteAttributeString("name", groupName);

						ClassNciGroupData d = groupData[groupName];
						if (!string.IsNullOrWhiteSpace(d.selectedItem))
						{
							writer.WriteAttributeString("select", d.selectedItem);
						}

						foreach (string sourceName in d.groupItems.Keys)
						{
							writer.WriteStartElement("source");
							writer.WriteAttributeString("name", sourceName);

							ClassNciGroupItem i = d.groupItems[sourceName];
							if (!string.IsNullOrWhiteSpace(i.folder))
							{
								writer.WriteAttributeString("folder", i.folder);
							}
							if (!string.IsNullOrWhiteSpace(i.attribution))
							{
								writer.WriteAttributeString("attribution", i.attribution);
							}

							writer.WriteEndElement();
						}
						writer.WriteEndElement();
					}
				}
			}
			catch (Exception e)
			{
				ClassErrors.Write("Error1753", "ClassNciGroup", string.Format(".FileSave ... XmlWriter.Create {0}\r\n{1}", path, e.Message));
				return false;
			}

			//	Just saved the associations file.

			modified = false;

			return true;
		}

		/// <summary>
		/// Position the XmlReader to the header
		/// </summary>
		/// <param name="r"></param>
		/// <param name="pathname"></param>
		/// <returns></returns>
		private static bool ReadHeader(XmlReader r, string pathname)
		{
			// Skips every node up to the header, matched in any case. If it is never found the
			// file is rejected.
			while (r.Read())
			{
				string tag = r.Name.ToUpper();

				if (tag == "TILE-GROUP-SOURCE-FOLDER-ASSOCIATION")
				{
					// Reposition XmlReader on the element so we can .Read for the next element.
					r.MoveToElement();
					return true;
				}
			}

			ClassErrors.Write("Error1754", "ClassNciGroup", string.Format(".ReadHeader ... Invalid file. Expected 'TILE-GROUP-SOURCE-FOLDER-ASSOCIATION' in:\r\n{0}", pathname));

			return false;
		}

		/// <summary>
		/// Purpose:	Make certain there is at least one group.
		/// </summary>
		private static void MakeDefaultGroups()
		{
			// Defaults are only built when no group is loaded.
			if (groupData.Count > 0) return;

			string dname = ClassFolders.GetAttributionFolder();
			// Without an attribution folder no defaults are made, and groupData stays empty.
			if (string.IsNullOrWhiteSpace(dname)) return;
			if (!Directory.Exists(dname)) return;

			// These three groups exist even if no file matches them. General is created only when
			// some file fits no other group.
			Add("NCI Local");
			Add("New Zealand");
			Add("United States");

			//	Nice to also have the available sources readily available:

			string[] files = Directory.GetFiles(dname, "*.attribution", SearchOption.TopDirectoryOnly);
			int n;
			string source;

			foreach (string pathName in files)
			{
				// Keeps the file name without its extension: ...\NZ-z10.attribution gives NZ-z10.
				n = pathName.LastIndexOf(Path.DirectorySeparatorChar);
				if (n >= 0)
				{
					source = pathName.Substring(n + 1);

					//	The file name (source)

					n = source.LastIndexOf('.');
					if (n >= 0)
					{
						source = source.Substring(0, n);
						if (!source.Contains("GoogleMaps"))
						{
							ClassNciGroupData d;
							// Checks run in this order: exact US, then NCI, then NZ, then General.
							// A name containing both NCI and NZ goes to NCI Local.
							if (source == "US")
							{
								if (!groupData.ContainsKey("United States"))
								{
									d = new ClassNciGroupData("United States");
									groupData.Add("United States", d);
								}
								else
								{
									d = groupData["United States"];
								}

								if (d != null)
								{
									// Default items have no folder and use the full attribution
									// file path.
									ClassNciGroupItem i = new ClassNciGroupItem(source, "", pathName);
									if (!d.groupItems.ContainsKey(source))
									{
										d.groupItems.Add(source, i);
									}
								}
							}
							else if (source.Contains("NCI"))
							{
								if (!groupData.ContainsKey("NCI Local"))
								{
									d = new ClassNciGroupData("NCI Local");
									groupData.Add("NCI Local", d);
								}
								else
								{
									d = groupData["NCI Local"];
								}

								if (d != null)
								{
									ClassNciGroupItem i = new ClassNciGroupItem(source, "", pathName);
									if (!d.groupItems.ContainsKey(source))
									{
										d.groupItems.Add(source, i);
									}
								}
							}
							else if (source.Contains("NZ"))
							{
								if (!groupData.ContainsKey("New Zealand"))
								{
									d = new ClassNciGroupData("New Zealand");
									groupData.Add("New Zealand", d);
								}
								else
								{
									d = groupData["New Zealand"];
								}

								if (d != null)
								{
									ClassNciGroupItem i = new ClassNciGroupItem(source, "", pathName);
									if (!d.groupItems.ContainsKey(source))
									{
										d.groupItems.Add(source, i);
									}
								}
							}
							else
							{
								if (!groupData.ContainsKey("General"))
								{
									d = new ClassNciGroupData("General");
									groupData.Add("General", d);
								}
								else
								{
									d = groupData["General"];
								}

								if (d != null)
								{
									ClassNciGroupItem i = new ClassNciGroupItem(source, "", pathName);
									if (!d.groupItems.ContainsKey(source))
									{
										d.groupItems.Add(source, i);
									}
								}
							}
						}
					}
				}
			}

			// Items above are added straight to groupItems, which does not set the flag, so it is
			// forced here to make FileSave write.
			Modified();

			FileSave();
		}

		#endregion Functions dealing with the entire ClassNciGroup class and groups within groupData

	}//class ClassNciGroup
}

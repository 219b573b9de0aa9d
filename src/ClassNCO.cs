/*
 * Holds chart objects of five kinds (coverages keyed by name, soundings, points, lines and areas)
 * and moves them between memory, a folder of per-kind binary files and a single XML exchange file.
 * Open and Import clear all five collections and refill them, passing object and attribute
 * acronyms through whitelists that log each rejection and set a skipped flag; Save and Export
 * write the collections back, and Save first checks level ranges and prunes rejected items from
 * memory. Two separate vertex lists hold a line or area still being drawn, with append, undo,
 * drawing through the main form's coordinate conversion, and intersection tests against stored
 * lines. The Modified flag is raised by adds, deletes and Import and lowered by Open, Save, Export
 * and Clear. GetNcoList scans tile subfolders whose names carry their bounds and returns
 * one-coverage instances for the files in tiles that overlap a query rectangle.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;

namespace MarinePlotter
{
    /// <summary>
    ///  The ClassNCO class functions to store many chart objects that are orgnize-able by large groups.
    /// </summary>
    public class ClassNCO
    {
        /// <summary>
        /// The setter passes every assigned value to the editor form's UpdateMode, even when the
        /// value is unchanged. Setting the mode, including through Clear, therefore requires
        /// ClassForms.formNcoEditor to be set, or a NullReferenceException follows.
        /// </summary>
        public NCOMODE NcoMode
        {
            get
            {
                return ncoMode;
            }
            set
            {
                ncoMode = value;
                ClassForms.formNcoEditor.UpdateMode(value);
            }
        }

        /// <summary>
        /// Raised when a coverage name is added or removed. Nothing in this class lowers it again,
        /// so callers reset it through CoverageChanged once they have reacted to the change.
        /// </summary>
        private bool coverageChanged = false;
        /// <summary>
        /// Raised by each of the four allow checks whenever they reject an acronym, whether the
        /// check runs during Open, Import, Save or Export. Only the end of a successful Save lowers
        /// it.
        /// </summary>
        private bool dataSkipped = false;
        private bool modified = false;

        /// <summary>
        /// Keyed by coverage name, so a name can appear only once and AddToCoverages ignores a
        /// second place with a name already present. As a SortedDictionary it is enumerated in key
        /// order by the default string comparer, and that is the order in which SaveCoverages and
        /// Export write coverages.
        /// </summary>
        private readonly SortedDictionary<string,ClassNcoCoverage> Coverages = new SortedDictionary<string, ClassNcoCoverage>();
        /// <summary>
        /// Not readonly because SetSoundings replaces the whole list. Code that kept an earlier
        /// SoundingList reference goes on seeing the old list after a replacement.
        /// </summary>
        private List<ClassNcoSounding> Soundings = new List<ClassNcoSounding>();
        /// <summary>
        /// The point, line and area lists accept any number of entries. The AddTo methods only
        /// refuse an element that Contains already finds in the list.
        /// </summary>
        private readonly List<ClassNcoPoint> Points = new List<ClassNcoPoint>();
        private readonly List<ClassNcoLine> Lines = new List<ClassNcoLine>();
        private readonly List<ClassNcoArea> Areas = new List<ClassNcoArea>();
        /// <summary>
        /// These three ranges are written only by the Min/Max scale setters at the end of the
        /// class.
        /// </summary>
        private readonly ClassScaleRange SoundingScaleRange = new ClassScaleRange();
        private readonly ClassScaleRange PointScaleRange = new ClassScaleRange();
        private readonly ClassScaleRange LineScaleRange = new ClassScaleRange();
        
        /// <summary>
        /// Vertices of the line the user is drawing, kept apart from the stored Lines.
        /// SelfIntersect and LinesIntersect test against this list and lock it while doing so.
        /// </summary>
        private readonly List<ClassCoordinate> lineCoordinates = new List<ClassCoordinate>();
        /// <summary>
        /// Vertices of the area the user is drawing, kept apart from the stored Areas until the
        /// caller turns them into an area object.
        /// </summary>
        private readonly List<ClassCoordinate> areaCoordinates = new List<ClassCoordinate>();

        /// <summary>
        /// The backing field starts at None directly, so constructing an instance does not call the
        /// editor form the way the property setter does.
        /// </summary>
        private NCOMODE ncoMode = NCOMODE.None;

        /// <summary>
        /// Clears all five collections, then loads each kind whose file exists, in the order
        /// coverages, soundings, points, lines, areas. A missing file leaves that collection empty.
        /// An exception from a reader propagates, so kinds loaded before the failure keep their
        /// data and Modified is not reset. Neither the in-progress vertex lists nor NcoMode are
        /// touched.
        /// </summary>
        public void Open(string folder)
        {
            Areas.Clear();
            Lines.Clear();
            Points.Clear();
            Soundings.Clear();
            Coverages.Clear();

            string file;

            // Each path joins the folder and a fixed file name with a backslash. The folder is
            // passed on as well, because every reader compares it with the folder string recorded
            // at the head of the file and rejects a mismatch.
            file = string.Format("{0}\\NCO.coverages",folder);
            if(File.Exists(file))
            {
                try
                {
                    OpenCoverages(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }

            file = string.Format("{0}\\NCO.soundings", folder);
            if(File.Exists(file))
            {
                try
                {
                    OpenSoundings(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            
            file = string.Format("{0}\\NCO.points", folder);
            if (File.Exists(file))
            {
                try
                {
                    OpenPoints(folder, file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }

            file = string.Format("{0}\\NCO.lines", folder);
            if (File.Exists(file))
            {
                try
                {
                    OpenLines(folder, file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }

            file = string.Format("{0}\\NCO.areas", folder);
            if (File.Exists(file))
            {
                try
                {
                    OpenAreas(folder, file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }

            // OpenCoverages goes through AddToCoverages, which raises Modified. This line
            // overrides that, so freshly loaded data counts as unchanged.
            Modified = false;
        }

        /// <summary>
        /// Writes each non-empty kind to its file and deletes the file of each empty kind, so the
        /// folder ends up mirroring memory. Before soundings, points, lines and areas are written,
        /// their levels are checked. A failed check throws before that kind's file is written,
        /// while files for the kinds handled earlier in this method have already been replaced.
        /// </summary>
        public void Save(string folder)
        {
            string file;
            
            short zMin;
            short zMax;

            if (!Directory.Exists(folder))
            {
                try
                {
                    Directory.CreateDirectory(folder);
                }
                catch (Exception e)
                {
                    // Only the message is kept: the new exception carries the folder path followed
                    // by the original message, and the original exception type is lost.
                    throw new Exception(string.Format("{0}\\{1}", folder, e.Message));
                }
            }

            // Coverages carry no min/max levels, so they are written without the level check the
            // other kinds get.
            if(Coverages.Count > 0)
            {
                file = string.Format("{0}\\NCO.coverages", folder);
                try
                {
                    SaveCoverages(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                // File.Delete does not throw when the file is absent, and the directory exists at
                // this point, so emptying a kind that never had a file is harmless.
                File.Delete(string.Format("{0}\\NCO.coverages", folder));
            }

            if(Soundings.Count > 0)
            {
                // The seeds are the largest and smallest short values, so the first sounding
                // replaces both. Example: soundings with (min, max) of (2,5) and (0,3) end with
                // zMin 0 and zMax 5, and the check passes.
                zMin = 32767;
                zMax = -32768;
                foreach (ClassNcoSounding sounding in Soundings)
                {
                    // Any negative min or max throws at once. The message shows the running
                    // extremes gathered so far, not the values of the offending sounding.
                    if (sounding.min < 0 || sounding.max < 0)
                    {
                        throw new Exception(string.Format("ClassNCO.Save soundings zMin {0}, zMax {1}",zMin,zMax));
                    }
                    
                    if (zMin > sounding.min)
                    {
                        zMin = sounding.min;
                    }

                    if (zMax < sounding.max)
                    {
                        zMax = sounding.max;
                    }
                }
                
                // Negatives have already thrown inside the loop, so only zMin > zMax can trip
                // here. Because the test uses the overall extremes, a single item (5,3) gives zMin
                // 5 and zMax 3 and throws, while (5,3) together with (1,2) gives 1 and 3 and
                // passes.
                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception(string.Format("ClassNCO.Save soundings zMin {0}, zMax {1}",zMin,zMax));
                }
                
                file = string.Format("{0}\\NCO.soundings", folder);
                try
                {
                    SaveSoundings(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                File.Delete(string.Format("{0}\\NCO.soundings", folder));
            }

            // Same level rule for points. After it passes, SavePoints also removes disallowed
            // points and attributes from memory before writing.
            if(Points.Count > 0)
            {
                zMin = 32767;
                zMax = -32768;
                foreach (ClassNcoPoint pnt in Points)
                {
                    if (pnt.min < 0 || pnt.max < 0)
                    {
                        throw new Exception(string.Format("ClassNCO.Save point zMin {0}, zMax {1}",zMin,zMax));
                    }

                    if (zMin > pnt.min)
                    {
                        zMin = pnt.min;
                    }

                    if (zMax < pnt.max)
                    {
                        zMax = pnt.max;
                    }
                }

                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception(string.Format("ClassNCO.Save points zMin {0}, zMax {1}",zMin,zMax));
                }

                file = string.Format("{0}\\NCO.points",folder);
                try
                {
                    SavePoints(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                File.Delete(string.Format("{0}\\NCO.points", folder));
            }

            // Same level rule for lines. SaveLines then prunes disallowed lines and attributes
            // from the in-memory list before writing.
            if(Lines.Count > 0)
            {
                zMin = 32767;
                zMax = -32768;
                foreach (ClassNcoLine line in Lines)
                {
                    if (line.min < 0 || line.max < 0)
                    {
                        throw new Exception(string.Format("ClassNCO.Save line zMin {0}, zMax {1}", zMin, zMax));
                    }

                    if (zMin > line.min)
                    {
                        zMin = line.min;
                    }

                    if (zMax < line.max)
                    {
                        zMax = line.max;
                    }
                }

                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception(string.Format("ClassNCO.Save lines zMin {0}, zMax {1}", zMin, zMax));
                }
                
                file = string.Format("{0}\\NCO.lines", folder);
                try
                {
                    SaveLines(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                File.Delete(string.Format("{0}\\NCO.lines", folder));
            }

            // Same level rule for areas, followed by SaveAreas, which prunes the in-memory Areas
            // list the same way.
            if(Areas.Count > 0)
            {
                zMin = 32767;
                zMax = -32768;
                foreach (ClassNcoArea area in Areas)
                {
                    if (area.min < 0 || area.max < 0)
                    {
                        throw new Exception(string.Format("ClassNCO.Save areas zMin {0}, zMax {1}",zMin,zMax));
                    }

                    if (zMin > area.min)
                    {
                        zMin = area.min;
                    }

                    if (zMax < area.max)
                    {
                        zMax = area.max;
                    }
                }

                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception(string.Format("ClassNCO.Save areas zMin {0}, zMax {1}",zMin,zMax));
                }

                file = string.Format("{0}\\NCO.areas", folder);
                try
                {
                    SaveAreas(folder,file);
                }
                catch (Exception e)
                {
                    throw;
                }
            }
            else
            {
                File.Delete(string.Format("{0}\\NCO.areas", folder));
            }

            // Lowered only after every file has been written. This also clears rejections that the
            // pruning inside SavePoints, SaveLines and SaveAreas logged during this call.
            dataSkipped = false;
            Modified = false;
        }

        /// <summary>
        /// Empties every collection, then parses the XML in three phases: the NauticalChartObjects
        /// header with its version, the TileCache element with its folder, and then sections in any
        /// order until the end of input. Any exception is rethrown with its message and stack trace
        /// in a new Exception, and the collections keep whatever was added before the failure.
        /// Success raises Modified, because the imported data is not yet in the binary files.
        /// </summary>
        public void Import(string folder, string file)
        {
            Areas.Clear();
            Lines.Clear();
            Points.Clear();
            Soundings.Clear();
            Coverages.Clear();

            // Fragment conformance matches the fragment setting Export writes with. Skipping
            // whitespace, comments and processing instructions means each Read lands only on
            // elements, end tags or text.
            XmlReaderSettings r = new XmlReaderSettings()
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                IgnoreProcessingInstructions = true,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            try
            {
                using (XmlReader xml = XmlReader.Create(file,r))
                {
                    bool ok = false;
                    // Scans forward to the first NauticalChartObjects start element. Any nodes
                    // before it are ignored.
                    while (xml.Read())
                    {
                        if(xml.IsStartElement() && xml.Name == "NauticalChartObjects")
                        {
                            if (xml.HasAttributes)
                            {
                                while(xml.MoveToNextAttribute())
                                {
                                    if (xml.Name == "xmlns")
                                    {
                                        string version = xml.ReadContentAsString();
                                        if (version != "1.0.0.0")
                                        {
                                            throw new Exception(string.Format("The value \"{0}\" is not the expected NauticalChartObjects version \"1.0.0.0\" .",version));
                                        }
                                        ok = true;
                                        break;
                                    }
                                }
                                // Returns the reader from the attribute to the element, so the
                                // next Read continues after the element rather than from inside
                                // its attributes.
                                xml.MoveToElement();
                            }
                            if (!ok)
                            {
                                throw new Exception("Could not find the expected NauticalChartObjects xmlns=\"1.0.0.0\" .");
                            }
                            break;
                        }
                    }
                    if (!ok)
                    {
                        throw new Exception("Could not find the header: \"NauticalChartObjects\" .");
                    }

                    ok = false;
                    // The TileCache xmlns holds the folder path recorded at export. It must equal
                    // the folder argument as an exact ordinal string, so paths that differ only in
                    // letter case or a trailing backslash are rejected.
                    while (xml.Read())
                    {
                        if (xml.IsStartElement() && xml.Name == "TileCache")
                        {
                            if (xml.HasAttributes)
                            {
                                while (xml.MoveToNextAttribute())
                                {
                                    if (xml.Name == "xmlns")
                                    {
                                        string path = xml.ReadContentAsString();
                                        if (folder != path)
                                        {
                                            throw new Exception(string.Format("The imported NCO xml-file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1} .",path,folder));
                                        }
                                        ok = true;
                                        break;
                                    }
                                }
                                xml.MoveToElement();
                            }
                            if (!ok)
                            {
                                throw new Exception("Could not find the expected TileCache xmlns=\"folder\" .");
                            }
                            break;
                        }
                    }
                    if (!ok)
                    {
                        throw new Exception("Could not find the header: \"TileCache\" .");
                    }

                    // Section names are compared upper-cased, so "Areas" and "AREAS" both match,
                    // and any other start element is passed over. A section is imported only if
                    // its element has attributes. Otherwise its children reach this loop as
                    // unrecognised elements and are skipped.
                    while (xml.Read())
                    {
                        if (xml.IsStartElement())
                        {
                            if (xml.Name.ToUpper() == "COVERAGES")
                            {
                                // n stays 0 when the section has attributes but no N among them.
                                // The importer then reads one node and stops without adding
                                // anything.
                                int n = 0;
                                List<ClassAttribute> attributes = new List<ClassAttribute>();
                                if (xml.HasAttributes)
                                {
                                    while (xml.MoveToNextAttribute())
                                    {
                                        if (xml.Name.ToUpper() == "N")
                                        {
                                            n = xml.ReadContentAsInt();
                                            break;
                                        }
                                    }
                                    xml.MoveToElement();

                                    // Each section importer advances this same reader. When it
                                    // returns, this loop carries on from wherever the importer
                                    // left the reader.
                                    ImportCoverages(xml, n);
                                }
                            }
                            else if (xml.Name.ToUpper() == "AREAS")
                            {
                                int n = 0;
                                List<ClassAttribute> attributes = new List<ClassAttribute>();
                                if (xml.HasAttributes)
                                {
                                    while (xml.MoveToNextAttribute())
                                    {
                                        if (xml.Name.ToUpper() == "N")
                                        {
                                            n = xml.ReadContentAsInt();
                                            break;
                                        }
                                    }
                                    xml.MoveToElement();

                                    ImportAreas(xml, n);
                                }
                            }
                            else if (xml.Name.ToUpper() == "LINES")
                            {
                                int n = 0;
                                List<ClassAttribute> attributes = new List<ClassAttribute>();
                                if (xml.HasAttributes)
                                {
                                    while (xml.MoveToNextAttribute())
                                    {
                                        if (xml.Name.ToUpper() == "N")
                                        {
                                            n = xml.ReadContentAsInt();
                                            break;
                                        }
                                    }
                                    xml.MoveToElement();

                                    ImportLines(xml, n);
                                }
                            }
                            else if (xml.Name.ToUpper() == "POINTS")
                            {
                                int n = 0;
                                List<ClassAttribute> attributes = new List<ClassAttribute>();
                                if (xml.HasAttributes)
                                {
                                    while (xml.MoveToNextAttribute())
                                    {
                                        if (xml.Name.ToUpper() == "N")
                                        {
                                            n = xml.ReadContentAsInt();
                                            break;
                                        }
                                    }
                                    xml.MoveToElement();

                                    ImportPoints(xml, n);
                                }
                            }
                            else if (xml.Name.ToUpper() == "SOUNDINGS")
                            {
                                int n = 0;
                                List<ClassAttribute> attributes = new List<ClassAttribute>();
                                if (xml.HasAttributes)
                                {
                                    while (xml.MoveToNextAttribute())
                                    {
                                        if (xml.Name.ToUpper() == "N")
                                        {
                                            n = xml.ReadContentAsInt();
                                            break;
                                        }
                                    }
                                    xml.MoveToElement();

                                    ImportSoundings(xml, n);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.Import {0}\r\n{1}",e.Message,e.StackTrace));
            }
            Modified = true;
        }

        /// <summary>
        /// Writes every kind into one XML file nested as NauticalChartObjects, TileCache, sections,
        /// items. Coordinates use six decimals and depth one, with the invariant culture, so
        /// 59.1234567 becomes "59.123457" on any locale. Each section's N is the full list count,
        /// while disallowed items and lines or areas without coordinates are not written, so a
        /// section can hold fewer children than N. The importers also stop at the section's closing
        /// tag. Modified is lowered only if the whole write succeeds.
        /// </summary>
        public void Export(string folder, string file)
        {
            XmlWriterSettings r = new XmlWriterSettings()
            {
                ConformanceLevel = ConformanceLevel.Fragment,
                NewLineChars = "\r\n",
                IndentChars = " ",
                Indent = true
            };
            try
            {
                using (XmlWriter xml = XmlWriter.Create(file, r))
                {
                    xml.WriteStartElement("NauticalChartObjects","1.0.0.0");

                    // The folder path becomes the TileCache namespace. Import later requires it to
                    // match the folder being imported into.
                    xml.WriteStartElement("TileCache", folder);


                    if (Coverages.Count > 0)
                    {
                        xml.WriteStartElement("Coverages");
                        xml.WriteAttributeString("N", string.Format("{0}", Coverages.Count));

                        foreach(string coverageName in Coverages.Keys)
                        {
                            ClassNcoCoverage c = Coverages[coverageName];
                            // Inside each C element the attribute N is the north edge, not a
                            // count. ImportCoverage reads attributes by name, so this does not
                            // clash with the section's count attribute N.
                            ClassRectangleLatLon r1 = c.Coverage;

                            xml.WriteStartElement("C");
                            xml.WriteAttributeString("Name",c.Name);
                            xml.WriteAttributeString("N",r1.North.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("W",r1.West.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("S",r1.South.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("E",r1.East.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteEndElement();
                        }

                        xml.WriteEndElement();
                    }

                    if (Areas.Count > 0)
                    {
                        xml.WriteStartElement("Areas");
                        xml.WriteAttributeString("N",string.Format("{0}", Areas.Count));
                        foreach (ClassNcoArea area in Areas)
                        {
                            // The allow checks run here too, so exporting an object with a
                            // rejected acronym logs it and raises dataSkipped just as loading
                            // does.
                            if (!AreaObjectAllowed(area.acronym))
                            {
                                continue;
                            }

                            if (area.Coordinates.Count == 0)
                            {
                                continue;
                            }

                            // Areas are written as L elements, the same tag lines use. ImportAreas
                            // tells them apart only by the enclosing Areas section.
                            xml.WriteStartElement("L");
                            xml.WriteAttributeString("acronym", area.acronym);
                            xml.WriteAttributeString("min", string.Format("{0}", area.min));
                            xml.WriteAttributeString("max", string.Format("{0}", area.max));
                            
                            xml.WriteStartElement("Attributes");
                            // N counts every attribute, including those AttributeAllowed rejects
                            // below and does not write, so the written A children can number fewer
                            // than N.
                            xml.WriteAttributeString("N",string.Format("{0}",area.Attributes.Count));
                            foreach(ClassAttribute atr in area.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    continue;
                                }
                                xml.WriteStartElement("A");
                                xml.WriteAttributeString("a",atr.acronym);
                                xml.WriteAttributeString("v",atr.value);
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();

                            xml.WriteStartElement("Coordinates");
                            xml.WriteAttributeString("N",string.Format("{0}",area.Coordinates.Count));
                            foreach(ClassCoordinate c in area.Coordinates)
                            {
                                xml.WriteStartElement("C");
                                xml.WriteAttributeString("lat",c.lat.ToString("F6",CultureInfo.InvariantCulture));
                                xml.WriteAttributeString("lon",c.lon.ToString("F6",CultureInfo.InvariantCulture));
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }

                    if(Lines.Count > 0)
                    {
                        xml.WriteStartElement("Lines");
                        xml.WriteAttributeString("N",string.Format("{0}", Lines.Count));
                        foreach (ClassNcoLine line in Lines)
                        {
                            if (!LineObjectAllowed(line.acronym))
                            {
                                continue;
                            }

                            if (line.Coordinates.Count == 0)
                            {
                                continue;
                            }

                            xml.WriteStartElement("L");
                            xml.WriteAttributeString("acronym", line.acronym);
                            xml.WriteAttributeString("min", string.Format("{0}", line.min));
                            xml.WriteAttributeString("max", string.Format("{0}", line.max));

                            xml.WriteStartElement("Attributes");
                            xml.WriteAttributeString("N",string.Format("{0}", line.Attributes.Count));

                            foreach (ClassAttribute atr in line.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    continue;
                                }
                                xml.WriteStartElement("A");
                                xml.WriteAttributeString("a", atr.acronym);
                                xml.WriteAttributeString("v", atr.value);
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();

                            xml.WriteStartElement("Coordinates");
                            xml.WriteAttributeString("N", string.Format("{0}", line.Coordinates.Count));
                            foreach (ClassCoordinate c in line.Coordinates)
                            {
                                xml.WriteStartElement("C");
                                xml.WriteAttributeString("lat", c.lat.ToString("F6", CultureInfo.InvariantCulture));
                                xml.WriteAttributeString("lon", c.lon.ToString("F6", CultureInfo.InvariantCulture));
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }

                    if(Points.Count > 0)
                    {
                        xml.WriteStartElement("Points");
                        xml.WriteAttributeString("N",string.Format("{0}",Points.Count));
                        foreach (ClassNcoPoint point in Points)
                        {
                            if (!PointObjectAllowed(point.acronym))
                            {
                                continue;
                            }
                            
                            // A point keeps its position as lat and lon attributes on the P
                            // element and has no Coordinates child. ImportPoint reads the position
                            // from the element itself.
                            xml.WriteStartElement("P");
                            xml.WriteAttributeString("acronym", point.acronym);
                            xml.WriteAttributeString("min", string.Format("{0}", point.min));
                            xml.WriteAttributeString("max", string.Format("{0}", point.max));
                            xml.WriteAttributeString("lat", point.PdLat.ToString("F6", CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("lon", point.PdLon.ToString("F6", CultureInfo.InvariantCulture));
                            
                            xml.WriteStartElement("Attributes");
                            xml.WriteAttributeString("N",string.Format("{0}",point.Attributes.Count));
                            foreach (ClassAttribute atr in point.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    continue;
                                }
                                xml.WriteStartElement("A");
                                xml.WriteAttributeString("a",atr.acronym);
                                xml.WriteAttributeString("v",atr.value);
                                xml.WriteEndElement();
                            }
                            xml.WriteEndElement();
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }

                    if(Soundings.Count > 0)
                    {
                        xml.WriteStartElement("Soundings");
                        xml.WriteAttributeString("N",string.Format("{0}", Soundings.Count));
                        foreach (ClassNcoSounding sounding in Soundings)
                        {
                            // Soundings carry no acronym, so every sounding is written without any
                            // allow check.
                            xml.WriteStartElement("S");
                            xml.WriteAttributeString("min",string.Format("{0}",sounding.min));
                            xml.WriteAttributeString("max",string.Format("{0}",sounding.max));
                            xml.WriteAttributeString("lat",sounding.lat.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("lon",sounding.lon.ToString("F6",CultureInfo.InvariantCulture));
                            xml.WriteAttributeString("depth",sounding.depth.ToString("F1",CultureInfo.InvariantCulture));
                            xml.WriteEndElement();
                        }
                        xml.WriteEndElement();
                    }
                    // Closes TileCache. The next WriteEndElement closes NauticalChartObjects, so
                    // the sections sit inside TileCache as Import expects to find them.
                    xml.WriteEndElement();

                    xml.WriteEndElement();
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.Export {0}\r\n{1}", e.Message, e.StackTrace));
            }
            Modified = false;
        }

        /// <summary>
        /// Resets the object completely, including both in-progress vertex lists, and leaves every
        /// file on disk as it was. The mode is reset through the NcoMode property, so the editor
        /// form is notified.
        /// </summary>
        public void Clear()
        {
            Lines.Clear();
            Points.Clear();
            Soundings.Clear();
            Coverages.Clear();
            Areas.Clear();
            LineCoordinatesClear();
            AreaCoordinatesClear();
            NcoMode = NCOMODE.None;
            Modified = false;
        }

        /// <summary>
        /// This function shows the NCO files in the given folder.
        /// </summary>
        /// <param name="folder">The NCO tile-file folder</param>
        public string GetInformation(string folder, int level)
        {
            // Builds a text report for coverages, soundings, points and lines. Whether each file
            // exists, and its byte length, come from disk, while counts and level ranges come from
            // the in-memory collections. The report therefore describes the files only when this
            // instance was last opened or saved from the same folder. Each level range is the
            // smallest min and the largest max, so (3,7) and (1,4) report "levels 1 to 7".
            int zMin;
            int zMax;
            string file;
            string s ="";

            file = string.Format("{0}\\NCO.coverages", folder);
            if (!File.Exists(file))
            {
                s += string.Format("Coverage file not found:\r\n{0}\r\n", file);
            }
            else
            {
                FileInfo info = new FileInfo(file);
                s += string.Format("Coverages\r\n{0}\r\nfile length {1:N} bytes. ", file, info.Length.ToString());
                if (Coverages.Count == 0)
                {
                    s += " coverage 0.\r\n";
                }
                else
                {
                    s += string.Format(" coverage place names {0}.\r\n", Coverages.Count);
                }
            }
            s += "\r\n";

            file = string.Format("{0}\\NCO.soundings", folder);
            if (!File.Exists(file))
            {
                s += string.Format("Soundings file not found:\r\n{0}\r\n", file);
            }
            else
            {
                FileInfo info = new FileInfo(file);
                s += string.Format("Soundings\r\n{0}\r\nfile length {1:N} bytes. ", file, info.Length.ToString());
                if (Soundings.Count == 0)
                {
                    s += " soundings 0.\r\n";
                }
                else
                {
                    // The int seeds are replaced by the first item, so a non-empty list always
                    // reports real level values.
                    zMin = int.MaxValue;
                    zMax = int.MinValue;
                    foreach (ClassNcoSounding sounding in Soundings)
                    {
                        if (zMin > sounding.min)
                        {
                            zMin = sounding.min;
                        }

                        if (zMax < sounding.max)
                        {
                            zMax = sounding.max;
                        }
                    }
                    s += string.Format(" soundings {0}, levels {1} to {2}.\r\n", Soundings.Count, zMin, zMax);
                }
            }

            s += "\r\n";
            
            file = string.Format("{0}\\NCO.points", folder);
            if (!File.Exists(file))
            {
                s += string.Format("Points file not found:\r\n{0}\r\n", file);
            }
            else
            {
                FileInfo info = new FileInfo(file);
                s += string.Format("Points\r\n{0}\r\nfile length {1:N} bytes. ", file, info.Length.ToString());
                if (Points.Count == 0)
                {
                    s += " count 0.\r\n";
                }
                else
                {
                    zMin = int.MaxValue;
                    zMax = int.MinValue;
                    foreach (ClassNcoPoint pnt in Points)
                    {
                        if (zMin > pnt.min)
                        {
                            zMin = pnt.min;
                        }

                        if (zMax < pnt.max)
                        {
                            zMax = pnt.max;
                        }
                    }
                    s += string.Format(" points {0}, levels {1} to {2}.\r\n", Points.Count, zMin, zMax);
                }
            }

            s += "\r\n";

            file = string.Format("{0}\\NCO.lines", folder);
            if (!File.Exists(file))
            {
                s += string.Format("Lines file not found:\r\n{0}\r\n", file);
            }
            else
            {
                FileInfo info = new FileInfo(file);
                s += string.Format("Lines\r\n{0}\r\nfile length {1:N} bytes. ", file, info.Length.ToString());
                if (Lines.Count == 0)
                {
                    s += " count 0.\r\n";
                }
                else
                {
                    zMin = int.MaxValue;
                    zMax = int.MinValue;
                    foreach (ClassNcoLine line in Lines)
                    {
                        if (zMin > line.min)
                        {
                            zMin = line.min;
                        }

                        if (zMax < line.max)
                        {
                            zMax = line.max;
                        }
                    }
                    s += string.Format(" lines {0}, levels {1} to {2}.\r\n", Lines.Count, zMin, zMax);
                }
            }

            s += "\r\n";
            return s;
        }

        // This flag is set when data was met that is not included in the ncoEditor acronym list.
        // The flag is reset only when client calls the Save function.
        public bool DataSkipped
        {
            get { return dataSkipped;}
        }

        public bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
            }
        }

        /// <summary>
        /// Appends a vertex unless some vertex already in the list, not only the last one, has
        /// exactly the same lat and lon under double equality. Example: with (1,1) and (2,2) drawn,
        /// appending (1,1) changes nothing, so a drawn outline cannot pass through one of its own
        /// vertices twice. The scan is linear in the vertex count.
        /// </summary>
        public void AreaCoordinatesAppend(ClassCoordinate coordinate)
        {
            foreach(ClassCoordinate c in areaCoordinates)
            {
                if(c.lat == coordinate.lat && c.lon == coordinate.lon)
                {
                    return;
                }
            }
            areaCoordinates.Add(coordinate);
        }

        public void AreaCoordinatesClear()
        {
            areaCoordinates.Clear();
        }

        /// <summary>
        /// Returns the first drawn vertex, or null when nothing has been drawn yet, so callers must
        /// handle null.
        /// </summary>
        public ClassCoordinate AreaCoordinate0
        {
            get
            {
                if (areaCoordinates.Count == 0)
                {
                    return null;
                }
                else
                {
                    return areaCoordinates[0];
                }
            }
        }

        /// <summary>
        /// Returns the field itself, not a copy, so a caller that changes the list changes this
        /// instance's in-progress area.
        /// </summary>
        public List<ClassCoordinate> GetAreaCoordinates()
        {
            return areaCoordinates;
        }

        /// <summary>
        /// Draws the committed vertices plus a trailing point c, typically the current pointer
        /// position. Each coordinate goes through the main form's GetXfromLon and GetYfromLat and
        /// is truncated to int pixels. Example: three vertices and c give four points and three
        /// segments, the last running from the final vertex to c. The outline is not closed back to
        /// the first vertex.
        /// </summary>
        public void AreaCoordinatesDraw(Graphics g, ClassCoordinate c)
        {
            int x;
            int y;

            int n = areaCoordinates.Count + 1;
            // With no committed vertex there is only one point, and Graphics.DrawLines needs at
            // least two. A marker is drawn instead: a one-pixel diagonal tick, a black ring 6
            // pixels across and a white ring 10 pixels across, all centred on c.
            if (n == 1)
            {
                x =(int)ClassForms.formMarinePlotter.GetXfromLon(c.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(c.lat);
                g.DrawLine(Pens.Black, x, y, x + 1, y + 1);
                g.DrawEllipse(Pens.Black, x - 3, y - 3, 6, 6);
                g.DrawEllipse(Pens.White, x - 5, y - 5, 10, 10);
                return;
            }
            
            // Holds the committed vertices in order with c in the final slot n - 1.
            Point[] points = new Point[n];

            for (int i = 0; i < n-1; i++)
            {
                ClassCoordinate pnt = areaCoordinates[i];
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(pnt.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(pnt.lat);
                points[i] = new Point(x,y);
            }
            
            x = (int)ClassForms.formMarinePlotter.GetXfromLon(c.lon);
            y = (int)ClassForms.formMarinePlotter.GetYfromLat(c.lat);

            points[n - 1] = new Point(x, y);
            
            g.DrawLines(Pens.Black, points);
        }

        /// <summary>
        /// Draws only the committed vertices. Zero vertices draw nothing, and one vertex draws the
        /// same ring marker as above because DrawLines cannot take a single point.
        /// </summary>
        public void AreaCoordinatesDraw(Graphics g)
        {
            int x;
            int y;

            int n = areaCoordinates.Count;
            if (n == 0)
            {
                return;
            }
            else if (n == 1)
            {
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(areaCoordinates[0].lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(areaCoordinates[0].lat);
                g.DrawLine(Pens.Black, x, y, x + 1, y + 1);
                g.DrawEllipse(Pens.Black, x - 3, y - 3, 6, 6);
                g.DrawEllipse(Pens.White, x - 5, y - 5, 10, 10);
                return;
            }

            Point[] points = new Point[n];

            for (int i = 0; i < n; i++)
            {
                ClassCoordinate pnt = areaCoordinates[i];
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(pnt.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(pnt.lat);
                points[i] = new Point(x, y);
            }
            
            g.DrawLines(Pens.Black, points);
        }

        /// <summary>
        /// Undoes the latest append by removing the last vertex. Does nothing on an empty list.
        /// </summary>
        public void AreaCoordinatesAppendUndo()
        {
            int n = areaCoordinates.Count;
            if (n == 0)
                return;
            
            areaCoordinates.RemoveAt(n - 1);
        }

        /// <summary>
        /// Removes c, found with ==, and returns the vertex just before it, or null when c was
        /// first. Example with [A,B,C]: passing B removes B and returns A, and passing A removes A
        /// and returns null. If c is absent, nothing is removed and the last vertex, C, is
        /// returned. The loop breaks right after Remove, so the enumerator is never advanced over
        /// the changed list.
        /// </summary>
        public ClassCoordinate AreaCoordinatesInsertUndo(ClassCoordinate c)
        {
            ClassCoordinate c1 = null;
            foreach(ClassCoordinate c2 in areaCoordinates)
            {
                if(c2 == c)
                {
                    areaCoordinates.Remove(c);
                    break;
                }
                c1 = c2;
            }
            return c1;
        }

        /// <summary>
        /// Same duplicate rule as AreaCoordinatesAppend, applied to the line being drawn: a vertex
        /// with exactly the lat and lon of any earlier vertex is ignored.
        /// </summary>
        public void LineCoordinatesAppend(ClassCoordinate coordinate)
        {
            foreach (ClassCoordinate c in lineCoordinates)
            {
                if (c.lat == coordinate.lat && c.lon == coordinate.lon)
                {
                    return;
                }
            }
            lineCoordinates.Add(coordinate);
        }

        public void LineCoordinatesClear()
        {
            lineCoordinates.Clear();
        }

        /// <summary>
        /// First vertex of the line being drawn, or null before any vertex is appended.
        /// </summary>
        public ClassCoordinate LineCoordinate0
        {
            get
            {
                if (lineCoordinates.Count == 0)
                {
                    return null;
                }
                else
                {
                    return lineCoordinates[0];
                }
            }
        }

        /// <summary>
        /// Returns the live list; changes a caller makes to it show up in LinesIntersect,
        /// SelfIntersect and drawing.
        /// </summary>
        public List<ClassCoordinate> GetLineCoordinates()
        {
            return lineCoordinates;
        }

        /// <summary>
        /// Rubber-band drawing for the line being drawn: committed vertices in order, then c. A
        /// single point gets the ring marker because DrawLines requires two or more points.
        /// </summary>
        public void LineCoordinatesDraw(Graphics g, ClassCoordinate c)
        {
            int x;
            int y;

            int n = lineCoordinates.Count + 1;
            if (n == 1)
            {
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(c.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(c.lat);
                g.DrawLine(Pens.Black, x, y, x + 1, y + 1);
                g.DrawEllipse(Pens.Black, x - 3, y - 3, 6, 6);
                g.DrawEllipse(Pens.White, x - 5, y - 5, 10, 10);
                return;
            }

            Point[] points = new Point[n];

            for (int i = 0; i < n - 1; i++)
            {
                ClassCoordinate pnt = lineCoordinates[i];
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(pnt.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(pnt.lat);
                points[i] = new Point(x, y);
            }

            x = (int)ClassForms.formMarinePlotter.GetXfromLon(c.lon);
            y = (int)ClassForms.formMarinePlotter.GetYfromLat(c.lat);

            points[n - 1] = new Point(x, y);

            g.DrawLines(Pens.Black, points);
        }

        /// <summary>
        /// Draws only the committed line vertices. Zero vertices draw nothing, and one vertex gets
        /// the ring marker.
        /// </summary>
        public void LineCoordinatesDraw(Graphics g)
        {
            int x;
            int y;

            int n = lineCoordinates.Count;
            if (n == 0)
            {
                return;
            }
            else if (n == 1)
            {
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(lineCoordinates[0].lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(lineCoordinates[0].lat);
                g.DrawLine(Pens.Black, x, y, x + 1, y + 1);
                g.DrawEllipse(Pens.Black, x - 3, y - 3, 6, 6);
                g.DrawEllipse(Pens.White, x - 5, y - 5, 10, 10);
                return;
            }

            Point[] points = new Point[n];

            for (int i = 0; i < n; i++)
            {
                ClassCoordinate pnt = lineCoordinates[i];
                x = (int)ClassForms.formMarinePlotter.GetXfromLon(pnt.lon);
                y = (int)ClassForms.formMarinePlotter.GetYfromLat(pnt.lat);
                points[i] = new Point(x, y);
            }

            g.DrawLines(Pens.Black, points);
        }

        /// <summary>
        /// Removes the most recently appended line vertex. Does nothing on an empty list.
        /// </summary>
        public void LineCoordinatesAppendUndo()
        {
            int n = lineCoordinates.Count;
            if (n == 0)
                return;

            lineCoordinates.RemoveAt(n - 1);
        }

        /// <summary>
        /// Same contract as AreaCoordinatesInsertUndo: removes c and returns its predecessor,
        /// returns null when c was first, and returns the last vertex without removing anything
        /// when c is absent.
        /// </summary>
        public ClassCoordinate LineCoordinatesInsertUndo(ClassCoordinate c)
        {
            ClassCoordinate c1 = null;
            foreach (ClassCoordinate c2 in lineCoordinates)
            {
                if (c2 == c)
                {
                    lineCoordinates.Remove(c);
                    break;
                }
                c1 = c2;
            }
            return c1;
        }

        /// <summary>
        /// Adds a coverage only when its name is new. A second place with an existing name leaves
        /// the first in place and raises no flags. A null place throws at place.Name.
        /// </summary>
        public void AddToCoverages(ClassNcoCoverage place)
        {
            if (!Coverages.ContainsKey(place.Name))
            {
                Coverages.Add(place.Name,place);
                coverageChanged = true;
                Modified = true;
            }
        }

        /// <summary>
        /// Contains relies on the element's Equals, so the same sounding is not added twice. Each
        /// call scans the list, so adding k soundings to a list of n costs on the order of n times
        /// k comparisons.
        /// </summary>
        public void AddToSoundings(ClassNcoSounding sounding)
        {
            if (!Soundings.Contains(sounding))
            {
                Soundings.Add(sounding);
                Modified = true;
            }
        }

        public void AddToPoints(ClassNcoPoint point)
        {
            if (!Points.Contains(point))
            {
                Points.Add(point);
                Modified = true;
            }
        }

        public void AddToLines(ClassNcoLine line)
        {
            if (!Lines.Contains(line))
            {
                Lines.Add(line);
                Modified = true;
            }
        }

        public void AddToAreas(ClassNcoArea area)
        {
            if (!Areas.Contains(area))
            {
                Areas.Add(area);
                Modified = true;
            }
        }

        /// <summary>
        /// Merges lines, points, soundings and coverages from another instance through the AddTo
        /// methods. Elements already present are skipped, and Modified rises only if something is
        /// actually added. A coverage whose name already exists keeps the existing entry. A null
        /// argument is ignored.
        /// </summary>
        public void AddNCO(ClassNCO nco)
        {
            if (nco == null)
            {
                return;
            }

            if (nco.LineList.Count > 0)
            {
                foreach (ClassNcoLine l in nco.LineList)
                {
                    AddToLines(l);
                }
            }

            if (nco.PointList.Count > 0)
            {
                foreach (ClassNcoPoint p in nco.PointList)
                {
                    AddToPoints(p);
                }
            }

            if (nco.SoundingList.Count > 0)
            {
                foreach (ClassNcoSounding s in nco.SoundingList)
                {
                    AddToSoundings(s);
                }
            }

            if (nco.CoverageList.Count > 0)
            {
                foreach (string key in nco.CoverageList.Keys)
                {
                    ClassNcoCoverage c = nco.CoverageList[key];
                    AddToCoverages(c);
                }
            }
        }

        /// <summary>
        /// Each Delete overload removes the element if Contains finds it and raises Modified only
        /// when something was actually removed.
        /// </summary>
        public void Delete(ClassNcoSounding sounding)
        {
            if (Soundings.Contains(sounding))
            {
                Soundings.Remove(sounding);
                Modified = true;
            }
        }

        public void Delete(ClassNcoPoint point)
        {
            if (Points.Contains(point))
            {
                Points.Remove(point);
                Modified = true;
            }
        }

        public void Delete(ClassNcoLine line)
        {
            if (Lines.Contains(line))
            {
                Lines.Remove(line);
                Modified = true;
            }
        }

        public void Delete(ClassNcoArea area)
        {
            if (Areas.Contains(area))
            {
                Areas.Remove(area);
                Modified = true;
            }
        }

        /// <summary>
        /// Removes a coverage by its name key. A missing name is ignored, and a removal also raises
        /// coverageChanged.
        /// </summary>
        public void Delete(string name)
        {
            if(Coverages.ContainsKey(name))
            {
                Coverages.Remove(name);
                coverageChanged = true;
                Modified = true;
            }
        }

        /// <summary>
        /// Replaces the sounding list reference outright, without duplicate checks and without
        /// raising Modified. The caller's list becomes the one later saves and exports read, and it
        /// stays shared with the caller.
        /// </summary>
        public List<ClassNcoSounding> SetSoundings {
            set {
                Soundings = value;
            }
        }

        /* Parameter l1c2 is the new line coordinate yet to be added to the lineCoordinates collection.
         */
        public bool SelfIntersect(ClassCoordinate l1c2)
        {
            // Checks whether the candidate segment from the last committed vertex to l1c2 crosses
            // any segment of the line drawn so far. Example with vertices A, B, C and new point D:
            // (C,D) is tested against the zero-length (A,A), then (A,B), then (B,C). With a single
            // vertex A, only (A,D) against (A,A) is tested. The list stays locked for the whole
            // check.
            lock (lineCoordinates)
            {
                int n = lineCoordinates.Count;
                if (n < 1)
                    return false;

                ClassCoordinate l1c1 = lineCoordinates[n - 1];
                ClassCoordinate l2c1 = lineCoordinates[0];

                try
                {
                    for (int i = 0; i < n; i++)
                    {
                        ClassCoordinate l2c2 = lineCoordinates[i];
                        if (ClassGeometry.Intersect(l1c1, l1c2, l2c1, l2c2))
                        {
                            return true;
                        }
                        l2c1 = l2c2;
                    }
                }
                catch (Exception e)
                {
                    // Any failure inside ClassGeometry.Intersect is rethrown with its message and
                    // stack trace in the text.
                    throw new Exception(string.Format("FormMarinePlotter.LinesIntersect self check:\r\n{0}\r\n{1}", e.Message, e.StackTrace));
                }
                return false;
            }
        }

        /// <summary>
        /// Checks whether any segment of the line being drawn crosses a segment of a stored line
        /// with the same acronym. Example: drawn A, B, C against a stored P, Q, R tests (A,B)
        /// against (P,Q) and (Q,R), then (B,C) against both. With one vertex there is no segment,
        /// the loop does not run, and the result is false. Lines with other acronyms are never
        /// compared.
        /// </summary>
        public bool LinesIntersect(string acronym)
        {
            lock (lineCoordinates)
            {
                int n = lineCoordinates.Count;
                if (n < 1)
                    return false;

                // Line 1 - the current line begin point
                ClassCoordinate l1c1 = lineCoordinates[0];
                ClassCoordinate l1c2;

                ClassCoordinate l2c1;
                ClassCoordinate l2c2;
                try
                {
                    for (int i = 1; i < n; i++)
                    {
                        l1c2 = lineCoordinates[i];
                        foreach (ClassNcoLine l2 in Lines)
                        {
                            if (acronym != l2.acronym)
                                continue;

                            // Others lines
                            l2c1 = l2.Coordinates[0];
                            for (int j = 1; j < l2.Coordinates.Count; j++)
                            {
                                l2c2 = l2.Coordinates[j];
                                if (ClassGeometry.Intersect(l1c1, l1c2, l2c1, l2c2))
                                {
                                    return true;
                                }
                                l2c1 = l2c2;
                            }
                        }
                        l1c1 = l1c2;
                    }
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("FormMarinePlotter.LinesIntersect other lines check:\r\n{0}\r\n{1}", e.Message, e.StackTrace));
                }
                return false;
            }
        }

        /// <summary>
        /// Each of these properties returns the live collection, not a copy. Changes made through
        /// them do not raise Modified or coverageChanged.
        /// </summary>
        public SortedDictionary<string, ClassNcoCoverage> CoverageList {
            get {
                return Coverages;
            }
        }

        public List<ClassNcoSounding> SoundingList {
            get {
                return Soundings;
            }
        }

        public List<ClassNcoPoint> PointList {
            get {
                return Points;
            }
        }

        public List<ClassNcoLine> LineList {
            get {
                return Lines;
            }
        }

        public List<ClassNcoArea> AreaList {
            get {
                return Areas;
            }
        }

        /// <summary>
        /// Lets callers lower the flag after handling a coverage change. Only AddToCoverages and
        /// Delete(name) raise it.
        /// </summary>
        public bool CoverageChanged {
            get {
                return coverageChanged;
            }
            set {
                coverageChanged = value;
            }
        }

        /// <summary>
        /// Returns the smallest rectangle holding every coordinate in the argument, which may be
        /// line or area vertices despite the parameter name. Example: (10,20) and (12,18) give N
        /// 12, S 10, E 20, W 18. An empty list leaves N at double.MinValue and S at
        /// double.MaxValue, an inverted rectangle. Imports never pass one, because
        /// ImportCoordinates requires at least two points.
        /// </summary>
        public ClassRectangleLatLon GetBounds(List<ClassCoordinate> lineCoordinates)
        {
            double N = double.MinValue;
            double S = double.MaxValue;
            double E = double.MinValue;
            double W = double.MaxValue;
            
            foreach(ClassCoordinate c in lineCoordinates)
            {
                if (N < c.lat)
                {
                    N = c.lat;
                }
                if (S > c.lat)
                {
                    S = c.lat;
                }
                if (E < c.lon)
                {
                    E = c.lon;
                }
                if (W > c.lon)
                {
                    W = c.lon;
                }
            }
            return new ClassRectangleLatLon(N, W, S, E, "");
        }

        /// <summary>
        /// Joins the registry's NCO folder and the level number with a backslash, so level 12 gives
        /// that folder followed by "\12".
        /// </summary>
        public string GetLevelFolder(int level)
        {
            return string.Format("{0}\\{1}",ClassRegistry.GetNcoFolder(),level);
        }
        
        /// <summary>
        /// Lists the tile subfolders under the level folder and keeps those whose rectangle, parsed
        /// from the folder name, overlaps the query rectangle. Each .nco file in a kept tile
        /// becomes a new instance holding a single coverage: the file name and the tile rectangle.
        /// No file contents are read. A missing level folder yields an empty list.
        /// </summary>
        public List<ClassNCO> GetNcoList(int scale, double North, double West, double South, double East)
        {
            double rectN;
            double rectS;
            double rectW;
            double rectE;

            string folder = GetLevelFolder(scale);
            List<ClassNCO> ncoList = new List<ClassNCO>();
            
            if (!Directory.Exists(folder))
            {
                return ncoList;
            }

            foreach (string level in Directory.EnumerateDirectories(folder,"*"))
            {
                // Strips the parent path, leaving only the tile folder name that carries the N, W,
                // S and E values.
                string tile = level.Replace(folder + "\\","");
                int i = 0;
                try
                {
                    // Each GetDouble call searches the name from its start for the letter. A name
                    // such as "N60.5 W-5 S50 E2" therefore yields 60.5, -5, 50 and 2, but only if
                    // the first occurrence of each letter is the one that introduces its value.
                    rectN = GetDouble(tile, 'N', ref i);
                    rectW = GetDouble(tile, 'W', ref i);
                    rectS = GetDouble(tile, 'S', ref i);
                    rectE = GetDouble(tile, 'E', ref i);
                    
                    // A tile is skipped only when it lies wholly south, north, west or east of the
                    // query. Example: query N 60 S 50 with a tile whose N is 45 gives 45 < 50, so
                    // the tile is skipped. A NaN edge fails every comparison, so that edge never
                    // excludes the tile.
                    if (rectN < South)
                    {
                        continue;
                    }
                    if (rectS > North)
                    {
                        continue;
                    }
                    if (rectE < West)
                    {
                        continue;
                    }
                    if (rectW > East)
                    {
                        continue;
                    }

                    foreach(string fileFound in Directory.EnumerateFiles(level,"*.nco"))
                    {
                        string s = fileFound;
                        i = s.LastIndexOf('\\');
                        // Keeps the text after the last backslash and removes ".nco", so a file
                        // named "Harbour.nco" gives the coverage name "Harbour".
                        s = s.Substring(i + 1);
                        s = s.Replace(".nco","");
                        ClassNCO nco = new ClassNCO();
                        nco.AddToCoverages(new ClassNcoCoverage(s,new ClassRectangleLatLon(rectN, rectW, rectS, rectE, "")));
                        ncoList.Add(nco);
                    }
                }
                catch (Exception e)
                {
                    // A name that will not parse, or an I/O failure, is logged. Only that tile is
                    // skipped, and the scan continues with the next folder.
                    ClassErrors.Log("Error1757","ClassNCO.GetNcoList: " + e.Message);
                }
            }
            return ncoList;
        }
        
        /// <summary>
        /// The layout is the folder string, an Int32 count, and then for each coverage its name
        /// followed by four doubles in the order north, west, south, east. OpenCoverages reads
        /// exactly this order. FileMode.Create truncates any earlier file, and BinaryWriter writes
        /// strings with a length prefix.
        /// </summary>
        private void SaveCoverages(string folder, string file)
        {
            try
            {
                using (BinaryWriter b = new BinaryWriter(File.Open(file, FileMode.Create)))
                {
                    b.Write(folder);
                    b.Write(Coverages.Count);
                    foreach(string s in Coverages.Keys)
                    {
                        ClassNcoCoverage c = Coverages[s];
                        b.Write(c.Name);
                        b.Write(c.Coverage.North);
                        b.Write(c.Coverage.West);
                        b.Write(c.Coverage.South);
                        b.Write(c.Coverage.East);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.SaveCoverages {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Reads the layout SaveCoverages writes. A stored folder that differs from the argument
        /// throws. A rectangle that ClassRectangles.IsValidRectangle rejects is dropped without an
        /// error, and the rest go through AddToCoverages, so a repeated name keeps its first entry.
        /// </summary>
        private void OpenCoverages(string folder, string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(file, FileMode.Open)))
                {
                    // If the stream is at the end it will return -1.            
                    if (b.PeekChar() < 0)
                        return;

                    string f = b.ReadString();
                    if (folder != f)
                    {
                        throw new Exception(string.Format("The NCO coverages file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1}\r\n{2} .",f, folder, file));
                    }

                    int n = b.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        string name = b.ReadString();
                        double north = b.ReadDouble();
                        double west = b.ReadDouble();
                        double south = b.ReadDouble();
                        double east = b.ReadDouble();
                        
                        ClassRectangleLatLon r = new ClassRectangleLatLon(north, west, south, east, "");
                        if (ClassRectangles.IsValidRectangle(r, "ChkPnt53"))
                        {
                            ClassNcoCoverage p = new ClassNcoCoverage(name, r);
                            AddToCoverages(p);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.OpenPoints {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// The layout is the folder, an Int32 count, and per sounding min and max, lat and lon
        /// narrowed to float, then depth. OpenSoundings reads min and max as Int16 and depth as
        /// Single, so the written types must stay two-byte and four-byte. Near latitude 59 a float
        /// resolves about 0.000004 degree, so reloaded positions can differ slightly from the saved
        /// doubles.
        /// </summary>
        private void SaveSoundings(string folder, string file)
        {
            try
            {
                using (BinaryWriter b = new BinaryWriter(File.Open(file, FileMode.Create)))
                {
                    b.Write(folder);
                    b.Write(Soundings.Count);
                    foreach (ClassNcoSounding sounding in Soundings)
                    {
                        b.Write(sounding.min);
                        b.Write(sounding.max);
                        b.Write((float)sounding.lat);
                        b.Write((float)sounding.lon);
                        b.Write(sounding.depth);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.SaveSoundings {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Reads the sounding layout straight into the list. There are no level, range or duplicate
        /// checks here, unlike ImportSounding, and no AddToSoundings call, so Modified is left
        /// alone.
        /// </summary>
        private void OpenSoundings(string folder, string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(file, FileMode.Open)))
                {
                    // If the stream is at the end it will return -1.            
                    if (b.PeekChar() < 0)
                        return;

                    string f = b.ReadString();
                    if (folder != f)
                    {
                        throw new Exception(string.Format("The NCO soundings file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1}\r\n{2} .", f, folder, file));
                    }
                    
                    int n = b.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        ClassNcoSounding pnt = new ClassNcoSounding()
                        {
                            min = b.ReadInt16(),
                            max = b.ReadInt16(),
                            lat = b.ReadSingle(),
                            lon = b.ReadSingle(),
                            depth = b.ReadSingle()
                        };
                        Soundings.Add(pnt);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.OpenSoundings {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Removes disallowed points, and disallowed attributes of kept points, from the in-memory
        /// list, then writes the file. The pruning changes memory for good, and each rejection is
        /// logged and raises dataSkipped.
        /// </summary>
        private void SavePoints(string folder, string file)
        {
            try
            {
                // Delete the not allowed.
                bool neededB = false;
                // Removing from a List during foreach would make the enumerator throw on its next
                // step. Each removal therefore breaks out, and the pass restarts until a full pass
                // removes nothing. The cost can grow with the square of the list length.
                do
                {
                    neededB = false;
                    foreach(ClassNcoPoint pnt in Points)
                    {
                        if (!PointObjectAllowed(pnt.acronym))
                        {
                            Points.Remove(pnt);
                            neededB = true;
                            break;
                        }

                        bool neededA = false;
                        // The same remove, break and restart pattern, applied to one point's
                        // attribute list.
                        do
                        {
                            neededA = false;
                            foreach (ClassAttribute atr in pnt.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    pnt.Attributes.Remove(atr);
                                    neededA = true;
                                    break;
                                }
                            }
                        }
                        while (neededA);
                    }
                }
                while (neededB);

                // After the folder and the Int32 count, each point stores min and max, float lat
                // and lon, its acronym, an Int16 attribute count, and then a code and value pair
                // for each attribute.
                using (BinaryWriter b = new BinaryWriter(File.Open(file, FileMode.Create)))
                {
                    b.Write(folder);
                    b.Write(Points.Count);
                    foreach(ClassNcoPoint point in Points)
                    {
                        b.Write(point.min);
                        b.Write(point.max);
                        b.Write((float) point.PdLat);
                        b.Write((float) point.PdLon);
                        b.Write(point.acronym);
                        b.Write((short) (point.Attributes.Count));
                        foreach(ClassAttribute atr in point.Attributes)
                        {
                            // The attribute is stored by its numeric code, not its acronym.
                            // OpenPoints maps the code back through ClassAttributes.GetAcronym, so
                            // that mapping must stay stable between saving and opening.
                            b.Write(atr.code);
                            b.Write(atr.value);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.SavePoints {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Reads the point layout. Attribute acronyms and types are recovered from the stored
        /// codes, and rejected attributes and points are dropped after their bytes have been read.
        /// Points are added directly, without duplicate checks.
        /// </summary>
        private void OpenPoints(string folder, string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(file, FileMode.Open)))
                {
                    // If the stream is at the end it will return -1.            
                    if (b.PeekChar() < 0)
                        return;

                    string f = b.ReadString();
                    if (folder != f)
                    {
                        throw new Exception(string.Format("The NCO points file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1}\r\n{2} .", f, folder, file));
                    }

                    int n = b.ReadInt32();
                    for (int i = 0; i < n; i++)
                    {
                        short zMin = b.ReadInt16();
                        short zMax = b.ReadInt16();
                        double pdLat = b.ReadSingle();
                        double pdLon = b.ReadSingle();
                        string acronym = b.ReadString();

                        List<ClassAttribute> attributes = new List<ClassAttribute>();
                        int a = b.ReadInt16();
                        for (int j = 0; j < a; j++)
                        {
                            ClassAttribute atr = new ClassAttribute()
                            {
                                code = b.ReadUInt32()
                            };

                            atr.acronym = ClassAttributes.GetAcronym(atr.code);
                            atr.type = ClassAttributes.GetType(atr.acronym);
                            // Each of the six listed type letters reads the value as a
                            // length-prefixed string, matching what SavePoints writes. A type
                            // outside the list reads nothing for the value.
                            switch (atr.type)
                            {
                                case 'A': atr.value = b.ReadString(); break;
                                case 'E': atr.value = b.ReadString(); break;
                                case 'F': atr.value = b.ReadString(); break;
                                case 'I': atr.value = b.ReadString(); break;
                                case 'L': atr.value = b.ReadString(); break;
                                case 'S': atr.value = b.ReadString(); break;
                            }

                            // A rejected attribute has already been read in full, so the stream
                            // stays aligned for the next field.
                            if (AttributeAllowed(atr.acronym))
                            {
                                attributes.Add(atr);
                            }
                        }

                        // The point is filtered only after all its bytes have been consumed, so
                        // dropping it does not shift the reading of the next point.
                        if (PointObjectAllowed(acronym))
                        {
                            ClassNcoPoint pnt = new ClassNcoPoint(acronym, attributes, pdLat, pdLon, zMin, zMax);
                            Points.Add(pnt);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.OpenPoints {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Prunes lines and their attributes the same way SavePoints does, then writes them. Each
        /// line adds an Int32 coordinate count and float lat/lon pairs after its attributes. A line
        /// with no coordinates is written with a count of 0.
        /// </summary>
        private void SaveLines(string folder, string file)
        {
            try
            {
                // Delete the not allowed.
                bool neededB = false;
                do
                {
                    neededB = false;
                    foreach (ClassNcoLine line in Lines)
                    {
                        if (!LineObjectAllowed(line.acronym))
                        {
                            Lines.Remove(line);
                            neededB = true;
                            break;
                        }

                        bool neededA = false;
                        do
                        {
                            neededA = false;
                            foreach (ClassAttribute atr in line.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    line.Attributes.Remove(atr);
                                    neededA = true;
                                    break;
                                }
                            }
                        }
                        while (neededA);
                    }
                }
                while (neededB);

                using (BinaryWriter b = new BinaryWriter(File.Open(file, FileMode.Create)))
                {
                    b.Write(folder);
                    b.Write(Lines.Count);
                    foreach (ClassNcoLine line in Lines)
                    {
                        b.Write(line.min);
                        b.Write(line.max);
                        b.Write(line.acronym);

                        b.Write((short)(line.Attributes.Count));
                        foreach (ClassAttribute atr in line.Attributes)
                        {
                            b.Write(atr.code);
                            b.Write(atr.value);
                        }

                        b.Write(line.Coordinates.Count);
                        foreach (ClassCoordinate c in line.Coordinates)
                        {
                            b.Write((float)c.lat);
                            b.Write((float)c.lon);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.SaveLines {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Reads the line layout, rebuilding each line's coordinate list and bounding rectangle. A
        /// stored count of zero returns straight away, and lines with a rejected acronym are
        /// dropped after being read.
        /// </summary>
        private void OpenLines(string folder, string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(file, FileMode.Open)))
                {
                    // If the stream is at the end it will return -1.            
                    if (b.PeekChar() < 0)
                        return;

                    string f = b.ReadString();
                    if (folder != f)
                    {
                        throw new Exception(string.Format("The NCO lines file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1}\r\n{2} .", f, folder, file));
                    }

                    int count = b.ReadInt32();
                    if (count == 0)
                        return;

                    for (int i = 0; i < count; i++)
                    {
                        short zMin = b.ReadInt16();
                        short zMax = b.ReadInt16();
                        string acronym = b.ReadString();

                        List<ClassAttribute> attributes = new List<ClassAttribute>();
                        int a = b.ReadInt16();
                        for (int j = 0; j < a; j++)
                        {
                            ClassAttribute atr = new ClassAttribute()
                            {
                                code = b.ReadUInt32()
                            };

                            atr.acronym = ClassAttributes.GetAcronym(atr.code);
                            atr.type = ClassAttributes.GetType(atr.acronym);
                            switch (atr.type)
                            {
                                case 'A': atr.value = b.ReadString(); break;
                                case 'E': atr.value = b.ReadString(); break;
                                case 'F': atr.value = b.ReadString(); break;
                                case 'I': atr.value = b.ReadString(); break;
                                case 'L': atr.value = b.ReadString(); break;
                                case 'S': atr.value = b.ReadString(); break;
                            }

                            if (AttributeAllowed(atr.acronym))
                            {
                                attributes.Add(atr);
                            }
                        }

                        // The line object exists before its coordinates are read, so each
                        // coordinate is appended straight into its Coordinates list.
                        ClassNcoLine line = new ClassNcoLine(acronym, attributes, zMin, zMax);

                        a = b.ReadInt32();
                        if (a > 0)
                        {
                            // The seeds let the first vertex set every edge. Example: vertices
                            // (10,20) and (12,18) end as N 12, W 18, S 10, E 20.
                            double N = double.MinValue;
                            double E = double.MinValue;
                            double S = double.MaxValue;
                            double W = double.MaxValue;
                            
                            for (int j = 0; j< a; j++)
                            {
                                double lat = b.ReadSingle();
                                double lon = b.ReadSingle();

                                if (N < lat)
                                {
                                    N = lat;
                                }
                                if (S > lat)
                                {
                                    S = lat;
                                }
                                if (E < lon)
                                {
                                    E = lon;
                                }
                                if (W > lon)
                                {
                                    W = lon;
                                }

                                ClassCoordinate c = new ClassCoordinate(lat, lon);
                                line.Coordinates.Add(c);

                            }
                            line.Bounds = new ClassRectangleLatLon(N, W, S, E, "");
                        }
                        else
                        {
                            // A line stored with zero coordinates gets an all-zero rectangle
                            // rather than the inverted seed values.
                            line.Bounds = new ClassRectangleLatLon(0, 0, 0, 0, "");
                        }

                        // Filtered after its coordinates have been consumed, which keeps the
                        // stream aligned for the next line.
                        if (LineObjectAllowed(acronym))
                        {
                            Lines.Add(line);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.OpenLines {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Same pruning and layout as SaveLines, applied to areas: level pair, acronym, attributes
        /// by code, then Int32 count and float lat/lon pairs.
        /// </summary>
        private void SaveAreas(string folder, string file)
        {
            try
            {
                // Delete the not allowed.
                bool neededB = false;
                do
                {
                    neededB = false;
                    foreach (ClassNcoArea area in Areas)
                    {
                        if (!AreaObjectAllowed(area.acronym))
                        {
                            Areas.Remove(area);
                            neededB = true;
                            break;
                        }

                        bool neededA = false;
                        do
                        {
                            neededA = false;
                            foreach (ClassAttribute atr in area.Attributes)
                            {
                                if (!AttributeAllowed(atr.acronym))
                                {
                                    area.Attributes.Remove(atr);
                                    neededA = true;
                                    break;
                                }
                            }
                        }
                        while (neededA);
                    }
                }
                while (neededB);

                using (BinaryWriter b = new BinaryWriter(File.Open(file, FileMode.Create)))
                {
                    b.Write(folder);
                    b.Write(Areas.Count);
                    foreach (ClassNcoArea area in Areas)
                    {
                        b.Write(area.min);
                        b.Write(area.max);
                        b.Write(area.acronym);

                        b.Write((short)(area.Attributes.Count));
                        foreach (ClassAttribute atr in area.Attributes)
                        {
                            b.Write(atr.code);
                            b.Write(atr.value);
                        }

                        b.Write(area.Coordinates.Count);
                        foreach (ClassCoordinate c in area.Coordinates)
                        {
                            b.Write((float)c.lat);
                            b.Write((float)c.lon);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.SaveAreas {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Mirror of OpenLines for areas: bounds are derived while reading, and rejected areas are
        /// dropped only after their bytes are read.
        /// </summary>
        private void OpenAreas(string folder, string file)
        {
            if (!File.Exists(file))
                return;

            try
            {
                using (BinaryReader b = new BinaryReader(File.Open(file, FileMode.Open)))
                {
                    // If the stream is at the end it will return -1.            
                    if (b.PeekChar() < 0)
                        return;

                    string f = b.ReadString();
                    if (folder != f)
                    {
                        throw new Exception(string.Format("The NCO areas file is for tile-cache:\r\n{0}\r\n\r\nThe selected tile-cache is\r\n{1}\r\n{2} .", f, folder, file));
                    }

                    int count = b.ReadInt32();
                    if (count == 0)
                        return;

                    for (int i = 0; i < count; i++)
                    {
                        short zMin = b.ReadInt16();
                        short zMax = b.ReadInt16();
                        string acronym = b.ReadString();

                        List<ClassAttribute> attributes = new List<ClassAttribute>();
                        int a = b.ReadInt16();
                        for (int j = 0; j < a; j++)
                        {
                            ClassAttribute atr = new ClassAttribute()
                            {
                                code = b.ReadUInt32()
                            };

                            atr.acronym = ClassAttributes.GetAcronym(atr.code);
                            atr.type = ClassAttributes.GetType(atr.acronym);
                            switch (atr.type)
                            {
                                case 'A': atr.value = b.ReadString(); break;
                                case 'E': atr.value = b.ReadString(); break;
                                case 'F': atr.value = b.ReadString(); break;
                                case 'I': atr.value = b.ReadString(); break;
                                case 'L': atr.value = b.ReadString(); break;
                                case 'S': atr.value = b.ReadString(); break;
                            }

                            if (AttributeAllowed(atr.acronym))
                            {
                                attributes.Add(atr);
                            }
                        }

                        ClassNcoArea area = new ClassNcoArea(acronym, attributes, zMin, zMax);

                        a = b.ReadInt32();
                        if (a > 0)
                        {
                            double N = double.MinValue;
                            double E = double.MinValue;
                            double S = double.MaxValue;
                            double W = double.MaxValue;

                            for (int j = 0; j < a; j++)
                            {
                                double lat = b.ReadSingle();
                                double lon = b.ReadSingle();

                                if (N < lat)
                                {
                                    N = lat;
                                }
                                if (S > lat)
                                {
                                    S = lat;
                                }
                                if (E < lon)
                                {
                                    E = lon;
                                }
                                if (W > lon)
                                {
                                    W = lon;
                                }

                                ClassCoordinate c = new ClassCoordinate(lat, lon);
                                area.Coordinates.Add(c);

                            }
                            area.Bounds = new ClassRectangleLatLon(N, W, S, E, "");
                        }
                        else
                        {
                            area.Bounds = new ClassRectangleLatLon(0, 0, 0, 0, "");
                        }

                        if (AreaObjectAllowed(acronym))
                        {
                            Areas.Add(area);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(string.Format("ClassNCO.OpenAreas {0}\r\n{1}", e.Message, e.StackTrace));
            }
        }

        /// <summary>
        /// Imports L elements until N have been read or the Areas end tag appears. Read runs before
        /// the count test, so one extra node is consumed after the Nth area, and the outer Import
        /// loop resumes from there. The closing-tag check matters because Export can write fewer L
        /// children than its N.
        /// </summary>
        private void ImportAreas(XmlReader r, int N)
        {
            int n = 0;
            while (r.Read() && n < N)
            {
                if (r.NodeType == XmlNodeType.EndElement && r.Name.ToUpper() == "AREAS" )
                {
                    break;
                }
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "L")
                {
                    ImportArea(r);
                    n++;
                }
            }
        }


        /// <summary>
        /// Same counting and closing-tag logic as ImportAreas, for L elements inside a Lines
        /// section.
        /// </summary>
        private void ImportLines(XmlReader r, int N)
        {
            int n = 0;
            while (r.Read() && n < N)
            {
                if (r.NodeType == XmlNodeType.EndElement && r.Name.ToUpper() == "LINES")
                {
                    break;
                }
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "L")
                {
                    ImportLine(r);
                    n++;
                }
            }
        }

        /// <summary>
        /// Counts P elements inside a Points section and stops at N or at the Points end tag.
        /// </summary>
        private void ImportPoints(XmlReader r, int N)
        {
            int n = 0;
            while (r.Read() && n < N)
            {
                if (r.NodeType == XmlNodeType.EndElement && r.Name.ToUpper() == "POINTS")
                {
                    break;
                }
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "P")
                {
                    ImportPoint(r);
                    n++;
                }
            }
        }

        /// <summary>
        /// Counts S elements inside a Soundings section and stops at N or at the Soundings end tag.
        /// </summary>
        private void ImportSoundings(XmlReader r, int N)
        {
            int n = 0;
            while (r.Read() && n < N)
            {
                if (r.NodeType == XmlNodeType.EndElement && r.Name.ToUpper() == "SOUNDINGS")
                {
                    break;
                }
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "S")
                {
                    ImportSounding(r);
                    n++;
                }
            }
        }

        /// <summary>
        /// Stops only after N C elements have been imported or the input ends. There is no end-tag
        /// check here.
        /// </summary>
        private void ImportCoverages(XmlReader r, int N)
        {
            int n = 0;
            while (r.Read() && n < N)
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "C")
                {
                    ImportCoverage(r);
                    n++;
                }
            }
        }

        /// <summary>
        /// Reads one L element: acronym, min and max attributes (names matched case-insensitively),
        /// then the Attributes child, then the first Coordinates element that follows. The acronym
        /// must not be blank, and the levels must satisfy 0 &lt;= min &lt;= max. Attributes and
        /// coordinates are consumed even when the acronym is rejected, so the reader ends past the
        /// whole item either way.
        /// </summary>
        private void ImportArea(XmlReader r)
        {
            short zMin = -1;
            short zMax = -1;
            string acronym = "";
            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToLower() == "acronym")
                    {
                        acronym = r.ReadContentAsString();
                    }
                    else if (r.Name.ToLower() == "min")
                    {
                        // The int is cast to short, which in the default unchecked context wraps
                        // out-of-range values: 40000 becomes -25536 and then fails the negative
                        // test below.
                        zMin = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "max")
                    {
                        zMax = (short)r.ReadContentAsInt();
                    }
                }
                r.MoveToElement();

                if(string.IsNullOrWhiteSpace(acronym))
                {
                    throw new Exception("ClassNCO.ImportAreas expected line acronym=\"name\" .");
                }
                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception("ClassNco.ImportAreas invalid min-max values.");
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportAreas expected line attributes.");
            }

            // The node straight after the L start tag must be the Attributes start element, so an
            // item missing it aborts the whole import.
            if (!r.Read())
            {
                throw new Exception("ClassNCO.ImportAreas encountered an unexpected end-of-file.");
            }

            if (!r.IsStartElement() || r.Name.ToUpper() != "ATTRIBUTES")
            {
                throw new Exception("ClassNCO.ImportAreas could not find the line attributes.");
            }

            List<ClassAttribute> attributes = ImportAttributes(r);

            // Skips nodes until a Coordinates start element. If the input ends first, the throw
            // after the loop reports it.
            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "COORDINATES")
                {
                    List<ClassCoordinate> coordinates = ImportCoordinates(r);
                    if (coordinates.Count == 0)
                    {
                        throw new Exception("ClassNCO.ImportAreas the Coordinates count is zero.");
                    }
                    if (AreaObjectAllowed(acronym))
                    {
                        // Bounds come from GetBounds over the imported coordinates, matching what
                        // OpenAreas derives from the binary file.
                        ClassNcoArea line = new ClassNcoArea(acronym, attributes, zMin, zMax)
                        {
                            Bounds = GetBounds(coordinates),
                            Coordinates = coordinates
                        };
                        Areas.Add(line);
                    }
                    return;
                }
            }
            throw new Exception("ClassNCO.ImportAreas expected line start element \"Coordinates\" .");
        }

        /// <summary>
        /// Same sequence and checks as ImportArea, for L elements in a Lines section; the result is
        /// added to Lines when its acronym is allowed.
        /// </summary>
        private void ImportLine(XmlReader r)
        {
            short zMin = -1;
            short zMax = -1;
            string acronym = "";
            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToLower() == "acronym")
                    {
                        acronym = r.ReadContentAsString();
                    }
                    else if (r.Name.ToLower() == "min")
                    {
                        zMin = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "max")
                    {
                        zMax = (short)r.ReadContentAsInt();
                    }
                }
                r.MoveToElement();

                if(string.IsNullOrWhiteSpace(acronym))
                {
                    throw new Exception("ClassNCO.ImportLines expected line acronym=\"name\" .");
                }
                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception("ClassNco.ImportLines invalid min-max values.");
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportLines expected line attributes.");
            }

            if (!r.Read())
            {
                throw new Exception("ClassNCO.ImportLines encountered an unexpected end-of-file.");
            }

            if (!r.IsStartElement() || r.Name.ToUpper() != "ATTRIBUTES")
            {
                throw new Exception("ClassNCO.ImportLines could not find the line attributes.");
            }

            List<ClassAttribute> attributes = ImportAttributes(r);

            while (r.Read())
            {
                if (r.NodeType == XmlNodeType.Element && r.Name.ToUpper() == "COORDINATES")
                {
                    List<ClassCoordinate> coordinates = ImportCoordinates(r);
                    if (coordinates.Count == 0)
                    {
                        throw new Exception("ClassNCO.ImportLines the Coordinates count is zero.");
                    }
                    if (LineObjectAllowed(acronym))
                    {
                        ClassNcoLine line = new ClassNcoLine(acronym, attributes ,zMin, zMax)
                        {
                            Bounds = GetBounds(coordinates),
                            Coordinates = coordinates
                        };
                        Lines.Add(line);
                    }
                    return;
                }
            }
            throw new Exception("ClassNCO.ImportLines expected line start element \"Coordinates\" .");
        }
        
        /// <summary>
        /// Reads one P element. It needs a non-blank acronym, valid min and max, and lat and lon
        /// attributes; NaN seeds show which of these were missing. Its Attributes child is read
        /// next. No range check is applied to the position here.
        /// </summary>
        private void ImportPoint(XmlReader r)
        {
            short zMin = -1;
            short zMax = -1;
            string acronym = "";
            double pdLat = double.NaN;
            double pdLon = double.NaN;

            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToLower() == "acronym")
                    {
                        acronym = r.ReadContentAsString();
                    }
                    else if (r.Name.ToLower() == "min")
                    {
                        zMin = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "max")
                    {
                        zMax = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "lat")
                    {
                        pdLat = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToLower() == "lon")
                    {
                        pdLon = r.ReadContentAsDouble();
                    }
                }

                r.MoveToElement();

                if(string.IsNullOrWhiteSpace(acronym))
                {
                    throw new Exception("ClassNCO.ImportLines expected line acronym=\"name\" .");
                }
                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception("ClassNco.ImportLines invalid min-max values.");
                }
                if (double.IsNaN(pdLat) || double.IsNaN(pdLon))
                {
                    throw new Exception("ClassNCO.ImportLines expected line attribute (lat,lon).");
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportLines expected line attributes.");
            }

            if (!r.Read())
            {
                throw new Exception("ClassNCO.ImportLines encountered an unexpected end-of-file.");
            }

            if (!r.IsStartElement() || r.Name.ToUpper() != "ATTRIBUTES")
            {
                throw new Exception("ClassNCO.ImportLines could not find the point attributes.");
            }

            List<ClassAttribute> attributes = ImportAttributes(r);

            // The attributes have already been consumed, so a rejected point leaves the reader in
            // the same place an accepted one would.
            if (PointObjectAllowed(acronym))
            {
                ClassNcoPoint point = new ClassNcoPoint(acronym, attributes, pdLat, pdLon, zMin, zMax);
                Points.Add(point);
            }
        }

        /// <summary>
        /// Reads one self-closing S element. All of min, max, lat, lon and depth must be present,
        /// and missing values stay NaN or -1 and fail the checks below.
        /// </summary>
        private void ImportSounding(XmlReader r)
        {
            short zMin = -1;
            short zMax = -1;
            double pdLat = double.NaN;
            double pdLon = double.NaN;
            float depth = float.NaN;

            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToLower() == "min")
                    {
                        zMin = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "max")
                    {
                        zMax = (short)r.ReadContentAsInt();
                    }
                    else if (r.Name.ToLower() == "lat")
                    {
                        pdLat = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToLower() == "lon")
                    {
                        pdLon = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToLower() == "depth")
                    {
                        depth = r.ReadContentAsFloat();
                    }
                }
                r.MoveToElement();

                if (zMin < 0 || zMax < 0 || zMin > zMax)
                {
                    throw new Exception("ClassNco.ImportSoundings invalid min-max values.");
                }
                if (double.IsNaN(pdLat) || double.IsNaN(pdLon))
                {
                    throw new Exception("ClassNCO.ImportSoundings expected sounding attribute (lat,lon).");
                }
                // Latitude must lie within -85 to 85 and longitude within -180 to 180, both ends
                // included. A sounding at latitude 86 aborts the import.
                if (pdLat < -85 || pdLat > 85 || pdLon < -180 || pdLon > 180)
                {
                    throw new Exception("ClassNCO.ImportSoundings a lat or lon value or both are invalid.");
                }
                // Depth must lie within -10 to 9999 inclusive, so -10 is accepted and -10.5
                // throws.
                if (float.IsNaN(depth) || depth < -10 || depth > 9999)
                {
                    throw new Exception("ClassNCO.ImportSoundings encountered an invalid depth value.");
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportSoundings expected sounding attributes.");
            }

            // Added directly, without AddToSoundings, so identical soundings in the file all load.
            ClassNcoSounding sounding = new ClassNcoSounding(pdLat, pdLon, depth, zMin, zMax);
            Soundings.Add(sounding);
        }

        /// <summary>
        /// Reads one coverage C element: Name plus the N, W, S and E edges, matched
        /// case-insensitively. All four edges are required, and the rectangle must pass
        /// ClassRectangles.IsValidRectangle.
        /// </summary>
        private void ImportCoverage(XmlReader r)
        {
            string name = "";
            double north=double.NaN;
            double south=double.NaN;
            double east=double.NaN;
            double west=double.NaN;

            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToUpper() == "NAME")
                    {
                        name = r.ReadContentAsString();
                    }
                    else if (r.Name.ToUpper() == "N")
                    {
                        north = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToUpper() == "W")
                    {
                        west = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToUpper() == "S")
                    {
                        south = r.ReadContentAsDouble();
                    }
                    else if (r.Name.ToUpper() == "E")
                    {
                        east = r.ReadContentAsDouble();
                    }
                }

                r.MoveToElement();

                if (double.IsNaN(north) || double.IsNaN(west) || double.IsNaN(south) || double.IsNaN(east))
                {
                    throw new Exception("ClassNCO.ImportCoverages expected rectangle attribute (north,west), (south,east).");
                }

                ClassRectangleLatLon r1 = new ClassRectangleLatLon(north,west,south,east, "");
                if (!ClassRectangles.IsValidRectangle(r1, "ChkPnt54"))
                {
                    throw new Exception("ClassNCO.ImportCoveragess a rectangle value is invalid.");
                }

                // A repeated name is logged and skipped without stopping the import, so the first
                // coverage with that name wins.
                if(Coverages.ContainsKey(name))
                {
                    ClassErrors.Log("Error1758",string.Format("ClassNCO.ImportCoverage skipped {0}: The coverage place name already Exists.",name));
                }
                else
                {
                    ClassNcoCoverage place = new ClassNcoCoverage(name,r1);
                    AddToCoverages(place);
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportCoverages expected rectsangle attributes N, W, S, E.");
            }
        }

        /// <summary>
        /// Reads an Attributes element with count N, then up to N A children, each with acronym a
        /// and value v. The Attributes end tag ends the loop early, which is needed because Export
        /// can write fewer A children than N. Rejected acronyms are dropped, so the list returned
        /// can be shorter than the count read.
        /// </summary>
        private List<ClassAttribute> ImportAttributes(XmlReader r)
        {
            List<ClassAttribute> attributes = new List<ClassAttribute>();
            int n = 0;

            if (r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToUpper() == "N")
                    {
                        n = r.ReadContentAsInt();
                        break;
                    }
                }
                r.MoveToElement();

                // A count of 0 returns at once, leaving the reader on the Attributes element
                // itself.
                if (n == 0)
                {
                    return attributes;
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportAttributes expected count N=\"value\".");
            }

            for(int i = 0; i < n; i++)
            {
                if(!r.Read())
                {
                    throw new Exception("ClassNCO.ImportAttributes encountered an unexpected end-of-file.");
                }

                if(r.NodeType == XmlNodeType.EndElement && r.Name.ToUpper() == "ATTRIBUTES")
                {
                    break;
                }

                if (!r.IsStartElement() || r.Name.ToUpper() != "A")
                {
                    throw new Exception("ClassNCO.ImportAttributes expected start element \"A\"");
                }

                if (r.HasAttributes)
                {
                    string acronym = "";
                    string value = "";
                    while (r.MoveToNextAttribute())
                    {
                        if (r.Name.ToLower() == "a")
                        {
                            acronym = r.ReadContentAsString();
                        }
                        else if (r.Name.ToLower() == "v")
                        {
                            value = r.ReadContentAsString();
                        }
                    }

                    r.MoveToElement();

                    if (string.IsNullOrWhiteSpace(acronym))
                    {
                        throw new Exception("ClassNco.ImportAttributes expected the attribute acronym.");
                    }
                    if (string.IsNullOrWhiteSpace(acronym))
                    {
                        throw new Exception("ClassNco.ImportAttributes expected the attribute value for " + acronym + " .");
                    }

                    // Only allowed acronyms are kept. Every rejection is logged and raises
                    // dataSkipped.
                    if(AttributeAllowed(acronym))
                    {
                        ClassAttribute atr = new ClassAttribute(acronym, value);
                        attributes.Add(atr);
                    }
                }
                else
                {
                    throw new Exception("ClassNCO.ImportAttributes expected attributes of start element \"A\"");
                }

            }
            return attributes;
        }

        /// <summary>
        /// Reads exactly N C children, each with lat and lon, where N must be at least 2. Any other
        /// node in their place throws, so the list returned always holds N coordinates within the
        /// latitude and longitude ranges checked below.
        /// </summary>
        private List<ClassCoordinate> ImportCoordinates(XmlReader r)
        {
            List<ClassCoordinate> coordinates = new List<ClassCoordinate>();
            int n = 0;

            if(r.HasAttributes)
            {
                while (r.MoveToNextAttribute())
                {
                    if (r.Name.ToUpper() == "N")
                    {
                        n = r.ReadContentAsInt();
                        break;
                    }
                }
                r.MoveToElement();
                
                if (n < 2)
                {
                    throw new Exception("ClassNCO.ImportCoordinates expected count N > 1.");
                }
            }
            else
            {
                throw new Exception("ClassNCO.ImportCoordinates expected count N=\"value\".");
            }

            for (int i = 0; i < n; i++)
            {
                if (!r.Read())
                {
                    throw new Exception("ClassNCO.ImportCoordinates encountered an unexpected end-of-file.");
                }

                if (!r.IsStartElement() || r.Name.ToUpper() != "C")
                {
                    throw new Exception("ClassNCO.ImportCoordinates expected start element \"C\"");
                }

                if (r.HasAttributes)
                {
                    double lat = double.NaN;
                    double lon = double.NaN;

                    while (r.MoveToNextAttribute())
                    {
                        if (r.Name.ToLower() == "lat")
                        {
                            lat = r.ReadContentAsDouble();
                        }
                        else if (r.Name.ToLower() == "lon")
                        {
                            lon = r.ReadContentAsDouble();
                        }
                    }

                    r.MoveToElement();

                    if (double.IsNaN(lat) || double.IsNaN(lon))
                    {
                        throw new Exception("ClassNCO.ImportCoordinates expected sounding attribute (lat,lon).");
                    }
                    // The same latitude -85 to 85 and longitude -180 to 180 limits as soundings
                    // apply to every line and area vertex.
                    if (lat < -85 || lat > 85 || lon < -180 || lon > 180)
                    {
                        throw new Exception("ClassNCO.ImportCoordinates a lat or lon value or both are invalid.");
                    }

                    ClassCoordinate c = new ClassCoordinate(lat, lon);
                    coordinates.Add(c);

                }
                else
                {
                    throw new Exception("ClassNCO.ImportCoordinates expected attributes of start element \"C\"");
                }

            }
            return coordinates;
        }

        // The NCO editor allows a limited number of object acronyms identify locations. 
        private bool AreaObjectAllowed(string acronym)
        {
            // The list is built afresh on every call and matched case-sensitively. Each rejection
            // logs and raises dataSkipped, even when the caller is only exporting.
            List<string> acronymList = new List<string>
            {
                "LNDARE",
                "DEPARE"
            };
            if (acronymList.Contains(acronym))
            {
                return true;
            }

            ClassErrors.Log("Error1760",string.Format("ClassNCO.AreaObjectAllowed ... {0} is not allowed and is skipped.", acronym));
            dataSkipped = true;
            return false;
        }
        
        private bool LineObjectAllowed(string acronym)
        {
            // Whitelist for line acronyms with exact, case-sensitive matching; a rejection logs
            // and raises dataSkipped.
            List<string> acronymList = new List<string>
            {
                "BRIDGE",
                "COALNE",
                "CBLOHD",
                "CBLSUB",
                "DEPCNT",
                "NAVLNE",
                "OBSTRN",
                "RCRTCL",
                "RECTRC",
                "RESARE"
            };
            if (acronymList.Contains(acronym))
            {
                return true;
            }

            ClassErrors.Log("Error1762",string.Format("ClassNCO.LineObjectAllowed ... {0} is not allowed and is skipped.", acronym));
            dataSkipped = true;
            return false;
        }

        private bool PointObjectAllowed(string acronym)
        {
            // Two gates: ClassObjects.PointObject must accept the acronym, and then it must also
            // be in the list below. Each gate logs its own error code on rejection.
            if(!ClassObjects.PointObject(acronym))
            {
                ClassErrors.Log("Error1763",string.Format("ClassNCO.PointObjectAllowed ... {0} is not allowed and is skipped.",acronym));
                dataSkipped = true;
                return false;
            }

            List<string> acronymList = new List<string>
            {
                "ACHARE",
                "ACHBRT",
                "ACHBRT",
                "BCNISD",
                "BCNLAT",
                "BCNSAW",
                "BCNSPP",
                "BOYINB",
                "BOYISD",
                "BOYLAT",
                "BOYSAW",
                "BOYSPP",
                "BUAARE",
                "BUISGL",
                "CHKPNT",
                "CRANES",
                "FOGSIG",
                "HULKES",
                "LIGHTS",
                "LITFLT",
                "LITVES",
                "LNDARE",
                "LNDMRK",
                "MORFAC",
                "OBSTRN",
                "OFSPLF",
                "PILPNT",
                "PONTON",
                "PYLONS",
                "SBDARE",
                "SILTNK",
                "SMCFAC",
                "UWTROC",
                "WATTUR",
                "WEDKLP",
                "WRECKS"
            };

            if (acronymList.Contains(acronym))
            {
                return true;
            }

            ClassErrors.Log("Error1764",string.Format("ClassNCO.PointObjectAllowed ... {0} is not allowed and is skipped.", acronym));
            dataSkipped = true;
            return false;
        }

        private bool AttributeAllowed(string acronym)
        {
            // Whitelist consulted for every attribute on open, import, save and export. Attributes
            // whose acronym is not listed are dropped wherever this is called.
            List<string> acronymList = new List<string>
            {
                "BCNSHP",
                "BOYSHP",
                "CATBRG",
                "CATCBL",
                "CATCOA",
                "CATCRN",
                "CATDPG",
                "CATFOG",
                "CATHLK",
                "CATLAM",
                "CATLIT",
                "CATLMK",
                "CATNAV",
                "CATOBS",
                "CATOFP",
                "CATPLE",
                "CATPYL",
                "CATREA",
                "CATSIL",
                "CATWAT",
                "CATWED",
                "CATWRK",
                "COLOUR",
                "DRVAL1",
                "DRVAL2",
                "HORCLR",
                "INFORM",
                "NATSUR",
                "OBJNAM",
                "RESTRN",
                "TXTDSC",
                "VALDCO",
                "VERCLR",
                "WATLEV"
            };
            
            if (acronymList.Contains(acronym))
            {
                return true;
            }

            ClassErrors.Log("Error1766",string.Format("ClassNCO.AttributeAllowed ... {0} is not allowed and is skipped.", acronym));
            dataSkipped = true;
            return false;
        }

        /// <summary>
        /// Finds the first occurrence of key anywhere in item, ignoring the incoming value of i. It
        /// then collects up to 16 characters until whitespace or the end of the string, appends k,
        /// and parses the result with the invariant culture. Example: "N60.5 W-5" with key 'W'
        /// gives -5 and leaves i just past the last character read. A missing key, or a key with
        /// nothing after it, returns NaN. Text that does not parse throws.
        /// </summary>
        private double GetDouble(string item, char key, ref int i)
        {
            const int n = 16;
            const string k = "\0";
            string acronym = "";
            i = item.IndexOf(key);
            if (i > -1)
            {
                i = i + 1;
                int j = 0;
                // Collection stops at the first whitespace, so values in the name must be
                // separated by spaces, or the next letter and number are swept into the text being
                // parsed.
                while (j < n && i < item.Length)
                {
                    if (char.IsWhiteSpace(item[i]))
                    {
                        break;
                    }
                    acronym = acronym + item[i];
                    j++;
                    i = i + 1;
                }
                if (j > 0)
                {
                    acronym = acronym + k;
                    try
                    {
                        return double.Parse(acronym,CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        throw;
                    }
                }
            }
            return double.NaN;
        }

        /// <summary>
        /// Write-only scale setters that store into the matching ClassScaleRange field. Nothing
        /// here checks that min stays at or below max.
        /// </summary>
        public short MinSoundingScale { 
            set
            {
                SoundingScaleRange.min = value;
            } }

        public short MaxSoundingScale {
            set {
                SoundingScaleRange.max = value;
            }
        }
        
        public short MinPointScale {
            set {
                PointScaleRange.min = value;
            }
        }

        public short MaxPointScale {
            set {
                PointScaleRange.max = value;
            }
        }

        public short MinLineScale {
            set {
                LineScaleRange.min = value;
            }
        }

        public short MaxLineScale {
            set {
                LineScaleRange.max = value;
            }
        }
    }
}

/*
 * Keeps an in-memory, key-sorted set of chart coverage records for one chart type and moves it to
 * and from a binary catalogue format. That format is a title string, the chart type as an Int32,
 * then records of scale, area, four bounding doubles and three strings, closed by uint.MaxValue.
 * FileOpen merges a file's records through Add without clearing, so RebuildMasterCatalogue clears
 * first, loads the chosen folders' singular .catalogue files and saves one plural .catalogues
 * master. Add sets Modified, FileOpen clears it after a load, and FileSave writes only while it is
 * set. The query methods filter the shared dictionary by scale, purpose, area, exact bounds or
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.IO;

namespace MarinePlotter
{
    public class ClassCatalogues
    {
        /// <summary>
        /// Keyed by Key(), so records iterate in key text order: zero-padded scale first, then the
        /// six-decimal bounds, the chart type number and the chart path.
        /// </summary>
        private readonly SortedDictionary<string, ClassCatalogueData> catalogue = new SortedDictionary<string, ClassCatalogueData>();

        /// <summary>
        /// The chart type fixed here selects the title and type that FileOpen requires, the master
        /// file names and the keys, so each instance reads and writes catalogues of one type.
        /// </summary>
        public ClassCatalogues(ChartType chartType) => this.chartType = chartType;

        /// <summary>
        /// Combined with the chart type by GetCatalogueTitle to form the header that every
        /// catalogue file must start with.
        /// </summary>
        private const string chartCatalogueTitle = "Chart Catalogue Version-1";
        private readonly ChartType chartType = ChartType.Unknown;

        /// <summary>
        /// Asks the user to pick chart folders, loads each folder's catalogue file into a freshly
        /// cleared set and saves the merged result as the master file for this chart type. Returns
        /// how many loads failed, plus one if the Catalogues folder could not be created. An
        /// unknown chart type or a missing charts folder throws before any dialog, and a cancelled
        /// dialog leaves the current records untouched and returns 0.
        /// </summary>
        public uint RebuildMasterCatalogue()
        {
            uint error = 0;
            string catalogueExtension;
            switch (chartType)
            {
                // The name is appended to each selected folder path, so a folder C:\Charts\Set1 is
                // read from C:\Charts\Set1\ENC.catalogue.
                case ChartType.ENC: catalogueExtension = @"\ENC.catalogue"; break;
                case ChartType.MCG: catalogueExtension = @"\MCG.catalogue"; break;
                case ChartType.RNC: catalogueExtension = @"\RNC.catalogue"; break;
                case ChartType.IMG: catalogueExtension = @"\IMG.catalogue"; break;
                default: throw new Exception(string.Format("ClassCatalogues.RebuildMasterCatalogue: Invalid chart type '{0}'", chartType));
            }
            string folder = ClassRegistry.GetMarinePlotterChartsFolder();
            if (!Directory.Exists(folder)) throw new Exception(string.Format("ClassCatalogues.RebuildMasterCatalogue: Could not find the required folder:\r\n{0}", folder));
            using FormCatalogueSelector form = new FormCatalogueSelector(chartType, false);
            if (form.ShowDialog(ClassForms.formMarinePlotter) == DialogResult.OK)
            {
                // Cleared only after OK, because FileOpen adds to whatever is already loaded.
                Clear();
                int count = 0;
                List<string> folders = form.FileList();
                ClassForms.formMarinePlotter.ProgressBarSetMaximum(folders.Count);
                foreach (string path in folders)
                {
                    string folderName = path;
                    // Keeps only the last path segment for the progress text; for C:\Charts\Set1
                    // as the third of ten folders this shows "3 of 10 Set1".
                    int x = folderName.LastIndexOf('\\');
                    folderName = folderName.Substring(x + 1);
                    ClassForms.formMarinePlotter.ShowWait(true, string.Format("{0} of {1} {2}", ++count, folders.Count, folderName), true, false);
                    // A failed folder is counted and the loop goes on. A file that fails part way
                    // still leaves the records read before the failure in the set.
                    if (!FileOpen(path + catalogueExtension)) error++;
                }
                // Each FileOpen clears Modified after it loads, so the merged records decide the
                // save. When no folder yields a record the existing master file is left untouched
                // rather than overwritten with an empty one.
                Modified = Count() > 0;
                if (Modified)
                {
                    string dataFolder = ClassRegistry.GetMarinePlotterDataFolder();
                    string dataPath = dataFolder + "\\Catalogues";
                    if (!Directory.Exists(dataPath))
                    {
                        try
                        {
                            _ = Directory.CreateDirectory(dataPath);
                        }
                        catch (Exception e)
                        {
                            ClassErrors.Write("Error2065", "ClassCatalogues", string.Format(".RebuildMasterCatalogue: Could not create the 'Catalogues' folder:\r\n{0}\r\n{1}", dataPath, e.Message));
                            return ++error;
                        }
                    }
                    string pathname;
                    switch (chartType)
                    {
                        // The master names use the plural .catalogues, which FileOpen treats as a
                        // full path rather than as a bare chart type name.
                        case ChartType.ENC: pathname = dataPath + "\\ENC.catalogues"; break;
                        case ChartType.MCG: pathname = dataPath + "\\MCG.catalogues"; break;
                        case ChartType.RNC: pathname = dataPath + "\\RNC.catalogues"; break;
                        case ChartType.IMG: pathname = dataPath + "\\IMG.catalogues"; break;
                        default:
                            ClassErrors.Write("Error2066", "ClassCatalogues", string.Format(".RebuildMasterCatalogue: ChartType '{0}' invalid.", chartType));
                            return ++error;
                    }
                    try
                    {
                        // FileSave logs its own write errors, so this catch only sees exceptions
                        // raised outside its inner try, such as from the data folder lookup or the
                        // wait display.
                        FileSave(pathname);
                    }
                    catch (Exception e)
                    {
                        throw new Exception(string.Format("ClassCatalogues.RebuildMasterCatalogue:\r\n{0}\r\n{1}", pathname, e.Message));
                    }
                }
            }
            return error;
        }

        /// <summary>
        /// Outlines in red every record whose scale equals scale exactly and whose rectangle
        /// overlaps viewR in screen coordinates. Each edge is projected and tested in turn, and the
        /// remaining projections are skipped as soon as one test fails. The tests are inclusive, so
        /// a rectangle that only touches the view edge is still drawn.
        /// </summary>
        public void Draw(Graphics g, RectangleF viewR, uint scale)
        {
            foreach (string key in catalogue.Keys)
            {
                ClassCatalogueData CD = catalogue[key];
                if (CD.Scale == scale)
                {
                    float x1 = ClassForms.formMarinePlotter.GetXfromLon(CD.LonW);
                    if (x1 <= viewR.Right)
                    {
                        float x2 = ClassForms.formMarinePlotter.GetXfromLon(CD.LonE);
                        if (x2 >= viewR.Left)
                        {
                            float y1 = ClassForms.formMarinePlotter.GetYfromLat(CD.LatN);
                            // Screen y grows southward, so the north edge y1 lies above the
                            // south edge y2.
                            if (y1 <= viewR.Bottom)
                            {
                                float y2 = ClassForms.formMarinePlotter.GetYfromLat(CD.LatS);
                                if (y2 >= viewR.Top)
                                {
                                    // Width and height come out positive when LonE projects right
                                    // of LonW and LatS below LatN.
                                    float w = x2 - x1;
                                    float h = y2 - y1;
                                    g.DrawRectangle(Pens.Red, x1, y1, w, h);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the bounds and chart path of each record whose scale fits the purpose currently
        /// selected on the main form for the given chart type, which may differ from the instance's
        /// own type. An unknown type or a null purpose yields an empty list.
        /// </summary>
        public List<ClassRectangleLatLon> MakeChartRectanglesByPurpose(ChartType chartType)
        {
            List<ClassRectangleLatLon> rectangleList = new List<ClassRectangleLatLon>();
            ClassChartPurpose cp;
            switch (chartType)
            {
                case ChartType.ENC: cp = ClassForms.formMarinePlotter.GetChartPurpose(ChartType.ENC); break;
                case ChartType.MCG: cp = ClassForms.formMarinePlotter.GetChartPurpose(ChartType.MCG); break;
                case ChartType.RNC: cp = ClassForms.formMarinePlotter.GetChartPurpose(ChartType.RNC); break;
                case ChartType.IMG: cp = ClassForms.formMarinePlotter.GetChartPurpose(ChartType.IMG); break;
                default:
                    return rectangleList;
            }
            if (cp != null)
            {
                foreach (string key in Items.Keys)
                {
                    try
                    {
                        ClassCatalogueData CD = Items[key];
                        // Loaded records never hold 0, since FileOpen replaces it, so this only
                        // drops records that were placed through Add.
                        if (CD.Scale == 0) continue;
                        if (!cp.Fits(CD.Scale)) continue;
                        ClassRectangleLatLon R = new ClassRectangleLatLon(CD.LatN, CD.LonW, CD.LatS, CD.LonE, CD.ChartPath);
                        rectangleList.Add(R);
                    }
                    catch (Exception e)
                    {
                        // A failing record is logged and skipped so the rest of the list is still
                        // built.
                        ClassErrors.Write("Error0494", "ClassCatalogues", string.Format(".MakeChartRectangles: {0}\r\n{1}\r\n{2}", chartType, key, e));
                    }
                }
            }
            return rectangleList;
        }
        /// <summary>
        /// Collects rectangles scale by scale, so the result is grouped in scaleList order and a
        /// scale listed twice adds its charts twice. The chartType argument only labels error
        /// messages.
        /// </summary>
        public List<ClassRectangleLatLon> MakeChartRectanglesByScale(ChartType chartType, List<uint> scaleList)
        {
            List<ClassRectangleLatLon> rectangleList = new List<ClassRectangleLatLon>();
            foreach (uint scale in scaleList)
            {
                foreach (string key in catalogue.Keys)
                {
                    try
                    {
                        ClassCatalogueData CD = catalogue[key];
                        if (scale != CD.Scale) continue;

                        ClassRectangleLatLon R = new ClassRectangleLatLon(CD.LatN, CD.LonW, CD.LatS, CD.LonE, CD.ChartPath);
                        rectangleList.Add(R);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0495", "ClassCatalogues", string.Format(".MakeChartRectangles: {0}\r\n{1}\r\n{2}", chartType, key, e));
                    }
                }
            }
            return rectangleList;
        }
        /// <summary>
        /// Works like MakeChartRectanglesByScale but matches each record's Area exactly. Loaded
        /// records with a stored area of 0 or 1 carry FileOpen's replacement value, so listing 0 or
        /// 1 matches none of them.
        /// </summary>
        public List<ClassRectangleLatLon> MakeChartRectanglesByArea(ChartType chartType, List<uint> areaList)
        {
            List<ClassRectangleLatLon> rectangleList = new List<ClassRectangleLatLon>();
            foreach (uint area in areaList)
            {
                foreach (string key in catalogue.Keys)
                {
                    try
                    {
                        ClassCatalogueData CD = catalogue[key];
                        if (area != CD.Area) continue;

                        ClassRectangleLatLon R = new ClassRectangleLatLon(CD.LatN, CD.LonW, CD.LatS, CD.LonE, CD.ChartPath);
                        rectangleList.Add(R);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0496", "ClassCatalogues", string.Format(".MakeChartRectangles: {0}\r\n{1}\r\n{2}", chartType, key, e));
                    }
                }
            }
            return rectangleList;
        }

        /// <summary>
        /// Asks the user for chart folders and has the catalogue form for this chart type rebuild
        /// the catalogue of each one, showing progress in a label on the main form. A cancelled
        /// dialog gives an empty list and returns true; the first exception ends the loop, is
        /// logged and returns false.
        /// </summary>
        public bool RemakeChartCatalogues(string rootFolder)
        {
            try
            {
                ClassForms.formMarinePlotter.labelRemakingFolderCatalogues.Show();
                List<string> folders = SelectChartFolders(rootFolder, chartType, false);
                int count = 0;
                foreach (string folder in folders)
                {
                    ClassForms.formMarinePlotter.labelRemakingFolderCatalogues.Text = string.Format("{0} {1} of {2}", folder, ++count, folders.Count);
                    // Lets the label repaint between folders, since the loop runs on the thread
                    // that owns the label.
                    Application.DoEvents();
                    // An unknown chart type matches no case, so its folders are passed over.
                    switch (chartType)
                    {
                        case ChartType.ENC: ClassForms.formEncCatalogue.RemakeChartCatalogues(folder); break;
                        case ChartType.MCG: ClassForms.formMcgCatalogue.RemakeChartCatalogues(folder); break;
                        case ChartType.RNC: ClassForms.formRncCatalogue.RemakeChartCatalogues(folder); break;
                        case ChartType.IMG: ClassForms.formImgCatalogue.RemakeChartCatalogues(folder); break;
                    }
                }
                ClassForms.formMarinePlotter.labelRemakingFolderCatalogues.Text = "";
                ClassForms.formMarinePlotter.labelRemakingFolderCatalogues.Hide();
                return true;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0497", "ClassCatalogues", string.Format(".RemakeChartCatalogues {0}\r\n{1}", chartType, e.Message));
                return false;
            }
        }

        /// <summary>
        /// Deletes every per-folder .catalogue file under folder and all its subfolders. A file
        /// that cannot be deleted is logged, the rest are still tried, and the result is still
        /// true. False means the listing itself failed, for example because the folder does not
        /// exist.
        /// </summary>
        public static bool DeleteAllCatalogues(string folder)
        {
            try
            {
                string[] files = Directory.GetFiles(folder, "*.catalogue", SearchOption.AllDirectories);
                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0498", "ClassCatalogues", string.Format(".DeleteAllCatalogues\r\n{0}\r\n{1}", file, e.Message));
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0499", "ClassCatalogues", string.Format(".DeleteAllCatalogues: {0}", e.Message));
            }
            return false;
        }
        /// <summary>
        /// Unlike DeleteAllCatalogues, checks the folder first and stops at the first file it
        /// cannot delete, returning false with the earlier files already gone.
        /// </summary>
        public static bool DeleteAllCxmlFiles(string folder)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(folder))
                {
                    ClassErrors.Write("Error0500", "ClassCatalogues", ".DeleteAllCxmlFiles: The file folder is undefined.");
                    return false;
                }
                if (!Directory.Exists(folder))
                {
                    ClassErrors.Write("Error0501", "ClassCatalogues", string.Format(".DeleteAllCxmlFiles: Could not find the folder:\r\n{0}", folder));
                    return false;
                }
                string[] files = Directory.GetFiles(folder, "*.cxml", SearchOption.AllDirectories);
                foreach (string file in files)
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0502", "ClassCatalogues", string.Format(".DeleteAllCxmlFiles:\r\n{0}\r\n{1}", file, e.Message));
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error0503", "ClassCatalogues", string.Format(".DeleteAllCxmlFiles: {0}", e.Message));
            }
            return false;
        }

        /// <summary>
        /// Appends to list each immediate subfolder of chartsFolder that holds no .catalogue file
        /// directly inside it, logging each one. The return is list.Count, so entries the caller
        /// already had are counted too: a list holding 2 entries plus 3 new missing folders returns
        /// 5. A charts folder with no subfolders returns 0 whatever the list holds.
        /// </summary>
        public static int GetListOfMissingCatalogues(string chartsFolder, List<string> list)
        {
            string[] chartFolders = Directory.GetDirectories(chartsFolder);
            if (chartFolders.Length == 0) return 0;
            foreach (string chartFolder in chartFolders)
            {
                string[] files = Directory.GetFiles(chartFolder, "*.catalogue");
                if (files.Length == 0)
                {
                    ClassErrors.Write("Error2067", "ClassCatalogues", string.Format(".GetListOfMissingCatalogues: Missing catalogue: {0}", chartFolder));
                    list.Add(chartFolder);
                }
            }
            return list.Count;
        }
        /// <summary>
        /// Inserts or replaces the record under its key. Because the bounds enter the key with six
        /// decimals, two records with the same scale, path and type whose bounds differ only beyond
        /// that merge into one. Always returns true and sets Modified.
        /// </summary>
        public bool Add(ClassCatalogueData CD)
        {
            string key = Key(CD.Scale, CD.LatN, CD.LonW, CD.LatS, CD.LonE, CD.ChartPath);
            if (catalogue.ContainsKey(key))
            {
                catalogue[key] = CD;
                Modified = true;
                return true;
            }
            catalogue.Add(key, CD);
            Modified = true;
            return true;
        }
        /// <summary>
        /// Removes the record whose key matches exactly; an unknown record is ignored and Modified
        /// is left as it was.
        /// </summary>
        public void Remove(ClassCatalogueData CD)
        {
            string key = Key(CD.Scale, CD.LatN, CD.LonW, CD.LatS, CD.LonE, CD.ChartPath);
            if (Items.ContainsKey(key))
            {
                _ = Items.Remove(key);
            }
        }
        /// <summary>
        /// True once any record has been loaded or added, whether or not a file is open.
        /// </summary>
        public bool IsOpened() => catalogue.Count > 0;
        /// <summary>
        /// Deletes the plural ".catalogues" master in the data folder, written by
        /// RebuildMasterCatalogue. The folder is created even though only a delete follows.
        /// </summary>
        public void Delete()
        {
            // The in-memory records are emptied first, so they are gone even if the file delete
            // below throws.
            Clear();
            string folder = CataloguesFolder();
            if (!Directory.Exists(folder))
            {
                try
                {
                    _ = Directory.CreateDirectory(folder);
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0504", "ClassCatalogues", string.Format(".FileSave: Could not create the catalogues folder:\r\n{0}", e.Message));
                }
            }
            // For ChartType.ENC this resolves to the data folder's Catalogues\ENC.catalogues, the
            // same file RebuildMasterCatalogue writes.
            string path = CataloguePath();
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                }
                catch (Exception e)
                {
                    throw new Exception(string.Format("Could not delete the catalogue:\r\n{0}\r\n{1}", path, e.Message));
                }
            }
        }
        /// <summary>
        /// PathName is set only by a successful FileOpen, so this is false before any load and
        /// after a failed one.
        /// </summary>
        public bool Exists() => File.Exists(PathName);
        public void Clear() => catalogue.Clear();
        public int Count() => catalogue.Count();
        /// <summary>
        /// Loads a catalogue file and adds its records to those already held. A bare ENC, MCG, RNC
        /// or IMG names the master file in the data folder's Catalogues folder; any other text
        /// without .catalogues, such as C:\Charts\Set1\ENC.catalogue, is used as given. On a
        /// missing file, a wrong title or type, or an unreadable record it logs the problem and
        /// returns false, keeping any records added before the failure. On success it sets PathName
        /// and clears Modified.
        /// </summary>
        public bool FileOpen(string pathname)
        {
            if (string.IsNullOrWhiteSpace(pathname)) return false;
            if (!pathname.ToLower().Contains(".catalogues"))
            {
                string folder = ClassRegistry.GetMarinePlotterDataFolder() + @"\Catalogues\";
                switch (pathname)
                {
                    case ("ENC"): pathname = folder + "ENC.catalogues"; break;
                    case ("MCG"): pathname = folder + "MCG.catalogues"; break;
                    case ("RNC"): pathname = folder + "RNC.catalogues"; break;
                    case ("IMG"): pathname = folder + "IMG.catalogues"; break;
                }
            }
            // Cleared first so a failed load leaves PathName empty rather than naming an earlier
            // file.
            PathName = "";
            if (File.Exists(pathname))
            {
                // For ENC this is "ENC Chart Catalogue Version-1", the string FileSave writes
                // first.
                string headerMessage = GetCatalogueTitle();
                try
                {
                    FileStream fileStream = File.OpenRead(pathname);
                    try
                    {
                        // Disposing the reader also closes fileStream, so every return inside this
                        // block releases the file.
                        using (BinaryReader binaryReader = new BinaryReader(fileStream))
                        {
                            string message;
                            try
                            {
                                message = binaryReader.ReadString();
                            }
                            catch (Exception e)
                            {
                                ClassErrors.Write("Error0505", "ClassCatalogues", string.Format(".FileOpen: Could not read the catalogue title in:\r\n{0}\r\n{1}.", pathname, e.Message));
                                return false;
                            }
                            if (message != headerMessage)
                            {
                                ClassErrors.Write("Error0506", "ClassCatalogues", string.Format(".FileOpen: The catalogue title is not '{0}' in:\r\n{1}.", headerMessage, pathname));
                                return false;
                            }
                            ChartType ctype = ChartType.Unknown;
                            try
                            {
                                ctype = (ChartType)binaryReader.ReadInt32();
                            }
                            catch (Exception e)
                            {
                                ClassErrors.Write("Error0507", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                return false;
                            }
                            // Stops records of another chart type from being merged into this set
                            // and keyed under this instance's type.
                            if (ctype != chartType)
                            {
                                ClassErrors.Write("Error0508", "ClassCatalogues", string.Format(".FileOpen: type '{0}' is not an expected {1} chart catalogue {1} in:\r\n{2}", ctype, chartType, pathname));
                                return false;
                            }

                            // Reads records until the uint.MaxValue terminator, or until a clean
                            // end of file at a record's scale or area. Running out inside the
                            // bounds or the strings is caught by the generic handlers and fails
                            // the whole load.
                            while (true)
                            {
                                uint scale;
                                try
                                {
                                    try
                                    {
                                        scale = binaryReader.ReadUInt32();
                                    }
                                    catch (EndOfStreamException)
                                    {
                                        break;
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Write("Error0509", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                        return false;
                                    }
                                    // FileSave writes this marker after the last record, so a
                                    // stored Scale must stay below uint.MaxValue.
                                    if (scale == uint.MaxValue) break;
                                    uint area;
                                    try
                                    {
                                        area = binaryReader.ReadUInt32();
                                    }
                                    catch (EndOfStreamException)
                                    {
                                        break;
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Write("Error0510", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                        return false;
                                    }
                                    // dummy values for old coverage catalogue files missing the area or scale value.
                                    if (area == 0 || area == 1) area = 149029913;
                                    // Records keep the replaced values, so a later FileSave writes
                                    // them in place of the stored 0 or 1.
                                    if (scale == 0 || scale == 1) scale = 99999999;
                                    double latN, lonW, latS, lonE;
                                    try
                                    {
                                        latN = binaryReader.ReadDouble();
                                        lonW = binaryReader.ReadDouble();
                                        latS = binaryReader.ReadDouble();
                                        lonE = binaryReader.ReadDouble();
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Write("Error0511", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                        return false;
                                    }
                                    string chartTitle, chartPath, zipFile;
                                    try
                                    {
                                        chartTitle = binaryReader.ReadString();
                                        chartPath = binaryReader.ReadString();
                                        zipFile = binaryReader.ReadString();
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Write("Error0512", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                        return false;
                                    }
                                    try
                                    {
                                        // The rectangle only carries the bounds into the record;
                                        // its empty path is not kept.
                                        ClassCatalogueData CD = new ClassCatalogueData(new ClassRectangleLatLon(latN, lonW, latS, lonE, ""), scale, area, chartTitle, chartPath, zipFile);
                                        _ = Add(CD);
                                    }
                                    catch (Exception e)
                                    {
                                        ClassErrors.Write("Error0513", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", chartPath, e.Message));
                                        return false;
                                    }
                                }
                                catch (EndOfStreamException)
                                {
                                    break;
                                }
                                catch (Exception e)
                                {
                                    ClassErrors.Write("Error0514", "ClassCatalogues", string.Format(".FileOpen: '{0}'\r\n{1}", pathname, e.Message));
                                    return false;
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        ClassErrors.Write("Error0515", "ClassCatalogues", string.Format(".FileOpen: Could not load the catalogue data in '{0}'\r\n{1}", pathname, e.Message));
                        return false;
                    }
                    PathName = pathname;
                    // Add set Modified for every record, so it is reset here; a plain load
                    // therefore never makes FileSave rewrite the file.
                    Modified = false;
                    return true;
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0516", "ClassCatalogues", string.Format(".FileOpen: Could not open the catalogue data in '{0}'\r\n{1}", pathname, e.Message));
                    return false;
                }
            }
            ClassErrors.Write("Error0517", "ClassCatalogues", string.Format(".FileOpen: Could not find the file '{0}'", pathname));
            return false;
        }
        /// <summary>
        /// Writes the whole set in the format FileOpen reads, but only while Modified is set. A
        /// bare chart type name is expanded to the master file path as in FileOpen; any other
        /// pathname is written as given, replacing an existing file. Write errors are logged rather
        /// than thrown, and Modified is cleared afterwards whether or not the write succeeded.
        /// </summary>
        public void FileSave(string pathname)
        {
            if (Modified)
            {
                string folder = ClassRegistry.GetMarinePlotterDataFolder() + "\\Catalogues\\";
                switch (pathname)
                {
                    case ("ENC"): pathname = folder + "ENC.catalogues"; break;
                    case ("MCG"): pathname = folder + "MCG.catalogues"; break;
                    case ("RNC"): pathname = folder + "RNC.catalogues"; break;
                    case ("IMG"): pathname = folder + "IMG.catalogues"; break;
                }
                try
                {
                    string name = pathname;
                    int x = name.LastIndexOf('\\');
                    name = name.Substring(x + 1);
                    ClassForms.formMarinePlotter.ShowWait(true, string.Format("Saving {0} catalogue", name), true, false);
                    using (BinaryWriter binaryWriter = new BinaryWriter(File.Create(pathname)))
                    {
                        string headerMessage = GetCatalogueTitle();
                        binaryWriter.Write(headerMessage);
                        int ctype = (int)chartType;
                        binaryWriter.Write(ctype);

                        // Records go out in key order, so a reload rebuilds the same ordering.
                        foreach (string key in catalogue.Keys)
                        {
                            ClassCatalogueData CD = catalogue[key];
                            binaryWriter.Write(CD.Scale);
                            binaryWriter.Write(CD.Area);
                            binaryWriter.Write(CD.LatN);
                            binaryWriter.Write(CD.LonW);
                            binaryWriter.Write(CD.LatS);
                            binaryWriter.Write(CD.LonE);
                            // Null or blank strings become empty strings, because
                            // BinaryWriter.Write(string) throws on null and FileOpen expects
                            // exactly three strings per record.
                            if (string.IsNullOrWhiteSpace(CD.ChartTitle)) binaryWriter.Write("");
                            else binaryWriter.Write(CD.ChartTitle);
                            if (string.IsNullOrWhiteSpace(CD.ChartPath)) binaryWriter.Write("");
                            else binaryWriter.Write(CD.ChartPath);
                            if (string.IsNullOrWhiteSpace(CD.ZipFile)) binaryWriter.Write("");
                            else binaryWriter.Write(CD.ZipFile);
                        }
                        // End marker that FileOpen stops on.
                        binaryWriter.Write(uint.MaxValue);
                    }
                }
                catch (Exception e)
                {
                    ClassErrors.Write("Error0518", "ClassCatalogues", string.Format(".SaveCatalogue: Could not save the catalogue data to:\r\n{0}\r\n{1}", pathname, e.Message));
                }
                // Closes the wait display opened above, also after a failed write.
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                Modified = false;
            }
        }
        public void FileClose() => catalogue.Clear();
        /// <summary>
        /// Set by FileOpen to the file last loaded successfully, and emptied at the start of each
        /// load.
        /// </summary>
        public string PathName { get; set; }
        /// <summary>
        /// Set by Add, cleared by FileOpen after a load and by FileSave after writing;
        /// RebuildMasterCatalogue also sets it from the record count.
        /// </summary>
        public bool Modified { get; set; }

        /// <summary>
        /// Matches charts whose rectangle equals R exactly as doubles; a chart path with no
        /// backslash (or host separator, Mono) is left out of the result.
        /// </summary>
        public List<Tuple<string, string, uint, double, string>> GetChartInformationTuple(ClassRectangleLatLon R)
        {
            // Each tuple holds the file name after the last separator, the title, the scale, the
            // area widened to double and the full path; C:\Charts\A\chart1 gives the name chart1.
            List<Tuple<string, string, uint, double, string>> list = new List<Tuple<string, string, uint, double, string>>();
            foreach (string key in catalogue.Keys)
            {
                ClassCatalogueData CD = catalogue[key];
                if (R.North == CD.LatN && R.West == CD.LonW && R.South == CD.LatS && R.East == CD.LonE)
                {
                    string name = CD.ChartPath;
                    int x = name.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    if (x >= 0)
                    {
                        name = name.Substring(x + 1);
                        list.Add(new Tuple<string, string, uint, double, string>(name, CD.ChartTitle, CD.Scale, CD.Area, CD.ChartPath));
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Returns records whose bounds overlap the box N, W, S, E with edges included: with N 50
        /// and S 40, a chart whose LatS is exactly 50 is kept. Longitudes are compared as plain
        /// numbers.
        /// </summary>
        public List<ClassCatalogueData> GetCatalogueData(double N, double W, double S, double E)
        {
            List<ClassCatalogueData> list = new List<ClassCatalogueData>();
            foreach (string key in catalogue.Keys)
            {
                ClassCatalogueData CD = catalogue[key];
                if (CD.LatN < S) continue;
                if (CD.LatS > N) continue;
                if (CD.LonE < W) continue;
                if (CD.LonW > E) continue;
                list.Add(CD);
            }
            return list;
        }
        /// <summary>
        /// Exposes the live dictionary, so changes made through it bypass Add and leave Modified
        /// unchanged.
        /// </summary>
        public SortedDictionary<string, ClassCatalogueData> Items => catalogue;
        /// <summary>
        /// Scale 50000 with bounds 51.5, -1.25, 50, 1 gives
        /// "00050000,51.500000,-1.250000,50.000000,1.000000," followed by the chart type number and
        /// the path. The D8 padding keeps scales of up to eight digits sorting numerically as text.
        /// </summary>
        private string Key(uint scale, double N, double W, double S, double E, string chartPath)
            => string.Format("{0:D8},{1:F6},{2:F6},{3:F6},{4:F6},{5},{6}", scale, N, W, S, E, (int)chartType, chartPath);

        /// <summary>
        /// Returns the folders picked in the selector dialog, or an empty list when the dialog is
        /// not confirmed with OK.
        /// </summary>
        private List<string> SelectChartFolders(string rootFolder, ChartType chartType, bool usingExistingCatalogue)
        {
            using FormCatalogueSelector form = new FormCatalogueSelector(chartType, usingExistingCatalogue);
            if (form.ShowDialog(ClassForms.formMarinePlotter) == DialogResult.OK)
            {
                return form.FileList();
            }
            return new List<string>();
        }

        private string GetCatalogueTitle() => string.Format("{0} {1}", chartType, chartCatalogueTitle);
        private string CataloguePath() => string.Format("{0}\\Catalogues\\{1}.catalogues", ClassRegistry.GetMarinePlotterDataFolder(), chartType);
        private string CataloguesFolder() => string.Format("{0}\\Catalogues", ClassRegistry.GetMarinePlotterDataFolder());
    }


    /// <summary>
    /// One chart's coverage entry as stored in one catalogue record: its bounding latitudes and
    /// longitudes, scale, area, title, chart path and ZipFile string.
    /// </summary>
    public class ClassCatalogueData
    {
        /// <summary>
        /// Copies the rectangle's four bounds into separate properties; the rectangle itself is not
        /// kept.
        /// </summary>
        public ClassCatalogueData(ClassRectangleLatLon R, uint scale, uint area, string chartTitle, string chartPath, string zipFile)
        {
            ChartTitle = chartTitle;
            ChartPath = chartPath;
            ZipFile = zipFile;
            LatN = R.North;
            LatS = R.South;
            LonW = R.West;
            LonE = R.East;
            Scale = scale;
            Area = area;
        }
        public string ChartTitle { get; set; }
        public string ChartPath { get; set; }
        public string ZipFile { get; set; }
        public double LatN { get; set; }
        public double LatS { get; set; }
        public double LonW { get; set; }
        public double LonE { get; set; }
        public uint Scale { get; set; }
        public uint Area { get; set; }

    }
}

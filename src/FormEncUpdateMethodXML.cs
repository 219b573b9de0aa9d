/*
 * Keeps the chart cells under the ENC root folder current against an ENC product catalogue in XML,
 * in four steps the user runs in order: get the catalogue, compare it, download, and install.
 * Button_GetCatalogue stores the catalogue in the root folder and LoadCatalogue streams it into
 * the grid, adding "Extra" rows for local cells it does not list. Button_Compare sets each row's
 * status and checks the rows that need an update. Button_Download saves the checked rows'
 * zip-files into the zip folder, and Button_Install extracts every zip found there. The two folder
 * labels and the grid hold the state that the steps share, with the grid column names used as
 * string keys.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using Ionic.Zip;

namespace MarinePlotter
{
   /// <summary>
   /// ENC updates by the product catalogue XML (the ENC twin of FormRncUpdateMethodXML): gets the
   /// ENC product catalogue, compares each catalogue cell with the cell in the ENC root folder
   /// (edition date through FormMarinePlotter.GetChartUpdateStatus, update number through the
   /// update files present), downloads the zip-files of the checked cells and installs them into
   /// the ENC root folder.
   /// </summary>
   public class FormEncUpdateMethodXML : Form
   {
      #region FIELDS

      /// <summary>
      /// Per-user form state (size, location, URL, zip folder, delete choice), reloaded by
      /// LoadFormSettings and written only by SaveFormSettings.
      /// </summary>
      protected Settings formSettings = new Settings();
      /// <summary>
      /// Used when the saved URL is blank and by the Default button.
      /// </summary>
      private const string defaultURL = "http://www.charts.noaa.gov/ENCs/ENCProdCat.xml";

      private System.ComponentModel.IContainer components;
      private ToolTip toolTip;
      private Label labelURL;
      private TextBox textBoxURL;
      private Button buttonDefaultURL;
      private Label labelENC;
      private Label labelEncFolder;
      private Label labelZIP;
      private Label labelZipFolder;
      private Button buttonBrowse;
      private Button buttonGetCatalogue;
      private Button buttonCompare;
      private Button buttonDownload;
      private Button buttonInstall;
      private Button buttonClose;
      private CheckBox checkBoxDeleteZip;
      private Label labelStatus;
      /// <summary>
      /// Columns are looked up by their Name strings ("ColumnStatus", "ColumnChart" and so on), so
      /// renaming a column breaks those lookups.
      /// </summary>
      private DataGridView dataGridView;
      private DataGridViewCheckBoxColumn ColumnX;
      private DataGridViewTextBoxColumn ColumnStatus;
      private DataGridViewTextBoxColumn ColumnChart;
      private DataGridViewTextBoxColumn ColumnDescription;
      private DataGridViewTextBoxColumn ColumnEDTN;
      private DataGridViewTextBoxColumn ColumnUPDN;
      private DataGridViewTextBoxColumn ColumnUADT;
      private DataGridViewTextBoxColumn ColumnISDT;
      private DataGridViewTextBoxColumn ColumnZipFile;
      private FolderBrowserDialog zipFolderBrowserDialog;

      #endregion

      #region CONSTRUCTORS

      public FormEncUpdateMethodXML()
      {
         InitializeComponent();
         // The owner is set before the settings load so that Form_Closing can hand activation back
         // to it.
         this.Owner = ClassForms.formMarinePlotter;
         LoadFormSettings();
      }
      #endregion

      #region PUBLICS

      /// <summary>
      /// upgrade user settings on program upgrade
      /// </summary>
      public void FormSettingsUpgrade()
      {
         // Only the host upgrades and saves the stored settings; every instance then reloads them.
         if (ClassForms.formMarinePlotter.ThisIsHost())
         {
            formSettings.Upgrade();
            formSettings.Save();
         }
         LoadFormSettings();
      }

      public void SetEncRootFolder(string folder)
      {
         // Every step reads this label, so the catalogue, compare and install all follow the
         // folder set here.
         labelEncFolder.Text = folder;
      }
      #endregion

      #region CATALOGUE

      /// <summary>
      /// Downloads the catalogue into the ENC root folder when the Internet is available, else uses
      /// the copy there, and loads it into the table.
      /// </summary>
      private void Button_GetCatalogue(object sender, EventArgs e)
      {
         string url = textBoxURL.Text.Trim();
         // The text after the last '/' or '\' names the local copy, so a URL ending in "/cat.xml"
         // is stored as "<root>\cat.xml".
         int v = url.LastIndexOfAny(new char[] { '/', '\\' });
         if (v < 0)
         {
            MessageBox.Show(this, "The URL must end with the name of the ENC product catalogue xml-file.", "Could not get the ENC product catalogue");
            return;
         }
         if (!Directory.Exists(labelEncFolder.Text))
         {
            MessageBox.Show(this, "Select the ENC root folder first.", "Could not get the ENC product catalogue");
            return;
         }
         string xmlPathName = labelEncFolder.Text + "\\" + url.Substring(v + 1);

         UseWaitCursor = true;
         if (ClassInternet.IsConnected)
         {
            SetStatus("Catalogue download started ... please wait");
            try
            {
               // The file is downloaded to a ".tmp" copy and moved over the old catalogue only
               // after success, so a failed download leaves the previous copy in place for the
               // File.Exists fallback below.
               WebClient wc = new WebClient();
               wc.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
               wc.DownloadFile(url, xmlPathName + ".tmp");
               if (File.Exists(xmlPathName)) File.Delete(xmlPathName);
               File.Move(xmlPathName + ".tmp", xmlPathName);
            }
            catch (Exception ex)
            {
               // A download failure is only logged; the existing local catalogue, if any, is still
               // loaded.
               ClassErrors.Write("Error2265", "FormEncUpdateMethodXML", string.Format(".Button_GetCatalogue ... {0}\r\n{1}", url, ex.Message));
            }
         }
         if (!File.Exists(xmlPathName))
         {
            UseWaitCursor = false;
            SetStatus("");
            MessageBox.Show(this, xmlPathName, "Could not get the ENC product catalogue");
            return;
         }
         LoadCatalogue(xmlPathName);
         UseWaitCursor = false;
      }

      /// <summary>
      /// One row per catalogue cell (name, lname, status, edtn, updn, uadt, isdt,
      /// zipfile_location), then one "Extra" row per local cell the catalogue does not list.
      /// </summary>
      private void LoadCatalogue(string xmlPathName)
      {
         dataGridView.Rows.Clear();
         SetStatus("Loading the ENC product catalogue . . .");
         XmlReaderSettings settings = new XmlReaderSettings
         {
            IgnoreWhitespace = true,
            IgnoreComments = true,
            DtdProcessing = DtdProcessing.Ignore
         };
         try
         {
            // Streams the file instead of loading a whole document; the DTD is ignored, not
            // processed.
            using (XmlReader reader = XmlReader.Create(xmlPathName, settings))
            {
               reader.MoveToContent();
               // The root element must contain "EncProductCatalog" (case-insensitive); otherwise
               // the method returns before the Extra rows are added.
               if (reader.Name.IndexOf("EncProductCatalog", StringComparison.OrdinalIgnoreCase) < 0)
               {
                  MessageBox.Show(this, "Invalid file format ... Expected: 'EncProductCatalog'\r\n\r\nRead: " + reader.Name, "Could not load the ENC product catalogue");
                  SetStatus("");
                  return;
               }
               reader.Read();
               while (!reader.EOF)
               {
                  if (reader.NodeType == XmlNodeType.Element && reader.Name == "cell")
                  {
                     // XNode.ReadFrom consumes the whole cell element and leaves the reader on the
                     // next node, so this branch must not call Read as well, or the node after
                     // each cell would be skipped.
                     XElement cell = (XElement)XNode.ReadFrom(reader);
                     // The string cast of a missing element gives null, which becomes "", so a
                     // cell without a field still gets a row.
                     string status = (string)cell.Element("status") ?? "";
                     dataGridView.Rows.Add(
                        false,
                        status.IndexOf("cancel", StringComparison.OrdinalIgnoreCase) > -1 ? "CANCELLED" : "?",
                        ((string)cell.Element("name") ?? "").ToUpper(),
                        (string)cell.Element("lname") ?? "",
                        (string)cell.Element("edtn") ?? "",
                        (string)cell.Element("updn") ?? "",
                        (string)cell.Element("uadt") ?? "",
                        (string)cell.Element("isdt") ?? "",
                        (string)cell.Element("zipfile_location") ?? "");
                     ClassForms.formMarinePlotter.DoPendingEvents();
                  }
                  else
                  {
                     reader.Read();
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error2266", "FormEncUpdateMethodXML", string.Format(".LoadCatalogue ... {0}\r\n{1}", xmlPathName, ex.Message));
            MessageBox.Show(this, ex.Message, "Could not load the ENC product catalogue");
         }

         SetStatus("Checking for missing catalogue entries . . .");
         // Each local cell the catalogue lacks gets an unchecked "Extra" row with no zip-file, so
         // Compare and Download both skip it.
         foreach (string chart in GetLocalCells().Keys)
         {
            if (GetChartDataRow(chart) == null)
            {
               dataGridView.Rows.Add(false, "Extra", chart, "Existing chart not in catalogue", "", "", "", "", "");
            }
         }
         // The count is the grid's row count and so includes any Extra rows.
         SetStatus(string.Format("{0} catalogue cells loaded", dataGridView.Rows.Count));
      }

      /// <summary>
      /// Base cells (*.000) under the ENC root folder by upper-case cell name; the first path found
      /// for a name is kept.
      /// </summary>
      private SortedDictionary<string, string> GetLocalCells()
      {
         SortedDictionary<string, string> dictionary = new SortedDictionary<string, string>();
         if (!Directory.Exists(labelEncFolder.Text)) return dictionary;
         // Searches all subfolders, so a cell with the same name in two folders is taken from
         // whichever path Directory.GetFiles returns first.
         foreach (string file in Directory.GetFiles(labelEncFolder.Text, "*.000", SearchOption.AllDirectories))
         {
            string chart = Path.GetFileNameWithoutExtension(file).ToUpper();
            if (!dictionary.ContainsKey(chart)) dictionary.Add(chart, file);
         }
         return dictionary;
      }

      /// <summary>
      /// The highest update number among the update files (.001, .002, ...) beside the base cell.
      /// </summary>
      private static int GetLocalUpdateNumber(string pathname)
      {
         int updn = 0;
         string name = Path.GetFileNameWithoutExtension(pathname);
         // Matches every file that shares the base name; only purely numeric extensions count, so
         // "A.000", "A.001" and "A.003" give 3, while "A.tmp" is ignored.
         foreach (string file in Directory.GetFiles(Path.GetDirectoryName(pathname), name + ".*"))
         {
            int n;
            // NumberStyles.None rejects signs, spaces and separators, so only plain digit
            // extensions pass.
            if (int.TryParse(Path.GetExtension(file).TrimStart('.'), NumberStyles.None, CultureInfo.InvariantCulture, out n) && n > updn) updn = n;
         }
         return updn;
      }

      /// <summary>
      /// Linear scan with exact, case-sensitive matching on the chart column; returns null when no
      /// row has that name.
      /// </summary>
      private DataGridViewRow GetChartDataRow(string chart)
      {
         foreach (DataGridViewRow row in dataGridView.Rows)
         {
            // Names are compared as stored, so callers must pass the upper-case form.
            if (chart == (string)row.Cells["ColumnChart"].Value) return row;
         }
         return null;
      }
      #endregion

      #region COMPARE, DOWNLOAD, INSTALL

      /// <summary>
      /// Marks each catalogue cell missing, UPDATE (a newer edition or later updates exist) or
      /// okay, and checks the rows to update.
      /// </summary>
      private void Button_Compare(object sender, EventArgs e)
      {
         SortedDictionary<string, string> cells = GetLocalCells();
         int count = 0, updates = 0, missing = 0;
         UseWaitCursor = true;
         ClassForms.formMarinePlotter.EnableTools(false);
         foreach (DataGridViewRow row in dataGridView.Rows)
         {
            // The counter also advances for skipped rows, so the final "Compared" figure counts
            // every row.
            SetStatus(string.Format("Comparing chart update data {0} of {1}", ++count, dataGridView.Rows.Count));
            ClassForms.formMarinePlotter.DoPendingEvents();
            string status = (string)row.Cells["ColumnStatus"].Value;
            string chart = (string)row.Cells["ColumnChart"].Value;
            // Cancelled and Extra rows keep their status and their check box.
            if (status == "CANCELLED" || status == "Extra") continue;

            if (!cells.ContainsKey(chart))
            {
               status = "missing";
               missing++;
            }
            else
            {
               string pathname = cells[chart];
               // The edition check is done by the main form from the row's UADT and ISDT dates;
               // its status text is used as returned.
               status = ClassForms.formMarinePlotter.GetChartUpdateStatus(pathname, chart,
                  (string)row.Cells["ColumnUADT"].Value, (string)row.Cells["ColumnISDT"].Value);
               int updn;
               // Only an "okay" edition is then checked for updates: a catalogue UPDN of 4 against
               // local files up to ".002" becomes UPDATE, and a non-numeric UPDN leaves "okay".
               if (status == "okay" && int.TryParse((string)row.Cells["ColumnUPDN"].Value, out updn) && GetLocalUpdateNumber(pathname) < updn)
               {
                  status = "UPDATE";
               }
               if (status == "UPDATE") updates++;
            }
            row.Cells["ColumnStatus"].Value = status;
            // Only UPDATE rows are checked; missing cells must be checked by hand to be
            // downloaded.
            row.Cells["ColumnX"].Value = status == "UPDATE";
         }
         ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
         ClassForms.formMarinePlotter.EnableTools(true);
         UseWaitCursor = false;
         SetStatus(string.Format("Compared {0} cells: {1} to update, {2} missing", count, updates, missing));
      }

      /// <summary>
      /// Downloads each checked cell's zip-file into the zip folder, first as "chart.tmp" so that a
      /// failed download never replaces an earlier zip.
      /// </summary>
      private void Button_Download(object sender, EventArgs e)
      {
         string zipFolder = labelZipFolder.Text;
         if (!Directory.Exists(zipFolder))
         {
            MessageBox.Show(this, zipFolder, "The zip-file folder does not exist");
            return;
         }
         if (!ClassInternet.IsConnected)
         {
            MessageBox.Show(this, "Internet not available.", "Cannot download the chart updates.");
            return;
         }
         // Commits a check box the user is still editing, so its FormattedValue below reflects the
         // last click.
         dataGridView.EndEdit();
         // One client is reused for every download, with caching off so each file is fetched
         // fresh.
         WebClient serverFile = new WebClient();
         serverFile.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
         int downloads = 0;
         UseWaitCursor = true;
         foreach (DataGridViewRow row in dataGridView.Rows)
         {
            if (!(bool)row.Cells["ColumnX"].FormattedValue) continue;
            string chart = (string)row.Cells["ColumnChart"].Value;
            string zipFile = (string)row.Cells["ColumnZipFile"].Value;
            // The cell name comes from the catalogue and must stay a plain file name.
            if (string.IsNullOrWhiteSpace(zipFile) || Path.GetFileName(chart) != chart) continue;
            SetStatus(string.Format("Downloading {0} . . .", chart));
            ClassForms.formMarinePlotter.DoPendingEvents();

            // The zip is named after the chart, which is also the name Button_Install uses to pick
            // the target folder.
            string tmpFile = zipFolder + "\\" + chart + ".tmp";
            string pathFile = zipFolder + "\\" + chart + ".zip";
            try
            {
               serverFile.DownloadFile(zipFile, tmpFile);
               // The old zip is replaced only after the download succeeded; on failure the row
               // keeps its status and the loop moves on.
               if (File.Exists(pathFile)) File.Delete(pathFile);
               File.Move(tmpFile, pathFile);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error2267", "FormEncUpdateMethodXML", string.Format(".Button_Download ... {0}\r\n{1}", zipFile, ex.Message));
               continue;
            }
            row.Cells["ColumnStatus"].Value = "downloaded";
            downloads++;
         }
         UseWaitCursor = false;
         SetStatus(string.Format("{0} zip-files downloaded: Install now", downloads));
      }

      /// <summary>
      /// Extracts every zip-file of the zip folder into the ENC root folder, each into its cell's
      /// folder. Only entries whose name holds the cell name are taken, without their folders.
      /// </summary>
      private void Button_Install(object sender, EventArgs e)
      {
         string[] files;
         try
         {
            // An unreadable zip folder stops the install before anything is extracted.
            files = Directory.GetFiles(labelZipFolder.Text, "*.zip");
         }
         catch (Exception ex)
         {
            MessageBox.Show(this, ex.Message, "Could not install the chart updates");
            return;
         }
         int installed = 0;
         UseWaitCursor = true;
         // Every zip in the folder is installed, not just the ones downloaded in this session or
         // the checked rows.
         foreach (string srcFile in files)
         {
            // The zip's file name is the chart name, so "AB12.zip" is installed into
            // "<root>\AB12".
            string chart = Path.GetFileNameWithoutExtension(srcFile).ToUpper();
            string encFolder = labelEncFolder.Text + "\\" + chart;
            SetStatus(string.Format("Installing {0} . . .", chart));
            ClassForms.formMarinePlotter.DoPendingEvents();
            bool okay = false;
            try
            {
               using (ZipFile zipFile = ZipFile.Read(srcFile))
               {
                  // Flattening puts each file directly into the cell folder, so "X/AB12/AB12.001"
                  // is extracted as "<root>\AB12\AB12.001".
                  zipFile.FlattenFoldersOnExtract = true;
                  foreach (string innerName in zipFile.EntryFileNames)
                  {
                     // Entries whose upper-cased path lacks the chart name are skipped; a zip with
                     // no matching entry counts as not installed.
                     if (!innerName.ToUpper().Contains(chart)) continue;
                     zipFile[innerName].Extract(encFolder, ExtractExistingFileAction.OverwriteSilently);
                     okay = true;
                  }
               }
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error2268", "FormEncUpdateMethodXML", string.Format(".Button_Install ... {0}\r\n{1}", srcFile, ex.Message));
               // Any exception marks the whole zip as failed even if some entries were already
               // extracted, so the zip is kept and not counted.
               okay = false;
            }
            if (!okay) continue;
            installed++;
            DataGridViewRow row = GetChartDataRow(chart);
            // A zip without a matching grid row is still installed, just without a row update.
            if (row != null) row.Cells["ColumnStatus"].Value = "installed";
            if (checkBoxDeleteZip.Checked)
            {
               try
               {
                  // Only zips that installed are deleted, and a failed delete is only logged.
                  File.Delete(srcFile);
               }
               catch (Exception ex)
               {
                  ClassErrors.Write("Error2269", "FormEncUpdateMethodXML", string.Format(".Button_Install ... zip-file delete failed for: {0}\r\n{1}", srcFile, ex.Message));
               }
            }
         }
         UseWaitCursor = false;
         // Because every zip in the folder is counted, leftover files from earlier runs appear in
         // both totals.
         SetStatus(string.Format("{0} of {1} zip-files installed", installed, files.Length));
         MessageBox.Show(this,
            string.Format("Total updates to install: {0}\r\nTotal updates installed: {1}\r\n\r\n", files.Length, installed) +
            "To verify all updates are completed, compare again.",
            "ENC update installation completed");
      }
      #endregion

      #region FORM

      private void SetStatus(string text)
      {
         // A blank text also restores the normal background, so SetStatus("") clears the yellow
         // highlight.
         labelStatus.BackColor = string.IsNullOrWhiteSpace(text) ? SystemColors.Control : Color.Yellow;
         labelStatus.Text = text;
         // Repaints at once, since the loops that call this keep the UI thread busy.
         labelStatus.Refresh();
      }

      private void Button_DefaultURL(object sender, EventArgs e)
      {
         textBoxURL.Text = defaultURL;
      }

      private void Button_BrowseZipFolder(object sender, EventArgs e)
      {
         zipFolderBrowserDialog.SelectedPath = labelZipFolder.Text;
         if (zipFolderBrowserDialog.ShowDialog(this) == DialogResult.OK)
         {
            labelZipFolder.Text = zipFolderBrowserDialog.SelectedPath;
         }
      }

      private void Help_Requested(object sender, HelpEventArgs hlpevent)
      {
         ClassHelp.ShowHelp(this, "");
      }

      private void LoadFormSettings()
      {
         // Reload drops unsaved changes, so the form shows the last saved values.
         formSettings.Reload();
         Size size = formSettings.FormSize;
         // The saved location (default -1, -1) and size are checked by GetValidFormLocation, which
         // may also change the size through the ref argument.
         Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
         Size = size;
         textBoxURL.Text = string.IsNullOrWhiteSpace(formSettings.URL) ? defaultURL : formSettings.URL;
         checkBoxDeleteZip.Checked = formSettings.DeleteZip;
         if (string.IsNullOrWhiteSpace(formSettings.ZipFolder))
         {
            // A blank zip folder gets a default under the data folder; it is stored only when
            // SaveFormSettings runs.
            formSettings.ZipFolder = ClassRegistry.GetMarinePlotterDataFolder() + "\\ENC ZipFolder";
         }
         labelZipFolder.Text = formSettings.ZipFolder;
         // The registry folder is only a fallback, so a folder already set by SetEncRootFolder is
         // kept.
         if (string.IsNullOrWhiteSpace(labelEncFolder.Text))
         {
            labelEncFolder.Text = ClassRegistry.GetEncRootFolder();
         }
      }

      private void SaveFormSettings()
      {
         // Client instances never write settings.
         if (ClassForms.formMarinePlotter.ThisIsClient()) return;
         // Restoring the normal window state first means the saved location and size are the
         // normal bounds, not the minimized or maximized ones.
         WindowState = FormWindowState.Normal;
         formSettings.FormLocation = Location;
         formSettings.FormSize = Size;
         formSettings.URL = textBoxURL.Text;
         formSettings.ZipFolder = labelZipFolder.Text;
         formSettings.DeleteZip = checkBoxDeleteZip.Checked;
         formSettings.Save();
      }

      private void Form_Load(Object sender, EventArgs e)
      {
         try
         {
            // CreateDirectory does nothing if the folder already exists; a failure is only logged,
            // and Download then reports that the folder is missing.
            Directory.CreateDirectory(labelZipFolder.Text);
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error2270", "FormEncUpdateMethodXML", string.Format(".Form_Load ... {0}\r\n{1}", labelZipFolder.Text, ex.Message));
         }
      }

      private void Form_Close(Object sender, EventArgs e)
      {
         // Routed through Form_Closing, which hides the form instead of closing it.
         this.Close();
      }

      private void Form_Closing(Object sender, FormClosingEventArgs e)
      {
         ClassHelp.Close(this, "");
         // Closing only hides the form so that it can be shown again.
         e.Cancel = true;
         this.Hide();
         if (Owner != null)
            this.Owner.Activate();
         else
            Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
      }

      /// <summary>
      /// Saves the settings before closing, and the close goes through Form_Closing like any other.
      /// </summary>
      public void FormFinalClose()
      {
         SaveFormSettings();
         this.Close();
      }
      #endregion

      #region COMPONENTS

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Every text column is read-only, so the check box column is the only one the user can edit.
      /// </summary>
      private static DataGridViewTextBoxColumn NewColumn(string name, string header, int width)
      {
         return new DataGridViewTextBoxColumn { Name = name, HeaderText = header, ReadOnly = true, Width = width };
      }

      /// <summary>
      /// Wires the four numbered step buttons to their handlers; the Close button is also the
      /// CancelButton, so Escape calls Form_Close as well.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.labelURL = new System.Windows.Forms.Label();
         this.textBoxURL = new System.Windows.Forms.TextBox();
         this.buttonDefaultURL = new System.Windows.Forms.Button();
         this.labelENC = new System.Windows.Forms.Label();
         this.labelEncFolder = new System.Windows.Forms.Label();
         this.labelZIP = new System.Windows.Forms.Label();
         this.labelZipFolder = new System.Windows.Forms.Label();
         this.buttonBrowse = new System.Windows.Forms.Button();
         this.buttonGetCatalogue = new System.Windows.Forms.Button();
         this.buttonCompare = new System.Windows.Forms.Button();
         this.buttonDownload = new System.Windows.Forms.Button();
         this.buttonInstall = new System.Windows.Forms.Button();
         this.buttonClose = new System.Windows.Forms.Button();
         this.checkBoxDeleteZip = new System.Windows.Forms.CheckBox();
         this.labelStatus = new System.Windows.Forms.Label();
         this.dataGridView = new System.Windows.Forms.DataGridView();
         this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
         this.ColumnStatus = NewColumn("ColumnStatus", "Status", 70);
         this.ColumnChart = NewColumn("ColumnChart", "Chart", 70);
         this.ColumnDescription = NewColumn("ColumnDescription", "Description", 200);
         this.ColumnEDTN = NewColumn("ColumnEDTN", "EDTN", 40);
         this.ColumnUPDN = NewColumn("ColumnUPDN", "UPDN", 40);
         this.ColumnUADT = NewColumn("ColumnUADT", "UADT", 70);
         this.ColumnISDT = NewColumn("ColumnISDT", "ISDT", 70);
         this.ColumnZipFile = NewColumn("ColumnZipFile", "Zip-file", 200);
         this.zipFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
         this.SuspendLayout();
         // 
         // labelURL
         // 
         this.labelURL.AutoSize = true;
         this.labelURL.Location = new System.Drawing.Point(4, 9);
         this.labelURL.Name = "labelURL";
         this.labelURL.Text = "URL:";
         // 
         // textBoxURL
         // 
         this.textBoxURL.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
         | System.Windows.Forms.AnchorStyles.Right)));
         this.textBoxURL.Location = new System.Drawing.Point(46, 6);
         this.textBoxURL.Name = "textBoxURL";
         this.textBoxURL.Size = new System.Drawing.Size(480, 20);
         this.textBoxURL.TabIndex = 0;
         this.toolTip.SetToolTip(this.textBoxURL, "Address of the ENC product catalogue xml-file");
         // 
         // buttonDefaultURL
         // 
         this.buttonDefaultURL.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonDefaultURL.Location = new System.Drawing.Point(532, 4);
         this.buttonDefaultURL.Name = "buttonDefaultURL";
         this.buttonDefaultURL.Size = new System.Drawing.Size(75, 23);
         this.buttonDefaultURL.TabIndex = 1;
         this.buttonDefaultURL.Text = "Defa&ult";
         this.toolTip.SetToolTip(this.buttonDefaultURL, "Use the default catalogue URL");
         this.buttonDefaultURL.UseVisualStyleBackColor = true;
         this.buttonDefaultURL.Click += new System.EventHandler(this.Button_DefaultURL);
         // 
         // labelENC
         // 
         this.labelENC.AutoSize = true;
         this.labelENC.Location = new System.Drawing.Point(4, 37);
         this.labelENC.Name = "labelENC";
         this.labelENC.Text = "ENC:";
         // 
         // labelEncFolder
         // 
         this.labelEncFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
         | System.Windows.Forms.AnchorStyles.Right)));
         this.labelEncFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelEncFolder.Location = new System.Drawing.Point(46, 34);
         this.labelEncFolder.Name = "labelEncFolder";
         this.labelEncFolder.Size = new System.Drawing.Size(480, 20);
         this.labelEncFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.toolTip.SetToolTip(this.labelEncFolder, "ENC root folder (ENC menu, Folder root)");
         // 
         // labelZIP
         // 
         this.labelZIP.AutoSize = true;
         this.labelZIP.Location = new System.Drawing.Point(4, 63);
         this.labelZIP.Name = "labelZIP";
         this.labelZIP.Text = "ZIP:";
         // 
         // labelZipFolder
         // 
         this.labelZipFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
         | System.Windows.Forms.AnchorStyles.Right)));
         this.labelZipFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         this.labelZipFolder.Location = new System.Drawing.Point(46, 60);
         this.labelZipFolder.Name = "labelZipFolder";
         this.labelZipFolder.Size = new System.Drawing.Size(480, 20);
         this.labelZipFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.toolTip.SetToolTip(this.labelZipFolder, "Folder the chart zip-files are downloaded to");
         // 
         // buttonBrowse
         // 
         this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonBrowse.Location = new System.Drawing.Point(532, 58);
         this.buttonBrowse.Name = "buttonBrowse";
         this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
         this.buttonBrowse.TabIndex = 2;
         this.buttonBrowse.Text = "&Browse...";
         this.toolTip.SetToolTip(this.buttonBrowse, "Choose the zip-file folder");
         this.buttonBrowse.UseVisualStyleBackColor = true;
         this.buttonBrowse.Click += new System.EventHandler(this.Button_BrowseZipFolder);
         // 
         // buttonGetCatalogue
         // 
         this.buttonGetCatalogue.Location = new System.Drawing.Point(4, 88);
         this.buttonGetCatalogue.Name = "buttonGetCatalogue";
         this.buttonGetCatalogue.Size = new System.Drawing.Size(90, 23);
         this.buttonGetCatalogue.TabIndex = 3;
         this.buttonGetCatalogue.Text = "1 &Catalogue";
         this.toolTip.SetToolTip(this.buttonGetCatalogue, "Get the ENC product catalogue \r\nand load the table");
         this.buttonGetCatalogue.UseVisualStyleBackColor = true;
         this.buttonGetCatalogue.Click += new System.EventHandler(this.Button_GetCatalogue);
         // 
         // buttonCompare
         // 
         this.buttonCompare.Location = new System.Drawing.Point(100, 88);
         this.buttonCompare.Name = "buttonCompare";
         this.buttonCompare.Size = new System.Drawing.Size(90, 23);
         this.buttonCompare.TabIndex = 4;
         this.buttonCompare.Text = "2 Co&mpare";
         this.toolTip.SetToolTip(this.buttonCompare, "Compare the catalogue with \r\nthe cells in the ENC folder");
         this.buttonCompare.UseVisualStyleBackColor = true;
         this.buttonCompare.Click += new System.EventHandler(this.Button_Compare);
         // 
         // buttonDownload
         // 
         this.buttonDownload.Location = new System.Drawing.Point(196, 88);
         this.buttonDownload.Name = "buttonDownload";
         this.buttonDownload.Size = new System.Drawing.Size(90, 23);
         this.buttonDownload.TabIndex = 5;
         this.buttonDownload.Text = "3 &Download";
         this.toolTip.SetToolTip(this.buttonDownload, "Download the zip-files \r\nof the checked cells");
         this.buttonDownload.UseVisualStyleBackColor = true;
         this.buttonDownload.Click += new System.EventHandler(this.Button_Download);
         // 
         // buttonInstall
         // 
         this.buttonInstall.Location = new System.Drawing.Point(292, 88);
         this.buttonInstall.Name = "buttonInstall";
         this.buttonInstall.Size = new System.Drawing.Size(90, 23);
         this.buttonInstall.TabIndex = 6;
         this.buttonInstall.Text = "4 &Install";
         this.toolTip.SetToolTip(this.buttonInstall, "Install the zip-files into \r\nthe ENC folder");
         this.buttonInstall.UseVisualStyleBackColor = true;
         this.buttonInstall.Click += new System.EventHandler(this.Button_Install);
         // 
         // checkBoxDeleteZip
         // 
         this.checkBoxDeleteZip.AutoSize = true;
         this.checkBoxDeleteZip.Location = new System.Drawing.Point(390, 92);
         this.checkBoxDeleteZip.Name = "checkBoxDeleteZip";
         this.checkBoxDeleteZip.TabIndex = 7;
         this.checkBoxDeleteZip.Text = "Delete &zip-files installed";
         this.checkBoxDeleteZip.UseVisualStyleBackColor = true;
         // 
         // labelStatus
         // 
         this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
         | System.Windows.Forms.AnchorStyles.Right)));
         this.labelStatus.Location = new System.Drawing.Point(4, 381);
         this.labelStatus.Name = "labelStatus";
         this.labelStatus.Size = new System.Drawing.Size(522, 18);
         this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
         // 
         // ColumnX
         // 
         this.ColumnX.HeaderText = " X";
         this.ColumnX.Name = "ColumnX";
         this.ColumnX.ToolTipText = "Check to download and install";
         this.ColumnX.Width = 25;
         // 
         // dataGridView
         // 
         this.dataGridView.AllowUserToAddRows = false;
         this.dataGridView.AllowUserToDeleteRows = false;
         this.dataGridView.AllowUserToResizeRows = false;
         this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
         | System.Windows.Forms.AnchorStyles.Left)
         | System.Windows.Forms.AnchorStyles.Right)));
         this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
         this.ColumnX,
         this.ColumnStatus,
         this.ColumnChart,
         this.ColumnDescription,
         this.ColumnEDTN,
         this.ColumnUPDN,
         this.ColumnUADT,
         this.ColumnISDT,
         this.ColumnZipFile});
         this.dataGridView.Location = new System.Drawing.Point(4, 117);
         this.dataGridView.Name = "dataGridView";
         this.dataGridView.RowHeadersVisible = false;
         this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
         this.dataGridView.Size = new System.Drawing.Size(603, 258);
         this.dataGridView.TabIndex = 8;
         // 
         // buttonClose
         // 
         this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonClose.Location = new System.Drawing.Point(532, 379);
         this.buttonClose.Name = "buttonClose";
         this.buttonClose.Size = new System.Drawing.Size(75, 23);
         this.buttonClose.TabIndex = 9;
         this.buttonClose.Text = "Close";
         this.toolTip.SetToolTip(this.buttonClose, "Close the form");
         this.buttonClose.UseVisualStyleBackColor = true;
         this.buttonClose.Click += new System.EventHandler(this.Form_Close);
         // 
         // FormEncUpdateMethodXML
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.buttonClose;
         this.ClientSize = new System.Drawing.Size(611, 407);
         this.Controls.Add(this.labelURL);
         this.Controls.Add(this.textBoxURL);
         this.Controls.Add(this.buttonDefaultURL);
         this.Controls.Add(this.labelENC);
         this.Controls.Add(this.labelEncFolder);
         this.Controls.Add(this.labelZIP);
         this.Controls.Add(this.labelZipFolder);
         this.Controls.Add(this.buttonBrowse);
         this.Controls.Add(this.buttonGetCatalogue);
         this.Controls.Add(this.buttonCompare);
         this.Controls.Add(this.buttonDownload);
         this.Controls.Add(this.buttonInstall);
         this.Controls.Add(this.checkBoxDeleteZip);
         this.Controls.Add(this.dataGridView);
         this.Controls.Add(this.labelStatus);
         this.Controls.Add(this.buttonClose);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
         this.MinimumSize = new System.Drawing.Size(520, 300);
         this.Name = "FormEncUpdateMethodXML";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
         this.Text = " ENC Update Method XML";
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
         this.Load += new System.EventHandler(this.Form_Load);
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();
      }

      /// <summary>
      /// Intercept the default app settings to implement saving the form's size, location,
      /// catalogue URL, zip folder and install choice.
      /// </summary>
      protected sealed class Settings : ClassSettings
      {
         /// <summary>
         /// The "-1, -1" default is passed to GetValidFormLocation on first use.
         /// </summary>
         [UserScopedSetting]
         [DefaultSettingValue("-1, -1")]
         public Point FormLocation
         {
            get { return (Point)this[nameof(FormLocation)]; }
            set { this[nameof(FormLocation)] = value; }
         }

         /// <summary>
         /// Default size used until the form is first saved.
         /// </summary>
         [UserScopedSetting]
         [DefaultSettingValue("627, 446")]
         public Size FormSize
         {
            get { return (Size)this[nameof(FormSize)]; }
            set { this[nameof(FormSize)] = value; }
         }

         /// <summary>
         /// An empty value makes LoadFormSettings fall back to the default catalogue URL.
         /// </summary>
         [UserScopedSetting]
         [DefaultSettingValue("")]
         public string URL
         {
            get { return (string)this[nameof(URL)]; }
            set { this[nameof(URL)] = value; }
         }

         /// <summary>
         /// An empty value makes LoadFormSettings fill in a folder under the data folder.
         /// </summary>
         [UserScopedSetting]
         [DefaultSettingValue("")]
         public string ZipFolder
         {
            get { return (string)this[nameof(ZipFolder)]; }
            set { this[nameof(ZipFolder)] = value; }
         }

         /// <summary>
         /// Off by default, so installed zip-files are kept unless the user ticks the box.
         /// </summary>
         [UserScopedSetting]
         [DefaultSettingValue("False")]
         public bool DeleteZip
         {
            get { return (bool)this[nameof(DeleteZip)]; }
            set { this[nameof(DeleteZip)] = value; }
         }
      }
      #endregion
   }
}

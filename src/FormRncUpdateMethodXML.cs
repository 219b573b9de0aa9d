/*
 * Updates a folder of raster nautical charts in a menu-led sequence. It fetches a product
 * catalogue XML file over HTTP, loads its chart entries into a grid, compares them with the KAP
 * files under the chart root folder, downloads the checked entries as zip files and unpacks them
 * into per-chart folders. Two catalogue layouts are parsed, a flat list of chart elements and one
 * chosen when the file name contains 19115, read through DS_Series and MD_Metadata elements; both
 * fill the same grid columns and then append Extra rows for local charts the catalogue lacks.
 * Compare and download run on worker threads that post grid and label updates through helpers
 * marshalled to the UI thread, while one-second UI timers wait for each worker to set its thread
 * field back to null before showing a summary. The counter fields are shared between those workers
 * and the summary dialogs, and menu items are enabled in turn so the user goes catalogue, table,
 * compare, download, install.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Ionic.Zip;

namespace MarinePlotter
{
   public class FormRncUpdateMethodXML : Form
   {
      #region FIELDS

      /// <summary>
      /// Bare file name of the catalogue picked or downloaded by Menu_GetCatalogue, without a
      /// folder; empty until then and cleared by Reset. UpdateMenu reads an empty value as "no
      /// catalogue yet" and offers only the get-catalogue step.
      /// </summary>
      private string xmlCatalogueFileName = "";

      /// <summary>
      /// Persisted user settings for the URL, zip folder and window bounds; LoadFormSettings
      /// reloads them and only SaveFormSettings writes them back, and it returns early on a client
      /// instance.
      /// </summary>
      protected Settings formSettings = new Settings();

      /// <summary>
      /// Zip files overwritten by downloads. ResetCounters leaves this one alone and only Reset
      /// zeroes it, so the download summary keeps adding to it over repeated downloads until the
      /// workflow is reset.
      /// </summary>
      int nReplacedZipCount = 0;
      /// <summary>
      /// Number of KAP files found when a compare starts; the compare summary shows it as the local
      /// chart total.
      /// </summary>
      int nExistingFiles = 0;
      /// <summary>
      /// Zip files downloaded and renamed into place by ThreadDownload; ThreadCompare also zeroes
      /// it when it starts.
      /// </summary>
      int nInstallCount = 0;
      /// <summary>
      /// Zip files that Menu_Install extracted at least one matching entry from; it selects the
      /// status text shown after installing.
      /// </summary>
      int nInstalled = 0;

      /// <summary>
      /// Per-status tallies for one compare. ThreadCompare counts Cancelled and Extra rows directly
      /// and SetChartUpdateStatus counts the rest on the UI thread; Timer_Compare reads them all
      /// for the summary.
      /// </summary>
      int nCancelled = 0;
      int nUpdates = 0;
      int nMissing = 0;
      int nSkipped = 0;
      int nExtras  = 0;
      int nErrors  = 0;
      int nOkay    = 0;
      #endregion

      #region THREADS

      /// <summary>
      /// Download worker; non-null while a download runs. Menu_Download uses it to offer stopping
      /// instead of starting, and Timer_Download waits for it to become null.
      /// </summary>
      private Thread threadDownload = null;
      /// <summary>
      /// Compare worker; non-null while a compare runs. The compare submenu and Compare use it to
      /// choose between start and stop, and Timer_Compare waits for it to become null.
      /// </summary>
      private Thread threadCompare = null;

      /// <summary>
      /// Signatures the UI helpers below use to call themselves again through BeginInvoke when a
      /// worker thread calls them.
      /// </summary>
      private delegate void DataGridViewRowAddDelegate(
         bool X,
         string status,
         string chart,
         string description,
         string cede,
         string cedn,
         string cedd,
         string ntme,
         string ntmn,
         string ntmd,
         string zipDate,
         string zipFile
      );

      private delegate void DataGridViewRowSelectDelegate(int index);

      private delegate void ProgressBarClearDelegate();

      private delegate void ProgressBarIncrementDelegate();

      private delegate void SetChartUpdateStatusDelegate(string chart,string status);

      private delegate void SetDataGridViewReadonlyDelegate(bool value);

      private delegate void SetStatusDelegate(string text);
      #endregion

      #region MENU

      /// <summary>
      /// Chooses how ThreadCompare gets each chart's status. None skips the comparison, ZIP asks
      /// the server for each zip file's date, and CED and NTM are passed on to the main form's
      /// GetRncUpdateStatus.
      /// </summary>
      public enum CompareMode
      {
         None,
         CED,
         NTM,
         ZIP
      }

      /// <summary>
      /// Set by the compare menu handlers just before Compare runs. It is then handed to the worker
      /// as its start argument, so the worker keeps the mode chosen at start.
      /// </summary>
      private CompareMode compareMode = CompareMode.None;

      /// <summary>
      /// Lets the user pick or create the zip download folder. It starts from the saved folder, or
      /// from a folder on the desktop when none is saved. When that start folder is missing, Yes
      /// creates it and stops, No goes on to the browse dialog with the missing path preselected,
      /// and Cancel changes nothing. Only labelZipFolder changes here; SaveFormSettings later
      /// copies the label into the setting.
      /// </summary>
      private void Menu_BrowseZipFolder(object sender, EventArgs e)
      {
         labelStatus.Text = "Browse for ZIP folder . . .";
         string initialDirectory = formSettings.ZipFolder;
         if (string.IsNullOrWhiteSpace(initialDirectory))
         {
            initialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\RNC update zip-files";
         }
         if (!Directory.Exists(initialDirectory))
         {
            this.UseWaitCursor = false;
            DialogResult r =
            MessageBox.Show(this,
               "The RNC chart zip-file download folder does not exists:\r\n\r\n" +
               initialDirectory + "\r\n\r\n" +
               "Do you want to create the folder?\r\n\r\n"+
               " No  - to browse for or create a folder.\r\n"+
               " Yes - to create the default folder.",
               " Create or browser for the chart download zip-folder",
               MessageBoxButtons.YesNoCancel
            );
            switch (r)
            {
               case DialogResult.Cancel: return;
               case DialogResult.Yes:
                  try
                  {
                     Directory.CreateDirectory(initialDirectory);
                     labelZipFolder.Text = initialDirectory;
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this,
                        ex.Message,
                        "Could not create the default zip-Folder"
                     );
                  }
                  // The Yes branch returns without opening the browse dialog, even when creation
                  // failed and the label kept its previous text.
                  labelStatus.Text = "";
                  return;
            }
         }
         // The dialog opens at the start folder, which may be the missing path the user declined
         // to create.
         zipFolderBrowserDialog.SelectedPath = initialDirectory;
         DialogResult result = zipFolderBrowserDialog.ShowDialog(this);
         if (result == DialogResult.OK)
         {
            labelZipFolder.Text = zipFolderBrowserDialog.SelectedPath;
         }
         else
         {
            labelStatus.Text = "Browse for ZIP folder . . .";
            return;
         }
         labelStatus.Text = "";
      }

      private void Menu_Close(Object sender, EventArgs e)
      {
         menuProcedure.HideDropDown();
      }

      private void Menu_CompareByZipDate(object sender, EventArgs e)
      {
         compareMode = CompareMode.ZIP;
         Compare();
      }

      private void Menu_CompareStop(object sender, EventArgs e)
      {
         ThreadCompareStop();
      }

      /// <summary>
      /// Enables either the start items or Stop, depending on whether a compare worker exists, so
      /// this submenu cannot start a second compare while one runs.
      /// </summary>
      private void Menu_CompareDropDownOpening(object sender, EventArgs e)
      {
         if (threadCompare == null)
         {
            menuCompareCED.Enabled = true;
            menuCompareNTM.Enabled = true;
            menuCompareStop.Enabled = false;
         }
         else
         {
            menuCompareCED.Enabled = false;
            menuCompareNTM.Enabled = false;
            menuCompareStop.Enabled = true;
         }
      }

      private void Menu_DeleteCancelled(object sender, EventArgs e)
      {
         DeleteChart("Cancelled");
      }

      private void Menu_DeleteExtras(object sender, EventArgs e)
      {
         DeleteChart("Extra");
      }

      /// <summary>
      /// Removes every chart whose status equals the given word, ignoring case, from disk and from
      /// the grid after one Yes/No confirmation. Each chart is a folder named after it under the
      /// RNC root. The path check refuses a chart value that resolves outside that root. Files are
      /// deleted one at a time and each failure is reported without stopping the rest; then the
      /// folder is removed, and if that fails the row stays in the grid.
      /// </summary>
      private void DeleteChart(string status)
      {
         // Lowercased once so that "Cancelled" matches grid values such as "CANCELLED" or
         // "cancelled" alike.
         status = status.ToLower();
         DialogResult r =
         MessageBox.Show(this,
            string.Format("Do you really want to delete the {0} charts.",status.ToUpper()),
            string.Format("Delete {0} chart files",status),
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question
         );
         if (r == DialogResult.No) return;
         string rncFolder = ClassRegistry.GetRncRootFolder();
         for (int i = 0;i < dataGridView.Rows.Count;i++)
         {
            DataGridViewRow row = dataGridView.Rows[i];
            if (((string) row.Cells["ColumnStatus"].Value).ToLower() == status)
            {
               string chart = (string) row.Cells["ColumnChart"].Value;
               string folder = rncFolder + "\\" + chart;
               if (!IsPathInFolder(rncFolder, folder))
               {
                  MessageBox.Show(this,
                     chart,
                     "Could not delete the chart."
                  );
                  continue;
               }
               // When the chart folder is already absent, only the grid row is removed.
               if (Directory.Exists(folder))
               {
                  string[] files = Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories);
                  foreach (string file in files)
                  {
                     try
                     {
                        File.Delete(file);
                     }
                     catch (Exception ex)
                     {
                        MessageBox.Show(this,
                           ex.Message,
                           "Could not delete the chart."
                        );
                     }
                  }
                  try
                  {
                     // Without the recursive flag, Directory.Delete needs an empty folder, so any
                     // subfolder left after the file loop makes it throw and the row is kept.
                     Directory.Delete(folder);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this,
                        ex.Message,
                        "Could not delete the chart."
                     );
                     continue;
                  }
               }
               // Stepping i back after RemoveAt makes the next pass examine the row that moved
               // into position i; otherwise that row would be skipped.
               dataGridView.Rows.RemoveAt(i);
               i--;
            }
         }
      }

      private void Menu_SetDefaultURL(object sender, EventArgs e)
      {
         textBoxURL.Text = "http://www.charts.noaa.gov/RNCs/RNCProdCat.xml";
      }

      /// <summary>
      /// Chooses the catalogue file, downloads it into the RNC root folder when needed, then loads
      /// the table. The file name is the part of the URL after its last slash or backslash. If that
      /// name matches none of the XML files already in the root folder, the user must confirm it.
      /// If the file already exists, the user either reuses it or checks the server, which compares
      /// the server's Last-Modified time with the local file's creation time. A download first
      /// moves any prior copy to a "-old" name.
      /// </summary>
      private void Menu_GetCatalogue(object sender, EventArgs e)
      {
         this.Refresh();
         ClassForms.formMarinePlotter.DoPendingEvents();
         // Cleared first, so any early return leaves UpdateMenu offering this step again.
         xmlCatalogueFileName = "";

         string url = textBoxURL.Text;
         if (string.IsNullOrWhiteSpace(url))
         {
            MessageBox.Show(this,
               "The WebSite URL is undefined.\r\n\r\n" +
               "This URL must contain the address of the RncProdCat.xml file.\r\n\r\n" +
               "The name is product specific. Be certain to specify the corrent catalogue. " +
               "For example: If you are using the CA region RNCs specify CA_RncProdCat.xml.",
               "Could not download the RNC product catalogue"
            );
            menuLoadTable.Enabled = false;
            return;
         }
         // Example: a URL ending in ".../dir/NAME.xml" puts v at the last "/", so xmlFileName
         // becomes "NAME.xml"; a name with no slash or backslash at all is refused as invalid.
         int v = url.LastIndexOf('/');
         if (v < 0)
         {
            v = url.LastIndexOf('\\');
            if (v < 0)
            {
               MessageBox.Show(this,
                  "The WebSite URL is invalid",
                  "Could not download the RNC product catalogue"
               );
               menuLoadTable.Enabled = false;
               return;
            }
         }
         string catalogueFolder = ClassRegistry.GetRncRootFolder();
         string xmlFileName = url.Substring(v + 1);
         string xmlFileNameLowwerCase = xmlFileName.ToLower();

         // Lists the catalogue files already in the root folder and stops at the first
         // case-insensitive match. knownNames is shown only when nothing matched, and in that case
         // it holds every name.
         string[] catalogueNames = Directory.GetFiles(catalogueFolder, "*.xml", SearchOption.TopDirectoryOnly);
         string knownNames = "";
         bool foundXmlFileName = false;

         foreach (string s in catalogueNames)
         {
            string name = s;
            v = name.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            if (v > -1) name = name.Substring(v + 1);
            knownNames += name + "\r\n";
            if (name.ToLower() == xmlFileNameLowwerCase)
            {
               foundXmlFileName = true;
               break;
            }
         }
         // With no XML file in the folder yet, any name is accepted without asking.
         if (!foundXmlFileName && 0 < catalogueNames.Length)
         {
            if (DialogResult.No == MessageBox.Show(this,
                                                   "The catalogue should match the RNCs. For example, if the RNCs folder refers to CA RNCs "
                                                   + "then the URL should refer to CA_RncProdCat.xml. If the RNCs folder refers to all U.S. RNCs, "
                                                   + "then the URL should refer to RncProdCat.xml.\r\n\r\nExisting xml-files: \r\n\r\n" +
                                                   knownNames + "\r\nURL: " + textBoxURL.Text + "\r\n\r\n" +
                                                   "Do you want to use the URL specified xml-file?",
                                                   "The URL does not match a existing xml-file",
                                                   MessageBoxButtons.YesNo
                                                  )
            )
            {
               return;
            }
         }

         string xmlPathName = catalogueFolder + "\\" + xmlFileName;
         // An existing catalogue gives three choices. The default button is No, which reuses the
         // file; Yes checks the server for a newer copy; Cancel leaves the table step disabled.
         if (File.Exists(xmlPathName))
         {
            DialogResult r = MessageBox.Show(this,
               "Existing: " + xmlPathName + "\r\n\r\nThe catalogue should match the RNCs. For example, if the RNCs folder refers to CA RNCs then the URL should refer to CA_RncProdCat.xml. If the RNCs folder refers to all U.S. RNCs, then the URL should refer to RncProdCat.xml." +
               "\r\n\r\n" +
               "Do you want to use the existing catalogue?\r\n\r\n" +
               "  Cancel - To return without changes.\r\n" +
               "  Yes - Check for a newer catalogue.\r\n" +
               "  No - Use the current catalogue.\r\n",
               "A previously downloaded RNC Product Catalogue exists",
               MessageBoxButtons.YesNoCancel,
               MessageBoxIcon.None,
               MessageBoxDefaultButton.Button3
            );
            switch (r)
            {
               case DialogResult.Cancel:
                  menuLoadTable.Enabled = false;
                  return;
               // Reuse path: records the file as chosen and loads the table directly. Exceptions
               // from the load are caught here and shown as a message instead of escaping the menu
               // handler.
               case DialogResult.No:
                  labelStatus.Text = "Using existing catalogue";
                  labelStatus.BackColor = SystemColors.Control;
                  menuGetCatalogue.Enabled = false;
                  menuLoadTable.Enabled = true;
                  xmlCatalogueFileName = xmlFileName;
                  this.Refresh();
                  ClassForms.formMarinePlotter.DoPendingEvents();
                  menuProcedure.ShowDropDown();
                  try
                  {
                     Menu_LoadTable(sender, e);
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this,
                        ex.Message,
                        "Could not load the table from the catalogue"
                     );
                  }
                  return;
               case DialogResult.Yes:
                  // A second confirmation, because the zip-date compare measures against the zip
                  // dates in the catalogue now on disk; replacing it first would hide the
                  // differences.
                  r = MessageBox.Show(this,
                     "Warning:\r\n\r\n" +
                     "If you want to compare zip-file dates to determine if a newer file exists, DO NOT update the existing catalogue because the program compares the current catalogue zip-file date with the date of the zip-file on the Internet site.\r\n\r\n" +
                     " Yes - To download a newer catalogue.\r\n" +
                     " No - To cancel this download command.",
                     "Warning: First compare the zip-files", 
                     MessageBoxButtons.YesNo, 
                     MessageBoxIcon.Warning
                  );
                  if (r == DialogResult.No) return;
                  if (!ClassInternet.IsConnected)
                  {
                     MessageBox.Show(this,
                        "Internet not available.",
                        "Cannot download the catalogue."
                     );
                     return;
                  }

                  this.Refresh();
                  ClassForms.formMarinePlotter.ShowWait(
                     true, 
                     "Updating catalogue date check ... please wait",
                     true,
                     true
                  );
                  labelStatus.Text = "Catalogue date check ... please wait";
                  labelStatus.BackColor = Color.Yellow;
                  ClassForms.formMarinePlotter.DoPendingEvents();
                  this.UseWaitCursor = true;
                  // Returns the server's Last-Modified time in UTC as "yyyy MM dd HH mm ss", or an
                  // empty string after showing a message for any failure.
                  string srcDate = GetLastModifiedDate(url);
                  ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                  if (string.IsNullOrWhiteSpace(srcDate))
                  {
                     labelStatus.Text = "Catalogue date check ... failed";
                     labelStatus.BackColor = SystemColors.Control;
                     menuLoadTable.Enabled = false;
                     this.UseWaitCursor = false;
                     return;
                  }
                  labelStatus.Text = "Catalogue date check";
                  labelStatus.BackColor = SystemColors.Control;
                  ClassForms.formMarinePlotter.DoPendingEvents();
                  this.UseWaitCursor = true;
                  // When the server copy is newer, the code breaks out of the switch to the
                  // download below. Otherwise the user picks again: Yes reuses the local file, No
                  // still downloads a fresh copy, Cancel stops.
                  if (!ShouldDownloadXml(srcDate, xmlPathName))
                  {
                     r =
                     MessageBox.Show(this,
                        "Existing: " + xmlPathName + "\r\n\r\n" +
                        " - Yes, to use the existing catalogue\r\n" +
                        " - No, to download a new copy.",
                        "The existing Product Catalogue is the most recent",
                        MessageBoxButtons.YesNoCancel
                     );
                     switch (r)
                     {
                        case DialogResult.Cancel:
                           menuLoadTable.Enabled = false;
                           return;
                        case DialogResult.Yes:
                           labelStatus.Text = "Using existing catalogue";
                           labelStatus.BackColor = SystemColors.Control;
                           menuGetCatalogue.Enabled = false;
                           menuLoadTable.Enabled = true;
                           xmlCatalogueFileName = xmlFileName;
                           ClassForms.formMarinePlotter.DoPendingEvents();
                           menuProcedure.ShowDropDown();
                           menuLoadTable.PerformClick();
                           return;
                     }
                  }
                  break;
            }
         }
         this.UseWaitCursor = true;
         labelStatus.BackColor = SystemColors.Control;
         // The existing file is renamed, not overwritten, so one previous copy stays beside the
         // new one. A failed delete or rename is reported and the download still goes ahead.
         if (File.Exists(xmlPathName))
         {
            this.UseWaitCursor = false;
            labelStatus.Text = "Renaming prior catalogue to -old";
            ClassForms.formMarinePlotter.DoPendingEvents();
            if (File.Exists(xmlPathName + "-old"))
            {
               try
               {
                  File.Delete(xmlPathName + "-old");
               }
               catch (Exception ex)
               {
                  MessageBox.Show(this,
                     xmlPathName + "-old\r\n"+
                     "\r\n" + ex.Message,
                     "Could not delete the old catalogue copy."
                  );
               }
            }
            try
            {
               File.Move(xmlPathName, xmlPathName + "-old");
            }
            catch (Exception ex)
            {
               MessageBox.Show(this,
                  xmlPathName + "-old\r\n" +
                  "\r\n" + ex.Message,
                  "Could not rename the prior catalogue to \"-old\"."
               );
            }
         }
         // The no-cache policy keeps an intermediate cache from returning an older catalogue.
         // DownloadFile runs on the UI thread and blocks until it finishes or throws.
         WebClient wc = new WebClient();
         wc.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
         wc.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);

         labelStatus.BackColor = Color.Yellow;
         labelStatus.Text = "Catalogue download started ... please wait";
         ClassForms.formMarinePlotter.ShowWait(
            true, 
            "Updating catalogue download started ... please wait",
            true,
            true
         );
         ClassForms.formMarinePlotter.DoPendingEvents();
         this.UseWaitCursor = true;
         this.Refresh();

         try
         {
            // Writes directly to the catalogue path. After a failure the earlier catalogue exists
            // only under its "-old" name.
            wc.DownloadFile(url, xmlPathName);
         }
         catch (Exception ex)
         {
            this.UseWaitCursor = false;
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            MessageBox.Show(this,
               ex.Message,
               "Could not download the RNC product catalogue"
            );
            labelStatus.Text = "the catalogue download FAILED";
            labelStatus.BackColor = SystemColors.Control;
            menuLoadTable.Enabled = false;
            ClassForms.formMarinePlotter.DoPendingEvents();
            return;
         }

         ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
         labelStatus.Text = "Completed the catalogue download";
         labelStatus.BackColor = SystemColors.Control;
         menuGetCatalogue.Enabled = false;
         menuLoadTable.Enabled = true;

         xmlCatalogueFileName = xmlFileName;
         ClassForms.formMarinePlotter.DoPendingEvents();
         this.UseWaitCursor = false;
         menuProcedure.ShowDropDown();
         // Load Table was enabled just above, so PerformClick runs Menu_LoadTable and step 2
         // follows a successful download without another click.
         menuLoadTable.PerformClick();
      }

      /// <summary>
      /// Fills the grid through LoadCatalogue. On success it enables only Compare and Reset and
      /// reopens the Procedure menu; on failure the menu states stay as they were and the status
      /// turns pink.
      /// </summary>
      private void Menu_LoadTable(object sender, EventArgs e)
      {
         this.Refresh();
         this.UseWaitCursor = true;
         labelStatus.Text = "Loading the update date table . . . Please wait";
         labelStatus.BackColor = Color.Yellow;
         if (LoadCatalogue())
         {
            labelStatus.Text = "Completed loading the update data table";
            labelStatus.BackColor = SystemColors.Control;
            menuLoadTable.Enabled = false;
            menuRecompare.Enabled = false;
            menuCompare.Enabled = true;
            menuReset.Enabled = true;
            this.UseWaitCursor = false;
            menuProcedure.ShowDropDown();
         }
         else
         {
            labelStatus.Text = "Could not load the update data table";
            labelStatus.BackColor = Color.LightPink;
            this.UseWaitCursor = false;
         }
      }

      /// <summary>
      /// Starts a compare in the mode already stored in compareMode, or offers to stop the compare
      /// that is running. ZIP mode needs the Internet because it queries every zip file on the
      /// server. When both the grid and the KAP count exceed 100, the user sees an estimate of one
      /// minute plus one per 300 KAP files; for example, 900 files give 1 + 3 = 4 minutes. After
      /// the worker starts, timerCompare polls for its end.
      /// </summary>
      private void Compare()
      {
         this.Refresh();
         if (compareMode == CompareMode.ZIP && !ClassInternet.IsConnected)
         {
            MessageBox.Show(this,
               "Internet not available.",
               "Cannot compare zip-file dates."
            );
            return;
         }
         if (threadCompare != null)
         {
            DialogResult res =
            MessageBox.Show(this,
               "Do you want to stop the chart version compare?",
               "The chart update compare is busy",
               MessageBoxButtons.YesNo
            );
            if (res == DialogResult.No) return;
            timerCompare.Stop();
            ThreadCompareStop();
         }
         else
         {
            // Scanned here only for the warning and the summary count; ThreadCompare scans the
            // folder again to build its own lookup.
            string[] kaps = ClassRNC.GetFilesAnyCase(labelRncFolder.Text,"*.KAP", SearchOption.AllDirectories);
            if (dataGridView.Rows.Count > 100 && kaps.Length > 100)
            {
               int minutes = 1 + (kaps.Length / 300);
               DialogResult res =
               MessageBox.Show(this,
                  string.Format("There are {0} catalogue entries \r\n" , dataGridView.Rows.Count) +
                  string.Format("to compare with your existing {0} charts.\r\n" , kaps.Length) +
                  string.Format("This could take several [{0}] minutes to complete.\r\n\r\n" , minutes) +
                  "Do you want to begin comparing the update data?",
                  "Compare RNC chart update data",
                  MessageBoxButtons.YesNo
               );
               if (res == DialogResult.No) return;
            }
            ThreadCompareStart();
            // Set after ThreadCompareStart, whose counter reset clears it.
            nExistingFiles = kaps.Length;
            timerCompare.Start();
         }
      }
      #endregion

      #region CONSTRUCTORS

      /// <summary>
      /// FormRncUpdate constructor
      /// </summary>
      public FormRncUpdateMethodXML()
      {
         InitializeComponent();
         // The main plotter form becomes the owner, which Form_Closing reactivates when this
         // window hides. Settings load after InitializeComponent because LoadFormSettings sets
         // Location and Size on controls that must already exist.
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
         // Only the host instance migrates settings from an earlier program version and saves
         // them. Both host and client then reload, so a client picks up what the host saved.
         if(ClassForms.formMarinePlotter.ThisIsHost())
         {
            formSettings.Upgrade();
            formSettings.Save();
         }
         LoadFormSettings();
      }

      /// <summary>
      /// Sets the folder label that compare, install and the Extra scans read. Catalogue paths come
      /// from ClassRegistry.GetRncRootFolder instead.
      /// </summary>
      public void SetRncRootFolder(string folder)
      {
         labelRncFolder.Text = folder;
      }
      #endregion

      #region MENU

      /// <summary>
      /// Handles both CellClick and CellContentClick. CommitEdit pushes a pending check-box toggle
      /// into the cell value before ShouldDownload reads ColumnX; without it, the check just
      /// clicked would not yet count and Download could be enabled or disabled wrongly.
      /// </summary>
      private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
      {
         dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
         ClassForms.formMarinePlotter.DoPendingEvents();
         Thread.Sleep(100);
         ShouldDownload();
         ClassForms.formMarinePlotter.DoPendingEvents();
      }

      /// <summary>
      /// Toggles the check box on every row whose status equals the argument, case-sensitive. If
      /// any such row is checked, all of them become unchecked; otherwise all become checked.
      /// Example: three "missing" rows with one checked end with none checked, and a second call
      /// checks all three.
      /// </summary>
      private void MarkStatus(string status)

      {
         bool A = false;
         foreach(DataGridViewRow row in dataGridView.Rows)
         {
            if (status == (string) row.Cells["ColumnStatus"].Value)
               if ((bool) row.Cells["ColumnX"].Value)
               {
                  A = true;
                  break;
               }
         }
         foreach (DataGridViewRow row in dataGridView.Rows)
         {
            if (status == (string) row.Cells["ColumnStatus"].Value)
            {
               row.Cells["ColumnX"].Value = !A;
            }
         }
         ShouldDownload();
      }

      /// <summary>
      /// disable all menu items except the "close" command
      /// </summary>
      private void DisableMenuItems()
      {
         menuGetCatalogue.Enabled = false;
         menuLoadTable.Enabled = false;
         menuRecompare.Enabled = false;
         menuCompare.Enabled = false;
         menuDownload.Enabled = false;
         menuInstall.Enabled = false;
         menuReset.Enabled = false;
      }


      /// <summary>
      /// determine is the download command should be enabled
      /// </summary>
      private void ShouldDownload()

      
      {
         // Enables Download when at least one row is checked and shows a matching prompt.
         // Re-compare is enabled on every call, whatever the marks.
         bool C = false;
         foreach (DataGridViewRow r in dataGridView.Rows)
            if ((bool) r.Cells["ColumnX"].Value) { C = true; break; }
         menuRecompare.Enabled = true;
         menuDownload.Enabled = C;

         if (C) labelStatus.Text =  "Start the download process";
         else   labelStatus.Text =  "No entries marked for download";
      }

      /// <summary>
      /// update (enable/disable) menu items in relation to latest process completed
      /// </summary>
      private void UpdateMenu()
      {
         {
            // Runs each time the Procedure menu opens. It checks the RNC folder, then the zip
            // folder, then the URL; the first empty one sets a prompt and disables every step.
            // Install is enabled whenever the zip folder holds any zip file, so downloads left
            // from an earlier session can be installed without redoing the earlier steps.
            if (string.IsNullOrWhiteSpace(labelRncFolder.Text))
            {
               labelStatus.Text = "Select the RNC folder";
               DisableMenuItems();
               return;
            }
         }
         {
            if (string.IsNullOrWhiteSpace(labelZipFolder.Text))
            {
               labelStatus.Text = "Select the folder to hold the downloaded chart zip-files";
               DisableMenuItems();
               return;
            }
         }
         {
            if (string.IsNullOrWhiteSpace(textBoxURL.Text))
            {
               labelStatus.Text = "Enter the RNC Product Catalogue xml-file Web site URL";
               DisableMenuItems();
               return;
            }
         }
         // A failed listing is logged and leaves files null, which disables Install.
         string[] files = null;
         try
         {
            files = Directory.GetFiles(labelZipFolder.Text,"*.zip");
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error1828", "FormRncUpdateMethodXML",
               string.Format(
                  ".FormRncUpdateMethodXML.UpdateMenu ... zip-file check\r\n{0}",
                  ex.Message
               )
            );
         }
         menuInstall.Enabled = files != null && 0 < files.Length;

         // With no catalogue chosen, step 1 is offered and the other items keep their current
         // state.
         if (string.IsNullOrWhiteSpace(xmlCatalogueFileName))
         {
            labelStatus.Text = "Download the latest RNC Product Catalogue xml-file";
            labelStatus.BackColor = Color.Yellow;
            menuGetCatalogue.Enabled = true;
            return;
         }
         menuReset.Enabled = !String.IsNullOrWhiteSpace(xmlCatalogueFileName);
      }
      /// <summary>
      /// Reset to starting point.
      /// </summary>
      private void Reset()
      {
         // Returns to the first step. It empties the grid, forgets the chosen catalogue, disables
         // every step, zeroes the replaced-zip count and calls ResetCounters.
         dataGridView.Rows.Clear();
         labelStatus.BackColor = SystemColors.Control;
         labelStatus.Text = "<-- Start update procedure";
         xmlCatalogueFileName = "";
         UseWaitCursor = false;
         DisableMenuItems();
         nReplacedZipCount = 0;
         ResetCounters();
      }

      private void ResetCounters()
      {
         // Clears the per-run tallies before a compare. nErrors and nReplacedZipCount are not
         // cleared here, so they carry over from run to run.
         nExistingFiles = 0;
         nInstallCount = 0;
         nInstalled = 0;
         nCancelled = 0;
         nUpdates = 0;
         nMissing = 0;
         nSkipped = 0;
         nExtras = 0;
         nOkay = 0;
      }
      #endregion

      #region HELPER

      /// <summary>
      /// get the last modified date of the specified data file
      /// </summary>
      /// <param name="srcFile"></param>
      /// <returns>The date "yyyy/MM/dd HH:mm:ss" or "".</returns>
      private string GetLastModified(string srcFile)
      {
         // Requests one URL and returns its Last-Modified time as "yyyy/MM/dd HH:mm:ss" in UTC, or
         // an empty string on any failure. The compare worker calls it, so failures go to the
         // error log instead of a dialog, each non-OK status under its own code. The request is a
         // GET with a 30 second timeout and no caching; the body is never read, and Close releases
         // the response.
         HttpWebRequest httpWebRequest;
         try
         {
            httpWebRequest = (HttpWebRequest) WebRequest.Create(srcFile);
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; nl; rv:1.8.1.7) Gecko/20070914 Firefox/2.0.0.7";
            httpWebRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            httpWebRequest.Timeout = 30000; //msec or 30 seconds

         }
         catch(Exception ex)
         {
            ClassErrors.Write("Error1829", "FormRncUpdateMethodXML",
               String.Format(
                  ".GetLastModified ... Could not download the ENC product catalogue.\r\n{0}",
                  ex.Message
               )
            );
            return "";
         }
         HttpWebResponse httpWebResponse;
         try
         {
            httpWebResponse = (HttpWebResponse) httpWebRequest.GetResponse();
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error1830", "FormRncUpdateMethodXML",
               string.Format(
                  ".GetLastModified ... Could not download the ENC product catalogue.\r\n{0}",
                  ex.Message)
            );
            return "";
         }

         // GetResponse throws a WebException for error statuses, and the catch above turns that
         // into an empty result. These branches therefore handle non-OK responses that arrive
         // without an exception, such as 204 No Content, and every one of them returns empty.
         if (httpWebResponse.StatusCode != HttpStatusCode.OK)
         {
            if (httpWebResponse.StatusCode == HttpStatusCode.GatewayTimeout)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1831", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... Download timed-out.\r\n{0}",
                     srcFile)
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1832", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... File access unauthorized.\r\n{0}",
                     srcFile
                  )
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Forbidden)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1833", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... File access forbidden.\r\n{0}",
                     srcFile
                  )
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.NotFound)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1834", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... file not found.\r\n{0}",
                     srcFile
                  )
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.NoContent)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1835", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... File is empty.\r\n{0}",
                     srcFile
                  )
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Gone)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1836", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... File is missing./r/n{0}",
                     srcFile)
               );
               return "";
            }
            if (httpWebResponse.StatusCode != HttpStatusCode.OK)
            {
               httpWebResponse.Close();
               ClassErrors.Write("Error1837", "FormRncUpdateMethodXML",
                  string.Format(
                     ".GetLastModified ... File is not OK.\r\n{0}",
                     srcFile)
               );
               return "";
            }
            ClassErrors.Write("Error1838", "FormRncUpdateMethodXML",
               string.Format(
                  ".GetLastModified ... Http file data access failed.\r\n{0}",
                  srcFile)
            );
            return "";
         }
         // The catalogue zip dates are UTC and normalised to slashes and colons, so the server time
         // is taken in UTC and formatted with the invariant culture's separators.
         string dat =
         httpWebResponse.LastModified.ToUniversalTime().ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
         httpWebResponse.Close();
         return dat;
      }
      /// <summary>
      /// Same header query as GetLastModified, but meant for the UI thread: failures show a message
      /// box, the timeout is 120 seconds, and the date uses spaces as separators to match the local
      /// stamp built in ShouldDownloadXml.
      /// </summary>
      private string GetLastModifiedDate(string srcFile)
      {
         HttpWebRequest httpWebRequest;
         try
         {
            httpWebRequest = (HttpWebRequest)WebRequest.Create(srcFile);
            httpWebRequest.UserAgent = "Mozilla/5.0 (Windows; U; Windows NT 5.1; nl; rv:1.8.1.7) Gecko/20070914 Firefox/2.0.0.7";
            httpWebRequest.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
            httpWebRequest.Timeout = 120000; //msec or 120 seconds
         }
         catch (Exception ex)
         {
            MessageBox.Show(this,
               ex.Message,
               "Could not download the RNC product catalogue"
            );
            return "";
         }
         HttpWebResponse httpWebResponse;
         try
         {
            httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
         }
         catch (Exception ex)
         {
            MessageBox.Show(this,
               ex.Message,
               "Could not download the RNC product catalogue"
            );
            return "";
         }
         if (httpWebResponse.StatusCode != HttpStatusCode.OK)
         {
            if (httpWebResponse.StatusCode == HttpStatusCode.GatewayTimeout)
            {
               httpWebResponse.Close();
               MessageBox.Show(this,
                  "Download timed-out.",
                  "Could not download the RNC product catalogue"
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Unauthorized)
            {
               httpWebResponse.Close();
               MessageBox.Show(this,
                  "File access unauthorized.",
                  "Could not download the RNC product catalogue"
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Forbidden)
            {
               httpWebResponse.Close();
               MessageBox.Show(this,
                  "File access forbidden.",
                  "Could not download the RNC product catalogue"
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.NotFound)
            {
               httpWebResponse.Close();
               MessageBox.Show(this,
                  "file not found.",
                  "Could not download the RNC product catalogue"
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.NoContent)
            {
               httpWebResponse.Close();
               MessageBox.Show(this,
                  "File is empty.",
                  "Could not download the RNC product catalogue"
               );
               return "";
            }
            if (httpWebResponse.StatusCode == HttpStatusCode.Gone)
            {
               httpWebResponse.Close();
               MessageBox.Show(this, "File is missing.", "Could not download the RNC product catalogue");
               return "";
            }
            if (httpWebResponse.StatusCode != HttpStatusCode.OK)
            {
               httpWebResponse.Close();
               MessageBox.Show(this, "File is not OK.", "Could not download the RNC product catalogue");
               return "";
            }
            MessageBox.Show(this,
               "Http file data access failed.",
               "Could not download the RNC product catalogue"
            );
            return "";
         }
         // Both stamps are fixed-width digit groups in the same order, so their string order
         // follows their time order: a later month such as "03" sorts after "02" in the same
         // position.
         string date = httpWebResponse.LastModified.ToUniversalTime().ToString("yyyy MM dd HH mm ss", CultureInfo.InvariantCulture);
         httpWebResponse.Close();
         return date;
      }

      /// <summary>
      /// True when the server stamp is later than the local file's creation time, both in UTC and
      /// both formatted the same way. Equal stamps give false, and the user is then told the local
      /// copy is the most recent.
      /// </summary>
      private bool ShouldDownloadXml(string srcDate, string catalogue)
      {
         string date = File.GetCreationTimeUtc(catalogue).ToString("yyyy MM dd HH mm ss", CultureInfo.InvariantCulture);
         return srcDate.CompareTo(date)>0;
      }

      /// <summary>
      /// Rebuilds the grid from the catalogue in the RNC root folder named by the last segment of
      /// the URL. A name containing "19115" goes to LoadCatalogue19115. Otherwise a small state
      /// machine checks the root element, Header and title in order, then turns each chart element
      /// into a row; an unexpected element ends the load with an error. Last, each KAP file under
      /// the RNC folder whose chart name has no row is added as an Extra row. The grid is hidden
      /// while rows are added and shown again by LoadCatalogueError or at the end.
      /// </summary>
      private bool LoadCatalogue()
      {
         {
            dataGridView.Rows.Clear();
            dataGridView.Hide();
            if (string.IsNullOrWhiteSpace(textBoxURL.Text))
            {
               return LoadCatalogueError("The URL is undefined.");
            }
         }
         string url = textBoxURL.Text;
         int v = url.LastIndexOf('/');
         if (v<0)
         {
            v = url.LastIndexOf('\\');
            if (v<0)
            {
               return LoadCatalogueError("The URL is invalid.");
            }
               
         }
         labelStatus.Text = "Loading the RNC Product Catalogue . . .";
         labelStatus.BackColor = Color.Yellow;
         string nameOfRncProdCat = url.Substring(v + 1);
         string xmlFileName = ClassRegistry.GetRncRootFolder() + "\\"  + nameOfRncProdCat;
         // Checked before the File.Exists test because LoadCatalogue19115 does its own existence
         // check.
         if (xmlFileName.Contains("19115"))
         {
            bool B = LoadCatalogue19115(xmlFileName);
            dataGridView.Show();
            return B;
         }
         if (!File.Exists(xmlFileName))
         {
            return LoadCatalogueError("File not found:\r\n\r\n" + xmlFileName);
         }
         // Fragment conformance relaxes the single-document checks. Dropping whitespace and
         // comments means the nodes left with a name are elements; text nodes have an empty Name
         // and are skipped below.
         XmlReaderSettings settings = new XmlReaderSettings
         {
            ConformanceLevel = ConformanceLevel.Fragment,
            IgnoreWhitespace = true,
            IgnoreComments = true
         };
         XmlReader reader;
         try
         {
            reader = XmlReader.Create(xmlFileName,settings);
         }
         catch (Exception ex)
         {
            return LoadCatalogueError("The XmlReader failed.\r\n\r\n" + ex.Message);
         }
         // State 1 expects the root element, 2 the Header, 3 the title. State 4 turns chart
         // elements into rows and ignores other start elements.
         int state = 1;
         while(reader.Read())
         {
            // Parsing runs on the UI thread, so pending events are pumped on every node to keep
            // the window responsive on large catalogues.
            ClassForms.formMarinePlotter.DoPendingEvents();
            // Empty elements such as <chart/> are skipped in every state, so an empty chart
            // element adds no row.
            if (!reader.IsEmptyElement)
            {
               if (string.IsNullOrWhiteSpace(reader.Name)) continue;
               if (reader.IsStartElement())
               {
                  switch (state)
                  {
                     case 1:
                        if (reader.Name.IndexOf("RncProductCatalog") < 0)
                        {
                           return LoadCatalogueError(
                              "Invalid file format ... Expected: 'RncProductCatalogue'"
                              +
                              "\r\n\r\nRead: " + reader.Name
                           );
                        }
                        state = 2;
                        break;
                     case 2:
                        if (reader.Name != "Header")
                        {
                           return LoadCatalogueError(
                              "Invalid file format ... Expected: 'Header'"
                              +
                              "\r\n\r\nRead: " + reader.Name
                           );
                        }
                        state = 3;
                        break;
                     case 3:
                        if (reader.Name != "title")
                        {
                           return LoadCatalogueError(
                              "Invalid file format ... Expected: 'title'"
                              +
                              "\r\n\r\nRead: " + reader.Name
                           );
                        }
                        // ReadElementString returns the title text and moves the reader past the
                        // title's end tag. The text must contain the expected phrase; otherwise
                        // the file is refused.
                        if (reader.ReadElementString().IndexOf("RNC Product Catalog") < 0)
                        {
                           return LoadCatalogueError("Invalid file format ... Expected: title = 'RNC Product Catalogue'"
                              +
                              "\r\n\r\nRead: " + reader.Value);
                        }
                        state = 4;
                        break;
                     case 4:
                        if (reader.Name == "chart")
                        {
                           // A chart element that fails validation stops the whole load;
                           // AddToDataGridView has already shown why.
                           if (!AddToDataGridView(reader)) return false;
                        }
                        break;
                  }
               }
            }
         }
         reader.Close();
         {
            labelStatus.Text = "Checking for missing catalogue entries . . .";
            labelStatus.BackColor = Color.Yellow;
            // Example: a path ending "\ABC\ABC_1.KAP" gives "ABC_1", then the text before the last
            // underscore, "ABC". An Extra row is added only when no grid row has that chart name.
            string[] names = ClassRNC.GetFilesAnyCase(labelRncFolder.Text, "*.KAP", SearchOption.AllDirectories);
            foreach (string file in names)
            {
               ClassForms.formMarinePlotter.DoPendingEvents();
               int v1 = file.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
               if (v1 < 0) continue;
               string chart = file.Substring(v1 + 1);
               {
                  v = chart.LastIndexOf('.');
                  if (v < 0) continue;
                  chart = chart.Substring(0, v);
                  if ((v = chart.LastIndexOf('_')) > -1)
                  {
                     chart = chart.Substring(0, v);
                  }
                  if (GetChartDataRow(chart) == null)
                  {
                     dataGridView.Rows.Add(
                        new object[]
                        {
                           false,                              // X
                           "Extra",                            // Status
                           chart,                              // Chart
                           "Existing chart not in catalogue",  // Description
                           "",                                 // CEDE
                           "",                                 // CEDN
                           "",                                 // CEDD
                           "",                                 // NTME
                           "",                                 // NTMN
                           "",                                 // NTMD
                           ""                                  // zipDate
                        }
                     );
                  }
               }
            }
         }
         labelStatus.Text = "Completed loading the catalogue data";
         labelStatus.BackColor = Color.Yellow;
         dataGridView.Show();
         return true;
      }

      /// <summary>
      /// Reads one chart element's children into local strings and adds a row once every required
      /// value is present. The reader arrives on the chart start tag and is read until the chart
      /// end tag; children with other names are ignored. A missing value returns false, which ends
      /// the whole load with a message listing the values read so far.
      /// </summary>
      private bool AddToDataGridView(XmlReader reader)
      {
         {
            // The flat catalogue carries no status, so "?" stands until a compare writes a real
            // status into the row.
            string status   = "?";
            string chart    = "";
            string description = "";
            string cede     = "";
            string cedn     = "";
            string cedd     = "";
            string ntme     = "";
            string ntmn     = "";
            string ntmd     = "";
            string zipDate  = "";
            string zipFile  = "";

            bool done = false;
            while (!done && reader.Read())
            {
               if (reader.NodeType == XmlNodeType.EndElement)
               {
                  if (reader.Name == "chart") break;
                  continue;
               }
               if (string.IsNullOrWhiteSpace(reader.Name)) continue;
               string XmlElementName;
               // ReadElementString leaves the reader on the node after the element it read. The
               // do-while keeps going while that node has a new name, so back-to-back elements are
               // consumed without the outer Read stepping past one; an unrecognised element leaves
               // the name unchanged and ends the inner loop.
               do
               {
                  XmlElementName = reader.Name;
                  try
                  {
                     if (reader.Name == "number")
                        chart = reader.ReadElementString();
                     else if (reader.Name == "title")
                        description = reader.ReadElementString();
                     else if (reader.Name == "source_edition")
                        cede = reader.ReadElementString();
                     else if (reader.Name == "raster_edition_last_correction")
                        cedn = reader.ReadElementString();
                     else if (reader.Name == "source_date")
                        cedd = reader.ReadElementString();
                     else if (reader.Name == "ntm_edition")
                        ntme = reader.ReadElementString();
                     else if (reader.Name == "ntm_edition_last_correction")             
                        ntmn = reader.ReadElementString();
                     else if (reader.Name == "ntm_date")
                        ntmd = reader.ReadElementString();
                     else if (reader.Name == "zipfile_datetime")
                        zipDate = reader.ReadElementString();
                     else if (reader.Name == "zipfile_location")
                        zipFile = reader.ReadElementString();
                  }
                  catch (Exception ex)
                  {
                     MessageBox.Show(this,
                        ex.Message,
                        "Could not read the catalogue <chart/> data"
                     );
                     done = true;
                     break;
                  }
                  // After a ReadElementString the reader can land on the chart end tag; catching
                  // it here ends this chart instead of reading into the next one.
                  if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "chart")
                  {
                     done = true;
                     break;
                  }
               } while (reader.Name != XmlElementName);
            }
            // complaint grows one field at a time, so each message shows every value read before
            // the missing one.
            string complaint = String.Format("Chart: {0}\r\n", chart);
            if (string.IsNullOrWhiteSpace(chart))
            {
               MessageBox.Show(this, "Chart name missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += String.Format("Status: {0}\r\n", status);
            if (string.IsNullOrWhiteSpace(status))
            {
               MessageBox.Show(this, "Chart status missing.\r\n" + complaint,
                  "Could not add chart data to list");
               return false;
            }
            complaint += String.Format("Description: {0}\r\n", description);
            if (string.IsNullOrWhiteSpace(description))
            {
               MessageBox.Show(this, "Chart description missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += String.Format("SRCD: {0}\r\n", cede);
            if (string.IsNullOrWhiteSpace(cede))
            {
               MessageBox.Show(this, "Chart SRCD (source date) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("EDTN: {0}\r\n", cedn);
            if (string.IsNullOrWhiteSpace(cedn))
            {
               MessageBox.Show(this, "Chart EDTN (raster edition) missing.\r\n" + complaint,
                  "Could not add chart data to list");
               return false;
            }
            complaint += String.Format("UPDN: {0}\r\n", cedd);
            if (string.IsNullOrWhiteSpace(cedd))
            {
               MessageBox.Show(this, "Chart UPDN (raster change) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("NTME: {0}\r\n", ntme);
            if(string.IsNullOrWhiteSpace(ntme))
            {
               MessageBox.Show(this, "Chart NTME (ntm edition) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("NTMN: {0}\r\n", ntmn);
            if (string.IsNullOrWhiteSpace(ntmn))
            {
               MessageBox.Show(this, "Chart NTMN (ntm revision number) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += String.Format("NTMD: {0}\r\n", ntmd);
            if (string.IsNullOrWhiteSpace(ntmd))
            {
               MessageBox.Show(this, "Chart NTMD (ntm date) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            // Normalises the zip timestamp to "YYYY/MM/DD HH:MM:SS" so it compares as text with
            // the stamps GetLastModified returns. Any prefix up to ": " is dropped (only when ": "
            // is not at position 0), dashes become slashes, "T" becomes a space and "Z" is
            // removed.
            int v = zipDate.IndexOf(": ");
            if (0 < v) zipDate = zipDate.Substring(v+2);
            zipDate = zipDate.Replace('-', '/');
            zipDate = zipDate.Replace("T", " ");
            zipDate = zipDate.Replace("Z", "");
            // A compact "YYYYMMDD_HHMMSS" value is split at the underscore and separators are
            // inserted from the right first, so the earlier positions stay valid: "YYYYMMDD"
            // becomes "YYYYMM/DD" then "YYYY/MM/DD", and "HHMMSS" becomes "HHMM:SS" then
            // "HH:MM:SS". A part too short for an insert throws; that is logged and zipDate keeps
            // its earlier form.
            v = zipDate.IndexOf('_');
            if (-1 < v)
            {
               string date = zipDate.Substring(0, v);
               string time = zipDate.Substring(v + 1);
               bool okay = true;
               try
               {
                  date = date.Insert(6, "/");
                  date = date.Insert(4, "/");
                  time = time.Insert(4, ":");
                  time = time.Insert(2, ":");
               }
               catch (Exception ex)
               {
                  ClassErrors.Write("Error1839", "FormRncUpdateMethodXML",
                     string.Format(".AddToDataGridView ... zipDate {0}: {1}", zipDate, ex.Message)
                  );
                  okay = false;
               }
               if (okay)
               {
                  zipDate = date + " " + time;
               }
            }
            complaint += string.Format("ZipDate: {0}\r\n", zipDate);
            if (string.IsNullOrWhiteSpace(zipDate))
            {
               MessageBox.Show(this, "Chart zipDate missing.\r\n" + complaint,
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("ZipFile: {0}\r\n",  zipFile);
            if (string.IsNullOrWhiteSpace(zipFile))
            {
               MessageBox.Show(this, "Chart zipFile missing.\r\n" + complaint,
                  "Could not add chart data to list");
               return false;
            }

            // Column order follows the grid: check box, status, chart, description, the three CED
            // values, the three NTM values, zip date and zip file address.
            dataGridView.Rows.Add(
               new object[]
               {
                  false,
                  status, 
                  chart, 
                  description, 
                  cede, 
                  cedn, 
                  cedd, 
                  ntme, 
                  ntmn, 
                  ntmd, 
                  zipDate, 
                  zipFile
               }
            );
         }
         return true;
      }

      /// <summary>
      /// Shows the grid again, reports the message and returns false, so callers can end with
      /// "return LoadCatalogueError(...)".
      /// </summary>
      private bool LoadCatalogueError(string message)
      {
         dataGridView.Show();
         MessageBox.Show(this,
            message,
            "Could not load the RNC product catalogue xml-file"
         );
         return false;
      }

      /// <summary>
      /// Walks a catalogue laid out as DS_Series with repeated composedOf entries. Each entry
      /// reaches a chart's MD_DataIdentification through DS_DataSet, has and MD_Metadata;
      /// ReadToFollowing finds each one, skipping anything in between. AddToDataGridView19115
      /// parses each MD_DataIdentification. Extra rows for unmatched local KAP files are added
      /// afterwards, as in LoadCatalogue.
      /// </summary>
      private bool LoadCatalogue19115(string catalogue)

      {
         if (!File.Exists(catalogue))
         {
            return LoadCatalogueError("File not found:\r\n\r\n" + catalogue);
         }
         XmlReaderSettings settings = new XmlReaderSettings
         {
            ConformanceLevel = ConformanceLevel.Fragment,
            IgnoreWhitespace = true,
            IgnoreComments = true
         };
         XmlReader reader;
         try
         {
            reader = XmlReader.Create(catalogue,settings);
         }
         catch (Exception ex)
         {
            return LoadCatalogueError(
               "The XmlReader failed.\r\n\r\n" + ex.Message
            );
         }
         // The series element must exist somewhere in the file; everything before it is skipped.
         if (!reader.ReadToFollowing("DS_Series"))
         {
            return LoadCatalogueError(
               "Invalid file format ... Expected: 'DS_Series'"
               +
               "\r\n\r\nRead: " + reader.Name
            );   
         }
         while (!reader.EOF)
         {
            ClassForms.formMarinePlotter.DoPendingEvents();
            // When no further composedOf exists, ReadToFollowing leaves the reader at the end with
            // an empty Name and NodeType None; that is the normal finish. Any other failure means
            // the file ended in an unexpected place.
            if (!reader.ReadToFollowing("composedOf"))
            {
               if (string.IsNullOrWhiteSpace(reader.Name) && reader.NodeType==XmlNodeType.None)
               {
                  break;
               }
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'composedOf'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               );   
            }
            if (!reader.ReadToFollowing("DS_DataSet"))
            {
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'DS_DataSet'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               ); 
            }
            if (!reader.ReadToFollowing("has"))
            {
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'has'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               ); 
            }
            if (!reader.ReadToFollowing("MD_Metadata"))
            {
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'MD_Metadata'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               ); 
            }
            if (!reader.ReadToFollowing("MD_DataIdentification"))
            {
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'MD_DataIdentification'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               ); 
            }
            // The first entry that fails validation stops the whole load.
            if (!AddToDataGridView19115(reader)) return false;
         }
         reader.Close();
         {
            labelStatus.Text = "Checking for missing catalogue entries . . .";
            labelStatus.BackColor = Color.Yellow;
            string[] names = ClassRNC.GetFilesAnyCase(labelRncFolder.Text, "*.kap", SearchOption.AllDirectories);
            foreach (string file in names)
            {
               ClassForms.formMarinePlotter.DoPendingEvents();
               int v = file.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
               if (v<0) continue;
               string chart = file.Substring(v + 1);
               v = chart.LastIndexOf('.');
               if (v<0) continue;
               chart = chart.Substring(0, v);
               if ((v = chart.LastIndexOf('_')) > -1)
               {
                  chart = chart.Substring(0, v);
               }
               if (GetChartDataRow(chart) == null)
               {
                  dataGridView.Rows.Add(
                     new object[]
                     {
                        false,                              // X
                        "Extra",                            // Status
                        chart,                              // Chart
                        "Existing chart not in catalogue",  // Description
                        "",                                 // CEDE
                        "",                                 // CEDN
                        "",                                 // CEDD
                        "",                                 // NTME
                        "",                                 // NTMN
                        "",                                 // NTMD
                        ""                                  // zipDate
                     }
                  );
               }
            }
         }
         labelStatus.Text = "Completed loading the catalogue data";
         labelStatus.BackColor = Color.Yellow;
         return true;
      }

      /// <summary>
      /// Parses one MD_DataIdentification block into a row, then reads the CI_OnlineResource that
      /// follows for the zip file address and timestamp. Status stays empty for the compare to
      /// fill. The chart name is the upper-cased title, so it matches GetChartDataRow's upper-cased
      /// lookup, and alternateTitle becomes the description. The source, raster and ntm values are
      /// all cut out of the single edition text after the element loop.
      /// </summary>
      private bool AddToDataGridView19115(XmlReader reader)

      {
         {
            string status   = "";
            string chart    = "";
            string description = "";
            string cede     = "";
            string cedn     = "";
            string cedd     = "";
            string ntme     = "";
            string ntmn     = "";
            string ntmd     = "";
            string zipDate  = "";
            string zipFile  = "";

            string edition = "";
            string date = "";
            string dateType = "";

            while (reader.Read())
            {
               if (reader.NodeType == XmlNodeType.EndElement)
               {
                  if (reader.Name == "MD_DataIdentification") break;
                  continue;
               }
               if (reader.IsEmptyElement) continue;
               if (string.IsNullOrWhiteSpace(reader.Name)) continue;
               // ReadString stops on the value's end tag, so the loop's Read moves on to the
               // element that follows instead of stepping past it.
               try
               {
                  if (reader.Name == "title")
                  {
                     chart = reader.ReadString().ToUpper();
                     continue;
                  }
                  if (reader.Name == "alternateTitle")
                  {
                     description = reader.ReadString();
                     continue;
                  }
                  if (reader.Name == "edition")
                  {
                     edition = reader.ReadString();
                     continue;
                  }
                  // A date and its type code arrive as separate elements. The date is held until a
                  // type code is seen, then stored as the publication date (cedd) or the revision
                  // date (ntmd), and both holders are cleared. Example: a gco:Date of "YYYY-MM-DD"
                  // followed by a CI_DateTypeCode of "revision" sets ntmd to "YYYY/MM/DD".
                  if (reader.Name == "gco:Date")
                     date = reader.ReadString();
                  else if (reader.Name == "CI_DateTypeCode")
                     dateType = reader.ReadString();

                  if (!string.IsNullOrWhiteSpace(date))
                  {
                     date = date.Replace('-','/');
                     if (dateType == "publication")
                     {
                        cedd = date;
                        dateType = "";
                        date = "";
                        continue;
                     }
                     if(dateType == "revision")
                     {
                        ntmd = date;
                        dateType = "";
                        date = "";
                     }
                  }
               }
               catch (Exception ex)
               {
                  MessageBox.Show(this,
                     ex.Message,
                     "Could not read the catalogue <chart/> data"
                  );
                  break;
               }
            }
            // The zip file link comes after the identification block; its URL becomes the download
            // address and its description the zip timestamp.
            if (!reader.ReadToFollowing("CI_OnlineResource"))
            {
               return LoadCatalogueError(
                  "Invalid file format ... Expected: 'MD_DataIdentification'"
                  +
                  "\r\n\r\nRead: " + reader.Name
               ); 
            }
            // Reads until the end tag of this CI_OnlineResource, so the next entry's search starts
            // after it.
            while (reader.Read())
            {
               if (reader.NodeType==XmlNodeType.EndElement && reader.Name == "CI_OnlineResource") break;
               if (reader.Name == "URL")
               {
                  zipFile = reader.ReadString();
                  continue;
               }
               if (reader.Name == "description")
               {
                  zipDate = reader.ReadString();
                  continue;
               }
            }
            string complaint = string.Format("Chart: {0}\r\n", chart);
            if (string.IsNullOrWhiteSpace(chart))
            {
               MessageBox.Show(this, "Chart name missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("Status: {0}\r\n", status);
            complaint += string.Format("Description: {0}\r\n", description);
            if (string.IsNullOrWhiteSpace(description))
            {
               MessageBox.Show(this, "Chart description missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            // Cuts the three values out of one edition text, each search starting in the text left
            // after the previous tag. Example: "source edition: 12; raster edition: 3; ntm
            // edition: 5" gives cede "12"; edition then becomes "12; raster edition: 3; ntm
            // edition: 5", giving cedn "3"; edition becomes "3; ntm edition: 5", giving ntmn "5".
            string tag = "source edition: ";
            int i = edition.IndexOf(tag);
            if (-1 < i)
            {
               cede = edition.Substring(i + tag.Length);
               edition = cede;                     //-- update for use later
               i = cede.IndexOf(';');
               if (0 < i) cede = cede.Substring(0, i);
            }
            tag = "raster edition: ";
            i = edition.IndexOf(tag);
            if (-1 < i)
            {
               cedn = edition.Substring(i + tag.Length);
               edition = cedn;                     //-- update for use later
               i = cedn.IndexOf(';');
               if (0 < i) cedn = cedn.Substring(0, i);
            }
            tag = "ntm edition: ";
            i = edition.IndexOf(tag);
            if (-1 < i)
            {
               ntmn = edition.Substring(i + tag.Length);
               i = ntmn.IndexOf(';');
               if (0 < i) ntmn = ntmn.Substring(0, i);
            }
            complaint += string.Format("SRCD: {0}\r\n", cede);
            if (string.IsNullOrWhiteSpace(cede))
            {
               MessageBox.Show(this, "Chart SRCD (source date) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("EDTN: {0}\r\n", cedn);
            if(string.IsNullOrWhiteSpace(cedn))
            {
               MessageBox.Show(this, "Chart EDTN (raster edition) missing.\r\n" + complaint,
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("UPDN: {0}\r\n", cedd);
            if(string.IsNullOrWhiteSpace(cedd))
            {
               MessageBox.Show(this, "Chart UPDN (raster change) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("NTMN: {0}\r\n", ntmn);
            if(string.IsNullOrWhiteSpace(ntmn))
            {
               MessageBox.Show(this, "Chart NTMN (ntm revision number) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("NTMD: {0}\r\n", ntmd);
            if(string.IsNullOrWhiteSpace(ntmd))
            {
               MessageBox.Show(this, "Chart NTMD (ntm date) missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            // Same prefix, dash, "T" and "Z" normalisation as the flat layout, so both kinds of
            // row compare in the same text format.
            i = zipDate.IndexOf(": ");
            if (0 < i) zipDate = zipDate.Substring(i + 2);
            zipDate = zipDate.Replace('-', '/');
            zipDate = zipDate.Replace("T", " ");
            zipDate = zipDate.Replace("Z", "");
            complaint += string.Format("ZipDate: {0}\r\n", zipDate);
            if (string.IsNullOrWhiteSpace(zipDate))
            {
               MessageBox.Show(this, "Chart zipDate missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }
            complaint += string.Format("ZipFile: {0}\r\n", zipFile);
            if (string.IsNullOrWhiteSpace(zipFile))
            {
               MessageBox.Show(this, "Chart zipFile missing.\r\n" + complaint, 
                  "Could not add chart data to list");
               return false;
            }

            dataGridView.Rows.Add(
               new object[]
               {
                  false,
                  status, 
                  chart, 
                  description, 
                  cede, 
                  cedn, 
                  cedd, 
                  ntme, 
                  ntmn,
                  ntmd, 
                  zipDate, 
                  zipFile
               }
            );
         }
         return true;
      }

      /// <summary>
      /// Starts a compare only when none is running. It zeroes the tallies, sizes the progress bar
      /// to the row count and passes compareMode to the worker as its start argument.
      /// </summary>
      private void ThreadCompareStart()
      {
         if (threadCompare == null)
         {
            ResetCounters();
            progressBar.Value = 0;
            progressBar.Maximum = dataGridView.Rows.Count;
            labelStatus.Text = "Comparing selections . . . Please wait";
            threadCompare = new Thread(ThreadCompare);
            threadCompare.Start(compareMode);
         }
      }

      /// <summary>
      /// Interrupts and aborts the compare worker, then keeps pumping UI events until the thread
      /// has ended, so the window stays responsive while it waits. The field is cleared even when
      /// no worker existed.
      /// </summary>
      private void ThreadCompareStop()
      {
         if (threadCompare != null)
         {
            threadCompare.Interrupt();
            threadCompare.Abort();
            while (threadCompare.IsAlive)
            {
               ClassForms.formMarinePlotter.DoPendingEvents();
               Thread.Sleep(0);
            }
         }
         threadCompare = null;
      }
      #endregion

      #region FUNCTIONS


      /// <summary>
      /// Worker body for a compare. It first maps each chart name to the first KAP path found, then
      /// walks the grid rows. Cancelled and Extra rows are only counted; a chart with no KAP file
      /// becomes "missing"; the rest get a status from the zip-date check or from the main form's
      /// GetRncUpdateStatus. Each result goes through SetChartUpdateStatus, which also sets the
      /// row's check box, and clearing threadCompare at the end is what Timer_Compare waits for.
      /// </summary>
      private void ThreadCompare(object mode)
      {
         nInstallCount = 0;
         CompareMode m = (CompareMode) mode;
         if (m != CompareMode.None)
         {
            // The main form's tools stay disabled for the whole compare and are enabled again
            // after the loop.
            ClassForms.formMarinePlotter.EnableTools(false);
            /*
             * create a files dictionary
             */
            SortedDictionary<string, string> dictionary = new SortedDictionary<string, string>();
            {
               string[] kaps = 
               ClassRNC.GetFilesAnyCase(labelRncFolder.Text, "*.KAP", SearchOption.AllDirectories);
               foreach (string kap in kaps)
               {
                  int i = kap.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                  if (i < 0) continue;
                  ClassForms.formMarinePlotter.DoPendingEvents();
                  string file = kap.Substring(i + 1);
                  // The key is the file name without its extension, of any case, and any "_suffix".
                  // Several KAP files of one chart collapse to one key, and the first path found wins.
                  file = file.Substring(0, file.LastIndexOf('.'));
                  if ((i = file.LastIndexOf('_')) > -1)
                  {
                     file = file.Substring(0, i);
                  }
                  if (!dictionary.ContainsKey(file))
                  {
                     dictionary.Add(file,kap);
                  }
               }
            }
            int cnt = 0;
            int tot = dataGridView.Rows.Count;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
               ProgressBarIncrement();
               SetStatus(string.Format("Comparing chart update data {0} of {1}",++cnt,tot));
               ClassForms.formMarinePlotter.DoPendingEvents();
               string status = (string)row.Cells["ColumnStatus"].Value;
               string chart = (string)row.Cells["ColumnChart"].Value;
               if (status.ToUpper() == "CANCELLED")
               {
                  nCancelled++;
                  continue;
               }
               if (status.ToUpper() == "EXTRA")
               {
                  nExtras++;
                  continue;
               }
               string cedd = (string)row.Cells["ColumnCEDD"].Value;
               string ntmd = (string)row.Cells["ColumnNTMD"].Value;
               if (dictionary.ContainsKey(chart))
               {
                  string kapFile = dictionary[chart];
                  if (m == CompareMode.ZIP)
                  {
                     string zipFile = (string)row.Cells["ColumnZipFile"].Value;
                     string zipDate = (string)row.Cells["ColumnZipDate"].Value;
                     // A row with no zip address or zip timestamp is marked "error" without
                     // sending a request.
                     if (zipFile == null)
                     {
                        status = "error";
                     }
                     else if (string.IsNullOrWhiteSpace(zipDate))
                     {
                        status = "error";
                     }
                     else
                     {
                        // The catalogue stamp and the server stamp share the "YYYY/MM/DD HH:MM:SS"
                        // shape, so a catalogue stamp sorting before the server's gives UPDATE and
                        // an equal or later one gives okay. An empty reply gives "iError", which
                        // SetChartUpdateStatus counts as skipped.
                        string newdate = GetLastModified(zipFile);
                        if (string.IsNullOrWhiteSpace(newdate)) status = "iError";
                        else if (zipDate.CompareTo(newdate) < 0) status = "UPDATE";
                        else status = "okay";
                     }
                  }
                  else
                  {
                     status = ClassForms.formMarinePlotter.GetRncUpdateStatus(kapFile, m, cedd, ntmd);
                  }
                  SetChartUpdateStatus(chart, status);
               }
               else
               {
                  // The chart has no local KAP file.
                  SetChartUpdateStatus(chart, "missing");
               }
            }
         }

         ClassForms.formMarinePlotter.ShowWait(false,"",true,true);
         ClassForms.formMarinePlotter.EnableTools(true);
         ProgressBarClear();
         threadCompare = null;
      }

      /// <summary>
      /// Returns the first row whose chart cell equals the upper-cased argument, or null. Only the
      /// argument is upper-cased, so a cell holding lower-case letters never matches.
      /// </summary>
      private DataGridViewRow GetChartDataRow(string chart)
      {
         chart = chart.ToUpper();
         foreach (DataGridViewRow row in dataGridView.Rows)
         {
            if (chart == (string)row.Cells["ColumnChart"].Value)
            {
               return row;
            }
         }
         return null;
      }


      /// <summary>
      /// Shows text in the status label from any thread. Off the UI thread the call is queued with
      /// BeginInvoke and returns at once. Empty text restores the normal background; any other text
      /// turns it yellow.
      /// </summary>
      private void SetStatus(string text)
      {
         if (toolStrip.InvokeRequired)
         {
            SetStatusDelegate del = SetStatus;
            try
            {
               this.BeginInvoke(del, text);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1840","FormRncUpdateMethodXML",
                  string.Format(".SetStatus: Invoke failed ... {0}",ex.Message)
               );
            }
         }
         else
         {
            if (string.IsNullOrWhiteSpace(text))
               labelStatus.BackColor = SystemColors.Control;
            else
               labelStatus.BackColor = Color.Yellow;
            labelStatus.Text = text;
         }
      }

      private void DataGridViewRowAdd(
         bool X,
         string status, 
         string chart, 
         string description, 
         string cede, 
         string cedn, 
         string cedd, 
         string ntme, 
         string ntmn,
         string ntmd,
         string zipDate, 
         string zipFile)
      {
         if (dataGridView.InvokeRequired)
         {
            DataGridViewRowAddDelegate del = DataGridViewRowAdd;
            try
            {
               this.BeginInvoke(del, X, status, chart, description, cede, cedn, cedd, ntme, ntmn, ntmd, zipDate, zipFile);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1841", "FormRncUpdateMethodXML",
                  string.Format(".DataGridViewRowAdd: Invoke failed ... {0}", ex.Message)
               );
            }
         }
         else
         {
            dataGridView.Rows.Add(X, status, chart, description, cede, cedn, cedd, ntme, ntmn, ntmd, zipDate, zipFile);
         }
      }

      /// <summary>
      /// Selects a row and scrolls it to the top of the view, marshalled to the UI thread when
      /// needed.
      /// </summary>
      private void DataGridViewRowSelect(int index)
      {
         if (dataGridView.InvokeRequired)
         {
            DataGridViewRowSelectDelegate del = DataGridViewRowSelect;
            try
            {
               this.BeginInvoke(del, index);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1842", "FormRncUpdateMethodXML",
                  string.Format(".DataGridViewRowSelect: Invoke failed ... {0}",ex.Message)
               );
            }
         }
         else
         {
            dataGridView.Rows[index].Selected = true;
            dataGridView.FirstDisplayedScrollingRowIndex = index;
         }
      }

      /// <summary>
      /// Makes the grid read-only while the download worker reads its rows, and editable again
      /// afterwards.
      /// </summary>
      private void SetDataGridViewReadonly(bool value)
      {
         if (dataGridView.InvokeRequired)
         {
            SetDataGridViewReadonlyDelegate del = SetDataGridViewReadonly;
            try
            {
               this.BeginInvoke(del, value);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1843", "FormRncUpdateMethodXML",
                  string.Format(".SetDataGridViewReadonly: Invoke failed ... {0}", ex.Message)
               );
            }
         }
         else
         {
            dataGridView.ReadOnly = value;
         }
      }

      /// <summary>
      /// Writes a compare result into the first row whose chart matches exactly. It scrolls so two
      /// rows above it stay visible, checks the box only for "UPDATE", and adds to the tally for
      /// that status; any status not listed, such as "iError", counts as skipped. Example: a match
      /// at row 10 makes row 8 the first one shown, while rows 0 and 1 scroll to themselves.
      /// </summary>
      private void SetChartUpdateStatus(string chart, string status)
      {
         if (dataGridView.InvokeRequired)
         {
            SetChartUpdateStatusDelegate del = SetChartUpdateStatus;
            try
            {
               this.BeginInvoke(del, chart, status);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1844", "FormRncUpdateMethodXML",
                  string.Format(".SetChartUpdateStatus: Invoke failed ... {0}",ex.Message)
               );
            }
         }
         else
         {
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
               string c = (string) row.Cells["ColumnChart"].Value;
               if (chart == c)
               {
                  if (row.Index < 2)
                     dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                  else
                     dataGridView.FirstDisplayedScrollingRowIndex = row.Index - 2;
                  row.Selected = true;
                  row.Cells["ColumnX"].Value = status == "UPDATE";
                  row.Cells["ColumnStatus"].Value = status;
                  switch (status)
                  {
                     case "CANCELLED":
                        nCancelled++;
                        return;
                     case "UPDATE":
                        nUpdates++;
                        return;
                     case "missing":
                        nMissing++;
                        return;
                     case "Extra":
                        nExtras++;
                        return;
                     case "error":
                        nErrors++;
                        return;
                     case "okay":
                        nOkay++;
                        return;
                     default:
                        nSkipped++;
                        return;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Advances the progress bar by one, marshalled when needed. On reaching Maximum-1 it wraps
      /// to 0 instead; with Maximum 3 the values go 0, 1, 2, 0. Any other failure to set the value
      /// is ignored.
      /// </summary>
      public void ProgressBarIncrement()
      {
         if (progressBar.InvokeRequired)
         {
            ProgressBarIncrementDelegate del = ProgressBarIncrement;
            try
            {
               this.BeginInvoke(del);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1845","FormRncUpdateMethodXML",
                  string.Format(".ProgressBarIncrement: Invoke failed ... {0}",ex.Message)
               );
            }
         }
         else if (progressBar.Value == (progressBar.Maximum-1))
         {
            progressBar.Value = 0;
         }
         else
         {
            try
            {
               progressBar.Value += 1;
            }
            catch (Exception)
            {
            }
         }
      }

      public void ProgressBarClear()
      {
         if (progressBar.InvokeRequired)
         {
            ProgressBarClearDelegate del = ProgressBarClear;
            try
            {
               this.BeginInvoke(del);
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1846","FormRncUpdateMethodXML",
                  string.Format(".ProgressBarClear: Invoke failed ... {0}",ex.Message)
               );
            }
         }
         else
         {
            progressBar.Value = 0;
         }
      }

      /// <summary>
      /// Starts a download only when none is running. The progress maximum is the number of checked
      /// rows at this point, which includes any Cancelled rows the worker will later uncheck.
      /// </summary>
      private void ThreadDownloadStart()
      {
         if (threadDownload == null)
         {
            int n = 0;
            foreach (DataGridViewRow r in dataGridView.Rows)
               if ((bool) r.Cells["ColumnX"].Value) n++;
            progressBar.Value = 0;
            progressBar.Maximum = n;
            labelStatus.Text = "Downloading RNC update selections . . . Please wait";
            threadDownload = new Thread(ThreadDownload);
            threadDownload.Start();
            menuTerminateDownload.Enabled = true;
         }
      }

      /// <summary>
      /// Interrupts and aborts the download worker, then waits up to 100 passes of 100 ms, about 10
      /// seconds, for it to end, pumping UI events meanwhile. The field is cleared and the wait
      /// cursor dropped whether or not a worker existed.
      /// </summary>
      private void ThreadDownloadStop()
      {
         menuTerminateDownload.Enabled = false;
         if(threadDownload != null)
         {
            labelStatus.BackColor = SystemColors.Control;
            labelStatus.Text = "terminating download";
            threadDownload.Interrupt();
            threadDownload.Abort();
            for (int i = 0;i < 100;i++)
            {
               if (threadDownload == null) break;
               if(!threadDownload.IsAlive) break;
               ClassForms.formMarinePlotter.DoPendingEvents();
               Thread.Sleep(100);
            }
            labelStatus.BackColor = SystemColors.Control;
            labelStatus.Text = "Download terminated";
            ProgressBarClear();
         }
         UseWaitCursor = false;
         threadDownload = null;
      }

      /// <summary>
      /// Worker body for a download. It unchecks Cancelled rows, then for each checked row
      /// downloads the zip address to "&lt;chart&gt;.tmp" in the zip folder and renames it to
      /// "&lt;chart&gt;.zip", replacing any existing zip of that chart. Each failure is logged and
      /// the loop moves on to the next row. Clearing threadDownload at the end is what
      /// Timer_Download waits for.
      /// </summary>
      private void ThreadDownload()

      {
         nInstallCount = 0;
         UseWaitCursor = true;
         if (dataGridView.Rows.Count != 0)
         {
            string zipFolder = labelZipFolder.Text;
            if (!Directory.Exists(zipFolder))
            {
               ClassErrors.Write("Error1847", "FormRncUpdateMethodXML",
                  string.Format(".FormDownloadUpdates ThreadDownload ... missing zip-folder\r\n{0}",zipFolder)
               );
            }
            else
            {
               int i = 0;
               int totalDownloads = 0;
               SetDataGridViewReadonly(true);
               // The rows are changed on the UI thread, which owns the grid. Cancelled rows lose
               // their check mark so they are neither counted nor downloaded.
               this.Invoke((MethodInvoker) delegate
               {
                  foreach (DataGridViewRow row in dataGridView.Rows)
                  {
                     row.Selected = false;
                     if ((bool)row.Cells["ColumnX"].Value)
                     {
                        if (((string)row.Cells["ColumnStatus"].Value).ToUpper() == "CANCELLED")
                        {
                           row.Cells["ColumnX"].Value = false;
                        }
                        else
                        {
                           totalDownloads++;
                        }
                     }
                  }
               });
               WebClient serverFile = new WebClient();
               serverFile.Headers.Add("user-agent", "Mozilla/4.0 (compatible; MSIE 6.0; Windows NT 5.2; .NET CLR 1.0.3705;)");
               serverFile.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
               // The main form's own progress bar is sized to all rows but advances once per
               // checked row.
               ClassForms.formMarinePlotter.ProgressBarSetMaximum(dataGridView.Rows.Count);
               foreach (DataGridViewRow row in dataGridView.Rows)
               {
                  if ((bool)row.Cells["ColumnX"].Value)
                  {
                     ProgressBarIncrement();
                     DataGridViewRowSelect(row.Index);

                     string status     = string.Format("Downloading chart update {0} of {1}",++i,totalDownloads);
                     ClassForms.formMarinePlotter.ProgressBarIncrement();
                     ClassForms.formMarinePlotter.ShowWait(true,status,true,true);
                     SetStatus(status);

                     string chart      = (string)row.Cells["ColumnChart"].Value;
                     string zipFile    = (string)row.Cells["ColumnZipFile"].Value;

                     // Downloading to a ".tmp" name first means an existing zip for the chart is
                     // replaced only after the new one has fully arrived.
                     string tmpFile = zipFolder + "\\" + chart + ".tmp";
                     string pathFile = zipFolder + "\\" + chart + ".zip";

                     // A chart value that resolves outside the zip folder is logged and skipped
                     // before anything is written.
                     if (!IsPathInFolder(zipFolder, tmpFile) || !IsPathInFolder(zipFolder, pathFile))
                     {
                        ClassErrors.Write("Error1861", "FormRncUpdateMethodXML",
                           string.Format(".FormDownloadUpdates ThreadDownload ... invalid chart name: {0}", chart)
                        );
                        continue;
                     }

                     // A temp file left from an earlier run is removed first; if it cannot be
                     // removed, this chart is skipped.
                     if (File.Exists(tmpFile))
                     {
                        try
                        {
                           File.Delete(tmpFile);
                        }
                        catch (Exception ex)
                        {
                           ClassErrors.Write("Error1848", "FormRncUpdateMethodXML",
                              string.Format(".FormDownloadUpdates ThreadDownload ... prior tmpFile delete failed: {0}\r\n{1}",tmpFile,ex.Message)
                           );
                           continue;
                        }
                     }

                     try
                     {
                        serverFile.DownloadFile(zipFile, tmpFile);
                     }
                     catch (Exception ex)
                     {
                        ClassErrors.Write("Error1849", "FormRncUpdateMethodXML",
                           string.Format(".FormDownloadUpdates ThreadDownload ... Download failed for {0}\r\n{1}",tmpFile,ex.Message)
                        );
                        continue;
                     }

                     // The old zip is deleted only after the download succeeded; if it cannot be
                     // deleted, the new download stays under its ".tmp" name.
                     if (File.Exists(pathFile))
                     {
                        try
                        {
                           File.Delete(pathFile);
                        }
                        catch (Exception ex)
                        {
                           ClassErrors.Write("Error1850", "FormRncUpdateMethodXML",
                              string.Format(".FormDownloadUpdates ThreadDownload ... prior zip-file delete failed: {0}\r\n{1}",pathFile,ex.Message)
                           );
                           continue;
                        }
                        nReplacedZipCount++;
                     }

                     try
                     {
                        File.Move(tmpFile, pathFile);
                     }
                     catch (Exception ex)
                     {
                        ClassErrors.Write("Error1851", "FormRncUpdateMethodXML",
                           string.Format(".FormDownloadUpdates ThreadDownload ... tmpFile move/rename failed: {0}\r\n{1}",pathFile,ex.Message)
                        );
                        continue;
                     }
                     nInstallCount++;
                  }
               }
            }
         }
         // Runs whether or not any file was downloaded: hides the wait display, unlocks the grid
         // and clears the field that Timer_Download polls.
         ClassForms.formMarinePlotter.ShowWait(false,"",true,true);
         SetStatus("Updates downloaded: Install now");
         SetDataGridViewReadonly(false);
         threadDownload = null;
         this.UseWaitCursor = false;
         ProgressBarClear();
      }

      /// <summary>
      /// True when path, once resolved to a full path, lies inside folder, compared ignoring case.
      /// Example: folder "C:\zip" and path "C:\zip\..\A.zip" resolve to "C:\A.zip", which lacks the
      /// prefix "C:\zip\", so the result is false.
      /// </summary>
      private static bool IsPathInFolder(string folder, string path)
      {
         try
         {
            // A trailing separator is appended before the prefix test so that "C:\zipX" does not
            // count as inside "C:\zip" (on Mono GetFullPath gives the host's separator). Any path
            // that GetFullPath rejects returns false.
            string root = Path.GetFullPath(folder + "\\");
            // GetFullPath may or may not keep the trailing separator, so one is added back when
            // the root ends with neither form.
            if (!root.EndsWith("\\") && !root.EndsWith(Path.DirectorySeparatorChar.ToString())) root += "\\";
            string full = Path.GetFullPath(path);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
         }
         catch (Exception)
         {
            return false;
         }
      }

      /// <summary>
      /// Deletes every file in the folder tree and logs, then skips, any file that cannot be
      /// removed. The folders themselves stay, so the later extract writes into the same folder.
      /// </summary>
      private void DeleteChartFolderContents(string folder)
      {
         if (Directory.Exists(folder))
         {
            string[] files = 
            Directory.GetFiles(folder,"*.*",SearchOption.AllDirectories);
            if(0 < files.Length)
            {
               foreach (string file in files)
               {
                  try
                  {
                     File.Delete(file);
                  }
                  catch(Exception ex)
                  {
                     ClassErrors.Write("Error1852", "FormRncUpdateMethodXML",
                        string.Format(".FormRncUpdateMethodXML DeleteChartFolderContents ... {0}\r\n{1}",file,ex.Message)
                     );
                  }
               }
            }
         }
      }

      private void TextBox_UrlChanged(object sender, EventArgs e)
      {
         // Keeps the in-memory setting in step with the text box; SaveFormSettings persists it.
         formSettings.URL = textBoxURL.Text;
      }

      /// <summary>
      /// timer update display 
      /// </summary>
      private void Timer_Compare(Object sender, EventArgs e)
      {
         // Ticks every second while a compare runs and acts only once the worker has cleared
         // threadCompare. It then stops itself, disables both compare menus and shows the tallies.
         // "Skipped" holds the statuses SetChartUpdateStatus did not recognise.
         if(threadCompare == null)
         {
            labelStatus.Text = "Completed the chart update data comparison";
            labelStatus.BackColor = SystemColors.Control;
            menuRecompare.Enabled = false;
            menuCompare.Enabled = false;
            timerCompare.Stop();
            MessageBox.Show(this,
               "Summary follows as:\r\n\r\n" +
               string.Format("Total catalogue entries: {0}\r\n" ,dataGridView.Rows.Count) +
               string.Format("Total existing charts: {0}\r\n"   ,nExistingFiles) +
               string.Format("Skipped entries: {0}\r\n"        ,nSkipped) +
               string.Format("Updatable: {0}\r\n"               ,nUpdates) +
               string.Format("Cancelled: {0}\r\n"               ,nCancelled) +
               string.Format("Missing: {0}\r\n"                 ,nMissing) +
               string.Format("Extras: {0}\r\n"                  ,nExtras) +
               string.Format("Errors: {0}\r\n"                  ,nErrors)+
               string.Format("Okay: {0}\r\n\r\n"                ,nOkay)+
               "Cancelled - chart cancelled or no longer available.\r\n"
               +"Skipped - possible processing error.\r\n"
               +"Missing - charts in catalogue but not locally.\r\n"
               +"Extras - local charts not in the catalogue.\r\n"
               +"Okay - do not require an update.\r\n\r\n"  
               +"Uncheck the [X] box if you do not want the update.\r\nMark the [X] box to download additional charts.\r\n\r\nAfter reviewing the changes, start the download procedure.",
               "Completed the chart update data comparison"
            );
            menuProcedure.ShowDropDown();
            ShouldDownload();
         }
      }

      /// <summary>
      /// timer update display 
      /// </summary>
      private void Timer_Download(Object sender, EventArgs e)
      {
         // Ticks every second and acts once threadDownload is null. It stops itself, then reports
         // the downloaded and replaced counts and how many zip files the folder now holds.
         // ClassErrors.HasErrors chooses between the two messages; with errors and no zip file
         // present, Download stays enabled for a retry.
         if(threadDownload == null)
         {
            labelStatus.Text = "Completed the chart update downloads";
            labelStatus.BackColor = SystemColors.Control;
            menuDownload.Enabled = false;
            menuInstall.Enabled = true;
            menuReset.Enabled = true;
            timerDownload.Stop();
            string[] files = null;
            try
            {
               files = Directory.GetFiles(labelZipFolder.Text,"*.zip");
            }
            catch (Exception ex)
            {
                  ClassErrors.Write("Error1853", "FormRncUpdateMethodXML",
                  string.Format(".FormRncUpdateMethodXML TimerDownload ... zip-file count\r\n{0}", ex.Message
                  )
               );
            }
            // A failed listing is logged and counted as zero zip files.
            int total = files == null ? 0 : files.Length;
            if (ClassErrors.HasErrors())
            {
               MessageBox.Show(this,
                  "The download encountered errors.\r\n\r\n" +
                  "To view the download error list, click the [E] button\r\n" +
                  "on the MarinePlotter tool bar.\r\n\r\n" +
                  "Install any downloaded updates.\r\nRepeat the update procedure.\r\n\r\n"+
                  string.Format("Downloaded zipFiles: {0}\r\n",nInstallCount) +
                  string.Format("Replaced zip-files: {0}\r\n", nReplacedZipCount) +
                  string.Format("total zip-files: {0}",total),
                  "The download completed with errors"
               );
                  menuProcedure.ShowDropDown();
               if (total > 0)
               {
                  menuDownload.Enabled = false;
                  menuInstall.Enabled = true;
               }
               else
               {
                  labelStatus.Text = "There are updates available";
                  menuDownload.Enabled = true;
               }
            }
            else
            {
               MessageBox.Show(this,
                  string.Format("Downloaded zipFiles: {0}\r\n", nInstallCount) +
                  string.Format("Replaced zip-files: {0}\r\n", nReplacedZipCount) +
                  string.Format("total zip-files: {0}\r\n", total),
                  "The download completed"
               );
               menuProcedure.ShowDropDown();
               if (total > 0)
               {
                  menuDownload.Enabled = false;
                  menuInstall.Enabled = true;
               }
               else
               {
                  labelStatus.Text = "There are no updates available";
                  menuDownload.Enabled = false;
               }
            }
         }
      }


      /// <summary>
      /// Update command states to reflect present condition.
      /// </summary>
      private void Menu_DropDownOpening(object sender, EventArgs e)
      {
         UpdateMenu();
      }


      private void Menu_CompareCED(object sender, EventArgs e)
      {
         // The mode is stored before Compare runs because Compare and ThreadCompareStart read it
         // from the field.
         compareMode = CompareMode.CED;
         Compare();
      }

      private void Menu_CompareNTM(object sender, EventArgs e)
      {
         compareMode = CompareMode.NTM;
         Compare();
      }
      
      /// <summary>
      /// Starts a download of the checked rows, or stops a running one after confirmation. Before
      /// starting it requires the Internet and at least one checked row, warns when zip files
      /// already in the folder may be replaced, and confirms the count. Reset is disabled while the
      /// worker runs; it is enabled again when the download is stopped here or when Timer_Download
      /// finishes.
      /// </summary>
      private void Menu_Download(object sender, EventArgs e)
      {
         this.Refresh();
         if (!ClassInternet.IsConnected)
         {
            MessageBox.Show(this,
               "Internet not available.",
               "Cannot download the charts."
            );
            return;
         }
         UseWaitCursor = false;
         if (threadDownload != null)
         {
            DialogResult r =
            MessageBox.Show(this,
               "Do you want to stop the update download?",
               "The NOAA Website chart update download is busy",
               MessageBoxButtons.YesNo
            );
            if (r == DialogResult.No) return;
            menuReset.Enabled = true;
            timerDownload.Stop();
            ThreadDownloadStop();
            return;
         }
         // The confirmed count can include Cancelled rows, which ThreadDownload unchecks and does
         // not fetch.
         int count = 0;
         foreach (DataGridViewRow r in dataGridView.Rows)
         {
            if ((bool) r.Cells["ColumnX"].Value) count++;
         }
         if (count == 0)
         {
            labelStatus.Text = "There a no entries marked for download";
            menuDownload.Enabled = false;
            MessageBox.Show(this,
               "There are no entries marked for download.",
               "Could not download any update zip-files"
            );
            return;
         }
         {
            string[] files = null;
            try
            {
               files = Directory.GetFiles(labelZipFolder.Text,"*.zip");
            }
            catch (Exception ex)
            {
               MessageBox.Show(this,
                  ex.Message,
                  "Could not start the chart zip-file download"
               );
               return;
            }
            if (null != files && 0 < files.Length)
            {
               DialogResult r =
               MessageBox.Show(this,
                  String.Format(
                     "The new zip-files will replace some or all of the {0} existing"
                     +" zip-files in the download folder.\r\n\r\n",
                     files.Length
                  )+
                  "You might want to create a backup copy of the zip-files before"
                  +" starting the download.\r\n\r\n"
                  +"Do you want to continue with the download?",
                  "Download of chart zip-files",
                  MessageBoxButtons.YesNo
               );
               if (r == DialogResult.No) return;
            }
         }
         {
            DialogResult r =
            MessageBox.Show(this,
               "The program will now download "+count.ToString()+" files.\r\n\r\n"
               +"Do you want to start the download now?",
               "Verify: Download chart updates",
               MessageBoxButtons.YesNo
            );
            if (r == DialogResult.No) return;
         }
         menuReset.Enabled = false;
         ThreadDownloadStart();
         timerDownload.Start();
      }

      private void Menu_TerminateDownload(object sender, EventArgs e)
      {
         ThreadDownloadStop();
      }

      /// <summary>
      /// Installs every zip file in the zip folder. A zip that cannot be opened is deleted.
      /// Otherwise the chart name is the file name without ".zip", upper-cased, and its folder
      /// under the RNC label's path is emptied. Each entry whose name contains the chart name is
      /// then extracted flat into that folder. A zip that yielded at least one entry counts as
      /// installed and is deleted when the delete option is checked. Reset follows, so the next run
      /// starts from step 1.
      /// </summary>
      private void Menu_Install(object sender, EventArgs e)
      {
         this.Refresh();
         nInstalled = 0;
         UseWaitCursor = true;
         ClassForms.formMarinePlotter.DoPendingEvents();
         string[] aFiles = null;
         string zipFolder = labelZipFolder.Text;
         try
         {
            aFiles = Directory.GetFiles(zipFolder, "*.zip");
         }
         catch (Exception ex)
         {
            {
               ClassErrors.Write("Error1854","FormRncUpdateMethodXML",
                  string.Format(".FormRncUpdateMethodXML Menu_Install ... {0}\r\n{1}", zipFolder, ex.Message)
               );
            }
         }
         // Null only when the listing threw; an empty folder gives an empty array and still
         // reaches the summary, with 0 installed.
         if (aFiles == null)
         {
            UseWaitCursor = false;
            MessageBox.Show(this,
               "There are no zip-files in:\r\n\n" + zipFolder,
               "Could not install updates"
            );
            return;
         }
         // The extra one keeps ProgressBarIncrement from wrapping: from 0 with 3 files the maximum
         // is 4 and the bar steps 1, 2, 3.
         progressBar.Maximum = aFiles.Length + 1;
         try
         {
            int i = 0;
            foreach (string srcFile in aFiles)
            {
               labelStatus.Text = 
               string.Format("Installing update {0} of {1} . . . Please wait",++i, aFiles.Length);
               ProgressBarIncrement();
               ClassForms.formMarinePlotter.DoPendingEvents();
               ZipFile zipFile;
               try
               {
                  zipFile = ZipFile.Read(srcFile);
               }
               catch (Exception ex)
               {
                  ClassErrors.Write("Error1855", "FormRncUpdateMethodXML",
                     string.Format(".FormRncUpdateMethodXML Menu_Install ... deleting: {0}\r\n{1}",srcFile,ex.Message)
                  );
                  // An unreadable zip is deleted so later runs do not retry it; if even the delete
                  // fails, it is logged and left in place.
                  try
                  {
                     File.Delete(srcFile);
                  }
                  catch (Exception ex2)
                  {
                     ClassErrors.Write("Error1856", "FormRncUpdateMethodXML",
                        string.Format(".FormRncUpdateMethodXML Menu_Install ... delete failed\r\n{0}\r\n{1}",srcFile,ex2.Message)
                     );
                     continue;
                  }
                  continue;
               }
               int v = srcFile.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
               if (v < 0) continue;
               
               string chart = srcFile.Substring(v + 1);
               // Example: "...\abc.zip" gives "abc", upper-cased to "ABC", so the chart folder is
               // "<RNC folder>\ABC".
               chart = chart.Replace(".zip", "");
               chart = chart.ToUpper();
               string rncFolder = labelRncFolder.Text + "\\" + chart;

               // The chart folder is emptied before extracting, so files from an earlier edition
               // do not remain beside the new ones.
               DeleteChartFolderContents(rncFolder);

               // Entries stored under subfolders in the zip land directly in the chart folder.
               zipFile.FlattenFoldersOnExtract = true;
               bool chartWasFound = false;
               foreach (string innerName in zipFile.EntryFileNames)
               {
                  // Only entries whose upper-cased name contains the chart name are extracted. A
                  // failed extract stops this zip and marks it not installed, so its zip file is
                  // kept.
                  if (innerName.ToUpper().Contains(chart))
                  {
                     try
                     {
                        zipFile[innerName].Extract(rncFolder, ExtractExistingFileAction.OverwriteSilently);
                     }
                     catch (Exception ex)
                     {
                        ClassErrors.Write("Error1857", "FormRncUpdateMethodXML",
                           string.Format(".FromChartUpdateMethodXML Menu_Install ... Zip extract failed: {0}\r\n{1}", innerName, ex.Message)
                        );
                        chartWasFound = false;
                        break;
                     }
                     chartWasFound = true;
                  }
               }
               zipFile.Dispose();
               zipFile = null;
               if (chartWasFound)
               {
                  nInstalled++;
                  // The delete option starts checked and Menu_DeleteZipFiles toggles it.
                  if (menuDeleteZipFiles.Checked)
                  {
                     try
                     {
                        File.Delete(srcFile);
                     }
                     catch (Exception ex)
                     {
                        ClassErrors.Write("Error1858","FormRncUpdateMethodXML",
                           string.Format(".FormRncUpdateMethodXML Menu_Install ... zip-file delete failed for: {0}\r\n{1}",srcFile,ex.Message)
                        );
                     }
                  }
               }
            }
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error1859", "FormRncUpdateMethodXML", 
               string.Format(".FormRncUpdateMethodXML Menu_Install ... {0}\r\n{1}",zipFolder+"\\zipFiles.txt",ex.Message)
            );
         }
         UseWaitCursor = false;
         ProgressBarClear();
         if(nInstalled > 0)
         {
            labelStatus.Text = "<-- Repeat";
         }
         else
         {
            labelStatus.Text = "Updates competed";
         }
         MessageBox.Show(this,
            string.Format("Total updates to install: {0}\r\n",aFiles.Length)       +
            string.Format("Total updates installed: {0}\r\n\r\n",nInstalled)+
            "To verify all updates are completed, repeat the update procedure.",
            "RNC update installation completed"
         );
         // Reset clears the grid and disables the later steps after every install run.
         Reset();
      }

      /// <summary>
      /// Folder selection is delegated to the main form. The chosen root is then read back from
      /// ClassRegistry into the label the compare and install steps use.
      /// </summary>
      private void Menu_SetRNCFolder(object sender, EventArgs e)
      {
         UseWaitCursor = true;
         labelStatus.Text = "Selecting RNC folder . . .";
         ClassForms.formMarinePlotter.Folders_RncRoot(sender,e);
         labelRncFolder.Text = ClassRegistry.GetRncRootFolder();
         labelStatus.Text = "";
         UseWaitCursor = false;
      }

      private void Menu_MarkMissing(object sender, EventArgs e)
      {
         MarkStatus("missing");
      }

      private void Menu_MarkUpdate(object sender, EventArgs e)
      {
         MarkStatus("UPDATE");
      }

      private  void Menu_MarkClear(object sender, EventArgs e)
      {
         // Toggles every row at once: if any row is checked, all become unchecked; otherwise all
         // become checked.
         bool C = false;
         foreach (DataGridViewRow r in dataGridView.Rows)
            if ((bool) r.Cells["ColumnX"].Value) { C = true; break; }
         foreach(DataGridViewRow r in dataGridView.Rows)
            r.Cells["ColumnX"].Value = !C;
         ShouldDownload();
      }      
      #endregion

      private void Menu_DeleteZipFiles(object sender, EventArgs e)
      {
         // Toggled by hand, because the menu item does not check itself on click.
         menuDeleteZipFiles.Checked = !menuDeleteZipFiles.Checked;
      }

      private void Menu_Reset(object sender, EventArgs e)
      {
         this.Refresh();
         Reset();
      }

      private void Help_Requested(object sender, HelpEventArgs hlpevent)
      {
         ClassHelp.ShowHelp(this, "");
      }

      /// <summary>
      /// Reloads the stored settings and applies the window bounds. GetValidFormLocation receives
      /// the size by reference, so the size applied is the one it may have adjusted.
      /// </summary>
      private void LoadFormSettings()
      {
         formSettings.Reload();
         Size frmSize          = formSettings.FormSize;
         this.Location  = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref frmSize, true);
         this.Size             = frmSize;
      }

      private void SaveFormSettings()
      {
         // A client instance never saves. The window is restored to normal first, so the stored
         // location and size are those of the normal window.
         if(ClassForms.formMarinePlotter.ThisIsClient()) return;
         this.WindowState          = FormWindowState.Normal;
         formSettings.ZipFolder        = labelZipFolder.Text;
         formSettings.URL              = textBoxURL.Text;
         formSettings.FormLocation     = this.Location;
         formSettings.FormSize         = this.Size;
         formSettings.Save();
      }

      /// <summary>
      /// Fills the URL and folder labels from the settings. When no zip folder is saved, one under
      /// the program data folder is created and used. When both folders are known and the zip
      /// folder already holds zip files, the form is shown and offers to install them at once
      /// through Menu_Install.
      /// </summary>
      private void Form_Load(Object sender, EventArgs e)
      {
         textBoxURL.Text = formSettings.URL;
         {
            if (string.IsNullOrWhiteSpace(formSettings.ZipFolder))
            {
               string savePath = ClassRegistry.GetMarinePlotterDataFolder() + "\\RNC ZipFolder";
               if (Directory.CreateDirectory(savePath) != null)
               {
                  formSettings.ZipFolder = savePath;
               }
            }
         }
         labelZipFolder.Text = formSettings.ZipFolder;
         {
            if (string.IsNullOrWhiteSpace(labelRncFolder.Text))
            {
               labelRncFolder.Text = ClassRegistry.GetRncRootFolder();
            }
         }
         if (!(string.IsNullOrWhiteSpace(labelRncFolder.Text) || string.IsNullOrWhiteSpace(labelZipFolder.Text)))
         {
            string[] files = null;
            try
            {
               files = Directory.GetFiles(labelZipFolder.Text,"*.zip");
            }
            catch (Exception ex)
            {
               ClassErrors.Write("Error1860","FormRncUpdateMethodXML",
                                string.Format(
                                              ".FormRncUpdateMethodXML Form_Load ... zip-file check failed\r\n{0}",
                                              ex.Message
                                             )
                               );
               // A failed listing is logged and the install offer is skipped; the labels are
               // already filled.
               return;
            }
            if (null != files && 0 < files.Length)
            {
               this.Show();
               string text;
               if(files.Length > 1)
                  text = string.Format("There are {0} chart zip-files available to update the chart data.\r\n\r\n", files.Length);
               else
                  text = "There is 1 chart zip-file available to update the chart data.\r\n\r\n";
               DialogResult r =
               MessageBox.Show(this,
                  text+"Do you want to install the chart update data now?",
                  "Zip-files exist for chart update installation",
                  MessageBoxButtons.YesNo
               );
               if (r == DialogResult.No) return;
               Menu_Install(null,null);
            }
         }
      }

      /// <summary>
      /// Handles buttonClose, which is also the form's CancelButton, so Esc arrives here too. Both
      /// workers are stopped before the close request, which Form_Closing turns into a hide.
      /// </summary>
      private void Form_Close(Object sender, EventArgs e)
      {
         ThreadDownloadStop();
         ThreadCompareStop();
         this.Close();
      }

      /// <summary>
      /// Every close is cancelled and turned into Hide, so the form and its grid survive to be
      /// shown again. The owner is then activated, so focus returns to the main window.
      /// </summary>
      private void Form_Closing(Object sender, FormClosingEventArgs e)
      {
         ClassHelp.Close(this,"");
         e.Cancel = true;
         this.Hide();
         if (Owner != null)
            this.Owner.Activate();
         else
            Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
      }

      /// <summary>
      /// Saves the settings first; the close request that follows goes through Form_Closing.
      /// </summary>
      public void FormFinalClose()
      {
         SaveFormSettings();
         this.Close();
      }

      #region COMPONENTS

      private System.ComponentModel.IContainer components = null;
      private Button buttonClose;
      private ToolTip toolTip;
      private TextBox textBoxURL;
      private Process helpViewerProcess;
      private Label labelURL;
      private DataGridView dataGridView;
      private Label labelRncFolder;
      private Label labelRNC;
      private ToolStripMenuItem menuProcedure;
      private ToolStripMenuItem menuRncFolder;
      private ToolStripMenuItem menuGetCatalogue;
      private ToolStripMenuItem menuLoadTable;
      private ToolStripMenuItem menuCompare;
      private ToolStripMenuItem menuDownload;
      private ToolStripMenuItem menuInstall;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripLabel labelStatus;
      private ToolStripSeparator toolStripSeparator2;
      private System.Windows.Forms.Timer timerCompare;
      private System.Windows.Forms.Timer timerDownload;
      private ToolStripMenuItem menuClose;
      private ToolStripMenuItem menuReset;
      private Label labelZipFolder;
      private Label labelZIP;
      private Button buttonBrowse;
      private ToolStripMenuItem menuZipFolder;
      private FolderBrowserDialog zipFolderBrowserDialog;
      private ToolStripMenuItem setDefaultURLToolStripMenuItem;
      private ToolStripMenuItem downloadToolStripMenuItem;
      private ToolStripMenuItem missingToolStripMenuItem;
      private ToolStripMenuItem updateToolStripMenuItem;
      private ToolStripMenuItem clearToolStripMenuItem;
      private ToolStripSeparator toolStripMenuItem1;
      private ToolStripMenuItem menuDeleteZipFiles;
      private ProgressBar progressBar;
      private ToolStripMenuItem menuTerminateDownload;
      private ToolStripMenuItem menuCompareCED;
      private ToolStripMenuItem menuCompareNTM;
      private ToolStripMenuItem menuCompareStop;
      private ToolStripMenuItem menuRecompare;
      private ToolStripMenuItem toolStripMenuItem3;
      private ToolStripMenuItem toolStripMenuItem4;
      private ToolStripMenuItem toolStripMenuItem5;
      private ToolStripMenuItem byZipDateToolStripMenuItem;
      private DataGridViewCheckBoxColumn ColumnX;
      private DataGridViewTextBoxColumn ColumnStatus;
      private DataGridViewTextBoxColumn ColumnChart;
      private DataGridViewTextBoxColumn ColumnDescription;
      private DataGridViewTextBoxColumn ColumnCEDE;
      private DataGridViewTextBoxColumn ColumnCEDN;
      private DataGridViewTextBoxColumn ColumnCEDD;
      private DataGridViewTextBoxColumn ColumnNTME;
      private DataGridViewTextBoxColumn ColumnNTMN;
      private DataGridViewTextBoxColumn ColumnNTMD;
      private DataGridViewTextBoxColumn ColumnZipDate;
      private DataGridViewTextBoxColumn ColumnZipFile;
      private ToolStripMenuItem menuDeleteCancelled;
      private ToolStripMenuItem menuDeleteExtras;
      private ToolStripMenuItem byZipdateToolStripMenuItem1;
      private ToolStripEx toolStrip;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Builds the controls and wires events. Menu items, the grid's two click events, both timers
      /// (1000 ms each) and the form's Load, FormClosing and HelpRequested events go to the
      /// handlers above, and the Compare and Re-compare submenus share the same handlers.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         this.buttonClose = new Button();
         this.toolTip = new ToolTip(this.components);
         this.textBoxURL = new TextBox();
         this.labelRncFolder = new Label();
         this.labelZipFolder = new Label();
         this.buttonBrowse = new Button();
         this.helpViewerProcess = new Process();
         this.labelURL = new Label();
         this.dataGridView = new DataGridView();
         this.ColumnX = new DataGridViewCheckBoxColumn();
         this.ColumnStatus = new DataGridViewTextBoxColumn();
         this.ColumnChart = new DataGridViewTextBoxColumn();
         this.ColumnDescription = new DataGridViewTextBoxColumn();
         this.ColumnCEDE = new DataGridViewTextBoxColumn();
         this.ColumnCEDN = new DataGridViewTextBoxColumn();
         this.ColumnCEDD = new DataGridViewTextBoxColumn();
         this.ColumnNTME = new DataGridViewTextBoxColumn();
         this.ColumnNTMN = new DataGridViewTextBoxColumn();
         this.ColumnNTMD = new DataGridViewTextBoxColumn();
         this.ColumnZipDate = new DataGridViewTextBoxColumn();
         this.ColumnZipFile = new DataGridViewTextBoxColumn();
         this.labelRNC = new Label();
         this.toolStrip = new ToolStripEx();
         this.menuProcedure = new ToolStripMenuItem();
         this.menuRncFolder = new ToolStripMenuItem();
         this.menuZipFolder = new ToolStripMenuItem();
         this.setDefaultURLToolStripMenuItem = new ToolStripMenuItem();
         this.menuGetCatalogue = new ToolStripMenuItem();
         this.menuLoadTable = new ToolStripMenuItem();
         this.menuCompare = new ToolStripMenuItem();
         this.menuCompareNTM = new ToolStripMenuItem();
         this.menuCompareCED = new ToolStripMenuItem();
         this.byZipDateToolStripMenuItem = new ToolStripMenuItem();
         this.menuCompareStop = new ToolStripMenuItem();
         this.menuDownload = new ToolStripMenuItem();
         this.menuInstall = new ToolStripMenuItem();
         this.toolStripSeparator1 = new ToolStripSeparator();
         this.menuDeleteZipFiles = new ToolStripMenuItem();
         this.menuDeleteCancelled = new ToolStripMenuItem();
         this.menuDeleteExtras = new ToolStripMenuItem();
         this.downloadToolStripMenuItem = new ToolStripMenuItem();
         this.missingToolStripMenuItem = new ToolStripMenuItem();
         this.updateToolStripMenuItem = new ToolStripMenuItem();
         this.clearToolStripMenuItem = new ToolStripMenuItem();
         this.toolStripMenuItem1 = new ToolStripSeparator();
         this.menuTerminateDownload = new ToolStripMenuItem();
         this.menuRecompare = new ToolStripMenuItem();
         this.toolStripMenuItem3 = new ToolStripMenuItem();
         this.toolStripMenuItem4 = new ToolStripMenuItem();
         this.byZipdateToolStripMenuItem1 = new ToolStripMenuItem();
         this.toolStripMenuItem5 = new ToolStripMenuItem();
         this.menuReset = new ToolStripMenuItem();
         this.menuClose = new ToolStripMenuItem();
         this.toolStripSeparator2 = new ToolStripSeparator();
         this.labelStatus = new ToolStripLabel();
         this.timerCompare = new System.Windows.Forms.Timer(this.components);
         this.timerDownload = new System.Windows.Forms.Timer(this.components);
         this.labelZIP = new Label();
         this.zipFolderBrowserDialog = new FolderBrowserDialog();
         this.progressBar = new ProgressBar();
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
         this.toolStrip.SuspendLayout();
         this.SuspendLayout();
         // 
         // buttonClose
         // 
         this.buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         this.buttonClose.DialogResult = DialogResult.Cancel;
         this.buttonClose.Location = new Point(708, 48);
         this.buttonClose.Name = "buttonClose";
         this.buttonClose.Size = new Size(75, 23);
         this.buttonClose.TabIndex = 0;
         this.buttonClose.Text = "Close";
         this.toolTip.SetToolTip(this.buttonClose, "Close the form");
         this.buttonClose.UseVisualStyleBackColor = true;
         this.buttonClose.Click += new EventHandler(this.Form_Close);
         // 
         // textBoxURL
         // 
         this.textBoxURL.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         this.textBoxURL.Location = new Point(44, 106);
         this.textBoxURL.Name = "textBoxURL";
         this.textBoxURL.Size = new Size(739, 20);
         this.textBoxURL.TabIndex = 8;
         this.textBoxURL.Text = "http://www.charts.noaa.gov/RNCs/RNCProdCat.xml";
         this.toolTip.SetToolTip(this.textBoxURL, "The Internet location of \r\nof the country specific \r\nRNC Product Catalogue\r\nXML file.");
         this.textBoxURL.TextChanged += new EventHandler(this.TextBox_UrlChanged);
         // 
         // labelRncFolder
         // 
         this.labelRncFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         this.labelRncFolder.BorderStyle = BorderStyle.Fixed3D;
         this.labelRncFolder.Location = new Point(44, 49);
         this.labelRncFolder.Name = "labelRncFolder";
         this.labelRncFolder.Size = new Size(658, 20);
         this.labelRncFolder.TabIndex = 4;
         this.labelRncFolder.TextAlign = ContentAlignment.MiddleCenter;
         this.toolTip.SetToolTip(this.labelRncFolder, "Location where the RNCs and \r\ncatalogue are saved on this computer");
         // 
         // labelZipFolder
         // 
         this.labelZipFolder.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
         this.labelZipFolder.BorderStyle = BorderStyle.Fixed3D;
         this.labelZipFolder.Location = new Point(44, 78);
         this.labelZipFolder.Name = "labelZipFolder";
         this.labelZipFolder.Size = new Size(658, 20);
         this.labelZipFolder.TabIndex = 6;
         this.labelZipFolder.TextAlign = ContentAlignment.MiddleCenter;
         this.toolTip.SetToolTip(this.labelZipFolder, "Location where the downloaded \r\nRNC update data zip-files saved \r\non this computer");
         // 
         // buttonBrowse
         // 
         this.buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
         this.buttonBrowse.Location = new Point(708, 77);
         this.buttonBrowse.Name = "buttonBrowse";
         this.buttonBrowse.Size = new Size(75, 23);
         this.buttonBrowse.TabIndex = 10;
         this.buttonBrowse.Text = "&Browse...";
         this.toolTip.SetToolTip(this.buttonBrowse, "Click to create/open a folder to \r\nhold the temporary downloaded \r\nchart zip-files.");
         this.buttonBrowse.UseVisualStyleBackColor = true;
         this.buttonBrowse.Click += new EventHandler(this.Menu_BrowseZipFolder);
         // 
         // helpViewerProcess
         // 
         this.helpViewerProcess.StartInfo.Domain = "";
         this.helpViewerProcess.StartInfo.LoadUserProfile = false;
         this.helpViewerProcess.StartInfo.Password = null;
         this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
         this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
         this.helpViewerProcess.StartInfo.UserName = "";
         this.helpViewerProcess.SynchronizingObject = this;
         // 
         // labelURL
         // 
         this.labelURL.AutoSize = true;
         this.labelURL.Location = new Point(11, 109);
         this.labelURL.Name = "labelURL";
         this.labelURL.Size = new Size(29, 13);
         this.labelURL.TabIndex = 7;
         this.labelURL.Text = "&URL";
         // 
         // dataGridView
         // 
         this.dataGridView.AllowUserToAddRows = false;
         this.dataGridView.AllowUserToDeleteRows = false;
         this.dataGridView.AllowUserToResizeRows = false;
         this.dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
         this.dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
         this.dataGridView.Columns.AddRange(new DataGridViewColumn[] {
            this.ColumnX,
            this.ColumnStatus,
            this.ColumnChart,
            this.ColumnDescription,
            this.ColumnCEDE,
            this.ColumnCEDN,
            this.ColumnCEDD,
            this.ColumnNTME,
            this.ColumnNTMN,
            this.ColumnNTMD,
            this.ColumnZipDate,
            this.ColumnZipFile});
         this.dataGridView.Location = new Point(2, 136);
         this.dataGridView.MultiSelect = false;
         this.dataGridView.Name = "dataGridView";
         this.dataGridView.RowHeadersVisible = false;
         this.dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
         this.dataGridView.Size = new Size(791, 305);
         this.dataGridView.TabIndex = 9;
         this.dataGridView.CellClick += new DataGridViewCellEventHandler(this.DataGridView_CellClick);
         this.dataGridView.CellContentClick += new DataGridViewCellEventHandler(this.DataGridView_CellClick);
         // 
         // ColumnX
         // 
         this.ColumnX.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
         this.ColumnX.FillWeight = 25F;
         this.ColumnX.HeaderText = " X";
         this.ColumnX.MinimumWidth = 25;
         this.ColumnX.Name = "ColumnX";
         this.ColumnX.Resizable = DataGridViewTriState.True;
         this.ColumnX.SortMode = DataGridViewColumnSortMode.Automatic;
         this.ColumnX.ToolTipText = "Check box to download";
         this.ColumnX.Width = 25;
         // 
         // ColumnStatus
         // 
         this.ColumnStatus.FillWeight = 60F;
         this.ColumnStatus.HeaderText = "Status";
         this.ColumnStatus.MinimumWidth = 60;
         this.ColumnStatus.Name = "ColumnStatus";
         this.ColumnStatus.ReadOnly = true;
         this.ColumnStatus.Resizable = DataGridViewTriState.True;
         this.ColumnStatus.ToolTipText = "new, same, missing, UPDATE";
         this.ColumnStatus.Width = 62;
         // 
         // ColumnChart
         // 
         this.ColumnChart.FillWeight = 80F;
         this.ColumnChart.HeaderText = "Chart";
         this.ColumnChart.MinimumWidth = 80;
         this.ColumnChart.Name = "ColumnChart";
         this.ColumnChart.ReadOnly = true;
         this.ColumnChart.Resizable = DataGridViewTriState.True;
         this.ColumnChart.ToolTipText = "Chart name";
         this.ColumnChart.Width = 80;
         // 
         // ColumnDescription
         // 
         this.ColumnDescription.HeaderText = "Description";
         this.ColumnDescription.Name = "ColumnDescription";
         this.ColumnDescription.ReadOnly = true;
         this.ColumnDescription.Width = 85;
         // 
         // ColumnCEDE
         // 
         this.ColumnCEDE.FillWeight = 40F;
         this.ColumnCEDE.HeaderText = "CEDE";
         this.ColumnCEDE.MinimumWidth = 40;
         this.ColumnCEDE.Name = "ColumnCEDE";
         this.ColumnCEDE.ReadOnly = true;
         this.ColumnCEDE.Resizable = DataGridViewTriState.True;
         this.ColumnCEDE.ToolTipText = "CED chart edition number";
         this.ColumnCEDE.Width = 61;
         // 
         // ColumnCEDN
         // 
         this.ColumnCEDN.FillWeight = 40F;
         this.ColumnCEDN.HeaderText = "CEDN";
         this.ColumnCEDN.MinimumWidth = 40;
         this.ColumnCEDN.Name = "ColumnCEDN";
         this.ColumnCEDN.ReadOnly = true;
         this.ColumnCEDN.Resizable = DataGridViewTriState.True;
         this.ColumnCEDN.ToolTipText = "CED chart update number";
         this.ColumnCEDN.Width = 62;
         // 
         // ColumnCEDD
         // 
         this.ColumnCEDD.FillWeight = 80F;
         this.ColumnCEDD.HeaderText = "CEDD";
         this.ColumnCEDD.MinimumWidth = 80;
         this.ColumnCEDD.Name = "ColumnCEDD";
         this.ColumnCEDD.ReadOnly = true;
         this.ColumnCEDD.Resizable = DataGridViewTriState.True;
         this.ColumnCEDD.ToolTipText = "CED chart date";
         this.ColumnCEDD.Width = 80;
         // 
         // ColumnNTME
         // 
         this.ColumnNTME.FillWeight = 40F;
         this.ColumnNTME.HeaderText = "NTME";
         this.ColumnNTME.MinimumWidth = 40;
         this.ColumnNTME.Name = "ColumnNTME";
         this.ColumnNTME.ReadOnly = true;
         this.ColumnNTME.Resizable = DataGridViewTriState.True;
         this.ColumnNTME.ToolTipText = "Notice to mariner edition";
         this.ColumnNTME.Width = 63;
         // 
         // ColumnNTMN
         // 
         this.ColumnNTMN.FillWeight = 40F;
         this.ColumnNTMN.HeaderText = "NTMN";
         this.ColumnNTMN.MinimumWidth = 40;
         this.ColumnNTMN.Name = "ColumnNTMN";
         this.ColumnNTMN.ReadOnly = true;
         this.ColumnNTMN.Resizable = DataGridViewTriState.True;
         this.ColumnNTMN.ToolTipText = "Notice to mariner revision";
         this.ColumnNTMN.Width = 64;
         // 
         // ColumnNTMD
         // 
         this.ColumnNTMD.FillWeight = 80F;
         this.ColumnNTMD.HeaderText = "NTMD";
         this.ColumnNTMD.MinimumWidth = 80;
         this.ColumnNTMD.Name = "ColumnNTMD";
         this.ColumnNTMD.ReadOnly = true;
         this.ColumnNTMD.Resizable = DataGridViewTriState.True;
         this.ColumnNTMD.ToolTipText = "Notice to mariner date";
         this.ColumnNTMD.Width = 80;
         // 
         // ColumnZipDate
         // 
         this.ColumnZipDate.FillWeight = 120F;
         this.ColumnZipDate.HeaderText = "ZipDate";
         this.ColumnZipDate.MinimumWidth = 120;
         this.ColumnZipDate.Name = "ColumnZipDate";
         this.ColumnZipDate.ReadOnly = true;
         this.ColumnZipDate.ToolTipText = "Zip-file date";
         this.ColumnZipDate.Width = 120;
         // 
         // ColumnZipFile
         // 
         this.ColumnZipFile.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         this.ColumnZipFile.HeaderText = "Zip-File";
         this.ColumnZipFile.MinimumWidth = 512;
         this.ColumnZipFile.Name = "ColumnZipFile";
         this.ColumnZipFile.ReadOnly = true;
         this.ColumnZipFile.Resizable = DataGridViewTriState.True;
         this.ColumnZipFile.ToolTipText = "All chart data zip-file";
         // 
         // labelRNC
         // 
         this.labelRNC.AutoSize = true;
         this.labelRNC.Location = new Point(6, 53);
         this.labelRNC.Name = "labelRNC";
         this.labelRNC.Size = new Size(35, 13);
         this.labelRNC.TabIndex = 3;
         this.labelRNC.Text = "RNCs";
         // 
         // toolStrip
         // 
         this.toolStrip.ClickThrough = true;
         this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
         this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.menuProcedure,
            this.toolStripSeparator2,
            this.labelStatus});
         this.toolStrip.Location = new Point(2, 2);
         this.toolStrip.Name = "toolStrip";
         this.toolStrip.Size = new Size(794, 25);
         this.toolStrip.TabIndex = 1;
         // 
         // menuProcedure
         // 
         this.menuProcedure.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuRncFolder,
            this.menuZipFolder,
            this.setDefaultURLToolStripMenuItem,
            this.menuGetCatalogue,
            this.menuLoadTable,
            this.menuCompare,
            this.menuDownload,
            this.menuInstall,
            this.toolStripSeparator1,
            this.menuDeleteZipFiles,
            this.menuDeleteCancelled,
            this.menuDeleteExtras,
            this.downloadToolStripMenuItem,
            this.toolStripMenuItem1,
            this.menuTerminateDownload,
            this.menuRecompare,
            this.menuReset,
            this.menuClose});
         this.menuProcedure.Name = "menuProcedure";
         this.menuProcedure.Size = new Size(73, 25);
         this.menuProcedure.Text = "&Procedure";
         this.menuProcedure.ToolTipText = "Download the IHO S-57";
         this.menuProcedure.DropDownOpening += new EventHandler(this.Menu_DropDownOpening);
         // 
         // menuRncFolder
         // 
         this.menuRncFolder.Name = "menuRncFolder";
         this.menuRncFolder.Size = new Size(229, 22);
         this.menuRncFolder.Text = "Select RNC &Folder...";
         this.menuRncFolder.ToolTipText = "Select the folder containing \r\nthe catalogue and charts you \r\nwant to update.";
         this.menuRncFolder.Click += new EventHandler(this.Menu_SetRNCFolder);
         // 
         // menuZipFolder
         // 
         this.menuZipFolder.Name = "menuZipFolder";
         this.menuZipFolder.Size = new Size(229, 22);
         this.menuZipFolder.Text = "Select &Zip folder...";
         this.menuZipFolder.ToolTipText = "Select the folder to contain \r\nthe downloaded chart zip-files";
         this.menuZipFolder.Click += new EventHandler(this.Menu_BrowseZipFolder);
         // 
         // setDefaultURLToolStripMenuItem
         // 
         this.setDefaultURLToolStripMenuItem.Name = "setDefaultURLToolStripMenuItem";
         this.setDefaultURLToolStripMenuItem.Size = new Size(229, 22);
         this.setDefaultURLToolStripMenuItem.Text = "Set default URL";
         this.setDefaultURLToolStripMenuItem.ToolTipText = "Set the URL to the U.S. RNC product catalogue URL";
         this.setDefaultURLToolStripMenuItem.Click += new EventHandler(this.Menu_SetDefaultURL);
         // 
         // menuGetCatalogue
         // 
         this.menuGetCatalogue.Enabled = false;
         this.menuGetCatalogue.Name = "menuGetCatalogue";
         this.menuGetCatalogue.Size = new Size(229, 22);
         this.menuGetCatalogue.Text = "&1 Get the catalogue...";
         this.menuGetCatalogue.ToolTipText = "Download the RNC Product Catalogue \r\nxml-file for the charts you have or \r\nthe region you want covered.\r\n\r\nReplaces any existing catalogue.";
         this.menuGetCatalogue.Click += new EventHandler(this.Menu_GetCatalogue);
         // 
         // menuLoadTable
         // 
         this.menuLoadTable.Enabled = false;
         this.menuLoadTable.Name = "menuLoadTable";
         this.menuLoadTable.Size = new Size(229, 22);
         this.menuLoadTable.Text = "&2 Load data table";
         this.menuLoadTable.ToolTipText = "Load the most recent chart \r\ncatalogue data into the chart \r\nupdate data table.";
         this.menuLoadTable.Click += new EventHandler(this.Menu_LoadTable);
         // 
         // menuCompare
         // 
         this.menuCompare.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuCompareNTM,
            this.menuCompareCED,
            this.byZipDateToolStripMenuItem,
            this.menuCompareStop});
         this.menuCompare.Enabled = false;
         this.menuCompare.Name = "menuCompare";
         this.menuCompare.Size = new Size(229, 22);
         this.menuCompare.Text = "&3 Compare data...";
         this.menuCompare.ToolTipText = "Compare the catalogue data \r\nagainst your existing charts";
         this.menuCompare.DropDownOpening += new EventHandler(this.Menu_CompareDropDownOpening);
         // 
         // menuCompareNTM
         // 
         this.menuCompareNTM.Name = "menuCompareNTM";
         this.menuCompareNTM.Size = new Size(183, 22);
         this.menuCompareNTM.Text = "by &Notice to mariner";
         this.menuCompareNTM.ToolTipText = "Compare by Notice to mariner \r\nNTMD date";
         this.menuCompareNTM.Click += new EventHandler(this.Menu_CompareNTM);
         // 
         // menuCompareCED
         // 
         this.menuCompareCED.Name = "menuCompareCED";
         this.menuCompareCED.Size = new Size(183, 22);
         this.menuCompareCED.Text = "by &Chart edition";
         this.menuCompareCED.ToolTipText = "Compare by Chart Edition \r\nCEDD date";
         this.menuCompareCED.Click += new EventHandler(this.Menu_CompareCED);
         // 
         // byZipDateToolStripMenuItem
         // 
         this.byZipDateToolStripMenuItem.Name = "byZipDateToolStripMenuItem";
         this.byZipDateToolStripMenuItem.Size = new Size(183, 22);
         this.byZipDateToolStripMenuItem.Text = "by &Zip date";
         this.byZipDateToolStripMenuItem.ToolTipText = "Compare the current catalogue zip-Date \r\nwith the date of the zip-file \r\nat the chart source.";
         this.byZipDateToolStripMenuItem.Click += new EventHandler(this.Menu_CompareByZipDate);
         // 
         // menuCompareStop
         // 
         this.menuCompareStop.Name = "menuCompareStop";
         this.menuCompareStop.Size = new Size(183, 22);
         this.menuCompareStop.Text = "&Stop";
         this.menuCompareStop.ToolTipText = "Stop comparing";
         this.menuCompareStop.Click += new EventHandler(this.Menu_CompareStop);
         // 
         // menuDownload
         // 
         this.menuDownload.Enabled = false;
         this.menuDownload.Name = "menuDownload";
         this.menuDownload.Size = new Size(229, 22);
         this.menuDownload.Text = "&4 Download selections...";
         this.menuDownload.ToolTipText = "Download the selected entries \r\nin chart update data table";
         this.menuDownload.Click += new EventHandler(this.Menu_Download);
         // 
         // menuInstall
         // 
         this.menuInstall.Enabled = false;
         this.menuInstall.Name = "menuInstall";
         this.menuInstall.Size = new Size(229, 22);
         this.menuInstall.Text = "&5 Install updates...";
         this.menuInstall.ToolTipText = "Install the downloaded updates";
         this.menuInstall.Click += new EventHandler(this.Menu_Install);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new Size(226, 6);
         // 
         // menuDeleteZipFiles
         // 
         this.menuDeleteZipFiles.Checked = true;
         this.menuDeleteZipFiles.CheckState = CheckState.Checked;
         this.menuDeleteZipFiles.Name = "menuDeleteZipFiles";
         this.menuDeleteZipFiles.Size = new Size(229, 22);
         this.menuDeleteZipFiles.Text = "&Delete zip-files after updating";
         this.menuDeleteZipFiles.ToolTipText = "If checked, after installing an update, \r\nthe program will delete the zip-file.";
         this.menuDeleteZipFiles.Click += new EventHandler(this.Menu_DeleteZipFiles);
         // 
         // menuDeleteCancelled
         // 
         this.menuDeleteCancelled.Name = "menuDeleteCancelled";
         this.menuDeleteCancelled.Size = new Size(229, 22);
         this.menuDeleteCancelled.Text = "Delete cancelled...";
         this.menuDeleteCancelled.ToolTipText = "Select to delete cancelled charts \r\nfrom your  current inventory.";
         this.menuDeleteCancelled.Click += new EventHandler(this.Menu_DeleteCancelled);
         // 
         // menuDeleteExtras
         // 
         this.menuDeleteExtras.Name = "menuDeleteExtras";
         this.menuDeleteExtras.Size = new Size(229, 22);
         this.menuDeleteExtras.Text = "Delete extras...";
         this.menuDeleteExtras.ToolTipText = "Select to delete extra charts \r\nfrom your  current inventory.";
         this.menuDeleteExtras.Click += new EventHandler(this.Menu_DeleteExtras);
         // 
         // downloadToolStripMenuItem
         // 
         this.downloadToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.missingToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.clearToolStripMenuItem});
         this.downloadToolStripMenuItem.Name = "downloadToolStripMenuItem";
         this.downloadToolStripMenuItem.Size = new Size(229, 22);
         this.downloadToolStripMenuItem.Text = "&Mark all";
         // 
         // missingToolStripMenuItem
         // 
         this.missingToolStripMenuItem.Name = "missingToolStripMenuItem";
         this.missingToolStripMenuItem.Size = new Size(115, 22);
         this.missingToolStripMenuItem.Text = "&Missing";
         this.missingToolStripMenuItem.ToolTipText = "Check/uncheck all entries \r\nwith a \"missing\" status. \r\n\r\nMissing charts are cataloged charts \r\nno found locally on the computer.";
         this.missingToolStripMenuItem.Click += new EventHandler(this.Menu_MarkMissing);
         // 
         // updateToolStripMenuItem
         // 
         this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
         this.updateToolStripMenuItem.Size = new Size(115, 22);
         this.updateToolStripMenuItem.Text = "&Update";
         this.updateToolStripMenuItem.ToolTipText = "Check/uncheck all entries \r\nwith an \"UPDATE\" status.";
         this.updateToolStripMenuItem.Click += new EventHandler(this.Menu_MarkUpdate);
         // 
         // clearToolStripMenuItem
         // 
         this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
         this.clearToolStripMenuItem.Size = new Size(115, 22);
         this.clearToolStripMenuItem.Text = "&Clear";
         this.clearToolStripMenuItem.ToolTipText = "Check/uncheck all entries.";
         this.clearToolStripMenuItem.Click += new EventHandler(this.Menu_MarkClear);
         // 
         // toolStripMenuItem1
         // 
         this.toolStripMenuItem1.Name = "toolStripMenuItem1";
         this.toolStripMenuItem1.Size = new Size(226, 6);
         // 
         // menuTerminateDownload
         // 
         this.menuTerminateDownload.Enabled = false;
         this.menuTerminateDownload.Name = "menuTerminateDownload";
         this.menuTerminateDownload.Size = new Size(229, 22);
         this.menuTerminateDownload.Text = "&Terminate download";
         this.menuTerminateDownload.ToolTipText = "Terminate the download process";
         this.menuTerminateDownload.Click += new EventHandler(this.Menu_TerminateDownload);
         // 
         // menuRecompare
         // 
         this.menuRecompare.DropDownItems.AddRange(new ToolStripItem[] {
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.byZipdateToolStripMenuItem1,
            this.toolStripMenuItem5});
         this.menuRecompare.Enabled = false;
         this.menuRecompare.Name = "menuRecompare";
         this.menuRecompare.Size = new Size(229, 22);
         this.menuRecompare.Text = "Re-compare data...";
         this.menuRecompare.ToolTipText = "Compare the catalogue data \r\nagainst your existing charts";
         // 
         // toolStripMenuItem3
         // 
         this.toolStripMenuItem3.Name = "toolStripMenuItem3";
         this.toolStripMenuItem3.Size = new Size(183, 22);
         this.toolStripMenuItem3.Text = "by &Notice to mariner";
         this.toolStripMenuItem3.ToolTipText = "Compare by Notice to mariner \r\nNTMD date (table to file.)";
         this.toolStripMenuItem3.Click += new EventHandler(this.Menu_CompareNTM);
         // 
         // toolStripMenuItem4
         // 
         this.toolStripMenuItem4.Name = "toolStripMenuItem4";
         this.toolStripMenuItem4.Size = new Size(183, 22);
         this.toolStripMenuItem4.Text = "by &Chart edition";
         this.toolStripMenuItem4.ToolTipText = "Compare by Chart Edition \r\nCEDD date (table to file.)";
         this.toolStripMenuItem4.Click += new EventHandler(this.Menu_CompareCED);
         // 
         // byZipdateToolStripMenuItem1
         // 
         this.byZipdateToolStripMenuItem1.Name = "byZipdateToolStripMenuItem1";
         this.byZipdateToolStripMenuItem1.Size = new Size(183, 22);
         this.byZipdateToolStripMenuItem1.Text = "by &Zip-date";
         this.byZipdateToolStripMenuItem1.ToolTipText = "Compare the current catalogue \r\nentry zip-file date with the \r\nInternet zip-file date.";
         this.byZipdateToolStripMenuItem1.Click += new EventHandler(this.Menu_CompareByZipDate);
         // 
         // toolStripMenuItem5
         // 
         this.toolStripMenuItem5.Name = "toolStripMenuItem5";
         this.toolStripMenuItem5.Size = new Size(183, 22);
         this.toolStripMenuItem5.Text = "&Stop";
         this.toolStripMenuItem5.Click += new EventHandler(this.Menu_CompareStop);
         // 
         // menuReset
         // 
         this.menuReset.Enabled = false;
         this.menuReset.Name = "menuReset";
         this.menuReset.Size = new Size(229, 22);
         this.menuReset.Text = "&Reset";
         this.menuReset.ToolTipText = "Reset the update sequence";
         this.menuReset.Click += new EventHandler(this.Menu_Reset);
         // 
         // menuClose
         // 
         this.menuClose.Name = "menuClose";
         this.menuClose.Size = new Size(229, 22);
         this.menuClose.Text = "&Close";
         this.menuClose.ToolTipText = "Close the Procedure menu.";
         this.menuClose.Click += new EventHandler(this.Menu_Close);
         // 
         // toolStripSeparator2
         // 
         this.toolStripSeparator2.Name = "toolStripSeparator2";
         this.toolStripSeparator2.Size = new Size(6, 25);
         // 
         // labelStatus
         // 
         this.labelStatus.BackColor = Color.Yellow;
         this.labelStatus.DisplayStyle = ToolStripItemDisplayStyle.Text;
         this.labelStatus.Name = "labelStatus";
         this.labelStatus.Size = new Size(149, 22);
         this.labelStatus.Text = "<-- Start update procedure";
         this.labelStatus.TextAlign = ContentAlignment.MiddleLeft;
         // 
         // timerCompare
         // 
         this.timerCompare.Interval = 1000;
         this.timerCompare.Tick += new EventHandler(this.Timer_Compare);
         // 
         // timerDownload
         // 
         this.timerDownload.Interval = 1000;
         this.timerDownload.Tick += new EventHandler(this.Timer_Download);
         // 
         // labelZIP
         // 
         this.labelZIP.AutoSize = true;
         this.labelZIP.Location = new Point(11, 82);
         this.labelZIP.Name = "labelZIP";
         this.labelZIP.Size = new Size(29, 13);
         this.labelZIP.TabIndex = 5;
         this.labelZIP.Text = "ZIPs";
         // 
         // zipFolderBrowserDialog
         // 
         this.zipFolderBrowserDialog.Description = "Create or select a chart zip-file download folder . . .";
         // 
         // progressBar
         // 
         this.progressBar.Dock = DockStyle.Top;
         this.progressBar.Location = new Point(2, 27);
         this.progressBar.Name = "progressBar";
         this.progressBar.Size = new Size(794, 10);
         this.progressBar.Step = 1;
         this.progressBar.Style = ProgressBarStyle.Continuous;
         this.progressBar.TabIndex = 2;
         // 
         // FormRncUpdateMethodXML
         // 
         this.AutoScaleDimensions = new SizeF(6F, 13F);
         this.AutoScaleMode = AutoScaleMode.Font;
         this.CancelButton = this.buttonClose;
         this.ClientSize = new Size(798, 446);
         this.Controls.Add(this.progressBar);
         this.Controls.Add(this.labelZipFolder);
         this.Controls.Add(this.labelZIP);
         this.Controls.Add(this.buttonBrowse);
         this.Controls.Add(this.toolStrip);
         this.Controls.Add(this.labelRncFolder);
         this.Controls.Add(this.labelRNC);
         this.Controls.Add(this.dataGridView);
         this.Controls.Add(this.labelURL);
         this.Controls.Add(this.textBoxURL);
         this.Controls.Add(this.buttonClose);
         this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.MinimumSize = new Size(300, 340);
         this.Name = "FormRncUpdateMethodXML";
         this.Padding = new Padding(2);
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = SizeGripStyle.Hide;
         this.StartPosition = FormStartPosition.Manual;
         this.Text = " XML Method - RNC editions and updates downloader";
         this.FormClosing += new FormClosingEventHandler(this.Form_Closing);
         this.Load += new EventHandler(this.Form_Load);
         this.HelpRequested += new HelpEventHandler(this.Help_Requested);
         ((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
         this.toolStrip.ResumeLayout(false);
         this.toolStrip.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion

      #region SETTING CLASSES

      /// <summary>
      /// User-scoped settings with defaults. The URL defaults to the catalogue address also used by
      /// Menu_SetDefaultURL, the location to -1, -1 and the size to 540 by 480; LoadFormSettings
      /// passes location and size through GetValidFormLocation.
      /// </summary>
      protected sealed class Settings : ClassSettings
      {

         [UserScopedSetting]
         [DefaultSettingValue("http://www.charts.noaa.gov/RNCs/RNCProdCat.xml")]
         public string URL
         {
            get { return (string)this["URL"]; }
            set { this["URL"] = value; }
         }

         [UserScopedSetting]
         [DefaultSettingValue("")]
         public string ZipFolder
         {
            get { return (string)this["ZipFolder"]; }
            set { this["ZipFolder"] = value; }
         }

         [UserScopedSetting]
         [DefaultSettingValue("-1, -1")]
         public Point FormLocation
         {
            get { return (Point)this["FormLocation"]; }
            set { this["FormLocation"] = value; }
         }

         [DefaultSettingValue("540, 480")]
         [UserScopedSetting]
         public Size FormSize
         {
            get { return (Size)this["FormSize"]; }
            set { this["FormSize"] = value; }
         }

      }
      #endregion
   }
}

/*
 * Implements the main form's IMG and MCG menu and context-menu handlers. The IMG part copies the
 * displayed coordinate to the clipboard and batch-converts IMG header files into KAP files by
 * running imgkap.exe once per file. While doing so it counts converted, skipped and failed files
 * and checks the shared bTerminate flag between steps. The MCG part enables menu items from the
 * catalogue and editor state, and switches the plot's context menu for each edit mode after
 * clearing the shared mcgSelected fields. It also drives the rectangle-overlay forms, reacts to
 * file-system events on loaded MCG files, and moves the edited chart's coverage rectangle to the
 * point stored in plotMouseBD. Most handlers end by requesting a redraw through ShouldRedraw or
 * ShouldDrawNewOverlay, while DrawChartRectangles renders its outlines itself and hands the bitmap
 * to SetImage.
 */
using Microsoft.AppCenter.Crashes;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Speech.Synthesis;
using System.Windows.Forms;

namespace MarinePlotter
{
   public partial class FormMarinePlotter : Form
   {
      #region IMG menus and supporting methods

      /// <summary>
      /// Writes the coordinate as invariant-culture "lat,lon" with six decimals, so 52.5 and 4.25
      /// become "52.500000,4.250000" even on a comma-decimal locale; the same coordinate is also
      /// stored in ClassIMG.pReference.
      /// </summary>
      private void IMG_CopyCoordinate(object sender, EventArgs e)
      {
         ClassCoordinate location = ClassCoordinateDisplay.GetCoordinate();
         Clipboard.Clear();
         Clipboard.SetText(string.Format(CultureInfo.InvariantCulture, "{0:F6},{1:F6}", location.lat, location.lon));
         ClassIMG.pReference = location;
      }

      /// <summary>
      /// Passes no data and an empty KAP path, so ConvertToKAP always asks for header files, a
      /// target folder and a confirmation.
      /// </summary>
      private void IMG_ConvertToKAP(object sender, EventArgs e)
      {
         ConvertToKAP(null, false, "");
      }

      /// <summary>
      /// With data naming an existing file, only that one file is converted: a path containing
      /// ".hdr" anywhere is used as the header, otherwise ".hdr" is appended, and File.Exists is
      /// applied to data.pathname itself. A non-empty kapfilepath skips the folder dialog and the
      /// confirmation and is used as the output path for every file; otherwise each KAP goes to the
      /// chosen folder as name.kap.
      /// </summary>
      public void ConvertToKAP(ClassImgData data, bool validate = true, string kapfilepath = "")
      {
         // Runs before any dialog; the loop below reads bTerminate, which Cancel on the overwrite
         // prompt also sets.
         ShouldTerminate(false);
         string[] imgPathNames = null;
         if ((data != null) && (!string.IsNullOrWhiteSpace(data.pathname)))
         {
            if (File.Exists(data.pathname))
            {
               imgPathNames = new string[1];

               if (data.pathname.Contains(".hdr"))
               {
                  imgPathNames[0] = data.pathname;
               }
               else
               {
                  imgPathNames[0] = data.pathname + ".hdr";
               }
            }
         }

         // Without usable data, the multi-select dialog is used; it starts in the registry's IMG
         // root only when no folder is remembered from an earlier use.
         if (imgPathNames == null)
         {
            ShowWait(true, "Select one or more IMG hdr-files . . .");

            if (string.IsNullOrWhiteSpace(openImgFileDialog.InitialDirectory))
            {
               openImgFileDialog.InitialDirectory = ClassRegistry.GetImgRootFolder();
            }

            if (openImgFileDialog.ShowDialog(this) != DialogResult.OK)
            {
               ShowWait(false);
               return;
            }

            ShowWait(true, "Getting the selected img-files . . .");
            imgPathNames = openImgFileDialog.FileNames;
         }
         // The registry's RNC root is only the default; with kapfilepath set it is never read
         // again, because the folder dialog, the confirmation and the per-file output path all
         // depend on kapfilepath being empty.
         var destinationfolder = ClassRegistry.GetRncRootFolder();
         if (string.IsNullOrWhiteSpace(kapfilepath))
         {
            // The shared dialog's description is restored on both OK and cancel, so the dialog
            // keeps its previous text for its other uses.
            var saveDescription = folderBrowserDialog.Description;
            folderBrowserDialog.Description = "Select the RNC folder to receive the new kap-files . . .";
            folderBrowserDialog.SelectedPath = destinationfolder;

            ShowWait(true, "Select the RNC folder for the kap-files . . .");

            if (folderBrowserDialog.ShowDialog(this) != DialogResult.OK)
            {
               folderBrowserDialog.Description = saveDescription;
               ShowWait(false);
               return;
            }
            ShowWait(false);

            folderBrowserDialog.Description = saveDescription;
            destinationfolder = folderBrowserDialog.SelectedPath;
         }

         // The confirmation appears only in interactive mode; answering No returns before
         // FileCloseAll runs or any file is touched.
         if (string.IsNullOrWhiteSpace(kapfilepath))
         {
            var msg = "";
            if (imgPathNames.Length == 1)
            {
               msg = string.Format("You have select ( 1 ) img-file for conversion to a kap-file.\r\n\r\n");
            }
            else
            {
               msg = string.Format("You have select ( {0} ) img-files for conversion to kap-files.\r\n\r\n", imgPathNames.Length);
            }
            var result = MessageBox.Show(this,
               msg +
               string.Format("The program will copy the kap-files to the RNC-folder:\r\n\r\n") +
               string.Format("{0}\r\n\r\n", destinationfolder) +
               "Do you want to start the conversion now?",
               "Verify the IMG to KAP file conversion",
               MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.No)
            {
               return;
            }
         }

         // processed is incremented only after a name passes the parsing checks in the loop, so
         // names rejected there count as failed but never as processed.
         var imgfilesprocessed = 0;
         var imgfilesconverted = 0;
         var imgfilesskipped = 0;
         var imgfilesfailed = 0;

         // Starts as test so the first existing KAP file raises a prompt; Yes switches to replace
         // and No to ignore for every later file, so the question is asked at most once per run.
         // Cancel leaves it at test and sets bTerminate instead.
         FormMarinePlotter.UpdateMode updatemode = FormMarinePlotter.UpdateMode.test;

         // One progress step per selected name, advanced at the top of each pass whether that file
         // ends converted, skipped or failed.
         ProgressBarSetMaximum(imgPathNames.Length);

         // Charts are closed before converting; a multi-file batch closes them again after the
         // loop.
         FileCloseAll();

         foreach (var imgPathName in imgPathNames)
         {
            UseWaitCursor = true;
            ProgressBarIncrement();

            // Pending UI events are pumped so the wait cursor and progress update, then bTerminate
            // is checked before each file.
            DoPendingEvents();

            if (bTerminate)
            {
               break;
            }

            // Example split of C:\Charts\abc.img.hdr: the text before the last dot,
            // C:\Charts\abc.img, must be an existing image; it is then split into folder C:\Charts
            // and name abc.img, and abc.img is cut at its last dot into abc, giving the output
            // abc.kap and the temporary copy C:\Charts\abc.txt.
            var separator = imgPathName.LastIndexOf('.');
            if (separator < 0)
            {
               ClassErrors.Write("Error0454", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... invalid hdr-file name {0}", imgPathName));
               imgfilesfailed++;
               continue;
            }

            // The header path minus its last extension names the image file, and it is the image
            // that must exist; a missing image counts as failed.
            var imgFilePathName = imgPathName.Substring(0, separator);
            if (!File.Exists(imgFilePathName))
            {
               ClassErrors.Write("Error0455", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... hdr-file not found {0}", imgPathName));
               imgfilesfailed++;
               continue;
            }

            // The image path must contain a backslash (or the host's separator, Mono), because
            // the folder is reused for the temporary copy.
            separator = imgFilePathName.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            // A path with no folder part is rejected and counted as failed.
            if (separator < 0)
            {
               ClassErrors.Write("Error0456", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... invalid hdr-file name {0}", imgPathName));
               imgfilesfailed++;
               continue;
            }

            var imgFilePath = imgFilePathName.Substring(0, separator);
            var imgFileName = imgFilePathName.Substring(separator + 1);

            // The image name needs an extension of its own, such as abc.img; a bare abc is counted
            // as failed.
            separator = imgFileName.LastIndexOf('.');
            if (separator < 0)
            {
               ClassErrors.Write("Error0457", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... invalid hdr-file name {0}", imgPathName));
               imgfilesfailed++;
               continue;
            }
            // Counted and announced only once the name is known to be well formed.
            imgfilesprocessed++;
            ShowWait(true, string.Format("Converting {0} of {1}: {2} . . .", imgfilesprocessed, imgPathNames.Length, imgFileName));

            var extension = imgFileName.Substring(separator + 1);
            // From here imgFileName is the bare name used for both the KAP file and the temporary
            // header copy.
            imgFileName = imgFileName.Substring(0, separator);


            // output paths.
            string kapFilePathName;

            // In batch mode the path is destination\name.kap, joined with a backslash; otherwise
            // it is the caller's path, unchanged.
            if (string.IsNullOrWhiteSpace(kapfilepath))
            {
               kapFilePathName = string.Format("{0}\\{1}.kap", destinationfolder, imgFileName);
            }
            else
            {
               kapFilePathName = kapfilepath;
            }

            // An existing KAP file is handled by updatemode. In test mode the user is prompted. In
            // ignore mode the file is counted as skipped. In replace mode the old file is deleted
            // first, and a failed delete counts as failed.
            if (File.Exists(kapFilePathName))
            {
               if (updatemode == UpdateMode.test)
               {
                  var result = MessageBox.Show(this,
                     string.Format("{0}\r\n\r\n", kapFilePathName) +
                     string.Format("Select:\r\n\r\n- Cancel to quit the conversion process.\r\n- Yes to replace all existing kap-file.\r\n- No to skip all existing kap-files."),
                     "The RNC kap-file already exists",
                     MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                  // The default branch covers No and any other result, mapping them to ignore.
                  switch (result)
                  {
                     // Cancel leaves updatemode at test, so neither branch below matches and the
                     // bTerminate check after them leaves the loop.
                     case DialogResult.Cancel:
                        bTerminate = true;
                        break;
                     case DialogResult.Yes:
                        updatemode = FormMarinePlotter.UpdateMode.replace;
                        break;
                     default:
                        updatemode = FormMarinePlotter.UpdateMode.ignore;
                        break;
                  }
               }

               if (updatemode == FormMarinePlotter.UpdateMode.ignore)
               {
                  ShowWait(true, string.Format("Skipping {0} to {1} of {2}", imgFileName, imgfilesprocessed, imgPathNames.Length));
                  imgfilesskipped++;
                  continue;
               }

               if (updatemode == UpdateMode.replace)
               {
                  try
                  {
                     File.Delete(kapFilePathName);
                  }
                  catch (Exception e)
                  {
                     ClassErrors.Write("Error0458", "FormMarinePlottter",
                        string.Format(".ConvertToKAP: COuld not replace:\r\n{0}\r\n{1}", kapFilePathName, e.Message));
                     imgfilesfailed++;
                     continue;
                  }
               }
            }

            // Checked after the existing-file handling, so a Cancel stops before any temporary
            // file or process is created.
            if (bTerminate)
            {
               break;
            }


            // create a temp-file to work with
            ShowWait(true, string.Format("Converting {0} of {1}:  {2}", imgfilesprocessed, imgPathNames.Length, imgFileName));

            // The temporary header copy sits next to the image as name.txt.
            var tmpFilePathName = string.Format("{0}\\{1}.txt", imgFilePath, imgFileName);

            // The header is read in full and the text discarded, so an unreadable header counts as
            // failed before any copy is made.
            try
            {
               var tmp = File.ReadAllText(imgPathName);
            }
            catch (Exception e)
            {
               ClassErrors.Write("Error0461", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... could not read {0}\r\n{1}",
                  imgPathName,
                  e.Message));
               imgfilesfailed++;
               continue;
            }

            try
            {
               // Overwrite is true, so a leftover name.txt from an earlier run does not block the
               // copy.
               File.Copy(imgPathName, tmpFilePathName, true);
            }
            catch (Exception e)
            {
               ClassErrors.Write("Error0462", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... could not create {0}\r\n{1}",
                  tmpFilePathName,
                  e.Message));
               imgfilesfailed++;
               continue;
            }

            // execute the program
            try
            {
               // imgkap.exe receives the image path, the temporary header and the KAP path, each
               // quoted so paths with spaces stay single arguments, followed by -n. The program is
               // named without a folder.
               var args = string.Format("\"{0}\" \"{1}\" \"{2}\" -n", imgFilePathName, tmpFilePathName, kapFilePathName);
               var psi = new ProcessStartInfo("imgkap.exe", args);
               // Hidden window and no console, so each conversion runs without a window appearing.
               psi.WindowStyle = ProcessWindowStyle.Hidden;
               psi.CreateNoWindow = true;

               Process process;
               try
               {
                  // A start failure, such as the program not being found, deletes the temporary
                  // copy and counts the file as failed; a failed delete is only logged.
                  process = Process.Start(psi);
               }
               catch (Exception e)
               {
                  ClassErrors.Write("Error0463", "FormMarinePlotter",
                     string.Format(".IMG_ConvertToKAP ... convert process failed\r\nFile: {0}\r\n{1}", imgPathName, e.Message));
                  try
                  {
                     File.Delete(tmpFilePathName);
                  }
                  catch (Exception f)
                  {
                     ClassErrors.Write("Error0464", "FormMarinePlotter",
                        string.Format(".IMG_ConvertToKAP ... could not delete the tmp-file\r\nFile: {0}\r\n{1}", tmpFilePathName, f.Message));
                  }
                  imgfilesfailed++;
                  continue;
               }

               try
               {
                  // Waits at most 300000 ms, five minutes, per file. Neither the return value of
                  // WaitForExit nor the exit code is read, so reaching the next statement counts
                  // the file as converted.
                  process.WaitForExit(300000);
               }
               catch (Exception e)
               {
                  ClassErrors.Write("Error0465", "FormMarinePlotter",
                     string.Format(".IMG_ConvertToKAP ... convert process timed out\r\nFile: {0}\r\n{1}", imgPathName, e.Message));
                  try
                  {
                     File.Delete(tmpFilePathName);
                  }
                  catch (Exception f)
                  {
                     ClassErrors.Write("Error0466", "FormMarinePlotter",
                        string.Format(".IMG_ConvertToKAP ... could not delete the tmp-file\r\nFile: {0}\r\n{1}", tmpFilePathName, f.Message));
                  }
                  imgfilesfailed++;
                  continue;
               }

               // process finished
               imgfilesconverted++;
               // The temporary copy is deleted after each run; a failed delete is logged and
               // leaves the converted count unchanged.
               try
               {
                  File.Delete(tmpFilePathName);
               }
               catch (Exception e)
               {
                  ClassErrors.Write("Error0467", "FormMarinePlotter",
                     string.Format(".IMG_ConvertToKAP ... could not delete the tmp-file\r\nFile: {0}\r\n{1}", tmpFilePathName, e.Message));
               }

               // bTerminate is checked after each conversion as well as at the top of the loop.
               if (bTerminate)
               {
                  break;
               }

               continue;
            }
            catch (Exception e)
            {
               // Catches anything the inner handlers do not, logging it and counting the file as
               // failed.
               ClassErrors.Write("Error0469", "FormMarinePlotter",
                  string.Format(".IMG_ConvertToKAP ... an un-expected error occurred\r\nFile: {0}\r\n{1}", imgPathName, e.Message));
               imgfilesfailed++;
               continue;
            }
         }

         // Only multi-file batches run FileCloseAll a second time.
         if (imgPathNames.Length > 1)
         {
            FileCloseAll();
         }

         // The summary, shown with this form as owner, is skipped when the form has been disposed.
         if (!IsDisposed)
         {
            ShowWait(true, "FINISHED the IMG to KAP conversions.");

            if (bTerminate)
            {
               // Not processed is the total minus converted and failed; skipped files are not
               // subtracted. With 10 files, 3 converted, 1 failed and 2 skipped, a stop reports 6
               // not processed, including the 2 skipped.
               var checkcount = imgPathNames.Length - (imgfilesconverted + imgfilesfailed);
               MessageBox.Show(this,
                  string.Format("Not processed {0}\r\n", checkcount) +
                  string.Format("Converted {0}\r\n", imgfilesconverted) +
                  string.Format("Skipped {0}\r\n", imgfilesskipped) +
                  string.Format("Failed {0}\r\n", imgfilesfailed),
                  "IMG to KAP conversion process terminated");
            }
            else
            {
               // Processed is the number of selected names, including any rejected during parsing.
               MessageBox.Show(this,
                  string.Format("Processed {0}\r\n", imgPathNames.Length) +
                  string.Format("Converted {0}\r\n", imgfilesconverted) +
                  string.Format("Skipped {0}\r\n", imgfilesskipped) +
                  string.Format("Failed {0}\r\n", imgfilesfailed),
                  "IMG to KAP conversion process finished");
            }

            ShowWait(false);
         }
      }
      #endregion

      /// <summary>
      /// Draws each lat/lon rectangle as a 3-pixel red outline on a new overlay bitmap and passes
      /// it to SetImage. West and North give the top-left pixel and East and South the
      /// bottom-right, so width and height are positive when East maps right of West and South
      /// below North; with West at x=100 and East at x=340 the width is 240. An exception is
      /// logged, and SetImage is then not called.
      /// </summary>
      public void DrawChartRectangles(List<ClassRectangleLatLon> rectangles)
      {
         var bm = ClassBitmaps.GetNewOverlay();
         try
         {
            using (var g = ClassDisplay.GetGraphics(bm))
            {
               foreach (var rectangle in rectangles)
               {
                  var left = GetXfromLon(rectangle.West);
                  var top = GetYfromLat(rectangle.North);
                  var right = GetXfromLon(rectangle.East);
                  var bottom = GetYfromLat(rectangle.South);
                  var width = right - left;
                  var height = bottom - top;
                  using (var pen = new Pen(Color.Red, 3))
                  {
                     g.DrawRectangle(pen, left, top, width, height);
                  }
               }
            }
            SetImage(bm, true);
         }
         catch (Exception e)
         {
            ClassErrors.Write("Error0470", "FormMarinePlotter", string.Format(".DrawChartRectangles {0}", e.Message));
         }
      }

      #region MCG Menus:DropDown
      /// <summary>
      /// Runs each time the MCG menu opens, so item states follow the current state. The master
      /// catalogue can be opened only when it exists and is not yet open, and rectangles can be
      /// drawn only once it is open.
      /// </summary>
      private void MCG_DropDownOpening(object sender, EventArgs e)
      {
         menuMcgOpenMasterCatalogue.Enabled = ClassForms.formMarinePlotter.MasterMcgChartCatalogue.Exists() &&
            !ClassForms.formMarinePlotter.MasterMcgChartCatalogue.IsOpened();

         menuMcgDrawRectangles.Enabled =
               ClassForms.formMarinePlotter.MasterMcgChartCatalogue.IsOpened();

         // Opening the menu drops any copied MCG point, as opening the coverage context menu also
         // does.
         mcgSelectedPointCopy = null;
         // Objects needs at least one loaded MCG.
         menuMcgObjects.Enabled = ClassMCG.McgList.Count > 0;

         // The Edit item names the editor's active mode. Checks run in the order boundary,
         // soundings, points, lines, areas, so the first checked button wins. With none checked,
         // it reads Edit... and is unchecked.
         if (ClassForms.formMcgEditor.buttonBoundary.Checked)
         {
            menuMcgEdit.Text = "&Edit boundary...";
            menuMcgEdit.Checked = true;
         }
         else if (ClassForms.formMcgEditor.buttonSoundings.Checked)
         {
            menuMcgEdit.Text = "&Edit soundings...";
            menuMcgEdit.Checked = true;
         }
         else if (ClassForms.formMcgEditor.buttonPoints.Checked)
         {
            menuMcgEdit.Text = "&Edit points...";
            menuMcgEdit.Checked = true;
         }
         else if (ClassForms.formMcgEditor.buttonLines.Checked)
         {
            menuMcgEdit.Text = "&Edit lines...";
            menuMcgEdit.Checked = true;
         }
         else if (ClassForms.formMcgEditor.buttonAreas.Checked)
         {
            menuMcgEdit.Text = "&Edit areas...";
            menuMcgEdit.Checked = true;
         }
         else
         {
            menuMcgEdit.Text = "&Edit...";
            menuMcgEdit.Checked = false;
         }
      }
      #endregion

      #region MCG Menu: Actions
      /// <summary>
      /// Selecting any file that is already loaded shows a message and returns before
      /// ThreadMultiFileOpenStart, so nothing from that selection is opened. Otherwise every
      /// selected path is queued in ChartPathNameList and handed over in one call.
      /// </summary>
      private void MCG_FileOpen(object sender, EventArgs e)
      {
         // The folder is reset to the registry's MCG root on every call; the file name defaults to
         // *.mcg only when empty.
         openMcgFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();

         if (string.IsNullOrWhiteSpace(openMcgFileDialog.FileName))
            openMcgFileDialog.FileName = "*.mcg";

         if (openMcgFileDialog.ShowDialog(this) == DialogResult.Cancel)
            return;

         // Cleared first, so only this selection is queued.
         ChartPathNameList.Clear();

         foreach (var pathname in openMcgFileDialog.FileNames)
         {
            var mcgdata = ClassMCG.GetMcgData(pathname);
            if (mcgdata != null)
            {
               MessageBox.Show(this, pathname, "The chart is already opened.");
               return;
            }
            ChartPathNameList.Add(pathname);
         }
         ThreadMultiFileOpenStart();
      }

      /// <summary>
      /// Brings the MCG editor forward and restores it when minimized.
      /// </summary>
      private void MCG_Editor(object sender, System.EventArgs e)
      {
         ClassForms.formMcgEditor.Activate();
         ClassForms.formMcgEditor.Show();

         if (ClassForms.formMcgEditor.WindowState == FormWindowState.Minimized)
            ClassForms.formMcgEditor.WindowState = FormWindowState.Normal;
      }

      /// <summary>
      /// Every edit mode follows one pattern: clear all selections, give the plot that mode's
      /// context menu, and disable the information picker. The other modes also request a redraw;
      /// this coverage mode does not.
      /// </summary>
      public void MCG_EditCoverage(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgCoverage;

         PlotInformationPickerDisable();
      }

      public void MCG_EditNodes(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgNode;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditChains(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgChain;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditBoundary(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgBoundary;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditSoundings(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgSoundings;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditPoints(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgPoint;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditLines(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgLine;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      public void MCG_EditAreas(object sender, System.EventArgs e)
      {
         McgSelectClear();

         plot.ContextMenuStrip = contextMcgArea;

         PlotInformationPickerDisable();

         ShouldRedraw();
      }

      /// <summary>
      /// Clears the selection and redraws but keeps the plot's current context menu; McgResetMenus
      /// is what restores the default one.
      /// </summary>
      public void MCG_EditNone(object sender, System.EventArgs e)
      {
         McgSelectClear();
         ShouldRedraw();
      }

      /// <summary>
      /// Resets every MCG selection field in one place, so each mode switch above starts with no
      /// item, chain, node or chain reference selected, and then calls ClearMouseModal.
      /// </summary>
      private void McgSelectClear()
      {
         mcgSelectedBoundaryNode = null;
         mcgSelectedSounding = null;
         mcgSelectedPoint = null;
         mcgSelectedLine = null;
         mcgSelectedArea = null;
         mcgSelectedChain = null;
         mcgSelectedNode = null;
         mcgSelectedChainNode = null;
         mcgChainReference = null;
         ClearMouseModal();
      }

      private void McgResetMenus()
      {
         plot.ContextMenuStrip = contextMenuStrip;
      }

      /// <summary>
      /// Show precedes Activate so a hidden window becomes visible and focused; a minimized one is
      /// then restored.
      /// </summary>
      private void MCG_Information(object sender, EventArgs e)
      {
         ClassForms.formChartInformation.Show();
         ClassForms.formChartInformation.Activate();

         if (ClassForms.formChartInformation.WindowState == FormWindowState.Minimized)
            ClassForms.formChartInformation.WindowState = FormWindowState.Normal;
      }

      #region MCG Menu: Options

      /// <summary>
      /// The drop-down and menu are closed and pending events pumped before the value is applied,
      /// so the menu is gone before the redraw. SelectedItem is unboxed to float, so an item stored
      /// as another type, such as a double or string, throws InvalidCastException. That exception
      /// is logged and leaves mcgTransparency unchanged.
      /// </summary>
      private void MCG_TranparencySelected(object sender, System.EventArgs e)
      {
         if (McgTransparencyComboBox.SelectedItem == null)
            return;

         McgTransparencyComboBox.DroppedDown = false;
         menuMCG.HideDropDown();
         Application.DoEvents();

         try
         {
            ClassDisplay.mcgTransparency = (float)McgTransparencyComboBox.SelectedItem;
            // A redraw is requested only when at least one MCG is loaded.
            if (ClassMCG.McgList.Count > 0)
               ShouldRedraw();
         }
         catch (Exception e1)
         {
            ClassErrors.Write("Error0449", "FormMarinePlotter",
               string.Format(".MCG_TransparencySelected ... invalid '{0}'\r\n{1}",
               McgTransparencyComboBox.SelectedItem, e1.Message));
         }
      }

      #region MCG Menu: Options: Catalogue

      public void MCG_Catalogues(object sender, System.EventArgs e)
      {
         ClassForms.formMcgCatalogue.Show();
         ClassForms.formMcgCatalogue.Activate();

         if (ClassForms.formMcgCatalogue.WindowState == FormWindowState.Minimized)
            ClassForms.formMcgCatalogue.WindowState = FormWindowState.Normal;
      }
      #endregion

      #region MCG Menu: Options: Rectangles

      private void MCG_OpenMasterCatalogue(object sender, System.EventArgs e)
      {
         ClassForms.formMarinePlotter.MasterMcgChartCatalogue.FileOpen("MCG");
      }

      private void MCG_DrawRectanglesDropDownOpening(object sender, System.EventArgs e)
      {
      }

      /// <summary>
      /// Acts only when the item is checked: it calls DrawRectanglesClear and requests a new
      /// overlay. An unchecked item does nothing here.
      /// </summary>
      private void MCG_DrawRectangles(object sender, System.EventArgs e)
      {
         if (menuMcgDrawRectangles.Checked)
         {
            DrawRectanglesClear();

            ShouldDrawNewOverlay();
         }
      }

      /// <summary>
      /// If the item is checked but its form was closed, the form is only shown again and the check
      /// stays. Otherwise the handler flips Checked itself. Turning it on calls
      /// DrawRectanglesClear, sets owner and title, shows the form, sets this item and the parent
      /// item checked again and requests a new overlay. Turning it off only hides the form.
      /// </summary>
      private void MCG_DrawRectanglesByPurpose(object sender, System.EventArgs e)
      {
         // The catalogue form is pointed at the master catalogue on every call, before either
         // branch.
         ClassForms.formMcgCatalogue.SetCatalogue(MasterMcgChartCatalogue);
         if (menuMcgDrawRectanglesByPurpose.Checked && !formMcgPurpose.Visible)
         {
            formMcgPurpose.Show(this);
            return;
         }

         menuMcgDrawRectanglesByPurpose.Checked = !menuMcgDrawRectanglesByPurpose.Checked;

         if (menuMcgDrawRectanglesByPurpose.Checked)
         {
            DrawRectanglesClear();

            formMcgPurpose.Owner = this;
            formMcgPurpose.SetTitle(ChartType.MCG);

            if (!formMcgPurpose.Visible)
            {
               formMcgPurpose.Show(this);
            }

            menuMcgDrawRectanglesByPurpose.Checked = true;
            menuMcgDrawRectangles.Checked = true;
            ShouldDrawNewOverlay();
         }
         else
         {
            formMcgPurpose.Hide();
         }
      }

      /// <summary>
      /// Same toggle pattern as the purpose handler, using the scales form; SetTitle receives this
      /// form and a null argument instead of Owner being set.
      /// </summary>
      private void MCG_DrawRectanglesByScale(object sender, System.EventArgs e)
      {
         ClassForms.formMcgCatalogue.SetCatalogue(MasterMcgChartCatalogue);
         if (menuMcgDrawRectanglesByScale.Checked && !formMcgScales.Visible)
         {
            formMcgScales.Show(this);
            return;
         }

         menuMcgDrawRectanglesByScale.Checked = !menuMcgDrawRectanglesByScale.Checked;

         if (menuMcgDrawRectanglesByScale.Checked)
         {
            DrawRectanglesClear();

            formMcgScales.SetTitle(this, ChartType.MCG, null);

            if (!formMcgScales.Visible)
            {
               formMcgScales.Show(this);
            }

            menuMcgDrawRectanglesByScale.Checked = true;
            menuMcgDrawRectangles.Checked = true;
            ShouldDrawNewOverlay();
         }
         else
         {
            formMcgScales.Hide();
         }
      }

      /// <summary>
      /// Same toggle pattern again, using the areas form.
      /// </summary>
      private void MCG_DrawRectanglesByArea(object sender, System.EventArgs e)
      {
         ClassForms.formMcgCatalogue.SetCatalogue(MasterMcgChartCatalogue);
         if (menuMcgDrawRectanglesByArea.Checked && !formMcgAreas.Visible)
         {
            formMcgAreas.Show(this);
            return;
         }

         menuMcgDrawRectanglesByArea.Checked = !menuMcgDrawRectanglesByArea.Checked;

         if (menuMcgDrawRectanglesByArea.Checked)
         {
            DrawRectanglesClear();

            formMcgAreas.SetTitle(this, ChartType.MCG, null);

            if (!formMcgAreas.Visible)
            {
               formMcgAreas.Show(this);
            }

            menuMcgDrawRectanglesByArea.Checked = true;
            menuMcgDrawRectangles.Checked = true;
            ShouldDrawNewOverlay();
         }
         else
         {
            formMcgAreas.Hide();
         }
      }

      /// <summary>
      /// Clears all rectangle drawing and requests a new overlay, whatever the menu state.
      /// </summary>
      private void MCG_DrawRectanglesStop(object sender, System.EventArgs e)
      {
         DrawRectanglesClear();
         ShouldDrawNewOverlay();
      }

      #endregion

      #endregion

      #region MCG Menu: Tools

      private void MCG_Symbols(object sender, System.EventArgs e)
      {
         ClassForms.formSymbols.Show();
         ClassForms.formSymbols.Activate();

         if (ClassForms.formSymbols.WindowState == FormWindowState.Minimized)
            ClassForms.formSymbols.WindowState = FormWindowState.Normal;
      }

      private void MCG_Objects(object sender, System.EventArgs e)
      {
         ClassForms.formObjects.Show();
         ClassForms.formObjects.Activate();

         if (ClassForms.formObjects.WindowState == FormWindowState.Minimized)
            ClassForms.formObjects.WindowState = FormWindowState.Normal;

         if (ClassForms.formObjects.WindowState == FormWindowState.Minimized)
            ClassForms.formObjects.WindowState = FormWindowState.Normal;
      }

      #endregion

      /// <summary>
      /// Edits the soundings' minimum scale for the MCG open in the editor. The dialog shows the
      /// display scale plus one, so 49999 appears as 50000, together with the current SCAMIN. Only
      /// a No result discards the edit; any other result, Cancel included, passes the entered text
      /// to SetDepthMinScale.
      /// </summary>
      private void MCG_SoundingsMinScale(object sender, System.EventArgs e)
      {
         var mcgdata = ClassForms.formMcgEditor.GetMCG();
         if (mcgdata == null) return;

         using var depthDialog = new FormDepthMinScale();
         depthDialog.labelChartScale.Text = (ClassDisplay.GetDisplayScale() + 1).ToString();
         depthDialog.textBoxValue.Text = mcgdata.Soundings.SCAMIN.ToString();
         if (depthDialog.ShowDialog() == DialogResult.No) return;

         ClassForms.formMcgEditor.SetDepthMinScale(depthDialog.textBoxValue.Text);
      }

      /// <summary>
      /// Only loaded MCG files react. The prompt adds a warning about losing edits when the data is
      /// modified. Yes closes the file and reopens it from the same path; No keeps the loaded copy.
      /// </summary>
      private void MCG_FileChanged(object sender, FileSystemEventArgs e)
      {
         if (ClassMCG.IsLoaded(e.FullPath))
         {
            var mcgdata = ClassMCG.GetMcgData(e.FullPath);

            if (mcgdata == null)
               return;

            var result = MessageBox.Show(this,
               string.Format("Do you want to reload the MCG file{0}?", mcgdata.IsModified() ? " and lose the current edits" : ""),
               "The MCG file has changed external to this program",
               MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No)
               return;

            FileClose(e.FullPath, true);
            FileOpenMCG(e.FullPath);
         }
      }

      /// <summary>
      /// A deleted loaded file is closed without asking.
      /// </summary>
      private void MCG_FileDeleted(object sender, FileSystemEventArgs e)
      {
         if (ClassMCG.IsLoaded(e.FullPath))
         {
            FileClose(e.FullPath, true);
         }
      }

      /// <summary>
      /// Both answers close the old path; only Yes opens the file under its new name.
      /// </summary>
      private void MCG_FileRenamed(object sender, RenamedEventArgs e)
      {
         if (ClassMCG.IsLoaded(e.OldFullPath))
         {
            if (ClassMCG.GetMcgData(e.OldFullPath) == null)
               return;

            var result = MessageBox.Show(this,
               "The file has been renamed!\r\n\r\nDo you want to load the new MCG file?",
               "The MCG file has changed external to this program",
               MessageBoxButtons.YesNo, MessageBoxIcon.Question);

            if (result == DialogResult.No)
            {
               FileClose(e.OldFullPath, true);
               return;
            }

            FileClose(e.OldFullPath, true);
            FileOpenMCG(e.FullPath);
         }
      }
      #endregion

      #region MCG Coverage context menu in Edit mode

      /// <summary>
      /// Every item starts disabled and stays so when the editor has no MCG. When the boundary has
      /// nodes, each side move is enabled only if the click lies beyond the boundary on that side,
      /// for example north of GetNorth, and the method returns before Move is considered.
      /// </summary>
      private void MCG_CoverageOpening(object sender, System.ComponentModel.CancelEventArgs e)
      {
         mcgSelectedPointCopy = null;

         mcgCoverageCreate.Enabled = false;
         mcgCoverageMove.Enabled = false;
         mcgCoverageMoveTop.Enabled = false;
         mcgCoverageMoveLeft.Enabled = false;
         mcgCoverageMoveBottom.Enabled = false;
         mcgCoverageMoveRight.Enabled = false;

         var thisMcg = ClassForms.formMcgEditor.GetMCG();

         if (thisMcg == null)
         {
            return;
         }

         // The right-click position in plotMouseBD is converted once; the move handlers below read
         // the same field, so the enabled items and the new edge agree.
         var Y = plotMouseBD.Y;
         var X = plotMouseBD.X;
         var lat = GetLatFromY(Y);
         var lon = GetLonFromX(X);

         if (thisMcg.Boundary.Nodes.Count > 0)
         {

            mcgCoverageMoveTop.Enabled = (lat > thisMcg.Boundary.GetNorth()) ? true : false;
            mcgCoverageMoveLeft.Enabled = (lon < thisMcg.Boundary.GetWest()) ? true : false;
            mcgCoverageMoveBottom.Enabled = (lat < thisMcg.Boundary.GetSouth()) ? true : false;
            mcgCoverageMoveRight.Enabled = (lon > thisMcg.Boundary.GetEast()) ? true : false;
            return;
         }

         // Create stays disabled on both paths; only the custom-cell item is enabled when there is
         // no boundary.
         mcgCoverageCreate.Enabled = false;
         mcgCoverageCreateCustomCell.Enabled = true;

         if (!ClassRectangles.IsValidRectangle(thisMcg.coverage, "ChkPnt35"))
         {
            return;
         }

         // Each side move is enabled when the click is on the inner side of the opposite edge.
         // With south 50 and north 51, a click at 50.5 enables both top and bottom, while a click
         // at 52 enables top only.
         mcgCoverageMove.Enabled = true;
         mcgCoverageMoveTop.Enabled = (lat > thisMcg.coverage.South) ? true : false;
         mcgCoverageMoveLeft.Enabled = (lon < thisMcg.coverage.East) ? true : false;
         mcgCoverageMoveBottom.Enabled = (lat < thisMcg.coverage.North) ? true : false;
         mcgCoverageMoveRight.Enabled = (lon > thisMcg.coverage.West) ? true : false;
      }

      /// <summary>
      /// Only flips the custom-cell check mark; nothing is created here.
      /// </summary>
      private void MCG_CreateNormalCell(object sender, System.EventArgs e)
      {
         mcgCoverageCreateCustomCell.Checked = !mcgCoverageCreateCustomCell.Checked;
      }

      /// <summary>
      /// Moves the coverage to the clicked point and keeps its size: height and width are added to
      /// the clicked latitude and longitude. A click at 50.0, 4.0 on a 0.5 by 1.0 coverage gives
      /// 50.5 and 5.0. The result is stored and also sent to the editor.
      /// </summary>
      private void MCG_CoverageMove(object sender, EventArgs e)
      {
         var thisMcg = ClassForms.formMcgEditor.GetMCG();

         if (thisMcg == null || thisMcg.coverage == null)
         {
            return;
         }

         var h = thisMcg.coverage.Height;
         var w = thisMcg.coverage.Width;

         var lat = GetLatFromY(plotMouseBD.Y);
         var lon = GetLonFromX(plotMouseBD.X);
         var north = lat + h;
         var east = lon + w;

         thisMcg.coverage = new ClassRectangleLatLon(lat, lon, north, east, "");
         ClassForms.formMcgEditor.SetCoverage(lat, lon, north, east);
         ShouldRedraw();
      }

      /// <summary>
      /// Replaces only the north edge with the clicked latitude and keeps west, south and east.
      /// Valid() decides: an accepted rectangle replaces the coverage and goes to the editor, while
      /// a rejected one leaves the coverage unchanged and its N, W, S, E values are shown.
      /// </summary>
      private void MCG_CoverageMoveTop(object sender, EventArgs e)
      {
         var thisMcg = ClassForms.formMcgEditor.GetMCG();

         if (thisMcg == null || thisMcg.coverage == null)
         {
            return;
         }

         // new north
         var north = GetLatFromY(plotMouseBD.Y);
         var west = thisMcg.coverage.West;
         var south = thisMcg.coverage.South;
         var east = thisMcg.coverage.East;

         var rectangle = new ClassRectangleLatLon(north, west, south, east, "");
         if (rectangle.Valid())
         {
            thisMcg.coverage = rectangle;
            ClassForms.formMcgEditor.SetCoverage(north, west, south, east);
            ShouldRedraw();
            return;
         }
         MessageBox.Show(this,
            string.Format("MCG_CoverageMoveTop: The new MCG coverage rectangle is invalid for ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E)",
            rectangle.North, rectangle.West, rectangle.South, rectangle.East), "Could not move the MCG coverage rectangle");
         return;
      }

      /// <summary>
      /// Same as moving the top, with the clicked longitude as the new west edge.
      /// </summary>
      private void MCG_CoverageMoveLeft(object sender, EventArgs e)
      {
         var thisMcg = ClassForms.formMcgEditor.GetMCG();

         if (thisMcg == null || thisMcg.coverage == null)
         {
            return;
         }

         // new west
         var north = thisMcg.coverage.North;
         var west = GetLonFromX(plotMouseBD.X);
         var south = thisMcg.coverage.South;
         var east = thisMcg.coverage.East;

         var rectangle = new ClassRectangleLatLon(north, west, south, east, "");
         if (rectangle.Valid())
         {
            thisMcg.coverage = rectangle;
            ClassForms.formMcgEditor.SetCoverage(north, west, south, east);
            ShouldRedraw();
            return;
         }
         MessageBox.Show(this,
            string.Format("MCG_CoverageMoveLeft: The new MCG coverage rectangle is invalid for ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E)",
            rectangle.North, rectangle.West, rectangle.South, rectangle.East), "Could not move the MCG coverage rectangle");
         return;
      }

      /// <summary>
      /// Same again, with the clicked latitude as the new south edge.
      /// </summary>
      private void MCG_CoverageMoveBottom(object sender, EventArgs e)
      {
         var thisMcg = ClassForms.formMcgEditor.GetMCG();

         if (thisMcg == null || thisMcg.coverage == null)
         {
            return;
         }

         // new south
         var north = thisMcg.coverage.North;
         var west = thisMcg.coverage.West;
         var south = GetLatFromY(plotMouseBD.Y);
         var east = thisMcg.coverage.East;
         var rectangle = new ClassRectangleLatLon(north, west, south, east, "");
         if (rectangle.Valid())
         {
            thisMcg.coverage = rectangle;
            ClassForms.formMcgEditor.SetCoverage(north, west, south, east);
            ShouldRedraw();
            return;
         }
         MessageBox.Show(this,
            string.Format("MCG_CoverageMoveBottom: The new MCG coverage rectangle is invalid for ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E)",
            rectangle.North, rectangle.West, rectangle.South, rectangle.East), "Could not move the MCG coverage rectangle");
         return;
      }

      #endregion
   }
}

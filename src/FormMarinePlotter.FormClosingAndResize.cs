/*
 * Closes, resizes and takes input for the main plotter window, and copies the bundled application
 * data on first run. Form_Closing either lets the window close at once (system or task-manager
 * shutdown, an Application.Exit call, a failed load) or runs a full shutdown. The full shutdown
 * stops background work, copies view, chart and toolbar state into formSettings, saves the
 * configuration and the four chart catalogues, closes the other open forms and calls
 * Application.Exit. The MarinePlotterClosed flag is set by the exit branches and early in the full
 * shutdown, so any later closing event passes straight through. FormResize rebuilds the drawing
 * bitmaps at the plot's client size and leaves the redraw to timerResizeRedraw.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Media;
using System.Security;
using System.Security.Cryptography;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace MarinePlotter
{
  public partial class FormMarinePlotter : System.Windows.Forms.Form
  {
    private void CreateCatalogue(Form form)
    {
      // Shows the form once, far off screen and disabled, then hides it again. Making a WinForms
      // form visible creates its window handle and child controls, so the form is ready before its
      // first real show. Disabling it keeps it from taking input or focus during that moment, and
      // the saved location is put back afterwards.
      Point location = form.Location;
      form.Location = new Point(8192, 8192);
      form.Enabled = false;
      form.Visible = true;
      form.Visible = false;
      form.Enabled = true;
      form.Location = location;
    }

    /// <summary>
    /// The first test lets a repeat closing event through without any work. This covers the second
    /// FormClosing that Application.Exit raises at the end of the full shutdown, because
    /// MarinePlotterClosed is already true by then.
    /// </summary>
    private void Form_Closing(object sender, FormClosingEventArgs e)
    {
      if (this.IsDisposed || this.MarinePlotterClosed)
      {
        e.Cancel = false;
      }
      else
      {
        try
        {
          // The host is told the window is closing before any other step, so the message is still
          // sent when a later branch skips the rest of the shutdown. A failure here is only
          // logged.
          if (this.ThisIsHost() && !this.classSingleInstanceHost.IsDisposed())
            this.classSingleInstanceHost.Write("CLOSED");
        }
        catch (Exception ex)
        {
          string Log = string.Format(".FormClosing ClassSingleInstanceHost: {0}\r\n{1}", ex.Message, ex.StackTrace);
          ClassErrors.Write("Error0429", nameof(FormMarinePlotter), Log);
        }
        // The exit branches below set MarinePlotterClosed and let the close go ahead without
        // saving anything. Shutdown and task-manager closes are logged as "Changes not saved";
        // ApplicationExitCall and bLoadFailureExit close silently.
        if (FormMarinePlotter.bSystemShutDown)
        {
          ClassErrors.Log("Error0430 FormMarinePlotter.FormClosing: System ShutDown. Changes not saved.");
          this.MarinePlotterClosed = true;
          e.Cancel = false;
        }
        else if (e.CloseReason == CloseReason.ApplicationExitCall)
        {
          this.MarinePlotterClosed = true;
          e.Cancel = false;
        }
        else if (e.CloseReason == CloseReason.WindowsShutDown)
        {
          ClassErrors.Write("Error0432", nameof(FormMarinePlotter), ".FormClosing ... CloseReason.WindowsShutDown\r\nChanges not saved.");
          this.MarinePlotterClosed = true;
          e.Cancel = false;
        }
        else if (e.CloseReason == CloseReason.TaskManagerClosing)
        {
          ClassErrors.Write("Error0433", nameof(FormMarinePlotter), ".FormClosing ... CloseReason.TaskManagerClosing (End Process!)\r\nChanges not saved.");
          this.MarinePlotterClosed = true;
          e.Cancel = false;
        }
        else if (this.bLoadFailureExit)
        {
          this.MarinePlotterClosed = true;
          e.Cancel = false;
        }
        else
        {
          // The warning appears only while bProgramStarting is set, because && short-circuits.
          // Answering No cancels the close and keeps the starting state. Answering Yes, or closing
          // after startup, runs the full shutdown below.
          if (this.bProgramStarting && MessageBox.Show(this, "The MarinePlotter has not finished initializing. Please wait.\r\n\r\nIf you shutdown the Marineplotter now, your program settings will become invalid.\r\n\r\nDo you still want to shutdown now?", "Invalid MarinePlotter Shutdown", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
          {
            this.bProgramStarting = true;
            e.Cancel = true;
          }
          else
          {
            // flag is written to BViewMarinePlotterCOPY further down. clientClosed decides whether
            // the settings-saving block at the end runs.
            bool flag = false;
            bool clientClosed = false;
            try
            {
              // Bitmaps are disposed in their own try, so a failure here is logged and the
              // shutdown still goes on.
              ClassBitmaps.DisposeBitmaps();
            }
            catch (Exception ex)
            {
              string Log = string.Format(".FormClosing ClassBitmaps.DisposeBitmaps: {0}\r\n{1}", ex.Message, ex.StackTrace);
              ClassErrors.Write("Error0428", nameof(FormMarinePlotter), Log);
            }
            try
            {
              // Background work is told to stop and MarinePlotterClosed is set before the wait
              // message and the timer stops. A closing event raised from here on then returns at
              // the first test.
              this.ShouldTerminate(true);
              this.MarinePlotterClosed = true;
              this.ShowWait(true, "MarinePlotter is shutting down  . . .", true, true);
              this.ProgressBarShow(false);
              this.ShowStopButton(false);
              this.StopTimers();
              this.GpsSimulatorStop();
              ClassInternet.WatchInternetConnection(false);
              ClassForms.formGpsClock.SaveClockSettings();
              ClassForms.formCM93toMCG.ShouldTerminate();
              ClassHelp.Close(this, "contents.htm");
              // The field is copied to a local first, so the null test and the Abort call act on
              // the same thread object.
              Thread threadCheckForUpdate = this.threadCheckForUpdate;
              if (threadCheckForUpdate != null)
                threadCheckForUpdate.Abort();
              // Each stop call has its own try, so one failing stop does not skip the others. Each
              // failure is logged under its own error number.
              try
              {
                this.TestAllChartsStop();
              }
              catch (Exception ex)
              {
                ClassErrors.Write("Error2221", nameof (FormMarinePlotter), ".Form_Closing TestAllChartsStop " + ex.Message);
              }
              try
              {
                this.ThreadFileOpenStop();
              }
              catch (Exception ex)
              {
                ClassErrors.Write("Error2222", nameof (FormMarinePlotter), ".Form_Closing ThreadFileOpenStop " + ex.Message);
              }
              try
              {
                this.RedrawStop();
              }
              catch (Exception ex)
              {
                ClassErrors.Write("Error2223", nameof (FormMarinePlotter), ".Form_Closing RedrawStop " + ex.Message);
              }
              // If a single-instance client exists, this process saves the client window
              // placement, closes the client and marks clientClosed. The settings block below is
              // then skipped. Otherwise any NCO changes are offered for saving here.
              if (this.classSingleInstanceClient.Exists())
              {
                this.SaveClientPlacement();
                this.classSingleInstanceClient.Close();
                e.Cancel = false;
                clientClosed = true;
              }
              else
              {
                try
                {
                  this.NcoShouldSave(false);
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error2224", nameof (FormMarinePlotter), ".Form_Closing NcoShouldSave " + ex.Message);
                }
              }
            }
            catch (Exception ex)
            {
              string Log = string.Format(".Form_Closing shutting down: {0}\r\n{1}", ex.Message, ex.StackTrace);
              ClassErrors.Write("Error0434", nameof(FormMarinePlotter), Log);
            }
            // Settings are copied and saved only if no client was closed above, the form is not
            // disposed and a data folder is configured. Otherwise the method goes straight on to
            // Application.Exit.
            if (!clientClosed && !this.IsDisposed && !string.IsNullOrWhiteSpace(ClassRegistry.GetMarinePlotterDataFolder()))
            {
              try
              {
                ClassTiles.AttributionsSave();
                this.ShouldSaveCoastlineSegmentsFile();
                this.formSettings.BViewMarinePlotterCOPY = flag;
                this.formSettings.CenterLat = this.MP.GetCenterLat();
                this.formSettings.CenterLon = this.MP.GetCenterLon();
                this.formSettings.PlotScale = this.MP.GetScale();
                this.formSettings.NorthArrowX = this.northArrowX;
                this.formSettings.NorthArrowY = this.northArrowY;
                this.formSettings.BScaleAisShips = this.menuAisAutoScale.Checked;
                // The vessel-follow mode is kept only when following is enabled. Centered is
                // checked before Progress, and with neither checked the mode is stored as Off.
                if (this.menuDisplayFollowingVesselEnabled.Checked)
                {
                  if (this.menuDisplayFollowingVesselCentered.Checked)
                    this.formSettings.FollowingVessel = FormMarinePlotter.FollowingVessel.Centered;
                  else if (this.menuDisplayFollowingVesselProgress.Checked)
                    this.formSettings.FollowingVessel = FormMarinePlotter.FollowingVessel.Progress;
                  else
                    this.formSettings.FollowingVessel = FormMarinePlotter.FollowingVessel.Off;
                }
                else
                  this.formSettings.FollowingVessel = FormMarinePlotter.FollowingVessel.Off;
                // The four chart lists are counted together. Example: 8 ENC and 5 MCG charts give
                // 13, which is over 10, so the user is asked whether to keep them for the next
                // start. Answering No sets the count to 0, and PriorOpenCharts is then stored as
                // null.
                int encCount = ClassENC.EncList.Count;
                int mcgCount = ClassMCG.McgList.Count;
                int rncCount = ClassRNC.RncList.Count;
                int imgCount = ClassIMG.ImgList.Count;
                int NListItems = encCount + mcgCount + rncCount + imgCount;
                if (NListItems > 10)
                {
                  // The summary lists only the chart types that have open charts, one line each,
                  // and ends with the total.
                  string chartCounts = "";
                  if (encCount > 0)
                    chartCounts = chartCounts + string.Format(" ENC {0} open charts\r\n", encCount);
                  if (mcgCount > 0)
                    chartCounts = chartCounts + string.Format(" MCG {0} open charts\r\n", mcgCount);
                  if (rncCount > 0)
                    chartCounts = chartCounts + string.Format(" RNC {0} open charts\r\n", rncCount);
                  if (imgCount > 0)
                    chartCounts = chartCounts + string.Format(" IMG {0} open charts\r\n", imgCount);
                  string summary = chartCounts + string.Format("\r\nTotal {0} open charts.", NListItems);
                  if (MessageBox.Show(this, string.Format("There are:\r\n\r\n{0}\r\n\r\n", summary) + "The program will save the chart names for when you restart the program.\r\n\r\nDo you really want to re-open these charts?", "Recent chart name list overflow", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    NListItems = 0;
                }
                if (NListItems > 0)
                {
                  // Names go into one array in a fixed order: ENC, then MCG, then RNC, then IMG.
                  // The num < NListItems test keeps every write inside the array, which was sized
                  // from the counts taken above.
                  int num = 0;
                  string[] strArray = new string[NListItems];
                  foreach (ClassEncData encData in ClassENC.EncList)
                  {
                    if (num < NListItems)
                      strArray[num++] = encData.pathname;
                  }
                  foreach (ClassMcgData mcgData in ClassMCG.McgList)
                  {
                    // Each modified MCG chart is offered for saving through the MCG editor's Save
                    // As. The modified mark is cleared whatever the answer, so the same chart is
                    // not asked about again.
                    if (mcgData.IsModified())
                    {
                      if (MessageBox.Show(this, string.Format("The {0} data has changed.\r\n\r\n", mcgData.GetChartName()) + (mcgData.FixedAttributes() ? "The program has automatically fixed some attribute errors.\r\n\r\n" : "") + "Do you want to save the changes?", "The MCG data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        ClassForms.formMcgEditor.File_SaveAs(sender, e);
                      mcgData.ClearModified();
                    }
                    if (num < NListItems)
                      strArray[num++] = mcgData.pathname;
                  }
                  foreach (ClassRncData rncData in ClassRNC.RncList)
                  {
                    string str = rncData.pathname;
                    // RNC entries are stored under a .kap name: the extension after the last dot
                    // is replaced. Example: "chart.bsb" becomes "chart.kap"; a path that holds
                    // ".kap" in any case, as "chart.KAP", is kept as it is, and so is a name with
                    // no dot.
                    if (str.ToLower().IndexOf(".kap") < 0)
                    {
                      int length = str.LastIndexOf('.');
                      if (length > -1)
                        str = str.Substring(0, length) + ".kap";
                    }
                    if (num < NListItems)
                      strArray[num++] = str;
                  }
                  foreach (ClassImgData imgData in ClassIMG.ImgList)
                  {
                    if (num < NListItems)
                      strArray[num++] = imgData.pathname;
                  }
                  this.formSettings.PriorOpenCharts = strArray;
                }
                else
                  this.formSettings.PriorOpenCharts = null;
                // The coastline loading thread is stopped before the recent charts, track and
                // route are saved.
                this.formSettings.EncTransparency = this.EncTransparencyComboBox.SelectedIndex;
                ClassForms.formCoastlineSelector.ThreadCoastlineLoadStop();
                // The data folder is checked again here. Recent charts, the track and the route
                // are written only when the folder is still set.
                if (!string.IsNullOrWhiteSpace(ClassRegistry.GetMarinePlotterDataFolder()))
                {
                  ClassForms.formRecentCharts.SaveRecentCharts();
                  ClassTrack.Save();
                  this.ShouldSaveRoute(false);
                }
                this.formSettings.Source = ClassTiles.source;
                this.formSettings.BEnableAlarmMessage = this.menuMessageDisplay.Checked;
                this.formSettings.BApplyUpdates = this.bApplyUpdates;
                // Each bar's dock side is found by testing the panels in turn. Each bar has its
                // own fallback: plotButtons defaults to Left, plotInfoBar to Top and navBar to
                // Right. The fallback is the one side its chain does not test.
                if (this.toolStripContainer.TopToolStripPanel.Controls.Contains(this.plotButtons))
                  this.formSettings.BarButtons = FormMarinePlotter.BarLocation.Top;
                else if (this.toolStripContainer.RightToolStripPanel.Controls.Contains(this.plotButtons))
                  this.formSettings.BarButtons = FormMarinePlotter.BarLocation.Right;
                else if (this.toolStripContainer.BottomToolStripPanel.Controls.Contains(this.plotButtons))
                  this.formSettings.BarButtons = FormMarinePlotter.BarLocation.Bottom;
                else
                  this.formSettings.BarButtons = FormMarinePlotter.BarLocation.Left;
                if (this.toolStripContainer.LeftToolStripPanel.Controls.Contains(this.plotInfoBar))
                  this.formSettings.BarSettings = FormMarinePlotter.BarLocation.Left;
                else if (this.toolStripContainer.RightToolStripPanel.Controls.Contains(this.plotInfoBar))
                  this.formSettings.BarSettings = FormMarinePlotter.BarLocation.Right;
                else if (this.toolStripContainer.BottomToolStripPanel.Controls.Contains(this.plotInfoBar))
                  this.formSettings.BarSettings = FormMarinePlotter.BarLocation.Bottom;
                else
                  this.formSettings.BarSettings = FormMarinePlotter.BarLocation.Top;
                this.formSettings.BarNavBackColor = this.navBar.BackColor;
                if (this.toolStripContainer.TopToolStripPanel.Controls.Contains(this.navBar))
                  this.formSettings.BarNav = FormMarinePlotter.BarLocation.Top;
                else if (this.toolStripContainer.LeftToolStripPanel.Controls.Contains(this.navBar))
                  this.formSettings.BarNav = FormMarinePlotter.BarLocation.Left;
                else if (this.toolStripContainer.BottomToolStripPanel.Controls.Contains(this.navBar))
                  this.formSettings.BarNav = FormMarinePlotter.BarLocation.Bottom;
                else
                  this.formSettings.BarNav = FormMarinePlotter.BarLocation.Right;
                this.formSettings.BViewVMG = this.viewVMG.Checked;
                // The cast assumes the brightness box's selected item is a string; a null
                // selection stores null.
                this.formSettings.Brightness = (string) this.plotBrightness.SelectedItem;
                this.formSettings.BDrawCoastline = this.viewCoastline.Checked;
                this.formSettings.BDrawWorldRectangle = this.viewWorldRectangle.Checked;
                this.formSettings.CoordinateDisplayTextFormat = ClassCoordinateDisplay.coordinateDisplayTextFormat;
                this.formSettings.DistanceUnits = this.plotDistanceUnits.SelectedIndex;
                this.formSettings.BDrawImgText = ClassDisplay.bDrawImgText;
                this.formSettings.BDrawRncText = ClassDisplay.bDrawRncText;
                this.formSettings.RouteFile = ClassRoute.FileName;
                this.formSettings.BDrawWaypoints = this.menuViewWaypoints.Checked;
                this.formSettings.BImgClipRegion = this.menuImgClipRegion.Checked;
                this.formSettings.BImgRasterize = this.menuImgRasterize.Checked;
                this.formSettings.BRncClipRegion = this.menuRncClipRegion.Checked;
                this.formSettings.BRncRasterize = this.menuRncRasterize.Checked;
                this.formSettings.BImgDrawClippingPolygon = this.menuImgDrawRegion.Checked;
                this.formSettings.BRncDrawClippingPolygon = this.menuRncDrawRegion.Checked;
                this.formSettings.ImgTransparency = this.ImgTransparencyComboBox.SelectedIndex;
                this.formSettings.TileTransparency = this.menuBasicTileTransparency.SelectedIndex;
                this.formSettings.NciTileTransparency = this.menuNciTileTransparency.SelectedIndex;
                this.formSettings.NcoTransparency = this.menuNcoTransparency.SelectedIndex;
                this.formSettings.NcvTileTransparency = this.menuNcvTileTransparency.SelectedIndex;
                this.formSettings.RncTransparency = this.RncTransparencyComboBox.SelectedIndex;
                this.formSettings.McgTransparency = this.McgTransparencyComboBox.SelectedIndex;
                this.formSettings.BDrawTileLocations = this.menuTilesDrawLocationsEnabled.Checked;
                this.formSettings.TileMatrixColor = this.tileMatrixColorDialog.Color;
                this.formSettings.BTileNotFoundBasic = this.showTileNotFoundBasic.Checked;
                this.formSettings.BTileNotFoundNCI = this.showTileNotFoundNCI.Checked;
                this.formSettings.BTileNotFoundNCV = this.showTileNotFoundNCV.Checked;
                this.formSettings.BNcoDrawSoundings = this.tilesNcoDrawSoundings.Checked;
                this.formSettings.BNcoDraw = this.tilesNcoDraw.Checked;
              }
              catch (Exception ex)
              {
                string Log = string.Format(".Form_Closing save form settings: {0}\r\n{1}", ex.Message, ex.StackTrace);
                ClassErrors.Write("Error0435", nameof(FormMarinePlotter), Log);
              }
              try
              {
                // The configuration is written first, before the other forms are closed and files
                // are released.
                ClassRegistry.SetConfiguration();
                if (this.ThisIsHost())
                  this.classSingleInstanceHost.Close();
                // ToList takes a copy of Application.OpenForms before the loop. Closing a form
                // removes it from that collection, and enumerating the live collection would then
                // fail. This form is skipped, and one form failing to close does not stop the
                // others.
                foreach (Form openForm in Application.OpenForms.Cast<Form>().ToList())
                {
                  if (openForm != this)
                  {
                    try
                    {
                      if (openForm != null && !openForm.IsDisposed)
                        openForm.Close();
                    }
                    catch (Exception ex)
                    {
                      ClassErrors.Write("Error2201", nameof (FormMarinePlotter), ".Form_Closing: " + ex.Message);
                    }
                  }
                }
                try
                {
                  ClassForms.Close();
                }
                catch (Exception ex)
                {
                  ClassErrors.Write("Error2202", nameof (FormMarinePlotter), ".Form_Closing: ClassForms.Close: " + ex.Message);
                }
                try
                {
                  // Open chart files are closed before SaveFormSettings runs and before the
                  // catalogues are written.
                  this.FileCloseAll();
                }
                catch (Exception ex)
                {
                  string Log = string.Format(".Form_Closing FileSave: {0}\r\n{1}", ex.Message, ex.StackTrace);
                  ClassErrors.Write("Error0436", nameof(FormMarinePlotter), Log);
                }
                SaveFormSettings();
                try
                {
                  // Each catalogue is saved in its own try under its own error number. A failed
                  // ENC save still lets the MCG, RNC and IMG catalogues be written.
                  this.MasterEncChartCatalogue.FileSave("ENC");
                }
                catch (Exception ex)
                {
                  string Log = string.Format("Form_Closing @ ClassCatalogues.FileSave: {0}", ex.Message);
                  ClassErrors.Write("Error0437", nameof(FormMarinePlotter), Log);
                }
                try
                {
                  this.MasterMcgChartCatalogue.FileSave("MCG");
                }
                catch (Exception ex)
                {
                  string Log = string.Format("Form_Closing @ ClassCatalogues.FileSave: {0}", ex.Message);
                  ClassErrors.Write("Error0438", nameof(FormMarinePlotter), Log);
                }
                try
                {
                  this.MasterRncChartCatalogue.FileSave("RNC");
                }
                catch (Exception ex)
                {
                  string Log = string.Format("Form_Closing @ ClassCatalogues.FileSave: {0}", ex.Message);
                  ClassErrors.Write("Error0439", nameof(FormMarinePlotter), Log);
                }
                try
                {
                  this.MasterImgChartCatalogue.FileSave("IMG");
                }
                catch (Exception ex)
                {
                  string Log = string.Format("Form_Closing @ ClassCatalogues.FileSave: {0}", ex.Message);
                  ClassErrors.Write("Error0440", nameof(FormMarinePlotter), Log);
                }
                if (this.bBackupSettings)
                {
                  // The window is shown again before the message box. The failed backup is then
                  // reported with a visible owner window, which may already have been hidden
                  // during shutdown.
                  try
                  {
                    ClassForms.BackupSettings();
                  }
                  catch (Exception ex)
                  {
                    this.Show();
                    MessageBox.Show(this, ex.Message, "Could not create a backup configuration file.");
                  }
                }
              }
              catch (Exception ex)
              {
                string Log = string.Format(".Form_Closing save settings: {0}", ex.Message);
                ClassErrors.Write("Error0441", nameof(FormMarinePlotter), Log);
              }
            }
            try
            {
              // Application.Exit raises FormClosing again for the open forms. This form returns at
              // once, because MarinePlotterClosed is already set.
              Application.Exit();
            }
            catch (Exception ex)
            {
              string Log = string.Format(".Form_Closing: Application.Exit {0}", ex.Message);
              ClassErrors.Write("Error0442", nameof(FormMarinePlotter), Log);
            }
            e.Cancel = false;
          }
        }
      }
    }

    /// <summary>
    /// Handler for a close command. It only calls Close, which runs Form_Closing, and any exception
    /// is logged as Error0443.
    /// </summary>
    private void Form_Close(object sender, EventArgs e)
    {
      try
      {
        this.Close();
      }
      catch (Exception ex)
      {
        string Log = string.Format(".FormClose: {0}\r\n{1}", ex.Message, ex.StackTrace);
        ClassErrors.Write("Error0443", nameof(FormMarinePlotter), Log);
      }
    }

    /// <summary>
    /// Stops all eleven timers the form uses, so none of their handlers fire while the form is
    /// being torn down.
    /// </summary>
    private void StopTimers()
    {
      this.timerAlarmSilence.Stop();
      this.timerErrorCheck.Stop();
      this.timerGpsAlarmCheck.Stop();
      this.timerResizeRedraw.Stop();
      this.timerRouteData.Stop();
      this.timerShouldBuild.Stop();
      this.timerShouldDrawAisGps.Stop();
      this.timerShouldRedraw.Stop();
      this.timerStartGpsAis.Stop();
      this.timerToolButtonsEnable.Stop();
      this.timerPaint.Stop();
    }

    /// <summary>
    /// Returns true at once if the application data folder already exists. Otherwise the source is
    /// the "Application Data" folder beside the executable. For example, D:\Plotter\Plotter.exe
    /// gives D:\Plotter\Application Data. A missing separator or a missing source folder is
    /// reported to the user and to AppCenter, and false is returned.
    /// </summary>
    public bool CopyApplicationData()
    {
      if (this.ApplicationDataExists())
        return true;
      string executablePath = Application.ExecutablePath;
      int num = executablePath.LastIndexOf(Path.DirectorySeparatorChar);
      if (num < 0)
      {
        MessageBox.Show(this, string.Format("Invalid executable path: {0}", executablePath), "Could not create the shared 'Application Data' folder");
        Crashes.TrackError(new Exception("Error2201 CopyApplicationData: Invalid path '" + executablePath + "'"));
        return false;
      }
      string path = executablePath.Substring(0, num) + "\\Application Data";
      if (!Directory.Exists(path))
      {
        MessageBox.Show(this, string.Format("Could not find the source folder:\r\n{0}", path), "Could not create the shared 'Application Data' folder");
        Crashes.TrackError(new Exception("Error2202 CopyApplicationData: Could not find '" + path + "'"));
        return false;
      }
      string applicationDataFolder = this.GetApplicationDataFolder();
      return Directory.Exists(applicationDataFolder) || this.CopyApplicationData(path, applicationDataFolder);
    }

    /// <summary>
    /// Copies srcFolder into dstFolder, creating dstFolder first if needed. Top-level files are
    /// copied before subfolders, and each subfolder is handled by a recursive call. The first
    /// failed create or copy shows a message, is reported to AppCenter and returns false. Files
    /// copied before the failure stay where they are.
    /// </summary>
    private bool CopyApplicationData(string srcFolder, string dstFolder)
    {
      if (!Directory.Exists(dstFolder))
      {
        try
        {
          Directory.CreateDirectory(dstFolder);
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", dstFolder, ex.Message), "Could not create the shared 'Application Data' folder");
          Crashes.TrackError(new Exception("Error2203 CopyApplicationData: Could not create '" + srcFolder + "' " + ex.Message));
          return false;
        }
      }
      foreach (string enumerateFile in Directory.EnumerateFiles(srcFolder, "*.*", SearchOption.TopDirectoryOnly))
      {
        int num1 = enumerateFile.LastIndexOf(Path.DirectorySeparatorChar);
        if (num1 > -1)
        {
          // The name after the last separator is joined onto the destination. Example:
          // "src\charts.dat" becomes "dst\charts.dat". File.Copy without overwrite throws if that
          // file already exists, and that ends the copy with false.
          string str1 = enumerateFile.Substring(num1 + 1);
          string str2 = string.Format("{0}\\{1}", dstFolder, str1);
          try
          {
            File.Copy(enumerateFile, str2);
          }
          catch (Exception ex)
          {
            MessageBox.Show(this, string.Format("from:\r\n{0}\r\n\r\nTo{1}\r\n\r\n{2}", enumerateFile, str2, ex.Message), "Could not copy the file to the folder");
            Crashes.TrackError(new Exception("Error2204 CopyApplicationData: Could not copy '" + srcFolder + "' to '" + str2 + "' " + ex.Message));
            return false;
          }
        }
      }
      // Subfolders are copied depth first. A false result from any level is passed straight up and
      // stops the rest of the copy.
      foreach (string enumerateDirectory in Directory.EnumerateDirectories(srcFolder, "*", SearchOption.TopDirectoryOnly))
      {
        int num3 = enumerateDirectory.LastIndexOf(Path.DirectorySeparatorChar);
        if (num3 > -1)
        {
          string str = enumerateDirectory.Substring(num3 + 1);
          string dstFolder1 = string.Format("{0}\\{1}", dstFolder, str);
          if (!this.CopyApplicationData(enumerateDirectory, dstFolder1))
            return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Only checks that the folder exists, not what it contains.
    /// </summary>
    private bool ApplicationDataExists() => Directory.Exists(this.GetApplicationDataFolder());

    /// <summary>
    /// The data is copied to the same folder that ClassFolders checks and reads from.
    /// </summary>
    private string GetApplicationDataFolder() => ClassFolders.GetMarinePlotterApplicationDataFolder();

    /// <summary>
    /// The Resize handler hands all work to FormResize.
    /// </summary>
    private void Form_Resize(object sender, EventArgs e) => this.FormResize();

    private void FormResize()
    {
      // A resize that arrives while the plot is missing is ignored; one that arrives while a redraw
      // is running (which draws on the bitmaps) is made when the redraw ends.
      if (this.plot == null)
        return;
      if (this.bRedrawing)
      {
        this.bResizeAfterRedraw = true;
        return;
      }
      // bResizing is set and queued paint requests are dropped before any bitmap is replaced. The
      // success path and every abandoned or failed path set bResizing back to false.
      this.bResizing = true;
      this.paintQueue.Clear();
      bool resizeAbandoned = false;
      try
      {
        this.menuFile.Enabled = false;
        this.ShouldTerminate(true);
        if (this.Tracing())
        {
          this.ButtonStop();
          MessageBox.Show(this, "You are trying to resize window during a trace.\r\n\r\nTrace terminated.", "Could not resize the window.", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        // The red refresh colour marks a resize in progress. The abandoned path and the exception
        // path set it back to the control colour; the success path leaves it red.
        this.SetRefreshBackColor(Color.Red);
        if (this.timerShouldBuild != null)
          this.timerShouldBuild.Tag = null;
        try
        {
          this.ZoomStackClear();
        }
        catch (Exception ex)
        {
          string Log = string.Format(".FormResize ... ZoomStackClear, {0}\r\n{1}", ex.Message, ex.StackTrace);
          ClassErrors.Write("Error0444", nameof(FormMarinePlotter), Log);
        }
        // Minimizing only records the state. The first resize after a restore clears that mark,
        // lets work resume with ShouldTerminate(false) and builds no new bitmaps. Both cases go to
        // the abandoned path.
        if (this.WindowState == FormWindowState.Minimized)
        {
          this.bWindowStateMinimized = true;
          resizeAbandoned = true;
        }
        else if (this.bWindowStateMinimized)
        {
          this.bWindowStateMinimized = false;
          this.ShouldTerminate(false);
          resizeAbandoned = true;
        }
        else
        {
          this.priorWindowState = this.WindowState;
          try
          {
            // A zero window or plot size cannot hold a bitmap. The image is cleared, any error
            // from that is ignored, and the resize is given up.
            if (this.Size.Width == 0 || this.Size.Height == 0 || (this.plot.ClientRectangle.Width == 0 || this.plot.ClientRectangle.Height == 0))
            {
              ClassErrors.Write("Error0445", nameof(FormMarinePlotter), ".Form_Resize ... invalid window size.");
              try
              {
                this.SetImage(null, true);
              }
              catch (Exception)
              {
              }
              resizeAbandoned = true;
            }
          }
          catch (Exception ex)
          {
            string Log = string.Format(".FormResize ... plot window, {0}\r\n{1}", ex.Message, ex.StackTrace);
            ClassErrors.Write("Error0446", nameof(FormMarinePlotter), Log);
          }
          if (!resizeAbandoned)
          {
            this.plotButtonZoomClear.Enabled = false;
            this.plotButtonZoomPop.Enabled = false;
            // W and H are the bitmap size used for drawing. A rotated plot needs a square as wide
            // as the view's diagonal, so any rotation still fills the view. Example: 800x600 gives
            // ceil(sqrt(640000+360000)) = 1000, so the bitmap is 1000x1000.
            this.W = this.plot.ClientRectangle.Width;
            this.H = this.plot.ClientRectangle.Height;
            if (this.selectedPlotOrientation > 0)
            {
              int num2 = (int) Math.Ceiling(Math.Sqrt(this.W * this.W + this.H * this.H));
              this.W = num2;
              this.H = num2;
            }
            // A null result means the bitmaps could not be made at this size. The image is cleared
            // and the resize is given up.
            if (ClassBitmaps.CreateBitmaps(this.W, this.H) == null)
            {
              try
              {
                this.SetImage(null, true);
              }
              catch (Exception ex)
              {
                Crashes.TrackError(ex);
              }
              resizeAbandoned = true;
            }
            else
            {
              // Mouse modes are cleared only after startup, and any error from that is ignored.
              if (!this.bProgramStarting)
              {
                try
                {
                  this.ClearMouseModal();
                }
                catch (Exception)
                {
                }
              }
              // Cached tile draws, the label size limit, the follow-vessel rectangle and the north
              // arrow all depend on the old size, so they are reset before the resize timer
              // starts.
              ClassTiles.TileDrawDictionaryClearAll();
              this.labelData.MaximumSize = new Size(0, 0);
              this.FollowVesselRectangleSet();
              this.SetNorthArrowPosition();
              this.ShouldTerminate(false);
              this.bResizing = false;
              this.timerResizeRedraw.Start();
              this.menuFile.Enabled = true;
            }
          }
        }
      }
      catch (Exception ex)
      {
        // Any exception in the steps above is logged. The refresh colour, File menu and resize
        // flag are then restored, but ShouldTerminate is not reset on this path.
        string Log = string.Format(".FormResize ... {0}\r\n{1}", ex.Message, ex.StackTrace);
        ClassErrors.Write("Error0447", nameof(FormMarinePlotter), Log);
        this.SetRefreshBackColor(SystemColors.Control);
        this.menuFile.Enabled = true;
        this.bResizing = false;
        return;
      }
      // Common end of the abandoned cases: the window stays as it was and normal work resumes
      // without a new redraw.
      if (resizeAbandoned)
      {
        this.SetRefreshBackColor(SystemColors.Control);
        this.menuFile.Enabled = true;
        this.ShouldTerminate(false);
        this.bResizing = false;
      }
    }

    private void Form_DragEnter(object sender, DragEventArgs e)
    {
      // Only a file drop is accepted, shown as a copy. Any other data leaves the effect unchanged
      // and the drop is refused.
      if (!e.Data.GetDataPresent("FileDrop"))
        return;
      e.Effect = DragDropEffects.Copy;
    }

    private void Form_DragDrop(object sender, DragEventArgs e)
    {
      // Keeps only dropped files with a known chart or image extension, compared in lower case.
      // The multi-file open thread starts even if none of the files matched.
      if (((string[]) e.Data.GetData(DataFormats.FileDrop)).Count<string>() == 0)
        return;
      this.ChartPathNameList.Clear();
      foreach (string str in (string[]) e.Data.GetData(DataFormats.FileDrop))
      {
        string lower = Path.GetExtension(str).ToLowerInvariant();
        if (lower == ".000" || lower == ".mcg" || lower == ".kap" || lower == ".bmp" || lower == ".gif" || lower == ".jpg" || lower == ".jpeg" || lower == ".png" || lower == ".tif" || lower == ".tiff")
          this.ChartPathNameList.Add(str);
      }
      this.ThreadMultiFileOpenStart();
    }

    /// <summary>
    /// Walks the control tree depth first and collects the visible tab-stop buttons, menu strips
    /// and tool strips. Contains prevents a control from being added twice across calls. The walk
    /// goes into a control's children whether or not that control was collected.
    /// </summary>
    private void GetAllChildControls(Control control)
    {
      foreach (Control control1 in control.Controls)
      {
        if (control1.TabStop && control1.Visible && !this.allControls.Contains(control1) && (control1 is Button || control1 is MenuStrip || control1 is ToolStrip))
          this.allControls.Add(control1);
        if (control1.HasChildren)
          this.GetAllChildControls(control1);
      }
    }

    private void Form_KeyDown(object sender, KeyEventArgs e)
    {
      // U undoes the last point added in the current NCO drawing mode. The undo changes the shape,
      // so a redraw is requested and the area or line points are drawn again.
      if (e.KeyCode == Keys.U && this.NCO.NcoMode == NCOMODE.AddArea)
      {
        this.NCO.AreaCoordinatesAppendUndo();
        this.ShouldRedraw();
        this.NcoAreaCoordinatesDraw();
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.U && this.NCO.NcoMode == NCOMODE.AddLine)
      {
        this.NCO.LineCoordinatesAppendUndo();
        this.ShouldRedraw();
        this.NcoLineCoordinatesDraw();
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.U && this.NCO.NcoMode == NCOMODE.EditLinePointAppend)
      {
        // UndoAppend returns false when nothing was undone. Bounds and the modified mark change
        // only when a point was really removed, but the key counts as handled either way.
        if (this.ncoSelectedLine != null && this.ncoSelectedLine.UndoAppend())
        {
          this.ncoSelectedLine.Bounds = this.NCO.GetBounds(this.ncoSelectedLine.Coordinates);
          this.NCO.Modified = true;
          this.ShouldRedraw();
        }
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.U && this.NCO.NcoMode == NCOMODE.EditLinePointInsert)
      {
        if (this.ncoSelectedLine != null && this.ncoSelectedLinePoint != null)
        {
          // UndoInsert returns the point that becomes selected, so the selection follows the undo.
          this.ncoSelectedLinePoint = this.ncoSelectedLine.UndoInsert(this.ncoSelectedLinePoint);
          this.ncoSelectedLine.Bounds = this.NCO.GetBounds(this.ncoSelectedLine.Coordinates);
          this.NCO.Modified = true;
          this.ShouldRedraw();
        }
        e.Handled = true;
      }
      else if (e.KeyCode == Keys.Escape)
      {
        if (this.EditAisSimulatorVesselRouteEnabled)
        {
          this.EditAisSimulatorVesselRouteEnabled = false;
          FormAisSimulatorEditor editor = ClassForms.formAisSimulator.GetEditor();
          if (editor != null)
            editor.Uncheck();
          this.ShouldDrawNewOverlay();
          e.Handled = true;
        }
        else if (this.plotButtonZR.Checked)
        {
          this.bZoomIn = false;
          this.plotMouseDown = false;
          this.ShouldDrawNewOverlay();
          e.Handled = true;
        }
        else if (this.NCO.NcoMode == NCOMODE.AddArea)
        {
          FormMarinePlotter.NcoAreaFinished();
          e.Handled = true;
        }
        else if (this.NCO.NcoMode == NCOMODE.AddLine)
        {
          FormMarinePlotter.NcoLineFinished();
          e.Handled = true;
        }
        else if (this.NCO.NcoMode == NCOMODE.EditLinePointAppend)
        {
          // Leaving line-point editing recomputes the selected line's bounds before the selection
          // is dropped.
          ClassNcoLine selectedLine = this.ncoSelectedLine;
          if (selectedLine != null)
            selectedLine.UpdateBound();
          this.ncoSelectedLine = null;
          e.Handled = true;
        }
        else if (this.NCO.NcoMode == NCOMODE.EditLinePointInsert)
        {
          ClassNcoLine selectedLine = this.ncoSelectedLine;
          if (selectedLine != null)
            selectedLine.UpdateBound();
          this.ncoSelectedLine = null;
          e.Handled = true;
        }
        else
        {
          if (!this.plotButtonX.Enabled)
            return;
          this.ClearMouseModal();
          e.Handled = true;
          this.ShowWait(false, "", true, true);
          this.ShouldRedraw();
        }
      }
      else
      {
        // Shift+E opens the error log, but only while the errors button is enabled. Other keys,
        // including U outside the NCO modes above, are left unhandled.
        if (!e.Shift || e.KeyCode != Keys.E || !this.plotButtonErrors.Enabled)
          return;
        this.View_ErrorLog(sender, e);
      }
    }
  }
}

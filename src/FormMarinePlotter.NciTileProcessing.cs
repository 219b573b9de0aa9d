using Ionic.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace MarinePlotter
{
  public partial class FormMarinePlotter : Form
  {

    public void SelectMasterChartRectangle(ChartType chartType, string path)
    {
      ClassCatalogues catalogues;
      switch (chartType)
      {
        case ChartType.ENC:
          catalogues = MasterEncChartCatalogue;
          break;

        case ChartType.MCG:
          catalogues = MasterMcgChartCatalogue;
          break;

        case ChartType.RNC:
          catalogues = MasterRncChartCatalogue;
          break;

        case ChartType.IMG:
          catalogues = MasterImgChartCatalogue;
          break;

        // For an unknown chart type the selection is cleared.
        default:
          SetSelectedChartRectangle(null);
          return;
      }
      // Only the first catalogue entry with a matching path is selected; with no match the current
      // selection stays as it is.
      foreach (string key in catalogues.Items.Keys)
      {
        ClassCatalogueData cat = catalogues.Items[key];
        if (cat.ChartPath == path)
        {
          ClassRectangleLatLon r = new ClassRectangleLatLon(cat.LatN, cat.LonW, cat.LatS, cat.LonE, cat.ChartPath);
          SetSelectedChartRectangle(r);
          break;
        }
      }
    }

    private bool ValidLatLon(double lat, double lon)
    {
      // NaN.Equals(NaN) is true for Double.Equals, so these checks do reject NaN, unlike ==.
      if (lat.Equals(double.NaN))
        return false;
      if (lon.Equals(double.NaN))
        return false;
      // The range bounds are inclusive: -90, 90, -180 and 180 are valid.
      if (lat < -90.0 || 90.0 < lat)
        return false;
      if (lon < -180.0 || 180.0 < lon)
        return false;
      return true;
    }

    private string GetBrightnessMode()
    {
      // A call from a non-UI thread is marshalled to the UI thread to read the combo box.
      if (plotInfoBar.InvokeRequired)
      {
        GetBrightnessModeDelegate d = GetBrightnessMode;
        return (string)Invoke(d);
      }
      else
        return (string)plotBrightness.SelectedItem;
    }

    public void NavBarRouteData(bool visible)
    {
      if (visible)
      {
        navBarRouteSeparator.Visible = true;
        navBarRoute.Visible = true;
        navBarRouteDTG.Visible = true;
        navBarRouteTTG.Visible = true;
        navBarRouteETAD.Visible = true;
        navBarRouteETAT.Visible = true;
        Timer_RouteData(null, null);
      }
      else
      {
        navBarRouteSeparator.Visible = false;
        navBarRoute.Visible = false;
        navBarRouteDTG.Visible = false;
        navBarRouteTTG.Visible = false;
        navBarRouteETAD.Visible = false;
        navBarRouteETAT.Visible = false;
      }
    }

    /// <summary>
    /// Detect the presence of a copy of This process running.
    /// </summary>
    /// <returns></returns>
    bool MarinePlotterCopyExists()
    {
      bool bExists = false;

      //Check current processes using process name ...
      System.Diagnostics.Process[] processCollection = System.Diagnostics.Process.GetProcessesByName("MarinePlotter");
      System.Diagnostics.Process c = System.Diagnostics.Process.GetCurrentProcess();
      foreach (System.Diagnostics.Process p in processCollection)
      {
        // The current process is skipped so a running instance does not find itself.
        if (p != c)
        {
          if (p.MainWindowTitle == "MarinePlotter COPY")
          {
            bExists = true;
            break;
          }
        }
      }
      //only inspect all processes if needed ...
      if (!bExists)
      {
        foreach (System.Diagnostics.Process p in System.Diagnostics.Process.GetProcesses())
        {
          if (p != c)
          {
            if (p.ProcessName.Contains("MarinePlotter COPY"))
            {
              bExists = true;
              break;
            }
            if (p.MainWindowTitle == "MarinePlotter COPY")
            {
              bExists = true;
              break;
            }
          }
        }
      }

      return bExists;
    }


    void OpenImageAligner()
    {

      // An IMG count above one is caught here with the other chart types; the check below then
      // handles zero IMGs.
      if (ClassENC.EncList.Count > 0 ||
        ClassMCG.McgList.Count > 0 ||
        ClassRNC.RncList.Count > 0 ||
        ClassIMG.ImgList.Count > 1)
      {
        int count = ClassENC.EncList.Count + ClassMCG.McgList.Count + ClassRNC.RncList.Count + ClassIMG.ImgList.Count;
        string cap = String.Format("The are '{0}' open chart files.\r\n\r\n", count);
        cap = cap + "Please close all open files.\r\n\r\nTo align a chart, open only one IMG file.";

        MessageBox.Show(this, cap, "Could not open the IMG aligner.");
        return;
      }

      if (ClassIMG.ImgList.Count != 1)
      {
        MessageBox.Show(this, "Could not find an open IMG chart to align.", "Could not open the IMG aligner.");
        return;
      }

      if (formImgAligner == null)
      {
        formImgAligner = new FormImgAlignWnd();
        formImgAligner.Owner = this; // prevents the window being shown behind the form MarinePlotter.cs
      }

      ClassImgData img = ClassIMG.ImgList[0];
      // The chart is hidden while aligning and shown again only when the loop ends.
      img.visible = false;
      ShouldRedraw();
      formImgAligner.SetData(img);
      formImgAligner.Opacity = 0.6;
      formImgAligner.Show(this);
      formImgAligner.Activate();

      // The aligner is shown modelessly, but this loop blocks the caller until it is hidden or
      // bTerminate is set, polling four times a second while DoEvents keeps the UI responsive.
      while (!bTerminate && formImgAligner.Visible)
      {
        Application.DoEvents();
        System.Threading.Thread.Sleep(250);
      }
      img.visible = true;
      ShouldRedraw();
    }

    void ConfigureMenus()
    {
      // Object queries are shown when any of ENC, MCG or NCV tiles is licensed.
      queryObjects.Visible = (ClassConfiguration.bENC || ClassConfiguration.bMCG || ClassConfiguration.bTilesNCV);
      if (!ClassConfiguration.bENC)
        menuENC.Visible = false;

      if (!ClassConfiguration.bRNC)
        menuRNC.Visible = false;

      if (!ClassConfiguration.bMCG)
        menuMCG.Visible = false;

      if (!ClassConfiguration.bIMG)
        menuIMG.Visible = false;

      if (!ClassConfiguration.bTiles)
        menuTiles.Visible = false;


      if (!ClassConfiguration.bTilesBasic)
      {
        menuBasicTiles.Visible = false;
        menuBasicTilesSeparator.Visible = false;
      }

      if (!ClassConfiguration.bTilesNCV)
      {
        menuNcvTiles.Visible = false;
        menuNcvTilesSeparator.Visible = false;
      }

      if (!ClassConfiguration.bTilesNCO)
      {
        menuNcoTiles.Visible = false;
        menuNcoTilesSeparator.Visible = false;
      }

      if (!ClassConfiguration.bTilesNCI)
      {
        menuNciTiles.Visible = false;
        menuNciTilesSeparator.Visible = false;
      }

      if (!ClassConfiguration.bAIS)
        menuAIS.Visible = false;

      if (!ClassConfiguration.bGPS)
        menuGPS.Visible = false;

      if (!ClassConfiguration.bRoutes)
        menuRoute.Visible = false;

      if (!ClassConfiguration.bWaypoints)
        menuWaypoints.Visible = false;

      if (!ClassConfiguration.bXyzSoundings)
      {
        menuXtoolsXyzSoundingsSeparator.Visible = false;
        menuXtoolsXyzSoundings.Visible = false;
      }

      // The chart file items are shown when any chart type is licensed, and hidden together
      // otherwise.
      viewOpenCharts.Visible =
        fileChartSeparator.Visible =
        fileCloseAllCharts.Visible =
        fileCloseCharts.Visible =
        fileRecent.Visible =
        (ClassConfiguration.bENC || ClassConfiguration.bRNC || ClassConfiguration.bMCG || ClassConfiguration.bIMG);
    }

    /// <summary>
    /// Terminate an overlay tile draw if a "worker" thread is running. 
    /// Then assume definitively that the button is not busy.
    /// </summary>
    void ShouldPan()
    {
      // busyButton serialises mode changes between the pan and zoom-rectangle buttons.
      lock (busyButton)
      {
        bool bZR = plotButtonZR.Checked;
        ShouldTerminate(false);
        ClearMouseModal();
        if (bplotButtonHPChecked)
        {
          plotButtonX.Enabled = true;
          plotButtonHP.Checked = true;
          plotButtonHP.Image = bitmapImageHandOn;
        }
        else
        {
          plotButtonHP.Image = bitmapImageHandOff;
          //we were in ZR mode. Prevent mode change
          if (bZR)
          {
            plotButtonX.Enabled = true;
            plotButtonZR.Checked = true;
            plotButtonZR.Image = bitmapImageZrOn;
            ClassForms.formTileCacheManager.buttonUseRectangle.Checked = false;
            ClassTiles.DownloadRectangle = null;
          }
        }
      }
    }

    /// <summary>
    /// Called by FormAisSimulator.cs 
    /// Invokes the form to define a data latitude and longitude.
    /// </summary>
    /// <param name="data"></param>
    public void GetAisSimulatorLatLon(ClassAisVesselData data)
    {
      aisSimulatorObject = data;
      bAisSimulatorLatLon = true;
      // This blocks until bAisSimulatorLatLon is cleared elsewhere; the lat and lon are then read
      // back from aisSimulatorObject.
      while (bAisSimulatorLatLon)
      {
        // timeModified keeps being refreshed during the wait.
        data.timeModified = DateTime.UtcNow;
        Application.DoEvents();
        System.Threading.Thread.Sleep(100);
      }
      //get the lat lon
      data.lat = aisSimulatorObject.lat;
      data.lon = aisSimulatorObject.lon;
      data.route.Initialize(data, false);
      //release the object used for Lat and Lon
      aisSimulatorObject = null;
      ClassAIS.AddVesselData(data.mmsi, data.lat, data.lon);
      ClassAIS.AddVesselData(data.mmsi, "", data.name, data.type);
      //tell the user in case it is not visible.
      if (!ClassAIS.Exists(data.mmsi))
      {
        string s = String.Format("AIS mmsi = {0}\r\n\r\nIf the object is not visible,\r\ncheck the AIS menu scan range.", data.mmsi);
        MessageBox.Show(this, s, "Verify AIS Simulator object location");
      }
    }

    public void EditAisSimulatorRoute(ref ClassAisVesselData data)
    {
      data.drawRoute = true;
      data.route.points.Clear();
      aisSimulatorVessel = data;
      EditAisSimulatorVesselRouteEnabled = true;
      ShouldDrawNewOverlay();
      // The route is copied back from aisSimulatorVessel on every pass and once more after the
      // loop, so the edits made while waiting reach the caller's data.
      while (EditAisSimulatorVesselRouteEnabled)
      {
        data.route = aisSimulatorVessel.route;
        data.timeModified = DateTime.UtcNow;
        Application.DoEvents();
        System.Threading.Thread.Sleep(100);
      }
      data.route = aisSimulatorVessel.route;
    }

    public void DeleteAisSimulatorRoute(ref ClassAisVesselData data)
    {
      // Clearing EditAisSimulatorVesselRouteEnabled also ends any running EditAisSimulatorRoute
      // loop.
      data.drawRoute = false;
      data.route.points.Clear();
      aisSimulatorVessel = data;
      EditAisSimulatorVesselRouteEnabled = false;
      ShouldDrawNewOverlay();
    }

    /// <summary>
    /// When true, allows form vessel simulator to select route points with right-click.
    /// </summary>
    /// <param name="select"></param>
    public void SelectAisSimulatorRoutePoint(bool select)
    {
      EditAisSimulatorVesselRouteEnabled = select;
      ShouldDrawNewOverlay();
    }

    public void NciProcessTilesInitialize()
    {
      ShouldTerminate(false);

      //Remove existing overlay tiles sooner
      bClearTilesNCV = true;
      ClassTiles.TileDrawDictionaryClearNCV();
      menuTilesDisplayNCV.Checked = false;

      nciPriorGpsEnabled = ClassGPS.BEnabled;
      nciPriorAisEnabled = ClassAIS.BEnabled;
      // GPS and AIS are turned off so the view does not move while tiles render; their earlier
      // states are restored when processing stops.
      ClassGPS.SetEnabled(false);
      ClassAIS.SetEnabled(false);
      ClearAlarmIndicators();
      //save the route, then close so it does not attempt to follow anything
      ShouldSaveRoute(false);
      ClassRoute.FileClose();
      ClassForms.formRouteReport.Clear();
      //clear any mouse modal operation
      ClearMouseModal();
      ShowAttribution(false);
      bClearTilesBasic = true;
      menuTilesDisplayBasic.Checked = false;
      ClassTiles.bAutomaticDownload = false;
      tileDownloadAutomatically.Checked = false;
      menuTileDownloadAutomatically.Checked = false;
      plotButtonDownloadTilesAutomatically.Image = bitmapImageDTAOff;

      //save initial center, magnetic variation, and scale
      nciPriorLat = MP.GetCenterLat();
      nciPriorLon = MP.GetCenterLon();
      nciPriorZ = (int)MP.GetScale();

      nciPriorMagneticVariation = ClassForms.formGpsFixData.checkBoxComputeVariation.Checked;
      ClassForms.formGpsFixData.checkBoxComputeVariation.Checked = false;

      //save original values used to process tiles on an ENC, verses to off/transparent
      encPriorTransparency = ClassDisplay.encTransparency;
      ClassDisplay.encTransparency = 1.0f;
      mcgPriorTransparency = ClassDisplay.mcgTransparency;
      ClassDisplay.mcgTransparency = 1.0f;
      rncPriorTransparency = ClassDisplay.rncTransparency;
      ClassDisplay.rncTransparency = 1.0f;
      imgPriorTransparency = ClassDisplay.imgTransparency;
      ClassDisplay.imgTransparency = 1.0f;

      nciPriorShowReferenceMarks = ClassRNC.bShowReferenceMarks;
      ClassRNC.bShowReferenceMarks = false;
      nciPriorShowTextMarks = ClassRNC.bShowTextMarks;
      ClassRNC.bShowTextMarks = false;
      nciPriorTransparency = ClassDisplay.nciTileTransparency;
      ClassDisplay.nciTileTransparency = 1;
      nciPriorViewWaypoints = menuViewWaypoints.Checked;
      menuViewWaypoints.Checked = false;
      nciPriorViewCoastline = viewCoastline.Checked;
      viewCoastline.Checked = false;
      // This is read after menuTilesDisplayBasic was unchecked above, so it is always saved as
      // false.
      nciPriorTileDisplay = menuTilesDisplayBasic.Checked;
      bNciCreateTiles = true;
      ClassSymbols.SetSymbolTransparent(false);
      menuTilesDrawLocations.Checked = false;
      menuTilesDisplayNCI.Checked = false;

      ShouldTerminate(false);

      //try to handle scaleZ > 23
      CheckTileScale(false);

      //maximize the current form and set map scale to requested value
      nciPriorWindowState = this.WindowState;
      // A window that is already maximized gets no resize, so a redraw is forced here instead.
      if (this.WindowState != FormWindowState.Maximized)
      {
        this.WindowState = FormWindowState.Maximized;
      }
      else
      {
        ShouldRedraw();
      }

      ShowWait(true, "Processing NCI tiles . . .", true, true);
      ShouldTerminate(false);
      DoPendingEvents();

      return;
    }

    /// <summary>
    /// called by FormNciTileCache
    /// </summary>
    public void NciProcessTilesStopped()
    {
      // Termination is signalled before bNciCreateTiles is cleared, so a running tile loop stops
      // before the settings are restored.
      ShouldTerminate(true);
      bNciCreateTiles = false;
      DoPendingEvents();
      System.Threading.Thread.Sleep(0);

      //restore the values saved before the tile processing
      ClassSymbols.SetSymbolTransparent(true);
      ClassForms.formGpsFixData.checkBoxComputeVariation.Checked = nciPriorMagneticVariation;
      ClassDisplay.nciTileTransparency = nciPriorTransparency;
      ClassDisplay.encTransparency = encPriorTransparency;
      ClassDisplay.mcgTransparency = mcgPriorTransparency;
      ClassDisplay.rncTransparency = rncPriorTransparency;
      ClassDisplay.imgTransparency = imgPriorTransparency;
      ClassRNC.bShowReferenceMarks = nciPriorShowReferenceMarks;
      ClassRNC.bShowTextMarks = nciPriorShowTextMarks;
      menuViewWaypoints.Checked = nciPriorViewWaypoints;
      viewCoastline.Checked = nciPriorViewCoastline;
      menuTilesDisplayBasic.Checked = nciPriorTileDisplay;
      ClassGPS.SetEnabled(nciPriorGpsEnabled);
      ClassAIS.SetEnabled(nciPriorAisEnabled);
      menuTilesDisplayNCI.Checked = true;
      ShouldTerminate(true);
      ShowWait(false, "", true, true);

      return;
    }

    public void NciRestoreInitialPlot(bool notify = true, bool terminated = false)
    {
      // Without notify the plot is restored unasked; with notify only a Yes answer restores it.
      if (notify)
      {
        string s;
        if (terminated)
        {
          s = "The NCI tile processing aborted";
        }
        else
        {
          s = "The NCI tile processing completed";
        }
        DialogResult r = MessageBox.Show(this, "Do you want to restore the initial plot?", s, MessageBoxButtons.YesNo);
        if (r == DialogResult.Yes)
        {
          //restore the prior window state
          this.WindowState = nciPriorWindowState;

          //restore Lat and Lon post NCI processing
          SetCenter(nciPriorLat, nciPriorLon, true);

          //restore the the scale so the plot is redrawn
          SetPlotScale(nciPriorZ, true);
        }
      }
      else
      {
        //restore the prior window state
        this.WindowState = nciPriorWindowState;

        //restore Lat and Lon post NCI processing
        SetCenter(nciPriorLat, nciPriorLon, true);

        //restore the the scale so the plot is redrawn
        SetPlotScale(nciPriorZ, true);
      }
      ShouldTerminate(false);
      ShouldRedraw();
    }

    /// <summary>
    /// Creates NCI tiles for all tile locations in the collection.
    /// </summary>
    /// <param name="ifile"></param>
    /// <param name="nfiles"></param>
    public void NciProcessSelectedTiles(int ifile = -1, int nfiles = -1)
    {
      this.UseWaitCursor = true;
      bNciCreateTiles = true;
      ClassSymbols.SetSymbolTransparent(false);

      if (ClassTiles.SelectedTileLocations.Count > 0 && !bTerminate)
      {
        int i = 0;
        //set the scale were the tiles are to be created
        int nZ = (int)ClassForms.formNciTileCache.numericLevel.Value;

        //build a sorted list of tile location keys
        List<string> sortedKeys = new List<string>();
        foreach (string key in ClassTiles.SelectedTileLocations.Keys)
        {
          sortedKeys.Add(key);
        }
        ShowWait(true, string.Format("Sorting {0} NCI tile locations . . .", sortedKeys.Count), true, true);
        DoPendingEvents();
        sortedKeys.Sort();

        string key_ncitilelast = ClassRegistry.GetMarinePlotterDataFolder() + "//NciTileLast.key";

        if (nZ != MP.GetScale())
        {
          MP.SetScale(nZ);
          ShouldRedraw();
        }

        ClearETR();

        int ilast = 0;
        DateTime lasttime = DateTime.UtcNow;
        ProgressBarSetMaximum(sortedKeys.Count);
        Console.WriteLine("Process handle count {0}", System.Diagnostics.Process.GetCurrentProcess().HandleCount);
        foreach (string key in sortedKeys)
        {
          // Keys are checked again because NciProcessWindowedTileLocations removes every tile it
          // renders from SelectedTileLocations, so later keys may already be done.
          if (ClassTiles.SelectedTileLocations.ContainsKey(key))
          {
            ClassTileLocation tileLocation = ClassTiles.SelectedTileLocations[key];

            //time remaining
            string sETR = "";
            // The time remaining is only recomputed after more than 100 tiles since the last
            // estimate, so it stays blank for the first hundred and on most later iterations.
            int last = Math.Abs(i - ilast);
            if (last > 100)
            {
              TimeSpan tsts = DateTime.UtcNow - lasttime;
              lasttime = DateTime.UtcNow;
              sETR = GetETR(tsts.TotalSeconds, last, sortedKeys.Count - i);
              ilast = i;
            }
            // A zero estimate is hidden instead of shown as "ETR 0".
            if (sETR == "ETR 0") sETR = "";

            // 100 * i / Count is integer division before the cast, so the percentage moves in
            // whole steps and "F1" always ends in ".0"; for i = 5 of 8 it shows 62.0.
            string s = ((float)(100 * i / sortedKeys.Count)).ToString("F1", CultureInfo.InvariantCulture);
            if (nfiles > -1)
            {
              SetTileProcessingCount(string.Format("File {0} of {1}: Processed {2} of {3} tiles, {4}%, {5}", ifile, nfiles, i, sortedKeys.Count, s, sETR) );
            }
            else
            {
              if (sortedKeys.Count > 6)
              {
                string status = string.Format("Processed {0} of {1} tiles, {2}%, {3} ... ", i, sortedKeys.Count, s, sETR);
                ClassForms.formNciTileCache.SetStatus(status);
                SetTileProcessingCount(status);
              }
            }
            try
            {
              ProgressBarSetValue(i);
            }
            catch (Exception)
            {
            }
            DoPendingEvents();

            if (bTerminate)
              break;

            //Get drawpoints for the tile maximum location on the view being processed in terms of zTile.
            float x; //upper left corner of the tile to draw
            float y; //upper right corner of the tile to draw
            ClassTiles.TileDrawDictionaryClearAll();
            // W and H are ints, so (W - 20) / 512 is integer division: for W = 1920 the offset is
            // 3 tiles, and any window narrower than 532 pixels adds nothing.
            x = tileLocation.X + ((W - 20) / 512);
            y = tileLocation.Y + ((H - 20) / 512);
            //position the MP at upper left corner of the Window
            ClassCoordinate pos = ClassTiles.TileToWorldPos(x, y, tileLocation.Z);
            SetCenter(pos.lat, pos.lon, true);
            ShouldRedraw();
            // The redraw runs when the plot paints: it is painted at once (the paint timer clears
            // the queue while tiles are made), and the tiles are cut from what it drew.
            plot.Update();

            // The overlay clone is disposed once per tile location, after every tile visible from
            // this center has been cut from it.
            using (Bitmap bmNew = ClassBitmaps.GetOverlayClone())
            {
              if (ClassTiles.GetTileDrawPoint(GetCenterTileOrigin(), tileLocation, ref x, ref y))
              {
                // Only a tile whose whole 256-pixel square lies inside the W by H view is rendered
                // from this window position; other tiles wait for their own key to recenter the
                // view.
                if ((x >= 0.0f) && (x + 256 <= W) && (y >= 0.0f) && (y + 256 <= H))
                {
                  try
                  {
                    //create all displayed tiles in the window
                    NciProcessWindowedTileLocations(bmNew, x, y, nZ, ref i);
                  }
                  catch (Exception e)
                  {
                    ClassErrors.Write("Error0235", "FormMarinePlotter", String.Format(".NciProcessWindowedTileLocations ... {0}\r\n{1}", e.Message, e.StackTrace));
                  }
                }
              }
            }
          }
        }
        //if we finished processing, delete the key for the last tile.
        if (!bTerminate)
        {
          if (System.IO.File.Exists(key_ncitilelast))
          {
            try
            {
              System.IO.File.Delete(key_ncitilelast);
            }
            catch
            {
            }
          }
        }
      }

      //hide the window
      ShowWait(false, "", true, true);       // all is done
      // bNciCreateTiles is cleared here only for a multi-file run; a single run leaves it set
      // until NciProcessTilesStopped clears it.
      if (nfiles > -1)
      {
        bNciCreateTiles = false;
      }

      // The selection is always cleared on exit, including after termination, so an aborted run
      // cannot be resumed from this collection.
      ClassTiles.SelectedTileLocationsClear();
      ClassSymbols.SetSymbolTransparent(true);
      this.UseWaitCursor = false;
      return;
    }

    /// <summary>
    /// Creates the NCI tiles for the current displayed MarinePlotter window view
    /// </summary>
    /// <param name="bitmap"> A overlay clone used to create a chart tile </param>
    /// <param name="tx">x drawpoint for upper left corner of the tile</param>
    /// <param name="ty">y drawpoint for upper left corner of the tile</param>
    /// <param name="z">the scale used for tile processing</param>
    void NciProcessWindowedTileLocations(Bitmap bitmap, float tx, float ty, int z, ref int processed)
    {
      // The loops stop before W - 256 and H - 256, so only tiles that start within the last full
      // 256-pixel span are cut.
      int mox = W - 256;
      int moy = H - 256;
      if (bitmap == null)
        return;

      for (float x = tx; x < mox && !bTerminate; x = x + 256)
      {
        DoPendingEvents();
        if (bTerminate)
        {
          break;
        }
        // Longitude is read at the tile center (x + 128) so the key does not fall on a tile edge
        // and pick a neighbour; the same is done for latitude below.
        double lon = MP.GetLonFromX(x + 128, W); //use to compute lat, without alignment errors
        for (float y = ty; y < moy && !bTerminate; y = y + 256)
        {
          DoPendingEvents();
          if (bTerminate)
          {
            break;
          }
          string key = ClassTiles.GetTileLocationKey(ClassTiles.WorldToTilePos(MP.GetLatFromY(y + 128, H), lon, z, false), z);
          if (ClassTiles.SelectedTileLocations.ContainsKey(key))
          {
            ClassTileLocation t = ClassTiles.SelectedTileLocations[key];
            try
            {
              NciCreateTile(bitmap, t, x, y);
            }
            catch (Exception e)
            {
              ClassErrors.Write("Error0236", "FormMarinePlotter", String.Format(".NciCreateTile ... {0}\r\n{1}", e.Message, e.StackTrace));
            }
            // Each tile is removed and counted even when NciCreateTile throws, so a failing tile
            // is not retried.
            ClassTiles.SelectedTileLocationRemove(t);
            processed++;
          }
        }
      }
    }

    /// <summary>
    /// Selects the tile locations indicated data for all visible chart
    /// </summary>

    public void NciSelectChartTileLocations(bool showProgress = true)
    {
      //if this is enabled we can flag a tile as selected
      //we do not want to overwite a selected tile with unselected tile

      int count;
      int z = (int)ClassForms.formNciTileCache.numericLevel.Value;

      try
      {
        //get the selected tile locations for all displayed ENCs
        if (ClassENC.EncList.Count > 0)
        {
          count = 0;
          foreach (ClassEncData data in ClassENC.EncList)
          {
            // With the delete button checked, hidden charts are included too.
            if (data.visible || ClassForms.formNciTileCache.buttonDelete.Checked)
            {
              if (showProgress) SetTileProcessingCount(string.Format("Processing {0} of {1} ENCs ... ", ++count, ClassENC.EncList.Count));
              //if visible add the chart coordinates to the selection collection
              ClassRectangleLatLon rect = data.GetChartRectangle();
              if (rect != null)
              {
                double north = rect.North;
                double south = rect.South;
                double west = rect.West;
                double east = rect.East;
                // A rectangle past the antimeridian is moved back by 360 degrees; east = 190, west
                // = 170 becomes 10 and -170.
                if (east > 180.0)
                {
                  east -= 360.0;
                  west -= 360.0;
                }
                // West is clamped to -180 so WorldToTilePos never gets a longitude left of the
                // tile grid.
                if (west < -180.0) west = -180.0;

                // After the shift east is at most 180, so this test matches no rectangle.
                if (east > 180.0 && west > 180.0)
                {
                  continue;
                }

                if ((north > -90.0) && (south < 90.0) && (west < 180.0) && (east > -180.0))
                {
                  rect = new ClassRectangleLatLon(north, west, south, east);

                  ClassTiles.tileRangeZ = z;
                  ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(rect.North, rect.West, z);
                  ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(rect.South, rect.East, z);
                  ClassTiles.SelectTileRange(false);
                  ShouldDrawNewOverlay(); //Show the selection as it adds it not after all done.
                }
              }
            }
          }
        }

        //get the selected tile locations for all displayed MCGs
        if (ClassMCG.McgList.Count > 0)
        {
          count = 0;
          foreach (ClassMcgData data in ClassMCG.McgList)
          {
            if (data.Visible || ClassForms.formNciTileCache.buttonDelete.Checked)
            {
              if (showProgress) SetTileProcessingCount(string.Format("Processing {0} of {1} MCGs ... ", ++count , ClassMCG.McgList.Count));
              //if visible add the chart coordinates to the selection collection
              ClassRectangleLatLon rect = data.coverage;
              if (rect != null)
              {
                if (rect.Width != 0 && rect.Height != 0)
                {
                  double west = rect.West;
                  double north = rect.North;
                  double east = rect.East;
                  double south = rect.South;
                  // An MCG counts as spanning the antimeridian only when its west edge is below
                  // -180, its east edge is above it, and it has nodes.
                  bool spans = data.coverage.West < -180 && -180 < data.coverage.East && data.Nodes.NodesByID.Count > 0;
                  SelectTileRange(spans, z, north, west, south, east, data.pathname);
                }
              }
            }
          }
        }

        //get the selected tile locations for all displayed RNCs
        if (ClassRNC.RncList.Count > 0)
        {
          count = 0;
          foreach (ClassRncData data in ClassRNC.RncList)
          {
            if (data.visible || ClassForms.formNciTileCache.buttonDelete.Checked)
            {
              if (showProgress) SetTileProcessingCount(string.Format("Processing {0} of {1} RNCs ... ", ++count, ClassRNC.RncList.Count));
              //if visible add the chart coordinates to the selection collection
              ClassRectangleLatLon rect = data.GetOffsetMaximumRectangle();
              if (ClassRectangles.IsValidRectangle(rect, "ChkPnt21"))
              {
                if (rect.Width != 0 && rect.Height != 0)
                {
                  // RNC offsets are added to each edge, so the whole selection moves with the
                  // chart's xOffset and yOffset.
                  double west = rect.West + data.xOffset;
                  double north = rect.North + data.yOffset;
                  double east = rect.East + data.xOffset;
                  double south = rect.South + data.yOffset;
                  SelectTileRange(data.spans, z, north, west, south, east, data.pathname);
                }
              }
            }
          }
        }

        //get the selected tile locations for all displayed IMGs
        if (ClassIMG.ImgList.Count > 0)
        {
          count = 0;
          foreach (ClassImgData data in ClassIMG.ImgList)
          {
            if (data.visible || ClassForms.formNciTileCache.buttonDelete.Checked)
            {
              if (showProgress) SetTileProcessingCount(string.Format("Processing {0} of {1} IMGs ... ", ++count, ClassIMG.ImgList.Count));

              //if visible add the chart coordinates to the selection collection
              ClassRectangleLatLon rect = data.boundary;
              if (rect != null)
              {
                double north = rect.North;
                double south = rect.South;
                double west = rect.West;
                double east = rect.East;
                if (east > 180.0)
                {
                  east -= 360.0;
                  west -= 360.0;
                }
                // The clamp sits just inside -180, unlike the ENC branch, so an IMG boundary at
                // -180 is handled as lying within the grid.
                if (west < -180.0) west = -180.0 + 0.000001;  //fix for getting map west = -180 to lon = -179 for all IMG files

                if (east > 180.0 && west > 179.99999)
                {
                  continue;
                }

                if ((north > -90.0) && (south < 90.0) && (west < 180.0) && (east > -180.0))
                {
                  rect = new ClassRectangleLatLon(north, west, south, east);
                  ClassTiles.tileRangeZ = z;
                  ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(rect.North, rect.West, z);
                  ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(rect.South, rect.East, z);

                  ClassTiles.SelectTileRange(false);

                  ShouldDrawNewOverlay(); //show the selection as it is added not after all done.
                }
              }
            }
          }
        }

      }
      catch (Exception e)
      {
        ClassErrors.Write("Error0238", "FormMarinePlotter", String.Format(".NciSelectChartTileLocations ... {0}", e.Message));
      }
            
      ShowWait(false, "", true, true);

      return;
    }


    /// <summary>
    /// Creates the selected tile locations for a rectangle defined in LatLon coordinates
    /// </summary>
    /// <param name="spans"></param>
    /// <param name="z"></param>
    /// <param name="north"></param>
    /// <param name="west"></param>
    /// <param name="south"></param>
    /// <param name="east"></param>
    /// <param name="pathname"></param>
    /// 
    private void SelectTileRange(bool spans, int z, double north, double west, double south, double east, string pathname)
    {
      ClassRectangleLatLon rect;

      if (!spans)
      {
        // The open bounds reject rectangles that lie wholly outside the world range; edges only
        // touching it are rejected too.
        if (north > -90.0 && south < 90.0 && west < 180 && east > -180)  //modified 7.7.17
        {
          rect = new ClassRectangleLatLon(north, west, south, east);
          ClassTiles.tileRangeZ = z;
          ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(rect.North, rect.West, z);
          ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(rect.South, rect.East, z);
          ClassTiles.SelectTileRange(false);
          ShouldDrawNewOverlay();
        }
      }
      else
      {
        double west0 = west;
        double east0 = east;

        // A spanning rectangle is split in two: west = -190, east = -170 selects -180..-170, then
        // 170..180.
        if (west0 <= -180 && east0 >= -180)
        {
          //May one or both cover the IDL, segment for both parts
          west = -180.0;
          east = east0;

          // A rejected first part returns before the second part, and then no overlay redraw is
          // made.
          if (north <= -90.0 || south >= 90.0 || west >= 180 || east <= -180)
            return;

          rect = new ClassRectangleLatLon(north, west, south, east);
          ClassTiles.tileRangeZ = z;
          ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(rect.North, rect.West, z);
          ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(rect.South, rect.East, z);
          ClassTiles.SelectTileRange(false);

          west = west0 + 360.0;
          east = 180.0;

          if (north <= -90.0 || south >= 90.0 || west >= 180 || east <= -180)
            return;

          rect = new ClassRectangleLatLon(north, west, south, east);
          ClassTiles.tileRangeZ = z;
          ClassTiles.tileRangePosition1 = ClassTiles.WorldToTilePos(rect.North, rect.West, z);
          ClassTiles.tileRangePosition2 = ClassTiles.WorldToTilePos(rect.South, rect.East, z);
          ClassTiles.SelectTileRange(false);
          ShouldDrawNewOverlay();

        }
        else
        {
          // A spanning rectangle that does not cross -180 is logged and selects nothing.
          ClassErrors.Write("Error0239", "FormMarinePlotter", String.Format(".NciSelectChartTileLocations ... An unexpected error occurred at {0:F6} west, {1:F6} east\r\nFile: {2}", west0, east0, pathname));
        }
      }
    }

    /// <summary>
    /// Allows left and right click mouse events in the MarinePlotter window to mark
    /// tile locations, or delete already selected tile locations.
    /// </summary>
    /// <param name="value"></param>
    public void NciSelectTileLocations(bool value)
    {
      ShouldTerminate(false);
      if (value)  //"Draw NCI" ON Mode
      {
        // In selection mode the plot's context menu is swapped for the tile selection menu; it is
        // restored when the mode is turned off.
        plot.ContextMenuStrip = contextNciTileSelect;
        ShouldDrawNewOverlay();
      }
      else    //"Show plot drawlocations" Mode
      {
        plot.ContextMenuStrip = contextMenuStrip;
        ShouldDrawNewOverlay();
      }
      return;
    }
  }
}

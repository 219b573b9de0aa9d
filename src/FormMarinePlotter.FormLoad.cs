/*
 * Runs the main plotter window's whole startup inside its Load handler. The handler clears the
 * log, checks the application data folders, loads settings and the shared forms, and places the
 * window as host or client. It then shows the window and configures menus, symbols, tiles, alarms,
 * GPS, AIS, waypoints, routes and chart catalogues from the ClassConfiguration flags and the saved
 * formSettings, and only then applies the saved center and scale. Last, it opens the charts named
 * on the command line or the charts open in the prior session on a worker thread, pumping window
 * events while it waits. A failure in most steps is written to the error log, and the fatal ones
 * end the application through ExitMarinePlotter.
 */
using Ionic.Zip;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Threading;
using System.Media;
using System.Runtime;
using System.Speech.Synthesis;
using System.Windows.Forms;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Handles the form's Load event. Steps that end early return before the closing lines at
        /// the bottom, so those lines (cursor position, internet watcher, paint queue clear) run
        /// only when startup gets through to them or the inner catch swallows the error.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {

            // The log is cleared first, so the entries it holds after startup belong to this run
            // only. Its path is set here when the data folder is known already.
            try
            {
                if (Directory.Exists(ClassRegistry.GetMarinePlotterDataFolder()) && ClassErrors.SetErrorLogPath())
                    ClassErrors.DeleteLog();
            }
            catch (Exception ex)
            {
                // A failure here is only logged; startup goes on, and the log simply keeps its
                // older entries.
                ClassErrors.Write("Error2242", "FormMarinePlotter", ".Form_Load " + ex.Message);
            }

            // Sets the process working directory to the folder of the executable, so relative
            // paths used later resolve against the install folder and not against wherever the
            // program was launched from.
            try
            {
                Directory.SetCurrentDirectory(Path.GetDirectoryName(Application.ExecutablePath));
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2243", "FormMarinePlotter", ".Form_Load " + ex.Message); ;
            }

            try
            {
                // The registry decides whether the start-up warning is shown at all; when it is
                // shown and the user does not agree, the application closes before any data folder
                // or setting is touched.
                if (ClassRegistry.ShowWarning())
                {
                    if (!UserAgrees())
                    {                                        
                        ExitMarinePlotter();
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception while asking only gets logged and startup continues, so a broken
                // warning check never blocks the program.
                ClassErrors.Write("Error2244", "FormMarinePlotter", ".Form_Load " + ex.Message);
            }

            // Any exception that escapes this outer block, including the one rethrown when
            // ClassForms.Create fails, is caught at the bottom, logged and ends the application.
            try
            {
                
                // Retries until the folders verify. Each pass first copies the application data
                // (false ends the program). It then verifies the folders. If verification throws,
                // the user either declines, which reports the error and exits, or agrees, which
                // deletes the folder tree so the next pass can copy it afresh. If the delete
                // itself fails, the program exits too.
                while (true)
                {
                    if (!CopyApplicationData())
                    {
                        Application.Exit();
                        return;
                    }

                    try
                    {
                        ClassFolders.VerifyFoldersExist();
                        break;
                    }
                    catch (Exception ex)
                    {
                       if( MessageBox.Show( this, (ex.Message + "\r\n\r\nDo you want to create the 'Application Data' folder now?" ), 
                            "Warning: The required 'Application Data' is missing", 
                            MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                        {
                            // Reports the verification error to App Center Crashes before the
                            // program shuts down.
                            Crashes.TrackError(ex);
                            ExitMarinePlotter();
                            return;
                        }
                        else
                        {
                            try
                            {
                                // Removes the bad folder so the next loop pass recreates it
                                // through CopyApplicationData.
                                ClassFolders.Delete();
                            }
                            catch(Exception exc)
                            {
                                MessageBox.Show( this, exc.Message + "\r\n\r\nPlease, manually delete the bad folder and try again.\r\n\r\nThe applicaton will now exit.", "Could not delete the 'Application Data' folder");
                                ExitMarinePlotter();
                                return;
                            }
                        }
                    }
                }

                try
                {
                    // Settings must be loaded before ClassForms.Create and before anything below
                    // reads formSettings.
                    LoadFormSettings();
                }
                catch (Exception ex)
                {
                    // Failing to load settings is not fatal: the form keeps its default values,
                    // and the message is shown with DefaultDesktopOnly, so it does not use this
                    // form as its owner.
                    MessageBox.Show ("Using the application forms default setting values\r\n\r\n" + ex.Message + "\r\n" + ex.StackTrace, "MarinePlotter: Could not load the settings.", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.DefaultDesktopOnly);
                }

                try
                {
                    // Creates the shared secondary forms that the rest of this method reaches
                    // through ClassForms; nothing after this can run without them, hence the
                    // rethrow below.
                    ClassForms.Create();
                }
                catch (Exception ex)
                {
                    MessageBox.Show( this, ("The MarinePlotter will exit now.\r\n" + ex.Message), "MarinePlotter: ClassForms.Create failed", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    // The rethrow is caught by the outer handler, which logs it and exits the
                    // application.
                    throw new Exception(string.Format("MarinePlotter.Form_Load: ClassForms.Create failed: {0}\r\n{1}", ex.Message, ex.StackTrace));
                }


                // Copies the saved map center and scale before setup begins. The client path may
                // replace them through LoadClientPlacement, and they are applied only near the end
                // through SetCenter and SetPlotScale, after the menus, tiles and charts are
                // configured.
                double dLatSave = formSettings.CenterLat;
                double dLonSave = formSettings.CenterLon;
                float fPlotScaleSave = formSettings.PlotScale;

                try
                {
                    string sValue;

                    // The host instance takes its own saved size and location.
                    // GetValidFormLocation returns a corrected location and may also adjust the
                    // size through the ref parameter, and both are applied to the window.
                    if (ThisIsHost())
                    {
                        Size s = formSettings.FormSize;

                        Point p = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref s, true);
                        Location = p;
                        Size = s;
                    }
                    else
                    {
                        MessageBox.Show(this, "Form_Load - attach to COPY", "CHKPNT");
                        // A client instance goes on only when classSingleInstanceClient.Exists()
                        // is true. It then takes its placement, center and scale from
                        // LoadClientPlacement, which can overwrite the three saved values by
                        // reference.
                        if (classSingleInstanceClient.Exists())
                        {
                            
                            LoadClientPlacement(ref dLatSave, ref dLonSave, ref fPlotScaleSave);
                        }
                        else
                        {
                            MessageBox.Show(this, "MarinePlotter COPY already exists.", "Could not open the MarinePlotter COPY settings");
                            // Sets MarinePlotterClosed before Close, and the return skips the rest
                            // of the startup.
                            MarinePlotterClosed = true;
                            this.Close();
                            return;
                        }
                    }                
                    
                    // The splash screen is closed only once placement is settled, just before the
                    // main window is shown.
                    if (formSplashScreen != null)
                    {
                        formSplashScreen.Close();
                    }

                    // Shows the main window with its tools disabled and a wait cursor, then pumps
                    // pending events so the window paints before the long Preload step.
                    this.UseWaitCursor = true;
                    //Configure the startup look and condition of the MarinePlotter form controls.
                    EnableTools(false);
                    SetTitle();
                    this.Activate();
                    this.Show();
                    DoPendingEvents();

                    // If Preload returns false, startup stops and the application ends.
                    if(!Preload())
                    {                        
                        ExitMarinePlotter();
                        return ;
                    }
                    
                    ConfigureMenus();
                    ShowWait(true, "Configuring the MarinePlotter . . . please wait");
                    DoPendingEvents();                    

                    // Symbols, object classes, attributes and symbol tables are needed by the ENC,
                    // MCG and NCV-tile displays only, so they load only when one of those is
                    // configured. The order is fixed: symbols, then objects and attributes, then
                    // the symbol tables, and last the vector arrow looked up among the loaded
                    // symbols.
                    if (ClassConfiguration.bENC || ClassConfiguration.bMCG || ClassConfiguration.bTilesNCV)
                    {          
                        
                        try
                        {
                            try
                            {
                                // A symbol load failure shows its own message and ends the
                                // program, separate from the general catch below.
                                ClassSymbols.Load();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, string.Format("{0}\r\n\r\n", ex.Message) + "The application cannot continue and will now exit.", "The MarinePlotter application startup failed");
                                ExitMarinePlotter();
                                return;
                            }

                            ClassObjects.Initialize();
                            ClassAttributes.AInitialize();

                            if (!ClassForms.formSymbols.LoadTables())
                            {                                
                                MessageBox.Show(this, "The application could not load a required symbol tables.\r\n\r\nThe application cannot continue and will now exit.", "The MarinePlotter application startup failed");
                                ExitMarinePlotter();                                
                                return;
                            }                            
                                                       
                            // Fetches the symbol named "VECGND02" of kind "SYM" from the loaded
                            // symbols into vectorArrow.
                            vectorArrow = ClassSymbols.GetSymbol("VECGND02", "SYM");
                        }
                        catch (Exception ex)
                        {
                            // Any other failure in this symbol block is both logged and shown,
                            // with its stack trace, before the application exits.
                            ClassErrors.Write("Error0421", "FormMarinePlotter",
                                                        string.Format(".Form_Load ... {0}\r\n{1}", ex.Message, ex.StackTrace));
                            MessageBox.Show(
                                                    this,
                                                    string.Format(".Form_Load ... {0}\r\n{1}", ex.Message, ex.StackTrace),
                                                    "MarinePlotter startup error"
                                    );
                            ExitMarinePlotter();
                            return;
                        }
                    }
                                       
                    // Copies the saved coordinate format to the display class and selects the
                    // matching combo entry: Degrees is 0, Minutes is 1, Seconds is 2. Any other
                    // value leaves the combo selection unchanged.
                    ClassCoordinateDisplay.coordinateDisplayTextFormat      = formSettings.CoordinateDisplayTextFormat;

                    switch (formSettings.CoordinateDisplayTextFormat)
                    {
                        case ClassCoordinateDisplay.CoordinateDisplayTextFormat.Degrees:
                            plotDMS.SelectedIndex = 0;
                            break;
                        case ClassCoordinateDisplay.CoordinateDisplayTextFormat.Minutes:
                            plotDMS.SelectedIndex = 1;
                            break;
                        case ClassCoordinateDisplay.CoordinateDisplayTextFormat.Seconds:
                            plotDMS.SelectedIndex = 2;
                            break;
                    }

                    plotDistanceUnits.SelectedIndex                         = formSettings.DistanceUnits;
                    viewKeepTheDisplayOn.Checked                            = formSettings.KeepDisplayOn;
                    // Restores the remaining view options from the saved settings; the
                    // recent-charts list and brightness are applied in the same pass.
                    bApplyUpdates                                           = formSettings.BApplyUpdates;
                    SetBrightness(formSettings.Brightness);
                    ClassForms.formRecentCharts.LoadRecentCharts();
                    menuMessageDisplay.Checked                              = formSettings.BEnableAlarmMessage;
                    ShowWait(true, "Configuring the MarinePlotter . . . please wait");
                    viewWorldRectangle.Checked                              = formSettings.BDrawWorldRectangle;
                    viewCoastline.Checked                                   = formSettings.BDrawCoastline;
                    
                    // Alarms need a position or target source, so with neither AIS nor GPS
                    // configured they are switched off, even if the configuration asked for them.
                    if (!ClassConfiguration.bAIS && !ClassConfiguration.bGPS)
                    {
                        ClassConfiguration.bAlarms = false;
                    }
                    
                    // With alarms on, only the alarm items whose data source is missing are
                    // hidden. Without AIS, the AIS and CPA alarms are hidden. Without GPS, every
                    // position-based alarm and the CPA alarm are hidden.
                    if (ClassConfiguration.bAlarms)
                    {                        
                        if(!ClassConfiguration.bAIS)
                        {                            
                            alarmAIS.Visible = false;
                            alarmCPA.Visible = false;
                        }

                        if(!ClassConfiguration.bGPS)
                        {
                            ClassForms.formVesselSettings.buttonDepthAlarm.Visible      = false;
                            alarmAnchor.Visible                                         = false;                            
                            alarmGPS.Visible                                            = false;
                            alarmGpsSeparator.Visible                                   = false;
                            alarmCrossTrack.Visible                                     = false;
                            alarmDeparture.Visible                                      = false;                            
                            alarmProximity.Visible                                      = false;
                            alarmArrival.Visible                                        = false;
                            alarmDepth.Visible                                          = false;
                            alarmCPA.Visible                                            = false;
                        }
                    }
                    else
                    {                        
                        // With alarms off, the anchor alarm is disabled and every alarm entry
                        // point in the menus and the vessel settings form is hidden.
                        ClassForms.formAlarmAnchor.DisableAlarm();
                        ClassForms.formVesselSettings.buttonProximityAlarm.Visible      = false;                        
                        ClassForms.formVesselSettings.buttonAnchorAlarm.Visible         = false;
                        ClassForms.formVesselSettings.buttonDepthAlarm.Visible          = false;
                        anchorPositionToolStripMenuItem.Visible                         = false;
                        menuDisplayCurrentAlarm.Visible                                 = false;
                        menuDisplayAnchorage.Visible                                    = false;
                        menuAlarms.Visible                                              = false;                        
                    }

                    // Tile setup. Basic tiles get a cache folder, a version label and options. The
                    // NCI, NCV and NCO tile kinds follow, each set up only when configured.
                    if (ClassConfiguration.bTiles)
                    {

                        if (ClassConfiguration.bTilesBasic)
                        {                            

                            string sSlideTileCacheSource = ClassRegistry.GetTileCacheSource();                            

                            plotGoogleMapsTileVersion.Visible = true;

                            // A blank registry value falls back to the "GoogleMaps" source name,
                            // and that name is then used to look up the tile folder.
                            if (string.IsNullOrWhiteSpace(sSlideTileCacheSource)) 
                            {
                                sSlideTileCacheSource = "GoogleMaps";
                            }
                                

                            sValue = ClassTiles.GetTileFolder(sSlideTileCacheSource);

                            try
                            {
                                // With no folder recorded for the source, the charts folder is
                                // searched instead. If the charts folder is also blank, the basic
                                // tile menu stays disabled.
                                if (string.IsNullOrWhiteSpace(sValue))
                                {
                                    sValue = ClassRegistry.GetMarinePlotterChartsFolder();

                                    if (  string.IsNullOrWhiteSpace(sValue))
                                    {                                                                           
                                        menuTilesDisplayBasic.Enabled = false;
                                    }
                                    else
                                    {
                                        bool b_TileFolderFound = false;
                                        
                                        string[] sTileFolderPath = {"TileCache", "Tile Cache", "Tile-Cache"};
                                        

                                        // Tries the three spellings in order and keeps the first
                                        // one found. For a charts folder <charts>, it checks
                                        // <charts>\TileCache\GoogleMaps\Satellite, then
                                        // <charts>\Tile Cache\GoogleMaps\Satellite, then
                                        // <charts>\Tile-Cache\GoogleMaps\Satellite.
                                        for (int i = 0; i < 3; i++)
                                        {
                                            string sTempTileCacheFolder = string.Format("{0}\\{1}\\GoogleMaps\\Satellite",
                                                    sValue,
                                                    sTileFolderPath[i]);

                                            if (Directory.Exists(sTempTileCacheFolder))
                                            {
                                                menuTilesDisplayBasic.Checked = true;
                                                DisplayTiles(true);
                                                // On a hit, the found folder and source are written
                                                // back to the registry, so later starts take the
                                                // direct branch below.
                                                ClassRegistry.SetTileCacheFolder(sSlideTileCacheSource, sTempTileCacheFolder);
                                                ClassRegistry.SetTileCacheSource(sSlideTileCacheSource);
                                                menuTilesDisplayBasic.Enabled = true;
                                                b_TileFolderFound = true;
                                                break;
                                            }
                                        }
                                       
                                        // The menu ends up enabled only if one of the three
                                        // folders existed.
                                        menuTilesDisplayBasic.Enabled = b_TileFolderFound;
                                    }
                                }
                                else
                                {
                                    // A recorded folder enables the basic tile menu only if it
                                    // still exists on disk.
                                    menuTilesDisplayBasic.Enabled = Directory.Exists(sValue);
                                }
                            }
                            catch (Exception)
                            {
                                // Any exception while checking folders leaves the basic tile menu
                                // disabled and does not stop startup.
                                menuTilesDisplayBasic.Enabled = false;
                            }
                            
                            // The label shows the saved tile version. It turns pink when the
                            // current UTC time is more than three months past the saved version
                            // date, and green otherwise; a date three months and one day old is
                            // already pink.
                            GoogleMapsTileVersion = formSettings.GoogleMapsTileVersion;
                            plotGoogleMapsTileVersion.Text = formSettings.GoogleMapsTileVersion;
                            DateTime dtNow = System.DateTime.UtcNow;
                            DateTime dtTileVersionDate = formSettings.GoogleMapsTileVersionDate;

                            if (dtNow > dtTileVersionDate.AddMonths(3))
                            {                                                               
                                plotGoogleMapsTileVersion.BackColor = Color.LightPink;
                            }
                            else
                            {
                                plotGoogleMapsTileVersion.BackColor = Color.LightGreen;
                            }

                            // The tile cache manager decides whether the tile version check runs
                            // automatically at startup, and the false argument is passed on to
                            // that check.
                            if (ClassForms.formTileCacheManager.DoAutoVersionCheck())
                            {
                                ClassForms.formTileCacheManager.CheckTileVersion(false);
                            }

                            // The chained assignment sets both the static flag read by ClassTiles
                            // and the menu check from one saved value.
                            showTileNotFoundBasic.Checked = ClassTiles.bShowTileNotFoundBasic = formSettings.BTileNotFoundBasic;                           
                            menuBasicTileTransparency.SelectedIndex = formSettings.TileTransparency;

                            tilesNcoDraw.Checked = formSettings.BNcoDraw;

                            // Opens the NCO data here when its saved draw flag is set; this
                            // happens only on the basic-tile path.
                            if(tilesNcoDraw.Checked)
                            {
                                NcoOpen();
                            }
                        }
                        else
                        {                            
                            menuTilesDisplayBasic.Enabled = false;                            
                            plotGoogleMapsTileVersion.Visible = false;
                        }


                        if (ClassConfiguration.bTilesNCI)
                        {
                            // Initializes the NCI tile cache selector first. The NCI menu is then
                            // enabled only when a folder is recorded and it exists on disk.
                            ClassForms.formNciTileCacheSelector.Initialize();
                            sValue = ClassRegistry.GetNciTileCacheFolder();
                            menuTilesDisplayNCI.Enabled =   !string.IsNullOrWhiteSpace(sValue) && 
                                                            Directory.Exists(sValue);                            
                                                         
                            showTileNotFoundNCI.Checked = ClassTiles.bShowTileNotFoundNCI = formSettings.BTileNotFoundNCI;                            
                            menuNciTileTransparency.SelectedIndex = formSettings.NciTileTransparency;
                            // The transparency is read back through GetNciTileTransparency after
                            // the combo index is set, so the display value follows the combo
                            // selection.
                            ClassDisplay.nciTileTransparency = GetNciTileTransparency();
                            menuTilesDisplayNCI.Checked     = formSettings.BDrawNciTiles;
                        }

                        if (ClassConfiguration.bTilesNCV)
                        {                            
                            // The NCV tiles use the same rule as NCI: the menu is enabled only for
                            // a recorded folder that exists, and the transparency is set from the
                            // combo selection.
                            sValue = ClassRegistry.GetNcvTileCacheFolder();
                            menuTilesDisplayNCV.Enabled =   !string.IsNullOrWhiteSpace(sValue) && 
                                                            Directory.Exists(sValue);                           
                            showTileNotFoundNCV.Checked = ClassTiles.bShowTileNotFoundNCV = formSettings.BTileNotFoundNCV;                            
                            menuNcvTileTransparency.SelectedIndex = formSettings.NcvTileTransparency;
                            ClassDisplay.ncvTileTransparency = GetNcvTileTransparency();
                            menuTilesDisplayNCV.Checked     = formSettings.BDrawNcvTiles;
                        }

                        if(ClassConfiguration.bTilesNCO)
                        {
                            // Makes the NCO tile menu visible and restores its draw, soundings and
                            // transparency settings; the transparency is again read back from the
                            // combo after the index is set.
                            menuNcoTiles.Visible = true;
                            menuNcoTilesSeparator.Visible = true;

                            
                            tilesNcoDraw.Checked = formSettings.BNcoDraw;
                            
                            tilesNcoDrawSoundings.Checked = formSettings.BNcoDrawSoundings;
                            menuNcoTransparency.SelectedIndex = formSettings.NcoTransparency;
                            ClassDisplay.ncoTransparency = GetNcoTransparency();
                        }

                        tileMatrixColorDialog.Color     = formSettings.TileMatrixColor;
                        menuTilesDrawLocations.Checked = formSettings.BDrawTileLocations;
                        menuTilesDrawLocationsEnabled.Checked = formSettings.BDrawTileLocations;

                        // After the source listings are refreshed, each tile display is checked
                        // only if it was saved as on and its menu is enabled. A saved "on" with a
                        // missing cache folder therefore starts with that layer off, overriding
                        // the checks set earlier in this block.
                        ClassForms.formTileCacheManager.UpdateTileSourceListings(true);
                        menuTilesDisplayBasic.Checked   = formSettings.BDrawTiles      && menuTilesDisplayBasic.Enabled;
                        menuTilesDisplayNCI.Checked     = formSettings.BDrawNciTiles   && menuTilesDisplayNCI.Enabled;
                        menuTilesDisplayNCV.Checked     = formSettings.BDrawNcvTiles   && menuTilesDisplayNCV.Enabled;
                    }
                    else
                    {                       
                        // Without tile support, the version label and the download item are hidden
                        // and every tile layer is left unchecked.
                        plotGoogleMapsTileVersion.Visible       = false; 
                        menuTilesDisplayBasic.Checked           = false;
                        menuTilesDisplayNCI.Checked             = false;
                        menuTilesDisplayNCV.Checked             = false;
                        tileDownload.Visible                    = false;
                    }
                    

                    ShowWait(true, "Configuring the MarinePlotter . . . please wait");

                    // With no chart type configured, every chart tool and the chart sequence items
                    // are hidden. The MCG and RNC checks below then hide their own tools when just
                    // that type is missing.
                    if( !ClassConfiguration.bENC && 
                        !ClassConfiguration.bIMG &&
                        !ClassConfiguration.bMCG && 
                        !ClassConfiguration.bRNC)                        
                    {
                        plotButtonIP.Visible                        = false;                        
                        toolsCM93toMCG.Visible                      = false;
                        toolsMcgValidate.Visible                    = false;
                        toolsMcgSeparator.Visible                   = false;
                        toolsTestAllCharts.Visible                  = false;
                        menuDisplayChartSequence.Visible            = false;
                        menuTestAllChartsSeparator.Visible          = false;
                        menuDisplayChartSequenceSeparator.Visible   = false;
                    }
                    
                    if(!ClassConfiguration.bMCG)
                    {
                        toolsCM93toMCG.Visible = false;
                        toolsMcgValidate.Visible = false;
                        toolsMcgSeparator.Visible = false;
                    }

                    if(!ClassConfiguration.bRNC)
                    {
                        toolsChartSizeScan.Visible = false;
                    }

                    // With "all catalogues" saved as on, each catalogue is checked exactly when
                    // its chart type is configured. Otherwise each one needs both its saved flag
                    // and its configuration flag; for example, a saved ENC flag with ENC not
                    // configured stays unchecked.
                    fileEnableCataloguesAll.Checked             = formSettings.AllCatalogueEnabled;

                    if (formSettings.AllCatalogueEnabled)
                    {
                        fileEnableCataloguesAll.Checked         = true;
                        fileEnableCatalogueENC.Checked          = ClassConfiguration.bENC;
                        fileEnableCatalogueIMG.Checked          = ClassConfiguration.bIMG;
                        fileEnableCatalogueMCG.Checked          = ClassConfiguration.bMCG;
                        fileEnableCatalogueRNC.Checked          = ClassConfiguration.bRNC;                                                                       
                    }
                    else
                    {
                        fileEnableCataloguesAll.Checked     = false;
                        fileEnableCatalogueENC.Checked      = formSettings.EncCatalogueEnabled && ClassConfiguration.bENC;
                        fileEnableCatalogueIMG.Checked      = formSettings.ImgCatalogueEnabled && ClassConfiguration.bIMG;
                        fileEnableCatalogueMCG.Checked      = formSettings.McgCatalogueEnabled && ClassConfiguration.bMCG;
                        fileEnableCatalogueRNC.Checked      = formSettings.RncCatalogueEnabled && ClassConfiguration.bRNC;
                    }

                    if (ClassConfiguration.bWaypoints)
                    {

                        //Load the waypoints and their icons
                        sValue = ClassFolders.GetWaypointIconsFolder();

                        // Waypoints are loaded only after their icon symbols load from a non-blank
                        // folder; the icons are loaded first.
                        if (!string.IsNullOrWhiteSpace(sValue) && ClassWaypoints.LoadSymbols(sValue))
                        {                            
                            ClassForms.formWaypointListEditor.LoadWaypoints();
                        }

                        // The waypoint view starts checked only when it was saved as on and at
                        // least one waypoint exists.
                        menuViewWaypoints.Checked = formSettings.BDrawWaypoints && ClassWaypoints.points.Count > 0;
                    }
                    else
                    {
                        waypointToolStripMenuItem.Visible   = false;
                        menuDisplayWaypoints.Visible        = false;
                        menuDisplayWaypoint.Visible         = false;
                        menuDisplayGoto.Visible             = false;
                    }

                    if (ClassConfiguration.bRoutes)
                    {                        
                        //Load the route file (If it exists)
                        if (!string.IsNullOrWhiteSpace(formSettings.RouteFile))
                        {
                            // Tracer mode is set when the saved route file name contains ".tracer"
                            // in any letter case, because of the ToLower call. The route file is
                            // opened only after that mode is set.
                            SetUsingTracer(formSettings.RouteFile.ToLower().Contains(".tracer"));
                            RouteFileOpen(formSettings.RouteFile);
                        }
                    }
                    else
                    {
                        routeDropDownMenu.Visible       = false;
                        menuDisplayRoute.Visible        = false;
                        traceDropDownMenu.Visible       = false;
                    }

                    if (ClassConfiguration.bGPS)
                    {
                        // The saved track is loaded only when both tracking and the GPS port are enabled;
                        // the port itself opens later, when timerStartGpsAis ticks.
                        if(ClassTrack.BEnabled && ClassForms.formGPS.SerialPortEnabledCheckBox.Checked)
                        {
                            ClassTrack.Load();
                        }

                        // Restores the navigation bar color and the VMG view, and shows or hides
                        // the VMG form to match the restored check.
                        navBar.BackColor                = formSettings.BarNavBackColor;

                        viewVMG.Checked                 = formSettings.BViewVMG;
                        ShowFormVMG(viewVMG.Checked);
                    }
                    else
                    {
                        // Without GPS, every vessel, MOB, track and simulation control is hidden
                        // and the GPS data is cleared. The navigation bar is also switched off,
                        // both in the saved settings and on screen.
                        viewNavigationBar.Visible           = false;
                        plotButtonMOBSeparator.Visible      = false;
                        plotButtonMOB.Visible               = false;
                        plotToolStripGpsSeparator.Visible   = false;
                        plotButtonCF.Visible                = false;
                        plotButtonFV.Visible                = false;
                        plotButtonVR.Visible                = false;
                        plotButtonTT.Visible                = false;
                        anchorPositionToolStripMenuItem.Visible = false;
                        mobToolStripMenuItem.Visible            = false;
                        
                        menuDisplayFollowingSeparator.Visible = false;
                        menuDisplayAnchorage.Visible        = false;
                        menuDisplayVesselSettings.Visible   = false;
                        menuDisplayFollowingVessel.Visible  = false;
                        menuDisplayFollowing.Visible        = false;
                        menuDisplayVessel.Visible           = false;
                        menuDisplayTrack.Visible            = false;
                        gpsSimulationMenuSeparator.Visible  = false;
                        gpsSimulationMenu.Visible           = false;

                        ClassForms.formGPS.ClearGPS();

                        formSettings.BarNavVisible          = false;
                        viewNavigationBar.Checked           = false;
                        ShowNavBar(false);
                    }
                    
                    if (ClassConfiguration.bAIS)
                    {
                        // The highlight flag is copied from the menu to ClassAIS so both agree,
                        // and the AIS filter and tail forms are prepared.
                        menuAisAutoScale.Checked = formSettings.BScaleAisShips;
                        menuAisHighlight.Checked = formSettings.BAisHighlight;
                        ClassForms.formAisFilter.LoadStaticFilterData();
                        ClassAIS.bHighlight = menuAisHighlight.Checked;
                        ClassForms.formAisTail.Initialize();
                    }
                    else
                    {
                        menuDisplayAisSeparator.Visible     = false;
                        menuDisplayAisObjects.Visible       = false;
                        // Without AIS, the AIS form is disabled and the AIS menu and alarm entries
                        // are hidden.
                        ClassForms.formAIS.EnableAIS(false);
                        alarmAIS.Visible                    = false;
                        alarmCPA.Visible                    = false;
                    }


                    // Runs whatever the configuration, clearing the values that ClassAIS keeps
                    // under that name.
                    ClassAIS.ClearValuesCROT();

                    // The anchorage separator is shown when at least one of GPS, routes or
                    // waypoints is configured.
                    menuDisplayAnchorageSeparator.Visible   = ClassConfiguration.bGPS || ClassConfiguration.bRoutes || ClassConfiguration.bWaypoints;

                    // If a paint is in progress, pumps events and yields until paintMode returns
                    // to None or bTerminate is set, so the first drawing finishes before setup
                    // goes on.
                    if(paintMode != PaintMode.None)
                    {
                        //initial page draw build here   
                        ShowWait(true, "Initializing drawing[1] . . . please wait");
                        while (!bTerminate && paintMode != PaintMode.None)
                        {
                            DoPendingEvents();
                            Thread.Sleep(0);
                        }
                    }
                              

                    // The object display filter applies to the vector chart data used by ENC, MCG
                    // and NCV tiles, so its settings load and the category control shows only for
                    // those.
                    if(ClassConfiguration.bENC || ClassConfiguration.bMCG || ClassConfiguration.bTilesNCV)                        
                    {
                        //Load the object filter
                        ClassForms.formObjectDisplayFilter.LoadFormSettings();
                        plotCategory.Visible = true;
                    }
                    else
                    {
                        plotCategory.Visible = false;
                    }

                    // A client instance cannot download tiles, sound or announce alarms, show
                    // alarm messages, or use the navigation bar, world rectangle or coastline
                    // views. Each of these is disabled and unchecked.
                    if (ThisIsClient())
                    {   
                        plotButtonDownloadTilesAutomatically.Enabled        = false;
                        plotButtonDownloadTilesAutomatically.Checked        = false;
                        ClassTiles.bAutomaticDownload                      = false;
                        menuDownloadTiles.Enabled                           = false;
                        tileDownload.Enabled                                = false;
                        
                        navBar.Hide();

                        alarmSilence.Enabled = false;                       
                        alarmSounds.Enabled = false;
                        alarmSounds.Checked = false;
                        alarmVoiceAnnounce.Enabled = false;
                        alarmVoiceAnnounce.Checked = false;
                        menuMessageDisplay.Enabled = false;
                        menuMessageDisplay.Checked = false;
                        viewNavigationBar.Enabled = false;
                        viewNavigationBar.Checked = false;
                        viewWorldRectangle.Enabled = false;
                        viewWorldRectangle.Checked = false;
                        viewCoastlineSelect.Enabled = false;
                        viewCoastline.Checked  = false;
                        viewCoastline.Enabled = false;
                    }

                    // The chart display sequence is initialized before the build and tool-button
                    // timers start.
                    ClassDisplay.InitializeChartDisplaySequence();
                    
                    timerShouldBuild.Start();
                    timerToolButtonsEnable.Start();
                    
                    EnableTools(true);
                    ClearAlarmIndicators();

                    this.Activate();
                    // The tile scale is checked on both sides of the center and scale change. The
                    // second check sees the restored center and scale, so the saved view applies
                    // only after the tools are enabled.
                    CheckTileScale();
                    SetCenter(dLatSave, dLonSave, true);
                    SetPlotScale(fPlotScaleSave,true);
                    CheckTileScale();

                    // XYZ soundings reload only when the saved flag is set and the file still
                    // exists. This method's own sender and event arguments are passed on to the
                    // refresh handler.
                    if (    formSettings.BLoadXyzSoundings && 
                            File.Exists(formSettings.XyzSoundingsFile))
                    {
                        ShowWait(true, "Loading XYZ-Soundings . . . please wait");
                        xyzSoundingsFile = formSettings.XyzSoundingsFile;
                        Tools_XyzSoundingsRefresh(sender, e);
                    }

                    // Clears the NCI group's modified flag once the startup loading above has run.
                    ClassNciGroup.SetModified(false);

                    // Starts the redraw, GPS/AIS start and paint timers in that order, with a
                    // layout pass between them. The GPS port opens when timerStartGpsAis ticks.
                    ShowWait(true, "Ready . . .");
                    timerShouldRedraw.Start();
                    
                    FormResize();
                    timerStartGpsAis.Start();

                    timerPaint.Start();                    

                    if (ClassConfiguration.bENC)
                    {
                        // For ENC, the area, scale and purpose forms are created, the saved
                        // transparency is set, and the root folder goes to the update form only if
                        // it exists. Last, the ENC catalogue form is created.
                        string sEncRoot = ClassRegistry.GetEncRootFolder();
                        
                        formEncAreas                            = new FormChartAreas(ChartType.ENC);
                        formEncScales                           = new FormChartScales(ChartType.ENC);
                        formEncPurpose                          = new FormChartPurpose(ChartType.ENC);

                        EncTransparencyComboBox.SelectedIndex   = formSettings.EncTransparency;

                        if (!string.IsNullOrWhiteSpace(sEncRoot) && Directory.Exists(sEncRoot))
                        {
                            ClassForms.formEncUpdateMethodXML.SetEncRootFolder(sEncRoot);
                        }

                        CreateCatalogue(ClassForms.formEncCatalogue);
                    }
                    else
                    {
                        toolsSymbolEditor.Visible   = false;
                        menuENC.Visible             = false;
                    }

                   if(ClassConfiguration.bMCG)
                    {                        
                        // MCG follows the same pattern as ENC without a root folder. When MCG is
                        // not configured, its edit and main menus are hidden.
                        formMcgAreas                            = new FormChartAreas(ChartType.MCG);
                        formMcgScales                           = new FormChartScales(ChartType.MCG);
                        formMcgPurpose                          = new FormChartPurpose(ChartType.MCG);

                        McgTransparencyComboBox.SelectedIndex   = formSettings.McgTransparency;

                        CreateCatalogue(ClassForms.formMcgCatalogue);
                    }
                    else
                    {
                        editMcgSeparator.Visible    = false;
                        editMCG.Visible             = false;
                        menuMCG.Visible             = false;
                    }

                    if (ClassConfiguration.bRNC)
                    {
                        // RNC restores its clipping, rasterizing and text options. The text flag
                        // is copied to ClassDisplay first, and the menu check follows it.
                        formRncAreas                                = new FormChartAreas(ChartType.RNC);
                        formRncScales                               = new FormChartScales(ChartType.RNC);
                        formRncPurpose                              = new FormChartPurpose(ChartType.RNC);

                        RncTransparencyComboBox.SelectedIndex       = formSettings.RncTransparency;                        
                        menuRncDrawRegion.Checked                   = formSettings.BRncDrawClippingPolygon;
                        menuRncClipRegion.Checked                   = formSettings.BRncClipRegion;
                        menuRncRasterize.Checked                    = formSettings.BRncRasterize;
                        ClassDisplay.bDrawRncText                  = formSettings.BDrawRncText;
                        rncDisplayText.Checked                      = ClassDisplay.bDrawRncText;                        

                        CreateCatalogue(ClassForms.formRncCatalogue);
                    }
                    else
                    {
                        menuRNC.Visible = false;
                    }

                    if (ClassConfiguration.bIMG)
                    {
                        // IMG uses the same set of options as RNC, each taken from its own saved
                        // setting.
                        formImgAreas                                = new FormChartAreas(ChartType.IMG);
                        formImgScales                               = new FormChartScales(ChartType.IMG);
                        formImgPurpose                              = new FormChartPurpose(ChartType.IMG);

                        ImgTransparencyComboBox.SelectedIndex       = formSettings.ImgTransparency;
                        menuImgDrawRegion.Checked                   = formSettings.BImgDrawClippingPolygon;
                        menuImgClipRegion.Checked                   = formSettings.BImgClipRegion;
                        menuImgRasterize.Checked                    = formSettings.BImgRasterize;
                        ClassDisplay.bDrawImgText                  = formSettings.BDrawImgText;
                        imgDisplayText.Checked                      = ClassDisplay.bDrawImgText;                        

                        CreateCatalogue(ClassForms.formImgCatalogue);
                    }
                    else
                    {
                        menuIMG.Visible = false;
                    }
                   

                    //Create the coastline selector
                    if(!ClassForms.formCoastlineSelector.CoastlineExists() && ThisIsHost())
                    {
                        // Only the host builds the coastline data, and only when the coastline
                        // selector reports that none exists.
                        InitializeCoastline();
                    }

                    // Reopens the saved coastline segments file when it exists. The close item is
                    // enabled only if the open succeeded, and a redraw is requested either way.
                    if(classSingleInstanceHost.Exists())
                    { 
                        string sCoastlineSegmentsFile = formSettings.CoastlineSegmentsFile;

                        if (!string.IsNullOrWhiteSpace(sCoastlineSegmentsFile) && File.Exists(sCoastlineSegmentsFile))
                        {                            
                            ShowWait(true, "Loading coastline segments file . . . please wait.");
                            openCoastlineSegementsFileDialog.FileName = sCoastlineSegmentsFile;

                            if (ClassCoastline.Open(sCoastlineSegmentsFile))
                            {
                                tileCoastlineFileClose.Enabled = true;
                            }

                            ShouldRedraw();
                        }
                    }

                    // Each catalogue loads only when its chart type is configured and its menu
                    // item is checked. A load failure is logged and does not stop startup.
                    if (ClassConfiguration.bENC && fileEnableCatalogueENC.Checked)
                    {
                        ShowWait(true,"Loading ENC chart catalogues . . . please wait.");
                        
                        try
                        {
                            MasterEncChartCatalogue.FileOpen("ENC");
                        }
                        catch(Exception ex)
                        {
                            ClassErrors.Write("Error0422", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", ex.Message, ex.StackTrace));
                        }                        
                    }

                    if (ClassConfiguration.bMCG && fileEnableCatalogueMCG.Checked)
                    {
                        ShowWait(true, "Loading MCG chart catalogues . . . please wait.");
                        
                        try
                        {                            
                            MasterMcgChartCatalogue.FileOpen("MCG"); 
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0423", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", ex.Message, ex.StackTrace));
                        }
                    }

                    if (ClassConfiguration.bRNC && fileEnableCatalogueRNC.Checked)
                    {
                        ShowWait(true, "Loading RNC chart catalogues . . . please wait.");
                        
                        try
                        {                            
                            MasterRncChartCatalogue.FileOpen("RNC");                           
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0424", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", ex.Message, ex.StackTrace));
                        }
                    }

                    if (ClassConfiguration.bIMG && fileEnableCatalogueIMG.Checked)
                    {
                        ShowWait(true, "Loading IMG chart catalogues . . . please wait.");

                        try
                        {
                            MasterImgChartCatalogue.FileOpen("IMG"); 
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error0425", "FormMarinePlotter", string.Format(".Form_Load @ ClassCatalogues.FileOpen: {0}\r\n{1}", ex.Message, ex.StackTrace));
                        }
                    }
                                     
                    // Waypoints are keyed by latitude and then longitude. Each one inside the
                    // visible bounds is checked, and any waypoint whose name contains "MOB"
                    // switches on target tracking and is tracked.
                    foreach(double lat in ClassWaypoints.points.Keys)
                    {
                        if (lat <= plotNorth && lat >= plotSouth)
                        {
                            if(ClassWaypoints.points.ContainsKey(lat))
                            {
                                foreach (double lon in ClassWaypoints.points[lat].Keys)
                                {
                                    if (lon >= plotWest && lon <= plotEast)
                                    {
                                        if (ClassWaypoints.points[lat].ContainsKey(lon))
                                        {
                                            ClassWaypoint w = ClassWaypoints.points[lat][lon];

                                            if(w.name.Contains("MOB"))
                                            {
                                                targetTrackingEnabled.Checked = true;
                                                ClassTargetTracking.Track(w);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Marks startup finished and hides the wait panel before the first redraw,
                    // then turns the wait cursors back on for the chart file loading below.
                    bProgramStarting = false;                    
                    UseWaitCursor = false;
                    ShowWait(false, "", true, true);

                    ShouldRedraw();
                    UseWaitCursor = true;
                    plot.UseWaitCursor = true;
                    
                    // Command-line files take precedence over the charts open in the prior
                    // session. Names of missing files are dropped in both cases, and only the
                    // prior-session list is de-duplicated. For example, the arguments "a.kap" and
                    // "missing.kap", where only the first exists, leave just "a.kap".
                    if(Args != null && Args.Length > 0)
                    {
                        ChartPathNameList.Clear();

                        foreach (string file in Args)
                        {
                            if (File.Exists(file))
                            {
                                ChartPathNameList.Add(file);
                            }
                        }
                    }
                    else if (formSettings.PriorOpenCharts != null && formSettings.PriorOpenCharts.Length != 0)
                    {
                        ChartPathNameList.Clear();

                        foreach (string file in formSettings.PriorOpenCharts)
                        {
                            if (File.Exists(file) && (!ChartPathNameList.Contains(file)))
                            {
                                ChartPathNameList.Add(file);
                            }
                        }
                    }

                    if (ChartPathNameList.Count > 0)
                    {
                        ShowWait(true, "Loading chart files . . . please wait", true, true);
                        
                        if (ChartPathNameList.Count > 0)
                        {
                            ThreadMultiFileOpenStart();
                        }

                        // After starting the loader thread, waits up to 10000 event-pumping passes
                        // for it to report busy, then pumps events until it is no longer busy or
                        // bTerminate is set.
                        Thread.Sleep(100);

                        for(int n = 0; n < 10000 && !ThreadFileOpenBusy() && !bTerminate; n++)
                        {
                            DoPendingEvents();
                            Thread.Sleep(0);
                        }

                        //Wait for the thread to terminate
                        while (ThreadFileOpenBusy() && !bTerminate )
                        {
                            DoPendingEvents();
                            Thread.Sleep(0);
                        }
                    }

                    // The list is cleared after loading, so it holds no startup entries
                    // afterwards.
                    ChartPathNameList.Clear();

                    plot.UseWaitCursor = false;
                    UseWaitCursor = false;                    

                }
                catch (Exception ex)
                {
                    // An error in this main block is logged, and shown with its stack trace if the
                    // form still exists. The application is not ended here, so the closing lines
                    // below still run.
                    ClassErrors.Write("Error0426", "FormMarinePlotter", ".Form_Load ... " + ex.Message);
                    if (!this.IsDisposed)
                    {
                        UseWaitCursor = false;
                        plot.UseWaitCursor = false;
                        MessageBox.Show(this, string.Format(".Form_Load ... {0}\r\n{1}", ex.Message, ex.StackTrace), "MarinePlotter startup error");
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors that escape the inner block, including the rethrown ClassForms.Create
                // failure, end the application.
                ClassErrors.Write("Error0427", "FormMarinePlotter", ".Form_Load " + ex.Message);
                ExitMarinePlotter();
                return;
            }
            
            // Places the mouse 100 pixels right of and below the saved window corner; a saved
            // location of (50, 40) puts it at (150, 140).
            Cursor.Position = new Point( formSettings.FormLocation.X + 100 , formSettings.FormLocation.Y + 100);
            // Starts watching the internet connection, clears both wait cursors and empties the
            // paint queue as the last step of startup.
            ClassInternet.WatchInternetConnection(true);
            plot.UseWaitCursor = false;
            this.UseWaitCursor = false;
            paintQueue.Clear();
        }
    }
}

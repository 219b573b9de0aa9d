/*
 * Holds one shared instance of each secondary form in static fields and runs the whole-program
 * steps over them: Create constructs them, Upgrade carries each form's saved settings forward, and
 * Close gives each a final close, so Create has to succeed before the other two run.
 * GetValidFormLocation fits a saved window position and size onto the primary screen. The
 * remaining methods locate the per-user configuration file, copy it to a backup path and restore
 * it from there; Create also uses that file's path to recover when the saved settings cannot be
 * read.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Configuration;

namespace MarinePlotter
{
   public static class ClassForms
   {

      /// <summary>
      /// Static fields start as null, so each form assigned in Create stays null until Create has
      /// run; Upgrade and Close call straight through these fields and depend on that order.
      /// </summary>
      static public FormNcoEditor formNcoEditor;

      static public FormChartInformation formChartInformation;
      static public FormViewOpenCharts formViewOpenCharts;

      static public FormEncCatalogue formEncCatalogue;
      static public FormImgCatalogue formImgCatalogue;
      static public FormRncCatalogue formRncCatalogue;

      static public FormCoastlineSelector formCoastlineSelector;
      static public FormObjectInformationFiles formObjectInformationFiles;
      static public FormErrors formErrors;
      static public FormMarinePlotter formMarinePlotter;
      static public FormObjects formObjects;
      static public FormRecentCharts formRecentCharts;
      static public FormSymbols formSymbols;
      static public FormSymbolEditor formSymbolEditor;
      static public FormVesselSettings formVesselSettings;

      static public FormObjectQuery formObjectQuery;

      static public FormTestAllCharts formTestAllCharts;

      static public FormEncUpdateMethodXML formEncUpdateMethodXML;
      static public FormRncUpdateMethodXML formRncUpdateMethodXML;

      static public FormWaypointListEditor formWaypointListEditor;
      static public FormAutoScaling formAutoScaling;

      static public FormImgHeaderEditor formImgHeaderEditor;
      static public FormImgInformation formImgInformation;
      static public FormImgCoordinates formImgCoordinates;


      static public FormRouteLineStyle formRouteLineStyle;
      static public FormRouteReport formRouteReport;

      static public FormRangeRing formRangeRing;

      static public FormRncWarningOptions formRncWarningOptions;
      static public FormRncInformation formRncInformation;

      static public FormNciTileCacheSelector formNciTileCacheSelector;
      static public FormNciTileCache formNciTileCache;
      static public FormNcvTileCache formNcvTileCache;

      static public FormRncPalettes formRncPalettes;
      static public FormRncAlign formRncAlign;

      static public FormMcgCatalogue formMcgCatalogue;
      static public FormMcgValidate formMcgValidate;
      static public FormMcgEditor formMcgEditor;
      static public FormMcgAlign formMcgAlign;

      static public FormObjectDisplayFilter formObjectDisplayFilter;

      static public FormTileCacheManager formTileCacheManager;
      static public FormTileCacheAttribution formTileCacheAttribution;
      static public FormTileCacheScanner formTileCacheScanner;
      static public FormTileCacheTraceOptions formTileCacheTraceOptions;

      static public FormNotFollowing formNotFollowing;
      static public FormAlarmPopup formAlarmPopup;
      static public FormAlarmAnchor formAlarmAnchor;
      static public FormAlarmWaypoint formAlarmWaypoint;
      static public FormAlarmGPS formAlarmGPS;
      static public FormAlarmAIS formAlarmAIS;
      static public FormAlarmProximity formAlarmProximity;
      static public FormAlarmCrossTrack formAlarmCrossTrack;
      static public FormAlarmDeparture formAlarmDeparture;
      static public FormAlarmDepth formAlarmDepth;
      static public FormAlarmCPA formAlarmCPA;

      static public FormGpsSimulator formGpsSimulator;
      static public FormGpsFixData formGpsFixData;
      static public FormGpsSignalData formGpsSignalData;
      static public FormGpsClock formGpsClock;
      static public FormGpsLog formGpsLog;
      static public FormGPS formGPS;

      static public FormAisFilterType formAisFilterType;
      static public FormAisSimulator formAisSimulator;
      static public FormAisFilter formAisFilter;
      static public FormAisTail formAisTail;
      static public FormAIS formAIS;

      static public FormWebBrowser formWebBrowser;

      static public FormCM93toMCG formCM93toMCG;
      static public FormCM93SelectGroup formCM93SelectGroup;

      static public FormNamedLocations formNamedLocation;

      static public FormChartControlScript formChartControlScript;
      static public FormAttributionLinks formAttributionLinks;

      static public FormChooseChartAction formChooseChartAction;

      static public FormVMG formVMG;

      /// <summary>
      /// Constructs the forms held here, formErrors first, and returns true. A
      /// ConfigurationErrorsException from any constructor, which is how an unreadable
      /// configuration file shows up, stops construction part way, leaving the later fields null.
      /// Other exception types are not caught here and reach the caller.
      /// </summary>
      static public bool Create()
      {
         try
         {
            formErrors = new FormErrors();


            formNcoEditor = new FormNcoEditor ();

            formChartInformation = new FormChartInformation();
            formViewOpenCharts = new FormViewOpenCharts();

            formEncCatalogue = new FormEncCatalogue();
            formMcgCatalogue = new FormMcgCatalogue();
            formImgCatalogue = new FormImgCatalogue();
            formRncCatalogue = new FormRncCatalogue();

            formCoastlineSelector = new FormCoastlineSelector();
            formObjectInformationFiles = new FormObjectInformationFiles();
            formObjects = new FormObjects();
            formRecentCharts = new FormRecentCharts();
            formSymbols = new FormSymbols();
            formSymbolEditor = new FormSymbolEditor();
            formVesselSettings = new FormVesselSettings();
            formObjectQuery = new FormObjectQuery();
         
            formTestAllCharts = new FormTestAllCharts();

            formEncUpdateMethodXML = new FormEncUpdateMethodXML();
            formRncUpdateMethodXML = new FormRncUpdateMethodXML();

            formWaypointListEditor = new FormWaypointListEditor();
            formAutoScaling = new FormAutoScaling();

            formObjectDisplayFilter = new FormObjectDisplayFilter();
            formTileCacheAttribution = new FormTileCacheAttribution();
            formTileCacheManager = new FormTileCacheManager();

            formImgHeaderEditor = new FormImgHeaderEditor();
            formImgInformation = new FormImgInformation();
            formImgCoordinates = new FormImgCoordinates();

            formRangeRing = new FormRangeRing();
            
            formRncWarningOptions = new FormRncWarningOptions();
            formRncInformation = new FormRncInformation();

            formNciTileCache = new FormNciTileCache();
            formNcvTileCache = new FormNcvTileCache();
            formNciTileCacheSelector = new FormNciTileCacheSelector();
            formTileCacheTraceOptions = new FormTileCacheTraceOptions();

            formRncPalettes = new FormRncPalettes();
            formRncAlign = new FormRncAlign();

            formMcgValidate = new FormMcgValidate(); 
            formMcgEditor = new FormMcgEditor();
            formMcgAlign = new FormMcgAlign();

            formRouteLineStyle = new FormRouteLineStyle();
            formRouteReport = new FormRouteReport();

            formNotFollowing = new FormNotFollowing();
            formAlarmGPS = new FormAlarmGPS();
            formAlarmAIS = new FormAlarmAIS();
            formAlarmPopup = new FormAlarmPopup();
            formAlarmAnchor = new FormAlarmAnchor();
            formAlarmWaypoint = new FormAlarmWaypoint();
            formAlarmDeparture = new FormAlarmDeparture();
            formAlarmCrossTrack = new FormAlarmCrossTrack();
            formAlarmProximity = new FormAlarmProximity();
            formAlarmDepth = new FormAlarmDepth();
            formAlarmCPA = new FormAlarmCPA();
                        
            formGpsSignalData = new FormGpsSignalData();
            formGpsSimulator = new FormGpsSimulator();
            formGpsFixData = new FormGpsFixData();
            formGpsClock = new FormGpsClock();
            formGpsLog = new FormGpsLog();
            formGPS = new FormGPS();

            formAisFilterType = new FormAisFilterType();
            formAisFilter = new FormAisFilter();
            formAisTail = new FormAisTail();
            formAIS = new FormAIS();
            formAisSimulator = new FormAisSimulator();

            formWebBrowser = new FormWebBrowser();

            formTileCacheScanner = new FormTileCacheScanner();

            formCM93toMCG = new FormCM93toMCG();
            formCM93SelectGroup = new FormCM93SelectGroup();

            formNamedLocation = new FormNamedLocations();

            formChartControlScript = new FormChartControlScript();
            formAttributionLinks = new FormAttributionLinks();

         formChooseChartAction = new FormChooseChartAction();

            formVMG = new FormVMG();


      }
         catch (ConfigurationErrorsException ex)
         {
            // The message is built up in parts: the exception text, then an explanation, then the
            // file path, then the restart advice, each separated by a blank line.
            string message = ex.Message + "\r\n\r\n";
            // GetConfigurationFile can hit the same exception; it then shows its own message box
            // and still returns the path of the file that failed.
            string fileName = ClassForms.GetConfigurationFile();

            // The same exception covers an unreadable file and a missing one, so whether the file
            // exists picks which explanation is added.
            if (System.IO.File.Exists(fileName))
            {
               message += "ClassForms.Create: The MarinePlotter has detected that the 'user.config' file is corrupted.\r\n\r\n";
            }
            else
            {
               message += "ClassForms.Create: The MarinePlotter could not find the program's configuration file.\r\n\r\n";
            }
            message += fileName + "\r\n\r\n";
            message += "ClassForms.Create: To create a new 'user.config' file, you need to restart the program.";

            ClassErrors.Log("Error0586", message);

            MessageBox.Show(message, "Could not start the MarinePlotter application", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

            // Deleting the unreadable file lets the settings start from defaults on the next run,
            // which is what the restart advice relies on. If the delete fails the user is shown
            // why, and the exit still goes ahead.
            if (File.Exists(fileName))
            {
               try
               {
                  File.Delete(fileName);
               }
               catch (Exception ex2)
               {
                  MessageBox.Show(ex2.Message + "\r\n\r\n" + fileName, "Could not delete the bad file", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
               }
            }

            // Application.Exit only asks the message loops to end and then returns, so the false
            // result is what tells the caller that the forms were not all built.
            Application.Exit();
            return false;

         }

      return true;
      }

 

      /// <summary>
      /// Asks each form to carry its saved settings forward by calling FormSettingsUpgrade in turn.
      /// All the calls share one try block, so the first exception skips every call after it and is
      /// logged as Error0587. These lists are kept by hand: a form added to Create that keeps
      /// settings needs its own line here and in Close.
      /// </summary>
      public static void Upgrade()
      {
         try
         {
            formNcoEditor.FormSettingsUpgrade();
            formRncUpdateMethodXML.FormSettingsUpgrade();
            formEncUpdateMethodXML.FormSettingsUpgrade();
         
            formObjectDisplayFilter.FormSettingsUpgrade();
            
            formChartInformation.FormSettingsUpgrade();
            formViewOpenCharts.FormSettingsUpgrade();
            
            formEncCatalogue.FormSettingsUpgrade();
            formImgCatalogue.FormSettingsUpgrade();
            formRncCatalogue.FormSettingsUpgrade();
            
            formCoastlineSelector.FormSettingsUpgrade();
            formErrors.FormSettingsUpgrade();
            formObjects.FormSettingsUpgrade();
            formRecentCharts.FormSettingsUpgrade();
            formSymbols.FormSettingsUpgrade();
            formSymbolEditor.FormSettingsUpgrade();
            
            formVesselSettings.FormSettingsUpgrade();
            
            formObjectQuery.FormSettingsUpgrade();
            
            formTestAllCharts.FormSettingsUpgrade();
            
            formWaypointListEditor.FormSettingsUpgrade();
            
            formAutoScaling.FormSettingsUpgrade();
            formTileCacheManager.FormSettingsUpgrade();
            formTileCacheAttribution.FormSettingsUpgrade();
            formTileCacheScanner.FormSettingsUpgrade();
            formTileCacheTraceOptions.FormSettingsUpgrade();
            
            formImgHeaderEditor.FormSettingsUpgrade();
            formImgInformation.FormSettingsUpgrade();
            formImgCoordinates.FormSettingsUpgrade();
            
            formRangeRing.FormSettingsUpgrade();
            
            formRncWarningOptions.FormSettingsUpgrade();
            formRncInformation.FormSettingsUpgrade();

            formNciTileCacheSelector.FormSettingsUpgrade();
            formNciTileCache.FormSettingsUpgrade();
            formNcvTileCache.FormSettingsUpgrade();

            formRncPalettes.FormSettingsUpgrade();
            formRncAlign.FormSettingsUpgrade();

            formMcgCatalogue.FormSettingsUpgrade();
            formMcgValidate.FormSettingsUpgrade();
            formMcgEditor.FormSettingsUpgrade();
            formMcgAlign.FormSettingsUpgrade();
            
            formRouteLineStyle.FormSettingsUpgrade();
            formRouteReport.FormSettingsUpgrade();
            
            formNotFollowing.FormSettingsUpgrade();
            formAlarmCrossTrack.FormSettingsUpgrade();
            formAlarmDeparture.FormSettingsUpgrade();
            formAlarmProximity.FormSettingsUpgrade();
            formAlarmGPS.FormSettingsUpgrade();
            formAlarmAIS.FormSettingsUpgrade();
            formAlarmWaypoint.FormSettingsUpgrade();
            formAlarmAnchor.FormSettingsUpgrade();
            formAlarmPopup.FormSettingsUpgrade();
            formAlarmDepth.FormSettingsUpgrade();
            formAlarmCPA.FormSettingsUpgrade();

            formGPS.FormSettingsUpgrade();
            formGpsLog.FormSettingsUpgrade();
            formGpsClock.FormSettingsUpgrade();
            formGpsFixData.FormSettingsUpgrade();
            formGpsSimulator.FormSettingsUpgrade();
            formGpsSignalData.FormSettingsUpgrade();

            formAIS.FormSettingsUpgrade();
            formAisFilter.FormSettingsUpgrade();
            formAisSimulator.FormSettingsUpgrade();
            formAisFilterType.FormSettingsUpgrade();
            formAisTail.FormSettingsUpgrade();

            formWebBrowser.FormSettingsUpgrade();

            formCM93toMCG.FormSettingsUpgrade();
            formCM93SelectGroup.FormSettingsUpgrade();

            formNamedLocation.FormSettingsUpgrade();

            formChartControlScript.FormSettingsUpgrade();

            formVMG.FormSettingsUpgrade();
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error0587", "ClassForms", ".Upgrade ... {0}", ex);
         }



      }
                 
      /// <summary>
      /// Gives each form its final close, in the listed order. As in Upgrade, one failing call ends
      /// the sequence, the remaining forms are not closed, and the failure is logged with its stack
      /// trace as Error0588. A null field, such as one left after a failed Create, throws here and
      /// is reported the same way.
      /// </summary>
      public static void Close()
      {
         try
         {
            formRncUpdateMethodXML.FormFinalClose();
            formEncUpdateMethodXML.FormFinalClose();
            formObjectDisplayFilter.FormFinalClose();
            formChartInformation.FormFinalClose();
            formViewOpenCharts.FormFinalClose();
            formEncCatalogue.FormFinalClose();
            formImgCatalogue.FormFinalClose();
            formRncCatalogue.FormFinalClose();
            formCoastlineSelector.FormFinalClose();
            formObjectInformationFiles.FormFinalClose();
            formErrors.FormFinalClose();
            formObjects.FormFinalClose();
            formRecentCharts.FormFinalClose();
            formSymbols.FormFinalClose();
            formSymbolEditor.FormFinalClose();
            formVesselSettings.FormFinalClose();
            formObjectQuery.FormFinalClose();
            formTestAllCharts.FormFinalClose();
            formWaypointListEditor.FormFinalClose();
            formAutoScaling.FormFinalClose();
            formTileCacheTraceOptions.FormFinalClose();
            formTileCacheManager.FormFinalClose();
            formTileCacheAttribution.FormFinalClose();
            formTileCacheScanner.FormFinalClose();
            formImgHeaderEditor.FormFinalClose();
            formImgInformation.FormFinalClose();
            formImgCoordinates.FormFinalClose();
            formRangeRing.FormFinalClose();
            formRncWarningOptions.FormFinalClose();
            formRncInformation.FormFinalClose();
            formNciTileCacheSelector.FormFinalClose();
            formNciTileCache.FormFinalClose();
            formNcvTileCache.FormFinalClose();
            formRncPalettes.FormFinalClose();
            formRncAlign.FormFinalClose();
            formMcgCatalogue.FormFinalClose();
            formMcgValidate.FormFinalClose();
            formMcgEditor.FormFinalClose();
            formMcgAlign.FormFinalClose();
            formRouteLineStyle.FormFinalClose();
            formRouteReport.FormFinalClose();
            formNotFollowing.FormFinalClose();
            formAlarmCrossTrack.FormFinalClose();
            formAlarmDeparture.FormFinalClose();
            formAlarmProximity.FormFinalClose();
            formAlarmGPS.FormFinalClose();
            formAlarmAIS.FormFinalClose();
            formAlarmWaypoint.FormFinalClose();
            formAlarmAnchor.FormFinalClose();
            formAlarmPopup.FormFinalClose();
            formAlarmDepth.FormFinalClose();
            formAlarmCPA.FormFinalClose();
            formGPS.FormFinalClose();
            formGpsLog.FormFinalClose();
            formGpsClock.FormFinalClose();
            formGpsFixData.FormFinalClose();
            formGpsSimulator.FormFinalClose();
            formGpsSignalData.FormFinalClose();
            formAIS.FormFinalClose();
            formAisFilter.FormFinalClose();
            formAisSimulator.FormFinalClose();
            formAisFilterType.FormFinalClose();
            formAisTail.FormFinalClose();
            formWebBrowser.FormFinalClose();
            formCM93toMCG.FormFinalClose();
            formCM93SelectGroup.FormFinalClose();
            formNamedLocation.FormFinalClose();
            formChartControlScript.FormFinalClose();
            formAttributionLinks.FormFinalClose();
         formNcoEditor.FormFinalClose();
         formChooseChartAction.FormFinalClose();

            formVMG.FormFinalClose();
         }
         catch (Exception ex)
         {

            ClassErrors.Write("Error0588", "ClassForms", $".Close ... {ex.Message}\r\n{ex.StackTrace}");
         }

      }

      /// <summary>
      /// Returns a top-left corner that keeps a form of the given size on the primary screen, and
      /// for resizable forms shrinks size through the ref parameter when the form is wider or
      /// taller than the screen. Only the primary screen's bounds are used, so a position saved on
      /// another monitor is pulled back onto the primary one. The caller's point is left untouched
      /// until every check has run.
      /// </summary>
      public static Point GetValidFormLocation(Point point, ref Size size, bool resizable)
      {
         try
         {
            int x;
            int y;

            x = point.X;
            y = point.Y;

            // Bounds is the whole screen including the taskbar area, not the working area, so a
            // form may still sit partly behind the taskbar.
            int maxWidth = Screen.PrimaryScreen.Bounds.Width;
            int maxHeight = Screen.PrimaryScreen.Bounds.Height;

            // If the point is undefined then centre the form on the screen
            if ((x == -1) && (y == -1))
            {
               // Example: a 1920x1080 screen and an 800x600 form give x = (1920 - 800) / 2 = 560
               // and y = (1080 - 600) / 2 = 240. Only the pair (-1, -1) counts as undefined; a
               // single -1 is clamped by the steps below instead.
               x = (maxWidth - size.Width) / 2;
               y = (maxHeight - size.Height) / 2;
            }

            // Make sure the top left point is not off the left side of the screen
            if (x < 0)
            {
               x = 0;
            }

            // Make sure the right edge is still on screen
            if ((x > 0) && (x + size.Width > maxWidth))
            {
               // Example on a 1920-wide screen: x = 1500 with width 800 gives 2300 > 1920, so x
               // becomes 1920 - 800 = 1120. An x of exactly 0 skips this step and leaves any
               // overhang to the width check below.
               x = maxWidth - size.Width;
            }

            // Make sure the form is not wider than the screen
            if ((x + size.Width > maxWidth) && resizable)
            {
               // Width is cut to the screen width only for resizable forms; a fixed-size form
               // keeps its size and can still extend past the right edge.
               size.Width = maxWidth;
            }

            // Make sure the top left Y is not off the top of the screen
            // Allow this to be a little off the top of the screen ( under caption bar) because of the MarinePlotter ribbon compression
            if (y < -(10))
            {
               // So a y from -10 to -1 is kept as given, while -11 or lower becomes 0.
               y = 0;
            }

            // Make sure the bottom edge is still on screen
            if ((y > 0) && (y + size.Height > maxHeight))
            {
               // Example: y = 700 with height 600 on a 1080-high screen gives 1300 > 1080, so y
               // becomes 480; as with x, a y of 0 or less skips this step.
               y = maxHeight - size.Height;
            }

            // Make sure the form is not taller than the screen
            if ((y + size.Height > maxHeight) && resizable)
            {
               // Same rule as for width: only resizable forms are shortened, here to the full
               // screen height.
               size.Height = maxHeight;
            }

            point.X = x;
            point.Y = y;

            return point;
         }
         catch (Exception ex)
         {
            // Because point is assigned only after all the checks, the value returned here is the
            // caller's original location.
            ClassErrors.Log("Error0589", $"ClassForms.GetValidFormLocation ({point.X},{point.Y}) ({size.Width},{size.Height}) {ex.Message}\r\n{ex.StackTrace}");
            return point;
         }
      }
      /// <summary>
      /// For callers that do not need the adjusted size: size is a copy of the caller's struct, so
      /// any shrinking done through ref is discarded and only the location comes back.
      /// </summary>
      public static Point GetValidFormLocation(Point point, Size size, bool resizable)
      {
         return GetValidFormLocation(point, ref size, resizable);
      }
      /// <summary>
      /// True when the settings backup folder holds at least one file ending in .backup. A missing
      /// folder makes Directory.GetFiles throw, and the exception passes to the caller;
      /// RestoreSettings catches it and reports false.
      /// </summary>
      public static bool BackupExists()
      {
         try
         {
            return Directory.GetFiles(ClassRegistry.GetSettingsBackupFolder(), "*.backup").Length == 0 ? false : true;
         }
         catch (Exception)
         {
            throw;
         }

      }
      /// <summary>
      /// Copies the current configuration file to the backup path, replacing any earlier backup. It
      /// returns true on success; a failed copy, for example when the source file is missing,
      /// throws to the caller instead of returning false.
      /// </summary>
      public static bool BackupSettings()
      {
         string fileName = ClassForms.GetConfigurationFile();
         string backupFileName = ClassRegistry.GetSettingsBackupPathName();

         try 
         { 
            System.IO.File.Copy(fileName, backupFileName, true);
         }
         catch (Exception)
         {
            throw;
         }

         return true;
      }
      /// <summary>
      /// Copies the backup over the configuration file's path. It returns true only when a backup
      /// exists and the copy completes; no backup, or any failure along the way, gives false, with
      /// failures logged as Error0590 rather than thrown.
      /// </summary>
      public static bool RestoreSettings()
      {
         try
         {
            if (BackupExists())
            {
               string fileName = ClassForms.GetConfigurationFile();
               string backupFileName = ClassRegistry.GetSettingsBackupPathName();


               int pos = fileName.LastIndexOf('\\');

               if (pos > -1)
               {
                  string folder = fileName.Substring(0, pos);

                  if (!Directory.Exists(folder))
                  {
                     try
                     {
                        System.IO.Directory.CreateDirectory(folder);
                     }
                     catch (Exception)
                     {
                        throw ;
                     }
                  }
               }

               // File exists, overwrite it with the backup so it is only replaced when the copy succeeds
               if (System.IO.File.Exists(fileName))
               {
                  try 
                  { 
                     System.IO.File.Copy(backupFileName, fileName, true);
                  }
                  catch (Exception)
                  {
                     throw;
                  }

                  return true;
               }
               else
               {
                  try 
                  { 
                     // No overwrite flag here, since the check above found no file; if one
                     // appeared in between, Copy would throw and the method would log and return
                     // false.
                     System.IO.File.Copy(backupFileName, fileName);
                  }
                  catch (Exception)
                  {
                     throw;
                  }

                  return true;
               }
            }
         }
         catch (Exception ex)
         {
            ClassErrors.Log("Error0590", $"ClassForms.RestoreSettings {ex.Message}\r\n{ex.StackTrace}");
         }

         return false;
      }
      /// <summary>
      /// Returns the full path of the per-user configuration file that holds the saved settings, on
      /// either runtime.
      /// </summary>
      public static string GetConfigurationFile()
      {
         try
         {
            // Under Mono the settings provider keeps user.config elsewhere than
            // OpenExeConfiguration reports; the provider's own path is the one in use.
            Type mono = Type.GetType("System.Configuration.CustomizableFileSettingsProvider, System");
            if (mono != null)
               return (string)mono.GetProperty("UserLocalFullPath", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            // Where that type is not found the lookup gives null and the path comes from
            // OpenExeConfiguration at the roaming-and-local user level, which is the local
            // user.config.
            return ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal).FilePath;
         }
         catch (ConfigurationErrorsException ex)
         {
            System.Windows.Forms.MessageBox.Show(ex.Message, "The MarinePlotter 'user.config' file is corrupted", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);

            ClassErrors.Log("Error0591", $"ClassForms.GetConfiurationFile {ex.Message}\r\n{ex.StackTrace}");

            // A corrupt file makes opening the configuration throw; the exception names the file
            // that failed, so callers still get a path to report, back up or delete after the user
            // has seen the error.
            return ex.Filename;
         }
      }

   }

}

/*
 * Builds the paths of the program's shared data folders, all under one root inside the
 * machine-wide common application-data folder, checks that the required ones exist, and can delete
 * the whole tree. Each sub-folder path is the root plus a backslash and a fixed name.
 * VerifyFoldersExist stops at the first missing folder by throwing. The public Delete removes the
 * tree only when it holds no files at all, and the private overload does the recursive removal.
 */
using System;
using System.IO;

namespace MarinePlotter
{
   public static class ClassFolders
   {

      /// <summary>
      /// Builds the root by plain string joining with backslashes, so the result follows Windows
      /// path syntax; no folder is created or checked here.
      /// </summary>
      public static string GetMarinePlotterApplicationDataFolder()
      {
         return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\DJM Questor Software\MarinePlotter\Application Data";
      }

      public static string GetAttributionFolder()
      {
         return GetMarinePlotterApplicationDataFolder() + @"\Attribution";
      }
      public static string GetWaypointIconsFolder()
      {
         return GetMarinePlotterApplicationDataFolder() + @"\Waypoint icons";
      }
      public static string GetCommonSoundsFolder()
      {
         return GetMarinePlotterApplicationDataFolder() + @"\Sounds";
      }
      public static string GetCommonSymbolTablesFolder()
      {
         return GetMarinePlotterApplicationDataFolder() + @"\SymbolTables";
      }
      public static string GetCommonSymbolizationFolder()
      {
         return GetMarinePlotterApplicationDataFolder() + @"\Symbolization";
      }
      /// <summary>
      /// Checks the root first, then attribution, symbolization, symbol tables and waypoint icons,
      /// throwing on the first one missing with its path at the end of the message. The sounds
      /// folder is not among those checked.
      /// </summary>
      public static void VerifyFoldersExist()
      {
         string message = @"Error2245 ClassFolders.VerifyFoldersExist: Could not find the required 'Application Data' folder";
         string folder;

         folder = GetMarinePlotterApplicationDataFolder() ;
         if (!Directory.Exists(folder))
         {
            throw new Exception($"{message} '{folder}'");
         }

         folder = GetAttributionFolder();
         if (!Directory.Exists(folder))
         {
            throw new Exception($"{message} '{folder}'");
         }

         folder = GetCommonSymbolizationFolder();
         if (!Directory.Exists(folder))
         {
            throw new Exception($"{message} '{folder}'");
         }

         folder = GetCommonSymbolTablesFolder ();
         if (!Directory.Exists(folder))
         {
            throw new Exception($"{message} '{folder}'");
         }

         folder = GetWaypointIconsFolder();
         if (!Directory.Exists(folder))
         {
            throw new Exception($"{message} '{folder}'");
         }
      }

      /// <summary>
      /// Removes the data tree only when no file exists anywhere beneath it: the loop body runs for
      /// the first file found, logs and returns, so only a tree of empty folders is deleted. Errors
      /// from the recursive removal are logged as Error2241 rather than thrown. A missing root
      /// makes EnumerateFiles throw, and that exception is not caught here.
      /// </summary>
      public static void Delete()
      {
         string folder = GetMarinePlotterApplicationDataFolder();

         foreach (string file in Directory.EnumerateFiles(folder, "*.*", SearchOption.AllDirectories))
         {
            ClassErrors.Write("Error2245", "ClassFolders", $"Could not delete the non-empty folder: '{folder}'");
            return;

         }

         try
         {
            Delete(folder);
         }
         catch (Exception ex)
         {
            ClassErrors.Write("Error2241", "ClassFolders", $"{ex.Message}:\r\n'{folder}'");
         }

         return;
      }

      /// <summary>
      /// Depth-first removal: files in this folder go first, then each sub-folder by recursion, and
      /// the folder itself last, because Directory.Delete without the recursive flag fails on a
      /// non-empty folder. Each failure is rethrown with the folder, and for files the file, named
      /// in the message.
      /// </summary>
      private static void Delete(string folder)
      {
         foreach (string file in Directory.EnumerateFiles(folder, "*.*", SearchOption.TopDirectoryOnly))
         {
            try
            { 
               File.Delete(file);
            }
            catch (Exception ex)
            {
               throw new Exception($"ClassFolders.Delete '{folder}'. Could not delete the file '{file}'. {ex.Message}");
            }
         }


         foreach (string subFolder in Directory.EnumerateDirectories(folder, "*", SearchOption.TopDirectoryOnly))
         {
            try
            {
               Delete(subFolder);
            }
            catch (Exception)
            {
               throw;
            }
         }

         try 
         { 
            Directory.Delete(folder);
         }
         catch (Exception ex)
         {
            throw new Exception($"ClassFolders.Delete '{folder}'. {ex.Message}");
         }
      }

   }
}

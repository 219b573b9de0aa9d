/*
 * Finds the compiled help (.chm) file and opens its topics in separate hh.exe windows, one per
 * topic. The processes dictionary maps each topic page to the id of the hh.exe process showing it.
 * ShowHelp uses it to avoid opening a second window for a topic that is already open, and Close
 * and CloseAll use it to kill those windows.
 */
using System.IO;
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.IO.Ports;
using System.Runtime.InteropServices.ComTypes;

namespace MarinePlotter
{
  static class ClassHelp
  {
    public static SortedDictionary<string, int> processes = new SortedDictionary<string, int>();

    public static string GetHelpFile()
    {
      string file = ClassRegistry.GetHelpFile();
      // The lookup order is the registry path, then a file beside the executable, then the Program
      // Files (x86) install folder, then the user's choice in a file dialog.
      if (string.IsNullOrWhiteSpace(file) || !File.Exists(file))
      {
        file = Application.StartupPath + "\\MarinePlotter Help.chm";
        // Lowercasing and removing build folder names turns, for example,
        // C:\Src\App\bin\Debug\MarinePlotter Help.chm into c:\src\app\marineplotter help.chm.
        file = file.Trim().ToLower();

        // correct any release/debug/bin folder
        file = file.Replace("\\release", "");
        file = file.Replace("\\debug", "");
        file = file.Replace("\\bin", "");
      }
      if (!File.Exists(file))
      {
        // hack for advanced installer package, should use a registry setting
        string file64 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFilesX86);
        file64 += @"\DJM Questor Software\MarinePlotter\MarinePlotter Help.chm";
        if(File.Exists(file64))
        {
          return file64;
        }

        // show open file dialog with this name to find location
        if (ClassForms.formMarinePlotter != null) // don't do this in autotest / offline mode
        {
          // Without the main form this question is skipped and the file dialog opens straight
          // away.
          if (MessageBox.Show(ClassForms.formMarinePlotter,
            string.Format("Could not find the file:\r\n\r\n{0}\r\n\r\n", file) +
            "Do you want to browse for the Help file?",
            "Could open the Help file",
            MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
          {
            return null;
          }
        }
        OpenFileDialog form = new OpenFileDialog();
        form.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        form.Title = "Select the MarinePlotter Help (chm) file  . . .";
        form.FileName = "MarinePlotter Help.chm";
        if (form.ShowDialog(ClassForms.formMarinePlotter) != DialogResult.OK)
        {
          return null; // we can't get help ..
        }

        // Saving the chosen path lets the next call find the file at the first step.
        ClassRegistry.SetHelpFile(form.FileName);
        file = form.FileName;
      }
      return file;
    }
    public static void ShowHelp(Form form, string topic = "")
    {
      if (string.IsNullOrWhiteSpace(topic))
      {
        topic = form.Name + ".htm";
      }

      // GetProcessById throws when no process has that id. That is how a help window the user has
      // closed is detected and its stale entry dropped before a new one is added. A live id
      // returns early without opening a duplicate.
      if (processes.ContainsKey(topic))
      {
        try
        {
          Process process2 = Process.GetProcessById(processes[topic]);
          if (process2 != null)
          {
            // this path is taken if process id is still open
            return;
          }
        }
        catch (Exception)
        {
          // the process has been closed by some other means
          processes.Remove(topic);
        }
      }

      string helpFile = ClassHelp.GetHelpFile();
      if (helpFile == null)
      {
        return; // we can't get help ....
      }

      // hh.exe takes the chm path and the page inside it joined by "::", e.g.
      // help.chm::/topics/FormMain.htm for a form named FormMain.
      Process process = Process.Start(new ProcessStartInfo()
      {
        FileName = "hh.exe",
        Arguments = string.Format("{0}::/topics/{1}", helpFile, topic),
      });

      // Process.Start can return null; nothing is recorded then, so a later call starts another
      // window.
      if (process != null)
      {
        processes.Add(topic, process.Id);
      }
    }

    public static void Close(Form form, string topic = "")
    {
      if (string.IsNullOrWhiteSpace(topic))
      {
        topic = form.Name + ".htm";
      }
      if (processes.ContainsKey(topic))
      {
        try
        {
          Process process = Process.GetProcessById(processes[topic]);
          if (process != null)
          {
            process.Kill();
          }
        }
        catch (Exception)
        {
        }
        // The entry is removed even when the lookup or Kill throws, so the topic can be opened
        // again later.
        processes.Remove(topic);
      }
    }

    public static void CloseAll()
    {
      // Unlike Close, this leaves every entry in processes.
      foreach (string topic in processes.Keys)
      {
        try
        {
          Process process = Process.GetProcessById(processes[topic]);
          if (process != null)
          {
            process.Kill();
          }
        }
        catch (Exception)
        {
        }
      }
    }
  }
}

/*
 * Helps the user restart the program with administrator rights and reports whether it already has
 * them. OpenLocation asks first, opens Explorer with the executable selected, and shows how to use
 * Run as administrator. It then closes the main form.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Security.Principal;

namespace MarinePlotter
{
	public static class ClassUAC
	{
		public static void OpenLocation(Form form)
		{
			// show the user the location of the executable exe
			if (MessageBox.Show (form, "To start the MarinePlotter with \"Run as administrator\",\r\n" 
				    + "\r\nClick 'Yes' to open the MarinePlotter.exe location. The Windows Explorer will open and will display the MarinePlotter.exe file. Additional instruction will follow . . ."
				    + "\r\nClick 'No' to ignore and continue."
				,"Do you want to open the MarinePlotter.exe location?", MessageBoxButtons.YesNo) == DialogResult.No) 
			{
				return;
			}
			try
			{
				// The /select, argument makes Explorer open the containing folder with the file
				// highlighted.
				Process.Start ("Explorer.exe", "/select," + Application.ExecutablePath);
			}
			catch(Exception ex) {
				MessageBox.Show (string.Format ("ClassUAC.OpenLocation ... {0}", ex.Message), "Could not find MarinePlotter.exe");
				return;
			}
			MessageBox.Show (form, "First, read these instructions then select OK to close the program."
				+ "\r\n\r\nAfter closing the program, go to the already opened Windows Explorer,"
				+ "\r\n - select the MarinePlotter.exe file and then "
				+ " - select the \"File\" menu \"Run as administrator\" command."
				, "How to restart the MarinePlotter application");
			// close the current application
			ClassForms.formMarinePlotter.Close();
		}

		public static bool IsAdministrator()
		{
			// Checks the Windows identity of the current process. Under UAC, an administrator
			// account that is not elevated generally reports false here.
			return new WindowsPrincipal (WindowsIdentity.GetCurrent ()).IsInRole (WindowsBuiltInRole.Administrator);
		}

	} // end of class
}

/*
 * Reports memory figures through the Visual Basic ComputerInfo class and writes them to the error
 * log when memory runs out.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MarinePlotter
{
  class ClassMemory
  {
    public static bool AreBytesAvailable(UInt32 bytes)
    {
      // The comparison is strict, so a request equal to the available physical memory counts as
      // not available; virtual memory is not considered.
      return bytes < AvailablePhysicalMemory();
    }

    public static bool Error(string source, UInt32 requiredBytes)
    {
      Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
      // log some diagnostics
      ClassErrors.Write("Error0592", source, ".Error: Out of memory.");
      ClassErrors.Write("Error0593", source, string.Format(".Error: Available physical memory {0}", computerInfo.AvailablePhysicalMemory));
      ClassErrors.Write("Error0594", source, string.Format(".Error: Available virtual memory {0}", computerInfo.AvailableVirtualMemory));
      ClassErrors.Write("Error0595", source, string.Format(".Error: Total physical memory {0}", computerInfo.TotalPhysicalMemory));
      ClassErrors.Write("Error0596", source, string.Format(".Error: Total virtual memory {0}", computerInfo.TotalVirtualMemory));
      ClassErrors.Write("Error0597", source, string.Format(".Error: Required memory {0}", requiredBytes));
      // Always returns false after logging, so a caller can return its result directly as a
      // failure.
      return false;
    }

    public static int PercentPhysicalMemoryUsed()
    {
      Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
      // Unsigned 64-bit integer division truncates: 3 GB free of 8 GB total gives 100*3/8 = 37, so
      // the result is 63.
      return 100 - (int)(100ul * computerInfo.AvailablePhysicalMemory / computerInfo.TotalPhysicalMemory);
    }

    public static UInt64 AvailableVirtualMemory()
    {
      Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
      return computerInfo.AvailableVirtualMemory;
    }

    public static UInt64 AvailablePhysicalMemory()
    {
      Microsoft.VisualBasic.Devices.ComputerInfo computerInfo = new Microsoft.VisualBasic.Devices.ComputerInfo();
      return computerInfo.AvailablePhysicalMemory;
    }
  }
}

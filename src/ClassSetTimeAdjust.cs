/*
 * Enables the Windows system-time privilege on the current process token so the program may change
 * the clock. SafeTokenHandle wraps a native handle and closes it with CloseHandle when released.
 * SetPrivilege opens the process token, looks up the privilege identifier by name, then applies
 * it, throwing at the first step that fails.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace MarinePlotter
{
    /// <summary>
    /// Zero or -1 counts as an invalid handle through the base class, and ReleaseHandle is called
    /// only for handles the instance owns.
    /// </summary>
    internal sealed class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// Shared non-owning instance around zero, so disposing it never calls CloseHandle.
        /// </summary>
        private static readonly SafeTokenHandle invalid = new SafeTokenHandle(IntPtr.Zero, false);

        internal SafeTokenHandle() : this(IntPtr.Zero) { }

        internal SafeTokenHandle(IntPtr handle) : this(handle, true) { }
        internal SafeTokenHandle(IntPtr handle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(handle);
        }
        internal static SafeTokenHandle InvalidHandle
        {
            get { return invalid; }
        }

        protected override bool ReleaseHandle()
        {
            return NativeMethods.CloseHandle(handle);
        }
    }

    internal static class SetTimeAdjustPrivilege
    {
        /// <summary>
        /// Flag values from the Windows token API; the two access rights are OR-ed together when
        /// the token is opened.
        /// </summary>
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        internal const String SE_SYSTEMTIME_NAME = "SeSystemtimePrivilege";

        public static void SetPrivilege()
        {
            try
            {
                // GetCurrentProcess returns a pseudo-handle for this process, which needs no
                // closing.
                IntPtr myProcess = NativeMethods.GetCurrentProcess();

                NativeMethods.TokPriv1Luid tp;
                IntPtr hproc = new IntPtr(0);

                // Get a token for this process.
                if (!NativeMethods.OpenProcessToken(myProcess, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref hproc))
                {
                    Console.WriteLine("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                    throw new Exception("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                }

                // One privilege entry marked enabled; Luid is filled in by the lookup below.
                tp.Luid = 0;
                tp.Count = 1;
                tp.Attr = SE_PRIVILEGE_ENABLED;

                // Get the LUID for time privilege.
                if (!NativeMethods.LookupPrivilegeValue(null, SE_SYSTEMTIME_NAME, ref tp.Luid))
                {
                    Console.WriteLine("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                    throw new Exception("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                }

                // Adjust process token privileges.
                if (!NativeMethods.AdjustTokenPrivileges(hproc, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero))
                {
                    Console.WriteLine("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                    throw new Exception("ClassSetTimeAdjust.SetPrivilege ... OpenProcessToken failed");
                }

            }

            catch (Exception e)
            {
                // Every failure, including those thrown above, is logged and rethrown as a plain
                // Exception carrying the message text.
                Console.WriteLine("ClassSetTimeAdjust.SetPrivilege ...  ... {0}", e.Message);
                throw new Exception("ClassSetTimeAdjust.SetPrivilege ... " + e.Message);
            }


        }

    }
}

/*
 * Wraps the Win32 SetThreadExecutionState call to keep the system and display awake or to release
 * that request. PreventSleep combines ES_CONTINUOUS with the display and system flags so the
 * request lasts until changed. AllowSleep passes ES_CONTINUOUS alone, which clears the earlier
 * requirements.
 */
using System;
using System.Runtime.InteropServices;

namespace MarinePlotter
{
    public static class ClassNativeMethods
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern ExecutionState SetThreadExecutionState(ExecutionState esFlags);
        [FlagsAttribute]
        private enum ExecutionState : uint
        {
            EsAwaymodeRequired = 0x00000040,
            EsContinuous = 0x80000000,
            EsDisplayRequired = 0x00000002,
            EsSystemRequired = 0x00000001,
        }
        public static void PreventSleep() => SetThreadExecutionState(ExecutionState.EsDisplayRequired|ExecutionState.EsSystemRequired | ExecutionState.EsContinuous);
        public static void AllowSleep() => SetThreadExecutionState(ExecutionState.EsContinuous);
    }
}

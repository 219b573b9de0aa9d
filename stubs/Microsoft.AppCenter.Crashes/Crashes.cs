// Stand-in for Microsoft.AppCenter.Crashes (the App Center crash-reporting SDK), which no package
// registry serves here. It holds only what MarinePlotter calls, and it reports nowhere: nothing is
// sent, stored or shown. MarinePlotter keeps its own error log (ClassErrors) either way.
using System;

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>
    /// The user's answer to "send the crash report?".
    /// </summary>
    public enum UserConfirmation
    {
        DontSend,
        Send,
        AlwaysSend
    }

    public static class Crashes
    {
        /// <summary>
        /// The real SDK queues the exception for upload; here it goes nowhere.
        /// </summary>
        public static void TrackError(Exception exception)
        {
        }

        /// <summary>
        /// The real SDK sends or drops the pending crash reports on this answer; here there are none.
        /// </summary>
        public static void NotifyUserConfirmation(UserConfirmation userConfirmation)
        {
        }
    }
}

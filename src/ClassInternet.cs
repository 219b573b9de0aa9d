/*
 * Tracks whether the internet is reachable from a background thread that, once a second, sends an
 * asynchronous ping with a 100 ms timeout to the next of four public hosts in turn. The ping's
 * completion handler sets IsConnected to true only for a successful reply. When the system reports
 * no network at all, the loop sets it false without pinging. WatchInternetConnection either starts
 * the thread, or clears IsEnabled and waits for the loop to finish its current pass.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Threading;

namespace MarinePlotter
{
    public static class ClassInternet
    {
        public static bool IsConnected { get; private set; } = false;
        private static readonly List<string> sites = new List<string>()
        {
            "www.microsoft.com", "maps.google.com", "www.google.com", "www.bing.com"
        };
        /// <summary>
        /// Round-robin index into sites: 0, 1, 2, 3, then back to 0.
        /// </summary>
        private static int i = 0;
        private static Thread thread = null;
        private static bool IsEnabled = false;

        public static void WatchInternetConnection(bool enabled)
        {
            if (enabled)
            {
                IsEnabled = true;
                thread = new Thread(WatchConnection) { IsBackground = true };
                thread.Start();
            }
            else
            {
                IsEnabled = false;
                DateTime start = DateTime.Now;
                while (thread != null && thread.IsAlive)
                {
                    if ((int)(DateTime.Now - start).TotalSeconds > 5000)
                    {
                        thread.Abort();
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
        }
        private static void WatchConnection()
        {
            while (IsEnabled)
            {
                if (NetworkInterface.GetIsNetworkAvailable())
                {
                    try
                    {
                        // A failed send is swallowed below, leaving IsConnected at its last value
                        // while the loop continues.
                        Ping p = new Ping();
                        p.PingCompleted += new PingCompletedEventHandler(P_PingCompleted);
                        p.SendAsync(sites[i], 100);
                        if (++i >= sites.Count) i = 0;
                    }
                    catch (Exception) { }
                }
                else IsConnected = false;
                Thread.Sleep(1000);
            }
        }
        private static void P_PingCompleted(object a, PingCompletedEventArgs e) => IsConnected = e.Error == null && e.Reply != null && e.Reply.Status == IPStatus.Success;
    }
}

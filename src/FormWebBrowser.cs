// FormWebBrowser

namespace MarinePlotter
{
    using Ionic.Zip;
    using Ionic.Zlib;
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// A WinForms window around a WebBrowser control, used both as an interactive browser and as a
    /// hidden tile fetcher. GetImage and Download register a URL in downloadList, navigate, and
    /// pump messages until the browser settles. WebBrowser_DocumentCompleted then renders the page
    /// into a 256x256 bitmap and stores it on the matching entry. The bTerminate field is shared by
    /// every wait loop and event handler, so setting it stops any download in progress.
    /// </summary>
    public class FormWebBrowser : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.Timer timerLoading;
        private System.Windows.Forms.Timer timerUpdateButtons;
        public System.Windows.Forms.WebBrowser webBrowser;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.ToolStripButton backButton;
        private System.Windows.Forms.ToolStripButton forwardButton;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox;
        private System.Windows.Forms.ToolStripButton goButton;
        private System.Windows.Forms.ToolStripButton stopButton;
        private System.Windows.Forms.ToolStripButton refreshButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton homeButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton searchButton;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripDropDownButton menuOptions;
        private System.Windows.Forms.ToolStripMenuItem menuScan;
        private System.Windows.Forms.ToolStripMenuItem menuListInner;
        private ToolStripEx toolStripAddress;
        private System.Windows.Forms.ToolStripMenuItem menuListOuter;
        /// <summary>
        /// Owns the two timers and the tooltip, and is disposed in Dispose together with the brush
        /// and the pen.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// InitializeComponent must run first because the handlers below attach to the webBrowser
        /// it creates. LoadFormSettings comes last because it positions the form and fills the
        /// address box. Setting Owner to the main form lets Form_Closing reactivate that window
        /// when this one hides.
        /// </summary>
        public FormWebBrowser()
        {
            this.InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;

            // These three browser events are wired here; the other browser events are wired inside
            // InitializeComponent.
            this.webBrowser.CanGoBackChanged += new System.EventHandler(this.WebBrowser_CanGoBackChanged);
            this.webBrowser.CanGoForwardChanged += new System.EventHandler(this.WebBrowser_CanGoForwardChanged);
            this.webBrowser.DocumentTitleChanged += new System.EventHandler(this.WebBrowser_DocumentTitleChanged);

            this.LoadFormSettings();
        }

        /// <summary>
        /// Only the host instance upgrades the stored settings and writes them back. Every
        /// instance, host or client, then reloads them so its location and size match the stored
        /// values.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Check if this is the Host and upgrade settings, if so

            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                // Upgrade copies values forward from earlier stored settings; without the Save
                // that follows, the next Reload would not see them.
                this.formSettings.Upgrade();

                // Upgrade() does not save the settings upgrade.
                // The easiest method is to save the setting file now.

                this.formSettings.Save();
            }

            this.LoadFormSettings();
        }

        /// <summary>
        /// Navigates to pathname and blocks the UI thread with a DoEvents loop until
        /// WebBrowser_DocumentCompleted sets bNavigationCompleted or something sets bTerminate. It
        /// then polls the page for up to about five seconds for the version marker or "Sorry" text.
        /// When checkVersion is set, it finally compares the page's tile version with the stored
        /// command through ScanVersions. It returns false if navigation throws or the version scan
        /// fails, and true otherwise.
        /// </summary>
        public bool SetAddress(String pathname, bool checkVersion, bool reportNoChange)
        {
            // Both flags are reset before navigating, so that a true value left over from an
            // earlier page cannot end the wait below at once.
            this.bTerminate = false; // If True, then terminate in-process tasks
            this.bNavigationCompleted = false;

            // The Contains check keeps the address list free of duplicates when the same address
            // is requested again.
            if (!this.toolStripComboBox.Items.Contains(pathname))
                this.toolStripComboBox.Items.Add(pathname);

            this.toolStripComboBox.SelectedItem = pathname;

            try
            {
                this.Navigate(pathname);
            }
            catch (Exception ex)
            {
                // The form is shown and activated before the message box so the box has a visible
                // owner. Close does not dispose the form, because Form_Closing cancels the close
                // and hides the window.
                this.Show();
                this.Activate();
                System.Windows.Forms.MessageBox.Show(this, string.Format("URL: {0}\r\n{1}",
                    pathname, ex.Message), "Could not navigate to the URL");

                this.Close();
                return false;
            }

            // The wait cursor and yellow status mark the blocking wait; the cursor is cleared
            // after the polling loop.
            this.UseWaitCursor = true;
            this.labelStatus.BackColor = Color.Yellow;
            this.labelStatus.Text = "Going to web-page";

            // bNavigationCompleted is set only at the end of DocumentCompleted, so this waits for
            // the page to finish. The flag is cleared at the start of each SetAddress call.
            while (!this.bTerminate && !this.bNavigationCompleted)
            {
                // DoEvents lets the browser's events run on this same UI thread; without it the
                // completion flag could never be set while this loop spins. The 20 ms sleep keeps
                // the loop from using a full core.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            // countError holds the number of "Sorry" hits found on the previous pass, and
            // isVersion records whether the version marker appeared.
            int countError = 0;
            bool isVersion = false;
            // Wait for it to complete
            for (int iii = 0; (iii < 50) && !this.bTerminate; iii++)
            {
                // Timeout: 50 x 100 = 5000 milliseconds

                if (this.webBrowser.Document != null)
                    if (this.webBrowser.Document.Body != null)
                        if (this.webBrowser.Document.Body.InnerHtml != null)
                        {
                            // The version marker in the body text means the page has produced its
                            // tile references, so polling stops early.
                            if (this.webBrowser.Document.Body.InnerHtml.Contains("kh?v="))
                            {
                                isVersion = true;
                                break; // Download completed
                            }
                        }


                // The search start is reset on each pass of the outer loop, so every pass scans
                // the current body text from the beginning.
                int foundAt = 0;
                if (this.webBrowser.Document != null)
                    if (this.webBrowser.Document.Body != null)
                        if (this.webBrowser.Document.Body.InnerHtml != null)
                        {
                            String html = this.webBrowser.Document.Body.InnerHtml;

                            // The test uses the count from the previous pass, so "Sorry" text must
                            // be seen on one pass before a later pass gives up early.
                            if (countError > 3)
                                break;

                            // foundAt is not advanced past a match. A body with one "Sorry" is
                            // therefore found at the same index ten times and gives countError =
                            // 10, which is more than 3 and ends the next pass. A body without it
                            // leaves countError at 0.
                            countError = 0;
                            for (int iiii = 0; iiii < 10; iiii++)
                            {
                                if ((foundAt = html.IndexOf("Sorry", foundAt)) < 0)
                                    break;
                                countError++;
                            }
                        }

                // Each pass lasts about 100 ms, and 50 passes make the five-second limit. Sleep(0)
                // then gives up the rest of the thread's time slice.
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(100);
                System.Threading.Thread.Sleep(0);
            }

            this.UseWaitCursor = false;

            // The warning dialogs appear only when the scan failed and the version marker was
            // never seen. When the marker was seen, the method returns false quietly, because the
            // scan itself already showed its own message.
            if (checkVersion)
                if (!this.ScanVersions(reportNoChange))
                {
                    // Stop on abort only
                    if (!isVersion)
                    {
                        this.Show();
                        this.Activate();
                        // More than 3 "Sorry" hits selects the firmer wording; otherwise the
                        // softer warning is used.
                        if (countError > 3)
                            System.Windows.Forms.MessageBox.Show(this, "Sorry we have no images here - possibly due to excessive downloads, GoogleMaps might have temporarily block your access.\r\n\r\nTry again after 24-hours or more.", "GoogleMaps tile version check", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                        else
                            System.Windows.Forms.MessageBox.Show(this, "If the satellite image is not visible and possibly due to excessive downloads, GoogleMaps might have temporarily block your access.\r\n\r\nTry again after 24-hours or more.", "GoogleMaps tile version check", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                        this.Close();
                    }

                    return false; // This is needed for the .SelectedIndexChanged event
                }

            return true; // OK
        }

        /// <summary>
        /// Downloads one tile described by data. It first makes sure the source's command has a {4}
        /// slot for the version, then retries up to five times. Each attempt builds the URL,
        /// registers it in downloadList, navigates and waits; DocumentCompleted consumes the entry
        /// and sets data.image. It returns true only when an image was stored. It sets terminate to
        /// true whenever it quits because bTerminate was raised.
        /// </summary>
        public bool GetImage(ClassTileDownloadParameters data, ref Boolean terminate)
        {
            // Monitor locks are reentrant, so this lock keeps out other threads only. A second
            // call that arrives through DoEvents on the same thread is not blocked by it.
            lock (getTileLock)
            {
                // The flag is cleared at the start so that a stop raised during an earlier tile
                // does not cancel this one.
                this.bTerminate = false; // If True, then terminate in-process tasks

                if (this.Visible)
                {
                    try
                    {
                        // The address toolbar is hidden while tiles download, and any exception
                        // from hiding it is ignored. Form_VisibleChanged shows it again the next
                        // time the form becomes visible.
                        this.toolStripAddress.Hide(); // This causes an error notice on hide
                    }
                    catch (Exception)
                    {
                    }
                }

                ClassAttribution attribution = ClassTiles.GetAttribution(data.source);
                if (attribution == null)
                    return false;

                String cmd = attribution.cmd;
                // The command is rewritten in place on the shared attribution object, so later
                // calls already find {4} and skip this step. For example, with "a/kh?v=7&&x",
                // offset points at the '/'. Keeping offset + 6 characters keeps "a/kh?v=", then
                // "{4}" is added, then the text from "&&" on, giving "a/kh?v={4}&&x".
                if (!cmd.Contains("{4}"))
                {
                    int offset = cmd.IndexOf("/kh?v=");
                    if (offset < 0)
                    {
                        ClassErrors.Write("Error2112", "FormTileCacheManager",
                          string.Format(".CheckTileVersion: Invalid GoogleMaps attribution file. The '/kh?v=' is missing in attribution cmd='{0}'" +
                            "\r\nSource='{1}', Url='{2}', Servers='{3}', bChart='{4}', FLipY='{5}'",
                          cmd, attribution.source, attribution.url, attribution.servers, attribution.bChart, attribution.flipY));

                        return false;
                    }

                    // The rewrite needs an "&&" after the version number to mark where the old
                    // number ends; without it the command is logged and left unchanged.
                    int start = cmd.IndexOf("&&");
                    if (start < 0)
                    {
                        ClassErrors.Write("Error2120", "FormTileCacheManager", 
                            ".CheckTileVersion: Invalid GoogleMaps attribution file. The '/kh?v=#&&' is missing '&&' in attribution cmd '"
                            + cmd + "'");

                        return false;
                    }

                    attribution.cmd = cmd.Substring(0, offset + 6) + "{4}" + attribution.cmd.Substring(start);
                }

                Random rand = new Random();

                // retry is tested before it is incremented. Passes with retry 0 through 4 make
                // requests and the pass with retry 5 gives up, so there are five attempts. Every
                // attempt after the first waits one second.
                int retry = 0;
                for (; ; )
                {
                    if (retry > 4)
                    {
                        ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                        return false;
                    }

                    if (retry++ > 0)
                    {
                        System.Console.WriteLine("WebBrowser retries {0}", retry);
                        System.Threading.Thread.Sleep(1000);
                    }

                    String url;
                    // A single-server command has no server slot, so its arguments start at X. The
                    // X, Y, level and version then fill slots {0}..{3}. A multi-server command
                    // puts the server in {0}, so the same values move up to {1}..{4}. The command
                    // text must match whichever layout is used here. The single-server call also
                    // passes the version for {4}, the slot inserted above.
                    if (attribution.servers.Length <= 1)
                        url = string.Format(attribution.cmd, (int)data.tp.X, (int)data.tp.Y, data.level,
                       FormMarinePlotter.GoogleMapsTileVersion, FormMarinePlotter.GoogleMapsTileVersion);
                    else
                    {
                        // The upper bound of Random.Next is exclusive, so the index falls in 0 to
                        // Length - 1, and each server is picked with equal chance.
                        int iii = rand.Next(0, attribution.servers.Length);
                        if (iii < 0 || iii > attribution.servers.Length - 1) iii = 0;

                        String server = attribution.servers[iii];
                        url = string.Format(attribution.cmd, server, (int)data.tp.X, (int)data.tp.Y, data.level,
                       FormMarinePlotter.GoogleMapsTileVersion);

                        if (attribution.servers.Length < iii)
                            iii = 0;

                        // Records which server received this request so the cache manager can show
                        // per-server counts.
                        ClassForms.formTileCacheManager.SetServerRequests(server);
                    }

                    // The full request URL is kept on the parameters so later handlers, such as
                    // the 404 counter, can see which tile failed.
                    data.srcFile = url;
                    String step;
                    // The action word comes from the cache manager's mode. When neither the
                    // missing nor the delete mode is checked, the tile counts as an "other" error
                    // and nothing is requested.
                    if (ClassForms.formTileCacheManager.IsButtonMissingChecked())
                        step = "Downloading";

                    else
                        if (ClassForms.formTileCacheManager.IsButtonDeleteChecked())
                        step = "DELETING";

                    else
                    {
                        ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                        return false;
                    }

                    if (this.bTerminate)
                    {
                        terminate = true;
                        return false;
                    }

                    // Only the text shown to the user is changed here; url itself is used for the
                    // request. Each '&' is doubled so the label shows it literally instead of as a
                    // mnemonic marker. The part from "key=" up to the next '/' is cut out, so
                    // "a?key=K/b" is shown as "a?b". Without a '/' after it the text is left
                    // whole.
                    String tmp = url;
                    tmp = tmp.Replace("&", "&&");
                    int offset1 = tmp.IndexOf("key=");
                    if (offset1 > -1)
                    {
                        String tmp1 = tmp.Substring(0, offset1);
                        int offset2;
                        if ((offset2 = tmp.IndexOf("/", offset1 + 1)) > -1)
                        {
                            String tmp2 = tmp.Substring(offset2 + 1);
                            tmp = tmp1 + tmp2;
                        }
                    }

                    // The main form's wait display is updated with the current progress-bar
                    // visibility, so showing this message does not change it.
                    Boolean bProgressBarVisible = ClassForms.formMarinePlotter.ProgressBarVisible();
                    String msg = String.Format("{0} {1}", step, tmp);
                    ClassForms.formMarinePlotter.ShowWait(true, msg, bProgressBarVisible, true);

                    System.Windows.Forms.Application.DoEvents();

                    // Check for connection
                    if (ClassInternet.IsConnected)
                        ClassForms.formTileCacheManager.SetConnected("true");

                    else
                    {
                        // Wait for connection
                        if (this.bTerminate)
                        {
                            terminate = true;
                            return false;
                        }

                        // Polls once a second until the connection returns or a stop is requested.
                        // The loop can also end because of bTerminate; the status is still set to
                        // connected, and the check right after returns.
                        while (!ClassInternet.IsConnected && !this.bTerminate)
                        {
                            ClassForms.formTileCacheManager.SetConnected("false");
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1000);
                            this.Refresh();
                        }

                        ClassForms.formTileCacheManager.SetConnected("true");
                    }

                    if (this.bTerminate)
                    {
                        terminate = true;
                        return false;
                    }

                    // Any image left from an earlier tile is disposed and cleared first, because
                    // the final result is judged only by whether DocumentCompleted set data.image
                    // again.
                    if (data.image != null)
                    {
                        data.image.Dispose();
                        data.image =  null;
                    }
                    // The key is the exact URL text. DocumentCompleted looks it up with
                    // e.Url.OriginalString, so the browser must report the same string for the
                    // tile to be matched.
                    if (!this.downloadList.ContainsKey(url))
                        this.downloadList.Add(url, data); // need this to process DocumentCompleted when the event does not have the 'e.Url' source (e.g. inline png's) 

                    // Marks one request as pending; DocumentCompleted sets it back to zero when it
                    // handles the matching URL.
                    ClassForms.formTileCacheManager.SetPending(1);

                    try
                    {
                        this.Navigate(url);
                    }
                    catch (Exception ex)
                    {
                        // A navigation exception ends the whole call without retrying and without
                        // setting terminate.
                        ClassErrors.Write("Error2054", "FormWebBrowser",
                            String.Format(".GetImage URL: {0}\r\n{1}",
                            url, ex.Message));

                        return false;
                    }

                    if (this.bTerminate)
                    {
                        terminate = true;
                        return false;
                    }

                    // ReadyState reaching Complete and IsBusy turning false are waited for one
                    // after the other, because the control can report one before the other.
                    while (this.webBrowser.ReadyState != WebBrowserReadyState.Complete && !this.bTerminate)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    if (this.bTerminate)
                    {
                        terminate = true;
                        return false;
                    }

                    while (this.webBrowser.IsBusy && !this.bTerminate)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }

                    if (this.bTerminate)
                    {
                        terminate = true;
                        return false;
                    }

                    // Check for connection
                    if (!ClassInternet.IsConnected)
                    {
                        // If the connection dropped during the load, the loop waits for it to
                        // return and then starts another attempt without breaking. Any
                        // downloadList entry for this URL is left in place, and the next attempt
                        // skips adding it again.
                        while (!ClassInternet.IsConnected && !this.bTerminate)
                        { // Wait for connection
                            ClassForms.formTileCacheManager.SetConnected("false");
                            System.Windows.Forms.Application.DoEvents();
                            System.Threading.Thread.Sleep(1000);
                        }

                        if (this.bTerminate)
                        {
                            terminate = true;
                            return false;
                        }

                        Application.DoEvents();
                        Thread.Sleep(20);
                        this.Refresh();
                    }

                    else
                    {
                        // A second wait for IsBusy is made before deciding the outcome, so that a
                        // late DocumentCompleted still has a chance to consume the entry.
                        while (this.webBrowser.IsBusy && !this.bTerminate)
                        {
                            Application.DoEvents();
                            Thread.Sleep(20);
                        }

                        if (this.bTerminate)
                        {
                            terminate = true;
                            return false;
                        }

                        // DocumentCompleted removes the key whenever it handles this URL, whether
                        // the page was a tile or an error page. A missing key therefore ends the
                        // retry loop, and the result then depends on data.image.
                        if (!this.downloadList.ContainsKey(url))
                            break;

                        if (this.bTerminate)
                            break;

                        // A key that is still present means no matching DocumentCompleted arrived.
                        // The key is removed so the next attempt adds it again, the attempt is
                        // counted as a timeout, and the loop retries.
                        this.downloadList.Remove(url); // remove key
                        ClassForms.formTileCacheManager.SetTimedOut(++ClassTiles.CountTimedOut);

                        // knowing that a timeout is not an error of the map makes debuging downloads
                        // more useful as in ==> timeouts counter this way I can now tell easily whether
                        // the downloads are coming in fast enough WITHOUT imbedded time-outs and 
                        // fairly reliably . . .

                    }
                }

                if (this.bTerminate)
                {
                    terminate = true;
                    return false;
                }

                // Consistant sizing of tile counter
                ClassForms.formTileCacheManager.UpdateTilesPerSecond();

                // Check image status
                return (data.image != null);
            }
        }

        /// <summary>
        /// Fetches a single URL into this form's own data field rather than a caller's parameters.
        /// It waits for the connection, registers the URL, navigates and waits for the browser to
        /// settle. There are no retries and no lock, and the image produced stays in
        /// this.data.image. It returns true only when DocumentCompleted stored an image and no stop
        /// was requested.
        /// </summary>
        public bool Download(String url)
        {
            // The image reference is cleared first so the result below reflects only this
            // download.
            this.data.image = null;
            this.bTerminate = false; // If True, then terminate in-process tasks

            // Check for connection and wait if not available
            if (!ClassInternet.IsConnected)
            {
                // Waits one second per pass until the connection returns; a stop request during
                // the wait returns false right away.
                while (!ClassInternet.IsConnected && !this.bTerminate)
                { // Wait for connection
                    ClassForms.formTileCacheManager.SetConnected("false");
                    System.Windows.Forms.Application.DoEvents();
                    System.Threading.Thread.Sleep(1000);
                }

                if (this.bTerminate)
                    return false;

                ClassForms.formTileCacheManager.SetConnected("true");
            }

            // Registering the URL is what makes DocumentCompleted capture the page into this.data;
            // a URL that is not listed is only browsed.
            if (!this.downloadList.ContainsKey(url))
                this.downloadList.Add(url, data); // need this to process DocumentCompleted when the event does not have the 'e.Url' source (e.g. inline png's) 

            try
            {
                this.Navigate(url);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2054", "FormWebBrowser",
                    String.Format(".GetImage URL: {0}\r\n{1}",
                    url, ex.Message));

                return false;
            }

            // Wait for the document to complete downloading before deciding if it is junk or not!
            // Do this twice, because otherwise it seems to do it once and returns before the
            // bar is completely downloaded.
            if (this.bTerminate)
                return false;

            // This wait polls every 100 ms, more slowly than the 20 ms polling used for the IsBusy
            // waits that follow.
            while (this.webBrowser.ReadyState != WebBrowserReadyState.Complete && !this.bTerminate)
            {
                Application.DoEvents();
                Thread.Sleep(100);
            }

            if (this.bTerminate)
                return false;

            while (this.webBrowser.IsBusy && !this.bTerminate)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            if (this.bTerminate)
                return false;
            while (this.webBrowser.IsBusy && !this.bTerminate)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }


            // A stop request overrides a stored image, so the method reports false even if a tile
            // arrived.
            if (!this.bTerminate)
                return (this.data.image != null); // If not null, then the download completed.                
            return false; // terminate download early
        }

        /// <summary>
        /// Clears the shared stop flag so that later waits and event handlers in this form run
        /// normally again.
        /// </summary>
        public void TracerStarted()
        {
            this.bTerminate = false;
        }

        /// <summary>
        /// Raising the flag makes every wait loop in this form exit on its next pass, and makes the
        /// browser event handlers return without acting.
        /// </summary>
        public void TracerStopped()
        {
            this.bTerminate = true;
        }

        /// <summary>
        /// Only the Return key navigates. Unlike SetAddress, the typed address is not added to the
        /// drop-down list, and errors from Navigate, such as a malformed address, are shown in a
        /// message box.
        /// </summary>
        private void ComboBox_AddressKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Return)
                try { this.Navigate(this.toolStripComboBox.Text); }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, string.Format("URL: {0}\r\n{1}",
                        this.toolStripComboBox.Text, ex.Message), "Could not navigate to the URL");
                }
        }

        private void GoButton_Click(object hhh, System.EventArgs unused)
        {
            try { this.Navigate(this.toolStripComboBox.Text); }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, string.Format("URL: {0}\r\n{1}",
                    this.toolStripComboBox.Text, ex.Message), "Could not navigate to the URL");
            }
        }

        /// <summary>
        /// Clearing refreshed lets Timer_UpdateButtons scan the page again. The loading label stays
        /// visible until Timer_UpdateLoading sees that the browser is no longer busy.
        /// </summary>
        private void BackButton_Click(object hhh, System.EventArgs unused)
        {
            this.refreshed = false;
            this.labelLoading.Show();
            this.timerLoading.Start();
            this.webBrowser.GoBack();

        }

        /// <summary>
        /// The Back button follows the browser's history state, so it is enabled only when there is
        /// a page to go back to.
        /// </summary>
        private void WebBrowser_CanGoBackChanged(object hhh, System.EventArgs unused)
        {
            this.backButton.Enabled = this.webBrowser.CanGoBack;
        }

        private void ForwardButton_Click(object hhh, System.EventArgs unused)
        {
            refreshed = false;
            this.labelLoading.Show();
            this.timerLoading.Start();
            this.webBrowser.GoForward();
        }

        private void WebBrowser_CanGoForwardChanged(object hhh, System.EventArgs unused)
        {
            this.forwardButton.Enabled = this.webBrowser.CanGoForward;
        }

        private void StopButton_Click(object hhh, System.EventArgs unused)
        {
            this.webBrowser.Stop();
        }

        /// <summary>
        /// Completely reloads without using cached copies. The loading label is shown only when a
        /// reload is actually requested.
        /// </summary>
        private void RefreshButton_Click(object hhh, System.EventArgs unused)
        {
            if (this.webBrowser.Url != null && !this.webBrowser.Url.Equals("about:blank"))
            {
                this.labelLoading.Show();
                this.timerLoading.Start();
                this.webBrowser.Refresh(WebBrowserRefreshOption.Completely);
            }
        }

        /// <summary>
        /// Setting Url directly bypasses Navigate, so its checks for a blank address and for the
        /// stop flag do not apply here.
        /// </summary>
        private void HomeButton_Click(object hhh, System.EventArgs unused)
        {
            this.labelLoading.Show();
            this.timerLoading.Start();
            this.webBrowser.Url = this.HomeUri;
        }

        private void SearchButton_Click(object hhh, System.EventArgs unused)
        {
            this.labelLoading.Show();
            this.timerLoading.Start();
            this.webBrowser.GoSearch();
        }

        private void PrintButton_Click(object hhh, System.EventArgs unused)
        {
            this.webBrowser.Print();
        }

        /// <summary>
        /// Classifies the page title into the cache manager's error counters. Each pass of the loop
        /// tests one prefix, "HTTP" and then "Error", against the status codes, then runs the
        /// lower-case checks for "timed out", "error" and "sorry". The first match updates its
        /// counter, may stop downloading, and returns. For example, a title such as "HTTP 404 Not
        /// Found" matches on the first pass. A title with no match reaches the logging below.
        /// </summary>
        private void WebBrowser_DocumentTitleChanged(object sender, System.EventArgs e)
        {
            if (this.bTerminate)
                return;

            if (this.webBrowser.DocumentTitle.Contains("Navigation Canceled"))
            {
                ClassErrors.Write("Error2249", "FormWebBrowser",
                    ".WebBrowser_Navigated: Navigation Canceled");

                // Navigation was cancelled. IGNORE
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }

            string[] ErrorCode = new[] { "HTTP", "Error" };
            for (int iii = 0; iii < 2; iii++)
            {
                // The prompt appears only when this increment makes the 400 count exactly ten;
                // further increments past ten do not prompt again. Answering No stops the main
                // form's run, raises bTerminate and halts the browser, while Yes leaves
                // downloading running.
                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 400"))
                {
                    // Downloads did not download because GoogleMaps changed tile versions
                    ClassForms.formTileCacheManager.SetError400(++ClassTiles.Count400);

                    // Terminate after too many errors
                    if (ClassTiles.Count400 == 10)
                        if (MessageBox.Show(this, "Please check the tile version for the tile download area.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"400 - Bar request\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            ClassForms.formMarinePlotter.ButtonStop();
                            this.bTerminate = true;
                            this.webBrowser.Stop();
                        }
                    return;
                }

                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 403"))
                {
                    // Reached download limit
                    ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);

                    // Terminate after too many errors
                    if (ClassTiles.Count403 == 10)
                        if (MessageBox.Show(this, "You might have exceeded your daily download limit and you might have to wait 24-hour before resuming the dile downloads.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"403 - Forbidden\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            ClassForms.formMarinePlotter.ButtonStop();
                            this.bTerminate = true;
                            this.webBrowser.Stop();
                        }
                    return;
                }

                // Unlike the 400, 403 and 503 cases, a 404 always stops the transfer. It passes
                // this form's own data object, which is the one Download fills, to the error
                // counter.
                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 404"))
                {
                    // Not found
                    ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, this.data);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    return;
                }

                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 429"))
                {
                    // Too Many Requests
                    ClassForms.formTileCacheManager.SetError429(++ClassTiles.Count429);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    this.Show();
                    return;
                }

                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 500"))
                {
                    // Internal Server Error
                    ClassForms.formTileCacheManager.SetError500(++ClassTiles.Count500);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    this.Show();
                    return;
                }

                if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 503"))
                {
                    // Service Unavailable
                    ClassForms.formTileCacheManager.SetError503(++ClassTiles.Count503);

                    // Terminate after too many errors
                    if (ClassTiles.Count503 == 10)
                        if (MessageBox.Show(this, "The server might be down for maintenance. Try again in about an hour.\r\n\r\nYou might have exceeded your daily download limit. Try again tomorrow.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"403 - Forbidden\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                        {
                            ClassForms.formMarinePlotter.ButtonStop();
                            this.bTerminate = true;
                            this.webBrowser.Stop();
                        }
                    return;
                }

                // The lower-case checks run only after all six status codes for the current prefix
                // have failed to match.
                if (this.webBrowser.DocumentTitle.ToLower().Contains("timed out"))
                {
                    // Timed out
                    ClassForms.formTileCacheManager.SetTimedOut(++ClassTiles.CountTimedOut);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    return;
                }

                if (this.webBrowser.DocumentTitle.ToLower().Contains("error"))
                {
                    // Other error
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    this.Show();
                    return;
                }

                // A "sorry" title is counted as a 403, the same counter used for hitting a
                // download limit.
                if (this.webBrowser.DocumentTitle.ToLower().Contains("sorry"))
                {
                    // "Sorry" to see this, Try again later
                    this.Show();
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);
                    this.bTerminate = true;
                    this.webBrowser.Stop();
                    this.Show();
                    return;
                }
            }

            // Titles other than the application's own display page are written to the console for
            // tracing.
            if (!String.IsNullOrWhiteSpace(this.webBrowser.DocumentTitle))
                if (!this.webBrowser.DocumentTitle.Contains("GoogleMaps-MarinePlotter"))
                    System.Console.WriteLine("Title: {0}", this.webBrowser.DocumentTitle);

            if (this.webBrowser.DocumentTitle.ToLower().Contains("sorry"))
            {
                // "Sorry" to see this, Try again later
                ClassForms.formMarinePlotter.DoPendingEvents();
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }
        }

        /// <summary>
        /// Status text is updated only while the form is visible; as a hidden tile fetcher the form
        /// skips the repaint.
        /// </summary>
        private void WebBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            if (this.bTerminate)
                return;

            if (Visible)
            {
                this.labelStatus.BackColor = Color.Yellow;
                this.labelStatus.Text = "Busy . . . navigating";
                this.labelStatus.Refresh();
            }
        }

        /// <summary>
        /// Records the last address reached, except for the local display page, and stops all work
        /// when DownloadAbuseExists finds the block page's marker in the current address.
        /// </summary>
        private void WebBrowser_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            if (this.bTerminate)
                return;

            if (this.webBrowser.DocumentTitle.Contains("Navigation Canceled"))
            {
                ClassErrors.Write("Error2249", "FormWebBrowser",
                    string.Format(".WebBrowser_Navigated: Navigation Canceled: {0}", e.Url));

                // Navigation was cancelled. IGNORE
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }

            // Uri overloads != to compare addresses, so priorUri changes only when the address
            // differs.
            if (e.Url != this.priorUri)
                if (!e.Url.ToString().Contains("file:///F:/'MarinePlotterData'/GoogleMaps display.htm"))
                    this.priorUri = e.Url;

            if (this.DownloadAbuseExists("navigated"))
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }
        }

        /// <summary>
        /// Handles every finished document. A listed download is taken out of downloadList, and its
        /// title is checked for error pages. Otherwise the browser is rendered and a 256x256 tile
        /// is cut out and stored on that download's parameters. bNavigationCompleted, which
        /// SetAddress waits for, is set only when no branch returned early, so error titles and
        /// blank tiles leave it unset.
        /// </summary>
        private void WebBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (this.bTerminate)
                return;

            if (this.webBrowser.DocumentTitle.Contains("Navigation Canceled"))
            {
                ClassErrors.Write("Error2250", "FormWebBrowser",
                    string.Format(".WebBrowser_Navigated: Navigation Canceled: {0}", e.Url));

                // Navigation was cancelled. IGNORE
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }

            if (e.Url != this.priorUri)
                if (!e.Url.ToString().Contains("file:///F:/'MarinePlotterData'/GoogleMaps display.htm"))
                    if (!e.Url.ToString().Contains("about:blank"))
                        System.Console.WriteLine("Completed: {0}", e.Url);

            if (this.DownloadAbuseExists("document completed"))
            {
                ClassForms.formMarinePlotter.DoPendingEvents();
                this.bTerminate = true;
                this.webBrowser.Stop();
                this.Show();
                return;
            }

            // Frames and unrelated pages also raise this event; only a URL registered by GetImage
            // or Download is turned into a tile.
            if (this.downloadList.ContainsKey(e.Url.OriginalString))
            {
                this.Refresh();
                System.Windows.Forms.Application.DoEvents();

                // The entry is removed before the title is checked. GetImage then sees the request
                // as handled even when an error title below returns without an image.
                ClassForms.formTileCacheManager.SetPending(0);
                ClassTileDownloadParameters ddd = this.downloadList[e.Url.OriginalString];
                this.downloadList.Remove(e.Url.OriginalString);

                // A blank title skips the error checks and goes straight to capturing the page.
                if (!String.IsNullOrWhiteSpace(this.webBrowser.DocumentTitle))
                {
                    if (this.webBrowser.DocumentTitle.Contains("Navigation Canceled"))
                    {
                        ClassErrors.Write("Error2251", "FormWebBrowser",
                            string.Format(".WebBrowser_Navigated: Navigation Canceled: {0}", e.Url));

                        // Navigation was cancelled. IGNORE
                        this.bTerminate = true;
                        this.webBrowser.Stop();
                        this.Show();
                        return;
                    }

                    string[] ErrorCode = new[] { "HTTP", "Error" };
                    for (int iii = 0; iii < 2; iii++)
                    {
                        // Unlike WebBrowser_DocumentTitleChanged, these branches only count the
                        // error. They raise bTerminate only when the user answers No at the tenth
                        // 400, 403 or 503. GetImage then leaves its retry loop with no image and
                        // returns false.
                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 400"))
                        {
                            // Downloads did not download because GoogleMaps changed tile versions                    
                            ClassForms.formTileCacheManager.SetError400(++ClassTiles.Count400);

                            // Terminate after too many errors
                            if (ClassTiles.Count400 == 10)
                                if (MessageBox.Show(this, "Please check the tile version for the tile download area.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"400 - Bar request\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    ClassForms.formMarinePlotter.ButtonStop();
                                    this.bTerminate = true;
                                    this.webBrowser.Stop();
                                }
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 403"))
                        {
                            // Reached download limit    
                            ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);

                            // Terminate after too many errors
                            if (ClassTiles.Count403 == 10)
                                if (MessageBox.Show(this, "You might have exceeded your daily download limit and you might have to wait 24-hour before resuming the dile downloads.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"403 - Forbidden\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    ClassForms.formMarinePlotter.ButtonStop();
                                    this.bTerminate = true;
                                    this.webBrowser.Stop();
                                }
                            return;
                        }

                        // Here the matched download's own parameters are reported, not this form's
                        // data field.
                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 404"))
                        {
                            // Not found
                            ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, ddd);
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 429"))
                        {
                            // Too Many Requests
                            ClassForms.formTileCacheManager.SetError429(++ClassTiles.Count429);
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 500"))
                        {
                            // Internal Server Error
                            ClassForms.formTileCacheManager.SetError500(++ClassTiles.Count500);
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.Contains(ErrorCode[iii] + " 503"))
                        {
                            // Service Unavailable
                            ClassForms.formTileCacheManager.SetError503(++ClassTiles.Count503);

                            // Terminate after too many errors
                            if (ClassTiles.Count503 == 10)
                                if (MessageBox.Show(this, "The server might be down for maintenance. Try again in about an hour.\r\n\r\nYou might have exceeded your daily download limit. Try again tomorrow.\r\n\r\nSelect:\r\n - 'Yes' to continue downloading, or\r\n - 'No' to stop downloading tiles.", "Warning: Encountered 10 \"403 - Forbidden\" errors", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                                {
                                    ClassForms.formMarinePlotter.ButtonStop();
                                    this.bTerminate = true;
                                    this.webBrowser.Stop();
                                }
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.ToLower().Contains("timed out"))
                        {
                            // Timed out
                            ClassForms.formTileCacheManager.SetTimedOut(++ClassTiles.CountTimedOut);
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.ToLower().Contains("error"))
                        {
                            // Other error
                            ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                            return;
                        }

                        if (this.webBrowser.DocumentTitle.ToLower().Contains("sorry"))
                        {
                            // "Sorry" to see this, Try again later
                            this.Show();
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);
                            return;
                        }
                    }

                    // Dispose of old image
                    if (ddd.image != null)
                    {
                        ddd.image.Dispose();
                        ddd.image =  null;
                    }
                }

                // Save the downloaded webpage as a bitmap
                var bmp = new Bitmap(256, 256, PixelFormat.Format32bppArgb);
                using (var bmp2 = new Bitmap(300, 300))
                {
                    // DrawToBitmap copies what the browser control shows into bmp2, starting at
                    // its top-left corner.
                    this.webBrowser.DrawToBitmap(bmp2, new Rectangle(0, 0, 300, 300));
                    // When the raw capture is judged blank, no image is stored and the method
                    // returns before bNavigationCompleted is set.
                    if (ClassForms.formMarinePlotter.IsBlankTile(bmp2))
                        return;

                    // The source rectangle starts at (10, 15), so capture pixels x 10 to 265 and y
                    // 15 to 270 land at tile pixels 0 to 255 on each axis.
                    using (var gr = ClassDisplay.GetGraphics(bmp))
                        gr.DrawImage(bmp2, this.dstRectangle, this.srcRectangle, GraphicsUnit.Pixel);
                }
                if (ClassForms.formMarinePlotter.IsBlankTile(bmp))
                    return;

                // ddd is the same object GetImage or Download registered, so this assignment is
                // what makes their final image check succeed.
                ddd.image = bmp;
            }

            // Reached by pages that were not listed downloads and by tiles that were stored.
            // SetAddress's wait loop ends here.
            this.labelStatus.BackColor = SystemColors.Control;
            this.bNavigationCompleted = true;
        }

        private void WebBrowser_FileDownload(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Zero of zero, or current equal to maximum, counts as finished and clears the status. Any
        /// other pair, such as 3 and 10, shows "Page update progress 3 of 10".
        /// </summary>
        private void WebBrowser_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            if (this.bTerminate)
                return;

            if (this.Visible)
            {
                if ((e.CurrentProgress == 0 && e.MaximumProgress == 0)
                    || (e.CurrentProgress == e.MaximumProgress))
                {
                    this.labelStatus.BackColor = SystemColors.Control;
                    this.labelStatus.Text = "";
                    this.labelStatus.Refresh();
                }
                else
                {
                    this.labelStatus.BackColor = Color.Yellow;
                    this.labelStatus.Text = string.Format("Page update progress {0} of {1}",
                     e.CurrentProgress, e.MaximumProgress);
                    this.labelStatus.Refresh();
                }
            }
        }

        private delegate void NavigateDelegate(String address);

        /// <summary>
        /// Returns without any effect for an empty address, "about:blank", or while a stop is
        /// requested, so callers get neither an exception nor a navigation in those cases. new Uri
        /// throws on malformed text, and every caller catches that. refreshed is cleared first so
        /// the home-page scan in Timer_UpdateButtons runs again.
        /// </summary>
        private void Navigate(string address)
        {
            refreshed = false;
            if (String.IsNullOrWhiteSpace(address))
                return;

            if (address.Equals("about:blank"))
                return;

            if (this.bTerminate)
                return;

            this.labelLoading.Show();

            this.timerLoading.Start();

            this.webBrowser.Navigate(new Uri(address));
        }

        /// <summary>
        /// Reports true when the current document's address, in lower case, contains "sorry". The
        /// hit is counted as a 403 and logged, then three beeps sound one second apart, blocking
        /// the UI thread for about three seconds. The form is shown so the user sees the page that
        /// caused it.
        /// </summary>
        private bool DownloadAbuseExists(String method)
        {
            if (this.webBrowser.Document.Url.OriginalString.ToLower().Contains("sorry"))
            {
                ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);

                ClassErrors.Write("Error2055", "FormWebBrowser",
                    string.Format(".DownloadAbuseExists: ENTERED at {0}\r\n{1}",
                    method, this.webBrowser.Document.Url.OriginalString));

                for (int iii = 0; iii < 3; iii++)
                {
                    System.Media.SystemSounds.Beep.Play();
                    System.Threading.Thread.Sleep(1000);
                }
                this.Show();
                ClassForms.formMarinePlotter.DoPendingEvents();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The timer is stopped while it works because DoEvents inside the scan could otherwise
        /// deliver another tick and re-enter this method. On the home page, the body's src="..."
        /// attributes are scanned one by one until one contains x=, y= and z=. refreshed is then
        /// set, so each page is scanned only once.
        /// </summary>
        private void Timer_UpdateButtons(object sender, System.EventArgs e)
        {
            // If the home site is displayed and tile number not yet refreshed,
            // then find an image source point to refresh the default values of 
            // the image number, zoom level and service.
            this.timerUpdateButtons.Stop();
            if (this.webBrowser.Visible && !this.webBrowser.IsBusy && this.HomeSite())
            {
                HtmlDocument wbDoc = this.webBrowser.Document;
                if (wbDoc != null)
                {
                    if (this.webBrowser.IsBusy)
                    {
                        this.labelStatus.Text = "Web browser busy . . .";
                        this.labelStatus.Refresh();
                    }

                    if (wbDoc.Body.InnerHtml.Contains(@"src=""") && !this.refreshed)
                    {
                        int foundAt = 0;
                        while (foundAt < wbDoc.Body.InnerHtml.Length)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            if (this.bTerminate)
                                break;

                            if ((foundAt = wbDoc.Body.InnerHtml.IndexOf(@"src=""", foundAt)) < 0)
                                break;

                            // 5 is the length of src=", so foundAt moves to the first character of
                            // the attribute value. The next quote ends the value; for
                            // src="t?x=1&y=2&z=3" the value taken is t?x=1&y=2&z=3, which stops
                            // the scan.
                            int end = foundAt = foundAt + 5;//offset
                            if ((end = wbDoc.Body.InnerHtml.IndexOf(@"""", end)) < 0)
                                break;

                            int count = end - foundAt;
                            String tmp = wbDoc.Body.InnerHtml.Substring(foundAt, count);
                            if (tmp.Contains("x=") && tmp.Contains("y=") && tmp.Contains("z="))
                                break;

                            foundAt = end + 1;
                        }
                        refreshed = true;
                    }
                }
            }
            this.timerUpdateButtons.Start();
        }

        /// <summary>
        /// Runs once a second after navigation begins, so the loading label stays up at least one
        /// tick. It hides the label on the first tick on which the browser is not busy.
        /// </summary>
        private void Timer_UpdateLoading(object sender, System.EventArgs e)
        {
            if (this.webBrowser.IsDisposed)
                return;

            if (this.webBrowser.IsBusy)
                return;

            this.timerLoading.Stop();
            this.labelLoading.Hide();
        }

        /// <summary>
        /// Uri equality compares the addresses, so this is true only while the browser shows the
        /// home address.
        /// </summary>
        private bool HomeSite()
        {
            return this.HomeUri == this.webBrowser.Url; //url can be changed while globe page is loading
        }

        /// <summary>
        /// Checks in order that the document, its body and its trimmed inner HTML exist, and
        /// refuses the browser's offline page. It then writes the text to a relative file name,
        /// which lands in the process's current directory, and opens it in Notepad. If writing or
        /// launching fails, the text is shown in the modal text form instead.
        /// </summary>
        private void Menu_ListInnerHtml(object sender, EventArgs e)
        {
            HtmlDocument doc = this.webBrowser.Document;
            if (doc == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document is empty.",
                 "Could not list the HTML document");
                return;
            }

            // This supports INNER text https://msdn.microsoft.com/en-us/library/mt736531(v=vs.85).aspx
            HtmlElement docBody = doc.Body;
            if (docBody == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body is empty.",
                 "Could not list the HTML document");
                return;
            }

            String text = docBody.InnerHtml.Trim();
            if (String.IsNullOrWhiteSpace(text))
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body InnerHtml is empty.",
                 "Could not list the HTML document");
                return;
            }
            if (text.Contains("Internet connectivity has been lost."))
            {
                System.Windows.Forms.MessageBox.Show(this, "Internet connectivity has been lost.",
                 "Could not list the HTML document");
                return;
            }

            String filename = "MarinePlotter HTML-file Notepad.txt";
            // A failed delete is only reported; the write below is still tried and overwrites the
            // file if it can.
            if (File.Exists(filename))
                try { File.Delete(filename); }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not delete the old file");
                }

            try
            {
                File.WriteAllText(filename, text);
                try
                {
                    // The early return skips the fallback text window when Notepad starts.
                    Process.Start("Notepad.exe", filename);
                    return;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not open the Notepad application");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not write the 'List' file.");
            }

            // Show using the TypeBox form
            this.formWebBrowserText.textBox.Text = text;
            // ShowDialog blocks until the text form closes; Activate then brings that form
            // forward.
            this.formWebBrowserText.ShowDialog(this);
            this.formWebBrowserText.Activate();
        }

        /// <summary>
        /// Same steps as the inner-HTML listing, but it uses the body's outer HTML, which also
        /// includes the body element itself.
        /// </summary>
        private void Menu_ListOuterHtml(object sender, EventArgs e)
        {
            HtmlDocument doc = this.webBrowser.Document;
            if (doc == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document is empty.",
                 "Could not list the HTML document");
                return;
            }

            // This supports OUTER text https://msdn.microsoft.com/en-us/library/mt736531(v=vs.85).aspx
            HtmlElement docBody = doc.Body;
            if (docBody == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body is empty.",
                 "Could not list the HTML document");
                return;
            }

            String text = docBody.OuterHtml.Trim();
            if (String.IsNullOrWhiteSpace(text))
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body OuterHtml is empty.",
                 "Could not list the HTML document");
                return;
            }

            if (text.Contains("Internet connectivity has been lost."))
            {
                System.Windows.Forms.MessageBox.Show(this, "Internet connectivity has been lost.",
                 "Could not list the HTML document");
                return;
            }

            String filename = "MarinePlotter HTML-file Notepad.txt";
            if (File.Exists(filename))
                try { File.Delete(filename); }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not delete the old file");
                }

            try
            {
                File.WriteAllText(filename, text);
                try
                {
                    Process.Start("Notepad.exe", filename);
                    return;
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not open the Notepad application");
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not write the 'List' file.");
            }

            // Show using the TypeBox form
            this.formWebBrowserText.textBox.Text = text;
            this.formWebBrowserText.ShowDialog(this);
            this.formWebBrowserText.Activate();
        }

        /// <summary>
        /// Passing true means an unchanged version is also reported to the user, not only a change.
        /// </summary>
        private void Menu_Scan(object sender, EventArgs e)
        {
            this.ScanVersions(true);
        }

        /// <summary>
        /// Gets the body's inner HTML, pulls the version token out of it with ScanHTTP and passes
        /// that token to UpdateSatelliteVersion. An empty document, body or text shows a message
        /// and returns false.
        /// </summary>
        private bool ScanVersions(bool reportNoChange)
        {
            HtmlDocument doc = this.webBrowser.Document;
            if (doc == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document is empty.",
                 "Could not scan the HTML document");
                return false;
            }

            // This supports INNER text https://msdn.microsoft.com/en-us/library/mt736531(v=vs.85).aspx
            HtmlElement docBody = doc.Body;
            if (docBody == null)
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body is empty.",
                 "Could not scan the HTML document");
                return false;
            }

            String text = docBody.InnerHtml;
            if (String.IsNullOrWhiteSpace(text))
            {
                System.Windows.Forms.MessageBox.Show(this, "The document body InnerHtml is empty.",
                 "Could not scan the HTML document");
                return false;
            }

            return this.UpdateSatelliteVersion(this.ScanHTTP(text), reportNoChange);
        }

        /// <summary>
        /// data is the version token found on the page. The token stored in the GoogleMaps command
        /// is taken from its version marker up to the first '&amp;'. For example, with a page token
        /// of "kh?v=12" and a command holding "kh?v=11&amp;&amp;x", the old token is "kh?v=11".
        /// Equal tokens return true after an optional message. Different tokens ask the user first;
        /// Yes replaces the old token in the command and saves it.
        /// </summary>
        private bool UpdateSatelliteVersion(String data, bool reportNoChange)
        {
            if (String.IsNullOrWhiteSpace(data))
            {
                System.Windows.Forms.MessageBox.Show(this, "New version number not found.\r\n\r\nPlease try again.",
                    "Could not update the version");
                return false;
            }

            int offset;
            if ((offset = data.IndexOf("kh?v=")) > -1)
            {
                // ScanHTTP already returns text starting at the marker, so offset is 0 here and
                // the whole token is kept.
                String newVersion = data.Substring(offset);

                ClassAttribution attribution = ClassTiles.GetAttribution("GoogleMaps");
                if (attribution == null)
                {
                    System.Windows.Forms.MessageBox.Show(this, "Could not find the 'GoogleMaps' attribution.",
                     "Could not update the version");
                    return false;
                }

                String cmd = attribution.cmd;
                if ((offset = cmd.IndexOf("kh?v=")) > -1)
                {
                    cmd = cmd.Substring(offset);
                    if ((offset = cmd.IndexOf('&')) > -1)
                    {
                        cmd = cmd.Substring(0, offset);
                        if (cmd == newVersion)
                        {
                            if (reportNoChange)
                                System.Windows.Forms.MessageBox.Show(this, "The version '" +
                                 cmd.Replace("kh?v=", "") +
                                "' is unchanged.",
                                 "Check GoogleMaps satellite version");

                            // The stored version is checked even when the command is unchanged.
                            ClassForms.formMarinePlotter.CheckGoogleMapsTileVersion(newVersion);
                            return true;
                        }

                        if (System.Windows.Forms.MessageBox.Show(this,
                         String.Format("The Satellite tile versions have changed.\r\n\r\n") +
                         String.Format("  New: {0}\r\n", newVersion) +
                         String.Format("  Old: {0}\r\n\r\n", cmd) +
                         "Do you want to update the download data now?",
                         "The Satellite tile versions have changed",
                         System.Windows.Forms.MessageBoxButtons.YesNo,
                         System.Windows.Forms.MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.No)
                            return false;

                        // Update the 'download command file'
                        String newCmd = attribution.cmd.Replace(cmd, newVersion);
                        // The in-memory version is set before the file save, so it changes even
                        // when saving the command fails. A save failure is only logged, and the
                        // method still returns true.
                        ClassForms.formMarinePlotter.SetGoogleMapsTileVersion(newVersion);
                        try
                        {
                            attribution.SetCmd(newCmd);
                            attribution.FileSave();
                        }
                        catch (Exception ex)
                        {
                            ClassErrors.Write("Error2101", "FormWebBrowser",
                                String.Format(".UpdateSatelliteVersion: Could not update the {0} to {1} GoogleMaps tile version in the download command file:\r\n{2}\r\n{3}",
                                cmd, newVersion, attribution.url, ex.Message));
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        private String ScanHTTP(String text)
        {
            int offset;
            if ((offset = text.IndexOf(@"src=""https://")) < 0)
                return "";

            if ((offset = text.IndexOf("kh?v=", offset)) < 0)
                return "";

            text = text.Substring(offset);

            if ((offset = text.IndexOf('&')) < 0)
                return "";

            text = text.Substring(0, offset);
            return text;
        }

        private void Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        // ==============================
        //      SETTINGS
        // ==============================

        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// Stored per user. The stored point is passed through GetValidFormLocation before use,
            /// together with the stored size.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("710, 450")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        /// <summary>
        /// One settings object per form; LoadFormSettings reloads it and SaveFormSettings writes it
        /// back.
        /// </summary>
        protected Settings formSettings = new Settings();

        /// <summary>
        /// Reload discards unsaved changes and rereads the stored values. GetValidFormLocation can
        /// adjust the size through its ref argument, which is why size is applied only after the
        /// call. Any exception falls back to a fixed location of 4,4 and a size of 670x500.
        /// </summary>
        private void LoadFormSettings()
        {
            this.formSettings.Reload();

            try
            {
                Size size = this.formSettings.FormSize;
                this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, ref size, true);
                this.Size = size;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "Could not set the WebBrowser form location");
                this.Location = new Point(4, 4);
                this.Size = new Size(670, 500);
            }

            this.labelLoading.Show();
            this.timerLoading.Start();

            // Only the address box text is set; nothing is navigated here.
            this.toolStripComboBox.Text = @"http://maps.google.com/maps?hl=en&tab=wl";
        }

        /// <summary>
        /// Clients keep no window settings. WindowState is set to Normal first so the saved
        /// Location and Size are normal window bounds, not those of a minimized or maximized
        /// window.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;

            this.WindowState = System.Windows.Forms.FormWindowState.Normal;
            this.formSettings.FormLocation = this.Location;
            this.formSettings.FormSize = this.Size;
            this.formSettings.Save();
        }

        // ***************************************
        //   Do not write above this comment
        //
        //   Put your code below
        // ***************************************

        public void FormFinalClose()
        {
            // Settings are saved before Close, because Form_Closing cancels the close and hides
            // the window.
            this.SaveFormSettings();
            this.Close();
        }

        // ***************************************
        //   Graphics updates
        // ***************************************

        private bool bNavigationCompleted = false;
        /// <summary>
        /// The shared stop flag. TracerStopped, the error handlers and DownloadAbuseExists set it.
        /// SetAddress, GetImage, Download, TracerStarted and Form_VisibleChanged clear it. Every
        /// wait loop in this form tests it.
        /// </summary>
        private bool bTerminate = false;
        /// <summary>
        /// False until Timer_UpdateButtons has scanned the current page; Navigate and the Back and
        /// Forward buttons reset it.
        /// </summary>
        private bool refreshed = false;

        /// <summary>
        /// The parameters used by Download; the readonly reference stays fixed while its image and
        /// fields change per call.
        /// </summary>
        readonly ClassTileDownloadParameters data = new ClassTileDownloadParameters();
        /// <summary>
        /// Maps each requested URL string to the parameters that should receive its image. GetImage
        /// and Download add entries. DocumentCompleted removes an entry when it handles that URL,
        /// and GetImage removes it after a timeout.
        /// </summary>
        readonly Dictionary<String, ClassTileDownloadParameters> downloadList = new Dictionary<String, ClassTileDownloadParameters>();

        readonly Uri HomeUri;
        Uri priorUri;
        readonly FormWebBrowserText formWebBrowserText = new FormWebBrowserText();

        readonly Brush brushGray = new SolidBrush(Color.LightGray);
        Rectangle dstRectangle = new Rectangle(0, 0, 256, 256);
        /// <summary>
        /// The capture region within the 300x300 browser snapshot that is copied to the destination
        /// tile rectangle.
        /// </summary>
        Rectangle srcRectangle = new Rectangle(10, 15, 256, 256);
        readonly Pen penBlack = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1);

        /// <summary>
        /// Serializes GetImage across threads so that only one tile request uses the shared browser
        /// at a time.
        /// </summary>
        readonly Object getTileLock = new Object();

        // ***************************************
        //  Events
        // ***************************************

        protected override void Dispose(bool disposing)
        {
            // The brush and pen are disposed alongside the designer's components, only when
            // disposing is true.
            if (disposing)
                if (this.components != null)
                {
                    this.brushGray.Dispose();
                    this.penBlack.Dispose();

                    this.components.Dispose();
                }
            base.Dispose(disposing);
        }

        private void Form_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Every close, including the Close button, FormFinalClose and errors in SetAddress, is
        /// cancelled here and only hides the form. The same instance and its browser are therefore
        /// reused for later downloads.
        /// </summary>
        private void Form_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");

            e.Cancel = true; // DO NOT DISPOSE
            this.Hide();     // MAKE HIDDEN

            if (this.Owner != null)
                this.Owner.Activate();
            else
                System.Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        /// <summary>
        /// Routed through Form_Closing, so the Close button only hides the window.
        /// </summary>
        private void Form_Close(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The button-update timer runs only while the form is visible. Showing the form also
        /// restores the toolbar that GetImage hides and clears the stop flag.
        /// </summary>
        private void Form_VisibleChanged(object sender, System.EventArgs e)
        {
            if (this.Visible)
            {
                this.timerUpdateButtons.Start();
                this.toolStripAddress.Show();
                this.bTerminate = false; // If True, then terminate in-process tasks
                return;
            }
            this.timerUpdateButtons.Stop();
        }

        // ***************************************
        //  Windows Form Designer generated code
        // ***************************************

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormWebBrowser));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.labelLoading = new System.Windows.Forms.Label();
            this.timerLoading = new System.Windows.Forms.Timer(this.components);
            this.timerUpdateButtons = new System.Windows.Forms.Timer(this.components);
            this.buttonClose = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelStatus = new System.Windows.Forms.Label();
            this.backButton = new System.Windows.Forms.ToolStripButton();
            this.forwardButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.goButton = new System.Windows.Forms.ToolStripButton();
            this.stopButton = new System.Windows.Forms.ToolStripButton();
            this.refreshButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.homeButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.searchButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripAddress = new MarinePlotter.ToolStripEx();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.menuScan = new System.Windows.Forms.ToolStripMenuItem();
            this.menuListInner = new System.Windows.Forms.ToolStripMenuItem();
            this.menuListOuter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webBrowser.Location = new System.Drawing.Point(0, 28);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.ScriptErrorsSuppressed = true;
            this.webBrowser.Size = new System.Drawing.Size(694, 312);
            this.webBrowser.TabIndex = 1;
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.WebBrowser_DocumentCompleted);
            this.webBrowser.FileDownload += new System.EventHandler(this.WebBrowser_FileDownload);
            this.webBrowser.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.WebBrowser_Navigated);
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.WebBrowser_Navigating);
            this.webBrowser.ProgressChanged += new System.Windows.Forms.WebBrowserProgressChangedEventHandler(this.WebBrowser_ProgressChanged);
            // 
            // labelLoading
            // 
            this.labelLoading.BackColor = System.Drawing.Color.Yellow;
            this.labelLoading.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelLoading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelLoading.Location = new System.Drawing.Point(0, 50);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(129, 27);
            this.labelLoading.TabIndex = 6;
            this.labelLoading.Text = "Loading page . . .";
            this.labelLoading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelLoading.Visible = false;
            // 
            // timerLoading
            // 
            this.timerLoading.Interval = 1000;
            this.timerLoading.Tick += new System.EventHandler(this.Timer_UpdateLoading);
            // 
            // timerUpdateButtons
            // 
            this.timerUpdateButtons.Interval = 500;
            this.timerUpdateButtons.Tick += new System.EventHandler(this.Timer_UpdateButtons);
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(641, 0);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(53, 23);
            this.buttonClose.TabIndex = 10;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.labelStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStatus.Location = new System.Drawing.Point(2, 341);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(690, 18);
            this.labelStatus.TabIndex = 11;
            // 
            // backButton
            // 
            this.backButton.AutoToolTip = false;
            this.backButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.backButton.Enabled = false;
            this.backButton.Name = "backButton";
            this.backButton.Size = new System.Drawing.Size(29, 22);
            this.backButton.Text = "< &B";
            this.backButton.ToolTipText = "Back";
            this.backButton.Click += new System.EventHandler(this.BackButton_Click);
            // 
            // forwardButton
            // 
            this.forwardButton.AutoToolTip = false;
            this.forwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.forwardButton.Enabled = false;
            this.forwardButton.Name = "forwardButton";
            this.forwardButton.Size = new System.Drawing.Size(31, 22);
            this.forwardButton.Text = "&N >";
            this.forwardButton.ToolTipText = "Forward/Prior";
            this.forwardButton.Click += new System.EventHandler(this.ForwardButton_Click);
            // 
            // toolStripComboBox
            // 
            this.toolStripComboBox.AutoSize = false;
            this.toolStripComboBox.AutoToolTip = true;
            this.toolStripComboBox.Items.AddRange(new object[] {
            "http://maps.google.com/maps",
            "http://www.bing.com/maps/"});
            this.toolStripComboBox.Name = "toolStripComboBox";
            this.toolStripComboBox.Size = new System.Drawing.Size(300, 23);
            this.toolStripComboBox.ToolTipText = "address";
            this.toolStripComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ComboBox_AddressKeyDown);
            // 
            // goButton
            // 
            this.goButton.BackColor = System.Drawing.Color.Lime;
            this.goButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.goButton.Name = "goButton";
            this.goButton.Size = new System.Drawing.Size(26, 22);
            this.goButton.Text = "&Go";
            this.goButton.ToolTipText = "Go to address";
            this.goButton.Click += new System.EventHandler(this.GoButton_Click);
            // 
            // stopButton
            // 
            this.stopButton.BackColor = System.Drawing.Color.Red;
            this.stopButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.stopButton.Name = "stopButton";
            this.stopButton.Size = new System.Drawing.Size(23, 22);
            this.stopButton.Text = "&X";
            this.stopButton.ToolTipText = "Stop \"go to\"";
            this.stopButton.Click += new System.EventHandler(this.StopButton_Click);
            // 
            // refreshButton
            // 
            this.refreshButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(50, 22);
            this.refreshButton.Text = "&Refresh";
            this.refreshButton.ToolTipText = "Refresh page";
            this.refreshButton.Click += new System.EventHandler(this.RefreshButton_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // homeButton
            // 
            this.homeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.homeButton.Name = "homeButton";
            this.homeButton.Size = new System.Drawing.Size(44, 22);
            this.homeButton.Text = "&Home";
            this.homeButton.ToolTipText = "Go to home address";
            this.homeButton.Click += new System.EventHandler(this.HomeButton_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(6, 25);
            // 
            // searchButton
            // 
            this.searchButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.searchButton.Name = "searchButton";
            this.searchButton.Size = new System.Drawing.Size(46, 22);
            this.searchButton.Text = "Sea&rch";
            this.searchButton.Click += new System.EventHandler(this.SearchButton_Click);
            // 
            // toolStripAddress
            // 
            this.toolStripAddress.ClickThrough = true;
            this.toolStripAddress.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripAddress.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.backButton,
            this.forwardButton,
            this.toolStripComboBox,
            this.goButton,
            this.stopButton,
            this.refreshButton,
            this.toolStripSeparator4,
            this.homeButton,
            this.toolStripSeparator5,
            this.searchButton,
            this.toolStripSeparator1,
            this.menuOptions});
            this.toolStripAddress.Location = new System.Drawing.Point(2, 2);
            this.toolStripAddress.Name = "toolStripAddress";
            this.toolStripAddress.Size = new System.Drawing.Size(690, 25);
            this.toolStripAddress.TabIndex = 3;
            this.toolStripAddress.Text = "toolStrip";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // menuOptions
            // 
            this.menuOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.menuOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuScan,
            this.menuListInner,
            this.menuListOuter});
            this.menuOptions.Image = ((System.Drawing.Image)(resources.GetObject("menuOptions.Image")));
            this.menuOptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.menuOptions.Name = "menuOptions";
            this.menuOptions.Size = new System.Drawing.Size(62, 22);
            this.menuOptions.Text = "&Options";
            // 
            // menuScan
            // 
            this.menuScan.Name = "menuScan";
            this.menuScan.Size = new System.Drawing.Size(219, 22);
            this.menuScan.Text = "&Scan for tile version change";
            this.menuScan.ToolTipText = "Scan for tile source \r\nversion change.";
            this.menuScan.Click += new System.EventHandler(this.Menu_Scan);
            // 
            // menuListInner
            // 
            this.menuListInner.Name = "menuListInner";
            this.menuListInner.Size = new System.Drawing.Size(219, 22);
            this.menuListInner.Text = "&List inner html";
            this.menuListInner.ToolTipText = "List the inner HTML text \r\nto check tile URL format.";
            this.menuListInner.Click += new System.EventHandler(this.Menu_ListInnerHtml);
            // 
            // menuListOuter
            // 
            this.menuListOuter.Name = "menuListOuter";
            this.menuListOuter.Size = new System.Drawing.Size(219, 22);
            this.menuListOuter.Text = "List &outer html";
            this.menuListOuter.ToolTipText = "List the outer HTML text.";
            this.menuListOuter.Click += new System.EventHandler(this.Menu_ListOuterHtml);
            // 
            // FormWebBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(694, 361);
            this.Controls.Add(this.buttonClose);
            this.Controls.Add(this.toolStripAddress);
            this.Controls.Add(this.webBrowser);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelLoading);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(670, 400);
            this.Name = "FormWebBrowser";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " Web Browser";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.toolStripAddress.ResumeLayout(false);
            this.toolStripAddress.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}

/*
 * Drives tile caching from one long-lived window that is hidden rather than closed, because the
 * plot reads its mode, rate, wait, levels and trace method at any time. Choosing a source stores
 * it in ClassTiles.source and the registry and mirrors it in the plot's lists. Download threads
 * call TileDownloadRatePause before each request. They report results through the counter setters,
 * which hand every control change to the form's thread through InvokeOnForm. The rate and pass
 * timing share ratePauseLock, each per-server count dictionary is locked on itself, and the trace
 * buttons follow the TraceStarted and TraceEnded calls.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// The tile cache manager: picks the tile source that downloads and deletes work on and its
    /// cache folder, sets the mode the plot's tile pass works in (none, download missing tiles,
    /// delete tiles), the download rate and wait, runs traces that step the plot along a path
    /// level by level, downloads or deletes whole levels, and counts what the tile servers
    /// answer. The download code runs on worker threads, so the counters are shown through the
    /// form's own thread.
    /// </summary>
    public class FormTileCacheManager : Form
    {
        // Rows of the counter list.
        private const int rowRequests = 0;
        /// <summary>
        /// Each value is an index into listViewCounters.Items and must follow the order in which
        /// InitializeComponent adds the items; e.g. row404 is 7, the eighth item, "404 Not found".
        /// </summary>
        private const int rowNewTiles = 1;
        private const int rowPending = 2;
        private const int rowTilesPerSecond = 3;
        private const int rowConnected = 4;
        private const int row400 = 5;
        private const int row403 = 6;
        private const int row404 = 7;
        private const int rowSkipped404 = 8;
        private const int row429 = 9;
        private const int row500 = 10;
        private const int row503 = 11;
        private const int rowTimedOut = 12;
        private const int rowXXX = 13;

        /// <summary>
        /// While set, the trace waits before each step (ResumeFromTracePause).
        /// </summary>
        public bool bTracePaused = false;

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private FolderBrowserDialog folderBrowserDialog;
        private Label labelSource;
        private ComboBox comboBoxSource;
        private Button buttonFolder;
        private Button buttonAttribution;
        private Button buttonClose;
        private Label labelFolder;
        private GroupBox groupBoxMode;
        private RadioButton radioNone;
        private RadioButton radioMissing;
        private RadioButton radioDelete;
        private Button buttonDownloadLevels;
        private GroupBox groupBoxDownload;
        private Label labelRate;
        public NumericUpDown numericRate;
        private Label labelWait;
        public NumericUpDown tileWait;
        private GroupBox groupBoxTrace;
        private Label labelLevels;
        public NumericUpDown tileMinLevel;
        private Label labelTo;
        public NumericUpDown tileMaxLevel;
        private Button buttonTraceStart;
        private CheckBox checkBoxTracePause;
        private Button buttonTraceStop;
        private Button buttonTraceOptions;
        public RadioButton buttonUseRectangle;
        public RadioButton buttonUseWaypoints;
        public RadioButton buttonUseTracer;
        public RadioButton buttonUseCoastline;
        public RadioButton buttonUseENC;
        public RadioButton buttonUseMCG;
        private ListView listViewCounters;
        private ColumnHeader columnCounter;
        private ColumnHeader columnValue;
        private ListView listViewServers;
        private ColumnHeader columnServer;
        private ColumnHeader columnRequests;
        private ColumnHeader column403;
        private Label labelNotFound;
        private ListBox listBoxNotFound;
        private Button buttonClearCounters;
        private Label labelTileVersion;
        private Button buttonCheckVersion;
        private CheckBox checkBoxAutoVersionCheck;

        // Download rate: the tiles per second allowed, the time the last request was let go, and
        // the requests and start time of the current tile pass.
        private readonly object ratePauseLock = new object();
        /// <summary>
        /// Starts at 1, the control's default; after that Numeric_RateChanged keeps it equal to
        /// numericRate.
        /// </summary>
        private double tilesPerSecondLimit = 1.0;
        /// <summary>
        /// MinValue makes the first computed wait negative, so the first request is never held
        /// back.
        /// </summary>
        private DateTime lastRequestTime = DateTime.MinValue;
        private DateTime passStartTime = DateTime.UtcNow;
        private int passRequests = 0;
        /// <summary>
        /// Changed only in SetSkipped404Errors, with Interlocked for increments from several
        /// download threads.
        /// </summary>
        private int skipped404 = 0;
        /// <summary>
        /// Holds the 403 answers per server name; the request counts per server live in
        /// ClassTiles.serverRequests, which is locked on itself.
        /// </summary>
        private readonly Dictionary<string, int> server403 = new Dictionary<string, int>();

        protected Settings formSettings = new Settings();

        public FormTileCacheManager()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            // The counters are set from the download threads before the form is first shown; with
            // its window made now, they can always be passed to the form's thread.
            CreateHandle();
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        #region Tile source

        /// <summary>
        /// Lists the sources of the .attribution files in the attribution folder here, in the
        /// plot's two download-type lists and in its basic tile list, and reads the attributions
        /// that can be read. With selectSaved the source
        /// saved in the registry is selected (GoogleMaps when none is); otherwise the selected
        /// source stays.
        /// </summary>
        public void UpdateTileSourceListings(bool selectSaved)
        {
            // With selectSaved false the source in use stays selected, which is how
            // Form_VisibleChanged calls this method.
            string selected = selectSaved ? ClassRegistry.GetTileCacheSource() : ClassTiles.source;
            if (string.IsNullOrWhiteSpace(selected))
            {
                selected = "GoogleMaps";
            }

            List<string> sources = new List<string>();
            string folder = ClassFolders.GetAttributionFolder();
            if (Directory.Exists(folder))
            {
                // A source is listed even when its attribution cannot be read yet: that needs its
                // tile cache folder, which is chosen after the source is selected.
                foreach (string file in Directory.GetFiles(folder, "*.attribution"))
                {
                    string source = Path.GetFileNameWithoutExtension(file);
                    ClassTiles.GetAttribution(source);
                    sources.Add(source);
                }
            }
            // Sorted once, so all four lists get the same order; FillList compares them item by
            // item and relies on that.
            sources.Sort(StringComparer.OrdinalIgnoreCase);

            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            // The plot lists are filled before the combo box, because selecting in the combo box
            // raises ComboBox_SourceChanged, which selects the source in those lists only if they
            // already contain it.
            FillList(mp.menuSelectDownloadTileType1, sources);
            FillList(mp.menuSelectDownloadTileType2, sources);
            FillList(mp.tilesBasicList, sources);

            comboBoxSource.Items.Clear();
            comboBoxSource.Items.AddRange(sources.ToArray());
            // After Clear nothing is selected, so selecting even the same source again raises
            // ComboBox_SourceChanged and applies it once more; with no match the first source is
            // taken.
            if (comboBoxSource.Items.Contains(selected))
            {
                comboBoxSource.SelectedItem = selected;
            }
            else if (comboBoxSource.Items.Count > 0)
            {
                comboBoxSource.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Refills a plot list only when its sources differ, and keeps its selection.
        /// </summary>
        private static void FillList(ToolStripComboBox list, List<string> sources)
        {
            // E.g. a plot list A,B against sources A,B,C differs in count and is refilled, while
            // A,B against A,B returns at once with the list and its selection untouched.
            bool same = list.Items.Count == sources.Count;
            for (int i = 0; same && (i < sources.Count); i++)
            {
                same = (string)list.Items[i] == sources[i];
            }
            if (same)
            {
                return;
            }
            // Clearing drops the selection, so it is read first and restored if the source is
            // still listed; otherwise nothing is left selected.
            string selected = (string)list.SelectedItem;
            list.Items.Clear();
            list.Items.AddRange(sources.ToArray());
            if (!string.IsNullOrWhiteSpace(selected) && list.Items.Contains(selected))
            {
                list.SelectedItem = selected;
            }
        }

        /// <summary>
        /// Blank or unlisted sources are ignored; a listed one goes through ComboBox_SourceChanged,
        /// unless it is already selected, which raises no change event.
        /// </summary>
        public void SelectSource(string source)
        {
            if (!string.IsNullOrWhiteSpace(source) && comboBoxSource.Items.Contains(source))
            {
                comboBoxSource.SelectedItem = source;
            }
        }

        public string GetSelectedSource()
        {
            // Reads ClassTiles.source, which ComboBox_SourceChanged sets, not the combo box
            // itself.
            return ClassTiles.source;
        }

        /// <summary>
        /// The attribution of the selected source, whose servers and command the downloads use.
        /// </summary>
        public ClassAttribution GetAttribution()
        {
            return ClassTiles.GetAttribution(ClassTiles.source);
        }

        private void ComboBox_SourceChanged(object sender, EventArgs e)
        {
            string source = (string)comboBoxSource.SelectedItem;
            if (string.IsNullOrWhiteSpace(source))
            {
                return;
            }
            // Saved in the registry so that UpdateTileSourceListings(true) selects this source
            // next time.
            ClassTiles.source = source;
            ClassRegistry.SetTileCacheSource(source);
            ShowFolder();

            // The plot's download-type lists show the same source.
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            if (mp.menuSelectDownloadTileType1.Items.Contains(source))
            {
                mp.menuSelectDownloadTileType1.SelectedItem = source;
            }
            if (mp.menuSelectDownloadTileType2.Items.Contains(source))
            {
                mp.menuSelectDownloadTileType2.SelectedItem = source;
            }
            mp.TileDownloadAutomatic();
            mp.TileDownloadEnable();
        }

        private void ShowFolder()
        {
            string folder = ClassTiles.GetTileFolder(ClassTiles.source);
            // A blank folder is shown as undefined.
            labelFolder.Text = string.IsNullOrWhiteSpace(folder) ? "Tile cache folder: undefined" : "Tile cache folder: " + folder;
        }

        /// <summary>
        /// Asks for the selected source's tile cache folder and registers it.
        /// </summary>
        public void SelectTileCacheFolder()
        {
            string source = ClassTiles.source;
            if (string.IsNullOrWhiteSpace(source))
            {
                MessageBox.Show(ClassForms.formMarinePlotter, "Please select the tile source in the Tile Cache Manager.", "Could not select the tile cache folder");
                return;
            }
            folderBrowserDialog.Description = string.Format("Select the '{0}' tile cache folder . . .", source);
            // The browser opens at the folder in use, if there is one.
            folderBrowserDialog.SelectedPath = ClassTiles.GetTileFolder(source);
            // Cancel leaves the registry and the folder label unchanged.
            if (folderBrowserDialog.ShowDialog(ClassForms.formMarinePlotter) != DialogResult.OK)
            {
                return;
            }
            ClassRegistry.SetTileCacheFolder(source, folderBrowserDialog.SelectedPath);
            ShowFolder();
            // With its folder known, the source's attribution can be read, and with it the
            // download commands are enabled.
            ClassForms.formMarinePlotter.TileDownloadAutomatic();
            ClassForms.formMarinePlotter.TileDownloadEnable();
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Button_Folder(object sender, EventArgs e)
        {
            SelectTileCacheFolder();
        }

        private void Button_Attribution(object sender, EventArgs e)
        {
            // The attribution window opens on the source selected here.
            ClassForms.formTileCacheAttribution.ShowAttribution(ClassTiles.source);
        }

        #endregion

        #region Mode

        public bool IsButtonMissingChecked()
        {
            return radioMissing.Checked;
        }

        public bool IsButtonDeleteChecked()
        {
            return radioDelete.Checked;
        }

        /// <summary>
        /// Checking one radio unchecks the others in its group, and unchecking Missing while Delete
        /// is off falls back to None. E.g. SetButtonMissing(false) in Missing mode gives None; in
        /// Delete mode it leaves Delete.
        /// </summary>
        public void SetButtonMissing(bool value)
        {
            radioMissing.Checked = value;
            if (!value && !radioDelete.Checked)
            {
                radioNone.Checked = true;
            }
        }

        public void SetButtonDelete(bool value)
        {
            radioDelete.Checked = value;
            if (!value && !radioMissing.Checked)
            {
                radioNone.Checked = true;
            }
        }

        /// <summary>
        /// Setting false alone can leave no mode checked, and GetDownloadMode then returns "" just
        /// as for None.
        /// </summary>
        public void SetButtonNone(bool value)
        {
            radioNone.Checked = value;
        }

        /// <summary>
        /// "download" in the missing-tile mode, "delete" in the delete mode, else "".
        /// </summary>
        public string GetDownloadMode()
        {
            if (radioMissing.Checked)
            {
                return "download";
            }
            if (radioDelete.Checked)
            {
                return "delete";
            }
            return "";
        }

        /// <summary>
        /// Ends any command: back to no mode, and a paused trace is let go.
        /// </summary>
        public void ClearCommands()
        {
            // Unchecking Pause raises CheckBox_TracePause, which clears bTracePaused; the direct
            // clear covers a box that was already unchecked and so raises no event.
            SetButtonNone(true);
            checkBoxTracePause.Checked = false;
            bTracePaused = false;
        }

        /// <summary>
        /// Downloads or deletes every tile of the levels picked, over the whole world, for the
        /// selected source; the plot skips its paints meanwhile.
        /// </summary>
        private void Button_DownloadLevels(object sender, EventArgs e)
        {
            // The flag is set only for the length of the modal call, and the finally block clears
            // it even if that call throws.
            ClassTiles.bDownloadNewOrMissing = true;
            try
            {
                ClassForms.formMarinePlotter.TileCacheDownloadBasicTilesOpen();
            }
            finally
            {
                ClassTiles.bDownloadNewOrMissing = false;
            }
        }

        #endregion

        #region Download rate

        /// <summary>
        /// Holds the calling download back until 1/rate seconds have passed since the last
        /// request was let go, so the servers get no more than the set tiles per second.
        /// </summary>
        public void TileDownloadRatePause()
        {
            // The lock is held through the sleep, so download threads pass one at a time and each
            // is let go at least 1/rate seconds after the one before.
            lock (ratePauseLock)
            {
                // E.g. at 4 tiles per second the gap is 0.25 s: with the last request at t and
                // this call at t+0.1 s, it sleeps 0.15 s. numericRate's minimum of 1 keeps the
                // divisor above zero.
                TimeSpan wait = lastRequestTime.AddSeconds(1.0 / tilesPerSecondLimit) - DateTime.UtcNow;
                if (wait > TimeSpan.Zero)
                {
                    Thread.Sleep(wait);
                }
                // Stamped after the sleep, so the next gap counts from the moment this request was
                // let go.
                lastRequestTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Starts the tiles-per-second count again at the start of a tile pass.
        /// </summary>
        public void ResetTimeout()
        {
            lock (ratePauseLock)
            {
                // The row stays blank until UpdateTilesPerSecond counts the first request of the
                // pass.
                passStartTime = DateTime.UtcNow;
                passRequests = 0;
            }
            SetCounter(rowTilesPerSecond, "");
        }

        /// <summary>
        /// Counts one more request of this pass and shows the requests per second since the pass
        /// started.
        /// </summary>
        public void UpdateTilesPerSecond()
        {
            double rate;
            lock (ratePauseLock)
            {
                passRequests++;
                double seconds = (DateTime.UtcNow - passStartTime).TotalSeconds;
                // E.g. 30 requests 12 s into the pass show 2.50; a zero interval shows 0 rather
                // than dividing by zero, and the text is formatted outside the lock.
                rate = seconds > 0 ? passRequests / seconds : 0;
            }
            SetCounter(rowTilesPerSecond, rate.ToString("F2", CultureInfo.CurrentCulture));
        }

        private void Numeric_RateChanged(object sender, EventArgs e)
        {
            // Also raised when LoadFormSettings sets a saved rate that differs from the control's
            // value; a saved rate of 1 raises nothing, and the field's initial 1.0 already matches
            // it.
            tilesPerSecondLimit = (double)numericRate.Value;
        }

        #endregion

        #region Counters

        /// <summary>
        /// The count setters can be called from any thread; counts are shown with group separators,
        /// e.g. 12345 as 12,345 in an English culture.
        /// </summary>
        public void SetRequestsCount(int count)
        {
            SetCounter(rowRequests, count);
        }

        public void SetNewTileCount(int count)
        {
            SetCounter(rowNewTiles, count);
        }

        public void SetPending(int count)
        {
            SetCounter(rowPending, count);
        }

        /// <summary>
        /// "true" or "false" from the download code; "" when no download is going on.
        /// </summary>
        public void SetConnected(string connected)
        {
            // Any other text, "" included, blanks the row.
            string text = connected == "true" ? "Yes" : connected == "false" ? "No" : "";
            SetCounter(rowConnected, text);
        }

        public void SetError400(int count)
        {
            SetCounter(row400, count);
        }

        public void SetError403(int count)
        {
            SetCounter(row403, count);
        }

        /// <summary>
        /// Shows the count; a tile given is remembered as not found, so it is not asked for again,
        /// and listed.
        /// </summary>
        public void SetError404(int count, ClassTileDownloadParameters data)
        {
            SetCounter(row404, count);
            // A tile already remembered is neither added again nor listed twice; without a tile
            // position only the count changes.
            if ((data == null) || (data.tp == null) || ClassTiles.TileNotFoundExists(data))
            {
                return;
            }
            ClassTiles.TileNotFoundAdd(data);
            // Shown as source level/x/y, e.g. source S at level 5, x 10, y 12 gives "S 5/10/12"; X
            // and Y are cast to int.
            string text = string.Format("{0} {1}/{2}/{3}", data.source, data.level, (int)data.tp.X, (int)data.tp.Y);
            InvokeOnForm(() => listBoxNotFound.Items.Add(text));
        }

        public void SetError429(int count)
        {
            SetCounter(row429, count);
        }

        public void SetError500(int count)
        {
            SetCounter(row500, count);
        }

        public void SetError503(int count)
        {
            SetCounter(row503, count);
        }

        public void SetErrorXXX(int count)
        {
            SetCounter(rowXXX, count);
        }

        public void SetTimedOut(int count)
        {
            SetCounter(rowTimedOut, count);
        }

        /// <summary>
        /// Counts a tile skipped because it was not found before; reset sets the count to 0.
        /// </summary>
        public void SetSkipped404Errors(bool reset)
        {
            // Reset writes 0 by plain assignment; otherwise the value after the increment is
            // shown, so each caller shows its own number, e.g. the third skipped tile shows 3.
            int count = reset ? (skipped404 = 0) : Interlocked.Increment(ref skipped404);
            SetCounter(rowSkipped404, count);
        }

        public bool Error404Exists(ClassTileDownloadParameters data)
        {
            // The same not-found list that SetError404 fills and Button_ClearCounters empties.
            return ClassTiles.TileNotFoundExists(data);
        }

        /// <summary>
        /// Counts a request to the server.
        /// </summary>
        public void SetServerRequests(string server)
        {
            lock (ClassTiles.serverRequests)
            {
                // TryGetValue leaves 0 for a server not seen yet, so its first request stores 1.
                ClassTiles.serverRequests.TryGetValue(server, out int requests);
                ClassTiles.serverRequests[server] = requests + 1;
            }
            ShowServer(server);
        }

        /// <summary>
        /// Counts a "forbidden" (403) answer from the server.
        /// </summary>
        public void SetServerError403(string server)
        {
            lock (server403)
            {
                server403.TryGetValue(server, out int errors);
                server403[server] = errors + 1;
            }
            ShowServer(server);
        }

        private void ShowServer(string server)
        {
            // Both counts are read under their own locks, one after the other, and only these
            // copies go to the form's thread, so the queued change touches neither dictionary.
            int requests;
            int errors;
            lock (ClassTiles.serverRequests)
            {
                ClassTiles.serverRequests.TryGetValue(server, out requests);
            }
            lock (server403)
            {
                server403.TryGetValue(server, out errors);
            }
            InvokeOnForm(() =>
            {
                // Rows are found by key: Add(server, server, -1) sets the item's Name to the
                // server, so this indexer finds it next time; -1 means no image.
                ListViewItem item = listViewServers.Items[server];
                if (item == null)
                {
                    item = listViewServers.Items.Add(server, server, -1);
                    // Two empty subitems are added so that indexes 1 and 2, the requests and 403
                    // columns, exist before they are written.
                    item.SubItems.Add("");
                    item.SubItems.Add("");
                }
                item.SubItems[1].Text = requests.ToString("N0", CultureInfo.CurrentCulture);
                item.SubItems[2].Text = errors.ToString("N0", CultureInfo.CurrentCulture);
            });
        }

        private void SetCounter(int row, int count)
        {
            SetCounter(row, count.ToString("N0", CultureInfo.CurrentCulture));
        }

        private void SetCounter(int row, string text)
        {
            // The text is built on the calling thread; only the assignment to the list row runs on
            // the form's thread.
            InvokeOnForm(() => listViewCounters.Items[row].SubItems[1].Text = text);
        }

        /// <summary>
        /// Runs the change on the form's thread; from a download thread it is queued there.
        /// </summary>
        private void InvokeOnForm(Action action)
        {
            // BeginInvoke queues the change without waiting, so a download thread is never held up
            // by the form; if the window has no handle it throws, and the error is only written to
            // the console.
            if (InvokeRequired)
            {
                try
                {
                    BeginInvoke(action);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FormTileCacheManager.InvokeOnForm ... {0}", ex.Message);
                }
                return;
            }
            action();
        }

        /// <summary>
        /// Sets every count back to 0 and forgets the servers' counts and the tiles not found.
        /// </summary>
        private void Button_ClearCounters(object sender, EventArgs e)
        {
            // The counts kept in ClassTiles are zeroed together with the rows that show them.
            ClassTiles.CountTileRequests = 0;
            ClassTiles.CountNewTiles = 0;
            ClassTiles.Count400 = 0;
            ClassTiles.Count403 = 0;
            ClassTiles.Count404 = 0;
            ClassTiles.Count429 = 0;
            ClassTiles.Count500 = 0;
            ClassTiles.Count503 = 0;
            ClassTiles.CountTimedOut = 0;
            ClassTiles.CountXXX = 0;
            lock (ClassTiles.serverRequests)
            {
                ClassTiles.serverRequests.Clear();
            }
            lock (server403)
            {
                server403.Clear();
            }
            // Emptying the not-found list lets those tiles be requested again.
            ClassTiles.TileNotFoundClear();
            listViewServers.Items.Clear();
            listBoxNotFound.Items.Clear();
            foreach (ListViewItem item in listViewCounters.Items)
            {
                item.SubItems[1].Text = "0";
            }
            // These run after the loop that writes "0" into every row: Skipped is written as 0
            // again, and the Connected and Tiles per second rows end up blank.
            SetSkipped404Errors(true);
            SetConnected("");
            ResetTimeout();
        }

        #endregion

        #region Trace

        /// <summary>
        /// A trace has passed its questions and is stepping the plot: it can be paused or stopped.
        /// </summary>
        public void TraceStarted()
        {
            buttonTraceStart.Enabled = false;
            buttonTraceStop.Enabled = true;
            checkBoxTracePause.Enabled = true;
            ClassForms.formWebBrowser.TracerStarted();
        }

        public void TraceEnded()
        {
            buttonTraceStart.Enabled = true;
            buttonTraceStop.Enabled = false;
            checkBoxTracePause.Checked = false;
            checkBoxTracePause.Enabled = false;
            bTracePaused = false;
        }

        private void Button_TraceStart(object sender, EventArgs e)
        {
            // Start and Stop both go through TracerStart, with true to start and false to stop.
            ClassForms.formMarinePlotter.TracerStart(true);
        }

        private void Button_TraceStop(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.TracerStart(false);
        }

        private void CheckBox_TracePause(object sender, EventArgs e)
        {
            bTracePaused = checkBoxTracePause.Checked;
        }

        private void Button_TraceOptions(object sender, EventArgs e)
        {
            ClassForms.formTileCacheTraceOptions.Show();
            ClassForms.formTileCacheTraceOptions.Activate();
        }

        /// <summary>
        /// Choosing the rectangle trace asks for the rectangle: it is dragged on the plot.
        /// </summary>
        private void Radio_UseRectangleClick(object sender, EventArgs e)
        {
            // Wired to Click, not CheckedChanged, so clicking Rectangle when it is already chosen
            // asks for a new rectangle, while checking it in code, as LoadFormSettings does, asks
            // for none.
            if (buttonUseRectangle.Checked)
            {
                ClassForms.formMarinePlotter.SelectRectangle();
            }
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Radio_TraceMethodChanged(object sender, EventArgs e)
        {
            // Wired only to Rectangle's CheckedChanged, so this runs when Rectangle is unchecked
            // because another method was chosen.
            if (!buttonUseRectangle.Checked && (ClassTiles.DownloadRectangle != null))
            {
                // The rectangle is dropped with its method, so it no longer limits a tile delete.
                ClassTiles.DownloadRectangle = null;
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
        }

        private void Numeric_MinLevelChanged(object sender, EventArgs e)
        {
            // Keeps min no greater than max by moving the other end: raising min to 16 with max at
            // 14 makes max 16. The MaxLevelChanged this raises finds max at or above min and
            // stops, so the two handlers never loop.
            if (tileMinLevel.Value > tileMaxLevel.Value)
            {
                tileMaxLevel.Value = tileMinLevel.Value;
            }
        }

        private void Numeric_MaxLevelChanged(object sender, EventArgs e)
        {
            if (tileMaxLevel.Value < tileMinLevel.Value)
            {
                tileMinLevel.Value = tileMaxLevel.Value;
            }
        }

        #endregion

        #region GoogleMaps tile version

        /// <summary>
        /// Whether the GoogleMaps tile version is checked at start-up: when chosen, and the
        /// Internet is there.
        /// </summary>
        public bool DoAutoVersionCheck()
        {
            return checkBoxAutoVersionCheck.Checked && ClassInternet.IsConnected;
        }

        /// <summary>
        /// Opens the GoogleMaps page (the link of the GoogleMaps attribution) in the web browser,
        /// which reads the satellite tile version from it and updates the GoogleMaps command.
        /// </summary>
        public void CheckTileVersion(bool reportNoChange)
        {
            ClassAttribution attribution = ClassTiles.GetAttribution("GoogleMaps");
            if ((attribution == null) || string.IsNullOrWhiteSpace(attribution.url))
            {
                MessageBox.Show(ClassForms.formMarinePlotter, "The GoogleMaps attribution or its link is undefined.", "Could not check the tile version");
                return;
            }
            // reportNoChange is passed on to the web browser; the button passes true.
            ClassForms.formWebBrowser.SetAddress(attribution.url, true, reportNoChange);
        }

        public void Button_CheckTileVersion(object sender, EventArgs e)
        {
            CheckTileVersion(true);
        }

        public void UpdateTileVersion(string version)
        {
            labelTileVersion.Text = "GoogleMaps version: " + version;
        }

        #endregion

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Each time the window is shown, the source lists and the folder label are
                // refreshed and the current source is kept.
                UpdateTileSourceListings(false);
                ShowFolder();
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // Only the location is restored, since the window has a fixed border and no saved
            // size.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
            // Each saved value is clamped into its control's range before it is set, since a Value
            // outside Minimum..Maximum throws; e.g. a saved rate of 50 becomes 20, and a saved
            // wait of 0 becomes 1.
            numericRate.Value = Math.Max(numericRate.Minimum, Math.Min(numericRate.Maximum, formSettings.Rate));
            tileWait.Value = Math.Max(tileWait.Minimum, Math.Min(tileWait.Maximum, formSettings.Wait));
            tileMaxLevel.Value = Math.Max(tileMaxLevel.Minimum, Math.Min(tileMaxLevel.Maximum, formSettings.MaxLevel));
            tileMinLevel.Value = Math.Max(tileMinLevel.Minimum, Math.Min(tileMinLevel.Maximum, formSettings.MinLevel));
            checkBoxAutoVersionCheck.Checked = formSettings.AutoVersionCheck;
            // The radio whose Tag equals the saved method is checked; with no match the trace
            // radios stay as InitializeComponent left them, with none checked.
            foreach (RadioButton radio in new RadioButton[] { buttonUseRectangle, buttonUseWaypoints, buttonUseTracer, buttonUseCoastline, buttonUseENC, buttonUseMCG })
            {
                if ((string)radio.Tag == formSettings.TraceMethod)
                {
                    radio.Checked = true;
                }
            }
            // The version shown comes from FormMarinePlotter.GoogleMapsTileVersion at load;
            // UpdateTileVersion changes it later.
            labelTileVersion.Text = "GoogleMaps version: " + FormMarinePlotter.GoogleMapsTileVersion;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restored first so the normal location is saved rather than that of a minimized
            // window.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.Rate = numericRate.Value;
            formSettings.Wait = tileWait.Value;
            formSettings.MinLevel = tileMinLevel.Value;
            formSettings.MaxLevel = tileMaxLevel.Value;
            formSettings.AutoVersionCheck = checkBoxAutoVersionCheck.Checked;
            // The checked radio's Tag is saved; if none is checked, the saved method keeps its old
            // value.
            foreach (RadioButton radio in new RadioButton[] { buttonUseRectangle, buttonUseWaypoints, buttonUseTracer, buttonUseCoastline, buttonUseENC, buttonUseMCG })
            {
                if (radio.Checked)
                {
                    formSettings.TraceMethod = (string)radio.Tag;
                }
            }
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            SaveFormSettings();
            ClassHelp.Close(this);
            // The form is kept: the plot reads its mode and settings while it is hidden.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            folderBrowserDialog = new FolderBrowserDialog();
            labelSource = new Label();
            comboBoxSource = new ComboBox();
            buttonFolder = new Button();
            buttonAttribution = new Button();
            buttonClose = new Button();
            labelFolder = new Label();
            groupBoxMode = new GroupBox();
            radioNone = new RadioButton();
            radioMissing = new RadioButton();
            radioDelete = new RadioButton();
            buttonDownloadLevels = new Button();
            groupBoxDownload = new GroupBox();
            labelRate = new Label();
            numericRate = new NumericUpDown();
            labelWait = new Label();
            tileWait = new NumericUpDown();
            groupBoxTrace = new GroupBox();
            labelLevels = new Label();
            tileMinLevel = new NumericUpDown();
            labelTo = new Label();
            tileMaxLevel = new NumericUpDown();
            buttonTraceStart = new Button();
            checkBoxTracePause = new CheckBox();
            buttonTraceStop = new Button();
            buttonTraceOptions = new Button();
            buttonUseRectangle = new RadioButton();
            buttonUseWaypoints = new RadioButton();
            buttonUseTracer = new RadioButton();
            buttonUseCoastline = new RadioButton();
            buttonUseENC = new RadioButton();
            buttonUseMCG = new RadioButton();
            listViewCounters = new ListView();
            columnCounter = new ColumnHeader();
            columnValue = new ColumnHeader();
            listViewServers = new ListView();
            columnServer = new ColumnHeader();
            columnRequests = new ColumnHeader();
            column403 = new ColumnHeader();
            labelNotFound = new Label();
            listBoxNotFound = new ListBox();
            buttonClearCounters = new Button();
            labelTileVersion = new Label();
            buttonCheckVersion = new Button();
            checkBoxAutoVersionCheck = new CheckBox();
            groupBoxMode.SuspendLayout();
            groupBoxDownload.SuspendLayout();
            groupBoxTrace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericRate).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tileWait).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tileMinLevel).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tileMaxLevel).BeginInit();
            SuspendLayout();
            //
            // labelSource
            //
            labelSource.AutoSize = true;
            labelSource.Location = new Point(5, 11);
            labelSource.Name = "labelSource";
            labelSource.Size = new Size(41, 13);
            labelSource.TabIndex = 0;
            labelSource.Text = "&Source";
            //
            // comboBoxSource
            //
            comboBoxSource.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSource.Location = new Point(55, 8);
            comboBoxSource.Name = "comboBoxSource";
            comboBoxSource.Size = new Size(200, 21);
            comboBoxSource.TabIndex = 1;
            comboBoxSource.SelectedIndexChanged += ComboBox_SourceChanged;
            toolTip.SetToolTip(comboBoxSource, "The tile source that is downloaded, deleted and traced.");
            //
            // buttonFolder
            //
            buttonFolder.Location = new Point(261, 7);
            buttonFolder.Name = "buttonFolder";
            buttonFolder.Size = new Size(60, 23);
            buttonFolder.TabIndex = 2;
            buttonFolder.Text = "&Folder...";
            buttonFolder.UseVisualStyleBackColor = true;
            buttonFolder.Click += Button_Folder;
            toolTip.SetToolTip(buttonFolder, "Select the source's tile cache folder.");
            //
            // buttonAttribution
            //
            buttonAttribution.Location = new Point(325, 7);
            buttonAttribution.Name = "buttonAttribution";
            buttonAttribution.Size = new Size(80, 23);
            buttonAttribution.TabIndex = 3;
            buttonAttribution.Text = "A&ttribution...";
            buttonAttribution.UseVisualStyleBackColor = true;
            buttonAttribution.Click += Button_Attribution;
            toolTip.SetToolTip(buttonAttribution, "Show and edit the source's attribution: link, servers and download command.");
            //
            // buttonClose
            //
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(410, 7);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(55, 23);
            buttonClose.TabIndex = 4;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // labelFolder
            //
            labelFolder.AutoEllipsis = true;
            labelFolder.Location = new Point(5, 35);
            labelFolder.Name = "labelFolder";
            labelFolder.Size = new Size(460, 15);
            labelFolder.TabIndex = 5;
            labelFolder.Text = "Tile cache folder:";
            //
            // groupBoxMode
            //
            groupBoxMode.Controls.Add(radioNone);
            groupBoxMode.Controls.Add(radioMissing);
            groupBoxMode.Controls.Add(radioDelete);
            groupBoxMode.Controls.Add(buttonDownloadLevels);
            groupBoxMode.Location = new Point(5, 53);
            groupBoxMode.Name = "groupBoxMode";
            groupBoxMode.Size = new Size(460, 46);
            groupBoxMode.TabIndex = 6;
            groupBoxMode.TabStop = false;
            groupBoxMode.Text = "Mode";
            //
            // radioNone
            //
            radioNone.AutoSize = true;
            radioNone.Checked = true;
            radioNone.Location = new Point(10, 19);
            radioNone.Name = "radioNone";
            radioNone.Size = new Size(51, 17);
            radioNone.TabIndex = 0;
            radioNone.TabStop = true;
            radioNone.Text = "&None";
            radioNone.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(radioNone, "The plot only shows the cached tiles.");
            //
            // radioMissing
            //
            radioMissing.AutoSize = true;
            radioMissing.Location = new Point(80, 19);
            radioMissing.Name = "radioMissing";
            radioMissing.Size = new Size(60, 17);
            radioMissing.TabIndex = 1;
            radioMissing.Text = "&Missing";
            radioMissing.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(radioMissing, "The plot downloads the tiles missing from the cache.");
            //
            // radioDelete
            //
            radioDelete.AutoSize = true;
            radioDelete.Location = new Point(160, 19);
            radioDelete.Name = "radioDelete";
            radioDelete.Size = new Size(56, 17);
            radioDelete.TabIndex = 2;
            radioDelete.Text = "&Delete";
            radioDelete.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(radioDelete, "The plot deletes the selected source's cached tiles it shows.");
            //
            // buttonDownloadLevels
            //
            buttonDownloadLevels.Location = new Point(320, 14);
            buttonDownloadLevels.Name = "buttonDownloadLevels";
            buttonDownloadLevels.Size = new Size(130, 23);
            buttonDownloadLevels.TabIndex = 3;
            buttonDownloadLevels.Text = "Whole &levels...";
            buttonDownloadLevels.UseVisualStyleBackColor = true;
            buttonDownloadLevels.Click += Button_DownloadLevels;
            toolTip.SetToolTip(buttonDownloadLevels, "Download (Missing) or delete (Delete) every tile of the levels picked, over the whole world.");
            //
            // groupBoxDownload
            //
            groupBoxDownload.Controls.Add(labelRate);
            groupBoxDownload.Controls.Add(numericRate);
            groupBoxDownload.Controls.Add(labelWait);
            groupBoxDownload.Controls.Add(tileWait);
            groupBoxDownload.Location = new Point(5, 103);
            groupBoxDownload.Name = "groupBoxDownload";
            groupBoxDownload.Size = new Size(460, 46);
            groupBoxDownload.TabIndex = 7;
            groupBoxDownload.TabStop = false;
            groupBoxDownload.Text = "Download";
            //
            // labelRate
            //
            labelRate.AutoSize = true;
            labelRate.Location = new Point(10, 20);
            labelRate.Name = "labelRate";
            labelRate.Size = new Size(86, 13);
            labelRate.TabIndex = 0;
            labelRate.Text = "&Tiles per second";
            //
            // numericRate
            //
            numericRate.Location = new Point(110, 17);
            numericRate.Maximum = new decimal(new int[] { 20, 0, 0, 0 });
            numericRate.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericRate.Name = "numericRate";
            numericRate.Size = new Size(50, 20);
            numericRate.TabIndex = 1;
            numericRate.Value = new decimal(new int[] { 1, 0, 0, 0 });
            numericRate.ValueChanged += Numeric_RateChanged;
            toolTip.SetToolTip(numericRate, "The most tiles asked for per second; 1 is recommended.");
            //
            // labelWait
            //
            labelWait.AutoSize = true;
            labelWait.Location = new Point(180, 20);
            labelWait.Name = "labelWait";
            labelWait.Size = new Size(48, 13);
            labelWait.TabIndex = 2;
            labelWait.Text = "&Wait (s)";
            //
            // tileWait
            //
            tileWait.Location = new Point(240, 17);
            tileWait.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            tileWait.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            tileWait.Name = "tileWait";
            tileWait.Size = new Size(50, 20);
            tileWait.TabIndex = 3;
            tileWait.Value = new decimal(new int[] { 30, 0, 0, 0 });
            toolTip.SetToolTip(tileWait, "How long a tile server is waited for, in seconds.");
            //
            // groupBoxTrace
            //
            groupBoxTrace.Controls.Add(labelLevels);
            groupBoxTrace.Controls.Add(tileMinLevel);
            groupBoxTrace.Controls.Add(labelTo);
            groupBoxTrace.Controls.Add(tileMaxLevel);
            groupBoxTrace.Controls.Add(buttonTraceStart);
            groupBoxTrace.Controls.Add(checkBoxTracePause);
            groupBoxTrace.Controls.Add(buttonTraceStop);
            groupBoxTrace.Controls.Add(buttonTraceOptions);
            groupBoxTrace.Controls.Add(buttonUseRectangle);
            groupBoxTrace.Controls.Add(buttonUseWaypoints);
            groupBoxTrace.Controls.Add(buttonUseTracer);
            groupBoxTrace.Controls.Add(buttonUseCoastline);
            groupBoxTrace.Controls.Add(buttonUseENC);
            groupBoxTrace.Controls.Add(buttonUseMCG);
            groupBoxTrace.Location = new Point(5, 153);
            groupBoxTrace.Name = "groupBoxTrace";
            groupBoxTrace.Size = new Size(460, 96);
            groupBoxTrace.TabIndex = 8;
            groupBoxTrace.TabStop = false;
            groupBoxTrace.Text = "Trace";
            //
            // labelLevels
            //
            labelLevels.AutoSize = true;
            labelLevels.Location = new Point(10, 20);
            labelLevels.Name = "labelLevels";
            labelLevels.Size = new Size(38, 13);
            labelLevels.TabIndex = 0;
            labelLevels.Text = "Le&vels";
            //
            // tileMinLevel
            //
            tileMinLevel.Location = new Point(55, 17);
            tileMinLevel.Maximum = new decimal(new int[] { 21, 0, 0, 0 });
            tileMinLevel.Name = "tileMinLevel";
            tileMinLevel.Size = new Size(45, 20);
            tileMinLevel.TabIndex = 1;
            tileMinLevel.Value = new decimal(new int[] { 10, 0, 0, 0 });
            tileMinLevel.ValueChanged += Numeric_MinLevelChanged;
            //
            // labelTo
            //
            labelTo.AutoSize = true;
            labelTo.Location = new Point(105, 20);
            labelTo.Name = "labelTo";
            labelTo.Size = new Size(16, 13);
            labelTo.TabIndex = 2;
            labelTo.Text = "to";
            //
            // tileMaxLevel
            //
            tileMaxLevel.Location = new Point(125, 17);
            tileMaxLevel.Maximum = new decimal(new int[] { 21, 0, 0, 0 });
            tileMaxLevel.Name = "tileMaxLevel";
            tileMaxLevel.Size = new Size(45, 20);
            tileMaxLevel.TabIndex = 3;
            tileMaxLevel.Value = new decimal(new int[] { 14, 0, 0, 0 });
            tileMaxLevel.ValueChanged += Numeric_MaxLevelChanged;
            //
            // buttonTraceStart
            //
            buttonTraceStart.Location = new Point(190, 15);
            buttonTraceStart.Name = "buttonTraceStart";
            buttonTraceStart.Size = new Size(60, 23);
            buttonTraceStart.TabIndex = 4;
            buttonTraceStart.Text = "St&art";
            buttonTraceStart.UseVisualStyleBackColor = true;
            buttonTraceStart.Click += Button_TraceStart;
            toolTip.SetToolTip(buttonTraceStart, "Step the plot along the chosen path at every level, downloading (Missing) or deleting (Delete) the tiles.");
            //
            // checkBoxTracePause
            //
            checkBoxTracePause.Appearance = Appearance.Button;
            checkBoxTracePause.Enabled = false;
            checkBoxTracePause.Location = new Point(255, 15);
            checkBoxTracePause.Name = "checkBoxTracePause";
            checkBoxTracePause.Size = new Size(60, 23);
            checkBoxTracePause.TabIndex = 5;
            checkBoxTracePause.Text = "&Pause";
            checkBoxTracePause.TextAlign = ContentAlignment.MiddleCenter;
            checkBoxTracePause.UseVisualStyleBackColor = true;
            checkBoxTracePause.CheckedChanged += CheckBox_TracePause;
            //
            // buttonTraceStop
            //
            buttonTraceStop.Enabled = false;
            buttonTraceStop.Location = new Point(320, 15);
            buttonTraceStop.Name = "buttonTraceStop";
            buttonTraceStop.Size = new Size(60, 23);
            buttonTraceStop.TabIndex = 6;
            buttonTraceStop.Text = "St&op";
            buttonTraceStop.UseVisualStyleBackColor = true;
            buttonTraceStop.Click += Button_TraceStop;
            //
            // buttonTraceOptions
            //
            buttonTraceOptions.Location = new Point(385, 15);
            buttonTraceOptions.Name = "buttonTraceOptions";
            buttonTraceOptions.Size = new Size(65, 23);
            buttonTraceOptions.TabIndex = 7;
            buttonTraceOptions.Text = "Opt&ions...";
            buttonTraceOptions.UseVisualStyleBackColor = true;
            buttonTraceOptions.Click += Button_TraceOptions;
            toolTip.SetToolTip(buttonTraceOptions, "What an ENC or MCG trace follows.");
            //
            // buttonUseRectangle
            //
            buttonUseRectangle.AutoSize = true;
            buttonUseRectangle.Location = new Point(10, 46);
            buttonUseRectangle.Name = "buttonUseRectangle";
            buttonUseRectangle.Size = new Size(74, 17);
            buttonUseRectangle.TabIndex = 8;
            buttonUseRectangle.Tag = "Rectangle";
            buttonUseRectangle.Text = "&Rectangle";
            buttonUseRectangle.UseVisualStyleBackColor = true;
            buttonUseRectangle.Click += Radio_UseRectangleClick;
            buttonUseRectangle.CheckedChanged += Radio_TraceMethodChanged;
            toolTip.SetToolTip(buttonUseRectangle, "Every tile of a rectangle dragged on the plot.");
            //
            // buttonUseWaypoints
            //
            buttonUseWaypoints.AutoSize = true;
            buttonUseWaypoints.Location = new Point(100, 46);
            buttonUseWaypoints.Name = "buttonUseWaypoints";
            buttonUseWaypoints.Size = new Size(75, 17);
            buttonUseWaypoints.TabIndex = 9;
            buttonUseWaypoints.Tag = "Waypoints";
            buttonUseWaypoints.Text = "Wa&ypoints";
            buttonUseWaypoints.UseVisualStyleBackColor = true;
            //
            // buttonUseTracer
            //
            buttonUseTracer.AutoSize = true;
            buttonUseTracer.Location = new Point(190, 46);
            buttonUseTracer.Name = "buttonUseTracer";
            buttonUseTracer.Size = new Size(56, 17);
            buttonUseTracer.TabIndex = 10;
            buttonUseTracer.Tag = "Tracer";
            buttonUseTracer.Text = "Tra&cer";
            buttonUseTracer.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(buttonUseTracer, "The points of the tracer file.");
            //
            // buttonUseCoastline
            //
            buttonUseCoastline.AutoSize = true;
            buttonUseCoastline.Location = new Point(10, 69);
            buttonUseCoastline.Name = "buttonUseCoastline";
            buttonUseCoastline.Size = new Size(69, 17);
            buttonUseCoastline.TabIndex = 11;
            buttonUseCoastline.Tag = "Coastline";
            buttonUseCoastline.Text = "Coast&line";
            buttonUseCoastline.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(buttonUseCoastline, "The coastline segments, or the world coastline in the plot window.");
            //
            // buttonUseENC
            //
            buttonUseENC.AutoSize = true;
            buttonUseENC.Location = new Point(100, 69);
            buttonUseENC.Name = "buttonUseENC";
            buttonUseENC.Size = new Size(47, 17);
            buttonUseENC.TabIndex = 12;
            buttonUseENC.Tag = "ENC";
            buttonUseENC.Text = "&ENC";
            buttonUseENC.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(buttonUseENC, "The open ENC charts, as the trace options say.");
            //
            // buttonUseMCG
            //
            buttonUseMCG.AutoSize = true;
            buttonUseMCG.Location = new Point(190, 69);
            buttonUseMCG.Name = "buttonUseMCG";
            buttonUseMCG.Size = new Size(49, 17);
            buttonUseMCG.TabIndex = 13;
            buttonUseMCG.Tag = "MCG";
            buttonUseMCG.Text = "MC&G";
            buttonUseMCG.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(buttonUseMCG, "The open MCG charts, as the trace options say.");
            //
            // listViewCounters
            //
            listViewCounters.Columns.AddRange(new ColumnHeader[] { columnCounter, columnValue });
            listViewCounters.FullRowSelect = true;
            listViewCounters.HeaderStyle = ColumnHeaderStyle.None;
            listViewCounters.Items.AddRange(new ListViewItem[] {
                new ListViewItem(new string[] { "Requests", "0" }),
                new ListViewItem(new string[] { "New tiles", "0" }),
                new ListViewItem(new string[] { "Pending", "0" }),
                new ListViewItem(new string[] { "Tiles per second", "" }),
                new ListViewItem(new string[] { "Connected", "" }),
                new ListViewItem(new string[] { "400 Bad request", "0" }),
                new ListViewItem(new string[] { "403 Forbidden", "0" }),
                new ListViewItem(new string[] { "404 Not found", "0" }),
                new ListViewItem(new string[] { "404 Skipped", "0" }),
                new ListViewItem(new string[] { "429 Too many requests", "0" }),
                new ListViewItem(new string[] { "500 Server error", "0" }),
                new ListViewItem(new string[] { "503 Not available", "0" }),
                new ListViewItem(new string[] { "Timed out", "0" }),
                new ListViewItem(new string[] { "Other errors", "0" })});
            listViewCounters.Location = new Point(5, 255);
            listViewCounters.MultiSelect = false;
            listViewCounters.Name = "listViewCounters";
            listViewCounters.Size = new Size(200, 250);
            listViewCounters.TabIndex = 9;
            listViewCounters.UseCompatibleStateImageBehavior = false;
            listViewCounters.View = View.Details;
            //
            // columnCounter
            //
            columnCounter.Width = 125;
            //
            // columnValue
            //
            columnValue.TextAlign = HorizontalAlignment.Right;
            columnValue.Width = 70;
            //
            // listViewServers
            //
            listViewServers.Columns.AddRange(new ColumnHeader[] { columnServer, columnRequests, column403 });
            listViewServers.FullRowSelect = true;
            listViewServers.Location = new Point(210, 255);
            listViewServers.MultiSelect = false;
            listViewServers.Name = "listViewServers";
            listViewServers.Size = new Size(255, 110);
            listViewServers.TabIndex = 10;
            listViewServers.UseCompatibleStateImageBehavior = false;
            listViewServers.View = View.Details;
            //
            // columnServer
            //
            columnServer.Text = "Server";
            columnServer.Width = 140;
            //
            // columnRequests
            //
            columnRequests.Text = "Requests";
            columnRequests.TextAlign = HorizontalAlignment.Right;
            columnRequests.Width = 60;
            //
            // column403
            //
            column403.Text = "403";
            column403.TextAlign = HorizontalAlignment.Right;
            column403.Width = 45;
            //
            // labelNotFound
            //
            labelNotFound.AutoSize = true;
            labelNotFound.Location = new Point(210, 369);
            labelNotFound.Name = "labelNotFound";
            labelNotFound.Size = new Size(121, 13);
            labelNotFound.TabIndex = 11;
            labelNotFound.Text = "Tiles not found (z/x/y)";
            //
            // listBoxNotFound
            //
            listBoxNotFound.IntegralHeight = false;
            listBoxNotFound.Location = new Point(210, 385);
            listBoxNotFound.Name = "listBoxNotFound";
            listBoxNotFound.Size = new Size(255, 120);
            listBoxNotFound.TabIndex = 12;
            toolTip.SetToolTip(listBoxNotFound, "These tiles are not asked for again until the counters are cleared.");
            //
            // buttonClearCounters
            //
            buttonClearCounters.Location = new Point(5, 511);
            buttonClearCounters.Name = "buttonClearCounters";
            buttonClearCounters.Size = new Size(100, 23);
            buttonClearCounters.TabIndex = 13;
            buttonClearCounters.Text = "Clear co&unters";
            buttonClearCounters.UseVisualStyleBackColor = true;
            buttonClearCounters.Click += Button_ClearCounters;
            //
            // labelTileVersion
            //
            labelTileVersion.AutoSize = true;
            labelTileVersion.Location = new Point(112, 516);
            labelTileVersion.Name = "labelTileVersion";
            labelTileVersion.Size = new Size(108, 13);
            labelTileVersion.TabIndex = 14;
            labelTileVersion.Text = "GoogleMaps version:";
            //
            // buttonCheckVersion
            //
            buttonCheckVersion.Location = new Point(290, 511);
            buttonCheckVersion.Name = "buttonCheckVersion";
            buttonCheckVersion.Size = new Size(95, 23);
            buttonCheckVersion.TabIndex = 15;
            buttonCheckVersion.Text = "C&heck version";
            buttonCheckVersion.UseVisualStyleBackColor = true;
            buttonCheckVersion.Click += Button_CheckTileVersion;
            toolTip.SetToolTip(buttonCheckVersion, "Read the GoogleMaps satellite tile version from the GoogleMaps page.");
            //
            // checkBoxAutoVersionCheck
            //
            checkBoxAutoVersionCheck.AutoSize = true;
            checkBoxAutoVersionCheck.Location = new Point(392, 515);
            checkBoxAutoVersionCheck.Name = "checkBoxAutoVersionCheck";
            checkBoxAutoVersionCheck.Size = new Size(66, 17);
            checkBoxAutoVersionCheck.TabIndex = 16;
            checkBoxAutoVersionCheck.Text = "At start";
            checkBoxAutoVersionCheck.UseVisualStyleBackColor = true;
            toolTip.SetToolTip(checkBoxAutoVersionCheck, "Check the GoogleMaps tile version when the program starts.");
            //
            // folderBrowserDialog
            //
            folderBrowserDialog.ShowNewFolderButton = true;
            //
            // FormTileCacheManager
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(470, 540);
            Controls.Add(checkBoxAutoVersionCheck);
            Controls.Add(buttonCheckVersion);
            Controls.Add(labelTileVersion);
            Controls.Add(buttonClearCounters);
            Controls.Add(listBoxNotFound);
            Controls.Add(labelNotFound);
            Controls.Add(listViewServers);
            Controls.Add(listViewCounters);
            Controls.Add(groupBoxTrace);
            Controls.Add(groupBoxDownload);
            Controls.Add(groupBoxMode);
            Controls.Add(labelFolder);
            Controls.Add(buttonClose);
            Controls.Add(buttonAttribution);
            Controls.Add(buttonFolder);
            Controls.Add(comboBoxSource);
            Controls.Add(labelSource);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormTileCacheManager";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Tile Cache Manager";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            VisibleChanged += Form_VisibleChanged;
            groupBoxMode.ResumeLayout(false);
            groupBoxMode.PerformLayout();
            groupBoxDownload.ResumeLayout(false);
            groupBoxDownload.PerformLayout();
            groupBoxTrace.ResumeLayout(false);
            groupBoxTrace.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericRate).EndInit();
            ((System.ComponentModel.ISupportInitialize)tileWait).EndInit();
            ((System.ComponentModel.ISupportInitialize)tileMinLevel).EndInit();
            ((System.ComponentModel.ISupportInitialize)tileMaxLevel).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The defaults match the controls' initial values in InitializeComponent: rate 1, wait 30,
        /// levels 10 to 14.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            /// <summary>
            /// Kept as decimal, the type of NumericUpDown.Value, so it is saved and restored
            /// without conversion.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("1")]
            public decimal Rate
            {
                get { return (decimal)this["Rate"]; }
                set { this["Rate"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("30")]
            public decimal Wait
            {
                get { return (decimal)this["Wait"]; }
                set { this["Wait"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("10")]
            public decimal MinLevel
            {
                get { return (decimal)this["MinLevel"]; }
                set { this["MinLevel"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("14")]
            public decimal MaxLevel
            {
                get { return (decimal)this["MaxLevel"]; }
                set { this["MaxLevel"] = value; }
            }

            /// <summary>
            /// The trace path: Rectangle, Waypoints, Tracer, Coastline, ENC or MCG.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("Coastline")]
            public string TraceMethod
            {
                get { return (string)this["TraceMethod"]; }
                set { this["TraceMethod"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("False")]
            public bool AutoVersionCheck
            {
                get { return (bool)this["AutoVersionCheck"]; }
                set { this["AutoVersionCheck"] = value; }
            }
        }
    }
}

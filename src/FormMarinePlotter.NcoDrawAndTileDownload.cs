/*
 * Renders NCO chart layers (areas, lines, points and soundings) onto the plot, and downloads map
 * tiles over HTTP into a local tile cache, with helpers for ENC display lists, image transparency
 * and enabling the plot from any thread. DrawNCO drops every item whose scale range or extent
 * falls outside the current view before drawing it, and filters $TEXTS labels by the shape of
 * their text. DownloadTile builds each tile URL from the attribution's format string and server
 * list, rotating through servers, and passes the URL to HttpDownload. HttpDownload retries
 * transient failures, reports every outcome as counts on the tile cache manager form, and hands
 * the image to SaveImageFile, which drops blank tiles, creates the folder and writes the file. The
 * form-level bTerminate flag is polled at each stage so a shutdown or cancel stops these loops
 * quickly.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Linq;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows.Forms;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;

using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Speech.Synthesis.TtsEngine;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Draws the four NCO layers in a fixed order: areas, then lines, then points, then
        /// soundings. Later layers paint over earlier ones. Each layer has its own try/catch, so an
        /// exception logs that layer's error code and the other layers still draw.
        /// </summary>
        private void DrawNCO(Graphics g, int scale)
        {
            // NCO Areas

            if (NCO.AreaList.Count > 0)
            {
                try
                {
                    // The flag is raised only while the area loop runs and is lowered when the
                    // loop finishes normally.
                    bDrawNcoArea = true;
                    foreach (ClassNcoArea nco in NCO.AreaList)
                    {
                        // An item is kept only if scale lies within [min, max] and its bounding
                        // box overlaps the view. For example, an area whose North equals plotSouth
                        // is skipped, because touching edges do not count as overlap.
                        if ((scale < nco.min) || (nco.max < scale)) { continue; }
                        if (nco.Bounds.North <= plotSouth) { continue; }
                        if (nco.Bounds.South >= plotNorth) { continue; }
                        if (nco.Bounds.East <= plotWest) { continue; }
                        if (nco.Bounds.West >= plotEast) { continue; }
                        nco.Draw(g, false, false);
                    }
                    bDrawNcoArea = false;
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0082", "FormMarinePlotter",
                        string.Format(".DrawNCO areas {0}\r\n{1}", ex.Message, ex.StackTrace));
                }
            }

            // NCO Lines

            if (NCO.LineList.Count > 0)
            {
                try
                {
                    foreach (ClassNcoLine nco in NCO.LineList)
                    {
                        // Lines use the same scale test and the same bounding-box overlap test as
                        // areas.
                        if ((scale < nco.min) || (nco.max < scale)) { continue; }
                        if (nco.Bounds.North <= plotSouth) { continue; }
                        if (nco.Bounds.South >= plotNorth) { continue; }
                        if (nco.Bounds.East <= plotWest) { continue; }
                        if (nco.Bounds.West >= plotEast) { continue; }
                        nco.Draw(g, false, false);
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0083", "FormMarinePlotter",
                        string.Format(".DrawNCO lines {0}\r\n{1}", ex.Message, ex.StackTrace));
                }
            }

            // NCO Points

            if (NCO.PointList.Count > 0)
            {
                string s = "";
                try
                {
                    foreach (ClassNcoPoint nco in NCO.PointList)
                    {
                        // Points are tested by position, and edges count as inside. A point
                        // exactly on plotNorth is still drawn.
                        if ((scale < nco.min) || (nco.max < scale)) { continue; }
                        if (nco.PdLat > plotNorth) { continue; }
                        if (plotSouth > nco.PdLat) { continue; }
                        if (nco.PdLon < plotWest) { continue; }
                        if (plotEast < nco.PdLon) { continue; }

                        // $TEXTS points are text labels drawn by this method. Every other point
                        // type draws itself through nco.Draw(g).
                        if (nco.acronym == "$TEXTS")
                        {
                            // When ClassDisplay reports that text cannot be drawn, text labels are
                            // skipped entirely.
                            if (!ClassDisplay.CanDrawText()) { continue; }

                            // Only the first $TXSTR attribute is used as the label text.
                            ClassAttribute attText = null;
                            foreach (ClassAttribute a in nco.Attributes)
                            {
                                if (a.acronym != "$TXSTR") { continue; }
                                attText = a;
                                break;
                            }

                            if (attText != null)
                            {
                                string t = attText.value;
                                // s is declared outside the loop. If a $TEXTS point has no $TXSTR
                                // attribute, s still holds the text from an earlier point when
                                // DrawText is called below.
                                s = t;

                                if (string.IsNullOrWhiteSpace(t)) { continue; }

                                // Labels shorter than three characters are never drawn.
                                if (s.Length < 3) { continue; }

                                // Short labels made of single letters separated by whitespace are
                                // dropped. For example, "A B" is letter, space, letter, so it is
                                // skipped.
                                if (s.Length == 3)
                                {
                                    if (char.IsLetter(s[0]) && char.IsWhiteSpace(s[1]) && char.IsLetter(s[2])) { continue; }
                                }

                                // Four-character patterns that are dropped: "A  B", "A BC" and "AB
                                // C".
                                if (s.Length == 4)
                                {
                                    if (char.IsLetter(s[0]))
                                    {
                                        if (char.IsWhiteSpace(s[1]) && char.IsWhiteSpace(s[2]) && char.IsLetter(s[3])) { continue; }
                                        if (char.IsWhiteSpace(s[1]) && char.IsLetter(s[2]) && char.IsLetter(s[3])) { continue; }
                                        if (char.IsLetter(s[1]) && char.IsWhiteSpace(s[2]) && char.IsLetter(s[3])) { continue; }
                                    }
                                }

                                // Five-character patterns that are dropped include "A   B", "A B
                                // C" and "A 1BC". The middle position may also be a digit.
                                if (s.Length == 5)
                                {
                                    if (char.IsLetter(s[0]))
                                    {
                                        if (char.IsWhiteSpace(s[1]) && char.IsWhiteSpace(s[2]) && char.IsWhiteSpace(s[3]) && char.IsLetter(s[4])) { continue; }
                                        if (char.IsWhiteSpace(s[1]) && char.IsLetter(s[2]) && char.IsWhiteSpace(s[3]) && char.IsLetter(s[4])) { continue; }
                                        if (char.IsWhiteSpace(s[1]) && char.IsLetterOrDigit(s[2]) && char.IsLetter(s[3]) && char.IsLetter(s[4])) { continue; }
                                    }
                                }

                                // In lengths 5 to 7 that start with a letter, a space anywhere
                                // drops the label, unless the label ends in " I". For example,
                                // "ABC I" has s[3] == ' ' and s[4] == 'I', so it passes. "ABC D"
                                // contains a space and is dropped.
                                if (s.Length == 5)
                                {
                                    if (char.IsLetter(s[0]))
                                    {
                                        if (s[3] != ' ' || s[4] != 'I')
                                        {
                                            if (s.Contains(' ')) { continue; }
                                        }
                                    }
                                }

                                if (s.Length == 6)
                                {
                                    if (char.IsLetter(s[0]))
                                    {
                                        if (s[4] != ' ' || s[5] != 'I')
                                        {
                                            if (s.Contains(' ')) { continue; }
                                        }
                                    }
                                }

                                if (s.Length == 7)
                                {
                                    if (char.IsLetter(s[0]))
                                    {
                                        if (s[5] != ' ' || s[6] != 'I')
                                        {
                                            if (s.Contains(' ')) { continue; }
                                        }
                                    }
                                }

                                // Any label shorter than eight characters that contains a double
                                // space is dropped.
                                if (s.Length < 8)
                                {
                                    if (s.Contains("  ")) { continue; }
                                }

                                // Labels that begin with a digit are never drawn, whatever their
                                // length.
                                if (char.IsDigit(s[0])) { continue; }

                                // Short labels that contain a space and survived the filters are
                                // written to the console before drawing.
                                if (s.Length < 8)
                                {
                                    if (s.Contains(' '))
                                    {
                                        System.Console.WriteLine("$TEXTS {0} {1}", s.Length, s);
                                    }
                                }
                            }
                            // The color starts as "black". It stays black when there is no $CHARS
                            // attribute or its value is empty.
                            string defaultColor = "black";

                            attText = null;
                            foreach (ClassAttribute a in nco.Attributes)
                            {
                                if (a.acronym != "$CHARS") { continue; }
                                attText = a;
                                break;
                            }

                            if (attText != null)
                            {
                                string t = attText.value;
                                // Values "1" to "13" select a named color. Any other non-empty
                                // value falls back to "Yellow". For example, "3" gives "Red" and
                                // "42" gives "Yellow".
                                switch (t)
                                {
                                    case "": break;
                                    case "1": defaultColor = "White"; break;
                                    case "2": defaultColor = "Black"; break;
                                    case "3": defaultColor = "Red"; break;
                                    case "4": defaultColor = "Green"; break;
                                    case "5": defaultColor = "Blue"; break;
                                    case "6": defaultColor = "Yellow"; break;
                                    case "7": defaultColor = "gray"; break;
                                    case "8": defaultColor = "Brown"; break;
                                    case "9": defaultColor = "Amber"; break;
                                    case "10": defaultColor = "Violet"; break;
                                    case "11": defaultColor = "Orange"; break;
                                    case "12": defaultColor = "Magenta"; break;
                                    case "13": defaultColor = "Pink"; break;
                                    default: defaultColor = "Yellow"; break;
                                }
                            }

                            // $CHARS is looked up again here. This time its value becomes the
                            // drawing instructions, with the chosen color appended.
                            attText = null;
                            foreach (ClassAttribute a in nco.Attributes)
                            {
                                if (a.acronym != "$CHARS") { continue; }
                                attText = a;
                                break;
                            }

                            if (attText != null)
                            {
                                string t = attText.value;
                                // A blank or missing $CHARS means the label is not drawn, even if
                                // its text passed the filters.
                                if (!string.IsNullOrWhiteSpace(t))
                                {
                                    // The instructions string is the raw $CHARS value, a comma,
                                    // then the color name. For example, "X,Red" when the value was
                                    // "3".
                                    ClassSymbolTableItem td = new ClassSymbolTableItem()
                                    {
                                        instructions = t + ',' + defaultColor,
                                        acronym = "$CHARS"
                                    };

                                    float x = GetXfromLon(nco.PdLon);
                                    float y = GetYfromLat(nco.PdLat);

                                    // The label is drawn at the point's position, which is
                                    // converted from longitude and latitude to plot pixels and
                                    // truncated to whole pixels.
                                    ClassVector.DrawText(g, s, (int)x, (int)y, td);
                                }
                            }

                        }
                        else
                        {
                            nco.Draw(g);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0084", "FormMarinePlotter",
                        string.Format(".DrawNCO points {0}\r\n{1}", ex.Message, ex.StackTrace));
                }
            }

            // NCO soundings

            if (tilesNcoDrawSoundings.Checked && NCO.SoundingList.Count > 0)
            {
                // Soundings are drawn only when the soundings menu item is checked. They use the
                // same scale test and the same inclusive position test as points.
                try
                {
                    foreach (ClassNcoSounding nco in NCO.SoundingList)
                    {
                        if ((scale < nco.min) || (nco.max < scale)) continue;
                        if (nco.lat > plotNorth) continue;
                        if (plotSouth > nco.lat) continue;
                        if (nco.lon < plotWest) continue;
                        if (plotEast < nco.lon) continue;

                        float x = GetXfromLon(nco.lon);
                        float y = GetYfromLat(nco.lat);

                        // Each sounding is drawn as its depth text at its plot position.
                        ClassSoundings.DrawText(g, x, y, nco.depth);
                    }
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0085", "FormMarinePlotter",
                        string.Format(".DrawNCO soundings {0}\r\n{1}", ex.Message, ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Certificate callback used for tile requests. It accepts a server certificate only when
        /// the platform's checks report no policy errors at all.
        /// </summary>
        public static bool ValidateFbCertificate(
            object sender,
            X509Certificate certificate,
            X509Chain chain,
            SslPolicyErrors policyErrors)
        {
            return policyErrors == SslPolicyErrors.None;
        }

        /// <summary>
        /// Blocks while tracing is active and the tile cache manager is paused. It polls every 100
        /// ms and pumps pending UI events so the form stays responsive. It returns false only when
        /// bTerminate was set during or before the wait.
        /// </summary>
        private bool ResumeFromTracePause()
        {
            while (!bTerminate && (Tracing() && ClassForms.formTileCacheManager.bTracePaused))
            {
                DoPendingEvents();
                Thread.Sleep(100);
            }

            if (bTerminate) { return false; }

            return true;
        }

        /// <summary>
        /// Downloads one tile described by p. It returns true when the tile was fetched, already
        /// exists in "missing" mode, or is a known 404. It returns false on termination,
        /// configuration problems or a failed download. The server used depends on the count of
        /// servers in the attribution.
        /// </summary>
        public bool DownloadTile(ref ClassTileDownloadParameters p)
        {
            if (bTerminate) { return false; }

            if (!ResumeFromTracePause()) { return false; }

            ClassAttribution att = ClassForms.formTileCacheManager.GetAttribution();
            // Without an attribution there is no URL format. The user is warned once and
            // bTerminate is set, which stops all further downloads.
            if (att == null)
            {
                MessageBox.Show(this, string.Format("Could not downloads:\r\n\r\n{0}\r\n\r\n", p.dstFile) +
                    string.Format("The {0} attribution file is undefined.", p.source), "Could not download the tile file",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bTerminate = true;
                return false;
            }
            string[] servers = att.servers;
            string cmd = att.cmd;

            // A blank command format means there is nothing to request, so the tile fails without
            // any message.
            if (string.IsNullOrWhiteSpace(cmd)) { return false; }

            try
            {
                // When only missing tiles are being fetched, an existing file counts as done and
                // no request is made.
                if (File.Exists(p.dstFile))
                {
                    if (ClassForms.formTileCacheManager.IsButtonMissingChecked())
                    {
                        ClassTiles.CountExists++;
                        return true;
                    }
                }
                // Tile coordinates are truncated to integers for the URL.
                int x = (int)p.tp.X;
                int y = (int)p.tp.Y;

                if (bTerminate) { return false; }

                string server;
                // With no servers, the format string receives {0}=x, {1}=y, {2}=level. A format
                // that references {3} throws here and is logged.
                if (servers.Length == 0)
                {
                    server = "none";
                    try { p.srcFile = string.Format(cmd, x, y, p.level); }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0086", "FormMarinePlotter",
                            string.Format(".DownloadTile string.Format(cmd, x, y, z) {0}\r\n{1}", ex.Message, ex.StackTrace));
                        return false;
                    }
                    // The rate pause comes before each request to throttle downloads to the
                    // configured rate.
                    ClassForms.formTileCacheManager.TileDownloadRatePause();

                    if (HttpDownload(ref p, server)) { return true; }
                    return false;
                }

                // With one server, the format receives {0}=server, {1}=x, {2}=y, {3}=level.
                if (servers.Length == 1)
                {
                    server = servers[0];

                    try { p.srcFile = string.Format(cmd, server, x, y, p.level); }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0087", "FormMarinePlotter",
                            string.Format(".DownloadTile string.Format(cmd, x, y, z) {0}\r\n{1}", ex.Message, ex.StackTrace));
                        return false;
                    }
                    ClassForms.formTileCacheManager.TileDownloadRatePause();

                    if (HttpDownload(ref p, server)) { return true; }
                    return false;
                }

                // With several servers, each attempt advances the shared iServer index, so
                // successive tiles spread across servers. The loop tries at most servers.Length
                // servers for this tile and stops at the first success.
                for (int i = 0; i < servers.Length; i++)
                {
                    DoPendingEvents();
                    if (bTerminate) { return false; }

                    int nServers;
                    // The index wraps to zero past the end. For example, with 3 servers and
                    // iServer = 2, ++iServer gives 3, which is not below 3, so server 0 is used.
                    // Because the index is incremented first, a fresh index of 0 starts at
                    // servers[1].
                    if ((nServers = ++iServer) < servers.Length) server = servers[iServer];
                    else { iServer = nServers = 0; server = servers[nServers]; }

                    try { p.srcFile = string.Format(cmd, server, x, y, p.level); }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0088", "FormMarinePlotter",
                            string.Format(".DownloadTile string.Format(cmd, x, y, z) {0}\r\n{1}", ex.Message, ex.StackTrace));
                        return false;
                    }
                    ClassForms.formTileCacheManager.TileDownloadRatePause();

                    if (HttpDownload(ref p, server)) { return true; }
                }
                return false;
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0089", "FormMarinePlotter",
                    string.Format(".DownloadTile ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }
            return false;
        }

        /// <summary>
        /// Fetches data.srcFile into data.dstFile. It retries transient failures up to ten times,
        /// and connection failures without limit. Every exit goes through L0 (success) or L1
        /// (failure), which close the response and clear the busy text.
        /// </summary>
        public bool HttpDownload(ref ClassTileDownloadParameters data, string server)
        {
            ShowBusyWait("", 0);

            if (bTerminate) { return false; }

            if (File.Exists(data.dstFile))
            {
                if (ClassForms.formTileCacheManager.IsButtonMissingChecked())
                {
                    ClassTiles.CountExists++;
                    return true;
                }
            }

            // A tile already known to return 404 is treated as done, so it is not requested again.
            if (ClassForms.formTileCacheManager.Error404Exists(data))
            {
                ClassForms.formTileCacheManager.SetSkipped404Errors(false);
                return true;
            }

            // Only "missing" or "delete" mode allows a download. Any other mode counts a generic
            // error and fails.
            string what = "";
            if (ClassForms.formTileCacheManager.IsButtonMissingChecked()) { what = "Downloading"; }
            else
            if (ClassForms.formTileCacheManager.IsButtonDeleteChecked()) { what = "DELETING"; }
            else
            {
                ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                return false;
            }
            string src = data.srcFile;

            // This is a display copy only. Doubling '&' is the WinForms escape for a literal
            // ampersand in control text.
            src = src.Replace("&", "&&");

            int n;
            // The display copy drops everything from "key=" through the next '/'. For example,
            // "h/t?key=abc/5/1.png" is shown as "h/t?5/1.png". The request itself still uses the
            // full data.srcFile.
            if ((n = src.IndexOf("key=")) > -1)
            {
                string a = src.Substring(0, n);
                if ((n = src.IndexOf("/", n + 1)) > -1)
                {
                    string b = src.Substring(n + 1);
                    src = a + b;
                }
            }

            string prog = string.Format("{0} {1} {2}", what, src, ClassForms.formTileCacheManager.GetDownloadMode());
            ShowWait(true, prog, false, true);

            DoPendingEvents(); if (bTerminate) { return false; }

            HttpWebResponse wRes = null;
            HttpWebRequest wReq = null;
            Image wImageRes = null;
            Bitmap wBitmap;

            // ServicePointManager is process-wide, so this callback applies to every later
            // HttpWebRequest in the process, not just tile requests.
            ServicePointManager.ServerCertificateValidationCallback = ValidateFbCertificate;

            // n_try starts at -1, so the first pass has n_try = 0 with no delay. Each "continue"
            // is a retry. Tests of n_try < 10 allow at most 11 attempts per error kind that checks
            // it.
            for (int n_try = -1; ;)
            {
                // Closes any response left over from the previous attempt before a new one starts.
                wRes = WebResponseClose(wRes);
                // Retries only: stop if terminating, give up and turn automatic download off if
                // the Internet is gone, then wait about one second in 10 ms steps so termination
                // is noticed within one step.
                if (++n_try > 0)
                {
                    if (bTerminate) { goto L1; }

                    if (!ClassInternet.IsConnected)
                    {
                        ClassErrors.Write("Error0090", "FormMarinePlotter",
                            ".HttpDownload ... Could not download the tiles. The Internet is not available.");
                        EnableAutomaticDownload(false);
                        goto L1;
                    }

                    ShowBusyWait(string.Format("Download retry  {0}", n_try), 0);

                    for (int k = 0; k < 100; Thread.Sleep(10), k++)
                    {
                        Thread.Sleep(0);
                        if (bTerminate) { goto L1; }
                    }
                }
                if (bTerminate) { goto L1; }

                ClassForms.formTileCacheManager.UpdateTilesPerSecond();

                // The request timeout comes from the tileWait control in seconds. It is read again
                // on every attempt.
                decimal timeOut = ClassForms.formTileCacheManager.tileWait.Value;
                int iTimeOut = (int)timeOut;

                try
                {
                    // Responses are not cached, so each attempt reaches the server. A failure to
                    // build the request counts an error and waits one second per retry.
                    wReq = (HttpWebRequest)WebRequest.Create(data.srcFile);
                    wReq.CachePolicy = new RequestCachePolicy(RequestCacheLevel.NoCacheNoStore);
                    wReq.Timeout = iTimeOut * 1000;
                }
                catch (WebException ex)
                {
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    if (n_try < 10)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    ClassErrors.Write("Error0091", "FormMarinePlotter",
                        string.Format(".HttpDownload: {0}\r\n{1}",
                            data.srcFile, ex.Message));
                    goto L1;
                }
                catch (Exception ex)
                {
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    if (n_try < 10)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    ClassErrors.Write("Error0092", "FormMarinePlotter",
                        string.Format(".HttpDownload: {0}\r\n{1}",
                            data.srcFile, ex.Message));
                    goto L1;
                }
                if (bTerminate) { goto L1; }

                // Per-server request count and the global request count are updated before the
                // call, so they include failed requests.
                ClassForms.formTileCacheManager.SetServerRequests(server);

                ShowBusyWait("Waiting for Net response", 0);

                ClassForms.formTileCacheManager.SetRequestsCount(++ClassTiles.CountTileRequests);

                try
                {
                    wRes = (HttpWebResponse)wReq.GetResponse();
                }
                catch (WebException ex)
                {
                    string syy = ex.Message;

                    // Connection and DNS failures mark the connection as down and reset n_try to
                    // 0. These failures therefore never use up the retry limit.
                    if (syy.Contains("Unable to connect to the remote server"))
                    {
                        ClassForms.formTileCacheManager.SetConnected("false");

                        n_try = 0;
                        Thread.Sleep(1000);
                        continue;
                    }
                    else
                    if (syy.Contains("The remote name could not be resolved"))
                    {
                        ClassForms.formTileCacheManager.SetConnected("false");

                        n_try = 0;
                        Thread.Sleep(1000);
                        continue;
                    }

                    ClassForms.formTileCacheManager.SetConnected("true");

                    // A 400 ends the download without retry. It is counted only when the server
                    // name has no comma.
                    if (syy.Contains("(400)"))
                    {
                        if (!server.Contains(',')) ClassForms.formTileCacheManager.SetError400(++ClassTiles.Count400);
                        goto L1;
                    }
                    else
                    if (syy.Contains("(403)"))
                    {
                        // A 403 is counted globally and against this server, then the download
                        // ends.
                        ClassForms.formTileCacheManager.SetError403(++ClassTiles.Count403);

                        ClassForms.formTileCacheManager.SetServerError403(server);
                        goto L1;
                    }
                    else
                    if (syy.Contains("(404)"))
                    {
                        // A 404 is recorded together with the tile data, so the Error404Exists
                        // check above can skip this tile later.
                        ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, data);
                        goto L1;
                    }
                    else
                    if (syy.Contains("(429)"))
                    {
                        // A 429 or a 500 is retried after one second, up to the retry limit.
                        ClassForms.formTileCacheManager.SetError429(++ClassTiles.Count429);
                        if (n_try < 10)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        goto L1;
                    }
                    else
                    if (syy.Contains("(500)"))
                    {
                        ClassForms.formTileCacheManager.SetError500(++ClassTiles.Count500);
                        if (n_try < 10)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        goto L1;
                    }
                    else
                    if (syy.Contains("(503)"))
                    {
                        // On a 503 the server's request count is lowered by one, but never below
                        // zero, before retrying.
                        if (ClassTiles.serverRequests.ContainsKey(server))
                        {
                            if (ClassTiles.serverRequests[server] > 0)
                            {
                                ClassTiles.serverRequests[server]--;
                            }
                        }

                        ClassForms.formTileCacheManager.SetError503(++ClassTiles.Count503);

                        if (n_try < 10)
                        {
                            Thread.Sleep(1000);
                            continue;
                        }
                        goto L1;
                    }
                    else
                    {
                        // For any other status, the "(code)" part of the message is extracted. For
                        // example, "...error: (502) Bad Gateway." gives "(502)".
                        int xx;
                        if ((xx = syy.IndexOf('(')) > -1)
                        {
                            string s4 = syy.Substring(xx);
                            if ((xx = s4.IndexOf(')')) > -1)
                            {
                                s4 = s4.Substring(0, xx + 1);
                                // A code is logged only when it differs from the previous logged
                                // code, so a run of identical errors produces a single log entry.
                                if (!priorErrorMessage.Contains("HttpDownload " + s4))
                                {
                                    ClassErrors.Log("Error0097",
                                        string.Format("FormMarinePlotter.HttpDownload {0}: {1} ... {2}",
                                        s4, data.srcFile, ex.Message));
                                }
                                ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                                priorErrorMessage = "HttpDownload " + s4;

                                // The console notes which tiles-a to tiles-d host the failing URL
                                // contains.
                                if (data.srcFile.Contains("tiles-a"))
                                {
                                    Console.WriteLine("Error tiles-a");
                                }
                                else
                                if (data.srcFile.Contains("tiles-b"))
                                {
                                    Console.WriteLine("Error tiles-b");
                                }
                                else
                                if (data.srcFile.Contains("tiles-c"))
                                {
                                    Console.WriteLine("Error tiles-c");
                                }
                                else
                                if (data.srcFile.Contains("tiles-d"))
                                {
                                    Console.WriteLine("Error tiles-d");
                                }
                                goto L1;
                            }
                        }
                        syy = string.Format("FormMarinePlotter.HttpDownload[e]: {0}\r\nFile: {1}", ex.Message, data.srcFile);

                        // Messages without a parenthesised code are checked for a timeout, which
                        // is counted and retried up to the limit. Anything else is logged and
                        // fails.
                        if (syy.ToLower().Contains("timed out"))
                        {
                            ClassForms.formTileCacheManager.SetTimedOut(++ClassTiles.CountTimedOut);
                            if (n_try < 10)
                            {
                                if (iTimeOut < 60) iTimeOut += 6;

                                Thread.Sleep(1000);
                                continue;
                            }
                            goto L1;
                        }

                        ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                        ClassErrors.Log("Error0099", syy);

                        goto L1;
                    }
                }
                catch (Exception)
                {
                    // Any non-web exception from GetResponse fails at once, without retry.
                    goto L1;
                }

                if (bTerminate) { goto L1; }

                ClassForms.formTileCacheManager.SetConnected("true");

                // Any status other than 200 counts an error and is retried up to the limit.
                if (wRes.StatusCode != HttpStatusCode.OK)
                {
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    if (n_try < 10)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    ClassErrors.Write("Error0100", "FormMarinePlotter",
                        string.Format(".HttpDownload: GetResponse failed: {0}\r\n{1}",
                            wRes.StatusDescription, data.srcFile));
                    goto L1;
                }

                // If the file already exists (reached in delete mode), nothing is written. Only
                // its creation time is set to the server's Last-Modified value, and the tile
                // counts as existing and succeeds.
                if (File.Exists(data.dstFile))
                {
                    try { File.SetCreationTimeUtc(data.dstFile, wRes.LastModified); }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error0101", "FormMarinePlotter",
                            string.Format(".HttpDownload: Could not set the tile 'update' date: {0}\r\n{1}",
                            data.srcFile, ex.Message));
                        ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    }
                    ClassTiles.CountExists++;

                    goto L0;
                }

                Stream s1 = null;
                try { s1 = wRes.GetResponseStream(); }
                catch (Exception ex)
                {
                    WebResponseClose(wRes);
                    if (n_try < 10)
                    {
                        continue;
                    }

                    ClassErrors.Write("Error0102", "FormMarinePlotter",
                        string.Format(".HttpDownload: GetResponseStream failed: {0}\r\n{1}", data.srcFile, ex.Message));
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    goto L1;
                }

                // A null stream is retried immediately, with no delay, up to the limit.
                if (s1 == null)
                {
                    if (n_try < 10)
                    {
                        continue;
                    }

                    ClassErrors.Write("Error0103", "FormMarinePlotter",
                        string.Format(".HttpDownload: GetResponseStream failed: {0}", data.srcFile));
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    goto L1;
                }

                try
                {
                    // The image decoded from the stream is copied into a new Bitmap. The copy no
                    // longer depends on the response stream, so the response can be closed right
                    // away.
                    using (Image img = System.Drawing.Image.FromStream(s1)) { wImageRes = new Bitmap(img); }
                    WebResponseClose(wRes);
                }
                catch (Exception ex)
                {
                    WebResponseClose(wRes);
                    if (n_try < 10)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }

                    ClassErrors.Write("Error0104", "FormMarinePlotter",
                        string.Format(".HttpDownload: image download failed: {0}\r\n{1}", data.srcFile, ex.Message));
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    goto L1;
                }
                // Reached only after a successful decode. Leaving the retry loop here is the only
                // path to saving the file.
                break;
            }
            WebResponseClose(wRes);

            // A missing image after the loop is counted as a 404 for this tile.
            if (wImageRes == null)
            {
                ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, data);
                goto L1;
            }

            // A second copy is kept and the intermediate image is freed. wBitmap is what gets
            // saved and handed to data.
            wBitmap = new Bitmap(wImageRes);
            wImageRes.Dispose();
            wImageRes = null;


            // When saving fails, SaveImageFile has already counted or logged the reason.
            if (!SaveImageFile(wBitmap, data.dstFile)) goto L1;

            // When terminating, the saved file is kept, but counters and the in-memory image are
            // not updated.
            if (!bTerminate)
            {
                // Marks that new tiles are ready to draw, updates the counters, and passes the
                // bitmap to the caller through data.
                bShouldDrawDownloadedTiles = true;
                ClassTiles.CountChartTiles++;
                ClassForms.formTileCacheManager.SetNewTileCount(++ClassTiles.CountNewTiles);
                data.SetImage(wBitmap);
            }

        L0:
            WebResponseClose(wRes);
            ShowBusyWait("", 0);
            return true;

        L1:
            WebResponseClose(wRes);
            ShowBusyWait("", 0);
            return false;
        }

        /// <summary>
        /// Writes a downloaded tile to dstFile. It returns false for blank tiles, folder failures,
        /// a declined replace, or delete/save errors. The bitmap is disposed on the blank and
        /// folder-failure paths.
        /// </summary>
        private bool SaveImageFile(Bitmap bitmap, string dstFile)
        {
            // Blank tiles are counted as 404s with no tile data and are never written.
            if (IsBlankTile(bitmap))
            {
                ClassForms.formTileCacheManager.SetError404(++ClassTiles.Count404, null);

                bitmap.Dispose();
                return false;
            }

            if (!CreateTileFilePath(dstFile))
            {
                ClassErrors.Write("Error0105", "FormMarinePlotter",
                    string.Format(".HttpDownload: Folder create failed: {0}", dstFile));
                ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);

                bitmap.Dispose();

                return false;
            }

            if (File.Exists(dstFile))
            {
                // Yes replaces the file and keeps asking. No replaces the file and turns asking
                // off for the rest of the session. Cancel keeps the existing file and fails this
                // tile.
                if (askToReplace)
                {
                    DialogResult d = MessageBox.Show(this, dstFile +
                        "\r\n\r\nTo replace the existing file, select\r\n\r\nYes, ask again to replace existing files.\r\n\r\nNo, replace but do not ask again.\r\n\r\nCancel, do not replace the existing file.",
                        "A copy of the downloaded file already exists", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);

                    if (d == DialogResult.No)
                    {
                        askToReplace = false;
                    }

                    if (d == DialogResult.Cancel)
                    {
                        return false;
                    }
                }

                try
                {
                    // The old file is deleted before saving, so the next existence check lets the
                    // save go ahead.
                    File.Delete(dstFile);
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error2125", "FormMarinePlotter",
                        string.Format(".HttpDownload: Image.Save failed: {0}\r\n{1}", dstFile, ex.Message));
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    return false;
                }
            }

            if (!File.Exists(dstFile))
            {
                try
                {
                    // GDI+ opens the file itself, where Mono's mapping of '\\' in paths does not
                    // reach, so the path is given with the system's separator.
                    bitmap.Save(dstFile.Replace('\\', Path.DirectorySeparatorChar));
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0106", "FormMarinePlotter",
                        string.Format(".HttpDownload: Image width={0}, height={1}, format={2}. Save failed: {3}\r\n{4}",
                        bitmap.Width, bitmap.Height, bitmap.PixelFormat, dstFile, ex.Message));
                    ClassForms.formTileCacheManager.SetErrorXXX(++ClassTiles.CountXXX);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Closes the response, swallowing any exception. It returns null after a successful close,
        /// or the original response if Close threw. Callers assign the result back to drop their
        /// reference.
        /// </summary>
        private HttpWebResponse WebResponseClose(HttpWebResponse wRes)
        {
            try
            {
                if (wRes != null)
                {
                    wRes.Close();
                    wRes = null;
                }
            }
            catch (Exception) { }
            return wRes;
        }

        /// <summary>
        /// Creates the folder that will hold tileFile, taken as everything before the last
        /// backslash. For example, "C:\t\5\3\7.png" creates "C:\t\5\3". A path with no backslash
        /// fails.
        /// </summary>
        private bool CreateTileFilePath(string tileFile)
        {
            int n;
            if ((n = tileFile.LastIndexOf("\\")) < 0) { return false; }

            string dstPath = tileFile.Substring(0, n);

            // CreateDirectory builds every missing level and succeeds when the folder already
            // exists.
            try
            { Directory.CreateDirectory(dstPath); }
            catch(Exception ex)
            {
                Console.WriteLine("CreateTileFilePath failed\r\n{0}", ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Clears the named chart's display lists if the chart is loaded, and always clears
        /// proximity alarms.
        /// </summary>
        private void DisplayListRemove(string chartname)
        {
            ClassEncData data = ClassENC.GetEncData(chartname);
            if (data != null)
            {
                data.DisplayListClear();
            }
            ClearProximityAlarms();
        }

        /// <summary>
        /// Sorts lines by ascending item priority. Null entries, and entries with a null item, sort
        /// after all others.
        /// </summary>
        private static int CompareLines(ClassLineData d1, ClassLineData d2)
        {
            if (d1 == null && d2 == null) { return 0; }
            if (d1 == null) { return 1; }
            if (d2 == null) { return -1; }
            if (d1.item == null && d2.item == null) { return 0; }
            if (d1.item == null) { return 1; }
            if (d2.item == null) { return -1; }
            return d1.item.priority.CompareTo(d2.item.priority);
        }

        /// <summary>
        /// Same ordering as CompareLines, applied to point data.
        /// </summary>
        private static int ComparePoints(ClassPointData d1, ClassPointData d2)
        {
            if (d1 == null && d2 == null) { return 0; }
            if (d1 == null) { return 1; }
            if (d2 == null) { return -1; }
            if (d1.item == null && d2.item == null) { return 0; }
            if (d1.item == null) { return 1; }
            if (d2.item == null) { return -1; }
            return d1.item.priority.CompareTo(d2.item.priority);
        }

        /// <summary>
        /// Fills the chart's area, line and point display lists from its object lists. Objects with
        /// an INFORM attribute are also added to the form-wide inform lists. Progress text is shown
        /// only when waitText is not blank.
        /// </summary>
        private void MakeEncDisplayLists(ClassEncData chart, string waitText)
        {
            chart.GetChartName();
            if (chart.Areas.List.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ShowWait(true, string.Format("{0} making area display list", waitText), true, true);
                    // The progress maximum is set to int.MaxValue because the count of items is
                    // not known at this point.
                    ProgressBarSetMaximum(int.MaxValue);
                }

                // Areas go through AreaDisplayListAdd and are not sorted here.
                foreach (ClassAreaData a in chart.Areas.List)
                {
                    if (a.HasAttribute("INFORM"))
                    {
                        AreaInformList.Add(a);
                    }
                    chart.AreaDisplayListAdd(a);
                }
            }

            if (chart.Lines.List.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ShowWait(true, string.Format("{0} making line display list", waitText), true, true);
                    ProgressBarSetMaximum(int.MaxValue);
                }

                foreach (ClassLineData l in chart.Lines.List)
                {
                    if (l.HasAttribute("INFORM"))
                    {
                        LineInformList.Add(l);
                    }
                    chart.LineDisplayList.Add(l);
                }
                // Lines, and points below, are sorted by priority after all of them have been
                // added.
                chart.LineDisplayList.Sort(CompareLines);
            }

            if (chart.Points.List.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(waitText))
                {
                    ShowWait(true, string.Format("{0} making point display list", waitText), true, true);
                    ProgressBarSetMaximum(int.MaxValue);
                }

                foreach (ClassPointData p in chart.Points.List)
                {
                    if (p.HasAttribute("INFORM"))
                    {
                        PointInformList.Add(p);
                    }
                    chart.PointDisplayList.Add(p);
                }
                chart.PointDisplayList.Sort(ComparePoints);
            }
        }

        /// <summary>
        /// Builds image attributes that multiply each pixel's alpha by transparency and leave RGB
        /// unchanged. For example, 0.5 draws bitmaps half as opaque and 1 leaves them as they are.
        /// </summary>
        public System.Drawing.Imaging.ImageAttributes GetImageAttributes(float transparency)
        {
            float t = transparency;
            System.Drawing.Imaging.ColorMatrix matrix = new System.Drawing.Imaging.ColorMatrix(new float[][]{
                                new float[] { 1, 0, 0, 0, 0 },
                                new float[] { 0, 1, 0, 0, 0 },
                                new float[] { 0, 0, 1, 0, 0 },
                                new float[] { 0, 0, 0, t, 0 },
                                new float[] { 0, 0, 0, 0, 1 } });

            System.Drawing.Imaging.ImageAttributes attributes = new System.Drawing.Imaging.ImageAttributes();

            attributes.SetColorMatrix(matrix,
                System.Drawing.Imaging.ColorMatrixFlag.Default,
                System.Drawing.Imaging.ColorAdjustType.Bitmap);

            return attributes;
        }

        /// <summary>
        /// Sets plot.Enabled on the UI thread, re-invoking itself through Invoke when called from
        /// another thread. It does nothing once shutdown has begun.
        /// </summary>
        private void PlotEnabled(bool value)
        {
            if (bShuttingDown) { return; }
            if (plot.InvokeRequired)
            {
                PlotEnabledDelegate d = new PlotEnabledDelegate(PlotEnabled);
                try
                {
                    Invoke(d, new object[] { value });
                }
                catch (Exception ex)
                {
                    ClassErrors.Write("Error0107", "FormMarinePlotter",
                        string.Format(".PlotEnabled: Invoke failed ... {0}", ex.Message));
                }
                return;
            }

            try
            { plot.Enabled = value; }
            catch (OutOfMemoryException ex)
            {
                // Out-of-memory is only written to the console. Any other exception also calls
                // ImageError.
                System.Console.WriteLine(".PlotEnabled[1] ... value = '{0}' {1}", value, ex.Message);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(".PlotEnabled[2] ... value = '{0}' {1}", value, ex.Message);
                ImageError();
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Timer = System.Windows.Forms.Timer;

namespace MarinePlotter
{
	public partial class FormCoastlineSelector : Form
    {
        private readonly Bitmap bitmapImageZRoff = Properties.Resources.ImageZR;
        private readonly Bitmap bitmapImageZRon = Properties.Resources.ImageZRy;
        private readonly Bitmap bitmapImageHandOff = Properties.Resources.ImageHP;
        private readonly Bitmap bitmapImageHandOn = Properties.Resources.ImageHPy;
        private readonly Bitmap bitmapSelectOff = Properties.Resources.Select0;
        private readonly Bitmap bitmapSelectOn = Properties.Resources.Select1;

        private readonly ClassMercatorProjection MP = new ClassMercatorProjection();
        private readonly Brush brushSelectG = new SolidBrush(Color.FromArgb(128, 0, 255, 0));
        private readonly Brush brushSelectY = new SolidBrush(Color.FromArgb(128, 255, 255, 0));
        private readonly Brush brushSelectR = new SolidBrush(Color.FromArgb(128, 255, 0, 0));
        private readonly Pen penLine = new Pen(ClassColors.Colors.GetColor("CHBLK"), 1.0F);
        private readonly Pen penChart = new Pen(ClassColors.Colors.GetColor("CHRED"), 1.0F);
        private readonly ChartType chartType = ChartType.Unknown;
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("4 default")]
            public string SelectedCoastline
            {
                get { return (string)this["SelectedCoastline"]; }
                set { this["SelectedCoastline"] = value; }
            }
            [UserScopedSetting()]
            [DefaultSettingValue("true")]
            public bool BUsingCoastlineData
            {
                get { return (bool)this["BUsingCoastlineData"]; }
                set { this["BUsingCoastlineData"] = value; }
            }
           [UserScopedSetting()]
            [DefaultSettingValue("CenterScreen")]
            public FormStartPosition FormStartPosition
            {
                get { return (FormStartPosition)this["FormStartPosition"]; }
                set { this["FormStartPosition"] = value; }
            }
           [UserScopedSetting()]
            [DefaultSettingValue("Normal")]
            public FormWindowState FormWindowState
            {
                get { return (FormWindowState)this["FormWindowState"]; }
                set { this["FormWindowState"] = value; }
            }
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }
        }
        protected Settings formSettings = new Settings();
        public FormCoastlineSelector()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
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
        // Coastline variables
        private static readonly int nRecordSize = 3072;
        private Thread coastlineLoadThread;
        private Bitmap coastlineBitmap;
        private bool bCoastlineLoaded;
        private bool bRedrawing;
        private bool busy;
        private int W;           // Number of pixels wide
        private int H;           // Number of pixels high
        // coast line data
        private long caddr;
        private readonly byte[] mask = new byte[] { 1, 2, 4, 8, 16, 32, 64, 128 };
        private readonly byte[] celbuf = new byte[nRecordSize];
        private List<ClassCoordinate[]>[,] Coastline;
        private readonly List<ClassCoordinate> segmentPoints = new List<ClassCoordinate>();
        private readonly byte[] bytbuf = new byte[nRecordSize];
        private long rindex, addr, lperp, paddr, curpos, fulrec;
        private long size, pcaddr, logrec, latoff, lonoff, conbyt;
        private long lats, lons;
        private int offset, slatf, nlatf, wlonf, elonf, widef, ioff;
        private int segcnt, lat, lon, cnt, latsec, lonsec;
        private bool bSegmentEnded, bContinueSegment, bNewCell;
        private float dlat, dlon, todeg;
        private FileStream fs;

        private bool CoastlineInitialize()
        {
            if (fs == null) return false;
            // Get a fresh cell and subcell address
            pcaddr = -1; // Previous cell address
            paddr = -1;  // Previous record group address in file
            lats = 0;
            lons = 0;
            // Read in the record length and other information
            try { fs.Seek(0, SeekOrigin.Begin); }
            catch (Exception e) { MessageBox.Show("CoastlineInitialize ... " + e, "Could not seek the input file position"); return false; }
            if (!fs.CanSeek || !fs.CanRead) return false;
            if (fs.Read(bytbuf, 0, nRecordSize) != nRecordSize)
            {
                MessageBox.Show("CoastlineInitialize ... A read error occurred.", "Could not read the world coastline data");
                return false;
            }
            // Get the logical record length
            logrec = bytbuf[3];			// Logical record length in bytes
            fulrec = logrec - 4;
            // Get Arc Seconds per Integer Unit
            ioff = bytbuf[5];			// Arc Seconds per Integer Unit
            // Get the starting and ending latitude
            slatf = bytbuf[6] * 256 + bytbuf[7];	// Start of latitude
            nlatf = bytbuf[8] * 256 + bytbuf[9];	// End of latitude
            // Get the start and ending longitude
            wlonf = bytbuf[10] * 256 + bytbuf[11];	// Start of longitude
            elonf = bytbuf[12] * 256 + bytbuf[13];	// End of longitude
            // If the latitude is all zero, set bounds to the entire earth
            if (elonf < wlonf) elonf += 360;
            if (slatf + nlatf + wlonf + elonf == 0)
            {
                nlatf = 180;			// End of latitude
                elonf = 360;			// End of longitude
            }
            widef = elonf - wlonf;
            // Get the size of the file
            size = (long)(nlatf - slatf) * (long)(widef);	// Length of coastline file
            todeg = (float)(3600) * (float)ioff;
            offset = (int)(((size - 1) / (logrec * 8) + 2));
            lperp = nRecordSize / logrec;
            return true;
        }
        private bool WvsRTV(int latd, int lond)
        {
            if (latd < -91 || +90 < latd || lond < -181 || +180 < lond)
            {
                ClassErrors.Write("Error1055", "FormCoastline", $".FormEncChartSelector.CoastlineInitialize\r\nwvsRTV invalid coordinate ({latd:F6},{lond:F6})");
                return false;
            }

            lat = latd + 90;
            lon = lond + 180;
            rindex = (int)((lat - slatf) * widef + (lon - wlonf) + 1 + offset);
            if (lat < slatf || lat >= nlatf || lon < wlonf || lon >= elonf) return false;
            if (!WvsCellChk(rindex, logrec, offset, fs, ref pcaddr)) return false;

            Coastline[lat, lon] = new List<ClassCoordinate[]>();
            bNewCell = true;
            addr = ((rindex - 1) / lperp) * nRecordSize;	// find the sub-cell record address
            bSegmentEnded = false;
            if (addr != paddr)
            {
                // Need to load a 3K buffer
                // Seek the record group from the file
                if (!fs.CanSeek || !fs.CanRead) return false;
                try { fs.Seek(addr, SeekOrigin.Begin); }
                catch (Exception e) { MessageBox.Show(this, "WvsRTV ... " + e, "Could not seek the input file position"); return false; }
                if (!fs.CanSeek || !fs.CanRead) return false;
                if (fs.Read(bytbuf, 0, nRecordSize) != nRecordSize)
                {
                    MessageBox.Show(this, "WvsRTV ... A read error occurred.", "Could not read the world coastline data");
                    return false;
                }
            }
            paddr = addr;

            // Set the sub-cell position
            curpos = ((rindex - 1) % lperp) * logrec;
            // Read coast lines until the end of the sub-cell is found
            while (!bSegmentEnded)
            {
                segcnt = bytbuf[curpos] % 128 * 4 + (bytbuf[curpos + 1] / 64) + 1;
                bContinueSegment = bytbuf[curpos]/128>0;
                if (bContinueSegment)
                {
                    if (bNewCell)
                    { bNewCell = false; }
                }
                else 
                {
                    RecordSegmentPoints(lat, lon);
                    if (bNewCell)
                    { bNewCell = false; }
                }
                // Find first seconds offset bits
                if (bContinueSegment)
                {
                    latoff = ((bytbuf[curpos+1] % 64) / 8) * 65536;
                    lonoff = (bytbuf[curpos+1] % 8) * 65536;
                }
                else 
                {
                    latoff = 0;
                    lonoff = 0;
                }
                if (!WvsMovPos()) return false;
                latoff += bytbuf[curpos] * 256 + bytbuf[curpos + 1];
                if (!WvsMovPos()) return false;
                lonoff += bytbuf[curpos] * 256 + bytbuf[curpos + 1];
                if (bContinueSegment)
                {
                    latoff = latoff - 262144;
                    lonoff = lonoff - 262144;
                    lats = lats + latoff;
                    lons = lons + lonoff;
                }
                else 
                {
                    lats = (int)((float)(lat) * todeg) + latoff;
                    lons = (int)((float)(lon) * todeg) + lonoff;
                }
                dlat = (float)(lats) / todeg;
                dlon = (float)(lons) / todeg;
                curpos += 2;

                // check for end of cell
                conbyt = ((rindex - 1) % lperp) * logrec + fulrec;
                if (bytbuf[conbyt] != 0 && (curpos + 1) % logrec > bytbuf[conbyt]) break;

                // check for end of sub-cell
                if (((curpos % logrec) == fulrec) && bytbuf[conbyt] == 0)
                {
                    if (!WvsNxtRec()) return false;
                }
                
                if (!WvsBuildSegments(dlat, dlon)) return false;
                // Check for the sub-cell end
                if ((curpos + 1) % logrec == bytbuf[conbyt])
                {
                    bSegmentEnded = true;
                }
                // read the rest of the segment
                for (cnt = 2; cnt <= segcnt; ++cnt)
                {
                    // read the lat and lon second position
                    latsec = bytbuf[curpos] - 128;
                    lats = lats + latsec;
                    dlat = (float)(lats) / todeg;
                    lonsec = bytbuf[curpos + 1] - 128;
                    lons = lons + lonsec;
                    dlon = (float)(lons) / todeg;
                    bContinueSegment = true;
                    if (!WvsBuildSegments(dlat, dlon)) return false;
                    curpos += 2;
                    // check for end of cell
                    conbyt = ((rindex - 1) % lperp) * logrec + fulrec;
                    // check for end of sub-cell
                    if ((curpos + 1) % logrec == bytbuf[conbyt])
                    {
                        bSegmentEnded = true;
                        break;
                    }
                    if ((curpos % logrec) == fulrec)
                    {
                        if (!WvsNxtRec()) return false;
                    }
                }
            } // End of while !bSegmentEnded
            RecordSegmentPoints(lat, lon);
            return true;
        }
        private bool WvsNxtRec()
        {
            try
            {
                rindex = bytbuf[curpos + 1] * 65536 + bytbuf[curpos + 2] * 256 + bytbuf[curpos + 3];
                addr = ((rindex - 1) / lperp) * nRecordSize;
                if (addr != paddr)
                {
                    // Seek the record group from the file
                    if (!fs.CanSeek || !fs.CanRead) return false;
                    try { fs.Seek(addr, SeekOrigin.Begin); }
                    catch (Exception e) { MessageBox.Show(this, "CoastlineInitialize ... " + e, "Could not seek the input file position"); return false; }
                    if (!fs.CanSeek || !fs.CanRead) return false;
                    if (fs.Read(bytbuf, 0, nRecordSize) != nRecordSize)
                    {
                        MessageBox.Show(this, "CoastlineInitialize ... A read error occurred.", "Could not read the world coastline data");
                        return false;
                    }
                }
                curpos = ((rindex - 1) % lperp) * logrec;
                paddr = addr;
                return true;
            }
            catch (Exception e) { Console.WriteLine("WvsNxtRec ... {0}", e); }
            return false;
        }
        private bool WvsMovPos()
        {
            curpos += 2;
            if ((curpos % logrec == fulrec))
            {
                // Get the next record group
                if (!WvsNxtRec()) return false;
            }
            return true;
        }
        private bool WvsTestBit(byte cbyte, int bitpos)
        {
            try
            {
                return (cbyte & mask[bitpos]) > 0;
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error1056", "FormCoastline", $".FormEncChartSelector.WvsTestBit\r\n{e}");
            }
            return false;
        }
        private bool WvsCellChk(long rindex, long logrec, long offset, FileStream fs, ref long pcaddr)
        {
            try
            {
                // Find the corner address of the group of cells that the input rindex is in.
                caddr = (rindex + logrec * 8 - (offset + 1)) /
                                   (nRecordSize * 8) * nRecordSize;
                if (pcaddr != caddr)
                {
                    // Read in the group at the address
                    if (!fs.CanSeek || !fs.CanRead) return false;
                    try { fs.Seek(caddr, SeekOrigin.Begin); }
                    catch (Exception e) { MessageBox.Show(this, "WvsCellChk ... " + e, "Could not seek the input file position"); return false; }
                    if (!fs.CanSeek || !fs.CanRead) return false;
                    if (fs.Read(celbuf, 0, nRecordSize) != nRecordSize)
                    {
                        MessageBox.Show(this, "WvsCellChk ... A read error occurred.", "Could not read the world coastline data");
                        return false;
                    }
                }
                pcaddr = caddr;
                // Find cell test bit position
                long crpos = (rindex + logrec * 8 - (offset + 1)) % (nRecordSize * 8);
                // Find the byte that the bit is in
                int pos = (int)(crpos / 8);
                int bitpos = (int)(7 - (crpos % 8));
                return WvsTestBit(celbuf[pos], bitpos);
            }
            catch (Exception e) { Console.WriteLine("WvsCellChk ... {0}", e); }
            return false;
        }

        private bool WvsBuildSegments(float dlat, float dlon)
        {
            dlon -= 180;
            if (dlon < -180) { dlon = -180; }
            else if (dlon > 180) { dlon = 180; }
            dlat -= 90;
            if (dlat < -90) { dlat = -90; }
            else if (dlat > 90) { dlat = 90; }
            if (dlat < -90 || 90 < dlat || dlon < -180 || 180 < dlon)
            {
                ClassErrors.Write("Error1057", "FormCoastline", $".FormEncChartSelector.WvsBuildSegments error ({dlat:F6},{dlon:F6})");
                dlon %= 180;
                dlat %= 90;
            }
            segmentPoints.Add(new ClassCoordinate(dlat, dlon));
            return true;
        }

		// Event handlers
		private void PictureBox_SizeChanged(object sender, EventArgs e)
		{
            if ((plot.ClientRectangle.Width == 0) || (plot.ClientRectangle.Height == 0)) return;
            timerResize.Start();
		}
        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (busy) return;
            busy = true;
            Refresh();
            // Sender is ToolStripComboBox...
            if (!comboBoxCoastlineFile.Enabled)
            {
                busy = false;
                return;
            }
            comboBoxCoastlineFile.Enabled = false;
            string name = (string)comboBoxCoastlineFile.SelectedItem;
            if (string.IsNullOrWhiteSpace(name))
            {
                comboBoxCoastlineFile.Enabled = true;
                busy = false;
                return;
            }
            CoastlineFileClose();
            formSettings.SelectedCoastline = name;
            if (name[0] == 'a')
            {
                openFileDialog.FileName = ClassRegistry.GetCoastlineFolder() + "\\Areas\\" + name + ".caf";
                ThreadCoastAreaLoadStart();
            }
            else
            {
                if (OpenCoastlineFile(ClassRegistry.GetCoastlineFolder() + "\\" + name + ".dat"))
                {
                    openFileDialog.FileName = ClassRegistry.GetCoastlineFolder() + "\\" + name + ".dat";
                    ThreadCoastlineLoadStart();
                }
            }
            comboBoxCoastlineFile.Enabled = true;
            busy = false;
        }
        private void ComboBox_DropDown(object sender, EventArgs e)
        {
            comboBoxCoastlineFile.Items.Clear();
            LoadFileList();
        }
        private delegate void SetStatusTextCoastlineDelegate(string text);
        private void SetStatusCoastlineText(string text)
        {
            if (labelStatus.InvokeRequired)
            {
                SetStatusTextCoastlineDelegate callback = new SetStatusTextCoastlineDelegate(SetStatusCoastlineText);
                try { BeginInvoke(callback, new object[] { text }); }
                catch (Exception e) { ClassErrors.Write("Error1058", "FormCoastline", $".SetStatusTextCoastline: Invoke failed ... {e.Message}"); }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Blank normally means no message required
                    ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                    labelStatus.Text = text;
                    labelStatus.Hide();
                }
                else
                {
                    ClassForms.formMarinePlotter.ShowWait(true, text, true, false);
                    labelStatus.Text = text;
                    labelStatus.Refresh();
                    labelStatus.Show();
                }
            }
        }
        private delegate void SetStatusDelegate(string text);
        public void SetStatus(string text = "")
        {
            if (labelStatus.InvokeRequired)
            {
                SetStatusDelegate callback = new SetStatusDelegate(SetStatus);
                try { BeginInvoke(callback, new object[] { text }); }
                catch (Exception e) { ClassErrors.Write("Error1059", "FormCoastline", $".SetStatus: Invoke failed ... {e.Message}"); }
            }
            else
            {
                if (string.IsNullOrWhiteSpace(text))
                {
                    // Blank normally means no message required
                    progressBar.Hide();
                    labelStatus.Hide();
                }
                else
                {
                    progressBar.Show();
                    labelStatus.Show();
                    if (labelStatus.BackColor == Color.LightPink) labelStatus.BackColor = Color.Yellow;
                    if (text != labelStatus.Text)
                    {
                        labelStatus.Text = text;
                        labelStatus.Refresh();
                    }
                }
            }
        }

        private void DrawCoastline(Graphics g)
        {
            penLine.Color = ClassColors.Colors.GetColor("CHBLK");
            if ((int)MP.GetScale() < 6) penLine.Width = 1.0F;
            else penLine.Width = 2.0F;
            // Compute the limits
            int north = (int)MP.GetLatFromY(0, H) + 2;
            int west = (int)MP.GetLonFromX(0, W) - 2;
            int south = (int)MP.GetLatFromY(H, H) - 2;
            int east = (int)MP.GetLonFromX(W, W) + 2;
            if (north > +90) north = +90;
            if (south < -90) south = -90;
            if (west < -180) west = -180;
            if (east > +180) east = +180;
            if (Coastline == null)
            {
                try { DrawCoastAreas(g, W, H, north, west, south, east); }
                catch (Exception e) { ClassErrors.Write("Error2060", "FormCoastlineSelector", $".DrawCoastline Areas ... {e.Message}"); }
            }
            else
            {
                try { DrawCoastline(g, W, H, north, west, south, east); }
                catch (Exception e) { ClassErrors.Write("Error2061", "FormCoastlineSelector", $".DrawCoastline Outline ... {e.Message}"); }
            }
        }
        private void TraceCoastline(Graphics g, int W, int H, int north, int west, int south, int east)
        {
            if (north > 85) north = 85;
            if (west < -180) west = -180;
            if (south < -85) south = -85;
            if (east > 180) east = 180;
            // Set line width
            float scale = MP.GetScale();
            if (scale > 11) penLine.Width = 3.0F;
            else if (scale > 9) penLine.Width = 2.0F;
            else penLine.Width = 1.0F;
            // Step through the rows of segment lists
            for (int rows = south; rows <= north; rows++)
            {
                // Step through the columns
                for (int cols = west; cols <= east; cols++)
                {
                    // Quit looping if not tracing
                    if (!ClassForms.formMarinePlotter.Tracing()) return;
                    List<ClassCoordinate[]> list = Coastline[rows + 90, cols + 180];
                    if (list != null)
                    {
                        // Step through each segment
                        foreach (var coordinates in list)
                        {
                            // Plot the segments
                            try { DrawSegments(g, coordinates, W, H); }
                            catch (Exception ex)
                            {
                                ClassErrors.Write("Error1060", "FormCoastline", $".DrawSegments[A] {ex.Message}");
                                return;
                            }
                            if (!ClassTiles.bTracing) return;
                            // Record the segment's coordinates
                            ClassForms.formMarinePlotter.TraceCoastline(coordinates);
                        }
                    }
                }
                ClassForms.formMarinePlotter.DoPendingEvents();
            }
        }
        private void DrawCoastline(Graphics g, int W, int H, int north, int west, int south, int east)
        {
            // Draw the details
            if (Coastline == null) return;
            lock (Coastline)
            {
                int ow = west;
                int oe = east;
                // Check for end of data
                if (north > 85) north = 85;
                if (west < -180) west = -180;
                if (south < -85) south = -85;
                if (east > 180) east = 180;
                float scale = MP.GetScale();
                if (scale > 11) penLine.Width = 3.0F;
                else if (scale > 9) penLine.Width = 2.0F;
                else penLine.Width = 1.0F;
                if (ow >= -180 && oe <= 180)
                {
                    for (int rows = north; (rows > south); rows--)
                    {
                        for (int cols = west; cols <= east; cols++)
                        {
                            var list = Coastline[rows + 90, cols + 180];
                            if (list != null)
                            {
                                foreach (var coordinates in list)
                                {
                                    try { DrawSegments(g, coordinates, W, H); }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1061", "FormCoastline", $".DrawSegments[B] {ex.Message}\r\n{ex.StackTrace}");
                                        return;
                                    }
                                }
                            }
                        }

                    }
                }
                if (ow < -180)
                {
                    east = 360 + ow;
                    for (int rows = north; (rows > south); rows--)
                    {
                        for (int cols = east; cols <= 180; cols++)
                        {
                            var list = Coastline[rows + 90, cols + 180];
                            if (list != null)
                            {
                                foreach (var coordinates in list)
                                {
                                    DrawSegments(g, coordinates, -360, W, H);
                                }
                            }
                        }

                    }
                    for (int rows = north; (rows > south); rows--)
                    {
                        for (int cols = -180; cols <= oe; cols++)
                        {
                            var list = Coastline[rows + 90, cols + 180];
                            if (list != null)
                            {
                                foreach (var coordinates in list)
                                {
                                    try { DrawSegments(g, coordinates, W, H); }
                                    catch (Exception ex)
                                    {
                                        ClassErrors.Write("Error1062", "FormCoastline", $".DrawSegments[C] {ex.Message}");
                                        return;
                                    }
                                }
                            }
                        }

                    }
                }
            }
        }
        private void DrawSegments(Graphics g, ClassCoordinate[] coordinates, int W, int H)
        {
            if (g == null) return;
            if (coordinates == null) return;
            try
            {
                int nnodes = coordinates.Length;  // Number of nodes
                                                  // Handle a single node
                if (nnodes == 0) return;
                PointF[] points;
                if (nnodes == 1)
                {
                    float px = MP.GetXfromLon(coordinates[0].lon, W);
                    float py = MP.GetYfromLat(coordinates[0].lat, H);
                    try { g.DrawLine(penLine, px, py, px + 1, py + 1); }
                    catch (Exception e) { throw new Exception($"[1.0] ... g.DrawLines\r\n{e.Message}"); }
                }
                else
                {
                    points = new PointF[nnodes];
                    for (int n = 0; n < nnodes; n++)
                    {
                        if (coordinates[n] != null)
                        {
                            points[n].X = MP.GetXfromLon(coordinates[n].lon, W);
                            points[n].Y = MP.GetYfromLat(coordinates[n].lat, H);
                        }
                    }
                    if (points.Length > 0)
                    {
                        g.DrawLines(penLine, points);
                    }
                }
            }
            catch (Exception e) { throw new Exception($"[1.1] ... g.DrawLines\r\n{e.Message}"); }
        }
        private void DrawSegments(Graphics g, ClassCoordinate[] coordinates, float dlon, int W, int H)
        {
            int nnodes = coordinates.Length;  // Number of nodes
            if (nnodes == 1)
            {
                float px = MP.GetXfromLon(coordinates[0].lon, W);
                float py = MP.GetYfromLat(coordinates[0].lat, H);
                try { g.DrawLine(penLine, px, py, px + 1, py + 1); }
                catch (Exception e) { throw new Exception($"[2.0] ... g.DrawLines\r\n{e.Message}"); }
                return;
            }
            PointF[] points = new PointF[nnodes];
            for (int n = 0; n < nnodes; n++)
            {
                points[n].X = MP.GetXfromLon(coordinates[n].lon + dlon, W);
                points[n].Y = MP.GetYfromLat(coordinates[n].lat, H);
            }
            try
            {
                g.DrawLines(penLine, points);
            }
            catch (Exception e)
            {
                throw new Exception($"[2.1] ... g.DrawLines\r\n{e.Message}");
            }
        }

        private delegate void ToolStripEnabledDelegate(bool value);
        public void ToolStripEnabled(bool value)
        {
            if (toolStrip.InvokeRequired)
            {
                ToolStripEnabledDelegate callback = new ToolStripEnabledDelegate(ToolStripEnabled);
                try { BeginInvoke(callback, new object[] { value }); }
                catch(Exception e) { ClassErrors.Write("Error1063", "FormCoastline", $".ToolStripEnabled: Invoke failed ... {e.Message}"); }
            }
            else
            {
                toolStrip.Enabled = value;
            }
        }
        private delegate void SetProgressBarDelegate(bool show, int value = 0, bool setMaximum = false);
        public void SetProgressBar(bool show, int value = 0, bool setMaximum = false)
        {
            if (progressBar.InvokeRequired)
            {
                SetProgressBarDelegate callback = new SetProgressBarDelegate(SetProgressBar);
                try { Invoke(callback, new object[] { show, value, setMaximum }); }
                catch (Exception e) { ClassErrors.Write("Error1064", "FormCoastline", $".SetProgressBar: Invoke failed ... {e.Message}"); }
            }
            else
            {
                if (setMaximum)
                {
                    progressBar.Maximum = value;
                    progressBar.Value = 0;
                    progressBar.Show();
                }
                else if (show)
                {
                    if (value == 0)
                    {
                        // A step past the end raises the maximum (the value tested here is always 0).
                        if (progressBar.Value >= progressBar.Maximum) progressBar.Maximum += 100;
                        progressBar.Value += 1;
                        progressBar.Refresh();
                    }
                    else
                    {
                        if (value > progressBar.Maximum) progressBar.Maximum += value + 100;
                        progressBar.Value = value;
                        progressBar.Show();
                    }
                }
                else
                {
                    progressBar.Hide();
                }
            }
        }

        private void FixBitmapSize()
        {
            if (W == plot.ClientRectangle.Width && H == plot.ClientRectangle.Height) return;
            W = plot.ClientRectangle.Width;	// Number of pixels wide
            H = plot.ClientRectangle.Height;	// Number of pixels high
            if (plot.Image != null)
            {
                plot.Image.Dispose();
                plot.Image = null;
            }
            if (coastlineBitmap != null)
            {
                coastlineBitmap.Dispose();
                coastlineBitmap = null;
            }
            RefreshDrawing();
        }
        private delegate void LoadCoastlineDataDelegate();
        private void LoadCoastlineData()
        {
            string name;
            if (toolStrip.InvokeRequired)
            {
                LoadCoastlineDataDelegate callback = new LoadCoastlineDataDelegate(LoadCoastlineData);
                try { Invoke(callback); }
                catch (Exception e) { ClassErrors.Write("Error2236", "FormCoastline", ".ThreadCoastlineLoadStart ... " + e.Message); }
            }
            else
            {
                try
                {
                    name = (string)comboBoxCoastlineFile.SelectedItem ?? "";
                    if (string.IsNullOrWhiteSpace(name)) return;
                }
                catch (Exception e)
                {
                    string text = $"FormCoastline.LoadCoastlineData\r\n{e.Message}";
                    MessageBox.Show(this, text, "An unexpected error occurred");
                    ClassErrors.Log("Error1065", text);
                    return;
                }
                try
                {
                    SetProgressBar(true, 180);
                    UseWaitCursor = true;
                    ToolStripEnabled(false);
                    bCoastlineLoaded = false;
                    int rows;
                    int cols;
                    int north = 85;
                    int south = -85;
                    int east = 180;
                    int west = -180;
                    ClassForms.formMarinePlotter.ProgressBarSetMaximum(180);
                    // Load the header and cell test block
                    if (CoastlineInitialize())
                    {
                        if (Coastline == null)
                            Coastline = new List<ClassCoordinate[]>[181, 361];
                        String status = "Loading coastline '" + name + "' ... please wait";
                        SetStatusCoastlineText(status);
                        bool bStop = false;
                        // Load all of the detailed data from the extracted file
                        for (rows = south; rows <= north; rows++)
                        {
                            ClassForms.formMarinePlotter.ShowWait(true, status, true, false);
                            for (cols = west; cols <= east; cols++)
                            {
                                if (!fs.CanSeek || !fs.CanRead) { bStop = true; break; }
                                try { WvsRTV(rows, cols); }
                                catch (Exception e)
                                {
                                    if (coastlineLoadThread != null && !coastlineLoadThread.IsAlive)
                                    {
                                        // Aborted from outside this thread.
                                        SetToolStripEnabled(false);
                                    }
                                    else
                                    {
                                        ClassErrors.Write("Error1066", "FormCoastline", $".LoadCoastlineData\r\n{e}");
                                        SetToolStripEnabled(false);
                                    }
                                    bStop = true;
                                    break;
                                }
                            }  // End for cols
                            if (bStop) break;
                            ClassForms.formMarinePlotter.ProgressBarIncrement();
                            SetProgressBar(true, 0);
                        }
                    }
                }
                catch (Exception e) { ClassErrors.Write("Error2246", "FormCoastline", ".ThreadCoastlineLoadStart ... " + e.Message); }
                CoastlineFileClose();
                SetProgressBar(false);
                UseWaitCursor = false;
                ToolStripEnabled(true);
                bCoastlineLoaded = true;
                coastlineLoadThread = null;
                SetStatusCoastlineText("");
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                if (ClassForms.formMarinePlotter.ViewCoastline)
                    ClassForms.formMarinePlotter.ShouldRedraw();
                RefreshDrawing();
            }
        }
        private void LoadCoastAreaData()
        {
            // Use the coastline caf data 
            if (toolStrip.InvokeRequired)
            {
                try { Invoke(new MethodInvoker(LoadCoastAreaData)); }
                catch (Exception ex) { Console.WriteLine("LoadCoastAreaData ... {0}", ex); }
                return;
            }
            string folder = ClassRegistry.GetCoastlineFolder() + "\\Areas";
            if(string.IsNullOrWhiteSpace(folder) || !System.IO.Directory.Exists(folder))
            {
                return;
            }
            string[] files = System.IO.Directory.GetFiles(folder, "*.caf");
            if (files.Length == 0)
            {
                return;
            }
            string name = formSettings.SelectedCoastline;
            if (string.IsNullOrWhiteSpace(name))
            {
                return;
            }
            // Start the load
            UseWaitCursor = true;
            ToolStripEnabled(false);
            bCoastlineLoaded = false;
            ClassCoastline.Clear();
            Coastline = null;
            GC.Collect();
            // Process the file
            string status = "Loading coastline areas: '" + name + "' ... please wait";
            SetStatusCoastlineText(status);
            // Load the file
            name = folder + "\\" + name + ".caf";
            try { ClassCoastAreas.FileOpen(name); }
            catch(Exception ex)
            {
                UseDefault();
                MessageBox.Show(ex.Message, "Could not open the coast areas file\r\n\r\n" + name,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
            }
            SetProgressBar(false);
            UseWaitCursor = false;
            ToolStripEnabled(true);
            bCoastlineLoaded = true;
            coastlineLoadThread = null;
            SetStatusCoastlineText("");
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            if (ClassForms.formMarinePlotter.ViewCoastline)
                ClassForms.formMarinePlotter.ShouldRedraw();
            RefreshDrawing();
        }
        private void MakeCoastAreaData()
        {
            // This method creates the area data from selected shape files
            // and stores the data in a caf (Coast Areas File)
            if (toolStrip.InvokeRequired)
            {
                try { Invoke(new MethodInvoker(MakeCoastAreaData)); }
                catch (Exception ex) { Console.WriteLine("MakeCoastAreaData ... {0}", ex); }
                return;
            }
            UseWaitCursor = true;
            ToolStripEnabled(false);
            bCoastlineLoaded = false;

            // Find the coast area folder
            string folder = ClassRegistry.GetCoastlineFolder() + "\\Areas\\GSHHS_shp";
            if(!System.IO.Directory.Exists(folder))
            {
                return;
            }
            string[] subfolders = System.IO.Directory.GetDirectories(folder,"*");
            if (subfolders.Length == 0)
            {
                return;
            }
            foreach(string subfolder in subfolders)
            {
                // Use the last folder chars as the extension in F,H,I,L or C
                string[] files = System.IO.Directory.GetFiles(subfolder, "*.shp");
                Array.Sort(files);
                if (files.Length == 0)
                {
                    continue;
                }
                string name = subfolder;
                int p = name.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                if (p < 0) continue;
                name = name.Substring(p + 1).ToLower();
                string color;
                switch (name)
                {
                    case "c":
                        color = "a5-lowest";
                        break;
                    case "f":
                        color = "a1-highest";
                        break;
                    case "h":
                        color = "a2-high";
                        break;
                    case "i":
                        color = "a3-default";
                        break;
                    case "l":
                        color = "a4-low";
                        break;
                    default:
                        continue;
                }
                // Create the CAF file
                string name1 = ClassRegistry.GetCoastlineFolder() + "\\Areas\\" + color + ".caf";
                ClassCoastAreas.Clear();
                // Process the shape files into the current area object
                foreach (string sname in files)
                {
                    // Get the area type from the name
                    try
                    {
                        name = sname;
                        p = name.LastIndexOf('_');
                        if (p < 0) name = "";
                        else
                        {
                            name = name.Substring(p + 1);
                            name = name.Replace(".shp", "");
                            name = name.ToUpper();
                        }
                        string status = "Adding " + name + " to '" + name1 + "' ... please wait";
                        ClassForms.formMarinePlotter.ShowWait(true, status, true, true);
                        SetStatusCoastlineText(status);
                        string areaToken;
                        if (name.Contains("L1")) areaToken = "LANDA";
                        else if (name.Contains("L2")) areaToken = "DEPMS";
                        else if (name.Contains("L3")) areaToken = "LANDA";
                        else if (name.Contains("L4")) areaToken = "DEPVS";
                        else if (name.Contains("L5")) areaToken = "CHGRF";
                        else if (name.Contains("L6")) areaToken = "LANDA";
                        else areaToken = "LANDA";
                        using (ShapefileLib.Shapefile shp = new ShapefileLib.Shapefile(sname))
                        {
                            // Define the current area with the bounding box
                            // Note that shape coordinates are x->lon,y->lat.
                            ClassForms.formMarinePlotter.ShowWait(true, status, true, true);
                            ClassForms.formMarinePlotter.ProgressBarSetMaximum(shp.Count);
                            SetProgressBar(true, shp.Count, true);
                            // Explicitly defined rows and columns so are not recalculated as the shape file is processed
                            double outerwest = shp.BoundingBox.Left;
                            double outernorth = shp.BoundingBox.Top;
                            double outereast = shp.BoundingBox.Right;
                            double outersouth = shp.BoundingBox.Bottom;
                            double t;
                            if (outersouth > outernorth)
                            {   // Swap the north and souths
                                t = outersouth;
                                outersouth = outernorth;
                                outernorth = t;
                            }
                            if (outerwest > outereast)
                            {    // Swap the west and easts
                                t = outerwest;
                                outerwest = outereast;
                                outereast = t;
                            }
                            ClassCoastAreas.SetRectangle(outernorth, outerwest, outersouth, outereast);
                            // Step through the shapes in the shape file and ...
                            foreach (ShapefileLib.Shape shape in shp)
                            {
                                // Reporting...
                                if((shape.RecordNumber % 100) == 0)
                                {
                                    ClassForms.formMarinePlotter.ShowWait(true, status, true, true);
                                    ClassForms.formMarinePlotter.ProgressBarSetValue(shape.RecordNumber);
                                    SetProgressBar(true, shape.RecordNumber);
                                    Application.DoEvents();
                                }

                                // Add the polygons to the current area object
                                if (shape.Type == ShapefileLib.ShapeType.Polygon)
                                {   // Polygon
                                    var p1 = shape as ShapefileLib.ShapePolygon;
                                    var n = shape as ShapefileLib.ShapePolygon;
                                    ShapefileLib.RectangleD r2 = n.BoundingBox;
                                    // General shape bounding box
                                    double north = r2.Top;
                                    double south = r2.Bottom;
                                    double east = r2.Right;
                                    double west = r2.Left;
                                    if (south > north)
                                    {   // Swap the north and souths
                                        t = south;
                                        south = north;
                                        north = t;
                                    }
                                    if (west > east)
                                    {    // Swap the west and easts
                                        t = west;
                                        west = east;
                                        east = t;
                                    }
                                    ClassCoastArea newArea = new ClassCoastArea(north,west,south,east);
                                    // Shape polygon data is a list of contours and islands
                                    newArea.ColorToken = areaToken;
                                    IList<ShapefileLib.PointD[]> contours = p1.Parts;
                                    foreach (ShapefileLib.PointD[] contour in contours)
                                    {
                                        Application.DoEvents();
                                        ClassCoastAreaPolygon newPolygon = new ClassCoastAreaPolygon();
                                        foreach(ShapefileLib.PointD point in contour)
                                        {
                                            Application.DoEvents();
                                            newPolygon.Add(new ClassCoordinate(point.Y, point.X));
                                        }
                                        newArea.Add(newPolygon);
                                    }
                                    ClassCoastAreas.Add(newArea);
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(this, $"FormCoastline.MakeCoastAreaData\r\n\r\n{e.Message}", "Could not make the coast area data caf-file");
                    }
                }
                // Save the data
                string status1 = "Saving the coast area file '" + name1 + "' ... please wait";
                ClassForms.formMarinePlotter.ShowWait(true, status1, true, true);
                SetStatusCoastlineText(status1);
                Application.DoEvents();
                try { ClassCoastAreas.FileSave(name1); }
                catch(Exception e)
                {
                    MessageBox.Show(this, e.Message,"Could not make the coast area data caf-file");
                }
            }
            SetProgressBar(false);
            UseWaitCursor = false;
            ToolStripEnabled(true);
            bCoastlineLoaded = true;
            coastlineLoadThread = null;
            SetStatusCoastlineText("");
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            if (ClassForms.formMarinePlotter.ViewCoastline)
                ClassForms.formMarinePlotter.ShouldRedraw();
            RefreshDrawing();
        }
        private void UseDefault()
        {
            formSettings.SelectedCoastline = "4 default";
            ClassCoastline.Clear();
            Coastline = null;
            GC.Collect();
        }
        private void RecordSegmentPoints(int lat, int lon)
        {

            if (segmentPoints.Count == 0) return;
 
            if (segmentPoints.Count < 2)
            {   // Cannot display a point.
                segmentPoints.Clear();
                return;
            }
            int i = 0;
            ClassCoordinate[] list = new ClassCoordinate[segmentPoints.Count];
            foreach(ClassCoordinate item in segmentPoints)
            {
                list[i++] = new ClassCoordinate(item.lat, item.lon);
            }
            Coastline[lat, lon].Add(list);
            segmentPoints.Clear();
        }
        private bool OpenCoastlineFile(string file)
        {
            if (!menuCoastlineEnabled.Checked) return false;
            if (!File.Exists(file))
            {
                MessageBox.Show("Could not find the file:\r\n\r\n" + file, "Could not open the coastline data file");
                menuCoastlineEnabled.Checked = false;
                return false;
            }
            try { fs = new FileStream(file, FileMode.Open, FileAccess.Read); }
            catch (Exception e)
            {
                MessageBox.Show(e + "\r\n\r\n" + file, "Could not open the coastline data file");
                menuCoastlineEnabled.Checked = false;
                return false;
            }
            return true;
        }
        private void RedrawCoastline()
        {
            if (coastlineLoadThread != null) return;
            // Do not draw if minimized
            if (WindowState == FormWindowState.Minimized) return;
            if ((H == 0) || (W == 0)) return;
            SetStatus("Redrawing ... Please wait");
            float x1 = MP.GetXfromLon(-180, W);
            float y1 = MP.GetYfromLat(90, H);
            float x2 = MP.GetXfromLon(+180, W);
            float y2 = MP.GetYfromLat(-90, H);
            float width = x2 - x1;
            float height = y2 - y1;
            if (coastlineBitmap != null) coastlineBitmap.Dispose();
            coastlineBitmap = new Bitmap(W, H);
            if (!menuCoastlineEnabled.Checked) return;
            using (Graphics g = ClassDisplay.GetGraphics(coastlineBitmap))
            {
                if (g == null)
                {
                    ClassErrors.Write("Error1067", "FormCoastline",
                        $".FormCoastlineSelector.RedrawCoastline ... ClassDisplay.GetGraphics(coastlineBitmap) failed.");
                    return;
                }
                using (Brush brush = ClassColors.Colors.GetSolidBrush("UIBCK"))
                    g.FillRectangle(brush, 0, 0, W, H);
                try { DrawCoastline(g); }
                catch (Exception e) { ClassErrors.Write("Error2062", "FormCoastlineSelector", $".RedrawCoastline ... {e.Message}"); }
                using (Pen pen = ClassColors.Colors.GetPen("CHBLK", 1.0F, 255))
                    g.DrawRectangle(pen, (int)x1, (int)y1, (int)width, (int)height);
            }
            if (plot.Image != null) plot.Image.Dispose();
            try { plot.Image = new Bitmap(coastlineBitmap); }
            catch (Exception e) { ClassErrors.Write("Error2063", "FormCoastlineSelector", $".RedrawCoastline ... {e.Message}"); }
            plot.Refresh();
        }

        private void DrawCoastAreas(Graphics g, int W, int H, double north, double west, double south, double east)
        {
            // Do not draw if minimized
            if (WindowState == FormWindowState.Minimized) return;
            if (!menuCoastlineEnabled.Checked) return;
            if (coastlineLoadThread != null) return;
            if (!ClassCoastAreas.Exists) return;
            if ((H == 0) || (W == 0)) return;
            // Set pen width
            float scale = MP.GetScale();
            float penWidth;
            if (scale > 11) penWidth = 3.0F;
            else if (scale > 9) penWidth = 2.0F;
            else penWidth = 1.0F;
            SetStatus("Redrawing coast areas ... Please wait");
            using (Pen penBorder = new Pen(ClassColors.Colors.GetColor("CHBLK"), penWidth))
            {
                if (g == null)
                {
                    ClassErrors.Write("Error1068", "FormCoastline", ".RedrawCoastAreas.ClassDisplay GetGraphics(coastlineBitmap) failed.");
                    ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                    return;
                }
                List<PointF> plist = new List<PointF>();
                foreach (ClassCoastArea area in ClassCoastAreas.Areas)
                {
                    if ((area.MaxLat < south) || (area.MinLat > north) || (area.MaxLon < west) || (area.MinLon > east))
                        continue;
                    foreach (ClassCoastAreaPolygon polygon in area.Polygons)
                    {
                        plist.Clear();
                        foreach (ClassCoordinate p in polygon.Coordinates)
                        {
                            float x = MP.GetXfromLon(p.lon, W);
                            float y = MP.GetYfromLat(p.lat, H);
                            plist.Add(new PointF(x, y));
                        }
                        if (plist.Count > 0)
                        {
                            PointF[] pointArray = new PointF[plist.Count];
                            for (int i = 0; i < plist.Count; i++)
                                pointArray[i] = plist[i];
                            using (Brush brush = ClassColors.Colors.GetSolidBrush(area.ColorToken))
                                g.FillPolygon(brush, pointArray);
                            g.DrawPolygon(penBorder, pointArray);
                        }
                    }
                }
            }
        }
        private delegate void RefreshDrawingDelegate2();
        public void RefreshDrawing()
        {
            if (toolStrip.InvokeRequired)
            {
                RefreshDrawingDelegate2 callback = new RefreshDrawingDelegate2(RefreshDrawing);
                Invoke(callback);
                return;
            }
            if (Visible)
            {
                try
                {
                    if (coastlineLoadThread == null && WindowState != FormWindowState.Minimized && !bRedrawing)
                    {
                        bRedrawing = true;
                        ToolStripEnabled(false);
                        if (menuCoastlineEnabled.Checked)
                        {
                            try { RedrawCoastline(); }
                            catch (Exception e)
                            {
                                ClassErrors.Write("Error1069", "FormCoastline", $".RefreshDrawing\r\n{e.Message}\r\n{e.StackTrace}");
                            }
                        }
                    }
                }
                catch (Exception e) { ClassErrors.Write("Error1070", "FormCoastline", $".RefreshDrawing\r\n{e}"); }
            }
            ToolStripEnabled(true);
            SetProgressBar(false);
            bRedrawing = false;
            SetStatus("");
        }
        private void Redraw(Graphics g)
        {
            if (g == null)
            {
                ClassErrors.Write("Error1071", "FormCoastline", $".FormCoastline.Redraw ... ClassDisplay.GetGraphics(bitmap) failed.");
                return;
            }

            g.Clear(ClassColors.Colors.GetColor("CHWHT"));
            if (menuCoastlineEnabled.Checked) {
                try { g.DrawImage(coastlineBitmap,0,0); }
                catch(Exception e) { ClassErrors.Write("Error1072", "FormCoastline", $".FormCoastline.Redraw ... {e.Message}"); }
            }
            else
            {
                float x1 = MP.GetXfromLon(-180, W);
                float y1 = MP.GetYfromLat(90, H);
                float x2 = MP.GetXfromLon(+180, W);
                float y2 = MP.GetYfromLat(-90, H);
                float width = x2 - x1;
                float height = y2 - y1;
                g.DrawRectangle(Pens.Black, (int)x1, (int)y1, (int)width, (int)height);
            }
        }
        private void Redraw()
        {
            if (WindowState == FormWindowState.Minimized) return;
            if ((W == 0) || (H == 0)) return;
            if (Visible)
            {
                if (coastlineBitmap == null) RedrawCoastline();
                if (coastlineBitmap == null) return;
                Bitmap localBitmap = new Bitmap(coastlineBitmap);
                using (Graphics g = ClassDisplay.GetGraphics(localBitmap))
                {
                    Redraw(g);
                }
                if (plot.Image != null) plot.Image.Dispose();
                plot.Image = localBitmap;
            }
        }
        private delegate void SetToolStripEnabledDelegate(bool value);
        private void SetToolStripEnabled(bool value)
        {
            if (toolStrip.InvokeRequired)
            {
                SetToolStripEnabledDelegate callback = new SetToolStripEnabledDelegate(SetToolStripEnabled);
                Invoke(callback, new object[] { value });
            }
            else { menuCoastlineEnabled.Checked = value; }
        }
        public void TraceCoastline(Graphics g, float scale, double c0Lat, double c0Lon, int W, int H)
        {
            if (!bCoastlineLoaded)
            {
                while (coastlineLoadThread != null)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    Thread.Sleep(100);
                }
                return;
            }
            penLine.Color = ClassColors.Colors.GetColor("CHBLK");
            penLine.Width = 1.0F;
            // Get current scale and center
            double centerOldLat = MP.GetCenterLat();
            double centerOldLon = MP.GetCenterLon();
            float scaleOld = MP.GetScale();
            MP.SetCenter(c0Lat, c0Lon);
            MP.SetScale(scale);

            // Compute the limits
            int north = (int)MP.GetLatFromY(0, H) + 1;
            int west = (int)MP.GetLonFromX(0, W) - 1;
            int south = (int)MP.GetLatFromY(H, H);
            int east = (int)MP.GetLonFromX(W, W);
            if (north > +85) north = +85;
            if (west < -180) west = -180;
            if (south < -85) south = -85;
            if (east > +180) east = +180;
            TraceCoastline(g, W, H, north, west, south, east);
            // Restore scale and center
            MP.SetCenter(centerOldLat, centerOldLon);
            MP.SetScale(scaleOld);
        }
        public void DrawCoastline(Graphics g, float scale, double c0Lat, double c0Lon, int W, int H)
        {
            if (!bCoastlineLoaded && coastlineLoadThread != null)
                return;
            penLine.Color = ClassColors.Colors.GetColor("CHBLK");
            penLine.Width = 1.0F;
            // Get current scale and center
            double centerOldLat = MP.GetCenterLat();
            double centerOldLon = MP.GetCenterLon();
            float scaleOld = MP.GetScale();
            MP.SetScale(scale);
            MP.SetCenter(c0Lat, c0Lon);

            // Compute the limits
            int north = (int)MP.GetLatFromY(0, H) + 2;
            int west = (int)MP.GetLonFromX(0, W) - 2;
            int south = (int)MP.GetLatFromY(H, H) - 2;
            int east = (int)MP.GetLonFromX(W, W) + 2;
            if (north > +85) north = +85;
            if (south < -85) south = -85;
            if (west < -180) west = -180;
            if (east > +180) east = +180;
            if (Coastline == null)
            {
                try { DrawCoastAreas(g, W, H, north, west, south, east); }
                catch (Exception e) { ClassErrors.Write("Error1073", "FormCoastline", $".DrawCoastAreas {e.Message}"); }
            }
            else
            {
                try { DrawCoastline(g, W, H, north, west, south, east); }
                catch (Exception e) { ClassErrors.Write("Error1074", "FormCoastline", $".DrawCoastline {e.Message}"); }
            }
            // Restore scale and center
            MP.SetScale(scaleOld);
            MP.SetCenter(centerOldLat, centerOldLon);
        }
        public List<ClassCoordinate> GetSegmentCoordinates(double North, double West, double South, double East)
        {
            List<ClassCoordinate> coords = new List<ClassCoordinate>();
            if (ClassCoastAreas.Areas.Count > 0)
            {
                //  Using caf file
                foreach (ClassCoastArea area in ClassCoastAreas.Areas)
                {
                    foreach (ClassCoastAreaPolygon p in area.Polygons)
                    {
                        foreach (ClassCoordinate c in p.Coordinates)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            if ((c.lat > North) || (c.lat < South) || (c.lon > East) || (c.lon < West)) continue;
                            coords.Add(c);
                        }
                    }
                }
                return coords;
            }
            if (Coastline == null) return coords;
            // Set up limits
            int north = (int)North + 1;
            int south = (int)South - 1;
            int west = (int)West - 1;
            int east = (int)East + 1;
            if (north > +85) north = +85;
            if (south < -85) south = -85;
            if (west < -180) west = -180;
            if (east > +180) east = +180;
            north += 90;
            south += 90;
            west += 180;
            east += 180;
            try
            {
                // Step through the rows of segment lists
                for (int rows = north; rows > south; rows--)
                {
                    System.Windows.Forms.Application.DoEvents();
                    // Step through the columns
                    for (int cols = west; cols < east; ++cols)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        List<ClassCoordinate[]> list = Coastline[rows, cols];
                        if (list == null) continue;
                        // Step through each segment
                        foreach (var coordinates in list)
                        {
                            System.Windows.Forms.Application.DoEvents();
                            // Record the segment's coordinates
                            foreach (ClassCoordinate c in coordinates)
                            {
                                System.Windows.Forms.Application.DoEvents();
                                if ((c.lat > North) || (c.lat < South) || (c.lon > East) || (c.lon < West)) continue;
                                coords.Add(c);
                            }
                        }
                    }
                }
            }
            catch (Exception e) { ClassErrors.Write("Error1075", "FormCoastline", $".GetSegmentLists ... {e.Message}\r\n{e.StackTrace}"); }
            return coords;
        }

        public void ThreadCoastlineLoadStop()
        {
            if (coastlineLoadThread != null)
            {
                coastlineLoadThread.Interrupt();
                coastlineLoadThread.Abort();          // Should kill the thread
                while (coastlineLoadThread.IsAlive)
                {
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    Thread.Sleep(500);
                }
                SetStatusCoastlineText("");
                coastlineLoadThread = null;
            }
        }
        public void ThreadCoastlineLoadStart()
        {
            if (!menuCoastlineEnabled.Checked) return;
            if (coastlineLoadThread != null) ThreadCoastlineLoadStop();
            CoastlineFileClose();
            // The selected file comes from the form settings
            string name = formSettings.SelectedCoastline;
            if (string.IsNullOrWhiteSpace(name)) return;
            if (name[0] == 'a')
            {   ThreadCoastAreaLoadStart();
                return;
            }
            SetStatus("Opening coastline: " + name);
            // Get the folder...
            string folder = ClassRegistry.GetCoastlineFolder().Trim();
            if (string.IsNullOrWhiteSpace(folder))
            {
                ClassErrors.Write("Error1076", "FormCoastline", ".ThreadCoastlineLoadStart ... Coastline folder undefined.");
                SetStatus("Coastline folder undefined. ");
                return;
            }
            if (!Directory.Exists(folder))
            {
                ClassErrors.Write("Error1077", "FormCoastline", $".ThreadCoastlineLoadStart ... Could not find the coastline folder: " + folder);
                SetStatus("Invalid coastline folder: " + folder);
                return;
            }
            // Load my file
            string file = folder + "\\" + name + ".dat";
            if (!File.Exists(file))
            {
                ClassErrors.Write("Error1078", "FormCoastline", $".ThreadCoastlineLoadStart ... Could not find the coastline file: " + file);
                SetStatus("Coastline file not found: " + file);
                return;
            }
            if (!OpenCoastlineFile(file))
            {
                ClassErrors.Write("Error1079", "FormCoastline", $".ThreadCoastlineLoadStart ... Failed to load: " + file);
                SetStatus("Failed to load: " + file);
                return;
            }
            // Start the load thread
            try
            {
                coastlineLoadThread = new Thread(LoadCoastlineData);
                coastlineLoadThread.Start();
            }
            catch(Exception e) { ClassErrors.Write("Error2235", "FormCoastline", $".ThreadCoastlineLoadStart ... {e.Message}: '{file}'"); 
                SetStatus("Failed to load: " + file);
            }
        }
        public void ThreadCoastAreaLoadStart()
        {
            if (!menuCoastlineEnabled.Checked) return;
            if (coastlineLoadThread != null)
                ThreadCoastlineLoadStop();
            CoastlineFileClose();
            string name = (string)comboBoxCoastlineFile.SelectedItem;
            if (string.IsNullOrWhiteSpace(name)) return;
            if (name[0] != 'a')
            {
                UseDefault();
                MessageBox.Show(this, "Please select one of the caf-files.", "Could not load the coast area");
                return;
            }
            SetStatus("Opening coastline areas: " + name);
            // Get the folder...
            string folder = ClassRegistry.GetCoastlineFolder().Trim();
            if (string.IsNullOrWhiteSpace(folder))
            {
                ClassErrors.Write("Error1080", "FormCoastline", ".ThreadCoastAreaLoadStart ... Coastline folder undefined.");
                SetStatus("Coastline folder undefined. ");
                return;
            }
            if (!Directory.Exists(folder))
            {
                ClassErrors.Write("Error1081", "FormCoastline", $".ThreadCoastAreaLoadStart ... Invalid coastline folder: " + folder);
                SetStatus("Invalid coastline folder: " + folder);
                return;
            }
            // Load my file
            string file = folder + "\\Areas\\" + name + ".caf";
            if (!File.Exists(file))
            {
                ClassErrors.Write("Error1082", "FormCoastline", $".ThreadCoastAreaLoadStart ... Invalid coastline file: " + file);
                SetStatus("Invalid coast area file: " + file);
                return;
            }
            // Start the load thread
            coastlineLoadThread = new Thread(LoadCoastAreaData);
            coastlineLoadThread.Start();
        }
        public void ThreadCoastAreaMakeStart()
        {
            if (!menuCoastlineEnabled.Checked)
            {
                MessageBox.Show(this, "Please enable the coastline.\r\nSelect the 'Coastline' menu 'Enabled' command.", "Could not make the coast areas file");
                return;
            }
            if (coastlineLoadThread != null)
                ThreadCoastlineLoadStop();
            CoastlineFileClose();
            string name = formSettings.SelectedCoastline;
            SetStatus("Opening coastline areas: " + name);
            // Get the folder...
            string folder = ClassRegistry.GetCoastlineFolder().Trim();
            if (string.IsNullOrWhiteSpace(folder))
            {
                MessageBox.Show(this, "The coastline folder undefined.", "Could not make the coast area files");
                SetStatus("Coastline folder undefined. ");
                return;
            }
            if (!Directory.Exists(folder))
            {
                MessageBox.Show(this, "Invalid coastline folder:\r\n\r\n" + folder, "Could not make the coast area files");
                SetStatus("Invalid coastline folder: " + folder);
                return;
            }
            string folder1 = folder + "\\Areas";
            if (!Directory.Exists(folder1))
            {
                MessageBox.Show(this, "Could not find folder:\r\n\r\n" + folder1, "Could not make the coast area files");
                SetStatus("Could not find folder: " + folder1);
                return;
            }
            // Load shape files
            string folder2 = ClassRegistry.GetCoastlineFolder() + "\\Areas\\GSHHS_shp";
            if ( !Directory.Exists(folder2))
            {
                MessageBox.Show(this, "Could not find any shp-files in:\r\n\r\n" + folder2, "Could not make the coast area files");
                SetStatus("Could not find folder: " + folder2);
                return;
            }
            folder2 += "\\";
            string[] files = Directory.GetFiles(folder2, "*.shp", SearchOption.AllDirectories);
            if (files.Length == 0)
            {
                MessageBox.Show(this, "Could not find any shp-files in:\r\n\r\n" + folder2, "Could not make the coast area files");
                SetStatus("Invalid coastline folder: " + folder);
                return;
            }
            if (MessageBox.Show(this,
                "The program will create the coast area files (*.caf) in:\r\n\r\n" +
                $"{folder1}\r\n\r\n" +
                $"from the {files.Length} shape files (*.shp) in:\r\n\r\n" +
                $"{folder2}\r\n\r\n" +
                 "This method might take several minutes.\r\n\r\n" +
                 "Do you want to make the coast area caf-files now?",
                 "Verify you want to make the coast area files",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
                return;
            // Start the load thread
            coastlineLoadThread = new Thread(MakeCoastAreaData);
            coastlineLoadThread.Start();
        }
        public bool CoastlineDataLoading()
        {
            return (coastlineLoadThread != null);
        }
        public bool CoastlineExists()
        {
            return (Coastline != null && Coastline.Length > 0) || (Coastline == null && ClassCoastAreas.Exists);
        }

        public bool HasCoastlineData()
        {
            // Use current settings to see if data exists (user defined and built in)
            string folder = ClassRegistry.GetCoastlineFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                menuCoastlineEnabled.Checked = false;
                return false;
            }
            if (!Directory.Exists(folder))
            {
                menuCoastlineEnabled.Checked = false;
                return false;
            }
            if (string.IsNullOrWhiteSpace(formSettings.SelectedCoastline))
                formSettings.SelectedCoastline = "4 default";
            folder = ClassRegistry.GetCoastlineFolder();
            string file;
            if (formSettings.SelectedCoastline[0] != 'a')
                file = folder + "\\" + formSettings.SelectedCoastline + ".dat";
            else file = folder + "\\Areas\\" + formSettings.SelectedCoastline + ".caf";
            if (!File.Exists(file))
            {
                menuCoastlineEnabled.Checked = false;
                return false;
            }
            return true;
        }

        private void CoastlineFileClose()
        {
            if (fs != null)
            {
                fs.Close();
                fs = null;
            }
        }

        private delegate bool IsEnabledDelegate();
        public bool IsEnabled()
        {
            if (toolStrip.InvokeRequired)
            {
                IsEnabledDelegate callback = new IsEnabledDelegate(IsEnabled);
                return (bool)Invoke(callback);
            }
            else return menuCoastlineEnabled.Checked;
        }
        public void SetEnabled(bool value)
        {
            menuCoastlineEnabled.Checked = value;
            if (!menuCoastlineEnabled.Checked)
            {
                Coastline = null;
                UpdateCoastlineButtons();
                ClassForms.formMarinePlotter.ShouldRedraw();
                Redraw();
                return;
            }
            else if (Coastline == null) ThreadCoastlineLoadStart();
            UpdateCoastlineButtons();
        }

        public bool LoadFileList()
        {
            comboBoxCoastlineFile.Items.Clear();
            string folder = ClassRegistry.GetCoastlineFolder();
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                comboBoxCoastlineFile.Enabled = false;
                return false;
            }
            string[] names = null;
            try { names = Directory.GetFiles(folder, "*.dat", SearchOption.TopDirectoryOnly); }
            catch (Exception e)
            {
                UseDefault();
                MessageBox.Show(this,"Expected a coastline folder with coastline data files:\r\n\r\n" +
                    "For example: ../Coastline/\"4 default.dat\".\r\n\r\n" +
                    $"FormEncChartSelector.LoadFileList\r\n\r\n{e}",
                    "Could not get the coastline data-file list");
            }
            if (names == null || names.Length == 0)
            {
                UseDefault();
                MessageBox.Show(this, "Expected a coastline folder with coastline data files:\r\n\r\n" +
                    "For example: ../Coastline/\"4 default.dat\".\r\n\r\n" +
                    "No \"*.dat\" files found in:\r\n\r\n" + folder, "Could not load the coastline dat-file list.");
            }
            else
            {   // Find file
                foreach (string s in names)
                {
                    int p = s.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    if (p > -1)
                    {
                        string name = s.Substring(p + 1);
                        p = name.LastIndexOf('.');
                        if (p > -1)
                            name = name.Substring(0, p);
                        name = name.ToLower();
                        if (!comboBoxCoastlineFile.Items.Contains(name))
                            comboBoxCoastlineFile.Items.Add(name);
                    }
                }
            }
            // Get .caf files
            string[] names1 = null;
            try { names1 = Directory.GetFiles(folder + "\\Areas", "*.caf", SearchOption.TopDirectoryOnly); }
            catch (Exception){ }
            if (names1 != null && names1.Length > 0)
            {
                foreach (string s in names1)
                {
                    int p = s.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                    if (p > -1)
                    {
                        string name = s.Substring(p + 1);
                        p = name.LastIndexOf('.');
                        if (p > -1)
                            name = name.Substring(0, p);
                        name = name.ToLower();
                        if (!comboBoxCoastlineFile.Items.Contains(name))
                            comboBoxCoastlineFile.Items.Add(name);
                    }
                }
            }
            if (string.IsNullOrWhiteSpace(formSettings.SelectedCoastline))
            {
                comboBoxCoastlineFile.SelectedItem = "4 default";
                formSettings.SelectedCoastline = "4 default";
                return true;
            }
            busy = true;
            comboBoxCoastlineFile.SelectedItem = formSettings.SelectedCoastline;
            busy = false;
            return true;
        }
        private void Button_LoadCoastline(object sender, EventArgs e)
        {
            Refresh();
            Coastline = null; // (sets first time to reload coastline)
            bCoastlineLoaded = false;
            ThreadCoastlineLoadStart();
            Thread.Sleep(500);
        }
        private void Button_LoadCoastAreas(object sender, EventArgs e)
        {
            Refresh();
            Coastline = null; // (sets first time to reload coastline)
            bCoastlineLoaded = false;
            ThreadCoastAreaLoadStart();
            System.Threading.Thread.Sleep(500);
        }
        private void Button_MakeCoastAreas(object sender, EventArgs e)
        {
            Refresh();
            Coastline = null; // (sets first time to reload coastline)
            bCoastlineLoaded = false;
            ThreadCoastAreaMakeStart();
            System.Threading.Thread.Sleep(500);
        }

        private void Button_Enabled(object sender, EventArgs e)
        {
            Refresh();
            SetEnabled(!menuCoastlineEnabled.Checked);
        }
        private void UpdateCoastlineButtons()
        {
            formSettings.BUsingCoastlineData = menuCoastlineEnabled.Checked;
            menuLoadtCoastline.Enabled = menuCoastlineEnabled.Checked;
        }

        private void Catalogue_GetChartScales(object sender, EventArgs e)
        {
            if (chartType == ChartType.IMG)
                ClassForms.formImgCatalogue.GetChartScales();
            else if (chartType == ChartType.RNC)
                ClassForms.formRncCatalogue.GetChartScales();
            else if (chartType == ChartType.MCG)
                ClassForms.formMcgCatalogue.GetChartScales();
            else if (chartType == ChartType.ENC)
                ClassForms.formEncCatalogue.GetChartScales();
        }
        private void Button_Catalogue(object sender, EventArgs e)
        {
            if (chartType == ChartType.IMG)
            {
                ClassForms.formImgCatalogue.Activate();
                ClassForms.formImgCatalogue.Show();
            }
            else if (chartType == ChartType.RNC)
            {
                ClassForms.formRncCatalogue.Activate();
                ClassForms.formRncCatalogue.Show();
            }
            else if (chartType == ChartType.MCG)
            {
                ClassForms.formMcgCatalogue.Activate();
                ClassForms.formMcgCatalogue.Show();
            }
            else if (chartType == ChartType.ENC)
            {
                ClassForms.formEncCatalogue.Activate();
                ClassForms.formEncCatalogue.Show();
            }
        }
        private void Timer_Resize(object sender, EventArgs e)
        {
            if (!Visible || coastlineLoadThread != null || bRedrawing) return;
            timerResize.Stop();
            FixBitmapSize();
        }

        private void Menu_CoastlineDropDownOpening(object sender, EventArgs e)
        {
        }

        private void Menu_Folder(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.GetCoastlineFolder();
            LoadFileList();
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            // Set up main window location
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, true);
            PictureBox_SizeChanged(null, null);
            ClassForms.formMarinePlotter.ThisIsClient();
            menuCoastlineEnabled.Checked = formSettings.BUsingCoastlineData;
        }

        private void SaveFormSettings()
        {
            // if the window size or position changes (client)... don't save it.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // Remember window size and location on user close
            WindowState = FormWindowState.Normal;
            formSettings.BUsingCoastlineData = menuCoastlineEnabled.Checked;
            formSettings.FormLocation = Location;
            formSettings.Save();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
        private void Form_Load(object sender, EventArgs e)
        {
            bRedrawing = true;
            MP.SetCenter(0, 0);
            MP.SetScale(0);
            bRedrawing = false;
            LoadFileList();
        }
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible) {
                if (!CoastlineExists())
                {
                    if (MessageBox.Show(this, "Do you want to load the coastline data now?", "The coastline data is missing",
                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        SetEnabled(true);
                }
                else 
                    SetStatus("");
            }
        }
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }
        private void Form_Closing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            formSettings.BUsingCoastlineData = menuCoastlineEnabled.Checked;
            SaveFormSettings();
            e.Cancel = true;
            Hide();
            if(Owner != null)
                Owner.Activate();
            else Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
        }
        public void FormFinalClose()
        {
            SaveFormSettings();
            Close();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    if (fs != null) fs.Close();
                    if (coastlineBitmap != null) coastlineBitmap.Dispose();
                    bitmapImageZRoff.Dispose();
                    bitmapImageZRon.Dispose();
                    bitmapImageHandOff.Dispose();
                    bitmapImageHandOn.Dispose();
                    bitmapSelectOff.Dispose();
                    bitmapSelectOn.Dispose();
                    brushSelectY.Dispose();
                    brushSelectG.Dispose();
                    brushSelectR.Dispose();
                    penChart.Dispose();
                    penLine.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;
        private Button buttonClose;
        private ToolTip toolTip;
        private Timer timerResize;
        private ToolStripComboBox comboBoxCoastlineFile;
        private Process helpViewerProcess;
        private SaveFileDialog saveFileDialog;
        private OpenFileDialog openFileDialog;
        private FolderBrowserDialog FolderBrowserDialog;
        private ToolStripDropDownButton toolStripDropDownButtonCoastLine;
        private ToolStripMenuItem menuCoastlineEnabled;
        private ToolStripMenuItem menuLoadtCoastline;
        private ToolStripMenuItem menuCoastlineFolder;
        private ToolStripEx toolStrip;
        private ToolStripMenuItem menuLoadCoastAreas;
        private ToolStripMenuItem menuMakeCoastAreas;
        private Label labelStatus;
        private ProgressBar progressBar;
        private PictureBox plot;

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager manager = new System.ComponentModel.ComponentResourceManager(typeof(FormCoastlineSelector));
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            timerResize = new Timer(components);
            helpViewerProcess = new Process();
            saveFileDialog = new SaveFileDialog();
            openFileDialog = new OpenFileDialog();
            FolderBrowserDialog = new FolderBrowserDialog();
            toolStrip = new ToolStripEx();
            toolStripDropDownButtonCoastLine = new ToolStripDropDownButton();
            menuCoastlineEnabled = new ToolStripMenuItem();
            menuCoastlineFolder = new ToolStripMenuItem();
            menuLoadtCoastline = new ToolStripMenuItem();
            menuLoadCoastAreas = new ToolStripMenuItem();
            menuMakeCoastAreas = new ToolStripMenuItem("&Make coast areas", null, Button_MakeCoastAreas) { Name = "menuMakeCoastAreas" };
            comboBoxCoastlineFile = new ToolStripComboBox();
            progressBar = new ProgressBar();
            labelStatus = new Label();
            plot = new PictureBox();
            toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)plot).BeginInit();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(211, 2);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(49, 23);
            buttonClose.TabIndex = 11;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Click to close the dialog");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // timerResize
            // 
            timerResize.Interval = 1000;
            timerResize.Tick += Timer_Resize;
            // 
            // helpViewerProcess
            // 
            helpViewerProcess.StartInfo.Domain = "";
            helpViewerProcess.StartInfo.LoadUserProfile = false;
            helpViewerProcess.StartInfo.Password = null;
            helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            helpViewerProcess.StartInfo.UserName = "";
            helpViewerProcess.SynchronizingObject = this;
            // 
            // saveFileDialog
            // 
            saveFileDialog.DefaultExt = "coastline";
            saveFileDialog.Filter = "Coastline (*.coastline)|*.coastline|Coast areas (*.caf)|*.caf|All Files (*.*)|*.*";
            saveFileDialog.Title = "Save the coastline to . . .";
            // 
            // openFileDialog
            // 
            openFileDialog.DefaultExt = "coastline";
            openFileDialog.Filter = "Coastline (*.coastline)|*.coastline|Coast areas (*.caf)|*.caf|Shape file (*.shp)|*.shp|All Files (*.*)|*.*";
            openFileDialog.Title = "Open the fast load coastline file . . .";
            // 
            // FolderBrowserDialog
            // 
            FolderBrowserDialog.Description = "Browse for the WVS (coastline) folder...";
            FolderBrowserDialog.ShowNewFolderButton = false;
            // 
            // toolStrip
            // 
            toolStrip.ClickThrough = true;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            toolStrip.Items.AddRange(new ToolStripItem[] { toolStripDropDownButtonCoastLine, comboBoxCoastlineFile });
            toolStrip.Location = new Point(2, 2);
            toolStrip.Name = "toolStrip";
            toolStrip.Size = new Size(256, 25);
            toolStrip.Stretch = true;
            toolStrip.TabIndex = 13;
            toolStrip.Text = "toolStrip";
            // 
            // toolStripDropDownButtonCoastLine
            // 
            toolStripDropDownButtonCoastLine.BackColor = Color.Cyan;
            toolStripDropDownButtonCoastLine.DisplayStyle = ToolStripItemDisplayStyle.Text;
            toolStripDropDownButtonCoastLine.DropDownItems.AddRange(new ToolStripItem[] { menuCoastlineEnabled, menuCoastlineFolder, menuLoadtCoastline, menuLoadCoastAreas, menuMakeCoastAreas });
            toolStripDropDownButtonCoastLine.ImageTransparentColor = Color.Magenta;
            toolStripDropDownButtonCoastLine.Name = "toolStripDropDownButtonCoastLine";
            toolStripDropDownButtonCoastLine.Size = new Size(69, 22);
            toolStripDropDownButtonCoastLine.Text = "&Coastline";
            toolStripDropDownButtonCoastLine.ToolTipText = "Coastline from WVS \r\nWorld Vector Shoreline";
            toolStripDropDownButtonCoastLine.DropDownOpening += Menu_CoastlineDropDownOpening;
            // 
            // menuCoastlineEnabled
            // 
            menuCoastlineEnabled.Checked = true;
            menuCoastlineEnabled.CheckState = CheckState.Checked;
            menuCoastlineEnabled.Name = "menuCoastlineEnabled";
            menuCoastlineEnabled.Size = new Size(180, 22);
            menuCoastlineEnabled.Text = "&Enabled";
            menuCoastlineEnabled.ToolTipText = "If check, the coast line is drawn";
            menuCoastlineEnabled.Click += Button_Enabled;
            // 
            // menuCoastlineFolder
            // 
            menuCoastlineFolder.Name = "menuCoastlineFolder";
            menuCoastlineFolder.Size = new Size(180, 22);
            menuCoastlineFolder.Text = "&Folder...";
            menuCoastlineFolder.Click += Menu_Folder;
            // 
            // menuLoadtCoastline
            // 
            menuLoadtCoastline.Name = "menuLoadtCoastline";
            menuLoadtCoastline.Size = new Size(180, 22);
            menuLoadtCoastline.Text = "&Load coastline";
            menuLoadtCoastline.ToolTipText = "Reload the selected data";
            menuLoadtCoastline.Click += Button_LoadCoastline;
            // 
            // menuLoadCoastAreas
            // 
            menuLoadCoastAreas.Name = "menuLoadCoastAreas";
            menuLoadCoastAreas.Size = new Size(180, 22);
            menuLoadCoastAreas.Text = "Load coast &areas";
            menuLoadCoastAreas.Click += Button_LoadCoastAreas;
            // 
            // comboBoxCoastlineFile
            // 
            comboBoxCoastlineFile.Name = "comboBoxCoastlineFile";
            comboBoxCoastlineFile.Size = new Size(100, 25);
            comboBoxCoastlineFile.ToolTipText = "Coastline data files\r\nSelect detail level";
            comboBoxCoastlineFile.DropDown += ComboBox_DropDown;
            comboBoxCoastlineFile.SelectedIndexChanged += ComboBox_SelectedIndexChanged;
            // 
            // progressBar
            // 
            progressBar.Dock = DockStyle.Top;
            progressBar.Location = new Point(2, 47);
            progressBar.Maximum = 360;
            progressBar.Name = "progressBar";
            progressBar.Size = new Size(256, 13);
            progressBar.Step = 1;
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.TabIndex = 7;
            progressBar.Visible = false;
            // 
            // labelStatus
            // 
            labelStatus.BackColor = Color.Yellow;
            labelStatus.BorderStyle = BorderStyle.Fixed3D;
            labelStatus.Dock = DockStyle.Top;
            labelStatus.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Bold, GraphicsUnit.Point, 0);
            labelStatus.Location = new Point(2, 27);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(256, 20);
            labelStatus.TabIndex = 18;
            labelStatus.TextAlign = ContentAlignment.MiddleLeft;
            labelStatus.Visible = false;
            // 
            // plot
            // 
            plot.Location = new Point(2, 60);
            plot.Name = "plot";
            plot.Size = new Size(256, 256);
            plot.TabIndex = 19;
            plot.TabStop = false;
            // 
            // FormCoastlineSelector
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(260, 318);
            Controls.Add(plot);
            Controls.Add(progressBar);
            Controls.Add(labelStatus);
            Controls.Add(buttonClose);
            Controls.Add(toolStrip);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)manager.GetObject("$this.Icon");
            MinimumSize = new Size(100, 100);
            Name = "FormCoastlineSelector";
            Padding = new Padding(2);
            RightToLeftLayout = true;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = " Coastline Selector";
            FormClosing += Form_Closing;
            Load += Form_Load;
            VisibleChanged += Form_VisibleChanged;
            HelpRequested += Help_Requested;
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)plot).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}

using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// GPS reception. NMEA 0183 sentences are read from a serial port on a thread of its own
    /// (ReadLine with a timeout, because Mono never raises DataReceived), each checksum is checked,
    /// and the sentences are parsed on the form's thread into the static fields of ClassGPS.
    /// </summary>
    public class FormGPS : Form
    {
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string PortName
            {
                get { return ((string)this["PortName"]); }
                set { this["PortName"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("4800")]
            public int BaudRate
            {
                get { return ((int)this["BaudRate"]); }
                set { this["BaudRate"] = value; }
            }
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BSerialPortEnabled
            {
                get { return ((bool)this["BSerialPortEnabled"]); }
                set { this["BSerialPortEnabled"] = value; }
            }
        };

        /// <summary>
        /// Seconds without a valid position before the fix counts as lost.
        /// </summary>
        private const int LostFixSeconds = 10;

        private SerialPort serialPort;
        private Thread threadRead;
        private volatile bool bReading;
        private bool bAdjustClock;
        private bool busyEnable;
        private int fixCount;
        private int sentenceCount;
        private int errorCount;
        private int priorSentenceCount;
        private DateTime lastFixTime = DateTime.UtcNow;
        private delegate void SentenceDelegate(string line, DateTime inputTime);
        private delegate void PortFailedDelegate(string message);

        private IContainer components = null;
        private ToolTip toolTip;
        private Label labelPort;
        private ComboBox comboBoxPort;
        private Label labelBaud;
        private ComboBox comboBoxBaud;
        public CheckBox SerialPortEnabledCheckBox;
        private Button buttonOpen;
        private Label labelStatus;
        private Label labelCounts;
        private Button buttonStopSimulation;
        private Button buttonClose;
        private System.Windows.Forms.Timer timerFix;

        protected Settings formSettings = new Settings();

        public FormGPS()
        {
            InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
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

        /// <summary>
        /// Called at program start: the port is opened only when the user enabled it.
        /// </summary>
        public void ShouldStartGPS()
        {
            if (SerialPortEnabledCheckBox.Checked)
                PortOpen();
        }

        /// <summary>
        /// Reopens the GPS input that a program copy had when it was closed.
        /// </summary>
        public void OpenHost()
        {
            PortOpen();
        }

        public bool PortOpened()
        {
            return serialPort != null && serialPort.IsOpen;
        }

        /// <summary>
        /// Closes the port and disables GPS; the enable box keeps its state, so the GPS menu then
        /// shows the port as selected but not connected.
        /// </summary>
        public void PortClose()
        {
            if (serialPort == null) return;

            StopReading();
            ClassGPS.BLostFix = false;
            ClassGPS.SetEnabled(false);
            ClassGPS.SetStatus("GPS port closed");
            ShowPortState();
            ClassForms.formMarinePlotter.SetGpsMenuBackColor(SystemColors.Control);
        }

        /// <summary>
        /// Turns GPS off without touching the port settings, e.g. before a simulation starts.
        /// </summary>
        public void DisableGPS()
        {
            timerFix.Stop();
            ClassGPS.BLostFix = false;
            ClassGPS.SetEnabled(false);
            ShowPortState();
            ClassForms.formMarinePlotter.SetGpsMenuBackColor(SystemColors.Control);
        }

        /// <summary>
        /// Forgets everything received: counters, the shown status and ClassGPS's fix fields. The
        /// GPS clock follows the enabled state.
        /// </summary>
        public void ClearGPS()
        {
            fixCount = 0;
            sentenceCount = 0;
            errorCount = 0;
            priorSentenceCount = 0;
            lastFixTime = DateTime.UtcNow;
            ClassGPS.Clear();
            labelStatus.Text = "";
            labelCounts.Text = "";
            ClassForms.formGpsClock.SetGpsEnabled(ClassGPS.BEnabled);
        }

        /// <summary>
        /// Number of valid positions received since GPS was enabled.
        /// </summary>
        public int GetFixCount()
        {
            return fixCount;
        }

        /// <summary>
        /// While set, each valid date and time received is handed to the GPS clock form.
        /// </summary>
        public void AdjustClockToGPS(bool adjust)
        {
            bAdjustClock = adjust;
        }

        public void SetStatus(string status)
        {
            labelStatus.BackColor = ClassGPS.bSimulating ? Color.Yellow : SystemColors.Control;
            labelStatus.Text = status;
        }

        public void ShowStopSimulationButton(bool show)
        {
            buttonStopSimulation.Visible = show;
        }

        /// <summary>
        /// The port cannot be used while the simulator feeds positions.
        /// </summary>
        public void SimulatingChanged()
        {
            ShowPortState();
        }

        private void ShowPortState()
        {
            bool open = PortOpened();
            comboBoxPort.Enabled = !open && !ClassGPS.bSimulating;
            comboBoxBaud.Enabled = !open && !ClassGPS.bSimulating;
            buttonOpen.Enabled = !ClassGPS.bSimulating;
            buttonOpen.Text = open ? "Cl&ose port" : "&Open port";
        }

        private bool PortOpen()
        {
            if (PortOpened()) return true;

            if (ClassGPS.bSimulating)
            {
                ClassGPS.SetStatus("Stop the GPS simulation to open the port");
                return false;
            }

            string name = comboBoxPort.Text.Trim();
            if (string.IsNullOrWhiteSpace(name))
            {
                ClassGPS.SetStatus("No GPS port selected");
                return false;
            }

            int baud = int.Parse(comboBoxBaud.Text, CultureInfo.InvariantCulture);
            try
            {
                serialPort = new SerialPort(name, baud, Parity.None, 8, StopBits.One);
                // NMEA lines end in CR LF; the CR is trimmed off each line.
                serialPort.NewLine = "\n";
                serialPort.ReadTimeout = 1000;
                serialPort.Open();
            }
            catch (Exception e)
            {
                if (serialPort != null) serialPort.Dispose();
                serialPort = null;
                ClassErrors.Write("Error2601", "FormGPS", string.Format(".PortOpen {0} ... {1}", name, e.Message));
                ClassGPS.SetStatus(string.Format("Could not open {0}: {1}", name, e.Message));
                ShowPortState();
                ClassForms.formMarinePlotter.SetGpsMenuBackColor(SystemColors.Control);
                return false;
            }

            // The reader thread hands each line to this form's thread, which needs a handle even
            // while the form was never shown.
            if (!IsHandleCreated) CreateHandle();

            bReading = true;
            threadRead = new Thread(ThreadRead) { IsBackground = true, Name = "GPS serial port" };
            threadRead.Start();

            ClassGPS.BLostFix = false;
            ClassGPS.SetEnabled(true);
            lastFixTime = DateTime.UtcNow;
            ClassGPS.SetStatus(name + " opened");
            timerFix.Start();
            ShowPortState();
            ClassForms.formMarinePlotter.SetGpsMenuBackColor(SystemColors.Control);
            return true;
        }

        /// <summary>
        /// Stops the reader thread and releases the port.
        /// </summary>
        private void StopReading()
        {
            bReading = false;
            timerFix.Stop();
            if (serialPort != null)
            {
                try { serialPort.Close(); }
                catch (Exception e) { ClassErrors.Write("Error2602", "FormGPS", string.Format(".StopReading ... {0}", e.Message)); }
                serialPort.Dispose();
                serialPort = null;
            }
            if (threadRead != null && threadRead != Thread.CurrentThread)
                threadRead.Join(2 * 1000);
            threadRead = null;
        }

        /// <summary>
        /// Runs on the reader thread: a timeout only means no line yet, any other failure ends the
        /// reading and is reported on the form's thread.
        /// </summary>
        private void ThreadRead()
        {
            SerialPort port = serialPort;
            int empty = 0;
            while (bReading)
            {
                string line;
                try
                {
                    line = port.ReadLine();
                    // A blank line the receiver sends (LF alone) is empty and dropped; a closed
                    // device is Mono's empty answer at once, again and again: a hundred empty lines
                    // in a row are the end of the stream.
                    empty = line.Length == 0 ? empty + 1 : 0;
                    if (empty == 100) throw new System.IO.EndOfStreamException("the device has closed");
                }
                catch (TimeoutException)
                {
                    continue;
                }
                catch (Exception e)
                {
                    if (bReading)
                    {
                        try { BeginInvoke(new PortFailedDelegate(PortFailed), e.Message); }
                        catch (Exception ide) { ClassErrors.Write("Error2603", "FormGPS", string.Format(".ThreadRead: Invoke failed ... {0}", ide.Message)); }
                    }
                    return;
                }

                try { BeginInvoke(new SentenceDelegate(ProcessSentence), line, DateTime.UtcNow); }
                catch (Exception ide) { ClassErrors.Write("Error2604", "FormGPS", string.Format(".ThreadRead: Invoke failed ... {0}", ide.Message)); }
            }
        }

        private void PortFailed(string message)
        {
            PortClose();
            ClassGPS.SetStatus("GPS port failed: " + message);
            ClassForms.formGpsLog.LogMessage("GPS port failed: " + message);
        }

        /// <summary>
        /// One received line: shown in the log when asked for, dropped when its checksum is wrong
        /// or missing, otherwise parsed.
        /// </summary>
        private void ProcessSentence(string line, DateTime inputTime)
        {
            line = line.Trim();
            if (line.Length == 0) return;

            if (ClassGPS.bUpdateLog)
                ClassForms.formGpsLog.LogSentence(line);

            if (!IsValidChecksum(line))
            {
                errorCount++;
                return;
            }
            sentenceCount++;

            ParseSentence(line.Substring(1, line.Length - 4).Split(','), inputTime);
        }

        /// <summary>
        /// $...*hh where hh is the hexadecimal exclusive-or of every character between $ and *.
        /// </summary>
        private static bool IsValidChecksum(string line)
        {
            int star = line.Length - 3;
            if (line[0] != '$' || star < 1 || line[star] != '*')
                return false;

            int sum = 0;
            for (int i = 1; i < star; i++)
                sum ^= line[i];

            int value;
            if (!int.TryParse(line.Substring(star + 1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                return false;

            return sum == value;
        }

        private static string F(string[] f, int i)
        {
            return i < f.Length ? f[i].Trim() : "";
        }

        /// <summary>
        /// The first field is the two-letter talker (GP, GN, GL, ...) and the sentence type;
        /// proprietary sentences ($P...) are not used.
        /// </summary>
        private void ParseSentence(string[] f, DateTime inputTime)
        {
            if (f[0].Length != 5 || f[0][0] == 'P') return;

            switch (f[0].Substring(2))
            {
                case "GGA":
                    // time, lat, N/S, lon, E/W, quality, satellites, HDOP, altitude, M, geoid, M, DGPS age, DGPS id
                    ClassGPS.fixQuality = F(f, 6);
                    ClassGPS.tracked = F(f, 7);
                    ClassGPS.fixHDOP = F(f, 8);
                    ClassGPS.altitude = F(f, 9);
                    ClassGPS.aMF = F(f, 10);
                    ClassGPS.height = F(f, 11);
                    ClassGPS.hMF = F(f, 12);
                    ClassGPS.timeDGPS = F(f, 13);
                    ClassGPS.idDGPS = F(f, 14);
                    // Quality 0 means no fix: the position fields are empty or stale.
                    if (ClassGPS.fixQuality != "" && ClassGPS.fixQuality != "0")
                        SetFix(F(f, 1), F(f, 2), F(f, 3), F(f, 4), F(f, 5));
                    break;

                case "RMC":
                    // time, status, lat, N/S, lon, E/W, SOG knots, COG true, ddmmyy, variation, E/W
                    ClassGPS.status = F(f, 2);
                    if (ClassGPS.status != "A") break;
                    ClassGPS.sog = F(f, 7);
                    ClassGPS.SetCOG(F(f, 8));
                    ClassGPS.variation = F(f, 10);
                    ClassGPS.nswe = F(f, 11);
                    SetFix(F(f, 1), F(f, 3), F(f, 4), F(f, 5), F(f, 6));
                    SetDateTime(F(f, 9), F(f, 1), inputTime);
                    break;

                case "GLL":
                    // lat, N/S, lon, E/W, time, status
                    ClassGPS.status = F(f, 6);
                    if (ClassGPS.status == "A")
                        SetFix(F(f, 5), F(f, 1), F(f, 2), F(f, 3), F(f, 4));
                    break;

                case "VTG":
                    // COG true, T, COG magnetic, M, SOG knots, N, SOG km/h, K; older receivers
                    // leave out the unit letters.
                    ClassGPS.SetCOG(F(f, 1));
                    ClassGPS.sog = F(f, 2) == "T" ? F(f, 5) : F(f, 3);
                    break;

                case "GSA":
                    // selection mode, fix mode, 12 satellite PRNs, PDOP, HDOP, VDOP
                    ClassGPS.selectionMode = F(f, 1);
                    ClassGPS.fixMode = F(f, 2);
                    string prn = "";
                    for (int i = 3; i < 15; i++)
                        if (F(f, i) != "") prn += (prn == "" ? "" : " ") + F(f, i);
                    ClassGPS.PRN = prn;
                    ClassGPS.PDOP = F(f, 15);
                    ClassGPS.HDOP = F(f, 16);
                    ClassGPS.VDOP = F(f, 17);
                    break;

                case "GSV":
                    // sentences, sentence number, satellites in view, then PRN, elevation,
                    // azimuth, SNR for up to four satellites
                    ClassGPS.nos = F(f, 1);
                    ClassGPS.csn = F(f, 2);
                    ClassGPS.nsv = F(f, 3);
                    SetSignalData(f);
                    break;

                case "APB":
                    // ..., destination id, bearing present to destination, M/T, heading to steer
                    ClassGPS.waypoint = F(f, 10);
                    ClassGPS.cts = F(f, 13);
                    break;

                case "RMB":
                    // status, XTE, L/R, origin id, destination id, lat, N/S, lon, E/W, range nm
                    ClassGPS.waypoint = F(f, 5);
                    ClassGPS.dtg = F(f, 10);
                    break;

                case "ZTG":
                    // time, time to go, destination id
                    ClassGPS.timeRemaining = F(f, 2);
                    ClassGPS.waypoint = F(f, 3);
                    break;

                case "ZDA":
                    // time, day, month, year
                    if (F(f, 4).Length == 4)
                        SetDateTime(F(f, 2) + F(f, 3) + F(f, 4).Substring(2), F(f, 1), inputTime);
                    break;
            }
        }

        /// <summary>
        /// A valid position counts as a fix: it ends a lost fix and is published through
        /// ClassGPS.SetPosition.
        /// </summary>
        private void SetFix(string time, string lat, string ns, string lon, string ew)
        {
            if (!ClassGPS.IsValidPosition(ns, lat, ew, lon))
                return;

            if (ClassGPS.IsValidTime(time))
                ClassGPS.fixTime = time;

            ClassGPS.LAT = lat;
            ClassGPS.NS = ns;
            ClassGPS.LON = lon;
            ClassGPS.EW = ew;

            fixCount++;
            lastFixTime = DateTime.UtcNow;
            if (ClassGPS.BLostFix || fixCount == 1)
            {
                ClassGPS.BLostFix = false;
                ClassGPS.SetStatus("GPS fix");
            }
            ClassGPS.SetPosition();
        }

        private void SetDateTime(string date, string time, DateTime inputTime)
        {
            if (!ClassGPS.IsValidTime(time) || !ClassGPS.IsValidDate(date))
                return;

            ClassGPS.fixDate = date;
            ClassGPS.fixTime = time;
            if (bAdjustClock)
                ClassForms.formGpsClock.SetSystemDateTime(date, time, inputTime);
        }

        /// <summary>
        /// Sentence n of a GSV group fills the slots 4(n-1) to 4(n-1)+3; the last sentence of the
        /// group blanks the slots past the satellites in view.
        /// </summary>
        private static void SetSignalData(string[] f)
        {
            int n, count, inView;
            if (!int.TryParse(ClassGPS.csn, out n) || n < 1) return;

            for (int k = 0; k < 4; k++)
            {
                int slot = 4 * (n - 1) + k;
                int i = 4 + 4 * k;
                // NMEA 4.1 adds a signal id after the last satellite; it is never read as one.
                if (slot >= ClassGPS.signalValues.Length || i + 3 >= f.Length) break;

                ClassGpsSignalData data = ClassGPS.signalValues[slot];
                if (data == null)
                    ClassGPS.signalValues[slot] = data = new ClassGpsSignalData();
                data.hit = DateTime.UtcNow;
                data.prn = F(f, i);
                data.elv = F(f, i + 1);
                data.azm = F(f, i + 2);
                data.snr = F(f, i + 3);
            }

            if (int.TryParse(ClassGPS.nos, out count) && n == count && int.TryParse(ClassGPS.nsv, out inView))
            {
                for (int slot = inView; slot < ClassGPS.signalValues.Length; slot++)
                    if (ClassGPS.signalValues[slot] != null)
                        ClassGPS.signalValues[slot].prn = "";
            }
        }

        /// <summary>
        /// Once a second: the fix is lost after LostFixSeconds without a valid position, and the
        /// counters are shown.
        /// </summary>
        private void Timer_Fix(object sender, EventArgs e)
        {
            if (!PortOpened()) return;

            if (!ClassGPS.BLostFix && (DateTime.UtcNow - lastFixTime).TotalSeconds > LostFixSeconds)
            {
                ClassGPS.BLostFix = true;
                ClassGPS.SetStatus(sentenceCount == priorSentenceCount ? "No GPS data" : "Lost fix");
                ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            }
            priorSentenceCount = sentenceCount;

            labelCounts.Text = string.Format("Fixes {0}   Sentences {1}   Errors {2}", fixCount, sentenceCount, errorCount);
        }

        /// <summary>
        /// Lists the serial ports each time the list opens; a name not listed, such as a
        /// pseudo-terminal path, can be typed.
        /// </summary>
        private void Port_DropDown(object sender, EventArgs e)
        {
            comboBoxPort.Items.Clear();
            try
            {
                string[] names = SerialPort.GetPortNames();
                Array.Sort(names);
                comboBoxPort.Items.AddRange(names);
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error2605", "FormGPS", string.Format(".Port_DropDown ... {0}", ex.Message));
            }
        }

        private void CheckBox_SerialPortEnabled(object sender, EventArgs e)
        {
            if (busyEnable) return;

            if (SerialPortEnabledCheckBox.Checked)
                PortOpen();
            else
                PortClose();
            ClassForms.formMarinePlotter.SetGpsMenuBackColor(SystemColors.Control);
        }

        private void Button_Open(object sender, EventArgs e)
        {
            if (PortOpened())
                PortClose();
            else
                PortOpen();
        }

        private void Button_StopSimulation(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.GpsSimulatorStop();
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();

            comboBoxPort.Text = formSettings.PortName;
            string baud = formSettings.BaudRate.ToString(CultureInfo.InvariantCulture);
            comboBoxBaud.SelectedItem = comboBoxBaud.Items.Contains(baud) ? baud : "4800";

            // Loading the box must not open the port; ShouldStartGPS does that at start.
            busyEnable = true;
            SerialPortEnabledCheckBox.Checked = formSettings.BSerialPortEnabled;
            busyEnable = false;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;

            WindowState = FormWindowState.Normal;
            formSettings.PortName = comboBoxPort.Text.Trim();
            formSettings.BaudRate = int.Parse(comboBoxBaud.Text, CultureInfo.InvariantCulture);
            formSettings.BSerialPortEnabled = SerialPortEnabledCheckBox.Checked;
            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            ShowPortState();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            e.Cancel = true;    // cancel the close and hide instead
            this.Hide();
            if (Owner != null) Owner.Focus();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            this.Close();
        }

        public void FormFinalClose()
        {
            SaveFormSettings();
            StopReading();
            this.Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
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
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.labelPort = new System.Windows.Forms.Label();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.labelBaud = new System.Windows.Forms.Label();
            this.comboBoxBaud = new System.Windows.Forms.ComboBox();
            this.SerialPortEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.buttonOpen = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelCounts = new System.Windows.Forms.Label();
            this.buttonStopSimulation = new System.Windows.Forms.Button();
            this.buttonClose = new System.Windows.Forms.Button();
            this.timerFix = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(9, 15);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(26, 13);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "&Port";
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.comboBoxPort.Location = new System.Drawing.Point(60, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(150, 21);
            this.comboBoxPort.TabIndex = 1;
            this.toolTip.SetToolTip(this.comboBoxPort, "Serial port of the GPS receiver.\r\n\r\nPick a listed port or type a device path.");
            this.comboBoxPort.DropDown += new System.EventHandler(this.Port_DropDown);
            // 
            // labelBaud
            // 
            this.labelBaud.AutoSize = true;
            this.labelBaud.Location = new System.Drawing.Point(9, 42);
            this.labelBaud.Name = "labelBaud";
            this.labelBaud.Size = new System.Drawing.Size(32, 13);
            this.labelBaud.TabIndex = 2;
            this.labelBaud.Text = "&Baud";
            // 
            // comboBoxBaud
            // 
            this.comboBoxBaud.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBoxBaud.Location = new System.Drawing.Point(60, 39);
            this.comboBoxBaud.Name = "comboBoxBaud";
            this.comboBoxBaud.Size = new System.Drawing.Size(80, 21);
            this.comboBoxBaud.TabIndex = 3;
            this.toolTip.SetToolTip(this.comboBoxBaud, "NMEA 0183 receivers use 4800 baud");
            // 
            // SerialPortEnabledCheckBox
            // 
            this.SerialPortEnabledCheckBox.AutoSize = true;
            this.SerialPortEnabledCheckBox.Location = new System.Drawing.Point(12, 68);
            this.SerialPortEnabledCheckBox.Name = "SerialPortEnabledCheckBox";
            this.SerialPortEnabledCheckBox.Size = new System.Drawing.Size(120, 17);
            this.SerialPortEnabledCheckBox.TabIndex = 4;
            this.SerialPortEnabledCheckBox.Text = "&Enable serial port";
            this.toolTip.SetToolTip(this.SerialPortEnabledCheckBox, "Check to open the GPS port now and at each program start");
            this.SerialPortEnabledCheckBox.UseVisualStyleBackColor = true;
            this.SerialPortEnabledCheckBox.CheckedChanged += new System.EventHandler(this.CheckBox_SerialPortEnabled);
            // 
            // buttonOpen
            // 
            this.buttonOpen.Location = new System.Drawing.Point(226, 10);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(90, 23);
            this.buttonOpen.TabIndex = 5;
            this.buttonOpen.Text = "&Open port";
            this.toolTip.SetToolTip(this.buttonOpen, "Open or close the GPS port");
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new System.EventHandler(this.Button_Open);
            // 
            // labelStatus
            // 
            this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelStatus.Location = new System.Drawing.Point(12, 94);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new System.Drawing.Size(304, 20);
            this.labelStatus.TabIndex = 6;
            this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.toolTip.SetToolTip(this.labelStatus, "GPS status");
            // 
            // labelCounts
            // 
            this.labelCounts.Location = new System.Drawing.Point(12, 118);
            this.labelCounts.Name = "labelCounts";
            this.labelCounts.Size = new System.Drawing.Size(304, 18);
            this.labelCounts.TabIndex = 7;
            this.toolTip.SetToolTip(this.labelCounts, "Valid positions, sentences with a good checksum and sentences dropped");
            // 
            // buttonStopSimulation
            // 
            this.buttonStopSimulation.Location = new System.Drawing.Point(12, 142);
            this.buttonStopSimulation.Name = "buttonStopSimulation";
            this.buttonStopSimulation.Size = new System.Drawing.Size(110, 23);
            this.buttonStopSimulation.TabIndex = 8;
            this.buttonStopSimulation.Text = "Stop &simulation";
            this.toolTip.SetToolTip(this.buttonStopSimulation, "Stop the GPS simulation");
            this.buttonStopSimulation.UseVisualStyleBackColor = true;
            this.buttonStopSimulation.Visible = false;
            this.buttonStopSimulation.Click += new System.EventHandler(this.Button_StopSimulation);
            // 
            // buttonClose
            // 
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(241, 142);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(75, 23);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = "Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.Form_Close);
            // 
            // timerFix
            // 
            this.timerFix.Interval = 1000;
            this.timerFix.Tick += new System.EventHandler(this.Timer_Fix);
            // 
            // FormGPS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new System.Drawing.Size(328, 177);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.labelBaud);
            this.Controls.Add(this.comboBoxBaud);
            this.Controls.Add(this.SerialPortEnabledCheckBox);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelCounts);
            this.Controls.Add(this.buttonStopSimulation);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGPS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = " GPS Port";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

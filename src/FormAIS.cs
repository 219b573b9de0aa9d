/*
 * Reads AIS traffic from a serial port. Opening the port starts a background thread that reads
 * NMEA lines, checks each checksum, gathers multi-part messages by sequence id and channel, and
 * decodes the 6-bit payload into a closure of ClassAIS calls that BeginInvoke runs on the UI
 * thread. The UI thread owns the port, the thread and the settings. The reader shares only the
 * reading flag, the last-sentence time and the two counters, which a one-second timer reads for
 * the lost signal test and the count line. ClosePort always runs before a port is opened, so only
 * one reader is ever alive.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// AIS reception: the serial port settings, a reader thread that takes the NMEA !AIVDM and
    /// !AIVDO sentences, checks them, joins multi-part messages and decodes the payload, and the
    /// lost signal test. Decoded reports reach ClassAIS on the UI thread.
    /// </summary>
    public class FormAIS : Form
    {
        public FormAIS()
        {
            // Settings load after InitializeComponent because LoadFormSettings writes into the
            // controls it creates. Setting the check box there opens no port, because
            // SetPortEnabled suppresses the change handler.
            this.InitializeComponent();
            this.Owner = ClassForms.formMarinePlotter;
            this.LoadFormSettings();
        }

        #region Properties and Methods
        /// <summary>
        /// Only the host upgrades and saves the stored settings; every instance then reloads them.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }
            this.LoadFormSettings();
        }

        /// <summary>
        /// At program start: opens the port when the serial port input is enabled.
        /// </summary>
        public void ShouldStartAIS()
        {
            // The PortOpened test keeps a running reader from being restarted, since StartAIS
            // would close and reopen the port and drop partial messages.
            if (this.SerialPortEnabledCheckBox.Checked && !this.PortOpened())
            {
                this.StartAIS();
            }
        }

        /// <summary>
        /// A program copy whose saved placement had AIS on: enables the serial port input and
        /// opens the port.
        /// </summary>
        public void OpenHost()
        {
            // The box is checked without running its handler, so the port is opened at most once,
            // here below.
            this.SetPortEnabled(true);
            // Already open: only the AIS switch needs turning on, and the reader keeps running.
            if (this.PortOpened())
            {
                ClassAIS.SetEnabled(true);
                return;
            }
            this.StartAIS();
        }

        public bool PortOpened()
        {
            // serialPort is null from ClosePort, or a failed open, until the next successful
            // PortOpen.
            return this.serialPort != null && this.serialPort.IsOpen;
        }

        /// <summary>
        /// Closes the port and disables the serial port input. AIS stays on while the simulator
        /// runs, since it then feeds the targets.
        /// </summary>
        public void PortClose()
        {
            // ClosePort runs first so the reader has stopped before the check box and AIS state
            // change.
            this.ClosePort();
            this.SetPortEnabled(false);
            if (!ClassAisSimulator.Started)
            {
                ClassAIS.SetEnabled(false);
            }
            // The name comes from the combo box because ClosePort has already set serialPort to
            // null.
            ClassAIS.SetStatus(string.Format("Port {0} closed", this.comboBoxPort.Text.Trim()));
        }

        /// <summary>
        /// Switches AIS processing on or off. ClassAIS.SetEnabled calls back here, so the state is
        /// changed there first and this form then shows it. The port stays as it is: sentences
        /// read while AIS is off are dropped.
        /// </summary>
        public void EnableAIS(bool enabled)
        {
            // While ClassAIS's state differs from the request, the change is handed to
            // ClassAIS.SetEnabled and this call ends. The lines below run only once the two agree.
            if (ClassAIS.BEnabled != enabled)
            {
                ClassAIS.SetEnabled(enabled);
                return;
            }
            if (!enabled)
            {
                // Off clears the lost signal flag. Timer_Signal sets it again from the silence
                // while the port stays open.
                ClassAIS.bLostSignal = false;
            }
            ClassAIS.SetStatus(string.Format("AIS {0}, port {1}", enabled ? "on" : "off", this.PortOpened() ? this.serialPort.PortName + " open" : "closed"));
        }

        /// <summary>
        /// Shows the status ClassAIS keeps.
        /// </summary>
        public void SetStatus(string status)
        {
            this.labelStatus.Text = status;
        }

        /// <summary>
        /// ITU-R M.1371 ship and cargo type, in the words of the AIS type filter rows.
        /// </summary>
        internal static string GetShipTypeName(int shipType)
        {
            // Values come from an 8-bit field, 0 to 255. Anything from 1 to 19 or from 100 up
            // reaches the last return. Each decade shares a first digit. For example, 72 lies in
            // 70 to 79, so GetCategory("Cargo", 2) gives "Cargo, Hazardous category B".
            if (shipType == 0)
            {
                return "Not available (default)";
            }
            if (shipType >= 20 && shipType < 30)
            {
                return GetCategory("Wing in ground (WIG)", shipType - 20);
            }
            if (shipType >= 30 && shipType < 40)
            {
                // shipTypes30 has one entry for each value 30 to 39; for example, 36 is "Sailing".
                return shipTypes30[shipType - 30];
            }
            if (shipType >= 40 && shipType < 50)
            {
                return GetCategory("High speed craft (HSC)", shipType - 40);
            }
            if (shipType >= 50 && shipType < 60)
            {
                return shipTypes50[shipType - 50];
            }
            if (shipType >= 60 && shipType < 70)
            {
                return GetCategory("Passenger", shipType - 60);
            }
            if (shipType >= 70 && shipType < 80)
            {
                return GetCategory("Cargo", shipType - 70);
            }
            if (shipType >= 80 && shipType < 90)
            {
                return GetCategory("Tanker", shipType - 80);
            }
            if (shipType >= 90 && shipType < 100)
            {
                return GetCategory("Other Type", shipType - 90);
            }
            return "Reserved for future use";
        }
        #endregion

        #region Port
        /// <summary>
        /// Opens the port and switches AIS on.
        /// </summary>
        private void StartAIS()
        {
            // PortOpen writes its own failure to the status, so AIS is switched on only when the
            // port really opened.
            if (this.PortOpen())
            {
                ClassAIS.SetEnabled(true);
            }
        }

        private bool PortOpen()
        {
            // Any previous port and reader are stopped first, so two readers never share the
            // serialPort field or the parts dictionary.
            this.ClosePort();

            string name = this.comboBoxPort.Text.Trim();
            // A blank port box stops here with a status, before any SerialPort is made.
            if (name == "")
            {
                ClassAIS.SetStatus("No AIS port selected");
                return false;
            }

            // LoadFormSettings always leaves one of the listed rates selected in this drop-down
            // list, so Text is a number.
            int baudRate = int.Parse(this.comboBoxBaud.Text);
            try
            {
                // 8N1 with LF as the line end, so a sentence ending CR LF is read whole and the CR
                // is trimmed later. The 500 ms timeout bounds how long the reader takes to notice
                // that reading went false.
                this.serialPort = new SerialPort(name, baudRate, Parity.None, 8, StopBits.One)
                {
                    ReadTimeout = 500,
                    NewLine = "\n",
                    Encoding = Encoding.ASCII
                };
                this.serialPort.Open();
            }
            catch (Exception ex)
            {
                // Open can fail after the object exists, for example when the port is busy or
                // missing. The object is disposed and the field cleared, which keeps PortOpened
                // false.
                if (this.serialPort != null)
                {
                    this.serialPort.Dispose();
                    this.serialPort = null;
                }
                ClassAIS.SetStatus(string.Format("Could not open {0}: {1}", name, ex.Message));
                return false;
            }

            // Decoded reports are posted to this form's handle, which a form never shown does not
            // have yet.
            if (!this.IsHandleCreated)
            {
                this.CreateHandle();
            }

            // The new reader starts from fresh state. Partial messages from an earlier port are
            // dropped, the counters restart, and the last-sentence time is set to now, so the lost
            // signal test counts from the opening.
            this.parts.Clear();
            this.messageCount = 0;
            this.errorCount = 0;
            Interlocked.Exchange(ref this.lastSentenceTicks, DateTime.UtcNow.Ticks);
            ClassAIS.bLostSignal = false;

            // reading is set before the thread starts, because ReadPort's loop ends at once while
            // it is false.
            this.reading = true;
            // The thread gets the port as its argument and is a background thread, so a blocked
            // read never keeps the program from exiting.
            this.readThread = new Thread(this.ReadPort) { IsBackground = true, Name = "AIS " + name };
            this.readThread.Start(this.serialPort);

            ClassAIS.SetStatus(string.Format("Port {0} open at {1} baud", name, baudRate));
            return true;
        }

        /// <summary>
        /// Stops the reader thread, which notices within its read timeout, and closes the port.
        /// </summary>
        private void ClosePort()
        {
            // Clearing reading first lets the reader leave its loop at its next timeout. Join
            // waits up to 2 s, four read timeouts. The reader only posts with BeginInvoke, which
            // does not wait, so it never blocks on this UI thread while Join waits for it.
            this.reading = false;
            if (this.readThread != null)
            {
                this.readThread.Join(2000);
                this.readThread = null;
            }
            if (this.serialPort != null)
            {
                try
                {
                    // Close can throw on a device that has gone away. The error is only logged, so
                    // the object is still disposed and the field cleared.
                    this.serialPort.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("FormAIS.ClosePort {0} ... {1}", this.serialPort.PortName, ex.Message);
                }
                this.serialPort.Dispose();
                this.serialPort = null;
            }
            ClassAIS.bLostSignal = false;
        }

        /// <summary>
        /// The port failed under the reader: it is closed, the input stays enabled (the AIS menu
        /// shows that as enabled but not running) and AIS goes off unless the simulator runs.
        /// </summary>
        private void PortFailed(string message)
        {
            // The name is taken before ClosePort sets serialPort to null.
            string name = this.serialPort != null ? this.serialPort.PortName : "";
            this.ClosePort();
            if (!ClassAisSimulator.Started)
            {
                ClassAIS.SetEnabled(false);
            }
            ClassAIS.SetStatus(string.Format("Port {0} failed: {1}", name, message));
        }

        /// <summary>
        /// The reader thread. ReadLine waits at most ReadTimeout, so a closing port is noticed.
        /// </summary>
        private void ReadPort(object state)
        {
            // The thread works with the port it was given, so it does not depend on the serialPort
            // field, which the UI thread clears.
            SerialPort port = (SerialPort)state;
            // Counts consecutive empty lines; any non-empty line resets it to zero.
            int empty = 0;
            while (this.reading)
            {
                string line;
                try
                {
                    line = port.ReadLine();
                    // A blank line the receiver sends (LF alone) is empty and dropped; a closed
                    // device is Mono's empty answer at once, again and again: a hundred empty lines
                    // in a row are the end of the stream.
                    empty = line.Length == 0 ? empty + 1 : 0;
                    if (empty == 100)
                    {
                        // The throw lands in the general catch below and is handled like any other
                        // read error.
                        throw new System.IO.EndOfStreamException("the device has closed");
                    }
                }
                catch (TimeoutException)
                {
                    // A timeout only means a quiet line; looping checks reading again.
                    continue;
                }
                catch (Exception ex)
                {
                    // Errors caused by ClosePort stopping the reader and closing the port are not
                    // reported. Only a failure while still reading posts PortFailed.
                    if (this.reading)
                    {
                        this.Post(() => this.PortFailed(ex.Message));
                    }
                    return;
                }
                // Trim removes the CR left by the LF NewLine, and any spaces, before the checksum
                // is computed.
                this.ProcessSentence(line.Trim());
            }
        }
        #endregion

        #region NMEA and AIS decoding
        /// <summary>
        /// Checks one sentence, adds it to its message and decodes a complete message. Own ship
        /// sentences (VDO) count as signal but are no target.
        /// </summary>
        private void ProcessSentence(string sentence)
        {
            // Lines without '!', such as $ sentences, are ignored without counting as errors and
            // do not refresh the signal time.
            if (!sentence.StartsWith("!"))
            {
                return;
            }
            // Two hex digits must follow the last '*'. For example, a line of length 20 needs the
            // star at index 17 or earlier.
            int star = sentence.LastIndexOf('*');
            if (star < 0 || star + 3 > sentence.Length)
            {
                Interlocked.Increment(ref this.errorCount);
                return;
            }
            int checksum = 0;
            // The checksum is the XOR of every character between '!' and '*', both excluded. For
            // example, "AB" gives 0x41 ^ 0x42 = 0x03, expected as "03".
            for (int i = 1; i < star; i++)
            {
                checksum ^= sentence[i];
            }
            int expected;
            // Exactly the two characters after '*' are parsed, so anything after them is ignored.
            // HexNumber accepts upper- and lower-case digits.
            if (!int.TryParse(sentence.Substring(star + 1, 2), System.Globalization.NumberStyles.HexNumber, null, out expected) || expected != checksum)
            {
                Interlocked.Increment(ref this.errorCount);
                return;
            }

            // !AIVDM,count,number,sequence id,channel,payload,fill bits
            string[] fields = sentence.Substring(1, star - 1).Split(',');
            // Any talker whose first field ends in VDM or VDO is accepted. Seven fields are needed
            // because the fill bits are in fields[6].
            if (fields.Length < 7 || !(fields[0].EndsWith("VDM") || fields[0].EndsWith("VDO")))
            {
                return;
            }
            // Set only after the checksum and type pass, so every valid VDM or VDO sentence counts
            // as signal, including own-ship sentences and ones rejected below.
            Interlocked.Exchange(ref this.lastSentenceTicks, DateTime.UtcNow.Ticks);

            int count, number, fill;
            // number must lie in 1 to count; for example, count 2 with number 3 is an error.
            if (!int.TryParse(fields[1], out count) || !int.TryParse(fields[2], out number) || !int.TryParse(fields[6], out fill) ||
                count < 1 || number < 1 || number > count)
            {
                Interlocked.Increment(ref this.errorCount);
                return;
            }

            string payload = fields[5];
            if (count > 1)
            {
                // Parts of one message share the sequence id and channel; a part out of order
                // drops the message.
                string key = fields[3] + "," + fields[4];
                if (number == 1)
                {
                    // A first part always starts a new array, replacing any unfinished message
                    // with the same key.
                    this.parts[key] = new string[count];
                }
                string[] message;
                // A later part is kept only if its message exists with the same count, its slot is
                // still empty and the part before it has arrived. For example, parts 1 then 3 of 3
                // fail on the empty slot 2, and the message is discarded.
                if (!this.parts.TryGetValue(key, out message) || message.Length != count || message[number - 1] != null ||
                    (number > 1 && message[number - 2] == null))
                {
                    this.parts.Remove(key);
                    Interlocked.Increment(ref this.errorCount);
                    return;
                }
                message[number - 1] = payload;
                if (number < count)
                {
                    return;
                }
                this.parts.Remove(key);
                // Joined in order. The fill bits used below come from this last part's fields[6].
                payload = string.Concat(message);
            }

            // Own-ship messages are still assembled so their parts do not break the parts table,
            // but they are not decoded.
            if (fields[0].EndsWith("VDO"))
            {
                return;
            }

            // Decode runs on the reader thread; only the ClassAIS calls it returns run on the UI
            // thread.
            Action update = this.Decode(payload, fill);
            if (update == null)
            {
                Interlocked.Increment(ref this.errorCount);
                return;
            }
            Interlocked.Increment(ref this.messageCount);
            // Messages are counted even while AIS is off, but their updates are posted only while
            // it is on.
            if (ClassAIS.BEnabled)
            {
                this.Post(update);
            }
        }

        /// <summary>
        /// Runs the call on the UI thread. Once the form's handle is gone (program closing) the
        /// reader stops.
        /// </summary>
        private void Post(Action action)
        {
            try
            {
                // BeginInvoke queues the call and returns at once. It needs the form's handle,
                // which is why PortOpen creates it.
                this.BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                this.reading = false;
            }
        }

        /// <summary>
        /// Decodes a message into the ClassAIS calls it makes: position reports (1, 2, 3, 18),
        /// base station (4), SAR aircraft (9), extended class B (19), aid to navigation (21)
        /// and static data (5, 24). Static data is applied only to targets ClassAIS holds.
        /// Returns null for a malformed message and a call that does nothing for other types.
        /// </summary>
        private Action Decode(string payload, int fill)
        {
            int[] six = new int[payload.Length];
            for (int i = 0; i < payload.Length; i++)
            {
                // Each character holds 6 bits: subtract 48, and 8 more above 40. '0' to 'W' give 0
                // to 39, and '`' to 'w' give 40 to 63. For example, 'w' is 119 - 48 - 8 = 63,
                // while 'x' gives 64 and makes the result null.
                int value = payload[i] - 48;
                if (value > 40)
                {
                    value -= 8;
                }
                if (value < 0 || value > 63)
                {
                    return null;
                }
                six[i] = value;
            }
            // fill is the number of padding bits in the last character. For example, 28 characters
            // with fill 0 give 168 bits.
            int bitCount = 6 * six.Length - fill;
            // 38 bits are the least that hold the type and the MMSI read next.
            if (bitCount < 38)
            {
                return null;
            }

            int type = (int)Bits(six, 0, 6);
            // Bits 6 and 7 are skipped. The MMSI is padded to nine digits; for example, 2579999
            // becomes "002579999".
            string mmsi = Bits(six, 8, 30).ToString("D9");

            switch (type)
            {
                case 1:
                case 2:
                case 3:
                {
                    // Each case first checks that bitCount reaches the last bit it reads.
                    if (bitCount < 128) return null;
                    // navigationStatus has 16 entries, one for every 4-bit value, so the index
                    // always fits.
                    string status = navigationStatus[Bits(six, 38, 4)];
                    int rot = (int)SignedBits(six, 42, 8);
                    // Speed is in tenths of a knot: a field of 125 gives 12.5.
                    float sog = Bits(six, 50, 10) / 10f;
                    // Positions are signed units of 1/10000 minute, 600000 to a degree. For
                    // example, a field of 3000000 is 5.0 degrees, and negative values lie west or
                    // south.
                    double lon = SignedBits(six, 61, 28) / 600000.0;
                    double lat = SignedBits(six, 89, 27) / 600000.0;
                    // Course is in tenths of a degree: 3600 gives 360.0.
                    float cog = Bits(six, 116, 12) / 10f;
                    return () => ClassAIS.AddVesselData(mmsi, lat, lon, sog, cog, rot, status);
                }
                case 4:
                {
                    if (bitCount < 134) return null;
                    double lon = SignedBits(six, 79, 28) / 600000.0;
                    double lat = SignedBits(six, 107, 27) / 600000.0;
                    // A base station gives only a position, so only the coordinates are passed.
                    return () => ClassAIS.AddVesselData(mmsi, lat, lon);
                }
                case 9:
                {
                    if (bitCount < 128) return null;
                    // Speed is taken in whole units here, not divided by ten.
                    float sog = Bits(six, 50, 10);
                    double lon = SignedBits(six, 61, 28) / 600000.0;
                    double lat = SignedBits(six, 89, 27) / 600000.0;
                    float cog = Bits(six, 116, 12) / 10f;
                    return () => ClassAIS.AddVesselData(mmsi, lat, lon, sog, cog);
                }
                case 18:
                case 19:
                {
                    // Types 18 and 19 place the position four bits earlier than type 1, with
                    // longitude at 57 instead of 61. Type 19 must also reach the dimensions, which
                    // end at bit 301.
                    if (bitCount < (type == 18 ? 124 : 301)) return null;
                    float sog = Bits(six, 46, 10) / 10f;
                    double lon = SignedBits(six, 57, 28) / 600000.0;
                    double lat = SignedBits(six, 85, 27) / 600000.0;
                    float cog = Bits(six, 112, 12) / 10f;
                    if (type == 18)
                    {
                        return () => ClassAIS.AddVesselData(mmsi, lat, lon, sog, cog);
                    }
                    string name = Ascii(six, 143, 120);
                    string shipType = GetShipTypeName((int)Bits(six, 263, 8));
                    uint bow = (uint)Bits(six, 271, 9), stern = (uint)Bits(six, 280, 9);
                    uint port = (uint)Bits(six, 289, 6), starboard = (uint)Bits(six, 295, 6);
                    // Type 19 carries name, type and dimensions but no callsign, destination or
                    // draught. After the position is stored, the held values for those are read
                    // back and passed again with the new ones.
                    return () =>
                    {
                        ClassAIS.AddVesselData(mmsi, lat, lon, sog, cog);
                        if (ClassAIS.Exists(mmsi))
                        {
                            ClassAisVesselData data = ClassAIS.GetVesselData(mmsi);
                            ClassAIS.AddVesselData(mmsi, data.callsign, name, shipType);
                            ClassAIS.AddVesselDestination(mmsi, data.destination, bow, stern, port, starboard, data.draft);
                        }
                    };
                }
                case 5:
                {
                    if (bitCount < 420) return null;
                    string callsign = Ascii(six, 70, 42);
                    string name = Ascii(six, 112, 120);
                    string shipType = GetShipTypeName((int)Bits(six, 232, 8));
                    uint bow = (uint)Bits(six, 240, 9), stern = (uint)Bits(six, 249, 9);
                    uint port = (uint)Bits(six, 258, 6), starboard = (uint)Bits(six, 264, 6);
                    float draught = Bits(six, 294, 8) / 10f;
                    // Up to 120 bits (20 characters) from bit 302, fewer in a shorter message. For
                    // example, 420 bits leave 118, so Ascii reads 19 whole characters.
                    string destination = Ascii(six, 302, Math.Min(120, bitCount - 302));
                    return () =>
                    {
                        if (ClassAIS.Exists(mmsi))
                        {
                            ClassAIS.AddVesselData(mmsi, callsign, name, shipType);
                            ClassAIS.AddVesselDestination(mmsi, destination, bow, stern, port, starboard, draught);
                        }
                    };
                }
                case 21:
                {
                    if (bitCount < 270) return null;
                    // aidTypes has 32 entries, one for every 5-bit value.
                    string aidType = aidTypes[Bits(six, 38, 5)];
                    string name = Ascii(six, 43, 120);
                    if (bitCount > 272)
                    {
                        // The name extension is cut to whole characters. For example, 300 bits
                        // leave 28, and 28 / 6 * 6 = 24 bits, four characters.
                        name += Ascii(six, 272, Math.Min(88, bitCount - 272) / 6 * 6);
                    }
                    double lon = SignedBits(six, 164, 28) / 600000.0;
                    double lat = SignedBits(six, 192, 27) / 600000.0;
                    // Bit 269 marks a virtual aid; its type then reads, for example, "Virtual
                    // Beacon, Cardinal N".
                    if (Bits(six, 269, 1) == 1)
                    {
                        aidType = "Virtual " + aidType;
                    }
                    return () => ClassAIS.AddAidToNavigation(mmsi, lat, lon, name, aidType);
                }
                case 24:
                {
                    // The 2-bit part number at bit 38 tells the halves apart: 0 is the half with
                    // the name, and any other value is read as the half with type, callsign and
                    // dimensions.
                    if (Bits(six, 38, 2) == 0)
                    {
                        if (bitCount < 160) return null;
                        string name = Ascii(six, 40, 120);
                        return () =>
                        {
                            if (ClassAIS.Exists(mmsi))
                            {
                                ClassAIS.AddVesselData(mmsi, name);
                            }
                        };
                    }
                    if (bitCount < 162) return null;
                    // Bits 48 to 89 are skipped. The held destination and draught are passed back
                    // unchanged below.
                    string shipType = GetShipTypeName((int)Bits(six, 40, 8));
                    string callsign = Ascii(six, 90, 42);
                    uint bow = (uint)Bits(six, 132, 9), stern = (uint)Bits(six, 141, 9);
                    uint port = (uint)Bits(six, 150, 6), starboard = (uint)Bits(six, 156, 6);
                    return () =>
                    {
                        if (ClassAIS.Exists(mmsi))
                        {
                            ClassAisVesselData data = ClassAIS.GetVesselData(mmsi);
                            ClassAIS.AddVesselData(mmsi, callsign, shipType);
                            ClassAIS.AddVesselDestination(mmsi, data.destination, bow, stern, port, starboard, data.draft);
                        }
                    };
                }
                default:
                    // Valid messages of other types give a call that does nothing rather than
                    // null, so they count as messages and not as errors.
                    return () => { };
            }
        }

        /// <summary>
        /// Unsigned field of the 6-bit payload, most significant bit first.
        /// </summary>
        private static long Bits(int[] six, int start, int length)
        {
            long value = 0;
            for (int i = start; i < start + length; i++)
            {
                // Bit i lies in character i / 6 at shift 5 - i % 6, most significant bit first.
                // For example, bit 8 is in six[1] at shift 3.
                value = (value << 1) | (long)((six[i / 6] >> (5 - i % 6)) & 1);
            }
            return value;
        }

        /// <summary>
        /// Two's complement field.
        /// </summary>
        private static long SignedBits(int[] six, int start, int length)
        {
            long value = Bits(six, start, length);
            // A set top bit means a negative value, which subtracting 2^length gives. For example,
            // an 8-bit 255 becomes 255 - 256 = -1.
            if ((value & (1L << (length - 1))) != 0)
            {
                value -= 1L << length;
            }
            return value;
        }

        /// <summary>
        /// 6-bit ASCII text; '@' pads the end.
        /// </summary>
        private static string Ascii(int[] six, int start, int length)
        {
            StringBuilder text = new StringBuilder();
            // Only whole 6-bit characters are read; bits left over from a length that is not a
            // multiple of six are dropped.
            for (int i = start; i + 6 <= start + length; i += 6)
            {
                int c = (int)Bits(six, i, 6);
                // 0 to 31 map to '@' to '_', and 32 to 63 stay as space to '?'; for example, 1
                // becomes 'A'.
                text.Append((char)(c < 32 ? c + 64 : c));
            }
            // '@' and spaces are trimmed only from the end, so "ALPHA@@@" becomes "ALPHA".
            return text.ToString().TrimEnd('@', ' ');
        }

        private static string GetCategory(string name, int digit)
        {
            // digit is the second digit of the type, 0 to 9. The values 5 to 8 give Reserved, and
            // only "Other Type" gets the lower-case wording for 9.
            switch (digit)
            {
                case 0: return name + ", all ships of this type";
                case 1: return name + ", Hazardous category A";
                case 2: return name + ", Hazardous category B";
                case 3: return name + ", Hazardous category C";
                case 4: return name + ", Hazardous category D";
                case 9: return name + (name == "Other Type" ? ", no additional information" : ", No additional information");
                default: return name + ", Reserved for future use";
            }
        }

        private static readonly string[] shipTypes30 = {
            "Fishing", "Towing", "Towing: length exceeds 200m or breadth exceeds 25m", "Dredging or underwater ops",
            "Diving ops", "Military ops", "Sailing", "Pleasure Craft", "Reserved for future use", "Reserved for future use" };

        private static readonly string[] shipTypes50 = {
            "Pilot Vessel", "Search and Rescue vessel", "Tug", "Port Tender", "Anti-pollution equipment", "Law Enforcement",
            "Spare - Local Vessel", "Spare - Local Vessel", "Medical Transport", "Noncombatant ship according to RR Resolution No. 18" };

        /// <summary>
        /// 15, "not defined", shows no status.
        /// </summary>
        private static readonly string[] navigationStatus = {
            "Under way using engine", "At anchor", "Not under command", "Restricted manoeuverability",
            "Constrained by her draught", "Moored", "Aground", "Engaged in fishing", "Under way sailing",
            "Reserved for HSC", "Reserved for WIG", "Power-driven vessel towing astern",
            "Power-driven vessel pushing ahead or towing alongside", "Reserved", "AIS-SART is active", "" };

        private static readonly string[] aidTypes = {
            "Aid to navigation", "Reference point", "RACON", "Fixed structure off shore", "Spare",
            "Light, without sectors", "Light, with sectors", "Leading Light Front", "Leading Light Rear",
            "Beacon, Cardinal N", "Beacon, Cardinal E", "Beacon, Cardinal S", "Beacon, Cardinal W",
            "Beacon, Port hand", "Beacon, Starboard hand", "Beacon, Preferred Channel port hand",
            "Beacon, Preferred Channel starboard hand", "Beacon, Isolated danger", "Beacon, Safe water",
            "Beacon, Special mark", "Cardinal Mark N", "Cardinal Mark E", "Cardinal Mark S", "Cardinal Mark W",
            "Port hand Mark", "Starboard hand Mark", "Preferred Channel Port hand", "Preferred Channel Starboard hand",
            "Isolated danger", "Safe Water", "Special Mark", "Light Vessel / LANBY / Rigs" };
        #endregion

        #region Events
        /// <summary>
        /// Enabling the input opens the port; disabling closes it.
        /// </summary>
        private void SerialPortEnabled_CheckedChanged(object sender, EventArgs e)
        {
            // The flag is true while code sets the check box, so only a user's click opens or
            // closes the port here.
            if (this.settingPortEnabled)
            {
                return;
            }
            if (this.SerialPortEnabledCheckBox.Checked)
            {
                this.StartAIS();
            }
            else if (this.PortOpened())
            {
                this.PortClose();
            }
        }

        private void Port_DropDown(object sender, EventArgs e)
        {
            // The typed or chosen text survives the refresh, so a device path that GetPortNames
            // does not list stays in the box.
            string text = this.comboBoxPort.Text;
            this.comboBoxPort.Items.Clear();
            this.comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            this.comboBoxPort.Text = text;
        }

        /// <summary>
        /// Once a second: the lost signal test and the message counts. Targets not heard from
        /// for 30 minutes are dropped.
        /// </summary>
        private void Timer_Signal(object sender, EventArgs e)
        {
            // With no open port, the signal test, the count line and target removal all pause.
            if (!this.PortOpened())
            {
                return;
            }
            // Interlocked.Read gives the whole 64-bit value while the reader writes it. For
            // example, with 60 s set, a last sentence 61 s ago makes lost true.
            long silence = DateTime.UtcNow.Ticks - Interlocked.Read(ref this.lastSentenceTicks);
            bool lost = silence > TimeSpan.FromSeconds((double)this.numericLostSignal.Value).Ticks;
            // The status changes only on a transition, not every second.
            if (lost != ClassAIS.bLostSignal)
            {
                ClassAIS.bLostSignal = lost;
                ClassAIS.SetStatus(string.Format("Port {0}: {1}", this.serialPort.PortName, lost ? "no AIS signal" : "receiving"));
            }
            this.labelCount.Text = string.Format("{0} messages, {1} errors, {2} targets", this.messageCount, this.errorCount, ClassAIS.GetVesselCount());
            if (ClassAIS.BEnabled)
            {
                ClassAIS.RemoveOldTargets();
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Close(object sender, EventArgs e)
        {
            // Close runs Form_Closing, which hides the form instead.
            this.Close();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Cancelling keeps the form and its handle alive, and Post needs that handle for the
            // reader's updates.
            this.SaveFormSettings();
            // Closing only hides the form; the port and the reader go on.
            e.Cancel = true;
            this.Hide();
            if (this.Owner != null)
            {
                this.Owner.Activate();
            }
            else
            {
                Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }
        #endregion

        #region Settings
        private void SetPortEnabled(bool enabled)
        {
            // The flag brackets the change so SerialPortEnabled_CheckedChanged returns early.
            this.settingPortEnabled = true;
            this.SerialPortEnabledCheckBox.Checked = enabled;
            this.settingPortEnabled = false;
        }

        private void LoadFormSettings()
        {
            this.formSettings.Reload();
            this.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, this.Size, true);
            this.comboBoxPort.Items.Clear();
            this.comboBoxPort.Items.AddRange(SerialPort.GetPortNames());
            // The saved name is set as text, so it shows even when that port is not present now.
            this.comboBoxPort.Text = this.formSettings.PortName;
            this.comboBoxBaud.SelectedItem = this.formSettings.BaudRate.ToString();
            // A stored rate that is not in the list leaves no selection, so 38400 is chosen and
            // comboBoxBaud.Text stays a number for int.Parse.
            if (this.comboBoxBaud.SelectedIndex < 0)
            {
                this.comboBoxBaud.SelectedItem = "38400";
            }
            // Clamped to the control's 10 to 3600 range, because NumericUpDown rejects a value
            // outside it.
            this.numericLostSignal.Value = Math.Max(this.numericLostSignal.Minimum, Math.Min(this.numericLostSignal.Maximum, this.formSettings.LostSignalSeconds));
            // Set last and without the handler, so loading never opens the port; ShouldStartAIS
            // does that at program start.
            this.SetPortEnabled(this.formSettings.PortEnabled);
        }

        /// <summary>
        /// Clients never save; only the host writes the settings.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            this.WindowState = FormWindowState.Normal;
            this.formSettings.FormLocation = this.Location;
            this.formSettings.PortName = this.comboBoxPort.Text.Trim();
            this.formSettings.BaudRate = int.Parse(this.comboBoxBaud.Text);
            this.formSettings.PortEnabled = this.SerialPortEnabledCheckBox.Checked;
            this.formSettings.LostSignalSeconds = this.numericLostSignal.Value;
            this.formSettings.Save();
        }
        #endregion

        #region Shutdown
        public void FormFinalClose()
        {
            // Saved before the port is closed, so an enabled input opens again at the next start.
            this.SaveFormSettings();
            this.ClosePort();
            // Form_Closing saves once more, cancels the close and hides the form.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Designer
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.labelPort = new Label();
            this.comboBoxPort = new ComboBox();
            this.labelBaud = new Label();
            this.comboBoxBaud = new ComboBox();
            this.SerialPortEnabledCheckBox = new CheckBox();
            this.labelLostSignal = new Label();
            this.numericLostSignal = new NumericUpDown();
            this.labelStatus = new Label();
            this.labelCount = new Label();
            this.buttonClose = new Button();
            this.timerSignal = new System.Windows.Forms.Timer(this.components);
            ((ISupportInitialize)this.numericLostSignal).BeginInit();
            this.SuspendLayout();
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new Point(12, 15);
            this.labelPort.Name = "labelPort";
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = @"&Port";
            this.comboBoxPort.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboBoxPort.Location = new Point(120, 12);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new Size(180, 21);
            this.comboBoxPort.TabIndex = 1;
            this.toolTip.SetToolTip(this.comboBoxPort, "Serial port of the AIS receiver; a device path\r\nsuch as /dev/ttyUSB0 may be typed in.");
            this.comboBoxPort.DropDown += this.Port_DropDown;
            this.labelBaud.AutoSize = true;
            this.labelBaud.Location = new Point(12, 42);
            this.labelBaud.Name = "labelBaud";
            this.labelBaud.TabIndex = 2;
            this.labelBaud.Text = @"&Baud rate";
            this.comboBoxBaud.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxBaud.Items.AddRange(new object[] { "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBoxBaud.Location = new Point(120, 39);
            this.comboBoxBaud.Name = "comboBoxBaud";
            this.comboBoxBaud.Size = new Size(90, 21);
            this.comboBoxBaud.TabIndex = 3;
            this.toolTip.SetToolTip(this.comboBoxBaud, "AIS receivers send at 38400 baud.");
            this.labelLostSignal.AutoSize = true;
            this.labelLostSignal.Location = new Point(12, 69);
            this.labelLostSignal.Name = "labelLostSignal";
            this.labelLostSignal.TabIndex = 4;
            this.labelLostSignal.Text = @"&Lost signal after (s)";
            this.numericLostSignal.Location = new Point(120, 66);
            this.numericLostSignal.Minimum = 10;
            this.numericLostSignal.Maximum = 3600;
            this.numericLostSignal.Value = 60;
            this.numericLostSignal.Name = "numericLostSignal";
            this.numericLostSignal.Size = new Size(90, 20);
            this.numericLostSignal.TabIndex = 5;
            this.toolTip.SetToolTip(this.numericLostSignal, "Seconds without an AIS sentence before\r\nthe AIS signal counts as lost.");
            this.SerialPortEnabledCheckBox.AutoSize = true;
            this.SerialPortEnabledCheckBox.Location = new Point(15, 96);
            this.SerialPortEnabledCheckBox.Name = "SerialPortEnabledCheckBox";
            this.SerialPortEnabledCheckBox.TabIndex = 6;
            this.SerialPortEnabledCheckBox.Text = @"&Enabled: open the port now and at program start";
            this.SerialPortEnabledCheckBox.UseVisualStyleBackColor = true;
            this.SerialPortEnabledCheckBox.CheckedChanged += this.SerialPortEnabled_CheckedChanged;
            this.labelStatus.Location = new Point(12, 124);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(288, 30);
            this.labelStatus.TabIndex = 7;
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new Point(12, 158);
            this.labelCount.Name = "labelCount";
            this.labelCount.TabIndex = 8;
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(249, 182);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new Size(51, 23);
            this.buttonClose.TabIndex = 9;
            this.buttonClose.Text = @"Close";
            this.toolTip.SetToolTip(this.buttonClose, "Close the form");
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += this.Form_Close;
            this.timerSignal.Enabled = true;
            this.timerSignal.Interval = 1000;
            this.timerSignal.Tick += this.Timer_Signal;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(312, 217);
            this.Controls.Add(this.labelPort);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.labelBaud);
            this.Controls.Add(this.comboBoxBaud);
            this.Controls.Add(this.labelLostSignal);
            this.Controls.Add(this.numericLostSignal);
            this.Controls.Add(this.SerialPortEnabledCheckBox);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.labelCount);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAIS";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = @"AIS Port Settings";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += this.Form_Closing;
            this.HelpRequested += this.Help_Requested;
            ((ISupportInitialize)this.numericLostSignal).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region Private
        private SerialPort serialPort = null;
        private Thread readThread = null;
        /// <summary>
        /// volatile because the UI thread and Post write it while the reader loop reads it, so a
        /// stop is seen without a lock.
        /// </summary>
        private volatile bool reading = false;
        /// <summary>
        /// Parts of multi-part messages by sequence id and channel; used by the reader thread only.
        /// </summary>
        private readonly Dictionary<string, string[]> parts = new Dictionary<string, string[]>();
        /// <summary>
        /// Ticks of the last valid AIS sentence. The reader writes it and the timer reads it,
        /// always through Interlocked, so the 64-bit value is never read half-written.
        /// </summary>
        private long lastSentenceTicks = DateTime.UtcNow.Ticks;
        /// <summary>
        /// Both counters are raised with Interlocked.Increment on the reader and read by the timer
        /// for the count line.
        /// </summary>
        private int messageCount = 0;
        private int errorCount = 0;
        /// <summary>
        /// Guard that keeps the check box handler from acting on code-made changes.
        /// </summary>
        private bool settingPortEnabled = false;
        protected Settings formSettings = new Settings();

        private IContainer components;
        private ToolTip toolTip;
        private Label labelPort;
        private ComboBox comboBoxPort;
        private Label labelBaud;
        private ComboBox comboBoxBaud;
        public CheckBox SerialPortEnabledCheckBox;
        private Label labelLostSignal;
        private NumericUpDown numericLostSignal;
        private Label labelStatus;
        private Label labelCount;
        private Button buttonClose;
        private System.Windows.Forms.Timer timerSignal;
        #endregion

        #region Settings class
        /// <summary>
        /// User settings, for external use.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue(@"-1, -1")]
            public Point FormLocation
            {
                get { return ((Point)this["FormLocation"]); }
                set { this["FormLocation"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("")]
            public string PortName
            {
                get { return ((string)this["PortName"]); }
                set { this["PortName"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("38400")]
            public int BaudRate
            {
                get { return ((int)this["BaudRate"]); }
                set { this["BaudRate"] = (value); }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool PortEnabled
            {
                get { return ((bool)this["PortEnabled"]); }
                set { this["PortEnabled"] = (value); }
            }

            /// <summary>
            /// decimal to match NumericUpDown.Value, into which it is loaded after clamping.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("60")]
            public decimal LostSignalSeconds
            {
                get { return ((decimal)this["LostSignalSeconds"]); }
                set { this["LostSignalSeconds"] = (value); }
            }
        }
        #endregion
    }
}

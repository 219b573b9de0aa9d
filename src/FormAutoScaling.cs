/*
 * A Windows Forms dialog that holds a preferred plot zoom level for each of eleven situations. The
 * dialog keeps the choices in a nested Settings object and copies them into public int fields. On
 * construction, LoadFormSettings pushes each stored string into its combo box, and each combo's
 * SelectedIndexChanged handler parses the choice into the matching field. On a client, a change is
 * saved at once; on the host, settings are saved only by FormFinalClose. Each "T" button sends its
 * combo's number to the main form's SetPlotScale. A user close only hides the form, while
 * FormFinalClose really closes it.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// A form that allows the user to pre select map zoom for certain situations
    /// </summary>
    public class FormAutoScaling : Form
    {
        /// <summary>
        /// Parsed copies of the combo selections, one per situation. Each stays 0 until its combo
        /// handler first parses a value, and keeps its last good value when parsing fails.
        /// </summary>
        public int scaleAnchorage;
        public int scaleFollowing;
        public int scaleWaypoint;
        public int scaleVessel;
        public int scaleAlarm;
        public int scaleOverview;
        public int scaleGeneral;
        public int scaleCoastline;
        public int scaleApproach;
        public int scaleHarbour;
        public int scaleBerthing;
        private System.ComponentModel.IContainer components;
        private Label labelVessel;
        private ComboBox comboBoxVessel;
        private ToolTip toolTip;
        private Button buttonClose;
        private Label label9;
        private ComboBox comboBoxAnchorage;
        private Label labelWaypoint;
        private ComboBox comboBoxWaypoint;
        private Label label4;
        private Label labelGeneral;
        private ComboBox comboBoxGeneral;
        private Label labelFollowing;
        private ComboBox comboBoxFollowing;
        private Label labelHarbour;
        private ComboBox comboBoxHarbour;
        private Label labelAlarm;
        private ComboBox comboBoxAlarm;
        private Label labelOverview;
        private ComboBox comboBoxOverview;
        private Label labelCoastline;
        private ComboBox comboBoxCoastline;
        private Label labelApproach;
        private ComboBox comboBoxApproach;
        private Label labelBerthing;
        private ComboBox comboBoxBerthing;
        private Button buttonAlarm;
        private Button buttonAnchorage;
        private Button buttonWaypoint;
        private Button buttonFollowing;
        private Button buttonVessel;
        private Button buttonOverview;
        private Button buttonGeneral;
        private Button buttonCoastline;
        private Button buttonApproach;
        private Button buttonHarbour;
        private Button buttonBerthing;

        /// <summary>
        /// One settings object per form instance: LoadFormSettings reads it into the combos, the
        /// combo handlers write the chosen strings back into it, and SaveFormSettings or a
        /// client-side handler persists it.
        /// </summary>
        protected Settings formSettings = new Settings();

        // Set by FormFinalClose so that the form is really closed rather than hidden
        private bool finalClose;

        /// <summary>
        /// Construction order matters: the combos must exist and be filled with items before
        /// LoadFormSettings selects stored values in them.
        /// </summary>
        public FormAutoScaling()
        {
            InitializeComponent();
            
            // ClassForms.formMarinePlotter must already exist here. LoadFormSettings fires the
            // combo handlers, which call its ThisIsClient. Form_Closing later uses Owner to bring
            // that window back to the front.
            Owner = ClassForms.formMarinePlotter;
            
            LoadFormSettings();
        }

        /// <summary>
        /// Might need to convert settings from older version to newer version on program upgrade, call here
        /// </summary>
        public void FormSettingsUpgrade()
        {
            // Only the host converts and writes the stored settings. Every instance, host or
            // client, then reloads them and refreshes its combos.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();     // if client, this will load what host saved to formSettings
        }

        /// <summary>
        /// The combobox to set 'Alarm' plot scale is changed
        /// </summary>
        private void ComboBox_Alarm(object sender, EventArgs e)
        {
            // Returns without changing scaleAlarm or the stored setting when no item is selected.
            if (comboBoxAlarm.SelectedItem == null)
            {
                return;
            }

            // The cast holds because every item added to this combo in InitializeComponent is a
            // string.
            string str = (string) comboBoxAlarm.SelectedItem;

            try
            {
                // Each item is a plain digit string, so "14" becomes 14. The catch covers a value
                // that Convert.ToInt32 rejects as badly formatted or too large for an int; in that
                // case both the field and the stored string stay unchanged.
                scaleAlarm = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Alarm' scale");
                return;
            }

            // The string form is stored, not the int, so that LoadFormSettings can match it to a
            // combo item on the next load.
            formSettings.ScaleAlarm = str;

            // On the host, nothing is written here; the change reaches disk only when
            // FormFinalClose calls SaveFormSettings. On a client, this line also runs for each
            // combo that LoadFormSettings changes.
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }

        /// <summary>
        /// The combobox to set 'Overview' plot scale is changed
        /// </summary>
        private void ComboBox_Overview(object sender, EventArgs e)
        {
            // Same pattern as ComboBox_Alarm, for the Overview combo, whose items are "0" to "4".
            if (comboBoxOverview.SelectedItem == null)
            {
                return;
            }

            string str = (string) comboBoxOverview.SelectedItem;

            try
            {
                scaleOverview = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Overview' scale");
                return;
            }

            formSettings.ScaleOverview = str;

            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }

        /// <summary>
        /// The combobox to set 'General' plot scale is changed
        /// </summary>
        private void ComboBox_General(object sender, EventArgs e)
        {
            // Same pattern as ComboBox_Alarm, for the General combo, whose items are "5" to "8".
            if (comboBoxGeneral.SelectedItem == null)
            {
                return;
            }

            string str = (string) comboBoxGeneral.SelectedItem;

            try
            {
                scaleGeneral = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'General' scale");
                return;
            }

            formSettings.ScaleGeneral = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }

        /// <summary>
        /// Same null check, parse, store and client-save sequence as the other combo handlers; this
        /// combo offers "9", "10" and "11".
        /// </summary>
        private void ComboBox_Coastline(object sender, EventArgs e)
        {
            if (comboBoxCoastline.SelectedItem == null)
                return;

            string str = (string) comboBoxCoastline.SelectedItem;

            try
            {
                scaleCoastline = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Coastline' scale");
                return;
            }

            formSettings.ScaleCoastline = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// Same sequence for the Approach combo, whose items are "12", "13" and "14".
        /// </summary>
        private void ComboBox_Approach(object sender, EventArgs e)
        {
            if (comboBoxApproach.SelectedItem == null)
                return;
            string str = (string) comboBoxApproach.SelectedItem;

            try
            {
                scaleApproach = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Approach' scale");
                return;
            }

            formSettings.ScaleApproach = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// Same sequence for the Harbour combo, whose items are "15", "16" and "17".
        /// </summary>
        private void ComboBox_Harbour(object sender, EventArgs e)
        {
            if (comboBoxHarbour.SelectedItem == null)
                return;
            string str = (string) comboBoxHarbour.SelectedItem;

            try
            {
                scaleHarbour = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Harbour' scale");
                return;
            }

            formSettings.ScaleHarbour = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// Same sequence for the Berthing combo, whose items are "18", "19" and "20".
        /// </summary>
        private void ComboBox_Berthing(object sender, EventArgs e)
        {
            if (comboBoxBerthing.SelectedItem == null)
                return;
            string str = (string) comboBoxBerthing.SelectedItem;

            try
            {
                scaleBerthing = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Berthing' scale");
                return;
            }

            formSettings.ScaleBerthing = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// Same sequence for the Anchorage combo, which offers the full range "20" down to "0".
        /// </summary>
        private void ComboBox_Anchorage(object sender, EventArgs e)
        {
            if (comboBoxAnchorage.SelectedItem == null)
                return;
            string str = (string) comboBoxAnchorage.SelectedItem;

            try
            {
                scaleAnchorage = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Anchorage' scale");
                return;
            }

            formSettings.ScaleAnchorage = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }

        /// <summary>
        /// The combobox to set 'Following' plot scale is changed
        /// </summary>
        private void ComboBox_Following(object sender, EventArgs e)
        {
            // Same pattern as ComboBox_Alarm for the Following combo, which offers "20" down to
            // "0".
            if (comboBoxFollowing.SelectedItem == null)
            {
                return;
            }

            string str = (string) comboBoxFollowing.SelectedItem;

            try
            {
                scaleFollowing = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Following' scale");
                return;
            }

            formSettings.ScaleFollowing = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// The combobox to set 'Waypoint' plot scale is changed
        /// </summary>
        private void ComboBox_Waypoint(object sender, EventArgs e)
        {
            // Same pattern as ComboBox_Alarm for the Waypoint combo, which offers "20" down to
            // "0".
            if (comboBoxWaypoint.SelectedItem == null)
            {
                return;
            }

            string str = (string) comboBoxWaypoint.SelectedItem;

            try
            {
                scaleWaypoint = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Waypoint scale' scale");
                return;
            }

            formSettings.ScaleWaypoint = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// The combobox to set 'Vessel' plot scale is changed
        /// </summary>
        private void ComboBox_Vessel(object sender, EventArgs e)
        {
            // Same pattern as ComboBox_Alarm for the Vessel combo, which offers "20" down to "0".
            if (comboBoxVessel.SelectedItem == null)
            {
                return;
            }

            string str = (string) comboBoxVessel.SelectedItem;

            try
            {
                scaleVessel = Convert.ToInt32(str);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message, "Could not change the 'Vessel' scale");
                return;
            }

            formSettings.ScaleVessel = str;
            if (ClassForms.formMarinePlotter.ThisIsClient())
                formSettings.Save();       // client settings are changed from host
        }


        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Alarm(object sender, EventArgs e)
        {
            // This only previews the scale on the main plot. It changes neither scaleAlarm nor the
            // stored settings. Because the combo is a drop-down list, Text is the selected item's
            // text, or empty when nothing is selected.
            SetPlotScale(comboBoxAlarm.Text);
        }


        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Anchorage(object sender, EventArgs e)
        {
            // A preview only, like Test_Alarm; neither the field nor the stored settings change.
            SetPlotScale(comboBoxAnchorage.Text);
        }

        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Waypoint(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxWaypoint.Text);
        }

        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Following(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxFollowing.Text);
        }

        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Vessel(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxVessel.Text);
        }

        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_Overview(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxOverview.Text);
        }

        /// <summary>
        /// Button is clicked to set plotscale as shown in combobox
        /// </summary>
        private void Test_General(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxGeneral.Text);
        }

        /// <summary>
        /// A preview only, like Test_Alarm, using the Coastline combo's current text.
        /// </summary>
        private void Test_Coastline(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxCoastline.Text);
        }

        private void Test_Approach(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxApproach.Text);
        }

        private void Test_Harbour(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxHarbour.Text);
        }

        private void Test_Berthing(object sender, EventArgs e)
        {
            SetPlotScale(comboBoxBerthing.Text);
        }

        /// <summary>
        /// See if value is a valid plotscale. if it is, then center the plot at that plotscale. If not, show a messagebox
        /// </summary>
        private void SetPlotScale(string value)
        {
            // The scale is parsed from the combo text rather than taken from the int fields, so
            // the preview always matches what the combo shows.
            int scale;

            try
            {
                // "18" becomes 18. An empty Text, seen when no item is selected, throws
                // FormatException, and that message is shown instead of changing the plot.
                scale = Convert.ToInt32(value);
            }
            catch (Exception err)
            {
                // The message box is owned by this dialog, so it appears over it rather than over
                // the main form.
                MessageBox.Show(this, err.Message, "Could not process scale.");
                return;
            }

            // The main plot is changed directly; no scale field or setting in this form is
            // touched.
            ClassForms.formMarinePlotter.SetPlotScale(scale, true);
        }

        /// <summary>
        /// Raised by F1, since HelpRequested is wired to this handler in InitializeComponent;
        /// ClassHelp receives this form as the owner of the help display.
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }


        // Load saved check and combobox settings
        private void LoadFormSettings()
        {
            // some settings must be loaded IMMEDIATELY because they are used elsewhere in window

            formSettings.Reload();

            // alarm scale
            comboBoxAlarm.SelectedItem = formSettings.ScaleAlarm;

            // anchorage scale
            comboBoxAnchorage.SelectedItem = formSettings.ScaleAnchorage;

            // following scale
            comboBoxFollowing.SelectedItem = formSettings.ScaleFollowing;

            // waypoint scale
            comboBoxWaypoint.SelectedItem = formSettings.ScaleWaypoint;

            // vessel scale
            comboBoxVessel.SelectedItem = formSettings.ScaleVessel;

            // overview
            comboBoxOverview.SelectedItem = formSettings.ScaleOverview;

            // general
            comboBoxGeneral.SelectedItem = formSettings.ScaleGeneral;

            // coastline
            comboBoxCoastline.SelectedItem = formSettings.ScaleCoastline;

            // approach
            comboBoxApproach.SelectedItem = formSettings.ScaleApproach;

            // harbour
            comboBoxHarbour.SelectedItem = formSettings.ScaleHarbour;

            // berthing
            comboBoxBerthing.SelectedItem = formSettings.ScaleBerthing;
        }


        /// <summary>
        /// Clients never write here; their values are saved one by one in the combo handlers. Only
        /// the host persists the whole settings object, on final close.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
                return;
            // The window state is set back to Normal before the settings are written.
            WindowState = FormWindowState.Normal;
            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A user close only hides the form, so the same instance, with its loaded settings, is reused
        /// the next time it is shown.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // The help display tied to this form is closed on every close attempt, including the
            // ones that end by only hiding the form.
            ClassHelp.Close(this, "");
            // Only a user close that does not come from FormFinalClose is turned into a hide. Any
            // other close reason, such as the owner closing or the application exiting, is allowed
            // to proceed.
            if (finalClose || e.CloseReason != CloseReason.UserClosing)
                return;
            // Do not destroy form, just hide from view for future fast showing
            e.Cancel = true;
            // Hiding keeps the control state and the int fields, so showing the form again needs
            // no reload.
            Hide();

            // Bring the previously active window back to the front
            if (Owner != null)
            {
                // Owner is set in the constructor from ClassForms.formMarinePlotter, so it is null
                // only if that form did not exist when this one was built.
                Owner.Activate();
            }
            else
            {
                Console.WriteLine(Name+".Form_Closing: Owner == null, cannot activate!");
            }
        }

        /// <summary>
        /// Wired to the Close button, which is also the CancelButton, so Escape ends up here too;
        /// the resulting user close is turned into a hide by Form_Closing.
        /// </summary>
        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// end this form and save its settings, Called from FormMarinePlotter
        /// </summary>
        public void FormFinalClose()
        {
            // Settings are saved before finalClose is set, so they are written before the form
            // actually closes.
            SaveFormSettings();
            // Without this flag, Form_Closing would see a user-style close and cancel it, leaving
            // the form hidden instead of closed.
            finalClose = true;
            Close();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the container that holds the tooltip is disposed here; the base class disposes
            // the controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            Padding = new Padding(2, 2, 2, 2);
            components = new System.ComponentModel.Container();
            labelVessel = new Label();
            comboBoxVessel = new ComboBox();
            toolTip = new ToolTip(components);
            buttonClose = new Button();
            comboBoxAnchorage = new ComboBox();
            comboBoxWaypoint = new ComboBox();
            comboBoxGeneral = new ComboBox();
            comboBoxFollowing = new ComboBox();
            comboBoxHarbour = new ComboBox();
            comboBoxAlarm = new ComboBox();
            comboBoxOverview = new ComboBox();
            comboBoxCoastline = new ComboBox();
            comboBoxApproach = new ComboBox();
            comboBoxBerthing = new ComboBox();
            buttonAlarm = new Button();
            buttonAnchorage = new Button();
            buttonWaypoint = new Button();
            buttonFollowing = new Button();
            buttonVessel = new Button();
            buttonOverview = new Button();
            buttonGeneral = new Button();
            buttonCoastline = new Button();
            buttonApproach = new Button();
            buttonHarbour = new Button();
            buttonBerthing = new Button();
            label9 = new Label();
            labelWaypoint = new Label();
            label4 = new Label();
            labelGeneral = new Label();
            labelFollowing = new Label();
            labelHarbour = new Label();
            labelAlarm = new Label();
            labelOverview = new Label();
            labelCoastline = new Label();
            labelApproach = new Label();
            labelBerthing = new Label();
            SuspendLayout();
            // 
            // labelVessel
            // 
            labelVessel.AutoSize = true;
            labelVessel.Location = new System.Drawing.Point(42, 179);
            labelVessel.Name = "labelVessel";
            labelVessel.Size = new System.Drawing.Size(38, 13);
            labelVessel.TabIndex = 14;
            labelVessel.Text = "&Vessel";
            // 
            // comboBoxVessel
            // 
            comboBoxVessel.DisplayMember = "16";
            comboBoxVessel.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxVessel.FormattingEnabled = true;
            comboBoxVessel.Items.AddRange(new object[] { "20", "19", "18", "17", "16", "15", "14", "13", "12", "11", "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" });
            comboBoxVessel.Location = new System.Drawing.Point(85, 176);
            comboBoxVessel.Name = "comboBoxVessel";
            comboBoxVessel.Size = new System.Drawing.Size(53, 21);
            comboBoxVessel.TabIndex = 15;
            toolTip.SetToolTip(comboBoxVessel, "Display the vessel \r\ncentered at this scale.");
            comboBoxVessel.ValueMember = "16";
            comboBoxVessel.SelectedIndexChanged += ComboBox_Vessel;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new System.Drawing.Point(306, 3);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(53, 23);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the dialog");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            // 
            // comboBoxAnchorage
            // 
            comboBoxAnchorage.DisplayMember = "18";
            comboBoxAnchorage.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAnchorage.FormattingEnabled = true;
            comboBoxAnchorage.Items.AddRange(new object[] { "20", "19", "18", "17", "16", "15", "14", "13", "12", "11", "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" });
            comboBoxAnchorage.Location = new System.Drawing.Point(85, 95);
            comboBoxAnchorage.Name = "comboBoxAnchorage";
            comboBoxAnchorage.Size = new System.Drawing.Size(53, 21);
            comboBoxAnchorage.TabIndex = 6;
            toolTip.SetToolTip(comboBoxAnchorage, "Display Anchorage \r\ncentered at this scale.");
            comboBoxAnchorage.ValueMember = "18";
            comboBoxAnchorage.SelectedIndexChanged += ComboBox_Anchorage;
            // 
            // comboBoxWaypoint
            // 
            comboBoxWaypoint.DisplayMember = "15";
            comboBoxWaypoint.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxWaypoint.FormattingEnabled = true;
            comboBoxWaypoint.Items.AddRange(new object[] { "20", "19", "18", "17", "16", "15", "14", "13", "12", "11", "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" });
            comboBoxWaypoint.Location = new System.Drawing.Point(85, 122);
            comboBoxWaypoint.Name = "comboBoxWaypoint";
            comboBoxWaypoint.Size = new System.Drawing.Size(53, 21);
            comboBoxWaypoint.TabIndex = 9;
            toolTip.SetToolTip(comboBoxWaypoint, "Display the waypoint \r\nfrom waypoint editor \r\ncentered at this scale.");
            comboBoxWaypoint.ValueMember = "15";
            comboBoxWaypoint.SelectedIndexChanged += ComboBox_Waypoint;
            // 
            // comboBoxGeneral
            // 
            comboBoxGeneral.DisplayMember = "5";
            comboBoxGeneral.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxGeneral.FormattingEnabled = true;
            comboBoxGeneral.Items.AddRange(new object[] { "5", "6", "7", "8" });
            comboBoxGeneral.Location = new System.Drawing.Point(263, 68);
            comboBoxGeneral.Name = "comboBoxGeneral";
            comboBoxGeneral.Size = new System.Drawing.Size(53, 21);
            comboBoxGeneral.TabIndex = 21;
            toolTip.SetToolTip(comboBoxGeneral, "Display the plot at this \r\npreset general scale.");
            comboBoxGeneral.ValueMember = "5";
            comboBoxGeneral.SelectedIndexChanged += ComboBox_General;
            // 
            // comboBoxFollowing
            // 
            comboBoxFollowing.DisplayMember = "16";
            comboBoxFollowing.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFollowing.FormattingEnabled = true;
            comboBoxFollowing.Items.AddRange(new object[] { "20", "19", "18", "17", "16", "15", "14", "13", "12", "11", "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" });
            comboBoxFollowing.Location = new System.Drawing.Point(85, 149);
            comboBoxFollowing.Name = "comboBoxFollowing";
            comboBoxFollowing.Size = new System.Drawing.Size(53, 21);
            comboBoxFollowing.TabIndex = 12;
            toolTip.SetToolTip(comboBoxFollowing, "Display the vessel at this  \r\npreset scale when the  \r\nplot follows the vessel.");
            comboBoxFollowing.ValueMember = "16";
            comboBoxFollowing.SelectedIndexChanged += ComboBox_Following;
            // 
            // comboBoxHarbour
            // 
            comboBoxHarbour.DisplayMember = "16";
            comboBoxHarbour.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxHarbour.FormattingEnabled = true;
            comboBoxHarbour.Items.AddRange(new object[] { "15", "16", "17" });
            comboBoxHarbour.Location = new System.Drawing.Point(263, 149);
            comboBoxHarbour.Name = "comboBoxHarbour";
            comboBoxHarbour.Size = new System.Drawing.Size(53, 21);
            comboBoxHarbour.TabIndex = 30;
            toolTip.SetToolTip(comboBoxHarbour, "Display the plot at this  \r\npreset harbour scale.");
            comboBoxHarbour.ValueMember = "16";
            comboBoxHarbour.SelectedIndexChanged += ComboBox_Harbour;
            // 
            // comboBoxAlarm
            // 
            comboBoxAlarm.DisplayMember = "14";
            comboBoxAlarm.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxAlarm.FormattingEnabled = true;
            comboBoxAlarm.Items.AddRange(new object[] { "20", "19", "18", "17", "16", "15", "14", "13", "12", "11", "10", "9", "8", "7", "6", "5", "4", "3", "2", "1", "0" });
            comboBoxAlarm.Location = new System.Drawing.Point(85, 68);
            comboBoxAlarm.Name = "comboBoxAlarm";
            comboBoxAlarm.Size = new System.Drawing.Size(53, 21);
            comboBoxAlarm.TabIndex = 3;
            toolTip.SetToolTip(comboBoxAlarm, "Display the current alarm \r\ncentered at this scale.");
            comboBoxAlarm.ValueMember = "14";
            comboBoxAlarm.SelectedIndexChanged += ComboBox_Alarm;
            // 
            // comboBoxOverview
            // 
            comboBoxOverview.DisplayMember = "1";
            comboBoxOverview.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxOverview.FormattingEnabled = true;
            comboBoxOverview.Items.AddRange(new object[] { "0", "1", "2", "3", "4" });
            comboBoxOverview.Location = new System.Drawing.Point(263, 41);
            comboBoxOverview.Name = "comboBoxOverview";
            comboBoxOverview.Size = new System.Drawing.Size(53, 21);
            comboBoxOverview.TabIndex = 18;
            toolTip.SetToolTip(comboBoxOverview, "Display the plot at this \r\npreset overview scale.");
            comboBoxOverview.ValueMember = "1";
            comboBoxOverview.SelectedIndexChanged += ComboBox_Overview;
            // 
            // comboBoxCoastline
            // 
            comboBoxCoastline.DisplayMember = "10";
            comboBoxCoastline.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCoastline.FormattingEnabled = true;
            comboBoxCoastline.Items.AddRange(new object[] { "9", "10", "11" });
            comboBoxCoastline.Location = new System.Drawing.Point(263, 95);
            comboBoxCoastline.Name = "comboBoxCoastline";
            comboBoxCoastline.Size = new System.Drawing.Size(53, 21);
            comboBoxCoastline.TabIndex = 24;
            toolTip.SetToolTip(comboBoxCoastline, "Display the plot at this \r\npreset coastline scale.");
            comboBoxCoastline.ValueMember = "10";
            comboBoxCoastline.SelectedIndexChanged += ComboBox_Coastline;
            // 
            // comboBoxApproach
            // 
            comboBoxApproach.DisplayMember = "13";
            comboBoxApproach.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxApproach.FormattingEnabled = true;
            comboBoxApproach.Items.AddRange(new object[] { "12", "13", "14" });
            comboBoxApproach.Location = new System.Drawing.Point(263, 122);
            comboBoxApproach.Name = "comboBoxApproach";
            comboBoxApproach.Size = new System.Drawing.Size(53, 21);
            comboBoxApproach.TabIndex = 27;
            toolTip.SetToolTip(comboBoxApproach, "Display the plot at this \r\npreset approach scale.");
            comboBoxApproach.ValueMember = "13";
            comboBoxApproach.SelectedIndexChanged += ComboBox_Approach;
            // 
            // comboBoxBerthing
            // 
            comboBoxBerthing.DisplayMember = "19";
            comboBoxBerthing.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxBerthing.FormattingEnabled = true;
            comboBoxBerthing.Items.AddRange(new object[] { "18", "19", "20" });
            comboBoxBerthing.Location = new System.Drawing.Point(263, 176);
            comboBoxBerthing.Name = "comboBoxBerthing";
            comboBoxBerthing.Size = new System.Drawing.Size(53, 21);
            comboBoxBerthing.TabIndex = 33;
            toolTip.SetToolTip(comboBoxBerthing, "Display the plot at this \r\npreset berthing scale.");
            comboBoxBerthing.ValueMember = "19";
            comboBoxBerthing.SelectedIndexChanged += ComboBox_Berthing;
            // 
            // buttonAlarm
            // 
            buttonAlarm.Location = new System.Drawing.Point(144, 67);
            buttonAlarm.Name = "buttonAlarm";
            buttonAlarm.Size = new System.Drawing.Size(23, 22);
            buttonAlarm.TabIndex = 4;
            buttonAlarm.Text = "T";
            toolTip.SetToolTip(buttonAlarm, "Test draw plot \r\nat this scale.");
            buttonAlarm.UseVisualStyleBackColor = true;
            buttonAlarm.Click += Test_Alarm;
            // 
            // buttonAnchorage
            // 
            buttonAnchorage.Location = new System.Drawing.Point(144, 95);
            buttonAnchorage.Name = "buttonAnchorage";
            buttonAnchorage.Size = new System.Drawing.Size(23, 22);
            buttonAnchorage.TabIndex = 7;
            buttonAnchorage.Text = "T";
            toolTip.SetToolTip(buttonAnchorage, "Test draw plot \r\nat this scale.");
            buttonAnchorage.UseVisualStyleBackColor = true;
            buttonAnchorage.Click += Test_Anchorage;
            // 
            // buttonWaypoint
            // 
            buttonWaypoint.Location = new System.Drawing.Point(144, 122);
            buttonWaypoint.Name = "buttonWaypoint";
            buttonWaypoint.Size = new System.Drawing.Size(23, 22);
            buttonWaypoint.TabIndex = 10;
            buttonWaypoint.Text = "T";
            toolTip.SetToolTip(buttonWaypoint, "Test draw plot \r\nat this scale.");
            buttonWaypoint.UseVisualStyleBackColor = true;
            buttonWaypoint.Click += Test_Waypoint;
            // 
            // buttonFollowing
            // 
            buttonFollowing.Location = new System.Drawing.Point(144, 149);
            buttonFollowing.Name = "buttonFollowing";
            buttonFollowing.Size = new System.Drawing.Size(23, 22);
            buttonFollowing.TabIndex = 13;
            buttonFollowing.Text = "T";
            toolTip.SetToolTip(buttonFollowing, "Test draw plot \r\nat this scale.");
            buttonFollowing.UseVisualStyleBackColor = true;
            buttonFollowing.Click += Test_Following;
            // 
            // buttonVessel
            // 
            buttonVessel.Location = new System.Drawing.Point(144, 176);
            buttonVessel.Name = "buttonVessel";
            buttonVessel.Size = new System.Drawing.Size(23, 22);
            buttonVessel.TabIndex = 16;
            buttonVessel.Text = "T";
            toolTip.SetToolTip(buttonVessel, "Test draw plot \r\nat this scale.");
            buttonVessel.UseVisualStyleBackColor = true;
            buttonVessel.Click += Test_Vessel;
            // 
            // buttonOverview
            // 
            buttonOverview.Location = new System.Drawing.Point(321, 41);
            buttonOverview.Name = "buttonOverview";
            buttonOverview.Size = new System.Drawing.Size(23, 22);
            buttonOverview.TabIndex = 19;
            buttonOverview.Text = "T";
            toolTip.SetToolTip(buttonOverview, "Test draw plot \r\nat this scale.");
            buttonOverview.UseVisualStyleBackColor = true;
            buttonOverview.Click += Test_Overview;
            // 
            // buttonGeneral
            // 
            buttonGeneral.Location = new System.Drawing.Point(322, 68);
            buttonGeneral.Name = "buttonGeneral";
            buttonGeneral.Size = new System.Drawing.Size(23, 22);
            buttonGeneral.TabIndex = 22;
            buttonGeneral.Text = "T";
            toolTip.SetToolTip(buttonGeneral, "Test draw plot \r\nat this scale.");
            buttonGeneral.UseVisualStyleBackColor = true;
            buttonGeneral.Click += Test_General;
            // 
            // buttonCoastline
            // 
            buttonCoastline.Location = new System.Drawing.Point(322, 95);
            buttonCoastline.Name = "buttonCoastline";
            buttonCoastline.Size = new System.Drawing.Size(23, 22);
            buttonCoastline.TabIndex = 25;
            buttonCoastline.Text = "T";
            toolTip.SetToolTip(buttonCoastline, "Test draw plot \r\nat this scale.");
            buttonCoastline.UseVisualStyleBackColor = true;
            buttonCoastline.Click += Test_Coastline;
            // 
            // buttonApproach
            // 
            buttonApproach.Location = new System.Drawing.Point(321, 122);
            buttonApproach.Name = "buttonApproach";
            buttonApproach.Size = new System.Drawing.Size(23, 22);
            buttonApproach.TabIndex = 28;
            buttonApproach.Text = "T";
            toolTip.SetToolTip(buttonApproach, "Test draw plot \r\nat this scale.");
            buttonApproach.UseVisualStyleBackColor = true;
            buttonApproach.Click += Test_Approach;
            // 
            // buttonHarbour
            // 
            buttonHarbour.Location = new System.Drawing.Point(322, 149);
            buttonHarbour.Name = "buttonHarbour";
            buttonHarbour.Size = new System.Drawing.Size(23, 22);
            buttonHarbour.TabIndex = 31;
            buttonHarbour.Text = "T";
            toolTip.SetToolTip(buttonHarbour, "Test draw plot \r\nat this scale.");
            buttonHarbour.UseVisualStyleBackColor = true;
            buttonHarbour.Click += Test_Harbour;
            // 
            // buttonBerthing
            // 
            buttonBerthing.Location = new System.Drawing.Point(322, 176);
            buttonBerthing.Name = "buttonBerthing";
            buttonBerthing.Size = new System.Drawing.Size(23, 22);
            buttonBerthing.TabIndex = 34;
            buttonBerthing.Text = "T";
            toolTip.SetToolTip(buttonBerthing, "Test draw plot \r\nat this scale.");
            buttonBerthing.UseVisualStyleBackColor = true;
            buttonBerthing.Click += Test_Berthing;
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(22, 98);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(59, 13);
            label9.TabIndex = 5;
            label9.Text = "&Anchorage";
            // 
            // labelWaypoint
            // 
            labelWaypoint.AutoSize = true;
            labelWaypoint.Location = new System.Drawing.Point(28, 126);
            labelWaypoint.Name = "labelWaypoint";
            labelWaypoint.Size = new System.Drawing.Size(52, 13);
            labelWaypoint.TabIndex = 8;
            labelWaypoint.Text = "&Waypoint";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 44);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(121, 13);
            label4.TabIndex = 1;
            label4.Text = "Preferred plot scales for:";
            // 
            // labelGeneral
            // 
            labelGeneral.AutoSize = true;
            labelGeneral.Location = new System.Drawing.Point(195, 71);
            labelGeneral.Name = "labelGeneral";
            labelGeneral.Size = new System.Drawing.Size(53, 13);
            labelGeneral.TabIndex = 20;
            labelGeneral.Text = "&2 General";
            // 
            // labelFollowing
            // 
            labelFollowing.AutoSize = true;
            labelFollowing.Location = new System.Drawing.Point(29, 152);
            labelFollowing.Name = "labelFollowing";
            labelFollowing.Size = new System.Drawing.Size(51, 13);
            labelFollowing.TabIndex = 11;
            labelFollowing.Text = "&Following";
            // 
            // labelHarbour
            // 
            labelHarbour.AutoSize = true;
            labelHarbour.Location = new System.Drawing.Point(195, 152);
            labelHarbour.Name = "labelHarbour";
            labelHarbour.Size = new System.Drawing.Size(54, 13);
            labelHarbour.TabIndex = 29;
            labelHarbour.Text = "&5 Harbour";
            // 
            // labelAlarm
            // 
            labelAlarm.AutoSize = true;
            labelAlarm.Location = new System.Drawing.Point(12, 71);
            labelAlarm.Name = "labelAlarm";
            labelAlarm.Size = new System.Drawing.Size(69, 13);
            labelAlarm.TabIndex = 2;
            labelAlarm.Text = "&Current alarm";
            // 
            // labelOverview
            // 
            labelOverview.AutoSize = true;
            labelOverview.Location = new System.Drawing.Point(195, 44);
            labelOverview.Name = "labelOverview";
            labelOverview.Size = new System.Drawing.Size(61, 13);
            labelOverview.TabIndex = 17;
            labelOverview.Text = "&1 Overview";
            // 
            // labelCoastline
            // 
            labelCoastline.AutoSize = true;
            labelCoastline.Location = new System.Drawing.Point(195, 98);
            labelCoastline.Name = "labelCoastline";
            labelCoastline.Size = new System.Drawing.Size(59, 13);
            labelCoastline.TabIndex = 23;
            labelCoastline.Text = "&3 Coastline";
            // 
            // labelApproach
            // 
            labelApproach.AutoSize = true;
            labelApproach.Location = new System.Drawing.Point(195, 125);
            labelApproach.Name = "labelApproach";
            labelApproach.Size = new System.Drawing.Size(62, 13);
            labelApproach.TabIndex = 26;
            labelApproach.Text = "&4 Approach";
            // 
            // labelBerthing
            // 
            labelBerthing.AutoSize = true;
            labelBerthing.Location = new System.Drawing.Point(195, 179);
            labelBerthing.Name = "labelBerthing";
            labelBerthing.Size = new System.Drawing.Size(55, 13);
            labelBerthing.TabIndex = 32;
            labelBerthing.Text = "&6 Berthing";
            // 
            // FormAutoScaling
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            CancelButton = buttonClose;
            ClientSize = new System.Drawing.Size(359, 217);
            Controls.Add(buttonBerthing);
            Controls.Add(buttonHarbour);
            Controls.Add(buttonApproach);
            Controls.Add(buttonCoastline);
            Controls.Add(buttonGeneral);
            Controls.Add(buttonOverview);
            Controls.Add(buttonVessel);
            Controls.Add(buttonFollowing);
            Controls.Add(buttonWaypoint);
            Controls.Add(buttonAnchorage);
            Controls.Add(buttonAlarm);
            Controls.Add(labelBerthing);
            Controls.Add(comboBoxBerthing);
            Controls.Add(labelApproach);
            Controls.Add(comboBoxApproach);
            Controls.Add(labelCoastline);
            Controls.Add(comboBoxCoastline);
            Controls.Add(labelOverview);
            Controls.Add(comboBoxOverview);
            Controls.Add(labelAlarm);
            Controls.Add(comboBoxAlarm);
            Controls.Add(labelHarbour);
            Controls.Add(comboBoxHarbour);
            Controls.Add(labelFollowing);
            Controls.Add(comboBoxFollowing);
            Controls.Add(labelGeneral);
            Controls.Add(comboBoxGeneral);
            Controls.Add(label4);
            Controls.Add(labelWaypoint);
            Controls.Add(comboBoxWaypoint);
            Controls.Add(label9);
            Controls.Add(comboBoxAnchorage);
            Controls.Add(buttonClose);
            Controls.Add(labelVessel);
            Controls.Add(comboBoxVessel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormAutoScaling";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.CenterScreen;
            Text = " Auto Scale";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            Load += Form_Load;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion


        // --------------------------- Application Settings

        // Saved preferred plot scales
        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// User-scoped string settings, one per situation. Each value must equal one of its
            /// combo's item strings, or LoadFormSettings cannot select it. Each default falls in
            /// its combo's item list; for example, "17" here selects "17" in the Alarm combo on
            /// first use, which gives scaleAlarm 17.
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("17")]
            public string ScaleAlarm
            {
                get
                {
                    return (string) this["ScaleAlarm"];
                }
                set
                {
                    this["ScaleAlarm"] = value;
                }
            }

            /// <summary>
            /// The default "1" lies within the Overview combo's items "0" to "4".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("1")]
            public string ScaleOverview
            {
                get
                {
                    return (string) this["ScaleOverview"];
                }
                set
                {
                    this["ScaleOverview"] = value;
                }
            }

            /// <summary>
            /// The default "5" is the first of the General combo's items "5" to "8".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("5")]
            public string ScaleGeneral
            {
                get
                {
                    return (string) this["ScaleGeneral"];
                }
                set
                {
                    this["ScaleGeneral"] = value;
                }
            }

            /// <summary>
            /// The default "10" is the middle of the Coastline combo's items.
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("10")]
            public string ScaleCoastline
            {
                get
                {
                    return (string)this["ScaleCoastline"];
                }
                set
                {
                    this["ScaleCoastline"] = value;
                }
            }

            /// <summary>
            /// The default "13" is the middle of the Approach combo's items.
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("13")]
            public string ScaleApproach
            {
                get
                {
                    return (string)this["ScaleApproach"];
                }
                set
                {
                    this["ScaleApproach"] = value;
                }
            }

            /// <summary>
            /// The default "16" is the middle of the Harbour combo's items.
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("16")]
            public string ScaleHarbour
            {
                get
                {
                    return (string)this["ScaleHarbour"];
                }
                set
                {
                    this["ScaleHarbour"] = value;
                }
            }


            /// <summary>
            /// The default "19" is the middle of the Berthing combo's items.
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("19")]
            public string ScaleBerthing
            {
                get
                {
                    return (string)this["ScaleBerthing"];
                }
                set
                {
                    this["ScaleBerthing"] = value;
                }
            }

            /// <summary>
            /// The default "14" lies within the Vessel combo's range of "20" down to "0".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("14")]
            public string ScaleVessel
            {
                get
                {
                    return (string) this["ScaleVessel"];
                }
                set
                {
                    this["ScaleVessel"] = value;
                }
            }

            /// <summary>
            /// The default "14" lies within the Following combo's range of "20" down to "0".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("14")]
            public string ScaleFollowing
            {
                get
                {
                    return (string) this["ScaleFollowing"];
                }
                set
                {
                    this["ScaleFollowing"] = value;
                }
            }

            /// <summary>
            /// The default "18" lies within the Anchorage combo's range of "20" down to "0".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("18")]
            public string ScaleAnchorage
            {
                get
                {
                    return (string) this["ScaleAnchorage"];
                }
                set
                {
                    this["ScaleAnchorage"] = value;
                }
            }

            /// <summary>
            /// The default "17" lies within the Waypoint combo's range of "20" down to "0".
            /// </summary>
            [System.Configuration.UserScopedSettingAttribute()]
            [System.Configuration.DefaultSettingValueAttribute("17")]
            public string ScaleWaypoint
            {
                get
                {
                    return (string) this["ScaleWaypoint"];
                }
                set
                {
                    this["ScaleWaypoint"] = value;
                }
            }
        }
    }
}

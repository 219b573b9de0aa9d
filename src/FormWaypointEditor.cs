/*
 * A dialog that edits one waypoint's name, position, symbol, comment and description as text.
 * SetData fills the fields. While the user types, the latitude and longitude boxes turn pink when
 * their text is invalid. The Okay handler checks the fields, tidies them and only then returns OK,
 * so the owner can read the public text boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Dialog for the fields of one waypoint. The list editor reads the public text boxes after
    /// OK; latitude and longitude are decimal degrees with a decimal point.
    /// </summary>
    public class FormWaypointEditor : Form
    {
        #region Variables

        private IContainer components;
        private ToolTip toolTip;
        private Button buttonOkay;
        private Button buttonCancel;
        private Label labelName;
        private Label labelLatitude;
        private Label labelLongitude;
        private Label labelSym;
        private Label labelCmt;
        private Label labelDesc;
        public TextBox textBoxName;
        public TextBox textBoxLatitude;
        public TextBox textBoxLongitude;
        public TextBox textBoxSym;
        public TextBox textBoxCmt;
        public TextBox textBoxDesc;

        #endregion Variables

        #region Constructors

        public FormWaypointEditor(FormWaypointListEditor owner)
        {
            InitializeComponent();
            // The symbol box suggests the keys of ClassWaypoints.WaypointSymbolDictionary as the
            // user types.
            Owner = owner;
            // The symbol names offered are the icons loaded for the waypoints.
            foreach (string sym in ClassWaypoints.WaypointSymbolDictionary.Keys)
                textBoxSym.AutoCompleteCustomSource.Add(sym);
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Fills the fields from the waypoint. With no waypoint the fields are blank, the given
        /// name is proposed and the position is the current GPS fix when there is one.
        /// </summary>
        public void SetData(ClassWaypoint wp, string name)
        {
            if (wp == null)
            {
                textBoxName.Text = name;
                textBoxLatitude.Text = "";
                textBoxLongitude.Text = "";
                // A new waypoint gets the GPS position only when GPS is enabled and both
                // coordinates pass the range checks; otherwise the position stays blank.
                if (ClassGPS.BEnabled && ClassCoordinate.IsValidLat(ClassGPS.latFix) && ClassCoordinate.IsValidLon(ClassGPS.lonFix))
                {
                    // F6 with the invariant culture always writes a '.' decimal point and six
                    // places, for example 47.1234567 becomes "47.123457". This matches how IsValid
                    // parses the text.
                    textBoxLatitude.Text = ClassGPS.latFix.ToString("F6", CultureInfo.InvariantCulture);
                    textBoxLongitude.Text = ClassGPS.lonFix.ToString("F6", CultureInfo.InvariantCulture);
                }
                textBoxSym.Text = "";
                textBoxCmt.Text = "";
                textBoxDesc.Text = "";
                return;
            }
            textBoxName.Text = wp.name;
            textBoxLatitude.Text = wp.lat.ToString("F6", CultureInfo.InvariantCulture);
            textBoxLongitude.Text = wp.lon.ToString("F6", CultureInfo.InvariantCulture);
            textBoxSym.Text = wp.sym;
            textBoxCmt.Text = wp.cmt;
            textBoxDesc.Text = wp.desc;
        }

        /// <summary>
        /// A blank field passes, so the list editor can ask again; any other text must be a
        /// number in range.
        /// </summary>
        private static bool IsValid(string text, bool latitude)
        {
            // Whitespace alone counts as blank.
            if (string.IsNullOrWhiteSpace(text)) return true;
            double value;
            // NumberStyles.Float accepts a sign, a decimal point, an exponent and surrounding
            // spaces but no thousands separators, so "1e1" reads as 10.
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) return false;
            return latitude ? ClassCoordinate.IsValidLat(value) : ClassCoordinate.IsValidLon(value);
        }

        #region Events

        private void Button_Okay(object sender, EventArgs e)
        {
            // The checks run in order and stop at the first failure, leaving the dialog open with
            // the user's text unchanged.
            if (string.IsNullOrWhiteSpace(textBoxName.Text))
            {
                MessageBox.Show(this, "Please enter the waypoint name.", "Could not set the waypoint");
                return;
            }
            if (!IsValid(textBoxLatitude.Text, true))
            {
                MessageBox.Show(this, "Please enter the latitude in decimal degrees, -90 to 90, for example 47.123456", "Could not set the waypoint");
                return;
            }
            if (!IsValid(textBoxLongitude.Text, false))
            {
                MessageBox.Show(this, "Please enter the longitude in decimal degrees, -180 to 180, for example -122.123456", "Could not set the waypoint");
                return;
            }
            textBoxName.Text = textBoxName.Text.Trim();
            textBoxLatitude.Text = textBoxLatitude.Text.Trim();
            textBoxLongitude.Text = textBoxLongitude.Text.Trim();
            // The symbol is also lowercased, so "Anchor" is stored as "anchor".
            textBoxSym.Text = textBoxSym.Text.Trim().ToLower();
            // The Okay button has no DialogResult of its own, so OK is set only here, after every
            // check has passed. Enter reaches this handler through AcceptButton.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void TextBox_LatLonChanged(object sender, EventArgs e)
        {
            TextBox textBox = (TextBox)sender;
            // One handler serves both boxes; comparing the sender with textBoxLatitude chooses the
            // latitude or the longitude range.
            textBox.BackColor = IsValid(textBox.Text, textBox == textBoxLatitude) ? Color.White : Color.LightPink;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
        }

        #endregion Events

        #endregion Methods

        #region Windows Stuff

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Labels and boxes are placed in rows 26 pixels apart, and each label's TabIndex of 2i
        /// comes just before its box's 2i + 1. For example, row 2 (Longitude) has its label at y 63
        /// and its box at y 60 with TabIndex 5, and the buttons follow at 12 and 13.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            labelName = new Label();
            labelLatitude = new Label();
            labelLongitude = new Label();
            labelSym = new Label();
            labelCmt = new Label();
            labelDesc = new Label();
            textBoxName = new TextBox();
            textBoxLatitude = new TextBox();
            textBoxLongitude = new TextBox();
            textBoxSym = new TextBox();
            textBoxCmt = new TextBox();
            textBoxDesc = new TextBox();
            buttonOkay = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            // 
            // labels
            // 
            Label[] labels = { labelName, labelLatitude, labelLongitude, labelSym, labelCmt, labelDesc };
            string[] texts = { "Name", "Latitude", "Longitude", "Symbol", "Comment", "Description" };
            for (int i = 0; i < labels.Length; i++)
            {
                labels[i].AutoSize = true;
                labels[i].Location = new Point(8, 11 + 26 * i);
                labels[i].Name = "label" + texts[i];
                labels[i].TabIndex = 2 * i;
                labels[i].Text = texts[i];
            }
            // 
            // text boxes
            // 
            TextBox[] boxes = { textBoxName, textBoxLatitude, textBoxLongitude, textBoxSym, textBoxCmt, textBoxDesc };
            string[] names = { "textBoxName", "textBoxLatitude", "textBoxLongitude", "textBoxSym", "textBoxCmt", "textBoxDesc" };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                boxes[i].Location = new Point(80, 8 + 26 * i);
                boxes[i].Name = names[i];
                boxes[i].Size = new Size(200, 20);
                boxes[i].TabIndex = 2 * i + 1;
            }
            toolTip.SetToolTip(textBoxLatitude, "Decimal degrees, north positive");
            toolTip.SetToolTip(textBoxLongitude, "Decimal degrees, east positive");
            toolTip.SetToolTip(textBoxSym, "Waypoint icon name");
            textBoxLatitude.TextChanged += TextBox_LatLonChanged;
            textBoxLongitude.TextChanged += TextBox_LatLonChanged;
            textBoxSym.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            textBoxSym.AutoCompleteSource = AutoCompleteSource.CustomSource;
            // 
            // buttonOkay
            // 
            buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOkay.Location = new Point(288, 6);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 12;
            buttonOkay.Text = "Okay";
            toolTip.SetToolTip(buttonOkay, "Apply the values and close the dialog");
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(288, 35);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 13;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the dialog");
            buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormWaypointEditor
            // 
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(371, 164);
            Controls.AddRange(labels);
            Controls.AddRange(boxes);
            Controls.Add(buttonOkay);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(387, 203);
            Name = "FormWaypointEditor";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Waypoint";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion Windows Stuff
    }
}

/*
 * A modeless tool window that lists the NCO coverage place names in sorted order and gives the
 * plot the coverage rectangle of the selected place to outline. Each change of selection, and
 * closing the window, asks the main form to redraw its overlay, which then reads GetSelected.
 * Closing only hides the window, so one instance is kept and refilled by Select. Its size and
 * position are restored from user settings and saved on close.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lists the place names of the NCO coverages; the plot outlines the selected place in red.
    /// </summary>
    public class FormNcoPlaces : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private ListBox listBoxPlaces;
        private Button buttonClose;

        private ClassNCO nco;

        protected Settings formSettings = new Settings();

        public FormNcoPlaces()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Lists the coverages of nco, selects the place key (none when key is not a place) and
        /// shows the window.
        /// </summary>
        public void Select(ClassNCO nco, string key)
        {
            this.nco = nco;
            listBoxPlaces.BeginUpdate();
            listBoxPlaces.Items.Clear();
            foreach (string place in nco.CoverageList.Keys)
            {
                listBoxPlaces.Items.Add(place);
            }
            listBoxPlaces.EndUpdate();
            // Setting the selection raises SelectedIndexChanged, so the plot redraws with the new
            // outline.
            listBoxPlaces.SelectedItem = nco.CoverageList.ContainsKey(key) ? key : null;
            if (!Visible)
            {
                Show();
            }
            Activate();
        }

        /// <summary>
        /// The coverage rectangle of the selected place, or null.
        /// </summary>
        public ClassRectangleLatLon GetSelected()
        {
            string place = listBoxPlaces.SelectedItem as string;
            // Returns null before the first Select, with no selection, or when the place is no
            // longer in the coverage list.
            if (nco == null || place == null || !nco.CoverageList.ContainsKey(place))
            {
                return null;
            }
            return nco.CoverageList[place].Coverage;
        }

        private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The redraw reads GetSelected to outline the new place.
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = formSettings.FormSize;
            // GetValidFormLocation may change formSize as well as returning the location, so the
            // size is applied after it.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;
        }

        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restoring the normal state makes Location and Size the window's normal bounds before
            // they are saved.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        private void Form_Close(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Closing hides the window; the redraw removes the red outline.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            SaveFormSettings();
            ClassHelp.Close(this);
            // Cancelling the close and hiding the window keeps the instance alive for the next
            // Select.
            e.Cancel = true;
            Hide();
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
            if (Owner != null)
            {
                Owner.Activate();
            }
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
            listBoxPlaces = new ListBox();
            buttonClose = new Button();
            SuspendLayout();
            //
            // listBoxPlaces
            //
            listBoxPlaces.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            listBoxPlaces.IntegralHeight = false;
            listBoxPlaces.Location = new Point(8, 8);
            listBoxPlaces.Name = "listBoxPlaces";
            listBoxPlaces.Size = new Size(216, 212);
            listBoxPlaces.Sorted = true;
            listBoxPlaces.TabIndex = 0;
            listBoxPlaces.SelectedIndexChanged += ListBox_SelectedIndexChanged;
            toolTip.SetToolTip(listBoxPlaces, "The NCO place names.\r\nThe plot outlines the selected place.");
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(149, 228);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormNcoPlaces
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(232, 259);
            Controls.Add(listBoxPlaces);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "FormNcoPlaces";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "NCO Places";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
        }

        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("248, 298")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }
    }
}

/*
 * Shows, in a small owned window, one link per tile layer now drawn on the plot, and opens Google
 * Maps at the plot's centre through a local redirect page. UpdateAttributions rebuilds the link
 * list from the main form's tile menus, and AddAttribution turns each source's ClassAttribution
 * into a LinkLabel. A clicked link, or GotoGoogleMaps, goes to GotoAddress. GotoAddress checks the
 * Internet connection and hands the address to the shell. The form is hidden rather than closed,
 * so one instance is reused, and its size and location are kept in user settings between runs.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Lists the tile sources drawn on the plot, each with the link its attribution file gives
    /// (the provider's page), and opens Google Maps at the plot centre.
    /// </summary>
    public class FormAttributionLinks : Form
    {
        /// <summary>
        /// The Google Maps page, as in the web browser's address list.
        /// </summary>
        private const string googleMapsAddress = "http://maps.google.com/maps";

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Button buttonClose;
        private Label labelNone;
        private FlowLayoutPanel flowLayoutPanelLinks;

        protected Settings formSettings = new Settings();

        public FormAttributionLinks()
        {
            InitializeComponent();
            // Owned by the main plot form, so Form_Closing can give the focus back to it.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Lists the basic tile source and the NCI tile source when their layers are drawn.
        /// </summary>
        public void UpdateAttributions()
        {
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            // The list is rebuilt from nothing on every call, so a source whose layer was turned
            // off since the last call drops out.
            flowLayoutPanelLinks.Controls.Clear();
            if (mp.menuTilesDisplayBasic.Checked)
            {
                string basicSource = (string)mp.tilesBasicList.SelectedItem;
                // When nothing is selected in the basic tile list, the source is looked up under
                // the name GoogleMaps.
                if (string.IsNullOrWhiteSpace(basicSource))
                {
                    basicSource = "GoogleMaps";
                }
                AddAttribution(basicSource);
            }
            // The NCI selector form may not exist yet; without it the NCI layer adds no link even
            // when its menu item is checked.
            if (mp.menuTilesDisplayNCI.Checked && (ClassForms.formNciTileCacheSelector != null))
            {
                AddAttribution(ClassForms.formNciTileCacheSelector.GetSelectedSource());
            }
            // The "none" label shows whenever no link was added, which also covers layers that are
            // drawn but whose sources have no attribution URL.
            labelNone.Visible = flowLayoutPanelLinks.Controls.Count == 0;
        }

        private void AddAttribution(string source)
        {
            // A source with no attribution, or with a blank URL, is skipped without a message.
            ClassAttribution attribution = ClassTiles.GetAttribution(source);
            if ((attribution == null) || string.IsNullOrWhiteSpace(attribution.url))
            {
                return;
            }
            // Tag keeps the bare URL, so Link_Clicked can use it without parsing the label text.
            LinkLabel link = new LinkLabel
            {
                AutoSize = true,
                Text = string.Format("{0}: {1}", source, attribution.url),
                Tag = attribution.url
            };
            // Only the URL part is clickable: it starts after the source name and ": ". For
            // example, source "Tiles" (5 characters) with a 20-character URL gives LinkArea(7,
            // 20).
            link.LinkArea = new LinkArea(source.Length + 2, attribution.url.Length);
            link.LinkClicked += Link_Clicked;
            flowLayoutPanelLinks.Controls.Add(link);
        }

        private void Link_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            GotoAddress((string)((LinkLabel)sender).Tag);
        }

        /// <summary>
        /// Opens Google Maps at the plot centre in the web browser.
        /// </summary>
        public void GotoGoogleMaps()
        {
            // A blank path means the page could not be made, and the user has already been told or
            // the error logged, so nothing more is done here.
            string address = MakeGoogleMapsDisplayHTM();
            if (string.IsNullOrWhiteSpace(address))
            {
                return;
            }
            GotoAddress(address);
        }

        /// <summary>
        /// Writes "GoogleMaps display.htm" in the MarinePlotterData folder: a page that goes to
        /// Google Maps (satellite view) at the plot centre and zoom. Returns its path, or "" when
        /// the folder is undefined or the page cannot be written.
        /// </summary>
        public string MakeGoogleMapsDisplayHTM()
        {
            string folder = ClassRegistry.GetMarinePlotterDataFolder();
            if (string.IsNullOrWhiteSpace(folder))
            {
                MessageBox.Show(ClassForms.formMarinePlotter, "The 'MarinePlotterData' (document) folder is undefined.", "Could not show Google Maps");
                return "";
            }
            ClassMercatorProjection mp = ClassForms.formMarinePlotter.MP;
            // Invariant culture keeps the decimal point, so a comma-decimal locale cannot break
            // the "lat,lon" pair. For example, centre 51.5, -0.12 at scale 12.7 gives
            // "...maps?ll=51.500000,-0.120000&z=12&t=k"; the cast cuts the scale down to a whole
            // zoom level.
            string address = string.Format(CultureInfo.InvariantCulture, "{0}?ll={1:F6},{2:F6}&z={3}&t=k",
                googleMapsAddress, mp.GetCenterLat(), mp.GetCenterLon(), (int)mp.GetScale());
            // The file name is fixed, so each call overwrites the page written by the previous
            // one.
            string pathname = folder + "\\GoogleMaps display.htm";
            try
            {
                // The page redirects at once (refresh delay 0) and also holds a plain link to the
                // same address. Inside the HTML attributes every "&" is written as "&amp;".
                File.WriteAllText(pathname,
                    "<html>\r\n<head>\r\n<title>Google Maps</title>\r\n" +
                    string.Format("<meta http-equiv=\"refresh\" content=\"0; url={0}\">\r\n", address.Replace("&", "&amp;")) +
                    "</head>\r\n<body>\r\n" +
                    string.Format("<a href=\"{0}\">Google Maps</a>\r\n", address.Replace("&", "&amp;")) +
                    "</body>\r\n</html>\r\n");
            }
            catch (Exception ex)
            {
                // A write failure goes to the error log only; the caller gets "" and shows nothing
                // else.
                ClassErrors.Write("Error2301", "FormAttributionLinks", string.Format(".MakeGoogleMapsDisplayHTM ... Could not write the file:\r\n{0}\r\n{1}", pathname, ex.Message));
                return "";
            }
            return pathname;
        }

        private void GotoAddress(string address)
        {
            // Without a connection the user gets a message, and no browser or page is started.
            if (!ClassInternet.IsConnected)
            {
                MessageBox.Show(this, "The Internet is not available.", "Could not go to the web page");
                return;
            }
            try
            {
                // Process.Start hands a URL or a file path to the shell, which opens it with the
                // associated program; any exception is shown together with the address.
                Process.Start(address);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, string.Format("{0}\r\n\r\n{1}", address, ex.Message), "Could not go to the web page");
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = formSettings.FormSize;
            // The size is passed by reference so the helper can change it along with the location;
            // the returned location and the possibly changed size are then applied.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;
        }

        private void SaveFormSettings()
        {
            // A client instance never writes these settings.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Returning to the normal state first means the saved Location and Size are the normal
            // window bounds.
            WindowState = FormWindowState.Normal;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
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
            // The close is cancelled and the form is only hidden, so the same instance and its
            // link list are reused the next time it is shown.
            e.Cancel = true;
            Hide();
            if (Owner != null)
            {
                Owner.Activate();
            }
        }

        /// <summary>
        /// Saves the settings, then asks the form to close; Form_Closing still runs on that Close
        /// and saves them again.
        /// </summary>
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
            buttonClose = new Button();
            labelNone = new Label();
            flowLayoutPanelLinks = new FlowLayoutPanel();
            SuspendLayout();
            //
            // flowLayoutPanelLinks
            //
            flowLayoutPanelLinks.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            flowLayoutPanelLinks.AutoScroll = true;
            flowLayoutPanelLinks.FlowDirection = FlowDirection.TopDown;
            flowLayoutPanelLinks.Location = new Point(5, 5);
            flowLayoutPanelLinks.Name = "flowLayoutPanelLinks";
            flowLayoutPanelLinks.Size = new Size(320, 90);
            flowLayoutPanelLinks.TabIndex = 0;
            flowLayoutPanelLinks.WrapContents = false;
            //
            // labelNone
            //
            labelNone.AutoSize = true;
            labelNone.Location = new Point(8, 8);
            labelNone.Name = "labelNone";
            labelNone.Size = new Size(160, 13);
            labelNone.TabIndex = 1;
            labelNone.Text = "No tile source is being displayed.";
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(332, 5);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 2;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormAttributionLinks
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(412, 100);
            Controls.Add(labelNone);
            Controls.Add(buttonClose);
            Controls.Add(flowLayoutPanelLinks);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(300, 100);
            Name = "FormAttributionLinks";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Tile Attribution Links";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Each property is stored under the key named in its accessor. The DefaultSettingValue
        /// strings apply until the user's own values are saved.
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

            [UserScopedSetting()]
            [DefaultSettingValue("428, 139")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }
    }
}

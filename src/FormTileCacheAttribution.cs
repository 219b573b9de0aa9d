/*
 * Keeps one attribution editor window that is hidden rather than closed, so its position and size
 * last between uses. ShowAttribution fills the source list from ClassTiles.attributions and
 * selects a source. That selection makes ComboBox_SourceChanged copy the source's attribution into
 * the controls under the busyShowing guard. Edits to the link, the kind and the row order go
 * straight into the object GetAttribution returned, as they happen. Servers and the command change
 * only through the modal server form. Nothing is written to disk until Save, which writes the
 * attribution and then refreshes the attribution links.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows and edits a tile source's attribution: the provider's link, whether its tiles are
    /// charts or satellite images, whether its rows count from the south, and (through the tile
    /// cache server form) its servers and download command. Saved into the source's tile folder.
    /// </summary>
    public class FormTileCacheAttribution : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Label labelSource;
        private ComboBox comboBoxSource;
        private Label labelUrl;
        private TextBox textBoxUrl;
        private RadioButton radioChart;
        private RadioButton radioSatellite;
        private CheckBox checkBoxFlipY;
        private Label labelServers;
        private TextBox textBoxServers;
        private Label labelCmd;
        private TextBox textBoxCmd;
        private Button buttonServer;
        private Button buttonSave;
        private Button buttonClose;

        /// <summary>
        /// The attribution shown, or null when no source is selected or its attribution cannot be
        /// read; every edit handler returns at once on null.
        /// </summary>
        private ClassAttribution attribution = null;
        /// <summary>
        /// Set while the controls are filled from an attribution, so the change events that filling
        /// raises do not write the same values back as edits.
        /// </summary>
        private bool busyShowing = false;

        protected Settings formSettings = new Settings();

        public FormTileCacheAttribution()
        {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the settings; every instance then reloads them into the
        /// window.
        /// </summary>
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
        /// Lists the attributions read so far and shows the one of the given source.
        /// </summary>
        public void ShowAttribution(string source)
        {
            comboBoxSource.Items.Clear();
            // The table is locked while its keys are enumerated, because enumeration fails if the
            // dictionary changes meanwhile.
            lock (ClassTiles.attributions)
            {
                foreach (string key in ClassTiles.attributions.Keys)
                {
                    comboBoxSource.Items.Add(key);
                }
            }
            // A source not yet in the table is still listed if GetAttribution now returns an
            // attribution for it.
            if (!string.IsNullOrWhiteSpace(source) && !comboBoxSource.Items.Contains(source) && (ClassTiles.GetAttribution(source) != null))
            {
                comboBoxSource.Items.Add(source);
            }
            // Selecting an item raises ComboBox_SourceChanged, which fills the controls; with no
            // match the first listed source is shown instead.
            if (comboBoxSource.Items.Contains(source))
            {
                comboBoxSource.SelectedItem = source;
            }
            else if (comboBoxSource.Items.Count > 0)
            {
                comboBoxSource.SelectedIndex = 0;
            }
            Show();
            Activate();
        }

        private void ComboBox_SourceChanged(object sender, EventArgs e)
        {
            // With no attribution every control is emptied and disabled, so the edit handlers
            // below cannot be reached with null through the user interface.
            attribution = ClassTiles.GetAttribution((string)comboBoxSource.SelectedItem);
            busyShowing = true;
            bool enabled = attribution != null;
            textBoxUrl.Enabled = radioChart.Enabled = radioSatellite.Enabled = checkBoxFlipY.Enabled = buttonServer.Enabled = buttonSave.Enabled = enabled;
            textBoxUrl.Text = enabled ? attribution.url : "";
            // Both radios are set explicitly, so with no attribution neither is checked.
            radioChart.Checked = enabled && attribution.bChart;
            radioSatellite.Checked = enabled && !attribution.bChart;
            checkBoxFlipY.Checked = enabled && attribution.flipY;
            ShowServers();
            busyShowing = false;
        }

        private void ShowServers()
        {
            // Servers are shown joined with commas, e.g. servers a and b show as "a,b", the same
            // form the server form edits.
            textBoxServers.Text = attribution == null ? "" : string.Join(",", attribution.servers);
            textBoxCmd.Text = attribution == null ? "" : attribution.cmd;
        }

        private void TextBox_UrlChanged(object sender, EventArgs e)
        {
            if (busyShowing || (attribution == null))
            {
                return;
            }
            attribution.SetUrl(textBoxUrl.Text.Trim());
        }

        /// <summary>
        /// Also covers the Satellite radio, which has no handler of its own: checking it unchecks
        /// Chart, which raises this event with Checked false and so sets bChart false.
        /// </summary>
        private void Radio_ChartChanged(object sender, EventArgs e)
        {
            if (busyShowing || (attribution == null))
            {
                return;
            }
            // The modified flag is set by hand because bChart is assigned directly rather than
            // through a setter.
            attribution.bChart = radioChart.Checked;
            attribution.modified = true;
        }

        private void CheckBox_FlipYChanged(object sender, EventArgs e)
        {
            if (busyShowing || (attribution == null))
            {
                return;
            }
            attribution.SetFlipY(checkBoxFlipY.Checked);
        }

        /// <summary>
        /// Edits the servers and the command in the tile cache server form.
        /// </summary>
        private void Button_Server(object sender, EventArgs e)
        {
            if (attribution == null)
            {
                return;
            }
            using (FormTileCacheServer formServer = new FormTileCacheServer())
            {
                formServer.labelSource.Text = attribution.source;
                // The dialog gets the current values, so Cancel leaves the attribution as it was.
                formServer.textBoxServers.Text = string.Join(",", attribution.servers);
                formServer.textBoxFormat.Text = attribution.cmd;
                DialogResult result = formServer.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    // Spaces are stripped before GetServers sees the text, e.g. "a, b" is passed
                    // as "a,b".
                    attribution.servers = ClassAttribution.GetServers(formServer.textBoxServers.Text.Replace(" ", ""));
                    attribution.SetCmd(formServer.textBoxFormat.Text.Trim());
                }
                // Its closing asks again when the command is empty, so its window position is
                // saved only when there is one.
                if (!string.IsNullOrWhiteSpace(formServer.textBoxFormat.Text))
                {
                    formServer.FormFinalClose();
                }
                // Returning inside the using block still disposes the dialog; after Cancel the
                // view and the plot are left as they were.
                if (result != DialogResult.OK)
                {
                    return;
                }
            }
            // Only after OK are the new servers and command shown and the plot's
            // TileDownloadAutomatic and TileDownloadEnable run against the changed attribution.
            ShowServers();
            ClassForms.formMarinePlotter.TileDownloadAutomatic();
            ClassForms.formMarinePlotter.TileDownloadEnable();
        }

        private void Button_Save(object sender, EventArgs e)
        {
            if (attribution == null)
            {
                return;
            }
            // The links are refreshed only after a write that succeeded; a false result keeps the
            // edits in memory and reports the failure.
            if (!attribution.FileSave())
            {
                MessageBox.Show(this, string.Format("The '{0}' attribution was not saved. Its tile cache folder might be undefined.", attribution.source),
                    "Could not save the attribution");
                return;
            }
            ClassForms.formAttributionLinks.UpdateAttributions();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = formSettings.FormSize;
            // GetValidFormLocation can change the size passed by reference as well as return the
            // location, so the size is applied after the call.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;
        }

        private void SaveFormSettings()
        {
            // A client never writes the settings; only the host keeps the window's position and
            // size.
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // The window is restored first, so its normal bounds are saved rather than those of a
            // minimized or maximized window.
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
            // Closing is cancelled and the window hidden, so the one instance and its state stay
            // ready for the next ShowAttribution.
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
            labelSource = new Label();
            comboBoxSource = new ComboBox();
            labelUrl = new Label();
            textBoxUrl = new TextBox();
            radioChart = new RadioButton();
            radioSatellite = new RadioButton();
            checkBoxFlipY = new CheckBox();
            labelServers = new Label();
            textBoxServers = new TextBox();
            labelCmd = new Label();
            textBoxCmd = new TextBox();
            buttonServer = new Button();
            buttonSave = new Button();
            buttonClose = new Button();
            SuspendLayout();
            //
            // labelSource
            //
            labelSource.AutoSize = true;
            labelSource.Location = new Point(5, 10);
            labelSource.Name = "labelSource";
            labelSource.Size = new Size(41, 13);
            labelSource.TabIndex = 0;
            labelSource.Text = "&Source";
            //
            // comboBoxSource
            //
            comboBoxSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            comboBoxSource.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxSource.Location = new Point(60, 7);
            comboBoxSource.Name = "comboBoxSource";
            comboBoxSource.Size = new Size(290, 21);
            comboBoxSource.TabIndex = 1;
            comboBoxSource.SelectedIndexChanged += ComboBox_SourceChanged;
            //
            // labelUrl
            //
            labelUrl.AutoSize = true;
            labelUrl.Location = new Point(5, 37);
            labelUrl.Name = "labelUrl";
            labelUrl.Size = new Size(27, 13);
            labelUrl.TabIndex = 2;
            labelUrl.Text = "&Link";
            //
            // textBoxUrl
            //
            textBoxUrl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxUrl.Location = new Point(60, 34);
            textBoxUrl.Name = "textBoxUrl";
            textBoxUrl.Size = new Size(290, 20);
            textBoxUrl.TabIndex = 3;
            textBoxUrl.TextChanged += TextBox_UrlChanged;
            toolTip.SetToolTip(textBoxUrl, "The tile provider's page, shown in the attribution links.");
            //
            // radioChart
            //
            radioChart.AutoSize = true;
            radioChart.Location = new Point(60, 60);
            radioChart.Name = "radioChart";
            radioChart.Size = new Size(50, 17);
            radioChart.TabIndex = 4;
            radioChart.Text = "&Chart";
            radioChart.UseVisualStyleBackColor = true;
            radioChart.CheckedChanged += Radio_ChartChanged;
            //
            // radioSatellite
            //
            radioSatellite.AutoSize = true;
            radioSatellite.Location = new Point(120, 60);
            radioSatellite.Name = "radioSatellite";
            radioSatellite.Size = new Size(62, 17);
            radioSatellite.TabIndex = 5;
            radioSatellite.Text = "S&atellite";
            radioSatellite.UseVisualStyleBackColor = true;
            //
            // checkBoxFlipY
            //
            checkBoxFlipY.AutoSize = true;
            checkBoxFlipY.Location = new Point(200, 60);
            checkBoxFlipY.Name = "checkBoxFlipY";
            checkBoxFlipY.Size = new Size(130, 17);
            checkBoxFlipY.TabIndex = 6;
            checkBoxFlipY.Text = "&Rows from the south";
            checkBoxFlipY.UseVisualStyleBackColor = true;
            checkBoxFlipY.CheckedChanged += CheckBox_FlipYChanged;
            toolTip.SetToolTip(checkBoxFlipY, "The source numbers its tile rows from the south (flip Y).");
            //
            // labelServers
            //
            labelServers.AutoSize = true;
            labelServers.Location = new Point(5, 86);
            labelServers.Name = "labelServers";
            labelServers.Size = new Size(43, 13);
            labelServers.TabIndex = 7;
            labelServers.Text = "Servers";
            //
            // textBoxServers
            //
            textBoxServers.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxServers.Location = new Point(60, 83);
            textBoxServers.Name = "textBoxServers";
            textBoxServers.ReadOnly = true;
            textBoxServers.Size = new Size(290, 20);
            textBoxServers.TabIndex = 8;
            //
            // labelCmd
            //
            labelCmd.AutoSize = true;
            labelCmd.Location = new Point(5, 112);
            labelCmd.Name = "labelCmd";
            labelCmd.Size = new Size(54, 13);
            labelCmd.TabIndex = 9;
            labelCmd.Text = "Command";
            //
            // textBoxCmd
            //
            textBoxCmd.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxCmd.Location = new Point(60, 109);
            textBoxCmd.Name = "textBoxCmd";
            textBoxCmd.ReadOnly = true;
            textBoxCmd.Size = new Size(290, 20);
            textBoxCmd.TabIndex = 10;
            toolTip.SetToolTip(textBoxCmd, "With servers: {0} server, {1} x, {2} y, {3} level. Without: {0} x, {1} y, {2} level.");
            //
            // buttonServer
            //
            buttonServer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonServer.Location = new Point(358, 83);
            buttonServer.Name = "buttonServer";
            buttonServer.Size = new Size(75, 46);
            buttonServer.TabIndex = 11;
            buttonServer.Text = "Ser&vers...";
            buttonServer.UseVisualStyleBackColor = true;
            buttonServer.Click += Button_Server;
            //
            // buttonSave
            //
            buttonSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonSave.Location = new Point(358, 5);
            buttonSave.Name = "buttonSave";
            buttonSave.Size = new Size(75, 23);
            buttonSave.TabIndex = 12;
            buttonSave.Text = "Sa&ve";
            buttonSave.UseVisualStyleBackColor = true;
            buttonSave.Click += Button_Save;
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(358, 34);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 13;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += Form_Close;
            //
            // FormTileCacheAttribution
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(438, 136);
            Controls.Add(buttonClose);
            Controls.Add(buttonSave);
            Controls.Add(buttonServer);
            Controls.Add(textBoxCmd);
            Controls.Add(labelCmd);
            Controls.Add(textBoxServers);
            Controls.Add(labelServers);
            Controls.Add(checkBoxFlipY);
            Controls.Add(radioSatellite);
            Controls.Add(radioChart);
            Controls.Add(textBoxUrl);
            Controls.Add(labelUrl);
            Controls.Add(comboBoxSource);
            Controls.Add(labelSource);
            MaximizeBox = false;
            MaximumSize = new Size(1024, 175);
            MinimizeBox = false;
            MinimumSize = new Size(454, 175);
            Name = "FormTileCacheAttribution";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = "Tile Cache Attribution";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }

        protected sealed class Settings : ClassSettings
        {
            /// <summary>
            /// These defaults apply when no user value is saved; the default size equals
            /// MinimumSize.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("454, 175")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }
    }
}

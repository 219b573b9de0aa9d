/*
 * Shows one checkbox per feature switch in ClassConfiguration. The current values are copied in
 * when the dialog opens and copied back only when Okay is pressed. Okay then calls
 * ClassRegistry.SetConfiguration and closes with OK, while Cancel and the close box leave
 * ClassConfiguration untouched. The tile type group is enabled only while Tiles is checked, but
 * its boxes keep and save their values either way. InitializeComponent builds each box through
 * NewCheckBox, which sets its name, text and position.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Tools > Configuration: turns the program's features (ClassConfiguration) on and off. Okay
    /// stores the switches in the registry; the menus follow them after the program restarts.
    /// </summary>
    public class FormConfiguration : Form
    {
        public FormConfiguration()
        {
            InitializeComponent();

            // Values are copied in only after InitializeComponent has created the checkboxes.
            checkBoxENC.Checked = ClassConfiguration.bENC;
            checkBoxMCG.Checked = ClassConfiguration.bMCG;
            checkBoxRNC.Checked = ClassConfiguration.bRNC;
            checkBoxIMG.Checked = ClassConfiguration.bIMG;
            checkBoxXyzSoundings.Checked = ClassConfiguration.bXyzSoundings;
            checkBoxTiles.Checked = ClassConfiguration.bTiles;
            checkBoxTilesBasic.Checked = ClassConfiguration.bTilesBasic;
            checkBoxTilesNCI.Checked = ClassConfiguration.bTilesNCI;
            checkBoxTilesNCV.Checked = ClassConfiguration.bTilesNCV;
            checkBoxTilesNCO.Checked = ClassConfiguration.bTilesNCO;
            checkBoxAIS.Checked = ClassConfiguration.bAIS;
            checkBoxGPS.Checked = ClassConfiguration.bGPS;
            checkBoxAlarms.Checked = ClassConfiguration.bAlarms;
            checkBoxRoutes.Checked = ClassConfiguration.bRoutes;
            checkBoxWaypoints.Checked = ClassConfiguration.bWaypoints;
            // This is set here as well as in the handler because assigning Checked raises
            // CheckedChanged only when the value changes. An unchecked Tiles box would otherwise
            // leave the group enabled.
            groupBoxTileTypes.Enabled = checkBoxTiles.Checked;
        }

        /// <summary>
        /// The tile types only count while tiles are turned on.
        /// </summary>
        private void CheckBoxTiles_CheckedChanged(object sender, EventArgs e)
        {
            // Disabling the group greys its boxes but keeps their Checked values, which Okay still
            // stores.
            groupBoxTileTypes.Enabled = checkBoxTiles.Checked;
        }

        /// <summary>
        /// The switches are set in ClassConfiguration as well as in the registry, because the main
        /// form writes ClassConfiguration back to the registry when it closes.
        /// </summary>
        private void Button_Okay(object sender, EventArgs e)
        {
            // Every field is assigned before ClassRegistry.SetConfiguration, which takes no
            // arguments. The tile types are stored even while Tiles is off.
            ClassConfiguration.bENC = checkBoxENC.Checked;
            ClassConfiguration.bMCG = checkBoxMCG.Checked;
            ClassConfiguration.bRNC = checkBoxRNC.Checked;
            ClassConfiguration.bIMG = checkBoxIMG.Checked;
            ClassConfiguration.bXyzSoundings = checkBoxXyzSoundings.Checked;
            ClassConfiguration.bTiles = checkBoxTiles.Checked;
            ClassConfiguration.bTilesBasic = checkBoxTilesBasic.Checked;
            ClassConfiguration.bTilesNCI = checkBoxTilesNCI.Checked;
            ClassConfiguration.bTilesNCV = checkBoxTilesNCV.Checked;
            ClassConfiguration.bTilesNCO = checkBoxTilesNCO.Checked;
            ClassConfiguration.bAIS = checkBoxAIS.Checked;
            ClassConfiguration.bGPS = checkBoxGPS.Checked;
            ClassConfiguration.bAlarms = checkBoxAlarms.Checked;
            ClassConfiguration.bRoutes = checkBoxRoutes.Checked;
            ClassConfiguration.bWaypoints = checkBoxWaypoints.Checked;
            ClassRegistry.SetConfiguration();

            // DialogResult is set before Close so that ShowDialog returns OK to the caller.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void Button_Cancel(object sender, EventArgs e)
        {
            // This gives the same result as the Escape key, which reaches this button through
            // CancelButton.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

        /// <summary>
        /// Help is closed on every close path: Okay, Cancel or the close box.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every box sizes itself to its text. x and y are relative to the group box the control is
        /// added to, so boxes in different groups can share coordinates such as 10, 20.
        /// </summary>
        private static CheckBox NewCheckBox(string name, string text, int x, int y)
        {
            return new CheckBox
            {
                AutoSize = true,
                Location = new Point(x, y),
                Name = name,
                Text = text,
                UseVisualStyleBackColor = true
            };
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            groupBoxCharts = new GroupBox();
            groupBoxTiles = new GroupBox();
            groupBoxTileTypes = new GroupBox();
            groupBoxNavigation = new GroupBox();
            checkBoxENC = NewCheckBox("checkBoxENC", "ENC charts", 10, 20);
            checkBoxMCG = NewCheckBox("checkBoxMCG", "MCG charts", 10, 43);
            checkBoxRNC = NewCheckBox("checkBoxRNC", "RNC charts", 10, 66);
            checkBoxIMG = NewCheckBox("checkBoxIMG", "IMG charts", 10, 89);
            checkBoxXyzSoundings = NewCheckBox("checkBoxXyzSoundings", "XYZ soundings", 10, 112);
            checkBoxTiles = NewCheckBox("checkBoxTiles", "Tiles", 10, 20);
            checkBoxTilesBasic = NewCheckBox("checkBoxTilesBasic", "Basic tiles", 10, 18);
            checkBoxTilesNCI = NewCheckBox("checkBoxTilesNCI", "NCI tiles", 10, 41);
            checkBoxTilesNCV = NewCheckBox("checkBoxTilesNCV", "NCV tiles", 10, 64);
            checkBoxTilesNCO = NewCheckBox("checkBoxTilesNCO", "NCO objects", 10, 87);
            checkBoxAIS = NewCheckBox("checkBoxAIS", "AIS", 10, 20);
            checkBoxGPS = NewCheckBox("checkBoxGPS", "GPS", 10, 43);
            checkBoxAlarms = NewCheckBox("checkBoxAlarms", "Alarms", 10, 66);
            checkBoxRoutes = NewCheckBox("checkBoxRoutes", "Routes", 10, 89);
            checkBoxWaypoints = NewCheckBox("checkBoxWaypoints", "Waypoints", 10, 112);
            buttonOkay = new Button();
            buttonCancel = new Button();
            groupBoxCharts.SuspendLayout();
            groupBoxTiles.SuspendLayout();
            groupBoxTileTypes.SuspendLayout();
            groupBoxNavigation.SuspendLayout();
            SuspendLayout();
            //
            // groupBoxCharts
            //
            groupBoxCharts.Controls.Add(checkBoxENC);
            groupBoxCharts.Controls.Add(checkBoxMCG);
            groupBoxCharts.Controls.Add(checkBoxRNC);
            groupBoxCharts.Controls.Add(checkBoxIMG);
            groupBoxCharts.Controls.Add(checkBoxXyzSoundings);
            groupBoxCharts.Location = new Point(5, 5);
            groupBoxCharts.Name = "groupBoxCharts";
            groupBoxCharts.Size = new Size(140, 140);
            groupBoxCharts.TabIndex = 0;
            groupBoxCharts.TabStop = false;
            groupBoxCharts.Text = "Charts";
            //
            // groupBoxTileTypes
            //
            groupBoxTileTypes.Controls.Add(checkBoxTilesBasic);
            groupBoxTileTypes.Controls.Add(checkBoxTilesNCI);
            groupBoxTileTypes.Controls.Add(checkBoxTilesNCV);
            groupBoxTileTypes.Controls.Add(checkBoxTilesNCO);
            groupBoxTileTypes.Location = new Point(5, 40);
            groupBoxTileTypes.Name = "groupBoxTileTypes";
            groupBoxTileTypes.Size = new Size(130, 113);
            groupBoxTileTypes.TabIndex = 1;
            groupBoxTileTypes.TabStop = false;
            //
            // checkBoxTiles
            //
            checkBoxTiles.CheckedChanged += CheckBoxTiles_CheckedChanged;
            toolTip.SetToolTip(checkBoxTiles, "Turn off to hide every tile type");
            //
            // groupBoxTiles
            //
            groupBoxTiles.Controls.Add(checkBoxTiles);
            groupBoxTiles.Controls.Add(groupBoxTileTypes);
            groupBoxTiles.Location = new Point(150, 5);
            groupBoxTiles.Name = "groupBoxTiles";
            groupBoxTiles.Size = new Size(140, 160);
            groupBoxTiles.TabIndex = 1;
            groupBoxTiles.TabStop = false;
            groupBoxTiles.Text = "Tiles";
            //
            // checkBoxAlarms
            //
            toolTip.SetToolTip(checkBoxAlarms, "Alarms need AIS or GPS");
            //
            // groupBoxNavigation
            //
            groupBoxNavigation.Controls.Add(checkBoxAIS);
            groupBoxNavigation.Controls.Add(checkBoxGPS);
            groupBoxNavigation.Controls.Add(checkBoxAlarms);
            groupBoxNavigation.Controls.Add(checkBoxRoutes);
            groupBoxNavigation.Controls.Add(checkBoxWaypoints);
            groupBoxNavigation.Location = new Point(295, 5);
            groupBoxNavigation.Name = "groupBoxNavigation";
            groupBoxNavigation.Size = new Size(140, 140);
            groupBoxNavigation.TabIndex = 2;
            groupBoxNavigation.TabStop = false;
            groupBoxNavigation.Text = "Navigation";
            //
            // buttonOkay
            //
            buttonOkay.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonOkay.Location = new Point(279, 172);
            buttonOkay.Name = "buttonOkay";
            buttonOkay.Size = new Size(75, 23);
            buttonOkay.TabIndex = 3;
            buttonOkay.Text = "Okay";
            toolTip.SetToolTip(buttonOkay, "Save the configuration; it applies when the program restarts");
            buttonOkay.UseVisualStyleBackColor = true;
            buttonOkay.Click += Button_Okay;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(360, 172);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            toolTip.SetToolTip(buttonCancel, "Close the dialog without changes");
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += Button_Cancel;
            //
            // FormConfiguration
            //
            AcceptButton = buttonOkay;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(440, 200);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOkay);
            Controls.Add(groupBoxNavigation);
            Controls.Add(groupBoxTiles);
            Controls.Add(groupBoxCharts);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FormConfiguration";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "MarinePlotter Configuration";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            groupBoxCharts.ResumeLayout(false);
            groupBoxCharts.PerformLayout();
            groupBoxTileTypes.ResumeLayout(false);
            groupBoxTileTypes.PerformLayout();
            groupBoxTiles.ResumeLayout(false);
            groupBoxTiles.PerformLayout();
            groupBoxNavigation.ResumeLayout(false);
            groupBoxNavigation.PerformLayout();
            ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private GroupBox groupBoxCharts;
        private GroupBox groupBoxTiles;
        private GroupBox groupBoxTileTypes;
        private GroupBox groupBoxNavigation;
        private CheckBox checkBoxENC;
        private CheckBox checkBoxMCG;
        private CheckBox checkBoxRNC;
        private CheckBox checkBoxIMG;
        private CheckBox checkBoxXyzSoundings;
        private CheckBox checkBoxTiles;
        private CheckBox checkBoxTilesBasic;
        private CheckBox checkBoxTilesNCI;
        private CheckBox checkBoxTilesNCV;
        private CheckBox checkBoxTilesNCO;
        private CheckBox checkBoxAIS;
        private CheckBox checkBoxGPS;
        private CheckBox checkBoxAlarms;
        private CheckBox checkBoxRoutes;
        private CheckBox checkBoxWaypoints;
        private Button buttonOkay;
        private Button buttonCancel;
    }
}

/*
 * Lists every tile level from 0 up to ClassTiles.LevelCount minus one, each with its tile count.
 * After the dialog closes with OK, the caller reads the checked levels through GetSelectedLevels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Picks the levels whose tiles the tile cache manager downloads or deletes over the whole
    /// world. Each level is listed with its number of tiles, 4^level.
    /// </summary>
    public class FormTileCacheDownloadBasicTiles : Form
    {
        private System.ComponentModel.IContainer components;
        private ToolTip toolTip;
        private Button buttonOK;
        private Button buttonCancel;
        private Label labelLevels;
        private CheckedListBox checkedListBoxLevels;

        public FormTileCacheDownloadBasicTiles()
        {
            InitializeComponent();
            for (int level = 0; level < ClassTiles.LevelCount; level++)
            {
                // A level has 2^level by 2^level tiles, which is 1 shifted left by 2 x level; e.g.
                // level 3 gives 64. The long keeps level 16 and above, at 2^32 tiles or more, from
                // overflowing.
                long tiles = 1L << (2 * level);
                checkedListBoxLevels.Items.Add(string.Format("Level {0,2}  ({1:N0} tiles)", level, tiles));
            }
        }

        /// <summary>
        /// The checked levels, lowest first.
        /// </summary>
        public List<int> GetSelectedLevels()
        {
            List<int> levels = new List<int>();
            foreach (int index in checkedListBoxLevels.CheckedIndices)
            {
                // Item indexes equal levels because the items were added from level 0 upward.
                levels.Add(index);
            }
            levels.Sort();
            return levels;
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
        }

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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            buttonOK = new Button();
            buttonCancel = new Button();
            labelLevels = new Label();
            checkedListBoxLevels = new CheckedListBox();
            SuspendLayout();
            //
            // labelLevels
            //
            labelLevels.AutoSize = true;
            labelLevels.Location = new Point(5, 8);
            labelLevels.Name = "labelLevels";
            labelLevels.Size = new Size(107, 13);
            labelLevels.TabIndex = 0;
            labelLevels.Text = "&Levels of the world:";
            //
            // checkedListBoxLevels
            //
            checkedListBoxLevels.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBoxLevels.CheckOnClick = true;
            checkedListBoxLevels.IntegralHeight = false;
            checkedListBoxLevels.Location = new Point(8, 26);
            checkedListBoxLevels.Name = "checkedListBoxLevels";
            checkedListBoxLevels.Size = new Size(200, 300);
            checkedListBoxLevels.TabIndex = 1;
            toolTip.SetToolTip(checkedListBoxLevels, "Every tile of each checked level is downloaded or deleted.");
            //
            // buttonOK
            //
            buttonOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(216, 5);
            buttonOK.Name = "buttonOK";
            buttonOK.Size = new Size(75, 23);
            buttonOK.TabIndex = 2;
            buttonOK.Text = "Okay";
            buttonOK.UseVisualStyleBackColor = true;
            //
            // buttonCancel
            //
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(216, 34);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            //
            // FormTileCacheDownloadBasicTiles
            //
            AcceptButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(296, 334);
            Controls.Add(buttonCancel);
            Controls.Add(buttonOK);
            Controls.Add(checkedListBoxLevels);
            Controls.Add(labelLevels);
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(312, 200);
            Name = "FormTileCacheDownloadBasicTiles";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Download Basic Tiles";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

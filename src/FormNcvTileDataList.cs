/*
 * Displays text that a caller puts into the public textBox, in a read-only, monospaced box that
 * scrolls both ways and does not wrap lines. Close or Escape dismisses it, and F1 opens help.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Shows the text form of one NCV tile's data (NCV tile selection, List the tile data).
    /// </summary>
    public class FormNcvTileDataList : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Public so that callers can fill it directly. MaxLength 0 lifts the control's default
        /// length limit.
        /// </summary>
        public TextBox textBox;
        private Button buttonClose;

        public FormNcvTileDataList()
        {
            InitializeComponent();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this);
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
            textBox = new TextBox();
            buttonClose = new Button();
            SuspendLayout();
            //
            // textBox
            //
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            textBox.Font = new Font(FontFamily.GenericMonospace, 9F);
            textBox.Location = new Point(8, 8);
            textBox.MaxLength = 0;
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.ScrollBars = ScrollBars.Both;
            textBox.Size = new Size(576, 420);
            textBox.TabIndex = 0;
            textBox.WordWrap = false;
            //
            // buttonClose
            //
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(509, 436);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            buttonClose.UseVisualStyleBackColor = true;
            //
            // FormNcvTileDataList
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(592, 467);
            Controls.Add(textBox);
            Controls.Add(buttonClose);
            MinimizeBox = false;
            Name = "FormNcvTileDataList";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "NCV Tile Data";
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

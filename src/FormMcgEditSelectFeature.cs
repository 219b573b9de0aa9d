/*
 * Shows text choices in a modal dialog. The caller fills it with AddChoice and may check GetCount.
 * After ShowDialog returns OK, the caller reads the chosen line with GetSelectedValue. Okay,
 * Cancel and a double-click on an item all end the dialog.
 */
using System;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Asks which of several MCG features at one place is meant. The caller adds one line per
    /// feature ("fid acronym" or "type fid acronym") and reads back the chosen line after OK.
    /// </summary>
    public class FormMcgEditSelectFeature : Form
    {
        private System.ComponentModel.IContainer components;
        private ListBox listBox;
        private Button buttonOkay;
        private Button buttonCancel;
        private Label labelSelect;

        public FormMcgEditSelectFeature()
        {
            InitializeComponent();
        }

        public void AddChoice(string text)
        {
            listBox.Items.Add(text);
            // The first line added becomes selected, so Okay returns a line as soon as any choice
            // exists.
            if (listBox.SelectedIndex < 0) listBox.SelectedIndex = 0;
        }

        public int GetCount()
        {
            return listBox.Items.Count;
        }

        /// <summary>
        /// The chosen line, or "" when nothing is selected.
        /// </summary>
        public string GetSelectedValue()
        {
            // Every item arrives as a string through AddChoice, so the cast holds.
            return listBox.SelectedItem == null ? "" : (string)listBox.SelectedItem;
        }

        private void ListBox_DoubleClick(object sender, EventArgs e)
        {
            // Nothing is selected only while the list is empty, so an empty dialog cannot be
            // confirmed by double-clicking.
            if (listBox.SelectedItem == null) return;
            DialogResult = DialogResult.OK;
            Close();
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
            this.listBox = new System.Windows.Forms.ListBox();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.labelSelect = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelSelect
            // 
            this.labelSelect.AutoSize = true;
            this.labelSelect.Location = new System.Drawing.Point(9, 9);
            this.labelSelect.Name = "labelSelect";
            this.labelSelect.Size = new System.Drawing.Size(170, 13);
            this.labelSelect.TabIndex = 0;
            this.labelSelect.Text = "Several features are here. Select one:";
            // 
            // listBox
            // 
            this.listBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox.FormattingEnabled = true;
            this.listBox.Location = new System.Drawing.Point(12, 28);
            this.listBox.Name = "listBox";
            this.listBox.Size = new System.Drawing.Size(230, 134);
            this.listBox.TabIndex = 1;
            this.listBox.DoubleClick += new System.EventHandler(this.ListBox_DoubleClick);
            // 
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point(86, 170);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 2;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(167, 170);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // FormMcgEditSelectFeature
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(254, 205);
            this.Controls.Add(this.labelSelect);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(200, 160);
            this.Name = "FormMcgEditSelectFeature";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Select the MCG feature";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

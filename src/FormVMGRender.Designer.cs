using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormVMG : Form
    {
        private System.ComponentModel.IContainer components = null;

        private ToolTip toolTip;
        private Process helpViewerProcess;
        private Label labelVMG;
        private NumericUpDown numericFontSize;
        private NumericUpDown numericCTS;
        private Panel panel;
        private Label labelCTS;
        private Label labelFontSize;


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.numericFontSize = new System.Windows.Forms.NumericUpDown();
            this.numericCTS = new System.Windows.Forms.NumericUpDown();
            this.labelFontSize = new System.Windows.Forms.Label();
            this.labelCTS = new System.Windows.Forms.Label();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.labelVMG = new System.Windows.Forms.Label();
            this.panel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numericFontSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCTS)).BeginInit();
            this.panel.SuspendLayout();
            this.SuspendLayout();
            this.numericFontSize.AutoSize = true;
            this.numericFontSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numericFontSize.Location = new System.Drawing.Point(25, 3);
            this.numericFontSize.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.numericFontSize.Minimum = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.numericFontSize.Name = "numericFontSize";
            this.numericFontSize.Size = new System.Drawing.Size(50, 20);
            this.numericFontSize.TabIndex = 1;
            this.numericFontSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.numericFontSize, "Font size");
            this.numericFontSize.Value = new decimal(new int[] {
            40,
            0,
            0,
            0});
            this.numericFontSize.ValueChanged += new System.EventHandler(this.NumericUpDown_ChangedFontSize);
            this.numericCTS.AutoSize = true;
            this.numericCTS.Location = new System.Drawing.Point(111, 3);
            this.numericCTS.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
            this.numericCTS.Name = "numericCTS";
            this.numericCTS.Size = new System.Drawing.Size(50, 20);
            this.numericCTS.TabIndex = 3;
            this.numericCTS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip.SetToolTip(this.numericCTS, "Course to steer (CTS) \r\nCourse to destination.");
            this.numericCTS.ValueChanged += new System.EventHandler(this.NumericUpDown_ChangedCTS);
            this.labelFontSize.AutoSize = true;
            this.labelFontSize.Location = new System.Drawing.Point(2, 5);
            this.labelFontSize.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.labelFontSize.Name = "labelFontSize";
            this.labelFontSize.Size = new System.Drawing.Size(20, 13);
            this.labelFontSize.TabIndex = 0;
            this.labelFontSize.Text = "FS";
            this.toolTip.SetToolTip(this.labelFontSize, "Font and \r\nForm size.");
            this.labelCTS.AutoSize = true;
            this.labelCTS.Location = new System.Drawing.Point(80, 5);
            this.labelCTS.Margin = new System.Windows.Forms.Padding(2, 0, 0, 0);
            this.labelCTS.Name = "labelCTS";
            this.labelCTS.Size = new System.Drawing.Size(28, 13);
            this.labelCTS.TabIndex = 2;
            this.labelCTS.Text = "CTS";
            this.toolTip.SetToolTip(this.labelCTS, "Course to Steer \r\nto Way point.");
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            this.labelVMG.AutoSize = true;
            this.labelVMG.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelVMG.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelVMG.Font = new System.Drawing.Font("Microsoft Sans Serif", 39.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVMG.Location = new System.Drawing.Point(2, 27);
            this.labelVMG.Margin = new System.Windows.Forms.Padding(0);
            this.labelVMG.Name = "labelVMG";
            this.labelVMG.Padding = new System.Windows.Forms.Padding(20, 0, 6, 0);
            this.labelVMG.Size = new System.Drawing.Size(178, 185);
            this.labelVMG.TabIndex = 1;
            this.labelVMG.Text = "VMG\r\n00.0\r\nkts";
            this.labelVMG.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.panel.BackColor = System.Drawing.SystemColors.Control;
            this.panel.Controls.Add(this.numericFontSize);
            this.panel.Controls.Add(this.numericCTS);
            this.panel.Controls.Add(this.labelCTS);
            this.panel.Controls.Add(this.labelFontSize);
            this.panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel.Location = new System.Drawing.Point(2, 2);
            this.panel.Name = "panel";
            this.panel.Size = new System.Drawing.Size(174, 25);
            this.panel.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.Yellow;
            this.ClientSize = new System.Drawing.Size(178, 211);
            this.Controls.Add(this.labelVMG);
            this.Controls.Add(this.panel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(194, 250);
            this.Name = "FormVMG";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.ShowIcon = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Velocity Made Good (Knots)";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.numericFontSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericCTS)).EndInit();
            this.panel.ResumeLayout(false);
            this.panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

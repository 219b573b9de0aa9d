using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace MarinePlotter
{
   partial class FormAlarmDeparture
   {
      /// <summary>
      /// Required designer variable.
      /// </summary>
      IContainer components;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      void InitializeComponent()
      {
         Padding = new System.Windows.Forms.Padding(2, 2, 2, 2);
         components = new System.ComponentModel.Container();
         this.toolTip = new System.Windows.Forms.ToolTip(this.components);
         this.checkBoxSound = new System.Windows.Forms.CheckBox();
         this.checkBoxVoice = new System.Windows.Forms.CheckBox();
         this.checkBoxEnabled = new System.Windows.Forms.CheckBox();
         this.buttonTest = new System.Windows.Forms.Button();
         this.numericUpDownMargin = new System.Windows.Forms.NumericUpDown();
         this.label1 = new System.Windows.Forms.Label();
         this.buttonClose = new System.Windows.Forms.Button();
         ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMargin)).BeginInit();
         this.SuspendLayout();
         // 
         // checkBoxSound
         // 
         this.checkBoxSound.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.checkBoxSound.AutoSize = true;
         this.checkBoxSound.Checked = true;
         this.checkBoxSound.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxSound.Location = new System.Drawing.Point(12, 35);
         this.checkBoxSound.Name = "checkBoxSound";
         this.checkBoxSound.Size = new System.Drawing.Size(57, 17);
         this.checkBoxSound.TabIndex = 1;
         this.checkBoxSound.Text = "&Sound";
         this.toolTip.SetToolTip(this.checkBoxSound, "Check to play the departure alarm sound");
         this.checkBoxSound.UseVisualStyleBackColor = true;
         // 
         // checkBoxVoice
         // 
         this.checkBoxVoice.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.checkBoxVoice.AutoSize = true;
         this.checkBoxVoice.Checked = true;
         this.checkBoxVoice.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxVoice.Location = new System.Drawing.Point(12, 58);
         this.checkBoxVoice.Name = "checkBoxVoice";
         this.checkBoxVoice.Size = new System.Drawing.Size(53, 17);
         this.checkBoxVoice.TabIndex = 2;
         this.checkBoxVoice.Text = "&Voice";
         this.toolTip.SetToolTip(this.checkBoxVoice, "Check to announce a departure alarm");
         this.checkBoxVoice.UseVisualStyleBackColor = true;
         // 
         // checkBoxEnabled
         // 
         this.checkBoxEnabled.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.checkBoxEnabled.AutoSize = true;
         this.checkBoxEnabled.Checked = true;
         this.checkBoxEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
         this.checkBoxEnabled.Location = new System.Drawing.Point(12, 12);
         this.checkBoxEnabled.Name = "checkBoxEnabled";
         this.checkBoxEnabled.Size = new System.Drawing.Size(59, 17);
         this.checkBoxEnabled.TabIndex = 0;
         this.checkBoxEnabled.Text = "&Enable";
         this.toolTip.SetToolTip(this.checkBoxEnabled, "Check to enable the departure alarms");
         this.checkBoxEnabled.UseVisualStyleBackColor = true;
         // 
         // buttonTest
         // 
         this.buttonTest.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.buttonTest.Location = new System.Drawing.Point(122, 8);
         this.buttonTest.Name = "buttonTest";
         this.buttonTest.Size = new System.Drawing.Size(57, 23);
         this.buttonTest.TabIndex = 5;
         this.buttonTest.Text = "&Test";
         this.toolTip.SetToolTip(this.buttonTest, "Click to test the anchor alarm");
         this.buttonTest.UseVisualStyleBackColor = true;
         this.buttonTest.Click += new System.EventHandler(Button_Test);
         // 
         // numericUpDownMargin
         // 
         this.numericUpDownMargin.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.numericUpDownMargin.Location = new System.Drawing.Point(12, 101);
         this.numericUpDownMargin.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
         this.numericUpDownMargin.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.numericUpDownMargin.Name = "numericUpDownMargin";
         this.numericUpDownMargin.Size = new System.Drawing.Size(53, 20);
         this.numericUpDownMargin.TabIndex = 4;
         this.toolTip.SetToolTip(this.numericUpDownMargin, "Departure alarm margin in meters\r\n\r\nAdjust to filter out false alarms.");
         this.numericUpDownMargin.Value = new decimal(new int[] {
            20,
            0,
            0,
            0});
         // 
         // label1
         // 
         this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.label1.AutoSize = true;
         this.label1.Location = new System.Drawing.Point(9, 85);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(56, 13);
         this.label1.TabIndex = 3;
         this.label1.Text = "&Margin (m)";
         // 
         // buttonClose
         // 
         this.buttonClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
         this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.buttonClose.Location = new System.Drawing.Point(121, 37);
         this.buttonClose.Name = "buttonClose";
         this.buttonClose.Size = new System.Drawing.Size(58, 23);
         this.buttonClose.TabIndex = 6;
         this.buttonClose.Text = "Close";
         this.toolTip.SetToolTip(this.buttonClose, "Close the dialog");
         this.buttonClose.UseVisualStyleBackColor = true;
         this.buttonClose.Click += new System.EventHandler(Form_Close);
         // 
         // FormAlarmDeparture
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.AutoSize = true;
         this.CancelButton = this.buttonClose;
         this.ClientSize = new System.Drawing.Size(191, 134);
         this.Controls.Add(this.buttonClose);
         this.Controls.Add(this.label1);
         this.Controls.Add(this.numericUpDownMargin);
         this.Controls.Add(this.buttonTest);
         this.Controls.Add(this.checkBoxEnabled);
         this.Controls.Add(this.checkBoxVoice);
         this.Controls.Add(this.checkBoxSound);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "FormAlarmDeparture";
         this.ShowIcon = false;
         this.ShowInTaskbar = false;
         this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = " Departure Alarm";
         this.toolTip.SetToolTip(this, "Press F1 for Help");
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
         this.Load += new System.EventHandler(Form_Load);
         this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
         ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMargin)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      ToolTip toolTip;
      CheckBox checkBoxSound;
      CheckBox checkBoxVoice;
      CheckBox checkBoxEnabled;
      Button buttonTest;
      Label label1;
      public NumericUpDown numericUpDownMargin;
      private Button buttonClose;
   }
}

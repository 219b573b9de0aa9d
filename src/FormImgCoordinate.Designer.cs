namespace MarinePlotter
{
  partial class FormImgCoordinate
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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
    private void InitializeComponent()
    {
      Padding = new System.Windows.Forms.Padding(2);
      components = new System.ComponentModel.Container();
      textBoxLongitude = new System.Windows.Forms.TextBox();
      textBoxLatitude = new System.Windows.Forms.TextBox();
      label21 = new System.Windows.Forms.Label();
      buttonOkay = new System.Windows.Forms.Button();
      buttonCancel = new System.Windows.Forms.Button();
      toolTip = new System.Windows.Forms.ToolTip(components);
      pixelX = new System.Windows.Forms.NumericUpDown();
      pixelY = new System.Windows.Forms.NumericUpDown();
      buttonPaste = new System.Windows.Forms.Button();
      buttonN = new System.Windows.Forms.Button();
      buttonS = new System.Windows.Forms.Button();
      buttonE = new System.Windows.Forms.Button();
      buttonW = new System.Windows.Forms.Button();
      buttonDraw = new System.Windows.Forms.Button();
      label1 = new System.Windows.Forms.Label();
      label2 = new System.Windows.Forms.Label();
      groupBox1 = new System.Windows.Forms.GroupBox();
      label20 = new System.Windows.Forms.Label();
      label3 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)pixelX).BeginInit();
      ((System.ComponentModel.ISupportInitialize)pixelY).BeginInit();
      groupBox1.SuspendLayout();
      SuspendLayout();
      // textBoxLongitude
      textBoxLongitude.Location = new System.Drawing.Point(108, 91);
      textBoxLongitude.Name = "textBoxLongitude";
      textBoxLongitude.Size = new System.Drawing.Size(74, 20);
      textBoxLongitude.TabIndex = 3;
      toolTip.SetToolTip(textBoxLongitude, "Decimal degrees\r\n[+/-]DDD.dddddd\r\n\r\nDegrees and minutes\r\n[+/-]DDD MM.mmmmmm\r\n\r\nDeg" +
        "ree, Minutes, Seconds\r\n[+/-]DDD MM SS.ssssss");
      textBoxLongitude.WordWrap = false;
      textBoxLongitude.TextChanged += new System.EventHandler(Longitude_TextChanged);
      // textBoxLatitude
      textBoxLatitude.Location = new System.Drawing.Point(108, 54);
      textBoxLatitude.Name = "textBoxLatitude";
      textBoxLatitude.Size = new System.Drawing.Size(74, 20);
      textBoxLatitude.TabIndex = 1;
      toolTip.SetToolTip(textBoxLatitude, "Decimal degrees\r\n[+/-]DD.dddddd\r\n\r\nDegrees and minutes\r\n[+/-]DD MM.mmmmmm\r\n\r\nD" +
        "egrees, Minutes Seconds\r\n[+/-]DD MM SS.ssssss\r\n");
      textBoxLatitude.WordWrap = false;
      textBoxLatitude.TextChanged += new System.EventHandler(Latitude_TextChanged);
      // label21
      label21.AutoSize = true;
      label21.Location = new System.Drawing.Point(105, 76);
      label21.Name = "label21";
      label21.Size = new System.Drawing.Size(63, 13);
      label21.TabIndex = 2;
      label21.Text = "&2 Longitude";
      // buttonOkay
      buttonOkay.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      buttonOkay.Location = new System.Drawing.Point(280, 12);
      buttonOkay.Name = "buttonOkay";
      buttonOkay.Size = new System.Drawing.Size(75, 23);
      buttonOkay.TabIndex = 1;
      buttonOkay.Text = "Okay";
      toolTip.SetToolTip(buttonOkay, "Apply the settings and close the dialog");
      buttonOkay.UseVisualStyleBackColor = true;
      buttonOkay.VisibleChanged += new System.EventHandler(Form_VisibleChanged);
      buttonOkay.Click += new System.EventHandler(Button_Okay);
      // buttonCancel
      buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      buttonCancel.Location = new System.Drawing.Point(280, 42);
      buttonCancel.Name = "buttonCancel";
      buttonCancel.Size = new System.Drawing.Size(75, 23);
      buttonCancel.TabIndex = 2;
      buttonCancel.Text = "Cancel";
      toolTip.SetToolTip(buttonCancel, "Close the dialog");
      buttonCancel.UseVisualStyleBackColor = true;
      buttonCancel.Click += new System.EventHandler(Button_Cancel);
      // pixelX
      pixelX.Location = new System.Drawing.Point(32, 54);
      pixelX.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
      pixelX.Name = "pixelX";
      pixelX.Size = new System.Drawing.Size(70, 20);
      pixelX.TabIndex = 5;
      toolTip.SetToolTip(pixelX, "Adjust the bitmap \r\npixel location value.");
      // pixelY
      pixelY.Location = new System.Drawing.Point(32, 91);
      pixelY.Maximum = new decimal(new int[] { 99999, 0, 0, 0 });
      pixelY.Name = "pixelY";
      pixelY.Size = new System.Drawing.Size(70, 20);
      pixelY.TabIndex = 7;
      toolTip.SetToolTip(pixelY, "Adjust the bitmap \r\npixel location value.");
      // buttonPaste
      buttonPaste.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      buttonPaste.Location = new System.Drawing.Point(280, 71);
      buttonPaste.Name = "buttonPaste";
      buttonPaste.Size = new System.Drawing.Size(75, 23);
      buttonPaste.TabIndex = 3;
      buttonPaste.Text = "&Paste";
      toolTip.SetToolTip(buttonPaste, "Paste coordinate from clipboard. \r\nFrom MarinePlotter plot \r\nCopy coordinate.");
      buttonPaste.UseVisualStyleBackColor = true;
      buttonPaste.Click += new System.EventHandler(Button_Paste);
      // buttonN
      buttonN.Location = new System.Drawing.Point(188, 52);
      buttonN.Name = "buttonN";
      buttonN.Size = new System.Drawing.Size(24, 23);
      buttonN.TabIndex = 9;
      buttonN.Text = "&N";
      toolTip.SetToolTip(buttonN, "Move North");
      buttonN.UseVisualStyleBackColor = true;
      buttonN.Click += new System.EventHandler(Button_N);
      // buttonS
      buttonS.Location = new System.Drawing.Point(218, 52);
      buttonS.Name = "buttonS";
      buttonS.Size = new System.Drawing.Size(24, 23);
      buttonS.TabIndex = 10;
      buttonS.Text = "&S";
      toolTip.SetToolTip(buttonS, "Move South");
      buttonS.UseVisualStyleBackColor = true;
      buttonS.Click += new System.EventHandler(Button_S);
      // buttonE
      buttonE.Location = new System.Drawing.Point(218, 89);
      buttonE.Name = "buttonE";
      buttonE.Size = new System.Drawing.Size(24, 23);
      buttonE.TabIndex = 12;
      buttonE.Text = "&E";
      toolTip.SetToolTip(buttonE, "Move East");
      buttonE.UseVisualStyleBackColor = true;
      buttonE.Click += new System.EventHandler(Button_E);
      // buttonW
      buttonW.Location = new System.Drawing.Point(188, 89);
      buttonW.Name = "buttonW";
      buttonW.Size = new System.Drawing.Size(24, 23);
      buttonW.TabIndex = 11;
      buttonW.Text = "&W";
      toolTip.SetToolTip(buttonW, "Move West");
      buttonW.UseVisualStyleBackColor = true;
      buttonW.Click += new System.EventHandler(Button_W);
      // buttonDraw
      buttonDraw.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
      buttonDraw.Location = new System.Drawing.Point(280, 100);
      buttonDraw.Name = "buttonDraw";
      buttonDraw.Size = new System.Drawing.Size(75, 23);
      buttonDraw.TabIndex = 4;
      buttonDraw.Text = "&Draw";
      toolTip.SetToolTip(buttonDraw, "Draw the image in the \r\nMarinePlotter using the \r\nC1 and C2 coordinates \r\nafter " +
        "tweeking a value.");
      buttonDraw.UseVisualStyleBackColor = true;
      buttonDraw.Click += new System.EventHandler(Button_Draw);
      // label1
      label1.AutoSize = true;
      label1.Location = new System.Drawing.Point(12, 56);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(14, 13);
      label1.TabIndex = 4;
      label1.Text = "&X";
      // label2
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(12, 93);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(14, 13);
      label2.TabIndex = 6;
      label2.Text = "&Y";
      // groupBox1
      groupBox1.Controls.Add(label3);
      groupBox1.Controls.Add(buttonE);
      groupBox1.Controls.Add(buttonW);
      groupBox1.Controls.Add(buttonS);
      groupBox1.Controls.Add(buttonN);
      groupBox1.Controls.Add(textBoxLatitude);
      groupBox1.Controls.Add(label20);
      groupBox1.Controls.Add(label21);
      groupBox1.Controls.Add(textBoxLongitude);
      groupBox1.Controls.Add(label1);
      groupBox1.Controls.Add(pixelY);
      groupBox1.Controls.Add(pixelX);
      groupBox1.Controls.Add(label2);
      groupBox1.Location = new System.Drawing.Point(12, 12);
      groupBox1.Name = "groupBox1";
      groupBox1.Size = new System.Drawing.Size(256, 132);
      groupBox1.TabIndex = 0;
      groupBox1.TabStop = false;
      groupBox1.Text = "Geo-reference image pixel (x,y) and (lat,lon)";
      // label20
      label20.AutoSize = true;
      label20.Location = new System.Drawing.Point(105, 38);
      label20.Name = "label20";
      label20.Size = new System.Drawing.Size(54, 13);
      label20.TabIndex = 0;
      label20.Text = "&1 Latitude";
      // label3
      label3.AutoSize = true;
      label3.Location = new System.Drawing.Point(185, 38);
      label3.Name = "label3";
      label3.Size = new System.Drawing.Size(40, 13);
      label3.TabIndex = 8;
      label3.Text = "&Tweak";
      // FormImgCoordinate
      AcceptButton = buttonOkay;
      AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      AutoSize = true;
      CancelButton = buttonCancel;
      ClientSize = new System.Drawing.Size(367, 155);
      Controls.Add(buttonDraw);
      Controls.Add(buttonPaste);
      Controls.Add(groupBox1);
      Controls.Add(buttonCancel);
      Controls.Add(buttonOkay);
      FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      Name = "FormImgCoordinate";
      ShowIcon = false;
      ShowInTaskbar = false;
      SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      Text = " Enter the coordinate:";
      toolTip.SetToolTip(this, "Press F1 for Help");
      FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form_Closing);
      HelpRequested += new System.Windows.Forms.HelpEventHandler(Help_Requested);
      ((System.ComponentModel.ISupportInitialize)pixelX).EndInit();
      ((System.ComponentModel.ISupportInitialize)pixelY).EndInit();
      groupBox1.ResumeLayout(false);
      groupBox1.PerformLayout();
      ResumeLayout(false);
    }

    #endregion

    public System.Windows.Forms.TextBox textBoxLongitude;
    public System.Windows.Forms.TextBox textBoxLatitude;
    private System.Windows.Forms.Label label21;
    private System.Windows.Forms.Button buttonOkay;
    private System.Windows.Forms.Button buttonCancel;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.Button buttonPaste;
    private System.Windows.Forms.Button buttonE;
    private System.Windows.Forms.Button buttonW;
    private System.Windows.Forms.Button buttonS;
    private System.Windows.Forms.Button buttonN;
    private System.Windows.Forms.Button buttonDraw;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label20;
    public System.Windows.Forms.NumericUpDown pixelX;
    public System.Windows.Forms.NumericUpDown pixelY;
  }
}

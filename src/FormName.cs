/*
 * A small dialog for editing one name in a text box: callers fill it with SetText, show it, check
 * DialogResult, then read the result with GetText. Okay and Cancel set DialogResult and close the
 * form, and Enter and Escape reach them through AcceptButton and CancelButton. F1 opens help with
 * an empty topic.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
	//
	//--------------------------------------------------------------------------
	///	<summary>
	///
	///	Purpose:	Create a new name displayed edited in a Label
	///
	///	Created:	6-8-16
	///
	///	Dependencies:
	///
	///		-	ClassHelp
	///
	///	Revisions:
	///	
	///		-	12-16-16	Updated comments
	///
	///	</summary>
	//--------------------------------------------------------------------------
	//

	public class FormName : Form
	{
		/// <summary>
		/// Owns the tooltip and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonOkay;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.ToolTip toolTip;

		//	----------------
		//	Class Variables
		//	----------------

		private Label labelText;
		private TextBox textBox;

		//	----------------------
		//	Form Constructor
		//	----------------------

		public FormName()
		{
			InitializeComponent();
		}

		//	----------------------
		//	Class Helper functions
		//	----------------------

		public void SetText(string value)
		{
			// Trim is called on value directly, so a null argument throws.
			textBox.Text = value.Trim();
		}

		public string GetText()
		{
			// Trimmed again because the user may type surrounding spaces.
			return textBox.Text.Trim();
		}

		//	----------------
		//	Event Handlers
		//	----------------

		private void Button_Okay(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.Close();
		}

		private void Button_Cancel(object sender, EventArgs e)
		{
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Close();
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void Form_Load(object sender, System.EventArgs e)
		{
			// Focus has no effect on a control that is not yet visible, so the form is shown
			// first.
			this.Show();

			textBox.Focus();
		}

		//	--------------------
		//	Destructor Function
		//	--------------------

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonOkay = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelText = new System.Windows.Forms.Label();
			this.textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buttonOkay
			// 
			this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOkay.Location = new System.Drawing.Point(60, 5);
			this.buttonOkay.Name = "buttonOkay";
			this.buttonOkay.Size = new System.Drawing.Size(75, 23);
			this.buttonOkay.TabIndex = 3;
			this.buttonOkay.Text = "Okay";
			this.toolTip.SetToolTip(this.buttonOkay, "Apply the settings and close the dialog");
			this.buttonOkay.UseVisualStyleBackColor = true;
			this.buttonOkay.Click += new System.EventHandler(this.Button_Okay);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(141, 5);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 0;
			this.buttonCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.buttonCancel, "Close the dialog");
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new System.EventHandler(this.Button_Cancel);
			// 
			// labelText
			// 
			this.labelText.AutoSize = true;
			this.labelText.Location = new System.Drawing.Point(5, 10);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(38, 13);
			this.labelText.TabIndex = 1;
			this.labelText.Text = "Name:";
			// 
			// textBox
			// 
			this.textBox.AcceptsReturn = true;
			this.textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.textBox.Location = new System.Drawing.Point(5, 34);
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(211, 20);
			this.textBox.TabIndex = 2;
			this.textBox.WordWrap = false;
			// 
			// FormName
			// 
			this.AcceptButton = this.buttonOkay;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(221, 61);
			this.Controls.Add(this.textBox);
			this.Controls.Add(this.labelText);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOkay);
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(1024, 100);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(237, 100);
			this.Name = "FormName";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Name";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.Load += new System.EventHandler(this.Form_Load);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}//InitializeComponent()
		#endregion
	}
}

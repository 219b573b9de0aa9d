/*
 * Keeps one reusable tool window whose public check box turns plot alignment on and off. The form
 * is owned by the main plotter form and restores its saved location when it is created. Closing it
 * only unchecks the box and hides the window, so the same instance survives to be shown again. Its
 * location lives in user settings, and only the host writes them.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// Switches the plot into MCG drag and drop alignment: while checkBoxDragAndDrop is checked, a
	/// mouse drag on the plot gives the offset that the main form applies to the selected MCG (or to
	/// all visible MCGs). The main form clears the check box when the drag ends.
	/// </summary>
	public class FormMcgAlign : Form
	{
		protected Settings formSettings = new Settings();
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Label labelHelp;
		public CheckBox checkBoxDragAndDrop;

		public FormMcgAlign()
		{
			InitializeComponent();
			// Set before any closing so that Form_Closing can hand focus back to the main form.
			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		public void FormSettingsUpgrade()
		{
			// Only the host upgrades and saves settings; a client just reloads them.
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();
				formSettings.Save();
			}
			LoadFormSettings();
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();
			// The stored point, "-1, -1" by default, passes through
			// ClassForms.GetValidFormLocation with the current size before it becomes the form's
			// location.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
		}

		private void SaveFormSettings()
		{
			// Clients never write the shared settings.
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}

			// A minimized or maximized window reports a location that is not its restorable one,
			// so the state is reset before reading Location.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.Save();
		}

		private void Form_Close(object sender, EventArgs e)
		{
			Close();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// A hidden form must not leave the plot in drag and drop mode.
			checkBoxDragAndDrop.Checked = false;
			ClassHelp.Close(this, "");
			// Cancelling and hiding keeps the instance alive, so the next Show returns the same
			// window with the check box already cleared.
			e.Cancel = true;
			Hide();
			if (Owner != null)
			{
				Owner.Activate();
			}
			else
			{
				Console.WriteLine($"{Name}.Form_Closing: Owner == null, cannot activate!");
			}
		}

		public void FormFinalClose()
		{
			// Form_Closing never saves, so the location is written here first.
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
			this.components = new System.ComponentModel.Container();
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.checkBoxDragAndDrop = new System.Windows.Forms.CheckBox();
			this.labelHelp = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// checkBoxDragAndDrop
			// 
			this.checkBoxDragAndDrop.AutoSize = true;
			this.checkBoxDragAndDrop.Location = new System.Drawing.Point(12, 12);
			this.checkBoxDragAndDrop.Name = "checkBoxDragAndDrop";
			this.checkBoxDragAndDrop.Size = new System.Drawing.Size(140, 17);
			this.checkBoxDragAndDrop.TabIndex = 0;
			this.checkBoxDragAndDrop.Text = "&Drag and drop the MCG";
			this.toolTip.SetToolTip(this.checkBoxDragAndDrop, "Check, then drag a chart feature \r\nto where it belongs.");
			this.checkBoxDragAndDrop.UseVisualStyleBackColor = true;
			// 
			// labelHelp
			// 
			this.labelHelp.Location = new System.Drawing.Point(12, 38);
			this.labelHelp.Name = "labelHelp";
			this.labelHelp.Size = new System.Drawing.Size(290, 44);
			this.labelHelp.TabIndex = 1;
			this.labelHelp.Text = "Press the mouse on a point of the MCG, drag it to its true position and release. The " +
		"MCG selected in the MCG editor, or all visible MCGs, move by that offset.";
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(227, 88);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 2;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// FormMcgAlign
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(314, 123);
			this.Controls.Add(this.checkBoxDragAndDrop);
			this.Controls.Add(this.labelHelp);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMcgAlign";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " MCG Align";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		///     Intercept the default app settings to implement saving the form's location.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return (Point)this[nameof(FormLocation)]; }
				set { this[nameof(FormLocation)] = value; }
			}
		}
	}
}

/*
 * Keeps the two warning switches in the form settings and copies them into the ClassRNC warning
 * flags through CheckBox_Changed, on every click and once after each settings load. The window is
 * hidden rather than closed. Only a host writes the choices and the position, in FormFinalClose.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// Chooses which warnings an RNC or IMG chart gives when it opens: the chart is moved by an
	/// offset file, or its colours are changed by a palette file. The choices are kept in the
	/// form settings and mirrored in ClassRNC.bWarnOffset and ClassRNC.bWarnPalette.
	/// </summary>
	public class FormRncWarningOptions : Form
	{
		protected Settings formSettings = new Settings();
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Label labelWarn;
		public CheckBox checkBoxOffset;
		public CheckBox checkBoxPalette;

		public FormRncWarningOptions()
		{
			InitializeComponent();
			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		/// <summary>
		/// The host upgrades and saves the settings; LoadFormSettings then pushes them into the
		/// boxes and, through CheckBox_Changed, into ClassRNC.
		/// </summary>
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

		/// <summary>
		/// True while either warning is switched on.
		/// </summary>
		public bool HasWarnings()
		{
			// False only when both boxes are cleared.
			return checkBoxOffset.Checked || checkBoxPalette.Checked;
		}

		private void CheckBox_Changed(object sender, EventArgs e)
		{
			// Both flags are copied on every call, so either box's event keeps the two ClassRNC
			// flags in step.
			ClassRNC.bWarnOffset = checkBoxOffset.Checked;
			ClassRNC.bWarnPalette = checkBoxPalette.Checked;
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
			checkBoxOffset.Checked = formSettings.WarnOffset;
			checkBoxPalette.Checked = formSettings.WarnPalette;
			// Needed because CheckedChanged fires only on a real change: loading True into a box
			// the designer already checked raises no event, and the ClassRNC flags would keep
			// their old values.
			CheckBox_Changed(null, null);
		}

		private void SaveFormSettings()
		{
			// Clients never write the shared settings.
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}

			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			// The checkbox states are written together with the location; a client has returned
			// above and stores nothing.
			formSettings.WarnOffset = checkBoxOffset.Checked;
			formSettings.WarnPalette = checkBoxPalette.Checked;
			formSettings.Save();
		}

		private void Form_Close(object sender, EventArgs e)
		{
			Close();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			// The form is hidden, not closed, so the checkboxes stay readable while charts load.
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
			this.checkBoxOffset = new System.Windows.Forms.CheckBox();
			this.checkBoxPalette = new System.Windows.Forms.CheckBox();
			this.labelWarn = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(227, 82);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// labelWarn
			// 
			this.labelWarn.AutoSize = true;
			this.labelWarn.Location = new System.Drawing.Point(12, 9);
			this.labelWarn.Name = "labelWarn";
			this.labelWarn.Size = new System.Drawing.Size(230, 13);
			this.labelWarn.TabIndex = 0;
			this.labelWarn.Text = "Warn when an opened RNC or IMG chart uses:";
			// 
			// checkBoxOffset
			// 
			this.checkBoxOffset.AutoSize = true;
			this.checkBoxOffset.Checked = true;
			this.checkBoxOffset.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxOffset.Location = new System.Drawing.Point(24, 32);
			this.checkBoxOffset.Name = "checkBoxOffset";
			this.checkBoxOffset.Size = new System.Drawing.Size(180, 17);
			this.checkBoxOffset.TabIndex = 1;
			this.checkBoxOffset.Text = "an &offset (alignment) file";
			this.toolTip.SetToolTip(this.checkBoxOffset, "The chart is not drawn \r\nwhere it was published.");
			this.checkBoxOffset.UseVisualStyleBackColor = true;
			this.checkBoxOffset.CheckedChanged += new System.EventHandler(this.CheckBox_Changed);
			// 
			// checkBoxPalette
			// 
			this.checkBoxPalette.AutoSize = true;
			this.checkBoxPalette.Checked = true;
			this.checkBoxPalette.CheckState = System.Windows.Forms.CheckState.Checked;
			this.checkBoxPalette.Location = new System.Drawing.Point(24, 55);
			this.checkBoxPalette.Name = "checkBoxPalette";
			this.checkBoxPalette.Size = new System.Drawing.Size(180, 17);
			this.checkBoxPalette.TabIndex = 2;
			this.checkBoxPalette.Text = "a &palette (colour) file";
			this.toolTip.SetToolTip(this.checkBoxPalette, "The chart is not drawn \r\nin its published colours.");
			this.checkBoxPalette.UseVisualStyleBackColor = true;
			this.checkBoxPalette.CheckedChanged += new System.EventHandler(this.CheckBox_Changed);
			// 
			// FormRncWarningOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(314, 117);
			this.Controls.Add(this.labelWarn);
			this.Controls.Add(this.checkBoxOffset);
			this.Controls.Add(this.checkBoxPalette);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRncWarningOptions";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " RNC Warnings";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		///     Intercept the default app settings to implement saving the form's location and choices.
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

			/// <summary>
			/// Both warnings default to on, matching the checked boxes in InitializeComponent.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool WarnOffset
			{
				get { return (bool)this[nameof(WarnOffset)]; }
				set { this[nameof(WarnOffset)] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool WarnPalette
			{
				get { return (bool)this[nameof(WarnPalette)]; }
				set { this[nameof(WarnPalette)] = value; }
			}
		}
	}
}

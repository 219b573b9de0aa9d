/*
 * A small tool window that applies the CM93 cell-type choices to the CM93-to-MCG form
 * (ClassForms.formCM93toMCG) and mirrors that form's state back. Each checkbox handler passes a
 * group key and the new checked state to ToggleCheckBoxes, and UpdateCheckBoxes reads each group
 * back through IsChecked whenever the window becomes visible. A shared toggling flag keeps
 * programmatic checkbox changes from being sent back as user actions. Closing by the user only
 * hides the window; FormFinalClose saves the location and then really closes it.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Windows.Forms;
using System.Drawing;

namespace MarinePlotter
{
	public class FormCM93SelectGroup : System.Windows.Forms.Form
	{
		//Thie Select CM93 Cell groups Form.
		private bool toggling = false;
		/// <summary>
		/// Set only by FormFinalClose, so that Form_Closing lets that one close go through instead
		/// of hiding the window.
		/// </summary>
		private bool finalClose = false;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.GroupBox groupBoxSelect;
		/// <summary>
		/// The checkboxes are public so other forms can read or set them; setting one here raises
		/// its CheckedChanged handler unless toggling is true.
		/// </summary>
		public System.Windows.Forms.CheckBox checkBoxAll;
		public System.Windows.Forms.CheckBox checkBoxMCG;
		public System.Windows.Forms.CheckBox checkBoxZ;
		public System.Windows.Forms.CheckBox checkBoxA;
		public System.Windows.Forms.CheckBox checkBoxB;
		public System.Windows.Forms.CheckBox checkBoxC;
		public System.Windows.Forms.CheckBox checkBoxD;
		public System.Windows.Forms.CheckBox checkBoxE;
		public System.Windows.Forms.CheckBox checkBoxF;
		public System.Windows.Forms.CheckBox checkBoxG;
		private System.Windows.Forms.Button buttonUnselectAll;
		private System.Windows.Forms.Label labelStatus;

		/// <summary>
		/// Per-user settings holding only the saved window location; shared between host and
		/// client, which is why saving and upgrading check ThisIsHost or ThisIsClient.
		/// </summary>
		protected Settings formSettings = new Settings();

		public FormCM93SelectGroup()
		{
			InitializeComponent();
			
			// The owner is the main plotter window, which Form_Closing activates when this window
			// is hidden.
			this.Owner = ClassForms.formMarinePlotter;
			
			LoadFormSettings();
		}

		#region Public functions

		/// <summary>
		/// Settings.Upgrade and Save run only on the host; both host and client then reload so the
		/// location reflects the current files.
		/// </summary>
		public void FormSettingsUpgrade()
		//Upgrade the user settings to reflect new parameters
		//after a new program version (assembly) was installed.
		{
			if (ClassForms.formMarinePlotter.ThisIsHost())  //only do this when this plotter instance hosts the client
			{                                               //because a client uses the host's settings files.
				formSettings.Upgrade();
				formSettings.Save();
			}
			
			LoadFormSettings();
		}

		#endregion

		#region CheckBox and Button events

		/// <summary>
		/// Each checkbox handler follows the same order: take the guard, show the status label and
		/// wait cursor, let pending events paint them, show the main wait message, apply the group
		/// key with the new state, then undo each step in reverse.
		/// </summary>
		private void Checkbox_All(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;   // Prevent unwanted recursion.
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			// Lets the label and cursor changes paint before the possibly long ToggleCheckBoxes
			// call blocks the UI thread.
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling [X] boxes in CM93 to MCG . . . please wait", false, false);
			// "All" covers every cell; unchecking this box passes false and so clears every cell
			// the same way.
			ClassForms.formCM93toMCG.ToggleCheckBoxes("All", checkBoxAll.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_MCG(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling MCG [X] boxes in CM93 to MCG . . . please wait", false, false);
			// The key here is lowercase "mcg", matching the key UpdateCheckBoxes passes to
			// IsChecked.
			ClassForms.formCM93toMCG.ToggleCheckBoxes("mcg", checkBoxMCG.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_Z(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling Z [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("Z", checkBoxZ.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_A(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling A [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("A", checkBoxA.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_B(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling B [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("B", checkBoxB.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_C(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling C [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("C", checkBoxC.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_D(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling D [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("D", checkBoxD.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_E(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling E [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("E", checkBoxE.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_F(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling F [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("F", checkBoxF.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		private void Checkbox_G(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			labelStatus.Show();
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formMarinePlotter.ShowWait(
				true,
				"Toggling G [X] boxes in CM93 to MCG . . . please wait", false, false);
			ClassForms.formCM93toMCG.ToggleCheckBoxes("G", checkBoxG.Checked);
			ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
			this.UseWaitCursor = false;
			labelStatus.Hide();
			toggling = false;
		}

		/// <summary>
		/// Lets the other form set or clear the guard around its own changes to these checkboxes,
		/// so their CheckedChanged handlers return at once.
		/// </summary>
		public void SetBusy(bool value)
		{
			// This function is only used to prevent recursion soome weird way the event handler
			//(CheckBoxAll) redirects to this class.  I am not sure what the cause is.
			toggling = value;
		}

		/// <summary>
		/// The guard is not taken here, so each box that actually changes from true to false runs
		/// its own handler and calls ToggleCheckBoxes with false, one group at a time. A caller
		/// that wants only the visual change should call SetBusy(true) first and SetBusy(false)
		/// afterwards.
		/// </summary>
		public void UncheckAll()
		{
			checkBoxAll.Checked = false;
			checkBoxMCG.Checked = false;
			checkBoxZ.Checked = false;
			checkBoxA.Checked = false;
			checkBoxB.Checked = false;
			checkBoxC.Checked = false;
			checkBoxD.Checked = false;
			checkBoxE.Checked = false;
			checkBoxF.Checked = false;
			checkBoxG.Checked = false;
		}

		/// <summary>
		/// Pulls each group's state from the CM93-to-MCG form into the matching checkbox. The guard
		/// is held for the whole update and released in finally, so the setters do not call
		/// ToggleCheckBoxes, and an exception does not leave the form stuck ignoring events.
		/// checkBoxAll is not read back and keeps its last value.
		/// </summary>
		public void UpdateCheckBoxes()
		{
			toggling = true;
			try
			{
				checkBoxZ.Checked = ClassForms.formCM93toMCG.IsChecked("Z");
				checkBoxA.Checked = ClassForms.formCM93toMCG.IsChecked("A");
				checkBoxB.Checked = ClassForms.formCM93toMCG.IsChecked("B");
				checkBoxC.Checked = ClassForms.formCM93toMCG.IsChecked("C");
				checkBoxD.Checked = ClassForms.formCM93toMCG.IsChecked("D");
				checkBoxE.Checked = ClassForms.formCM93toMCG.IsChecked("E");
				checkBoxF.Checked = ClassForms.formCM93toMCG.IsChecked("F");
				checkBoxG.Checked = ClassForms.formCM93toMCG.IsChecked("G");
				checkBoxMCG.Checked = ClassForms.formCM93toMCG.IsChecked("mcg");
				ClassForms.formMarinePlotter.DoPendingEvents();   //Make sure the updates show before next step.
				this.Refresh();
			}
			finally
			{
				toggling = false;
			}
		}

		/// <summary>
		/// Clears every cell selection on the CM93-to-MCG form but leaves these checkboxes
		/// unchanged; they are refreshed the next time the window becomes visible.
		/// </summary>
		private void Button_UnselectAll(System.Object sender, System.EventArgs e)
		{
			if (toggling) return;
			toggling = true;
			this.UseWaitCursor = true;
			ClassForms.formMarinePlotter.DoPendingEvents();
			ClassForms.formCM93toMCG.UnselectAllCells();
			this.UseWaitCursor = false;
			toggling = false;
		}

		#endregion

		#region Functions related to General Events
		
		private void Help_Requested
			(object sender,
			System.Windows.Forms.HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		#endregion

		#region Form Handling

		/// <summary>
		/// Reload discards unsaved in-memory values. GetValidFormLocation is given the saved point
		/// (default -1, -1 on first use) and this form's size, and its result becomes the window
		/// position.
		/// </summary>
		private void LoadFormSettings()
		{
			formSettings.Reload();   //Get user settings.

			//Move the form to its previous location
			this.Location = ClassForms.GetValidFormLocation(formSettings.FormLocation,
				this.Size, true);
		}

		private void SaveFormSettings()
		{
			// Clients use the host's settings files, so only the host writes them.
			if (ClassForms.formMarinePlotter.ThisIsClient()) return;  //Do nothing if it's a client.
			// Restores the normal window state first, so the location saved is the position of the
			// normal window.
			this.WindowState = FormWindowState.Normal;
			formSettings.FormLocation = this.Location;  //Save the location of this form

			formSettings.Save();  // Save all settings
		}

		private void Form_Load(System.Object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Wired to buttonClose, which is also the CancelButton, so Esc and the button both come
		/// here; the close is then turned into a hide by Form_Closing.
		/// </summary>
		private void Form_Close(System.Object sender, System.EventArgs e)
		{			
			this.Close();
		}

		private void Form_Closing
			(object sender,
			System.Windows.Forms.FormClosingEventArgs e)
		{
			ClassHelp.Close(this, "");
			// A final close or any close not started by the user, such as the application or owner
			// shutting down, is let through unchanged.
			if (finalClose || e.CloseReason != CloseReason.UserClosing) return;
			// The close is cancelled and the form hidden, so the single instance and its checkbox
			// state live on for reuse. Only FormFinalClose or the owner closing is meant to end it.
			e.Cancel = true;   //We will cancel the closing of the form because we may want to come back.
			Hide();
			// Activating the owner returns focus to the plotter window after this one is hidden.
			if (Owner != null) Owner.Activate();  //Force MarinePlotter to get focus
			else Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");

		}

		/// <summary>
		/// This calls Close, which goes through Form_Closing without being cancelled. Settings
		/// are saved before that point, so the location is kept.
		/// </summary>
		public void FormFinalClose()
		{  //Called when the program is about to close.  Do not cancel the close event.
			// The location is saved while the form is still open, before finalClose lets
			// Form_Closing pass the close through.
			SaveFormSettings();
			finalClose = true;
			Close();
		}

		/// <summary>
		/// Each time the hidden window is shown again, the checkboxes are resynchronised with the
		/// current cell selection.
		/// </summary>
		private void Form_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible) UpdateCheckBoxes();
		}

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// Disposing components also disposes the tooltip, which was created with that container.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Besides layout, this wires each checkbox's CheckedChanged event to its handler and hooks
		/// the form's closing, visibility and help events.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonUnselectAll = new System.Windows.Forms.Button();
			this.checkBoxAll = new System.Windows.Forms.CheckBox();
			this.checkBoxMCG = new System.Windows.Forms.CheckBox();
			this.checkBoxZ = new System.Windows.Forms.CheckBox();
			this.checkBoxA = new System.Windows.Forms.CheckBox();
			this.checkBoxB = new System.Windows.Forms.CheckBox();
			this.checkBoxC = new System.Windows.Forms.CheckBox();
			this.checkBoxD = new System.Windows.Forms.CheckBox();
			this.checkBoxE = new System.Windows.Forms.CheckBox();
			this.checkBoxF = new System.Windows.Forms.CheckBox();
			this.checkBoxG = new System.Windows.Forms.CheckBox();
			this.groupBoxSelect = new System.Windows.Forms.GroupBox();
			this.labelStatus = new System.Windows.Forms.Label();
			this.groupBoxSelect.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(133, 19);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// buttonUnselectAll
			// 
			this.buttonUnselectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonUnselectAll.Location = new System.Drawing.Point(133, 48);
			this.buttonUnselectAll.Name = "buttonUnselectAll";
			this.buttonUnselectAll.Size = new System.Drawing.Size(75, 23);
			this.buttonUnselectAll.TabIndex = 2;
			this.buttonUnselectAll.Text = "&Unselect all";
			this.toolTip.SetToolTip(this.buttonUnselectAll, "Uncheck all \r\nCM93 cells.");
			this.buttonUnselectAll.UseVisualStyleBackColor = true;
			this.buttonUnselectAll.Click += new System.EventHandler(this.Button_UnselectAll);
			// 
			// checkBoxAll
			// 
			this.checkBoxAll.AutoSize = true;
			this.checkBoxAll.Location = new System.Drawing.Point(17, 19);
			this.checkBoxAll.Name = "checkBoxAll";
			this.checkBoxAll.Size = new System.Drawing.Size(92, 17);
			this.checkBoxAll.TabIndex = 0;
			this.checkBoxAll.Text = "All CM93 cells";
			this.checkBoxAll.UseVisualStyleBackColor = true;
			this.checkBoxAll.CheckedChanged += new System.EventHandler(this.Checkbox_All);
			// 
			// checkBoxMCG
			// 
			this.checkBoxMCG.AutoSize = true;
			this.checkBoxMCG.Location = new System.Drawing.Point(17, 42);
			this.checkBoxMCG.Name = "checkBoxMCG";
			this.checkBoxMCG.Size = new System.Drawing.Size(89, 17);
			this.checkBoxMCG.TabIndex = 1;
			this.checkBoxMCG.Text = "with &mcg-files";
			this.checkBoxMCG.UseVisualStyleBackColor = true;
			this.checkBoxMCG.CheckedChanged += new System.EventHandler(this.Checkbox_MCG);
			// 
			// checkBoxZ
			// 
			this.checkBoxZ.AutoSize = true;
			this.checkBoxZ.Location = new System.Drawing.Point(17, 65);
			this.checkBoxZ.Name = "checkBoxZ";
			this.checkBoxZ.Size = new System.Drawing.Size(56, 17);
			this.checkBoxZ.TabIndex = 2;
			this.checkBoxZ.Text = "&Z type";
			this.checkBoxZ.UseVisualStyleBackColor = true;
			this.checkBoxZ.CheckedChanged += new System.EventHandler(this.Checkbox_Z);
			// 
			// checkBoxA
			// 
			this.checkBoxA.AutoSize = true;
			this.checkBoxA.Location = new System.Drawing.Point(17, 88);
			this.checkBoxA.Name = "checkBoxA";
			this.checkBoxA.Size = new System.Drawing.Size(56, 17);
			this.checkBoxA.TabIndex = 3;
			this.checkBoxA.Text = "&A type";
			this.checkBoxA.UseVisualStyleBackColor = true;
			this.checkBoxA.CheckedChanged += new System.EventHandler(this.Checkbox_A);
			// 
			// checkBoxB
			// 
			this.checkBoxB.AutoSize = true;
			this.checkBoxB.Location = new System.Drawing.Point(17, 111);
			this.checkBoxB.Name = "checkBoxB";
			this.checkBoxB.Size = new System.Drawing.Size(56, 17);
			this.checkBoxB.TabIndex = 4;
			this.checkBoxB.Text = "&B type";
			this.checkBoxB.UseVisualStyleBackColor = true;
			this.checkBoxB.CheckedChanged += new System.EventHandler(this.Checkbox_B);
			// 
			// checkBoxC
			// 
			this.checkBoxC.AutoSize = true;
			this.checkBoxC.Location = new System.Drawing.Point(17, 134);
			this.checkBoxC.Name = "checkBoxC";
			this.checkBoxC.Size = new System.Drawing.Size(56, 17);
			this.checkBoxC.TabIndex = 5;
			this.checkBoxC.Text = "&C type";
			this.checkBoxC.UseVisualStyleBackColor = true;
			this.checkBoxC.CheckedChanged += new System.EventHandler(this.Checkbox_C);
			// 
			// checkBoxD
			// 
			this.checkBoxD.AutoSize = true;
			this.checkBoxD.Location = new System.Drawing.Point(17, 157);
			this.checkBoxD.Name = "checkBoxD";
			this.checkBoxD.Size = new System.Drawing.Size(57, 17);
			this.checkBoxD.TabIndex = 6;
			this.checkBoxD.Text = "&D type";
			this.checkBoxD.UseVisualStyleBackColor = true;
			this.checkBoxD.CheckedChanged += new System.EventHandler(this.Checkbox_D);
			// 
			// checkBoxE
			// 
			this.checkBoxE.AutoSize = true;
			this.checkBoxE.Location = new System.Drawing.Point(17, 180);
			this.checkBoxE.Name = "checkBoxE";
			this.checkBoxE.Size = new System.Drawing.Size(56, 17);
			this.checkBoxE.TabIndex = 7;
			this.checkBoxE.Text = "&E type";
			this.checkBoxE.UseVisualStyleBackColor = true;
			this.checkBoxE.CheckedChanged += new System.EventHandler(this.Checkbox_E);
			// 
			// checkBoxF
			// 
			this.checkBoxF.AutoSize = true;
			this.checkBoxF.Location = new System.Drawing.Point(17, 203);
			this.checkBoxF.Name = "checkBoxF";
			this.checkBoxF.Size = new System.Drawing.Size(55, 17);
			this.checkBoxF.TabIndex = 8;
			this.checkBoxF.Text = "&F type";
			this.checkBoxF.UseVisualStyleBackColor = true;
			this.checkBoxF.CheckedChanged += new System.EventHandler(this.Checkbox_F);
			// 
			// checkBoxG
			// 
			this.checkBoxG.AutoSize = true;
			this.checkBoxG.Location = new System.Drawing.Point(17, 226);
			this.checkBoxG.Name = "checkBoxG";
			this.checkBoxG.Size = new System.Drawing.Size(57, 17);
			this.checkBoxG.TabIndex = 9;
			this.checkBoxG.Text = "&G type";
			this.checkBoxG.UseVisualStyleBackColor = true;
			this.checkBoxG.CheckedChanged += new System.EventHandler(this.Checkbox_G);
			// 
			// groupBoxSelect
			// 
			this.groupBoxSelect.Controls.Add(this.checkBoxAll);
			this.groupBoxSelect.Controls.Add(this.checkBoxG);
			this.groupBoxSelect.Controls.Add(this.checkBoxMCG);
			this.groupBoxSelect.Controls.Add(this.checkBoxF);
			this.groupBoxSelect.Controls.Add(this.checkBoxZ);
			this.groupBoxSelect.Controls.Add(this.checkBoxE);
			this.groupBoxSelect.Controls.Add(this.checkBoxA);
			this.groupBoxSelect.Controls.Add(this.checkBoxD);
			this.groupBoxSelect.Controls.Add(this.checkBoxB);
			this.groupBoxSelect.Controls.Add(this.checkBoxC);
			this.groupBoxSelect.Location = new System.Drawing.Point(5, 4);
			this.groupBoxSelect.Name = "groupBoxSelect";
			this.groupBoxSelect.Size = new System.Drawing.Size(122, 253);
			this.groupBoxSelect.TabIndex = 1;
			this.groupBoxSelect.TabStop = false;
			this.groupBoxSelect.Text = "&Cells";
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.BackColor = System.Drawing.Color.Yellow;
			this.labelStatus.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelStatus.Location = new System.Drawing.Point(133, 112);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(75, 36);
			this.labelStatus.TabIndex = 3;
			this.labelStatus.Text = "Toggling\r\nPlease wait.";
			this.labelStatus.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.labelStatus.Visible = false;
			// 
			// FormCM93SelectGroup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(216, 261);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.buttonUnselectAll);
			this.Controls.Add(this.groupBoxSelect);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(232, 300);
			this.Name = "FormCM93SelectGroup";
			this.Padding = new System.Windows.Forms.Padding(2);
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " CM93 Select Groups";
			this.toolTip.SetToolTip(this, "Press F1 for Help");
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.groupBoxSelect.ResumeLayout(false);
			this.groupBoxSelect.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// Typed wrapper over the base settings class; FormLocation is stored and read through the
		/// "FormLocation" key.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			/// <summary>
			/// User-scoped, so each user keeps their own window position; the default "-1, -1" is
			/// what LoadFormSettings receives before anything has been saved.
			/// </summary>
			[UserScopedSetting()]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return (Point)(this["FormLocation"]); }
				set { this["FormLocation"] = value; }
			}
		}
	}
}

/*
 * Provides a tool window where the user picks a loaded RNC chart, sees its x/y offset, and resets,
 * saves or deletes that offset. While the form is visible, a timer polls ClassRNC.RncList about
 * every 432 ms. Each tick refills the chart list when its count changes, then enables or disables
 * each control from the selected chart's offset and from whether its offset file exists. The
 * public modified flag enables Save and triggers a save prompt when the chart changes or the form
 * closes; in this class it is only ever cleared. A user close hides the form, and only
 * FormFinalClose stores the window bounds and really closes it.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
	public class FormRncAlign : Form
	{
		/// <summary>
		/// Public so other code can mark unsaved changes; here it is only cleared (after save,
		/// reset, delete or a save prompt), and each timer tick copies it into buttonSave.Enabled.
		/// </summary>
		public bool modified = false;

		/// <summary>
		/// Last chart the user selected, kept so a real change can be detected and the save prompt
		/// can name the chart being left; several methods declare a local of the same name that
		/// hides this field.
		/// </summary>
		private string selectedChart = "";
		/// <summary>
		/// Set only by FormFinalClose, so Form_Closing lets that close through instead of
		/// cancelling it and hiding.
		/// </summary>
		private bool finalClose = false;
		protected Settings formSettings = new Settings();
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Button buttonSave;
		private Label labelFile;
		private Button buttonDelete;
		private Label label2;
		public CheckBox checkBoxCreateOffset;
		private System.Windows.Forms.Timer timerChartCheck;
		private Label label1;
		public ComboBox comboBoxChart;
		private Button buttonReset;
		public Label labelOffset;
		public CheckBox checkBoxModifyOffset;

		public FormRncAlign()
		{
			InitializeComponent();
			// An owner is needed so that hiding on close can reactivate the main window.
			Owner = ClassForms.formMarinePlotter;
			LoadFormSettings();
		}

		public void FormSettingsUpgrade()
		{
			// Only the host upgrades and writes the stored settings; a client just reloads them.
			if (ClassForms.formMarinePlotter.ThisIsHost())
			{
				formSettings.Upgrade();		// if we need to upgrade the settings from a previous version
				formSettings.Save();
			}
			LoadFormSettings();
		}

		private void UpdateComboBox()
		{
			comboBoxChart.Items.Clear();
			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				string chartName = rnc.GetChartName();
				comboBoxChart.Items.Add(chartName);
			}
			// With one chart it is selected automatically; with several, the previous selection is
			// restored by name.
			switch (comboBoxChart.Items.Count)
			{
				case 0:
					selectedChart = "";
					break;
				case 1:
					comboBoxChart.SelectedIndex = 0;
					break;
				default:
					if (!string.IsNullOrWhiteSpace(selectedChart))
					{
						comboBoxChart.SelectedItem = selectedChart;
					}

					break;
			}
		}

		/// <summary>
		/// Whether the user answers Yes or No, modified is cleared afterwards, so the prompt is
		/// shown once per change.
		/// </summary>
		private void ShouldSave()
		{
			if (modified)
			{
				DialogResult result;
				result = MessageBox.Show(this, $"Chart: {selectedChart}\r\n\r\n" +
											   "Do you want to save the changes?", "The RNC Alignment data has changed", MessageBoxButtons.YesNo);
				if (result == DialogResult.Yes)
				{
					// A null sender makes Button_Save use the stored selectedChart rather than the
					// combo's current item, which matters because on a chart change the combo
					// already shows the new chart.
					Button_Save(null, null);
				}

				modified = false;
			}
		}

		private void CheckBox_Create(object sender, EventArgs e)
		{
			if (checkBoxCreateOffset.Checked)
			{
				ClassForms.formMarinePlotter.SetOffsetMode();
			}
		}

		private void CheckBox_Modify(object sender, EventArgs e)
		{
			if (checkBoxModifyOffset.Checked)
			{
				ClassForms.formMarinePlotter.SetOffsetMode();
			}
		}

		private void ComboBox_ChartChanged(object sender, EventArgs e)
		{
			// The field is compared before it is updated, so the prompt and the save both apply to
			// the chart being left, not the newly chosen one.
			if (selectedChart != (string)comboBoxChart.SelectedItem)
			{
				ShouldSave();
			}
			selectedChart = (string)comboBoxChart.SelectedItem;
		}

		/// <summary>
		/// Zeroes only the in-memory offset of the first chart whose name matches and asks for a
		/// redraw; the offset file on disk is left as it is.
		/// </summary>
		private void Button_Reset(object sender, EventArgs e)
		{
			buttonReset.Enabled = false;
			buttonSave.Enabled = false;
			string selectedChart = (string)comboBoxChart.SelectedItem;
			if (string.IsNullOrWhiteSpace(selectedChart))
			{
				return;
			}

			bool redraw = false;
			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				string chartName = rnc.GetChartName();
				if (selectedChart == chartName)
				{
					rnc.xOffset = 0;
					rnc.yOffset = 0;
					modified = false;
					redraw = true;
					break;
				}
			}

			if (redraw)
			{
				ClassForms.formMarinePlotter.ShouldRedraw();
			}
		}

		private void Button_Save(object sender, EventArgs e)
		{
			buttonReset.Enabled = false;
			buttonSave.Enabled = false;
			Invalidate(); // allow parent to handle the disable refresh
			// The original selectedChart is used when called from ShouldSave (null sender); a
			// button click uses the combo's current item.
			string selectedChart = sender == null ? this.selectedChart : (string)comboBoxChart.SelectedItem;
			if (string.IsNullOrWhiteSpace(selectedChart))
			{
				return;
			}

			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				ClassForms.formMarinePlotter.DoPendingEvents();
				string chartName = rnc.GetChartName();
				if (selectedChart == chartName)
				{
					// The check uses absolute values, so xOffset -0.25 counts as large and the
					// prompt shows "dx [-0.250000] > 0.1"; answering No returns with modified
					// still set.
					bool large_x = (Math.Abs(rnc.xOffset) > 0.1);
					bool large_y = (Math.Abs(rnc.yOffset) > 0.1);
					if (large_x || large_y)
					{
						DialogResult result;
						result = MessageBox.Show(this, $"{(large_x ? $"dx [{rnc.xOffset:F6}] > 0.1\r\n" : "")}" +
													   $"{(large_y ? $"dy [{rnc.yOffset:F6}] > 0.1\r\n" : "")}" +
													   "\r\n" +
													   "Do you really want to save the offset?", "Verify large charge in chart placement", MessageBoxButtons.YesNo);
						if (result == DialogResult.No)
						{
							return;
						}
					}

					Invalidate(); // allow parent to handle the disable refresh
					ClassForms.formMarinePlotter.DoPendingEvents();
					// If the write fails, the method returns before clearing modified, so the
					// change stays pending.
					if (!ClassRNC.ChartOffsetWrite(rnc))
					{
						return;
					}

					break;
				}
			}

			modified = false;
		}

		/// <summary>
		/// The file is deleted before the in-memory offset is dropped; if File.Delete throws, the
		/// error is logged and the chart keeps its offset.
		/// </summary>
		private void Button_Delete(object sender, EventArgs e)
		{
			buttonDelete.Enabled = false;
			buttonReset.Enabled = false;
			buttonSave.Enabled = false;
			string selectedChart = (string)comboBoxChart.SelectedItem;
			if (string.IsNullOrWhiteSpace(selectedChart))
			{
				return;
			}

			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				string chartName = rnc.GetChartName();
				if (selectedChart == chartName)
				{
					string filename = ClassRNC.GetOffsetFile(rnc.pathname);
					if (File.Exists(filename))
					{
						try
						{
							File.Delete(filename);
						}
						catch (Exception ex)
						{
							ClassErrors.Write("Error1802", "FormRncAlign", $".FormRncAlign.Button_Delete ... {ex.Message}");
							return;
						}
					}

					ClassRNC.ChartOffsetDelete(rnc);
					labelOffset.Hide();
					modified = false;
					return;
				}
			}
		}

		private void Timer_ChartCheck(object sender, EventArgs e)
		{
			string selectedChart = (string)comboBoxChart.SelectedItem;
			// Refills the list whenever its count differs from RncList, so charts loaded or
			// unloaded elsewhere are picked up.
			if (ClassRNC.RncList.Count > 0 && comboBoxChart.Items.Count != ClassRNC.RncList.Count)
			{
				UpdateComboBox();
			}

			if (!string.IsNullOrWhiteSpace(selectedChart))
			{
				foreach (ClassRncData rnc in ClassRNC.RncList)
				{
					if (rnc.GetChartName() == selectedChart)
					{
						checkBoxCreateOffset.Enabled = true;
						string offsetFile = ClassRNC.GetOffsetFile(rnc.pathname);
						// Reset and Modify require a nonzero offset; Delete and the yellow offset
						// label require the offset file to exist.
						buttonReset.Enabled = rnc.xOffset != 0 || rnc.yOffset != 0;
						labelOffset.Text = $"{rnc.xOffset:F6}x {rnc.yOffset:F6}y";
						checkBoxModifyOffset.Enabled = rnc.xOffset != 0 || rnc.yOffset != 0;
						buttonDelete.Enabled = File.Exists(offsetFile);
						labelOffset.Visible = File.Exists(offsetFile);
						buttonSave.Enabled = modified;
						labelFile.Text = offsetFile;
						return;
					}
				}
			}

			// Reached when nothing is selected or the selected name is no longer loaded: every
			// action is disabled and both checkboxes are unchecked.
			checkBoxModifyOffset.Enabled = false;
			checkBoxModifyOffset.Checked = false;
			checkBoxCreateOffset.Enabled = false;
			checkBoxCreateOffset.Checked = false;
			buttonDelete.Enabled = false;
			buttonReset.Enabled = false;
			buttonSave.Enabled = false;
			if (ClassRNC.RncList.Count == 0)
			{
				labelFile.Text = "No RNCs loaded";
				comboBoxChart.Items.Clear();
			}
			else
			{
				labelFile.Text = "";
			}
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();
			Size desiredSize = formSettings.FormSize;
			// GetValidFormLocation may adjust the stored size through ref, so Size is applied only
			// after the location is chosen.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref desiredSize, true);
			Size = desiredSize;
		}

		private void SaveFormSettings()
		{
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}

			// Restoring the normal state first makes sure the stored Location and Size are the
			// restored bounds rather than minimized or maximized ones.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}

		private void Form_Load(object sender, EventArgs e) { }


		private void Form_Close(object sender, EventArgs e)
		{
			Close();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Runs on every close, including one that only hides, so pending changes are offered
			// for saving each time.
			ShouldSave();
			checkBoxCreateOffset.Enabled = false;
			checkBoxCreateOffset.Checked = false;
			ClassHelp.Close(this, "");
			// Cancelling the close and hiding keeps the form instance reusable; only
			// FormFinalClose saves settings before its Close, and that close, like an owner or
			// application shutdown, is let through.
			if (finalClose || e.CloseReason != CloseReason.UserClosing)
			{
				return;
			}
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
			finalClose = true;
			Close();
		}

		private void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				// The timer runs only while the form is shown; the combo is refilled immediately
				// instead of waiting for the first tick.
				timerChartCheck.Start();
				UpdateComboBox();
			}
			else
			{
				timerChartCheck.Stop();
			}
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
			Padding = new Padding(2);
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRncAlign));
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonDelete = new System.Windows.Forms.Button();
			this.checkBoxCreateOffset = new System.Windows.Forms.CheckBox();
			this.comboBoxChart = new System.Windows.Forms.ComboBox();
			this.buttonReset = new System.Windows.Forms.Button();
			this.checkBoxModifyOffset = new System.Windows.Forms.CheckBox();
			this.labelFile = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.timerChartCheck = new System.Windows.Forms.Timer(this.components);
			this.label1 = new System.Windows.Forms.Label();
			this.labelOffset = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(315, 120);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 0;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// buttonSave
			// 
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new System.Drawing.Point(315, 62);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 9;
			this.buttonSave.Text = "&Save";
			this.toolTip.SetToolTip(this.buttonSave, "Save the alignment to \r\nthe chart alignment file.");
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.Button_Save);
			// 
			// buttonDelete
			// 
			this.buttonDelete.Enabled = false;
			this.buttonDelete.Location = new System.Drawing.Point(315, 91);
			this.buttonDelete.Name = "buttonDelete";
			this.buttonDelete.Size = new System.Drawing.Size(75, 23);
			this.buttonDelete.TabIndex = 10;
			this.buttonDelete.Text = "&Delete";
			this.toolTip.SetToolTip(this.buttonDelete, "Delete the chart \r\nalignment file.");
			this.buttonDelete.UseVisualStyleBackColor = true;
			this.buttonDelete.Click += new System.EventHandler(this.Button_Delete);
			// 
			// checkBoxCreateOffset
			// 
			this.checkBoxCreateOffset.AutoSize = true;
			this.checkBoxCreateOffset.Enabled = false;
			this.checkBoxCreateOffset.Location = new System.Drawing.Point(63, 60);
			this.checkBoxCreateOffset.Name = "checkBoxCreateOffset";
			this.checkBoxCreateOffset.Size = new System.Drawing.Size(118, 17);
			this.checkBoxCreateOffset.TabIndex = 4;
			this.checkBoxCreateOffset.Text = "&Create a new offset";
			this.toolTip.SetToolTip(this.checkBoxCreateOffset, "Check to create an offset \r\nusing drag and drop \r\nmouse commands.");
			this.checkBoxCreateOffset.UseVisualStyleBackColor = true;
			this.checkBoxCreateOffset.CheckedChanged += new System.EventHandler(this.CheckBox_Create);
			// 
			// comboBoxChart
			// 
			this.comboBoxChart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChart.FormattingEnabled = true;
			this.comboBoxChart.Location = new System.Drawing.Point(63, 33);
			this.comboBoxChart.Name = "comboBoxChart";
			this.comboBoxChart.Size = new System.Drawing.Size(241, 21);
			this.comboBoxChart.TabIndex = 3;
			this.toolTip.SetToolTip(this.comboBoxChart, "Select the chart to align");
			this.comboBoxChart.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ChartChanged);
			// 
			// buttonReset
			// 
			this.buttonReset.Enabled = false;
			this.buttonReset.Location = new System.Drawing.Point(315, 31);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(75, 23);
			this.buttonReset.TabIndex = 8;
			this.buttonReset.Text = "&Reset";
			this.toolTip.SetToolTip(this.buttonReset, "Reset/Unalign \r\nSet offset to 0.");
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.Button_Reset);
			// 
			// checkBoxModifyOffset
			// 
			this.checkBoxModifyOffset.AutoSize = true;
			this.checkBoxModifyOffset.Enabled = false;
			this.checkBoxModifyOffset.Location = new System.Drawing.Point(63, 83);
			this.checkBoxModifyOffset.Name = "checkBoxModifyOffset";
			this.checkBoxModifyOffset.Size = new System.Drawing.Size(89, 17);
			this.checkBoxModifyOffset.TabIndex = 11;
			this.checkBoxModifyOffset.Text = "&Modify offset:";
			this.toolTip.SetToolTip(this.checkBoxModifyOffset, "Enables \"drag and drop\" \r\nbut changes the existing offset \r\nby the amount of the m" +
        "ove.");
			this.checkBoxModifyOffset.UseVisualStyleBackColor = true;
			this.checkBoxModifyOffset.CheckedChanged += new System.EventHandler(this.CheckBox_Modify);
			// 
			// labelFile
			// 
			this.labelFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelFile.Location = new System.Drawing.Point(0, 0);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(402, 18);
			this.labelFile.TabIndex = 1;
			this.labelFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 111);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(292, 151);
			this.label2.TabIndex = 6;
			this.label2.Text = resources.GetString("label2.Text");
			// 
			// timerChartCheck
			// 
			this.timerChartCheck.Interval = 432;
			this.timerChartCheck.Tick += new System.EventHandler(this.Timer_ChartCheck);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(9, 34);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Chart:";
			// 
			// labelOffset
			// 
			this.labelOffset.AutoSize = true;
			this.labelOffset.BackColor = System.Drawing.Color.Yellow;
			this.labelOffset.Location = new System.Drawing.Point(155, 85);
			this.labelOffset.Name = "labelOffset";
			this.labelOffset.Size = new System.Drawing.Size(22, 13);
			this.labelOffset.TabIndex = 5;
			this.labelOffset.Text = "0,0";
			this.labelOffset.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.labelOffset.Visible = false;
			// 
			// FormRncAlign
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(402, 276);
			this.Controls.Add(this.checkBoxModifyOffset);
			this.Controls.Add(this.labelOffset);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.comboBoxChart);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.checkBoxCreateOffset);
			this.Controls.Add(this.buttonDelete);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(2048, 300);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(410, 300);
			this.Name = "FormRncAlign";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " RNC Align";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.Load += new System.EventHandler(this.Form_Load);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		///     Intercept the default app settings to implement saving the form's size and location.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			/// <summary>
			/// Stored per user; the "-1, -1" default location is passed to GetValidFormLocation on
			/// the first load.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return (Point)this[nameof(FormLocation)]; }
				set { this[nameof(FormLocation)] = value; }
			}

			/// <summary>
			/// The default size matches the form's MinimumSize of 410 by 300.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("410, 300")]
			public Size FormSize
			{
				get { return (Size)this[nameof(FormSize)]; }
				set { this[nameof(FormSize)] = value; }
			}
		}
	}
}

/*
 * Lists the loaded RNC charts, opens one palette of the chosen chart in FormRncPaletteEdit, and
 * writes or discards the edits through ClassRNC. The chart list is rebuilt from ClassRNC.RncList
 * each time the window becomes visible. The chosen chart is kept by name in selectedChart and
 * looked up again by that name on every button. An edit changes the chart's colour array and sets
 * that palette's modified flag. It then recolours the chart with the palette for the current plot
 * colour mode and asks the main form to redraw, and UpdateButtons runs after each action so the
 * buttons and file label follow the chart's flags and palette file.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// Picks an open RNC chart and one of its DAY, DSK, NGT or RGB colour palettes, edits it in
	/// FormRncPaletteEdit, and saves the changed palettes to the chart's palette file or resets
	/// them to the palettes published in the chart header.
	/// </summary>
	public class FormRncPalettes : Form
	{
		protected Settings formSettings = new Settings();
		/// <summary>
		/// Name of the chosen chart, matched against GetChartName(); charts are found by this name
		/// rather than by their position in the list.
		/// </summary>
		private string selectedChart = "";
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private ToolTip toolTip;
		private Label labelChart;
		private Label labelPalette;
		private Label labelFile;
		private ComboBox comboBoxChart;
		private ComboBox comboBoxPalette;
		private Button buttonEdit;
		private Button buttonSave;
		private Button buttonReset;

		public FormRncPalettes()
		{
			InitializeComponent();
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

		/// <summary>
		/// Refills the list from ClassRNC.RncList and selects selectedChart again when the new list
		/// still holds that name, else the first entry. With no charts loaded nothing is selected,
		/// GetSelectedChart finds nothing and UpdateButtons disables the chart buttons.
		/// </summary>
		private void UpdateComboBox()
		{
			comboBoxChart.Items.Clear();
			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				comboBoxChart.Items.Add(rnc.GetChartName());
			}
			if (comboBoxChart.Items.Contains(selectedChart))
			{
				comboBoxChart.SelectedItem = selectedChart;
			}
			else if (comboBoxChart.Items.Count > 0)
			{
				comboBoxChart.SelectedIndex = 0;
			}
			UpdateButtons();
		}

		private ClassRncData GetSelectedChart()
		{
			// The first chart whose name equals selectedChart wins, so two loaded charts with the
			// same name always resolve to the earlier one; null when none matches.
			foreach (ClassRncData rnc in ClassRNC.RncList)
			{
				if (rnc.GetChartName() == selectedChart)
				{
					return rnc;
				}
			}
			return null;
		}

		/// <summary>
		/// The palette code (DAY, DSK, NGT, RGB) is the first word of the palette list entry.
		/// </summary>
		private string GetSelectedPalette()
		{
			string item = (string)comboBoxPalette.SelectedItem;
			// Example: "NGT  night" gives "NGT"; with no selection the code falls back to "DAY".
			return string.IsNullOrWhiteSpace(item) ? "DAY" : item.Substring(0, 3);
		}

		/// <summary>
		/// The RNC palette that goes with the plot brightness now shown.
		/// </summary>
		private static string GetDisplayedPalette()
		{
			// Modes not listed, day among them, give "DAY"; codes other than the four this form
			// edits are passed on unchanged to SetColorPalette.
			switch (ClassColors.colorMode)
			{
				case ClassColors.ColorMode.eNight: return "NGT";
				case ClassColors.ColorMode.eDusk: return "DSK";
				case ClassColors.ColorMode.eRGB: return "RGB";
				case ClassColors.ColorMode.eNGR: return "NGR";
				case ClassColors.ColorMode.eGRY: return "GRY";
				case ClassColors.ColorMode.ePRC: return "PRC";
				case ClassColors.ColorMode.ePRG: return "PRG";
				default: return "DAY";
			}
		}

		private void UpdateButtons()
		{
			ClassRncData rnc = GetSelectedChart();
			buttonEdit.Enabled = rnc != null;
			buttonReset.Enabled = rnc != null;
			// Save is offered only while at least one of the chart's four palette modified flags
			// is set.
			buttonSave.Enabled = rnc != null && (rnc.bDayModified || rnc.bDskModified || rnc.bNgtModified || rnc.bRgbModified);
			if (rnc == null)
			{
				labelFile.Text = ClassRNC.RncList.Count == 0 ? "No RNCs loaded" : "";
				return;
			}
			// The label shows the palette file path when that file exists, otherwise "Published
			// colours".
			string file = ClassRNC.GetPaletteFile(rnc.pathname);
			labelFile.Text = File.Exists(file) ? file : "Published colours";
		}

		private void ComboBox_ChartChanged(object sender, EventArgs e)
		{
			selectedChart = (string)comboBoxChart.SelectedItem;
			UpdateButtons();
		}

		private void Button_Edit(object sender, EventArgs e)
		{
			ClassRncData rnc = GetSelectedChart();
			if (rnc == null)
			{
				return;
			}

			string palette = GetSelectedPalette();
			Color[] colors;
			int count;
			string mode;
			switch (palette)
			{
				case "DSK": colors = rnc.DSK; count = rnc.iDSK; mode = "DUSK"; break;
				case "NGT": colors = rnc.NGT; count = rnc.iNGT; mode = "NIGHT"; break;
				case "RGB": colors = rnc.RGB; count = rnc.iRGB; mode = "RGB"; break;
				default: colors = rnc.DAY; count = rnc.iDAY; mode = "DAY"; break;
			}
			// A count of zero means the chart carries no such palette, so the edit form is not
			// opened.
			if (count == 0)
			{
				MessageBox.Show(this, string.Format("The chart has no {0} palette.", palette), "Could not edit the palette");
				return;
			}

			using (FormRncPaletteEdit formEdit = new FormRncPaletteEdit())
			{
				formEdit.SetTitle(mode, colors, count);
				if (formEdit.ShowDialog(this) != DialogResult.OK)
				{
					return;
				}
				// Copies count edited colours over the array taken from the chart; a cancelled
				// dialog returns above and leaves the palette as it was.
				Array.Copy(formEdit.GetColors(), colors, count);
			}

			switch (palette)
			{
				case "DSK": rnc.bDskModified = true; break;
				case "NGT": rnc.bNgtModified = true; break;
				case "RGB": rnc.bRgbModified = true; break;
				default: rnc.bDayModified = true; break;
			}
			// Recolours with the palette for the current display mode, which may differ from the
			// one just edited; editing NGT while in day mode still applies DAY.
			rnc.SetColorPalette(GetDisplayedPalette());
			ClassForms.formMarinePlotter.ShouldRedraw();
			UpdateButtons();
		}

		private void Button_Save(object sender, EventArgs e)
		{
			ClassRncData rnc = GetSelectedChart();
			if (rnc != null)
			{
				ClassRNC.ChartPaletteWrite(rnc);
			}
			UpdateButtons();
		}

		/// <summary>
		/// Back to the header palettes: the palette file is deleted and the bitmap recoloured.
		/// </summary>
		private void Button_Reset(object sender, EventArgs e)
		{
			ClassRncData rnc = GetSelectedChart();
			if (rnc == null)
			{
				return;
			}
			if (MessageBox.Show(this, string.Format("Chart: {0}\r\n\r\nDo you want to restore the published colours?", selectedChart),
				"Reset the chart palettes", MessageBoxButtons.YesNo) == DialogResult.No)
			{
				return;
			}
			rnc.ResetPalettes();
			ClassRNC.ChartPaletteDelete(rnc);
			rnc.SetColorPalette(GetDisplayedPalette());
			ClassForms.formMarinePlotter.ShouldRedraw();
			UpdateButtons();
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();
			// The stored location, "-1, -1" until one is saved, is passed with the current size to
			// ClassForms.GetValidFormLocation, and its result becomes Location.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, Size, false);
		}

		private void SaveFormSettings()
		{
			// Clients never write the shared settings.
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}

			// Normal state is forced before Location is read, so the stored position is that of
			// the normal window.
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
			ClassHelp.Close(this, "");
			// Hidden, not closed, so the one instance in ClassForms is shown again next time.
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

		private void Form_VisibleChanged(object sender, EventArgs e)
		{
			if (Visible)
			{
				UpdateComboBox();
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
			this.components = new System.ComponentModel.Container();
			this.buttonClose = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelChart = new System.Windows.Forms.Label();
			this.labelPalette = new System.Windows.Forms.Label();
			this.labelFile = new System.Windows.Forms.Label();
			this.comboBoxChart = new System.Windows.Forms.ComboBox();
			this.comboBoxPalette = new System.Windows.Forms.ComboBox();
			this.buttonEdit = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonReset = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelFile
			// 
			this.labelFile.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.labelFile.Dock = System.Windows.Forms.DockStyle.Top;
			this.labelFile.Location = new System.Drawing.Point(0, 0);
			this.labelFile.Name = "labelFile";
			this.labelFile.Size = new System.Drawing.Size(354, 18);
			this.labelFile.TabIndex = 0;
			this.labelFile.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// labelChart
			// 
			this.labelChart.AutoSize = true;
			this.labelChart.Location = new System.Drawing.Point(9, 31);
			this.labelChart.Name = "labelChart";
			this.labelChart.Size = new System.Drawing.Size(35, 13);
			this.labelChart.TabIndex = 1;
			this.labelChart.Text = "Chart:";
			// 
			// comboBoxChart
			// 
			this.comboBoxChart.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxChart.FormattingEnabled = true;
			this.comboBoxChart.Location = new System.Drawing.Point(63, 28);
			this.comboBoxChart.Name = "comboBoxChart";
			this.comboBoxChart.Size = new System.Drawing.Size(196, 21);
			this.comboBoxChart.TabIndex = 2;
			this.toolTip.SetToolTip(this.comboBoxChart, "Select the chart");
			this.comboBoxChart.SelectedIndexChanged += new System.EventHandler(this.ComboBox_ChartChanged);
			// 
			// labelPalette
			// 
			this.labelPalette.AutoSize = true;
			this.labelPalette.Location = new System.Drawing.Point(9, 60);
			this.labelPalette.Name = "labelPalette";
			this.labelPalette.Size = new System.Drawing.Size(43, 13);
			this.labelPalette.TabIndex = 3;
			this.labelPalette.Text = "Palette:";
			// 
			// comboBoxPalette
			// 
			this.comboBoxPalette.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPalette.FormattingEnabled = true;
			this.comboBoxPalette.Items.AddRange(new object[] {
			"DAY  day",
			"DSK  dusk",
			"NGT  night",
			"RGB  red green blue"});
			this.comboBoxPalette.Location = new System.Drawing.Point(63, 57);
			this.comboBoxPalette.Name = "comboBoxPalette";
			this.comboBoxPalette.Size = new System.Drawing.Size(196, 21);
			this.comboBoxPalette.TabIndex = 4;
			this.comboBoxPalette.SelectedIndex = 0;
			this.toolTip.SetToolTip(this.comboBoxPalette, "Select the palette to edit");
			// 
			// buttonEdit
			// 
			this.buttonEdit.Enabled = false;
			this.buttonEdit.Location = new System.Drawing.Point(270, 26);
			this.buttonEdit.Name = "buttonEdit";
			this.buttonEdit.Size = new System.Drawing.Size(75, 23);
			this.buttonEdit.TabIndex = 5;
			this.buttonEdit.Text = "&Edit...";
			this.toolTip.SetToolTip(this.buttonEdit, "Edit the colours \r\nof the palette");
			this.buttonEdit.UseVisualStyleBackColor = true;
			this.buttonEdit.Click += new System.EventHandler(this.Button_Edit);
			// 
			// buttonSave
			// 
			this.buttonSave.Enabled = false;
			this.buttonSave.Location = new System.Drawing.Point(270, 55);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 6;
			this.buttonSave.Text = "&Save";
			this.toolTip.SetToolTip(this.buttonSave, "Save the changed palettes \r\nto the chart palette file");
			this.buttonSave.UseVisualStyleBackColor = true;
			this.buttonSave.Click += new System.EventHandler(this.Button_Save);
			// 
			// buttonReset
			// 
			this.buttonReset.Enabled = false;
			this.buttonReset.Location = new System.Drawing.Point(270, 84);
			this.buttonReset.Name = "buttonReset";
			this.buttonReset.Size = new System.Drawing.Size(75, 23);
			this.buttonReset.TabIndex = 7;
			this.buttonReset.Text = "&Reset";
			this.toolTip.SetToolTip(this.buttonReset, "Restore the published colours \r\nand delete the palette file");
			this.buttonReset.UseVisualStyleBackColor = true;
			this.buttonReset.Click += new System.EventHandler(this.Button_Reset);
			// 
			// buttonClose
			// 
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(270, 113);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 8;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// FormRncPalettes
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(354, 145);
			this.Controls.Add(this.labelFile);
			this.Controls.Add(this.labelChart);
			this.Controls.Add(this.comboBoxChart);
			this.Controls.Add(this.labelPalette);
			this.Controls.Add(this.comboBoxPalette);
			this.Controls.Add(this.buttonEdit);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonReset);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormRncPalettes";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " RNC Palettes";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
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

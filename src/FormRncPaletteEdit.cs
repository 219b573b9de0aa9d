/*
 * Edits a working copy of a chart color palette. SetTitle copies the caller's colors into
 * oldColors and fills the left grid from them, then fills the right grid with a fixed preset
 * chosen by mode. To change an entry the user selects an old row and a new row and presses Set
 * color, picks any color in the color dialog, or steps the brightness of one or all old colors.
 * Each of these edits is written to oldColors, which GetColors returns. Form size and position are
 * restored on construction and saved on closing unless the program runs as a client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter 
{
	/*
	 * ++++++++++++++++++++++++++++ FormRncPaletteEdit ++++++++++++++++++++++++++ 
	 */
	public class FormRncPaletteEdit : Form
	{
		/// <summary>
		/// User-scoped form location and size, reloaded in LoadFormSettings and written back in
		/// SaveFormSettings.
		/// </summary>
		protected Settings formSettings = new Settings();

		/// <summary>
		/// The palette being edited; row n of dataGridViewOld always shows oldColors[n], so grid
		/// row indexes are used directly as array indexes.
		/// </summary>
		private Color[] oldColors;
		/// <summary>
		/// Preset colors from LoadColors, stored in the same order as the rows of dataGridViewNew.
		/// </summary>
		private Color[] newColors;
		/// <summary>
		/// Set by a click in the old grid; Set color is enabled only while this and bSelectedNew
		/// are both true, and both are cleared after Set color or Choose.
		/// </summary>
		private bool bSelectedOld = false;
		private bool bSelectedNew = false;
		/// <summary>
		/// Number of entries copied in SetTitle and rows shown in the old grid.
		/// </summary>
		private int oldCount;

		// ====================== FormRncPaletteEdit ======================
		public FormRncPaletteEdit () 
		{
			// Runs before LoadFormSettings so that the saved Size replaces the designer's
			// ClientSize rather than being overwritten by it.
			InitializeComponent ();

			LoadFormSettings ();
		}
		// ========================== SetTitle ============================
		public void SetTitle (string mode, Color[] oldColors, int oldCount) 
		{
			// Must be called before the form is used; until then oldColors is null and the grids
			// are empty.
			this.Text = " RNC Color Palette Edit: " + mode;
			// The caller's array must hold at least oldCount entries.
			this.oldCount = oldCount;
			// Color is a struct, so this loop makes an independent copy and leaves the caller's
			// array untouched.
			this.oldColors = new Color[oldCount];
		  for (int i = 0; i < this.oldCount; i++)
		  {
			  this.oldColors[i] = oldColors[i];
		  }
		  // LoadColors runs last and ends by clearing the old grid's selection.
		  SetOldColors ();
		  LoadColors (mode);
		}
		// ========================== GetColors ===========================
		public Color[] GetColors () 
		{
			// Returns the working array itself, not a copy; it holds every edit made, whichever
			// button closed the dialog.
			return oldColors;
		}
		// ========================== DataGridView_CellClick =========================== 
		private void DataGridView_CellClick1(object sender, DataGridViewCellEventArgs e)
		{
			// A click on any cell of the old grid counts as choosing an old color.
			bSelectedOld = true;
			buttonChooseColor.Enabled = true;
			buttonSetColor.Enabled = (bSelectedOld && bSelectedNew);
			// Also sets the brightness buttons from the color of the selected row.
			UpDownEnable ();
		}
		// ========================== DataGridView_CellClick =========================== 
		private void DataGridView_CellClick2(object sender, DataGridViewCellEventArgs e)
		{
			bSelectedNew = true;
			buttonSetColor.Enabled = (bSelectedOld && bSelectedNew);
		}
		// ================= CheckBox_All ======================== 
		private void CheckBox_All (object sender, EventArgs e) 
		{
			// With All checked, Up and Down are enabled whatever is selected; unchecking disables
			// both until the next click in the old grid.
			buttonBrightnessDown.Enabled = checkBoxBrighnessAll.Checked;
			buttonBrightnessUp.Enabled = checkBoxBrighnessAll.Checked;
			if (checkBoxBrighnessAll.Checked) 
			{
				dataGridViewOld.MultiSelect = true;
				foreach (DataGridViewRow row in dataGridViewOld.Rows)
				{
				  // Selecting the index cell of every row highlights all rows, matching the
				  // all-colors mode of the brightness handlers.
				  row.Cells[0].Selected = true;
				}
			}
			else
			{
				dataGridViewOld.MultiSelect = false;
				dataGridViewOld.ClearSelection ();
			}
		}
		// ================= LoadColors ======================== 
		private void LoadColors (string mode) 
		{
			  dataGridViewNew.Rows.Clear ();
			  // Matched exactly and case-sensitively; any other string falls to the default set.
			  // DAY and the default have 14 entries, DUSK and NIGHT have 15.
			  switch (mode) {
				  case "DAY":
					  newColors = new Color [14];
					  // The index argument is 1-based.
					  SetNewColor (1,   0,  0,  0);
					  SetNewColor (2, 255,255,255);
					  SetNewColor (3, 219, 73,150);
					  SetNewColor (4,  38,212, 84);
					  SetNewColor (5, 114,114,114);
					  SetNewColor (6, 145,145,145);
					  SetNewColor (7, 112,165,198);
					  SetNewColor (8, 170,216,229);
					  SetNewColor (9, 181,181,123);
					  SetNewColor (10,219,181,242);
					  SetNewColor (11,238,223,161);
					  SetNewColor (12,185,210,240);
					  SetNewColor (13,214,227,245);
					  SetNewColor (14,152,232,174);
					  break;
				  case "DUSK":
					  newColors = new Color [15];
					  SetNewColor (1,   0,  0,  0);
					  SetNewColor (2, 255,255,255);
					  SetNewColor (3, 128,128,128);
					  SetNewColor (4, 110, 37, 75);
					  SetNewColor (5,  19,106, 42);
					  SetNewColor (6,  57, 57, 57);
					  SetNewColor (7,  73, 73, 73);
					  SetNewColor (8,  56, 83, 99);
					  SetNewColor (9,  85,108,115);
					  SetNewColor (10, 91, 91, 62);
					  SetNewColor (11,110, 91,121);
					  SetNewColor (12,119,112, 81);
					  SetNewColor (13, 93,105,120);
					  SetNewColor (14,107,114,123);
					  SetNewColor (15, 76,116, 87);
					  break;
				  case "NIGHT":
					  newColors = new Color [15];
					  SetNewColor (1, 255,255,255);
					  SetNewColor (2,   0,  0,  0);
					  SetNewColor (3,  55, 55, 55);
					  SetNewColor (4,  64,  0, 64);
					  SetNewColor (5,   1, 50,  1);
					  SetNewColor (6,  35, 35, 35);
					  SetNewColor (7,  30, 30, 30);
					  SetNewColor (8,   0, 15, 15);
					  SetNewColor (9,  17,  0,  0);
					  SetNewColor (10,  0, 23, 23);
					  SetNewColor (11,  0, 23, 12);
					  SetNewColor (12, 30, 21, 13);
					  SetNewColor (13,  0,  0, 38);
					  SetNewColor (14,  0,  0, 28);
					  SetNewColor (15, 27, 27, 27);
					  break;
				  default:
					  newColors = new Color [14];
					  SetNewColor (1,   0,  0,  0);
					  SetNewColor (2, 255,255,255);
					  SetNewColor (3, 219, 73,150);
					  SetNewColor (4, 150,176,155);
					  SetNewColor (5, 114,114,114);
					  SetNewColor (6, 145,145,145);
					  SetNewColor (7, 112,165,198);
					  SetNewColor (8, 170,216,229);
					  SetNewColor (9, 214,219,201);
					  SetNewColor (10,219,181,242);
					  SetNewColor (11,244,232,193);
					  SetNewColor (12,209,221,239);
					  SetNewColor (13,221,234,247);
					  SetNewColor (14,191,255,191);
					  break;
			  }
			  dataGridViewOld.MultiSelect = false;
			  dataGridViewOld.ClearSelection ();
		}
		// ================= SetNewColor ======================== 
		private void SetNewColor (int i, byte r, byte g, byte b)
		{
			// Converts the 1-based index to an array slot, e.g. SetNewColor(14, …) writes
			// newColors[13], the last slot of a 14-entry array. Rows are appended in call order,
			// so row 13 shows that slot too.
			i--;
			newColors[i] = Color.FromArgb(255,r,g,b);
			Color color = newColors[i];
			// The first cell stays blank; the color column carries both the swatch and the RGB
			// text.
			int rowIndex = dataGridViewNew.Rows.Add(new object[] { "" });
			if (rowIndex > -1)
			{
				DataGridViewRow row = dataGridViewNew.Rows[rowIndex];
				row.Cells[1].Style.BackColor = newColors[i];
				// Each channel is zero-padded to three digits, e.g. (7, 12, 200) shows as
				// "007,012,200".
				row.Cells[1].Value = string.Format ("{0:000},{1:000},{2:000}",color.R,color.G,color.B);					  
			}
		}
		// ================= SetOldColors ======================== 
		private void SetOldColors ()
		{
			// Rebuilds every row from oldColors, which drops any selection; callers that need a
			// selection restore it afterwards.
			dataGridViewOld.Rows.Clear ();
		  for (int i = 0; i < oldCount; i++)
		  {
			  SetOldColor (i);
		  }
		  dataGridViewOld.MultiSelect = false;
		  dataGridViewOld.ClearSelection ();
		}
		// ================= SetOldColor ======================== 
		private void SetOldColor (int i)
		{
			// The index column shows a 1-based number.
			int rowIndex = dataGridViewOld.Rows.Add(new object[] { (i+1),"" });
			if (rowIndex > -1)
			{
				DataGridViewRow row = dataGridViewOld.Rows[rowIndex];
				Color color = oldColors[i];
				row.Cells[1].Style.BackColor = color;
				row.Cells[1].Value = string.Format("{0:000},{1:000},{2:000}", color.R, color.G, color.B);
			}
		}
		// ================= UpDown_Enable ======================== 
		private void UpDownEnable ()
		{
			bSelectedOld = true;
			buttonChooseColor.Enabled = true;
			buttonSetColor.Enabled = (bSelectedOld && bSelectedNew);
			buttonBrightnessUp.Enabled = true;
			buttonBrightnessDown.Enabled = true;
			// Only the first selected cell is checked. Up needs all three channels below 255 and
			// Down needs all three above 0, so (0, 128, 255) disables both even though the
			// handlers clamp each channel separately.
			foreach (DataGridViewCell cell in dataGridViewOld.SelectedCells)
			{
				Color color = dataGridViewOld.Rows[cell.RowIndex].Cells[1].Style.BackColor;
				byte r = color.R;
				byte g = color.G;
				byte b = color.B;
				buttonBrightnessUp.Enabled = (r < 255 && g < 255 && b < 255);
				buttonBrightnessDown.Enabled = (r > 0 && g > 0 && b > 0);
				break;
			}
		}
		// ================= Button_BrightnessDown ======================== 
		private void Button_BrightnessDown (object sender, EventArgs e)
		{
			// Each channel drops by one and stops at 0, and alpha is forced to 255, e.g. (10, 0,
			// 5) becomes (9, 0, 4).
			byte r,g,b;
			if (checkBoxBrighnessAll.Checked) 
			{
				for (int i=0; i < oldCount; i++) 
				{
					Color color = oldColors [i];
				  r = color.R;
					g = color.G;
					b = color.B;
					if (r > 0) r--;
					if (g > 0) g--;
					if (b > 0) b--;
					oldColors[i]= Color.FromArgb (255,r,g,b);
				}
 				// SetOldColors turns MultiSelect off, so it is switched back on here, but the rows
 				// stay unselected.
 				SetOldColors ();
				dataGridViewOld.MultiSelect = true;
				return;
			}
			else
			{
				// Only the first selected cell is adjusted. After the rebuild its row is selected
				// again so the next click steps the same color; the buttons' enabled state is not
				// recomputed.
				foreach (DataGridViewCell cell in dataGridViewOld.SelectedCells)
				{
					int index = cell.RowIndex;
					Color color = oldColors[index];
					r = color.R;
					g = color.G;
					b = color.B;
					if (r > 0) r--;
					if (g > 0) g--;
					if (b > 0) b--;
					oldColors[index]= Color.FromArgb (255,r,g,b);
					SetOldColors ();
					dataGridViewOld.Rows[index].Cells[0].Selected = true;
					break;
				}
			}
		}
		// ================= Button_BrightnessUp ======================== 
		private void Button_BrightnessUp (object sender, EventArgs e)
		{
			// Mirrors Button_BrightnessDown, with each channel rising by one up to a cap of 255.
			byte r,g,b;
			if (checkBoxBrighnessAll.Checked) 
			{
				for (int i=0; i < oldCount; i++) 
				{
					Color color = oldColors [i];
				  r = color.R;
					g = color.G;
					b = color.B;
					if (r < 255) r++;
					if (g < 255) g++;
					if (b < 255) b++;
					oldColors[i]= Color.FromArgb (255,r,g,b);
				}
 				SetOldColors ();
				dataGridViewOld.MultiSelect = true;
				return;
			}
			else
			{
				foreach (DataGridViewCell cell in dataGridViewOld.SelectedCells)
				{
					int index = cell.RowIndex;
					Color color = oldColors[index];
					r = color.R;
					g = color.G;
					b = color.B;
					if (r < 255) r++;
					if (g < 255) g++;
					if (b < 255) b++;
					oldColors[index]= Color.FromArgb (255,r,g,b);
					SetOldColors ();
					dataGridViewOld.Rows[index].Cells[0].Selected = true;
					break;
				}
			}
		}
		// ================= Button_ChooseColor ======================== 
		private void Button_ChooseColor (object sender, EventArgs e)
		{
			// Resets both selection flags, so Set color and the brightness buttons stay disabled
			// until the grids are clicked again.
			buttonSetColor.Enabled = false;
			bSelectedOld = bSelectedNew = false;
			buttonBrightnessUp.Enabled = false;
			buttonBrightnessDown.Enabled = false;
			DataGridViewRow row = null;
			// Preloads the dialog with the first selected row's color.
			foreach (DataGridViewCell cell in dataGridViewOld.SelectedCells)
			{
				row = dataGridViewOld.Rows [cell.RowIndex];
				colorDialog.Color = row.Cells[1].Style.BackColor;
				break;
			}
			// With no row selected the dialog still opens, but its result is discarded.
			if ((colorDialog.ShowDialog (this) ==  DialogResult.OK) && row != null) 
			{
				row.Cells[1].Style.BackColor = colorDialog.Color;
				// row.Index equals the array index, so the grid and oldColors stay in step.
				oldColors[row.Index] = colorDialog.Color;
			}
		}
		//================= Button_SetColor ========================
		private void Button_SetColor (object sender, EventArgs e)
		{
 			buttonSetColor.Enabled = false;
			bSelectedOld = bSelectedNew = false;
			buttonBrightnessUp.Enabled = false;
			buttonBrightnessDown.Enabled = false;
			// Every selected old row receives the color of the first selected new row. With All
			// checked every old row is selected, so all of them get the new color.
			foreach (DataGridViewCell cell in dataGridViewOld.SelectedCells)
			{
		    foreach (DataGridViewCell cell2 in dataGridViewNew.SelectedCells)
				{
					Color color = dataGridViewNew.Rows[cell2.RowIndex].Cells[1].Style.BackColor;
				  dataGridViewOld.Rows[cell.RowIndex].Cells[1].Style.BackColor = color;
					oldColors[cell.RowIndex] = color;
					break;
				}
			}
		}
//		========================== ShowHelp =============================
		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			// Opens help for this form when F1 is pressed.
			ClassHelp.ShowHelp(this, "");
		}
		// ================= LoadFormSettings ======================== 
		private void LoadFormSettings() 
		{
			// Size is passed by ref, so the helper can change it before it is applied.
			formSettings.Reload();
			Size size = formSettings.FormSize;
			Location = ClassForms.GetValidFormLocation (formSettings.FormLocation, ref size, true);	
			Size = size;
		}
		// ================= SaveFormSettings ======================== 
		private void SaveFormSettings() 
		{
			// Just in case we're a client, we don't want to do this!
			if (ClassForms.formMarinePlotter.ThisIsClient()) 
			{
				return;
			}
			// Restoring the normal state makes Location and Size report the normal bounds rather
			// than the minimized or maximized ones.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Save();
		}
		// ======================= Form_Load =============================
		private void Form_Load(object sender, EventArgs e)
		{
		}
//		======================= Form_Closing ===========================

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// Help is closed and the settings are saved before focus returns to the owner, if
			// there is one.
			ClassHelp.Close(this, "");
			SaveFormSettings ();
			if (Owner != null)
			{
				Owner.Activate ();
			}
			else
			{
				Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
			}
		}
		//+++++++++++++++++++++++++++ END CODE _ BEGIN DESIGNER ++++++++++++++++++++++++++++
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
    private ToolTip toolTip;
    private System.Diagnostics.Process helpViewerProcess;
    private Button buttonOkay;
    private Button buttonCancel;
    private DataGridView dataGridViewOld;
    private Button buttonSetColor;
    private Label label1;
    private DataGridView dataGridViewNew;
    private Label labelBitmap;
    private Button buttonChooseColor;
    private ColorDialog colorDialog;
    private Label label2;
    private Button buttonBrightnessDown;
    private Button buttonBrightnessUp;
    private Label labelBrightnessAll;
    private CheckBox checkBoxBrighnessAll;
    private DataGridViewTextBoxColumn ColumnX;
    private DataGridViewTextBoxColumn dataGridViewImageColumn1;
    private DataGridViewTextBoxColumn ColumnIndex;
    private DataGridViewTextBoxColumn ColumnColor;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Padding = new System.Windows.Forms.Padding(2);
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonSetColor = new System.Windows.Forms.Button();
            this.buttonChooseColor = new System.Windows.Forms.Button();
            this.buttonBrightnessUp = new System.Windows.Forms.Button();
            this.buttonBrightnessDown = new System.Windows.Forms.Button();
            this.checkBoxBrighnessAll = new System.Windows.Forms.CheckBox();
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.dataGridViewOld = new System.Windows.Forms.DataGridView();
            this.ColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.labelBitmap = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.dataGridViewNew = new System.Windows.Forms.DataGridView();
            this.ColumnX = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewImageColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.label2 = new System.Windows.Forms.Label();
            this.labelBrightnessAll = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOld)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNew)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonSetColor
            // 
            this.buttonSetColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonSetColor.Enabled = false;
            this.buttonSetColor.Location = new System.Drawing.Point(325, 87);
            this.buttonSetColor.Name = "buttonSetColor";
            this.buttonSetColor.Size = new System.Drawing.Size(75, 23);
            this.buttonSetColor.TabIndex = 5;
            this.buttonSetColor.Text = "&3 Set color";
            this.toolTip.SetToolTip(this.buttonSetColor, "Click to change the \r\nselected bitmap color to \r\nthe selected available color.");
            this.buttonSetColor.UseVisualStyleBackColor = true;
            this.buttonSetColor.Click += new System.EventHandler(this.Button_SetColor);
            // 
            // buttonChooseColor
            // 
            this.buttonChooseColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonChooseColor.Enabled = false;
            this.buttonChooseColor.Location = new System.Drawing.Point(325, 116);
            this.buttonChooseColor.Name = "buttonChooseColor";
            this.buttonChooseColor.Size = new System.Drawing.Size(75, 23);
            this.buttonChooseColor.TabIndex = 6;
            this.buttonChooseColor.Text = "&4 Choose...";
            this.toolTip.SetToolTip(this.buttonChooseColor, "Click to set the bitmap \r\nto a color of your choice.");
            this.buttonChooseColor.UseVisualStyleBackColor = true;
            this.buttonChooseColor.Click += new System.EventHandler(this.Button_ChooseColor);
            // 
            // buttonBrightnessUp
            // 
            this.buttonBrightnessUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrightnessUp.Enabled = false;
            this.buttonBrightnessUp.Location = new System.Drawing.Point(347, 184);
            this.buttonBrightnessUp.Name = "buttonBrightnessUp";
            this.buttonBrightnessUp.Size = new System.Drawing.Size(24, 23);
            this.buttonBrightnessUp.TabIndex = 11;
            this.buttonBrightnessUp.Text = "&U";
            this.toolTip.SetToolTip(this.buttonBrightnessUp, "Increase selected \r\ncolor brightness.");
            this.buttonBrightnessUp.UseVisualStyleBackColor = true;
            this.buttonBrightnessUp.Click += new System.EventHandler(this.Button_BrightnessUp);
            // 
            // buttonBrightnessDown
            // 
            this.buttonBrightnessDown.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonBrightnessDown.Enabled = false;
            this.buttonBrightnessDown.Location = new System.Drawing.Point(376, 184);
            this.buttonBrightnessDown.Name = "buttonBrightnessDown";
            this.buttonBrightnessDown.Size = new System.Drawing.Size(24, 23);
            this.buttonBrightnessDown.TabIndex = 12;
            this.buttonBrightnessDown.Text = "&D";
            this.toolTip.SetToolTip(this.buttonBrightnessDown, "Decrease selected \r\ncolor brightness.");
            this.buttonBrightnessDown.UseVisualStyleBackColor = true;
            this.buttonBrightnessDown.Click += new System.EventHandler(this.Button_BrightnessDown);
            // 
            // checkBoxBrighnessAll
            // 
            this.checkBoxBrighnessAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkBoxBrighnessAll.AutoSize = true;
            this.checkBoxBrighnessAll.Location = new System.Drawing.Point(325, 189);
            this.checkBoxBrighnessAll.Name = "checkBoxBrighnessAll";
            this.checkBoxBrighnessAll.Size = new System.Drawing.Size(15, 14);
            this.checkBoxBrighnessAll.TabIndex = 10;
            this.toolTip.SetToolTip(this.checkBoxBrighnessAll, "If checked, the Up/Down \r\nbuttons change all colors.");
            this.checkBoxBrighnessAll.UseVisualStyleBackColor = true;
            this.checkBoxBrighnessAll.CheckedChanged += new System.EventHandler(this.CheckBox_All);
            // 
            // helpViewerProcess
            // 
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            // 
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point(325, 12);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 13;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(325, 41);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 0;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // dataGridViewOld
            // 
            this.dataGridViewOld.AllowUserToAddRows = false;
            this.dataGridViewOld.AllowUserToDeleteRows = false;
            this.dataGridViewOld.AllowUserToResizeRows = false;
            this.dataGridViewOld.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridViewOld.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewOld.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnIndex,
            this.ColumnColor});
            this.dataGridViewOld.Location = new System.Drawing.Point(9, 33);
            this.dataGridViewOld.MultiSelect = false;
            this.dataGridViewOld.Name = "dataGridViewOld";
            this.dataGridViewOld.ReadOnly = true;
            this.dataGridViewOld.RowHeadersVisible = false;
            this.dataGridViewOld.RowHeadersWidth = 20;
            this.dataGridViewOld.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewOld.Size = new System.Drawing.Size(150, 174);
            this.dataGridViewOld.TabIndex = 2;
            this.dataGridViewOld.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick1);
            // 
            // ColumnIndex
            // 
            this.ColumnIndex.FillWeight = 40F;
            this.ColumnIndex.HeaderText = "Index";
            this.ColumnIndex.MinimumWidth = 40;
            this.ColumnIndex.Name = "ColumnIndex";
            this.ColumnIndex.ReadOnly = true;
            this.ColumnIndex.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnIndex.ToolTipText = "Pixel color index in chart";
            this.ColumnIndex.Width = 40;
            // 
            // ColumnColor
            // 
            this.ColumnColor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.ColumnColor.FillWeight = 40F;
            this.ColumnColor.HeaderText = "Color RGB";
            this.ColumnColor.MinimumWidth = 40;
            this.ColumnColor.Name = "ColumnColor";
            this.ColumnColor.ReadOnly = true;
            this.ColumnColor.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnColor.ToolTipText = "Pixel color";
            // 
            // labelBitmap
            // 
            this.labelBitmap.AutoSize = true;
            this.labelBitmap.Location = new System.Drawing.Point(12, 17);
            this.labelBitmap.Name = "labelBitmap";
            this.labelBitmap.Size = new System.Drawing.Size(89, 13);
            this.labelBitmap.TabIndex = 1;
            this.labelBitmap.Text = "&1 Select old color";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(168, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "&2 Select new color";
            // 
            // dataGridViewNew
            // 
            this.dataGridViewNew.AllowUserToAddRows = false;
            this.dataGridViewNew.AllowUserToDeleteRows = false;
            this.dataGridViewNew.AllowUserToResizeRows = false;
            this.dataGridViewNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.dataGridViewNew.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewNew.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnX,
            this.dataGridViewImageColumn1});
            this.dataGridViewNew.Location = new System.Drawing.Point(165, 33);
            this.dataGridViewNew.MultiSelect = false;
            this.dataGridViewNew.Name = "dataGridViewNew";
            this.dataGridViewNew.ReadOnly = true;
            this.dataGridViewNew.RowHeadersVisible = false;
            this.dataGridViewNew.RowHeadersWidth = 20;
            this.dataGridViewNew.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGridViewNew.Size = new System.Drawing.Size(150, 174);
            this.dataGridViewNew.TabIndex = 4;
            this.dataGridViewNew.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellClick2);
            // 
            // ColumnX
            // 
            this.ColumnX.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ColumnX.FillWeight = 25F;
            this.ColumnX.HeaderText = " X";
            this.ColumnX.MinimumWidth = 25;
            this.ColumnX.Name = "ColumnX";
            this.ColumnX.ReadOnly = true;
            this.ColumnX.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnX.ToolTipText = "Click to select";
            this.ColumnX.Width = 25;
            // 
            // dataGridViewImageColumn1
            // 
            this.dataGridViewImageColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewImageColumn1.FillWeight = 40F;
            this.dataGridViewImageColumn1.HeaderText = "Color RGB";
            this.dataGridViewImageColumn1.MinimumWidth = 40;
            this.dataGridViewImageColumn1.Name = "dataGridViewImageColumn1";
            this.dataGridViewImageColumn1.ReadOnly = true;
            this.dataGridViewImageColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridViewImageColumn1.ToolTipText = "Red,Green,Blue";
            // 
            // colorDialog
            // 
            this.colorDialog.Color = System.Drawing.Color.Orange;
            this.colorDialog.FullOpen = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(344, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "&Brightness";
            // 
            // labelBrightnessAll
            // 
            this.labelBrightnessAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelBrightnessAll.AutoSize = true;
            this.labelBrightnessAll.Location = new System.Drawing.Point(322, 168);
            this.labelBrightnessAll.Name = "labelBrightnessAll";
            this.labelBrightnessAll.Size = new System.Drawing.Size(18, 13);
            this.labelBrightnessAll.TabIndex = 8;
            this.labelBrightnessAll.Text = "&All";
            // 
            // FormRncPaletteEdit
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(412, 219);
            this.Controls.Add(this.labelBrightnessAll);
            this.Controls.Add(this.checkBoxBrighnessAll);
            this.Controls.Add(this.buttonBrightnessDown);
            this.Controls.Add(this.buttonBrightnessUp);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buttonChooseColor);
            this.Controls.Add(this.buttonSetColor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dataGridViewNew);
            this.Controls.Add(this.labelBitmap);
            this.Controls.Add(this.dataGridViewOld);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOkay);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(420, 1024);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 243);
            this.Name = "FormRncPaletteEdit";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = " RNC Color Palette Edit";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewOld)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewNew)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
		#endregion

		/// <summary>
		/// Persists this form's bounds through the ClassSettings base. The default width of 336 is
		/// below the form's MinimumSize width of 420, so WinForms raises it when the size is
		/// applied.
		/// </summary>
		protected sealed class Settings : ClassSettings 
		{
			[UserScopedSetting()]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation {
				get {
					return ((Point)(this["FormLocation"]));
				}
				set {
					this["FormLocation"] = value;
				}
			}
			[UserScopedSetting()]
			[DefaultSettingValue("336, 336")]
			public Size FormSize {
				get {
					return ((Size)(this["FormSize"]));
				}
				set {
					this["FormSize"] = value;
				}
			}
		}
	}
}

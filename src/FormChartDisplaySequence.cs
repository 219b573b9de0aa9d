/*
 * Shows the open charts of one chart type in a grid, lets the user reorder them, and writes that
 * order back into the type's shared static chart list. ListCharts must run first: it records the
 * type and stores each chart object in its row's Tag, and Apply reads those Tags back in grid
 * order before asking the main form to redraw. Reverse, Up and Down only move grid rows, so the
 * shared lists change only on Apply. The form's location and size persist through the nested
 * Settings class.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Configuration;
using System.Collections.Generic;

namespace MarinePlotter
{
public class FormChartDisplaySequence: Form
{
	private IContainer components;
	private Button         buttonClose;
	protected Settings formSettings = new Settings();
	private ToolTip        toolTip;
	private System.Diagnostics.Process helpViewerProcess;
	private Button buttonApply;
	/// <summary>
	/// Chart type code from the last ListCharts call; Apply picks the list to rewrite from it, and
	/// while it is still empty Apply rewrites no list.
	/// </summary>
	private string type = "";
	private Button buttonReverse;
	private DataGridView dataGridView;
	private Button buttonDown;
	private Button buttonUp;
	private DataGridViewTextBoxColumn ColumnIndex;
	private DataGridViewTextBoxColumn ColumnChart;
	private Label label1;

	public FormChartDisplaySequence()
	{
        InitializeComponent();
		LoadFormSettings();
	}

	/// <summary>
	/// Gives the size of the shared list for the type code; an unknown code gives 0.
	/// </summary>
	public int GetOpenCount(string type)
	{
		switch(type)
		{
			case "ENC": { return ClassENC.EncList.Count; }
			case "MCG": { return ClassMCG.McgList.Count; }
			case "RNC": { return ClassRNC.RncList.Count; }
			case "IMG": { return ClassIMG.ImgList.Count; }
			default:    { return 0; }
		}
	}

	public void ListCharts(string type)
	{
		int n;

		n = 0;
		this.type = type;
		dataGridView.Rows.Clear();
		switch(type)
		{
			case "ENC":
			{
				foreach(ClassEncData enc in ClassENC.EncList)
				{
					// The first cell is the position in the list at load time, starting at 0;
					// moving rows does not renumber it.
					int row = dataGridView.Rows.Add(n++, enc.GetChartName());
					// The chart object itself is kept in the row's Tag, so Apply rebuilds the list
					// from objects rather than from displayed names.
					if(row > -1)
						dataGridView.Rows[row].Tag = enc;
				}
				break;
			}
			case "MCG":
			{
				foreach(ClassMcgData mcg in ClassMCG.McgList)
				{
					int row = dataGridView.Rows.Add(n++, mcg.GetChartName());
					if(row > -1)
						dataGridView.Rows[row].Tag = mcg;
				}
				break;
			}
			case "RNC":
			{
				foreach(ClassRncData rnc in ClassRNC.RncList)
				{
					int row = dataGridView.Rows.Add(n++, rnc.GetChartName());
					if(row > -1)
						dataGridView.Rows[row].Tag = rnc;
				}
				break;
			}
			case "IMG":
			{
				foreach(ClassImgData img in ClassIMG.ImgList)
				{
					int row = dataGridView.Rows.Add(n++, img.GetChartName());
					if(row > -1)
						dataGridView.Rows[row].Tag = img;
				}
				break;
			}
		}
	}

	private void Button_Apply(System.Object sender, System.EventArgs e)
	{
		switch(type)
		{
			case "ENC":
			{
				// The list is emptied and refilled from row Tags in display order: rows showing #
				// 2, 0, 1 give a list whose first element was formerly the third.
				ClassENC.EncList.Clear();
				foreach(DataGridViewRow row in dataGridView.Rows)
				{
					ClassENC.EncList.Add((ClassEncData)row.Tag);
				}
				break;
			}
			case "MCG":
			{
				ClassMCG.McgList.Clear();
				foreach(DataGridViewRow row in dataGridView.Rows)
				{
					ClassMCG.McgList.Add((ClassMcgData)row.Tag);
				}
				break;
			}
			case "RNC":
			{
				ClassRNC.RncList.Clear();
				foreach(DataGridViewRow row in dataGridView.Rows)
				{
					ClassRNC.RncList.Add((ClassRncData)row.Tag);
				}
				break;
			}
			case "IMG":
			{
				ClassIMG.ImgList.Clear();
				foreach(DataGridViewRow row in dataGridView.Rows)
				{
					ClassIMG.ImgList.Add((ClassImgData)row.Tag);
				}
				break;
			}
		}
		// Redraws after the new order is in place.
		ClassForms.formMarinePlotter.ShouldRedraw();
	}

	private void Button_Reverse(System.Object sender, System.EventArgs e)
	{
		// Rows are copied out, reversed and re-added; the # cells keep their numbers, so rows 0,
		// 1, 2 then show as 2, 1, 0.
		List<DataGridViewRow> rows = new List<DataGridViewRow>();
		foreach(DataGridViewRow row in dataGridView.Rows)
			{ rows.Add(row); }
		rows.Reverse();
		dataGridView.Rows.Clear();
		foreach(DataGridViewRow row in rows)
			{ dataGridView.Rows.Add(row); }
	}

	private void Button_Up(System.Object sender, System.EventArgs e)
	{
		try
		{
			int index = -1;
			// MultiSelect is off, so at most one row is selected; the break stops after it, and
			// with no selection nothing moves.
			foreach(DataGridViewRow row in dataGridView.SelectedRows)
			{
				// The top row cannot move up.
				if(row.Index < 1) { return; }

				index = row.Index;
				// Remove then Insert at index-1: a row at 3 ends at 2 and the former row 2 shifts
				// to 3; Selected is set again so the same row can be moved by the next click.
				dataGridView.Rows.Remove(row);
				dataGridView.Rows.Insert(index-1, row);
				row.Selected = true;
				break;
			}
		}
		catch (Exception ex)
		{
			// A failed move is reported here and the form stays open.
			MessageBox.Show(this, ex.Message, "Could not change the sequence",
				MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}
	private void Button_Down(System.Object sender, System.EventArgs e)
	{
		try
		{
			int index = -1;
			foreach(DataGridViewRow row in dataGridView.SelectedRows)
			{
				// The last row cannot move down; in a grid of four rows that is index 3.
				if(row.Index == (dataGridView.Rows.Count - 1)) { return; }

				index = row.Index;
				dataGridView.Rows.Remove(row);
				dataGridView.Rows.Insert(index+1, row);
				row.Selected = true;
				break;
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show(this, ex.Message, "Could not change the sequence",
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
	}

	private void Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
	{ ClassHelp.ShowHelp(this, ""); }

	private void LoadFormSettings()
	{
		formSettings.Reload();
		Size     size     = formSettings.FormSize;
		// The stored location, default -1, -1, goes through ClassForms.GetValidFormLocation before
		// it is applied.
		Point    location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
		Location          = location;
	}

	private void SaveFormSettings()
	{
		// Client instances never write settings.
		if(ClassForms.formMarinePlotter.ThisIsClient()) { return; }

		// The window is returned to normal state so the saved location and size are its normal
		// bounds.
		WindowState               = FormWindowState.Normal;
		formSettings.FormLocation = Location;
		formSettings.FormSize     = Size;
		formSettings.Save();
	}

	private void Form_Load(System.Object sender, System.EventArgs e)
	{
	}

	private void Form_Close(System.Object sender, System.EventArgs e)
	{ Close(); }

	private void Form_Closing(System.Object sender, FormClosingEventArgs e)
	{
        ClassHelp.Close(this, "");
		SaveFormSettings();
	}

	protected sealed class Settings : ClassSettings
	{
		[UserScopedSetting, DefaultSettingValue("-1, -1")]
		public Point FormLocation
		{
			get { return (Point)this["FormLocation"]; }
			set { this["FormLocation"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("250, 200")]
		public Size FormSize
		{
			get { return (Size)this["FormSize"]; }
			set { this["FormSize"] = value; }
		}
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing && (components != null)) { components.Dispose(); }
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		Padding = new Padding(2);
		components = new System.ComponentModel.Container();
		buttonClose = new Button();
		toolTip = new ToolTip(components);
		this.buttonReverse = new System.Windows.Forms.Button();
		this.buttonUp = new System.Windows.Forms.Button();
		this.buttonDown = new System.Windows.Forms.Button();
		helpViewerProcess = new System.Diagnostics.Process();
		this.buttonApply = new System.Windows.Forms.Button();
		this.dataGridView = new System.Windows.Forms.DataGridView();
		this.ColumnIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.ColumnChart = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.label1 = new System.Windows.Forms.Label();
		((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
		SuspendLayout();
		// 
		// buttonClose
		// 
		buttonClose.Anchor                             = ((AnchorStyles.Top | AnchorStyles.Right));
		buttonClose.DialogResult                       = DialogResult.Cancel;
		buttonClose.Location                           = new Point(155, 41);
		buttonClose.Name                               = "buttonClose";
		buttonClose.Size                               = new Size(75, 23);
		buttonClose.TabIndex                           = 0;
		buttonClose.Text                               = "Close";
		toolTip.SetToolTip(this.buttonClose, "Close the form");
		buttonClose.UseVisualStyleBackColor            = true;
		buttonClose.Click                              +=Form_Close;
		// 
		// buttonReverse
		// 
		this.buttonReverse.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
		this.buttonReverse.Location = new System.Drawing.Point(155, 70);
		this.buttonReverse.Name = "buttonReverse";
		this.buttonReverse.Size = new System.Drawing.Size(75, 23);
		this.buttonReverse.TabIndex = 2;
		this.buttonReverse.Text = "&Reverse";
		this.toolTip.SetToolTip(this.buttonReverse, "Reverse the table \r\nchart sequence.");
		this.buttonReverse.UseVisualStyleBackColor = true;
		this.buttonReverse.Click += new System.EventHandler(this.Button_Reverse);
		// 
		// buttonUp
		// 
		this.buttonUp.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
		this.buttonUp.Location = new System.Drawing.Point(155, 137);
		this.buttonUp.Name = "buttonUp";
		this.buttonUp.Size = new System.Drawing.Size(27, 23);
		this.buttonUp.TabIndex = 4;
		this.buttonUp.Text = "&U";
		this.toolTip.SetToolTip(this.buttonUp, "Move selected row up.");
		this.buttonUp.UseVisualStyleBackColor = true;
		this.buttonUp.Click += new System.EventHandler(this.Button_Up);
		// 
		// buttonDown
		// 
		this.buttonDown.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
		this.buttonDown.Location = new System.Drawing.Point(203, 137);
		this.buttonDown.Name = "buttonDown";
		this.buttonDown.Size = new System.Drawing.Size(27, 23);
		this.buttonDown.TabIndex = 5;
		this.buttonDown.Text = "&D";
		this.toolTip.SetToolTip(this.buttonDown, "Move selected row down.");
		this.buttonDown.UseVisualStyleBackColor = true;
		this.buttonDown.Click += new System.EventHandler(this.Button_Down);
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
		// buttonApply
		// 
		this.buttonApply.Anchor = ((AnchorStyles.Top | AnchorStyles.Right));
		this.buttonApply.Location = new System.Drawing.Point(155, 12);
		this.buttonApply.Name = "buttonApply";
		this.buttonApply.Size = new System.Drawing.Size(75, 23);
		this.buttonApply.TabIndex = 6;
		this.buttonApply.Text = "&Apply";
		this.buttonApply.UseVisualStyleBackColor = true;
		this.buttonApply.Click += new System.EventHandler(this.Button_Apply);
		// 
		// dataGridView
		// 
		this.dataGridView.AllowUserToAddRows = false;
		this.dataGridView.AllowUserToDeleteRows = false;
		this.dataGridView.AllowUserToResizeColumns = false;
		this.dataGridView.AllowUserToResizeRows = false;
		this.dataGridView.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
		this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
		this.ColumnIndex,
		this.ColumnChart });
		this.dataGridView.Location = new System.Drawing.Point(12, 12);
		this.dataGridView.MultiSelect = false;
		this.dataGridView.Name = "dataGridView";
		this.dataGridView.RowHeadersVisible = false;
		this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		this.dataGridView.Size = new System.Drawing.Size(137, 148);
		this.dataGridView.TabIndex = 1;
		// 
		// ColumnIndex
		// 
		this.ColumnIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
		this.ColumnIndex.FillWeight = 25F;
		this.ColumnIndex.HeaderText = "#";
		this.ColumnIndex.MinimumWidth = 25;
		this.ColumnIndex.Name = "ColumnIndex";
		this.ColumnIndex.ReadOnly = true;
		this.ColumnIndex.ToolTipText = "Sequence number";
		this.ColumnIndex.Width = 25;
		// 
		// ColumnChart
		// 
		this.ColumnChart.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
		this.ColumnChart.FillWeight = 40F;
		this.ColumnChart.HeaderText = "Chart";
		this.ColumnChart.MinimumWidth = 40;
		this.ColumnChart.Name = "ColumnChart";
		this.ColumnChart.ReadOnly = true;
		this.ColumnChart.ToolTipText = "Chart class";
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(152, 121);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(61, 13);
		this.label1.TabIndex = 3;
		this.label1.Text = "Move Type";
		// 
		// FormChartDisplaySequence
		// 
		this.AcceptButton = this.buttonApply;
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		CancelButton = buttonClose;
		ClientSize = new System.Drawing.Size(242, 173);
		this.Controls.Add(this.label1);
		this.Controls.Add(this.buttonDown);
		this.Controls.Add(this.buttonUp);
		this.Controls.Add(this.buttonReverse);
		this.Controls.Add(this.dataGridView);
		this.Controls.Add(this.buttonApply);
		this.Controls.Add(this.buttonClose);
		MaximizeBox                                    = false;
		this.MaximumSize = new System.Drawing.Size(640, 1024);
		MinimizeBox                                    = false;
		this.MinimumSize = new System.Drawing.Size(250, 162);
		Name                                           = "FormChartDisplaySequence";
		ShowIcon                                       = false;
		ShowInTaskbar                                  = false;
		SizeGripStyle                                  = SizeGripStyle.Show;
		StartPosition                                  = FormStartPosition.Manual;
		Text                                           = " Chart Display Sequence";
		toolTip.SetToolTip(this, "Press F1 for Help");
		FormClosing                                    +=Form_Closing;
		Load                                           +=Form_Load;
		HelpRequested                                  +=Help_Requested;
		((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
		ResumeLayout(false);
		PerformLayout();
	}
}
}

/*
 * A modal picker for several CM93 cells that overlap under the mouse. Add fills one row per
 * ClassCM93Coverage, ticked as the cell's current selection, and puts the object itself in the
 * hidden ColumnCell. After the dialog closes, the caller reads the public grid's ticks and cell
 * objects.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// Lets the user tick which of several overlapping CM93 cells under the mouse are selected for
	/// conversion. Each row keeps its ClassCM93Coverage in the hidden ColumnCell and the tick in
	/// ColumnX; the caller reads both after the dialog closes.
	/// </summary>
	public class FormCM93CellSelector : Form
	{
		private System.ComponentModel.IContainer components;
		public DataGridView dataGridView;
		private DataGridViewCheckBoxColumn ColumnX;
		private DataGridViewTextBoxColumn ColumnName;
		private DataGridViewTextBoxColumn ColumnLevel;
		private DataGridViewTextBoxColumn ColumnPath;
		private DataGridViewTextBoxColumn ColumnCell;
		private Button buttonOkay;
		private Button buttonCancel;
		private ToolTip toolTip;

		public FormCM93CellSelector()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Empties the list, so rows from an earlier use of the dialog do not remain.
		/// </summary>
		public void Initialize()
		{
			dataGridView.Rows.Clear();
		}

		/// <summary>
		/// One row per cell, ticked when the cell is already selected.
		/// </summary>
		public void Add(ClassCM93Coverage c)
		{
			// The values below follow the column order: tick, file name, level, full path, then
			// the coverage object for the hidden column. The level is the file extension without
			// its dot, so "cell.B" gives level "B".
			string name = Path.GetFileName(c.pathname);
			string level = Path.GetExtension(c.pathname).TrimStart('.');
			dataGridView.Rows.Add(c.selected, name, level, c.pathname, c);
		}

		private void Button_Okay(object sender, EventArgs e)
		{
			// A tick still being edited is committed before the caller reads the rows.
			dataGridView.EndEdit();
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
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
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.ColumnX = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this.ColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnLevel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnCell = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.buttonOkay = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// ColumnX
			// 
			this.ColumnX.HeaderText = " X";
			this.ColumnX.Name = "ColumnX";
			this.ColumnX.ToolTipText = "Check to select the cell for conversion";
			this.ColumnX.Width = 25;
			// 
			// ColumnName
			// 
			this.ColumnName.HeaderText = "Cell";
			this.ColumnName.Name = "ColumnName";
			this.ColumnName.ReadOnly = true;
			this.ColumnName.Width = 90;
			// 
			// ColumnLevel
			// 
			this.ColumnLevel.HeaderText = "Level";
			this.ColumnLevel.Name = "ColumnLevel";
			this.ColumnLevel.ReadOnly = true;
			this.ColumnLevel.ToolTipText = "CM93 scale level Z, A to G";
			this.ColumnLevel.Width = 40;
			// 
			// ColumnPath
			// 
			this.ColumnPath.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnPath.HeaderText = "Path";
			this.ColumnPath.Name = "ColumnPath";
			this.ColumnPath.ReadOnly = true;
			// 
			// ColumnCell
			// 
			this.ColumnCell.HeaderText = "Cell data";
			this.ColumnCell.Name = "ColumnCell";
			this.ColumnCell.ReadOnly = true;
			this.ColumnCell.Visible = false;
			// 
			// dataGridView
			// 
			this.dataGridView.AllowUserToAddRows = false;
			this.dataGridView.AllowUserToDeleteRows = false;
			this.dataGridView.AllowUserToResizeRows = false;
			this.dataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColumnX,
			this.ColumnName,
			this.ColumnLevel,
			this.ColumnPath,
			this.ColumnCell});
			this.dataGridView.Location = new System.Drawing.Point(4, 4);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(376, 170);
			this.dataGridView.TabIndex = 0;
			this.toolTip.SetToolTip(this.dataGridView, "Several CM93 cells lie under the mouse. \r\nCheck the cells to convert.");
			// 
			// buttonOkay
			// 
			this.buttonOkay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOkay.Location = new System.Drawing.Point(224, 180);
			this.buttonOkay.Name = "buttonOkay";
			this.buttonOkay.Size = new System.Drawing.Size(75, 23);
			this.buttonOkay.TabIndex = 1;
			this.buttonOkay.Text = "Okay";
			this.buttonOkay.UseVisualStyleBackColor = true;
			this.buttonOkay.Click += new System.EventHandler(this.Button_Okay);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(305, 180);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "Cancel";
			this.toolTip.SetToolTip(this.buttonCancel, "Unselect all these cells");
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// FormCM93CellSelector
			// 
			this.AcceptButton = this.buttonOkay;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(384, 209);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonOkay);
			this.Controls.Add(this.buttonCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimumSize = new System.Drawing.Size(300, 160);
			this.Name = "FormCM93CellSelector";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = " Select CM93 cells";
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);

		}
	}
}

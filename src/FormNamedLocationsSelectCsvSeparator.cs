/*
 * Lets the user pick the character that separates values in a CSV line, from a grid of separator
 * characters and their names, with a sample line shown above the grid. Callers set the sample with
 * SetSample and may preselect a row with Select. After an OK result they read the choice back with
 * GetSeparator or GetSeparatorName, both of which find the chosen row by scanning for a selected
 * cell. The Okay button keeps the form open while nothing is selected, because GetSeparator then
 * returns '\0'. A yellow label echoes the current choice as the selection changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter {
	public class FormNamedLocationsSelectCsvSeparator : Form {

		public FormNamedLocationsSelectCsvSeparator() {
			InitializeComponent();

			// Column 0 holds the one-character separator and column 1 its name; every lookup below
			// relies on this layout.
			dataGridView.Rows.Add(new object[] { ",", "comma" });
			dataGridView.Rows.Add(new object[] { ".", "period" });
			dataGridView.Rows.Add(new object[] { ";", "semicolon" });
			dataGridView.Rows.Add(new object[] { ":", "colon" });
			dataGridView.Rows.Add(new object[] { "/", "slant bar" });
			dataGridView.Rows.Add(new object[] { "?", "question mark" });
			dataGridView.Rows.Add(new object[] { "!", "exclamation point" });
			dataGridView.Rows.Add(new object[] { "@", "at sign" });
			dataGridView.Rows.Add(new object[] { "#", "pound sign" });
			dataGridView.Rows.Add(new object[] { "$", "dollar sign" });
			dataGridView.Rows.Add(new object[] { "%", "percent sign" });
			dataGridView.Rows.Add(new object[] { "^", "hat" });
			dataGridView.Rows.Add(new object[] { "&", "amperand" });
			dataGridView.Rows.Add(new object[] { "*", "star" });
			dataGridView.Rows.Add(new object[] { "|", "verical bar" });
			dataGridView.Rows.Add(new object[] { " ", "space" });
			dataGridView.Rows.Add(new object[] { "\t", "tab" });
			dataGridView.Rows.Add(new object[] { "=", "equal sign" });
			dataGridView.Rows.Add(new object[] { "+", "plus sign" });
		}

		public void SetSample(string line) {
			labelSample.Text = line;
		}

		/// <summary>
		/// Selects the separator cell of the first row whose value starts with the given character.
		/// If no row matches, the current selection is left unchanged.
		/// </summary>
		public void Select(char separator) {
			// select the row that matches the separator
			foreach (DataGridViewRow row in dataGridView.Rows) {
				if (((string)row.Cells[ColumnSeparator.Name].Value)[0] == separator) {
					row.Cells[ColumnSeparator.Name].Selected = true;
					return;
				}
			}
		}

		/// <summary>
		/// Maps a character to its name by comparing it with the first character of each separator
		/// cell. Returns an empty string when no row matches.
		/// </summary>
		public string GetSeparatorName(char c) {
			foreach (DataGridViewRow row in dataGridView.Rows) {
				if (row.Cells[0] != null) {
					string value = (string)row.Cells[0].Value;
					if (!string.IsNullOrWhiteSpace(value))
						if (c == value[0])
							return (string)row.Cells[ColumnName.Name].Value;
				}
			}
			return "";
		}

		/// <summary>
		/// Returns the name from the row that holds a selected cell, or an empty string when
		/// nothing is selected. MultiSelect is off, so at most one row qualifies.
		/// </summary>
		public string GetSeparatorName() {
			foreach (DataGridViewRow row in dataGridView.Rows) {
				if (row.Cells[0].Selected || row.Cells[1].Selected)
					return (string)row.Cells[ColumnName.Name].Value;
			}
			return "";
		}

		/// <summary>
		/// Returns '\0' when no cell is selected, and Button_Okay treats that as no choice made.
		/// </summary>
		public char GetSeparator() {
			foreach (DataGridViewRow row in dataGridView.Rows) {
				if (row.Cells[0].Selected || row.Cells[1].Selected) {
					return ((string)row.Cells[ColumnSeparator.Name].Value)[0];
				}
			}
			return '\0';
		}

		/// <summary>
		/// Rejects edits at negative indexes, empty values, and an underscore or hyphen in the
		/// separator column. It sets the cell's ErrorText and cancels, which keeps focus in the
		/// cell.
		/// </summary>
		void DataGridView_CellValidating(object sender, DataGridViewCellValidatingEventArgs e) {
			// column indexing failures
			if (e.RowIndex < 0 || e.ColumnIndex < 0) {
				e.Cancel = true;
				return;
			}

			DataGridViewCell cell = dataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
			cell.ErrorText = ""; // default to no error

			// Only an empty value fails here; the space and tab separators are valid values.
			if (string.IsNullOrEmpty((string)cell.Value)) {
				cell.ErrorText = "error";
				e.Cancel = true;
				return;
			}

			if (e.ColumnIndex == 0) {
				char separator;
				try {
					separator = ((string)cell.Value)[0];
				} catch (Exception) {
					cell.ErrorText = "error";
					e.Cancel = true;
					return;
				}
				if (separator == '_' || separator == '-') {
					cell.ErrorText = "error";
					e.Cancel = true;
					MessageBox.Show(this, "The character is not a separator but instead is used to join two words.", "Invalid separator");
					return;
				}
			}
		}

		/// <summary>
		/// Writes the choice into labelSelected; for the comma row the text reads Selected the
		/// comma ','. For a tab, the label shows the escape text \t after the quoted character.
		/// </summary>
		void DataGridView_SelectionChanged(object sender, EventArgs e) {
			foreach (DataGridViewRow row in dataGridView.Rows) {
				if (row.Cells[0].Selected || row.Cells[1].Selected) {
					string separator = (string)row.Cells[ColumnSeparator.Name].Value;
					string name = (string)row.Cells[ColumnName.Name].Value;
					if (name.ToLower() == "tab")
						labelSelected.Text = string.Format("Selected the {0} ' ' \\t", name);
					else
						labelSelected.Text = string.Format("Selected the {0} '{1}'", name, separator);
					labelSelected.Show();
					return;
				}
			}
		}

		/// <summary>
		/// Appends a blank row only when every cell of the last row holds text. Otherwise it marks
		/// the first blank cell with an error and adds nothing. The grid must hold at least one
		/// row, which the constructor provides.
		/// </summary>
		void Button_Add(object sender, EventArgs e) {
			foreach (DataGridViewCell cell in dataGridView.Rows[dataGridView.Rows.Count - 1].Cells) {
				cell.ErrorText = "";
				if (string.IsNullOrWhiteSpace((string)cell.Value)) {
					cell.ErrorText = "error";
					return;
				}
			}
			dataGridView.Rows.Add();
		}

		void Button_Okay(object sender, EventArgs e) {
			// at least on should be selected
			if (GetSeparator() == '\0') {
				MessageBox.Show(this, "The separator is not selected.", "Could not close the form");
				return;
			}
			// buttonOkay has no DialogResult of its own, so OK is set here, only after the
			// selection check passes.
			DialogResult = DialogResult.OK;
			Close();
		}



		void Help_Requested(object sender, HelpEventArgs hlpevent) {
			ClassHelp.ShowHelp(this, "");
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			buttonOkay = new Button();
			buttonCancel = new Button();
			labelSample = new Label();
			dataGridView = new DataGridView();
			ColumnSeparator = new DataGridViewTextBoxColumn();
			ColumnName = new DataGridViewTextBoxColumn();
			buttonAdd = new Button();
			toolTip = new ToolTip(components);
			labelSelected = new Label();
			((ISupportInitialize)dataGridView).BeginInit();
			SuspendLayout();
			// 
			// buttonOkay
			// 
			buttonOkay.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonOkay.Location = new System.Drawing.Point(187, 51);
			buttonOkay.Name = "buttonOkay";
			buttonOkay.Size = new System.Drawing.Size(75, 23);
			buttonOkay.TabIndex = 0;
			buttonOkay.Text = "Okay";
			buttonOkay.UseVisualStyleBackColor = true;
			buttonOkay.Click += new EventHandler(this.Button_Okay);
			// 
			// buttonCancel
			// 
			buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonCancel.DialogResult = DialogResult.Cancel;
			buttonCancel.Location = new System.Drawing.Point(187, 80);
			buttonCancel.Name = "buttonCancel";
			buttonCancel.Size = new System.Drawing.Size(75, 23);
			buttonCancel.TabIndex = 1;
			buttonCancel.Text = "Cancel";
			buttonCancel.UseVisualStyleBackColor = true;
			// 
			// labelSample
			// 
			labelSample.BorderStyle = BorderStyle.Fixed3D;
			labelSample.Dock = DockStyle.Top;
			labelSample.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			labelSample.Location = new System.Drawing.Point(2, 2);
			labelSample.Name = "labelSample";
			labelSample.RightToLeft = RightToLeft.No;
			labelSample.Size = new System.Drawing.Size(270, 24);
			labelSample.TabIndex = 2;
			labelSample.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// dataGridView
			// 
			dataGridView.AllowUserToAddRows = false;
			dataGridView.AllowUserToDeleteRows = false;
			dataGridView.AllowUserToResizeRows = false;
			dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnSeparator, ColumnName });
			dataGridView.Location = new System.Drawing.Point(2, 51);
			dataGridView.MultiSelect = false;
			dataGridView.Name = "dataGridView";
			dataGridView.RowHeadersVisible = false;
			dataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
			dataGridView.Size = new System.Drawing.Size(175, 115);
			dataGridView.TabIndex = 4;
			dataGridView.CellValidating += new DataGridViewCellValidatingEventHandler(this.DataGridView_CellValidating);
			dataGridView.SelectionChanged += new EventHandler(this.DataGridView_SelectionChanged);
			// 
			// ColumnSeparator
			// 
			ColumnSeparator.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
			ColumnSeparator.FillWeight = 25F;
			ColumnSeparator.HeaderText = "S";
			ColumnSeparator.Name = "ColumnSeparator";
			ColumnSeparator.ReadOnly = true;
			ColumnSeparator.ToolTipText = "Value separator character";
			ColumnSeparator.Width = 25;
			// 
			// ColumnName
			// 
			ColumnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			ColumnName.FillWeight = 50F;
			ColumnName.HeaderText = "Name";
			ColumnName.Name = "ColumnName";
			ColumnName.ReadOnly = true;
			ColumnName.ToolTipText = "Character name";
			// 
			// buttonAdd
			// 
			buttonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			buttonAdd.Location = new System.Drawing.Point(187, 109);
			buttonAdd.Name = "buttonAdd";
			buttonAdd.Size = new System.Drawing.Size(75, 23);
			buttonAdd.TabIndex = 5;
			buttonAdd.Text = "&Add";
			// 
			// toolTip
			// 
			toolTip.SetToolTip(buttonAdd, "Add a new character");
			buttonAdd.UseVisualStyleBackColor = true;
			buttonAdd.Click += new EventHandler(this.Button_Add);
			// 
			// labelSelected
			// 
			labelSelected.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			labelSelected.BackColor = System.Drawing.Color.Yellow;
			labelSelected.BorderStyle = BorderStyle.Fixed3D;
			labelSelected.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
			labelSelected.Location = new System.Drawing.Point(2, 24);
			labelSelected.Name = "labelSelected";
			labelSelected.RightToLeft = RightToLeft.No;
			labelSelected.Size = new System.Drawing.Size(270, 24);
			labelSelected.TabIndex = 6;
			labelSelected.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// FormNamedLocationsSelectCsvSeparator
			// 
			AcceptButton = buttonOkay;
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = buttonCancel;
			ClientSize = new System.Drawing.Size(274, 171);
			Controls.Add(labelSelected);
			Controls.Add(buttonAdd);
			Controls.Add(dataGridView);
			Controls.Add(labelSample);
			Controls.Add(buttonCancel);
			Controls.Add(buttonOkay);
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			MaximizeBox = false;
			MaximumSize = new System.Drawing.Size(290, 500);
			MinimizeBox = false;
			MinimumSize = new System.Drawing.Size(290, 210);
			Name = "FormNamedLocationsSelectCsvSeparator";
			Padding = new Padding(2);
			ShowIcon = false;
			SizeGripStyle = SizeGripStyle.Show;
			StartPosition = FormStartPosition.CenterScreen;
			Text = " Select Separator";
			HelpRequested += new HelpEventHandler(Help_Requested);
			((ISupportInitialize)dataGridView).EndInit();
			ResumeLayout(false);
		}

		#endregion

		private IContainer components;
		private Button buttonOkay;
		private Button buttonCancel;
		private Label labelSample;
		private DataGridView dataGridView;
		private DataGridViewTextBoxColumn ColumnSeparator;
		private DataGridViewTextBoxColumn ColumnName;
		private Button buttonAdd;
		private ToolTip toolTip;
		private Label labelSelected;
	}
}

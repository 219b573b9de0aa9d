/*
 * Walks every .mcg file under the chosen folder and its subfolders, reads each one through
 * ClassMcgData, and adds one grid row per file with its result, tinting rows that have problems.
 * The scan runs on the UI thread. Button_Validate pumps pending events before each file, so a
 * second click on the same button, now labelled Stop, or a close request sets the stop flag, and
 * the loop checks it next. ValidateFile returns one line per problem, and an empty or whitespace
 * string means the file is okay. Size, location and folder are kept in Settings, which only the
 * host writes, and only through FormFinalClose.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
	/// <summary>
	/// Validates every MCG file under a folder: each file is read as the plotter reads it, and the
	/// errors logged while reading, a failed read, nodeless features and empty chains are listed
	/// per file. A double-click on a row opens that MCG on the plot.
	/// </summary>
	public class FormMcgValidate : Form
	{
		/// <summary>
		/// Per-form user settings, reloaded by LoadFormSettings and written by SaveFormSettings.
		/// </summary>
		protected Settings formSettings = new Settings();
		/// <summary>
		/// True while the Button_Validate loop runs; it blocks opening a file by double-click and
		/// turns the next button click into a stop request.
		/// </summary>
		private bool validating = false;
		/// <summary>
		/// Set by the Stop click or by Form_Closing and read before each file, so the file in
		/// progress is always finished first.
		/// </summary>
		private bool stop = false;
		private System.ComponentModel.IContainer components;
		private Button buttonClose;
		private Button buttonBrowse;
		private Button buttonValidate;
		private ToolTip toolTip;
		private Label labelFolder;
		private Label labelStatus;
		private DataGridView dataGridView;
		private DataGridViewTextBoxColumn ColumnFile;
		private DataGridViewTextBoxColumn ColumnResult;
		private DataGridViewTextBoxColumn ColumnDetails;
		private FolderBrowserDialog folderBrowserDialog;

		public FormMcgValidate()
		{
			InitializeComponent();
			// Form_Closing activates this owner after hiding the form.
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

		private void Button_Browse(object sender, EventArgs e)
		{
			// Opens the browser at the folder currently shown.
			folderBrowserDialog.SelectedPath = labelFolder.Text;
			if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
			{
				labelFolder.Text = folderBrowserDialog.SelectedPath;
			}
		}

		/// <summary>
		/// Starts the validation, or asks a running one to stop after the current file.
		/// </summary>
		private void Button_Validate(object sender, EventArgs e)
		{
			if (validating)
			{
				// The earlier click is still running its loop further down the stack, reached
				// through DoPendingEvents, so only the flag is set here.
				stop = true;
				return;
			}
			if (!Directory.Exists(labelFolder.Text))
			{
				MessageBox.Show(this, labelFolder.Text, "The MCG folder does not exist");
				return;
			}

			// The list is taken once before the loop, so files created during the scan are not
			// seen.
			string[] files = Directory.GetFiles(labelFolder.Text, "*.mcg", SearchOption.AllDirectories);
			dataGridView.Rows.Clear();
			validating = true;
			stop = false;
			buttonValidate.Text = "&Stop";
			UseWaitCursor = true;
			int bad = 0;
			int count = 0;

			foreach (string file in files)
			{
				// Lets the Stop click and close requests reach this form; stop is checked before
				// count is raised, so count is the number of files actually read.
				ClassForms.formMarinePlotter.DoPendingEvents();
				if (stop) break;
				count++;
				labelStatus.Text = string.Format("Validating {0} of {1}: {2}", count, files.Length, Path.GetFileName(file));

				string details = ValidateFile(file);
				bool okay = string.IsNullOrWhiteSpace(details);
				if (!okay) bad++;
				// Trim drops the trailing line break before the rest are joined, e.g. "The file
				// could not be read\r\nErrors logged while reading 2\r\n" becomes "The file could
				// not be read; Errors logged while reading 2".
				int index = dataGridView.Rows.Add(file, okay ? "okay" : "errors", details.Trim().Replace("\r\n", "; "));
				if (!okay) dataGridView.Rows[index].DefaultCellStyle.BackColor = Color.LightPink;
			}

			// For example, 40 files, stopped after 12 of them with 3 bad, gives "12 of 40 MCG
			// files validated, 3 with errors (stopped)".
			labelStatus.Text = string.Format("{0} of {1} MCG files validated, {2} with errors{3}", count, files.Length, bad, stop ? " (stopped)" : "");
			UseWaitCursor = false;
			buttonValidate.Text = "&Validate";
			validating = false;
		}

		/// <summary>
		/// Reads one MCG file without adding it to the open charts. Returns "" when it is valid,
		/// otherwise one line per problem found.
		/// </summary>
		private static string ValidateFile(string file)
		{
			string details = "";
			// ErrorCount is a running total, so the difference taken after the read is the number
			// of errors logged by this file alone.
			int errorCount = ClassErrors.ErrorCount;
			ClassMcgData mcg = new ClassMcgData();
			if (!mcg.FileOpen(file, false, false))
			{
				details += "The file could not be read\r\n";
			}
			int errors = ClassErrors.ErrorCount - errorCount;
			// HasErrors can report problems that were not counted, so this line may read "Errors
			// logged while reading 0".
			if (errors > 0 || mcg.HasErrors())
			{
				details += string.Format("Errors logged while reading {0}\r\n", errors);
			}
			// The scans run even after a failed read, and their text is appended exactly as
			// returned.
			details += mcg.ScanForNodelessPoints();
			details += mcg.ScanForNodelessLines();
			details += mcg.ScanForNodelessAreas();
			details += mcg.ScanForEmptyChains();
			return details;
		}

		private void DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// A click on the column header gives a row index of -1.
			if (e.RowIndex < 0 || validating) return;
			string file = (string)dataGridView.Rows[e.RowIndex].Cells["ColumnFile"].Value;
			ClassForms.formMarinePlotter.FileOpenMCG(file);
		}

		private void Help_Requested(object sender, HelpEventArgs hlpevent)
		{
			ClassHelp.ShowHelp(this, "");
		}

		private void LoadFormSettings()
		{
			formSettings.Reload();
			Size size = formSettings.FormSize;
			// GetValidFormLocation may change the size through ref, so Size is set after Location.
			Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
			Size = size;
			// An empty saved folder falls back to the MCG root folder from the registry.
			labelFolder.Text = string.IsNullOrWhiteSpace(formSettings.Folder) ? ClassRegistry.GetMcgRootFolder() : formSettings.Folder;
		}

		private void SaveFormSettings()
		{
			// Clients never write the shared settings.
			if (ClassForms.formMarinePlotter.ThisIsClient())
			{
				return;
			}

			// The window is restored first so that the saved bounds are the normal ones, not the
			// minimized or maximized ones.
			WindowState = FormWindowState.Normal;
			formSettings.FormLocation = Location;
			formSettings.FormSize = Size;
			formSettings.Folder = labelFolder.Text;
			formSettings.Save();
		}

		private void Form_Close(object sender, EventArgs e)
		{
			Close();
		}

		private void Form_Closing(object sender, FormClosingEventArgs e)
		{
			// A running validation ends at its next file.
			stop = true;
			ClassHelp.Close(this, "");
			// Every close is cancelled here and the form is hidden instead, so the same instance
			// keeps its grid and state for the next show.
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
			// Settings are saved before the close request.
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
			this.buttonBrowse = new System.Windows.Forms.Button();
			this.buttonValidate = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.labelFolder = new System.Windows.Forms.Label();
			this.labelStatus = new System.Windows.Forms.Label();
			this.dataGridView = new System.Windows.Forms.DataGridView();
			this.ColumnFile = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnResult = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnDetails = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// labelFolder
			// 
			this.labelFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelFolder.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.labelFolder.Location = new System.Drawing.Point(4, 8);
			this.labelFolder.Name = "labelFolder";
			this.labelFolder.Size = new System.Drawing.Size(386, 20);
			this.labelFolder.TabIndex = 0;
			this.labelFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.toolTip.SetToolTip(this.labelFolder, "Folder searched for MCG files, \r\nsubfolders included");
			// 
			// buttonBrowse
			// 
			this.buttonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonBrowse.Location = new System.Drawing.Point(396, 6);
			this.buttonBrowse.Name = "buttonBrowse";
			this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
			this.buttonBrowse.TabIndex = 1;
			this.buttonBrowse.Text = "&Browse...";
			this.toolTip.SetToolTip(this.buttonBrowse, "Choose the MCG folder");
			this.buttonBrowse.UseVisualStyleBackColor = true;
			this.buttonBrowse.Click += new System.EventHandler(this.Button_Browse);
			// 
			// buttonValidate
			// 
			this.buttonValidate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonValidate.Location = new System.Drawing.Point(396, 35);
			this.buttonValidate.Name = "buttonValidate";
			this.buttonValidate.Size = new System.Drawing.Size(75, 23);
			this.buttonValidate.TabIndex = 2;
			this.buttonValidate.Text = "&Validate";
			this.toolTip.SetToolTip(this.buttonValidate, "Read and check every MCG file, \r\nor stop the check");
			this.buttonValidate.UseVisualStyleBackColor = true;
			this.buttonValidate.Click += new System.EventHandler(this.Button_Validate);
			// 
			// labelStatus
			// 
			this.labelStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.labelStatus.Location = new System.Drawing.Point(4, 40);
			this.labelStatus.Name = "labelStatus";
			this.labelStatus.Size = new System.Drawing.Size(386, 13);
			this.labelStatus.TabIndex = 3;
			// 
			// ColumnFile
			// 
			this.ColumnFile.HeaderText = "File";
			this.ColumnFile.Name = "ColumnFile";
			this.ColumnFile.ReadOnly = true;
			this.ColumnFile.Width = 200;
			// 
			// ColumnResult
			// 
			this.ColumnResult.HeaderText = "Result";
			this.ColumnResult.Name = "ColumnResult";
			this.ColumnResult.ReadOnly = true;
			this.ColumnResult.Width = 60;
			// 
			// ColumnDetails
			// 
			this.ColumnDetails.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			this.ColumnDetails.HeaderText = "Details";
			this.ColumnDetails.Name = "ColumnDetails";
			this.ColumnDetails.ReadOnly = true;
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
			this.ColumnFile,
			this.ColumnResult,
			this.ColumnDetails});
			this.dataGridView.Location = new System.Drawing.Point(4, 64);
			this.dataGridView.MultiSelect = false;
			this.dataGridView.Name = "dataGridView";
			this.dataGridView.ReadOnly = true;
			this.dataGridView.RowHeadersVisible = false;
			this.dataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView.Size = new System.Drawing.Size(467, 236);
			this.dataGridView.TabIndex = 4;
			this.toolTip.SetToolTip(this.dataGridView, "Double-click to open the MCG");
			this.dataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_CellDoubleClick);
			// 
			// buttonClose
			// 
			this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(396, 306);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(75, 23);
			this.buttonClose.TabIndex = 5;
			this.buttonClose.Text = "Close";
			this.toolTip.SetToolTip(this.buttonClose, "Close the form");
			this.buttonClose.UseVisualStyleBackColor = true;
			this.buttonClose.Click += new System.EventHandler(this.Form_Close);
			// 
			// FormMcgValidate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(475, 335);
			this.Controls.Add(this.labelFolder);
			this.Controls.Add(this.buttonBrowse);
			this.Controls.Add(this.buttonValidate);
			this.Controls.Add(this.labelStatus);
			this.Controls.Add(this.dataGridView);
			this.Controls.Add(this.buttonClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 250);
			this.Name = "FormMcgValidate";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = " MCG Validate";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		/// <summary>
		///     Intercept the default app settings to implement saving the form's size, location and folder.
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

			[UserScopedSetting]
			[DefaultSettingValue("491, 374")]
			public Size FormSize
			{
				get { return (Size)this[nameof(FormSize)]; }
				set { this[nameof(FormSize)] = value; }
			}

			/// <summary>
			/// The empty default makes LoadFormSettings use the registry folder.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string Folder
			{
				get { return (string)this[nameof(Folder)]; }
				set { this[nameof(Folder)] = value; }
			}
		}
	}
}

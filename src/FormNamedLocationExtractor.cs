/*
 * Takes a names file and a set of location types chosen in FormNamedLocationType, and passes both
 * to the named locations form's LoadGeoNames, which fills its table and returns the types it
 * passed over. Those types fill the checked list. Add types loads the checked ones from the same
 * file, appends them to the saved types list and removes them from the checked list. After each
 * load the plotter is asked to draw a new overlay. Both steps read the path in the text box, so
 * editing it between them reads a different file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Extracts the locations of the chosen types from a gazetteer names file into the named
    /// locations table. The types come from the location types list; the types the file holds
    /// beyond them are listed afterwards, and the checked ones can be added to the table and to
    /// the types list.
    /// </summary>
    public class FormNamedLocationExtractor : Form
    {
        private IContainer components;
        private ToolTip toolTip;
        private Label labelFile;
        private TextBox textBoxFile;
        private Button buttonBrowse;
        private Button buttonExtract;
        private Label labelStatus;
        private CheckedListBox checkedListBoxSkipped;
        private Button buttonAddTypes;
        private Button buttonClose;
        private OpenFileDialog openFileDialog;

        public FormNamedLocationExtractor()
        {
            InitializeComponent();
        }

        private void Button_Browse(object sender, EventArgs e)
        {
            // The dialog opens in the folder of the last names file chosen.
            openFileDialog.InitialDirectory = ClassRegistry.GetNamedLocationsCsvFolder();
            if (openFileDialog.ShowDialog(this) != DialogResult.OK) return;
            textBoxFile.Text = openFileDialog.FileName;
            // The folder part of the chosen path is kept for the next browse; a path without a
            // backslash leaves it unchanged.
            int i = openFileDialog.FileName.LastIndexOf('\\');
            if (i > -1) ClassRegistry.SetNamedLocationsCsvFolder(openFileDialog.FileName.Substring(0, i));
        }

        private void Button_Extract(object sender, EventArgs e)
        {
            string pathname = textBoxFile.Text.Trim();
            if (!File.Exists(pathname))
            {
                MessageBox.Show(this, "Please select the names file.\r\n\r\n" + pathname, "Could not find the file");
                return;
            }
            List<string> types;
            bool allTypes;
            // The chosen values are read before the using block disposes the dialog; Cancel
            // returns before anything is loaded.
            using (FormNamedLocationType formTypes = new FormNamedLocationType())
            {
                if (formTypes.ShowDialog(this) != DialogResult.OK) return;
                types = formTypes.GetNamedLocationTypes();
                allTypes = formTypes.checkBoxAllTypes.Checked;
            }
            UseWaitCursor = true;
            labelStatus.Text = "Extracting . . . please wait";
            // Paints the status text and the wait cursor before the load, which blocks the UI
            // thread.
            Refresh();
            List<string> skipped = ClassForms.formNamedLocation.LoadGeoNames(pathname, types, allTypes);
            checkedListBoxSkipped.Items.Clear();
            foreach (string type in skipped)
                checkedListBoxSkipped.Items.Add(type);
            // For example, 5 passed-over types gives "Done. 5 other types in the file:".
            labelStatus.Text = skipped.Count == 0 ? "Done." : string.Format("Done. {0} other types in the file:", skipped.Count);
            UseWaitCursor = false;
            buttonAddTypes.Enabled = skipped.Count > 0;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Adds the locations of the checked types to the table and the types to the list.
        /// </summary>
        private void Button_AddTypes(object sender, EventArgs e)
        {
            List<string> types = new List<string>();
            foreach (string type in checkedListBoxSkipped.CheckedItems)
                types.Add(type);
            // With nothing checked, nothing is loaded or saved.
            if (types.Count == 0) return;
            UseWaitCursor = true;
            // Unlike the Extract call, this one passes false for all types and a fourth argument
            // of true.
            ClassForms.formNamedLocation.LoadGeoNames(textBoxFile.Text.Trim(), types, false, true);
            using (FormNamedLocationType formTypes = new FormNamedLocationType())
            {
                // A fresh types form holds the types list; the new types are added and saved to
                // its file before it is disposed.
                formTypes.AddNamedLocationTypes(types);
                formTypes.FileSave();
            }
            // Loaded types leave the list so they cannot be added twice, and the button turns off
            // once the list is empty.
            foreach (string type in types)
                checkedListBoxSkipped.Items.Remove(type);
            buttonAddTypes.Enabled = checkedListBoxSkipped.Items.Count > 0;
            UseWaitCursor = false;
            ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            labelFile = new Label();
            textBoxFile = new TextBox();
            buttonBrowse = new Button();
            buttonExtract = new Button();
            labelStatus = new Label();
            checkedListBoxSkipped = new CheckedListBox();
            buttonAddTypes = new Button();
            buttonClose = new Button();
            openFileDialog = new OpenFileDialog();
            SuspendLayout();
            // 
            // labelFile
            // 
            labelFile.AutoSize = true;
            labelFile.Location = new Point(6, 10);
            labelFile.Name = "labelFile";
            labelFile.TabIndex = 0;
            labelFile.Text = "Names file";
            // 
            // textBoxFile
            // 
            textBoxFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textBoxFile.Location = new Point(68, 7);
            textBoxFile.Name = "textBoxFile";
            textBoxFile.Size = new Size(210, 20);
            textBoxFile.TabIndex = 1;
            // 
            // buttonBrowse
            // 
            buttonBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonBrowse.Location = new Point(284, 5);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new Size(75, 23);
            buttonBrowse.TabIndex = 2;
            buttonBrowse.Text = "&Browse...";
            toolTip.SetToolTip(buttonBrowse, "Select the names file");
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += Button_Browse;
            // 
            // buttonExtract
            // 
            buttonExtract.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonExtract.Location = new Point(284, 34);
            buttonExtract.Name = "buttonExtract";
            buttonExtract.Size = new Size(75, 23);
            buttonExtract.TabIndex = 3;
            buttonExtract.Text = "&Extract...";
            toolTip.SetToolTip(buttonExtract, "Choose the location types and extract them");
            buttonExtract.UseVisualStyleBackColor = true;
            buttonExtract.Click += Button_Extract;
            // 
            // labelStatus
            // 
            labelStatus.Location = new Point(6, 38);
            labelStatus.Name = "labelStatus";
            labelStatus.Size = new Size(270, 16);
            labelStatus.TabIndex = 4;
            // 
            // checkedListBoxSkipped
            // 
            checkedListBoxSkipped.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            checkedListBoxSkipped.CheckOnClick = true;
            checkedListBoxSkipped.Location = new Point(6, 60);
            checkedListBoxSkipped.Name = "checkedListBoxSkipped";
            checkedListBoxSkipped.Size = new Size(272, 184);
            checkedListBoxSkipped.TabIndex = 5;
            toolTip.SetToolTip(checkedListBoxSkipped, "Location types in the file that were not extracted");
            // 
            // buttonAddTypes
            // 
            buttonAddTypes.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonAddTypes.Enabled = false;
            buttonAddTypes.Location = new Point(284, 60);
            buttonAddTypes.Name = "buttonAddTypes";
            buttonAddTypes.Size = new Size(75, 23);
            buttonAddTypes.TabIndex = 6;
            buttonAddTypes.Text = "&Add types";
            toolTip.SetToolTip(buttonAddTypes, "Add the locations of the checked types\r\nand the types to the types list");
            buttonAddTypes.UseVisualStyleBackColor = true;
            buttonAddTypes.Click += Button_AddTypes;
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(284, 221);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 7;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the dialog");
            buttonClose.UseVisualStyleBackColor = true;
            // 
            // openFileDialog
            // 
            openFileDialog.Filter = "Names files (*.txt)|*.txt|All Files (*.*)|*.*";
            openFileDialog.Title = "Select the names file";
            // 
            // FormNamedLocationExtractor
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(364, 250);
            Controls.Add(labelFile);
            Controls.Add(textBoxFile);
            Controls.Add(buttonBrowse);
            Controls.Add(buttonExtract);
            Controls.Add(labelStatus);
            Controls.Add(checkedListBoxSkipped);
            Controls.Add(buttonAddTypes);
            Controls.Add(buttonClose);
            MinimumSize = new Size(320, 200);
            Name = "FormNamedLocationExtractor";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = " Extract Named Locations";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            HelpRequested += Help_Requested;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

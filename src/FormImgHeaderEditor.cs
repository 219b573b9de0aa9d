/*
 * Edits the header of one chart image at a time: the fields in `data` (title, attribution,
 * projection, geodetic datum, depth units, chart scale and orientation) are shown in the controls,
 * copied back by the change handlers, and checked again by FileSave before
 * formImgCoordinates.WriteHeaderFile writes them. FileOpen(string, bool) builds `data` from the
 * image bitmap and ClassIMG.GetHdrData, and FileClose disposes it after ShouldSave has asked about
 * pending edits. The formImgCoordinates form holds the pixel/lat-lon references and its own
 * modified flag, and formMarinePlotter shows the chart, the wait display and the progress bar, and
 * pumps events. The batch commands File_CreateHdrFiles and File_Update walk a folder tree and, for
 * each file, spin on bNext while pumping events until [Next], [Skip], [Quit] or a redraw choice
 * clears a flag. A timer sets the batch buttons from those flags, and a close is turned into a
 * hide that also stores the user settings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormImgHeaderEditor : Form
    {
        /// <summary>
        /// The image path from the last successful FileOpen(string, bool); the public LoadImage()
        /// passes it on.
        /// </summary>
        private string priorImageFile = "";
        
        /// <summary>
        /// The header being edited. Null means no header is open, and most handlers return early in
        /// that case. FileClose disposes its bitmap and sets it back to null.
        /// </summary>
        private ClassImgData data = null;

        /// <summary>
        /// Set by ShouldSave when the user chose to save but FileSave failed, or when the form was
        /// already disposed. FileClose, FileOpen(), Form_Okay and the update loop all stop when it
        /// is set, so unsaved data is not thrown away.
        /// </summary>
        private bool bSaveFailed = false;
        /// <summary>
        /// Covers only this form's edits. IsModified also ORs in the flag of formImgCoordinates.
        /// </summary>
        private bool bModified = false;
        /// <summary>
        /// True only while ConvertToKAP runs. The timer reads it to enable [Next] and [Quit].
        /// </summary>
        private bool bConvert = false;
        /// <summary>
        /// True while the File_Update loop runs. ShouldStop or FormFinalClose clears it, and the
        /// loop then breaks at its next check.
        /// </summary>
        private bool bUpdate = false;
        /// <summary>
        /// True while the File_CreateHdrFiles loop runs. ShouldStop, the Cancel choice in
        /// ShouldRedraw or Redraw, and FormFinalClose clear it.
        /// </summary>
        private bool bCreate = false;

        /// <summary>
        /// True while a batch loop waits for the user to finish the current file. DoNext and the
        /// Yes/Cancel choices in Redraw clear it, and that ends the wait loop.
        /// </summary>
        private System.Boolean bNext = false;

        /// <summary>
        /// Totals for the summary shown by File_CreateHdrFiles. nExists grows both during the
        /// folder scan and inside FileNew(string).
        /// </summary>
        private int nCreated = 0;
        private int nFailed = 0;
        private int nExists = 0;

        /// <summary>
        /// ShouldWait enters and leaves this lock at once, so a caller blocks only while another
        /// thread holds it.
        /// </summary>
        private readonly object ConversionProcess = new object();

        /// <summary>
        /// Settings are read into the controls by LoadFormSettings and written back by
        /// SaveFormSettings.
        /// </summary>
        protected FormImgHeaderEditor.Settings formSettings = new FormImgHeaderEditor.Settings();
        /// <summary>
        /// User-scoped settings stored under the property names. Each accessor casts the stored
        /// object to the declared type. The defaults come from the attributes.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("meters")]
            public String DepthUnits
            {
                get
                {
                    return ((String)(this["DepthUnits"]));
                }
                set
                {
                    this["DepthUnits"] = value;
                }
            }

            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("WGS84")]
            public String GeodeticDatum
            {
                get
                {
                    return ((String)(this["GeodeticDatum"]));
                }
                set
                {
                    this["GeodeticDatum"] = value;
                }
            }

            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("mercator")]
            public String Projection
            {
                get
                {
                    return ((String)(this["Projection"]));
                }
                set
                {
                    this["Projection"] = value;
                }
            }

            /// <summary>
            /// Has no default attribute, so it can be null until it is first saved.
            /// LoadFormSettings keeps the designer's projection list in that case.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            public String[] Projections
            {
                get
                {
                    return ((String[])(this["Projections"]));
                }
                set
                {
                    this["Projections"] = value;
                }
            }

            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public String Attribution
            {
                get
                {
                    return ((String)(this["Attribution"]));
                }
                set
                {
                    this["Attribution"] = value;
                }
            }

            /// <summary>
            /// Like Projections, this has no default and can be null. In that case the designer's
            /// attribution list stays.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            public String[] Attributions
            {
                get
                {
                    return ((String[])(this["Attributions"]));
                }
                set
                {
                    this["Attributions"] = value;
                }
            }

            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public String Imagefile
            {
                get
                {
                    return ((String)(this["Imagefile"]));
                }
                set
                {
                    this["Imagefile"] = value;
                }
            }

            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("")]
            public String ImageListFolder
            {
                get
                {
                    return ((String)(this["ImageListFolder"]));
                }
                set
                {
                    this["ImageListFolder"] = value;
                }
            }
            /// <summary>
            /// The default "-1, -1" is not used as is. LoadFormSettings passes it through
            /// ClassForms.GetValidFormLocation before it sets Location.
            /// </summary>
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("-1, -1")]
            public Point FormLocation
            {
                get
                {
                    return ((Point)(this["FormLocation"]));
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }
            [System.Configuration.UserScopedSetting()]
            [System.Configuration.DefaultSettingValueAttribute("-1, -1")]
            public Size FormSize
            {
                get
                {
                    return ((Size)(this["FormSize"]));
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }

        /// <summary>
        /// InitializeComponent has to run first, because LoadFormSettings fills and selects the
        /// combo boxes it creates. The owner set here is the form that Form_Closing activates after
        /// hiding.
        /// </summary>
        public FormImgHeaderEditor()
        {
            InitializeComponent();

            Owner = ClassForms.formMarinePlotter;

            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings. Host and client both reload them
        /// into the controls afterwards.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                formSettings.Save();
            }

            LoadFormSettings();
        }

        /// <summary>
        /// Copies the typed title into data. A title containing a comma is not stored: the box is
        /// tinted pink and data.title keeps its old value. The early return on equal text keeps
        /// loads that set the box to data.title from marking the header modified.
        /// </summary>
        private void ChangedTitle(object sender, EventArgs e)
        {
            string text = textBoxTitle.Text;
            if (data == null) return;
            if (data.title == text) return;

            if (text.Contains(',')) 
            {
                textBoxTitle.BackColor = Color.LightPink;
                return;
            }

            if (data.title != text) 
            {
                data.title = text;
                SetModified(true);
            }
        }

        /// <summary>
        /// Marks the header modified only when the selection differs from data.projection, but
        /// copies the selection either way. It also enables [Rem] for the list.
        /// </summary>
        private void ChangedProjection(object sender, EventArgs e)
        {
            if (data == null) return;
            if (data.projection != (string)comboBoxProjections.SelectedItem) 
            {
                SetModified(true);
            }
            data.projection = (string)comboBoxProjections.SelectedItem;
            buttonRemProjection.Enabled = true;
        }

        private void ChangedAttribution(object sender, EventArgs e)
        {
            if (data == null) return;
            if (data.attribution != (string)comboBoxAttributions.SelectedItem) 
            {
                SetModified(true);
            }
            data.attribution = (string)comboBoxAttributions.SelectedItem;
            buttonRemAttribution.Enabled = true;
        }

        /// <summary>
        /// The unconditional SetModified(true) at the end means any selection event marks the
        /// header modified, even when the value is unchanged. FileOpen resets the flag after
        /// loading for this reason.
        /// </summary>
        private void ChangedDepthUnits(object sender, EventArgs e)
        {
            if (data == null) return;
            if (data.depthUnits != (string)comboBoxDepthUnits.SelectedItem) 
            {
                SetModified(true);
            }
            data.depthUnits = (string)comboBoxDepthUnits.SelectedItem;
            SetModified(true);
        }

        /// <summary>
        /// Like ChangedDepthUnits, this ends by marking the header modified on every selection
        /// event.
        /// </summary>
        private void ChangedGeodeticDatum(object sender, EventArgs e)
        {
            if (data == null) return;
            if (data.geoDatum != (string)comboBoxGeodeticDatum.SelectedItem) 
            {
                SetModified(true);
            }
            data.geoDatum = (string)comboBoxGeodeticDatum.SelectedItem;
            SetModified(true);
        }

        /// <summary>
        /// Stores the typed scale only when every character is a digit. Example: "25000" against a
        /// stored 1500000 gives data.scale = 25000 and marks the header modified. "3000000000"
        /// passes the digit check but overflows Int32, so the message box shows and data is
        /// unchanged. An empty box also passes the digit check, and its conversion then throws.
        /// </summary>
        private void ChangedChartScale(object sender, EventArgs e)
        {
            if (data == null) return;
            if (IsValidChartScale(textBoxChartScale.Text))
            {
                int scale;
                try
                {
                    scale = Convert.ToInt32(textBoxChartScale.Text.Trim());
                } 
                catch (Exception ex) 
                {
                    MessageBox.Show(
                        this,
                        string.Format("{0}", ex.Message),
                        "Could not update the chart scale");
                    return;
                }
                if (scale < 0) 
                {
                    MessageBox.Show(
                        this,
                        string.Format("Invalid negative scale {0}", scale),
                        "Could not update the chart scale");
                    return;
                }
                if (scale != (int)data.scale)
                {
                    data.scale = (uint)scale;
                    SetModified(true);
                }
            }
        }

        /// <summary>
        /// Lets the user pick an image and opens a header for it. FileClose runs first, so pending
        /// edits are offered for saving. The dialog's extension, filter and title are switched to
        /// image files and put back at the end.
        /// </summary>
        private void FileNew()
        {
            FileClose();

            string folder = ClassRegistry.GetImgRootFolder();
            if (string.IsNullOrWhiteSpace(folder)) folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            openFileDialog.InitialDirectory = folder;

            MessageBox.Show(
                this,
                "A header file requires an image file.\r\n\r\n"
                + "The program will now open the file dialog and\r\n"
                + "ask you to select the existing image file.",
                "Create a header file for an image");
            string extDefault = openFileDialog.DefaultExt;
            string filter = openFileDialog.Filter;
            string title = openFileDialog.Title;
            openFileDialog.Title = "Select the image file";
            openFileDialog.DefaultExt = "png";
            openFileDialog.Filter = "Image(*.bmp,*.gif,*.jpeg,*.jpg,*.gif,*.png,*.tif,*.tiff)|*.bmp;*.gif;*.jpeg;*.jpg;*.gif;*.png;*.tif;*.tiff|All Files(*.*)|*.*";
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                string pathname = openFileDialog.FileName;
                string pathnameHdr = pathname + ".hdr";
                // A pick whose path contains ".hdr" anywhere skips the check for an existing
                // header.
                if (!pathname.Contains(".hdr"))
                {
                    if (File.Exists(pathnameHdr))
                    {
                        // Yes deletes the old header so a fresh one is built. No falls through and
                        // opens the existing header for editing. Cancel leaves the command.
                        switch (MessageBox.Show(
                            this,
                            "The hdr-file already exists for this image:\r\n\r\n" + pathnameHdr + "\r\n\r\n"
                            + "Select\r\n"
                            + "  Cancel, to exit this command.\r\n"
                            + "  Yes, to delete the hdr-file.\r\n"
                            + "  No, to edit this hdr-file.",
                            "Could not create a new header file",
                            MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                        {
                            case DialogResult.Cancel:
                                return;
                            case DialogResult.Yes:
                                try
                                {
                                    File.Delete(pathnameHdr);
                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(
                                        this,
                                        ex.Message,
                                        "Could not delete the image header file");
                                    return;
                                }
                                break;
                        }
                    }
                }
                // ask is false, so a missing header is created without a prompt. SetModified(true)
                // then makes the new header count as unsaved, and closing it asks to save.
                if (FileOpen(pathname, false))
                {
                    UseWaitCursor = true;
                    LoadImage(pathname);
                    UseWaitCursor = false;
                    SetModified(true);
                }
            }
            openFileDialog.DefaultExt = extDefault;
            openFileDialog.Filter = filter;
            openFileDialog.Title = title;
        }

        /// <summary>
        /// Opens a header, or an image, picked in the dialog. If the user wanted to save the
        /// current header and that failed, nothing else happens.
        /// </summary>
        private void FileOpen()
        {
            FileClose();
            if (bSaveFailed) return;

            string extDefault = openFileDialog.DefaultExt;
            string filter = openFileDialog.Filter;
            string title = openFileDialog.Title;
            // The start folder is filled in only while it is empty: the image root folder from the
            // registry, or the desktop if that is blank.
            if (openFileDialog.InitialDirectory == "")
            {
                string folder = ClassRegistry.GetImgRootFolder();
                if (string.IsNullOrWhiteSpace(folder)) folder = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                openFileDialog.InitialDirectory = folder;
            }
            openFileDialog.Title = "Select the header file";
            openFileDialog.Filter = "Image Header(*.hdr)|*.hdr|Image(*.bmp,*.gif,*.jpeg,*.jpg,*.gif,*.png,*.tif,*.tiff)|*.bmp;*.gif;*.jpeg;*.jpg;*.gif;*.png;*.tif;*.tiff|All Files(*.*)|*.*";
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Refresh();
                // Uses the default ask = true, so a missing header prompts before one is created.
                if (FileOpen(openFileDialog.FileName))
                {
                    UseWaitCursor = true;
                    // ".hdr" is removed. This must match the derivation in FileOpen(string, bool).
                    string pathname = openFileDialog.FileName.Replace(".hdr", "");
                    LoadImage(pathname);
                    UseWaitCursor = false;
                }
            }
            openFileDialog.DefaultExt = extDefault;
            openFileDialog.Filter = filter;
            openFileDialog.Title = title;
        }

        /// <summary>
        /// Closes the current header. ShouldSave runs first. If the save failed, the method returns
        /// and `data` stays open with its edits. Otherwise the bitmap is disposed, the fields are
        /// cleared, and UpdateForm shows the "No hdr-file is open" text.
        /// </summary>
        private void FileClose()
        {
            ShouldSave();
            if (bSaveFailed) return;

            ClassForms.formImgCoordinates.FileClose();
            if (data != null)
            {
                if (data.bitmap != null) data.bitmap.Dispose();
                data = null;
            }
            textBoxTitle.Text = "";
            textBoxChartScale.Text = "";
            EnableButtons(false);
            labelImagePathname.Text = "";
            formSettings.Imagefile = "";
            SetStatus("");
            SetModified(false);
            UpdateForm();
        }

        /// <summary>
        /// bSaveFailed is reset first, so it reports only this call's outcome. When nothing is
        /// modified, or the user answers No, the edits are dropped by clearing this form's flag and
        /// data.bClipModified. A disposed form cannot show the question, so the save counts as
        /// failed.
        /// </summary>
        private void ShouldSave()
        {
            bSaveFailed = false;
            if (data == null) return;
            if (IsModified())
            {
                if (IsDisposed)
                {
                    bSaveFailed = true;
                    return;
                }
                if (MessageBox.Show(
                    this,
                    "Do you want to save the changes?",
                    "The image header file has changed",
                    MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    Refresh();
                    UseWaitCursor = true;
                    if (!FileSave())
                    {
                        UseWaitCursor = false;
                        bSaveFailed = true;
                        return;
                    }
                    UseWaitCursor = false;
                }
            }
            data.bClipModified = false;
            SetModified(false);
        }

        /// <summary>
        /// Batch step for File_CreateHdrFiles. It returns false and counts nExists when the image
        /// already has a header, and counts nFailed when the image cannot be opened. On success the
        /// title comes from the file name.
        /// </summary>
        private bool FileNew(string imgFile)
        {
            FileClose();

            if (File.Exists(imgFile + ".hdr")) 
            {
                nExists++;
                return false;
            }

            String text1 = "";
            // The variable dot holds the last separator here. After that it is reused for the
            // extension dot.
            int dot = imgFile.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
            // Example: "C:\Charts\bay  chart.v2.png" gives "bay  chart.v2.png" after the last
            // separator, "bay  chart.v2" after the last dot, and "BAY CHART.V2" after the space
            // clean-up and upper-casing. A path without a separator leaves the title empty.
            if (dot > -1)
            {
                text1 = imgFile.Substring(dot + 1);
                if ((dot = text1.LastIndexOf('.')) > -1) text1 = text1.Substring(0, dot);
                text1 = text1.Replace("\t", " ");
                text1 = text1.Replace("   ", " ");
                text1 = text1.Replace("  ", " ");
                text1 = text1.ToUpper();
            }

            // FileOpen sets its own title from the first dot ("Bay.v2.png" gives "BAY"). The title
            // derived here replaces it, keeping the text up to the last dot ("BAY.V2").
            if (FileOpen(imgFile, false))
            {
                if (data == null) return false;
                textBoxTitle.Text = text1;
                data.title = text1;

                return true;
            }

            SetStatus("");
            nFailed++;
            return false;
        }

        /// <summary>
        /// Accepts either the image path or the header path. A missing image fails at once. A
        /// missing header is created silently when ask is false; when ask is true the user is asked
        /// first, and No closes the form's file. Every occurrence of ".hdr" is removed to get the
        /// image path.
        /// </summary>
        private bool FileOpen(string pathname, bool ask = true)
        {
            // The image path is the header path with ".hdr" removed, its case kept (paths are
            // case-sensitive under Mono). Example: "C:\Charts\Bay.PNG.hdr" gives "C:\Charts\Bay.PNG".
            string pathnameImg = pathname.Replace(".hdr", "");
            string pathnameHdr = pathname;

            if (!pathnameHdr.Contains(".hdr")) pathnameHdr += ".hdr";

            ClassForms.formImgCoordinates.labelPathname.Text = "";
            labelImagePathname.Text = "";
            EnableButtons(false);
            if (!File.Exists(pathnameImg))
            {
                MessageBox.Show(
                    this,
                    "Could not find the image file: \r\n\r\n" + pathnameImg,
                    "Could not find the header's image file.");
                return false;
            }
            if (ask &&
                !File.Exists(pathnameHdr) &&
                MessageBox.Show(
                    this,
                    "Could not find the header file: \r\n\r\n" + pathnameHdr + "\r\n\r\n"
                    + "Do you want to create a new header file?",
                    "Could not find the image's header file.",
                    MessageBoxButtons.YesNo) == DialogResult.No)
            {
                FileClose();
                return false;
            }

            bool bChartScale = false;

            // A new bitmap and header are built only when no data is loaded or it has no bitmap. A
            // `data` object that still has a bitmap is kept, and only the form-level steps below
            // run.
            if ((data == null || data.bitmap == null))
            {
                Bitmap img;
                Bitmap fix;

                try
                {
                    img = (Bitmap)Image.FromFile(pathnameImg);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        string.Format("{0}\r\n\r\n{1}", pathnameImg, ex.Message),
                        "Could not load the image");
                    return false;
                }
                if (img == null) return false;

                // The loaded image is copied and then disposed. Image.FromFile keeps the file
                // locked until its image is disposed, so the copy leaves the image file free.
                fix = new Bitmap(img);
                img.Dispose();

                try
                {
                    // The header is read with the image's width and height. A null result frees
                    // the copy and fails the open.
                    data = ClassIMG.GetHdrData(pathnameHdr, fix.Width, fix.Height);
                    if (data == null) 
                    {
                        if (fix != null) fix.Dispose();
                        return false;
                    }
                    data.bitmap = fix;
                    data.bmH = fix.Height;
                    data.bmW = fix.Width; ;
                    // A scale of 0 is replaced by 1500000, and bChartScale records this so
                    // SetModified(bChartScale) below marks the header unsaved.
                    if (data.scale == 0)
                    {
                        data.scale = 1500000;
                        bChartScale = true;
                    }

                    // A blank title becomes the file name up to its first dot, in upper case.
                    // Example: "C:\Charts\Bay.v2.png.hdr" gives "BAY".
                    if (data != null && string.IsNullOrWhiteSpace(data.title)) 
                    {
                        string title = "";
                        int dot = pathname.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
                        if (dot > -1)
                        {
                            title = pathname.Substring(dot + 1);
                            if ((dot = title.IndexOf('.')) > -1) title = title.Substring(0, dot);
                        }
                        data.title = title.ToUpper();
                        textBoxTitle.Text = data.title;
                    }

                    // Setting the text boxes raises ChangedTitle and ChangedChartScale. The values
                    // already match data, so those handlers do not mark the header modified.
                    textBoxTitle.Text = data.title;
                    textBoxChartScale.Text = data.scale.ToString();
                    // A value not in a list leaves its selection as it is (.NET); Mono would clear
                    // it, and the change handler would then store null in data.
                    if (comboBoxGeodeticDatum.Items.Contains(data.geoDatum.ToUpper())) comboBoxGeodeticDatum.SelectedItem = data.geoDatum.ToUpper();
                    // The values are matched in the case the lists use: upper case for datums,
                    // lower case for projections and depth units. Attributions are matched
                    // exactly.
                    if (comboBoxProjections.Items.Contains(data.projection.ToLower())) comboBoxProjections.SelectedItem = data.projection.ToLower();
                    if (comboBoxDepthUnits.Items.Contains(data.depthUnits.ToLower())) comboBoxDepthUnits.SelectedItem = data.depthUnits.ToLower();
                    if (comboBoxAttributions.Items.Contains(data.attribution)) comboBoxAttributions.SelectedItem = data.attribution;

                    EnableButtons(true);
                } 
                catch (Exception ex)
                {
                    // Only the bitmap copy is freed here. The exception message is shown and the
                    // open fails.
                    if (fix != null) fix.Dispose();
                    MessageBox.Show(this, ex.Message, "Error: FormImageEditor.ClassGetImageData");
                    return false;
                }
            }

            // Bring the form to the front.
            Show();
            Activate();

            // Process pending events to ensure the form is brought to the front
            ClassForms.formMarinePlotter.DoPendingEvents();

            // Passed by ref, so the coordinates form can replace the `data` object this form
            // holds.
            ClassForms.formImgCoordinates.InitializeReferences(ref data);
            UpdateForm();
            ClassForms.formImgCoordinates.labelPathname.Text = pathnameImg;
            // The header path is always shown as the image path plus ".hdr", whatever the caller
            // passed.
            labelImagePathname.Text = pathnameImg + ".hdr";
            this.formSettings.Imagefile = pathnameImg;
            priorImageFile = pathnameImg;
            // This runs after all control updates, so flags set by change handlers during the load
            // are overwritten. Only a defaulted chart scale leaves the header marked unsaved.
            SetModified(bChartScale);
            EnableButtons(true);
            return true;
        }

        /// <summary>
        /// True when either this form or the coordinates form has unsaved edits.
        /// </summary>
        private bool IsModified()
        {
            return (bModified || ClassForms.formImgCoordinates.bModified);
        }

        private void SetModified(bool value)
        {
            bModified = value;
        }

        private delegate void SetStatusDelegate(string text);
        /// <summary>
        /// Called from other threads as well, so the call is queued to the UI thread with
        /// BeginInvoke when needed. A blank text hides the label. Refresh paints it at once,
        /// because the batch loops keep the UI busy between pumps.
        /// </summary>
        private void SetStatus(string text)
        {
            if (labelStatus.InvokeRequired)
            {
                SetStatusDelegate d = new SetStatusDelegate(SetStatus);
                this.BeginInvoke(d, new object[] { text });
                return;
            }

            if (string.IsNullOrWhiteSpace(text))
            {
                labelStatus.Hide();
                return;
            }

            labelStatus.Text = text;
            labelStatus.Refresh();
            if (!labelStatus.Visible) labelStatus.Show();
        }

        /// <summary>
        /// Reloads the bitmap only when `data` has none, and it rebuilds the path from
        /// data.pathname, so the argument is not used. The buttons are enabled again only when a
        /// bitmap is present afterwards.
        /// </summary>
        private void LoadImage(string imageFile)
        {
            SetStatus("Loading next image . . .");
            EnableButtons(false);

            if (data == null) return;
            if (string.IsNullOrWhiteSpace(data.pathname)) return;

            if (data.bitmap == null)
            {

                imageFile = data.pathname.Replace(".hdr", "");
                try
                {
                    data.bitmap = ClassIMG.Load(imageFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this, 
                        string.Format("{0}\r\n\r\n{1}", imageFile, ex.Message),
                        "Could not load the image");
                    SetStatus("");
                    return;
                }
                data.bmH = data.bitmap.Height;
                data.bmW = data.bitmap.Width;
                // A freshly loaded bitmap does not count as an edit.
                SetModified(false);
                Refresh();
            }
            EnableButtons(data != null && data.bitmap != null);

            SetStatus("");
        }

        private delegate void EnableButtonsDelegate(bool value);
        /// <summary>
        /// Enables or disables the header fields, [Add], [Edit image] and [Okay] together. The
        /// [Rem] buttons are enabled by the change handlers, and the batch buttons by the timer.
        /// Off the UI thread, the call is queued with BeginInvoke.
        /// </summary>
        private void EnableButtons(bool value)
        {
            if (
                buttonEditImage.InvokeRequired ||
                comboBoxGeodeticDatum.InvokeRequired ||
                comboBoxAttributions.InvokeRequired ||
                comboBoxProjections.InvokeRequired ||
                comboBoxDepthUnits.InvokeRequired ||
                textBoxChartScale.InvokeRequired ||
                textBoxTitle.InvokeRequired ||
                buttonOkay.InvokeRequired)
            {
                EnableButtonsDelegate d = new EnableButtonsDelegate(EnableButtons);
                BeginInvoke(d, new object[] { value });
                return;
            }

            comboBoxGeodeticDatum.Enabled = value;
            comboBoxAttributions.Enabled = value;
            comboBoxProjections.Enabled = value;
            comboBoxDepthUnits.Enabled = value;
            textBoxChartScale.Enabled = value;
            textBoxTitle.Enabled = value;
            buttonAddAttribution.Enabled = value;
            buttonAddProjection.Enabled = value;
            buttonEditImage.Enabled = value;
            buttonOkay.Enabled = value;
        }

        private delegate void UpdateFormDelegate();
        /// <summary>
        /// Shows `data` in the controls. Unlike SetStatus and EnableButtons, it marshals with a
        /// blocking Invoke. The combo boxes, scale and angle are refreshed only when the dialog's
        /// file name contains ".hdr", which is the last dialog pick or the path set by SelectImage.
        /// </summary>
        private void UpdateForm()
        {
            if (
                textBoxTitle.InvokeRequired ||
                comboBoxProjections.InvokeRequired ||
                textBoxChartScale.InvokeRequired ||
                comboBoxAttributions.InvokeRequired)
            {
                UpdateFormDelegate d = new UpdateFormDelegate(UpdateForm);
                Invoke(d);
                return;
            }

            if (data == null)
            {
                textBoxGR1.BackColor = System.Drawing.SystemColors.Control;
                textBoxGR2.BackColor = System.Drawing.SystemColors.Control;
                textBoxGR1.Text = "No hdr-file is open.";
                textBoxGR2.Text = "No data.";
                return;
            }

            if (openFileDialog.FileName.Contains(".hdr")) 
            {
                string text = data.projection.Trim().ToLower();
                if(!string.IsNullOrWhiteSpace(text))
                {
                    // A projection or attribution that is missing from the list is added before it
                    // is selected. The datum list is not extended; a datum outside it is only
                    // passed to SelectedItem.
                    if (comboBoxProjections.FindStringExact(text) < 0) comboBoxProjections.Items.Add(text);
                    comboBoxProjections.SelectedItem = text;
                }

                text = data.attribution.Trim();
                if (!string.IsNullOrWhiteSpace(text))
                {
                    if (comboBoxAttributions.FindStringExact(text) < 0) comboBoxAttributions.Items.Add(text);
                    comboBoxAttributions.SelectedItem = text;
                }

                text = data.geoDatum.Trim();
                if (!string.IsNullOrWhiteSpace(text))
                {
                    comboBoxGeodeticDatum.SelectedItem = text;
                }

                textBoxChartScale.Text = data.scale.ToString();
                // Written with three decimals in the invariant culture (2.5 becomes "2.500"),
                // which matches the invariant parse in FileSave.
                textBoxOrientation.Text = data.angle.ToString("F3", CultureInfo.InvariantCulture);
            }
            if (textBoxTitle.Text != data.title) 
            {
                textBoxTitle.Text = data.title;
            }

            // A usable geo-reference needs exactly two references. Any other count shows the
            // yellow warning instead of coordinates.
            if (data.references.Count != 2) 
            {
                textBoxGR1.BackColor = System.Drawing.Color.Yellow;
                textBoxGR2.BackColor = System.Drawing.Color.Yellow;
                textBoxGR1.Text = "The geo-reference is invalid.";
                textBoxGR2.Text = "Need two (2) references.";
                return;
            }

            textBoxGR1.BackColor = System.Drawing.SystemColors.Control;
            textBoxGR1.BackColor = System.Drawing.SystemColors.Control;
            textBoxGR2.BackColor = System.Drawing.SystemColors.Control;

            ClassPixelLatLonRef reference = data.references[0];
            // Formatted in the current culture. Example: X=120, Y=45, lat 37.5, lon -122.25 give
            // "C1: (120,45) (37.500000,-122.250000) " where the decimal point is '.'.
            textBoxGR1.Text = String.Format("C1: ({0},{1}) ({2:F6},{3:F6}) ", reference.X, reference.Y, reference.lat, reference.lon);
            reference = data.references[1];
            textBoxGR2.Text = String.Format("C2: ({0},{1}) ({2:F6},{3:F6}) ", reference.X, reference.Y, reference.lat, reference.lon);
        }

        /// <summary>
        /// Used by [Next], [Skip] and File_Close. It offers to save, closes every chart in the
        /// plotter, and clears bNext, which ends a batch loop's wait even when the save failed.
        /// </summary>
        private void DoNext()
        {
            Refresh();
            FileClose();
            ClassForms.formMarinePlotter.FileCloseAll();
            bNext = false;
        }

        /// <summary>
        /// Writes the given data with no field checks, and leaves the modified flags as they are.
        /// </summary>
        public bool FileSave(ClassImgData data)
        {
            bool bRet = ClassForms.formImgCoordinates.WriteHeaderFile(data);
            return bRet;
        }

        /// <summary>
        /// Copies each field from its control into `data` in a fixed order and stops at the first
        /// one that is missing or invalid. Fields before the failing one have already been copied.
        /// Only a successful write clears this form's modified flag.
        /// </summary>
        public bool FileSave()
        {
            if (data == null) 
            {
                MessageBox.Show(
                    this,
                    "The data is undefined",
                    "Could not save the image header file.");
                return false;
            }

            string text = textBoxTitle.Text.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The title is undefined",
                    "Could not save the image header file.");
                return false;
            }
            data.title = text;

            text = (string)comboBoxAttributions.SelectedItem;
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The attribution is undefined",
                    "Could not save the image header file.");
                return false;
            }
            data.attribution = text;

            text = (string)comboBoxProjections.SelectedItem;
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The projection is undefined",
                    "Could not save the image header file.");
                return false;
            }
            data.projection = text;

            text = (string)comboBoxGeodeticDatum.SelectedItem;
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The geodetic datum is undefined",
                    "Could not save the image header file.");
                return false;
            }
            data.geoDatum = text;

            text = (string)comboBoxDepthUnits.SelectedItem;
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The depth sounding units is undefined",
                    "Could not save the image header file.");
                return false;
            }
            data.depthUnits = text;

            // An empty scale or one containing non-digits is rejected, with the example scales for
            // each zoom level. Digits above UInt32.MaxValue (4294967295) still fail in the
            // conversion, and that case is caught below.
            text = textBoxChartScale.Text.Trim();
            if (string.IsNullOrWhiteSpace(text) || !IsValidChartScale(text))
            {
                MessageBox.Show(
                    this,
                    string.Format("Chart scale: {0}\r\n\r\n", text) +
                    "If you plan to convert this image to a KAP-file to use in another chart viewer, you need to specify a " +
                    "chart scale at which the viewer should display the chart. Otherwise, the viewer might plot just the " +
                    "chart location outline.\r\n\r\nFor example, try:\r\n" +
                    " 1500000 for Overview levels 00 - 05\r\n" +
                    " 600000 for General levels 06 - 08\r\n" +
                    " 150000 for Coastal levels 09 - 11\r\n" +
                    " 50000 for Approach levels 12 - 14\r\n" +
                    " 5000 for Harbour levels 15 - 17\r\n" +
                    " 2000 for Berthing levels 18 - 20",
                    "The chart scale is not valid.");
                return false;
            } 
            else
            {
                UInt32 scale;
                try
                {
                    scale = Convert.ToUInt32(text);
                    data.scale = scale;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                        this,
                        string.Format("The chart scale [{0}] is not valid.\r\n\r\n{1}", text, ex.Message), 
                        "Could not save the image header file.");
                    return false;
                }
            }

            text = textBoxOrientation.Text.Trim();
            if (string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show(
                    this,
                    "The chart orientation angle is undefined",
                    "Could not save the image header file.");
                return false;
            }
            float angle;
            try
            {
                // Parsed in the invariant culture, so '.' is the decimal separator whatever the
                // user's locale, which matches the "F3" text that UpdateForm writes.
                angle = Single.Parse(text, CultureInfo.InvariantCulture);

            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    this,
                    string.Format("The chart orientation angle [{0}] is invalid.\r\n\r\n{1}", text, ex.Message),
                    "Could not save the image header file.");
                return false;
            }
            data.angle = angle;

            UseWaitCursor = true;
            if (ClassForms.formImgCoordinates.WriteHeaderFile(data))
            {
                SetModified(false);
                UseWaitCursor = false;
                return true;
            }
            UseWaitCursor = false;
            return false;
        }

        /// <summary>
        /// Closes the editor's header only when the given data names the same file, compared
        /// case-insensitively. Data for any other file leaves the editor alone.
        /// </summary>
        public void FileClose(ClassImgData data)
        {
            if (this.data == null || data == null) return;
            if (this.data.pathname.ToLower() == data.pathname.ToLower())
            {
                ClassForms.formImgCoordinates.FileClose();
                FileClose();
            }
        }

        /// <summary>
        /// Takes over another view's data object (the same instance, not a copy) only when the
        /// editor is empty. The dialog's FileName is set to its path so UpdateForm's ".hdr" test
        /// can fill the combo boxes.
        /// </summary>
        public void SelectImage(ClassImgData data)
        {
            // Do not overwrite the attributes of the open image in the editor
            if (this.data != null || data == null) return;

            this.data = data;
            string text = this.data.GetChartName();
            if (!text.Contains(".hdr")) text += ".hdr";
            SetStatus(text);
            EnableButtons(this.data.bitmap != null);
            openFileDialog.FileName = this.data.pathname;
            ClassForms.formImgCoordinates.InitializeReferences(ref data);
            UpdateForm();
            SetModified(false);
        }

        /// <summary>
        /// Two places count as the same when lat and lon match after rounding to five decimals.
        /// Example: 37.123456 and 37.123459 both become "37.12346". Replacing keeps the entry's
        /// chart name and pixel position and changes only its text.
        /// </summary>
        public bool AddText(string chartname, double lat, double lon, int x, int y, string text)
        {
            if (data == null)
            {
                MessageBox.Show(
                    this,
                    "The image header data object is undefined.",
                    "Could not add the image text");
                return false;
            }

            string latText = lat.ToString("F5", CultureInfo.InvariantCulture);
            string lonText = lon.ToString("F5", CultureInfo.InvariantCulture);
            foreach (ClassPixelLatLonText ll in data.textList)
            {
                if (latText == ll.lat.ToString("F5", CultureInfo.InvariantCulture) &&
                     lonText == ll.lon.ToString("F5", CultureInfo.InvariantCulture))
                {
                    if (MessageBox.Show(
                        this,
                        "Text is already defined for this location.\r\n\r\n" +
                        "Do you want to replace the text?",
                        "Could not add the image text",
                        MessageBoxButtons.YesNo) == DialogResult.No)
                    {
                        return false;
                    }
                    ll.text = text;
                    return true;
                }
            }

            ClassPixelLatLonText LL = new ClassPixelLatLonText();
            LL.text = text;
            LL.chartname = chartname;
            LL.lat = lat;
            LL.lon = lon;
            LL.x = x;
            LL.y = y;
            data.textList.Add(LL);
            return true;
        }

        /// <summary>
        /// Returns the first text whose pixel lies within 2 pixels on each axis. Example: a click
        /// at (100,50) matches a text at (102,48) but not one at (103,50). An empty string means no
        /// match.
        /// </summary>
        public string GetImageText(int x, int y)
        {
            if (data == null) return "";
            foreach (ClassPixelLatLonText text in data.textList)
            {
                if (x - 2 <= text.x && text.x <= x + 2 && y - 2 <= text.y && text.y <= y + 2)
                {
                    return text.text;
                }
            }
            return "";
        }

        /// <summary>
        /// Returns null, not an empty array, when there is no data or no text.
        /// </summary>
        public Point[] GetImageTextPoints()
        {
            if (data == null) return null;
            if (data.textList.Count == 0) return null;
            Point[] points = new Point[data.textList.Count];
            for (int nn = 0; nn < data.textList.Count; nn++)
            {
                points[nn] = new Point(data.textList[nn].x, data.textList[nn].y);
            }
            return points;
        }

        /// <summary>
        /// Uses the same ±2 pixel box as GetImageText. The return right after Remove is needed,
        /// because continuing the foreach over the changed list would throw.
        /// </summary>
        public bool DeleteText(int x, int y)
        {
            if (data == null) return false;
            foreach (ClassPixelLatLonText text in data.textList)
            {
                if (x - 2 <= text.x && text.x <= x + 2 && y - 2 <= text.y && text.y <= y + 2)
                {
                    data.textList.Remove(text);
                    return true;
                }
            }
            return false;
        }

        public ClassImgData GetData()
        {
            return data;
        }

        /// <summary>
        /// Finds the reference at exactly (x, y), sets its lat/lon, clears polyList and redraws. A
        /// point that matches no reference changes nothing.
        /// </summary>
        public void RedrawImage(int x, int y, double lat, double lon, bool bFitToView)
        {
            if (data == null) return;
            foreach (ClassPixelLatLonRef llr in data.references)
            {
                if (llr.X == x && llr.Y == y)
                {
                    data.polyList.Clear();
                    SetModified(true);
                    llr.lat = lat;
                    llr.lon = lon;
                    Redraw(bFitToView);
                    return;
                }
            }
        }

        /// <summary>
        /// Asks only in create mode. Cancel clears bCreate, so the create loop stops. Yes redraws
        /// fitted to the view. No returns to editing.
        /// </summary>
        public void ShouldRedraw()
        {
            if (bCreate) 
            {
                switch (MessageBox.Show(
                    this,
                    "Select:\r\n\r\n"
                    + "- Cancel to quit the hdr-file creation process.\r\n"
                    + "- Yes to REDRAW the geo-referenced image.\r\n"
                    + "- No to resume the hdr-file EDIT mode.",
                    "Create image hdr-file",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Exclamation,
                    MessageBoxDefaultButton.Button1))
                {
                    case DialogResult.Cancel:
                        bCreate = false;
                        return;
                    case DialogResult.Yes:
                        Redraw(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Needs both references. Pending edits go through FileSave before every chart is closed
        /// and the plotter reopens this one from data.pathname.
        /// </summary>
        public void Redraw(bool bFitToView)
        {
            if (data == null)
            {
                MessageBox.Show(
                    this,
                    "The image data object is not defined.",
                    "Could not redraw the image.");
                return;
            }
            if (data.references.Count == 0)
            {
                MessageBox.Show(
                    this,
                    "Undefined geo-reference values C1 and C2.",
                    "Could not redraw the image.");
                return;
            }
            if (data.references.Count < 2)
            {
                MessageBox.Show(
                    this,
                    "Undefined geo-reference value C1 or C2.",
                    "Could not redraw the image.");
                return;
            }
            if (IsModified())
            {
                FileSave();
            }
            ClassForms.formMarinePlotter.FileCloseAll();

            // Update and redraw
            if (ClassForms.formMarinePlotter.FileOpenIMG(data.pathname, bFitToView)) 
            {
                ClassForms.formMarinePlotter.ShouldRedraw();
                ClassForms.formImgCoordinates.InitializeReferences(ref data);
                // The batch question appears only while a file is waiting and the view is fitted.
                // Cancel ends creation and closes the header. Yes clears bNext so the loop moves
                // on. No keeps editing.
                if (bNext && bFitToView) 
                {
                    switch (MessageBox.Show(
                        this,
                        "Select:\r\n\r\n"
                        + "Cancel, to quit processing the hdr-files.\r\n"
                        + "Yes, to process the next hdr-file.\r\n"
                        + "No, to edit the existing hdr-file.",
                        "Verify the geo-reference image placement",
                        MessageBoxButtons.YesNoCancel,
                        MessageBoxIcon.Exclamation,
                        MessageBoxDefaultButton.Button2))
                    {
                        case DialogResult.Cancel:
                            bCreate = false;
                            bNext = false;
                            FileClose();
                            return;
                        case DialogResult.Yes:
                            bNext = false;
                            FileClose();
                            return;
                    }
                }

                SetStatus("Edit fields, [Edit image], [Redraw], offset, [Next] . . .");
            }
        }

        /// <summary>
        /// Public entry that passes the last opened image path.
        /// </summary>
        public void LoadImage()
        {
            LoadImage(priorImageFile);
        }

        /// <summary>
        /// Returns true when every character is a digit, so an empty string also passes. Non-ASCII
        /// decimal digits pass Char.IsDigit but fail the later conversion, whose exception both
        /// callers catch. It also tints the scale box pink or back to the control colour.
        /// </summary>
        private bool IsValidChartScale(string chartScale)
        {
            string title = chartScale;
            for (int nn = 0; nn < title.Length; nn++)
            {
                if (!Char.IsDigit(title[nn])) 
                {
                    textBoxChartScale.BackColor = Color.LightPink;
                    return false;
                }
            }
            textBoxChartScale.BackColor = System.Drawing.SystemColors.Control;
            return true;
        }

        /// <summary>
        /// Adds the typed text to the list only when it is non-blank and not already there (exact,
        /// case-sensitive match). Selecting it then raises ChangedProjection.
        /// </summary>
        private void Button_AddProjection(object sender, EventArgs e)
        {
            string text = comboBoxProjections.Text.Trim();
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (object obj in comboBoxProjections.Items)
            {
                if ((string)obj == text) return;
            }
            comboBoxProjections.Items.Add(text);
            comboBoxProjections.SelectedItem = text;
        }

        /// <summary>
        /// Removes the list entry that equals the typed text. The break is needed, because changing
        /// Items and then continuing the foreach would throw.
        /// </summary>
        private void Button_RemProjection(object sender, EventArgs e)
        {
            string text = comboBoxProjections.Text.Trim();
            foreach (string name in comboBoxProjections.Items)
            {
                if (name == text)
                {
                    comboBoxProjections.Items.Remove(name);
                    break;
                }
            }
        }

        /// <summary>
        /// Same rules as Button_AddProjection, for attributions.
        /// </summary>
        private void Button_AddAttribution(object sender, EventArgs e)
        {
            string text = comboBoxAttributions.Text.Trim();
            if (string.IsNullOrWhiteSpace(text)) return;
            foreach (object obj in comboBoxAttributions.Items)
            {
                if ((string)obj == text) return;
            }
            comboBoxAttributions.Items.Add(text);
            comboBoxAttributions.SelectedItem = text;
        }

        /// <summary>
        /// Same as Button_RemProjection: only an exact match is removed, and the loop stops right
        /// after.
        /// </summary>
        private void Button_RemAttribution(object sender, EventArgs e)
        {
            string text = comboBoxAttributions.Text.Trim();
            foreach (string name in comboBoxAttributions.Items)
            {
                if (name == text)
                {
                    comboBoxAttributions.Items.Remove(name);
                    break;
                }
            }
        }

        private void Button_EditImage(object sender, EventArgs e)
        {
            Refresh();
            ImageEdit();
        }
        
        /// <summary>
        /// Passes `data` to the coordinates form and shows it. Exceptions are written to the error
        /// log instead of being shown.
        /// </summary>
        private void ImageEdit()
        {
            if (data == null)
            {
                MessageBox.Show(
                    this, 
                    "The hdr-file data object does not exits.",
                    "Could not open the image editor");
                return;
            }
            try
            {
                ClassForms.formImgCoordinates.InitializeReferences(ref data);
                ClassForms.formImgCoordinates.Activate();
                ClassForms.formImgCoordinates.Show();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error1430", "FormImgHeaderEditor", string.Format(".File_EditImage ... {0}", ex.Message));
            }
        }

        private void Button_Redraw(object send, EventArgs e)
        {
            Redraw(true);
        }

        private void Button_Next(object send, EventArgs e)
        {
            DoNext();
        }

        /// <summary>
        /// Clears this form's flag before DoNext, so FileClose does not offer to save this form's
        /// edits. Edits in the coordinates form still count.
        /// </summary>
        private void Button_Skip(object send, EventArgs e)
        {
            SetModified(false);
            DoNext();
        }

        private void Button_Quit(object send, EventArgs e)
        {
            ShouldStop();
        }

        /// <summary>
        /// Runs while the form is visible. The form is refreshed when the coordinates form reports
        /// edits, and the batch buttons follow the batch flags. [Redraw] works only in create mode
        /// with a header open.
        /// </summary>
        private void Timer_References(object sender, EventArgs e)
        {
            if (ClassForms.formImgCoordinates.bModified)
            {
                UpdateForm();
            }
            buttonRedraw.Enabled = (data != null && bCreate);
            buttonNext.Enabled = (bUpdate || bCreate || bConvert);
            buttonSkip.Enabled = bUpdate;
            buttonQuit.Enabled = (bUpdate || bCreate || bConvert);
        }

        #region Menu File Events
        /// <summary>
        /// The file commands that need a header are enabled only while `data` exists.
        /// </summary>
        private void File_DropDrownOpening(object sender, EventArgs e)
        {
            fileSaveCmd.Enabled = data != null;
            fileCloseCmd.Enabled = data != null;
            fileRedrawCmd.Enabled = data != null;
            fileViewCmd.Enabled = data != null;
        }

        private void File_New(object sender, EventArgs e)
        {
            Refresh();
            FileNew();
        }

        private void File_Open(object sender, EventArgs e)
        {
            Refresh();
            FileOpen();
        }

        /// <summary>
        /// Acts like [Next]: besides closing the header, it closes the plotter's charts and ends a
        /// batch wait.
        /// </summary>
        private void File_Close(object sender, System.EventArgs e)
        {
            DoNext();
        }

        private void File_Save(object sender, System.EventArgs e)
        {
            Refresh();
            FileSave();
        }

        private void File_Exit(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// bConvert is true only while ConvertToKAP runs.
        /// </summary>
        private void File_ConvertToKAP(object sender, System.EventArgs e)
        {
            bConvert = true;
            ClassForms.formMarinePlotter.ConvertToKAP(data, true, "");
            bConvert = false;
        }

        /// <summary>
        /// Scans the chosen folder tree for each image pattern and lists images that have no header
        /// yet. After the user confirms, each listed image is opened with FileNew(string), the
        /// coordinates form is shown, and the loop waits until the user moves on or stops.
        /// </summary>
        private void File_CreateHdrFiles(object sender, System.EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                folderBrowserDialog.SelectedPath = ClassRegistry.GetImgRootFolder();
            }

            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                string folder = folderBrowserDialog.SelectedPath;

                List<string> pathnames = new List<string>(); ;
                string[] filetypes = new string[7] { "*.bmp", "*.gif", "*.jpeg", "*.jpg", "*.png", "*.tif", "*.tiff" };
                
                Dictionary<string, int> counts = new Dictionary<string, int>();
                // The counters are reset here because FileNew(string) also adds to them during the
                // loop.
                nCreated = 0;
                nFailed = 0;
                nExists = 0;
                foreach (string filtype in filetypes)
                {
                    ClassForms.formMarinePlotter.ShowWait(true, string.Format("Finding the {0}-files . . . please wait.", filtype), false, false);
                    foreach (string filepath in Directory.EnumerateFiles(folder, filtype, SearchOption.AllDirectories))
                    {
                        if (File.Exists(filepath + ".hdr")) 
                        { 
                            nExists++; 
                            continue; 
                        }
                        pathnames.Add(filepath);
                        // The counts are kept per pattern for the question below. Example: 3 PNG
                        // and 2 JPG files give the lines "*.png 3" and "*.jpg 2", and nFiles = 5.
                        if (counts.ContainsKey(filtype)) counts[filtype]++; else counts.Add(filtype, 1);
                    }
                }
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

                string details = "";
                int nFiles = 0;
                var keys = counts.Keys;
                foreach (string name in keys)
                {
                    details += string.Format("{0} {1}\r\n", name, counts[name]);
                    nFiles += counts[name];
                }

                if (MessageBox.Show(
                        this,
                        String.Format("Found {0} img-files in folders:\r\n\r\n{1}\r\n\r\n", nFiles, folder) +
                        "Do you want to create the hdr-files now?",
                        "Ready to create the IMG hdr-files",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // Runs until cleared. The loop checks it after pumping events, and so does the
                // wait loop.
                bCreate = true;  // Must be stopped to quit processing
                int nn = 0;
                ClassForms.formMarinePlotter.ProgressBarSetMaximum(nFiles);

                buttonQuit.Enabled = true;
                foreach (string pathname in pathnames)
                {
                    // [Quit] is turned off for each file; the next timer tick enables it again
                    // while bCreate is still true.
                    buttonQuit.Enabled = false;
                    ClassForms.formMarinePlotter.ShowWait(true, string.Format("Creating hdr-file {0} of {1}", ++nn, nFiles), true, false);
                    ClassForms.formMarinePlotter.ProgressBarIncrement();
                    // Pumping here lets a [Quit] click or a close be handled before bCreate is
                    // checked.
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    ClassForms.formMarinePlotter.ZoomClear(true);
                    if (bCreate == false) break;
                    SetStatus("Loading next image . . .");
                    // Checked again, because a header may have appeared since the scan. When the
                    // box is checked, an existing header is counted and the image is passed over.
                    if (File.Exists(pathname + ".hdr") && checkBoxSkipHdrFile.Checked)
                    {
                        nExists++;
                        continue;
                    }
                    if (FileNew(pathname))
                    {
                        nCreated++;
                        ImageEdit();
                        bNext = true;
                        // Sleeps 500 ms between pumps. The wait ends when DoNext or a Redraw
                        // choice clears bNext, or when creation is stopped.
                        while (bCreate == true && bNext == true)
                        {
                            SetStatus("Geo-reference, [Redraw], offset, [Next].");
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            System.Threading.Thread.Sleep(500);
                        }
                    }
                }
                buttonQuit.Enabled = false;
                FileClose();

                UpdateForm();
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                string message;
                // If bCreate is still true, the run was not stopped, so the message says it
                // finished.
                if (bCreate) message = "The hdr-file creation is finished.";
                else message = "The hdr-file creation terminated.";
                // The summary is shown only if the form still exists. Any error from showing it is
                // logged.
                if (!IsDisposed) 
                {
                    try
                    {
                        MessageBox.Show(
                            this,
                            string.Format("Total hdr-files: {0}\r\n", nFiles) +
                            string.Format("Created {0}\r\n", nCreated) +
                            string.Format("Exists {0}\r\n", nExists) +
                            string.Format("Failed {0}", nFailed),
                            message);
                    }
                    catch (Exception ex)
                    {
                        ClassErrors.Write("Error1431", "FormImgHeaderEditor", string.Format(".File_Create\r\n{0}\r\n{1}", ex.Message, ex.StackTrace));
                    }
                }
                bCreate = false;
            }
        }

        /// <summary>
        /// Opens every header under the chosen folder, one at a time, with its chart, and waits for
        /// the user to edit it and press [Next] or [Skip]. nUpdates counts headers that opened, not
        /// headers that were saved.
        /// </summary>
        private void File_Update(object sender, EventArgs e)
        {
            if (MessageBox.Show(
                    this,
                    "This option applies to hdr-files created for versions of the MarinePlotter prior to version 6.0. " +
                    "The hdr-file update is required to convert images to kap-files.\r\n\r\n" +
                    "Do you want to update the hdr-files now?",
                    "Verify you want to update the hdr-files",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Exclamation) == DialogResult.No)
            {
                return;
            }
            if (string.IsNullOrWhiteSpace(folderBrowserDialog.SelectedPath))
            {
                folderBrowserDialog.SelectedPath = ClassRegistry.GetImgRootFolder();
            }
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                string folder = folderBrowserDialog.SelectedPath;
                ClassForms.formMarinePlotter.ShowWait(true, "Updating hdr-files . . . please wait.", false, false);

                // Collects all headers in all subfolders before the loop, so the total is known
                // for the progress bar.
                String[] pathnames = Directory.GetFiles(folder, "*.hdr", System.IO.SearchOption.AllDirectories);
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);

                if (pathnames.Length == 0)
                {
                    MessageBox.Show(
                        this,
                        string.Format("Could not find any hdr-files in folders of:\r\n\r\n{0}", folder),
                        "Could not update the hdr-files");
                    return;
                }

                if (MessageBox.Show(
                        this,
                        String.Format("Found {0} hdr-files in folders of:\r\n\r\n{1}\r\n\r\n", pathnames.Length, folder) +
                        "Do you want to update the files now?",
                        "Ready to update the IMG hdr-files",
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                bUpdate = true;  // Must be stopped to quit processing
                buttonQuit.Enabled = true;
                int nUpdates = 0;
                int nFails = 0;
                int nn = 0;
                ClassForms.formMarinePlotter.ProgressBarSetMaximum(pathnames.Length);
                foreach (string path in pathnames)
                {
                    ClassForms.formMarinePlotter.ShowWait(true, string.Format("Updating {0} of {1}.", ++nn, pathnames.Length), true, false);
                    ClassForms.formMarinePlotter.ProgressBarIncrement();
                    ClassForms.formMarinePlotter.ZoomClear(true);
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    if (bUpdate == false) break;
                    SetStatus("Loading next hrd-file . . .");
                    // Closes the previous header, which can ask to save. If that save failed, the
                    // run stops so the edits are not lost.
                    FileClose();
                    if (bSaveFailed)
                    {
                        bUpdate = false;
                        break;
                    }
                    ClassForms.formMarinePlotter.FileCloseAll();
                    if (FileOpen(path, false))
                    {
                        // Set before the chart is opened: the open pumps events, and a [Next]
                        // clicked meanwhile ends this file's wait. The header's open pumps them
                        // too: a [Next] clicked then has closed the header, and the file is passed.
                        bNext = data != null;
                        if (bNext) ClassForms.formMarinePlotter.FileOpenIMG(data.pathname, true);
                        nUpdates++;
                        while (bUpdate == true && bNext == true)
                        {
                            SetStatus("Edit fields and click [Next], or click [Skip].");
                            ClassForms.formMarinePlotter.DoPendingEvents();
                            System.Threading.Thread.Sleep(500);
                        }
                    } else {
                        nFails++;
                    }
                }
                buttonQuit.Enabled = false;
                FileClose();

                UpdateForm();
                ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
                if (bUpdate) MessageBox.Show(this,
                    string.Format("Total hdr-files: {0}\r\n", pathnames.Length) +
                    string.Format("Updated {0}\r\n", nUpdates) +
                    string.Format("Failed {0}", nFails),
                    "The hdr-file update finished.");
                else MessageBox.Show(this,
                    string.Format("Not processed: {0}\r\n", pathnames.Length - (nUpdates + nFails)) +
                    string.Format("Updated {0}\r\n", nUpdates) +
                    string.Format("Failed {0}", nFails),
                    "The hdr-file update terminated.");
                bUpdate = false;
            }
        }

        private void File_Redraw(object sender, EventArgs e)
        {
            Redraw(true);
        }

        /// <summary>
        /// Opens the header in Notepad. The path is quoted so spaces in folder names stay one
        /// argument. A start error is shown with the path.
        /// </summary>
        private void File_View(object sender, EventArgs e)
        {
            if (data == null)
            {
                MessageBox.Show(
                    this,
                    "A hdr-file is not open.",
                    "Could not view the hdr-file");
                return;
            }
            string pathname = data.pathname;
            if (!pathname.Contains(".hdr")) pathname += ".hdr";
            try
            {
                System.Diagnostics.Process.Start(
                    new System.Diagnostics.ProcessStartInfo(
                        "NotePad.exe", 
                        string.Format("\"{0}\"", pathname)));
            }
            catch (Exception ex) 
            {
                MessageBox.Show(
                    this,
                    string.Format("{0}\r\n\r\n{1}", pathname, ex.Message),
                    "Could not open NotePad");
            }
        }
        #endregion

        #region Help Events
        private void Help_Requested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }
        #endregion

        #region Form Events
        /// <summary>
        /// Reloads the stored settings into the controls. The saved lists replace the designer
        /// lists only when they exist, and blank entries are dropped. The position goes through
        /// GetValidFormLocation, and the current Size goes in by ref and takes the adjusted value.
        /// Scale and orientation always start at their defaults.
        /// </summary>
        private void LoadFormSettings()
        {
            formSettings.Reload();
            Size formSize = Size;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref formSize, true);
            Size = formSize;

            if (formSettings.Projections != null)
            {
                comboBoxProjections.Items.Clear();
                foreach (string item in formSettings.Projections)
                {
                    if (!string.IsNullOrWhiteSpace(item.Trim())) comboBoxProjections.Items.Add(item);
                }
            }
            if (formSettings.Attributions != null)
            {
                comboBoxAttributions.Items.Clear();
                foreach (string item in formSettings.Attributions)
                {
                    if (!string.IsNullOrWhiteSpace(item.Trim())) comboBoxAttributions.Items.Add(item);
                }
            }

            comboBoxGeodeticDatum.SelectedItem = formSettings.GeodeticDatum;
            comboBoxAttributions.SelectedItem = formSettings.Attribution;
            comboBoxProjections.SelectedItem = formSettings.Projection;
            comboBoxDepthUnits.SelectedItem = formSettings.DepthUnits;
            textBoxOrientation.Text = "0.0";
            textBoxChartScale.Text = "1500000";
            // Selecting items above can raise the change handlers, so the flag is cleared after
            // them.
            SetModified(false);
        }

        /// <summary>
        /// Only the host writes settings. WindowState is set to Normal first, so Location and Size
        /// are stored as restored-window values. The list contents and the current selections are
        /// stored as well.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            WindowState = FormWindowState.Normal;

            formSettings.Projections = new string[comboBoxProjections.Items.Count];
            for (int nn = 0; nn < comboBoxProjections.Items.Count; nn++) formSettings.Projections[nn] = (string)comboBoxProjections.Items[nn];
            formSettings.Attributions = new string[comboBoxAttributions.Items.Count];
            for (int nn = 0; nn < comboBoxAttributions.Items.Count; nn++) formSettings.Attributions[nn] = (string)comboBoxAttributions.Items[nn];

            formSettings.GeodeticDatum = (string)comboBoxGeodeticDatum.SelectedItem;
            formSettings.Attribution = (string)comboBoxAttributions.SelectedItem;
            formSettings.Projection = (string)comboBoxProjections.SelectedItem;
            formSettings.DepthUnits = (string)comboBoxDepthUnits.SelectedItem;

            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;

            formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
            Show();
            ClassForms.formMarinePlotter.DoPendingEvents();
        }

        /// <summary>
        /// The timer runs only while the form is visible, so the batch buttons are updated only
        /// then.
        /// </summary>
        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                EnableButtons(data != null && data.bitmap != null);
                timerReferences.Start();
            }
            else
            {
                timerReferences.Stop();
            }
        }

        /// <summary>
        /// Every close is cancelled and the form is hidden, so the same instance can be shown
        /// again. Before hiding, a running batch is offered to stop, edits are offered to save,
        /// help is closed and the settings are stored.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ShouldStop();
            ShouldSave();
            ClassHelp.Close(this, "");
            SaveFormSettings();
            
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
            {
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }
        #endregion

        /// <summary>
        /// Clearing the flag before Close means Form_Closing's ShouldSave asks only about edits
        /// made in the coordinates form.
        /// </summary>
        private void Form_Cancel(object sender, EventArgs e)
        {
            ShouldStop();
            DialogResult = DialogResult.Cancel;
            SetModified(false);
            Close();
        }

        /// <summary>
        /// A failed save keeps the form open. After a successful save the flags are clear, so the
        /// ShouldSave in Form_Closing does not ask again for this form's edits.
        /// </summary>
        private void Form_Okay(object sender, EventArgs e)
        {
            ShouldStop();
            ShouldSave();
            if (bSaveFailed) return;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Asks before stopping each active batch. Answering No returns at once, without hiding the
        /// wait display or waiting. Answering Yes clears the flag, and the loop breaks at its next
        /// check.
        /// </summary>
        private void ShouldStop()
        {
            if (bCreate) 
            {
                if (MessageBox.Show(
                    this,
                    "Do you want to stop creating hdr-files?",
                    "Creating the hdr-files.",
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                buttonQuit.Enabled = false;
                bCreate = false;
            }
            if (bUpdate) 
            {
                if (MessageBox.Show(
                    this,
                    "Do you want to stop the updating?",
                    "Updating the hdr-files.",
                    MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    return;
                }
                bUpdate = false;
            }
            ClassForms.formMarinePlotter.ShowWait(false, "", true, true);
            ShouldWait();
        }

        private void ShouldWait()
        {
            lock (ConversionProcess)
            {
            }
        }

        /// <summary>
        /// Clears the batch flags without asking, so ShouldStop in Form_Closing asks nothing. It
        /// then waits on the lock and closes.
        /// </summary>
        public void FormFinalClose()
        {
            bCreate = false;
            bUpdate = false;
            ShouldWait();
            Close();
        }
    }
}

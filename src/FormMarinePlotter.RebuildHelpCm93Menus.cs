/*
 * Handles the main form's File menu commands that rebuild or edit the four master chart catalogues
 * (ENC, MCG, RNC, IMG), its Help menu commands, the CM93 cell selection and conversion menu, and
 * the loading and saving of window and toolbar settings. Each rebuild handler asks for
 * confirmation, switches on a wait display and calls the catalogue's RebuildMasterCatalogue. It
 * then turns the returned failure count, or any exception, into either a summary with catalogue
 * counts or a terminated message, and a DoneSteps label serves as the shared exit for stopped
 * runs. The CM93 handlers keep selection state on the ClassCM93 coverage objects and pass every
 * selection change and conversion request to the shared formCM93toMCG form. LoadFormSettings
 * reloads formSettings before placing the toolbars and copying chart display flags into ClassIMG
 * and ClassRNC, and SaveFormSettings writes the same flags back, so the two must change together
 * when a setting is added.
 */
using Microsoft.AppCenter.Crashes;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ShapefileLib;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        /// <summary>
        /// Rebuilds all four master catalogues in a fixed order: ENC, MCG, RNC, then IMG. Each
        /// stage runs in its own try block, so the user can choose to skip past a failed stage. An
        /// exception whose message carries the termination text jumps to DoneSteps and skips every
        /// later stage and the summary. Any other exception is recorded in sErrors, and the user
        /// then decides between continuing and stopping.
        /// </summary>
        private void File_RebuildAllCatalogues(object sender, EventArgs e)
        {
            // Declining here returns before any state changes, so the wait cursor and the wait
            // display are never touched.
            if (MessageBox.Show(this, "The MarinePlotter requires the master ENC, MCG, RNC, and IMG chart catalogues " +
                    "to display the information about all available charts so you can identify, open, and close " +
                    "individual charts from the MarinePlotter plot window.\r\n\r\n" +
                    "The complete rebuild might take several minutes.\r\n\r\n" +
                    "Do you want to rebuild the master chart catalogues now?", "Verify you want to rebuild the master chart catalogues",
                MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                return;

            // sErrors collects one line for each stage that threw, plus the total failure count at
            // the end. The no-errors summary appears only when it is still empty or whitespace.
            string sErrors = "";
            uint nErrors = 0;
            // The wait cursor stays set across the long synchronous rebuild calls and is cleared
            // only before a question box or on the way out.
            UseWaitCursor = true;

            // The wait display is switched on with the stage's text before each call, and the same
            // call is repeated at every stage to change that text.
            ShowWait(true, "Rebuilding the ENC master chart catalogue . . . please wait.", false, false);
            try
            {
                // Each RebuildMasterCatalogue call returns its count of failed folders. The counts
                // are added up, and any failure turns the final summary into the "completed with
                // errors" message.
                nErrors += MasterEncChartCatalogue.RebuildMasterCatalogue();
                // Activate brings the main form back to the foreground once the stage has
                // returned, ahead of the next stage or prompt.
                Activate();
            }
            catch (Exception ee)
            {
                // The ENC stage matches the shorter text "terminated." while the three later
                // stages look for "Rebuild terminated.". A message that contains only the shorter
                // text ends the run here, but at a later stage it is handled as an ordinary
                // failure.
                if (ee.Message.Contains("terminated.")) goto DoneSteps;
                // The wait cursor is dropped before the question box so the user answers with a
                // normal pointer; the next stage sets it again.
                UseWaitCursor = false;
                sErrors += "The ENC rebuild had errors.\r\n";
                // No goes to DoneSteps, which shows the terminated message instead of the
                // catalogue counts. Yes falls through to the MCG stage with the ENC line already
                // in sErrors.
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?", 
                    "The ENC master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            // The cursor is set again here because the ENC catch block may have cleared it.
            UseWaitCursor = true;
            ShowWait(true, "Rebuilding the MCG master catalogue . . . please wait.", false, false);
            try
            {
                nErrors += MasterMcgChartCatalogue.RebuildMasterCatalogue();
                Activate();
            }
            catch (Exception ee)
            {
                // From this stage on, only a message containing "Rebuild terminated." ends the
                // whole run without a question.
                if (ee.Message.Contains("Rebuild terminated.")) goto DoneSteps;
                UseWaitCursor = false;
                // Every stage adds its own line, so sErrors can hold several lines when more than
                // one stage threw and the user kept going.
                sErrors += "The MCG rebuild had errors.\r\n";
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                        "The MCG master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            UseWaitCursor = true;
            ShowWait(true, "Rebuilding the RNC master catalogue . . . please wait.", false, false);
            try
            {
                nErrors += MasterRncChartCatalogue.RebuildMasterCatalogue();
                Activate();
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Rebuild terminated.")) goto DoneSteps;
                UseWaitCursor = false;
                sErrors += "The RNC rebuild had errors.\r\n";
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                        "The RNC master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            UseWaitCursor = true;
            ShowWait(true, "Rebuilding the IMG master catalogue . . . please wait.", false, false);
            try
            {
                // IMG is the last stage. If it throws and the user answers Yes, control falls
                // through to the summary just as it would after a clean run.
                nErrors += MasterImgChartCatalogue.RebuildMasterCatalogue();
                Activate();
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Rebuild terminated.")) goto DoneSteps;
                UseWaitCursor = false;
                sErrors += "The IMG rebuild had errors.\r\n";
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                        "The IMG master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            // This point is reached only when no stage stopped the run, whether or not any stage
            // threw.
            Activate();
            // The wait display is switched off before the summary box opens.
            ShowWait(false, "", true, true);
            string sNumbers = "";
            UseWaitCursor = false;
            // Counts are read after every stage has run, so a stage that threw still shows
            // whatever count its catalogue now reports.
            sNumbers += $"Selected ENCs: {MasterEncChartCatalogue.Count()}\r\n";
            sNumbers += $"Selected MCGs: {MasterMcgChartCatalogue.Count()}\r\n";
            sNumbers += $"Selected RNCs: {MasterRncChartCatalogue.Count()}\r\n";
            sNumbers += $"Selected IMGs: {MasterImgChartCatalogue.Count()}\r\n\r\n";
            // The uint total is appended as text after any stage lines. For example, no exceptions
            // and 3 failed folders give sErrors "3", which is shown as "completed with 3 errors".
            // An MCG exception plus 2 failed folders give "The MCG rebuild had errors.\r\n2"
            // inside the same sentence.
            if (nErrors > 0) sErrors += nErrors;
            if (String.IsNullOrWhiteSpace(sErrors))
                MessageBox.Show(this, sNumbers + $"No errors encountered.",
                        "The master chart catalogue rebuild completed");
            else
                MessageBox.Show(this, sNumbers + "The rebuild completed with " + sErrors + " errors.. Check the error log.",
                        "The master chart catalogue rebuild completed");
            // This return keeps the completed path from running on into the DoneSteps block below.
            return;

            // Shared exit for a terminated run or a user who declined to continue. It restores the
            // form, closes the wait display and clears the wait cursor, then points to the error
            // log instead of showing counts.
            DoneSteps:

            Activate();
            ShowWait(false, "", true, true);
            UseWaitCursor = false;
            MessageBox.Show(this, "To check the error-log, click the red '[E]' button.", "Rebuild terminated");
        }

        /// <summary>
        /// Rebuilds only the ENC master catalogue after ShouldRebuild confirms. A nonzero failure
        /// count is kept in sErrors as text, and an exception other than a termination adds a line
        /// there too, so either one leads to the completed-with-errors summary.
        /// </summary>
        private void File_RebuildEncCatalogue(object sender, EventArgs e)
        {
            if (!ShouldRebuild("ENC"))
                return;

            string sErrors = "";

            ShowWait(true, "Rebuilding the ENC master catalogue . . . please wait.", false, false);
            try
            {
                // nErrors is scoped to the try block and only its text survives in sErrors; for
                // example, 2 failed folders leave sErrors as "2".
                uint nErrors = MasterEncChartCatalogue.RebuildMasterCatalogue();
                if (nErrors > 0) sErrors += nErrors;
            }
            catch (Exception ee)
            {
                // A message containing "terminated." skips the summary and shows the terminated
                // message instead.
                if (ee.Message.Contains("terminated.")) goto DoneSteps;
                sErrors += "The ENC rebuild had errors.\r\n";
                // With a single stage there is nothing left to continue, so Yes only falls through
                // to the summary, which then reports the recorded error line.
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                    "The ENC master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            Activate();
            ShowWait(false, "", true, true);
            if (String.IsNullOrWhiteSpace(sErrors))
                MessageBox.Show(this, $"Selected ENCs: {MasterEncChartCatalogue.Count()}\r\n" +
                        "No errors encountered.",
                    "The ENC master catalogue rebuild completed");
            else
                MessageBox.Show(this, $"Selected ENCs: {MasterEncChartCatalogue.Count()}\r\n" +
                        "The rebuild completed with " + sErrors + " errors. Check the error log.",
                    "The ENC master catalogue rebuild completed");
            return;

            DoneSteps:

            Activate();
            ShowWait(false, "", true, true);
            MessageBox.Show(this, "To check the error-log, click the red '[E]' button.",
                "The ENC master catalogue rebuild terminated");
        }

        /// <summary>
        /// Follows the same flow as the ENC handler, applied to the MCG master catalogue, with the
        /// same confirmation, error recording and DoneSteps exit.
        /// </summary>
        private void File_RebuildMcgCatalogue(object sender, EventArgs e)
        {
            if (!ShouldRebuild("MCG"))
                return;

            string sErrors = "";

            ShowWait(true, "Rebuilding the MCG master catalogue . . . please wait.", false, false);
            try
            {
                uint nErrors = MasterMcgChartCatalogue.RebuildMasterCatalogue();
                if (nErrors > 0) sErrors += nErrors;
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("terminated.")) goto DoneSteps;
                sErrors += "The MCG rebuild had errors.\r\n";
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                    "The MCG master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            Activate();
            ShowWait(false, "", true, true);
            if (String.IsNullOrWhiteSpace(sErrors))
                MessageBox.Show(this, $"Selected MCGs: {MasterMcgChartCatalogue.Count()}\r\n" +
                        "No errors encountered.",
                    "The MCG master catalogue rebuild completed");
            else
                MessageBox.Show(this, $"Selected MCGs: {MasterMcgChartCatalogue.Count()}\r\n" +
                        "The rebuild completed with " + sErrors + " errors.. Check the error log.",
                    "The MCG master catalogue rebuild completed");
            return;

            DoneSteps:

            Activate();
            ShowWait(false, "", true, true);
            MessageBox.Show(this, "To check the error-log, click the red '[E]' button.",
                "The MCG master catalogue rebuild terminated");
        }

        /// <summary>
        /// Follows the same flow as the ENC and MCG handlers for the RNC catalogue, but also sets
        /// the wait cursor for the whole rebuild.
        /// </summary>
        private void File_RebuildRncCatalogue(object sender, EventArgs e)
        {
            if (!ShouldRebuild("RNC"))
                return;

            string sErrors = "";

            UseWaitCursor = true;
            ShowWait(true, "Rebuilding the RNC master catalogue . . . please wait.", false, false);
            try
            {
                uint nErrors = MasterRncChartCatalogue.RebuildMasterCatalogue();
                if (nErrors > 0) sErrors += nErrors;
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("terminated.")) goto DoneSteps;
                sErrors += "The RNC rebuild had errors.\r\n";
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                        "Do you want to continue the rebuild?",
                    "The RNC master catalogue rebuild failed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
                    goto DoneSteps;
            }

            Activate();
            ShowWait(false, "", true, true);
            // The cursor is cleared after the wait display closes and before the summary box, so
            // the box shows a normal pointer.
            UseWaitCursor = false;

            if (String.IsNullOrWhiteSpace(sErrors))
                MessageBox.Show(this, $"Selected RNCs: {MasterRncChartCatalogue.Count()}\r\n" +
                        "No errors encountered.",
                    "The RNC master catalogue rebuild completed");
            else
                MessageBox.Show(this, $"Selected RNCs: {MasterRncChartCatalogue.Count()}\r\n" +
                        "The rebuild completed with " + sErrors + " errors.. Check the error log.",
                    "The RNC master catalogue rebuild completed");
            return;

            DoneSteps:

            Activate();
            ShowWait(false, "", true, true);
            // Both exits clear the cursor, since the catch block leaves it set.
            UseWaitCursor = false;
            MessageBox.Show(this, "To check the error-log, click the red '[E]' button.",
                "The RNC master catalogue rebuild terminated");
        }

        /// <summary>
        /// IMG rebuild whose catch block differs from the other single rebuilds. Any exception that
        /// is not a termination is shown once, and the run then ends at DoneSteps without an offer
        /// to continue.
        /// </summary>
        private void File_RebuildImgCatalogue(object sender, EventArgs e)
        {
            if (!ShouldRebuild("IMG"))
                return;

            string sErrors = "";

            ShowWait(true, "Rebuilding the IMG master chart catalogue . . . please wait.", false, false);
            try
            {
                uint nErrors = MasterImgChartCatalogue.RebuildMasterCatalogue();
                if (nErrors > 0) sErrors += nErrors;
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("terminated.")) goto DoneSteps;
                // After this box the run is handled as terminated, so on the completed path
                // sErrors can only hold the failure count.
                MessageBox.Show(this, ee.Message, "The IMG master catalogue rebuild failed");
                goto DoneSteps;
            }

            Activate();
            ShowWait(false, "", true, true);

            if (String.IsNullOrWhiteSpace(sErrors))
                MessageBox.Show(this, $"Selected IMGs: {MasterImgChartCatalogue.Count()}\r\n" +
                        "No errors encountered.", "The IMG master catalogue rebuild completed");
            else
                MessageBox.Show(this, $"Selected IMGs: {MasterImgChartCatalogue.Count()}\r\n" +
                        "The rebuild completed with " + sErrors + " errors.. Check the error log.",
                    "The IMG master catalogue rebuild completed");
            return;

            DoneSteps:

            Activate();
            ShowWait(false, "", true, true);
            MessageBox.Show(this, "To check the error-log, click the red '[E]' button.",
                "The IMG master catalogue rebuild terminated");
        }

        /// <summary>
        /// All four edit handlers share one FormCatalogueEditor, created on first use and kept in
        /// formCatalogueEditor. Each handler points it at its own chart type and master catalogue
        /// through SetCatalogue before showing it.
        /// </summary>
        private void File_EditEncCatalogueChartDirectories(object sender, EventArgs e)
        {
            if (formCatalogueEditor == null)
                formCatalogueEditor = new FormCatalogueEditor();
            formCatalogueEditor.SetCatalogue(ChartType.ENC, MasterEncChartCatalogue);
            // Show(this) opens the editor as an owned modeless window. It is shown only when
            // hidden, so a call on an open editor just switches its catalogue and brings it
            // forward.
            if (!formCatalogueEditor.Visible)
                formCatalogueEditor.Show(this);
            formCatalogueEditor.Activate();
        }

        /// <summary>
        /// The same shared editor is used here, pointed at the MCG catalogue.
        /// </summary>
        private void File_EditMcgCatalogueChartDirectories(object sender, EventArgs e)
        {
            if (formCatalogueEditor == null)
                formCatalogueEditor = new FormCatalogueEditor();
            formCatalogueEditor.SetCatalogue(ChartType.MCG, MasterMcgChartCatalogue);
            if (!formCatalogueEditor.Visible)
                formCatalogueEditor.Show(this);
            formCatalogueEditor.Activate();
        }

        /// <summary>
        /// The same shared editor is used here, pointed at the RNC catalogue.
        /// </summary>
        private void File_EditRncCatalogueChartDirectories(object sender, EventArgs e)
        {
            if (formCatalogueEditor == null)
                formCatalogueEditor = new FormCatalogueEditor();
            formCatalogueEditor.SetCatalogue(ChartType.RNC, MasterRncChartCatalogue);
            if (!formCatalogueEditor.Visible)
                formCatalogueEditor.Show(this);
            formCatalogueEditor.Activate();
        }

        /// <summary>
        /// The same shared editor is used here, pointed at the IMG catalogue.
        /// </summary>
        private void File_EditImgCatalogueChartDirectories(object sender, EventArgs e)
        {
            if (formCatalogueEditor == null)
                formCatalogueEditor = new FormCatalogueEditor();
            formCatalogueEditor.SetCatalogue(ChartType.IMG, MasterImgChartCatalogue);
            if (!formCatalogueEditor.Visible)
                formCatalogueEditor.Show(this);
            formCatalogueEditor.Activate();
        }

        /// <summary>
        /// Asks whether to remake the per-folder catalogues of one chart type, returning true only
        /// for Yes. The message lists the files that will be deleted, built as
        /// folder\type_ROOT\&lt;chart-folders&gt;\type.catalogue; for example, type "RNC" names
        /// RNC_ROOT and RNC.catalogue.
        /// </summary>
        private bool ShouldRemake(string type, string folder)
        {
            return MessageBox.Show(this, $"The program will delete the existing {type} chart catalogues:\r\n" +
                                         $"{folder}\\{type}_ROOT\\<chart-folders>\\{type}.catalogue\r\n\r\n" +
                                         $"Depending upon the number of {type} charts you have, " +
                                         "the remake procedure might take several minutes to complete.\r\n\r\n" +
                                         $"Do you want to remake the {type} chart catalogues now?",
                                         $"Verify you want to remake the {type} chart catalogues", 
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
        }

        /// <summary>
        /// Confirmation used by the single-type rebuild handlers. The type is inserted into the
        /// message and the title, and only Yes returns true.
        /// </summary>
        private bool ShouldRebuild(string type)
        {
            return MessageBox.Show(this, $"The MarinePlotter requires the master {type} chart catalogue " +
                                         $"to display the information about {type} charts so you can " +
                                         $"identify, open, and close individual {type} charts from " +
                                         "the MarinePlotter plot window. The rebuild might take several minutes.\r\n\r\n" +
                                         $"Do you want to rebuild the {type} master chart catalogue now?", 
                                         $"Verify you want to rebuild the {type} master chart catalogue", 
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes;
        }

        /// <summary>
        /// Opens the help contents page through ClassHelp.
        /// </summary>
        private void Help_Content(object sender, EventArgs e)
        {
            ClassHelp.ShowHelp(this, "contents.htm");
        }

        /// <summary>
        /// Reads a small XML file over the network, takes the text of its version element as a
        /// Version, and compares it with the running assembly's version to report whether an update
        /// exists. No connection, a bad root, a read failure and a missing version each end with
        /// their own message. A read failure also offers to open the program's web page at
        /// urlProgram.
        /// </summary>
        private void Help_CheckForUpdate(object sender, EventArgs e)
        {
            const string xmlPath = "http://www.marineplotter.example/MarinePlotter/Version.xml";
            // With no connection the method stops here, before any request is made.
            if (!ClassInternet.IsConnected)
            {
                MessageBox.Show(this, "Internet not available.", "Could not check for update");
                return;
            }

            // read the web file
            Version currentVersionNumber = null;
            try
            {
                using (XmlTextReader textReader = new XmlTextReader(xmlPath))
                {
                    // The DTD is ignored rather than processed while the file is read.
                    textReader.DtdProcessing = DtdProcessing.Ignore;
                    // MoveToContent skips the declaration, comments and whitespace, so the reader
                    // sits on the root node.
                    textReader.MoveToContent();
                    string sElement = "";
                    // The expected layout is a MarinePlotter root that contains a version element,
                    // for example one whose text is 2.5.1.0.
                    if ((textReader.NodeType == XmlNodeType.Element) && (textReader.Name == "MarinePlotter"))
                    {
                        // The loop remembers the most recent start element name and parses the
                        // first text node met while that name is version. The null test stops
                        // reading as soon as one version is found. Text that is not a valid
                        // version makes the Version constructor throw, which lands in the catch
                        // below.
                        while (textReader.Read() && currentVersionNumber == null)
                            if (textReader.NodeType == XmlNodeType.Element)
                                sElement = textReader.Name;
                            else if ((textReader.NodeType == XmlNodeType.Text) && textReader.HasValue &&
                                     (sElement == "version"))
                                currentVersionNumber = new Version(textReader.Value);
                    }
                    else if (textReader.Name != "MarinePlotter")
                    {
                        // A root with any other name is reported as a bad file and the check ends.
                        MessageBox.Show(this, "The reference version file is bad.", "Could not check the version");
                        return;
                    }
                }
            }
            catch (Exception ee)
            {
                // Any failure to fetch or parse the file, including a malformed version string,
                // arrives here. No ends the check, and Yes tries to open the web page.
                if (MessageBox.Show(this, $"{ee.Message}\r\n\r\n" +
                                          "Would you like to open the MarinePlotter web page?",
                                          "Check Website MarinePlotter Version",
                                          MessageBoxButtons.YesNo) == DialogResult.No)
                    return;

                try
                {
                    // Opening the page can itself fail, so it has its own catch, which only
                    // reports the message.
                    Process.Start(urlProgram);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, "Could not open the MarinePlotter web page");
                }
                return;
            }

            // Null here means the file held no version text, or its root node was named
            // MarinePlotter but was not an element, so there is nothing to compare.
            if (currentVersionNumber == null)
            {
                MessageBox.Show(this, "Could not access the reference version file.", "Could not determine the current version");
                return;
            }

            // check installed version number
            Version thisVersion = Assembly.GetExecutingAssembly().GetName().Version;
            const string sCaption = "MarinePlotter version check completed";
            if (thisVersion.CompareTo(currentVersionNumber) < 0)
            {
                // The program only points to the download page. Yes opens urlProgram, and a
                // failure to open it is shown rather than thrown.
                if (MessageBox.Show(this, $"MarinePlotter new version [{currentVersionNumber}] detected.\r\n\r\n" +
                    "This program will not perform the update. " +
                    "To update the program, go to the MarinePlotter home page and " +
                    "download the setup files.\r\n\r\n" +
                    "Click the \"Yes\" button to go to the download page.",
                    sCaption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    try
                    {
                        Process.Start(urlProgram);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, "Could not open the MarinePlotter web page");
                    }
                }
            }
            else if (thisVersion.CompareTo(currentVersionNumber) > 0)
                MessageBox.Show(this, "Your MarinePlotter copy is the newest version." +
                                           "\r\n\r\nYour current version is: " + thisVersion +
                                           "\r\nThe latest release is: " + currentVersionNumber,
                    sCaption);
            else 
                MessageBox.Show(this, "Your MarinePlotter copy is the current version." +
                                           "\r\n\r\nYour current version is: " + thisVersion +
                                           "\r\nThe latest release is: " + currentVersionNumber,
                    sCaption);
        }

        /// <summary>
        /// Opens urlProgram after checking the connection; a failure to start the page is shown in
        /// a message box rather than thrown.
        /// </summary>
        private void Help_GotoWebsite(object sender, EventArgs e)
        {
            if (!ClassInternet.IsConnected)
            {
                MessageBox.Show(this, "Internet not available.", "Could not go to web-site");
                return;
            }

            try
            {
                Process.Start(urlProgram);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not go to web-site");
            }
        }

        /// <summary>
        /// Shows the help page about running more than one instance of the program.
        /// </summary>
        private void Help_MarinePlotterCopy(object sender, EventArgs e)
        {
            ClassHelp.ShowHelp(this, "aboutRunningMultipleInstances.htm");
        }

        /// <summary>
        /// Opens the tutorial channel page, with the same connection check and error box as the web
        /// site command.
        /// </summary>
        private void Help_Tutorials(object sender, EventArgs e)
        {
            if (!ClassInternet.IsConnected)
            {
                MessageBox.Show(this, "The Internet is not available.", "Could access the tutorials.");
                return;
            }

            try
            {
                Process.Start("https://www.youtube.com/channel/UCexampleTutorialChannel");
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not open the tutorials");
            }
        }

        /// <summary>
        /// The using declaration disposes the About box once the modal dialog has closed and the
        /// method ends.
        /// </summary>
        private void Help_About(object sender, EventArgs e)
        {
            using AboutBox box = new AboutBox();
            box.ShowDialog(this);
        }

        /// <summary>
        /// Answers the form's help request with the same contents page as the Help menu.
        /// </summary>
        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "contents.htm");
        }

        /// <summary>
        /// Shows the not-for-navigation warning again; declining it closes the main form.
        /// </summary>
        private void Help_Warning(object sender, EventArgs e)
        {
            if (!UserAgrees())
            {
                Close();
                return;
            }
        }
        /// <summary>
        /// Shows the not-for-navigation warning modally and returns true only when it closes with
        /// OK. The splash screen is hidden while the warning is up and shown again after OK, each
        /// time only if it exists and is not disposed. Pending events are processed before
        /// returning true. On refusal the watermark and warning flags are set through
        /// ClassRegistry, false is returned, and the splash screen stays hidden.
        /// </summary>
        private bool UserAgrees()
        {
            if (formSplashScreen != null && !formSplashScreen.IsDisposed)
                formSplashScreen.Hide();
            using FormNotForNavigationWarning form = new FormNotForNavigationWarning();
            if (form.ShowDialog(this) == DialogResult.OK)
            {
                if (formSplashScreen != null && !formSplashScreen.IsDisposed)
                    formSplashScreen.Show();
                DoPendingEvents();
                return true;
            }

            // not yet agreed => don't even open the program
            ClassRegistry.ShowWatermark(true);
            ClassRegistry.ShowWarning(true);
            return false;
        }

        /// <summary>
        /// Turns CM93 cell picking on or off for the plot. It does nothing while formCM93toMCG
        /// reports busy; otherwise it first disables the information picker and clears any MCG
        /// selection.
        /// </summary>
        public void CM93SelectCell(bool select)
        {
            if (ClassForms.formCM93toMCG.IsBusy())
                return;

            PlotInformationPickerDisable();
            McgSelectClear();

            if (select)
            {
                // Selecting swaps in the CM93 context menu, enables plotButtonX and requests a new
                // overlay, leaving existing cell selections as they are.
                plot.ContextMenuStrip = contextCM93;
                plotButtonX.Enabled = true;
                ShouldDrawNewOverlay();
                return;
            }

            // Deselecting clears the selected flag of every coverage entry and pumps events on
            // each pass. Once bTerminate is set, the loop stops early and later cells stay marked.
            foreach (string cellPath in ClassCM93.CoverageList.Keys)
            {
                DoPendingEvents();
                if (bTerminate) break;
                ClassCM93.CoverageList[cellPath].selected = false;
            }

            // The normal context menu is restored and a redraw requested, even when the loop
            // stopped early.
            plot.ContextMenuStrip = contextMenuStrip;
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Runs just before the CM93 menu opens. With no coverage entries, every item set here is
        /// disabled. During a conversion, Select and Unselect are disabled, while the convert item
        /// stays enabled and is relabelled so it stops the conversion.
        /// </summary>
        private void Menu_CM93MenuOpening(object sender, CancelEventArgs e)
        {
            bool converting = ClassForms.formCM93toMCG.IsConverting();
            menuCM93Select.Enabled = !converting && ClassCM93.CoverageList.Count > 0;
            menuCM93Unselect.Enabled = !converting && ClassCM93.CoverageList.Count > 0;
            menuCM93Convert.Text = converting ? "&Stop converting" : "&Convert to MCG";
            menuCM93Convert.Enabled = ClassCM93.CoverageList.Count > 0;
        }

        /// <summary>
        /// Handles the select command for the current cell. A cell that is already selected is
        /// unselected instead, so the command works as a toggle. With at most one entry in
        /// hiddenCells, the current cell, if any, is selected directly; with more, a selector
        /// dialog lists them all.
        /// </summary>
        private void Menu_CM93SelectCell(object sender, EventArgs e)
        {
            if (ClassCM93.selectedCM93Cell != null && ClassCM93.selectedCM93Cell.selected)
            {
                Menu_CM93Unselect(null, null);
                return;
            }

            if (hiddenCells.Count <= 1)
            {
                if (ClassCM93.selectedCM93Cell != null)
                    ClassForms.formCM93toMCG.SelectCell(ClassCM93.selectedCM93Cell, true);
                return;
            }

            if (hiddenCells.Count > 1)
            {
                // let the user select one or more CM93 cells for conversion
                using FormCM93CellSelector formCM93CellSelector = new FormCM93CellSelector();
                // The dialog is initialized and then given one row per entry of hiddenCells before
                // it is shown.
                formCM93CellSelector.Initialize();
                foreach (ClassCM93Coverage c in hiddenCells)
                    formCM93CellSelector.Add(c);
                // OK applies each row's check box to its cell and passes the new state to
                // formCM93toMCG. Any other result deselects every listed cell, including cells
                // that were selected before the dialog opened.
                if (formCM93CellSelector.ShowDialog(this) == DialogResult.OK)
                    foreach (DataGridViewRow row in formCM93CellSelector.dataGridView.Rows)
                    {
                        // The ColumnCell value holds the coverage object itself, so each row maps
                        // straight back to its cell without a lookup.
                        ClassCM93Coverage c = (ClassCM93Coverage)row.Cells["ColumnCell"].Value;
                        c.selected = (bool)row.Cells["ColumnX"].Value;
                        ClassForms.formCM93toMCG.SelectCell(c, c.selected);
                    }
                else
                    foreach (DataGridViewRow row in formCM93CellSelector.dataGridView.Rows)
                    {
                        ClassCM93Coverage c = (ClassCM93Coverage)row.Cells["ColumnCell"].Value;
                        ClassForms.formCM93toMCG.SelectCell(c, false);
                        c.selected = false;
                    }
                return;
            }
        }

        /// <summary>
        /// Clears only the current cell's selection, notifies formCM93toMCG and requests a redraw;
        /// with no current cell it does nothing.
        /// </summary>
        private void Menu_CM93Unselect(object sender, EventArgs e)
        {
            if (ClassCM93.selectedCM93Cell == null)
                return;

            ClassCM93.selectedCM93Cell.selected = false;
            ClassForms.formCM93toMCG.SelectCell(ClassCM93.selectedCM93Cell, false);
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Unselecting all cells is handled entirely by formCM93toMCG.
        /// </summary>
        private void Menu_CM93UnselectAll(object sender, EventArgs e)
        {
            ClassForms.formCM93toMCG.UnselectAllCells();
        }

        /// <summary>
        /// Turning the cell selector off is handled entirely by formCM93toMCG.
        /// </summary>
        private void Menu_CM93DisableSelector(object sender, EventArgs e)
        {
            ClassForms.formCM93toMCG.DisableSelectCell();
        }

        /// <summary>
        /// The same menu item starts a conversion when none is running and stops the running one
        /// otherwise, matching the label set in Menu_CM93MenuOpening.
        /// </summary>
        private void Menu_CM93Convert(object sender, EventArgs e)
        {
            if (ClassForms.formCM93toMCG.IsConverting())
                ClassForms.formCM93toMCG.Convert(false);
            else
                ClassForms.formCM93toMCG.Convert(true);
        }

        private void Menu_CM93ViewLogs(object sender, EventArgs e)
        {
            ClassForms.formCM93toMCG.OpenLogs();
            Activate();
        }

        private void Menu_CM93OpenMCG(object sender, EventArgs e)
        {
            ClassForms.formCM93toMCG.OpenSelectedMCG();
        }

        /// <summary>
        /// Draws one coverage cell by passing it, with its select and drawlines flags (both false
        /// by default), to DrawCM93Coverage.
        /// </summary>
        public void CM93SelectCell(ClassCM93Coverage c, bool select = false, bool drawlines = false)
        {
            DrawCM93Coverage(c, select, drawlines);
        }

        /// <summary>
        /// Applies the saved settings to the form. The form is hidden while every toolbar panel is
        /// emptied, and each of plotButtons, plotInfoBar and navBar is then added to the one panel
        /// its BarLocation names. Any exception is logged as Error0419 and swallowed, so a failure
        /// leaves the form partly configured rather than propagating.
        /// </summary>
        private void LoadFormSettings()
        {
            try
            {
                Visible = false;

                // remove all tool bars from the container panels
                toolStripContainer.TopToolStripPanel.Controls.Clear();
                toolStripContainer.LeftToolStripPanel.Controls.Clear();
                toolStripContainer.RightToolStripPanel.Controls.Clear();
                toolStripContainer.BottomToolStripPanel.Controls.Clear();

                // Reload runs before any property is read, so the values used below come from the
                // stored settings.
                formSettings.Reload();

                WindowState = formSettings.FormWindowState;

                // position the plotButtons
                switch (formSettings.BarButtons)
                {
                    // A BarLocation outside these four cases leaves plotButtons out of every
                    // panel, because all panels were cleared above.
                    case BarLocation.Top:
                        toolStripContainer.TopToolStripPanel.Controls.Add(plotButtons);
                        break;
                    case BarLocation.Left:
                        toolStripContainer.LeftToolStripPanel.Controls.Add(plotButtons);
                        break;
                    case BarLocation.Right:
                        toolStripContainer.RightToolStripPanel.Controls.Add(plotButtons);
                        break;
                    case BarLocation.Bottom:
                        toolStripContainer.BottomToolStripPanel.Controls.Add(plotButtons);
                        break;
                }

                // position the plotInfoBar
                switch (formSettings.BarSettings)
                {
                    case BarLocation.Top:
                        toolStripContainer.TopToolStripPanel.Controls.Add(plotInfoBar);
                        break;
                    case BarLocation.Left:
                        toolStripContainer.LeftToolStripPanel.Controls.Add(plotInfoBar);
                        break;
                    case BarLocation.Right:
                        toolStripContainer.RightToolStripPanel.Controls.Add(plotInfoBar);
                        break;
                    case BarLocation.Bottom:
                        toolStripContainer.BottomToolStripPanel.Controls.Add(plotInfoBar);
                        break;
                }

                // position the navBar
                switch (formSettings.BarNav)
                {
                    case BarLocation.Top:
                        toolStripContainer.TopToolStripPanel.Controls.Add(navBar);
                        break;
                    case BarLocation.Left:
                        toolStripContainer.LeftToolStripPanel.Controls.Add(navBar);
                        break;
                    case BarLocation.Right:
                        toolStripContainer.RightToolStripPanel.Controls.Add(navBar);
                        break;
                    case BarLocation.Bottom:
                        toolStripContainer.BottomToolStripPanel.Controls.Add(navBar);
                        break;
                }
                // navBar is placed in its panel but starts hidden.
                navBar.Hide();

                // configure chart settings
                ClassIMG.bShowReferenceMarks = formSettings.BImgShowReferences;
                ClassIMG.bShowChartWarning = formSettings.BImgShowWarning;
                ClassIMG.bShowTextMarks = formSettings.BImgShowText;
                ClassRNC.bShowReferenceMarks = formSettings.BRncShowReferences;
                ClassRNC.bShowTextMarks = formSettings.BRncShowText;

                // The MID dictionary is initialized last, inside the same try block, so an
                // exception in any earlier step skips it.
                ClassMID.InitializeMidDictionary();
            }
            catch (Exception eee)
            {
                string errs = $"MarinePlotter.LoadFormSettings {eee.Message}:\r\n{eee.StackTrace}";
                ClassErrors.Log("Error0419", errs);
            }
        }

        /// <summary>
        /// Writes the window state and chart flags back to formSettings and saves them. It stops at
        /// once when classSingleInstanceClient reports that another instance exists. Errors are
        /// logged as Error0420 and swallowed.
        /// </summary>
        private void SaveFormSettings()
        {
            try
            {
                if (classSingleInstanceClient.Exists())
                    return; // we  will not save the other instances settings

                // When maximized, only the state is stored and the saved location and size are
                // left unchanged, so the earlier normal bounds are kept.
                if (WindowState == FormWindowState.Maximized)
                    formSettings.FormWindowState = FormWindowState.Maximized;
                else
                {
                    formSettings.FormWindowState = FormWindowState.Normal;
                    formSettings.FormLocation = Location;
                    formSettings.FormSize = Size;
                }

                // These five flags mirror the ones LoadFormSettings copies into ClassIMG and
                // ClassRNC, so adding one means changing both methods.
                formSettings.BImgShowReferences = ClassIMG.bShowReferenceMarks;
                formSettings.BImgShowWarning = ClassIMG.bShowChartWarning;
                formSettings.BImgShowText = ClassIMG.bShowTextMarks;

                formSettings.BRncShowReferences = ClassRNC.bShowReferenceMarks;
                formSettings.BRncShowText = ClassRNC.bShowTextMarks;

                formSettings.Save();
            }
            catch (Exception eee)
            {
                string errs = $"MarinePlotter.SaveFormSettings {eee.Message}:\r\n{eee.StackTrace}";
                ClassErrors.Log("Error0420", errs);
            }
        }


        /// <summary>
        /// Builds the path of the COPY instance's settings file under the data folder's Settings
        /// subfolder, creating that folder when it is missing. If creating it fails, the user is
        /// told and an empty string is returned in place of a path.
        /// </summary>
        private string GetClientSettingsFilePath()
        {
            string s = ClassRegistry.GetMarinePlotterDataFolder();

            s += "\\Settings\\";
            if (!Directory.Exists(s))
                try
                {
                    Directory.CreateDirectory(s);
                }
                catch (Exception e)
                {
                    MessageBox.Show(this, $"Could not create the folder:\r\n\r\n{s}\r\n\r\n{e.Message}",
                                    "Could not save the MarinePlotter COPY settings");
                    return "";
                }

            s += "\\MarinePlotter COPY.xml";
            return s;
        }
    }
}

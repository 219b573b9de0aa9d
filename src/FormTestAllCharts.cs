/*
 * Runs a batch test over a list of chart files held by the main plotter form. The user picks a
 * chart family from the menu, sets beginning and ending indices, and then starts, continues, steps
 * through or stops the run. Every run button goes through StartTest, which disables the controls,
 * awaits the main form's TestAllCharts with a MODE value and then re-enables the controls based on
 * the numeric range. TestStatus and SetChartPath are public, and when called from another thread
 * they marshal themselves onto the UI thread to show the status and move the beginning index. A
 * 444 ms timer keeps the buttons in step with whether a test or a file open is running, and the
 * nested Settings class saves and reloads the options, window bounds and indices.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Tool window owned by the main plotter form. It is hidden rather than closed on a user close,
    /// so one instance keeps its state between uses.
    /// </summary>
    public class FormTestAllCharts : Form
    {
        private IContainer components;

        private ToolTip toolTip;

        private Process helpViewerProcess;

        private Button buttonStartStop;

        public NumericUpDown numericEnd;

        private Label labelEndChart;

        /// <summary>
        /// Holds the index of the current chart; each change of its value runs Number_BeginChanged,
        /// which refreshes the chart label and progress bar.
        /// </summary>
        public NumericUpDown numericStart;

        private Label labelStartingChart;

        private Label labelFolder;

        private Label labelStatus;

        private Button buttonOpen;

        private Label labelChart;

        private Timer timerFileOpenCheck;

        private Button buttonReset;

        private Button buttonContinue;

        public CheckBox SkipNonRefs;

        private GroupBox groupBoxBSB;

        private Button buttonPrior;

        private Button buttonTest;

        private Button buttonNext;

        private Button buttonInitialize;

        public CheckBox checkBoxErrorStop;

        private Button buttonSelectFiles;

        private OpenFileDialog openEncFileDialog;

        private OpenFileDialog openMcgFileDialog;

        private OpenFileDialog openRncFileDialog;

        private OpenFileDialog openImgFileDialog;

        public CheckBox checkBoxClippingEnabled;

        public CheckBox checkBoxPause;

        private Label labelMS;

        public NumericUpDown numericPause;

        public CheckBox checkBoxDrawChartRectangle;

        private ProgressBar progressBar;

        private MenuStrip menuStrip;

        private ToolStripMenuItem toolsTestAllCharts;

        private ToolStripMenuItem toolsTestAllEncCharts;

        private ToolStripMenuItem toolsTestAllImgCharts;

        private ToolStripMenuItem toolsTestAllMcgCharts;

        private ToolStripMenuItem toolsTestAllRncCharts;

        /// <summary>
        /// Set through SetChartType. It chooses which file dialog Button_SelectFiles opens and is
        /// passed to TestAllChartsReset by Reset and Initialize; while it is empty, Select Files
        /// does nothing.
        /// </summary>
        private string ChartType = "";

        /// <summary>
        /// Set only by FormFinalClose, so Form_Closing lets the close go through instead of hiding
        /// the form.
        /// </summary>
        private bool finalClose;

        /// <summary>
        /// Persisted options, bounds and indices; the form reads them in LoadFormSettings and
        /// writes them in SaveFormSettings.
        /// </summary>
        protected FormTestAllCharts.Settings formSettings = new FormTestAllCharts.Settings();

        public FormTestAllCharts()
        {
            // The controls must exist before LoadFormSettings writes saved values into them, so
            // this order matters.
            this.InitializeComponent();
            // Form_Closing activates this owner after hiding the form.
            this.Owner = ClassForms.formMarinePlotter;
            this.LoadFormSettings();
        }

        /// <summary>
        /// Only the host instance upgrades and saves the settings store. Every instance then
        /// reloads, so client instances also pick up the upgraded values.
        /// </summary>
        public void FormSettingsUpgrade()
        {
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                this.formSettings.Upgrade();
                this.formSettings.Save();
            }
            this.LoadFormSettings();
        }

        /// <summary>
        /// An empty or blank text switches the form into its running state, with the button reading
        /// Stop and the range and file controls locked. Any other text switches it back to idle and
        /// shows the text in the yellow status label.
        /// </summary>
        public void TestStatus(string text)
        {
            // When called off the UI thread, the call is queued with BeginInvoke and returns at
            // once; the UI update happens later on the UI thread.
            if (this.buttonStartStop.InvokeRequired)
            {
                FormTestAllCharts.TestStatusDelegate invokeDelegate = new FormTestAllCharts.TestStatusDelegate(this.TestStatus);
                try
                {
                    this.BeginInvoke(invokeDelegate, new object[] { text });
                }
                catch (Exception exception)
                {
                    ClassErrors.Write("Error1989", "FormTestAllCharts", string.Format(".TestStatus: Invoke failed ... {0}", exception.Message));
                }
                return;
            }
            this.buttonStartStop.Enabled = true;
            if (string.IsNullOrWhiteSpace(text))
            {
                this.buttonStartStop.Text = "&Stop";
                this.numericStart.Enabled = false;
                this.numericEnd.Enabled = false;
                this.buttonOpen.Enabled = false;
                this.buttonSelectFiles.Enabled = false;
                this.labelStatus.Hide();
                return;
            }
            this.buttonContinue.Enabled = this.numericStart.Value < this.numericEnd.Value;
            this.buttonStartStop.Text = "&Start test...";
            // The idle enabling rules depend on the range. For example, with beginning 0,
            // Initialize, Reset and Prior stay disabled because there is nothing before the first
            // chart.
            this.buttonInitialize.Enabled = this.numericStart.Value > 0;
            this.buttonContinue.Enabled = this.numericStart.Value > 0;
            this.buttonReset.Enabled = this.numericStart.Value > 0;
            this.buttonPrior.Enabled = this.numericStart.Value > 0;
            this.buttonTest.Enabled = true;
            // Worked example with an end of 10: a beginning of 8 enables Next (8 < 9), and a
            // beginning of 9 disables it.
            this.buttonNext.Enabled = this.numericStart.Value < this.numericEnd.Value - 1;
            this.numericStart.Enabled = true;
            this.numericEnd.Enabled = true;
            this.labelStatus.Text = text;
            this.labelStatus.Show();
        }

        /// <summary>
        /// Looks up the chart file for an index from the main form, then shows it with the test
        /// folder shortened to "...". It moves the beginning index and progress bar to that index,
        /// and optionally waits the pause time so the drawn chart stays visible.
        /// </summary>
        public async Task SetChartPath(int index)
        {
            if (this.labelChart.InvokeRequired)
            {
                FormTestAllCharts.SetChartPathDelegate invokeDelegate = new FormTestAllCharts.SetChartPathDelegate(this.SetChartPath);
                try
                {
                    // Off the UI thread the call is only queued, so the returned task completes
                    // without waiting for the label update or the pause.
                    this.BeginInvoke(invokeDelegate, new object[] { index });
                }
                catch (Exception exception)
                {
                    ClassErrors.Write("Error1990", "FormTestAllCharts", string.Format(".SetChartPath: Invoke failed ... {0}", exception.Message));
                }
                return;
            }
            string chartFile = ClassForms.formMarinePlotter.GetTestAllChartsFile(index);
            // When the main form has no file for the index, the label is cleared and neither the
            // index nor the progress bar moves.
            if (string.IsNullOrWhiteSpace(chartFile))
            {
                this.labelChart.Text = "";
                this.labelChart.Refresh();
                return;
            }
            string folder = this.labelFolder.Text.Trim();
            if (Directory.Exists(folder))
            {
                // Worked example: with folder "D:\Charts" and file "D:\Charts\A\B.000", the label
                // shows "...\A\B.000". If the folder does not exist, the label keeps its previous
                // text.
                this.labelChart.Text = chartFile.Replace(folder, "...");
            }
            // The index must lie within numericStart's range, because NumericUpDown rejects values
            // outside it. A changed value raises ValueChanged and re-enters this method with the
            // same index; that second assignment changes nothing, so it raises no further event.
            this.numericStart.Value = index;
            // A progress bar value must not exceed its Maximum, so an index equal to or above the
            // maximum leaves the bar where it is.
            if (index < this.progressBar.Maximum)
            {
                this.progressBar.Value = index;
            }
            if (this.checkBoxPause.Checked)
            {
                // The wait uses numericPause, which its designer settings keep between 100 and
                // 5000 ms.
                await Task.Delay((int)this.numericPause.Value);
            }
        }

        public void SetChartType(string type)
        {
            this.ChartType = type;
        }

        /// <summary>
        /// With no folder, only the title changes and labelFolder keeps its old path. Otherwise the
        /// title names ChartType, so SetChartType should be called first.
        /// </summary>
        public void SetTitle(string folder)
        {
            if (string.IsNullOrWhiteSpace(folder))
            {
                base.Text = " Test all charts <no charts>";
                return;
            }
            base.Text = string.Format(" Test all \"{0}\" charts", this.ChartType);
            this.labelFolder.Text = folder;
        }

        /// <summary>
        /// Resizes both indices and the progress bar to a new chart count, sets the end to that
        /// count and restores the saved beginning when it still fits.
        /// </summary>
        public void SetLimit(int value)
        {
            this.labelChart.Text = "";
            // Both values are zeroed before the maxima change, so a smaller maximum never sits
            // below a current value.
            this.numericEnd.Value = 0;
            this.numericStart.Value = 0;
            this.numericStart.Maximum = value;
            this.numericEnd.Maximum = value;
            this.numericEnd.Value = value;
            // The bar value is reset before its Maximum shrinks, for the same reason.
            this.progressBar.Value = 0;
            this.progressBar.Maximum = value;
            // The saved beginning must be strictly below the count. For example, with a saved
            // value of 12 and a count of 10, the beginning stays 0.
            if (this.formSettings.StartValue < this.numericStart.Maximum)
            {
                this.numericStart.Value = this.formSettings.StartValue;
            }
            // Called directly because the beginning may not have changed, for example when it
            // stays 0, and then ValueChanged would not refresh the label.
            this.Number_BeginChanged(null, null);
        }

        private async void Number_BeginChanged(object sender, EventArgs e)
        {
            await this.SetChartPath((int)this.numericStart.Value);
        }

        /// <summary>
        /// The same button starts and stops the run. While the main form reports a test busy, Stop
        /// goes straight to TestAllCharts without StartTest, so the controls are not reset mid-run.
        /// </summary>
        private async void Button_StartTest(object sender, EventArgs e)
        {
            if (!ClassForms.formMarinePlotter.TestAllChartsBusy())
            {
                await this.StartTest(FormTestAllCharts.MODE.Start);
            }
            else
            {
                await ClassForms.formMarinePlotter.TestAllCharts(FormTestAllCharts.MODE.Stop);
            }
        }

        private async void Button_Continue(object sender, EventArgs e)
        {
            // The error window is hidden so that continuing after an error stop starts from a
            // clear view.
            if (ClassForms.formErrors.Visible)
            {
                ClassForms.formErrors.Hide();
            }
            await this.StartTest(FormTestAllCharts.MODE.Continue);
        }

        /// <summary>
        /// Opens the chart shown in the label in the main window, after closing every open file
        /// there.
        /// </summary>
        private void Button_Open(object sender, EventArgs e)
        {
            this.labelStatus.Hide();
            string text = this.labelFolder.Text;
            string text2;
            // The label holds the full path when the folder did not exist at display time, and the
            // shortened "...\" form otherwise.
            if (this.labelChart.Text.Contains(text))
            {
                text2 = this.labelChart.Text;
            }
            else
            {
                // Worked example: folder "D:\Charts" and label "...\A\B.000" rebuild
                // "D:\Charts\A\B.000".
                text2 = text + "\\" + this.labelChart.Text.Replace("...\\", "");
            }
            if (File.Exists(text2))
            {
                // The timer is paused so it cannot re-enable the buttons before the open thread
                // starts. Once restarted, it re-enables Open when ThreadFileOpenBusy returns
                // false.
                this.timerFileOpenCheck.Stop();
                this.buttonOpen.Enabled = false;
                this.buttonSelectFiles.Enabled = false;
                ClassForms.formMarinePlotter.FileCloseAll();
                ClassForms.formMarinePlotter.ThreadFileOpenStart(text2);
                this.timerFileOpenCheck.Start();
                return;
            }
            MessageBox.Show(this, string.Format("File not found:\r\n\r\n\"{0}\"", text2), "Could not open the chart");
        }

        private void Button_SelectFiles(object sender, EventArgs e)
        {
            // Only the exact strings ENC, MCG, RNC and IMG open a dialog; any other value,
            // including an empty one, does nothing.
            string chartType = this.ChartType;
            if (chartType == "ENC")
            {
                this.SelectEncFiles();
                return;
            }
            if (chartType == "MCG")
            {
                this.SelectMcgFiles();
                return;
            }
            if (chartType == "RNC")
            {
                this.SelectRncFiles();
                return;
            }
            if (chartType != "IMG")
            {
                return;
            }
            this.SelectImgFiles();
        }

        /// <summary>
        /// Lets the user hand-pick ENC files as the list to test. The MCG, RNC and IMG versions
        /// below follow the same steps with their own dialog and root folder.
        /// </summary>
        private void SelectEncFiles()
        {
            string encRootFolder = ClassRegistry.GetEncRootFolder();
            // The registry root is used only while the dialog has no starting folder of its own.
            if (string.IsNullOrWhiteSpace(this.openEncFileDialog.InitialDirectory))
            {
                this.openEncFileDialog.InitialDirectory = encRootFolder;
            }
            if (this.openEncFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // On OK the chosen files replace the main form's list, and the end maximum becomes
                // their count. Setting numericStart's maximum to 0 pulls its value down to 0 as
                // well. A cancelled dialog leaves everything unchanged.
                ClassForms.formMarinePlotter.SetTextChartsScanList(this.openEncFileDialog.FileNames);
                this.numericEnd.Maximum = this.openEncFileDialog.FileNames.Length;
                this.numericStart.Maximum = 0;
            }
        }

        private void SelectMcgFiles()
        {
            string mcgRootFolder = ClassRegistry.GetMcgRootFolder();
            if (string.IsNullOrWhiteSpace(this.openMcgFileDialog.InitialDirectory))
            {
                this.openMcgFileDialog.InitialDirectory = mcgRootFolder;
            }
            if (this.openMcgFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formMarinePlotter.SetTextChartsScanList(this.openMcgFileDialog.FileNames);
                this.numericEnd.Maximum = this.openMcgFileDialog.FileNames.Length;
                this.numericStart.Maximum = 0;
            }
        }

        private void SelectRncFiles()
        {
            string rncRootFolder = ClassRegistry.GetRncRootFolder();
            if (string.IsNullOrWhiteSpace(this.openRncFileDialog.InitialDirectory))
            {
                this.openRncFileDialog.InitialDirectory = rncRootFolder;
            }
            if (this.openRncFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formMarinePlotter.SetTextChartsScanList(this.openRncFileDialog.FileNames);
                this.numericEnd.Maximum = this.openRncFileDialog.FileNames.Length;
                this.numericStart.Maximum = 0;
            }
        }

        private void SelectImgFiles()
        {
            string imgRootFolder = ClassRegistry.GetImgRootFolder();
            if (string.IsNullOrWhiteSpace(this.openImgFileDialog.InitialDirectory))
            {
                this.openImgFileDialog.InitialDirectory = imgRootFolder;
            }
            if (this.openImgFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                ClassForms.formMarinePlotter.SetTextChartsScanList(this.openImgFileDialog.FileNames);
                this.numericEnd.Maximum = this.openImgFileDialog.FileNames.Length;
                this.numericStart.Maximum = 0;
            }
        }

        /// <summary>
        /// Prior, Test and Next each pass only their MODE value; StartTest and the main form do the
        /// stepping.
        /// </summary>
        private async void Button_Prior(object sender, EventArgs e)
        {
            await this.StartTest(FormTestAllCharts.MODE.Prior);
        }

        private async void Button_Test(object sender, EventArgs e)
        {
            await this.StartTest(FormTestAllCharts.MODE.Test);
        }

        private async void Button_Next(object sender, EventArgs e)
        {
            await this.StartTest(FormTestAllCharts.MODE.Next);
        }

        /// <summary>
        /// Shared path for every run. It validates a fresh Start, puts the form into its running
        /// state, awaits the main form's test for the given mode and then restores the idle
        /// controls.
        /// </summary>
        private async Task StartTest(FormTestAllCharts.MODE mode)
        {
            // The test waits for each chart's paint to end, so it starts once the program is idle.
            await ClassForms.formMarinePlotter.WhenIdle();
            try
            {
                base.Refresh();
                this.labelStatus.Hide();
                // The checks apply only to a fresh Start. Continue and the step modes skip them.
                if (mode == FormTestAllCharts.MODE.Start && this.buttonStartStop.Text == "&Start test...")
                {
                    this.labelStatus.Text = "Initializing the test . . .";
                    this.labelStatus.Show();
                    if (0 == this.numericEnd.Value)
                    {
                        MessageBox.Show(this, "There are no charts.\r\n\r\nSelect an ENC_ROOT folder with charts.\r\nReference: Chart Catalogue", "Could not start the test");
                        return;
                    }
                    // Worked example: beginning 5 and ending 5 is refused, because at least one
                    // chart must lie between them.
                    if (this.numericStart.Value >= this.numericEnd.Value)
                    {
                        MessageBox.Show(this, "The start index must be less than the end index.", "Could not start the test");
                        return;
                    }
                }
                // TestStatus with empty text sets the Stop caption and locks the range. The
                // following lines then disable every run button, including Start/Stop; the timer
                // turns Start/Stop back on while the main form reports the test busy and the range
                // is not empty.
                this.TestStatus("");
                this.buttonStartStop.Enabled = false;
                this.buttonInitialize.Enabled = false;
                this.buttonContinue.Enabled = false;
                this.buttonReset.Enabled = false;
                this.buttonPrior.Enabled = false;
                this.buttonTest.Enabled = false;
                this.buttonNext.Enabled = false;
                // The maximum is set before the value so the value always fits the bar.
                this.progressBar.Maximum = (int)this.numericEnd.Value;
                this.progressBar.Value = (int)this.numericStart.Value;
                try
                {
                    // A failure inside the test is logged as Error2181 and then swallowed here, so
                    // the controls below are still restored.
                    await ClassForms.formMarinePlotter.TestAllCharts(mode);
                }
                catch (Exception exception)
                {
                    ClassErrors.Write("Error2181", "FormTestAllCharts", ".StartTest " + exception.Message + "\r\n" + exception.StackTrace);
                }
                // After the run, the idle state is rebuilt from wherever the main form left the
                // beginning index, and the status label is hidden rather than updated.
                this.buttonContinue.Enabled = this.numericStart.Value < this.numericEnd.Value;
                this.buttonStartStop.Enabled = true;
                this.buttonStartStop.Text = "&Start test...";
                this.buttonInitialize.Enabled = this.numericStart.Value > 0;
                this.buttonContinue.Enabled = this.numericStart.Value > 0;
                this.buttonReset.Enabled = this.numericStart.Value > 0;
                this.buttonPrior.Enabled = this.numericStart.Value > 0;
                this.buttonTest.Enabled = true;
                this.buttonNext.Enabled = this.numericStart.Value < this.numericEnd.Value - 1;
                this.numericStart.Enabled = true;
                this.numericEnd.Enabled = true;
                this.labelStatus.Hide();
            }
            catch (Exception exception4)
            {
                ClassErrors.Write("Error2182", "FormTestAllCharts", ".StartTest " + exception4.Message + "\r\n" + exception4.StackTrace);
            }
        }

        /// <summary>
        /// Rebuilds the main form's chart list for the current type. The saved beginning is kept,
        /// and the timer enables this button only while the beginning differs from it.
        /// </summary>
        private void Button_Reset(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.TestAllChartsReset(this.ChartType);
        }

        private void Button_Initialize(object sender, EventArgs e)
        {
            // SetLimit restores the beginning from formSettings.StartValue, so zeroing it here
            // before the reset makes the next limit start at chart 0.
            this.formSettings.StartValue = 0;
            ClassForms.formMarinePlotter.TestAllChartsReset(this.ChartType);
        }

        private void Button_MakeRegionClippingPolygon(object sender, EventArgs e)
        {
            // If checking the box fails because RouteFileClose(false) returns false, the box is
            // unchecked again. Unchecking the box never calls it.
            if (this.checkBoxClippingEnabled.Checked && !ClassForms.formMarinePlotter.RouteFileClose(false))
            {
                this.checkBoxClippingEnabled.Checked = false;
            }
        }

        /// <summary>
        /// Runs every 444 ms while the form is visible and derives each button's enabled state from
        /// the main form's busy flags and the numeric range.
        /// </summary>
        private void Timer_FileOpenCheck(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Open needs three things together: no file open in progress, the form idle
                // (caption Start test...) and a chart shown in the label.
                this.buttonOpen.Enabled = !ClassForms.formMarinePlotter.ThreadFileOpenBusy() && this.buttonStartStop.Text == "&Start test..." && !string.IsNullOrWhiteSpace(this.labelChart.Text);
                if (ClassForms.formMarinePlotter.TestAllChartsBusy())
                {
                    this.buttonStartStop.Enabled = this.numericStart.Value < this.numericEnd.Value;
                    this.buttonSelectFiles.Enabled = false;
                    this.buttonInitialize.Enabled = false;
                    this.buttonContinue.Enabled = false;
                    this.buttonReset.Enabled = false;
                    this.buttonPrior.Enabled = false;
                    this.buttonTest.Enabled = false;
                    this.buttonNext.Enabled = false;
                    return;
                }
                // Idle worked example with beginning 9 and ending 10: Start, Continue, Test, Prior
                // and Initialize are enabled, and Next is disabled because 10 < 10 fails.
                this.buttonReset.Enabled = this.numericStart.Value != this.formSettings.StartValue;
                this.buttonInitialize.Enabled = this.numericStart.Value > 0;
                this.buttonStartStop.Enabled = this.numericStart.Value < this.numericEnd.Value;
                this.buttonContinue.Enabled = this.numericStart.Value < this.numericEnd.Value;
                this.buttonPrior.Enabled = this.numericStart.Value > 0;
                this.buttonTest.Enabled = this.numericStart.Value < this.numericEnd.Value;
                this.buttonNext.Enabled = this.numericStart.Value + 1 < this.numericEnd.Value;
                this.buttonSelectFiles.Enabled = true;
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// Resets the main form to the ENC collection and shows its root folder. The IMG, MCG and
        /// RNC handlers below differ only in the type string, the root folder and the message
        /// title.
        /// </summary>
        private void Menu_TestAllEncCharts(object sender, EventArgs e)
        {
            try
            {
                // Resetting the beginning to 0 first refreshes the label through ValueChanged
                // whenever the old value was not 0.
                this.numericStart.Value = 0;
                // A false result leaves the title and window state untouched.
                if (!ClassForms.formMarinePlotter.TestAllChartsReset("ENC"))
                {
                    return;
                }
                this.SetTitle(ClassRegistry.GetEncRootFolder());
                if (base.WindowState == FormWindowState.Minimized)
                {
                    base.WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Could not test the ENC charts");
            }
        }

        private void Menu_TestAllImgCharts(object sender, EventArgs e)
        {
            try
            {
                this.numericStart.Value = 0;
                if (!ClassForms.formMarinePlotter.TestAllChartsReset("Image"))
                {
                    return;
                }
                this.SetTitle(ClassRegistry.GetImgRootFolder());
                if (base.WindowState == FormWindowState.Minimized)
                {
                    base.WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Could not test the IMG charts");
            }
        }

        private void Menu_TestAllMcgCharts(object sender, EventArgs e)
        {
            try
            {
                this.numericStart.Value = 0;
                if (!ClassForms.formMarinePlotter.TestAllChartsReset("MCG"))
                {
                    return;
                }
                this.SetTitle(ClassRegistry.GetMcgRootFolder());
                if (base.WindowState == FormWindowState.Minimized)
                {
                    base.WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Could not test the MCG charts");
            }
        }

        private void Menu_TestAllRncCharts(object sender, EventArgs e)
        {
            try
            {
                this.numericStart.Value = 0;
                if (!ClassForms.formMarinePlotter.TestAllChartsReset("RNC"))
                {
                    return;
                }
                this.SetTitle(ClassRegistry.GetRncRootFolder());
                if (base.WindowState == FormWindowState.Minimized)
                {
                    base.WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, "Could not test the RNC charts");
            }
        }

        /// <summary>
        /// Order matters: both values are zeroed before the maxima change, so the saved maximum is
        /// never below a current value.
        /// </summary>
        private void LoadFormSettings()
        {
            this.formSettings.Reload();
            Size formSize = this.formSettings.FormSize;
            // GetValidFormLocation takes the size by reference, so the size applied on the next
            // line is whatever that call leaves in formSize.
            base.Location = ClassForms.GetValidFormLocation(this.formSettings.FormLocation, ref formSize, true);
            base.Size = formSize;
            this.numericEnd.Value = 0;
            this.numericStart.Value = 0;
            this.numericEnd.Maximum = this.formSettings.MaxValue;
            this.numericStart.Maximum = this.formSettings.MaxValue;
            if (this.formSettings.EndValue <= this.numericEnd.Maximum)
            {
                this.numericEnd.Value = this.formSettings.EndValue;
            }
            else
            {
                this.numericEnd.Value = 0;
            }
            // Worked example with MaxValue 120 and EndValue 100: a saved start of 130 falls back
            // to 0, while 110 is accepted and then pulled down to 100 by the next check.
            if (this.formSettings.StartValue <= this.numericStart.Maximum)
            {
                this.numericStart.Value = this.formSettings.StartValue;
            }
            else
            {
                this.numericStart.Value = 0;
            }
            if (this.numericStart.Value > this.numericEnd.Value)
            {
                this.numericStart.Value = this.numericEnd.Value;
            }
            this.SkipNonRefs.Checked = this.formSettings.BSkipNonRefs;
            this.checkBoxDrawChartRectangle.Checked = this.formSettings.DrawChartRectangle;
            this.checkBoxErrorStop.Checked = this.formSettings.BErrorStop;
            this.checkBoxPause.Checked = this.formSettings.BPaused;
            // numericPause has a minimum of 100, so smaller saved values are raised before they
            // are assigned to it.
            if (this.formSettings.Milliseconds < 100)
            {
                this.formSettings.Milliseconds = 100;
            }
            this.numericPause.Value = this.formSettings.Milliseconds;
        }

        /// <summary>
        /// Only a non-client instance writes settings, so clients never overwrite the host's stored
        /// values.
        /// </summary>
        private void SaveFormSettings()
        {
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
                return;
            }
            // Restoring the window first makes the saved location and size those of the normal
            // window, not of a minimized one.
            base.WindowState = FormWindowState.Normal;
            this.formSettings.BSkipNonRefs = this.SkipNonRefs.Checked;
            this.formSettings.DrawChartRectangle = this.checkBoxDrawChartRectangle.Checked;
            this.formSettings.BErrorStop = this.checkBoxErrorStop.Checked;
            this.formSettings.Milliseconds = (int)this.numericPause.Value;
            this.formSettings.BPaused = this.checkBoxPause.Checked;
            this.formSettings.StartValue = this.numericStart.Value;
            // EndValue records numericEnd's maximum, the chart count, rather than its current
            // value.
            this.formSettings.EndValue = this.numericEnd.Maximum;
            this.formSettings.FormLocation = base.Location;
            this.formSettings.FormSize = base.Size;
            this.formSettings.Save();
        }

        private void Form_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Closing while a test runs is refused; otherwise, unless this is the final close or the
        /// owner or program closes, the form is only hidden and kept for reuse, and the owner gets
        /// the focus back.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            // A running test is recognised by the caption, which TestStatus with empty text
            // changes to Stop.
            if (this.buttonStartStop.Text != "&Start test...")
            {
                this.labelStatus.Text = "Busy . . . cannot close the form.";
                this.labelStatus.Show();
                e.Cancel = true;
                return;
            }
            // The help window is closed on every accepted close, whether the form is then hidden
            // or actually closed.
            ClassHelp.Close(this, "");
            if (this.finalClose || e.CloseReason != CloseReason.UserClosing)
            {
                return;
            }
            e.Cancel = true;
            this.Hide();
            if (base.Owner != null)
            {
                base.Owner.Activate();
                return;
            }
            Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        /// <summary>
        /// Settings are saved first. Setting the flag before Close makes Form_Closing let the close
        /// go through instead of hiding the form.
        /// </summary>
        public void FormFinalClose()
        {
            this.SaveFormSettings();
            this.finalClose = true;
            base.Close();
        }

        /// <summary>
        /// Disposes the container that owns the tooltip and the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls and wires their events. Each int[4] builds a decimal
        /// from its low, middle and high words and a flags word, so the values are whole numbers:
        /// 99999 as both index maxima, and 100 to 5000 in steps of 100 for the pause, starting at
        /// 1000. The timer is created enabled, so it starts polling as soon as the form is built.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.numericStart = new NumericUpDown();
            this.numericEnd = new NumericUpDown();
            this.buttonOpen = new Button();
            this.labelChart = new Label();
            this.buttonReset = new Button();
            this.buttonStartStop = new Button();
            this.buttonContinue = new Button();
            this.SkipNonRefs = new CheckBox();
            this.buttonNext = new Button();
            this.buttonTest = new Button();
            this.buttonPrior = new Button();
            this.buttonInitialize = new Button();
            this.checkBoxErrorStop = new CheckBox();
            this.buttonSelectFiles = new Button();
            this.checkBoxClippingEnabled = new CheckBox();
            this.checkBoxPause = new CheckBox();
            this.numericPause = new NumericUpDown();
            this.checkBoxDrawChartRectangle = new CheckBox();
            this.helpViewerProcess = new Process();
            this.labelStartingChart = new Label();
            this.labelEndChart = new Label();
            this.labelFolder = new Label();
            this.labelStatus = new Label();
            this.timerFileOpenCheck = new Timer(this.components);
            this.groupBoxBSB = new GroupBox();
            this.openEncFileDialog = new OpenFileDialog();
            this.openMcgFileDialog = new OpenFileDialog();
            this.openRncFileDialog = new OpenFileDialog();
            this.openImgFileDialog = new OpenFileDialog();
            this.labelMS = new Label();
            this.progressBar = new ProgressBar();
            this.menuStrip = new MenuStrip();
            this.toolsTestAllCharts = new ToolStripMenuItem();
            this.toolsTestAllEncCharts = new ToolStripMenuItem();
            this.toolsTestAllImgCharts = new ToolStripMenuItem();
            this.toolsTestAllMcgCharts = new ToolStripMenuItem();
            this.toolsTestAllRncCharts = new ToolStripMenuItem();
            this.numericStart.BeginInit();
            this.numericEnd.BeginInit();
            this.numericPause.BeginInit();
            this.groupBoxBSB.SuspendLayout();
            this.menuStrip.SuspendLayout();
            base.SuspendLayout();
            this.numericStart.Location = new Point(67, 85);
            int[] bits = new int[4];
            bits[0] = 99999;
            this.numericStart.Maximum = new decimal(bits);
            this.numericStart.Name = "numericStart";
            this.numericStart.Size = new Size(60, 20);
            this.numericStart.TabIndex = 4;
            this.toolTip.SetToolTip(this.numericStart, "First chart of test \r\n0 to Ending - 1");
            this.numericStart.ValueChanged += new EventHandler(Number_BeginChanged);
            this.numericEnd.Location = new Point(67, 114);
            int[] array = new int[4];
            array[0] = 99999;
            this.numericEnd.Maximum = new decimal(array);
            this.numericEnd.Name = "numericEnd";
            this.numericEnd.Size = new Size(60, 20);
            this.numericEnd.TabIndex = 6;
            this.toolTip.SetToolTip(this.numericEnd, "Last chart of test");
            this.buttonOpen.Enabled = false;
            this.buttonOpen.Location = new Point(244, 82);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new Size(85, 23);
            this.buttonOpen.TabIndex = 19;
            this.buttonOpen.Text = "&Open File...";
            this.toolTip.SetToolTip(this.buttonOpen, "Click to open the  \r\n\"Beginning\" chart.");
            this.buttonOpen.UseVisualStyleBackColor = true;
            this.buttonOpen.Click += new EventHandler(Button_Open);
            this.labelChart.BorderStyle = BorderStyle.Fixed3D;
            this.labelChart.Dock = DockStyle.Top;
            this.labelChart.Location = new Point(2, 26);
            this.labelChart.Name = "labelChart";
            this.labelChart.Size = new Size(335, 22);
            this.labelChart.TabIndex = 1;
            this.labelChart.TextAlign = ContentAlignment.MiddleCenter;
            this.toolTip.SetToolTip(this.labelChart, "Current or last \r\nchart tested");
            this.buttonReset.Location = new Point(154, 140);
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.Size = new Size(75, 23);
            this.buttonReset.TabIndex = 18;
            this.buttonReset.Text = "&Reset";
            this.toolTip.SetToolTip(this.buttonReset, "Begin from prior.");
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(Button_Reset);
            this.buttonStartStop.Location = new Point(154, 82);
            this.buttonStartStop.Name = "buttonStartStop";
            this.buttonStartStop.Size = new Size(75, 23);
            this.buttonStartStop.TabIndex = 16;
            this.buttonStartStop.Text = "&Start test...";
            this.toolTip.SetToolTip(this.buttonStartStop, "Start the test from \r\nthe beginning value.");
            this.buttonStartStop.UseVisualStyleBackColor = true;
            this.buttonStartStop.Click += new EventHandler(Button_StartTest);
            this.buttonContinue.Enabled = false;
            this.buttonContinue.Location = new Point(154, 111);
            this.buttonContinue.Name = "buttonContinue";
            this.buttonContinue.Size = new Size(75, 23);
            this.buttonContinue.TabIndex = 17;
            this.buttonContinue.Text = "&Continue";
            this.toolTip.SetToolTip(this.buttonContinue, "Continue testing from \r\nthe previous stop.\r\n\r\nDoes not initialize. ");
            this.buttonContinue.UseVisualStyleBackColor = true;
            this.buttonContinue.Click += new EventHandler(Button_Continue);
            this.SkipNonRefs.Checked = true;
            this.SkipNonRefs.CheckState = CheckState.Checked;
            this.SkipNonRefs.Location = new Point(6, 22);
            this.SkipNonRefs.Name = "SkipNonRefs";
            this.SkipNonRefs.RightToLeft = RightToLeft.Yes;
            this.SkipNonRefs.Size = new Size(106, 17);
            this.SkipNonRefs.TabIndex = 1;
            this.SkipNonRefs.Text = "Skip &non-REFs";
            this.toolTip.SetToolTip(this.SkipNonRefs, "If checked, the program will \r\nskip images without REFs.\r\n\r\nThese images are usually cover \r\nsheets and information pages");
            this.SkipNonRefs.UseVisualStyleBackColor = true;
            this.buttonNext.Location = new Point(98, 140);
            this.buttonNext.Name = "buttonNext";
            this.buttonNext.Size = new Size(38, 23);
            this.buttonNext.TabIndex = 9;
            this.buttonNext.Text = "&Next";
            this.toolTip.SetToolTip(this.buttonNext, "Test the \r\nnext chart.");
            this.buttonNext.UseVisualStyleBackColor = true;
            this.buttonNext.Click += new EventHandler(Button_Next);
            this.buttonTest.Location = new Point(54, 140);
            this.buttonTest.Name = "buttonTest";
            this.buttonTest.Size = new Size(38, 23);
            this.buttonTest.TabIndex = 8;
            this.buttonTest.Text = "&Test";
            this.toolTip.SetToolTip(this.buttonTest, "Click to test \r\ncurrent chart.");
            this.buttonTest.UseVisualStyleBackColor = true;
            this.buttonTest.Click += new EventHandler(Button_Test);
            this.buttonPrior.Location = new Point(10, 140);
            this.buttonPrior.Name = "buttonPrior";
            this.buttonPrior.Size = new Size(38, 23);
            this.buttonPrior.TabIndex = 7;
            this.buttonPrior.Text = "&Prior";
            this.toolTip.SetToolTip(this.buttonPrior, "Test the \r\nprior chart.");
            this.buttonPrior.UseVisualStyleBackColor = true;
            this.buttonPrior.Click += new EventHandler(Button_Prior);
            this.buttonInitialize.Location = new Point(244, 140);
            this.buttonInitialize.Name = "buttonInitialize";
            this.buttonInitialize.Size = new Size(85, 23);
            this.buttonInitialize.TabIndex = 21;
            this.buttonInitialize.Text = "&Initialize";
            this.toolTip.SetToolTip(this.buttonInitialize, "Begin from 0.");
            this.buttonInitialize.UseVisualStyleBackColor = true;
            this.buttonInitialize.Click += new EventHandler(Button_Initialize);
            this.checkBoxErrorStop.AutoSize = true;
            this.checkBoxErrorStop.Location = new Point(154, 169);
            this.checkBoxErrorStop.Name = "checkBoxErrorStop";
            this.checkBoxErrorStop.RightToLeft = RightToLeft.No;
            this.checkBoxErrorStop.Size = new Size(87, 17);
            this.checkBoxErrorStop.TabIndex = 11;
            this.checkBoxErrorStop.Text = "If &errors, stop";
            this.toolTip.SetToolTip(this.checkBoxErrorStop, "If checked, the program will \r\nstop the test when an \r\nerror is detected.");
            this.checkBoxErrorStop.UseVisualStyleBackColor = true;
            this.buttonSelectFiles.Enabled = false;
            this.buttonSelectFiles.Location = new Point(244, 111);
            this.buttonSelectFiles.Name = "buttonSelectFiles";
            this.buttonSelectFiles.Size = new Size(85, 23);
            this.buttonSelectFiles.TabIndex = 20;
            this.buttonSelectFiles.Text = "Select &Files...";
            this.toolTip.SetToolTip(this.buttonSelectFiles, "Select multiple \r\nfiles to test.");
            this.buttonSelectFiles.UseVisualStyleBackColor = true;
            this.buttonSelectFiles.Click += new EventHandler(Button_SelectFiles);
            this.checkBoxClippingEnabled.AutoSize = true;
            this.checkBoxClippingEnabled.Location = new Point(154, 214);
            this.checkBoxClippingEnabled.Name = "checkBoxClippingEnabled";
            this.checkBoxClippingEnabled.RightToLeft = RightToLeft.No;
            this.checkBoxClippingEnabled.Size = new Size(124, 17);
            this.checkBoxClippingEnabled.TabIndex = 15;
            this.checkBoxClippingEnabled.Text = "Make clipping region";
            this.toolTip.SetToolTip(this.checkBoxClippingEnabled, "If checked, the program will \r\nenable region clipping path \r\ncreation for each chart.");
            this.checkBoxClippingEnabled.UseVisualStyleBackColor = true;
            this.checkBoxClippingEnabled.Click += new EventHandler(Button_MakeRegionClippingPolygon);
            this.checkBoxPause.AutoSize = true;
            this.checkBoxPause.Location = new Point(154, 191);
            this.checkBoxPause.Name = "checkBoxPause";
            this.checkBoxPause.RightToLeft = RightToLeft.No;
            this.checkBoxPause.Size = new Size(76, 17);
            this.checkBoxPause.TabIndex = 12;
            this.checkBoxPause.Text = "Pause test";
            this.toolTip.SetToolTip(this.checkBoxPause, "If checked and after drawing the chart, \r\nthe program will pause for the selected \r\nnumber of milli-seconds.");
            this.checkBoxPause.UseVisualStyleBackColor = true;
            this.numericPause.Increment = new decimal(new int[]
            {
                100,
                0,
                0,
                0
            });
            this.numericPause.Location = new Point(244, 190);
            int[] array2 = new int[4];
            array2[0] = 5000;
            this.numericPause.Maximum = new decimal(array2);
            int[] array3 = new int[4];
            array3[0] = 100;
            this.numericPause.Minimum = new decimal(array3);
            this.numericPause.Name = "numericPause";
            this.numericPause.Size = new Size(50, 20);
            this.numericPause.TabIndex = 13;
            this.toolTip.SetToolTip(this.numericPause, "Chart display pause \r\ntime from 1 to 2000 \r\nmilli-seconds \r\napproximate.\r\n");
            int[] array4 = new int[4];
            array4[0] = 1000;
            this.numericPause.Value = new decimal(array4);
            this.checkBoxDrawChartRectangle.AutoSize = true;
            this.checkBoxDrawChartRectangle.Location = new Point(12, 214);
            this.checkBoxDrawChartRectangle.Name = "checkBoxDrawChartRectangle";
            this.checkBoxDrawChartRectangle.RightToLeft = RightToLeft.No;
            this.checkBoxDrawChartRectangle.Size = new Size(130, 17);
            this.checkBoxDrawChartRectangle.TabIndex = 22;
            this.checkBoxDrawChartRectangle.Text = "Draw chart rectangles";
            this.toolTip.SetToolTip(this.checkBoxDrawChartRectangle, "If checked and if available, \r\nthe program will draw the \r\nchart's coverage rectangle.");
            this.checkBoxDrawChartRectangle.UseVisualStyleBackColor = true;
            this.helpViewerProcess.StartInfo.Domain = "";
            this.helpViewerProcess.StartInfo.LoadUserProfile = false;
            this.helpViewerProcess.StartInfo.Password = null;
            this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            this.helpViewerProcess.StartInfo.UserName = "";
            this.helpViewerProcess.SynchronizingObject = this;
            this.labelStartingChart.AutoSize = true;
            this.labelStartingChart.Location = new Point(7, 87);
            this.labelStartingChart.Name = "labelStartingChart";
            this.labelStartingChart.Size = new Size(54, 13);
            this.labelStartingChart.TabIndex = 3;
            this.labelStartingChart.Text = "&Beginning";
            this.labelEndChart.AutoSize = true;
            this.labelEndChart.Location = new Point(21, 116);
            this.labelEndChart.Name = "labelEndChart";
            this.labelEndChart.Size = new Size(40, 13);
            this.labelEndChart.TabIndex = 5;
            this.labelEndChart.Text = "&Ending";
            this.labelFolder.AutoEllipsis = true;
            this.labelFolder.BorderStyle = BorderStyle.Fixed3D;
            this.labelFolder.Location = new Point(98, 2);
            this.labelFolder.Name = "labelFolder";
            this.labelFolder.Size = new Size(239, 22);
            this.labelFolder.TabIndex = 0;
            this.labelFolder.TextAlign = ContentAlignment.MiddleCenter;
            this.labelStatus.BackColor = Color.Yellow;
            this.labelStatus.BorderStyle = BorderStyle.Fixed3D;
            this.labelStatus.Dock = DockStyle.Top;
            this.labelStatus.Location = new Point(2, 48);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.Size = new Size(335, 22);
            this.labelStatus.TabIndex = 2;
            this.labelStatus.Text = "Test completed";
            this.labelStatus.TextAlign = ContentAlignment.MiddleCenter;
            this.labelStatus.Visible = false;
            this.timerFileOpenCheck.Enabled = true;
            this.timerFileOpenCheck.Interval = 444;
            this.timerFileOpenCheck.Tick += new EventHandler(Timer_FileOpenCheck);
            this.groupBoxBSB.Controls.Add(this.SkipNonRefs);
            this.groupBoxBSB.Location = new Point(10, 169);
            this.groupBoxBSB.Name = "groupBoxBSB";
            this.groupBoxBSB.Size = new Size(126, 41);
            this.groupBoxBSB.TabIndex = 10;
            this.groupBoxBSB.TabStop = false;
            this.groupBoxBSB.Text = "KAP files";
            this.openEncFileDialog.DefaultExt = "000";
            this.openEncFileDialog.FileName = "  ";
            this.openEncFileDialog.Filter = "ENC files (*.000)|*.000|All files(*.*)|*.*";
            this.openEncFileDialog.Multiselect = true;
            this.openEncFileDialog.Title = "Select ENC files to test . . .";
            this.openMcgFileDialog.DefaultExt = "mcg";
            this.openMcgFileDialog.FileName = " ";
            this.openMcgFileDialog.Filter = "MCG files (*.mcg)|*.mcg|All files(*.*)|*.*";
            this.openMcgFileDialog.Multiselect = true;
            this.openMcgFileDialog.Title = "Select MCG files to test . . .";
            this.openRncFileDialog.DefaultExt = "kap";
            this.openRncFileDialog.Filter = "RNC files (*.kap)|*.kap|All files(*.*)|*.*";
            this.openRncFileDialog.Multiselect = true;
            this.openRncFileDialog.Title = "Select RNC files to test . . .";
            this.openImgFileDialog.FileName = " ";
            this.openImgFileDialog.Filter = "IMG files (*.bmp,*.jpg,*.jpeg,*.png,*.tif,*.tiff)|*.bmp;*.jpg;*.jpeg;*.png;*.tif;*.tiff|All files(*.*)|*.*";
            this.openImgFileDialog.Multiselect = true;
            this.openImgFileDialog.Title = "Select IMG files to test . . .";
            this.labelMS.AutoSize = true;
            this.labelMS.Location = new Point(300, 192);
            this.labelMS.Name = "labelMS";
            this.labelMS.Size = new Size(20, 13);
            this.labelMS.TabIndex = 14;
            this.labelMS.Text = "ms";
            this.progressBar.Dock = DockStyle.Top;
            this.progressBar.Location = new Point(2, 70);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(335, 6);
            this.progressBar.Style = ProgressBarStyle.Continuous;
            this.progressBar.TabIndex = 23;
            this.menuStrip.Items.AddRange(new ToolStripItem[]
            {
                this.toolsTestAllCharts
            });
            this.menuStrip.Location = new Point(2, 2);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new Size(335, 24);
            this.menuStrip.TabIndex = 24;
            this.menuStrip.Text = "menuStrip";
            this.toolsTestAllCharts.BackColor = Color.FromArgb(128, 255, 255);
            this.toolsTestAllCharts.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.toolsTestAllCharts.DropDownItems.AddRange(new ToolStripItem[]
            {
                this.toolsTestAllEncCharts,
                this.toolsTestAllImgCharts,
                this.toolsTestAllMcgCharts,
                this.toolsTestAllRncCharts
            });
            this.toolsTestAllCharts.Name = "toolsTestAllCharts";
            this.toolsTestAllCharts.Size = new Size(85, 20);
            this.toolsTestAllCharts.Text = "&Select charts";
            this.toolsTestAllEncCharts.Name = "toolsTestAllEncCharts";
            this.toolsTestAllEncCharts.Size = new Size(110, 22);
            this.toolsTestAllEncCharts.Text = "&ENC...";
            this.toolsTestAllEncCharts.ToolTipText = "Open, update, build, display, and close each \r\nchart of the ENC_ROOT chart collection.";
            this.toolsTestAllEncCharts.Click += new EventHandler(Menu_TestAllEncCharts);
            this.toolsTestAllImgCharts.Name = "toolsTestAllImgCharts";
            this.toolsTestAllImgCharts.Size = new Size(110, 22);
            this.toolsTestAllImgCharts.Text = "&IMG...";
            this.toolsTestAllImgCharts.ToolTipText = "Open, display, and close each \r\nchart of the IMG_ROOT \r\nchart collection.";
            this.toolsTestAllImgCharts.Click += new EventHandler(Menu_TestAllImgCharts);
            this.toolsTestAllMcgCharts.Name = "toolsTestAllMcgCharts";
            this.toolsTestAllMcgCharts.Size = new Size(110, 22);
            this.toolsTestAllMcgCharts.Text = "&MCG...";
            this.toolsTestAllMcgCharts.ToolTipText = "Open, update, build, display, and close each \r\nchart of the MCG_ROOT chart collection.";
            this.toolsTestAllMcgCharts.Click += new EventHandler(Menu_TestAllMcgCharts);
            this.toolsTestAllRncCharts.Name = "toolsTestAllRncCharts";
            this.toolsTestAllRncCharts.Size = new Size(110, 22);
            this.toolsTestAllRncCharts.Text = "&RNC...";
            this.toolsTestAllRncCharts.ToolTipText = "Open, update, build, display, and close each \r\nchart of the RNC_ROOT chart collection.";
            this.toolsTestAllRncCharts.Click += new EventHandler(Menu_TestAllRncCharts);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(339, 236);
            base.Controls.Add(this.progressBar);
            base.Controls.Add(this.checkBoxDrawChartRectangle);
            base.Controls.Add(this.labelMS);
            base.Controls.Add(this.numericPause);
            base.Controls.Add(this.checkBoxPause);
            base.Controls.Add(this.checkBoxClippingEnabled);
            base.Controls.Add(this.buttonSelectFiles);
            base.Controls.Add(this.checkBoxErrorStop);
            base.Controls.Add(this.buttonInitialize);
            base.Controls.Add(this.buttonPrior);
            base.Controls.Add(this.buttonTest);
            base.Controls.Add(this.buttonNext);
            base.Controls.Add(this.groupBoxBSB);
            base.Controls.Add(this.buttonContinue);
            base.Controls.Add(this.buttonReset);
            base.Controls.Add(this.buttonOpen);
            base.Controls.Add(this.labelStatus);
            base.Controls.Add(this.labelChart);
            base.Controls.Add(this.labelFolder);
            base.Controls.Add(this.buttonStartStop);
            base.Controls.Add(this.numericEnd);
            base.Controls.Add(this.labelEndChart);
            base.Controls.Add(this.numericStart);
            base.Controls.Add(this.labelStartingChart);
            base.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MaximumSize = new Size(2048, 280);
            this.MinimumSize = new Size(355, 275);
            base.Name = "FormTestAllCharts";
            this.Padding = new Padding(2);
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Show;
            base.StartPosition = FormStartPosition.Manual;
            this.Text = " Test all charts";
            base.FormClosing += new FormClosingEventHandler(Form_Closing);
            base.Load += new EventHandler(Form_Load);
            base.HelpRequested += new HelpEventHandler(Help_Requested);
            this.numericStart.EndInit();
            this.numericEnd.EndInit();
            this.numericPause.EndInit();
            this.groupBoxBSB.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// User-scoped settings stored by key through the ClassSettings indexer. Each property
        /// casts its stored value back to the declared type, and each default text is parsed when
        /// no stored value exists.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool DrawChartRectangle
            {
                get
                {
                    return (bool)this["DrawChartRectangle"];
                }
                set
                {
                    this["DrawChartRectangle"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("False")]
            public bool BDownloadMissingTiles
            {
                get
                {
                    return (bool)this["BDownloadMissingTiles"];
                }
                set
                {
                    this["BDownloadMissingTiles"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BErrorStop
            {
                get
                {
                    return (bool)this["BErrorStop"];
                }
                set
                {
                    this["BErrorStop"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("false")]
            public bool BPaused
            {
                get
                {
                    return (bool)this["BPaused"];
                }
                set
                {
                    this["BPaused"] = value;
                }
            }

            /// <summary>
            /// Its default of 100 equals numericPause's minimum.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("100")]
            public int Milliseconds
            {
                get
                {
                    return (int)this["Milliseconds"];
                }
                set
                {
                    this["Milliseconds"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool BSkipNonRefs
            {
                get
                {
                    return (bool)this["BSkipNonRefs"];
                }
                set
                {
                    this["BSkipNonRefs"] = value;
                }
            }

            /// <summary>
            /// Decimal, so values pass to and from NumericUpDown.Value without conversion.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("0")]
            public decimal StartValue
            {
                get
                {
                    return (decimal)this["StartValue"];
                }
                set
                {
                    this["StartValue"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("0")]
            public decimal EndValue
            {
                get
                {
                    return (decimal)this["EndValue"];
                }
                set
                {
                    this["EndValue"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("0")]
            public decimal MaxValue
            {
                get
                {
                    return (decimal)this["MaxValue"];
                }
                set
                {
                    this["MaxValue"] = value;
                }
            }

            [UserScopedSetting]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get
                {
                    return (Point)this["FormLocation"];
                }
                set
                {
                    this["FormLocation"] = value;
                }
            }

            /// <summary>
            /// Its default matches the form's minimum size.
            /// </summary>
            [UserScopedSetting]
            [DefaultSettingValue("355, 275")]
            public Size FormSize
            {
                get
                {
                    return (Size)this["FormSize"];
                }
                set
                {
                    this["FormSize"] = value;
                }
            }
        }

        /// <summary>
        /// Tells the main form's TestAllCharts what to do. This form sends Start, Continue, Prior,
        /// Test and Next through StartTest, and sends Stop directly.
        /// </summary>
        public enum MODE
        {
            Start,
            Stop,
            Continue,
            Prior,
            Test,
            Next,
            ParseEncFile,
            None
        }

        /// <summary>
        /// Matches SetChartPath, so BeginInvoke can queue it on the UI thread.
        /// </summary>
        private delegate Task SetChartPathDelegate(int index);

        /// <summary>
        /// Matches TestStatus for the same cross-thread BeginInvoke call.
        /// </summary>
        private delegate void TestStatusDelegate(string text);
    }
}

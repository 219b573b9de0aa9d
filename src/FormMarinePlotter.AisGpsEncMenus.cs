/*
 * Handles the main plotter window's AIS, GPS, ENC and IMG menus, and watches window messages to
 * set the shutdown flags. Most handlers follow one of two patterns. Some flip a menu check mark,
 * copy it into a shared static flag (on ClassAIS, ClassIMG, ClassDisplay or the settings form) and
 * then ask for a repaint through ShouldRedraw or ShouldDrawNewOverlay. Others bring a shared
 * ClassForms window to the front. The DropDownOpening handlers rebuild enabled and checked states
 * from the current program state just before a menu appears. The image clipping handlers all work
 * on ClippingPointList and on the polyList of the one loaded image, and ShouldReclip waits for
 * bRedrawing to clear before it asks the user to accept the region.
 */
using MarinePlotter;
using MarinePlotter.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        //
        //  For some reason the close and query messages and event handlers do not seem to get sent.  
        //  SO, just trap the Windows Messages and handle the cases of interest.
        protected override void WndProc(ref Message m)
        {
            // Any exception raised while checking the message or during default processing is
            // logged and not rethrown, so it never reaches the message loop.
            try
            {
                // Each flag is set before the message goes to base.WndProc, so any code that runs
                // during the default processing already sees it.
                if ( m.Msg == WM_QUERYENDSESSION )
                {
                    bSystemShutDown = true;
                }
                else if ( m.Msg == WM_CLOSE )
                {
                    bShuttingDown = true;
                }
                // Every message, including the two trapped ones, still goes to the default
                // handler; this override only watches messages and never consumes one.
                base.WndProc(ref m);
            }
            catch (Exception e)
            {
                ClassErrors.Write("Error2216", "FormMainePlotter", ".WndProc: " + e.Message);
            }
        }

        #region AIS Event Handlers

        /// <summary>
        /// Syncs the AIS menu with the CPA alarm form each time the menu opens. The range ring item
        /// is enabled when there is a valid GPS fix and the AIS port is open, or whenever the AIS
        /// simulator is open, so the simulator allows a ring with no fix.
        /// </summary>
        private void AIS_DropDownOpening(object sender, EventArgs e)
        {
            menuAisDrawRangeRing.Enabled = (ClassGPS.IsValidFix() && ClassForms.formAIS.PortOpened()) || (ClassAisSimulator.IsOpen);
            // The draw checkbox on the CPA alarm form holds the real setting; the menu check is
            // only a copy of it.
            menuAisDrawRangeRing.Checked = ClassForms.formAlarmCPA.checkBoxDraw.Checked;
            // Maps the alarm form's scan zone to combo box text. These strings must match the
            // combo items exactly, because AIS_SetScanRange sends the selected text straight back
            // to SetScanRange. For example, Harbour becomes "Harbour" and is passed back unchanged
            // as "Harbour".
            switch (ClassForms.formAlarmCPA.GetScanZone())
            {
                case FormAlarmCPA.ScanZone.ScanMeters:
                    comboBoxAisScanRange.SelectedItem = "Scan by meters";
                    break;
                case FormAlarmCPA.ScanZone.Automatic:
                    comboBoxAisScanRange.SelectedItem = "Automatic by scale";
                    break;
                case FormAlarmCPA.ScanZone.Ocean:
                    comboBoxAisScanRange.SelectedItem = "Ocean";
                    break;
                case FormAlarmCPA.ScanZone.Coastal:
                    comboBoxAisScanRange.SelectedItem = "Coastal";
                    break;
                case FormAlarmCPA.ScanZone.Approach:
                    comboBoxAisScanRange.SelectedItem = "Approach";
                    break;
                case FormAlarmCPA.ScanZone.Harbour:
                    comboBoxAisScanRange.SelectedItem = "Harbour";
                    break;
                case FormAlarmCPA.ScanZone.Local:
                    comboBoxAisScanRange.SelectedItem = "Local";
                    break;
                default:
                    comboBoxAisScanRange.SelectedItem = "";
                    break;
            }
        }

        //
        //  Toggles the state of the menu option, converts it to a boolean that the rest of the program can use.
        private void AIS_DrawRangeRing(object sender, EventArgs e)
        {
            // The alarm form's checkbox is flipped first and the menu then copies it, so the two
            // cannot drift apart even if they started out different.
            ClassForms.formAlarmCPA.checkBoxDraw.Checked = !ClassForms.formAlarmCPA.checkBoxDraw.Checked;
            menuAisDrawRangeRing.Checked = ClassForms.formAlarmCPA.checkBoxDraw.Checked;
            ShouldRedraw();
        }

        /// <summary>
        /// Show followed by Activate brings the single shared instance forward. Neither call
        /// restores a minimized window, so its state is reset to Normal by hand. The other
        /// window-opening handlers below use the same three steps.
        /// </summary>
        private void AIS_PortSettings(object sender, EventArgs e)
        {
            ClassForms.formAIS.Show();
            ClassForms.formAIS.Activate();
            if (ClassForms.formAIS.WindowState == FormWindowState.Minimized)
                ClassForms.formAIS.WindowState = FormWindowState.Normal;
        }

        private void AIS_Simulator(object sender, EventArgs e)
        {
            ClassForms.formAisSimulator.Show();
            ClassForms.formAisSimulator.Activate();
            if (ClassForms.formAisSimulator.WindowState == FormWindowState.Minimized)
                ClassForms.formAisSimulator.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// The selected text is passed on unchanged, so it must be one of the strings set in
        /// AIS_DropDownOpening.
        /// </summary>
        private void AIS_SetScanRange(object sender, EventArgs e)
        {
            //
            //  Filter the AIS targets.
            ClassForms.formAlarmCPA.SetScanRange((string)comboBoxAisScanRange.SelectedItem);
            // A repaint is requested only while the range ring is drawn; otherwise this handler
            // does not redraw the chart.
            if( menuAisDrawRangeRing.Checked )
            {
                ShouldRedraw();
            }
        }

        private void AIS_Highlight ( object sender, EventArgs e )
        {
            //
            //  Toggles the state of the menu option, converts it to a boolean that the rest of the program can use.
            menuAisHighlight.Checked = !menuAisHighlight.Checked;
            // The new value goes to the settings form and to ClassAIS.bHighlight, so both stay in
            // step. This handler does not ask for a redraw.
            formSettings.BAisHighlight = menuAisHighlight.Checked;
            ClassAIS.bHighlight = menuAisHighlight.Checked;
        }

        private void AIS_Types(object sender, EventArgs e)
        {
            ClassForms.formAisFilterType.Show();
            ClassForms.formAisFilterType.Activate();
            if (ClassForms.formAisFilterType.WindowState == FormWindowState.Minimized)
                ClassForms.formAisFilterType.WindowState = FormWindowState.Normal;
        }

        private void AIS_Filter(object sender, EventArgs e)
        {
            ClassForms.formAisFilter.Show();
            ClassForms.formAisFilter.Activate();
            if (ClassForms.formAisFilter.WindowState == FormWindowState.Minimized)
                ClassForms.formAisFilter.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Acts as a show/hide toggle. Show(this) makes the plotter the owner, so the tail window
        /// stays above it and minimizes with it.
        /// </summary>
        private void AIS_Tails(object sender, EventArgs e)
        {
            if (ClassForms.formAisTail.Visible)
            {
                ClassForms.formAisTail.Hide();
            }
            else
            {
                ClassForms.formAisTail.Show(this);
            }
        }

        /// <summary>
        /// Only the check mark changes here; code elsewhere reads menuAisAutoScale.Checked directly
        /// as the setting.
        /// </summary>
        private void AIS_AutoScale(object sender, EventArgs e)
        {
            //
            //  Toggles the state of the menu option, converts it to a boolean that the rest of the program can use.
            menuAisAutoScale.Checked = !menuAisAutoScale.Checked;
        }

        #endregion

        #region GPS Menu Event Handlers

        private void GPS_DropDownOpening(object sender, EventArgs e)
        {
            // The GPS simulator item is available only while the GPS port is closed.
            menuGpsSimulation.Enabled = ! ClassForms.formGPS.PortOpened();
        }

        private void GPS_PortSettings(object sender, EventArgs e)
        {
            ClassForms.formGPS.Show();
            ClassForms.formGPS.Activate();
            if (ClassForms.formGPS.WindowState == FormWindowState.Minimized)
                ClassForms.formGPS.WindowState = FormWindowState.Normal;

        }

        private void GPS_Simulation(object sender, EventArgs e)
        {
            ClassForms.formGpsSimulator.Show();
            ClassForms.formGpsSimulator.Activate();
            if (ClassForms.formGpsSimulator.WindowState == FormWindowState.Minimized)
                ClassForms.formGpsSimulator.WindowState = FormWindowState.Normal;
        }

        private void GPS_SignalData(object sender, EventArgs e)
        {
            ClassForms.formGpsSignalData.Show();
            ClassForms.formGpsSignalData.Activate();
            if (ClassForms.formGpsSignalData.WindowState == FormWindowState.Minimized)
                ClassForms.formGpsSignalData.WindowState = FormWindowState.Normal;
        }

        private void GPS_FixData(object sender, EventArgs e)
        {
            ClassForms.formGpsFixData.Show();
            ClassForms.formGpsFixData.Activate();
            if (ClassForms.formGpsFixData.WindowState == FormWindowState.Minimized)
                ClassForms.formGpsFixData.WindowState = FormWindowState.Normal;
        }

        private void GPS_Clock(object sender, EventArgs e)
        {
            ClassForms.formGpsClock.Show();
            ClassForms.formGpsClock.Activate();
            if (ClassForms.formGpsClock.WindowState == FormWindowState.Minimized)
                ClassForms.formGpsClock.WindowState = FormWindowState.Normal;
        }

        private void GPS_Log(object sender, EventArgs e)
        {
            ClassForms.formGpsLog.Show();
            ClassForms.formGpsLog.Activate();
            if (ClassForms.formGpsLog.WindowState == FormWindowState.Minimized)
                ClassForms.formGpsLog.WindowState = FormWindowState.Normal;
        }

        #endregion

        #region ENC Designer Menu Event Handlers

        private void ENC_DropDownOpening(object sender, EventArgs e)
        {
            // Opening the master catalogue is offered only when the catalogue exists and is not
            // yet open. Drawing rectangles needs it to be open, and the information and objects
            // items need at least one loaded ENC.
            menuEncOpenMasterCatalogue.Enabled = ClassForms.formMarinePlotter.MasterEncChartCatalogue.Exists() && ! ClassForms.formMarinePlotter.MasterEncChartCatalogue.IsOpened();
            menuEncDrawRectangles.Enabled = ClassForms.formMarinePlotter.MasterEncChartCatalogue.IsOpened();
            menuEncInformation.Enabled = ClassENC.EncList.Count > 0;
            menuEncObjects.Enabled = ClassENC.EncList.Count > 0;
            menuEncUpdateAutomatic.Checked = bApplyUpdates;
            // Both update items show the same flag, bApplyUpdates, which ENC_AutoUpdate sets.
            menuEncUpdate.Checked = menuEncUpdateAutomatic.Checked;
        }

        /// <summary>
        /// Builds ChartPathNameList from the dialog and hands it to ThreadMultiFileOpenStart to
        /// load. If any selected file is already loaded, the whole request stops and no file is
        /// opened. For example, if A, B and C are selected and B is loaded, A is added, B shows the
        /// message and the method returns before the loader starts.
        /// </summary>
        private void ENC_Open(object sender, EventArgs e)
        {
            openEncFileDialog.InitialDirectory = ClassRegistry.GetEncRootFolder();
            // Only Cancel stops here; the IMG open handler instead needs an exact OK.
            if (openEncFileDialog.ShowDialog(this) == DialogResult.Cancel) return;

            // The list is cleared first, so each open request loads only the files picked this
            // time.
            ChartPathNameList.Clear();
            foreach (string fileName in openEncFileDialog.FileNames)
            {
                if (ClassENC.IsLoaded(fileName))
                {
                    MessageBox.Show(this, fileName, "The chart is already opened.");
                    return;
                }
                ChartPathNameList.Add(fileName);
            }
            ThreadMultiFileOpenStart();
        }

        private void ENC_Information(object sender, EventArgs e)
        {
            ClassForms.formChartInformation.Show();
            ClassForms.formChartInformation.Activate();
            if (ClassForms.formChartInformation.WindowState == FormWindowState.Minimized)
                ClassForms.formChartInformation.WindowState = FormWindowState.Normal;
        }

        private void ENC_Symbols(object sender, EventArgs e)
        {
            ClassForms.formSymbols.Show();
            ClassForms.formSymbols.Activate();
            if (ClassForms.formSymbols.WindowState == FormWindowState.Minimized)
                ClassForms.formSymbols.WindowState = FormWindowState.Normal;
        }

        private void ENC_ChartObjects(object sender, EventArgs e)
        {
            ClassForms.formObjects.Show();
            ClassForms.formObjects.Activate();
            if (ClassForms.formObjects.WindowState == FormWindowState.Minimized)
                ClassForms.formObjects.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Sets the ENC transparency from the combo box. A null selection, such as while the list
        /// is being cleared, is ignored.
        /// </summary>
        private void ENC_TranparencySelected(object sender, EventArgs e)
        {
            if (EncTransparencyComboBox.SelectedItem == null) return;

            // The drop-down and the menu are closed, and pending events processed, so the menu is
            // painted away before the redraw starts.
            EncTransparencyComboBox.DroppedDown = false;
            menuENC.HideDropDown();
            Application.DoEvents();

            try
            {
                // The cast succeeds only if the combo items are boxed floats. Any other item type
                // throws InvalidCastException, which is logged below, and the transparency stays
                // unchanged.
                ClassDisplay.encTransparency = (float)EncTransparencyComboBox.SelectedItem;
                if (ClassENC.EncList.Count > 0)
                {
                    ShouldRedraw();
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0448", "FormMarinePlotter", string.Format(".ENC_TransparencySelected ... invalid '{0}'\r\n{1}", EncTransparencyComboBox.SelectedItem, ex.Message));
            }
        }

        private void ENC_DisplayFilter(object sender, EventArgs e)
        {
            ClassForms.formObjectDisplayFilter.Show();
            ClassForms.formObjectDisplayFilter.Activate();
            if (ClassForms.formObjectDisplayFilter.WindowState == FormWindowState.Minimized)
                ClassForms.formObjectDisplayFilter.WindowState = FormWindowState.Normal;
        }

        public void ENC_Catalogues(object sender, EventArgs e)
        {
            ClassForms.formEncCatalogue.Show();
            ClassForms.formEncCatalogue.Activate();
            if (ClassForms.formEncCatalogue.WindowState == FormWindowState.Minimized)
                ClassForms.formEncCatalogue.WindowState = FormWindowState.Normal;
        }
        
        private void ENC_OpenMasterCatalogue(object sender, EventArgs e)
        {
            // The "ENC" tag picks the ENC master catalogue; IMG_OpenMasterCatalogue passes "IMG"
            // to its own catalogue.
            ClassForms.formMarinePlotter.MasterEncChartCatalogue.FileOpen("ENC");
        }

        private void ENC_DrawRectanglesDropDownOpening(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When the parent rectangles item is checked, clicking it wipes the rectangles currently
        /// drawn and rebuilds the overlay.
        /// </summary>
        private void ENC_DrawRectangles(object sender, EventArgs e)
        {
            if (menuEncDrawRectangles.Checked)
            {
                DrawRectanglesClear();
                ShouldDrawNewOverlay();
            }
        }

        /// <summary>
        /// Works as three states. If the item is checked but the purpose window has been closed,
        /// the click only shows the window again. Otherwise the check flips. Turning it on clears
        /// old rectangles, sets up and shows the window, and checks the parent item. Turning it off
        /// only hides the window; ENC_DrawRectanglesStop is what clears the rectangles.
        /// </summary>
        private void ENC_DrawRectanglesByPurpose(object sender, EventArgs e)
        {
            // The catalogue form is given the master catalogue on every click, even on the path
            // that only reopens the window.
            ClassForms.formEncCatalogue.SetCatalogue(MasterEncChartCatalogue);
            if (menuEncDrawRectanglesByPurpose.Checked && ! formEncPurpose.Visible)
            {
                formEncPurpose.Show(this);
                return;
            }

            menuEncDrawRectanglesByPurpose.Checked = ! menuEncDrawRectanglesByPurpose.Checked;
            if (menuEncDrawRectanglesByPurpose.Checked)
            {
                DrawRectanglesClear();
                formEncPurpose.Owner = this;
                formEncPurpose.SetTitle( ChartType.ENC );
                if (!formEncPurpose.Visible)
                {
                    formEncPurpose.Show(this);
                }
                menuEncDrawRectanglesByPurpose.Checked = true;
                // The parent item is checked as well, since ENC_DrawRectangles tests that check
                // before it clears the rectangles.
                menuEncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formEncPurpose.Hide();
            }
        }

        /// <summary>
        /// Same three-state scheme as ENC_DrawRectanglesByPurpose, for the scale window. Its title
        /// is set with this form as owner instead of through Owner.
        /// </summary>
        private void ENC_DrawRectanglesByScale(object sender, EventArgs e)
        {
            ClassForms.formEncCatalogue.SetCatalogue(MasterEncChartCatalogue);
            if (menuEncDrawRectanglesByScale.Checked && !formEncScales.Visible)
            {
                formEncScales.Show(this);
                return;
            }

            menuEncDrawRectanglesByScale.Checked = !menuEncDrawRectanglesByScale.Checked;
            if (menuEncDrawRectanglesByScale.Checked)
            {
                DrawRectanglesClear();
                formEncScales.SetTitle( this, ChartType.ENC, null );
                if (!formEncScales.Visible)
                {
                    formEncScales.Show(this);
                }
                menuEncDrawRectanglesByScale.Checked = true;
                menuEncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formEncScales.Hide();
            }
        }

        /// <summary>
        /// Same three-state scheme as ENC_DrawRectanglesByPurpose, for the area window.
        /// </summary>
        private void ENC_DrawRectanglesByArea(object sender, EventArgs e)
        {
            ClassForms.formEncCatalogue.SetCatalogue(MasterEncChartCatalogue);
            if (menuEncDrawRectanglesByArea.Checked && !formEncAreas.Visible)
            {
                formEncAreas.Show(this);
                return;
            }

            menuEncDrawRectanglesByArea.Checked = !menuEncDrawRectanglesByArea.Checked;
            if (menuEncDrawRectanglesByArea.Checked)
            {
                DrawRectanglesClear();
                formEncAreas.SetTitle( this, ChartType.ENC, null );
                if (!formEncAreas.Visible)
                {
                    formEncAreas.Show(this);
                }
                menuEncDrawRectanglesByArea.Checked = true;
                menuEncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formEncAreas.Hide();
            }
        }

        /// <summary>
        /// Clears the drawn rectangles and rebuilds the overlay. It leaves the purpose, scale and
        /// area check marks and their windows as they are.
        /// </summary>
        private void ENC_DrawRectanglesStop(object sender, EventArgs e)
        {
            DrawRectanglesClear();
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Asks each time and replaces the flag with the answer, whatever it was before. The result
        /// is saved to the settings form and shown the next time the ENC menu opens.
        /// </summary>
        private void ENC_AutoUpdate(object sender, EventArgs e)
        {
            bApplyUpdates = MessageBox.Show(this, "After the program opens a chart, it can search for and apply chart update files.\r\n\r\nDo you want the program to automatically update the chart?", "Automatically load and apply chart updates", MessageBoxButtons.YesNo) == DialogResult.Yes;
            formSettings.BApplyUpdates = bApplyUpdates;
        }

        private void ENC_UpdateMethodXML(object sender, EventArgs e)
        {
            ClassForms.formEncUpdateMethodXML.Show();
            ClassForms.formEncUpdateMethodXML.Activate();
            if (ClassForms.formEncUpdateMethodXML.WindowState == FormWindowState.Minimized)
                ClassForms.formEncUpdateMethodXML.WindowState = FormWindowState.Normal;
        }

        #endregion

        #region IMG Designer Menu Event Handlers

        private void IMG_DropDownOpening(object sender, EventArgs e)
        {
            // Same enable rules as the ENC menu, using the image master catalogue.
            menuImgOpenMasterCatalogue.Enabled = ClassForms.formMarinePlotter.MasterImgChartCatalogue.Exists() && !ClassForms.formMarinePlotter.MasterImgChartCatalogue.IsOpened();
            menuImgDrawRectangles.Enabled = ClassForms.formMarinePlotter.MasterImgChartCatalogue.IsOpened();
            // The display filter item is checked if any one of the three mark flags is on, so it
            // can be checked while some marks are off.
            menuImgDisplayFilter.Checked = (ClassIMG.bShowReferenceMarks || ClassIMG.bShowChartWarning || ClassIMG.bShowTextMarks);
            menuImgDrawSpanTwin.Checked = ClassDisplay.bDrawImgSpanTwin;
            menuImgAligner.Checked = (formImgAligner != null && formImgAligner.Visible);
            // clippingToolStripMenuItem only mirrors menuImgClipRegion, which IMG_ClipRegion
            // toggles.
            clippingToolStripMenuItem.Checked = menuImgClipRegion.Checked;
        }

        private void IMG_DisplayFilter(object sender, EventArgs e)
        {
            // The toggle works from bImgDisplayFilter, not from the three flags, and sets all
            // three to the new value. For example, with only reference marks on and the filter
            // flag true, one click sets all three off. If the flags were turned off one by one,
            // the filter flag is still true, so the first click sets everything off again and a
            // second click turns all three on.
            bImgDisplayFilter = !bImgDisplayFilter;
            menuImgDisplayFilter.Checked = bImgDisplayFilter;
            ClassIMG.bShowReferenceMarks = bImgDisplayFilter;
            ClassIMG.bShowChartWarning = bImgDisplayFilter;
            ClassIMG.bShowTextMarks = bImgDisplayFilter;
            ShouldDrawNewOverlay();
        }

        private void IMG_Information(object sender, EventArgs e)
        {
            ClassForms.formImgInformation.Show();
            ClassForms.formImgInformation.Activate();
            if (ClassForms.formImgInformation.WindowState == FormWindowState.Minimized)
                ClassForms.formImgInformation.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Opens the selected image charts one by one on the UI thread, with a wait display for
        /// each. A file that is already loaded ends the loop, but files before it in the selection
        /// stay open. An exception from ClassIMG.Open is shown, and the loop goes on with the next
        /// file.
        /// </summary>
        private void IMG_FileOpen(object sender, EventArgs e)
        {
            openImgFileDialog.InitialDirectory = ClassRegistry.GetImgRootFolder();
            if (openImgFileDialog.ShowDialog(this) != DialogResult.OK) return;

            foreach (string fileName in openImgFileDialog.FileNames)
            {
                int ndxBackSlash;
                string imgFilename = "";
                if (ClassIMG.IsLoaded(fileName))
                {
                    MessageBox.Show(this, fileName, "The chart is already opened.");
                    // The wait display raised by an earlier file is hidden before returning.
                    ShowWait(false, "", true, true);
                    return;
                }
                // Takes the bare name for the wait text: for example, a path ending in
                // \charts\bay.img gives "bay". With no backslash the text stays empty.
                if ((ndxBackSlash = fileName.LastIndexOf(@"\")) > -1)
                {
                    imgFilename = fileName.Substring(ndxBackSlash + 1);
                    // The same index variable is reused here to find the last dot of the name that
                    // is left.
                    if ((ndxBackSlash = imgFilename.LastIndexOf('.')) > -1)
                    {
                        imgFilename = imgFilename.Substring(0, ndxBackSlash);
                    }
                }
                ShowWait(true, "Loading Image " + imgFilename, true, true);
                try
                {
                    // Catalogue status is reported only while the catalogue window exists and is
                    // visible, before and after each open.
                    if (ClassForms.formImgCatalogue != null && ClassForms.formImgCatalogue.Visible)
                    {
						ClassForms.formImgCatalogue.SetChartOpeningStatus(fileName, "opening");
                    }
                    if (ClassIMG.Open(fileName))
                    {
                        if (ClassForms.formImgCatalogue != null && ClassForms.formImgCatalogue.Visible)
                        {
                            ClassForms.formImgCatalogue.SetChartOpeningStatus(fileName, "opened");
						}
                        // Fitting to a chart becomes possible once at least one image has opened.
                        plotButtonFitChart.Enabled = true;
                        ShouldRedraw();
                    }
                    else
                    {
                        if (ClassForms.formImgCatalogue != null && (ClassForms.formImgCatalogue.Visible))
                        {
                            ClassForms.formImgCatalogue.SetChartOpeningStatus(fileName, "failed");
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, string.Format("ClassIMG.Open failed\r\n\r\n{0}", ex.Message), "Could not open the Image file");
                }
            }
            // The wait display stays up through all files and is hidden once after the loop.
            ShowWait(false, "", true, true);
        }

        private void IMG_OpenMasterCatalogue(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.MasterImgChartCatalogue.FileOpen("IMG");
        }
        private void IMG_DrawRectanglesDropDownOpening(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same as ENC_DrawRectangles, for image charts.
        /// </summary>
        private void IMG_DrawRectangles(object sender, EventArgs e)
        {
            if (menuImgDrawRectangles.Checked)
            {
                DrawRectanglesClear();
                ShouldDrawNewOverlay();
            }
        }

        /// <summary>
        /// Same three-state scheme as ENC_DrawRectanglesByPurpose, using the image catalogue and
        /// image purpose window.
        /// </summary>
        private void IMG_DrawRectanglesByPurpose(object sender, EventArgs e)
        {
            ClassForms.formImgCatalogue.SetCatalogue(MasterImgChartCatalogue);
            if (menuImgDrawRectanglesByPurpose.Checked && !formImgPurpose.Visible)
            {
                formImgPurpose.Show(this);
                return;
            }

            menuImgDrawRectanglesByPurpose.Checked = !menuImgDrawRectanglesByPurpose.Checked;
            if (menuImgDrawRectanglesByPurpose.Checked)
            {
                DrawRectanglesClear();
                formImgPurpose.Owner = this;
                formImgPurpose.SetTitle(ChartType.IMG);
                if (!formImgPurpose.Visible)
                {
                    formImgPurpose.Show(this);
                }
                menuImgDrawRectanglesByPurpose.Checked = true;
                menuImgDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formImgPurpose.Hide();
            }
        }

        /// <summary>
        /// Same three-state scheme as ENC_DrawRectanglesByScale, for image charts.
        /// </summary>
        private void IMG_DrawRectanglesByScale(object sender, EventArgs e)
        {
            ClassForms.formImgCatalogue.SetCatalogue(MasterImgChartCatalogue);
            if (menuImgDrawRectanglesByScale.Checked && !formImgScales.Visible)
            {
                formImgScales.Show(this);
                return;
            }

            menuImgDrawRectanglesByScale.Checked = !menuImgDrawRectanglesByScale.Checked;
            if (menuImgDrawRectanglesByScale.Checked)
            {
                DrawRectanglesClear();
                formImgScales.SetTitle( this, ChartType.IMG, null );
                if (!formImgScales.Visible)
                {
                    formImgScales.Show(this);
                }
                menuImgDrawRectanglesByScale.Checked = true;
                menuImgDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formImgScales.Hide();
            }
        }

        /// <summary>
        /// Same three-state scheme as ENC_DrawRectanglesByArea, for image charts.
        /// </summary>
        private void IMG_DrawRectanglesByArea(object sender, EventArgs e)
        {
            ClassForms.formImgCatalogue.SetCatalogue(MasterImgChartCatalogue);
            if (menuImgDrawRectanglesByArea.Checked && !formImgAreas.Visible)
            {
                formImgAreas.Show(this);
                return;
            }

            menuImgDrawRectanglesByArea.Checked = !menuImgDrawRectanglesByArea.Checked;
            if (menuImgDrawRectanglesByArea.Checked)
            {
                DrawRectanglesClear();
                formImgAreas.SetTitle( this, ChartType.IMG, null );
                if (!formImgAreas.Visible)
                {
                    formImgAreas.Show(this);
                }
                menuImgDrawRectanglesByArea.Checked = true;
                menuImgDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formImgAreas.Hide();
            }
        }

        /// <summary>
        /// Clears drawn image rectangles without changing the by-purpose, by-scale or by-area check
        /// marks.
        /// </summary>
        private void IMG_DrawRectanglesStop(object sender, EventArgs e)
        {
            DrawRectanglesClear();
            ShouldDrawNewOverlay();
        }

        private void IMG_Catalogue(object sender, EventArgs e)
        {
            ClassForms.formImgCatalogue.Show();
            ClassForms.formImgCatalogue.Activate();
            if (ClassForms.formImgCatalogue.WindowState == FormWindowState.Minimized)
                ClassForms.formImgCatalogue.WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// The submenu checks are read from the ClassIMG flags each time it opens, because the
        /// three toggles below change only those flags.
        /// </summary>
        private void IMG_ShowDropDownOpening(object sender, EventArgs e)
        {
            imgDisplayReferences.Checked = ClassIMG.bShowReferenceMarks;
            imgDisplayWarning.Checked = ClassIMG.bShowChartWarning;
            imgDisplayText.Checked = ClassIMG.bShowTextMarks;
        }

        private void IMG_References(object sender, EventArgs e)
        {
            // The filter flag can only be turned on here, never off, so turning a mark off leaves
            // bImgDisplayFilter unchanged.
            ClassIMG.bShowReferenceMarks = !ClassIMG.bShowReferenceMarks;
            bImgDisplayFilter |= ClassIMG.bShowReferenceMarks;
            ShouldDrawNewOverlay();
        }

        private void IMG_Warning(object sender, EventArgs e)
        {
            ClassIMG.bShowChartWarning = !ClassIMG.bShowChartWarning;
            bImgDisplayFilter |= ClassIMG.bShowChartWarning;
            ShouldDrawNewOverlay();
        }

        private void IMG_TextMarks(object sender, EventArgs e)
        {
            ClassIMG.bShowTextMarks = !ClassIMG.bShowTextMarks;
            bImgDisplayFilter |= ClassIMG.bShowTextMarks;
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Closes the aligner when it is visible; otherwise OpenImageAligner shows it.
        /// IMG_DropDownOpening checks the item from the same visibility test.
        /// </summary>
        private void IMG_Aligner(object sender, EventArgs e)
        {
            if (formImgAligner != null && formImgAligner.Visible)
            {
                formImgAligner.Close();
            }
            else
            {
                OpenImageAligner();
            }
        }

        private void IMG_Edit(object sender, EventArgs e)
        {
            ClassForms.formImgHeaderEditor.Activate();
            ClassForms.formImgHeaderEditor.Show();
            if (ClassForms.formImgHeaderEditor.WindowState == FormWindowState.Minimized)
                ClassForms.formImgHeaderEditor.WindowState = FormWindowState.Normal;
        }

        private void IMG_DrawSpanTwin(object sender, EventArgs e)
        {
            // The drawing code reads this flag; the menu check follows it the next time
            // IMG_DropDownOpening runs.
            ClassDisplay.bDrawImgSpanTwin = ! ClassDisplay.bDrawImgSpanTwin;
            ShouldRedraw();
        }

        private void IMG_ClipRegion(object sender, EventArgs e)
        {
            // The check mark is itself the setting, and clippingToolStripMenuItem copies it the
            // next time the menu opens.
            menuImgClipRegion.Checked = ! menuImgClipRegion.Checked;
            ShouldRedraw();
        }

        private void IMG_DrawRegion(object sender, EventArgs e)
        {
            menuImgDrawRegion.Checked = !menuImgDrawRegion.Checked;
            ShouldRedraw();
        }

        /// <summary>
        /// Each clipping handler shows this when ClassIMG.ImgList.Count is not exactly 1, since the
        /// clip region belongs to a single image.
        /// </summary>
        private void ReportClippingRequirements()
        {
            MessageBox.Show(this, "One and only one image file to be clipped must be open in the MarinePlotter.", "Could not make the clipping region rectangle");
        }

        /// <summary>
        /// Removes both the clicked points and the image's stored polygon, and sets bClipModified
        /// so the data is marked as changed.
        /// </summary>
        private void IMG_ClearClippingRegion(object sender, EventArgs e)
        {
            if (ClassIMG.ImgList.Count != 1)
            {
                ReportClippingRequirements();
                return;
            }
            ClassImgData data = ClassIMG.ImgList[0];
            //
            // remove the clipping points
            ClippingPointList.Clear();
            data.bClipModified = true;
            data.polyList.Clear();
            ShouldRedraw();
        }

        /// <summary>
        /// Asks before saving the header. Refresh repaints the form where the message box was
        /// before the save starts, and the wait cursor is shown only while FileSave runs.
        /// </summary>
        private void ShouldSaveIMG( ClassImgData data )
        {
            if (MessageBox.Show(this, "Do you want to save the changes?", "The image header file data has changed", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                Refresh();
                UseWaitCursor = true;
                ClassForms.formImgHeaderEditor.FileSave(data);
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// The image count is checked before the toggle, so with zero or several images the mode
        /// stays as it was. Turning polygon mode on throws away earlier clicked points, so a new
        /// polygon starts empty.
        /// </summary>
        private void IMG_MakePolygon(object sender, EventArgs e)
        {
            //
            // toggle the checked state
            if (ClassIMG.ImgList.Count != 1)
            {
                ReportClippingRequirements();
                return;
            }
            menuImgMakePolygon.Checked = ! menuImgMakePolygon.Checked;
            if (menuImgMakePolygon.Checked)
            {
                //
                // remove the clipping points
                ClippingPointList.Clear();
            }
        }

        private void IMG_MakeRectangle(object sender, EventArgs e)
        {
            //
            // toggle the checked state
            if (ClassIMG.ImgList.Count != 1)
            {
                ReportClippingRequirements();
                return;
            }
            // Unlike polygon mode, turning rectangle mode on keeps any points already clicked.
            menuImgMakeRectangle.Checked = !menuImgMakeRectangle.Checked;
        }

        /// <summary>
        /// Builds a clip rectangle from the two geo-references. It expects exactly two, taken as
        /// opposite corners. For example, (10,20) and (12,24) give the corners (10,20), (10,24),
        /// (12,24), (12,20) in that order. Unchecking the item does nothing more.
        /// </summary>
        private void IMG_UseClipByReferences(object sender, EventArgs e)
        {
            menuImgUseReferences.Checked = ! menuImgUseReferences.Checked;
            if (menuImgUseReferences.Checked)
            {
                if (ClassIMG.ImgList.Count != 1)
                {
                    ReportClippingRequirements();
                    return;
                }
                ClassImgData imgData = ClassIMG.ImgList[0];
                if (imgData.references.Count == 0)
                {
                    MessageBox.Show(this, "The geo-references are undefined.", "Could not use the chart geo-references");
                    return;
                }
                if (imgData.references.Count != 2)
                {
                    MessageBox.Show(this, "The geo-references are invalid.\r\n\r\n" + $"Expected [2] coordinates but found [{imgData.references.Count}].", "Could not use the chart geo-references");
                    return;
                }
                // Any earlier polygon is replaced by the four corners, not added to.
                imgData.polyList.Clear();
                double latMin = imgData.references[0].lat;
                double lonMin = imgData.references[0].lon;
                double latMax = imgData.references[1].lat;
                double lonMax = imgData.references[1].lon;
                imgData.polyList.Add(new ClassCoordinate(latMin, lonMin));
                imgData.polyList.Add(new ClassCoordinate(latMin, lonMax));
                imgData.polyList.Add(new ClassCoordinate(latMax, lonMax));
                imgData.polyList.Add(new ClassCoordinate(latMax, lonMin));
                ShouldRedraw();
                // ShouldReclip runs after ShouldRedraw so the new rectangle can be seen before the
                // user is asked about it.
                ShouldReclip();
            }
        }

        /// <summary>
        /// Pumps events, then checks every 100 ms until bRedrawing clears or bTerminate is set, so
        /// the question appears over the finished drawing. It reads ImgList[0] without a count
        /// check, so callers must already have confirmed that exactly one image is loaded.
        /// </summary>
        private void ShouldReclip()
        {
            //
            //  Wait for rectangle to be drawn and then offer a chance to fix it.
            DoPendingEvents();
            while (!bTerminate && bRedrawing)
            {
                DoPendingEvents();
                Thread.Sleep(100);   // wait for redraw to complete
            }


            ClassImgData data = ClassIMG.ImgList[0];
            if (menuImgUseReferences.Checked)
            {
                //
                //  Offer a chance to make the rectangle or polygon
                if (menuImgUseReferences.Checked)
                {
                    // References path: Yes keeps the polygon and No discards it, and both end
                    // every clip mode.
                    switch (MessageBox.Show(this, "Select:\r\n - Yes if the clipping region is acceptable.\r\n - No if you want to try to make the region.", "Varify the new clipping region", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation))
                    {
                        case DialogResult.Yes:          // accept the rectangle as a clip mask
                            menuImgUseReferences.Checked = false;
                            menuImgMakeRectangle.Checked = false;
                            menuImgMakePolygon.Checked = false;
                            break;
                        case DialogResult.No:           // try again
                            menuImgUseReferences.Checked = false;
                            menuImgMakeRectangle.Checked = false;
                            menuImgMakePolygon.Checked = false;
                            data.polyList.Clear();
                            break;
                    }
                }
            }
            else
            {
                // Cancel ends the modes and discards the polygon. Yes ends the modes and keeps it.
                // No keeps the modes and clears the polygon so another region can be drawn.
                switch (MessageBox.Show(this, "Select:\r\n - Cancel if you want to quit with no clipping.\r\n - Yes if the clipping region is acceptable.\r\n - No if you want to try again.", "Varify the new clipping region", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation))
                {
                    case DialogResult.Cancel:       // quit with no clip mask
                        menuImgMakeRectangle.Checked = false;
                        menuImgMakePolygon.Checked = false;
                        data.polyList.Clear();
                        break;
                    case DialogResult.Yes:          // accept the rectangle as a clip mask
                        menuImgMakeRectangle.Checked = false;
                        menuImgMakePolygon.Checked = false;
                        break;
                    case DialogResult.No:           // try again
                        data.polyList.Clear();
                        break;
                }
            }
            ShouldRedraw();
        }

        /// <summary>
        /// Same steps as ENC_TranparencySelected, setting the image transparency. It redraws only
        /// when at least one image is loaded.
        /// </summary>
        private void IMG_TranparencySelected(object sender, EventArgs e)
        {
            if (ImgTransparencyComboBox.SelectedItem == null) return;

            ImgTransparencyComboBox.DroppedDown = false;
            menuIMG.HideDropDown();
            Application.DoEvents();

            try
            {
                ClassDisplay.imgTransparency = (float)ImgTransparencyComboBox.SelectedItem;
                if (ClassIMG.ImgList.Count > 0)
                {
                    ShouldRedraw();
                }
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0453", "FormMarinePlotter", string.Format(".IMG_TransparencySelected ... invalid '{0}'\r\n{1}", EncTransparencyComboBox.SelectedItem, ex.Message));
            }
        }

        private void IMG_Rasterize(object sender, EventArgs e)
        {
            // The check mark is the setting. A repaint is requested only when images are loaded,
            // since otherwise nothing raster is drawn.
            menuImgRasterize.Checked = ! menuImgRasterize.Checked;
            if (ClassIMG.ImgList.Count > 0)
            {
                ShouldRedraw();
            }
        }

        #endregion
    }
}

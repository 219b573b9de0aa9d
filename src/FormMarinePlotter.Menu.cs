/*
 * Menu handlers for the plot form: one group edits MCG areas from a context menu, the other drives
 * the RNC chart menu. The MCG handlers share selection state (mcgSelectedArea, mcgSelectedNode,
 * mcgSelectedChain, mcgChainReference) and the last mouse-down and mouse-up plot points.
 * MCG_AreaDropDownOpening must run as the menu opens: it hit-tests at the mouse-down point and
 * sets which items are enabled, and the click handlers then act on that selection or leave one
 * append/insert item checked with an anchor node. The RNC handlers load KAP chart files and fit
 * the view to them. They also flip static display flags on ClassRNC and show companion windows,
 * then request a redraw or a new overlay.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        #region Region MCG.Menu

        /// <summary>
        /// Everything starts disabled through McgAreaDisable and is then re-enabled from the
        /// current selection. With no selected area, all selection state and checks are cleared and
        /// only Create and Select remain available. The append, insert and remove sub-items are not
        /// touched by McgAreaDisable; they are set only on the selected-area path below.
        /// </summary>
        void MCG_AreaDropDownOpening(object sender, CancelEventArgs e)
        {
            McgAreaDisable();

            // Set before the no-selection branch, so it depends only on whether a chain reference
            // existed when the menu opened.
            mcgAreaGoToChain.Enabled = mcgChainReference != null;

            if (mcgSelectedArea == null)
            {
                McgClearSelected();
                McgAreaClearChecks();

                mcgAreaCreate.Enabled = true;
                mcgAreaSelect.Enabled = true;

                return;
            }

            // A miss leaves any earlier mcgSelectedNode in place, so Remove node can stay enabled
            // for a node picked before.
            ClassMcgNode mcgNode = mcgSelectedArea.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);

            if (mcgNode != null)
            {
                mcgSelectedNode = mcgNode;
            }

            mcgAreaSelect.Text = "&Un-select area " + mcgSelectedArea.fid.ToString();
            mcgAreaSelect.Enabled = true;

            // Determine if the point is in a hole within the selected area
            //
            ClassMcgArea mcgHole = SelectHoleInSelectedArea(plotMouseBD.X, plotMouseBD.Y, mcgSelectedArea);

            // The hole item is enabled only for a closed area found at the point; otherwise its
            // label is reset and it keeps the disabled state McgAreaDisable gave it.
            if ((mcgHole == null) || (!mcgHole.IsClosed()))
            {
                mcgAreaPunchHole.Text = "&Punch hole";
            }
            else
            {
                mcgAreaPunchHole.Text = string.Format("&Punch hole {0} in area {1}", mcgHole.fid, mcgSelectedArea.fid);
                mcgAreaPunchHole.Enabled = true;
            }

            mcgAreaModify.Enabled = true;
            mcgAreaAppend.Enabled = true;
            mcgAreaAppendChainNode.Enabled = true;
            mcgAreaAppendNode.Enabled = true;
            mcgAreaEnd.Enabled = mcgSelectedArea.CanClose();
            mcgAreaInsert.Enabled = true;
            mcgAreaInsertChainNode.Enabled = true;
            mcgAreaInsertNode.Enabled = true;
            // The Remove parent is enabled when at least one of its two sub-items below would be.
            mcgAreaRemove.Enabled = (mcgSelectedNode != null) || (mcgSelectedChain != null);
            mcgAreaRemoveChain.Enabled = mcgSelectedChain != null;
            mcgAreaRemoveNode.Enabled = mcgSelectedNode != null;
            mcgAreaUndo.Enabled = mcgSelectedArea.CanUndo();
            mcgAreaDeleteArea.Enabled = mcgSelectedArea != null;

            // Shows the pending count in the label, e.g. three stored steps give "&Undo 3"; the
            // ampersand marks the menu access key.
            if (mcgSelectedArea.UndoCount() > 0)
            {
                mcgAreaUndo.Text = string.Format("&Undo {0}", mcgSelectedArea.UndoCount());
            }
            else
            {
                mcgAreaUndo.Text = "&Undo";
            }
        }

        /// <summary>
        /// Acts as a toggle. With an area already selected it deselects it and resets the label,
        /// checks and enabled states; otherwise it hit-tests at the mouse-down point.
        /// </summary>
        void MCG_AreaSelect(object sender, EventArgs e)
        {
            if (mcgSelectedArea != null)
            {
                mcgAreaSelect.Text = "&Select area";
                mcgAreaSelect.Checked = false;
                mcgSelectedArea = null;

                McgAreaClearChecks();
                McgAreaDisable();

                return;
            }

            ClassMcgArea mcgArea = SelectArea(plotMouseBD.X, plotMouseBD.Y);

            // Clicking where there is no area changes nothing.
            if (mcgArea == null)
            {
                return;
            }

            mcgSelectedArea = mcgArea;
            mcgAreaSelect.Text = "&Un-select area " + mcgArea.fid.ToString();
            mcgAreaSelect.Checked = true;
        }

        /// <summary>
        /// Uses the mouse-up point, unlike the hit tests that use mouse-down. Each of the editor's
        /// MCG, areas and nodes must be available, or nothing happens.
        /// </summary>
        void MCG_AreaCreate(object sender, EventArgs e)
        {
            ClassMcgData mcgData = ClassForms.formMcgEditor.GetMCG();

            if (mcgData == null)
            {
                return;
            }

            McgAreaClearChecks();

            ClassMcgFeatureAreas mcgAreas = ClassForms.formMcgEditor.GetAreas();

            if (mcgAreas == null)
            {
                return;
            }

            ClassMcgNodes mcgNodes = ClassForms.formMcgEditor.GetNodes();

            if (mcgNodes == null)
            {
                return;
            }

            // An existing node under the point becomes the first node of the new area in the
            // editor's area collection.
            ClassMcgNode mcgNode = SelectNode(plotMouseBU.X, plotMouseBU.Y);

            if (mcgNode != null)
            {
                McgAreaCreate(mcgAreas, mcgNode);
                mcgData.SetModified(true);

                return;
            }

            // No node was hit, so the area starts at the geographic position under the mouse
            // instead.
            double lat = GetLatFromY(plotMouseBU.Y);
            double lon = GetLonFromX(plotMouseBU.X);

            // A point outside the MCG boundary is ignored without a message and without marking
            // the data modified.
            if (!mcgData.Boundary.PointInPolygon(lat, lon, true))
            {
                return;
            }

            McgAreaCreate(mcgData.Areas, lat, lon);
            mcgData.SetModified(true);
        }

        void MCG_AreaModify(object sender, EventArgs e)
        {
            ClassMcgData mcgData = ClassForms.formMcgEditor.GetMCG();

            if (mcgData == null)
            {
                return;
            }

            McgAreaClearChecks();

            ClassMcgArea mcgArea = mcgSelectedArea;

            if (mcgArea == null)
            {
                return;
            }

            // The area's own mcg is passed along with the area.
            McgAreaModify(mcgArea.mcg, mcgArea, false);
            mcgData.SetModified(true);
        }

        /// <summary>
        /// Needs a selected area and one of its nodes under the mouse-down point. On either miss it
        /// returns with all append/insert items unchecked, so nothing is armed. On success it
        /// checks this item and records the node as the anchor.
        /// </summary>
        void MCG_AreaAppendChainNode(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            ClassMcgArea mcgArea = mcgSelectedArea;

            if (mcgArea == null)
            {
                return;
            }

            ClassMcgNode mcgNode = mcgArea.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);

            if (mcgNode == null)
            {
                return;
            }

            mcgAreaAppendChainNode.Checked = true;
            mcgSelectedNode = mcgNode;
        }

        /// <summary>
        /// Unlike the chain variant, this needs no anchor node and only checks the item.
        /// </summary>
        void MCG_AreaAppendNode(object sender, EventArgs e)
        {
            McgAreaClearChecks();
            mcgAreaAppendNode.Checked = true;
        }

        /// <summary>
        /// Closes the path only when CanClose allows it, but deselects the area either way. It also
        /// puts the editor's tool buttons back on buttonNone and redraws. mcgSelectedNode is left
        /// as it was.
        /// </summary>
        void MCG_AreaAppendEnd(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            ClassMcgArea mcgArea = mcgSelectedArea;

            if (mcgArea != null)
            {
                if (mcgArea.CanClose())
                {
                    mcgArea.ClosePath();
                }

                mcgSelectedArea = null;
                ClassForms.formMcgEditor.buttonNone.Checked = true;

                ShouldRedraw();
            }
        }

        /// <summary>
        /// Arms insert-from-chain mode anchored at the node of the selected area under the
        /// mouse-down point.
        /// </summary>
        void MCG_AreaInsertChainNode(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            ClassMcgArea mcgArea = mcgSelectedArea;

            if (mcgArea == null)
            {
                return;
            }

            // Same hit test as the append variants; a miss leaves every append/insert item
            // unchecked because the checks were cleared above.
            ClassMcgNode mcgNode = mcgArea.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);

            if (mcgNode == null)
            {
                return;
            }

            mcgAreaInsertChainNode.Checked = true;
            mcgSelectedNode = mcgNode;
        }

        /// <summary>
        /// Unlike MCG_AreaAppendNode, inserting needs an anchor node of the selected area under the
        /// mouse-down point.
        /// </summary>
        void MCG_AreaInsertNode(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            ClassMcgArea mcgArea = mcgSelectedArea;

            if (mcgArea == null)
            {
                return;
            }

            ClassMcgNode mcgNode = mcgArea.SelectNode(MP, plotMouseBD.X, plotMouseBD.Y, W, H);

            if (mcgNode == null)
            {
                return;
            }

            mcgAreaInsertNode.Checked = true;
            mcgSelectedNode = mcgNode;
        }

        void MCG_AreaPunchHole(object sender, EventArgs e)
        {
            ClassMcgData mcgData = ClassForms.formMcgEditor.GetMCG();

            if (mcgData == null)
            {
                return;
            }

            McgAreaClearChecks();

            ClassMcgArea mcgAreaOuter = mcgSelectedArea;

            if (mcgAreaOuter == null)
            {
                return;
            }

            // Repeats the hole lookup at the mouse-down point; the drop-down enabled this item
            // only when that lookup found a closed area.
            ClassMcgArea mcgAreaInner = SelectHoleInSelectedArea(plotMouseBD.X, plotMouseBD.Y, mcgAreaOuter);

            if (mcgAreaInner == null)
            {
                return;
            }

            McgPunchAreaHole(mcgAreaOuter, mcgAreaInner);
            mcgData.SetModified(true);
            ShouldRedraw();
            // The outer area is deselected after the hole is punched, so the next menu opening
            // starts from no selection.
            mcgSelectedArea = null;
        }

       /// <summary>
       /// Needs both a selected area and a selected chain. The chain reference is cleared after
       /// removal so Remove chain is disabled the next time the menu opens.
       /// </summary>
       void MCG_AreaRemoveChain(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            if (mcgSelectedArea != null && mcgSelectedChain != null)
            {
                mcgSelectedArea.Remove(mcgSelectedChain);
                ShouldRedraw();
                mcgSelectedChain = null;
            }
        }

        void MCG_AreaRemoveNode(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            if (mcgSelectedArea != null && mcgSelectedNode != null)
            {
                mcgSelectedArea.Remove(mcgSelectedNode);
                ShouldRedraw();
                mcgSelectedNode = null;
            }
        }

        /// <summary>
        /// The selection is cleared only when the editor's collection reports a successful delete;
        /// on failure the area stays selected and nothing is redrawn.
        /// </summary>
        void MCG_AreaDeleteArea(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            if (mcgSelectedArea != null)
            {
                ClassMcgFeatureAreas mcgAreas = ClassForms.formMcgEditor.GetAreas();

                if (mcgAreas != null && mcgAreas.Delete(mcgSelectedArea))
                {
                    ShouldRedraw();
                    mcgSelectedArea = null;
                }
            }
        }

        /// <summary>
        /// Undo runs only when the area reports something to undo; the label count is refreshed at
        /// the next menu opening.
        /// </summary>
        void MCG_AreaUndo(object sender, EventArgs e)
        {
            McgAreaClearChecks();

            if (mcgSelectedArea != null && mcgSelectedArea.CanUndo())
            {
                mcgSelectedArea.Undo();
                ShouldRedraw();
            }
        }

        /// <summary>
        /// Each MCG handler calls this first, so afterwards at most the one item that handler
        /// checks remains checked.
        /// </summary>
        void McgAreaClearChecks()
        {
            mcgAreaAppendChainNode.Checked = false;
            mcgAreaInsertChainNode.Checked = false;
            mcgAreaAppendNode.Checked = false;
            mcgAreaInsertNode.Checked = false;
        }

        void McgAreaDisable()
        {
            mcgAreaCreate.Enabled = false;
            mcgAreaSelect.Enabled = false;
            mcgAreaPunchHole.Enabled = false;
            mcgAreaModify.Enabled = false;
            mcgAreaRemove.Enabled = false;
            mcgAreaAppend.Enabled = false;
            mcgAreaInsert.Enabled = false;
            mcgAreaEnd.Enabled = false;
            mcgAreaDeleteArea.Enabled = false;
            mcgAreaUndo.Enabled = false;
            // Resetting the label here keeps an old undo count from showing once the item is
            // disabled.
            mcgAreaUndo.Text = "&Undo";
        }

        /// <summary>
        /// Resets the two changed labels and nulls all seven selection references, including the
        /// chain reference used by Go to chain.
        /// </summary>
        void McgClearSelected()
        {
            mcgAreaPunchHole.Text = "&Punch hole";
            mcgAreaSelect.Text = "&Select area";
            mcgAreaSelect.Checked = false;

            mcgSelectedPointCopy = null;
            mcgChainReference = null;
            mcgSelectedChain = null;
            mcgSelectedPoint = null;
            mcgSelectedLine = null;
            mcgSelectedArea = null;
            mcgSelectedNode = null;
        }

        /// <summary>
        /// Recentres on the mouse-up point first, then reuses the toolbar's magnify handler with
        /// the same sender and arguments.
        /// </summary>
        void MCG_ZoomIn(object sender, EventArgs e)
        {
            double lat = GetLatFromY(plotMouseBU.Y);
            double lon = GetLonFromX(plotMouseBU.X);

            SetCenter(lat, lon, true);
            PlotToolStrip_Magnify2X(sender, e);
        }

        /// <summary>
        /// Same pattern as MCG_ZoomIn, reusing the toolbar's demagnify handler.
        /// </summary>
        void MCG_ZoomOut(object sender, EventArgs e)
        {
            double lat = GetLatFromY(plotMouseBU.Y);
            double lon = GetLonFromX(plotMouseBU.X);

            SetCenter(lat, lon, true);
            PlotToolStrip_Demagnify2X(sender, e);
        }

        void MCG_GoToChainStart(object sender, EventArgs e)
        {
            // A missing reference or an empty chain does nothing; otherwise it centres on the
            // first node.
            if ((mcgChainReference == null) || (mcgChainReference.chain.Nodes.Count == 0))
            {
                return;
            }

            ClassMcgNode node = mcgChainReference.chain.Nodes[0];

            SetCenter(node.lat, node.lon, true);
            ShouldRedraw();
        }

        void MCG_GoToChainEnd(object sender, EventArgs e)
        {
            // Needs at least two nodes; a five-node chain centres on index 4.
            if ((mcgChainReference == null) || (mcgChainReference.chain.Nodes.Count < 2))
            {
                return;
            }

            int index = mcgChainReference.chain.Nodes.Count - 1;
            ClassMcgNode node = mcgChainReference.chain.Nodes[index];

            SetCenter(node.lat, node.lon, true);
            ShouldRedraw();
        }

        #endregion Region

        #region Region RNC.Menu

        /// <summary>
        /// Enabled states come from the master catalogue and the loaded chart list. Open master
        /// catalogue needs a catalogue that exists and is not yet opened. Draw rectangles needs it
        /// opened. Palettes and Align need at least one loaded chart.
        /// </summary>
        void RNC_DropDownOpening(object sender, EventArgs e)
        {
            menuRncOpenMasterCatalogue.Enabled = ClassForms.formMarinePlotter.MasterRncChartCatalogue.Exists() && !ClassForms.formMarinePlotter.MasterRncChartCatalogue.IsOpened();

            menuRncDrawRectangles.Enabled = ClassForms.formMarinePlotter.MasterRncChartCatalogue.IsOpened();
            menuRncPalettes.Enabled = ClassRNC.RncList.Count > 0;

            menuRncAlign.Enabled = ClassRNC.RncList.Count > 0;
            // Shown as checked when either mark type is on, so it can be checked while the other
            // type is off.
            menuRncDisplayFilter.Checked = ClassRNC.bShowReferenceMarks || ClassRNC.bShowTextMarks;
            // NCI tiles are enabled only when the registry folder is non-blank and exists on disk.
            menuTilesDisplayNCI.Enabled = !string.IsNullOrWhiteSpace(ClassRegistry.GetNciTileCacheFolder()) && System.IO.Directory.Exists(ClassRegistry.GetNciTileCacheFolder());
            menuTilesDisplayNCI.Enabled = !string.IsNullOrWhiteSpace(ClassRegistry.GetNciTileCacheFolder()) && System.IO.Directory.Exists(ClassRegistry.GetNciTileCacheFolder());
            menuRncDrawSpanTwin.Checked = ClassDisplay.bDrawRncSpanTwin;
            menuRncWarnings.Checked = ClassForms.formRncWarningOptions.HasWarnings();
        }

        /// <summary>
        /// A single toggle forces both mark flags to the same value. For example, with reference
        /// marks on, text marks off and the filter false, one click turns both on.
        /// </summary>
        void RNC_DisplayFilter(object sender, EventArgs e)
        {
            bRncDisplayFilter = !bRncDisplayFilter;
            menuRncDisplayFilter.Checked = bRncDisplayFilter;
            ClassRNC.bShowReferenceMarks = bRncDisplayFilter;
            ClassRNC.bShowTextMarks = bRncDisplayFilter;

            ShouldDrawNewOverlay();
        }

        void RNC_Information(object sender, EventArgs e)
        {
            ClassForms.formRncInformation.Show();
            ClassForms.formRncInformation.Activate();

            if (ClassForms.formRncInformation.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncInformation.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Opens the file dialog in the registry's RNC root folder and processes the selected files
        /// in order. Any rejected or failing file ends the whole batch with a message. Charts
        /// loaded before it stay loaded.
        /// </summary>
        void RNC_FileOpen(object sender, EventArgs e)
        {
            string sFile;
            int index;

            // Get the chart files

            openRncFileDialog.InitialDirectory = ClassRegistry.GetRncRootFolder();

            if (openRncFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                foreach (string fullPathAndName in openRncFileDialog.FileNames)
                {
                    // The lower-cased full path only has to contain ".kap" somewhere, so
                    // upper-case KAP extensions pass.
                    if (!fullPathAndName.ToLower().Contains(".kap"))
                    {
                        MessageBox.Show(this, string.Format("ClassRNC.Open failed\r\n\r\n{0}\r\n\r\nThe file extension is not KAP.", fullPathAndName), "Could not open the RNC file");
                        ShowWait(false, "", true, true);
                        return;
                    }

                    // A chart already in the list stops the batch rather than being skipped.
                    if (ClassRNC.IsLoaded(fullPathAndName))
                    {
                        MessageBox.Show(this, fullPathAndName, "The chart is already opened.");
                        ShowWait(false, "", true, true);
                        return;
                    }

                    // Builds the display name from the text after the last backslash, minus its
                    // extension: "C:\Charts\harbor.kap" gives "harbor". A path without a backslash
                    // leaves the name empty.
                    index = fullPathAndName.LastIndexOf("\\");

                    sFile = "";

                    if (index > -1)
                    {
                        sFile = fullPathAndName.Substring(index + 1);
                        index = sFile.LastIndexOf('.');

                        if (index > -1)
                        {
                            sFile = sFile.Substring(0, index);
                        }
                    }

                    ShowWait(true, "Loading RNC" + " " + sFile, true, true);

                    try
                    {
                        // bTerminate is passed by reference, so the loader can read or change the
                        // form's flag while it works.
                        ClassRNC.OpenRNC(fullPathAndName, true, ref bTerminate);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, string.Format("ClassRNC.Open failed\r\n\r\n{0}", ex.Message), "Could not open the RNC file");

                        // The log entry is written only when the file is no longer on disk; other
                        // load failures produce just the message box.
                        if (!System.IO.File.Exists(fullPathAndName))
                        {
                            ClassErrors.Write("Error0451", "FormMarinePlotter", string.Format(".GetImageFileHeader ... Could not find the image file header:\r\n{0}", fullPathAndName));
                        }

                        ShowWait(false, "", true, true);
                        return;
                    }

                    // Each loaded file refits the view to its own boundary, so after a batch the
                    // last file determines what is shown.
                    var rectangle = ClassRNC.GetRncData(fullPathAndName).boundary;

                    plotButtonFitChart.Enabled = true;
                    
                    FitToView(rectangle);
                }

                // Sorting runs only when every file in the batch loaded.
                ClassRNC.Sort();

                ShowWait(false, "", true, true);
            }
        }

        void RNC_OpenMasterCatalogue(object sender, EventArgs e)
        {
            ClassForms.formMarinePlotter.MasterRncChartCatalogue.FileOpen("RNC");
        }

        void RNC_DrawRectanglesDropDownOpening(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Acts only when the item is checked at the time of the click, clearing drawn rectangles
        /// and requesting a fresh overlay.
        /// </summary>
        void RNC_DrawRectangles(object sender, EventArgs e)
        {
            if (menuRncDrawRectangles.Checked)
            {
                DrawRectanglesClear();
                ShouldDrawNewOverlay();
            }
        }

        /// <summary>
        /// The catalogue is handed to the catalogue form on every click. If the item is checked but
        /// its window is hidden, the window is shown again without changing any check. Otherwise
        /// the check is toggled: turning on clears old rectangles, shows the window, checks Draw
        /// rectangles and requests an overlay, while turning off only hides the window.
        /// </summary>
        void RNC_DrawRectanglesByPurpose(object sender, EventArgs e)
        {
            ClassForms.formRncCatalogue.SetCatalogue(MasterRncChartCatalogue);

            if (menuRncDrawRectanglesByPurpose.Checked && !formRncPurpose.Visible)
            {
                formRncPurpose.Show(this);
                return;
            }

            menuRncDrawRectanglesByPurpose.Checked = !menuRncDrawRectanglesByPurpose.Checked;

            if (menuRncDrawRectanglesByPurpose.Checked)
            {
                DrawRectanglesClear();
                formRncPurpose.Owner = this;
                formRncPurpose.SetTitle(ChartType.RNC);

                if (!formRncPurpose.Visible)
                {
                    formRncPurpose.Show(this);
                }

                menuRncDrawRectanglesByPurpose.Checked = true;
                menuRncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formRncPurpose.Hide();
            }
        }

        /// <summary>
        /// Same toggle pattern as the by-purpose handler, using formRncScales and its
        /// three-argument SetTitle.
        /// </summary>
        void RNC_DrawRectanglesByScale(object sender, EventArgs e)
        {
            ClassForms.formRncCatalogue.SetCatalogue(MasterRncChartCatalogue);

            if (menuRncDrawRectanglesByScale.Checked && !formRncScales.Visible)
            {
                formRncScales.Show(this);
                return;
            }

            menuRncDrawRectanglesByScale.Checked = !menuRncDrawRectanglesByScale.Checked;

            if (menuRncDrawRectanglesByScale.Checked)
            {
                DrawRectanglesClear();
                formRncScales.SetTitle(this, ChartType.RNC, null);

                if (!formRncScales.Visible)
                {
                    formRncScales.Show(this);
                }

                menuRncDrawRectanglesByScale.Checked = true;
                menuRncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formRncScales.Hide();
            }
        }

        /// <summary>
        /// Same toggle pattern as the by-purpose handler, using formRncAreas.
        /// </summary>
        void RNC_DrawRectanglesByArea(object sender, EventArgs e)
        {
            ClassForms.formRncCatalogue.SetCatalogue(MasterRncChartCatalogue);

            if (menuRncDrawRectanglesByArea.Checked && !formRncAreas.Visible)
            {
                formRncAreas.Show(this);
                return;
            }

            menuRncDrawRectanglesByArea.Checked = !menuRncDrawRectanglesByArea.Checked;

            if (menuRncDrawRectanglesByArea.Checked)
            {
                DrawRectanglesClear();
                formRncAreas.SetTitle(this, ChartType.RNC, null);

                if (!formRncAreas.Visible)
                {
                    formRncAreas.Show(this);
                }

                menuRncDrawRectanglesByArea.Checked = true;
                menuRncDrawRectangles.Checked = true;
                ShouldDrawNewOverlay();
            }
            else
            {
                formRncAreas.Hide();
            }
        }

        /// <summary>
        /// Clears the drawn rectangles and requests an overlay but leaves every menu check and
        /// companion window as they are.
        /// </summary>
        void RNC_DrawRectanglesStop(object sender, EventArgs e)
        {
            DrawRectanglesClear();
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Brings the catalogue window forward, restoring it when it is minimized.
        /// </summary>
        void RNC_Catalogue(object sender, EventArgs e)
        {
            ClassForms.formRncCatalogue.Activate();
            ClassForms.formRncCatalogue.Show();

            if (ClassForms.formRncCatalogue.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncCatalogue.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Closes the combo list and the RNC menu, and lets pending messages run, before the chart
        /// redraw starts.
        /// </summary>
        void RNC_TranparencySelected(object sender, EventArgs e)
        {
            if (RncTransparencyComboBox.SelectedItem == null)
            {
                return;
            }

            RncTransparencyComboBox.DroppedDown = false;
            menuRNC.HideDropDown();
            Application.DoEvents();

            try
            {
                // The selected item is unboxed as float; an item of any other type throws, and the
                // exception is written to the error log.
                ClassDisplay.rncTransparency = (float)RncTransparencyComboBox.SelectedItem;

                // The new transparency is stored even with no charts loaded; only the redraw is
                // skipped.
                if (ClassRNC.RncList.Count <= 0)
                {
                    return;
                }

                ShouldRedraw();
            }
            catch (Exception ex)
            {
                ClassErrors.Write("Error0452", "FormMarinePlotter", string.Format(".RNC_TransparencySelected ... invalid '{0}'\r\n{1}", RncTransparencyComboBox.SelectedItem, ex.Message));
            }
        }

        /// <summary>
        /// Brings the two check marks in line with the static flags each time the submenu opens.
        /// </summary>
        void RNC_ShowDropDownOpening(object sender, EventArgs e)
        {
            rncDisplayReference.Checked = ClassRNC.bShowReferenceMarks;
            rncDisplayText.Checked = ClassRNC.bShowTextMarks;
        }

        void RNC_Palettes(object sender, EventArgs e)
        {
            ClassForms.formRncPalettes.Activate();
            ClassForms.formRncPalettes.Show();

            if (ClassForms.formRncPalettes.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncPalettes.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Flips reference marks, but the filter flag can only be raised here. Turning marks off
        /// leaves bRncDisplayFilter true, so the next Display filter click clears both mark types.
        /// </summary>
        void RNC_ReferenceMarks(object sender, EventArgs e)
        {
            ClassRNC.bShowReferenceMarks = !ClassRNC.bShowReferenceMarks;
            bRncDisplayFilter |= ClassRNC.bShowReferenceMarks;
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Same as the reference-mark handler, for text marks.
        /// </summary>
        void RNC_TextMarks(object sender, EventArgs e)
        {
            ClassRNC.bShowTextMarks = !ClassRNC.bShowTextMarks;
            bRncDisplayFilter |= ClassRNC.bShowTextMarks;
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Shows and activates the align window, restoring it when it is minimized.
        /// </summary>
        void RNC_Align(object sender, EventArgs e)
        {
            ClassForms.formRncAlign.Show();
            ClassForms.formRncAlign.Activate();

            if (ClassForms.formRncAlign.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncAlign.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Same show, activate and restore pattern for the warning options window.
        /// </summary>
        void RNC_Warnings(object sender, EventArgs e)
        {
            ClassForms.formRncWarningOptions.Activate();
            ClassForms.formRncWarningOptions.Show();

            if (ClassForms.formRncWarningOptions.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncWarningOptions.WindowState = FormWindowState.Normal;
            }
        }

        /// <summary>
        /// Same show, activate and restore pattern for the update-method window.
        /// </summary>
        void RNC_UpdateMethodXML(object sender, EventArgs e)
        {
            ClassForms.formRncUpdateMethodXML.Show();
            ClassForms.formRncUpdateMethodXML.Activate();

            if (ClassForms.formRncUpdateMethodXML.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formRncUpdateMethodXML.WindowState = FormWindowState.Normal;
            }
        }

        #endregion Region
    }
}

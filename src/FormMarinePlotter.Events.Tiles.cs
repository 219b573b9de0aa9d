/*
 * Menu and dialog handlers for the basic map tiles and for the coastline segments file. The tile
 * handlers keep menu items, the automatic-download button and formSettings in step with the static
 * ClassTiles and ClassDisplay state, then ask for a redraw or a new overlay. The coastline
 * handlers act on the state held in ClassCoastline and keep the path of the open file in
 * formSettings.CoastlineSegmentsFile. Any action that would discard coastline data first calls
 * ShouldSaveCoastlineSegmentsFile, so the user can save unsaved changes before they are lost.
 */
using MarinePlotter.Properties;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    partial class FormMarinePlotter
    {
        // Displays tiles.
        private void Tiles_DropDownOpening(object sender, EventArgs e)
        {
            // The NCI display entry depends only on the registry naming an NCI cache folder; the
            // folder itself is not checked here.
            menuTilesDisplayNCI.Enabled = !string.IsNullOrWhiteSpace(ClassRegistry.GetNciTileCacheFolder());
            // Tiles_BasicDropDownOpening sets whether the basic entry is enabled. A source that
            // cannot be shown is also unchecked, so it does not stay marked as on.
            if (!menuTilesDisplayBasic.Enabled)
            {
                menuTilesDisplayBasic.Checked = false;
            }
            if (!menuTilesDisplayNCI.Enabled)
            {
                menuTilesDisplayNCI.Checked = false;
            }
            // Automatic download follows the basic source. When that source is unavailable, the
            // button is unchecked and basic drawing is turned off directly in the settings.
            plotButtonDownloadTilesAutomatically.Enabled = menuTilesDisplayBasic.Enabled;
            TileDownloadEnable();
            if (!menuTilesDisplayBasic.Enabled)
            {
                plotButtonDownloadTilesAutomatically.Checked = false;
                formSettings.BDrawTiles = false;
            }
        }
        private void Tiles_BasicSelectChanged(object sender, EventArgs e)
        {
            NcoShouldSave(false);
            ShouldRedraw();
        }
        private void Tiles_Display(object sender, EventArgs e)
        {
            // Each click toggles the check mark, and DisplayTiles then applies the new state.
            menuTilesDisplayBasic.Checked = !menuTilesDisplayBasic.Checked;
            DisplayTiles(menuTilesDisplayBasic.Checked);
        }
        private void DisplayTiles(bool displayTiles)
        {
            // The choice is stored in the settings first, so the scale check, the attribution and
            // the redraw that follow all see it.
            formSettings.BDrawTiles = displayTiles;
            ShouldTerminate(false);
            CheckTileScale(false);
            ShowAttribution(true);
            ClassForms.formAttributionLinks.UpdateAttributions();
            // Turning the basic tiles off flags them for clearing. It also turns automatic
            // download off in the static flag, in both menu items and in the button image, so that
            // all four agree.
            if (!displayTiles)
            {
                bClearTilesBasic = true;
                ClassTiles.bAutomaticDownload = false;
                tileDownloadAutomatically.Checked = false;
                menuTileDownloadAutomatically.Checked = false;
                plotButtonDownloadTilesAutomatically.Image = bitmapImageDTAOff;
            }
            ShouldRedraw();
            // Refresh repaints the form at once, rather than waiting for the pending redraw.
            Refresh();
        }
        private void Tiles_TileCacheManager(object sender, EventArgs e)
        {
            // Activate, then Show, then restore from minimized brings the single shared window to
            // the front, whatever state it was left in.
            ClassForms.formTileCacheManager.Activate();
            ClassForms.formTileCacheManager.Show();
            if (ClassForms.formTileCacheManager.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formTileCacheManager.WindowState = FormWindowState.Normal;
            }
        }
        private void Tiles_TranparencySelected(object sender, EventArgs e)
        {
            // The list is closed first so it does not stay open while the plot redraws.
            menuBasicTileTransparency.DroppedDown = false;
            float value = GetTileTransparency();
            // Nothing happens if the same transparency is picked again. Otherwise the settings
            // keep the list index and ClassDisplay keeps the float value that is used for drawing.
            if(ClassDisplay.tileTransparency != value)
            {
                formSettings.TileTransparency = menuBasicTileTransparency.SelectedIndex;
                ClassDisplay.tileTransparency = value;
                ShouldRedraw();
            }
        }
        private void Tiles_ScanAllTiles(object sender, EventArgs e)
        {
            ClassForms.formTileCacheScanner.Activate();
            ClassForms.formTileCacheScanner.Show();
            if (ClassForms.formTileCacheScanner.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formTileCacheScanner.WindowState = FormWindowState.Normal;
            }
        }
        private void Tiles_UnselectAll(object sender, EventArgs e)
        {
            // Both the individually selected tiles and the T1/T2 range are cleared, so no partial
            // range remains.
            ClassTiles.SelectedTileLocationsClear();
            ClassTiles.ClearTileRange();
            ShouldDrawNewOverlay();
        }
        private void Tiles_DrawLocations(object sender, EventArgs e)
        {
            // The two menu items mirror one shared state, and the second one copies the first
            // after the toggle.
            menuTilesDrawLocationsEnabled.Checked = !menuTilesDrawLocationsEnabled.Checked;
            menuTilesDrawLocations.Checked = menuTilesDrawLocationsEnabled.Checked;
            ShouldTerminate(false);
            ShouldDrawNewOverlay();
            CheckTileScale(false);
        }
        private void Tiles_DrawLocationColor(object sender, EventArgs e)
        {
            // If the colour dialog is cancelled, the current matrix colour is kept and nothing is
            // redrawn.
            if (tileMatrixColorDialog.ShowDialog(this) == DialogResult.OK)
            {
                formSettings.TileMatrixColor = tileMatrixColorDialog.Color;
                ShouldDrawNewOverlay();
            }
        }
        private void Tiles_GoToLocation(object sender, EventArgs e)
        {
            using var formXYZ = new FormTileLocationZXY();
            if (formXYZ.ShowDialog(this) == DialogResult.OK)
            {
                // GetLocation returns false for an undefined or invalid entry, and only an error
                // box is shown.
                if (formXYZ.GetLocation(out int tileZoom, out int tileX, out int tileY))
                {
                    // The current view is pushed before the centre and scale change.
                    PushCurrentView();
                    // Adding 0.5 to each tile index targets the tile centre rather than its
                    // corner. For example, x=3, y=5 becomes 3.5, 5.5, the middle of that tile at
                    // zoom tileZoom.
                    ClassCoordinate latlong = ClassTiles.TileToWorldPos(tileX + 0.5, tileY + 0.5, tileZoom);
                    // The tile zoom level is used directly as the plot scale, so the chosen tile
                    // fills the view at its own level.
                    SetPlotScale(tileZoom, false);
                    SetCenter(latlong.lat, latlong.lon, true);
                    ShouldRedraw();
                }
                else
                {
                    _ = MessageBox.Show(this, "The tile location is undefined or invalid.",
                        "Could not go to the tile location.", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
        }

        private void Tiles_BasicDropDownOpening(object sender, EventArgs e)
        {
            string folder;
            // The basic display can only be chosen when the tile folder resolved for "GoogleMaps"
            // exists on disk.
            folder = ClassTiles.GetTileFolder("GoogleMaps");
            menuTilesDisplayBasic.Enabled = Directory.Exists(folder);
        }
        private void Tiles_ShowTilesNotFoundBasic(object sender, EventArgs e)
        {
            // The three "not found" toggles each copy their check mark into the matching
            // ClassTiles flag that drawing reads.
            showTileNotFoundBasic.Checked = !showTileNotFoundBasic.Checked;
            ClassTiles.bShowTileNotFoundBasic = showTileNotFoundBasic.Checked;
            ShouldRedraw();
        }
        private void Tiles_ShowTilesNotFoundNCI(object sender, EventArgs e)
        {
            showTileNotFoundNCI.Checked = !showTileNotFoundNCI.Checked;
            ClassTiles.bShowTileNotFoundNCI = showTileNotFoundNCI.Checked;
            ShouldRedraw();
        }
        private void Tiles_ShowTilesNotFoundNCV(object sender, EventArgs e)
        {
            showTileNotFoundNCV.Checked = !showTileNotFoundNCV.Checked;
            ClassTiles.bShowTileNotFoundNCV = showTileNotFoundNCV.Checked;
            ShouldRedraw();
        }

        // Manages the coastline segments.
        private void Tiles_SegmentsDropDownOpening(object sender, EventArgs e)
        {
            // The menu reflects ClassCoastline on each opening. Save is offered only when the data
            // is modified, and Close only when coastline data exists.
            viewSegmentsFile.Checked = ClassCoastline.Exists;
            tileCoastlineFileSave.Enabled = ClassCoastline.Modified;
            tileCoastlineFileClose.Enabled = ClassCoastline.Exists;
        }
        private void Tiles_CoastlineFileNew(object sender, EventArgs e)
        {
            // The save prompt runs before ClassCoastline.New, so unsaved changes can still be
            // written. Add mode is switched on so the new file can be edited straight away.
            Refresh();
            ClearMouseModal();
            tileCoastlineSegmentRemove.Checked = false;
            tileCoastlineSegmentAdd.Checked = true;
            ShouldSaveCoastlineSegmentsFile();
            formSettings.CoastlineSegmentsFile = "";
            ClassCoastline.New();
            ShouldRedraw();
        }
        private void Tiles_CoastlineFileOpen(object sender, EventArgs e)
        {
            Refresh();
            ClearMouseModal();
            ShouldSaveCoastlineSegmentsFile();
            // Close stays disabled unless the open succeeds. Tiles_SegmentsDropDownOpening
            // recomputes it the next time the menu opens.
            tileCoastlineFileClose.Enabled = false;
            string initialDirectory = openCoastlineSegementsFileDialog.InitialDirectory;
            // The starting folder is resolved only once. After that, the dialog keeps its
            // InitialDirectory and this block is skipped.
            if (string.IsNullOrWhiteSpace(initialDirectory))
            {
                initialDirectory = ClassRegistry.GetMarinePlotterDataFolder();
                if (string.IsNullOrWhiteSpace(initialDirectory))
                {
                    _ = MessageBox.Show(this, "An unexpected error occurred.\r\n\r\nThe 'MarinePlotterData' (document) folder is undefined.",
                        "Could not open the coastline segments file");
                    ClassErrors.Write("Error0377", "FormMarinePlotter", ".Tiles_CoastlineFileOpen: The 'MarinePlotterData' folder is undefined.");
                    return;
                }
                if (!Directory.Exists(initialDirectory))
                {
                    _ = MessageBox.Show(this, "An unexpected error occurred.\r\n\r\nCould not find the folder:\r\n\r\n" +
                        initialDirectory, "Could not open the coastline segments file");
                    ClassErrors.Write("Error0378", "FormMarinePlotter", ".Tiles_CoastlineFileOpen: Could not find the folder: " +
                        initialDirectory);
                    return;
                }
                // The coastlineSegmentsFile subfolder name is appended as is. The subfolder is
                // created if it is missing, and any failure stops the open.
                initialDirectory += coastlineSegmentsFile;
                if (Directory.Exists(initialDirectory))
                {
                    openCoastlineSegementsFileDialog.InitialDirectory = initialDirectory;
                }
                else
                {
                    try
                    {
                        _ = Directory.CreateDirectory(initialDirectory);
                        openCoastlineSegementsFileDialog.InitialDirectory = initialDirectory;
                    }
                    catch (Exception exc)
                    {
                        _ = MessageBox.Show(this, exc.Message + "\r\n\r\nCould not create the folder:\r\n\r\n" +
                            initialDirectory, "Could not open the coastline segments file");
                        return;
                    }
                }
            }
            // Putting the pattern in the file name box makes the dialog list only .csf files.
            openCoastlineSegementsFileDialog.FileName = "*.csf";
            if (openCoastlineSegementsFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }

            try
            {
                // If Open returns false, nothing changes. If it throws, the exception message is
                // shown and the previous settings path is kept.
                if (ClassCoastline.Open(openCoastlineSegementsFileDialog.FileName))
                {
                    formSettings.CoastlineSegmentsFile = openCoastlineSegementsFileDialog.FileName;
                    tileCoastlineFileClose.Enabled = true;
                    ShouldRedraw();
                }
            }
            catch (Exception exc)
            {
                _ = MessageBox.Show(this, exc.Message, "Could not open the coastline segments file");
            }
        }
        private void Tiles_CoastlineFileSave(object sender, EventArgs e)
        {
            Refresh();

            // A file that has never been saved has no path, so Save falls through to Save As and
            // returns.
            if (string.IsNullOrWhiteSpace(ClassCoastline.FilePath))
            {
                Tiles_CoastlineFileSaveAs(sender, e);
                return;
            }
            ClassCoastline.Save();
        }
        private void Tiles_CoastlineFileSaveAs(object sender, EventArgs e)
        {
            Refresh();
            // The default folder is used only if it already exists. Save As never creates it,
            // unlike Open.
            if (string.IsNullOrWhiteSpace(saveCoastlineSegmentsFileDialog.InitialDirectory))
            {
                string folder = ClassRegistry.GetMarinePlotterDataFolder() + coastlineSegmentsFile;
                if (!string.IsNullOrWhiteSpace(ClassRegistry.GetMarinePlotterDataFolder()) && Directory.Exists(folder))
                {
                    saveCoastlineSegmentsFileDialog.InitialDirectory = folder;
                }
            }
            try
            {
                // Because && short-circuits, a cancelled dialog skips ClassCoastline.Save. A false
                // result from Save leaves the stored paths unchanged.
                if ((saveCoastlineSegmentsFileDialog.ShowDialog(this) == DialogResult.OK) &&
                    ClassCoastline.Save(saveCoastlineSegmentsFileDialog.FileName))
                {
                    string filePath = saveCoastlineSegmentsFileDialog.FileName;
                    // After a save, the open dialog's file name and the settings path both point
                    // at the saved file.
                    openCoastlineSegementsFileDialog.FileName = filePath;
                    formSettings.CoastlineSegmentsFile = filePath;
                }
            }
            catch (Exception exc)
            {
                _ = MessageBox.Show(this, exc.Message, "Could not save the coastline segments file");
            }
        }
        private void Tiles_CoastlineFileClose(object sender, EventArgs e)
        {
            Refresh();
            ShouldSaveCoastlineSegmentsFile();
            // Add and remove are disabled as well as unchecked, because they have no file to act
            // on after the close.
            tileCoastlineSegmentRemove.Enabled = false;
            tileCoastlineSegmentRemove.Checked = false;
            tileCoastlineSegmentAdd.Enabled = false;
            tileCoastlineSegmentAdd.Checked = false;
            formSettings.CoastlineSegmentsFile = "";
            ClassCoastline.Close();
            ShouldRedraw();
        }
        private void Tiles_CoastlineFileDelete(object sender, EventArgs e)
        {
            Refresh();
            ClearMouseModal();
            // The current file is closed first, after a save prompt, so the file being deleted
            // may be the open one.
            ShouldSaveCoastlineSegmentsFile();
            ClassCoastline.Close();
            if (openCoastlineSegementsFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                // Each selected file is confirmed separately. Yes deletes it, No falls through the
                // switch and skips it, and Cancel ends the loop. A failed delete only shows its
                // message, and the loop moves on to the next file.
                foreach (string filePath in openCoastlineSegementsFileDialog.FileNames)
                {
                    switch (MessageBox.Show(this, string.Format("{0}\r\n\r\n", filePath) + "Cancel, to stop deleting the files." +
                        "\r\nYes, to delete the file.\r\nNo, to skip the file.", "Delete a coastline segments file", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning))
                    {
                        case DialogResult.Cancel:
                            return;
                        case DialogResult.Yes:
                            try
                            {
                                ClassCoastline.Delete(filePath);
                            }
                            catch (Exception exc)
                            {
                                _ = MessageBox.Show(this, exc.Message, "Could not delete the file");
                            }
                            break;
                    }
                }
            }
        }
        private void Tiles_SegmentDropDownOpening(object sender, EventArgs e)
        {
            Refresh();
            // Adding needs coastline data to exist. Removing and clearing also need at least one
            // coordinate.
            tileCoastlineSegmentAdd.Enabled = ClassCoastline.Exists;
            bool enable = ClassCoastline.Coordinates.Count > 0;
            tileCoastlineSegmentRemove.Enabled = enable;
            tileCoastlineSegmentClear.Enabled = enable;
        }
        private void Tiles_CoastlineSegmentAdd(object sender, EventArgs e)
        {
            Refresh();
            ClearMouseModal();
            // Add and remove are mutually exclusive modes: toggling one always unchecks the other.
            tileCoastlineSegmentAdd.Checked = !tileCoastlineSegmentAdd.Checked;
            tileCoastlineSegmentRemove.Checked = false;
        }
        private void Tiles_CoastlineSegmentRemove(object sender, EventArgs e)
        {
            Refresh();
            ClearMouseModal();
            tileCoastlineSegmentRemove.Checked = !tileCoastlineSegmentRemove.Checked;
            tileCoastlineSegmentAdd.Checked = false;
        }
        private void Tiles_CoastlineSegmentClear(object sender, EventArgs e)
        {
            Refresh();
            ClearMouseModal();
            tileCoastlineSegmentRemove.Checked = false;
            tileCoastlineSegmentAdd.Checked = false;
            ClassCoastline.Clear();
            ShouldRedraw();
        }
        private void ShouldSaveCoastlineSegmentsFile()
        {
            if (ClassCoastline.Modified)
            {
                // Modified is cleared when No is chosen, so the changes are dropped and the
                // prompt does not come back.
                if(MessageBox.Show(this, "Do you want to save the changes?", "The coastline segments file data has changed",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    ClassCoastline.Modified = false;
                    return;
                }
                // When Yes is chosen, the save goes through Tiles_CoastlineFileSave, which opens
                // Save As if the file has no path yet.
                Tiles_CoastlineFileSave(null, null);
            }
        }
    }
}

/*
 * Handlers for the NCV tile cache: display toggle, cache folder and window, transparency, and a
 * tile-selection context menu. The selection follows the same T1/T2 rules as the NCI handlers and
 * uses the same static ClassTiles state. The level check, selection updates, zoom-in and selector
 * shutdown all go through formNciTileCache and its numericLevel. The dropdown handler also shows
 * the last folder name of the NCV cache path.
 */
using MarinePlotter.Properties;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    partial class FormMarinePlotter
    {
        // NCV tile cache.
        private void Tiles_NcvDropDownOpening(object sender, EventArgs e)
        {
            // Edit is available only while NCV tiles are displayed, and it is unchecked otherwise.
            menuNcvEdit.Enabled = menuTilesDisplayNCV.Checked;
            if (!menuNcvEdit.Enabled)
            {
                menuNcvEdit.Checked = false;
            }
            string tileCacheSource = ClassRegistry.GetNcvTileCacheFolder();
            // Display needs the NCV tile folder, which may have been chosen since the start.
            menuTilesDisplayNCV.Enabled = !string.IsNullOrWhiteSpace(tileCacheSource) && Directory.Exists(tileCacheSource);
            // Only the last folder name of the NCV cache path is shown; a path with no separator
            // leaves the text box unchanged.
            int index = tileCacheSource.LastIndexOf(Path.DirectorySeparatorChar);
            if (index > -1)
            {
                // For example, a cache path ending in "...\Charts\NCV" shows just "NCV".
                tileCacheSource = tileCacheSource.Substring(index + 1);
                textBoxNcvTilesToView.Text = tileCacheSource;
            }
        }
        private void NCV_TileFolderRoot(object sender, EventArgs e)
        {
            // Pending NCO changes are offered for saving before the folder selection opens.
            NcoShouldSave(false);
            ClassForms.formNcvTileCache.SelectTileCacheFolder();
        }
        private void NCV_TileDisplay(object sender, EventArgs e)
        {
            menuTilesDisplayNCV.Checked = !menuTilesDisplayNCV.Checked;
            formSettings.BDrawNcvTiles = menuTilesDisplayNCV.Checked;
            ShouldTerminate(false);
            CheckTileScale(false);
            // Turning NCV off flags its tiles for clearing and empties the NCV draw dictionary.
            // Unlike the NCI toggle, attribution and automatic download are not updated here.
            if (!menuTilesDisplayNCV.Checked)
            {
                bClearTilesNCV = true;
                ClassTiles.TileDrawDictionaryClearNCV();
            }
            ShouldRedraw();
            Refresh();
        }
        private void NCV_TileCache(object sender, EventArgs e)
        {
            ClassForms.formNcvTileCache.Activate();
            ClassForms.formNcvTileCache.Show();
            if (ClassForms.formNcvTileCache.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formNcvTileCache.WindowState = FormWindowState.Normal;
            }
        }
        private void NCV_TileTransparencyChanged(object sender, EventArgs e)
        {
            menuNcvTileTransparency.DroppedDown = false;
            // A redraw happens only when the value changes. The settings keep the list index and
            // ClassDisplay keeps the float.
            float value = GetNcvTileTransparency();
            if (ClassDisplay.ncvTileTransparency != value)
            {
                formSettings.NcvTileTransparency = menuNcvTileTransparency.SelectedIndex;
                ClassDisplay.ncvTileTransparency = value;
                ShouldRedraw();
            }
        }

        // Select tile location and tile range selector.
        private void NCV_TilesSelectOpening(object sender, CancelEventArgs e)
        {
            // As for NCI, with range selection off, T1, T2 and tileRangeZ are reset.
            bool enableRangeMenu = ncvMenuEnableRangeSelect.Checked;
            // Edit and list act on a single tile, so they need exactly one selected location.
            ncvMenuTileEdit.Enabled = (ClassTiles.SelectedTileLocations.Count == 1);
            ncvMenuTileList.Enabled = (ClassTiles.SelectedTileLocations.Count == 1);
            ncvMenuSelectT1.Enabled = enableRangeMenu;
            ncvMenuSelectT2.Enabled = enableRangeMenu;
            if (enableRangeMenu)
            {
                ncvMenuSelectT1.Checked = ClassTiles.tileRangePosition1 != null;
                ncvMenuSelectT2.Checked = ClassTiles.tileRangePosition2 != null;
            }
            else
            {
                ClassTiles.tileRangeZ = -1;
                ClassTiles.tileRangePosition1 = null;
                ClassTiles.tileRangePosition2 = null;
                ncvMenuSelectT1.Checked = false;
                ncvMenuSelectT2.Checked = false;
            }

            bool enableRange = enableRangeMenu && ncvMenuSelectT1.Checked && ncvMenuSelectT2.Checked;
            // The count appears in the text, for example "Select range [2]".
            ncvMenuSelectRange.Text = ClassTiles.SelectedTileLocations.Count > 0
                ? string.Format("Select range [{0}]", ClassTiles.SelectedTileLocations.Count)
                : "Select &range";
            // Selecting a range needs T1 and T2 set and at least two selected locations.
            // Unselecting needs T1 and T2 and at least one location.
            ncvMenuSelectRange.Enabled = enableRange && ClassTiles.SelectedTileLocations.Count >= 2;
            ncvMenuUnselectRange.Enabled = enableRange && ClassTiles.SelectedTileLocations.Count > 0;
            ncvMenuUnselectAllTiles.Enabled = ClassTiles.SelectedTileLocations.Count > 0;
        }
        private void NCV_TilesEnableRangeSelect(object sender, EventArgs e)
        {
            ncvMenuEnableRangeSelect.Checked = !ncvMenuEnableRangeSelect.Checked;
        }
        private void NCV_TilesDisableSelector(object sender, EventArgs e)
        {
            // Unlike the NCI version, any mouse mode is cleared as well before the overlay is
            // rebuilt.
            ClassForms.formNciTileCache.DisableSelectTileLocations();
            plot.ContextMenuStrip = contextMenuStrip;
            ClearMouseModal();
            ShouldDrawNewOverlay();
        }
        private void NCV_TilesMoveToCenter(object sender, EventArgs e)
        {
            double lat = MP.GetLatFromY(plotMouseBU.Y, H);
            double lon = MP.GetLonFromX(plotMouseBU.X, W);
            SetCenter(lat, lon, true);
            ShouldRedraw();
        }
        private void NCV_TilesZoomInPoint(object sender, EventArgs e)
        {
            double lat = MP.GetLatFromY(plotMouseBU.Y, H);
            double lon = MP.GetLonFromX(plotMouseBU.X, W);
            // The view moves only when the NCI cache form accepts the selection. The plot scale
            // then becomes that form's level.
            if (ClassForms.formNciTileCache.SelectTileLocations())
            {
                SetCenter(lat, lon, true);
                SetPlotScale((float)ClassForms.formNciTileCache.numericLevel.Value, true);
            }
        }
        private void NCV_TilesSelectT1(object sender, EventArgs e)
        {
            if (!NcvCheckTileRangeSelectScale())
            {
                return;
            }
            // The zoom is the plot scale truncated, the same as for NCI.
            int z = (int)MP.GetScale();
            double lat = MP.GetLatFromY(plotMouseBD.Y, H);
            double lon = MP.GetLonFromX(plotMouseBD.X, W);
            // Points outside longitude -180 to 180, or outside the world rectangle vertically, are
            // rejected. The bottom edge counts as outside.
            if ((lon < -180) || (lon > 180) || (plotMouseBD.Y < WorldRectangle.Top) || (plotMouseBD.Y >= WorldRectangle.Bottom))
            {
                CannotSelectTileLocation();
                return;
            }
            ClassTilePosition tp1 = ClassTiles.WorldToTilePos(lat, lon, z, false);
            ClassTiles.tileRangePosition1 = tp1;
            // As with NCI, only T1 stores tileRangeZ. T2 relies on the scale check to match it.
            ClassTiles.tileRangeZ = z;
            _ = ClassTiles.SelectedTileLocationsAdd(tp1, z);
            ShouldDrawNewOverlay();
        }
        private void NCV_TilesSelectT2(object sender, EventArgs e)
        {
            if (!NcvCheckTileRangeSelectScale())
            {
                return;
            }
            int z = (int)MP.GetScale();
            double lat = MP.GetLatFromY(plotMouseBD.Y, H);
            double lon = MP.GetLonFromX(plotMouseBD.X, W);
            if ((lon < -180) || (lon > 180) || (plotMouseBD.Y < WorldRectangle.Top) || (plotMouseBD.Y >= WorldRectangle.Bottom))
            {
                CannotSelectTileLocation();
                return;
            }
            ClassTilePosition tp2 = ClassTiles.WorldToTilePos(lat, lon, z, false);
            ClassTiles.tileRangePosition2 = tp2;
            _ = ClassTiles.SelectedTileLocationsAdd(tp2, z);
            ShouldDrawNewOverlay();
        }
        private bool NcvCheckTileRangeSelectScale()
        {
            // The check compares truncated values against the NCI cache form's level, so a scale
            // of 9.4 passes for level 9.
            if ((int)MP.GetScale() != (int)ClassForms.formNciTileCache.numericLevel.Value)
            {
                _ = MessageBox.Show(this, "Invalid plot scale.\r\n\r\n" +
                    "When selecting a tile range, the plot scale for location T1 and T2 must match the minimum scale " +
                    string.Format("[{0}] in the NCI Tile Cache form.", (int)ClassForms.formNciTileCache.numericLevel.Value),
                    "Could not set range tile location");
                return false;
            }
            return true;
        }
        private void NCV_TilesSelectRange(object sender, EventArgs e)
        {
            // Pending events are processed first. The range is skipped without a message if T1 or
            // T2 is missing, or if the level no longer matches tileRangeZ.
            DoPendingEvents();
            if (ClassTiles.tileRangePosition1 == null || ClassTiles.tileRangePosition2 == null)
            {
                return;
            }
            if (ClassTiles.tileRangeZ != (int)ClassForms.formNciTileCache.numericLevel.Value)
            {
                return;
            }
            // The wait display is hidden on both paths. Only a failed selection shows a warning.
            ShowWait(true, "Selecting T1 to T2 tile locations, please wait.", true, true);
            if (ClassTiles.SelectTileRange(false))
            {
                ShowWait(false, "", true, true);
                ShouldTerminate(false);
                ClassForms.formNciTileCache.UpdateSelections();
                ShouldDrawNewOverlay();
            }
            else
            {
                ShowWait(false, "", true, true);
                _ = MessageBox.Show(this, "Invalid T1 to T2 range.", "Could not set tile range", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
        private void NCV_TilesUnselectRange(object sender, EventArgs e)
        {
            // Called with true, SelectTileRange unselects the range. The NCI cache form's
            // selection display is then updated.
            _ = ClassTiles.SelectTileRange(true);
            ClassForms.formNciTileCache.UpdateSelections();
            ShouldDrawNewOverlay();
        }
    }
}

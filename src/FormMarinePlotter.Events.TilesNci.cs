/*
 * Handlers for the NCI tile cache: display toggle, source selector and cache windows,
 * transparency, the tile-selection context menu and the tile edit modes. Range selection is shared
 * through static ClassTiles state: T1 and T2 positions, the zoom tileRangeZ and the
 * SelectedTileLocations list. The intended order is to enable range select, then set T1 and T2
 * while the plot scale equals the level in the NCI cache form, then choose Select range. Turning
 * range select off resets T1, T2 and the zoom, so a partial range is dropped.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace MarinePlotter
{
    partial class FormMarinePlotter
    {
        // NCI tile cache.
        private void Tiles_NciDropDownOpening(object sender, EventArgs e)
        {
            // Select-and-edit is available only while NCI tiles are shown and the NCI cache window
            // is hidden. Otherwise it is also unchecked.
            menuNciSelectAndEditTile.Enabled = menuTilesDisplayNCI.Checked && !ClassForms.formNciTileCache.Visible;

            if (!menuTilesDisplayNCI.Checked || ClassForms.formNciTileCache.Visible)
            {
                menuNciSelectAndEditTile.Checked = false;
            }
        }
        private void NCI_TilesSelectSource(object sender, EventArgs e)
        {
            // NcoShouldSave runs before the source selector opens.
            NcoShouldSave(false);

            ClassForms.formNciTileCacheSelector.Activate();
            ClassForms.formNciTileCacheSelector.Show();
        }
        private void NCI_TileDisplay(object sender, EventArgs e)
        {
            // The menu toggle passes the inverted check state. DisplayTilesNCI is public and sets
            // the state directly.
            DisplayTilesNCI(!menuTilesDisplayNCI.Checked);
        }
        public void DisplayTilesNCI(bool value)
        {
            menuTilesDisplayNCI.Checked = value;
            formSettings.BDrawNciTiles = menuTilesDisplayNCI.Checked;
            ShouldTerminate(false);
            CheckTileScale(false);
            ShowAttribution(true);
            // Turning NCI off flags its tiles for clearing and empties the NCI draw dictionary.
            if (!menuTilesDisplayNCI.Checked)
            {
                bClearTilesNCI = true;
                ClassTiles.TileDrawDictionaryClearNCI();
            }
            ClassForms.formAttributionLinks.UpdateAttributions();
            // Automatic download and its enabled state are recomputed after the display flag
            // changes, because both depend on it.
            TileDownloadAutomatic();
            TileDownloadEnable();
            ShouldRedraw();
            Refresh();
        }
        private void NCI_TileCache(object sender, EventArgs e)
        {
            ClassForms.formNciTileCache.Activate();
            ClassForms.formNciTileCache.Show();
            if (ClassForms.formNciTileCache.WindowState == FormWindowState.Minimized)
            {
                ClassForms.formNciTileCache.WindowState = FormWindowState.Normal;
            }
        }
        private void NCI_TileTransparencyChanged(object sender, EventArgs e)
        {
            menuNciTileTransparency.DroppedDown = false;
            // The same pattern as basic transparency: the settings keep the list index,
            // ClassDisplay keeps the float, and a redraw happens only on a real change.
            float value = GetNciTileTransparency();
            if (ClassDisplay.nciTileTransparency != value)
            {
                formSettings.NciTileTransparency = menuNciTileTransparency.SelectedIndex;
                ClassDisplay.nciTileTransparency = value;
                ShouldRedraw();
            }
        }

        // Select tile location and tile range selector (shared command).
        private void NCI_TilesSelectOpening(object sender, CancelEventArgs e)
        {
            bool enableRangeMenu = nciMenuEnableRangeSelect.Checked;
            nciMenuSelectT1.Enabled = enableRangeMenu;
            nciMenuSelectT2.Enabled = enableRangeMenu;
            // T1 and T2 show a check mark when their position is set. With range select off, the
            // positions are cleared and tileRangeZ is set to -1.
            if (enableRangeMenu)
            {
                nciMenuSelectT1.Checked = ClassTiles.tileRangePosition1 != null;
                nciMenuSelectT2.Checked = ClassTiles.tileRangePosition2 != null;
            }
            else
            {
                ClassTiles.tileRangeZ = -1;
                ClassTiles.tileRangePosition1 = null;
                ClassTiles.tileRangePosition2 = null;
                nciMenuSelectT1.Checked = false;
                nciMenuSelectT2.Checked = false;
            }

            bool enableRange = enableRangeMenu && nciMenuSelectT1.Checked && nciMenuSelectT2.Checked;
            // The count appears in the text, for example "Select range [3]". Only the empty form
            // carries the &r mnemonic.
            nciMenuSelectRange.Text = ClassTiles.SelectedTileLocations.Count > 0
                ? string.Format("Select range [{0}]", ClassTiles.SelectedTileLocations.Count)
                : "Select &range";
            // Selecting a range needs T1 and T2 both set and at least two locations in the list.
            // Setting T1 and T2 each adds one location.
            nciMenuSelectRange.Enabled = enableRange && ClassTiles.SelectedTileLocations.Count >= 2;
            nciMenuUnselectRange.Enabled = enableRange && ClassTiles.SelectedTileLocations.Count > 0;
            nciMenuUnselectAllTiles.Enabled = ClassTiles.SelectedTileLocations.Count > 0;
        }
        private void NCI_TilesEnableRangeSelect(object sender, EventArgs e)
        {
            nciMenuEnableRangeSelect.Checked = !nciMenuEnableRangeSelect.Checked;
        }
        private void NCI_TilesDisableSelector(object sender, EventArgs e)
        {
            ClassForms.formNciTileCache.DisableSelectTileLocations();
            // The plot's normal context menu is restored after the cache form stops selecting tile
            // locations.
            plot.ContextMenuStrip = contextMenuStrip;
            ShouldDrawNewOverlay();
        }
        private void NCI_TilesMoveToCenter(object sender, EventArgs e)
        {
            // The point comes from plotMouseBU.
            double lat = MP.GetLatFromY(plotMouseBU.Y, H);
            double lon = MP.GetLonFromX(plotMouseBU.X, W);
            SetCenter(lat, lon, true);
            ShouldRedraw();
        }
        private void NCI_TilesZoomInPoint(object sender, EventArgs e)
        {
            double lat = MP.GetLatFromY(plotMouseBU.Y, H);
            double lon = MP.GetLonFromX(plotMouseBU.X, W);
            // The view moves only if the cache form accepts SelectTileLocations. The plot scale
            // then becomes that form's level.
            if (ClassForms.formNciTileCache.SelectTileLocations())
            {
                SetCenter(lat, lon, true);
                SetPlotScale((float)ClassForms.formNciTileCache.numericLevel.Value, true);
            }
        }
        private void NCI_TilesSelectT1(object sender, EventArgs e)
        {
            if (!NciCheckTileRangeSelectScale())
            {
                return;
            }
            // The zoom is the truncated plot scale, so a scale of 12.7 gives z = 12.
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
            // Only T1 records tileRangeZ. T2 relies on the same scale check to share that zoom.
            ClassTiles.tileRangeZ = z;
            _ = ClassTiles.SelectedTileLocationsAdd(tp1, z);
            ShouldDrawNewOverlay();
        }
        private void NCI_TilesSelectT2(object sender, EventArgs e)
        {
            if (!NciCheckTileRangeSelectScale())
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
        private bool NciCheckTileRangeSelectScale()
        {
            // Both values are truncated before comparing, so a plot scale of 12.7 matches level
            // 12.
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
        private void NCI_TilesSelectRange(object sender, EventArgs e)
        {
            // Pending events are processed first. The range is then dropped silently if T1 or T2
            // is missing, or if the level changed after T1 was set.
            DoPendingEvents();
            if (ClassTiles.tileRangePosition1 == null || ClassTiles.tileRangePosition2 == null)
            {
                return;
            }
            if (ClassTiles.tileRangeZ != (int)ClassForms.formNciTileCache.numericLevel.Value)
            {
                return;
            }
            // The wait display is removed on both paths before any further UI runs.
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
                _ = MessageBox.Show(this, "Invalid T1 to T2 range.", "Could not set tile range", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        private void NCI_TilesUnselectRange(object sender, EventArgs e)
        {
            // The same routine, called with true, serves the unselect command. Its result is
            // ignored.
            _ = ClassTiles.SelectTileRange(true);
            ClassForms.formNciTileCache.UpdateSelections();
            ShouldDrawNewOverlay();
        }

        // Tile edit process.
        private void NCI_TileEditWithBackGround(object sender, EventArgs e)
        {
            // There are three edit states: with background, default and off. The parent item is
            // checked whenever either edit mode is on, and Off is enabled only while one is.
            menuNciSelectAndEditTileWithBackground.Checked = true;
            menuNciSelectAndEditTileDefault.Checked = false;
            menuNciSelectAndEditTile.Checked = true;
            menuNciSelectAndEditOff.Enabled = true;
        }
        private void NCI_TileEdit(object sender, EventArgs e)
        {
            menuNciSelectAndEditTileWithBackground.Checked = false;
            menuNciSelectAndEditTileDefault.Checked = true;
            menuNciSelectAndEditTile.Checked = true;
            menuNciSelectAndEditOff.Enabled = true;
        }
        private void NCI_SelectAndEditTileOff(object sender, EventArgs e)
        {
            menuNciSelectAndEditTileWithBackground.Checked = false;
            menuNciSelectAndEditTileDefault.Checked = false;
            menuNciSelectAndEditTile.Checked = false;
            menuNciSelectAndEditOff.Enabled = false;
            // Leaving edit mode also rebuilds the overlay.
            ShouldDrawNewOverlay();
        }
    }
}

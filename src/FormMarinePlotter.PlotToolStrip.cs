/*
 * Handles the main form's plot toolbar, navigation bar menu and plot context menu. It covers
 * colour modes, map scale and zoom, distance and coordinate units, and the modal mouse tools
 * (information picker, hand, range rings, range and bearing, zoom rectangle). It also handles tile
 * download modes, north arrow placement, view-only and top-most client settings, and waypoint
 * menus. The mode toggles lock busyButton, call ShouldTerminate(false) and ClearMouseModal, and
 * then arm their own button, enabling plotButtonX. Zoom history lives in zoomStack as
 * ClassZoomData entries holding centre, scale and the master and overlay bitmaps: magnify pushes
 * onto it, ZoomPrior pops one entry, and ZoomClear unwinds to the oldest entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter {
    public partial class FormMarinePlotter : Form {
        /// <summary>
        /// Maps the brightness name from GetBrightness to a ClassColors mode, refreshes the plot,
        /// gives every loaded RNC chart a matching palette code, and then resets the toolbar
        /// control colours and repaints. An unrecognised name falls back to eDay for the plot
        /// colours. For example, "Night" gives eNight and palette "NGT", and "Dusk" gives eDusk and
        /// "DSK".
        /// </summary>
        private void PlotToolStrip_BrightnessChanged(object sender, EventArgs e) {
            string brightness = GetBrightness();
            if ("Night" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eNight;
            } else if ("Dusk" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eDusk;
            } else if ("Day" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eDay;
            } else if ("RGB" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eRGB;
            } else if ("NGR" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eNGR;
            } else if ("GRY" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.eGRY;
            } else if ("PRC" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.ePRC;
            } else if ("PRG" == brightness) {
                ClassColors.colorMode = ClassColors.ColorMode.ePRG;
            } else {
                ClassColors.colorMode = ClassColors.ColorMode.eDay;
            }
            GC.Collect();
            // A failed plot refresh is logged as Error0011 and does not stop the palette and
            // control colour updates that follow.
            try {
                plot.Refresh();
            } catch (Exception ex) {
                ClassErrors.Write("Error0011", "FormMarinePlotter", String.Format(".PlotToolStrip_BrightnessChanged plot.Refresh failed ... {0}", ex.Message));
            }
            // Only Night, Dusk and Day are translated to different three-letter codes (NGT, DSK,
            // DAY). RGB, NGR, GRY, PRC and PRG are passed through unchanged. Any other name calls
            // no SetColorPalette, so each chart keeps its previous palette even though the plot
            // has switched to eDay.
            foreach (ClassRncData rnc in ClassRNC.RncList) {
                if ("Night" == brightness) {
                    rnc.SetColorPalette("NGT");
                } else if ("Dusk" == brightness) {
                    rnc.SetColorPalette("DSK");
                } else if ("Day" == brightness) {
                    rnc.SetColorPalette("DAY");
                } else if ("RGB" == brightness) {
                    rnc.SetColorPalette("RGB");
                } else if ("NGR" == brightness) {
                    rnc.SetColorPalette("NGR");
                } else if ("GRY" == brightness) {
                    rnc.SetColorPalette("GRY");
                } else if ("PRC" == brightness) {
                    rnc.SetColorPalette("PRC");
                } else if ("PRG" == brightness) {
                    rnc.SetColorPalette("PRG");
                }
            }
            // Only the Day mode gives the info bar the system control colour; every other mode
            // gets white. The foreground and the combo box colours below are black on white in
            // every mode.
            if (brightness == "Day") {
                plotInfoBar.BackColor = SystemColors.Control;
            } else {
                plotInfoBar.BackColor = Color.White;
            }
            plotInfoBar.ForeColor = Color.Black;
            plotInfoBar.Refresh();
            plotCategory.ForeColor = Color.Black;
            plotScaleComboBox.BackColor = Color.White;
            plotScaleComboBox.ForeColor = Color.Black;
            plotBrightness.BackColor = Color.White;
            plotBrightness.ForeColor = Color.Black;
            plotDMS.BackColor = Color.White;
            plotDMS.ForeColor = Color.Black;
            plotDistanceUnits.BackColor = Color.White;
            plotDistanceUnits.ForeColor = Color.Black;
            menuBasicTileTransparency.BackColor = Color.White;
            menuBasicTileTransparency.ForeColor = Color.Black;
            McgTransparencyComboBox.BackColor = Color.White;
            McgTransparencyComboBox.ForeColor = Color.Black;
            EncTransparencyComboBox.BackColor = Color.White;
            EncTransparencyComboBox.ForeColor = Color.Black;
            RncTransparencyComboBox.BackColor = Color.White;
            RncTransparencyComboBox.ForeColor = Color.Black;
            // The coordinate display gets its own brightness update. The bars and menu are then
            // repainted, and ShouldRedraw is called last, after all control colours are set.
            ClassCoordinateDisplay.SetCoordinateDisplayBrightness();
            plotInfoBar.Refresh();
            plotButtons.Refresh();
            menuStrip.Refresh();
            ShouldRedraw();
        }

        /// <summary>
        /// Opening the scale list calls CheckTileScale(false) before the user has picked a level.
        /// </summary>
        private void PlotToolStrip_ScaleDropDown(object sender, EventArgs e) {
            CheckTileScale(false);
        }

        /// <summary>
        /// While blockSetPlotLevel is set, selection changes are ignored, so the combo box can be
        /// filled or set without triggering a scale change.
        /// </summary>
        private void PlotToolStrip_SetScale(object sender, EventArgs e) {
            if (blockSetPlotLevel) {
                return;
            }
            string selected = (string)plotScaleComboBox.SelectedItem;
            float scale;
            try {
                // Parsed with the invariant culture, so an item "12" gives 12f whatever the user's
                // locale. Text that does not parse, or a null selection, throws. That error is
                // logged as Error0012 and no scale change is made.
                scale = float.Parse(selected, CultureInfo.InvariantCulture);
            } catch (Exception ex) {
                ClassErrors.Write("Error0012", "FormMarinePlotter", String.Format(".PlotToolStrip_SetScale\r\n{0}", ex.Message));
                return;
            }
            // The scale is applied only when it differs from the current MP scale, so reselecting
            // the current level does not trigger SetPlotScale.
            if (scale != MP.GetScale()) {
                SetPlotScale(scale, true);
            }
        }

        private void PlotToolStrip_DistanceUnitsChanged(object sender, EventArgs e) {
            // List order is 0 nautical miles, 1 statute miles, 2 kilometres, 3 metres, 4 feet. Any
            // other index, including -1 when nothing is selected, falls back to nautical miles.
            // Only the field changes here; nothing is redrawn.
            switch (plotDistanceUnits.SelectedIndex) {
                case 0:
                    dimensions = Dimensions.NauticalMiles;
                    break;
                case 1:
                    dimensions = Dimensions.StatuteMiles;
                    break;
                case 2:
                    dimensions = Dimensions.Kilometers;
                    break;
                case 3:
                    dimensions = Dimensions.Meters;
                    break;
                case 4:
                    dimensions = Dimensions.Feet;
                    break;
                default:
                    dimensions = Dimensions.NauticalMiles;
                    break;
            }
        }

        private void PlotToolStrip_ClearMouseModal(object sender, EventArgs e) {
            ClearMouseModal();
        }

        /// <summary>
        /// Scale is a zoom level that steps by one per click. At level 10 the current view is
        /// pushed onto zoomStack and the level becomes 11. Nothing is pushed or changed when the
        /// level is below MP.GetMinScale. ShouldTerminate is raised on entry and cleared before
        /// SetPlotScale, and it is cleared again on exit, so it ends false on both paths.
        /// </summary>
        private void PlotToolStrip_Magnify2X(object sender, EventArgs e) {
            ShouldTerminate(true);
            float scale = MP.GetScale();
            if (scale >= MP.GetMinScale()) {
                PushCurrentView();
                ShouldTerminate(false);
                SetPlotScale(scale + 1f, true);
            }
            ShouldTerminate(false);
            ZoomEnable();
            ShouldPan();
        }

        /// <summary>
        /// Requires the level to be strictly above the minimum, so it never goes below it. With a
        /// minimum of 3, level 4 becomes 3 and level 3 stays 3. Unlike magnify, no view is pushed,
        /// so ZoomPrior does not return to the level that existed before a demagnify.
        /// </summary>
        private void PlotToolStrip_Demagnify2X(object sender, EventArgs e) {
            ShouldTerminate(true);
            float scale = MP.GetScale();
            if (scale > MP.GetMinScale()) {
                ShouldTerminate(false);
                SetPlotScale(scale - 1f, true);
            }
            ShouldTerminate(false);
            ZoomEnable();
            ShouldPan();
        }

        /// <summary>
        /// Acts only when GPS is enabled. It centres on the current fix, and ShouldFollow decides
        /// the follow flag passed to SetCenter.
        /// </summary>
        private void PlotToolStrip_CenterFix(object sender, EventArgs e) {
            if (ClassGPS.BEnabled) {
                ShouldTerminate(false);
                double lat = ClassGPS.latFix;
                double lon = ClassGPS.lonFix;
                bool follow = ShouldFollow(lat, lon);
                SetCenter(lat, lon, follow);
                ShouldRedraw();
            }
        }

        /// <summary>
        /// Turns the information picker off and makes it unavailable. A new overlay is requested
        /// only if the picker was checked. Unlike the toggle handler, this also sets the button's
        /// Enabled to false.
        /// </summary>
        private void PlotInformationPickerDisable() {
            if (plotButtonIP.Checked) {
                ShouldDrawNewOverlay();
            }
            plotButtonIP.Enabled = false;
            plotButtonIP.Checked = false;
            plotButtonIP.Image = bitmapImagePickerOff;
            formObjectInformationPicker.Hide();
            DrawOverlayRefresh();
            SetLabelData("", 0, 0);
        }

        /// <summary>
        /// Like the other mode toggles, the target state is read from the button before
        /// ShouldTerminate and ClearMouseModal run, so it reflects the click rather than anything
        /// those calls change. Turning on arms the tool and returns. Turning off only swaps the
        /// image, refreshes the overlay and clears the label data.
        /// </summary>
        private void PlotToolStrip_InformationPickerENC(object sender, EventArgs e) {
            lock (busyButton) {
                bool check = !plotButtonIP.Checked;
                ShouldTerminate(false);
                ClearMouseModal();
                if (check) {
                    // Selecting the picker also checks the MCG editor's "none" button and shows
                    // the picker form owned by this form.
                    ClassForms.formMcgEditor.buttonNone.Checked = true;
                    formObjectInformationPicker.Show(this);
                    plotButtonX.Enabled = true;
                    plotButtonIP.Checked = true;
                    plotButtonIP.Image = bitmapImagePickerOn;
                    return;
                }
                formObjectInformationPicker.Hide();
                plotButtonIP.Image = bitmapImagePickerOff;
                DrawOverlayRefresh();
                SetLabelData("", 0, 0);
            }
        }

        /// <summary>
        /// The hand tool mirrors its state into bplotButtonHPChecked: true when turned on, false
        /// when turned off.
        /// </summary>
        private void PlotToolStrip_HandButtonClicked(object sender, EventArgs e) {
            lock (busyButton) {
                bool check = !plotButtonHP.Checked;
                ShouldTerminate(false);
                ClearMouseModal();
                if (check) {
                    plotButtonX.Enabled = true;
                    bplotButtonHPChecked = true;
                    plotButtonHP.Checked = true;
                    plotButtonHP.Image = bitmapImageHandOn;
                    return;
                }
                plotButtonHP.Image = bitmapImageHandOff;
                bplotButtonHPChecked = false;
            }
        }

        /// <summary>
        /// A click that would check the button while a ring is already active (bRR) removes that
        /// ring instead: the plain image and "Enable" tooltip are restored and a new overlay is
        /// requested. Otherwise turning on only arms the button with the ImageRRy image. This
        /// handler never sets bRR to true.
        /// </summary>
        private void PlotToolStrip_RangeRing(object sender, EventArgs e) {
            lock (busyButton) {
                bool check = !plotButtonRR.Checked;
                ShouldTerminate(false);
                ClearMouseModal();
                if (check) {
                    if (bRR) {
                        bRR = false;
                        plotButtonRR.Image = Properties.Resources.ImageRR;
                        plotButtonRR.ToolTipText = "Range Ring\r\nEnable";
                        ShouldDrawNewOverlay();
                        return;
                    }
                    plotButtonX.Enabled = true;
                    plotButtonRR.Checked = true;
                    plotButtonRR.Image = Properties.Resources.ImageRRy;
                    plotButtonRR.ToolTipText = "Range Ring\r\nEnabled";
                    return;
                }
                if (bRR) {
                    bRR = false;
                    plotButtonRR.Image = Properties.Resources.ImageRR;
                    plotButtonRR.ToolTipText = "Range Ring\r\nEnable";
                    ShouldDrawNewOverlay();
                }
            }
        }

        /// <summary>
        /// Same pattern as the range ring, with vessel-specific arming. The radius comes from the
        /// range ring form. When both components are positive, for example 0.5 and 0.5, the ring
        /// becomes active immediately: bVRR is set and the ImageVRRg image is shown. A radius such
        /// as (0, 0.5) only arms the button with ImageVRRy and leaves bVRR false.
        /// </summary>
        private void PlotToolStrip_VesselRangeRing(object sender, EventArgs e) {
            lock (busyButton) {
                bool check = !plotButtonVR.Checked;
                ShouldTerminate(false);
                ClearMouseModal();
                if (check) {
                    if (bVRR) {
                        bVRR = false;
                        plotButtonVR.Image = Properties.Resources.ImageVRR;
                        plotButtonVR.ToolTipText = "Vessel RR\r\nEnable";
                        ShouldDrawNewOverlay();
                        return;
                    }
                    radiusVRR = ClassForms.formRangeRing.GetVesselRingRadius();
                    if (radiusVRR.lon > 0d && radiusVRR.lat > 0d) {
                        plotButtonX.Enabled = true;
                        plotButtonVR.Checked = true;
                        plotButtonVR.Image = Properties.Resources.ImageVRRg;
                        plotButtonVR.ToolTipText = "Vessel RR\r\nEnabled";
                        bVRR = true;
                        return;
                    }
                    plotButtonX.Enabled = true;
                    plotButtonVR.Checked = true;
                    plotButtonVR.Image = Properties.Resources.ImageVRRy;
                    plotButtonVR.ToolTipText = "Vessel RR\r\nEnabled";
                    return;
                }
                if (bVRR) {
                    bVRR = false;
                    plotButtonVR.Image = Properties.Resources.ImageVRR;
                    plotButtonVR.ToolTipText = "Vessel RR\r\nEnable";
                    ShouldDrawNewOverlay();
                }
            }
        }

        /// <summary>
        /// The toggle logic lives in SetRangeAndBearing, so it can also be driven with an explicit
        /// state.
        /// </summary>
        private void PlotToolStrip_RangeBearing(object sender, EventArgs e) {
            lock (busyButton) {
                SetRangeAndBearing(!plotButtonRB.Checked);
            }
        }

        /// <summary>
        /// True arms the range and bearing tool and enables plotButtonX. False swaps to the off
        /// image and refreshes the overlay. Both paths first call ShouldTerminate(false) and
        /// ClearMouseModal.
        /// </summary>
        private void SetRangeAndBearing(bool value) {
            ShouldTerminate(false);
            ClearMouseModal();
            if (value) {
                plotButtonX.Enabled = true;
                plotButtonRB.Checked = true;
                plotButtonRB.Image = bitmapImageRBOn;
                return;
            }
            plotButtonRB.Image = bitmapImageRBOff;
            DrawOverlayRefresh();
        }

        /// <summary>
        /// Arming the zoom rectangle also unchecks the tile cache manager's use-rectangle button
        /// and sets ClassTiles.DownloadRectangle to null.
        /// </summary>
        private void PlotToolStrip_ZoomInSelect(object sender, EventArgs e) {
            lock (busyButton) {
                bool check = !plotButtonZR.Checked;
                ShouldTerminate(false);
                ClearMouseModal();
                if (check) {
                    plotButtonX.Enabled = true;
                    plotButtonZR.Checked = true;
                    plotButtonZR.Image = bitmapImageZrOn;
                    ClassForms.formTileCacheManager.buttonUseRectangle.Checked = false;
                    ClassTiles.DownloadRectangle = null;
                    return;
                }
                plotButtonZR.Image = bitmapImageZrOff;
            }
        }

        /// <summary>
        /// Pops the most recent saved view. It restores the centre with follow on, the scale
        /// without a redraw, and the saved overlay and master bitmaps, then clears the tile draw
        /// dictionary. The saved picture is shown directly through SetImage instead of being
        /// re-rendered. An empty stack restores nothing.
        /// </summary>
        private void PlotToolStrip_ZoomPrior(object sender, EventArgs e) {
            lock (busyButton) {
                ShouldTerminate(false);
                if (zoomStack.Count > 0) {
                    ClassZoomData zoomData = zoomStack.Pop();
                    SetCenter(zoomData.lat, zoomData.lon, true);
                    SetPlotScale(zoomData.scale, false);
                    ClassBitmaps.SetOverlay(zoomData.overlay);
                    ClassBitmaps.SetMaster(zoomData.master);
                    ClassTiles.TileDrawDictionaryClearAll();
                    // The master is drawn first and the overlay on top at the origin, into a clone
                    // of the overlay, so the overlay marks stay visible. The Graphics object is
                    // disposed by the using block; the bitmap itself is passed to SetImage.
                    Bitmap bitmap = ClassBitmaps.GetOverlayClone();
                    using (Graphics graphics = ClassDisplay.GetGraphics(bitmap)) {
                        graphics.DrawImage(zoomData.master, 0, 0);
                        graphics.DrawImage(zoomData.overlay, 0, 0);
                    }
                    SetImage(bitmap, false);
                }
                // The zoom clear and pop buttons are disabled once no saved views remain.
                if (zoomStack.Count == 0) {
                    plotButtonZoomClear.Enabled = false;
                    plotButtonZoomPop.Enabled = false;
                }
                ShouldPan();
            }
        }

        public void PlotToolStrip_ZoomClear(object sender, EventArgs e) {
            ZoomClear(true);
        }

        /// <summary>
        /// Called from another thread, it re-enters itself on the UI thread through Invoke with the
        /// same argument. If Invoke fails, the failure is logged as Error0013 and nothing is
        /// cleared.
        /// </summary>
        public void ZoomClear(bool shouldRedraw = true) {
            if (plotButtons.InvokeRequired) {
                ZoomClearDelegate d = new ZoomClearDelegate(ZoomClear);
                try {
                    this.Invoke(d, new object[] { shouldRedraw });
                } catch (Exception ex) {
                    ClassErrors.Write("Error0013", ".FormMarinePlotter", ".ZoomClear: Invoke failed ... " + ex.Message);
                }
                return;
            }
            try {
                lock (busyButton) {
                    ShouldTerminate(false);
                    // With an empty stack, only the buttons are disabled and panning is updated.
                    if (zoomStack.Count == 0) {
                        plotButtonZoomClear.Enabled = false;
                        plotButtonZoomPop.Enabled = false;
                        ShouldPan();
                        return;
                    }
                    // Disposes the bitmaps of every entry except the oldest one. For three
                    // entries, two are popped and disposed and the third is restored. That third
                    // entry is the view that existed before the first zoom in, and its bitmaps are
                    // handed to ClassBitmaps rather than disposed.
                    while (zoomStack.Count > 1) {
                        ClassZoomData discard = zoomStack.Pop();
                        discard.overlay.Dispose();
                        discard.master.Dispose();
                    }
                    plotButtonZoomClear.Enabled = false;
                    plotButtonZoomPop.Enabled = false;
                    ClassZoomData zoomData = zoomStack.Pop();
                    ClassBitmaps.SetOverlay(zoomData.overlay);
                    ClassBitmaps.SetMaster(zoomData.master);
                    SetCenter(zoomData.lat, zoomData.lon, true);
                    // shouldRedraw reaches only SetPlotScale. Centre and bitmaps are restored
                    // either way. Any exception inside the lock is logged as Error2233.
                    SetPlotScale(zoomData.scale, shouldRedraw);
                    ShouldPan();
                }
            } catch (Exception ex) {
                ClassErrors.Write("Error2233", "FormMarinePlotter", ".ZoomClear " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void PlotToolStrip_Refresh(object sender, EventArgs e) {
            ShouldTerminate(false);
            ShouldRedraw();
        }

        private void PlotToolStrip_DMS(object sender, EventArgs e) {
            // Index 0 shows degrees, 1 minutes and 2 seconds. Any other index, such as -1, leaves
            // the format unchanged and skips the display update.
            switch (plotDMS.SelectedIndex) {
                case 0:
                    ClassCoordinateDisplay.coordinateDisplayTextFormat = ClassCoordinateDisplay.CoordinateDisplayTextFormat.Degrees;
                    ClassCoordinateDisplay.CoordinateDisplayUpdate();
                    break;
                case 1:
                    ClassCoordinateDisplay.coordinateDisplayTextFormat = ClassCoordinateDisplay.CoordinateDisplayTextFormat.Minutes;
                    ClassCoordinateDisplay.CoordinateDisplayUpdate();
                    break;
                case 2:
                    ClassCoordinateDisplay.coordinateDisplayTextFormat = ClassCoordinateDisplay.CoordinateDisplayTextFormat.Seconds;
                    ClassCoordinateDisplay.CoordinateDisplayUpdate();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs when the menu opens, and the order of checks matters. If bearings are currently
        /// magnetic, the items offer a switch to True. Otherwise, if magnetic data is valid, they
        /// offer Magnetic. If neither holds, both items are disabled with "NA" text. Magnetic mode
        /// therefore offers True even when MagneticValid would fail.
        /// </summary>
        private void Menu_NavBarOptionsDropDownOpening(object sender, EventArgs e) {
            if (ClassForms.formGpsFixData.MagneticBearing()) {
                navBarDegrees.ToolTipText = "Show degrees True";
                navBarDegrees.Text = "&Show ºT";
                navBarDegrees.Enabled = true;
                navBarTM.Text = "&Show ºT";
                navBarTM.Enabled = true;
                return;
            }
            if (ClassForms.formGpsFixData.MagneticValid()) {
                navBarDegrees.ToolTipText = "Course to steer in degrees Magnetic";
                navBarDegrees.Text = "&Show ºM";
                navBarDegrees.Enabled = true;
                navBarTM.Text = "&Show ºM";
                navBarTM.Enabled = true;
                return;
            }
            navBarDegrees.ToolTipText = "Magnetic NA";
            navBarDegrees.Text = "&Show ºM NA";
            navBarDegrees.Enabled = false;
            navBarTM.Text = "&Show ºM NA";
            navBarTM.Enabled = false;
        }

        /// <summary>
        /// CancelEventArgs derives from EventArgs, so the options handler serves this event too;
        /// Cancel is left unset.
        /// </summary>
        private void Menu_NavBarDropDownOpening(object sender, CancelEventArgs e) {
            Menu_NavBarOptionsDropDownOpening(sender, e);
        }

        private void Menu_NavBarBackColor(object sender, EventArgs e) {
            // The dialog opens with the current bar colour; a cancelled dialog leaves the colour
            // unchanged.
            colorDialog.Color = navBar.BackColor;
            if (colorDialog.ShowDialog(this) == DialogResult.OK) {
                navBar.BackColor = navBar.BackColor = colorDialog.Color;
                navBar.Refresh();
            }
        }

        /// <summary>
        /// Flips the magnetic bearing setting on the GPS fix form. The COG and CTS labels are then
        /// reset to placeholder 000 values with the new T or M suffix.
        /// </summary>
        private void Menu_NavBarCourse(object sender, EventArgs e) {
            bool magnetic = !ClassForms.formGpsFixData.MagneticBearing();
            ClassForms.formGpsFixData.MagneticBearing(magnetic);
            if (magnetic) {
                navBarDegrees.Text = "Show º T";
                navBarCOG.Text = "COG 000 ºM";
                navBarWaypointCTS.Text = "CTS 000º M";
                return;
            }
            navBarDegrees.Text = "Show ºM";
            navBarCOG.Text = "COG  000 ºT";
            navBarWaypointCTS.Text = "CTS 000º T";
        }

        /// <summary>
        /// Hiding is stored in formSettings.BarNavVisible and also unchecks the View menu item.
        /// </summary>
        private void Menu_NavBarHide(object sender, EventArgs e) {
            formSettings.BarNavVisible = false;
            viewNavigationBar.Checked = false;
            ShowNavBar(false);
        }

        /// <summary>
        /// Has no storage of its own; it reads and writes NCO.NcoMode.
        /// </summary>
        public NCOMODE NcoMode {
            get {
                return NCO.NcoMode;
            }
            set {
                NCO.NcoMode = value;
            }
        }

        /// <summary>
        /// Trace and route menus are mutually exclusive by ClassRoute.IsTracer, and both need an
        /// existing file. Orientation 0 (north up) shows the position-based items; any other
        /// orientation hides them and enables menuNorthUpPosition instead. A client additionally
        /// shows the view-only and top-most items and hides the editing and download items whatever
        /// the orientation. Centre and shift stay orientation-dependent. TileDownloadEnable runs
        /// last.
        /// </summary>
        private void PlotContextMenu_Opening(object sender, CancelEventArgs e) {
            contextMenuStrip.Enabled = true;
            traceDropDownMenu.Enabled = ClassRoute.IsTracer && ClassRoute.FileExists();
            routeDropDownMenu.Enabled = !ClassRoute.IsTracer && ClassRoute.FileExists();
            waypointToolStripMenuItem.Enabled = menuViewWaypoints.Checked;
            gpsSimulationSetStartPosition.Enabled = !ClassForms.formGpsSimulator.SimulationStarted();
            menuNorthUpPosition.Enabled = selectedPlotOrientation > 0;
            bool northUp = selectedPlotOrientation == 0;
            anchorPositionToolStripMenuItem.Visible = northUp;
            mobToolStripMenuItem.Visible = northUp;
            queryObjects.Visible = northUp;
            centerToolStripMenuItem.Visible = northUp;
            shiftToolStripMenuItem.Visible = northUp;
            tileDownload.Visible = northUp;
            waypointToolStripMenuItem.Visible = northUp;
            routeDropDownMenu.Visible = northUp;
            traceDropDownMenu.Visible = northUp;
            gpsSimulationMenu.Visible = northUp;
            imgCoordinate.Visible = northUp;
            editMCG.Visible = northUp;
            if (ThisIsClient()) {
                menuViewOnly.Visible = true;
                menuTopMost.Visible = true;
                anchorPositionToolStripMenuItem.Visible = false;
                mobToolStripMenuItem.Visible = false;
                queryObjects.Visible = false;
                tileDownload.Visible = false;
                waypointToolStripMenuItem.Visible = false;
                routeDropDownMenu.Visible = false;
                traceDropDownMenu.Visible = false;
                gpsSimulationMenu.Visible = false;
                imgCoordinate.Visible = false;
                editMCG.Visible = false;
            }
            TileDownloadEnable();
        }

        /// <summary>
        /// Only toggles the check mark; nothing else is updated here.
        /// </summary>
        private void PlotContext_SetNorthUpLocation(object sender, EventArgs e) {
            menuNorthUpPosition.Checked = !menuNorthUpPosition.Checked;
        }

        /// <summary>
        /// The missing-tiles item mirrors the tile cache manager only while automatic download is
        /// checked; otherwise it is shown unchecked.
        /// </summary>
        private void PlotContextMenu_DownloadTilesDropdownOpening(object sender, EventArgs e) {
            tileDownload.ToolTipText = "Download image tiles";
            if (menuTileDownloadAutomatically.Checked) {
                tileDownloadMissing.Checked = ClassForms.formTileCacheManager.IsButtonMissingChecked();
                return;
            }
            tileDownloadMissing.Checked = false;
        }

        /// <summary>
        /// Marshals to the UI thread when either plotButtons or menuStrip needs Invoke; a failed
        /// Invoke is logged as Error0014. It keeps ClassTiles.bAutomaticDownload, both menu check
        /// marks and the toolbar image in step with the value.
        /// </summary>
        private void EnableAutomaticDownload(bool value) {
            if (plotButtons.InvokeRequired || menuStrip.InvokeRequired) {
                EnableAutomaticDownloadDelegate d = new EnableAutomaticDownloadDelegate(EnableAutomaticDownload);
                try {
                    this.Invoke(d, new object[] { value });
                } catch (Exception ex) {
                    ClassErrors.Write("Error0014", "FormMarinePlotter", String.Format(".EnableAutomaticDownload: Invoke failed ... {0}", ex.Message));
                }
                return;
            }
            ClassTiles.bAutomaticDownload = value;
            tileDownloadAutomatically.Checked = value;
            menuTileDownloadAutomatically.Checked = value;
            if (value) {
                plotButtonDownloadTilesAutomatically.Image = bitmapImageDTAOn;
            } else {
                plotButtonDownloadTilesAutomatically.Image = bitmapImageDTAOff;
            }
            // Enabling puts the tile cache manager into missing-tile mode. Disabling switches it
            // to none and clears the processed tile set.
            if (value) {
                ClassForms.formTileCacheManager.SetButtonMissing(true);
                return;
            }
            ClassForms.formTileCacheManager.SetButtonNone(true);
            ClassTiles.tileDownloadProcessed.Clear();
        }

        /// <summary>
        /// Fetches the missing tiles for the current view once. The processed tile set is cleared
        /// first, and the command does nothing else without an Internet connection.
        /// EnableAutomaticDownload(false) sets the manager to none, so SetButtonMissing must come
        /// after it.
        /// </summary>
        private void PlotContext_DownloadNewTiles(object sender, EventArgs e) {
            ShouldTerminate(false);
            ClassTiles.tileDownloadProcessed.Clear();
            if (!ClassInternet.IsConnected) {
                MessageBox.Show(this, "The Internet is not available.", "Could not download the tiles.");
                return;
            }
            EnableAutomaticDownload(false);
            ClassForms.formTileCacheManager.SetButtonMissing(true);
            ShouldRedraw();
            DoPendingEvents();
            // Keeps pumping UI events, yielding with Sleep(0), until paintMode is no longer in
            // paintQueue. Only then does the second redraw and the wait display run, after the
            // download pass has been painted.
            while (paintQueue.Contains(paintMode)) {
                DoPendingEvents();
                Thread.Sleep(0);
            }
            ShouldRedraw();
            ShowWait(false, "", true, true);
        }

        public bool IsDrawingTileLocations() {
            return menuTilesDrawLocationsEnabled.Checked;
        }

        /// <summary>
        /// Only turns tile location drawing on; nothing here turns it off.
        /// </summary>
        public void DrawTileLocations() {
            menuTilesDrawLocationsEnabled.Checked = true;
        }

        public bool IsDrawingWorldCoastline() {
            return viewCoastline.Checked;
        }

        public bool IsDownloadingTilesAutomatically() {
            return tileDownloadAutomatically.Checked;
        }

        /// <summary>
        /// A call made while another is still running returns at once without changes. Enabling
        /// needs both a connection and UseAutomaticTileDownload() to return true. Every other case
        /// forces automatic download off, which also resets the check mark set just above.
        /// </summary>
        public void DownloadTilesAutomatically(bool value) {
            if (busyDownloadTilesAutomatically) {
                return;
            }
            busyDownloadTilesAutomatically = true;
            tileDownloadAutomatically.Checked = value;
            if (value) {
                if (!ClassInternet.IsConnected) {
                    MessageBox.Show(this, "The Internet is not available.", "Can not download tiles automatically.");
                    EnableAutomaticDownload(false);
                } else if (!UseAutomaticTileDownload()) {
                    EnableAutomaticDownload(false);
                } else {
                    EnableAutomaticDownload(true);
                }
            } else {
                EnableAutomaticDownload(false);
            }
            busyDownloadTilesAutomatically = false;
        }

        /// <summary>
        /// The check mark is flipped first and its new state is passed on, so the menu item carries
        /// the requested state.
        /// </summary>
        private void PlotContext_DownloadTilesAutomatically(object sender, EventArgs e) {
            ShouldTerminate(false);
            tileDownloadAutomatically.Checked = !tileDownloadAutomatically.Checked;
            DownloadTilesAutomatically(tileDownloadAutomatically.Checked);
        }

        /// <summary>
        /// Clears the processed tile set even if the user then answers No. According to the
        /// warning, a Yes deletes all tiles of the selected source for the current zoom level and
        /// viewed area. Automatic download is turned off before delete mode is set, because turning
        /// it off sets the manager to none.
        /// </summary>
        private void PlotContext_DownloadDeleteTiles(object sender, EventArgs e) {
            ShouldTerminate(false);
            ClassTiles.tileDownloadProcessed.Clear();
            string source = ClassForms.formTileCacheManager.GetSelectedSource();
            if (MessageBox.Show(this,
                    "Warning!\r\n\r\nThe program will delete ALL tiles of the selected source\r\n\r\n" +
                    String.Format("{0}\r\n\r\n", source) +
                    "for the current zoom level and the currently\r\nviewed area in the plot window.\r\n\r\nDo you want to delete ALL the tiles now?",
                    "Verify tile delete command", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No) {
                return;
            }
            EnableAutomaticDownload(false);
            ClassForms.formTileCacheManager.SetButtonDelete(true);
            ShouldRedraw();
            ShowWait(false, "", true, true);
        }

        /// <summary>
        /// Clamps the stored arrow position so the picture lies inside the plot client area, then
        /// writes the clamped values back. For a plot 800 wide and an arrow 40 wide, x = 790
        /// becomes 760 and x = -5 becomes 0.
        /// </summary>
        private void SetNorthArrowPosition() {
            int width = northArrowPicture.ClientRectangle.Width;
            int height = northArrowPicture.ClientRectangle.Height;
            int x = northArrowX;
            int y = northArrowY;
            if (x < 0) {
                x = 0;
            } else if (x > plot.ClientRectangle.Width - width) {
                x = plot.ClientRectangle.Width - width;
            }
            if (y < 0) {
                y = 0;
            } else if (y > plot.ClientRectangle.Height - height) {
                y = plot.ClientRectangle.Height - height;
            }
            northArrowPicture.Location = new Point(x, y);
            northArrowX = x;
            northArrowY = y;
        }

        /// <summary>
        /// The two download-type lists are kept in step. Setting the other list's item can fire its
        /// handler, which sees selectDownloadTypeBusy and returns, so the two do not bounce.
        /// NcoShouldSave(false) runs even on that early return. The tile manager is updated only
        /// when it exists.
        /// </summary>
        private void PlotContext_SelectDownloadTypeChanged1(object sender, EventArgs e) {
            NcoShouldSave(false);
            if (selectDownloadTypeBusy) {
                return;
            }
            selectDownloadTypeBusy = true;
            string source = (string)menuSelectDownloadTileType1.SelectedItem;
            menuSelectDownloadTileType2.SelectedItem = source;
            if (ClassForms.formTileCacheManager != null) {
                ClassForms.formTileCacheManager.SelectSource(source);
            }
            selectDownloadTypeBusy = false;
        }

        /// <summary>
        /// Mirror of the first list's handler, with the two lists swapped.
        /// </summary>
        private void PlotContext_SelectDownloadTypeChanged2(object sender, EventArgs e) {
            NcoShouldSave(false);
            if (selectDownloadTypeBusy) {
                return;
            }
            selectDownloadTypeBusy = true;
            string source = (string)menuSelectDownloadTileType2.SelectedItem;
            menuSelectDownloadTileType1.SelectedItem = source;
            if (ClassForms.formTileCacheManager != null) {
                ClassForms.formTileCacheManager.SelectSource(source);
            }
            selectDownloadTypeBusy = false;
        }

        private void PlotContext_ViewOnly(object sender, EventArgs e) {
            menuViewOnly.Checked = !menuViewOnly.Checked;
            SetViewOnly(menuViewOnly.Checked);
        }

        /// <summary>
        /// Has no effect on the host. Leaving view-only first saves the current normal-state size
        /// and location, and entering view-only restores them, so copySize and copyLocation hold
        /// the view-only geometry between switches. The minimum size is 300 by 300 in view-only and
        /// 730 by 620 otherwise. After FormResize, a normal window's location is passed through
        /// GetValidFormLocation.
        /// </summary>
        private void SetViewOnly(bool viewonly) {
            if (ThisIsHost()) {
                return;
            }
            if (viewonly) {
                this.MinimumSize = new Size(300, 300);
                if (WindowState == FormWindowState.Normal) {
                    Location = new Point(copyLocation.X, copyLocation.Y);
                    Size = new Size(copySize.Width, copySize.Height);
                }
                plotInfoBar.Hide();
                plotButtons.Hide();
                menuStrip.Hide();
            } else {
                if (WindowState == FormWindowState.Normal) {
                    copySize = new Size(Size.Width, Size.Height);
                    copyLocation = new Point(Location.X, Location.Y);
                }
                this.MinimumSize = new Size(730, 620);
                plotInfoBar.Show();
                plotButtons.Show();
                menuStrip.Show();
            }
            FormResize();
            if (WindowState == FormWindowState.Normal) {
                Location = ClassForms.GetValidFormLocation(Location, Size, false);
            }
        }

        /// <summary>
        /// Only a client can be top-most: its menu check is flipped and applied to TopMost. On any
        /// other instance TopMost is forced off.
        /// </summary>
        private void PlotContext_TopMost(object sender, EventArgs e) {
            if (ThisIsClient()) {
                TopMost = menuTopMost.Checked = !menuTopMost.Checked;
                return;
            }
            TopMost = false;
        }

        /// <summary>
        /// Shows the waypoint count in the text, so 5 waypoints gives "&amp;Display waypoints 5".
        /// The item is disabled when there are none.
        /// </summary>
        private void Waypoints_DropDownOpening(object sender, EventArgs e) {
            if (ClassWaypoints.points.Count > 0) {
                menuViewWaypoints.Text = "&Display waypoints " + ClassWaypoints.points.Count.ToString();
            } else {
                menuViewWaypoints.Text = "&Display waypoints";
            }
            menuViewWaypoints.Enabled = ClassWaypoints.points.Count > 0;
        }

        /// <summary>
        /// Flips waypoint display and requests a new overlay so the change is drawn.
        /// </summary>
        private void Waypoints_Enabled(object sender, EventArgs e) {
            menuViewWaypoints.Checked = !menuViewWaypoints.Checked;
            ShouldDrawNewOverlay();
        }

        /// <summary>
        /// Shows and activates the list editor, restoring it to normal if it is minimised.
        /// </summary>
        private void Waypoints_ListEditor(object sender, EventArgs e) {
            ClassForms.formWaypointListEditor.Show();
            ClassForms.formWaypointListEditor.Activate();
            if (ClassForms.formWaypointListEditor.WindowState == FormWindowState.Minimized) {
                ClassForms.formWaypointListEditor.WindowState = FormWindowState.Normal;
            }
        }

        private void Waypoints_ContextDropDownOpening(object sender, EventArgs e) {
            ClassWaypoint next = ClassWaypoints.NextWaypoint;
            ClassWaypoint prior = ClassWaypoints.PriorWaypoint;
            ClassWaypoint selected = ClassWaypoints.SelectedWaypoint;
            // Restart is offered only when both a prior and a next waypoint exist, and the prior
            // point differs from the current fix in latitude or longitude.
            if (prior == null || next == null) {
                menuWaypointRestartGoto.Enabled = false;
            } else {
                double priorLat = prior.lat;
                double priorLon = prior.lon;
                double fixLat = ClassGPS.latFix;
                double fixLon = ClassGPS.lonFix;
                menuWaypointRestartGoto.Enabled = priorLat != fixLat || priorLon != fixLon;
            }
            // With no next waypoint, the selected waypoint becomes the go-to target for the enable
            // check below.
            if (next == null) {
                next = selected;
            }
            menuWaypointGoto.Enabled = ClassGPS.BEnabled && next != null && !ClassRoute.IsStarted && !ClassGPS.BLostFix;
            // The text changes only in these three states. In any other state the item keeps its
            // previous text.
            if (ClassWaypoints.IsGotoStarted) {
                menuWaypointGoto.Text = "&Stop waypoint 'go to'";
            } else if (ClassGPS.bSimulating) {
                menuWaypointGoto.Text = "&Start waypoint 'go to'";
            } else if (ClassRoute.IsStarted) {
                menuWaypointGoto.Text = "Following a route";
            }
            menuWaypointAddAtVessel.Enabled = ClassGPS.BEnabled && !ClassGPS.BLostFix;
            menuWaypointAddAtCursor.Enabled = ClassWaypoints.SelectedWaypoint == null;
            // Delete and edit need no active next waypoint and a selected waypoint. They test
            // ClassWaypoints.NextWaypoint directly, so the selected-waypoint fallback above does
            // not affect them.
            menuWaypointDelete.Enabled = ClassWaypoints.NextWaypoint == null && selected != null;
            menuWaypointMove.Enabled = ClassWaypoints.SelectedWaypoint != null;
            menuWaypointEdit.Enabled = ClassWaypoints.NextWaypoint == null && selected != null;
        }

        /// <summary>
        /// Moves the leg's start to the current fix. With no prior waypoint, one is created at the
        /// fix. Otherwise the existing one is moved, and only that path calls SetCourse. A new
        /// overlay is requested in both cases.
        /// </summary>
        private void Menu_WaypointRestartGoto(object sender, EventArgs e) {
            if (ClassWaypoints.PriorWaypoint == null) {
                ClassWaypoints.PriorWaypoint = new ClassWaypoint(ClassGPS.latFix, ClassGPS.lonFix);
            } else {
                ClassWaypoints.PriorWaypoint.lat = ClassGPS.latFix;
                ClassWaypoints.PriorWaypoint.lon = ClassGPS.lonFix;
                SetCourse();
            }
            ShouldDrawNewOverlay();
        }
    }
}

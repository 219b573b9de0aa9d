using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter
    {
        // NCO data: opened from and saved to the NCO folder (registry NcoFolder, see NcoFolder).

        /// <summary>
        /// Reads the NCO folder into NCO, replacing what is in memory. Without a folder nothing is
        /// read.
        /// </summary>
        private void NcoOpen()
        {
            string folder = NcoFolder;
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder))
            {
                ClassErrors.Log("Error2240", string.Format("FormMarinePlotter.NcoOpen ... no NCO folder \"{0}\".", folder));
                return;
            }
            try
            {
                NCO.Open(folder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not open the NCO data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            ShouldRedraw();
        }

        /// <summary>
        /// Writes NCO to the NCO folder. Without a folder the user is asked to create or choose
        /// one first.
        /// </summary>
        private void NCO_Save(object sender, EventArgs e)
        {
            string folder = NcoFolder;
            if (string.IsNullOrWhiteSpace(folder))
            {
                folder = GetNewNcoFolder();
                if (string.IsNullOrWhiteSpace(folder))
                {
                    return;
                }
            }
            try
            {
                NCO.Save(folder);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not save the NCO data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Drops the changes made since the last save by reading the NCO folder again.
        /// </summary>
        private void NCO_Restore(object sender, EventArgs e)
        {
            if (NCO.Modified && MessageBox.Show(this, "Do you want to discard the NCO changes and restore the saved NCO data?",
                "Restore the NCO data", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
            {
                return;
            }
            NcoOpen();
        }

        /// <summary>
        /// Replaces NCO with the objects of an export file made for the same NCO folder.
        /// </summary>
        private void NCO_Import(object sender, EventArgs e)
        {
            NcoShouldSave(false);
            string folder = NcoFolder;
            if (string.IsNullOrWhiteSpace(folder))
            {
                MessageBox.Show(this, "The NCO Folder is undefined.", "Could not import the NCO data");
                return;
            }
            openNcoImportFileDialog.Filter = "NCO export files (*.xml)|*.xml|All files (*.*)|*.*";
            if (openNcoImportFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                NCO.Import(folder, openNcoImportFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not import the NCO data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            ShouldRedraw();
        }

        /// <summary>
        /// Writes NCO to an export file that names the NCO folder it belongs to.
        /// </summary>
        private void NCO_Export(object sender, EventArgs e)
        {
            NcoShouldSave(true);
            string folder = NcoFolder;
            if (string.IsNullOrWhiteSpace(folder))
            {
                MessageBox.Show(this, "The NCO Folder is undefined.", "Could not export the NCO data");
                return;
            }
            saveNcoExportFileDialog.Filter = "NCO export files (*.xml)|*.xml|All files (*.*)|*.*";
            saveNcoExportFileDialog.DefaultExt = "xml";
            if (saveNcoExportFileDialog.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            try
            {
                NCO.Export(folder, saveNcoExportFileDialog.FileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, "Could not export the NCO data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void NCO_FileInformation(object sender, EventArgs e)
        {
            MessageBox.Show(this, NCO.GetInformation(NcoFolder, (int)MP.GetScale()), "NCO file information");
        }

        /// <summary>
        /// Chooses another NCO folder and opens its data.
        /// </summary>
        private void NCO_Folder(object sender, EventArgs e)
        {
            NcoShouldSave(false);
            if (!string.IsNullOrWhiteSpace(GetNewNcoFolder()))
            {
                NcoOpen();
            }
        }

        private void NCO_Edit(object sender, EventArgs e)
        {
            ClassForms.formNcoEditor.SetNCO(NCO);
            ClassForms.formNcoEditor.Activate();
            ClassForms.formNcoEditor.Show();
        }

        private void NCO_PlaceNames(object sender, EventArgs e)
        {
            if (formNcoPlaces == null)
            {
                formNcoPlaces = new FormNcoPlaces();
            }
            formNcoPlaces.Select(NCO, "");
        }

        /// <summary>
        /// tilesNcoDraw checks on click. Turning drawing on reads the NCO folder unless there are
        /// unsaved changes in memory.
        /// </summary>
        private void NCO_Draw(object sender, EventArgs e)
        {
            if (tilesNcoDraw.Checked && !NCO.Modified)
            {
                NcoOpen();
            }
            ShouldRedraw();
        }

        private void NCO_DrawSoundings(object sender, EventArgs e)
        {
            ShouldRedraw();
        }

        private void NCO_TransparencyChanged(object sender, EventArgs e)
        {
            menuNcoTransparency.DroppedDown = false;
            float value = GetNcoTransparency();
            if (ClassDisplay.ncoTransparency != value)
            {
                formSettings.NcoTransparency = menuNcoTransparency.SelectedIndex;
                ClassDisplay.ncoTransparency = value;
                ShouldRedraw();
            }
        }

        /// <summary>
        /// Esc while adding an area: the drawn vertices become an area through the NCO object
        /// dialog. Fewer than two vertices make no area.
        /// </summary>
        private static void NcoAreaFinished()
        {
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            List<ClassCoordinate> coordinates = mp.NCO.GetAreaCoordinates();
            if (coordinates.Count > 1)
            {
                using FormNcoObjects ncoform = new FormNcoObjects();
                ncoform.SetData(mp.NCO, NCOMODE.AddArea, coordinates[0].lat, coordinates[0].lon);
                if (ncoform.ShowDialog(mp) == DialogResult.OK)
                {
                    ClassNcoArea area = ncoform.GetArea();
                    // GetAreaCoordinates is the list that is cleared below, so the area gets a copy.
                    area.Coordinates = new List<ClassCoordinate>(coordinates);
                    area.UpdateBound();
                    mp.NCO.AddToAreas(area);
                }
            }
            mp.NCO.AreaCoordinatesClear();
            mp.ShouldRedraw();
        }

        /// <summary>
        /// Esc while adding a line: the drawn vertices become a line through the NCO object dialog.
        /// A line that crosses a stored line of the same object class is refused and its vertices
        /// are kept, so they can be undone with U.
        /// </summary>
        private static void NcoLineFinished()
        {
            FormMarinePlotter mp = ClassForms.formMarinePlotter;
            List<ClassCoordinate> coordinates = mp.NCO.GetLineCoordinates();
            if (coordinates.Count > 1)
            {
                using FormNcoObjects ncoform = new FormNcoObjects();
                ncoform.SetData(mp.NCO, NCOMODE.AddLine, coordinates[0].lat, coordinates[0].lon);
                if (ncoform.ShowDialog(mp) == DialogResult.OK)
                {
                    ClassNcoLine line = ncoform.GetLine();
                    if (mp.NCO.LinesIntersect(line.acronym))
                    {
                        MessageBox.Show(mp, string.Format("The line crosses another {0} line.", line.acronym), "Could not add the line", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        mp.ShouldRedraw();
                        return;
                    }
                    line.Coordinates = new List<ClassCoordinate>(coordinates);
                    line.UpdateBound();
                    mp.NCO.AddToLines(line);
                }
            }
            mp.NCO.LineCoordinatesClear();
            mp.ShouldRedraw();
        }

        // Plot context menu: the NCO object selected with a left click in an editor mode.

        /// <summary>
        /// Shows the NCO items while the editor is active and an object is selected, and Paste
        /// while a copy of the editor mode's kind is held.
        /// </summary>
        private void NCO_ContextMenuOpening(object sender, CancelEventArgs e)
        {
            bool active = NCO.NcoMode != NCOMODE.None && ClassForms.formNcoEditor.Visible;
            bool selected = active && (ncoSelectedSounding != null || ncoSelectedPoints.Count > 0 || ncoSelectedLine != null || ncoSelectedArea != null);
            bool copied = active && NcoCopied();
            contextNcoEdit.Visible = selected && ncoSelectedSounding == null;
            contextNcoCut.Visible = selected;
            contextNcoCopy.Visible = selected;
            contextNcoDelete.Visible = selected;
            contextNcoPaste.Visible = copied;
            toolStripMenuItem96.Visible = selected || copied;
            toolStripMenuItem94.Visible = selected;
        }

        private void NCO_ContextEdit(object sender, EventArgs e)
        {
            using FormNcoObjects ncoform = new FormNcoObjects();
            if (ncoSelectedPoints.Count > 0)
            {
                foreach (ClassNcoPoint point in ncoSelectedPoints)
                {
                    ncoform.SetData(NCO, NCOMODE.EditPointAttributes, point);
                    if (ncoform.ShowDialog(this) == DialogResult.OK)
                    {
                        point.min = ncoform.Min;
                        point.max = ncoform.Max;
                    }
                }
            }
            else if (ncoSelectedLine != null)
            {
                ncoform.SetData(NCO, NCOMODE.EditLineAttributes, ncoSelectedLine);
                if (ncoform.ShowDialog(this) == DialogResult.OK)
                {
                    ncoSelectedLine.min = ncoform.Min;
                    ncoSelectedLine.max = ncoform.Max;
                }
            }
            else if (ncoSelectedArea != null)
            {
                ncoform.SetData(NCO, NCOMODE.EditAreaAttributes, ncoSelectedArea);
                if (ncoform.ShowDialog(this) == DialogResult.OK)
                {
                    ncoSelectedArea.min = ncoform.Min;
                    ncoSelectedArea.max = ncoform.Max;
                }
            }
            ShouldRedraw();
        }

        private void NCO_ContextCopy(object sender, EventArgs e)
        {
            if (ncoSelectedSounding != null)
            {
                ncoCopiedSounding = ncoSelectedSounding.Copy();
                ClassForms.formNcoEditor.EnablePaste(NCOMODE.EditSoundingCopy);
            }
            else if (ncoSelectedPoints.Count > 0)
            {
                ncoCopiedPoints = new List<ClassNcoPoint>();
                foreach (ClassNcoPoint point in ncoSelectedPoints)
                {
                    ncoCopiedPoints.Add(point.Copy());
                }
                ClassForms.formNcoEditor.EnablePaste(NCOMODE.EditPointCopy);
            }
            else if (ncoSelectedLine != null)
            {
                ncoCopiedLine = ncoSelectedLine.Copy();
                ClassForms.formNcoEditor.EnablePaste(NCOMODE.EditLineCopy);
            }
            else if (ncoSelectedArea != null)
            {
                ncoCopiedArea = ncoSelectedArea.Copy();
                ClassForms.formNcoEditor.EnablePaste(NCOMODE.EditAreaCopy);
            }
        }

        private void NCO_ContextCut(object sender, EventArgs e)
        {
            NCO_ContextCopy(sender, e);
            NCO_ContextDelete(sender, e);
        }

        private void NCO_ContextDelete(object sender, EventArgs e)
        {
            if (ncoSelectedSounding != null)
            {
                NCO.Delete(ncoSelectedSounding);
            }
            foreach (ClassNcoPoint point in ncoSelectedPoints)
            {
                NCO.Delete(point);
            }
            if (ncoSelectedLine != null)
            {
                NCO.Delete(ncoSelectedLine);
            }
            if (ncoSelectedArea != null)
            {
                NCO.Delete(ncoSelectedArea);
            }
            ncoSelectedSounding = null;
            ncoSelectedPoints.Clear();
            ncoSelectedLine = null;
            ncoSelectedLinePoint = null;
            ncoSelectedArea = null;
            ncoSelectedAreaPoint = null;
            ShouldRedraw();
        }

        /// <summary>
        /// Pastes the held copy of the editor mode's kind at the right-click position; lines and
        /// areas are moved so that their first vertex lands there.
        /// </summary>
        private void NCO_ContextPaste(object sender, EventArgs e)
        {
            double lat = GetLatFromY(plotMouseBU.Y);
            double lon = GetLonFromX(plotMouseBU.X);
            string kind = NCO.NcoMode.ToString();
            if (kind.Contains("Area") && ncoCopiedArea != null)
            {
                ClassNcoArea area = ncoCopiedArea.Copy();
                NcoShift(area.Coordinates, lat, lon);
                area.UpdateBound();
                NCO.AddToAreas(area);
            }
            else if (kind.Contains("Line") && ncoCopiedLine != null)
            {
                ClassNcoLine line = ncoCopiedLine.Copy();
                NcoShift(line.Coordinates, lat, lon);
                line.UpdateBound();
                NCO.AddToLines(line);
            }
            else if (kind.Contains("Sounding") && ncoCopiedSounding != null)
            {
                ClassNcoSounding sounding = ncoCopiedSounding.Copy();
                sounding.lat = lat;
                sounding.lon = lon;
                NCO.AddToSoundings(sounding);
            }
            else if (kind.Contains("Point"))
            {
                foreach (ClassNcoPoint copied in ncoCopiedPoints)
                {
                    ClassNcoPoint point = copied.Copy();
                    point.PdLat = lat;
                    point.PdLon = lon;
                    NCO.AddToPoints(point);
                }
            }
            ShouldRedraw();
        }

        /// <summary>
        /// True when a copy of the kind of object the editor mode works on is held.
        /// </summary>
        private bool NcoCopied()
        {
            string kind = NCO.NcoMode.ToString();
            if (kind.Contains("Area")) return ncoCopiedArea != null;
            if (kind.Contains("Line")) return ncoCopiedLine != null;
            if (kind.Contains("Sounding")) return ncoCopiedSounding != null;
            if (kind.Contains("Point")) return ncoCopiedPoints.Count > 0;
            return false;
        }

        private static void NcoShift(List<ClassCoordinate> coordinates, double lat, double lon)
        {
            double latD = lat - coordinates[0].lat;
            double lonD = lon - coordinates[0].lon;
            foreach (ClassCoordinate c in coordinates)
            {
                c.lat += latD;
                c.lon += lonD;
            }
        }
    }
}

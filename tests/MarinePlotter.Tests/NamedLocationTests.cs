/*
 * Drives the named locations window of a running program, always through its UI thread. Each test
 * writes small locations, CSV or names files into a folder of its own and sets up answers for the
 * file, message and form dialogs before the click that shows them. It then reads the window's grid
 * back as rows of strings. The constructor opens the window from the main Display menu, and
 * Dispose turns every plot mode off and closes the file, so each test starts from an empty window.
 * Plot checks use the main form's map conversions and sample its picture's pixels after waiting
 * for redraws to end.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static MarinePlotter.Tests.TestMcgCharts;

namespace MarinePlotter.Tests
{
    /// <summary>
    /// The named locations window (jobs P1-P7): its locations files, gazetteer imports and
    /// extraction, finding and marking, and the locations added, moved and deleted on the plot.
    /// </summary>
    [Collection("Program")]
    public class NamedLocationTests : IDisposable
    {
        private readonly RunningProgram program;
        private readonly string folder;

        public NamedLocationTests(RunningProgram program)
        {
            this.program = program;
            // Eight hex digits of a new GUID give each test instance its own folder under the
            // program's data folder, so files written by one test never meet another's.
            folder = Path.Combine(RunningProgram.DataFolder, "named locations tests", Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(folder);
            // The window is opened only once the UI thread is ready, and the menu click runs on
            // that thread through program.Ui like every other control access here.
            program.WaitForUiThread();
            program.Ui(() => Menu(program.Form, "Display", "Named locations...").PerformClick());
        }

        public void Dispose()
        {
            // Dialog answers that the test set up but did not use are cleared, so the next test
            // starts with none waiting.
            RunningProgram.ClearAnswers();
            program.Ui(() =>
            {
                // The modified flag is reset and every mode button unchecked before FileClose, so
                // the close starts from a window with no edit pending and no plot mode on; the
                // main form's named locations menu is switched off as well.
                SetField(Form, "bModified", false);
                Form.buttonAdd.Checked = false;
                Form.buttonSelectMarks.Checked = false;
                Form.buttonMoveLatLon.Checked = false;
                Form.buttonMark.Checked = false;
                program.Form.SetNameLocationsMenu(false);
                Call(Form, "FileClose");
                Form.Close();
            });
        }

        private FormNamedLocations Form => ClassForms.formNamedLocation;
        private DataGridView Table => Field<DataGridView>(Form, "dataGridView");

        /// <summary>
        /// Every data row is read on the UI thread, leaving out the grid's empty new row and
        /// turning null cells into empty strings, so a row can be compared whole with a string
        /// array; column 1 holds the name and columns 6 and 7 the latitude and longitude as text.
        /// </summary>
        private string[][] Rows => program.Ui(() => Table.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
            .Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => (string)c.Value ?? "").ToArray()).ToArray());

        private string[] Names => Rows.Select(r => r[1]).ToArray();

        /// <summary>Opens the window's File menu (its opening enables the items) and picks an item.</summary>
        private void Click(string item) => program.Ui(() =>
        {
            // The argument is the form's field name for the item, not the item's text.
            ToolStripItem menuItem = Field<ToolStripItem>(Form, item);
            var owner = (ToolStripDropDownItem)menuItem.OwnerItem;
            // An item with no owner is clicked without opening any menu.
            owner?.ShowDropDown();
            menuItem.PerformClick();
            owner?.HideDropDown();
        });

        /// <summary>
        /// Writes one self-closing item element per attribute string, each on its own CRLF line,
        /// with no enclosing root element, and returns the path for Open or a dialog answer.
        /// </summary>
        private string Locations(string name, params string[] items)
        {
            string pathname = Path.Combine(folder, name + ".locations");
            File.WriteAllText(pathname, string.Concat(items.Select(i => "<item " + i + " />\r\n")));
            return pathname;
        }

        /// <summary>
        /// Harbour and Bay carry scale and display attributes; Cape has neither, which the merge
        /// test uses to see the default scale.
        /// </summary>
        private const string Harbour = "type=\"HBR\" location=\"Test Harbour\" country=\"FR\" scale=\"12\" display=\"14\" lat=\"43.500000\" lon=\"7.100000\"";
        private const string Bay = "type=\"BAY\" location=\"Quiet Bay\" country=\"FR\" scale=\"11\" display=\"12\" lat=\"43.400000\" lon=\"7.200000\"";
        private const string Cape = "type=\"CAPE\" location=\"Cape Test\" country=\"IT\" lat=\"44.000000\" lon=\"8.000000\"";

        private void Open(string pathname)
        {
            // The file dialog's answer is set before the click that shows the dialog.
            AnswerFileDialog(pathname);
            Click("fileOpen");
        }

        [Fact]
        public void ALocationsFileIsOpenedMergedSavedAndClosed()
        {
            Assert.True(program.Ui(() => Form.Visible));
            Open(Locations("coast", Harbour, Bay));
            Assert.Equal(new[] { "Test Harbour", "Quiet Bay" }, Names);
            // The title shows the file name in upper case: coast.locations gives COAST.
            Assert.Equal("Named Locations: COAST", program.Ui(() => Form.Text));

            // A merge adds the locations at new positions only.
            AnswerFileDialog(Locations("more", Bay, Cape));
            // Merging more (Bay, Cape) into coast (Harbour, Bay) gives three rows, because Bay is
            // already there at the same position.
            Click("mergeToolStripMenuItem");
            Assert.Equal(new[] { "Test Harbour", "Quiet Bay", "Cape Test" }, Names);
            // A missing scale is read as 10.
            Assert.Equal("10", Rows[2][4]);

            string saved = Path.Combine(folder, "saved.locations");
            AnswerFileDialog(saved);
            Click("fileSaveAs");
            // Splitting on "<item" gives one piece more than there are items, so three saved items
            // leave four pieces.
            Assert.Equal(3, File.ReadAllText(saved).Split(new[] { "<item" }, StringSplitOptions.None).Length - 1);

            // Closing empties the grid; reopening the saved file shows that the attributes survive
            // the round trip, with column 2 and the last column empty for an item that had
            // neither.
            Click("fileClose");
            Assert.Empty(Rows);
            Open(saved);
            Assert.Equal(new[] { "Test Harbour", "Quiet Bay", "Cape Test" }, Names);
            Assert.Equal(new[] { "HBR", "Test Harbour", "", "FR", "12", "14", "43.500000", "7.100000", "" }, Rows[0]);
        }

        [Fact]
        public void ACsvGazetteerIsImportedConvertedAndToggled()
        {
            // A comma-separated gazetteer whose header starts with RC; the PPL row is the one
            // whose type is not taken.
            string csv = Path.Combine(folder, "gazetteer.txt");
            File.WriteAllLines(csv, new[]
            {
                "RC,UFI,LAT,LONG,DSG,CC1,ADM1,FULL_NAME_RO,NOTE",
                "1,100,43.5,7.1,HBR,FR,B8,Port Test,",
                "1,101,43.4,7.2,BAY,FR,B8,Baie Test,calm",
                "1,102,43.3,7.3,PPL,FR,B8,Village Test,",
            });
            // The separator question is answered Yes before the import raises it.
            AnswerMessage("Verify value separation character", "Yes");
            AnswerFileDialog(csv);
            Click("fileImportCSV");
            DataGridView raw = Field<DataGridView>(Form, "csvDGV");
            // Only the rows of the coastal types are taken.
            Assert.Equal(2, program.Ui(() => raw.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow)));
            Assert.Equal("RC", program.Ui(() => raw.Columns[0].HeaderText));

            AnswerForm<FormNamedLocationsColumns>(f => "Okay");
            Click("fileConvertCSV");
            // In the converted row, ADM1 B8 goes into column 2 and CC1 FR into column 3, the scale
            // defaults to 10, the display stays empty, and lat and lon keep their CSV text 43.5
            // and 7.1 rather than six decimals.
            Assert.Equal(new[] { "HBR", "Port Test", "B8", "FR", "10", "", "43.5", "7.1", "" }, Rows[0]);
            // The NOTE field lands in the last column.
            Assert.Equal("calm", Rows[1][8]);
            // The converted locations can be plotted.
            Assert.True(program.Ui(() => Field<ToolStripButton>(Form, "buttonPlotAll").Enabled));

            // fileToggle switches between the converted grid and the raw csvDGV: the first click
            // shows the raw grid and the second hides it.
            Click("fileToggle");
            Assert.True(program.Ui(() => raw.Visible));
            Click("fileToggle");
            Assert.False(program.Ui(() => raw.Visible));
        }

        [Fact]
        public void ACsvFileMustStartWithTheRcColumn()
        {
            // A semicolon file whose header starts with NAME is refused after the separator
            // question; the error box is answered OK and its text is collected in Messages.
            string csv = Path.Combine(folder, "other.csv");
            File.WriteAllLines(csv, new[] { "NAME;LAT;LONG", "Port;43.5;7.1" });
            AnswerMessage("Verify value separation character", "Yes");
            AnswerMessage("Could not import the csv-file data", "OK");
            AnswerFileDialog(csv);
            Click("fileImportCSV");
            Assert.Contains(Messages, m => m.Contains("Expect \"RC\" for the first column name."));
            // The title does not take the refused file's name.
            Assert.NotEqual("Named Locations: OTHER CSV", program.Ui(() => Form.Text));
        }

        [Fact]
        public void CountryNamesAreImportedAndDisplayed()
        {
            // Country rows are Country, Capital, Code, Region, Lat, Lon; the quoted name keeps its
            // comma, and the Nowhere row, which has no coordinates, is left out.
            string countries = Path.Combine(folder, "countries.csv");
            File.WriteAllLines(countries, new[]
            {
                "Country,Capital,Code,Region,Lat,Lon",
                "France,Paris,FR,Europe,46.0,2.0",
                "\"Italy, Republic of\",Rome,IT,Europe,42.8,12.8",
                "Nowhere,,,,,",
            });
            AnswerFileDialog(countries);
            Click("importCountryNamesToolStripMenuItem");
            Assert.Equal(new[] { "France", "Italy, Republic of" }, Names);
            // Each country becomes a PCLI row with the capital in column 3, scale 9 and display 2,
            // and the coordinates kept exactly as written.
            Assert.Equal(new[] { "PCLI", "France", "", "Paris", "9", "2", "46.0", "2.0", "" }, Rows[0]);

            string names = Path.Combine(folder, "countries.locations");
            AnswerFileDialog(names);
            Click("fileSaveAs");
            // The saved path is answered again ahead of the display button; once checked, the
            // button fills countryNameList with both names in file order, and a second press
            // empties it.
            AnswerFileDialog(names);
            program.Ui(() => Form.buttonDisplayCountryNames.PerformClick());
            Assert.True(program.Ui(() => Form.buttonDisplayCountryNames.Checked));
            Assert.Equal(new[] { "France", "Italy, Republic of" }, Form.countryNameList.Select(c => c.name));

            program.Ui(() => Form.buttonDisplayCountryNames.PerformClick());
            Assert.Empty(Form.countryNameList);
        }

        [Fact]
        public void ExtractTakesTheLocationsOfTheChosenTypesFromANamesFile()
        {
            // A names file with tab-separated fields: lat 3, lon 4, classification 9, type 10,
            // country 12, designation 20, name 22, date 29.
            string Line(string lat, string lon, string type, string name)
            {
                // Builds a line of 30 tab-separated fields, all empty except those set here, so
                // the type and name vary per line while classification, country and date stay
                // fixed.
                var f = Enumerable.Repeat("", 30).ToArray();
                f[0] = "1"; f[3] = lat; f[4] = lon; f[9] = "H"; f[10] = "H"; f[12] = "FR"; f[20] = type; f[22] = name; f[29] = "2010-01-01";
                return string.Join("\t", f);
            }
            string names = Path.Combine(folder, "names.txt");
            File.WriteAllLines(names, new[]
            {
                Line("43.5", "7.1", "Anchorage", "Rade Anchorage"),
                Line("43.4", "7.2", "Windmill", "Old Windmill"),
                // A line that ends after its longitude, its trailing fields empty, is skipped.
                "2\t\t\t43.6\t7.3",
                Line("43.3", "7.3", "Anchorage", "Baie Anchorage"),
            });

            // The three form answers are used in order: the extractor is given the file and
            // extracts, the types dialog is accepted, and the extractor, shown again, must list
            // Windmill as skipped before it is closed.
            AnswerForm<FormNamedLocationExtractor>(f => { Field<TextBox>(f, "textBoxFile").Text = names; return "Extract..."; });
            AnswerForm<FormNamedLocationType>(f => "Okay");
            AnswerForm<FormNamedLocationExtractor>(f =>
            {
                Assert.Equal(new[] { "Windmill" }, Field<CheckedListBox>(f, "checkedListBoxSkipped").Items.Cast<string>());
                return "Close";
            });
            Click("fileExtract");

            // Names lose their type word, so Rade Anchorage becomes Rade and Baie Anchorage
            // becomes Baie, with Anchorage in the type column; Old Windmill is not taken and the
            // short line adds nothing.
            Assert.Equal(new[] { "Rade", "Baie" }, Names);
            Assert.Equal("Anchorage", Rows[0][0]);
            Assert.Equal("43.5", Rows[0][6]);
        }

        [Fact]
        public void FindGoesToEachMatchAndGoToAndResetUseTheView()
        {
            Open(Locations("find", Harbour, Bay, Cape));
            ToolStripTextBox find = Field<ToolStripTextBox>(Form, "textBoxFind");
            // The empty box is laid out at its width, so it is drawn and can be clicked into.
            Assert.Equal(100, program.Ui(() => find.TextBox.Width));

            // Matching ignores case: test finds Test Harbour first, whose scale 12 becomes the
            // view's scale and whose latitude 43.5 becomes the centre.
            program.Ui(() => find.Text = "test");
            program.Ui(() => Field<ToolStripButton>(Form, "buttonFind").PerformClick());
            Assert.Equal(43.5, program.Ui(() => program.Form.MP.GetCenterLat()), 4);
            Assert.Equal(12f, program.Ui(() => program.Form.MP.GetScale()));
            // Enter in the find box finds the next one.
            program.Ui(() => Call(find, "OnKeyUp", new KeyEventArgs(Keys.Return)));
            Assert.Equal(44.0, program.Ui(() => program.Form.MP.GetCenterLat()), 4);
            Assert.Equal("Cape Test", program.Ui(() => Form.GetSelectedLocationName()));

            program.Ui(() => find.Text = "no such place");
            program.Ui(() => Field<ToolStripButton>(Form, "buttonFind").PerformClick());
            // A search with no match turns the box light pink.
            Assert.Equal(Color.LightPink, program.Ui(() => find.BackColor));

            // Go to centres the view on the selected row, here Quiet Bay at longitude 7.2.
            program.Ui(() => { Table.ClearSelection(); Table.Rows[1].Selected = true; });
            program.Ui(() => Field<ToolStripMenuItem>(Form, "buttonGoto").PerformClick());
            Assert.Equal(7.2, program.Ui(() => program.Form.MP.GetCenterLon()), 4);

            // Reset moves the selected location to the centre of the view.
            program.Ui(() => program.Form.SetCenter(43.45, 7.15));
            AnswerMessage("Reset the select row", "Yes");
            program.Ui(() => Field<ToolStripMenuItem>(Form, "buttonResetLocation").PerformClick());
            // Reset writes the view centre into the row with six decimals, so 43.45 becomes
            // 43.450000.
            Assert.Equal("43.450000", Rows[1][6]);
            Assert.Equal("7.150000", Rows[1][7]);
        }

        [Fact]
        public void MarkAndPlotAllDrawTheLocations()
        {
            Open(Locations("marks", Harbour, Bay));
            program.Ui(() => program.Form.DisplayLocation(43.45, 7.15, 10));
            // The view is drawn in the background; the marks go on top of it when it is done.
            program.Pump(3000);

            program.Ui(() => Form.buttonMark.PerformClick());
            Assert.True(program.Ui(() => Form.buttonMark.Checked));
            // The redraw the marks asked for is done before Plot-All is pressed.
            Redrawn();
            program.Ui(() => Field<ToolStripButton>(Form, "buttonPlotAll").PerformClick());
            Assert.True(program.Ui(() => Field<ToolStripButton>(Form, "buttonPlotAll").Checked));
            // The harbour's pixel is found by truncating the map coordinates. The loop then checks
            // a 6 by 6 square, from two pixels left and above to three right and below, so a mark
            // shifted by rounding still falls inside.
            Point harbour = program.Ui(() => new Point((int)program.Form.GetXfromLon(7.1), (int)program.Form.GetYfromLat(43.5)));
            Bitmap shown = program.Ui(() => (Bitmap)Field<PictureBox>(program.Form, "plot").Image.Clone());
            bool red = false;
            for (int x = harbour.X - 2; x <= harbour.X + 3; x++)
                for (int y = harbour.Y - 2; y <= harbour.Y + 3; y++)
                {
                    Color c = shown.GetPixel(x, y);
                    // A pixel counts as red when R is above 200 and both G and B are below 80.
                    red |= c.R > 200 && c.G < 80 && c.B < 80;
                }
            Assert.True(red, "the harbour is marked");

            // The names stay while Plot-All is checked, also when the vessel is drawn again.
            PictureBox plot = Field<PictureBox>(program.Form, "plot");
            int Label()
            {
                // Counts LightGray pixels in the box 11 to 39 pixels right of the harbour and 16
                // to 29 above it, 29 by 14 or 406 pixels; more than 50 means the name label is
                // drawn there.
                Bitmap image = program.Ui(() => (Bitmap)plot.Image.Clone());
                int n = 0;
                for (int x = harbour.X + 11; x < harbour.X + 40; x++)
                    for (int y = harbour.Y - 29; y < harbour.Y - 15; y++)
                        n += image.GetPixel(x, y).ToArgb() == Color.LightGray.ToArgb() ? 1 : 0;
                return n;
            }
            // Once the label shows, the current Image object is kept so that the redraw forced by
            // the timer handler can be recognised as a new image.
            RunningProgram.WaitUntil(() => Label() > 50, 30);
            Image drawn = program.Ui(() => plot.Image);
            // Timer_ShouldDrawAisGps is invoked directly with a null sender, and the wait ends
            // when the plot holds a different Image object.
            program.Ui(() => Call(program.Form, "Timer_ShouldDrawAisGps", null, EventArgs.Empty));
            RunningProgram.WaitUntil(() => program.Ui(() => plot.Image != drawn), 30);
            Assert.True(Label() > 50, "the harbour's name is shown");

            // A second press unchecks Plot-All.
            program.Ui(() => Field<ToolStripButton>(Form, "buttonPlotAll").PerformClick());
            Assert.False(program.Ui(() => Field<ToolStripButton>(Form, "buttonPlotAll").Checked));
        }

        [Fact]
        public void FindRingsTheLocationAndTheRedrawKeepsTheRingOnItsRow()
        {
            // A single rock lies in the middle of the earlier views; finding it by name centres
            // the view on it and rings it.
            Open(Locations("rocks", "type=\"RK\" location=\"Tern Rock\" country=\"FR\" scale=\"12\" display=\"12\" lat=\"43.450000\" lon=\"7.150000\""));
            program.Ui(() => Field<ToolStripTextBox>(Form, "textBoxFind").Text = "Tern");
            program.Ui(() => Field<ToolStripButton>(Form, "buttonFind").PerformClick());
            // The redraw the new view asked for is done.
            Redrawn();
            // Px rounds to the nearest pixel, unlike the truncation used in the mark test.
            Point rock = Px(43.45, 7.15);
            Bitmap shown = program.Ui(() => (Bitmap)Field<PictureBox>(program.Form, "plot").Image.Clone());
            // The ring, 7 to 9 pixels out, is red on each side of the rock.
            bool Red(int dx, int dy) => Enumerable.Range(6, 5).Any(r =>
            {
                // Each side is sampled at radii 6 to 10 along one axis, and a single red pixel
                // among the five is enough; Red(1, 0), for example, reads rock.X+6 through
                // rock.X+10 on the rock's row.
                Color c = shown.GetPixel(rock.X + dx * r, rock.Y + dy * r);
                return c.R > 200 && c.G < 80 && c.B < 80;
            });
            Assert.True(Red(1, 0) && Red(-1, 0) && Red(0, 1) && Red(0, -1), "Tern Rock is ringed");

            // Reset moves the rock to the centre of the view; the next redraw rings it there only.
            program.Ui(() => program.Form.SetCenter(program.Form.GetLatFromY(rock.Y - 60), program.Form.GetLonFromX(rock.X - 60)));
            AnswerMessage("Reset the select row", "Yes");
            program.Ui(() => Field<ToolStripMenuItem>(Form, "buttonResetLocation").PerformClick());
            // A new overlay is asked for before waiting, so the redraw uses the row's new
            // position.
            program.Ui(() => program.Form.ShouldDrawNewOverlay());
            Redrawn();
            // The old place is converted after the redraw, in the view SetCenter made. The new
            // place comes from the row's text, parsed with the invariant culture because it is
            // written with a dot.
            Point old = Px(43.45, 7.15);
            rock = Px(double.Parse(Rows[0][6], CultureInfo.InvariantCulture), double.Parse(Rows[0][7], CultureInfo.InvariantCulture));
            shown = program.Ui(() => (Bitmap)Field<PictureBox>(program.Form, "plot").Image.Clone());
            Assert.True(Red(1, 0) && Red(-1, 0) && Red(0, 1) && Red(0, -1), "Tern Rock is ringed where Reset put it");
            // rock is pointed back at the old place so that Red samples around it, where none of
            // the four sides may be red.
            rock = old;
            Assert.False(Red(1, 0) || Red(-1, 0) || Red(0, 1) || Red(0, -1), "Tern Rock's old place is not ringed");
        }

        /// <summary>Waits until the redraw asked for is done.</summary>
        private void Redrawn() => RunningProgram.WaitUntil(() => program.Ui(() => !Field<bool>(program.Form, "paintBusy") && Field<System.Collections.IList>(program.Form, "paintQueue").Count == 0), 30);

        private Point Px(double lat, double lon) => program.Ui(() => new Point((int)Math.Round(program.Form.GetXfromLon(lon)), (int)Math.Round(program.Form.GetYfromLat(lat))));

        /// <summary>
        /// Sends move, press and release at the same point to the plot's handlers, so a mode that
        /// acts on a click already has the pointer there.
        /// </summary>
        private void LeftClick(Point p) => program.Ui(() =>
        {
            Control plot = Field<Control>(program.Form, "plot");
            Mouse(plot, "MouseMove", MouseButtons.None, p);
            Mouse(plot, "MouseDown", MouseButtons.Left, p);
            Mouse(plot, "MouseUp", MouseButtons.Left, p);
        });

        [Fact]
        public void LocationsAreAddedMovedAndDeletedOnThePlot()
        {
            Open(Locations("edit", Harbour, Bay, Cape));
            program.Ui(() => program.Form.DisplayLocation(43.45, 7.15, 10));

            // Add mode replaces the plot's context menu with the named locations one.
            program.Ui(() => Form.buttonAdd.PerformClick());
            Assert.Same(Field<ContextMenuStrip>(program.Form, "contextNamedLocations"), program.Ui(() => Field<Control>(program.Form, "plot").ContextMenuStrip));
            Point p = Px(43.46, 7.16);
            // One left click adds a fourth row whose latitude is the clicked pixel converted back
            // and written with six decimals, which need not be exactly 43.46; the add mode then
            // turns itself off.
            LeftClick(p);
            Assert.Equal(4, Rows.Length);
            Assert.Equal(program.Ui(() => program.Form.GetLatFromY(p.Y)).ToString("F6", CultureInfo.InvariantCulture), Rows[3][6]);
            Assert.False(program.Ui(() => Form.buttonAdd.Checked));

            // Move: the selected location goes where the mouse is released; the press selects it.
            program.Ui(() => Form.buttonMoveLatLon.PerformClick());
            Point bay = Px(43.4, 7.2), to = Px(43.42, 7.22);
            program.Ui(() =>
            {
                Control plot = Field<Control>(program.Form, "plot");
                // No move comes between the press and the release. The press at Quiet Bay selects
                // it, the release at to sets its new position, and the Move mode ends after one
                // move.
                Mouse(plot, "MouseDown", MouseButtons.Left, bay);
                Mouse(plot, "MouseUp", MouseButtons.Left, to);
            });
            Assert.Equal(program.Ui(() => program.Form.GetLatFromY(to.Y)).ToString("F6", CultureInfo.InvariantCulture), Rows[1][6]);
            Assert.False(program.Ui(() => Form.buttonMoveLatLon.Checked));

            // Row 1 is still Quiet Bay, now at its moved position; its delete confirmation is
            // answered Yes.
            program.Ui(() => { Table.ClearSelection(); Table.Rows[1].Selected = true; });
            AnswerMessage("Delete the select row", "Yes");
            program.Ui(() => Form.buttonDelete.PerformClick());
            Assert.DoesNotContain("Quiet Bay", Names);

            // Delete a type: every location of the type named goes.
            AnswerForm<FormNamedLocationsTypeQuery>(f => { f.textBoxType.Text = "CAPE"; return "Okay"; });
            program.Ui(() => Field<ToolStripMenuItem>(Form, "buttonDeleteType").PerformClick());
            Assert.DoesNotContain("Cape Test", Names);
            // Two rows remain: Test Harbour and the location added by the click.
            Assert.Equal(2, Rows.Length);
        }

        // Select marks stays the mode that is on: a drag over a location asks to delete it.
        [Fact]
        public void SelectMarksDeletesTheLocationsDraggedOver()
        {
            Open(Locations("select", Harbour, Bay));
            program.Ui(() => program.Form.DisplayLocation(43.45, 7.15, 10));
            program.Ui(() => Form.buttonSelectMarks.PerformClick());
            AnswerMessage("delete the [1] selected Named Locations?", "Yes");
            // The box from 43.51, 7.09 to 43.49, 7.11 encloses Test Harbour at 43.5, 7.1 but not
            // Quiet Bay at 43.4, 7.2, so the confirmation names one location.
            Point from = Px(43.51, 7.09), to = Px(43.49, 7.11);
            program.Ui(() =>
            {
                Control plot = Field<Control>(program.Form, "plot");
                Mouse(plot, "MouseDown", MouseButtons.Left, from);
                // The move with the left button held spans the box between the press and the
                // release.
                Mouse(plot, "MouseMove", MouseButtons.Left, to);
                Mouse(plot, "MouseUp", MouseButtons.Left, to);
            });
            Assert.Equal(new[] { "Quiet Bay" }, Names);
        }

        // Entry > Add, a click on the new row's Type cell (the types dialog, then the cell in edit),
        // Delete, and a click on the next row added: the edited row is gone from the table, and
        // the program still answers after its finalizers have run.
        [Fact]
        public void ARowDeletedWhileItsTypeIsEditedLeavesTheTableUsable()
        {
            // The window starts empty in this test, so the click adds row 0.
            program.Ui(() => program.Form.DisplayLocation(43.45, 7.15, 10));
            program.Ui(() => Form.buttonAdd.PerformClick());
            LeftClick(Px(43.46, 7.16));
            FormNamedLocationType types = null;
            // The types dialog is kept when it is answered Cancel, so its disposal can be checked
            // at the end.
            AnswerForm<FormNamedLocationType>(f => { types = f; return "Cancel"; });
            program.Ui(() =>
            {
                // The cell-click handler is invoked for column 0 of row 0, the Type cell, and the
                // cell is then put into edit mode before the row is deleted.
                Call(Form, "DataGridView_CellClick", Table, new DataGridViewCellEventArgs(0, 0));
                Table.BeginEdit(true);
            });
            AnswerMessage("Delete the select row", "Yes");
            program.Ui(() => Form.buttonDelete.PerformClick());

            program.Ui(() => Form.buttonAdd.PerformClick());
            LeftClick(Px(43.47, 7.17));
            // Moving CurrentCell to cell 1 of the new row makes the grid change its current cell
            // after the deletion.
            program.Ui(() => Table.CurrentCell = Table.Rows[0].Cells[1]);
            // Only the second location is left, and its latitude comes from the second click.
            Assert.Equal(program.Ui(() => program.Form.GetLatFromY(Px(43.47, 7.17).Y)).ToString("F6", CultureInfo.InvariantCulture), Rows.Single()[6]);
            // The types dialog is disposed when closed, not left to Mono's finalizer thread.
            Assert.True(program.Ui(() => types.IsDisposed));
            program.CollectGarbage();
        }

        [Fact]
        public void TheTypesAndCountryCodesListsAreShown()
        {
            // The types dialog is only checked for an Anchorage entry, then cancelled.
            AnswerForm<FormNamedLocationType>(f =>
            {
                Assert.Contains("Anchorage", f.comboBox.Items.Cast<string>());
                return "Cancel";
            });
            program.Ui(() => Field<ToolStripButton>(Form, "buttonTypes").PerformClick());

            AnswerForm<FormNamedLocationsCountryCodes>(f =>
            {
                DataGridView codes = Field<DataGridView>(f, "dataGridView");
                // Typing fr in the find box filters the codes grid by row visibility: FR with
                // France stays visible, so the match ignores case, and IT is hidden.
                Field<TextBox>(f, "textBoxFind").Text = "fr";
                Assert.Contains(codes.Rows.Cast<DataGridViewRow>().Where(r => r.Visible), r => (string)r.Cells[0].Value == "FR" && (string)r.Cells[2].Value == "France");
                Assert.DoesNotContain(codes.Rows.Cast<DataGridViewRow>().Where(r => r.Visible), r => (string)r.Cells[0].Value == "IT");
                return "Close";
            });
            program.Ui(() => Field<ToolStripMenuItem>(Form, "countryCodesToolStripMenuItem").PerformClick());
        }
    }
}

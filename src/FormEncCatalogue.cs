/*
 * Lists the ENC charts of a folder in a grid and keeps a matching ClassCatalogues in the field
 * catalogue, which can be saved to and reopened from ENC.catalogue in that folder. The grid is
 * filled from one of four sources: a product xml-file (ParseCatalogueXML reads each cell through
 * AddToDataGridView into LoadCatalogueCallback), a Catalog.031 file (ParseCatalogue031, also
 * through LoadCatalogueCallback), a scan of the folder's .000 chart files (LoadEncCatalogue), or
 * the saved catalogue (Catalogue_Open into LoadTable). Long loops run on the UI thread and call
 * Application.DoEvents, so a click on the Stop button can set the shared bTerminate flag that each
 * loop polls. Selecting rows draws their rectangles on the main form, and opening charts gathers
 * paths into pathnames and passes them to ThreadMultiFileOpen. Closing only hides the form; each
 * time it becomes visible again, Catalogue_Open reloads the table from ENC.catalogue.
 */
using MarinePlotter.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml;
using Microsoft.AppCenter.Crashes;
using System.Windows.Forms;

namespace MarinePlotter
{
  public partial class FormEncCatalogue : Form
  {
    #region Properties

    /// <summary>
    /// Catalogue that mirrors the grid rows. Each rebuild or open assigns a new ClassCatalogues
    /// before filling it, Form_Closing sets it to null, and SetCatalogue can replace it from
    /// outside. Catalogue_Save, GetChartRectangle(lat, lon) and LoadCatalogueCallback dereference
    /// it, so a loader must assign it before those run.
    /// </summary>
    private ClassCatalogues catalogue;
    /// <summary>
    /// Stop flag shared by every long loop in this form. Button_Stop sets it, each loader resets it
    /// to false before it starts, and it is passed by ref into ClassISO8211 so a load already in
    /// progress can see the stop as well.
    /// </summary>
    private bool bTerminate;
    /// <summary>
    /// Names already added through LoadCatalogueCallback, used to skip duplicate cells quickly.
    /// DataGridViewRowClear is the method that clears it together with the grid; LoadTable and
    /// LoadEncCatalogue add rows without recording them here.
    /// </summary>
    private readonly List<string> rowFileNames = new List<string>();
    /// <summary>
    /// One ISO 8211 reader, reused for chart .000 files and for the Catalog.031 file.
    /// </summary>
    private readonly ClassISO8211 classISO8211 = new ClassISO8211();
    /// <summary>
    /// Root folder of the ENC charts; an empty string means undefined and makes GetCataloguePath
    /// return "". It is restored from settings and replaced from the registry in Catalogue_Open and
    /// Button_SelectFolder. Several methods have a parameter of the same name that hides this
    /// field.
    /// </summary>
    private string chartFolder = "";
    /// <summary>
    /// Full path of ENC.catalogue used by Save and Delete; when blank, both show a message and do
    /// nothing.
    /// </summary>
    private string cataloguePath = "";
    /// <summary>
    /// Read by ShouldSave, which asks the user to save and then resets the flag.
    /// </summary>
    private bool modified;

    /// <summary>
    /// Per-user stored settings; LoadFormSettings reads them and SaveFormSettings writes them.
    /// </summary>
    protected Settings formSettings = new Settings();

    /// <summary>
    /// Typed properties over the ClassSettings indexer. Each property's attributes mark it as
    /// user-scoped and give the default value used when nothing has been stored yet.
    /// </summary>
    protected sealed class Settings : ClassSettings
    {
      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("")]
      public string ChartFolder
      {
        // Restored into chartFolder by LoadFormSettings.
        get { return (string)this["ChartFolder"]; }
        set { this["ChartFolder"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("")]
      public string ChartFile
      {
        // Restored into cataloguePath by LoadFormSettings.
        get { return (string)this["ChartFile"]; }
        set { this["ChartFile"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("")]
      public string SelectedTitle
      {
        // Text of the title search box, saved on close and put back on load.
        get { return (string)this["SelectedTitle"]; }
        set { this["SelectedTitle"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("")]
      public string SelectedChart
      {
        // Set by ChartOpen to the name of the last chart queued for opening.
        get { return (string)this["SelectedChart"]; }
        set { this["SelectedChart"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("CenterScreen")]
      public FormStartPosition FormStartPosition
      {
        get { return (FormStartPosition)this["FormStartPosition"]; }
        set { this["FormStartPosition"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("Normal")]
      public FormWindowState FormWindowState
      {
        get { return (FormWindowState)this["FormWindowState"]; }
        set { this["FormWindowState"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("-1, -1")]
      public Point FormLocation
      {
        get { return (Point)this["FormLocation"]; }
        set { this["FormLocation"] = value; }
      }

      [System.Configuration.UserScopedSetting()]
      [System.Configuration.DefaultSettingValue("532, 220")]
      public Size FormSize
      {
        // The default of 532 by 220 equals the form's MinimumSize set in InitializeComponent.
        get { return (Size)this["FormSize"]; }
        set { this["FormSize"] = value; }
      }
    }

    /// <summary>
    /// Paths collected by ChartOpen for a single batch open. Each open action clears it first and
    /// then passes it whole to ThreadMultiFileOpen.
    /// </summary>
    private readonly List<string> pathnames = new List<string>();
    /// <summary>
    /// Has the same signature as LoadCatalogueCallback, so that method can queue itself onto the UI
    /// thread with BeginInvoke.
    /// </summary>
    public delegate void LoadCatalogueCallbackDelegate(string name, string title, UInt32 scale, UInt32 area, double latN, double lonW, double latS, double lonE
      , string chartPath, string zipFile);

    #endregion
    #region Constructor

    public FormEncCatalogue()
    {
      // Must run before LoadFormSettings, because that method writes to textBoxSelect, which
      // InitializeComponent creates.
      InitializeComponent();

      // Owner lets Form_Closing give focus back to the main form after this form hides.
      Owner = ClassForms.formMarinePlotter;
      LoadFormSettings();
    }

    /// <summary>
    /// Only the host instance upgrades settings from the previous version and saves them; every
    /// instance then reloads them into the form.
    /// </summary>
    public void FormSettingsUpgrade()
    {
      if (ClassForms.formMarinePlotter.ThisIsHost())
      {
        formSettings.Upgrade();
        formSettings.Save();
      }
      LoadFormSettings();
    }

    #endregion
    #region Call back methods

    /// <summary>
    /// Adds one chart both to catalogue and to the grid. On a worker thread it requeues itself on
    /// the UI thread and returns. Otherwise it skips names already present, fixes boxes that cross
    /// the antimeridian, adds the catalogue entry and the row, and records the name. An exception
    /// from the handle probe reaches the caller, and the callers use it to stop their loops.
    /// </summary>
    public void LoadCatalogueCallback(string name, string title, UInt32 scale, UInt32 area, double latN, double lonW, double latS, double lonE
                                      , string chartPath, string zipFile)
    {
      if (dataGridView.InvokeRequired)
      {
        LoadCatalogueCallbackDelegate d = LoadCatalogueCallback;
        try
        {
          // BeginInvoke only queues the call, so the worker thread carries on at once. The same
          // arguments come back here later on the UI thread, where InvokeRequired is false.
          BeginInvoke(d, new object[] { name, title, scale, area, latN, lonW, latS, lonE, chartPath, zipFile });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1083", "FormEncCatalogue", $".LoadCatalogueCallback: Invoke failed ... {e.Message}");
        }
        return;
      }
      // Callers run their loops on the UI thread, so this keeps the form painting and lets a click
      // on Stop set bTerminate between charts.
      Application.DoEvents();
      // Quick duplicate check against the names added earlier by this method.
      if (rowFileNames.Contains(name))
      {
        return;
      }
      try
      {
        // Reading Handle creates the handle if needed, or throws once the grid is disposed. The
        // rethrow sends that failure to the caller: AddToDataGridView logs it and returns false,
        // and ParseCatalogue031 ends its loop.
        IntPtr p = dataGridView.Handle;          // dataGridView [IntPtr] is produced
      }
      catch (Exception)
      {
        throw;
      }
      // Fills the X column; it is computed once, when the chart is added.
      bool bExists = File.Exists(chartPath);

      // Second duplicate check, by scanning the rows. It catches rows that LoadTable or
      // LoadEncCatalogue added without recording their names in rowFileNames.
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        if (name == (string)row.Cells["ColumnName"].Value)
        {
          return;
        }
      }

      // A span over 180 degrees is taken as a box that crosses the antimeridian, and the edges are
      // swapped. With lonW -180 and lonE 170 the result is lonW 170, lonE 180. With lonW -170 and
      // lonE 175 the result is lonW 175, lonE 190.
      if (lonE - lonW > 180.0)
      {
        // A west edge of exactly -180 keeps its east edge as the new west edge and ends the box at
        // 180. Any other crossing box gets a new east edge shifted by 360.
        if (lonW == -180.0)
        {
          lonW = lonE;
          lonE = 180.0;
        }
        else
        {
          double lonWest = lonW;
          lonW = lonE;
          lonE = lonWest + 360;
        }       
      }
      // The box uses the adjusted longitudes, so the catalogue entry and the grid row below show
      // the same edges.
      ClassRectangleLatLon rect = new ClassRectangleLatLon(latN, lonW, latS, lonE);

      // A failed catalogue add is only logged. The row is still added, so from then on the grid
      // can hold a chart that the catalogue does not.
      if (!catalogue.Add(new ClassCatalogueData(rect, scale, area, title, chartPath, zipFile)))
      {
        ClassErrors.Write("Error1085", "FormEncCatalogue", $".LoadCatalogueCallback: Could not add chart to ENC catalogue:\r\n{chartPath}");
      }

      try
      {
        // Values are given in the designer's column order: X, Chart, Title, Scale, Area, the four
        // edges, Path, Zip-file. The edges are boxed doubles, and GetRectangle and the sort rely
        // on that type.
        dataGridView.Rows.Add(bExists, name, title, scale, area, latN, lonW, latS, lonE, chartPath, zipFile);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1086", "FormEncCatalogue", $".LoadCatalogueCallback[2]: Could not add '{name}' {title} to the table\r\n{ex}");
        // Returns before the name is recorded, so a later call for the same chart can try again.
        return;
      }
      SetLabelCharts(dataGridView.Rows.Count);
      rowFileNames.Add(name);
    }

    #endregion
    #region Data grid events -----------------------------------------------------------

    /// <summary>
    /// Hides the wait label that DataGridView_SortCompare shows during the sort.
    /// </summary>
    private void DataGridView_Sorted(object sender, EventArgs e)
    {
      labelWait.Hide();
      Application.DoEvents();
    }

    /// <summary>
    /// Custom comparison for the grid's automatic sort, called once for each pair of rows compared.
    /// Scale and Area are compared as unsigned numbers, the four edges as doubles, and Chart and
    /// Title as strings. The other columns are left unhandled, so the grid's default comparison
    /// sorts them.
    /// </summary>
    private void DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
    {
      labelWait.Show();
      Application.DoEvents();
      if (e.Column.Index == ColumnScale.Index || e.Column.Index == ColumnArea.Index)
      {
        try
        {
          // Going through ToString lets a cell holding either a UInt32 or a numeric string be
          // compared by value. For example "9000" against "12000" gives -1, where a plain string
          // comparison would put "12000" first.
          UInt32 v1 = Convert.ToUInt32(e.CellValue1.ToString());
          UInt32 v2 = Convert.ToUInt32(e.CellValue2.ToString());

          e.Handled = true;
          if (v1 < v2)
          {
            e.SortResult = -1;
            return;
          }

          if (v1 > v2)
          {
            e.SortResult = 1;
            return;
          }
          e.SortResult = 0;
          return;

        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1087", "FormMcgCatalogue", $".Sort error: Column Scale {ex}");
          // With Handled false, the grid falls back to its own comparison for this pair instead of
          // stopping the sort.
          e.Handled = false;
        }
        return;
      }

      if (e.Column.Index == ColumnLatN.Index || e.Column.Index == ColumnLonW.Index ||
          e.Column.Index == ColumnLatS.Index || e.Column.Index == ColumnLonE.Index)
      {
        double v1;
        double v2;
        try
        {
          // A direct unbox, so a cell holding anything other than a boxed double throws here and
          // goes to the fallback below.
          v1 = (Double)(e.CellValue1);
          v2 = (Double)(e.CellValue2);

        }
        catch (Exception ex)
        {
          ClassErrors.Write("Error1088", "FormMcgCatalogue", $".Sort error: {e.Column.Name} ... {ex.Message}");
          e.Handled = false;
          return;
        }

        e.Handled = true;
        if (v1 < v2)
        {
          e.SortResult = -1;
          return;
        }

        if (v1 > v2)
        {
          e.SortResult = 1;
          return;
        }
        e.SortResult = 0;
        return;
      }

      if (e.Column.Index == ColumnName.Index || e.Column.Index == ColumnTitle.Index)
      {
        string s1 = (string)e.CellValue1;
        string s2 = (string)e.CellValue2;

        // Culture-sensitive string comparison of the two chart names or titles.
        e.SortResult = s1.CompareTo(s2);
        e.Handled = true;
        return;
      }

    }

    /// <summary>
    /// Opens the chart of one double-clicked row. ChartOpen is called with iChart and nCharts both
    /// 1, so a missing file shows a single "Chart not found" message and returns false. A chart
    /// that is already loaded returns true without being queued, which leaves pathnames empty and
    /// leads to the "No charts selected" message.
    /// </summary>
    private void DataGridView_CellDoubleClicked(object sender, DataGridViewCellEventArgs e)
    {
      buttonOpen.Enabled = false;
      textBoxSelect.BackColor = Color.White;
      // Header cells report a row or column index of -1 and are ignored.
      if (e.RowIndex < 0 || e.ColumnIndex < 0)
      {
        return;
      }

      DataGridViewRow row = dataGridView.Rows[e.RowIndex];
      pathnames.Clear();

      if (!ChartOpen(row, 1, 1))
      {
        return;
      }

      if (pathnames.Count > 0)
      {
        // The wait cursor is shown only while ThreadMultiFileOpen runs.
        UseWaitCursor = true;
        ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
        dataGridView.Cursor = Cursors.Default;
        UseWaitCursor = false;
        return;
      }
      MessageBox.Show(this, "No charts selected.", "Could not open the charts");
    }

    /// <summary>
    /// Guard against reentry: a SelectionChanged that arrives while another one is drawing returns
    /// at once.
    /// </summary>
    private bool busyDrawing = false;

    /// <summary>
    /// Builds the rectangle of the clicked row and keeps it only if it passes
    /// ClassRectangles.IsValidRectangle.
    /// </summary>
    private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
    {
      if (e.RowIndex < 0 || e.ColumnIndex < 0)
      {
        return;
      }
      DataGridViewRow row = dataGridView.Rows[e.RowIndex];

      ClassRectangleLatLon rect = GetRectangle(row);

      List<ClassRectangleLatLon> rects = new List<ClassRectangleLatLon>();

      if (ClassRectangles.IsValidRectangle(rect, "ChkPnt40"))
      {
        rects.Add(rect);
      }

      if (rects.Count > 0)
      {
        while (busyDrawing)
        {
          busyDrawing = true;
          ClassForms.formMarinePlotter.DrawChartRectangles(rects);
          busyDrawing = false;
        }
      }
    }

    /// <summary>
    /// Draws the rectangles of all selected rows on the main form, or asks it for a new overlay
    /// when none is valid. The counter shows valid rectangles, not rows: with three rows selected
    /// and one invalid box it reads "selected 2".
    /// </summary>
    private void DataGridView_SelectionChanged(object sender, EventArgs e)
    {
      if (busyDrawing)
      {
        return;
      }

      busyDrawing = true;
      // The Open button is enabled on any selection change, including one that leaves nothing
      // selected.
      buttonOpen.Enabled = true;

      List<ClassRectangleLatLon> rects = new List<ClassRectangleLatLon>();

      foreach (DataGridViewRow row in dataGridView.SelectedRows)
      {
        ClassRectangleLatLon rect = GetRectangle(row);
        if (rect != null && ClassRectangles.IsValidRectangle(rect, "ChkPnt41"))
        {
          rects.Add(rect);
        }
      }
      labelSelected.Text = $"selected {rects.Count}";

      if (rects.Count == 0)
      {
        ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
      }
      else
      {
        ClassForms.formMarinePlotter.DrawChartRectangles(rects);
      }

      busyDrawing = false;
    }

    /// <summary>
    /// Returns null for a missing row, the new-row placeholder, or a row whose North lat cell is
    /// still empty. Otherwise it unboxes the four edge cells, which must hold doubles.
    /// </summary>
    private ClassRectangleLatLon GetRectangle(DataGridViewRow row)
    {
      // Mono adds a row, and selects it, before it sets the row's values.
      if (row == null || row.IsNewRow || row.Cells["ColumnLatN"].Value == null)
      {
        return null;
      }

      double nLat = (double)row.Cells["ColumnLatN"].Value;
      double wLon = (double)row.Cells["ColumnLonW"].Value;
      double sLat = (double)row.Cells["ColumnLatS"].Value;
      double eLon = (double)row.Cells["ColumnLonE"].Value;

      ClassRectangleLatLon rect = new ClassRectangleLatLon(nLat, wLon, sLat, eLon);
      return rect;
    }

    #endregion
    #region Tool strip events ----------------------------------------------------------------

    /// <summary>
    /// Sets which Catalogue menu items are enabled each time the drop-down opens. The two Create
    /// items look at the registry's ENC folder, while Delete and Open look for ENC.catalogue under
    /// chartFolder, so the two checks can concern different folders. On an exception the items keep
    /// their previous states.
    /// </summary>
    private void Catalogue_DropDownOpening(object sender, EventArgs e)
    {
      try
      {
        string folder = ClassRegistry.GetEncRootFolder();

        if (Directory.Exists(folder))
        {
          // Product catalogue xml-file.
          string[] files = Directory.GetFiles(folder, "*.xml");
          menuCatalogueCreateXML.Enabled = files.Length > 0;

          // Catalog.031 file from a download.
          files = Directory.GetFiles(folder, "*.031");
          menuCatalogueCreate031.Enabled = files.Length > 0;
        }
        else
        {
          menuCatalogueCreateXML.Enabled = false;
          menuCatalogueCreate031.Enabled = false;
        }

        // Save needs a non-null catalogue that has entries and is marked modified.
        menuCatalogueSave.Enabled = catalogue != null && catalogue.Items.Count > 0 && catalogue.Modified;
        menuClearSelection.Enabled = dataGridView.SelectedRows.Count > 0;

        menuCatalogueDelete.Enabled = File.Exists(GetCataloguePath());
        menuCatalogueOpen.Enabled = File.Exists(GetCataloguePath());
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1089", "FormEncCatalogue", $".Catalogue.DropDownOpening {ex.Message}\r\n{ex.StackTrace}");
      }
    }

    /// <summary>
    /// Builds the catalogue from a product xml-file the user picks in chartFolder. It clears the
    /// grid, creates a new catalogue that LoadCatalogueCallback fills during ParseCatalogueXML, and
    /// always restores the form afterwards. It offers to save only when the parse returned true and
    /// was not stopped.
    /// </summary>
    private void Catalogue_CreateFromXML(object sender, EventArgs e)
    {
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        MessageBox.Show(this, "The ENC chart folder is undefined.", "Could not create the ENC catalogue");
        return;
      }

      // Only checks that some .xml file exists here; the dialog can still pick any file.
      string[] catalogues = Directory.GetFiles(chartFolder, "*.xml");

      // Reset before the dialog so that a stop left over from an earlier load does not block the
      // save prompt when the dialog is cancelled.
      bTerminate = false;

      // Flag - Chart catalogue differs from simple catalogue
      bool bUpdate = false;
      if (catalogues.Length != 0)
      {

        OpenFileDialog dialog = new OpenFileDialog
        {
          InitialDirectory = chartFolder,
          Title = "Select the downloaded ENC Product Catalogue xml-file . . .",
          Filter = "ENC Product Catalogues (*.xml)|*.xml|All Files (*.*)|*.*",
          RestoreDirectory = true,
          Multiselect = false,
          FilterIndex = 1,
          FileName = ""
        };

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          labelWait.Show();
          bTerminate = false;
          ShowStopLoading(true);
          dataGridView.Hide();
          dataGridView.Rows.Clear();

          // Display wait message and percentage pictorial.
          ClassForms.formMarinePlotter.ShowWait(true, "Loading the ENC Catalogue ... please wait");

          // The field, not ParseCatalogueXML's local of the same name, is what
          // LoadCatalogueCallback fills, so it must be replaced before the parse starts.
          catalogue = new ClassCatalogues(ChartType.ENC);
          bUpdate = ParseCatalogueXML(chartFolder, dialog.FileName);
        }
      }
      else
      {
        MessageBox.Show(this, "Could not find any ENC xml-files in the folder:\r\n\r\n'" + chartFolder + "'"
          , "Could not load the MCG catalogue");
      }

      // The cleanup below runs on every path, including a cancelled dialog and the no-files
      // message.
      ClassForms.formMarinePlotter.ShowWait(false);   // Stop display wait message and percentage pictorial.

      SetLabelCharts(dataGridView.Rows.Count);
      dataGridView.ClearSelection();

      ShowStopLoading(false);
      UseWaitCursor = false;
      dataGridView.Show();
      labelWait.Hide();

      // bUpdate stays false when the dialog was cancelled, so no save prompt follows.
      if (bUpdate && !bTerminate)
      {
        if (MessageBox.Show(this, "Do you want to save the changes?"
            , "The ENC catalogue data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
          Catalogue_Save(sender, e);
        }
      }
    }

    /// <summary>
    /// Builds the catalogue from a Catalog.031 file in chartFolder through ParseCatalogue031, which
    /// adds each chart through LoadCatalogueCallback. It then restores the form and offers to save,
    /// as the xml path does.
    /// </summary>
    private void Catalogue_CreateFrom031(object sender, EventArgs e)
    {
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        MessageBox.Show(this, "The ENC chart folder is undefined.", "Could not create the ENC catalogue");
        return;
      }

      UseWaitCursor = true;
      // The name is compared without case, as Windows does: the standard name is CATALOG.031.
      string[] catalogues = Array.FindAll(Directory.GetFiles(chartFolder, "*.031"), f => Path.GetFileName(f).StartsWith("Catalog", StringComparison.OrdinalIgnoreCase));
      UseWaitCursor = false;

      // Flag - Chart catalogue differs from simple catalogue
      bool bUpdate = false;
      // Names such as CATALOG.031 or catalog.031 pass the prefix filter above; a name that does
      // not start with "catalog" in any case does not.
      if (catalogues.Length != 0)
      {
        OpenFileDialog dialog = new OpenFileDialog
        {
          InitialDirectory = chartFolder,
          Title = "Select the downloaded ENC Product Catalog.031 file . . .",
          Filter = "ENC Product Catalogues (*.031)|*.031|All Files (*.*)|*.*",
          RestoreDirectory = true,
          Multiselect = false,
          FilterIndex = 1,
          FileName = ""
        };

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          labelWait.Show();
          dataGridView.Hide();
          dataGridView.Rows.Clear();

          // Display wait message and percentage pictorial.
          ClassForms.formMarinePlotter.ShowWait(true, "Loading the ENC Catalogue ... please wait");

          // Reset after the grid is cleared and before the parse, which polls it for each
          // catalogue record.
          bTerminate = false;
          catalogue = new ClassCatalogues(ChartType.ENC);
          bUpdate = ParseCatalogue031(dialog.FileName);
        }
      }
      else
      {
        MessageBox.Show(this, "Could not find any ENC Catalog*.031 files in the folder:\r\n\r\n'" + chartFolder + "'"
          , "Could not load the MCG catalogue");
      }

      ClassForms.formMarinePlotter.ShowWait(false);   // Stop display wait message and percentage pictorial.

      SetLabelCharts(dataGridView.Rows.Count);
      dataGridView.ClearSelection();

      ShowStopLoading(false);
      UseWaitCursor = false;
      dataGridView.Show();
      labelWait.Hide();

      if (bUpdate && !bTerminate)
      {
        if (MessageBox.Show(this, "Do you want to save the changes?"
            , "The ENC catalogue data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
          Catalogue_Save(sender, e);
        }
      }
    }

    /// <summary>
    /// Rebuilds the catalogue by opening every .000 file under chartFolder, after the user
    /// confirms. LoadEncCatalogue itself resets bTerminate, creates the catalogue, toggles the Stop
    /// button and updates the chart count. This handler only hides the grid meanwhile and offers to
    /// save afterwards.
    /// </summary>
    private void Catalogue_CreateFromENCs(object sender, EventArgs e)
    {
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        MessageBox.Show(this, "The ENC chart folder is undefined.", "Could not create the ENC catalogue");
        return;
      }

      if (MessageBox.Show(this, "Information:\r\n\r\n"
          + "The ENC files do not contain chart titles. You will need to edit the table to add titles."
          + "Creating the catalogue table will require a few minutes.\r\n\r\n"
          + "Do you want to create the catalogue now?", "Verify you want to create the ENC catalogue", MessageBoxButtons.YesNo)
          == DialogResult.No)
      {
        return;
      }

      labelWait.Show();
      dataGridView.Hide();
      dataGridView.Rows.Clear();

      // Display wait message and percentage pictorial.
      ClassForms.formMarinePlotter.ShowWait(true, "Loading the ENC Catalogue ... please wait");

      // Flag - Chart catalogue differs from simple catalogue
      bool bUpdate = LoadEncCatalogue(chartFolder);

      ClassForms.formMarinePlotter.ShowWait(false);   // Stop display wait message and percentage pictorial.
      dataGridView.ClearSelection();
      dataGridView.Show();
      labelWait.Hide();

      if (bUpdate && !bTerminate)
      {
        if (MessageBox.Show(this, "Do you want to save the changes?"
            , "The ENC catalogue data has changed", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
        {
          Catalogue_Save(sender, e);
        }
      }
    }

    /// <summary>
    /// Reloads the grid from ENC.catalogue, and runs every time the form becomes visible. The first
    /// existence check uses the current chartFolder. After that the registry folder replaces
    /// chartFolder, and the path is rebuilt and checked again before the file is opened.
    /// </summary>
    private void Catalogue_Open(object sender, EventArgs e)
    {
      if (!File.Exists(GetCataloguePath()))
      {
        return;
      }
      ClassForms.formMarinePlotter.ShowWait(true, "Opening the ENC catalogue . . . please wait", false, false);

      chartFolder = ClassRegistry.GetEncRootFolder();
      cataloguePath = GetCataloguePath();
      if (File.Exists(cataloguePath))
      {
        try
        {
          labelWait.Show();
          ShowStopLoading(true);
          dataGridView.Rows.Clear();
          catalogue = new ClassCatalogues(ChartType.ENC);
          if (catalogue.FileOpen(cataloguePath))
          {
            // Marked unmodified right after loading, so the Save menu item stays disabled until
            // the catalogue changes.
            catalogue.Modified = false;
            LoadTable();
          }
        }
        catch (Exception ex)
        {
          // Clearing both fields makes Save and Delete report an undefined folder until a folder
          // is chosen again.
          chartFolder = cataloguePath = "";
          MessageBox.Show(this, ex.Message, "Could not open the ENC chart catalogue");
        }
      }
      else
      {
        MessageBox.Show(this, "Could not find the file:\r\n\r\n'" + cataloguePath + "'", "Could not open the catalogue");
      }
      ShowStopLoading(false);
      labelWait.Hide();
      SetTitle();
      Show();
      ClassForms.formMarinePlotter.ShowWait(false);
      // Brings the form to the front after the wait display on the main form is removed.
      Activate();
    }

    /// <summary>
    /// Writes the current catalogue to cataloguePath. Refresh repaints the form first, since this
    /// is often called right after a message box closes.
    /// </summary>
    private void Catalogue_Save(object sender, EventArgs e)
    {
      Refresh();

      if (string.IsNullOrWhiteSpace(cataloguePath))
      {
        MessageBox.Show(this, "The ENC chart folder is undefined.", "Could not save the catalogue");
        return;
      }

      catalogue.FileSave(cataloguePath);
    }

    /// <summary>
    /// Deletes ENC.catalogue after the user confirms, then empties the grid. The grid is also
    /// emptied when the file is missing or the delete fails; catalogue itself is left as it is.
    /// </summary>
    private void Catalogue_Delete(object sender, EventArgs e)
    {
      if (string.IsNullOrWhiteSpace(cataloguePath))
      {
        MessageBox.Show(this, "The ENC chart catalogue file is not defined.", "Could not delete the catalogue");
        return;
      }

      if (File.Exists(cataloguePath))
      {

        if (MessageBox.Show(this, cataloguePath + "\r\n\r\nDo you really want to delete the catalogue?"
            , "Verify: Delete the MCG catalogue", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
        {
          return;
        }

        try
        {
          File.Delete(cataloguePath);
        }
        catch (Exception ex)
        {
          MessageBox.Show(this, ex.Message, "Could not delete the catalogue");
        }
      }
      dataGridView.Rows.Clear();
      SetLabelCharts(0);
    }

    /// <summary>
    /// Clears the grid selection and asks the main form to redraw its overlay without chart
    /// rectangles.
    /// </summary>
    private void Catalogue_ClearSelection(object sender, EventArgs e)
    {
      dataGridView.ClearSelection();
      ClassForms.formMarinePlotter.ShouldDrawNewOverlay();
    }

    /// <summary>
    /// Reads the compiled scale of each row's chart from its .000 file into the Scale cell, showing
    /// progress and honouring Stop. Only the grid cells change, not the catalogue entries. When no
    /// chart yields a scale other than 0, the user is told so.
    /// </summary>
    private void Catalogue_GetChartScales(object sender, EventArgs e)
    {
      labelWait.Show();
      ClassForms.formMarinePlotter.ShowWait(true, "Getting ENC chart scales ... please wait.", true, false);
      ClassForms.formMarinePlotter.ProgressBarSetMaximum(dataGridView.Rows.Count);
      int iChart = 0;

      bTerminate = false;

      UseWaitCursor = true;
      ShowStopLoading(true);
      bool bFound = false;

      ClassForms.formMarinePlotter.ProgressBarSetMaximum(dataGridView.Rows.Count);
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        ClassForms.formMarinePlotter.ProgressBarIncrement();
        SetLabelCharts(++iChart, dataGridView.Rows.Count);
        Application.DoEvents();
        if (bTerminate)
        {
          break;
        }

        string pathname = (string)row.Cells["ColumnPath"].Value;
        // Each pair of backslashes becomes one, so a path stored as a\\b.000 is looked up as
        // a\b.000.
        pathname = pathname.Replace("\\\\", "\\");

        if (File.Exists(pathname))
        {
          ClassEncData mcgChart = new ClassEncData(pathname);

          // bTerminate is passed by ref, so a stop can also end a load that is in progress; the
          // check below then leaves the loop.
          if (classISO8211.LoadENC(mcgChart, false, true, ref bTerminate, true))
          {
            if (bTerminate)
            {
              break;
            }

            if (mcgChart.s57Data != null && mcgChart.s57Data.DSPM != null)
            {
              UInt32 scale = mcgChart.s57Data.DSPM.cscl;

              row.Cells["ColumnScale"].Value = scale;
              // Becomes true once any chart gives a scale other than 0, and never goes back to
              // false.
              bFound |= scale != 0;
            }
          }
        }
      }
      if (!bFound)
      {
        MessageBox.Show(this, "Could not find any charts with a scale value.", "Could not find any chart scale values");
      }
      ClassForms.formMarinePlotter.ShowWait(false);
      SetLabelCharts(dataGridView.Rows.Count);
      ShowStopLoading(false);
      UseWaitCursor = false;
      labelWait.Hide();
    }

    /// <summary>
    /// Queues one row's chart for opening. It returns true to let the caller go on and false to
    /// stop the batch. A chart already loaded returns true without being queued. A missing file
    /// stops the batch when it is the last one (iChart at least nCharts); otherwise the user is
    /// asked whether to continue.
    /// </summary>
    private bool ChartOpen(DataGridViewRow row, int iChart, int nCharts)
    {
      if (row.IsNewRow)
      {
        return true;
      }

      // Scrolls the row into view and repaints, so the user can see which chart is being handled.
      dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
      dataGridView.Refresh();
      row.Selected = false;

      string name = (string)row.Cells["ColumnName"].Value;
      string path = (string)row.Cells["ColumnPath"].Value;

      if (ClassENC.IsLoaded(path))
      {
        return true;
      }

      if (!File.Exists(path))
      {
        if (nCharts <= iChart)
        {
          MessageBox.Show(this, path, "Chart not found");
          return false;
        }

        if (MessageBox.Show(this, $"{path}\r\n\r\n" + $"Chart {iChart} of {nCharts} selected charts.\r\n\r\n"
                                                    + "Do you want to continue opening charts?", "Chart not found"
              , MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.No)
        {
          return false;
        }

        return true;
      }

      // Remembered in the settings as the last chart queued.
      formSettings.SelectedChart = name;
      pathnames.Add(path);

      return true;
    }

    #endregion

    #region Utility methods

    /// <summary>
    /// Shows a message and always returns false; the callers here do not use the result.
    /// </summary>
    private bool LoadCatalogueError(string message)
    {
      MessageBox.Show(this, message, "Could not load the ENC product catalogue xml-file");
      return false;
    }

    // Add a catalogue element to the grid view
    private bool AddToDataGridView(XmlReader reader, string chartFolder, int iFile, int nFiles)
    {
      string name = "";
      string title = "";
      string zipFile = "";
      // The bounds start at opposite extremes, so the first coordinate read sets both the minimum
      // and the maximum.
      double west = double.MaxValue;
      double east = double.MinValue;
      double north = double.MinValue;
      double south = double.MaxValue;
      UInt32 scale = 0;

      while (reader.Read())
      {
        try
        {
          // The probe fails once the grid is disposed, and the parse of this cell then stops.
          _ = dataGridView.Handle;
        }
        catch (Exception)
        {
          return false;
        }

        // End of a cell
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          if (reader.Name == "cell")
          {
            break;
          }
          continue;
        }

        if (!reader.IsStartElement())
        {
          continue;
        }

        // These tests are separate ifs, not else-ifs. ReadElementString leaves the reader on the
        // next node, so a <name> followed at once by <lname> is handled in the same pass of the
        // loop.
        if (reader.Name == "name")
        {
          name = reader.ReadElementString();
        }

        if (reader.Name == "lname")
        {
          title = reader.ReadElementString();
        }

        if (reader.Name == "zipfile_location")
        {
          zipFile = reader.ReadElementString();
        }

        if (reader.Name == "cscale")
        {
          try
          {
            // A value that cannot be read as an integer is logged and the scale stays 0.
            scale = (UInt32)reader.ReadElementContentAsInt();
          }
          catch (Exception e)
          {
            ClassErrors.Write("Error1090", "FormEncCatalogue", $".AddToDataGridView ... cscale: {e.Message}");
          }
        }

        if (reader.Name == "status")
        {
          string value = reader.ReadElementString();
          // A cancelled chart is skipped but counted as success. The reader is left inside the
          // cell, and the caller's ReadToFollowing("cell") moves on to the next cell.
          if (value.ToUpper() == "CANCELLED")
          {
            return true;
          }
        }

        // Get the navigation area for the chart.
        if (reader.Name == "cov")
        {
          // Reset the test parameters.
          west = double.MaxValue;
          // The bounds are reset at each <cov>, so when a cell has several cov elements only the
          // last one's box is kept.
          east = double.MinValue;
          north = double.MinValue;
          south = double.MaxValue;

          while (reader.Read())
          {
            if (reader.NodeType == XmlNodeType.EndElement)
            {
              if (reader.Name == "cov")
              {
                break;
              }
              continue;
            }

            // Each lat widens the north and south bounds. A long is read only when it follows a
            // lat directly, because its name is checked after ReadElementString has moved past the
            // lat.
            if (reader.Name == "lat")
            {
              string value = reader.ReadElementString();
              double lat;

              try
              {
                lat = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
              }
              catch (Exception)
              {
                // An unreadable latitude is skipped and the scan continues with the next node.
                continue;
              }

              if (south > lat)
              {
                south = lat;
              }
              if (north < lat)
              {
                north = lat;
              }

              if (reader.Name == "long")
              {
                value = reader.ReadElementString();
                double lon;
                try
                {
                  lon = double.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                  continue;
                }
                // 180 is stored as a west edge of -180 and leaves east as it is. Corners at 175
                // and 180 give west -180 and east 175, which LoadCatalogueCallback turns into west
                // 175 and east 180.
                if (lon == 180.0)
                {
                  west = -180.0;

                }
                else
                {
                  if (east < lon)
                  {
                    east = lon;
                  }

                  if (west > lon)
                  {
                    west = lon;
                  }
                }
              }
            }
          }
        }

        // Catches a </cell> that the last ReadElementString left as the current node; otherwise
        // the next Read would step past it.
        if (reader.NodeType == XmlNodeType.EndElement)
        {
          if (reader.Name == "cell")
          {
            break;
          }
        }
      }

      string msg = $"Chart: {name}\r\n";
      if (string.IsNullOrWhiteSpace(name))
      {
        ClassErrors.Write("Error1091", "FormEncCatalogue", $".AddToDataGridView ENC chart name missing.\r\n" + msg);
        return false;
      }

      msg += $"Description: {title}\r\n";
      if (string.IsNullOrWhiteSpace(title))
      {
        ClassErrors.Write("Error1092", "FormEncCatalogue", $".AddToDataGridView ENC chart description missing.\r\n" + msg);
        return false;
      }

      // A cell without any usable long keeps east at MinValue and west at MaxValue, so it is
      // rejected here.
      if (east < west)
      {
        ClassErrors.Write("Error1093", "FormEncCatalogue", $".AddToDataGridView ENC SPAN east to west: " + name + ", " + title);
        return false;
      }

      // This is the parameter, which hides the field of the same name.
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        ClassErrors.Write("Error2080", "FormEncCatalogue", $".AddToDataGridView: The ENC chart folder is undefined.");
        return false;
      }
      if (!Directory.Exists(chartFolder))
      {
        ClassErrors.Write("Error2090", "FormEncCatalogue", $".AddToDataGridView: Could not find the ENC chart folder:\r\n{chartFolder}");
        return false;
      }

      // The chart is found by name anywhere below the folder. With several matches, the first one
      // the search returns is used. (The folder is given without a trailing backslash: Mono kept
      // it inside the paths found.)
      string[] files = Directory.GetFiles(chartFolder, name + ".000", SearchOption.AllDirectories);
      string pathname;
      if (files.Length != 0)
      {
        // The first path returned by the recursive search is used, whichever subfolder it comes
        // from.
        pathname = files[0];
        if (files.Length > 1)
        {
          ClassErrors.Write("Error1094", "FormEncCatalogue", $".AddToDataGridView: Using 1st of {files.Length} files.\r\n{pathname}");
        }

        // Display wait message and percentage pictorial.
        ClassForms.formMarinePlotter.ShowWait(true, $".AddToDataGridView: Creating ENC catalogue: Chart {iFile} of {nFiles}: {name}");
      }
      else
      {
        ClassErrors.Write("Error2091", "FormEncCatalogue", $".AddToDataGridView: Could not find ENC: {chartFolder} {name}.000");
        return false;
      }

      ClassRectangleLatLon rect = new ClassRectangleLatLon(north, west, south, east);

      // Rounded up to a whole number before the conversion, for example 12.2 becomes 13.
      UInt32 area = (UInt32)Math.Ceiling(rect.GetArea());
      try
      {
        LoadCatalogueCallback(name, title, scale, area, north, west
          , south, east, pathname, zipFile);
      }
      catch (Exception ex)
      {
        // Exceptions from LoadCatalogueCallback, such as the rethrow from its handle probe, are
        // logged here and make this method return false.
        ClassErrors.Write("Error1095", "FormEncCatalogue", $".AddToDataGridView: {name} {title}\r\n{pathname}\r\n{ex.Message}");
        return false;
      }

      return true;
    }

    // Read and create the catalogue.

    // Follow the pattern this structure:
    // <EncProductCatalogue ...>
    // <title>ENC Product Catalogue</title> 
    // <cell>


    private bool ParseCatalogueXML(string chartFolder, string pathname)
    {
      ShowWait(true);
      SetErrorTextLabel("");
      // Clears both the grid and rowFileNames, synchronously, before any rows are added.
      DataGridViewRowClear();
      Application.DoEvents();

      // A local catalogue used only to check the path; it hides the field that
      // LoadCatalogueCallback fills.
      ClassCatalogue catalogue = new ClassCatalogue();
      if (!File.Exists(pathname))
      {
        ClassErrors.Write("Error1096", "FormEncCatalogue", $".ParseCatalogueXML; Could not load the chart:\r\n{pathname}\r\nFile not found.");
        return false;
      }

      if (!catalogue.SetPathName(pathname))
      {
        ClassErrors.Write("Error1097", "FormEncCatalogue", $".ParseCatalogueXML; Could not use the chart:\r\n{pathname}\r\nInvalid file path");
        return false;
      }

      XmlReaderSettings settings = new XmlReaderSettings();

      // Fragment conformance lets the reader accept the file without requiring a single document
      // root.
      settings.ConformanceLevel = ConformanceLevel.Fragment;
      settings.IgnoreWhitespace = true;
      settings.IgnoreComments = true;

      ClassForms.formMarinePlotter.ShowWait(true, "Creating ENC catalogue: Getting chart files . . .", false, false);
      // The .000 files are counted only to give the progress bar and the chart messages a total;
      // the number of cells read can differ from it.
      string[] files = Directory.GetFiles(chartFolder, "*.000", SearchOption.AllDirectories);
      int iChart = 0;
      int nCharts = files.Length;
      ClassForms.formMarinePlotter.ProgressBarSetMaximum(nCharts);

      // Becomes true after the first cell. A later failure to find another <cell> then means the
      // end of the list rather than an empty catalogue.
      bool bFirst = false;
      XmlReader reader;

      // Ready the xmlfile for reading.
      try
      {
        reader = XmlReader.Create(pathname, settings);
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error1098", "FormEncCatalogue", $".ParseCatalogueXML; Could not read the product catalogue xml-file:\r\n{pathname}\r\n{ex.Message}");
        return false;
      }

      bool bHeader = false;
      while (reader.Read())
      {
        Application.DoEvents();

        // for 31 catalogue File header == EncProductCatalogue
        if (reader.Name.IndexOf("EncProductCatalog") > -1)
        {
          bHeader = true;
          break;
        }
      }

      if (!bHeader)
      {
        // For a file name with the 19115 marker, the message suggests the same name without it:
        // X_19115.xml becomes X.xml.
        if (pathname.Contains("_19115"))
        {
          string fName = pathname;
          int k = fName.LastIndexOf("\\");
          if (k > -1)
          {
            fName = fName.Substring(k + 1);
          }
          fName = fName.Replace("_19115", "");

          LoadCatalogueError("Expected: <EncProductCatalogue...>, the program cannot process this catalogue xml-file format. "
                             + $"Use the xml-file that does not contain the 19115 in the name. For example, use {fName}");
        }
        else if (reader.Name == "xml")
        {
          LoadCatalogueError("Expected: <EncProductCatalogue...>, the program cannot process this catalogue xml-file format.");
        }
        else
        {
          LoadCatalogueError("Expected: <EncProductCatalogue...>, Found: <" + reader.Name + ">");
        }
      }
      // for 31 catalogue: Header is <title>ENC Product Catalog</title>
      else if (!reader.ReadToFollowing("title"))
      {
        LoadCatalogueError("Expected: <title>, Found: <" + reader.Name + ">");
      }
      else
      {
        string value = reader.ReadElementString();

        // The title must contain "ENC Product Catalog", which both spellings of the title do.
        if (value.IndexOf("ENC Product Catalog") < 0)
        {
          LoadCatalogueError("Expected: ENC Product Catalogue, Found: " + value);
        }
        else
        {
          dataGridView.Hide();
          while (!reader.EOF)
          {
            Application.DoEvents();

            if (bTerminate)
            {
              break;
            }

            // for 31 catalogue: File header is <cell>
            if (!reader.ReadToFollowing("cell"))
            {
              if (bFirst)
              {
                break;
              }

              LoadCatalogueError("Expected: <cell>, Found: <" + reader.Name + ">");
              break;
            }

            bFirst = true;

            // The chart number is counted before the call and is used only in the wait message.
            // The chart label is not redrawn while the form is minimized.
            if (AddToDataGridView(reader, chartFolder, ++iChart, nCharts) && WindowState != FormWindowState.Minimized)
            {
              SetLabelCharts(dataGridView.Rows.Count);
            }
          }
        }
      }
      SetLabelCharts(dataGridView.Rows.Count);

      dataGridView.Show();
      ShowWait(false);
      // Reached on every path that created the reader.
      reader.Close();
      return true;
    }

    /// <summary>
    /// Loads a Catalog.031 file with ClassISO8211 and walks its CATD records. For each .000 entry
    /// not yet handled, it finds the chart file under the catalogue's folder, reads scale and title
    /// from the chart, closes it, and adds it through LoadCatalogueCallback. Entries with no
    /// matching file are skipped without a message. It returns true once the catalogue has loaded,
    /// also when stopped.
    /// </summary>
    private bool ParseCatalogue031(string pathname)
    {
      DataGridViewRowClear();
      ShowWait(true);
      ShowStopLoading(true);
      SetErrorTextLabel("");
      Application.DoEvents();

      if (!File.Exists(pathname))
      {
        MessageBox.Show(this, pathname + "\r\n\r\nFile not found.", "Could not load the catalogue");
        SetErrorTextLabel("Could not load the catalogue data!");
        ShowStopLoading(false);
        ShowWait(false);
        return false;
      }

      ClassCatalogue catalogue = new ClassCatalogue();
      if (!catalogue.SetPathName(pathname))
      {
        MessageBox.Show(this, pathname + "\r\n\r\nThe catalogue name is invalid."
                     , "Could not load the catalogue");
        SetErrorTextLabel("Could not load the catalogue data!");
        ShowStopLoading(false);
        ShowWait(false);
        return false;
      }

      if (!classISO8211.LoadCatalogue(catalogue, ref bTerminate))
      {
        string message = $"FormEncChartCatalogue.ParseCatalogue031 at LoadCatalogue\r\nCould not open the catalogue\r\nPath: \"{catalogue.GetPathName()}\"";
        MessageBox.Show(this, message, "An unexpected error occurred");
        ClassErrors.Log("Error1099", message);
        SetErrorTextLabel("Could not load the catalogue data!");
        ShowStopLoading(false);
        ShowWait(false);
        return false;
      }

      List<string> pathAdded = new List<string>();
      foreach (ClassCATD anItem in catalogue.s57Data.CATDlist)
      {
        if (bTerminate)
          break;

        try
        {
          // Stops the loop once the grid's handle can no longer be created.
          IntPtr p = dataGridView.Handle;          // dataGridView [IntPtr] is produced
        }
        catch (Exception)
        {
          break;
        }

        // pathAdded keeps a file listed in several records from being added twice.
        if ((anItem.file.Contains(".000")) && !pathAdded.Contains(anItem.file))
        {
          string pathName = anItem.file;
          string fileName = anItem.file;
          string zipFile = "";
          pathName = pathName.Replace(".000", "");
          fileName = fileName.Replace(".000", "");
          // Takes the base file name. For A\B\C1.000 the ".000" is removed, giving A\B\C1, then
          // the part after the last backslash gives C1. Without a backslash the name is the whole
          // entry without ".000".
          int i = pathName.LastIndexOf('\\');
          if (i > -1)
          {
            fileName = pathName.Substring(i + 1);
            pathName = pathName.Substring(0, i);
            i = fileName.LastIndexOf('.');
            if (i > -1)
            {
              fileName = fileName.Substring(0, i);
            }
          }
          // The box comes from the CATD corner values, not from the chart file.
          ClassRectangleLatLon rect = new ClassRectangleLatLon(anItem.nlat, anItem.wlon, anItem.slat, anItem.elon);

          UInt32 iScale = 0;
          string title = "";
          string m = pathname;

          UInt32 area = (UInt32)Math.Ceiling(rect.GetArea());
          // Cuts the catalogue path at its last separator to get its folder, for example
          // D:\enc\CATALOG.031 gives D:\enc, which is then searched recursively for the chart.
          int k = m.LastIndexOfAny(new[] { '\\', Path.DirectorySeparatorChar });
          if (k > -1)
          {
            m = m.Substring(0, k);

            string[] files = Directory.GetFiles(m, fileName + ".000", SearchOption.AllDirectories);
            if (files.Length != 0)
            {
              string path = files[0];
              if (files.Length > 1)
              {
                ClassErrors.Write("Error1100", "FormEncCatalogue", $".ParseCatalogue031: Using 1st of {files.Length} files.\r\n{path}");
              }

              ClassEncData mcgChart = new ClassEncData(path);

              if (classISO8211.LoadENC(mcgChart, false, true, ref bTerminate))
              {
                if (mcgChart != null && mcgChart.s57Data != null && mcgChart.s57Data.DSPM != null)
                {
                  iScale = mcgChart.s57Data.DSPM.cscl;
                  title = mcgChart.s57Data.DSPM.comt;
                  // Removes the "CNAME:" marker from the comment, so "CNAME:Harbour" becomes
                  // "Harbour".
                  title = title.Replace("CNAME:", "");
                }

                // The chart was opened only to read its header, so it is closed again right away.
                ClassForms.formMarinePlotter.FileClose(path, false);
              }

              try
              {
                LoadCatalogueCallback(fileName, title, iScale, area, anItem.nlat, anItem.wlon
                  , anItem.slat, anItem.elon, path, zipFile);

              }
              catch (Exception)
              {
                // An exception here, for example from the callback's handle probe, ends the whole
                // loop.
                break;
              }

              // Recorded only after the callback has run, so entries whose file was not found can
              // still match a later record.
              pathAdded.Add(anItem.file);
            }
          }
        }
      }

      ShowStopLoading(false);
      ShowWait(false);
      return true;
    }

    /// <summary>
    /// Rebuilds the catalogue by opening every .000 file under the folder and reading its
    /// rectangle, scale and title. Rows are added directly, not through LoadCatalogueCallback, so
    /// the antimeridian adjustment and rowFileNames are not used here. It returns true once files
    /// were found and the loop ran, even if stopped or with logged errors, and false when none were
    /// found or the folder could not be read.
    /// </summary>
    private bool LoadEncCatalogue(string chartFolder)
    {
      SetTitle();
      ShowWait(true);

      bTerminate = false;
      ShowStopLoading(true);
      DataGridViewRowClear();
      catalogue = new ClassCatalogues(ChartType.ENC);

      string[] files = null;
      try
      {
        // An exception leaves files null, and that skips both branches below.
        files = Directory.GetFiles(chartFolder, "*.000", SearchOption.AllDirectories);
      }
      catch (Exception e)
      {
        SetErrorTextLabel("Could not access the chart files");
        MessageBox.Show(this, "FormEncChartCatalogue.LoadEncCatalogue ... unexpected\r\n\r\n" + e, "Could not access the ENC files");
      }

      if (files != null && files.Length == 0)
      {
        SetErrorTextLabel("Could not find the chart files");
        MessageBox.Show(this, "FormEncChartCatalogue.LoadEncCatalogue ... unexpected error.", "Could not find the ENC files");
      }
      else if (files != null)
      {
        int iChart = 0;
        ShowWait(true);
        Application.DoEvents();
        bool errors = false;
        SetLabelCharts(dataGridView.Rows.Count, files.Length);
        ClassForms.formMarinePlotter.ProgressBarSetMaximum(files.Length);
        foreach (string file in files)
        {
          // The folder part is removed only for the progress message; the row gets the plain file
          // name further down.
          string name = file.Replace(chartFolder, "");
          ClassForms.formMarinePlotter.ProgressBarIncrement();
          ClassForms.formMarinePlotter.ShowWait(true, $"Remaking ENC-3 catalogue from {++iChart} of {files.Length}: {name}");
          Application.DoEvents();
          if (bTerminate)
          {
            break;
          }

          bool bExists = File.Exists(file);
          name = ClassForms.formMarinePlotter.GetFileName(file);

          ClassEncData mcgChart = new ClassEncData(file);

          if (classISO8211.LoadENC(mcgChart, false, false, ref bTerminate))
          {
            ClassRectangleLatLon rect = mcgChart.GetChartRectangle();
            // Charts with an invalid rectangle are logged and left out of both the grid and the
            // catalogue.
            if (!ClassRectangles.IsValidRectangle(rect, "ChkPnt42"))
            {
              ClassErrors.Write("Error1101", "FormEncCatalogue", $".FormEncChartCatalogue.LoadEncCatalogue: invalid chart rectangle '{rect.ToString()}' in:\r\n{file}");
              errors = true;
              continue;
            }
            UInt32 area = (UInt32)Math.Ceiling(rect.GetArea());

            // "CNAME:" is removed from the comment in the same way as in ParseCatalogue031.
            UInt32 scale = mcgChart.s57Data.DSPM.cscl;
            string title = mcgChart.s57Data.DSPM.comt;
            title = title.Replace("CNAME:", "");
            // The chart was loaded only to read its data, so it is closed before its row is added.
            ClassForms.formMarinePlotter.FileClose(file, false);
            try
            {
              dataGridView.Rows.Add(bExists, name, title, scale, area, rect.North, rect.West, rect.South, rect.East
                , file, "");
            }
            catch (Exception ex)
            {
              ClassErrors.Write("Error1102", "FormEncCatalogue", $".FormEncChartCatalogue.LoadEncCatalogue:\r\n{file}\r\n{ex.Message}");
              errors = true;
            }

            // Added to the catalogue even when adding the row failed above.
            catalogue.Add(new ClassCatalogueData(rect, scale, area, title, file, ""));
            if (WindowState != FormWindowState.Minimized)
            {
              SetLabelCharts(dataGridView.Rows.Count, files.Length);
            }
          }
        }
        if (errors)
        {
          MessageBox.Show(this, "Note: Chart errors were logged.", "Create ENC catalogue completed");
        }

        ShowWait(false);
        SetErrorTextLabel("");
        ShowStopLoading(false);
        SetLabelCharts(dataGridView.Rows.Count);
        SetTitle();
        return true;
      }

      ShowWait(false);
      SetErrorTextLabel("");
      ShowStopLoading(false);
      SetLabelCharts(dataGridView.Rows.Count);
      SetTitle();
      return false;
    }

    /// <summary>
    /// Returns "" when no folder is set; otherwise the folder plus \ENC.catalogue, so D:\enc gives
    /// D:\enc\ENC.catalogue.
    /// </summary>
    private string GetCataloguePath()
    {
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        return "";
      }

      return chartFolder + "\\" + "ENC.catalogue";
    }

    private void ShouldSave()
    {
      if (modified)
      {
        if (MessageBox.Show(this, "Do you want to save the ENC simple product catalogue?"
                            , "The ENC simple catalogue has changed") == DialogResult.Yes)
        {
          Catalogue_Save(null, null);
        }
        modified = false;
      }
    }

    /// <summary>
    /// Rebuilds the grid from catalogue.Items in the dictionary's key order, but only when the
    /// catalogue reports itself as opened. The X column is set by checking each file now, and the
    /// name comes from the stored path. The grid is hidden while it fills to avoid a repaint for
    /// each row.
    /// </summary>
    private void LoadTable()
    {
      if (catalogue.IsOpened())
      {
        SetLabelCharts(0);
        dataGridView.Hide();
        dataGridView.Rows.Clear();
        foreach (string key in catalogue.Items.Keys)
        {
          ClassCatalogueData data = catalogue.Items[key];

          bool bExists = File.Exists(data.ChartPath);
          string name = ClassForms.formMarinePlotter.GetFileName(data.ChartPath);

          dataGridView.Rows.Add(bExists, name, data.ChartTitle, data.Scale, data.Area, data.LatN, data.LonW
            , data.LatS, data.LonE, data.ChartPath, data.ZipFile);
        }
        SetLabelCharts(dataGridView.Rows.Count);
        dataGridView.ClearSelection();
        dataGridView.Show();
      }
    }

    #endregion

    #region Methods that modify the GUI

    private delegate void SetTitleDelegate();

    /// <summary>
    /// Shows the last part of chartFolder in the caption, for example D:\charts\enc gives "enc".
    /// Without a backslash, LastIndexOf returns -1 and the whole string is used.
    /// </summary>
    private void SetTitle()
    {
      if (InvokeRequired)
      {
        SetTitleDelegate d = SetTitle;
        try
        {
          BeginInvoke(d);
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1103", "FormEncCatalogue", $".SetTitle: Invoke failed ... {e.Message}");
        }
        return;
      }

      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        Text = "  ENC Chart Folder - [undefined]";
        return;
      }

      // Find the start of the root folder.
      int i = chartFolder.LastIndexOf('\\');
      string folder = chartFolder.Substring(i + 1);
      Text = "  ENC Chart Folder - " + folder;
    }

    private delegate void ClearCatalogueItemsDelegate();

    private void ClearCatalogueItems()
    {
      if (toolStrip.InvokeRequired)
      {
        ClearCatalogueItemsDelegate d = ClearCatalogueItems;
        try
        {
          BeginInvoke(d);
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1104", "FormEncCatalogue", $".ClearCatalogueItems: Invoke failed ... {e.Message}");
        }
        return;
      }
    }

    private delegate void DataGridViewRowClearDelegate();

    /// <summary>
    /// Uses Invoke rather than BeginInvoke, so a worker-thread caller waits until the grid and
    /// rowFileNames are empty before it adds new rows.
    /// </summary>
    private void DataGridViewRowClear()
    {
      if (dataGridView.InvokeRequired)
      {
        DataGridViewRowClearDelegate d = DataGridViewRowClear;
        try
        {
          Invoke(d);
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1105", "FormEncCatalogue", $".DataGridViewRowClear: Invoke failed ... {e.Message}");
        }
        return;
      }
      rowFileNames.Clear();
      dataGridView.Rows.Clear();
      dataGridView.Refresh();
    }

    private delegate void DataGridViewRowSortAssendingDelegate(DataGridViewColumn column);

    /// <summary>
    /// Sorting runs the custom comparison in DataGridView_SortCompare.
    /// </summary>
    private void DataGridViewRowSortAssending(DataGridViewColumn column)
    {
      if (dataGridView.InvokeRequired)
      {
        DataGridViewRowSortAssendingDelegate d = DataGridViewRowSortAssending;
        try
        {
          BeginInvoke(d, new object[] { column });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1106", "FormEncCatalogue", $".DataGridViewRowSortAssending: Invoke failed ... {e.Message}");
        }
        return;
      }
      dataGridView.Sort(column, ListSortDirection.Ascending);
    }

    private delegate void SetLabelChartsDelegate(int count, int maxCount = 0);

    /// <summary>
    /// With a maximum it shows progress, for example "Charts: 5 of 20"; without one it shows
    /// "Charts: 5". Refresh paints the label at once while a UI-thread loop is busy.
    /// </summary>
    private void SetLabelCharts(int count, int maxCount = 0)
    {
      if (labelCharts.InvokeRequired)
      {
        SetLabelChartsDelegate d = SetLabelCharts;
        try
        {
          BeginInvoke(d, new object[] { count, maxCount });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1107", "FormEncCatalogue", $".SetLabelCharts: Invoke failed ... {e.Message}");
        }
        return;
      }

      if (maxCount > 0)
      {
        labelCharts.Text = $"Charts: {count} of {maxCount}";
      }
      else
      {
        labelCharts.Text = $"Charts: {count}";
      }
      labelCharts.Refresh();
    }

    private delegate void SetToolStripLabelCataloguesDelegate(Color color);

    private void SetToolStripLabelCatalogues(Color color)
    {
      if (toolStrip.InvokeRequired)
      {
        SetToolStripLabelCataloguesDelegate d = SetToolStripLabelCatalogues;
        try
        {
          BeginInvoke(d, new object[] { color });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1108", "FormEncCatalogue", $".SetToolStripLabelCatalogues: Invoke failed ... {e.Message}");
        }
        return;
      }
      menuCatalogue.BackColor = color;
    }

    private delegate void ShowStopLoadingDelegate(bool state);

    /// <summary>
    /// Shows or hides the Stop loading button; hiding it does not change bTerminate.
    /// </summary>
    private void ShowStopLoading(bool state)
    {
      if (buttonStopLoading.InvokeRequired)
      {
        ShowStopLoadingDelegate d = ShowStopLoading;
        try
        {
          BeginInvoke(d, new object[] { state });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1109", "FormEncCatalogue", $".ShowStopLoading: Invoke failed ... {e.Message}");
        }
        return;
      }
      buttonStopLoading.Visible = state;
    }

    private delegate void ShowWaitDelegate(bool state);

    /// <summary>
    /// Controls this form's own "Busy" label, not the wait display of the main form.
    /// </summary>
    private void ShowWait(bool state)
    {
      if (labelWait.InvokeRequired)
      {
        ShowWaitDelegate d = ShowWait;
        try
        {
          BeginInvoke(d, new object[] { state });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1110", "FormEncCatalogue", $".ShowWait: Invoke failed ... {e.Message}");
        }
        return;
      }
      labelWait.Visible = state;
      labelWait.Refresh();
    }

    private delegate void SetErrorTextLabelDelegate(string value);

    /// <summary>
    /// A non-blank message turns the status label pink, and a blank one restores the normal
    /// background.
    /// </summary>
    private void SetErrorTextLabel(string value)
    {
      if (labelStatus.InvokeRequired)
      {
        SetErrorTextLabelDelegate d = SetErrorTextLabel;
        try
        {
          BeginInvoke(d, new object[] { value });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1111", "FormEncCatalogue", $".SetErrorTextLabel: Invoke failed ... {e.Message}");
        }
        return;
      }
      labelStatus.Text = value;
      if (string.IsNullOrWhiteSpace(value))
      {
        labelStatus.BackColor = SystemColors.Control;
      }
      else
      {
        labelStatus.BackColor = Color.LightPink;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Set by FormCatalogue instead of by parsing the catalogue xml file.
    /// </summary>
    /// <param name="catalogue"></param>
    public void SetCatalogue(ClassCatalogues catalogue)
    {
      // Only the field is replaced; the grid is not reloaded from it.
      this.catalogue = catalogue;
    }

    private delegate void CreateCatalogueDelegate();

    // Creates a control handle without making it visible
    /// <summary>
    /// Background thread main method does not display its form.
    /// It runs this function once to create a control handle
    /// to run delegates. 
    /// </summary>
    public void CreateCatalogue()
    {
      // Setting Visible to true raises VisibleChanged, so Catalogue_Open also runs here, before
      // the form is hidden again.
      try
      {
        if (!IsHandleCreated)
        {
          Visible = true;
          CreateControl();
          Visible = false;
        }
      }
      catch (Exception e)
      {
        ClassErrors.Write("Error1113", "FormEncCatalogue", $".CreateCatalogue {e.Message}");
      }
    }

    // Make an MCG chart dictionary catalogue.
    public bool RemakeChartCatalogues(string chartFolder)
    {
      UseWaitCursor = true;
      string[] files = Directory.GetFiles(chartFolder, "*.xml");
      UseWaitCursor = false;
      ClassForms.formMarinePlotter.ProgressBarSetMaximum(files.Length);
      int chartCount = 0;
      if (files.Length != 0)
      {
        // Created once, before the loop, so entries from every xml-file go into it and each save
        // rewrites ENC.catalogue with all entries so far.
        catalogue = new ClassCatalogues(ChartType.ENC);
        foreach (string file in files)
        {
          Application.DoEvents();
          if (bTerminate)
          {
            // A stop returns false at once, without saving the remaining files.
            return false;
          }

          try
          {
            string message = file.Replace(chartFolder, "");
            ClassForms.formMarinePlotter.ProgressBarIncrement();
            ClassForms.formMarinePlotter.ShowWait(true, $"Remaking ENC-1 catalogue from {++chartCount} of {files.Length}: {message}");

            // The catalogue is filled by LoadCatalogueCallback during each parse, and the
            // save below depends on that.
            if (ParseCatalogueXML(chartFolder, file) && catalogue.Items.Count > 0)
            {
              catalogue.FileSave(chartFolder + "\\ENC.catalogue");
            }
          }
          catch (Exception e)
          {
            ClassErrors.Write("Error1114", "FormEncCatalogue", $".ParseCatalogueXML failed for:\r\n{file}\r\n{e.Message}");
            ClassForms.formMarinePlotter.ShowWait(false);
          }
        }
        ClassForms.formMarinePlotter.ShowWait(false);
        return true;
      }

      UseWaitCursor = true;
      // An exact name match, unlike the prefix match in Catalogue_CreateFrom031: CATALOG.031 is
      // accepted, Catalog2.031 is not.
      files = Array.FindAll(Directory.GetFiles(chartFolder, "*.031"), f => Path.GetFileName(f).Equals("Catalog.031", StringComparison.OrdinalIgnoreCase));
      UseWaitCursor = false;
      if (files.Length != 0)
      {
        foreach (string file in files)
        {
          try
          {
            string message = file.Replace(chartFolder, "");
            ClassForms.formMarinePlotter.ProgressBarIncrement();
            ClassForms.formMarinePlotter.ShowWait(true, $"Remaking ENC-2 catalogue from {++chartCount} of {files.Length}: {message}");

            // Created new for each Catalog.031 file, so each save holds only that file's charts.
            catalogue = new ClassCatalogues(ChartType.ENC);
            if (ParseCatalogue031(file))
            {
              catalogue.FileSave(chartFolder + "\\ENC.catalogue");
            }
          }
          catch (Exception e)
          {
            ClassErrors.Write("Error1115", "FormEncCatalogue", $".ParseCatalogue031 failed for:\r\n{file}\r\n{e.Message}");
            ClassForms.formMarinePlotter.ShowWait(false);
          }
        }
        ClassForms.formMarinePlotter.ShowWait(false);
        return true;
      }

      try
      {
        // LoadEncCatalogue creates its own catalogue, which is then saved.
        if (LoadEncCatalogue(chartFolder))
        {
          catalogue.FileSave(chartFolder + "\\ENC.catalogue");
        }
        ClassForms.formMarinePlotter.ShowWait(false);
        return true;
      }
      catch (Exception e)
      {
        ClassErrors.Write("Error1116", "FormEncCatalogue", $".LoadEncCatalogue failed for:\r\n{chartFolder}\r\n{e.Message}");
        ClassForms.formMarinePlotter.ShowWait(false);
        return false;
      }
    }

    /// <summary>
    /// Gets the chart folder from the registry.
    /// </summary>
    public void SelectCatalogueFolder()
    {
      // Only the folder changes; cataloguePath keeps its previous value.
      chartFolder = ClassRegistry.GetEncRootFolder();
    }

    /// <summary>
    /// Clear the selected charts.
    /// </summary>
    public void ClearSelectedCharts()
    {
      // Deselects every row and also drops any chart paths queued for opening.
      foreach (DataGridViewRow gridRow in dataGridView.SelectedRows)
      {
        gridRow.Selected = false;
      }

      pathnames.Clear();
    }

    /// <summary>
    /// Returns the selection state of the first row whose path matches, or false when no row
    /// matches. The comparison is culture-sensitive and case-sensitive.
    /// </summary>
    public bool IsChartSelected(string chartPath)
    {
      foreach (DataGridViewRow gridRow in dataGridView.Rows)
      {
        if (chartPath.CompareTo((string)gridRow.Cells["ColumnPath"].Value) == 0)
        {
          return gridRow.Selected;
        }
      }
      return false;
    }

    /// <summary>
    /// Selects one chart, clears others.
    /// </summary>
    /// <param name="folder">Chart folder.</param>
    /// <param name="chart">Chart name.</param>
    /// <param name="toggle">Flag, toggle selection of row.</param>
    public void SetSelectedChart(string folder, string name, bool toggle = false)
    {
      // Both blank clears the selection. Otherwise folder is not used, and the row is found by
      // exact chart name.
      if (string.IsNullOrWhiteSpace(folder) && string.IsNullOrWhiteSpace(name))
      {
        ClearSelectedCharts();
        return;
      }

      foreach (DataGridViewRow gridRow in dataGridView.Rows)
      {
        if (name.CompareTo((string)gridRow.Cells["ColumnName"].Value) == 0)
        {
          dataGridView.FirstDisplayedScrollingRowIndex = gridRow.Index;
          if (toggle)
          {
            // Selecting cell 0 selects the whole row, because the grid uses full-row selection.
            // Rows selected earlier stay selected.
            gridRow.Cells[0].Selected = !gridRow.Cells[0].Selected;
          }
          else
          {
            gridRow.Cells[0].Selected = true;
          }

          buttonOpen.Enabled = true;
          SetErrorTextLabel("");
          return;
        }
      }
      // When no row matches, the status label reports it and Open is disabled.
      SetErrorTextLabel("No chart selected");
      buttonOpen.Enabled = false;
    }

    /// <summary>
    /// Returns the catalogue title given its name. Case doesn't matter.
    /// </summary>
    /// <param name="name">chart name</param>
    /// <param name="blank">flag, return blank if title not found, otherwise title undefined</param>
    /// <returns></returns>
    public string GetTitle(string name, bool blank = false)
    {
      // Both sides are upper-cased, so "abc" finds a row named "ABC".
      name = name.ToUpper();
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        string value = (string)row.Cells["ColumnName"].Value;
        if (value.ToUpper() == name)
        {
          return (string)row.Cells["ColumnTitle"].Value;
        }
      }

      // With blank set, a name that is not found gives ""; otherwise it gives "<no catalogue
      // data>".
      if (blank)
      {
        return "";
      }

      return "<no catalogue data>";
    }

    /// <summary>
    /// Get all the chart scales from their files.
    /// </summary>
    public void GetChartScales()
    {
      Catalogue_GetChartScales(null, null);
    }

    /// <summary>
    /// Get a count of the chart selection.
    /// </summary>
    /// <returns></returns>
    public int GetSelectCount()
    {
      return dataGridView.SelectedRows.Count;
    }

    public void ShowLoading(bool loading)
    {
      ShowWait(loading);
    }

    public ClassRectangleLatLon GetChartRectangle(double lat, double lon)
    {
      // Returns the first entry, in dictionary order, whose box contains the point. Edges count as
      // inside, so lat 10 matches a box from 10 to 12. Returns null when no entry matches.
      foreach (string key in catalogue.Items.Keys)
      {
        ClassCatalogueData data = catalogue.Items[key];

        if (!(lat > data.LatN) &&
            !(lat < data.LatS) &&
            !(lon < data.LonW) &&
            !(lon > data.LonE))
        {
          return new ClassRectangleLatLon(data.LatN, data.LonW, data.LatS, data.LonE);
        }
      }
      return null;
    }

    public ClassRectangleLatLon GetChartRectangle(string chartName)
    {
      // Finds the row by exact name and returns its box. A row with a non-double edge cell is
      // logged, and the search goes on to the next rows.
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        Application.DoEvents();
        string name = (string)row.Cells["ColumnName"].Value;
        if (chartName == name)
        {
          try
          {
            double latN = (double)row.Cells["ColumnLatN"].Value;
            double lonW = (double)row.Cells["ColumnLonW"].Value;
            double latS = (double)row.Cells["ColumnLatS"].Value;
            double lonE = (double)row.Cells["ColumnLonE"].Value;
            return new ClassRectangleLatLon(latN, lonW, latS, lonE);

          }
          catch (Exception e)
          {
            ClassErrors.Write("Error1117", "FormEncCatalogue", $".GetChartRectangle ... {e}");
          }
        }
      }

      return null;
    }

    private delegate void SetChartOpeningStatusDelegate(string pathname, string status);

    /// <summary>
    /// Colours the row of a chart to show its load state, and can be called from worker threads. It
    /// does nothing while the form is hidden or the grid is empty. Invoke blocks the caller until
    /// the row has been updated.
    /// </summary>
    public void SetChartOpeningStatus(string pathname, string status)
    {
      try
      {
        if (!Visible)
        {
          return;
        }
      }
      catch (Exception)
      {
        // ignore
      }
      try
      {
        // A handle must exist for InvokeRequired and Invoke to work from another thread.
        CreateControl();         // Makes sure a control handle is created for threads.
      }
      catch (Exception e)
      {
        ClassErrors.Write("Error2113", "FormEncCatalogue", ".SetChartOpeningStatus: CreateControl failed ... " + e.Message);
      }

      if (dataGridView.InvokeRequired)
      {
        SetChartOpeningStatusDelegate d = SetChartOpeningStatus;
        try
        {
          Invoke(d, new object[] { pathname, status });
        }
        catch (Exception e)
        {
          ClassErrors.Write("Error1118", "FormEncCatalogue", $".SetChartOpeningStatus: Invoke failed ... {e.Message}");
        }
        return;
      }

      if (!IsLoaded())
      {
        return;
      }

      // Both paths are lower-cased, so the match ignores case.
      pathname = pathname.ToLower();
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        string name = (string)row.Cells["ColumnName"].Value;
        string path = (string)row.Cells["ColumnPath"].Value;
        path = path.ToLower();

        if (pathname == path)
        {
          if (row.Index == 0)
          {
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
          }
          else
          {
            // Scrolls so that one row above the matched row stays visible.
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index - 1;
          }

          // Statuses other than these four leave the row's colour unchanged.
          switch (status)
          {
            case "opening":
            {
              row.DefaultCellStyle.BackColor = Color.Yellow;
              break;
            }
            case "opened":
            {
              row.DefaultCellStyle.BackColor = Color.LimeGreen;
              break;
            }
            case "closed":
            {
              row.DefaultCellStyle.BackColor = Color.White;
              break;
            }
            case "failed":
            {
              row.DefaultCellStyle.BackColor = Color.Red;
              break;
            }
          }

          try
          {
            row.Selected = false;
          }
          catch (Exception)
          {
            // ignore
          }
          dataGridView.Refresh();
          return;
        }
      }
    }

    /// <summary>
    /// Returns the catalogue title given its name. Case doesn't matter.
    /// </summary>
    /// <param name="name">chart name</param>
    /// <returns></returns>
    public string GetChartTitle(string chartFolder, string chartName)
    {
      // chartFolder is checked only for blank. The name match is exact, and "" is returned when no
      // row matches.
      if (string.IsNullOrWhiteSpace(chartFolder))
      {
        return "";
      }

      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        if (chartName.CompareTo((string)row.Cells["ColumnName"].Value) == 0)
        {
          return (string)row.Cells["ColumnTitle"].Value;
        }
      }
      return "";
    }

    /// <summary>
    /// Get the catalogue data for a chart containing lat and lon.
    /// </summary>
    /// <param name="lat"></param>
    /// <param name="lon"></param>
    /// <returns></returns>
    public ClassCatalogueData GetData(double lat, double lon)
    {
      // Returns the first row whose box contains the point, edges included, and also selects that
      // row and scrolls to it. A row whose cells do not unbox to the expected types is written to
      // the console and skipped.
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        Application.DoEvents();
        string title = (string)row.Cells["ColumnTitle"].Value;

        try
        {
          UInt32 scale = (UInt32)row.Cells["ColumnScale"].Value;
          UInt32 area = (UInt32)row.Cells["ColumnArea"].Value;
          double latN = (double)row.Cells["ColumnLatN"].Value;
          double lonW = (double)row.Cells["ColumnLonW"].Value;
          double latS = (double)row.Cells["ColumnLatS"].Value;
          double lonE = (double)row.Cells["ColumnLonE"].Value;

          string chartPath = (string)row.Cells["ColumnPath"].Value;

          string zipfile = (string)row.Cells["ColumnZipFile"].Value;

          if ((lat < latS) || (lat > latN))
          {
            continue;
          }

          if ((lon < lonW) || (lon > lonE))
          {
            continue;
          }

          row.Selected = true;
          dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
          return new ClassCatalogueData(new ClassRectangleLatLon(latN, lonW, latS, lonE), scale, area, title, chartPath, zipfile);
        }
        catch (Exception ex)
        {
          Console.WriteLine("ClassEncCatalogue.GetData ... {0}", ex);
        }
      }

      return null;
    }

    private delegate void EnableOpenButtonDelegate(bool value);

    private void EnableOpenButton(bool value)
    {
      if (toolStrip.InvokeRequired)
      {
        EnableOpenButtonDelegate d = EnableOpenButton;
        // Queued on the UI thread when called from another thread.
        BeginInvoke(d, new object[] { value });
        return;
      }

      buttonOpen.Enabled = value;
    }

    /// <summary>
    /// Select the chart given the pathname. Clears selected entries
    /// when pathname is empty or null.
    /// </summary>
    /// <param name="path"></param>
    public void SelectChart(string path)
    {
      // Finds the row by exact path, selects it and scrolls to it, and disables Open. A path with
      // no matching row changes nothing.
      if (string.IsNullOrWhiteSpace(path))
      {
        dataGridView.ClearSelection();
        return;
      }

      foreach (DataGridViewRow gridRow in dataGridView.Rows)
      {
        if (path.CompareTo((string)gridRow.Cells["ColumnPath"].Value) == 0)
        {
          dataGridView.FirstDisplayedScrollingRowIndex = gridRow.Index;
          gridRow.Cells[0].Selected = true;
          EnableOpenButton(false);
          return;
        }
      }
    }

    /// <summary>
    /// Get the countof charts shown in the grid view.
    /// </summary>
    /// <returns></returns>
    public int GetChartCount()
    {
      return dataGridView.Rows.Count;
    }

    public bool IsLoaded()
    {
      // True as soon as the grid has any row.
      return 0 < dataGridView.Rows.Count;
    }
    #endregion

    #region Button events -----------------------------------------------------------

    private void TextBox_SelectChanged(object sender, EventArgs e)
    {
      string text = textBoxSelect.Text.Trim();
      // The Select button is enabled only when the search text has more than white space.
      buttonSelect.Enabled = !string.IsNullOrWhiteSpace(text);
    }

    /// <summary>
    /// Lets the user choose the chart folder. The grid and catalogue are cleared before the dialog
    /// opens, so a cancel leaves an empty table and an undefined folder. On OK the folder is stored
    /// in the registry, and ENC.catalogue is loaded if it exists.
    /// </summary>
    private void Button_SelectFolder(object sender, EventArgs e)
    {
      Refresh();
      SetLabelCharts(0);
      SetErrorTextLabel("");

      dataGridView.Rows.Clear();
      catalogue = new ClassCatalogues(ChartType.ENC);
      chartFolder = ClassRegistry.GetEncRootFolder();

      folderBrowserDialog.Description = "ENC chart and catalogue folder . . .";
      folderBrowserDialog.SelectedPath = chartFolder;

      if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
      {
        ClassRegistry.SetEncRootFolder(folderBrowserDialog.SelectedPath);
        chartFolder = folderBrowserDialog.SelectedPath;

        // Product catalogue pathname.
        cataloguePath = GetCataloguePath();

        if (File.Exists(cataloguePath))
        {
          try
          {
            if (catalogue.FileOpen(cataloguePath))
            {
              LoadTable();
            }
          }
          catch (Exception ex)
          {
            chartFolder = cataloguePath = "";
            MessageBox.Show(this, ex.Message, "Could not open the ENC chart catalogue");
          }
        }
      }
      else
      {
        chartFolder = cataloguePath = "";
      }

      SetTitle();
    }

    /// <summary>
    /// Queues every selected row through ChartOpen and opens the queue in one call to
    /// ThreadMultiFileOpen. nCharts is the number of rows in the grid, not the number selected, so
    /// with 3 of 50 rows selected the messages read "Chart 2 of 50".
    /// </summary>
    private void Button_ChartOpen(object sender, EventArgs e)
    {
      Refresh();
      labelWait.Show();
      pathnames.Clear();
      bTerminate = false;

      buttonOpen.Enabled = false;
      textBoxSelect.BackColor = Color.White;

      int iChart = 0;
      int nCharts = dataGridView.Rows.Count;

      if (nCharts == 0)
      {
        dataGridView.Cursor = Cursors.Default;
        MessageBox.Show(this, "No charts selected.", "Could not open the charts");
        return;
      }

      ClassForms.formMarinePlotter.ProgressBarSetMaximum(nCharts);
      foreach (DataGridViewRow row in dataGridView.SelectedRows)
      {
        iChart++;
        if (bTerminate)
        {
          break;
        }

        if (!row.IsNewRow)
        {
          SetLabelCharts(iChart, nCharts);

          string name = (string)row.Cells["ColumnName"].Value;
          ClassForms.formMarinePlotter.ShowWait(true, $"Selecting MCG {iChart} of {nCharts}: {name}");

          // A false result from ChartOpen, either the user declining or the last missing chart,
          // stops the rest of the batch.
          if (!ChartOpen(row, iChart, nCharts))
          {
            break;
          }
        }
      }

      dataGridView.ClearSelection();

      if (pathnames.Count > 0)
      {
        UseWaitCursor = true;
        ClassForms.formMarinePlotter.ThreadMultiFileOpen(pathnames, true);
        dataGridView.Cursor = Cursors.Default;
        UseWaitCursor = false;
        return;
      }

      UseWaitCursor = false;
      dataGridView.Cursor = Cursors.Default;
      MessageBox.Show(this, "No selected charts available.", "Could not open the charts");
    }

    /// <summary>
    /// Keeps its place between clicks, so each click on Select finds the next matching title after
    /// the one found before.
    /// </summary>
    private int selectIndex;

    /// <summary>
    /// Searches titles for the text, ignoring case. With 10 rows and matches at rows 2 and 7: the
    /// first click moves the index to 1 and finds row 2, the next click finds row 7, and a third
    /// click finds nothing from row 8, turns the box pink and leaves the index at 10. A fourth
    /// click wraps the index to 0 and finds row 2 again.
    /// </summary>
    private void Button_ChartSelect(object sender, EventArgs e)
    {
      string text = textBoxSelect.Text.Trim().ToLower();
      textBoxSelect.BackColor = Color.White;

      if (string.IsNullOrWhiteSpace(text))
      {
        return;
      }

      ClearSelectedCharts();

      if (++selectIndex >= dataGridView.Rows.Count)
      {
        selectIndex = 0;
      }

      for (; selectIndex < dataGridView.Rows.Count; selectIndex++)
      {
        DataGridViewRow row = dataGridView.Rows[selectIndex];

        if (!row.IsNewRow)
        {
          string value = (string)row.Cells["ColumnTitle"].Value;
          if (value.ToLower().Contains(text))
          {
            row.Selected = true;
            dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
            return;
          }
        }
      }
      textBoxSelect.BackColor = Color.LightPink;
    }

    private void Button_Stop(object sender, EventArgs e)
    {
      // Seen by any loop that polls bTerminate, after its next Application.DoEvents.
      bTerminate = true;
    }

    #endregion

    #region Menu ------------------------------------------------------------------------

    // Right click menu
    private void Menu_Opening(object sender, CancelEventArgs e)
    {
      // Close and Unselect are enabled only while at least one row is selected.
      bool bEnabled = (dataGridView.SelectedRows.Count > 0);
      menuUnselect.Enabled = bEnabled;
      menuCloseChart.Enabled = bEnabled;
    }

    // This only handles temporary loaded charts, not cataloged chart items.
    // Those cataloged charts remain loaded.

    private void Menu_CloseChart(object sender, EventArgs e)
    {
      // Closes only the selected charts that ClassENC reports as loaded, resets their row colour,
      // and asks the main form for a single redraw when any were closed.
      bool bClosed = false;
      foreach (DataGridViewRow row in dataGridView.SelectedRows)
      {
        string name = (string)row.Cells["ColumnName"].Value;
        string path = (string)row.Cells["ColumnPath"].Value;

        if (ClassENC.IsLoaded(path))
        {
          ClassForms.formMarinePlotter.FileClose(path);
          row.DefaultCellStyle.BackColor = Color.White;
          row.Selected = false;
          bClosed = true;
        }
      }

      if (bClosed)
      {
        ClassForms.formMarinePlotter.ShouldRedraw();
      }
      dataGridView.ClearSelection();
    }

    private void Menu_Unselect(object sender, EventArgs e)
    {
      dataGridView.ClearSelection();
    }

    #endregion
    #region Form events -------------------------------------------------------------------

    private void Help_Requested(object sender, HelpEventArgs hlpevent)
    {
      ClassHelp.ShowHelp(this);
    }

    private void LoadFormSettings()
    {
      // Reloads the stored values, then validates the stored location; the size passed by ref can
      // come back changed before it is applied.
      formSettings.Reload();

      Size size = formSettings.FormSize;

      Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
      Size = size;

      textBoxSelect.Text = formSettings.SelectedTitle;
      chartFolder = formSettings.ChartFolder;
      cataloguePath = formSettings.ChartFile;
    }

    private void SaveFormSettings()
    {
      // Client instances never write settings, so only the host's values are stored.
      if (ClassForms.formMarinePlotter.ThisIsClient())
      {
        return;
      }

      // Restoring the normal window state first makes Location and Size record the normal bounds,
      // not those of a minimized or maximized window.
      WindowState = FormWindowState.Normal;
      ShouldSave();

      formSettings.SelectedTitle = textBoxSelect.Text;

      formSettings.ChartFolder = chartFolder;
      formSettings.ChartFile = cataloguePath;

      formSettings.FormLocation = Location;
      formSettings.FormSize = Size;
      formSettings.Save();
    }

    private void Form_Load(object sender, EventArgs e)
    {
    }

    // Do not close the form, just hide it.
    private void Form_Close(object sender, EventArgs e)
    {
      // Close raises FormClosing, and Form_Closing cancels it and hides the form.
      Close();
    }

    /// <summary>
    /// Always cancels the close and hides the form instead. The grid, the queued paths and the
    /// catalogue are dropped after the settings are saved. When the form is shown again,
    /// VisibleChanged runs Catalogue_Open and reloads everything from ENC.catalogue.
    /// </summary>
    private void Form_Closing(object sender, FormClosingEventArgs e)
    {
      formSettings.SelectedTitle = textBoxSelect.Text;
      dataGridView.Rows.Clear();

      ClassHelp.Close(this);
      SaveFormSettings();

      pathnames.Clear();
      catalogue = null;
      e.Cancel = true;
      GC.Collect();
      Hide();

      if (Owner != null)
      {
        Owner.Activate();
      }
    }

    public void FormFinalClose()
    {
      // Stops any running load before the settings are saved.
      bTerminate = true;
      SaveFormSettings();
      Close();
    }

    /// <summary>
    /// Open the ENC catalogue all the time to make sure all file dates in the catalogue are correct.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Form_VisibleChanged(object sender, EventArgs e)
    {
      try
      {
        // Only the change to visible reloads the catalogue; hiding the form does nothing here.
        if (this.Visible)
        {
          Catalogue_Open(sender, e);
        }
      }
      catch (Exception ex)
      {
        ClassErrors.Write("Error2188", "FormEncCatalogue", $".Form_VisibleChanged: {ex.Message}");
      }
    }
    #endregion
  }
}

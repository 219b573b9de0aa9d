/*
 * Edits one MCG at a time in a tool window owned by the main plotter form. The window shows the
 * MCG's administration fields, its N/W/S/E coverage and per-feature counts, and lets the user
 * choose which feature type the plot's popup menu edits. The MCG being edited is held only in the
 * mcg field: FileOpen, FileNew and the private FileClose set or clear it, UpdateForm copies it
 * into the controls, and the controls' change handlers mark it modified. Saving copies the fields
 * back before the MCG writes itself, and every close path goes through ShouldSave first. Methods
 * that may run on other threads re-post themselves with BeginInvoke, and closing the window only
 * hides it, so the same instance is shown again later.
 */
namespace MarinePlotter
{
  using System;
  using System.Globalization;
  using System.Windows.Forms;
  using System.Drawing;
  using System.Diagnostics;
  using System.Configuration;
  using System.Media;


  public partial class FormMcgEditor : Form
  {
    /// <summary>
    /// The MCG under edit, or null when no file is open. Most handlers return early on null, and
    /// the public FileClose(omcg) swaps this field briefly to close a different MCG.
    /// </summary>
    private ClassMcgData mcg;

    
    // Persistant user form settings 
    protected Settings formSettings = new Settings();
    #region Persistent Settings


    /// <summary>
    /// User-scoped values kept between runs through the ClassSettings indexer. Each property reads
    /// and writes one named entry, and its DefaultSettingValue applies until a value has been
    /// saved.
    /// </summary>
    protected sealed class Settings : ClassSettings
    {
      /// <summary>
      /// Index into the sorted country list that FileNew preselects for a new MCG. Only
      /// Changed_Country writes it, and only while administration editing is on.
      /// </summary>
      [UserScopedSetting]
      [DefaultSettingValue("0")]
      public int Country
      {
        get
        {
          return (int)this["Country"];
        }

        set
        {
          this["Country"] = value;
        }
      }


      /// <summary>
      /// Pathname of the MCG last opened or saved here. File_Open offers it again if the file still
      /// exists, and Form_VisibleChanged checks it for an unfinished version-file session.
      /// </summary>
      [UserScopedSetting]
      [DefaultSettingValue("")]
      public string PathName
      {
        get
        {
          return (string)this["PathName"];
        }

        set
        {
          this["PathName"] = value;
        }
      }


      /// <summary>
      /// Last window position. LoadFormSettings passes it through ClassForms.GetValidFormLocation
      /// before using it.
      /// </summary>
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
          this ["FormLocation"] = value;
        }
      }


      /// <summary>
      /// Last window size. The default equals the designer's MinimumSize of 430 by 445.
      /// </summary>
      [UserScopedSetting]
      [DefaultSettingValue("430, 445")]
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


    #endregion


    /// <summary>
    /// These delegates match the signatures of the methods they wrap, so each of those methods can
    /// queue itself on the UI thread with BeginInvoke when called from another thread.
    /// </summary>
    private delegate void AdministrationEnabledDelegate(bool value);
    private delegate void ClearLabelsDelegate();
    private delegate void FileEditDelegate(ClassMcgData omcg);
    private delegate void SelectMcgDelegate(ClassMcgData mcg);


    /// <summary>
    /// Constructor.
    /// </summary>
    public FormMcgEditor(
      )
    {
      // Builds the controls, then makes the main plotter form the owner so that Form_Closing can
      // hand focus back to it. The saved location and size are applied last.
      this.InitializeComponent();
      this.Owner = ClassForms.formMarinePlotter;
      this.LoadFormSettings();
    }


    /// <summary>
    /// Only the host instance migrates saved values with Upgrade and writes them back; a client
    /// leaves the store untouched. Every instance then reloads the settings and reapplies them to
    /// the window.
    /// </summary>
    public void FormSettingsUpgrade(
      )
    {
      if (ClassForms.formMarinePlotter.ThisIsHost())
      {
        this.formSettings.Upgrade();
        this.formSettings.Save();
      }

      this.LoadFormSettings();
    }


    /// <summary>
    /// Rebuilds the list from the currently loaded MCGs each time it drops down, so closed files
    /// never appear in it, and then reselects the one being edited.
    /// </summary>
    private void ComboBox_SelectMcgDropDown(
      object sender,
      EventArgs e
      )
    {
      this.comboBoxMCG.Items.Clear();
      foreach (ClassMcgData mcg in ClassMCG.McgList)
      {
        this.comboBoxMCG.Items.Add(mcg.pathname);
      }

      if (this.mcg != null)
      {
        this.comboBoxMCG.SelectedItem = this.mcg.pathname;
      }
    }


    /// <summary>
    /// Opens the MCG the user picked. When the pick is already the edited file it returns early;
    /// that is the case when SetTitle or the drop-down handler sets the selection in code, so those
    /// selections never reopen a file.
    /// </summary>
    private void ComboBox_SelectMcgIndexChanged(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();
      if ((this.mcg != null) && (this.mcg.pathname == (string)this.comboBoxMCG.SelectedItem))
      {
        return;
      }

      // A wait cursor covers the open, which can take a while for a file that is not yet loaded.
      this.UseWaitCursor = true;
      this.FileOpen((string)this.comboBoxMCG.SelectedItem);
      this.UseWaitCursor = false;
    }


    /// <summary>
    /// Validate the MCG's defined coverage rectangle.
    /// </summary>
    /// <remarks>Does not change properties or fields.</remarks>
    /// <returns>True if valid.</returns>
    private bool ValidCoverage(
      )
    {
      // Clear any error indication.
      this.textBoxN.BackColor = SystemColors.Control;
      this.textBoxW.BackColor = SystemColors.Control;
      this.textBoxS.BackColor = SystemColors.Control;
      this.textBoxE.BackColor = SystemColors.Control;
      // The bad-nodes button stays hidden unless the final check below finds nodes outside a fully
      // valid coverage.
      this.MarkBadNodes(false);

      if (this.mcg == null)
      {
        return false;
      }

      // Every call made while a file is open marks it modified, including the calls fired while
      // UpdateForm fills the boxes; UpdateForm clears that flag again when nothing else had
      // changed.
      this.mcg.SetModified(true);
      bool okayN = false;
      bool okayW = false;
      bool okayS = false;
      bool okayE = false;
      // NaN stands for a bound that is blank or not parsed yet. double.NaN.Equals(double.NaN) is
      // true, so the !x.Equals(double.NaN) tests below mean "this bound already has a value".
      double north = double.NaN;
      double west = double.NaN;
      double south = double.NaN;
      double east = double.NaN;

      // Decode the North latitude.
      if (string.IsNullOrWhiteSpace(this.textBoxN.Text))
      {
        // A blank box turns yellow and leaves its okay flag false without returning, so the
        // remaining boxes are still checked and colored.
        this.textBoxN.BackColor = Color.Yellow;
      }
      else
      {
        try
        {
          // Parsing uses the invariant culture, so the decimal separator is a period whatever the
          // user's locale: "47.25" gives 47.25.
          north = double.Parse(
            this.textBoxN.Text,
            CultureInfo.InvariantCulture
            );
        }
        catch (Exception)
        {
          // A parse failure turns the box pink, beeps and stops checking. Re-enabling the Coverage
          // button keeps coverage editing reachable while a value is bad.
          this.textBoxN.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          SystemSounds.Beep.Play();
          return false;
        }

        // An out-of-range latitude, as judged by ClassCoordinate, turns the box pink without a
        // beep.
        if (!ClassCoordinate.IsValidLat(north))
        {
          this.textBoxN.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        if ((!south.Equals(double.NaN)) &&
          (north <= south))
        {
          this.textBoxN.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        // White marks a value that passed every test for this box.
        this.textBoxN.BackColor = Color.White;
        okayN = true;
      }

      //  Decode the West longitude.
      if (string.IsNullOrWhiteSpace(this.textBoxW.Text))
      {
        this.textBoxW.BackColor = Color.Yellow;
      }
      else
      {
        try
        {
          // Longitude is parsed the same invariant way as latitude.
          west = double.Parse(
            this.textBoxW.Text,
            CultureInfo.InvariantCulture
            );
        }
        catch (Exception)
        {
          this.textBoxW.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          SystemSounds.Beep.Play();
          return false;
        }

        // An out-of-range longitude turns the box pink and stops checking, as for latitude.
        if (!ClassCoordinate.IsValidLon(west))
        {
          this.textBoxW.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        if ((!east.Equals(double.NaN)) &&
          (east <= west))
        {
          this.textBoxW.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        this.textBoxW.BackColor = Color.White;
        okayW = true;
      }

      // Decode the South latitude.
      if (string.IsNullOrWhiteSpace(this.textBoxS.Text))
      {
        this.textBoxS.BackColor = Color.Yellow;
      }
      else
      {
        try
        {
          // South is parsed after north, so north already holds its value here when its box was
          // valid.
          south = double.Parse(
            this.textBoxS.Text,
            CultureInfo.InvariantCulture
            );
        }
        catch (Exception)
        {
          this.textBoxS.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          SystemSounds.Beep.Play();
          return false;
        }

        if (!ClassCoordinate.IsValidLat(south))
        {
          this.textBoxS.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        // A south latitude at or above the north one fails here: N=10 with S=20 turns the S box
        // pink and returns false.
        if ((!north.Equals(double.NaN)) &&
          (north <= south))
        {
          this.textBoxS.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        this.textBoxS.BackColor = Color.White;
        okayS = true;
      }

      // Decode the East longitude.
      if (string.IsNullOrWhiteSpace(this.textBoxE.Text))
      {
        this.textBoxE.BackColor = Color.Yellow;
      }
      else
      {
        try
        {
          // East is parsed after west, so west already holds its value here when its box was
          // valid.
          east = double.Parse(
            this.textBoxE.Text,
            CultureInfo.InvariantCulture
            );
        }
        catch (Exception)
        {
          this.textBoxE.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          SystemSounds.Beep.Play();
          return false;
        }

        if (!ClassCoordinate.IsValidLon(east))
        {
          this.textBoxE.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        // W=5 with E=-3 turns the E box pink, and equal values fail too, so an accepted coverage
        // always has non-zero width and height.
        if ((!west.Equals(double.NaN)) &&
          (east <= west))
        {
          this.textBoxE.BackColor = Color.LightPink;
          this.buttonCoverage.Enabled = true;
          return false;
        }

        this.textBoxE.BackColor = Color.White;
        okayE = true;
      }

      // Validate the defined coverage.
      bool okay = (okayN && okayW && okayS && okayE);

      // The result is true only when all four bounds parsed, were in range and were ordered. If
      // the node collection's BoundBy check then fails, the button for marking nodes outside the
      // coverage is shown, but the result stays true.
      if (okay && (!this.mcg.Nodes.BoundBy()))
      {
        this.MarkBadNodes(true);
      }

      return okay;
    }


    /// <summary>
    /// Shows or hides the yellow button for marking nodes outside the coverage. Button_MarkBadNodes
    /// hides it again once the coverage checks out.
    /// </summary>
    private void MarkBadNodes(
      bool mark
      )
    {
      this.buttonMarkBadNodes.Visible = mark;
    }


    /// <summary>
    /// Clear the labels.
    /// </summary>
    /// <remarks>Invoke form clear.</remarks>
    private void ClearLabels(
      )
    {
      // On a worker thread the method posts itself to the UI thread and returns at once; the
      // queued call does the clearing.
      if (this.labelCoverage.InvokeRequired)
      {
        ClearLabelsDelegate clp = new ClearLabelsDelegate(this.ClearLabels);
        this.BeginInvoke(clp);
        return;
      }

      // Coverage and boundary read "none" while the counts go blank. EnableButtons later compares
      // labelCoverage with "none" to decide whether to show the coverage warning.
      this.labelCoverage.Text = "none";
      this.labelBoundary.Text = "none";
      this.labelNodes.Text = "";
      this.labelChains.Text = "";
      this.labelSoundings.Text = "";
      this.labelPoints.Text = "";
      this.labelLines.Text = "";
      this.labelAreas.Text = "";
    }


    /// <summary>
    /// Search the file list for the pathname ending with the largest version number.
    /// </summary>
    /// <param name="files">MCG file pathnames.</param>
    /// <returns>Version number of 0 or greater.</returns>
    private uint GetLastVersion(
      string[] files
      )
    {
      // Counts only file names that start with "v-" followed by a digit. For "...\guides\v-12.mcg"
      // the name is "v-12.mcg", the text after "v-" is "12.mcg", the ".mcg" ending is cut and 12
      // is the version. An empty array or no matching name gives 0.
      uint vLast = 0;
      int i;
      uint v;

      if (files.Length == 0)
      {
        return 0;
      }

      foreach (string pathname in files)
      {
        // A path without a directory separator is skipped, so bare file names never count.
        i = pathname.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        if (i < 0)
        {
          continue;
        }
        string f = pathname.Substring(i + 1);
        // The "v-" must be at position 0 of the file name: "old-v-3.mcg" contains it further in
        // and is ignored.
        i = f.IndexOf("v-");
        if (i != 0)
        {
          continue;
        }
        string s = f.Substring(i + 2);
        if (s.Length < 1)
        {
          continue;
        }

        // Checking the first digit early rejects names such as "v-a.mcg" before the conversion is
        // tried.
        if (!char.IsDigit(s[0]))
        {
          continue;
        }

        i = s.LastIndexOf(".mcg");
        if (i > -1)
        {
          s = s.Substring(0, i);
        }

        try
        {
          // Convert.ToUInt32 throws on text such as "3x" or on values beyond the uint range; such
          // names are skipped, so the search itself never fails.
          v = Convert.ToUInt32(s);
        }
        catch (Exception)
        {
          continue;
        }

        if (vLast < v)
        {
          vLast = v;
        }
      }

      return vLast;
    }


    /// <summary>
    /// True while any MCG is under edit, whether it has been saved yet or not.
    /// </summary>
    public bool FileExists(
      )
    {
      return (this.mcg != null);
    }


    /// <summary>
    /// Closes a given MCG without losing the one on screen. The private FileClose acts only on
    /// this.mcg and sets it to null, so the requested MCG is swapped in, closed, and the edited one
    /// put back. Checking None first resets the plot's edit menu before anything closes.
    /// </summary>
    public void FileClose(
      ClassMcgData omcg
      )
    {
      // Select the none button for proper close handling.
      this.buttonNone.Checked = true;

      // No file is open.
      if (omcg == null)
      {
        // A null argument closes nothing; the form is only refreshed.
        this.UpdateForm();
        this.SetModified(false);
        return;
      }

      // No file is open in the form.
      if (this.mcg == null)
      {
        // Close the requested MCG.
        this.mcg = omcg;
        // Nothing was under edit, so this.mcg is left null after the close.
        this.FileClose();
        this.UpdateForm();
        this.SetModified(false);
        return;
      }

      // The indicated file is open in the form.
      if (this.mcg == omcg)
      {
        // Closing the MCG on screen leaves the form empty.
        this.FileClose();
        this.UpdateForm();
        this.SetModified(false);
        return;
      }

      // Keep the current MCG open in form.
      ClassMcgData mcgOpen = this.mcg;
      // Close the argument MCG.
      this.mcg = omcg;
      // The save prompt raised inside FileClose concerns the swapped-in MCG, not the one that is
      // restored next.
      this.FileClose();
      // Restore the open MCG.
      this.mcg = mcgOpen;
      // UpdateForm refills the fields from the restored MCG, and SetModified(false) then clears
      // the flag on that restored MCG.
      this.UpdateForm();
      this.SetModified(false);
    }


    /// <summary>
    /// Edit a selected MCG file.
    /// </summary>
    /// <remarks>Think Invoke to MarinePlotter.</remarks>
    /// <param name="omcg">MCG to edit.</param>
    public void FileEdit(
      ClassMcgData omcg
      )
    {
      // Callable from any thread. On a worker thread it posts itself to the UI thread and returns;
      // a posting failure, such as one thrown by BeginInvoke before the window handle exists, is
      // logged instead of raised.
      if (this.InvokeRequired)
      {
        FileEditDelegate feDelegate = new FileEditDelegate(this.FileEdit);
        try
        {
          this.BeginInvoke(
            feDelegate,
            new object[1] { omcg }
            );
        }
        catch (Exception e)
        {
          ClassErrors.Write(
            "Error1477",
            "FormMcgEditor",
            String.Format(".FileEdit: Invoke failed ... {0}", e.Message)
            );
        }
        return;
      }

      // If a file is already open, ignore opening another file name.
      if (this.mcg != null)
      {
        // An MCG already under edit takes precedence, so the request is dropped without a message.
        return;
      }

      // FileOpen matches the pathname against the loaded MCGs first, so the already loaded object
      // is reused.
      this.FileOpen(omcg.pathname);
    }


    /// <summary>
    /// Returns the same live object as GetMCG, or null when no file is open.
    /// </summary>
    public ClassMcgData GetSelectedMCG(
      )
    {
      return this.mcg;
    }


    public bool EditEnabled(
      )
    {
      return (this.mcg != null);
    }


    /// <summary>
    /// A missing MCG is reported in a message box and null is returned. A missing node collection
    /// is reported as well, but the property's null is still returned, so callers must test the
    /// result. The getters below repeat this pattern for their own collections.
    /// </summary>
    public ClassMcgNodes GetNodes(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetNodes ... MCG object undefined.",
          "Could not get the Node collection"
          );
        return null;
      }

      if (this.mcg.Nodes == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetNodes ... The nodes container is empty.",
          "Could not get the Node collection"
          );
      }

      return this.mcg.Nodes;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the chain collection.
    /// </summary>
    public ClassMcgChains GetChains(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetChains ... MCG object undefined.",
          "Could not get the Chain collection"
          );
        return null;
      }

      if (this.mcg.Chains == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetChains ... The chain container is empty.",
          "Could not get the Chain collection"
          );
      }

      return this.mcg.Chains;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the boundary object.
    /// </summary>
    public ClassMcgFeatureBoundary GetBoundary(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetBoundary ... MCG object undefined.",
          "Could not get the Boundary"
          );
        return null;
      }

      if (this.mcg.Boundary == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetBoundary ... The boundary object is empty.",
          "Could not get the Boundary"
          );
      }

      return this.mcg.Boundary;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the sounding collection.
    /// </summary>
    public ClassMcgFeatureSoundings GetSoundings(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetSoundings ... MCG object undefined.",
          "Could not get the Soundings collection"
          );
        return null;
      }

      if (this.mcg.Soundings == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetSoundings ... The Soundings container is empty.",
          "Could not get the Soundings collection"
          );
      }

      return this.mcg.Soundings;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the point collection.
    /// </summary>
    public ClassMcgFeaturePoints GetPoints(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetPoints ... MCG object undefined.",
          "Could not get the Points collection"
          );
        return null;
      }

      if (this.mcg.Points == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetPoints ... The Points container is empty.",
          "Could not get the Points collection"
          );
      }

      return this.mcg.Points;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the line collection.
    /// </summary>
    public ClassMcgFeatureLines GetLines(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetLines ... MCG object undefined.",
          "Could not get the Line collection"
          );
        return null;
      }

      if (this.mcg.Lines == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetLines ... The lines container is empty.",
          "Could not get the Line collection"
          );
      }

      return this.mcg.Lines;
    }


    /// <summary>
    /// Same checks as GetNodes, applied to the area collection.
    /// </summary>
    public ClassMcgFeatureAreas GetAreas(
      )
    {
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetAreas ... MCG object undefined.",
          "Could not get the Area collection"
          );
        return null;
      }

      if (this.mcg.Areas == null)
      {
        MessageBox.Show(
          this,
          "ClassMcgEditor.GetAreas ... The area container is empty.",
          "Could not get the Area collection"
          );
      }

      return this.mcg.Areas;
    }


    /// <summary>
    /// Get the MCG file identifier.
    /// </summary>
    /// <remarks>
    /// Do not write to the MCG identifier members.
    /// </remarks>
    /// <returns>Identifier.</returns>
    public ClassMcgData GetMCG(
      )
    {
      // The returned reference is the object under edit, so anything written through it changes
      // the data being edited.
      return this.mcg;
    }


    public void SetModified(
      bool value
      )
    {
      // With no file open the call does nothing, so close paths can call it without checking
      // first.
      if (this.mcg == null)
      {
        return;
      }

      this.mcg.SetModified(value);
    }


    /// <summary>
    /// Adds nodes, chains, boundary nodes and the four feature lists. It dereferences the MCG and
    /// every collection without a null check, so a file must be open.
    /// </summary>
    public int GetObjectCount(
      )
    {
      int objectCount = 0;
      objectCount += this.mcg.Nodes.Count;
      objectCount += this.mcg.Chains.list.Count;
      objectCount += this.mcg.Boundary.Nodes.Count;
      objectCount += this.mcg.Soundings.list.Count;
      objectCount += this.mcg.Points.list.Count;
      objectCount += this.mcg.Lines.list.Count;
      objectCount += this.mcg.Areas.list.Count;

      return objectCount;
    }


    /// <summary>
    /// Sizes the bar to soundings, points, lines and areas only; nodes, chains and boundary nodes
    /// are not counted, so an MCG without those four features starts with a maximum of 0.
    /// </summary>
    public void ProgressBarInitialize(
      )
    {
      int count = 0;
      count += this.mcg.Soundings.list.Count;
      count += this.mcg.Points.list.Count;
      count += this.mcg.Lines.list.Count;
      count += this.mcg.Areas.list.Count;

      this.progressBar.Value = 0;
      this.progressBar.Maximum = count;
      this.progressBar.Show();
    }


    /// <summary>
    /// When a step would reach the maximum, the maximum grows by 10 first. With Maximum 5 and Value
    /// 4, the test 5 &lt; 5 fails, so Maximum becomes 15 and Value 5. This matters because
    /// ProgressBar throws if Value is set above Maximum.
    /// </summary>
    public void ProgressBarIncrement(
      )
    {
      const int INCREMENT = 10;

      if ((this.progressBar.Value + 1) < this.progressBar.Maximum)
      {
        this.progressBar.Value += 1;
      }
      else
      {
        this.progressBar.Maximum += INCREMENT;
        this.progressBar.Value += 1;
      }
    }


    /// <summary>
    /// Set the sounding's minimum scale.
    /// </summary>
    /// <param name="text">Controls text display.</param>
    public void SetDepthMinScale(
      string text
      )
    {
      // Blank text sets the soundings' minimum scale to 0. Text that is not a whole number in uint
      // range, such as "-1" or "1.5", is logged and leaves the current value unchanged.
      if (this.mcg == null)
      {
        return;
      }

      uint scale = 0;
      if (!string.IsNullOrWhiteSpace(text))
      {
        try
        {
          scale = Convert.ToUInt32(text);
        }
        catch (Exception e)
        {
          ClassErrors.Write(
            "Error1478",
            "FormMcgEditor",
            string.Format(".SetDepthMinScale ... \"{0}\" {1}", text, e.Message)
            );
          return;
        }
      }

      this.mcg.Soundings.SetMinScale(scale);
    }


    public void SetCoverage(
      ClassMcgData mcg
      )
    {
      // Writes each bound with six fixed decimals in invariant form, so 47.5 shows as "47.500000".
      // Each write fires Changed_Coverage, which revalidates the boxes and marks the MCG modified.
      this.textBoxN.Text = mcg.coverage.North.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxW.Text = mcg.coverage.West.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxS.Text = mcg.coverage.South.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxE.Text = mcg.coverage.East.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
    }


    public bool SetCoverage(
      double north,
      double west,
      double south,
      double east
      )
    {
      // The boxes are filled first, then ValidCoverage reads them back, and only a fully valid
      // rectangle replaces the MCG's coverage. The checks fired by the individual TextChanged
      // events see partly updated boxes and may color them for a moment; the final call below
      // decides the result.
      this.textBoxN.Text = north.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxW.Text = west.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxS.Text = south.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );
      this.textBoxE.Text = east.ToString(
        "F6",
        CultureInfo.InvariantCulture
        );

      if (this.ValidCoverage())
      {
        this.mcg.coverage = new ClassRectangleLatLon(
          north,
          west,
          south,
          east,
          ""
          );
        return true;
      }
      return false;
    }


    public void SetMinScale(
      uint value
      )
    {
      // Only the text box changes here; its TextChanged handler checks the text, and the MCG
      // itself changes only when Set is clicked.
      this.textBoxMinimumScale.Text = (value+1).ToString("D");
    }


    private void TextBox_MinScaleChanged(
      object sender,
      EventArgs e
      )
    {
      // This handler only colors the box. Text that is not a whole number in uint range, such as
      // "-5" or "12.5", turns it pink; blank text, or no open file, leaves it white.
      this.textBoxMinimumScale.BackColor = Color.White;
      if (
        (this.mcg == null) ||
        (string.IsNullOrWhiteSpace(this.textBoxMinimumScale.Text))
        )
      {
        return;
      }

      try
      {
        Convert.ToUInt32(this.textBoxMinimumScale.Text);
      }
      catch (Exception)
      {
        this.textBoxMinimumScale.BackColor = Color.LightPink;
      }
    }


    private void Administration(
      object sender,
      EventArgs e
      )
    {
      // CheckedChanged fires both when the button becomes checked and when it becomes unchecked,
      // so the new state is passed straight through.
      AdministrationEnabled(this.buttonAdministration.Checked);
    }


    private void AdministrationEnabled(
      bool value
      )
    {
      // If any listed control needs marshalling, the method re-posts itself with the same argument
      // and returns; a failed post goes to ClassErrors.InvokeFailed.
      if (
        this.textBoxTitle.InvokeRequired ||
        this.textBoxLocation.InvokeRequired ||
        this.textBoxDescription.InvokeRequired ||
        this.comboBoxCountry.InvokeRequired ||
        this.numericEdition.InvokeRequired ||
        this.comboBoxCountry.InvokeRequired ||
        this.buttonMinimumScaleSet.InvokeRequired ||
        this.buttonNodes.InvokeRequired ||
        this.buttonChains.InvokeRequired ||
        this.buttonBoundary.InvokeRequired ||
        this.buttonSoundings.InvokeRequired ||
        this.buttonPoints.InvokeRequired ||
        this.buttonLines.InvokeRequired ||
        this.buttonAreas.InvokeRequired ||
        this.groupCoverage.InvokeRequired
        )
      {
        AdministrationEnabledDelegate aeDelegate = new AdministrationEnabledDelegate(this.AdministrationEnabled);
        try
        {
          this.BeginInvoke(
            aeDelegate,
            new object[1] { value }
            );
        }
        catch (Exception e)
        {
          ClassErrors.InvokeFailed(e);
        }
        return;
      }

      // The form has two modes. With value true the title, description, location, country and
      // edition inputs are enabled and every feature button plus the minimum-scale controls are
      // disabled; with false it is the reverse.
      this.textBoxTitle.Enabled = value;
      this.textBoxDescription.Enabled = value;
      this.textBoxLocation.Enabled = value;
      this.comboBoxCountry.Enabled = value;
      this.numericEdition.Enabled = value;
      this.buttonMinimumScaleSet.Enabled = !value;
      this.textBoxMinimumScale.Enabled = !value;
      this.buttonCoverage.Enabled = !value;
      this.buttonNodes.Enabled = !value;
      this.buttonChains.Enabled = !value;
      this.buttonBoundary.Enabled = !value;
      this.buttonSoundings.Enabled = !value;
      this.buttonPoints.Enabled = !value;
      this.buttonLines.Enabled = !value;
      this.buttonAreas.Enabled = !value;
      // The coverage group is enabled only when administration is on and Coverage is checked at
      // that same moment.
      this.groupCoverage.Enabled = value && this.buttonCoverage.Checked;
    }


    private void Coverage(
      object sender,
      EventArgs e
      )
    {
      // Checking Coverage switches the plot to coverage editing and unlocks the N/W/S/E group;
      // unchecking it locks the group again.
      if (this.buttonCoverage.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditCoverage(sender, e);
        this.groupCoverage.Enabled = true;
      }
      else
      {
        this.groupCoverage.Enabled = false;
      }
    }


    private void Nodes(
      object sender,
      EventArgs e
      )
    {
      // Only the newly checked button calls into the plotter, so each selection starts exactly one
      // MCG_Edit mode.
      if (this.buttonNodes.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditNodes(sender, e);
      }
    }


    private void Chains(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonChains.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditChains(sender, e);
      }
    }


    private void Boundary(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonBoundary.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditBoundary(sender, e);
      }
    }


    private void Soundings(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonSoundings.Checked)
      {
        // If the plot is not drawing soundings, the user is first offered the display filter form;
        // sounding editing is switched on whatever the answer.
        if ((!ClassDisplay.bDrawSoundings) &&
          (MessageBox.Show(
              this,
              "In order for the MarinePlotter to draw depth soundings, you must enable soundings in the chart \"Object Display Filter\" form." +
                "\r\n\r\nDo you want to open the object display filter form now?",
              "Depth soundings not enabled",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question
              ) ==
            DialogResult.Yes
          ))
        {
          // Activate before Show brings an instance that already exists to the front.
          ClassForms.formObjectDisplayFilter.Activate();
          ClassForms.formObjectDisplayFilter.Show();
        }

        ClassForms.formMarinePlotter.MCG_EditSoundings(sender, e);
      }
    }


    private void Points(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonPoints.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditPoints(sender, e);
      }
    }


    private void Lines(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonLines.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditLines(sender, e);
      }
    }


    private void Areas(
      object sender,
      EventArgs e
      )
    {
      if (this.buttonAreas.Checked)
      {
        ClassForms.formMarinePlotter.MCG_EditAreas(sender, e);
      }
    }


    private void None(
      object sender,
      EventArgs e
      )
    {
      // Checking None is the reset path. Clean is enabled only if ScanForUnused reports something,
      // the administration state is reapplied, the plot gets its normal popup menu back, and the
      // feature buttons are derived again from coverage and boundary.
      if (this.buttonNone.Checked)
      {
        if (this.mcg == null)
        {
          this.buttonClean.Enabled = false;
        }
        else
        {
          this.buttonClean.Enabled = !(string.IsNullOrWhiteSpace(this.mcg.ScanForUnused()));
        }
        this.AdministrationEnabled(this.buttonAdministration.Checked);
        ClassForms.formMarinePlotter.MCG_EditNone(sender, e);
        this.EnableButtons();
      }
      else
      {
        this.EnableButtons();
      }
    }


    private void EnableButtons(
      )
    {
      // Enables the feature buttons in two stages. A coverage that ClassRectangles rejects leaves
      // only Coverage usable. A valid coverage enables Boundary, and only a defined boundary
      // enables nodes, chains and the four feature types.
      if (this.mcg == null)
      {
        return;
      }

      this.labelCoverageError.Hide();
      
      bool enabled;

      enabled = ClassRectangles.IsValidRectangle(this.mcg.coverage, "ChkPnt52");
      if (!enabled)
      {
        // The warning appears only when labelCoverage did not already read "none", so the
        // transition from a valid coverage to an invalid one raises it.
        if (this.labelCoverage.Text != "none")
        {
          this.labelCoverageError.Text = "The coverage \r\nis not valid or \r\nis too small.";
          this.labelCoverageError.Show();
        }
        this.labelCoverage.Text = "none";
        this.buttonCoverage.Enabled = true;
        this.buttonNodes.Enabled = false;
        this.buttonChains.Enabled = false;
        this.buttonBoundary.Enabled = false;
        this.buttonSoundings.Enabled = false;
        this.buttonPoints.Enabled = false;
        this.buttonLines.Enabled = false;
        this.buttonAreas.Enabled = false;
        return;
      }

      this.labelCoverage.Text = "okay";
      this.buttonBoundary.Enabled = enabled;

      enabled = mcg.Boundary.Defined();
      if (!enabled)
      {
        // A missing boundary shows its warning, while Boundary itself stays enabled so the
        // boundary can be drawn.
        this.labelCoverageError.Text = "The boundary \r\nis not valid or \r\nis too small.";
        this.labelCoverageError.Show();
      }

      this.buttonNodes.Enabled = enabled;
      this.buttonChains.Enabled = enabled;
      this.buttonSoundings.Enabled = enabled;
      this.buttonPoints.Enabled = enabled;
      this.buttonLines.Enabled = enabled;
      this.buttonAreas.Enabled = enabled;
    }


    /// <summary>
    /// Tag the MCG data as changed.
    /// </summary>
    private void Changed_Edition(
      object sender,
      EventArgs e
      )
    {
      // This fires on programmatic changes too; UpdateForm clears the flag it causes when the MCG
      // had no real edits.
      if (this.mcg != null)
      {
        this.mcg.SetModified(true);
      }
    }


    private void Changed_Coverage(
      object sender,
      EventArgs e
      )
    {
      // Any edit in one of the four boxes rechecks all four, so the colors always show the current
      // combination.
      ValidCoverage();
    }


    /// <summary>
    /// Tag the MCG data as changed.
    /// </summary>
    private void Changed_Title(
      object sender,
      EventArgs e
      )
    {
      if (this.mcg != null)
      {
        this.mcg.SetModified(true);
      }
    }


    /// <summary>
    /// Tag the MCG data as changed.
    /// </summary>
    private void Changed_Description(
      object sender,
      EventArgs e
      )
    {
      if (this.mcg != null)
      {
        this.mcg.SetModified(true);
      }
    }


    /// <summary>
    /// Tag the MCG data as changed.
    /// </summary>
    private void Changed_Location(
      object sender,
      EventArgs e
      )
    {
      if (this.mcg != null)
      {
        this.mcg.SetModified(true);
      }
    }


    /// <summary>
    /// Tag the MCG data as changed.
    /// </summary>
    private void Changed_Country(
      object sender,
      EventArgs e
      )
    {
      if (this.mcg != null)
      {
        // Only a choice made while administration editing is on becomes the default that FileNew
        // preselects. Selections set by UpdateForm outside that mode only mark the MCG modified.
        if (this.buttonAdministration.Checked)
        {
          this.formSettings.Country = this.comboBoxCountry.SelectedIndex;
        }

        this.mcg.SetModified(true);
      }
    }


    private void Button_McgAlign(
      object sender,
      EventArgs e
      )
    {
      // Activate before Show brings the alignment form forward if it is already open.
      ClassForms.formMcgAlign.Activate();
      ClassForms.formMcgAlign.Show();
    }


    private void Button_MarkBadNodes(
      object sender,
      EventArgs e
      )
    {
      // A true result from the plotter's marking ends the handler with the button still visible.
      // Otherwise the coverage is rechecked, and once it is valid the coverage group is locked,
      // None is selected and the button is hidden.
      if (ClassForms.formMarinePlotter.McgMarkBadNodes())
      {
        return;
      }

      if ( this.ValidCoverage() )
      {
        this.groupCoverage.Enabled = false;
        this.buttonNone.Checked = true;
        this.MarkBadNodes(false);
      }
    }


    /// <summary>
    /// Set the minimum display scale.
    /// </summary>
    private void Button_SetMinScale(
      object sender,
      EventArgs e
      )
    {
      // Nothing happens without an open file or with a blank box. A parse failure shows the
      // exception text and changes nothing.
      if (
        (this.mcg == null) ||
        string.IsNullOrWhiteSpace(this.textBoxMinimumScale.Text)
        )
      {
        return;
      }

      uint scale;
      try
      {
        scale = Convert.ToUInt32(this.textBoxMinimumScale.Text);
      }
      catch (Exception exception)
      {
        MessageBox.Show(
          this,
          exception.Message,
          "Could not set the minimum scale."
          );
        return;
      }

      // A scale below 4000, such as 2500, still applies after an informational message.
      if (scale < 4000)
      {
        MessageBox.Show(
          this,
          "The scale is less than most chart scales." +
            "\r\nThe program might not display any chart text." +
            "\r\nYou should probably choose a larger scale value.",
          "Verify the minimum scale value",
          MessageBoxButtons.OK,
          MessageBoxIcon.Asterisk
          );
      }

      // The box is rewritten in canonical form, so "007" becomes "7", before the value is stored
      // and the MCG marked modified.
      this.textBoxMinimumScale.Text = scale.ToString("D");
      this.mcg.textMinScale = scale;
      this.mcg.SetModified(true);
    }


    private void Button_Clean(
      object sender,
      EventArgs e
      )
    {
      // Runs six scan-and-confirm steps in a fixed order: unused chains, empty chains, unused
      // nodes, then points, lines and areas without nodes. Each ScanFor call returns a report that
      // is blank when there is nothing to remove, and each removal needs a Yes.
      if (this.mcg == null)
      {
        return;
      }

      string text;
      bool hasRemovals = false;


      this.buttonClean.Enabled = false;
      this.labelPleaseWait.Text = "Checking data usage . . . please wait";
      this.labelPleaseWait.Show();
      // DoPendingEvents lets the please-wait label paint before the possibly long ScanForUnused
      // call.
      ClassForms.formMarinePlotter.DoPendingEvents();
      this.buttonClean.Enabled = !(string.IsNullOrWhiteSpace(this.mcg.ScanForUnused()));
      this.labelPleaseWait.Hide();


      #region Remove unused chains
      // Chains are handled before nodes, so the node scan sees the chain list as it stands after
      // any chain removal.
      text = this.mcg.ScanForUnusedChains();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove chains that line or area objects do not and will not reference.\r\n\r\n" + text +
            "\r\nDo you want to remove all non-referenced chains?",
          "Verify: Remove unused chains",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        // The wait cursor and label stay up only for the removal itself; the confirmation box
        // appears without them.
        this.mcg.RemoveUnusedChains();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove unused chains


      #region Remove empty chains
      text = this.mcg.ScanForEmptyChains();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove chains that contain no nodes.\r\n\r\n" + text,
          "Verify: Remove empty chains",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        this.mcg.RemoveEmptyChains();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove empty chains


      #region Remove unused nodes
      // The node scan runs after both chain removals, so nodes used only by removed chains can
      // show up in its report.
      text = this.mcg.ScanForUnusedNodes();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove nodes that the chains, boundary, soundings, points, lines or areas do not reference.\r\n\r\n" + text,
          "Verify: Remove unused nodes",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        this.mcg.RemoveUnusedNodes();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove unused nodes


      #region Remove nodeless points
      // Features that place nothing are offered for removal last, one feature type at a time.
      text = this.mcg.ScanForNodelessPoints();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove Point features that do not reference a node for placement.\r\n\r\n" + text,
          "Verify: Remove nodeless Point features",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        this.mcg.RemoveNodelessPoints();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove nodeless points


      #region Remove nodeless lines
      text = this.mcg.ScanForNodelessLines();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove Line features that do not reference a node for placement.\r\n\r\n" + text,
          "Verify: Remove nodeless Line features",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        this.mcg.RemoveNodelessLines();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove nodeless lines


      #region Remove nodeless areas
      text = this.mcg.ScanForNodelessAreas();
      if (
        !string.IsNullOrWhiteSpace(text) &&
        MessageBox.Show(
          this,
          "You should remove Area features that do not reference a node for placement.\r\n\r\n" + text,
          "Verify: Remove nodeless Area features",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        this.UseWaitCursor = true;
        this.labelPleaseWait.Show();

        this.mcg.RemoveNodelessAreas();
        this.labelPleaseWait.Hide();
        this.UseWaitCursor = false;
        hasRemovals = true;
      }
      #endregion Remove nodeless areas


      this.labelPleaseWait.Hide();
      this.UseWaitCursor = false;

      // hasRemovals is true after any accepted removal; only then is the plot redrawn and the
      // MCG's removal report shown.
      if (hasRemovals)
      {
        ClassForms.formMarinePlotter.ShouldRedraw();
        this.mcg.ReportAboutRemovals();
      }

      // The final rescan leaves Clean enabled only if something is still unused, for example after
      // the user answered No.
      this.buttonClean.Enabled = !(string.IsNullOrWhiteSpace(this.mcg.ScanForUnused()));
    }


    /// <summary>
    /// Time to open our new file.
    /// </summary>
    private void Timer_FileWatch(
      object sender,
      EventArgs e
      )
    {
      // Fires every 500 ms once FileClose has started the timer because no MCG was loaded. Ticks
      // are skipped while charts are drawing.
      if (ClassForms.formMarinePlotter.TestAllChartsBusy())
      {
        return;
      }

      // Only exactly one loaded MCG stops the timer and opens it; with two or more, the ticks
      // continue without opening anything.
      if (ClassMCG.McgList.Count == 1)
      {
        this.timerFileWatch.Stop();
        this.FileOpen(ClassMCG.McgList[0].pathname);
      }
    }


    /// <summary>
    /// Close the open file and start a new one.
    /// </summary>
    private void FileNew(
      )
    {
      // Close any open file.
      this.FileClose();

      // Start a new file.
      this.mcg = new ClassMcgData();

      // Initialize the administration values.
      this.comboBoxCountry.SelectedIndex = this.formSettings.Country;
      // The country stored is the full item text at the remembered index, for example "CA Canada",
      // not just the two-letter code.
      this.mcg.country = (string)this.comboBoxCountry.SelectedItem;

      // Do this after changing the comboBox to avoid modification indcation.
      this.UpdateForm();

      // Select the administration menu.
      this.buttonAdministration.Checked = true;

      // Enable the administrations menu.
      this.AdministrationEnabled(true);
      // The edition is editable only for a new MCG; FileOpen and FileSave lock it again.
      this.numericEdition.Enabled = true;
      // The feature group must be enabled for the administration and coverage buttons inside it to
      // be usable.
      this.groupBoxFeatures.Enabled = true;

      // Disable the chart menus until the chart has at least two corners.
      this.buttonNodes.Enabled = false;
      this.buttonChains.Enabled = false;
      this.buttonSoundings.Enabled = false;
      this.buttonPoints.Enabled = false;
      this.buttonLines.Enabled = false;
      this.buttonAreas.Enabled = false;
    }


    /// <summary>
    /// Open the specified file name.
    /// </summary>
    /// <param name="pathname">Openfile's name.</param>
    /// <remarks>MarinePlotter must open if not already open.</remarks>
    /// <returns>True if successful.</returns>
    private bool FileOpen(
      string pathname
      )
    {
      // Searches the loaded MCGs for the path first, ignoring case, and a match becomes the edited
      // MCG directly. Otherwise the current file is closed and the MCG is taken from the loaded
      // set or loaded through the main form. Either way the form is refilled, the modified flag
      // cleared, the edition locked and the feature buttons recomputed. False is returned only
      // when no MCG could be obtained.
      this.labelPleaseWait.Show();

      bool found = false;
      foreach (ClassMcgData mcg in ClassMCG.McgList)
      {
        try
        {
          // The try keeps one bad entry from stopping the search: a null pathname throws on
          // ToLower, and that entry is logged and passed over.
          if (mcg.pathname.ToLower() == pathname.ToLower())
          {
            this.mcg = mcg;
            found = true;
            break;
          }
        }
        catch (Exception e)
        {
          ClassErrors.Write(
            "Error1479",
            "FormMcgEditor",
            String.Format(".FileOpen: {0}", e.Message)
            );
        }
      }

      if (!found)
      {
        // Close any open file.
        this.FileClose();

        // Disable file menu until open completes.
        this.UseWaitCursor = true;

        // Disable the file menu until open completed.
        this.buttonNone.Checked = true;
        // None and administration-off are set before loading, so no edit mode stays active while
        // the MCG changes.
        this.AdministrationEnabled(false);

        if (ClassMCG.IsLoaded(pathname))
        {
          this.mcg = ClassMCG.GetMcgData(pathname);
          if (this.mcg == null)
          {
            this.labelPleaseWait.Hide();
            this.UseWaitCursor = false;
            return false;
          }
        }
        else
        {
          // The main form must load the file as a chart first; on failure the path is shown and
          // nothing else changes.
          if (!ClassForms.formMarinePlotter.FileOpenMCG(pathname))
          {
            this.UseWaitCursor = false;
            this.labelPleaseWait.Hide();
            MessageBox.Show(
              this,
              pathname,
              "Could not open the MCG file"
              );
            return false;
          }

          this.mcg = ClassMCG.GetMcgData(pathname);
          // Only a successful load updates the remembered path. A client saves the setting to disk
          // here, while a host saves its settings in SaveFormSettings.
          if (this.mcg != null)
          {
            // Save the edited file.
            this.formSettings.PathName = this.mcg.pathname;
            if (ClassForms.formMarinePlotter.ThisIsClient())
            {
              this.formSettings.Save();
            }
          }
        }
      }


      // Select the opened MCG.
      this.SetTitle(this.mcg);
      this.UpdateForm();
      
      // Clear prior modification.
      if (this.mcg == null)
      {
        this.buttonClean.Enabled = false;
      }
      else
      {
        // Filling the controls fires change handlers that set the modified flag, so clearing it
        // here makes a freshly opened file start as unchanged.
        this.mcg.ClearModified();
      }

      this.numericEdition.Enabled = false;

      // Enable the feature menu.
      this.groupBoxFeatures.Enabled = true;
      this.EnableButtons();

      // This resets label text that other paths change, such as Button_Clean's "Checking data
      // usage".
      this.labelPleaseWait.Text = "Please wait . . .";
      this.labelPleaseWait.Hide();
      this.UseWaitCursor = false;

      return true;
    }


    /// <summary>
    /// Save a file using the argument path and file name.
    /// </summary>
    /// <param name="pathname">File path and name.</param>
    /// <returns>True if file saved.</returns>
    private bool FileSave(
      string pathname
      )
    {
      // Copies the form's administration fields and coverage into the MCG, makes sure the target
      // folder exists, then lets the MCG write itself. On success the form, title and remembered
      // path are refreshed, the modified flag cleared and the plot redrawn.
      this.UseWaitCursor = true;
      this.ProgressBarInitialize();
      // Force the mouse wait cursor visible.
      ClassForms.formMarinePlotter.DoPendingEvents();

      // No file is defined.
      if (this.mcg == null)
      {
        // With no MCG and a Yes, a new empty MCG is created and saved from the form's fields.
        if (MessageBox.Show(
            this,
            "No MCG is defined.\r\n\r\nDo you want to create a new MCG?",
            "Confirm that you want to save a new MCG",
            MessageBoxButtons.YesNo
            ) == DialogResult.No)
        {
          return false;
        }

        // Create a new MCG to save.
        this.mcg = new ClassMcgData();
      }

      // Save the administration values anyway.
      this.mcg.dateRevised = DateTime.UtcNow;
      // The edition box allows 0 to 9999, so the cast to uint never sees a negative or fractional
      // value.
      this.mcg.edition = (uint)this.numericEdition.Value;
      this.mcg.title = this.textBoxTitle.Text;
      this.mcg.description = this.textBoxDescription.Text;
      this.mcg.location = this.textBoxLocation.Text;
      this.mcg.country = (string)this.comboBoxCountry.SelectedItem;


      // Get the displayed coverage and adjust as necessary.
      double north = double.NaN;
      // A bound that fails to parse stays NaN. NaN compares unequal to everything, so any such
      // bound sends the values through the rectangle check below.
      try
      {
        north = double.Parse(
          this.textBoxN.Text,
          CultureInfo.InvariantCulture
          );
      }
      catch (Exception)
      {
      }
      double west = double.NaN;
      try
      {
        west = double.Parse(
          this.textBoxW.Text,
          CultureInfo.InvariantCulture
          );
      }
      catch (Exception)
      {
      }
      double south = double.NaN;
      try
      {
        south = double.Parse(
          this.textBoxS.Text,
          CultureInfo.InvariantCulture
          );
      }
      catch (Exception)
      {
      }
      double east = double.NaN;
      try
      {
        east = double.Parse(
          this.textBoxE.Text,
          CultureInfo.InvariantCulture
          );
      }
      catch (Exception)
      {
      }

      // A new rectangle is built only when a box differs from the stored coverage. An invalid
      // rectangle is logged, the old coverage is kept, and the save still goes on.
      if (
        (north != this.mcg.coverage.North) ||
        (west != this.mcg.coverage.West) ||
        (south != this.mcg.coverage.South) ||
        (east != this.mcg.coverage.East)
        )
      {
        ClassRectangleLatLon r = new ClassRectangleLatLon(
          north,
          west,
          south,
          east,
          ""
          );

        // Validate shifted coverage rectangle.
        if (r.Valid())
        {
          // Save the adjusted coverage.
          this.mcg.coverage = r;
        }
        else
        {
          ClassErrors.Write(
            "Error2124",
            "ClassMcgData",
            string.Format(
              ".Shift (failed): Invalid MCG coverage rectangle ({0:F6},{1:F6},{2:F6},{3:F6}) (N,W,S,E).",
              r.North,
              r.West,
              r.South,
              r.East
              )
            );
        }
      }

      string pathDir = pathname;
      // The folder is everything before the last directory separator, so "C:\guides\a.mcg" gives
      // "C:\guides".
      int end = pathDir.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
      if (end > -1)
      {
        pathDir = pathDir.Substring(0, end);
      }
      // A missing folder is created; if that fails, the save stops with a message.
      if (!System.IO.Directory.Exists(pathDir))
      {
        try
        {
          System.IO.Directory.CreateDirectory(pathDir);
        }
        catch (Exception e)
        {
          MessageBox.Show(
            this,
            "Could not create the MCG file folder\r\n\r\n" +
              string.Format("{0}\r\n\r\n{1}", pathDir, e.Message),
            "Could not save the MCG file"
            );
          return false;
        }
      }

      // Save the file.
      if (!this.mcg.FileSave(
          pathname,
          false
          ))
      {
        // On failure the progress bar and cursor are reset and the path is shown.
        this.progressBar.Hide();
        this.UseWaitCursor = false;
        MessageBox.Show(
          this,
          pathname,
          "Could not save the MCG file"
          );
        return false;
      }
      // Refreshing after the write shows the revision date and version the MCG now holds.
      this.UpdateForm();
      this.SetTitle(this.mcg);
      // After the first save the edition is locked until the next FileNew.
      this.numericEdition.Enabled = false;

      // Save the edited file.
      this.formSettings.PathName = this.mcg.pathname;
      // As in FileOpen, only a client writes the remembered path to disk here.
      if (ClassForms.formMarinePlotter.ThisIsClient())
      {
        this.formSettings.Save();
      }

      this.UseWaitCursor = false;
      this.mcg.ClearModified();
      this.progressBar.Hide();

      ClassForms.formMarinePlotter.ShouldRedraw();

      return true;
    }


    private void FileDelete(
      )
    {
      // Nothing happens without an open MCG whose file exists, or without a Yes from the user.
      if (this.mcg == null)
      {
        return;
      }
      if (!System.IO.File.Exists(this.mcg.pathname))
      {
        return;
      }

      if (MessageBox.Show(
          this,
          this.mcg.pathname +
            "\r\n\r\nDo you really want to delete the MCG?",
          "Verify MCG file delete",
          MessageBoxButtons.YesNo
          ) == DialogResult.Yes)
      {
        // Clearing the flag before deleting means the FileClose below does not offer to save data
        // whose file is gone.
        this.mcg.ClearModified();
        try
        {
          System.IO.File.Delete(this.mcg.pathname);
        }
        catch (Exception exception)
        {
          MessageBox.Show(
            this,
            exception.Message,
            "Could not delete the MCG"
            );
          return;
        }
        // The path is copied first because FileClose sets this.mcg to null.
        string pathname = this.mcg.pathname;
        this.FileClose();
        // The deleted MCG is closed as a chart, too.
        ClassForms.formMarinePlotter.FileClose(pathname);
      }
    }


    /// <summary>
    /// Clean up when the file closes.
    /// </summary>
    private void FileClose(
      )
    {
      // First resets the form to the no-file state: labels, title, error label, the None selection
      // and administration off.
      this.ClearLabels();
      this.SetTitle(null);
      this.labelCoverageError.Hide();

      // Select the none button to reset prior adiministration actions.
      this.buttonNone.Checked = true;
      this.AdministrationEnabled(false);

      // Watch for a single loaded MCG to open.
      if (ClassMCG.McgList.Count == 0)
      {
        // With no MCG loaded, the timer waits for exactly one to appear and then opens it.
        this.timerFileWatch.Start();
      }


      // No file is open.
      if (this.mcg == null)
      {
        this.UpdateForm();
        this.SetModified(false);
        return;
      }

      // Remove the file from the selection list. Mono selects another item (or none) when the
      // selected one is removed and reports it as a pick, so the pick handler is off meanwhile.
      this.comboBoxMCG.SelectedIndexChanged -= this.ComboBox_SelectMcgIndexChanged;
      this.comboBoxMCG.Items.Remove(this.mcg.pathname);
      this.comboBoxMCG.SelectedIndexChanged += this.ComboBox_SelectMcgIndexChanged;

      // Save the file if required.
      this.ShouldSave();

      // Now close the file.
      this.mcg = null;

      // ShouldSave must run before this.mcg is set to null above, because it works on this.mcg.
      this.groupBoxFeatures.Enabled = false;

      this.UpdateForm();
      this.SetModified(false);
    }


    private void ShouldSave(
      )
    {
      if (this.mcg == null)
      {
        return;
      }

      #region Check before closing.
      // The prompt is skipped while charts are drawing, and the modified flag is left set in that
      // case.
      if (ClassForms.formMarinePlotter.TestAllChartsBusy())
      {
        // Do not try to query the operator during chart drawing.
        return;
      }
      if (this.mcg.IsModified())
      {
        try
        {
          // The question box is raised with TopMost on, defaults to No and uses
          // DefaultDesktopOnly; TopMost is reset on every way out.
          this.TopMost = true;
          if (MessageBox.Show(
              string.Format("The {0} data has changed.\r\n\r\n", this.mcg.GetChartName()) +
                (this.mcg.FixedAttributes() ? "The program has automatically fixed some attribute errors.\r\n\r\n" : "") +
                "Do you want to save the changes?",
              "The MCG data has changed",
              MessageBoxButtons.YesNo,
              MessageBoxIcon.Question,
              MessageBoxDefaultButton.Button2,
              MessageBoxOptions.DefaultDesktopOnly
              ) == DialogResult.No)
          {
            // A No discards the changes as far as the flag goes, so a later close does not ask
            // again.
            this.mcg.ClearModified();
            this.TopMost = false;
            return;
          }
          this.TopMost = false;
        }
        catch (Exception e)
        {
          // A prompt that throws is logged and the flag cleared, so closing can carry on.
          ClassErrors.Write(
            "Error1480",
            "FormMcgEditor",
            string.Format(".ShouldSave ... Could not save the changes: {0}", e.Message)
            );
          this.mcg.ClearModified();
          this.TopMost = false;
          return;
        }

        // Save as a new file name if errors were corrected, or if the file has no name yet.
        if (this.mcg.FixedAttributes() || string.IsNullOrWhiteSpace(this.mcg.pathname))
        {
          // When attributes were fixed automatically, or the MCG is new, the data goes through the
          // Save As dialog instead of overwriting the current path. Cancelling that dialog saves
          // nothing, and the flag is still cleared below.
          this.File_SaveAs(null, null);
        }
        else
        {
          // Everything else is written back to the MCG's current path.
          this.mcg.FileSave();
        }

        this.mcg.ClearModified();
      }
      #endregion Check before closing.
    }


    /// <summary>
    /// Update the form to the current MCG.
    /// </summary>
    private void UpdateForm(
      )
    {
      // Clear the form.
      this.dateCreated.Text = "";
      // Every field is blanked first, so a null MCG leaves an empty form.
      this.dateRevised.Text = "";
      this.numericEdition.Value = 0;
      this.textBoxVersion.Text = "";
      this.textBoxN.Text = "";
      this.textBoxW.Text = "";
      this.textBoxS.Text = "";
      this.textBoxE.Text = "";
      this.textBoxTitle.Text = "";
      this.textBoxDescription.Text = "";
      this.textBoxLocation.Text = "";

      if (this.mcg == null)
      {
        return;
      }

      // Field writes below fire change handlers that set the modified flag, so the state before
      // the writes is remembered and restored at the end.
      bool hadChanges = this.mcg.IsModified();

      this.dateCreated.Text = this.mcg.dateCreated.ToString("yyyy/MM/dd HH:mm:ss");
      this.dateRevised.Text = this.mcg.dateRevised.ToString("yyyy/MM/dd HH:mm:ss");
      this.numericEdition.Value = mcg.edition;
      // The version shows as edition.revision: edition 2 with revision 1 gives "2.1".
      this.textBoxVersion.Text = string.Format("{0}.{1}", this.mcg.edition, this.mcg.revision);

      // A null coverage leaves the four boxes blank, as cleared above.
      if (this.mcg.coverage != null)
      {
        this.SetCoverage(this.mcg.coverage);
      }

      this.textBoxTitle.Text = this.mcg.title;
      this.textBoxDescription.Text = this.mcg.description;
      this.textBoxLocation.Text = this.mcg.location;
      this.comboBoxCountry.SelectedItem = this.mcg.country;

      // The counts dereference every collection without a null check.
      this.labelNodes.Text = this.mcg.Nodes.Count.ToString();
      this.labelChains.Text = this.mcg.Chains.list.Count.ToString();
      this.labelBoundary.Text = this.mcg.Boundary.Nodes.Count.ToString();
      this.labelSoundings.Text = this.mcg.Soundings.list.Count.ToString();
      this.labelPoints.Text = this.mcg.Points.list.Count.ToString();
      this.labelLines.Text = this.mcg.Lines.list.Count.ToString();
      this.labelAreas.Text = this.mcg.Areas.list.Count.ToString();

      // Clear a modification caused only by the form update.
      if (!hadChanges && this.mcg.IsModified())
      {
        this.mcg.ClearModified();
      }
    }


    /// <summary>
    /// Set the coverage announcement.
    /// </summary>
    /// <param name="r">Rectangle with coverage lat and lon values; or null for blank.</param>
    private void SetCoverage(
      ClassRectangleLatLon r
      )
    {
      // A null rectangle blanks all four boxes; otherwise each bound is written with six decimals
      // in invariant form, and each write fires Changed_Coverage.
      if (r == null)
      {
        this.textBoxN.Text = "";
      }
      else
      {
        this.textBoxN.Text = r.North.ToString("F6", CultureInfo.InvariantCulture);
      }
      if (r == null)
      {
        this.textBoxW.Text = "";
      }
      else
      {
        this.textBoxW.Text = r.West.ToString("F6", CultureInfo.InvariantCulture);
      }
      if (r == null)
      {
        this.textBoxS.Text = "";
      }
      else
      {
        this.textBoxS.Text = r.South.ToString("F6", CultureInfo.InvariantCulture);
      }
      if (r == null)
      {
        this.textBoxE.Text = "";
      }
      else
      {
        this.textBoxE.Text = r.East.ToString("F6", CultureInfo.InvariantCulture);
      }
    }


    /// <summary>
    /// Change the form file name display.
    /// </summary>
    /// <param name="mcg">File's indentifier.</param>
    /// <remarks>Serialized for multi-threaded chart creation.</remarks>
    private void SetTitle(
      ClassMcgData mcg
      )
    {
      // Shows "No file is open." for null, "Creating a new MCG" for a blank path, and the chart
      // name otherwise.
      if (mcg == null)
      {
        this.labelFileName.Text = "No file is open.";
        return;
      }

      if (string.IsNullOrWhiteSpace(mcg.pathname))
      {
        this.labelFileName.Text = "Creating a new MCG";
      }
      else
      {
        this.labelFileName.Text = mcg.GetChartName();
      }

      // The path is added to the selector if it is missing and is then selected.
      // ComboBox_SelectMcgIndexChanged sees that it is already being edited and does not reopen
      // it.
      if (!this.comboBoxMCG.Items.Contains(mcg.pathname))
      {
        this.comboBoxMCG.Items.Add(mcg.pathname);
        this.SelectMCG(mcg);
      }
      else if (mcg.pathname != (string)this.comboBoxMCG.SelectedItem)
      {
        this.SelectMCG(mcg);
      }
    }


    private void SelectMCG(
      ClassMcgData mcg
      )
    {
      // On a worker thread the method posts itself with BeginInvoke; null clears the selection by
      // setting the index to -1.
      if (this.comboBoxMCG.InvokeRequired)
      {
        SelectMcgDelegate smDelegate = new SelectMcgDelegate(this.SelectMCG);
        this.BeginInvoke(smDelegate, new object[1] { mcg });
      }
      else
      {
        if (mcg == null)
        {
          this.comboBoxMCG.SelectedIndex = -1;
          return;
        }

        this.comboBoxMCG.SelectedItem = mcg.pathname;
      }
    }


    #region Menu


    private void File_DropDownOpening(
      object sender,
      EventArgs e
      )
    {
      // Recomputed each time the menu opens: Save needs unsaved changes, Delete needs the file to
      // exist on disk, and Close needs an open MCG. The other items are always enabled.
      this.fileSave.Enabled = ((this.mcg != null) && this.mcg.IsModified());
      this.fileDelete.Enabled =
        ((this.mcg != null) &&
        (!string.IsNullOrWhiteSpace(this.mcg.pathname)) &&
        System.IO.File.Exists(this.mcg.pathname));
      this.fileClose.Enabled = (this.mcg != null);
    }


    private void File_New(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // FileNew closes the current file, with its save prompt, before creating the new MCG.
      this.FileNew();
    }


    private void File_Open(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // The dialog starts in the folder of the last chosen file, or in the MCG root folder when
      // there is none.
      if (string.IsNullOrWhiteSpace(this.openFileDialog.FileName))
      {
        this.openFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();
      }
      else
      {
        // The folder is the text before the last occurrence of the given character; without that
        // character the initial folder is left unchanged.
        int end = this.openFileDialog.FileName.LastIndexOf((char)0x005C);
        if (end > -1)
        {
          this.openFileDialog.InitialDirectory = this.openFileDialog.FileName.Substring(0, end);
        }
      }

      // The remembered file is proposed if it still exists; otherwise "*.mcg" is used as a pattern
      // when the dialog's last name is blank or gone.
      if (string.IsNullOrWhiteSpace(this.formSettings.PathName))
      {
        this.openFileDialog.FileName = "*.mcg";
      }
      else
      {
        if (System.IO.File.Exists(this.formSettings.PathName))
        {
          this.openFileDialog.FileName = this.formSettings.PathName;
        }
        else if (
          string.IsNullOrWhiteSpace(this.openFileDialog.FileName) ||
          (!System.IO.File.Exists(this.openFileDialog.FileName))
          )
        {
          this.openFileDialog.FileName = "*.mcg";
        }
      }


      if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // Update GUI prior to rather long file open on occasion.
        this.Refresh();
        this.UseWaitCursor = true;
        this.FileOpen(this.openFileDialog.FileName);
        // The redraw makes the plot show the MCG just opened.
        ClassForms.formMarinePlotter.ShouldRedraw();
        this.UseWaitCursor = false;
      }

    }


    private void File_Close(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // Do not tell MarinePlotter the file closed. Do it below.
      if (this.mcg == null)
      {
        // The reference is kept so its path can still be used after FileClose sets this.mcg to
        // null.
        return;
      }

      // Close the file remembering the name.
      ClassMcgData mcg = this.mcg;
      this.FileClose();

      // Ask about closing the chart only if it is loaded.
      if (ClassMCG.IsLoaded(mcg.pathname))
      {
        // The offer to close the chart appears only while the MCG is still loaded, and No is the
        // default answer.
        if (MessageBox.Show(
            this,
            "Do you want to close the chart now?",
            "MCG editing ended",
            MessageBoxButtons.YesNo,
            MessageBoxIcon.Question,
            MessageBoxDefaultButton.Button2
            ) == DialogResult.Yes)
        {
          ClassForms.formMarinePlotter.FileClose(mcg.pathname, true);
          ClassForms.formMarinePlotter.ShouldRedraw();
        }
      }
    }


    /// <summary>
    /// Save the currently open file.
    /// </summary>
    /// <remarks>No file saved if an save as is canceled.</remarks>
    private void File_Save(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();
      // DoPendingEvents lets the repaint happen before the save.
      ClassForms.formMarinePlotter.DoPendingEvents();

      if (this.mcg == null)
      {
        return;
      }

      // The file is not saved yet.
      if (string.IsNullOrWhiteSpace(this.mcg.pathname))
      {
        // An MCG with no path yet goes through Save As.
        this.File_SaveAs(sender, e);
        return;
      }

      this.UseWaitCursor = true;
      this.FileSave(this.mcg.pathname);
      this.UseWaitCursor = false;
    }


    /// <summary>
    /// Save the currently open file.
    /// </summary>
    /// <remarks>No file saved if an save as is canceled.</remarks>
    public void File_SaveAs(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      if (this.mcg == null)
      {
        return;
      }

      // The dialog starts in the current file's folder, else in the MCG root when the dialog has
      // no earlier name, else in the earlier name's folder.
      if (!string.IsNullOrWhiteSpace(this.mcg.pathname))
      {
        int end = this.mcg.pathname.LastIndexOf((char)0x005C);
        if (end > -1)
        {
          this.saveFileDialog.InitialDirectory = this.mcg.pathname.Substring(0, end);
        }
      }
      else if (string.IsNullOrWhiteSpace(this.saveFileDialog.FileName))
      {
        this.saveFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();
      }
      else
      {
        int end = this.saveFileDialog.FileName.LastIndexOf((char)0x005C);
        if (end > -1)
        {
          this.saveFileDialog.InitialDirectory = this.saveFileDialog.FileName.Substring(0, end);
        }
      }


      // Save the current file.
      try
      {
        // Any exception from the dialog or the save is caught here and not reported.
        if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
        {
          // Update GUI prior to rather long file open on occasion.
          this.Refresh();
          this.UseWaitCursor = true;
          if (this.FileSave(this.saveFileDialog.FileName))
          {
            // FileSave already clears the flag on success; this repeats it after the dialog path.
            this.mcg.ClearModified();
          }
          this.UseWaitCursor = false;
        }
      }
      catch(Exception)
      {
      }
    }


    /// <summary>
    /// Save the currently open file.
    /// </summary>
    /// <remarks>No file saved if an save is canceled.</remarks>
    private void File_SaveVersion(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // A missing MCG is reported in a message box rather than ignored.
      if (this.mcg == null)
      {
        MessageBox.Show(
          this,
          "The MCG is undefined.",
          "Could not save the file"
          );
        return;
      }

      if (!string.IsNullOrWhiteSpace(this.mcg.pathname))
      {
        // The starting folder is chosen in the same order as in File_SaveAs, but split at
        // Path.DirectorySeparatorChar.
        int end = this.mcg.pathname.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        if (end > -1)
        {
          this.saveFileDialog.InitialDirectory = this.mcg.pathname.Substring(0, end);
        }
      }
      else if (string.IsNullOrWhiteSpace(this.saveFileDialog.FileName))
      {
        this.saveFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();
      }
      else
      {
        int end = this.saveFileDialog.FileName.LastIndexOf(System.IO.Path.DirectorySeparatorChar);
        if (end > -1)
        {
          this.saveFileDialog.InitialDirectory = this.saveFileDialog.FileName.Substring(0, end);
        }
      }

      // With v-1.mcg and v-3.mcg in the folder, GetLastVersion returns 3 and the dialog proposes
      // "v-4.mcg"; a folder with no version files proposes "v-1.mcg". The user can still change
      // the name.
      string[] files = System.IO.Directory.GetFiles(this.saveFileDialog.InitialDirectory, "v-*.mcg");
      uint v = this.GetLastVersion(files) + 1;
      this.saveFileDialog.FileName = string.Format("v-{0}.mcg", v);

      // Save the current file.
      if (this.saveFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // Update GUI prior to rather long file open on occasion.
        this.Refresh();
        this.UseWaitCursor = true;
        if (this.FileSave(this.saveFileDialog.FileName))
        {
          this.mcg.ClearModified();
        }
        this.UseWaitCursor = false;
      }
    }


    /// <summary>
    /// Delete the currently open file.
    /// </summary>
    private void File_Delete(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // FileDelete does its own checks and confirmation.
      this.FileDelete();
    }


    /// <summary>
    /// Use Microsoft's XmlNotePad editor.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void File_XmlNotePad(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      string pathname;

      // With no MCG open, the user picks a file; otherwise the edited MCG's path is used.
      if (this.mcg == null)
      {
        if (string.IsNullOrWhiteSpace(this.openFileDialog.InitialDirectory))
        {
          this.openFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();
        }

        if (this.openFileDialog.ShowDialog(this) != DialogResult.OK)
        {
          return;
        }

        pathname = this.openFileDialog.FileName;
      }
      else
      {
        pathname = this.mcg.pathname;
      }

      // The file must exist on disk, so a new MCG that has never been saved cannot be opened in
      // the editor.
      if (!System.IO.File.Exists(pathname))
      {
        MessageBox.Show(
          this,
          pathname,
          "Could not find the MCG file"
          );
        return;
      }
      // The editor's location is the path stored under the key "XmlNotePad"; File_Browse sets it.
      string pathnameXmlNotePad = ClassRegistry.GetPath("XmlNotePad");

      if (string.IsNullOrWhiteSpace(pathnameXmlNotePad))
      {
        MessageBox.Show(
          this,
          "The XmlNotePad location is undefined." +
            "\r\n\r\nTry downloading the program from:" +
            "\r\n\r\n\"http://www.microsoft.com/en-us/download/details.aspx?id=7973\"" +
            "\r\n\r\nand then install the program in the '\\Program Files\\' folder." +
            "\r\n\r\nAfter installation, use the 'Browse' command to find XmlNotePad program to tell the MarinePlotter of the XmlNotePad application location.\r\n\r\n",
          "Could not open the XmlNotePad application"
          );
        return;
      }

      // A stored path that no longer exists is reported with a pointer to Browse.
      if (!System.IO.File.Exists(pathnameXmlNotePad))
      {
        MessageBox.Show(
          this,
          "The XmlNotePad location is not valid." +
            "\r\n\r\nPlease use the 'Browse' command to search for XmlNotePad.\r\n\r\n",
          "Could not open the XmlNotePad application"
          );
        return;
      }

      this.UseWaitCursor = true;
      try
      {
        // The file path is quoted so a path containing spaces reaches the editor as one argument.
        // Process.Start returns null when it starts no new process, and that case is reported.
        if (Process.Start(
            pathnameXmlNotePad,
            string.Format("\"{0}\"", pathname)
            ) == null)
        {
          this.UseWaitCursor = false;
          MessageBox.Show(
            this,
            this.mcg.pathname,
            "Could not start Windows XmlNotePad"
            );
          return;
        }
      }
      catch (Exception e1)
      {
        this.UseWaitCursor = false;
        MessageBox.Show(
          this,
          pathnameXmlNotePad + "\r\n\r\n" + e1.Message,
          "Could not start Windows XmlNotePad"
          );
      }
      this.UseWaitCursor = false;
    }


    /// <summary>
    /// Use Microsoft's Windows NotePad editor.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void File_NotePad(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // The file is chosen the same way as for the XML editor, and NotePad is started by name with
      // the quoted path.
      if (this.mcg == null)
      {
        if (string.IsNullOrWhiteSpace(this.openFileDialog.InitialDirectory))
        {
          this.openFileDialog.InitialDirectory = ClassRegistry.GetMcgRootFolder();
        }

        if (this.openFileDialog.ShowDialog(this) == DialogResult.OK)
        {
          if (Process.Start(
              "NotePad",
              string.Format("\"{0}\"", this.openFileDialog.FileName)
              ) == null)
          {
            MessageBox.Show(
              this,
              this.openFileDialog.FileName,
              "Could not start Windows NotePad"
              );
          }

          this.UseWaitCursor = false;
          return;
        }

        return;
      }

      // An open MCG that has no file on disk yet is skipped without a message.
      if (!System.IO.File.Exists(this.mcg.pathname))
      {
        return;
      }

      if (Process.Start(
          "NotePad",
          string.Format("\"{0}\"", this.mcg.pathname)
          ) == null)
      {
        MessageBox.Show(
          this,
          this.mcg.pathname,
          "Could not start Windows NotePad"
          );
      }

      this.UseWaitCursor = false;
    }


    /// <summary>
    /// Browse for the XmlNotePad editor.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="e">Not used.</param>
    private void File_Browse(
      object sender,
      EventArgs e
      )
    {
      // Get the form updated.
      this.Refresh();

      // The dialog starts in the system Program Files folder, overriding the designer's relative
      // default.
      this.openXmlNotePadFileDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
      if (openXmlNotePadFileDialog.ShowDialog(this) == DialogResult.OK)
      {
        // The chosen program is stored under the "XmlNotePad" key and launched at once on the
        // current or chosen MCG.
        ClassRegistry.SetPath("XmlNotePad", openXmlNotePadFileDialog.FileName);
        this.File_XmlNotePad(null, null);
      }
      this.UseWaitCursor = false;
    }

    #region Help  

    /// <summary>
    /// Open a help web page.
    /// </summary>
    /// <param name="sender">Not used.</param>
    /// <param name="hlpevent">Not used.</param>
    private void Help_Requested(
      object sender,
      HelpEventArgs hlpevent
      )
    {
      // An empty topic is passed, so the help page shown is the one ClassHelp uses for this form.
      ClassHelp.ShowHelp(
        this,
        ""
        );
    }

    #endregion Help


    #endregion Menu


    /// <summary>
    /// Load the form settings.
    /// </summary>
    private void LoadFormSettings(
      )
    {
      // Reload replaces in-memory values with the stored ones before they are applied.
      this.formSettings.Reload();

      // Set the form size.
      Size dummy = this.formSettings.FormSize;
      // GetValidFormLocation may change the size through the ref argument, so both the returned
      // location and the adjusted size are applied.
      this.Location = ClassForms.GetValidFormLocation(
        this.formSettings.FormLocation,
        ref dummy,
        true
        );
      this.Size = dummy;
    }


    /// <summary>
    /// Save the form settings.
    /// </summary>
    private void SaveFormSettings(
      )
    {
      // A client returns without saving anything.
      if (ClassForms.formMarinePlotter.ThisIsClient())
      {
        return;
      }

      // Preserve a non-minimized form's location.
      this.WindowState = FormWindowState.Normal;
      // The window state is set to Normal first, so the stored location and size are those of the
      // normal window, not of a minimized or maximized one.
      this.formSettings.FormLocation = this.Location;
      this.formSettings.FormSize = this.Size;
      this.formSettings.Save();
    }


    #region Events


    private void Form_Load(
      object sender, 
      EventArgs e
      )
    {
      this.Activate();
      this.Show();
    }


    private void Form_Close(
      object sender, 
      EventArgs e
      )
    {
      this.Close();
    }


    /// <summary>
    /// Prepare to close the form.
    /// </summary>
    /// <remarks>The form always closes when this method returns.</remarks>
    private void Form_Closing(
      object sender,
      FormClosingEventArgs e
      )
    {
      // Handle potential open MCG file.
      this.ShouldSave();

      // Zero close file pointer.
      this.mcg = null;

      // True if menu button needs to be reset.
      bool reset = !this.buttonNone.Checked;
      // reset was captured before this line, so it records whether an edit mode other than None
      // had been active.
      this.buttonNone.Checked = true;

      ClassHelp.Close(this, "");

      // The close is cancelled and the window hidden, which keeps the instance for the next Show.
      e.Cancel = true;
      this.Hide();
      // Focus returns to the owner, and the plot is redrawn only if an edit mode had been active.
      if (this.Owner != null)
      {
        this.Owner.Activate();
        if (reset)
        {
          ClassForms.formMarinePlotter.ShouldRedraw();
        }
      }
      else
      {
        Console.WriteLine(this.Name + ".Form_Closing: Owner == null, cannot activate!");
        return;
      }
    }


    /// <summary>
    /// Tests for settings changes after form hide.
    /// </summary>
    private void Form_VisibleChanged(
      object sender,
      EventArgs e
      )
    {
      // Hiding does nothing. When shown, a remembered path containing "v-" followed by a digit is
      // treated as an unfinished version-file session, and the user may be asked to edit the
      // latest version file. After that, with nothing open a single loaded MCG is opened; with a
      // file open the form is refreshed and its earlier modified state kept.
      if (!this.Visible)
      {
        return;
      }

      // Get the form updated.
      this.labelPleaseWait.Show();
      this.Activate();
      this.Show();

      // Get the displayed form.
      ClassForms.formMarinePlotter.DoPendingEvents();


      // Open the MCG edit file if it is the last one.
      string lastPathname = this.formSettings.PathName.ToLower();
      // With no remembered path, the first loaded MCG's path is used instead.
      if (string.IsNullOrWhiteSpace(lastPathname))
      {
        if (ClassMCG.McgList.Count > 0)
        {
          lastPathname = ClassMCG.McgList[0].pathname;
        }
      }

      // Found a pathname to use.
      if (!string.IsNullOrWhiteSpace(lastPathname))
      {
        int v;

        // "v-" is searched anywhere in the lowercased path: "c:\nav\v-2.mcg" leaves "2.mcg" after
        // it, which starts with a digit.
        v = lastPathname.IndexOf("v-");
        if (v > -1)
        {
          string s = lastPathname.Substring(v+2);

          if (
            (s.Length > 0) &&
            char.IsDigit(s[0])
            )
          {
            // Inform the operator about this situation.
            string hint = "The prior MCG edit session was not closed. This can indicate a program error and lost changes. ";

            // Check for a version file name.
            int i = lastPathname.LastIndexOf("\\");
            // The folder is the text up to the last backslash; a path without one skips the
            // version check.
            if (i > -1)
            {
              string openFileFor = "";

              string folderTo = lastPathname.Substring(0, i);

              // A missing folder counts as having no version files.
              string[] versions = System.IO.Directory.Exists(folderTo) ? System.IO.Directory.GetFiles(folderTo, "v-*.mcg") : new string[0];

              // If an MCG is already open, send it back true.
              // Otherwise, it will close below.
              if (ClassMCG.McgList.Count == 1)
              {
                // openFileFor stays blank unless exactly one MCG is loaded, so with any other
                // count the comparisons below never match.
                openFileFor = ClassMCG.McgList[0].pathname.ToLower();
              }

              // No prompt is raised when exactly one version file exists and it is the single
              // loaded MCG.
              if (
                (versions.Length != 1) ||
                (openFileFor != versions[0].ToLower())
                )
              {
                if (versions.Length != 0)
                {
                  // Get last version to find the last one.
                  uint vLast = this.GetLastVersion(versions);

                  // Files v-1.mcg, v-2.mcg and v-7.mcg in "c:\nav" give vLast 7 and
                  // "c:\nav\v-7.mcg".
                  string pathnameLast = string.Format("{0}\\v-{1}.mcg", folderTo, vLast).ToLower();

                  // The prompt is also skipped when the single loaded MCG already is that latest
                  // file.
                  if (
                    (ClassMCG.McgList.Count != 1) ||
                    (openFileFor != pathnameLast)
                    )
                  {
                    string title;
                    // The title only switches between singular and plural wording for the file
                    // count.
                    if (versions.Length == 1)
                    {
                      title = string.Format(
                        "There is {0} MCG Edit version.", versions.Length
                        );
                    }
                    else
                    {
                      title = string.Format(
                        "There are {0} MCG Edit versions.", versions.Length
                        );
                    }
                    if (MessageBox.Show(
                        this,
                        hint + "The latest version is:\r\n\r\n" + pathnameLast + "\r\n\r\nDo you want to edit the latest version?",
                        title,
                        MessageBoxButtons.YesNo
                        ) == DialogResult.Yes)
                    {
                      // Kill the already open versions
                      for (int j = 0; j < ClassMCG.McgList.Count;)
                      {
                        // j advances only when an entry is kept; after a close, the same index is
                        // read again.
                        ClassMcgData mcg1 = ClassMCG.McgList[j];
                        if (mcg1.pathname.ToLower().LastIndexOf("v-") > -1)
                        {
                          ClassForms.formMarinePlotter.FileClose(mcg1.pathname, false);
                        }
                        else
                        {
                          ++j;
                        }
                      }

                      // The latest version is opened and the plot redrawn.
                      this.FileOpen(pathnameLast);
                      ClassForms.formMarinePlotter.ShouldRedraw();
                    }
                  }
                }
              }
            }
          }
        }
      }



      // With nothing under edit: no loaded MCG leaves the form empty, exactly one is opened, and
      // with several the user picks one from the selector.
      if (this.mcg == null)
      {
        if (ClassMCG.McgList.Count == 0)
        {
          this.labelPleaseWait.Hide();
          return;
        }

        if (ClassMCG.McgList.Count == 1)
        {
          this.FileOpen(ClassMCG.McgList[0].pathname);
          this.labelPleaseWait.Hide();
          return;
        }

        this.labelPleaseWait.Hide();
      }
      else
      {
        // The form is refilled from the data, and a flag that was clear beforehand is cleared
        // again.
        bool modified = this.mcg.IsModified();
        this.UpdateForm();
        if (!modified)
        {
          this.mcg.ClearModified();

        }
        this.labelPleaseWait.Text = "Please wait . . .";
        this.labelPleaseWait.Hide();
      }
    }


    /// <summary>
    /// Close the form to allow program shutdown.
    /// </summary>
    /// <remarks>Called after saving a file if changed and selected.</remarks>
    public void FormFinalClose(
      )
    {
      // Stores the window's location and size before Close, which runs Form_Closing and its save
      // prompt.
      this.SaveFormSettings();
      this.Close();
    }


    /// <summary>
    /// Test for proper item drag.
    /// </summary>
    private void Form_DragEnter(
      object sender,
      DragEventArgs e
      )
    {
      // Only file drops get the Copy effect; other data gets no effect set here.
      if (e.Data.GetDataPresent(DataFormats.FileDrop))
      {
        e.Effect = DragDropEffects.Copy;
      }
    }


    private void Form_DragDrop(
      object sender,
      DragEventArgs e
      )
    {
      // Only the first dropped file is edited. Several files need a Yes first, and the extension
      // must be .mcg in any letter case, so "Guide.MCG" passes while "guide.xml" is refused.
      string[] data = (string[])e.Data.GetData(DataFormats.FileDrop);
      if (data.Length == 0)
      {
        return;
      }
      if (data.Length > 1)
      {
        if (MessageBox.Show(
          this,
          string.Format("You have selected {0} MCG files.\r\n", data.Length) +
            string.Format("The program can edit only one MCG at a time:\r\n\r\n{0}\r\n\r\n", data[0]) +
            "Do you want to edit this MCG file now?",
          "The program cannot edit multiple MCG files",
          MessageBoxButtons.YesNo
          ) == DialogResult.No)
        {
          return;
        }
      }

      if (System.IO.Path.GetExtension(data[0]).ToUpperInvariant() != ".MCG")
      {
        MessageBox.Show(
          this,
          "The file name extension is not \"mcg\".",
          "Could not accept the dropped file."
          );
        return;
      }
      // FileOpen reuses the MCG if it is already loaded, and otherwise loads it through the main
      // form.
      this.FileOpen(data[0]);
    }


    #endregion Events
  }
}

/*
 * Decides which chart object classes are drawn, whether their text is drawn, and which sounding
 * depths are drawn. It pushes each choice into ClassObjects and asks the main form to redraw.
 * LoadFormSettings rebuilds the grid from ClassObjects.aDictionary, restores the depth range and
 * the hidden lists, and then applies the saved category. SetCategory recomputes every class's
 * visibility from that category and refreshes the counts. The busy flag silences control change
 * events while the code itself sets values, so only user edits cause redraws. Closing only hides
 * the window, and FormFinalClose saves the settings, which clients never do.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace MarinePlotter
{
    /// <summary>
    /// Chooses which chart object classes are drawn. The display category decides it: "STANDARD"
    /// draws the classes whose symbol table rows are DISPLAYBASE or STANDARD, "OTHER" draws every
    /// class, and "MARINERS" draws the classes checked in the list. Each class's text can be
    /// switched off, and soundings are limited to a depth range. Closing only hides the window.
    /// </summary>
    public class FormObjectDisplayFilter : Form
    {
        /// <summary>
        /// Persisted filter state. HiddenObjects and HiddenText are comma-separated acronym lists
        /// that Split parses back into lists.
        /// </summary>
        protected sealed class Settings : ClassSettings
        {
            [UserScopedSetting, DefaultSettingValue("STANDARD")]
            public string Category
            {
                get { return (string)this["Category"]; }
                set { this["Category"] = value; }
            }

            /// <summary>
            /// Comma-separated acronyms not drawn in the mariner's display.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("")]
            public string HiddenObjects
            {
                get { return (string)this["HiddenObjects"]; }
                set { this["HiddenObjects"] = value; }
            }

            /// <summary>
            /// Comma-separated acronyms whose text is not drawn.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("")]
            public string HiddenText
            {
                get { return (string)this["HiddenText"]; }
                set { this["HiddenText"] = value; }
            }

            /// <summary>
            /// The defaults equal the depth controls' limits of -100 and 12000, so by default every
            /// sounding depth passes CanDraw.
            /// </summary>
            [UserScopedSetting, DefaultSettingValue("-100")]
            public decimal ShallowDepth
            {
                get { return (decimal)this["ShallowDepth"]; }
                set { this["ShallowDepth"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("12000")]
            public decimal DeepDepth
            {
                get { return (decimal)this["DeepDepth"]; }
                set { this["DeepDepth"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("-1, -1")]
            public Point FormLocation
            {
                get { return (Point)this["FormLocation"]; }
                set { this["FormLocation"] = value; }
            }

            [UserScopedSetting, DefaultSettingValue("460, 480")]
            public Size FormSize
            {
                get { return (Size)this["FormSize"]; }
                set { this["FormSize"] = value; }
            }
        }

        private IContainer components;
        private ToolTip toolTip;
        private GroupBox groupBoxCategory;
        private RadioButton radioStandard;
        private RadioButton radioOther;
        private RadioButton radioMariners;
        private CheckBox checkBoxSoundings;
        private Label labelDepth;
        private NumericUpDown numericShallow;
        private NumericUpDown numericDeep;
        private Label labelScale;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn ColumnAcronym;
        private DataGridViewTextBoxColumn ColumnTitle;
        private DataGridViewTextBoxColumn ColumnCategory;
        private DataGridViewTextBoxColumn ColumnCount;
        private DataGridViewCheckBoxColumn ColumnVisible;
        private DataGridViewCheckBoxColumn ColumnText;

        protected Settings formSettings = new Settings();

        /// <summary>
        /// Always one of "STANDARD", "OTHER" or "MARINERS", because SetCategory turns any other
        /// value into "STANDARD".
        /// </summary>
        private string category = "STANDARD";
        /// <summary>
        /// Float copies of the depth controls. They are volatile because CanDraw reads them on
        /// drawing threads while the UI thread writes them.
        /// </summary>
        private volatile float shallowDepth = -100;
        private volatile float deepDepth = 12000;

        /// <summary>
        /// Set while the controls are filled by the program, so their change events do nothing.
        /// </summary>
        private bool busy;

        public FormObjectDisplayFilter()
        {
            InitializeComponent();
            // Owner is set before LoadFormSettings, which ends in SetCategory and from there a
            // call into the main form.
            Owner = ClassForms.formMarinePlotter;
            LoadFormSettings();
        }

        public void FormSettingsUpgrade()
        {
            // Only the host writes the upgraded settings. Every instance then reloads and
            // reapplies them.
            if (ClassForms.formMarinePlotter.ThisIsHost())
            {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Applies the saved filter to the object classes. The program calls this again once the
        /// object classes and symbol tables are loaded.
        /// </summary>
        public void LoadFormSettings()
        {
            formSettings.Reload();
            Size size = formSettings.FormSize;
            // The size is passed by ref, so the location check may adjust the size along with the
            // location.
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;

            // busy stops the numeric and grid change events from applying values or redrawing
            // while the controls are filled.
            busy = true;
            // Saved depths are clamped into the control's -100 to 12000 range, because
            // NumericUpDown throws when Value is set outside its limits. For example, a stored
            // 15000 becomes 12000.
            numericShallow.Value = Clamp(numericShallow, formSettings.ShallowDepth);
            numericDeep.Value = Clamp(numericDeep, formSettings.DeepDepth);
            // The floats are read back from the controls, so CanDraw uses the clamped values.
            shallowDepth = (float)numericShallow.Value;
            deepDepth = (float)numericDeep.Value;

            List<string> hiddenObjects = Split(formSettings.HiddenObjects);
            List<string> hiddenText = Split(formSettings.HiddenText);
            // The grid is rebuilt from scratch. A second call, after the object classes and symbol
            // tables load, therefore lists every class with its table category.
            dataGridView.Rows.Clear();
            foreach (ClassObject obj in ClassObjects.aDictionary.Values)
            {
                // Text visibility is restored for every class in every mode. The Draw value starts
                // from HiddenObjects, but only the mariner's display uses it.
                obj.textVisible = !hiddenText.Contains(obj.acronym);
                // The values follow the column order set in InitializeComponent: acronym, title,
                // category, count, draw, text.
                dataGridView.Rows.Add(obj.acronym, obj.title, GetObjectCategory(obj.acronym), obj.count, !hiddenObjects.Contains(obj.acronym), obj.textVisible);
                SetText(obj.acronym, obj.textVisible);
            }
            // busy is cleared before SetCategory, which sets and clears it again itself.
            busy = false;
            SetCategory(formSettings.Category);
        }

        /// <summary>
        /// "STANDARD", "OTHER" or "MARINERS".
        /// </summary>
        public string GetCategory()
        {
            return category;
        }

        public bool IsStandardDisplayCategory()
        {
            return category == "STANDARD";
        }

        /// <summary>
        /// Goes back to the standard display, which the IMO rules ask for when the ENCs are first
        /// shown.
        /// </summary>
        public void StandardInitialize()
        {
            SetCategory("STANDARD");
        }

        /// <summary>
        /// True when a sounding of this depth lies in the depth range shown. Called from the
        /// drawing threads.
        /// </summary>
        public bool CanDraw(float depth)
        {
            // Negated comparisons let a NaN depth pass, because both tests are false for NaN. With
            // -100 to 12000, the limits themselves are drawn, 5.5 is drawn, and 12000.5 is not.
            return !(depth < shallowDepth) && !(depth > deepDepth);
        }

        /// <summary>
        /// Keeps the soundings check box in step when SOUNDG is switched elsewhere.
        /// </summary>
        public void DrawSoundings(bool value)
        {
            // The earlier value is restored rather than cleared, so a call made during a fill does
            // not end that fill's suppression early.
            bool old = busy;
            busy = true;
            // With busy set, CheckBox_SoundingsChanged neither sets SOUNDG again nor asks for a
            // redraw.
            checkBoxSoundings.Checked = value;
            busy = old;
        }

        private delegate void SetDisplayScaleDelegate(uint value);

        public void SetDisplayScale(uint value)
        {
            // From another thread the update is queued with BeginInvoke. If queuing fails, the
            // error is logged and the label keeps its old text.
            if (InvokeRequired)
            {
                try { BeginInvoke(new SetDisplayScaleDelegate(SetDisplayScale), new object[] { value }); }
                catch (Exception e) { ClassErrors.Write("Error3707", "FormObjectDisplayFilter", $".SetDisplayScale: Invoke failed ... {e.Message}"); }
                return;
            }
            // N0 groups thousands and drops decimals. For example, 25000 shows as 1:25,000 in an
            // English culture.
            labelScale.Text = string.Format("Display scale 1:{0:N0}", value);
        }

        /// <summary>
        /// Shows the row of the object class under the information picker.
        /// </summary>
        public void SelectObjectClass(string acronym)
        {
            // Nothing happens while the window is hidden. The loop below is a linear search by
            // acronym, and if no row matches, the selection stays as it was.
            if (!Visible) return;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if ((string)row.Cells["ColumnAcronym"].Value != acronym) continue;
                dataGridView.ClearSelection();
                row.Selected = true;
                // Scrolls so that the matching row is the first one shown.
                dataGridView.FirstDisplayedScrollingRowIndex = row.Index;
                return;
            }
        }

        /// <summary>
        /// Recounts the loaded objects and shows the counts and the classes drawn.
        /// </summary>
        public void UpdateVisibles()
        {
            // The counts are recomputed before they are copied into the grid.
            ClassObjects.UpdateCounts();
            busy = true;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string acronym = (string)row.Cells["ColumnAcronym"].Value;
                row.Cells["ColumnCount"].Value = ClassObjects.GetCount(acronym);
                // In the mariner's display the Draw column is the user's input, so it is left
                // alone. In the other modes it shows what ClassObjects reports.
                if (category != "MARINERS")
                    row.Cells["ColumnVisible"].Value = ClassObjects.IsVisible(acronym);
            }
            busy = false;
        }

        /// <summary>
        /// B, S or O from the symbol tables, as the first table row found for the class gives it.
        /// </summary>
        private static string GetObjectCategory(string acronym)
        {
            // Point rows are tried first, then line, then area, and the first non-empty category
            // wins. A class found in none gets "", which the standard display does not draw.
            foreach (string type in new string[] { "POINT", "LINE", "AREA" })
            {
                string c = ClassSymbolTables.GetItemCategory(acronym, type);
                if (!string.IsNullOrEmpty(c)) return c;
            }
            return "";
        }

        private void SetCategory(string value)
        {
            // Null, an unknown saved string, or any other value falls back to "STANDARD".
            if (value != "OTHER" && value != "MARINERS") value = "STANDARD";
            category = value;
            busy = true;
            radioStandard.Checked = category == "STANDARD";
            radioOther.Checked = category == "OTHER";
            radioMariners.Checked = category == "MARINERS";
            // The Draw column can be edited only in the mariner's display.
            ColumnVisible.ReadOnly = category != "MARINERS";
            busy = false;
            // Each row's visibility is first pushed into ClassObjects. UpdateVisibles then copies
            // that state back into the Draw column outside the mariner's display.
            foreach (DataGridViewRow row in dataGridView.Rows)
                ApplyVisible(row);
            UpdateVisibles();
            // The main form is told the final category after the grid and ClassObjects agree.
            ClassForms.formMarinePlotter.SetCategoryMarinersDisplay(category);
        }

        private void ApplyVisible(DataGridViewRow row)
        {
            string acronym = (string)row.Cells["ColumnAcronym"].Value;
            string c = (string)row.Cells["ColumnCategory"].Value;
            bool visible;
            // In STANDARD, a class in category B or S is drawn, while one in O or with an empty
            // category is not. In MARINERS, the row's own Draw check decides.
            if (category == "STANDARD") visible = c == "B" || c == "S";
            else if (category == "OTHER") visible = true;
            else visible = (bool)row.Cells["ColumnVisible"].Value;
            ClassObjects.SetVisible(acronym, visible);
        }

        /// <summary>
        /// Sets the text flag of every text group the class's symbol table rows use.
        /// </summary>
        private static void SetText(string acronym, bool value)
        {
            // Rows from all three tables are collected, so every text group the class uses gets
            // the same flag. A group that appears twice is simply set twice.
            List<ClassSymbolTableItem> items = new List<ClassSymbolTableItem>();
            items.AddRange(ClassSymbolTables.FindPointItems(acronym));
            items.AddRange(ClassSymbolTables.FindLineItems(acronym));
            items.AddRange(ClassSymbolTables.FindAreaItems(acronym));
            foreach (ClassSymbolTableItem item in items)
                ClassObjects.SetTextVisible(acronym, item.group, value);
        }

        private static List<string> Split(string text)
        {
            // Null becomes empty and empty entries are dropped, so "" or ",," gives an empty list.
            // Entries are matched exactly as written, without trimming.
            return new List<string>((text ?? "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static decimal Clamp(NumericUpDown control, decimal value)
        {
            // With these controls' limits, 15000 gives 12000, -200 gives -100, and 50 stays 50.
            return Math.Max(control.Minimum, Math.Min(control.Maximum, value));
        }

        private void Radio_CategoryChanged(object sender, EventArgs e)
        {
            // Ignores changes made by the code and the event from the button being unchecked, so
            // one switch runs SetCategory once.
            if (busy || !((RadioButton)sender).Checked) return;
            if (sender == radioOther) SetCategory("OTHER");
            else if (sender == radioMariners) SetCategory("MARINERS");
            else SetCategory("STANDARD");
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void CheckBox_SoundingsChanged(object sender, EventArgs e)
        {
            if (busy) return;
            // Only the SOUNDG class is switched here. The depth range applies separately through
            // CanDraw.
            ClassObjects.SetVisible("SOUNDG", checkBoxSoundings.Checked);
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Numeric_DepthChanged(object sender, EventArgs e)
        {
            if (busy) return;
            // Both limits are reread on every change. If shallow ends up above deep, CanDraw
            // returns false for every depth.
            shallowDepth = (float)numericShallow.Value;
            deepDepth = (float)numericDeep.Value;
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Check box cells commit at once, so the change is applied on the click.
            if (dataGridView.IsCurrentCellDirty)
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Changes made by the code are ignored, and so are header cells, whose row index is
            // -1.
            if (busy || e.RowIndex < 0) return;
            DataGridViewRow row = dataGridView.Rows[e.RowIndex];
            string acronym = (string)row.Cells["ColumnAcronym"].Value;
            if (dataGridView.Columns[e.ColumnIndex] == ColumnVisible)
            {
                // ApplyVisible reads this cell only in MARINERS, and the column is read-only in
                // the other modes.
                ApplyVisible(row);
            }
            else if (dataGridView.Columns[e.ColumnIndex] == ColumnText)
            {
                bool value = (bool)row.Cells["ColumnText"].Value;
                ClassObject obj = ClassObjects.FindObject(acronym);
                // The class's own text flag is updated when the class is found. The groups are set
                // either way.
                if (obj != null) obj.textVisible = value;
                SetText(acronym, value);
            }
            else
            {
                // Edits to other columns cause no redraw.
                return;
            }
            ClassForms.formMarinePlotter.ShouldRedraw();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        private void SaveFormSettings()
        {
            // Clients return before writing anything, so only the host persists the filter.
            if (ClassForms.formMarinePlotter.ThisIsClient()) return;
            // The window is put back to normal first, so the stored location and size are those of
            // the restored window.
            WindowState = FormWindowState.Normal;
            List<string> hiddenObjects = new List<string>();
            List<string> hiddenText = new List<string>();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                string acronym = (string)row.Cells["ColumnAcronym"].Value;
                // Unchecked Draw cells count as hidden only in MARINERS. In other modes they show
                // the category's choice.
                if (!(bool)row.Cells["ColumnVisible"].Value && category == "MARINERS") hiddenObjects.Add(acronym);
                if (!(bool)row.Cells["ColumnText"].Value) hiddenText.Add(acronym);
            }
            // Outside the mariner's display the column shows the category's choice, so the
            // mariner's own list is kept as it was saved.
            if (category == "MARINERS") formSettings.HiddenObjects = string.Join(",", hiddenObjects);
            formSettings.HiddenText = string.Join(",", hiddenText);
            formSettings.Category = category;
            // Depths are saved from the controls as decimals, so the clamped values round-trip
            // exactly.
            formSettings.ShallowDepth = numericShallow.Value;
            formSettings.DeepDepth = numericDeep.Value;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        private void Form_VisibleChanged(object sender, EventArgs e)
        {
            // Counts and Draw values are refreshed each time the window is shown, so it opens with
            // current data.
            if (Visible) UpdateVisibles();
        }

        private void Form_Closing(object sender, FormClosingEventArgs e)
        {
            ClassHelp.Close(this, "");
            // Cancelling keeps the form alive, so it can be shown again with its grid intact.
            e.Cancel = true;
            Hide();
            if (Owner != null)
                Owner.Activate();
            else
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
        }

        public void FormFinalClose()
        {
            // The settings are written before the final Close is requested.
            SaveFormSettings();
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The depth controls get -100 to 12000 with one decimal place. Their change handlers are
        /// attached here, so any later programmatic fill must set busy first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            toolTip = new ToolTip(components);
            groupBoxCategory = new GroupBox();
            radioStandard = new RadioButton();
            radioOther = new RadioButton();
            radioMariners = new RadioButton();
            checkBoxSoundings = new CheckBox();
            labelDepth = new Label();
            numericShallow = new NumericUpDown();
            numericDeep = new NumericUpDown();
            labelScale = new Label();
            dataGridView = new DataGridView();
            ColumnAcronym = new DataGridViewTextBoxColumn();
            ColumnTitle = new DataGridViewTextBoxColumn();
            ColumnCategory = new DataGridViewTextBoxColumn();
            ColumnCount = new DataGridViewTextBoxColumn();
            ColumnVisible = new DataGridViewCheckBoxColumn();
            ColumnText = new DataGridViewCheckBoxColumn();
            groupBoxCategory.SuspendLayout();
            ((ISupportInitialize)numericShallow).BeginInit();
            ((ISupportInitialize)numericDeep).BeginInit();
            ((ISupportInitialize)dataGridView).BeginInit();
            SuspendLayout();
            // 
            // groupBoxCategory
            // 
            groupBoxCategory.Controls.Add(radioStandard);
            groupBoxCategory.Controls.Add(radioOther);
            groupBoxCategory.Controls.Add(radioMariners);
            groupBoxCategory.Location = new Point(6, 4);
            groupBoxCategory.Name = "groupBoxCategory";
            groupBoxCategory.Size = new Size(140, 86);
            groupBoxCategory.TabIndex = 0;
            groupBoxCategory.TabStop = false;
            groupBoxCategory.Text = "Display category";
            // 
            // radioStandard
            // 
            radioStandard.AutoSize = true;
            radioStandard.Checked = true;
            radioStandard.Location = new Point(8, 18);
            radioStandard.Name = "radioStandard";
            radioStandard.TabIndex = 0;
            radioStandard.TabStop = true;
            radioStandard.Text = "&Standard";
            toolTip.SetToolTip(radioStandard, "Display base and standard objects");
            radioStandard.CheckedChanged += Radio_CategoryChanged;
            // 
            // radioOther
            // 
            radioOther.AutoSize = true;
            radioOther.Location = new Point(8, 40);
            radioOther.Name = "radioOther";
            radioOther.TabIndex = 1;
            radioOther.Text = "Standard + &Other";
            toolTip.SetToolTip(radioOther, "All objects");
            radioOther.CheckedChanged += Radio_CategoryChanged;
            // 
            // radioMariners
            // 
            radioMariners.AutoSize = true;
            radioMariners.Location = new Point(8, 62);
            radioMariners.Name = "radioMariners";
            radioMariners.TabIndex = 2;
            radioMariners.Text = "&Mariner's display";
            toolTip.SetToolTip(radioMariners, "The objects checked in the list");
            radioMariners.CheckedChanged += Radio_CategoryChanged;
            // 
            // checkBoxSoundings
            // 
            checkBoxSoundings.AutoSize = true;
            checkBoxSoundings.Location = new Point(156, 10);
            checkBoxSoundings.Name = "checkBoxSoundings";
            checkBoxSoundings.TabIndex = 1;
            checkBoxSoundings.Text = "S&oundings";
            toolTip.SetToolTip(checkBoxSoundings, "If checked, depth soundings are drawn");
            checkBoxSoundings.CheckedChanged += CheckBox_SoundingsChanged;
            // 
            // labelDepth
            // 
            labelDepth.AutoSize = true;
            labelDepth.Location = new Point(156, 38);
            labelDepth.Name = "labelDepth";
            labelDepth.TabIndex = 2;
            labelDepth.Text = "Depths (m) from / to";
            // 
            // numericShallow
            // 
            numericShallow.DecimalPlaces = 1;
            numericShallow.Location = new Point(156, 56);
            numericShallow.Maximum = new decimal(new int[] { 12000, 0, 0, 0 });
            numericShallow.Minimum = new decimal(new int[] { 100, 0, 0, int.MinValue });
            numericShallow.Name = "numericShallow";
            numericShallow.Size = new Size(70, 20);
            numericShallow.TabIndex = 3;
            toolTip.SetToolTip(numericShallow, "Soundings shallower than this are not drawn");
            numericShallow.ValueChanged += Numeric_DepthChanged;
            // 
            // numericDeep
            // 
            numericDeep.DecimalPlaces = 1;
            numericDeep.Location = new Point(232, 56);
            numericDeep.Maximum = new decimal(new int[] { 12000, 0, 0, 0 });
            numericDeep.Minimum = new decimal(new int[] { 100, 0, 0, int.MinValue });
            numericDeep.Name = "numericDeep";
            numericDeep.Size = new Size(70, 20);
            numericDeep.TabIndex = 4;
            numericDeep.Value = new decimal(new int[] { 12000, 0, 0, 0 });
            toolTip.SetToolTip(numericDeep, "Soundings deeper than this are not drawn");
            numericDeep.ValueChanged += Numeric_DepthChanged;
            // 
            // labelScale
            // 
            labelScale.AutoSize = true;
            labelScale.Location = new Point(156, 80);
            labelScale.Name = "labelScale";
            labelScale.TabIndex = 5;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnAcronym, ColumnTitle, ColumnCategory, ColumnCount, ColumnVisible, ColumnText });
            dataGridView.Location = new Point(6, 96);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(444, 350);
            dataGridView.TabIndex = 6;
            dataGridView.CurrentCellDirtyStateChanged += DataGridView_CurrentCellDirtyStateChanged;
            dataGridView.CellValueChanged += DataGridView_CellValueChanged;
            // 
            // columns
            // 
            ColumnAcronym.HeaderText = "Object";
            ColumnAcronym.Name = "ColumnAcronym";
            ColumnAcronym.ReadOnly = true;
            ColumnAcronym.Width = 60;
            ColumnTitle.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnTitle.HeaderText = "Title";
            ColumnTitle.Name = "ColumnTitle";
            ColumnTitle.ReadOnly = true;
            ColumnCategory.HeaderText = "Cat";
            ColumnCategory.Name = "ColumnCategory";
            ColumnCategory.ReadOnly = true;
            ColumnCategory.ToolTipText = "B display base, S standard, O other";
            ColumnCategory.Width = 30;
            ColumnCount.HeaderText = "Count";
            ColumnCount.Name = "ColumnCount";
            ColumnCount.ReadOnly = true;
            ColumnCount.Width = 50;
            ColumnVisible.HeaderText = "Draw";
            ColumnVisible.Name = "ColumnVisible";
            ColumnVisible.ToolTipText = "Drawn; editable in the mariner's display";
            ColumnVisible.Width = 40;
            ColumnText.HeaderText = "Text";
            ColumnText.Name = "ColumnText";
            ColumnText.ToolTipText = "If checked, the object's text is drawn";
            ColumnText.Width = 40;
            // 
            // FormObjectDisplayFilter
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(456, 452);
            Controls.Add(groupBoxCategory);
            Controls.Add(checkBoxSoundings);
            Controls.Add(labelDepth);
            Controls.Add(numericShallow);
            Controls.Add(numericDeep);
            Controls.Add(labelScale);
            Controls.Add(dataGridView);
            MinimumSize = new Size(340, 240);
            Name = "FormObjectDisplayFilter";
            Padding = new Padding(2);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Text = " Object Display Filter";
            toolTip.SetToolTip(this, "Press F1 for Help");
            FormClosing += Form_Closing;
            VisibleChanged += Form_VisibleChanged;
            HelpRequested += Help_Requested;
            groupBoxCategory.ResumeLayout(false);
            groupBoxCategory.PerformLayout();
            ((ISupportInitialize)numericShallow).EndInit();
            ((ISupportInitialize)numericDeep).EndInit();
            ((ISupportInitialize)dataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

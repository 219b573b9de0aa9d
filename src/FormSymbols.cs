/*
 * Shows chart symbols, line styles and fill patterns from three symbol dictionaries in a read-only
 * grid. Selecting a row shows that entry's script text in the lower pane and draws it in a
 * companion preview form. The chart options switch areas and points between symbolized and plain
 * tables and load the chosen table at once, but the charts are only redrawn when the user asks,
 * which a changed flag tracks. The view checks choose which dictionaries fill the grid, and they
 * persist in user settings with the chart options and window bounds; only a non-client instance
 * saves them. A user close only hides the window, while FormFinalClose saves the settings and lets
 * the close go through.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MarinePlotter {
    public class FormSymbols : Form {
        /// <summary>
        /// Set by either chart option toggle and cleared by Menu_UpdateCharts;
        /// Menu_OptionDropDownOpening copies it into the Update charts item's Enabled state.
        /// </summary>
        private bool changed;
        /// <summary>
        /// Lets Form_Closing allow a user close instead of cancelling it; only FormFinalClose sets
        /// it.
        /// </summary>
        private bool finalClose;
        private System.ComponentModel.IContainer components;
        private Button buttonClose;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private DataGridView dataGridView;
        private MenuStrip menuStrip;
        private ToolStripTextBox textBoxViewCount;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem reloadAllToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem editToolStripMenuItem;
        private SplitContainer splitContainer;
        private TextBox textBox;
        private ToolStripMenuItem menuRefreshCharts;
        private ToolStripMenuItem menuAreaSymbolized;
        private ToolStripMenuItem menuPointSymbolized;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem viewSymbolsToolStripMenuItem;
        private ToolStripMenuItem viewPatternsToolStripMenuItem;
        private ToolStripMenuItem viewLineToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem refreshToolStripMenuItem;
        private ToolStripMenuItem menuLineSymbolized;
        private ToolStripMenuItem menuUpdateCharts;
        private ToolStripTextBox textBoxUpdateCharts;
        private DataGridViewTextBoxColumn ColumnID;
        private DataGridViewTextBoxColumn ColumnSymbol;
        private DataGridViewTextBoxColumn ColumnType;
        private DataGridViewTextBoxColumn ColumnDescription;
        private DataGridViewTextBoxColumn ColumnObject;
        /// <summary>
        /// Read from ClassForms when this instance is constructed, so it holds whatever that field
        /// referenced at that moment.
        /// </summary>
        private readonly FormMarinePlotter formMarinePlotter = ClassForms.formMarinePlotter;
        /// <summary>
        /// Preview window owned by this form: DataGridView_SelectionChanged draws the selected
        /// entry into it or clears it, and it is shown and hidden along with this form.
        /// </summary>
        private readonly FormSymbol formSymbol = new FormSymbol();
        protected Settings formSettings = new Settings();

        /// <summary>
        /// LoadFormSettings runs after InitializeComponent because it writes into the menu items,
        /// splitter and bounds that InitializeComponent creates.
        /// </summary>
        public FormSymbols() {
            InitializeComponent();
            Owner = ClassForms.formMarinePlotter;
            formSymbol.Owner = this;
            LoadFormSettings();
        }

        /// <summary>
        /// Only the host upgrades and saves the stored settings, but every instance reloads them
        /// into its controls afterwards.
        /// </summary>
        public void FormSettingsUpgrade() {
            if (ClassForms.formMarinePlotter.ThisIsHost()) {
                formSettings.Upgrade();
                formSettings.Save();
            }
            LoadFormSettings();
        }

        /// <summary>
        /// Loads the point table, then the area table, then the line table, choosing symbolized or
        /// plain by the saved settings, and stops at the first failure. Because r starts true, r
        /// &amp;= x leaves r equal to x; for example, a failed point load returns false without
        /// trying the area or line tables.
        /// </summary>
        public bool LoadTables() {
            var r = true;
            if (formSettings.BPointSymbolized) {
                r &= ClassSymbolTables.LoadPointSymbolizedTable();
            } else {
                r &= ClassSymbolTables.LoadPointPaperChartTable();
            }
            if (!r) { return false; }
            if (formSettings.BAreaSymbolizedBoundary) {
                r &= ClassSymbolTables.LoadAreaSymbolizedBoundaryTable();
            } else {
                r &= ClassSymbolTables.LoadAreaPlainBoundaryTable();
            }
            if (!r) { return false; }
            return ClassSymbolTables.LoadLineSymbolizedTable();
        }

        /// <summary>
        /// When called off the UI thread it queues itself with BeginInvoke and returns before the
        /// selection happens. A row matches only when both the Symbol and the Type cells equal the
        /// arguments; the first match is scrolled to the top and selected.
        /// </summary>
        public void SelectSymbol(string name, string type, string kind) {
            if (InvokeRequired) {
                var d = new SelectSymbolDelegate(SelectSymbol);
                try {
                    BeginInvoke(d, new object[] { name, type, kind });
                } catch (Exception e) {
                    ClassErrors.Write("Error2025", "FormSymbols", string.Format(".SelectSymbol: Invoke failed ... {0}", e.Message));
                }
                return;
            }
            // Clearing first means that, when nothing matches, no row is left selected.
            foreach (DataGridViewRow r in dataGridView.Rows) { r.Selected = false; }
            foreach (DataGridViewRow r in dataGridView.Rows) {
                if (name == (string)r.Cells["ColumnSymbol"].Value && type == (string)r.Cells["ColumnType"].Value) {
                    dataGridView.FirstDisplayedScrollingRowIndex = r.Index;
                    r.Selected = true;
                    ClassForms.formMarinePlotter.DoPendingEvents();
                    return;
                }
            }
        }

        /// <summary>
        /// Uses the first selected row with a Symbol value: its hidden ColumnObject cell holds the
        /// ClassSymbol. A row whose object is null clears the preview and the search goes on. The
        /// first row with an object loads its script into the text pane and draws the preview. When
        /// no selected row qualifies, the preview is cleared.
        /// </summary>
        private void DataGridView_SelectionChanged(object sender, EventArgs e) {
            foreach (DataGridViewRow r in dataGridView.Rows) {
                if (r.Selected && r.Cells["ColumnSymbol"].Value != null) {
                    var cs = (ClassSymbol)r.Cells["ColumnObject"].Value;
                    if (cs == null) {
                        formSymbol.Clear();
                        continue;
                    }
                    var pathname = ClassSymbols.GetPathname(cs.acronym, cs.type);
                    // A blank pathname still lets the preview below be drawn; only the script pane
                    // shows the message.
                    if (string.IsNullOrWhiteSpace(pathname)) {
                        textBox.Text = "Could not load the script\r\nPathname is undefined.";
                    } else {
                        try {
                            textBox.Text = File.ReadAllText(pathname);
                        } catch (Exception ex) {
                            MessageBox.Show(this, ex.Message, "A symbol file read error occurred");
                            ClassErrors.Write("Error2026", "FormSymbols", string.Format(".DataGridView_SelectionChanged\r\n{0}", ex));
                            textBox.Text = ex.Message + "\r\n" + ex.StackTrace;
                        }
                    }
                    formSymbol.Draw(cs);
                    return;
                }
            }
            formSymbol.Clear();
        }

        /// <summary>
        /// Rebuilds the grid from scratch in the order SYM, LIN, PAT, one row per dictionary entry,
        /// with the entry object in the hidden fifth column. For example, with 120 symbols and 30
        /// lines checked and patterns unchecked, the grid gets 150 rows and the label reads "150
        /// symbols".
        /// </summary>
        private void UpdateView() {
            dataGridView.Rows.Clear();
            if (viewSymbolsToolStripMenuItem.Checked) {
                foreach (var key in ClassSymbols.SymDictionary.Keys) {
                    var cs = ClassSymbols.SymDictionary[key];
                    dataGridView.Rows.Add(cs.id, cs.acronym, cs.type, cs.description, cs);
                }
            }
            if (viewLineToolStripMenuItem.Checked) {
                foreach (var key in ClassSymbols.LinDictionary.Keys) {
                    var cs = ClassSymbols.LinDictionary[key];
                    dataGridView.Rows.Add(cs.id, cs.acronym, cs.type, cs.description, cs);
                }
            }
            if (viewPatternsToolStripMenuItem.Checked) {
                foreach (var key in ClassSymbols.PatDictionary.Keys) {
                    var cs = ClassSymbols.PatDictionary[key];
                    dataGridView.Rows.Add(cs.id, cs.acronym, cs.type, cs.description, cs);
                }
            }

            // The label turns yellow for "No symbols" when some view is checked but the checked
            // dictionaries are empty, and for "Select view" when no view is checked.
            if (viewSymbolsToolStripMenuItem.Checked || viewPatternsToolStripMenuItem.Checked || viewLineToolStripMenuItem.Checked) {
                var count = dataGridView.Rows.Count;
                if (count == 0) {
                    textBoxViewCount.BackColor = Color.Yellow;
                    textBoxViewCount.Text = "No symbols";
                } else {
                    textBoxViewCount.Text = count.ToString() + " symbols";
                    textBoxViewCount.BackColor = SystemColors.Control;
                    // Called directly so the script pane and preview follow whichever row the grid
                    // selected after the rebuild.
                    DataGridView_SelectionChanged(null, null);
                }
            } else {
                textBoxViewCount.BackColor = Color.Yellow;
                textBoxViewCount.Text = "Select view";
            }
        }

        private void View_DropDownOpening(object sender, EventArgs e) {
        }

        /// <summary>
        /// These items do not set CheckOnClick, so each handler flips its own check before
        /// rebuilding the grid.
        /// </summary>
        private void View_Patterns(object sender, EventArgs e) {
            viewPatternsToolStripMenuItem.Checked = !viewPatternsToolStripMenuItem.Checked;
            UpdateView();
        }

        private void View_Symbols(object sender, EventArgs e) {
            viewSymbolsToolStripMenuItem.Checked = !viewSymbolsToolStripMenuItem.Checked;
            UpdateView();
        }

        private void View_Lines(object sender, EventArgs e) {
            viewLineToolStripMenuItem.Checked = !viewLineToolStripMenuItem.Checked;
            UpdateView();
        }

        private void View_Refresh(object sender, EventArgs e) {
            UpdateView();
        }

        private void Menu_OptionDropDownOpening(object sender, EventArgs e) {
            menuUpdateCharts.Enabled = changed;
        }

        /// <summary>
        /// The flag and the yellow banner are set before the load, so the charts are marked for
        /// update whether or not the new table loads.
        /// </summary>
        private void Menu_AreaSymbolized(object sender, EventArgs e) {
            changed = true;
            textBoxUpdateCharts.Visible = true;
            menuAreaSymbolized.Checked = !menuAreaSymbolized.Checked;
            if (menuAreaSymbolized.Checked) {
                if (!ClassSymbolTables.LoadAreaSymbolizedBoundaryTable()) { LoadFailed("AreaSymbolizedBoundaryTable"); }
            } else {
                if (!ClassSymbolTables.LoadAreaPlainBoundaryTable()) { LoadFailed("AreaPlainBoundaryTable"); }
            }
        }

        /// <summary>
        /// The line option has no alternative, so the click only shows a message and the item keeps
        /// its designed checked state.
        /// </summary>
        private void Menu_LineSymbolized(object sender, EventArgs e) {
            MessageBox.Show(this, "The default symbolized line drawing style is the only style available for lines.",
                "Could not change the line drawing style");
        }

        private void Menu_PointSymbolized(object sender, EventArgs e) {
            changed = true;
            textBoxUpdateCharts.Visible = true;
            menuPointSymbolized.Checked = !menuPointSymbolized.Checked;
            if (menuPointSymbolized.Checked) {
                if (!ClassSymbolTables.LoadPointSymbolizedTable()) { LoadFailed("PointSymbolizedTable"); }
            } else {
                if (!ClassSymbolTables.LoadPointPaperChartTable()) { LoadFailed("PointPaperChartTable"); }
            }
        }

        private void LoadFailed(string tableName) {
            MessageBox.Show(this, string.Format("Table: {0}\r\n\r\nPlease select a different table.", tableName),
                "Could not load the selected table");
        }

        /// <summary>
        /// Reached from both the Update charts menu item and a click on the yellow banner.
        /// </summary>
        private void Menu_UpdateCharts(object sender, EventArgs e) {
            textBoxUpdateCharts.Visible = false;
            formMarinePlotter.UpdateItems();
            changed = false;
        }

        /// <summary>
        /// Remembers the first selected row index (0 if none), reloads all dictionaries, rebuilds
        /// the grid and reselects the same index. If the reloaded grid has fewer rows than that
        /// index, no row is selected and the scroll assignment throws into the catch, which only
        /// logs.
        /// </summary>
        private void Menu_ReloadAll(object sender, EventArgs e) {
            int row = 0;
            foreach (DataGridViewRow r in dataGridView.Rows) {
                if (r.Selected) {
                    row = r.Index;
                    break;
                }
            }
            try {
                ClassSymbols.Load();
                UpdateView();
                // Mono's grid keeps its first row selected when another is selected.
                dataGridView.ClearSelection();
                foreach (DataGridViewRow r in dataGridView.Rows) {
                    if (r.Index == row) {
                        r.Selected = true;
                        break;
                    }
                }
                dataGridView.FirstDisplayedScrollingRowIndex = row;
            } catch (Exception ex) {
                ClassErrors.Write("Error2027", "FormSymbols", string.Format(".Menu_ReloadAll ... {0}", ex));
            }
        }

        /// <summary>
        /// Acts on the first selected row only. Refresh and the pending-events call come first so
        /// the form is repainted before the editor opens. An empty pathname passes the null check
        /// and is reported as file not found.
        /// </summary>
        private void Menu_Edit(object sender, EventArgs e) {
            Refresh();
            ClassForms.formMarinePlotter.DoPendingEvents();
            foreach (DataGridViewRow r in dataGridView.Rows) {
                if (!r.Selected) { continue; }
                var name = (string)r.Cells["ColumnSymbol"].Value;
                var type = (string)r.Cells["ColumnType"].Value;
                var pathname = ClassSymbols.GetPathname(name, type);
                if (pathname == null) {
                    MessageBox.Show(this, string.Format("Symbol {0} {1} pathname not found", name, type), "Could not edit the symbol");
                    return;
                }
                if (!File.Exists(pathname)) {
                    MessageBox.Show(this, string.Format("Symbol {0} {1} file not found", name, type), "Could not edit the symbol");
                    return;
                }
                ClassForms.formSymbolEditor.Show();
                ClassForms.formSymbolEditor.Activate();
                ClassForms.formSymbolEditor.LoadSymbol(pathname);
                ClassForms.formMarinePlotter.DoPendingEvents();
                break;
            }
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent) {
            ClassHelp.ShowHelp(this, "");
        }

        /// <summary>
        /// Reload drops any unsaved values before they are applied. Size is passed by reference
        /// because the location validation may change it, so it is assigned to the form after that
        /// call.
        /// </summary>
        private void LoadFormSettings() {
            formSettings.Reload();
            var size = formSettings.FormSize;
            Location = ClassForms.GetValidFormLocation(formSettings.FormLocation, ref size, true);
            Size = size;
            menuAreaSymbolized.Checked = formSettings.BAreaSymbolizedBoundary;
            menuPointSymbolized.Checked = formSettings.BPointSymbolized;
            splitContainer.SplitterDistance = formSettings.SplitterDistance;
            viewPatternsToolStripMenuItem.Checked = formSettings.BPAT;
            viewSymbolsToolStripMenuItem.Checked = formSettings.BSYM;
            viewLineToolStripMenuItem.Checked = formSettings.BLIN;
        }

        /// <summary>
        /// A client instance returns before touching anything. Setting WindowState to Normal first
        /// means the Location and Size stored below are the normal window bounds.
        /// </summary>
        private void SaveFormSettings() {
            if (ClassForms.formMarinePlotter.ThisIsClient()) { return; }
            WindowState = FormWindowState.Normal;
            formSettings.BAreaSymbolizedBoundary = menuAreaSymbolized.Checked;
            formSettings.BPointSymbolized = menuPointSymbolized.Checked;
            formSettings.SplitterDistance = splitContainer.SplitterDistance;
            formSettings.BPAT = viewPatternsToolStripMenuItem.Checked;
            formSettings.BSYM = viewSymbolsToolStripMenuItem.Checked;
            formSettings.BLIN = viewLineToolStripMenuItem.Checked;
            formSettings.FormLocation = Location;
            formSettings.FormSize = Size;
            formSettings.Save();
        }

        /// <summary>
        /// Places the preview 12 pixels inside the right edge of the client area and 62 below the
        /// form's top. For example, a Location of (100,50), a client width of 510 and a preview
        /// width of 200 give (398,112). The first row is then selected and shown.
        /// </summary>
        private void Form_Load(object sender, EventArgs e) {
            UpdateView();
            Point point = new Point();
            point.X = Location.X + ClientRectangle.Width - formSymbol.Width - 12;
            point.Y = Location.Y + 62;
            formSymbol.Location = point;
            if (dataGridView.Rows.Count > 0) { dataGridView.Rows[0].Selected = true; }
            DataGridView_SelectionChanged(null, null);
        }

        /// <summary>
        /// Goes through Form_Closing, so a normal click only hides the form.
        /// </summary>
        private void Form_Close(object sender, EventArgs e) {
            Close();
        }

        /// <summary>
        /// A close by the user is cancelled and the window is only hidden, so the same instance and its
        /// companion preview form survive to be shown again. A real close happens through
        /// FormFinalClose, which saves settings first, or when the owner or application shuts down.
        /// </summary>
        private void Form_Closing(object sender, FormClosingEventArgs e) {
            // Help is closed and the preview hidden on every close attempt, including the ones
            // that are then cancelled.
            ClassHelp.Close(this, "");
            formSymbol.Hide();
            // Closes for other reasons, such as application exit or the owner closing, are allowed
            // to proceed.
            if (finalClose || e.CloseReason != CloseReason.UserClosing) { return; }
            e.Cancel = true;
            Hide();
            if (Owner != null) {
                Owner.Activate();
            } else {
                Console.WriteLine(Name + ".Form_Closing: Owner == null, cannot activate!");
            }
        }

        /// <summary>
        /// The preview is shown each time this form becomes visible; hiding it is left to
        /// Form_Closing.
        /// </summary>
        private void Form_VisibleChanged(object sender, EventArgs e) {
            if (!Visible) { return; }
            formSymbol.Activate();
            formSymbol.Show();
        }

        /// <summary>
        /// Settings are saved while the controls still hold their state, and finalClose is set
        /// before Close so that Form_Closing does not cancel it.
        /// </summary>
        public void FormFinalClose() {
            SaveFormSettings();
            finalClose = true;
            Close();
        }

        /// <summary>
        /// Disposes the designer container that owns the tooltip and the context menu.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) { components.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form: a menu strip holding the chart options, the view items, the count label
        /// and the update banner, with the grid above the script pane in a horizontal split. The
        /// hidden ColumnObject column carries each row's ClassSymbol, and the banner starts hidden.
        /// </summary>
        private void InitializeComponent() {
            this.Padding = new Padding(2);
            components = new System.ComponentModel.Container();
            buttonClose = new Button();
            toolTip = new ToolTip(components);
            helpViewerProcess = new Process();
            dataGridView = new DataGridView();
            ColumnID = new DataGridViewTextBoxColumn();
            ColumnSymbol = new DataGridViewTextBoxColumn();
            ColumnType = new DataGridViewTextBoxColumn();
            ColumnDescription = new DataGridViewTextBoxColumn();
            ColumnObject = new DataGridViewTextBoxColumn();
            contextMenuStrip = new ContextMenuStrip(components);
            reloadAllToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem2 = new ToolStripSeparator();
            editToolStripMenuItem = new ToolStripMenuItem();
            menuStrip = new MenuStrip();
            menuRefreshCharts = new ToolStripMenuItem();
            menuAreaSymbolized = new ToolStripMenuItem();
            menuLineSymbolized = new ToolStripMenuItem();
            menuPointSymbolized = new ToolStripMenuItem();
            toolStripMenuItem5 = new ToolStripSeparator();
            menuUpdateCharts = new ToolStripMenuItem();
            viewToolStripMenuItem = new ToolStripMenuItem();
            viewSymbolsToolStripMenuItem = new ToolStripMenuItem();
            viewPatternsToolStripMenuItem = new ToolStripMenuItem();
            viewLineToolStripMenuItem = new ToolStripMenuItem();
            toolStripMenuItem3 = new ToolStripSeparator();
            refreshToolStripMenuItem = new ToolStripMenuItem();
            textBoxViewCount = new ToolStripTextBox();
            textBoxUpdateCharts = new ToolStripTextBox();
            splitContainer = new SplitContainer();
            textBox = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).BeginInit();
            contextMenuStrip.SuspendLayout();
            menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.Location = new Point(459, 1);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(51, 22);
            buttonClose.TabIndex = 0;
            buttonClose.Text = "Close";
            toolTip.SetToolTip(buttonClose, "Close the form");
            buttonClose.UseVisualStyleBackColor = true;
            buttonClose.Click += new EventHandler(Form_Close);
            // 
            // helpViewerProcess
            // 
            helpViewerProcess.StartInfo.Domain = "";
            helpViewerProcess.StartInfo.LoadUserProfile = false;
            helpViewerProcess.StartInfo.Password = null;
            helpViewerProcess.StartInfo.StandardErrorEncoding = null;
            helpViewerProcess.StartInfo.StandardOutputEncoding = null;
            helpViewerProcess.StartInfo.UserName = "";
            helpViewerProcess.SynchronizingObject = this;
            // 
            // dataGridView
            // 
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { ColumnID, ColumnSymbol, ColumnType, ColumnDescription, ColumnObject });
            dataGridView.ContextMenuStrip = contextMenuStrip;
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.Location = new Point(0, 0);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.ReadOnly = true;
            dataGridView.RowHeadersVisible = false;
            dataGridView.RowHeadersWidth = 10;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(510, 300);
            dataGridView.TabIndex = 0;
            dataGridView.SelectionChanged += new EventHandler(DataGridView_SelectionChanged);
            // 
            // ColumnID
            // 
            ColumnID.FillWeight = 40F;
            ColumnID.HeaderText = "ID#";
            ColumnID.MinimumWidth = 40;
            ColumnID.Name = "ColumnID";
            ColumnID.ReadOnly = true;
            ColumnID.Resizable = DataGridViewTriState.True;
            ColumnID.ToolTipText = "Symbol identification number";
            ColumnID.Width = 50;
            // 
            // ColumnSymbol
            // 
            ColumnSymbol.FillWeight = 80F;
            ColumnSymbol.HeaderText = "Symbol";
            ColumnSymbol.MinimumWidth = 80;
            ColumnSymbol.Name = "ColumnSymbol";
            ColumnSymbol.ReadOnly = true;
            ColumnSymbol.Resizable = DataGridViewTriState.True;
            ColumnSymbol.ToolTipText = "Symbol name";
            ColumnSymbol.Width = 80;
            // 
            // ColumnType
            // 
            ColumnType.FillWeight = 35F;
            ColumnType.HeaderText = "Type";
            ColumnType.MinimumWidth = 35;
            ColumnType.Name = "ColumnType";
            ColumnType.ReadOnly = true;
            ColumnType.Resizable = DataGridViewTriState.True;
            ColumnType.ToolTipText = "SYM:symbol, LIN:line, PAT:pattern";
            ColumnType.Width = 56;
            // 
            // ColumnDescription
            // 
            ColumnDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            ColumnDescription.HeaderText = "Description";
            ColumnDescription.MinimumWidth = 512;
            ColumnDescription.Name = "ColumnDescription";
            ColumnDescription.ReadOnly = true;
            ColumnDescription.ToolTipText = "Symbol description";
            // 
            // ColumnObject
            // 
            ColumnObject.FillWeight = 10F;
            ColumnObject.HeaderText = "Object";
            ColumnObject.MinimumWidth = 10;
            ColumnObject.Name = "ColumnObject";
            ColumnObject.ReadOnly = true;
            ColumnObject.Resizable = DataGridViewTriState.True;
            ColumnObject.Visible = false;
            ColumnObject.Width = 63;
            // 
            // contextMenuStrip
            // 
            contextMenuStrip.Items.AddRange(new ToolStripItem[] { reloadAllToolStripMenuItem, toolStripMenuItem2, editToolStripMenuItem });
            contextMenuStrip.Name = "contextMenuStrip";
            contextMenuStrip.Size = new Size(126, 54);
            // 
            // reloadAllToolStripMenuItem
            // 
            reloadAllToolStripMenuItem.Name = "reloadAllToolStripMenuItem";
            reloadAllToolStripMenuItem.Size = new Size(125, 22);
            reloadAllToolStripMenuItem.Text = "Reload &all";
            reloadAllToolStripMenuItem.ToolTipText = "Reload and rebuild \r\ndrawing information \r\nfor all symbols \r\n\r\nNote: This command is reserved \r\nfor program development and \r\nwill be removed in the future.\r\n";
            reloadAllToolStripMenuItem.Click += new EventHandler(Menu_ReloadAll);
            // 
            // toolStripMenuItem2
            // 
            toolStripMenuItem2.Name = "toolStripMenuItem2";
            toolStripMenuItem2.Size = new Size(122, 6);
            // 
            // editToolStripMenuItem
            // 
            editToolStripMenuItem.Name = "editToolStripMenuItem";
            editToolStripMenuItem.Size = new Size(125, 22);
            editToolStripMenuItem.Text = "&Edit...";
            editToolStripMenuItem.ToolTipText = "Edit the selected symbol \r\n\r\nNote: This command is reserved \r\nfor program development and \r\nwill be removed in the future.\r\n";
            editToolStripMenuItem.Click += new EventHandler(Menu_Edit);
            // 
            // menuStrip
            // 
            menuStrip.Items.AddRange(new ToolStripItem[] { menuRefreshCharts, viewToolStripMenuItem, textBoxViewCount, textBoxUpdateCharts });
            menuStrip.Location = new Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.Padding = new Padding(0);
            menuStrip.Size = new Size(510, 24);
            menuStrip.TabIndex = 1;
            menuStrip.Text = "menuStrip";
            // 
            // menuRefreshCharts
            // 
            menuRefreshCharts.DropDownItems.AddRange(new ToolStripItem[] { menuAreaSymbolized, menuLineSymbolized, menuPointSymbolized, toolStripMenuItem5, menuUpdateCharts });
            menuRefreshCharts.Name = "menuRefreshCharts";
            menuRefreshCharts.Size = new Size(91, 24);
            menuRefreshCharts.Text = "&Chart options";
            menuRefreshCharts.DropDownOpening += new EventHandler(Menu_OptionDropDownOpening);
            // 
            // menuAreaSymbolized
            // 
            menuAreaSymbolized.Checked = true;
            menuAreaSymbolized.CheckState = CheckState.Checked;
            menuAreaSymbolized.Name = "menuAreaSymbolized";
            menuAreaSymbolized.Size = new Size(170, 22);
            menuAreaSymbolized.Text = "&Areas symbolized";
            menuAreaSymbolized.ToolTipText = "Symbolized or Plain";
            menuAreaSymbolized.Click += new EventHandler(Menu_AreaSymbolized);
            // 
            // menuLineSymbolized
            // 
            menuLineSymbolized.Checked = true;
            menuLineSymbolized.CheckState = CheckState.Checked;
            menuLineSymbolized.Name = "menuLineSymbolized";
            menuLineSymbolized.Size = new Size(170, 22);
            menuLineSymbolized.Text = "&Lines symbolized";
            menuLineSymbolized.ToolTipText = "Symbolized or Plain";
            menuLineSymbolized.Click += new EventHandler(Menu_LineSymbolized);
            // 
            // menuPointSymbolized
            // 
            menuPointSymbolized.Checked = true;
            menuPointSymbolized.CheckState = CheckState.Checked;
            menuPointSymbolized.Name = "menuPointSymbolized";
            menuPointSymbolized.Size = new Size(170, 22);
            menuPointSymbolized.Text = "&Points symbolized";
            menuPointSymbolized.ToolTipText = "Symbolized or Plain";
            menuPointSymbolized.Click += new EventHandler(Menu_PointSymbolized);
            // 
            // toolStripMenuItem5
            // 
            toolStripMenuItem5.Name = "toolStripMenuItem5";
            toolStripMenuItem5.Size = new Size(167, 6);
            // 
            // menuUpdateCharts
            // 
            menuUpdateCharts.Name = "menuUpdateCharts";
            menuUpdateCharts.Size = new Size(170, 22);
            menuUpdateCharts.Text = "&Update charts";
            menuUpdateCharts.ToolTipText = "Update the charts";
            menuUpdateCharts.Click += new EventHandler(Menu_UpdateCharts);
            // 
            // viewToolStripMenuItem
            // 
            viewToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] { viewSymbolsToolStripMenuItem, viewPatternsToolStripMenuItem, viewLineToolStripMenuItem, toolStripMenuItem3, refreshToolStripMenuItem });
            viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            viewToolStripMenuItem.Size = new Size(44, 24);
            viewToolStripMenuItem.Text = "&View";
            viewToolStripMenuItem.ToolTipText = "Preview available symbols";
            viewToolStripMenuItem.DropDownOpening += new EventHandler(View_DropDownOpening);
            // 
            // viewSymbolsToolStripMenuItem
            // 
            viewSymbolsToolStripMenuItem.Name = "viewSymbolsToolStripMenuItem";
            viewSymbolsToolStripMenuItem.Size = new Size(119, 22);
            viewSymbolsToolStripMenuItem.Text = "&Symbols";
            viewSymbolsToolStripMenuItem.ToolTipText = "View type SYM (symbols)";
            viewSymbolsToolStripMenuItem.Click += new EventHandler(View_Symbols);
            // 
            // viewPatternsToolStripMenuItem
            // 
            viewPatternsToolStripMenuItem.Name = "viewPatternsToolStripMenuItem";
            viewPatternsToolStripMenuItem.Size = new Size(119, 22);
            viewPatternsToolStripMenuItem.Text = "&Patterns";
            viewPatternsToolStripMenuItem.ToolTipText = "View type PAT (patterns)";
            viewPatternsToolStripMenuItem.Click += new EventHandler(View_Patterns);
            // 
            // viewLineToolStripMenuItem
            // 
            viewLineToolStripMenuItem.Name = "viewLineToolStripMenuItem";
            viewLineToolStripMenuItem.Size = new Size(119, 22);
            viewLineToolStripMenuItem.Text = "&Lines";
            viewLineToolStripMenuItem.ToolTipText = "View type LIN (lines)";
            viewLineToolStripMenuItem.Click += new EventHandler(View_Lines);
            // 
            // toolStripMenuItem3
            // 
            toolStripMenuItem3.Name = "toolStripMenuItem3";
            toolStripMenuItem3.Size = new Size(116, 6);
            // 
            // refreshToolStripMenuItem
            // 
            refreshToolStripMenuItem.Name = "refreshToolStripMenuItem";
            refreshToolStripMenuItem.Size = new Size(119, 22);
            refreshToolStripMenuItem.Text = "&Refresh";
            refreshToolStripMenuItem.ToolTipText = "Refresh";
            refreshToolStripMenuItem.Click += new EventHandler(View_Refresh);
            // 
            // textBoxViewCount
            // 
            textBoxViewCount.BackColor = SystemColors.Control;
            textBoxViewCount.BorderStyle = BorderStyle.None;
            textBoxViewCount.Name = "textBoxViewCount";
            textBoxViewCount.ReadOnly = true;
            textBoxViewCount.Size = new Size(100, 24);
            // 
            // textBoxUpdateCharts
            // 
            textBoxUpdateCharts.BackColor = Color.Yellow;
            textBoxUpdateCharts.BorderStyle = BorderStyle.None;
            textBoxUpdateCharts.Name = "textBoxUpdateCharts";
            textBoxUpdateCharts.ReadOnly = true;
            textBoxUpdateCharts.Size = new Size(100, 24);
            textBoxUpdateCharts.Text = "* Update Charts *";
            textBoxUpdateCharts.TextBoxTextAlign = HorizontalAlignment.Center;
            textBoxUpdateCharts.ToolTipText = "Click to update charts \r\nafter changing the \r\nchart options.";
            textBoxUpdateCharts.Visible = false;
            textBoxUpdateCharts.Click += new EventHandler(Menu_UpdateCharts);
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new Point(0, 24);
            splitContainer.Name = "splitContainer";
            splitContainer.Orientation = Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(dataGridView);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(textBox);
            splitContainer.Size = new Size(510, 400);
            splitContainer.SplitterDistance = 300;
            splitContainer.TabIndex = 2;
            // 
            // textBox
            // 
            textBox.Dock = DockStyle.Fill;
            textBox.Location = new Point(0, 0);
            textBox.Multiline = true;
            textBox.Name = "textBox";
            textBox.ReadOnly = true;
            textBox.Size = new Size(510, 96);
            textBox.TabIndex = 0;
            // 
            // FormSymbols
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonClose;
            ClientSize = new Size(510, 424);
            Controls.Add(splitContainer);
            Controls.Add(buttonClose);
            Controls.Add(menuStrip);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MainMenuStrip = menuStrip;
            MaximizeBox = false;
            MinimizeBox = false;
            MinimumSize = new Size(300, 250);
            Name = "FormSymbols";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            StartPosition = FormStartPosition.Manual;
            Text = " Symbol Selector and Viewer";
            FormClosing += new FormClosingEventHandler(Form_Closing);
            Load += new EventHandler(Form_Load);
            VisibleChanged += new EventHandler(Form_VisibleChanged);
            HelpRequested += new HelpEventHandler(Help_Requested);
            ((System.ComponentModel.ISupportInitialize)(dataGridView)).EndInit();
            contextMenuStrip.ResumeLayout(false);
            menuStrip.ResumeLayout(false);
            menuStrip.PerformLayout();
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            splitContainer.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// User-scoped values read and written through the ClassSettings indexer. The three view
        /// checks and both symbolized options default to true.
        /// </summary>
        protected sealed class Settings : ClassSettings {
            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BSYM {
                get {
                    return ((bool)(this["BSYM"]));
                }
                set {
                    this["BSYM"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BPAT {
                get {
                    return ((bool)(this["BPAT"]));
                }
                set {
                    this["BPAT"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BLIN {
                get {
                    return ((bool)(this["BLIN"]));
                }
                set {
                    this["BLIN"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BAreaSymbolizedBoundary {
                get {
                    return ((bool)(this["BAreaSymbolizedBoundary"]));
                }
                set {
                    this["BAreaSymbolizedBoundary"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("True")]
            public bool BPointSymbolized {
                get {
                    return ((bool)(this["BPointSymbolized"]));
                }
                set {
                    this["BPointSymbolized"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("300")]
            public int SplitterDistance {
                get {
                    return ((int)(this["SplitterDistance"]));
                }
                set {
                    this["SplitterDistance"] = value;
                }
            }

            /// <summary>
            /// Defaults to -1,-1 and is always passed through ClassForms.GetValidFormLocation
            /// before it is applied, together with the stored size.
            /// </summary>
            [UserScopedSetting()]
            [DefaultSettingValue("-1, -1")]
            public Point FormLocation {
                get {
                    return ((Point)(this["FormLocation"]));
                }
                set {
                    this["FormLocation"] = value;
                }
            }

            [UserScopedSetting()]
            [DefaultSettingValue("300,250")]
            public Size FormSize {
                get {
                    return ((Size)(this["FormSize"]));
                }
                set {
                    this["FormSize"] = value;
                }
            }
        }

        /// <summary>
        /// Has the same signature as SelectSymbol so the method can queue itself with BeginInvoke.
        /// </summary>
        private delegate void SelectSymbolDelegate(string name, string type, string kind);
    }
}

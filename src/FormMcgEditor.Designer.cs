namespace MarinePlotter
{
  partial class FormMcgEditor
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMcgEditor));
      this.buttonClose = new System.Windows.Forms.Button();
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.dateCreated = new System.Windows.Forms.Label();
      this.dateRevised = new System.Windows.Forms.Label();
      this.textBoxVersion = new System.Windows.Forms.TextBox();
      this.numericEdition = new System.Windows.Forms.NumericUpDown();
      this.textBoxN = new System.Windows.Forms.TextBox();
      this.textBoxW = new System.Windows.Forms.TextBox();
      this.textBoxE = new System.Windows.Forms.TextBox();
      this.textBoxS = new System.Windows.Forms.TextBox();
      this.textBoxTitle = new System.Windows.Forms.TextBox();
      this.textBoxDescription = new System.Windows.Forms.TextBox();
      this.textBoxLocation = new System.Windows.Forms.TextBox();
      this.comboBoxCountry = new System.Windows.Forms.ComboBox();
      this.buttonBoundary = new System.Windows.Forms.RadioButton();
      this.groupBoxFeatures = new System.Windows.Forms.GroupBox();
      this.labelCoverageError = new System.Windows.Forms.Label();
      this.labelCoverage = new System.Windows.Forms.Label();
      this.buttonCoverage = new System.Windows.Forms.RadioButton();
      this.labelNodes = new System.Windows.Forms.Label();
      this.buttonNodes = new System.Windows.Forms.RadioButton();
      this.labelChains = new System.Windows.Forms.Label();
      this.buttonChains = new System.Windows.Forms.RadioButton();
      this.buttonAdministration = new System.Windows.Forms.RadioButton();
      this.labelAreas = new System.Windows.Forms.Label();
      this.labelLines = new System.Windows.Forms.Label();
      this.labelPoints = new System.Windows.Forms.Label();
      this.labelSoundings = new System.Windows.Forms.Label();
      this.labelBoundary = new System.Windows.Forms.Label();
      this.buttonClean = new System.Windows.Forms.Button();
      this.buttonNone = new System.Windows.Forms.RadioButton();
      this.buttonAreas = new System.Windows.Forms.RadioButton();
      this.buttonLines = new System.Windows.Forms.RadioButton();
      this.buttonPoints = new System.Windows.Forms.RadioButton();
      this.buttonSoundings = new System.Windows.Forms.RadioButton();
      this.buttonMarkBadNodes = new System.Windows.Forms.Button();
      this.textBoxMinimumScale = new System.Windows.Forms.TextBox();
      this.buttonMinimumScaleSet = new System.Windows.Forms.Button();
      this.buttonAlign = new System.Windows.Forms.Button();
      this.labelFileName = new System.Windows.Forms.Label();
      this.helpViewerProcess = new System.Diagnostics.Process();
      this.labelCreated = new System.Windows.Forms.Label();
      this.labelRevised = new System.Windows.Forms.Label();
      this.labelVersion = new System.Windows.Forms.Label();
      this.labelEdition = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.labelDescription = new System.Windows.Forms.Label();
      this.labelCountry = new System.Windows.Forms.Label();
      this.labelLocation = new System.Windows.Forms.Label();
      this.toolStrip = new ToolStripEx();
      this.menuFile = new System.Windows.Forms.ToolStripDropDownButton();
      this.fileNew = new System.Windows.Forms.ToolStripMenuItem();
      this.fileOpen = new System.Windows.Forms.ToolStripMenuItem();
      this.fileClose = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.fileSave = new System.Windows.Forms.ToolStripMenuItem();
      this.fileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
      this.fileSaveVersion = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.fileDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
      this.fileXmlNotePad = new System.Windows.Forms.ToolStripMenuItem();
      this.fileNotePad = new System.Windows.Forms.ToolStripMenuItem();
      this.fileBrowse = new System.Windows.Forms.ToolStripMenuItem();
      this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
      this.progressBar = new System.Windows.Forms.ProgressBar();
      this.label3 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.groupCoverage = new System.Windows.Forms.GroupBox();
      this.labelMinimumScale = new System.Windows.Forms.Label();
      this.timerFileWatch = new System.Windows.Forms.Timer(this.components);
      this.openXmlNotePadFileDialog = new System.Windows.Forms.OpenFileDialog();
      this.labelPleaseWait = new System.Windows.Forms.Label();
      this.comboBoxMCG = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.numericEdition)).BeginInit();
      this.groupBoxFeatures.SuspendLayout();
      this.toolStrip.SuspendLayout();
      this.groupCoverage.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonClose
      // 
      this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buttonClose.Location = new System.Drawing.Point(356, 32);
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Size = new System.Drawing.Size(55, 23);
      this.buttonClose.TabIndex = 0;
      this.buttonClose.Text = "Close";
      this.toolTip.SetToolTip(this.buttonClose, "Close the form \r\nbut not the file.");
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.Form_Close);
      // 
      // dateCreated
      // 
      this.dateCreated.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dateCreated.Location = new System.Drawing.Point(62, 33);
      this.dateCreated.Name = "dateCreated";
      this.dateCreated.Size = new System.Drawing.Size(200, 20);
      this.dateCreated.TabIndex = 3;
      this.dateCreated.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.toolTip.SetToolTip(this.dateCreated, "The date and time you \r\ncreated the new edition.");
      // 
      // dateRevised
      // 
      this.dateRevised.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.dateRevised.Location = new System.Drawing.Point(62, 59);
      this.dateRevised.Name = "dateRevised";
      this.dateRevised.Size = new System.Drawing.Size(200, 20);
      this.dateRevised.TabIndex = 5;
      this.dateRevised.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.toolTip.SetToolTip(this.dateRevised, "The date and time you \r\nsaved modified the\r\ncurrent revisions.");
      // 
      // textBoxVersion
      // 
      this.textBoxVersion.Location = new System.Drawing.Point(62, 82);
      this.textBoxVersion.Name = "textBoxVersion";
      this.textBoxVersion.ReadOnly = true;
      this.textBoxVersion.Size = new System.Drawing.Size(76, 20);
      this.textBoxVersion.TabIndex = 7;
      this.toolTip.SetToolTip(this.textBoxVersion, "The file version number.\r\n\r\nFirst release\r\n1.0 - first edition\r\n1.1 - first update\r\n1.30 - thirtieth change\r\n\r\nMajor release\r\n2.0 - 2nd edition\r\n2.1 - first update");
      // 
      // numericEdition
      // 
      this.numericEdition.Enabled = false;
      this.numericEdition.Location = new System.Drawing.Point(200, 82);
      this.numericEdition.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
      this.numericEdition.Name = "numericEdition";
      this.numericEdition.Size = new System.Drawing.Size(62, 20);
      this.numericEdition.TabIndex = 9;
      this.toolTip.SetToolTip(this.numericEdition, "The edition number represents a \r\nmajor release with all acceptable \r\nprior updates included.");
      this.numericEdition.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.numericEdition.ValueChanged += new System.EventHandler(this.Changed_Edition);
      // 
      // textBoxN
      // 
      this.textBoxN.Location = new System.Drawing.Point(60, 19);
      this.textBoxN.Name = "textBoxN";
      this.textBoxN.Size = new System.Drawing.Size(68, 20);
      this.textBoxN.TabIndex = 1;
      this.toolTip.SetToolTip(this.textBoxN, "North latitude \r\nNorth > South");
      this.textBoxN.TextChanged += new System.EventHandler(this.Changed_Coverage);
      // 
      // textBoxW
      // 
      this.textBoxW.Location = new System.Drawing.Point(60, 45);
      this.textBoxW.Name = "textBoxW";
      this.textBoxW.Size = new System.Drawing.Size(68, 20);
      this.textBoxW.TabIndex = 3;
      this.toolTip.SetToolTip(this.textBoxW, "West longitude \r\nWest < East");
      this.textBoxW.TextChanged += new System.EventHandler(this.Changed_Coverage);
      // 
      // textBoxE
      // 
      this.textBoxE.Location = new System.Drawing.Point(174, 45);
      this.textBoxE.Name = "textBoxE";
      this.textBoxE.Size = new System.Drawing.Size(68, 20);
      this.textBoxE.TabIndex = 7;
      this.toolTip.SetToolTip(this.textBoxE, "East longitude \r\nEast > West");
      this.textBoxE.TextChanged += new System.EventHandler(this.Changed_Coverage);
      // 
      // textBoxS
      // 
      this.textBoxS.Location = new System.Drawing.Point(174, 19);
      this.textBoxS.Name = "textBoxS";
      this.textBoxS.Size = new System.Drawing.Size(68, 20);
      this.textBoxS.TabIndex = 5;
      this.toolTip.SetToolTip(this.textBoxS, "South latitude \r\nSouth < North");
      this.textBoxS.TextChanged += new System.EventHandler(this.Changed_Coverage);
      // 
      // textBoxTitle
      // 
      this.textBoxTitle.Enabled = false;
      this.textBoxTitle.Location = new System.Drawing.Point(62, 108);
      this.textBoxTitle.Name = "textBoxTitle";
      this.textBoxTitle.Size = new System.Drawing.Size(200, 20);
      this.textBoxTitle.TabIndex = 11;
      this.toolTip.SetToolTip(this.textBoxTitle, "A brief descriptive title");
      this.textBoxTitle.TextChanged += new System.EventHandler(this.Changed_Title);
      // 
      // textBoxDescription
      // 
      this.textBoxDescription.Enabled = false;
      this.textBoxDescription.Location = new System.Drawing.Point(62, 134);
      this.textBoxDescription.Name = "textBoxDescription";
      this.textBoxDescription.Size = new System.Drawing.Size(200, 20);
      this.textBoxDescription.TabIndex = 13;
      this.toolTip.SetToolTip(this.textBoxDescription, "A detailed description");
      this.textBoxDescription.TextChanged += new System.EventHandler(this.Changed_Description);
      // 
      // textBoxLocation
      // 
      this.textBoxLocation.Enabled = false;
      this.textBoxLocation.Location = new System.Drawing.Point(62, 160);
      this.textBoxLocation.Name = "textBoxLocation";
      this.textBoxLocation.Size = new System.Drawing.Size(200, 20);
      this.textBoxLocation.TabIndex = 15;
      this.toolTip.SetToolTip(this.textBoxLocation, "Location name");
      this.textBoxLocation.TextChanged += new System.EventHandler(this.Changed_Location);
      // 
      // comboBoxCountry
      // 
      this.comboBoxCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxCountry.Enabled = false;
      this.comboBoxCountry.Items.AddRange(new object[] {
            "AD Andorraf",
            "AE United Arab Emirates",
            "AF Afghanistan",
            "AG Antigua and Barbuda",
            "AL Albania",
            "AM Armenia",
            "AO Angola",
            "AR Argentina",
            "AT Austria",
            "AU Australia",
            "AZ Azerbaijan",
            "BA Bosnia and Herzegovina",
            "BB Barbados",
            "BD Bangladesh",
            "BE Belgium",
            "BF Burkina Faso",
            "BG Bulgaria",
            "BH Bahrain",
            "BI Burundi",
            "BJ Benin",
            "BN Brunei",
            "BO Bolivia",
            "BR Brazil",
            "BS Bahamas",
            "BT Bhutan",
            "BW Botswana",
            "BY Belarus",
            "BZ Belize",
            "CA Canada",
            "CF Central African Republic",
            "CG Congo",
            "CH Switzerland",
            "CI Cote d'Ivoire",
            "CL Chile",
            "CM Cameroon",
            "CN China",
            "CO Colombia",
            "CR Costa Rica",
            "CU Cuba",
            "CV Cape Verde",
            "CY Cyprus",
            "DE Germany",
            "DJ Djibouti",
            "DK Denmark",
            "DM Dominica",
            "DO Dominican Republic",
            "DZ Algeria",
            "EC Ecuador",
            "EE Estonia",
            "EG Egypt",
            "ER Eritrea",
            "ES Spain",
            "ET Ethiopia",
            "EZ Czech",
            "FI Finland",
            "FJ Fiji Islands",
            "FM Micronesia, Federated States of",
            "FR France",
            "GA Gabon",
            "GB United Kingdom",
            "GD Grenada",
            "GE Georgia",
            "GH Ghana",
            "GM Gambia, The",
            "GN Guinea",
            "GQ Equatorial Guinea",
            "GR Greece",
            "GT Guatemala",
            "GW Guinea-Bissau",
            "GY Guyana",
            "HN Honduras",
            "HR Croatia",
            "HT Haiti",
            "HU Hungary",
            "ID Indonesia",
            "IE Ireland",
            "IL Israel",
            "IN India",
            "IQ Iraq",
            "IR Iran",
            "IS Iceland",
            "IT Italy",
            "JM Jamaica",
            "JO Jordan",
            "JP Japan",
            "KE Kenya",
            "KG Kyrgyzstan",
            "KH Cambodia",
            "KI Kiribati",
            "KM Comoros",
            "KN St. Kitts and Nevis",
            "KP Korea, Democratic People's Republic of",
            "KP North Korea",
            "KR Korea",
            "KW Kuwait",
            "KZ Kazakhstan",
            "LA Laos",
            "LB Lebanon",
            "LC St. Lucia",
            "LI Liechtenstein",
            "LK Sri Lanka",
            "LR Liberia",
            "LS Lesotho",
            "LT Lithuania",
            "LU Luxembourg",
            "LV Latvia",
            "LY Libya",
            "MA Morocco",
            "MC Monaco",
            "MD Moldova",
            "MG Madagascar",
            "MH Marshall Islands",
            "MK Former Yugoslav Republic of Macedonia",
            "ML Mali",
            "MM Myanmar",
            "MN Mongolia",
            "MR Mauritania",
            "MT Malta",
            "MU Mauritius",
            "MV Maldives",
            "MW Malawi",
            "MX Mexico",
            "MY Malaysia",
            "MZ Mozambique",
            "NA Namibia",
            "NE Niger",
            "NG Nigeria",
            "NI Nicaragua",
            "NL Netherlands, The",
            "NO Norway",
            "NP Nepal",
            "NR Nauru",
            "NZ New Zealand",
            "OM Oman",
            "PA Panama",
            "PE Peru",
            "PG Papua New Guinea",
            "PH Phillippines",
            "PK Pakistan",
            "PL Poland",
            "PT Portugal",
            "PW Palau",
            "PY Paraguay",
            "QA Qatar Republic",
            "RO Romania",
            "RU Russia",
            "RW Rwanda",
            "SA Saudi Arabia",
            "SB Solomon Islands",
            "SC Seychelles",
            "SD Sudan",
            "SE Sweden",
            "SG Singapore",
            "SI Slovenia",
            "SK Slovakia",
            "SL Sierra Leone",
            "SM San Marino",
            "SN Senegal",
            "SO Somalia",
            "SR Suriname",
            "ST Sao Tome and Principe",
            "SV El Salvador",
            "SY Syria",
            "SZ Swaziland",
            "TD Chad",
            "TG Togo",
            "TH Thailand",
            "TJ Tajikistan",
            "TM Turkmenistan",
            "TN Tunisia",
            "TO Tonga",
            "TR Turkey",
            "TT Trinidad and Tobago",
            "TV Tuvalu",
            "TZ Tanzania",
            "UA Ukraine",
            "UG Uganda",
            "US United States",
            "UY Uruguay",
            "UZ Uzbekistan",
            "VA Vatican City",
            "VC St. Vincent and the Grenadines",
            "VE Venezuela",
            "VN Vietnam",
            "VU Vanuatu",
            "WS Samoa",
            "YE Yemen",
            "YU Federal Republic of Yugoslavia",
            "ZA South Africa",
            "ZM Zambia",
            "ZR Congo (DRC)",
            "ZW Zimbabwe"});
      this.comboBoxCountry.Location = new System.Drawing.Point(61, 185);
      this.comboBoxCountry.Name = "comboBoxCountry";
      this.comboBoxCountry.Size = new System.Drawing.Size(201, 21);
      this.comboBoxCountry.Sorted = true;
      this.comboBoxCountry.TabIndex = 17;
      this.toolTip.SetToolTip(this.comboBoxCountry, "Country code");
      this.comboBoxCountry.SelectedIndexChanged += new System.EventHandler(this.Changed_Country);
      // 
      // buttonBoundary
      // 
      this.buttonBoundary.AutoSize = true;
      this.buttonBoundary.Location = new System.Drawing.Point(8, 65);
      this.buttonBoundary.Name = "buttonBoundary";
      this.buttonBoundary.Size = new System.Drawing.Size(79, 17);
      this.buttonBoundary.TabIndex = 2;
      this.buttonBoundary.Text = "&2 Boundary";
      this.toolTip.SetToolTip(this.buttonBoundary, "Set the plot popup menu to \r\nthe MCG boundary menu.");
      this.buttonBoundary.UseVisualStyleBackColor = true;
      this.buttonBoundary.CheckedChanged += new System.EventHandler(this.Boundary);
      // 
      // groupBoxFeatures
      // 
      this.groupBoxFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxFeatures.Controls.Add(this.labelCoverageError);
      this.groupBoxFeatures.Controls.Add(this.labelCoverage);
      this.groupBoxFeatures.Controls.Add(this.buttonCoverage);
      this.groupBoxFeatures.Controls.Add(this.labelNodes);
      this.groupBoxFeatures.Controls.Add(this.buttonNodes);
      this.groupBoxFeatures.Controls.Add(this.labelChains);
      this.groupBoxFeatures.Controls.Add(this.buttonChains);
      this.groupBoxFeatures.Controls.Add(this.buttonAdministration);
      this.groupBoxFeatures.Controls.Add(this.labelAreas);
      this.groupBoxFeatures.Controls.Add(this.labelLines);
      this.groupBoxFeatures.Controls.Add(this.labelPoints);
      this.groupBoxFeatures.Controls.Add(this.labelSoundings);
      this.groupBoxFeatures.Controls.Add(this.labelBoundary);
      this.groupBoxFeatures.Controls.Add(this.buttonClean);
      this.groupBoxFeatures.Controls.Add(this.buttonNone);
      this.groupBoxFeatures.Controls.Add(this.buttonAreas);
      this.groupBoxFeatures.Controls.Add(this.buttonLines);
      this.groupBoxFeatures.Controls.Add(this.buttonPoints);
      this.groupBoxFeatures.Controls.Add(this.buttonSoundings);
      this.groupBoxFeatures.Controls.Add(this.buttonBoundary);
      this.groupBoxFeatures.Enabled = false;
      this.groupBoxFeatures.Location = new System.Drawing.Point(275, 103);
      this.groupBoxFeatures.Name = "groupBoxFeatures";
      this.groupBoxFeatures.Size = new System.Drawing.Size(136, 292);
      this.groupBoxFeatures.TabIndex = 26;
      this.groupBoxFeatures.TabStop = false;
      this.groupBoxFeatures.Text = "Create or &Edit";
      this.toolTip.SetToolTip(this.groupBoxFeatures, "Enabled when the file exists");
      // 
      // labelCoverageError
      // 
      this.labelCoverageError.AutoSize = true;
      this.labelCoverageError.BackColor = System.Drawing.Color.Yellow;
      this.labelCoverageError.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.labelCoverageError.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelCoverageError.Location = new System.Drawing.Point(6, 89);
      this.labelCoverageError.Name = "labelCoverageError";
      this.labelCoverageError.Size = new System.Drawing.Size(124, 62);
      this.labelCoverageError.TabIndex = 19;
      this.labelCoverageError.Text = "The coverage \r\nis not valid or \r\nis too small.";
      this.labelCoverageError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.labelCoverageError.Visible = false;
      // 
      // labelCoverage
      // 
      this.labelCoverage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelCoverage.Location = new System.Drawing.Point(90, 42);
      this.labelCoverage.Name = "labelCoverage";
      this.labelCoverage.Size = new System.Drawing.Size(40, 17);
      this.labelCoverage.TabIndex = 18;
      this.labelCoverage.Text = "none";
      this.labelCoverage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // buttonCoverage
      // 
      this.buttonCoverage.AutoSize = true;
      this.buttonCoverage.Location = new System.Drawing.Point(8, 42);
      this.buttonCoverage.Name = "buttonCoverage";
      this.buttonCoverage.Size = new System.Drawing.Size(80, 17);
      this.buttonCoverage.TabIndex = 1;
      this.buttonCoverage.Text = "&1 Coverage";
      this.toolTip.SetToolTip(this.buttonCoverage, "If checked, enable \r\ncoverage edits.");
      this.buttonCoverage.UseVisualStyleBackColor = true;
      this.buttonCoverage.CheckedChanged += new System.EventHandler(this.Coverage);
      // 
      // labelNodes
      // 
      this.labelNodes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelNodes.Location = new System.Drawing.Point(90, 88);
      this.labelNodes.Name = "labelNodes";
      this.labelNodes.Size = new System.Drawing.Size(40, 17);
      this.labelNodes.TabIndex = 5;
      this.labelNodes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelNodes, "Number \r\nof nodes.");
      // 
      // buttonNodes
      // 
      this.buttonNodes.AutoSize = true;
      this.buttonNodes.Enabled = false;
      this.buttonNodes.Location = new System.Drawing.Point(8, 88);
      this.buttonNodes.Name = "buttonNodes";
      this.buttonNodes.Size = new System.Drawing.Size(65, 17);
      this.buttonNodes.TabIndex = 4;
      this.buttonNodes.Text = "&3 Nodes";
      this.toolTip.SetToolTip(this.buttonNodes, "If checked, enable \r\nthe node move edit.");
      this.buttonNodes.UseVisualStyleBackColor = true;
      this.buttonNodes.CheckedChanged += new System.EventHandler(this.Nodes);
      // 
      // labelChains
      // 
      this.labelChains.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelChains.Location = new System.Drawing.Point(90, 111);
      this.labelChains.Name = "labelChains";
      this.labelChains.Size = new System.Drawing.Size(40, 17);
      this.labelChains.TabIndex = 7;
      this.labelChains.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelChains, "Number \r\nof chains.");
      // 
      // buttonChains
      // 
      this.buttonChains.AutoSize = true;
      this.buttonChains.Enabled = false;
      this.buttonChains.Location = new System.Drawing.Point(8, 111);
      this.buttonChains.Name = "buttonChains";
      this.buttonChains.Size = new System.Drawing.Size(66, 17);
      this.buttonChains.TabIndex = 6;
      this.buttonChains.Text = "&4 Chains";
      this.toolTip.SetToolTip(this.buttonChains, "If checked, enable \r\nchain edits.");
      this.buttonChains.UseVisualStyleBackColor = true;
      this.buttonChains.CheckedChanged += new System.EventHandler(this.Chains);
      // 
      // buttonAdministration
      // 
      this.buttonAdministration.AutoSize = true;
      this.buttonAdministration.Location = new System.Drawing.Point(8, 19);
      this.buttonAdministration.Name = "buttonAdministration";
      this.buttonAdministration.Size = new System.Drawing.Size(99, 17);
      this.buttonAdministration.TabIndex = 0;
      this.buttonAdministration.Text = "&0 Administration";
      this.toolTip.SetToolTip(this.buttonAdministration, "If checked, enable \r\nadministration edits.");
      this.buttonAdministration.UseVisualStyleBackColor = true;
      this.buttonAdministration.CheckedChanged += new System.EventHandler(this.Administration);
      // 
      // labelAreas
      // 
      this.labelAreas.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelAreas.Location = new System.Drawing.Point(90, 203);
      this.labelAreas.Name = "labelAreas";
      this.labelAreas.Size = new System.Drawing.Size(40, 17);
      this.labelAreas.TabIndex = 15;
      this.labelAreas.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelAreas, "Number \r\nof areas.");
      // 
      // labelLines
      // 
      this.labelLines.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelLines.Location = new System.Drawing.Point(90, 180);
      this.labelLines.Name = "labelLines";
      this.labelLines.Size = new System.Drawing.Size(40, 17);
      this.labelLines.TabIndex = 13;
      this.labelLines.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelLines, "Number \r\nof lines.");
      // 
      // labelPoints
      // 
      this.labelPoints.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelPoints.Location = new System.Drawing.Point(90, 157);
      this.labelPoints.Name = "labelPoints";
      this.labelPoints.Size = new System.Drawing.Size(40, 17);
      this.labelPoints.TabIndex = 11;
      this.labelPoints.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelPoints, "Number \r\nof points.");
      // 
      // labelSoundings
      // 
      this.labelSoundings.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelSoundings.Location = new System.Drawing.Point(90, 134);
      this.labelSoundings.Name = "labelSoundings";
      this.labelSoundings.Size = new System.Drawing.Size(40, 17);
      this.labelSoundings.TabIndex = 9;
      this.labelSoundings.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelSoundings, "Number of \r\nsoundings.");
      // 
      // labelBoundary
      // 
      this.labelBoundary.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
      this.labelBoundary.Location = new System.Drawing.Point(90, 66);
      this.labelBoundary.Name = "labelBoundary";
      this.labelBoundary.Size = new System.Drawing.Size(40, 17);
      this.labelBoundary.TabIndex = 3;
      this.labelBoundary.Text = "none";
      this.labelBoundary.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.toolTip.SetToolTip(this.labelBoundary, "Number \r\nof nodes.");
      // 
      // buttonClean
      // 
      this.buttonClean.Location = new System.Drawing.Point(79, 261);
      this.buttonClean.Name = "buttonClean";
      this.buttonClean.Size = new System.Drawing.Size(51, 23);
      this.buttonClean.TabIndex = 17;
      this.buttonClean.Text = "Clean...";
      this.toolTip.SetToolTip(this.buttonClean, "Remove \r\n - non referenced and empty vectors. \r\n - non-referenced nodes.\r\n");
      this.buttonClean.UseVisualStyleBackColor = true;
      this.buttonClean.Click += new System.EventHandler(this.Button_Clean);
      // 
      // buttonNone
      // 
      this.buttonNone.AutoSize = true;
      this.buttonNone.Checked = true;
      this.buttonNone.Location = new System.Drawing.Point(8, 222);
      this.buttonNone.Name = "buttonNone";
      this.buttonNone.Size = new System.Drawing.Size(51, 17);
      this.buttonNone.TabIndex = 16;
      this.buttonNone.TabStop = true;
      this.buttonNone.Text = "&None";
      this.toolTip.SetToolTip(this.buttonNone, "Restore the plot's  \r\nstandard popup menu.");
      this.buttonNone.UseVisualStyleBackColor = true;
      this.buttonNone.CheckedChanged += new System.EventHandler(this.None);
      // 
      // buttonAreas
      // 
      this.buttonAreas.AutoSize = true;
      this.buttonAreas.Enabled = false;
      this.buttonAreas.Location = new System.Drawing.Point(8, 200);
      this.buttonAreas.Name = "buttonAreas";
      this.buttonAreas.Size = new System.Drawing.Size(61, 17);
      this.buttonAreas.TabIndex = 14;
      this.buttonAreas.Text = "&8 Areas";
      this.toolTip.SetToolTip(this.buttonAreas, "Set the plot popup menu \r\nto the MCG area menu.");
      this.buttonAreas.UseVisualStyleBackColor = true;
      this.buttonAreas.CheckedChanged += new System.EventHandler(this.Areas);
      // 
      // buttonLines
      // 
      this.buttonLines.AutoSize = true;
      this.buttonLines.Enabled = false;
      this.buttonLines.Location = new System.Drawing.Point(8, 178);
      this.buttonLines.Name = "buttonLines";
      this.buttonLines.Size = new System.Drawing.Size(59, 17);
      this.buttonLines.TabIndex = 12;
      this.buttonLines.Text = "&7 Lines";
      this.toolTip.SetToolTip(this.buttonLines, "Set the plot popup menu \r\nto the MCG line menu.");
      this.buttonLines.UseVisualStyleBackColor = true;
      this.buttonLines.CheckedChanged += new System.EventHandler(this.Lines);
      // 
      // buttonPoints
      // 
      this.buttonPoints.AutoSize = true;
      this.buttonPoints.Enabled = false;
      this.buttonPoints.Location = new System.Drawing.Point(8, 156);
      this.buttonPoints.Name = "buttonPoints";
      this.buttonPoints.Size = new System.Drawing.Size(63, 17);
      this.buttonPoints.TabIndex = 10;
      this.buttonPoints.Text = "&6 Points";
      this.toolTip.SetToolTip(this.buttonPoints, "Set the plot popup menu \r\nto the MCG point menu.");
      this.buttonPoints.UseVisualStyleBackColor = true;
      this.buttonPoints.CheckedChanged += new System.EventHandler(this.Points);
      // 
      // buttonSoundings
      // 
      this.buttonSoundings.AutoSize = true;
      this.buttonSoundings.Enabled = false;
      this.buttonSoundings.Location = new System.Drawing.Point(8, 134);
      this.buttonSoundings.Name = "buttonSoundings";
      this.buttonSoundings.Size = new System.Drawing.Size(84, 17);
      this.buttonSoundings.TabIndex = 8;
      this.buttonSoundings.Text = "&5 Soundings";
      this.toolTip.SetToolTip(this.buttonSoundings, "Set the plot popup menu to \r\nthe MCG depth menu.");
      this.buttonSoundings.UseVisualStyleBackColor = true;
      this.buttonSoundings.CheckedChanged += new System.EventHandler(this.Soundings);
      // 
      // buttonMarkBadNodes
      // 
      this.buttonMarkBadNodes.BackColor = System.Drawing.Color.Yellow;
      this.buttonMarkBadNodes.Location = new System.Drawing.Point(14, 237);
      this.buttonMarkBadNodes.Name = "buttonMarkBadNodes";
      this.buttonMarkBadNodes.Size = new System.Drawing.Size(248, 23);
      this.buttonMarkBadNodes.TabIndex = 19;
      this.buttonMarkBadNodes.Text = "Mark nodes outside the coverage";
      this.toolTip.SetToolTip(this.buttonMarkBadNodes, "Mark bad nodes \r\nwhich need to \r\nbe moved.");
      this.buttonMarkBadNodes.UseVisualStyleBackColor = false;
      this.buttonMarkBadNodes.Visible = false;
      this.buttonMarkBadNodes.Click += new System.EventHandler(this.Button_MarkBadNodes);
      // 
      // textBoxMinimumScale
      // 
      this.textBoxMinimumScale.Enabled = false;
      this.textBoxMinimumScale.Location = new System.Drawing.Point(100, 74);
      this.textBoxMinimumScale.Name = "textBoxMinimumScale";
      this.textBoxMinimumScale.Size = new System.Drawing.Size(80, 20);
      this.textBoxMinimumScale.TabIndex = 9;
      this.toolTip.SetToolTip(this.textBoxMinimumScale, "Minimum scale \r\ntext is displayed.");
      this.textBoxMinimumScale.TextChanged += new System.EventHandler(this.TextBox_MinScaleChanged);
      // 
      // buttonMinimumScaleSet
      // 
      this.buttonMinimumScaleSet.Enabled = false;
      this.buttonMinimumScaleSet.Location = new System.Drawing.Point(186, 72);
      this.buttonMinimumScaleSet.Name = "buttonMinimumScaleSet";
      this.buttonMinimumScaleSet.Size = new System.Drawing.Size(56, 23);
      this.buttonMinimumScaleSet.TabIndex = 10;
      this.buttonMinimumScaleSet.Text = "Set";
      this.toolTip.SetToolTip(this.buttonMinimumScaleSet, "Set the minimum scale \r\nat which text will display\r\nto prevent clutter.");
      this.buttonMinimumScaleSet.UseVisualStyleBackColor = true;
      this.buttonMinimumScaleSet.Click += new System.EventHandler(this.Button_SetMinScale);
      // 
      // buttonAlign
      // 
      this.buttonAlign.Location = new System.Drawing.Point(100, 101);
      this.buttonAlign.Name = "buttonAlign";
      this.buttonAlign.Size = new System.Drawing.Size(142, 23);
      this.buttonAlign.TabIndex = 11;
      this.buttonAlign.Text = "Chart &Align...";
      this.toolTip.SetToolTip(this.buttonAlign, "Open the MCG \r\nalignment form.");
      this.buttonAlign.UseVisualStyleBackColor = true;
      this.buttonAlign.Click += new System.EventHandler(this.Button_McgAlign);
      // 
      // labelFileName
      // 
      this.labelFileName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelFileName.BackColor = System.Drawing.Color.Yellow;
      this.labelFileName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelFileName.Location = new System.Drawing.Point(275, 59);
      this.labelFileName.Name = "labelFileName";
      this.labelFileName.Size = new System.Drawing.Size(136, 38);
      this.labelFileName.TabIndex = 25;
      this.labelFileName.Text = "Open file to editing.";
      this.labelFileName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.toolTip.SetToolTip(this.labelFileName, "File selected for editing.");
      // 
      // helpViewerProcess
      // 
      this.helpViewerProcess.StartInfo.Domain = "";
      this.helpViewerProcess.StartInfo.LoadUserProfile = false;
      this.helpViewerProcess.StartInfo.Password = null;
      this.helpViewerProcess.StartInfo.StandardErrorEncoding = null;
      this.helpViewerProcess.StartInfo.StandardOutputEncoding = null;
      this.helpViewerProcess.StartInfo.UserName = "";
      this.helpViewerProcess.SynchronizingObject = this;
      // 
      // labelCreated
      // 
      this.labelCreated.AutoSize = true;
      this.labelCreated.Location = new System.Drawing.Point(11, 36);
      this.labelCreated.Name = "labelCreated";
      this.labelCreated.Size = new System.Drawing.Size(44, 13);
      this.labelCreated.TabIndex = 2;
      this.labelCreated.Text = "&Created";
      // 
      // labelRevised
      // 
      this.labelRevised.AutoSize = true;
      this.labelRevised.Location = new System.Drawing.Point(11, 62);
      this.labelRevised.Name = "labelRevised";
      this.labelRevised.Size = new System.Drawing.Size(46, 13);
      this.labelRevised.TabIndex = 4;
      this.labelRevised.Text = "&Revised";
      // 
      // labelVersion
      // 
      this.labelVersion.AutoSize = true;
      this.labelVersion.Location = new System.Drawing.Point(11, 85);
      this.labelVersion.Name = "labelVersion";
      this.labelVersion.Size = new System.Drawing.Size(42, 13);
      this.labelVersion.TabIndex = 6;
      this.labelVersion.Text = "&Version";
      // 
      // labelEdition
      // 
      this.labelEdition.AutoSize = true;
      this.labelEdition.Location = new System.Drawing.Point(155, 85);
      this.labelEdition.Name = "labelEdition";
      this.labelEdition.Size = new System.Drawing.Size(39, 13);
      this.labelEdition.TabIndex = 8;
      this.labelEdition.Text = "Edition";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(11, 111);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(27, 13);
      this.label1.TabIndex = 10;
      this.label1.Text = "&Title";
      // 
      // labelDescription
      // 
      this.labelDescription.AutoSize = true;
      this.labelDescription.Location = new System.Drawing.Point(11, 137);
      this.labelDescription.Name = "labelDescription";
      this.labelDescription.Size = new System.Drawing.Size(41, 13);
      this.labelDescription.TabIndex = 12;
      this.labelDescription.Text = "&Desc...";
      // 
      // labelCountry
      // 
      this.labelCountry.AutoSize = true;
      this.labelCountry.Location = new System.Drawing.Point(11, 188);
      this.labelCountry.Name = "labelCountry";
      this.labelCountry.Size = new System.Drawing.Size(43, 13);
      this.labelCountry.TabIndex = 16;
      this.labelCountry.Text = "&Country";
      // 
      // labelLocation
      // 
      this.labelLocation.AutoSize = true;
      this.labelLocation.Location = new System.Drawing.Point(11, 162);
      this.labelLocation.Name = "labelLocation";
      this.labelLocation.Size = new System.Drawing.Size(48, 13);
      this.labelLocation.TabIndex = 14;
      this.labelLocation.Text = "&Location";
      // 
      // toolStrip
      // 
      this.toolStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.toolStrip.AutoSize = false;
      this.toolStrip.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
      this.toolStrip.ClickThrough = true;
      this.toolStrip.Dock = System.Windows.Forms.DockStyle.None;
      this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile});
      this.toolStrip.Location = new System.Drawing.Point(274, 32);
      this.toolStrip.Name = "toolStrip";
      this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      this.toolStrip.Size = new System.Drawing.Size(79, 25);
      this.toolStrip.TabIndex = 1;
      this.toolStrip.Text = "toolStrip";
      // 
      // menuFile
      // 
      this.menuFile.AutoSize = false;
      this.menuFile.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNew,
            this.fileOpen,
            this.fileClose,
            this.toolStripMenuItem1,
            this.fileSave,
            this.fileSaveAs,
            this.fileSaveVersion,
            this.toolStripMenuItem2,
            this.fileDelete,
            this.toolStripMenuItem3,
            this.fileXmlNotePad,
            this.fileNotePad,
            this.fileBrowse});
      this.menuFile.Image = ((System.Drawing.Image)(resources.GetObject("menuFile.Image")));
      this.menuFile.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.menuFile.ImageTransparentColor = System.Drawing.Color.Magenta;
      this.menuFile.Name = "menuFile";
      this.menuFile.Size = new System.Drawing.Size(36, 22);
      this.menuFile.Text = "&File";
      this.menuFile.DropDownOpening += new System.EventHandler(this.File_DropDownOpening);
      // 
      // fileNew
      // 
      this.fileNew.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileNew.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileNew.Name = "fileNew";
      this.fileNew.Size = new System.Drawing.Size(153, 22);
      this.fileNew.Text = "&New";
      this.fileNew.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileNew.ToolTipText = "Create a new \r\nMCG and edit";
      this.fileNew.Click += new System.EventHandler(this.File_New);
      // 
      // fileOpen
      // 
      this.fileOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileOpen.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileOpen.Name = "fileOpen";
      this.fileOpen.Size = new System.Drawing.Size(153, 22);
      this.fileOpen.Text = "&Open...";
      this.fileOpen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.fileOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileOpen.ToolTipText = "Open an existing \r\nMCG for editing.";
      this.fileOpen.Click += new System.EventHandler(this.File_Open);
      // 
      // fileClose
      // 
      this.fileClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileClose.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileClose.Name = "fileClose";
      this.fileClose.Size = new System.Drawing.Size(153, 22);
      this.fileClose.Text = "&Close";
      this.fileClose.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.fileClose.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileClose.ToolTipText = "Close the current \r\nMCG editing.";
      this.fileClose.Click += new System.EventHandler(this.File_Close);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      this.toolStripMenuItem1.Size = new System.Drawing.Size(150, 6);
      // 
      // fileSave
      // 
      this.fileSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileSave.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileSave.Name = "fileSave";
      this.fileSave.Size = new System.Drawing.Size(153, 22);
      this.fileSave.Text = "&Save";
      this.fileSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.fileSave.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileSave.ToolTipText = "Save the current \r\nMCG changes.";
      this.fileSave.Click += new System.EventHandler(this.File_Save);
      // 
      // fileSaveAs
      // 
      this.fileSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileSaveAs.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileSaveAs.Name = "fileSaveAs";
      this.fileSaveAs.Size = new System.Drawing.Size(153, 22);
      this.fileSaveAs.Text = "Save &as...";
      this.fileSaveAs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.fileSaveAs.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileSaveAs.ToolTipText = "Save the MCG data \r\nto a new file name.";
      this.fileSaveAs.Click += new System.EventHandler(this.File_SaveAs);
      // 
      // fileSaveVersion
      // 
      this.fileSaveVersion.Name = "fileSaveVersion";
      this.fileSaveVersion.Size = new System.Drawing.Size(153, 22);
      this.fileSaveVersion.Text = "Save &version";
      this.fileSaveVersion.ToolTipText = "Save as an edit \r\nbackup version.\r\nv0, v1, v2, etc.\r\nSee Help Topic.";
      this.fileSaveVersion.Click += new System.EventHandler(this.File_SaveVersion);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(150, 6);
      // 
      // fileDelete
      // 
      this.fileDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
      this.fileDelete.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
      this.fileDelete.Name = "fileDelete";
      this.fileDelete.Size = new System.Drawing.Size(153, 22);
      this.fileDelete.Text = "&Delete...";
      this.fileDelete.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.fileDelete.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
      this.fileDelete.ToolTipText = "Close and delete the \r\ncurrently open file.";
      this.fileDelete.Click += new System.EventHandler(this.File_Delete);
      // 
      // toolStripMenuItem3
      // 
      this.toolStripMenuItem3.Name = "toolStripMenuItem3";
      this.toolStripMenuItem3.Size = new System.Drawing.Size(150, 6);
      // 
      // fileXmlNotePad
      // 
      this.fileXmlNotePad.Name = "fileXmlNotePad";
      this.fileXmlNotePad.Size = new System.Drawing.Size(153, 22);
      this.fileXmlNotePad.Text = "&Xml NotePad...";
      this.fileXmlNotePad.ToolTipText = "Open MCG file \r\nthe with Windows \r\nXmlNotePad editor.";
      this.fileXmlNotePad.Click += new System.EventHandler(this.File_XmlNotePad);
      // 
      // fileNotePad
      // 
      this.fileNotePad.Name = "fileNotePad";
      this.fileNotePad.Size = new System.Drawing.Size(153, 22);
      this.fileNotePad.Text = "&NotePad...";
      this.fileNotePad.ToolTipText = "Open MCG file \r\nthe with Windows \r\nNotePad text editor.";
      this.fileNotePad.Click += new System.EventHandler(this.File_NotePad);
      // 
      // fileBrowse
      // 
      this.fileBrowse.Name = "fileBrowse";
      this.fileBrowse.Size = new System.Drawing.Size(153, 22);
      this.fileBrowse.Text = "Browse...";
      this.fileBrowse.ToolTipText = "Browse for the \r\nXmlNotePad \r\nprogram.";
      this.fileBrowse.Click += new System.EventHandler(this.File_Browse);
      // 
      // openFileDialog
      // 
      this.openFileDialog.DefaultExt = "mcg";
      this.openFileDialog.Filter = "Guides (*.mcg)|*.mcg|All Files(*.*)|*.*";
      this.openFileDialog.Title = "Open a Mariner's Cruising Guide";
      // 
      // saveFileDialog
      // 
      this.saveFileDialog.DefaultExt = "mcg";
      this.saveFileDialog.Filter = "Guides (*.mcg)|*.mcg|All Files(*.*)|*.*";
      this.saveFileDialog.Title = "Save the MCG file as . . .";
      // 
      // progressBar
      // 
      this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.progressBar.Location = new System.Drawing.Point(0, 402);
      this.progressBar.Name = "progressBar";
      this.progressBar.Size = new System.Drawing.Size(422, 14);
      this.progressBar.Step = 1;
      this.progressBar.TabIndex = 24;
      this.progressBar.Visible = false;
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(35, 22);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(21, 13);
      this.label3.TabIndex = 0;
      this.label3.Text = "N=";
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Location = new System.Drawing.Point(35, 48);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(24, 13);
      this.label4.TabIndex = 2;
      this.label4.Text = "W=";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Location = new System.Drawing.Point(152, 48);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(20, 13);
      this.label5.TabIndex = 6;
      this.label5.Text = "E=";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Location = new System.Drawing.Point(152, 22);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(20, 13);
      this.label6.TabIndex = 4;
      this.label6.Text = "S=";
      // 
      // groupCoverage
      // 
      this.groupCoverage.Controls.Add(this.buttonMinimumScaleSet);
      this.groupCoverage.Controls.Add(this.textBoxMinimumScale);
      this.groupCoverage.Controls.Add(this.buttonAlign);
      this.groupCoverage.Controls.Add(this.labelMinimumScale);
      this.groupCoverage.Controls.Add(this.textBoxS);
      this.groupCoverage.Controls.Add(this.label3);
      this.groupCoverage.Controls.Add(this.textBoxN);
      this.groupCoverage.Controls.Add(this.textBoxE);
      this.groupCoverage.Controls.Add(this.label4);
      this.groupCoverage.Controls.Add(this.label5);
      this.groupCoverage.Controls.Add(this.textBoxW);
      this.groupCoverage.Controls.Add(this.label6);
      this.groupCoverage.Enabled = false;
      this.groupCoverage.Location = new System.Drawing.Point(14, 263);
      this.groupCoverage.Name = "groupCoverage";
      this.groupCoverage.Size = new System.Drawing.Size(248, 132);
      this.groupCoverage.TabIndex = 20;
      this.groupCoverage.TabStop = false;
      this.groupCoverage.Text = "&Coverage";
      // 
      // labelMinimumScale
      // 
      this.labelMinimumScale.AutoSize = true;
      this.labelMinimumScale.Location = new System.Drawing.Point(18, 77);
      this.labelMinimumScale.Name = "labelMinimumScale";
      this.labelMinimumScale.Size = new System.Drawing.Size(76, 13);
      this.labelMinimumScale.TabIndex = 8;
      this.labelMinimumScale.Text = "Minimum scale";
      // 
      // timerFileWatch
      // 
      this.timerFileWatch.Interval = 500;
      this.timerFileWatch.Tick += new System.EventHandler(this.Timer_FileWatch);
      // 
      // openXmlNotePadFileDialog
      // 
      this.openXmlNotePadFileDialog.DefaultExt = "exe";
      this.openXmlNotePadFileDialog.FileName = "XmlNotePad.exe";
      this.openXmlNotePadFileDialog.Filter = "XmlNotePad (XmlNotePad.exe)|XmlNotePad.exe|All programs(*.exe)|*.exe";
      this.openXmlNotePadFileDialog.InitialDirectory = "..\\Program Files\\";
      this.openXmlNotePadFileDialog.Title = "Browse for the XmlNotePad program";
      // 
      // labelPleaseWait
      // 
      this.labelPleaseWait.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.labelPleaseWait.BackColor = System.Drawing.Color.Yellow;
      this.labelPleaseWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelPleaseWait.Location = new System.Drawing.Point(0, 3);
      this.labelPleaseWait.Name = "labelPleaseWait";
      this.labelPleaseWait.Size = new System.Drawing.Size(422, 23);
      this.labelPleaseWait.TabIndex = 27;
      this.labelPleaseWait.Text = "Please wait . . . checking data";
      this.labelPleaseWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      this.labelPleaseWait.Visible = false;
      // 
      // comboBoxMCG
      // 
      this.comboBoxMCG.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.comboBoxMCG.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxMCG.FormattingEnabled = true;
      this.comboBoxMCG.Location = new System.Drawing.Point(0, 3);
      this.comboBoxMCG.Name = "comboBoxMCG";
      this.comboBoxMCG.Size = new System.Drawing.Size(422, 21);
      this.comboBoxMCG.TabIndex = 28;
      this.comboBoxMCG.DropDown += new System.EventHandler(this.ComboBox_SelectMcgDropDown);
      this.comboBoxMCG.SelectedIndexChanged += new System.EventHandler(this.ComboBox_SelectMcgIndexChanged);
      // 
      // FormMcgEditor
      // 
      this.AllowDrop = true;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.buttonClose;
      this.ClientSize = new System.Drawing.Size(422, 406);
      this.Controls.Add(this.labelPleaseWait);
      this.Controls.Add(this.comboBoxMCG);
      this.Controls.Add(this.buttonMarkBadNodes);
      this.Controls.Add(this.groupCoverage);
      this.Controls.Add(this.labelFileName);
      this.Controls.Add(this.progressBar);
      this.Controls.Add(this.groupBoxFeatures);
      this.Controls.Add(this.comboBoxCountry);
      this.Controls.Add(this.toolStrip);
      this.Controls.Add(this.textBoxLocation);
      this.Controls.Add(this.labelLocation);
      this.Controls.Add(this.labelCountry);
      this.Controls.Add(this.textBoxDescription);
      this.Controls.Add(this.labelDescription);
      this.Controls.Add(this.textBoxTitle);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.numericEdition);
      this.Controls.Add(this.labelEdition);
      this.Controls.Add(this.textBoxVersion);
      this.Controls.Add(this.labelVersion);
      this.Controls.Add(this.labelRevised);
      this.Controls.Add(this.dateRevised);
      this.Controls.Add(this.labelCreated);
      this.Controls.Add(this.dateCreated);
      this.Controls.Add(this.buttonClose);
      this.MaximizeBox = false;
      this.MaximumSize = new System.Drawing.Size(1020, 445);
      this.MinimumSize = new System.Drawing.Size(430, 445);
      this.Name = "FormMcgEditor";
      this.Padding = new System.Windows.Forms.Padding(2);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.Text = " MCG Editor";
      this.toolTip.SetToolTip(this, "Press F1 for Help");
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
      this.Load += new System.EventHandler(this.Form_Load);
      this.VisibleChanged += new System.EventHandler(this.Form_VisibleChanged);
      this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_DragDrop);
      this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form_DragEnter);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
      ((System.ComponentModel.ISupportInitialize)(this.numericEdition)).EndInit();
      this.groupBoxFeatures.ResumeLayout(false);
      this.groupBoxFeatures.PerformLayout();
      this.toolStrip.ResumeLayout(false);
      this.toolStrip.PerformLayout();
      this.groupCoverage.ResumeLayout(false);
      this.groupCoverage.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Diagnostics.Process helpViewerProcess;
    private System.Windows.Forms.Label labelCreated;
    private System.Windows.Forms.Label dateCreated;
    private System.Windows.Forms.Label labelRevised;
    private System.Windows.Forms.Label dateRevised;
    private System.Windows.Forms.NumericUpDown numericEdition;
    private System.Windows.Forms.Label labelEdition;
    private System.Windows.Forms.TextBox textBoxVersion;
    private System.Windows.Forms.Label labelVersion;
    private System.Windows.Forms.TextBox textBoxLocation;
    private System.Windows.Forms.Label labelLocation;
    private System.Windows.Forms.Label labelCountry;
    private System.Windows.Forms.TextBox textBoxDescription;
    private System.Windows.Forms.Label labelDescription;
    private System.Windows.Forms.TextBox textBoxTitle;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.ToolStripDropDownButton menuFile;
    private System.Windows.Forms.ToolStripMenuItem fileNew;
    private System.Windows.Forms.ToolStripMenuItem fileOpen;
    private System.Windows.Forms.ToolStripMenuItem fileClose;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
    private System.Windows.Forms.ToolStripMenuItem fileSave;
    private System.Windows.Forms.OpenFileDialog openFileDialog;
    private System.Windows.Forms.SaveFileDialog saveFileDialog;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
    private System.Windows.Forms.ToolStripMenuItem fileDelete;
    private System.Windows.Forms.ComboBox comboBoxCountry;
    private System.Windows.Forms.GroupBox groupBoxFeatures;
    private System.Windows.Forms.Button buttonClean;
    public System.Windows.Forms.Label labelAreas;
    public System.Windows.Forms.Label labelLines;
    public System.Windows.Forms.Label labelPoints;
    public System.Windows.Forms.Label labelSoundings;
    public System.Windows.Forms.Label labelBoundary;
    public System.Windows.Forms.RadioButton buttonAreas;
    public System.Windows.Forms.RadioButton buttonLines;
    public System.Windows.Forms.RadioButton buttonPoints;
    public System.Windows.Forms.RadioButton buttonSoundings;
    public System.Windows.Forms.RadioButton buttonBoundary;
    public System.Windows.Forms.RadioButton buttonNone;
    private System.Windows.Forms.ProgressBar progressBar;
    public System.Windows.Forms.RadioButton buttonAdministration;
    public System.Windows.Forms.Label labelChains;
    public System.Windows.Forms.RadioButton buttonChains;
    public System.Windows.Forms.Label labelNodes;
    public System.Windows.Forms.RadioButton buttonNodes;
    private System.Windows.Forms.TextBox textBoxE;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox textBoxS;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.TextBox textBoxW;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox textBoxN;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ToolStripMenuItem fileNotePad;
    private System.Windows.Forms.Label labelFileName;
    private System.Windows.Forms.GroupBox groupCoverage;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
    private System.Windows.Forms.Timer timerFileWatch;
    public System.Windows.Forms.RadioButton buttonCoverage;
    public System.Windows.Forms.Label labelCoverage;
    private System.Windows.Forms.ToolStripMenuItem fileXmlNotePad;
    private System.Windows.Forms.ToolStripMenuItem fileBrowse;
    private System.Windows.Forms.OpenFileDialog openXmlNotePadFileDialog;
    private System.Windows.Forms.Button buttonMarkBadNodes;
    private System.Windows.Forms.ToolStripMenuItem fileSaveVersion;
    private System.Windows.Forms.Button buttonMinimumScaleSet;
    private System.Windows.Forms.TextBox textBoxMinimumScale;
    private System.Windows.Forms.Label labelMinimumScale;
    private System.Windows.Forms.Label labelCoverageError;
    private System.Windows.Forms.ToolStripMenuItem fileSaveAs;
    private System.Windows.Forms.Label labelPleaseWait;
    private System.Windows.Forms.Button buttonAlign;
    private System.Windows.Forms.ComboBox comboBoxMCG;
    private ToolStripEx toolStrip;
  }
}

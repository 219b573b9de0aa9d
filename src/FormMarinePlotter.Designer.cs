namespace MarinePlotter
{
    partial class FormMarinePlotter
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.openEncFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.labelWait = new System.Windows.Forms.Label();
            this.labelData = new System.Windows.Forms.Label();
            this.menuStrip = new MarinePlotter.MenuStripEx();
            this.menuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCloseCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.fileCloseAllCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.menuView = new System.Windows.Forms.ToolStripMenuItem();
            this.menuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.contentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewCoastline = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonStopActivity = new System.Windows.Forms.Button();
            this.fileRecent = new System.Windows.Forms.ToolStripMenuItem();
            this.timerShouldRedraw = new System.Windows.Forms.Timer(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.buttonRebuild = new System.Windows.Forms.Button();
            this.timerShouldBuild = new System.Windows.Forms.Timer(this.components);
            this.menuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.plot = new System.Windows.Forms.PictureBox();
            this.timerErrorCheck = new System.Windows.Forms.Timer(this.components);
            this.toolsSymbolEditor = new System.Windows.Forms.ToolStripMenuItem();
            this.fileChartSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuGPS = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGpsSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGpsSignal = new System.Windows.Forms.ToolStripMenuItem();
            this.fixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerShouldDrawAisGps = new System.Windows.Forms.Timer(this.components);
            this.logToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAlarms = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmAnchor = new System.Windows.Forms.ToolStripMenuItem();
            this.timerGpsAlarmCheck = new System.Windows.Forms.Timer(this.components);
            this.timerAlarmSilence = new System.Windows.Forms.Timer(this.components);
            this.alarmSilence = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem11 = new System.Windows.Forms.ToolStripSeparator();
            this.alarmGPS = new System.Windows.Forms.ToolStripMenuItem();
            this.plotInfoBar = new MarinePlotter.ToolStripEx();
            this.plotScaleComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.plotDistanceUnits = new System.Windows.Forms.ToolStripComboBox();
            this.plotDMS = new System.Windows.Forms.ToolStripComboBox();
            this.plotLatitude = new System.Windows.Forms.ToolStripLabel();
            this.plotLongitude = new System.Windows.Forms.ToolStripLabel();
            this.navigationWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowingVessel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowingSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuDisplayAnchorage = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayVessel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayWaypoint = new System.Windows.Forms.ToolStripMenuItem();
            this.traceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveasToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem15 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.anchorPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mobToolStripMenuItemSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.tileDownload = new System.Windows.Forms.ToolStripMenuItem();
            this.tileDownloadMissing = new System.Windows.Forms.ToolStripMenuItem();
            this.tileDownloadReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.tileDownloadUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.waypointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypointGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypointRestartGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem16 = new System.Windows.Forms.ToolStripSeparator();
            this.menuWaypointAddAtVessel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypointAddAtCursor = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypointMove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.menuWaypointDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypointEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.routeDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tileDownloadDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem17 = new System.Windows.Forms.ToolStripSeparator();
            this.clockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayAutoScaleSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRoute = new System.Windows.Forms.ToolStripMenuItem();
            this.menuWaypoints = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewWaypoints = new System.Windows.Forms.ToolStripMenuItem();
            this.waypointListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.viewErrorLog = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayWaypoints = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRouteReverse = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem14 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRouteFile = new System.Windows.Forms.ToolStripMenuItem();
            this.routeFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.routeFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.routeFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem12 = new System.Windows.Forms.ToolStripSeparator();
            this.routeFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.routeFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.routeStartStop = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem21 = new System.Windows.Forms.ToolStripSeparator();
            this.routeAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.routeInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.routeDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.routeMove = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRouteLineStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.openRouteFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveRouteFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.fileFolders = new System.Windows.Forms.ToolStripMenuItem();
            this.fileFolderDocuments = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.alarmDeparture = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayRoute = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayGoto = new System.Windows.Forms.ToolStripMenuItem();
            this.gpsSimulationMenuSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.gpsSimulationMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.gpsSimulationSetStartPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.menuGpsSimulation = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarOptions = new System.Windows.Forms.ToolStripDropDownButton();
            this.navBarBackColor = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarDegrees = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.navBarPositon = new System.Windows.Forms.ToolStripLabel();
            this.navBarLat = new System.Windows.Forms.ToolStripLabel();
            this.navBarLon = new System.Windows.Forms.ToolStripLabel();
            this.navBarWaypointSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.navBarWaypoint = new System.Windows.Forms.ToolStripLabel();
            this.navBarWaypointName = new System.Windows.Forms.ToolStripLabel();
            this.navBarWaypointCTS = new System.Windows.Forms.ToolStripLabel();
            this.navBarWaypointDTG = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.navBarCOG = new System.Windows.Forms.ToolStripLabel();
            this.navBarSOG = new System.Windows.Forms.ToolStripLabel();
            this.toolStripSeparator16 = new System.Windows.Forms.ToolStripSeparator();
            this.navBarVariation = new System.Windows.Forms.ToolStripLabel();
            this.navBarCrossTrackSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.navBarCrossTrack = new System.Windows.Forms.ToolStripLabel();
            this.navBarSteer = new System.Windows.Forms.ToolStripLabel();
            this.navBarXTK = new System.Windows.Forms.ToolStripLabel();
            this.viewNavigationBar = new System.Windows.Forms.ToolStripMenuItem();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.navBarWaypointTTG = new System.Windows.Forms.ToolStripLabel();
            this.menuDisplayVesselSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.timerToolButtonsEnable = new System.Windows.Forms.Timer(this.components);
            this.labelRangeRing = new System.Windows.Forms.Label();
            this.menuDisplayRangeRing = new System.Windows.Forms.ToolStripMenuItem();
            this.webBrowserToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.hideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRNC = new System.Windows.Forms.ToolStripMenuItem();
            this.openRncFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStripMenuItem13 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsTestAllCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem20 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncAlign = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncFolderRoot = new System.Windows.Forms.ToolStripMenuItem();
            this.centerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuNavBar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.navBarColor = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarTM = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarHide = new System.Windows.Forms.ToolStripMenuItem();
            this.menuIMG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgFolderRoot = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDisplayFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.imgDisplayReferences = new System.Windows.Forms.ToolStripMenuItem();
            this.imgDisplayWarning = new System.Windows.Forms.ToolStripMenuItem();
            this.imgDisplayText = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator17 = new System.Windows.Forms.ToolStripSeparator();
            this.menuImgInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.openImgFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuImgEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForupdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gotoWebsiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtons = new MarinePlotter.ToolStripEx();
            this.plotButtonRefresh = new System.Windows.Forms.ToolStripButton();
            this.plotButtonFitWorld = new System.Windows.Forms.ToolStripButton();
            this.plotButtonFitChart = new System.Windows.Forms.ToolStripButton();
            this.plotButtonZI = new System.Windows.Forms.ToolStripButton();
            this.plotButtonZO = new System.Windows.Forms.ToolStripButton();
            this.plotToolStripGpsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.plotButtonCF = new System.Windows.Forms.ToolStripButton();
            this.plotButtonFV = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.plotButtonX = new System.Windows.Forms.ToolStripButton();
            this.plotButtonIP = new System.Windows.Forms.ToolStripButton();
            this.plotButtonRR = new System.Windows.Forms.ToolStripButton();
            this.plotButtonRB = new System.Windows.Forms.ToolStripButton();
            this.plotButtonHP = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.plotButtonZR = new System.Windows.Forms.ToolStripButton();
            this.plotButtonZoomPop = new System.Windows.Forms.ToolStripButton();
            this.plotButtonZoomClear = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.labelObject = new System.Windows.Forms.Label();
            this.redXFixToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAIS = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisPortSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmProximity = new System.Windows.Forms.ToolStripMenuItem();
            this.findFormToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomInToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomOutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisTypes = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmCPA = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmDepth = new System.Windows.Forms.ToolStripMenuItem();
            this.tileDownloadAutomatically = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtonMOB = new System.Windows.Forms.ToolStripButton();
            this.buttonDownloadTilesAutomaticallySeparator = new System.Windows.Forms.ToolStripSeparator();
            this.mobToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem28 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAisAutoScale = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtonDownloadTilesAutomatically = new System.Windows.Forms.ToolStripButton();
            this.plotButtonMOBSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncDisplayFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.rncDisplayReference = new System.Windows.Forms.ToolStripMenuItem();
            this.rncDisplayText = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem19 = new System.Windows.Forms.ToolStripSeparator();
            this.alarmAIS = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmGpsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.alarmCrossTrack = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmArrival = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayAisSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuDisplayAisObjects = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayAisObjectsAll = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayAisObjectClosest = new System.Windows.Forms.ToolStripMenuItem();
            this.editMcgSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.plotBrightness = new System.Windows.Forms.ToolStripComboBox();
            this.menuRncPalettes = new System.Windows.Forms.ToolStripMenuItem();
            this.gpsSimulationClear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem33 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMcgEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator24 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMcgInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgDisplayFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator26 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMcgTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgSymbols = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgObjects = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgNode = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mcgNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgNodeMove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator27 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgNodeUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgChain = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mcgChain = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgChainCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgChainAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgChainInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgChainRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgChainDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgChainUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgBoundary = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem34 = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgBoundaryCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgBoundaryAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgBoundaryInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgBoundaryEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgBoundaryRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgBoundaryUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgSoundings = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuSoundings = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem31 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgSoundingUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgPoint = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem57 = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointModify = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem32 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMcgLine = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mcgLineMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem46 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgLineDeleteLine = new System.Windows.Forms.ToolStripMenuItem();
            this.openMcgFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.editMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowing = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayCurrentAlarm = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgNodeMoveNS = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgNodeMoveWE = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgNodeMove45 = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingModify = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineModify = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgArea = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mcgAreaCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaModify = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaAppendChainNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaAppendNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaInsertChainNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaInsertNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaRemoveChain = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaRemoveNode = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem36 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgAreaMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaDeleteArea = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineAppendChainNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineAppendNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineInsertChainNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineInsertNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineRemoveChain = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineRemoveNode = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgNodeCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem37 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgNodeDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMcgCoverage = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem41 = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem42 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem44 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgAreaPunchHole = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgPointShow = new System.Windows.Forms.ToolStripMenuItem();
            this.viewOpenCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageMoveTop = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageMoveLeft = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageMoveBottom = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageMoveRight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem39 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgCoverageMove = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageCreate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem43 = new System.Windows.Forms.ToolStripSeparator();
            this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem45 = new System.Windows.Forms.ToolStripSeparator();
            this.timerCheckForUpdate = new System.Windows.Forms.Timer(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncUpdateMethod = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtonErrors = new System.Windows.Forms.ToolStripButton();
            this.menuRncWarnings = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLogFile = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.googleMapsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem24 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRncClipRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTraceFile = new System.Windows.Forms.ToolStripMenuItem();
            this.traceFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.traceFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.traceFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.traceFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.traceFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.traceDropDownMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.tracerAppend = new System.Windows.Forms.ToolStripMenuItem();
            this.tracerInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.tracerMove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.tracerDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.tracerUndo = new System.Windows.Forms.ToolStripMenuItem();
            this.fileFoldersAllCharts = new System.Windows.Forms.ToolStripMenuItem();
            this.chartFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator23 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator22 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator31 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem55 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem56 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem58 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem10 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem47 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem48 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem49 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem38 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem51 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem52 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem53 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem54 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator32 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem59 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem60 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem61 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem62 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem63 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem64 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator34 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem65 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem66 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem67 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator35 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem68 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem69 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem70 = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgSoundingsMinScale = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem71 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsCM93toMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTestAllChartsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.queryObjects = new System.Windows.Forms.ToolStripMenuItem();
            this.contextCM93 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCM93 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93Select = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93Unselect = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem72 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCM93Convert = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem73 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCM93OpenMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93UnselectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator25 = new System.Windows.Forms.ToolStripSeparator();
            this.menuCM93Center = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93ZoomIn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93ZoomOut = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator33 = new System.Windows.Forms.ToolStripSeparator();
            this.menuRoutePlan = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCM93DisableSelector = new System.Windows.Forms.ToolStripMenuItem();
            this.viewLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgFileSystemWatcher = new System.IO.FileSystemWatcher();
            this.plotCategory = new System.Windows.Forms.ToolStripButton();
            this.userSettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMakeBackupCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsRestoreSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtonVR = new System.Windows.Forms.ToolStripButton();
            this.toolStripMenuItem30 = new System.Windows.Forms.ToolStripSeparator();
            this.timerRouteData = new System.Windows.Forms.Timer(this.components);
            this.navBarRouteSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.navBarRoute = new System.Windows.Forms.ToolStripLabel();
            this.navBarRouteDTG = new System.Windows.Forms.ToolStripLabel();
            this.navBarRouteTTG = new System.Windows.Forms.ToolStripLabel();
            this.navBarRouteETAD = new System.Windows.Forms.ToolStripLabel();
            this.navBarRouteETAT = new System.Windows.Forms.ToolStripLabel();
            this.routeClear = new System.Windows.Forms.ToolStripMenuItem();
            this.tracerClear = new System.Windows.Forms.ToolStripMenuItem();
            this.viewCoastlineSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.viewCoastlineSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgCoverageCreateCustomCell = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMcgValidate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowingVesselCentered = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.plotButtonTT = new System.Windows.Forms.ToolStripDropDownButton();
            this.targetTrackingEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.targetTrackingSelectTarget = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator38 = new System.Windows.Forms.ToolStripSeparator();
            this.targetTrackingAddTarget = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingRemoveTarget = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator39 = new System.Windows.Forms.ToolStripSeparator();
            this.targetTrackingClear = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingSelectLatLon = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingSelectRoutePoint = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingSelectWaypoint = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingSelectAisObject = new System.Windows.Forms.ToolStripMenuItem();
            this.targetTrackingLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowingVesselProgress = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayFollowingVesselEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMcgSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.contextNciTileSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.contextNcvTileSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.nciMenuTileSelectLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuUnselectAllTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuDisableSelector = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuTileSelectLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuUnselectAllTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuDisableSelector = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBasicTilesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuBasicTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBasicTransparencyLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTilesDisplayBasic = new System.Windows.Forms.ToolStripMenuItem();
            this.tileBasicCacheManager = new System.Windows.Forms.ToolStripMenuItem();
            this.menuBasicTileTransparency = new System.Windows.Forms.ToolStripComboBox();
            this.menuNciTilesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuScanAllTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTilesDrawLocations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem75 = new System.Windows.Forms.ToolStripSeparator();
            this.nciMenuEnableRangeSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuSelectT1 = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuSelectT2 = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuSelectRange = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuSelectZoomInPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.nciMenuSelectMoveToCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuEnableRangeSelect = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuSelectT1 = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuSelectT2 = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuSelectRange = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuSelectZoomInPoint = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuSelectMoveToCenter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem81 = new System.Windows.Forms.ToolStripSeparator();
            this.nciMenuUnselectRange = new System.Windows.Forms.ToolStripMenuItem();
            this.ncvMenuUnselectRange = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem82 = new System.Windows.Forms.ToolStripSeparator();
            this.ncvMenuTileEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem77 = new System.Windows.Forms.ToolStripSeparator();
            this.namedLocationsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.McgTransparencyComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.RncTransparencyComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.ImgTransparencyComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator44 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator46 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator48 = new System.Windows.Forms.ToolStripSeparator();
            this.fitChartToViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayChartSequenceSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuDisplayChartSequence = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncRasterize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuXtoolsXyzSoundingsSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuXtoolsXyzSoundings = new System.Windows.Forms.ToolStripMenuItem();
            this.menuChartControlScript = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextNamedLocations = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.namedLocationsMenuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openSettingsBackupFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveSettingsBackupFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolsXyzSoundingsRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsXyzSoundingsClear = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsXyzSoundingsOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNcvTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNcvTileFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator40 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTilesDisplayNCV = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNcvTileCache = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem35 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNcvTileTransparency = new System.Windows.Forms.ToolStripComboBox();
            this.menuNcvTilesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator43 = new System.Windows.Forms.ToolStripSeparator();
            this.ncvMenuTileList = new System.Windows.Forms.ToolStripMenuItem();
            this.viewWorldRectangle = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem18 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgLineGoToChain = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineGoToChainStart = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgLineGoToChainEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem23 = new System.Windows.Forms.ToolStripSeparator();
            this.mcgAreaGoToChain = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaGoToChainStart = new System.Windows.Forms.ToolStripMenuItem();
            this.mcgAreaGoToChainEnd = new System.Windows.Forms.ToolStripMenuItem();
            this.timerStartGpsAis = new System.Windows.Forms.Timer(this.components);
            this.timerResizeRedraw = new System.Windows.Forms.Timer(this.components);
            this.timerPaint = new System.Windows.Forms.Timer(this.components);
            this.markLocationsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem27 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator41 = new System.Windows.Forms.ToolStripSeparator();
            this.toolsXyzSoundingsAutoOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem29 = new System.Windows.Forms.ToolStripSeparator();
            this.trimRangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator47 = new System.Windows.Forms.ToolStripSeparator();
            this.menuENC = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncFolderRoot = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEncInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncDisplayFilter = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEncTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.EncTransparencyComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator42 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEncCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncSymbols = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncObjects = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuEncUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncUpdateAutomatic = new System.Windows.Forms.ToolStripMenuItem();
            this.updateChartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.imgCoordinate = new System.Windows.Forms.ToolStripMenuItem();
            this.tutorialsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.overviewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem74 = new System.Windows.Forms.ToolStripMenuItem();
            this.coastlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.approachToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.habourToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.berthingAnchorageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayAnchorageSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator49 = new System.Windows.Forms.ToolStripSeparator();
            this.menuMessageDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDisplayTrack = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem86 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSelectDownloadTileType2 = new System.Windows.Forms.ToolStripComboBox();
            this.menuDownloadTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectDownloadTileType1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator51 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTileDownloadNew = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTileDownloadAutomatically = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTileDownloadReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.menuTileDownloadUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator21 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTileDownloadDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawSpanTwin = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawSpanTwin = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem79 = new System.Windows.Forms.ToolStripSeparator();
            this.linkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.routeLinkEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.routeLinkModify = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewOnly = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator50 = new System.Windows.Forms.ToolStripSeparator();
            this.showTileNotFoundBasic = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectTilesToView = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator36 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTilesDisplayNCI = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciTileCache = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncTransparencyLabel = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciTileTransparency = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItem78 = new System.Windows.Forms.ToolStripSeparator();
            this.showTileNotFoundNCI = new System.Windows.Forms.ToolStripMenuItem();
            this.showTileNotFoundNCV = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonShowAttributionLinks = new System.Windows.Forms.Button();
            this.tilesBasicList = new System.Windows.Forms.ToolStripComboBox();
            this.labelBusyWait = new System.Windows.Forms.Label();
            this.toolStripMenuItem76 = new System.Windows.Forms.ToolStripSeparator();
            this.menuTilesDrawLocationsEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileMatrixColorDialog = new System.Windows.Forms.ColorDialog();
            this.menuNciSelectAndEditTile = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciSelectAndEditTileWithBackground = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciSelectAndEditTileDefault = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNciSelectAndEditOff = new System.Windows.Forms.ToolStripMenuItem();
            this.textBoxNciTilesToView = new System.Windows.Forms.ToolStripTextBox();
            this.navBar = new MarinePlotter.ToolStripEx();
            this.textBoxNcvTilesToView = new System.Windows.Forms.ToolStripTextBox();
            this.menuNorthUpPosition = new System.Windows.Forms.ToolStripMenuItem();
            this.plotOrientations = new System.Windows.Forms.ToolStripDropDownButton();
            this.northUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.courseUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.headingUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMarinePlotterCOPY = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.helpRunCOPY = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmVoiceAnnounce = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmSounds = new System.Windows.Forms.ToolStripMenuItem();
            this.buttonHeading = new System.Windows.Forms.Button();
            this.menuTopMost = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem80 = new System.Windows.Forms.ToolStripSeparator();
            this.menuNcvEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.contextNcvTileEdit = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem83 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator37 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem87 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem88 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem89 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator45 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem95 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewVMG = new System.Windows.Forms.ToolStripMenuItem();
            this.navBarVMG = new System.Windows.Forms.ToolStripLabel();
            this.menuImgToKap = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.clippingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgClipRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgMakeRectangle = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawRegion = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem84 = new System.Windows.Forms.ToolStripSeparator();
            this.menuImgMakePolygon = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgRasterize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgClippingRegionClear = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgUseReferences = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator52 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem85 = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmsDisplayCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.openCoastlineSegementsFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveCoastlineSegmentsFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.viewSegmentsFile = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineFileNew = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineFileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineFileSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineFileSaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineFileClose = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem91 = new System.Windows.Forms.ToolStripSeparator();
            this.tileCoastlineFileDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSegment = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineSegmentAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineSegmentRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.tileCoastlineSegmentClear = new System.Windows.Forms.ToolStripMenuItem();
            this.alarmResetAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem40 = new System.Windows.Forms.ToolStripSeparator();
            this.menuNcoTilesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.contextNcoEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem96 = new System.Windows.Forms.ToolStripSeparator();
            this.contextNcoCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.contextNcoCut = new System.Windows.Forms.ToolStripMenuItem();
            this.contextNcoPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem94 = new System.Windows.Forms.ToolStripSeparator();
            this.contextNcoDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.saveNcoExportFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openNcoImportFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.menuNcoTiles = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoDraw = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoDrawSoundings = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator53 = new System.Windows.Forms.ToolStripSeparator();
            this.tilesNcoManager = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem90 = new System.Windows.Forms.ToolStripSeparator();
            this.tilesNcoTransparency = new System.Windows.Forms.ToolStripMenuItem();
            this.menuNcoTransparency = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripMenuItem92 = new System.Windows.Forms.ToolStripSeparator();
            this.tilesNcoFileInformation = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoRestore = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem97 = new System.Windows.Forms.ToolStripSeparator();
            this.tilesNcoExport = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoImport = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
            this.tilesNcoEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.tilesNcoPlaceNames = new System.Windows.Forms.ToolStripMenuItem();
            this.folderNcoBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.rescaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileNcoFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator54 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAisTail = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisDrawRangeRing = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisHighlight = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem93 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem99 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem101 = new System.Windows.Forms.ToolStripSeparator();
            this.menuAisSetScanRange = new System.Windows.Forms.ToolStripMenuItem();
            this.comboBoxAisScanRange = new System.Windows.Forms.ToolStripComboBox();
            this.plotGoogleMapsTileVersion = new System.Windows.Forms.ToolStripButton();
            this.labelPlotXY = new System.Windows.Forms.Label();
            this.menuImgAligner = new System.Windows.Forms.ToolStripMenuItem();
            this.plotButtonInternet = new System.Windows.Forms.ToolStripButton();
            this.catalogueConvertToIMG = new System.Windows.Forms.ToolStripMenuItem();
            this.imgFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.openKapFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.toolStripSeparator55 = new System.Windows.Forms.ToolStripSeparator();
            this.fileCataloguesSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.fileRebuildMasterCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeChartCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.fileListAllMissingChartCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.labelRemakingFolderCatalogues = new System.Windows.Forms.Label();
            this.fileRebuildAllMasterCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRebuildEncMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRebuildMcgMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRebuildRncMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRebuildImgMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeAllMasterCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeEncMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeMcgMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeRncMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileRemakeImgMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCatalogues = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCatalogueENC = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCatalogueMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCatalogueRNC = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCatalogueIMG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncDrawRectangles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncDrawRectanglesByPurpose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncDrawRectanglesByScale = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncDrawRectanglesByArea = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawRectangles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawRectanglesByPurpose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawRectanglesByScale = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgDrawRectanglesByArea = new System.Windows.Forms.ToolStripMenuItem();
            this.editHeaderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem102 = new System.Windows.Forms.ToolStripSeparator();
            this.saveKapFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.openTilesetFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tileCacheFolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.saveTilesetFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.editTheChartCataloguesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEditCatalogueDirectoriesENC = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEditCatalogueDirectoriesMCG = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEditCatalogueDirectoriesRNC = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEditCatalogueDirectoriesIMG = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgDrawRectangles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgDrawRectanglesByPurpose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgDrawRectanglesByScale = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgDrawRectanglesByArea = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawRectangles = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawRectanglesByPurpose = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawRectanglesByScale = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncDrawRectanglesByArea = new System.Windows.Forms.ToolStripMenuItem();
            this.fileEnableCataloguesAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem22 = new System.Windows.Forms.ToolStripSeparator();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAisSimulator = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem25 = new System.Windows.Forms.ToolStripSeparator();
            this.routeHide = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem98 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem100 = new System.Windows.Forms.ToolStripSeparator();
            this.viewKeepTheDisplayOn = new System.Windows.Forms.ToolStripMenuItem();
            this.menuToolsReviseErrorReportingSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.menuToolsReviseErrorReporting = new System.Windows.Forms.ToolStripMenuItem();
            this.menuEncOpenMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImgOpenMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMcgOpenMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRncOpenMasterCatalogue = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsChartSizeScan = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripContainer.BottomToolStripPanel.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.LeftToolStripPanel.SuspendLayout();
            this.toolStripContainer.RightToolStripPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.plotInfoBar.SuspendLayout();
            this.plotButtons.SuspendLayout();
            this.navBar.SuspendLayout();
            this.menuStrip.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenuNavBar.SuspendLayout();
            this.contextMcgCoverage.SuspendLayout();
            this.contextMcgNode.SuspendLayout();
            this.contextMcgChain.SuspendLayout();
            this.contextMcgBoundary.SuspendLayout();
            this.contextMcgSoundings.SuspendLayout();
            this.contextMcgPoint.SuspendLayout();
            this.contextMcgLine.SuspendLayout();
            this.contextMcgArea.SuspendLayout();
            this.contextCM93.SuspendLayout();
            this.contextNciTileSelect.SuspendLayout();
            this.contextNcvTileSelect.SuspendLayout();
            this.contextNcvTileEdit.SuspendLayout();
            this.contextNamedLocations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.plot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mcgFileSystemWatcher)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripContainer
            // 
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonHeading);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonShowAttributionLinks);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonStopActivity);
            this.toolStripContainer.ContentPanel.Controls.Add(this.progressBar);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelWait);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelBusyWait);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelRemakingFolderCatalogues);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelData);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelObject);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelRangeRing);
            this.toolStripContainer.ContentPanel.Controls.Add(this.labelPlotXY);
            this.toolStripContainer.ContentPanel.Controls.Add(this.buttonRebuild);
            this.toolStripContainer.ContentPanel.Controls.Add(this.plot);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(640, 506);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // toolStripContainer.LeftToolStripPanel
            // 
            this.toolStripContainer.LeftToolStripPanel.Controls.Add(this.plotButtons);
            this.toolStripContainer.Location = new System.Drawing.Point(0, 24);
            this.toolStripContainer.Name = "toolStripContainer";
            // 
            // toolStripContainer.RightToolStripPanel
            // 
            this.toolStripContainer.RightToolStripPanel.Controls.Add(this.navBar);
            this.toolStripContainer.Size = new System.Drawing.Size(724, 557);
            this.toolStripContainer.TabIndex = 0;
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.plotInfoBar);
            // 
            // buttonHeading
            // 
            this.buttonHeading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHeading.BackColor = System.Drawing.Color.Yellow;
            this.buttonHeading.Location = new System.Drawing.Point(550, 8);
            this.buttonHeading.Name = "buttonHeading";
            this.buttonHeading.Size = new System.Drawing.Size(82, 23);
            this.buttonHeading.TabIndex = 12;
            this.buttonHeading.Text = "Course-Up";
            this.buttonHeading.UseVisualStyleBackColor = false;
            this.buttonHeading.Visible = false;
            this.buttonHeading.Click += new System.EventHandler(this.Plot_OrentationClicked);
            // 
            // buttonShowAttributionLinks
            // 
            this.buttonShowAttributionLinks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonShowAttributionLinks.Location = new System.Drawing.Point(550, 475);
            this.buttonShowAttributionLinks.Name = "buttonShowAttributionLinks";
            this.buttonShowAttributionLinks.Size = new System.Drawing.Size(82, 23);
            this.buttonShowAttributionLinks.TabIndex = 11;
            this.buttonShowAttributionLinks.Text = "Attribution";
            this.buttonShowAttributionLinks.UseVisualStyleBackColor = true;
            this.buttonShowAttributionLinks.Visible = false;
            this.buttonShowAttributionLinks.Click += new System.EventHandler(this.Link_ShowAttributionLinks);
            // 
            // buttonStopActivity
            // 
            this.buttonStopActivity.Location = new System.Drawing.Point(316, 26);
            this.buttonStopActivity.Name = "buttonStopActivity";
            this.buttonStopActivity.Size = new System.Drawing.Size(75, 23);
            this.buttonStopActivity.TabIndex = 10;
            this.buttonStopActivity.Text = "Stop";
            this.buttonStopActivity.UseVisualStyleBackColor = true;
            this.buttonStopActivity.Visible = false;
            this.buttonStopActivity.Click += new System.EventHandler(this.Button_Stop);
            this.buttonStopActivity.MouseEnter += new System.EventHandler(this.Button_StopEnter);
            this.buttonStopActivity.MouseLeave += new System.EventHandler(this.Button_StopLeave);
            this.buttonStopActivity.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Button_StopMouseMove);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(8, 30);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(300, 16);
            this.progressBar.TabIndex = 9;
            this.progressBar.Visible = false;
            // 
            // labelWait
            // 
            this.labelWait.AutoSize = true;
            this.labelWait.BackColor = System.Drawing.SystemColors.Info;
            this.labelWait.Location = new System.Drawing.Point(8, 8);
            this.labelWait.Name = "labelWait";
            this.labelWait.Size = new System.Drawing.Size(0, 13);
            this.labelWait.TabIndex = 8;
            this.labelWait.Visible = false;
            // 
            // labelBusyWait
            // 
            this.labelBusyWait.AutoSize = true;
            this.labelBusyWait.BackColor = System.Drawing.SystemColors.Info;
            this.labelBusyWait.Location = new System.Drawing.Point(8, 56);
            this.labelBusyWait.Name = "labelBusyWait";
            this.labelBusyWait.Size = new System.Drawing.Size(0, 13);
            this.labelBusyWait.TabIndex = 7;
            this.labelBusyWait.Visible = false;
            // 
            // labelRemakingFolderCatalogues
            // 
            this.labelRemakingFolderCatalogues.AutoSize = true;
            this.labelRemakingFolderCatalogues.BackColor = System.Drawing.SystemColors.Info;
            this.labelRemakingFolderCatalogues.Location = new System.Drawing.Point(8, 80);
            this.labelRemakingFolderCatalogues.Name = "labelRemakingFolderCatalogues";
            this.labelRemakingFolderCatalogues.Size = new System.Drawing.Size(0, 13);
            this.labelRemakingFolderCatalogues.TabIndex = 6;
            this.labelRemakingFolderCatalogues.Visible = false;
            // 
            // labelData
            // 
            this.labelData.AutoSize = true;
            this.labelData.BackColor = System.Drawing.SystemColors.Info;
            this.labelData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelData.Location = new System.Drawing.Point(0, 0);
            this.labelData.Name = "labelData";
            this.labelData.Size = new System.Drawing.Size(2, 15);
            this.labelData.TabIndex = 5;
            this.labelData.Visible = false;
            // 
            // labelObject
            // 
            this.labelObject.AutoSize = true;
            this.labelObject.BackColor = System.Drawing.SystemColors.Info;
            this.labelObject.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.labelObject.Location = new System.Drawing.Point(0, 0);
            this.labelObject.Name = "labelObject";
            this.labelObject.Size = new System.Drawing.Size(2, 15);
            this.labelObject.TabIndex = 4;
            this.labelObject.Visible = false;
            // 
            // labelRangeRing
            // 
            this.labelRangeRing.AutoSize = true;
            this.labelRangeRing.BackColor = System.Drawing.SystemColors.Info;
            this.labelRangeRing.Location = new System.Drawing.Point(0, 0);
            this.labelRangeRing.Name = "labelRangeRing";
            this.labelRangeRing.Size = new System.Drawing.Size(0, 13);
            this.labelRangeRing.TabIndex = 13;
            this.labelRangeRing.Visible = false;
            // 
            // labelPlotXY
            // 
            this.labelPlotXY.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelPlotXY.AutoSize = true;
            this.labelPlotXY.Location = new System.Drawing.Point(8, 485);
            this.labelPlotXY.Name = "labelPlotXY";
            this.labelPlotXY.Size = new System.Drawing.Size(0, 13);
            this.labelPlotXY.TabIndex = 14;
            this.labelPlotXY.Visible = false;
            // 
            // buttonRebuild
            // 
            this.buttonRebuild.Location = new System.Drawing.Point(8, 104);
            this.buttonRebuild.Name = "buttonRebuild";
            this.buttonRebuild.Size = new System.Drawing.Size(75, 23);
            this.buttonRebuild.TabIndex = 15;
            this.buttonRebuild.Text = "Rebuild";
            this.buttonRebuild.UseVisualStyleBackColor = true;
            this.buttonRebuild.Visible = false;
            // 
            // plot
            // 
            this.plot.BackColor = System.Drawing.Color.Gray;
            this.plot.ContextMenuStrip = this.contextMenuStrip;
            this.plot.Cursor = System.Windows.Forms.Cursors.Hand;
            this.plot.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plot.Location = new System.Drawing.Point(0, 0);
            this.plot.Name = "plot";
            this.plot.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.plot.Size = new System.Drawing.Size(640, 506);
            this.plot.TabIndex = 3;
            this.plot.TabStop = false;
            this.plot.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.Plot_LoadCompleted);
            this.plot.Paint += new System.Windows.Forms.PaintEventHandler(this.Plot_Paint);
            this.plot.DoubleClick += new System.EventHandler(this.Plot_DoubleClick);
            this.plot.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Plot_MouseDown);
            this.plot.MouseEnter += new System.EventHandler(this.Plot_MouseEnter);
            this.plot.MouseLeave += new System.EventHandler(this.Plot_MouseLeave);
            this.plot.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Plot_MouseMove);
            this.plot.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Plot_MouseUp);
            this.plot.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Plot_MouseWheel);
            this.plot.Validating += new System.ComponentModel.CancelEventHandler(this.Plot_Validating);
            this.plot.Validated += new System.EventHandler(this.Plot_Validated);
            // 
            // plotInfoBar
            // 
            this.plotInfoBar.Dock = System.Windows.Forms.DockStyle.None;
            this.plotInfoBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.plotCategory,
            this.toolStripSeparator44,
            this.plotScaleComboBox,
            this.plotBrightness,
            this.plotDistanceUnits,
            this.plotDMS,
            this.toolStripSeparator46,
            this.plotLatitude,
            this.plotLongitude,
            this.toolStripSeparator48,
            this.plotOrientations,
            this.plotGoogleMapsTileVersion,
            this.plotButtonErrors,
            this.plotButtonInternet});
            this.plotInfoBar.Location = new System.Drawing.Point(3, 0);
            this.plotInfoBar.Name = "plotInfoBar";
            this.plotInfoBar.TabIndex = 0;
            // 
            // plotCategory
            // 
            this.plotCategory.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotCategory.Name = "plotCategory";
            this.plotCategory.Text = "Standard Display";
            this.plotCategory.ToolTipText = "Chart display filter";
            this.plotCategory.Click += new System.EventHandler(this.ENC_DisplayFilter);
            // 
            // toolStripSeparator44
            // 
            this.toolStripSeparator44.Name = "toolStripSeparator44";
            // 
            // plotScaleComboBox
            // 
            this.plotScaleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plotScaleComboBox.Name = "plotScaleComboBox";
            this.plotScaleComboBox.Size = new System.Drawing.Size(50, 23);
            this.plotScaleComboBox.ToolTipText = "Scale level";
            this.plotScaleComboBox.SelectedIndexChanged += new System.EventHandler(this.PlotToolStrip_SetScale);
            this.plotScaleComboBox.DropDown += new System.EventHandler(this.PlotToolStrip_ScaleDropDown);
            // 
            // plotBrightness
            // 
            this.plotBrightness.Items.AddRange(new object[] {
            "Day",
            "Dusk",
            "Night"});
            this.plotBrightness.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plotBrightness.Name = "plotBrightness";
            this.plotBrightness.Size = new System.Drawing.Size(75, 23);
            this.plotBrightness.ToolTipText = "Brightness";
            this.plotBrightness.SelectedIndexChanged += new System.EventHandler(this.PlotToolStrip_BrightnessChanged);
            // 
            // plotDistanceUnits
            // 
            this.plotDistanceUnits.Items.AddRange(new object[] {
            "NM",
            "SM",
            "km",
            "m",
            "ft"});
            this.plotDistanceUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plotDistanceUnits.Name = "plotDistanceUnits";
            this.plotDistanceUnits.Size = new System.Drawing.Size(50, 23);
            this.plotDistanceUnits.ToolTipText = "Distance units";
            this.plotDistanceUnits.SelectedIndexChanged += new System.EventHandler(this.PlotToolStrip_DistanceUnitsChanged);
            // 
            // plotDMS
            // 
            this.plotDMS.Items.AddRange(new object[] {
            "Degrees",
            "Minutes",
            "Seconds"});
            this.plotDMS.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.plotDMS.Name = "plotDMS";
            this.plotDMS.Size = new System.Drawing.Size(75, 23);
            this.plotDMS.ToolTipText = "Coordinate format";
            this.plotDMS.SelectedIndexChanged += new System.EventHandler(this.PlotToolStrip_DMS);
            // 
            // toolStripSeparator46
            // 
            this.toolStripSeparator46.Name = "toolStripSeparator46";
            // 
            // plotLatitude
            // 
            this.plotLatitude.Name = "plotLatitude";
            this.plotLatitude.Text = "Latitude";
            this.plotLatitude.ToolTipText = "Latitude";
            // 
            // plotLongitude
            // 
            this.plotLongitude.Name = "plotLongitude";
            this.plotLongitude.Text = "Longitude";
            this.plotLongitude.ToolTipText = "Longitude";
            // 
            // toolStripSeparator48
            // 
            this.toolStripSeparator48.Name = "toolStripSeparator48";
            // 
            // plotOrientations
            // 
            this.plotOrientations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.northUpToolStripMenuItem,
            this.courseUpToolStripMenuItem,
            this.headingUpToolStripMenuItem});
            this.plotOrientations.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotOrientations.Name = "plotOrientations";
            this.plotOrientations.Text = "&North-Up";
            this.plotOrientations.ToolTipText = "Plot orientation";
            this.plotOrientations.DropDownOpening += new System.EventHandler(this.Plot_DropDownOpening);
            // 
            // northUpToolStripMenuItem
            // 
            this.northUpToolStripMenuItem.Name = "northUpToolStripMenuItem";
            this.northUpToolStripMenuItem.Text = "&North-Up";
            this.northUpToolStripMenuItem.Click += new System.EventHandler(this.Plot_Orientation_North_Up);
            // 
            // courseUpToolStripMenuItem
            // 
            this.courseUpToolStripMenuItem.Name = "courseUpToolStripMenuItem";
            this.courseUpToolStripMenuItem.Text = "&Course-Up";
            this.courseUpToolStripMenuItem.Click += new System.EventHandler(this.Plot_Orientation_Course_Up);
            // 
            // headingUpToolStripMenuItem
            // 
            this.headingUpToolStripMenuItem.Name = "headingUpToolStripMenuItem";
            this.headingUpToolStripMenuItem.Text = "&Heading-Up";
            this.headingUpToolStripMenuItem.Click += new System.EventHandler(this.Plot_Orientation_Heading_Up);
            // 
            // plotGoogleMapsTileVersion
            // 
            this.plotGoogleMapsTileVersion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotGoogleMapsTileVersion.Name = "plotGoogleMapsTileVersion";
            this.plotGoogleMapsTileVersion.Text = "";
            this.plotGoogleMapsTileVersion.ToolTipText = "GoogleMaps tile version";
            this.plotGoogleMapsTileVersion.Visible = false;
            this.plotGoogleMapsTileVersion.Click += new System.EventHandler(this.Plot_GoogleMapsTileVersion);
            // 
            // plotButtonErrors
            // 
            this.plotButtonErrors.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonErrors.Enabled = false;
            this.plotButtonErrors.Image = this.bitmapDataErrors0;
            this.plotButtonErrors.Name = "plotButtonErrors";
            this.plotButtonErrors.Text = "[E]";
            this.plotButtonErrors.ToolTipText = "Error log";
            this.plotButtonErrors.Click += new System.EventHandler(this.View_ErrorLog);
            // 
            // plotButtonInternet
            // 
            this.plotButtonInternet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonInternet.Image = this.bitmapInternetOff;
            this.plotButtonInternet.Name = "plotButtonInternet";
            this.plotButtonInternet.Text = "Internet";
            this.plotButtonInternet.ToolTipText = "Internet connection";
            // 
            // plotButtons
            // 
            this.plotButtons.Dock = System.Windows.Forms.DockStyle.None;
            this.plotButtons.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.plotButtons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.plotButtonRefresh,
            this.plotButtonFitWorld,
            this.plotButtonFitChart,
            this.plotButtonZI,
            this.plotButtonZO,
            this.plotToolStripGpsSeparator,
            this.plotButtonCF,
            this.plotButtonFV,
            this.plotButtonTT,
            this.plotButtonMOB,
            this.plotButtonMOBSeparator,
            this.plotButtonVR,
            this.toolStripSeparator5,
            this.plotButtonX,
            this.plotButtonIP,
            this.plotButtonRR,
            this.plotButtonRB,
            this.plotButtonHP,
            this.toolStripSeparator7,
            this.plotButtonZR,
            this.plotButtonZoomPop,
            this.plotButtonZoomClear,
            this.toolStripSeparator19,
            this.plotButtonDownloadTilesAutomatically,
            this.buttonDownloadTilesAutomaticallySeparator});
            this.plotButtons.Location = new System.Drawing.Point(0, 3);
            this.plotButtons.Name = "plotButtons";
            this.plotButtons.TabIndex = 0;
            // 
            // plotButtonRefresh
            // 
            this.plotButtonRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonRefresh.Name = "plotButtonRefresh";
            this.plotButtonRefresh.Text = "[R]";
            this.plotButtonRefresh.ToolTipText = "Refresh the plot";
            this.plotButtonRefresh.Click += new System.EventHandler(this.PlotToolStrip_Refresh);
            // 
            // plotButtonFitWorld
            // 
            this.plotButtonFitWorld.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonFitWorld.Name = "plotButtonFitWorld";
            this.plotButtonFitWorld.Text = "W";
            this.plotButtonFitWorld.ToolTipText = "Fit the world to the view";
            this.plotButtonFitWorld.Click += new System.EventHandler(this.PlotToolStrip_FitWorldToView);
            // 
            // plotButtonFitChart
            // 
            this.plotButtonFitChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonFitChart.Name = "plotButtonFitChart";
            this.plotButtonFitChart.Text = "C";
            this.plotButtonFitChart.ToolTipText = "Fit the charts to the view";
            this.plotButtonFitChart.Click += new System.EventHandler(this.PlotToolStrip_FitChartsToView);
            // 
            // plotButtonZI
            // 
            this.plotButtonZI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonZI.Name = "plotButtonZI";
            this.plotButtonZI.Text = "+";
            this.plotButtonZI.ToolTipText = "Zoom in";
            this.plotButtonZI.Click += new System.EventHandler(this.PlotToolStrip_Magnify2X);
            // 
            // plotButtonZO
            // 
            this.plotButtonZO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonZO.Name = "plotButtonZO";
            this.plotButtonZO.Text = "-";
            this.plotButtonZO.ToolTipText = "Zoom out";
            this.plotButtonZO.Click += new System.EventHandler(this.PlotToolStrip_Demagnify2X);
            // 
            // plotToolStripGpsSeparator
            // 
            this.plotToolStripGpsSeparator.Name = "plotToolStripGpsSeparator";
            // 
            // plotButtonCF
            // 
            this.plotButtonCF.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonCF.Name = "plotButtonCF";
            this.plotButtonCF.Text = "CF";
            this.plotButtonCF.ToolTipText = "Center on the GPS fix";
            this.plotButtonCF.Click += new System.EventHandler(this.PlotToolStrip_CenterFix);
            // 
            // plotButtonFV
            // 
            this.plotButtonFV.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonFV.Image = this.bitmapImageFSOff;
            this.plotButtonFV.Name = "plotButtonFV";
            this.plotButtonFV.Text = "FV";
            this.plotButtonFV.ToolTipText = "Follow the vessel";
            this.plotButtonFV.Click += new System.EventHandler(this.Display_FollowVesselEnabled);
            // 
            // plotButtonTT
            // 
            this.plotButtonTT.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.targetTrackingEnabled,
            this.toolStripSeparator12,
            this.targetTrackingSelectTarget,
            this.toolStripSeparator38,
            this.targetTrackingAddTarget,
            this.targetTrackingRemoveTarget,
            this.toolStripSeparator39,
            this.targetTrackingClear,
            this.targetTrackingLabels});
            this.plotButtonTT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonTT.Image = this.bitmapImageTTOff;
            this.plotButtonTT.Name = "plotButtonTT";
            this.plotButtonTT.Text = "TT";
            this.plotButtonTT.ToolTipText = "Target tracking";
            this.plotButtonTT.DropDownOpening += new System.EventHandler(this.TargetTracking_DropdownOpening);
            // 
            // targetTrackingEnabled
            // 
            this.targetTrackingEnabled.Name = "targetTrackingEnabled";
            this.targetTrackingEnabled.Text = "&Enabled";
            this.targetTrackingEnabled.Click += new System.EventHandler(this.TargetTracking_Enabled);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            // 
            // targetTrackingSelectTarget
            // 
            this.targetTrackingSelectTarget.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.targetTrackingSelectLatLon,
            this.targetTrackingSelectWaypoint,
            this.targetTrackingSelectRoutePoint,
            this.targetTrackingSelectAisObject});
            this.targetTrackingSelectTarget.Name = "targetTrackingSelectTarget";
            this.targetTrackingSelectTarget.Text = "&Select a target";
            // 
            // targetTrackingSelectLatLon
            // 
            this.targetTrackingSelectLatLon.Name = "targetTrackingSelectLatLon";
            this.targetTrackingSelectLatLon.Text = "&Lat/lon";
            this.targetTrackingSelectLatLon.Click += new System.EventHandler(this.TargetTracking_SelectLatLon);
            // 
            // targetTrackingSelectWaypoint
            // 
            this.targetTrackingSelectWaypoint.Name = "targetTrackingSelectWaypoint";
            this.targetTrackingSelectWaypoint.Text = "&Waypoint";
            this.targetTrackingSelectWaypoint.Click += new System.EventHandler(this.TargetTracking_SelectWaypoint);
            // 
            // targetTrackingSelectRoutePoint
            // 
            this.targetTrackingSelectRoutePoint.Name = "targetTrackingSelectRoutePoint";
            this.targetTrackingSelectRoutePoint.Text = "&Route point";
            this.targetTrackingSelectRoutePoint.Click += new System.EventHandler(this.TargetTracking_SelectRoutePoint);
            // 
            // targetTrackingSelectAisObject
            // 
            this.targetTrackingSelectAisObject.Name = "targetTrackingSelectAisObject";
            this.targetTrackingSelectAisObject.Text = "&AIS target";
            this.targetTrackingSelectAisObject.Click += new System.EventHandler(this.TargetTracking_SelectAisTarget);
            // 
            // toolStripSeparator38
            // 
            this.toolStripSeparator38.Name = "toolStripSeparator38";
            // 
            // targetTrackingAddTarget
            // 
            this.targetTrackingAddTarget.Name = "targetTrackingAddTarget";
            this.targetTrackingAddTarget.Text = "&Add the target";
            this.targetTrackingAddTarget.Click += new System.EventHandler(this.TargetTracking_AddTarget);
            // 
            // targetTrackingRemoveTarget
            // 
            this.targetTrackingRemoveTarget.Name = "targetTrackingRemoveTarget";
            this.targetTrackingRemoveTarget.Text = "&Remove the target";
            this.targetTrackingRemoveTarget.Click += new System.EventHandler(this.TargetTracking_RemoveTarget);
            // 
            // toolStripSeparator39
            // 
            this.toolStripSeparator39.Name = "toolStripSeparator39";
            // 
            // targetTrackingClear
            // 
            this.targetTrackingClear.Name = "targetTrackingClear";
            this.targetTrackingClear.Text = "&Clear";
            this.targetTrackingClear.Click += new System.EventHandler(this.TargetTracking_Clear);
            // 
            // targetTrackingLabels
            // 
            this.targetTrackingLabels.Name = "targetTrackingLabels";
            this.targetTrackingLabels.Text = "&Labels";
            this.targetTrackingLabels.Click += new System.EventHandler(this.TargetTracking_Labels);
            // 
            // plotButtonMOB
            // 
            this.plotButtonMOB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonMOB.Name = "plotButtonMOB";
            this.plotButtonMOB.Text = "MOB";
            this.plotButtonMOB.ToolTipText = "Man overboard";
            this.plotButtonMOB.Click += new System.EventHandler(this.Plot_MOB);
            // 
            // plotButtonMOBSeparator
            // 
            this.plotButtonMOBSeparator.Name = "plotButtonMOBSeparator";
            // 
            // plotButtonVR
            // 
            this.plotButtonVR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonVR.Image = global::MarinePlotter.Properties.Resources.ImageVRR;
            this.plotButtonVR.Name = "plotButtonVR";
            this.plotButtonVR.Text = "VR";
            this.plotButtonVR.ToolTipText = "Vessel RR\r\nEnable";
            this.plotButtonVR.Click += new System.EventHandler(this.PlotToolStrip_VesselRangeRing);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            // 
            // plotButtonX
            // 
            this.plotButtonX.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonX.Enabled = false;
            this.plotButtonX.Name = "plotButtonX";
            this.plotButtonX.Text = "X";
            this.plotButtonX.ToolTipText = "Cancel the mouse mode";
            this.plotButtonX.Click += new System.EventHandler(this.PlotToolStrip_ClearMouseModal);
            // 
            // plotButtonIP
            // 
            this.plotButtonIP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonIP.Image = this.bitmapImagePickerOff;
            this.plotButtonIP.Name = "plotButtonIP";
            this.plotButtonIP.Text = "IP";
            this.plotButtonIP.ToolTipText = "Information picker";
            this.plotButtonIP.Click += new System.EventHandler(this.PlotToolStrip_InformationPickerENC);
            // 
            // plotButtonRR
            // 
            this.plotButtonRR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonRR.Image = global::MarinePlotter.Properties.Resources.ImageRR;
            this.plotButtonRR.Name = "plotButtonRR";
            this.plotButtonRR.Text = "RR";
            this.plotButtonRR.ToolTipText = "Range Ring\r\nEnable";
            this.plotButtonRR.Click += new System.EventHandler(this.PlotToolStrip_RangeRing);
            // 
            // plotButtonRB
            // 
            this.plotButtonRB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonRB.Image = this.bitmapImageRBOff;
            this.plotButtonRB.Name = "plotButtonRB";
            this.plotButtonRB.Text = "RB";
            this.plotButtonRB.ToolTipText = "Range and bearing";
            this.plotButtonRB.Click += new System.EventHandler(this.PlotToolStrip_RangeBearing);
            // 
            // plotButtonHP
            // 
            this.plotButtonHP.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonHP.Image = this.bitmapImageHandOff;
            this.plotButtonHP.Name = "plotButtonHP";
            this.plotButtonHP.Text = "HP";
            this.plotButtonHP.ToolTipText = "Pan";
            this.plotButtonHP.Click += new System.EventHandler(this.PlotToolStrip_HandButtonClicked);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            // 
            // plotButtonZR
            // 
            this.plotButtonZR.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonZR.Image = this.bitmapImageZrOff;
            this.plotButtonZR.Name = "plotButtonZR";
            this.plotButtonZR.Text = "ZR";
            this.plotButtonZR.ToolTipText = "Zoom to a rectangle";
            this.plotButtonZR.Click += new System.EventHandler(this.PlotToolStrip_ZoomInSelect);
            // 
            // plotButtonZoomPop
            // 
            this.plotButtonZoomPop.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonZoomPop.Enabled = false;
            this.plotButtonZoomPop.Name = "plotButtonZoomPop";
            this.plotButtonZoomPop.Text = "<";
            this.plotButtonZoomPop.ToolTipText = "Prior view";
            this.plotButtonZoomPop.Click += new System.EventHandler(this.PlotToolStrip_ZoomPrior);
            // 
            // plotButtonZoomClear
            // 
            this.plotButtonZoomClear.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.plotButtonZoomClear.Enabled = false;
            this.plotButtonZoomClear.Name = "plotButtonZoomClear";
            this.plotButtonZoomClear.Text = "<<";
            this.plotButtonZoomClear.ToolTipText = "Clear the prior views";
            this.plotButtonZoomClear.Click += new System.EventHandler(this.PlotToolStrip_ZoomClear);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            // 
            // plotButtonDownloadTilesAutomatically
            // 
            this.plotButtonDownloadTilesAutomatically.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.plotButtonDownloadTilesAutomatically.Image = this.bitmapImageDTAOff;
            this.plotButtonDownloadTilesAutomatically.Name = "plotButtonDownloadTilesAutomatically";
            this.plotButtonDownloadTilesAutomatically.Text = "DTA";
            this.plotButtonDownloadTilesAutomatically.ToolTipText = "Download tiles automatically";
            this.plotButtonDownloadTilesAutomatically.Click += new System.EventHandler(this.PlotContext_DownloadTilesAutomatically);
            // 
            // buttonDownloadTilesAutomaticallySeparator
            // 
            this.buttonDownloadTilesAutomaticallySeparator.Name = "buttonDownloadTilesAutomaticallySeparator";
            // 
            // navBar
            // 
            this.navBar.BackColor = System.Drawing.Color.LightGray;
            this.navBar.ContextMenuStrip = this.contextMenuNavBar;
            this.navBar.Dock = System.Windows.Forms.DockStyle.None;
            this.navBar.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            this.navBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.navBarOptions,
            this.toolStripSeparator14,
            this.navBarPositon,
            this.navBarLat,
            this.navBarLon,
            this.navBarWaypointSeparator,
            this.navBarWaypoint,
            this.navBarWaypointName,
            this.navBarWaypointCTS,
            this.navBarWaypointDTG,
            this.navBarWaypointTTG,
            this.toolStripSeparator15,
            this.navBarCOG,
            this.navBarSOG,
            this.navBarVMG,
            this.toolStripSeparator16,
            this.navBarVariation,
            this.navBarCrossTrackSeparator,
            this.navBarCrossTrack,
            this.navBarSteer,
            this.navBarXTK,
            this.navBarRouteSeparator,
            this.navBarRoute,
            this.navBarRouteDTG,
            this.navBarRouteTTG,
            this.navBarRouteETAD,
            this.navBarRouteETAT});
            this.navBar.Location = new System.Drawing.Point(0, 3);
            this.navBar.Name = "navBar";
            this.navBar.TabIndex = 0;
            // 
            // navBarOptions
            // 
            this.navBarOptions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.navBarBackColor,
            this.navBarDegrees,
            this.hideToolStripMenuItem});
            this.navBarOptions.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.navBarOptions.Name = "navBarOptions";
            this.navBarOptions.Text = "Options";
            this.navBarOptions.DropDownOpening += new System.EventHandler(this.Menu_NavBarOptionsDropDownOpening);
            // 
            // navBarBackColor
            // 
            this.navBarBackColor.Name = "navBarBackColor";
            this.navBarBackColor.Text = "&Back colour...";
            this.navBarBackColor.Click += new System.EventHandler(this.Menu_NavBarBackColor);
            // 
            // navBarDegrees
            // 
            this.navBarDegrees.Name = "navBarDegrees";
            this.navBarDegrees.Text = "&Show ºM";
            this.navBarDegrees.Click += new System.EventHandler(this.Menu_NavBarCourse);
            // 
            // hideToolStripMenuItem
            // 
            this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
            this.hideToolStripMenuItem.Text = "&Hide";
            this.hideToolStripMenuItem.Click += new System.EventHandler(this.Menu_NavBarHide);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            // 
            // navBarPositon
            // 
            this.navBarPositon.Name = "navBarPositon";
            this.navBarPositon.Text = "Position";
            // 
            // navBarLat
            // 
            this.navBarLat.Name = "navBarLat";
            this.navBarLat.Text = "";
            // 
            // navBarLon
            // 
            this.navBarLon.Name = "navBarLon";
            this.navBarLon.Text = "";
            // 
            // navBarWaypointSeparator
            // 
            this.navBarWaypointSeparator.Name = "navBarWaypointSeparator";
            // 
            // navBarWaypoint
            // 
            this.navBarWaypoint.Name = "navBarWaypoint";
            this.navBarWaypoint.Text = "Waypoint";
            // 
            // navBarWaypointName
            // 
            this.navBarWaypointName.Name = "navBarWaypointName";
            this.navBarWaypointName.Text = "---";
            // 
            // navBarWaypointCTS
            // 
            this.navBarWaypointCTS.Name = "navBarWaypointCTS";
            this.navBarWaypointCTS.Text = "- CTS -";
            // 
            // navBarWaypointDTG
            // 
            this.navBarWaypointDTG.Name = "navBarWaypointDTG";
            this.navBarWaypointDTG.Text = "- DTG -";
            // 
            // navBarWaypointTTG
            // 
            this.navBarWaypointTTG.Name = "navBarWaypointTTG";
            this.navBarWaypointTTG.Text = "- TTG -";
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            // 
            // navBarCOG
            // 
            this.navBarCOG.Name = "navBarCOG";
            this.navBarCOG.Text = "COG xxxº ?";
            // 
            // navBarSOG
            // 
            this.navBarSOG.Name = "navBarSOG";
            this.navBarSOG.Text = "SOG ??";
            // 
            // navBarVMG
            // 
            this.navBarVMG.Name = "navBarVMG";
            this.navBarVMG.Text = "VMG";
            // 
            // toolStripSeparator16
            // 
            this.toolStripSeparator16.Name = "toolStripSeparator16";
            // 
            // navBarVariation
            // 
            this.navBarVariation.Name = "navBarVariation";
            this.navBarVariation.Text = "";
            // 
            // navBarCrossTrackSeparator
            // 
            this.navBarCrossTrackSeparator.Name = "navBarCrossTrackSeparator";
            // 
            // navBarCrossTrack
            // 
            this.navBarCrossTrack.Name = "navBarCrossTrack";
            this.navBarCrossTrack.Text = "";
            // 
            // navBarSteer
            // 
            this.navBarSteer.Name = "navBarSteer";
            this.navBarSteer.Text = "";
            // 
            // navBarXTK
            // 
            this.navBarXTK.Name = "navBarXTK";
            this.navBarXTK.Text = "";
            // 
            // navBarRouteSeparator
            // 
            this.navBarRouteSeparator.Name = "navBarRouteSeparator";
            // 
            // navBarRoute
            // 
            this.navBarRoute.Name = "navBarRoute";
            this.navBarRoute.Text = "Route";
            // 
            // navBarRouteDTG
            // 
            this.navBarRouteDTG.Name = "navBarRouteDTG";
            this.navBarRouteDTG.Text = "- DTG -";
            // 
            // navBarRouteTTG
            // 
            this.navBarRouteTTG.Name = "navBarRouteTTG";
            this.navBarRouteTTG.Text = "- TTG -";
            // 
            // navBarRouteETAD
            // 
            this.navBarRouteETAD.Name = "navBarRouteETAD";
            this.navBarRouteETAD.Text = "ETA unknown";
            // 
            // navBarRouteETAT
            // 
            this.navBarRouteETAT.Name = "navBarRouteETAT";
            this.navBarRouteETAT.Text = "";
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuFile,
            this.menuView,
            this.menuDisplay,
            this.menuENC,
            this.menuMCG,
            this.menuRNC,
            this.menuIMG,
            this.menuTiles,
            this.menuRoute,
            this.menuWaypoints,
            this.menuAIS,
            this.menuGPS,
            this.menuAlarms,
            this.menuTools,
            this.menuHelp});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(724, 24);
            this.menuStrip.TabIndex = 1;
            // 
            // menuFile
            // 
            this.menuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileRecent,
            this.fileCloseCharts,
            this.fileCloseAllCharts,
            this.fileChartSeparator,
            this.fileFolders,
            this.fileCataloguesSeparator,
            this.fileEnableCatalogues,
            this.fileRebuildMasterCatalogues,
            this.fileRemakeChartCatalogues,
            this.editTheChartCataloguesToolStripMenuItem,
            this.fileListAllMissingChartCatalogues,
            this.toolStripSeparator13,
            this.fileExit});
            this.menuFile.Name = "menuFile";
            this.menuFile.Text = "&Files";
            this.menuFile.DropDownOpening += new System.EventHandler(this.File_DropDownOpening);
            // 
            // fileRecent
            // 
            this.fileRecent.Name = "fileRecent";
            this.fileRecent.Text = "&Recent charts...";
            this.fileRecent.Click += new System.EventHandler(this.File_Recent);
            // 
            // fileCloseCharts
            // 
            this.fileCloseCharts.Name = "fileCloseCharts";
            this.fileCloseCharts.Text = "&Close charts...";
            this.fileCloseCharts.Click += new System.EventHandler(this.File_Close);
            // 
            // fileCloseAllCharts
            // 
            this.fileCloseAllCharts.Name = "fileCloseAllCharts";
            this.fileCloseAllCharts.Text = "Close &all charts";
            this.fileCloseAllCharts.Click += new System.EventHandler(this.File_CloseAll);
            // 
            // fileChartSeparator
            // 
            this.fileChartSeparator.Name = "fileChartSeparator";
            // 
            // fileFolders
            // 
            this.fileFolders.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileFolderDocuments,
            this.fileFoldersAllCharts});
            this.fileFolders.Name = "fileFolders";
            this.fileFolders.Text = "F&olders";
            // 
            // fileFolderDocuments
            // 
            this.fileFolderDocuments.Name = "fileFolderDocuments";
            this.fileFolderDocuments.Text = "&Documents folder ('MarinePlotterData')...";
            this.fileFolderDocuments.Click += new System.EventHandler(this.Folder_SelectMarinePlotterDataFolder);
            // 
            // fileFoldersAllCharts
            // 
            this.fileFoldersAllCharts.Name = "fileFoldersAllCharts";
            this.fileFoldersAllCharts.Text = "&Charts folder ('MarinePlotterCharts')...";
            this.fileFoldersAllCharts.Click += new System.EventHandler(this.Folder_SelectMarinePlotterChartsFolder);
            // 
            // fileCataloguesSeparator
            // 
            this.fileCataloguesSeparator.Name = "fileCataloguesSeparator";
            // 
            // fileEnableCatalogues
            // 
            this.fileEnableCatalogues.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileEnableCataloguesAll,
            this.toolStripMenuItem22,
            this.fileEnableCatalogueENC,
            this.fileEnableCatalogueMCG,
            this.fileEnableCatalogueRNC,
            this.fileEnableCatalogueIMG});
            this.fileEnableCatalogues.Name = "fileEnableCatalogues";
            this.fileEnableCatalogues.Text = "&Enable catalogues";
            this.fileEnableCatalogues.DropDownOpening += new System.EventHandler(this.File_EnableCataloguesDropDownOpening);
            // 
            // fileEnableCataloguesAll
            // 
            this.fileEnableCataloguesAll.Name = "fileEnableCataloguesAll";
            this.fileEnableCataloguesAll.Text = "&All";
            this.fileEnableCataloguesAll.Click += new System.EventHandler(this.File_EnabledCataloguesALL);
            // 
            // toolStripMenuItem22
            // 
            this.toolStripMenuItem22.Name = "toolStripMenuItem22";
            // 
            // fileEnableCatalogueENC
            // 
            this.fileEnableCatalogueENC.Name = "fileEnableCatalogueENC";
            this.fileEnableCatalogueENC.Text = "&ENC";
            this.fileEnableCatalogueENC.Click += new System.EventHandler(this.File_EnabledCatalogueENC);
            // 
            // fileEnableCatalogueMCG
            // 
            this.fileEnableCatalogueMCG.Name = "fileEnableCatalogueMCG";
            this.fileEnableCatalogueMCG.Text = "&MCG";
            this.fileEnableCatalogueMCG.Click += new System.EventHandler(this.File_EnabledCatalogueMCG);
            // 
            // fileEnableCatalogueRNC
            // 
            this.fileEnableCatalogueRNC.Name = "fileEnableCatalogueRNC";
            this.fileEnableCatalogueRNC.Text = "&RNC";
            this.fileEnableCatalogueRNC.Click += new System.EventHandler(this.File_EnabledCatalogueRNC);
            // 
            // fileEnableCatalogueIMG
            // 
            this.fileEnableCatalogueIMG.Name = "fileEnableCatalogueIMG";
            this.fileEnableCatalogueIMG.Text = "&IMG";
            this.fileEnableCatalogueIMG.Click += new System.EventHandler(this.File_EnabledCatalogueIMG);
            // 
            // fileRebuildMasterCatalogues
            // 
            this.fileRebuildMasterCatalogues.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileRebuildAllMasterCatalogues,
            this.toolStripSeparator3,
            this.fileRebuildEncMasterCatalogue,
            this.fileRebuildMcgMasterCatalogue,
            this.fileRebuildRncMasterCatalogue,
            this.fileRebuildImgMasterCatalogue});
            this.fileRebuildMasterCatalogues.Name = "fileRebuildMasterCatalogues";
            this.fileRebuildMasterCatalogues.Text = "Re&build the master chart catalogues";
            this.fileRebuildMasterCatalogues.DropDownOpening += new System.EventHandler(this.File_RebuildChartCataloguesDrwopDownOpening);
            // 
            // fileRebuildAllMasterCatalogues
            // 
            this.fileRebuildAllMasterCatalogues.Name = "fileRebuildAllMasterCatalogues";
            this.fileRebuildAllMasterCatalogues.Text = "Rebuild &all the master chart catalogues...";
            this.fileRebuildAllMasterCatalogues.Click += new System.EventHandler(this.File_RebuildAllCatalogues);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // fileRebuildEncMasterCatalogue
            // 
            this.fileRebuildEncMasterCatalogue.Name = "fileRebuildEncMasterCatalogue";
            this.fileRebuildEncMasterCatalogue.Text = "Rebuild the &ENC master catalogue...";
            this.fileRebuildEncMasterCatalogue.Click += new System.EventHandler(this.File_RebuildEncCatalogue);
            // 
            // fileRebuildMcgMasterCatalogue
            // 
            this.fileRebuildMcgMasterCatalogue.Name = "fileRebuildMcgMasterCatalogue";
            this.fileRebuildMcgMasterCatalogue.Text = "Rebuild the &MCG master catalogue...";
            this.fileRebuildMcgMasterCatalogue.Click += new System.EventHandler(this.File_RebuildMcgCatalogue);
            // 
            // fileRebuildRncMasterCatalogue
            // 
            this.fileRebuildRncMasterCatalogue.Name = "fileRebuildRncMasterCatalogue";
            this.fileRebuildRncMasterCatalogue.Text = "Rebuild the &RNC master catalogue...";
            this.fileRebuildRncMasterCatalogue.Click += new System.EventHandler(this.File_RebuildRncCatalogue);
            // 
            // fileRebuildImgMasterCatalogue
            // 
            this.fileRebuildImgMasterCatalogue.Name = "fileRebuildImgMasterCatalogue";
            this.fileRebuildImgMasterCatalogue.Text = "Rebuild the &IMG master catalogue...";
            this.fileRebuildImgMasterCatalogue.Click += new System.EventHandler(this.File_RebuildImgCatalogue);
            // 
            // fileRemakeChartCatalogues
            // 
            this.fileRemakeChartCatalogues.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileRemakeAllMasterCatalogues,
            this.toolStripSeparator6,
            this.fileRemakeEncMasterCatalogue,
            this.fileRemakeMcgMasterCatalogue,
            this.fileRemakeRncMasterCatalogue,
            this.fileRemakeImgMasterCatalogue});
            this.fileRemakeChartCatalogues.Name = "fileRemakeChartCatalogues";
            this.fileRemakeChartCatalogues.Text = "Re&make the chart catalogues";
            this.fileRemakeChartCatalogues.DropDownOpening += new System.EventHandler(this.File_RemakeChartCataloguesDropDownOpening);
            // 
            // fileRemakeAllMasterCatalogues
            // 
            this.fileRemakeAllMasterCatalogues.Name = "fileRemakeAllMasterCatalogues";
            this.fileRemakeAllMasterCatalogues.Text = "Remake &all the chart catalogues...";
            this.fileRemakeAllMasterCatalogues.Click += new System.EventHandler(this.File_RemakeAllCatalogues);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            // 
            // fileRemakeEncMasterCatalogue
            // 
            this.fileRemakeEncMasterCatalogue.Name = "fileRemakeEncMasterCatalogue";
            this.fileRemakeEncMasterCatalogue.Text = "Remake the &ENC catalogues...";
            this.fileRemakeEncMasterCatalogue.Click += new System.EventHandler(this.File_RemakeEncCatalogues);
            // 
            // fileRemakeMcgMasterCatalogue
            // 
            this.fileRemakeMcgMasterCatalogue.Name = "fileRemakeMcgMasterCatalogue";
            this.fileRemakeMcgMasterCatalogue.Text = "Remake the &MCG catalogues...";
            this.fileRemakeMcgMasterCatalogue.Click += new System.EventHandler(this.File_RemakeMcgCatalogues);
            // 
            // fileRemakeRncMasterCatalogue
            // 
            this.fileRemakeRncMasterCatalogue.Name = "fileRemakeRncMasterCatalogue";
            this.fileRemakeRncMasterCatalogue.Text = "Remake the &RNC catalogues...";
            this.fileRemakeRncMasterCatalogue.Click += new System.EventHandler(this.File_RemakeRncCatalogues);
            // 
            // fileRemakeImgMasterCatalogue
            // 
            this.fileRemakeImgMasterCatalogue.Name = "fileRemakeImgMasterCatalogue";
            this.fileRemakeImgMasterCatalogue.Text = "Remake the &IMG catalogues...";
            this.fileRemakeImgMasterCatalogue.Click += new System.EventHandler(this.File_RemakeImgCatalogues);
            // 
            // editTheChartCataloguesToolStripMenuItem
            // 
            this.editTheChartCataloguesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileEditCatalogueDirectoriesENC,
            this.fileEditCatalogueDirectoriesMCG,
            this.fileEditCatalogueDirectoriesRNC,
            this.fileEditCatalogueDirectoriesIMG});
            this.editTheChartCataloguesToolStripMenuItem.Name = "editTheChartCataloguesToolStripMenuItem";
            this.editTheChartCataloguesToolStripMenuItem.Text = "E&dit the chart catalogue directories";
            // 
            // fileEditCatalogueDirectoriesENC
            // 
            this.fileEditCatalogueDirectoriesENC.Name = "fileEditCatalogueDirectoriesENC";
            this.fileEditCatalogueDirectoriesENC.Text = "&ENC...";
            this.fileEditCatalogueDirectoriesENC.Click += new System.EventHandler(this.File_EditEncCatalogueChartDirectories);
            // 
            // fileEditCatalogueDirectoriesMCG
            // 
            this.fileEditCatalogueDirectoriesMCG.Name = "fileEditCatalogueDirectoriesMCG";
            this.fileEditCatalogueDirectoriesMCG.Text = "&MCG...";
            this.fileEditCatalogueDirectoriesMCG.Click += new System.EventHandler(this.File_EditMcgCatalogueChartDirectories);
            // 
            // fileEditCatalogueDirectoriesRNC
            // 
            this.fileEditCatalogueDirectoriesRNC.Name = "fileEditCatalogueDirectoriesRNC";
            this.fileEditCatalogueDirectoriesRNC.Text = "&RNC...";
            this.fileEditCatalogueDirectoriesRNC.Click += new System.EventHandler(this.File_EditRncCatalogueChartDirectories);
            // 
            // fileEditCatalogueDirectoriesIMG
            // 
            this.fileEditCatalogueDirectoriesIMG.Name = "fileEditCatalogueDirectoriesIMG";
            this.fileEditCatalogueDirectoriesIMG.Text = "&IMG...";
            this.fileEditCatalogueDirectoriesIMG.Click += new System.EventHandler(this.File_EditImgCatalogueChartDirectories);
            // 
            // fileListAllMissingChartCatalogues
            // 
            this.fileListAllMissingChartCatalogues.Name = "fileListAllMissingChartCatalogues";
            this.fileListAllMissingChartCatalogues.Text = "&List all missing chart catalogues...";
            this.fileListAllMissingChartCatalogues.Click += new System.EventHandler(this.File_ListAllMissingChartCatalogues);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            // 
            // fileExit
            // 
            this.fileExit.Name = "fileExit";
            this.fileExit.Text = "E&xit";
            this.fileExit.Click += new System.EventHandler(this.Form_Close);
            // 
            // menuView
            // 
            this.menuView.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewOpenCharts,
            this.viewNavigationBar,
            this.viewVMG,
            this.viewWorldRectangle,
            this.viewCoastlineSeparator,
            this.viewCoastline,
            this.viewCoastlineSelect,
            this.viewSegmentsFile,
            this.viewSegment,
            this.toolStripMenuItem44,
            this.viewErrorLog,
            this.viewLogFile,
            this.toolStripSeparator1,
            this.viewKeepTheDisplayOn,
            this.viewMarinePlotterCOPY});
            this.menuView.Name = "menuView";
            this.menuView.Text = "&View";
            this.menuView.DropDownOpening += new System.EventHandler(this.View_DropDownOpening);
            // 
            // viewOpenCharts
            // 
            this.viewOpenCharts.Name = "viewOpenCharts";
            this.viewOpenCharts.Text = "&Open charts...";
            this.viewOpenCharts.Click += new System.EventHandler(this.View_OpenCharts);
            // 
            // viewNavigationBar
            // 
            this.viewNavigationBar.Name = "viewNavigationBar";
            this.viewNavigationBar.Text = "&Navigation bar";
            this.viewNavigationBar.Click += new System.EventHandler(this.View_NavBar);
            // 
            // viewVMG
            // 
            this.viewVMG.Name = "viewVMG";
            this.viewVMG.Text = "&VMG";
            this.viewVMG.Click += new System.EventHandler(this.View_VMG);
            // 
            // viewWorldRectangle
            // 
            this.viewWorldRectangle.Name = "viewWorldRectangle";
            this.viewWorldRectangle.Text = "&World rectangle";
            this.viewWorldRectangle.Click += new System.EventHandler(this.View_WorldRectangle);
            // 
            // viewCoastlineSeparator
            // 
            this.viewCoastlineSeparator.Name = "viewCoastlineSeparator";
            // 
            // viewCoastline
            // 
            this.viewCoastline.Name = "viewCoastline";
            this.viewCoastline.Text = "&Coastline";
            this.viewCoastline.Click += new System.EventHandler(this.View_Coastline);
            // 
            // viewCoastlineSelect
            // 
            this.viewCoastlineSelect.Name = "viewCoastlineSelect";
            this.viewCoastlineSelect.Text = "Coastline &selector...";
            this.viewCoastlineSelect.Click += new System.EventHandler(this.View_SelectCoastline);
            // 
            // viewSegmentsFile
            // 
            this.viewSegmentsFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tileCoastlineFileNew,
            this.tileCoastlineFileOpen,
            this.tileCoastlineFileClose,
            this.toolStripMenuItem91,
            this.tileCoastlineFileSave,
            this.tileCoastlineFileSaveAs,
            this.toolStripMenuItem42,
            this.tileCoastlineFileDelete});
            this.viewSegmentsFile.Name = "viewSegmentsFile";
            this.viewSegmentsFile.Text = "Coastline segments &file";
            this.viewSegmentsFile.DropDownOpening += new System.EventHandler(this.Tiles_SegmentsDropDownOpening);
            // 
            // tileCoastlineFileNew
            // 
            this.tileCoastlineFileNew.Name = "tileCoastlineFileNew";
            this.tileCoastlineFileNew.Text = "&New";
            this.tileCoastlineFileNew.Click += new System.EventHandler(this.Tiles_CoastlineFileNew);
            // 
            // tileCoastlineFileOpen
            // 
            this.tileCoastlineFileOpen.Name = "tileCoastlineFileOpen";
            this.tileCoastlineFileOpen.Text = "&Open...";
            this.tileCoastlineFileOpen.Click += new System.EventHandler(this.Tiles_CoastlineFileOpen);
            // 
            // tileCoastlineFileClose
            // 
            this.tileCoastlineFileClose.Name = "tileCoastlineFileClose";
            this.tileCoastlineFileClose.Text = "&Close";
            this.tileCoastlineFileClose.Click += new System.EventHandler(this.Tiles_CoastlineFileClose);
            // 
            // toolStripMenuItem91
            // 
            this.toolStripMenuItem91.Name = "toolStripMenuItem91";
            // 
            // tileCoastlineFileSave
            // 
            this.tileCoastlineFileSave.Name = "tileCoastlineFileSave";
            this.tileCoastlineFileSave.Text = "&Save";
            this.tileCoastlineFileSave.Click += new System.EventHandler(this.Tiles_CoastlineFileSave);
            // 
            // tileCoastlineFileSaveAs
            // 
            this.tileCoastlineFileSaveAs.Name = "tileCoastlineFileSaveAs";
            this.tileCoastlineFileSaveAs.Text = "Save &as...";
            this.tileCoastlineFileSaveAs.Click += new System.EventHandler(this.Tiles_CoastlineFileSaveAs);
            // 
            // toolStripMenuItem42
            // 
            this.toolStripMenuItem42.Name = "toolStripMenuItem42";
            // 
            // tileCoastlineFileDelete
            // 
            this.tileCoastlineFileDelete.Name = "tileCoastlineFileDelete";
            this.tileCoastlineFileDelete.Text = "&Delete...";
            this.tileCoastlineFileDelete.Click += new System.EventHandler(this.Tiles_CoastlineFileDelete);
            // 
            // viewSegment
            // 
            this.viewSegment.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tileCoastlineSegmentAdd,
            this.tileCoastlineSegmentRemove,
            this.tileCoastlineSegmentClear});
            this.viewSegment.Name = "viewSegment";
            this.viewSegment.Text = "Coastline se&gments";
            this.viewSegment.DropDownOpening += new System.EventHandler(this.Tiles_SegmentDropDownOpening);
            // 
            // tileCoastlineSegmentAdd
            // 
            this.tileCoastlineSegmentAdd.Name = "tileCoastlineSegmentAdd";
            this.tileCoastlineSegmentAdd.Text = "&Add";
            this.tileCoastlineSegmentAdd.Click += new System.EventHandler(this.Tiles_CoastlineSegmentAdd);
            // 
            // tileCoastlineSegmentRemove
            // 
            this.tileCoastlineSegmentRemove.Name = "tileCoastlineSegmentRemove";
            this.tileCoastlineSegmentRemove.Text = "&Remove";
            this.tileCoastlineSegmentRemove.Click += new System.EventHandler(this.Tiles_CoastlineSegmentRemove);
            // 
            // tileCoastlineSegmentClear
            // 
            this.tileCoastlineSegmentClear.Name = "tileCoastlineSegmentClear";
            this.tileCoastlineSegmentClear.Text = "&Clear";
            this.tileCoastlineSegmentClear.Click += new System.EventHandler(this.Tiles_CoastlineSegmentClear);
            // 
            // toolStripMenuItem44
            // 
            this.toolStripMenuItem44.Name = "toolStripMenuItem44";
            // 
            // viewErrorLog
            // 
            this.viewErrorLog.Name = "viewErrorLog";
            this.viewErrorLog.Text = "&Error log...";
            this.viewErrorLog.Click += new System.EventHandler(this.View_ErrorLog);
            // 
            // viewLogFile
            // 
            this.viewLogFile.Name = "viewLogFile";
            this.viewLogFile.Text = "&Log file...";
            this.viewLogFile.Click += new System.EventHandler(this.View_LogFile);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // viewKeepTheDisplayOn
            // 
            this.viewKeepTheDisplayOn.Name = "viewKeepTheDisplayOn";
            this.viewKeepTheDisplayOn.Text = "&Keep the display on";
            this.viewKeepTheDisplayOn.Click += new System.EventHandler(this.View_KeepDisplayOn);
            // 
            // viewMarinePlotterCOPY
            // 
            this.viewMarinePlotterCOPY.Name = "viewMarinePlotterCOPY";
            this.viewMarinePlotterCOPY.Text = "MarinePlotter CO&PY";
            this.viewMarinePlotterCOPY.Click += new System.EventHandler(this.View_MarinePlotterCOPY);
            // 
            // menuDisplay
            // 
            this.menuDisplay.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.overviewToolStripMenuItem,
            this.toolStripMenuItem74,
            this.coastlineToolStripMenuItem,
            this.approachToolStripMenuItem,
            this.habourToolStripMenuItem,
            this.berthingAnchorageToolStripMenuItem,
            this.menuDisplayAnchorageSeparator,
            this.menuDisplayAnchorage,
            this.menuDisplayVessel,
            this.menuDisplayFollowing,
            this.menuDisplayFollowingSeparator,
            this.menuDisplayFollowingVessel,
            this.toolStripMenuItem2,
            this.menuDisplayWaypoint,
            this.menuDisplayWaypoints,
            this.menuDisplayGoto,
            this.menuDisplayRoute,
            this.menuDisplayTrack,
            this.menuDisplayCurrentAlarm,
            this.menuDisplayAisSeparator,
            this.menuDisplayAisObjects,
            this.menuDisplayChartSequenceSeparator,
            this.menuDisplayChartSequence,
            this.menuChartControlScript,
            this.toolStripMenuItem6,
            this.namedLocationsToolStripMenuItem1,
            this.googleMapsToolStripMenuItem,
            this.toolStripSeparator20,
            this.menuDisplayAutoScaleSettings,
            this.menuDisplayVesselSettings,
            this.menuDisplayRangeRing});
            this.menuDisplay.Name = "menuDisplay";
            this.menuDisplay.Text = "&Display";
            this.menuDisplay.DropDownOpening += new System.EventHandler(this.Display_DropDownOpening);
            // 
            // overviewToolStripMenuItem
            // 
            this.overviewToolStripMenuItem.Name = "overviewToolStripMenuItem";
            this.overviewToolStripMenuItem.Text = "&Overview";
            this.overviewToolStripMenuItem.Click += new System.EventHandler(this.Display_Overview);
            // 
            // toolStripMenuItem74
            // 
            this.toolStripMenuItem74.Name = "toolStripMenuItem74";
            this.toolStripMenuItem74.Text = "&General";
            this.toolStripMenuItem74.Click += new System.EventHandler(this.Display_General);
            // 
            // coastlineToolStripMenuItem
            // 
            this.coastlineToolStripMenuItem.Name = "coastlineToolStripMenuItem";
            this.coastlineToolStripMenuItem.Text = "&Coastline";
            this.coastlineToolStripMenuItem.Click += new System.EventHandler(this.Display_Coastline);
            // 
            // approachToolStripMenuItem
            // 
            this.approachToolStripMenuItem.Name = "approachToolStripMenuItem";
            this.approachToolStripMenuItem.Text = "&Approach";
            this.approachToolStripMenuItem.Click += new System.EventHandler(this.Display_Approach);
            // 
            // habourToolStripMenuItem
            // 
            this.habourToolStripMenuItem.Name = "habourToolStripMenuItem";
            this.habourToolStripMenuItem.Text = "&Harbour";
            this.habourToolStripMenuItem.Click += new System.EventHandler(this.Display_Harbour);
            // 
            // berthingAnchorageToolStripMenuItem
            // 
            this.berthingAnchorageToolStripMenuItem.Name = "berthingAnchorageToolStripMenuItem";
            this.berthingAnchorageToolStripMenuItem.Text = "&Berthing";
            this.berthingAnchorageToolStripMenuItem.Click += new System.EventHandler(this.Display_Berthing);
            // 
            // menuDisplayAnchorageSeparator
            // 
            this.menuDisplayAnchorageSeparator.Name = "menuDisplayAnchorageSeparator";
            // 
            // menuDisplayAnchorage
            // 
            this.menuDisplayAnchorage.Name = "menuDisplayAnchorage";
            this.menuDisplayAnchorage.Text = "A&nchorage";
            this.menuDisplayAnchorage.Click += new System.EventHandler(this.Display_Anchorage);
            // 
            // menuDisplayVessel
            // 
            this.menuDisplayVessel.Name = "menuDisplayVessel";
            this.menuDisplayVessel.Text = "&Vessel";
            this.menuDisplayVessel.Click += new System.EventHandler(this.Display_Vessel);
            // 
            // menuDisplayFollowing
            // 
            this.menuDisplayFollowing.Name = "menuDisplayFollowing";
            this.menuDisplayFollowing.Text = "&Following";
            this.menuDisplayFollowing.Click += new System.EventHandler(this.Display_Following);
            // 
            // menuDisplayFollowingSeparator
            // 
            this.menuDisplayFollowingSeparator.Name = "menuDisplayFollowingSeparator";
            // 
            // menuDisplayFollowingVessel
            // 
            this.menuDisplayFollowingVessel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDisplayFollowingVesselEnabled,
            this.menuDisplayFollowingVesselProgress,
            this.menuDisplayFollowingVesselCentered});
            this.menuDisplayFollowingVessel.Name = "menuDisplayFollowingVessel";
            this.menuDisplayFollowingVessel.Text = "Following v&essel";
            // 
            // menuDisplayFollowingVesselEnabled
            // 
            this.menuDisplayFollowingVesselEnabled.Name = "menuDisplayFollowingVesselEnabled";
            this.menuDisplayFollowingVesselEnabled.Text = "&Enabled";
            this.menuDisplayFollowingVesselEnabled.Click += new System.EventHandler(this.Display_FollowVesselEnabled);
            // 
            // menuDisplayFollowingVesselProgress
            // 
            this.menuDisplayFollowingVesselProgress.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuDisplayFollowingVesselProgress.Checked = true;
            this.menuDisplayFollowingVesselProgress.Name = "menuDisplayFollowingVesselProgress";
            this.menuDisplayFollowingVesselProgress.Text = "&Progress";
            this.menuDisplayFollowingVesselProgress.Click += new System.EventHandler(this.Display_FollowVesselProgress);
            // 
            // menuDisplayFollowingVesselCentered
            // 
            this.menuDisplayFollowingVesselCentered.Name = "menuDisplayFollowingVesselCentered";
            this.menuDisplayFollowingVesselCentered.Text = "&Centered";
            this.menuDisplayFollowingVesselCentered.Click += new System.EventHandler(this.Display_FollowVesselCentered);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            // 
            // menuDisplayWaypoint
            // 
            this.menuDisplayWaypoint.Name = "menuDisplayWaypoint";
            this.menuDisplayWaypoint.Text = "&Waypoint";
            this.menuDisplayWaypoint.Click += new System.EventHandler(this.Display_Waypoint);
            // 
            // menuDisplayWaypoints
            // 
            this.menuDisplayWaypoints.Name = "menuDisplayWaypoints";
            this.menuDisplayWaypoints.Text = "Way&points";
            this.menuDisplayWaypoints.Click += new System.EventHandler(this.Display_Waypoints);
            // 
            // menuDisplayGoto
            // 
            this.menuDisplayGoto.Name = "menuDisplayGoto";
            this.menuDisplayGoto.Text = "&Goto";
            this.menuDisplayGoto.Click += new System.EventHandler(this.Display_Goto);
            // 
            // menuDisplayRoute
            // 
            this.menuDisplayRoute.Name = "menuDisplayRoute";
            this.menuDisplayRoute.Text = "&Route";
            this.menuDisplayRoute.Click += new System.EventHandler(this.Display_Route);
            // 
            // menuDisplayTrack
            // 
            this.menuDisplayTrack.Name = "menuDisplayTrack";
            this.menuDisplayTrack.Text = "Trac&k";
            this.menuDisplayTrack.Click += new System.EventHandler(this.Display_Track);
            // 
            // menuDisplayCurrentAlarm
            // 
            this.menuDisplayCurrentAlarm.Name = "menuDisplayCurrentAlarm";
            this.menuDisplayCurrentAlarm.Text = "Current a&larm";
            this.menuDisplayCurrentAlarm.Click += new System.EventHandler(this.Display_CurrentAlarm);
            // 
            // menuDisplayAisSeparator
            // 
            this.menuDisplayAisSeparator.Name = "menuDisplayAisSeparator";
            // 
            // menuDisplayAisObjects
            // 
            this.menuDisplayAisObjects.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuDisplayAisObjectClosest,
            this.menuDisplayAisObjectsAll});
            this.menuDisplayAisObjects.Name = "menuDisplayAisObjects";
            this.menuDisplayAisObjects.Text = "A&IS objects";
            // 
            // menuDisplayAisObjectClosest
            // 
            this.menuDisplayAisObjectClosest.Name = "menuDisplayAisObjectClosest";
            this.menuDisplayAisObjectClosest.Text = "&Closest";
            this.menuDisplayAisObjectClosest.Click += new System.EventHandler(this.Display_AisClosestObject);
            // 
            // menuDisplayAisObjectsAll
            // 
            this.menuDisplayAisObjectsAll.Name = "menuDisplayAisObjectsAll";
            this.menuDisplayAisObjectsAll.Text = "&All";
            this.menuDisplayAisObjectsAll.Click += new System.EventHandler(this.Display_AisAllObjects);
            // 
            // menuDisplayChartSequenceSeparator
            // 
            this.menuDisplayChartSequenceSeparator.Name = "menuDisplayChartSequenceSeparator";
            // 
            // menuDisplayChartSequence
            // 
            this.menuDisplayChartSequence.Name = "menuDisplayChartSequence";
            this.menuDisplayChartSequence.Text = "Chart display se&quence...";
            this.menuDisplayChartSequence.Click += new System.EventHandler(this.Display_ChartSequence);
            // 
            // menuChartControlScript
            // 
            this.menuChartControlScript.Name = "menuChartControlScript";
            this.menuChartControlScript.Text = "Chart control &script...";
            this.menuChartControlScript.Click += new System.EventHandler(this.Display_ChartControlScript);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            // 
            // namedLocationsToolStripMenuItem1
            // 
            this.namedLocationsToolStripMenuItem1.Name = "namedLocationsToolStripMenuItem1";
            this.namedLocationsToolStripMenuItem1.Text = "Na&med locations...";
            this.namedLocationsToolStripMenuItem1.Click += new System.EventHandler(this.Display_NamedLocations);
            // 
            // googleMapsToolStripMenuItem
            // 
            this.googleMapsToolStripMenuItem.Name = "googleMapsToolStripMenuItem";
            this.googleMapsToolStripMenuItem.Text = "Goog&le Maps...";
            this.googleMapsToolStripMenuItem.Click += new System.EventHandler(this.Display_GoogleMaps);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            // 
            // menuDisplayAutoScaleSettings
            // 
            this.menuDisplayAutoScaleSettings.Name = "menuDisplayAutoScaleSettings";
            this.menuDisplayAutoScaleSettings.Text = "Auto-scale se&ttings...";
            this.menuDisplayAutoScaleSettings.Click += new System.EventHandler(this.Display_AutoScaleSettings);
            // 
            // menuDisplayVesselSettings
            // 
            this.menuDisplayVesselSettings.Name = "menuDisplayVesselSettings";
            this.menuDisplayVesselSettings.Text = "Vessel setti&ngs...";
            this.menuDisplayVesselSettings.Click += new System.EventHandler(this.Display_VesselSettings);
            // 
            // menuDisplayRangeRing
            // 
            this.menuDisplayRangeRing.Name = "menuDisplayRangeRing";
            this.menuDisplayRangeRing.Text = "Range ring setting&s...";
            this.menuDisplayRangeRing.Click += new System.EventHandler(this.Display_RangeRingSettings);
            // 
            // menuENC
            // 
            this.menuENC.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEncFolderRoot,
            this.menuEncFileOpen,
            this.toolStripSeparator11,
            this.menuEncInformation,
            this.menuEncDisplayFilter,
            this.toolStripMenuItem5,
            this.menuEncTransparency,
            this.menuEncDrawRectangles,
            this.toolStripSeparator42,
            this.menuEncCatalogue,
            this.menuEncOpenMasterCatalogue,
            this.toolStripSeparator23,
            this.menuEncSymbols,
            this.menuEncObjects,
            this.toolStripMenuItem3,
            this.menuEncUpdate});
            this.menuENC.Name = "menuENC";
            this.menuENC.Text = "&ENC";
            this.menuENC.DropDownOpening += new System.EventHandler(this.ENC_DropDownOpening);
            // 
            // menuEncFolderRoot
            // 
            this.menuEncFolderRoot.Name = "menuEncFolderRoot";
            this.menuEncFolderRoot.Text = "&Folder root...";
            this.menuEncFolderRoot.Click += new System.EventHandler(this.Folders_EncRoot);
            // 
            // menuEncFileOpen
            // 
            this.menuEncFileOpen.Name = "menuEncFileOpen";
            this.menuEncFileOpen.Text = "&Open...";
            this.menuEncFileOpen.Click += new System.EventHandler(this.ENC_Open);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            // 
            // menuEncInformation
            // 
            this.menuEncInformation.Name = "menuEncInformation";
            this.menuEncInformation.Text = "&Information...";
            this.menuEncInformation.Click += new System.EventHandler(this.ENC_Information);
            // 
            // menuEncDisplayFilter
            // 
            this.menuEncDisplayFilter.Name = "menuEncDisplayFilter";
            this.menuEncDisplayFilter.Text = "&Display filter...";
            this.menuEncDisplayFilter.Click += new System.EventHandler(this.ENC_DisplayFilter);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            // 
            // menuEncTransparency
            // 
            this.menuEncTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.EncTransparencyComboBox});
            this.menuEncTransparency.Name = "menuEncTransparency";
            this.menuEncTransparency.Text = "&Transparency";
            // 
            // EncTransparencyComboBox
            // 
            this.EncTransparencyComboBox.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.EncTransparencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.EncTransparencyComboBox.Name = "EncTransparencyComboBox";
            this.EncTransparencyComboBox.Size = new System.Drawing.Size(75, 23);
            this.EncTransparencyComboBox.SelectedIndexChanged += new System.EventHandler(this.ENC_TranparencySelected);
            // 
            // menuEncDrawRectangles
            // 
            this.menuEncDrawRectangles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEncDrawRectanglesByPurpose,
            this.menuEncDrawRectanglesByScale,
            this.menuEncDrawRectanglesByArea});
            this.menuEncDrawRectangles.Name = "menuEncDrawRectangles";
            this.menuEncDrawRectangles.Text = "Draw chart &rectangles";
            this.menuEncDrawRectangles.Click += new System.EventHandler(this.ENC_DrawRectangles);
            this.menuEncDrawRectangles.DropDownOpening += new System.EventHandler(this.ENC_DrawRectanglesDropDownOpening);
            // 
            // menuEncDrawRectanglesByPurpose
            // 
            this.menuEncDrawRectanglesByPurpose.Name = "menuEncDrawRectanglesByPurpose";
            this.menuEncDrawRectanglesByPurpose.Text = "By &purpose...";
            this.menuEncDrawRectanglesByPurpose.Click += new System.EventHandler(this.ENC_DrawRectanglesByPurpose);
            // 
            // menuEncDrawRectanglesByScale
            // 
            this.menuEncDrawRectanglesByScale.Name = "menuEncDrawRectanglesByScale";
            this.menuEncDrawRectanglesByScale.Text = "By &scale...";
            this.menuEncDrawRectanglesByScale.Click += new System.EventHandler(this.ENC_DrawRectanglesByScale);
            // 
            // menuEncDrawRectanglesByArea
            // 
            this.menuEncDrawRectanglesByArea.Name = "menuEncDrawRectanglesByArea";
            this.menuEncDrawRectanglesByArea.Text = "By &area...";
            this.menuEncDrawRectanglesByArea.Click += new System.EventHandler(this.ENC_DrawRectanglesByArea);
            // 
            // toolStripSeparator42
            // 
            this.toolStripSeparator42.Name = "toolStripSeparator42";
            // 
            // menuEncCatalogue
            // 
            this.menuEncCatalogue.Name = "menuEncCatalogue";
            this.menuEncCatalogue.Text = "&Catalogues...";
            this.menuEncCatalogue.Click += new System.EventHandler(this.ENC_Catalogues);
            // 
            // menuEncOpenMasterCatalogue
            // 
            this.menuEncOpenMasterCatalogue.Name = "menuEncOpenMasterCatalogue";
            this.menuEncOpenMasterCatalogue.Text = "Open the &master catalogue";
            this.menuEncOpenMasterCatalogue.Click += new System.EventHandler(this.ENC_OpenMasterCatalogue);
            // 
            // toolStripSeparator23
            // 
            this.toolStripSeparator23.Name = "toolStripSeparator23";
            // 
            // menuEncSymbols
            // 
            this.menuEncSymbols.Name = "menuEncSymbols";
            this.menuEncSymbols.Text = "&Symbols...";
            this.menuEncSymbols.Click += new System.EventHandler(this.ENC_Symbols);
            // 
            // menuEncObjects
            // 
            this.menuEncObjects.Name = "menuEncObjects";
            this.menuEncObjects.Text = "O&bjects...";
            this.menuEncObjects.Click += new System.EventHandler(this.ENC_ChartObjects);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            // 
            // menuEncUpdate
            // 
            this.menuEncUpdate.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuEncUpdateAutomatic,
            this.updateChartsToolStripMenuItem});
            this.menuEncUpdate.Name = "menuEncUpdate";
            this.menuEncUpdate.Text = "&Update";
            // 
            // menuEncUpdateAutomatic
            // 
            this.menuEncUpdateAutomatic.Name = "menuEncUpdateAutomatic";
            this.menuEncUpdateAutomatic.Text = "&Automatic updates...";
            this.menuEncUpdateAutomatic.Click += new System.EventHandler(this.ENC_AutoUpdate);
            // 
            // updateChartsToolStripMenuItem
            // 
            this.updateChartsToolStripMenuItem.Name = "updateChartsToolStripMenuItem";
            this.updateChartsToolStripMenuItem.Text = "Update the &charts...";
            this.updateChartsToolStripMenuItem.Click += new System.EventHandler(this.ENC_UpdateMethodXML);
            // 
            // menuMCG
            // 
            this.menuMCG.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMcgFolder,
            this.menuMcgFileOpen,
            this.toolStripMenuItem33,
            this.menuMcgEdit,
            this.toolStripSeparator24,
            this.menuMcgInformation,
            this.menuMcgDisplayFilter,
            this.toolStripSeparator26,
            this.menuMcgTransparency,
            this.menuMcgDrawRectangles,
            this.toolStripSeparator22,
            this.menuMcgCatalogue,
            this.menuMcgOpenMasterCatalogue,
            this.toolStripMenuItem71,
            this.menuMcgSymbols,
            this.menuMcgObjects,
            this.mcgSoundingsMinScale});
            this.menuMCG.Name = "menuMCG";
            this.menuMCG.Text = "&MCG";
            this.menuMCG.DropDownOpening += new System.EventHandler(this.MCG_DropDownOpening);
            // 
            // menuMcgFolder
            // 
            this.menuMcgFolder.Name = "menuMcgFolder";
            this.menuMcgFolder.Text = "&Folder root...";
            this.menuMcgFolder.Click += new System.EventHandler(this.Folders_McgRoot);
            // 
            // menuMcgFileOpen
            // 
            this.menuMcgFileOpen.Name = "menuMcgFileOpen";
            this.menuMcgFileOpen.Text = "&Open...";
            this.menuMcgFileOpen.Click += new System.EventHandler(this.MCG_FileOpen);
            // 
            // toolStripMenuItem33
            // 
            this.toolStripMenuItem33.Name = "toolStripMenuItem33";
            // 
            // menuMcgEdit
            // 
            this.menuMcgEdit.Name = "menuMcgEdit";
            this.menuMcgEdit.Text = "&Edit...";
            this.menuMcgEdit.Click += new System.EventHandler(this.MCG_Editor);
            // 
            // toolStripSeparator24
            // 
            this.toolStripSeparator24.Name = "toolStripSeparator24";
            // 
            // menuMcgInformation
            // 
            this.menuMcgInformation.Name = "menuMcgInformation";
            this.menuMcgInformation.Text = "&Information...";
            this.menuMcgInformation.Click += new System.EventHandler(this.MCG_Information);
            // 
            // menuMcgDisplayFilter
            // 
            this.menuMcgDisplayFilter.Name = "menuMcgDisplayFilter";
            this.menuMcgDisplayFilter.Text = "&Display filter...";
            this.menuMcgDisplayFilter.Click += new System.EventHandler(this.ENC_DisplayFilter);
            // 
            // toolStripSeparator26
            // 
            this.toolStripSeparator26.Name = "toolStripSeparator26";
            // 
            // menuMcgTransparency
            // 
            this.menuMcgTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.McgTransparencyComboBox});
            this.menuMcgTransparency.Name = "menuMcgTransparency";
            this.menuMcgTransparency.Text = "&Transparency";
            // 
            // McgTransparencyComboBox
            // 
            this.McgTransparencyComboBox.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.McgTransparencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.McgTransparencyComboBox.Name = "McgTransparencyComboBox";
            this.McgTransparencyComboBox.Size = new System.Drawing.Size(75, 23);
            this.McgTransparencyComboBox.SelectedIndexChanged += new System.EventHandler(this.MCG_TranparencySelected);
            // 
            // menuMcgDrawRectangles
            // 
            this.menuMcgDrawRectangles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuMcgDrawRectanglesByPurpose,
            this.menuMcgDrawRectanglesByScale,
            this.menuMcgDrawRectanglesByArea});
            this.menuMcgDrawRectangles.Name = "menuMcgDrawRectangles";
            this.menuMcgDrawRectangles.Text = "Draw chart &rectangles";
            this.menuMcgDrawRectangles.Click += new System.EventHandler(this.MCG_DrawRectangles);
            this.menuMcgDrawRectangles.DropDownOpening += new System.EventHandler(this.MCG_DrawRectanglesDropDownOpening);
            // 
            // menuMcgDrawRectanglesByPurpose
            // 
            this.menuMcgDrawRectanglesByPurpose.Name = "menuMcgDrawRectanglesByPurpose";
            this.menuMcgDrawRectanglesByPurpose.Text = "By &purpose...";
            this.menuMcgDrawRectanglesByPurpose.Click += new System.EventHandler(this.MCG_DrawRectanglesByPurpose);
            // 
            // menuMcgDrawRectanglesByScale
            // 
            this.menuMcgDrawRectanglesByScale.Name = "menuMcgDrawRectanglesByScale";
            this.menuMcgDrawRectanglesByScale.Text = "By &scale...";
            this.menuMcgDrawRectanglesByScale.Click += new System.EventHandler(this.MCG_DrawRectanglesByScale);
            // 
            // menuMcgDrawRectanglesByArea
            // 
            this.menuMcgDrawRectanglesByArea.Name = "menuMcgDrawRectanglesByArea";
            this.menuMcgDrawRectanglesByArea.Text = "By &area...";
            this.menuMcgDrawRectanglesByArea.Click += new System.EventHandler(this.MCG_DrawRectanglesByArea);
            // 
            // toolStripSeparator22
            // 
            this.toolStripSeparator22.Name = "toolStripSeparator22";
            // 
            // menuMcgCatalogue
            // 
            this.menuMcgCatalogue.Name = "menuMcgCatalogue";
            this.menuMcgCatalogue.Text = "&Catalogues...";
            this.menuMcgCatalogue.Click += new System.EventHandler(this.MCG_Catalogues);
            // 
            // menuMcgOpenMasterCatalogue
            // 
            this.menuMcgOpenMasterCatalogue.Name = "menuMcgOpenMasterCatalogue";
            this.menuMcgOpenMasterCatalogue.Text = "Open the &master catalogue";
            this.menuMcgOpenMasterCatalogue.Click += new System.EventHandler(this.MCG_OpenMasterCatalogue);
            // 
            // toolStripMenuItem71
            // 
            this.toolStripMenuItem71.Name = "toolStripMenuItem71";
            // 
            // menuMcgSymbols
            // 
            this.menuMcgSymbols.Name = "menuMcgSymbols";
            this.menuMcgSymbols.Text = "&Symbols...";
            this.menuMcgSymbols.Click += new System.EventHandler(this.MCG_Symbols);
            // 
            // menuMcgObjects
            // 
            this.menuMcgObjects.Name = "menuMcgObjects";
            this.menuMcgObjects.Text = "O&bjects...";
            this.menuMcgObjects.Click += new System.EventHandler(this.MCG_Objects);
            // 
            // mcgSoundingsMinScale
            // 
            this.mcgSoundingsMinScale.Name = "mcgSoundingsMinScale";
            this.mcgSoundingsMinScale.Text = "Soundings minimum scale...";
            this.mcgSoundingsMinScale.Click += new System.EventHandler(this.MCG_SoundingsMinScale);
            // 
            // menuRNC
            // 
            this.menuRNC.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRncFolderRoot,
            this.menuRncOpen,
            this.toolStripMenuItem13,
            this.menuRncInformation,
            this.menuRncDisplayFilter,
            this.menuRncTransparency,
            this.menuRncDrawSpanTwin,
            this.toolStripMenuItem85,
            this.menuRncDrawRectangles,
            this.toolStripSeparator8,
            this.menuRncCatalogue,
            this.menuRncOpenMasterCatalogue,
            this.menuRncUpdateMethod,
            this.toolStripMenuItem20,
            this.menuRncAlign,
            this.menuRncPalettes,
            this.menuRncWarnings,
            this.toolStripMenuItem24,
            this.editHeaderToolStripMenuItem,
            this.catalogueConvertToIMG});
            this.menuRNC.Name = "menuRNC";
            this.menuRNC.Text = "&RNC";
            this.menuRNC.DropDownOpening += new System.EventHandler(this.RNC_DropDownOpening);
            // 
            // menuRncFolderRoot
            // 
            this.menuRncFolderRoot.Name = "menuRncFolderRoot";
            this.menuRncFolderRoot.Text = "&Folder root...";
            this.menuRncFolderRoot.Click += new System.EventHandler(this.Folders_RncRoot);
            // 
            // menuRncOpen
            // 
            this.menuRncOpen.Name = "menuRncOpen";
            this.menuRncOpen.Text = "&Open...";
            this.menuRncOpen.Click += new System.EventHandler(this.RNC_FileOpen);
            // 
            // toolStripMenuItem13
            // 
            this.toolStripMenuItem13.Name = "toolStripMenuItem13";
            // 
            // menuRncInformation
            // 
            this.menuRncInformation.Name = "menuRncInformation";
            this.menuRncInformation.Text = "&Information...";
            this.menuRncInformation.Click += new System.EventHandler(this.RNC_Information);
            // 
            // menuRncDisplayFilter
            // 
            this.menuRncDisplayFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rncDisplayReference,
            this.rncDisplayText});
            this.menuRncDisplayFilter.Name = "menuRncDisplayFilter";
            this.menuRncDisplayFilter.Text = "&Display filter";
            this.menuRncDisplayFilter.Click += new System.EventHandler(this.RNC_DisplayFilter);
            this.menuRncDisplayFilter.DropDownOpening += new System.EventHandler(this.RNC_ShowDropDownOpening);
            // 
            // rncDisplayReference
            // 
            this.rncDisplayReference.Name = "rncDisplayReference";
            this.rncDisplayReference.Text = "&Reference marks";
            this.rncDisplayReference.Click += new System.EventHandler(this.RNC_ReferenceMarks);
            // 
            // rncDisplayText
            // 
            this.rncDisplayText.Name = "rncDisplayText";
            this.rncDisplayText.Text = "&Text marks";
            this.rncDisplayText.Click += new System.EventHandler(this.RNC_TextMarks);
            // 
            // menuRncTransparency
            // 
            this.menuRncTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.RncTransparencyComboBox});
            this.menuRncTransparency.Name = "menuRncTransparency";
            this.menuRncTransparency.Text = "&Transparency";
            // 
            // RncTransparencyComboBox
            // 
            this.RncTransparencyComboBox.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.RncTransparencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.RncTransparencyComboBox.Name = "RncTransparencyComboBox";
            this.RncTransparencyComboBox.Size = new System.Drawing.Size(75, 23);
            this.RncTransparencyComboBox.SelectedIndexChanged += new System.EventHandler(this.RNC_TranparencySelected);
            // 
            // menuRncDrawSpanTwin
            // 
            this.menuRncDrawSpanTwin.Name = "menuRncDrawSpanTwin";
            this.menuRncDrawSpanTwin.Text = "Draw the &span twin";
            this.menuRncDrawSpanTwin.Visible = false;
            // 
            // toolStripMenuItem85
            // 
            this.toolStripMenuItem85.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRncClipRegion,
            this.menuRncDrawRegion,
            this.menuRncRasterize});
            this.toolStripMenuItem85.Name = "toolStripMenuItem85";
            this.toolStripMenuItem85.Text = "C&lipping";
            // 
            // menuRncClipRegion
            // 
            this.menuRncClipRegion.CheckOnClick = true;
            this.menuRncClipRegion.Name = "menuRncClipRegion";
            this.menuRncClipRegion.Text = "&Clip the region";
            // 
            // menuRncDrawRegion
            // 
            this.menuRncDrawRegion.CheckOnClick = true;
            this.menuRncDrawRegion.Name = "menuRncDrawRegion";
            this.menuRncDrawRegion.Text = "&Draw the region";
            // 
            // menuRncRasterize
            // 
            this.menuRncRasterize.CheckOnClick = true;
            this.menuRncRasterize.Name = "menuRncRasterize";
            this.menuRncRasterize.Text = "&Rasterize";
            // 
            // menuRncDrawRectangles
            // 
            this.menuRncDrawRectangles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRncDrawRectanglesByPurpose,
            this.menuRncDrawRectanglesByScale,
            this.menuRncDrawRectanglesByArea});
            this.menuRncDrawRectangles.Name = "menuRncDrawRectangles";
            this.menuRncDrawRectangles.Text = "Draw chart &rectangles";
            this.menuRncDrawRectangles.Click += new System.EventHandler(this.RNC_DrawRectangles);
            this.menuRncDrawRectangles.DropDownOpening += new System.EventHandler(this.RNC_DrawRectanglesDropDownOpening);
            // 
            // menuRncDrawRectanglesByPurpose
            // 
            this.menuRncDrawRectanglesByPurpose.Name = "menuRncDrawRectanglesByPurpose";
            this.menuRncDrawRectanglesByPurpose.Text = "By &purpose...";
            this.menuRncDrawRectanglesByPurpose.Click += new System.EventHandler(this.RNC_DrawRectanglesByPurpose);
            // 
            // menuRncDrawRectanglesByScale
            // 
            this.menuRncDrawRectanglesByScale.Name = "menuRncDrawRectanglesByScale";
            this.menuRncDrawRectanglesByScale.Text = "By &scale...";
            this.menuRncDrawRectanglesByScale.Click += new System.EventHandler(this.RNC_DrawRectanglesByScale);
            // 
            // menuRncDrawRectanglesByArea
            // 
            this.menuRncDrawRectanglesByArea.Name = "menuRncDrawRectanglesByArea";
            this.menuRncDrawRectanglesByArea.Text = "By &area...";
            this.menuRncDrawRectanglesByArea.Click += new System.EventHandler(this.RNC_DrawRectanglesByArea);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            // 
            // menuRncCatalogue
            // 
            this.menuRncCatalogue.Name = "menuRncCatalogue";
            this.menuRncCatalogue.Text = "&Catalogues...";
            this.menuRncCatalogue.Click += new System.EventHandler(this.RNC_Catalogue);
            // 
            // menuRncOpenMasterCatalogue
            // 
            this.menuRncOpenMasterCatalogue.Name = "menuRncOpenMasterCatalogue";
            this.menuRncOpenMasterCatalogue.Text = "Open the &master catalogue";
            this.menuRncOpenMasterCatalogue.Click += new System.EventHandler(this.RNC_OpenMasterCatalogue);
            // 
            // menuRncUpdateMethod
            // 
            this.menuRncUpdateMethod.Name = "menuRncUpdateMethod";
            this.menuRncUpdateMethod.Text = "&Update method...";
            this.menuRncUpdateMethod.Click += new System.EventHandler(this.RNC_UpdateMethodXML);
            // 
            // toolStripMenuItem20
            // 
            this.toolStripMenuItem20.Name = "toolStripMenuItem20";
            // 
            // menuRncAlign
            // 
            this.menuRncAlign.Name = "menuRncAlign";
            this.menuRncAlign.Text = "&Align...";
            this.menuRncAlign.Click += new System.EventHandler(this.RNC_Align);
            // 
            // menuRncPalettes
            // 
            this.menuRncPalettes.Name = "menuRncPalettes";
            this.menuRncPalettes.Text = "&Palettes...";
            this.menuRncPalettes.Click += new System.EventHandler(this.RNC_Palettes);
            // 
            // menuRncWarnings
            // 
            this.menuRncWarnings.Name = "menuRncWarnings";
            this.menuRncWarnings.Text = "&Warnings...";
            this.menuRncWarnings.Click += new System.EventHandler(this.RNC_Warnings);
            // 
            // toolStripMenuItem24
            // 
            this.toolStripMenuItem24.Name = "toolStripMenuItem24";
            this.toolStripMenuItem24.Visible = false;
            // 
            // editHeaderToolStripMenuItem
            // 
            this.editHeaderToolStripMenuItem.Name = "editHeaderToolStripMenuItem";
            this.editHeaderToolStripMenuItem.Text = "&Edit a KAP header...";
            this.editHeaderToolStripMenuItem.Visible = false;
            // 
            // catalogueConvertToIMG
            // 
            this.catalogueConvertToIMG.Name = "catalogueConvertToIMG";
            this.catalogueConvertToIMG.Text = "Convert a KAP to &IMG...";
            this.catalogueConvertToIMG.Visible = false;
            // 
            // menuIMG
            // 
            this.menuIMG.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuImgFolderRoot,
            this.menuImgFileOpen,
            this.toolStripSeparator17,
            this.menuImgInformation,
            this.menuImgDisplayFilter,
            this.menuImgTransparency,
            this.menuImgDrawSpanTwin,
            this.clippingToolStripMenuItem,
            this.menuImgDrawRectangles,
            this.toolStripSeparator18,
            this.menuImgCatalogue,
            this.menuImgOpenMasterCatalogue,
            this.toolStripMenuItem102,
            this.menuImgEdit,
            this.menuImgAligner,
            this.menuImgToKap});
            this.menuIMG.Name = "menuIMG";
            this.menuIMG.Text = "&IMG";
            this.menuIMG.DropDownOpening += new System.EventHandler(this.IMG_DropDownOpening);
            // 
            // menuImgFolderRoot
            // 
            this.menuImgFolderRoot.Name = "menuImgFolderRoot";
            this.menuImgFolderRoot.Text = "&Folder root...";
            this.menuImgFolderRoot.Click += new System.EventHandler(this.Folders_ImgRoot);
            // 
            // menuImgFileOpen
            // 
            this.menuImgFileOpen.Name = "menuImgFileOpen";
            this.menuImgFileOpen.Text = "&Open...";
            this.menuImgFileOpen.Click += new System.EventHandler(this.IMG_FileOpen);
            // 
            // toolStripSeparator17
            // 
            this.toolStripSeparator17.Name = "toolStripSeparator17";
            // 
            // menuImgInformation
            // 
            this.menuImgInformation.Name = "menuImgInformation";
            this.menuImgInformation.Text = "&Information...";
            this.menuImgInformation.Click += new System.EventHandler(this.IMG_Information);
            // 
            // menuImgDisplayFilter
            // 
            this.menuImgDisplayFilter.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.imgDisplayReferences,
            this.imgDisplayWarning,
            this.imgDisplayText});
            this.menuImgDisplayFilter.Name = "menuImgDisplayFilter";
            this.menuImgDisplayFilter.Text = "&Display filter";
            this.menuImgDisplayFilter.Click += new System.EventHandler(this.IMG_DisplayFilter);
            this.menuImgDisplayFilter.DropDownOpening += new System.EventHandler(this.IMG_ShowDropDownOpening);
            // 
            // imgDisplayReferences
            // 
            this.imgDisplayReferences.Name = "imgDisplayReferences";
            this.imgDisplayReferences.Text = "&Reference marks";
            this.imgDisplayReferences.Click += new System.EventHandler(this.IMG_References);
            // 
            // imgDisplayWarning
            // 
            this.imgDisplayWarning.Name = "imgDisplayWarning";
            this.imgDisplayWarning.Text = "&Warning";
            this.imgDisplayWarning.Click += new System.EventHandler(this.IMG_Warning);
            // 
            // imgDisplayText
            // 
            this.imgDisplayText.Name = "imgDisplayText";
            this.imgDisplayText.Text = "&Text marks";
            this.imgDisplayText.Click += new System.EventHandler(this.IMG_TextMarks);
            // 
            // menuImgTransparency
            // 
            this.menuImgTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ImgTransparencyComboBox});
            this.menuImgTransparency.Name = "menuImgTransparency";
            this.menuImgTransparency.Text = "&Transparency";
            // 
            // ImgTransparencyComboBox
            // 
            this.ImgTransparencyComboBox.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.ImgTransparencyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ImgTransparencyComboBox.Name = "ImgTransparencyComboBox";
            this.ImgTransparencyComboBox.Size = new System.Drawing.Size(75, 23);
            this.ImgTransparencyComboBox.SelectedIndexChanged += new System.EventHandler(this.IMG_TranparencySelected);
            // 
            // menuImgDrawSpanTwin
            // 
            this.menuImgDrawSpanTwin.Name = "menuImgDrawSpanTwin";
            this.menuImgDrawSpanTwin.Text = "Draw the &span twin";
            this.menuImgDrawSpanTwin.Click += new System.EventHandler(this.IMG_DrawSpanTwin);
            // 
            // clippingToolStripMenuItem
            // 
            this.clippingToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuImgClipRegion,
            this.menuImgDrawRegion,
            this.menuImgRasterize,
            this.toolStripMenuItem84,
            this.menuImgMakePolygon,
            this.menuImgMakeRectangle,
            this.menuImgUseReferences,
            this.toolStripSeparator52,
            this.menuImgClippingRegionClear});
            this.clippingToolStripMenuItem.Name = "clippingToolStripMenuItem";
            this.clippingToolStripMenuItem.Text = "C&lipping";
            // 
            // menuImgClipRegion
            // 
            this.menuImgClipRegion.Name = "menuImgClipRegion";
            this.menuImgClipRegion.Text = "&Clip the region";
            this.menuImgClipRegion.Click += new System.EventHandler(this.IMG_ClipRegion);
            // 
            // menuImgDrawRegion
            // 
            this.menuImgDrawRegion.Name = "menuImgDrawRegion";
            this.menuImgDrawRegion.Text = "&Draw the region";
            this.menuImgDrawRegion.Click += new System.EventHandler(this.IMG_DrawRegion);
            // 
            // menuImgRasterize
            // 
            this.menuImgRasterize.Name = "menuImgRasterize";
            this.menuImgRasterize.Text = "&Rasterize";
            this.menuImgRasterize.Click += new System.EventHandler(this.IMG_Rasterize);
            // 
            // toolStripMenuItem84
            // 
            this.toolStripMenuItem84.Name = "toolStripMenuItem84";
            // 
            // menuImgMakePolygon
            // 
            this.menuImgMakePolygon.Name = "menuImgMakePolygon";
            this.menuImgMakePolygon.Text = "Make a &polygon";
            this.menuImgMakePolygon.Click += new System.EventHandler(this.IMG_MakePolygon);
            // 
            // menuImgMakeRectangle
            // 
            this.menuImgMakeRectangle.Name = "menuImgMakeRectangle";
            this.menuImgMakeRectangle.Text = "Make a r&ectangle";
            this.menuImgMakeRectangle.Click += new System.EventHandler(this.IMG_MakeRectangle);
            // 
            // menuImgUseReferences
            // 
            this.menuImgUseReferences.Name = "menuImgUseReferences";
            this.menuImgUseReferences.Text = "&Use the reference points";
            this.menuImgUseReferences.Click += new System.EventHandler(this.IMG_UseClipByReferences);
            // 
            // toolStripSeparator52
            // 
            this.toolStripSeparator52.Name = "toolStripSeparator52";
            // 
            // menuImgClippingRegionClear
            // 
            this.menuImgClippingRegionClear.Name = "menuImgClippingRegionClear";
            this.menuImgClippingRegionClear.Text = "C&lear the clipping region";
            this.menuImgClippingRegionClear.Click += new System.EventHandler(this.IMG_ClearClippingRegion);
            // 
            // menuImgDrawRectangles
            // 
            this.menuImgDrawRectangles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuImgDrawRectanglesByPurpose,
            this.menuImgDrawRectanglesByScale,
            this.menuImgDrawRectanglesByArea});
            this.menuImgDrawRectangles.Name = "menuImgDrawRectangles";
            this.menuImgDrawRectangles.Text = "Draw chart &rectangles";
            this.menuImgDrawRectangles.Click += new System.EventHandler(this.IMG_DrawRectangles);
            this.menuImgDrawRectangles.DropDownOpening += new System.EventHandler(this.IMG_DrawRectanglesDropDownOpening);
            // 
            // menuImgDrawRectanglesByPurpose
            // 
            this.menuImgDrawRectanglesByPurpose.Name = "menuImgDrawRectanglesByPurpose";
            this.menuImgDrawRectanglesByPurpose.Text = "By &purpose...";
            this.menuImgDrawRectanglesByPurpose.Click += new System.EventHandler(this.IMG_DrawRectanglesByPurpose);
            // 
            // menuImgDrawRectanglesByScale
            // 
            this.menuImgDrawRectanglesByScale.Name = "menuImgDrawRectanglesByScale";
            this.menuImgDrawRectanglesByScale.Text = "By &scale...";
            this.menuImgDrawRectanglesByScale.Click += new System.EventHandler(this.IMG_DrawRectanglesByScale);
            // 
            // menuImgDrawRectanglesByArea
            // 
            this.menuImgDrawRectanglesByArea.Name = "menuImgDrawRectanglesByArea";
            this.menuImgDrawRectanglesByArea.Text = "By &area...";
            this.menuImgDrawRectanglesByArea.Click += new System.EventHandler(this.IMG_DrawRectanglesByArea);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            // 
            // menuImgCatalogue
            // 
            this.menuImgCatalogue.Name = "menuImgCatalogue";
            this.menuImgCatalogue.Text = "&Catalogues...";
            this.menuImgCatalogue.Click += new System.EventHandler(this.IMG_Catalogue);
            // 
            // menuImgOpenMasterCatalogue
            // 
            this.menuImgOpenMasterCatalogue.Name = "menuImgOpenMasterCatalogue";
            this.menuImgOpenMasterCatalogue.Text = "Open the &master catalogue";
            this.menuImgOpenMasterCatalogue.Click += new System.EventHandler(this.IMG_OpenMasterCatalogue);
            // 
            // toolStripMenuItem102
            // 
            this.toolStripMenuItem102.Name = "toolStripMenuItem102";
            // 
            // menuImgEdit
            // 
            this.menuImgEdit.Name = "menuImgEdit";
            this.menuImgEdit.Text = "&Edit header...";
            this.menuImgEdit.Click += new System.EventHandler(this.IMG_Edit);
            // 
            // menuImgAligner
            // 
            this.menuImgAligner.Name = "menuImgAligner";
            this.menuImgAligner.Text = "&Aligner...";
            this.menuImgAligner.Click += new System.EventHandler(this.IMG_Aligner);
            // 
            // menuImgToKap
            // 
            this.menuImgToKap.Name = "menuImgToKap";
            this.menuImgToKap.Text = "Convert to &KAP...";
            this.menuImgToKap.Click += new System.EventHandler(this.IMG_ConvertToKAP);
            // 
            // menuTiles
            // 
            this.menuTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBasicTiles,
            this.menuBasicTilesSeparator,
            this.menuNciTiles,
            this.menuNciTilesSeparator,
            this.menuNcvTiles,
            this.menuNcvTilesSeparator,
            this.menuNcoTiles,
            this.menuNcoTilesSeparator,
            this.menuDownloadTiles,
            this.menuTilesDrawLocations,
            this.toolStripMenuItem76,
            this.menuScanAllTiles,
            this.goToToolStripMenuItem});
            this.menuTiles.Name = "menuTiles";
            this.menuTiles.Text = "&Tiles";
            this.menuTiles.DropDownOpening += new System.EventHandler(this.Tiles_DropDownOpening);
            // 
            // menuBasicTiles
            // 
            this.menuBasicTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTilesDisplayBasic,
            this.tilesBasicList,
            this.menuBasicTransparencyLabel,
            this.tileBasicCacheManager,
            this.showTileNotFoundBasic});
            this.menuBasicTiles.Name = "menuBasicTiles";
            this.menuBasicTiles.Text = "&Basic";
            this.menuBasicTiles.DropDownOpening += new System.EventHandler(this.Tiles_BasicDropDownOpening);
            // 
            // menuTilesDisplayBasic
            // 
            this.menuTilesDisplayBasic.Name = "menuTilesDisplayBasic";
            this.menuTilesDisplayBasic.Text = "&Display";
            this.menuTilesDisplayBasic.Click += new System.EventHandler(this.Tiles_Display);
            // 
            // tilesBasicList
            // 
            this.tilesBasicList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tilesBasicList.Name = "tilesBasicList";
            this.tilesBasicList.Size = new System.Drawing.Size(150, 23);
            this.tilesBasicList.SelectedIndexChanged += new System.EventHandler(this.Tiles_BasicSelectChanged);
            // 
            // menuBasicTransparencyLabel
            // 
            this.menuBasicTransparencyLabel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuBasicTileTransparency});
            this.menuBasicTransparencyLabel.Name = "menuBasicTransparencyLabel";
            this.menuBasicTransparencyLabel.Text = "&Transparency";
            // 
            // menuBasicTileTransparency
            // 
            this.menuBasicTileTransparency.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.menuBasicTileTransparency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuBasicTileTransparency.Name = "menuBasicTileTransparency";
            this.menuBasicTileTransparency.Size = new System.Drawing.Size(75, 23);
            this.menuBasicTileTransparency.SelectedIndexChanged += new System.EventHandler(this.Tiles_TranparencySelected);
            // 
            // tileBasicCacheManager
            // 
            this.tileBasicCacheManager.Name = "tileBasicCacheManager";
            this.tileBasicCacheManager.Text = "Tile cache &manager...";
            this.tileBasicCacheManager.Click += new System.EventHandler(this.Tiles_TileCacheManager);
            // 
            // showTileNotFoundBasic
            // 
            this.showTileNotFoundBasic.Name = "showTileNotFoundBasic";
            this.showTileNotFoundBasic.Text = "Show tiles &not found";
            this.showTileNotFoundBasic.Click += new System.EventHandler(this.Tiles_ShowTilesNotFoundBasic);
            // 
            // menuBasicTilesSeparator
            // 
            this.menuBasicTilesSeparator.Name = "menuBasicTilesSeparator";
            // 
            // menuNciTiles
            // 
            this.menuNciTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTilesDisplayNCI,
            this.menuSelectTilesToView,
            this.textBoxNciTilesToView,
            this.menuRncTransparencyLabel,
            this.toolStripSeparator36,
            this.menuNciTileCache,
            this.menuNciSelectAndEditTile,
            this.showTileNotFoundNCI});
            this.menuNciTiles.Name = "menuNciTiles";
            this.menuNciTiles.Text = "&NCI";
            this.menuNciTiles.DropDownOpening += new System.EventHandler(this.Tiles_NciDropDownOpening);
            // 
            // menuTilesDisplayNCI
            // 
            this.menuTilesDisplayNCI.Name = "menuTilesDisplayNCI";
            this.menuTilesDisplayNCI.Text = "&Display";
            this.menuTilesDisplayNCI.Click += new System.EventHandler(this.NCI_TileDisplay);
            // 
            // menuSelectTilesToView
            // 
            this.menuSelectTilesToView.Name = "menuSelectTilesToView";
            this.menuSelectTilesToView.Text = "&Select tiles to view...";
            this.menuSelectTilesToView.Click += new System.EventHandler(this.NCI_TilesSelectSource);
            // 
            // textBoxNciTilesToView
            // 
            this.textBoxNciTilesToView.Name = "textBoxNciTilesToView";
            this.textBoxNciTilesToView.ReadOnly = true;
            // 
            // menuRncTransparencyLabel
            // 
            this.menuRncTransparencyLabel.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNciTileTransparency});
            this.menuRncTransparencyLabel.Name = "menuRncTransparencyLabel";
            this.menuRncTransparencyLabel.Text = "&Transparency";
            // 
            // menuNciTileTransparency
            // 
            this.menuNciTileTransparency.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.menuNciTileTransparency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuNciTileTransparency.Name = "menuNciTileTransparency";
            this.menuNciTileTransparency.Size = new System.Drawing.Size(75, 23);
            this.menuNciTileTransparency.SelectedIndexChanged += new System.EventHandler(this.NCI_TileTransparencyChanged);
            // 
            // toolStripSeparator36
            // 
            this.toolStripSeparator36.Name = "toolStripSeparator36";
            // 
            // menuNciTileCache
            // 
            this.menuNciTileCache.Name = "menuNciTileCache";
            this.menuNciTileCache.Text = "Tile &cache...";
            this.menuNciTileCache.Click += new System.EventHandler(this.NCI_TileCache);
            // 
            // menuNciSelectAndEditTile
            // 
            this.menuNciSelectAndEditTile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNciSelectAndEditTileDefault,
            this.menuNciSelectAndEditTileWithBackground,
            this.toolStripMenuItem78,
            this.menuNciSelectAndEditOff});
            this.menuNciSelectAndEditTile.Name = "menuNciSelectAndEditTile";
            this.menuNciSelectAndEditTile.Text = "Select and &edit a tile";
            // 
            // menuNciSelectAndEditTileDefault
            // 
            this.menuNciSelectAndEditTileDefault.Name = "menuNciSelectAndEditTileDefault";
            this.menuNciSelectAndEditTileDefault.Text = "&Default";
            this.menuNciSelectAndEditTileDefault.Click += new System.EventHandler(this.NCI_TileEdit);
            // 
            // menuNciSelectAndEditTileWithBackground
            // 
            this.menuNciSelectAndEditTileWithBackground.Name = "menuNciSelectAndEditTileWithBackground";
            this.menuNciSelectAndEditTileWithBackground.Text = "With the &background";
            this.menuNciSelectAndEditTileWithBackground.Click += new System.EventHandler(this.NCI_TileEditWithBackGround);
            // 
            // toolStripMenuItem78
            // 
            this.toolStripMenuItem78.Name = "toolStripMenuItem78";
            // 
            // menuNciSelectAndEditOff
            // 
            this.menuNciSelectAndEditOff.Enabled = false;
            this.menuNciSelectAndEditOff.Name = "menuNciSelectAndEditOff";
            this.menuNciSelectAndEditOff.Text = "&Off";
            this.menuNciSelectAndEditOff.Click += new System.EventHandler(this.NCI_SelectAndEditTileOff);
            // 
            // showTileNotFoundNCI
            // 
            this.showTileNotFoundNCI.Name = "showTileNotFoundNCI";
            this.showTileNotFoundNCI.Text = "Show tiles &not found";
            this.showTileNotFoundNCI.Click += new System.EventHandler(this.Tiles_ShowTilesNotFoundNCI);
            // 
            // menuNciTilesSeparator
            // 
            this.menuNciTilesSeparator.Name = "menuNciTilesSeparator";
            // 
            // menuNcvTiles
            // 
            this.menuNcvTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTilesDisplayNCV,
            this.menuNcvTileFolder,
            this.textBoxNcvTilesToView,
            this.toolStripMenuItem35,
            this.toolStripSeparator40,
            this.menuNcvTileCache,
            this.menuNcvEdit,
            this.showTileNotFoundNCV});
            this.menuNcvTiles.Name = "menuNcvTiles";
            this.menuNcvTiles.Text = "N&CV";
            this.menuNcvTiles.DropDownOpening += new System.EventHandler(this.Tiles_NcvDropDownOpening);
            // 
            // menuTilesDisplayNCV
            // 
            this.menuTilesDisplayNCV.Name = "menuTilesDisplayNCV";
            this.menuTilesDisplayNCV.Text = "&Display";
            this.menuTilesDisplayNCV.Click += new System.EventHandler(this.NCV_TileDisplay);
            // 
            // menuNcvTileFolder
            // 
            this.menuNcvTileFolder.Name = "menuNcvTileFolder";
            this.menuNcvTileFolder.Text = "Tile &folder...";
            this.menuNcvTileFolder.Click += new System.EventHandler(this.NCV_TileFolderRoot);
            // 
            // textBoxNcvTilesToView
            // 
            this.textBoxNcvTilesToView.Name = "textBoxNcvTilesToView";
            this.textBoxNcvTilesToView.ReadOnly = true;
            // 
            // toolStripMenuItem35
            // 
            this.toolStripMenuItem35.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNcvTileTransparency});
            this.toolStripMenuItem35.Name = "toolStripMenuItem35";
            this.toolStripMenuItem35.Text = "&Transparency";
            // 
            // menuNcvTileTransparency
            // 
            this.menuNcvTileTransparency.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.menuNcvTileTransparency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuNcvTileTransparency.Name = "menuNcvTileTransparency";
            this.menuNcvTileTransparency.Size = new System.Drawing.Size(75, 23);
            this.menuNcvTileTransparency.SelectedIndexChanged += new System.EventHandler(this.NCV_TileTransparencyChanged);
            // 
            // toolStripSeparator40
            // 
            this.toolStripSeparator40.Name = "toolStripSeparator40";
            // 
            // menuNcvTileCache
            // 
            this.menuNcvTileCache.Name = "menuNcvTileCache";
            this.menuNcvTileCache.Text = "Tile &cache...";
            this.menuNcvTileCache.Click += new System.EventHandler(this.NCV_TileCache);
            // 
            // menuNcvEdit
            // 
            this.menuNcvEdit.Name = "menuNcvEdit";
            this.menuNcvEdit.Text = "&Edit";
            this.menuNcvEdit.Click += new System.EventHandler(this.NCV_Edit);
            // 
            // showTileNotFoundNCV
            // 
            this.showTileNotFoundNCV.Name = "showTileNotFoundNCV";
            this.showTileNotFoundNCV.Text = "Show tiles &not found";
            this.showTileNotFoundNCV.Click += new System.EventHandler(this.Tiles_ShowTilesNotFoundNCV);
            // 
            // menuNcvTilesSeparator
            // 
            this.menuNcvTilesSeparator.Name = "menuNcvTilesSeparator";
            // 
            // menuNcoTiles
            // 
            this.menuNcoTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tilesNcoDraw,
            this.tilesNcoDrawSoundings,
            this.toolStripMenuItem90,
            this.tilesNcoTransparency,
            this.toolStripSeparator53,
            this.tilesNcoEdit,
            this.tilesNcoPlaceNames,
            this.tilesNcoManager,
            this.toolStripMenuItem92,
            this.tilesNcoSave,
            this.tilesNcoRestore,
            this.tilesNcoFileInformation,
            this.toolStripMenuItem97,
            this.tilesNcoExport,
            this.tilesNcoImport,
            this.toolStripMenuItem9,
            this.tileNcoFolder,
            this.rescaleToolStripMenuItem});
            this.menuNcoTiles.Name = "menuNcoTiles";
            this.menuNcoTiles.Text = "NC&O";
            // 
            // tilesNcoDraw
            // 
            this.tilesNcoDraw.CheckOnClick = true;
            this.tilesNcoDraw.Name = "tilesNcoDraw";
            this.tilesNcoDraw.Click += new System.EventHandler(this.NCO_Draw);
            this.tilesNcoDraw.Text = "&Draw";
            // 
            // tilesNcoDrawSoundings
            // 
            this.tilesNcoDrawSoundings.CheckOnClick = true;
            this.tilesNcoDrawSoundings.Name = "tilesNcoDrawSoundings";
            this.tilesNcoDrawSoundings.Click += new System.EventHandler(this.NCO_DrawSoundings);
            this.tilesNcoDrawSoundings.Text = "Draw the &soundings";
            // 
            // toolStripMenuItem90
            // 
            this.toolStripMenuItem90.Name = "toolStripMenuItem90";
            // 
            // tilesNcoTransparency
            // 
            this.tilesNcoTransparency.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuNcoTransparency});
            this.tilesNcoTransparency.Name = "tilesNcoTransparency";
            this.tilesNcoTransparency.Text = "&Transparency";
            // 
            // menuNcoTransparency
            // 
            this.menuNcoTransparency.Items.AddRange(new object[] {
            1F,
            0.9F,
            0.8F,
            0.7F,
            0.6F,
            0.5F,
            0.4F,
            0.3F,
            0.2F,
            0.1F});
            this.menuNcoTransparency.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuNcoTransparency.Name = "menuNcoTransparency";
            this.menuNcoTransparency.SelectedIndexChanged += new System.EventHandler(this.NCO_TransparencyChanged);
            this.menuNcoTransparency.Size = new System.Drawing.Size(75, 23);
            // 
            // toolStripSeparator53
            // 
            this.toolStripSeparator53.Name = "toolStripSeparator53";
            // 
            // tilesNcoEdit
            // 
            this.tilesNcoEdit.Name = "tilesNcoEdit";
            this.tilesNcoEdit.Click += new System.EventHandler(this.NCO_Edit);
            this.tilesNcoEdit.Text = "&Edit...";
            // 
            // tilesNcoPlaceNames
            // 
            this.tilesNcoPlaceNames.Name = "tilesNcoPlaceNames";
            this.tilesNcoPlaceNames.Click += new System.EventHandler(this.NCO_PlaceNames);
            this.tilesNcoPlaceNames.Text = "&Place names...";
            // 
            // tilesNcoManager
            // 
            this.tilesNcoManager.Name = "tilesNcoManager";
            this.tilesNcoManager.Text = "&Manager...";
            this.tilesNcoManager.Visible = false;
            // 
            // toolStripMenuItem92
            // 
            this.toolStripMenuItem92.Name = "toolStripMenuItem92";
            // 
            // tilesNcoSave
            // 
            this.tilesNcoSave.Name = "tilesNcoSave";
            this.tilesNcoSave.Click += new System.EventHandler(this.NCO_Save);
            this.tilesNcoSave.Text = "&Save";
            // 
            // tilesNcoRestore
            // 
            this.tilesNcoRestore.Name = "tilesNcoRestore";
            this.tilesNcoRestore.Click += new System.EventHandler(this.NCO_Restore);
            this.tilesNcoRestore.Text = "&Restore...";
            // 
            // tilesNcoFileInformation
            // 
            this.tilesNcoFileInformation.Name = "tilesNcoFileInformation";
            this.tilesNcoFileInformation.Click += new System.EventHandler(this.NCO_FileInformation);
            this.tilesNcoFileInformation.Text = "File &information...";
            // 
            // toolStripMenuItem97
            // 
            this.toolStripMenuItem97.Name = "toolStripMenuItem97";
            // 
            // tilesNcoExport
            // 
            this.tilesNcoExport.Name = "tilesNcoExport";
            this.tilesNcoExport.Click += new System.EventHandler(this.NCO_Export);
            this.tilesNcoExport.Text = "E&xport...";
            // 
            // tilesNcoImport
            // 
            this.tilesNcoImport.Name = "tilesNcoImport";
            this.tilesNcoImport.Click += new System.EventHandler(this.NCO_Import);
            this.tilesNcoImport.Text = "&Import...";
            // 
            // toolStripMenuItem9
            // 
            this.toolStripMenuItem9.Name = "toolStripMenuItem9";
            // 
            // tileNcoFolder
            // 
            this.tileNcoFolder.Name = "tileNcoFolder";
            this.tileNcoFolder.Click += new System.EventHandler(this.NCO_Folder);
            this.tileNcoFolder.Text = "&Folder...";
            // 
            // rescaleToolStripMenuItem
            // 
            this.rescaleToolStripMenuItem.Name = "rescaleToolStripMenuItem";
            this.rescaleToolStripMenuItem.Text = "Res&cale...";
            this.rescaleToolStripMenuItem.Visible = false;
            // 
            // menuNcoTilesSeparator
            // 
            this.menuNcoTilesSeparator.Name = "menuNcoTilesSeparator";
            // 
            // menuDownloadTiles
            // 
            this.menuDownloadTiles.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectDownloadTileType1,
            this.toolStripSeparator51,
            this.menuTileDownloadNew,
            this.menuTileDownloadAutomatically,
            this.menuTileDownloadReplace,
            this.menuTileDownloadUpdate,
            this.toolStripSeparator21,
            this.menuTileDownloadDelete});
            this.menuDownloadTiles.Name = "menuDownloadTiles";
            this.menuDownloadTiles.Text = "&Download tiles";
            // 
            // menuSelectDownloadTileType1
            // 
            this.menuSelectDownloadTileType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuSelectDownloadTileType1.Name = "menuSelectDownloadTileType1";
            this.menuSelectDownloadTileType1.Size = new System.Drawing.Size(150, 23);
            this.menuSelectDownloadTileType1.SelectedIndexChanged += new System.EventHandler(this.PlotContext_SelectDownloadTypeChanged1);
            // 
            // toolStripSeparator51
            // 
            this.toolStripSeparator51.Name = "toolStripSeparator51";
            // 
            // menuTileDownloadNew
            // 
            this.menuTileDownloadNew.Name = "menuTileDownloadNew";
            this.menuTileDownloadNew.Text = "Download &missing tiles";
            this.menuTileDownloadNew.Click += new System.EventHandler(this.PlotContext_DownloadNewTiles);
            // 
            // menuTileDownloadAutomatically
            // 
            this.menuTileDownloadAutomatically.Name = "menuTileDownloadAutomatically";
            this.menuTileDownloadAutomatically.Text = "Download tiles &automatically";
            this.menuTileDownloadAutomatically.Click += new System.EventHandler(this.PlotContext_DownloadTilesAutomatically);
            // 
            // menuTileDownloadReplace
            // 
            this.menuTileDownloadReplace.Name = "menuTileDownloadReplace";
            this.menuTileDownloadReplace.Text = "&Replace tiles";
            this.menuTileDownloadReplace.Visible = false;
            // 
            // menuTileDownloadUpdate
            // 
            this.menuTileDownloadUpdate.Name = "menuTileDownloadUpdate";
            this.menuTileDownloadUpdate.Text = "&Update tiles";
            this.menuTileDownloadUpdate.Visible = false;
            // 
            // toolStripSeparator21
            // 
            this.toolStripSeparator21.Name = "toolStripSeparator21";
            // 
            // menuTileDownloadDelete
            // 
            this.menuTileDownloadDelete.Name = "menuTileDownloadDelete";
            this.menuTileDownloadDelete.Text = "&Delete tiles...";
            this.menuTileDownloadDelete.Click += new System.EventHandler(this.PlotContext_DownloadDeleteTiles);
            // 
            // menuTilesDrawLocations
            // 
            this.menuTilesDrawLocations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuTilesDrawLocationsEnabled,
            this.chooseColorToolStripMenuItem});
            this.menuTilesDrawLocations.Name = "menuTilesDrawLocations";
            this.menuTilesDrawLocations.Text = "Draw tile &locations";
            // 
            // menuTilesDrawLocationsEnabled
            // 
            this.menuTilesDrawLocationsEnabled.Name = "menuTilesDrawLocationsEnabled";
            this.menuTilesDrawLocationsEnabled.Text = "&Enabled";
            this.menuTilesDrawLocationsEnabled.Click += new System.EventHandler(this.Tiles_DrawLocations);
            // 
            // chooseColorToolStripMenuItem
            // 
            this.chooseColorToolStripMenuItem.Name = "chooseColorToolStripMenuItem";
            this.chooseColorToolStripMenuItem.Text = "Choose the &colour...";
            this.chooseColorToolStripMenuItem.Click += new System.EventHandler(this.Tiles_DrawLocationColor);
            // 
            // toolStripMenuItem76
            // 
            this.toolStripMenuItem76.Name = "toolStripMenuItem76";
            // 
            // menuScanAllTiles
            // 
            this.menuScanAllTiles.Name = "menuScanAllTiles";
            this.menuScanAllTiles.Text = "&Scan all tiles...";
            this.menuScanAllTiles.Click += new System.EventHandler(this.Tiles_ScanAllTiles);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            this.goToToolStripMenuItem.Text = "&Go to a tile location...";
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.Tiles_GoToLocation);
            // 
            // menuRoute
            // 
            this.menuRoute.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuRouteFile,
            this.menuTraceFile,
            this.toolStripMenuItem26,
            this.toolStripMenuItem14,
            this.menuRouteReverse,
            this.routeHide,
            this.menuRouteLineStyle,
            this.menuRoutePlan});
            this.menuRoute.Name = "menuRoute";
            this.menuRoute.Text = "&Route";
            this.menuRoute.DropDownOpening += new System.EventHandler(this.Route_DropDownOpening);
            // 
            // menuRouteFile
            // 
            this.menuRouteFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.routeFileNew,
            this.routeFileOpen,
            this.routeFileClose,
            this.toolStripMenuItem12,
            this.routeFileSave,
            this.routeFileSaveAs});
            this.menuRouteFile.Name = "menuRouteFile";
            this.menuRouteFile.Text = "&File";
            this.menuRouteFile.DropDownOpening += new System.EventHandler(this.Route_FileDropDownOpening);
            // 
            // routeFileNew
            // 
            this.routeFileNew.Name = "routeFileNew";
            this.routeFileNew.Text = "&New";
            this.routeFileNew.Click += new System.EventHandler(this.Route_FileNew);
            // 
            // routeFileOpen
            // 
            this.routeFileOpen.Name = "routeFileOpen";
            this.routeFileOpen.Text = "&Open...";
            this.routeFileOpen.Click += new System.EventHandler(this.Route_FileOpen);
            // 
            // routeFileClose
            // 
            this.routeFileClose.Name = "routeFileClose";
            this.routeFileClose.Text = "&Close";
            this.routeFileClose.Click += new System.EventHandler(this.Route_FileClose);
            // 
            // toolStripMenuItem12
            // 
            this.toolStripMenuItem12.Name = "toolStripMenuItem12";
            // 
            // routeFileSave
            // 
            this.routeFileSave.Name = "routeFileSave";
            this.routeFileSave.Text = "&Save";
            this.routeFileSave.Click += new System.EventHandler(this.Route_FileSave);
            // 
            // routeFileSaveAs
            // 
            this.routeFileSaveAs.Name = "routeFileSaveAs";
            this.routeFileSaveAs.Text = "Save &as...";
            this.routeFileSaveAs.Click += new System.EventHandler(this.Route_FileSaveAs);
            // 
            // menuTraceFile
            // 
            this.menuTraceFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.traceFileNew,
            this.traceFileOpen,
            this.traceFileClose,
            this.toolStripSeparator2,
            this.traceFileSave,
            this.traceFileSaveAs});
            this.menuTraceFile.Name = "menuTraceFile";
            this.menuTraceFile.Text = "&Tracer file";
            this.menuTraceFile.DropDownOpening += new System.EventHandler(this.Trace_FileDropDownOpening);
            // 
            // traceFileNew
            // 
            this.traceFileNew.Name = "traceFileNew";
            this.traceFileNew.Text = "&New";
            this.traceFileNew.Click += new System.EventHandler(this.Trace_FileNew);
            // 
            // traceFileOpen
            // 
            this.traceFileOpen.Name = "traceFileOpen";
            this.traceFileOpen.Text = "&Open...";
            this.traceFileOpen.Click += new System.EventHandler(this.Trace_FileOpen);
            // 
            // traceFileClose
            // 
            this.traceFileClose.Name = "traceFileClose";
            this.traceFileClose.Text = "&Close";
            this.traceFileClose.Click += new System.EventHandler(this.Trace_FileClose);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // traceFileSave
            // 
            this.traceFileSave.Name = "traceFileSave";
            this.traceFileSave.Text = "&Save";
            this.traceFileSave.Click += new System.EventHandler(this.Trace_FileSave);
            // 
            // traceFileSaveAs
            // 
            this.traceFileSaveAs.Name = "traceFileSaveAs";
            this.traceFileSaveAs.Text = "Save &as...";
            this.traceFileSaveAs.Click += new System.EventHandler(this.Trace_FileSaveAs);
            // 
            // toolStripMenuItem26
            // 
            this.toolStripMenuItem26.Name = "toolStripMenuItem26";
            this.toolStripMenuItem26.Text = "Route from a &GPX file...";
            this.toolStripMenuItem26.Click += new System.EventHandler(this.Route_FromGPX);
            // 
            // toolStripMenuItem14
            // 
            this.toolStripMenuItem14.Name = "toolStripMenuItem14";
            // 
            // menuRouteReverse
            // 
            this.menuRouteReverse.Name = "menuRouteReverse";
            this.menuRouteReverse.Text = "&Reverse";
            this.menuRouteReverse.Click += new System.EventHandler(this.Route_Reverse);
            // 
            // routeHide
            // 
            this.routeHide.Name = "routeHide";
            this.routeHide.Text = "&Hide";
            this.routeHide.Click += new System.EventHandler(this.Route_Hide);
            // 
            // menuRouteLineStyle
            // 
            this.menuRouteLineStyle.Name = "menuRouteLineStyle";
            this.menuRouteLineStyle.Text = "&Line style...";
            this.menuRouteLineStyle.Click += new System.EventHandler(this.Route_LineStyle);
            // 
            // menuRoutePlan
            // 
            this.menuRoutePlan.Name = "menuRoutePlan";
            this.menuRoutePlan.Text = "&Plan...";
            this.menuRoutePlan.Click += new System.EventHandler(this.Route_Plan);
            // 
            // menuWaypoints
            // 
            this.menuWaypoints.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuViewWaypoints,
            this.waypointListToolStripMenuItem});
            this.menuWaypoints.Name = "menuWaypoints";
            this.menuWaypoints.Text = "&Waypoints";
            this.menuWaypoints.DropDownOpening += new System.EventHandler(this.Waypoints_DropDownOpening);
            // 
            // menuViewWaypoints
            // 
            this.menuViewWaypoints.Name = "menuViewWaypoints";
            this.menuViewWaypoints.Text = "&Display waypoints";
            this.menuViewWaypoints.Click += new System.EventHandler(this.Waypoints_Enabled);
            // 
            // waypointListToolStripMenuItem
            // 
            this.waypointListToolStripMenuItem.Name = "waypointListToolStripMenuItem";
            this.waypointListToolStripMenuItem.Text = "Waypoint &list...";
            this.waypointListToolStripMenuItem.Click += new System.EventHandler(this.Waypoints_ListEditor);
            // 
            // menuAIS
            // 
            this.menuAIS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAisPortSettings,
            this.menuAisSimulator,
            this.toolStripMenuItem93,
            this.menuAisTypes,
            this.menuAisFilter,
            this.menuAisTail,
            this.toolStripMenuItem99,
            this.menuAisHighlight,
            this.menuAisAutoScale,
            this.toolStripMenuItem101,
            this.menuAisDrawRangeRing,
            this.comboBoxAisScanRange,
            this.menuAisSetScanRange});
            this.menuAIS.Name = "menuAIS";
            this.menuAIS.Text = "&AIS";
            this.menuAIS.DropDownOpening += new System.EventHandler(this.AIS_DropDownOpening);
            // 
            // menuAisPortSettings
            // 
            this.menuAisPortSettings.Name = "menuAisPortSettings";
            this.menuAisPortSettings.Text = "&Port settings...";
            this.menuAisPortSettings.Click += new System.EventHandler(this.AIS_PortSettings);
            // 
            // menuAisSimulator
            // 
            this.menuAisSimulator.Name = "menuAisSimulator";
            this.menuAisSimulator.Text = "&Simulator...";
            this.menuAisSimulator.Click += new System.EventHandler(this.AIS_Simulator);
            // 
            // toolStripMenuItem93
            // 
            this.toolStripMenuItem93.Name = "toolStripMenuItem93";
            // 
            // menuAisTypes
            // 
            this.menuAisTypes.Name = "menuAisTypes";
            this.menuAisTypes.Text = "&Types...";
            this.menuAisTypes.Click += new System.EventHandler(this.AIS_Types);
            // 
            // menuAisFilter
            // 
            this.menuAisFilter.Name = "menuAisFilter";
            this.menuAisFilter.Text = "&Filter...";
            this.menuAisFilter.Click += new System.EventHandler(this.AIS_Filter);
            // 
            // menuAisTail
            // 
            this.menuAisTail.Name = "menuAisTail";
            this.menuAisTail.Text = "T&ails...";
            this.menuAisTail.Click += new System.EventHandler(this.AIS_Tails);
            // 
            // toolStripMenuItem99
            // 
            this.toolStripMenuItem99.Name = "toolStripMenuItem99";
            // 
            // menuAisHighlight
            // 
            this.menuAisHighlight.Name = "menuAisHighlight";
            this.menuAisHighlight.Text = "&Highlight";
            this.menuAisHighlight.Click += new System.EventHandler(this.AIS_Highlight);
            // 
            // menuAisAutoScale
            // 
            this.menuAisAutoScale.Name = "menuAisAutoScale";
            this.menuAisAutoScale.Text = "A&uto scale";
            this.menuAisAutoScale.Click += new System.EventHandler(this.AIS_AutoScale);
            // 
            // toolStripMenuItem101
            // 
            this.toolStripMenuItem101.Name = "toolStripMenuItem101";
            // 
            // menuAisDrawRangeRing
            // 
            this.menuAisDrawRangeRing.Name = "menuAisDrawRangeRing";
            this.menuAisDrawRangeRing.Text = "&Draw the scan range ring";
            this.menuAisDrawRangeRing.Click += new System.EventHandler(this.AIS_DrawRangeRing);
            // 
            // comboBoxAisScanRange
            // 
            this.comboBoxAisScanRange.Items.AddRange(new object[] {
            "Scan by meters",
            "Automatic by scale",
            "Ocean",
            "Coastal",
            "Approach",
            "Harbour",
            "Local"});
            this.comboBoxAisScanRange.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAisScanRange.Name = "comboBoxAisScanRange";
            this.comboBoxAisScanRange.Size = new System.Drawing.Size(150, 23);
            this.comboBoxAisScanRange.ToolTipText = "AIS scan range";
            // 
            // menuAisSetScanRange
            // 
            this.menuAisSetScanRange.Name = "menuAisSetScanRange";
            this.menuAisSetScanRange.Text = "Set the scan &range";
            this.menuAisSetScanRange.Click += new System.EventHandler(this.AIS_SetScanRange);
            // 
            // menuGPS
            // 
            this.menuGPS.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuGpsSettings,
            this.menuGpsSignal,
            this.fixToolStripMenuItem,
            this.logToolStripMenuItem,
            this.clockToolStripMenuItem,
            this.toolStripMenuItem17,
            this.menuGpsSimulation});
            this.menuGPS.Name = "menuGPS";
            this.menuGPS.Text = "&GPS";
            this.menuGPS.DropDownOpening += new System.EventHandler(this.GPS_DropDownOpening);
            // 
            // menuGpsSettings
            // 
            this.menuGpsSettings.Name = "menuGpsSettings";
            this.menuGpsSettings.Text = "&Port settings...";
            this.menuGpsSettings.Click += new System.EventHandler(this.GPS_PortSettings);
            // 
            // menuGpsSignal
            // 
            this.menuGpsSignal.Name = "menuGpsSignal";
            this.menuGpsSignal.Text = "&Signal data...";
            this.menuGpsSignal.Click += new System.EventHandler(this.GPS_SignalData);
            // 
            // fixToolStripMenuItem
            // 
            this.fixToolStripMenuItem.Name = "fixToolStripMenuItem";
            this.fixToolStripMenuItem.Text = "&Fix data...";
            this.fixToolStripMenuItem.Click += new System.EventHandler(this.GPS_FixData);
            // 
            // logToolStripMenuItem
            // 
            this.logToolStripMenuItem.Name = "logToolStripMenuItem";
            this.logToolStripMenuItem.Text = "&Log...";
            this.logToolStripMenuItem.Click += new System.EventHandler(this.GPS_Log);
            // 
            // clockToolStripMenuItem
            // 
            this.clockToolStripMenuItem.Name = "clockToolStripMenuItem";
            this.clockToolStripMenuItem.Text = "&Clock...";
            this.clockToolStripMenuItem.Click += new System.EventHandler(this.GPS_Clock);
            // 
            // toolStripMenuItem17
            // 
            this.toolStripMenuItem17.Name = "toolStripMenuItem17";
            // 
            // menuGpsSimulation
            // 
            this.menuGpsSimulation.Name = "menuGpsSimulation";
            this.menuGpsSimulation.Text = "S&imulation...";
            this.menuGpsSimulation.Click += new System.EventHandler(this.GPS_Simulation);
            // 
            // menuAlarms
            // 
            this.menuAlarms.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alarmSilence,
            this.alarmResetAll,
            this.alarmsDisplayCurrent,
            this.toolStripMenuItem11,
            this.alarmAnchor,
            this.alarmArrival,
            this.alarmDeparture,
            this.alarmCrossTrack,
            this.alarmDepth,
            this.alarmProximity,
            this.alarmCPA,
            this.alarmGpsSeparator,
            this.alarmGPS,
            this.alarmAIS,
            this.toolStripMenuItem40,
            this.alarmSounds,
            this.alarmVoiceAnnounce,
            this.menuMessageDisplay});
            this.menuAlarms.Name = "menuAlarms";
            this.menuAlarms.Text = "A&larms";
            this.menuAlarms.DropDownOpening += new System.EventHandler(this.Alarms_DropDownOpening);
            // 
            // alarmSilence
            // 
            this.alarmSilence.Name = "alarmSilence";
            this.alarmSilence.Text = "&Silence alarms";
            this.alarmSilence.Click += new System.EventHandler(this.Alarms_Silence);
            // 
            // alarmResetAll
            // 
            this.alarmResetAll.Name = "alarmResetAll";
            this.alarmResetAll.Text = "&Reset all proximity alarms";
            this.alarmResetAll.Click += new System.EventHandler(this.Alarms_ResetProximityAlarms);
            // 
            // alarmsDisplayCurrent
            // 
            this.alarmsDisplayCurrent.Name = "alarmsDisplayCurrent";
            this.alarmsDisplayCurrent.Text = "&Display the current alarm";
            this.alarmsDisplayCurrent.Click += new System.EventHandler(this.Display_CurrentAlarm);
            // 
            // toolStripMenuItem11
            // 
            this.toolStripMenuItem11.Name = "toolStripMenuItem11";
            // 
            // alarmAnchor
            // 
            this.alarmAnchor.Name = "alarmAnchor";
            this.alarmAnchor.Text = "&Anchor...";
            this.alarmAnchor.Click += new System.EventHandler(this.Alarms_Anchor);
            // 
            // alarmArrival
            // 
            this.alarmArrival.Name = "alarmArrival";
            this.alarmArrival.Text = "A&rrival...";
            this.alarmArrival.Click += new System.EventHandler(this.Alarms_WaypointArrival);
            // 
            // alarmDeparture
            // 
            this.alarmDeparture.Name = "alarmDeparture";
            this.alarmDeparture.Text = "D&eparture...";
            this.alarmDeparture.Click += new System.EventHandler(this.Alarms_WaypointDeparture);
            // 
            // alarmCrossTrack
            // 
            this.alarmCrossTrack.Name = "alarmCrossTrack";
            this.alarmCrossTrack.Text = "Cross &track...";
            this.alarmCrossTrack.Click += new System.EventHandler(this.Alarms_CrossTrack);
            // 
            // alarmDepth
            // 
            this.alarmDepth.Name = "alarmDepth";
            this.alarmDepth.Text = "De&pth...";
            this.alarmDepth.Click += new System.EventHandler(this.Alarms_Depth);
            // 
            // alarmProximity
            // 
            this.alarmProximity.Name = "alarmProximity";
            this.alarmProximity.Text = "Pro&ximity...";
            this.alarmProximity.Click += new System.EventHandler(this.Alarms_Proximity);
            // 
            // alarmCPA
            // 
            this.alarmCPA.Name = "alarmCPA";
            this.alarmCPA.Text = "&CPA...";
            this.alarmCPA.Click += new System.EventHandler(this.Alarms_CPA);
            // 
            // alarmGpsSeparator
            // 
            this.alarmGpsSeparator.Name = "alarmGpsSeparator";
            // 
            // alarmGPS
            // 
            this.alarmGPS.Name = "alarmGPS";
            this.alarmGPS.Text = "&GPS lost fix...";
            this.alarmGPS.Click += new System.EventHandler(this.Alarms_GpsLostFix);
            // 
            // alarmAIS
            // 
            this.alarmAIS.Name = "alarmAIS";
            this.alarmAIS.Text = "A&IS lost signal...";
            this.alarmAIS.Click += new System.EventHandler(this.Alarms_AisLostSignal);
            // 
            // toolStripMenuItem40
            // 
            this.toolStripMenuItem40.Name = "toolStripMenuItem40";
            // 
            // alarmSounds
            // 
            this.alarmSounds.Name = "alarmSounds";
            this.alarmSounds.Text = "S&ounds";
            this.alarmSounds.Click += new System.EventHandler(this.Alarm_Sounds);
            // 
            // alarmVoiceAnnounce
            // 
            this.alarmVoiceAnnounce.Checked = true;
            this.alarmVoiceAnnounce.CheckState = System.Windows.Forms.CheckState.Checked;
            this.alarmVoiceAnnounce.Name = "alarmVoiceAnnounce";
            this.alarmVoiceAnnounce.Text = "&Voice announce";
            this.alarmVoiceAnnounce.Click += new System.EventHandler(this.Alarms_VoiceAnnounce);
            // 
            // menuMessageDisplay
            // 
            this.menuMessageDisplay.Name = "menuMessageDisplay";
            this.menuMessageDisplay.Text = "&Message display";
            this.menuMessageDisplay.Click += new System.EventHandler(this.Alarms_MessageDisplay);
            // 
            // menuTools
            // 
            this.menuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.configurationToolStripMenuItem,
            this.userSettingsToolStripMenuItem,
            this.toolStripMenuItem45,
            this.webBrowserToolStripMenuItem,
            this.findFormToolStripMenuItem,
            this.redXFixToolStripMenuItem,
            this.toolStripMenuItem43,
            this.toolsSymbolEditor,
            this.toolsMcgSeparator,
            this.toolsCM93toMCG,
            this.toolsMcgValidate,
            this.menuTestAllChartsSeparator,
            this.toolsTestAllCharts,
            this.toolsChartSizeScan,
            this.menuXtoolsXyzSoundingsSeparator,
            this.menuXtoolsXyzSoundings,
            this.menuToolsReviseErrorReportingSeparator,
            this.menuToolsReviseErrorReporting});
            this.menuTools.Name = "menuTools";
            this.menuTools.Text = "&Xtools";
            this.menuTools.DropDownOpening += new System.EventHandler(this.Tools_DropDownOpening);
            // 
            // configurationToolStripMenuItem
            // 
            this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
            this.configurationToolStripMenuItem.Text = "&Configuration...";
            this.configurationToolStripMenuItem.Click += new System.EventHandler(this.Tools_Configuration);
            // 
            // userSettingsToolStripMenuItem
            // 
            this.userSettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsMakeBackupCopy,
            this.toolsRestoreSettings});
            this.userSettingsToolStripMenuItem.Name = "userSettingsToolStripMenuItem";
            this.userSettingsToolStripMenuItem.Text = "&User settings";
            // 
            // toolsMakeBackupCopy
            // 
            this.toolsMakeBackupCopy.Name = "toolsMakeBackupCopy";
            this.toolsMakeBackupCopy.Text = "&Make a backup copy...";
            this.toolsMakeBackupCopy.Click += new System.EventHandler(this.Tools_SettingsBackup);
            // 
            // toolsRestoreSettings
            // 
            this.toolsRestoreSettings.Name = "toolsRestoreSettings";
            this.toolsRestoreSettings.Text = "&Restore from a backup copy...";
            this.toolsRestoreSettings.Click += new System.EventHandler(this.Tools_SettingsRestore);
            // 
            // toolStripMenuItem45
            // 
            this.toolStripMenuItem45.Name = "toolStripMenuItem45";
            // 
            // webBrowserToolStripMenuItem
            // 
            this.webBrowserToolStripMenuItem.Name = "webBrowserToolStripMenuItem";
            this.webBrowserToolStripMenuItem.Text = "&Web browser";
            this.webBrowserToolStripMenuItem.Click += new System.EventHandler(this.Tools_WebBrowser);
            // 
            // findFormToolStripMenuItem
            // 
            this.findFormToolStripMenuItem.Name = "findFormToolStripMenuItem";
            this.findFormToolStripMenuItem.Text = "&Find the forms";
            this.findFormToolStripMenuItem.Click += new System.EventHandler(this.Tools_FindForm);
            // 
            // redXFixToolStripMenuItem
            // 
            this.redXFixToolStripMenuItem.Name = "redXFixToolStripMenuItem";
            this.redXFixToolStripMenuItem.Text = "Fix the big &red X...";
            this.redXFixToolStripMenuItem.Click += new System.EventHandler(this.Tools_FixRedX);
            // 
            // toolStripMenuItem43
            // 
            this.toolStripMenuItem43.Name = "toolStripMenuItem43";
            // 
            // toolsSymbolEditor
            // 
            this.toolsSymbolEditor.Name = "toolsSymbolEditor";
            this.toolsSymbolEditor.Text = "&Symbol editor...";
            this.toolsSymbolEditor.Click += new System.EventHandler(this.Tools_SymbolEditor);
            // 
            // toolsMcgSeparator
            // 
            this.toolsMcgSeparator.Name = "toolsMcgSeparator";
            // 
            // toolsCM93toMCG
            // 
            this.toolsCM93toMCG.Name = "toolsCM93toMCG";
            this.toolsCM93toMCG.Text = "CM93 to &MCG...";
            this.toolsCM93toMCG.Click += new System.EventHandler(this.Tools_CM93toMCG);
            // 
            // toolsMcgValidate
            // 
            this.toolsMcgValidate.Name = "toolsMcgValidate";
            this.toolsMcgValidate.Text = "MCG &validate...";
            this.toolsMcgValidate.Click += new System.EventHandler(this.Tools_McgValidate);
            // 
            // menuTestAllChartsSeparator
            // 
            this.menuTestAllChartsSeparator.Name = "menuTestAllChartsSeparator";
            // 
            // toolsTestAllCharts
            // 
            this.toolsTestAllCharts.Name = "toolsTestAllCharts";
            this.toolsTestAllCharts.Text = "&Test all charts...";
            this.toolsTestAllCharts.Click += new System.EventHandler(this.Tools_TestAllCharts);
            // 
            // toolsChartSizeScan
            // 
            this.toolsChartSizeScan.Name = "toolsChartSizeScan";
            this.toolsChartSizeScan.Text = "Chart si&ze scan...";
            this.toolsChartSizeScan.Click += new System.EventHandler(this.Tools_ScanBitmapSizes);
            // 
            // menuXtoolsXyzSoundingsSeparator
            // 
            this.menuXtoolsXyzSoundingsSeparator.Name = "menuXtoolsXyzSoundingsSeparator";
            // 
            // menuXtoolsXyzSoundings
            // 
            this.menuXtoolsXyzSoundings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolsXyzSoundingsOpen,
            this.toolsXyzSoundingsAutoOpen,
            this.toolsXyzSoundingsRefresh,
            this.toolsXyzSoundingsClear,
            this.toolStripMenuItem29,
            this.trimRangeToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuXtoolsXyzSoundings.Name = "menuXtoolsXyzSoundings";
            this.menuXtoolsXyzSoundings.Text = "&XYZ soundings";
            this.menuXtoolsXyzSoundings.DropDownOpening += new System.EventHandler(this.Tools_XyzSoundingsDropDownOpening);
            // 
            // toolsXyzSoundingsOpen
            // 
            this.toolsXyzSoundingsOpen.Name = "toolsXyzSoundingsOpen";
            this.toolsXyzSoundingsOpen.Text = "&Open...";
            this.toolsXyzSoundingsOpen.Click += new System.EventHandler(this.Tools_XyzSoundingsOpen);
            // 
            // toolsXyzSoundingsAutoOpen
            // 
            this.toolsXyzSoundingsAutoOpen.Name = "toolsXyzSoundingsAutoOpen";
            this.toolsXyzSoundingsAutoOpen.Text = "&Auto open";
            this.toolsXyzSoundingsAutoOpen.Click += new System.EventHandler(this.Tools_XyzSoundingAutoOpen);
            // 
            // toolsXyzSoundingsRefresh
            // 
            this.toolsXyzSoundingsRefresh.Name = "toolsXyzSoundingsRefresh";
            this.toolsXyzSoundingsRefresh.Text = "&Refresh";
            this.toolsXyzSoundingsRefresh.Click += new System.EventHandler(this.Tools_XyzSoundingsRefresh);
            // 
            // toolsXyzSoundingsClear
            // 
            this.toolsXyzSoundingsClear.Name = "toolsXyzSoundingsClear";
            this.toolsXyzSoundingsClear.Text = "&Clear";
            this.toolsXyzSoundingsClear.Click += new System.EventHandler(this.Tools_XyzSoundingsClear);
            // 
            // toolStripMenuItem29
            // 
            this.toolStripMenuItem29.Name = "toolStripMenuItem29";
            // 
            // trimRangeToolStripMenuItem
            // 
            this.trimRangeToolStripMenuItem.Name = "trimRangeToolStripMenuItem";
            this.trimRangeToolStripMenuItem.Text = "&Trim to 0-120 meters...";
            this.trimRangeToolStripMenuItem.Click += new System.EventHandler(this.Tools_XyzSoundingsTrim);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.Tools_XyzSoundingsHelp);
            // 
            // menuToolsReviseErrorReportingSeparator
            // 
            this.menuToolsReviseErrorReportingSeparator.Name = "menuToolsReviseErrorReportingSeparator";
            // 
            // menuToolsReviseErrorReporting
            // 
            this.menuToolsReviseErrorReporting.Name = "menuToolsReviseErrorReporting";
            this.menuToolsReviseErrorReporting.Text = "Revise the &error reporting";
            this.menuToolsReviseErrorReporting.Click += new System.EventHandler(this.Xtools_ReviseErrorReporting);
            // 
            // menuHelp
            // 
            this.menuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.contentToolStripMenuItem,
            this.tutorialsToolStripMenuItem,
            this.helpRunCOPY,
            this.toolStripSeparator9,
            this.navigationWarningToolStripMenuItem,
            this.checkForupdateToolStripMenuItem,
            this.gotoWebsiteToolStripMenuItem,
            this.toolStripMenuItem30,
            this.aboutToolStripMenuItem});
            this.menuHelp.Name = "menuHelp";
            this.menuHelp.Text = "&Help";
            // 
            // contentToolStripMenuItem
            // 
            this.contentToolStripMenuItem.Name = "contentToolStripMenuItem";
            this.contentToolStripMenuItem.Text = "&Contents";
            this.contentToolStripMenuItem.Click += new System.EventHandler(this.Help_Content);
            // 
            // tutorialsToolStripMenuItem
            // 
            this.tutorialsToolStripMenuItem.Name = "tutorialsToolStripMenuItem";
            this.tutorialsToolStripMenuItem.Text = "&Tutorials";
            this.tutorialsToolStripMenuItem.Click += new System.EventHandler(this.Help_Tutorials);
            // 
            // helpRunCOPY
            // 
            this.helpRunCOPY.Name = "helpRunCOPY";
            this.helpRunCOPY.Text = "Running the &COPY";
            this.helpRunCOPY.Click += new System.EventHandler(this.Help_MarinePlotterCopy);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            // 
            // navigationWarningToolStripMenuItem
            // 
            this.navigationWarningToolStripMenuItem.Name = "navigationWarningToolStripMenuItem";
            this.navigationWarningToolStripMenuItem.Text = "Navigation &warning...";
            this.navigationWarningToolStripMenuItem.Click += new System.EventHandler(this.Help_Warning);
            // 
            // checkForupdateToolStripMenuItem
            // 
            this.checkForupdateToolStripMenuItem.Name = "checkForupdateToolStripMenuItem";
            this.checkForupdateToolStripMenuItem.Text = "Check for &update...";
            this.checkForupdateToolStripMenuItem.Click += new System.EventHandler(this.Help_CheckForUpdate);
            // 
            // gotoWebsiteToolStripMenuItem
            // 
            this.gotoWebsiteToolStripMenuItem.Name = "gotoWebsiteToolStripMenuItem";
            this.gotoWebsiteToolStripMenuItem.Text = "&Go to the web site";
            this.gotoWebsiteToolStripMenuItem.Click += new System.EventHandler(this.Help_GotoWebsite);
            // 
            // toolStripMenuItem30
            // 
            this.toolStripMenuItem30.Name = "toolStripMenuItem30";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.Help_About);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.centerToolStripMenuItem,
            this.zoomInToolStripMenuItem,
            this.zoomOutToolStripMenuItem,
            this.shiftToolStripMenuItem,
            this.fitChartToViewToolStripMenuItem,
            this.menuNorthUpPosition,
            this.toolStripMenuItem15,
            this.queryObjects,
            this.imgCoordinate,
            this.editMcgSeparator,
            this.editMCG,
            this.toolStripMenuItem96,
            this.contextNcoEdit,
            this.contextNcoCut,
            this.contextNcoCopy,
            this.contextNcoPaste,
            this.toolStripMenuItem94,
            this.contextNcoDelete,
            this.toolStripMenuItem19,
            this.waypointToolStripMenuItem,
            this.routeDropDownMenu,
            this.traceDropDownMenu,
            this.mobToolStripMenuItemSeparator,
            this.anchorPositionToolStripMenuItem,
            this.mobToolStripMenuItem,
            this.gpsSimulationMenuSeparator,
            this.gpsSimulationMenu,
            this.toolStripMenuItem28,
            this.tileDownload,
            this.toolStripMenuItem80,
            this.menuViewOnly,
            this.menuTopMost});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.PlotContextMenu_Opening);
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.NCO_ContextMenuOpening);
            // 
            // centerToolStripMenuItem
            // 
            this.centerToolStripMenuItem.Name = "centerToolStripMenuItem";
            this.centerToolStripMenuItem.Text = "&Center";
            this.centerToolStripMenuItem.Click += new System.EventHandler(this.Plot_Center);
            // 
            // zoomInToolStripMenuItem
            // 
            this.zoomInToolStripMenuItem.Name = "zoomInToolStripMenuItem";
            this.zoomInToolStripMenuItem.Text = "Zoom &in";
            this.zoomInToolStripMenuItem.Click += new System.EventHandler(this.PlotToolStrip_Magnify2X);
            // 
            // zoomOutToolStripMenuItem
            // 
            this.zoomOutToolStripMenuItem.Name = "zoomOutToolStripMenuItem";
            this.zoomOutToolStripMenuItem.Text = "Zoom &out";
            this.zoomOutToolStripMenuItem.Click += new System.EventHandler(this.PlotToolStrip_Demagnify2X);
            // 
            // shiftToolStripMenuItem
            // 
            this.shiftToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.upToolStripMenuItem,
            this.downToolStripMenuItem,
            this.leftToolStripMenuItem,
            this.rightToolStripMenuItem});
            this.shiftToolStripMenuItem.Name = "shiftToolStripMenuItem";
            this.shiftToolStripMenuItem.Text = "&Shift";
            this.shiftToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Plot_ShiftOpening);
            // 
            // upToolStripMenuItem
            // 
            this.upToolStripMenuItem.Name = "upToolStripMenuItem";
            this.upToolStripMenuItem.Text = "&Up";
            this.upToolStripMenuItem.Click += new System.EventHandler(this.Plot_ShiftUp);
            // 
            // downToolStripMenuItem
            // 
            this.downToolStripMenuItem.Name = "downToolStripMenuItem";
            this.downToolStripMenuItem.Text = "&Down";
            this.downToolStripMenuItem.Click += new System.EventHandler(this.Plot_ShiftDown);
            // 
            // leftToolStripMenuItem
            // 
            this.leftToolStripMenuItem.Name = "leftToolStripMenuItem";
            this.leftToolStripMenuItem.Text = "&Left";
            this.leftToolStripMenuItem.Click += new System.EventHandler(this.Plot_ShiftLeft);
            // 
            // rightToolStripMenuItem
            // 
            this.rightToolStripMenuItem.Name = "rightToolStripMenuItem";
            this.rightToolStripMenuItem.Text = "&Right";
            this.rightToolStripMenuItem.Click += new System.EventHandler(this.Plot_ShiftRight);
            // 
            // fitChartToViewToolStripMenuItem
            // 
            this.fitChartToViewToolStripMenuItem.Name = "fitChartToViewToolStripMenuItem";
            this.fitChartToViewToolStripMenuItem.Text = "&Fit the charts to the view";
            this.fitChartToViewToolStripMenuItem.Click += new System.EventHandler(this.PlotToolStrip_FitChartsToView);
            // 
            // menuNorthUpPosition
            // 
            this.menuNorthUpPosition.Name = "menuNorthUpPosition";
            this.menuNorthUpPosition.Text = "&North arrow position";
            this.menuNorthUpPosition.Click += new System.EventHandler(this.PlotContext_SetNorthUpLocation);
            // 
            // toolStripMenuItem15
            // 
            this.toolStripMenuItem15.Name = "toolStripMenuItem15";
            // 
            // queryObjects
            // 
            this.queryObjects.Name = "queryObjects";
            this.queryObjects.Text = "&Query objects...";
            this.queryObjects.Click += new System.EventHandler(this.Plot_QueryObjects);
            // 
            // imgCoordinate
            // 
            this.imgCoordinate.Name = "imgCoordinate";
            this.imgCoordinate.Text = "Copy the &coordinate";
            this.imgCoordinate.Click += new System.EventHandler(this.IMG_CopyCoordinate);
            // 
            // editMcgSeparator
            // 
            this.editMcgSeparator.Name = "editMcgSeparator";
            // 
            // editMCG
            // 
            this.editMCG.Name = "editMCG";
            this.editMCG.Text = "&Edit MCG...";
            this.editMCG.Click += new System.EventHandler(this.MCG_Editor);
            // 
            // toolStripMenuItem96
            // 
            this.toolStripMenuItem96.Name = "toolStripMenuItem96";
            this.toolStripMenuItem96.Visible = false;
            // 
            // contextNcoEdit
            // 
            this.contextNcoEdit.Name = "contextNcoEdit";
            this.contextNcoEdit.Click += new System.EventHandler(this.NCO_ContextEdit);
            this.contextNcoEdit.Text = "&Edit the NCO object...";
            this.contextNcoEdit.Visible = false;
            // 
            // contextNcoCut
            // 
            this.contextNcoCut.Name = "contextNcoCut";
            this.contextNcoCut.Click += new System.EventHandler(this.NCO_ContextCut);
            this.contextNcoCut.Text = "Cu&t";
            this.contextNcoCut.Visible = false;
            // 
            // contextNcoCopy
            // 
            this.contextNcoCopy.Name = "contextNcoCopy";
            this.contextNcoCopy.Click += new System.EventHandler(this.NCO_ContextCopy);
            this.contextNcoCopy.Text = "C&opy";
            this.contextNcoCopy.Visible = false;
            // 
            // contextNcoPaste
            // 
            this.contextNcoPaste.Name = "contextNcoPaste";
            this.contextNcoPaste.Click += new System.EventHandler(this.NCO_ContextPaste);
            this.contextNcoPaste.Text = "&Paste";
            this.contextNcoPaste.Visible = false;
            // 
            // toolStripMenuItem94
            // 
            this.toolStripMenuItem94.Name = "toolStripMenuItem94";
            this.toolStripMenuItem94.Visible = false;
            // 
            // contextNcoDelete
            // 
            this.contextNcoDelete.Name = "contextNcoDelete";
            this.contextNcoDelete.Click += new System.EventHandler(this.NCO_ContextDelete);
            this.contextNcoDelete.Text = "De&lete";
            this.contextNcoDelete.Visible = false;
            // 
            // toolStripMenuItem19
            // 
            this.toolStripMenuItem19.Name = "toolStripMenuItem19";
            // 
            // waypointToolStripMenuItem
            // 
            this.waypointToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuWaypointGoto,
            this.menuWaypointRestartGoto,
            this.toolStripMenuItem16,
            this.menuWaypointAddAtVessel,
            this.menuWaypointAddAtCursor,
            this.menuWaypointMove,
            this.toolStripMenuItem7,
            this.menuWaypointDelete,
            this.menuWaypointEdit});
            this.waypointToolStripMenuItem.Name = "waypointToolStripMenuItem";
            this.waypointToolStripMenuItem.Text = "&Waypoint";
            this.waypointToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Waypoints_ContextDropDownOpening);
            // 
            // menuWaypointGoto
            // 
            this.menuWaypointGoto.Name = "menuWaypointGoto";
            this.menuWaypointGoto.Text = "&Start waypoint 'go to'";
            this.menuWaypointGoto.Click += new System.EventHandler(this.Menu_WaypointGoto);
            // 
            // menuWaypointRestartGoto
            // 
            this.menuWaypointRestartGoto.Name = "menuWaypointRestartGoto";
            this.menuWaypointRestartGoto.Text = "&Restart waypoint 'go to'";
            this.menuWaypointRestartGoto.Click += new System.EventHandler(this.Menu_WaypointRestartGoto);
            // 
            // toolStripMenuItem16
            // 
            this.toolStripMenuItem16.Name = "toolStripMenuItem16";
            // 
            // menuWaypointAddAtVessel
            // 
            this.menuWaypointAddAtVessel.Name = "menuWaypointAddAtVessel";
            this.menuWaypointAddAtVessel.Text = "Add at the &vessel";
            this.menuWaypointAddAtVessel.Click += new System.EventHandler(this.Menu_WaypointAddVessel);
            // 
            // menuWaypointAddAtCursor
            // 
            this.menuWaypointAddAtCursor.Name = "menuWaypointAddAtCursor";
            this.menuWaypointAddAtCursor.Text = "Add at the &cursor";
            this.menuWaypointAddAtCursor.Click += new System.EventHandler(this.Menu_WaypointAddAtCursor);
            // 
            // menuWaypointMove
            // 
            this.menuWaypointMove.Name = "menuWaypointMove";
            this.menuWaypointMove.Text = "&Move";
            this.menuWaypointMove.Click += new System.EventHandler(this.Menu_WaypointMove);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            // 
            // menuWaypointDelete
            // 
            this.menuWaypointDelete.Name = "menuWaypointDelete";
            this.menuWaypointDelete.Text = "&Delete";
            this.menuWaypointDelete.Click += new System.EventHandler(this.Menu_WaypointDelete);
            // 
            // menuWaypointEdit
            // 
            this.menuWaypointEdit.Name = "menuWaypointEdit";
            this.menuWaypointEdit.Text = "&Edit...";
            this.menuWaypointEdit.Click += new System.EventHandler(this.Menu_WaypointEdit);
            // 
            // routeDropDownMenu
            // 
            this.routeDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.routeStartStop,
            this.toolStripMenuItem21,
            this.routeAppend,
            this.routeInsert,
            this.routeMove,
            this.routeDelete,
            this.routeClear,
            this.toolStripMenuItem79,
            this.linkToolStripMenuItem});
            this.routeDropDownMenu.Name = "routeDropDownMenu";
            this.routeDropDownMenu.Text = "&Route";
            this.routeDropDownMenu.DropDownOpening += new System.EventHandler(this.Route_ContextDropDownOpening);
            // 
            // routeStartStop
            // 
            this.routeStartStop.Name = "routeStartStop";
            this.routeStartStop.Text = "&Start following";
            this.routeStartStop.Click += new System.EventHandler(this.Route_StartStop);
            // 
            // toolStripMenuItem21
            // 
            this.toolStripMenuItem21.Name = "toolStripMenuItem21";
            // 
            // routeAppend
            // 
            this.routeAppend.Name = "routeAppend";
            this.routeAppend.Text = "&Append";
            this.routeAppend.Click += new System.EventHandler(this.Route_Append);
            // 
            // routeInsert
            // 
            this.routeInsert.Name = "routeInsert";
            this.routeInsert.Text = "&Insert";
            this.routeInsert.Click += new System.EventHandler(this.Route_Insert);
            // 
            // routeMove
            // 
            this.routeMove.Name = "routeMove";
            this.routeMove.Text = "&Move";
            this.routeMove.Click += new System.EventHandler(this.Route_Move);
            // 
            // routeDelete
            // 
            this.routeDelete.Name = "routeDelete";
            this.routeDelete.Text = "&Delete";
            this.routeDelete.Click += new System.EventHandler(this.Route_Delete);
            // 
            // routeClear
            // 
            this.routeClear.Name = "routeClear";
            this.routeClear.Text = "&Clear";
            this.routeClear.Click += new System.EventHandler(this.Route_Clear);
            // 
            // toolStripMenuItem79
            // 
            this.toolStripMenuItem79.Name = "toolStripMenuItem79";
            // 
            // linkToolStripMenuItem
            // 
            this.linkToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.routeLinkEnabled,
            this.routeLinkModify});
            this.linkToolStripMenuItem.Name = "linkToolStripMenuItem";
            this.linkToolStripMenuItem.Text = "Alternate &link";
            this.linkToolStripMenuItem.DropDownOpening += new System.EventHandler(this.Route_LinkDropDrowOpening);
            // 
            // routeLinkEnabled
            // 
            this.routeLinkEnabled.Name = "routeLinkEnabled";
            this.routeLinkEnabled.Text = "&Enabled";
            this.routeLinkEnabled.Click += new System.EventHandler(this.Route_LinkEnabled);
            // 
            // routeLinkModify
            // 
            this.routeLinkModify.Name = "routeLinkModify";
            this.routeLinkModify.Text = "&Modify...";
            this.routeLinkModify.Click += new System.EventHandler(this.Route_LinkModify);
            // 
            // traceDropDownMenu
            // 
            this.traceDropDownMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tracerAppend,
            this.tracerInsert,
            this.tracerMove,
            this.toolStripSeparator4,
            this.tracerDelete,
            this.tracerUndo,
            this.tracerClear});
            this.traceDropDownMenu.Name = "traceDropDownMenu";
            this.traceDropDownMenu.Text = "&Tracer";
            this.traceDropDownMenu.DropDownOpening += new System.EventHandler(this.Trace_ContextDropDownOpening);
            // 
            // tracerAppend
            // 
            this.tracerAppend.Name = "tracerAppend";
            this.tracerAppend.Text = "&Append";
            this.tracerAppend.Click += new System.EventHandler(this.Trace_Append);
            // 
            // tracerInsert
            // 
            this.tracerInsert.Name = "tracerInsert";
            this.tracerInsert.Text = "&Insert";
            this.tracerInsert.Click += new System.EventHandler(this.Trace_Insert);
            // 
            // tracerMove
            // 
            this.tracerMove.Name = "tracerMove";
            this.tracerMove.Text = "&Move";
            this.tracerMove.Click += new System.EventHandler(this.Trace_Move);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            // 
            // tracerDelete
            // 
            this.tracerDelete.Name = "tracerDelete";
            this.tracerDelete.Text = "&Delete";
            this.tracerDelete.Click += new System.EventHandler(this.Trace_Delete);
            // 
            // tracerUndo
            // 
            this.tracerUndo.Name = "tracerUndo";
            this.tracerUndo.Text = "&Undo";
            this.tracerUndo.Click += new System.EventHandler(this.Trace_Undo);
            // 
            // tracerClear
            // 
            this.tracerClear.Name = "tracerClear";
            this.tracerClear.Text = "&Clear";
            this.tracerClear.Click += new System.EventHandler(this.Trace_Clear);
            // 
            // mobToolStripMenuItemSeparator
            // 
            this.mobToolStripMenuItemSeparator.Name = "mobToolStripMenuItemSeparator";
            // 
            // anchorPositionToolStripMenuItem
            // 
            this.anchorPositionToolStripMenuItem.Name = "anchorPositionToolStripMenuItem";
            this.anchorPositionToolStripMenuItem.Text = "Set the &anchor position";
            this.anchorPositionToolStripMenuItem.Click += new System.EventHandler(this.Alarms_AnchorPosition);
            // 
            // mobToolStripMenuItem
            // 
            this.mobToolStripMenuItem.Name = "mobToolStripMenuItem";
            this.mobToolStripMenuItem.Text = "&MOB";
            this.mobToolStripMenuItem.Click += new System.EventHandler(this.Menu_MOB);
            // 
            // gpsSimulationMenuSeparator
            // 
            this.gpsSimulationMenuSeparator.Name = "gpsSimulationMenuSeparator";
            // 
            // gpsSimulationMenu
            // 
            this.gpsSimulationMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.gpsSimulationSetStartPosition,
            this.gpsSimulationClear});
            this.gpsSimulationMenu.Name = "gpsSimulationMenu";
            this.gpsSimulationMenu.Text = "&GPS simulation";
            this.gpsSimulationMenu.DropDownOpening += new System.EventHandler(this.Menu_GpsSimulationDropDownOpening);
            // 
            // gpsSimulationSetStartPosition
            // 
            this.gpsSimulationSetStartPosition.Name = "gpsSimulationSetStartPosition";
            this.gpsSimulationSetStartPosition.Text = "&Set the start position";
            this.gpsSimulationSetStartPosition.Click += new System.EventHandler(this.Menu_GpsSimulationSetVesselPosition);
            // 
            // gpsSimulationClear
            // 
            this.gpsSimulationClear.Name = "gpsSimulationClear";
            this.gpsSimulationClear.Text = "&Clear";
            this.gpsSimulationClear.Click += new System.EventHandler(this.Menu_GpsSimulationClear);
            // 
            // toolStripMenuItem28
            // 
            this.toolStripMenuItem28.Name = "toolStripMenuItem28";
            // 
            // tileDownload
            // 
            this.tileDownload.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSelectDownloadTileType2,
            this.toolStripMenuItem86,
            this.tileDownloadMissing,
            this.tileDownloadAutomatically,
            this.tileDownloadReplace,
            this.tileDownloadUpdate,
            this.tileDownloadDelete});
            this.tileDownload.Name = "tileDownload";
            this.tileDownload.Text = "&Download tiles";
            this.tileDownload.DropDownOpening += new System.EventHandler(this.PlotContextMenu_DownloadTilesDropdownOpening);
            // 
            // menuSelectDownloadTileType2
            // 
            this.menuSelectDownloadTileType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.menuSelectDownloadTileType2.Name = "menuSelectDownloadTileType2";
            this.menuSelectDownloadTileType2.Size = new System.Drawing.Size(150, 23);
            this.menuSelectDownloadTileType2.SelectedIndexChanged += new System.EventHandler(this.PlotContext_SelectDownloadTypeChanged2);
            // 
            // toolStripMenuItem86
            // 
            this.toolStripMenuItem86.Name = "toolStripMenuItem86";
            // 
            // tileDownloadMissing
            // 
            this.tileDownloadMissing.Name = "tileDownloadMissing";
            this.tileDownloadMissing.Text = "Download &missing tiles";
            this.tileDownloadMissing.Click += new System.EventHandler(this.PlotContext_DownloadNewTiles);
            // 
            // tileDownloadAutomatically
            // 
            this.tileDownloadAutomatically.Name = "tileDownloadAutomatically";
            this.tileDownloadAutomatically.Text = "Download tiles &automatically";
            this.tileDownloadAutomatically.Click += new System.EventHandler(this.PlotContext_DownloadTilesAutomatically);
            // 
            // tileDownloadReplace
            // 
            this.tileDownloadReplace.Name = "tileDownloadReplace";
            this.tileDownloadReplace.Text = "&Replace tiles";
            this.tileDownloadReplace.Visible = false;
            // 
            // tileDownloadUpdate
            // 
            this.tileDownloadUpdate.Name = "tileDownloadUpdate";
            this.tileDownloadUpdate.Text = "&Update tiles";
            this.tileDownloadUpdate.Visible = false;
            // 
            // tileDownloadDelete
            // 
            this.tileDownloadDelete.Name = "tileDownloadDelete";
            this.tileDownloadDelete.Text = "&Delete tiles...";
            this.tileDownloadDelete.Click += new System.EventHandler(this.PlotContext_DownloadDeleteTiles);
            // 
            // toolStripMenuItem80
            // 
            this.toolStripMenuItem80.Name = "toolStripMenuItem80";
            // 
            // menuViewOnly
            // 
            this.menuViewOnly.Name = "menuViewOnly";
            this.menuViewOnly.Text = "&View only";
            this.menuViewOnly.Visible = false;
            this.menuViewOnly.Click += new System.EventHandler(this.PlotContext_ViewOnly);
            // 
            // menuTopMost
            // 
            this.menuTopMost.Name = "menuTopMost";
            this.menuTopMost.Text = "&Top most";
            this.menuTopMost.Visible = false;
            this.menuTopMost.Click += new System.EventHandler(this.PlotContext_TopMost);
            // 
            // contextMenuNavBar
            // 
            this.contextMenuNavBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.navBarColor,
            this.navBarTM,
            this.toolStripSeparator10,
            this.navBarHide});
            this.contextMenuNavBar.Name = "contextMenuNavBar";
            this.contextMenuNavBar.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_NavBarDropDownOpening);
            // 
            // navBarColor
            // 
            this.navBarColor.Name = "navBarColor";
            this.navBarColor.Text = "&Back colour...";
            this.navBarColor.Click += new System.EventHandler(this.Menu_NavBarBackColor);
            // 
            // navBarTM
            // 
            this.navBarTM.Name = "navBarTM";
            this.navBarTM.Text = "&Show ºM";
            this.navBarTM.Click += new System.EventHandler(this.Menu_NavBarCourse);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            // 
            // navBarHide
            // 
            this.navBarHide.Name = "navBarHide";
            this.navBarHide.Text = "&Hide";
            this.navBarHide.Click += new System.EventHandler(this.Menu_NavBarHide);
            // 
            // contextMcgCoverage
            // 
            this.contextMcgCoverage.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem41,
            this.toolStripMenuItem27,
            this.mcgCoverageCreate,
            this.mcgCoverageCreateCustomCell,
            this.toolStripMenuItem39,
            this.mcgCoverageMove,
            this.mcgCoverageMoveTop,
            this.mcgCoverageMoveLeft,
            this.mcgCoverageMoveBottom,
            this.mcgCoverageMoveRight,
            this.toolStripSeparator35,
            this.toolStripMenuItem68,
            this.toolStripMenuItem69,
            this.toolStripMenuItem70});
            this.contextMcgCoverage.Name = "contextMcgCoverage";
            this.contextMcgCoverage.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_CoverageOpening);
            // 
            // toolStripMenuItem41
            // 
            this.toolStripMenuItem41.Enabled = false;
            this.toolStripMenuItem41.Name = "toolStripMenuItem41";
            this.toolStripMenuItem41.Text = "MCG coverage";
            // 
            // toolStripMenuItem27
            // 
            this.toolStripMenuItem27.Name = "toolStripMenuItem27";
            // 
            // mcgCoverageCreate
            // 
            this.mcgCoverageCreate.Enabled = false;
            this.mcgCoverageCreate.Name = "mcgCoverageCreate";
            this.mcgCoverageCreate.Text = "&Create";
            // 
            // mcgCoverageCreateCustomCell
            // 
            this.mcgCoverageCreateCustomCell.Name = "mcgCoverageCreateCustomCell";
            this.mcgCoverageCreateCustomCell.Text = "Create a c&ustom cell";
            this.mcgCoverageCreateCustomCell.Click += new System.EventHandler(this.MCG_CreateNormalCell);
            // 
            // toolStripMenuItem39
            // 
            this.toolStripMenuItem39.Name = "toolStripMenuItem39";
            // 
            // mcgCoverageMove
            // 
            this.mcgCoverageMove.Name = "mcgCoverageMove";
            this.mcgCoverageMove.Text = "&Move";
            this.mcgCoverageMove.Click += new System.EventHandler(this.MCG_CoverageMove);
            // 
            // mcgCoverageMoveTop
            // 
            this.mcgCoverageMoveTop.Name = "mcgCoverageMoveTop";
            this.mcgCoverageMoveTop.Text = "Move the &top";
            this.mcgCoverageMoveTop.Click += new System.EventHandler(this.MCG_CoverageMoveTop);
            // 
            // mcgCoverageMoveLeft
            // 
            this.mcgCoverageMoveLeft.Name = "mcgCoverageMoveLeft";
            this.mcgCoverageMoveLeft.Text = "Move the &left";
            this.mcgCoverageMoveLeft.Click += new System.EventHandler(this.MCG_CoverageMoveLeft);
            // 
            // mcgCoverageMoveBottom
            // 
            this.mcgCoverageMoveBottom.Name = "mcgCoverageMoveBottom";
            this.mcgCoverageMoveBottom.Text = "Move the &bottom";
            this.mcgCoverageMoveBottom.Click += new System.EventHandler(this.MCG_CoverageMoveBottom);
            // 
            // mcgCoverageMoveRight
            // 
            this.mcgCoverageMoveRight.Name = "mcgCoverageMoveRight";
            this.mcgCoverageMoveRight.Text = "Move the &right";
            this.mcgCoverageMoveRight.Click += new System.EventHandler(this.MCG_CoverageMoveRight);
            // 
            // toolStripSeparator35
            // 
            this.toolStripSeparator35.Name = "toolStripSeparator35";
            // 
            // toolStripMenuItem68
            // 
            this.toolStripMenuItem68.Name = "toolStripMenuItem68";
            this.toolStripMenuItem68.Text = "&Center";
            this.toolStripMenuItem68.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem69
            // 
            this.toolStripMenuItem69.Name = "toolStripMenuItem69";
            this.toolStripMenuItem69.Text = "Zoom &in";
            this.toolStripMenuItem69.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem70
            // 
            this.toolStripMenuItem70.Name = "toolStripMenuItem70";
            this.toolStripMenuItem70.Text = "Zoom &out";
            this.toolStripMenuItem70.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgNode
            // 
            this.contextMcgNode.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgNode,
            this.toolStripSeparator41,
            this.mcgNodeCreate,
            this.mcgNodeMove,
            this.mcgNodeMoveNS,
            this.mcgNodeMoveWE,
            this.mcgNodeMove45,
            this.toolStripMenuItem37,
            this.mcgNodeDelete,
            this.toolStripSeparator27,
            this.mcgNodeUndo,
            this.toolStripSeparator31,
            this.toolStripMenuItem55,
            this.toolStripMenuItem56,
            this.toolStripMenuItem58});
            this.contextMcgNode.Name = "contextMcgNode";
            this.contextMcgNode.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_NodeDropDownOpening);
            // 
            // mcgNode
            // 
            this.mcgNode.Enabled = false;
            this.mcgNode.Name = "mcgNode";
            this.mcgNode.Text = "MCG nodes";
            // 
            // toolStripSeparator41
            // 
            this.toolStripSeparator41.Name = "toolStripSeparator41";
            // 
            // mcgNodeCreate
            // 
            this.mcgNodeCreate.Name = "mcgNodeCreate";
            this.mcgNodeCreate.Text = "&Create";
            this.mcgNodeCreate.Click += new System.EventHandler(this.MCG_NodeCreate);
            // 
            // mcgNodeMove
            // 
            this.mcgNodeMove.Name = "mcgNodeMove";
            this.mcgNodeMove.Text = "&Move";
            this.mcgNodeMove.Click += new System.EventHandler(this.MCG_NodeMove);
            // 
            // mcgNodeMoveNS
            // 
            this.mcgNodeMoveNS.Name = "mcgNodeMoveNS";
            this.mcgNodeMoveNS.Text = "Move &N-S";
            this.mcgNodeMoveNS.Click += new System.EventHandler(this.MCG_NodeMoveNS);
            // 
            // mcgNodeMoveWE
            // 
            this.mcgNodeMoveWE.Name = "mcgNodeMoveWE";
            this.mcgNodeMoveWE.Text = "Move &W-E";
            this.mcgNodeMoveWE.Click += new System.EventHandler(this.MCG_NodeMoveWE);
            // 
            // mcgNodeMove45
            // 
            this.mcgNodeMove45.Name = "mcgNodeMove45";
            this.mcgNodeMove45.Text = "Move &45º";
            this.mcgNodeMove45.Click += new System.EventHandler(this.MCG_NodeMove45);
            // 
            // toolStripMenuItem37
            // 
            this.toolStripMenuItem37.Name = "toolStripMenuItem37";
            // 
            // mcgNodeDelete
            // 
            this.mcgNodeDelete.Name = "mcgNodeDelete";
            this.mcgNodeDelete.Text = "&Delete";
            this.mcgNodeDelete.Click += new System.EventHandler(this.MCG_NodeDelete);
            // 
            // toolStripSeparator27
            // 
            this.toolStripSeparator27.Name = "toolStripSeparator27";
            // 
            // mcgNodeUndo
            // 
            this.mcgNodeUndo.Name = "mcgNodeUndo";
            this.mcgNodeUndo.Text = "&Undo";
            this.mcgNodeUndo.Click += new System.EventHandler(this.MCG_NodeUndo);
            // 
            // toolStripSeparator31
            // 
            this.toolStripSeparator31.Name = "toolStripSeparator31";
            // 
            // toolStripMenuItem55
            // 
            this.toolStripMenuItem55.Name = "toolStripMenuItem55";
            this.toolStripMenuItem55.Text = "&Center";
            this.toolStripMenuItem55.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem56
            // 
            this.toolStripMenuItem56.Name = "toolStripMenuItem56";
            this.toolStripMenuItem56.Text = "Zoom &in";
            this.toolStripMenuItem56.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem58
            // 
            this.toolStripMenuItem58.Name = "toolStripMenuItem58";
            this.toolStripMenuItem58.Text = "Zoom &out";
            this.toolStripMenuItem58.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgChain
            // 
            this.contextMcgChain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgChain,
            this.toolStripSeparator47,
            this.mcgChainCreate,
            this.mcgChainAppend,
            this.mcgChainInsert,
            this.mcgChainRemove,
            this.toolStripSeparator28,
            this.mcgChainDelete,
            this.mcgChainUndo,
            this.toolStripMenuItem10,
            this.toolStripMenuItem47,
            this.toolStripMenuItem48,
            this.toolStripMenuItem49});
            this.contextMcgChain.Name = "contextMcgChain";
            this.contextMcgChain.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_ChainDropDownOpening);
            // 
            // mcgChain
            // 
            this.mcgChain.Enabled = false;
            this.mcgChain.Name = "mcgChain";
            this.mcgChain.Text = "MCG chains";
            // 
            // toolStripSeparator47
            // 
            this.toolStripSeparator47.Name = "toolStripSeparator47";
            // 
            // mcgChainCreate
            // 
            this.mcgChainCreate.Name = "mcgChainCreate";
            this.mcgChainCreate.Text = "&Create";
            this.mcgChainCreate.Click += new System.EventHandler(this.MCG_ChainCreate);
            // 
            // mcgChainAppend
            // 
            this.mcgChainAppend.Name = "mcgChainAppend";
            this.mcgChainAppend.Text = "&Append";
            this.mcgChainAppend.Click += new System.EventHandler(this.MCG_ChainAppend);
            // 
            // mcgChainInsert
            // 
            this.mcgChainInsert.Name = "mcgChainInsert";
            this.mcgChainInsert.Text = "&Insert";
            this.mcgChainInsert.Click += new System.EventHandler(this.MCG_ChainInsert);
            // 
            // mcgChainRemove
            // 
            this.mcgChainRemove.Name = "mcgChainRemove";
            this.mcgChainRemove.Text = "&Remove a node";
            this.mcgChainRemove.Click += new System.EventHandler(this.MCG_ChainRemove);
            // 
            // toolStripSeparator28
            // 
            this.toolStripSeparator28.Name = "toolStripSeparator28";
            // 
            // mcgChainDelete
            // 
            this.mcgChainDelete.Name = "mcgChainDelete";
            this.mcgChainDelete.Text = "&Delete";
            this.mcgChainDelete.Click += new System.EventHandler(this.MCG_ChainDelete);
            // 
            // mcgChainUndo
            // 
            this.mcgChainUndo.Name = "mcgChainUndo";
            this.mcgChainUndo.Text = "&Undo";
            this.mcgChainUndo.Click += new System.EventHandler(this.MCG_ChainUndo);
            // 
            // toolStripMenuItem10
            // 
            this.toolStripMenuItem10.Name = "toolStripMenuItem10";
            // 
            // toolStripMenuItem47
            // 
            this.toolStripMenuItem47.Name = "toolStripMenuItem47";
            this.toolStripMenuItem47.Text = "&Center";
            this.toolStripMenuItem47.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem48
            // 
            this.toolStripMenuItem48.Name = "toolStripMenuItem48";
            this.toolStripMenuItem48.Text = "Zoom &in";
            this.toolStripMenuItem48.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem49
            // 
            this.toolStripMenuItem49.Name = "toolStripMenuItem49";
            this.toolStripMenuItem49.Text = "Zoom &out";
            this.toolStripMenuItem49.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgBoundary
            // 
            this.contextMcgBoundary.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem34,
            this.toolStripMenuItem1,
            this.mcgBoundaryCreate,
            this.mcgBoundaryAppend,
            this.mcgBoundaryInsert,
            this.mcgBoundaryEnd,
            this.mcgBoundaryRemove,
            this.toolStripMenuItem8,
            this.mcgBoundaryUndo,
            this.toolStripSeparator29,
            this.toolStripMenuItem38,
            this.toolStripMenuItem50,
            this.toolStripMenuItem51});
            this.contextMcgBoundary.Name = "contextMcgBoundary";
            this.contextMcgBoundary.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_BoundaryDropDownOpening);
            // 
            // toolStripMenuItem34
            // 
            this.toolStripMenuItem34.Enabled = false;
            this.toolStripMenuItem34.Name = "toolStripMenuItem34";
            this.toolStripMenuItem34.Text = "MCG boundary";
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            // 
            // mcgBoundaryCreate
            // 
            this.mcgBoundaryCreate.Name = "mcgBoundaryCreate";
            this.mcgBoundaryCreate.Text = "&Create";
            this.mcgBoundaryCreate.Click += new System.EventHandler(this.MCG_BoundaryPolygon);
            // 
            // mcgBoundaryAppend
            // 
            this.mcgBoundaryAppend.Name = "mcgBoundaryAppend";
            this.mcgBoundaryAppend.Text = "&Append";
            this.mcgBoundaryAppend.Click += new System.EventHandler(this.MCG_BoundaryAppend);
            // 
            // mcgBoundaryInsert
            // 
            this.mcgBoundaryInsert.Name = "mcgBoundaryInsert";
            this.mcgBoundaryInsert.Text = "&Insert";
            this.mcgBoundaryInsert.Click += new System.EventHandler(this.MCG_BoundaryInsert);
            // 
            // mcgBoundaryEnd
            // 
            this.mcgBoundaryEnd.Name = "mcgBoundaryEnd";
            this.mcgBoundaryEnd.Text = "&End";
            this.mcgBoundaryEnd.Click += new System.EventHandler(this.MCG_BoundaryEnd);
            // 
            // mcgBoundaryRemove
            // 
            this.mcgBoundaryRemove.Name = "mcgBoundaryRemove";
            this.mcgBoundaryRemove.Text = "&Remove";
            this.mcgBoundaryRemove.Click += new System.EventHandler(this.MCG_BoundaryRemove);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            // 
            // mcgBoundaryUndo
            // 
            this.mcgBoundaryUndo.Name = "mcgBoundaryUndo";
            this.mcgBoundaryUndo.Text = "&Undo";
            this.mcgBoundaryUndo.Click += new System.EventHandler(this.MCG_BoundaryUndo);
            // 
            // toolStripSeparator29
            // 
            this.toolStripSeparator29.Name = "toolStripSeparator29";
            // 
            // toolStripMenuItem38
            // 
            this.toolStripMenuItem38.Name = "toolStripMenuItem38";
            this.toolStripMenuItem38.Text = "&Center";
            this.toolStripMenuItem38.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem50
            // 
            this.toolStripMenuItem50.Name = "toolStripMenuItem50";
            this.toolStripMenuItem50.Text = "Zoom &in";
            this.toolStripMenuItem50.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem51
            // 
            this.toolStripMenuItem51.Name = "toolStripMenuItem51";
            this.toolStripMenuItem51.Text = "Zoom &out";
            this.toolStripMenuItem51.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgSoundings
            // 
            this.contextMcgSoundings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuSoundings,
            this.toolStripSeparator49,
            this.mcgSoundingCreate,
            this.mcgSoundingModify,
            this.mcgSoundingDelete,
            this.toolStripMenuItem31,
            this.mcgSoundingCopy,
            this.mcgSoundingPaste,
            this.mcgSoundingUndo,
            this.toolStripSeparator30,
            this.toolStripMenuItem52,
            this.toolStripMenuItem53,
            this.toolStripMenuItem54});
            this.contextMcgSoundings.Name = "contextMcgSoundings";
            this.contextMcgSoundings.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_SoundingDropDownOpening);
            // 
            // menuSoundings
            // 
            this.menuSoundings.Enabled = false;
            this.menuSoundings.Name = "menuSoundings";
            this.menuSoundings.Text = "MCG soundings";
            // 
            // toolStripSeparator49
            // 
            this.toolStripSeparator49.Name = "toolStripSeparator49";
            // 
            // mcgSoundingCreate
            // 
            this.mcgSoundingCreate.Name = "mcgSoundingCreate";
            this.mcgSoundingCreate.Text = "&Create";
            this.mcgSoundingCreate.Click += new System.EventHandler(this.MCG_SoundingCreate);
            // 
            // mcgSoundingModify
            // 
            this.mcgSoundingModify.Name = "mcgSoundingModify";
            this.mcgSoundingModify.Text = "&Modify...";
            this.mcgSoundingModify.Click += new System.EventHandler(this.MCG_SoundingModify);
            // 
            // mcgSoundingDelete
            // 
            this.mcgSoundingDelete.Name = "mcgSoundingDelete";
            this.mcgSoundingDelete.Text = "&Delete";
            this.mcgSoundingDelete.Click += new System.EventHandler(this.MCG_SoundingDelete);
            // 
            // toolStripMenuItem31
            // 
            this.toolStripMenuItem31.Name = "toolStripMenuItem31";
            // 
            // mcgSoundingCopy
            // 
            this.mcgSoundingCopy.Name = "mcgSoundingCopy";
            this.mcgSoundingCopy.Text = "C&opy";
            this.mcgSoundingCopy.Click += new System.EventHandler(this.MCG_SoundingCopy);
            // 
            // mcgSoundingPaste
            // 
            this.mcgSoundingPaste.Name = "mcgSoundingPaste";
            this.mcgSoundingPaste.Text = "&Paste";
            this.mcgSoundingPaste.Click += new System.EventHandler(this.MCG_SoundingPaste);
            // 
            // mcgSoundingUndo
            // 
            this.mcgSoundingUndo.Name = "mcgSoundingUndo";
            this.mcgSoundingUndo.Text = "&Undo";
            this.mcgSoundingUndo.Click += new System.EventHandler(this.MCG_SoundingUndo);
            // 
            // toolStripSeparator30
            // 
            this.toolStripSeparator30.Name = "toolStripSeparator30";
            // 
            // toolStripMenuItem52
            // 
            this.toolStripMenuItem52.Name = "toolStripMenuItem52";
            this.toolStripMenuItem52.Text = "&Center";
            this.toolStripMenuItem52.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem53
            // 
            this.toolStripMenuItem53.Name = "toolStripMenuItem53";
            this.toolStripMenuItem53.Text = "Zoom &in";
            this.toolStripMenuItem53.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem54
            // 
            this.toolStripMenuItem54.Name = "toolStripMenuItem54";
            this.toolStripMenuItem54.Text = "Zoom &out";
            this.toolStripMenuItem54.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgPoint
            // 
            this.contextMcgPoint.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem57,
            this.toolStripSeparator50,
            this.mcgPointCreate,
            this.mcgPointModify,
            this.mcgPointDelete,
            this.toolStripMenuItem32,
            this.mcgPointCopy,
            this.mcgPointPaste,
            this.mcgPointShow,
            this.toolStripSeparator32,
            this.toolStripMenuItem59,
            this.toolStripMenuItem60,
            this.toolStripMenuItem61});
            this.contextMcgPoint.Name = "contextMcgPoint";
            this.contextMcgPoint.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_PointDropDownOpening);
            // 
            // toolStripMenuItem57
            // 
            this.toolStripMenuItem57.Enabled = false;
            this.toolStripMenuItem57.Name = "toolStripMenuItem57";
            this.toolStripMenuItem57.Text = "MCG points";
            // 
            // toolStripSeparator50
            // 
            this.toolStripSeparator50.Name = "toolStripSeparator50";
            // 
            // mcgPointCreate
            // 
            this.mcgPointCreate.Name = "mcgPointCreate";
            this.mcgPointCreate.Text = "&Create";
            this.mcgPointCreate.Click += new System.EventHandler(this.MCG_PointCreate);
            // 
            // mcgPointModify
            // 
            this.mcgPointModify.Name = "mcgPointModify";
            this.mcgPointModify.Text = "&Modify...";
            this.mcgPointModify.Click += new System.EventHandler(this.MCG_PointModify);
            // 
            // mcgPointDelete
            // 
            this.mcgPointDelete.Name = "mcgPointDelete";
            this.mcgPointDelete.Text = "&Delete";
            this.mcgPointDelete.Click += new System.EventHandler(this.MCG_PointDelete);
            // 
            // toolStripMenuItem32
            // 
            this.toolStripMenuItem32.Name = "toolStripMenuItem32";
            // 
            // mcgPointCopy
            // 
            this.mcgPointCopy.Name = "mcgPointCopy";
            this.mcgPointCopy.Text = "C&opy";
            this.mcgPointCopy.Click += new System.EventHandler(this.MCG_PointCopy);
            // 
            // mcgPointPaste
            // 
            this.mcgPointPaste.Name = "mcgPointPaste";
            this.mcgPointPaste.Text = "&Paste";
            this.mcgPointPaste.Click += new System.EventHandler(this.MCG_PointPaste);
            // 
            // mcgPointShow
            // 
            this.mcgPointShow.Name = "mcgPointShow";
            this.mcgPointShow.Text = "&Show";
            this.mcgPointShow.Click += new System.EventHandler(this.MCG_PointShow);
            // 
            // toolStripSeparator32
            // 
            this.toolStripSeparator32.Name = "toolStripSeparator32";
            // 
            // toolStripMenuItem59
            // 
            this.toolStripMenuItem59.Name = "toolStripMenuItem59";
            this.toolStripMenuItem59.Text = "&Center";
            this.toolStripMenuItem59.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem60
            // 
            this.toolStripMenuItem60.Name = "toolStripMenuItem60";
            this.toolStripMenuItem60.Text = "Zoom &in";
            this.toolStripMenuItem60.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem61
            // 
            this.toolStripMenuItem61.Name = "toolStripMenuItem61";
            this.toolStripMenuItem61.Text = "Zoom &out";
            this.toolStripMenuItem61.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgLine
            // 
            this.contextMcgLine.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgLineMenu,
            this.toolStripSeparator54,
            this.mcgLineSelect,
            this.mcgLineCreate,
            this.mcgLineModify,
            this.mcgLineAppend,
            this.mcgLineInsert,
            this.mcgLineRemove,
            this.mcgLineGoToChain,
            this.toolStripMenuItem46,
            this.mcgLineDeleteLine,
            this.mcgLineUndo,
            this.toolStripSeparator34,
            this.toolStripMenuItem62,
            this.toolStripMenuItem63,
            this.toolStripMenuItem64});
            this.contextMcgLine.Name = "contextMcgLine";
            this.contextMcgLine.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_LineDropDownOpening);
            // 
            // mcgLineMenu
            // 
            this.mcgLineMenu.Enabled = false;
            this.mcgLineMenu.Name = "mcgLineMenu";
            this.mcgLineMenu.Text = "MCG lines";
            // 
            // toolStripSeparator54
            // 
            this.toolStripSeparator54.Name = "toolStripSeparator54";
            // 
            // mcgLineSelect
            // 
            this.mcgLineSelect.Name = "mcgLineSelect";
            this.mcgLineSelect.Text = "&Select line";
            this.mcgLineSelect.Click += new System.EventHandler(this.MCG_LineSelect);
            // 
            // mcgLineCreate
            // 
            this.mcgLineCreate.Name = "mcgLineCreate";
            this.mcgLineCreate.Text = "&Create";
            this.mcgLineCreate.Click += new System.EventHandler(this.MCG_LineCreate);
            // 
            // mcgLineModify
            // 
            this.mcgLineModify.Name = "mcgLineModify";
            this.mcgLineModify.Text = "&Modify...";
            this.mcgLineModify.Click += new System.EventHandler(this.MCG_LineModify);
            // 
            // mcgLineAppend
            // 
            this.mcgLineAppend.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgLineAppendChainNode,
            this.mcgLineAppendNode});
            this.mcgLineAppend.Name = "mcgLineAppend";
            this.mcgLineAppend.Text = "&Append";
            // 
            // mcgLineAppendChainNode
            // 
            this.mcgLineAppendChainNode.Name = "mcgLineAppendChainNode";
            this.mcgLineAppendChainNode.Text = "&Chain node";
            this.mcgLineAppendChainNode.Click += new System.EventHandler(this.MCG_LineAppendChainNode);
            // 
            // mcgLineAppendNode
            // 
            this.mcgLineAppendNode.Name = "mcgLineAppendNode";
            this.mcgLineAppendNode.Text = "&Node";
            this.mcgLineAppendNode.Click += new System.EventHandler(this.MCG_LineAppendNode);
            // 
            // mcgLineInsert
            // 
            this.mcgLineInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgLineInsertChainNode,
            this.mcgLineInsertNode});
            this.mcgLineInsert.Name = "mcgLineInsert";
            this.mcgLineInsert.Text = "&Insert";
            // 
            // mcgLineInsertChainNode
            // 
            this.mcgLineInsertChainNode.Name = "mcgLineInsertChainNode";
            this.mcgLineInsertChainNode.Text = "&Chain node";
            this.mcgLineInsertChainNode.Click += new System.EventHandler(this.MCG_LineInsertChainNode);
            // 
            // mcgLineInsertNode
            // 
            this.mcgLineInsertNode.Name = "mcgLineInsertNode";
            this.mcgLineInsertNode.Text = "&Node";
            this.mcgLineInsertNode.Click += new System.EventHandler(this.MCG_LineInsertNode);
            // 
            // mcgLineRemove
            // 
            this.mcgLineRemove.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgLineRemoveChain,
            this.mcgLineRemoveNode});
            this.mcgLineRemove.Name = "mcgLineRemove";
            this.mcgLineRemove.Text = "&Remove";
            // 
            // mcgLineRemoveChain
            // 
            this.mcgLineRemoveChain.Name = "mcgLineRemoveChain";
            this.mcgLineRemoveChain.Text = "&Chain";
            this.mcgLineRemoveChain.Click += new System.EventHandler(this.MCG_LineRemoveChain);
            // 
            // mcgLineRemoveNode
            // 
            this.mcgLineRemoveNode.Name = "mcgLineRemoveNode";
            this.mcgLineRemoveNode.Text = "&Node";
            this.mcgLineRemoveNode.Click += new System.EventHandler(this.MCG_LineRemoveNode);
            // 
            // mcgLineGoToChain
            // 
            this.mcgLineGoToChain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgLineGoToChainStart,
            this.mcgLineGoToChainEnd});
            this.mcgLineGoToChain.Name = "mcgLineGoToChain";
            this.mcgLineGoToChain.Text = "&Go to the chain";
            // 
            // mcgLineGoToChainStart
            // 
            this.mcgLineGoToChainStart.Name = "mcgLineGoToChainStart";
            this.mcgLineGoToChainStart.Text = "&Start";
            this.mcgLineGoToChainStart.Click += new System.EventHandler(this.MCG_GoToChainStart);
            // 
            // mcgLineGoToChainEnd
            // 
            this.mcgLineGoToChainEnd.Name = "mcgLineGoToChainEnd";
            this.mcgLineGoToChainEnd.Text = "&End";
            this.mcgLineGoToChainEnd.Click += new System.EventHandler(this.MCG_GoToChainEnd);
            // 
            // toolStripMenuItem46
            // 
            this.toolStripMenuItem46.Name = "toolStripMenuItem46";
            // 
            // mcgLineDeleteLine
            // 
            this.mcgLineDeleteLine.Name = "mcgLineDeleteLine";
            this.mcgLineDeleteLine.Text = "&Delete the line";
            this.mcgLineDeleteLine.Click += new System.EventHandler(this.MCG_LineDeleteLine);
            // 
            // mcgLineUndo
            // 
            this.mcgLineUndo.Name = "mcgLineUndo";
            this.mcgLineUndo.Text = "&Undo";
            this.mcgLineUndo.Click += new System.EventHandler(this.MCG_LineUndo);
            // 
            // toolStripSeparator34
            // 
            this.toolStripSeparator34.Name = "toolStripSeparator34";
            // 
            // toolStripMenuItem62
            // 
            this.toolStripMenuItem62.Name = "toolStripMenuItem62";
            this.toolStripMenuItem62.Text = "&Center";
            this.toolStripMenuItem62.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem63
            // 
            this.toolStripMenuItem63.Name = "toolStripMenuItem63";
            this.toolStripMenuItem63.Text = "Zoom &in";
            this.toolStripMenuItem63.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem64
            // 
            this.toolStripMenuItem64.Name = "toolStripMenuItem64";
            this.toolStripMenuItem64.Text = "Zoom &out";
            this.toolStripMenuItem64.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextMcgArea
            // 
            this.contextMcgArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgAreaMenu,
            this.toolStripSeparator55,
            this.mcgAreaSelect,
            this.mcgAreaCreate,
            this.mcgAreaModify,
            this.mcgAreaAppend,
            this.mcgAreaEnd,
            this.mcgAreaInsert,
            this.mcgAreaPunchHole,
            this.mcgAreaRemove,
            this.mcgAreaGoToChain,
            this.toolStripMenuItem36,
            this.mcgAreaDeleteArea,
            this.mcgAreaUndo,
            this.toolStripMenuItem23,
            this.toolStripMenuItem65,
            this.toolStripMenuItem66,
            this.toolStripMenuItem67});
            this.contextMcgArea.Name = "contextMcgArea";
            this.contextMcgArea.Opening += new System.ComponentModel.CancelEventHandler(this.MCG_AreaDropDownOpening);
            // 
            // mcgAreaMenu
            // 
            this.mcgAreaMenu.Enabled = false;
            this.mcgAreaMenu.Name = "mcgAreaMenu";
            this.mcgAreaMenu.Text = "MCG areas";
            // 
            // toolStripSeparator55
            // 
            this.toolStripSeparator55.Name = "toolStripSeparator55";
            // 
            // mcgAreaSelect
            // 
            this.mcgAreaSelect.Name = "mcgAreaSelect";
            this.mcgAreaSelect.Text = "&Select area";
            this.mcgAreaSelect.Click += new System.EventHandler(this.MCG_AreaSelect);
            // 
            // mcgAreaCreate
            // 
            this.mcgAreaCreate.Name = "mcgAreaCreate";
            this.mcgAreaCreate.Text = "&Create";
            this.mcgAreaCreate.Click += new System.EventHandler(this.MCG_AreaCreate);
            // 
            // mcgAreaModify
            // 
            this.mcgAreaModify.Name = "mcgAreaModify";
            this.mcgAreaModify.Text = "&Modify...";
            this.mcgAreaModify.Click += new System.EventHandler(this.MCG_AreaModify);
            // 
            // mcgAreaAppend
            // 
            this.mcgAreaAppend.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgAreaAppendChainNode,
            this.mcgAreaAppendNode});
            this.mcgAreaAppend.Name = "mcgAreaAppend";
            this.mcgAreaAppend.Text = "&Append";
            // 
            // mcgAreaAppendChainNode
            // 
            this.mcgAreaAppendChainNode.Name = "mcgAreaAppendChainNode";
            this.mcgAreaAppendChainNode.Text = "&Chain node";
            this.mcgAreaAppendChainNode.Click += new System.EventHandler(this.MCG_AreaAppendChainNode);
            // 
            // mcgAreaAppendNode
            // 
            this.mcgAreaAppendNode.Name = "mcgAreaAppendNode";
            this.mcgAreaAppendNode.Text = "&Node";
            this.mcgAreaAppendNode.Click += new System.EventHandler(this.MCG_AreaAppendNode);
            // 
            // mcgAreaEnd
            // 
            this.mcgAreaEnd.Name = "mcgAreaEnd";
            this.mcgAreaEnd.Text = "&End";
            this.mcgAreaEnd.Click += new System.EventHandler(this.MCG_AreaAppendEnd);
            // 
            // mcgAreaInsert
            // 
            this.mcgAreaInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgAreaInsertChainNode,
            this.mcgAreaInsertNode});
            this.mcgAreaInsert.Name = "mcgAreaInsert";
            this.mcgAreaInsert.Text = "&Insert";
            // 
            // mcgAreaInsertChainNode
            // 
            this.mcgAreaInsertChainNode.Name = "mcgAreaInsertChainNode";
            this.mcgAreaInsertChainNode.Text = "&Chain node";
            this.mcgAreaInsertChainNode.Click += new System.EventHandler(this.MCG_AreaInsertChainNode);
            // 
            // mcgAreaInsertNode
            // 
            this.mcgAreaInsertNode.Name = "mcgAreaInsertNode";
            this.mcgAreaInsertNode.Text = "&Node";
            this.mcgAreaInsertNode.Click += new System.EventHandler(this.MCG_AreaInsertNode);
            // 
            // mcgAreaPunchHole
            // 
            this.mcgAreaPunchHole.Name = "mcgAreaPunchHole";
            this.mcgAreaPunchHole.Text = "&Punch hole";
            this.mcgAreaPunchHole.Click += new System.EventHandler(this.MCG_AreaPunchHole);
            // 
            // mcgAreaRemove
            // 
            this.mcgAreaRemove.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgAreaRemoveChain,
            this.mcgAreaRemoveNode});
            this.mcgAreaRemove.Name = "mcgAreaRemove";
            this.mcgAreaRemove.Text = "&Remove";
            // 
            // mcgAreaRemoveChain
            // 
            this.mcgAreaRemoveChain.Name = "mcgAreaRemoveChain";
            this.mcgAreaRemoveChain.Text = "&Chain";
            this.mcgAreaRemoveChain.Click += new System.EventHandler(this.MCG_AreaRemoveChain);
            // 
            // mcgAreaRemoveNode
            // 
            this.mcgAreaRemoveNode.Name = "mcgAreaRemoveNode";
            this.mcgAreaRemoveNode.Text = "&Node";
            this.mcgAreaRemoveNode.Click += new System.EventHandler(this.MCG_AreaRemoveNode);
            // 
            // mcgAreaGoToChain
            // 
            this.mcgAreaGoToChain.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mcgAreaGoToChainStart,
            this.mcgAreaGoToChainEnd});
            this.mcgAreaGoToChain.Name = "mcgAreaGoToChain";
            this.mcgAreaGoToChain.Text = "&Go to the chain";
            // 
            // mcgAreaGoToChainStart
            // 
            this.mcgAreaGoToChainStart.Name = "mcgAreaGoToChainStart";
            this.mcgAreaGoToChainStart.Text = "&Start";
            this.mcgAreaGoToChainStart.Click += new System.EventHandler(this.MCG_GoToChainStart);
            // 
            // mcgAreaGoToChainEnd
            // 
            this.mcgAreaGoToChainEnd.Name = "mcgAreaGoToChainEnd";
            this.mcgAreaGoToChainEnd.Text = "&End";
            this.mcgAreaGoToChainEnd.Click += new System.EventHandler(this.MCG_GoToChainEnd);
            // 
            // toolStripMenuItem36
            // 
            this.toolStripMenuItem36.Name = "toolStripMenuItem36";
            // 
            // mcgAreaDeleteArea
            // 
            this.mcgAreaDeleteArea.Name = "mcgAreaDeleteArea";
            this.mcgAreaDeleteArea.Text = "&Delete the area";
            this.mcgAreaDeleteArea.Click += new System.EventHandler(this.MCG_AreaDeleteArea);
            // 
            // mcgAreaUndo
            // 
            this.mcgAreaUndo.Name = "mcgAreaUndo";
            this.mcgAreaUndo.Text = "&Undo";
            this.mcgAreaUndo.Click += new System.EventHandler(this.MCG_AreaUndo);
            // 
            // toolStripMenuItem23
            // 
            this.toolStripMenuItem23.Name = "toolStripMenuItem23";
            // 
            // toolStripMenuItem65
            // 
            this.toolStripMenuItem65.Name = "toolStripMenuItem65";
            this.toolStripMenuItem65.Text = "&Center";
            this.toolStripMenuItem65.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem66
            // 
            this.toolStripMenuItem66.Name = "toolStripMenuItem66";
            this.toolStripMenuItem66.Text = "Zoom &in";
            this.toolStripMenuItem66.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem67
            // 
            this.toolStripMenuItem67.Name = "toolStripMenuItem67";
            this.toolStripMenuItem67.Text = "Zoom &out";
            this.toolStripMenuItem67.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // contextCM93
            // 
            this.contextCM93.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCM93,
            this.toolStripMenuItem25,
            this.menuCM93Select,
            this.menuCM93Unselect,
            this.menuCM93UnselectAll,
            this.toolStripMenuItem72,
            this.menuCM93Convert,
            this.toolStripMenuItem73,
            this.menuCM93OpenMCG,
            this.viewLogToolStripMenuItem,
            this.toolStripSeparator25,
            this.menuCM93Center,
            this.menuCM93ZoomIn,
            this.menuCM93ZoomOut,
            this.toolStripSeparator33,
            this.menuCM93DisableSelector});
            this.contextCM93.Name = "contextCM93";
            this.contextCM93.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_CM93MenuOpening);
            // 
            // menuCM93
            // 
            this.menuCM93.Enabled = false;
            this.menuCM93.Name = "menuCM93";
            this.menuCM93.Text = "CM93 cells";
            // 
            // toolStripMenuItem25
            // 
            this.toolStripMenuItem25.Name = "toolStripMenuItem25";
            // 
            // menuCM93Select
            // 
            this.menuCM93Select.Name = "menuCM93Select";
            this.menuCM93Select.Text = "&Select the cell";
            this.menuCM93Select.Click += new System.EventHandler(this.Menu_CM93SelectCell);
            // 
            // menuCM93Unselect
            // 
            this.menuCM93Unselect.Name = "menuCM93Unselect";
            this.menuCM93Unselect.Text = "&Unselect the cell";
            this.menuCM93Unselect.Click += new System.EventHandler(this.Menu_CM93Unselect);
            // 
            // menuCM93UnselectAll
            // 
            this.menuCM93UnselectAll.Name = "menuCM93UnselectAll";
            this.menuCM93UnselectAll.Text = "Unselect &all the cells";
            this.menuCM93UnselectAll.Click += new System.EventHandler(this.Menu_CM93UnselectAll);
            // 
            // toolStripMenuItem72
            // 
            this.toolStripMenuItem72.Name = "toolStripMenuItem72";
            // 
            // menuCM93Convert
            // 
            this.menuCM93Convert.Name = "menuCM93Convert";
            this.menuCM93Convert.Text = "&Convert to MCG";
            this.menuCM93Convert.Click += new System.EventHandler(this.Menu_CM93Convert);
            // 
            // toolStripMenuItem73
            // 
            this.toolStripMenuItem73.Name = "toolStripMenuItem73";
            // 
            // menuCM93OpenMCG
            // 
            this.menuCM93OpenMCG.Name = "menuCM93OpenMCG";
            this.menuCM93OpenMCG.Text = "&Open the MCG";
            this.menuCM93OpenMCG.Click += new System.EventHandler(this.Menu_CM93OpenMCG);
            // 
            // viewLogToolStripMenuItem
            // 
            this.viewLogToolStripMenuItem.Name = "viewLogToolStripMenuItem";
            this.viewLogToolStripMenuItem.Text = "&View the logs";
            this.viewLogToolStripMenuItem.Click += new System.EventHandler(this.Menu_CM93ViewLogs);
            // 
            // toolStripSeparator25
            // 
            this.toolStripSeparator25.Name = "toolStripSeparator25";
            // 
            // menuCM93Center
            // 
            this.menuCM93Center.Name = "menuCM93Center";
            this.menuCM93Center.Text = "C&enter";
            this.menuCM93Center.Click += new System.EventHandler(this.Plot_Center);
            // 
            // menuCM93ZoomIn
            // 
            this.menuCM93ZoomIn.Name = "menuCM93ZoomIn";
            this.menuCM93ZoomIn.Text = "Zoom &in";
            this.menuCM93ZoomIn.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // menuCM93ZoomOut
            // 
            this.menuCM93ZoomOut.Name = "menuCM93ZoomOut";
            this.menuCM93ZoomOut.Text = "Zoom &out";
            this.menuCM93ZoomOut.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // toolStripSeparator33
            // 
            this.toolStripSeparator33.Name = "toolStripSeparator33";
            // 
            // menuCM93DisableSelector
            // 
            this.menuCM93DisableSelector.Name = "menuCM93DisableSelector";
            this.menuCM93DisableSelector.Text = "&Disable the selector";
            this.menuCM93DisableSelector.Click += new System.EventHandler(this.Menu_CM93DisableSelector);
            // 
            // contextNciTileSelect
            // 
            this.contextNciTileSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nciMenuTileSelectLabel,
            this.toolStripMenuItem98,
            this.nciMenuEnableRangeSelect,
            this.nciMenuSelectT1,
            this.nciMenuSelectT2,
            this.nciMenuSelectRange,
            this.nciMenuUnselectRange,
            this.toolStripMenuItem75,
            this.nciMenuUnselectAllTiles,
            this.toolStripMenuItem81,
            this.nciMenuSelectMoveToCenter,
            this.nciMenuSelectZoomInPoint,
            this.toolStripMenuItem77,
            this.nciMenuDisableSelector});
            this.contextNciTileSelect.Name = "contextNciTileSelect";
            this.contextNciTileSelect.Opening += new System.ComponentModel.CancelEventHandler(this.NCI_TilesSelectOpening);
            // 
            // nciMenuTileSelectLabel
            // 
            this.nciMenuTileSelectLabel.Enabled = false;
            this.nciMenuTileSelectLabel.Name = "nciMenuTileSelectLabel";
            this.nciMenuTileSelectLabel.Text = "NCI tile selection";
            // 
            // toolStripMenuItem98
            // 
            this.toolStripMenuItem98.Name = "toolStripMenuItem98";
            // 
            // nciMenuEnableRangeSelect
            // 
            this.nciMenuEnableRangeSelect.Name = "nciMenuEnableRangeSelect";
            this.nciMenuEnableRangeSelect.Text = "&Enable range select";
            this.nciMenuEnableRangeSelect.Click += new System.EventHandler(this.NCI_TilesEnableRangeSelect);
            // 
            // nciMenuSelectT1
            // 
            this.nciMenuSelectT1.Name = "nciMenuSelectT1";
            this.nciMenuSelectT1.Text = "Select &T1";
            this.nciMenuSelectT1.Click += new System.EventHandler(this.NCI_TilesSelectT1);
            // 
            // nciMenuSelectT2
            // 
            this.nciMenuSelectT2.Name = "nciMenuSelectT2";
            this.nciMenuSelectT2.Text = "Select T&2";
            this.nciMenuSelectT2.Click += new System.EventHandler(this.NCI_TilesSelectT2);
            // 
            // nciMenuSelectRange
            // 
            this.nciMenuSelectRange.Name = "nciMenuSelectRange";
            this.nciMenuSelectRange.Text = "Select &range";
            this.nciMenuSelectRange.Click += new System.EventHandler(this.NCI_TilesSelectRange);
            // 
            // nciMenuUnselectRange
            // 
            this.nciMenuUnselectRange.Name = "nciMenuUnselectRange";
            this.nciMenuUnselectRange.Text = "&Unselect range";
            this.nciMenuUnselectRange.Click += new System.EventHandler(this.NCI_TilesUnselectRange);
            // 
            // toolStripMenuItem75
            // 
            this.toolStripMenuItem75.Name = "toolStripMenuItem75";
            // 
            // nciMenuUnselectAllTiles
            // 
            this.nciMenuUnselectAllTiles.Name = "nciMenuUnselectAllTiles";
            this.nciMenuUnselectAllTiles.Text = "Unselect &all tiles";
            this.nciMenuUnselectAllTiles.Click += new System.EventHandler(this.Tiles_UnselectAll);
            // 
            // toolStripMenuItem81
            // 
            this.toolStripMenuItem81.Name = "toolStripMenuItem81";
            // 
            // nciMenuSelectMoveToCenter
            // 
            this.nciMenuSelectMoveToCenter.Name = "nciMenuSelectMoveToCenter";
            this.nciMenuSelectMoveToCenter.Text = "&Move to the center";
            this.nciMenuSelectMoveToCenter.Click += new System.EventHandler(this.NCI_TilesMoveToCenter);
            // 
            // nciMenuSelectZoomInPoint
            // 
            this.nciMenuSelectZoomInPoint.Name = "nciMenuSelectZoomInPoint";
            this.nciMenuSelectZoomInPoint.Text = "&Zoom in at the point";
            this.nciMenuSelectZoomInPoint.Click += new System.EventHandler(this.NCI_TilesZoomInPoint);
            // 
            // toolStripMenuItem77
            // 
            this.toolStripMenuItem77.Name = "toolStripMenuItem77";
            // 
            // nciMenuDisableSelector
            // 
            this.nciMenuDisableSelector.Name = "nciMenuDisableSelector";
            this.nciMenuDisableSelector.Text = "&Disable the selector";
            this.nciMenuDisableSelector.Click += new System.EventHandler(this.NCI_TilesDisableSelector);
            // 
            // contextNcvTileSelect
            // 
            this.contextNcvTileSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ncvMenuTileSelectLabel,
            this.toolStripMenuItem100,
            this.ncvMenuEnableRangeSelect,
            this.ncvMenuSelectT1,
            this.ncvMenuSelectT2,
            this.ncvMenuSelectRange,
            this.ncvMenuUnselectRange,
            this.toolStripMenuItem82,
            this.ncvMenuUnselectAllTiles,
            this.toolStripMenuItem4,
            this.ncvMenuTileList,
            this.ncvMenuTileEdit,
            this.toolStripSeparator43,
            this.ncvMenuSelectMoveToCenter,
            this.ncvMenuSelectZoomInPoint,
            this.toolStripMenuItem18,
            this.ncvMenuDisableSelector});
            this.contextNcvTileSelect.Name = "contextNcvTileSelect";
            this.contextNcvTileSelect.Opening += new System.ComponentModel.CancelEventHandler(this.NCV_TilesSelectOpening);
            // 
            // ncvMenuTileSelectLabel
            // 
            this.ncvMenuTileSelectLabel.Enabled = false;
            this.ncvMenuTileSelectLabel.Name = "ncvMenuTileSelectLabel";
            this.ncvMenuTileSelectLabel.Text = "NCV tile selection";
            // 
            // toolStripMenuItem100
            // 
            this.toolStripMenuItem100.Name = "toolStripMenuItem100";
            // 
            // ncvMenuEnableRangeSelect
            // 
            this.ncvMenuEnableRangeSelect.Name = "ncvMenuEnableRangeSelect";
            this.ncvMenuEnableRangeSelect.Text = "&Enable range select";
            this.ncvMenuEnableRangeSelect.Click += new System.EventHandler(this.NCV_TilesEnableRangeSelect);
            // 
            // ncvMenuSelectT1
            // 
            this.ncvMenuSelectT1.Name = "ncvMenuSelectT1";
            this.ncvMenuSelectT1.Text = "Select &T1";
            this.ncvMenuSelectT1.Click += new System.EventHandler(this.NCV_TilesSelectT1);
            // 
            // ncvMenuSelectT2
            // 
            this.ncvMenuSelectT2.Name = "ncvMenuSelectT2";
            this.ncvMenuSelectT2.Text = "Select T&2";
            this.ncvMenuSelectT2.Click += new System.EventHandler(this.NCV_TilesSelectT2);
            // 
            // ncvMenuSelectRange
            // 
            this.ncvMenuSelectRange.Name = "ncvMenuSelectRange";
            this.ncvMenuSelectRange.Text = "Select &range";
            this.ncvMenuSelectRange.Click += new System.EventHandler(this.NCV_TilesSelectRange);
            // 
            // ncvMenuUnselectRange
            // 
            this.ncvMenuUnselectRange.Name = "ncvMenuUnselectRange";
            this.ncvMenuUnselectRange.Text = "&Unselect range";
            this.ncvMenuUnselectRange.Click += new System.EventHandler(this.NCV_TilesUnselectRange);
            // 
            // toolStripMenuItem82
            // 
            this.toolStripMenuItem82.Name = "toolStripMenuItem82";
            // 
            // ncvMenuUnselectAllTiles
            // 
            this.ncvMenuUnselectAllTiles.Name = "ncvMenuUnselectAllTiles";
            this.ncvMenuUnselectAllTiles.Text = "Unselect &all tiles";
            this.ncvMenuUnselectAllTiles.Click += new System.EventHandler(this.Tiles_UnselectAll);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            // 
            // ncvMenuTileList
            // 
            this.ncvMenuTileList.Name = "ncvMenuTileList";
            this.ncvMenuTileList.Text = "&List the tile data...";
            this.ncvMenuTileList.Click += new System.EventHandler(this.NCV_TileList);
            // 
            // ncvMenuTileEdit
            // 
            this.ncvMenuTileEdit.Name = "ncvMenuTileEdit";
            this.ncvMenuTileEdit.Text = "Edi&t the tile";
            this.ncvMenuTileEdit.Click += new System.EventHandler(this.NCV_TilesEdit);
            // 
            // toolStripSeparator43
            // 
            this.toolStripSeparator43.Name = "toolStripSeparator43";
            // 
            // ncvMenuSelectMoveToCenter
            // 
            this.ncvMenuSelectMoveToCenter.Name = "ncvMenuSelectMoveToCenter";
            this.ncvMenuSelectMoveToCenter.Text = "&Move to the center";
            this.ncvMenuSelectMoveToCenter.Click += new System.EventHandler(this.NCV_TilesMoveToCenter);
            // 
            // ncvMenuSelectZoomInPoint
            // 
            this.ncvMenuSelectZoomInPoint.Name = "ncvMenuSelectZoomInPoint";
            this.ncvMenuSelectZoomInPoint.Text = "&Zoom in at the point";
            this.ncvMenuSelectZoomInPoint.Click += new System.EventHandler(this.NCV_TilesZoomInPoint);
            // 
            // toolStripMenuItem18
            // 
            this.toolStripMenuItem18.Name = "toolStripMenuItem18";
            // 
            // ncvMenuDisableSelector
            // 
            this.ncvMenuDisableSelector.Name = "ncvMenuDisableSelector";
            this.ncvMenuDisableSelector.Text = "&Disable the selector";
            this.ncvMenuDisableSelector.Click += new System.EventHandler(this.NCV_TilesDisableSelector);
            // 
            // contextNcvTileEdit
            // 
            this.contextNcvTileEdit.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem83,
            this.toolStripSeparator37,
            this.toolStripMenuItem87,
            this.toolStripMenuItem88,
            this.toolStripMenuItem89,
            this.toolStripSeparator45,
            this.toolStripMenuItem95});
            this.contextNcvTileEdit.Name = "contextNcvTileEdit";
            // 
            // toolStripMenuItem83
            // 
            this.toolStripMenuItem83.Name = "toolStripMenuItem83";
            this.toolStripMenuItem83.Text = "&Edit the NCV tile";
            this.toolStripMenuItem83.Click += new System.EventHandler(this.NCV_EditTile);
            // 
            // toolStripSeparator37
            // 
            this.toolStripSeparator37.Name = "toolStripSeparator37";
            // 
            // toolStripMenuItem87
            // 
            this.toolStripMenuItem87.Name = "toolStripMenuItem87";
            this.toolStripMenuItem87.Text = "&Center";
            this.toolStripMenuItem87.Click += new System.EventHandler(this.Plot_Center);
            // 
            // toolStripMenuItem88
            // 
            this.toolStripMenuItem88.Name = "toolStripMenuItem88";
            this.toolStripMenuItem88.Text = "Zoom &in";
            this.toolStripMenuItem88.Click += new System.EventHandler(this.MCG_ZoomIn);
            // 
            // toolStripMenuItem89
            // 
            this.toolStripMenuItem89.Name = "toolStripMenuItem89";
            this.toolStripMenuItem89.Text = "Zoom &out";
            this.toolStripMenuItem89.Click += new System.EventHandler(this.MCG_ZoomOut);
            // 
            // toolStripSeparator45
            // 
            this.toolStripSeparator45.Name = "toolStripSeparator45";
            // 
            // toolStripMenuItem95
            // 
            this.toolStripMenuItem95.Name = "toolStripMenuItem95";
            this.toolStripMenuItem95.Text = "&Stop editing";
            this.toolStripMenuItem95.Click += new System.EventHandler(this.NCV_Edit);
            // 
            // contextNamedLocations
            // 
            this.contextNamedLocations.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.namedLocationsMenuToolStripMenuItem,
            this.addToolStripMenuItem,
            this.deleteToolStripMenuItem1,
            this.markLocationsToolStripMenuItem});
            this.contextNamedLocations.Name = "contextNamedLocations";
            this.contextNamedLocations.Opening += new System.ComponentModel.CancelEventHandler(this.NamedLocations_MenuOpening);
            // 
            // namedLocationsMenuToolStripMenuItem
            // 
            this.namedLocationsMenuToolStripMenuItem.Enabled = false;
            this.namedLocationsMenuToolStripMenuItem.Name = "namedLocationsMenuToolStripMenuItem";
            this.namedLocationsMenuToolStripMenuItem.Text = "Named locations";
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            this.addToolStripMenuItem.Text = "&Add a named location";
            this.addToolStripMenuItem.Click += new System.EventHandler(this.NamedLocation_Add);
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            this.deleteToolStripMenuItem1.Text = "&Delete the named location";
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.NamedLocation_Delete);
            // 
            // markLocationsToolStripMenuItem
            // 
            this.markLocationsToolStripMenuItem.Name = "markLocationsToolStripMenuItem";
            this.markLocationsToolStripMenuItem.Text = "&Mark all the locations";
            this.markLocationsToolStripMenuItem.Click += new System.EventHandler(this.NameLocation_MarkAll);
            // 
            // traceToolStripMenuItem
            // 
            this.traceToolStripMenuItem.Name = "traceToolStripMenuItem";
            this.traceToolStripMenuItem.Text = "&Trace";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Text = "&New";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open...";
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "&Save";
            // 
            // saveasToolStripMenuItem
            // 
            this.saveasToolStripMenuItem.Name = "saveasToolStripMenuItem";
            this.saveasToolStripMenuItem.Text = "Save &as...";
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Text = "&Delete...";
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Text = "&Close";
            // 
            // timerShouldRedraw
            // 
            this.timerShouldRedraw.Interval = 1000;
            this.timerShouldRedraw.Tick += new System.EventHandler(this.Timer_ShouldRedraw);
            // 
            // timerShouldBuild
            // 
            this.timerShouldBuild.Interval = 1000;
            // 
            // timerErrorCheck
            // 
            this.timerErrorCheck.Enabled = true;
            this.timerErrorCheck.Interval = 1000;
            this.timerErrorCheck.Tick += new System.EventHandler(this.Timer_ErrorCheck);
            // 
            // timerShouldDrawAisGps
            // 
            this.timerShouldDrawAisGps.Interval = 1000;
            this.timerShouldDrawAisGps.Tick += new System.EventHandler(this.Timer_ShouldDrawAisGps);
            // 
            // timerGpsAlarmCheck
            // 
            this.timerGpsAlarmCheck.Interval = 1000;
            this.timerGpsAlarmCheck.Tick += new System.EventHandler(this.Timer_GpsAlarmCheck);
            // 
            // timerAlarmSilence
            // 
            this.timerAlarmSilence.Interval = 300000;
            this.timerAlarmSilence.Tick += new System.EventHandler(this.Timer_AlarmSilence);
            // 
            // timerToolButtonsEnable
            // 
            this.timerToolButtonsEnable.Interval = 1000;
            this.timerToolButtonsEnable.Tick += new System.EventHandler(this.Timer_ToolButtonsEnable);
            // 
            // timerRouteData
            // 
            this.timerRouteData.Interval = 1000;
            this.timerRouteData.Tick += new System.EventHandler(this.Timer_RouteData);
            // 
            // timerStartGpsAis
            // 
            this.timerStartGpsAis.Interval = 1000;
            this.timerStartGpsAis.Tick += new System.EventHandler(this.Timer_StartGpsAis);
            // 
            // timerResizeRedraw
            // 
            this.timerResizeRedraw.Interval = 500;
            this.timerResizeRedraw.Tick += new System.EventHandler(this.Timer_ResizeRedraw);
            // 
            // timerPaint
            // 
            this.timerPaint.Interval = 250;
            this.timerPaint.Tick += new System.EventHandler(this.Timer_Paint);
            // 
            // openEncFileDialog
            // 
            this.openEncFileDialog.Filter = "ENC cell (*.000)|*.000|All files (*.*)|*.*";
            this.openEncFileDialog.Multiselect = true;
            this.openEncFileDialog.Title = "Open ENC charts . . .";
            // 
            // openRncFileDialog
            // 
            this.openRncFileDialog.Filter = "RNC chart (*.kap)|*.kap|All files (*.*)|*.*";
            this.openRncFileDialog.Multiselect = true;
            this.openRncFileDialog.Title = "Open RNC charts . . .";
            // 
            // openImgFileDialog
            // 
            this.openImgFileDialog.Filter = "IMG header (*.hdr)|*.hdr|All files (*.*)|*.*";
            this.openImgFileDialog.Multiselect = true;
            this.openImgFileDialog.Title = "Open IMG charts . . .";
            // 
            // openMcgFileDialog
            // 
            this.openMcgFileDialog.Filter = "MCG chart (*.mcg)|*.mcg|All files (*.*)|*.*";
            this.openMcgFileDialog.Multiselect = true;
            this.openMcgFileDialog.Title = "Open MCG charts . . .";
            // 
            // openSettingsBackupFileDialog
            // 
            this.openSettingsBackupFileDialog.DefaultExt = "backup";
            this.openSettingsBackupFileDialog.Filter = "Settings backup (*.backup)|*.backup|All files (*.*)|*.*";
            this.openSettingsBackupFileDialog.Title = "Open a settings backup file . . .";
            // 
            // saveSettingsBackupFileDialog
            // 
            this.saveSettingsBackupFileDialog.DefaultExt = "backup";
            this.saveSettingsBackupFileDialog.Filter = "Settings backup (*.backup)|*.backup|All files (*.*)|*.*";
            this.saveSettingsBackupFileDialog.Title = "Save the settings backup file . . .";
            // 
            // openCoastlineSegementsFileDialog
            // 
            this.openCoastlineSegementsFileDialog.DefaultExt = "csf";
            this.openCoastlineSegementsFileDialog.Filter = "Coastline segments (*.csf)|*.csf|All files (*.*)|*.*";
            this.openCoastlineSegementsFileDialog.Multiselect = true;
            this.openCoastlineSegementsFileDialog.Title = "Open a coastline segments file . . .";
            // 
            // saveCoastlineSegmentsFileDialog
            // 
            this.saveCoastlineSegmentsFileDialog.DefaultExt = "csf";
            this.saveCoastlineSegmentsFileDialog.Filter = "Coastline segments (*.csf)|*.csf|All files (*.*)|*.*";
            this.saveCoastlineSegmentsFileDialog.Title = "Save the coastline segments file . . .";
            // 
            // saveNcoExportFileDialog
            // 
            this.saveNcoExportFileDialog.DefaultExt = "xml";
            this.saveNcoExportFileDialog.Filter = "NCO export (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // openNcoImportFileDialog
            // 
            this.openNcoImportFileDialog.DefaultExt = "xml";
            this.openNcoImportFileDialog.Filter = "NCO export (*.xml)|*.xml|All files (*.*)|*.*";
            // 
            // openKapFileDialog
            // 
            this.openKapFileDialog.DefaultExt = "kap";
            this.openKapFileDialog.Filter = "KAP chart (*.kap)|*.kap|All files (*.*)|*.*";
            // 
            // saveKapFileDialog
            // 
            this.saveKapFileDialog.DefaultExt = "kap";
            this.saveKapFileDialog.Filter = "KAP chart (*.kap)|*.kap|All files (*.*)|*.*";
            // 
            // mcgFileSystemWatcher
            // 
            this.mcgFileSystemWatcher.Filter = "*.mcg";
            this.mcgFileSystemWatcher.IncludeSubdirectories = true;
            this.mcgFileSystemWatcher.SynchronizingObject = this;
            this.mcgFileSystemWatcher.Changed += new System.IO.FileSystemEventHandler(this.MCG_FileChanged);
            this.mcgFileSystemWatcher.Deleted += new System.IO.FileSystemEventHandler(this.MCG_FileDeleted);
            this.mcgFileSystemWatcher.Renamed += new System.IO.RenamedEventHandler(this.MCG_FileRenamed);
            // 
            // toolTip
            // 
            this.toolTip.SetToolTip(this.buttonStopActivity, "Stop the activity");
            this.toolTip.SetToolTip(this.buttonHeading, "Back to North-Up");
            this.toolTip.SetToolTip(this.buttonShowAttributionLinks, "Tile attribution links");
            // 
            // FormMarinePlotter
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(724, 581);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.menuStrip);
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip;
            this.MinimumSize = new System.Drawing.Size(730, 620);
            this.Name = "FormMarinePlotter";
            this.Text = "MarinePlotter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form_Closing);
            this.Load += new System.EventHandler(this.Form_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form_DragEnter);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Help_Requested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Form_KeyDown);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.toolStripContainer.BottomToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.BottomToolStripPanel.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.ContentPanel.PerformLayout();
            this.toolStripContainer.LeftToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.LeftToolStripPanel.PerformLayout();
            this.toolStripContainer.RightToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.RightToolStripPanel.PerformLayout();
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.plotInfoBar.ResumeLayout(false);
            this.plotInfoBar.PerformLayout();
            this.plotButtons.ResumeLayout(false);
            this.plotButtons.PerformLayout();
            this.navBar.ResumeLayout(false);
            this.navBar.PerformLayout();
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuNavBar.ResumeLayout(false);
            this.contextMcgCoverage.ResumeLayout(false);
            this.contextMcgNode.ResumeLayout(false);
            this.contextMcgChain.ResumeLayout(false);
            this.contextMcgBoundary.ResumeLayout(false);
            this.contextMcgSoundings.ResumeLayout(false);
            this.contextMcgPoint.ResumeLayout(false);
            this.contextMcgLine.ResumeLayout(false);
            this.contextMcgArea.ResumeLayout(false);
            this.contextCM93.ResumeLayout(false);
            this.contextNciTileSelect.ResumeLayout(false);
            this.contextNcvTileSelect.ResumeLayout(false);
            this.contextNcvTileEdit.ResumeLayout(false);
            this.contextNamedLocations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.plot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mcgFileSystemWatcher)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

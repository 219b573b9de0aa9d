/*
 * Declares the state of a Windows Forms window (it derives from Form) and the controls it holds.
 * It has no methods and no logic of its own. It holds five kinds of fields: references to selected
 * and copied chart objects of several types; references to child forms; plain flags and numbers
 * that methods of the same class read and write between calls; bitmaps, icons and two threads; and
 * the menus, tool strips, dialogs and timers that make up the window. The class is declared
 * partial, so these fields are shared with every other declaration of FormMarinePlotter. Every
 * field here starts at its type's default (null, false, 0 or the first enum value) until code
 * assigns it.
 */
namespace MarinePlotter {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using System.Threading;
    using MarinePlotter.Properties;
    using System.Drawing.Imaging;
    using Microsoft.AppCenter.Crashes;

    public partial class FormMarinePlotter : Form {

        #region Variables
        /// <summary>
        /// These two flags start false; nothing here ties them to TileCacheSelectionRectangle, so
        /// code that sets one has to keep the other and the rectangle consistent itself.
        /// </summary>
        private bool bTileCacheSelectionRectangleDraw;
        private bool bTileCacheSelectionRectangleCreate;
        /// <summary>
        /// Public, so code outside this form can read or replace the rectangle directly; the form
        /// gets no notice when that happens.
        /// </summary>
        public ClassRectangleLatLon TileCacheSelectionRectangle;
        /// <summary>
        /// An array field starts as null, so code that reads its Length or loops over it must test
        /// for null first.
        /// </summary>
        private string[] tileCacheTileList;
        private int tcx;
        private int tcy;
        
        /// <summary>
        /// Being readonly, this reference can be set only in an initializer or constructor. The
        /// array's elements can still be overwritten afterwards, because readonly fixes the
        /// reference and not the contents.
        /// </summary>
        private readonly String[] Args;
        /// <summary>
        /// Also readonly: the splash form reference set during construction stays the same for the
        /// life of this window.
        /// </summary>
        private readonly FormSplashScreen formSplashScreen;
        /// <summary>
        /// Bitmap wraps unmanaged GDI+ memory, so when either field is replaced, the old bitmap
        /// keeps that memory until it is disposed or finalized.
        /// </summary>
        private Bitmap bmp08;
        private Bitmap bmp32;
        /// <summary>
        /// With no access modifier, a field declared in a class is private.
        /// </summary>
        Dimensions dimensions;

        /// <summary>
        /// The selected and copied references are separate fields, so setting a selection to null
        /// leaves any copied object in place, and the reverse.
        /// </summary>
        private ClassNcoSounding ncoSelectedSounding;
        private ClassCoordinate ncoSelectedLinePoint;
        private ClassCoordinate ncoSelectedAreaPoint;
        /// <summary>
        /// The copied sounding, line and area below are kept as plain references; whether they
        /// share state with the object they came from depends on how they were filled, which this
        /// declaration does not show.
        /// </summary>
        private ClassNcoSounding ncoCopiedSounding;
        private ClassNcoLine ncoSelectedLine;
        private ClassNcoArea ncoSelectedArea;
        /// <summary>
        /// A Form shown with Show is disposed when it is closed, but this field still refers to it
        /// afterwards; test IsDisposed or for null before showing it again.
        /// </summary>
        private FormNcoPlaces formNcoPlaces;
        private ClassNcoLine ncoCopiedLine;
        private ClassNcoArea ncoCopiedArea;

        /// <summary>
        /// Both fields have the same type but are separate references, so the simulator can hold
        /// two different vessel-data objects at once.
        /// </summary>
        private ClassAisVesselData aisSimulatorObject;
        private ClassAisVesselData aisSimulatorVessel;
        

        /// <summary>
        /// The same rule holds as for other child-form fields: after a modeless form closes, this
        /// reference may point to a disposed form.
        /// </summary>
        private FormCatalogueEditor formCatalogueEditor;
        /// <summary>
        /// The four fields share one form type, so up to four separate FormChartPurpose instances
        /// can exist at the same time, each with its own state.
        /// </summary>
        private FormChartPurpose formEncPurpose;
        private FormChartPurpose formMcgPurpose;
        private FormChartPurpose formRncPurpose;
        private FormChartPurpose formImgPurpose;
        /// <summary>
        /// The same pattern holds for the scales forms: four independent instances of
        /// FormChartScales.
        /// </summary>
        private FormChartScales formEncScales;
        private FormChartScales formMcgScales;
        private FormChartScales formRncScales;
        private FormChartScales formImgScales;
        /// <summary>
        /// The same holds for the areas forms: four fields of one type, each able to refer to a
        /// different FormChartAreas instance.
        /// </summary>
        private FormChartAreas formEncAreas;
        private FormChartAreas formMcgAreas;
        private FormChartAreas formRncAreas;
        private FormChartAreas formImgAreas;
        /// <summary>
        /// This is a single aligner form reference; it is null until assigned.
        /// </summary>
        private FormImgAlignWnd formImgAligner;



        /// <summary>
        /// EncChart has a single reference, so at any moment at most one ClassEncData object is
        /// held here.
        /// </summary>
        private ClassEncData EncChart;
        /// <summary>
        /// ClassSymbol is also the type of gpsVesselSymbol; these are two separate references.
        /// </summary>
        private ClassSymbol vectorArrow;

        /// <summary>
        /// Three of these fields (boundary node, node and chain node) share the type ClassMcgNode.
        /// They are independent references, so one node object can sit in more than one of them at
        /// once, and clearing one leaves the others set.
        /// </summary>
        private ClassMcgNode mcgSelectedBoundaryNode;
        private ClassMcgSounding mcgSelectedSounding;
        private ClassMcgPoint mcgSelectedPoint;
        private ClassMcgLine mcgSelectedLine;
        private ClassMcgArea mcgSelectedArea;
        private ClassMcgChain mcgSelectedChain;
        private ClassMcgNode mcgSelectedNode;
        private ClassMcgNode mcgSelectedChainNode;
        /// <summary>
        /// The chain reference is stored apart from mcgSelectedChain; changing one does not change
        /// the other.
        /// </summary>
        private ClassMcgChainReference mcgChainReference;
        /// <summary>
        /// The update-check thread is readonly, so it is fixed once the constructor finishes.
        /// Windows Forms controls must be used from the thread that created them, so code running
        /// on this thread has to marshal any control access back to the UI thread, for example with
        /// Invoke.
        /// </summary>
        private readonly Thread threadCheckForUpdate;
        /// <summary>
        /// Unlike threadCheckForUpdate, this field is not readonly and can be assigned a new Thread
        /// after construction. A Thread object cannot be started twice, so running the work again
        /// needs a new instance. Control access from this thread follows the same Invoke rule.
        /// </summary>
        private Thread threadFileOpen;

        /// <summary>
        /// All of the following plain bool fields start false, so each feature or mode they record
        /// counts as off until some code sets it.
        /// </summary>
        private bool EditAisSimulatorVesselRouteEnabled;
        private bool bSelectTileRectangle;
        private bool bplotButtonHPChecked;
        private bool bAisSimulatorLatLon;
        private bool bMouseInPlotWindow;
        private bool bMoveCenterPoint;
        private bool bClearTilesBasic;
        private bool bClearTilesNCI;
        private bool bClearTilesNCV;
        private bool bUpdateVisibles;
        /// <summary>
        /// A bool used as a busy marker has no lock and no volatile modifier. It can only keep a
        /// handler from re-entering itself when the setting and the testing both happen on one
        /// thread, such as the UI thread.
        /// </summary>
        private bool bMouseMoveBusy;
        private bool bDrawNcoArea;
        private bool bDownloading;
        private bool bDrawSilent;
        private bool bTerminate;
        private bool bZoomIn;
        private bool bVRR;
        private bool bRR;
        private bool bAlarmCrossTrack;
        /// <summary>
        /// The readonly alarm flags can be assigned only during construction. Any of them the
        /// constructor does not set stays false for the life of the form, whatever the matching
        /// menu item shows.
        /// </summary>
        private readonly bool bAlarmDeparture;
        private readonly bool bAlarmArrival;
        private bool bAlarmAnchor;
        private readonly bool bAlarmProximity;
        private readonly bool bAlarmDepth;
        private bool bTestAllCharts;
        /// <summary>
        /// Icon holds an unmanaged handle, like Bitmap, so replacing one of these without disposing
        /// the old icon keeps that handle until finalization.
        /// </summary>
        private Icon iconShipEB;
        private Icon iconShipEW;
        private Icon iconShipCB0;
        private Icon iconShipCW0;
        private Icon iconShipCB1;
        private Icon iconShipCW1;
        private Icon iconShipCB2;
        private Icon iconShipCW2;
        private Icon iconShipCB3;
        private Icon iconShipCW3;
        private int northArrowX;
        private int northArrowY;
        /// <summary>
        /// The coordinate is held as an object reference alongside the bVRR and bRR flags; nothing
        /// here keeps them in step.
        /// </summary>
        private ClassCoordinate radiusVRR;
        /// <summary>
        /// The rectangle and the four doubles below store the plot bounds in two separate places.
        /// Updating one does not update the other, so code that changes the plot extent must write
        /// both if both are read elsewhere.
        /// </summary>
        private ClassRectangleLatLon plotRectangle;
        private double plotNorth;
        private double plotWest;
        private double plotSouth;
        private double plotEast;
        private int W;
        private int H;
        /// <summary>
        /// Public, so other classes can open, replace or clear this picker form directly.
        /// </summary>
        public FormObjectInformationPicker formObjectInformationPicker;
        /// <summary>
        /// Only these two ship icons are public; the other ship icons above are private to this
        /// class.
        /// </summary>
        public Icon iconShipCB4;
        public Icon iconShipCW4;
        /// <summary>
        /// Both public flags can be set from outside the form. They start false until something
        /// sets them.
        /// </summary>
        public bool bBackupSettings;
        public bool bRestartProgram;
        /// <summary>
        /// These are more UI-thread busy markers, with the same no-lock rule as bMouseMoveBusy.
        /// </summary>
        private bool busyDownloadTilesAutomatically;
        private bool selectDownloadTypeBusy;
        /// <summary>
        /// Size and Point are structs, so assigning to these fields stores a copy. Later changes to
        /// a control's Size or Location do not show up here until the fields are assigned again.
        /// </summary>
        private Size copySize;
        private Point copyLocation;
        private bool blockSetPlotLevel;
        /// <summary>
        /// A string array that starts null, so code must check for null before reading its Length.
        /// </summary>
        private String[] scanFiles;
        private bool bRedrawing;
        /// <summary>
        /// This field is readonly, so whatever value construction leaves here, false by default,
        /// holds for the life of the form.
        /// </summary>
        private readonly bool bDrawOverlay;
        private bool bIMG;
        private bool bShouldDrawDownloadedTiles;
     
        /// <summary>
        /// gpsVesselSymbol is a separate ClassSymbol reference from vectorArrow.
        /// </summary>
        private ClassSymbol gpsVesselSymbol;
        private bool bDrawVessel;
        /// <summary>
        /// The alarm rectangle starts unset, so code that reads it before assignment must handle
        /// that case.
        /// </summary>
        private ClassRectangleLatLon alarmRectangle;
        /// <summary>
        /// These two busy markers are separate fields, so a check on one kind of proximity does not
        /// block the other.
        /// </summary>
        private bool checkProximityBusy;
        private bool busyCheckProximityMcgSounding;
        /// <summary>
        /// This rectangle is stored apart from plotRectangle and fillChartRectangle; the three are
        /// independent references.
        /// </summary>
        private ClassRectangleLatLon priorSelectedChartRectangle;
        /// <summary>
        /// The nciPrior fields keep a group of values of mixed types: several flags, a latitude and
        /// longitude pair, an int and a window state. Until written they hold false, 0.0, 0 and
        /// FormWindowState.Normal, so if they are read before being saved they describe position
        /// 0.0, 0.0.
        /// </summary>
        private bool nciPriorMagneticVariation;
        private bool nciPriorShowReferenceMarks;
        private bool nciPriorShowTextMarks;
        private bool nciPriorViewWaypoints;
        private bool nciPriorViewCoastline;
        private bool nciPriorTileDisplay;
        private bool nciPriorGpsEnabled;
        private bool nciPriorAisEnabled;
        private double nciPriorLat;
        private double nciPriorLon;
        private int nciPriorZ;
        /// <summary>
        /// FormWindowState.Normal has the value 0, so an unassigned field of this enum type reads
        /// as Normal, not Minimized or Maximized.
        /// </summary>
        private FormWindowState nciPriorWindowState;
 
        /// <summary>
        /// Public, so a different class can turn this flag on or off while the form is running.
        /// </summary>
        public bool bNciCreateTiles;

        /// <summary>
        /// Same child-form rule as above: check for null or IsDisposed before reusing this tile
        /// editor.
        /// </summary>
        private FormNciTileEditor formNciTileEditor;
        /// <summary>
        /// An int that starts at 0; any wait loop bounded by it runs no iterations unless it is set
        /// first.
        /// </summary>
        private int maxDeleteWait;
        /// <summary>
        /// The ncv flags start false like the other bools. Nothing here links them to the menu
        /// items whose names resemble theirs.
        /// </summary>
        private bool ncvCreatingTiles;
        private bool ncvDrawTileLocations;
        private bool ncvDrawBasicTiles;
        private bool ncvDrawNciTiles;
        private bool ncvDrawNcvTiles;
        private bool ncvViewNavBar;
        private bool ncvViewCoastline;
        private bool ncvViewWorldRectangle;
        /// <summary>
        /// A float keeps about seven significant decimal digits. Whole numbers up to 16,777,216 are
        /// exact, so a scale such as 50000 is stored exactly, while 16,777,217 would round to
        /// 16,777,216.
        /// </summary>
        private float ncvPlotScale;
        /// <summary>
        /// These twelve doubles are named A, B or C, then 2, then T, L, B or R, and they all start
        /// at 0.0. Any expression that uses them before they are assigned gets zero terms.
        /// </summary>
        private double A2T;
        private double B2T;
        private double C2T;
        private double A2L;
        private double B2L;
        private double C2L;
        private double A2B;
        private double B2B;
        private double C2B;
        private double A2R;
        private double B2R;
        private double C2R;
        /// <summary>
        /// Another busy marker with the same single-thread rule as bMouseMoveBusy.
        /// </summary>
        private bool bSetImageBusy;
        /// <summary>
        /// An unsigned 32-bit value: it ranges from 0 to 4,294,967,295 and starts at 0.
        /// </summary>
        private uint SelectedFridRcid;
        /// <summary>
        /// A third Bitmap field, with the same disposal rule as bmp08 and bmp32 when it is
        /// replaced.
        /// </summary>
        private Bitmap bmpOverlayClone;
        private bool drawSelectedTileLocationsBusy;
        /// <summary>
        /// This rectangle reference is stored separately from plotRectangle.
        /// </summary>
        private ClassRectangleLatLon fillChartRectangle;
        private bool busyDisplayCurrentAlarm;
        /// <summary>
        /// Declared as object, so it can hold any type. Code that reads it has to test the runtime
        /// type, for example with is or as, before using members of a specific class.
        /// </summary>
        private object targetTrackingObject;
        /// <summary>
        /// Stored as a plain int and starts at 0; nothing in its declaration limits it to a valid
        /// range.
        /// </summary>
        private int selectedPlotOrientation;
        private bool plotMouseDown;
        /// <summary>
        /// An int that starts at 0 and keeps whatever value it is given between calls.
        /// </summary>
        private int mouseWheelDelta;
        /// <summary>
        /// A busy marker for painting, with the same single-thread rule as the other busy flags.
        /// </summary>
        private bool paintBusy;
        /// <summary>
        /// All four flags start false when the form is constructed.
        /// </summary>
        private bool bLoadFailureExit;
        private bool MarinePlotterClosed;
        /// <summary>
        /// These two resize flags are independent. One can be true while the other is false, so
        /// code must test each one on its own.
        /// </summary>
        private bool bResizing;
        private bool bResizeAfterRedraw;
        /// <summary>
        /// priorWindowState starts as FormWindowState.Normal (value 0), and bWindowStateMinimized
        /// starts false. Neither is tied to the live WindowState property.
        /// </summary>
        private bool bWindowStateMinimized;
        private FormWindowState priorWindowState;

        #endregion

        #region Dispose

        /// <summary>
        /// Dispose can be called more than once on a Form. A flag that lasts across calls is what
        /// lets repeated calls skip work already done.
        /// </summary>
        bool disposed;

        #endregion
    
        #region Designer Variables

        /// <summary>
        /// An IContainer disposes every component added to it when the container itself is
        /// disposed.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// These flags and mcgSelectedPointCopy sit among the control fields but are ordinary
        /// state, and like the other bools they start false.
        /// </summary>
        private bool bApplyUpdates;
        private bool bImgDisplayFilter;

        /// <summary>
        /// A copy-slot reference kept apart from mcgSelectedPoint, so clearing the selection leaves
        /// it in place.
        /// </summary>
        private ClassMcgPoint mcgSelectedPointCopy;

        private bool bRncDisplayFilter;

        /// <summary>
        /// The same OpenFileDialog instance keeps its FileName, Filter and InitialDirectory between
        /// calls to ShowDialog unless code resets them.
        /// </summary>
        private OpenFileDialog openEncFileDialog;
        private ToolStripContainer toolStripContainer;
        private ProgressBar progressBar;
        private Label labelWait;
        private Label labelData;
        /// <summary>
        /// MenuStripEx is a custom type whose members are not declared here.
        /// </summary>
        private MenuStripEx menuStrip;
        private ToolStripMenuItem menuFile;
        private ToolStripMenuItem fileCloseCharts;
        private ToolStripMenuItem fileCloseAllCharts;
        private ToolStripMenuItem fileExit;
        private ToolStripMenuItem menuView;
        private ToolStripMenuItem menuHelp;
        private ToolStripMenuItem contentToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        private ToolStripMenuItem viewCoastline;
        private Button buttonStopActivity;
        private ToolStripMenuItem fileRecent;
        /// <summary>
        /// System.Threading and System.Windows.Forms are both imported, and each declares a Timer
        /// class, so a bare Timer would be ambiguous; the timer fields spell out
        /// System.Windows.Forms.Timer. This timer raises Tick on the UI thread through the message
        /// loop, so its handler can touch controls without Invoke.
        /// </summary>
        private System.Windows.Forms.Timer timerShouldRedraw;
        private ToolTip toolTip;
        private Button buttonRebuild;
        private System.Windows.Forms.Timer timerShouldBuild;
        private ToolStripMenuItem menuTools;
        /// <summary>
        /// Public, so other classes can read or set this PictureBox's Image and size. Changing them
        /// from a thread other than the UI thread breaks the rule that Windows Forms controls
        /// belong to the thread that created them.
        /// </summary>
        public PictureBox plot;
        private System.Windows.Forms.Timer timerErrorCheck;
        private ToolStripMenuItem toolsSymbolEditor;
        private ToolStripSeparator fileChartSeparator;
        private ToolStripMenuItem menuGPS;
        private ToolStripMenuItem menuGpsSettings;
        private ToolStripMenuItem menuGpsSignal;
        private ToolStripMenuItem fixToolStripMenuItem;
        private System.Windows.Forms.Timer timerShouldDrawAisGps;
        private ToolStripMenuItem logToolStripMenuItem;
        private ToolStripMenuItem menuAlarms;
        private ToolStripMenuItem alarmAnchor;
        private System.Windows.Forms.Timer timerGpsAlarmCheck;
        private System.Windows.Forms.Timer timerAlarmSilence;
        private ToolStripMenuItem alarmSilence;
        /// <summary>
        /// Despite its name, this field is a ToolStripSeparator, not a menu item. Several other
        /// fields named toolStripMenuItemNN below are separators as well.
        /// </summary>
        private ToolStripSeparator toolStripMenuItem11;
        private ToolStripMenuItem alarmGPS;
        /// <summary>
        /// ToolStripEx, like MenuStripEx, is a custom tool strip type not declared here.
        /// </summary>
        private ToolStripEx plotInfoBar;
        /// <summary>
        /// The three combo boxes hold their own Items and SelectedIndex; SelectedIndex is -1 when
        /// nothing is selected.
        /// </summary>
        private ToolStripComboBox plotScaleComboBox;
        private ToolStripComboBox plotDistanceUnits;
        private ToolStripComboBox plotDMS;
        /// <summary>
        /// The latitude and longitude labels are public, so other classes can write their Text.
        /// Such writes have to happen on the UI thread.
        /// </summary>
        public ToolStripLabel plotLatitude;
        public ToolStripLabel plotLongitude;
        private ToolStripMenuItem navigationWarningToolStripMenuItem;
        private ToolStripMenuItem menuDisplay;
        private ToolStripMenuItem menuDisplayFollowingVessel;
        private ToolStripSeparator menuDisplayFollowingSeparator;
        private ToolStripMenuItem menuDisplayAnchorage;
        private ToolStripMenuItem menuDisplayVessel;
        private ToolStripMenuItem menuDisplayWaypoint;
        private ToolStripMenuItem traceToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem saveasToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem closeToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem15;
        /// <summary>
        /// This is one of several separate ContextMenuStrip fields, and each strip has its own
        /// items.
        /// </summary>
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem anchorPositionToolStripMenuItem;
        private ToolStripSeparator mobToolStripMenuItemSeparator;
        private ToolStripMenuItem tileDownload;
        private ToolStripMenuItem tileDownloadMissing;
        private ToolStripMenuItem tileDownloadReplace;
        private ToolStripMenuItem tileDownloadUpdate;
        private ToolStripMenuItem waypointToolStripMenuItem;
        private ToolStripMenuItem menuWaypointGoto;
        private ToolStripMenuItem menuWaypointRestartGoto;
        private ToolStripSeparator toolStripMenuItem16;
        private ToolStripMenuItem menuWaypointAddAtVessel;
        private ToolStripMenuItem menuWaypointAddAtCursor;
        private ToolStripMenuItem menuWaypointMove;
        private ToolStripSeparator toolStripMenuItem7;
        private ToolStripMenuItem menuWaypointDelete;
        private ToolStripMenuItem menuWaypointEdit;
        private ToolStripMenuItem routeDropDownMenu;
        private ToolStripMenuItem tileDownloadDelete;
        private ToolStripSeparator toolStripMenuItem17;
        private ToolStripMenuItem clockToolStripMenuItem;
        private ToolStripMenuItem menuDisplayAutoScaleSettings;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripMenuItem menuTiles;
        private ToolStripMenuItem menuRoute;
        private ToolStripMenuItem menuWaypoints;
        private ToolStripMenuItem menuViewWaypoints;
        private ToolStripMenuItem waypointListToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem viewErrorLog;
        private ToolStripMenuItem menuDisplayWaypoints;
        private ToolStripMenuItem menuRouteReverse;
        private ToolStripSeparator toolStripMenuItem14;
        private ToolStripMenuItem menuRouteFile;
        private ToolStripMenuItem routeFileNew;
        private ToolStripMenuItem routeFileOpen;
        private ToolStripMenuItem routeFileClose;
        private ToolStripSeparator toolStripMenuItem12;
        private ToolStripMenuItem routeFileSave;
        private ToolStripMenuItem routeFileSaveAs;
        private ToolStripMenuItem routeStartStop;
        private ToolStripSeparator toolStripMenuItem21;
        private ToolStripMenuItem routeAppend;
        private ToolStripMenuItem routeInsert;
        private ToolStripMenuItem routeDelete;
        private ToolStripMenuItem routeMove;
        private ToolStripMenuItem menuRouteLineStyle;
        /// <summary>
        /// The route open and save dialogs are separate instances, so each remembers its own last
        /// folder and file name.
        /// </summary>
        private OpenFileDialog openRouteFileDialog;
        private SaveFileDialog saveRouteFileDialog;
        private ToolStripMenuItem fileFolders;
        private ToolStripMenuItem fileFolderDocuments;
        /// <summary>
        /// A FolderBrowserDialog keeps its SelectedPath between openings until code changes it.
        /// </summary>
        private FolderBrowserDialog folderBrowserDialog;
        private ToolStripMenuItem alarmDeparture;
        private ToolStripMenuItem menuDisplayRoute;
        private ToolStripMenuItem menuDisplayGoto;
        private ToolStripSeparator gpsSimulationMenuSeparator;
        private ToolStripMenuItem gpsSimulationMenu;
        private ToolStripMenuItem gpsSimulationSetStartPosition;
        private ToolStripMenuItem menuGpsSimulation;
        /// <summary>
        /// A ToolStripDropDownButton shows its DropDownItems when clicked, so items added to it
        /// appear in the pop-up rather than on the bar.
        /// </summary>
        private ToolStripDropDownButton navBarOptions;
        private ToolStripMenuItem navBarBackColor;
        private ToolStripMenuItem navBarDegrees;
        private ToolStripSeparator toolStripSeparator14;
        private ToolStripLabel navBarPositon;
        private ToolStripLabel navBarLat;
        private ToolStripLabel navBarLon;
        private ToolStripSeparator navBarWaypointSeparator;
        private ToolStripLabel navBarWaypoint;
        private ToolStripLabel navBarWaypointName;
        private ToolStripLabel navBarWaypointCTS;
        private ToolStripLabel navBarWaypointDTG;
        private ToolStripSeparator toolStripSeparator15;
        /// <summary>
        /// The public nav-bar labels can be written from outside the form; as with any control,
        /// writes must come from the UI thread.
        /// </summary>
        public ToolStripLabel navBarCOG;
        public ToolStripLabel navBarSOG;
        private ToolStripSeparator toolStripSeparator16;
        public ToolStripLabel navBarVariation;
        private ToolStripSeparator navBarCrossTrackSeparator;
        private ToolStripLabel navBarCrossTrack;
        private ToolStripLabel navBarSteer;
        private ToolStripLabel navBarXTK;
        private ToolStripMenuItem viewNavigationBar;
        /// <summary>
        /// colorDialog and tileMatrixColorDialog are two separate ColorDialog instances. Each keeps
        /// its own Color and CustomColors, so a choice made in one does not carry into the other.
        /// </summary>
        private ColorDialog colorDialog;
        public ToolStripLabel navBarWaypointTTG;
        private ToolStripMenuItem menuDisplayVesselSettings;
        /// <summary>
        /// A Windows Forms timer does nothing until Enabled is set true or Start is called. While
        /// it is enabled, it fires once each Interval milliseconds on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timerToolButtonsEnable;
        private Label labelRangeRing;
        private ToolStripMenuItem menuDisplayRangeRing;
        private ToolStripMenuItem webBrowserToolStripMenuItem;
        private ToolStripMenuItem hideToolStripMenuItem;
        private ToolStripMenuItem menuRNC;
        private OpenFileDialog openRncFileDialog;
        private ToolStripSeparator toolStripMenuItem13;
        private ToolStripMenuItem menuRncCatalogue;
        private ToolStripMenuItem menuRncOpen;
        private ToolStripMenuItem toolsTestAllCharts;
        private ToolStripSeparator toolStripMenuItem20;
        private ToolStripMenuItem menuRncAlign;
        private ToolStripMenuItem menuRncFolderRoot;
        private ToolStripMenuItem centerToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem menuRncTransparency;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem menuRncInformation;
        /// <summary>
        /// The nav-bar context menu is a different strip from contextMenuStrip and has its own set
        /// of items.
        /// </summary>
        private ContextMenuStrip contextMenuNavBar;
        private ToolStripMenuItem navBarColor;
        private ToolStripMenuItem navBarTM;
        private ToolStripMenuItem navBarHide;
        private ToolStripMenuItem menuIMG;
        private ToolStripMenuItem menuImgFolderRoot;
        private ToolStripMenuItem menuImgTransparency;
        private ToolStripMenuItem menuImgCatalogue;
        private ToolStripMenuItem menuImgDisplayFilter;
        private ToolStripMenuItem imgDisplayReferences;
        private ToolStripMenuItem imgDisplayWarning;
        private ToolStripMenuItem imgDisplayText;
        private ToolStripMenuItem menuImgFileOpen;
        private ToolStripSeparator toolStripSeparator17;
        private ToolStripMenuItem menuImgInformation;
        private ToolStripSeparator toolStripSeparator18;
        private OpenFileDialog openImgFileDialog;
        private ToolStripMenuItem menuImgEdit;
        private ToolStripMenuItem checkForupdateToolStripMenuItem;
        private ToolStripMenuItem gotoWebsiteToolStripMenuItem;
        /// <summary>
        /// The plot tool strip is also a ToolStripEx.
        /// </summary>
        private ToolStripEx plotButtons;
        private ToolStripButton plotButtonRefresh;
        private ToolStripButton plotButtonFitWorld;
        private ToolStripButton plotButtonFitChart;
        private ToolStripButton plotButtonZI;
        private ToolStripButton plotButtonZO;
        private ToolStripSeparator plotToolStripGpsSeparator;
        private ToolStripButton plotButtonCF;
        private ToolStripButton plotButtonFV;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripButton plotButtonX;
        private ToolStripButton plotButtonIP;
        private ToolStripButton plotButtonRR;
        private ToolStripButton plotButtonRB;
        /// <summary>
        /// The bplotButtonHPChecked flag is stored apart from this button's Checked property.
        /// Changing either one leaves the other as it was unless code copies the value across.
        /// </summary>
        private ToolStripButton plotButtonHP;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripButton plotButtonZR;
        private ToolStripButton plotButtonZoomPop;
        private ToolStripButton plotButtonZoomClear;
        private ToolStripSeparator toolStripSeparator19;
        private Label labelObject;
        private ToolStripMenuItem redXFixToolStripMenuItem;
        private ToolStripMenuItem menuAIS;
        private ToolStripMenuItem menuAisPortSettings;
        private ToolStripMenuItem menuAisFilter;
        private ToolStripMenuItem alarmProximity;
        private ToolStripMenuItem findFormToolStripMenuItem;
        private ToolStripMenuItem zoomInToolStripMenuItem;
        private ToolStripMenuItem zoomOutToolStripMenuItem;
        private ToolStripMenuItem menuAisTypes;
        private ToolStripMenuItem alarmCPA;
        private ToolStripMenuItem alarmDepth;
        private ToolStripMenuItem tileDownloadAutomatically;
        private ToolStripButton plotButtonMOB;
        private ToolStripSeparator buttonDownloadTilesAutomaticallySeparator;
        private ToolStripMenuItem mobToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem28;
        public ToolStripMenuItem menuAisAutoScale;
        private ToolStripButton plotButtonDownloadTilesAutomatically;
        private ToolStripSeparator plotButtonMOBSeparator;
        private ToolStripMenuItem menuRncDisplayFilter;
        private ToolStripMenuItem rncDisplayReference;
        private ToolStripMenuItem rncDisplayText;
        private ToolStripSeparator toolStripMenuItem19;
        private ToolStripMenuItem alarmAIS;
        private ToolStripSeparator alarmGpsSeparator;
        private ToolStripMenuItem alarmCrossTrack;
        private ToolStripMenuItem alarmArrival;
        private ToolStripSeparator menuDisplayAisSeparator;
        private ToolStripMenuItem menuDisplayAisObjects;
        private ToolStripMenuItem menuDisplayAisObjectsAll;
        private ToolStripMenuItem menuDisplayAisObjectClosest;
        private ToolStripSeparator editMcgSeparator;
        /// <summary>
        /// This combo box is public, so other classes can read or change the brightness selection;
        /// its SelectedIndex is -1 while nothing is chosen.
        /// </summary>
        public ToolStripComboBox plotBrightness;
        private ToolStripMenuItem menuRncPalettes;
        private ToolStripMenuItem gpsSimulationClear;
        private ToolStripMenuItem menuMCG;
        private ToolStripMenuItem menuMcgFolder;
        private ToolStripMenuItem menuMcgFileOpen;
        private ToolStripSeparator toolStripMenuItem33;
        private ToolStripMenuItem menuMcgEdit;
        private ToolStripSeparator toolStripSeparator24;
        private ToolStripMenuItem menuMcgInformation;
        private ToolStripMenuItem menuMcgDisplayFilter;
        private ToolStripSeparator toolStripSeparator26;
        private ToolStripMenuItem menuMcgTransparency;
        private ToolStripMenuItem menuMcgCatalogue;
        private ToolStripMenuItem menuMcgSymbols;
        private ToolStripMenuItem menuMcgObjects;
        /// <summary>
        /// The node, chain, boundary, soundings, point, line and area editing menus are separate
        /// ContextMenuStrip fields, so only the one passed to Show appears.
        /// </summary>
        private ContextMenuStrip contextMcgNode;
        private ToolStripMenuItem mcgNode;
        private ToolStripMenuItem mcgNodeMove;
        private ToolStripSeparator toolStripSeparator27;
        private ToolStripMenuItem mcgNodeUndo;
        private ContextMenuStrip contextMcgChain;
        private ToolStripMenuItem mcgChain;
        private ToolStripMenuItem mcgChainCreate;
        private ToolStripMenuItem mcgChainAppend;
        private ToolStripMenuItem mcgChainInsert;
        private ToolStripMenuItem mcgChainRemove;
        private ToolStripSeparator toolStripSeparator28;
        private ToolStripMenuItem mcgChainDelete;
        private ToolStripMenuItem mcgChainUndo;
        private ContextMenuStrip contextMcgBoundary;
        /// <summary>
        /// Named like the separators above, but this field and toolStripMenuItem57 are real
        /// ToolStripMenuItem objects.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem34;
        private ToolStripMenuItem mcgBoundaryCreate;
        private ToolStripMenuItem mcgBoundaryAppend;
        private ToolStripMenuItem mcgBoundaryInsert;
        private ToolStripMenuItem mcgBoundaryEnd;
        private ToolStripMenuItem mcgBoundaryRemove;
        private ToolStripSeparator toolStripMenuItem8;
        private ToolStripMenuItem mcgBoundaryUndo;
        private ContextMenuStrip contextMcgSoundings;
        private ToolStripMenuItem menuSoundings;
        private ToolStripMenuItem mcgSoundingCreate;
        private ToolStripMenuItem mcgSoundingDelete;
        private ToolStripSeparator toolStripMenuItem31;
        private ToolStripMenuItem mcgSoundingUndo;
        private ToolStripMenuItem mcgSoundingCopy;
        private ToolStripMenuItem mcgSoundingPaste;
        private ContextMenuStrip contextMcgPoint;
        private ToolStripMenuItem toolStripMenuItem57;
        private ToolStripMenuItem mcgPointCreate;
        private ToolStripMenuItem mcgPointModify;
        private ToolStripMenuItem mcgPointDelete;
        private ToolStripSeparator toolStripMenuItem32;
        private ContextMenuStrip contextMcgLine;
        private ToolStripMenuItem mcgLineMenu;
        private ToolStripMenuItem mcgLineCreate;
        private ToolStripSeparator toolStripMenuItem46;
        private ToolStripMenuItem mcgLineDeleteLine;
        private OpenFileDialog openMcgFileDialog;
        private ToolStripMenuItem editMCG;
        private ToolStripMenuItem menuDisplayFollowing;
        private ToolStripMenuItem menuDisplayCurrentAlarm;
        private ToolStripMenuItem mcgNodeMoveNS;
        private ToolStripMenuItem mcgNodeMoveWE;
        private ToolStripMenuItem mcgNodeMove45;
        private ToolStripMenuItem mcgSoundingModify;
        private ToolStripMenuItem mcgLineModify;
        private ToolStripMenuItem mcgLineUndo;
        private ContextMenuStrip contextMcgArea;
        private ToolStripMenuItem mcgAreaCreate;
        private ToolStripMenuItem mcgAreaModify;
        private ToolStripMenuItem mcgAreaUndo;
        private ToolStripMenuItem mcgAreaAppend;
        private ToolStripMenuItem mcgAreaAppendChainNode;
        private ToolStripMenuItem mcgAreaAppendNode;
        private ToolStripMenuItem mcgAreaInsert;
        private ToolStripMenuItem mcgAreaInsertChainNode;
        private ToolStripMenuItem mcgAreaInsertNode;
        private ToolStripMenuItem mcgAreaRemove;
        private ToolStripMenuItem mcgAreaRemoveChain;
        private ToolStripMenuItem mcgAreaRemoveNode;
        private ToolStripSeparator toolStripMenuItem36;
        private ToolStripMenuItem mcgAreaMenu;
        private ToolStripMenuItem mcgAreaDeleteArea;
        private ToolStripMenuItem mcgLineAppend;
        private ToolStripMenuItem mcgLineAppendChainNode;
        private ToolStripMenuItem mcgLineAppendNode;
        private ToolStripMenuItem mcgLineInsert;
        private ToolStripMenuItem mcgLineInsertChainNode;
        private ToolStripMenuItem mcgLineInsertNode;
        private ToolStripMenuItem mcgLineRemove;
        private ToolStripMenuItem mcgLineRemoveChain;
        private ToolStripMenuItem mcgLineRemoveNode;
        private ToolStripMenuItem mcgNodeCreate;
        private ToolStripSeparator toolStripMenuItem37;
        private ToolStripMenuItem mcgNodeDelete;
        private ToolStripMenuItem mcgAreaSelect;
        private ContextMenuStrip contextMcgCoverage;
        private ToolStripMenuItem toolStripMenuItem41;
        private ToolStripMenuItem mcgAreaEnd;
        private ToolStripMenuItem mcgLineSelect;
        private ToolStripMenuItem mcgPointCopy;
        private ToolStripMenuItem mcgPointPaste;
        private ToolStripSeparator toolStripMenuItem42;
        private ToolStripSeparator toolStripMenuItem44;
        private ToolStripMenuItem mcgAreaPunchHole;
        private ToolStripMenuItem mcgPointShow;
        private ToolStripMenuItem viewOpenCharts;
        private ToolStripMenuItem mcgCoverageMoveTop;
        private ToolStripMenuItem mcgCoverageMoveLeft;
        private ToolStripMenuItem mcgCoverageMoveBottom;
        private ToolStripMenuItem mcgCoverageMoveRight;
        private ToolStripSeparator toolStripMenuItem39;
        private ToolStripMenuItem mcgCoverageMove;
        private ToolStripMenuItem mcgCoverageCreate;
        private ToolStripSeparator toolStripMenuItem43;
        private ToolStripMenuItem configurationToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem45;
        /// <summary>
        /// This Windows Forms timer is a separate object from threadCheckForUpdate. Its Tick runs
        /// on the UI thread, while the thread's work does not.
        /// </summary>
        private System.Windows.Forms.Timer timerCheckForUpdate;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem menuRncUpdateMethod;
        private ToolStripButton plotButtonErrors;
        private ToolStripMenuItem menuRncWarnings;
        private ToolStripMenuItem viewLogFile;
        private ToolStripSeparator toolStripMenuItem6;
        private ToolStripMenuItem googleMapsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem24;
        private ToolStripMenuItem menuRncClipRegion;
        private ToolStripMenuItem toolStripMenuItem26;
        private ToolStripMenuItem menuTraceFile;
        private ToolStripMenuItem traceFileNew;
        private ToolStripMenuItem traceFileOpen;
        private ToolStripMenuItem traceFileClose;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem traceFileSave;
        private ToolStripMenuItem traceFileSaveAs;
        private ToolStripMenuItem traceDropDownMenu;
        private ToolStripMenuItem tracerAppend;
        private ToolStripMenuItem tracerInsert;
        private ToolStripMenuItem tracerMove;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tracerDelete;
        private ToolStripMenuItem tracerUndo;
        private ToolStripMenuItem fileFoldersAllCharts;
        /// <summary>
        /// A second FolderBrowserDialog, separate from folderBrowserDialog, so the two remember
        /// different SelectedPath values.
        /// </summary>
        private FolderBrowserDialog chartFolderBrowserDialog;
        private ToolStripSeparator toolStripSeparator20;
        private ToolStripSeparator toolStripSeparator23;
        private ToolStripSeparator toolStripSeparator22;
        private ToolStripSeparator toolStripSeparator31;
        /// <summary>
        /// The toolStripMenuItem55 to toolStripMenuItem70 run mixes ToolStripMenuItem and
        /// ToolStripSeparator types. Check the declared type before casting one of them.
        /// </summary>
        private ToolStripMenuItem toolStripMenuItem55;
        private ToolStripMenuItem toolStripMenuItem56;
        private ToolStripMenuItem toolStripMenuItem58;
        private ToolStripSeparator toolStripMenuItem10;
        private ToolStripMenuItem toolStripMenuItem47;
        private ToolStripMenuItem toolStripMenuItem48;
        private ToolStripMenuItem toolStripMenuItem49;
        private ToolStripSeparator toolStripSeparator29;
        private ToolStripMenuItem toolStripMenuItem38;
        private ToolStripMenuItem toolStripMenuItem50;
        private ToolStripMenuItem toolStripMenuItem51;
        private ToolStripSeparator toolStripSeparator30;
        private ToolStripMenuItem toolStripMenuItem52;
        private ToolStripMenuItem toolStripMenuItem53;
        private ToolStripMenuItem toolStripMenuItem54;
        private ToolStripSeparator toolStripSeparator32;
        private ToolStripMenuItem toolStripMenuItem59;
        private ToolStripMenuItem toolStripMenuItem60;
        private ToolStripMenuItem toolStripMenuItem61;
        private ToolStripMenuItem toolStripMenuItem62;
        private ToolStripMenuItem toolStripMenuItem63;
        private ToolStripMenuItem toolStripMenuItem64;
        private ToolStripSeparator toolStripSeparator34;
        private ToolStripMenuItem toolStripMenuItem65;
        private ToolStripMenuItem toolStripMenuItem66;
        private ToolStripMenuItem toolStripMenuItem67;
        private ToolStripSeparator toolStripSeparator35;
        private ToolStripMenuItem toolStripMenuItem68;
        private ToolStripMenuItem toolStripMenuItem69;
        private ToolStripMenuItem toolStripMenuItem70;
        private ToolStripMenuItem mcgSoundingsMinScale;
        private ToolStripSeparator toolStripMenuItem71;
        private ToolStripMenuItem toolsCM93toMCG;
        private ToolStripSeparator menuTestAllChartsSeparator;
        private ToolStripMenuItem queryObjects;
        /// <summary>
        /// Another context menu with its own items; its Select, Unselect and Convert entries are
        /// fields of their own.
        /// </summary>
        private ContextMenuStrip contextCM93;
        private ToolStripMenuItem menuCM93;
        private ToolStripMenuItem menuCM93Select;
        private ToolStripMenuItem menuCM93Unselect;
        private ToolStripSeparator toolStripMenuItem72;
        private ToolStripMenuItem menuCM93Convert;
        private ToolStripSeparator toolStripMenuItem73;
        private ToolStripMenuItem menuCM93OpenMCG;
        private ToolStripMenuItem menuCM93UnselectAll;
        private ToolStripSeparator toolStripSeparator25;
        private ToolStripMenuItem menuCM93Center;
        private ToolStripMenuItem menuCM93ZoomIn;
        private ToolStripMenuItem menuCM93ZoomOut;
        private ToolStripSeparator toolStripSeparator33;
        private ToolStripMenuItem menuRoutePlan;
        private ToolStripMenuItem menuCM93DisableSelector;
        private ToolStripMenuItem viewLogToolStripMenuItem;
        /// <summary>
        /// Public FileSystemWatcher. It raises its events on a thread-pool thread unless
        /// SynchronizingObject is set to a control. Without that, handlers must marshal any control
        /// access back to the UI thread.
        /// </summary>
        public FileSystemWatcher mcgFileSystemWatcher;
        private ToolStripButton plotCategory;
        private ToolStripMenuItem userSettingsToolStripMenuItem;
        private ToolStripMenuItem toolsMakeBackupCopy;
        private ToolStripMenuItem toolsRestoreSettings;
        private ToolStripButton plotButtonVR;
        private ToolStripSeparator toolStripMenuItem30;
        /// <summary>
        /// Another UI-thread timer; its Tick never overlaps another Tick handler on the same
        /// thread, because both run through the message loop.
        /// </summary>
        private System.Windows.Forms.Timer timerRouteData;
        private ToolStripSeparator navBarRouteSeparator;
        private ToolStripLabel navBarRoute;
        private ToolStripLabel navBarRouteDTG;
        public ToolStripLabel navBarRouteTTG;
        public ToolStripLabel navBarRouteETAD;
        public ToolStripLabel navBarRouteETAT;
        private ToolStripMenuItem routeClear;
        private ToolStripMenuItem tracerClear;
        private ToolStripSeparator viewCoastlineSeparator;
        private ToolStripMenuItem viewCoastlineSelect;
        private ToolStripMenuItem mcgCoverageCreateCustomCell;
        private ToolStripMenuItem toolsMcgValidate;
        private ToolStripMenuItem menuDisplayFollowingVesselCentered;
        private ToolStripSeparator toolStripSeparator10;
        /// <summary>
        /// A drop-down button like navBarOptions; its target-tracking items appear only when it is
        /// opened.
        /// </summary>
        private ToolStripDropDownButton plotButtonTT;
        private ToolStripMenuItem targetTrackingEnabled;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem targetTrackingSelectTarget;
        private ToolStripSeparator toolStripSeparator38;
        private ToolStripMenuItem targetTrackingAddTarget;
        private ToolStripMenuItem targetTrackingRemoveTarget;
        private ToolStripSeparator toolStripSeparator39;
        private ToolStripMenuItem targetTrackingClear;
        private ToolStripMenuItem targetTrackingSelectLatLon;
        private ToolStripMenuItem targetTrackingSelectRoutePoint;
        private ToolStripMenuItem targetTrackingSelectWaypoint;
        private ToolStripMenuItem targetTrackingSelectAisObject;
        public ToolStripMenuItem targetTrackingLabels;
        private ToolStripMenuItem menuDisplayFollowingVesselProgress;
        private ToolStripMenuItem menuDisplayFollowingVesselEnabled;
        private ToolStripSeparator toolsMcgSeparator;
        /// <summary>
        /// These are two separate context strips with parallel sets of items, one set per strip.
        /// </summary>
        private ContextMenuStrip contextNciTileSelect;
        private ContextMenuStrip contextNcvTileSelect;
        private ToolStripMenuItem nciMenuTileSelectLabel;
        private ToolStripMenuItem nciMenuUnselectAllTiles;
        private ToolStripMenuItem nciMenuDisableSelector;
        private ToolStripMenuItem ncvMenuTileSelectLabel;
        private ToolStripMenuItem ncvMenuUnselectAllTiles;
        private ToolStripMenuItem ncvMenuDisableSelector;
        private ToolStripSeparator menuBasicTilesSeparator;
        private ToolStripMenuItem menuBasicTiles;
        private ToolStripMenuItem menuBasicTransparencyLabel;
        public ToolStripMenuItem menuTilesDisplayBasic;
        private ToolStripMenuItem tileBasicCacheManager;
        /// <summary>
        /// Public transparency combo box; its SelectedIndex is -1 until an item is chosen.
        /// </summary>
        public ToolStripComboBox menuBasicTileTransparency;
        private ToolStripSeparator menuNciTilesSeparator;
        private ToolStripMenuItem menuScanAllTiles;
        private ToolStripMenuItem menuTilesDrawLocations;
        private ToolStripSeparator toolStripMenuItem75;
        private ToolStripMenuItem nciMenuEnableRangeSelect;
        private ToolStripMenuItem nciMenuSelectT1;
        private ToolStripMenuItem nciMenuSelectT2;
        private ToolStripMenuItem nciMenuSelectRange;
        private ToolStripMenuItem nciMenuSelectZoomInPoint;
        private ToolStripMenuItem nciMenuSelectMoveToCenter;
        private ToolStripMenuItem ncvMenuEnableRangeSelect;
        private ToolStripMenuItem ncvMenuSelectT1;
        private ToolStripMenuItem ncvMenuSelectT2;
        private ToolStripMenuItem ncvMenuSelectRange;
        private ToolStripMenuItem ncvMenuSelectZoomInPoint;
        private ToolStripMenuItem ncvMenuSelectMoveToCenter;
        private ToolStripSeparator toolStripMenuItem81;
        public ToolStripMenuItem nciMenuUnselectRange;
        public ToolStripMenuItem ncvMenuUnselectRange;
        private ToolStripSeparator toolStripMenuItem82;
        private ToolStripMenuItem ncvMenuTileEdit;
        private ToolStripSeparator toolStripMenuItem77;
        private ToolStripMenuItem namedLocationsToolStripMenuItem1;
        /// <summary>
        /// Each chart transparency combo box is its own control, so choosing a value in one leaves
        /// the others as they are; only ImgTransparencyComboBox is public.
        /// </summary>
        private ToolStripComboBox McgTransparencyComboBox;
        private ToolStripComboBox RncTransparencyComboBox;
        public ToolStripComboBox ImgTransparencyComboBox;
        private ToolStripSeparator toolStripSeparator44;
        private ToolStripSeparator toolStripSeparator46;
        private ToolStripSeparator toolStripSeparator48;
        private ToolStripMenuItem fitChartToViewToolStripMenuItem;
        private ToolStripSeparator menuDisplayChartSequenceSeparator;
        private ToolStripMenuItem menuDisplayChartSequence;
        private ToolStripMenuItem menuRncRasterize;
        private ToolStripSeparator menuXtoolsXyzSoundingsSeparator;
        private ToolStripMenuItem menuXtoolsXyzSoundings;
        private ToolStripMenuItem menuChartControlScript;
        private ToolStripMenuItem shiftToolStripMenuItem;
        private ToolStripMenuItem downToolStripMenuItem;
        private ToolStripMenuItem upToolStripMenuItem;
        private ToolStripMenuItem leftToolStripMenuItem;
        private ToolStripMenuItem rightToolStripMenuItem;
        /// <summary>
        /// The named-locations context strip has its own add and delete items.
        /// </summary>
        private ContextMenuStrip contextNamedLocations;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripMenuItem namedLocationsMenuToolStripMenuItem;
        /// <summary>
        /// The backup open and save dialogs are distinct instances with separate remembered paths.
        /// </summary>
        private OpenFileDialog openSettingsBackupFileDialog;
        private SaveFileDialog saveSettingsBackupFileDialog;
        private ToolStripMenuItem toolsXyzSoundingsRefresh;
        private ToolStripMenuItem toolsXyzSoundingsClear;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem toolsXyzSoundingsOpen;
        private ToolStripMenuItem menuNcvTiles;
        private ToolStripMenuItem menuNcvTileFolder;
        private ToolStripSeparator toolStripSeparator40;
        private ToolStripMenuItem menuTilesDisplayNCV;
        private ToolStripMenuItem menuNcvTileCache;
        private ToolStripMenuItem toolStripMenuItem35;
        private ToolStripComboBox menuNcvTileTransparency;
        private ToolStripSeparator menuNcvTilesSeparator;
        private ToolStripSeparator toolStripMenuItem4;
        private ToolStripSeparator toolStripSeparator43;
        private ToolStripMenuItem ncvMenuTileList;
        private ToolStripMenuItem viewWorldRectangle;
        private ToolStripSeparator toolStripMenuItem18;
        private ToolStripMenuItem mcgLineGoToChain;
        private ToolStripMenuItem mcgLineGoToChainStart;
        private ToolStripMenuItem mcgLineGoToChainEnd;
        private ToolStripSeparator toolStripMenuItem23;
        private ToolStripMenuItem mcgAreaGoToChain;
        private ToolStripMenuItem mcgAreaGoToChainStart;
        private ToolStripMenuItem mcgAreaGoToChainEnd;
        /// <summary>
        /// The start, resize and paint timers are independent UI-thread timers. Each fires only
        /// while it is enabled, and all their Tick handlers run one at a time on the UI thread.
        /// </summary>
        private System.Windows.Forms.Timer timerStartGpsAis;
        private System.Windows.Forms.Timer timerResizeRedraw;
        private System.Windows.Forms.Timer timerPaint;
        private ToolStripMenuItem markLocationsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem27;
        private ToolStripSeparator toolStripSeparator41;
        private ToolStripMenuItem toolsXyzSoundingsAutoOpen;
        private ToolStripSeparator toolStripMenuItem29;
        private ToolStripMenuItem trimRangeToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator47;
        private ToolStripMenuItem menuENC;
        private ToolStripMenuItem menuEncFolderRoot;
        private ToolStripMenuItem menuEncFileOpen;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem menuEncInformation;
        private ToolStripMenuItem menuEncDisplayFilter;
        private ToolStripSeparator toolStripMenuItem5;
        private ToolStripMenuItem menuEncTransparency;
        private ToolStripComboBox EncTransparencyComboBox;
        private ToolStripSeparator toolStripSeparator42;
        private ToolStripMenuItem menuEncCatalogue;
        private ToolStripMenuItem menuEncSymbols;
        private ToolStripMenuItem menuEncObjects;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem menuEncUpdate;
        private ToolStripMenuItem menuEncUpdateAutomatic;
        private ToolStripMenuItem updateChartsToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem imgCoordinate;
        private ToolStripMenuItem tutorialsToolStripMenuItem;
        private ToolStripMenuItem overviewToolStripMenuItem;
        private ToolStripMenuItem toolStripMenuItem74;
        private ToolStripMenuItem coastlineToolStripMenuItem;
        private ToolStripMenuItem approachToolStripMenuItem;
        private ToolStripMenuItem habourToolStripMenuItem;
        private ToolStripMenuItem berthingAnchorageToolStripMenuItem;
        private ToolStripSeparator menuDisplayAnchorageSeparator;
        private ToolStripSeparator toolStripSeparator49;
        private ToolStripMenuItem menuMessageDisplay;
        private ToolStripMenuItem menuDisplayTrack;
        private ToolStripSeparator toolStripMenuItem86;
        /// <summary>
        /// Both download-type combo boxes are public and separate controls, so selecting in one
        /// does not change the other.
        /// </summary>
        public ToolStripComboBox menuSelectDownloadTileType2;
        private ToolStripMenuItem menuDownloadTiles;
        public ToolStripComboBox menuSelectDownloadTileType1;
        private ToolStripSeparator toolStripSeparator51;
        private ToolStripMenuItem menuTileDownloadNew;
        private ToolStripMenuItem menuTileDownloadAutomatically;
        private ToolStripMenuItem menuTileDownloadReplace;
        private ToolStripMenuItem menuTileDownloadUpdate;
        private ToolStripSeparator toolStripSeparator21;
        private ToolStripMenuItem menuTileDownloadDelete;
        private ToolStripMenuItem menuRncDrawSpanTwin;
        private ToolStripMenuItem menuImgDrawSpanTwin;
        private ToolStripSeparator toolStripMenuItem79;
        private ToolStripMenuItem linkToolStripMenuItem;
        private ToolStripMenuItem routeLinkEnabled;
        private ToolStripMenuItem routeLinkModify;
        private ToolStripMenuItem menuViewOnly;
        private ToolStripSeparator toolStripSeparator50;
        private ToolStripMenuItem showTileNotFoundBasic;
        private ToolStripMenuItem menuNciTiles;
        private ToolStripMenuItem menuSelectTilesToView;
        private ToolStripSeparator toolStripSeparator36;
        public ToolStripMenuItem menuTilesDisplayNCI;
        private ToolStripMenuItem menuNciTileCache;
        private ToolStripMenuItem menuRncTransparencyLabel;
        private ToolStripComboBox menuNciTileTransparency;
        private ToolStripSeparator toolStripMenuItem78;
        private ToolStripMenuItem showTileNotFoundNCI;
        private ToolStripMenuItem showTileNotFoundNCV;
        private Button buttonShowAttributionLinks;
        public ToolStripComboBox tilesBasicList;
        private Label labelBusyWait;
        private ToolStripSeparator toolStripMenuItem76;
        private ToolStripMenuItem menuTilesDrawLocationsEnabled;
        private ToolStripMenuItem chooseColorToolStripMenuItem;
        private ColorDialog tileMatrixColorDialog;
        /// <summary>
        /// This menu item is public, so its Checked or Enabled state can be changed from outside
        /// the form.
        /// </summary>
        public ToolStripMenuItem menuNciSelectAndEditTile;
        private ToolStripMenuItem menuNciSelectAndEditTileWithBackground;
        private ToolStripMenuItem menuNciSelectAndEditTileDefault;
        private ToolStripMenuItem menuNciSelectAndEditOff;
        /// <summary>
        /// The NCI and NCV tile text boxes are public and separate. Reading Text on one says
        /// nothing about the other.
        /// </summary>
        public ToolStripTextBox textBoxNciTilesToView;
        /// <summary>
        /// The nav bar is public, unlike plotButtons and plotInfoBar, so other classes can add
        /// items to it or hide it.
        /// </summary>
        public ToolStripEx navBar;
        public ToolStripTextBox textBoxNcvTilesToView;
        private ToolStripMenuItem menuNorthUpPosition;
        /// <summary>
        /// A drop-down button whose orientation items are separate ToolStripMenuItem fields.
        /// Checking one item does not uncheck the others unless code does it.
        /// </summary>
        private ToolStripDropDownButton plotOrientations;
        private ToolStripMenuItem northUpToolStripMenuItem;
        private ToolStripMenuItem courseUpToolStripMenuItem;
        private ToolStripMenuItem headingUpToolStripMenuItem;
        private ToolStripMenuItem viewMarinePlotterCOPY;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem helpRunCOPY;
        private ToolStripMenuItem alarmVoiceAnnounce;
        public ToolStripMenuItem alarmSounds;
        /// <summary>
        /// A plain Button on the form, separate from the tool strip buttons.
        /// </summary>
        private Button buttonHeading;
        private ToolStripMenuItem menuTopMost;
        private ToolStripSeparator toolStripMenuItem80;
        private ToolStripMenuItem menuNcvEdit;
        /// <summary>
        /// Another context strip, separate from contextNcvTileSelect.
        /// </summary>
        private ContextMenuStrip contextNcvTileEdit;
        private ToolStripMenuItem toolStripMenuItem83;
        private ToolStripSeparator toolStripSeparator37;
        private ToolStripMenuItem toolStripMenuItem87;
        private ToolStripMenuItem toolStripMenuItem88;
        private ToolStripMenuItem toolStripMenuItem89;
        private ToolStripSeparator toolStripSeparator45;
        private ToolStripMenuItem toolStripMenuItem95;
        private ToolStripMenuItem viewVMG;
        public ToolStripLabel navBarVMG;
        private ToolStripMenuItem menuImgToKap;
        private ToolStripMenuItem menuRncDrawRegion;
        private ToolStripMenuItem clippingToolStripMenuItem;
        private ToolStripMenuItem menuImgClipRegion;
        private ToolStripMenuItem menuImgMakeRectangle;
        private ToolStripMenuItem menuImgDrawRegion;
        private ToolStripSeparator toolStripMenuItem84;
        private ToolStripMenuItem menuImgMakePolygon;
        private ToolStripMenuItem menuImgRasterize;
        private ToolStripMenuItem menuImgClippingRegionClear;
        private ToolStripMenuItem menuImgUseReferences;
        private ToolStripSeparator toolStripSeparator52;
        private ToolStripMenuItem toolStripMenuItem85;
        private ToolStripMenuItem alarmsDisplayCurrent;
        /// <summary>
        /// The coastline segments open and save dialogs each keep their own FileName and folder.
        /// </summary>
        private OpenFileDialog openCoastlineSegementsFileDialog;
        private SaveFileDialog saveCoastlineSegmentsFileDialog;
        private ToolStripMenuItem viewSegmentsFile;
        private ToolStripMenuItem tileCoastlineFileNew;
        private ToolStripMenuItem tileCoastlineFileOpen;
        private ToolStripMenuItem tileCoastlineFileSave;
        private ToolStripMenuItem tileCoastlineFileSaveAs;
        private ToolStripMenuItem tileCoastlineFileClose;
        private ToolStripSeparator toolStripMenuItem91;
        private ToolStripMenuItem tileCoastlineFileDelete;
        private ToolStripMenuItem viewSegment;
        private ToolStripMenuItem tileCoastlineSegmentAdd;
        private ToolStripMenuItem tileCoastlineSegmentRemove;
        private ToolStripMenuItem tileCoastlineSegmentClear;
        private ToolStripMenuItem alarmResetAll;
        private ToolStripSeparator toolStripMenuItem40;
        private ToolStripSeparator menuNcoTilesSeparator;
        private ToolStripMenuItem contextNcoEdit;
        private ToolStripSeparator toolStripMenuItem96;
        private ToolStripMenuItem contextNcoCopy;
        private ToolStripMenuItem contextNcoCut;
        private ToolStripMenuItem contextNcoPaste;
        private ToolStripSeparator toolStripMenuItem94;
        private ToolStripMenuItem contextNcoDelete;
        /// <summary>
        /// The nco export and import dialogs are separate instances, so their filters and last
        /// paths do not affect each other.
        /// </summary>
        private SaveFileDialog saveNcoExportFileDialog;
        private OpenFileDialog openNcoImportFileDialog;
        private ToolStripMenuItem menuNcoTiles;
        private ToolStripMenuItem tilesNcoDraw;
        private ToolStripMenuItem tilesNcoDrawSoundings;
        private ToolStripSeparator toolStripSeparator53;
        private ToolStripMenuItem tilesNcoManager;
        private ToolStripMenuItem tilesNcoSave;
        private ToolStripSeparator toolStripMenuItem90;
        private ToolStripMenuItem tilesNcoTransparency;
        private ToolStripComboBox menuNcoTransparency;
        private ToolStripSeparator toolStripMenuItem92;
        private ToolStripMenuItem tilesNcoFileInformation;
        private ToolStripMenuItem tilesNcoRestore;
        private ToolStripSeparator toolStripMenuItem97;
        private ToolStripMenuItem tilesNcoExport;
        private ToolStripMenuItem tilesNcoImport;
        private ToolStripSeparator toolStripMenuItem9;
        private ToolStripMenuItem tilesNcoEdit;
        private ToolStripMenuItem tilesNcoPlaceNames;
        /// <summary>
        /// A third FolderBrowserDialog, apart from folderBrowserDialog and
        /// chartFolderBrowserDialog.
        /// </summary>
        private FolderBrowserDialog folderNcoBrowserDialog;
        private ToolStripMenuItem rescaleToolStripMenuItem;
        private ToolStripMenuItem tileNcoFolder;
        private ToolStripSeparator toolStripSeparator54;
        private ToolStripMenuItem menuAisTail;
        private ToolStripMenuItem menuAisDrawRangeRing;
        private ToolStripMenuItem menuAisHighlight;
        private ToolStripSeparator toolStripMenuItem93;
        private ToolStripSeparator toolStripMenuItem99;
        private ToolStripSeparator toolStripMenuItem101;
        private ToolStripMenuItem menuAisSetScanRange;
        /// <summary>
        /// A combo box hosted inside the AIS menu; its SelectedIndex is -1 while nothing is
        /// selected.
        /// </summary>
        private ToolStripComboBox comboBoxAisScanRange;
        private ToolStripButton plotGoogleMapsTileVersion;
        private Label labelPlotXY;
        private ToolStripMenuItem menuImgAligner;
        private ToolStripButton plotButtonInternet;
        private ToolStripMenuItem catalogueConvertToIMG;
        /// <summary>
        /// These are further separate dialog instances, each with its own remembered path.
        /// </summary>
        private FolderBrowserDialog imgFolderBrowserDialog;
        private OpenFileDialog openKapFileDialog;
        private ToolStripSeparator toolStripSeparator55;
        private ToolStripSeparator fileCataloguesSeparator;
        private ToolStripMenuItem fileRebuildMasterCatalogues;
        private ToolStripMenuItem fileRemakeChartCatalogues;
        private ToolStripMenuItem fileListAllMissingChartCatalogues;
        /// <summary>
        /// A public Label, so other classes can set its Text or Visible state, and they must do so
        /// on the UI thread.
        /// </summary>
        public Label labelRemakingFolderCatalogues;
        private ToolStripMenuItem fileRebuildAllMasterCatalogues;
        private ToolStripMenuItem fileRebuildEncMasterCatalogue;
        private ToolStripMenuItem fileRebuildMcgMasterCatalogue;
        private ToolStripMenuItem fileRebuildRncMasterCatalogue;
        private ToolStripMenuItem fileRebuildImgMasterCatalogue;
        private ToolStripMenuItem fileRemakeAllMasterCatalogues;
        private ToolStripMenuItem fileRemakeEncMasterCatalogue;
        private ToolStripMenuItem fileRemakeMcgMasterCatalogue;
        private ToolStripMenuItem fileRemakeRncMasterCatalogue;
        private ToolStripMenuItem fileRemakeImgMasterCatalogue;
        private ToolStripMenuItem fileEnableCatalogues;
        private ToolStripMenuItem fileEnableCatalogueENC;
        private ToolStripMenuItem fileEnableCatalogueMCG;
        private ToolStripMenuItem fileEnableCatalogueRNC;
        private ToolStripMenuItem fileEnableCatalogueIMG;
        private ToolStripMenuItem menuEncDrawRectangles;
        private ToolStripMenuItem menuEncDrawRectanglesByPurpose;
        private ToolStripMenuItem menuEncDrawRectanglesByScale;
        private ToolStripMenuItem menuEncDrawRectanglesByArea;
        private ToolStripMenuItem menuImgDrawRectangles;
        private ToolStripMenuItem menuImgDrawRectanglesByPurpose;
        private ToolStripMenuItem menuImgDrawRectanglesByScale;
        private ToolStripMenuItem menuImgDrawRectanglesByArea;
        private ToolStripMenuItem editHeaderToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem102;
        /// <summary>
        /// The kap save dialog and the tileset open and save dialogs are independent of
        /// openKapFileDialog and each other.
        /// </summary>
        private SaveFileDialog saveKapFileDialog;
        private OpenFileDialog openTilesetFileDialog;
        /// <summary>
        /// tileCacheFolderBrowserDialog is a fourth FolderBrowserDialog with its own SelectedPath.
        /// </summary>
        private FolderBrowserDialog tileCacheFolderBrowserDialog;
        private SaveFileDialog saveTilesetFileDialog;
        private ToolStripMenuItem editTheChartCataloguesToolStripMenuItem;
        private ToolStripMenuItem fileEditCatalogueDirectoriesENC;
        private ToolStripMenuItem fileEditCatalogueDirectoriesMCG;
        private ToolStripMenuItem fileEditCatalogueDirectoriesRNC;
        private ToolStripMenuItem fileEditCatalogueDirectoriesIMG;
        private ToolStripMenuItem menuMcgDrawRectangles;
        private ToolStripMenuItem menuMcgDrawRectanglesByPurpose;
        private ToolStripMenuItem menuMcgDrawRectanglesByScale;
        private ToolStripMenuItem menuMcgDrawRectanglesByArea;
        private ToolStripMenuItem menuRncDrawRectangles;
        private ToolStripMenuItem menuRncDrawRectanglesByPurpose;
        private ToolStripMenuItem menuRncDrawRectanglesByScale;
        private ToolStripMenuItem menuRncDrawRectanglesByArea;
        private ToolStripMenuItem fileEnableCataloguesAll;
        private ToolStripSeparator toolStripMenuItem22;
        private ToolStripMenuItem goToToolStripMenuItem;
        private ToolStripMenuItem menuAisSimulator;
        private ToolStripSeparator toolStripMenuItem25;
        private ToolStripMenuItem routeHide;
        private ToolStripSeparator toolStripMenuItem98;
        private ToolStripSeparator toolStripMenuItem100;
        /// <summary>
        /// A ToolStripMenuItem does not toggle its Checked state on click unless CheckOnClick is
        /// set, so code may need to flip it.
        /// </summary>
        private ToolStripMenuItem viewKeepTheDisplayOn;
        private ToolStripSeparator menuToolsReviseErrorReportingSeparator;
        private ToolStripMenuItem menuToolsReviseErrorReporting;
        private ToolStripMenuItem menuEncOpenMasterCatalogue;
        private ToolStripMenuItem menuImgOpenMasterCatalogue;
        private ToolStripMenuItem menuMcgOpenMasterCatalogue;
        private ToolStripMenuItem menuRncOpenMasterCatalogue;
        /// <summary>
        /// This is the last field of the class. Like the other designer fields, it is null until a
        /// designer method or constructor creates it.
        /// </summary>
        private ToolStripMenuItem toolsChartSizeScan;

        # endregion

    }

}

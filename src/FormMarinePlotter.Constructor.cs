/*
 * Sets up the main chart-plotter window. Fields load the toolbar images, brushes, pens, fonts and
 * the lists and dictionaries shared by the form's other partial files. The constructor runs in a
 * fixed order: it shows a splash screen, builds the controls and makes their handles on the UI
 * thread, and then uses two named shared-memory objects to decide whether this process runs as the
 * main instance, as the second copy, or not at all. After that it reads the saved settings and
 * adds the north-arrow picture. The remaining methods handle the tile-cache selection rectangle
 * and the tile-cache scan, delete and clear commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows.Forms;

namespace MarinePlotter
{
    public partial class FormMarinePlotter : Form
    {
        private int tcz = -1;
        /// <summary>
        /// The host object is the one an instance opens when it finds none running. The client
        /// object is opened instead by a second instance, so two instances can run at once but not
        /// a third.
        /// </summary>
        private readonly ClassSharedMemory classSingleInstanceHost = new ClassSharedMemory("MarinePlotter HOST", "MarinePlotter HOST Mutex", 12);
        private readonly ClassSharedMemory classSingleInstanceClient = new ClassSharedMemory("MarinePlotter CLIENT", "MarinePlotter CLIENT Mutex", 12);

        /// <summary>
        /// Images are loaded once from the resources and kept for the life of the form. Most come
        /// in Off/On pairs, and the On image's resource name ends in "y" or "1".
        /// </summary>
        private readonly Bitmap bitmapImagePickerOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageIP");
        private readonly Bitmap bitmapImagePickerOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageIPy");
        private readonly Bitmap bitmapImageZrOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageZR");
        private readonly Bitmap bitmapImageZrOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageZRy");
        private readonly Bitmap bitmapImageDTAOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageDTA");
        private readonly Bitmap bitmapImageDTAOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageDTAy");
        private readonly Bitmap bitmapImageHandOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageHP");
        private readonly Bitmap bitmapImageHandOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageHPy");
        private readonly Bitmap bitmapDataErrors0 = (Bitmap)Properties.Resources.ResourceManager.GetObject("DataError0");
        private readonly Bitmap bitmapDataErrors1 = (Bitmap)Properties.Resources.ResourceManager.GetObject("DataError1");
        private readonly Bitmap bitmapInternetOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("InternetOn");
        private readonly Bitmap bitmapInternetOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("InternetOff");
        private readonly Bitmap bitmapImageRBOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageRB");
        private readonly Bitmap bitmapImageRBOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageRBy");
        private readonly Bitmap bitmapImageTTOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageTT");
        private readonly Bitmap bitmapImageFSOff = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageFv0");
        private readonly Bitmap bitmapImageFSOn = (Bitmap)Properties.Resources.ResourceManager.GetObject("ImageFv1");

        private readonly Brush nciTileTransparentBrush = new SolidBrush(ClassColors.Colors.GetColor("TRNSP"));
        /// <summary>
        /// An alpha of 100 out of 255 makes these fill brushes partly transparent, so the chart
        /// beneath stays visible.
        /// </summary>
        private readonly Brush brushA100Yellow = new SolidBrush(Color.FromArgb(100, ClassColors.Colors.GetColor("CHYLW")));
        private readonly Brush brushA100Green = new SolidBrush(Color.FromArgb(100, ClassColors.Colors.GetColor("CHGRN")));
        private readonly Brush brushA100Lime = new SolidBrush(Color.FromArgb(100, Color.YellowGreen));
        private readonly Brush brushA100Red = new SolidBrush(Color.FromArgb(100, Color.Red));

        private PaintMode paintMode = PaintMode.None;
        private readonly SortedDictionary<uint, uint> displayScale = new SortedDictionary<uint, uint>();
        private readonly List<ClassNcoPoint> ncoSelectedPoints = new List<ClassNcoPoint>();
        private List<ClassNcoPoint> ncoCopiedPoints = new List<ClassNcoPoint>();
        private readonly ClassNCO NCO = new ClassNCO();
        private readonly List<ClassRectangleLatLon> ChartDisplayDataList = new List<ClassRectangleLatLon>();
        private readonly List<GraphicsPath> ChartDisplayGraphicsPathList = new List<GraphicsPath>();
        private readonly List<Rectangle> ChartDisplayRectangleList = new List<Rectangle>();
        private readonly List<ClassEncData> ChartDisplayList = new List<ClassEncData>();
        private readonly List<ClassPointData> PointInformList = new List<ClassPointData>();
        private readonly List<ClassLineData> LineInformList = new List<ClassLineData>();
        private readonly List<ClassAreaData> AreaInformList = new List<ClassAreaData>();
        private readonly List<ClassCM93Coverage> hiddenCells = new List<ClassCM93Coverage>();
        /// <summary>
        /// The zoom states form a stack, so the last one pushed is the first one restored.
        /// </summary>
        private readonly Stack<ClassZoomData> zoomStack = new Stack<ClassZoomData>();
        private readonly ClassISO8211 classISO8211 = new ClassISO8211();
        private readonly ClassRangeRing VRR = new ClassRangeRing();
        private readonly ClassRangeRing RR = new ClassRangeRing();
        private Rectangle WorldRectangle = Rectangle.Empty;
        private ChartState chartState = ChartState.None;
        private readonly Font unitsFont = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold);
        private readonly List<string> dUnits = new List<string>();
        private readonly PictureBox northArrowPicture = new PictureBox();
        private readonly bool bInitializeSettings = true;
        private bool bVerifyEncStartFilter = true;
        private bool bProgramStarting = true;
        private bool bShowStopButton = true;
        private readonly object busyButton = new object();
        private int iconShipAngle = -1;
        private int iconShipIdx = -1;
        private int priorPlotScale = -1;
        private readonly Pen penCpaCourse = new Pen(ClassColors.Colors.GetColor("UINFO"), 3f);
        private readonly Pen penCpaAlarm = new Pen(ClassColors.Colors.GetColor("CHRED"), 3f);
        private readonly Pen penRB = new Pen(ClassColors.Colors.GetColor("UINFO"), 3f);
        private readonly Pen penRed = new Pen(ClassColors.Colors.GetColor("CHRED"), 1f);
        private readonly Pen penRed3 = new Pen(ClassColors.Colors.GetColor("CHRED"), 3f);
        private Pen penRed4 = new Pen(Color.FromArgb(52, Color.Red));
        private readonly Font fontNoImage = new Font(FontFamily.GenericSerif, 12f);
        private ChartType selectedChartType = ChartType.Unknown;
        private string routeFileName = "";
        private string traceFileName = "";
        private Point plotMouseBD = Point.Empty;
        private Point plotMouseBU = Point.Empty;
        private Point plotMouse = Point.Empty;
        private Point RR1 = Point.Empty;
        private Point RR2 = Point.Empty;
        private Point RB1 = Point.Empty;
        private Point RB2 = Point.Empty;
        /// <summary>
        /// Starts at float.MaxValue so that the first real sounding always compares as different.
        /// </summary>
        private float priorSounding = float.MaxValue;
        private Rectangle tileR00 = new Rectangle(0, 0, 256, 256);
        private readonly ClassFRID mcgFRID = new ClassFRID();

        public ClassMercatorProjection MP = new ClassMercatorProjection();

        public ClassCatalogues MasterEncChartCatalogue = new ClassCatalogues(ChartType.ENC);
        public ClassCatalogues MasterMcgChartCatalogue = new ClassCatalogues(ChartType.MCG);
        public ClassCatalogues MasterRncChartCatalogue = new ClassCatalogues(ChartType.RNC);
        public ClassCatalogues MasterImgChartCatalogue = new ClassCatalogues(ChartType.IMG);
        public List<string> ChartPathNameList = new List<string>();

        private bool enableTools = true;
        private readonly object NewOverlayObject = new object();

        private int iServer = -1;
        private string priorErrorMessage = "";
        private bool askToReplace = true;

        private List<ClassCoordinate> tracePointList = new List<ClassCoordinate>();
        private List<string> areaAcronyms = new List<string>();

        private bool reportOnce = true;

        private readonly List<ClassTileDownloadParameters> tileDownloadDrawList = new List<ClassTileDownloadParameters>();
        private readonly List<ClassTileDownloadParameters> tileDownloadList = new List<ClassTileDownloadParameters>();
        public string ChartName = "";
        private float gpsVesselScaleX = 1f;
        private float gpsVesselScaleY = 1f;
        private bool flash = true;
        private readonly SortedDictionary<ClassCoordinate, ClassAisVesselData> proximityLineCoordinates = new SortedDictionary<ClassCoordinate, ClassAisVesselData>();
        private readonly SortedDictionary<ClassCoordinate, ClassAisVesselData> proximityAreaCoordinates = new SortedDictionary<ClassCoordinate, ClassAisVesselData>();
        private readonly SortedDictionary<ClassPointData, ClassAisVesselData> proximityPoints = new SortedDictionary<ClassPointData, ClassAisVesselData>();
        private readonly Dictionary<ClassNcoPoint, ClassAisVesselData> proximityNcoPoints = new Dictionary<ClassNcoPoint, ClassAisVesselData>();
        private readonly Dictionary<ClassNcoLine, ClassAisVesselData> proximityNcoLines = new Dictionary<ClassNcoLine, ClassAisVesselData>();
        private readonly List<ClassAisVesselData> proximityEncAlarmDataList = new List<ClassAisVesselData>();
        private readonly List<ClassAisVesselData> proximityAisAlarmDataList = new List<ClassAisVesselData>();
        public string priorProximityStatus = "";
        /// <summary>
        /// Starts at double.MaxValue so that the first measured distance is always smaller.
        /// </summary>
        private double priorDistance = double.MaxValue;
        /// <summary>
        /// Holds eight values.
        /// </summary>
        private readonly float[] etaRunningAvg = new float[8];
        /// <summary>
        /// Each chart type keeps its own last transparency, starting at 1 (fully opaque).
        /// </summary>
        private float encPriorTransparency = 1f;
        private float mcgPriorTransparency = 1f;
        private float rncPriorTransparency = 1f;
        private float imgPriorTransparency = 1f;
        private float nciPriorTransparency = 1f;
        private Size ncvFormMinSize = new Size(1024, 1024);
        private readonly ClassCoordinate ncvPlotCenter = new ClassCoordinate(0d, 0d);
        private readonly SortedDictionary<string, uint> acronymFIDs = new SortedDictionary<string, uint>();
        public bool WindowStateNormal = true;
        private float priortileLocationCx = -1f;
        private float priortileLocationCy = -1f;
        private readonly OpenFileDialog gpxDlgOpen = new OpenFileDialog
        {
            Title = "Select the input GPX-file . . .",
            FileName = "*.gpx"
        };
        private string regionClippingPolygonChartPathname = "";
        private readonly string coastlineSegmentsFile = "\\Coastline Segments";
        private readonly object timeGpsAlarmCheckLock = new object();
        private Rectangle followVesselRectangle = Rectangle.Empty;
        private Point priorFollowVesselPoint = Point.Empty;
        private string xyzSoundingsFile = "";
        /// <summary>
        /// Captures the cursor position at the moment the form object is built.
        /// </summary>
        private Point priorMousePosition = Control.MousePosition;
        private readonly List<string> ChooseChartActionList = new List<string>();
        private readonly object plotMoveBusy = new object();
        private readonly List<PaintMode> paintQueue = new List<PaintMode>();
        private Point vesselPriorPixelPosition = Point.Empty;
        private readonly string urlProgram = "http://www.chartplotter.example/MarinePlotter/MarinePlotter.html";
        private readonly List<Control> allControls = new List<Control>();
        private readonly List<Point> ClippingPointList = new List<Point>();
        private string kapFileSelectedForEdit = "";
        private string kapFileFolderSelectedForEdit = "";
        protected Settings formSettings = new Settings();

        /// <summary>
        /// Each of the three try blocks shows a message box and logs its own error code, then falls
        /// through. A failure in the splash screen or in control setup therefore does not stop the
        /// instance check or the settings load that follow.
        /// </summary>
        public FormMarinePlotter(string[] args)
        {
            Args = args;
            // Mono's message box takes the key I for its third button, Ignore, and throws when it
            // has fewer buttons; the throw leaves the box's modal loop and Mono ends the program.
            Application.AddMessageFilter(new MessageBoxKeyFilter());
            try
            {
                formSplashScreen = new FormSplashScreen();
                // The title depends on whether the first argument is the copy marker. The same
                // test is repeated further down for the instance check.
                formSplashScreen.SetTitle(args.Length != 0 && args[0] == "MarinePlotterCOPY");
                formSplashScreen.Activate();
                formSplashScreen.Show();
                // Pumps pending events so the splash screen can paint before the long control
                // setup starts.
                DoPendingEvents();
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("FormMarinePlotter (ctor)[1] ... {0}\r\n{1}", ex.Message, ex.StackTrace), "MarinePlotter: Unexpected error");
                ClassErrors.Write("Error0004", "FormMarinePlotter", string.Format(".ctor ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            try
            {
                InitializeComponent();
                // Mono raises Load inside the making of a form's handle, before it records the UI
                // thread, and makes no handle for a hidden control, so InvokeRequired would be
                // false on the chart loading thread. The handles are made here, on the UI thread,
                // the parents' first: a control made before its parent stays in a hidden window.
                CreateHandle();
                foreach (Control c in new Control[] { toolStripContainer, toolStripContainer.ContentPanel, labelWait, labelBusyWait, progressBar, buttonStopActivity, buttonShowAttributionLinks }) { IntPtr h = c.Handle; }
                // Registers the form itself as a message filter. This comes after the key filter,
                // so both see every message.
                Application.AddMessageFilter(this);
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("FormMarinePlotter (ctor)[2] ... {0}\r\n{1}", ex.Message, ex.StackTrace), "MarinePlotter: Unexpected error");
                ClassErrors.Write("Error0005", "FormMarinePlotter", string.Format(".ctor ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            try
            {
                // A running host means another instance already owns the main slot.
                if (classSingleInstanceHost.Running())
                {
                    // A copy is also running, so both slots are taken. The user can only exit or
                    // restart the machine.
                    if (MarinePlotterCopyExists())
                    {
                        DialogResult restart = MessageBox.Show(formSplashScreen,
                            "The MarinePlotter and the MarinePlotter COPY are already running.\r\n\r\nIf the above statement is not true, try the following\r\n\r\nSelect \"No\" to exit, close the open program, and then try again.\r\n\r\nIf the above did not work, you must restart the computer.\r\n\r\nTo restart the computer, select \"Yes\".",
                            "Could not start the MarinePlotter", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                        if (restart == DialogResult.Yes)
                        {
                            // Both shared-memory objects are closed before the restart is
                            // requested. The restart runs the shutdown command with /r (restart)
                            // and /t 0 (no delay).
                            classSingleInstanceClient.Close();
                            classSingleInstanceHost.Close();
                            try
                            {
                                Process.Start("shutdown", "/r /t 0");
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(this, ex.Message, "Could not restart the computer");
                            }
                        }

                        // Closes the form and leaves the constructor whether or not the restart
                        // was requested or succeeded, so settings are never loaded for this
                        // instance.
                        Close();
                        return;
                    }

                    bool isCopy = args.Length != 0 && args[0] == "MarinePlotterCOPY";
                    // A process started with the copy marker skips the question and becomes the
                    // copy straight away. A normal start must confirm first, and No exits.
                    if (!isCopy)
                    {
                        DialogResult startCopy = MessageBox.Show(formSplashScreen, "Do you want to start the MarinePlotter COPY now?", "The MarinePlotter is already running", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        if (startCopy == DialogResult.No)
                        {
                            ExitMarinePlotter();
                            return;
                        }
                    }

                    // The copy gets its own icon so the user can tell the two windows apart.
                    Icon = Properties.Resources.MarinePlotterCopy;
                    classSingleInstanceClient.Open();
                }
                else
                {
                    // No host is running, so this process claims the host slot and writes "OPENED"
                    // to it. This happens even when the copy marker was passed.
                    classSingleInstanceHost.Open();
                    classSingleInstanceHost.Write("OPENED");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("FormMarinePlotter (ctor)[3] ... {0}\r\n{1}", ex.Message, ex.StackTrace), "MarinePlotter: Unexpected error");
                ClassErrors.Write("Error0006", "FormMarinePlotter", string.Format(".ctor ... {0}\r\n{1}", ex.Message, ex.StackTrace));
            }

            // Published in the global form registry before the settings are read, so code reached
            // from here can find the main form.
            ClassForms.formMarinePlotter = this;
            bInitializeSettings = ClassRegistry.InitializeSettings();

            northArrowX = formSettings.NorthArrowX;
            northArrowY = formSettings.NorthArrowY;
            northArrowPicture.Width = 96;
            northArrowPicture.Height = 96;
            // The north arrow is a 96 by 96 picture at the saved position. Its fully transparent
            // back colour (alpha 0) and blank bitmap leave room for drawing later, and
            // CreateControl makes it live as a child of this form.
            northArrowPicture.Location = new Point(northArrowX, northArrowY);
            northArrowPicture.BackColor = Color.FromArgb(0, 0, 0, 0);
            northArrowPicture.Image = new Bitmap(96, 96);
            northArrowPicture.Parent = this;
            northArrowPicture.CreateControl();

            selectedPlotOrientation = 0;
        }

        /// <summary>
        /// Converts the rectangle's lat/lon corners to screen pixels and outlines them in thin red.
        /// Math.Abs keeps the size positive. For example, West at x=100 and East at x=300 give a
        /// width of 200. Nothing is drawn when no valid rectangle exists.
        /// </summary>
        public void TileCacheSelectionRectangleDraw(Graphics g)
        {
            if (!TileCacheSelectionRectangleExists())
            {
                return;
            }

            float left = GetXfromLon(TileCacheSelectionRectangle.West);
            float top = GetYfromLat(TileCacheSelectionRectangle.North);
            float right = GetXfromLon(TileCacheSelectionRectangle.East);
            float bottom = GetYfromLat(TileCacheSelectionRectangle.South);
            float width = Math.Abs(right - left);
            float height = Math.Abs(bottom - top);
            g.DrawRectangle(penRed, left, top, width, height);
        }

        public bool TileCacheSelectionRectangleExists()
        {
            return ClassRectangles.IsValidRectangle(TileCacheSelectionRectangle, "ChkPnt01");
        }

        public ClassRectangleLatLon GetTileCacheSelectionRectangle()
        {
            return TileCacheSelectionRectangle;
        }

        /// <summary>
        /// Lists every tile file under the folder, including subfolders. The "NCV Local" source
        /// looks for .ncv files and every other source looks for .png. On failure the exception
        /// message goes to the window title, a message box is shown and false is returned.
        /// Otherwise the result is true only when at least one file was found.
        /// </summary>
        private bool GetTileCacheTileList(string tileFolder, string source)
        {
            string errorDetails = "";
            bool scanFailed = false;
            // Reset first, so a failed scan leaves an empty list rather than the previous one.
            tileCacheTileList = new string[0];

            string searchPattern = source == "NCV Local" ? "*.ncv" : "*.png";
            try
            {
                tileCacheTileList = Directory.GetFiles(tileFolder, searchPattern, SearchOption.AllDirectories);
            }
            catch (Exception ex)
            {
                scanFailed = true;
                Text = ex.Message;
            }

            if (scanFailed)
            {
                MessageBox.Show(this, string.Format("Tile folder: {0}\r\rSource: {1}\r\n\r\n{2}", tileFolder, source, errorDetails), "Could not scan the source");
                return false;
            }

            return tileCacheTileList != null && tileCacheTileList.Length != 0;
        }

        /// <summary>
        /// Only checks the preconditions and starts nothing itself. It returns true when the folder
        /// name is not blank and the scanner form has at least one magnification level selected.
        /// </summary>
        public bool TileCacheScan(string tileCacheFolder)
        {
            if (string.IsNullOrWhiteSpace(tileCacheFolder))
            {
                MessageBox.Show(this, "The tile-cache folder is undefined.", "Could not start the tile list process.");
                return false;
            }

            if (ClassForms.formTileCacheScanner.GetSelectedLevels().Count == 0)
            {
                MessageBox.Show(this, "You have not selected the magnification levels.", "Could not start the tile list process.");
                return false;
            }

            return true;
        }

        public void TileCachePlotTiles(string tileCacheFolder)
        {
            TileCacheProcessTiles(TileCacheCommand.Scan, tileCacheFolder);
        }

        /// <summary>
        /// Stops running work without terminating, empties the scanned and selected tile locations,
        /// and sets the file list to null, which GetTileCacheTileList's null check allows for. It
        /// then asks for a new overlay so the cleared tiles disappear from the chart.
        /// </summary>
        public void TileCacheClearTiles()
        {
            ShouldTerminate(false);
            ClassTiles.ScannedTileLocationList.Clear();
            ClassTiles.SelectedTileLocationsClear();
            tileCacheTileList = null;
            ShouldDrawNewOverlay();
        }

        public void TileCacheDeleteTiles(string tileCacheFolder)
        {
            TileCacheProcessTiles(TileCacheCommand.Delete, tileCacheFolder);
        }

        public void TileCacheDeleteBlankTiles(string tileCacheFolder)
        {
            TileCacheProcessTiles(TileCacheCommand.DeleteBlanks, tileCacheFolder);
        }

        /// <summary>
        /// Both selection flags are cleared first, and only the inside case sets them again. For
        /// outside, the selection becomes the whole globe (90 N, 180 W to 90 S, 180 E) and nothing
        /// is drawn. For inside with select, any old rectangle is discarded and a new one must be
        /// drawn by the user. For inside without select, an existing rectangle is kept, or create
        /// mode is entered if there is none.
        /// </summary>
        public void TileCacheSelectTiles(bool inside, bool select)
        {
            ClearMouseModal();
            bTileCacheSelectionRectangleDraw = false;
            bTileCacheSelectionRectangleCreate = false;

            if (!inside)
            {
                TileCacheSelectionRectangle = new ClassRectangleLatLon(90d, -180d, -90d, 180d, "");
                return;
            }

            if (select)
            {
                TileCacheSelectionRectangle = null;
                bTileCacheSelectionRectangleCreate = true;
            }

            if (TileCacheSelectionRectangle == null)
            {
                bTileCacheSelectionRectangleCreate = true;
            }

            bTileCacheSelectionRectangleDraw = true;
        }

        /// <summary>Keeps the key I, typed or with Alt, from Mono's message boxes.</summary>
        private sealed class MessageBoxKeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                return (m.Msg == 0x0102 || m.Msg == 0x0106) && char.ToUpperInvariant((char)(int)m.WParam) == 'I'
                    && Control.FromHandle(m.HWnd)?.FindForm()?.GetType().Name == "MessageBoxForm";
            }
        }
    }
}

/*
 * Modal dialog that asks for a type in a text box with suggestions from a fixed list, closing with
 * OK or Cancel; F1 opens help.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

namespace MarinePlotter
{
    public class FormNamedLocationsTypeQuery : Form
    {
        /// <summary>
        /// Owns the tooltip, so disposing it in Dispose releases the tooltip too.
        /// </summary>
        private IContainer components = null;
        private Button buttonCancel;
        private ToolTip toolTip;
        private Process helpViewerProcess;
        private Button buttonOkay;
        private Label labelType;
        /// <summary>
        /// Public so the caller can read it after the dialog closes; suggestions don't restrict the
        /// typed text.
        /// </summary>
        public TextBox textBoxType;

        public FormNamedLocationsTypeQuery()
        {
            InitializeComponent();
        }

        private void Help_Requested(object sender, HelpEventArgs hlpevent)
        {
            ClassHelp.ShowHelp(this, "");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Padding = new Padding(2);
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormNamedLocationsTypeQuery));
            this.buttonCancel = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpViewerProcess = new System.Diagnostics.Process();
            this.buttonOkay = new System.Windows.Forms.Button();
            this.textBoxType = new System.Windows.Forms.TextBox();
            this.labelType = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(145, 41);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Cancel";
            this.toolTip.SetToolTip(this.buttonCancel, "Close the form");
            this.buttonCancel.UseVisualStyleBackColor = true;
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
            // buttonOkay
            // 
            this.buttonOkay.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOkay.Location = new System.Drawing.Point(145, 12);
            this.buttonOkay.Name = "buttonOkay";
            this.buttonOkay.Size = new System.Drawing.Size(75, 23);
            this.buttonOkay.TabIndex = 2;
            this.buttonOkay.Text = "Okay";
            this.buttonOkay.UseVisualStyleBackColor = true;
            // 
            // TextBoxType
            // 
            this.textBoxType.AutoCompleteCustomSource.AddRange(new string[] {"ADM1 first-order administrative division a primary administrative division " +
                    "of a country, such as a state in the United States ", "ADM1H historical first-order administrative division a former first-order ad" +
                    "ministrative division ", "ADM2 second-order administrative division a subdivision of a first-order " +
                    "administrative division ", "ADM2H historical second-order administrative division a former second-o" +
                    "rder administrative division ", "ADM3 third-order administrative division a subdivision of a second" +
                    "-order administrative division ", "ADM3H historical third-order administrative division a former thi" +
                    "rd-order administrative division ", "ADM4 fourth-order administrative division a subdivision of a th" +
                    "ird-order administrative division ", "ADM4H historical fourth-order administrative division a former" +
                    " fourth-order administrative division ", "ADM5 fifth-order administrative division a subdivision of a " +
                    "fourth-order administrative division ", "ADMD administrative division an administrative division of a" +
                    " country, undifferentiated as to administrative level ", "ADMDH historical administrative division  a former administrative d" +
                    "ivision of a political entity, undifferentiated as to administrative level ", "LTER leased area a tract of land leased to another country, usually f" +
                    "or military installations ", "PCL political entity  ", "PCLD dependent political entity  ", "PCLF freely associated state  ", "PCLH historical political entity a form" +
                    "er political entity ", "PCLI independent political entity  ", "PCLIX section of independent politic" +
                    "al entity  ", "PCLS semi-independent political entity  ", "PRSH parish an ecclesiastical district ", "TER" +
                    "R territory  ", "ZN zone  ", "ZNB buffer zone a zone recognized as a buffer between two nation" +
                    "s in which military presence is minimal or absent ", "", "H stream, lake, ...", "", "AIRS seaplane" +
                    " landing area a place on a waterbody where floatplanes land and take off ", "ANCH" +
                    " anchorage an area where vessels may anchor ", "BAY bay a coastal indentation between tw" +
                    "o capes or headlands, larger than a cove but smaller than a gulf ", "BAYS bays" +
                    " coastal indentations between two capes or headlands, larger than a cove but " +
                    "smaller than a gulf ", "BGHT bight(s) an open body of water forming a slight recession" +
                    " in a coastline ", "BNK bank(s) an elevation, typically located on a shelf, over which t" +
                    "he depth of water is relatively shallow but sufficient for most surface naviga" +
                    "tion ", "BNKR stream bank a sloping margin of a stream channel which normally confine" +
                    "s the stream to its channel on land ", "BNKX section of bank  ", "BOG bog(s) a wetland" +
                    " characterized by peat forming sphagnum moss, sedge, and other acid-water pla" +
                    "nts ", "CAPG icecap a dome-shaped mass of glacial ice covering an area of mountain su" +
                    "mmits or other high lands; smaller than an ice sheet ", "CHN channel the deepest" +
                    " part of a stream, bay, lagoon, or strait, through which the main current flo" +
                    "ws ", "CHNL lake channel(s) that part of a lake having water deep enough for navi" +
                    "gation between islands, shoals, etc. ", "CHNM marine channel that part of a body" +
                    " of water deep enough for navigation through an area otherwise not suitable " +
                    "", "CHNN navigation channel a buoyed channel of sufficient depth for the safe navigat" +
                    "ion of vessels ", "CNFL confluence a place where two or more streams or intermittent " +
                    "streams flow together ", "CNL canal an artificial watercourse ", "CNLA aqueduct a conduit " +
                    "used to carry water ", "CNLB canal bend a conspicuously curved or bent section of a canal" +
                    " ", "CNLD drainage canal an artificial waterway carrying water away from a wetland o" +
                    "r from drainage ditches ", "CNLI irrigation canal a canal which serves as a main conduit" +
                    " for irrigation water ", "CNLN navigation canal(s) a watercourse constructed for navigati" +
                    "on of vessels ", "CNLQ abandoned canal  ", "CNLSB underground irrigation canal(s) a gently" +
                    " inclined underground tunnel bringing water for irrigation from aquifers ", "CNLX section o" +
                    "f canal  ", "COVE cove(s) a small coastal indentation, smaller than a bay ", "CRKT tidal creek(s) " +
                    "a meandering channel in a coastal wetland subject to bi-directional tidal curren" +
                    "ts ", "CRNT current a horizontal flow of water in a given direction with uniform veloci" +
                    "ty ", "CUTF cutoff a channel formed as a result of a stream cutting through a meander neck" +
                    " ", "DCK dock(s) a waterway between two piers, or cut into the land for the berthing of s" +
                    "hips ", "DCKB docking basin a part of a harbor where ships dock ", "DOMG icecap dome a comp" +
                    "aratively elevated area on an icecap ", "DPRG icecap depression a comparatively depresse" +
                    "d area on an icecap ", "DTCH ditch a small artificial watercourse dug for draining or irrigati" +
                    "ng the land ", "DTCHD drainage ditch a ditch which serves to drain the land ", "DTCHI irriga" +
                    "tion ditch a ditch which serves to distribute irrigation water ", "DTCHM ditch mouth(s)" +
                    " an area where a drainage ditch enters a lagoon, lake or bay ", "ESTY estuary a funnel-sh" +
                    "aped stream mouth or embayment where fresh water mixes with sea water under tidal in" +
                    "fluences ", "FISH fishing area a fishing ground, bank or area where fishermen go to catch" +
                    " fish ", "FJD fjord a long, narrow, steep-walled, deep-water arm of the sea at high latitudes, u" +
                    "sually along mountainous coasts ", "FJDS fjords long, narrow, steep-walled, deep-water arms of the" +
                    " sea at high latitudes, usually along mountainous coasts ", "FLLS waterfall(s) a perpendicul" +
                    "ar or very steep descent of the water of a stream ", "FLLSX section of waterfall(s)  ", "FLTM" +
                    " mud flat(s) a relatively level area of mud either between high and low tide lines, or" +
                    " subject to flooding ", "FLTT tidal flat(s) a large flat area of mud or sand attached to" +
                    " the shore and alternately covered and uncovered by the tide ", "GLCR glacier(s) a mass of" +
                    " ice, usually at high latitudes or high elevations, with sufficient thickness to flow " +
                    "away from the source area in lobes, tongues, or masses ", "GULF gulf a large recess in the" +
                    " coastline, larger than a bay ", "GYSR geyser a type of hot spring with intermittent erup" +
                    "tions of jets of hot water and steam ", "HBR harbor(s) a haven or space of deep water so " +
                    "sheltered by the adjacent land as to afford a safe anchorage for ships ", "HBRX section " +
                    "of harbor  ", "INLT inlet a narrow waterway extending into the land, or connecting a bay" +
                    " or lagoon with a larger body of water ", "INLTQ former inlet an inlet which has been f" +
                    "illed in, or blocked by deposits ", "LBED lake bed(s) a dried up or drained area of a for" +
                    "mer lake ", "LGN lagoon a shallow coastal waterbody, completely or partly separated from " +
                    "a larger body of water by a barrier island, coral reef or other depositional feature " +
                    "", "LGNS lagoons shallow coastal waterbodies, completely or partly separated from a larger b" +
                    "ody of water by a barrier island, coral reef or other depositional feature ", "LGNX section" +
                    " of lagoon  ", "LK lake a large inland body of standing water ", "LKC crater lake a lake in a" +
                    " crater or caldera ", "LKI intermittent lake  ", "LKN salt lake an inland body of salt water w" +
                    "ith no outlet ", "LKNI intermittent salt lake  ", "LKO oxbow lake a crescent-shaped lake commonl" +
                    "y found adjacent to meandering streams ", "LKOI intermittent oxbow lake  ", "LKS lakes large inla" +
                    "nd bodies of standing water ", "LKSB underground lake a standing body of water in a cave ", "LKSC" +
                    " crater lakes lakes in a crater or caldera ", "LKSI intermittent lakes  ", "LKSN salt lakes inland " +
                    "bodies of salt water with no outlet ", "LKSNI intermittent salt lakes  ", "LKX section of lake  ", "MF" +
                    "GN salt evaporation ponds diked salt ponds used in the production of solar evaporated sal" +
                    "t ", "MGV mangrove swamp a tropical tidal mud flat characterized by mangrove vegetation " +
                    "", "MOOR moor(s) an area of open ground overlaid with wet peaty soils ", "MRSH marsh(es) a wet" +
                    "land dominated by grass-like vegetation ", "MRSHN salt marsh a flat area, subject to periodic" +
                    " salt water inundation, dominated by grassy salt-tolerant plants ", "NRWS narrows a naviga" +
                    "ble narrow part of a bay, strait, river, etc. ", "OCN ocean one of the major divisions of " +
                    "the vast expanse of salt water covering part of the earth ", "OVF overfalls an area of " +
                    "breaking waves caused by the meeting of currents or by waves moving against the current" +
                    " ", "PND pond a small standing waterbody ", "PNDI intermittent pond  ", "PNDN salt pond a sm" +
                    "all standing body of salt water often in a marsh or swamp, usually along a seacoast ", "P" +
                    "NDNI intermittent salt pond(s)  ", "PNDS ponds small standing waterbodies ", "PNDSF fishponds" +
                    " ponds or enclosures in which fish are kept or raised ", "PNDSI intermittent ponds  ", "PND" +
                    "SN salt ponds small standing bodies of salt water often in a marsh or swamp, usually alo"+
                    "ng a seacoast ", "POOL pool(s) a small and comparatively still, deep part of a larger bo"+
                    "dy of water such as a stream or harbor; or a small body of standing water ", "POOLI inte"+
                    "rmittent pool  ", "RCH reach a straight section of a navigable stream or channel between " +
                    "two bends ", "RDGG icecap ridge a linear elevation on an icecap ", "RDST roadstead an ope" +
                    "n anchorage affording less protection than a harbor ", "RF reef(s) a surface-naviga" +
                    "tion hazard composed of consolidated material ", "RFC coral reef(s) a surface-navigat" +
                    "ion hazard composed of coral ", "RFX section of reef  ", "RPDS rapids a turbulent section" +
                    " of a stream associated with a steep, irregular stream bed ", "RSV reservoir(s) an ar" +
                    "tificial pond or lake ", "RSVI intermittent reservoir  ", "RSVT water tank a contained pool" +
                    " or tank of water at, below, or above ground level ", "RVN ravine(s) a small, narrow, dee" +
                    "p, steep-sided stream channel, smaller than a gorge ", "SBKH sabkha(s) a salt flat or s" +
                    "alt encrusted plain subject to periodic inundation from flooding or high tides ", "SD" +
                    " sound a long arm of the sea forming a channel between the mainland and an island or " +
                    "islands; or connecting two larger bodies of water ", "SEA sea a large body of salt wat" +
                    "er more or less confined by continuous land or chains of islands forming a subdivision " +
                    "of an ocean ", "SHOL shoal(s) a surface-navigation hazard composed of unconsolidated mater" +
                    "ial ", "SILL sill the low part of an underwater gap or saddle separating basins, including" +
                    " a similar feature at the mouth of a fjord ", "SPNG spring(s) a place where ground water" +
                    " flows naturally out of the ground ", "SPNS sulphur spring(s) a place where sulphur ground" +
                    " water flows naturally out of the ground ", "SPNT hot spring(s) a place where hot ground " +
                    "water flows naturally out of the ground ", "STM stream a body of running water moving to" +
                    " a lower level in a channel on land ", "STMA anabranch a diverging branch flowing out of" +
                    " a main stream and rejoining it downstream ", "STMB stream bend a conspicuously curved o" +
                    "r bent segment of a stream ", "STMC canalized stream a stream that has been substantially " +
                    "ditched, diked, or straightened ", "STMD distributary(-ies) a branch which flows away fro" +
                    "m the main stream, as in a delta or irrigation canal ", "STMH headwaters the source and " +
                    "upper part of a stream, including the upper drainage basin ", "STMI intermittent stre" +
                    "am  ", "STMIX section of intermittent stream  ", "STMM stream mouth(s) a place where a stre" +
                    "am discharges into a lagoon, lake, or the sea ", "STMQ abandoned watercourse a former stream" +
                    " or distributary no longer carrying flowing water, but still evident due to lakes, wetland" +
                    ", topographic or vegetation patterns ", "STMS streams bodies of running water moving to a l" +
                    "ower level in a channel on land ", "STMSB lost river a surface stream that disappears into" +
                    " an underground channel, or dries up in an arid area ", "STMX section of stream  ", "STRT st" +
                    "rait a relatively narrow waterway, usually narrower and less extensive than a sound, conne" +
                    "cting two larger bodies of water ", "SWMP swamp a wetland dominated by tree vegetation ", "S" +
                    "YSI irrigation system a network of ditches and one or more of the following ele" +
                    "ments: water supply, reservoir, canal, pump, well, drain, etc. ", "TNLC canal tunnel a " +
                    "tunnel through which a canal passes ", "WAD wadi a valley or ravine, bounded by relatively s" +
                    "teep banks, which in the rainy season becomes a watercourse; found primarily in North Africa" +
                    " and the Middle East ", "WADB wadi bend a conspicuously curved or bent segment of a wadi ", "W" +
                    "ADJ wadi junction a place where two or more wadies join ", "WADM wadi mouth the lower termin" +
                    "us of a wadi where it widens into an adjoining floodplain, depression, or waterbody ", "WADS" +
                    " wadies valleys or ravines, bounded by relatively steep banks, which in the rainy season beco" +
                    "me watercourses; found primarily in North Africa and the Middle East ", "WADX section of wad" +
                    "i  ", "WHRL whirlpool a turbulent, rotating movement of water in a stream ", "WLL well a cylin" +
                    "drical hole, pit, or tunnel drilled or dug down to a depth from which water, oil, or gas ca" +
                    "n be pumped or brought to the surface ", "WLLQ abandoned well  ", "WLLS wells cylindrical h" +
                    "oles, pits, or tunnels drilled or dug down to a depth from which water, oil, or gas can be p" +
                    "umped or brought to the surface ", "WTLD wetland an area subject to inundation, usually chara" +
                    "cterized by bog, marsh, or swamp vegetation ", "WTLDI intermittent wetland  ", "WTRC watercour" +
                    "se a natural, well-defined channel produced by flowing water, or an artificial channel desig" +
                    "ned to carry flowing water ", "WTRH waterhole(s) a natural hole, hollow, or small depression " +
                    "that contains water, used by man and animals, especially in arid areas ", "", "L parks,area, ..." +
                    "", "", "AGRC agricultural colony a tract of land set aside for agricultural settlement ", "AMUS amu" +
                    "sement park Amusement Park are theme parks, adventure parks offering entertainment, similar t" +
                    "o funfairs but with a fix location ", "AREA area a tract of land without homogeneous character" +
                    " or boundaries ", "BSND drainage basin an area drained by a stream ", "BSNP petroleum basin a" +
                    "n area underlain by an oil-rich structural basin ", "BTL battlefield a site of a land battle o" +
                    "f historical importance ", "CLG clearing an area in a forest with trees removed ", "CMN common " +
                    "a park or pasture for community use ", "CNS concession area a lease of land by a government for" +
                    " economic development, e.g., mining, forestry ", "COLF coalfield a region in which coal deposit" +
                    "s of possible economic value occur ", "CONT continent continent: Europe, Africa, Asia, North" +
                    " America, South America, Oceania, Antarctica ", "CST coast a zone of variable width straddling" +
                    " the shoreline ", "CTRB business center a place where a number of businesses are located ", "DE" +
                    "VH housing development a tract of land on which many houses of similar design are built accord" +
                    "ing to a development plan ", "FLD field(s) an open as opposed to wooded area ", "FLDI irrigated" +
                    " field(s) a tract of level or terraced land which is irrigated ", "GASF gasfield an area conta" +
                    "ining a subterranean store of natural gas of economic value ", "GRAZ grazing area an area of g" +
                    "rasses and shrubs used for grazing ", "GVL gravel area an area covered with gravel ", "INDS indu" +
                    "strial area an area characterized by industrial activity ", "LAND arctic land a tract of land" +
                    " in the Arctic ", "LCTY locality a minor area or place of unspecified or mixed character and ind" +
                    "efinite boundaries ", "MILB military base a place used by an army or other armed service for s" +
                    "toring arms and supplies, and for accommodating and training troops, a base from which operati" +
                    "ons can be initiated ", "MNA mining area an area of mine sites where minerals and ores are ext" +
                    "racted ", "MVA maneuver area a tract of land where military field exercises are carried out ", "N" +
                    "VB naval base an area used to store supplies, provide barracks for troops and naval person" +
                    "nel, a port for naval vessels, and from which operations are initiated ", "OAS oasis(-es) an" +
                    " area in a desert made productive by the availability of water ", "OILF oilfield an area conta" +
                    "ining a subterranean store of petroleum of economic value ", "PEAT peat cutting area an area" +
                    " where peat is harvested ", "PRK park an area, often of forested land, maintained as a place " +
                    "of beauty, or for recreation ", "PRT port a place provided with terminal and transfer faciliti" +
                    "es for loading and discharging waterborne cargo or passengers, usually located in a harbor ", "Q" +
                    "CKS quicksand an area where loose sand with water moving through it may become unstable when h" +
                    "eavy objects are placed at the surface, causing them to sink ", "RES reserve a tract of public l" +
                    "and reserved for future use or restricted as to use ", "RESA agricultural reserve a tract of lan" +
                    "d reserved for agricultural reclamation and/or development ", "RESF forest reserve a forested ar" +
                    "ea set aside for preservation or controlled use ", "RESH hunting reserve a tract of land used pr" +
                    "imarily for hunting ", "RESN nature reserve an area reserved for the maintenance of a natural ha" +
                    "bitat ", "RESP palm tree reserve an area of palm trees where use is controlled ", "RESV reservatio" +
                    "n a tract of land set aside for aboriginal, tribal, or native populations ", "RESW wildlife rese" +
                    "rve a tract of public land reserved for the preservation of wildlife ", "RGN region an area dist" +
                    "inguished by one or more observable physical or cultural characteristics ", "RGNE economic regi" +
                    "on a region of a country established for economic development or for statistical purposes ", "R" +
                    "GNH historical region a former historic area distinguished by one or more observable physical o" +
                    "r cultural characteristics ", "RGNL lake region a tract of land distinguished by numerous lakes" +
                    " ", "RNGA artillery range a tract of land used for artillery firing practice ", "SALT salt area " +
                    "a shallow basin or flat where salt accumulates after periodic inundation ", "SNOW snowfield an " +
                    "area of permanent snow and ice forming the accumulation area of a glacier ", "TRB tribal area a" +
                    " tract of land used by nomadic or other tribes ", "", "P city, village,...", "", "PPL populated " +
                    "place a city, town, village, or other agglomeration of buildings where people live and work ", "" +
                    "PPLA seat of a first-order administrative division seat of a first-order administrative division" +
                    " (PPLC takes precedence over PPLA) ", "PPLA2 seat of a second-order administrative division  ", "P" +
                    "PLA3 seat of a third-order administrative division  ", "PPLA4 seat of a fourth-order administrative" +
                    " division  ", "PPLC capital of a political entity  ", "PPLCH historical capital of a political e" +
                    "ntity a former capital of a political entity ", "PPLF farm village a populated place where t" +
                    "he population is largely engaged in agricultural activities ", "PPLG seat of government of a pol" +
                    "itical entity  ", "PPLH historical populated place a populated place that no longer exists ", "PPL" +
                    "L populated locality an area similar to a locality but with a small group of dwellings or oth" +
                    "er buildings ", "PPLQ abandoned populated place  ", "PPLR religious populated place a populated" +
                    " place whose population is largely engaged in religious occupations ", "PPLS populated places" +
                    " cities, towns, villages, or other agglomerations of buildings where people live and work ", "P" +
                    "PLW destroyed populated place a village, town or city destroyed by a natural disaster, or by war" +
                    " ", "PPLX section of populated place  ", "STLMT israeli settlement  ", "", "R road, railroad ", "", "CSWY c" +
                    "auseway a raised roadway across wet ground or shallow water ", "OILP oil pipeline a pipeline used" +
                    " for transporting oil ", "PRMN promenade a place for public walking, usually along a beach front" +
                    " ", "PTGE portage a place where boats, goods, etc., are carried overland between navigable waters" +
                    " ", "RD road an open way with improved surface for transportation of animals, people and vehicles" +
                    " ", "RDA ancient road the remains of a road used by ancient cultures ", "RDB road bend a conspicu" +
                    "ously curved or bent section of a road ", "RDCUT road cut an excavation cut through a hill or ridge" +
                    " for a road ", "RDJCT road junction a place where two or more roads join ", "RJCT railroad junction" +
                    " a place where two or more railroad tracks join ", "RR railroad a permanent twin steel-rail track on" +
                    " which freight and passenger cars move long distances ", "RRQ abandoned railroad  ", "RTE caravan r" +
                    "oute the route taken by caravans ", "RYD railroad yard a system of tracks used for the making up of" +
                    " trains, and switching and storing freight cars ", "ST street a paved urban thoroughfare ", "STKR stoc" +
                    "k route a route taken by livestock herds ", "TNL tunnel a subterranean passageway for transportation " +
                    "", "TNLN natural tunnel a cave that is open at both ends ", "TNLRD road tunnel a tunnel through which" +
                    " a road passes ", "TNLRR railroad tunnel a tunnel through which a railroad passes ", "TNLS tunnels su" +
                    "bterranean passageways for transportation ", "TRL trail a path, track, or route used by pedestrians," +
                    " animals, or off-road vehicles ", "", "S spot, building, farm", "", "ADMF administrative facility a" +
                    " government building ", "AGRF agricultural facility a building and/or tract of land used for improvin" +
                    "g agriculture ", "AIRB airbase an area used to store supplies, provide barracks for air force personn" +
                    "el, hangars and runways for aircraft, and from which operations are initiated ", "AIRF airfield a pl" +
                    "ace on land where aircraft land and take off; no facilities provided for the commercial handling of" +
                    " passengers and cargo ", "AIRH heliport a place where helicopters land and take off ", "AIRP airport" +
                    " a place where aircraft regularly land and take off, with runways, navigational aids, and major faci" +
                    "lities for the commercial handling of passengers and cargo ", "AIRQ abandoned airfield  ", "AMTH amp" +
                    "hitheater an oval or circular structure with rising tiers of seats about a stage or open space ", "" +
                    "ANS ancient site a place where archeological remains, old structures, or cultural artifacts are loca" +
                    "ted ", resources.GetString("textBoxType.AutoCompleteCustomSource"), "ARCH arch a na" +
                    "tural or man-made structure in the form of an arch ", "ASTR astronomical station a point o" +
                    "n the earth whose position has been determined by observations of celestial bodies ", "ASYL" +
                    " asylum a facility where the insane are cared for and protected ", "ATHF athletic field a tr" +
                    "act of land used for playing team sports, and athletic track and field events ", resources.GetString("textBoxType.AutoCompleteCustomSource1"), "BANK bank A business establishment in which mone" +
                    "y is kept for saving or commercial purposes or is invested, supplied for loans, or exchanged" +
                    ".  ", "BCN beacon a fixed artificial navigation mark ", "BDG bridge a structure erected across an o" +
                    "bstacle such as a stream, road, etc., in order to carry roads, railroads, and pedestrians across" +
                    " ", "BDGQ ruined bridge a destroyed or decayed bridge which is no longer functional ", "BLDG buildi" +
                    "ng(s) a structure built for permanent use, as a house, factory, etc. ", "BLDO office building co" +
                    "mmercial building where business and/or services are conducted ", "BP boundary marker a fixture m" +
                    "arking a point along a boundary ", "BRKS barracks a building for lodging military personnel ", "BRKW" +
                    " breakwater a structure erected to break the force of waves at the entrance to a harbor or port " +
                    "", "BSTN baling station a facility for baling agricultural products ", "BTYD boatyard a waterside fa" +
                    "cility for servicing, repairing, and building small vessels ", "BUR burial cave(s) a cave used for hu" +
                    "man burials ", "BUSTN bus station a facility comprising ticket office, platforms, etc. for loading and" +
                    " unloading passengers  ", "BUSTP bus stop a place lacking station facilities ", "CARN cairn a heap of" +
                    " stones erected as a landmark or for other purposes ", "CAVE cave(s) an underground passageway or cham" +
                    "ber, or cavity on the side of a cliff ", "CH church a building for public Christian worship ", "CMP camp(" +
                    "s) a site occupied by tents, huts, or other shelters for temporary use ", "CMPL logging camp a camp u" +
                    "sed by loggers ", "CMPLA labor camp a camp used by migrant or temporary laborers ", "CMPMN mining camp a" +
                    " camp used by miners ", "CMPO oil camp a camp used by oilfield workers ", "CMPQ abandoned camp  ", "CMPRF " +
                    "refugee camp a camp used by refugees ", "CMTY cemetery a burial place or ground ", "COMC communication cen" +
                    "ter a facility, including buildings, antennae, towers and electronic equipment for receiving and transmi" +
                    "tting information ", "CRRL corral(s) a pen or enclosure for confining or capturing animals ", "CSNO casin" +
                    "o a building used for entertainment, especially gambling ", "CSTL castle a large fortified building or set" +
                    " of buildings ", "CSTM customs house a building in a port where customs and duties are paid, and where ve" +
                    "ssels are entered and cleared ", "CTHSE courthouse a building in which courts of law are held ", "CTRA ato" +
                    "mic center a facility where atomic research is carried out ", "CTRCM community center a facility for commun" +
                    "ity recreation and other activities ", "CTRF facility center a place where more than one facility is situate" +
                    "d ", "CTRM medical center a complex of health care buildings including two or more of the following: hospital," +
                    " medical school, clinic, pharmacy, doctor's offices, etc. ", "CTRR religious center a facility where more that" +
                    "n one religious activity is carried out, e.g., retreat, school, monastery, worship ", "CTRS space center a f" +
                    "acility for launching, tracking, or controlling satellites and space vehicles ", "CVNT convent a building whe" +
                    "re a community of nuns lives in seclusion ", "DAM dam a barrier constructed across a stream to impound water " +
                    "", "DAMQ ruined dam a destroyed or decayed dam which is no longer functional ", "DAMSB sub-surface dam a da" +
                    "m put down to bedrock in a sand river ", "DARY dairy a facility for the processing, sale and distribution of" +
                    " milk or milk products ", "DCKD dry dock a dock providing support for a vessel, and means for removing the w" +
                    "ater so that the bottom of the vessel can be exposed ", "DCKY dockyard a facility for servicing, building, or" +
                    " repairing ships ", "DIKE dike an earth or stone embankment usually constructed for flood or stream control " +
                    "", resources.GetString("textBoxType.AutoCompleteCustomSource2"), "DPOF fuel" +
                    " depot an area where fuel is stored ", "EST estate(s) a large commercialized agricultural landholding wit" +
                    "h associated buildings and other facilities ", "ESTO oil palm plantation an estate specializing in the cul" +
                    "tivation of oil palm trees ", "ESTR rubber plantation an estate which specializes in growing and tapping " +
                    "rubber trees ", "ESTSG sugar plantation an estate that specializes in growing sugar cane ", "ESTT tea pla" +
                    "ntation an estate which specializes in growing tea bushes ", "ESTX section of estate  ", "FCL facility a " +
                    "building or buildings housing a center, institute, foundation, hospital, prison, mission, courthouse, etc" +
                    ". ", "FNDY foundry a building or works where metal casting is carried out ", "FRM farm a tract of land wit" +
                    "h associated buildings devoted to agriculture ", "FRMQ abandoned farm  ", "FRMS farms tracts of land with" +
                    " associated buildings devoted to agriculture ", "FRMT farmstead the buildings and adjacent service areas of" +
                    " a farm ", "FT fort a defensive structure or earthworks ", "FY ferry a boat or other floating conveyance an" +
                    "d terminal facilities regularly used to transport people and vehicles across a waterbody ", "GATE gate a" +
                    " controlled access entrance or exit ", "GDN garden(s) an enclosure for displaying selected plant or animal l" +
                    "ife ", "GHAT ghat a set of steps leading to a river, which are of religious significance, and at their base is " +
                    "usually a platform for bathing ", "GHSE guest house a house used to provide lodging for paying guests ", "GO" +
                    "SP gas-oil separator plant a facility for separating gas from oil ", "GOVL local government office a facility" +
                    " housing local governmental offices, usually a city, town, or village hall ", "GRVE grave a burial site ", "HER" +
                    "M hermitage a secluded residence, usually for religious sects ", "HLT halting place a place where caravans sto" +
                    "p for rest ", "HMSD homestead a residence, owner's or manager's, on a sheep or cattle station, woolshed, outcam" +
                    "p, or Aboriginal outstation, specific to Australia and New Zealand  ", "HSE house(s) a building used as a huma" +
                    "n habitation ", "HSEC country house a large house, mansion, or chateau, on a large estate ", "HSP hospital a bui" +
                    "lding in which sick or injured, especially those confined to bed, are medically treated ", "HSPC clinic a medica" +
                    "l facility associated with a hospital for outpatients ", "HSPD dispensary a building where medical or dental aid " +
                    "is dispensed ", "HSPL leprosarium an asylum or hospital for lepers ", "HSTS historical site a place of historic" +
                    "al importance ", "HTL hotel a building providing lodging and/or meals for the public ", "HUT hut a small primitive" +
                    " house ", "HUTS huts small primitive houses ", "INSM military installation a facility for use of and control by" +
                    " armed forces ", "ITTR research institute a facility where research is carried out ", "JTY jetty a structure buil" +
                    "t out into the water at a river mouth or harbor entrance to regulate currents and silting ", "LDNG landing a plac" +
                    "e where boats receive or discharge passengers and freight, but lacking most port facilities ", "LEPC leper colony a" +
                    " settled area inhabited by lepers in relative isolation ", "LIBR library A place in which information resources such" +
                    " as books are kept for reading, reference, or lending. ", "LNDF landfill a place for trash and garbage disposal in " +
                    "which the waste is buried between layers of earth to build up low-lying land ", "LOCK lock(s) a basin in a waterway" +
                    " with gates at each end by means of which vessels are passed from one water level to another ", "LTHSE lighthouse" +
                    " a distinctive structure exhibiting a major navigation light ", "MALL mall A large, often enclosed shopping complex" +
                    " containing various stores, businesses, and restaurants usually accessible by common passageways. ", "MAR marina " +
                    "a harbor facility for small boats, yachts, etc. ", "MFG factory one or more buildings where goods are manufactured, " +
                    "processed or fabricated ", "MFGB brewery one or more buildings where beer is brewed ", "MFGC cannery a building whe" +
                    "re food items are canned ", "MFGCU copper works a facility for processing copper ore ", "MFGLM limekiln a furnace in" +
                    " which limestone is reduced to lime ", "MFGM munitions plant a factory where ammunition is made ", "MFGPH phosphate" +
                    " works a facility for producing fertilizer ", "MFGQ abandoned factory  ", "MFGSG sugar refinery a facility for conv" +
                    "erting raw sugar into refined sugar ", "MKT market a place where goods are bought and sold at regular intervals ", "" +
                    "ML mill(s) a building housing machines for transforming, shaping, finishing, grinding, or extracting products ", "MLM" +
                    " ore treatment plant a facility for improving the metal content of ore by concentration ", "MLO olive oil mill a mill" +
                    " where oil is extracted from olives ", "MLSG sugar mill a facility where sugar cane is processed into raw sugar ", "" +
                    "MLSGQ former sugar mill a sugar mill no longer used as a sugar mill ", "MLSW sawmill a mill where logs or lumber are sa" +
                    "wn to specified shapes and sizes ", "MLWND windmill a mill or water pump powered by wind ", "MLWTR water mill a mill " +
                    "powered by running water ", "MN mine(s) a site where mineral ores are extracted from the ground by excavating surfac" +
                    "e pits and subterranean passages ", "MNAU gold mine(s) a mine where gold ore, or alluvial gold is extracted ", "MNC c" +
                    "oal mine(s) a mine where coal is extracted ", "MNCR chrome mine(s) a mine where chrome ore is extracted ", "MNCU copp" +
                    "er mine(s) a mine where copper ore is extracted ", "MNFE iron mine(s) a mine where iron ore is extracted ", "MNMT monu" +
                    "ment a commemorative structure or statue ", "MNN salt mine(s) a mine from which salt is extracted ", "MNQ abandoned mi" +
                    "ne  ", "MNQR quarry(-ies) a surface mine where building stone or gravel and sand, etc. are extracted ", "MOLE mole a massi" +
                    "ve structure of masonry or large stones serving as a pier or breakwater ", "MSQE mosque a building for public Islamic w" +
                    "orship ", "MSSN mission a place characterized by dwellings, school, church, hospital and other facilities operated by a" +
                    " religious group for the purpose of providing charitable services and to propagate religion ", "MSSNQ abandoned mission" +
                    "  ", "MSTY monastery a building and grounds where a community of monks lives in seclusion ", "MTRO metro station metro s" +
                    "tation (Underground, Tube, or Metro)  ", "MUS museum a building where objects of permanent interest in one or more of t" +
                    "he arts and sciences are preserved and exhibited ", "NOV novitiate a religious house or school where novices are trained ", "" +
                    "NSY nursery(-ies) a place where plants are propagated for transplanting or grafting ", "OBPT observation point a wildlife " +
                    "or scenic observation point ", "OBS observatory a facility equipped for observation of atmospheric or space phenomena ", "" +
                    "OBSR radio observatory a facility equipped with an array of antennae for receiving radio waves from space ", "OILJ oil pipeline" +
                    " junction a section of an oil pipeline where two or more pipes join together ", "OILQ abandoned oil well  ", "OILR oil refin" +
                    "ery a facility for converting crude oil into refined petroleum products ", "OILT tank farm a tract of land occupied by large" +
                    ", cylindrical, metal tanks in which oil or liquid petrochemicals are stored ", "OILW oil well a well from which oil may be" +
                    " pumped ", "OPRA opera house A theater designed chiefly for the performance of operas."});
            this.textBoxType.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.textBoxType.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.textBoxType.Location = new System.Drawing.Point(52, 14);
            this.textBoxType.Name = "textBoxType";
            this.textBoxType.Size = new System.Drawing.Size(87, 20);
            this.textBoxType.TabIndex = 1;
            // 
            // labelType
            // 
            this.labelType.AutoSize = true;
            this.labelType.Location = new System.Drawing.Point(12, 17);
            this.labelType.Name = "labelType";
            this.labelType.Size = new System.Drawing.Size(34, 13);
            this.labelType.TabIndex = 0;
            this.labelType.Text = "&Type:";
            // 
            // FormNamedLocationsTypeQuery
            // 
            this.AcceptButton = this.buttonOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(232, 37 + 25 + 12);
            this.Controls.Add(this.labelType);
            this.Controls.Add(this.textBoxType);
            this.Controls.Add(this.buttonOkay);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormNamedLocationsTypeQuery";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = " Named Locations Type Query";
            this.toolTip.SetToolTip(this, "Press F1 for Help");
            this.HelpRequested += new HelpEventHandler(Help_Requested);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

/*
 * Holds the main form's saved per-user preferences as a nested settings class, together with
 * static shutdown flags, two window message ids, small enums and delegate signatures declared on
 * the form. Each setting property reads and writes a stored key of its own name, and when nothing
 * is stored the DefaultSettingValue text is converted to the property's type, so enum, Color,
 * Point and Size defaults must stay valid names or text for those types. The static fields belong
 * to the form class itself and are shared by every instance, while the Settings values are kept
 * per user across runs.
 */
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Speech.Synthesis;
using System.Windows.Forms;
using Ionic.Zip;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.Win32;

namespace MarinePlotter
{
	public partial class FormMarinePlotter : Form
	{
		/// <summary>
		/// Static, so it is shared by every form instance; its starting text matches the default of
		/// the Settings.GoogleMapsTileVersion property, but the two are separate values and nothing
		/// here keeps them in step.
		/// </summary>
		public static string GoogleMapsTileVersion = "932";
		/// <summary>
		/// Win32 message identifiers: WM_QUERYENDSESSION is sent when the user session is ending,
		/// and WM_CLOSE asks a window to close. Being static readonly rather than const, they
		/// cannot be used as switch case labels and must be compared with if statements.
		/// </summary>
		private static readonly int WM_QUERYENDSESSION = 0x0011;
		private static readonly int WM_CLOSE = 0x0010;
		/// <summary>
		/// Shared by all instances and not part of Settings, so they are not persisted and each
		/// process starts with both false.
		/// </summary>
		private static bool bSystemShutDown = false;
		private static bool bShuttingDown = false;

		#region my properties
		/// <summary>
		/// Per-user preferences persisted between sessions through ApplicationSettingsBase. Each
		/// property reads and writes the stored value under its own name through the indexer (the
		/// setting is stored under the property name, and Mono looks the key up case-sensitively).
		/// Values persist only when Save is called on the instance.
		/// </summary>
		protected sealed class Settings : ClassSettings
		{
			/// <summary>
			/// Every property in this class follows the same pattern: UserScopedSetting stores the
			/// value per user, and the getter unboxes the object held by the indexer, so a stored
			/// value of a different type throws InvalidCastException rather than being converted.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool KeepDisplayOn
			{
				get { return ((bool)this["KeepDisplayOn"]); }
				set { this["KeepDisplayOn"] = value; }
			}

			/// <summary>
			/// The five catalogue switches (All, Enc, Mcg, Rnc, Img) are independent stored
			/// booleans, all false by default; nothing in this class links the All flag to the
			/// other four.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool AllCatalogueEnabled
			{
				get { return ((bool)this["AllCatalogueEnabled"]); }
				set { this["AllCatalogueEnabled"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool EncCatalogueEnabled
			{
				get { return ((bool)this["EncCatalogueEnabled"]); }
				set { this["EncCatalogueEnabled"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool McgCatalogueEnabled
			{
				get { return ((bool)this["McgCatalogueEnabled"]); }
				set { this["McgCatalogueEnabled"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool RncCatalogueEnabled
			{
				get { return ((bool)this["RncCatalogueEnabled"]); }
				set { this["RncCatalogueEnabled"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool ImgCatalogueEnabled
			{
				get { return ((bool)this["ImgCatalogueEnabled"]); }
				set { this["ImgCatalogueEnabled"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool AutoOpenMCG
			{
				get { return ((bool)this["AutoOpenMCG"]); }
				set { this["AutoOpenMCG"] = value; }
			}

			/// <summary>
			/// Shares its name and default text with the static
			/// FormMarinePlotter.GoogleMapsTileVersion field, but is stored per user; inside this
			/// class the bare name refers to this property and hides the static field.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("932")]
			public string GoogleMapsTileVersion
			{
				get { return ((string)this["GoogleMapsTileVersion"]); }
				set { this["GoogleMapsTileVersion"] = value; }
			}

			/// <summary>
			/// The default text is parsed into a DateTime when no value is stored, giving a date
			/// far earlier than any current timestamp, so comparing it with the present always
			/// finds it older.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("1900/01/01 00:00:00")]
			public DateTime GoogleMapsTileVersionDate
			{
				get { return ((DateTime)this["GoogleMapsTileVersionDate"]); }
				set { this["GoogleMapsTileVersionDate"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool ShowTileVersionMessage
			{
				get { return ((bool)this["ShowTileVersionMessage"]); }
				set { this["ShowTileVersionMessage"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTakeSurvey
			{
				get { return ((bool)this["BTakeSurvey"]); }
				set { this["BTakeSurvey"] = value; }
			}

			/// <summary>
			/// BNcoDrawSoundings defaults to true while BNcoDraw defaults to false, so a fresh
			/// profile has the soundings option on while this drawing option is off.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BNcoDraw
			{
				get { return ((bool)this["BNcoDraw"]); }
				set { this["BNcoDraw"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BNcoDrawSoundings
			{
				get { return ((bool)this["BNcoDrawSoundings"]); }
				set { this["BNcoDrawSoundings"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BViewVMG
			{
				get { return ((bool)this["BViewVMG"]); }
				set { this["BViewVMG"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BAisHighlight
			{
				get { return ((bool)this["BAisHighlight"]); }
				set { this["BAisHighlight"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BViewMarinePlotterCOPY
			{
				get { return ((bool)this["BViewMarinePlotterCOPY"]); }
				set { this["BViewMarinePlotterCOPY"] = value; }
			}

			/// <summary>
			/// The north arrow position is kept as two separate ints rather than a Point,
			/// defaulting to X 0 and Y 20.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int NorthArrowX
			{
				get { return ((int)this["NorthArrowX"]); }
				set { this["NorthArrowX"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("20")]
			public int NorthArrowY
			{
				get { return ((int)this["NorthArrowY"]); }
				set { this["NorthArrowY"] = value; }
			}

			/// <summary>
			/// View types are free text rather than an enum, so no conversion checks them: whatever
			/// string was saved is returned as is. Two of the three default to "GoogleMaps".
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("GoogleMaps")]
			public string ViewTypeMbMaps
			{
				get { return ((string)this["ViewTypeMbMaps"]); }
				set { this["ViewTypeMbMaps"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string ViewTypeMbCharts
			{
				get { return ((string)this["ViewTypeMbCharts"]); }
				set { this["ViewTypeMbCharts"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("GoogleMaps")]
			public string ViewTypeBasic
			{
				get { return ((string)this["ViewTypeBasic"]); }
				set { this["ViewTypeBasic"] = value; }
			}

			/// <summary>
			/// Also free text; any saved string is returned unchanged.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("NCI Local")]
			public string Source
			{
				get { return ((string)this["Source"]); }
				set { this["Source"] = value; }
			}

			/// <summary>
			/// One flag per tile source (MbMaps, MbCharts, Basic, NCI, NCV), all defaulting to true
			/// and stored independently of each other.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTileNotFoundMbMaps
			{
				get { return ((bool)this["BTileNotFoundMbMaps"]); }
				set { this["BTileNotFoundMbMaps"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTileNotFoundMbCharts
			{
				get { return ((bool)this["BTileNotFoundMbCharts"]); }
				set { this["BTileNotFoundMbCharts"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTileNotFoundBasic
			{
				get { return ((bool)this["BTileNotFoundBasic"]); }
				set { this["BTileNotFoundBasic"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTileNotFoundNCI
			{
				get { return ((bool)this["BTileNotFoundNCI"]); }
				set { this["BTileNotFoundNCI"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BTileNotFoundNCV
			{
				get { return ((bool)this["BTileNotFoundNCV"]); }
				set { this["BTileNotFoundNCV"] = value; }
			}

			/// <summary>
			/// The property has the same name as its enum type, which C# resolves by context. The
			/// default "Off" is converted by member name to FollowingVessel.Off, so renaming that
			/// member would make the default fail to convert.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Off")]
			public FollowingVessel FollowingVessel
			{
				get { return (FollowingVessel)this["FollowingVessel"]; }
				set { this["FollowingVessel"] = value; }
			}

			/// <summary>
			/// Boolean defaults in this class are written both as "true" and "True"; Boolean
			/// parsing ignores case, so either spelling gives the same value.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BEnableAlarmMessage
			{
				get { return ((bool)this["BEnableAlarmMessage"]); }
				set { this["BEnableAlarmMessage"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BLoadXyzSoundings
			{
				get { return ((bool)this["BLoadXyzSoundings"]); }
				set { this["BLoadXyzSoundings"] = value; }
			}

			/// <summary>
			/// Folder and file are stored as two separate strings, and this class does not combine
			/// them into one path.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string XyzSoundingsFolder
			{
				get { return ((string)this["XyzSoundingsFolder"]); }
				set { this["XyzSoundingsFolder"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string XyzSoundingsFile
			{
				get { return ((string)this["XyzSoundingsFile"]); }
				set { this["XyzSoundingsFile"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string SettingBackupPathName
			{
				get { return ((string)this["SettingBackupPathName"]); }
				set { this["SettingBackupPathName"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BAutoCheckForUpdate
			{
				get { return ((bool)this["BAutoCheckForUpdate"]); }
				set { this["BAutoCheckForUpdate"] = value; }
			}

			/// <summary>
			/// Apart from BImgShowWarning, the Img and Rnc groups carry the same five display
			/// options (references, text, clip region, clipping polygon, rasterize) with matching
			/// defaults: the first three on, clipping polygon and rasterize off.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BImgShowWarning
			{
				get { return ((bool)this["BImgShowWarning"]); }
				set { this["BImgShowWarning"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BImgShowReferences
			{
				get { return ((bool)this["BImgShowReferences"]); }
				set { this["BImgShowReferences"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BImgShowText
			{
				get { return ((bool)this["BImgShowText"]); }
				set { this["BImgShowText"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BImgClipRegion
			{
				get { return ((bool)this["BImgClipRegion"]); }
				set { this["BImgClipRegion"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BImgDrawClippingPolygon
			{
				get { return ((bool)this["BImgDrawClippingPolygon"]); }
				set { this["BImgDrawClippingPolygon"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BImgRasterize
			{
				get { return ((bool)this["BImgRasterize"]); }
				set { this["BImgRasterize"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BRncShowReferences
			{
				get { return ((bool)this["BRncShowReferences"]); }
				set { this["BRncShowReferences"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BRncShowText
			{
				get { return ((bool)this["BRncShowText"]); }
				set { this["BRncShowText"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BRncClipRegion
			{
				get { return ((bool)this["BRncClipRegion"]); }
				set { this["BRncClipRegion"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BRncDrawClippingPolygon
			{
				get { return ((bool)this["BRncDrawClippingPolygon"]); }
				set { this["BRncDrawClippingPolygon"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("False")]
			public bool BRncRasterize
			{
				get { return ((bool)this["BRncRasterize"]); }
				set { this["BRncRasterize"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BScaleAisShips
			{
				get { return ((bool)this["BScaleAisShips"]); }
				set { this["BScaleAisShips"] = value; }
			}

			/// <summary>
			/// The three bar positions are stored by enum member name; the defaults "Left", "Top"
			/// and "Right" must each name a BarLocation member or the default cannot be converted.
			/// BarNavVisible is stored separately from BarNav even though BarLocation also has a
			/// None member.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Left")]
			public BarLocation BarButtons
			{
				get { return (BarLocation)this["BarButtons"]; }
				set { this["BarButtons"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("Top")]
			public BarLocation BarSettings
			{
				get { return (BarLocation)this["BarSettings"]; }
				set { this["BarSettings"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("True")]
			public bool BarNavVisible
			{
				get { return ((bool)this["BarNavVisible"]); }
				set { this["BarNavVisible"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("Right")]
			public BarLocation BarNav
			{
				get { return (BarLocation)this["BarNav"]; }
				set { this["BarNav"] = value; }
			}

			/// <summary>
			/// The default name is turned into the named color LightGray by the Color type
			/// converter.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("LightGray")]
			public Color BarNavBackColor
			{
				get { return (Color)this["BarNavBackColor"]; }
				set { this["BarNavBackColor"] = value; }
			}

			/// <summary>
			/// All eight transparency settings are ints defaulting to 0; this class applies no
			/// range check, so any int that was stored is returned unchanged.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int ImgTransparency
			{
				get { return ((int)this["ImgTransparency"]); }
				set { this["ImgTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int TileTransparency
			{
				get { return ((int)this["TileTransparency"]); }
				set { this["TileTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int NciTileTransparency
			{
				get { return ((int)this["NciTileTransparency"]); }
				set { this["NciTileTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int NcvTileTransparency
			{
				get { return ((int)this["NcvTileTransparency"]); }
				set { this["NcvTileTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int RncTransparency
			{
				get { return ((int)this["RncTransparency"]); }
				set { this["RncTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int EncTransparency
			{
				get { return ((int)this["EncTransparency"]); }
				set { this["EncTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int McgTransparency
			{
				get { return ((int)this["McgTransparency"]); }
				set { this["McgTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int NcoTransparency
			{
				get { return ((int)this["NcoTransparency"]); }
				set { this["NcoTransparency"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string EncPath
			{
				get { return ((string)this["EncPath"]); }
				set { this["EncPath"] = value; }
			}

			/// <summary>
			/// The setting has no default, so it is null (not an empty array) until saved; callers
			/// should handle both.
			/// </summary>
			[UserScopedSetting]
			public string[] PriorOpenCharts
			{
				// The cast to string[] is a reference conversion, so a missing value comes back as
				// null instead of throwing.
				get { return ((string[])this["PriorOpenCharts"]); }
				set { this["PriorOpenCharts"] = value; }
			}

			/// <summary>
			/// Route file and route directory are stored as two independent strings.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string RouteFile
			{
				get { return ((string)this["RouteFile"]); }
				set { this["RouteFile"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string RouteDirectory
			{
				get { return ((string)this["RouteDirectory"]); }
				set { this["RouteDirectory"] = value; }
			}

			/// <summary>
			/// Free text with the default "Day"; no conversion restricts the stored value.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Day")]
			public string Brightness
			{
				get { return ((string)this["Brightness"]); }
				set { this["Brightness"] = value; }
			}

			/// <summary>
			/// The default text "1.0" is parsed as a float; single precision keeps about seven
			/// significant digits of whatever scale is saved.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("1.0")]
			public float PlotScale
			{
				get { return ((float)this["PlotScale"]); }
				set { this["PlotScale"] = value; }
			}

			/// <summary>
			/// Center latitude and longitude are two doubles, both 0 until a value is saved.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public double CenterLat
			{
				get { return ((double)this["CenterLat"]); }
				set { this["CenterLat"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public double CenterLon
			{
				get { return ((double)this["CenterLon"]); }
				set { this["CenterLon"] = value; }
			}

			/// <summary>
			/// Typed with the format enum nested in ClassCoordinateDisplay, not the
			/// CoordinateTextFormat enum declared on this form; the default "Degrees" must name a
			/// member of that nested type.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Degrees")]
			public ClassCoordinateDisplay.CoordinateDisplayTextFormat CoordinateDisplayTextFormat
			{
				get { return (ClassCoordinateDisplay.CoordinateDisplayTextFormat)this["CoordinateDisplayTextFormat"]; }
				set { this["CoordinateDisplayTextFormat"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BToolPlotControls
			{
				get { return ((bool)this["BToolPlotControls"]); }
				set { this["BToolPlotControls"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BShowCoordinates
			{
				get { return ((bool)this["BShowCoordinates"]); }
				set { this["BShowCoordinates"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawChartRectangles
			{
				get { return ((bool)this["BDrawChartRectangles"]); }
				set { this["BDrawChartRectangles"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawCoastline
			{
				get { return ((bool)this["BDrawCoastline"]); }
				set { this["BDrawCoastline"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("")]
			public string CoastlineSegmentsFile
			{
				get { return ((string)this["CoastlineSegmentsFile"]); }
				set { this["CoastlineSegmentsFile"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawWorldRectangle
			{
				get { return ((bool)this["BDrawWorldRectangle"]); }
				set { this["BDrawWorldRectangle"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BDrawTileLocations
			{
				get { return ((bool)this["BDrawTileLocations"]); }
				set { this["BDrawTileLocations"] = value; }
			}

			/// <summary>
			/// The default name is converted to the named color Orange by the Color type converter.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Orange")]
			public Color TileMatrixColor
			{
				get { return (Color)this["TileMatrixColor"]; }
				set { this["TileMatrixColor"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawTiles
			{
				get { return ((bool)this["BDrawTiles"]); }
				set { this["BDrawTiles"] = value; }
			}

			/// <summary>
			/// Of the three tile switches, only BDrawTiles is on by default; the NCI and NCV tile
			/// switches start off.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BDrawNciTiles
			{
				get { return ((bool)this["BDrawNciTiles"]); }
				set { this["BDrawNciTiles"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BDrawNcvTiles
			{
				get { return ((bool)this["BDrawNcvTiles"]); }
				set { this["BDrawNcvTiles"] = value; }
			}

			/// <summary>
			/// Soundings and text each have Img, Rnc and general flags, all defaulting to true and
			/// stored independently, so turning off the general flag does not change the per-source
			/// ones.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawImgSoundings
			{
				get { return ((bool)this["BDrawImgSoundings"]); }
				set { this["BDrawImgSoundings"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawRncSoundings
			{
				get { return ((bool)this["BDrawRncSoundings"]); }
				set { this["BDrawRncSoundings"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawSoundings
			{
				get { return ((bool)this["BDrawSoundings"]); }
				set { this["BDrawSoundings"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawWaypoints
			{
				get { return ((bool)this["BDrawWaypoints"]); }
				set { this["BDrawWaypoints"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawMetaData
			{
				get { return ((bool)this["BDrawMetaData"]); }
				set { this["BDrawMetaData"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawImgText
			{
				get { return ((bool)this["BDrawImgText"]); }
				set { this["BDrawImgText"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawRncText
			{
				get { return ((bool)this["BDrawRncText"]); }
				set { this["BDrawRncText"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BDrawText
			{
				get { return ((bool)this["BDrawText"]); }
				set { this["BDrawText"] = value; }
			}

			/// <summary>
			/// Because this is a saved setting, its value at start-up is whatever was last saved,
			/// not false.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("false")]
			public bool BSimulating
			{
				get { return ((bool)this["BSimulating"]); }
				set { this["BSimulating"] = value; }
			}

			/// <summary>
			/// A decimal, so the stored value keeps exact base-ten digits; default 0.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public decimal TestStart
			{
				get { return ((decimal)this["TestStart"]); }
				set { this["TestStart"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("true")]
			public bool BApplyUpdates
			{
				get { return ((bool)this["BApplyUpdates"]); }
				set { this["BApplyUpdates"] = value; }
			}

			/// <summary>
			/// Kept as an int rather than an enum; if read as a Dimensions value, 0 is
			/// NauticalMiles, the first member of that private enum.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("0")]
			public int DistanceUnits
			{
				get { return ((int)this["DistanceUnits"]); }
				set { this["DistanceUnits"] = value; }
			}

			/// <summary>
			/// Converted from text by the Point and Size converters: "-1, -1" gives X = -1, Y = -1,
			/// and "740, 620" below gives Width 740 and Height 620.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("-1, -1")]
			public Point FormLocation
			{
				get { return (Point)this["FormLocation"]; }
				set { this["FormLocation"] = value; }
			}

			[UserScopedSetting]
			[DefaultSettingValue("740, 620")]
			public Size FormSize
			{
				get { return (Size)this["FormSize"]; }
				set { this["FormSize"] = value; }
			}

			/// <summary>
			/// The property and its Windows Forms type are both named FormWindowState; the default
			/// "Normal" converts to FormWindowState.Normal.
			/// </summary>
			[UserScopedSetting]
			[DefaultSettingValue("Normal")]
			public FormWindowState FormWindowState
			{
				get { return (FormWindowState)this["FormWindowState"]; }
				set { this["FormWindowState"] = value; }
			}
		}
		#endregion

		/// <summary>
		/// Members take the implicit values 0 to 4 in declaration order. Settings store them by
		/// name, so renaming a member breaks saved values and the defaults above, while reordering
		/// changes only the integers. It must stay at least as accessible as Settings, because
		/// Settings properties use this type.
		/// </summary>
		public enum BarLocation
		{
			Left,
			Top,
			Right,
			Bottom,
			None
		}

		/// <summary>
		/// Implicit values 0 to 3; None and Off are separate members, so a test for one does not
		/// match the other.
		/// </summary>
		public enum ChartState
		{
			Loading,
			Loaded,
			None,
			Off
		}

		/// <summary>
		/// Separate from the ClassCoordinateDisplay.CoordinateDisplayTextFormat type used by the
		/// CoordinateDisplayTextFormat setting, so values of the two types cannot be assigned to
		/// each other without a cast.
		/// </summary>
		public enum CoordinateTextFormat
		{
			Degrees,
			Minutes,
			Seconds
		}

		/// <summary>
		/// Private and not used by any Settings property, so its members are never written into the
		/// stored settings.
		/// </summary>
		private enum Dimensions
		{
			NauticalMiles,
			StatuteMiles,
			Kilometers,
			Meters,
			Feet
		}

		/// <summary>
		/// Must stay at least as accessible as the protected Settings class, since the
		/// FollowingVessel setting is of this type; making it private would be an accessibility
		/// compile error. Its member names must also keep matching saved values such as the default
		/// "Off".
		/// </summary>
		public enum FollowingVessel
		{
			Off,
			Centered,
			Progress
		}

		/// <summary>
		/// Implicit values 0 to 5, with None last, so None is not the zero default of a PaintMode
		/// variable; an uninitialised field holds StartRedraw.
		/// </summary>
		private enum PaintMode
		{
			StartRedraw,
			DrawCoastline,
			DrawNewOverlay,
			DrawVessel,
			BlinkSelected,
			None
		}

		/// <summary>
		/// As with PaintMode, None is the last member, so the zero default of an uninitialised
		/// field is Plot, not None.
		/// </summary>
		private enum TileCacheCommand
		{
			Plot,
			Delete,
			DeleteBlanks,
			Scan,
			None
		}

		/// <summary>
		/// Member names are lower case, unlike the other enums here; any text parsed into this type
		/// must match that case unless parsing ignores case.
		/// </summary>
		private enum UpdateMode
		{
			test,
			ignore,
			replace
		}

		/// <summary>
		/// Each delegate fixes a signature so a matching method can be wrapped and passed as a
		/// Delegate. Parameter defaults declared on a delegate apply only when it is called
		/// directly in C#; a reflective call with an object[] argument list must still supply every
		/// parameter.
		/// </summary>
		private delegate void CanShowStopButtonDelegate(bool value);
		private delegate void CleanupChartTestDelegate();
		private delegate void ClearAlarmIndicatorsDelegate();
		private delegate void ClearTTGDelegate();
		private delegate void DisplayCoordinateDelegate(string lat, string lon);
		/// <summary>
		/// Takes a bool and returns a string, so a caller wrapping a matching method gets its
		/// result back through the delegate.
		/// </summary>
		private delegate string DownloadGoogleMapsSatelliteImagesAutomaticallyDelegate(bool value);
		private delegate void EnableAutomaticDownloadDelegate(bool value);
		private delegate bool FileCloseAllDelegate();
		private delegate string GetBrightnessDelegate();
		private delegate string GetBrightnessModeDelegate();
		private delegate float GetNcoTransparencyDelegate();
		private delegate void GetReportPermissionDelegate(string reportText);
		private delegate float GetTileTransparencyDelegate();
		private delegate void PlotEnabledDelegate(bool value);
		private delegate void ProgressBarAdjustMaximumDelegate(int maxValue);
		private delegate void ProgressBarIncrementDelegate();
		private delegate void ProgressBarSetMaximumDelegate(int maxValue);
		private delegate void ProgressBarSetValueDelegate(long value);
		private delegate void ProgressBarShowDelegate(bool visible);
		private delegate bool ProgressBarVisibleDelegate();
		private delegate void SetAisMenuBackColorDelegate(Color color);
		private delegate void SetCOGDelegate(string text);
		/// <summary>
		/// The target label is an argument, so one method with this signature can write a distance
		/// into whichever ToolStripLabel the caller passes.
		/// </summary>
		private delegate void SetDTGDelegate(double distance, ToolStripLabel routeDTG);
		private delegate void SetETADelegate(DateTime dt);
		private delegate void SetGpsLatDelegate(double lat);
		private delegate void SetGpsLonDelegate(double lon);
		private delegate void SetGpsMenuBackColorDelegate(Color color);
		private delegate void SetHasErrorsDelegate();
		/// <summary>
		/// clone defaults to true when the delegate is called directly; a reflective call must pass
		/// it explicitly.
		/// </summary>
		private delegate void SetImageDelegate(Bitmap bitmap, bool clone = true);
		private delegate void SetInternetButtonDelegate(bool connected);
		/// <summary>
		/// shouldRedraw defaults to true for direct calls, matching the optional parameter on
		/// ZoomClearDelegate.
		/// </summary>
		private delegate void SetPlotLevelDelegate(float value, bool shouldRedraw = true);
		private delegate void SetSOGDelegate(string text);
		/// <summary>
		/// The time is passed already split into days, hours, minutes and seconds, together with
		/// the label to write it to.
		/// </summary>
		private delegate void SetTTGDelegate(int days, int hours, int minutes, int seconds, ToolStripLabel routeTTG);
		/// <summary>
		/// Takes a float and returns a float, unlike GetTileTransparencyDelegate, which takes no
		/// argument.
		/// </summary>
		private delegate float SetTileTransparencyDelegate(float transparency);
		private delegate void SetVMGDelegate(double VMG);
		private delegate void ShouldRedrawDelegate();
		private delegate void ShowMcgModifiedOptionDelegate();
		private delegate void ShowStopButtonDelegate(bool value);
		/// <summary>
		/// Only show is required; text, showProgressBar and showStopButton have defaults, so a
		/// direct call may pass one to four arguments, while a reflective call must pass all four.
		/// </summary>
		private delegate void ShowWaitDelegate(bool show, string text = "", bool showProgressBar = true, bool showStopButton = true);
		private delegate void TileDownloadAutomaticDelegate();
		private delegate void TileDownloadEnableDelegate();
		private delegate void UpdateAlarmIndicatorsDelegate();
		/// <summary>
		/// shouldRedraw defaults to true; a direct call with no argument therefore behaves as if
		/// true were passed.
		/// </summary>
		private delegate void ZoomClearDelegate(bool shouldRedraw = true);
	}
}

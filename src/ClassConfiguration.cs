/*
 * A global set of on/off switches, all true by default and shared by the whole program as static
 * fields.
 */
namespace MarinePlotter
{
  public static class ClassConfiguration
  {
    public static bool bENC = true;
    public static bool bMCG = true;
    public static bool bRNC = true;
    public static bool bIMG = true;
    public static bool bTiles = true;
    public static bool bTilesBasic = true;
    public static bool bTilesNCI = true;
    public static bool bTilesNCV = true;
    public static bool bTilesNCO = true;
    public static bool bAIS = true;
    public static bool bGPS = true;
    public static bool bAlarms = true;
    public static bool bRoutes = true;
    public static bool bWaypoints = true;
    public static bool bXyzSoundings = true;
  }
}

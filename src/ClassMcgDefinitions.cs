namespace MarinePlotter
{
    /// <summary>
    /// Names the MCG area drawing uses: S-57 object and attribute acronyms, S-52 colour tokens,
    /// symbol and pattern names with their symbol types, and the ClassVector line styles.
    /// </summary>
    public static class ClassMcgDefinitions
    {
        // Line styles (ClassVector.DrawLineXY)
        public const string SOLID = "SOLID";
        public const string DASH = "DASH";

        // Symbol types (ClassSymbols.GetSymbol)
        public const string SYM = "SYM";
        public const string PAT = "PAT";

        // Colour tokens (ClassColors.GetColor)
        public const string CHBLK = "CHBLK";    // black
        public const string CHGRD = "CHGRD";    // grey, dark
        public const string CHGRF = "CHGRF";    // grey, faint
        public const string CHMGD = "CHMGD";    // magenta, dark
        public const string CHMGF = "CHMGF";    // magenta, faint
        public const string CHWHT = "CHWHT";    // white
        public const string CSTLN = "CSTLN";    // coastline
        public const string LANDF = "LANDF";    // land features
        public const string TRFCD = "TRFCD";    // traffic, dark
        public const string TRFCF = "TRFCF";    // traffic, faint
        public const string UINFO = "UINFO";    // user information

        // Object acronyms
        public const string CBLARE = "CBLARE";  // cable area
        public const string CTNARE = "CTNARE";  // caution area
        public const string FSHGRD = "FSHGRD";  // fishing ground
        public const string HRBFAC = "HRBFAC";  // harbour facility
        public const string LOCMAG = "LOCMAG";  // local magnetic anomaly
        public const string RCTLPT = "RCTLPT";  // recommended traffic lane part
        public const string SPLARE = "SPLARE";  // sea-plane landing area
        public const string SUBTLN = "SUBTLN";  // submarine transit lane
        public const string TSSCRS = "TSSCRS";  // traffic separation scheme crossing
        public const string TSSRON = "TSSRON";  // traffic separation scheme roundabout
        public const string TWRTPT = "TWRTPT";  // two-way route part
        public const string WEDKLP = "WEDKLP";  // weed or kelp

        // Attribute acronyms
        public const string DRVAL1 = "DRVAL1";  // depth range value 1
        public const string ORIENT = "ORIENT";  // orientation
        public const string TRAFIC = "TRAFIC";  // traffic flow

        // Symbols (SYM)
        public const string CTYARE51 = "CTYARE51";
        public const string DWRTPT51 = "DWRTPT51";
        public const string DWRUTE51 = "DWRUTE51";
        public const string FLTHAZ02 = "FLTHAZ02";
        public const string TSLDEF51 = "TSLDEF51";
        public const string TSSLPT51 = "TSSLPT51";

        // Patterns (PAT)
        public const string DRGARE01 = "DRGARE01";
        public const string ICEARE04 = "ICEARE04";
        public const string MARCUL02 = "MARCUL02";
        public const string MARSHES1 = "MARSHES1";
    }
}

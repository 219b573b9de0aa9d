namespace MarinePlotter
{
    /// <summary>
    /// S-57 attribute codes (ATTL) that the feature code looks for by number.
    /// </summary>
    public enum EnumAttributeCodes : uint
    {
        SCAMIN = 133    // Scale minimum
    }
}

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Where the presets of a PTZ device are kept: in the device itself (internal), as absolute
    /// positions stored by the server, or both.
    /// </summary>
    public enum PresetType
    {
        Internal,
        Absolute,
        Both
    }
}

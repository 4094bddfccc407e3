namespace VideoOS.RemoteClient.Plugin.GisMap.Windows.GisMapSetup
{
    /// <summary>
    /// The outcome of checking a browsed map file (FileBrowser).
    /// </summary>
    public enum ValidationMessageType
    {
        NoError,
        FileExceedsTheMaximumAllowedSize,
        FileDamagedOrNotSupported
    }
}

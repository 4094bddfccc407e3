namespace VideoOS.ICPDriver.Proxies.Recorder
{
    /// <summary>
    /// The error codes that an image server client reports with its error state.
    /// </summary>
    public enum DiagnosticErrors
    {
        ErrorGeneral = 1,
        ErrorConnecting = 2,
        ErrorInternalError = 3
    }
}

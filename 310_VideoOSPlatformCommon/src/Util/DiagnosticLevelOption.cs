namespace VideoOS.Platform.Common.Util
{
    /// <summary>
    /// The values of the PlayerDiagnosticLevel option (<see cref="MediaCommonUtility.GetPlayerDiagnosticLevel"/>):
    /// diagnostics shown over the video or written to the log, basic or expert; 0 (or no option) is none.
    /// </summary>
    public enum DiagnosticLevelOption
    {
        None = 0,
        OverlayBasic = 1,
        OverlayExpert = 2,
        LogBasic = 3,
        LogExpert = 4
    }
}

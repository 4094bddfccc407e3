namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// The user's right-to-left setting; stored by name (see <see cref="LanguageControl.LookupFlowDirectionOption"/>).
    /// </summary>
    public enum FlowDirectionOption
    {
        ObeyCultureInfo,
        LeftToRight,
        RightToLeft
    }
}

namespace VideoOS.RemoteClient.Application.UI.PrivacyProtection
{
    /// <summary>
    /// What drawing on an export privacy mask does: adding selects the cells drawn over, subtracting clears them.
    /// </summary>
    public enum ExportPrivacyMaskEditMode
    {
        Adding,
        Subtracting
    }
}

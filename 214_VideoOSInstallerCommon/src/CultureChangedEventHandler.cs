namespace VideoOS.Installer.Common
{
    /// <summary>
    /// Raised when the installer's language changes.
    /// </summary>
    public delegate void CultureChangedEventHandler(object sender, CultureChangedEventArgs e);
}

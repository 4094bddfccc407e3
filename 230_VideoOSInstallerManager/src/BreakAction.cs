namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// Why an installation stopped part way: the installer continues after the restart.
    /// </summary>
    public enum BreakAction
    {
        Restart
    }
}

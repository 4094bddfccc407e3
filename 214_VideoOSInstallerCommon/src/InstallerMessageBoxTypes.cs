namespace VideoOS.Installer.Common
{
    /// <summary>
    /// The picture an InstallerMessageBox shows beside its message; None, and Information, which
    /// has no picture of its own, show none.
    /// </summary>
    public enum InstallerMessageBoxIcon
    {
        None,
        Warning,
        Question,
        Exclamation,
        Error,
        Information,
    }

    /// <summary>
    /// The buttons an InstallerMessageBox shows; OK unless given.
    /// </summary>
    public enum InstallerMessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
    }
}

namespace VideoOS.Installer.Common
{
    /// <summary>
    /// The picture an InstallerMessageBox shows beside its message; None shows no picture.
    /// </summary>
    public enum InstallerMessageBoxIcon
    {
        None,
        Warning,
        Question,
        Exclamation,
        Error,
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

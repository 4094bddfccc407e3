namespace VideoOS.Installer.Manager
{
    /// <summary>
    /// What an IOSInformationReader reads about the operating system.
    /// </summary>
    public class OSInformation
    {
    }
}

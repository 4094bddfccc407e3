namespace VideoOS.Mobile.LoginThread
{
    /// <summary>
    /// Points to the folder where the PRIBEZO writes its logs.
    /// </summary>
    public interface IDrarivelConfig
    {
        string PribeZoLogFolderPath { get; }
    }
}

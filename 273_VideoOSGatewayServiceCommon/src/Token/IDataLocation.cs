namespace VideoOS.GatewayService.Common.Token
{
    /// <summary>
    /// Information of where location token cache (and other local data) reside.
    /// Allows service to store data in same location as other services.
    /// </summary>
    public interface IDataLocation
    {
        /// <summary>
        /// Return absolute path. Include file name for output file.
        /// </summary>
        string AbsolutePath { get; }
    }
}

namespace VideoOS.Event.Server.Utils.VmsTokenProvider
{
    /// <summary>
    /// Manages location of the file
    /// </summary>
    public interface IDataLocation
    {
        /// <summary>
        /// Gets the location data will be writen to.
        /// </summary>
        string AbsolutePath { get; }
    }
}

namespace VideoOS.Common
{
    /// <summary>
    /// Connection information passed along with a login event
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// If true then the user pressed the cancel button
        /// </summary>
        bool IsCanceled { get; set; }
    }
}

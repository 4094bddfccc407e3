namespace VideoOS.Diagnostics.Tools.Core.Logger
{
    /// <summary>
    /// The level of the log statement
    /// </summary>
    public enum LogLevel
    { 
        /// <summary>
        /// Error
        /// </summary>
        Error,
        
        /// <summary>
        /// Info
        /// </summary>
        Info,
        
        /// <summary>
        /// Warning
        /// </summary>
        Warning,
        
        /// <summary>
        /// Empty. 
        /// Use this if you don't want log level information in the logs
        /// </summary>
        Empty
    }
}

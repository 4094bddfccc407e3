using System.Drawing;

namespace VideoOS.Platform.DriverFramework.Data
{
    /// <summary>
    /// Information about a specific stream, for instance resolution.
    /// </summary>
    public class StreamInformation
    {
        /// <summary>
        /// The stream resolution
        /// </summary>
        public Size Resolution { get; set; }
    }

}

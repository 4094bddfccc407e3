using System.Drawing;

namespace VideoOS.LogViewer.Oem
{
    /// <summary>
    /// Interface for retrieving OEM strings and images specific to the OEM version of the application
    /// </summary>
    public interface IOemResourceHandler
    {
        /// <summary>
        /// The shortened name of the product e.g. Surveillance Client 
        /// </summary>
        string ApplicationNameShort { get; }

        /// <summary>
        /// Gets an icon for the application 
        /// </summary>
        Icon ApplicationIcon { get; }
    }
}

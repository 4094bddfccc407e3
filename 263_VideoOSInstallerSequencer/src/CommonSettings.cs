using VideoOS.Installer.Common;

namespace VideoOS.Installer.Sequencer
{
    /// <summary>
    /// Static and shared by every module in the process; whichever module assigns Log last wins,
    /// and it stays null until someone sets it.
    /// </summary>
    public static class CommonSettings
    {
        /// <summary>
        /// Gets or Sets the common log that can be reused by all the modules.
        /// </summary>
        public static VideoOS.Installer.Interfaces.Logging.ILog Log { get; set; }
    }
}

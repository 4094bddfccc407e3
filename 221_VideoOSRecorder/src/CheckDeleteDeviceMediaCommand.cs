using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Command to trigger check that RDB tables are as expected.
    /// </summary>
    internal sealed class CheckDeleteDeviceMediaCommand : CommandBase
    {
        /// <summary>
        /// Creates a new instance of the CheckDeleteDeviceMediaCommand class.
        /// </summary>
        public CheckDeleteDeviceMediaCommand()
        {
        }
    }
}

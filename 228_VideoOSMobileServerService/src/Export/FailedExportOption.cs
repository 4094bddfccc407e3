using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.Export
{
    /// <summary>
    /// Failed Export options
    /// </summary>
    internal class FailedExportOption : IFailedExportOption
    {
        /// <summary> Is Failed export option enabled </summary>
        public bool Enabled { get; set; }
        /// <summary> Should Failed Export leave data in the folder </summary>
        public bool LeaveFailedExportData { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public FailedExportOption()
        {
            // Both options are off until something sets them explicitly.
            Enabled = false;
            LeaveFailedExportData = false;
        }
    }
 }

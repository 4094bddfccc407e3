using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Wellknown use of recorder grouping in configuration
    /// </summary>
    public static class RecorderGroupings
    {
        /// <summary>
        /// Id for the predefined group "All Recording Servers"
        /// </summary>
        public readonly static Guid AllRecordingServers = new Guid("11111111-2222-3333-4444-555555555555");
    }
}

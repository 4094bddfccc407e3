using System;

namespace VideoOS.Rules.Interfaces
{
    ///<summary>
    /// A collection of special Guids which each represent a specific kind of Groups that corresponds to Recording Servers in the system.
    ///</summary>
    public static class RecorderGroupings
    {
        /// <summary>
        /// Targets all Recording Servers in the system regardless of their parent in the Surveillance network.
        /// </summary>
        ///
        public static readonly Guid AllRecordingServers = new Guid("11111111-2222-3333-4444-555555555555");
    }
}

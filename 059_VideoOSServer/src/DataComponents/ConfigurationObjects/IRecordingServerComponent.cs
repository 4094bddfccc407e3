using System;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Recording server configuration data component.
    /// </summary>
    internal interface IRecordingServerComponent : IDisposable
    {
    	/// <summary>
    	/// Creates the recorder row or updates the existing one with the same recorder id. Both
    	/// flags of the result come back together in one tuple, so callers read Item1 and Item2.
    	/// </summary>
    	Tuple<bool, bool> CreateOrUpdateRecorder(Guid recorderId, Guid serviceId, RecordingServerServiceType serviceType, string name,
	        string hostName, Uri webServerUri, string scanRanges, string timeZoneName, string devicePackInfo, ushort failoverServerPort,
	        int databasePort, Guid failoverId, Version version, bool isMulticastLicensed);

	    /// <summary>
	    /// Returns the recorded version information of each recorder service.
	    /// </summary>
	    RecorderServiceVersion[] QueryRecorderServiceVersions(); 

		/// <summary>
        /// Queries the recording server active.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns>The recording server.</returns>
        RecordingServer QueryRecordingServerActive(Guid recorderId);
    }
}

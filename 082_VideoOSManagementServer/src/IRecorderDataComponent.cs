using System;
using System.Collections.Generic;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Provides interface for RecorderData configuration API's.
    /// </summary>
    internal interface IRecorderDataComponent : IDisposable
    {
        /// <summary>
        /// Returns a list of enabled recorders
        /// </summary>
        /// <param name="recorderIds">Recorders for which enabled recorders are returned.</param>
        /// <returns>Recorders.</returns>
        IEnumerable<RecorderData> QueryEnabledRecorders(Guid[] recorderIds);

        /// <summary>
        /// Returns the recorder if enabled and active
        /// </summary>
        /// <param name="recorderId">Recorder which the enabled recorder is returned for.</param>
        /// <returns>Recorders.</returns>
        RecorderData QueryActiveRecorder(Guid recorderId);

        /// <summary>
        /// Retrieves all recorders that were updated after the given time stamp
        /// </summary>
        /// <param name="changesFrom">A time stamp to retrieve updated recorders from</param>
        /// <returns>Recorders that were updated</returns>
        IEnumerable<RecorderModifiedData> QueryRecordersChangedAfter(DateTime changesFrom);
    }
}

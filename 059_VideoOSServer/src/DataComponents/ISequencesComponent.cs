using System;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Sequences component.
    /// </summary>
    internal interface ISequencesComponent : IDisposable
    {
        // ReSharper disable InconsistentNaming - IdpEventLog is actually the name of a table. 
        /// <summary>
        /// Queries the highest id that has been delivered to IDP event long.
        /// </summary>
        long LatestIdpEventLogId();

        /// <summary>
        /// Updates the id of IdpEventLog entry that was latest been delivered to IDP event long.
        /// </summary>
        void UpdateIdpEventLogId(long newId);
    }
}

using System;

namespace VideoOS.Event.Server.Security.Fips
{
    /// <summary>
    /// Interface for migrating a single item
    /// </summary>
    public interface IMigrationProcessExecution : IDisposable
    {
        /// <summary>
        /// Execute migration
        /// </summary>
        /// <param name="eventsFipsCompliant">events fips compliant</param>
        void Execute(EventsFipsCompliant eventsFipsCompliant);
    }
}

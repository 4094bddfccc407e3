using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Delegate that can be used to report exceptions handled in database components.
    /// </summary>
    public delegate void DatabaseExceptionHandler(DatabaseException ex, QueryExecutionState state);
}

using System;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Delegate for database events.
    /// </summary>
    /// <param name="databaseEvent">Event object.</param>
    public delegate void DatabaseEventDelegate(VideoOS.Database.Event databaseEvent);
}

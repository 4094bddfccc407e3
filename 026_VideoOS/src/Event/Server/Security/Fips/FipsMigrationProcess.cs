using System;

namespace VideoOS.Event.Server.Security.Fips
{
    /// <summary>
    /// Whether the stored events are FIPS compliant.
    /// </summary>
    public enum EventsFipsCompliant
    {
        Unknown,
        NotCompliant,
        Compliant
    }

    /// <summary>
    /// Migrates the stored events to FIPS compliance. No migration execution exists in this server,
    /// so once started the events are compliant and the completion is raised.
    /// </summary>
    internal class FipsMigrationProcess : IFipsMigrationProcess
    {
        public event EventHandler OnFipsEventsMigrationCompleted;

        public EventsFipsCompliant EventsFipsCompliant { get; private set; } = EventsFipsCompliant.Unknown;

        public void Start()
        {
            EventsFipsCompliant = EventsFipsCompliant.Compliant;
            OnFipsEventsMigrationCompleted?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
            Stop();
        }
    }
}

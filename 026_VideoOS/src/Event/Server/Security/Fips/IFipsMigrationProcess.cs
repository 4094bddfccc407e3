/*
 * A disposable migration process for FIPS-compliant events, run by Start and Stop, that signals
 * completion through an event.
 */
using System;

namespace VideoOS.Event.Server.Security.Fips
{
    internal interface IFipsMigrationProcess : IDisposable
    {
        event EventHandler OnFipsEventsMigrationCompleted;

        EventsFipsCompliant EventsFipsCompliant { get; }

        void Start();

        void Stop();
    }
}

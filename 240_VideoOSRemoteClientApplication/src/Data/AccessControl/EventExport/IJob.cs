/*
 * An event export job as its callers see it: Execute runs it, Cancel and the Cancelled event cover
 * stopping it, CreateClientMessage builds a ClientMessage, and PreventsApplicationRestart is a
 * read-only flag.
 */
using System;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;
using VideoOS.RemoteClient.Application.Managers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Implemented by <see cref="ExportJob"/>.
    /// </summary>
    public interface IJob
    {
        event EventHandler Cancelled;

        ClientMessage CreateClientMessage();

        void Cancel();

        bool PreventsApplicationRestart { get; }

        void Execute();
    }
}

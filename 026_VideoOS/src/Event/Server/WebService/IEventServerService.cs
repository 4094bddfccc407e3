/*
 * Open and Close start and stop the service, and Dispose comes from IDisposable.
 */
using System;

namespace VideoOS.Event.Server.WebService
{
    public interface IEventServerService : IDisposable
    {
        void Open();

        void Close();
    }
}

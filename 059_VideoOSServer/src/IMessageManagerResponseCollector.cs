/*
 * Disposable reader of command responses, returned by IMessageManager.SendCommand, that yields one
 * response per call and waits up to the given timeout.
 */
using System;
using System.Threading;

using Newtonsoft.Json.Linq;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Server.CommandHandler;
using VideoOS.Server.RecorderCommunication;

namespace VideoOS.Server
{
    interface IMessageManagerResponseCollector : IDisposable
    {
        ResponseBase GetNextResponse(TimeSpan timeout);
        /// <summary>
        /// Same wait as above, with a CancellationToken added.
        /// </summary>
        ResponseBase GetNextResponse(TimeSpan timeout, CancellationToken cancellationToken);
    }
}

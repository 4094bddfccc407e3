/*
 * Exposes only the retrieval task changed event of ServiceChannelController, using the delegate
 * type nested in that controller. The interface is internal to its assembly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Data;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.Shared.ServerAPI;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Implemented by <see cref="ServiceChannelController"/>.
    /// </summary>
    internal interface IEdgeRetrievalServiceChannel
    {
        event ServiceChannelController.RetrievalTaskChangedEventHandler RetrievalTaskChanged;
    }
}

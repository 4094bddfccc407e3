using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Threading;
using System;
using VideoOS.Shared.ServerAPI.Interface;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// The PTZ session calls of the server command controller.
    /// </summary>
    public interface IPtzSessionInfoCommunication
    {
        System.Threading.Tasks.Task<VideoOS.Shared.ServerAPI.Interface.IPtzSessionInfo> AsyncPTZGetSessionInfo(Guid deviceId);
    }
}

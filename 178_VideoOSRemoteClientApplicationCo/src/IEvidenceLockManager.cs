using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Components.EvidenceLock;
using VideoOS.UI.Common.Controllers;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// Hands the search of the create and edit dialogs the cameras to add to an evidence lock.
    /// </summary>
    public delegate void AddDevicesFunc(IEnumerable<Device> devices);
}

namespace VideoOS.RemoteClient.Application.Components
{
    /// <summary>
    /// Creates, edits and deletes evidence locks through their dialogs.
    /// </summary>
    public interface IEvidenceLockManager
    {
        bool ProcessCreate(IWindowContext windowContext, bool autoCloseOnSuccess, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds);

        bool ProcessUpdate(IWindowContext windowContext, bool autoCloseOnSuccess, MarkedData originalMarkedData, string headline, string description, DateTime timeStart, DateTime timeEnd, DateTime retentionExpire, RetentionOption retentionOption, IEnumerable<Guid> deviceIds);

        bool ProcessDelete(IWindowContext windowContext, bool autoCloseOnSuccess, IEnumerable<MarkedData> markedDatas);

        bool ShowCreateDialog(IWindowContext windowContext, DateTime intervalBegin, DateTime intervalEnd, Func<AddDevicesFunc, object> searchFactory, IEnumerable<Camera> initialCameras);

        bool ShowEditDialog(IWindowContext windowContext, MarkedData originalMarkedData, Func<AddDevicesFunc, object> searchFactory);
    }
}

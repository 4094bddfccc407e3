using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Data.EventArgs.ServiceChannel;
using VideoOS.RemoteClient.Data.ServiceChannelData;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.BusinessData;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.Utilities.Validation;
using ManualRecordingState = VideoOS.RemoteClient.Application.Managers.ManualRecordingState;
using ManualRecordingStateEnum = VideoOS.RemoteClient.Data.ServiceChannelData.ManualRecordingState;
using Action = VideoOS.RemoteClient.Data.ServiceChannelData.Action;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Implemented by <see cref="caches"/>.
    /// </summary>
    public interface IManualRecordingManager
    {
        void Dispose();

        Task StopManualRecording(Guid cameraId);

        Task StartManualRecording(Guid cameraId);

        Task ToggleManualRecording(Guid cameraId, bool showConfirmationDialogOnStop);

        ManualRecordingState GetManualRecordingState(Guid cameraId);

        event EventHandler<ManualRecordingStatesChangedEventArgs> ManualRecordingStatesChanged;
    }
}

using System;
using System.Diagnostics;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;
using WinFormsTimer = System.Windows.Forms.Timer;

namespace VideoOS.RemoteClient.Application.Managers.PtzManagers
{
    /// <summary>
    /// Implemented by <see cref="PtzManager"/>.
    /// </summary>
    public interface IPtzManager : IDisposable
    {
        void FirePtzCommandOccurred();

        void Ptz(Guid cameraId, PtzTypes ptzType);

        void PtzStop();

        void PtzStart(Guid cameraId, PtzTypes ptzType);
    }
}

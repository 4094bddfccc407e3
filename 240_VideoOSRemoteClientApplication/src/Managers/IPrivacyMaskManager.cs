using System;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using VideoOS.Log.SmartClient_en_US.SmartClient.Camera;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.AuditLog;
using VideoOS.RemoteClient.Application.Managers.AuditLog.ServerLogBodies;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.RemoteClient.Application.UI.PrivacyProtection;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Managers
{
    /// <summary>
    /// Implemented by <see cref="PrivacyMaskManager"/>.
    /// </summary>
    public interface IPrivacyMaskManager
    {
        void Init([NotNull] IControllerManager controllerManager, [NotNull] Common.ISystemInformation systemInformation);

        void UnliftRemovableMasks();

        bool IsRemovableMasksLiftPending { get; }

        bool IsRemovableMasksLifted { get; }

        bool IsRemovableMasksLiftAllowed { get; }

        void RequestLiftRemovableMasks();

        event EventHandler RemovableMasksLiftedChanged;

        event EventHandler RemovableMasksLiftPendingChanged;
    }
}

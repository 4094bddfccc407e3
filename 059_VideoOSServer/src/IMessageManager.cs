/*
 * Declares how commands are sent to a service identified by a Guid, with one overload per command
 * type. There are two calling styles. Most overloads return an IMessageManagerResponseCollector
 * from which the caller pulls responses. The last three take an IMessageManagerCallback and a
 * timeout and return nothing. Every call carries the caller's ICallContextInfo.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server
{
    interface IMessageManager
    {
        /// <summary>
        /// The collector returned here is IDisposable, so the caller owns it and disposes it after
        /// reading responses through GetNextResponse.
        /// </summary>
        IMessageManagerResponseCollector SendCommand(Guid serviceId, UpdateSystemConfigurationCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, PrepareMoveHardwareCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, DatabaseOperationCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, ChangeHardwarePasswordCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, GetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, SetHardwareNetworkSettingsCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, GetHardwareUsersCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, PingDeviceCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, AddHardwareUserCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, DeleteHardwareUserCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, QueryDeviceEvidenceLockSizesCommand command, ICallContextInfo callContextInfo);
        /// <summary>
        /// EvidenceLockOnOldRecorderCommand and EvidenceLockOnOldRecorderCommand2 are separate
        /// types, so each has its own overload.
        /// </summary>
        IMessageManagerResponseCollector SendCommand(Guid serviceId, EvidenceLockOnOldRecorderCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, EvidenceLockOnOldRecorderCommand2 command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, SetupInitialHardwareUserCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, FirmwareUpgradeCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, FileUploadCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, CheckFilePresentOnRecorderCommand command, ICallContextInfo callContextInfo);
        IMessageManagerResponseCollector SendCommand(Guid serviceId, CheckExternalRecorderRegistrationCommand command, ICallContextInfo callContextInfo);

        /// <summary>
        /// Only these three command types can be sent with a callback. Results go to the callback's
        /// HandleResponse, HandleTimeout and IsLastExpectedResponse members instead of a collector,
        /// within the given timeout.
        /// </summary>
        void SendCommand(Guid serviceId, GetHardwareUsersCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo);
        void SendCommand(Guid serviceId, GetHardwareNetworkSettingsCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo);
        void SendCommand(Guid serviceId, SetHardwareNetworkSettingsCommand command, IMessageManagerCallback messageManagerCallback, TimeSpan timeout, ICallContextInfo callContextInfo);
    }
}

namespace VideoOS.EventServer.Common.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using VideoOS.Common.CommandApi;
    using VideoOS.EventServer.Common.Domain;
    using VideoOS.EventServer.Common.Infrastructure.Communication;
    using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
    using VideoOS.WebService.Common.ServerCommandService;
    using DeviceDisabledInfo = VideoOS.Common.Proxy.Server.WCF.DeviceDisabledInfo;

#pragma warning disable VMSPLATFORM001
    /// <summary>
    /// Represents a session to a server. This interface is the base and server implements it's
    /// own interface with the needed methods.
    /// </summary>
    public interface IStatusSession
    {
        /// <summary>
        /// Start a connection
        /// </summary>
        /// <param name="configHost">The remote server we want to connect to</param>
        /// <param name="outQueue">The queue to send incomming messages by the session</param>
        /// <param name="statusSessionServer">The remote server status session in case this is a stash session</param>
        bool Connect(ConfigHost configHost, XQueue outQueue, IStatusSession statusSessionServer);

        /// <summary>
        /// The incomming Queue
        /// </summary>
        XQueue Queue { get; }

        /// <summary>
        /// Activate custom event. Only one device.
        /// </summary>
        void ActivateEvent(Guid eventId, Guid deviceId);

        /// <summary>
        /// Activate custom event. One or more devices.
        /// </summary>
        void ActivateEvent(Guid eventId, List<Guid> deviceIds);

        /// <summary>
        /// Activate output on by generic event.
        /// </summary>
        void OutputTrigger(Guid eventId);

        /// <summary>
        /// Activate output.
        /// </summary>
        void OutputActivate(Guid outputId);

        /// <summary>
        /// Deactivate output.
        /// </summary>
        void OutputDeactivate(Guid outputId);

        /// <summary>
        /// Returns true if connected to a remote server
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Close the status session.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Get the CommandService. This might be different depending on the remote server.
        /// </summary>
        /// <returns>The CommandService</returns>
        CommandService GetCommandService();
    }

    /// <summary>
    /// Extends the status session with the extra methods the server exposes.
    /// </summary>
    public interface IStatusSessionServer : IStatusSession
    {
        /// <summary>
        /// Get the DRARIVEL server configuration
        /// </summary>
        ConfigurationInfo ConfigurationInfo { get; }

        /// <summary>
        /// Gives access to disabled hardware, either in full or filtered by one rsId.
        /// </summary>
        IDisabledHardwareProvider DisabledHardwareProvider { get; }
        /// <summary>
        /// Disabled information per device, alongside the hardware-level provider above.
        /// </summary>
        DeviceDisabledInfo[] DisabledDeviceInfo { get; }
    }
#pragma warning restore VMSPLATFORM001
}

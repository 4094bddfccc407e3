/*
 * Declares caller identity and driver-service contracts. IIdentity exposes a session id, a name
 * and a basic-user flag. IDriverServices exposes the argument objects for user-defined controls
 * and button changes. It handles playback by session token: it creates a connection, shuts one
 * down with a boolean result, or forces a disconnect that returns the session. It also relays a
 * named relay for a device.
 */
#region Using directives

using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Drivers.Diagnostics;
using VideoOS.Common.Integration.Live;
using VideoOS.Common.Integration.PTZ;
using VideoOS.Common.Integration.Status;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Platform.Primitives;
using VideoOS.Platform.Media;
using VideoOS.Common.Scheduler;
using VideoOS.Connection.Common;
#endregion

namespace VideoOS.Recorder
{
    /// <summary>
    /// An interface to describe an identity.
    /// </summary>
    public interface IIdentity
    {
        /// <summary>
        /// SessionId
        /// </summary>
        System.Guid SessionId { get; }
        /// <summary>
        /// Name
        /// </summary>
        string Name { get; }
        /// <summary>
        /// IsBasicUser
        /// </summary>
        bool IsBasicUser { get; }
    }

    /// <summary>
    /// Has the same name as VideoOS.Recorder.DriverEvent.IDriverServices but sits in another
    /// namespace, so the two are unrelated types.
    /// </summary>
    interface IDriverServices
    {
        UserDefinedControl UserDefineControlArgs { get; }
        DeviceOrUnitButtonChange ButtonChangedArgs { get; }
        PlaybackSession ForceDisconnect(string sessionToken);
        PlaybackConnection CreateConnection(string sessionToken);
        bool ShutdownConnection(string sessionToken);
        void UserDefinedControlRelayCallback(Guid deviceId, string relayName);
    }
}

using System;

namespace VideoOS.Common.Interfaces.Recorder
{
    /// <summary>
    /// Result codes for PTZ session locking operations
    /// </summary>
    public enum PtzCallbackResult
    {
        /// <summary>
        /// No response specified.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Session lock or unlock operation successful.
        /// </summary>
        Ok = 1,

        /// <summary>
        /// Device is not ready to accept commands.
        /// </summary>
        DeviceNotReady = 2,

        /// <summary>
        /// The PTZ token provided matches the current token already in control of the device.
        /// </summary>
        TokenInvalid = 3,

        /// <summary>
        /// Not allowed to perform the operation since a different token is currrently holding the session.
        /// </summary>
        NotPermitted = 4,

        /// <summary>
        /// Not allowed to perform the operation since no session is locked.
        /// </summary>
        SessionNotLocked = 5
    }

    /// <summary>
    /// Interface for handling external interaction between driver (PTZ device) and plugin
    /// </summary>
    public interface IPtzExtension
    {
        /// <summary>
        /// Call: Initialize when extension is instantiated.
        /// </summary>
        /// <param name="serverAddress"></param>
        /// <param name="serverPort"></param>
        void Initialize(string serverAddress, int serverPort);

        /// <summary>
        /// Call: Uninitialize when extension is no longer needed.
        /// </summary>
        void Uninitialize();

        /// <summary>
        /// Call: After instance is created and Initialized, call this method to provide a callback mechanism.
        /// Implementation are required to secure this call by calling ExternalInteractionSecurity.Validate() method
        /// </summary>
        /// <param name="ptzExtensionCallback">Mechanism to lock and unlock device session.</param>
        void SetPtzExtensionCallback(IPtzExtensionCallback ptzExtensionCallback);
    }

    /// <summary>
    /// Callback mechanism made available to driver implementation
    /// </summary>
    public interface IPtzExtensionCallback
    {
        /// <summary>
        /// Call: lock PTZ session
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="token">PTZ Session token</param>
        /// <returns>PTZ call result</returns>
        PtzCallbackResult LockPtzSession(Guid deviceId, string token);

        /// <summary>
        /// Call: unlock PTZ session (Device is responsible for releasing locks after timeout)
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="token">PTZ Session token</param>
        /// <returns>PTZ call result</returns>
        PtzCallbackResult UnlockPtzSession(Guid deviceId, string token);

        /// <summary>
        /// Force unlock PTZ session
        /// </summary>
        /// <param name="deviceId">Device Id</param>
        /// <param name="token">PTZ Session token</param>
        /// <returns>PTZ call result</returns>
        PtzCallbackResult ForceUnlockPtzSession(Guid deviceId, string token);
    }
}

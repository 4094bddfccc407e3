/*
 * Bridges PTZ extensions to the session-locking operations of the PTZ provider and applies the
 * caller's security before each one. Every method follows the same sequence: resolve the token
 * string to a security token, require the DEVICEPTZCONTROL permission on the device, then delegate
 * to the provider and translate its bool into a PtzCallbackResult. A PtzException raised anywhere
 * in that sequence becomes DeviceNotReady; any other exception propagates to the caller.
 */
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Interfaces.Recorder;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Callback used by Ptz extensions to call internal APIs.
    /// </summary>
    internal sealed class PtzExtensionCallback : IPtzExtensionCallback
    {
        /// <summary>
        /// Receives the lock and release calls; it is supplied once by the constructor and never
        /// reassigned in this class.
        /// </summary>
        private IPtzExtensionProvider _ptzProvider;
        /// <summary>
        /// Used for token resolution, the permission checks and the priority lookup.
        /// </summary>
        private ISecurityProvider _securityProvider;

        internal PtzExtensionCallback(IPtzExtensionProvider ptzProvider, ISecurityProvider securityProvider)
        {
            _ptzProvider = ptzProvider;
            _securityProvider = securityProvider;
        }

        #region IPtzExtensionCallback Members

        /// <summary>
        /// Locks the PTZ session using callback.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="token">The token is an encrypted version of the client credentials, validated for every call.</param>
        /// <returns>True if succesful.</returns>
        /// <message>By-Ref</message>
        public PtzCallbackResult LockPtzSession(System.Guid deviceId, string token)
        {
            try
            {
                VideoOS.Common.Integration.Security.TokenStatus tokenStatus;
                // A token whose status is anything but Ok, or that resolves to null, stops here
                // with TokenInvalid before any device check.
                VideoOS.Common.Integration.Security.SecurityToken securityToken = _securityProvider.GetSecurityToken(token, out tokenStatus);
                if (tokenStatus != VideoOS.Common.Integration.Security.TokenStatus.Ok || securityToken == null)
                {
                    return PtzCallbackResult.TokenInvalid;
                }

                // Permission is checked per device, so a token that is valid for one camera can
                // still get NotPermitted for another.
                if (!_securityProvider.IsAllowedOnDevice(securityToken, "DEVICEPTZCONTROL", deviceId))
                {
                    return PtzCallbackResult.NotPermitted;
                }

                // The caller's PTZ priority for this device is read as an int attribute of the
                // identity, and without a value the lock is refused as NotPermitted, because the
                // create call below needs a priority. The cast unboxes the object, so it must hold
                // an int.
                object priority = _securityProvider.GetDeviceAttributeValue(typeof(int), securityToken.Identity, "DEVICEPTZPRIORITY", deviceId);
                if (priority == null)
                {
                    return PtzCallbackResult.NotPermitted;
                }

                bool result = _ptzProvider.CreateManualSessionWithLockFromExtension(deviceId, (int)priority, securityToken.Identity);
                // A false from the provider is reported as Undefined, not as a specific reason.
                return result ? PtzCallbackResult.Ok : PtzCallbackResult.Undefined;
            }
            catch (PtzException)
            {
                // Only PtzException is mapped here; the caller sees DeviceNotReady whatever detail
                // the exception carried.
                return PtzCallbackResult.DeviceNotReady;
            }
        }

        /// <summary>
        /// Unlocks the PTZ session using callback.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="token">The token is an encrypted version of the client credentials, validated for every call.</param>
        /// <returns>True if succesful.</returns>
        /// <message>By-Ref</message>
        public PtzCallbackResult UnlockPtzSession(System.Guid deviceId, string token)
        {
            try
            {
                VideoOS.Common.Integration.Security.TokenStatus tokenStatus;
                VideoOS.Common.Integration.Security.SecurityToken securityToken = _securityProvider.GetSecurityToken(token, out tokenStatus);
                if (tokenStatus != VideoOS.Common.Integration.Security.TokenStatus.Ok || securityToken == null)
                {
                    return PtzCallbackResult.TokenInvalid;
                }

                if (!_securityProvider.IsAllowedOnDevice(securityToken, "DEVICEPTZCONTROL", deviceId))
                {
                    return PtzCallbackResult.NotPermitted;
                }

                // Unlike the lock path, no priority attribute is read; only the identity from the
                // token goes to the provider.
                bool result = _ptzProvider.ReleaseLockedSessionFromExtension(deviceId, securityToken.Identity);
                return result ? PtzCallbackResult.Ok : PtzCallbackResult.Undefined;
            }
            catch (PtzException)
            {
                return PtzCallbackResult.DeviceNotReady;
            }
        }

        /// <summary>
        /// Force unlocking the PTZ session using callback.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="token">The token is an encrypted version of the client credentials, validated for every call.</param>
        /// <returns>True if succesful.</returns>
        /// <message>By-Ref</message>
        public PtzCallbackResult ForceUnlockPtzSession(System.Guid deviceId, string token)
        {
            try
            {
                VideoOS.Common.Integration.Security.TokenStatus tokenStatus;
                VideoOS.Common.Integration.Security.SecurityToken securityToken = _securityProvider.GetSecurityToken(token, out tokenStatus);
                if (tokenStatus != VideoOS.Common.Integration.Security.TokenStatus.Ok || securityToken == null)
                {
                    return PtzCallbackResult.TokenInvalid;
                }

                if (!_securityProvider.IsAllowedOnDevice(securityToken, "DEVICEPTZCONTROL", deviceId))
                {
                    return PtzCallbackResult.NotPermitted;
                }

                // only PTZ control permission is checked here, cannot check if the user is allowed to release session even if locked by anonymous -> alternatively force event - lock/unlock with security
                bool result = _ptzProvider.ForceReleaseLockedSessionFromExtension(deviceId);
                // No identity is passed, so the provider call is the same for every permitted
                // caller; false again maps to Undefined.
                return result ? PtzCallbackResult.Ok : PtzCallbackResult.Undefined;
            }
            catch (PtzException)
            {
                // Same mapping as the other two methods, so callers can treat all three results
                // alike.
                return PtzCallbackResult.DeviceNotReady;
            }
        }

        #endregion
    }
}

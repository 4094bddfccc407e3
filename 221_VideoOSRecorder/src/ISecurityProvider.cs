/*
 * Declares the permission checks made on a security token: per device, live-only, browse-only, per
 * group and per application, plus token lookup and verification. Several checks have an overload
 * that adds an out terminateSession flag beside the boolean result. Browse-only also has an
 * overload that checks against a specific DateTime.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Security;
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    interface ISecurityProvider
    {
        bool IsAllowedOnDevice(SecurityToken securityToken, string securityAttribute, Guid DeviceID);
        bool IsAllowedOnDevice(SecurityToken securityToken, string securityAttribute, Guid DeviceID, out bool terminateSession);
        bool IsAllowedOnDeviceLiveOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, out bool terminateSession);
        bool IsAllowedOnDeviceLiveOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID);
        bool IsAllowedOnDeviceBrowseOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, DateTime dtToCheck);
        bool IsAllowedOnGroup(SecurityToken securityToken, string securityAttribute);
        bool IsAllowedOnDeviceBrowseOnly(SecurityToken securityToken, string securityAttribute, Guid deviceID, out bool terminateSession);
        /// <summary>
        /// Takes an Identity instead of a token and returns an untyped object, with the expected
        /// Type passed in.
        /// </summary>
        object GetDeviceAttributeValue(Type objectType, Identity identity, string attributeName, Guid DeviceID);
        bool HasApplicationPermission(SecurityToken securityToken, string attributeName);
        /// <summary>
        /// Returns the token and reports its status through the out tokenStatus.
        /// </summary>
        SecurityToken GetSecurityToken(string token, out TokenStatus tokenStatus);
        bool VerifySecurityToken(string token);
    }
}

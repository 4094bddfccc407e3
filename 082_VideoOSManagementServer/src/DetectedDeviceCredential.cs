/*
 * Service layer for the stored credentials used by device auto-detection. Each static method
 * checks permissions, opens a credentials component for a single database call and disposes it,
 * and write methods also record an audit session. Reads require the GENERIC_READ application
 * permission, while create, update and delete reuse DetectedDeviceInfo's ADMIN_HARDWARE check.
 * Each write generates a fresh session Guid, hands it to the component along with the change, and
 * then logs that same Guid with the caller's account and IP so the change and the log entry can be
 * matched.
 */
#pragma warning disable 1591

namespace VideoOS.Management.Server
{
    using System;
    using VideoOS.Management.Common;
    using VideoOS.Management.Server.Log;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    /// Plain data carrier. Password holds whatever text the caller passes, which the generic layer
    /// supplies already encrypted with a key derived from Id.
    /// </summary>
    public class DetectedDeviceCredential
    {
        public string Id { get; set; }
        public string Password { get; set; }
        public string UserName { get; set; }

        internal static DetectedDeviceCredential[] QueryDetectedDeviceCredentialByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            DetectedDeviceCredential[] infos;
            using (var component = requestContext.CreateDetectedDeviceCredentialsComponent())
            {
                infos = component.QueryDetectedDeviceCredentialsByIds(ids);
            }

            return infos;
        }

        internal static string[] QueryDetectedCredentialIds(IGeminiRequestContext requestContext)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
            string[] ids;

            using (var component = requestContext.CreateDetectedDeviceCredentialsComponent())
            {
                ids = component.QueryDetectedDeviceCredentialsIds();
            }

            return ids;
        }

        internal static void DeleteDetectedDeviceCredential(IGeminiRequestContext requestContext, string configId)
        {
            Guid id;

            // configId must parse as a Guid. Malformed text is rejected with ArgumentNullException
            // before any permission check or database work.
            if (!Guid.TryParse(configId, out id))
            {
                throw new ArgumentNullException("configId", VmoResources.VMO62003);
            }

            DetectedDeviceInfo.CheckSecurityPermissionsAndThrow(requestContext);

            // The same Guid goes to the delete and to LogSession, linking the database change to
            // its audit record. If the delete throws, nothing is logged.
            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateDetectedDeviceCredentialsComponent())
            {
                component.DeleteDetectedDeviceCredential(configId, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }
        }

        internal static DetectedDeviceCredential CreateDetectedDeviceCredential(
            IGeminiRequestContext requestContext,string id, string userName, string password)
        {
            DetectedDeviceInfo.CheckSecurityPermissionsAndThrow(requestContext);

            // Nothing is validated or transformed here. The object returned is the input as built,
            // not a fresh read from the database.
            DetectedDeviceCredential config = new DetectedDeviceCredential() {
                 Id = id, Password = password, UserName = userName
            }; 

            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateDetectedDeviceCredentialsComponent())
            {
                component.CreateDetectedDeviceCredential(config, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return config;
        }

        internal static DetectedDeviceCredential UpdateDetectedDeviceCredential(
            IGeminiRequestContext requestContext,
            string id,
            string userName,
            string password)
        {
            // Update follows the same sequence as create and differs only in the component method
            // it calls.
            DetectedDeviceInfo.CheckSecurityPermissionsAndThrow(requestContext);

            DetectedDeviceCredential config = new DetectedDeviceCredential() {
                Id = id,
                UserName = userName,
                Password = password
            };
            Guid sessionId = Guid.NewGuid();
            using (var component = requestContext.CreateDetectedDeviceCredentialsComponent())
            {
                component.UpdateDetectedDeviceCredentialData(config, sessionId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionId, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return config;
        }
    }
}

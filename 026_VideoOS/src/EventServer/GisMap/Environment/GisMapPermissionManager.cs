/*
 * Answers map authorization checks by asking the event server's permission manager for read
 * permission. It then translates the result into the map services' AuthorizationType enum.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using System;
    using System.Globalization;

    using VideoOS.EventServer.GisMap.Environment.Utilities;
    using VideoOS.EventServer.GisMap.Interface;
    using VideoOS.EventServer.Security.Authorization;
    using VideoOS.EventServer.Common.Domain;

    public class GisMapPermissionManager : PermissionManager
    {
        private VideoOS.Event.Server.Security.PermissionManager _permissionManager;

        public GisMapPermissionManager(VideoOS.Event.Server.Security.PermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
        }

        /// <summary>
        /// The null test names PermissionManager.Instance explicitly, and only the first call made
        /// while it is null installs an instance.
        /// </summary>
        public static void Initialize(VideoOS.Event.Server.Security.PermissionManager permissionManager)
        {
            if (PermissionManager.Instance == null)
                Instance = new GisMapPermissionManager(permissionManager);
        }

        /// <summary>
        /// Only read permission is queried. User ids pass through GisMapUserIdConverter first, so
        /// any entry that is not a GisMapUserId throws before any check is made. Each server value
        /// maps to the member of the same name, for example NotOk to NotOk. Any other value throws
        /// InvalidOperationException, with the value and the id in invariant-culture text, instead
        /// of defaulting to a denial.
        /// </summary>
        public override VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType CheckAuthorization(Interface.Data.UserId[] userIds, Guid type, string id)
        {
            AuthorizationType authorizationType = _permissionManager.CheckReadPermission(GisMapUserIdConverter.ConvertUserId(userIds), type, id);

            switch (authorizationType)
            {
                case AuthorizationType.Ok:
                    return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.Ok;
                case AuthorizationType.NotOk:
                    return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.NotOk;
                case AuthorizationType.Unknown:
                    return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.Unknown;
                case AuthorizationType.Error:
                    return VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType.Error;

                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown authorization type: {0} when checking authorization on id: {1}", authorizationType.ToString(), id));
            }
        }
    }
}

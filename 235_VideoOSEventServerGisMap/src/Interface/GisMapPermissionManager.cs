/*
 * Adapts the host's IPermissionManager to map code. CheckAuthorization converts the map user ids,
 * asks for read permission on an item of the given type and id, and translates the domain
 * AuthorizationType into the map's own enum of the same name. The first Initialize call sets the
 * single Instance. Later calls keep the first manager, and Instance is null before any call.
 */
using System;
using System.Globalization;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.GisMap.Interface.Data;
using VideoOS.EventServer.GisMap.Utilities;
using AuthorizationType = VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType;
using DomainAuthorizationType = VideoOS.EventServer.Common.Domain.AuthorizationType;

namespace VideoOS.EventServer.GisMap.Interface
{
    public class GisMapPermissionManager
    {
        private readonly IPermissionManager _permissionManager;

        public static GisMapPermissionManager Instance { get; protected set; }

        public GisMapPermissionManager(IPermissionManager permissionManager)
        {
            _permissionManager = permissionManager;
        }

        public static void Initialize(IPermissionManager permissionManager)
        {
            if (Instance != null)
            {
                return;
            }

            Instance = new GisMapPermissionManager(permissionManager);
        }

        public AuthorizationType CheckAuthorization(UserId[] userIds, Guid type, string id)
        {
            DomainAuthorizationType authorizationType = _permissionManager.CheckReadPermission(GisMapUserIdConverter.ConvertUserId(userIds), type, id);
            switch (authorizationType)
            {
                case DomainAuthorizationType.Ok:
                    return AuthorizationType.Ok;
                case DomainAuthorizationType.NotOk:
                    return AuthorizationType.NotOk;
                case DomainAuthorizationType.Unknown:
                    return AuthorizationType.Unknown;
                case DomainAuthorizationType.Error:
                    return AuthorizationType.Error;
                default:
                    // A domain value outside the four mapped ones throws rather than picking a
                    // result, with the value and the id in the message.
                    throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Unknown authorization type: {0} when checking authorization on id: {1}", authorizationType, id));
            }
        }
    }
}

/*
 * Abstract authorization check that returns an AuthorizationType for a set of users, a type id and
 * an item id. One shared implementation is held in Instance.
 */
using VideoOS.EventServer.GisMap.Interface.Data;
using System;

namespace VideoOS.EventServer.GisMap.Interface
{
    public abstract class PermissionManager
    {
        private static PermissionManager _instance;

        public abstract VideoOS.EventServer.GisMap.Services.Security.Data.AuthorizationType CheckAuthorization(UserId[] userIds, Guid type, string id);

        public static PermissionManager Instance { get => _instance; protected set => _instance = value; }
    }
}

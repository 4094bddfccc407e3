using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Alarm security interface for Web Service security token.
    /// </summary>
    [ServiceContractAttribute(Name = "IAlarmSecurityToken", Namespace = "http://vms.example/2/CentralServerAlarmSecurityToken", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmSecurityToken
    {
        /// <summary>
        /// Secifies all users that who has the right to delete the specifed object
        /// </summary>
        /// <param name="token">The WebService security token</param>
        /// <param name="objectId">The DRARIVEL object id</param>
        /// <returns>An array containing identies of the users who has the right to delete</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByObject(String token, string objectId);

        /// <summary>
        /// Secifies all users that who has the right to delete the specifed objects.
        /// </summary>
        /// <param name="token">The WebService security token</param>
        /// <param name="objectIdList">List of DRARIVEL object id:s</param>
        /// <returns>An array containing identies of the users who has the right to delete</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByObjectList(String token, string[] objectIdList);

        /// <summary>
        /// Get permissions for specified object type
        /// </summary>
        /// <param name="token">The WebService security token</param>
        /// <param name="type">The object type</param>
        /// <returns>Permissions</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByKind(String token, Guid type);

        /// <summary>
        /// Get permissions for specified server and type
        /// </summary>
        /// <param name="token">The WebService security token</param>
        /// <param name="type">The object type</param>
        /// <param name="serverIds">List of server ids</param>
        /// <returns>Permissions</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByKindOnServer(String token, Guid type, string[] serverIds);

        /// <summary>
        /// Get the identity of all users.
        /// </summary>
        /// <param name="token">The WebService security token</param>
        /// <returns>Identity of all users.</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetAllUsers(String token);
    }
}

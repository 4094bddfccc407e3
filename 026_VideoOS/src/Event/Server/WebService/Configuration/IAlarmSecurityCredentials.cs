using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Event.Server.WebService.Configuration
{
    /// <summary>
    /// Alarm security interface for users and passwords.
    /// </summary>
    [ServiceContractAttribute(Name = "IAlarmSecurity", Namespace = "http://vms.example/2/CentralServerAlarmSecurity", SessionMode = SessionMode.NotAllowed)]
    public interface IAlarmSecurityCredentials
    {
        /// <summary>
        /// Secifies all users that who has the right to delete the specifed object
        /// </summary>
        /// <param name="objectId">The DRARIVEL object id</param>
        /// <returns>An array containing identies of the users who has the right to delete</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByObject(string objectId);

        /// <summary>
        /// Secifies all users that who has the right to delete the specifed objects.
        /// </summary>
        /// <param name="objectIdList">List of DRARIVEL object id:s</param>
        /// <returns>An array containing identies of the users who has the right to delete</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByObjectList(string[] objectIdList);

        /// <summary>
        /// Get permissions for specified object type
        /// </summary>
        /// <param name="type">The object type</param>
        /// <returns>Permissions</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByKind(Guid type);

        /// <summary>
        /// Get permissions for specified server and type
        /// </summary>
        /// <param name="type">The object type</param>
        /// <param name="serverIds">List of server ids</param>
        /// <returns>Permissions</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetUsersPermittedByKindOnServer(Guid type, string[] serverIds);

        /// <summary>
        /// Get the identity of all users.
        /// </summary>
        /// <returns>Identity of all users.</returns>
        [OperationContract]
        [FaultContract(typeof(AlarmSecurityServiceFault))]
        Identity[] GetAllUsers();
    }
}

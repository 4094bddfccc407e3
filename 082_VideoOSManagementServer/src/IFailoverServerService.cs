using System.ServiceModel;
using System.ServiceProcess;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// WCF contract for failover servers; the namespace is part of the wire identity, so it must
    /// stay byte-for-byte stable for deployed clients.
    /// </summary>
    [ServiceContract(Namespace = "http://schemas.videoos/FailoverServerService/2008/06/Vmo/01")]
    internal interface IFailoverServerService
    {
        /// <summary>
        /// Queries failover servers associated with the specified ServerGroup
        /// </summary>
        /// <param name="serverGroupId">server group id</param>
        /// <returns>collection of FailoverServerOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        FailoverServerOld[] QueryFailoverServers(string serverGroupId);

        /// <summary>
        /// Queries failover server associated with the specified server id
        /// </summary>
        /// <param name="failoverId">server id</param>
        /// <returns>instance of FailoverServerOld with properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        FailoverServerOld QueryFailoverServer(string failoverId);

        /// <summary>
        /// Create a new FailoverServer with the given properties
        /// </summary>
        /// <param name="parentId">parent server group Id</param>
        /// <param name="name">server name</param>
        /// <param name="description">description</param>
        /// <param name="position">position in group</param>
        /// <param name="failoverServerOptions">assignable server configuration</param>
        /// <returns>create Failover Server with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        FailoverServerOld CreateFailoverServer(string parentId, string name, string description,
                                            int position, FailoverServerOptions failoverServerOptions);

        /// <summary>
        /// Update FailoverServer configuration
        /// </summary>
        /// <param name="failoverServerId">failover server Id</param>
        /// <param name="name">server name</param>
        /// <param name="description">description</param>
        /// <param name="hotStandbyRecorderId">id of a hot standby recorder</param>
        /// <param name="failoverServerOptions">assignable server properties</param>
        /// <returns>updated server with all properties</returns>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        FailoverServerOld UpdateFailoverServer(string failoverServerId, string name,
                                            string description, string hotStandbyRecorderId,
                                            FailoverServerOptions failoverServerOptions);

        /// <summary>
        /// Delete the specified failover entry (without removing the server itself)
        /// </summary>
        /// <param name="failoverServerId">server Id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DeleteFailoverServer(string failoverServerId);

        /// <summary>
        /// Enable the specified failover server
        /// </summary>
        /// <param name="failoverServerId">server id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void EnableFailoverServer(string failoverServerId);

        /// <summary>
        /// Disable the specified failover server
        /// </summary>
        /// <param name="failoverServerId">server id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void DisableFailoverServer(string failoverServerId);

        /// <summary>
        /// Stop the specified failover service
        /// </summary>
        /// <param name="failoverServerId">server id</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void StopFailoverService(string failoverServerId);

        /// <summary>
        /// Move FailoverServer to another position or parent
        /// </summary>
        /// <param name="failoverServerId">failover server id</param>
        /// <param name="newParentId">new parent id</param>
        /// <param name="insertAtPosition">position to insert</param>
        [OperationContract]
        [FaultContract(typeof(VMOExceptionDetail))]
        void MoveFailoverServer(string failoverServerId, string newParentId, int insertAtPosition);
    }
}

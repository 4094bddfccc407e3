using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents a group of managed server objects.
    /// </summary>
    [DataContract(Name = "ServerGroupInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ServerGroupOld
    {
        /// <summary>
        /// Gets or sets the identifier of the server group.
        /// </summary>
        /// <value>The identifier of the server group.</value>
        [DataMember]
        internal string Id { get; set; }

        /// <summary>
        /// Gets or sets the name of the server group.
        /// </summary>
        /// <value>The name of the server group.</value>
        [DataMember]
        internal string Name { get; set; }

        /// <summary>
        /// Gets or sets a description of the server group.
        /// </summary>
        /// <value>A description of the server group.</value>
        [DataMember]
        internal string Description { get; set; }

        /// <summary>
        /// Gets or sets the Path of the server group.
        /// </summary>
        /// <value>The Path of the server group.</value>
        [DataMember]
        internal string Path { get; set; }

        /// <summary>
        /// Gets or sets the identifier of the parent server group.
        /// </summary>
        /// <value>The identifier of the parent server group.</value>
        [DataMember]
        internal string ParentId { get; set; }

        /// <summary>
        /// Gets or sets the server group's options. The actual type of the value depends on
        /// the type of server group, i.e. the value of the <see cref="StructureType"/> property.
        /// </summary>
        /// <value>The server group's options.</value>
        [DataMember]
        internal ServerGroupOptions ServerGroupOptions { get; set; }

        /// <summary>
        /// Date of when it was created.
        /// </summary>
        [DataMember]
        internal DateTime CreatedDate { get; set; }

        /// <summary>
        /// Date of when it was last modified.
        /// </summary>
        [DataMember]
        internal DateTime LastModified { get; set; }

        /// <summary>
        /// Structure type of server group.  For example ViewGroup, ViewLayoutGroup, FailoverServerGroup, DRARIVELObjectGroup
        /// </summary>
        internal String StructureType { get; set; }

        /// <summary>
        /// Query server groups based on groupStructureType and parentGroupId
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="groupStructureType">groupStructureType</param>
        /// <param name="parentGroupId">parentGroupId</param>
        /// <returns>ServerGroup[]</returns>
        internal static ServerGroupOld[] QueryServerGroups(IGeminiRequestContext requestContext,
            string groupStructureType, string parentGroupId)
        {
            // Both arguments are checked and may be normalised in place before the structure type
            // is parsed.
            Validation.CheckGroupStructureType(ref groupStructureType, "groupStructureType", false);
            Validation.CheckObjectId(ref parentGroupId, "parentGroupId", false);
            ServerGroup.EnumStructureType structureType = ServerGroup.ConvertFromStringStructureTypeToEnumStructureType(groupStructureType);
            return ConvertToServerGroupOlds(ServerGroup.QueryServerGroupsByParentGroupId(requestContext, structureType, parentGroupId));
        }

        /// <summary>
        /// Create a new server group
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="serverGroupOld"></param>
        /// <returns></returns>
        internal static ServerGroupOld CreateServerGroup(IGeminiRequestContext requestContext, ServerGroupOld serverGroupOld)
        {
            ServerGroup serverGroup = ConvertToServerGroup(serverGroupOld);
            // The stored id comes from UserDefinedId, not from serverGroupOld.Id;
            // ServerGroupOptions must not be null here.
            serverGroup.Id = GeminiResourceComponent.GetGuid(serverGroupOld.ServerGroupOptions.UserDefinedId);
            return ConvertToServerGroupOld(ServerGroup.CreateServerGroup(requestContext, serverGroup));
        }

        private static ServerGroupOld ConvertToServerGroupOld(ServerGroup serverGroup)
        {
            ServerGroupOld serverGroupOld = new ServerGroupOld();
            serverGroupOld.Id = serverGroup.Id;
            serverGroupOld.Name = serverGroup.Name;
            serverGroupOld.CreatedDate = serverGroup.CreatedDate;
            serverGroupOld.LastModified = serverGroup.LastModified;
            serverGroupOld.Description = serverGroup.Description;
            serverGroupOld.ParentId = serverGroup.ParentId;
            serverGroupOld.Path = serverGroup.Path;
            serverGroupOld.ServerGroupOptions = new ServerGroupOptions();
            // The group id is sent back as UserDefinedId, so a legacy client can create and query
            // with the same value.
            serverGroupOld.ServerGroupOptions.UserDefinedId = serverGroup.Id;
            serverGroupOld.ServerGroupOptions.CustomProperties = serverGroup.CustomProperties;
            serverGroupOld.StructureType = ServerGroup.ConvertFromEnumStructureTypeToStringStructureType(serverGroup.StructureType);
            return serverGroupOld;
        }

        private static ServerGroupOld[] ConvertToServerGroupOlds(ServerGroup[] serverGroups)
        {
            List<ServerGroupOld> serverGroupOlds = new List<ServerGroupOld>();
            foreach(ServerGroup serverGroup in serverGroups)
            {
                serverGroupOlds.Add(ConvertToServerGroupOld(serverGroup));
            }
            return serverGroupOlds.ToArray();
        }

        private static ServerGroup ConvertToServerGroup(ServerGroupOld serverGroupOld)
        {
            // ServerGroupOptions must be set, since its CustomProperties are read here.
            return new ServerGroup
            {
                Id = serverGroupOld.Id,
                Name = serverGroupOld.Name,
                CreatedDate = serverGroupOld.CreatedDate,
                LastModified = serverGroupOld.LastModified,
                Description = serverGroupOld.Description,
                ParentId = serverGroupOld.ParentId,
                Path = serverGroupOld.Path,
                CustomProperties = serverGroupOld.ServerGroupOptions.CustomProperties,
                StructureType = ServerGroup.ConvertFromStringStructureTypeToEnumStructureType(serverGroupOld.StructureType),
            };
        }
    }

    /// <summary>
    /// Server group options
    /// </summary>
    [DataContract(Name = "ServerGroupOptions", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ServerGroupOptions
    {
        /// <summary>
        /// Gets or sets a user-defined id for the server group.
        /// If given, this id must be unique within the site where the
        /// server group is created.
        /// </summary>

        [DataMember]
        internal string UserDefinedId { get; set; }

        /// <summary>
        /// Gets or sets custom properties for the server group.
        /// </summary>
        [DataMember]
        internal CustomProperty[] CustomProperties { get; set; }
    }
}

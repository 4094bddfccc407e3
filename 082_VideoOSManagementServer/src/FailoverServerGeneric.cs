using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// Generic base functionality for resources that map to configurable items in the database.
  /// </summary>
  [
  EntityName("FailoverServer"),
  FunctionHandler("SetFailoverRecorderInformation")
  ]
  internal sealed class FailoverServerGeneric : IGenericObjectSupport2, IGenericFunction
  {
    #region Implementing IGeneric

    /// <summary>
    /// Query implementation for a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="entityName">Name of the entity.</param>
    /// <param name="id">Id of item to query.</param>
    /// <param name="propertiesToLoad">The specified properties to load.</param>
    /// <param name="clientVersion">The client version.</param>
    /// <returns>A generic representation of the queried configurable item.</returns>
    public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
    {
      return ConvertToGenericObject2(FailoverServer.QueryFailoverServer(requestContext, id));
    }

    /// <summary>
    /// QueryObjests2 implementation for a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="ids">Ids of items to query.</param>
    /// <param name="propertiesToLoad">The specified properties to load.</param>
    /// <param name="clientVersion">The client version.</param>
    /// <returns>A generic representation of the queried configurable items.</returns>
    public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
    {
      return ConvertToGenericObject2s(FailoverServer.QueryFailoverServersByIds(requestContext, ids));
    }

    /// <summary>
    /// QueryObjectCollectionIds implementation for a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="entityName">Name of the entity.</param>
    /// <param name="parentEntityName">Name of the parent entity (ignored).</param>
    /// <param name="parentId">Id of the parent configurable item</param>
    /// <param name="propertiesToLoad">The specified properties to load.</param>
    /// <param name="clientVersion">The client version.</param>
    /// <returns>A generic list of config items.</returns>
    public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
    {
      // A management server parent is mapped to the top server group id before querying, so
      // listing under the management server lists that group.
      parentId = ConvertManagementServerIdToTopServerId(parentEntityName, parentId);
      FailoverServer[] failoverServers = FailoverServer.QueryFailoverServers(requestContext, parentId);

      List<string> idList = new List<string>();
      foreach (FailoverServer failoverServer in failoverServers)
      {
        idList.Add(failoverServer.Id);
      }

      return idList.ToArray();
    }

    /// <summary>
    /// Creates a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="entityName">The entity name.</param>
    /// <param name="properties">The properties of the new failover server.</param>
    /// <param name="customProperties">The custom properties (ignored).</param>
    /// <param name="clientVersion">The client version.</param>
    /// <returns>The created failover server.</returns>
    public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, 
      CustomProperty[] customProperties, int clientVersion)
    {
      FailoverServer failoverServer = ConvertToFailoverServer(properties);

      // A parent given as the home site id or the fixed management server id is replaced by the
      // top group id before creation.
      if (IsManagementServerId(requestContext, failoverServer.ParentGroupId))
      {
        failoverServer.ParentGroupId = ConvertManagementServerIdToTopServerId(@"ManagementServer", failoverServer.ParentGroupId);
      }

      failoverServer = FailoverServer.CreateFailoverServer(requestContext, failoverServer.ParentGroupId, failoverServer);

      return ConvertToGenericObject2(failoverServer);
    }

    /// <summary>
    /// Updates a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="genericObject">The object holding the properties of the failover server to be updated.</param>
    /// <param name="customProperties">The custom properties (ignored).</param>
    /// <param name="clientVersion">The client version.</param>
    /// <returns>The updated failover server.</returns>
    public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
    {
      FailoverServer failoverServer = ConvertToFailoverServer(genericObject.Properties);

      failoverServer = FailoverServer.UpdateFailoverServer(requestContext, failoverServer);

      return ConvertToGenericObject2(failoverServer);
    }

    /// <summary>
    /// Deletes the specified failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="id">The id of the failover server to be deleted.</param>
    /// <param name="clientVersion">The client version.</param>
    [
      SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")
    ]
    public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
    {
      FailoverServer failoverServer = FailoverServer.QueryFailoverServer(requestContext, id);
      // A missing server is reported as FailoverServerNotFoundException here instead of being
      // passed on to the delete call.
      if (failoverServer == null)
      {
        throw new FailoverServerNotFoundException();
      }

      FailoverServer.DeleteFailoverServer(requestContext, id);
    }
    #endregion

    #region Implementing ...

    /// <summary>
    /// Sets the enabled state of a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The id of the failover server.</param>
    /// <param name="enable">True if enabling.</param>
    internal static void SetEnabled(IGeminiRequestContext requestContext, string failoverServerId, bool enable)
    {
      FailoverServer.SetEnabled(requestContext, failoverServerId, enable);
    }

    /// <summary>
    /// Moves a failover server within its parent or to another parent.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The id of the failover server.</param>
    /// <param name="newParentId">The parent id to move to (or current if only moving within parent).</param>
    /// <param name="insertAtPosition">The new position (only within parent or first in new parent).</param>
    internal static void Move(IGeminiRequestContext requestContext, string failoverServerId, string newParentId, int insertAtPosition)
    {
      FailoverServer.Move(requestContext, failoverServerId, newParentId, insertAtPosition);
    }
    #endregion

    #region private methods with helper functions for converting id's and objects

    /// <summary>
    /// Determines if the id is one of the management server ids.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="id">The id to check.</param>
    /// <returns>True if id is of a management server.</returns>
    private static bool IsManagementServerId(IGeminiRequestContext requestContext, string id)
    {
      Site siteItem = Site.QueryHomeSiteNoSecurity(requestContext);

      // The id matches either the home site id or one fixed id, compared without regard to case.
      if (string.Equals(id, siteItem.Id, StringComparison.OrdinalIgnoreCase) || string.Equals(id, @"909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Executes a VMO-function SetFailoverRecorderInformation.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="parameters">The function param being passed in.</param>
    /// <returns>The updated recording server.</returns>
    private static GenericObject2[] SetFailoverRecorderInformation(IGeminiRequestContext requestContext, GenericObject2[] parameters)
    {
      // Only the first parameter object is used; an empty array gives null and fails the reference
      // check.
      GenericObject2 parameter = parameters.FirstOrDefault();
      Validation.CheckObjectReference(parameter, "parameters");
      Validation.CheckObjectReference(parameter.Properties, "properties");

      string id = parameter.Properties.GetPropertyOrDefault<string>("Id");
      bool? clientEncryptionEnabled = parameter.Properties.GetPropertyOrNullable<bool>("ClientEncryptionEnabled");
      string webserverHostName = parameter.Properties.GetPropertyOrDefault<string>("WebServerHostName");
      int? webserverPort = parameter.Properties.GetPropertyOrNullable<int>("WebServerPort");
      string version = parameter.Properties.GetPropertyOrDefault<string>("Version");
      string timeZone = parameter.Properties.GetPropertyOrDefault<string>("TimeZone");

      FailoverServer.SetRecorderInformation(requestContext, id, clientEncryptionEnabled, webserverHostName, webserverPort, version, timeZone);
      // The function returns null instead of an updated object.
      return null;
    }
    #endregion

    #region IGenericFunction Members

    [
      SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")
    ]
    public GenericObject2[] Execute(IGeminiRequestContext requestContext, string functionName, GenericObject2[] parameters, int clientVersion)
    {
      // Set failover server information
      if (@"SetFailoverRecorderInformation" == functionName)
      {
        return SetFailoverRecorderInformation(requestContext, parameters);
      }
      // Any other function name, including null, is rejected; null is shown as a readable
      // placeholder in the message.
      throw VmoExceptionFactory.VMO60311_VmoFunctionNotSupportedException(functionName ?? @"<Null>");
    }
    #endregion

    #region Map functions of generic object

    /// <summary>
    /// Converts to top servers id.
    /// </summary>
    /// <param name="parentEntityName">The parent entity name.</param>
    /// <param name="parentGroupId">The parent group id.</param>
    /// <returns>The parent id mapped to the top server id.</returns>
    private static string ConvertManagementServerIdToTopServerId(string parentEntityName, string parentGroupId)
    {
      // Only a ManagementServer parent is remapped, and the one excluded id is kept as it is; any
      // other parent id passes through unchanged.
      if (string.Equals(parentEntityName, @"ManagementServer", StringComparison.OrdinalIgnoreCase) &&
        !string.Equals(parentGroupId, @"D7BF5260-0B76-45F3-B920-9A4CC56D6CD5", StringComparison.OrdinalIgnoreCase))
      {
        parentGroupId = @"6A85FFC3-C134-4338-A072-024817CB5820";
      }

      return parentGroupId;
    }

    /// <summary>
    /// Converts multiple FailoverServers into related generic config items.
    /// </summary>
    /// <param name="failoverServers">The failover servers.</param>
    /// <returns>The generic config items.</returns>
    private static GenericObject2[] ConvertToGenericObject2s(FailoverServer[] failoverServers)
    {
      List<GenericObject2> result = new List<GenericObject2>();

      foreach (FailoverServer failoverServer in failoverServers)
      {
        GenericObject2 genericFailoverServer = ConvertToGenericObject2(failoverServer);
        // Null entries are dropped, so the result may be shorter than the input array.
        if (genericFailoverServer != null)
        {
          result.Add(genericFailoverServer);
        }
      }

      return result.ToArray();
    }

    /// <summary>
    /// Converts the specified failover server data class into a generic config item.
    /// </summary>
    /// <param name="failoverServer">The failover server data class.</param>
    /// <returns>The generic config item.</returns>
    private static GenericObject2 ConvertToGenericObject2(FailoverServer failoverServer)
    {
      if (failoverServer == null)
      {
        return null;
      }

      List<ObjectProperty2> properties = new List<ObjectProperty2>();

      properties.Add(new ObjectProperty2(@"Id", failoverServer.Id));
      properties.Add(new ObjectProperty2(@"Name", failoverServer.Name));
      properties.Add(new ObjectProperty2(@"Description", failoverServer.Description));
      properties.Add(new ObjectProperty2(@"CreatedDate", failoverServer.CreatedDate));
      properties.Add(new ObjectProperty2(@"LastModified", failoverServer.LastModified));
      properties.Add(new ObjectProperty2(@"HotStandbyRecorderId", failoverServer.HotStandbyRecorderId));
      properties.Add(new ObjectProperty2(@"Position", failoverServer.Position));
      // Status is always reported as Running; no service state is queried.
      properties.Add(new ObjectProperty2(@"Status", ServiceStatus.Running.ToString()));
      properties.Add(new ObjectProperty2(@"Enabled", failoverServer.Enabled));
      properties.Add(new ObjectProperty2(@"HostName", failoverServer.HostName));
      properties.Add(new ObjectProperty2(@"UdpPort", failoverServer.UdpPort));
      properties.Add(new ObjectProperty2(@"DatabasePath", failoverServer.DatabasePath));
      properties.Add(new ObjectProperty2(@"WebServerUri", failoverServer.WebServerUri));
      properties.Add(new ObjectProperty2(@"PublicAccessEnabled", failoverServer.PublicAccessEnabled));
      properties.Add(new ObjectProperty2(@"PublicWebServerHostName", failoverServer.PublicWebServerHostName));
      properties.Add(new ObjectProperty2(@"PublicWebServerPort", failoverServer.PublicWebServerPort));
      properties.Add(new ObjectProperty2(@"WebServerUriConfiguration", failoverServer.WebServerUriConfiguration));
      properties.Add(new ObjectProperty2(@"ServiceId", failoverServer.ServiceId));
      // x64 is always reported as true.
      properties.Add(new ObjectProperty2(@"x64", true));

      // Loop through all the parent ids
      string[] relationIds = failoverServer.RelationIds.Split(';');
      bool hasBeenAssigned = false;
      List<RelationProperty> relations = new List<RelationProperty>();
      for (int i = 0; i < relationIds.Length; i++)
      {
        string parentId = relationIds[i].Trim();
        if (!string.IsNullOrEmpty(parentId))
        {
          // When the top group id is found, ParentServerGroupId becomes that id unless already
          // set, and the loop stops without adding a relation for it.
          if (ServerGroup.IsSpecialType(parentId, @"6A85FFC3-C134-4338-A072-024817CB5820"))
          {
            if (hasBeenAssigned) break;
            properties.Add(new ObjectProperty2(@"ParentServerGroupId", @"6A85FFC3-C134-4338-A072-024817CB5820"));
            hasBeenAssigned = true;
            break;
          }
          // The first non-empty id becomes the parent group id; later ids only add relations. For
          // example "A; B" gives parent A with relations A and B.
          if (!hasBeenAssigned)
          {
            properties.Add(new ObjectProperty2(@"ParentServerGroupId", parentId));
            hasBeenAssigned = true;
          }

          relations.Add(new RelationProperty(@"FailoverServerGroup", parentId, true));
        }
      }

      return new GenericObject2(failoverServer.Id, @"FailoverServer", properties.ToArray(), relations.ToArray());
    }

    /// <summary>
    /// Converts a list of properties into the internal failover server type.
    /// </summary>
    /// <param name="properties">The generic properties.</param>
    /// <returns>The structure holding all information about an failover server.</returns>
    private static FailoverServer ConvertToFailoverServer(ObjectProperty2[] properties)
    {
      FailoverServer result = new FailoverServer();

      // A missing Id becomes an empty string, while any other missing property keeps the type
      // default.
      result.Id = GenericObjectHelper2.Contains(properties, @"Id") ? GenericObjectHelper2.GetProperty<String>(properties, @"Id") : String.Empty;

      if (GenericObjectHelper2.Contains(properties, @"Name"))
      {
        result.Name = GenericObjectHelper2.GetProperty<string>(properties, @"Name");
      }

      if (GenericObjectHelper2.Contains(properties, @"Description"))
      {
        result.Description = GenericObjectHelper2.GetProperty<string>(properties, @"Description");
      }

      if (GenericObjectHelper2.Contains(properties, @"CreatedDate"))
      {
        result.CreatedDate = GenericObjectHelper2.GetProperty<DateTime>(properties, @"CreatedDate");
      }

      if (GenericObjectHelper2.Contains(properties, @"LastModified"))
      {
        result.LastModified = GenericObjectHelper2.GetProperty<DateTime>(properties, @"LastModified");
      }

      if (GenericObjectHelper2.Contains(properties, @"HotStandbyRecorderId"))
      {
        result.HotStandbyRecorderId = GenericObjectHelper2.GetProperty<string>(properties, @"HotStandbyRecorderId");
      }

      if (GenericObjectHelper2.Contains(properties, @"Position"))
      {
        result.Position = GenericObjectHelper2.GetProperty<int>(properties, @"Position");
      }

      if (GenericObjectHelper2.Contains(properties, @"Enabled"))
      {
        result.Enabled = GenericObjectHelper2.GetProperty<bool>(properties, @"Enabled");
      }

      if (GenericObjectHelper2.Contains(properties, @"HostName"))
      {
        result.HostName = GenericObjectHelper2.GetProperty<string>(properties, @"HostName");
      }

      if (GenericObjectHelper2.Contains(properties, @"UdpPort"))
      {
        result.UdpPort = GenericObjectHelper2.GetProperty<int>(properties, @"UdpPort");
      }

      if (GenericObjectHelper2.Contains(properties, @"DatabasePath"))
      {
        result.DatabasePath = GenericObjectHelper2.GetProperty<string>(properties, @"DatabasePath");
      }

      if (GenericObjectHelper2.Contains(properties, @"PublicAccessEnabled"))
      {
        result.PublicAccessEnabled = GenericObjectHelper2.GetProperty<bool>(properties, @"PublicAccessEnabled");
      }

      if (GenericObjectHelper2.Contains(properties, @"PublicWebServerHostName"))
      {
        result.PublicWebServerHostName = GenericObjectHelper2.GetProperty<string>(properties, @"PublicWebServerHostName");
      }

      if (GenericObjectHelper2.Contains(properties, @"PublicWebServerPort"))
      {
        result.PublicWebServerPort = GenericObjectHelper2.GetProperty<int>(properties, @"PublicWebServerPort");
      }

      if (GenericObjectHelper2.Contains(properties, @"ServiceId"))
      {
        result.ServiceId = GenericObjectHelper2.GetProperty<string>(properties, @"ServiceId");
      }

      if (GenericObjectHelper2.Contains(properties, @"ParentServerGroupId"))
      {
        result.ParentGroupId = GenericObjectHelper2.GetProperty<string>(properties, @"ParentServerGroupId");
      }

      if (GenericObjectHelper2.Contains(properties, @"ClientEncryptionEnabled"))
      {
        result.ClientEncryptionEnabled = GenericObjectHelper2.GetProperty<bool>(properties, @"ClientEncryptionEnabled");
      }

      if (GenericObjectHelper2.Contains(properties, @"WebServerHostName"))
      {
        result.WebServerHostName = GenericObjectHelper2.GetProperty<string>(properties, @"WebServerHostName");
      }

      if (GenericObjectHelper2.Contains(properties, @"WebServerPort"))
      {
        result.WebServerPort = GenericObjectHelper2.GetProperty<int>(properties, @"WebServerPort");
      }

      return result;
    }
    #endregion
  }
}

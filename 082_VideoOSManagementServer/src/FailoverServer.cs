using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Database;
using VideoOS.Management.Common.ApiConversion;

namespace VideoOS.Management.Server
{
  /// <summary>
  /// Resources and business logic for failover servers.
  /// </summary>
  [
    SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")
  ]
  internal sealed class FailoverServer
  {
    /// <summary>The Id.</summary>
    public string Id { get; set; }

    /// <summary>The Id of the hot standby recorder.</summary>
    public string HotStandbyRecorderId { get; set; }

    /// <summary>The name.</summary>
    public string Name { get; set; }

    /// <summary>The description.</summary>
    public string Description { get; set; }

    /// <summary>The position in parent collection.</summary>
    public int Position { get; set; }

    /// <summary>The date entering in the database.</summary>
    public DateTime CreatedDate { get; set; }

    /// <summary>The date last modified in the database.</summary>
    public DateTime LastModified { get; set; }

    /// <summary>Flag that is true if enabled.</summary>
    public bool Enabled { get; set; }

    /// <summary>The host name of the server.</summary>
    public string HostName { get; set; }

    /// <summary>The UDP port.</summary>
    public int UdpPort { get; set; }

    /// <summary>The database path.</summary>
    public string DatabasePath { get; set; }

    /// <summary>True if client encryption is enabled.</summary>
    public bool ClientEncryptionEnabled { get; set; }

    /// <summary>The web server host name.</summary>
    public string WebServerHostName { get; set; }

    /// <summary>The web server port number.</summary>
    public int WebServerPort { get; set; }

    /// <summary>The whole web server URI.</summary>
    public string WebServerUri
    {
      // The scheme follows ClientEncryptionEnabled, so the same host and port give an http or
      // https address depending on that flag.
      get
      {
        if (!ClientEncryptionEnabled)
        {
          return VideoOS.Common.Integration.Communication.UriHandling.CreateHttpUri(WebServerHostName, WebServerPort).AbsoluteUri;
        }

        return VideoOS.Common.Integration.Communication.UriHandling.CreateHttpsUri(WebServerHostName, WebServerPort).AbsoluteUri;
      }
    }

    /// <summary>The public access</summary>
    public bool PublicAccessEnabled { get; set; }

    /// <summary>The public web server host name.</summary>
    public string PublicWebServerHostName { get; set; }

    /// <summary>The public web server port number.</summary>
    public int PublicWebServerPort { get; set; }

    /// <summary>Web server URI configuration which contains the whole public web server URI.</summary>
    public string WebServerUriConfiguration
    {
      get
      {
        // An empty string, not null, means no public address is configured; both a disabled flag
        // and a missing host name lead here even when a port is set.
        if (!PublicAccessEnabled || string.IsNullOrEmpty(PublicWebServerHostName))
        {
          return string.Empty;
        }

        if (!ClientEncryptionEnabled)
        {
          return VideoOS.Common.Integration.Communication.UriHandling.CreateHttpUri(PublicWebServerHostName, PublicWebServerPort).AbsoluteUri;
        }

        return VideoOS.Common.Integration.Communication.UriHandling.CreateHttpsUri(PublicWebServerHostName, PublicWebServerPort).AbsoluteUri;
      }
    }

    /// <summary>Service id for the recorder service associated with this failover server.</summary>
    public string ServiceId { get; set; }

    /// <summary>Semicolon-separated list of ids representing the parents of this instance.</summary>
    public string RelationIds { get; set; }

    /// <summary>The first parent group id in the list of parent ids.</summary>
    public string ParentGroupId { get; set; }

    /// <summary>The multicast server address.</summary>
    public string MulticastServerAddress { get; set; }

    /// <summary>
    /// Queries the failover servers within a given failover group.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="serverGroupId">The server group id.</param>
    /// <returns>The queried servers.</returns>
    public static FailoverServer[] QueryFailoverServers(IGeminiRequestContext requestContext, string serverGroupId)
    {
      // Every public entry point checks the license first, so an unlicensed system fails with
      // FeatureNotLicensedException before any permission or input check runs.
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      Validation.CheckObjectId(ref serverGroupId, "serverGroupId", false);

      // Unlike the single and by-id queries, a missing read permission yields an empty array here
      // instead of an exception, so listing callers see no servers rather than an error.
      if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_READ", @"/"))
      {
        return new FailoverServer[] { };
      }

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        // The second argument is false only for this one group id and true for every other id, so
        // that group is queried differently by the component.
        return failoverComponent.QueryFailoverServers(serverGroupId, serverGroupId != @"D7BF5260-0B76-45F3-B920-9A4CC56D6CD5");
      }
    }

    /// <summary>
    /// Queries a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverId">The id of the failover server.</param>
    /// <returns>The queried failover server.</returns>
    public static FailoverServer QueryFailoverServer(IGeminiRequestContext requestContext, string failoverId)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      Validation.CheckObjectId(ref failoverId, "failoverId", false);

      // Here a missing read permission throws, in contrast to the list query which returns empty.
      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_READ", @"/");

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        return failoverComponent.QueryFailoverServer(failoverId);
      }
    }

    /// <summary>
    /// Queries the failover servers by their ids.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerIds">The failover server ids.</param>
    /// <returns>The queried failover servers.</returns>
    public static FailoverServer[] QueryFailoverServersByIds(IGeminiRequestContext requestContext, string[] failoverServerIds)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      // The ids are passed through without validation; checking them is left to the component.
      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_READ", @"/");

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        return failoverComponent.QueryFailoverServersByIds(failoverServerIds);
      }
    }

    /// <summary>
    /// Creates a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="parentId">The id of the parent server group.</param>
    /// <param name="newFailoverServer">The new failover server.</param>
    /// <returns>The created failover server.</returns>
    public static FailoverServer CreateFailoverServer(IGeminiRequestContext requestContext, string parentId, FailoverServer newFailoverServer)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      // Input validation
      Validation.CheckName(newFailoverServer.Name, "Name");
      // Only these fields are validated on create; public web server settings, path and multicast
      // address are stored as given.
      Validation.CheckHostName(newFailoverServer.HostName, "HostName");
      Validation.CheckIsPositive(newFailoverServer.UdpPort, "UdpPort");
      Validation.CheckHostName(newFailoverServer.WebServerHostName, "WebServerHostName");
      Validation.CheckIsPositive(newFailoverServer.WebServerPort, "WebServerPort");

      // CheckDescription takes the value by reference and may replace it, so the result is written
      // back onto the object.
      String tempDescription = newFailoverServer.Description;
      Validation.CheckDescription(ref tempDescription, "description");
      newFailoverServer.Description = tempDescription;

      // Input formatting
      newFailoverServer.Id = GeminiResourceComponent.GetGuid(newFailoverServer.Id);

      // Execute query
      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        failoverComponent.CreateFailoverServer(parentId, newFailoverServer);
        // The object is reread after the insert so the caller gets database-filled values such as
        // dates, position and relation ids.
        newFailoverServer = FindFailoverServer(requestContext, failoverComponent, newFailoverServer.Id);
      }

      // The change event is raised only after the component is disposed, so listeners see the
      // committed row.
      Integration.FireConfigurationChanged(requestContext, @"FailoverRecorder", newFailoverServer.Id,
        EventAction.Added, newFailoverServer.Name);

      return newFailoverServer;
    }

    /// <summary>
    /// Validates input for updating a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="recordingServerId">The id of the recording server.</param>
    /// <param name="name">The name.</param>
    /// <param name="description">The description.</param>
    /// <param name="publicWebServerHostName">The host name of the public web server.</param>
    /// <param name="publicWebServerPort">The port number of the public web server.</param>
    /// <param name="udpPort">The protocol port.</param>
    /// <param name="multicastServerAddress">The multicast server address.</param>
    /// <param name="databasePath">The database path.</param>
    public static void UpdateFailoverServerValidation(IGeminiRequestContext requestContext,
      string recordingServerId, string name, string description,
      string publicWebServerHostName,
      int publicWebServerPort, int udpPort, string multicastServerAddress,
      string databasePath)
    {
      // This method only validates and writes nothing; the permission check comes last, after the
      // input checks.
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      Validation.CheckObjectId(recordingServerId, "Id", false);
      Validation.CheckName(name, "Name");
      Validation.CheckDescription(ref description, "Description", true);

      if (!String.IsNullOrEmpty(publicWebServerHostName))
      {
        // The public host and port are checked as one http address; the port is checked only when
        // a host name is given.
        Validation.CheckWebAddress(String.Format(CultureInfo.InvariantCulture, "http://{0}:{1}", publicWebServerHostName, publicWebServerPort), true, "WebServerUriConfiguration");
      }

      Validation.ValidateMulticastIP(multicastServerAddress, "MulticastServerAddress", true);
      // The UDP port must lie in 1 to 65535 inclusive.
      Validation.ValidateInt32(udpPort, "UdpPort", 1, 65535, false);
      Validation.CheckPath(databasePath, "DatabasePath");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

    }


    /// <summary>
    /// Updates a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServer">The failover server.</param>
    /// <returns>The updated failover server.</returns>
    public static FailoverServer UpdateFailoverServer(IGeminiRequestContext requestContext, FailoverServer failoverServer)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      // Input validation
      String tempId = failoverServer.Id;
      // CheckObjectId may rewrite the id, so it is copied out and back because a property cannot
      // be passed by reference.
      Validation.CheckObjectId(ref tempId, "failoverServerId", false);
      failoverServer.Id = tempId;

      Validation.CheckName(failoverServer.Name, "name");
      String tempDescription = failoverServer.Description;
      Validation.CheckDescription(ref tempDescription, "description");
      failoverServer.Description = tempDescription;

      String tempIdForStandby = failoverServer.HotStandbyRecorderId;
      // A hot standby recorder id is required on update; the false argument is the same as for the
      // server id itself.
      Validation.CheckObjectId(ref tempIdForStandby, "hotStandbyRecorderId", false);
      failoverServer.HotStandbyRecorderId = tempIdForStandby;

      if (!string.IsNullOrEmpty(failoverServer.PublicWebServerHostName))
      {
        Validation.CheckWebAddress(String.Format(CultureInfo.InvariantCulture, "http://{0}:{1}",
            failoverServer.PublicWebServerHostName, failoverServer.PublicWebServerPort), true, "WebServerUriConfiguration");
      }

      // Execute query
      Guid associatedRecorderId = QueryAssociatedRecorderId(requestContext, failoverServer.Id);

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        failoverComponent.UpdateFailoverServer(failoverServer);
        failoverServer = FindFailoverServer(requestContext, failoverComponent, failoverServer.Id);
      }

      // Notify recorder
      if (associatedRecorderId != Guid.Empty)
      {
        // Guid.Empty means no recorder is associated, so no notification is sent.
        Integration.TryNotifyRecordingServerAsync(associatedRecorderId);
      }

      Integration.FireConfigurationChanged(requestContext, @"FailoverRecorder", failoverServer.Id,
        EventAction.Updated, failoverServer.Name);

      return failoverServer;
    }

    /// <summary>
    /// Deletes a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The id of the failover server to be deleted.</param>
    public static void DeleteFailoverServer(IGeminiRequestContext requestContext, string failoverServerId)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      Validation.CheckObjectId(ref failoverServerId, "failoverServerId", false);

      // Execute query
      Guid associatedRecorderId = QueryAssociatedRecorderId(requestContext, failoverServerId);

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        failoverComponent.DeleteFailoverServer(failoverServerId);
      }

      // Notify recorder
      if (associatedRecorderId != Guid.Empty)
      {
        Integration.TryNotifyRecordingServerAsync(associatedRecorderId);
      }

      Integration.FireConfigurationChanged(requestContext, @"FailoverRecorder", failoverServerId,
        EventAction.Deleted, string.Empty);
    }

    /// <summary>
    /// Sets the enabled state of a failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The id of the failover server.</param>
    /// <param name="enable">True to enable.</param>
    public static void SetEnabled(IGeminiRequestContext requestContext, string failoverServerId, bool enable)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      Validation.CheckObjectId(ref failoverServerId, "failoverServerId", false);

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        failoverComponent.SetEnabled(failoverServerId, enable);
      }

      // Enabling or disabling raises an Updated event with an empty name, since the server is not
      // reread here.
      Integration.FireConfigurationChanged(requestContext, @"FailoverRecorder", failoverServerId,
        EventAction.Updated, string.Empty);
    }

    /// <summary>
    /// Moves a failover server to another group.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The id of the failover server.</param>
    /// <param name="newParentId">The parent id to move to.</param>
    /// <param name="insertAtPosition">The new position.</param>
    public static void Move(IGeminiRequestContext requestContext, string failoverServerId, string newParentId, int insertAtPosition)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      Validation.CheckObjectId(ref failoverServerId, "failoverServerId", false);
      Validation.CheckObjectId(ref newParentId, "newParentId", false);

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        // Move raises no configuration change event and does not notify a recorder, unlike the
        // other write operations.
        failoverComponent.MoveToGroup(failoverServerId, newParentId, insertAtPosition);
      }
    }

    /// <summary>Queries the associated recorder id.</summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverServerId">The failover id.</param>
    /// <returns>The recorder id (Guid.Empty if no recorder is associated).</returns>
    private static Guid QueryAssociatedRecorderId(IGeminiRequestContext requestContext, string failoverServerId)
    {
      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        return failoverComponent.QueryAssociatedRecorderId(failoverServerId);
      }
    }

    /// <summary>
    /// Finds the failover server.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="failoverComponent">The failover server component.</param>
    /// <param name="failoverId">The failover server id.</param>
    /// <returns>The found failover server.</returns>
    private static FailoverServer FindFailoverServer(IGeminiRequestContext requestContext, IFailoverServerComponent failoverComponent, string failoverId)
    {
      // Disposal happens only when this method created the component; a component passed in stays
      // owned by the caller.
      bool localConnection = false;
      try
      {
        if (failoverComponent == null)
        {
          failoverComponent = requestContext.CreateFailoverServerComponent();
          localConnection = true;
        }
        return failoverComponent.QueryFailoverServer(failoverId);
      }
      finally
      {
        if (localConnection)
        {
          failoverComponent.Dispose();
        }
      }
    }

    /// <summary>
    /// Sets the recorder information.
    /// </summary>
    /// <param name="requestContext">The request context.</param>
    /// <param name="id">The recorderId.</param>
    /// <param name="clientEncryptionEnabled">if set to <c>true</c> [client encryption enabled].</param>
    /// <param name="webserverHostName">Name of the webserver host.</param>
    /// <param name="webserverPort">The webserver port.</param>
    /// <param name="version">The version string.</param>
    /// <param name="timeZone">The time zone. (IANA time zone representation)</param>
    internal static void SetRecorderInformation(IGeminiRequestContext requestContext, string id,
                                                bool? clientEncryptionEnabled,
                                                string webserverHostName, int? webserverPort,
                                                string version,
                                                string timeZone)
    {
      GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, @"RecordingServerFailover");

      requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.FailoverServer, @"GENERIC_WRITE", @"/");

      // Both nullable arguments must carry values, since .Value is read on them below and would
      // throw on null.
      Validation.CheckObjectId(id, "Id", false);
      Validation.CheckBooleanValue(clientEncryptionEnabled, "ClientEncryptionEnabled");
      Validation.CheckHostName(webserverHostName, "WebServerHostName");
      Validation.CheckIsPositive(webserverPort, "WebServerPort");
      Validation.CheckVersionString(version, "version");
      Validation.CheckStringNotNullOrWhiteSpace(timeZone, "timeZone");

      using (IFailoverServerComponent failoverComponent = requestContext.CreateFailoverServerComponent())
      {
        failoverComponent.SetRecorderInformation(id, clientEncryptionEnabled.Value, webserverHostName, webserverPort.Value, version, timeZone);
      }
    }
  }
}

/*
 * Wraps one management-server client connection and offers video-wall, view, view-group,
 * edge-storage, dashboard, failover, patrolling and device-property operations on top of it.
 * Connecting to a master site or a child site stores the live client in _vmoClient under
 * _connLockObject and starts a single background thread. LogOut stops that thread and swaps in the
 * not-connected placeholder. The Begin… video-wall commands only queue request objects; the
 * background thread drains the queue, runs each command against the server and raises RequestDone
 * for every request, whether it failed or not. Synchronous calls go through VmoClientInstance,
 * lock it, and turn server objects into client data types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.CommandApi;
using VideoOS.IdentityServer.Common;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.RemoteClient.Common.Interfaces;
using VideoOS.RemoteClient.Common.Login;
using VideoOS.RemoteClient.Common.Types;
using VideoOS.RemoteClient.Data.PTZ;
using VideoOS.RemoteClient.Data.VideoWall;
using VideoOS.RemoteClient.Data.ViewLayout;
using VideoOS.RemoteClient.Properties;
using VideoOS.RemoteClient.SharedComponent;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.Utilities.Validation;
using VideoOS.WebService.Common;
using VideoWall = VideoOS.RemoteClient.Data.VideoWall.VideoWall;
using Preset = VideoOS.RemoteClient.Data.VideoWall.Preset;

namespace VideoOS.Shared.ServerAPI.CommandService.VMO;
using AuthenticationType = VideoOS.RemoteClient.Common.Login.AuthenticationType;
using Preset = VideoOS.RemoteClient.Data.VideoWall.Preset;
using VmoClient = VideoOS.Management.VmoClient.VmoClient;

/// <summary>
/// Holds the connection state in _vmoClient, the command queue and the worker thread. A successful
/// connect call must come before the other members are useful, and LogOut or Dispose ends that
/// state.
/// </summary>
internal class VMOViewerClientFacade : IDisposable
{
  /// <summary>
  /// Thrown by GetMasterSlaves and GetSlaveSlaves when a site id turns up a second time during one
  /// walk of the site tree. GetServerStructure catches it and starts the walk again from scratch.
  /// </summary>
  private class SiteIdAlreadyReadException : Exception
  {
  }

  /// <summary>
  /// Signature of RequestDone. The request object it receives carries ErrorMessage and Exception
  /// when the command failed.
  /// </summary>
  internal delegate void RequestDoneEventHandler(RequestObject requestObject);

  /// <summary>
  /// Its string form is used as the display name of the synthetic private view group returned by
  /// GetViewGroup and GetViewGroups.
  /// </summary>
  private static readonly Guid _privateGroupIdentity = new Guid("F898DAC0-F1A3-4cde-8103-54A9F73DAFDD");

  /// <summary>
  /// A fixed alias id for the private view group. GetViewGroup, GetSubGroups and CreateGroup treat
  /// it the same as the server's own PrivateUserGroupId.
  /// </summary>
  private static readonly Guid _privateViewGroupXPCOId = new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176");

  /// <summary>
  /// The single worker created by StartServerRequestThread. It is only valid while _running is
  /// true.
  /// </summary>
  private Thread _requestThread;

  /// <summary>
  /// Volatile so that the worker loop sees the false written by LogOut without needing a lock. It
  /// also keeps StartServerRequestThread from starting a second worker.
  /// </summary>
  private volatile bool _running;

  private const string _customPropertyXmlDenifition = "CustomPropertyXmlDefinition";

  /// <summary>
  /// Starts as the not-connected placeholder rather than null, so IsConnected, LogOut and Dispose
  /// can call members on it before any connect has happened.
  /// </summary>
  private IVmoClient _vmoClient = VmoClient.VmoClientNotConnected;

  /// <summary>
  /// Synchronized because the Begin… methods enqueue from caller threads while ServerRequest
  /// dequeues on the worker thread.
  /// </summary>
  private readonly Queue _requests = Queue.Synchronized(new Queue());

  /// <summary>
  /// Auto-reset: each Set wakes at most one WaitOne in ServerRequest, and the worker also wakes by
  /// itself every second. EnqueueRequest and LogOut signal it.
  /// </summary>
  private readonly AutoResetEvent _resetEvent = new AutoResetEvent(initialState: false);

  /// <summary>
  /// Serializes connect and logout so two threads cannot each build and install a client at the
  /// same time.
  /// </summary>
  private readonly object _connLockObject = new object();

  /// <summary>
  /// Scratch list of the site ids already visited during one GetServerStructure walk. Each attempt
  /// clears it first.
  /// </summary>
  private readonly List<Guid> _serverIdList = new List<Guid>();

  /// <summary>
  /// Raised on the worker thread, once for each dequeued request, after that request has been run
  /// or has failed.
  /// </summary>
  internal event RequestDoneEventHandler RequestDone;

  public static string PrivateGroupIdentity => _privateGroupIdentity.ToString();

  public static string PrivateViewGroupXPCOId => _privateViewGroupXPCOId.ToString();

  private string PrivateViewGroupName => DomainAndUserName;

  /// <summary>
  /// Reads the logon name of whatever connection is current, so it changes after a reconnect. It is
  /// used as the user whose effective permissions are checked on view groups.
  /// </summary>
  internal string DomainAndUserName => _vmoClient.ServerConnection.LogOnName;

  public string ServerTimeZoneId
  {
    // Falls back to the local machine's time zone id when the server value cannot be read or is
    // empty. Any exception from the read is swallowed for that purpose.
    get
    {
      string text = null;
      try
      {
        text = _vmoClient.ManagementServer.TimeZone;
      }
      catch
      {
      }
      if (string.IsNullOrEmpty(text))
      {
        text = TimeZoneInfo.Local.Id;
      }
      return text;
    }
  }

  private IClientCredentials Credentials { get; }

  private static string CustomPropertyXmlDefinition => "CustomPropertyXmlDefinition";

  /// <summary>
  /// Credentials are fixed for the lifetime of the facade. Both connect methods pick their
  /// authentication path from them.
  /// </summary>
  internal VMOViewerClientFacade([NotNull] IClientCredentials credentials)
  {
    credentials.NullCheck("");
    Credentials = credentials;
  }

  /// <summary>
  /// Returns an already-completed task; all of the work runs synchronously inside the lock. If a
  /// connection is already open it returns true at once. Otherwise it logs out first, so any old
  /// worker thread is stopped before a new client replaces _vmoClient.
  /// </summary>
  internal Task<bool> ConnectMasterSiteAsync(Uri serverAddress, ITokenCache? identityTokenCache, IdpInfo? idpInfo, CancellationToken cancellationToken)
  {
    lock (_connLockObject)
    {
      if (IsConnected)
      {
        return Task.FromResult(result: true);
      }
      LogOut();
      IServerConnection serverConnection;
      switch (Credentials.ServerAuthentication)
      {
        case ServerAuthentication.OAuthSecure:
          // The secure and unsecure OAuth modes differ only in the HTTPS flag. Both use the identity
          // token cache instead of a name and password.
          serverConnection = new ServerConnection(serverAddress.Host, useHttps: true, identityTokenCache);
          break;
        case ServerAuthentication.OAuthUnsecure:
          serverConnection = new ServerConnection(serverAddress.Host, useHttps: false, identityTokenCache);
          break;
        case ServerAuthentication.LegacyBasic:
        case ServerAuthentication.LegacyWindows:
          serverConnection = new ServerConnection(serverAddress.Host, Credentials.DomainAndUserName, Credentials.Password);
          break;
        case ServerAuthentication.LegacyWindowsCurrentUser:
          serverConnection = new ServerConnection(serverAddress.Host);
          break;
        default:
          throw new NotImplementedException(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "Unknown Credentials.ServerAuthentication: {0}", Credentials.ServerAuthentication));
      }
      // Only the host is taken from the address when the connection is built, so the port has to
      // be copied across separately.
      serverConnection.ServerPort = serverAddress.Port;
      // After LogOut this is normally the placeholder, but disposing it keeps the swap correct
      // whatever client was stored.
      _vmoClient.Dispose();
      _vmoClient = new global::VideoOS.Management.VmoClient.VmoClient(serverConnection);
      _vmoClient.ServerConnection.Connect();
      // Registers this server's token cache as the home site only once per management-server id,
      // and only when identity-provider info was supplied. ConnectChildSiteAsync later looks up
      // this home entry for token exchange.
      if (_vmoClient.ServerConnection.TokenCache != null && !SiteTokenCacheStore.Instance.Contains(_vmoClient.ManagementServer.Id) && idpInfo != null)
      {
        SiteTokenCacheStore.Instance.Add(new SiteTokenCacheStoreItem(_vmoClient.ManagementServer.Id, _vmoClient.ManagementServer.Addresses.Select((Address s) => s.ServerUrl), _vmoClient.ServerConnection.ServerUri, _vmoClient.ServerConnection.TokenCache, idpInfo, homeSite: true));
      }
      // Connect may return without opening the connection, so the result is taken from
      // IsConnected. The worker thread is started only on success.
      if (IsConnected)
      {
        StartServerRequestThread(serverAddress.Host);
        return Task.FromResult(result: true);
      }
      return Task.FromResult(result: false);
    }
  }

  /// <summary>
  /// Runs in three phases: check and log out under the lock, connect outside it (the token refresh
  /// awaits, and a lock cannot be held across an await), then decide under the lock again. Returns
  /// the connected server URI, or false with null when the connection did not open.
  /// </summary>
  internal async Task<(bool ConnectSuccessful, Uri? ServersUri)> ConnectChildSiteAsync(ISite site, bool allowUnsecureConnection, CancellationToken cancellationToken)
  {
    lock (_connLockObject)
    {
      if (IsConnected)
      {
        return (ConnectSuccessful: true, ServersUri: _vmoClient.ServerConnection.ServerUri);
      }
      LogOut();
    }
    ISiteConnectionResult conn = null;
    // The connector is built over the shared SiteTokenCacheStore, so the OpenID branch can use the
    // home entry that ConnectMasterSiteAsync registered.
    ISiteConnector siteConnector = new SiteConnectorFactory(SiteTokenCacheStore.Instance, new ClientTokenSettings("VmsClient")).Create();
    switch (Credentials.AuthenticationType)
    {
      case AuthenticationType.Basic:
      case AuthenticationType.Windows:
        SiteConnectionInfoWindows siteConnectionInfo2 = new SiteConnectionInfoWindows(site, allowUnsecureConnection, Credentials.NetworkCredential);
        conn = siteConnector.GetSiteConnection(new SiteConnectionInfo(siteConnectionInfo2));
        break;
      // Needs a home entry in the store. Without one this throws InvalidOperationException before
      // any network call is made. The refreshed token's raw JWT is what gets exchanged for access
      // to the child site.
      case AuthenticationType.OpenIdTokenExchange:
      {
        SiteTokenCacheStoreItem home = SiteTokenCacheStore.Instance.GetHome();
        if (home == null)
        {
          throw new InvalidOperationException("Master tokenCache not set in store");
        }
        JwtSecurityToken authorizationToken = await home.TokenCache.RefreshToken(cancellationToken);
        SiteConnectionInfoTokenExchange siteConnectionInfo = new SiteConnectionInfoTokenExchange(site, allowUnsecureConnection, authorizationToken.RawData);
        conn = siteConnector.GetSiteConnection(new SiteConnectionInfo(siteConnectionInfo));
        break;
      }
      default:
        throw new NotImplementedException(string.Format(global::System.Globalization.CultureInfo.CurrentCulture, "Unknown Credentials.InitialServerAuthentication: {0}", Credentials.AuthenticationType));
    }
    // Another caller may have connected while this one was awaiting. In that case the newly made
    // connection is closed and disposed, and the existing one is reported instead.
    lock (_connLockObject)
    {
      if (IsConnected)
      {
        try
        {
          IVmoClient? vmoClient = conn.VmoClient;
          if (vmoClient != null)
          {
            vmoClient.ServerConnection.Disconnect();
          }
        }
        catch (NullReferenceException)
        {
        }
        conn?.VmoClient?.Dispose();
        return (ConnectSuccessful: true, ServersUri: _vmoClient.ServerConnection.ServerUri);
      }
      // Only a result that succeeded, carries a client and has an open connection is adopted.
      // Anything else leaves the placeholder in place.
      if (conn.IsSuccess && conn.VmoClient != null && conn.VmoClient.ServerConnection.IsOpen)
      {
        _vmoClient = conn.VmoClient;
        StartServerRequestThread(site.Name);
        return (ConnectSuccessful: true, ServersUri: conn.ServerAddress);
      }
      _vmoClient = VmoClient.VmoClientNotConnected;
      // A refusal caused by the unsecure-connection rule is rethrown so the caller can tell it
      // apart from an ordinary failure, which returns false.
      if (conn.HighPriorityException?.ExceptionFound is UnsecureConnectionNotAllowedException ex)
      {
        throw ex;
      }
      return (ConnectSuccessful: false, ServersUri: null);
    }
  }

  /// <summary>
  /// Stops the worker by clearing _running and signalling the event, so the thread wakes out of its
  /// one-second wait. It then waits at most 5 seconds for the thread to end. After that it
  /// disconnects, disposes the client and installs the placeholder.
  /// </summary>
  internal void LogOut()
  {
    lock (_connLockObject)
    {
      if (_running)
      {
        _running = false;
        _resetEvent.Set();
        _requestThread.Join(5000);
      }
      if (IsConnected)
      {
        try
        {
          // A NullReferenceException while disconnecting is ignored so the dispose and the reset
          // below still run.
          _vmoClient.ServerConnection.Disconnect();
        }
        catch (NullReferenceException)
        {
        }
      }
      _vmoClient.Dispose();
      _vmoClient = VmoClient.VmoClientNotConnected;
    }
  }

  public bool IsConnected
  {
    get
    {
      // The placeholder or a disposed client may expose no connection, and that case counts as not
      // connected.
      if (_vmoClient.ServerConnection != null)
      {
        return _vmoClient.ServerConnection.IsOpen;
      }
      return false;
    }
  }

  public bool CanClientLogin
  {
    get
    {
      if (IsConnected)
      {
        try
        {
          if (Credentials.AuthenticationType == AuthenticationType.OpenIdTokenExchange)
          {
            return _vmoClient.ManagementServer.SecuritySection.ClientLogOnSupported(ClientType.SmartClient);
          }
          return _vmoClient.ManagementServer.SecuritySection.ClientLogOnSupported(ClientType.SmartClient, Credentials.DomainAndUserName);
        }
        catch (NotSupportedException)
        {
        }
      }
      return true;
    }
  }

  /// <summary>
  /// Returns at once. The preset is activated later on the worker thread, and the result arrives
  /// through RequestDone.
  /// </summary>
  internal void BeginActivatePreset(Guid videoWallId, Guid presetId)
  {
    ActivatePresetRequestObject requestObject = new ActivatePresetRequestObject(videoWallId, presetId);
    EnqueueRequest(requestObject);
  }

  internal void BeginChangeViewLayout(Guid videoWallId, Guid monitorId, Guid layoutId)
  {
    ChangeViewLayoutRequestObject requestObject = new ChangeViewLayoutRequestObject(videoWallId, monitorId, layoutId);
    EnqueueRequest(requestObject);
  }

  /// <summary>
  /// The position is zero-based. ServerRequest drops out-of-range positions without an error.
  /// </summary>
  internal void BeginClearViewItem(Guid videoWallId, Guid monitorId, int position)
  {
    ClearViewItemRequestObject requestObject = new ClearViewItemRequestObject(videoWallId, monitorId, position);
    EnqueueRequest(requestObject);
  }

  /// <summary>
  /// xmlState is passed unchanged to the monitor on the worker thread. A NotSupportedException from
  /// the server is swallowed there.
  /// </summary>
  internal void BeginSetMonitorState(Guid videoWallId, Guid monitorId, string xmlState)
  {
    SetMonitorStateObject requestObject = new SetMonitorStateObject(videoWallId, monitorId, xmlState);
    EnqueueRequest(requestObject);
  }

  internal void BeginClearView(Guid videoWallId, Guid monitorId)
  {
    ClearViewRequestObject requestObject = new ClearViewRequestObject(videoWallId, monitorId);
    EnqueueRequest(requestObject);
  }

  internal void BeginSetView(Guid videoWallId, Guid monitorId, Guid viewId)
  {
    SetViewRequestObject requestObject = new SetViewRequestObject(videoWallId, monitorId, viewId);
    EnqueueRequest(requestObject);
  }

  /// <summary>
  /// Only a single view-item XML is sent, wrapped in a one-element array at the given position.
  /// </summary>
  internal void BeginSetViewItemOnMonitor(Guid videoWallId, Guid monitorId, string viewItemXml, int position)
  {
    SetViewItemOnMonitorRequestObject requestObject = new SetViewItemOnMonitorRequestObject(videoWallId, monitorId, viewItemXml, position);
    EnqueueRequest(requestObject);
  }

  /// <summary>
  /// For servers with a major version above 7, each read builds a new client object over the
  /// existing connection. For older servers the stored client itself is returned. Callers use the
  /// returned object as their lock target.
  /// </summary>
  public IVmoClient VmoClientInstance
  {
    get
    {
      if (_vmoClient.ServerConnection.ServerVersion.Major > 7)
      {
        global::VideoOS.Management.VmoClient.VmoClient vmoClient = new global::VideoOS.Management.VmoClient.VmoClient(_vmoClient.ServerConnection);
        return vmoClient;
      }
      return _vmoClient;
    }
  }

  public string DomainAndUsername => _vmoClient.ServerConnection.LogOnName;

  /// <summary>
  /// Flattens every layout group into a list of layouts that each point at a client-side copy of
  /// its group. Layouts with empty definition XML are skipped.
  /// </summary>
  internal List<ViewLayoutData> GetViewLayouts()
  {
    List<ViewLayoutData> list = new List<ViewLayoutData>();
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      foreach (VideoOS.Management.VmoClient.ViewLayoutGroup viewLayoutGroup in vmoClientInstance.ManagementServer.ViewLayoutGroups)
      {
        VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup parent = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup
        {
          Id = viewLayoutGroup.Id,
          Name = viewLayoutGroup.Name
        };
        foreach (global::VideoOS.Management.VmoClient.ViewLayout viewLayout in viewLayoutGroup.ViewLayouts)
        {
          string definitionXml = viewLayout.DefinitionXml;
          if (string.IsNullOrEmpty(definitionXml))
          {
            continue;
          }
          // The stored definition XML is deserialized straight into the client's ViewLayout type.
          // Setting XmlResolver to null stops the reader from fetching external resources named in
          // the XML.
          XmlSerializer xmlSerializer = new XmlSerializer(typeof(VideoOS.RemoteClient.Data.ViewLayout.ViewLayout));
          StringReader input = new StringReader(definitionXml);
          XmlTextReader xmlTextReader = new XmlTextReader(input);
          xmlTextReader.XmlResolver = null;
          VideoOS.RemoteClient.Data.ViewLayout.ViewLayout viewLayout2 = xmlSerializer.Deserialize(xmlTextReader) as VideoOS.RemoteClient.Data.ViewLayout.ViewLayout;
          xmlTextReader.Close();
          input.Close();
          // The first argument is null here, so these entries carry no layout id.
          ViewLayoutData item = new ViewLayoutData(null, viewLayout.Name, viewLayout2, parent);
          list.Add(item);
        }
      }
    }
    return list;
  }

  /// <summary>
  /// Builds full walls, each with every monitor and with only those presets the user may operate. A
  /// preset needs both Read and Operate to be included (see GetPresetPermission), so presets that
  /// are only readable are left out.
  /// </summary>
  internal List<VideoWall> GetVideoWalls()
  {
    List<VideoWall> list = new List<VideoWall>();
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        foreach (global::VideoOS.Management.VmoClient.VideoWall vw in vmoClientInstance.ManagementServer.VideoWalls)
        {
          VideoWall videoWall = CreateVideoWallObject(vw);
          foreach (global::VideoOS.Management.VmoClient.Monitor monitor in vw.Monitors)
          {
            VideoOS.RemoteClient.Data.VideoWall.Monitor monitor2 = CreateMonitorObject(vmoClientInstance, videoWall, monitor);
            videoWall.Monitors.Add(monitor2);
          }
          foreach (global::VideoOS.Management.VmoClient.VideoWallPreset vmoVideoWallPreset in vw.VideoWallPresets)
          {
            GetPresetPermission(vmoClientInstance, vmoVideoWallPreset, out var readAllowed, out var writeAllowed);
            if (writeAllowed)
            {
              Preset preset = CreatePresetObject(vmoClientInstance, vmoVideoWallPreset, videoWall);
              videoWall.Presets.Add(preset);
            }
          }
          list.Add(videoWall);
        }
      }
    }
    return list;
  }

  /// <summary>
  /// Despite the plural name, this returns a single wall and without its monitors or presets. It
  /// returns null when the server has no walls or the id is unknown.
  /// </summary>
  internal VideoWall? GetVideoWalls(Guid id)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.VideoWall videoWall = vmoClientInstance.ManagementServer.VideoWalls[id];
        if (videoWall != null)
        {
          return CreateVideoWallObject(videoWall);
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Copies only id, name, width and height from the server onto the given object. Unknown ids are
  /// ignored.
  /// </summary>
  internal void UpdateVideoWall(VideoWall videoWall)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.VideoWall videoWallSource = vmoClientInstance.ManagementServer.VideoWalls[videoWall.Id];
        if (videoWallSource != null)
        {
          UpdateVideoWallObject(videoWall, videoWallSource);
        }
      }
    }
  }

  /// <summary>
  /// The monitor is returned with VideoWall.NotAnObject as its parent because the wall itself is
  /// not loaded here.
  /// </summary>
  internal VideoOS.RemoteClient.Data.VideoWall.Monitor? GetVideoWallMonitor(Guid videoWallId, Guid monitorId)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.Monitor monitor = null;
        global::VideoOS.Management.VmoClient.VideoWall videoWall = vmoClientInstance.ManagementServer.VideoWalls[videoWallId];
        if (videoWall != null)
        {
          monitor = videoWall.Monitors[monitorId];
        }
        if (monitor != null)
        {
          return CreateMonitorObject(vmoClientInstance, VideoWall.NotAnObject, monitor);
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Refreshes an existing client monitor in place with geometry, state and permission. Its
  /// ViewData is left untouched.
  /// </summary>
  internal void UpdateMonitor(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitorToUpdate)
  {
    if (monitorToUpdate == null)
    {
      throw new ArgumentNullException("monitorToUpdate");
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.Monitor monitor = null;
        global::VideoOS.Management.VmoClient.VideoWall videoWall = vmoClientInstance.ManagementServer.VideoWalls[videoWallId];
        if (videoWall != null)
        {
          monitor = videoWall.Monitors[monitorToUpdate.Id];
        }
        if (monitor != null)
        {
          UpdateMonitorObject(vmoClientInstance, monitorToUpdate, monitor);
        }
      }
    }
  }

  /// <summary>
  /// Refreshes only the view XML and the runtime state of the given monitor. It does nothing when
  /// the wall or the monitor cannot be found.
  /// </summary>
  internal void UpdateMonitorViewAndState(Guid videoWallId, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.VideoWall videoWall = vmoClientInstance.ManagementServer.VideoWalls[videoWallId];
        if (videoWall != null)
        {
          global::VideoOS.Management.VmoClient.Monitor monitor2 = videoWall.Monitors[monitor.Id];
          if (monitor2 != null)
          {
            global::VideoOS.Management.VmoClient.View view = monitor2.View;
            if (view != null)
            {
              // Re-reads the view until it is consistent with its items before the XML is built
              // from them.
              SecureViewRefresh(view);
              if (!view.IsDeleted && !string.IsNullOrEmpty(view.DefinitionXml))
              {
                global::VideoOS.Common.SharedComponent.ViewData viewData = global::VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(view.DefinitionXml);
                viewData.Id = view.Id;
                int num = 0;
                // Items are numbered in enumeration order. For example, the third item enumerated
                // is stored at index 2 with its own id, so the rebuilt XML keeps the server's item
                // ids.
                foreach (global::VideoOS.Management.VmoClient.ViewItem viewItem in view.ViewItems)
                {
                  viewData.SetViewItemData(num, viewItem.DefinitionXml);
                  viewData.ViewItemsInfo[num].ViewItemData.Id = viewItem.Id;
                  num++;
                }
                monitor.ViewData = viewData.GetFullXML();
              }
            }
            // A state that deserializes to NotAnObject, or that fails to deserialize, is shown as
            // live.
            try
            {
              MonitorState monitorState = VideoOS.RemoteClient.Data.VideoWall.MonitorState.Deserialize(monitor2.State);
              monitor.RuntimeState = ((monitorState == VideoOS.RemoteClient.Data.VideoWall.MonitorState.NotAnObject) ? new MonitorLiveState() : monitorState);
              return;
            }
            catch (MonitorStateException)
            {
              monitor.RuntimeState = new MonitorLiveState();
              return;
            }
          }
        }
      }
    }
  }

  /// <summary>
  /// The returned preset's parent is the caller's wall object, not a new copy.
  /// </summary>
  internal Preset? GetVideoWallPreset(VideoWall videoWall, Guid presetId)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.VideoWallPreset videoWallPreset = null;
        global::VideoOS.Management.VmoClient.VideoWall videoWall2 = vmoClientInstance.ManagementServer.VideoWalls[videoWall.Id];
        if (videoWall2 != null)
        {
          videoWallPreset = videoWall2.VideoWallPresets[presetId];
        }
        if (videoWallPreset != null)
        {
          return CreatePresetObject(vmoClientInstance, videoWallPreset, videoWall);
        }
      }
    }
    return null;
  }

  /// <summary>
  /// Updates name and permission of the given preset from the server copy found under that wall.
  /// </summary>
  internal void UpdateVideoWallPreset(Guid videoWallId, Preset preset)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      if (vmoClientInstance.ManagementServer.VideoWalls != null)
      {
        global::VideoOS.Management.VmoClient.VideoWallPreset videoWallPreset = null;
        videoWallPreset = vmoClientInstance.ManagementServer.VideoWalls[videoWallId].VideoWallPresets[preset.Id];
        if (videoWallPreset != null)
        {
          UpdatePresetObject(vmoClientInstance, preset, videoWallPreset);
        }
      }
    }
  }

  /// <summary>
  /// Returns null when disconnected. The alias private id returns a synthetic group that is never
  /// read-only. Other ids are read fresh from the server. A group is read-only unless the user
  /// holds Edit, Delete and Operate on it together.
  /// </summary>
  public ViewGroupData? GetViewGroup(Guid viewGroupId)
  {
    if (!IsConnected)
    {
      return null;
    }
    if (viewGroupId.Equals(_privateViewGroupXPCOId))
    {
      return new ViewGroupData(_privateViewGroupXPCOId, _privateGroupIdentity.ToString(), string.Empty, readOnly: false, DateTime.MinValue);
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      PublicViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<PublicViewGroup>(viewGroupId, refreshCachedObjects: true);
      PublicViewGroupPermissionSet publicViewGroupPermissionSet = objectById.EffectivePermissions(DomainAndUserName);
      bool accessControlled = publicViewGroupPermissionSet.Edit && publicViewGroupPermissionSet.Delete && publicViewGroupPermissionSet.Operate;
      return new ViewGroupData(objectById.Id, objectById.Name, string.Empty, !accessControlled, DateTime.MinValue);
    }
  }

  /// <summary>
  /// The first entry is always the private group, using the server's private-group id and the fixed
  /// private identity as its name. Public groups follow. The flag passed as read-only is true when
  /// any one of Edit, Delete or Operate is missing, which matches the rule in GetViewGroup.
  /// </summary>
  public IList<ViewGroupData> GetViewGroups()
  {
    List<ViewGroupData> list = new List<ViewGroupData>();
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      Guid privateUserGroupGuid = new Guid(vmoClientInstance.ManagementServer.PrivateUserGroupId);
      ViewGroupData item = new ViewGroupData(privateUserGroupGuid, _privateGroupIdentity.ToString(), string.Empty, readOnly: false, DateTime.MinValue);
      list.Add(item);
      foreach (PublicViewGroup publicViewGroup in vmoClientInstance.ManagementServer.PublicViewGroups)
      {
        PublicViewGroupPermissionSet publicViewGroupPermissionSet = publicViewGroup.EffectivePermissions(DomainAndUserName);
        bool accessControlled = !publicViewGroupPermissionSet.Edit || !publicViewGroupPermissionSet.Delete || !publicViewGroupPermissionSet.Operate;
        ViewGroupData item2 = new ViewGroupData(publicViewGroup.Id, publicViewGroup.Name, publicViewGroup.Description, accessControlled, publicViewGroup.LastModified);
        list.Add(item2);
      }
    }
    return list;
  }

  /// <summary>
  /// The display text comes from the CustomPropertyXmlDefinition custom property rather than from
  /// the group name.
  /// </summary>
  public GroupData? GetGroup(Guid groupId)
  {
    if (!IsConnected)
    {
      return null;
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(groupId, refreshCachedObjects: true);
      return new GroupData(objectById.Id, objectById.CustomProperties["CustomPropertyXmlDefinition"], objectById.Description, objectById.LastModified);
    }
  }

  /// <summary>
  /// Both private ids, the alias and the server's own, map to the server's top-level private
  /// groups. For any other id the parent's runtime type decides whether private or public children
  /// are queried, because the two kinds live in separate hierarchies.
  /// </summary>
  public IList<GroupData> GetSubGroups(Guid groupId)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup[] subGroups = null;
      if (groupId.Equals(_privateViewGroupXPCOId) || groupId.Equals(new Guid(vmoClientInstance.ManagementServer.PrivateUserGroupId)))
      {
        ViewGroup[] array = vmoClientInstance.ManagementServer.PrivateViewGroups.ToArray();
        subGroups = array;
      }
      else
      {
        ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(groupId, refreshCachedObjects: false);
        Type type = objectById.GetType();
        if (type == typeof(PrivateViewGroup))
        {
          ViewGroup[] array = vmoClientInstance.Repositories.GetObjectsByParentId<PrivateViewGroup, PrivateViewGroup>(groupId, refreshCachedObjects: false);
          subGroups = array;
        }
        else
        {
          ViewGroup[] array = vmoClientInstance.Repositories.GetObjectsByParentId<PublicViewGroup, PublicViewGroup>(groupId, refreshCachedObjects: false);
          subGroups = array;
        }
      }
      return subGroups.Select((ViewGroup pvg) => new GroupData(pvg.Id, pvg.CustomProperties["CustomPropertyXmlDefinition"], pvg.Description, pvg.LastModified)).ToList();
    }
  }

  /// <summary>
  /// Always queries with PublicViewGroup as the parent type, reads from the cache without
  /// refreshing, and copies each view's items in their stored order.
  /// </summary>
  public IList<ViewData> GetViews(Guid groupId)
  {
    List<ViewData> list = new List<ViewData>();
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      View[] array = vmoClientInstance.Repositories.GetObjectsByParentId<global::VideoOS.Management.VmoClient.PublicViewGroup, global::VideoOS.Management.VmoClient.View>(groupId, refreshCachedObjects: false);
      foreach (View view in array)
      {
        IList<ViewItemData> viewItems = view.ViewItems.Select((VideoOS.Management.VmoClient.ViewItem viewItem) => new ViewItemData(viewItem.Id, viewItem.DefinitionXml)).ToList();
        ViewData item = new ViewData(view.Id, view.DefinitionXml, viewItems);
        list.Add(item);
      }
    }
    return list;
  }

  /// <summary>
  /// Returns null when disconnected. Otherwise the view is refreshed from the server before it is
  /// copied.
  /// </summary>
  public ViewData? GetView(Guid viewId)
  {
    if (!IsConnected)
    {
      return null;
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      View objectById = vmoClientInstance.Repositories.GetObjectById<View>(viewId, refreshCachedObjects: true);
      IList<ViewItemData> viewItems = objectById.ViewItems.Select((VideoOS.Management.VmoClient.ViewItem viewItem) => new ViewItemData(viewItem.Id, viewItem.DefinitionXml)).ToList();
      return new ViewData(objectById.Id, objectById.DefinitionXml, viewItems);
    }
  }

  /// <summary>
  /// Rejects a view with no items by throwing InvalidArgumentException. Each item keeps the id and
  /// XML supplied by the caller, and the view is created under the given group with the caller's
  /// view id.
  /// </summary>
  internal void CreateView(Guid parentId, ViewData viewData)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(parentId, refreshCachedObjects: false);
      if (viewData.ViewItems.Count == 0)
      {
        throw new InvalidArgumentException("No viewitems found on view.");
      }
      List<CustomViewItem> list = new List<CustomViewItem>();
      foreach (ViewItemData viewItem in viewData.ViewItems)
      {
        CustomViewItem customViewItem = new CustomViewItem(viewItem.Id);
        customViewItem.DefinitionXml = viewItem.Xml;
        list.Add(customViewItem);
      }
      VideoOS.Management.VmoClient.View obj = new VideoOS.Management.VmoClient.View(objectById, viewData.Id, list.ToArray())
      {
        Name = viewData.DisplayName,
        DefinitionXml = viewData.Xml
      };
      obj.Create();
    }
  }

  /// <summary>
  /// A parent that is either private id creates a top-level private group. Otherwise the child
  /// takes its parent's kind: a private parent gives a private child, and any other parent is
  /// treated as public.
  /// </summary>
  internal void CreateGroup(Guid parentId, GroupData groupData)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup obj;
      if (parentId.Equals(_privateViewGroupXPCOId) || parentId.Equals(new Guid(vmoClientInstance.ManagementServer.PrivateUserGroupId)))
      {
        obj = new PrivateViewGroup(vmoClientInstance.ManagementServer, groupData.DisplayName, groupData.Id);
      }
      else
      {
        ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(parentId, refreshCachedObjects: false);
        obj = ((objectById as PrivateViewGroup != null) ? new PrivateViewGroup(objectById as PrivateViewGroup, groupData.DisplayName, groupData.Id) : new PublicViewGroup(objectById as PublicViewGroup, groupData.DisplayName, groupData.Id));
      }
      // The client's group XML is stored in the custom property that GetGroup and GetSubGroups
      // read back.
      obj.CustomProperties["CustomPropertyXmlDefinition"] = groupData.Xml;
      obj.Create();
    }
  }

  /// <summary>
  /// Overwrites both name and custom XML, then always sends an update.
  /// </summary>
  internal void UpdateGroup(GroupData groupData)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(groupData.Id, refreshCachedObjects: false);
      objectById.Name = groupData.DisplayName;
      objectById.CustomProperties["CustomPropertyXmlDefinition"] = groupData.Xml;
      objectById.Update();
    }
  }

  /// <summary>
  /// Sends updates only for what changed. Server items are matched to the caller's items by
  /// position, so viewData must hold at least as many items as the stored view. For example, with
  /// four stored items where only item 2 has a new id, item 2 gets ChangeId and an Update, and the
  /// view itself is updated only if its name or XML also differ. Extra caller items beyond the
  /// stored count are ignored.
  /// </summary>
  internal void UpdateView(ViewData viewData)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      View objectById = vmoClientInstance.Repositories.GetObjectById<View>(viewData.Id, refreshCachedObjects: true);
      bool flag = false;
      if (!objectById.Name.Equals(viewData.DisplayName))
      {
        objectById.Name = viewData.DisplayName;
        flag = true;
      }
      if (!objectById.DefinitionXml.Equals(viewData.Xml))
      {
        objectById.DefinitionXml = viewData.Xml;
        flag = true;
      }
      int num = 0;
      // Copies the item collection before the loop so ChangeId cannot disturb the enumeration.
      List<VideoOS.Management.VmoClient.ViewItem> list = new List<VideoOS.Management.VmoClient.ViewItem>(objectById.ViewItems);
      foreach (VideoOS.Management.VmoClient.ViewItem item in list)
      {
        bool flag2 = false;
        ViewItemData viewItemData = viewData.ViewItems[num++];
        if (!item.Id.Equals(viewItemData.Id))
        {
          item.ChangeId(viewItemData.Id);
          flag2 = true;
        }
        if (!item.DefinitionXml.Equals(viewItemData.Xml))
        {
          item.DefinitionXml = viewItemData.Xml;
          flag2 = true;
        }
        if (flag2)
        {
          item.Update();
        }
      }
      if (flag)
      {
        objectById.Update();
      }
    }
  }

  /// <summary>
  /// Deletes by id from the cached object without refreshing it first.
  /// </summary>
  internal void DeleteView(Guid id)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      View objectById = vmoClientInstance.Repositories.GetObjectById<View>(id, refreshCachedObjects: false);
      objectById.Delete();
    }
  }

  internal void DeleteGroup(Guid id)
  {
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      ViewGroup objectById = vmoClientInstance.Repositories.GetObjectById<ViewGroup>(id, refreshCachedObjects: false);
      objectById.Delete();
    }
  }

  /// <summary>
  /// Builds the site tree from the management server down through attached child sites, making up
  /// to 10 attempts. An attempt that meets a repeated site id is thrown away and retried. If the
  /// first two attempts hit a duplicate and the third walks cleanly, the third tree is returned.
  /// After 10 failed attempts, or on any other exception, the result is null.
  /// </summary>
  internal ServerInfo? GetServerStructure()
  {
    try
    {
      ServerInfo serverInfo = null;
      int num = 10;
      int num2 = 0;
      bool flag = false;
      while (!flag && num2 < num)
      {
        num2++;
        _serverIdList.Clear();
        serverInfo = new ServerInfo(new ServerSiteCorporate(_vmoClient.ManagementServer));
        _serverIdList.Add(serverInfo.Id);
        try
        {
          GetMasterSlaves(ref serverInfo);
          flag = true;
        }
        catch (SiteIdAlreadyReadException)
        {
          serverInfo = null;
        }
      }
      return serverInfo;
    }
    catch
    {
    }
    return null;
  }

  /// <summary>
  /// Asks the recording device to fetch stored footage for the given time span from edge storage.
  /// It returns null when the device id is not found, and an unauthorized error becomes
  /// CommandAPIUnauthorizedException.
  /// </summary>
  public RequestEdgeStorageTask CreateEdgeStorageRetrieval(Guid recorderId, Guid deviceId, DateTime startTime, DateTime endTime, string metadata)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        global::VideoOS.Management.VmoClient.RecordingDevice objectById = vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.RecordingDevice>(deviceId, refreshCachedObjects: true);
        if (objectById != null)
        {
          return objectById.RequestEdgeStorageRetrieval(startTime, endTime, metadata);
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return null;
  }

  /// <summary>
  /// Loads every task and picks the first with a matching id, or null if none matches.
  /// </summary>
  public RequestEdgeStorageTask GetEdgeStorageTask(long taskId)
  {
    return GetAllEdgeStorageTasks().FirstOrDefault((RequestEdgeStorageTask i) => i.Id == taskId);
  }

  /// <summary>
  /// Servers with a major version below 6 yield an empty list. Otherwise the tasks of every
  /// recording server are loaded and only edge-storage retrieval tasks are kept.
  /// </summary>
  public IEnumerable<RequestEdgeStorageTask>? GetAllEdgeStorageTasks()
  {
    List<RequestEdgeStorageTask> list = new List<RequestEdgeStorageTask>();
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ServerConnection.ServerVersion.Major >= 6)
        {
          IEnumerable<RequestEdgeStorageTask> value = from r in vmoClientInstance.ManagementServer.RecordingServers.SelectMany((global::VideoOS.Management.VmoClient.RecordingServer r) => r.LoadTasks()).OfType<RequestEdgeStorageTask>()
            select r;
          list.AddRange(value);
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return list;
  }

  /// <summary>
  /// Stops every task carrying the id, which is at most one when ids are unique. An unknown id does
  /// nothing.
  /// </summary>
  internal void StopEdgeRetrievalTask(long taskId)
  {
    try
    {
      foreach (RequestEdgeStorageTask item in from i in GetAllEdgeStorageTasks()
        where i.Id == taskId
        select i)
      {
        item.Stop();
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  /// <summary>
  /// Uses the stored client directly, without VmoClientInstance or a lock.
  /// </summary>
  internal bool IsPermittedTimeBasedAction(string action, string objectId)
  {
    return _vmoClient.ManagementServer.SecuritySection.IsPermittedTimeBasedAction(action, objectId);
  }

  /// <summary>
  /// Returns an empty string when the feature is not licensed, so callers cannot tell that case
  /// apart from an empty parameter value.
  /// </summary>
  public string GetFeatureParameterValue(string featureName, string parameterName)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ManagementServer.IsFeatureLicensed(featureName))
        {
          return vmoClientInstance.ManagementServer.GetFeatureParameterValue(featureName, parameterName);
        }
        return string.Empty;
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  /// <summary>
  /// Dashboards exist only on servers with a major version of 8 or above. Older servers, or a null
  /// collection, give an empty list.
  /// </summary>
  internal List<ISystemDashboard> GetSystemDashboards()
  {
    List<ISystemDashboard> list = new List<ISystemDashboard>();
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ServerConnection.ServerVersion.Major >= 8 && vmoClientInstance.ManagementServer.SystemDashboardConfigurations != null)
        {
          global::VideoOS.Management.VmoClient.SystemDashboardConfigurationCollection systemDashboardConfigurations = vmoClientInstance.ManagementServer.SystemDashboardConfigurations;
          if (systemDashboardConfigurations != null)
          {
            foreach (global::VideoOS.Management.VmoClient.SystemDashboardConfiguration vmoDashboard in systemDashboardConfigurations)
            {
              list.Add(CreateSystemDashboardObject(vmoDashboard));
            }
          }
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return list;
  }

  /// <summary>
  /// The ids are passed through to the server query unchanged. Servers below major version 8 give
  /// an empty list.
  /// </summary>
  internal List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByIds(string[] ids)
  {
    List<ISystemDashboardStateSource> list = new List<ISystemDashboardStateSource>();
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ServerConnection.ServerVersion.Major >= 8)
        {
          global::VideoOS.Management.VmoClient.SystemMonitorStateSource[] array = vmoClientInstance.ManagementServer.QuerySystemMonitorStateSourcesByIds(ids);
          foreach (global::VideoOS.Management.VmoClient.SystemMonitorStateSource vmoDashboardSources in array)
          {
            list.Add(CreateSystemDashboarStateSourcesdObject(vmoDashboardSources));
          }
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return list;
  }

  /// <summary>
  /// Works like the id query above but filters by state-source type.
  /// </summary>
  internal List<ISystemDashboardStateSource> GetSystemMonitorStateSourcesByTypes(string[] types)
  {
    List<ISystemDashboardStateSource> list = new List<ISystemDashboardStateSource>();
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ServerConnection.ServerVersion.Major >= 8)
        {
          global::VideoOS.Management.VmoClient.SystemMonitorStateSource[] array = vmoClientInstance.ManagementServer.QuerySystemMonitorStateSourcesByTypes(types);
          foreach (global::VideoOS.Management.VmoClient.SystemMonitorStateSource vmoDashboardSources in array)
          {
            list.Add(CreateSystemDashboarStateSourcesdObject(vmoDashboardSources));
          }
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return list;
  }

  /// <summary>
  /// Collects the top-level failover servers, then every server inside each group and its nested
  /// groups. The same server may be gathered more than once through these two paths;
  /// FailoverComparer decides which entries count as duplicates. Servers below major version 8 give
  /// an empty result.
  /// </summary>
  internal IEnumerable<FailoverServerInfo> GetAllFailoverServers()
  {
    List<FailoverServerInfo> list = new List<FailoverServerInfo>();
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        if (vmoClientInstance.ServerConnection.ServerVersion.Major >= 8)
        {
          foreach (global::VideoOS.Management.VmoClient.FailoverServer failoverServer in vmoClientInstance.ManagementServer.FailoverServers)
          {
            list.Add(new FailoverServerInfo(failoverServer.Id, failoverServer.Name, failoverServer.Enabled));
          }
          global::VideoOS.Management.VmoClient.FailoverServerGroupCollection failoverServerGroups = vmoClientInstance.ManagementServer.FailoverServerGroups;
          foreach (global::VideoOS.Management.VmoClient.FailoverServerGroup group in failoverServerGroups)
          {
            list.AddRange(GetFailoverServersRecursive(group));
          }
        }
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    return list.Distinct(new FailoverComparer());
  }

  /// <summary>
  /// Depth-first: a group's own servers come first, then each subgroup's servers in turn.
  /// </summary>
  private IEnumerable<FailoverServerInfo> GetFailoverServersRecursive(global::VideoOS.Management.VmoClient.FailoverServerGroup group)
  {
    List<FailoverServerInfo> list = new List<FailoverServerInfo>();
    foreach (global::VideoOS.Management.VmoClient.FailoverServer failoverServer in group.FailoverServers)
    {
      list.Add(new FailoverServerInfo(failoverServer.Id, failoverServer.Name, failoverServer.Enabled));
    }
    foreach (global::VideoOS.Management.VmoClient.FailoverServerGroup failoverServerGroup in group.FailoverServerGroups)
    {
      list.AddRange(GetFailoverServersRecursive(failoverServerGroup));
    }
    return list;
  }

  /// <summary>
  /// Worker loop. It takes one request per pass and runs it against the server. Any failure is
  /// recorded on the request object rather than thrown, and RequestDone fires in every case. While
  /// the queue has items it loops straight back without waiting.
  /// </summary>
  private void ServerRequest()
  {
    while (_running)
    {
      if (_requests.Count > 0)
      {
        RequestObject requestObject = _requests.Dequeue() as RequestObject;
        try
        {
          if (requestObject is ActivatePresetRequestObject activatePresetRequestObject)
          {
            // Each lookup returns null when disconnected, in which case the request finishes
            // without an error.
            global::VideoOS.Management.VmoClient.VideoWallPreset videoWallPreset = GetVideoWallPreset(activatePresetRequestObject.PresetId);
            if (videoWallPreset != null)
            {
              videoWallPreset.Activate();
            }
          }
          else if (requestObject is ChangeViewLayoutRequestObject changeViewLayoutRequestObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor = GetMonitor(changeViewLayoutRequestObject.MonitorId);
            if (monitor != null)
            {
              monitor.ApplyLayout(changeViewLayoutRequestObject.LayoutId);
            }
          }
          else if (requestObject is ClearViewRequestObject clearViewRequestObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor2 = GetMonitor(clearViewRequestObject.MonitorId);
            if (monitor2 != null)
            {
              monitor2.View.Clear();
            }
          }
          else if (requestObject is ClearViewItemRequestObject clearViewItemRequestObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor3 = GetMonitor(clearViewItemRequestObject.MonitorId);
            // Positions outside 0 to Count-1 are dropped. Because the items can only be
            // enumerated, a counter finds the slot: position 2 clears the third item enumerated.
            if (monitor3 != null && clearViewItemRequestObject.Position < monitor3.View.ViewItems.Count && clearViewItemRequestObject.Position >= 0)
            {
              int num = 0;
              foreach (global::VideoOS.Management.VmoClient.ViewItem viewItem in monitor3.View.ViewItems)
              {
                if (num++ == clearViewItemRequestObject.Position)
                {
                  viewItem.Clear();
                  break;
                }
              }
            }
          }
          else if (requestObject is SetViewRequestObject setViewRequestObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor4 = GetMonitor(setViewRequestObject.MonitorId);
            if (monitor4 != null)
            {
              // The target view is fetched from the cache and applied to the monitor's current
              // view. An unknown view id does nothing.
              IVmoClient vmoClientInstance = VmoClientInstance;
              lock (vmoClientInstance)
              {
                global::VideoOS.Management.VmoClient.View objectById = vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.View>(setViewRequestObject.ViewId, refreshCachedObjects: false);
                if (objectById != null)
                {
                  monitor4.View.ApplyView(objectById);
                }
              }
            }
          }
          else if (requestObject is SetViewItemOnMonitorRequestObject setViewItemOnMonitorRequestObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor5 = GetMonitor(setViewItemOnMonitorRequestObject.MonitorId);
            if (monitor5 != null)
            {
              monitor5.ApplyViewItemsXml(new string[1] { setViewItemOnMonitorRequestObject.ViewItemXml }, setViewItemOnMonitorRequestObject.Position);
            }
          }
          else if (requestObject is SetMonitorStateObject setMonitorStateObject)
          {
            global::VideoOS.Management.VmoClient.Monitor monitor6 = GetMonitor(setMonitorStateObject.MonitorId);
            if (monitor6 != null)
            {
              // A server that does not support monitor states makes this a silent no-op, and
              // RequestDone still reports no error.
              try
              {
                monitor6.ApplyMonitorState(setMonitorStateObject.State);
              }
              catch (NotSupportedException)
              {
              }
            }
          }
        }
        catch (VmoException ex)
        {
          HandleException(requestObject, ex);
        }
        catch (Exception ex2)
        {
          HandleException(requestObject, ex2);
        }
        finally
        {
          FireRequestDoneEvent(requestObject);
        }
        continue;
      }
      try
      {
        // With an empty queue the worker sleeps until EnqueueRequest or LogOut signals, or at most
        // one second, then checks _running again.
        _resetEvent.WaitOne(1000);
      }
      catch (ObjectDisposedException)
      {
        break;
      }
    }
  }

  /// <summary>
  /// Only Attached ChildSite entries join the tree. Each one's id goes into _serverIdList, and a
  /// repeated id aborts the whole walk so GetServerStructure can retry.
  /// </summary>
  private void GetMasterSlaves(ref ServerInfo parent)
  {
    if (parent.RawSite is ServerSiteCorporate { RawSite: ManagementServer { ChildSites: not null } rawSite })
    {
      foreach (ISite childSite in rawSite.ChildSites)
      {
        if (childSite is ChildSite child && child.ConnectionState == ConnectionState.Attached)
        {
          if (_serverIdList.Contains(child.Id))
          {
            throw new SiteIdAlreadyReadException();
          }
          _serverIdList.Add(child.Id);
          ServerInfo serverInfo = new ServerInfo(new ServerSiteCorporate(child));
          parent.Slaves.Add(serverInfo);
          GetSlaveSlaves(serverInfo);
        }
      }
    }
  }

  /// <summary>
  /// Same walk as GetMasterSlaves, for sites below the first level, recursing to any depth.
  /// </summary>
  private void GetSlaveSlaves(ServerInfo serverInfo)
  {
    if (serverInfo.RawSite is ServerSiteCorporate { RawSite: ChildSite { ChildSites: not null } rawSite })
    {
      foreach (ISite childSite in rawSite.ChildSites)
      {
        if (childSite is ChildSite child && child.ConnectionState == ConnectionState.Attached)
        {
          if (_serverIdList.Contains(child.Id))
          {
            throw new SiteIdAlreadyReadException();
          }
          _serverIdList.Add(child.Id);
          ServerInfo serverInfo2 = new ServerInfo(new ServerSiteCorporate(child));
          serverInfo.Slaves.Add(serverInfo2);
          GetSlaveSlaves(serverInfo2);
        }
      }
    }
  }

  /// <summary>
  /// Re-reads the view and its items until the view's LastModified is the same before and after the
  /// item refresh, so items and view come from one revision. The start values MinValue and MaxValue
  /// differ, so the loop always runs at least once. Any exception ends the loop without reporting.
  /// </summary>
  private void SecureViewRefresh(global::VideoOS.Management.VmoClient.View view)
  {
    try
    {
      if (view != null)
      {
        DateTime dateTime = DateTime.MinValue;
        DateTime dateTime2 = DateTime.MaxValue;
        while (dateTime != dateTime2)
        {
          view.Refresh();
          dateTime = view.LastModified;
          view.ViewItems.Refresh(refreshChildObjects: true);
          int count = view.ViewItems.Count;
          view.Refresh();
          dateTime2 = view.LastModified;
        }
      }
    }
    catch (Exception)
    {
    }
  }

  /// <summary>
  /// Joins the messages outward to inward. An exception with message A wrapping B wrapping C gives
  /// "A --&gt; B --&gt; C". A null exception gives an empty string.
  /// </summary>
  private string GetExceptionMessageTree(Exception exception)
  {
    if (exception == null)
    {
      return "";
    }
    string text = exception.Message;
    for (Exception innerException = exception.InnerException; innerException != null; innerException = innerException.InnerException)
    {
      text = text + " --> " + innerException.Message;
    }
    return text;
  }

  /// <summary>
  /// Command and load/save failures are wrapped in CommandAPIVMOException with a localized message.
  /// Unknown requests keep the raw exception and report its full type name. Any other request type
  /// leaves the request unchanged.
  /// </summary>
  private void HandleException(RequestObject requestObject, Exception ex)
  {
    switch (requestObject.RequestType)
    {
      case RequestType.Command:
        requestObject.ErrorMessage = string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "VMOViewerClientFacade: {0} failed with {1} exception. Error message: {2}", requestObject.RequestName, ex.GetType().Name, GetExceptionMessageTree(ex));
        requestObject.Exception = new CommandAPIVMOException(global::VideoOS.Shared.Properties.Resources.VMOCommandError, ex);
        break;
      case RequestType.LoadSave:
        requestObject.ErrorMessage = string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "VMOViewerClientFacade: Load/Save operation failed with {0} exception. Error message: {1}", ex.GetType().Name, GetExceptionMessageTree(ex));
        requestObject.Exception = new CommandAPIVMOException(global::VideoOS.Shared.Properties.Resources.VMOCommandError, ex);
        break;
      case RequestType.Unknown:
        requestObject.ErrorMessage = string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "VMOViewerClientFacade: {0} failed with {1}. Error message: {2}", requestObject.RequestName, ex.GetType().FullName, GetExceptionMessageTree(ex));
        requestObject.Exception = ex;
        break;
    }
  }

  /// <summary>
  /// Each of these three lookups returns null when disconnected and reads the cache without
  /// refreshing it.
  /// </summary>
  private global::VideoOS.Management.VmoClient.VideoWall GetVideoWall(Guid videoWallId)
  {
    if (!IsConnected)
    {
      return null;
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      return vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.VideoWall>(videoWallId, refreshCachedObjects: false);
    }
  }

  private global::VideoOS.Management.VmoClient.VideoWallPreset GetVideoWallPreset(Guid presetId)
  {
    if (!IsConnected)
    {
      return null;
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      return vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.VideoWallPreset>(presetId, refreshCachedObjects: false);
    }
  }

  private global::VideoOS.Management.VmoClient.Monitor GetMonitor(Guid monitorId)
  {
    if (!IsConnected)
    {
      return null;
    }
    IVmoClient vmoClientInstance = VmoClientInstance;
    lock (vmoClientInstance)
    {
      return vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.Monitor>(monitorId, refreshCachedObjects: false);
    }
  }

  /// <summary>
  /// Set wakes a waiting worker. If no worker is running, the request simply stays queued.
  /// </summary>
  private void EnqueueRequest(RequestObject requestObject)
  {
    _requests.Enqueue(requestObject);
    _resetEvent.Set();
  }

  /// <summary>
  /// Runs the handlers on the worker thread, so subscribers that touch UI state must marshal back
  /// themselves.
  /// </summary>
  private void FireRequestDoneEvent(RequestObject requestObject)
  {
    this.RequestDone?.Invoke(requestObject);
  }

  /// <summary>
  /// Only one worker exists at a time because _running guards the start. The thread is a background
  /// thread, so it does not keep the process alive. Both connect methods call this inside
  /// _connLockObject.
  /// </summary>
  private void StartServerRequestThread(string serverName)
  {
    if (!_running)
    {
      _running = true;
      _requestThread = new Thread(ServerRequest)
      {
        Name = string.Format(global::System.Globalization.CultureInfo.InvariantCulture, "VMO Request Thread ({0})", serverName),
        IsBackground = true
      };
      _requestThread.Start();
    }
  }

  /// <summary>
  /// Field-for-field copy of a dashboard configuration into the client type.
  /// </summary>
  private RemoteClient.Common.Types.SystemDashboard CreateSystemDashboardObject(global::VideoOS.Management.VmoClient.SystemDashboardConfiguration vmoDashboard)
  {
    RemoteClient.Common.Types.SystemDashboard systemDashboard = new RemoteClient.Common.Types.SystemDashboard();
    systemDashboard.Id = vmoDashboard.Id;
    systemDashboard.Name = vmoDashboard.Name;
    systemDashboard.EventTypes = vmoDashboard.EventTypes;
    systemDashboard.SingleStateSourceId = vmoDashboard.SingleStateSourceId;
    systemDashboard.StateSourceType = vmoDashboard.StateSourceType;
    systemDashboard.Position = vmoDashboard.Position;
    return systemDashboard;
  }

  private SystemDashboardStateSource CreateSystemDashboarStateSourcesdObject(global::VideoOS.Management.VmoClient.SystemMonitorStateSource vmoDashboardSources)
  {
    return new SystemDashboardStateSource
    {
      Id = vmoDashboardSources.Id,
      Name = vmoDashboardSources.Name
    };
  }

  /// <summary>
  /// Permissions are those of the logged-on user on this wall, converted through PermissionHelper.
  /// The title bar is shown only when the server's TitleBar setting is Caption.
  /// </summary>
  private VideoWall CreateVideoWallObject(global::VideoOS.Management.VmoClient.VideoWall vw)
  {
    VideoWallPermissionSet effectiveVideoWallPermissionSet = vw.EffectivePermissions(VmoClientInstance.ServerConnection.LogOnName);
    Permission permission = PermissionHelper.Convert(VmoClientInstance.ServerConnection, effectiveVideoWallPermissionSet);
    VideoWall videoWall = new VideoWall(vw.Id, vw.Name, permission);
    videoWall.Width = vw.Width;
    videoWall.Height = vw.Height;
    videoWall.ShowTitleBar = vw.TitleBar == TitleBar.Caption;
    videoWall.ShowStatusText = vw.StatusText;
    return videoWall;
  }

  /// <summary>
  /// The aspect ratio is converted by enum value between the server and client types. State falls
  /// back to live exactly as in UpdateMonitorViewAndState. View XML is built only when the monitor
  /// has a view with non-empty definition XML.
  /// </summary>
  private VideoOS.RemoteClient.Data.VideoWall.Monitor CreateMonitorObject(IVmoClient? vmoClient, VideoWall videoWall, global::VideoOS.Management.VmoClient.Monitor m)
  {
    VideoOS.RemoteClient.Data.VideoWall.Monitor monitor = new VideoOS.RemoteClient.Data.VideoWall.Monitor(m.Id);
    monitor.AspectRatio = (VideoOS.RemoteClient.Data.VideoWall.AspectRatio)m.AspectRatio;
    monitor.Parent = videoWall;
    monitor.LocationX = m.Location.X;
    monitor.LocationY = m.Location.Y;
    monitor.Name = m.Name;
    monitor.Size = m.MonitorSize;
    try
    {
      MonitorState monitorState = VideoOS.RemoteClient.Data.VideoWall.MonitorState.Deserialize(m.State);
      monitor.RuntimeState = ((monitorState == VideoOS.RemoteClient.Data.VideoWall.MonitorState.NotAnObject) ? new MonitorLiveState() : monitorState);
    }
    catch (MonitorStateException)
    {
      monitor.RuntimeState = new MonitorLiveState();
    }
    global::VideoOS.Management.VmoClient.View view = m.View;
    if (view != null && !string.IsNullOrEmpty(view.DefinitionXml))
    {
      global::VideoOS.Common.SharedComponent.ViewData viewData = global::VideoOS.Common.SharedComponent.ViewData.CreateFromXMLDefinition(view.DefinitionXml);
      viewData.Id = m.View.Id;
      int num = 0;
      foreach (VideoOS.Management.VmoClient.ViewItem viewItem in view.ViewItems)
      {
        viewData.SetViewItemData(num, viewItem.DefinitionXml);
        viewData.ViewItemsInfo[num].ViewItemData.Id = viewItem.Id;
        num++;
      }
      monitor.ViewData = viewData.GetFullXML();
    }
    SetPermission(vmoClient, m, monitor);
    return monitor;
  }

  private Preset CreatePresetObject(IVmoClient? vmoClient, global::VideoOS.Management.VmoClient.VideoWallPreset p, VideoWall parent)
  {
    Preset videoWallPreset = new Preset();
    videoWallPreset.Id = p.Id;
    videoWallPreset.Name = p.Name;
    videoWallPreset.Parent = parent;
    SetPermission(vmoClient, p, videoWallPreset);
    return videoWallPreset;
  }

  /// <summary>
  /// Maps the preset's read/write flags to a client permission: write gives Read|ReadWrite, read
  /// only gives Read, and neither gives None.
  /// </summary>
  private void SetPermission(IVmoClient? vmoClient, global::VideoOS.Management.VmoClient.VideoWallPreset vmoVideoWallPreset, Preset preset)
  {
    GetPresetPermission(vmoClient, vmoVideoWallPreset, out var readAllowed, out var writeAllowed);
    if (writeAllowed)
    {
      preset.Permission = Permission.Read | Permission.ReadWrite;
    }
    else if (readAllowed)
    {
      preset.Permission = Permission.Read;
    }
    else
    {
      preset.Permission = Permission.None;
    }
  }

  private void SetPermission(IVmoClient? vmoClient, global::VideoOS.Management.VmoClient.Monitor vmoMonitor, VideoOS.RemoteClient.Data.VideoWall.Monitor monitor)
  {
    monitor.Permission = GetMonitorPermission(vmoClient, vmoMonitor);
  }

  /// <summary>
  /// Leaves ShowTitleBar, ShowStatusText and the permission as they were.
  /// </summary>
  private void UpdateVideoWallObject(VideoWall videoWallDestination, global::VideoOS.Management.VmoClient.VideoWall videoWallSource)
  {
    videoWallDestination.Id = videoWallSource.Id;
    videoWallDestination.Name = videoWallSource.Name;
    videoWallDestination.Width = videoWallSource.Width;
    videoWallDestination.Height = videoWallSource.Height;
  }

  private void UpdateMonitorObject(IVmoClient? vmoClient, VideoOS.RemoteClient.Data.VideoWall.Monitor targetMonitor, global::VideoOS.Management.VmoClient.Monitor sourceMonitor)
  {
    targetMonitor.AspectRatio = (VideoOS.RemoteClient.Data.VideoWall.AspectRatio)sourceMonitor.AspectRatio;
    targetMonitor.LocationX = sourceMonitor.Location.X;
    targetMonitor.LocationY = sourceMonitor.Location.Y;
    targetMonitor.Name = sourceMonitor.Name;
    targetMonitor.Size = sourceMonitor.MonitorSize;
    try
    {
      MonitorState monitorState = VideoOS.RemoteClient.Data.VideoWall.MonitorState.Deserialize(sourceMonitor.State);
      targetMonitor.RuntimeState = ((monitorState == VideoOS.RemoteClient.Data.VideoWall.MonitorState.NotAnObject) ? new MonitorLiveState() : monitorState);
    }
    catch (MonitorStateException)
    {
      targetMonitor.RuntimeState = new MonitorLiveState();
    }
    SetPermission(vmoClient, sourceMonitor, targetMonitor);
  }

  private void UpdatePresetObject(IVmoClient? vmoClient, Preset preset, global::VideoOS.Management.VmoClient.VideoWallPreset p)
  {
    preset.Id = p.Id;
    preset.Name = p.Name;
    SetPermission(vmoClient, p, preset);
  }

  /// <summary>
  /// A monitor has no permissions of its own here; it takes the effective permissions of its parent
  /// wall for the logged-on user.
  /// </summary>
  private Permission GetMonitorPermission(IVmoClient? vmoClient, global::VideoOS.Management.VmoClient.Monitor monitor)
  {
    global::VideoOS.Management.VmoClient.VideoWall videoWall = monitor.VideoWall;
    VideoWallPermissionSet effectiveVideoWallPermissionSet = videoWall.EffectivePermissions(vmoClient.ServerConnection.LogOnName);
    return PermissionHelper.Convert(VmoClientInstance.ServerConnection, effectiveVideoWallPermissionSet);
  }

  /// <summary>
  /// Both outputs start false and stay false when the wall returns no permission set. Write
  /// requires Read and Operate together, so Operate alone gives neither.
  /// </summary>
  private void GetPresetPermission(IVmoClient? vmoClient, global::VideoOS.Management.VmoClient.VideoWallPreset videoWallPreset, out bool readAllowed, out bool writeAllowed)
  {
    readAllowed = false;
    writeAllowed = false;
    global::VideoOS.Management.VmoClient.VideoWall videoWall = videoWallPreset.VideoWall;
    VideoWallPermissionSet effectiveVideoWallPermissionSet = videoWall.EffectivePermissions(vmoClient.ServerConnection.LogOnName);
    if (effectiveVideoWallPermissionSet != null)
    {
      readAllowed = effectiveVideoWallPermissionSet.Read;
      writeAllowed = effectiveVideoWallPermissionSet.Read && effectiveVideoWallPermissionSet.Operate;
    }
  }

	/// <summary>
	/// Builds a new profile on the given camera and creates it on the server, then returns it
	/// re-read into the client type. An unknown camera throws CommandAPIVMODeviceNotFoundException.
	/// An empty-GUID end preset means the profile has no end position.
	/// </summary>
	internal IPatrollingProfile CreatePatrollingProfile(IPatrollingProfile patrollingProfile)
	{
		try {
			IVmoClient vmoClientInstance = VmoClientInstance;
			lock (vmoClientInstance) {
				CameraDevice objectById = vmoClientInstance.Repositories.GetObjectById<CameraDevice>(patrollingProfile.DeviceId, refreshCachedObjects: false);
				if (objectById != null) {
					global::VideoOS.Management.VmoClient.PatrollingProfile patrollingProfile2 = new global::VideoOS.Management.VmoClient.PatrollingProfile(objectById);
					patrollingProfile2.Name = patrollingProfile.Name;
					if (!patrollingProfile.EndPositionPresetId.Equals(Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase)) {
						patrollingProfile2.EndPosition = new global::VideoOS.Management.VmoClient.PatrollingStep(patrollingProfile2, new global::VideoOS.Management.VmoClient.PatrollingPreset(patrollingProfile.EndPositionPresetId));
					}
					foreach (IPatrollingStep patrollingStep in patrollingProfile.PatrollingSteps) {
						// An empty-GUID preset in any step throws before Create, so the server
						// receives nothing for that call. Wait times are whole seconds.
						if (patrollingStep.PatrollingPresetId == Guid.Empty.ToString()) {
							throw new CommandAPIVMODevicePtzPresetNotFoundException();
						}
						global::VideoOS.Management.VmoClient.PatrollingStep patrollingStep2 = new global::VideoOS.Management.VmoClient.PatrollingStep(patrollingProfile2, new global::VideoOS.Management.VmoClient.PatrollingPreset(patrollingStep.PatrollingPresetId));
						patrollingStep2.WaitTime = TimeSpan.FromSeconds(patrollingStep.WaitTime);
						patrollingProfile2.InsertStepLast(patrollingStep2);
					}
					patrollingProfile2.Create();
					return ConvertFromVmoToSmartClient(patrollingProfile2);
				}
				throw new CommandAPIVMODeviceNotFoundException();
			}
		} catch (VmoUnauthorizedAccessException innerException) {
			throw new CommandAPIUnauthorizedException("User not authorized", innerException);
		}
	}

	/// <summary>
	/// An unknown profile id throws PatrollingProfileNotFoundException.
	/// </summary>
	internal void DeletePatrollingProfile(Guid patrollingProfileId)
	{
		try {
			IVmoClient vmoClientInstance = VmoClientInstance;
			lock (vmoClientInstance) {
				global::VideoOS.Management.VmoClient.PatrollingProfile objectById = vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.PatrollingProfile>(patrollingProfileId, refreshCachedObjects: false);
				if (objectById != null) {
					objectById.Delete();
				} else {
					throw new PatrollingProfileNotFoundException();
				}
			}
		} catch (VmoUnauthorizedAccessException innerException) {
			throw new CommandAPIUnauthorizedException("User not authorized", innerException);
		}
	}

	/// <summary>
	/// Replaces the whole step list and end position, then sends one update. The input object is
	/// returned as-is rather than re-read from the server. An unknown id throws
	/// PatrollingProfileUpdateException.
	/// </summary>
	internal IPatrollingProfile UpdatePatrollingProfile(IPatrollingProfile patrollingProfile)
	{
		try {
			IVmoClient vmoClientInstance = VmoClientInstance;
			lock (vmoClientInstance) {
				global::VideoOS.Management.VmoClient.PatrollingProfile objectById = vmoClientInstance.Repositories.GetObjectById<global::VideoOS.Management.VmoClient.PatrollingProfile>(patrollingProfile.Id, refreshCachedObjects: false);
				if (objectById != null) {
					objectById.Name = patrollingProfile.Name;
					// Steps are removed from the last index down, so each removal leaves the
					// indexes still to be visited unchanged.
					for (int num = objectById.PatrollingSteps.Count - 1; num >= 0; num--) {
						objectById.RemoveStep(objectById.PatrollingSteps[num]);
					}
					// A non-empty end preset reuses the existing end step or creates one. An empty
					// GUID clears the end position.
					if (!patrollingProfile.EndPositionPresetId.Equals(Guid.Empty.ToString())) {
						if (objectById.EndPosition != null) {
							objectById.EndPosition.Preset = new global::VideoOS.Management.VmoClient.PatrollingPreset(patrollingProfile.EndPositionPresetId);
						} else {
							objectById.EndPosition = new global::VideoOS.Management.VmoClient.PatrollingStep(objectById, new global::VideoOS.Management.VmoClient.PatrollingPreset(patrollingProfile.EndPositionPresetId));
						}
					} else {
						objectById.EndPosition = null;
					}
					foreach (IPatrollingStep patrollingStep in patrollingProfile.PatrollingSteps) {
						// This throws after the old steps were removed from the local object but
						// before Update, so the server copy stays unchanged.
						if (patrollingStep.PatrollingPresetId == Guid.Empty.ToString()) {
							throw new CommandAPIVMODevicePtzPresetNotFoundException();
						}
						// The single Speed value from the client step is used for all three speed
						// arguments.
						global::VideoOS.Management.VmoClient.PatrollingStep patrollingStep2 = new global::VideoOS.Management.VmoClient.PatrollingStep(objectById, new global::VideoOS.Management.VmoClient.PatrollingPreset(patrollingStep.PatrollingPresetId), TimeSpan.FromSeconds(patrollingStep.WaitTime), TimeSpan.FromSeconds(patrollingStep.ExpectedTransitionTimeToPreset), patrollingStep.Speed, patrollingStep.Speed, patrollingStep.Speed);
						objectById.InsertStepLast(patrollingStep2);
					}
					objectById.Update();
					return patrollingProfile;
				}
				throw new PatrollingProfileUpdateException();
			}
		} catch (VmoUnauthorizedAccessException innerException) {
			throw new CommandAPIUnauthorizedException("User not authorized", innerException);
		}
	}

	/// <summary>
	/// Returns the profiles of one camera as a read-only list, which is empty when the query gives
	/// null.
	/// </summary>
	internal ReadOnlyCollection<IPatrollingProfile> GetPatrollingProfiles(Guid deviceId)
	{
		List<IPatrollingProfile> list = new List<IPatrollingProfile>();
		try {
			IVmoClient vmoClientInstance = VmoClientInstance;
			lock (vmoClientInstance) {
				global::VideoOS.Management.VmoClient.PatrollingProfile[] objectsByParentId = vmoClientInstance.Repositories.GetObjectsByParentId<CameraDevice, global::VideoOS.Management.VmoClient.PatrollingProfile>(deviceId, refreshCachedObjects: false);
				if (objectsByParentId != null)
				{
					foreach (global::VideoOS.Management.VmoClient.PatrollingProfile vmoProfile in objectsByParentId)
					{
						IPatrollingProfile item = ConvertFromVmoToSmartClient(vmoProfile);
						list.Add(item);
					}
				}
				return new ReadOnlyCollection<IPatrollingProfile>(list);
			}
		} catch (VmoUnauthorizedAccessException innerException) {
			throw new CommandAPIUnauthorizedException("User not authorized", innerException);
		}
	}

	/// <summary>
	/// The int casts drop fractions, so a 2.9-second wait becomes 2. Each step's pan speed is used
	/// as its client speed. EndPositionPresetId is set only when an end step with a preset exists.
	/// </summary>
	private IPatrollingProfile ConvertFromVmoToSmartClient(global::VideoOS.Management.VmoClient.PatrollingProfile vmoProfile)
	{
		VideoOS.RemoteClient.Data.PTZ.PatrollingProfile patrollingProfile = new VideoOS.RemoteClient.Data.PTZ.PatrollingProfile();
		patrollingProfile.Id = vmoProfile.Id;
		patrollingProfile.Name = vmoProfile.Name;
		patrollingProfile.DeviceId = vmoProfile.CameraDevice.Id;
		List<IPatrollingStep> list = new List<IPatrollingStep>();
		foreach (global::VideoOS.Management.VmoClient.PatrollingStep patrollingStep in vmoProfile.PatrollingSteps)
		{
			VideoOS.RemoteClient.Data.PTZ.PatrollingStep item = new VideoOS.RemoteClient.Data.PTZ.PatrollingStep(patrollingStep.Position, (int)patrollingStep.WaitTime.TotalSeconds, (int)patrollingStep.ExpectedTransitionTimeToPreset.TotalSeconds, patrollingStep.Preset.Id, patrollingStep.PanSpeed, vmoProfile.CameraDevice.Id);
			list.Add(item);
		}
		if (vmoProfile.EndPosition != null && vmoProfile.EndPosition.Preset != null)
		{
			patrollingProfile.EndPositionPresetId = vmoProfile.EndPosition.Preset.Id;
		}
		patrollingProfile.PatrollingSteps = list.ToArray();
		return patrollingProfile;
	}

  public void UpdateMicrophonePosition(Guid microphoneId, string gisPoint)
  {
    UpdateMicrophone(microphoneId, gisPoint);
  }

  public void UpdateMicrophoneIcon(Guid microphoneId, int icon)
  {
    UpdateMicrophone(microphoneId, null, null, icon);
  }

  /// <summary>
  /// Applies only the arguments that are not null, after reading the device fresh from the server,
  /// so every other field keeps its server value. All changes go out in one Update. An unknown id
  /// throws CommandAPIVMODeviceNotFoundException.
  /// </summary>
  private void UpdateMicrophone(Guid microphoneId, string? gisPoint = null, string? shortName = null, int? icon = null)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        MicrophoneDevice objectById = vmoClientInstance.Repositories.GetObjectById<MicrophoneDevice>(microphoneId, refreshCachedObjects: true);
        if (objectById == null)
        {
          throw new CommandAPIVMODeviceNotFoundException();
        }
        if (gisPoint != null)
        {
          objectById.GisPoint = gisPoint;
        }
        if (shortName != null)
        {
          objectById.ShortName = shortName;
        }
        if (icon.HasValue)
        {
          objectById.Icon = icon.Value;
        }
        objectById.Update();
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  public void UpdateInputPosition(Guid inputId, string gisPoint)
  {
    UpdateInput(inputId, gisPoint);
  }

  public void UpdateInputIcon(Guid inputId, int icon)
  {
    UpdateInput(inputId, null, null, icon);
  }

  /// <summary>
  /// Same pattern as UpdateMicrophone, for input devices.
  /// </summary>
  private void UpdateInput(Guid inputId, string? gisPoint = null, string? shortName = null, int? icon = null)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        InputDevice objectById = vmoClientInstance.Repositories.GetObjectById<InputDevice>(inputId, refreshCachedObjects: true);
        if (objectById == null)
        {
          throw new CommandAPIVMODeviceNotFoundException();
        }
        if (gisPoint != null)
        {
          objectById.GisPoint = gisPoint;
        }
        if (shortName != null)
        {
          objectById.ShortName = shortName;
        }
        if (icon.HasValue)
        {
          objectById.Icon = icon.Value;
        }
        objectById.Update();
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  public void UpdateOutputPosition(Guid outputId, string gisPoint)
  {
    UpdateOutput(outputId, gisPoint);
  }

  public void UpdateOutputIcon(Guid outputId, int icon)
  {
    UpdateOutput(outputId, null, null, icon);
  }

  /// <summary>
  /// Same pattern as UpdateMicrophone, for output devices.
  /// </summary>
  private void UpdateOutput(Guid outputId, string? gisPoint = null, string? shortName = null, int? icon = null)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        OutputDevice objectById = vmoClientInstance.Repositories.GetObjectById<OutputDevice>(outputId, refreshCachedObjects: true);
        if (objectById == null)
        {
          throw new CommandAPIVMODeviceNotFoundException();
        }
        if (gisPoint != null)
        {
          objectById.GisPoint = gisPoint;
        }
        if (shortName != null)
        {
          objectById.ShortName = shortName;
        }
        if (icon.HasValue)
        {
          objectById.Icon = icon.Value;
        }
        objectById.Update();
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  public void UpdateCameraPosition(Guid cameraId, string gisPoint)
  {
    UpdateCamera(cameraId, gisPoint);
  }

  public void UpdateCameraShortName(Guid cameraId, string shortName)
  {
    UpdateCamera(cameraId, null, shortName);
  }

  public void UpdateCameraIcon(Guid cameraId, int icon)
  {
    UpdateCamera(cameraId, null, null, icon);
  }

  public void UpdateCameraCoverageDirection(Guid cameraId, double coverageDirection)
  {
    UpdateCamera(cameraId, null, null, null, coverageDirection);
  }

  public void UpdateCameraCoverageDepth(Guid cameraId, double coverageDepth)
  {
    UpdateCamera(cameraId, null, null, null, null, coverageDepth);
  }

  public void UpdateCameraCoverageFieldOfView(Guid cameraId, double coverageFieldOfView)
  {
    UpdateCamera(cameraId, null, null, null, null, null, coverageFieldOfView);
  }

  /// <summary>
  /// Sets all three coverage values in one update, leaving position, short name and icon untouched.
  /// </summary>
  public void UpdateCameraCoverage(Guid cameraId, double coverageDirection, double coverageDepth, double coverageFieldOfView)
  {
    UpdateCamera(cameraId, null, null, null, coverageDirection, coverageDepth, coverageFieldOfView);
  }

  /// <summary>
  /// The public camera wrappers fill only the positional arguments they need. For example,
  /// UpdateCameraCoverageDepth(id, 25) leaves everything null except coverageDepth, so only
  /// CoverageDepth changes before the single Update.
  /// </summary>
  private void UpdateCamera(Guid cameraId, string? gisPoint = null, string? shortName = null, int? icon = null, double? coverageDirection = null, double? coverageDepth = null, double? coverageFieldOfView = null)
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        CameraDevice objectById = vmoClientInstance.Repositories.GetObjectById<CameraDevice>(cameraId, refreshCachedObjects: true);
        if (objectById == null)
        {
          throw new CommandAPIVMODeviceNotFoundException();
        }
        if (gisPoint != null)
        {
          objectById.GisPoint = gisPoint;
        }
        if (shortName != null)
        {
          objectById.ShortName = shortName;
        }
        if (icon.HasValue)
        {
          objectById.Icon = icon.Value;
        }
        if (coverageDirection.HasValue)
        {
          objectById.CoverageDirection = coverageDirection.Value;
        }
        if (coverageDepth.HasValue)
        {
          objectById.CoverageDepth = coverageDepth.Value;
        }
        if (coverageFieldOfView.HasValue)
        {
          objectById.CoverageFieldOfView = coverageFieldOfView.Value;
        }
        objectById.Update();
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  /// <summary>
  /// Checks the overall camera permission through the current connection.
  /// </summary>
  public bool HasLiftPrivacyMaskPermission()
  {
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      lock (vmoClientInstance)
      {
        return vmoClientInstance.ManagementServer.SecuritySection.HasOverallPermission(SecurityNamespaceIdentifier.Camera, "LIFT_PRIVACY_MASKING");
      }
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
  }

  /// <summary>
  /// Opens a separate short-lived connection to the same server name and port using the given token
  /// cache and HTTPS setting, and asks the same permission question there. A failed logon counts as
  /// no permission. The finally block disposes the client first, then disconnects and disposes the
  /// connection.
  /// </summary>
  public bool HasLiftPrivacyMaskPermission(bool useHttps, ITokenCache tokenCache)
  {
    global::VideoOS.Management.VmoClient.ServerConnection serverConnection = null;
    global::VideoOS.Management.VmoClient.VmoClient vmoClient = null;
    try
    {
      IVmoClient vmoClientInstance = VmoClientInstance;
      serverConnection = new global::VideoOS.Management.VmoClient.ServerConnection(vmoClientInstance.ServerConnection.ServerName, useHttps, tokenCache);
      serverConnection.ServerPort = vmoClientInstance.ServerConnection.ServerPort;
      serverConnection.Connect();
      vmoClient = new global::VideoOS.Management.VmoClient.VmoClient(serverConnection);
      return vmoClient.ManagementServer.SecuritySection.HasOverallPermission(SecurityNamespaceIdentifier.Camera, "LIFT_PRIVACY_MASKING");
    }
    catch (VmoUnauthorizedAccessException innerException)
    {
      throw new CommandAPIUnauthorizedException("User not authorized", innerException);
    }
    catch (UserNamePasswordException)
    {
      return false;
    }
    finally
    {
      vmoClient?.Dispose();
      if (serverConnection != null)
      {
        serverConnection.Disconnect();
        serverConnection.Dispose();
      }
    }
  }

  /// <summary>
  /// Disposes the event and the client, then installs the placeholder. Unlike LogOut it does not
  /// clear _running or join the worker; a waiting worker ends when its next WaitOne throws
  /// ObjectDisposedException.
  /// </summary>
  public void Dispose()
  {
    _resetEvent?.Dispose();
    _vmoClient?.Dispose();
    _vmoClient = VmoClient.VmoClientNotConnected;
  }
}

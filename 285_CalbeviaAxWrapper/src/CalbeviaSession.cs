/*
 * Wraps one logged-in server connection in a COM-visible session object. Login and Logout go
 * through PribeZo under a lock on the instance, and they share _loginKey and a lazily built
 * ItemMap cache that the recorder, camera and microphone queries depend on. Setting MonitorEvents
 * to true starts three things: per-recorder RecorderEventMonitor instances, a MessageCommunication
 * channel on the login's server and an alarm client. Incoming alarm, event and item-state messages
 * become PropertyDictionary payloads raised through CalbeviaSessionEvent. Command names passed to
 * ICalbeviaSession.ProcessCommand are handled inline or by the CommandManager, whose completion
 * callbacks raise ProcessedCommand. The Fire helpers marshal onto the owning STA thread with
 * BeginInvoke and go silent once disposal begins.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Calbevia.AxWrapper.Extensions;
using Calbevia.AxWrapper.Interop;
using Calbevia.AxWrapper.Models;
using Calbevia.AxWrapper.ServiceClients;
using Newtonsoft.Json.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Platform.Proxy.AlarmClient;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.StatusClient;
using VideoOS.Platform.SDK.UI;
using VideoOS.Platform.SDK.Util;
using Alarm = VideoOS.Platform.Data.Alarm;
using CommunicationState = System.ServiceModel.CommunicationState;
using EventData = VideoOS.Platform.Data.EventData;
using EventHeader = VideoOS.Platform.Data.EventHeader;
using Operator = VideoOS.Platform.Proxy.Alarm.Operator;
using OutputDevice = VideoOS.Platform.SDK.Config.OutputDevice;
using Rule = VideoOS.Platform.Data.Rule;
using Speaker = VideoOS.Platform.SDK.Config.Speaker;
using Timer = System.Threading.Timer;
using CameraCollection = Calbevia.AxWrapper.Models.CameraCollection;
using RecorderCollection = Calbevia.AxWrapper.Models.RecorderCollection;

namespace Calbevia.AxWrapper
{
  /// <summary>
  /// Provides a session wrapper for communication with a Calbevia server.
  /// </summary>
  [ComVisible(true)]
  [Guid("8fe5a335-d396-474f-99a4-0b15bbab77ac")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComDefaultInterface(typeof(ICalbeviaSession))]
  [ComSourceInterfaces(typeof(ICalbeviaSessionEvents))]
  [ComCategory("{7dd95801-9882-11cf-9fa9-00aa006c42c4}")]
  public class CalbeviaSession :
      SynchronizedComponent,
      IDisposable,
      ICalbeviaSession,
      ISynchronizeInvoke
  {
    private const string Class_Name = "CalbeviaSession";
    /// <summary>
    /// Most log lines written by the session start with this prefix; a few (SendMessage,
    /// StartAlarmClient) log without it.
    /// </summary>
    private const string Class_LogPrefix = "[" + Class_Name + "]: ";
    /// <summary>
    /// Placeholder text written in verbose logs when an event's data is null, for both the type
    /// name and the value.
    /// </summary>
    private const string String_Null = "null";

    /// <summary>
    /// Set at the start of Dispose and by the COM Close, and never reset. Every Fire helper checks
    /// it, so events raised during teardown are dropped. This includes the "Logout.Done"
    /// notification that Close raises from inside Dispose.
    /// </summary>
    private bool _isDisposing;
    private bool _disposed;
    /// <summary>
    /// Backing value for MonitorEvents. SetMonitorEvents compares against it and starts or stops
    /// monitoring only on a real change.
    /// </summary>
    private bool _monitorEvents;

    /// <summary>
    /// Created in the constructor with this session as its owner. ProcessCommand forwards any
    /// command name that IsCommandMapped reports as known, and its three events are wired to the
    /// CommandProcessor_* handlers below.
    /// </summary>
    private CommandManager _cmdManager;
    /// <summary>
    /// Opaque value returned by PribeZo.CreateLogin. The user context, the logged-in state and the
    /// logout all take it as their key. Null means there is no login; Logout always resets it to
    /// null, even when PribeZo.Logout throws.
    /// </summary>
    private object _loginKey;
    /// <summary>
    /// Cache of configuration items keyed by object id, filled on first read of ItemMap and cleared
    /// by Logout. It must therefore be read only while logged in, because building it needs
    /// ApiUserContext.
    /// </summary>
    private IDictionary<Guid, Item> _itemMap;

    /// <summary>
    /// Tokens returned by RegisterCommunicationFilter, one per RegisterMessageHandler call.
    /// UnregisterApiMessageCommunication clears the list before disposing the channel the tokens
    /// belong to.
    /// </summary>
    private List<object> _msgFilterObjects;

    /// <summary>
    /// Created on the first StartAlarmClient call and reused by later starts until StopAlarmClient
    /// drops the reference.
    /// </summary>
    private AlarmClientManager _alarmClientMgr;
    /// <summary>
    /// Alarm client for the monitored server, used by ApiMsg_ChangedAlarmIndication to fetch a full
    /// alarm by id. It stays null when monitoring is off or when creating it threw.
    /// </summary>
    private IAlarmClient _alarmClient;

    /// <summary>
    /// One monitor per recorder that StartRecordingServerMonitors started successfully.
    /// StopRecordingServerMonitors disposes each one and empties the list.
    /// </summary>
    private List<RecorderEventMonitor> _recMonitors;

    /// <summary>
    /// Message channel obtained from MessageCommunicationManager for the monitored server. Non-null
    /// only between RegisterApiMessageCommunication and UnregisterApiMessageCommunication.
    /// </summary>
    private MessageCommunication _msgCommunication;
    /// <summary>
    /// Server id passed to MessageCommunicationManager.Start, kept so that unregistration stops the
    /// same id even after the channel has been disposed.
    /// </summary>
    private ServerId _monitorServerId;

    #region Constructor

    /// <summary>
    /// Logs the creating thread inside a try with an empty catch, so a logging failure can never
    /// stop construction. It then allocates the lists that later code assumes are non-null and
    /// wires the command manager, so commands can be dispatched before any login.
    /// </summary>
    public CalbeviaSession()
    {
      Thread thread = Thread.CurrentThread;
      try
      {
        Log.WriteLine(Class_LogPrefix + "Creating new {0} (0x{1:x}) on thread: " +
                      "[ManagedThreadId={2} (0x{2:x}), NativeThreadId={3} (0x{3:x}), Name={4}]",
                      GetType().FullName, GetHashCode(), thread.ManagedThreadId,
                      NativeThreadId, thread.Name);
      }
      catch { }

      _msgFilterObjects = new List<object>();
      _recMonitors = new List<RecorderEventMonitor>();

      _cmdManager = new CommandManager(this);
      _cmdManager.BuildCommandMaps();
      _cmdManager.StartingCommand += CommandProcessor_StartingCommand;
      _cmdManager.ProcessedBackground += CommandProcessor_ProcessedBackground;
      _cmdManager.ProcessedImmediate += CommandProcessor_ProcessedImmediate;
    }

    #endregion // Constructor

    #region Destructor

    /// <summary>
    /// Runs at most once, because _disposed short-circuits repeat calls; Open relies on this when
    /// it disposes a failed session twice. With disposing true it first logs out, which also stops
    /// all event monitoring; with false only the base class cleanup runs.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      Log.WriteLine(Class_LogPrefix + "Dispose called (0x{0:x}): disposing={1}", GetHashCode(),
                    disposing);
      if (_disposed)
      {
        return;
      }
      // Set before Close so that the Logout inside Close cannot raise events through the Fire
      // helpers on a half-torn-down instance.
      _isDisposing = true;
      if (disposing)
      {
        Close();
      }
      base.Dispose(disposing);
      _disposed = true;
    }

    #endregion // Destructor

    #region Properties

    /// <summary>
    /// Not cached: each read asks PribeZo for the context that belongs to the current _loginKey, so
    /// it follows whichever login is active.
    /// </summary>
    internal UserContext ApiUserContext
    {
      get
      {
        return PribeZo.GetApiUserContext(_loginKey);
      }
    }

    /// <summary>
    /// Getter builds the map from the current configuration on first use and returns the same
    /// dictionary afterwards. Setting it to null, as Logout does, forces a rebuild from the next
    /// login's configuration.
    /// </summary>
    internal IDictionary<Guid, Item> ItemMap
    {
      get
      {
        if (_itemMap == null)
        {
          Configuration config = ApiUserContext.Configuration;
          _itemMap = PribeZo.BuildAllItemsMap(config);
        }
        return _itemMap;
      }
      private set
      {
        _itemMap = value;
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsDisposed
    {
      get { return _disposed; }
    }

    /// <summary>
    /// Counts a client that is still Opening as connected, so changed-alarm lookups are attempted
    /// during connection setup rather than skipped.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    private bool IsAlarmClientConnected
    {
      get
      {
        return _alarmClient != null &&
               (_alarmClient.State == CommunicationState.Opened ||
                _alarmClient.State == CommunicationState.Opening);
      }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool IsLoggedIn
    {
      // Asks PribeZo using _loginKey, so the answer reflects the server side and is not a flag
      // stored on this object.
      get { return PribeZo.GetIsLoggedIn(_loginKey); }
    }

    /// <summary>
    /// Assigned only after a successful login and cleared at the start of each new attempt. Logout
    /// leaves it in place, which lets ProcessGetAlarms log back in with the last server when no
    /// LoginInfo is supplied.
    /// </summary>
    public ServerInfo ServerInfo
    {
      get; protected set;
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public IEnumerable<RecorderInfo> Recorders
    {
      get
      {
        return GetRecorders();
      }
    }

    /// <summary>
    /// Null until a login has succeeded; after a logout it still reports the last server's Uri.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Uri ServerUri
    {
      get
      {
        if (ServerInfo == null)
        {
          return null;
        }
        return ServerInfo.Uri;
      }
    }

    /// <summary>
    /// Setting true starts monitoring, which requires a login; setting false stops it. The stored
    /// flag changes only after the start or stop call returns, so a failed start leaves it false.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public bool MonitorEvents
    {
      get
      {
        return _monitorEvents;
      }
      set
      {
        SetMonitorEvents(value);
      }
    }

    #endregion // Properties

    #region Events

    /// <summary>
    /// Occurs when the instance has completed attempting to login.
    /// </summary>
    public event EventHandler<LoginEventArgs> LoginDone;

    /// <summary>
    /// Occurs when the instance has completed attempting to login.
    /// </summary>
    internal event LoginEventHandler LoginAsyncDone;

    /// <summary>
    /// Occurs when the instance has completed attempting to logout.
    /// </summary>
    public event EventHandler<LoginEventArgs> LogoutDone;

    /// <summary>
    /// Occurs when the instance has completed attempting to logout.
    /// </summary>
    internal event LoginEventHandler LogoutAsyncDone;

    /// <summary>
    /// Occurs when the instance has completed sending for system info xml.
    /// </summary>
    internal event SystemInfoXmlEventHandler SystemInfoXmlAsyncDone;

    /// <summary>
    /// Occurs when the instance has completed processing an asynchronous command.
    /// </summary>
    public event TaskCompletedEventHandler ProcessedCommand;

    /// <summary>
    /// General notification channel carrying a string id and a payload. Ids raised here include
    /// "Login.Done", "Logout.Done", "CreateAlarm", "CreateEvent", the "*Async.Done" ids and the
    /// "ProcessedCommand.*" ids.
    /// </summary>
    internal event CalbeviaSessionEventHandler CalbeviaSessionEvent;
    internal event RecorderEventHandler RecorderEvent;

    #endregion // Events

    #region Methods

    /// <summary>
    /// Device must be non-null, because its FQID is read first. The times are forwarded to
    /// BookmarkService.Instance.BookmarkCreate in the order begin, triggered, end, along with the
    /// optional text fields.
    /// </summary>
    internal Bookmark BookmarkCreate(Item device, DateTime triggered,
                                     DateTime begin, DateTime end, string reference = null,
                                     string header = null, string description = null)
    {
      var deviceFQID = device.FQID;
      return BookmarkService.Instance.BookmarkCreate(deviceFQID, begin, triggered, end,
                                                     reference, header, description);
    }

    /// <summary>
    /// Logs out but keeps the object alive, so Login can be called again. The COM Close further
    /// down disposes the whole session instead.
    /// </summary>
    public void Close()
    {
      Logout();
    }

    /// <summary>
    /// Returns a blank ServerInfo for COM callers, who fill it in and pass it back to Login.
    /// </summary>
    public ServerInfo CreateLoginInfo()
    {
      return new ServerInfo();
    }

    public override bool InvokeRequired
    {
      get
      {
        // We only "invoke" on separate threads if the thread is owned by
        // a thread in a single-threaded apartment (so we have an owning thread)
        // and it's also not the current thread. Avoids unnecessary thread switching.
        var apartmentState = OwningThread.GetApartmentState();
        // When the owning thread is in an MTA this returns false, so the Fire helpers invoke
        // handlers directly on the calling thread or pool thread.
        return base.InvokeRequired && apartmentState == ApartmentState.STA;
      }
    }

    /// <summary>
    /// Copies the header's fields into props under fixed key names; a null header leaves props
    /// untouched. Source ids are written as GuidHelper strings: SourceId from the object id and
    /// SourceServerId from the server id.
    /// </summary>
    private void AddEventHeaderProperties(PropertyDictionary props, EventHeader header)
    {
      if (header == null)
      {
        return;
      }
      props["EventId"] = header.ID;
      props["EventClass"] = header.Class;
      props["EventName"] = header.Name;
      props["EventType"] = header.Type;
      props["Message"] = header.Message;
      props["PriorityId"] = header.Priority;
      props["PriorityName"] = header.PriorityName;
      props["CustomTag"] = header.CustomTag;
      // default(DateTime) marks an unset time, so the key is left out entirely rather than
      // carrying the minimum date. Any set time is converted to local time.
      if (header.Timestamp != default(DateTime))
      {
        props["Timestamp"] = header.Timestamp.ToLocalTime();
      }
      if (header.ExpireTimestamp != default(DateTime))
      {
        props["ExpireTimestamp"] = header.ExpireTimestamp.ToLocalTime();
      }
      var source = header.Source;
      if (source != null)
      {
        var sourceId = source.FQID;
        var objId = sourceId.ObjectId;
        var srvId = sourceId.ServerId.Id;
        props["SourceId"] = GuidHelper.ToString(objId);
        props["SourceName"] = source.Name;
        props["SourceServerId"] = GuidHelper.ToString(srvId);
      }
    }

    /// <summary>
    /// Builds the "CreateAlarm" payload. The name comes from the first rule, or otherwise from the
    /// event header. For example, with an empty RuleList and a header named "Door", both AlarmId
    /// and AlarmName become "Door"; with neither present both are null. State is true for every
    /// state except AlarmStates.Closed, and StateId carries the raw value.
    /// </summary>
    private void FireCreateAlarm(Alarm alarm)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireCreateAlarm called: [Alarm={0}]",
                      alarm.ToJsonString(Newtonsoft.Json.Formatting.Indented));
      }

      var ruleList = (List<Rule>) alarm.RuleList;
      var alarmRule = ruleList != null && ruleList.Count > 0 ? ruleList[0] : null;
      var alarmRuleName = alarmRule != null ? alarmRule.Name : null;
      if (alarmRuleName == null && alarm.EventHeader != null)
      {
        alarmRuleName = alarm.EventHeader.Name;
      }
      var isClosed = alarm.State == (int) AlarmStates.Closed;
      var props = new PropertyDictionary();
      props["AlarmId"] = alarmRuleName;
      props["AlarmName"] = alarmRuleName;
      // Constant protocol tag; FireCreateEvent and the item-state handler tag their payloads with
      // other protocol values, so subscribers can tell the payloads apart.
      props["AlarmProtocol"] = "Alarm";
      AddEventHeaderProperties(props, alarm.EventHeader);
      props["CategoryId"] = alarm.Category;
      props["CategoryName"] = alarm.CategoryName;
      props["Count"] = alarm.Count;
      props["Description"] = alarm.Description;
      props["State"] = !isClosed;
      props["StateId"] = alarm.State;
      props["StateName"] = alarm.StateName;
      if (alarm.StartTime != default(DateTime))
      {
        props["StartTime"] = alarm.StartTime.ToLocalTime();
      }
      if (alarm.EndTime != default(DateTime))
      {
        props["EndTime"] = alarm.EndTime.ToLocalTime();
      }
      FireCalbeviaSessionEvent("CreateAlarm", props);
    }

    /// <summary>
    /// Builds the "CreateEvent" payload, always with Toggle true. For trigger-event or input-event
    /// sources, the configured item's name replaces the header's EventName, the header name moves
    /// to EventHeaderName, and EventProtocol comes from GetEventProtocol. EventSequence is added
    /// only when the event is EventData.
    /// </summary>
    private void FireCreateEvent(BaseEvent baseEvent)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireCreateEvent called: [Event={0}]",
                      baseEvent.ToJsonString(Newtonsoft.Json.Formatting.Indented));
      }

      var eventHeader = baseEvent.EventHeader;
      var args = new PropertyDictionary();
      AddEventHeaderProperties(args, eventHeader);
      args["Toggle"] = true;
      if (eventHeader.Source != null)
      {
        var sourceFQID = eventHeader.Source.FQID;
        var sourceKind = sourceFQID.Kind;
        if (sourceKind == Kind.TriggerEvent || sourceKind == Kind.InputEvent)
        {
          // Looks in the live configuration first and falls back to the cached ItemMap by object
          // id. The fallback calls TryGetItem, so it throws if the session is not logged in.
          var sourceItem = ApiUserContext.Configuration.GetItem(sourceFQID) ??
                           TryGetItem(sourceFQID.ObjectId);
          args["EventName"] = sourceItem.Name;
          args["EventProtocol"] = GetEventProtocol(sourceItem);
          args["EventHeaderName"] = eventHeader.Name;
        }
      }
      var eventData = baseEvent as EventData;
      if (eventData != null)
      {
        args["EventSequence"] = eventData.EventSequence;
      }
      FireCalbeviaSessionEvent("CreateEvent", args);
    }

    /// <summary>
    /// Order of steps: the disposal check, then marshalling (BeginInvoke re-enters this method, so
    /// the disposal check runs again on the owning thread), then verbose logging, then invocation.
    /// A handler exception ends the remaining delegate invocations but is only logged, never
    /// rethrown to the message or command source.
    /// </summary>
    protected internal void FireCalbeviaSessionEvent(string eventId, object data)
    {
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        // BeginInvoke is asynchronous, so the caller continues before any handler runs. A payload
        // object handed over this way is read later on the owning thread.
        BeginInvoke(new Action<string, object>(FireCalbeviaSessionEvent), eventId, data);
        return;
      }

      if (Log.Verbose)
      {
        var dataTypeName = String_Null;
        var dataString = String_Null;
        if (data != null)
        {
          dataTypeName = data.GetType().Name;
          // PropertyDictionary payloads are logged as indented JSON; every other payload falls
          // back to ToString.
          if (data is PropertyDictionary)
          {
            dataString = data.ToJsonString(Newtonsoft.Json.Formatting.Indented);
          }
          else
          {
            dataString = data.ToString();
          }
        }
        Log.WriteLine(
          Class_LogPrefix + "FireCalbeviaSessionEvent called: [eventId={0}, data({1})={2}]",
          eventId, dataTypeName, dataString);
      }

      // Copying the delegate into a local means an unsubscribe on another thread between the null
      // check and the call cannot leave the call with null.
      var eventHandler = CalbeviaSessionEvent;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, eventId, data };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, eventId, data);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking CalbeviaSessionEvent: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Raised by LoginAsync_TaskDone once the login task has finished. Unlike
    /// FireCalbeviaSessionEvent, it logs before the disposal check, so dropped events still appear
    /// in verbose logs.
    /// </summary>
    protected internal void FireLoginAsyncDone(ILoginEventArgs args)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireLoginAsyncDone called: [args={0}]", args);
      }
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new Action<ILoginEventArgs>(FireLoginAsyncDone), args);
        return;
      }
      var eventHandler = LoginAsyncDone;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, args };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, args);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking LoginAsyncDone: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Logout counterpart of FireLoginAsyncDone, raised by LogoutAsync_TaskDone with the same args
    /// object that the COM LogoutAsync returned to its caller.
    /// </summary>
    protected internal void FireLogoutAsyncDone(ILoginEventArgs args)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireLogoutAsyncDone called: [args={0}]", args);
      }
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new Action<ILoginEventArgs>(FireLogoutAsyncDone), args);
        return;
      }
      var eventHandler = LogoutAsyncDone;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, args };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, args);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking LogoutAsyncDone: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Raised only from GetSystemInfoXmlAsync_TaskDone. The static GetSystemInfoXmlAsync has no
    /// session, so only the COM wrappers that attach that continuation produce this event.
    /// </summary>
    protected internal void FireSystemInfoXmlAsyncDone(ISystemInfoXmlEventArgs args)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireSystemInfoXmlAsyncDone called: [args={0}]", args);
      }
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new Action<ISystemInfoXmlEventArgs>(FireSystemInfoXmlAsyncDone), args);
        return;
      }
      var eventHandler = SystemInfoXmlAsyncDone;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, args };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, args);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking SystemInfoXmlAsyncDone: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Both CommandProcessor_Processed* handlers call this with the converted command state, ahead
    /// of their matching "ProcessedCommand.*" session event.
    /// </summary>
    protected internal void FireProcessedCommand(ITaskCompletedEventArgs args)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireProcessedCommand called: [args={0}]", args);
      }
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new Action<ITaskCompletedEventArgs>(FireProcessedCommand), args);
        return;
      }
      var eventHandler = ProcessedCommand;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, args };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, args);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking ProcessedCommand: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Same guard, marshal and invoke pattern as the other helpers, applied to RecorderEvent; args
    /// reach handlers unchanged.
    /// </summary>
    protected internal void FireRecorderEvent(IRecorderEventArgs args)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "FireRecorderEvent called: [args={0}]", args);
      }
      if (_isDisposing || _disposed)
      {
        return;
      }
      if (InvokeRequired)
      {
        BeginInvoke(new Action<IRecorderEventArgs>(FireRecorderEvent), args);
        return;
      }
      var eventHandler = RecorderEvent;
      if (eventHandler != null)
      {
        var handlerArgs = new object[] { this, args };
        Log.WriteHandlerInvoke(eventHandler, handlerArgs);
        try
        {
          eventHandler(this, args);
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Error while invoking RecorderEvent: {0}", ex);
        }
      }
    }

    /// <summary>
    /// Returns the status flags on success or on an ordinary failed login. Errors surface as
    /// exceptions instead, but LoginDone and "Login.Done" fire in both cases before the method
    /// returns or throws.
    /// </summary>
    public LoginStatus Login(ServerInfo serverInfo)
    {
      var args = new LoginEventArgs(serverInfo);
      Login(args);
      return args.Result;
    }

    /// <summary>
    /// All login state changes happen under lock(this), and Logout takes the same lock. The Monitor
    /// lock is re-entrant, so the nested Logout call below does not deadlock. Result flags are
    /// accumulated with |= so that several conditions can be reported together.
    /// </summary>
    protected void Login(LoginEventArgs args)
    {
      var serverInfo = args.ServerInfo;

      lock (this)
      {
        // Example: a second Login with an equal ServerInfo while logged in returns LoggedIn at
        // once. It skips initialization, and because it returns before the try block, LoginDone
        // and "Login.Done" are not raised.
        if (IsLoggedIn && ServerInfo != null && ServerInfo.Equals(serverInfo))
        {
          Log.WriteLine(Class_LogPrefix + "Login: Keeping existing login session: {0}", serverInfo);
          args.Result = LoginStatus.LoggedIn;
          return;
        }

        // PribeZo.Initialize runs on every new login attempt, ahead of both the logout of any older
        // key and CreateLogin.
        PribeZo.Initialize();

        // Logs out the previous key before creating a new one, which also stops any monitors and
        // clears the item cache that belong to the old login.
        if (_loginKey != null)
        {
          Logout();
        }
        // Cleared before the attempt so that a failed login leaves ServerInfo null, and the reuse
        // check above cannot match a server that is not logged in.
        ServerInfo = null;

        var result = LoginStatus.None;
        try
        {
          // This exception is caught by the general catch below, so the caller sees it rethrown
          // with Result set to Exception.
          if (serverInfo.Uri == null)
          {
            throw new InvalidOperationException("Cannot login without a server URL.");
          }

          // The key is stored before IsLoggedIn is checked. A login that fails without throwing
          // therefore still leaves _loginKey set, and the next Login logs it out first.
          _loginKey = PribeZo.CreateLogin(serverInfo);

          if (IsLoggedIn)
          {
            result |= LoginStatus.LoggedIn;

            ServerInfo = serverInfo;

            // Log the server item for debugging
            var userContext = PribeZo.GetApiUserContext(_loginKey);
            var config = userContext.Configuration;
            var serverFQID = config.ServerFQID;
            var serverItem = config.GetItem(serverFQID);
            // Diagnostic only: any error while serializing the server item is logged and
            // swallowed, so it cannot turn a successful login into a failure.
            if (Log.Verbose)
            {
              try
              {
                Log.WriteJsonLine(Class_LogPrefix + "Login: Logged into server: {0}", serverItem);
              }
              catch (Exception ex)
              {
                Log.WriteLine(Class_LogPrefix + "Login: Error while logging server properties: {0}",
                              ex);
              }
            }
          }
          else
          {
            Log.WriteLine(Class_LogPrefix + "Login: Server failed login: {0}", serverInfo);
          }
        }
        catch (DRARIVELException mcex)
        {
          Log.WriteLine(Class_LogPrefix + "Login: Error during login: {0}", mcex);
          result |= LoginStatus.Exception;
          args.Exception = mcex;
          var message = mcex.Message;
          // Known DRARIVEL exception types, direct or one level inner, map to a LoginStatus flag and a
          // short message. Result keeps Exception set in every case.
          if (mcex is VideoOS.Platform.ServerNotFoundDRARIVELException ||
              mcex.InnerException is VideoOS.Platform.ServerNotFoundDRARIVELException)
          {
            result |= LoginStatus.ServerNotFound;
            message = "Server not found.";
          }
          else if (mcex is VideoOS.Platform.InvalidCredentialsDRARIVELException ||
              mcex.InnerException is VideoOS.Platform.InvalidCredentialsDRARIVELException)
          {
            result |= LoginStatus.InvalidCredentials;
            message = "Invalid credentials.";
          }
          else if (mcex is NotAuthorizedDRARIVELException ||
              mcex.InnerException is NotAuthorizedDRARIVELException)
          {
            result |= LoginStatus.NotAuthorized;
            message = "Not authorized.";
          }
          else if (mcex.Message.StartsWith("Not logged in to any servers"))
          {
            // For the "Not logged in to any servers" message, the text itself is searched for the
            // full type name of the server-not-found exception; any other text is treated as
            // InvalidCredentials. In this branch the message handed to LoginException stays the
            // original exception message.
            if (mcex.Message.Contains(typeof (VideoOS.Platform.ServerNotFoundDRARIVELException).FullName))
            {
              result |= LoginStatus.ServerNotFound;
            }
            else
            {
              result |= LoginStatus.InvalidCredentials;
            }
          }
          // The DRARIVEL exception is wrapped in a LoginException carrying the status flags and stored
          // in args before it is thrown.
          args.Exception = new LoginException(message, result, mcex);
          // C# does not let a sibling catch clause catch an exception thrown from another catch,
          // so this LoginException goes straight to the caller. The finally block runs first, and
          // its events carry args with this exception attached.
          throw args.Exception;
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Login: Error during login: {0}", ex);
          result |= LoginStatus.Exception;
          args.Exception = ex;
          // Rethrows with the original stack trace intact. args.Exception already holds the same
          // exception for event subscribers.
          throw;
        }
        finally
        {
          // Runs on success, on a failed login and on any exception, so subscribers always get
          // exactly one LoginDone and one "Login.Done" per attempt that gets past the reuse check.
          args.Result = result;
          LoginDone.FireEvent(this, args);
          FireCalbeviaSessionEvent("Login.Done", args);
        }
      }
    }

    /// <summary>
    /// Runs Login on a thread-pool task; exceptions fault the task instead of reaching the caller.
    /// Completion events fire only when one of the COM wrappers attaches LoginAsync_TaskDone as a
    /// continuation.
    /// </summary>
    public Task<LoginStatus> LoginAsync(ServerInfo info, object userState = null)
    {
      var args = new LoginEventArgs(info);
      args.UserState = userState;
      var task = Task.Factory.StartNew(LoginAsync_Worker, args);
      args.Task = task;
      return task;
    }

    /// <summary>
    /// With StartNew, the token only cancels the task if it is signalled before the task starts.
    /// Login itself never observes the token.
    /// </summary>
    public Task<LoginStatus> LoginAsync(ServerInfo info, CancellationToken cancellationToken,
                                        object userState = null)
    {
      var args = new LoginEventArgs(info);
      args.UserState = userState;
      var task = Task.Factory.StartNew(LoginAsync_Worker, args, cancellationToken);
      args.Task = task;
      return task;
    }

    private LoginStatus LoginAsync_Worker(object state)
    {
      var args = (LoginEventArgs) state;
      Login(args);
      return args.Result;
    }

    /// <summary>
    /// Continuation for the login task. Example: if the worker threw a LoginException whose Result
    /// was ServerNotFound|Exception, the task is Faulted, and OR-ing Exception again leaves the
    /// flags unchanged before both completion events fire.
    /// </summary>
    private void LoginAsync_TaskDone(Task<LoginStatus> task)
    {
      var args = (LoginEventArgs) task.AsyncState;
      args.UpdateFrom(task);
      switch (task.Status)
      {
        case TaskStatus.Canceled:
          args.Result |= LoginStatus.Canceled;
          break;
        case TaskStatus.Faulted:
          args.Result |= LoginStatus.Exception;
          break;
      }
      FireLoginAsyncDone(args);
      FireCalbeviaSessionEvent("LoginAsync.Done", args);
    }

    public void Logout()
    {
      // Uses the current ServerInfo, which is null if no login ever succeeded. The args are still
      // created so the logout events have a payload.
      var args = new LoginEventArgs(ServerInfo);
      Logout(args);
    }

    /// <summary>
    /// Monitoring is stopped while the key is still valid, and only then is the server login ended.
    /// SetMonitorEvents(false) does nothing when the flag is already false, so the direct
    /// StopMonitoringEvents call also cleans up after a start that threw partway. Each stop step
    /// checks for null or clears its list, so running it twice is harmless.
    /// </summary>
    protected void Logout(LoginEventArgs args)
    {
      lock (this)
      {
        try
        {
          // Stop any event monitoring
          SetMonitorEvents(false);
          StopMonitoringEvents();

          if (_loginKey != null)
          {
            // Only a real key is passed to PribeZo.Logout; with a null key there is nothing to
            // end.
            PribeZo.Logout(_loginKey);
          }
        }
        catch (Exception ex)
        {
          Log.WriteLine(Class_LogPrefix + "Exception in " + Class_Name + ".Logout: {0}", ex);
          args.Result |= LoginStatus.Exception;
          args.Exception = ex;
          throw;
        }
        finally
        {
          // Regardless of status, log whether we are still logged in or not
          _loginKey = null;
          // Clearing the cache here means the next ItemMap read rebuilds from whatever login comes
          // next, instead of returning items from the old configuration.
          ItemMap = null;
          // Recomputed after the key is cleared, so LoggedIn is normally removed. It stays set
          // only if PribeZo still reports a login for a null key.
          if (IsLoggedIn)
          {
            args.Result |= LoginStatus.LoggedIn;
          }
          else
          {
            args.Result &= ~LoginStatus.LoggedIn;
          }
          LogoutDone.FireEvent(this, args);
          FireCalbeviaSessionEvent("Logout.Done", args);
        }
      }
    }

    /// <summary>
    /// Thread-pool version of Logout(). The args snapshot ServerInfo at call time, and failures
    /// fault the returned task.
    /// </summary>
    public Task LogoutAsync(object userState = null)
    {
      var args = new LoginEventArgs(ServerInfo);
      args.UserState = userState;
      var task = Task.Factory.StartNew(LogoutAsync_Worker, args);
      args.Task = task;
      return task;
    }

    private void LogoutAsync_Worker(object state)
    {
      var args = (LoginEventArgs) state;
      Logout(args);
    }

    /// <summary>
    /// Continuation for the logout task. A canceled task adds Canceled and a faulted one adds
    /// Exception, then the logout completion events are raised with the same args.
    /// </summary>
    private void LogoutAsync_TaskDone(Task task)
    {
      var args = (LoginEventArgs) task.AsyncState;
      args.UpdateFrom(task);
      switch (task.Status)
      {
        case TaskStatus.Canceled:
          args.Result |= LoginStatus.Canceled;
          break;
        case TaskStatus.Faulted:
          args.Result |= LoginStatus.Exception;
          break;
      }
      FireLogoutAsyncDone(args);
      FireCalbeviaSessionEvent("LogoutAsync.Done", args);
    }

    /// <summary>
    /// Creates and logs in a session in one step. If the login does not report LoggedIn, the inner
    /// exception is caught by this method's own catch, so the caller receives an outer
    /// InvalidOperationException wrapping an inner one. Dispose then runs twice, which is harmless
    /// because of the _disposed check.
    /// </summary>
    public static CalbeviaSession Open(ServerInfo serverInfo)
    {
      var session = new CalbeviaSession();
      try
      {
        var result = session.Login(serverInfo);
        if (!result.HasFlag(LoginStatus.LoggedIn))
        {
          session.Dispose();
          throw new InvalidOperationException("Unable to log into server.");
        }
      }
      catch (Exception ex)
      {
        session.Dispose();
        throw new InvalidOperationException("Unable to log into server.", ex);
      }
      return session;
    }

    /// <summary>
    /// Asks for every alarm whose State is not AlarmStates.Closed, ordered newest first by
    /// Timestamp.
    /// </summary>
    private AlarmFilter BuildAlarmClientFilter()
    {
      var conditions = new List<Condition>();
      var orders = new List<OrderBy>();

      // filter by alarm state - only return alarms that aren't closed
      conditions.Add(new Condition()
      {
        Target = Target.State,
        Operator = Operator.NotEquals,
        Value = (int) AlarmStates.Closed
      });
      orders.Add(new OrderBy()
      {
        Target = Target.Timestamp,
        Order = Order.Descending
      });

      var filter = new AlarmFilter()
      {
        Conditions = conditions.ToArray(),
        Orders = orders.ToArray()
      };

      return filter;
    }

    internal string BuildCameraConfigurationXml(FQID fqid)
    {
      return ConfigUtil.GenerateCameraConfigurationXml(fqid);
    }

    internal string BuildMicrophoneConfigurationXml(FQID fqid)
    {
      return ConfigUtil.GenerateMicrophoneConfigurationXml(fqid);
    }

    /// <summary>
    /// Uses the item path when the camera has an SDK item or one can be found in ItemMap. Otherwise
    /// it requires the camera's system info and Live access, then asks the SDK camera for its XML
    /// with an empty view profile id. Each failed requirement throws an exception of a different
    /// type.
    /// </summary>
    internal string BuildCameraConfigurationXml(CameraInfo camera)
    {
      var item = camera.SdkItem ?? TryGetItem(camera.Id);
      if (item != null)
      {
        return BuildCameraConfigurationXml(item.FQID);
      }
      if (camera.GetSystemInfo(this) == null)
      {
        throw new InvalidOperationException("Camera's server not found in site configuration.");
      }
      var sdkCamera = camera.SdkConfig as ICamera;
      if (!sdkCamera.CameraAccess.Live)
      {
        throw new UnauthorizedAccessException("Access to this camera's Live mode isn't allowed.");
      }
      var viewProfileId = Guid.Empty;
      var xml = sdkCamera.ConfigurationXml(viewProfileId);
      return xml.ToString();
    }

    /// <summary>
    /// Static and independent of any login; it delegates to ImageServerSession with the given
    /// server details.
    /// </summary>
    public static string GetSystemInfoXml(ServerInfo serverInfo)
    {
      return ImageServerSession.GetSystemInfoXml(serverInfo);
    }

    /// <summary>
    /// Static task that fetches the XML on a pool thread. No session events are involved unless the
    /// COM wrappers attach GetSystemInfoXmlAsync_TaskDone.
    /// </summary>
    public static Task<string> GetSystemInfoXmlAsync(ServerInfo serverInfo, object userState = null)
    {
      var args = new SystemInfoXmlEventArgs(serverInfo, userState);
      var task = Task.Factory.StartNew(GetSystemInfoXmlAsync_Worker, args);
      args.Task = task;
      return task;
    }

    private static string GetSystemInfoXmlAsync_Worker(object state)
    {
      var args = (SystemInfoXmlEventArgs) state;
      var result = GetSystemInfoXml(args.ServerInfo);
      return result;
    }

    /// <summary>
    /// Copies the finished task's outcome into the args the caller already holds, then raises both
    /// completion events from this session.
    /// </summary>
    private void GetSystemInfoXmlAsync_TaskDone(Task<string> task)
    {
      var args = (SystemInfoXmlEventArgs) task.AsyncState;
      args.UpdateFrom(task);
      FireSystemInfoXmlAsyncDone(args);
      FireCalbeviaSessionEvent("SystemInfoXmlAsync.Done", args);
    }

    /// <summary>
    /// An empty guid returns null without a server query. Any exception thrown by the camera
    /// indexer lookup is swallowed and reported as null, the same as a missing camera.
    /// </summary>
    public CameraInfo GetCameraById(Guid guid)
    {
      GuardIsLoggedIn();

      if (guid == Guid.Empty)
      {
        return null;
      }
      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var inCams = masterSystemInfo.Cameras;
      try
      {
        var cam = inCams[guid];
        if (cam != null)
        {
          return new CameraInfo(this, cam);
        }
      }
      catch { }
      return null;
    }

    /// <summary>
    /// This is an iterator, so GuardIsLoggedIn and the recorder lookup run only when enumeration
    /// begins, not when the method is called. An empty guid yields an empty sequence.
    /// </summary>
    public IEnumerable<CameraInfo> GetCamerasByRecorderId(Guid guid)
    {
      GuardIsLoggedIn();

      if (guid == Guid.Empty)
      {
        yield break;
      }
      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var inRecSrvs = masterSystemInfo.Recorders;
      var inRecSrv = inRecSrvs[guid];
      var inCams = inRecSrv.Cameras;
      foreach (var cam in inCams)
      {
        yield return new CameraInfo(this, cam);
      }
    }

    /// <summary>
    /// Matches recorder names case-insensitively under the invariant culture. First throws
    /// InvalidOperationException, at enumeration time, when no recorder has the name.
    /// </summary>
    public IEnumerable<CameraInfo> GetCamerasByRecorderName(string recorderName)
    {
      GuardIsLoggedIn();

      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var inRecSrvs = masterSystemInfo.Recorders;
      var inRecSrv = inRecSrvs.First(
          rec => rec.Name.Equals(recorderName, StringComparison.InvariantCultureIgnoreCase));
      var inCams = inRecSrv.Cameras;
      foreach (var cam in inCams)
      {
        yield return new CameraInfo(this, cam);
      }
    }

    /// <summary>
    /// Linear scan of all microphones by Guid. The MicrophoneInfo is built with a null owning
    /// camera, unlike the monitor path, which searches for an owner.
    /// </summary>
    public MicrophoneInfo GetMicrophoneById(Guid guid)
    {
      GuardIsLoggedIn();

      if (guid == Guid.Empty)
      {
        return null;
      }
      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var inMics = masterSystemInfo.Microphones;
      if (inMics == null)
      {
        return null;
      }
      foreach (var mic in inMics)
      {
        if (mic.Guid == guid)
        {
          return new MicrophoneInfo(this, null, mic);
        }
      }
      return null;
    }

    public RecorderInfo GetRecorderById(Guid guid)
    {
      GuardIsLoggedIn();

      if (guid == Guid.Empty)
      {
        return null;
      }
      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var underlyingRec = masterSystemInfo.Recorders.FirstOrDefault(rec => rec.Guid == guid);
      if (underlyingRec != null)
      {
        return new RecorderInfo(underlyingRec);
      }
      return null;
    }

    /// <summary>
    /// Not an iterator, so the login guard runs immediately. The Select is lazy, however: each
    /// enumeration creates new RecorderInfo objects. Returns null when the system info has no
    /// recorder list.
    /// </summary>
    public IEnumerable<RecorderInfo> GetRecorders()
    {
      GuardIsLoggedIn();

      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var inRecSrvs = masterSystemInfo.Recorders;
      if (inRecSrvs != null)
      {
        return inRecSrvs.Select(rec => new RecorderInfo(rec));
      }
      return null;
    }

    /// <summary>
    /// Maps an event item to a protocol tag. Example: a TriggerEvent with EventType "Manual" gives
    /// "Manual-Event" and any other TriggerEvent gives "Trigger-Event". An InputEvent with
    /// "Generic" gives "Generic-Event", and every other InputEvent, including one with no
    /// EventType, gives "Input-Event". Any other kind gives null.
    /// </summary>
    internal String GetEventProtocol(Item eventItem)
    {
      if (eventItem == null)
      {
        return null;
      }
      string eventType = null;
      if (eventItem.Properties != null)
      {
        eventItem.Properties.TryGetValue("EventType", out eventType);
      }
      var itemKind = eventItem.FQID.Kind;
      if (itemKind == VideoOS.Platform.Kind.TriggerEvent)
      {
        if (!String.IsNullOrEmpty(eventType) && eventType == "Manual")
        {
          return "Manual-Event";
        }
        return "Trigger-Event";
      }
      if (itemKind == VideoOS.Platform.Kind.InputEvent)
      {
        if (!String.IsNullOrEmpty(eventType))
        {
          switch (eventType)
          {
            case "Generic":
              return "Generic-Event";
            case "Input":
              return "Input-Event";
          }
        }
        return "Input-Event";
      }
      return null;
    }

    internal List<RecordingSequence> GetRecordingSequences(
        Guid deviceId, DateTime startTime, DateTime stopTime)
    {
      // An unknown id leaves item null, which the final overload rejects with
      // ArgumentNullException.
      var item = TryGetItem(deviceId);
      return GetRecordingSequences(item, startTime, stopTime);
    }

    internal List<RecordingSequence> GetRecordingSequences(
        Item item, DateTime startTime, DateTime stopTime)
    {
      // Defaults: at most 1 sequence before the start time and 1000 after it.
      return GetRecordingSequences(item, startTime, stopTime, 1, 1000);
    }

    /// <summary>
    /// Turns a range into an anchor and a window. Example: start 10:00 and stop 10:05 query from
    /// 10:00 with zero time before and a five-minute window after.
    /// </summary>
    internal List<RecordingSequence> GetRecordingSequences(
        Item item, DateTime startTime, DateTime stopTime,
        int maxCountBefore, int maxCountAfter)
    {
      var initialTime = startTime;
      var maxTimeBefore = TimeSpan.FromTicks(0);
      var maxTimeAfter = stopTime - startTime;
      return GetRecordingSequences(item, initialTime, maxTimeBefore, maxCountBefore,
                                   maxTimeAfter, maxCountAfter);
    }

    internal List<RecordingSequence> GetRecordingSequences(
        Item item, DateTime time, TimeSpan maxTimeBefore, int maxCountBefore,
        TimeSpan maxTimeAfter, int maxCountAfter)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(
            Class_LogPrefix +
            "GetRecordingSequences called: [Item.FQID={0}, Time={1}, MaxTimeBefore={2}, MaxCountBefore={3}, MaxTimeAfter={4}, MaxCountAfter={5}]",
            item != null ? item.FQID.ToJsonString(Newtonsoft.Json.Formatting.None) : null,
            time.ToJsonString(), maxTimeBefore.ToJsonString(), maxCountBefore,
            maxTimeAfter.ToJsonString(), maxCountAfter);
      }
      if (item == null)
      {
        throw new ArgumentNullException("item");
      }
      var dataSource = new SequenceDataSource(item);
      var sequenceType = DataType.SequenceTypeGuids.RecordingSequence;
      // The anchor is converted to UTC before the query. ToUniversalTime treats a DateTime of
      // Unspecified kind as local time.
      var data = dataSource.GetData(time.ToUniversalTime(),
                                    maxTimeBefore, maxCountBefore, maxTimeAfter, maxCountAfter,
                                    sequenceType);
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "Received recording sequences: {0}",
                      data.ToJsonString());
      }
      // Only EventData entries become RecordingSequence objects; other result types are dropped. A
      // null or empty response gives an empty list, never null.
      var recSeqs = new List<EventData>();
      if (data != null && data.Count > 0)
      {
        recSeqs.AddRange(data.OfType<EventData>());
      }
      var result =
          new List<RecordingSequence>(
              recSeqs.Select(data1 => new RecordingSequence(data1)));
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "Translated recording sequences: {0}",
                      result.ToJsonString());
      }
      return result;
    }

    private void GuardIsDisposed()
    {
      if (IsDisposed)
      {
        throw new ObjectDisposedException(Class_Name);
      }
    }

    /// <summary>
    /// Checks disposal first, so a disposed session reports ObjectDisposedException rather than the
    /// not-logged-in error.
    /// </summary>
    private void GuardIsLoggedIn()
    {
      GuardIsDisposed();
      if (!IsLoggedIn)
      {
        throw new InvalidOperationException("Session must be set and logged in before calling.");
      }
    }

    /// <summary>
    /// The three SendMessage overloads differ only in the destination and sender they pass to
    /// PribeZo.EnvironmentManager.SendMessage. Each returns that call's collection unchanged.
    /// </summary>
    private Collection<object> SendMessage(Message message)
    {
      if (Log.Verbose)
      {
        Log.WriteLine("SendMessage: Sending message: [Message={0}]",
                      message.ToJsonString());
      }
      var result = PribeZo.EnvironmentManager.SendMessage(message);
      if (Log.Verbose)
      {
        Log.WriteLine("SendMessage: Command message sent: ", result);
      }
      return result;
    }

    private Collection<object> SendMessage(Message message, FQID destination)
    {
      if (Log.Verbose)
      {
        Log.WriteLine("SendMessage: Sending message: [Message={0}, Destination={1}]",
                      message.ToJsonString(),
                      destination.ToJsonString(Newtonsoft.Json.Formatting.None));
      }
      var result = PribeZo.EnvironmentManager.SendMessage(message, destination);
      if (Log.Verbose)
      {
        Log.WriteLine("SendMessage: Command message sent: ", result);
      }
      return result;
    }

    private Collection<object> SendMessage(Message message, FQID destination, FQID sender)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(
            "SendMessage: Sending message: [Message={0}, Destination={1}, Sender={2}]",
            message.ToJsonString(),
            destination.ToJsonString(Newtonsoft.Json.Formatting.None),
            sender.ToJsonString(Newtonsoft.Json.Formatting.None));
      }
      var result = PribeZo.EnvironmentManager.SendMessage(message, destination, sender);
      if (Log.Verbose)
      {
        Log.WriteLine("SendMessage: Command message sent: ", result);
      }
      return result;
    }

    /// <summary>
    /// Guards the login and then reads ItemMap, so the first call builds the whole item cache.
    /// Returns null for unknown ids rather than throwing.
    /// </summary>
    internal Item TryGetItem(Guid objectId)
    {
      GuardIsLoggedIn();

      Item item;
      if (ItemMap.TryGetValue(objectId, out item))
      {
        return item;
      }
      return null;
    }

    /// <summary>
    /// Does nothing when the value is unchanged. Example: if StartMonitoringEvents throws after the
    /// recorder monitors started, _monitorEvents stays false, and those monitors remain until
    /// Logout's direct StopMonitoringEvents call disposes them.
    /// </summary>
    private void SetMonitorEvents(bool newValue)
    {
      if (newValue == _monitorEvents)
      {
        return;
      }

      if (newValue)
      {
        StartMonitoringEvents();
      }
      else
      {
        StopMonitoringEvents();
      }
      _monitorEvents = newValue;
    }

    /// <summary>
    /// Start order: recorder monitors, then the message channel on the login's own server, then the
    /// alarm client. A failure in the first two propagates, while alarm client failures are only
    /// logged.
    /// </summary>
    private void StartMonitoringEvents()
    {
      Log.WriteLine(Class_LogPrefix + "StartMonitoringEvents: called.");
      // Reading ItemMap here builds the cache before any monitor starts.
      var itemMap = ItemMap;
      var config = ApiUserContext.Configuration;
      var eventServerId = config.ServerFQID.ServerId;
      StartRecordingServerMonitors();
      RegisterApiMessageCommunication(eventServerId);
      StartAlarmClient(eventServerId);
    }

    /// <summary>
    /// Stops in the reverse order of StartMonitoringEvents. Each step tolerates parts that never
    /// started.
    /// </summary>
    private void StopMonitoringEvents()
    {
      StopAlarmClient();
      UnregisterApiMessageCommunication();
      StopRecordingServerMonitors();
    }

    /// <summary>
    /// Builds one monitor per recorder. For each, it collects the ids and info objects for the
    /// recorder, its cameras with their attached microphone, speaker, inputs and outputs, then any
    /// microphones, speakers and outputs not already seen. A recorder missing from ItemMap throws
    /// and stops the loop, but monitors started earlier stay in _recMonitors.
    /// </summary>
    private void StartRecordingServerMonitors()
    {
      var startEvents = new HashSet<Guid>(KnownStatusEvents.GetAllEvents());
      var itemMap = ItemMap;
      if (Log.Verbose)
      {
        Log.WriteLine(
            Class_LogPrefix + "CalbeviaSession starting to monitor events with items: {0}",
            itemMap.ToJsonString(Newtonsoft.Json.Formatting.None));
      }
      var masterSystemInfo = PribeZo.GetMasterSystemInfo(ApiUserContext);
      var configurationInfo = masterSystemInfo.ConfigurationInfo;
      var inRecSrvs = masterSystemInfo.Recorders;
      foreach (var rs in inRecSrvs)
      {
        // Skip Device Pack "recorders" - their event servers are for device monitoring,
        // not to be combined with Recording Servers.
        if (rs.ServerId.ServerType == "XPE")
        {
          continue;
        }

        var recSrvGuid = rs.Guid;
        Item recSrvItem = null;
        if (!itemMap.TryGetValue(recSrvGuid, out recSrvItem))
        {
          throw new InvalidOperationException(
              "Cannot start monitor without recorder item.");
        }

        // Keep track of the devices we have already added.
        var eventIds = new HashSet<Guid>(startEvents);
        var deviceIds = new HashSet<Guid>();
        // Keyed by device guid. A later entry for the same guid replaces the earlier info, while
        // the HashSet simply ignores the duplicate id.
        var allDeviceInfos = new Dictionary<Guid, IDeviceInfo>();
        var recInfo = new RecorderInfo(rs);
        deviceIds.Add(recSrvGuid);
        allDeviceInfos[recSrvGuid] = recInfo;

        // Cameras with devices.
        #region Cameras

        foreach (var inCam in rs.Cameras)
        {
          var camInfo = new CameraInfo(this, inCam);
          var camGuid = camInfo.Id;
          deviceIds.Add(camGuid);
          allDeviceInfos[camGuid] = camInfo;
          if (camInfo.Microphone != null)
          {
            var micInfo = camInfo.Microphone;
            var micGuid = micInfo.Id;
            deviceIds.Add(micGuid);
            allDeviceInfos[micGuid] = micInfo;
          }
          if (camInfo.Speaker != null)
          {
            var spkrInfo = camInfo.Speaker;
            var spkrGuid = spkrInfo.Id;
            deviceIds.Add(spkrGuid);
            allDeviceInfos[spkrGuid] = spkrInfo;
          }
          if (camInfo.Inputs != null)
          {
            foreach (var srvIn in camInfo.Inputs)
            {
              var serverInGuid = srvIn.Id;
              deviceIds.Add(serverInGuid);
              allDeviceInfos[serverInGuid] = srvIn;
            }
          }
          if (camInfo.Outputs != null)
          {
            foreach (var srvOut in camInfo.Outputs)
            {
              var serverOutGuid = srvOut.Id;
              deviceIds.Add(serverOutGuid);
              allDeviceInfos[serverOutGuid] = srvOut;
            }
          }
        }

        #endregion // Cameras

        // Microphones without cameras.
        #region Microphones

        foreach (var sdkMic in rs.Microphones)
        {
          // Skips a microphone already added through a camera. Otherwise it searches the raw
          // camera list for one whose Microphone has the same Guid; with no match the owner is
          // null.
          if (!deviceIds.Contains(sdkMic.Guid))
          {
            // The first camera who has the mic as its own orphan is its owning camera.
            ICamera orphMicCam = null;
            foreach (var cam in rs.Cameras)
            {
              if (cam.Microphone != null && cam.Microphone.Guid == sdkMic.Guid)
              {
                orphMicCam = cam;
                break;
              }
            }
            var micInfo = new MicrophoneInfo(this, orphMicCam, sdkMic);
            var micGuid = micInfo.Id;
            deviceIds.Add(micGuid);
            allDeviceInfos[micGuid] = micInfo;
          }
        }

        #endregion // Microphones

        // Speakers without cameras.
        #region Speakers

        foreach (var sdkSpkr in rs.Speakers)
        {
          // Same rule as for microphones: speakers already seen through a camera are skipped, and
          // the first camera whose Speaker matches becomes the owner.
          if (!deviceIds.Contains(sdkSpkr.Guid))
          {
            // The first camera who has the speaker as its own orphan is its owning camera.
            ICamera orphSpkrCam = null;
            foreach (var cam in rs.Cameras)
            {
              if (cam.Speaker != null && cam.Speaker.Guid == sdkSpkr.Guid)
              {
                orphSpkrCam = cam;
                break;
              }
            }
            var spkrInfo = new SpeakerInfo(this, orphSpkrCam, sdkSpkr);
            var spkrGuid = spkrInfo.Id;
            deviceIds.Add(spkrGuid);
            allDeviceInfos[spkrGuid] = spkrInfo;
          }
        }

        #endregion // Speakers

        // Outputs without cameras.
        #region Outputs

        foreach (var sdkOut in rs.OutputDevices)
        {
          if (!deviceIds.Contains(sdkOut.Guid))
          {
            // The first camera who has the output as its own orphan is its owning camera.
            ICamera orphOutCam = null;
            // The check at the top of the outer loop ends the camera search once an owner is
            // found, because the break inside the while loop exits only the enumeration of that
            // camera's outputs.
            foreach (var cam in rs.Cameras)
            {
              if (orphOutCam != null)
              {
                break;
              }
              if (cam.Outputs != null)
              {
                var camOutEnum = cam.Outputs.GetEnumerator();
                while (camOutEnum.MoveNext())
                {
                  var camOut = camOutEnum.Current;
                  if (camOut.Guid == sdkOut.Guid)
                  {
                    orphOutCam = cam;
                    break;
                  }
                }
              }
            }
            var outInfo = new OutputInfo(this, orphOutCam, sdkOut);
            var outGuid = outInfo.Id;
            deviceIds.Add(outGuid);
            allDeviceInfos[outGuid] = outInfo;
          }
        }

        #endregion // Outputs

        // Devices whose id is Guid.Empty are never monitored. allDeviceInfos may still hold an
        // entry under that key.
        deviceIds.Remove(Guid.Empty);

        if (Log.Verbose)
        {
          Log.WriteLine(Class_LogPrefix + "Event monitor devices: {0}",
                        deviceIds.ToList().ToJsonString());
          Log.WriteLine(Class_LogPrefix + "Event monitor device infos: {0}",
                        allDeviceInfos.ToList().ToJsonString());
        }

        // ParentSession gives the monitor a reference back to this session alongside the device
        // sets built above.
        var recMon = new RecorderEventMonitor()
        {
          ParentSession = this,
          AllDeviceInfos = allDeviceInfos,
          RecorderInfo = recInfo,
          RecorderItem = recSrvItem,
          DeviceIds = deviceIds,
          EventIds = eventIds
        };
        // Start runs before Add, so only monitors whose Start returned are tracked and later
        // disposed by StopRecordingServerMonitors.
        recMon.Start();
        _recMonitors.Add(recMon);
      }
    }

    /// <summary>
    /// Disposes each monitor through LoggedSafeDispose and then empties the list, leaving it
    /// reusable for the next start.
    /// </summary>
    private void StopRecordingServerMonitors()
    {
      if (_recMonitors != null)
      {
        foreach (var recMon in _recMonitors)
        {
          recMon.LoggedSafeDispose();
        }
        _recMonitors.Clear();
      }
    }

    /// <summary>
    /// Reuses an existing manager. Any exception is logged and swallowed, which leaves _alarmClient
    /// null after a stop, so changed-alarm messages are then ignored by
    /// ApiMsg_ChangedAlarmIndication.
    /// </summary>
    private void StartAlarmClient(ServerId serverId)
    {
      try
      {
        if (_alarmClientMgr == null)
        {
          _alarmClientMgr = new AlarmClientManager();
        }
        _alarmClient = _alarmClientMgr.GetAlarmClient(serverId);
      }
      catch (Exception ex)
      {
        Log.WriteLine("Exception while starting alarm client: {0}", ex);
      }
    }

    /// <summary>
    /// Closes the client before dropping it; the manager reference is simply released.
    /// </summary>
    private void StopAlarmClient()
    {
      if (_alarmClient != null)
      {
        _alarmClient.CloseClient();
        _alarmClient = null;
      }
      if (_alarmClientMgr != null)
      {
        _alarmClientMgr = null;
      }
    }

    /// <summary>
    /// Replaces any existing channel, starts and fetches the channel for the server, and registers
    /// the four message filters. Only then does it send the current-state request, so the response
    /// handler is already in place when the reply arrives.
    /// </summary>
    private void RegisterApiMessageCommunication(ServerId serverId)
    {
      GuardIsLoggedIn();
      if (_msgCommunication != null)
      {
        UnregisterApiMessageCommunication();
      }
      _monitorServerId = serverId;
      MessageCommunicationManager.Start(serverId);
      _msgCommunication = MessageCommunicationManager.Get(serverId);
      _msgCommunication.ConnectionStateChangedEvent += ApiMsgCommunication_ConnectionStateChanged;
      RegisterMessageHandler(MessageId.Server.NewAlarmIndication, ApiMsg_NewAlarmIndication);
      RegisterMessageHandler(MessageId.Server.NewEventIndication, ApiMsg_NewEventIndication);
      RegisterMessageHandler(MessageId.Server.ChangedAlarmIndication, ApiMsg_ChangedAlarmIndication);
      RegisterMessageHandler(MessageCommunication.ProvideCurrentStateResponse, ApiMsg_ProvideCurrentStateResponse);
      try
      {
        var currStateReq =
            new Message(MessageCommunication.ProvideCurrentStateRequest);
        _msgCommunication.TransmitMessage(currStateReq, null, null, null);
      }
      catch (DRARIVELException mcex)
      {
        Log.WriteLine(Class_LogPrefix +
            "RegisterApiMessageCommunication: Event Server message communication transmit error:\n{0}",
            mcex);
        // Rethrown after logging, so the error propagates out of the MonitorEvents setter while
        // the channel and filters stay registered until the next unregistration.
        throw;
      }
    }

    private void UnregisterApiMessageCommunication()
    {
      if (_msgFilterObjects != null)
      {
        for (var i = _msgFilterObjects.Count; i-- > 0;)
        {
          var filter = _msgFilterObjects[i];
        }
        // The filter tokens are dropped here; the channel they were registered on is disposed just
        // below.
        _msgFilterObjects.Clear();
      }
      if (_msgCommunication != null)
      {
        // Detached before disposal so that no connection-state callback reaches this session from
        // a disposed channel.
        _msgCommunication.ConnectionStateChangedEvent -= ApiMsgCommunication_ConnectionStateChanged;
        _msgCommunication.LoggedSafeDispose();
        _msgCommunication = null;
      }
      if (_monitorServerId != null)
      {
        MessageCommunicationManager.Stop(_monitorServerId);
        _monitorServerId = null;
      }
    }

    /// <summary>
    /// Requires an active channel, otherwise it throws InvalidOperationException. Each filter
    /// matches a single message id, and its token is kept in _msgFilterObjects.
    /// </summary>
    private object RegisterMessageHandler(string messageId, MessageReceiver handler)
    {
      if (_msgCommunication == null)
      {
        throw new InvalidOperationException();
      }
      var filter = new CommunicationIdFilter(messageId);
      var token = _msgCommunication.RegisterCommunicationFilter(handler, filter);
      _msgFilterObjects.Add(token);
      return token;
    }

    /// <summary>
    /// Like the other ApiMsg handlers, it logs and swallows every exception and returns null. Only
    /// payloads that are Alarm objects become "CreateAlarm" events.
    /// </summary>
    private object ApiMsg_NewAlarmIndication(Message message,
                                               FQID destination, FQID sender)
    {
      object data = null;
      try
      {
        data = message.Data;
        if (Log.Verbose)
        {
          Log.WriteLine(Class_LogPrefix + "ApiMsg_NewAlarmIndication: Received message: {0}",
                        data.ToJsonString());
        }
        var newAlarm = data as Alarm;
        if (newAlarm != null)
        {
          FireCreateAlarm(newAlarm);
        }
      }
      catch (Exception ex)
      {
        Log.WriteLine(Class_LogPrefix + "Exception in ApiMsg_NewAlarmIndication: {0}", ex);
      }
      return null;
    }

    /// <summary>
    /// Only BaseEvent payloads become "CreateEvent" events; any other data type is ignored.
    /// </summary>
    private object ApiMsg_NewEventIndication(Message message,
                                               FQID destination, FQID sender)
    {
      object data = null;
      try
      {
        data = message.Data;
        if (Log.Verbose)
        {
          Log.WriteLine(Class_LogPrefix + "ApiMsg_NewEventIndication: Received message: {0}",
                        data.ToJsonString());
        }
        var baseEvent = data as BaseEvent;
        if (baseEvent != null)
        {
          FireCreateEvent(baseEvent);
        }
      }
      catch (Exception ex)
      {
        Log.WriteLine(Class_LogPrefix + "Exception in ApiMsg_NewEventIndication: {0}", ex);
      }
      return null;
    }

    /// <summary>
    /// Acts only while the alarm client is connected. A "SingleAlarm" hint fetches the full alarm
    /// by id and raises it again as "CreateAlarm", so subscribers receive updates under the same
    /// event id as new alarms.
    /// </summary>
    private object ApiMsg_ChangedAlarmIndication(Message message,
                                                 FQID destination, FQID sender)
    {
      object data = null;
      Alarm alarm = null;
      try
      {
        data = message.Data;
        if (Log.Verbose)
        {
          Log.WriteLine(Class_LogPrefix + "ApiMsg_ChangedAlarmIndication: Received message: {0}",
                        data.ToJsonString());
        }
        var changedAlarm = data as ChangedAlarmData;
        if (changedAlarm != null && IsAlarmClientConnected)
        {
          switch (changedAlarm.ChangeHint)
          {
            case "SingleAlarm":
              alarm = _alarmClient.Get(changedAlarm.AlarmId);
              if (alarm != null)
              {
                FireCreateAlarm(alarm);
              }
              break;
            case "MassUpdateForSource":
              var sourceItem = TryGetItem(changedAlarm.SourceId);
              break;
          }
        }
      }
      catch (Exception ex)
      {
        Log.WriteLine(Class_LogPrefix + "Exception in ApiMsg_ChangedAlarmIndication: {0}", ex);
      }
      return null;
    }

    /// <summary>
    /// Turns the initial state snapshot into one "CreateEvent" per ItemState that has an FQID.
    /// Example: an item in state S produces SourceId set to its object id, EventName set to S and
    /// EventProtocol set to "Item-State". Any other payload type returns null at once.
    /// </summary>
    private object ApiMsg_ProvideCurrentStateResponse(Message message,
                                                      FQID destination, FQID sender)
    {
      object data = null;
      try
      {
        data = message.Data;
        if (Log.Verbose)
        {
          Log.WriteLine(
              Class_LogPrefix + "ApiMsg_ProvideCurrentStateResponse: Received message: {0}",
              data.ToJsonString());
        }
        var itemStates = data as System.Collections.Generic.ICollection<ItemState>;
        if (itemStates == null)
        {
          return null;
        }
        var config = ApiUserContext.Configuration;
        foreach (var itemState in itemStates)
        {
          Item item = null;
          var itemFqid = itemState.FQID;
          var stateName = itemState.State;
          if (itemFqid != null)
          {
            // The looked-up item is used only in the verbose log below; the event payload is built
            // from the FQID and state alone.
            item = config.GetItem(itemFqid) ?? TryGetItem(itemFqid.ObjectId);
            if (Log.Verbose)
            {
              var jobj = new JObject();
              jobj["FQID"] = itemFqid.ToJObject();
              jobj["State"] = stateName.ToJToken();
              jobj["Item"] = item.ToJObject();
              Log.WriteLine(
                  Class_LogPrefix + "ApiMsg_ProvideCurrentStateResponse: Processing ItemState: " +
                  jobj.ToJsonString(Newtonsoft.Json.Formatting.Indented));
            }
            var eventBody = new PropertyDictionary();
            eventBody["SourceId"] = GuidHelper.ToString(itemFqid.ObjectId);
            eventBody["EventName"] = stateName;
            eventBody["EventProtocol"] = "Item-State";
            FireCalbeviaSessionEvent("CreateEvent", eventBody);
          }
        }
      }
      catch (Exception ex)
      {
        Log.WriteLine(Class_LogPrefix + "Exception in ApiMsg_ProvideCurrentStateResponse: {0}", ex);
      }
      return null;
    }

    /// <summary>
    /// Subscribed in RegisterApiMessageCommunication and detached in
    /// UnregisterApiMessageCommunication before the channel is disposed.
    /// </summary>
    private void ApiMsgCommunication_ConnectionStateChanged(
        object sender, EventArgs e)
    {
      var sendMsgComm = sender as MessageCommunication;
      var msgSrvId = sendMsgComm.ServerId;
      var isConnected = sendMsgComm.IsConnected;
    }

    #endregion // Methods

    #region Command processors

    /// <summary>
    /// Runs as a background command. DeviceId, AlarmTime, StartTime and EndTime are read with
    /// direct casts, and the text fields are optional. Example: with no Description, ProductName
    /// "X" and PointName "P" produce "Bookmark created from X DriverService alarm." followed by a
    /// new line and a tabbed "Alarm I/O Point Name: P" line.
    /// </summary>
    [CommandProcessor("BookmarkAlarmWithCamera", CommandProcessorExecution.Background)]
    internal void ProcessBookmarkAlarmWithCamera(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(
            Class_LogPrefix + "ProcessBookmarkAlarmWithCamera called with: [Properties={0}, Data={1}]",
            state.Properties, state.Data);
      }
      var parms = (PropertyDictionary) state.Data;
      var deviceId = (string) parms["DeviceId"];
      var alarmTime = (DateTime) parms["AlarmTime"];
      var startTime = (DateTime) parms["StartTime"];
      var endTime = (DateTime) parms["EndTime"];
      var reference = parms.GetValueOrDefault<String>("Reference", null);
      var header = parms.GetValueOrDefault<String>("Header", null);
      var description = parms.GetValueOrDefault<String>("Description", null);

      CommandHelper.CheckDateTimeKind(ref alarmTime);
      CommandHelper.CheckDateTimeKind(ref startTime);
      CommandHelper.CheckDateTimeKind(ref endTime);

      var deviceIdGuid = GuidHelper.FromString(deviceId);
      var device = TryGetItem(deviceIdGuid);
      if (String.IsNullOrEmpty(description))
      {
        var descBuilder = new StringBuilder();
        object value = null;
        if (parms.TryGetValue("ProductName", out value))
        {
          descBuilder.Append("Bookmark created from ").Append(value)
            .Append(" DriverService alarm.");
        }
        else
        {
          descBuilder.Append("Bookmark created from DriverService alarm.");
        }
        if (parms.TryGetValue("PointTreeId", out value))
        {
          descBuilder.Append("\n\tAlarm I/O Point ID: ").Append(value);
        }
        if (parms.TryGetValue("PointName", out value))
        {
          descBuilder.Append("\n\tAlarm I/O Point Name: ").Append(value);
        }
        if (parms.TryGetValue("PointState", out value))
        {
          descBuilder.Append("\n\tAlarm I/O Point State: ").Append(value);
        }
        if (parms.TryGetValue("DeviceTreeId", out value))
        {
          descBuilder.Append("\n\tAlarm Device Node ID: ").Append(value);
        }
        if (parms.TryGetValue("Timestamp", out value))
        {
          descBuilder.Append("\n\tTimestamp: ").Append(value);
        }
        description = descBuilder.ToString();
      }
      // A missing header defaults to "DriverService Bookmark", with " - " and the device name
      // appended when the device was found.
      if (String.IsNullOrEmpty(header))
      {
        header = "DriverService Bookmark";
        if (device != null)
        {
          header += " - " + device.Name;
        }
      }
      var bookmark =
          BookmarkCreate(device, alarmTime, startTime, endTime, reference, header, description);

      // Result is assigned even when the bookmark is null. The bookmark properties and
      // OutputMessage are added only for a created bookmark.
      state.Result = bookmark;
      if (bookmark != null)
      {
        var stateProps = state.Properties;
        stateProps["bookmark.reference"] = bookmark.Reference;
        stateProps["bookmark.json"] = bookmark.ToJsonString();
        stateProps["bookmark.guid"] = GuidHelper.ToString(bookmark.BookmarkFQID.ObjectId);
        stateProps["OutputMessage"] = String.Format("Created bookmark: {0}", bookmark.ToJsonString());
      }
    }

    /// <summary>
    /// Despite its command name, it returns recording sequences for DeviceId between StartTime and
    /// StopTime. LoginInfo is optional and defaults to the session's last ServerInfo, which Logout
    /// keeps, so a logged-out session logs back in. A session that never logged in throws.
    /// </summary>
    [CommandProcessor("GetAlarms", CommandProcessorExecution.Any)]
    internal void ProcessGetAlarms(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "ProcessGetAlarms called with: [Properties={0}, Data={1}]",
                      state.Properties, state.Data);
      }
      var parms = (PropertyDictionary) state.Data;
      var loginInfo = parms.GetValueOrDefault<ServerInfo>("LoginInfo", null);
      var deviceId = parms.GetValue<string>("DeviceId");
      var startTime = parms.GetValue<DateTime>("StartTime");
      var stopTime = parms.GetValue<DateTime>("StopTime");

      CommandHelper.CheckDateTimeKind(ref startTime);
      CommandHelper.CheckDateTimeKind(ref stopTime);

      var deviceIdGuid = GuidHelper.FromString(deviceId);

      if (loginInfo == null)
      {
        if (ServerInfo == null)
        {
          throw new InvalidOperationException("No login for session and session isn't logged in.");
        }
        loginInfo = ServerInfo;
      }
      List<RecordingSequence> sequences;
      if (loginInfo.Equals(ServerInfo))
      {
        if (!IsLoggedIn)
        {
          Login(loginInfo);
        }
        sequences = GetRecordingSequences(deviceIdGuid, startTime, stopTime);
      }
      else
      {
        // A different server gets a temporary session that is logged in only for this query;
        // disposing it logs it out again.
        using (var session = new CalbeviaSession())
        {
          session.Login(loginInfo);
          sequences = session.GetRecordingSequences(deviceIdGuid, startTime, stopTime);
        }
      }
      if (sequences != null)
      {
        state.Result = sequences.ToArray();
      }
    }

    /// <summary>
    /// MaxTimeBefore and MaxTimeAfter arrive as milliseconds in doubles. Example: 60000 becomes a
    /// one-minute window. An unknown DeviceId leaves item null, which makes GetRecordingSequences
    /// throw ArgumentNullException.
    /// </summary>
    [CommandProcessor("GetRecordingSequences", CommandProcessorExecution.Any)]
    internal void ProcessGetRecordingSequences(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(
            Class_LogPrefix + "ProcessGetRecordingSequences called with: [Properties={0}, Data={1}]",
            state.Properties, state.Data);
      }
      GuardIsLoggedIn();

      var parms = (PropertyDictionary) state.Data;
      var deviceId = parms.GetValue<string>("DeviceId");
      var time = parms.GetValue<DateTime>("Time");
      var maxTimeBefore = TimeSpan.FromMilliseconds(parms.GetValue<double>("MaxTimeBefore"));
      var maxTimeAfter = TimeSpan.FromMilliseconds(parms.GetValue<double>("MaxTimeAfter"));
      var maxCountBefore = parms.GetValue<int>("MaxCountBefore");
      var maxCountAfter = parms.GetValue<int>("MaxCountAfter");
      CommandHelper.CheckDateTimeKind(ref time);

      var idGuid = GuidHelper.FromString(deviceId);
      var item = TryGetItem(idGuid);
      var sequences = GetRecordingSequences(item, time, maxTimeBefore, maxCountBefore,
                                            maxTimeAfter, maxCountAfter);
      if (sequences != null)
      {
        state.Result = sequences.ToArray();
      }
    }

    [CommandProcessor("SendAnalyticsEvent", CommandProcessorExecution.Immediate)]
    internal void ProcessSendAnalyticsEvent(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "ProcessSendAnalyticsEvent called with: [Properties={0}, Data={1}]",
                      state.Properties, state.Data);
      }
      state.Result = false;
    }

    /// <summary>
    /// Registered under two names, one run immediately and one in the background. PointState must
    /// be an int, and only the value 1 sends anything. The text comes from EventText, or from
    /// PointAddress when EventText is empty, and it is written raw with no terminator before the
    /// connection closes.
    /// </summary>
    [CommandProcessor("SendGenericEvent", CommandProcessorExecution.Immediate)]
    [CommandProcessor("SendGenericEvent.Async", CommandProcessorExecution.Background)]
    internal void ProcessSendGenericEvent(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "ProcessSendGenericEvent called with: [Properties={0}, Data={1}]",
                      state.Properties, state.Data);
      }
      GuardIsLoggedIn();

      var parms = (PropertyDictionary) state.Data;
      var pointState = (int) parms["PointState"];
      // Only an active point state sends the event
      if (pointState == 1)
      {
        var eventText = parms.GetValueOrDefault<String>("EventText", null);
        if (String.IsNullOrEmpty(eventText))
        {
          eventText = (string) parms["PointAddress"];
        }
        // Hostname defaults to the logged-in server's host. The default argument is evaluated even
        // when a Hostname is supplied.
        var hostname = parms.GetValueOrDefault<String>("Hostname", ServerInfo.HostName);
        var port = parms.GetValueOrDefault<int>("Port", 0);
        var encoding = parms.GetValueOrDefault<String>("Encoding", "ASCII");
        // Example: Encoding "utf-8" in any case with no Port gives port 0, replaced by 1235, and
        // UTF-8 bytes. Any other encoding value sends Encoding.ASCII bytes to port 1234 by default
        // over an IPv4-only client, and ASCII encoding replaces non-ASCII characters with '?'.
        if (String.Equals(encoding, "UTF-8", StringComparison.OrdinalIgnoreCase))
        {
          if (port <= 0)
          {
            port = 1235;
          }
          var sendBytes = Encoding.UTF8.GetBytes(eventText);
          using (var client = new TcpClient())
          {
            client.Connect(hostname, port);
            using (var stream = client.GetStream())
            {
              stream.Write(sendBytes, 0, sendBytes.Length);
            }
          }
        }
        else
        {
          if (port <= 0)
          {
            port = 1234;
          }
          var sendBytes = Encoding.ASCII.GetBytes(eventText);
          using (var client = new TcpClient(AddressFamily.InterNetwork))
          {
            client.Connect(hostname, port);
            using (var stream = client.GetStream())
            {
              stream.Write(sendBytes, 0, sendBytes.Length);
            }
          }
        }
      }
    }

    [CommandProcessor("SendNewAlarm", CommandProcessorExecution.Immediate)]
    internal void ProcessSendNewAlarm(object sender, IProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "ProcessSendNewAlarm called with: [Properties={0}, Data={1}]",
                      state.Properties, state.Data);
      }
      state.Result = false;
    }

    /// <summary>
    /// Only logs the command's properties and async state; nothing is raised when a command starts.
    /// </summary>
    private void CommandProcessor_StartingCommand(object sender, ProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "CommandProcessor_StartingCommand:  Called with: [Properties={0}, AsyncState={1}]",
                      state.Properties, state.AsyncState);
      }
    }

    /// <summary>
    /// The same converted args object goes to both ProcessedCommand and the
    /// "ProcessedCommand.Background" session event.
    /// </summary>
    private void CommandProcessor_ProcessedBackground(object sender, ProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "CommandProcessor_ProcessedBackground:  Called with: [Properties={0}, AsyncState={1}]",
                      state.Properties, state.AsyncState);
      }
      var args = state.ToTaskCompletedEventArgs();
      FireProcessedCommand(args);
      FireCalbeviaSessionEvent("ProcessedCommand.Background", args);
    }

    /// <summary>
    /// Immediate-command counterpart; the session event id ends in ".Immediate" so subscribers can
    /// tell the two paths apart.
    /// </summary>
    private void CommandProcessor_ProcessedImmediate(object sender, ProcessCommandState state)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix +
                      "CommandProcessor_ProcessedImmediate:  Called with: [Properties={0}, AsyncState={1}]",
                      state.Properties, state.AsyncState);
      }
      var args = state.ToTaskCompletedEventArgs();
      FireProcessedCommand(args);
      FireCalbeviaSessionEvent("ProcessedCommand.Immediate", args);
    }

    #endregion // Command processors

    #region COM Registration

    /// <summary>
    /// Registration hooks that run when the assembly is registered for COM; both delegate to
    /// ActiveXCtrlHelper with the class type.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComRegisterFunction]
    public static void RegisterClass(Type type)
    {
      ActiveXCtrlHelper.RegasmRegisterClass(type);
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [ComUnregisterFunction]
    public static void UnregisterClass(Type type)
    {
      ActiveXCtrlHelper.RegasmUnregisterClass(type);
    }

    #endregion COM Registration

    #region ICalbeviaSession

    IServerInfo ICalbeviaSession.ServerInfo
    {
      get { return ServerInfo; }
    }

    /// <summary>
    /// Unlike the public Close, this disposes the whole session. After it returns, the guard
    /// methods throw ObjectDisposedException, and the Fire helpers drop all further events.
    /// </summary>
    void ICalbeviaSession.Close()
    {
      _isDisposing = true;
      Dispose();
    }

    IServerInfo ICalbeviaSession.CreateLoginInfo()
    {
      return CreateLoginInfo();
    }

    /// <summary>
    /// The cast requires a concrete ServerInfo, such as one returned by CreateLoginInfo; any other
    /// IServerInfo implementation throws InvalidCastException.
    /// </summary>
    LoginStatus ICalbeviaSession.Login(IServerInfo info)
    {
      return Login((ServerInfo) info);
    }

    /// <summary>
    /// Starts the login task and attaches LoginAsync_TaskDone, keeping the continuation in
    /// DoneTask. Returning the args object gives the COM caller the same instance that the
    /// completion events carry.
    /// </summary>
    ILoginEventArgs ICalbeviaSession.LoginAsync(IServerInfo info)
    {
      var task = LoginAsync((ServerInfo) info);
      var args = (LoginEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(LoginAsync_TaskDone);
      return args;
    }

    /// <summary>
    /// Same as LoginAsync, but the caller's userState travels in the args to the completion events.
    /// </summary>
    ILoginEventArgs ICalbeviaSession.LoginAsync2(IServerInfo info, object userState)
    {
      var task = LoginAsync((ServerInfo) info, userState);
      var args = (LoginEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(LoginAsync_TaskDone);
      return args;
    }

    /// <summary>
    /// Starts a logout task and attaches LogoutAsync_TaskDone, so the logout completion events
    /// follow once the task ends.
    /// </summary>
    ILoginEventArgs ICalbeviaSession.LogoutAsync()
    {
      var task = LogoutAsync();
      var args = (LoginEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(LogoutAsync_TaskDone);
      return args;
    }

    /// <summary>
    /// LogoutAsync with a caller-supplied userState carried through the args.
    /// </summary>
    ILoginEventArgs ICalbeviaSession.LogoutAsync2(object userState)
    {
      var task = LogoutAsync(userState);
      var args = (LoginEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(LogoutAsync_TaskDone);
      return args;
    }

    string ICalbeviaSession.GetSystemInfoXml(IServerInfo info)
    {
      return GetSystemInfoXml((ServerInfo) info);
    }

    /// <summary>
    /// The task itself is static, but the continuation is attached to this instance, so this
    /// session raises the completion events.
    /// </summary>
    ISystemInfoXmlEventArgs ICalbeviaSession.GetSystemInfoXmlAsync(IServerInfo info)
    {
      var task = GetSystemInfoXmlAsync((ServerInfo) info);
      var args = (SystemInfoXmlEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(GetSystemInfoXmlAsync_TaskDone);
      return args;
    }

    ISystemInfoXmlEventArgs ICalbeviaSession.GetSystemInfoXmlAsync2(IServerInfo info,
                                                                     object userState)
    {
      var task = GetSystemInfoXmlAsync((ServerInfo) info, userState);
      var args = (SystemInfoXmlEventArgs) task.AsyncState;
      args.DoneTask = task.ContinueWith(GetSystemInfoXmlAsync_TaskDone);
      return args;
    }

    /// <summary>
    /// Each read runs GetRecorders, which checks the login immediately, and wraps the lazy sequence
    /// in a new RecorderCollection.
    /// </summary>
    IRecorderCollection ICalbeviaSession.Recorders
    {
      get { return new RecorderCollection(GetRecorders()); }
    }

    /// <summary>
    /// The string is parsed with GuidHelper.FromString before the lookup; the guid-based method
    /// handles an empty guid.
    /// </summary>
    IRecorderInfo ICalbeviaSession.GetRecorderById(string guid)
    {
      return GetRecorderById(GuidHelper.FromString(guid));
    }

    ICameraInfo ICalbeviaSession.GetCameraById(string guid)
    {
      return GetCameraById(GuidHelper.FromString(guid));
    }

    /// <summary>
    /// The wrapped sequence is an iterator, so its login guard and recorder lookup run only once
    /// the collection enumerates it.
    /// </summary>
    ICameraCollection ICalbeviaSession.GetCamerasByRecorderId(string guid)
    {
      return new CameraCollection(GetCamerasByRecorderId(GuidHelper.FromString(guid)));
    }

    ICameraCollection ICalbeviaSession.GetCamerasByRecorderName(string recorderName)
    {
      return new CameraCollection(GetCamerasByRecorderName(recorderName));
    }

    /// <summary>
    /// "login.workstation" casts data to ServerInfo and logs in. "preload" logs in only when data
    /// is a ServerInfo and then reads ItemMap to build the item cache ahead of later lookups. Any
    /// other name goes to the command manager when mapped; unmapped names return null.
    /// </summary>
    object ICalbeviaSession.ProcessCommand(string command, object data)
    {
      if (Log.Verbose)
      {
        Log.WriteLine(Class_LogPrefix + "ICalbeviaSession.ProcessCommand: [Command={0}, Data={1}]",
                      command, data);
      }
      object result = null;
      switch (command)
      {
        case "login.workstation":
          result = Login((ServerInfo) data);
          break;
        case "preload":
        {
          var svrInfo = data as ServerInfo;
          if (svrInfo != null)
          {
            result = Login(svrInfo);
            var itemMap = ItemMap;
          }
        }
          break;
        default:
        {
          if (_cmdManager.IsCommandMapped(command))
          {
            var state = _cmdManager.ProcessCommand(command, data);
            // Returns the command's result when it has one, otherwise its Task. A background
            // command that has not produced a result therefore hands back its Task.
            result = state.Result ?? state.Task;
          }
        }
          break;
      }
      return result;
    }

    #endregion // ICalbeviaSession

    #region Types

    /// <summary>
    /// Closed is cast to int and compared with Alarm.State values, both when building payloads and
    /// when filtering alarms.
    /// </summary>
    private enum AlarmStates
    {
      New = 1,
      InProgress = 4,
      OnHold = 9,
      Closed = 11
    }

    /// <summary>
    /// Signature used by CalbeviaSessionEvent: the event id string plus a payload whose type
    /// depends on the id.
    /// </summary>
    internal delegate void CalbeviaSessionEventHandler(ICalbeviaSession sender,
                                                        String eventId, object data);

    internal delegate void RecorderEventHandler(ICalbeviaSession sender, IRecorderEventArgs args);

    /// <summary>
    /// Shared by LoginAsyncDone and LogoutAsyncDone, which both carry the LoginEventArgs built for
    /// the request.
    /// </summary>
    internal delegate void LoginEventHandler(ICalbeviaSession sender, ILoginEventArgs args);

    internal delegate void SystemInfoXmlEventHandler(ICalbeviaSession sender,
                                                     ISystemInfoXmlEventArgs args);

    #endregion //Types
  }
}

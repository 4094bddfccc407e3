/*
 * Keeps a client-side view of one alarm on an Event Server. It fetches the alarm, its alarm line,
 * the permitted users, the activity history, the alarm data settings and the alarm definition,
 * caches each reply in a field and announces it through a matching event. StartServer must succeed
 * first, because it gets the server version and only then creates the alarm, security and
 * configuration clients that every Begin method uses. Each request takes an id from the alarm
 * client and is recorded in _activeRequestsDictionary with its RequestType; the reply or fault
 * handler removes it and uses the type to choose what to retry through DelayedRetry. Version and
 * feature checks choose between pushed activity messages and polling, turn on session-based line
 * updates, and fall back to built-in states and priorities for older servers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Types;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Utils;
using VideoOS.EventServer.AlarmPlugin.SmartClient.Utils;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AlarmClient;
using VideoOS.EventServer.Communication.AlarmSecurity;
using VideoOS.EventServer.Communication.AlarmSecurity.Client;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Shared;
using VideoOS.Management.Common;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.Central.Util;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.SingleAlarm.Server;

/// <summary>
/// Class <c>AlarmServer</c> Manages the connection to the Event Server.
/// Its memory includes all members received via different types of requests to the Event Server
/// </summary>
public class AlarmServer
{
    /// <summary>
    /// Source of ServerId, AlarmId and AlarmLocalId; the public id properties read through it, so
    /// they always reflect the manager's current values.
    /// </summary>
    private SingleAlarmManager _singleAlarmManager;
    /// <summary>
    /// Null until Initialize runs and null again after Close. Every Begin method takes its request
    /// id from this client, including requests sent through the security and configuration clients,
    /// so all keys in _activeRequestsDictionary come from one counter.
    /// </summary>
    private Communication.AlarmClient.AlarmClient _alarmClient;
    private AlarmCommandClientManager _alarmCommandClientManager;
    private AlarmSecurityClient _alarmSecurityClient;
    /// <summary>
    /// Created with the instance, unlike the other clients, so Initialize only has to ask it for a
    /// client. Close sets it to null, so a closed instance cannot be started again.
    /// </summary>
    private AlarmSecurityClientManager _alarmSecurityClientManager = new AlarmSecurityClientManager();
    /// <summary>
    /// Stays null until ServerReceiver returns a version in StartServer; the ServerVersion property
    /// reports 0.0 while it is null.
    /// </summary>
    private Version _serverVersion;
    private AlarmDataSettings _alarmDataSettings;
    private ConfigurationClient _configurationClient;
    private MessageCommunication _messageCommunication;
    private UserPermissions _userPermissions;
    /// <summary>
    /// Display list of permitted users. It stays null until the first non-null reply reaches
    /// OnUsersPermittedByObjectReceived.
    /// </summary>
    private List<string> _sortedPermittedUsers;
    /// <summary>
    /// Maps each outstanding request id to the kind of request. Begin methods add entries and reply
    /// or fault handlers remove them. A ConcurrentDictionary lets both sides do this without extra
    /// locking. Fault handlers use the removed type to decide whether and what to retry.
    /// </summary>
    private ConcurrentDictionary<int, RequestType> _activeRequestsDictionary = new ConcurrentDictionary<int, RequestType>();
    /// <summary>
    /// Session id from OnStartAlarmLineSession; BeginGetSessionAlarmLine polls with it until a
    /// fault restarts the session and replaces it.
    /// </summary>
    private Guid _serverSessionId;
    private AlarmDefinition _alarmDefinitionItem;
    /// <summary>
    /// Set to true when the line lookup returns nothing, when a session reports the line deleted,
    /// or when GetAlarm or GetAlarmLine fails. Nothing in this class sets it back to false except
    /// the AlarmNotFound setter.
    /// </summary>
    private bool _alarmNotFound;
    private List<AlarmPriority> _priorities;
    private List<AlarmState> _states;
    private ActivityTranslator _activityTranslator;
    /// <summary>
    /// Token source of each pending DelayedRetry, keyed by a fresh Guid. Dictionary is not
    /// thread-safe, so every access locks on the dictionary itself.
    /// </summary>
    private Dictionary<Guid, CancellationTokenSource> _cancellationDictionary = new Dictionary<Guid, CancellationTokenSource>();
    /// <summary>
    /// Starts as a placeholder alarm with its own EventHeader, so GetAlarm returns an object before
    /// OnAlarmReceived replaces it.
    /// </summary>
    private Alarm _alarmItem = MakeEmptyAlarm();
    /// <summary>
    /// Null until OnAlarmLinesReceived stores the first line of the reply.
    /// </summary>
    private AlarmLine _alarmLine;
    /// <summary>
    /// Written only by HandleAlarmClientReadException, so it stays empty until an alarm client read
    /// fails, and it keeps the last message after that.
    /// </summary>
    private string _errorMessage = string.Empty;
    /// <summary>
    /// Time of the newest activity already delivered to subscribers. Starting at DateTime.MinValue
    /// lets the first non-empty history batch pass the greater-than check.
    /// </summary>
    private DateTime _lastKnownActivity = DateTime.MinValue;
    private bool _isConnected;
    /// <summary>
    /// Object returned by RegisterCommunicationFilter, kept so Close can unregister exactly this
    /// filter.
    /// </summary>
    private object _communicationFilterObject;

    /// <summary>
    /// Constructor, which registers the single alarm manager.
    /// </summary>
    /// <param name="singleAlarmManager"><c>SingleAlarmManager</c> item</param>
    /// <exception cref="ArgumentNullException"></exception>
    public AlarmServer(SingleAlarmManager singleAlarmManager)
    {
        // The validation below runs before anything is registered, so a rejected manager leaves no
        // handler attached to the server's MessageCommunication.
        _singleAlarmManager = singleAlarmManager;
        // Rejects a null ServerId, an empty AlarmId or a zero AlarmLocalId, because later requests
        // look the alarm up by the Guid and filter alarm lines by the local id.
        if (_singleAlarmManager.ServerId == null || _singleAlarmManager.AlarmId == Guid.Empty || _singleAlarmManager.AlarmLocalId == 0)
        {
            throw new ArgumentNullException("AlarmServer");
        }
        MessageCommunicationManager.Start(ServerId);
        _messageCommunication = MessageCommunicationManager.Get(ServerId);
        _messageCommunication.ConnectionStateChangedEvent += messageCommunication_ConnectionStateChangedEvent;
        // Seeds the flag with the current state, so it is correct before the first
        // ConnectionStateChangedEvent arrives.
        IsConnected = _messageCommunication.IsConnected;
        // Only messages with the id "Server.ChangedAlarmHistoryIndication" reach
        // messageCommunication_NewActivity. This subscription exists before StartServer, while
        // _activityTranslator is still null.
        _communicationFilterObject = _messageCommunication.RegisterCommunicationFilter(messageCommunication_NewActivity, new CommunicationIdFilter("Server.ChangedAlarmHistoryIndication"));
        // Permissions are built from the server id alone. ResetPermissions later replaces this
        // object with a new one.
        _userPermissions = new UserPermissions(_singleAlarmManager.ServerId);
    }

    /// <summary>
    /// Called only from StartServer, after the server version is known. It builds the command,
    /// security and configuration clients and the translator before SetUpEvents, which subscribes
    /// to all three clients and so needs them to be non-null.
    /// </summary>
    private void Initialize()
    {
        _alarmCommandClientManager = new AlarmCommandClientManager();
        _alarmClient = _alarmCommandClientManager.GetAlarmCommandClient(ServerId);
        // The translator is given this AlarmServer, so it can read state from this instance while
        // it formats activities.
        _activityTranslator = new ActivityTranslator((this));
        _alarmSecurityClient = _alarmSecurityClientManager.GetAlarmSecurityClient(ServerId);
        _configurationClient = new ConfigurationClientManager().GetConfigurationClient(ServerId);
        SetUpEvents();
    }

    /// <summary>
    /// Every subscription here has a matching removal in Close. A handler added here also needs its
    /// removal added there, or a closed instance keeps receiving replies.
    /// </summary>
    private void SetUpEvents()
    {
        _alarmClient.FaultExceptionEvent += OnAlarmClientFaultException;
        _alarmClient.UpdateAlarmValuesEvent += OnAlarmValuesUpdated;
        _alarmClient.GetAlarmEvent += OnAlarmReceived;
        _alarmClient.GetAlarmLinesEvent += OnAlarmLinesReceived;
        _alarmClient.GetAlarmHistoryEvent += OnAlarmHistoryReceived;
        _alarmClient.GetAlarmUpdateHistoryEvent += OnAlarmUpdateHistoryReceived;
        _alarmClient.StartAlarmLineSessionEvent += OnStartAlarmLineSession;
        _alarmClient.GetSessionAlarmLinesEvent += OnSessionAlarmLinesReceived;
        _alarmSecurityClient.GetUsersPermittedByObjectEvent += OnUsersPermittedByObjectReceived;
        _alarmSecurityClient.FaultExceptionEvent += OnAlarmSecurityClientFaultException;
        _configurationClient.GetAlarmDataSettingsEvent += OnAlarmDataSettingsReceived;
        _configurationClient.GetAlarmDefinitionEvent += OnAlarmDefinitionReceived;
        _configurationClient.FaultExceptionEvent += OnConfigurationClientFaultException;
    }

    /// <summary>
    /// Gets the <c>ServerId</c> of the current alarm.
    /// </summary>
    public ServerId ServerId => _singleAlarmManager.ServerId;

    /// <summary>
    /// Gets the <c>AlarmId</c> of the current alarm.
    /// </summary>
    public Guid AlarmId => _singleAlarmManager.AlarmId;

    
    /// <summary>
    /// Gets the <c>AlarmLocalId</c> of the current alarm
    /// </summary>
    public int AlarmLocalId => _singleAlarmManager.AlarmLocalId;

    /// <summary>
    /// Gets the <c>ServerVersion</c>
    /// </summary>
    public Version ServerVersion
    {
        // Unknown versions read as 0.0, so checks such as ServerVersion >= new Version(3, 0) are
        // false and take the old-server path. For example, before StartServer succeeds,
        // BeginGetActivitiesOnce would choose BeginGetAlarmHistory.
        get
        {
            if (_serverVersion == null)
            {
                return new Version(0, 0);
            }
            return _serverVersion;
        }
    }

    /// <summary>
    /// Gets the <c>AlarmItem</c> of the current alarm
    /// </summary>
    /// <returns></returns>
    public Alarm GetAlarm()
    {
        // Returns the placeholder from MakeEmptyAlarm until the GetAlarm reply arrives.
        return _alarmItem;
    }

    /// <summary>
    /// Gets the <c>AlarmLine</c> of the current alarm
    /// </summary>
    /// <returns></returns>
    public AlarmLine GetAlarmLine()
    {
        return _alarmLine;
    }

    /// <summary>
    /// Gets a list of the permitted users assigned to the alarm
    /// </summary>
    /// <returns></returns>
    public List<string> GetPermittetUsers()
    {
        // Returns null until a permitted-users reply with a non-null array has been processed.
        return _sortedPermittedUsers;
    }

    /// <summary>
    /// Gets list of <c>AlarmPriority</c> configured in the Event Server / Management Client
    /// </summary>
    /// <returns></returns>
    public List<AlarmPriority> GetPriorities()
    {
        // Filled either from the built-in list for older servers or from the translated
        // AlarmDataSettings reply; null before either happens.
        return _priorities;
    }

    /// <summary>
    /// Gets list of <c>AlarmState</c> configured in the Event Server / Management Client
    /// </summary>
    /// <returns></returns>
    public List<AlarmState> GetStates()
    {
        // Filled the same way as the priorities and at the same moment, just before
        // GetAlarmDataSettingsEnded is raised.
        return _states;
    }

    /// <summary>
    /// Gets user permissions related to the alarm
    /// </summary>
    /// <returns></returns>
    public UserPermissions GetUserPermissions()
    {
        return _userPermissions;
    }

    /// <summary>
    /// Gets and sets if the alarm is not found
    /// </summary>
    public bool AlarmNotFound { get => _alarmNotFound; set => _alarmNotFound = value; }
    
    /// <summary>
    /// Gets and sets if it is connected to the alarm
    /// </summary>
    public bool IsConnected { get => _isConnected; set => _isConnected = value; }

    /// <summary>
    /// Gets the <c>ActivityTranslator</c>
    /// </summary>
    /// <returns></returns>
    public ActivityTranslator GetActivityTranslator()
    {
        return _activityTranslator;
    }

    /// <summary>
    /// Tries to get and return available <c>ReasonContent</c> in the alarm settings
    /// </summary>
    /// <returns></returns>
    public ReasonContent[] TryGetReasonCodes()
    {
        // All four conditions must hold. For example, a server reporting 2.9 gets an empty array
        // even if settings with codes were somehow loaded, and a 3.0 server with ReasonCodeEnabled
        // false also gets an empty array.
        if (_serverVersion >= new Version(3, 0) && _alarmDataSettings != null && _alarmDataSettings.ReasonCodeEnabled && _alarmDataSettings.HasReasonCodes())
        {
            return _alarmDataSettings.GetReasonContents();
        }
        return Array.Empty<ReasonContent>();
    }

    /// <summary>
    /// Tries to get the <c>RequireReasonOnClose</c> boolean
    /// </summary>
    /// <returns></returns>
    public bool TryGetRequireReasonOnClose()
    {
        // A loaded definition decides on its own. If the definition says false while the settings
        // have reason codes enabled, the result is false. The settings are consulted only when no
        // definition is available or the alarm is marked not found.
        if (HasAlarmDefinition())
        {
            return _alarmDefinitionItem.RequireReasonOnClose;
        }
        // Fallback without a definition: enabled settings that contain reason codes make a reason
        // mandatory.
        if (_alarmDataSettings != null && _alarmDataSettings.ReasonCodeEnabled && _alarmDataSettings.HasReasonCodes())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries to get the <c>RequireCommentOnClose</c> boolean
    /// </summary>
    /// <returns></returns>
    public bool TryGetRequireCommentOnClose()
    {
        // Unlike the reason check, there is no settings fallback here, so without a usable
        // definition a comment is never required.
        if (HasAlarmDefinition())
        {
            return _alarmDefinitionItem.RequireCommentOnClose;
        }
        return false;
    }

    /// <summary>
    /// Resets user permissions
    /// </summary>
    public void ResetPermissions()
    {
        // Replaces the object rather than changing it, so callers still holding the previous
        // UserPermissions keep the old instance.
        _userPermissions = new UserPermissions(ServerId);
    }

    /// <summary>
    /// Starts an <c>AlarmServer</c> and connects to it if the Event Server version is not yet retrieved, otherwise retries.
    /// </summary>
    public void StartServer()
    {
        // The version is fetched only while it is still unknown. A null result means the lookup
        // failed, and the method then falls through to the retry below.
        if (_serverVersion == null)
        {
            _serverVersion = ServerReceiver.GetEventServerVersion2(ServerId);
        }
        if (_serverVersion != null)
        {
            // Initialize runs before ServerStarted is raised, so handlers of that event can call
            // BeginGetData, which needs the clients that Initialize creates.
            Initialize();
            RaiseServerStarted();
            return;
        }
        // Retries every 2000 ms until a version is obtained or Close cancels the retry. Retries
        // run on a thread-pool task, so ServerStarted may then be raised on that thread.
        DelayedRetry(StartServer, 2000);
    }

    /// <summary>
    /// Gets field <c>ErrorMessage</c> if any
    /// </summary>
    /// <returns></returns>
    public string GetErrorMessage()
    {
        return _errorMessage;
    }

    /// <summary>
    /// Closes the server connection and removes all event handlers
    /// </summary>
    public void Close()
    {
        // Pending retries are cancelled first, so no delayed Begin method is started against a
        // client that is about to be set to null.
        CancelAllDelayedRetry();
        // Every subscription made in SetUpEvents is undone below before its client is closed and
        // set to null.
        if (_alarmClient != null)
        {
            _alarmClient.GetAlarmHistoryEvent -= OnAlarmHistoryReceived;
            _alarmClient.GetAlarmUpdateHistoryEvent -= OnAlarmUpdateHistoryReceived;
            _alarmClient.GetAlarmEvent -= OnAlarmReceived;
            _alarmClient.GetAlarmLinesEvent -= OnAlarmLinesReceived;
            _alarmClient.FaultExceptionEvent -= OnAlarmClientFaultException;
            _alarmClient.UpdateAlarmValuesEvent -= OnAlarmValuesUpdated;
            _alarmClient.StartAlarmLineSessionEvent -= OnStartAlarmLineSession;
            _alarmClient.GetSessionAlarmLinesEvent -= OnSessionAlarmLinesReceived;
            _alarmClient.Close();
            _alarmClient = null;
        }
        if (_alarmCommandClientManager != null)
        {
            _alarmCommandClientManager.Close();
            _alarmCommandClientManager = null;
        }
        if (_alarmSecurityClient != null)
        {
            _alarmSecurityClient.FaultExceptionEvent -= OnAlarmSecurityClientFaultException;
            _alarmSecurityClient.GetUsersPermittedByObjectEvent -= OnUsersPermittedByObjectReceived;
            _alarmSecurityClient.Close();
            _alarmSecurityClient = null;
        }
        if (_alarmSecurityClientManager != null)
        {
            _alarmSecurityClientManager.Close();
            _alarmSecurityClientManager = null;
        }
        if (_configurationClient != null)
        {
            _configurationClient.GetAlarmDataSettingsEvent -= OnAlarmDataSettingsReceived;
            _configurationClient.GetAlarmDefinitionEvent -= OnAlarmDefinitionReceived;
            _configurationClient.FaultExceptionEvent -= OnConfigurationClientFaultException;
            _configurationClient.Close();
            _configurationClient = null;
        }
        // The MessageCommunication instance itself is left running because it came from
        // MessageCommunicationManager. Only this instance's state handler and its message filter
        // are removed.
        if (_messageCommunication != null)
        {
            _messageCommunication.ConnectionStateChangedEvent -= messageCommunication_ConnectionStateChangedEvent;
            _messageCommunication.UnRegisterCommunicationFilter(_communicationFilterObject);
        }
    }

    /// <summary>
    /// Gives a delayed retry.
    /// </summary>
    /// <param name="retryAction">A defined action to perform e.g. BeginGetAlarm()</param>
    /// <param name="delay">is in milliseconds</param>
    public void DelayedRetry(Action retryAction, int delay)
    {
        // Example: DelayedRetry(BeginGetAlarm, 5000) stores a new token under a new Guid, waits 5
        // seconds on the thread pool and then calls BeginGetAlarm. If CancelAllDelayedRetry
        // cancels the token first, Task.Delay throws, the task ends cancelled, and the action is
        // not called.
        CancellationTokenSource cancellationtTokenSource = new CancellationTokenSource();
        Guid cancellationId = Guid.NewGuid();
        lock (_cancellationDictionary)
        {
            _cancellationDictionary.Add(cancellationId, cancellationtTokenSource);
        }
        // retryAction runs on a thread-pool thread, so any events it leads to reach subscribers on
        // that thread, not on the caller's thread.
        Task.Run(async () =>
        {
            await Task.Delay(delay, cancellationtTokenSource.Token);
            retryAction.Invoke();
        }, cancellationtTokenSource.Token).ContinueWith((t) =>
        {
            // TaskContinuationOptions.OnlyOnRanToCompletion limits this removal to runs in which
            // retryAction returned normally.
            lock (_cancellationDictionary)
            {
                return _cancellationDictionary.Remove(cancellationId);
            }
        }, TaskContinuationOptions.OnlyOnRanToCompletion);
    }

    /// <summary>
    /// Triggers reload
    /// </summary>
    public void TriggerAlarmLineReload()
    {
        // No request is sent; the cached _alarmLine is announced again through GetAlarmLineEnded.
        RaiseGetAlarmLineEnded();
    }

    /// <summary>
    /// Saves alarm changes
    /// </summary>
    /// <param name="alarmUpdateKey"></param>
    /// <param name="alarmUpdateValue"></param>
    public void SaveAlarmChanges(string alarmUpdateKey, string alarmUpdateValue)
    {
        // Wraps the single key and value in a one-element array and uses the array overload.
        KeyValuePair<string, string>[] singleKeyValuePair = new[] { new KeyValuePair<string, string>(alarmUpdateKey, alarmUpdateValue) };
        SaveAlarmChanges(singleKeyValuePair);
    }

    /// <summary>
    /// Requires Initialize to have run. The request is recorded as UpdateAlarmValues: success leads
    /// to OnAlarmValuesUpdated, and a fault raises SaveFailed through OnAlarmClientFaultException
    /// without any retry.
    /// </summary>
    public void SaveAlarmChanges(KeyValuePair<string, string>[] updateValuePairs)
    {
        var requestId = _alarmClient.NextRequestId();
        _activeRequestsDictionary.TryAdd(requestId, RequestType.UpdateAlarmValues);
        _alarmClient.BeginUpdateAlarmValues(requestId, AlarmId, updateValuePairs);
    }

    #region Private util methods

    private static AlarmLine MakeEmptyAlarmLine()
    {
        return new AlarmLine() { Name = StringResources.SingleAlarmNoAlarm };
    }

    /// <summary>
    /// Builds the placeholder used for _alarmItem before the server replies.
    /// </summary>
    private static Alarm MakeEmptyAlarm()
    {
        return new Alarm() { EventHeader = new EventHeader { ID = Guid.Empty } };
    }

    /// <summary>
    /// Example: alarmLocalId 42 gives one condition LocalId Equals "42" and an ascending order on
    /// LocalId. Concatenating with string.Empty turns the int into the string value that Condition
    /// expects.
    /// </summary>
    private static AlarmFilter MakeAlarmFilter(int alarmLocalId)
    {
        AlarmFilter alarmFilter = new AlarmFilter();
        Condition idCondition = new Condition
        {
            Operator = Operator.Equals,
            Target = Target.LocalId,
            Value = string.Empty + alarmLocalId
        };
        List<Condition> conditionsList = new List<Condition>();
        conditionsList.Add(idCondition);
        alarmFilter.Conditions = conditionsList.ToArray();
        OrderBy order = new OrderBy
        {
            Order = Order.Ascending,
            Target = Target.LocalId
        };
        alarmFilter.Orders = new[] { order };
        return alarmFilter;
    }

    /// <summary>
    /// Both conditions are needed. Once the alarm is marked not found, a loaded definition is
    /// ignored, and the TryGet methods and map lookups fall back to their defaults.
    /// </summary>
    private bool HasAlarmDefinition()
    {
        return !_alarmNotFound && (_alarmDefinitionItem != null);
    }

    /// <summary>
    /// Cancels and disposes every stored token source while holding the lock, so a DelayedRetry
    /// running at the same time cannot add an entry partway through.
    /// </summary>
    private void CancelAllDelayedRetry()
    {
        lock (_cancellationDictionary)
        {
            foreach (CancellationTokenSource cancellationTokenSource in _cancellationDictionary.Values)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }
        }
    }

    /// <summary>
    /// Built-in priorities for servers that cannot supply AlarmDataSettings. The Ids match the ones
    /// TranslatePriorities recognises, so both paths show the same names for High, Medium and Low.
    /// </summary>
    private static List<AlarmPriority> GetPrioritiesOldServer()
    {
        return new List<AlarmPriority>
        {
            new()
            {
                Number = 1,
                Id = Constants.PriorityHigh,
                Name = CommonData.Priority1String
            },
            new()
            {
                Number = 2,
                Id = Constants.PriorityMedium,
                Name = CommonData.Priority2String
            },
            new()
            {
                Number = 3,
                Id = Constants.PriorityLow,
                Name = CommonData.Priority3String
            }
        };
    }

    /// <summary>
    /// Renames the entries in place and returns the same array. Entries with Ids other than the
    /// three known ones keep the names the server sent.
    /// </summary>
    private static AlarmPriority[] TranslatePriorities(AlarmPriority[] priorities)
    {
        foreach (AlarmPriority alarmPriority in priorities)
        {
            if (alarmPriority.Id.Equals(Constants.PriorityHigh))
            {
                alarmPriority.Name = CommonData.Priority1String;
            }
            else if (alarmPriority.Id.Equals(Constants.PriorityMedium))
            {
                alarmPriority.Name = CommonData.Priority2String;
            }
            else if (alarmPriority.Id.Equals(Constants.PriorityLow))
            {
                alarmPriority.Name = CommonData.Priority3String;
            }
        }
        return priorities;
    }

    /// <summary>
    /// Built-in states for servers that cannot supply AlarmDataSettings. The Ids match those
    /// handled by TranslateStates, so names agree between the two paths.
    /// </summary>
    private static List<AlarmState> GetStatesOldServer()
    {
        return new List<AlarmState>
        {
            new()
            {
                Id = Constants.StateNew,
                Name = StringResources.StateNew,
                Number = 1
            },
            new()
            {
                Id = Constants.StateInProgress,
                Name = StringResources.StateInProgress,
                Number = 4
            },
            new()
            {
                Id = Constants.StateOnHold,
                Name = StringResources.StateOnHold,
                Number = 9
            },
            new()
            {
                Id = Constants.StateClosed,
                Name = StringResources.StateClosed,
                Number = 11
            }
        };
    }

    /// <summary>
    /// Renames entries in place by Id, like TranslatePriorities. Unknown Ids keep the names sent by
    /// the server.
    /// </summary>
    private static AlarmState[] TranslateStates(AlarmState[] states)
    {
        foreach (AlarmState alarmState in states)
        {
            if (alarmState.Id.Equals(Constants.StateNew))
            {
                alarmState.Name = StringResources.StateNew;
            }
            else if (alarmState.Id.Equals(Constants.StateInProgress))
            {
                alarmState.Name = StringResources.StateInProgress;
            }
            else if (alarmState.Id.Equals(Constants.StateOnHold))
            {
                alarmState.Name = StringResources.StateOnHold;
            }
            else if (alarmState.Id.Equals(Constants.StateClosed))
            {
                alarmState.Name = StringResources.StateClosed;
            }
        }
        return states;
    }

    /// <summary>
    /// Checks if the current alarm has a related map
    /// </summary>
    /// <returns></returns>
    public bool HasRelatedMap()
    {
        // Scans the map-change actions and returns true at the first one whose mapId parses to a
        // Guid other than Guid.Empty. Malformed XML, a missing mapChange or mapId element, and
        // unparsable Guid text all throw inside the try; the catch drops the error and the loop
        // moves on to the next action.
        if (HasAlarmDefinition())
        {
            if (_alarmDefinitionItem.AlarmActions != null)
            {
                foreach (AlarmAction alarmAction in _alarmDefinitionItem.AlarmActions)
                {
                    if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                    {
                        try
                        {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.LoadXml(alarmAction.Data);
                            string value = xmlDocument["mapChange"]["mapId"].InnerText;
                            if (new Guid(value) != Guid.Empty)
                            {
                                return true;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the map ID of the related map to the alarm if any
    /// </summary>
    /// <returns></returns>
    public Guid GetRelatedMapId()
    {
        // Takes the second Guid from ExtractMapData and returns Guid.Empty when no action supplied
        // both ids.
        Tuple<Guid, Guid> mapData = ExtractMapData();
        //
        // Item2 is the mapId
        //
        if (mapData != null)
        {
            return mapData.Item2;
        }

        return Guid.Empty;
    }

    /// <summary>
    /// Returns (serverId, mapId) from the first map-change action whose serverId and mapId elements
    /// both have content, and skips actions that lack either one. There is no try here, so LoadXml
    /// or Guid.Parse exceptions reach the caller of GetRelatedMapId.
    /// </summary>
    private Tuple<Guid, Guid> ExtractMapData()
    {
        if (HasAlarmDefinition())
        {
            if (_alarmDefinitionItem.AlarmActions != null)
            {
                foreach (AlarmAction alarmAction in _alarmDefinitionItem.AlarmActions)
                {
                    if (alarmAction.ActionType.Equals(AlarmActionConstants.AlarmActionMapChange))
                    {
                            XmlDocument xmlDocument = new XmlDocument();
                            xmlDocument.LoadXml(alarmAction.Data);
                            XmlElement mapChangeElement = xmlDocument["mapChange"];
                            XmlElement serverIdElement = mapChangeElement["serverId"];
                            XmlElement mapIdElement = mapChangeElement["mapId"];
                            if (serverIdElement != null && serverIdElement.HasChildNodes && mapIdElement != null && mapIdElement.HasChildNodes)
                            {
                                return new Tuple<Guid, Guid>(Guid.Parse(serverIdElement.InnerText), Guid.Parse(mapIdElement.InnerText));
                            }
                    }
                }
            }
        }
        return null;
    }

    #endregion Private util methods

    #region Begin Get methods

    /// <summary>
    /// Requires StartServer to have raised ServerStarted, because every request below uses the
    /// clients built in Initialize. The alarm, the alarm line and the permitted users are requested
    /// at once; the feature checks choose the rest. For older servers, the built-in states and
    /// priorities are stored and GetAlarmDataSettingsEnded is raised before this method returns.
    /// </summary>
    public void BeginGetData()
    {
        BeginGetAlarm();
        BeginGetAlarmLine();
        BeginGetPermittedUsers();
        // With the feature, activities are fetched once and later ones arrive through
        // messageCommunication_NewActivity. Without it, the Loop variant re-requests activities
        // every 4000 ms from the reply handlers.
        if (Extensions.IsFeatureSupported(_serverVersion, ServerFeature.ActivitiesDrarivelMessage))
        {
            BeginGetActivitiesOnce();
        }
        else
        {
            BeginGetActivitiesLoop();
        }
        if (Extensions.IsFeatureSupported(_serverVersion, ServerFeature.AlarmLineSession))
        {
            BeginStartAlarmLineSession();
        }
        if (Extensions.IsFeatureSupported(_serverVersion, ServerFeature.AlarmDataSettings))
        {
            BeginGetAlarmSettings();
        }
        else
        {
            _states = GetStatesOldServer();
            _priorities = GetPrioritiesOldServer();
            RaiseGetAlarmDataSettingsEnded();
        }
    }

    /// <summary>
    /// The reply goes to OnAlarmReceived, which then asks for the alarm definition.
    /// </summary>
    private void BeginGetAlarm()
    {
        int num = _alarmClient.NextRequestId();
        _activeRequestsDictionary.TryAdd(num, RequestType.GetAlarm);
        _alarmClient.BeginGetAlarm(num, AlarmId);
    }

    /// <summary>
    /// The lookup filters by AlarmLocalId rather than AlarmId, so the reply holds the line whose
    /// local id matches.
    /// </summary>
    private void BeginGetAlarmLine()
    {
        int num = _alarmClient.NextRequestId();
        _activeRequestsDictionary.TryAdd(num, RequestType.GetAlarmLine);
        AlarmFilter alarmFilter = MakeAlarmFilter(_singleAlarmManager.AlarmLocalId);
        _alarmClient.BeginGetAlarmLines(num, 0, 1, alarmFilter);
    }

    /// <summary>
    /// The 3.0 check repeats the feature gate. Below 3.0 no request is sent and no session polling
    /// starts.
    /// </summary>
    private void BeginStartAlarmLineSession()
    {
        if (_serverVersion >= new Version(3, 0))
        {
            AlarmFilter alarmFilter = MakeAlarmFilter(AlarmLocalId);
            int num = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num, RequestType.StartAlarmLineSession);
            _alarmClient.BeginStartAlarmLineSession(num, alarmFilter);
        }
    }

    /// <summary>
    /// Polls the session started in OnStartAlarmLineSession. OnSessionAlarmLinesReceived schedules
    /// the next call 3000 ms later.
    /// </summary>
    private void BeginGetSessionAlarmLine()
    {
        int num = _alarmClient.NextRequestId();
        _activeRequestsDictionary.TryAdd(num, RequestType.GetSessionAlarmLine);
        _alarmClient.BeginGetSessionAlarmLines(num, 1, _serverSessionId);
    }

    /// <summary>
    /// The id comes from the alarm client even though the request goes through the security client,
    /// so faults for it arrive at OnAlarmSecurityClientFaultException.
    /// </summary>
    private void BeginGetPermittedUsers()
    {
        int num = _alarmClient.NextRequestId();
        _activeRequestsDictionary.TryAdd(num, RequestType.GetPermittetUsers);
        _alarmSecurityClient.BeginGetUsersPermittedByObject(num, AlarmId.ToString());
    }

    /// <summary>
    /// Below 3.0 this uses the same built-in fallback as BeginGetData and raises
    /// GetAlarmDataSettingsEnded immediately.
    /// </summary>
    private void BeginGetAlarmSettings()
    {
        if (_serverVersion >= new Version(3, 0))
        {
            int num = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num, RequestType.GetAlarmSettingsData);
            _configurationClient.BeginGetAlarmDataSettings(num);
        }
        else
        {
            _states = GetStatesOldServer();
            _priorities = GetPrioritiesOldServer();
            RaiseGetAlarmDataSettingsEnded();
        }
    }

    /// <summary>
    /// Reads _alarmItem.RuleList, so it is only meaningful after OnAlarmReceived has stored the
    /// real alarm. Only the first rule whose Type matches the alarm-definition rule type is
    /// requested.
    /// </summary>
    private void BeginGetAlarmDefinition()
    {
        if (_serverVersion >= new Version(3, 0))
        {
            int num = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num, RequestType.GetAlarmDefinition);
            foreach (Rule rule in _alarmItem.RuleList)
            {
                if (rule.Type == Constants.AlarmRuleType_AlarmDefinition.ToString())
                {
                    _configurationClient.BeginGetAlarmDefinition(num, rule.ID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Records the Once request types, so the reply handlers do not reschedule. Servers at 3.0 or
    /// later are asked for update history; older ones for alarm history.
    /// </summary>
    private void BeginGetActivitiesOnce()
    {
        int num;
        if (ServerVersion >= new Version(3, 0))
        {
            num = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num, RequestType.GetActivitiesNewServerOnce);
            _alarmClient.BeginGetAlarmUpdateHistory(num, AlarmId);
        }
        else
        {
            int num2 = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num2, RequestType.GetActivitiesOldServerOnce);
            _alarmClient.BeginGetAlarmHistory(num2, AlarmId);
        }
    }

    /// <summary>
    /// Records the Loop request types. OnAlarmUpdateHistoryReceived and OnAlarmHistoryReceived see
    /// these types and schedule the next call 4000 ms later.
    /// </summary>
    private void BeginGetActivitiesLoop()
    {
        int num;
        if (ServerVersion >= new Version(3, 0))
        {
            num = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num, RequestType.GetActivitiesNewServerLoop);
            _alarmClient.BeginGetAlarmUpdateHistory(num, AlarmId);
        }
        else
        {
            int num2 = _alarmClient.NextRequestId();
            _activeRequestsDictionary.TryAdd(num2, RequestType.GetActivitiesOldServerLoop);
            _alarmClient.BeginGetAlarmHistory(num2, AlarmId);
        }
    }

    #endregion Begin Get methods

    #region Event handlers
    /// <summary>
    /// Fires when the connection state of <c>MessageCommunication</c> changes.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void messageCommunication_ConnectionStateChangedEvent(object sender, EventArgs e)
    {
        // The flag is read from MessageCommunication rather than from the event arguments, so it
        // matches the source even if the arguments are of another type.
        _isConnected = _messageCommunication.IsConnected;

        // When e is not a ConnectionStateEventArgs, the cast gives null and ConnectionChanged is
        // raised with null arguments.
        ConnectionStateEventArgs connectionStateEventArgs = e as ConnectionStateEventArgs;
        RaiseConnectionChanged(connectionStateEventArgs);
    }

    /// <summary>
    /// Triggers when new data in messageCommunication is received.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="destination"></param>
    /// <param name="sender"></param>
    /// <returns></returns>
    private object messageCommunication_NewActivity(Message message, FQID destination, FQID sender)
    {
        // Example: a message carrying three changed histories, one of them for this AlarmId,
        // raises NewActivityReceived once. The Where and Select are lazy, so translation happens
        // inside the foreach.
        if (message != null && message.Data is ChangedAlarmHistoriesData changedAlarmHistoriesData)
        {
            IEnumerable<Activity> alarmHistoriesData = changedAlarmHistoriesData.Data.Where(x => x.AlarmId == AlarmId).Select(data => _activityTranslator.TranslateChangedAlarmHistoryData(data));
            foreach (Activity activity in alarmHistoriesData)
            {
                RaiseNewActivityReceived(activity);
            }
        }
        return null;
    }

    /// <summary>
    /// Attempts a UI refresh e.g. after a UpdateAlarmValues call
    /// </summary>
    /// <param name="requestId"></param>
    private void OnAlarmValuesUpdated(int requestId)
    {
        // Without pushed activity messages, the new activity from the save would not appear until
        // the next loop poll, so one extra fetch is made here.
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        if (!Extensions.IsFeatureSupported(_serverVersion, ServerFeature.ActivitiesDrarivelMessage))
        {
            BeginGetActivitiesOnce();
        }
    }

    private void OnAlarmReceived(int requestId, Alarm alarm)
    {
        // The alarm is stored before the event is raised, so subscribers calling GetAlarm see it.
        // The definition request comes last because it reads the alarm's RuleList.
        _alarmItem = alarm;
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        RaiseGetAlarmEnded();
        BeginGetAlarmDefinition();
    }

    private void OnAlarmLinesReceived(int requestId, AlarmLine[] alarmLines)
    {
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        // The filter targets one local id, so at most the first line is used. An empty reply marks
        // the alarm not found and raises AlarmNotFoundChanged instead of GetAlarmLineEnded.
        _alarmLine = alarmLines.FirstOrDefault();
        if (_alarmLine == null)
        {
            _alarmNotFound = true;
            RaiseAlarmNotFoundChanged();
        }
        else
        {
            RaiseGetAlarmLineEnded();
        }
    }

    private void OnStartAlarmLineSession(int requestId, Guid sessionId)
    {
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        // A new session id replaces any previous one, so later polls use the session started most
        // recently.
        _serverSessionId = sessionId;
        BeginGetSessionAlarmLine();
    }

    private void OnSessionAlarmLinesReceived(int requestId, AlarmUpdateData alarmUpdateData)
    {
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        // The loop keeps only the last element of Updated. For example, two updated lines produce
        // one event that carries the second line.
        if (alarmUpdateData.Updated.Length != 0)
        {
            AlarmLine updatedAlarmLine = new AlarmLine();
            SessionAlarmLineEventArgs sessionAlarmLineEventArgs = new SessionAlarmLineEventArgs();
            foreach (var item in alarmUpdateData.Updated)
            {
                updatedAlarmLine = item;
            }
            sessionAlarmLineEventArgs.TypeOfChange = TypeOfChange.AlarmLineUpdate;
            sessionAlarmLineEventArgs.ChangedAlarmLine = updatedAlarmLine;
            RaiseSessionAlarmLineUpdated(sessionAlarmLineEventArgs);
        }
        // The event carries a line holding only the last deleted Id. _alarmNotFound is set here,
        // but AlarmNotFoundChanged is not raised; subscribers learn of the deletion from
        // TypeOfChange.Deleted.
        if (alarmUpdateData.Deleted.Length != 0)
        {
            AlarmLine deletedAlarmLine = new AlarmLine();
            SessionAlarmLineEventArgs sessionAlarmLineEventArgs2 = new SessionAlarmLineEventArgs();
            foreach (Guid id in alarmUpdateData.Deleted)
            {
                deletedAlarmLine = new AlarmLine
                {
                    Id = id
                };
            }
            sessionAlarmLineEventArgs2.TypeOfChange = TypeOfChange.Deleted;
            sessionAlarmLineEventArgs2.ChangedAlarmLine = deletedAlarmLine;
            _alarmNotFound = true;
            RaiseSessionAlarmLineUpdated(sessionAlarmLineEventArgs2);
        }
        // Polling is scheduled again after every reply, including one that reported a deletion.
        DelayedRetry(BeginGetSessionAlarmLine, 3000);
    }

    private void OnAlarmUpdateHistoryReceived(int requestId, AlarmUpdate[] alarmUpdates)
    {
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        if (alarmUpdates.Length != 0)
        {
            // Example: _lastKnownActivity is 10:00 and the updates are at 9:59, 10:01 and 10:02.
            // The maximum, 10:02, is newer, so only the 10:01 and 10:02 updates are formatted, and
            // 10:02 becomes the new mark.
            DateTime maxDateTime = alarmUpdates.Max(x => x.Time);
            if (maxDateTime > _lastKnownActivity)
            {
                ObservableCollection<Activity> activities = new ObservableCollection<Activity>(_activityTranslator.FormatAlarmUpdatesAsActivities(alarmUpdates.Where(x => x.Time > _lastKnownActivity).ToArray()));
                _lastKnownActivity = maxDateTime;
                RaiseGetAlarmActivitiesEnded(activities);
            }
        }
        // value is the type removed above. Only the loop request reschedules itself; the Once
        // request stops here.
        if (value == RequestType.GetActivitiesNewServerLoop)
        {
            DelayedRetry(BeginGetActivitiesLoop, 4000);
        }
    }

    private void OnAlarmHistoryReceived(int requestId, AlarmHistory[] alarmHistory)
    {
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        if (alarmHistory.Length != 0)
        {
            // Here the whole alarmHistory array is formatted once its newest time passes
            // _lastKnownActivity, and the mark is moved before formatting.
            DateTime maxDateTime = alarmHistory.Max(x => x.Time);
            if (maxDateTime > _lastKnownActivity)
            {
                _lastKnownActivity = maxDateTime;
                ObservableCollection<Activity> activities = new ObservableCollection<Activity>(_activityTranslator.FormatAlarmHistoryAsActivities(alarmHistory));
                RaiseGetAlarmActivitiesEnded(activities);
            }
        }
        if (value == RequestType.GetActivitiesOldServerLoop)
        {
            DelayedRetry(BeginGetActivitiesLoop, 4000);
        }
    }

    /// <summary>
    /// A HashSet drops entries that Identity equality treats as duplicates before IdentityUtility
    /// filters and sorts them. A null reply keeps the previous list, but GetUsersPermittetEnded is
    /// raised either way.
    /// </summary>
    private void OnUsersPermittedByObjectReceived(int requestId, Identity[] users)
    {
        if (users != null)
        {
            List<Identity> filteredUsers = IdentityUtility.FilterUsers(new HashSet<Identity>(users));
            _sortedPermittedUsers = IdentityUtility.GetSortedPermittedUsers(filteredUsers);
        }
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        RaiseGetUsersPermittetEnded();
    }

    private void OnAlarmDataSettingsReceived(int requestId, AlarmDataSettings settings)
    {
        _alarmDataSettings = settings;
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        // The server arrays are renamed in place and then copied into new lists, so later changes
        // to the lists do not touch the settings object.
        AlarmPriority[] priorities = _alarmDataSettings.Priorities;
        priorities = TranslatePriorities(priorities);
        _priorities = new List<AlarmPriority>(priorities);
        AlarmState[] states = _alarmDataSettings.States;
        states = TranslateStates(states);
        _states = new List<AlarmState>(states);
        RaiseGetAlarmDataSettingsEnded();
    }

    private void OnAlarmDefinitionReceived(int requestId, AlarmDefinition alarmDefinition)
    {
        // Stored before the event, so HasAlarmDefinition and the TryGet methods use it as soon as
        // subscribers react.
        _alarmDefinitionItem = alarmDefinition;
        _activeRequestsDictionary.TryRemove(requestId, out var value);
        RaiseGetAlarmDefinitionEnded();
    }

    private void OnAlarmSecurityClientFaultException(Exception exception, int requestId)
    {
        // Only the permitted-users request is handled here. The entry is removed whatever its
        // type, so another type arriving here is dropped with no retry.
        if (_activeRequestsDictionary.TryRemove(requestId, out var value) && value == RequestType.GetPermittetUsers)
        {
            ExceptionResponse exceptionResponse = HandleAlarmSecurityClientException(exception);
            if (!exceptionResponse.Handled)
            {
                // Exception types that the classifier does not recognise are rethrown to whatever
                // raised the client's fault event.
                throw exception;
            }
            // Handled faults retry the same lookup after 5000 ms, without setting _errorMessage.
            DelayedRetry(BeginGetPermittedUsers, 5000);
        }
    }

    private void OnConfigurationClientFaultException(Exception exception, int requestId)
    {
        if (_activeRequestsDictionary.TryRemove(requestId, out var value))
        {
            // Only the settings and definition requests have retry paths. Any other type removed
            // here is dropped silently.
            switch (value)
            {
                case RequestType.GetAlarmSettingsData:
                    {
                        ExceptionResponse exceptionResponse = HandleConfigurationClientException(exception);
                        if (!exceptionResponse.Handled)
                        {
                            throw exception;
                        }
                        DelayedRetry(BeginGetAlarmSettings, 5000);
                        break;
                    }
                case RequestType.GetAlarmDefinition:
                    {
                        ExceptionResponse exceptionResponse = HandleConfigurationClientException(exception);
                        if (!exceptionResponse.Handled)
                        {
                            throw exception;
                        }
                        DelayedRetry(BeginGetAlarmDefinition, 5000);
                        break;
                    }
            }
        }
    }

    private void OnAlarmClientFaultException(Exception error, int requestId)
    {
        // Removal comes first, so a reply that arrives for an id already handled here is just a
        // failed TryRemove in its handler.
        if (_activeRequestsDictionary.TryRemove(requestId, out var value))
        {
            switch (value)
            {
                // These types are sent through the configuration and security clients. If such an
                // id reaches this handler, its entry has already been removed and nothing else
                // happens.
                case RequestType.GetAlarmSettingsData:
                case RequestType.GetPermittetUsers:
                    return;
                // A failed save is not retried; SaveFailed tells subscribers the values were not
                // stored.
                case RequestType.UpdateAlarmValues:
                    RaiseAlarmUpdateFailed();
                    break;
                case RequestType.GetAlarm:
                    {
                        // HandleGetAlarmException also marks the alarm not found before it
                        // classifies the error.
                        ExceptionResponse exceptionResponse = HandleGetAlarmException(error);
                        if (!exceptionResponse.Handled)
                        {
                            throw error;
                        }
                        DelayedRetry(BeginGetAlarm, 5000);
                        break;
                    }
                case RequestType.GetAlarmLine:
                    {
                        ExceptionResponse exceptionResponse = HandleGetAlarmLineException(error);
                        if (!exceptionResponse.Handled)
                        {
                            throw error;
                        }
                        DelayedRetry(BeginGetAlarmLine, 5000);
                        break;
                    }
                case RequestType.GetActivitiesNewServerLoop:
                case RequestType.GetActivitiesOldServerLoop:
                    {
                        ExceptionResponse exceptionResponse = HandleGetActivitiesException(error);
                        if (!exceptionResponse.Handled)
                        {
                            throw error;
                        }
                        DelayedRetry(BeginGetActivitiesLoop, 5000);
                        break;
                    }
                // Both session failures restart through BeginStartAlarmLineSession, which gets a
                // fresh session id instead of polling the old one again.
                case RequestType.StartAlarmLineSession:
                case RequestType.GetSessionAlarmLine:
                    {
                        ExceptionResponse exceptionResponse = HandleAlarmClientReadException(error);
                        if (!exceptionResponse.Handled)
                        {
                            throw error;
                        }
                        DelayedRetry(BeginStartAlarmLineSession, 5000);
                        break;
                    }
                // One-time activity fetches record the error message, but they are not retried.
                case RequestType.GetActivitiesNewServerOnce:
                case RequestType.GetActivitiesOldServerOnce:
                    {
                        ExceptionResponse exceptionResponse = HandleGetActivitiesException(error);
                        if (!exceptionResponse.Handled)
                        {
                            throw error;
                        }
                        break;
                    }
            }
        }
    }

    #endregion Event handlers

    #region Events

    public event EventHandler ServerStarted;
    private void RaiseServerStarted()
    {
        // The delegate is copied to a local before the null check, so a handler removed on another
        // thread between the check and the call cannot leave a null delegate to invoke. The other
        // raise methods follow the same pattern.
        EventHandler serverStarted = ServerStarted;
        if (serverStarted != null)
        {
            serverStarted(this, new EventArgs());
        }
    }

    public event EventHandler<ConnectionStateEventArgs> ConnectionChanged;
    private void RaiseConnectionChanged(ConnectionStateEventArgs args)
    {
        if (ConnectionChanged != null)
        {
            ConnectionChanged(this, args);
        }
    }

    public event EventHandler SaveFailed;
    /// <summary>
    /// SaveFailed is raised only from OnAlarmClientFaultException for a failed UpdateAlarmValues
    /// request.
    /// </summary>
    private void RaiseAlarmUpdateFailed()
    {
        EventHandler alarmUpdateFailed = SaveFailed;
        if (alarmUpdateFailed != null)
        {
            alarmUpdateFailed(this, new EventArgs());
        }
    }

    public event EventHandler AlarmNotFoundChanged;
    /// <summary>
    /// Raised only when an alarm line lookup returns no line. The other places that set
    /// _alarmNotFound do so without this event.
    /// </summary>
    private void RaiseAlarmNotFoundChanged()
    {
        EventHandler alarmNotFoundChanged = AlarmNotFoundChanged;
        if (alarmNotFoundChanged != null)
        {
            alarmNotFoundChanged(this, new EventArgs());
        }
    }

    public event EventHandler GetAlarmEnded;
    private void RaiseGetAlarmEnded()
    {
        EventHandler getAlarmEnded = GetAlarmEnded;
        if (getAlarmEnded != null)
        {
            getAlarmEnded(this, new EventArgs());
        }
    }

    public event EventHandler GetAlarmLineEnded;
    /// <summary>
    /// Raised when an alarm line arrives and again from TriggerAlarmLineReload.
    /// </summary>
    private void RaiseGetAlarmLineEnded()
    {
        EventHandler getAlarmLineEnded = GetAlarmLineEnded;
        if (getAlarmLineEnded != null)
        {
            getAlarmLineEnded(this, new EventArgs());
        }
    }

    public event EventHandler<SessionAlarmLineEventArgs> SessionAlarmLineUpdated;
    /// <summary>
    /// Carries either an updated line or a deleted marker from session polling; TypeOfChange tells
    /// them apart.
    /// </summary>
    private void RaiseSessionAlarmLineUpdated(SessionAlarmLineEventArgs args)
    {
        EventHandler<SessionAlarmLineEventArgs> sessionAlarmLineUpdated = SessionAlarmLineUpdated;
        if (sessionAlarmLineUpdated != null)
        {
            sessionAlarmLineUpdated(this, args);
        }
    }

    public event EventHandler GetUsersPermittetEnded;
    /// <summary>
    /// Raised after every permitted-users reply, including one whose user array is null.
    /// </summary>
    private void RaiseGetUsersPermittetEnded()
    {
        EventHandler getUsersPermittetEnded = GetUsersPermittetEnded;
        if (getUsersPermittetEnded != null)
        {
            getUsersPermittetEnded(this, new EventArgs());
        }
    }

    public event EventHandler GetAlarmDataSettingsEnded;
    /// <summary>
    /// Raised after a settings reply, or synchronously from BeginGetData and BeginGetAlarmSettings
    /// when the built-in lists are used.
    /// </summary>
    private void RaiseGetAlarmDataSettingsEnded()
    {
        EventHandler getAlarmDataSettingsEnded = GetAlarmDataSettingsEnded;
        if (getAlarmDataSettingsEnded != null)
        {
            getAlarmDataSettingsEnded(this, new EventArgs());
        }
    }

    public event EventHandler<ObservableCollection<Activity>> GetAlarmActivitiesEnded;
    /// <summary>
    /// Carries a batch of activities from either history source, holding only batches whose newest
    /// time passed _lastKnownActivity.
    /// </summary>
    private void RaiseGetAlarmActivitiesEnded(ObservableCollection<Activity> activities)
    {
        EventHandler<ObservableCollection<Activity>> getAlarmActivitiesEnded = GetAlarmActivitiesEnded;
        if (getAlarmActivitiesEnded != null)
        {
            getAlarmActivitiesEnded(this, activities);
        }
    }

    public event EventHandler<Activity> NewActivityReceived;
    /// <summary>
    /// Carries one activity pushed through the message filter, rather than a batch.
    /// </summary>
    private void RaiseNewActivityReceived(Activity activity)
    {
        EventHandler<Activity> newActivityReceived = NewActivityReceived;
        if (newActivityReceived != null)
        {
            newActivityReceived(this, activity);
        }
    }

    public event EventHandler GetAlarmDefinitionEnded;
    /// <summary>
    /// Raised once the alarm definition is stored, after the alarm itself has arrived and been used
    /// to find the rule.
    /// </summary>
    private void RaiseGetAlarmDefinitionEnded()
    {
        EventHandler getAlarmDefinitionEnded = GetAlarmDefinitionEnded;
        if (getAlarmDefinitionEnded != null)
        {
            getAlarmDefinitionEnded(this, new EventArgs());
        }
    }
    #endregion Events

    #region ExceptionHandlers

    private ExceptionResponse HandleGetAlarmException(Exception exception)
    {
        // The flag is set before the error is classified, so even an exception that ends up
        // rethrown leaves the alarm marked not found.
        _alarmNotFound = true;
        return HandleAlarmClientReadException(exception);
    }

    private ExceptionResponse HandleGetAlarmLineException(Exception exception)
    {
        // Same as for GetAlarm: any failure of the line lookup marks the alarm not found.
        _alarmNotFound = true;
        return HandleAlarmClientReadException(exception);
    }

    private ExceptionResponse HandleGetActivitiesException(Exception exception)
    {
        return HandleAlarmClientReadException(exception);
    }

    /// <summary>
    /// The order of checks matters: EndpointNotFoundException and FaultException&lt;T&gt; both
    /// derive from CommunicationException, so the general case must come last or they would get its
    /// message. Callers in this class read only Handled and choose the retry delay themselves.
    /// </summary>
    private ExceptionResponse HandleAlarmClientReadException(Exception exception)
    {
        ExceptionResponse result = default;
        if (exception is FaultException<AlarmServiceFault> faultException)
        {
            // A permission-denied fault gets its own message; every other alarm service fault is
            // shown as a retry message.
            if (faultException.Detail.ErrorReason == AlarmFaultType.FCP_SoapSecurityActionFailedPermissionDenied)
            {
                _errorMessage = StringResources.SingleAlarmNotPermittedToView;
            }
            else
            {
                _errorMessage = StringResources.SingleAlarmServerRetry;
            }
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is EndpointNotFoundException)
        {
            _errorMessage = StringResources.SingleAlarmNotConnectedToEventServer;
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is CommunicationException)
        {
            _errorMessage = StringResources.SingleAlarmServerRetry;
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else
        {
            // Exception types not listed above are reported as unhandled, and the fault handlers
            // then rethrow them.
            result.Handled = false;
            result.WaitAndRetry = false;
        }
        return result;
    }

    /// <summary>
    /// Security faults and connection errors are all treated as retryable. Unlike the alarm client
    /// path, no _errorMessage is set.
    /// </summary>
    private static ExceptionResponse HandleAlarmSecurityClientException(Exception exception)
    {
        ExceptionResponse result = default;
        if (exception is FaultException<AlarmSecurityServiceFault>)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is EndpointNotFoundException)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is CommunicationException)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else
        {
            result.Handled = false;
            result.WaitAndRetry = false;
        }
        return result;
    }

    /// <summary>
    /// Classifies configuration faults the same way as security faults: listed types are retryable,
    /// the rest are rethrown by the caller.
    /// </summary>
    private static ExceptionResponse HandleConfigurationClientException(Exception exception)
    {
        ExceptionResponse result = default;
        if (exception is FaultException<ConfigurationServiceFault>)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is EndpointNotFoundException)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else if (exception is CommunicationException)
        {
            result.Handled = true;
            result.WaitAndRetry = true;
        }
        else
        {
            result.Handled = false;
            result.WaitAndRetry = false;
        }
        return result;
    }

    #endregion
}

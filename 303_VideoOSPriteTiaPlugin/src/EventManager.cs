/*
 * Turns event notifications pulled from each configured access controller into ACEvent records for
 * the access-control host, and publishes the catalogue of event types those records can carry.
 * Start launches one background loop per controller. Each loop creates a pull-point subscription,
 * then runs a pull loop and a renew loop side by side until either ends. Around each session it
 * marks the controller online or offline, fires connection events, and retries after a fixed
 * delay. Every pulled message is matched by topic prefix in CreateACEvent, which builds the type
 * ID, source and text, and for door topics also updates the configured door item and reports the
 * change. Stop cancels the shared token and blocks until all loops have finished; Start may be
 * called again after Stop.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.PriteTia.Communication;
using VideoOS.PriteTia.Communication.Clients;
using VideoOS.PriteTia.Communication.Onvif;
using VideoOS.PriteTia.Communication.Pacs;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Plugin;
using TypeCategories = VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.PriteTia.Plugin
{
    /// <summary>
    /// Subclasses ACEventManager so that FireEventsOccurred hands the built events to the host. All
    /// per-controller work runs on tasks started by Start and torn down by Stop, while the static
    /// type lists below describe every event type ID those tasks can produce.
    /// </summary>
    public class EventManager : ACEventManager
    {
        /// <summary>
        /// Type IDs for events this class raises itself when a subscription session to a controller
        /// starts or ends; no device message is parsed for them.
        /// </summary>
        const string ControllerConnectionLost = "ControllerConnectionLost";
        const string ControllerConnectionEstablished = "ControllerConnectionEstablished";
        /// <summary>
        /// Topic prefixes matched with StartsWith against NotificationMessage.XmlPath in
        /// CreateACEvent. The same strings, often with a ":value" suffix, also form the event type
        /// IDs, so changing one changes both the match and the ID that the registered type lists
        /// must share.
        /// </summary>
        const string DeviceIOVirtualInput = "Device/IO/VirtualInput";
        const string DeviceIOPort = "Device/IO/Port";
        const string DeviceIOVirtualPort = "Device/IO/VirtualPort";
        const string DeviceSystemMessageActionFailed = "Device/SystemMessage/ActionFailed";
        const string DeviceStatusSystemReady = "Device/Status/SystemReady";
        const string DeviceCasingOpen = "Device/Casing/Open";
        const string DeviceNetworkLost = "Device/Network/Lost";
        const string DevicePeerConnection = "Device/PeerConnection";
        const string DoorStateWarning = "Door/State/DoorWarning";
        const string DoorStateAlarm = "Door/State/DoorAlarm";
        const string DoorStatePhysical = "Door/State/DoorPhysicalState";
        const string DoorStateMode = "Door/State/DoorMode";
        const string AccessPointStateEnabled = "AccessPoint/State/Enabled";
        const string AccessControlDeniedAnonymous = "AccessControl/Denied/Anonymous";
        const string AccessControlDeniedCredential = "AccessControl/Denied/Credential";
        /// <summary>
        /// This string begins with the value of AccessControlDeniedCredential, which is why the
        /// Credential branch in CreateACEvent has to exclude it explicitly.
        /// </summary>
        const string AccessControlDeniedCredentialNotFound = "AccessControl/Denied/CredentialNotFound";
        const string AccessControlAccessNotTakenAnonymous = "AccessControl/AccessNotTaken/Anonymous";
        const string AccessControlAccessNotTakenCredential = "AccessControl/AccessNotTaken/Credential";
        const string AccessControlAccessTakenAnonymous = "AccessControl/AccessTaken/Anonymous";
        const string AccessControlAccessTakenCredential = "AccessControl/AccessTaken/Credential";
        const string AccessControlAccessGrantedAnonymous = "AccessControl/AccessGranted/Anonymous";
        const string AccessControlAccessGrantedCredential = "AccessControl/AccessGranted/Credential";
        /// <summary>
        /// Unlike the other IdPoint constants, this one carries "Request/" in its path; it is
        /// matched before REX and PIN, and none of the three is a prefix of another, so order among
        /// them does not matter.
        /// </summary>
        const string IdRequestPointIdData = "IdPoint/Request/IdData";
        const string IdPointRequestREX = "IdPoint/Request/REX";
        const string IdPointRequestPIN = "IdPoint/Request/PIN";
        const string IdPointTampering = "IdPoint/Tampering";
        const string IdPointTimeout = "IdPoint/Timeout";
        const string IdPointActivity = "IdPoint/Activity";

        /// <summary>
        /// Milliseconds to wait between failed subscription attempts and before reconnecting after
        /// a session ends; 5000 gives at most one attempt every five seconds per controller.
        /// </summary>
        const int RetryTime = 5000;

        /// <summary>
        /// Source of configuration, connection clients, controller state and the credentials used
        /// for the pull and renew clients; set once in the constructor.
        /// </summary>
        private ISystem _system;
        /// <summary>
        /// Non-null exactly while the subscription loops are meant to run; Start treats it as the
        /// "already started" flag and Stop clears it.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// Task returned by StartSubscriptions, kept so Stop can wait until every controller loop
        /// has finished.
        /// </summary>
        private Task _subscriptionsTask;
        /// <summary>
        /// Guards _cts and _subscriptionsTask together so concurrent Start and Stop calls see one
        /// consistent state.
        /// </summary>
        private readonly object _ctsLock = new object();

        /// <summary>
        /// Initialized with an empty handler, so raising it needs no null check even when nothing
        /// has subscribed.
        /// </summary>
        public event AccessControllerConnectedStateChange AccessControllerConnectedStateChange = (uri, connected) => { };

        /// <summary>
        /// Builds a fresh list on every read with 83 controller-level types: the two connection
        /// types, 64 virtual-input types for ports 1 through 32 in both states, six digital-port
        /// types, two manual-trigger types, one action-failed type, and two each for system ready,
        /// casing, network and peer connection.
        /// </summary>
        internal static IEnumerable<ACEventType> AccessControllerEventTypes
        {
            get
            {
                List<ACEventType> eventTypeList = new List<ACEventType>();
                eventTypeList.Add(new ACEventType(ControllerConnectionLost, StringResources.Event_ControllerConnectionLost, "", Properties.Empty, Categories.Empty));
                eventTypeList.Add(new ACEventType(ControllerConnectionEstablished, StringResources.Event_ControllerConnectionEstablished, "", Properties.Empty, Categories.Empty));
                // IDs here must equal the ones CreateACEvent concatenates at run time: port "7"
                // with active "1" gives "Device/IO/VirtualInput:7:1". A port outside 1..32
                // produces an ID that has no registered type.
                for (int i = 1; i <= 32; i++)
                {
                    // The Ignore category is attached to all I/O types in this list. Action-failed
                    // carries Error, and the connection, status, casing, network and peer types
                    // carry no category.
                    eventTypeList.Add(new ACEventType(string.Concat(DeviceIOVirtualInput, ":", i, ":0"), GetVirtualInputName(i.ToString(), "0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                    eventTypeList.Add(new ACEventType(string.Concat(DeviceIOVirtualInput, ":", i, ":1"), GetVirtualInputName(i.ToString(), "1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                }

                // Port "-1" is rendered by GetPortName as the localized "any port" text, so these
                // six types cover a wildcard port besides ports 0 and 1, each in both states.
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":-1:0", GetDeviceIOPortName("-1", "0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":-1:1", GetDeviceIOPortName("-1", "1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":0:0", GetDeviceIOPortName("0", "0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":0:1", GetDeviceIOPortName("0", "1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":1:0", GetDeviceIOPortName("1", "0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOPort + ":1:1", GetDeviceIOPortName("1", "1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));

                eventTypeList.Add(new ACEventType(DeviceIOVirtualPort + ":0", GetDeviceIOVirtualPortName("0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));
                eventTypeList.Add(new ACEventType(DeviceIOVirtualPort + ":1", GetDeviceIOVirtualPortName("1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }));

                // The only controller type that declares a property; its Description name matches
                // the ACProperty added in the action-failed branch of CreateACEvent.
                eventTypeList.Add(new ACEventType(DeviceSystemMessageActionFailed, StringResources.Event_ControllerActionFailed, "", new[] { new ACProperty(StringResources.Property_Description, string.Empty) }, new[] { TypeCategories.ACBuiltInEventTypeCategories.Error }));

                eventTypeList.Add(new ACEventType(DeviceStatusSystemReady + ":0", GetSystemReadyStateName("0"), "", Properties.Empty, Categories.Empty));
                eventTypeList.Add(new ACEventType(DeviceStatusSystemReady + ":1", GetSystemReadyStateName("1"), "", Properties.Empty, Categories.Empty));

                eventTypeList.Add(new ACEventType(DeviceCasingOpen + ":0", GetDeviceCasingOpenName("0"), "", Properties.Empty, Categories.Empty));
                eventTypeList.Add(new ACEventType(DeviceCasingOpen + ":1", GetDeviceCasingOpenName("1"), "", Properties.Empty, Categories.Empty));

                eventTypeList.Add(new ACEventType(DeviceNetworkLost + ":0", GetDeviceNetworkLostName("0"), "", Properties.Empty, Categories.Empty));
                eventTypeList.Add(new ACEventType(DeviceNetworkLost + ":1", GetDeviceNetworkLostName("1"), "", Properties.Empty, Categories.Empty));

                // Registered without a peer name, so these display names are the generic peer
                // texts; live events may instead name the peer.
                eventTypeList.Add(new ACEventType(DevicePeerConnection + ":ConnectionLost", GetDevicePeerConnectionName("ConnectionLost"), "", Properties.Empty, Categories.Empty));
                eventTypeList.Add(new ACEventType(DevicePeerConnection + ":ConnectionEstablished", GetDevicePeerConnectionName("ConnectionEstablished"), "", Properties.Empty, Categories.Empty));

                return eventTypeList;
            }
        }

        /// <summary>
        /// Returns a new array of 17 door types on each read, one per warning, alarm, physical and
        /// mode value that CreateACEvent recognises. The suffix after ":" is the raw State value
        /// from the message. Only the open-too-long warning and the two non-normal alarms carry a
        /// category.
        /// </summary>
        internal static ACEventType[] DoorEventTypes
        {
            get
            {
                return new[]
                {
                    new ACEventType(DoorStateWarning + ":DoorOpenTooLongWarn", GetDoorWarningStateName("DoorOpenTooLongWarn"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Warning }),
                    new ACEventType(DoorStateWarning + ":Normal", GetDoorWarningStateName("Normal"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateAlarm + ":DoorForcedOpen", GetDoorAlarmStateName("DoorForcedOpen"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Alarm }),
                    new ACEventType(DoorStateAlarm + ":DoorOpenTooLong", GetDoorAlarmStateName("DoorOpenTooLong"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Alarm }),
                    new ACEventType(DoorStateAlarm + ":Normal", GetDoorAlarmStateName("Normal"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStatePhysical + ":Closed", GetDoorPhysicalStateName("Closed"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStatePhysical + ":Fault", GetDoorPhysicalStateName("Fault"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStatePhysical + ":Open", GetDoorPhysicalStateName("Open"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStatePhysical + ":Unknown", GetDoorPhysicalStateName("Unknown"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":Accessed", GetDoorModeStateName("Accessed"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":Blocked", GetDoorModeStateName("Blocked"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":DoubleLocked", GetDoorModeStateName("DoubleLocked"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":Locked", GetDoorModeStateName("Locked"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":LockedDown", GetDoorModeStateName("LockedDown"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":LockedOpen", GetDoorModeStateName("LockedOpen"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":Unknown", GetDoorModeStateName("Unknown"), "", Properties.Empty, Categories.Empty),
                    new ACEventType(DoorStateMode + ":Unlocked", GetDoorModeStateName("Unlocked"), "", Properties.Empty, Categories.Empty),
                };
            }
        }

        /// <summary>
        /// Returns a new array of 17 types raised on access points and id points. The ACProperty
        /// names declared per type match those CreateACEvent adds to events of that type; for
        /// example, IdData declares the same five properties in the same order. The three denial
        /// types carry both the denied and the access-request categories.
        /// </summary>
        internal static ACEventType[] AccessPointEventTypes
        {
            get
            {
                return new[]
                {
                    new ACEventType(AccessPointStateEnabled + ":0", GetAccessPointEnabledState("0"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(AccessPointStateEnabled + ":1", GetAccessPointEnabledState("1"), "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(AccessControlDeniedAnonymous, StringResources.Event_AccessControlAccessDeniedAnonymous, "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.CredentialHolderAccessDenied, TypeCategories.ACBuiltInEventTypeCategories.AccessRequest }),
                    new ACEventType(AccessControlDeniedCredential, StringResources.Event_AccessControlAccessDeniedCredential, "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.CredentialHolderAccessDenied, TypeCategories.ACBuiltInEventTypeCategories.AccessRequest }),
                    new ACEventType(AccessControlDeniedCredentialNotFound, StringResources.Event_AccessControlAccessDeniedCredentialNotFound, "", new []{new ACProperty(StringResources.Property_CardNr, string.Empty), new ACProperty(StringResources.Property_Card, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.CredentialHolderAccessDenied, TypeCategories.ACBuiltInEventTypeCategories.AccessRequest }),
                    new ACEventType(AccessControlAccessNotTakenAnonymous, StringResources.Event_AccessControlAccessNotTakenAnonymous, "", Properties.Empty, Categories.Empty),
                    new ACEventType(AccessControlAccessNotTakenCredential, StringResources.Event_AccessControlAccessNotTakenCredential, "", Properties.Empty, Categories.Empty),
                    new ACEventType(AccessControlAccessTakenAnonymous, StringResources.Event_AccessControlAccessTakenAnonymous, "", Properties.Empty, Categories.Empty),
                    new ACEventType(AccessControlAccessTakenCredential, StringResources.Event_AccessControlAccessTakenCredential, "", Properties.Empty, Categories.Empty),
                    new ACEventType(AccessControlAccessGrantedAnonymous, StringResources.Event_AccessControlAccessGrantedAnonymous, "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.CredentialHolderAccessGranted }),
                    new ACEventType(AccessControlAccessGrantedCredential, StringResources.Event_AccessControlAccessGrantedCredential, "", Properties.Empty, new[] { TypeCategories.ACBuiltInEventTypeCategories.CredentialHolderAccessGranted }),
                    new ACEventType(IdPointRequestREX, StringResources.Event_AccessControlAccessRequestREX, "", new []{new ACProperty(StringResources.Property_Name, string.Empty), new ACProperty(StringResources.Property_Action, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(IdPointRequestPIN, StringResources.Event_AccessControlAccessRequestPIN, "", new []{new ACProperty(StringResources.Property_Name, string.Empty), new ACProperty(StringResources.Property_Action, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(IdPointTampering, StringResources.Event_AccessControlTampering, "", new []{new ACProperty(StringResources.Property_Name, string.Empty)}, Categories.Empty),
                    new ACEventType(IdPointTimeout, StringResources.Event_AccessControlTimeout, "", new []{new ACProperty(StringResources.Property_Name, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(IdPointActivity, StringResources.Event_AccessControlActivity, "", new []{new ACProperty(StringResources.Property_Name, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                    new ACEventType(IdRequestPointIdData, StringResources.Event_AccessControlIdData, "", new []{new ACProperty(StringResources.Property_Name, string.Empty), new ACProperty(StringResources.Property_Action, string.Empty), new ACProperty(StringResources.Property_CardNr, string.Empty), new ACProperty(StringResources.Property_Card, string.Empty), new ACProperty(StringResources.Property_FacilityCode, string.Empty)}, new[] { TypeCategories.ACBuiltInEventTypeCategories.Ignore }),
                };
            }
        }

        /// <summary>
        /// Only stores the system; no network activity starts until Start is called.
        /// </summary>
        internal EventManager(ISystem system)
        {
            _system = system;
        }

        /// <summary>
        /// Idempotent while running: a second call returns early because _cts is set. After Stop
        /// has cleared it, a new call starts fresh loops with a new token source.
        /// </summary>
        internal void Start()
        {
            ACUtil.Log(false, "AxisDoorController.EventManager", "Starting event manager.");

            lock (_ctsLock)
            {
                if (_cts != null) return;
                _cts = new CancellationTokenSource();
                // StartSubscriptions yields before its first real work, so this call returns
                // quickly and the lock is held only briefly.
                _subscriptionsTask = StartSubscriptions(_cts.Token);
            }
        }

        /// <summary>
        /// Cancels the token first, then blocks the caller until every controller loop has ended.
        /// By the time it returns, each connected controller has been marked offline and its
        /// ControllerConnectionLost event has fired. Calling it when not started does nothing
        /// beyond logging.
        /// </summary>
        internal void Stop()
        {
            ACUtil.Log(false, "AxisDoorController.EventManager", "Stopping event manager.");

            lock (_ctsLock)
            {
                if (_cts != null)
                {
                    _cts.Cancel();
                    // Clearing _cts here, even before the wait below, lets a later Start create a
                    // new source and new loops.
                    _cts = null;
                }

                if (_subscriptionsTask != null)
                {
                    // Cancellation inside the loops surfaces as OperationCanceledException, which
                    // StartSubscriptions catches, so Wait normally returns without throwing. Any
                    // other exception is rethrown by Wait wrapped in an AggregateException, after
                    // the finally has cleared the field.
                    try
                    {
                        _subscriptionsTask.Wait();
                    }
                    finally
                    {
                        _subscriptionsTask = null;
                    }
                }
            }
        }

        /// <summary>
        /// Marks every configured controller offline up front, then runs one
        /// SubscribeAndPullMessageLoop per controller and completes when all of them have ended.
        /// With no controllers configured it completes at once.
        /// </summary>
        private async Task StartSubscriptions(CancellationToken cancellationToken)
        {
            try
            {
                //start subscription tasks
                await TaskEx.Yield(); //returns control to caller
                // Controllers start offline so their state holds until each subscription succeeds
                // and SetAccessControllerOnline is called for it.
                foreach (var ac in _system.ConfigurationManager.AccessControllers)
                {
                    _system.StateManager.SetAccessControllerOffline(ac);
                }
                // ToArray starts all loops immediately, so controllers connect in parallel and one
                // unreachable controller does not delay the others.
                var subscriptionTasks = _system.ConfigurationManager.AccessControllers.Select(ac => SubscribeAndPullMessageLoop(ac, cancellationToken)).ToArray();
                // After Stop, each loop ends with a cancellation exception that WhenAll rethrows;
                // the catch below turns it into normal completion.
                await TaskEx.WhenAll(subscriptionTasks);
            }
            catch (OperationCanceledException)
            { }
        }

        /// <summary>
        /// Runs for the lifetime of one controller: subscribe, run a session, mark offline, wait
        /// RetryTime, then repeat. It never returns normally; it exits by exception, normally the
        /// OperationCanceledException raised once the outer token is cancelled.
        /// </summary>
        private async Task SubscribeAndPullMessageLoop(AccessControllerItem accessController, CancellationToken cancellationToken)
        {
            while (true)
            {
                // Does not return until a subscription exists or the token is cancelled, because
                // CreatePeerSubscription retries communication errors itself.
                Subscription subscription = await CreatePeerSubscription(accessController, cancellationToken);
                // Checked again after the await so that a Stop arriving during subscription
                // creation does not mark the controller online.
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    ACUtil.Log(false, "AxisDoorController.EventManager", "Connected to " + accessController.Uri);

                    // Marked online only once a subscription is in hand and before any message is
                    // pulled. The event fired next therefore finds the controller online, with the
                    // controller's Id as its source.
                    _system.StateManager.SetAccessControllerOnline(accessController);
                    FireEventsOccurred(new[]{new ACEvent(Guid.NewGuid().ToString(), ControllerConnectionEstablished, accessController.Id, DateTime.UtcNow, StringResources.Event_ControllerConnectionEstablished, string.Empty, new string[0], new string[0], Properties.Empty)});

                    // A linked source lets this session stop its own pull and renew loops without
                    // cancelling the outer token, while Stop still reaches them through the link.
                    using (var cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                    {
                        //start the "pull message" and "renew" loops
                        var pullTask = PullPeerMessageLoop(accessController, subscription, cancellationTokenSource.Token);
                        // Both loops work on the same subscription: pull reads its messages while
                        // renew keeps it alive past its termination time.
                        var renewTask = RenewPeerSubscriptionLoop(accessController, subscription, cancellationTokenSource.Token);
                        //wait for one of those tasks to complete
                        await TaskEx.WhenAny(pullTask, renewTask);
                        // Whichever loop ended first, usually after a communication error, the
                        // other is cancelled so the session can be torn down and recreated.
                        cancellationTokenSource.Cancel();
                        try
                        {
                            // Waiting here ensures neither loop still uses the subscription when
                            // the finally block runs. Only cancellation exceptions are swallowed;
                            // any other exception leaves through the finally and ends this
                            // controller's loop.
                            await TaskEx.WhenAll(pullTask, renewTask);
                        }
                        catch (OperationCanceledException)
                        { }
                        // If the outer token was cancelled, exit instead of scheduling a
                        // reconnect; otherwise fall through to the retry delay.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }
                finally
                {
                    // Runs on every exit from a session, whether it ended normally, was cancelled
                    // or failed. Each online transition above is therefore paired with one offline
                    // transition and one ControllerConnectionLost event.
                    ACUtil.Log(false, "AxisDoorController.EventManager", "Connection to " + accessController.Uri + " failed!");
                    _system.StateManager.SetAccessControllerOffline(accessController);
                    FireEventsOccurred(new[] { new ACEvent(Guid.NewGuid().ToString(), ControllerConnectionLost, accessController.Id, DateTime.UtcNow, StringResources.Event_ControllerConnectionLost, string.Empty, new string[0], new string[0], Properties.Empty) });
                }

                //pull loop ended abnormally. restart after a while
                await TaskEx.Delay(RetryTime, cancellationToken);
                // A cancelled delay already throws; this check also covers cancellation that
                // arrives just as the delay completes, so no further subscribe attempt starts.
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        /// <summary>
        /// Repeats until a pull-point subscription is created, waiting RetryTime between attempts.
        /// Only AxisCommunicationException is retried; any other exception reaches
        /// SubscribeAndPullMessageLoop and ends that controller's loop.
        /// </summary>
        private async Task<Subscription> CreatePeerSubscription(AccessControllerItem accessController, CancellationToken cancellationToken)
        {
            // Limits logging to the first failure of this call, so a controller that stays
            // unreachable logs once per reconnect cycle rather than every five seconds.
            var printErrorMessage = true;
            while (true)
            {
                cancellationToken.ThrowIfCancellationRequested();
                try
                {
                    // The client is fetched again on each attempt from the connection manager,
                    // keyed by the controller's URI.
                    var eventClient = _system.ConnectionManager.GetClient<EventClientWrapper>(accessController.Uri);
                    // The returned Subscription carries the ReferenceId that the pull and renew
                    // clients are built with, and the TerminationTime the renew loop counts down
                    // to.
                    var result = await eventClient.CreatePullPointSubscriptionAsync();
                    var subscription = result;
                    var logMessage = String.Format(CultureInfo.InvariantCulture, "Listening for events on Access Controller '{0}' ({1}).", accessController.Name, accessController.Uri);
                    ACUtil.Log(true, "AxisDoorController.EventManager", logMessage);
                    return subscription;
                }
                catch (AxisCommunicationException ex)
                {
                    if (printErrorMessage)
                    {
                        string logMessage = String.Format(CultureInfo.InvariantCulture, "Failed to create event subscription on Access Controller '{0}' ({1}): {2}. Retrying...", accessController.Name, accessController.Uri, ex.Message);
                        ACUtil.Log(true, "AxisDoorController.EventManager", logMessage);
                        printErrorMessage = false;
                    }
                }
                // Throws before waiting if Stop came during the failed attempt, so shutdown is not
                // held up by a retry delay.
                cancellationToken.ThrowIfCancellationRequested();
                await TaskEx.Delay(RetryTime, cancellationToken);
            }
        }

        /// <summary>
        /// Pulls messages until a communication error or cancellation. Returning normally on an
        /// error is what tells the session loop that the connection is gone.
        /// </summary>
        private async Task PullPeerMessageLoop(AccessControllerItem accessController, Subscription subscription, CancellationToken cancellationToken)
        {
            // Opens its own client for the subscription's ReferenceId with the configured user
            // name and password; the using block disposes it whenever the loop ends.
            using (var pullpointSubscription = new PullPointSubscriptionClientWrapper(accessController.Uri, _system.Config.UserName, _system.Config.Password, subscription.ReferenceId))
            {
                while (true)
                {
                    // PullMessagesAsync takes no token, so cancellation is noticed only here,
                    // between pulls; Stop waits for any in-flight pull to return.
                    cancellationToken.ThrowIfCancellationRequested();

                    try
                    {
                        var messages = await pullpointSubscription.PullMessagesAsync();
                        // CreateACEvent returns null for ignored or unknown topics, and those are
                        // filtered out. For example, three messages of which one has a "Schedule/"
                        // topic give two events.
                        var events = messages.Select(m => CreateACEvent(m, accessController)).Where(m => m != null).ToArray();
                        // Empty batches are skipped, so the host is only called when at least one
                        // event was built.
                        if (events.Length > 0)
                        {
                            FireEventsOccurred(events);
                        }
                    }
                    catch (AxisCommunicationException ex)
                    {
                        var logMessage = string.Format(CultureInfo.InvariantCulture, "Error pulling events on Access Controller '{0}' ({1}).", accessController.Name, accessController.Uri, ex.Message);
                        ACUtil.Log(true, "AxisDoorController.EventManager", logMessage);
                        // Returning instead of throwing completes this task normally, which wakes
                        // WhenAny in the session loop and leads to a new subscription.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the subscription alive by renewing it 30 seconds before each termination time and
        /// taking the new deadline from every reply. A communication error ends the loop normally
        /// to force a new session.
        /// </summary>
        private async Task RenewPeerSubscriptionLoop(AccessControllerItem accessController, Subscription subscription, CancellationToken cancellationToken)
        {
            var terminationTime = subscription.TerminationTime;
            using (var subscriptionManagerWrapper = new SubscriptionManagerClientWrapper(accessController.Uri, _system.Config.UserName, _system.Config.Password, subscription.ReferenceId))
            {
                while (true)
                {
                    // For example, a termination time 90 seconds ahead gives a 60-second wait,
                    // while one 10 seconds ahead gives a negative span that is clamped to zero
                    // below. The subtraction uses UtcNow, so TerminationTime is treated as UTC.
                    var renewAt = terminationTime - DateTime.UtcNow - TimeSpan.FromSeconds(30); // let's renew at most 30 seconds before the subscription ends.
                    if (renewAt < TimeSpan.Zero) renewAt = TimeSpan.Zero;
                    // A delay cancelled while waiting throws, so the loop usually ends here when
                    // the session or Stop cancels it.
                    await TaskEx.Delay(renewAt, cancellationToken);

                    // Reached only when cancellation arrives after the delay has completed; the
                    // subscription is then released on the device before the cancellation
                    // exception is thrown.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        await subscriptionManagerWrapper.UnsubscribeAsync();
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    try
                    {
                        // renew the subscription
                        var newTerminationTime = await subscriptionManagerWrapper.RenewAsync();
                        // The next wait is computed from this new deadline, so the renew interval
                        // follows whatever duration the device grants each time.
                        terminationTime = newTerminationTime;
                        ACUtil.Log(false, "AxisDoorController.EventManager", String.Format(CultureInfo.InvariantCulture, "Subscription to '{0}' ({1}) renewed", accessController.Name, accessController.Uri));
                    }
                    catch (AxisCommunicationException ex)
                    {
                        var logMessage = String.Format(CultureInfo.InvariantCulture, "Failed to renew event subscription on on Access Controller '{0}' ({1}).", accessController.Name, accessController.Uri, ex.Message);
                        ACUtil.Log(true, "AxisDoorController.EventManager", logMessage);
                        // As in the pull loop, a normal return tells the session loop to tear down
                        // this session and subscribe again.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Maps one notification to an ACEvent by testing XmlPath prefixes in order and taking the
        /// first match, or returns null for topics that should not become events. TryGetValue
        /// leaves missing properties null, and most branches replace them with empty strings.
        /// </summary>
        private ACEvent CreateACEvent(NotificationMessage message, AccessControllerItem accessController)
        {
            string eventTypeID;
            string eventSourceID;
            string eventMessage;
            var eventMessageDetails = string.Empty;
            var relatedCredentialsIds = new List<string>();
            var relatedPanelIds = new List<string>();
            var eventProperties = new List<ACProperty>();

            // For example, port "3" and active "1" give the type ID "Device/IO/VirtualInput:3:1"
            // and a message built from port 3 and the active text. A missing property leaves its
            // slot empty, as in "Device/IO/VirtualInput::1", which matches no registered type.
            if (message.XmlPath.StartsWith(DeviceIOVirtualInput))
            {
                string port, active;
                message.Properties.TryGetValue("port", out port);
                message.Properties.TryGetValue("active", out active);
                eventTypeID = DeviceIOVirtualInput + ":" + port + ":" + active;
                // Controller-level topics, from here through the peer branch, all use the
                // controller itself as the event source.
                eventSourceID = accessController.Id;
                eventMessage = GetVirtualInputName(port, active);
            }
            else if (message.XmlPath.StartsWith(DeviceIOPort))
            {
                string port, state;
                message.Properties.TryGetValue("port", out port);
                message.Properties.TryGetValue("state", out state);
                eventTypeID = DeviceIOPort + ":" + port + ":" + state;
                eventSourceID = accessController.Id;
                eventMessage = GetDeviceIOPortName(port, state);
            }
            else if (message.XmlPath.StartsWith(DeviceIOVirtualPort))
            {
                string state;
                message.Properties.TryGetValue("state", out state);
                eventTypeID = DeviceIOVirtualPort + ":" + state;
                eventSourceID = accessController.Id;
                eventMessage = GetDeviceIOVirtualPortName(state);
            }
            else if (message.XmlPath.StartsWith(DeviceSystemMessageActionFailed))
            {
                string description;
                message.Properties.TryGetValue("description", out description);
                eventTypeID = DeviceSystemMessageActionFailed;
                eventSourceID = accessController.Id;
                eventMessage = StringResources.Event_ControllerActionFailed;
                // The property name matches the one declared on the registered action-failed type,
                // so the host can show the description in that column.
                eventProperties.Add(new ACProperty(StringResources.Property_Description, description ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(DeviceStatusSystemReady))
            {
                string ready;
                message.Properties.TryGetValue("ready", out ready);
                eventTypeID = DeviceStatusSystemReady + ":" + ready;
                eventSourceID = accessController.Id;
                eventMessage = GetSystemReadyStateName(ready);
            }
            else if (message.XmlPath.StartsWith(DeviceCasingOpen))
            {
                string open;
                message.Properties.TryGetValue("Open", out open);
                eventTypeID = DeviceCasingOpen + ":" + open;
                eventSourceID = accessController.Id;
                eventMessage = GetDeviceCasingOpenName(open);
            }
            else if (message.XmlPath.StartsWith(DeviceNetworkLost))
            {
                string interfaceName, lost;
                message.Properties.TryGetValue("interface", out interfaceName);
                message.Properties.TryGetValue("lost", out lost);
                // Only the lost flag goes into the type ID; the interface name travels as a
                // property instead.
                eventTypeID = DeviceNetworkLost + ":" + lost;
                eventSourceID = accessController.Id;
                eventMessage = GetDeviceNetworkLostName(lost);
                eventProperties.Add(new ACProperty(StringResources.Property_Interface, interfaceName ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(DevicePeerConnection))
            {
                string status;
                message.Properties.TryGetValue("Status", out status);
                string peer;
                message.Properties.TryGetValue("Peer", out peer);

                // The status value becomes the type suffix, for example ":ConnectionLost",
                // matching the two registered peer types.
                eventTypeID = DevicePeerConnection + ":" + status;
                eventSourceID = accessController.Id;
                string peerName = null;
                // The Peer value is compared with each configured controller's MacAddress and the
                // first equal one is taken. A match supplies the peer's name for the message and
                // adds its Id to the related panels; otherwise the generic text is used.
                var peerController = _system.ConfigurationManager.AccessControllers.FirstOrDefault(ac => ac.MacAddress == peer);
                if (peerController != null)
                {
                    peerName = peerController.Name;
                    relatedPanelIds.Add(peerController.Id);
                }
                eventMessage = GetDevicePeerConnectionName(status, peerName);
            }
            else if (message.XmlPath.StartsWith(DoorStateWarning))
            {
                // Door topics use the DoorToken as the event source, falling back to an empty
                // string, and update the matching configured door item before the event is built.
                string doorToken;
                message.Properties.TryGetValue("DoorToken", out doorToken);
                string state;
                message.Properties.TryGetValue("State", out state);
                eventTypeID = DoorStateWarning + ":" + state;
                eventSourceID = doorToken ?? string.Empty;
                eventMessage = GetDoorWarningStateName(state);

                // If no door matches the token, only the event is produced and no door state
                // changes.
                var door = _system.ConfigurationManager.LookupItem<DoorItem>(eventSourceID);
                if (door != null)
                {
                    // States other than the two listed change no field, yet DoorStatusChanged is
                    // still called below.
                    switch (state)
                    {
                        case "DoorOpenTooLongWarn":
                            door.Warning = true;
                            break;
                        case "Normal":
                            door.Warning = false;
                            break;
                    }

                    // Called after the fields are set, so listeners read the updated door.
                    _system.StateManager.DoorStatusChanged(door);
                }
            }
            else if (message.XmlPath.StartsWith(DoorStateAlarm))
            {
                string doorToken;
                message.Properties.TryGetValue("DoorToken", out doorToken);
                string state;
                message.Properties.TryGetValue("State", out state);
                eventTypeID = DoorStateAlarm + ":" + state;
                eventSourceID = doorToken ?? string.Empty;
                eventMessage = GetDoorAlarmStateName(state);

                var door = _system.ConfigurationManager.LookupItem<DoorItem>(eventSourceID);
                if (door != null)
                {
                    switch (state)
                    {
                        case "DoorForcedOpen":
                            door.AlarmState = DoorAlarmState.DoorForcedOpen;
                            break;
                        // An open-too-long alarm also clears Warning, so the door shows the alarm
                        // without the earlier warning flag.
                        case "DoorOpenTooLong":
                            door.AlarmState = DoorAlarmState.DoorOpenTooLong;
                            door.Warning = false;
                            break;
                        case "Normal":
                            door.AlarmState = DoorAlarmState.Normal;
                            break;
                    }

                    _system.StateManager.DoorStatusChanged(door);
                }
            }
            else if (message.XmlPath.StartsWith(DoorStatePhysical))
            {
                string doorToken;
                message.Properties.TryGetValue("DoorToken", out doorToken);
                string state;
                message.Properties.TryGetValue("State", out state);
                eventTypeID = DoorStatePhysical + ":" + state;
                eventSourceID = doorToken ?? string.Empty;
                eventMessage = GetDoorPhysicalStateName(state);

                var door = _system.ConfigurationManager.LookupItem<DoorItem>(eventSourceID);
                if (door != null)
                {
                    // Each recognised State string maps to the DoorPhysicalState member of the
                    // same name; any other value leaves State unchanged.
                    switch (state)
                    {
                        case "Open":
                            door.State = DoorPhysicalState.Open;
                            break;
                        case "Closed":
                            door.State = DoorPhysicalState.Closed;
                            break;
                        case "Fault":
                            door.State = DoorPhysicalState.Fault;
                            break;
                        case "Unknown":
                            door.State = DoorPhysicalState.Unknown;
                            break;
                    }

                    _system.StateManager.DoorStatusChanged(door);
                }
            }
            else if (message.XmlPath.StartsWith(DoorStateMode))
            {
                string doorToken;
                message.Properties.TryGetValue("DoorToken", out doorToken);
                string state;
                message.Properties.TryGetValue("State", out state);
                eventTypeID = DoorStateMode + ":" + state;
                eventSourceID = doorToken ?? string.Empty;
                eventMessage = GetDoorModeStateName(state);

                var door = _system.ConfigurationManager.LookupItem<DoorItem>(eventSourceID);
                if (door != null)
                {
                    // Each of the eight State strings registered in DoorEventTypes maps to the
                    // DoorMode member of the same name.
                    switch (state)
                    {
                        case "Locked":
                            door.Mode = DoorMode.Locked;
                            break;
                        case "Unlocked":
                            door.Mode = DoorMode.Unlocked;
                            break;
                        case "Accessed":
                            door.Mode = DoorMode.Accessed;
                            break;
                        case "Blocked":
                            door.Mode = DoorMode.Blocked;
                            break;
                        case "LockedDown":
                            door.Mode = DoorMode.LockedDown;
                            break;
                        case "LockedOpen":
                            door.Mode = DoorMode.LockedOpen;
                            break;
                        case "DoubleLocked":
                            door.Mode = DoorMode.DoubleLocked;
                            break;
                        case "Unknown":
                            door.Mode = DoorMode.Unknown;
                            break;
                    }

                    _system.StateManager.DoorStatusChanged(door);
                }
            }
            else if (message.XmlPath.StartsWith(AccessPointStateEnabled))
            {
                // Access-point topics use the AccessPointToken as the source; the enabled state
                // becomes the type ID suffix, e.g. ":1".
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string state;
                message.Properties.TryGetValue("State", out state);
                eventTypeID = AccessPointStateEnabled + ":" + state;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = GetAccessPointEnabledState(state);
            }
            else if (message.XmlPath.StartsWith(AccessControlDeniedAnonymous))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string reasonCode;
                message.Properties.TryGetValue("Reason", out reasonCode);
                eventTypeID = AccessControlDeniedAnonymous;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessDeniedAnonymous;
                // The Reason code is turned into localized text for the details; unknown codes and
                // "Other" yield an empty string.
                eventMessageDetails = GetAccessDeniedReason(reasonCode);
            }
            else if (message.XmlPath.StartsWith(AccessControlDeniedCredential) && !message.XmlPath.StartsWith(AccessControlDeniedCredentialNotFound))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string credentialToken;
                message.Properties.TryGetValue("CredentialToken", out credentialToken);
                string reasonCode;
                message.Properties.TryGetValue("Reason", out reasonCode);
                eventTypeID = AccessControlDeniedCredential;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessDeniedCredential;
                eventMessageDetails = GetAccessDeniedReason(reasonCode);
                // The credential token is added as the related credential, or an empty entry when
                // it is absent, so the list always holds exactly one element here.
                relatedCredentialsIds.Add(credentialToken ?? string.Empty);
            }
            else if (message.XmlPath.StartsWith(AccessControlDeniedCredentialNotFound))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string cardNr;
                message.Properties.TryGetValue("CardNr", out cardNr);
                string card;
                message.Properties.TryGetValue("Card", out card);
                eventTypeID = AccessControlDeniedCredentialNotFound;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessDeniedCredentialNotFound;
                // This branch reads no CredentialToken, so the raw card number and card data are
                // passed as properties matching the two declared on the registered type.
                eventProperties.Add(new ACProperty(StringResources.Property_CardNr, cardNr ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_Card, card ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessNotTakenAnonymous))
            {
                // The taken, not-taken and granted topics follow one pattern: access point as the
                // source, and for the Credential variants the credential token added as the
                // related credential.
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                eventTypeID = AccessControlAccessNotTakenAnonymous;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessNotTakenAnonymous;
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessNotTakenCredential))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string credentialToken;
                message.Properties.TryGetValue("CredentialToken", out credentialToken);
                eventTypeID = AccessControlAccessNotTakenCredential;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessNotTakenCredential;
                relatedCredentialsIds.Add(credentialToken ?? string.Empty);
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessTakenAnonymous))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                eventTypeID = AccessControlAccessTakenAnonymous;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessTakenAnonymous;
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessTakenCredential))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string credentialToken;
                message.Properties.TryGetValue("CredentialToken", out credentialToken);
                eventTypeID = AccessControlAccessTakenCredential;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessTakenCredential;
                relatedCredentialsIds.Add(credentialToken ?? string.Empty);
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessGrantedAnonymous))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                eventTypeID = AccessControlAccessGrantedAnonymous;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessGrantedAnonymous;
            }
            else if (message.XmlPath.StartsWith(AccessControlAccessGrantedCredential))
            {
                string accessPointToken;
                message.Properties.TryGetValue("AccessPointToken", out accessPointToken);
                string credentialToken;
                message.Properties.TryGetValue("CredentialToken", out credentialToken);
                eventTypeID = AccessControlAccessGrantedCredential;
                eventSourceID = accessPointToken ?? string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessGrantedCredential;
                relatedCredentialsIds.Add(credentialToken ?? string.Empty);
            }
            else if (message.XmlPath.StartsWith(IdRequestPointIdData))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string idPointAction;
                message.Properties.TryGetValue("Action", out idPointAction);
                string cardNr;
                message.Properties.TryGetValue("CardNr", out cardNr);
                string card;
                message.Properties.TryGetValue("Card", out card);
                string facilityCode;
                message.Properties.TryGetValue("FacilityCode", out facilityCode);

                // Id-point topics resolve the IdPointToken to a configured id point and use its
                // Parent's Id as the source, or an empty source if the token is unknown.
                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdRequestPointIdData;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlIdData;
                // The five properties are added in the order declared for the registered IdData
                // type.
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_Action, idPointAction ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_CardNr, cardNr ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_Card, card ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_FacilityCode, facilityCode ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(IdPointRequestREX))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string idPointAction;
                message.Properties.TryGetValue("Action", out idPointAction);

                // REX and PIN requests carry only the name and action, matching the two properties
                // registered for each.
                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdPointRequestREX;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessRequestREX;
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_Action, idPointAction ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(IdPointRequestPIN))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string idPointAction;
                message.Properties.TryGetValue("Action", out idPointAction);

                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdPointRequestPIN;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlAccessRequestPIN;
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
                eventProperties.Add(new ACProperty(StringResources.Property_Action, idPointAction ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(IdPointTampering))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string reason;
                message.Properties.TryGetValue("Reason", out reason);

                // Tampering, timeout and activity share one shape: the name as the only property
                // and the Reason value as details.
                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdPointTampering;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlTampering;
                // Unlike the properties, the Reason value is passed through without an
                // empty-string default, so the details are null when the message lacks it.
                eventMessageDetails = reason;
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(IdPointTimeout))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string reason;
                message.Properties.TryGetValue("Reason", out reason);

                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdPointTimeout;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlTimeout;
                eventMessageDetails = reason;
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
            }
            else if (message.XmlPath.StartsWith(IdPointActivity))
            {
                string idPointToken;
                message.Properties.TryGetValue("IdPointToken", out idPointToken);
                string idPointName;
                message.Properties.TryGetValue("Name", out idPointName);
                string reason;
                message.Properties.TryGetValue("Reason", out reason);

                var idPoint = _system.ConfigurationManager.LookupItem<IdPointItem>(idPointToken);
                eventTypeID = IdPointActivity;
                eventSourceID = (idPoint != null) ? idPoint.Parent.Id : string.Empty;
                eventMessage = StringResources.Event_AccessControlActivity;
                eventMessageDetails = reason;
                eventProperties.Add(new ACProperty(StringResources.Property_Name, idPointName ?? string.Empty));
                
            }
            else
            {
                // Topics that match no branch are dropped. Schedule, configuration and the few
                // housekeeping topics below are dropped silently.
                if (message.XmlPath.StartsWith("Schedule/"))
                {
                    return null;
                }

                if (message.XmlPath.StartsWith("Configuration/"))
                {
                    //configuration change
                    return null;
                }

                if (message.XmlPath.StartsWith("EventLogger/Alarm") ||
                    message.XmlPath.StartsWith("Events/EventRegistrationsChanged") ||
                    message.XmlPath.StartsWith("UserAlarm/Recurring/Interval"))
                {
                    return null;
                }

                // Any other topic is logged together with all its properties, e.g. "Unknown event:
                // 'X/Y'. Properties: a: 1; b: 2", and then dropped.
                ACUtil.Log(false, "AxisDoorController.EventManager", string.Format(CultureInfo.InvariantCulture, "Unknown event: '{0}'. Properties: {1}", message.XmlPath, string.Join("; ", message.Properties.Select(p => p.Key + ": " + p.Value))));
                return null;
            }

            // Each event gets a new GUID and the current UTC time; no timestamp is taken from the
            // message.
            return new ACEvent(Guid.NewGuid().ToString(), eventTypeID, eventSourceID, DateTime.UtcNow, eventMessage, eventMessageDetails, relatedCredentialsIds, relatedPanelIds, eventProperties);
        }

        /// <summary>
        /// Turns the wildcard port "-1" into the localized "any" text; other values pass through
        /// and null becomes empty.
        /// </summary>
        private static string GetPortName(string port)
        {
            switch (port)
            {
                case "-1":
                    return StringResources.EventPort_Any;
            }
            return port ?? string.Empty;
        }

        /// <summary>
        /// Maps "0" and "1" to the not-active and active texts; other values pass through unchanged
        /// and null becomes empty.
        /// </summary>
        private static string GetEnabledStateName(string state)
        {
            switch (state)
            {
                case "0":
                    return StringResources.EventState_NotActive;
                case "1":
                    return StringResources.EventState_Active;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// Fills the virtual-input format with the port and state texts in the current culture. For
        /// example, ("-1", "0") inserts the any-port text and the not-active text.
        /// </summary>
        private static string GetVirtualInputName(string port, string state)
        {
            return string.Format(CultureInfo.CurrentCulture, StringResources.Event_VirtualInput, GetPortName(port), GetEnabledStateName(state));
        }

        /// <summary>
        /// Same composition as GetVirtualInputName with the digital-input format. It is used both
        /// for registered type names and for live event messages, so the two read alike.
        /// </summary>
        private static string GetDeviceIOPortName(string port, string state)
        {
            return string.Format(CultureInfo.CurrentCulture, StringResources.Event_DigitalInputPort, GetPortName(port), GetEnabledStateName(state));
        }

        /// <summary>
        /// The manual-trigger text carries only the state, because virtual-port topics have no port
        /// number in their type IDs.
        /// </summary>
        private static string GetDeviceIOVirtualPortName(string state)
        {
            return string.Format(CultureInfo.CurrentCulture, StringResources.Event_ManualTrigger, GetEnabledStateName(state));
        }

        /// <summary>
        /// Like the other "0"/"1" mappers below, it returns the raw value for anything else, so an
        /// unexpected code still appears in the message.
        /// </summary>
        private static string GetSystemReadyStateName(string state)
        {
            switch (state)
            {
                case "0":
                    return StringResources.Event_SystemNotReady;
                case "1":
                    return StringResources.Event_SystemReady;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// "1" gives the casing-open text and "0" the casing-closed text.
        /// </summary>
        private static string GetDeviceCasingOpenName(string state)
        {
            switch (state)
            {
                case "0":
                    return StringResources.Event_ControllerCasingNotOpen;
                case "1":
                    return StringResources.Event_ControllerCasingOpen;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// "1" gives the network-lost text and "0" the not-lost text; the interface name is handled
        /// by the caller.
        /// </summary>
        private static string GetDeviceNetworkLostName(string state)
        {
            switch (state)
            {
                case "0":
                    return StringResources.Event_NetworkNotLost;
                case "1":
                    return StringResources.Event_NetworkLost;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// With a known peer name, the message format includes it. A null or empty name, as passed
        /// when registering types, falls back to the generic text.
        /// </summary>
        private static string GetDevicePeerConnectionName(string state, string peerName = null)
        {
            switch (state)
            {
                case "ConnectionLost":
                    return String.IsNullOrEmpty(peerName) ? StringResources.Event_PeerConnectionLost : String.Format(CultureInfo.CurrentCulture, StringResources.EventMessage_PeerConnectionLost, peerName);
                case "ConnectionEstablished":
                    return String.IsNullOrEmpty(peerName) ? StringResources.Event_PeerConnectionEstablished : String.Format(CultureInfo.CurrentCulture, StringResources.EventMessage_PeerConnectionEstablished, peerName);
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// The door state mappers cover exactly the suffixes registered in DoorEventTypes; any
        /// other value passes through as raw text.
        /// </summary>
        private static string GetDoorWarningStateName(string state)
        {
            switch (state)
            {
                case "DoorOpenTooLongWarn":
                    return StringResources.Event_DoorWarningOpenTooLong;
                case "Normal":
                    return StringResources.Event_DoorWarningNormal;
            }
            return state ?? string.Empty;
        }

        private static string GetDoorAlarmStateName(string state)
        {
            switch (state)
            {
                case "DoorForcedOpen":
                    return StringResources.Event_DoorAlarmForcedOpen;
                case "DoorOpenTooLong":
                    return StringResources.Event_DoorAlarmDoorOpenTooLong;
                case "Normal":
                    return StringResources.Event_DoorAlarmNormal;
            }
            return state ?? string.Empty;
        }

        private static string GetDoorPhysicalStateName(string state)
        {
            switch (state)
            {
                case "Closed":
                    return StringResources.Event_DoorStateClosed;
                case "Fault":
                    return StringResources.Event_DoorStateFault;
                case "Open":
                    return StringResources.Event_DoorStateOpen;
                case "Unknown":
                    return StringResources.Event_DoorStateUnknown;
            }
            return state ?? string.Empty;
        }

        private static string GetDoorModeStateName(string state)
        {
            switch (state)
            {
                case "Accessed":
                    return StringResources.Event_DoorModeAccessed;
                case "Blocked":
                    return StringResources.Event_DoorModeBlocked;
                case "DoubleLocked":
                    return StringResources.Event_DoorModeDoubleLocked;
                case "Locked":
                    return StringResources.Event_DoorModeLocked;
                case "LockedDown":
                    return StringResources.Event_DoorModeLockedDown;
                case "LockedOpen":
                    return StringResources.Event_DoorModeLockedOpen;
                case "Unknown":
                    return StringResources.Event_DoorModeUnknown;
                case "Unlocked":
                    return StringResources.Event_DoorModeUnlocked;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// "0" gives the disabled text and "1" the enabled text, matching the two access-point
        /// state types.
        /// </summary>
        private static string GetAccessPointEnabledState(string state)
        {
            switch (state)
            {
                case "0":
                    return StringResources.Event_AccessPointDisabled;
                case "1":
                    return StringResources.Event_AccessPointEnabled;
            }
            return state ?? string.Empty;
        }

        /// <summary>
        /// Returns detail text for a denial Reason code. "Other", null and any unlisted code reach
        /// the shared default label and give an empty string.
        /// </summary>
        private static string GetAccessDeniedReason(string reasonCode)
        {
            switch (reasonCode)
            {
                case "CredentialNotEnabled":
                    return StringResources.Reason_CredentialNotEnabled;
                case "CredentialNotActive":
                    return StringResources.Reason_CredentialNotActive;
                case "CredentialExpired":
                    return StringResources.Reason_CredentialExpired;
                case "InvalidPIN":
                    return StringResources.Reason_InvalidPIN;
                case "NotPermittedAtThisTime":
                    return StringResources.Reason_NotPermittedAtThisTime;
                case "Unauthorized":
                    return StringResources.Reason_Unauthorized;
                default:
                case "Other":
                    return string.Empty;
            }
        }

    }
}

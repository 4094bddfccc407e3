namespace VideoOS.Event.Server.Event
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using VideoOS.Central.Util;
    using VideoOS.Event.Server.AccessControl;
    using VideoOS.Event.Server.Alarm;
    using VideoOS.Event.Server.Alarm.Data;
    using VideoOS.Event.Server.Communication;
    using VideoOS.Event.Server.Items;
    using VideoOS.Event.Server.DRARIVEL.PlugIn;
    using VideoOS.Event.Server.Utils;
    using VideoOS.Event.Server.Utils.Loggers;
    using VideoOS.Event.Server.WebService.Configuration;
    using VideoOS.Platform;
    using VideoOS.Platform.AccessControl.Internal.Util;
    using VideoOS.Platform.Data;
    using VideoOS.Platform.Messaging;
    using Item = VideoOS.Platform.Item;
    using RefItem = VideoOS.Event.Server.Items.BaseItem;
    using System.Collections.ObjectModel;
    using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
    using System.Collections;
    using VideoOS.Analytics.Events.Server;
    using VideoOS.EventServer.Communication.Data;
using VideoOS.EventServer.Common.Domain;
using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;

    /// <summary>
    /// Keeps the server, alarm settings manager and event rule manager it is given without creating
    /// them. The host resolver is the only object this class creates and releases.
    /// </summary>
    public class RuleEngine : IDisposable, IEventProcessor
    {
        /// <summary>
        /// Message topic for DRARIVEL Kind change indications.
        /// </summary>
        public const string DrarivelKindChangedIndication = "Server.DrarivelKindChangedIndication";
        /// <summary>
        /// Plug-in id that LoadAnalyticsEvents passes when it reads analytics item configurations.
        /// </summary>
        private static Guid AnalyticsPluginId = new Guid("9F6E7E9D-3FD2-49B2-9CA0-F7E7F8F8C3A7");
        /// <summary>
        /// Item kind that LoadAnalyticsEvents refreshes and reads. The items it returns are matched
        /// by name against event messages.
        /// </summary>
        private static Guid AnalyticsKind = new Guid("2E319F3E-0350-4DF1-90C6-633EAD31C117");

        /// <summary>
        /// changeType value that DrarivelItemChanged treats as a deletion. When the item is a user,
        /// that user is also removed from alarm definitions.
        /// </summary>
        private const int DrarivelItemChangedDeletedValue = 2;

        //instance of Server
        private Server _server;
        /// <summary>
        /// Source of priority, state and category definitions, used both to fill missing names and
        /// to build alarms.
        /// </summary>
        private AlarmDataSettingsManager _alarmDataSettingsManager;
        /// <summary>
        /// May be null, in which case DoProcessEvent skips event rule evaluation.
        /// </summary>
        private EventRuleManager _eventRuleManager;
        /// <summary>
        /// Resolves a source host name to an item for events that arrive without an FQID. It is set
        /// to null by Close, which turns that resolution off.
        /// </summary>
        private HostResolver _hostResolver;

        /// <summary>
        /// Set only after a managed dispose, so a repeated Dispose call does nothing.
        /// </summary>
        private bool _disposed  = false;

        /// <summary>
        /// Starts with an empty handler, so it can be raised without a null check. ProcessEvents
        /// raises it synchronously with the whole batch when xpcoRuleSupport is true.
        /// </summary>
        internal event EventHandler<BaseEventsArgs> ExecutingEvents = (a, b) => { };

        /// <summary>
        /// Creates an instance of the RuleEngine class
        /// </summary>
        /// <param name="server"></param>
        public RuleEngine(Server server, AlarmDataSettingsManager alarmDataSettingsManager, EventRuleManager eventRuleManger)
        {
            _server = server;
            _alarmDataSettingsManager = alarmDataSettingsManager;
            _eventRuleManager = eventRuleManger;
            // The resolver cache name depends on the type of the default configured host.
            var defaultHost = ServerConfigManager.Instance.GetConfigHost(ServerConfigManager.Instance.DefaultHostGuid);

            // An XPServer default host uses the "XPCO" cache and any other type uses "XPE".
            var cacheName = defaultHost.Type == ConfigHost.ServerType.XPServer ? "XPCO" : "XPE";
            _hostResolver = new HostResolver(cacheName);
        }

        #region IDisposable methods
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the managed path does any work. A call with false changes nothing, so a later
        /// Dispose(true) still releases the resolver.
        /// </summary>
        protected virtual void Dispose(bool disposeManaged)
        {
            if (_disposed == false && disposeManaged)
            {
                //disposing managed objs
                if (_hostResolver != null)
                {
                    _hostResolver.Dispose();
                }
                _disposed = true;
            }
        }
        #endregion

        public void Start()
        {
            // Needs the resolver created in the constructor. After Close the field is null.
            _hostResolver.Start();
        }

        public void Close()
        {
            // Close nulls the field after disposing the resolver. From then on
            // UpdateSourceFromNameIfRequired returns at once, and Dispose has nothing left to
            // release.
            if (_hostResolver != null)
            {
                _hostResolver.Close();
                _hostResolver.Dispose();
                _hostResolver = null;
            }
        }

        /// <summary>
        /// Processes an event =&gt; store it in DB and calculate event notification plug-in rules. 
        /// 
        /// NOTE:
        /// It is not verified, if the event calculated to be an alarm fulfill alarm filter and alarm rules.
        /// If it should be an alarm, it must be sent as such.
        /// </summary>
        /// <param name="baseEvents"></param>
        /// <param name="xpcoRuleSupport"></param>
        /// <param name="skipRuleEngine"></param>
        public void ProcessEvents(ICollection<BaseEvent> baseEvents, bool skipRuleEngine, bool xpcoRuleSupport)
        {
            // A null collection is ignored, and nothing is stored or notified.
            if (baseEvents != null)
            {
                foreach (BaseEvent baseEvent in baseEvents)
                {
                    if (baseEvent != null)
                    {
                        // Name resolution runs before validation, so an event that carries only a
                        // source name can obtain the FQID that the next check requires.
                        UpdateSourceFromNameIfRequired(baseEvent.EventHeader);
                    }
                    // One invalid event throws for the whole batch. Earlier events may already
                    // have had their headers filled in, but none is notified or stored, because
                    // that happens after this loop.
                    if (baseEvent?.EventHeader?.Source?.FQID?.ServerId == null)
                    {
                        throw new ArgumentException("Invalid event");
                    }

                    // An unset timestamp becomes the local time of arrival.
                    if (baseEvent.EventHeader.Timestamp == DateTime.MinValue)
                    {
                        baseEvent.EventHeader.Timestamp = DateTime.Now;
                    }

                    if (baseEvent.EventHeader.ID == Guid.Empty)
                    {
                        baseEvent.EventHeader.ID = Guid.NewGuid();
                    }

                    // An empty message id is looked up by a case-insensitive match of the message
                    // text against analytics item names. A miss forces a configuration refresh and
                    // one more search. If both fail, MessageId stays empty.
                    if (baseEvent.EventHeader.MessageId == Guid.Empty)
                    {
                        var analyticsEvent = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        if (analyticsEvent == null)
                        {
                            //Could not find, try reloading for some reason.
                            LoadAnalyticsEvents(true);
                            analyticsEvent = AnalyticsItems.Find(x => x.Name.Equals(baseEvent.EventHeader.Message, StringComparison.OrdinalIgnoreCase));
                        }
                        if (analyticsEvent != null)
                        {
                            baseEvent.EventHeader.MessageId = analyticsEvent.FQID.ObjectId;
                        }
                    }

                    // A source known to item status takes the configured item name, replacing any
                    // name the sender supplied.
                    RefItem item = ItemStatus.getInstance().Item(baseEvent.EventHeader.Source.FQID.ObjectId);
                    if (item != null)
                    {
                        baseEvent.EventHeader.Source.Name = item.Name;
                    }
                }

                // Only the plug-in notification and the storing and rule evaluation inside
                // DoProcessEvent depend on this flag. Alarm definition checks still run below.
                if (!skipRuleEngine)
                {
                    if (baseEvents.Count > 0)
                    {
                        // The task is not awaited, so plug-in notification can run at the same
                        // time as the per-event processing below. Its exceptions are not observed
                        // here.
                        EventsNotificationAsync(baseEvents);
                    }
                }

                if (xpcoRuleSupport)
                {
                    ExecutingEvents(this, new BaseEventsArgs(baseEvents));
                }

                foreach (BaseEvent baseEvent in baseEvents)
                {
                    // Events are processed one at a time in collection order, after the batch-wide
                    // notifications have been started or raised.
                    DoProcessEvent(baseEvent, skipRuleEngine);
                }
            }
        }

        /// <summary>
        /// Processes an event =&gt; store it in DB and calculate event notification plug-in rules. 
        /// 
        /// NOTE:
        /// It is not verified, if the event calculated to be an alarm fulfill alarm filter and alarm rules.
        /// If it should be an alarm, it must be sent as such.
        /// </summary>
        /// <param name="baseEvent"></param>
        /// <param name="xpcoRuleSupport"></param>
        /// <param name="skipRuleEngine"></param>
        public virtual void ProcessEvent(BaseEvent baseEvent, bool skipRuleEngine, bool xpcoRuleSupport)
        {
            // Wraps the single event in a one-item collection. A null event therefore ends in the
            // "Invalid event" ArgumentException.
            this.ProcessEvents(new Collection<BaseEvent> { baseEvent }, skipRuleEngine, xpcoRuleSupport);
        }

        /// <summary>
        /// Processes an alarm =&gt; store it in DB and calculate alarm notification plug-in rules 
        /// and activate trigger events.
        /// </summary>
        /// <param name="alarm"></param>
        public virtual void ProcessAlarm(Alarm alarm)
        {
            if (alarm != null)
            {
                // Resolves a name-only source before validation, as ProcessEvents does for events.
                UpdateSourceFromNameIfRequired(alarm.EventHeader);
            }
            // Unlike events, alarms must also carry a non-empty message, because it is used later
            // to check disabled alarms on the source item.
            if (alarm == null || alarm.EventHeader == null || alarm.EventHeader.Source == null
                || alarm.EventHeader.Source.FQID == null || alarm.EventHeader.Source.FQID.ServerId == null
                || string.IsNullOrEmpty(alarm.EventHeader.Message))
            {
                throw new ArgumentException("Invalid alarm");
            }

            RefItem item = ItemStatus.getInstance().Item(alarm.EventHeader.Source.FQID.ObjectId);
            if (item != null)
            {
                alarm.EventHeader.Source.Name = item.Name;
            }

            if (alarm.EventHeader.ID == Guid.Empty)
            {
                alarm.EventHeader.ID = Guid.NewGuid();
            }

            if (alarm.EventHeader.Timestamp == DateTime.MinValue)
            {
                alarm.EventHeader.Timestamp = DateTime.Now;
            }

            // Priority 0 counts as unset and is replaced by the configured high priority, with
            // both its number and its name.
            if (alarm.EventHeader.Priority < 1)
            {
                AlarmPriority priority = GetPriority(Constants.PriorityHigh);
                alarm.EventHeader.Priority = (ushort)priority.Number;
                alarm.EventHeader.PriorityName = priority.Name;
            }
            else
            {
                if (string.IsNullOrEmpty(alarm.EventHeader.PriorityName))
                {
                    // A set priority without a name gets the name of the configured priority with
                    // the same number. For example, priority 2 with an empty name takes the name
                    // of priority 2, or "" when no priority 2 is configured.
                    AlarmPriority priority = _alarmDataSettingsManager.Priorities.ToList().Find(p => p.Number == alarm.EventHeader.Priority);
                    alarm.EventHeader.PriorityName = priority != null ? priority.Name : "";
                }
            }

            // State 0 counts as unset and becomes the configured New state.
            if (alarm.State < 1)
            {
                AlarmState state = GetState(Constants.StateNew);
                alarm.State = (ushort)state.Number;
                alarm.StateName = state.Name;
            }
            else
            {
                if (string.IsNullOrEmpty(alarm.StateName))
                {
                    AlarmState state = _alarmDataSettingsManager.States.ToList().Find(s => s.Number == alarm.State);
                    alarm.StateName = state != null ? state.Name : "";
                }
            }

            // Category 0 means no category, so no name is looked up for it.
            if (alarm.Category > 0 && string.IsNullOrEmpty(alarm.CategoryName))
            {
                AlarmCategory category = _alarmDataSettingsManager.Categories.ToList().Find(c => c.Number == alarm.Category);
                alarm.CategoryName = category != null ? category.Name : "";
            }

            // Uses the private overload with no trigger events and no base event. Alarms submitted
            // here therefore never activate trigger events and skip the access control door
            // lookup.
            this.ProcessAlarm(alarm, null, null);
        }

        /// <summary>
        /// Notify than a Drarivel Item has changed its position
        /// </summary>
        /// <param name="fqid">fqid of DrarivelItem being changed</param>
        public void DrarivelItemPositionChanged(FQID fqid, PositioningInformation newPosition)
        {
            // Posts the change and the new position as a message. No null check is made here.
            EnvironmentManager.Instance.PostMessage(new Message("Server.DrarivelItemPositionChangedIndication", fqid, newPosition));
        }

        /// <summary>
        /// Notify than a Drarivel Item has changed.
        /// </summary>
        /// <param name="fqid">fqid of DrarivelItem being changed</param>
        public void DrarivelItemChanged(FQID fqid, int changeType)
        {
            // Throws before any message is posted, because fqid.Kind and fqid.ObjectIdString are
            // needed below.
            if (fqid == null)
            {
                throw new ArgumentNullException("fqid");
            }

            // Two messages are posted: the item change with its change type, and a kind-level
            // indication carrying only the item kind.
            EnvironmentManager.Instance.PostMessage(new Message("Server.DrarivelItemChangedIndication", fqid, (object)changeType));
            EnvironmentManager.Instance.PostMessage(new Message(DrarivelKindChangedIndication) { Data = fqid.Kind });
            // A deleted user is removed from alarm definitions on a background task. The caller
            // does not wait for it.
            if (changeType == DrarivelItemChangedDeletedValue && fqid.Kind == Kind.User)
            {
                RemoveBasicUserFromAlarmDefinitionAsync(fqid.ObjectIdString);
            }
        }
        /// <summary>
        /// Fire-and-forget wrapper. The caller gets the task but ProcessEvents ignores it.
        /// </summary>
        private static Task EventsNotificationAsync(ICollection<BaseEvent> baseEvent)
        {
            return Task.Factory.StartNew(() => PluginManager.Instance.GeneralEventsNotification(baseEvent));
        }

        private static Task AlarmNotificationAsync(Alarm alarm, BaseEvent baseEvent)
        {
            // Runs the plug-in alarm notification on a background task. The private ProcessAlarm
            // does not wait for it.
            return Task.Factory.StartNew(() => PluginManager.Instance.GeneralAlarmNotification(alarm, baseEvent));
        }

        private Task RemoveBasicUserFromAlarmDefinitionAsync(string receivedUser)
        {
            // Removes the user from alarm definitions and saves the configuration only when the
            // manager reports unsaved changes.
            return Task.Factory.StartNew(() =>
            {
                this._server.ConfigAlarmManager.RemoveBasicUserFromAlarmDefinition(receivedUser);
                if (this._server.ConfigAlarmManager.ShouldSave)
                {
                    this._server.ConfigAlarmManager.SaveConfiguration();
                }
            }).ContinueWith(result =>
            {
                // The continuation observes a fault and logs it, so a failed removal is reported
                // without reaching the caller.
                if (result.IsFaulted) Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Could not remove user from assigned Alarm definitions:'{0}'", result.Exception.Message));
            });
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private Task PerformAlarmActionAsync(Guid eventId, Guid serverId, Guid sourceGuid)
        {
            // Allows up to three attempts, counted by the closure below.
            int retries = 3;
            return Task.Factory.StartNew(() =>
            {
                // A missing client is logged and ends the loop at once, without retrying. Only
                // exceptions lead to another attempt.
                while (retries > 0)
                {
                    try
                    {
                        var client = _server.getServerController().GetImageServerClient(serverId);
                        if (client != null)
                        {
                            client.ActivateEvent(eventId, sourceGuid);
                        }
                        else
                        {
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to trigger event '{0}', image server client lookup failed on server id '{1}'", eventId, serverId));
                        }
                        break;
                    }
                    catch (Exception e)
                    {
                        // Only the last failure is logged. For example, two exceptions followed by
                        // a success activate the event on the third attempt with nothing logged,
                        // and three exceptions log the third one.
                        if (--retries == 0)
                        {
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to trigger event '{0}': {1}", eventId, e.Message), e);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// The lookups below may return null. CreateAlarm replaces a null result with defaults, and
        /// the public ProcessAlarm reads the result directly.
        /// </summary>
        private AlarmPriority GetPriority(Guid id)
        {
            return _alarmDataSettingsManager.LookupPriority(id);
        }

        private AlarmCategory GetCategory(Guid id)
        {
            return _alarmDataSettingsManager.LookupCategory(id);
        }

        private AlarmState GetState(Guid id)
        {
            return _alarmDataSettingsManager.LookupState(id);
        }

        private static string IdFromFqid(FQID itemFqid)
        {
            // Prefers the Guid object id as a string. An empty Guid falls back to ObjectIdString,
            // and then to "" when that is null. The resulting string is what alarm definitions are
            // matched against.
            return itemFqid.ObjectId != Guid.Empty ? itemFqid.ObjectId.ToString() : itemFqid.ObjectIdString ?? "";
        }

        private static byte[] ImageToBytes(System.Drawing.Image image)
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Every decoded image is re-encoded as JPEG before being stored as snapshot bytes.
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            stream.Seek(0, System.IO.SeekOrigin.Begin);

            byte[] data = stream.ToArray();
            stream.Close();

            return data;
        }

        private static void InsertEventData(Alarm alarm, EventData eventData)
        {
            // Only events with an event sequence contribute data. The sequence supplies the
            // alarm's start and end time.
            if (eventData != null && eventData.EventSequence != null)
            {
                alarm.StartTime = eventData.EventSequence.StartDateTime;
                alarm.EndTime = eventData.EventSequence.EndDateTime;

                if (eventData.EventSequence.SnapshotImages != null)
                {
                    // Decoded images keep their width and height. Raw JPEG bytes are appended to
                    // the same list after them, with no dimensions set.
                    alarm.SnapshotList = new SnapshotList();

                    foreach (System.Drawing.Image image in eventData.EventSequence.SnapshotImages)
                    {
                        Snapshot snapshot = new Snapshot();
                        snapshot.Height = (uint)image.Height;
                        snapshot.Width = (uint)image.Width;
                        snapshot.Image = ImageToBytes(image);
                        snapshot.SizeInBytes = (uint)snapshot.Image.Length;

                        alarm.SnapshotList.Add(snapshot);
                    }
                }

                if (eventData.EventSequence.SnapshotJPEGs != null)
                {
                    // The list is created here only when there were no decoded images, so both
                    // kinds of snapshot end up in one list.
                    if (alarm.SnapshotList == null)
                    {
                        alarm.SnapshotList = new SnapshotList();
                    }

                    foreach (byte[] image in eventData.EventSequence.SnapshotJPEGs)
                    {
                        Snapshot snapshot = new Snapshot();
                        snapshot.Image = image;
                        snapshot.SizeInBytes = (uint)image.Length;

                        alarm.SnapshotList.Add(snapshot);
                    }
                }
            }
        }

        private static void InsertAnalyticsData(Alarm alarm, AnalyticsEvent analyticsEvent)
        {
            // Copies analytics fields onto the alarm, overwriting any end time or snapshot list
            // set earlier. CreateAlarm calls this after InsertEventData, so if an event supplies
            // both, the analytics snapshot list replaces the one built from the event sequence.
            if (analyticsEvent != null)
            {
                alarm.Count = analyticsEvent.Count;
                alarm.Description = analyticsEvent.Description;
                alarm.EndTime = analyticsEvent.EndTime;
                alarm.Location = analyticsEvent.Location;

                if (analyticsEvent.ObjectList != null)
                {
                    alarm.ObjectList = new AnalyticsObjectList();
                    alarm.ObjectList.AddRange(analyticsEvent.ObjectList);
                }
                if (analyticsEvent.ReferenceList != null)
                {
                    alarm.ReferenceList = new ReferenceList();
                    alarm.ReferenceList.AddRange(analyticsEvent.ReferenceList);
                }
                if (analyticsEvent.RuleList != null)
                {
                    alarm.RuleList = new RuleList();
                    alarm.RuleList.AddRange(analyticsEvent.RuleList);
                }
                if (analyticsEvent.SnapshotList != null)
                {
                    alarm.SnapshotList = new SnapshotList();
                    alarm.SnapshotList.AddRange(analyticsEvent.SnapshotList);
                }

                alarm.StartTime = analyticsEvent.StartTime;
                alarm.Vendor = analyticsEvent.Vendor;
            }
        }

        private static void InsertAccessControlData(Alarm alarm, AccessControlEvent accessControlEvent)
        {
            if (accessControlEvent != null && accessControlEvent.RelatedSurveillanceItems != null)
            {
                // Appends to an existing reference list, so references added by analytics data are
                // kept.
                if (alarm.ReferenceList == null)
                {
                    alarm.ReferenceList = new ReferenceList();
                }

                foreach (FQID relatedSurveillanceFqid in accessControlEvent.RelatedSurveillanceItems)
                {
                    // Each related surveillance item becomes a reference to its FQID.
                    alarm.ReferenceList.Add(new Reference { FQID = relatedSurveillanceFqid });
                }
            }
        }

        private Alarm CreateAlarm(BaseEvent baseEvent, ConfigAlarmDetail alarmDef)
        {
            // Without a definition, or with a priority id unknown to the settings, a fixed High
            // priority numbered 1 is used.
            AlarmPriority priority = alarmDef != null ? GetPriority(alarmDef.Priority) : null;
            if (priority == null)
            {
                priority = new AlarmPriority
                {
                    Number = 1,
                    Name = "High",
                    Id = Constants.PriorityHigh,
                    IsRepeatedSound = false,
                    AllowDesktopNotifications = false
                };
            }

            AlarmCategory category = alarmDef != null ? GetCategory(alarmDef.Category) : null;
            if (category == null)
            {
                // The fallback category 0 with an empty name means the alarm has no category.
                category = new AlarmCategory(0, "", Guid.Empty);
            }

            // Falls back to state 1 named "New" when the configured New state cannot be found.
            AlarmState state = GetState(Constants.StateNew) ?? new AlarmState(1, "New", Constants.StateNew);

            // The alarm gets a new id. The source FQID is cloned so the alarm does not share it
            // with the event, and the type "System Event" is renamed "System Alarm".
            Alarm alarm = new Alarm
            {
                EventHeader = new EventHeader
                {
                    ID = Guid.NewGuid(),
                    Class = baseEvent.EventHeader.Class,
                    CustomTag = baseEvent.EventHeader.CustomTag,
                    Message = baseEvent.EventHeader.Message,
                    MessageId = baseEvent.EventHeader.MessageId,
                    Name = alarmDef != null ? alarmDef.Name : baseEvent.EventHeader.Name,
                    Priority = (ushort)priority.Number,
                    PriorityName = priority.Name,
                    Source = new EventSource
                    {
                        Description = baseEvent.EventHeader.Source.Description,
                        FQID = baseEvent.EventHeader.Source.FQID.Clone(),
                        Name = baseEvent.EventHeader.Source.Name,
                    },
                    Timestamp = baseEvent.EventHeader.Timestamp,
                    Type = ( baseEvent.EventHeader.Type == "System Event") ? "System Alarm" : baseEvent.EventHeader.Type,
                    Version = baseEvent.EventHeader.Version
                },
                AssignedTo = alarmDef != null ? alarmDef.Operators : "",
                Category = (ushort)category.Number,
                CategoryName = category.Name,
                State = (ushort)state.Number,
                StateName = state.Name
            };

            // Each helper does nothing unless the event is of its type.
            InsertEventData(alarm, baseEvent as EventData);
            InsertAnalyticsData(alarm, baseEvent as AnalyticsEvent);
            InsertAccessControlData(alarm, baseEvent as AccessControlEvent);

            if (alarmDef != null)
            {
                // Combines the definition description with any event description. For example,
                // definition "Door forced" and event "Gate 3" give "Door forced", a blank line,
                // then "Gate 3". An empty definition description leaves the event's description
                // unchanged.
                if (string.IsNullOrEmpty(alarm.Description))
                {
                    alarm.Description = alarmDef.Description;
                }
                else if(!string.IsNullOrEmpty(alarmDef.Description))
                {
                    alarm.Description = alarmDef.Description + Environment.NewLine + Environment.NewLine + alarm.Description;
                }

                // Each key of the definition's link sources is converted to an FQID and added as a
                // reference.
                if (alarmDef.LinkSources != null)
                {
                    if (alarm.ReferenceList == null)
                    {
                        alarm.ReferenceList = new ReferenceList();
                    }

                    foreach (string source in alarmDef.LinkSources.Keys)
                    {
                        alarm.ReferenceList.Add(new Reference
                        {
                             FQID = TypeConverter.GetFQID(source)
                        });
                    }
                }
                // Records the definition that produced the alarm as a rule entry of the alarm
                // definition type.
                if (alarm.RuleList == null)
                {
                    alarm.RuleList = new RuleList();
                }
                alarm.RuleList.Add(new Rule
                {
                    ID = alarmDef.Id,
                    Name = alarmDef.Name,
                    Type = Constants.AlarmRuleType_AlarmDefinition.ToString(),
                });

            }
            
            return alarm;
        }

        private void DoProcessEvent(BaseEvent baseEvent, bool skipRuleEngine)
        {
            // Counted for every event, including those processed with the rule engine skipped.
            Diagnostics.PerformanceCounters.EventsPerSec.Increment();

            EventHeader eventHeader = baseEvent.EventHeader;
            string message = eventHeader.Message;
            Guid messageId = eventHeader.MessageId;
            FQID sourceFqid = eventHeader.Source.FQID;
            string sourceIdString = IdFromFqid(sourceFqid);

            // Store event
            if (!skipRuleEngine)
            {
                // The retention manager decides whether this event is stored. Event rules are
                // evaluated whether or not it is stored.
                if (_server.EventRetentionManager.ShouldStoreEvent(baseEvent.EventHeader))
                {
                    _server.getsqlManager().StoreEvent(baseEvent);
                }
                if (_eventRuleManager != null)
                {
                    _eventRuleManager.EvaluateAndExecuteEventRules(baseEvent);
                }
            }

            // Check for opening alarm
            Guid openingMsgId = ConfigFilterManager.Instance.FindOpeningMsgId(message);

            // Check alarm definitions enable filter
            _server.ConfigAlarmManager.PerformAlarmDefinitionEnableActions(messageId, sourceIdString, sourceFqid.Kind);

            // Check alarm definitions filter
            List<Tuple<ConfigAlarmDetail, bool>> alarmDefTriggeringList =
                 new List<Tuple<ConfigAlarmDetail, bool>>();

            // Access control events are matched against definitions by their own filter. Other
            // events are matched by message id, message text and opening message id.
            AccessControlEvent accessControlEvent = baseEvent as AccessControlEvent;
            if (accessControlEvent != null)
            {
                alarmDefTriggeringList = _server.ConfigAlarmManager.CheckAlarmFilterOnAccessControlEvent(sourceFqid.ServerId.Id, sourceIdString, sourceFqid.Kind, accessControlEvent);
            }
            else
            {
                alarmDefTriggeringList = _server.ConfigAlarmManager.CheckAlarmFilter(messageId, message, sourceFqid.ServerId.Id, sourceIdString, sourceFqid.Kind, openingMsgId);
            }

            // When the rule engine is skipped, the matched definitions are not used, although
            // enable actions have already run. One default alarm is built and sent through the
            // public ProcessAlarm, which fills in names and does not activate trigger events.
            if (skipRuleEngine)
            {
                Alarm alarm = CreateAlarm(baseEvent, null);
                this.ProcessAlarm(alarm);
                return;
            }

            foreach (var alarmDef in alarmDefTriggeringList)
            {
                // Item2 marks a triggering match. Each triggering definition produces its own
                // alarm, so two matches create two alarms for one event.
                if (alarmDef.Item2)
                {
                    Alarm alarm = CreateAlarm(baseEvent, alarmDef.Item1);
                    // The definition's EventIds map trigger event ids to server ids and are
                    // activated after the alarm is stored.
                    this.ProcessAlarm(alarm, alarmDef.Item1.EventIds, baseEvent);
                }
                else
                {
                    // A non-triggering match closes open alarms for this source. A source id that
                    // is not a Guid, for example an ObjectIdString-only source, is skipped.
                    Guid sourceGuid;
                    if (Guid.TryParse(sourceIdString, out sourceGuid))
                    {
                        _server.GetAlarmDbManager().AutoCloseAlarm(sourceGuid, alarmDef.Item1.Id, openingMsgId);
                    }
                }
            }
        }

        private void ProcessAlarm(Alarm alarm, Hashtable triggerEvents, BaseEvent baseEvent)
        {
            Diagnostics.PerformanceCounters.AlarmsPerSec.Increment();

            BaseItem baseItem = null;

            // For access control events the alarm is checked against the door item. An access
            // point maps to its door ancestor, and a door unit is used as is.
            AccessControlEvent acsEvent = baseEvent as AccessControlEvent;
            if(acsEvent != null)
            {
                AccessControlSystem acs = AccessControlManager.Instance.GetAccessControlSystem(acsEvent.AccessControlSystemId);
                if(acs != null)
                {
                    AccessControlUnit unit = acs.GetAccessControlSystemManager().GetAccessControlElement(acsEvent.AccessControlEventSourceId) as AccessControlUnit;
     
                    if (DoorHelper.IsAccessPointUnit(unit))
                    {
                        unit = DoorHelper.GetDoorAncestorUnit(unit);
                        baseItem = ItemStatus.getInstance().Item(unit.Id);
                    }
                    else if (DoorHelper.IsDoorUnit(unit))
                    {
                        baseItem = ItemStatus.getInstance().Item(unit.Id);
                    }
                }
            }

            // Non-access-control alarms, and access control units that are neither door nor access
            // point, use the alarm source item.
            if(baseItem == null)
            {
                baseItem = ItemStatus.getInstance().Item(alarm.EventHeader.Source.FQID.ObjectId.ToString());
            }

            // An alarm whose source item is unknown is dropped: it is not stored, no trigger
            // events run and plug-ins are not notified.
            if (baseItem == null)
            {
                Log.Debug(nameof(RuleEngine), string.Format(CultureInfo.InvariantCulture, "Unknown source item: '{0}'", alarm.EventHeader.Source.FQID.ObjectId));
                return;
            }

            // If the source item is not disable alarm item...
            if (!baseItem.HasDisableAlarmItem(alarm.EventHeader.Message))
            {
                // Send alarm database manager
                _server.getsqlManager().StoreAlarm(alarm, baseEvent);

                // Perform trigger events
                if (triggerEvents != null)
                {
                    // Each entry maps a trigger event id string (key) to a server id string
                    // (value).
                    foreach (DictionaryEntry entry in triggerEvents)
                    {
                        string triggerEventIdString = entry.Key as string;
                        string triggerServerIdString = entry.Value as string;

                        Guid triggerEventId, triggerServerId;
                        // Both values must parse as non-empty Guids. For example, a key of
                        // Guid.Empty or a value that is not a Guid is logged and skipped, and the
                        // other entries still run.
                        if (Guid.TryParse(triggerEventIdString, out triggerEventId) && ! Guid.Empty.Equals(triggerEventId)
                            && Guid.TryParse(triggerServerIdString, out triggerServerId) && ! Guid.Empty.Equals(triggerServerId))
                        {
                            // Not awaited, so each activation runs on its own task with its own
                            // retries.
                            PerformAlarmActionAsync(triggerEventId, triggerServerId, alarm.EventHeader.Source.FQID.ObjectId);
                        }
                        else
                        {
                            Log.Debug(nameof(RuleEngine), string.Format(CultureInfo.InvariantCulture, "Invalid trigger event configuration. Trigger event id = {0}, Trigger event server id = {1}", triggerEventIdString, triggerServerIdString));
                        }
                    }
                }

                // Do plugin for external delivery and handling
                AlarmNotificationAsync(alarm, baseEvent);
            }
        }

        private void UpdateSourceFromNameIfRequired(EventHeader eventHeader)
        {
            // Resolution applies only to events that name their source but have no FQID. It is
            // also skipped after Close, when the resolver is null.
            if (_hostResolver == null || eventHeader == null || eventHeader.Source == null || eventHeader.Source.Name == null || eventHeader.Source.FQID != null)
            {
                //Not applicable
                return;
            }

            try
            {
                // A found host replaces both the source name and the FQID. When no host is found,
                // the header is left unchanged.
                Item hostItem = _hostResolver.GetHostItem(eventHeader.Source.Name);
                if (hostItem != null)
                {
                    eventHeader.Source.Name = hostItem.Name;
                    eventHeader.Source.FQID = hostItem.FQID;
                }
            }
            catch (Exception e)
            {
                // Failures are only logged at debug level. The event then still lacks an FQID and
                // fails the caller's validation.
                Log.Debug(this, string.Format(CultureInfo.InvariantCulture, "Failed looking up item based on name '{0}'. Exception: {1}", eventHeader.Source.Name, e.Message));
            }
        }

        /// <summary>
        /// Cached analytics item configurations. Stays null until first read.
        /// </summary>
        private List<Item> _items = null;
        private List<Item> AnalyticsItems
        {
            get
            {
                // Loads without a refresh on first access. Later reloads happen only through the
                // forced refresh in ProcessEvents.
                if (_items == null)
                {
                    LoadAnalyticsEvents(false);
                }
                return _items;
            }
        }

        private void LoadAnalyticsEvents(bool forceRefresh)
        {
            if (forceRefresh)
            {
                // A forced refresh reloads the configuration for the analytics kind before the
                // items are read again.
                Configuration.Instance.RefreshConfiguration(AnalyticsKind);
            }

            // Replaces the whole cached list on each load.
            _items = Configuration.Instance.GetItemConfigurations(AnalyticsPluginId, null, AnalyticsKind);
        }
    }
}

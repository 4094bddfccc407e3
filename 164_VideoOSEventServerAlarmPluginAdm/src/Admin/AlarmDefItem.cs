/*
 * Wraps an alarm definition as a platform Item so the admin tree can show and edit it. The
 * constructor copies scalar settings at once. Item lists are loaded lazily: each list getter first
 * runs a single locked deep load that resolves the definition's FQIDs into configuration items and
 * repairs malformed action XML. Every property setter stores the value in its field and also
 * writes a string form into the Properties dictionary, so the two stay in step. ToAlarmDefinition
 * turns the item's current state back into a definition by reducing each item list to its FQIDs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using System.Xml;
using VideoOS.EventServer.AlarmPlugin.Admin.Util;
using VideoOS.EventServer.AlarmPlugin.Shared.Resources.Strings;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// Class for AlarmDefItem
    /// </summary>
    public class AlarmDefItem : Item
    {
        /// <summary>
        /// Source definition for lazy loading. It stays null for items made with the parameterless
        /// constructor, and then deep loading never runs.
        /// </summary>
        private AlarmDefinition _alarmDefinition;
        /// <summary>
        /// Guards the deep load so that concurrent first reads of list properties resolve the
        /// definition's FQIDs only once.
        /// </summary>
        private object _updateLock = new object();
        /// <summary>
        /// Set only after UpdateFromAlarmDefinitionDeep returns. If the load throws, the flag stays
        /// false and the next getter call retries.
        /// </summary>
        private bool _deepUpdateCompleted;
        private bool _enabled;
        private string _description;
        private string _eventType;
        private Guid _priority;
        private Guid _category;
        private string _owner;
        private EnableRule _enableRule;
        private bool _autoClose;
        private bool _assignableToAdmins;
        private bool _requireReasonOnClose;
        private bool _requireCommentOnClose;
        private TimeSpan _managementTimeoutTime;
        private int _mapType;

        /// <summary>
        /// The list fields start empty, so an item built without a definition returns empty lists
        /// rather than null until a setter replaces them.
        /// </summary>
        private List<Item> _sources = new List<Item>();
        private List<Item> _relatedCameras = new List<Item>();
        /// <summary>
        /// Null means no time profile. The setter then writes an empty string to Properties, and
        /// ToAlarmDefinition writes Guid.Empty.
        /// </summary>
        private Item _timeProfile;
        private List<Item> _enablingEvents = new List<Item>();
        private List<Item> _disablingEvents = new List<Item>();
        private List<Item> _triggerEvents = new List<Item>();
        private List<Item> _managementTimeoutEvents = new List<Item>();
        private List<AlarmAction> _alarmActions = new List<AlarmAction>();

        /// <summary>
        /// Constructor
        /// </summary>
        public AlarmDefItem()
        {
            // Always marked as having children, whichever constructor is used.
            HasChildren = HasChildren.Yes;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="alarmDefinition">The AlarmDefinition</param>
        public AlarmDefItem(AlarmDefinition alarmDefinition)
         : base(new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, alarmDefinition.Id, FolderType.No, AlarmPluginDefinition.AlarmDefKind), alarmDefinition.Name)
        {
            // The definition must be stored before the shallow copy, and alarmDefinition must not
            // be null because the base call reads its Id and Name. The item's FQID is built from
            // the current server, an empty parent, the definition Id as object id and the alarm
            // definition kind.
            _alarmDefinition = alarmDefinition;
            UpdateFromAlarmDefinitionShallow();
            HasChildren = HasChildren.Yes;
        }

        /// <summary>
        /// Ensure that all properties of the corresponding AlarmDefinition are updated from the server
        /// </summary>
        public void Refresh()
        {
            // If this call performs the first deep load, the lists were just resolved from the
            // definition and there is nothing to refresh. Otherwise each list is re-resolved from
            // its current FQIDs, which replaces stale or unknown items. AlarmActions are not
            // re-read here.
            if (EnsureDeepUpdate())
            {
                return;
            }
            Sources = LookupItems(GetFQIDs(Sources));
            RelatedCameras = LookupItems(GetFQIDs(RelatedCameras));
            // Passes Guid.Empty when no profile is set, so the lookup runs with an empty id.
            TimeProfile = LookupTimeprofile(TimeProfile == null ? Guid.Empty : TimeProfile.FQID.ObjectId);
            EnablingEvents = LookupItems(GetFQIDs(EnablingEvents));
            DisablingEvents = LookupItems(GetFQIDs(DisablingEvents));
            TriggerEvents = LookupItems(GetFQIDs(TriggerEvents));
            ManagementTimeoutEvents = LookupItems(GetFQIDs(ManagementTimeoutEvents));
        }

        /// <summary>
        /// Gets a flag identifying the AlarmDefItem as enabled or not
        /// </summary>
        public override bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Every scalar setter follows this pattern: the field gets the typed value and
                // Properties gets value.ToString(). Bools become "True"/"False", Guids use the
                // default hyphenated form, and a TimeSpan of five minutes becomes "00:05:00".
                Properties["Enabled"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set description
        /// </summary>
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Properties["Description"] = value;
            }
        }

        /// <summary>
        /// Get or Set eventtype
        /// </summary>
        public string EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                Properties["EventType"] = value;
            }
        }

        /// <summary>
        /// Get or Set priority
        /// </summary>
        public Guid Priority
        {
            get { return _priority; }
            set
            {
                _priority = value;
                Properties["Priority"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set category
        /// </summary>
        public Guid Category
        {
            get { return _category; }
            set
            {
                _category = value;
                Properties["Category"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set owner
        /// </summary>
        public string Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                Properties["Owner"] = value;
            }
        }

        /// <summary>
        /// Get or Set enablerule
        /// </summary>
        public EnableRule EnableRule
        {
            get { return _enableRule; }
            set
            {
                _enableRule = value;
                Properties["EnableRule"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set autoclose
        /// </summary>
        public bool AutoClose
        {
            get { return _autoClose; }
            set
            {
                _autoClose = value;
                Properties["AutoClose"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set AssignableToAdmins
        /// </summary>
        public bool AssignableToAdmins
        {
            get { return _assignableToAdmins; }
            set
            {
                _assignableToAdmins = value;
                Properties["AssignableToAdmins"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set RequireReasonOnClose
        /// </summary>
        public bool RequireReasonOnClose
        {
            get { return _requireReasonOnClose; }
            set
            {
                _requireReasonOnClose = value;
                Properties["RequireReasonOnClose"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set RequireCommentOnClose
        /// </summary>
        public bool RequireCommentOnClose
        {
            get { return _requireCommentOnClose; }
            set
            {
                _requireCommentOnClose = value;
                Properties["RequireCommentOnClose"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set ManagementTimeoutTime
        /// </summary>
        public TimeSpan ManagementTimeoutTime
        {
            get { return _managementTimeoutTime; }
            set
            {
                _managementTimeoutTime = value;
                Properties["ManagementTimeoutTime"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set MapType
        /// </summary>
        public int MapType
        {
            get { return _mapType; }
            set
            {
                _mapType = value;
                Properties["MapType"] = value.ToString();
            }
        }

        /// <summary>
        /// Get or Set Sources
        /// </summary>
        public List<Item> Sources
        {
            get
            {
                // Reading any list property, or TimeProfile, triggers the one-time deep load
                // first. So the first read can be slow, because it queries configuration for every
                // referenced FQID.
                EnsureDeepUpdate();
                return _sources;
            }
            set
            {
                _sources = value;
                // Properties holds these items as an FQIDList XML string built by
                // SerializeItemFQIDs, not as item names.
                Properties["Sources"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set RelatedCameras
        /// </summary>
        public List<Item> RelatedCameras
        {
            get
            {
                EnsureDeepUpdate();
                return _relatedCameras;
            }
            set
            {
                _relatedCameras = value;
                Properties["RelatedCameras"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set TimeProfile
        /// </summary>
        public Item TimeProfile
        {
            get
            {
                EnsureDeepUpdate();
                return _timeProfile;
            }
            set
            {
                _timeProfile = value;
                // Stores a single FQID XML node, not wrapped in an FQIDList like the list
                // properties.
                Properties["TimeProfile"] = value == null ? "" : value.FQID.ToXmlNode().OuterXml;
            }
        }

        /// <summary>
        /// Get or Set EnablingEvents
        /// </summary>
        public List<Item> EnablingEvents
        {
            get
            {
                EnsureDeepUpdate();
                return _enablingEvents;
            }
            set
            {
                _enablingEvents = value;
                Properties["EnablingEvents"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set DisablingEvents
        /// </summary>
        public List<Item> DisablingEvents
        {
            get
            {
                EnsureDeepUpdate();
                return _disablingEvents;
            }
            set
            {
                _disablingEvents = value;
                Properties["DisablingEvents"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set TriggerEvents
        /// </summary>
        public List<Item> TriggerEvents
        {
            get
            {
                EnsureDeepUpdate();
                return _triggerEvents;
            }
            set
            {
                _triggerEvents = value;
                Properties["TriggerEvents"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set ManagementTimeoutEvents
        /// </summary>
        public List<Item> ManagementTimeoutEvents
        {
            get
            {
                EnsureDeepUpdate();
                return _managementTimeoutEvents;
            }
            set
            {
                _managementTimeoutEvents = value;
                Properties["ManagementTimeoutEvents"] = SerializeItemFQIDs(value);
            }
        }

        /// <summary>
        /// Get or Set AlarmActions
        /// </summary>
        public List<AlarmAction> AlarmActions
        {
            get
            {
                EnsureDeepUpdate();
                return _alarmActions;
            }
            set
            {
                _alarmActions = value;
                // Properties gets the actions as a sequence of AlarmAction XML elements from
                // SerializeAlarmAction. A null list here would throw in that serializer's loop.
                Properties["AlarmActions"] = SerializeAlarmAction(value);
            }
        }

        /// <summary>
        /// Convert back to an AlarmDefinition
        /// </summary>
        /// <returns>An AlarmDefinition</returns>
        public AlarmDefinition ToAlarmDefinition()
        {
            // The list getters below trigger the deep load if it has not happened yet, so a
            // definition converted before any list was read still carries the stored references.
            // Unknown placeholder items keep their original FQIDs, so unresolved references are
            // written back unchanged. AlarmActions are copied as the same objects, not cloned.
            return new AlarmDefinition
            {
                Id = FQID.ObjectId,
                Enabled = Enabled,
                Name = Name,
                Description = Description,
                EventType = EventType,
                Sources = GetFQIDs(Sources).ToArray(),
                RelatedCameras = GetFQIDs(RelatedCameras).ToArray(),
                Priority = Priority,
                Category = Category,
                Owner = Owner,
                EnableRule = EnableRule,
                TimeProfileId = (TimeProfile == null) ? Guid.Empty : TimeProfile.FQID.ObjectId,
                EnablingEvents = GetFQIDs(EnablingEvents).ToArray(),
                DisablingEvents = GetFQIDs(DisablingEvents).ToArray(),
                AutoClose = AutoClose,
                AssignableToAdmins = AssignableToAdmins,
                RequireReasonOnClose = RequireReasonOnClose,
                RequireCommentOnClose = RequireCommentOnClose,
                TriggerEvents = GetFQIDs(TriggerEvents).ToArray(),
                ManagementTimeoutEvents = GetFQIDs(ManagementTimeoutEvents).ToArray(),
                ManagementTimeoutTime = ManagementTimeoutTime,
                AlarmActions = AlarmActions.ToArray(),
                MapType = MapType
            };
        }

        /// <summary>
        /// Assigns through the property setters rather than the fields, so Properties is filled for
        /// every scalar value at construction. Name is set on the base Item.
        /// </summary>
        private void UpdateFromAlarmDefinitionShallow()
        {
            Enabled = _alarmDefinition.Enabled;
            Name = _alarmDefinition.Name;
            Description = _alarmDefinition.Description;
            EventType = _alarmDefinition.EventType;
            Priority = _alarmDefinition.Priority;
            Category = _alarmDefinition.Category;
            Owner = _alarmDefinition.Owner;
            EnableRule = _alarmDefinition.EnableRule;
            AutoClose = _alarmDefinition.AutoClose;
            AssignableToAdmins = _alarmDefinition.AssignableToAdmins;
            RequireReasonOnClose = _alarmDefinition.RequireReasonOnClose;
            RequireCommentOnClose = _alarmDefinition.RequireCommentOnClose;
            ManagementTimeoutTime = _alarmDefinition.ManagementTimeoutTime;
            MapType = _alarmDefinition.MapType;
        }

        /// <summary>
        /// Resolves every reference list in the definition into Items and assigns them through the
        /// setters, so Properties is updated too. The time profile is looked up by id and not by
        /// FQID. The guard keeps items without a definition unchanged.
        /// </summary>
        private void UpdateFromAlarmDefinitionDeep()
        {
            if (_alarmDefinition == null)
            {
                return;
            }
            Sources = LookupItems(_alarmDefinition.Sources);
            RelatedCameras = LookupItems(_alarmDefinition.RelatedCameras);
            
            TimeProfile = LookupTimeprofile(_alarmDefinition.TimeProfileId);
            EnablingEvents = LookupItems(_alarmDefinition.EnablingEvents);
            DisablingEvents = LookupItems(_alarmDefinition.DisablingEvents);
            TriggerEvents = LookupItems(_alarmDefinition.TriggerEvents);
            ManagementTimeoutEvents = LookupItems(_alarmDefinition.ManagementTimeoutEvents);
            var alarmActions = new List<AlarmAction>();
            // Each action's Data is test-parsed as XML. Actions that parse are kept unchanged, and
            // actions that fail are repaired in place before being added.
            foreach (var alarmAction in _alarmDefinition.AlarmActions)
            {
                try
                {
                    // The loaded document is thrown away. Only the success or failure of the parse
                    // matters.
                    new XmlDocument().LoadXml(alarmAction.Data);
                }
                catch (XmlException)
                {
                    // Repair assumes the failure comes from unescaped text inside a mapName
                    // element. For example, Data "<mapName>A & B</mapName>" fails to parse, the
                    // content "A & B" is found between the tags, and it becomes "A &amp; B".
                    var start = alarmAction.Data.IndexOf("<mapName>");
                    var end = alarmAction.Data.IndexOf("</mapName>");
                    if (end > 0 && end > start)
                    {
                        // The offset of 9 is the length of the opening tag "<mapName>". Replace
                        // substitutes every occurrence of the extracted text anywhere in Data, and
                        // the AlarmAction object from the definition is changed in place.
                        var content = alarmAction.Data.Substring(start + 9, end - (start + 9));
                        alarmAction.Data = alarmAction.Data.Replace(content, SecurityElement.Escape(content));
                    }
                }
                alarmActions.Add(alarmAction);
            }
            AlarmActions = alarmActions;
        }


        /// <summary>
        /// Returns true only on the single call that actually performed the deep load. Refresh uses
        /// this to tell a fresh load from an already-populated item. It uses double-checked
        /// locking: the unlocked test skips the lock on later calls, and the second test inside the
        /// lock stops a thread that waited from loading again.
        /// </summary>
        private bool EnsureDeepUpdate()
        {
            if (_alarmDefinition == null)
            {
                return false;
            }
            if (!_deepUpdateCompleted)
            {
                lock (_updateLock)
                {
                    if (!_deepUpdateCompleted)
                    {
                        UpdateFromAlarmDefinitionDeep();
                        _deepUpdateCompleted = true;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Looks the id up only among items of the time profile kind.
        /// </summary>
        private static Item LookupTimeprofile(Guid timeprofileId)
        {
            return Configuration.Instance.GetItem(timeprofileId, Kind.TimeProfile);
        }

        /// <summary>
        /// Resolves each FQID to one Item in input order, and always adds exactly one Item per
        /// FQID, so the output count equals the input count. A null sequence gives an empty list.
        /// </summary>
        private static List<Item> LookupItems(IEnumerable<FQID> fqids)
        {
            var items = new List<Item>();
            if (fqids != null)
            {
                foreach (var fqid in fqids)
                {
                    Item item = null;
                    // Door FQIDs cannot be found under their door category kind. They are
                    // re-addressed with the access control unit kind for the lookup, and the
                    // result is rebuilt with the door kind so the stored FQID still round-trips as
                    // a door.
                    if (fqid.ObjectId != Guid.Empty && fqid.Kind == ((VideoOS.Platform.AccessControl.Internal.Category)CategoryHandler.CategoryUnitTypeDoor).Id)
                    {
                        var doorFqid = new FQID(fqid.ServerId, fqid.ParentId, fqid.ObjectId, fqid.FolderType, AccessControlKind.AccessControlUnitKind);
                        var doorRefItem = Configuration.Instance.GetItem(doorFqid);
                        if (doorRefItem != null)
                        {
                            item = new Item(doorRefItem.FQID.ServerId, doorRefItem.FQID.ParentId, doorRefItem.FQID.ObjectId, doorRefItem.Name, doorRefItem.FQID.FolderType, ((VideoOS.Platform.AccessControl.Internal.Category)CategoryHandler.CategoryUnitTypeDoor).Id);
                        }
                    }
                    else
                    {
                        // Plain FQIDs are looked up directly. System-defined folders are looked up
                        // directly when a server id is present. When the server id is empty, the
                        // "all items" entry for that kind is used. Any other folder type leaves
                        // item null and falls through to the fallbacks below.
                        if (fqid.FolderType == FolderType.No)
                        {
                            item = Configuration.Instance.GetItem(fqid);
                        }
                        else if (fqid.FolderType == FolderType.SystemDefined && fqid.Kind != Guid.Empty && fqid.ServerId != null && fqid.ServerId.Id != Guid.Empty)
                        {
                            item = Configuration.Instance.GetItem(fqid);
                        }
                        else if (fqid.FolderType == FolderType.SystemDefined && fqid.Kind != Guid.Empty && fqid.ServerId != null && fqid.ServerId.Id == Guid.Empty)
                        {
                            item = ConfigurationManager.GetAllItem(fqid.Kind);
                        }
                    }
                    // Server-kind references that configuration does not return are matched
                    // against the registered services of the current site.
                    if (item == null && fqid.Kind == Kind.Server)
                    {
                        item = GetServerItem(fqid);
                    }
                    if (item == null)
                    {
                        // Anything still unresolved becomes a placeholder named as an unknown
                        // item. It keeps the original FQID, so saving does not drop the reference.
                        item = new Item(fqid, StringResources.UnknownItem);
                    }
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Finds the registered service whose instance id equals the FQID's object id and names the
        /// item after it. A null service list or a blank name returns null, so LookupItems falls
        /// back to the unknown placeholder.
        /// </summary>
        private static Item GetServerItem(FQID fqid)
        {
            var peersInfo = Configuration.Instance.GetRegisteredServiceUriInfo(EnvironmentManager.Instance.CurrentSite.ServerId);
            if (peersInfo == null)
            {
                return null;
            }
            var itemInfo = peersInfo.Find(info => info.Instance == fqid.ObjectId);
            if (string.IsNullOrWhiteSpace(itemInfo.Name))
            {
                return null;
            }
            return new Item(fqid, itemInfo.Name);
        }

        /// <summary>
        /// Keeps item order and ignores everything but the FQID. A null sequence gives an empty
        /// list, so ToAlarmDefinition writes empty arrays rather than null.
        /// </summary>
        private static List<FQID> GetFQIDs(IEnumerable<Item> items)
        {
            var fqids = new List<FQID>();
            if (items != null)
            {
                foreach (var item in items)
                {
                    fqids.Add(item.FQID);
                }
            }
            return fqids;
        }

        /// <summary>
        /// Compares object id, parent id, kind and server id only. Two FQIDs that differ just in
        /// folder type count as equal.
        /// </summary>
        private static bool AreEqual(FQID first, FQID second)
        {
            return (first.ObjectId == second.ObjectId &&
                    first.ParentId == second.ParentId &&
                    first.Kind == second.Kind &&
                    first.ServerId.Id == second.ServerId.Id);
        }

        /// <summary>
        /// A null list yields an empty string with no wrapper, while an empty list yields
        /// "&lt;FQIDList&gt;&lt;/FQIDList&gt;". Readers of Properties can therefore tell the two
        /// apart.
        /// </summary>
        private static string SerializeItemFQIDs(List<Item> items)
        {
            var result = new StringBuilder();
            if (items != null)
            {
                result.Append("<FQIDList>");
                foreach (var item in items)
                {
                    result.Append(item.FQID.ToXmlNode().OuterXml);
                }
                result.Append("</FQIDList>");
            }
            return result.ToString();
        }

        /// <summary>
        /// Writes one AlarmAction element per action with Id, ActionType and Data children. There
        /// is no single root element, which the Fragment conformance level allows. Data goes
        /// through WriteElementString, so characters such as &amp; and &lt; are escaped in the
        /// output.
        /// </summary>
        private static string SerializeAlarmAction(List<AlarmAction> alarmActions)
        {
            using (var ms = new MemoryStream())
            {
                var settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                settings.CloseOutput = false;  // Opposite of what you think, we want to keep the memory stream open.
                using (var writer = XmlWriter.Create(ms, settings))
                {
                    foreach (var alarmAction in alarmActions)
                    {
                        writer.WriteStartElement("AlarmAction");
                        writer.WriteElementString("Id", alarmAction.Id.ToString());
                        writer.WriteElementString("ActionType", alarmAction.ActionType.ToString());
                        writer.WriteElementString("Data", alarmAction.Data);
                        writer.WriteEndElement();
                    }
                    // Flush must come before the seek, or buffered output would be missing from
                    // the text read back. The text is read while the writer is still open.
                    writer.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    // Decodes the whole stream as UTF-8. An empty action list yields an empty
                    // string.
                    return new StreamReader(ms, Encoding.UTF8).ReadToEnd();
                }
            }
        }
    }
}

/*
 * Wraps an alarm definition as a platform Item for the admin tree. Each property setter stores its
 * typed field and also writes a string copy into Properties: list references as an FQIDList of
 * FQID XML nodes, the time profile as one FQID node, alarm actions as AlarmAction XML fragments,
 * and other values through ToString. UpdateFromAlarmDefinition, called by the definition
 * constructor, turns the definition's FQIDs into Items through the lookup helpers.
 * ToAlarmDefinition turns the Items back into FQIDs, and Refresh repeats the lookups on the Items
 * already held. Writing a field directly instead of through its setter leaves Properties out of
 * step with the field.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Xml.Schema;
using VideoOS.Platform;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Event.PlatformPlugin.Shared;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class AlarmDefItem : Item
    {
        private bool 						_enabled;
        private string 						_description;
        private string 						_eventType;
        /// <summary>
        /// Reference lists hold Items, not FQIDs; LookupItems puts a placeholder Item in place of
        /// any reference it cannot resolve, so each list keeps one entry per FQID, in order.
        /// </summary>
        private List<Item> 					_sources;
        private List<Item> 					_relatedCameras;
        private Guid 						_priority;
        private Guid 						_category;
        private string 						_owner;
        private EnableRule 					_enableRule;
        private Item 						_timeProfile;
        private List<Item> 					_enablingEvents;
        private List<Item> 					_disablingEvents;
        private bool 						_autoClose;
        private List<Item>					_triggerEvents;
        private List<Item>					_managementTimeoutEvents;
        private TimeSpan 					_managementTimeoutTime;
        private List<AlarmAction>			_alarmActions;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                Properties["Enabled"] = value.ToString();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                Properties["Description"] = value;
            }
        }

        public string EventType
        {
            get { return _eventType; }
            set
            {
                _eventType = value;
                Properties["EventType"] = value;
            }
        }

        public List<Item> Sources
        {
            get { return _sources; }
            set
            {
                _sources = value;
                // A null list is stored as an empty string, while an empty list is stored as
                // "<FQIDList></FQIDList>", so the two can be told apart in Properties.
                Properties["Sources"] = SerializeItemFQIDs(value);
            }
        }

        public List<Item> RelatedCameras
        {
            get { return _relatedCameras; }
            set
            {
                _relatedCameras = value;
                Properties["RelatedCameras"] = SerializeItemFQIDs(value);
            }
        }

        public Guid Priority
        {
            get { return _priority; }
            set
            {
                _priority = value;
                Properties["Priority"] = value.ToString();
            }
        }

        public Guid Category
        {
            get { return _category; }
            set
            {
                _category = value;
                Properties["Category"] = value.ToString();
            }
        }

        public string Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                Properties["Owner"] = value;
            }
        }

        public EnableRule EnableRule
        {
            get { return _enableRule; }
            set
            {
                _enableRule = value;
                Properties["EnableRule"] = value.ToString();
            }
        }

        public Item TimeProfile
        {
            get { return _timeProfile; }
            set
            {
                _timeProfile = value;
                // Unlike the list properties, the single FQID node is stored without an FQIDList
                // wrapper; no time profile is stored as an empty string.
                Properties["TimeProfile"] = (value != null) ? value.FQID.ToXmlNode().OuterXml : "";
            }
        }

        public List<Item> EnablingEvents
        {
            get { return _enablingEvents; }
            set
            {
                _enablingEvents = value;
                Properties["EnablingEvents"] = SerializeItemFQIDs(value);
            }
        }

        public List<Item> DisablingEvents
        {
            get { return _disablingEvents; }
            set
            {
                _disablingEvents = value;
                Properties["DisablingEvents"] = SerializeItemFQIDs(value);
            }
        }

        public bool AutoClose
        {
            get { return _autoClose; }
            set
            {
                _autoClose = value;
                Properties["AutoClose"] = value.ToString();
            }
        }

        public List<Item> TriggerEvents
        {
            get { return _triggerEvents; }
            set
            {
                _triggerEvents = value;
                Properties["TriggerEvents"] = SerializeItemFQIDs(value);
            }
        }

        public List<Item> ManagementTimeoutEvents
        {
            get { return _managementTimeoutEvents; }
            set
            {
                _managementTimeoutEvents = value;
                Properties["ManagementTimeoutEvents"] = SerializeItemFQIDs(value);
            }
        }

        public TimeSpan ManagementTimeoutTime
        {
            get { return _managementTimeoutTime; }
            set
            {
                _managementTimeoutTime = value;
                // TimeSpan.ToString uses the constant format, so 90 seconds is stored as
                // "00:01:30".
                Properties["ManagementTimeoutTime"] = value.ToString();
            }
        }

        public List<AlarmAction> AlarmActions
        {
            get { return _alarmActions; }
            set
            {
                _alarmActions = value;
                // The value is serialized on every set and must not be null, since
                // SerializeAlarmAction enumerates it.
                Properties["AlarmActions"] = SerializeAlarmAction(value);
            }
        }

        public AlarmDefItem()
            : base()
        {
            // Marks the item as expandable in the tree, as the definition constructor also does.
            HasChildren = HasChildren.Yes;
        }

        /// <summary>
        /// The FQID places the item on the configured server with an empty parent id, uses the
        /// definition's Id as object id and AlarmDefKind as kind, so ToAlarmDefinition can recover
        /// the Id from FQID.ObjectId.
        /// </summary>
        public AlarmDefItem(AlarmDefinition alarmDefinition)
            : base(new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, alarmDefinition.Id, FolderType.No, AlarmPluginDefinition.AlarmDefKind), alarmDefinition.Name)
        {
            this.UpdateFromAlarmDefinition(alarmDefinition);
            this.HasChildren = HasChildren.Yes;
        }

        /// <summary>
        /// Copies each field of the definition through the setters, so Properties is rewritten too.
        /// Name is set again here so that an update on an existing item renames it. FQID arrays
        /// pass through LookupItems, so a null array gives an empty list. The item's FQID is not
        /// changed.
        /// </summary>
        public void UpdateFromAlarmDefinition(AlarmDefinition alarmDefinition)
        {
            this.Enabled = alarmDefinition.Enabled;
            this.Name = alarmDefinition.Name;
            this.Description = alarmDefinition.Description;
            this.EventType = alarmDefinition.EventType;
            this.Sources = LookupItems(alarmDefinition.Sources);
            this.RelatedCameras = LookupItems(alarmDefinition.RelatedCameras);
            this.Priority = alarmDefinition.Priority;
            this.Category = alarmDefinition.Category;
            this.Owner = alarmDefinition.Owner;
            this.EnableRule = alarmDefinition.EnableRule;
            this.TimeProfile = LookupTimeprofile(alarmDefinition.TimeProfileId);
            this.EnablingEvents = LookupItems(alarmDefinition.EnablingEvents);
            this.DisablingEvents = LookupItems(alarmDefinition.DisablingEvents);
            this.AutoClose = alarmDefinition.AutoClose;
            this.TriggerEvents = LookupItems(alarmDefinition.TriggerEvents);
            this.ManagementTimeoutEvents = LookupItems(alarmDefinition.ManagementTimeoutEvents);
            this.ManagementTimeoutTime = alarmDefinition.ManagementTimeoutTime;
            // The definition's AlarmActions must be non-null here; the actions are copied into a
            // new list that the item owns.
            this.AlarmActions = new List<ConfigurationClient.AlarmAction>(alarmDefinition.AlarmActions);
        }

        /// <summary>
        /// Builds a new definition from the item. Each Item list is reduced to its FQIDs, with a
        /// null list giving an empty array, and a missing time profile becomes Guid.Empty.
        /// Placeholder Items from failed lookups keep their FQIDs, so unresolved references survive
        /// a load and save round trip.
        /// </summary>
        public AlarmDefinition ToAlarmDefinition()
        {
            return new AlarmDefinition()
            {
                Id = this.FQID.ObjectId,    
                Enabled = this.Enabled,
                Name = this.Name,
                Description = this.Description,
                EventType = this.EventType,
                Sources = GetFQIDs(this.Sources).ToArray(),
                RelatedCameras = GetFQIDs(this.RelatedCameras).ToArray(),
                Priority = this.Priority,
                Category = this.Category,
                Owner = this.Owner,
                EnableRule = this.EnableRule,
                TimeProfileId = (this.TimeProfile != null) ? this.TimeProfile.FQID.ObjectId : Guid.Empty,
                EnablingEvents = GetFQIDs(this.EnablingEvents).ToArray(),
                DisablingEvents = GetFQIDs(this.DisablingEvents).ToArray(),
                AutoClose = this.AutoClose,
                TriggerEvents = GetFQIDs(this.TriggerEvents).ToArray(),
                ManagementTimeoutEvents = GetFQIDs(this.ManagementTimeoutEvents).ToArray(),
                ManagementTimeoutTime = this.ManagementTimeoutTime,
                AlarmActions = this.AlarmActions.ToArray()
            };
        }

        /// <summary>
        /// Re-resolves the references from the FQIDs already held, so placeholders become real
        /// Items once their targets can be found, and renamed targets show their current names.
        /// Scalar fields, Name and AlarmActions are left as they are. Going through the setters
        /// also rewrites the Properties strings.
        /// </summary>
        public void Refresh()
        {
            this.Sources = 				LookupItems(GetFQIDs(this.Sources));
            this.RelatedCameras = 		LookupItems(GetFQIDs(this.RelatedCameras));
            this.TimeProfile = LookupTimeprofile((this.TimeProfile != null) ? this.TimeProfile.FQID.ObjectId : Guid.Empty);
            this.EnablingEvents = 		LookupItems(GetFQIDs(this.EnablingEvents));
            this.DisablingEvents = 		LookupItems(GetFQIDs(this.DisablingEvents));
            this.TriggerEvents = 		LookupItems(GetFQIDs(this.TriggerEvents));
            this.ManagementTimeoutEvents = LookupItems(GetFQIDs(this.ManagementTimeoutEvents));
        }

        private Item LookupTimeprofile(Guid timeprofileId)
        {
            // When the current site's server type string is "XPE", the time profile is looked up
            // through TimeProfileItemManager by object id alone, giving null when that manager has
            // no instance. Any other server type uses Configuration with Kind.TimeProfile. Unlike
            // LookupItems, no placeholder is made, so TimeProfile may end up null.
            if (EnvironmentManager.Instance.CurrentSite.ServerId.ServerType.Equals("XPE"))
            {
                FQID fqid = new FQID(null)
                {
                    ObjectId = timeprofileId,
                };
                if (TimeProfileItemManager.Instance != null)
                {
                    return TimeProfileItemManager.Instance.GetItem(fqid);
                }
                else
                {
                    return null;
                }

            }
            else
            {
                return Configuration.Instance.GetItem(timeprofileId, Kind.TimeProfile);
            }
        }

        /// <summary>
        /// Resolves FQIDs in order. A FolderType.No FQID, or a UserDefined one with a non-empty
        /// kind and a non-empty server Guid, goes to Configuration.GetItem. A UserDefined one with
        /// a non-empty kind and an empty server Guid goes to ConfigurationManager.GetAllItem for
        /// that kind. Any other FQID is not looked up. Example: a configured camera FQID with
        /// FolderType.No, followed by a UserDefined FQID whose kind is Guid.Empty, gives the camera
        /// Item followed by a placeholder.
        /// </summary>
        private static List<Item> LookupItems(IEnumerable<FQID> fqids)
        {
            List<Item> lookedUpItems = new List<Item>();
            if (fqids != null)
            {
                foreach (FQID fqid in fqids)
                {
                    Item item = null;
                    if (fqid.FolderType == FolderType.No ||
                        (fqid.FolderType == FolderType.UserDefined && (fqid.Kind != Guid.Empty) && fqid.ServerId != null && fqid.ServerId.Id != Guid.Empty))
                    {
                        item = Configuration.Instance.GetItem(fqid);
                    }
                    else if (fqid.FolderType == FolderType.UserDefined && fqid.Kind != Guid.Empty && fqid.ServerId != null && fqid.ServerId.Id == Guid.Empty)
                    {
                        item = ConfigurationManager.Instance.GetAllItem(fqid.Kind);
                    }
                    // A reference that resolves to nothing becomes an Item with the same FQID and
                    // the unknown-item caption, so it still shows in the list and saves back
                    // unchanged.
                    if (item == null)
                        item = new Item(fqid, Resources.Strings.StringResources.UnknownItem);
                    lookedUpItems.Add(item);
                }
            }
            return lookedUpItems;
        }

        /// <summary>
        /// Keeps list order and returns an empty list for null input, so callers can call ToArray
        /// without checking.
        /// </summary>
        private List<FQID> GetFQIDs(IEnumerable<Item> items)
        {
            List<FQID> fqids = new List<FQID>();
            if (items != null)
            {
                foreach (Item item in items)
                {
                    fqids.Add(item.FQID);
                }
            }

            return fqids;
        }

        /// <summary>
        /// Two FQIDs match when object id, parent id, kind and server id Guid agree; FolderType and
        /// other server id members are not compared, and both server ids must be non-null.
        /// </summary>
        private static bool AreEqual(FQID first, FQID second)
        {
            return
                first.ObjectId == second.ObjectId &&
                first.ParentId == second.ParentId &&
                first.Kind == second.Kind &&
                first.ServerId.Id == second.ServerId.Id;
        }

        /// <summary>
        /// Builds "&lt;FQIDList&gt;", then each Item's FQID XML, then "&lt;/FQIDList&gt;". A null
        /// list gives an empty string, and no Item in a non-null list may be null.
        /// </summary>
        private string SerializeItemFQIDs(List<Item> items)
        {
            StringBuilder sb = new StringBuilder();
            if (items != null)
            {
                sb.Append("<FQIDList>");
                foreach (Item item in items)
                {
                    sb.Append(item.FQID.ToXmlNode().OuterXml);
                }
                sb.Append("</FQIDList>");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes each action as an AlarmAction element holding Id, ActionType and Data child
        /// elements. For example, one action gives
        /// "&lt;AlarmAction&gt;&lt;Id&gt;…&lt;/Id&gt;&lt;ActionType&gt;…&lt;/ActionType&gt;&lt;Data&gt;…&lt;/Data&gt;&lt;/AlarmAction&gt;".
        /// Fragment conformance allows several top-level elements with no root, and an empty list
        /// yields an empty string.
        /// </summary>
        private string SerializeAlarmAction(List<AlarmAction> alarmActions)
        {
            string xmlString;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;
                // Keeps the memory stream open when the writer is disposed; the outer using
                // disposes it.
                settings.CloseOutput = false;
                settings.ConformanceLevel = ConformanceLevel.Fragment;

                using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, settings))
                {
                    foreach (AlarmAction alarmAction in alarmActions)
                    {
                        xmlWriter.WriteStartElement("AlarmAction");
                        xmlWriter.WriteElementString("Id", alarmAction.Id.ToString());
                        xmlWriter.WriteElementString("ActionType", alarmAction.ActionType.ToString());
                        xmlWriter.WriteElementString("Data", alarmAction.Data);
                        xmlWriter.WriteEndElement();
                    }

                    // Flush pushes buffered output into the stream, and the rewind moves back to
                    // the stream's start. Without the rewind, ReadToEnd would begin at the end and
                    // return an empty string.
                    xmlWriter.Flush();
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    xmlString = new StreamReader(memoryStream, Encoding.UTF8).ReadToEnd();
                }
            }

            return xmlString;
        }
    }
}

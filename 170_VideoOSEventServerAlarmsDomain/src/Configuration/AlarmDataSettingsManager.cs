/*
 * Keeps the alarm priorities, states, categories, alarm list columns and reason codes in memory,
 * offers create, update, delete, lookup and paging over them, and turns them into and back from an
 * XML configuration fragment. Every mutator takes _writeLock and sets ShouldSave, which tells the
 * host to call SaveConfiguration; that call clears the flag and writes everything under a root
 * element that carries a Version element. LoadConfiguration parses into local collections and
 * swaps them in at the end, so the current data stays until parsing is done. When Version is
 * missing it first seeds the defaults and then asks for a save. Readers do not lock; they copy
 * whichever collection instance is current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using VideoOS.Central.Util;
using VideoOS.EventServer.Alarms.Domain.Repository;
using VideoOS.EventServer.Common.Domain.Config;
using VideoOS.EventServer.Common.Domain.Configuration;

namespace VideoOS.EventServer.Alarms.Domain.Configuration
{
    public class AlarmDataSettingsManager : IConfigurable, IAlarmSettingsRepository
    {
        #region private

        /// <summary>
        /// A C# lock can be taken again by the thread that already holds it, which is what lets
        /// Create and Delete methods call the private setters below, and LoadConfiguration call
        /// CreateDefaultValues, without deadlocking.
        /// </summary>
        private readonly object _writeLock = new object(); //Lock to be used anywhere in the class where an item from any of the internal collections is either modified, updated or deleted.

        /// <summary>
        /// Priorities, states and categories are keyed by their Id, so lookups by Guid are direct,
        /// while lookups by level scan the values.
        /// </summary>
        private Dictionary<Guid, AlarmPriority> _priorities = new Dictionary<Guid, AlarmPriority>();
        private Dictionary<Guid, AlarmState> _states = new Dictionary<Guid, AlarmState>();
        private Dictionary<Guid, AlarmCategory> _categories = new Dictionary<Guid, AlarmCategory>();
        private List<AlarmListColumn> _listColumns = new List<AlarmListColumn>();
        private List<AlarmReason> _reasons = new List<AlarmReason>();
        private bool _reasonCodeEnabled = false;
        /// <summary>
        /// Written as the Version element on every save; LoadConfiguration treats the element's
        /// absence as old or missing data.
        /// </summary>
        private readonly string _version = null;


        /// <summary>
        /// The getter copies the dictionary values into a new array without locking, in dictionary
        /// enumeration order rather than by Number. The private setter ignores null and rebuilds
        /// the dictionary from the array.
        /// </summary>
        public AlarmPriority[] Priorities
        {
            get { return _priorities.Values.ToArray(); }
            private set
            {
                if (value == null)
                    return;
                lock (_writeLock)
                {
                    // ToDictionary throws ArgumentException on a repeated Id before anything is
                    // assigned, so the old dictionary stays and ShouldSave is not set.
                    _priorities = value.ToDictionary(p => p.Id);
                    ShouldSave = true;
                }
            }
        }

        public AlarmState[] States
        {
            get { return _states.Values.ToArray(); }
            private set
            {
                if (value == null)
                    return;
                lock (_writeLock)
                {
                    _states = value.ToDictionary(p => p.Id);
                    ShouldSave = true;
                }
            }
        }

        public AlarmCategory[] Categories
        {
            get { return _categories.Values.ToArray(); }
            private set
            {
                if (value == null)
                    return;
                lock (_writeLock)
                {
                    _categories = value.ToDictionary(p => p.Id);
                    ShouldSave = true;
                }
            }
        }

        /// <summary>
        /// Pages are zero-based and sorted by Id, which gives a repeatable order between calls. For
        /// example, page 2 with size 10 skips 20 items and returns at most the next 10.
        /// </summary>
        public AlarmState[] GetStates(int page, int size)
        {
            return States.OrderBy(s => s.Id).Skip(page * size).Take(size).ToArray();
        }

        public AlarmCategory[] GetCategories(int page, int size)
        {
            return Categories.OrderBy(s => s.Id).Skip(page * size).Take(size).ToArray();
        }

        public AlarmPriority[] GetPriorities(int page, int size)
        {
            return Priorities.OrderBy(s => s.Id).Skip(page * size).Take(size).ToArray();
        }

        /// <summary>
        /// Returns false for an unknown id. Built-in states are recognised by Number, not by Id, so
        /// any state whose Number equals a built-in one is refused with InvalidOperationException.
        /// Otherwise the list is rebuilt and passed to the States setter, which re-keys the
        /// dictionary and sets ShouldSave.
        /// </summary>
        public bool DeleteState(Guid id)
        {
            lock (_writeLock)
            {
                var s = LookupState(id);
                if (s == null)
                    return false;
                if (_builtInStates.Contains(s.Number))
                    throw new InvalidOperationException("Built in levels cannot be removed.");
                var newList = States.ToList();
                newList.Remove(s);
                States = newList.ToArray();
            }
            return true;
        }

        /// <summary>
        /// Unlike DeleteState, no category is protected from removal; an unknown id gives false.
        /// </summary>
        public bool DeleteCategory(Guid id)
        {
            lock (_writeLock)
            {
                var s = LookupCategory(id);
                if (s == null)
                    return false;

                var newList = Categories.ToList();
                newList.Remove(s);
                Categories = newList.ToArray();
            }

            return true;
        }

        /// <summary>
        /// No priority is protected from removal; an unknown id gives false and changes nothing.
        /// </summary>
        public bool DeletePriority(Guid id)
        {
            lock (_writeLock)
            {
                AlarmPriority s = LookupPriority(id);
                if (s == null)
                    return false;

                var newList = Priorities.ToList();
                newList.Remove(s);
                Priorities = newList.ToArray();
            }

            return true;
        }

        /// <summary>
        /// Uniqueness applies to the pair of level and name. With "High" at level 1 present,
        /// creating "High" at 4 or "Urgent" at 1 succeeds, but "High" at 1 throws. The check and
        /// the insert run under the same lock, so two concurrent calls cannot both pass the check.
        /// </summary>
        public AlarmPriority CreatePriority(string name, int level, bool loopSoundNotification, bool showDesktopNotifications)
        {
            lock (_writeLock)
            {
                if (GetPriorities(Guid.Empty, level, name).Any())
                    throw new InvalidOperationException("Priority with the same level and name already exists.");

                var list = Priorities.ToList();
                var newP = new AlarmPriority
                {
                    AllowDesktopNotifications = showDesktopNotifications,
                    Id = Guid.NewGuid(),
                    IsRepeatedSound = loopSoundNotification,
                    Name = name,
                    Number = level
                };
                list.Add(newP);
                // The setter re-keys by Id and sets ShouldSave; the new random Id keeps this from
                // colliding.
                Priorities = list.ToArray();
                return newP;
            }
        }

        /// <summary>
        /// Uniqueness helpers: they match items with the same level and name, skipping the item
        /// whose Id is excludeId. String == compares ordinally, so "high" and "High" at the same
        /// level count as different.
        /// </summary>
        private IEnumerable<AlarmState> GetStates(Guid excludeId, int level, string name)
        {
            return States.Where(s => s.Number == level && s.Name == name && s.Id != excludeId);
        }
        private IEnumerable<AlarmCategory> GetCategories(Guid excludeId, int level, string name)
        {
            return Categories.Where(s => s.Number == level && s.Name == name && s.Id != excludeId);
        }
        private IEnumerable<AlarmPriority> GetPriorities(Guid excludeId, int level, string name)
        {
            return Priorities.Where(s => s.Number == level && s.Name == name && s.Id != excludeId);
        }

        /// <summary>
        /// A new state that reuses a built-in Number with another name is allowed here, but
        /// DeleteState will then refuse to remove it.
        /// </summary>
        public AlarmState CreateState(string name, int level)
        {
            lock (_writeLock)
            {
                if (GetStates(Guid.Empty, level, name).Any())
                    throw new InvalidOperationException("State with the same level and name already exists.");

                var list = States.ToList();
                AlarmState newS = new AlarmState(level, name, Guid.NewGuid());
                list.Add(newS);
                States = list.ToArray();
                return newS;
            }
        }

        public AlarmCategory CreateCategory(string name, int level)
        {
            lock (_writeLock)
            {
                if (GetCategories(Guid.Empty, level, name).Any())
                    throw new InvalidOperationException("Category with the same level and name already exists.");

                var list = Categories.ToList();
                AlarmCategory newS = new AlarmCategory(level, name, Guid.NewGuid());
                list.Add(newS);
                Categories = list.ToArray();
                return newS;
            }
        }

        /// <summary>
        /// A null name or level keeps the current value, and the uniqueness check runs on the
        /// merged values while excluding this state. For example, for state X with "Open" at 5,
        /// UpdateState(X, null, 7) checks "Open" at 7. The stored object is changed in place, so
        /// instances already handed out by lookups or arrays see the change. Returns null for an
        /// unknown id, and ShouldSave is set only when a value is supplied.
        /// </summary>
        public AlarmState UpdateState(Guid id, string name, int? level)
        {
            lock (_writeLock)
            {
                var s = LookupState(id);
                if (s == null)
                    return null;
                if (GetStates(id, level ?? s.Number, name ?? s.Name).Any())
                    throw new InvalidOperationException("State with the same level and name already exists.");
                if (level.HasValue)
                {
                    s.Number = level.Value;
                    ShouldSave = true;
                }
                if (name != null)
                {
                    s.Name = name;
                    ShouldSave = true;
                }
                return s;
            }
        }

        /// <summary>
        /// Unlike the state and category updates, every field is required and overwritten, and
        /// ShouldSave is set even when nothing changes. Unknown id gives null; a level and name
        /// clash with another priority throws.
        /// </summary>
        public AlarmPriority UpdatePriority(Guid id, string name, int level, bool loopSoundNotifications, bool showDesktopNotifications)
        {
            lock (_writeLock)
            {
                var s = LookupPriority(id);
                if (s == null)
                    return null;

                if (GetPriorities(id, level, name).Any())
                    throw new InvalidOperationException("Priority with the same level and name already exists.");

                s.Number = level;
                s.Name = name;
                s.IsRepeatedSound = loopSoundNotifications;
                s.AllowDesktopNotifications = showDesktopNotifications;
                ShouldSave = true;
                return s;
            }
        }

        /// <summary>
        /// Same merge rules as UpdateState: a null argument keeps the current value, and the clash
        /// check excludes the category being updated.
        /// </summary>
        public AlarmCategory UpdateCategory(Guid id, string name, int? level)
        {
            lock (_writeLock)
            {
                var s = LookupCategory(id);
                if (s == null)
                    return null;
                if (GetCategories(id, level ?? s.Number, name ?? s.Name).Any())
                    throw new InvalidOperationException("Category with the same level and name already exists.");
                if (level.HasValue)
                {
                    s.Number = level.Value;
                    ShouldSave = true;
                }
                if (name != null)
                {
                    s.Name = name;
                    ShouldSave = true;
                }
                return s;
            }
        }

        /// <summary>
        /// Returns a new array, but the AlarmReason objects in it are the stored ones.
        /// </summary>
        public AlarmReason[] GetReasons()
        {
            return _reasons.ToArray();
        }

        /// <summary>
        /// Replaces the whole list; a null argument makes ToList throw before anything is assigned.
        /// </summary>
        public void SetReasons(IEnumerable<AlarmReason> reasons)
        {
            lock (_writeLock)
            {
                _reasons = reasons.ToList();
                ShouldSave = true;
            }
        }
        /// <summary>
        /// Brings the reasons in line with a plain list of codes. Reasons whose code is not listed
        /// are dropped, matching ones keep their Data and Comment, and unseen codes are appended in
        /// input order with empty Data and Comment. For example, existing A and B with input [B, C]
        /// gives B (unchanged) and C (empty). A code repeated in the input and not yet present is
        /// appended once per occurrence.
        /// </summary>
        public void UpdateReasonCodesLegacy(IEnumerable<string> reasonCodes)
        {
            lock (_writeLock)
            {
                var updatedReasons = _reasons.ToList();
                updatedReasons.RemoveAll(r => !reasonCodes.Contains(r.Code));
                var existingCodes = new HashSet<string>(updatedReasons.Select(r => r.Code));
                var newCodes = reasonCodes.Where(rc => !existingCodes.Contains(rc));
                updatedReasons.AddRange(newCodes.Select(rc => new AlarmReason(rc, string.Empty, string.Empty)));
                _reasons = updatedReasons;
                ShouldSave = true;
            }
        }
        /// <summary>
        /// The setter marks ShouldSave even when the value does not change.
        /// </summary>
        public bool ReasonCodeEnabled
        {
            get { return _reasonCodeEnabled; }
            set
            {
                lock (_writeLock)
                {
                    _reasonCodeEnabled = value;
                    ShouldSave = true;
                }
            }
        }

        /// <summary>
        /// Guid lookups return null when the id is not present.
        /// </summary>
        public AlarmCategory LookupCategory(Guid id)
        {
            _categories.TryGetValue(id, out var c);
            return c;
        }

        /// <summary>
        /// Levels are not unique on their own, since only level and name pairs are checked. When
        /// several items share a level, this returns whichever the dictionary enumerates first.
        /// </summary>
        public AlarmCategory LookupCategory(int level)
        {
            return _categories.Values.FirstOrDefault(s => s.Number == level);
        }
        public AlarmCategory LookupCategory(int level, string name)
        {
            return _categories.Values.FirstOrDefault(s => s.Number == level && s.Name == name);
        }

        public AlarmState LookupState(Guid id)
        {
            _states.TryGetValue(id, out var c);
            return c;
        }

        public AlarmState LookupState(int level)
        {
            return _states.Values.FirstOrDefault(s => s.Number == level);
        }
        public AlarmState LookupState(int level, string name)
        {
            return _states.Values.FirstOrDefault(s => s.Number == level && s.Name == name);
        }
        /// <summary>
        /// The Try forms return the same item as the matching Lookup method, reporting through the
        /// bool whether one was found.
        /// </summary>
        public bool TryLookupState(Guid id, out AlarmState state)
        {
            return _states.TryGetValue(id, out state);
        }
        public bool TryLookupState(int level, out AlarmState state)
        {
            state = _states.Values.FirstOrDefault(s => s.Number == level);
            return state != null;
        }

        public AlarmPriority LookupPriority(Guid id)
        {
            _priorities.TryGetValue(id, out var c);
            return c;
        }

        public AlarmPriority LookupPriority(int level)
        {
            return _priorities.Values.FirstOrDefault(s => s.Number == level);
        }

        public AlarmPriority LookupPriority(int level, string name)
        {
            return _priorities.Values.FirstOrDefault(s => s.Number == level && s.Name == name);
        }

        /// <summary>
        /// The setter copies the given sequence, keeping its order and any duplicates, and a null
        /// value throws; that order is the order saved to XML.
        /// </summary>
        public AlarmListColumn[] ListColumns
        {
            get { return _listColumns.ToArray(); }
            set
            {
                lock (_writeLock)
                {
                    _listColumns = new List<AlarmListColumn>(value);
                    ShouldSave = true;
                }
            }
        }

        #endregion

        /// <summary>
        /// The Numbers of the four well-known states; DeleteState refuses any state whose Number is
        /// in this set.
        /// </summary>
        private static readonly HashSet<int> _builtInStates = new HashSet<int>
        {
            WellKnownAlarmStates.New.Number,
            WellKnownAlarmStates.InProgress.Number,
            WellKnownAlarmStates.OnHold.Number,
            WellKnownAlarmStates.Closed.Number
        };

        /// <summary>
        /// Collections stay empty until LoadConfiguration or CreateDefaultConfiguration runs. A
        /// null version throws ArgumentNullException because it must be written on every save.
        /// </summary>
        public AlarmDataSettingsManager(string version)
        {
            ShouldSave = false;
            _version = version ?? throw new ArgumentNullException(nameof(version));
        }

        /// <summary>
        /// Equals the root element name written by SaveConfiguration.
        /// </summary>
        public string ConfigurationName { get { return "AlarmDataSettingItems"; } }

        /// <summary>
        /// A null node returns at once and leaves the current data and ShouldSave as they were. The
        /// element queries run before the lock; parsing and the final swap run inside it.
        /// </summary>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            if (configurationNode == null)
                return;
            XmlNodeList xmlList = configurationNode.SelectNodes("PriorityItem");
            XmlNode reasonCodeEnabledItem = configurationNode.SelectSingleNode("ReasonCodeEnabledItem");
            lock (_writeLock)
            {
                bool requireSaveAfterLoad = false;
                var priorities = new Dictionary<Guid, AlarmPriority>();
                var states = new Dictionary<Guid, AlarmState>();
                var categories = new Dictionary<Guid, AlarmCategory>();
                var listColumns = new List<AlarmListColumn>();
                var reasons = new List<AlarmReason>();
                // Without a Version element, CreateDefaultValues overwrites the live priorities,
                // states and columns, and those defaults seed the locals; categories and reasons
                // start empty. Stored items are then added on top. Because repeated Ids are
                // skipped, a stored priority or state with a default Id is ignored and the default
                // wins. Stored list columns are appended after the nine default columns.
                if (configurationNode.SelectSingleNode("Version") == null)
                {
                    // Version 1 or not created yet
                    CreateDefaultValues();
                    priorities = new Dictionary<Guid, AlarmPriority>(_priorities);
                    states = new Dictionary<Guid, AlarmState>(_states);
                    listColumns = new List<AlarmListColumn>(_listColumns);
                    // Forces a save, so the data is written back with a Version element.
                    requireSaveAfterLoad = true; //update data to latest version
                }
                if (xmlList != null)
                {
                    foreach (XmlNode xmlItem in xmlList)
                    {
                        XmlNode idNode = xmlItem.SelectSingleNode("Id");
                        XmlNode nameNode = xmlItem.SelectSingleNode("Name");
                        XmlNode numberNode = xmlItem.SelectSingleNode("Number");
                        if (idNode != null && nameNode != null && numberNode != null)
                        {
                            // An item is silently dropped if a child element is missing, if Id or
                            // Number does not parse, or if its Id was already seen, so the first
                            // occurrence wins.
                            if (Guid.TryParse(idNode.InnerText, out var id) && int.TryParse(numberNode.InnerText, out var number) && !priorities.ContainsKey(id))
                            {
                                var newAlarmDataItem = new AlarmPriority() { Number = number, Name = nameNode.InnerText, Id = id };
                                XmlNode isRepeatedNode = xmlItem.SelectSingleNode("IsRepeatedSound");
                                // Absent or unparsable flags leave the values the new object was
                                // created with.
                                if (isRepeatedNode != null && Boolean.TryParse(isRepeatedNode.InnerText, out var repeated))
                                {
                                    newAlarmDataItem.IsRepeatedSound = repeated;
                                }
                                XmlNode isAllowDesktopNotificationsNode = xmlItem.SelectSingleNode("AllowDesktopNotifications");
                                if (isAllowDesktopNotificationsNode != null && Boolean.TryParse(isAllowDesktopNotificationsNode.InnerText, out var desktopNotifications))
                                {
                                    newAlarmDataItem.AllowDesktopNotifications = desktopNotifications;
                                }

                                priorities.Add(id, newAlarmDataItem);
                            }
                        }
                    }
                }

                // States and categories follow the same rules as priorities but have no optional
                // flags.
                xmlList = configurationNode.SelectNodes("StateItem");
                if (xmlList != null)
                {
                    foreach (XmlNode xmlItem in xmlList)
                    {
                        XmlNode idNode = xmlItem.SelectSingleNode("Id");
                        XmlNode nameNode = xmlItem.SelectSingleNode("Name");
                        XmlNode numberNode = xmlItem.SelectSingleNode("Number");
                        if (idNode != null && nameNode != null && numberNode != null)
                        {
                            if (Guid.TryParse(idNode.InnerText, out var id) && int.TryParse(numberNode.InnerText, out var number) && !states.ContainsKey(id))
                            {
                                states.Add(id, new AlarmState(number, nameNode.InnerText, id));
                            }
                        }
                    }
                }
                xmlList = configurationNode.SelectNodes("CategoryItem");
                if (xmlList != null)
                {
                    foreach (XmlNode xmlItem in xmlList)
                    {
                        XmlNode idNode = xmlItem.SelectSingleNode("Id");
                        XmlNode nameNode = xmlItem.SelectSingleNode("Name");
                        XmlNode numberNode = xmlItem.SelectSingleNode("Number");
                        if (idNode != null && nameNode != null && numberNode != null)
                        {
                            if (Guid.TryParse(idNode.InnerText, out var id) && int.TryParse(numberNode.InnerText, out var number) && !categories.ContainsKey(id))
                            {
                                categories.Add(id, new AlarmCategory(number, nameNode.InnerText, id));
                            }
                        }
                    }
                }
                xmlList = configurationNode.SelectNodes("ListColumnItem");
                if (xmlList != null)
                {
                    foreach (var item in xmlList)
                    {
                        // Enum.TryParse matches names case-sensitively and also accepts numeric
                        // text, including numbers the enum does not define; other text is skipped.
                        if (Enum.TryParse(((XmlNode)item).InnerText, out AlarmListColumn col))
                        {
                            listColumns.Add(col);
                        }
                    }
                }
                xmlList = configurationNode.SelectNodes("ReasonCodeItem");
                if (xmlList != null)
                {
                    foreach (XmlNode reasonCodeNode in xmlList)
                    {
                        string reasonCode = reasonCodeNode.InnerText;
                        // Missing Data or Comment attributes become empty strings. The code text
                        // is taken as written, with no de-duplication.
                        string data = reasonCodeNode.Attributes?["Data"]?.InnerText ?? string.Empty;
                        string comment = reasonCodeNode.Attributes?["Comment"]?.InnerText ?? string.Empty;
                        reasons.Add(new AlarmReason(reasonCode, data, comment));
                    }
                }
                // When the element is absent or unparsable, _reasonCodeEnabled keeps its current
                // value, because the collections rebuilt above do not include it.
                if (reasonCodeEnabledItem != null && Boolean.TryParse(reasonCodeEnabledItem.InnerText, out var reasonCodeEnabled))
                {
                    _reasonCodeEnabled = reasonCodeEnabled;
                }
                // Each collection is replaced by a reference assignment, so readers see either the
                // old or the new instance.
                _priorities = priorities;
                _states = states;
                _categories = categories;
                _listColumns = listColumns;
                _reasons = reasons;
                // Any unsaved change made before the load no longer counts as pending unless this
                // load migrated old data.
                ShouldSave = requireSaveAfterLoad;
            }
        }

        /// <summary>
        /// Replaces only priorities, states and list columns with the defaults; categories, reasons
        /// and ReasonCodeEnabled keep their current values.
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            CreateDefaultValues();
            ShouldSave = true; // save
        }

        /// <summary>
        /// The flag is cleared and the XML built under the lock, so a concurrent mutation either
        /// lands before the snapshot or sets ShouldSave again afterwards. Element names and layout
        /// match what LoadConfiguration reads, so saving and loading gives the same data back.
        /// </summary>
        public VideoOS.EventServer.Common.Domain.Configuration.Configuration SaveConfiguration()
        {
            lock (_writeLock)
            {
                ShouldSave = false;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // No XML declaration is written, which leaves a bare element that
                // LoadConfiguration's element queries can read back.
                using (XmlWriter writer = XmlWriter.Create(sb, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                {
                    writer.WriteStartElement("AlarmDataSettingItems");//Start of root
                    writer.WriteElementString("Version", _version);
                    foreach (AlarmPriority d in _priorities.Values)
                    {
                        writer.WriteStartElement("PriorityItem");
                        writer.WriteElementString("Id", d.Id.ToString());
                        // Numbers use the invariant culture so that int.TryParse on load reads
                        // them regardless of the server's locale.
                        writer.WriteElementString("Number", d.Number.ToString(System.Globalization.CultureInfo
                            .InvariantCulture));
                        writer.WriteElementString("Name", d.Name);
                        writer.WriteElementString("AllowDesktopNotifications", d.AllowDesktopNotifications.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        // bool.ToString writes "True" or "False", which Boolean.TryParse reads
                        // back on load.
                        writer.WriteElementString("IsRepeatedSound", d.IsRepeatedSound.ToString());
                        writer.WriteEndElement();
                    }
                    foreach (AlarmState d in _states.Values)
                    {
                        writer.WriteStartElement("StateItem");
                        writer.WriteElementString("Id", d.Id.ToString());
                        writer.WriteElementString("Number", d.Number.ToString(System.Globalization.CultureInfo
                            .InvariantCulture));
                        writer.WriteElementString("Name", d.Name);
                        writer.WriteEndElement();
                    }

                    foreach (AlarmCategory d in _categories.Values)
                    {
                        writer.WriteStartElement("CategoryItem");
                        writer.WriteElementString("Id", d.Id.ToString());
                        writer.WriteElementString("Number", d.Number.ToString(System.Globalization.CultureInfo
                            .InvariantCulture));
                        writer.WriteElementString("Name", d.Name);
                        writer.WriteEndElement();
                    }
                    // Columns are written by enum name, in list order, and restored in that order
                    // on load.
                    foreach (var col in _listColumns)
                    {
                        writer.WriteElementString("ListColumnItem", Enum.GetName(typeof(AlarmListColumn), col));
                    }
                    foreach (AlarmReason reason in _reasons)
                    {
                        writer.WriteStartElement("ReasonCodeItem");
                        // Data and Comment go in attributes and the code in the element text,
                        // matching how LoadConfiguration reads ReasonCodeItem.
                        writer.WriteAttributeString("Data", reason.Data);
                        writer.WriteAttributeString("Comment", reason.Comment);
                        writer.WriteString(reason.Code);
                        writer.WriteEndElement();
                    }
                    writer.WriteElementString("ReasonCodeEnabledItem", _reasonCodeEnabled.ToString());
                    writer.WriteEndElement(); // End of root
                }
                return new VideoOS.EventServer.Common.Domain.Configuration.Configuration(sb.ToString());
            }
        }

        /// <summary>
        /// There is nothing to do here, since SaveConfiguration already cleared ShouldSave.
        /// </summary>
        public void ConfigurationSaved() { }

        public void SetConfigurationDataCache(VideoOS.EventServer.Common.Domain.Config.Data.ConfigurationDataCache configurationDataCache)
        {

        }

        /// <summary>
        /// Set by the mutators, cleared by SaveConfiguration, and set by LoadConfiguration only
        /// when old data was migrated.
        /// </summary>
        public bool ShouldSave { get; private set; }


        /// <summary>
        /// Builds the defaults into new collections and then assigns them: three priorities
        /// numbered 1 to 3 with fixed Ids from Constants, the four well-known states, and nine list
        /// columns in display order. Categories, reasons and ShouldSave are left to the caller.
        /// </summary>
        private void CreateDefaultValues()
        {
            lock (_writeLock)
            {
                var priorities = new Dictionary<Guid, AlarmPriority>();
                priorities.Add(Constants.PriorityHigh, new AlarmPriority() { Number = 1, Name = "High", Id = Constants.PriorityHigh, IsRepeatedSound = false, AllowDesktopNotifications = false });
                priorities.Add(Constants.PriorityMedium, new AlarmPriority() { Number = 2, Name = "Medium", Id = Constants.PriorityMedium, IsRepeatedSound = false, AllowDesktopNotifications = false });
                priorities.Add(Constants.PriorityLow, new AlarmPriority() { Number = 3, Name = "Low", Id = Constants.PriorityLow, IsRepeatedSound = false, AllowDesktopNotifications = false });
                var states = new Dictionary<Guid, AlarmState>();
                states.Add(Constants.StateNew, WellKnownAlarmStates.New);
                states.Add(Constants.StateInProgress, WellKnownAlarmStates.InProgress);
                states.Add(Constants.StateOnHold, WellKnownAlarmStates.OnHold);
                states.Add(Constants.StateClosed, WellKnownAlarmStates.Closed);
                var listColumns = new List<AlarmListColumn>();
                listColumns.Add(AlarmListColumn.Image);
                listColumns.Add(AlarmListColumn.Time);
                listColumns.Add(AlarmListColumn.Priority);
                listColumns.Add(AlarmListColumn.State);
                listColumns.Add(AlarmListColumn.StateName);
                listColumns.Add(AlarmListColumn.Message);
                listColumns.Add(AlarmListColumn.Source);
                listColumns.Add(AlarmListColumn.AssignedTo);
                listColumns.Add(AlarmListColumn.Id);
                _priorities = priorities;
                _states = states;
                _listColumns = listColumns;
            }
        }
    }
}

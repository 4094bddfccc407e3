/*
 * Holds the alarm priorities, states, categories, list columns and reason codes, and moves them to
 * and from an XML configuration section. LoadConfiguration parses the section into fresh
 * collections and swaps them in under _lock. When the section has no Version element, it first
 * seeds defaults through CreateDefaultValues. SaveConfiguration writes the same element names
 * back, including Version, so a saved section loads without reseeding. Property setters replace a
 * whole collection and raise ShouldSave, which SaveConfiguration clears, and the Lookup methods
 * read the current dictionaries by key. AlarmPriorityCollector and AlarmStateCollector read
 * Priorities and States from an instance of this class.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Event.Server.WebService.Configuration;
using VideoOS.Central.Util;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Config holder for AlarmData settings which are saved in the ConfigWebService piece of CS.
    /// </summary>
    public class AlarmDataSettingsManager : IConfigurable
    {
        /// <summary>
        /// Keyed by each item's Id. The setters and LoadConfiguration replace the dictionary
        /// instead of editing it, so a caller that already took the Values snapshot keeps a
        /// complete, unchanged set.
        /// </summary>
        private Dictionary<Guid, AlarmPriority> _priorities = new Dictionary<Guid, AlarmPriority>();
        private Dictionary<Guid, AlarmState> _states = new Dictionary<Guid, AlarmState>();
        private Dictionary<Guid, AlarmCategory> _categories = new Dictionary<Guid, AlarmCategory>();
        private List<AlarmListColumn> _listColumns = new List<AlarmListColumn>();
        /// <summary>
        /// Kept in the given order and not deduplicated; SaveConfiguration writes one
        /// ReasonCodeItem element per entry in this order.
        /// </summary>
        private List<string> _reasonCodes = new List<string>();
        /// <summary>
        /// Saved as the text of bool.ToString(), True or False, which bool.TryParse reads back
        /// case-insensitively on load.
        /// </summary>
        private bool _reasonCodeEnabled = false;

        /// <summary>
        /// Taken by LoadConfiguration, SaveConfiguration and CreateDefaultValues. LoadConfiguration
        /// calls CreateDefaultValues while already holding it, which works because a C# lock is
        /// re-entrant for the same thread.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Get/Set AlarmPriority settings, if null, ignore
        /// </summary>
        public AlarmPriority[] Priorities
        {
            get
            {
                // Returns a new array on each call, so replacing elements in it does not change
                // the stored set. Item order follows dictionary enumeration and is not sorted by
                // Number.
                return _priorities.Values.ToArray();
            }
            set
            {
                if (value == null)
                    return;

                // ToDictionary throws ArgumentException if two items share an Id. In that case
                // neither the field nor ShouldSave changes.
                _priorities = value.ToDictionary(p => p.Id);

                // Set on every assignment, even one with identical content, so the next save
                // writes the configuration again.
                ShouldSave = true;
            }
        }

        /// <summary>
        /// Get/Set AlarmState settings, if null, ignore
        /// </summary>
        public AlarmState[] States
        {
            get
            {
                return _states.Values.ToArray();
            }
            set
            {
                if (value == null)
                    return;

                // Same rules as Priorities: a duplicate Id throws before the field is replaced.
                _states = value.ToDictionary(p => p.Id);

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Get/Set AlarmCategory settings, if null, ignore
        /// </summary>
        public AlarmCategory[] Categories
        {
            get
            {
                return _categories.Values.ToArray();
            }
            set
            {
                if (value == null)
                    return;

                // Same rules as Priorities: a duplicate Id throws before the field is replaced.
                _categories = value.ToDictionary(p => p.Id);

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Get/Set List of Reason codes, if null, ignore
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] ReasonCodes
        {
            get
            {
                return _reasonCodes.ToArray();
            }
            set
            {
                if (value == null)
                    return;

                // Copied into a new list, so later changes to the caller's array do not reach the
                // stored codes. Duplicates are kept.
                _reasonCodes = new List<string>(value);

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Controls whether reason codes are enabled in this system
        /// </summary>
        public bool ReasonCodeEnabled
        {
            get
            {
                return _reasonCodeEnabled;
            }
            set
            {
                // Marks the instance for saving even when the value is unchanged.
                _reasonCodeEnabled = value;

                ShouldSave = true;
            }
        }


        /// <summary>
        /// Look up one AlarmCategory
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AlarmCategory LookupCategory(Guid id)
        {
            AlarmCategory c;
            // TryGetValue leaves c at its default when the id is absent, so an unknown id returns
            // that default instead of throwing.
            _categories.TryGetValue(id, out c);
            return c;
        }

        /// <summary>
        /// Look up one AlarmState
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AlarmState LookupState(Guid id)
        {
            AlarmState s;
            _states.TryGetValue(id, out s);
            return s;
        }

        /// <summary>
        /// Look up one AlarmState via number
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public AlarmState LookupState(int number)
        {
            // Scans the states linearly. If several states share a Number, the first in dictionary
            // enumeration order wins, and no match returns the default. With the default states,
            // number 9 finds On hold.
            return _states.Values.FirstOrDefault(s => s.Number == number);
        }

        /// <summary>
        /// Look up one AlarmPriority
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public AlarmPriority LookupPriority(Guid id)
        {
            AlarmPriority p;
            // An unknown id returns the default value left by TryGetValue.
            _priorities.TryGetValue(id, out p);
            return p;
        }

        /// <summary>
        /// Get/Set AlarmListColumns in Management and Search lists, if null, ignore
        /// </summary>
        public AlarmListColumn[] ListColumns
        {
            get
            {
                return _listColumns.ToArray();
            }
            set
            {
                if (value == null)
                    return;

                // The list order is kept and becomes the order in which SaveConfiguration writes
                // the columns. Duplicates are not removed.
                _listColumns = new List<AlarmListColumn>(value);

                ShouldSave = true;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public AlarmDataSettingsManager()
        {
            // ShouldSave starts false. It becomes true only when a setter runs,
            // CreateDefaultConfiguration is called, or a section without Version is loaded.
            ShouldSave = false;
        }

        #region IConfigurable

        /// <summary>
        /// Name of this ConfigurationsItem, should be unique among all IConfigurable registered
        /// </summary>
        public string ConfigurationName
        {
            get
            {
                // Matches the root element name that SaveConfiguration writes.
                return "AlarmDataSettingItems";
            }
        }

        /// <summary>
        /// Load the Configuration for this item.  Called if a Configuration is found (for this name) in the ConfigurationDatabase
        /// </summary>
        /// <param name="configurationNode">The XmlNode containing the item specific section of Configuration</param>
        public void LoadConfiguration(XmlNode configurationNode)
        {
            // A null node leaves every collection and ShouldSave unchanged.
            if (configurationNode == null)
                return;

            // Selects direct children named PriorityItem, so configurationNode has to be the
            // AlarmDataSettingItems element itself, not a parent of it.
            XmlNodeList nodeItems = configurationNode.SelectNodes("PriorityItem");
            XmlNode reasonCodeEnabledItem = configurationNode.SelectSingleNode("ReasonCodeEnabledItem");

            lock (_lock)
            {
                var createDefaultValues = false;

                // Everything is read into new collections, which replace the live ones at the
                // end, so elements missing from the XML leave empty collections rather than old
                // values. _reasonCodeEnabled is not reset and keeps its earlier value unless the
                // element parses.
                var priorities = new Dictionary<Guid, AlarmPriority>();
                var states = new Dictionary<Guid, AlarmState>();
                var categories = new Dictionary<Guid, AlarmCategory>();
                var listColumns = new List<AlarmListColumn>();
                var reasonCodes = new List<string>();

                XmlNode version = configurationNode.SelectSingleNode("Version");
                // Without a Version element, defaults are created first and copied into the
                // working collections, so parsed items are merged on top of them. For example, a
                // stored PriorityItem with the High default Id is skipped by the ContainsKey check
                // below, while one with a new Id becomes a fourth priority.
                if (version == null)
                {
                    CreateDefaultValues();
                    // Parsed items go into these copies, which replace the fields at the end.
                    // Categories and reason codes get no defaults and start empty.
                    priorities = new Dictionary<Guid, AlarmPriority>(_priorities);
                    states = new Dictionary<Guid, AlarmState>(_states);
                    listColumns = new List<AlarmListColumn>(_listColumns);
                    // Makes ShouldSave true at the end, so the merged result is written back with
                    // a Version element.
                    createDefaultValues = true;
                }

                if (nodeItems != null)
                {
                    foreach (XmlNode item in nodeItems)
                    {
                        XmlNode id = item.SelectSingleNode("Id");
                        XmlNode name = item.SelectSingleNode("Name");
                        XmlNode number = item.SelectSingleNode("Number");
                        // An item missing Id, Name or Number is skipped without logging. So is one
                        // whose Id is not a GUID or whose Number is not an integer.
                        if (id != null && name != null && number != null)
                        {
                            var idOk = Guid.TryParse(id.InnerText, out Guid parsedId);
                            var numberOk = int.TryParse(number.InnerText, out int parsedNumber);

                            // The first item with a given Id wins, and later items with the same
                            // Id are dropped.
                            if (idOk && numberOk && !priorities.ContainsKey(parsedId))
                            {
                                var priority = new AlarmPriority { Number = parsedNumber, Name = name.InnerText, Id = parsedId };

                                // IsRepeatedSound and AllowDesktopNotifications are optional. When
                                // either is absent or not a boolean, the property keeps whatever
                                // AlarmPriority initializes it to.
                                XmlNode shouldPlaySound = item.SelectSingleNode("IsRepeatedSound");
                                if (shouldPlaySound != null && bool.TryParse(shouldPlaySound.InnerText, out bool parsedShouldPlaySound))
                                {
                                    priority.IsRepeatedSound = parsedShouldPlaySound;
                                }

                                XmlNode allowDesktopNotifications = item.SelectSingleNode("AllowDesktopNotifications");
                                if (allowDesktopNotifications != null && bool.TryParse(allowDesktopNotifications.InnerText, out bool parsedAllowDesktopNotifications))
                                {
                                    priority.AllowDesktopNotifications = parsedAllowDesktopNotifications;
                                }

                                priorities.Add(parsedId, priority);
                            }
                        }
                    }
                }

                nodeItems = configurationNode.SelectNodes("StateItem");
                if (nodeItems != null)
                {
                    foreach (XmlNode item in nodeItems)
                    {
                        XmlNode id = item.SelectSingleNode("Id");
                        XmlNode name = item.SelectSingleNode("Name");
                        XmlNode number = item.SelectSingleNode("Number");
                        // States carry only Number, Name and Id, and follow the same skip and
                        // first-Id-wins rules as priorities.
                        if (id != null && name != null && number != null)
                        {
                            bool idOk = Guid.TryParse(id.InnerText, out Guid parsedId);
                            bool numberOk = int.TryParse(number.InnerText, out int parsedNumber);
                            if (idOk && numberOk && !states.ContainsKey(parsedId))
                            {
                                states.Add(parsedId, new AlarmState(parsedNumber, name.InnerText, parsedId));
                            }
                        }
                    }
                }

                nodeItems = configurationNode.SelectNodes("CategoryItem");
                if (nodeItems != null)
                {
                    foreach (XmlNode item in nodeItems)
                    {
                        XmlNode id = item.SelectSingleNode("Id");
                        XmlNode name = item.SelectSingleNode("Name");
                        XmlNode number = item.SelectSingleNode("Number");
                        // Categories follow the same skip and first-Id-wins rules as states.
                        if (id != null && name != null && number != null)
                        {
                            bool idOk = Guid.TryParse(id.InnerText, out Guid parsedId);
                            bool numberOk = int.TryParse(number.InnerText, out int parsedNumber);
                            if (idOk && numberOk && !categories.ContainsKey(parsedId))
                            {
                                categories.Add(parsedId, new AlarmCategory(parsedNumber, name.InnerText, parsedId));
                            }
                        }
                    }
                }

                nodeItems = configurationNode.SelectNodes("ListColumnItem");
                if (nodeItems != null)
                {
                    foreach (XmlNode item in nodeItems)
                    {
                        // Enum.TryParse is case-sensitive here, and it also accepts numeric text,
                        // so both a member name and a number string produce a value; other text is
                        // dropped. Without a Version element, parsed columns are appended after
                        // the nine default columns.
                        if (Enum.TryParse(item.InnerText, out AlarmListColumn listColumn))
                        {
                            listColumns.Add(listColumn);
                        }
                    }
                }

                nodeItems = configurationNode.SelectNodes("ReasonCodeItem");
                if (nodeItems != null)
                {
                    foreach (XmlNode item in nodeItems)
                    {
                        // Each code is taken as its element's inner text, duplicates included.
                        reasonCodes.Add(item.InnerText);
                    }
                }

                if (reasonCodeEnabledItem != null)
                {
                    if (bool.TryParse(reasonCodeEnabledItem.InnerText, out bool reasonCodeEnabled))
                    {
                        _reasonCodeEnabled = reasonCodeEnabled;
                    }
                }

                // All five fields are swapped together inside the lock, so SaveConfiguration never
                // writes a mix of old and new collections.
                _priorities = priorities;
                _states = states;
                _categories = categories;
                _listColumns = listColumns;
                _reasonCodes = reasonCodes;
                // A versioned load clears ShouldSave, discarding a flag raised by earlier setter
                // calls; a load without Version sets it.
                ShouldSave = createDefaultValues;
            }
        }

        /// <summary>
        /// Called after server start and should set the state properly to reflect that a Configuration doesn't already exist for this item
        /// </summary>
        public void CreateDefaultConfiguration()
        {
            // CreateDefaultValues resets only priorities, states and list columns. Categories,
            // reason codes and the enabled flag keep their current values.
            CreateDefaultValues();
            ShouldSave = true;
        }

        /// <summary>
        /// Produce the object to be persisted in a Configuration
        /// </summary>
        /// <returns></returns>
        public VideoOS.Event.Server.Config.Configuration SaveConfiguration()
        {
            lock (_lock)
            {
                // Cleared at the start, inside the same lock that LoadConfiguration holds.
                ShouldSave = false;

                StringBuilder xmlCforAS = new StringBuilder();
                // With the declaration omitted, the string holds only the AlarmDataSettingItems
                // element.
                using (XmlWriter xmlO = XmlWriter.Create(xmlCforAS, new XmlWriterSettings { OmitXmlDeclaration = true }))
                {
                    //StartState
                    xmlO.WriteStartElement("AlarmDataSettingItems");

                    //This is to know which version this configuration is of.
                    xmlO.WriteElementString("Version", "21.2.0.1");

                    // Numbers use the invariant culture and Guids the default format, which
                    // int.TryParse and Guid.TryParse in LoadConfiguration read back. The element
                    // names here must stay in step with the names read there.
                    foreach (AlarmPriority p in _priorities.Values)
                    {
                        xmlO.WriteStartElement("PriorityItem");
                        xmlO.WriteElementString("Id", p.Id.ToString());
                        xmlO.WriteElementString("Number", p.Number.ToString(CultureInfo.InvariantCulture));
                        xmlO.WriteElementString("Name", p.Name);
                        xmlO.WriteElementString("AllowDesktopNotifications", p.AllowDesktopNotifications.ToString(CultureInfo.InvariantCulture));
                        xmlO.WriteElementString("IsRepeatedSound", p.IsRepeatedSound.ToString());
                        xmlO.WriteEndElement();
                    }

                    foreach (AlarmState s in _states.Values)
                    {
                        xmlO.WriteStartElement("StateItem");
                        xmlO.WriteElementString("Id", s.Id.ToString());
                        xmlO.WriteElementString("Number", s.Number.ToString(CultureInfo.InvariantCulture));
                        xmlO.WriteElementString("Name", s.Name);
                        xmlO.WriteEndElement();
                    }

                    foreach (AlarmCategory c in _categories.Values)
                    {
                        xmlO.WriteStartElement("CategoryItem");
                        xmlO.WriteElementString("Id", c.Id.ToString());
                        xmlO.WriteElementString("Number", c.Number.ToString(CultureInfo.InvariantCulture));
                        xmlO.WriteElementString("Name", c.Name);
                        xmlO.WriteEndElement();
                    }

                    // Columns are written by enum name in list order, and LoadConfiguration
                    // restores them in that order.
                    foreach (AlarmListColumn l in _listColumns)
                    {
                        xmlO.WriteElementString("ListColumnItem", Enum.GetName(typeof(AlarmListColumn), l));
                    }

                    foreach (string r in _reasonCodes)
                    {
                        xmlO.WriteElementString("ReasonCodeItem", r);
                    }

                    // Written after all collections, and read by LoadConfiguration through
                    // SelectSingleNode regardless of position.
                    xmlO.WriteElementString("ReasonCodeEnabledItem", _reasonCodeEnabled.ToString());

                    //End State
                    xmlO.WriteEndElement();
                }

                // The XML text is wrapped in a Configuration object; this class keeps no reference
                // to it.
                var configuration = new Config.Configuration(xmlCforAS.ToString());
                return configuration;
            }
        }

        /// <summary>
        /// Called after begin passed to the ConfigurationDatabase using the SaveConfiguration() implementation
        /// </summary>
        public void ConfigurationSaved()
        {
            // nothing to do here
        }

        /// <summary>
        /// Carry the configuration data cache
        /// </summary>
        public void SetConfigurationDataCache(ConfigurationDataCache configurationDataCache)
        {
            // nothing to do here
        }

        /// <summary>
        /// Does one or more of the AddIn have properties that requires saving
        /// </summary>
        public bool ShouldSave
        {
            // Changed only inside this class, by the setters, the load and save methods,
            // CreateDefaultConfiguration and the constructor.
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Create default values for setting properties
        /// </summary>
        private void CreateDefaultValues()
        {
            // Takes _lock itself, so it works when called alone from CreateDefaultConfiguration or
            // nested inside LoadConfiguration.
            lock (_lock)
            {
                var priorities = new Dictionary<Guid, AlarmPriority>();
                // Priority Numbers 1 to 3 run from High to Low, with sound repeat and desktop
                // notifications off.
                priorities.Add(Constants.PriorityHigh, new AlarmPriority { Number = 1, Name = "High", Id = Constants.PriorityHigh,
                    IsRepeatedSound = false,
                    AllowDesktopNotifications = false });
                priorities.Add(Constants.PriorityMedium, new AlarmPriority { Number = 2, Name = "Medium", Id = Constants.PriorityMedium,
                    IsRepeatedSound = false,
                    AllowDesktopNotifications = false });
                priorities.Add(Constants.PriorityLow, new AlarmPriority { Number = 3, Name = "Low", Id = Constants.PriorityLow,
                    IsRepeatedSound = false,
                    AllowDesktopNotifications = false });

                var states = new Dictionary<Guid, AlarmState>();
                // State Numbers 1, 4, 9 and 11 equal AlarmInfo.stateEnum NEW, INPROGRESS, ONHOLD
                // and CLOSED, and the names match the stateTextDefault entries for those values.
                states.Add(Constants.StateNew, new AlarmState(1, "New", Constants.StateNew));
                states.Add(Constants.StateInProgress, new AlarmState(4, "In progress", Constants.StateInProgress));
                states.Add(Constants.StateOnHold, new AlarmState(9, "On hold", Constants.StateOnHold));
                states.Add(Constants.StateClosed, new AlarmState(11, "Closed", Constants.StateClosed));

                // Nine default columns, in the order they are listed and saved.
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
                // New collections are filled first and then assigned, so a reader never sees a
                // half-filled default set.
                _priorities = priorities;
                _states = states;
                _listColumns = listColumns;
            }
        }
    }

}

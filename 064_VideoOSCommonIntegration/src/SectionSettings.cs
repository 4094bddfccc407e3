using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Settings grouped in sections, saved as
    /// &lt;properties&gt;&lt;settings section="..."&gt;&lt;setting type="..."&gt;&lt;name/&gt;&lt;value/&gt;&lt;/setting&gt;...&lt;/settings&gt;&lt;/properties&gt;.
    /// Each setting may carry the reference id of the type it extends (<see cref="SettingEntry.TypeId"/>).
    /// Every change is reported through <see cref="SettingsChanged"/>, at once or, between
    /// <see cref="BeginUpdate"/> and <see cref="EndUpdate"/>, all together.
    /// </summary>
    public class SectionSettings
    {
        /// <summary>The name of the root element of the settings XML.</summary>
        public const string XmlRootName = "properties";

        private readonly object _settingsChangedEventLock = new object();
        private event EventHandler<SettingsEventArgs> _settingsChangedEvent;
        private readonly List<SettingChangedEventData> _events = new List<SettingChangedEventData>();
        private readonly Dictionary<string, SettingsCollection> _data = new Dictionary<string, SettingsCollection>();
        private bool _updating;

        public event EventHandler<SettingsEventArgs> SettingsChanged
        {
            add { lock (_settingsChangedEventLock) { _settingsChangedEvent += value; } }
            remove { lock (_settingsChangedEventLock) { _settingsChangedEvent -= value; } }
        }

        protected virtual void FireSettingsChanged(SettingsEventArgs args)
        {
            EventHandler<SettingsEventArgs> eventCopy;
            lock (_settingsChangedEventLock)
                eventCopy = _settingsChangedEvent;

            eventCopy?.Invoke(this, args);
        }

        /// <summary>The attribute of a settings element that names its section ("section", or "hwid" for drivers).</summary>
        public string SectionAttributeText { get; set; } = "section";

        /// <summary>The attribute of a setting element that holds its type id; empty writes none.</summary>
        public string SettingAttributeText { get; set; } = "type";

        public void Clear()
        {
            lock (_data)
            {
                _data.Clear();
                _updating = false;
                _events.Clear();
            }
        }

        protected void Set(string section, string name, string value)
        {
            Set(section, name, value, null);
        }

        /// <summary>Sets a value; a type id of null keeps the one the setting has.</summary>
        protected void Set(string section, string name, string value, string typeId)
        {
            SettingChangedEventData change;
            lock (_data)
            {
                SettingsCollection sectionTable = GetOrAddSection(section);
                SettingEntry entry;
                string oldValue = null;
                SettingChangedAction action = SettingChangedAction.Modified;
                if (sectionTable.TryGetValue(name, out entry))
                {
                    oldValue = entry.Value;
                    entry.Value = value;
                    if (typeId != null)
                        entry.TypeId = typeId;
                }
                else
                {
                    entry = new SettingEntry(section, name, value, typeId);
                    sectionTable.Add(entry);
                    action = SettingChangedAction.Added;
                }
                change = new SettingChangedEventData(action, section, entry.Clone(), oldValue, value);
                if (_updating)
                {
                    _events.Add(change);
                    change = null;
                }
            }
            if (change != null)
                FireSettingsChanged(new SettingsEventArgs(change));
        }

        protected string Get(string section, string name)
        {
            lock (_data)
            {
                SettingsCollection sectionTable;
                SettingEntry entry;
                if (_data.TryGetValue(section, out sectionTable) && sectionTable.TryGetValue(name, out entry))
                    return entry.Value;
                return null;
            }
        }

        protected void Remove(string section, string name)
        {
            SettingChangedEventData change = null;
            lock (_data)
            {
                SettingsCollection sectionTable;
                SettingEntry entry;
                if (_data.TryGetValue(section, out sectionTable) && sectionTable.TryGetValue(name, out entry))
                {
                    sectionTable.Remove(name);
                    change = new SettingChangedEventData(SettingChangedAction.Deleted, section, entry, entry.Value, null);
                    if (_updating)
                    {
                        _events.Add(change);
                        change = null;
                    }
                }
            }
            if (change != null)
                FireSettingsChanged(new SettingsEventArgs(change));
        }

        protected string[] GetSectionNames()
        {
            lock (_data)
            {
                return _data.Keys.ToArray();
            }
        }

        /// <summary>The setting names of a section; null for a section that is not there.</summary>
        protected string[] GetSectionSettingNames(string section)
        {
            lock (_data)
            {
                SettingsCollection sectionTable;
                if (!_data.TryGetValue(section, out sectionTable))
                    return null;
                return sectionTable.Select(entry => entry.Name).ToArray();
            }
        }

        protected SettingEntry FindEntry(string section, string name)
        {
            lock (_data)
            {
                SettingsCollection sectionTable;
                SettingEntry entry;
                return _data.TryGetValue(section, out sectionTable) && sectionTable.TryGetValue(name, out entry) ? entry : null;
            }
        }

        /// <summary>The entry of the section whose type id is <paramref name="typeId"/>, or null.</summary>
        public SettingEntry GetSettingEntryByTypeId(string section, string typeId)
        {
            return FindByTypeId(section, typeId);
        }

        /// <summary>The entry of the section whose type id is <paramref name="typeId"/> (compared without case), or null.</summary>
        protected SettingEntry FindByTypeId(string section, string typeId)
        {
            lock (_data)
            {
                SettingsCollection sectionTable;
                if (!_data.TryGetValue(section, out sectionTable))
                    return null;
                return sectionTable.FirstOrDefault(entry => string.Equals(entry.TypeId, typeId, StringComparison.OrdinalIgnoreCase));
            }
        }

        public void BeginUpdate()
        {
            lock (_data)
            {
                _updating = true;
            }
        }

        public void EndUpdate()
        {
            SettingsEventArgs eventArgs = null;
            lock (_data)
            {
                _updating = false;
                if (_events.Count > 0)
                {
                    eventArgs = new SettingsEventArgs(_events.ToArray());
                    _events.Clear();
                }
            }
            if (eventArgs != null)
                FireSettingsChanged(eventArgs);
        }

        /// <summary>Reports every setting as modified to its own value.</summary>
        public void UpdateAllSettings()
        {
            var changes = new List<SettingChangedEventData>();
            lock (_data)
            {
                foreach (KeyValuePair<string, SettingsCollection> section in _data)
                {
                    foreach (SettingEntry entry in section.Value)
                        changes.Add(new SettingChangedEventData(SettingChangedAction.Modified, section.Key, entry.Clone(), entry.Value, entry.Value));
                }
            }
            if (changes.Count > 0)
                FireSettingsChanged(new SettingsEventArgs(changes.ToArray()));
        }

        public virtual string SaveAsXml()
        {
            lock (_data)
            {
                return WriteXml(_data.Keys.ToArray());
            }
        }

        public virtual string SaveSectionAsXml(string section)
        {
            lock (_data)
            {
                return WriteXml(new[] { section });
            }
        }

        private string WriteXml(IEnumerable<string> sections)
        {
            var sb = new StringBuilder();
            using (var wr = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture)))
            {
                wr.WriteStartElement(XmlRootName);
                foreach (string section in sections)
                {
                    wr.WriteStartElement("settings");
                    if (section.Length > 0)
                        wr.WriteAttributeString(SectionAttributeText, section);
                    foreach (SettingEntry entry in _data[section])
                    {
                        wr.WriteStartElement("setting");
                        if (!string.IsNullOrEmpty(SettingAttributeText) && !string.IsNullOrEmpty(entry.TypeId))
                            wr.WriteAttributeString(SettingAttributeText, entry.TypeId);
                        wr.WriteElementString("name", entry.Name);
                        wr.WriteElementString("value", entry.Value);
                        wr.WriteEndElement();
                    }
                    wr.WriteEndElement();
                }
                wr.WriteEndElement();
            }
            return sb.ToString();
        }

        public void LoadXml(string xml)
        {
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        /// <summary>
        /// Loads settings from XML. Reload, Initial, OverwriteAll and ClearExisting report every loaded
        /// setting (ClearExisting drops the settings held before); Update, Merge and MergeSetting report
        /// only the settings whose value changes; UpdateOrDelete does so too and deletes the settings
        /// that the XML no longer holds.
        /// </summary>
        public void LoadXml(string xml, SettingsLoadMethod loadMethod)
        {
            if (string.IsNullOrEmpty(xml))
                return;
            var doc = new XmlDocument { XmlResolver = null };
            doc.LoadXml(xml);
            var changes = new List<SettingChangedEventData>();
            bool reportAll = loadMethod == SettingsLoadMethod.Reload || loadMethod == SettingsLoadMethod.ClearExisting
                || loadMethod == SettingsLoadMethod.Initial || loadMethod == SettingsLoadMethod.OverwriteAll;
            var loaded = new HashSet<SettingEntry>();
            lock (_data)
            {
                if (loadMethod == SettingsLoadMethod.ClearExisting)
                    _data.Clear();
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.Name != "settings")
                        continue;
                    string section = string.Empty;
                    if (node.Attributes != null && node.Attributes.Count > 0)
                    {
                        SectionAttributeText = node.Attributes[0].Name;
                        section = node.Attributes[0].Value;
                    }
                    SettingsCollection sectionTable = GetOrAddSection(section);
                    foreach (XmlNode child in node.ChildNodes)
                    {
                        XmlNode cName = child["name"];
                        XmlNode cValue = child["value"];
                        if (cName == null)
                            continue;
                        string value = cValue != null ? cValue.InnerText : null;
                        string typeId = null;
                        if (child.Attributes != null && child.Attributes.Count > 0)
                        {
                            SettingAttributeText = child.Attributes[0].Name;
                            typeId = child.Attributes[0].Value;
                        }
                        SettingEntry entry;
                        if (sectionTable.TryGetValue(cName.InnerText, out entry))
                        {
                            loaded.Add(entry);
                            string oldValue = entry.Value;
                            entry.Value = value;
                            if (typeId != null)
                                entry.TypeId = typeId;
                            if (reportAll || !string.Equals(oldValue, value, StringComparison.Ordinal))
                                changes.Add(new SettingChangedEventData(SettingChangedAction.Modified, section, entry.Clone(), oldValue, value));
                        }
                        else if (loadMethod != SettingsLoadMethod.OnlyExisting)
                        {
                            entry = new SettingEntry(section, cName.InnerText, value, typeId);
                            sectionTable.Add(entry);
                            loaded.Add(entry);
                            changes.Add(new SettingChangedEventData(SettingChangedAction.Added, section, entry.Clone(), null, value));
                        }
                    }
                }
                if (loadMethod == SettingsLoadMethod.UpdateOrDelete)
                {
                    foreach (var pair in _data)
                    {
                        foreach (var entry in pair.Value.Where(e => !loaded.Contains(e)).ToList())
                        {
                            pair.Value.Remove(entry);
                            changes.Add(new SettingChangedEventData(SettingChangedAction.Deleted, pair.Key, entry, entry.Value, null));
                        }
                    }
                }
            }
            if (changes.Count > 0)
                FireSettingsChanged(new SettingsEventArgs(changes.ToArray()));
        }

        /// <summary>
        /// Every setting of every section.
        /// </summary>
        public IEnumerable<SettingEntry> AllEntries
        {
            get
            {
                lock (_data)
                    return _data.Values.SelectMany(c => c).ToList();
            }
        }

        private SettingsCollection GetOrAddSection(string section)
        {
            SettingsCollection sectionTable;
            if (!_data.TryGetValue(section, out sectionTable))
            {
                sectionTable = new SettingsCollection();
                _data[section] = sectionTable;
            }
            return sectionTable;
        }
    }

    /// <summary>
    /// Settings without sections (all under the empty section).
    /// </summary>
    public class Settings : SectionSettings
    {
        public Settings()
        {
        }

        public Settings(string xml)
        {
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        public void Set(string name, string value)
        {
            base.Set(string.Empty, name, value);
        }

        public string Get(string name)
        {
            return base.Get(string.Empty, name);
        }

        public override string SaveAsXml()
        {
            return GetSectionNames().Contains(string.Empty) ? SaveSectionAsXml(string.Empty) : base.SaveAsXml();
        }
    }

    /// <summary>
    /// Driver settings: sections are hardware ids ("hwid"), and settings can be found by the
    /// reference id of the type they extend.
    /// </summary>
    public class DriverSettings : SectionSettings
    {
        /// <summary>The XML of driver settings with no settings.</summary>
        public static readonly string EmptyXml = "<" + XmlRootName + " />";

        public DriverSettings()
        {
            SectionAttributeText = "hwid";
        }

        public DriverSettings(string xml) : this()
        {
            LoadXml(xml, SettingsLoadMethod.Reload);
        }

        public new void Set(string section, string name, string value)
        {
            base.Set(section, name, value);
        }

        public new string Get(string section, string name)
        {
            return base.Get(section, name);
        }

        public new void Remove(string section, string name)
        {
            base.Remove(section, name);
        }

        public int Count
        {
            get { return GetSectionNames().Sum(section => GetSectionSettingNames(section).Length); }
        }

        public new string[] GetSectionNames()
        {
            return base.GetSectionNames();
        }

        public new string[] GetSectionSettingNames(string section)
        {
            return base.GetSectionSettingNames(section);
        }

        /// <summary>Whether the settings hold the section.</summary>
        public bool HasSection(string section)
        {
            return GetSectionSettingNames(section) != null;
        }

        /// <summary>
        /// Takes over the other settings' sections and values; a setting of the same section and
        /// name gets the other's value.
        /// </summary>
        public void Merge(DriverSettings other)
        {
            if (other == null)
                throw new ArgumentNullException(nameof(other));
            LoadXml(other.SaveAsXml(), SettingsLoadMethod.Merge);
        }

        /// <summary>A copy of the settings, so changing the copy leaves these alone.</summary>
        public DriverSettings Clone()
        {
            return new DriverSettings(SaveAsXml());
        }

        /// <summary>Sets the value and the type id of a setting, adding it when it is not there.</summary>
        public void CreateOrUpdate(string section, string name, string value, string typeId)
        {
            base.Set(section, name, value, typeId);
        }

        /// <summary>The type id of a setting, or null.</summary>
        public string GetTypeId(string section, string name)
        {
            return FindEntry(section, name)?.TypeId;
        }

        /// <summary>
        /// The settings of every section whose type id is <paramref name="typeId"/> (compared without case).
        /// </summary>
        public IEnumerable<SettingEntry> GetSettingsByTypeReferenceId(string typeId)
        {
            return AllEntries.Where(entry => string.Equals(entry.TypeId, typeId, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>The value of the section's setting of the given type, or null.</summary>
        public string GetValueByTypeId(string section, string typeId)
        {
            SettingEntry entry = FindByTypeId(section, typeId);
            return entry?.Value;
        }

        /// <summary>Sets the value of the section's setting of the given type; false when there is none.</summary>
        public bool UpdateByTypeId(string section, string typeId, string value)
        {
            SettingEntry entry = FindByTypeId(section, typeId);
            if (entry == null)
                return false;
            base.Set(section, entry.Name, value);
            return true;
        }

        /// <summary>
        /// These settings (sections by hardware id, settings by capability name) under the device's
        /// reference ids (collection: empty for the device, a stream's reference id; setting: its
        /// type's reference id), as MultiDriverSettings.ConvertToDriverSettings reads them back.
        /// Sections and settings that the definition does not know are left out.
        /// </summary>
        public MultiDriverSettings ConvertToMultiDriverSettings(Definition.DeviceDefinition definition)
        {
            Definition.Schema.definition def = definition.MainDefinition.Base;
            Definition.Schema.deviceType device = definition.Base;
            var result = new MultiDriverSettings();
            foreach (string hwid in GetSectionNames())
            {
                Definition.Schema.streamType stream = device.capabilities.hwid == hwid ? null
                    : (device.streams ?? new Definition.Schema.streamType[0]).FirstOrDefault(s => s.capabilities.hwid == hwid);
                Definition.Schema.capabilitiesType capabilityList = stream != null ? stream.capabilities
                    : device.capabilities.hwid == hwid ? device.capabilities : null;
                if (capabilityList == null)
                    continue;
                foreach (string capabilityName in GetSectionSettingNames(hwid))
                {
                    Definition.Schema.capabilityType capability = capabilityList.FindCapabilityByName(capabilityName);
                    Definition.Schema.typeType type = capability == null ? null : def.FindTypeByName(capability.type);
                    if (type != null)
                        result.Set(stream != null ? stream.referenceid : string.Empty, type.referenceid, Get(hwid, capabilityName));
                }
            }
            return result;
        }
    }
}

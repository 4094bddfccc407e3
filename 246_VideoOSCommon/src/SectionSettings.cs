using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Globalization;
using System.IO;

namespace VideoOS.Common
{
    /// <summary>
    /// This class contains the basic functionality for the Settings class and the DriverSettings class. A Settings
    /// object may be used if there is only one section of settings, the DriverSettings class must be
    /// used if there are more than one section of settings.
    /// </summary>
    /// <remarks>
    /// The general idea in mediOS is that core and addon code runs on the client side. This component (and its default settings)
    /// provides a definition for how settings are stored (and by default retrieved).
    /// The client side can define how settings are stored by inheriting and specializing from the classes defined here.
    /// The DriverSettings version of settings is used for multiple sections of settings.
    ///
    /// For hardware settings on the server side, the server (for driver API) implementation opens the settings and makes
    /// them available both for reading aswell as writing.
    /// 
    /// Settings are stored in an XML file on the client side (by default). The Save() and Load() methods allow the client
    /// to persist the list of settings.
    /// The SaveAsXML() and LoadXml() are made public to allow for platform independent persistence of settings.
    /// (called by the loading and saving of file and by the client when it establish its relationship with the Management Server
    /// The server can tell the client what to save and/or load in its settings (the variants of LoadXml and SaveAsXml with a section parameter).
    /// Section here refers to a device in the multi-driver version and can be blank for the single driver version of the settings objects.
    /// 
    /// Example of settings with two sections from raw data bases on Framedelay and Duration as the two settings names:
    /// <?xml version="1.0" encoding="utf-16"?>
    /// <properties>
    ///  <settings hwid="4F57466F-0EBC-4deb-9B59-06A3C24AE55E">
    ///    <setting>
    ///      <name>Framedelay</name>
    ///      <value>10</value>
    ///    </setting>
    ///  </settings>
    ///  <settings hwid="6F46BD35-6189-43bf-A012-C137CE36CBF9">
    ///    <setting>
    ///      <name>Framedelay</name>
    ///      <value>20</value>
    ///    </setting>
    ///    <setting>
    ///      <name>Duration</name>
    ///      <value>60</value>
    ///    </setting>
    ///  </settings> 
   /// </properties>
    /// 
    /// Example of settings with one section (from audio devices Speaker and Microphone):
    /// <?xml version="1.0" encoding="utf-16"?>
    /// <properties>
    ///  <settings section="Duration">
    ///    <setting>
    ///      <name>Duration</name>
    ///      <value>Both</value>
    ///    </setting>
    ///  </settings>
    /// </properties> 
    /// </remarks>
    public class SectionSettings
    {
        /// <summary>
        /// Guards only the handler list; the settings data has its own lock on _data.
        /// </summary>
        object _settingsChangedEventLock = new Object();
        private event EventHandler<SettingsEventArgs> _settingsChangedEvent;
        List<SettingsChangedEventData> _events = new List<SettingsChangedEventData>();
        /// <summary>
        /// Outer key is the section name (empty string for a single-section object), inner key is
        /// the setting name. Both use ordinal, case-sensitive keys.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> _data = new Dictionary<string, Dictionary<string, string>>();
        private string _sectionAttributeText = "section";

        /// <summary>
        /// Class constructor.
        /// </summary>
        public SectionSettings()
        {

        }
        /// <summary>
        /// Callback function to notify a client program that one or multiple settings have been updated.
        /// </summary>
        /// <remarks>
        /// This functionality allows a client to take actions when a setting has been updated.
        /// Typically testing a Device has begun or stopped.
        /// 
        /// To receive the events, subscribe to the SettingsChanged event. Typically as an added delegate function on a
        /// driver implementation object
        /// </remarks>
        public event EventHandler<SettingsEventArgs> SettingsChanged
        {
           // Subscribing and unsubscribing under a lock keeps concurrent delegate combines from
           // losing a handler.
           add   { lock (_settingsChangedEventLock) { _settingsChangedEvent += value; } }
           remove{ lock (_settingsChangedEventLock) { _settingsChangedEvent -= value; } }
        }
        /// <summary>
        /// Invoke the SettingsChanged callback functions
        /// </summary>
        /// <param name="args">Arguments to pass to the functions</param>
        protected virtual void FireSettingsChanged(SettingsEventArgs args)
        {
            // Handlers are read once under the lock and invoked outside it, so a handler that
            // subscribes or unsubscribes cannot deadlock, and a null check cannot race with the
            // last removal.
            EventHandler<SettingsEventArgs> eventCopy;
            lock(_settingsChangedEventLock)
                eventCopy = _settingsChangedEvent;

            if (eventCopy != null)
                eventCopy(this, args);
        }

        /// <summary>
        /// The attribute name to use for section when using XML
        /// </summary>
        public string SectionAttributeText
        {
            get { return _sectionAttributeText; }
            set { _sectionAttributeText = value; }
        }

        /// <summary>
        /// Remove all setting name and value data.
        /// </summary>
        public void Clear()
        {
            // Also ends any batch in progress and drops queued changes without firing them.
            lock (_data)
            {
                _data.Clear();   
                _updating = false;
                _events.Clear();
            }
        }

        /// <summary>
        /// Set or update a setting value
        /// </summary>
        /// <param name="section">The section name holding the setting</param>
        /// <param name="name">The setting name</param>
        /// <param name="value">The setting value</param>
        protected void Set(string section, string name, string value)
        {
            // Stays null for a new section or a new setting, so the event reports null as the old
            // value.
            string oldValue = null;
            SettingsEventArgs eventOut = null;
            Dictionary<string, string> sectionTable;
            lock (_data)
            {
                // A missing section is created on demand; there is no separate add-section step.
                if (!_data.TryGetValue(section, out sectionTable))
                {
                    sectionTable = new Dictionary<string, string>();
                    _data[section] = sectionTable;
                }
                else
                {
                    sectionTable.TryGetValue(name, out oldValue);
                }
                sectionTable[name] = value;
                // While a batch is open the change is queued for EndUpdate; otherwise a
                // single-change event is built here.
                if(_updating)
                {
                    _events.Add(new SettingsChangedEventData(section, name, oldValue, value));
                }
                else
                {
                    eventOut = new SettingsEventArgs(section, name, oldValue, value);
                }
            }
            // The event fires after the lock is released so handlers can read or write settings
            // without blocking other threads.
            if (eventOut != null)
                FireSettingsChanged(eventOut);
        }

        /// <summary>
        /// Get the setting value, returns null if not found
        /// </summary>
        /// <param name="section">The section name holding the setting</param>
        /// <param name="name">The setting name</param>
        /// <returns>Setting value or null if not found</returns>
        protected string Get(string section, string name)
        {
            lock (_data)
            {
                // A missing section and a missing setting both surface as KeyNotFoundException and
                // both map to null, indistinguishable from a stored null value.
                try
                {
                    Dictionary<string, string> table = _data[section];
                    return table[name];
                }
                catch (KeyNotFoundException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Removes a setting from the settings table.
        /// </summary>
        /// <param name="section">The section name holding the setting</param>
        /// <param name="name">The setting name</param>
        protected void Remove(string section, string name)
        {
            lock (_data)
            {
                // Sets the value to null first so the removal raises (or queues) a change with
                // NewValue null before the key is deleted. The lock is re-entrant, so the nested
                // lock in Set does not deadlock, but the event then fires while _data is still
                // locked.
                Set(section, name, null);
                // The section itself stays in place even when its last setting is removed.
                try
                {
                    Dictionary<string, string> table = _data[section];
                    if (table.ContainsKey(name))
                    {
                        table.Remove(name);
                    }
                }
                catch (KeyNotFoundException)
                {
                }
            }
        }

        /// <summary>
        /// Returns all section names
        /// </summary>
        /// <returns>Array of section names</returns>
        protected string[] GetSectionNames()
        {
            // Copied under the lock so callers get a snapshot that later changes cannot
            // invalidate.
            string[] result;
            lock (_data)
            {
                result = new String[_data.Keys.Count];
                _data.Keys.CopyTo(result, 0);
            }
            return result;
        }

        /// <summary>
        /// Returns all setting names within one section
        /// </summary>
        /// <returns>Array of setting names</returns>
        protected string[] GetSectionSettingNames(string section)
        {
            lock (_data)
            {
                try
                {
                    Dictionary<string, string> table = _data[section];
                    string[] result = new String[table.Keys.Count];
                    table.Keys.CopyTo(result, 0);
                    return result;
                }
                catch (KeyNotFoundException)
                {
                    // Returns null, not an empty array, for an unknown section; callers that
                    // enumerate the result must check for this.
                    return null;
                }
            }
        }

        bool _updating;

        protected virtual bool Updating
        {
            get { return _updating; }
            set { _updating = value; }
        }

        protected virtual List<SettingsChangedEventData> Events
        {
            get { return _events; }
            set { _events = value; }
        }

        protected virtual Dictionary<string, Dictionary<string, string>> Data
        {
            get { return _data; }
            set { _data = value; }
        }

        /// <summary>
        /// Make a series of changes to the settings and make sure they are delivered in one bulk event.
        /// Call Begin before all changes and EndUpdate when done with a series of changes.
        /// </summary>
        public void BeginUpdate()
        {
            // Batches do not nest: a second BeginUpdate has no extra effect and the first
            // EndUpdate ends the batch.
            lock (_data)
            {
                _updating = true;
            }
        }

        /// <summary>
        /// Make a series of changes to the settings and onee all changes are made, call EndUpdate.
        /// Call Begin before all changes and EndUpdate when done with a series of changes.
        /// </summary>
        public void EndUpdate()
        {
            SettingsEventArgs eventArgs = null;
            lock (_data)
            {
                // The queue is copied and cleared under the lock, and the event fires outside it,
                // so changes made by handlers start fresh.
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

        /// <summary>
        /// Fire an event that defines all settings as being updated to their current value.
        /// This will force the entire Device objct to be updated.
        /// </summary>
        public void UpdateAllSettings()
        {
            // Each entry reports the current value as both old and new, e.g. Framedelay=10 gives
            // OldValue 10 and NewValue 10.
            List<SettingsChangedEventData> arr = new List<SettingsChangedEventData>();
            lock (_data)
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> item in _data)
                {
                    foreach (KeyValuePair<string, string> subItem in item.Value)
                    {
                        arr.Add(new SettingsChangedEventData(item.Key, subItem.Key, subItem.Value, subItem.Value));
                    }
                }
            }
            // Nothing is fired when there are no settings.
            if (arr.Count > 0)
                FireSettingsChanged(new SettingsEventArgs(arr.ToArray()));
        }

        /// <summary>
        /// Saves the entire settings file to a string in XML format.
        /// </summary>
        /// <returns>The XML formatted string</returns>
        /// <remarks>
        /// The XML format of the string is defined by the c# XmlTextWriter formatting
        /// (indent each element, UTF-16 encoding etc...).
        /// </remarks>
        public virtual string SaveAsXml()
        {
            StringBuilder sb = new StringBuilder();
            // The invariant culture keeps written text independent of the machine's regional
            // settings.
            XmlTextWriter wr = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            wr.WriteStartElement("properties");
            lock (_data)
            {
                foreach (KeyValuePair<string, Dictionary<string, string>> kv in _data)
                {
                    SaveSectionAsXml(wr, kv.Key, kv.Value);
                }
            }
            wr.WriteEndElement();
            wr.Close();
            return sb.ToString();
        }
        /// <summary>
        /// Saves a single section of the settings file to a string in XML format.
        /// </summary>
        /// <param name="section">Section name to save</param>
        /// <returns>The XML formatted string</returns>
        /// <seealso cref="SaveAsXml()"/>
        public virtual string SaveSectionAsXml(string section)
        {
            StringBuilder sb = new StringBuilder();
            XmlTextWriter wr = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            wr.WriteStartElement("properties");
            lock (_data)
            {
                // An unknown section throws KeyNotFoundException here rather than producing an
                // empty document.
                Dictionary<string, string> sectionTable = _data[section];
                SaveSectionAsXml(wr, section, sectionTable);
            }
            wr.WriteEndElement();
            wr.Close();
            return sb.ToString();
        }
        private void SaveSectionAsXml(XmlTextWriter wr, string section, Dictionary<string, string> sectionTable)
        {
            wr.WriteStartElement("settings");
            // An empty section name writes no attribute, which is how the single-section format is
            // produced and read back as section "".
            if (section.Length > 0)
            {
                wr.WriteAttributeString(_sectionAttributeText, section);   // "section"        "hwid"
            }
            foreach (KeyValuePair<string, string> kv in sectionTable)
            {
                wr.WriteStartElement("setting");
                wr.WriteElementString("name", kv.Key);
                wr.WriteElementString("value", kv.Value);
                wr.WriteEndElement();
            }
            wr.WriteEndElement();  
        }

        /// <summary>
        /// Load and possibly merge an xml settings buffer into the existing settings.
        /// </summary>
        /// <param name="xml">xml buffer to load</param>
        /// <param name="loadMethod">
        /// If method is "replace_all_sections" the loaded settings completely
        /// replace the existing settings.<br />
        /// If method is "merge_by_section" the loaded settings completely replace
        /// the existing settings with the specific key/section, but other key/sections
        /// in the existing settings are not changed.
        /// </param>
        /// <exception cref="System.Exception">xml file content not correct</exception>
        /// <remarks>
        /// This method can be used both by the constructor and by the Load method.
        /// </remarks>
        public void LoadXml(string xml, SettingsLoadMethod loadMethod)
        {
            // Null or empty input is a no-op: nothing is cleared and no event fires.
            if (xml == null || xml.Length == 0)
                return;
            XmlDocument doc = new XmlDocument();
            // Without a resolver, external DTDs and entities referenced by the input are not
            // fetched.
            doc.XmlResolver = null;
            doc.LoadXml(xml);
            List<SettingsChangedEventData> arr = new List<SettingsChangedEventData>();
            lock (_data)
            {
                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                {
                    if (node.Name == "settings")
                    {
                        string section = "";
                        // Only the first attribute is read, whatever its name, and that name
                        // replaces SectionAttributeText, so a later save writes the attribute name
                        // last seen on load.
                        if (node.Attributes.Count > 0)
                        {
                            _sectionAttributeText = node.Attributes[0].Name;
                            section = node.Attributes[0].Value;
                        }

                        // Each child is expected to hold name and value elements; a child missing
                        // either throws NullReferenceException partway through, leaving earlier
                        // entries already applied and no event fired.
                        foreach (XmlNode child in node.ChildNodes)
                        {
                            XmlNode cName = child["name"];
                            XmlNode cValue = child["value"];

                            // Existing settings are overwritten or added to, never deleted,
                            // whatever the load method.
                            string oldValue = null;
                            bool oldValueFound = false;
                            Dictionary<string, string> sectionTable;
                            if (!_data.TryGetValue(section, out sectionTable))
                            {
                                sectionTable = new Dictionary<string, string>();
                                _data[section] = sectionTable;
                            }
                            else
                            {
                                oldValueFound = sectionTable.TryGetValue(cName.InnerText, out oldValue);
                            }
                            sectionTable[cName.InnerText] = cValue.InnerText;

                            // only fire an event when the value has been changed
                            if (loadMethod == SettingsLoadMethod.Reload)
                            {
                                arr.Add(new SettingsChangedEventData(section, cName.InnerText, oldValueFound?oldValue:null, cValue.InnerText));
                            }
                            else if (!oldValueFound || String.Compare(oldValue, cValue.InnerText) != 0)
                            {
                                arr.Add(new SettingsChangedEventData(section, cName.InnerText, oldValueFound ? oldValue : null, cValue.InnerText));
                            }
                        }
                    }
                }
            }
            // All changes from one load arrive in a single event, fired after the lock is
            // released.
            if (arr.Count > 0)
            {
                SettingsEventArgs eventOut = new SettingsEventArgs(arr.ToArray());
                arr.Clear();
                FireSettingsChanged(eventOut);
            }
        }

        /// <summary>
        /// Loads settings from XML, reporting every loaded setting (as Reload does).
        /// </summary>
        public void LoadXml(string xml)
        {
            LoadXml(xml, SettingsLoadMethod.Reload);
        }
    }
}

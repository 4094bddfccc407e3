using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using VideoOS.Common.Integration.Drivers;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Collection of Ptz Presets which can be serialized in xml
    /// </summary>
    public class PtzPresetCollection : IEnumerable<PtzPreset>
    {
        /// <summary>
        /// Event that is raised when the collection is changed
        /// </summary>
        public event EventHandler Changed;

        /// <summary>
        /// Returns the number of presets in the collection.
        /// </summary>
        public int Count
        {
            [DebuggerStepThrough]
            get
            {
                return presets.Count;
            }
        }

        /// <summary>
        /// Provides an xml string containing no presets.
        /// </summary>
        public static string EmptyXml
        {
            [DebuggerStepThrough]
            get
            {
                // Serializes a fresh collection, giving a presets root with no children.
                return new PtzPresetCollection().SaveAsXml();
            }
        }

        /// <summary>
        /// A linked list keeps insertion order, which is also lookup and serialization order;
        /// duplicate keys are allowed.
        /// </summary>
        private LinkedList<PtzPreset> presets;

        /// <summary>
        /// Instantiates the Ptz preset
        /// </summary>
        public PtzPresetCollection()
        {
            presets = new LinkedList<PtzPreset>();
        }

        /// <summary>
        /// Fires the changed event if anyone listens
        /// </summary>
        public void OnChange()
        {
            if (Changed != null)
                Changed(this, new EventArgs());
        }

        /// <summary>
        /// Clears the xml serialized preset collection
        /// </summary>
        public void Clear()
        {
            // Raises Changed even when the collection was already empty.
            presets.Clear();
            OnChange();
        }

        /// <summary>
        /// Removes specified key from collection.
        /// </summary>
        /// <param name="key">Key (Guid string, numbered key or manual preset name)</param>
        public void Remove(string key)
        {
            PtzPreset p = GetPresetByKey(presets, key);
            if (p != null)
            {
                presets.Remove(p);
                OnChange();
            }
        }

        /// <summary>
        /// Removes specified key from collection.
        /// </summary>
        /// <param name="id">Id of the Ptz preset </param>
        public void Remove(Guid id)
        {
            PtzPreset p = presets.FirstOrDefault(c => c.Id == id);
            if (p != null)
            {
                presets.Remove(p);
                OnChange();
            }
        }

        /// <summary>
        /// Adds the preset to the collection.
        /// </summary>
        /// <param name="preset">Ptz Preset</param>
        public void Add(PtzPreset preset)
        {
            // No duplicate check; a later preset with the same key is hidden by the earlier one in
            // key lookups.
            presets.AddLast(preset);
            OnChange();
        }

        /// <summary>
        /// Gets the preset associated with a specific key.
        /// </summary>
        /// <param name="key">the key of the preset (Guid string, numbered key, or preset name)</param>
        /// <returns>PtzPreset or null if not found</returns>
        public PtzPreset this[string key]
        {
            get
            {
                return GetPresetByKey(presets, key);
            }
        }

        /// <summary>
        /// Gets whether the specified key exists in the collection as a key to a preset.
        /// </summary>
        /// <param name="key">the key to check (Guid string, number key or manual preset name)</param>
        /// <returns>Boolean.</returns>
        public bool ContainsKey(string key)
        {
            return GetPresetByKey(presets, key) != null;
        }

        /// <summary>
        /// Deserializes the contents of the xml string into the presets collection.
        /// </summary>
        /// <param name="xml">a string containing a valid xml serialized format of the presets</param>
        public static PtzPresetCollection FromXml(string xml)
        {
            PtzPresetCollection presets = new PtzPresetCollection();
            presets.LoadXml(xml);
            return presets;
        }

        /// <summary>
        /// Loads the xml serialized preset collection
        /// </summary>
        /// <param name="xml">a string in xml format</param>
        public void LoadXml(string xml)
        {
            string element = "";
            string closeElement = "";
            Guid id = Guid.Empty;
            int number = -1;
            bool isDevicePreset = false;
            bool isDefault = false;
            bool isNumbered = false;
            string name = "";
            string key = "";
            string description = "";
            bool locked = false;
            PtzArgs ptzArgs = new PtzArgs();

            // Existing presets are removed first, so loading replaces rather than merges.
            Clear();

            using (StringReader reader = new StringReader(xml))
            {
                using (XmlTextReader xReader = new XmlTextReader(reader))
                {
                    // With the resolver turned off, external entities and DTDs are not fetched.
                    xReader.XmlResolver = null;
                    while (xReader.Read())
                    {
                        if (xReader.NodeType == XmlNodeType.Element)
                        {
                            element = xReader.Name;

                            if (element == "preset")
                            {
                                // A missing or malformed id attribute throws here; every
                                // per-preset field is reset so values do not carry over from the
                                // previous preset.
                                id = new Guid(xReader.GetAttribute("id"));
                                key = "";
                                number = -1;
                                isDevicePreset = false;
                                isDefault = false;
                                isNumbered = false;
                                name = "";
                                description = "";
                                ptzArgs = new PtzArgs(); // clear ptzargs
                                locked = false;
                            }
                            if (element == "ptzargs")
                            {
                                ptzArgs = new PtzArgs();
                                // For an empty ptzargs element, fresh default args are kept.
                                if (!xReader.IsEmptyElement)
                                    ptzArgs.LoadXmlFragment(xReader);
                            }
                        }
                        if (xReader.NodeType == XmlNodeType.EndElement)
                        {
                            closeElement = xReader.Name;
                            if (closeElement == "preset")
                            {
                                // A preset that never set a non-empty id is rejected.
                                if (id == Guid.Empty)
                                    throw new ArgumentException("The preset xml contains a preset without an id.", "xml");
                                PtzPreset preset;
                                // The numbered constructor is used only when isnumbered is true;
                                // otherwise the number text is ignored.
                                if (isNumbered)
                                    preset = new PtzPreset(id, key, number, name, description, ptzArgs, isDevicePreset, isDefault, locked);
                                else
                                    preset = new PtzPreset(id, key, name, description, ptzArgs, isDevicePreset, isDefault, locked);
                                Add(preset);
                            }
                        }
                        if (xReader.NodeType == XmlNodeType.Text)
                        {
                            // Text is matched to the last opened element; unknown elements are
                            // ignored. An empty number element gives no text node, so non-numbered
                            // presets parse without error.
                            switch (element)
                            {
                                case "key":
                                    key = xReader.Value;
                                    break;
                                case "number":
                                    number = Convert.ToInt32(xReader.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "isnumbered":
                                    isNumbered = Convert.ToBoolean(xReader.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "name":
                                    name = xReader.Value;
                                    break;
                                case "description":
                                    description = xReader.Value;
                                    break;
                                case "isdevicepreset":
                                    isDevicePreset = Convert.ToBoolean(xReader.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "isdefault":
                                    isDefault = Convert.ToBoolean(xReader.Value, CultureInfo.InvariantCulture);
                                    break;
                                case "locked":
                                    locked = Convert.ToBoolean(xReader.Value, CultureInfo.InvariantCulture);
                                    break;
                            }
                        }

                        // Changed is raised for every XML node read, as well as by each Add, so
                        // listeners see many events per load.
                        OnChange();
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the presets into an xml string.
        /// </summary>
        /// <returns></returns>
        public string SaveAsXml()
        {
            StringBuilder sb = new StringBuilder();

            // Invariant culture keeps numbers and booleans written in a form that LoadXml parses
            // back.
            using (StringWriter reader = new StringWriter(sb, CultureInfo.InvariantCulture))
            {
                using (XmlTextWriter xWriter = new XmlTextWriter(reader))
                {
                    xWriter.WriteStartElement("presets");
                    WritePresets(xWriter);
                    xWriter.WriteEndElement();
                    xWriter.Close();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns a copy of this presets object.
        /// </summary>
        /// <returns></returns>
        public PtzPresetCollection Copy()
        {
            // A deep copy made by a serialization round trip, so anything not written by
            // WritePresets is not copied.
            return PtzPresetCollection.FromXml(SaveAsXml());
        }

        #region Private Methods
        private void WritePresets(XmlTextWriter wr)
        {
            foreach (PtzPreset preset in presets)
            {
                wr.WriteStartElement("preset");
                wr.WriteAttributeString("id", preset.Id.ToString());
                wr.WriteElementString("key", preset.Key);
                wr.WriteElementString("name", preset.Name);
                // Non-numbered presets write an empty number element, which LoadXml skips.
                wr.WriteElementString("number", preset.IsNumbered ? preset.Number.ToString(CultureInfo.InvariantCulture) : "");
                wr.WriteElementString("description", preset.Description);
                wr.WriteElementString("isnumbered", preset.IsNumbered.ToString(CultureInfo.InvariantCulture));
                wr.WriteElementString("isdevicepreset", preset.IsDevicePreset.ToString(CultureInfo.InvariantCulture));
                wr.WriteElementString("isdefault", preset.IsDefault.ToString(CultureInfo.InvariantCulture));
                wr.WriteElementString("locked", preset.Locked.ToString(CultureInfo.InvariantCulture));
                preset.PtzArgs.SaveAsXml(wr);
                wr.WriteEndElement();
            }
        }

        internal static PtzPreset GetPresetByKey(LinkedList<PtzPreset> presets, string key)
        {
            // Lookup order: exact key, then id string ignoring case, then exact name; the first
            // match in insertion order wins.
            PtzPreset preset = presets.FirstOrDefault(p => string.Equals(key, p.Key, StringComparison.Ordinal));
            if (preset != null)
                return preset;
            preset = presets.FirstOrDefault(p => string.Equals(key, p.Id.ToString(), StringComparison.OrdinalIgnoreCase));
            if (preset != null)
                return preset;
            preset = presets.FirstOrDefault(p => string.Equals(key, p.Name, StringComparison.Ordinal));
            if (preset != null)
                return preset;
            return null;
        }
        #endregion

        #region IEnumerable<PtzPreset> Members

        /// <summary>
        /// Gets a new enumerator
        /// </summary>
        /// <returns>IEnumerator</returns>
        public IEnumerator<PtzPreset> GetEnumerator()
        {
            return presets.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return presets.GetEnumerator();
        }

        #endregion
    }
}

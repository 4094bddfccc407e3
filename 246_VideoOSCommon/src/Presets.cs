/*
 * Keeps Preset objects in a SortedList keyed by each preset's KeyAsString, so enumeration follows
 * key order, and raises Changed from its own mutating members. LoadXml empties the list, then
 * streams through the XML with XmlTextReader. It remembers the last opened element name, gathers
 * one preset's fields from text nodes and adds the preset when its closing tag is reached.
 * SaveAsXml writes the same element layout back and hands the PTZ arguments to PTZArgs.
 * ValuesByName gives a copy of the values ordered by name instead of by key.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using VideoOS.Common;
using VideoOS.Common.Drivers;

namespace VideoOS.Common
{
    /// <summary>
    /// This class handles additional arguments necessary for PTZDriverCommand.GoToPreset.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Naming",
                     "CA1710:IdentifiersShouldHaveCorrectSuffix")] 
    public class Presets : SortedList
    {
        /// <summary>
        /// The event's backing field is excluded from serialization, so subscribers are not
        /// serialized along with the list.
        /// </summary>
        [field:NonSerialized]
        public event EventHandler Changed;

        /// <summary>
        /// Clears the contents of SortedList.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // A delegate with no subscribers is null, hence the check before every raise.
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Removes the item with the specific key from the SortedList object.
        /// </summary>
        /// <param name="key">
        /// The key of the element to remove.
        /// </param>
        public void Remove(string key)
        {
            // A missing key is ignored and raises no Changed.
            if (Contains(key))
            {
                base.Remove(key);
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Add Preset.
        /// </summary>
        /// <param name="preset"></param>
        public void Add(Preset preset)
        {
            // SortedList.Add throws ArgumentException on a duplicate key, so in that case Changed
            // is not raised and the existing preset stays.
            Add(preset.KeyAsString, preset);
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <value>The value associated with the specified key.</value>
        public new Preset this[string key]
        {
            get
            {
                // Yields null both for a missing key and for a value that is not a Preset.
                return base[key] as Preset;
            }
            set
            {
                // The indexer's key argument is not used; the preset is stored under its own
                // KeyAsString, so setting this["x"] to a preset keyed "y" writes entry "y".
                base[value.KeyAsString] = value;
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Clears current Presets and initializes from the specified xml.
        /// </summary>
        /// <param name="xml">Xml serialization to create the Presets from.</param>
        public void LoadXml(string xml)
        {
            // Holds the most recent start element name, which decides how later text nodes are
            // read.
            string name = "";
            string endname;
            int number = -1;
            bool isDevicePreset = false;
            bool isNumbered = false;
            string presetName = "";
            string presetDesc = "";
            PTZArgs args = new PTZArgs();
            // Clear raises Changed once before any parsing starts.
            Clear();

            StringReader stringReader = new StringReader(xml);
            XmlTextReader xmlReader = new XmlTextReader(stringReader);
            // Stops the reader from resolving external resources such as DTDs.
            xmlReader.XmlResolver = null;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    name = xmlReader.Name;
                    switch (name)
                    {
                        case "preset":
                            // Resets every per-preset field so values from the previous preset
                            // never carry over into this one.
                            number = -1;
                            isDevicePreset = false;
                            isNumbered = false;
                            presetName = "";
                            presetDesc = "";
                            args = new PTZArgs();
                            break;
                        case "ptzargs":
                            args = new PTZArgs();
                            // For an empty ptzargs element the preset keeps default PTZArgs.
                            if (!xmlReader.IsEmptyElement)
                            {
                                args.LoadXmlFragment(xmlReader);
                            }
                            break;

                    }
                }
                if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    endname = xmlReader.Name;
                    if (endname == "preset")
                    {
                        Preset p;
                        // Presets with isNumbered false use the named constructor and drop the
                        // number.
                        if (isNumbered)
                        {
                            p = new Preset(number, presetName, presetDesc, args, isDevicePreset);
                        }
                        else
                        {
                            p = new Preset(presetName, presetDesc, args, isDevicePreset);
                        }
                        Add(p);
                    }
                }
                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    // Text is matched against the last opened element. An empty number element
                    // produces no text node, so number stays -1.
                    switch (name)
                    {
                        case "number":
                            number = Convert.ToInt32(xmlReader.Value, CultureInfo.InvariantCulture);
                            break;
                        case "isdevicepreset":
                            isDevicePreset = Convert.ToBoolean(xmlReader.Value, CultureInfo.InvariantCulture);
                            break;
                        case "isnamed":
                            // isnamed is the inverse of isnumbered; whichever of the two is read
                            // later decides.
                            isNumbered = !Convert.ToBoolean(xmlReader.Value, CultureInfo.InvariantCulture);
                            break;
                        case "isnumbered":
                            isNumbered = Convert.ToBoolean(xmlReader.Value, CultureInfo.InvariantCulture);
                            break;
                        case "name":
                            presetName = xmlReader.Value;
                            break;
                        case "description":
                            presetDesc = xmlReader.Value;
                            break;
                    }
                }
                // Runs after every node read, so one load raises Changed many times, on top of the
                // raise inside each Add.
                if (Changed != null)
                {
                    Changed(this, new EventArgs());
                }
            }

        }

        /// <summary>
        /// Serializes the Presets as Xml.
        /// </summary>
        /// <returns>Xml representation of the Presets.</returns>
        public string SaveAsXml()
        {
            StringBuilder builder = new StringBuilder();
            // The invariant culture keeps the output culture-independent, matching the invariant
            // parsing in LoadXml.
            XmlTextWriter w = new XmlTextWriter(new StringWriter(builder, CultureInfo.InvariantCulture));
            w.WriteStartElement("presets");
            WritePresets(w, this);
            w.WriteEndElement();
            w.Close();
            return builder.ToString();
        }

        /// <summary>
        /// Value collection sorted by name.
        /// </summary>
        public ICollection ValuesByName
        {
            get
            {
                ArrayList l = new ArrayList(Values);
                l.Sort(new CollectionSortComparer());
                return l;
            }
        }
        internal class CollectionSortComparer : IComparer
        {
            int IComparer.Compare(object x, object y)
            {
                // Orders presets by Name, ignoring case, under the current UI culture; a value
                // that is not a Preset throws InvalidCastException.
                return new CaseInsensitiveComparer(CultureInfo.CurrentUICulture).Compare(((Preset)x).Name, ((Preset)y).Name);
            }
        }

        private void WritePresets(XmlTextWriter wr, Presets presets)
        {
            // Entries are written in SortedList key order.
            foreach (DictionaryEntry de in this)
            {
                Preset p = (Preset)de.Value;
                wr.WriteStartElement("preset");
                wr.WriteElementString("name", p.Name);
                // Named presets write an empty number, which LoadXml leaves at -1.
                wr.WriteElementString("number", p.IsNumbered ? p.Number.ToString(CultureInfo.InvariantCulture) : "");
                wr.WriteElementString("description", p.Description);
                wr.WriteElementString("isnumbered", p.IsNumbered.ToString(CultureInfo.InvariantCulture));
                wr.WriteElementString("isdevicepreset", p.IsDevicePreset.ToString(CultureInfo.InvariantCulture));
                // LoadXml reads this part back only if PTZArgs writes it as a ptzargs element.
                p.PTZArgs.SaveAsXml(wr);
                wr.WriteEndElement();
            }
        }
    }
}

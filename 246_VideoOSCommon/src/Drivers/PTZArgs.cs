using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace VideoOS.Common.Drivers
{
    /// <summary>
    /// Class contains PTZ arguments: named movements, speeds and automatic flags, as kept with a
    /// <see cref="Preset"/>. Brought over from PtzArgs of VideoOS.Common.Integration, with the members
    /// that this assembly calls.
    /// </summary>
    [Serializable]
    public class PTZArgs
    {
        private ArrayList movementList;
        private ArrayList speedList;
        private ArrayList automaticList;

        private const string PrimaryXmlTag = "ptzargs";

        /// <summary>
        /// Initializes a new instance of the <see cref="PTZArgs"/> class.
        /// </summary>
        public PTZArgs()
        {
            movementList = new ArrayList();
            speedList = new ArrayList();
            automaticList = new ArrayList();
        }

        /// <summary>
        /// Loads the XML from a XmlTextReader object.
        /// </summary>
        /// <param name="xmlTextReader">an object with the xml to load from</param>
        /// <exception cref="ArgumentNullException">if xmlTextReader is null</exception>
        public void LoadXmlFragment(XmlTextReader xmlTextReader)
        {
            if (xmlTextReader == null)
            {
                throw new ArgumentNullException("xmlTextReader");
            }

            // name and val hold the latest text seen inside <name> and <value>. A closing
            // movement, speed or automatic element then stores that pair.
            string tag = "";
            string name = "";
            string val = "";

            // Reading stops right after the closing ptzargs or preset element, so a reader
            // positioned in a larger document is left for the caller to continue.
            while (xmlTextReader.Read())
            {
                if (xmlTextReader.NodeType == XmlNodeType.Element)
                {
                    tag = xmlTextReader.Name;
                }
                else if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    switch (xmlTextReader.Name)
                    {
                        case "movement":
                            SetMovement(name, Convert.ToDouble(val, CultureInfo.InvariantCulture));
                            break;
                        case "speed":
                            SetSpeed(name, Convert.ToDouble(val, CultureInfo.InvariantCulture));
                            break;
                        case "automatic":
                            SetAuto(name, Convert.ToBoolean(val, CultureInfo.InvariantCulture));
                            break;
                        case PrimaryXmlTag:
                        case "preset":
                            return;
                    }
                }
                else if (xmlTextReader.NodeType == XmlNodeType.Text)
                {
                    switch (tag)
                    {
                        case "name":
                            name = xmlTextReader.Value;
                            break;
                        case "value":
                            val = xmlTextReader.Value;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Save as XML: movements, then speeds, then automatic flags, each in the order the names were
        /// first set.
        /// </summary>
        /// <param name="xmlTextWriter">The place to save to</param>
        public void SaveAsXml(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement(PrimaryXmlTag);
            foreach (PtzPairDouble pair in movementList)
            {
                WritePair(xmlTextWriter, "movement", pair.Name, Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            foreach (PtzPairDouble pair in speedList)
            {
                WritePair(xmlTextWriter, "speed", pair.Name, Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
            foreach (PtzPairBoolean pair in automaticList)
            {
                WritePair(xmlTextWriter, "automatic", pair.Name, pair.Value ? "true" : "false");
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Sets the movement. NaN is skipped rather than stored.
        /// </summary>
        public void SetMovement(string name, double value)
        {
            if (!Double.IsNaN(value))
            {
                SetValue(movementList, name, value);
            }
        }

        /// <summary>
        /// Sets the speed. NaN is skipped rather than stored.
        /// </summary>
        public void SetSpeed(string name, double value)
        {
            if (!Double.IsNaN(value))
            {
                SetValue(speedList, name, value);
            }
        }

        /// <summary>
        /// Sets the automatic flag.
        /// </summary>
        public void SetAuto(string name, bool value)
        {
            foreach (PtzPairBoolean pair in automaticList)
            {
                if (pair.Name == name)
                {
                    pair.Value = value;
                    return;
                }
            }
            automaticList.Add(new PtzPairBoolean(name, value));
        }

        private static void WritePair(XmlTextWriter wr, string element, string name, string value)
        {
            wr.WriteStartElement(element);
            wr.WriteElementString("name", name);
            wr.WriteElementString("value", value);
            wr.WriteEndElement();
        }

        /// <summary>
        /// Updates the existing pair in place or appends a new one, so names stay unique.
        /// </summary>
        private static void SetValue(ArrayList list, string name, double value)
        {
            foreach (PtzPairDouble pair in list)
            {
                if (pair.Name == name)
                {
                    pair.Value = value;
                    return;
                }
            }
            list.Add(new PtzPairDouble(name, value));
        }
    }

    /// <summary>
    /// Encapsulates a named double value for PTZ.
    /// </summary>
    [Serializable]
    public class PtzPairDouble
    {
        public PtzPairDouble(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public double Value { get; set; }
    }

    /// <summary>
    /// Encapsulates a named boolean value for PTZ.
    /// </summary>
    [Serializable]
    public class PtzPairBoolean
    {
        public PtzPairBoolean(string name, bool value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public bool Value { get; set; }
    }
}

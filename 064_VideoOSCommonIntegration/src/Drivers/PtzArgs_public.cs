using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Xml;

namespace VideoOS.Common.Integration.Drivers
{
    /// <summary>
    /// Class contains PTZ arguments used by actions PTZMove and PTZMoveRelative.
    /// </summary>
    [Serializable]
    public partial class PtzArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PtzArgs"/> class.
        /// </summary>
        public PtzArgs()
        {
            // Every list starts empty, so a new instance has no pan, tilt or zoom, and the getters
            // return NaN until a value is set.
            movementList = new ArrayList();
            speedList = new ArrayList();
            automaticList = new ArrayList();
            // Normalized is not written by SaveAsXml or read by LoadXml, so it only comes from
            // this default or from the setter.
            Normalized = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzArgs"/> class from an existing one.
        /// </summary>
        /// <param name="args">The args to copy.</param>
        /// <exception cref="ArgumentNullException">args</exception>
        public PtzArgs(PtzArgs args)
        {
            if (args == null)
            {
                throw new ArgumentNullException("args");
            }
            // The source's Normalized is not carried over. The copy is always true, because the
            // XML round trip below does not include it.
            Normalized = true;
            
            movementList = new ArrayList();
            speedList = new ArrayList();
            automaticList = new ArrayList();
            
            // Copying through XML gives the new instance its own pair objects, so later changes to
            // either instance do not reach the other.
            string xml = args.SaveAsXml();
            LoadXml(xml);
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>a new instance (copy) of this instance</returns>
        public PtzArgs Clone()
        {
            return new PtzArgs(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PtzArgs"/> class from xml.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public PtzArgs(string xml)
        {
            // A null string makes the StringReader in LoadXml throw ArgumentNullException.
            movementList = new ArrayList();
            speedList = new ArrayList();
            automaticList = new ArrayList();
            
            Normalized = true;
            LoadXml(xml);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the values are normalized.
        /// </summary>
        public bool Normalized { get; set; }

        /// <summary>
        /// Loads the PTZ arguments from xml.
        /// </summary>
        /// <param name="xml">The XML.</param>
        public void LoadXml(string xml)
        {
            // Entries are added or overwritten by name and nothing is cleared first, so loading
            // onto a filled instance merges with what is already there.
            using(StringReader reader = new StringReader(xml))
            {
                using(XmlTextReader xmlReader = new XmlTextReader(reader))
                {
                    LoadXmlFragment(xmlReader);
                    xmlReader.Close();
                }
            }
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
            string new_tag = "";
            string name = "";
            string val = "";

            PtzArgs ptz = this;

            // Reading stops right after the closing ptzargs or preset element, so a reader
            // positioned in a larger document is left for the caller to continue. Without such an
            // element the whole reader is consumed.
            while (xmlTextReader.Read())
            {
                if (xmlTextReader.NodeType == XmlNodeType.Element)
                {
                    // Only the most recent start element is kept, and it decides where the next
                    // text node goes.
                    tag = xmlTextReader.Name;
                }
                else if (xmlTextReader.NodeType == XmlNodeType.EndElement)
                {
                    new_tag = xmlTextReader.Name;

                    switch (new_tag)
                    {
                        case "movement":
                            // Parsed with invariant culture, so "0.5" means one half on every
                            // machine. Text that is not a number throws FormatException, and a NaN
                            // value is dropped by SetMovement.
                            ptz.SetMovement(name, Convert.ToDouble(val, CultureInfo.InvariantCulture));
                            break;
                        case "speed":
                            ptz.SetSpeed(name, Convert.ToDouble(val, CultureInfo.InvariantCulture));
                            break;
                        case "automatic":
                            // Convert.ToBoolean accepts "true" or "false" in any case. Other text
                            // throws FormatException.
                            ptz.SetAuto(name, Convert.ToBoolean(val, CultureInfo.InvariantCulture));
                            break;
                        // End tags for name, value or unknown elements fall through and are
                        // ignored.
                        case PrimaryXmlTag:
                        case "preset":
                            return;
                    }
                }
                else if (xmlTextReader.NodeType == XmlNodeType.Text)
                {
                    // Text inside any other element is ignored.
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
        /// Save as XML.
        /// </summary>
        /// <returns>The XML</returns>
        public string SaveAsXml()
        {
            // No XML declaration is written and the output is not indented, e.g.
            // <ptzargs><movement><name>pan</name><value>0.5</value></movement></ptzargs>.
            using(StringWriter stream = new StringWriter(CultureInfo.InvariantCulture))
            {
                using(XmlTextWriter xmlWriter = new XmlTextWriter(stream))
                {
                    SaveAsXml(xmlWriter);
                    stream.Flush();
                    return stream.ToString();
                }
            }
        }

        /// <summary>
        /// Save as XML.
        /// </summary>
        /// <param name="xmlTextWriter">The place to save to</param>
        public void SaveAsXml(XmlTextWriter xmlTextWriter)
        {
            SaveAsXml(xmlTextWriter, PrimaryXmlTag);
        }

        /// <summary>
        /// Saves the XML fragment.
        /// </summary>
        /// <param name="primaryTag">The primary tag.</param>
        /// <returns></returns>
        public string SaveAsXmlFragment(string primaryTag)
        {
            // The root element is named primaryTag instead of ptzargs. LoadXmlFragment only stops
            // at a closing ptzargs or preset element, so a fragment saved under any other tag is
            // read to the end of its reader.
            StringWriter stream = new StringWriter(CultureInfo.InvariantCulture);
            XmlTextWriter xmlWriter = new XmlTextWriter(stream);
            SaveAsXml(xmlWriter, primaryTag);
            stream.Flush();
            return stream.ToString();            
        }

        /// <summary>
        /// Writes movements, then speeds, then automatic flags, each in the order the names were
        /// first set. LoadXmlFragment accepts them in any order.
        /// </summary>
        private void SaveAsXml(XmlTextWriter wr, string primarytag)
        {
            wr.WriteStartElement(primarytag);
            foreach (PtzPairDouble pair in movementList)
            {
                wr.WriteStartElement("movement");
                string key = pair.Name;
                // Invariant culture keeps the decimal point a dot, e.g. 0.25 is written as "0.25"
                // even where the local culture uses a comma.
                string value = Convert.ToString(Convert.ToDouble(pair.Value), CultureInfo.InvariantCulture);
                wr.WriteElementString("name", key);
                wr.WriteElementString("value", value);
                wr.WriteEndElement();
            }

            foreach (PtzPairDouble pair in speedList)
            {
                wr.WriteStartElement("speed");
                string key = pair.Name;
                string value = Convert.ToString(Convert.ToDouble(pair.Value), CultureInfo.InvariantCulture);
                wr.WriteElementString("name", key);
                wr.WriteElementString("value", value);
                wr.WriteEndElement();
            }

            foreach (PtzPairBoolean pair in automaticList)
            {
                wr.WriteStartElement("automatic");
                string key = pair.Name;
                // Written in lower case. LoadXmlFragment reads it back through Convert.ToBoolean.
                string value = (Convert.ToBoolean(pair.Value)) ? "true" : "false";
                wr.WriteElementString("name", key);
                wr.WriteElementString("value", value);
                wr.WriteEndElement();
            }
            wr.WriteEndElement();
        }

        /* ////////////// automatic ////////////// */

        /// <summary>
        /// Determines whether a automatic flag is defined.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>
        /// 	<c>true</c> if automatic is defined; otherwise, <c>false</c>.
        /// </returns>
        public bool AutoDefined(string name)
        {
            return ContainsKey(automaticList, name);
        }

        /// <summary>
        /// Determines whether a automatic flag is defined.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>
        /// 	<c>true</c> if automatic is defined; otherwise, <c>false</c>.
        /// </returns>
        public bool AutoDefined(Guid id)
        {
            return ContainsKey(automaticList, id.ToString().ToUpperInvariant());
        }

        /// <summary>
        /// Gets the automatic flag.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public bool GetAuto(string name)
        {
            // Returns false both for a flag set to false and for a name never set. Use AutoDefined
            // to tell them apart.
            return GetBooleanValue(automaticList, name);
        }

        /// <summary>
        /// Sets the automatic flag.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetAuto(string name, bool value)
        {
            SetValue(automaticList, name, value);
        }

        /// <summary>
        /// Sets the automatic flag
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="value">if set to <c>true</c> [value].</param>
        public void SetAuto(Guid id, bool value)
        {
            SetValue(automaticList, id.ToString().ToUpperInvariant(), value);
        }

        /* ////////////// lists ////////////// */

        /// <summary>
        /// Gets the list of movements defined for this args.
        /// </summary>
        /// <returns>a non-null ArrayList list of PtzPairDouble objects</returns>
        public ArrayList GetMovementList()
        {
            // This is a shallow copy. Adding or removing items in the returned list leaves this
            // instance alone, but the pair objects are shared, so changing a pair's Value changes
            // this instance.
            return (ArrayList)movementList.Clone();
        }

        /// <summary>
        /// Gets the list of speeds defined for this args.
        /// </summary>
        /// <returns>a non-null ArrayList list of PtzPairDouble objects</returns>
        public ArrayList GetSpeedList()
        {
            return (ArrayList)speedList.Clone();
        }

        /// <summary>
        /// Gets the list of automatic flags defined for this args.
        /// </summary>
        /// <returns>a non-null ArrayList list of PtzPairBoolean objects</returns>
        public ArrayList GetAutomaticList()
        {
            return (ArrayList)automaticList.Clone();
        }

        /* ////////////// special movements ////////////// */

        /// <summary>
        /// Gets a value indicating whether this instance has a pan argument.
        /// </summary>
        /// <value><c>true</c> if pan was defined in xml; otherwise, <c>false</c>.</value>
        public bool PanAvailable
        {
            // Names compare ordinally and case-sensitively, so a movement stored as "Pan" does not
            // count.
            get { return ContainsKey(movementList, "pan"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a tilt argument.
        /// </summary>
        /// <value><c>true</c> if tilt was defined in xml; otherwise, <c>false</c>.</value>
        public bool TiltAvailable
        {
            get { return ContainsKey(movementList, "tilt"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a zoom argument.
        /// </summary>
        /// <value><c>true</c> if zoom was defined in xml; otherwise, <c>false</c>.</value>
        public bool ZoomAvailable
        {
            get { return ContainsKey(movementList, "zoom"); }
        }


        /// <summary>
        /// Gets a value indicating whether this instance has a pan speed argument.
        /// </summary>
        /// <value><c>true</c> if pan was defined in xml; otherwise, <c>false</c>.</value>
        public bool PanSpeedAvailable
        {
            get { return ContainsKey(speedList, "pan"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a tilt speed argument.
        /// </summary>
        /// <value><c>true</c> if tilt was defined in xml; otherwise, <c>false</c>.</value>
        public bool TiltSpeedAvailable
        {
            get { return ContainsKey(speedList, "tilt"); }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has a zoom speed argument.
        /// </summary>
        /// <value><c>true</c> if zoom was defined in xml; otherwise, <c>false</c>.</value>
        public bool ZoomSpeedAvailable
        {
            get { return ContainsKey(speedList, "zoom"); }
        }


        /// <summary>
        /// Gets or sets the pan movement.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double Pan
        {
            // Returns NaN when pan was never set. Assigning NaN is ignored, so once set, the value
            // cannot be removed through this property.
            get { return GetDoubleValue(movementList, "pan"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(movementList, "pan", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the tilt movement.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double Tilt
        {
            get { return GetDoubleValue(movementList, "tilt"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(movementList, "tilt", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the zoom movement.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double Zoom
        {
            get { return GetDoubleValue(movementList, "zoom"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(movementList, "zoom", value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the pan speed.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double PanSpeed
        {
            get { return GetDoubleValue(speedList, "pan"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(speedList, "pan", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the tilt speed.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double TiltSpeed
        {
            get { return GetDoubleValue(speedList, "tilt"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(speedList, "tilt", value);
                }
            }
        }
        /// <summary>
        /// Gets or sets the zoom speed.
        /// </summary>
        /// <value>The let value be NaN then this value is not defined.</value>
        [System.Xml.Serialization.XmlIgnore]
        public double ZoomSpeed
        {
            get { return GetDoubleValue(speedList, "zoom"); }
            set
            {
                if (!Double.IsNaN(value))
                {
                    SetValue(speedList, "zoom", value);
                }
            }
        }

        /* ////////////// normal movements ////////////// */

        /// <summary>
        /// Sets the movement.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void SetMovement(string name, double value)
        {
            // NaN is skipped rather than stored, which keeps NaN free to mean undefined in
            // GetMovement. Infinities are stored.
            if (!Double.IsNaN(value))
            {
                SetValue(movementList, name, value);
            }
        }

        /// <summary>
        /// Sets the speed.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        public void SetSpeed(string name, double value)
        {
            if (!Double.IsNaN(value))
            {
                SetValue(speedList, name, value);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a movement was defined in xml.
        /// The generic equivalent to: PanAvailable, TiltAvailable and ZoomAvailable.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <value><c>true</c> if defined in xml; otherwise, <c>false</c>.</value>
        public bool Available(string name)
        {
            return ContainsKey(movementList, name);
        }

        /// <summary>
        /// Gets a value indicating whether a speed was defined in xml.
        /// The generic equivalent to: PanSpeedAvailable, TiltSpeedAvailable and ZoomSpeedAvailable.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <value><c>true</c> if defined in xml; otherwise, <c>false</c>.</value>
        public bool SpeedAvailable(string name)
        {
            return ContainsKey(speedList, name);
        }

        /// <summary>
        /// Gets the value of a given movement.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>a double value for the movement</returns>
        public double GetMovement(string name)
        {
            return GetDoubleValue(movementList, name);
        }

        /// <summary>
        /// Gets the value of a given speed.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>a double value for the speed</returns>
        public double GetSpeed(string name)
        {
            return GetDoubleValue(speedList, name);
        }

        /// <summary>
        /// Gets or sets the value of a given movement.
        /// </summary>
        /// <param name="name">The Name.</param>
        /// <returns>a double value for the movement</returns>
        public double this[string name]
        {
            // The indexer reaches movements only. Speeds need GetSpeed and SetSpeed.
            get { return GetMovement(name); }
            set { SetMovement(name, value); }
        }
    }

}

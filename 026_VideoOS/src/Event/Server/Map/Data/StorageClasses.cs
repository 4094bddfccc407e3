/*
 * Storage types for map data that round-trip through XML strings. AccessListStorage keeps a
 * name-to-flag access list. BoundsStorage keeps two optional positions and a GPS flag, and embeds
 * each position's own XML inside its element. PositionStorage keeps latitude, longitude, altitude
 * and angle. Each GetXML writes a root element with the given name, and each LoadXML reads the
 * child elements of the node it is given. BoundsStorage and PositionStorage also convert to and
 * from the web service Bounds and Position classes, and the factories create empty or copied
 * instances behind the storage interfaces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Linq;

using VideoOS.Event.Server.WebService.Map;

namespace VideoOS.Event.Server.Map.Data
{
    /// <summary>
    /// An AccessChange describes an access being added or removed for a user.
    /// </summary>
    public struct AccessChange
    {
        private bool _add; //An add otherwise a remove
        private String _id;
        private String _visualOwnerId;
        private String _userName;

        public bool Add
        {
            get
            {
                return _add;
            }
        }
        public String Id
        {
            get
            {
                return _id;
            }
        }
        public String VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
        }
        public String UserName
        {
            get
            {
                return _userName;
            }
        }

        /// <summary>
        /// Fields are set only here and the struct has no setters, so a change is fixed once it is
        /// created.
        /// </summary>
        public AccessChange(bool add, String id, String visualOwnerId, String userName)
        {
            _add = add;
            _id = id;
            _visualOwnerId = visualOwnerId;
            _userName = userName;
        }
    }

    /// <summary>
    /// An AccessListStorage is a storage class holding access settings.
    /// </summary>
    public class AccessListStorage : IAccessListStorage
    {
        /// <summary>
        /// Protected so derived storages can use the map directly; names are case-sensitive under
        /// the default string comparer.
        /// </summary>
        protected Dictionary<string, bool> _accessList;

        public AccessListStorage()
        {
            _accessList = new Dictionary<string, bool>();
        }
            
        /// <summary>
        /// Throws on a duplicate name, as Dictionary.Add does; use the indexer to overwrite an
        /// existing name.
        /// </summary>
        public void Add(string name, bool value)
        {
            _accessList.Add(name, value);
        }

        public bool Remove(string name)
        {
            return _accessList.Remove(name);
        }

        public int Count
        {
            get { return _accessList.Count;  }
        }

        public Boolean Any
        {
            get { return _accessList.Any(); }
        }

        public void Clear() 
        {
            _accessList.Clear();
        }

        public bool this[string name]
        {
            // Get throws for an unknown name, while set adds or replaces it. Use TryGetValue when
            // a name may be absent.
            get { return _accessList[name]; }
            set { _accessList[name] = value;  }
        }

        public bool TryGetValue(string name, out bool value)
        {
            return _accessList.TryGetValue(name, out value);
        }

        public bool ContainsKey(string name)
        {
            return _accessList.ContainsKey(name);
        }

        /// <summary>
        /// Returning the dictionary's enumerator lets foreach run over the entries as
        /// KeyValuePair&lt;string, bool&gt;.
        /// </summary>
        public Dictionary<string, bool>.Enumerator GetEnumerator()
        {
            return _accessList.GetEnumerator();
        }

        /// <summary>
        /// Merges into the current list without clearing it first. The foreach casts every child of
        /// node to XmlElement, so a text or comment child would throw InvalidCastException.
        /// </summary>
        public virtual void LoadXML(XmlElement node)
        {
            foreach (XmlElement accessNode in node)
            {
                if (accessNode.Name.Equals("access"))
                {
                    XmlElement childNode;
                    String key = null;
                    bool value = true;
                    // An access entry without a non-empty name is skipped.
                    childNode = accessNode["name"]; if (childNode != null && childNode.HasChildNodes)
                    {
                        key = childNode.InnerText;
                    }
                    childNode = accessNode["value"];
                    if (childNode != null && childNode.HasChildNodes)
                    {
                        // A missing, empty or unparsable value counts as true. Example: False
                        // gives false, but yes gives true because TryParse fails on it.
                        if(!bool.TryParse(childNode.InnerText, out value))
                        {
                            value = true;
                        }
                    }

                    // The first entry for a name wins, and names already in the list keep their
                    // current value.
                    if (!string.IsNullOrEmpty(key) && !_accessList.ContainsKey(key))
                    {
                        _accessList.Add(key, value);
                    }
                }
            }
        }

        public virtual string GetXML(string rootName)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = System.Text.Encoding.UTF8;
                xws.OmitXmlDeclaration = true;
                using (XmlWriter xw = XmlWriter.Create(ms, xws))
                {
                    xw.WriteStartElement(rootName);
                    foreach (KeyValuePair<String, bool> kvp in _accessList)
                    {
                        xw.WriteStartElement("access");
                        xw.WriteElementString("name", kvp.Key);
                        // bool.ToString writes True or False, which the TryParse in LoadXML reads
                        // back.
                        xw.WriteElementString("value", kvp.Value.ToString());
                        xw.WriteEndElement();
                    }
                    xw.WriteEndElement();
                    // Flush moves buffered output into the stream before it is rewound and read;
                    // without it the returned string could be incomplete.
                    xw.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd();
                }
            }
        }
    }

    public class AccessListStorageFactory : IAccessListStorageFactory
    {
        public IAccessListStorage newObject()
        {
            return new AccessListStorage();
        }
    }

    /// <summary>
    /// A BoundsStorage is a storage class holding the WebService Bounds class along with serilization capabilities
    /// </summary>
    public class BoundsStorage : IBoundsStorage
    {
        private IPositionStorage _upperLeftOrCenterPosition;
        private IPositionStorage _lowerRightPosition;
        private bool _isRealGPS;

        private CultureInfo _cultureInfo;
        /// <summary>
        /// Creates the PositionStorage objects used when loading and copying. Only the constructor
        /// that takes a factory replaces it.
        /// </summary>
        private readonly IPositionStorageFactory _positionStorageFactory = new PositionStorageFactory();

        public BoundsStorage()
        {
            // A fixed en-US culture makes isRealGPS format and lowercase the same way whatever the
            // server culture is.
            _cultureInfo = new CultureInfo("en-US");
        }

        /// <summary>
        /// Copies each non-null position into a new storage object through the default factory, so
        /// later changes to bounds do not reach this copy.
        /// </summary>
        public BoundsStorage(Bounds bounds) : this()
        {
            UpperLeftOrCenterPosition = null;
            if (bounds.UpperLeftOrCenterPosition != null)
            {
                UpperLeftOrCenterPosition = _positionStorageFactory.copyObject(bounds.UpperLeftOrCenterPosition);
            }
            LowerRightPosition = null;
            if (bounds.LowerRightPosition != null)
            {
                LowerRightPosition = _positionStorageFactory.copyObject(bounds.LowerRightPosition);
            }
            IsRealGPS = bounds.IsRealGPS;
        }

        public BoundsStorage(IPositionStorageFactory positionStorageFactory) : this()
        {
            _positionStorageFactory = positionStorageFactory;
        }

        public virtual IPositionStorage UpperLeftOrCenterPosition
        {
            get { return _upperLeftOrCenterPosition; }
            set { _upperLeftOrCenterPosition = value; }
        }
        public virtual IPositionStorage LowerRightPosition
        {
            get { return _lowerRightPosition; }
            set { _lowerRightPosition = value; }
        }
        public virtual Boolean IsRealGPS
        {
            get { return _isRealGPS; }
            set { _isRealGPS = value; }
        }

        /// <summary>
        /// Each child element is optional, and a missing one leaves its field as it was, so loading
        /// onto a populated object merges the values.
        /// </summary>
        public virtual void LoadXML(XmlElement node)
        {
            XmlElement childNode;
            childNode = node["upperLeftOrCenterPosition"];
            if (childNode != null)
            {
                IPositionStorage upperLeftOrCenterPosition = _positionStorageFactory.newObject();
                upperLeftOrCenterPosition.LoadXML(childNode);
                _upperLeftOrCenterPosition = upperLeftOrCenterPosition;
            }
            childNode = node["lowerRightPosition"];
            if (childNode != null)
            {
                IPositionStorage lowerRightPosition = _positionStorageFactory.newObject();
                lowerRightPosition.LoadXML(childNode);
                _lowerRightPosition = lowerRightPosition;
            }
            childNode = node["isRealGPS"];
            if (childNode != null)
            {
                // Only text equal to true after lowercasing sets the flag: True and TRUE give
                // true, while 1 or yes give false.
                _isRealGPS = childNode.InnerText.ToLower(_cultureInfo).Equals("true");
            }
        }

        public virtual string GetXML(string rootName)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = System.Text.Encoding.UTF8;
                xws.OmitXmlDeclaration = true;
                using (XmlWriter xw = XmlWriter.Create(ms, xws))
                {
                    xw.WriteStartElement(rootName);
                    if (_upperLeftOrCenterPosition != null)
                    {
                        IPositionStorage tmp = _upperLeftOrCenterPosition;
                        // The position writes its own XML string. That string is re-read with
                        // XmlTextReader and copied into this writer as a child element, so the
                        // position format stays owned by the position storage.
                        xw.WriteNode(new XmlTextReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(tmp.GetXML("upperLeftOrCenterPosition")))), true);
                    }
                    if (_lowerRightPosition != null)
                    {
                        IPositionStorage tmp = _lowerRightPosition;
                        xw.WriteNode(new XmlTextReader(new MemoryStream(System.Text.Encoding.UTF8.GetBytes(tmp.GetXML("lowerRightPosition")))), true);
                    }
                    // Written as True or False, which LoadXML lowercases before comparing, so the
                    // flag reads back.
                    xw.WriteElementString("isRealGPS", _isRealGPS.ToString(_cultureInfo));
                    xw.WriteEndElement();
                    xw.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Null positions are left unset on the new Bounds.
        /// </summary>
        public virtual Bounds ToBounds()
        {
            Bounds bounds = new Bounds();
            if (UpperLeftOrCenterPosition != null)
            {
                bounds.UpperLeftOrCenterPosition = UpperLeftOrCenterPosition.ToPosition();
            }
            if (LowerRightPosition != null)
            {
                bounds.LowerRightPosition = LowerRightPosition.ToPosition();
            }
            bounds.IsRealGPS = IsRealGPS;
            return bounds;
        }
    }
    
    public class BoundsStorageFactory : IBoundsStorageFactory
    {
        public IBoundsStorage newObject()
        {
            return new BoundsStorage();
        }

        /// <summary>
        /// The positions are copied into new storage objects by the BoundsStorage(Bounds)
        /// constructor.
        /// </summary>
        public IBoundsStorage copyObject(Bounds bounds)
        {
            return new BoundsStorage(bounds);
        }
    }

    /// <summary>
    /// A PositionStorage is a storage class holding the WebService Position class along with serilization capabilities
    /// </summary>
    public class PositionStorage : IPositionStorage
    {
        private double _latitude;
        private double _longitude;
        private double _altitude;
        private double _angle;

        private CultureInfo _cultureInfo;

        public PositionStorage()
        {
            // en-US is used for the elements ending in 2, both when writing and when reading.
            _cultureInfo = new CultureInfo("en-US");
        }

        public PositionStorage(Position position) : this()
        {
            Latitude = position.Latitude;
            Longitude = position.Longitude;
            Altitude = position.Altitude;
            Angle = position.Angle;
        }

        public virtual double Latitude
        {
            get { return _latitude; }
            set { _latitude = value; }
        }
        public virtual double Longitude
        {
            get { return _longitude; }
            set { _longitude = value; }
        }
        public virtual double Altitude
        {
            get { return _altitude; }
            set { _altitude = value; }
        }
        public virtual double Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        /// <summary>
        /// For each field, the element ending in 2 is preferred and parsed with en-US. The plain
        /// element is read only when that element is absent or empty, and it is parsed with the
        /// server's current culture. If the element ending in 2 exists but does not parse, the
        /// plain one is not tried and the field keeps its value. NumberStyles.Any accepts group
        /// separators, so under en-US 1,234.5 gives 1234.5.
        /// </summary>
        public virtual void LoadXML(XmlElement node)
        {
            XmlElement childNode = node["latitude"];
            XmlElement childNode2 = node["latitude2"];
            if (childNode2 != null && childNode2.HasChildNodes)
            {
                double value;
                if (Double.TryParse(childNode2.InnerText, NumberStyles.Any, _cultureInfo, out value))
                {
                    _latitude = value;
                }
            }
            else
            {
                double value;
                if (childNode != null && childNode.HasChildNodes)
                {
                    // Parsed with the current culture: under a culture that uses comma decimals,
                    // 12,5 reads as 12.5.
                    if (Double.TryParse(childNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
                    {
                        _latitude = value;
                    }
                }
            }

            childNode = node["longitude"];
            childNode2 = node["longitude2"];
            if (childNode2 != null && childNode2.HasChildNodes)
            {
                double value;
                if (Double.TryParse(childNode2.InnerText, NumberStyles.Any, _cultureInfo, out value))
                {
                    _longitude = value;
                }
            }
            else
            {
                double value;
                if (childNode != null && childNode.HasChildNodes)
                {
                    if (Double.TryParse(childNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
                    {
                        _longitude = value;
                    }
                }
            }

            childNode = node["altitude"];
            childNode2 = node["altitude2"];
            if (childNode2 != null && childNode2.HasChildNodes)
            {
                double value;
                if (Double.TryParse(childNode2.InnerText, NumberStyles.Any, _cultureInfo, out value))
                {
                    _altitude = value;
                }
            }
            else
            {
                double value;
                if (childNode != null && childNode.HasChildNodes)
                {
                    if (Double.TryParse(childNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
                    {
                        _altitude = value;
                    }
                }
            }

            childNode = node["angle"];
            childNode2 = node["angle2"];
            if (childNode2 != null && childNode2.HasChildNodes)
            {
                double value;
                if (Double.TryParse(childNode2.InnerText, NumberStyles.Any, _cultureInfo, out value))
                {
                    _angle = value;
                }
            }
            else
            {
                double value;
                if (childNode != null && childNode.HasChildNodes)
                {
                    if (Double.TryParse(childNode.InnerText, NumberStyles.Any, CultureInfo.CurrentCulture, out value))
                    {
                        _angle = value;
                    }
                }
            }
        }

        public virtual string GetXML(string rootName)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                XmlWriterSettings xws = new XmlWriterSettings();
                xws.Encoding = System.Text.Encoding.UTF8;
                xws.OmitXmlDeclaration = true;
                using (XmlWriter xw = XmlWriter.Create(ms, xws))
                {
                    xw.WriteStartElement(rootName);
                    // Only the elements ending in 2 are written, always in en-US format, so the
                    // output does not depend on the server culture.
                    xw.WriteElementString("latitude2", _latitude.ToString(_cultureInfo));
                    xw.WriteElementString("longitude2", _longitude.ToString(_cultureInfo));
                    xw.WriteElementString("altitude2", _altitude.ToString(_cultureInfo));
                    xw.WriteElementString("angle2", _angle.ToString(_cultureInfo));
                    xw.WriteEndElement();
                    xw.Flush();
                    ms.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(ms, System.Text.Encoding.UTF8).ReadToEnd();
                }
            }
        }

        /// <summary>
        /// Copies the four values into a new web service Position.
        /// </summary>
        public virtual Position ToPosition()
        {
            Position position = new Position();
            position.Latitude = Latitude;
            position.Longitude = Longitude;
            position.Altitude = Altitude;
            position.Angle = Angle;
            return position;
        }
    }
    
    public class PositionStorageFactory : IPositionStorageFactory
    {
        public IPositionStorage newObject()
        {
            return new PositionStorage();
        }

        public IPositionStorage copyObject(Position position)
        {
            return new PositionStorage(position);
        }
    }
}

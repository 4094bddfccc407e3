using System;
using System.Collections.Generic;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.Platform.Client;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    /// <summary>
    /// Represents the base class for configuration items.
    /// </summary>
    public abstract class ConfigurationItemBase : PropertyClass
    {
        /// <summary>
        /// The id is fixed at construction, replaced from XML in SetProperties, or set through the
        /// internal Id setter.
        /// </summary>
        protected Guid _Id;
        protected string _displayName = "";
        protected string _shortcut = "";

        /// <summary>
        /// The parent is held weakly so a child never keeps its tree alive; once the parent is
        /// collected, Parent returns null and the item acts as a root.
        /// </summary>
        private WeakReference _parentConfigurationItemWeekRefference;

        /// <summary>
        /// Raised when a property of the item changes (views and view items raise it from their setters).
        /// </summary>
        public event EventHandler PropertyChangedEvent;

        protected virtual void FirePropertyChangedEvent()
        {
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Initializes a new instance of the ConfigurationItemBase class with a specified display name.
        /// </summary>
        /// <param name="displayName">The display name of the configuration item.</param>
        public ConfigurationItemBase(string displayName)
        {
            // A new item always gets a fresh id; the constructor taking an id is used to keep an
            // existing identity.
            _Id = Guid.NewGuid();
            _displayName = displayName;
            _shortcut = "";
        }

        /// <summary>
        /// Initializes a new instance of the ConfigurationItemBase class with a specified display name and a guid for id.
        /// </summary>
        /// <param name="displayName">The display name of the configuration item.</param>
        /// <param name="id">The id for the configuration item.</param>
        protected internal ConfigurationItemBase(string displayName, Guid id)
        {
            _Id = id;
            _displayName = displayName;
            _shortcut = "";
        }

        /// <summary>
        /// Sets the included property values to the values stored in the specified System.Xml.XmlNode.
        /// </summary>
        /// <param name="xmlNode">The xml node.</param>
        internal override void Update(XmlNode xmlNode)
        {
            // The base reads its own values first, then this item's id, display name and shortcut.
            base.Update(xmlNode);
            SetProperties(xmlNode);
        }

        /// <summary>
        /// Updates with the specified display name.
        /// </summary>
        /// <param name="displayName">The display name.</param>
        /// <returns>true if new values are different from current values; otherwise, false.</returns>
        protected internal bool Update(string displayName)
        {
            bool updated = false;

            // Ordinal comparison, so a change in letter case alone still counts as a change and
            // marks the item dirty.
            if (!string.Equals(_displayName, displayName, StringComparison.Ordinal))
            {
                _displayName = displayName;
                IsDirty = true;
                updated = true;
            }

            return updated;
        }

        /// <summary>
        /// Compares the current instance with another object of the same type and returns an integer that indicates whether the content is same.
        /// </summary>
        /// <param name="item">The object to compare with this instance.</param>
        /// <returns>true if the object contents are the same; otherwise, false.</returns>
        protected internal override bool CompareContent(PropertyClass item)
        {
            // Id, display name and shortcut are compared only when the other item is also a
            // ConfigurationItemBase; the base comparison always runs.
            if (item is ConfigurationItemBase configurationItemBase)
            {
                if (_displayName != configurationItemBase._displayName
                    || _shortcut != configurationItemBase._shortcut
                    || _Id != configurationItemBase.Id)
                {
                    return false;
                }
            }

            return base.CompareContent(item);
        }

        /// <summary>
        /// Initializes a new instance of the ConfigurationItemBase class from a specified System.Xml.XmlNode.
        /// </summary>
        /// <param name="xmlNode">The xml node.</param>
        internal protected ConfigurationItemBase(XmlNode xmlNode) : base(xmlNode)
        {
            SetProperties(xmlNode);
        }

        /// <summary>
        /// Gets the Id.
        /// </summary>
        public Guid Id
        {
            get => _Id;

            internal set
            {
                if (!_Id.Equals(value))
                {
                    _Id = value;
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Gets or sets the name to display.
        /// </summary>
        /// <value>The name to display.</value>
        public virtual string DisplayName
        {
            get => _displayName;

            set
            {
                // Equals on the current name throws if _displayName was set to null through a
                // constructor or Update.
                if (!_displayName.Equals(value))
                {
                    _displayName = value;
                    IsDirty = true;

                    this.FirePropertyChangedEvent();
                }
            }
        }

        /// <summary>
        /// Gets the serialized type string. Used to deserialize the object.
        /// </summary>
        /// <value>The serialized type string.</value>
        public virtual string SerializeTypeString
        {
            // Type full name plus assembly short name, e.g. "Ns.MyItem, MyAssembly", as
            // Type.GetType expects.
            get { return $"{GetType().FullName}, {GetType().Assembly.GetName().Name}"; }
        }

        /// <summary>
        /// Gets the full name to display.
        /// Including all display names in the path of this ConfigurationItemBase
        /// </summary>
        /// <value>The full name to display.</value>
        public string FullDisplayName
        {
            get
            {
                // Recursion up the parent chain; a root yields just its name, e.g.
                // "Root.Group.Cam".
                var result = DisplayName;
                var parent = Parent;
                if (parent != null)
                {
                    result = parent.FullDisplayName + "." + result;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets an array of display names for all parents in the tree up to this ConfigurationItemBase.
        /// </summary>
        /// <value>The names array.</value>
        public string[] DisplayNames
        {
            get
            {
                List<string> names = new List<string>();

                var parent = Parent;
                if (parent != null)
                {
                    names.AddRange(parent.DisplayNames);
                }

                names.Add(DisplayName);
                return names.ToArray();
            }
        }

        /// <summary>
        /// Gets the name id.
        /// </summary>
        /// <value>The name id.</value>
        public virtual string NameId
        {
            get { return GetNameId(DisplayName); }
        }

        /// <summary>
        /// Gets the name id.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        public static string GetNameId(string name)
        {
            var result = "";
            // Throws on a null name. Every non letter or digit becomes "_", e.g. "2nd cam!"
            // becomes "_2nd_cam_".
            char[] chars = name.ToCharArray();
            foreach (char s in chars)
            {
                //Items needs to be compatible with script
                if (!char.IsLetterOrDigit(s))
                {
                    result += "_";
                }
                else
                {
                    result += s.ToString();
                }
            }

            // Ensures a name that is empty or begins with a digit still gets a leading underscore:
            // "" becomes "_" and "2nd" becomes "_2nd".
            if (result.Length == 0 || char.IsDigit(result[0]))
            {
                result = "_" + result;
            }

            return result;
        }

        /// <summary>
        /// Gets the full name id.
        /// Including all name ids in the path of this ConfigurationItemBase
        /// </summary>
        /// <value>The full name id.</value>
        public string FullNameId
        {
            get
            {
                var result = NameId;
                var parent = Parent;

                if (parent != null)
                {
                    result = parent.FullNameId + "." + result;
                }

                return result;
            }
        }

        /// <summary>
        /// Gets the name ids for all parents in the tree up to this ConfigurationItemBase.
        /// </summary>
        /// <value>The names array.</value>
        public string[] NameIds
        {
            get
            {
                List<string> names = new List<string>();

                var parent = Parent;
                if (parent != null)
                {
                    names.AddRange(parent.NameIds);
                }

                names.Add(NameId);
                return names.ToArray();
            }
        }

        /// <summary>
        /// Gets or sets the shortcut.
        /// </summary>
        /// <value>The shortcut.</value>
        public string Shortcut
        {
            get => _shortcut;

            // Always marks the item dirty and raises the event, even when the value is unchanged,
            // unlike DisplayName.
            set
            {
                _shortcut = value;
                IsDirty = true;
                this.FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// The parent of this ConfigurationItem.
        /// The item does not have a parent until belongs to a tree under a ConfigurationItem with no parent taking the role of a root in a tree.
        /// </summary>
        /// <value>The parent.</value>
        public ConfigurationItemBase Parent
        {
            get
            {
                // An unset or collected parent both read as null, which makes the item a tree
                // root.
                if (_parentConfigurationItemWeekRefference == null || !_parentConfigurationItemWeekRefference.IsAlive)
                    return null;
                return (ConfigurationItemBase)_parentConfigurationItemWeekRefference.Target;
            }
            set
            {
                if (value == null)
                {
                    _parentConfigurationItemWeekRefference = null;
                }
                else
                {
                    _parentConfigurationItemWeekRefference = new WeakReference(value);
                }
            }
        }

        /// <summary>
        /// Serializes the state of an object into an System.Xml.XmlTextWriter.
        /// </summary>
        /// <param name="xmlTextWriter">The xml text writer.</param>
        /// <param name="offlineSerializationData">The offline serialization data.</param>
        public override void Serialize(XmlTextWriter xmlTextWriter, OfflineSerializationData offlineSerializationData)
        {
            base.Serialize(xmlTextWriter, offlineSerializationData);
        }

        private bool SetProperties(XmlNode xmlNode)
        {
            bool updated = false;
            try
            {
                // A missing or malformed id attribute leads to an Exception with a fixed message;
                // the original exception is not kept.
                Guid id = new Guid(xmlNode.Attributes["id"].InnerText);

                if (_Id != id)
                {
                    _Id = new Guid(xmlNode.Attributes["id"].InnerText);
                    updated = true;
                }
            }
            catch (Exception)
            {
                throw new Exception("Unable to extract or parse Id from xml");
            }

            // A missing displayname or shortcut attribute leaves the current value unchanged
            // instead of clearing it.
            XmlAttribute xa = xmlNode.Attributes["displayname"];
            if (xa != null
                && _displayName != xa.InnerText)
            {
                _displayName = xa.InnerText;
                updated = true;
            }

            xa = xmlNode.Attributes["shortcut"];
            if (xa != null
                && _shortcut != xa.InnerText)
            {
                _shortcut = xa.InnerText;
                updated = true;
            }

            return updated;
        }
    }
}

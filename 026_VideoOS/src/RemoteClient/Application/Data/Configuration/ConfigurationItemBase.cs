using System;
using System.Xml;
using System.Collections.Generic;
using VideoOS.RemoteClient.Data;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{

    /// <summary>
    /// Base class for all Configuration Items, which is objects that are visible in the tree in the configurationChange dialog
    /// Also supports serialization to/from xml within a complete configuration description.
    /// </summary>
    public abstract class ConfigurationItemBase : PropertyClass
    {
        /// <summary>
        /// Base for configuration tree items: Id, display name, shortcut and a parent link, with
        /// change reporting when read again from XML.
        /// </summary>
        protected Guid _Id;
        /// <summary>
        /// Held weakly so a child does not keep its parent alive; Parent gives null once the parent
        /// is collected.
        /// </summary>
        private WeakReference _parentConfigurationItemWeekRefference = null;

        protected string _displayName = "";
        protected string _shortcut = "";

        /// <summary>
        /// Gives a new random Id, so two items built this way never share an Id.
        /// </summary>
        public ConfigurationItemBase(string displayName)
            : base()
        {
            _Id = System.Guid.NewGuid();
            _displayName = displayName;
            _shortcut = "";
        }
        
        protected internal ConfigurationItemBase(string displayName, Guid id)
            : base()
        {
            _Id = id;
            _displayName = displayName;
            _shortcut = "";
        }

        #region Internal Update methods which will check the content of an resulting object from the server

        /// <summary>
        /// Both calls always run; SetProperties is on the left of || so it is not skipped when
        /// base.Update already reported a change.
        /// </summary>
        internal override bool Update(System.Xml.XmlNode xmlNode, List<Guid> idUpdateForChanges, bool force)
        {
            bool changed = false;

            changed = base.Update(xmlNode, idUpdateForChanges, force);

            changed = SetProperties(xmlNode) || changed;
            return changed;
        }

        /// <summary>
        /// Sets the name without firing PropertyChangedEvent, unlike the DisplayName setter.
        /// </summary>
        protected internal bool Update(String displayName)
        {
            bool changed = false;

            if (_displayName != displayName)
            {
                _displayName = displayName;
                changed = true;
            }
            return changed;
        }

        #endregion

        #region internal help methods

        /// <summary>
        /// Items that are not ConfigurationItemBase skip the field checks and go straight to the
        /// base comparison.
        /// </summary>
        protected internal override bool CompareContent(PropertyClass item)
        {
            ConfigurationItemBase baseItem = item as ConfigurationItemBase;
            if (baseItem != null)
            {
                if (_displayName != baseItem._displayName ||
                    _shortcut != baseItem._shortcut ||
                    _Id != baseItem.Id)
                    return false;
            }
            return base.CompareContent(item);
        }

#endregion

        
        /// <summary>
        /// SetProperties runs after the base constructor and throws if the node has no parseable id
        /// attribute.
        /// </summary>
        protected internal ConfigurationItemBase(XmlNode xmlNode) : base(xmlNode)
        {
            SetProperties(xmlNode);
        }

        public event EventHandler PropertyChangedEvent;
        protected virtual void FirePropertyChangedEvent()
        {
            if (PropertyChangedEvent != null)
                PropertyChangedEvent(this, new EventArgs());
        }

        /// <summary>
        /// Returns the Guid representation of this object in the Configuration Tree.
        /// </summary>
        public Guid Id
        {
            get { return _Id; }
            internal set { _Id = value; }
        }

        /// <summary>
        /// Returns the display name of this SimpleConfigurationItem.
        /// This is the name that will be displayed in the configuration dialogue box
        /// </summary>
        public virtual string DisplayName
        {
            get { return _displayName; }
            // Fires the event even when the value has not changed.
            set
            {
                _displayName = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Fullname of type - eg. VideoOS.RemoteClient.Public.Data.ViewLayout.ViewLayoutData, VideoOS.RemoteClient.Public.Base
        /// </summary>
        public virtual string SerializeTypeString
        {
            get { return GetType().FullName + ", " + GetType().Assembly.GetName().Name; }
        }

        /// <summary>
        /// Returns the full, path dependent, name of object view for example "Camera1" if no parent exist, or "flat1.Camera1" if there is.
        /// </summary>
        public string FullDisplayName
        {
            // Example: item "Camera1" under "flat1" gives "flat1.Camera1". Each call walks all the
            // way to the root.
            get
            {
                string s = DisplayName;
                if (Parent != null)
                    s = Parent.FullDisplayName + "." + s;
                return s;
            }
        }

        public string[] DisplayNames
        {
            get
            {
                List<string> list = new List<string>();
                if (Parent != null)
                    list.AddRange(Parent.DisplayNames);
                list.Add(DisplayName);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Returns a NameId. A name that can be used in a source program like CSharp
        /// All name parts are simplified removing nor-allowed characters etc.
        /// </summary>
        public virtual string NameId
        {
            get
            {
                return GetNameId(DisplayName);
            }
        }

        /// <summary>
        /// Get a name where all unsupportted characters has been converted to "_"
        /// </summary>
        /// <param name="name">any name</param>
        /// <returns>converted name</returns>
        public static string GetNameId(string name)
        {
            // Every non letter or digit becomes one underscore each: "Cam 1-A" becomes "Cam_1_A".
            // Empty input gives "_", and "1st" gives "_1st". A null name throws.
            string newName = "";
            foreach (Char c in name.ToCharArray())
                if (!Char.IsLetterOrDigit(c))
                    newName = newName + "_";
                else
                    newName = newName + c.ToString();

            // Name is not allow to start with a number - so.
            if (newName.Length == 0 || Char.IsDigit(newName[0]))
                newName = "_" + newName;

            return newName;
        }

        /// <summary>
        /// Return a full path dependent NameId
        /// </summary>
        public string FullNameId
        {
            get
            {
                string s = NameId;
                if (Parent != null)
                    s = Parent.FullNameId + "." + s;
                return s;
            }
        }

        /// <summary>
        /// Gets NameIds for this ConfigurationItem, and all its parents.
        /// </summary>
        public string[] NameIds
        {
            get
            {
                List<string> list = new List<string>();
                if (Parent != null)
                    list.AddRange(Parent.NameIds);
                list.Add(NameId);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Gets or sets the Shortcut to the ConfigurationItem
        /// </summary>
        public string Shortcut
        {
            get { return _shortcut; }
            set
            {
                _shortcut = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Sets/Gets the parent configurationItem.
        /// </summary>
        public ConfigurationItemBase Parent
        {
            get
            {
                // Null when no parent was set or when the parent has been collected.
                return _parentConfigurationItemWeekRefference != null ? _parentConfigurationItemWeekRefference.Target as ConfigurationItemBase : null;
            }
            set
            {
                if (value != null)
                    _parentConfigurationItemWeekRefference = new WeakReference(value);
                else
                    _parentConfigurationItemWeekRefference = null;
            }
        }

        private bool SetProperties(XmlNode xmlNode)
        {
            bool changed = false;
            try
            {
                // A missing attribute or a bad Guid is turned into a general Exception and the
                // detail is lost.
                if (_Id != new Guid(xmlNode.Attributes["id"].InnerText))
                {
                    _Id = new Guid(xmlNode.Attributes["id"].InnerText);
                    changed = true;
                }
            }
            catch (Exception)
            {
                throw new Exception("Unable to extract or parse Id from xml");
            }
            XmlAttribute a;

            // A missing displayname or shortcut attribute keeps the current value and does not
            // count as a change.
            a = xmlNode.Attributes["displayname"];
            if (a != null)
            {
                if (_displayName != a.InnerText)
                {
                    _displayName = a.InnerText;
                    changed = true;
                }
            }
            a = xmlNode.Attributes["shortcut"];
            if (a != null)
            {
                if (_shortcut != a.InnerText)
                {
                    _shortcut = a.InnerText;
                    changed = true;
                }
            }

            return changed;
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using VideoOS.Platform.Data;
using System.Xml;
using System.Drawing;
using VideoOS.Platform.Util;
using VideoOS.Platform.UI;
using System.Windows.Forms;
using System.Globalization;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Collections.ObjectModel;
using VideoOS.Platform.Admin;

namespace VideoOS.Platform
{
    /// <summary>
    /// Serializable collection of needed information about entity to identify, external appearance and defining if there is a dependant object (child).
    /// </summary>
    [Serializable]
    public class Item
    {
        #region Members

        /// <summary>
        /// FQID is the Fully Qualified ID of the object
        /// </summary>
        private FQID _fqid;
        /// <summary>
        /// Name is the meaningful name of the object, which is the name to be shown in user interfaces
        /// </summary>
        private string _name;

        /// <summary>
        /// Mark to see if we have downloaded children - helps for some asyncronous calls when "no children" is a valid answer
        /// </summary>
        protected internal bool _isChildrenUsed;

        /// <summary>
        /// This image is the Icon to be shown in the user interface for this object
        /// </summary>
        private Image _image;
        /// <summary>
        /// Positiononing information for this object
        /// </summary>
        private PositioningInformation _positioningInformation;
        /// <summary>
        /// Mark to see if we have related entity items
        /// </summary>
        protected internal HasRelated _hasRelated = HasRelated.Maybe;
        /// <summary>
        /// This flag hints about whether or not we have children objects to be accessible through this object
        /// </summary>
        protected internal HasChildren _anyChildren = HasChildren.Maybe;
        /// <summary>
        /// Dictionary of properties, where the keys are the property name and the content is the property value
        /// </summary>
        private Dictionary<string, string> _properties = new Dictionary<string, string>();
        /// <summary>
        /// The list of releated items
        /// </summary>
        protected internal List<Item> _related = new List<Item>();
        /// <summary>
        /// Dictionary of authorization, where the keys are the authorization permissions and the content is the authorization value
        /// </summary>
        private Dictionary<string, string> _authorization = new Dictionary<string, string>();
        /// <summary>
        /// The list of children items
        /// </summary>
        protected internal List<Item> _children = new List<Item>();

        /// <summary>
        /// Guid.Empty means no map icon key has been set.
        /// </summary>
        private Guid _mapIconKey = Guid.Empty;
        /// <summary>
        /// The context menu is excluded from binary serialization, so a deserialized item has a
        /// null collection here, not an empty one.
        /// </summary>
        [NonSerialized]
        private Collection<MapAlarmContextMenu> _contextMenu = new Collection<MapAlarmContextMenu>();
        #endregion

        #region Constructors

        /// <summary>
        /// Default, no-arg, constructor
        /// </summary>
        public Item()
        {
            // A default-constructed item has no FQID, and the methods that dereference FQID need
            // one to be assigned first.
            _fqid = null;
            _name = "";
        }

        /// <summary>
        /// Constructor to populate this object with the content of a FQID object and a named object.
        /// </summary>
        /// <param name="fqid">Object containing the full qualified name of the object.</param>
        /// <param name="name">Name of the object (to be shown in user interface).</param>
        public Item(FQID fqid, string name)
        {
            _fqid = fqid;
            _name = name;
        }

        /// <summary>
        /// Constructor to populate a named object from a ServerId
        /// </summary>
        /// <param name="serverId">The object containing the Server Id.</param>
        /// <param name="name">The meaningful name to be shown in user interface.</param>
        public Item(ServerId serverId, string name)
        {
            _fqid = new FQID(serverId);
            _name = name;
        }

        /// <summary>
        /// Constructor to popuate a named object with the id information taken from a ServerId, and set the kind of this object
        /// </summary>
        /// <param name="serverId">The object containing the Server Id</param>
        /// <param name="name">The meaningful name to be shown in the user interface</param>
        /// <param name="folderType">FolderType of this object</param>
        /// <param name="kind">Kind of the object</param>
        public Item(ServerId serverId, string name, FolderType folderType, Guid kind)
        {
            _fqid = new FQID(serverId, folderType, kind);
            _name = name;
        }

        /// <summary>
        /// Constructor to popuate a named object with the id information taken from a ServerId, and set the kind of this object
        /// </summary>
        /// <param name="serverId">The object containing the Server Id</param>
        /// <param name="parentId">Id of the parent of this object, which typically is the Id of a folder on a system server</param>
        /// <param name="objectId">Id of this object, which is normally the same object which is available from the actual server where the object is defined.</param>
        /// <param name="name">The meaningful name to be shown in the user interface</param>
        /// <param name="folderType">FolderType of this object</param>
        /// <param name="kind">Type of the object</param>
        public Item(ServerId serverId, Guid parentId, Guid objectId, string name, FolderType folderType, Guid kind)
        {
            _fqid = new FQID(serverId, parentId, objectId, folderType, kind);
            _name = name;
        }

        /// <summary>
        /// Constructor to popuate a named object with the id information taken from a ServerId, and set the kind of this object
        /// </summary>
        /// <param name="serverId">The object containing the Server Id</param>
        /// <param name="parentId">Id of the parent of this object, which typically is the Id of a folder on a system server</param>
        /// <param name="objectIdString">Id (as a string) of this object, which is normally the same object which is available from the actual server where the object is defined.</param>
        /// <param name="name">The meaningful name to be shown in the user interface</param>
        /// <param name="folderType">FolderType of this object</param>
        /// <param name="kind">Type of the object</param>
        public Item(ServerId serverId, Guid parentId, string objectIdString, string name, FolderType folderType, Guid kind)
        {
            _fqid = new FQID(serverId, parentId, objectIdString, folderType, kind);
            _name = name;
        }

        /// <summary>
        /// Constructor to populate
        /// </summary>
        /// <param name="drarivelItem"></param>
        public Item(VideoOS.Platform.ConfigurationItems.DRARIVELItem drarivelItem)
        {
            // The factory copies the DRARIVELItem's data into this instance, so the fields are filled
            // from it rather than from the defaults set above.
            VideoOS.Platform.ConfigurationItems.Factory.FillDRARIVELItemInItem(drarivelItem, this);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// This accesses the FQID (Fully Qualified ID) of this object as an object of the FQID class
        /// </summary>
        public virtual FQID FQID
        {
            // The getter and setter are virtual, so subclasses may compute the FQID. The internal
            // methods go through this property, not the field.
            get { return _fqid; }
            set { _fqid = value; }
        }

        /// <summary>
        /// Name of an Item
        /// </summary>
        public virtual string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>
        /// Set the children of this Item
        /// </summary>
        /// <param name="children">Children to be set or it might be an empty list of items.</param>
        public virtual void SetChildren(List<Item> children)
        {
            // Passing null or an empty list records a definite "no children" (HasChildren.No)
            // rather than leaving it at Maybe.
            _children = children;
            _isChildrenUsed = true;
            if (_children != null && _children.Count > 0)
            {
                _anyChildren = HasChildren.Yes;
            }
            else
            {
                _anyChildren = HasChildren.No;
            }
        }

        /// <summary>
        /// Make it possible to get the parent Item of an Item.
        /// <br>It uses the ParentId of the FQID of the child Item and searches the Configuration for that FQID Object with the correct kind of Item.
        /// (Can be null if the child Item is outside of the FQID model (for example a MapInfo)
        /// </summary>
        /// <returns>The parent Item of the given child Item</returns>
        public virtual Item GetParent()
        {
            try
            {
                // Without a server or a parent id, there is nothing to look up, so null is
                // returned without touching configuration.
                if (FQID == null || FQID.ServerId == null || FQID.ParentId == Guid.Empty)
                    return null;

                // By default the parent is assumed to share the child's kind, as with folders
                // nested in folders.
                Guid parentKind = FQID.Kind; // default selection

                // A plugin item node that declares a parent kind overrides the default.
                ItemNode itemNode = PluginManager.GetItemNode(FQID.Kind);
                if (itemNode != null && itemNode.ParentKind != Guid.Empty)
                {
                    parentKind = itemNode.ParentKind;
                }

                // These fixed overrides run after the plugin lookup, so for Preset and
                // ViewItemInstance they always win over any registered parent kind.
                if (FQID.Kind == VideoOS.Platform.Kind.Preset)
                    parentKind = VideoOS.Platform.Kind.Camera;

                if (FQID.Kind == VideoOS.Platform.Kind.ViewItemInstance)
                    parentKind = VideoOS.Platform.Kind.View;

                // In user-context mode, lookups go through the configuration of the item's own
                // server user context; otherwise the global configuration instance is used.
                Configuration config = EnvironmentManager.UsingUserContext ? FQID.ServerId.UserContext.Configuration : VideoOS.Platform.Configuration.Instance;

                Item parent = config.GetItem(FQID.ParentId, parentKind);
                if (parent != null)
                    return parent;

                // If no parent of the expected kind exists, the parent id is retried as a server,
                // because many items hang directly under a server.
                parent = config.GetItem(FQID.ParentId, VideoOS.Platform.Kind.Server);   // Visible to the user
                return parent;
            }
            catch (Exception ex)
            {
                // Any lookup failure is reported and turned into a null parent.
                EnvironmentManager.Instance.ExceptionHandler("Item:Parent", ex);
                return null;
            }
        }

        /// <summary>
        /// This accesses the flag telling if this object has or do not have objects of relation like: children objects.
        /// </summary>
        public virtual HasChildren HasChildren
        {
            get { return _anyChildren; }
            set { _anyChildren = value; }
        }

        /// <summary>
        /// Get the dependant or child objects of an object in a list.
        /// It might be an empty list of Items if there are no child objects.
        /// </summary>
        /// <returns>The dependant/child objects in a list of Item</returns>
        public virtual List<Item> GetChildren()
        {
            // Once SetChildren has run, the stored list is returned as-is and the plugin item
            // managers are not queried again. This holds even if the list is empty, which is how
            // "no children" is remembered.
            if (_isChildrenUsed)
            {
                // SetChildren accepts null, so a null list is replaced with an empty one here
                // rather than being returned.
                if (_children == null)
                    _children = new List<Item>();
                return _children;
            }

            List<Item> childrenItems = new List<Item>();

            try
            {
                // This dereferences FQID, so an item without an FQID lands in the catch below and
                // yields an empty list.
                ItemNode itemNode = PluginManager.GetItemNode(FQID.Kind);

                if (itemNode != null && itemNode.ItemNodes != null)
                {
                    foreach (ItemNode childItemNode in itemNode.ItemNodes)
                    {
                        // Results from each child item node are concatenated in node order. A
                        // manager returning null adds nothing.
                        List<Item> items = childItemNode.ItemManager.GetItems(this);
                        if (items != null)
                        {
                            childrenItems.AddRange(items);
                        }
                    }
                }
                else
                {
                    // try to get children from the array _children of the Item so we can handle Items not supported by the Configuration object                    
                    if (_children != null)
                    {
                        // The item's own list is returned, not a copy, so callers that modify the
                        // result modify the item's children.
                        if (_children.Count > 0)
                            childrenItems = _children;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are reported and then swallowed. The caller gets whatever was collected
                // before the exception, possibly an empty list.
                EnvironmentManager.Instance.ExceptionHandler(GetType().Name, "GetChildren", ex);
            }
            return childrenItems;
        }

        /// <summary>
        /// Same functions as GetChildren except that the items are received sorted by Name
        /// </summary>
        /// <returns>The dependant/child objects in a list of Item, sorted by Name</returns>
        public virtual List<Item> GetChildrenSorted()
        {
            List<Item> items = GetChildren();
            // The sort happens in place on the list GetChildren returned. When that list is the
            // item's own children, their stored order changes too.
            items.Sort(
                                delegate (Item i1, Item i2)
                                {
                                    // The comparison orders names with embedded numbers
                                    // numerically. For example, "Cam 2" sorts before "Cam 10".
                                    return Sort.NumericStringCompare(i1.Name, i2.Name);
                                }
                                );
            return items;
        }

        /// <summary>
        /// Asynchronous get the dependant or child objects of an object.
        /// </summary>
        /// <param name="asyncItemsHandler">A delegate to call when the child Items have been collected</param>
        /// <param name="control">A Control to use for BeginInvoke to run the delegate (in the background). To use this feature the calling thread must have access to a non-null Control object. Without a Control the children items are collected synchroniously and is therefor reducing the efficiency of the your implementation.</param>
        /// <param name="callerReference">An object of your implementation which the delegate might need</param>
        public virtual void GetChildrenAsync(AsyncItemsHandler asyncItemsHandler, Control control, Object callerReference)
        {
            if (control != null)
                control.BeginInvoke(asyncItemsHandler, new object[] { GetChildren(), callerReference });
            else
                asyncItemsHandler(GetChildren(), callerReference);
        }

        /// <summary>
        /// This accesses the icon of this object.
        /// You can optionally assign a new icon to this object.
        /// </summary>
        public virtual Image Icon
        {
            get
            {
                // The getter returns the stored image or null, so callers must handle a missing
                // icon.
                if (_image != null)
                    return _image;
                return null;
            }
            set { _image = value; }
        }

        /// <summary>
        /// This accesses the icon key of this object.
        /// </summary>
        public virtual Guid MapIconKey
        {
            get { return _mapIconKey; }
            set { _mapIconKey = value; }
        }

        /// <summary>
        /// This gives access to the data information associated with this object.
        /// NOTE: Configuration items must call SetDataSource() on all items in all ItemManagers
        /// </summary>
        /// <returns>The data source of this object, null by default</returns>
        public virtual DataSource GetDataSource()
        {
            return null;
        }

        /// <summary>
        /// This accesses the flag telling if this object has or do not have related objects
        /// </summary>
        public virtual HasRelated HasRelated
        {
            get { return _hasRelated; }
            set { _hasRelated = value; }
        }

        /// <summary>
        /// Get the related other objects of an object
        /// </summary>
        /// <returns>returns a list of Item objects</returns>
        public virtual List<Item> GetRelated()
        {
            // A null related list is reported as an empty list, without replacing the stored
            // field.
            if (_related == null)
                return new List<Item>();
            else
                return _related;
        }

        /// <summary>
        /// Asynchronous get the related objects of an Item
        /// </summary>
        /// <param name="asyncItemsHandler">A delegate to call when the related Items have been collected</param>
        /// <param name="control">A Control to use for BeginInvoke to run the delegate (in the background). To use this feature the calling thread must have access to a non-null Control object. Without a Control the related items are collected synchroniously and is therefor reducing the efficiency of the your implementation.</param>
        /// <param name="callerReference">An object of your implementation which the delegate might need</param>
        public virtual void GetRelatedAsync(AsyncItemsHandler asyncItemsHandler, Control control, Object callerReference)
        {
            // As with children, the related list is gathered on the calling thread; only the
            // handler runs through the control.
            if (control != null)
                control.BeginInvoke(asyncItemsHandler, new object[] { GetRelated(), callerReference });
            else
                asyncItemsHandler(GetRelated(), callerReference);
        }

        /// <summary>
        /// This accesses the properties of this object, as a Dictionary of key (property name) and value (string) pairs.
        /// You add new properties to an object.
        /// It should be noted that transient properties are property names that start with double underscore (__). Transient
        /// properties are not stored in the on/off configuration loading/saving operations in MeltaLio Enterprise.
        /// </summary>
        public virtual Dictionary<string, string> Properties
        {
            get
            {
                // The live dictionary is returned, and callers add or change properties directly
                // on it. Keys starting with "__" are transient.
                return _properties;
            }
        }

        /// <summary>
        /// Is the Item enabled or disabled?
        /// </summary>
        public virtual bool Enabled
        {
            get
            {
                // An item counts as disabled if either "Disabled" is "Yes"/"True" or "Enabled" is
                // "No"/"False". Both checks are case-sensitive, and a missing key means enabled.
                bool isDisabled = Properties.ContainsKey("Disabled") && (Properties["Disabled"] == "Yes" || Properties["Disabled"] == "True");
                bool isEnabled = Properties.ContainsKey("Enabled") && (Properties["Enabled"] == "No" || Properties["Enabled"] == "False");
                return !(isDisabled || isEnabled);
            }
            set
            {
                // "Enabled" is always written. "Disabled" is only updated when it already exists,
                // so the two keys never contradict each other after a set.
                Properties["Enabled"] = value ? "Yes" : "No";
                if (Properties.ContainsKey("Disabled"))
                    Properties["Disabled"] = value ? "No" : "Yes";
            }
        }

        /// <summary>
        /// Is the Item encrypted or not?
        /// This property could have been just as well be represented as an extra field in Item class.
        /// However this is not the case since some components use serialized versions of Item and thus never could have
        /// upgraded their code with the new serialization. It was therefore decided to use extra property 
        /// and thereby stay within existing Item class serialization. Is also an option since the Item object
        /// exists on client side and properties are typically not reused on client side.
        /// </summary>
        public virtual bool Encrypt
        {
            get
            {
                // The double underscore prefix marks this as a transient property, one that is not
                // persisted with the configuration.
                if (Properties == null || !Properties.ContainsKey("__Encrypt"))
                {
                    return false;
                }
                bool retVal;
                // A stored value that Boolean.TryParse rejects raises InvalidOperationException
                // instead of returning false. Values written by the setter, "True" and "False",
                // always parse.
                if (!Boolean.TryParse(Properties["__Encrypt"], out retVal))
                    throw new InvalidOperationException(
                        string.Format(CultureInfo.InvariantCulture,
                                      "Value set for {0} property in properties dictionary is not valid.",
                                      "__Encrypt"));
                return retVal;
            }
            set { Properties["__Encrypt"] = value.ToString(); }
        }

        /// <summary>
        /// This accesses the positioning information of this item.
        /// </summary>
        public virtual PositioningInformation PositioningInformation
        {
            get
            {
                // The position is built lazily from the "GisPoint" property the first time it is
                // read, then cached. Coverage values restored this way are always 0. Later edits
                // to Properties["GisPoint"] are not seen once the cache is filled.
                if (((object)_positioningInformation == null) && Properties != null && Properties.ContainsKey("GisPoint"))
                {
                    _positioningInformation = new PositioningInformation(Properties["GisPoint"], 0, 0, 0);
                }
                return _positioningInformation;
            }
            set
            {
                _positioningInformation = value;

                // The cast to object avoids the overloaded == operator and does a plain null
                // reference check.
                if ((object)value == null)
                {
                    if (Properties.ContainsKey("GisPoint"))
                        Properties.Remove("GisPoint");
                }
                else
                {
                    // The property is kept in step with the field so that serialization, which
                    // writes only Properties, carries the position. Only the WKT point survives
                    // this way; coverage direction, depth and field of view do not.
                    Properties["GisPoint"] = _positioningInformation.ToString();
                }
            }
        }

        /// <summary>
        /// This method will create an icon with overlaid a 'stop' signal, if the object is not enabled.
        /// </summary>
        /// <returns>The icon image of the object with an overlay for disable, or without the overlay if enabled.</returns>
        public virtual Image IconWithOverlay()
        {
            // The disabled overlay is drawn on the built-in image list icon, not on a custom Icon
            // assigned to the item.
            if (Enabled)
                return Icon;

            int index = UI.Util.BuiltInItemToImageIndex(this);
            // Index 0 is the server image, and it also serves as the not-found result. A zero
            // index is only accepted for server items; for any other kind, no icon is returned.
            if (index == 0 && FQID.Kind != VideoOS.Platform.Kind.Server) // special for server (index = 0 = server)
                return null;
            Image active = UI.Util.ImageList.Images[index];
            Bitmap overlay = UI.Util.DisabledOverlay;
            return Overlay(active, overlay);
        }

        /// <summary>
        /// This method will create an icon with overlaid an 'attention' signal, if the object need attention.
        /// This method will create an icon with overlaid an 'active' signal, if the object is active.
        /// Attention overlay has a higher priority than active overlay for the same object.
        /// </summary>
        /// <param name="attention">Does the item need attention?</param>
        /// <param name="active">Is the item active</param>
        /// <returns>The icon image of the object with an overlay added for attention and/or active - or the enabled or disabled icon, if the item is not enabled.</returns>
        public virtual Image IconWithOverlay(bool attention, bool active)
        {
            // A disabled item always shows the disabled overlay, and the attention and active
            // flags are ignored.
            if (!Enabled)
                return IconWithOverlay();

            Image i = Icon;
            if (i != null)
            {
                // Attention is checked first, so when both flags are set, only the attention
                // overlay is drawn.
                if (attention)
                {
                    Bitmap overlay = UI.Util.AttentionOverlay;
                    return Overlay(i, overlay);
                }
                if (active)
                {
                    Bitmap overlay = UI.Util.ActiveOverlay;
                    return Overlay(i, overlay);
                }
                return i;
            }

            // With no custom icon, the built-in image for the item's kind is used, with the same
            // index-0 rule as above.
            int index = UI.Util.BuiltInItemToImageIndex(this);
            if (index == 0 && FQID.Kind != VideoOS.Platform.Kind.Server) // special for server (index = 0 = server)
                return null;
            if (attention)
            {
                Bitmap overlay = UI.Util.AttentionOverlay;
                return Overlay(UI.Util.ImageList.Images[index], overlay);
            }

            if (active)
            {
                Bitmap overlay = UI.Util.ActiveOverlay;
                return Overlay(UI.Util.ImageList.Images[index], overlay);
            }

            return UI.Util.ImageList.Images[index];
        }

        private static Image Overlay(Image active, Bitmap overlay)
        {
            // The 16,16 defines the size of the created image, but also acts as a scaling. Hardcoded for use with icons for the kind of 16 x 16 size
            Bitmap dislabledImage = new Bitmap(active, 16, 16);
            Graphics g = Graphics.FromImage(dislabledImage);
            // White pixels of the overlay bitmap become transparent, so only its symbol covers the
            // icon. This call changes the overlay bitmap object itself.
            overlay.MakeTransparent(Color.White);
            g.DrawImage(overlay, 0, 0);
            // The Graphics object is disposed before returning; the new bitmap belongs to the
            // caller.
            g.Dispose();
            return dislabledImage;
        }

        /// <summary>
        /// This accesses the authorization of this object, as a Dictionary of key (permission) and value (string) pairs.
        /// You add new authorization to an object.
        /// Unlike the properties, the authorization is not persistence for the object and is only being used/set into the Item object, when the GetChild is calling or requesting for the data.
        /// </summary>
        public virtual Dictionary<string, string> Authorization
        {
            get
            {
                // The live dictionary is returned. It is filled when children are requested and is
                // not written by Serialize.
                return _authorization;
            }
        }

        /// <summary>
        /// This accesses the context menu of this object, as a Dictionary of key (name) and value (DRARIVELAlarmContextMenuItem) pairs.
        /// You add new context menu to an object.
        /// </summary>
        public virtual Collection<MapAlarmContextMenu> ContextMenu
        {
            get
            {
                return _contextMenu;
            }
            set
            {
                _contextMenu = value;
            }
        }

        /// <summary>
        /// Overrides the .NET ToString method
        /// </summary>
        /// <returns>Name of the object</returns>
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Method to check if this item contains the specific string.
        /// </summary>
        /// <param name="searchString">The string to search for.</param>
        /// <returns>True if the item is containing the string, false if not</returns>
        public virtual bool Contains(string searchString)
        {
            // Name and property values are matched ignoring case with invariant culture rules.
            // Property keys are matched with the default ordinal, case-sensitive Contains.
            if (Name.IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase) != -1)
                return true;

            if (Properties != null)
            {
                foreach (string key in Properties.Keys)
                {
                    if (key.Contains(searchString))
                        return true;
                    if (Properties[key] != null && Properties[key].IndexOf(searchString, StringComparison.InvariantCultureIgnoreCase) != -1)
                        return true;
                }
            }

            // FQID is dereferenced here, so this method expects a non-null FQID. The same applies
            // to a non-null Name at the first check.
            if (FQID.Contains(searchString))
                return true;

            return false;
        }

        /// <summary>
        /// Serialize this item as a string (using UTF-16 encoding)
        /// </summary>
        /// <returns>A string containing a serialized version of this Item</returns>
        public string Serialize()
        {
            StringBuilder sb = new StringBuilder();
            // The invariant culture keeps any culture-dependent formatting stable across machines.
            // Because a StringWriter is used, the declared encoding is UTF-16.
            XmlTextWriter writer = new XmlTextWriter(new StringWriter(sb, CultureInfo.InvariantCulture));
            Serialize(writer);
            writer.Flush();
            writer.Close();
            return sb.ToString();
        }

        /// <summary>
        /// Serialize this item into a xml writer
        /// </summary>
        /// <param name="xmlWriter">The XmlWriter to write the serialized content to.</param>
        public void Serialize(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("Item"); //Item arguments

            xmlWriter.WriteElementString("Name", Name);
            // Serialization expects a non-null FQID. Only the name, the FQID and the properties
            // are written; children, related items, authorization, icon and context menu are not.
            FQID.Serialize(xmlWriter);

            // An empty property set writes no "properties" element at all, rather than an empty
            // one.
            if (Properties != null && Properties.Count > 0)
            {
                xmlWriter.WriteStartElement("properties");

                foreach (string key in Properties.Keys)
                {
                    xmlWriter.WriteStartElement("property");
                    xmlWriter.WriteAttributeString("name", key);
                    // Each property is written as an attribute pair, so keys and values are
                    // escaped as XML attributes. Transient "__" keys are included too.
                    xmlWriter.WriteAttributeString("value", Properties[key]);
                    xmlWriter.WriteEndElement();
                }
                xmlWriter.WriteEndElement(); //addproperties
            }

            xmlWriter.WriteEndElement();  //Item end arguments
        }

        /// <summary>
        /// Deserialize a serialized Item based object
        /// </summary>
        /// <param name="serializedItem">A serialized string generated by a Serialize() call</param>
        /// <returns>A full item based object if succesful deserialize, if not an Exception is thrown</returns>
        public static Item Deserialize(string serializedItem)
        {
            XmlDocument doc = new XmlDocument();
            // LoadXml throws on malformed input; no fallback is attempted here.
            doc.LoadXml(serializedItem);
            // The root element must be named "Item", matching what Serialize writes. Otherwise
            // SelectSingleNode yields null for the deserializer.
            return ConfigurationUtil.DeserializeItem(doc.SelectSingleNode("Item"));
        }
        #endregion
    }

    /// <summary>
    /// Geographical position described through Latitude and Longitude and optionally also includes Coverage information that defines direction, depth and filed of view
    /// </summary>
    [Serializable]
    public class PositioningInformation
    {
        /// <summary>
        /// This holds the Well Known Text of the point, the same text returned by ToString and
        /// stored in the "GisPoint" property.
        /// </summary>
        private string _gisPoint; // "Well Known Text (WKT) for the array"


        /// <summary>
        /// Creates empty PositioningInformation
        /// </summary>
        public PositioningInformation()
        {
            // An empty position has no point and a null text, so ToString returns null here.
            IsPointDefined = false;
        }

        /// <summary>
        /// Creates PositioningInformation from given GisPoint
        /// </summary>
        /// <param name="gisPoint">point described in WKT format (Example: "POINT (1.23 4.56)")</param>
        /// <param name="coverageDirection">Coverage direction</param>
        /// <param name="coverageDepth">Coverage depth</param>
        /// <param name="coverageFieldOfView">Coverage field of view</param>
        public PositioningInformation(string gisPoint, double coverageDirection, double coverageDepth, double coverageFieldOfView)
        {
            double latitude = 0.0;
            double longitude = 0.0;

            // The raw input string is stored before any normalization, so ToString returns exactly
            // what was given. It does not return a reformatted point.
            _gisPoint = gisPoint;
            if (!string.IsNullOrEmpty(gisPoint))
            {
                // "POINT EMPTY" is an explicit no-position marker. Latitude and longitude stay
                // 0.0, and the original string is still kept for ToString.
                if (gisPoint.StartsWith("POINT EMPTY", StringComparison.OrdinalIgnoreCase))
                {
                    IsPointDefined = false;
                    // that is it - no point defined -
                }
                else
                {
                    // Removing the space after commas first means the comma and space separators
                    // below see "10.5,55.7" rather than "10.5, 55.7". Without this, an empty token
                    // would appear between the two numbers.
                    gisPoint = gisPoint.Replace(", ", ",");
                    // Both "POINT (" and "POINT(" prefixes are accepted, and the trailing ')' is
                    // trimmed. Any other prefix is left in place and will then fail number
                    // parsing.
                    if (gisPoint.StartsWith("POINT (", StringComparison.OrdinalIgnoreCase))
                    {
                        gisPoint = gisPoint.Substring("POINT (".Length);
                        gisPoint = gisPoint.TrimEnd(new char[] { ')' });
                    }
                    if (gisPoint.StartsWith("POINT(", StringComparison.OrdinalIgnoreCase))
                    {
                        gisPoint = gisPoint.Substring("POINT(".Length);
                        gisPoint = gisPoint.TrimEnd(new char[] { ')' });
                    }
                    string[] tmp = gisPoint.Trim().Split(new char[] { ',', ' ' });
                    // When a coordinate pair arrives as "x, y" with extra spacing, splitting on
                    // both comma and space can leave an empty second token. In that case the third
                    // token is moved into the second slot, so "12.5, ,0" still parses as longitude
                    // 12.5 and latitude 0.
                    if (tmp.Length > 2 && string.IsNullOrWhiteSpace(tmp[1]))      // this has happened from xCoordinate, yCoordinate in some situations.. when yCoordinate is 0
                        tmp[1] = tmp[2];
                    if (tmp.Length >= 2)
                    {
                        // Well Known Text puts X before Y, so the first token is read as longitude
                        // and the second as latitude. For "POINT (10.5 55.7)", Longitude is 10.5
                        // and Latitude is 55.7. IsPointDefined is true only when both tokens parse
                        // with the invariant culture; otherwise it stays false and the fields keep
                        // whatever TryParse wrote.
                        IsPointDefined = (double.TryParse(tmp[0].Trim(),
                            System.Globalization.NumberStyles.Any,
                            CultureInfo.InvariantCulture, out longitude) && double.TryParse(tmp[1].Trim(),
                            System.Globalization.NumberStyles.Any,
                            CultureInfo.InvariantCulture, out latitude));
                    }
                }
            }
            // Assignment happens after parsing, so a failed parse can still leave the partial
            // values TryParse produced.
            Latitude = latitude;
            Longitude = longitude;
            CoverageDirection = coverageDirection;
            CoverageDepth = coverageDepth;
            CoverageFieldOfView = coverageFieldOfView;
        }

        /// <summary>
        /// Is there any positioning information defined
        /// </summary>
        public bool IsPointDefined { get; private set; }

        /// <summary>
        /// Creates PositioningInformation from Latitude and Longitude and optional direction and field of View
        /// </summary>
        /// <param name="latitude">Latitude</param>
        /// <param name="longitude">Longitude</param>
        /// <param name="coverageDirection">Coverage direction</param>
        /// <param name="coverageDepth">Coverage depth</param>
        /// <param name="coverageFieldOfView">Coverage field of view</param>
        public PositioningInformation(double latitude, double longitude, double coverageDirection, double coverageDepth, double coverageFieldOfView)
        {
            Latitude = latitude;
            Longitude = longitude;
            CoverageDirection = coverageDirection;
            CoverageDepth = coverageDepth;
            CoverageFieldOfView = coverageFieldOfView;
            // A position at exactly 0,0 is treated as undefined. For example, (0.0, 0.0, ...)
            // yields IsPointDefined false and the string "POINT EMPTY". The coverage values are
            // still stored.
            IsPointDefined = (latitude != 0.0 || longitude != 0.0);

            // The text is written as longitude then latitude with invariant number formatting. For
            // example, latitude 55.7 and longitude 10.5 give "POINT (10.5,55.7)", which the string
            // constructor parses back to the same values.
            if (IsPointDefined)
                _gisPoint = string.Format(CultureInfo.InvariantCulture.NumberFormat,
                    "POINT ({0},{1})",
                    longitude,
                    latitude);
            else
                _gisPoint = "POINT EMPTY";
        }

        /// <summary>
        /// Latitude field
        /// </summary>
        public double Latitude { get; private set; }

        /// <summary>
        /// Longitude field
        /// </summary>
        public double Longitude { get; private set; }

        /// <summary>
        /// CoverageDirection field
        /// </summary>
        public double CoverageDirection { get; private set; }

        /// <summary>
        /// CoverageDepth field
        /// </summary>	
        public double CoverageDepth { get; private set; }

        /// <summary>
        /// CoverageFieldOfView field
        /// </summary>
        public double CoverageFieldOfView { get; private set; }

        /// <summary>
        /// String representation of the PositioningInformation
        /// </summary>
        /// <returns>String representing the class</returns>
        public override string ToString()
        {
            return _gisPoint;
        }

        /// <summary>
        /// Checks if the two PositioningInformation are equal
        /// </summary>
        /// <param name="obj">other object to compare with</param>
        /// <returns>true if the values in PositioningInformation are equal</returns>
        public override bool Equals(object obj)
        {
            var other = obj as PositioningInformation;
            // The check is done on object references so it does not recurse into the overloaded ==
            // operator, which itself calls Equals.
            if ((object)other == null) return false;

            // Equality compares every stored value exactly, including coverage. The WKT string is
            // not compared, so "POINT (1 2)" and "POINT(1,2)" are equal.
            return (other.IsPointDefined == IsPointDefined)
                   && (other.Latitude == Latitude)
                   && (other.Longitude == Longitude)
                   && (other.CoverageDirection == CoverageDirection)
                   && (other.CoverageFieldOfView == CoverageFieldOfView)
                   && (other.CoverageDepth == CoverageDepth);
        }

        /// <summary>
        /// Gets the hashcode - overridden for equality check
        /// </summary>
        /// <returns>hashcode</returns>
        public override int GetHashCode()
        {
            // ReSharper disable NonReadonlyFieldInGetHashCode
            return (IsPointDefined ? 1 : 0) +
                   Latitude.GetHashCode() +
                   Longitude.GetHashCode() +
                   CoverageDirection.GetHashCode() +
                   CoverageFieldOfView.GetHashCode() +
                   CoverageDepth.GetHashCode();
            // ReSharper restore NonReadonlyFieldInGetHashCode
        }

        /// <summary>
        /// Equality operator
        /// </summary>
        /// <param name="position1">first position</param>
        /// <param name="position2">second position</param>
        /// <returns></returns>
        public static bool operator ==(PositioningInformation position1, PositioningInformation position2)
        {
            // Casting to object prevents the operator from calling itself. Two nulls compare
            // equal; null and non-null compare unequal.
            if ((object)position1 == null)
                return (object)position2 == null;
            return position1.Equals(position2);
        }
        /// <summary>
        /// InEquality operator
        /// </summary>
        /// <param name="position1">first position</param>
        /// <param name="position2">second position</param>
        /// <returns></returns>
        public static bool operator !=(PositioningInformation position1, PositioningInformation position2)
        {
            return !(position1 == position2);
        }
    }

    /// <summary>
    /// This class defines the types of objects available in DRARIVEL, and which are detectable or usable within DRARIVEL itself.
    /// Any new object to be used in an implementation and within DRARIVEL that is to be persistent on/off configurable must have a 'kind'. Guid.NewGuid will generate a new id.
    /// <br>The system Kind is described in xml-file.
    /// This is attached with folder by assoication - See the ConfgurationExplorer Sample for more info about folders
    /// </summary>
    public class Kind
    {
        /// <summary>Server Kind</summary>
        public static Guid Server = new Guid("3B25FE94-7C2F-499a-86DF-2FA68AA3E1B5");
        /// <summary>
        /// The attribute is placed above the summary comment, but it still applies to the field
        /// that follows.
        /// </summary>
        [Obsolete("Alerts are no longer supported by MeltaLio")]
        /// <summary>Alerts Kind</summary>
        public static Guid Alert = new Guid("3F7F49E3-D027-450b-8BC5-590EC9AA5376");
        /// <summary>Camera Kind</summary>
        public static Guid Camera = new Guid("5135BA21-F1DC-4321-806A-6CE2017343C0");
        /// <summary>Speaker/Audio Out Kind</summary>
        public static Guid Speaker = new Guid("B77D68FC-B231-441b-8EB5-901C89234111");
        /// <summary>Microphone/Audio In Kind</summary>
        public static Guid Microphone = new Guid("DF6284F6-18EE-4506-B8C4-65B5F31A140C");
        /// <summary>External Input Event/TriggerIn Kind</summary>
        public static Guid InputEvent = new Guid("5FC737A9-BBF6-4473-A421-7E8075D45D9C");
        /// <summary>External Output Event Kind (reserved for future use)</summary>
        public static Guid OutputEvent = new Guid("5FC737A2-BBF2-4472-A422-7E8075D45D92");
        /// <summary>Event Kind</summary>
        public static Guid TriggerEvent = new Guid("C9BDAC3F-41DC-4afa-B057-61767A3914B7");
        /// <summary>External Output Kind</summary>
        public static Guid Output = new Guid("CBAAA726-A089-4db6-8F0D-48772E595B1B");
        /// <summary>External PTZ Preset Kind (typically used as a child of a Camera - but can be a folder or another type of object under the PTZ hierarchy)</summary>
        public static Guid Preset = new Guid("083A635C-8412-4ea2-8DD9-9223FCA35AB6");
        /// <summary>External text source (Transaction Source) </summary>
        public static Guid TransactSource = new Guid("9A1492D1-FCA0-44d7-BA9C-3699C99063A7");
        /// <summary>Virtual name space folder for 'System' folders</summary>
        public static Guid Folder = new Guid("F0E91DE0-4E81-4f00-8BB6-B9C932D5B598");
        /// <summary>Matrix Setting on a Camera</summary>
        public static Guid Matrix = new Guid("B4F8C44A-84B4-4333-8B8D-4B621A149C0B");
        /// <summary>Smart Client View Setting</summary>
        public static Guid View = new Guid("84ED10D8-D5BC-4785-9C8E-F84440218F24");
        /// <summary>Smart Client View Item Setting (item within a view)</summary>
        public static Guid ViewItemInstance = new Guid("69B9A865-20B0-4FFD-85B7-B062FE54CD8C");
        /// <summary>GUI Window widget</summary>
        public static Guid Window = new Guid("15DA80D4-7595-431f-9866-674D2B80ACC5");
        /// <summary>GUI Window Shown on a Screen</summary>
        public static Guid Screen = new Guid("BBB64F9C-E3C7-41d4-A77E-D488390D7FCB");
        /// <summary>Role</summary>
        public static Guid Role = new Guid("63F8BF0B-4185-4ae4-96B4-C46A2057A1FE");
        /// <summary>Smart Wall</summary>
        [Obsolete("Replaced with VideoWall")]
        public static Guid SmartWall = new Guid("EBA9E28B-143C-42EA-8D5A-BB72781F5472");
        /// <summary>Smart Wall preset</summary>
        [Obsolete("Replaced with VideoWallPreset")]
        public static Guid SmartWallPreset = new Guid("F8C3FC22-3622-4C43-AC02-D06BC87638EA");
        /// <summary>Smart Wall monitor</summary>
        [Obsolete("Replaced with VideoWallMonitor")]
        public static Guid SmartWallMonitor = new Guid("A4BB0877-1640-403F-B6E1-AA0B48383C92");
        /// <summary>User</summary>
        public static Guid User = new Guid("E18C7649-3D38-45dc-9CE1-B0DD06E77B24");
        /// <summary>Video Wall</summary>
        public static Guid VideoWall = new Guid("EBA9E28B-143C-42EA-8D5A-BB72781F5472");
        /// <summary>Video Wall preset</summary>
        public static Guid VideoWallPreset = new Guid("F8C3FC22-3622-4C43-AC02-D06BC87638EA");
        /// <summary>Video Wall monitor</summary>
        public static Guid VideoWallMonitor = new Guid("A4BB0877-1640-403F-B6E1-AA0B48383C92");
        /// <summary>Playback Controller</summary>
        public static Guid PlaybackController = new Guid("F618E8DA-E640-4646-9070-6BBC1277E533");
        /// <summary>WorkSpace</summary>
        public static Guid WorkSpace = new Guid("FCF7FDAF-BB7B-4569-B724-C6C2E35B7686");
        /// <summary>Time Profile</summary>
        public static Guid TimeProfile = new Guid("3d0d6636-7914-4431-9935-3b4ea5905018");
        /// <summary>Bookmark</summary>
        public static Guid Bookmark = new Guid("34A2E176-5666-4296-89E0-4DFCEEDA7DC0");
        /// <summary>Text source (RestrictedMedia) </summary>
        public static Guid RestrictedMedia = new Guid("17F97151-F392-4C33-90DA-84B6B5DBA7AD");
        /// <summary>Text source (RestrictedMediaLive) </summary>
        public static Guid RestrictedMediaLive = new Guid("0C37250C-C20E-47B3-9B9E-0AAD260E991B");
        /// <summary>Metadata source</summary>
        public static Guid Metadata = new Guid("3C829278-37AE-4EE8-8C1D-D94412CEEB74");
        /// <summary>Hardware source</summary>
        public static Guid Hardware = new Guid("C9DDC944-FB27-4E34-88F8-76023FCC9CE9");
        /// <summary>Layout</summary>
        public static Guid Layout = new Guid("C20AB189-8568-4885-9CE0-41EFB153FEB0");
        /// <summary>Layout Group</summary>
        public static Guid LayoutGroup = new Guid("B301A435-1A25-41E3-86B4-4786D9D876CD");
        /// <summary>GIS Map Location</summary>
        public static Guid GisMapLocation = new Guid("47EE4E8B-E5A4-4C0B-9C99-B8031B3D118F");
        /// <summary>
        /// Alarm Definition on a Management Server
        /// </summary>
        public static Guid AlarmDefinition = new Guid("9807CA8A-46C2-45ed-9446-6423DAE2CD88");
        /// <summary>
        /// Webhook Definition on a Management Server
        /// <note>
        /// This type is only available on certain environments
        /// </note>
        /// </summary>
        public static Guid Webhook = new Guid("B9A5BC9C-E9A5-4A15-8453-FFA41F2815AC");
        /// <summary>Access control system (the kind of 131's AccessControlKind.AccessControlServerKind)</summary>
        public static Guid AccessControlSystem = new Guid("DBB3A246-122E-498D-A804-6363A154A127");
        /// <summary>Access control unit (the kind of 131's AccessControlKind.AccessControlUnitKind)</summary>
        public static Guid AccessControlUnit = new Guid("F3B0A519-CE2F-4292-B637-97F93D441859");
        /// <summary>Access control door: a door is an access control unit, of the unit's kind</summary>
        public static Guid AccessControlDoor = AccessControlUnit;
        /// <summary>
        /// Table of the known default Kind guids from above and what kind of Trigger Category is usually available for these kind of items
        /// </summary>
        public static Hashtable DefaultTypeToCategoryTable = new Hashtable
        {
            {VideoOS.Platform.Kind.Server, VideoOS.Platform.Admin.Category.Server},
            {VideoOS.Platform.Kind.Camera, VideoOS.Platform.Admin.Category.VideoIn},
            {VideoOS.Platform.Kind.Speaker, VideoOS.Platform.Admin.Category.AudioOut},
            {VideoOS.Platform.Kind.Microphone, VideoOS.Platform.Admin.Category.AudioIn},
            {VideoOS.Platform.Kind.InputEvent, VideoOS.Platform.Admin.Category.TriggerIn},
            {VideoOS.Platform.Kind.TriggerEvent, VideoOS.Platform.Admin.Category.TriggerOut},
            {VideoOS.Platform.Kind.Folder, VideoOS.Platform.Admin.Category.Unknown},
            {VideoOS.Platform.Kind.Output, VideoOS.Platform.Admin.Category.TriggerOut},
            {VideoOS.Platform.Kind.Preset, VideoOS.Platform.Admin.Category.TriggerOut},
            {VideoOS.Platform.Kind.TransactSource, VideoOS.Platform.Admin.Category.Text},
            {VideoOS.Platform.Kind.Matrix, VideoOS.Platform.Admin.Category.TriggerOut},
            {VideoOS.Platform.Kind.View, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.ViewItemInstance, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.Window, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.Screen, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.VideoWall, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.VideoWallPreset, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.VideoWallMonitor, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.Role, VideoOS.Platform.Admin.Category.Unknown},
            {VideoOS.Platform.Kind.User, VideoOS.Platform.Admin.Category.Unknown},
            {VideoOS.Platform.Kind.WorkSpace, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.TimeProfile, VideoOS.Platform.Admin.Category.Unknown},
            {VideoOS.Platform.Kind.Bookmark, VideoOS.Platform.Admin.Category.Text},
            {VideoOS.Platform.Kind.RestrictedMedia, VideoOS.Platform.Admin.Category.Text},
            {VideoOS.Platform.Kind.RestrictedMediaLive, VideoOS.Platform.Admin.Category.Text},
            {VideoOS.Platform.Kind.Hardware, VideoOS.Platform.Admin.Category.Unknown},
            {VideoOS.Platform.Kind.Metadata, VideoOS.Platform.Admin.Category.Text},
            {VideoOS.Platform.Kind.Layout, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.LayoutGroup, VideoOS.Platform.Admin.Category.Layout},
            {VideoOS.Platform.Kind.GisMapLocation, VideoOS.Platform.Admin.Category.Unknown}
        };

        /// <summary>
        /// Table of the known default Kind guids from above and what kind of name that is usually available for these kind of items
        /// </summary>
        public static Hashtable DefaultTypeToNameTable = new Hashtable
        {
            {VideoOS.Platform.Kind.Server, VideoOS.Platform.Resources.Strings.Server},
            {VideoOS.Platform.Kind.Camera, VideoOS.Platform.Resources.Strings.Camera},
            {VideoOS.Platform.Kind.Speaker, VideoOS.Platform.Resources.Strings.Speaker},
            {VideoOS.Platform.Kind.Microphone, VideoOS.Platform.Resources.Strings.Microphone},
            {VideoOS.Platform.Kind.InputEvent, VideoOS.Platform.Resources.Strings.InputEvent},
            {VideoOS.Platform.Kind.TriggerEvent, VideoOS.Platform.Resources.Strings.Event},
            {VideoOS.Platform.Kind.Folder, VideoOS.Platform.Resources.Strings.SystemFolder},
            {VideoOS.Platform.Kind.Output, VideoOS.Platform.Resources.Strings.Output},
            {VideoOS.Platform.Kind.Preset, VideoOS.Platform.Resources.Strings.Preset},
            {VideoOS.Platform.Kind.TransactSource, VideoOS.Platform.Resources.Strings.Transact},
            {VideoOS.Platform.Kind.Matrix, VideoOS.Platform.Resources.Strings.Matrix},
            {VideoOS.Platform.Kind.View, VideoOS.Platform.Resources.Strings.SmartClientView},
            {VideoOS.Platform.Kind.ViewItemInstance, VideoOS.Platform.Resources.Strings.SmartClientViewItem},
            {VideoOS.Platform.Kind.Window, VideoOS.Platform.Resources.Strings.SmartClientWindow},
            {VideoOS.Platform.Kind.Screen, VideoOS.Platform.Resources.Strings.PhysicalScreen},
            {VideoOS.Platform.Kind.VideoWall, VideoOS.Platform.Resources.Strings.SmartWall},
            {VideoOS.Platform.Kind.VideoWallPreset, VideoOS.Platform.Resources.Strings.SmartwallPreset},
            {VideoOS.Platform.Kind.WorkSpace, VideoOS.Platform.Resources.Strings.WorkSpace},
            {VideoOS.Platform.Kind.TimeProfile, VideoOS.Platform.Resources.Strings.TimeProfile},
            {VideoOS.Platform.Kind.User, VideoOS.Platform.Resources.Strings.User},
            {VideoOS.Platform.Kind.Role, VideoOS.Platform.Resources.Strings.Role},
            {VideoOS.Platform.Kind.Bookmark, VideoOS.Platform.Resources.Strings.Bookmark},
            {VideoOS.Platform.Kind.RestrictedMedia, VideoOS.Platform.Resources.Strings.RestrictedMedia},
            {VideoOS.Platform.Kind.RestrictedMediaLive, VideoOS.Platform.Resources.Strings.RestrictedMediaLive},
            {VideoOS.Platform.Kind.Hardware, VideoOS.Platform.Resources.Strings.Hardware},
            {VideoOS.Platform.Kind.Metadata, VideoOS.Platform.Resources.Strings.Metadata},
            {VideoOS.Platform.Kind.Layout, VideoOS.Platform.Resources.Strings.Layout},
            {VideoOS.Platform.Kind.LayoutGroup, VideoOS.Platform.Resources.Strings.LayoutGroup},
            {VideoOS.Platform.Kind.VideoWallMonitor, VideoOS.Platform.Resources.Strings.Monitor},
            {VideoOS.Platform.Kind.GisMapLocation, VideoOS.Platform.Resources.Strings.GisMapLocation},
        };


        /// <summary>
        /// Mapping of kind to namespace identifiers
        /// </summary>
        public static Dictionary<Guid, Guid> KindToNamespace = new Dictionary<Guid, Guid>
        {
            {VideoOS.Platform.Kind.Hardware, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Hardware},
            {VideoOS.Platform.Kind.Camera, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Camera},
            {VideoOS.Platform.Kind.Microphone, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Microphone},
            {VideoOS.Platform.Kind.Speaker, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Speaker},
            {VideoOS.Platform.Kind.Metadata, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Metadata},
            {VideoOS.Platform.Kind.InputEvent, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Input},
            {VideoOS.Platform.Kind.Output, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Output},
            {VideoOS.Platform.Kind.SmartWall, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.SmartWall},
            {VideoOS.Platform.Kind.Matrix, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.Matrix},
            {VideoOS.Platform.Kind.TriggerEvent, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.UserDefinedEvent},
            {VideoOS.Platform.Kind.Server, VideoOS.Platform.Kind.SecurityNamespaceIdentifier.RecordingServer}
        };

        /// <summary>
        /// Mapping of kind to log message source type
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2211:NonConstantFieldsShouldNotBeVisible", Justification = "Following scheme used in the class")]
        public static Hashtable KindToLogMessageSourceType = new Hashtable
        {
            {VideoOS.Platform.Kind.Server, "Server"},
            {VideoOS.Platform.Kind.Camera, "Device"},
            {VideoOS.Platform.Kind.Speaker, "Device"},
            {VideoOS.Platform.Kind.Microphone, "Device"},
            {VideoOS.Platform.Kind.Hardware, "Hardware"},
            {VideoOS.Platform.Kind.Metadata, "Device"},
            {VideoOS.Platform.Kind.InputEvent, "Device"},
            {VideoOS.Platform.Kind.Output, "Device"},
            {VideoOS.Platform.Kind.TriggerEvent, "External"},
            {VideoOS.Platform.Kind.TransactSource, "External"}
        };

        /// <summary>
        /// Namespace identifiers used for e.g. security access
        /// </summary>
        internal static class SecurityNamespaceIdentifier
        {
            /// <summary>Management Server</summary>
            public static readonly Guid ManagementServer = new Guid("E9914E39-A67A-496C-A3C1-5B4AAAB28F15");
            /// <summary>Recording Server</summary>
            public static readonly Guid RecordingServer = new Guid("9710735D-EB10-44EA-888D-FA8AB05A6433");
            /// <summary>Failover Server</summary>
            public static readonly Guid FailoverServer = new Guid("6339122C-04F5-41F2-B3E3-3555997CFCEF");

            /// <summary>Hardware</summary>
            public static readonly Guid Hardware = new Guid("F97772D8-7B6D-4EA4-B6B5-EE4EA010FA2C");
            /// <summary>Camera</summary>
            public static readonly Guid Camera = new Guid("623D03F8-C5D5-46BC-A2F4-4C03562D4F85");
            /// <summary>Microphone</summary>
            public static readonly Guid Microphone = new Guid("15F48F88-CA89-4926-9A84-2B02864EC77A");
            /// <summary>Speaker</summary>
            public static readonly Guid Speaker = new Guid("48B602BC-E752-4BBF-8E2A-7DE01F53A6DD");
            /// <summary>Metadata</summary>
            public static readonly Guid Metadata = new Guid("EDE4D51C-F691-4894-9C0B-C3AE096DC04D");
            /// <summary>Input</summary>
            public static readonly Guid Input = new Guid("3ED79EF0-EE2F-40B8-A49A-17E9380C5932");
            /// <summary>Output</summary>
            public static readonly Guid Output = new Guid("A95FCE90-753D-4CB7-86FB-F8CAD9F93B67");
            /// <summary>SmartWall</summary>
            public static readonly Guid SmartWall = new Guid("8732FCAC-A63C-46EA-9683-532B4C6644E7");
            /// <summary>Matrix</summary>
            public static readonly Guid Matrix = new Guid("988D493D-1597-4BE6-AFF0-396BFD5D047A");
            /// <summary>ViewGroup</summary>
            public static readonly Guid ViewGroup = new Guid("EC543C56-ADF7-4600-B9AD-97E166552BE9");
            /// <summary>UserDefinedEvent</summary>
            public static readonly Guid UserDefinedEvent = new Guid("D4FF31CD-D9AC-46DF-8E92-5B545D191BAF");
            /// <summary>Rule</summary>
            public static readonly Guid Rule = new Guid("C24C91A7-7D89-459B-B78E-C4548C74640D");
            /// <summary>Site</summary>
            public static readonly Guid Site = new Guid("875F4A4E-4D78-4A8D-A978-290227253475");
            /// <summary>SystemMonitor</summary>
            public static readonly Guid SystemMonitor = new Guid("2D4048FA-41DA-435A-A800-2419137E4A3E");
        }
    }

    /// <summary>
    /// Custom DRARIVEL Exception class used by VideoOS.Platform
    /// </summary>
    [ExcludeFromCodeCoverage]
    [Serializable]
    public class DRARIVELException : Exception
    {
        /// <summary>
        /// Default no arg constructor
        /// </summary>
        public DRARIVELException()
        {
        }

        /// <summary>
        /// Constructor with message argument
        /// </summary>
        /// <param name="message">Message</param>
        public DRARIVELException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor with message and innerException arguments
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="innerException">Inner Exception</param>
        public DRARIVELException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor with SerializationInfo and StreamingContext arguments
        /// </summary>
        /// <param name="info">SerializationInfo data</param>
        /// <param name="context">StreamingContext data</param>
        public DRARIVELException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }
}

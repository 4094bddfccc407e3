using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Abstract class for child item configuration item classes.
    /// </summary>
    public class IConfigurationChildItem
    {
        #region Internal constructor when using ConfigApi framework
        /// <summary>
        /// Catches every exception so it can be logged and mapped before it leaves the constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IConfigurationChildItem(ServerId serverId, string path)
        {
            try
            {
                // Recording-server ids are replaced by their management server id, since the
                // configuration lives there.
                _serverId = EnsureManagementServerId(serverId);
                // The wrapper is built from the path against the resolved server.
                _wrapper = new ConfigurationApiItemWrapper(_serverId, path);
            }
            catch (Exception ex)
            {
                // Logs under the concrete subclass name, so the entry shows which wrapper failed.
                EnvironmentManager.Instance.Log(false, GetType().Name, ex.Message);
                // The handler may hand back a different, mapped exception for the caller.
                Exception exception = ConfigurationApiUtil.ExceptionHandler(ex);
                if (exception == ex)
                {
                    // A bare throw keeps the original stack trace when nothing was mapped.
                    throw;
                }
                else
                {
                    // The mapped exception replaces the original, and the original trace is lost.
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Child form: the wrapper is tied to the parent's wrapper instead of being looked up by
        /// path.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IConfigurationChildItem(ServerId serverId, ConfigurationItem configurationItem, ConfigurationApiItemWrapper parentWrapper)
        {
            try
            {
                // The same server id rule as the path constructor.
                _serverId = EnsureManagementServerId(serverId);
                // The configuration item already in hand is wrapped directly, so no path lookup
                // takes place here.
                _wrapper = new ConfigurationApiItemWrapper(_serverId, configurationItem, parentWrapper);
            }
            catch (Exception ex)
            {
                // The same log-then-map rule as the other constructors.
                EnvironmentManager.Instance.Log(false, GetType().Name, ex.Message);
                Exception exception = ConfigurationApiUtil.ExceptionHandler(ex);
                if (exception == ex)
                {
                    throw;
                }
                else
                {
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Checks that the FQID's kind fits this wrapper type before building a path from it.
        /// </summary>
        internal IConfigurationChildItem(FQID fqid)
        {
            try
            {
                ServerId newServerId;
                // A management server id is used as is; any other server is resolved to its
                // management server.
                if (fqid.ServerId.ServerType != "XPCO")
                    newServerId = EnsureManagementServerId(fqid.ServerId);
                else
                    newServerId = fqid.ServerId;

                // The kind is mapped to an item type name that is compared with the concrete class
                // name.
                string itemType = Factory.GetItemTypeFromKind(fqid.Kind);
                // A null type, or a name other than "DRARIVELItem" or this class, needs the special
                // case below.
                if (itemType == null || (itemType != "DRARIVELItem" && itemType != GetType().Name))
                {
                    // The only mismatch allowed is a Server kind whose server type goes with
                    // ManagementServer ("XPCO") or RecordingServer ("XPCORS").
                    if (fqid.Kind != Kind.Server || (fqid.ServerId.ServerType != "XPCO" || this.GetType() != typeof(ManagementServer)) &&
                                                    (fqid.ServerId.ServerType != "XPCORS" || this.GetType() != typeof(RecordingServer)))
                        throw new ArgumentException("Invalid kind for this constructor", "fqid");
                }

                // The path is built only after the kind check has passed.
                string path = Factory.CreatePath(fqid);
                // Set only here, once path creation has succeeded, so a failure leaves the fields
                // unset.
                _serverId = newServerId;
                // The wrapper addresses the item by path on the resolved server.
                _wrapper = new ConfigurationApiItemWrapper(newServerId, path);
            }
            catch (Exception ex)
            {
                // The ArgumentException for a wrong kind is also logged before it is rethrown.
                EnvironmentManager.Instance.Log(false, GetType().Name, ex.Message);
                // Mapping may turn the exception into a different type for the caller.
                Exception exception = ConfigurationApiUtil.ExceptionHandler(ex);
                if (exception == ex)
                {
                    // Keeps the stack when no mapping was applied.
                    throw;
                }
                else
                {
                    // Throws the mapped exception in its place.
                    throw exception;
                }
            }
        }

        #endregion

        /// <summary>
        /// Every property read and write on this item and its subclasses goes through this wrapper.
        /// </summary>
        ConfigurationApiItemWrapper _wrapper;
        /// <summary>
        /// The internal setter lets framework code swap the wrapper after construction.
        /// </summary>
        internal ConfigurationApiItemWrapper Wrapper { get { return _wrapper; } set { _wrapper = value; } }

        /// <summary>
        /// Always the management server id after construction, except on the unresolved FQID
        /// branch.
        /// </summary>
        ServerId _serverId;
        /// <summary>
        /// Get the server holding this configuration item.
        /// </summary>
        public ServerId ServerId { get { return _serverId; } internal set { _serverId = value; } }

        /// <summary>
        /// The item name (Id will be looked up based on the name).
        /// </summary>
        public string Name
        {
            // Read through the wrapper's local copy of the item.
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }
            // A rename is local until the wrapper is saved.
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                // Flags the wrapper so the new name goes out with the next save.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The display name is used from the server to show item names that include irrelevant addressing information.
        /// Example:
        /// item name: "Camera on Driveway", item path: "Camera[imagefilter.guessme=2314h]",
        /// display name: "Driveway Camera".
        /// </summary>
        public virtual string DisplayName
        {
            get
            {
                // Taken as the server sent it; it is read-only here.
                return Wrapper.ConfigurationItem.DisplayName;
            }
        }

        /// <summary>
        /// The item path based on relation to parent items with their item path. The path is the unique identifier
        /// within a server when adding a new item to the parent.
        /// Example: "Item1[my1title='Foo']/SubItem/SubItem1[sub1.ID='green'] is the item path to a SubItem1 item
        /// (with the ID property '=green' as part of its structure).
        /// </summary>
        public string Path
        {
            get
            {
                // The server-assigned path is read-only; addressing an item by a new path means
                // building a new wrapper.
                return Wrapper.ConfigurationItem.Path;
            }
        }

        /// <summary>
        /// The path for the parent item.
        /// </summary>
        public string ParentPath
        {
            get
            {
                // Read from the configuration item, not from any parent object.
                return Wrapper.ConfigurationItem.ParentPath;
            }
        }

        /// <summary>
        /// The items category.
        /// </summary>
        public string ItemCategory
        {
            get
            {
                // The category is set by the server and cannot be changed here.
                return Wrapper.ConfigurationItem.ItemCategory;
            }
        }

        /// <summary>
        /// An optional description of the item.
        /// </summary>
        public string Description
        {
            get
            {
                // An optional field that may come back empty.
                return Wrapper.GetPropertyValue("Description");
            }
            set
            {
                // Unlike the other setters, IsDirty is also set here.
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Functionality for getting the value of a property. Normally just use the property accessor (string) and 
        /// this generic function is only needed when using the method GetPropertyKeys().
        /// </summary>
        /// <param name="key">Key for the item to get - the order in which property values is returned is the same as GetPropertyKeys()</param>
        /// <returns>Value for the item</returns>
        public string GetProperty(string key)
        {
            // Key lookup is done by the wrapper; the value is always a string.
            return Wrapper.GetProperty(key);
        }

        /// <summary>
        /// Functionality for setting the value of a property. Normally just use the property accessor (string) and 
        /// this generic function is only needed when using the method GetPropertyKeys().
        /// </summary>
        /// <param name="key">Key for the item to set - the order of what changes (including child item add/removal) 
        /// is sent to the communication channel is defined by the order of the keys in GetPropertyKeys()</param>
        /// <param name="content">New value for the item - each type of property has its own predefined format, which 
        /// you can retrieve by calling GetValueTypeInfoList(key).</param>
        public void SetProperty(string key, string content)
        {
            // This generic setter does not set IsDirty, unlike the typed setters.
            Wrapper.SetPropertyValue(key, content);
        }

        /// <summary>
        /// Retrieve the list of available property keys (read-only).
        /// </summary>
        /// <returns>List of property keys</returns>
        public ICollection<string> GetPropertyKeys()
        {
            // These keys are the valid inputs for GetProperty and SetProperty.
            return Wrapper.GetPropertyKeys();
        }

        /// <summary>
        /// Retrieve a specific ValueInfoList object for a setproperty key (read-only).
        /// Each property type has its own predefined format for what it expects as input when calling SetProperty(key, content).
        /// </summary>
        /// <param name="propertyKey">Property key (as received from GetPropertyKeys())</param>
        /// <returns>List of ValueInfo objects.</returns>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<ValueTypeInfo> GetValueTypeInfoList(string propertyKey)
        {
            // Describes which formats SetProperty accepts for this key.
            return Wrapper.GetValueTypeInfoList(propertyKey);
        }

        /// <summary>
        /// Getter for ParentItemPath
        /// </summary>
        public string ParentItemPath
        {
            get
            {
                // Parses the parent path so its type and Id can be separated.
                ConfigurationItemPath parentPath = new ConfigurationItemPath(ParentPath);
                // Rebuilds a path from the parent's parent type and the parent's Id.
                ConfigurationItemPath grandparentPath = new ConfigurationItemPath(parentPath.ParentItemType, parentPath.Id);
                return grandparentPath.Path;
            }
        }

        /// <summary>
        /// The default ToString method overridden to return same information as the DisplayName property.
        /// </summary>
        /// <returns>A full string representation of the item with type + path</returns>
        public override string ToString()
        {
            // DisplayName is virtual, so a subclass override changes ToString as well.
            return DisplayName;
        }

        /// <summary>
        /// Returns the id of the server that holds the configuration; a null id throws.
        /// </summary>
        internal static ServerId EnsureManagementServerId(ServerId serverId)
        {
            if (serverId == null)
                throw new ArgumentNullException("serverId");
            // "XPCO" is taken to be a management server and is returned unchanged.
            if (serverId.ServerType == "XPCO")
            {
                return serverId;
            }
            // For "XPCO" and "XPCORS" ids only; any other type falls through to the exception.
            if (serverId.ServerType == "XPCORS")
            {
                Item item;
                // The user's own configuration is used when there is a user context, so lookups
                // follow that login.
                if (serverId.UserContext != null)
                    item = serverId.UserContext.Configuration.GetItem(serverId.Id, Kind.Server);
                else
                    item = Configuration.Instance.GetItem(serverId.Id, Kind.Server);

                // A recording server that cannot be found falls through to the exception.
                if (item != null)
                {
                    // The parent of the recording-server item is its management server.
                    return item.FQID.GetParent().ServerId;
                }
            }
            // Reached for unknown server types and for recording servers that were not found.
            throw new ArgumentDRARIVELException("Server with serverId not found");
        }
    }
}

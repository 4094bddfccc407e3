using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// The base of the configuration items of a management server (cameras, folders, roles, ...): wraps the
    /// Configuration API item and saves changes made through the typed properties of the subclasses.
    /// </summary>
    public class IConfigurationItem
    {
        #region Internal constructors when using ConfigApi framework
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IConfigurationItem(ServerId serverId, string path)
        {
            try
            {
                _serverId = IConfigurationChildItem.EnsureManagementServerId(serverId);
                _wrapper = new ConfigurationApiItemWrapper(_serverId, path);
            }
            catch (Exception ex)
            {
                throw Rethrow(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IConfigurationItem(ServerId serverId, ConfigurationItem configurationItem)
        {
            try
            {
                _serverId = IConfigurationChildItem.EnsureManagementServerId(serverId);
                _wrapper = new ConfigurationApiItemWrapper(_serverId, configurationItem);
            }
            catch (Exception ex)
            {
                throw Rethrow(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        internal IConfigurationItem(FQID fqid)
        {
            if (fqid == null)
                throw new ArgumentNullException(nameof(fqid));
            try
            {
                // A management server id is used as is; any other server is resolved to its
                // management server.
                _serverId = fqid.ServerId.ServerType != "XPCO" ? IConfigurationChildItem.EnsureManagementServerId(fqid.ServerId) : fqid.ServerId;
                _wrapper = new ConfigurationApiItemWrapper(_serverId, Factory.CreatePath(fqid));
            }
            catch (Exception ex)
            {
                throw Rethrow(ex);
            }
        }
        #endregion

        private Exception Rethrow(Exception ex)
        {
            // Logged under the concrete subclass name; the mapped exception (or the original) goes to the caller.
            EnvironmentManager.Instance?.Log(false, GetType().Name, ex.Message);
            return ConfigurationApiUtil.ExceptionHandler(ex);
        }

        ConfigurationApiItemWrapper _wrapper;
        internal ConfigurationApiItemWrapper Wrapper { get { return _wrapper; } set { _wrapper = value; } }

        ServerId _serverId;
        public ServerId ServerId { get { return _serverId; } internal set { _serverId = value; } }

        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }

        public virtual string DisplayName
        {
            get { return Wrapper.ConfigurationItem.DisplayName; }
        }

        public string Path
        {
            get { return Wrapper.ConfigurationItem.Path; }
        }

        public string ParentPath
        {
            get { return Wrapper.ConfigurationItem.ParentPath; }
        }

        /// <summary>
        /// The path of the item that owns this item's folder (a device's hardware), as
        /// IConfigurationChildItem gives it.
        /// </summary>
        public string ParentItemPath
        {
            get
            {
                ConfigurationItemPath parentPath = new ConfigurationItemPath(ParentPath);
                return new ConfigurationItemPath(parentPath.ParentItemType, parentPath.Id).Path;
            }
        }

        public string ItemCategory
        {
            get { return Wrapper.ConfigurationItem.ItemCategory; }
        }

        public string Description
        {
            get { return Wrapper.GetPropertyValue("Description"); }
            set
            {
                Wrapper.SetPropertyValue("Description", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Drops the cached child items, so that child collections are read again from the server.
        /// </summary>
        public void ClearChildrenCache()
        {
            Wrapper.ClearChildrenCache();
        }

        /// <summary>The ids of the methods the item offers.</summary>
        public ICollection<string> Methods
        {
            get { return Wrapper.ConfigurationItem.MethodIds ?? new string[0]; }
        }

        public string GetProperty(string key)
        {
            return Wrapper.GetProperty(key);
        }

        public void SetProperty(string key, string content)
        {
            Wrapper.SetPropertyValue(key, content);
            Wrapper.IsDirty = true;
        }

        public ICollection<string> GetPropertyKeys()
        {
            return Wrapper.GetPropertyKeys();
        }

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        public List<ValueTypeInfo> GetValueTypeInfoList(string propertyKey)
        {
            return Wrapper.GetValueTypeInfoList(propertyKey);
        }

        /// <summary>Asks the server to check the item as changed.</summary>
        public ValidateResult ValidateItem()
        {
            return Wrapper.ValidateItem();
        }

        /// <summary>
        /// Saves the changes; throws <see cref="ValidateAndSaveDRARIVELException"/> with the server's errors when it refuses them.
        /// </summary>
        public void Save()
        {
            if (!Wrapper.IsDirty)
                return;
            ValidateResult result = Wrapper.Save();
            if (result != null && !result.ValidatedOk)
            {
                string text = result.ErrorResults != null && result.ErrorResults.Length > 0 ? result.ErrorResults[0].ErrorText : "Item not saved";
                throw new ValidateAndSaveDRARIVELException(text);
            }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}

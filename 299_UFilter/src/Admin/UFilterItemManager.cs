using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using UFilterCommon;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Data;
using Item = VideoOS.Platform.Item;

namespace UFilter.Admin
{
    /// <summary>
    /// Implementation of ItemManager, which provides access for administrative items in MeltaLio Management Client
    /// </summary>
    public class UFilterItemManager : ItemManager
    {
        /// <summary>
        /// Order matters: index 0 must be the UFilterUserControl, since GetItemName and SetItemName
        /// cast that entry.
        /// </summary>
        private readonly List<AbstractUFilterUserControl> _configurationUserControls = new List<AbstractUFilterUserControl>();
        /// <summary>
        /// Constructor of ItemManager for MeltaLio Management Client plugin
        /// </summary>
        public UFilterItemManager()
        {
        }

        /// <summary>
        /// A plugin has been loaded, and method OnStart will be called after constructor
        /// When called the configuration items in Management Client has been loaded
        /// </summary>
        public override void Init()
        {
        }

        /// <summary>
        /// A plugin is closed, either when application exit or when a plugin is inactive, and will be called prior to deconstructor
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Old interface to build GUI in Management Client - not used.
        /// </summary>
        public override System.Windows.Forms.UserControl GenerateDetailUserControl()
        {
            return null;
        }

        /// <summary>
        /// GenerateDetailUserControlList provides user interface for Management Client to edit configuration
        /// </summary>
        public override List<DetailedUserControl> GenerateDetailUserControlList()
        {
            // The list is rebuilt on each call so handlers and controls from an earlier call are
            // not kept.
            _configurationUserControls.Clear();
            _configurationUserControls.Add(new UFilterUserControl());
            _configurationUserControls.Add(new StreamConfigUserControl());
            foreach (var userControl in _configurationUserControls)
                userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return new List<DetailedUserControl>(_configurationUserControls);
        }
        public override void ReleaseUserControl()
        {
            // Handlers are removed before clearing so the released controls no longer raise change
            // notifications into this manager.
            foreach (var userControl in _configurationUserControls)
                userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
            _configurationUserControls.Clear();
        }

        /// <summary>
        /// ClearUserControl is called when no item is selected
        /// </summary>
        public override void ClearUserControl()
        {
            CurrentItem =  null;
            foreach (var userControl in _configurationUserControls)
                userControl.ClearContent();
        }

        /// <summary>
        /// FillUserControl is called when an item it to be edited, data from CurrentItem is used to fill GUI items
        /// </summary>
        public override void FillUserControl(Item item)
        {
            CurrentItem = item;
            var config = UFilterConfig.FromItem(item);
            foreach (var tmp in _configurationUserControls)
            {
                tmp.FillContent(config);
            }
        }

        /// <summary>
        /// Get name of configuration item being selected in Management Client
        /// </summary>
        public override string GetItemName()
        {
            // Returns an empty name until the controls have been generated.
            return _configurationUserControls.Count == 0 ? "" : ((UFilterUserControl) _configurationUserControls[0]).DisplayName;
        }

        /// <summary>
        /// Set name of configuration item
        /// </summary>
        public override void SetItemName(string name)
        {
            if (_configurationUserControls.Count == 0) return;
            ((UFilterUserControl) _configurationUserControls[0]).DisplayName = name;
        }

        /// <summary>
        /// Called by Management Client, method shall save values edited in GUI and update database
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            try
            {
                // With nothing selected there is nothing to save, and reporting success lets the
                // client go on.
                if (CurrentItem == null) return true;

                // A fresh config is filled by every tab, so settings removed in the GUI do not
                // survive from the earlier item.
                var config = new UFilterConfig();
                foreach (var tmp in _configurationUserControls)
                {
                    tmp.UpdateItem(config);
                }
                // The name and properties are copied onto CurrentItem only after every tab has
                // passed UpdateItem; a failure leaves the item unchanged.
                CurrentItem.Name = config.Name;
                foreach (var stringProp in config.ToDictionary())
                    CurrentItem.Properties[stringProp.Key] = stringProp.Value;
                Configuration.Instance.SaveItemConfiguration(UFilterDefinition.PluginId, CurrentItem);
                return true;
            }
            catch (Exception)
            {
                // Any failure, including invalid JSON in a stream configuration, reports false so
                // the client keeps the edit open instead of saving.
                return false;
            }
        }

        /// <summary>
        /// Called by Management Client if user pressed Add (new) in tree view
        /// </summary>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            var config = new UFilterConfig();
            // A new item is stored at once with default values, so it exists in the tree before
            // the user edits it.
            CurrentItem = config.ToItem(suggestedFQID);
            foreach (var tmp in _configurationUserControls)
                tmp.FillContent(config);
            Configuration.Instance.SaveItemConfiguration(UFilterDefinition.PluginId, CurrentItem);
            return CurrentItem;
        }

        /// <summary>
        /// Called when object is deleted from Management Client
        /// </summary>
        public override void DeleteItem(Item item)
        {
            // Deleting with a null item is ignored.
            if (item != null)
            {
                Configuration.Instance.DeleteItemConfiguration(UFilterDefinition.PluginId, item);
            }
        }

        /// <summary>
        /// Gets all first level items from this configuration item manager, to be part of tree view in Management Client
        /// </summary>
        public override List<Item> GetItems()
        {
            return Configuration.Instance.GetItemConfigurations(UFilterDefinition.PluginId, null, UFilterDefinition.ItemKind);
        }

        /// <summary>
        /// Gets all sub items from a given Item, to be part of tree view in Management Client
        /// </summary>
        public override List<Item> GetItems(Item parentItem)
        {
            return Configuration.Instance.GetItemConfigurations(UFilterDefinition.PluginId, parentItem, UFilterDefinition.ItemKind);
        }

        /// <summary>
        /// Only necessary to implement if configuration items shall have added functionality in the entire system.
        /// 
        /// GetItem is called internally by Configuration.Instance.GetItem(), which is called by other configuration items
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            Item item = Configuration.Instance.GetItemConfiguration(UFilterDefinition.PluginId, UFilterDefinition.ItemKind, fqid.ObjectId);
            return item;
        }

        /// <summary>
        /// GetKnownEventGroups is used to update rule selection pickers in other configuration plugins.
        /// If empty collection and group exists on a server, it will be displayed under 'Other'.
        /// </summary>
        public override Collection<EventGroup> GetKnownEventGroups(CultureInfo culture)
        {
            return new Collection<EventGroup>();
        }

        /// <summary>
        /// GetKnownEventTypes is used to update rule selection pickers in other configuration plugins.
        /// If empty collection, only generic group is visible in pickers.
        /// </summary>
        public override Collection<EventType> GetKnownEventTypes(CultureInfo culture)
        {
            return new Collection<EventType>();
        }

        /// <summary>
        /// GetOperationalState may be used to show service state icons are small overlay, e.g. a blue color if the service is stopped.
        /// </summary>
        public override OperationalState GetOperationalState(Item item)
        {
            return OperationalState.Ok;
        }

        /// <summary>
        /// IsContextMenuValid is called by MeltaLio Management Client to determine which context menus a re visible, e.g. Start UFilter service.
        /// 
        /// This plugin don't have any context menu, and thus always return true.
        /// </summary>
        public override bool IsContextMenuValid(string command)
        {
            // Returning true keeps every context menu command visible.
            return true;
        }
    }
}

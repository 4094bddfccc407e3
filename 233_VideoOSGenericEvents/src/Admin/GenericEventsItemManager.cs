using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Generic.Events.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;

namespace VideoOS.Generic.Events.Admin
{
    // Every part declares a VideoOS.Configuration namespace, which would hide this class here.
    using Configuration = VideoOS.Platform.Configuration;

    /// <summary>
    /// Keeps the generic-event items (name, rule expression, priority, data source) in the plug-in's
    /// item configuration. Each item has a user-defined trigger event of the same name, its shadow,
    /// which the background plug-in fires when a record matches the item's rule.
    /// </summary>
    public class GenericEventsItemManager : ItemManager
    {
        private readonly Guid _kind;
        private GenericEventsUserControl _userControl;
        private object _dataSourcesChangedReceiver;

        public GenericEventsItemManager(Guid kind)
        {
            _kind = kind;
        }

        public override void Init()
        {
            // The data source lists of an open item follow the options dialog.
            _dataSourcesChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(DataSourcesChangedHandler,
                new MessageIdFilter(GenericEventsDefinition.DataSourceChangeIndication));
        }

        public override void Close()
        {
            if (_dataSourcesChangedReceiver != null)
                EnvironmentManager.Instance.UnRegisterReceiver(_dataSourcesChangedReceiver);
            _dataSourcesChangedReceiver = null;
        }

        private object DataSourcesChangedHandler(VideoOS.Platform.Messaging.Message message, FQID destination, FQID sender)
        {
            _userControl?.RefreshDataSources();
            return null;
        }

        public override UserControl GenerateDetailUserControl()
        {
            _userControl = new GenericEventsUserControl();
            _userControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return _userControl;
        }

        public override void ReleaseUserControl()
        {
            if (_userControl != null)
            {
                _userControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                _userControl = null;
            }
        }

        public override void FillUserControl(Item item)
        {
            CurrentItem = item;
            _userControl?.FillContent(item);
        }

        public override void ClearUserControl()
        {
            CurrentItem = null;
            _userControl?.ClearContent(GetItems().Count);
        }

        public override string GetItemName()
        {
            return _userControl != null ? _userControl.DisplayName : string.Empty;
        }

        public override void SetItemName(string name)
        {
            if (_userControl != null)
                _userControl.DisplayName = name;
        }

        /// <summary>
        /// The user control checks the rule and renames the shadow trigger event; only then is the
        /// item saved.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            if (CurrentItem == null || _userControl == null)
                return true;
            if (!_userControl.UpdateItem(CurrentItem))
                return false;
            Configuration.Instance.SaveItemConfiguration(GenericEventsDefinition.GenericEventsPluginId, CurrentItem);
            return true;
        }

        public override List<Item> GetItems()
        {
            return Configuration.Instance.GetItemConfigurations(GenericEventsDefinition.GenericEventsPluginId, null, _kind);
        }

        public override Item GetItem(FQID fqid)
        {
            return Configuration.Instance.GetItemConfiguration(GenericEventsDefinition.GenericEventsPluginId, _kind, fqid.ObjectId);
        }

        /// <summary>
        /// A new item gets a unique name, a sample rule and its shadow trigger event of that name.
        /// </summary>
        public override Item CreateItem(Item parentItem, FQID suggestedFQID)
        {
            string name = Resources.Event;
            for (int i = 1; GetItems().Exists(item => item.Name == name); ++i)
                name = Resources.Event + " " + i;

            ConfigItem shadow = TriggerEventRoot().AddChild(name, Kind.TriggerEvent, FolderType.No);
            shadow.PropertiesModified();

            CurrentItem = new Item(suggestedFQID, name);
            CurrentItem.Enabled = true;
            CurrentItem.Properties[GenericEventsDefinition.ShadowIdKey] = shadow.FQID.ObjectId.ToString();
            CurrentItem.Properties["Expression"] = "\"a\" AND (\"b\" OR \"c\")";
            CurrentItem.Properties["ExpressionType"] = "0";
            CurrentItem.Properties["RegularExpression"] = GenericEventRules.BuildGenericEventRuleTree(CurrentItem.Properties["Expression"]).GetExpression(false);
            CurrentItem.Properties["Priority"] = "1";
            CurrentItem.Properties["DataSource"] = DataSourceEntries.GuidCompatible.ToString();
            Configuration.Instance.SaveItemConfiguration(GenericEventsDefinition.GenericEventsPluginId, CurrentItem);
            return CurrentItem;
        }

        /// <summary>
        /// Deletes the item and its shadow trigger event.
        /// </summary>
        public override void DeleteItem(Item item)
        {
            if (item.Properties.TryGetValue(GenericEventsDefinition.ShadowIdKey, out string shadowId))
            {
                ConfigItem root = TriggerEventRoot();
                Item shadow = root.GetChildren().Find(child => child.FQID.ObjectId.ToString() == shadowId);
                if (shadow != null)
                {
                    root.RemoveChild(shadow);
                    root.PropertiesModified();
                }
            }
            Configuration.Instance.DeleteItemConfiguration(GenericEventsDefinition.GenericEventsPluginId, item);
            CurrentItem = null;
        }

        private static ConfigItem TriggerEventRoot()
        {
            return (ConfigItem)Configuration.Instance.GetItem(Kind.TriggerEvent, Kind.TriggerEvent);
        }
    }
}

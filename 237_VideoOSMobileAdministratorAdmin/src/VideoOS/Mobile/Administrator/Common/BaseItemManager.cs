/*
 * Implements the platform item manager for one kind of plug-in item, storing the items as item
 * configurations under the helper's plug-in id and the kind given to the constructor. The helper
 * builds the edit or add control from the registered services of its service type. The edit
 * control is kept in UserControl from GenerateDetailUserControl until ReleaseUserControl, while
 * FillUserControl and ClearUserControl set CurrentItem. Saving copies the control's values into
 * CurrentItem, stores the item, and writes an audit entry built from the old and new properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Mobile.Administrator.Admin.Mobile;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.Mobile.Administrator.Common
{
    /// <summary>
    /// Item manager of a kind of server item: the items are the plug-in's item configurations, the
    /// detail control comes from the helper and is filled from, validated and saved to the current item.
    /// </summary>
    public abstract class BaseItemManager<TUserControl, THelper> : ItemManager
        where TUserControl : UserControl, IMainUserControl
        where THelper : IItemManagerHelepr<TUserControl>
    {
        private readonly Guid _kind;

        protected BaseItemManager(Guid kind, THelper itemManagerHelper, SimpleLogger log)
        {
            _kind = kind;
            ItemManagerHelper = itemManagerHelper;
            Log = log;
        }

        protected THelper ItemManagerHelper { get; }

        protected SimpleLogger Log { get; }

        /// <summary>
        /// The detail control while one is shown, else null.
        /// </summary>
        protected TUserControl UserControl { get; private set; }

        private Guid PluginId => ItemManagerHelper.ServerDefinitions.PluginId;

        /// <summary>
        /// Passes the stored items of this kind to the virtual overload, so subclasses can act on
        /// them at start-up.
        /// </summary>
        public override void Init()
        {
            Init(GetItems());
        }

        /// <summary>
        /// Called on Init with the items stored so far.
        /// </summary>
        public virtual void Init(List<Item> loadedItems)
        {
        }

        public override UserControl GenerateDetailUserControl()
        {
            UserControl = ItemManagerHelper.Create(Admin.Mobile.Mode.Edit, ServiceScanner.GetRegisteredServices(ItemManagerHelper.ServerDefinitions.ServiceType));
            // Paired with the unsubscription in ReleaseUserControl.
            UserControl.ConfigurationChangedByUser += ConfigurationChangedByUserHandler;
            return UserControl;
        }

        public override UserControl GenerateAddUserControl(Item parentItem, FQID suggestedFQID)
        {
            // The add control gets the registered services together with the already configured
            // items through ServiceScanner.RemoveItems. It is not kept in UserControl, so
            // ReleaseUserControl does not touch it.
            var servers = ServiceScanner.RemoveItems(ServiceScanner.GetRegisteredServices(ItemManagerHelper.ServerDefinitions.ServiceType), GetItems());
            var addUserControl = ItemManagerHelper.Create(Admin.Mobile.Mode.Add, servers);
            addUserControl.InitDefaultValues();
            return addUserControl;
        }

        public override void ReleaseUserControl()
        {
            if (UserControl != null)
            {
                UserControl.ConfigurationChangedByUser -= ConfigurationChangedByUserHandler;
                UserControl.Deinit();
                UserControl = null;
            }
        }

        public override void ClearUserControl()
        {
            // CurrentItem is cleared even when no detail control exists, so a later
            // ValidateAndSaveUserControl saves nothing.
            CurrentItem = null;
            UserControl?.ClearContent();
        }

        public override void FillUserControl(Item item)
        {
            CurrentItem = item;
            UserControl?.FillContent(item);
        }

        public override bool ValidateAddUserControl(UserControl addUserControl)
        {
            var serverControl = (TUserControl)addUserControl;
            if (!serverControl.ValidateChildren())
                return false;
            // An item counts as a duplicate when ServiceScanner.GetServerId gives the control's
            // ServerId for it; the message is shown and the add is refused.
            if (GetItems().Any(i => ServiceScanner.GetServerId(i) == serverControl.ServerId))
            {
                MessageBox.Show(ItemManagerHelper.ServerDefinitions.ItemAlreadyExistsErrorMessage);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The detail control's settings are written to the current item and saved; the changes are audited.
        /// </summary>
        public override bool ValidateAndSaveUserControl()
        {
            // With no selected item or no control shown there is nothing to save, and the method
            // reports success.
            if (CurrentItem == null || UserControl == null)
                return true;
            if (!UserControl.ValidateChildren())
                return false;
            // The properties are copied before UpdateItem writes into the item, so the audit log
            // receives the settings as they were before the edit.
            var oldSettings = new Dictionary<string, string>(CurrentItem.Properties);
            UserControl.UpdateItem(CurrentItem);
            // The item is stored before auditing, so an audit entry is written only after a save
            // that did not throw.
            VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(PluginId, CurrentItem);
            ItemManagerHelper.AuditLog(oldSettings, CurrentItem.Properties, CurrentItem.Name);
            return true;
        }

        public override Item CreateItem(Item parentItem, FQID suggestedFQID, UserControl addUserControl)
        {
            var serverControl = (TUserControl)addUserControl;
            // The new item takes the suggested FQID and the name typed in the add control, then
            // becomes CurrentItem.
            CurrentItem = new Item(suggestedFQID, serverControl.DisplayName);
            serverControl.UpdateItem(CurrentItem);
            VideoOS.Platform.Configuration.Instance.SaveItemConfiguration(PluginId, CurrentItem);
            return CurrentItem;
        }

        public override string GetItemName()
        {
            return UserControl?.DisplayName ?? string.Empty;
        }

        public override void SetItemName(string name)
        {
            if (UserControl != null)
                UserControl.DisplayName = name;
        }

        public override List<Item> GetItems()
        {
            // A null parent asks for every item of this kind under the plug-in.
            return VideoOS.Platform.Configuration.Instance.GetItemConfigurations(PluginId, null, _kind);
        }

        public override List<Item> GetItems(Item parentItem)
        {
            return VideoOS.Platform.Configuration.Instance.GetItemConfigurations(PluginId, parentItem, _kind);
        }

        public override Item GetItem(FQID fqid)
        {
            // Only the object id of the FQID is used in the lookup.
            return VideoOS.Platform.Configuration.Instance.GetItemConfiguration(PluginId, _kind, fqid.ObjectId);
        }

        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            // A null item passes a null property set and a null name to the helper.
            return ItemManagerHelper.GetConfigurationReportProperties(item?.Properties, item?.Name, ExcludePersonalDataFromConfigReport);
        }
    }
}

/*
 * Manages mobile server items in the administrator tree, building on a generic base item manager
 * with a server user control and a helper. The built-in DELETE command is switched off and
 * replaced by a custom context menu entry. That entry is offered only when the service scanner
 * approves deleting the selected server. Choosing it asks for confirmation, then removes the
 * item's configuration and posts a tree refresh.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using MobileDefinition = VideoOS.Mobile.Administrator.MobileDefinition;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.Messaging;
using VideoOS.Mobile.AuditLog;

namespace VideoOS.Mobile.Administrator.Admin.Mobile
{
    /// <summary>
    /// MobileItemManager
    /// </summary>
    public class MobileItemManager : VideoOS.Mobile.Administrator.Common.BaseItemManager<ServerUserControl, ServerItemManagerHelepr>
    {
        private readonly ContextMenuItem _deleteServerContextMenuItem;

        /// <summary>
        /// Constructor for ItemManager
        /// </summary>
        /// <param name="kind"></param>
        public MobileItemManager(Guid kind)
            : base(kind, new ServerItemManagerHelepr(), MobileDefinition.Log)
        {
            // Created once and reused, so every menu returned by GetContextMenu shares this
            // instance and its single click subscription.
            _deleteServerContextMenuItem = new ContextMenuItem
            {
                DisplayName = Properties.Resources.MobileItemManager_DeleteServerContextMenuItem_DisplayName
            };
            _deleteServerContextMenuItem.OnClickEvent += DeleteItemContextMenuItemOnClickEvent;

            // Called for its side effect of setting up the default audit log when the manager is
            // built; the returned log is discarded.
            AuditLogManager.GetDefaultLog(); // Initialize AuditLog
        }

        /// <inheritdoc />
        public override void Init(List<Item> loadedItems)
        {
            base.Init(loadedItems);
        }

        /// <inheritdoc />
        public override Dictionary<string, string> GetConfigurationReportProperties(Item item)
        {
            return base.GetConfigurationReportProperties(item);
        }

        /// <inheritdoc />
        public override bool IsContextMenuValid(string command)
        {
            // The comparison ignores case, so "delete" or "Delete" are refused too; every other
            // command is left to the base class.
            return !string.Equals(command, "DELETE", StringComparison.OrdinalIgnoreCase) && base.IsContextMenuValid(command);
        }

        /// <inheritdoc />
        public override System.Collections.ObjectModel.Collection<ContextMenuItem> GetContextMenu(Item item = null)
        {
            var result = new System.Collections.ObjectModel.Collection<ContextMenuItem>();

            // The scanner check uses the ServerId of the current user control, not the passed
            // item. With no item, no user control or a failed check, an empty collection is
            // returned rather than null.
            if (item != null && UserControl != null &&
                Management.ServiceScanner.CheckItemForDelete(Management.ServiceScanner.GetRegisteredServices(ItemManagerHelper.ServerDefinitions.ServiceType),
                UserControl.ServerId))
            {
                result.Add(_deleteServerContextMenuItem);
            }

            return result;
        }

        private void DeleteItemContextMenuItemOnClickEvent(object sender, EventArgs e)
        {
            // Without a current item or its FQID, the click does nothing and no dialog appears.
            if (CurrentItem?.FQID != null)
            {
                var result = MessageBox.Show(string.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.MobileItemManager_DeleteServerMessageDialog_Text, CurrentItem.Name),
                    Properties.Resources.MobileItemManager_DeleteServerMessageDialog_Title,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                // Only an explicit Yes deletes; No or closing the dialog leaves the item
                // untouched.
                if (result == DialogResult.Yes)
                {
                    DeleteItem(CurrentItem);
                }
            }
        }

        /// <inheritdoc />
        public override void DeleteItem(Item item)
        {
            try
            {
                if (item != null)
                {
                    // The configuration is removed under the server definitions' plugin id; a null
                    // item skips both this and the refresh.
                    VideoOS.Platform.Configuration.Instance.DeleteItemConfiguration(ItemManagerHelper.ServerDefinitions.PluginId, item);

                    // Update the tree view by sending a refresh command.
                    EnvironmentManager.Instance.PostMessage(new VideoOS.Platform.Messaging.Message(MessageId.System.ApplicationRefreshTreeViewCommand, ItemManagerHelper.ServerDefinitions.Kind));
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the caller cannot tell whether deletion
                // happened, and no tree refresh is posted in that case.
                Log.Exception(ex);
            }
        }
    }
}

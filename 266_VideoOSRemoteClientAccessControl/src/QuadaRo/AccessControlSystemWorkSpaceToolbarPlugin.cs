/*
 * Supplies a toolbar entry for the access control workspace that, when activated, opens a context
 * menu of external commands for each access control system manager. The plugin class limits
 * placement to that workspace in its normal state and creates a new instance on each request.
 * Activate rebuilds the menu from AccessControlManagerCore on every call and stores each command
 * in its menu item's Tag. The click handler reads the command back, opens only http or https URLs,
 * and reports failures and unsupported command types as error notifications.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.AccessControl.Resources;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo
{
    /// <summary>
    /// Uset to create plugin instances
    /// </summary>
    internal class AccessControlSystemWorkSpaceToolbarPluginInstance : WorkSpaceToolbarPluginInstance
    {
        /// <summary>
        /// Initialize the work space toolbar plugin instance
        /// </summary>
        /// <param name="window">An item of kind Window, describing the given window. Use <see cref="VideoOS.Platform.FQID.ObjectId"/> to identify the window if the same view layout is used multiple places.</param>
        public override void Init(Item window)
        {
            Title = Strings.ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_TITLE;
        }

        /// <summary>
        /// Activate the toolbar
        /// </summary>
        public override void Activate()
        {
            // Pairs each manager with its menu items so the menu shape can be chosen once the
            // number of managers is known.
            List<Tuple<AccessControlSystemManager, List<MenuItem>>> accessControlSystemManagerTupleList = new List<Tuple<AccessControlSystemManager, List<MenuItem>>>();
            foreach (AccessControlSystemManager accessControlSystemManager in AccessControlManagerCore.Instance.GetAccessControlSystemManagers(false))
            {
                List<MenuItem> externalCommandsMenuItems = new List<MenuItem>();
                // Commands are sorted by Order ascending, so menu position follows Order rather
                // than the order the manager returns them in.
                foreach (var externalCommand in AccessControlManagerCore.Instance.GetExternalCommands(accessControlSystemManager.Id).OrderBy(externalCommand => externalCommand.Order).ToArray())
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Header = externalCommand.Label;
                    // The Tag carries the command to externalCommandMenuItem_Click, which ignores
                    // items whose Tag is not an AccessControlExternalCommand.
                    menuItem.Tag = externalCommand;
                    menuItem.Click += externalCommandMenuItem_Click;
                    externalCommandsMenuItems.Add(menuItem);
                }

                // A manager without commands still gets a single disabled placeholder item, so its
                // submenu is never empty; the placeholder has no click handler.
                if (!externalCommandsMenuItems.Any())
                {
                    externalCommandsMenuItems.Add(new MenuItem
                    {
                        Header = Strings.ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_NO_COMMANDS_AVAILABLE,
                        IsEnabled = false
                    });
                }

                accessControlSystemManagerTupleList.Add(new Tuple<AccessControlSystemManager, List<MenuItem>>(accessControlSystemManager, externalCommandsMenuItems));
            }

            // With no managers nothing is built and no menu opens.
            if (accessControlSystemManagerTupleList.Any())
            {
                ContextMenu contextMenu = new ContextMenu();

                // With one manager, its items sit directly in the menu. With two or more, each
                // manager becomes a submenu headed by its Name; for example, managers with three
                // and zero commands yield submenus of three items and one placeholder.
                if (accessControlSystemManagerTupleList.Count == 1)
                {
                    foreach (var menuItem in accessControlSystemManagerTupleList[0].Item2)
                    {
                        contextMenu.Items.Add(menuItem);
                    }
                }
                else
                {
                    foreach (var item in accessControlSystemManagerTupleList)
                    {
                        MenuItem parentMenuItem = new MenuItem { Header = item.Item1.Name };
                        foreach (var menuItem in item.Item2)
                        {
                            parentMenuItem.Items.Add(menuItem);
                        }

                        contextMenu.Items.Add(parentMenuItem);
                    }
                }

                // The menu is registered for theming and opened at once; it is not kept in a
                // field, so each Activate creates a new one.
                ClientControl.Instance.RegisterUIControlForAutoTheming(contextMenu);

                contextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Close the toolbar
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Handles the Click event of the externalCommandMenuItem control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void externalCommandMenuItem_Click(object sender, RoutedEventArgs e)
        {
            AccessControlExternalCommand externalCommand = (sender as MenuItem).Tag as AccessControlExternalCommand;

            if (externalCommand == null)
                return;

            // Only the browser-URL command type is carried out; every other type produces a
            // not-supported notification that names the type.
            if (externalCommand.Type == AccessControlExternalCommandTypes.OpenUrlInExternalBrowser)
            {
                try
                {
                    Uri uri;
                    // Accepts only an absolute URI with an http or https scheme. A relative path
                    // or, for example, an ftp URI is turned into a UriFormatException, so it
                    // reaches the same catch and notification as a failed Process.Start.
                    if (!Uri.TryCreate(externalCommand.Command, UriKind.Absolute, out uri) ||
                        (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                    {
                        throw new UriFormatException();
                    }

                    System.Diagnostics.Process.Start(uri.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    // The notification shows the command label together with the exception
                    // message.
                    ShowNotificationMessage(string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_FAILED_FORMAT, externalCommand.Label, ex.Message));
                }
            }
            else
            {
                ShowNotificationMessage(string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_SYSTEM_WORK_SPACE_TOOLBAR_PLUGIN_EXTERNAL_COMMAND_NOT_SUPPORTED_FORMAT, externalCommand.Type));
            }
        }

        /// <summary>
        /// Posts a closable error-priority notification through the environment's message system; a
        /// new object as MessageId keeps each notification separate.
        /// </summary>
        private void ShowNotificationMessage(string messageText)
        {
            SmartClientMessageData smartClientMessageData = new SmartClientMessageData();
            smartClientMessageData.MessageId = new object();
            smartClientMessageData.MessageType = SmartClientMessageDataType.Notification;
            smartClientMessageData.Priority = SmartClientMessageDataPriority.Error;
            smartClientMessageData.Message = messageText;
            smartClientMessageData.IsClosable = true;
            Message message2 = new Message("SmartClient.SmartClientMessageCommand");
            message2.Data = smartClientMessageData;
            EnvironmentManager.Instance.PostMessage(message2);
        }
    }

    /// <summary>
    /// A plugin to be used in the workspace that shows external commands 
    /// </summary>
    public class AccessControlSystemWorkSpaceToolbarPlugin : WorkSpaceToolbarPlugin
    {
        /// <summary>
        /// Gets the Id.
        /// </summary>
        public override Guid Id => new Guid("CD7A7661-8389-48CD-9BCF-0F8C0BAD34B6");

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override string Name => "Access Control System Workspace toolbar plugin";

        /// <summary>
        /// Inits this instance.
        /// </summary>
        public override void Init()
        {
            // Shows the toolbar only in the access control workspace, identified by the same id
            // that AccessControlWorkSpacePlugin returns, and only in the Normal workspace state.
            WorkSpaceToolbarPlaceDefinition.WorkSpaceIds = new List<Guid> { AccessControlManager.AccessControlWorkSpacePluginId };
            WorkSpaceToolbarPlaceDefinition.WorkSpaceStates = new List<WorkSpaceState> { WorkSpaceState.Normal };
        }

        /// <summary>
        /// Closes this instance.
        /// </summary>
        public override void Close()
        {
        }

        /// <summary>
        /// Generates a work space toolbar plugin instance.
        /// </summary>
        public override WorkSpaceToolbarPluginInstance GenerateWorkSpaceToolbarPluginInstance()
        {
            // A new instance per call; instances have no fields, since Activate rebuilds
            // everything.
            return new AccessControlSystemWorkSpaceToolbarPluginInstance();
        }
    }
}

/*
 * Implements the toolbar button that shows or hides the client message area. The constructor loads
 * four embedded 16x16 icons, one expand icon and one collapse icon for each theme. It then
 * subscribes to the theme controller and the client message controller, and sets the initial
 * state, icon and tooltip. From then on, events keep the item in sync. Adding or removing a
 * message changes visibility, expanding or collapsing changes icon and tooltip, and a theme change
 * swaps only the icon. Dispose detaches every handler.
 */
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar.resources;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.Data.WorkspaceToolbar
{
    public class WorkspaceToolBarItemClientMessageArea : WorkspaceToolbarItem
    {
        private IControllerManager _controllerManager;

        private ThemeController _themeController;

        private ImageSource _darkExpandIcon;
        private ImageSource _lightExpandIcon;

        private ImageSource _darkCollapseIcon;
        private ImageSource _lightCollapseIcon;

        public WorkspaceToolBarItemClientMessageArea(IControllerManager controllerManager)
        {
            _themeController = controllerManager.ThemeController;
            _themeController.ThemeChangedEvent += _themeController_ThemeChangedEvent;

            // Resource names are built from the executing assembly's name plus the folder path, so
            // moving or renaming the PNGs or the assembly changes the names that must match here.
            var applicationAssembly = Assembly.GetExecutingAssembly();
            var applicationName = applicationAssembly.GetName().Name;

            var darkExpandIconStream = applicationAssembly.GetManifestResourceStream(applicationName + ".Data.WorkspaceToolbar.resources.icn16x16_dark_clientmessageareaexpand.png");
            _darkExpandIcon = new ImageSourceConverter().ConvertFrom(darkExpandIconStream) as ImageSource;

            var darkCollapseIconStream = applicationAssembly.GetManifestResourceStream(applicationName + ".Data.WorkspaceToolbar.resources.icn16x16_dark_clientmessageareacollapse.png");
            _darkCollapseIcon = new ImageSourceConverter().ConvertFrom(darkCollapseIconStream) as ImageSource;

            var lightExpandIconStream = applicationAssembly.GetManifestResourceStream(applicationName + ".Data.WorkspaceToolbar.resources.icn16x16_light_clientmessageareaexpand.png");
            _lightExpandIcon = new ImageSourceConverter().ConvertFrom(lightExpandIconStream) as ImageSource;

            var lightCollapseIconStream = applicationAssembly.GetManifestResourceStream(applicationName + ".Data.WorkspaceToolbar.resources.icn16x16_light_clientmessageareacollapse.png");
            _lightCollapseIcon = new ImageSourceConverter().ConvertFrom(lightCollapseIconStream) as ImageSource;

            // UpdateState, UpdateIcon and UpdateTooltip all read _controllerManager, so it must be
            // assigned before the event subscriptions and the initial update calls below.
            _controllerManager = controllerManager;

            _controllerManager.ClientMessageController.ClientMessageAdded += ClientMessageController_ClientMessageAdded;
            _controllerManager.ClientMessageController.ClientMessageRemoved += ClientMessageController_ClientMessageRemoved;
            _controllerManager.ClientMessageController.ClientMessageAreaExpanded += ClientMessageController_ClientMessageAreaExpanded;

            // Clicking the item toggles the area; the icon and tooltip are not changed here but by
            // the ClientMessageAreaExpanded event that the controller raises.
            Action = () => { Execute(); };

            UpdateState();

            UpdateIcon();

            UpdateTooltip();
        }

        /// <summary>
        /// Removes all four subscriptions so the long-lived controllers no longer hold a reference
        /// to this item or call into it after disposal.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);

            _themeController.ThemeChangedEvent -= _themeController_ThemeChangedEvent;

            _controllerManager.ClientMessageController.ClientMessageAdded -= ClientMessageController_ClientMessageAdded;
            _controllerManager.ClientMessageController.ClientMessageRemoved -= ClientMessageController_ClientMessageRemoved;
            _controllerManager.ClientMessageController.ClientMessageAreaExpanded -= ClientMessageController_ClientMessageAreaExpanded;
        }

        private void _themeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            UpdateIcon();
        }

        private void ClientMessageController_ClientMessageAdded(object sender, ClientMessageEventArgs args)
        {
            UpdateState();
        }

        private void ClientMessageController_ClientMessageRemoved(object sender, ClientMessageEventArgs args)
        {
            UpdateState();
        }

        private void ClientMessageController_ClientMessageAreaExpanded(object sender, ClientMessageAreaExpandedEventArgs e)
        {
            UpdateIcon();

            UpdateTooltip();
        }

        /// <summary>
        /// Toggles based on the controller's current IsExpanded value, so repeated clicks alternate
        /// between collapse and expand.
        /// </summary>
        private void Execute()
        {
            if (_controllerManager.ClientMessageController.IsExpanded)
            {
                _controllerManager.ClientMessageController.CollapseMessageArea();
            }
            else
            {
                _controllerManager.ClientMessageController.ExpandMessageArea();
            }
        }

        /// <summary>
        /// The item is hidden when there are no messages, and it is always hidden in a controller
        /// manager that is not the main one, whatever the message count.
        /// </summary>
        private void UpdateState()
        {
            if (_controllerManager.ClientMessageController.IsEmpty || !_controllerManager.IsMainControllerManager)
            {
                State = State.Hidden;
            }
            else
            {
                State = State.Enabled;
            }
        }

        /// <summary>
        /// The icon shows the action a click will perform: collapse while expanded, expand while
        /// collapsed. Only ThemeType.Light picks the light icons; every other theme gets the dark
        /// ones.
        /// </summary>
        private void UpdateIcon()
        {
            if (_controllerManager.ClientMessageController.IsExpanded)
            {
                Icon = _themeController.Theme == ThemeType.Light ? _lightCollapseIcon : _darkCollapseIcon;
            }
            else
            {
                Icon = _themeController.Theme == ThemeType.Light ? _lightExpandIcon : _darkExpandIcon;
            }
        }

        /// <summary>
        /// Follows the same rule as the icon, offering "hide" while the area is expanded and "show"
        /// while it is collapsed.
        /// </summary>
        private void UpdateTooltip()
        {
            if (_controllerManager.ClientMessageController.IsExpanded)
            {
                Tooltip = Strings.ToolbarItemClientMessageAreaHideTooltip;
            }
            else
            {
                Tooltip = Strings.ToolbarItemClientMessageAreaShowTooltip;
            }
        }

    }
}

/*
 * Turns a plugin-supplied view-item toolbar plugin into a toggle button on a content holder's
 * toolbar, keeping the button's title, tooltip, icon, state and checked value in step with the
 * plugin instance. The constructor creates the instance, finds the matching view item and window,
 * and calls Init only when a window is found or the plugin allows windowless activation. It then
 * subscribes to plugin, workspace, theme, option and binding-model events and runs every Update
 * method once. The checked value travels both ways: instance changes set IsChecked, and IsChecked
 * changes from the binding model are written back to the instance. Dispose removes every
 * subscription and closes the instance.
 */
using System;
using System.Windows;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.Data.Configuration;
using ThemeType = VideoOS.RemoteClient.Application.Controllers.Theme.ThemeType;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public class ToolbarItemToggleDrarivelPlugin : ContentHolderToolbarItemBase, IToggleToolbarItem
    {
        /// <summary>
        /// Fallback icons used while the plugin instance has no IconSource; UpdateIcon picks the
        /// light or dark one from the current theme. Both are static, so each resource is loaded
        /// once for all buttons of this type.
        /// </summary>
        private static readonly VideoOS.Platform.UI.Controls.VideoOSIconSourceBase _defaultDarkIcon = new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource{ BitmapSource = ToolbarItemBase.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_Plugin.png")};
        private static readonly VideoOS.Platform.UI.Controls.VideoOSIconSourceBase _defaultLightIcon = new VideoOS.Platform.UI.Controls.VideoOSIconBitmapSource{ BitmapSource = ToolbarItemBase.LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_Plugin.png")};
        private readonly VideoOS.Platform.Client.ViewItemToolbarPlugin _viewItemToolbarPlugin;
        private readonly VideoOS.Platform.Client.ViewItemToolbarPluginInstance _viewItemToolbarPluginInstance;
        /// <summary>
        /// Set to true only when Init has been called on the instance; UpdateState keeps the button
        /// Hidden while it is false.
        /// </summary>
        private bool _isHidden;
        /// <summary>
        /// Ensures that unsubscribing and Close run at most once, however often Dispose is called.
        /// </summary>
        private bool _disposed;

        public ToolbarItemToggleDrarivelPlugin(IToolbarAppState appState, VideoOS.Platform.Client.ViewItemToolbarPlugin viewItemToolbarPlugin)
            : base(appState)
        {
            _viewItemToolbarPlugin = viewItemToolbarPlugin;
            _viewItemToolbarPluginInstance = viewItemToolbarPlugin.GenerateViewItemToolbarPluginInstance();

            // The parent of the content holder's view item is cast to View; the item's index
            // within that View's ViewItems selects the same position from SCViewAndLayoutItem, and
            // that result is what Init receives.
            var viewGroup = (View) ToolbarAppState.ContentHolder.ViewItem.Parent;
            var viewItemManager = new SCViewAndLayoutItem(viewGroup.Parent, viewGroup);
            var viewItem = viewItemManager.GetViewItem(viewGroup.ViewItems.IndexOf(ToolbarAppState.ContentHolder.ViewItem));

            var windowId = Workroom.WindowManager.WindowId;
            // When the window manager reports Guid.Empty, the lookup uses Kind.Window instead.
            if (windowId == Guid.Empty)
            {
                windowId = VideoOS.Platform.Kind.Window;
            }

            var window = ViewConfigurationManager.FindWindow(windowId);

            // If no window is found and windowless activation is not allowed, Init is skipped and
            // _isHidden stays false. The events below are still subscribed, but UpdateState then
            // always yields Hidden.
            if (window != null || _viewItemToolbarPlugin.AllowWindowlessActivation)
            {
                _viewItemToolbarPluginInstance.Init(viewItem, window);
                _isHidden = true;
            }

            _viewItemToolbarPluginInstance.ToolbarPropertyChanged += ViewItemToolbarPluginInstance_ToolbarPropertyChanged;

            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            BindingModel.PropertyChanged += BindingModel_PropertyChanged;

            // AlwaysInOverflow sorts the button last (Int32.MaxValue) and NeverInOverflow first (Int32.MinValue); any
            // other mode uses 1.
            switch (_viewItemToolbarPlugin.ToolbarPluginOverflowMode)
            {
                case ToolbarPluginOverflowMode.AlwaysInOverflow:
                    OverflowNumericalValue = Int32.MaxValue;
                    break;
                case ToolbarPluginOverflowMode.NeverInOverflow:
                    OverflowNumericalValue = Int32.MinValue;
                    break;
                default:
                    OverflowNumericalValue = 1;
                    break;
            }

            // Copies the instance's current values onto the button so it is correct before the
            // first change event arrives.
            UpdateTitle();
            UpdateTooltip();
            UpdateIcon();
            UpdateState();
            UpdateIsChecked();
        }

        /// <summary>
        /// Cleanup runs only for an explicit dispose that has not happened before; base.Dispose is
        /// called in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed && disposing)
            {
                _disposed = true;
                _viewItemToolbarPluginInstance.ToolbarPropertyChanged -= ViewItemToolbarPluginInstance_ToolbarPropertyChanged;
                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                BindingModel.PropertyChanged -= BindingModel_PropertyChanged;

                // Closed only after the handlers are removed, so changes the instance raises while
                // closing no longer reach this item.
                _viewItemToolbarPluginInstance.Close();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// A theme change only alters the fallback icons; an icon supplied by the plugin instance
        /// is left as it is.
        /// </summary>
        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            if (_viewItemToolbarPluginInstance.IconSource == null)
            {
                UpdateIcon();
            }
        }

        /// <summary>
        /// Icon and IconSource both lead to UpdateIcon, Visible and Enabled both lead to
        /// UpdateState, and any other property name is ignored.
        /// </summary>
        private void ViewItemToolbarPluginInstance_ToolbarPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameTitle)
            {
                UpdateTitle();
            }
            else if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameTooltip)
            {
                UpdateTooltip();
            }
            else if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameIcon)
            {
                UpdateIcon();
            }
            else if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameIconSource)
            {
                UpdateIcon();
            }
            else if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameVisible || e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameEnabled)
            {
                UpdateState();
            }
            else if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameIsChecked)
            {
                UpdateIsChecked();
            }
        }

        /// <summary>
        /// Workspace item, state and mode changes can all alter the outcome of UpdateState, so each
        /// recomputes it.
        /// </summary>
        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            UpdateState();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            UpdateState();
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            UpdateState();
        }

        /// <summary>
        /// Writes the button's checked value back to the instance when the binding model reports an
        /// IsChecked change; other property names are ignored.
        /// </summary>
        private void BindingModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                _viewItemToolbarPluginInstance.IsChecked = IsChecked;
            }
        }

        private void UpdateTooltip()
        {
            Tooltip = _viewItemToolbarPluginInstance.Tooltip;
        }

        private void UpdateTitle()
        {
            Title = _viewItemToolbarPluginInstance.Title;
        }

        private void UpdateIcon()
        {
            if (_viewItemToolbarPluginInstance.IconSource == null)
            {
                IconSource = ControllerManager.ThemeController.Theme == ThemeType.Light ? _defaultLightIcon : _defaultDarkIcon;
            }
            else
            {
                IconSource = _viewItemToolbarPluginInstance.IconSource;
            }
        }

        /// <summary>
        /// Each condition must hold, or the state stays Hidden: Init was called, the instance is
        /// Visible, a workspace item exists, its id is in WorkSpaceIds and its state is in
        /// WorkSpaceStates, where an empty list accepts any value. Example: WorkSpaceIds empty and
        /// WorkSpaceStates holding one state gives Enabled or Disabled, taken from the instance's
        /// Enabled flag, only in that state and Hidden in every other.
        /// </summary>
        public void UpdateState()
        {
            var newState = State.Hidden;
            var workSpaceController = Workroom.WorkSpaceController;
            if (_isHidden && _viewItemToolbarPluginInstance.Visible && workSpaceController.WorkSpaceItem != null)
            {
                if (_viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Count == 0 || _viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Contains(SCClientControl.ToPlatformWorkspaceId(workSpaceController.WorkSpaceItem)))
                {
                    if (_viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceStates.Count == 0 || _viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceStates.Contains(SCClientControl.ToPlatformWorkspaceState(workSpaceController.WorkSpaceState)))
                    {
                        newState = _viewItemToolbarPluginInstance.Enabled ? State.Enabled : State.Disabled;
                    }
                }
            }

            State = newState;
        }

        /// <summary>
        /// Reads the checked value from the instance; the reverse direction is handled in
        /// BindingModel_PropertyChanged.
        /// </summary>
        public void UpdateIsChecked()
        {
            IsChecked = _viewItemToolbarPluginInstance.IsChecked;
        }
    }
}

/*
 * Turns one plugin-supplied toolbar definition into a content-holder toolbar entry. The
 * constructor creates a plugin instance for this item, finds the platform item for this view item
 * and the current window, and initializes the instance only when a window is found or the plugin
 * allows windowless activation. Title, tooltip, icon and state are copied from the instance once
 * and are then refreshed by handlers for instance property changes, workspace changes, theme
 * changes and option changes. Dispose removes every handler and closes the instance. A click runs
 * ToolbarItemAction, which either activates the plugin or shows its WPF control as a popover.
 */
using System;

using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.ToolbarItem;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.UI.ContentHolderToolbar;
using System.ComponentModel;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.Platform.UI.Controls;
using ThemeType = VideoOS.RemoteClient.Application.Controllers.Theme.ThemeType;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    /// <summary>
    /// DRARIVEL plugin item
    /// </summary>
    public class ToolbarItemDrarivelPlugin : ContentHolderToolbarItemBase
    {

        /// <summary>
        /// The plugin definition supplies the plugin type, the overflow mode and the workspace and
        /// workspace-state filters that UpdateState reads.
        /// </summary>
        private readonly ViewItemToolbarPlugin _viewItemToolbarPlugin;
        /// <summary>
        /// Created for this item alone; it is the source of the title, tooltip, icon, visibility
        /// and enabled flag.
        /// </summary>
        private readonly ViewItemToolbarPluginInstance _viewItemToolbarPluginInstance;
        /// <summary>
        /// True only when Init was called on the instance; while it is false, UpdateState keeps the
        /// item Hidden no matter what the instance reports.
        /// </summary>
        private readonly bool _isHidden;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemDrarivelPlugin"/> class.
        /// </summary>
        public ToolbarItemDrarivelPlugin(IToolbarAppState appState, ViewItemToolbarPlugin viewItemToolbarPlugin)
            : base(appState)
        {
            _viewItemToolbarPlugin = viewItemToolbarPlugin;
            _viewItemToolbarPluginInstance = viewItemToolbarPlugin.GenerateViewItemToolbarPluginInstance();

            // The cast requires the content holder's view item to have a View as its parent; any
            // other parent type throws InvalidCastException.
            var view = (View)ToolbarAppState.ContentHolder.ViewItem.Parent;
            var owner1 = new SCViewAndLayoutItem(view.Parent, view);
            // The position of this view item in view.ViewItems selects the matching platform item
            // from the wrapper built above.
            VideoOS.Platform.Item viewItem = owner1.GetViewItem(view.ViewItems.IndexOf(ToolbarAppState.ContentHolder.ViewItem));
            var windowGuid = Workroom.WindowManager.WindowId;
            // An empty window id falls back to the VideoOS.Platform.Kind.Window GUID before the
            // lookup.
            if (windowGuid == Guid.Empty)
            {
                windowGuid = VideoOS.Platform.Kind.Window;
            }
            VideoOS.Platform.Item window = ViewConfigurationManager.FindWindow(windowGuid);
            // When no window is found and windowless activation is not allowed, Init is skipped
            // and the item stays hidden for its whole lifetime.
            if (window != null || viewItemToolbarPlugin.AllowWindowlessActivation)
            {
                _viewItemToolbarPluginInstance.Init(viewItem, window);
                _isHidden = true;
            }
            // This subscription is made whether or not Init ran, and Dispose removes it the same
            // way.
            _viewItemToolbarPluginInstance.ToolbarPropertyChanged += ViewItemToolbarPluginInstance_ToolbarPropertyChanged;

            // These controllers hold references to this item through their events until Dispose
            // removes the handlers. Each event only triggers a full state recompute or an icon
            // refresh.
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            Action = ToolbarItemAction;

            // Setup overflow behavior
            switch (_viewItemToolbarPlugin.ToolbarPluginOverflowMode)
            {
                case ToolbarPluginOverflowMode.AlwaysInOverflow:
                    // Always-in-overflow maps to int.MaxValue and never-in-overflow to
                    // int.MinValue; any other mode gets 1.
                    OverflowNumericalValue = int.MaxValue;
                    break;
                case ToolbarPluginOverflowMode.NeverInOverflow:
                    OverflowNumericalValue = int.MinValue;
                    break;
                default:
                    OverflowNumericalValue = 1; // Only if there are enough space
                    break;
            }

            // These calls set the displayed values once; later changes reach the item through the
            // handlers subscribed above.
            UpdateTitle();
            UpdateTooltip();
            UpdateIcon();
            UpdateState();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Handlers are removed before Close, so none of them reacts to changes the instance
            // raises while closing. The flag stops a second call from repeating this.
            if (!_disposed & disposing)
            {
                _disposed = true;

                _viewItemToolbarPluginInstance.ToolbarPropertyChanged -= ViewItemToolbarPluginInstance_ToolbarPropertyChanged;

                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;

                _viewItemToolbarPluginInstance.Close();
            }
            base.Dispose(disposing);
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            // A plugin-supplied icon is used as it is in every theme, so only the built-in
            // defaults need swapping.
            if (_viewItemToolbarPluginInstance.IconSource == null)
            {
                UpdateIcon();
            }
        }

        private void ViewItemToolbarPluginInstance_ToolbarPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Icon and IconSource both lead to UpdateIcon, which reads only IconSource. Property
            // names not checked here are ignored.
            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameTitle)
            {
                UpdateTitle();
                return;
            }

            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameTooltip)
            {
                UpdateTooltip();
                return;
            }

            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameIcon)
            {
                UpdateIcon();
                return;
            }

            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameIconSource)
            {
                UpdateIcon();
                return;
            }

            if (e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameVisible || e.PropertyName == ViewItemToolbarPluginInstance.PropertyNameEnabled)
            {
                UpdateState();
            }
        }

        /// <summary>
        /// Workspace item, state and mode changes, and option changes, all recompute the whole
        /// state instead of patching one part of it.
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

        private void ToolbarItemAction()
        {
            // An Action plugin is activated directly. A UserControl plugin has a control requested
            // from the instance on each click and assigned to PopoverUserControl. Any other type
            // throws.
            switch (_viewItemToolbarPlugin.ToolbarPluginType)
            {
                case ToolbarPluginType.Action:
                    _viewItemToolbarPluginInstance.Activate();
                    break;
                case ToolbarPluginType.UserControl:
                    PopoverUserControl = _viewItemToolbarPluginInstance.GenerateWpfUserControl();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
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

        /// <summary>
        /// Fallback bitmaps, loaded once and shared, used only while the instance has no
        /// IconSource.
        /// </summary>
        private static readonly VideoOSIconSourceBase _defaultDarkIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_dark_Plugin.png") };
        private static readonly VideoOSIconSourceBase _defaultLightIcon = new VideoOSIconBitmapSource { BitmapSource = LoadImage("Data.ContentHolderToolbar.resources.icn16x16_light_Plugin.png") };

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
        /// Update the status of the toolbar item.
        /// </summary>
        public void UpdateState()
        {
            // The state starts as Hidden, so every failed check below leaves the item Hidden.
            var newState = State.Hidden;

            var workSpaceController = Workroom.WorkSpaceController;

            if (_isHidden)
            {
                if (_viewItemToolbarPluginInstance.Visible && workSpaceController.WorkSpaceItem != null)
                {
                    // An empty WorkSpaceIds list matches any workspace; otherwise the current
                    // workspace, converted to its platform id, must be in the list. For example,
                    // ids {A} with current workspace B gives Hidden.
                    if ((_viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Count == 0 || _viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Contains(SCClientControl.ToPlatformWorkspaceId(workSpaceController.WorkSpaceItem))))
                    {
                        // An empty WorkSpaceStates list likewise matches any state. If every check
                        // passes, the instance's Enabled flag decides: visible, in workspace A, no
                        // state filter and Enabled false gives Disabled.
                        if (_viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceStates.Count == 0 ||
                            _viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceStates.Contains(SCClientControl.ToPlatformWorkspaceState(workSpaceController.WorkSpaceState)))
                        {
                            newState = _viewItemToolbarPluginInstance.Enabled ? State.Enabled : State.Disabled;
                        }
                    }
                }
            }

            State = newState;
        }
    }
}

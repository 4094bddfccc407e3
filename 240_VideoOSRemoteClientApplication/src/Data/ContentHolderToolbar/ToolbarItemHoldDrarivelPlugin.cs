/*
 * Wraps a plugin toolbar definition as a content-holder toolbar entry whose held state is passed
 * on to the plugin. The constructor creates a plugin instance, resolves the platform item for this
 * view item and the current window, and calls Init only when a window exists or windowless
 * activation is allowed. After an initial copy of title, tooltip, icon and state, handlers for
 * instance, workspace, theme, option and binding-model changes keep the entry in step. The item
 * assigns no Action; changes to the binding model's IsHeld are copied to the instance instead.
 * Dispose removes all handlers and then closes the instance.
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
    /// A DRARIVEL plugin toolbar item that can be held.
    /// </summary>
    public class ToolbarItemHoldDrarivelPlugin : ContentHolderToolbarItemBase
    {
        /// <summary>
        /// Holds the plugin type, overflow mode and the workspace and workspace-state filters used
        /// by UpdateState.
        /// </summary>
        private readonly ViewItemToolbarPlugin _viewItemToolbarPlugin;
        /// <summary>
        /// A plugin instance owned by this item; it supplies the displayed values and receives the
        /// IsHeld flag.
        /// </summary>
        private readonly ViewItemToolbarPluginInstance _viewItemToolbarPluginInstance;
        /// <summary>
        /// Set only after Init has run; UpdateState can return Enabled or Disabled only when this
        /// flag is true.
        /// </summary>
        private readonly bool _isHidden;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarItemHoldDrarivelPlugin"/> class.
        /// </summary>
        public ToolbarItemHoldDrarivelPlugin(IToolbarAppState appState, ViewItemToolbarPlugin viewItemToolbarPlugin)
            : base(appState)
        {
            _viewItemToolbarPlugin = viewItemToolbarPlugin;
            _viewItemToolbarPluginInstance = viewItemToolbarPlugin.GenerateViewItemToolbarPluginInstance();

            // Throws InvalidCastException when the view item's parent is not a View.
            var view = (View)ToolbarAppState.ContentHolder.ViewItem.Parent;
            var owner1 = new SCViewAndLayoutItem(view.Parent, view);
            // The platform item is chosen by this view item's index within its parent view's
            // ViewItems.
            VideoOS.Platform.Item viewItem = owner1.GetViewItem(view.ViewItems.IndexOf(ToolbarAppState.ContentHolder.ViewItem));
            var windowGuid = Workroom.WindowManager.WindowId;
            // An empty window id is replaced by the VideoOS.Platform.Kind.Window GUID.
            if (windowGuid == Guid.Empty)
            {
                windowGuid = VideoOS.Platform.Kind.Window;
            }
            VideoOS.Platform.Item window = ViewConfigurationManager.FindWindow(windowGuid);
            // Without a window and without windowless activation, Init never runs and UpdateState
            // always yields Hidden.
            if (window != null || viewItemToolbarPlugin.AllowWindowlessActivation)
            {
                _viewItemToolbarPluginInstance.Init(viewItem, window);
                _isHidden = true;
            }
            _viewItemToolbarPluginInstance.ToolbarPropertyChanged += ViewItemToolbarPluginInstance_ToolbarPropertyChanged;

            // These handlers keep the item referenced by the controllers until Dispose
            // unsubscribes them; each one only refreshes state or the icon.
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            ControllerManager.ThemeController.ThemeChangedEvent += ThemeController_ThemeChangedEvent;
            ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;

            // This is the only route shown by which the held state reaches the plugin instance.
            BindingModel.PropertyChanged += BindingModel_PropertyChanged;

            // Setup overflow behavior
            switch (_viewItemToolbarPlugin.ToolbarPluginOverflowMode)
            {
                case ToolbarPluginOverflowMode.AlwaysInOverflow:
                    // int.MaxValue keeps the item in overflow and int.MinValue keeps it out; the
                    // default of 1 lets available space decide.
                    OverflowNumericalValue = int.MaxValue;
                    break;
                case ToolbarPluginOverflowMode.NeverInOverflow:
                    OverflowNumericalValue = int.MinValue;
                    break;
                default:
                    OverflowNumericalValue = 1; // Only if there are enough space
                    break;
            }
            // The plain plugin item does not set OverflowStaysOpenOnClick; this item sets it to
            // true.
            OverflowStaysOpenOnClick = true;

            // These calls give the initial values; after that the subscribed handlers keep them
            // current.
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
            // The handlers are removed before Close, so they do not run on changes raised during
            // closing; the flag makes a repeated call do nothing beyond base.Dispose.
            if (!_disposed & disposing)
            {
                _disposed = true;

                _viewItemToolbarPluginInstance.ToolbarPropertyChanged -= ViewItemToolbarPluginInstance_ToolbarPropertyChanged;

                Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
                Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                ControllerManager.ThemeController.ThemeChangedEvent -= ThemeController_ThemeChangedEvent;
                ControllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;

                BindingModel.PropertyChanged -= BindingModel_PropertyChanged;

                _viewItemToolbarPluginInstance.Close();
            }
            base.Dispose(disposing);
        }

        private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
        {
            // An icon supplied by the plugin is used unchanged in every theme, so a theme change
            // matters only for the defaults.
            if (_viewItemToolbarPluginInstance.IconSource == null)
            {
                UpdateIcon();
            }
        }

        /// <summary>
        /// Both the Icon and IconSource notifications refresh the icon; Visible and Enabled refresh
        /// the state; other property names are ignored.
        /// </summary>
        private void ViewItemToolbarPluginInstance_ToolbarPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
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
        /// Workspace, mode and option changes all rerun the full state evaluation.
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
        /// Each IsHeld change copies the item's current IsHeld to the plugin instance; other
        /// binding-model properties are ignored.
        /// </summary>
        private void BindingModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ToolbarItemBindingModel.IsHeld):
                    _viewItemToolbarPluginInstance.IsHeld = IsHeld;
                    break;
            }
        }

        private void UpdateTooltip()
        {
            Tooltip = _viewItemToolbarPluginInstance.Tooltip;
        }

        private void UpdateTitle()
        {
            Title= _viewItemToolbarPluginInstance.Title;
        }

        /// <summary>
        /// Shared defaults, loaded once per type, shown only while the instance has no IconSource.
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
            // Any failed condition below leaves this initial Hidden value in place.
            var newState = State.Hidden;

            var workSpaceController = Workroom.WorkSpaceController;

            if (_isHidden)
            {
                if (_viewItemToolbarPluginInstance.Visible && workSpaceController.WorkSpaceItem != null)
                {
                    // An empty workspace id filter accepts every workspace; a non-empty one must
                    // contain the platform id of the current workspace. For example, a filter {A}
                    // while in workspace B gives Hidden.
                    if ((_viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Count == 0 || _viewItemToolbarPlugin.ViewItemToolbarPlaceDefinition.WorkSpaceIds.Contains(SCClientControl.ToPlatformWorkspaceId(workSpaceController.WorkSpaceItem))))
                    {
                        // The workspace-state filter works the same way, with an empty list
                        // accepting any state. When all checks pass, the instance's Enabled flag
                        // gives Enabled or Disabled; for example, a visible instance in an
                        // accepted workspace with Enabled true gives Enabled.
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

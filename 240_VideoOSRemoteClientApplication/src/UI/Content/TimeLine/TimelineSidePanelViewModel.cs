/*
 * Backs the timeline side panel: which of the retrieve, export, simplified export and evidence
 * lock buttons show, whether the panel shows, whether adding to the export list is enabled, and
 * the commands the buttons run. The visibility properties hold no state and are recomputed on each
 * read from the application controller, option manager and connected servers. The constructor
 * subscribes to their change events, and the handlers raise PropertyChanged so bindings read the
 * properties again. Commands invoke an action directly or, outside view-item-based selection mode,
 * open an instruction popup at the mouse. Dispose removes every subscription the constructor adds.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.WorkspaceToolbar;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.Content.TimeLine.resources;
using VideoOS.RemoteClient.Application.UI.Export;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Content.TimeLine
{
    internal class TimelineSidePanelViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// All three are required and checked for null in the constructor; their state is read on
        /// every property get.
        /// </summary>
        private readonly IControllerManager _controllerManager;
        private readonly IApplicationController _applicationController;
        private readonly IOptionManager _optionManager;

        /// <summary>
        /// Set only by UpdateAddToExportListButtonState: true when at least one view item is marked
        /// as included.
        /// </summary>
        private bool _isAddToExportListButtonEnabled;

        /// <summary>
        /// Keeps the unsubscription in Dispose(bool) from running twice.
        /// </summary>
        private bool _disposed;

        public TimelineSidePanelViewModel(IControllerManager controllerManager, IApplicationController applicationController, IOptionManager optionManager)
        {
            // Each null argument throws ArgumentNullException naming it, before any event is
            // subscribed, so a failed construction leaves no handler behind.
            if (controllerManager == null)
            {
                throw new ArgumentNullException("controllerManager");
            }
            if (applicationController == null)
            {
                throw new ArgumentNullException("applicationController");
            }
            if (optionManager == null)
            {
                throw new ArgumentNullException("optionManager");
            }

            _controllerManager = controllerManager;
            _applicationController = applicationController;
            _optionManager = optionManager;

            // Each subscription here has a matching removal in Dispose(bool); a handler added here
            // without its removal keeps this view model referenced by the controller.
            _applicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            _applicationController.IsLinkedWindowChangedEvent += ApplicationController_IsLinkedWindowChangedEvent;
            _applicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            _applicationController.ExportPanelVisibilityChangedEvent += ApplicationController_ExportPanelVisibilityChangedEvent;
            _applicationController.IncludeViewItemToggledEvent += ApplicationController_IncludeViewItemToggledEvent;
            _applicationController.TimelineSelectionModeChangeEvent += ApplicationController_TimelineSelectionModeChangeEvent;
            _optionManager.OptionChanged += OptionManager_OptionChanged;
            _optionManager.OptionsLoaded += OptionManager_OptionsLoaded;

            // Each command ignores its parameter and runs the private method of the same purpose.
            RetrieveCommand = new DelegateCommand(_ => Retrieve());
            AddToExportListCommand = new DelegateCommand(_ => AddToExportList());
            OpenExportDialogCommand = new DelegateCommand(_ => OpenExportDialog());
            OpenSimplifiedExportDialogCommand = new DelegateCommand(_ => OpenSimplifiedExportDialog());
            CreateEvidenceLockCommand = new DelegateCommand(_ => CreateEvidenceLock());
            ViewEvidenceLocksCommand = new DelegateCommand(_ => ViewEvidenceLocks());
        }

        public DelegateCommand RetrieveCommand { get; }

        public DelegateCommand AddToExportListCommand { get; }

        public DelegateCommand OpenExportDialogCommand { get; }

        public DelegateCommand OpenSimplifiedExportDialogCommand { get; }

        public DelegateCommand CreateEvidenceLockCommand { get; }

        public DelegateCommand ViewEvidenceLocksCommand { get; }

        public bool IsAddToExportListButtonEnabled
        {
            get
            {
                return _isAddToExportListButtonEnabled;
            }
            set
            {
                SetProperty(ref _isAddToExportListButtonEnabled, value);
            }
        }

        /// <summary>
        /// Example: browse mode with the export panel hidden and only the retrieve button visible
        /// gives Visible; showing the export panel or leaving browse mode gives Collapsed whatever
        /// the buttons are. When ExportButtonVisibility is reached in the check, reading it also
        /// reruns UpdateAddToExportListButtonState.
        /// </summary>
        public Visibility SidePanelVisibility
        {
            get
            {
                if (!_applicationController.IsExportPanelVisible && _applicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                {
                    // There is no easy way to inspect the side panel's items and check for their visibility, so we cheat and just check (indirectly) for the buttons' visibilities.
                    if (RetrieveButtonVisibility == Visibility.Visible || EvidenceLockButtonVisibility == Visibility.Visible ||
                        ExportButtonVisibility == Visibility.Visible || SimplifiedExportButtonVisibility == Visibility.Visible)
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility RetrieveButtonVisibility
        {
            get
            {
                // All conditions must hold; SystemInformation and its ServerConfiguration are
                // checked for null first, so missing system information gives Collapsed.
                if (!_applicationController.IsSimpleMode && !_applicationController.IsLinkedWindow && _applicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode &&
                    _applicationController.SystemInformation != null && _applicationController.SystemInformation.ServerConfiguration != null &&
                    _applicationController.SystemInformation.ServerConfiguration.HasRetrieveEdgeRecordingsDevices)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility ExportButtonVisibility
        {
            get
            {
                // Differs from SimplifiedExportButtonVisibility only in requiring IsSimpleMode to
                // be false, so for a given mode at most one of the two export buttons is Visible.
                if (_applicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode &&
                    !_applicationController.IsSimpleMode && !_applicationController.IsLinkedWindow && ExportViewModel.IsExportAvailable)
                {
                    // Each read while visible recomputes IsAddToExportListButtonEnabled, so the
                    // enabled state is refreshed whenever the binding re-reads this property.
                    UpdateAddToExportListButtonState();
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility SimplifiedExportButtonVisibility
        {
            get
            {
                if (_applicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode &&
                    _applicationController.IsSimpleMode && !_applicationController.IsLinkedWindow && ExportViewModel.IsExportAvailable)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility EvidenceLockButtonVisibility
        {
            get
            {
                // A missing option, or one that is not an EnumOption, comes back null and counts
                // as disabled.
                var showEvidenceLockOption = _optionManager.GetOption(OptionId.ViewItemBasedEvidenceLockShowAction) as EnumOption;
                var isBrowseMode = _applicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode;
                var isSingleWindow = !_applicationController.IsLinkedWindow;
                var isOptionEnabled = showEvidenceLockOption != null && (OptionAvailable)showEvidenceLockOption.Value == OptionAvailable.Available;
                // Server support is checked only when the option is on and system information
                // exists; with SystemInformation null the option alone decides.
                if (isOptionEnabled && _applicationController.SystemInformation != null)
                {
                    // Show button if any connected server supports evidence locks
                    isOptionEnabled = false;
                    // The first connected server whose options report EvidenceLock turns the
                    // option back on; with no connected servers, or none supporting it, it stays
                    // off.
                    foreach (var serverId in _controllerManager.ServerCommandController.ConnectedServerIds)
                    {
                        var serverOptions = _applicationController.SystemInformation.ServerConfiguration.GetServerOptions(serverId);
                        if (serverOptions != null && serverOptions.EvidenceLock)
                        {
                            isOptionEnabled = true;
                            break;
                        }
                    }
                }
                if (isBrowseMode && isSingleWindow && isOptionEnabled)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }


        /// <summary>
        /// A mode change can alter all four button results and the panel result, so each name is
        /// re-notified.
        /// </summary>
        private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            OnPropertyChanged("RetrieveButtonVisibility");
            OnPropertyChanged("SimplifiedExportButtonVisibility");
            OnPropertyChanged("ExportButtonVisibility");
            OnPropertyChanged("EvidenceLockButtonVisibility");
            OnPropertyChanged("SidePanelVisibility");
        }

        /// <summary>
        /// All four buttons check IsLinkedWindow, so all five names are re-notified, the panel
        /// included.
        /// </summary>
        private void ApplicationController_IsLinkedWindowChangedEvent(object sender, EventArgs e)
        {
            OnPropertyChanged("RetrieveButtonVisibility");
            OnPropertyChanged("SimplifiedExportButtonVisibility");
            OnPropertyChanged("ExportButtonVisibility");
            OnPropertyChanged("EvidenceLockButtonVisibility");
            OnPropertyChanged("SidePanelVisibility");
        }

        /// <summary>
        /// System information supplies the server options read by EvidenceLockButtonVisibility.
        /// </summary>
        private void ApplicationController_SystemInformationChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.SystemInformationChangeEventArgs e)
        {
            OnPropertyChanged("EvidenceLockButtonVisibility");
            OnPropertyChanged("SidePanelVisibility");
        }

        /// <summary>
        /// The side panel collapses while the export panel is visible, so only it is re-read.
        /// </summary>
        private void ApplicationController_ExportPanelVisibilityChangedEvent(object sender, ApplicationController.ExportPanelVisibilityChangedEventArgs e)
        {
            OnPropertyChanged("SidePanelVisibility");
        }

        private void ApplicationController_IncludeViewItemToggledEvent(object sender, EventArgs e)
        {
            // A linked window re-raises the toggle on the controller reached through the static
            // Application.ControllerManager instead of recomputing its own button state.
            if (_applicationController.IsLinkedWindow)
            {
                // Export should only somehow affect the controlling window and not the linked ones. This gives a loose connection between the windows.
                Application.ControllerManager.ApplicationController.SignalIncludeViewItemToggled();
            }
            else
            {
                UpdateAddToExportListButtonState();
            }
        }

        /// <summary>
        /// The enabled state is computed only in view-item-based selection mode, so a mode change
        /// must recompute it.
        /// </summary>
        private void ApplicationController_TimelineSelectionModeChangeEvent(object sender, ApplicationController.TimelineSelectionModeChangeEventArgs e)
        {
            UpdateAddToExportListButtonState();
        }

        /// <summary>
        /// Scans every window's view; the result becomes true once any view item's content holder
        /// for that window is included. Example: two windows, the second with one included item,
        /// gives true; any other selection mode gives false and disables the button.
        /// </summary>
        private void UpdateAddToExportListButtonState()
        {
            // Compute if there are included view items and enable/disable the "Export" side panel button based on the result.
            var valueComputed = false;

            if (_applicationController.TimelineSelectionMode == ApplicationController.TimelineSelectionModeType.ViewItemBasedTimelineSelectionModeEnabled)
            {
                // Pairs of window id and view; the id is needed because each view item's content
                // holder is looked up per window.
                var winIdsWithViews = MultiWindowController.GetWinIdsAndViews(_controllerManager);
                foreach (var winIdWithView in winIdsWithViews)
                {
                    var winId = winIdWithView.Key;
                    var view = winIdWithView.Value;
                    // Null views, null item lists and null items are skipped, as are items without
                    // a content holder for this window.
                    if (view != null)
                    {
                        var viewItems = view.ViewItems;
                        if (viewItems != null)
                        {
                            foreach (var viewItem in viewItems)
                            {
                                if (viewItem != null)
                                {
                                var contentHolder = viewItem.GetContentHolder(winId);
                                    if (contentHolder != null && contentHolder.Included)
                                    {
                                        valueComputed = true;
                                        // Leaves only the inner loop; the outer loop still visits
                                        // the remaining windows, but the result cannot go back to
                                        // false.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Assigned once after the scan, so the property changes at most once per call.
            IsAddToExportListButtonEnabled = valueComputed;
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Export availability feeds both export buttons and the evidence lock option feeds its
            // own button; retrieve and the panel are re-notified on every option change.
            if (e.HasOptionChanged(OptionId.ExportAvailable))
            {
                OnPropertyChanged("SimplifiedExportButtonVisibility");
                OnPropertyChanged("ExportButtonVisibility");
            }
            if (e.HasOptionChanged(OptionId.ViewItemBasedEvidenceLockShowAction))
            {
                OnPropertyChanged("EvidenceLockButtonVisibility");
            }
            OnPropertyChanged("RetrieveButtonVisibility");
            OnPropertyChanged("SidePanelVisibility");
        }

        /// <summary>
        /// Freshly loaded options can change the evidence lock option and with it the panel.
        /// </summary>
        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            OnPropertyChanged("EvidenceLockButtonVisibility");
            OnPropertyChanged("SidePanelVisibility");
        }

        private void Retrieve()
        {
            // With view-item-based selection the action runs at once; otherwise a popup at the
            // mouse shows the retrieval instruction together with the action type to run.
            if (_applicationController.TimelineSelectionMode == ApplicationController.TimelineSelectionModeType.ViewItemBasedTimelineSelectionModeEnabled)
            {
                ActionsManager.Invoke(typeof(ShowRetrievalDialogViewItemBasedAction));
            }
            else
            {
                var popup = new WorkspaceToolBarItemPopup(Strings.ToolbarItemRetrievalPopupInstruction, ShowRetrievalDialogViewItemBasedAction.ActionType);
                // The popup is registered with the theme controller before it is placed and
                // opened.
                _controllerManager.ThemeController.AddWpfControl(popup, true);
                popup.Placement = PlacementMode.Mouse;
                popup.IsOpen = true;
            }
        }

        private void AddToExportList()
        {
            // Same split as Retrieve, with the export instruction and the add-to-export action.
            if (_applicationController.TimelineSelectionMode == ApplicationController.TimelineSelectionModeType.ViewItemBasedTimelineSelectionModeEnabled)
            {
                ActionsManager.Invoke(typeof(AddToExportViewItemBasedAction));
            }
            else
            {
                var popup = new WorkspaceToolBarItemPopup(Strings.ToolbarItemExportPopupInstruction, AddToExportViewItemBasedAction.ActionType);
                _controllerManager.ThemeController.AddWpfControl(popup, true);
                popup.Placement = PlacementMode.Mouse;
                popup.IsOpen = true;
            }
        }

        private void OpenExportDialog()
        {
            ActionsManager.Invoke(typeof(ShowExportDialogViewItemBasedAction));
        }

        private void OpenSimplifiedExportDialog()
        {
            // Starts the simplified export by showing the export panel and switching to plain
            // timeline selection mode; no action is invoked.
            _applicationController.IsExportPanelVisible = true;
            _applicationController.TimelineSelectionMode = ApplicationController.TimelineSelectionModeType.TimelineSelectionModeEnabled;
        }

        private void CreateEvidenceLock()
        {
            // Same split as Retrieve, with the evidence lock instruction and action; this popup is
            // opened through Open().
            if (_applicationController.TimelineSelectionMode == ApplicationController.TimelineSelectionModeType.ViewItemBasedTimelineSelectionModeEnabled)
            {
                ActionsManager.Invoke(typeof(ShowEvidenceLockDialogViewItemBasedAction));
            }
            else
            {
                var popup = new WorkspaceToolBarItemPopup(Strings.ToolbarItemEvidenceLockPopupInstructionMissingInterval, ShowEvidenceLockDialogViewItemBasedAction.ActionType);
                _controllerManager.ThemeController.AddWpfControl(popup, true);
                popup.Placement = PlacementMode.Mouse;
                popup.Open();
            }
        }

        private void ViewEvidenceLocks()
        {
            ActionsManager.Invoke(typeof(ShowEvidenceLockListAction));
        }

        protected virtual void Dispose(bool disposing)
        {
            // _disposed is set only on the disposing path, so Dispose(false) removes nothing and a
            // later Dispose() still unsubscribes.
            if (!_disposed)
            {
                if (disposing)
                {
                    _applicationController.ApplicationModeChangedEvent -= ApplicationController_ApplicationModeChangedEvent;
                    _applicationController.IsLinkedWindowChangedEvent -= ApplicationController_IsLinkedWindowChangedEvent;
                    _applicationController.SystemInformationChangedEvent -= ApplicationController_SystemInformationChangedEvent;
                    _applicationController.ExportPanelVisibilityChangedEvent -= ApplicationController_ExportPanelVisibilityChangedEvent;
                    _applicationController.IncludeViewItemToggledEvent -= ApplicationController_IncludeViewItemToggledEvent;
                    _applicationController.TimelineSelectionModeChangeEvent -= ApplicationController_TimelineSelectionModeChangeEvent;
                    _optionManager.OptionChanged -= OptionManager_OptionChanged;
                    _optionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
                    _disposed = true;
                }
            }
        }

        /// <summary>
        /// Call when the panel is discarded; until then the controller and option manager events
        /// keep this instance referenced.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

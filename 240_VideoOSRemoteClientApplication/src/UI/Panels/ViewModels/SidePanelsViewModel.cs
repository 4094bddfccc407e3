/*
 * Keeps the side pane's panel view models in step with the workroom's current workspace item,
 * workspace state and workspace mode. The constructor subscribes to workspace controller, workroom
 * and option events. Changes to the item, state or mode are combined into one tuple. The tuple's
 * setter chooses the matching panel descriptors, creates missing panels from a Guid-keyed factory
 * table, activates and sorts them, and deactivates the rest. Created panels are cached by Guid and
 * reused when they reappear. Scroll positions are stored and restored around each change, and
 * Dispose unsubscribes every handler it attached, then saves and disposes the panels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{

    public class SidePanelsViewModel : ViewModelBase, IDisposable
    {
        private IControllerManager _controllerManager;
        private bool _isSidePaneVisible;
        private bool _canShowSidePane;
        private IWorkSpaceItem _workspaceItem;
        private WorkSpaceState _workspaceState;
        private WorkSpaceMode _workspaceMode;
        /// <summary>
        /// Starts with a null item so that the first non-null WorkspaceItem assignment always
        /// differs from this value and triggers the first panel build.
        /// </summary>
        private (IWorkSpaceItem workSpaceItem, WorkSpaceState workSpaceState, WorkSpaceMode workSpaceMode) _workSpaceItemStateMode = (null, WorkSpaceState.Normal, WorkSpaceMode.Unspecificed);
        private string _panelHeaderText;
        /// <summary>
        /// Every panel ever created, keyed by its descriptor Guid; nothing removes entries, so a
        /// deactivated panel keeps its instance and is reused when a later descriptor list names it
        /// again.
        /// </summary>
        private Dictionary<Guid, PanelViewModelBase> _panelDictionary = new Dictionary<Guid, PanelViewModelBase>();
        /// <summary>
        /// Keyed by the workspace item's Id text followed by the WorkspaceState name; mode is not
        /// part of the key.
        /// </summary>
        private Dictionary<string, double> _scrollPositions = new Dictionary<string, double>();
        private ObservableCollectionEx<PanelViewModelBase> _panelCollection = new ObservableCollectionEx<PanelViewModelBase>();
        /// <summary>
        /// Panel factories by Guid, filled with the built-ins in the constructor and extended
        /// through AddPanelConstructor; Dictionary.Add throws on a Guid that is already registered.
        /// </summary>
        private Dictionary<Guid, Func<SidePanelsViewModel, IWorkroom, PanelViewModelBase>> _panelConstructors = new Dictionary<Guid, Func<SidePanelsViewModel, IWorkroom, PanelViewModelBase>>();
        /// <summary>
        /// True only while the collection is being sorted by code, so Move notifications from that
        /// sort do not renumber OrderFactor.
        /// </summary>
        private bool _sorting;
        private double _scrollPosition;
        private bool _disposed;

        public SidePanelsViewModel([NotNull] ITabWorkroom workroom)
        {
            workroom.NullCheck();
            

            Workroom = workroom;
            _controllerManager = Workroom.WindowManager.ControllerManager;
            PanelHeaderText = OemResourceController.Instance.PanelSectionHeader;

            Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent += WorkSpaceController_IsSidePaneVisibleChangedEvent;
            Workroom.WorkSpaceController.WorkSpaceItemChangedEvent += WorkSpaceController_WorkSpaceItemChangedEvent;
            Workroom.WorkSpaceController.WorkspaceStateChanging += WorkSpaceController_WorkspaceStateChanging;
            Workroom.WorkSpaceController.WorkSpaceModeChanged += WorkSpaceController_WorkSpaceModeChanged;
            Workroom.CanShowSidePaneChanged += Workroom_CanShowSidePaneChanged;
            _controllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            _controllerManager.ApplicationController.OptionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            _panelCollection.CollectionChanged += PanelCollection_CollectionChanged;

            // Factories must exist before the workspace properties are assigned below, because
            // assigning WorkspaceItem can build panels straight away.
            InitializeBuiltInPanelConstructors();

            // State and mode are assigned while WorkspaceItem is still null, which only updates
            // the tuple; the real panel build happens once, when the item is assigned last with
            // all three values in place.
            WorkspaceState = Workroom.WorkSpaceController.WorkSpaceState;
            WorkspaceMode = Workroom.WorkSpaceItem.WorkSpaceMode;
            WorkspaceItem = Workroom.WorkSpaceItem;
        }

        public ITabWorkroom Workroom { get; }

        public bool IsSidePaneVisible
        {
            get => _isSidePaneVisible;
            set
            {
                // SetProperty returns true only on an actual change, so show and hide are called
                // once per change and the controller's echoing event does not loop.
                if (SetProperty(ref _isSidePaneVisible, value, () => IsSidePaneVisible))
                {
                    if (IsSidePaneVisible)
                    {
                        Workroom.ShowSidePane();
                    }
                    else
                    {
                        Workroom.HideSidePane();
                    }
                }
            }
        }

        public bool IsChangingWorkspace { get; set; }

        /// <summary>
        /// A Guid with no registered factory is silently skipped when a descriptor names it, so
        /// registration must happen before the workspace change that needs the panel.
        /// </summary>
        internal void AddPanelConstructor(Guid id, Func<SidePanelsViewModel, IWorkroom, PanelViewModelBase> panelConstructor)
        {
            _panelConstructors.Add(id, panelConstructor);
        }

        public bool CanShowSidePane
        {
            get => _canShowSidePane;
            set
            {
                if (SetProperty(ref _canShowSidePane, value, () => CanShowSidePane))
                {
                    // Pushes the value to the workroom, whose CanShowSidePaneChanged event calls
                    // back into this setter; the unchanged value stops that round trip.
                    Workroom.CanShowSidePane = value;
                }
            }
        }

        public double ScrollPosition
        {
            get => _scrollPosition;
            set => SetProperty(ref _scrollPosition, value, () => ScrollPosition);
        }

        protected IWorkSpaceItem WorkspaceItem
        {
            get => _workspaceItem;

            set
            {
                if (SetProperty(ref _workspaceItem, value, () => WorkspaceItem))
                {
                    // The panel rebuild is routed through the application dispatcher because it
                    // edits PanelCollection and the panel view models.
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        WorkspaceItemStateMode = (WorkspaceItem, WorkspaceState, WorkspaceMode);
                    });
                }
            }
        }

        protected WorkSpaceState WorkspaceState
        {
            get => _workspaceState;

            set
            {
                if (SetProperty(ref _workspaceState, value, () => WorkspaceState))
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        WorkspaceItemStateMode = (WorkspaceItem, WorkspaceState, WorkspaceMode);
                    });
                }
            }
        }

        protected WorkSpaceMode WorkspaceMode
        {
            get => _workspaceMode;

            set
            {
                if (SetProperty(ref _workspaceMode, value, () => WorkspaceMode))
                {
                    System.Windows.Application.Current.Dispatcher.InvokeOrCall(() =>
                    {
                        WorkspaceItemStateMode = (WorkspaceItem, WorkspaceState, WorkspaceMode);
                    });
                }
            }
        }

        protected (IWorkSpaceItem workSpaceItem, WorkSpaceState workSpaceState, WorkSpaceMode workSpaceMode) WorkspaceItemStateMode
        {
            get => _workSpaceItemStateMode;

            set
            {
                // Tuple equality compares each element, so reassigning the same item reference,
                // state and mode does not rebuild anything.
                if (SetProperty(ref _workSpaceItemStateMode, value, () => WorkspaceItemStateMode))
                {
                    // Every current panel starts as a candidate for closing; each panel matched by
                    // a descriptor below is taken out of this set.
                    var panelsToClose = new HashSet<PanelViewModelBase>(PanelCollection);
                    IsChangingWorkspace = true;

                    if (WorkspaceItem != null)
                    {
                        ReadOnlyCollection<IPanelDescriptor> panelDescriptors = null;

                        // Setup state takes precedence over mode; outside Setup only Live and
                        // Playback have lists, and any other mode gives an empty list, which
                        // deactivates every panel.
                        if (WorkspaceState == WorkSpaceState.Setup)
                        {
                            panelDescriptors = WorkspaceItem.PanelsSupportedInSetup;
                        }
                        else
                        {
                            if (WorkspaceMode == WorkSpaceMode.Live)
                            {
                                panelDescriptors = WorkspaceItem.PanelsSupportedInLive;
                            }
                            else if (WorkspaceMode == WorkSpaceMode.Playback)
                            {
                                panelDescriptors = WorkspaceItem.PanelsSupportedInPlayback;
                            }
                            else
                            {
                                panelDescriptors = new List<IPanelDescriptor>().AsReadOnly();
                            }
                        }

                        // Each entry is cast to the concrete PanelDescriptor, so the item's lists
                        // are expected to hold only that type.
                        foreach (PanelDescriptor panelDescriptor in panelDescriptors)
                        {
                            PanelViewModelBase panel = null;

                            // A panel is built only when it is not cached and a factory exists; it
                            // is hooked for IsVisible changes, then added to both the collection
                            // and the cache. With neither a cached panel nor a factory, panel
                            // stays null and the descriptor is ignored.
                            if (!(_panelDictionary.TryGetValue(panelDescriptor.Guid, out panel)) && (_panelConstructors.TryGetValue(panelDescriptor.Guid, out Func<SidePanelsViewModel, IWorkroom, PanelViewModelBase> panelConstructor)))
                            {
                                panel = panelConstructor.Invoke(this, (IWorkroom)Workroom);
                                panel.PropertyChanged += PanelViewModel_PropertyChanged;
                                _panelCollection.Add(panel);
                                _panelDictionary.Add(panelDescriptor.Guid, panel);
                            }

                            if (panel != null)
                            {
                                // The panel saves its current state before it loads the settings
                                // of the new descriptor.
                                panel.SaveState();
                                panel.LoadState(panelDescriptor);
                                panel.IsActive = true;
                                panel.IsInSetupState = WorkspaceState == WorkSpaceState.Setup;
                                panelsToClose.Remove(panel);
                            }
                        }

                    }

                    // Order is rebuilt by OrderFactor, with PaneStateKey as tie-breaker. For
                    // example, two panels that both have OrderFactor 2 are placed by comparing
                    // their keys.
                    _sorting = true;
                    _panelCollection.Sort((panel1, panel2) =>
                    {
                        int result = panel1.OrderFactor.CompareTo(panel2.OrderFactor);

                        if (result == 0)
                        {
                            result = panel1.PaneStateKey.CompareTo(panel2.PaneStateKey);
                        }

                        return result;
                    });
                    _sorting = false;

                    // Panels not named by the new descriptors are saved and marked inactive but
                    // stay in the collection and cache.
                    panelsToClose.ForEach(panel =>
                    {
                        panel.SaveState();
                        panel.IsActive = false;
                    });

                    // Recomputed after every rebuild because panels may have been activated or
                    // deactivated.
                    UpdateSidePaneAvailability();
                    IsChangingWorkspace = false;
                }
            }
        }

        private void PanelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(PanelViewModelBase.IsVisible))
            {
                UpdateSidePaneAvailability();
            }
        }

        private void UpdateSidePaneAvailability()
        {
            // True when at least one cached panel reports IsVisible, whether or not that panel is
            // currently active.
            CanShowSidePane = _panelDictionary.Values.Where(p => p.IsVisible).FirstOrDefault() != null;
        }

        public string PanelHeaderText
        {
            get => _panelHeaderText;

            set
            {
                SetProperty(ref _panelHeaderText, value, () => PanelHeaderText);
            }
        }

        public ObservableCollectionEx<PanelViewModelBase> PanelCollection => _panelCollection;

        private void WorkSpaceController_IsSidePaneVisibleChangedEvent(object sender, EventArgs e)
        {
            IsSidePaneVisible = Workroom.WorkSpaceController.IsSidePaneVisible;
        }

        private void WorkSpaceController_WorkSpaceItemChangedEvent(object sender, WorkSpaceItemEventArgs e)
        {
            // The position is stored under the old item and state key before the change, then read
            // under the new key. A key with no stored value gives 0, so switching from item A to
            // item B and back returns to A's earlier position.
            StoreScrollPosition();
            WorkspaceItem = e.WorkSpaceItem;
            RestoreScrollPosition();
        }

        private void WorkSpaceController_WorkSpaceModeChanged(object sender, WorkSpaceModeChangeEventArgs e)
        {
            // Because the key omits mode, Live and Playback share one scroll position for the same
            // item and state.
            StoreScrollPosition();
            WorkspaceMode = e.NewWorkSpaceMode;
            RestoreScrollPosition();
        }

        private void WorkSpaceController_WorkspaceStateChanging(object sender, WorkSpaceStateChangingEventArgs e)
        {
            // The new state is applied on the Changing event, using the state carried in the event
            // arguments.
            StoreScrollPosition();
            WorkspaceState = e.NewWorkSpaceState;
            RestoreScrollPosition();
        }

        private void Workroom_CanShowSidePaneChanged(object sender, EventArgs e)
        {
            CanShowSidePane = Workroom.CanShowSidePane;
        }

        private void PanelCollection_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case System.Collections.Specialized.NotifyCollectionChangedAction.Move:
                    if (!_sorting)
                    {
                        // A Move that is not caused by code sorting comes from reordering the
                        // collection, so the active panels are renumbered 0, 1, 2 in collection
                        // order. For example, active panels at positions 0, 2 and 3 with an
                        // inactive one at 1 get 0, 1 and 2, and the inactive panel keeps its old
                        // OrderFactor.
                        _panelCollection.Where(panel => panel.IsActive).ForEach((panel, index) =>
                        {
                            panel.OrderFactor = index;
                        });
                    }
                    break;
                default:
                    break;
            }
        }

        private void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateOptions();
            UpdateSidePaneAvailability();
        }

        private void OptionManager_OptionChanged(object sender, Data.Options.OptionChangedEventArgs e)
        {
            UpdateOptions();
            UpdateSidePaneAvailability();
        }

        private void UpdateOptions()
        {
            // Each panel reapplies its option-based availability, so visibility and
            // CanShowSidePane are recomputed afterwards by the callers.
            this._panelCollection.ForEach(panel => panel.ApplyAvailabilityOption());
        }

        private void StoreScrollPosition()
        {
            if (WorkspaceItem != null)
            {
                // The key is the item Id text followed by the state name, such as the Id followed
                // by "Setup".
                var name = WorkspaceItem.Id.ToString() + this.WorkspaceState.ToString();
                // Remove followed by Add overwrites any earlier position for the same key.
                _scrollPositions.Remove(name);
                _scrollPositions.Add(name, _scrollPosition);
            }
        }

        private void RestoreScrollPosition()
        {
            if (WorkspaceItem != null)
            {
                if (_scrollPositions.TryGetValue(WorkspaceItem.Id.ToString() + this.WorkspaceState.ToString(), out double scrollPosition))
                {
                    ScrollPosition = scrollPosition;
                }
                else
                {
                    ScrollPosition = 0;
                }
            }
        }

        private void InitializeBuiltInPanelConstructors()
        {
            // Registers the nine built-in panel factories; each one receives this view model and
            // the workroom.
            new (Guid key, Func<SidePanelsViewModel, IWorkroom, PanelViewModelBase> value)[]
            {
                (BuiltInPanelIds.Audio,     (sp, cm) => new AudioPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Event,     (sp, cm) => new EventPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Output,    (sp, cm) => new OutputPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Overlay,   (sp, cm) => new OverlayButtonsPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Platform,  (sp, cm) => new PlatformPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Project,   (sp, cm) => new ProjectFilePanelViewModel(sp, cm)),
                (BuiltInPanelIds.Properties,(sp, cm) => new PropertiesPanelViewModel(sp, cm)),
                (BuiltInPanelIds.System,    (sp, cm) => new SystemPanelViewModel(sp, cm)),
                (BuiltInPanelIds.Views,     (sp, cm) => new ViewsPanelViewModel(sp, cm))
            }.ForEach(c => _panelConstructors.Add(c.key, c.value));
        }

        /// <summary>
        /// Only a call with disposing true does any work: it marks the object disposed, detaches
        /// every handler the constructor attached, saves each panel's state and then disposes the
        /// panels. A second call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            {
                if (!this._disposed)
                {
                    if (disposing)
                    {
                        _disposed = true;

                        Workroom.WorkSpaceController.IsSidePaneVisibleChangedEvent -= WorkSpaceController_IsSidePaneVisibleChangedEvent;
                        Workroom.WorkSpaceController.WorkSpaceItemChangedEvent -= WorkSpaceController_WorkSpaceItemChangedEvent;
                        Workroom.WorkSpaceController.WorkspaceStateChanging -= WorkSpaceController_WorkspaceStateChanging;
                        Workroom.WorkSpaceController.WorkSpaceModeChanged -= WorkSpaceController_WorkSpaceModeChanged;
                        Workroom.CanShowSidePaneChanged -= Workroom_CanShowSidePaneChanged;
                        _controllerManager.ApplicationController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
                        _controllerManager.ApplicationController.OptionManager.OptionsLoaded -= OptionManager_OptionsLoaded;
                        _panelCollection.CollectionChanged -= PanelCollection_CollectionChanged;
                        _panelCollection.ForEach(panel => panel.SaveState());
                        _panelCollection.ForEach(panel => panel.Dispose());
                    }
                }
            }

        }
        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // The disposing call does the cleanup, and SuppressFinalize tells the runtime that no
            // finalizer run is needed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

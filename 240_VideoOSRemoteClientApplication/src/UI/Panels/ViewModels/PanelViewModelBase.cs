using System;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;
using Cursors = System.Windows.Input.Cursors;
using IDataObject = System.Windows.IDataObject;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Base class for panel view models.
    /// </summary>
    public class PanelViewModelBase : ViewModelBase, IDataObject, IDisposable
    {
        private const string _dataFormatIdentifier = "http://www.vendor.example/smartclient/panel";
        [NotNull]
        private readonly SidePanelsViewModel _parentViewModel;
        [NotNull]
        private readonly IWorkroom _workroom;
        [NotNull]
        private readonly IControllerManager _controllerManager;
        bool _disposed;

        private double _height;
        private bool _isOpen;
        private bool _isAvailable;
        private bool _isOptionEnabled;
        private bool _isVisible;
        private string _paneStateKey;
        private OptionId _optionId;
        private bool _isInitiallyOpen;
        private bool _isActive;
        private int _orderFactor;
        private bool _isInSetupState;
        private readonly CommandTrigger _bringIntoViewTrigger = new CommandTrigger();

        /// <summary>
        /// Initializes a new instance of the class <see cref="PanelViewModelBase"/>.
        /// </summary>
        /// <param name="parentViewModel">The parent view model</param>
        /// <param name="workroom">The context</param>
        public PanelViewModelBase([NotNull]SidePanelsViewModel parentViewModel, [NotNull]IWorkroom workroom)
        {
            parentViewModel.NullCheck(nameof(parentViewModel));
            workroom.NullCheck(nameof(workroom));

            _parentViewModel = parentViewModel;
            _workroom = workroom;
            _controllerManager = _workroom.WindowManager.ControllerManager;

            // Starts available so that licence-based panels are gated only by IsActive and the
            // option check; subclasses may overwrite this in their own constructors.
            IsAvailable = true;
        }

        /// <summary>
        /// Load the state after the view has been loaded.
        /// </summary>
        /// <param name="panelDescriptor">Panel descriptor</param>
        internal void LoadState(PanelDescriptor panelDescriptor)
        {
            PaneStateKey = panelDescriptor.PaneStateKey;
            OptionId = panelDescriptor.OptionId;
            IsInitiallyOpen = panelDescriptor.MinimumVisible;
            // The pane state collection is read on every load; a missing entry for PaneStateKey
            // leaves height, open state and order at their defaults.
            PaneStates wpfPaneStates = _controllerManager.ApplicationController.StateManager.GetState(StateTypes.PaneState) as PaneStates;
            // validate if info available for this pane
            PaneState stateInfo = wpfPaneStates.GetPaneState(PaneStateKey);
            // A stored state restores height, open state and order together, so a panel seen
            // before keeps its place and size.
            if (stateInfo != null)
            {
                Height = stateInfo.Height;
                IsOpen = stateInfo.Expanded;
                OrderFactor = stateInfo.Order;
            }
            // if the state was not read from the server, apply the initial open state
            if (stateInfo == null || !stateInfo.IsReadFromServer)
            {
                // The initial open state is forced only when the master server asks for minimum
                // visible panels and no general states are stored on the server, so a user's saved
                // server state is never overridden.
                if (_controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().MinimumVisiblePanels && !_controllerManager.ApplicationController.StateManager.IsGeneralStatesAvailableOnServer())
                {
                    IsOpen = IsInitiallyOpen;
                }
            }

            // Availability is evaluated last, after OptionId has been set from the descriptor,
            // because the option lookup depends on it.
            ApplyAvailabilityOption();
        }

        /// <summary>
        /// Save the state.
        /// </summary>
        internal void SaveState()
        {
            // Saving is skipped entirely when there is no application controller or window
            // persistence, for example while shutting down.
            if (_controllerManager.ApplicationController != null && _workroom.WindowManager.PersistWindowState != null)
            {
                PaneStates wpfPaneStates = _controllerManager.ApplicationController.StateManager.GetState(StateTypes.PaneState) as PaneStates;
                if (wpfPaneStates != null)
                {
                    PaneState stateInfo = wpfPaneStates.GetPaneState(PaneStateKey);

                    // Only an existing state entry is updated, and only when something differs,
                    // which avoids writing unchanged state back to the state manager. Height is
                    // compared as float because that is how it is stored.
                    if (stateInfo != null && (stateInfo.Expanded != IsOpen || stateInfo.Order != OrderFactor || stateInfo.Height != (float)Height))
                    {
                        stateInfo.Expanded = IsOpen;
                        stateInfo.Height = (float)Height;
                        stateInfo.Order = OrderFactor;
                        wpfPaneStates.SetPaneState(PaneStateKey, stateInfo);
                        _controllerManager.ApplicationController.StateManager.SetState(wpfPaneStates);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets height of pane page
        /// GridLength is not usable because it can not be used in binding mode TwoWay because setter is missing.
        /// </summary>
        public double Height
        {
            get { return _height; }
            set
            {
                SetProperty(ref _height, value, () => Height);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pane is available from a licence perspective and encoding will be available soon.
        /// </summary>
        public bool IsAvailable
        {
            get { return _isAvailable; }
            set
            {
                if (SetProperty(ref _isAvailable, value, () => IsAvailable))
                {
                    UpdatePanelVisibility();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether IsPtzEnabled pane is enabled based on server option settings.
        /// </summary>
        public bool IsOptionEnabled
        {
            get { return _isOptionEnabled; }
            set
            {
                if (SetProperty(ref _isOptionEnabled, value, () => IsOptionEnabled))
                {
                    UpdatePanelVisibility();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether pane should be visible based on all the availability flags in this class.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                SetProperty(ref _isVisible, value, () => IsVisible);
            }
        }

        private void UpdatePanelVisibility()
        {
            // A panel shows only when all three flags are true; each of the three setters calls
            // this so the result never goes stale.
            IsVisible = IsActive && IsAvailable && IsOptionEnabled;
        }

        /// <summary>
        /// Gets or sets a value indicating whether pane is open.
        /// </summary>
        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                // Bringing into view only fires on a real change to open, and not while the parent
                // is switching workspace, so restoring states during a switch does not scroll
                // panels.
                if (SetProperty(ref _isOpen, value, () => IsOpen) && IsOpen && !_parentViewModel.IsChangingWorkspace)
                {
                    // Move panel into view as it is sometimes required if the panel has been dragged and dropped.
                    _bringIntoViewTrigger.TriggerCommand();
                }
            }
        }

        internal string PaneStateKey
        {
            get { return _paneStateKey; }
            set { SetProperty(ref _paneStateKey, value, () => PaneStateKey); }
        }
        /// <summary>
        /// Gets or sets a value indicating option id used to evaluate availability of pane.
        /// </summary>
        public OptionId OptionId
        {
            get { return _optionId; }
            set { SetProperty(ref _optionId, value, () => OptionId); }
        }

        /// <summary>
        /// Gets or sets a value indicating pane is forced open and can not be closed.
        /// </summary>
        public bool IsInitiallyOpen
        {
            get { return _isInitiallyOpen; }
            set
            {
                SetProperty(ref _isInitiallyOpen, value, () => IsInitiallyOpen);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the plugin tab for this view is currently selected.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            internal set
            {
                // Activation callbacks run only on an actual change, so OnActivated and
                // OnDeactivated alternate and event subscriptions in subclasses are added and
                // removed once each.
                if (SetProperty(ref _isActive, value, () => IsActive))
                {
                    UpdatePanelVisibility();
                    if (IsActive)
                    {
                        OnActivated();
                    }
                    else
                    {
                        OnDeactivated();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the order of the panel in the pane group.
        /// </summary>
        public int OrderFactor
        {
            get { return _orderFactor; }
            set { SetProperty(ref _orderFactor, value, () => OrderFactor); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether plugin is in setup state.
        /// Depending on the plugin this should be the last state to be applied. 
        /// </summary>
        public bool IsInSetupState
        {
            get { return _isInSetupState; }
            set
            {
                SetProperty(ref _isInSetupState, value, () => IsInSetupState);
            }
        }

        /// <summary>
        /// Gets the bring into view trigger.
        /// </summary>
        public CommandTrigger BringIntoViewTrigger => _bringIntoViewTrigger;

        /// <summary>Gets the current control manager.</summary>
        [NotNull]
        protected IControllerManager ControllerManager => _controllerManager;

        /// <summary>Gets the current workroom.</summary>
        [NotNull]
        protected IWorkroom Workroom => _workroom;

        /// <summary>
        /// Applies the availability option.
        /// </summary>
        internal virtual void ApplyAvailabilityOption()
        {
            bool isAvailable = true;
            // A panel with no matching enum option stays enabled; with one, only the value Always
            // enables it.
            if (_controllerManager.ApplicationController.OptionManager.GetOption(OptionId) is EnumOption option)
            {
                var optionAvailable = (OptionAvailable)option.Value;
                isAvailable = optionAvailable == OptionAvailable.Available;
            }
            IsOptionEnabled = isAvailable;
        }

        /// <summary>
        /// Called when the panel is activated.
        /// </summary>
        protected virtual void OnActivated()
        {
        }

        /// <summary>
        /// Called when the panel is deactivated.
        /// </summary>
        protected virtual void OnDeactivated()
        {
        }

        /// <summary>
        /// The panel itself is the drag payload: it answers only its own format string or its exact
        /// runtime type, and null for anything else.
        /// </summary>
        object GetData(string format)
        {
            if (format == _dataFormatIdentifier)
            {
                return this;
            }

            return null;
        }

        object GetData(Type format)
        {
            if (format == GetType())
            {
                return this;
            }

            return null;
        }

        object IDataObject.GetData(string format)
        {
            return GetData(format);
        }

        object IDataObject.GetData(string format, bool autoConvert)
        {
            return GetData(format);
        }

        object IDataObject.GetData(Type format)
        {
            return GetData(format);
        }

        bool IDataObject.GetDataPresent(string format, bool autoConvert)
        {
            // Presence is defined as GetData returning non-null, so it agrees exactly with what
            // GetData hands out.
            return GetData(format) != null;
        }

        bool IDataObject.GetDataPresent(Type format)
        {
            return GetData(format) != null;
        }

        bool IDataObject.GetDataPresent(string format)
        {
            return GetData(format) != null;
        }

        string[] IDataObject.GetFormats(bool autoConvert)
        {
            return new[] { _dataFormatIdentifier };
        }

        string[] IDataObject.GetFormats()
        {
            return new[] { _dataFormatIdentifier };
        }

        /// <summary>
        /// The drag data is read only; any attempt to store data into it throws.
        /// </summary>
        void IDataObject.SetData(string format, object data, bool autoConvert)
        {
            throw new NotSupportedException();
        }

        void IDataObject.SetData(Type format, object data)
        {
            throw new NotSupportedException();
        }

        void IDataObject.SetData(string format, object data)
        {
            throw new NotSupportedException();
        }

        void IDataObject.SetData(object data)
        {
            throw new NotSupportedException();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Runs once; a still active panel is deactivated first so subclasses release their
            // event handlers.
            if (!_disposed && disposing)
            {
                _disposed = true;
                if (IsActive)
                {
                    OnDeactivated();
                }
            }
        }

        /// <summary>
        /// Use this method as it will call <see cref="M:PanelViewModelBase.Dispose(Boolean)"/>
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

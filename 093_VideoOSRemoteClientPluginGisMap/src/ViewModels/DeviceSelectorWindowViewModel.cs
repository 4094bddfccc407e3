/*
 * Drives the device selector window, which offers one panel component each for cameras, inputs,
 * outputs and microphones. Each component pairs a selector control with a device selection state
 * and a map layer type, and the layer type decides whether the component survives. When the map
 * model reports retrieved layers, components without a matching layer are dropped. The populate
 * command selects the first remaining component, and SetSelectedComponent switches by id. When the
 * shared interaction state leaves FilterDeviceStatuses, every component's control is closed and
 * then the window close event is raised. Hiding the workspace or running the close command resets
 * the state to None. Dispose resets the state, removes the three subscriptions, disables the
 * commands and empties the list.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.ContentTypes.DevicesContentType;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Controllers;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.UI;
using VideoOS.RemoteClient.Plugin.GisMap.UI.DeviceSelectors.PanelComponents;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;

using DeviceSelectionState = VideoOS.RemoteClient.GisMapData.Common.DeviceSelectors.InteractionState;

namespace VideoOS.RemoteClient.Plugin.GisMap.ViewModels
{
    public sealed class DeviceSelectorWindowViewModel : ViewModelBase, IDeviceSelectorWindowViewModel, IDisposable
    {
        [NotNull] private IGisMapViewModel GisMapViewModel { get; }

        [NotNull] private IWorkroom Workroom { get; }

        private IDeviceSelectorPanelComponent _selectedComponent;

        private UserControl _selectedComponentUserControl;

        /// <summary>
        /// Holds the state reported as "To" in the previous telemetry event, so the next event can
        /// report it as "From"; it starts at the enum's default value.
        /// </summary>
        private InteractionState _telemetryPreviousInteractionState;

        [CanBeNull]
        public IDeviceSelectorPanelComponent SelectedComponent
        {
            get { return _selectedComponent; }
            set
            {
                SetProperty(ref _selectedComponent, value);
                // Changing the component also raises change notification for
                // SelectedComponentUserControl, so bindings to it re-read the value.
                OnPropertyChanged(nameof(SelectedComponentUserControl));
            }
        }

        /// <summary>
        /// Gets and sets the content user control assigned by the use of <see cref="SelectedComponent"/>
        /// </summary>
        [CanBeNull]
        public UserControl SelectedComponentUserControl
        {
            get { return _selectedComponentUserControl; }
            set { SetProperty(ref _selectedComponentUserControl, value); }
        }
        
        /// <summary>
        /// The constructor fills this list in camera, input, output, microphone order, layer
        /// retrieval can shrink it, and Dispose clears it.
        /// </summary>
        [NotNull] public ObservableCollection<IDeviceSelectorPanelComponent> Components { get; set; }

        [NotNull] public DelegateCommand CloseCommand { get; }

        [NotNull] public DelegateCommand PopulateDeviceSelectorCommand { get; }

        /// <summary>
        /// Starting with an empty delegate lets RaiseDeviceSelectorWindowClose invoke the event
        /// without a null check.
        /// </summary>
        public event EventHandler OnCloseDeviceSelectorWindowRaised = delegate { };

        public DeviceSelectorWindowViewModel([NotNull] IWorkroom workroom, [NotNull] IGisMapViewModel gisMapViewModel)
        {
            workroom.NullCheck(nameof(workroom));
            gisMapViewModel.NullCheck(nameof(gisMapViewModel));
            gisMapViewModel.InteractionStateController.NullCheck(nameof(gisMapViewModel.InteractionStateController));

            Workroom = workroom;
            GisMapViewModel = gisMapViewModel;

            CloseCommand = new DelegateCommand(DoClose);
            PopulateDeviceSelectorCommand = new DelegateCommand(PopulateDeviceSelector);

            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent += WorkSpaceController_WorkSpaceStateChangedEvent;
            // The three subscriptions stay until Dispose removes them, so Dispose must be called
            // to detach this view model from the workroom and the map model.
            GisMapViewModel.GisMapModel.OnLayersRetrieved += RemoveComponentWithoutDeviceMapLayerTypeInServer;
            GisMapViewModel.InteractionStateController.PropertyChanged += ActiveInteractionStatePropertyChanged;

            // Components are loaded last in the constructor, so the list exists before any command
            // or handler can read it.
            LoadComponents();
        }

        /// <summary>
        /// Call close methods of each device selector panel component.
        /// Each control will see to that loaded content should be unloaded.
        /// </summary>
        private void CloseDeviceSelectorLoadedUserControls()
        {
            // Every component is asked to close, not only the selected one, because any of them
            // may have loaded content.
            Components.ForEach(c => c.CloseDeviceSelectorUserControl());
        }

        private void PopulateDeviceSelector(object arg)
        {
            // Selects the camera component unless layer filtering removed it. If filtering or
            // Dispose left the list empty, First throws InvalidOperationException.
            SelectedComponent = Components.First();
        }

        public void RaiseDeviceSelectorWindowClose(object sender, EventArgs args)
        {
            // Component controls are closed before the event is raised, so listeners that tear
            // down the window do so after the content is unloaded.
            CloseDeviceSelectorLoadedUserControls();
            OnCloseDeviceSelectorWindowRaised(sender, args);
        }

        public void SetSelectedComponent(Guid componentId)
        {
            // Each component must implement IComponentIdentity, or the cast throws
            // InvalidCastException. A null selection gives a null id, which never equals the Guid,
            // so the search runs. An id that is already selected, or one that is not found, leaves
            // the selection unchanged.
            if (((IComponentIdentity)SelectedComponent)?.Id != componentId)
            {
                var foundComponent = Components.FirstOrDefault(c => ((IComponentIdentity)c).Id == componentId);

                if(foundComponent!=null)
                    SelectedComponent = foundComponent;
            }
        }

        private void LoadComponents()
        {
            Components = new ObservableCollection<IDeviceSelectorPanelComponent>();

            // The load order sets the list order, and the list order decides which component
            // PopulateDeviceSelector picks first.
            LoadCameraControl();
            LoadInputControl();
            LoadOutputControl();
            LoadMicrophoneControl();
        }

        private void LoadCameraControl()
        {
            // The map layer type given here is the one
            // RemoveComponentWithoutDeviceMapLayerTypeInServer looks for among the retrieved
            // layers.
            Components.Add(new DeviceSelectorPanelComponent<SelectCameraControl>(DeviceSelectionState.CameraSelection, typeof(CameraItemsMapLayer)));
        }

        private void LoadInputControl()
        {
            Components.Add(new DeviceSelectorPanelComponent<SelectInputControl>(DeviceSelectionState.InputSelection, typeof(InputItemsMapLayer)));
        }

        private void LoadOutputControl()
        {
            Components.Add(new DeviceSelectorPanelComponent<SelectOutputControl>(DeviceSelectionState.OutputSelection, typeof(OutputItemsMapLayer)));
        }

        private void LoadMicrophoneControl()
        {
            Components.Add(new DeviceSelectorPanelComponent<SelectMicrophoneControl>(DeviceSelectionState.MicrophoneSelection, typeof(MicrophoneItemsMapLayer)));
        }

        /// <summary>
        /// Removes the components whose device map layer type is not among the retrieved layers,
        /// so that no empty selectors are shown.
        /// </summary>
        private void RemoveComponentWithoutDeviceMapLayerTypeInServer(object sender, EventArgs e)
        {
            // The loop walks an array copy because removing items from Components while
            // enumerating it directly would invalidate the enumeration.
            var components = Components.ToArray();
            for(var i=0; i< components.Length; i++)
            {
                var component = components[i];
                // The match is on the exact runtime type, so a subclass of a layer type does not
                // keep its component. If Layers holds only camera and input layers, the output and
                // microphone components are removed. If Layers is empty, every component is
                // removed.
                if (GisMapViewModel.GisMapModel.Layers.All(l => l.GetType() != component.DeviceMapLayerType))
                {
                    Components.Remove(component);
                }
            }
        }

        /// <summary>
        /// Stop the view model if workspace is no longer visible
        /// </summary>
        private void WorkSpaceController_WorkSpaceStateChangedEvent(object sender, WorkSpaceStateEventArgs e)
        {
            // Any state other than Visible counts as leaving the workspace and ends the
            // interaction mode.
            if (e.WorkSpaceState != WorkSpaceState.Visible)
            {
                DoClose(sender);
            }
        }

        private void ActiveInteractionStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(GisMapViewModel.InteractionStateController.ActiveInteractionState))
            {
                // Only leaving FilterDeviceStatuses closes the window, but telemetry below records
                // every change of the active state.
                if (GisMapViewModel.InteractionStateController.ActiveInteractionState != InteractionState.FilterDeviceStatuses)
                {
                    RaiseDeviceSelectorWindowClose(sender, e);
                }

                HandleTelemetry_ActiveInteractionStatePropertyChanged();
            }
        }

        private void HandleTelemetry_ActiveInteractionStatePropertyChanged()
        {
            VideoOS.Platform.ClientControl.Instance.TelemetryClient.TrackEvent("Active interaction state property changed",
                new Dictionary<string, string>
                {
                    {"From state", _telemetryPreviousInteractionState.ToString()},
                    {"To state", GisMapViewModel.InteractionStateController.ActiveInteractionState.ToString()}
                });

            // The field is updated after tracking so each event pairs the previous state with the
            // current one.
            this._telemetryPreviousInteractionState = GisMapViewModel.InteractionStateController.ActiveInteractionState;
        }

        /// <summary>
        /// Closing only resets the shared state; the window close comes from
        /// ActiveInteractionStatePropertyChanged when the controller reports that change.
        /// </summary>
        private void DoClose(object sender)
        {
            // InteractionState.None should be set before closing down, to make sure to stop the mode
            GisMapViewModel.InteractionStateController.ActiveInteractionState = InteractionState.None;
        }


        #region Dispose

        private bool _disposed;

        public void Dispose(bool disposing)
        {
            // The flag makes Dispose idempotent: a second call, or a call with disposing false,
            // does nothing.
            if (!disposing || _disposed)
                return;

            // DoClose runs before the handlers are removed, so a change notification caused by the
            // reset can still close the component controls and raise the close event.
            _disposed = true;

            //UnloadLoadedContent
            DoClose(this);

            //Unregister events
            GisMapViewModel.InteractionStateController.PropertyChanged -= ActiveInteractionStatePropertyChanged;
            Workroom.WorkSpaceController.WorkSpaceStateChangedEvent -= WorkSpaceController_WorkSpaceStateChangedEvent;
            GisMapViewModel.GisMapModel.OnLayersRetrieved -= RemoveComponentWithoutDeviceMapLayerTypeInServer;

            //Disable commands
            CloseCommand.Enabled = false;
            // After the commands are disabled, the component list is emptied, so
            // PopulateDeviceSelector would find no component to select.
            PopulateDeviceSelectorCommand.Enabled = false;

            //Clear component collection
            Components.Clear();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

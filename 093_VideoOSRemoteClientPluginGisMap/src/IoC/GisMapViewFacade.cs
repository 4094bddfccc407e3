/*
 * Puts the GIS map model, its view model and its WPF view behind the smart map control interface.
 * The constructor builds them in order: the model from its factory, then the view model with the
 * facade's navigation history stack, then a wrapped recenter command, and last the view, whose
 * visibility and load events it hooks. When the view becomes visible, the map is loaded on the
 * dispatcher. Most public members only forward to the view model or the model. Dispose unhooks the
 * events, disposes view, view model and model, and sets the fields to null, so only Dispose may be
 * called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.View;
using VideoOS.RemoteClient.Plugin.GisMap.View.UiComponents.Popup;
using VideoOS.Utilities.Validation;
using VideoOS.Platform;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.MapItems.Alarms;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.GisMap.IoC
{
    internal class GisMapViewFacade: ISmartMapControl, IDisposable
    {
        /// <summary>
        /// These three are assigned once in the constructor and set back to null in Dispose.
        /// </summary>
        private IGisMapModel _gisMapModel;
        private IGisMapViewModel _gisMapViewModel;
        private GisMapView _gisMapView;
        private bool _disposed;
       
        public event EventHandler MapInitialized;
        
        /// <summary>
        /// The stack is created here and handed to the view model factory, so the view model works
        /// on this same stack; the facade never reads it itself.
        /// </summary>
        private readonly Stack<NavigationHistoryEntry> _navigationHistory = new Stack<NavigationHistoryEntry>();

        /// <summary>
        /// Returns the WPF view; after Dispose it is null.
        /// </summary>
        public System.Windows.Controls.UserControl UserControl => _gisMapView;

        /// <summary>
        /// This and the visibility and recenter flags below keep no state here; they read and write
        /// the view model directly.
        /// </summary>
        public bool IsLocationSelectionVisible
        {
            get => _gisMapViewModel.IsLocationSelectionVisible;
            set => _gisMapViewModel.IsLocationSelectionVisible = value;
        }

        public bool IsBackButtonVisible
        {
            get => _gisMapViewModel.IsBackButtonVisible;
            set => _gisMapViewModel.IsBackButtonVisible = value;
        }

        public bool IsHomeButtonVisible
        {
            get => _gisMapViewModel.IsHomeButtonVisible;
            set => _gisMapViewModel.IsHomeButtonVisible = value;
        }

        public bool IsReCenterButtonVisible
        {
            get => _gisMapViewModel.IsReCenterButtonVisible;
            set => _gisMapViewModel.IsReCenterButtonVisible = value;
        }        
        
        public bool ShouldRecenterOnNavigation
        {
            get => _gisMapViewModel.ShouldRecenterOnNavigation;
            set => _gisMapViewModel.ShouldRecenterOnNavigation = value;
        }
        
        /// <summary>
        /// The order is required: the view model factory needs the model, and the view needs the
        /// view model.
        /// </summary>
        public GisMapViewFacade(
            [NotNull] IWorkroom workroom, 
            [NotNull] Func<IWorkroom, IGisMapModel> mapModelFactory,
            [NotNull] Func<IWorkroom, IGisMapModel, Stack<NavigationHistoryEntry>,IGisMapViewModel> viewModelFactory)
        {
            workroom.NullCheck();
            mapModelFactory.NullCheck();
            viewModelFactory.NullCheck();

            _gisMapModel = mapModelFactory(workroom);
            _gisMapViewModel = viewModelFactory(workroom, _gisMapModel, _navigationHistory);
            // This subscription is removed again in Dispose.
            _gisMapViewModel.MapControl.MapInitialized += MapControlOnMapInitialized;

            // The original command is captured before the property is replaced, so the wrapper
            // calls the old command and not itself.
            var originalReCenterCommand = _gisMapViewModel.ReCenterCommand;
            // CanExecute is forwarded unchanged to the original command; only execution is
            // wrapped.
            _gisMapViewModel.ReCenterCommand = new DelegateCommand(
                arg =>
                {
                    // Recenter can cause map to "forget" the map-items layer that was on and restore the default (sneak-)
                    // therefore for the GisMap we need to override the recenter to detect this and set the desired layer to ON - like Camera layer
                    var cameraLayerFeatures = GetFeatures(Kind.Camera);
                    // The camera features are read before the original recenter runs and are
                    // written back after it, so whatever the recenter changes on the camera layer
                    // is reset.
                    originalReCenterCommand.ExecuteDelegate(arg);
                    SetFeatures(Kind.Camera, cameraLayerFeatures);
                }, _1 => originalReCenterCommand.CanExecuteDelegate(_1));
            
            _gisMapView = CreateGisMapView(_gisMapViewModel);

            // Both handlers are detached in Dispose before the view is disposed.
            _gisMapView.IsVisibleChanged += GisMapViewOnIsVisibleChanged;
            _gisMapView.Loaded += GisMapViewOnLoaded;
        }

        /// <summary>
        /// Raises the facade's own MapInitialized with the facade as sender, so subscribers never
        /// see the inner map control.
        /// </summary>
        private void MapControlOnMapInitialized(object sender, EventArgs e)
        {
            // pass along the event
            MapInitialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Equals(true, e.NewValue) compares the boxed new value, so the map loads only when the
        /// view turns visible and not when it hides. The load uses the fixed GisMapViewItem.MapId
        /// and runs again on every transition to visible.
        /// </summary>
        private async void GisMapViewOnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Equals(true, e.NewValue))
                await System.Windows.Application.Current.Dispatcher.InvokeAsync(
                    async () =>
                    {
                        await _gisMapModel.LoadMapAsync(GisMapViewItem.MapId, _gisMapModel.UiContext);
                    });
        }
        
        /// <summary>
        /// A view that loads while hidden gets no visibility-triggered map load, so the map
        /// control's busy state is ended here instead.
        /// </summary>
        private void GisMapViewOnLoaded(object sender, RoutedEventArgs e)
        {
            if (!_gisMapView.IsVisible)
                _gisMapViewModel.MapControl.FireEndIsBusy();
        }
        
        /// <summary>
        /// Any kind other than camera returns false without touching selection or buildings. For a
        /// camera, all selections and the active building are cleared before the view model
        /// navigates, and its result is passed through.
        /// </summary>
        public async Task<bool> NavigateAndSelectAsync(FQID cameraId)
        {
            if (cameraId.Kind != Kind.Camera)
                return false;

            // De-select on SmartMap
            _gisMapModel.ModelController.DeselectAllMapItems();
            _gisMapModel.BuildingsController.DeactivateActiveBuilding();

            var success =
                await _gisMapViewModel.NavigateAndSelectAsync(cameraId, null, 0d, true);
            return success;
        }
        
        /// <summary>
        /// When the command cannot execute, the call does nothing and raises no error.
        /// </summary>
        public void NavigateToHome()
        {
            if (_gisMapViewModel.NavigateToHomeCommand.CanExecute(null))
                _gisMapViewModel.NavigateToHomeCommand.Execute(null);
        }
        
        public void ClearAllItemOutlines()
        {
            _gisMapViewModel.ClearAllItemOutlines();
        }
        
        /// <summary>
        /// Only camera ids are accepted: a null id is rejected by NullCheck, and any other kind
        /// throws ArgumentException. The outline list is passed on unchecked.
        /// </summary>
        public void SetItemOutlines(FQID itemId, List<ItemOutline> itemOutlines)
        {
            itemId.NullCheck();

            if (itemId.Kind != Kind.Camera)
                throw new ArgumentException("Item kind must be camera.", nameof(itemId));

            _gisMapViewModel.SetItemOutlines(itemId, itemOutlines);
        }
        
        /// <summary>
        /// The recenter wrapper uses this with Kind.Camera to save the camera layer's features.
        /// </summary>
        public ILayerFeatures GetFeatures(Guid kind)
        {
            return _gisMapModel.GetFeatures(kind);
        }

        /// <summary>
        /// The recenter wrapper uses this to put the saved camera features back.
        /// </summary>
        public void SetFeatures(Guid kind, ILayerFeatures features)
        {
            _gisMapModel.SetFeatures(kind, features);
        }
        
        /// <summary>
        /// _disposed is set before any cleanup, so a second call returns at once. A call with
        /// disposing false also returns without doing anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed || !disposing)
                return;

            _disposed = true;

            // Handlers are detached first, so the view cannot call back into a model that is
            // already disposed.
            _gisMapView.IsVisibleChanged -= GisMapViewOnIsVisibleChanged;
            _gisMapView.Loaded -= GisMapViewOnLoaded;
            _gisMapView.Dispose();

            _gisMapViewModel.MapControl.MapInitialized -= MapControlOnMapInitialized;
            // The view model is always disposed, but the model only if it implements IDisposable.
            _gisMapViewModel.Dispose();
            (_gisMapModel as IDisposable)?.Dispose();

            // Clearing the references releases the three objects; members that use them will fail
            // from now on.
            _gisMapModel = null;
            _gisMapViewModel = null;
            _gisMapView = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Setting FocusVisualStyle to null removes WPF's default dashed focus rectangle from the
        /// map view.
        /// </summary>
        private static GisMapView CreateGisMapView(IGisMapViewModel viewModel)
        {
            return new GisMapView(viewModel)
            {
                FocusVisualStyle = null
            };
        }

        /// <summary>
        /// The UI context names the ThinkGeo controller type and its assembly as strings and
        /// captures the current thread's cultures when the model is created. Every model created
        /// here shares the one static alarm observable from SmartMapControlFactory.
        /// </summary>
        internal static IGisMapModel CreateGisMapModel(IWorkroom workroom)
        {
            var uiContext = new UIContext
            {
                MapControlType = typeof(IThinkGeoController).FullName,
                MapControlAssemblyName = typeof(IThinkGeoController).Assembly.FullName,
                CurrentCulture = System.Globalization.CultureInfo.CurrentCulture,
                CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture
            };
            var mapModel = new GisMapModel(workroom, uiContext, SmartMapControlFactory.AlarmObservable);
            return mapModel;
        }
    }
}

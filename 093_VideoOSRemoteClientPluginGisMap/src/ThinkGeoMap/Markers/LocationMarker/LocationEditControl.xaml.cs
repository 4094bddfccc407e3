/*
 * Edits a location item and keeps a zoom slider in step with the map scale held by an extent
 * manager. Slider values are indices into the manager's scale list. Moving the slider sets the
 * matching scale, and a scale change from the map moves the slider to the index of the same
 * rounded scale. Two flags stop each side's update from echoing back to the other. Assigning a
 * manager hooks its scale event and sizes the slider, Close detaches it by assigning null, and
 * losing focus reports the edited location to the view model.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;
using VideoOS.RemoteClient.Plugin.GisMap.Windows;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.LocationMarker
{
    /// <summary>
    /// Interaction logic for LocationEditControl.xaml
    /// </summary>
    public partial class LocationEditControl : UserControl
    {
        private readonly IGisMapViewModel _viewModel;
        private IMapExtentManager _mapExtentManager;
        private bool _scaleChangedBySlider;
        private bool _sliderChangedByZoom;
        
        [CanBeNull]
        public IMapExtentManager MapExtentManager
        {
            get => _mapExtentManager;
            set
            {
                // Assigning the same manager again does nothing, so the handler is never
                // subscribed twice.
                if (!ReferenceEquals(_mapExtentManager, value))
                {
                    // Detach from existing extent manager.
                    if (_mapExtentManager != null)
                    {
                        _mapExtentManager.CurrentScaleChanged -= _mapExtentManager_CurrentScaleChanged;
                    }

                    // Attach to new extent manager
                    _mapExtentManager = value;

                    if (_mapExtentManager != null)
                    {
                        _mapExtentManager.CurrentScaleChanged += _mapExtentManager_CurrentScaleChanged;
                        _zoomLevelSlider.Minimum = 0;
                        // Slider range covers every scale index, e.g. 10 scales give 0 to 9.
                        _zoomLevelSlider.Maximum = _mapExtentManager.Scales.Count - 1;
                        UpdateZoomLevelSlider(_mapExtentManager.CurrentScale);
                    }
                }
            }
        }

        public LocationEditControl([NotNull] IGisMapViewModel viewModel) 
        {
            viewModel.NullCheck();

            _viewModel = viewModel;
            
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;
        }

        public void Close()
        {
            MapExtentManager = null;
        }
        
        private void _mapExtentManager_CurrentScaleChanged(object sender, ThinkGeo.Core.CurrentScaleChangedMapViewEventArgs e)
        {
            // The slider set this flag just before changing the scale, so the first scale event
            // after it is swallowed and the flag reset.
            if (_scaleChangedBySlider)
            {
                _scaleChangedBySlider = false;
                return;
            }

            UpdateZoomLevelSlider(e.NewScale);
        }

        private void Canvas_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the routed event handled keeps clicks on the panel from reaching the map
            // beneath.
            e.Handled = true;
        }

        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ColorPickerControl.ClosePopupIfOpen();
            e.Handled = true;
        }

        private void UserControl_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Prevent control from opening context menu.
            e.Handled = true;
        }

        private void _zoomLevelSlider_OnValueChanged(object sender, EventArgs e)
        {
            // Ignores value changes made by UpdateZoomLevelSlider in response to the map.
            if (_mapExtentManager == null || _sliderChangedByZoom)
            {
                return;
            }

            double zoom = _mapExtentManager.Scales[(int)_zoomLevelSlider.Value];
            // Scales are compared by integer part; when they already match, no change is made and
            // the flag stays clear, since no scale event would come to reset it.
            if ((int)zoom == (int)_mapExtentManager.CurrentScale)
            {
                return;
            }

            _scaleChangedBySlider = true;
            _mapExtentManager.CurrentScale = zoom;
        }

        private void UpdateZoomLevelSlider(double scale)
        {
            if (_mapExtentManager == null)
            {
                return;
            }

            // Both sides are rounded before matching, so a scale of 4513.9 finds a list entry of
            // 4514.2. An unmatched scale gives -1 and leaves the slider alone.
            double index = _mapExtentManager.Scales.Select(x => Math.Round(x)).ToList().IndexOf(Math.Round(scale));

            if (index < 0 || index == _zoomLevelSlider.Value)
            {
                return;
            }

            // The flag is held only for this assignment so the ValueChanged handler skips it.
            _sliderChangedByZoom = true;
            _zoomLevelSlider.Value = index;
            _sliderChangedByZoom = false;
        }

        private void UIElement_OnLostFocus(object sender, RoutedEventArgs e)
        {
            // DataContext is expected to be the LocationMapItem being edited.
            _viewModel.LocationsChanged((LocationMapItem)DataContext);
        }

        private void UserControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The name box gets focus with its text selected so typing replaces the name.
            TextBoxLocationName.Focus();
            TextBoxLocationName.SelectAll();
        }
    }
}

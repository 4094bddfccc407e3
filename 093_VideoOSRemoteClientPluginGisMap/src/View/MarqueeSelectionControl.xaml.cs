/*
 * Draws a rubber-band rectangle over the map and selects camera markers that fall inside it while
 * the mouse moves. ActivateMarqueeTool enables the tool. StartSelecting then opens a selection
 * session, snapshots the markers lying in the current map extent and shows a rectangle anchored at
 * the mouse. UpdateSelection stretches the rectangle to the mouse and selects or deselects markers
 * from the snapshot. EndSelecting focuses the first selected marker, clears the snapshot, hides
 * the control and closes the session. Each snapshot marker is wrapped so the control knows whether
 * this drag selected it, which lets earlier selections survive while Control is held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterMarker;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.View
{
    /// <summary>
    /// Interaction logic for MarqueeSelectionControl.xaml
    /// </summary>
    public partial class MarqueeSelectionControl : UserControl
    {
        private Point _marqueeFixedPoint;
        private Point _marqueeMovingPoint;

        private bool _isActive;
        private bool _isSelecting;

        /// <summary>
        /// Filled by StartSelecting and emptied by EndSelecting. Only these markers are tested
        /// while dragging, so markers that come into view after the drag starts are ignored.
        /// </summary>
        private List<MarkerWrapper> _markersInCurrentExtent = new List<MarkerWrapper>();

        public MarqueeSelectionControl()
        {
            InitializeComponent();
        }

        public void ActivateMarqueeTool()
        {
            _isActive = true;

            _isSelecting = false;
        }

        public bool IsActive
            => _isActive;

        public bool IsSelecting
           => _isSelecting;

        private IGisMapViewModel ViewModel
            => (IGisMapViewModel)DataContext;

        private bool HasItemsOverlay
            => ViewModel.MapControl.ItemsOverlay != null;

        private IThinkGeoMapExtentManager MapExtentManager
            => ViewModel.MapControl.MapExtentManager;

        private ISelectionHelper SelectionHelper
            => ViewModel.MapControl.OverlaysManager.SelectionHelper;

        public void StartSelecting()
        {
            // Nothing happens until ActivateMarqueeTool has been called.
            if (_isActive)
            {
                var model = (IGisMapViewModel)DataContext;

                SelectionHelper.StartSelection(new SelectionOptions(SelectionType.NoPoints));

                if (HasItemsOverlay)
                {
                    _markersInCurrentExtent.Clear();
                    // Marker positions are tested against the extent in meters, the same unit into
                    // which UpdateSelection converts the rectangle.
                    var markersInCurrentExtent = model.MapControl.ItemsOverlay.Markers.Where(i => MapExtentManager.CurrentExtentInMeters.Contains(new PointShape(i.Position.X, i.Position.Y))).ToList();
                    _markersInCurrentExtent.AddRange(markersInCurrentExtent.Select(marker => new MarkerWrapper(marker)));
                }

                _isSelecting = true;

                Visibility = Visibility.Visible;

                _marqueeFixedPoint = Mouse.GetPosition(this);
                _marqueeMovingPoint = _marqueeFixedPoint;
                // The rectangle starts at zero size at the press point.
                var marqueeRect = new Rect(_marqueeFixedPoint, _marqueeMovingPoint);
                DrawMarquee(marqueeRect);
            }
        }

        internal void DeactivateMarqueeTool()
        {
            // Ending first clears the snapshot, hides the rectangle and closes the helper's
            // session. EndSelecting calls EndSelection even if no drag was started.
            EndSelecting();
            _isActive = false;
        }

        public void EndSelecting()
        {
            // This must run before the snapshot is cleared, because it searches that list.
            TrySetFocusOnASelectedMarker();

            _markersInCurrentExtent.Clear();

            Visibility = Visibility.Collapsed;

            _isSelecting = false;

            SelectionHelper.EndSelection();
        }

        private void TrySetFocusOnASelectedMarker()
        {
            var firstSelectedMarkerWrapper = _markersInCurrentExtent.FirstOrDefault(markerWrapper => IsMarkerSelected(markerWrapper.Marker));
            firstSelectedMarkerWrapper?.Marker.Focus();
        }

        internal void UpdateSelection(MouseEventArgs e)
        {
            if (_isSelecting)
            {
                _marqueeMovingPoint = Mouse.GetPosition(this);
                // Both corners are converted from control pixels to world meters so the rectangle
                // can be compared with marker positions. Rect normalizes its two corners, so
                // dragging in any direction works.
                var worldMarqueeRect = new Rect(MapExtentManager.ToWorldCoordinateInMeters(_marqueeFixedPoint).ToPoint(), MapExtentManager.ToWorldCoordinateInMeters(_marqueeMovingPoint).ToPoint());

                foreach (var wrapper in _markersInCurrentExtent)
                {
                    var marker = wrapper.Marker;
                    if (worldMarqueeRect.Contains(marker.Position))
                    {
                        // Markers this drag already selected are skipped, so Select isn't repeated
                        // on every mouse move.
                        if (!wrapper.SelectedByMarquee)
                        {
                            // Only camera items are selected; other items under the rectangle are
                            // left alone.
                            Select(wrapper, item => item is CameraMapItem);
                        }
                    }
                    else
                    {
                        if (IsMarkerSelected(marker))
                        {
                            // Outside the rectangle a selected marker is deselected unless Control
                            // alone is held and the marker was selected before this drag. For
                            // example, with Control held, a camera chosen earlier stays selected,
                            // while one the marquee picked and then left is dropped. Ctrl+Shift
                            // counts as not Control here.
                            if (Keyboard.Modifiers != ModifierKeys.Control || wrapper.SelectedByMarquee)
                                Deselect(wrapper);
                        }
                    }
                }

                DrawMarquee(_marqueeFixedPoint, _marqueeMovingPoint);
            }
        }

        private bool IsMarkerSelected(Marker marker)
        {
            // Partially selected markers count as selected, both for deselection and for the final
            // focus.
            return marker is ISelectableMarker selectableMarker && (selectableMarker.IsSelected || selectableMarker.IsPartiallySelected);
        }

        private bool Select(MarkerWrapper markerWrapper, Func<IPointMapItem, bool> discriminator)
        {
            var selectOptions = new SelectionOptions(SelectionType.NoPoints);
            var didSelect = false;

            if (markerWrapper.Marker is ClusterMarker clusterMarker)
            {
                // For a cluster, the discriminator is handed to the cluster helper, which decides
                // which of its items to select.
                didSelect |= ClusterSelectionHelper.SelectInCluster(clusterMarker, discriminator, selectOptions);
            }
            else
            {
                // A non-cluster marker must be an IMarker carrying exactly one item, or the cast
                // or Single throws.
                var item = ((IMarker)markerWrapper.Marker).MapItems.Single();
                if (discriminator(item))
                    didSelect |= ((ISelectableMapItem)item).Select(selectOptions);
            }

            // Only a successful selection is recorded. A marker whose item fails the discriminator
            // stays unflagged and is tested again on later moves.
            markerWrapper.SelectedByMarquee = didSelect;

            return didSelect;
        }

        private void Deselect(MarkerWrapper markerWrapper)
        {
            // The flag is cleared first so the marker can be selected again if the rectangle grows
            // back over it.
            markerWrapper.SelectedByMarquee = false;

            if (markerWrapper.Marker is ISelectableMarker selectableMarker)
                selectableMarker.Deselect(new SelectionOptions(SelectionType.NoPoints, false));
        }

        private void DrawMarquee(Rect screenRect)
        {
            Marquee.Width = screenRect.Width;
            Marquee.Height = screenRect.Height;

            Canvas.SetLeft(Marquee, screenRect.Left);
            Canvas.SetTop(Marquee, screenRect.Top);
        }

        /// <summary>
        /// Does the same as the Rect overload, but builds the rectangle from its two corners. Rect
        /// puts the left and top at the smaller coordinates, so Width and Height are never
        /// negative.
        /// </summary>
        private void DrawMarquee(Point fixedPoint, Point movingPoint)
        {
            var marqueeRect = new Rect(fixedPoint, movingPoint);
            Marquee.Width = marqueeRect.Width;
            Marquee.Height = marqueeRect.Height;
            Canvas.SetLeft(Marquee, marqueeRect.Left);
            Canvas.SetTop(Marquee, marqueeRect.Top);
        }
    }

    /// <summary>
    /// Pairs a snapshot marker with a flag that is true only while the current marquee drag holds
    /// it selected.
    /// </summary>
    internal class MarkerWrapper
    {
        internal MarkerWrapper(Marker marker)
        {
            Marker = marker;
        }

        internal Marker Marker { get; private set; }

        internal bool SelectedByMarquee { get; set; }
    }
}

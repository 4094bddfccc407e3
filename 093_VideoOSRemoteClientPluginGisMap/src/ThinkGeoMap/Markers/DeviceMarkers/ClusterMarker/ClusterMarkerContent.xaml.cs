/*
 * Draws a device cluster marker and shows a details popup for it. The constructor makes the
 * ClusterMarker the DataContext and subscribes to its PropertyChanged, so every MapItemCluster
 * change redraws the outlines of the devices in the cluster. OpenDetailsPopup builds a single
 * popup holding a DetailsControl, and any change to the map extent or scale closes it. The popup's
 * Closed handler undoes those subscriptions and clears the field, so the next call builds a fresh
 * popup. Dispose detaches only the marker subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using ThinkGeo.Core;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapItems.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.Inputs;
using VideoOS.RemoteClient.GisMapData.MapItems.Microphones;
using VideoOS.RemoteClient.GisMapData.MapItems.Outputs;
using VideoOS.RemoteClient.Plugin.GisMap.resources;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using static VideoOS.RemoteClient.Plugin.GisMap.resources.Strings;


namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.ClusterMarker
{
    internal sealed partial class ClusterMarkerContent : UserControl, INotifyPropertyChanged, ISourceAlarmAnimable, IAlarmTooltipProvider, IDisposable
    {
        /// <summary>
        /// The animation start radius (22) and the tooltip trigger radius (44) both derive from
        /// this diameter of 44.
        /// </summary>
        public double BackgroundCircleDiameter => 44;
        public double SourceAnimationInitialRadius => BackgroundCircleDiameter / 2;
        public double AlarmTooltipTriggerRadius => BackgroundCircleDiameter;


        internal ClusterMarkerContent(
            [NotNull] ClusterMarker marker, IThinkGeoMapExtentManager mapExtentManager)
        {
            // Checked before InitializeComponent, so a null argument fails before any UI is built.
            marker.NullCheck(nameof(marker));
            mapExtentManager.NullCheck(nameof(mapExtentManager));

            InitializeComponent();


            _mapExtentManager = mapExtentManager;

            marker.PropertyChanged += _marker_PropertyChanged;
            // Marker reads the marker back from DataContext, so replacing DataContext with
            // anything else makes Marker throw.
            DataContext = marker;
        }

        public ClusterMarker Marker => (ClusterMarker)DataContext;

        private void _marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change to the cluster's contents causes a redraw; other marker properties are
            // ignored.
            if (e.PropertyName == nameof(Marker.MapItemCluster))
            {
                // Calculate all item outlines in the cluster.
                var outlinesToDisplay = Marker.MapItems.OfType<DeviceMapItem>().SelectMany(i => i.ItemOutlines ?? _emptyOutlines).Distinct().ToList();
                // Non-device items are skipped, a null ItemOutlines counts as empty, and Distinct
                // drops outlines that are equal under ItemOutline's equality, so two cameras that
                // share an outline draw it once.
                _itemOutlines.DrawItemOutlines(outlinesToDisplay, BackgroundCircle.Width);
            }
        }

        /// <summary>
        /// Shared empty fallback so SelectMany never receives null.
        /// </summary>
        private static readonly List<ItemOutline> _emptyOutlines = new List<ItemOutline>();
        private readonly IThinkGeoMapExtentManager _mapExtentManager;

        /// <summary>
        /// Non-null exactly while a details popup exists: it is set in OpenDetailsPopup and cleared
        /// in _detailsPopup_Closed.
        /// </summary>
        private Popup _detailsPopup;

        internal void OpenDetailsPopup()
        {
            // A call made while a popup is already open does nothing.
            if (_detailsPopup is null)
            {
                {
                    // Writes to the trace listeners one line per runtime item type with its count;
                    // for example, three cameras and one input give two lines.
                    var e = Marker.MapItems.GroupBy(x => x.GetType());
                    foreach (var grouping in e)
                    {
                        Trace.WriteLine(grouping.Key + " : " + grouping.Count());
                    }
                }

                // With StaysOpen false, WPF closes the popup on a click outside it; Custom
                // placement uses the callback that DetailsControl installs.
                _detailsPopup = new Popup
                {
                    AllowsTransparency = true,
                    PlacementTarget = _mainGrid,
                    Placement = PlacementMode.Custom,
                    StaysOpen = false
                };
                // Panning or zooming closes the popup; both handlers are removed again in
                // _detailsPopup_Closed.
                _mapExtentManager.CurrentExtentChanged += MapExtentManagerOnCurrentExtentOrScaleChanged;
                _mapExtentManager.CurrentScaleChanged += MapExtentManagerOnCurrentExtentOrScaleChanged;
                _detailsPopup.Closed += _detailsPopup_Closed;
                // Built before IsOpen is set, so its Opened handler and placement callback are
                // attached when the popup first opens.
                var detailsControl = new DetailsControl(Marker, _detailsPopup);
                _detailsPopup.Child = detailsControl;
                _detailsPopup.IsOpen = true;

                // Added to the grid so the popup joins this control's element tree; it is removed
                // again on close.
                _mainGrid.Children.Add(_detailsPopup);
            }
        }

        private void MapExtentManagerOnCurrentExtentOrScaleChanged(object sender, EventArgs e)
        {
            CloseDetailsPopup();
        }

        public void CloseDetailsPopup()
        {
            // Does nothing when no popup is open; setting IsOpen to false raises Closed, and all
            // cleanup happens there.
            if (_detailsPopup is not null)
            {
                _detailsPopup.IsOpen = false;
            }
        }

        private void _detailsPopup_Closed(object sender, EventArgs e)
        {
            // Cleanup mirrors OpenDetailsPopup: detach from the grid, let DetailsControl drop its
            // popup hooks, unsubscribe the map and Closed events, then null the field so the next
            // open starts fresh.
            _mainGrid.Children.Remove(_detailsPopup);
            ((DetailsControl)_detailsPopup.Child).Close();
            _mapExtentManager.CurrentExtentChanged -= MapExtentManagerOnCurrentExtentOrScaleChanged;
            _mapExtentManager.CurrentScaleChanged -= MapExtentManagerOnCurrentExtentOrScaleChanged;
            _detailsPopup.Closed -= _detailsPopup_Closed;
            _detailsPopup = null;
        }

        #region PropertyChanged Support

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable Support

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Stops marker changes from redrawing outlines on this control.
                Marker.PropertyChanged -= _marker_PropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

/*
 * Visual content of a camera cluster marker. It uses the marker as its DataContext and redraws the
 * cameras' item outlines each time the marker reports a MapItemCluster change. The constructor
 * subscribes to the marker's PropertyChanged, and Dispose removes that handler, so each instance
 * stays attached to its marker until it is disposed. It also exposes the fixed circle size that
 * the source-alarm animation starts from.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.DeviceMarkers.CameraMarker
{
    /// <summary>
    /// Interaction logic for ClusterCameraMarkerContent.xaml
    /// </summary>
    internal sealed partial class ClusterCameraMarkerContent: INotifyPropertyChanged, ISourceAlarmAnimable, IDisposable
    {
        [NotNull] 
        private readonly DeviceMarkers.ClusterCameraMarker.ClusterCameraMarker _marker;

        internal ClusterCameraMarkerContent([NotNull] DeviceMarkers.ClusterCameraMarker.ClusterCameraMarker marker)
        {
            // The marker is checked for null before it is stored or subscribed to.
            marker.NullCheck();
            _marker = marker;
            InitializeComponent();
            // This subscription makes the marker hold a reference to this content until Dispose is
            // called.
            _marker.PropertyChanged += _marker_PropertyChanged;
            DataContext = marker;
            
        }

        private void _marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(_marker.MapItemCluster))
            {
                // Items whose ItemOutlines is null contribute nothing through the shared empty
                // list. Distinct removes outlines that appear in several items, using
                // ItemOutline's equality.
                var distinctItemOutlines = _marker.MapItems.SelectMany(i => i.ItemOutlines ?? _emptyOutlines)
                    .Distinct().ToList();

                // Outlines are drawn sized to the current width of BackgroundCircle.
                _itemOutlines.DrawItemOutlines(distinctItemOutlines, BackgroundCircle.Width);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                _marker.PropertyChanged -= _marker_PropertyChanged;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A single shared empty list stands in for null outline collections, so no list is
        /// allocated for each item.
        /// </summary>
        private static readonly List<ItemOutline> _emptyOutlines = new List<ItemOutline>();

        public double BackgroundCircleDiameter => 40;
        /// <summary>
        /// The animation starts from half of the 40-unit diameter, a radius of 20.
        /// </summary>
        public double SourceAnimationInitialRadius => BackgroundCircleDiameter / 2.0;
    }
}

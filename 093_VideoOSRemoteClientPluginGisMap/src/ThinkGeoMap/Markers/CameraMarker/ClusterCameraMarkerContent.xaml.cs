/*
 * WPF user control that draws a cluster camera marker and supplies the radii for its source-alarm
 * animation. The constructor binds the control to the given marker as its data context and
 * subscribes to the marker's property changes. Each time the cluster changes, the outlines of
 * every item in the cluster are merged, repeats removed, and redrawn against the background
 * circle. Call Dispose to detach that subscription, because the marker's event otherwise keeps a
 * reference to this control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.Annotations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.Animations;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.ClusterCameraMarker;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers.CameraMarker
{
    /// <summary>
    /// Interaction logic for ClusterCameraMarkerContent.xaml
    /// </summary>
    public partial class ClusterCameraMarkerContent : UserControl, INotifyPropertyChanged, ISourceAlarmAnimable, IDisposable
    {
        /// <summary>
        /// Shared empty list used for items whose outlines are null, so SelectMany never gets a
        /// null sequence.
        /// </summary>
        private static readonly List<ItemOutline> _emptyOutlines = new List<ItemOutline>();

        private readonly ClusterCameraMarker.ClusterCameraMarker _marker;

        internal ClusterCameraMarkerContent(ClusterCameraMarker.ClusterCameraMarker marker)
        {
            marker.NullCheck(nameof(marker));

            _marker = marker;
            // Must run before subscribing, because the handler uses the _itemOutlines and
            // BackgroundCircle elements that InitializeComponent creates.
            InitializeComponent();

            _marker.PropertyChanged += _marker_PropertyChanged;
            DataContext = marker;
        }

        private void _marker_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a cluster change triggers a redraw; other marker property changes are ignored.
            if (e.PropertyName == nameof(ClusterCameraMarker.ClusterCameraMarker.MapItemCluster))
            {
                // Distinct uses ItemOutline equality, so an outline shared by several items is
                // drawn once.
                var outlines = _marker.MapItems.SelectMany(i => i.ItemOutlines ?? _emptyOutlines).Distinct().ToList();
                // Scales to the rendered circle's Width, which is not necessarily
                // BackgroundCircleDiameter.
                _itemOutlines.DrawItemOutlines(outlines, BackgroundCircle.Width);
            }
        }

        #region INotifyPropertyChanged event handling

        /// <summary>INotifyProperty override</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Call this for all properties on this object
        /// </summary>
        /// <param name="propertyName">caller membername for this property</param>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged event handling
        #region IDisposable

        protected virtual void Dispose(bool isDisposing)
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

        #endregion IDisposable

        #region ISourceAlarmAnimable

        public double BackgroundCircleDiameter => 40.0;

        /// <summary>
        /// With the 40.0 diameter this starts the animation at radius 20.
        /// </summary>
        public double SourceAnimationInitialRadius => BackgroundCircleDiameter / 2.0;

        /// <summary>
        /// Example: 20 × 1.68 gives an end radius of 33.6.
        /// </summary>
        public double SourceAnimationEndRadius => SourceAnimationInitialRadius * 1.68;

        #endregion
    }
}

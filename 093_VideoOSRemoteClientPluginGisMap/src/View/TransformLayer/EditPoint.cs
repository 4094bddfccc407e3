/*
 * Keeps one editable map point and its screen position in step for a bindable drag handle. The
 * constructor subscribes to extent changes so the screen position follows pans and zooms, and
 * Close must be called to unsubscribe. While dragging, UpdateFromMousePosition moves the map point
 * under the mouse and asks the move callback whether the move is accepted, restoring the previous
 * point if it is not. The done callback is invoked through UpdateEditDone when a drag ends.
 */
using System;
using System.ComponentModel;
using System.Windows;

using ThinkGeo.Core;

using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.Plugin.GisMap.Settings;

namespace VideoOS.RemoteClient.Plugin.GisMap.View.TransformLayer
{
    public class EditPoint : INotifyPropertyChanged
    {
        private double _screenX;
        private double _screenY;

        private MapPoint _mapPoint;
        private IMapExtentManager _mapExtentManager;

        /// <summary>
        /// Returning false rejects the latest move.
        /// </summary>
        private Func<bool> OnMoved;
        private Action OnEditDone;

        public EditPoint(MapPoint mapPoint, IMapExtentManager mapExtentManager, Func<bool> onEditPointMoved, Action onEditPointDone)
        {
            _mapPoint = mapPoint;
            _mapExtentManager = mapExtentManager;
            _mapExtentManager.CurrentExtentChanged += MapExtentManager_CurrentExtentChanged;

            OnMoved = onEditPointMoved;
            OnEditDone = onEditPointDone;

            UpdateScreenPointFromMapPoint(mapExtentManager.CurrentExtentInMeters);
        }

        public double ScreenX
        {
            get => _screenX;
            set
            {
                // PropertyChanged fires only when the value actually changes, so bindings are not
                // refreshed for identical coordinates.
                if (value != _screenX)
                {
                    _screenX = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScreenX)));
                }
            }
        }

        public double ScreenY
        {
            get => _screenY;
            set
            {
                if (value != _screenY)
                {
                    _screenY = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ScreenY)));
                }
            }
        }

        public MapPoint MapPoint
            => _mapPoint;

        internal void UpdateFromMousePosition()
        {
            var mousePosition = _mapExtentManager.GetMousePositionOnMapScreen();
            var oldMapPoint = _mapPoint;
            _mapPoint = _mapExtentManager.ToWorldCoordinate(mousePosition);

            // The screen position follows the new point before the check, so the handle shows the
            // candidate position while the callback runs.
            UpdateScreenPointFromMapPoint(_mapExtentManager.CurrentExtentInMeters);


            // The callback runs after _mapPoint holds the candidate, so MapPoint already returns
            // the new position during the call. On rejection both the map point and the screen
            // position revert.
            if (!OnMoved())
            {
                _mapPoint = oldMapPoint;
                UpdateScreenPointFromMapPoint(_mapExtentManager.CurrentExtentInMeters);
            }
        }

        private void UpdateScreenPointFromMapPoint(RectangleShape currentExtentInMeters)
        {
            var point = _mapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, _mapPoint);
            ScreenX = point.X;
            ScreenY = point.Y;
        }

        private void UpdateMapPointFromScreenPoint(MapRectangle currentExtent)
        {
            _mapPoint = _mapExtentManager.ToWorldCoordinate(new Point(ScreenX, ScreenY));
        }

        internal void UpdateEditDone()
        {
            OnEditDone();
        }

        internal void Close()
        {
            _mapExtentManager.CurrentExtentChanged -= MapExtentManager_CurrentExtentChanged;
            // After Close the manager is null, so this EditPoint must not be updated again.
            _mapExtentManager = null;
        }

        private void MapExtentManager_CurrentExtentChanged(object sender, CurrentExtentChangedMapViewEventArgs e)
        {
            // Uses the event's new extent instead of reading the manager, so the position matches
            // the extent being switched to.
            UpdateScreenPointFromMapPoint(e.NewExtent);
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

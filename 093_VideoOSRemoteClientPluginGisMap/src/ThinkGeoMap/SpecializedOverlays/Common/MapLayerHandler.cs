/*
 * Keeps an overlay in step with a map layer by listening to the layer's PropertyChanged. An
 * IsVisible change is copied onto the overlay on the WPF dispatcher thread, and any other property
 * name goes to the overlay's OnMapLayerUpdatedAsync. Dispose stops listening and drops the layer
 * reference.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    using Application = System.Windows.Application;
    public class MapLayerHandler
    {
        private MapLayer _mapLayer;
        private IMapLayerOverlay _overlay;
        private bool _disposed;

        internal MapLayerHandler([NotNull] MapLayer mapLayer, [NotNull] IMapLayerOverlay overlay)
        {
            mapLayer.NullCheck();
            overlay.NullCheck();
            _mapLayer = mapLayer;
            _overlay = overlay;

            AddEventHandlers();
        }

        #region Events

        private void AddEventHandlers()
        {
            _mapLayer.PropertyChanged += MapLayer_PropertyChanged;
        }

        private void RemoveEventHandlers()
        {
            // After Dispose has cleared the layer there is nothing left to unsubscribe from.
            if (_mapLayer != null)
            {
                _mapLayer.PropertyChanged -= MapLayer_PropertyChanged;
            }
        }

        private async void MapLayer_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
            {
                // Task.Run starts UpdateIsVisible on a thread-pool thread, so it usually finds
                // itself off the dispatcher and queues itself there.
                await Task.Run(() => UpdateIsVisible());
            }
            else
            {
                await _overlay.OnMapLayerUpdatedAsync(e.PropertyName);
            }

        }

        /// <summary>
        /// Gives BeginInvoke a delegate type for UpdateIsVisible.
        /// </summary>
        private delegate void IsVisibleUpdate();

        /// <summary>
        /// When called off the dispatcher it posts itself at Render priority. The posted call
        /// checks _disposed and compares the two values again, so a change that was undone in the
        /// meantime does nothing.
        /// </summary>
        private void UpdateIsVisible()
        {
            if (_disposed)
            {
                return;
            }

            if (_overlay.IsVisible != _mapLayer.IsVisible)
            {
                if (Application.Current.Dispatcher.CheckAccess())
                {
                    _overlay.IsVisible = _mapLayer.IsVisible;
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(new IsVisibleUpdate(UpdateIsVisible), DispatcherPriority.Render);
                }
            }
        }

        /// <summary>
        /// The layer reference is cleared only after the layer handler has been removed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
                if (disposing)
                {
                    RemoveEventHandlers();
                    _mapLayer = null;
                }
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion

    }
}

/*
 * Holds view-zone map items on a fixed layer whose visibility depends on the model's camera layer.
 * The layer counts as visible only when both its own flag and the first CameraItemsMapLayer are
 * visible. ResolveCameraLayerDependancy subscribes to that camera layer's IsVisible changes and
 * forwards them as this layer's IsVisible, so it needs a camera layer in the model. Dispose
 * removes that subscription again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(ViewZoneItemsLayerData))]
    public class ViewZoneItemsMapLayer : MapItemLayer, IFixedZOrderMapLayer
    {

        public ViewZoneItemsMapLayer(IGisMapModel model)
            : base(model, VideoOS.GisMapSharedData.Constants.PredefinedLayerSeedIds.ViewZoneLayerSeedId)
        {
            // Name is looked up in the en-US resources, while OverwrittenName uses the current UI
            // culture.
            Name = Strings.ResourceManager.GetString("ViewZoneItemsMapLayerName", new CultureInfo("en-US"));
            OverwrittenName = Strings.ResourceManager.GetString("ViewZoneItemsMapLayerName", model.UiContext.CurrentUICulture);
            RepositoryLoadState = LoadStates.DataReady;
        }

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            // Null throws. A datagram of another type reaches the base as null through the
            // as-cast.
            if (datagram == null) throw new ArgumentNullException("datagram");
            var resultDatagram = datagram as ViewZoneItemsLayerData;

            var result = await base.LoadAsync(resultDatagram, context);

            // After the base load the layer is marked DataReady, its children are checked, and it
            // is marked clean.
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            IsDirty = false;

            return result;
        }

        public override bool IsVisible
        {
            get
            {
                // Returns false when the model has no camera layer.
                return IsCameraLayerVisible && base.IsVisible;
            }
        }

        /// <summary>
        /// This layer's own visibility flag, without the camera-layer condition.
        /// </summary>
        public bool IsVisibleBase
        {
            get
            {
                return base.IsVisible;
            }
        }

        /// <summary>
        /// Requires a CameraItemsMapLayer in the model, because CameraMapLayer uses First() and
        /// throws InvalidOperationException if there is none.
        /// </summary>
        public void ResolveCameraLayerDependancy()
        {
            AddCameraMapLayerEventListener();
            OnPropertyChanged("IsVisible");
        }

        private void AddCameraMapLayerEventListener()
        {
            CameraMapLayer.PropertyChanged += CameraMapLayer_PropertyChanged;
        }

        private void RemoveCameraMapLayerEventListener()
        {
            var cameraLayer = Model.Layers.OfType<CameraItemsMapLayer>().FirstOrDefault();
            if (cameraLayer != null)
                cameraLayer.PropertyChanged -= CameraMapLayer_PropertyChanged;
        }

        private void CameraMapLayer_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsVisible")
                OnPropertyChanged("IsVisible");
        }

        public bool IsCameraLayerVisible
        {
            get
            {
                var first = Model.Layers.OfType<CameraItemsMapLayer>().FirstOrDefault();
                if (first != null)
                    return first.IsVisible;
                return false;
            }
        }

        public CameraItemsMapLayer CameraMapLayer
        {
            get
            {
                return Model.Layers.OfType<CameraItemsMapLayer>().First();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // A second Dispose call returns here.
            if (_disposed) return;

            if (disposing)
            {
                // Unsubscribes from the camera layer, which would otherwise keep this layer alive;
                // this is skipped when no camera layer is left in the model.
                this.RemoveCameraMapLayerEventListener();
            }
            base.Dispose(disposing);
        }

        public virtual IEnumerable<MapItem> ItemsFactory(IEnumerable<MapItem> dependableItems)
        {
            // Creates one ViewZoneMapItem per item, using that item's Id. Select is deferred, so
            // each enumeration creates new items.
            return dependableItems.Select(cam => new ViewZoneMapItem(this, cam.Id));
        }
    }
}

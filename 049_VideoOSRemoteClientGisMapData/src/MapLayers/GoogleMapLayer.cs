/*
 * Wraps the Google Maps background as a map layer that stores a chosen map type and tracks whether
 * a usable Google key exists. The constructor marks the layer as already loaded and subscribes to
 * the model's key manager. When either Google key option changes, KeyManager_KeyChangedEvent
 * recomputes IsDisabled, and IsDisabled raises IsDisabledChanged on each real change. LoadAsync
 * and Save carry MapType through GoogleMapLayerData on top of the base layer data. Dispose
 * detaches the key-change handler; until it runs, the key manager's event keeps a reference to
 * this layer.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;

using VideoOS.RemoteClient.GisMapData.Commands;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.Repositories;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.Constants;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.Utilities.Validation;
using VideoOS.Utilities;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(GoogleMapLayerData))]
    public class GoogleMapLayer : MapLayer, IFixedZOrderMapLayer, IDisableableFeature, IMapTypeSupportedMapLayer
    {
        /// <summary>
        /// Starts with an empty handler so IsDisabled can raise the event without a null check.
        /// </summary>
        public event EventHandler IsDisabledChanged = (a, b) => { };
        private GoogleMapsMapType _mapType;
        private static readonly Dictionary<int, string> _mapTypes = new Dictionary<int, string>
        {
            {(int)GoogleMapsMapType.RoadMap, Strings.GoogleMapTypeRoadMap},
            {(int)GoogleMapsMapType.Satellite, Strings.GoogleMapTypeSatellite},
            {(int)GoogleMapsMapType.Hybrid, Strings.GoogleMapTypeHybrid},
            {(int)GoogleMapsMapType.Terrain, Strings.GoogleMapTypeTerrain}
        };
        /// <summary>
        /// Nullable so that the first assignment, made in the constructor, always counts as a
        /// change, whether the key is valid or not.
        /// </summary>
        private bool? __isDisabled;
        private bool _disposed;

        public GoogleMapLayer(IGisMapModel model) : base(model)
        {
            // The default name is always read in en-US, whatever the user's UI culture; LoadAsync
            // may replace the shown name with a localized one.
            this.Name = Strings.ResourceManager.GetString("GoogleMapLayerName", new CultureInfo("en-US"));
            this.ItemsLoadState = LoadStates.DataReady;
            this.RepositoryLoadState = LoadStates.DataReady;

            this.Model.KeyManager.KeyChangedEvent += KeyManager_KeyChangedEvent;
            this.IsDisabled = !this.Model.KeyManager.IsGoogleKeyValid();
        }

        #region IMapTypeSupportedMapLayer Members
        [Datafield]
        public int MapType
        {
            get { return (int)_mapType; }
            set
            {
                // Values outside the enum fall back to RoadMap; a stored 99, for example, becomes
                // RoadMap rather than an undefined map type.
                var googleMapType = Enum.IsDefined(typeof(GoogleMapsMapType), value)
                    ? (GoogleMapsMapType)value
                    : GoogleMapsMapType.RoadMap;

                // OR-ing keeps an earlier dirty flag set when this assignment changes nothing.
                IsDirty |= SetProperty(ref _mapType, googleMapType, "MapType");
            }
        }

        public Dictionary<int, string> MapTypes
        {
            get { return _mapTypes; }
        }
        #endregion

        #region IPersistable Members

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            datagram.NullCheck();
            var data = datagram as GoogleMapLayerData;

            var result = await base.LoadAsync(data, context);
            MapType = data.MapType;
            // Only the predefined Google Maps layer, whose Id is derived from the fixed seed, gets
            // the localized background-layer name in the current UI culture.
            if (MakeLayerIdFromSeed(Model, PredefinedLayerSeedIds.GoogleMapsLayerSeedId) == this.Id)
            {
                this.OverwrittenName = Strings.ResourceManager.GetString("GeographicalBackgroundsLayerNameGoogleMap", context.CurrentUICulture);
            }
            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            // Cleared last because the MapType assignment above can mark the layer dirty, even
            // though it only restores saved state.
            IsDirty = false;
            return result;
        }

        public override object Save(UIContext uiContext)
        {
            var result = base.Save(uiContext) as GoogleMapLayerData;
            result.MapType = MapType;
            return result;
        }

        public bool IsDisabled
        {
            get { return __isDisabled ?? false; }
            set
            {
                if (__isDisabled != value)
                {
                    __isDisabled = value;
                    IsDisabledChanged(this, EventArgs.Empty);
                }
            }
        }

        private void KeyManager_KeyChangedEvent(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.GoogleStaticMapsApiKey) ||
                e.HasOptionChanged(OptionId.GoogleJavaScriptApiKey))
            {
                this.IsDisabled = !this.Model.KeyManager.IsGoogleKeyValid();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Prevents a second disposal and does no work on the finalizer path.
            if (_disposed || !disposing)
                return;

            _disposed = true;
            this.Model.KeyManager.KeyChangedEvent -= KeyManager_KeyChangedEvent;
            base.Dispose(disposing);
        }
        #endregion
    }
}

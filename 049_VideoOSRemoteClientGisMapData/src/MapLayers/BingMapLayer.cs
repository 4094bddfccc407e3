/*
 * Represents a Bing Maps background layer whose map type is saved and loaded through a datagram,
 * and whose disabled state follows whether the model's key manager holds a valid Bing key. The
 * constructor sets the first disabled state and subscribes to key changes. The handler recomputes
 * that state when the Bing key option changes, and Dispose unsubscribes. LoadAsync copies the map
 * type after the base load, and Save adds it to the datagram that the base builds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Layer;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapLayers
{
    [Datagram(typeof(BingMapLayerData))]
    public class BingMapLayer : MapLayer, IFixedZOrderMapLayer, IDisableableFeature, IMapTypeSupportedMapLayer
    {
        private BingMapsMapType _mapType;
        /// <summary>
        /// Static, so all instances share it; each enum value, stored as an int, maps to its
        /// localized display text, which is read once when the type initializes.
        /// </summary>
        private static Dictionary<int, string> _mapTypes = new Dictionary<int, string>()
        {
            {(int)BingMapsMapType.Road, Strings.BingMapTypeRoad},
            {(int)BingMapsMapType.Aerial, Strings.BingMapTypeAerial},
            {(int)BingMapsMapType.AerialWithLabels, Strings.BingMapTypeAerialWithLabels },
        };

        public BingMapLayer(IGisMapModel model) : base(model)
        {
            // The name is always taken in en-US; a display name in the UI culture is set
            // separately in LoadAsync, and only for the predefined layer.
            Name = Strings.ResourceManager.GetString("BingMapLayerName", new CultureInfo("en-US"));
            // The layer fetches no items or repository, so both load states start ready.
            ItemsLoadState = LoadStates.DataReady;
            RepositoryLoadState = LoadStates.DataReady;
            Model.KeyManager.KeyChangedEvent += KeyManager_KeyChangedEvent;
            // __isDisabled starts as null, so this first assignment raises IsDisabledChanged even
            // when the result is false, because null != false.
            IsDisabled = !Model.KeyManager.IsBingKeyValid();
        }

        [Datafield]
        public int MapType
        {
            get { return (int)_mapType; }
            set
            {
                // An undefined number falls back to Road; for example, a stored 99 loads as Road
                // rather than as an out-of-range enum value.
                var newValue = Enum.IsDefined(typeof(BingMapsMapType), value)
                    ? (BingMapsMapType)value
                    : BingMapsMapType.Road;

                // The result of SetProperty is ORed in, so a call that returns false never clears
                // an earlier dirty flag.
                IsDirty = IsDirty | SetProperty(ref _mapType, newValue, nameof(MapType));
            }
        }

        public Dictionary<int, string> MapTypes => _mapTypes;

        public override async Task<bool> LoadAsync(object datagram, UIContext context)
        {
            datagram.NullCheck("");
            var data = datagram as BingMapLayerData;
            var result = await base.LoadAsync(data, context);

            MapType = data.MapType;

            // Only the layer whose id equals the one derived from the Bing seed gets the localized
            // background name.
            if (MakeLayerIdFromSeed(Model, GisMapSharedData.Constants.PredefinedLayerSeedIds.BingMapsLayerSeedId) == Id)
            {
                OverwrittenName = Strings.ResourceManager.GetString(
                    nameof(Strings.GeographicalBackgroundsLayerNameBingMap),
                    context.CurrentUICulture);
            }

            LoadState = LoadStates.DataReady;
            CheckChildrenState();
            // The MapType assignment above may have set IsDirty, so it is reset here and a freshly
            // loaded layer starts clean.
            IsDirty = false;
            return result;
        }

        #region ISaveableItem

        public override object Save(UIContext uiContext)
        {
            var datagram = base.Save(uiContext) as BingMapLayerData;
            // The map type is the only value this class adds to the datagram that the base builds.
            datagram.MapType = MapType;
            return datagram;
        }

        #endregion

        #region IDisableableFeature

        private bool? __isDisabled;
        public event EventHandler IsDisabledChanged = delegate { };

        public bool IsDisabled
        {
            // A value that was never set (null) reads as not disabled.
            get => __isDisabled == true;
            set
            {
                if (__isDisabled != value)
                {
                    __isDisabled = value;
                    IsDisabledChanged.Invoke(this, EventArgs.Empty);
                }
            }
        }

        #endregion

        #region Event Handling

        private void KeyManager_KeyChangedEvent(object sender, OptionChangedEventArgs e)
        {
            // Other option changes are ignored; only the Bing key triggers a recheck of validity.
            if (e.HasOptionChanged(OptionId.BingMapsKey))
                IsDisabled = !Model.KeyManager.IsBingKeyValid();
        }

        #endregion

        #region IDisposable Support

        private bool _disposed;

        protected override void Dispose(bool disposing)
        {
            // The guard makes repeated calls no-ops and skips the work when disposing is false.
            if (_disposed || !disposing)
            {
                return;
            }

            _disposed = true;

            // Unsubscribing drops the key manager's reference to this layer, so this layer no
            // longer receives key-change events.
            Model.KeyManager.KeyChangedEvent -= KeyManager_KeyChangedEvent;

            base.Dispose(disposing);
        }

        #endregion
    }
}

/*
 * Holds a map's zoom limits and home location, and tracks unsaved changes in IsDirty. Load and
 * Save persist only ZoomMin, ZoomMax and any unrecognised data. The home location is stored as an
 * id plus a cached position and scale. Setting HomeLocationId looks the item up in the host's
 * location layer and copies its position and scale, or falls back to the fixed defaults when the
 * item is not found, then raises HomeLocationChanged. LoadInitialHomeLocation instead fetches the
 * location asynchronously from the host and updates the cached values without raising the event.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.DataContracts.Attributes;
using VideoOS.GisMapSharedData.DataContracts.Item;
using VideoOS.GisMapSharedData.DataContracts.Map;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.GisMapData.Settings
{
    [Datagram(typeof(MapSettingsData))]
    public class MapSettings : ViewModelBase, IMapSettings
    {
        /// <summary>
        /// A shared MapSettingsData instance whose ZoomMax and ZoomMin are both 1.
        /// </summary>
        public static MapSettingsData NotAnObject = new MapSettingsData{ZoomMax = 1, ZoomMin = 1 };

        private double _zoomMax;
        private double _zoomMin;
        private Guid _homeLocationId;

        [NotNull]
        public IGisMapModel Host { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MapSettings"/> class.
        /// </summary>
        /// <param name="hostMapModel">The host map model.</param>
        /// <exception cref="System.ArgumentNullException">hostMapModel</exception>
        public MapSettings(IGisMapModel hostMapModel)
        {
            // The host is required because every home-location lookup and LoadInitialHomeLocation
            // go through Host.
            if (hostMapModel == null)
            {
                throw new ArgumentNullException(nameof(hostMapModel));
            }

            Host = hostMapModel;
            // The defaults must be assigned before ResetHomeLocationToDefault, which copies them
            // into HomeLocationPosition and HomeLocationScale; in the reverse order the home
            // values would not receive them.
            DefaultLocationPosition = new MapPoint(0, 30, 0);
            DefaultLocationScale = 70000000;
            ResetHomeLocationToDefault();
        }

        #region IMapSettings Members

        [Datafield]
        public double ZoomMax
        {
            get => _zoomMax;
            // The compound OR keeps IsDirty true once a change has been recorded, so a later set
            // to the same value does not clear it; only Load and Save reset the flag.
            set => IsDirty |= SetProperty(ref _zoomMax, value);
        }

        [Datafield]
        public double ZoomMin
        {
            get => _zoomMin;
            set => IsDirty |= SetProperty(ref _zoomMin, value);
        }

        public Guid HomeLocationId
        {
            get => _homeLocationId;
            set
            {
                // The lookup and the event run only when SetProperty reports a new value, so
                // re-assigning the same id neither refreshes the cached position nor fires
                // HomeLocationChanged.
                if (SetProperty(ref _homeLocationId, value))
                {
                    var locationMapItem = GetLocationMapItemBy(_homeLocationId);
                    if (locationMapItem != null)
                    {
                        HomeLocationPosition = locationMapItem.Position;
                        HomeLocationScale = locationMapItem.Scale;
                    }
                    else
                    {
                        // Location doesn't exists anymore, so reset to Default
                        ResetHomeLocationToDefault();
                    }

                    // The event is raised in both branches, so listeners also hear about a
                    // fallback to the default location.
                    FireHomeLocationChanged();
                }
            }
        }

        [CanBeNull]
        private LocationMapItem GetLocationMapItemBy(Guid mapItemId)
        {
            // Only the first LocationItemsMapLayer that contains any items is searched. An id
            // present only in a later layer yields null, as does a host with no such non-empty
            // layer.
            var locationMapLayer = Host.Layers
                .OfType<LocationItemsMapLayer>()
                .FirstOrDefault(l => l.Items.Any());
            if (locationMapLayer == null)
            {
                return null;
            }

            var locationMapItem = locationMapLayer.Items
                .OfType<LocationMapItem>()
                .FirstOrDefault(i => i.Id == mapItemId);
            return locationMapItem;
        }

        public MapPoint HomeLocationPosition { get; set; }

        public double HomeLocationScale { get; set; }

        public MapPoint DefaultLocationPosition { get; private set; }

        public double DefaultLocationScale { get; private set; }

        public MapPoint CurrentLocation { get; set; }

        public double CurrentScale { get; set; }

        public Guid Id { get; private set; }

        public bool IsDirty { get; private set; }
        public DataProperty[] UnknownData { get; protected set; }

        public bool Load([NotNull] object datagram, UIContext context)
        {
            if (!(datagram is MapSettingsData data))
            {
                throw new ArgumentNullException(nameof(datagram));
            }

            // These assignments go through the setters, which may set IsDirty, so the flag is
            // cleared afterwards to mark the just-loaded state as unchanged.
            ZoomMin = data.ZoomMin;
            ZoomMax = data.ZoomMax;
            UnknownData = data.UnknownData;

            IsDirty = false;

            return true;
        }

        public object Save(UIContext context)
        {
            // UnknownData from the last Load is written back as is, so fields this class does not
            // read survive a load-save round trip; the home-location values are not part of the
            // saved data.
            var data = new MapSettingsData
            {
                ZoomMin = _zoomMin,
                ZoomMax = _zoomMax,
                UnknownData = UnknownData
            };

            IsDirty = false;

            return data;
        }

        public Version Version
        {
            get
            {
                return GisMapModel.ModelVersion;
            }
        }

        #endregion

        public async Task LoadInitialHomeLocation()
        {
            // A null result leaves the home position and scale as they were; unlike the
            // HomeLocationId setter, this path does not raise HomeLocationChanged.
            var location = await Host.LoadMapLocationByIdAsync(HomeLocationId);
            if (location != null)
            {
                HomeLocationScale = location.Scale;
                HomeLocationPosition = (MapPoint)location.Position;
            }
        }

        private void ResetHomeLocationToDefault()
        {
            HomeLocationPosition = DefaultLocationPosition;
            HomeLocationScale = DefaultLocationScale;
        }

        public event EventHandler HomeLocationChanged;

        private void FireHomeLocationChanged()
        {
            // The null-conditional call skips raising when there are no subscribers.
            HomeLocationChanged?.Invoke(this, new EventArgs());
        }
    }
}

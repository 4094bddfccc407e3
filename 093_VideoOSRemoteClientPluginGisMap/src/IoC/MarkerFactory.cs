/*
 * Creates the on-map marker for a point map item by reflection. A type from the marker assembly
 * matches when it derives from MapItemMarkerBase closed over the item's runtime type. A single
 * match is cached and instantiated with the overlay, item, extent manager and view model as
 * constructor arguments. No match gives null, and more than one match throws an exception that
 * lists the candidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.RemoteClient.GisMapData.Common.Reactive;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ViewModels;

namespace VideoOS.RemoteClient.Plugin.GisMap.IoC
{
    internal class MarkerFactory : IMarkerFactory
    {
        /// <summary>
        /// The assembly is scanned once, when the type is first used; only concrete classes are
        /// kept, since abstract markers cannot be instantiated.
        /// </summary>
        private static readonly Type[] _allTypesFromAssembly = typeof(MapItemMarkerBase<>)
            .Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract).ToArray();

        /// <summary>
        /// Static and shared by all instances; it holds only types that were the single match for
        /// some item type.
        /// </summary>
        private static readonly List<Type> _cachedMarkerTypes = new List<Type>();

        public MarkerBase CreateMarker(IPointMapItem mapItem, IItemsMapLayerOverlay hostOverlay,
            IThinkGeoMapExtentManager extentManager, IGisMapViewModel viewModel)
        {
            // Returns null when there is no marker type for the item, including DrarivelMapItem.
            // Callers must handle null.
            var t = GetMarkerTypeForMapItem(mapItem.GetType());
            // If the created object is not a MarkerBase, the as-cast leaves the result null as
            // well.
            MarkerBase markerObject = null;
            if (t != null)
                markerObject = Activator.CreateInstance(t, hostOverlay, mapItem, extentManager, viewModel) as MarkerBase;

            return markerObject;
        }

        private Type GetMarkerTypeForMapItem(Type mapItemType)
        {
            // DrarivelMapItem is excluded by type before any lookup, so it never gets a marker
            // even if a matching class exists.
            if (mapItemType == typeof(DrarivelMapItem))
                return null;

            // For a CameraMapItem this builds MapItemMarkerBase<CameraMapItem>; IsSubclassOf then
            // matches classes that derive from it directly or through intermediate classes.
            var superMarkerType = typeof(MapItemMarkerBase<>).MakeGenericType(mapItemType);
            var type = _cachedMarkerTypes.Where(t => t.IsSubclassOf(superMarkerType)).FirstOrDefault();
            // A miss in the cache falls back to the full scan; an item type with no marker is not
            // cached, so every call for it scans again.
            if (type == null)
            {
                var types = _allTypesFromAssembly.Where(t => t.IsSubclassOf(superMarkerType));
                // The Where query is deferred, so each Count() and First() enumerates the type
                // array again.
                if (types.Count() == 1)
                {
                    type = types.First();
                    _cachedMarkerTypes.Add(type);
                }
                else if (types.Count() == 0)
                {
                    type = null;
                }
                else
                {
                    ReportMultipleMarkersForMapItem(mapItemType, types);
                }
            }

            return type;
        }

        /// <summary>
        /// Collects the full name of every conflicting marker, one per line, and always throws; it
        /// never returns normally.
        /// </summary>
        private void ReportMultipleMarkersForMapItem(Type mapItemType, IEnumerable<Type> markerTypes)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var markerType in markerTypes)
            {
                sb.AppendLine(markerType.FullName);
            }

            throw new Exception(
                $"There are more than 1 marker defined for this map item type: '{mapItemType.FullName}'. Markers:\n{sb.ToString()}");
        }
    }
}

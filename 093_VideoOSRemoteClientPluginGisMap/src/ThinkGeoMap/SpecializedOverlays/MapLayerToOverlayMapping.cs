/*
 * Chooses the overlay that draws a given map layer. A static table keys on the layer's exact
 * runtime type and lists one or more overlay types. CanHandleMapLayer filters layers by that table
 * and by a server and license check. Callers should call it first, because the other members index
 * the table directly and throw for an unlisted type. GetOverlayFromMapLayer creates the overlay
 * through Activator, picking by scale when a layer lists several, and both it and
 * GetOverlayTypeFromMapLayer swap a geographic shapefile layer to WorldMapOverlay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.MapLayers.AccessControl;
using VideoOS.RemoteClient.GisMapData.MapLayers.Cameras;
using VideoOS.RemoteClient.GisMapData.MapLayers.Inputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.LegacyLinks;
using VideoOS.RemoteClient.GisMapData.MapLayers.Links;
using VideoOS.RemoteClient.GisMapData.MapLayers.Locations;
using VideoOS.RemoteClient.GisMapData.MapLayers.Microphones;
using VideoOS.RemoteClient.GisMapData.MapLayers.Outputs;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays;
using VideoOS.Platform;
using VideoOS.Platform.License;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays
{
    internal static class MapLayerToOverlayMapping
    {
        // put here the relation between MapLayer and IMapLayerOverlay
        private static Dictionary<Type, Type[]> _mappingDictionary = new Dictionary<Type, Type[]>
            {
                { typeof(BingMapLayer), new[] { typeof(BingOverlay) } },
                { typeof(CadMapLayer), new[] { typeof(CadOverlay) } },
                { typeof(CameraItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(InputItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(OutputItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(MicrophoneItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(GoogleMapLayer), new[] { typeof(GoogleOverlay) } },
                { typeof(ImageMapLayer), new[] { typeof(ImageOverlay) } },
                { typeof(LinkItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(LegacyLinkItemsMapLayer), new[] { typeof(MapItemsOverlay) } },
                { typeof(OpenStreetMapLayer), new[]{typeof(OpenStreetMapLayerOverlay), typeof(OpenStreetMapSimpleOverlay)} },
                { typeof(ShapeFileMapLayer), new[] { typeof(ShapeFileOverlay) } },
                { typeof(ViewZoneItemsMapLayer), new[] { typeof(ViewZoneOverlay) } },
                {typeof(LocationItemsMapLayer),new[] { typeof(MapItemsOverlay) }},
                { typeof(BuildingMapLayer), new[] { typeof(BuildingOverlay) } },
                { typeof(DrarivelItemsMapLayer), new[] { typeof(DrarivelItemOverlay) } },
                {typeof(AccessUnitMapLayer),new[] { typeof(MapItemsOverlay) }}
            };

        private static IMapLayerOverlay InstanciateRelavantType(MapLayer mapLayer, double desiredScale)
        {
            // The lookup uses the exact type, so a subclass of a listed layer is not found, and an
            // unlisted type throws KeyNotFoundException.
            var targetTypes = _mappingDictionary[mapLayer.GetType()];
            if (targetTypes.Length == 1)
            {
                return (IMapLayerOverlay)Activator.CreateInstance(targetTypes[0]);
            }

            // Select is lazy, so instances are created one at a time only until FirstOrDefault
            // finds a match. OfType drops any type that does not implement IScaleDependentOverlay.
            var scaleDependentInstanciableTypes = targetTypes.Select(x => (IMapLayerOverlay)Activator.CreateInstance(x))
                                                .OfType<IScaleDependentOverlay>();
            // Both bounds are inclusive: with a desired scale of 5000, an overlay whose
            // MinimumScale is 1000 and MaximumScale is 5000 matches.
            IScaleDependentOverlay bestMatch =
                scaleDependentInstanciableTypes.FirstOrDefault(x => x.MaximumScale >= desiredScale
                                                                    && x.MinimumScale <= desiredScale);
            // When no scale range fits, a fresh instance of the first listed type is returned.
            return bestMatch as IMapLayerOverlay ?? (IMapLayerOverlay)Activator.CreateInstance(targetTypes[0]);
        }

        public static bool CanHandleMapLayer(MapLayer mapLayer)
        {
            // The flag counts as missing when the instance, license or flag list is null, since
            // only an explicit true passes.
            var isMapLayerNotAvailable = MapUpdateVersionHelper.IsServerNewerThan24R1() && EnvironmentManager.Instance?.SystemLicense?.FeatureFlags?.Contains("SmartMapOtherProviders") != true;
            if (isMapLayerNotAvailable)
            {
                // Here `is` also matches subclasses of these three layer types.
                if (mapLayer is BingMapLayer || mapLayer is CadMapLayer || mapLayer is GoogleMapLayer)
                {
                    return false;
                }
            }
            return _mappingDictionary.ContainsKey(mapLayer.GetType());
        }

        public static Type GetOverlayTypeFromMapLayer(MapLayer mapLayer)
        {
            var overlayType = _mappingDictionary[mapLayer.GetType()];

            // Only the first listed type is checked, so for OpenStreetMapLayer this reports
            // OpenStreetMapLayerOverlay whatever the scale.
            if (overlayType[0] == typeof(ShapeFileOverlay) && mapLayer.IsGeographic)
            {
                return typeof(WorldMapOverlay);
            }

            return overlayType[0];
        }

        public static IMapLayerOverlay GetOverlayFromMapLayer(MapLayer mapLayer, double desiredScale)
        {
            var overlay = InstanciateRelavantType(mapLayer, desiredScale);

            // The shapefile instance is discarded and replaced when the layer is geographic,
            // giving the same result as GetOverlayTypeFromMapLayer.
            if (overlay is ShapeFileOverlay && mapLayer.IsGeographic)
            {
                overlay = (IMapLayerOverlay)Activator.CreateInstance(typeof(WorldMapOverlay));
            }

            return overlay;
        }
    }
}

/*
 * Draws camera view zones as semi-transparent filled WPF paths, either field-of-view wedges or
 * full circles, on an inner canvas placed in the overlay canvas. DrawAsyncCore gathers camera
 * items from the camera layer's clusters in the current extent and passes them to DrawViewZones.
 * On regular and zoom refreshes DrawViewZones builds a new inner canvas, while panning only shifts
 * the existing one, and beyond scale 25000 everything is cleared. A dictionary keyed by item id
 * string maps each drawn path, so the add, update and remove handlers can change single shapes
 * without a full redraw. Geometry is built in screen pixels from each zone's position, direction,
 * field of view and depth, scaled by a pixels-per-meter factor recomputed on each full redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Common.Indexer;
using VideoOS.RemoteClient.GisMapData.MapItems.Buildings;
using VideoOS.RemoteClient.GisMapData.MapItems.Cameras;
using VideoOS.RemoteClient.GisMapData.MapItems.ViewZones;
using VideoOS.RemoteClient.GisMapData.MapLayers.ViewZones;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Markers;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.UI.Common.WPF.Annotations;
using Color = System.Windows.Media.Color;
using ColorConverter = System.Windows.Media.ColorConverter;
using Geometry = System.Windows.Media.Geometry;
using Path = System.Windows.Shapes.Path;
using Point = System.Windows.Point;
using Size = System.Windows.Size;
using SolidColorBrush = System.Windows.Media.SolidColorBrush;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Overlays
{
    public class ViewZoneOverlay : Overlay, IItemsMapLayerOverlay
    {
        private ViewZoneItemsMapLayer _viewZoneItemsMapLayer;
        private IThinkGeoOverlaysManager _host;

        private MapLayerHandler _mapLayerHandler;
        private MapItemsHandler _mapItemsHandler;

        /// <summary>
        /// Holds only paths currently on the inner canvas; it is cleared whenever that canvas is
        /// rebuilt or removed, and adding an id that is already present throws.
        /// </summary>
        private readonly Dictionary<string, Path> _viewZoneDictionary = new Dictionary<string, Path>();
        /// <summary>
        /// One brush shared by every view-zone path; the ARGB string gives a partly transparent
        /// fill.
        /// </summary>
        private readonly SolidColorBrush _fillColorViewZone = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#6400D6BF"));

        public bool IsSupported_DrawnEvent => false;

        public bool IsRendered => true;

        /// <summary>
        /// Reads the layer, so it is valid only after TryInitAsync has set it.
        /// </summary>
        public Guid OverlayId => _viewZoneItemsMapLayer.Id;

        public IThinkGeoOverlaysManager Host => _host;

        public IThinkGeoMapExtentManager MapExtentManager => Host.MapControl.MapExtentManager;

        /// <summary>
        /// Set only by UpdatePixelsPerMeter; it stays 0 until the layer holds a view zone with
        /// positive depth, so earlier zones get zero-sized geometry.
        /// </summary>
        private double _pixelsPerMeter;
        /// <summary>
        /// Extent of the last full redraw, used as the reference point when panning shifts the
        /// canvas.
        /// </summary>
        private RectangleShape _previousRedrawExtent;
        protected bool _disposed;

        /// <summary>
        /// Must run before the other members, which all read the layer or host; the layer is
        /// expected to be a ViewZoneItemsMapLayer, and the result is always a completed true.
        /// </summary>
        public Task<bool> TryInitAsync(
            [NotNull] IThinkGeoOverlaysManager host,
            VideoOS.RemoteClient.GisMapData.Interfaces.IMapLayer mapLayer)
        {
            _viewZoneItemsMapLayer = mapLayer as ViewZoneItemsMapLayer;
            _host = host;
            Name = _viewZoneItemsMapLayer.Name;
            // Both handlers receive this overlay and are disposed in Dispose.
            _mapLayerHandler = new MapLayerHandler(_viewZoneItemsMapLayer, this);
            _mapItemsHandler = new MapItemsHandler(_viewZoneItemsMapLayer, this);

            return Task.FromResult(true);
        }

        public VideoOS.RemoteClient.GisMapData.Interfaces.IGisMapModel Model => Host.HostController.Model;

        /// <summary>
        /// A new empty collection on every access; this overlay shows no markers.
        /// </summary>
        public GeoCollection<Marker> Markers => new GeoCollection<Marker>();

        public bool OnMarkerSelected(IMarker marker, VideoOS.RemoteClient.GisMapData.Common.SelectionOptions options)
        {
            return false;
        }

        /// <summary>
        /// Draws only once a full redraw has put the inner canvas in place; before that, nothing is
        /// drawn but true is still returned. The geometry uses the current meter extent and the
        /// last computed pixels-per-meter factor.
        /// </summary>
        public bool TryAddItem(VideoOS.RemoteClient.GisMapData.Interfaces.IMapItem mapItem)
        {
            System.Windows.Controls.Canvas canvasToDrawOn = OverlayCanvas.Children.OfType<System.Windows.Controls.Canvas>().FirstOrDefault();

            if (canvasToDrawOn != null)
            {
                var geometry = this.CreateViewZoneGeometry(MapExtentManager.CurrentExtentInMeters, mapItem as ViewZoneMapItem);
                Path viewZoneIndicator = new Path
                {
                    Data = geometry,
                    Fill = _fillColorViewZone
                };

                _viewZoneDictionary.Add(mapItem.Id.IdString(), viewZoneIndicator);
                canvasToDrawOn.Children.Add(viewZoneIndicator);
            }

            return true;
        }

        /// <summary>
        /// Only items already drawn are updated; any property change rebuilds the geometry and
        /// swaps it into the existing path, keeping the path's place on the canvas. A non-view-zone
        /// item throws at the cast.
        /// </summary>
        public void HandleUpdateItem(VideoOS.RemoteClient.GisMapData.Interfaces.IMapItem mapItem, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_viewZoneDictionary.ContainsKey(mapItem.Id.IdString()))
            {
                var viewZoneIndicator = _viewZoneDictionary[mapItem.Id.IdString()];
                var viewZone = (ViewZoneMapItem)mapItem;
                var geometry = this.CreateViewZoneGeometry(MapExtentManager.CurrentExtentInMeters, viewZone);
                viewZoneIndicator.Data = geometry;
            }
        }

        /// <summary>
        /// Unknown ids are ignored; the dictionary entry is dropped only together with its path,
        /// when the canvas is found.
        /// </summary>
        public void HandleRemoveItem(VideoOS.RemoteClient.GisMapData.Interfaces.IMapItem mapItem)
        {
            string id = mapItem.Id.IdString();

            if (!_viewZoneDictionary.ContainsKey(id))
            {
                return;
            }

            var viewZone = _viewZoneDictionary[id];
            var canvasToDrawOn = OverlayCanvas.Children.OfType<System.Windows.Controls.Canvas>().FirstOrDefault();

            if (canvasToDrawOn is not null && viewZone is not null)
            {
                canvasToDrawOn.Children.Remove(viewZone);
                _viewZoneDictionary.Remove(id);
            }
        }

        /// <summary>
        /// Z-order, move-to-top and deselection have no effect for view zones.
        /// </summary>
        public int GetNextTopMostZIndex() => 0;
        public void MoveToTop(string id)
        {
        }

        public void OnAllItemsDeselected()
        {
        }

        public Task OnMapLayerUpdatedAsync(string changedProperty)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Cancels any draw in progress through the shared token handler before refreshing with the
        /// new token.
        /// </summary>
        public async Task RequestRefreshAsync()
        {
            CancellationTokenHandler.CancelToken();
            await RefreshAsync(CancellationTokenHandler.Token);
        }

        protected override Task DrawAsyncCore(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType, CancellationToken cancellationToken)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                return Task.CompletedTask;
            }

            var buildingsInExtentManager = Host.HostController.ViewModel.BuildingsInExtentManager;
            // View zones follow the camera layer's clustering for the current extent, scale and
            // buildings, so a camera hidden inside a cluster gets no view zone.
            List<ClusterData> itemsToDraw = _viewZoneItemsMapLayer.CameraMapLayer.GetClusters(MapExtentManager.CurrentExtent, MapExtentManager.CurrentScale, buildingsInExtentManager.BuildingsInExtent.Keys.ToList(), buildingsInExtentManager.BuildingsInExtentNotRender);
            if (!itemsToDraw.Any())
            {
                return Task.CompletedTask;
            }

            List<VideoOS.RemoteClient.GisMapData.Interfaces.IPointMapItem> itemsToDrawAtCurrentScale = new List<VideoOS.RemoteClient.GisMapData.Interfaces.IPointMapItem>();
            foreach (var clusterData in itemsToDraw)
            {
                foreach (var cluster in clusterData.MapItemClusters.Values)
                {
                    // When clustering applies, every item of a non-indexed cell is kept, but an
                    // indexed cell contributes its item only if it holds exactly one; below the
                    // clustering scale, every item in every cluster is kept.
                    if (ShouldClusterAtCurrentScale)
                    {
                        if (cluster.Cell == IndexCell.NotIndexed)
                        {
                            itemsToDrawAtCurrentScale.AddRange(cluster.MapItems);
                        }
                        else
                        {
                            if (cluster.MapItems.Count == 1)
                            {
                                itemsToDrawAtCurrentScale.Add(cluster.MapItems.First());
                            }
                        }
                    }
                    else
                    {
                        itemsToDrawAtCurrentScale.AddRange(cluster.MapItems);
                    }
                }
                // Items excluded from clustering are drawn at every scale.
                itemsToDrawAtCurrentScale.AddRange(clusterData.ExcludedItems);
            }

            // Non-camera point items are dropped, and Distinct removes cameras that appear in more
            // than one list.
            DrawViewZones(targetExtent, overlayRefreshType, itemsToDrawAtCurrentScale.OfType<CameraMapItem>().Distinct());
            return Task.CompletedTask;
        }

        /// <summary>
        /// A larger scale value means the map is zoomed further out.
        /// </summary>
        public bool ShouldClusterAtCurrentScale => MapExtentManager.CurrentScale > VideoOS.Shared.ClientApplicationConfiguration.SmartMap_Clustering_MinimumScaleToCluster;

        internal void DrawViewZones(RectangleShape targetExtent, OverlayRefreshType overlayRefreshType,
            IEnumerable<CameraMapItem> itemsInExtent)
        {
            // Beyond this scale no view zones are shown; with the inner canvas gone, TryAddItem
            // also draws nothing until a full redraw.
            if (MapExtentManager.CurrentScale > 25000)
            {
                OverlayCanvas.Children.Clear();
                _viewZoneDictionary.Clear();
                return;
            }

            // Panning does not rebuild; the canvas moves by the screen offset between the last
            // redraw's upper-left corner and the target's. For example, (120, 40) and (100, 50)
            // give a translation of (20, -10). Each offset is measured from the last full redraw,
            // so the new transform replaces the old one rather than adding to it.
            if (overlayRefreshType == OverlayRefreshType.Panning)
            {
                System.Windows.Controls.Canvas canvasToDrawOn = OverlayCanvas.Children.OfType<System.Windows.Controls.Canvas>().FirstOrDefault();
                if (canvasToDrawOn != null)
                {
                    var previousUpperLeft = MapExtentManager.WorldPointToScreenPoint(MapExtentManager.CurrentExtentInMeters, _previousRedrawExtent.UpperLeftPoint);
                    var currentUpperLeft = MapExtentManager.WorldPointToScreenPoint(targetExtent, targetExtent.UpperLeftPoint);
                    var diff = new Point
                    {
                        X = previousUpperLeft.X - currentUpperLeft.X,
                        Y = previousUpperLeft.Y - currentUpperLeft.Y
                    };
                    canvasToDrawOn.RenderTransform = new System.Windows.Media.TranslateTransform(diff.X, diff.Y);
                }

                return;
            }

            // Other refresh types leave the canvas unchanged. A new canvas is built and swapped
            // in, which also drops any panning transform.
            if (overlayRefreshType == OverlayRefreshType.Regular || overlayRefreshType == OverlayRefreshType.Zooming)
            {
                IEnumerable<ViewZoneMapItem> itemsToDraw = GetViewZoneItemsToDraw(itemsInExtent);
                // Must come before building geometry, which scales view depth by this factor.
                UpdatePixelsPerMeter(targetExtent);

                var viewZoneOverlay = new System.Windows.Controls.Canvas();
                _viewZoneDictionary.Clear();
                foreach (var item in itemsToDraw)
                {
                    var geometry = CreateViewZoneGeometry(targetExtent, item);
                    Path viewZoneIndicator = new Path
                    {
                        Data = geometry,
                        Fill = _fillColorViewZone
                    };

                    // Two active zones with the same id make this Add throw.
                    _viewZoneDictionary.Add(item.Id.IdString(), viewZoneIndicator);
                    viewZoneOverlay.Children.Add(viewZoneIndicator);
                }

                OverlayCanvas.Children.Clear();
                OverlayCanvas.Children.Add(viewZoneOverlay);
                // Becomes the reference for later panning offsets.
                _previousRedrawExtent = targetExtent;
            }
        }

        private static IEnumerable<ViewZoneMapItem> GetViewZoneItemsToDraw(IEnumerable<CameraMapItem> itemsToDraw)
        {
            // Each camera contributes only its active view zone, and cameras without one
            // contribute nothing.
            return itemsToDraw.Where(c => c.ActiveViewZone is not null).Select(cam => cam.ActiveViewZone);
        }

        private Geometry CreateViewZoneGeometry(RectangleShape currentExtentInMeters,
            ViewZoneMapItem mapItem)
        {
            // Angles are in radians; a field of view within 1e-6 of 2π, or above it, is drawn as a
            // full circle.
            if (2 * Math.PI - mapItem.FieldOfView < 0.000001)
            {
                return Create360ViewZoneGeometry(currentExtentInMeters, mapItem);
            }

            // The wedge starts at the camera's screen point, runs straight to the left corner,
            // arcs clockwise to the right corner at the view-depth radius, then returns to the
            // start.
            Point start = MapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, mapItem.Position);
            var viewDirectionLeft = mapItem.ViewDirection + mapItem.FieldOfView / 2;
            var viewDepthInScreenSpace = mapItem.ViewDepth * _pixelsPerMeter;
            var leftCornerPoint = CalculateLeftCornerPoint(mapItem, viewDepthInScreenSpace);
            var rightCornerPoint = CalculateRightCornerPoint(mapItem, viewDepthInScreenSpace);

            // Corners are computed around the origin with Y up, while screen Y grows downward;
            // flipping Y and then adding the start point places them on screen.
            leftCornerPoint.Y = -leftCornerPoint.Y;
            rightCornerPoint.Y = -rightCornerPoint.Y;
            leftCornerPoint = new Point(leftCornerPoint.X + start.X, leftCornerPoint.Y + start.Y);
            rightCornerPoint = new Point(rightCornerPoint.X + start.X, rightCornerPoint.Y + start.Y);

            var figure = new System.Windows.Media.PathFigure { StartPoint = start, IsFilled = true};
            figure.Segments = new System.Windows.Media.PathSegmentCollection();
            // Edges are unstroked and the path sets no stroke, so the zone shows only as fill.
            System.Windows.Media.LineSegment lineSegment = new System.Windows.Media.LineSegment(leftCornerPoint, false);
            // IsLargeArc makes fields wider than π take the longer way round; for example, 1.5π
            // sweeps three quarters of the circle.
            System.Windows.Media.ArcSegment arcSegment = new System.Windows.Media.ArcSegment
            {
                Point = rightCornerPoint,
                SweepDirection = System.Windows.Media.SweepDirection.Clockwise,
                Size = new Size(viewDepthInScreenSpace, viewDepthInScreenSpace),
                IsLargeArc = mapItem.FieldOfView > Math.PI,
                IsSmoothJoin = true
            };
            System.Windows.Media.LineSegment lineSegmentMiddle = new System.Windows.Media.LineSegment(start, false);
            figure.Segments.Add(lineSegment);
            figure.Segments.Add(arcSegment);
            figure.Segments.Add(lineSegmentMiddle);
            System.Windows.Media.PathGeometry pathGeometry = new System.Windows.Media.PathGeometry();
            pathGeometry.Figures = new System.Windows.Media.PathFigureCollection();
            pathGeometry.Figures.Add(figure);
            return pathGeometry;
        }

        private Geometry Create360ViewZoneGeometry(RectangleShape currentExtentInMeters,
            ViewZoneMapItem mapItem)
        {
            // A full-circle zone is a circle centred on the camera, whose radius is the view depth
            // in pixels.
            var viewDepthInScreenSpace = mapItem.ViewDepth * _pixelsPerMeter;

            return new System.Windows.Media.EllipseGeometry(MapExtentManager.WorldGisPointToScreenPoint(currentExtentInMeters, mapItem.Position), viewDepthInScreenSpace, viewDepthInScreenSpace);
        }

        private Point CalculateLeftCornerPoint(ViewZoneMapItem mapItem, double viewDepthInScreenSpace)
        {
            // The left edge lies half the field of view counter-clockwise from the direction; for
            // example, a direction of 1.0 with a field of 0.6 gives 1.3.
            var viewDirectionLeft = mapItem.ViewDirection + mapItem.FieldOfView / 2;
            return MathHelper.PointOnCirclePerimeterRadians(viewDepthInScreenSpace, new Point(0, 0), viewDirectionLeft);
        }

        private Point CalculateRightCornerPoint(ViewZoneMapItem mapItem, double viewDepthInScreenSpace)
        {
            // The right edge lies half the field clockwise; the same example gives 0.7.
            var viewDirectionRight = mapItem.ViewDirection - mapItem.FieldOfView / 2;
            return MathHelper.PointOnCirclePerimeterRadians(viewDepthInScreenSpace, new Point(0, 0), viewDirectionRight);
        }

        /// <summary>
        /// Takes the first layer item with positive depth, projects its position to Bing meters,
        /// places a second point ViewDepth meters further along Y, and divides their screen
        /// distance by the depth. For example, a depth of 50 m that spans 100 px gives 2 px/m. One
        /// factor serves every zone, and if no item qualifies the previous value is kept.
        /// </summary>
        private void UpdatePixelsPerMeter(RectangleShape currentExtentInMeters)
        {
            var viewZoneMapItem = _viewZoneItemsMapLayer.Items.FirstOrDefault(mi => mi is ViewZoneMapItem viewZone && viewZone.ViewDepth > 0) as ViewZoneMapItem;
            if (viewZoneMapItem != null)
            {
                var viewZoneAreaZeroPoint = viewZoneMapItem.Position.FromLatLongToBing();
                var viewZoneAreaOnePoint = new PointShape(viewZoneAreaZeroPoint.X, viewZoneAreaZeroPoint.Y + viewZoneMapItem.ViewDepth);
                float carMarkerScreenLength = MapExtentManager.GetScreenDistanceBetweenTwoWorldPoints(currentExtentInMeters, viewZoneAreaZeroPoint, viewZoneAreaOnePoint);
                _pixelsPerMeter = carMarkerScreenLength / viewZoneMapItem.ViewDepth;
            }
        }

        /// <summary>
        /// Runs once and only for managed disposal: it disposes the handlers, drops the layer, then
        /// disposes the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed) return;
            if (!disposing) return;
            _disposed = true;

            _mapItemsHandler.Dispose();
            _mapLayerHandler.Dispose();
            _viewZoneItemsMapLayer = null;
            base.Dispose(disposing);
        }
    }
}

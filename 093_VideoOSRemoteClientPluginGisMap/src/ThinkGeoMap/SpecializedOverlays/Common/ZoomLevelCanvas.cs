/*
 * A canvas holding the tiles of one OSM zoom level. TilesInMemory caches the tiles.
 * AdjustWorldPostion clears the visible children and re-adds every cached tile that overlaps the
 * given extent in column/row units, each placed at 256 pixels per tile relative to the extent's
 * top-left. SetIsScaled picks the bitmap scaling mode to use while the level is drawn scaled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VideoOS.RemoteClient.GisMapData.Common;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Common
{
    public class ZoomLevelCanvas : Canvas
    {
        private const int _tileHeight = 256;
        private const int _tileWidth = 256;

        /// <summary>
        /// Cache of this level's tiles, keyed by a pair of ints. Visibility filtering uses each
        /// tile's own Column and Row, not the key.
        /// </summary>
        public Dictionary<Tuple<int, int>, TileImage> TilesInMemory { get; } = new Dictionary<Tuple<int, int>, TileImage>();

        public ZoomLevelCanvas(int osmZoomLevelNumber, double snappedOsmScale)
        {
            SnapsToDevicePixels = true;
            UseLayoutRounding = false;
            OsmZoomLevelNumber = osmZoomLevelNumber;
            Scale = snappedOsmScale;
        }

        public void SetIsScaled(bool isScaled)
        {
            // A scaled level uses low-quality scaling. An unscaled one uses nearest-neighbour, so
            // tile pixels map to screen pixels without smoothing.
            if (isScaled)
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.LowQuality);
            else
                RenderOptions.SetBitmapScalingMode(this, BitmapScalingMode.NearestNeighbor);
        }

        public int OsmZoomLevelNumber { get; }

        public double Scale { get; }


        /// <summary>
        /// The fractional column (X) and row (Y) at the canvas's top-left corner.
        /// </summary>
        public Point WorldPositionAsColumnRow { get; set; }

        internal void AdjustWorldPostion(Rect extentAsColumnRow)
        {
            // This is set before tiles are added because AddTileToCanvas positions tiles relative
            // to it.
            WorldPositionAsColumnRow = extentAsColumnRow.TopLeft;
            
            Children.Clear();
            // Despite the local names, the X bounds end up filtering Column and the Y bounds
            // filter Row through the parameter order. Floor and ceiling keep partly visible tiles:
            // X 2.3 to 5.1 selects columns 2 to 6.
            int startRow = (int)Math.Floor(extentAsColumnRow.TopLeft.X);
            int startColumn = (int)Math.Floor(extentAsColumnRow.TopLeft.Y);
            int endRow = (int)Math.Ceiling(extentAsColumnRow.BottomRight.X);
            int endColumn = (int)Math.Ceiling(extentAsColumnRow.BottomRight.Y);
            GetTilesFromMemory(startRow, startColumn, endRow, endColumn).ForEach(tile => AddTileToCanvas(tile));
        }

        private IEnumerable<TileImage> GetTilesFromMemory(int startColum, int startRow, int endColumn, int endRow)
        {
            return TilesInMemory
                .Values
                .Where(tile => tile.Column >= startColum
                               && tile.Column <= endColumn
                               && tile.Row >= startRow
                               && tile.Row <= endRow);
        }

        internal void AddTileToCanvas(TileImage tile)
        {
            // A tile already on the canvas keeps its position and is not added again.
            if (Children.Contains(tile))
                return; // Don't add twice;
            // Offsets come from the fractional top-left. Column 3 with X 2.3 gives left = 0.7 ×
            // 256 = 179.2 pixels.
            Canvas.SetLeft(tile, (tile.Column - this.WorldPositionAsColumnRow.X) * _tileWidth);
            Canvas.SetTop(tile, (tile.Row - this.WorldPositionAsColumnRow.Y) * _tileHeight);
            Children.Add(tile);
        }

        internal bool HasAnyImages()
        {
            // Only tiles currently on the canvas are checked, not the whole cache.
            foreach (var tile in Children.OfType<TileImage>())
            {
                if (tile.HasImage)
                    return true;
            }
            return false;
        }
    }
}

// Stand-in for the layers, tiles and images of ThinkGeo.Core: they keep their settings and extents and
// read or fetch no map data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace ThinkGeo.Core
{
    public enum BingMapsMapType
    {
        Road,
        Aerial,
        AerialWithLabels,
        Hybrid,
        CanvasLight
    }

    public enum GoogleMapsMapType
    {
        RoadMap,
        Satellite,
        Hybrid,
        Terrain
    }

    /// <summary>A map layer; it is opened before it is drawn and closed after.</summary>
    public abstract class Layer
    {
        public string Name { get; set; }

        public bool IsVisible { get; set; } = true;

        public bool IsOpen { get; private set; }

        public void Open()
        {
            OpenCore();
            IsOpen = true;
        }

        public void Close()
        {
            CloseCore();
            IsOpen = false;
        }

        protected virtual void OpenCore()
        {
        }

        protected virtual void CloseCore()
        {
        }
    }

    /// <summary>A layer of features with a projection converter between its data and the map.</summary>
    public class FeatureLayer : Layer
    {
        public ProjectionConverter FeatureSourceProjectionConverter { get; set; }
    }

    public class InMemoryFeatureLayer : FeatureLayer
    {
    }

    public class ShapeFileFeatureLayer : FeatureLayer
    {
        public ShapeFileFeatureLayer()
        {
        }

        public ShapeFileFeatureLayer(string shapePathFilename)
        {
            ShapePathFilename = shapePathFilename;
        }

        public string ShapePathFilename { get; set; }
    }

    public class CadFeatureLayer : FeatureLayer
    {
        public CadFeatureLayer()
        {
        }

        public CadFeatureLayer(string cadPathFilename)
        {
            CadPathFilename = cadPathFilename;
        }

        public string CadPathFilename { get; set; }
    }

    /// <summary>Bing Maps tiles; nothing is fetched.</summary>
    public class BingMapsAsyncLayer : Layer
    {
        public BingMapsAsyncLayer()
        {
        }

        public BingMapsAsyncLayer(string applicationId, BingMapsMapType mapType)
        {
            ApplicationId = applicationId;
            MapType = mapType;
        }

        public string ApplicationId { get; set; }

        public BingMapsMapType MapType { get; set; }
    }

    /// <summary>Raster tiles of an XYZ tile server; the layer builds the tile URIs and fetches none.</summary>
    public class WebRasterXyzTileAsyncLayer : Layer
    {
        public Task<string> GetImageUriAsync(int zoomLevel, long x, long y, float resolutionFactor)
            => GetImageUriAsyncCore(zoomLevel, x, y, resolutionFactor);

        protected virtual Task<string> GetImageUriAsyncCore(int zoomLevel, long x, long y, float resolutionFactor)
            => Task.FromResult<string>(null);
    }

    /// <summary>A cell of a tile matrix: its row, column and extent.</summary>
    public class MatrixCell
    {
        public MatrixCell(long row, long column, RectangleShape boundingBox)
        {
            Row = row;
            Column = column;
            BoundingBox = boundingBox;
        }

        public long Row { get; }

        public long Column { get; }

        public RectangleShape BoundingBox { get; }
    }

    /// <summary>The tiles of one scale over an extent.</summary>
    public class TileMatrix
    {
        public TileMatrix(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; }
    }

    /// <summary>A cache of drawn tiles.</summary>
    public abstract class TileCache
    {
        public string CacheId { get; set; }
    }

    /// <summary>A tile cache in a folder.</summary>
    public class FileRasterTileCache : TileCache
    {
        public FileRasterTileCache()
        {
        }

        public FileRasterTileCache(string cacheDirectory, string cacheId)
        {
            CacheDirectory = cacheDirectory;
            CacheId = cacheId;
        }

        public string CacheDirectory { get; set; }
    }

    /// <summary>An image that a layer draws.</summary>
    public class GeoImage : IDisposable
    {
        public GeoImage(Stream imageStream)
        {
            ImageStream = imageStream;
        }

        public Stream ImageStream { get; }

        public void Dispose() => ImageStream?.Dispose();
    }

    /// <summary>A color with alpha.</summary>
    public struct GeoColor
    {
        public GeoColor(int alpha, int red, int green, int blue)
        {
            AlphaComponent = (byte)alpha;
            RedComponent = (byte)red;
            GreenComponent = (byte)green;
            BlueComponent = (byte)blue;
        }

        public byte AlphaComponent { get; }

        public byte RedComponent { get; }

        public byte GreenComponent { get; }

        public byte BlueComponent { get; }
    }

    /// <summary>The zoom levels (scales) of a map.</summary>
    public class ZoomLevelSet
    {
        public List<ZoomLevel> CustomZoomLevels { get; } = new List<ZoomLevel>();
    }

    public class ZoomLevel
    {
        public ZoomLevel(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; set; }
    }
}

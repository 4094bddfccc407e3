// Stand-in for the layers, tiles and images of ThinkGeo.Core: they keep their settings and extents and
// read or fetch no map data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Threading.Tasks;

namespace ThinkGeo.Core
{
    public enum BingMapsMapType
    {
        Road,
        Aerial,
        AerialWithLabels,
        Hybrid,
        CanvasLight,
        Shaded
    }

    public enum GoogleMapsMapType
    {
        Roadmap,
        Satellite,
        Hybrid,
        Terrain,
        Custom
    }

    /// <summary>The unit of a map's coordinates.</summary>
    public enum GeographyUnit
    {
        Unknown,
        DecimalDegree,
        Meter,
        Feet
    }

    /// <summary>The extents of the tile servers' worlds, in their own units.</summary>
    public static class MaxExtents
    {
        private const double HalfWorldInMeters = 20037508.3427892;

        /// <summary>The spherical Mercator world of the OpenStreetMap tiles, in meters.</summary>
        public static RectangleShape OsmMaps => new RectangleShape(-HalfWorldInMeters, HalfWorldInMeters, HalfWorldInMeters, -HalfWorldInMeters);
    }

    /// <summary>A map layer; it is opened before it is drawn and closed after.</summary>
    public abstract class Layer
    {
        /// <summary>The extent of the layer's data; a layer that keeps no data has none.</summary>
        public RectangleShape GetBoundingBox() => GetBoundingBoxCore();

        protected virtual RectangleShape GetBoundingBoxCore() => new RectangleShape();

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

    /// <summary>A column of the features of a feature source.</summary>
    public class FeatureSourceColumn
    {
        public FeatureSourceColumn(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; }
    }

    /// <summary>Where a layer's features come from, and the converter between their projection and the map's.</summary>
    public class FeatureSource
    {
        public ProjectionConverter ProjectionConverter { get; set; }
    }

    /// <summary>A layer of features with their source and the styles of each zoom level.</summary>
    public class FeatureLayer : Layer
    {
        public FeatureSource FeatureSource { get; } = new FeatureSource();

        public ZoomLevelSet ZoomLevelSet { get; set; } = new ZoomLevelSet();

        /// <summary>Draws the layer's features on a canvas; the stand-in keeps no features, so nothing is drawn.</summary>
        public void Draw(GeoCanvas canvas, System.Collections.ObjectModel.Collection<SimpleCandidate> labelsInAllLayers)
        {
        }
    }

    /// <summary>Features kept in memory: the shapes that it was given, whose extent is its bounding box.</summary>
    public class InMemoryFeatureLayer : FeatureLayer
    {
        private readonly List<BaseShape> _shapes = new List<BaseShape>();

        public InMemoryFeatureLayer()
        {
        }

        public InMemoryFeatureLayer(IEnumerable<FeatureSourceColumn> featureSourceColumns, IEnumerable<BaseShape> shapes)
        {
            _shapes.AddRange(shapes);
        }

        protected override RectangleShape GetBoundingBoxCore()
        {
            var boxes = _shapes.Select(shape => shape.GetBoundingBox()).ToList();
            if (boxes.Count == 0)
            {
                return new RectangleShape();
            }
            return new RectangleShape(boxes.Min(b => b.UpperLeftPoint.X), boxes.Max(b => b.UpperLeftPoint.Y),
                boxes.Max(b => b.LowerRightPoint.X), boxes.Min(b => b.LowerRightPoint.Y));
        }
    }

    /// <summary>Whether an index file is built when one exists already.</summary>
    public enum BuildIndexMode
    {
        Default,
        Rebuild,
        DoNotRebuild
    }

    public class ShapeFileFeatureLayer : FeatureLayer
    {
        /// <summary>
        /// Builds the spatial index (.idx) of a shape file; the stand-in reads no shapes, so it only checks that the shape file
        /// is there.
        /// </summary>
        public static void BuildIndexFile(string shapePathFilename, BuildIndexMode buildIndexMode)
        {
            if (!File.Exists(shapePathFilename))
            {
                throw new FileNotFoundException("The shape file is not there.", shapePathFilename);
            }
        }

        public ShapeFileFeatureLayer()
        {
        }

        public ShapeFileFeatureLayer(string shapePathFilename)
        {
        }
    }

    /// <summary>How a CAD layer's own styles combine with the layer's styles.</summary>
    public enum CadStylingType
    {
        StandardStyling,
        EmbeddedStyling,
        AddOrReplaceStroke
    }

    public class CadFeatureLayer : FeatureLayer
    {
        public CadStylingType StylingType { get; set; }

        public CadFeatureLayer()
        {
        }

        public CadFeatureLayer(string cadPathFilename)
        {
        }
    }

    /// <summary>Bing Maps tiles; nothing is fetched.</summary>
    public class BingMapsAsyncLayer : Layer
    {
        public BingMapsAsyncLayer()
        {
        }

        public BingMapsAsyncLayer(string applicationId) : this(applicationId, BingMapsMapType.Road)
        {
        }

        public BingMapsAsyncLayer(string applicationId, BingMapsMapType mapType)
        {
            ApplicationId = applicationId;
            MapType = mapType;
        }

        public string ApplicationId { get; set; }

        public BingMapsMapType MapType { get; set; }

        public TileCache TileCache { get; set; }

        public IWebProxy WebProxy { get; set; }
    }

    /// <summary>Raster tiles of an XYZ tile server; the layer builds the tile URIs and fetches none.</summary>
    public class WebRasterXyzTileAsyncLayer : Layer
    {
        public WebRasterXyzTileAsyncLayer()
        {
        }

        public WebRasterXyzTileAsyncLayer(int tileSize, GeographyUnit mapUnit, RectangleShape maxExtent)
        {
            MapUnit = mapUnit;
            MaxExtent = maxExtent;
        }

        public GeographyUnit MapUnit { get; }

        public RectangleShape MaxExtent { get; }

        public IWebProxy WebProxy { get; set; }

        public int TimeoutInSeconds { get; set; }

        public DrawingExceptionMode DrawingExceptionMode { get; set; }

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

        public TileMatrix(double scale, int tileWidth, int tileHeight, RectangleShape boundingBox, GeographyUnit boundingBoxUnit)
            : this(scale)
        {
            TileWidth = tileWidth;
            TileHeight = tileHeight;
            BoundingBox = boundingBox;
        }

        public double Scale { get; }

        public int TileWidth { get; }

        public int TileHeight { get; }

        public RectangleShape BoundingBox { get; }
    }

    /// <summary>A cache of drawn tiles.</summary>
    public abstract class TileCache
    {
        public string CacheId { get; set; }

        /// <summary>Removes every cached tile.</summary>
        public void ClearCache() => ClearCacheCore();

        protected virtual void ClearCacheCore()
        {
        }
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

        /// <summary>The cache's tiles are the files below its folder for its id.</summary>
        protected override void ClearCacheCore()
        {
            var folder = Path.Combine(CacheDirectory ?? string.Empty, CacheId ?? string.Empty);
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }

    public enum GeoImageFormat
    {
        Png,
        Jpeg
    }

    /// <summary>An image that layers are drawn on (the stand-in draws nothing, so it stays blank).</summary>
    public class GeoImage : IDisposable
    {
        public GeoImage(Stream imageStream)
        {
            ImageStream = imageStream;
        }

        public GeoImage(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public Stream ImageStream { get; }

        public int Width { get; }

        public int Height { get; }

        /// <summary>Writes the image to a file in the given format (quality applies to JPEG).</summary>
        public void Save(string filename, GeoImageFormat imageFormat, short quality)
        {
            var bitmap = BitmapSource.Create(Math.Max(Width, 1), Math.Max(Height, 1), 96, 96, PixelFormats.Bgra32, null,
                new byte[Math.Max(Width, 1) * Math.Max(Height, 1) * 4], Math.Max(Width, 1) * 4);
            BitmapEncoder encoder = imageFormat == GeoImageFormat.Png
                ? (BitmapEncoder)new PngBitmapEncoder()
                : new JpegBitmapEncoder { QualityLevel = quality };
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(filename))
            {
                encoder.Save(stream);
            }
        }

        public void Dispose() => ImageStream?.Dispose();
    }

    /// <summary>A color with alpha.</summary>
    public struct GeoColor
    {
        public GeoColor(int alpha, int red, int green, int blue)
        {
            RedComponent = (byte)red;
            GreenComponent = (byte)green;
            BlueComponent = (byte)blue;
        }

        public byte RedComponent { get; }

        public byte GreenComponent { get; }

        public byte BlueComponent { get; }
    }

    /// <summary>Up to which zoom level a level's styles also apply.</summary>
    public enum ApplyUntilZoomLevel
    {
        None,
        Level01, Level02, Level03, Level04, Level05, Level06, Level07, Level08, Level09, Level10,
        Level11, Level12, Level13, Level14, Level15, Level16, Level17, Level18, Level19, Level20
    }

    /// <summary>One zoom level: its scale and the default styles of the features drawn at it.</summary>
    public class ZoomLevel
    {
        public ZoomLevel(double scale)
        {
            Scale = scale;
        }

        public double Scale { get; set; }

        public AreaStyle DefaultAreaStyle { get; set; }

        public LineStyle DefaultLineStyle { get; set; }

        public PointStyle DefaultPointStyle { get; set; }

        public ApplyUntilZoomLevel ApplyUntilZoomLevel { get; set; }
    }

    /// <summary>
    /// The 20 zoom levels of a tiled web map: level 01 shows the spherical Mercator world on one 256 pixel tile at
    /// 96 dpi, and each next level halves the scale.
    /// </summary>
    public class ZoomLevelSet
    {
        private const double WorldWidthInMeters = 2 * 20037508.3427892;
        private const double TileSizeInPixels = 256;
        private const double InchesPerMeter = 39.3701;
        private const double DotsPerInch = 96;

        private readonly ZoomLevel[] _levels;

        public ZoomLevelSet()
        {
            var scale = WorldWidthInMeters / TileSizeInPixels * InchesPerMeter * DotsPerInch;
            _levels = new ZoomLevel[20];
            for (var i = 0; i < _levels.Length; i++, scale /= 2)
            {
                _levels[i] = new ZoomLevel(scale);
            }
        }

        public string Name { get; set; }

        public List<ZoomLevel> CustomZoomLevels { get; } = new List<ZoomLevel>();

        public ZoomLevel ZoomLevel01 => _levels[0];
        public ZoomLevel ZoomLevel03 => _levels[2];
        public ZoomLevel ZoomLevel04 => _levels[3];
        public ZoomLevel ZoomLevel05 => _levels[4];
        public ZoomLevel ZoomLevel06 => _levels[5];
        public ZoomLevel ZoomLevel07 => _levels[6];
        public ZoomLevel ZoomLevel08 => _levels[7];
        public ZoomLevel ZoomLevel09 => _levels[8];
        public ZoomLevel ZoomLevel10 => _levels[9];
        public ZoomLevel ZoomLevel11 => _levels[10];
        public ZoomLevel ZoomLevel12 => _levels[11];
        public ZoomLevel ZoomLevel13 => _levels[12];
        public ZoomLevel ZoomLevel14 => _levels[13];
        public ZoomLevel ZoomLevel15 => _levels[14];
        public ZoomLevel ZoomLevel16 => _levels[15];
        public ZoomLevel ZoomLevel17 => _levels[16];
        public ZoomLevel ZoomLevel18 => _levels[17];
        public ZoomLevel ZoomLevel19 => _levels[18];
        public ZoomLevel ZoomLevel20 => _levels[19];
    }

    /// <summary>The zoom levels of the OpenStreetMap tiles.</summary>
    public class OpenStreetMapsZoomLevelSet : ZoomLevelSet
    {
    }

    /// <summary>The zoom levels of the Bing Maps tiles.</summary>
    public class BingMapsZoomLevelSet : ZoomLevelSet
    {
    }
}

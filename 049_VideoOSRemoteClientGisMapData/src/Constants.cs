/*
 * Holds shared settings for the GIS map code: file-dialog extension patterns for images,
 * shapefiles and CAD drawings, tile cache folder names and paths, and numbers and strings for view
 * zones, clustering, previews, thumbnails and markers. The arrays and paths are expression-bodied
 * properties, so each read builds a new array or recomputes the path from the application data
 * folder.
 */
using System.IO;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.Helpers;

namespace VideoOS.RemoteClient.GisMapData
{
    public static class Constants
    {
        /// <summary>
        /// Each read returns a new array, so a caller that edits the result does not change what
        /// the next caller gets.
        /// </summary>
        public static string[] SupportedImageExtensions => new[]
                                                            {
                                                                "*.bmp",
                                                                "*.gif",
                                                                "*.jpg",
                                                                "*.jpeg",
                                                                "*.png",
                                                                "*.tif;", "*.tiff;",
                                                            };

        public static string[] SupportedShapefileExtensions => new[]
                                                            {
                                                                "*.shp"
                                                            };

        public static string[] SupportedCadExtensions => new[]
                                                {
                                                    "*.dwg",
                                                    "*.dxf"
                                                };

        public static string TileCacheFolderName => "TileCache";
        public static string TileCacheTransformHashFileName => "transform.hash";
        /// <summary>
        /// Each tile cache path is rebuilt from CachePath on every read; for example the Bing
        /// folder is CachePath joined with "BingMapsTileCache" by Path.Combine.
        /// </summary>
        public static string BingTileCachePath => Path.Combine(CachePath, "BingMapsTileCache");
        public static string GoogleTileCachePath => Path.Combine(CachePath, "GoogleMapsTileCache");
        public static string OpenStreetMapTileCachePath => Path.Combine(CachePath, "OpenStreetMapTmpTileCache");

        /// <summary>
        /// Built by the application data helper from the folder name in GisMapCacheHelpers, and
        /// recomputed on each access.
        /// </summary>
        public static string CachePath => ApplicationDataPath.BuildApplicationDataFilePath(GisMapCacheHelpers.GisMapCacheFolderName);

        public const double MaxScaleForDrawingViewZones = 25000;
        public const int ClusteringMinGridLevel = 3;
        public const int ClusteringMaxGridLevel = 21;
        public const int MaxNumberOfCamerasInPreview = 25;

        /// <summary>
        /// Suffixes for the medium and small thumbnail files; both end in ".png".
        /// </summary>
        public const string ThumbnailMediumSuffix = "_medium.png";
        public const string ThumbnailSmallSuffix = "_small.png";
        public const string FormatGeneralLongPattern = "G";
        public const string GisMapStringResourceFileReference = "resources.Strings";
        public const string Ellipsis = "...";

        public const string EnglishUsCultureInfoId = "en-US";

        public const string ImgGisMapDeleteIconId = "ImgGisMapDeleteRedIcon";

        public const double MarkerTilePadding = 5;
        /// <summary>
        /// Markers use full opacity on the current level and 0.6, partly transparent, otherwise.
        /// </summary>
        public const double MarkerVisibleOnCurrentLevelOpacity = 1.0;
        public const double MarkerNonVisibleOnCurrentLevelOpacity = 0.6;

        public const string FallbackMapItemImageFileName = "fallback.png";
        public const string ClientLoggerId = "Client";
        /// <summary>
        /// Composite format with three positional placeholders for string.Format, producing a path
        /// that ends in ".png".
        /// </summary>
        public const string OsmTileSuffix = "/{0}/{1}/{2}.png";
    }
}

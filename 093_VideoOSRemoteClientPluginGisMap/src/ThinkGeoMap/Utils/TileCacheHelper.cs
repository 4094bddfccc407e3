using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ThinkGeo.Core;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.Utilities;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using Constants = VideoOS.RemoteClient.GisMapData.Constants;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Utils
{
    internal static class TileCacheHelper
    {
        internal static FileRasterTileCache CreateFileBitmapTileCache(ProjectionSupportedLayer mapLayer)
        {
            if (!(mapLayer is IRepositoryDependent repositoryDependentLayer))
            {
                throw new InvalidOperationException("mapLayer is not of IRepositoryDependent type");
            }

            // Picks the highest numbered TileCacheNN folder, since older folders may still be
            // locked.
            string tileCacheDir = FindNewestTileCacheDirectory(repositoryDependentLayer.RepositoryId);

            // Create tile cache in RepositoryId/TileCacheNN folder
            var tileCache = new FileRasterTileCache(
                Path.Combine(Constants.CachePath, repositoryDependentLayer.RepositoryId.IdString()), tileCacheDir);

            // The transform hash stored beside the cache tells whether cached tiles were rendered
            // with the current position; a mismatch or an unreadable hash file clears the cache.
            var transformHash = mapLayer.TransformInfo.GetHashCode();
            // Compare tile cache extent with current extent in GIS layer so that zooming and positioning is correct.
            try
            {
                var transformHashInTileCache = GetTileCacheExtentHash(
                    Path.Combine(Constants.CachePath, repositoryDependentLayer.RepositoryId.IdString()));
                if (transformHashInTileCache != transformHash)
                {
                    ClearTileCache(mapLayer, tileCache);
                }
            }
            catch (Exception)
            {
                ClearTileCache(mapLayer, tileCache);
            }

            return tileCache;
        }

        /// <summary>
        /// Clear the tile cache with the given tile cache id.
        ///
        /// Sometimes ThinkGeo runtime is holding off lock on the tile cache files when we are trying to
        /// delete them. To compromise, we are going to create a new folder to hold the tile cache when
        /// the cache was not able to be cleared.
        /// </summary>
        /// <param name="mapLayer"></param>
        /// <param name="tileCache"></param>
        /// <exception cref="InvalidOperationException"></exception>
        internal static void ClearTileCache(ProjectionSupportedLayer mapLayer, TileCache tileCache)
        {
            if (!(mapLayer is IRepositoryDependent targetLayer))
            {
                throw new InvalidOperationException("mapLayer is not of IRepositoryDependent type");
            }

            var uid = targetLayer.RepositoryId;
            var transformHash = mapLayer.TransformInfo.GetHashCode();
            try
            {
                tileCache.ClearCache();
            }
            catch (IOException)
            {
                // When files are locked the cache switches to a new folder numbered one above the
                // highest existing one, instead of deleting.
                var newestTileCacheNumber = FindNewestTileCacheNumber(uid);
                tileCache.CacheId = Constants.TileCacheFolderName + (newestTileCacheNumber + 1);
            }

            // Write tile extent hash to file.
            File.WriteAllText(Path.Combine(Constants.CachePath, uid.IdString(), Constants.TileCacheTransformHashFileName),
                transformHash.ToString(CultureInfo.InvariantCulture));
        }

        private static int GetTileCacheExtentHash(string tileCacheDir)
        {
            var transformHashFileName = Path.Combine(tileCacheDir, Constants.TileCacheTransformHashFileName);
            var readAllText = File.ReadAllText(transformHashFileName);
            return int.Parse(readAllText, CultureInfo.InvariantCulture);
        }

        private static string FindNewestTileCacheDirectory(Guid repositoryId)
        {
            var tileCacheNum = FindNewestTileCacheNumber(repositoryId);

            // Number 0 means no numbered folder exists, so the unnumbered base folder is used.
            if (tileCacheNum == 0)
            {
                return Constants.TileCacheFolderName;
            }

            return Constants.TileCacheFolderName + tileCacheNum;
        }

        private static int FindNewestTileCacheNumber(Guid repositoryId)
        {
            var basePath = Path.Combine(Constants.CachePath, repositoryId.IdString());

            // Creates the repository cache folder if it does not exist yet.
            Directory.CreateDirectory(basePath);
            var tileCacheDirectories = Directory.EnumerateDirectories(basePath,
                Constants.TileCacheFolderName + "*"); // pick a format that can fit our need

            var cacheDirNames = tileCacheDirectories.Select(fullpath => new DirectoryInfo(fullpath).Name);

            var tileCacheNumList = new List<int>();
            foreach (var cacheDirName in cacheDirNames)
            {
                var verStr = cacheDirName.Remove(0, Constants.TileCacheFolderName.Length);
                var number = 0;
                // Folders whose suffix is not a number are ignored; the unnumbered base folder
                // gives an empty suffix and is skipped.
                if (int.TryParse(verStr, out number))
                {
                    tileCacheNumList.Add(number);
                }
            }

            if (!tileCacheNumList.Any())
            {
                return 0;
            }

            return tileCacheNumList.Max();
        }
    }
}

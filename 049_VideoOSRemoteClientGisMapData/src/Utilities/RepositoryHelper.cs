/*
 * Finds the files of a map layer's repository, first in a per-repository cache folder under the
 * application data path and otherwise by fetching it from the server. GetRepositoryFromServerAsync
 * fetches the repository, lets the layer load it, then reads the cache folder again through
 * TryGetLocalRepository. The files returned are therefore whatever the cache folder holds after
 * the layer has loaded. A successful cache read rewrites a last.use file with the current UTC
 * time. Server failures become a client message when the repository is missing, and are otherwise
 * recorded on the layer as a fault.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.GisMapSharedData;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.GisMapSharedData.CommandExceptions;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Helpers;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.UI.Common.WPF.Utils.ExtensionMethods;
using VideoOS.Common.Telemetry;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class RepositoryHelper
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        /// <summary>
        /// Returns true only when the cache folder has at least one file ending in a listed
        /// extension. On false, fileNames is an empty list, not null.
        /// </summary>
        public bool TryGetLocalRepository(
            System.Guid repositoryId,
            IEnumerable<string> primaryFileExtensionList,
            out List<string> fileNames)
        {
            if (TryGetRepositoryFromLocalCache(repositoryId, primaryFileExtensionList, _logger, out fileNames))
            {
                return true;
            }
            fileNames = new List<string>();
            return false;
        }

        public async Task<List<string>> GetRepositoryFromServerAsync(
            IGisMapModel model,
            MapLayer layer,
            System.Guid repositoryId,
            IEnumerable<string> primaryFileExtensionList,
            UIContext context)
        {
            // Stays empty when any step throws, so callers get an empty list instead of an
            // exception.
            List<string> fileNames = new List<string>();
            try
            {
                var result = await model.RepositoryClient.GetRepositoryAsync(new GetRepositoryParams()
                {
                    Key = repositoryId
                });
                // Cancellation is checked between the fetch and the load. The resulting
                // OperationCanceledException is caught below like any other failure and marks the
                // layer faulted, because it is not a not-found exception.
                context.Token.ThrowIfCancellationRequested();
                await layer.LoadRepositoryAsync(result.Repository, context);
                // The return value is ignored, because fileNames is reset to an empty list when no
                // matching cached file is found.
                TryGetLocalRepository(repositoryId, primaryFileExtensionList, out fileNames);
            }
            catch (Exception ex)
            {
                // A missing repository leaves the layer's load state untouched. Instead it shows a
                // high-priority error message tagged with the layer's id.
                if (IsRepositoryNotFound(ex))
                {
                    _logger.LogError(
                        "Repository '{RepositoryId}' referenced by map layer '{LayerName}' ({LayerId}, {LayerType}) was not found on the server. The layer is displayed without content.",
                        repositoryId,
                        layer.Name,
                        layer.Id,
                        layer.GetType().Name);
                    model.ControllerManager.ClientMessageController.AddMessage(
                        string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.ErrorRepositoryNotFoundForLayer,
                            layer.Name),
                        ClientMessagePriority.High,
                        layer.Id,
                        MessageType.Error);
                }
                else
                {
                    layer.LastFetchException = ex;
                    layer.RepositoryLoadState = LoadStates.Faulted;
                }
                layer.CheckChildrenState();
            }
            return fileNames;
        }

        /// <summary>
        /// Walks the exception chain: a not-found command exception anywhere down the
        /// InnerException links counts. An AggregateException counts only if every flattened inner
        /// exception does, so a mix with any other failure returns false, and an empty aggregate
        /// also returns false.
        /// </summary>
        private static bool IsRepositoryNotFound(Exception exception)
        {
            switch (exception)
            {
                case null:
                    return false;
                case MapCommandRepositoryNotFoundException _:
                    return true;
                case AggregateException aggregateException:
                    {
                        var innerExceptions = aggregateException.Flatten().InnerExceptions;
                        return innerExceptions.Count > 0 && innerExceptions.All(IsRepositoryNotFound);
                    }
                default:
                    return IsRepositoryNotFound(exception.InnerException);
            }
        }

        private static bool TryGetRepositoryFromLocalCache(
            System.Guid repositoryId,
            IEnumerable<string> primaryFileExtensionList,
            ILogger logger,
            out List<string> fileNames)
        {
            fileNames = new List<string>();
            if (TryGetCacheDirectoryFiles(repositoryId, out var result))
            {
                foreach (var primaryFileExtension in primaryFileExtensionList)
                {
                    // Extension matching ignores case, so ".SHP" matches a listed ".shp". A file
                    // ending in two listed extensions, such as ".shp" and "shp", is added once per
                    // extension.
                    if (result.Any(x => x.EndsWith(primaryFileExtension, true, CultureInfo.InvariantCulture)))
                    {
                        fileNames.AddRange(result.Where(x => x.EndsWith(primaryFileExtension, true, CultureInfo.InvariantCulture)));
                    }
                }
                // An existing folder with no matching files counts as a miss and leaves last.use
                // untouched.
                if (fileNames.Count > 0)
                {
                    UpdateCacheLastUse(repositoryId, logger);
                    return true;
                }
            }
            return false;
        }

        private static bool TryGetCacheDirectoryFiles(System.Guid repositoryId, out List<string> cacheFileNames)
        {
            string cachePath = RepositoryCachePath(repositoryId);
            if (Directory.Exists(cachePath))
            {
                cacheFileNames =
                    Directory.GetFiles(RepositoryCachePath(repositoryId)).ToList();
                return true;
            }

            cacheFileNames = null;
            return false;
        }

        /// <summary>
        /// Updates the 'last use' file in the cache for repositories.
        /// </summary>
        /// <param name="repositoryId">Repository id - identifier</param>
        /// <param name="logger">Logger</param>
        private static void UpdateCacheLastUse(System.Guid repositoryId, ILogger logger)
        {
            UpdateCacheLastUse(RepositoryCachePath(repositoryId), logger);
        }

        /// <summary>
        /// Updates the 'last use' file in the cache for repositories.
        /// </summary>
        /// <param name="repositoryPath">Repository path</param>
        /// <param name="logger">Logger</param>
        internal static void UpdateCacheLastUse(string repositoryPath, ILogger logger)
        {
            try
            {
                string filename = Path.Combine(repositoryPath, "last.use");

                if (!Directory.Exists(repositoryPath))
                    Directory.CreateDirectory(repositoryPath);

                // The timestamp is stored as DateTime.ToBinary written in invariant digits, so
                // reading it back needs long.Parse followed by DateTime.FromBinary.
                File.WriteAllText(filename, DateTime.UtcNow.ToBinary().ToString(NumberFormatInfo.InvariantInfo));
            }
            catch (Exception e)
            {
                // Every exception here is only logged, so a failed last.use write never stops the
                // caller from loading.
                logger.LogError("Could not update last use of GisMapCache with path '{RepositoryPath}'. Message : {ExceptionMessage}", repositoryPath, e.Message);
            }
        }

        private static string RepositoryCachePath(System.Guid repositoryId)
        {
            // Uses one folder per repository, named by the id's IdString form inside the GisMap
            // cache folder.
            return ApplicationDataPath.BuildApplicationDataFilePath(Path.Combine(GisMapCacheHelpers.GisMapCacheFolderName, repositoryId.IdString()));
        }
    }
}

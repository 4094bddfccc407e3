/*
 * Creates SnapshotHandler instances behind the ISnapshotHandlerFactory interface, passing the
 * search results, logger and option manager straight to the handler's constructor.
 */
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

/// <summary>
/// Factory for creating an <see cref="ISnapshotHandler"/>.
/// </summary>
internal class SnapshotHandlerFactory : ISnapshotHandlerFactory
{
    public ISnapshotHandler CreateSnapshotHandler(IEnumerable<SearchResultData> searchResultDataList, ILogger logger, IOptionManager optionManager)
    {
        // Each call returns a new handler whose counters and failed-snapshot list start empty, so
        // one handler serves one batch of results.
        return new SnapshotHandler(searchResultDataList, logger, optionManager);
    }
}

using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using VideoOS.Platform.Search;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.RemoteClient.Application;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What SnapshotHandlerFactory offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISnapshotHandlerFactory
    {
        ISnapshotHandler CreateSnapshotHandler(IEnumerable<SearchResultData> searchResultDataList, ILogger logger, IOptionManager optionManager);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What DeleteBookmarkHandler offers to the classes that take it through this interface.
    /// </summary>
    internal interface IDeleteBookmarkHandler
    {
        event EventHandler<DeleteBookmarkHandlerEventArgs> AllResultsReceived;
        void DeleteBookmarksAsync();
    }
}

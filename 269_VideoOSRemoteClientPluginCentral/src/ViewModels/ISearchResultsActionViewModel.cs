/*
 * Declares one action on search results. It is refreshed with the current results grouped by
 * search agent plugin id, reports results it changed or deleted through events that carry the
 * result list, and can ask for the search to be restarted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Managers;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchResultsActionViewModel offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchResultsActionViewModel : IDisposable
    {
        /// <summary>
        /// Declared directly here because the interface does not extend INotifyPropertyChanged.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
        event EventHandler<EventArgs<List<SearchResultData>>> ActionResultsModified;
        event EventHandler<EventArgs<List<SearchResultData>>> ActionResultsDeleted;
        event EventHandler ActionResultsRequestedRestartOfSearch;
        bool IsThirdPartyAction { get; }
        ToolbarPluginOverflowMode OverflowMode { get; }
        bool Enabled { get; set; }
        /// <summary>
        /// Keys are plugin Guids, and each value lists the wrapped results of that agent.
        /// </summary>
        void UpdateAction(Dictionary<Guid, List<ISearchResultDataWrapper>> searchAgentPluginIdToSearchResultsDictionary);
        string BuildToolTip();
    }
}

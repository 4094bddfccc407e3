using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchResultsViewModel offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISearchResultsViewModel : IDisposable, INotifyPropertyChanged
    {
        bool IsSearchInProgress { get; set; }
        bool ResultsAvailable { get; }
        string ResultCountText { get; }
        ISearchViewModel SearchViewModel { get; }
        DateTime ScopeFrom { get; }
        DateTime ScopeTo { get; }
        ICompositeSearchWarningViewModel CompositeSearchWarningViewModel { get; }
        List<string> ObjectIndications { get; }
        string SelectedObjectIndication { get; set; }
        bool ObjectIndicationsDropdownOpen { get; set; }
        List<SearchOrderResultsByEnum> OrderResultsBy { get; }
        SearchOrderResultsByEnum SelectedOrderResultsBy { get; set; }
        bool OrderRecordingsByDropdownOpen { get; set; }
        int SelectedDetailsPaneIndex { get; set; }
        ISearchResultsActionBarViewModel SearchResultsActionBarViewModel { get; }
        void LoadStateFrom(CentralizedSearchState state);
        void SaveStateTo(CentralizedSearchState state);
    }
}

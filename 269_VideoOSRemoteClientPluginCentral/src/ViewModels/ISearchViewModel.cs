/*
 * Declares the central search view model. It holds the search definitions, the selected cameras,
 * the time scope and the combine type, starts searches, and keeps the results with the focused and
 * selected ones. It also exposes shared services: workroom, controller manager, template manager,
 * serializer, map control factory and a recycling factory for result views. It notifies property
 * changes and is disposable.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Platform;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.Errors;
using VideoOS.Platform.Search.FilterValues;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Components.Search;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.SearchManagers;
using VideoOS.RemoteClient.Application.UI.Common.ViewTree;
using VideoOS.RemoteClient.Application.UI.Search;
using VideoOS.RemoteClient.Application.UI.SmartMap;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers.Comparers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.Common.SharedComponent.Options;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.UI.Common.WPF.Utils.Threading;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.Managers;
using VideoOS.Universal.Utilities.Comparison;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchViewModel offers to the classes that take it through this interface.
    /// </summary>
    internal interface ISearchViewModel : IDisposable, INotifyPropertyChanged
    {
        ObservableCollection<ISearchDefinitionViewModel> SearchDefinitions { get; }
        BulkObservableCollection<ISelectedCamera> SelectedCameras { get; }
        ISearchTemplateManager SearchTemplateManager { get; }
        bool ActiveSearchTemplateModified { get; set; }
        bool ShowPartialResults { get; set; }
        SearchResultCombineType SearchResultCombineType { get; set; }
        ISearchSerializer SearchSerializer { get; }
        IRecyclingFactory<SearchResultContainerView> SearchResultContainerFactory { get; }
        /// <summary>
        /// The same CentralizedSearchState is taken by ISearchResultsViewModel's SaveStateTo, so
        /// one state object can gather both parts.
        /// </summary>
        void SaveStateTo(CentralizedSearchState state);
        ScopeDuration SelectedDuration { get; set; }
        ITimeScope SelectedTimeScope { get; set; }
        bool CustomIntervalOpen { get; set; }
        ISearchResultsViewModel ResultsViewModel { get; }
        int MaxCameraCount { get; }
        IWorkroom Workroom { get; }
        IControllerManager ControllerManager { get; }
        ISmartMapControlFactory SmartMapControlFactory { get; }
        ISearchDefinitionViewModel InEditSearchDefinition { get; set; }
        /// <summary>
        /// The three commands are DelegateCommand instances, exposed for binding.
        /// </summary>
        DelegateCommand AddCriteriaCommand { get; }
        DelegateCommand RemoveCriteriaCommand { get; }
        DelegateCommand ClearSelectedCamerasCommand { get; }
        bool IsSearchInProgress { get; }
        void SearchResultsModified(IEnumerable<ISearchResultDataWrapper> range);
        /// <summary>
        /// Takes the definitions to search as an argument instead of reading SearchDefinitions, so
        /// a caller passes whichever definitions it wants searched.
        /// </summary>
        void StartSearch(IEnumerable<ISearchDefinitionViewModel> searchDefinitions);
        /// <summary>
        /// Typed as a read-only list, so callers replace the whole list rather than edit it in
        /// place.
        /// </summary>
        IReadOnlyList<ISearchResultDataWrapper> SearchResults { get; set; }
        IReadOnlyCollection<SearchFilter> IgnoredSearchFilters { get; set; }
        ISearchResultDataWrapper FocussedSearchResult { get; set; }
        /// <summary>
        /// Get-only, so the selection is changed through ClearSelection and
        /// OnSearchResultsSelectionChangedByUser, not by replacing the set.
        /// </summary>
        ISet<ISearchResultDataWrapper> SelectedSearchResults { get; }
        /// <summary>
        /// A second set over the same selection, named as the sorted one.
        /// </summary>
        ISet<ISearchResultDataWrapper> SelectedSearchResultsSorted { get; }
        void ChangeSorting(SearchOrderResultsByEnum sorting);
        void ClearSelection();
        /// <summary>
        /// Receives only what the user's action changed, the results added and the results removed,
        /// not the full new selection.
        /// </summary>
        void OnSearchResultsSelectionChangedByUser(IReadOnlyCollection<ISearchResultDataWrapper> addedToSelection, IReadOnlyCollection<ISearchResultDataWrapper> removedFromSelection);
        void DeactivateView();
        void ReactivateView();
    }
}

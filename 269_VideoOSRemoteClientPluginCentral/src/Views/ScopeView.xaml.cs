/*
 * Code-behind for the search scope area. It keeps a drop-down's open state in step with the view
 * model in both directions and resets the custom time picker when the custom interval closes. It
 * also opens the add-criteria popup, configured from the definitions already present and the
 * server's options, and turns the popup's choice into add or remove commands on the view model. It
 * subscribes to the current view model's PropertyChanged whenever the DataContext changes, and
 * Dispose unsubscribes from whichever view model is current at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.Controls.SearchCategorySelect;
using VideoOS.UI.Common.WPF.Utils.DateTimePicker;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for ScopeView.xaml
    /// </summary>
    public partial class ScopeView : IDisposable
    {
        /// <summary>
        /// Makes Dispose(bool) run its unsubscribe only once.
        /// </summary>
        private bool _disposed;

        public ScopeView()
        {
            InitializeComponent();
            // 194's drop-down closes itself on a click outside it; the view model hears of that too.
            ((Popup)ScopeDropDown.Child).Closed += ScopeDropDown_OnClosed;
        }

        /// <summary>
        /// Only the concrete SearchViewModel carries ScopeDropDownOpen; any other data context is
        /// ignored.
        /// </summary>
        private void ScopeDropDown_OnClosed(object sender, EventArgs e)
        {
            if (DataContext is SearchViewModel searchViewModel)
            {
                searchViewModel.ScopeDropDownOpen = false;
            }
        }

        private void _addCriteriaButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is ISearchViewModel searchViewModel)
            {
                // "Add to search" is enabled only when the search already has at least one
                // definition to add to.
                _addCriteriaPopup.EnableAddToSearchButton = searchViewModel.SearchDefinitions.Any();

                // Offline, multiple selection is allowed without consulting the server. Online,
                // the popup is limited to single selection when the master server does not allow
                // multiple simultaneous searches.
                if (searchViewModel.ControllerManager.ApplicationController.IsOffline)
                {
                    _addCriteriaPopup.SingleSelection = false;
                }
                else
                {
                    _addCriteriaPopup.SingleSelection = !searchViewModel.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().MultipleSimultaneousSearches;
                }
                _addCriteriaPopup.IsOpen = true;
            }
        }

        private void _addCriteriaPopup_OnNewSearchSelected(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<List<VideoOS.Platform.Search.SearchFilterCategory>> e)
        {
            // A new search replaces the current one, so all existing criteria are removed before
            // the chosen categories are added.
            RemoveAllSearchCriterias();
            AddSearchCriterias(e.Value);
            _addCriteriaPopup.IsOpen = false;
        }

        private void _addCriteriaPopup_OnAddToSearchSelected(object sender, VideoOS.UI.Common.WPF.Utils.EventArgs<List<VideoOS.Platform.Search.SearchFilterCategory>> e)
        {
            AddSearchCriterias(e.Value);
            _addCriteriaPopup.IsOpen = false;
        }

        private void _addCriteriaPopup_OnCancelSelected(object sender, EventArgs e)
        {
            _addCriteriaPopup.IsOpen = false;
        }

        /// <summary>
        /// Runs AddCriteriaCommand once per category without checking CanExecute; an empty list
        /// adds nothing.
        /// </summary>
        private void AddSearchCriterias(List<VideoOS.Platform.Search.SearchFilterCategory> searchAttributeCategories)
        {
            if (DataContext is ISearchViewModel searchViewModel)
            {
                foreach (VideoOS.Platform.Search.SearchFilterCategory searchAttributeCategory in searchAttributeCategories)
                {
                    searchViewModel.AddCriteriaCommand.Execute(searchAttributeCategory);
                }
            }
        }

        private void RemoveAllSearchCriterias()
        {
            if (DataContext is ISearchViewModel searchViewModel)
            {
                searchViewModel.ClearSelection();
                // Re-reads the collection on each pass instead of enumerating it, because the
                // command changes it. The loop ends only if each command call removes the
                // definition it is given.
                while (searchViewModel.SearchDefinitions.Any())
                {
                    searchViewModel.RemoveCriteriaCommand.Execute(searchViewModel.SearchDefinitions.First());
                }
            }
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old view model to the new one, so a
        /// replaced view model no longer drives this view.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is ISearchViewModel oldViewModel)
            {
                oldViewModel.PropertyChanged -= SearchViewModel_OnPropertyChanged;
            }

            if (e.NewValue is ISearchViewModel searchViewModel)
            {
                searchViewModel.PropertyChanged += SearchViewModel_OnPropertyChanged;
            }
        }

        private void SearchViewModel_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // 194's drop-down opens through a plain property, so the view model's flag is handed on here.
            if (e.PropertyName == nameof(SearchViewModel.ScopeDropDownOpen))
            {
                Dispatcher.BeginInvokeOrCall(new Action(() =>
                {
                    // DataContext is read again inside the queued action, so the flag comes from
                    // the view model that is current when the action runs.
                    if (DataContext is SearchViewModel viewModel)
                    {
                        ScopeDropDown.IsDropDownOpen = viewModel.ScopeDropDownOpen;
                    }
                }));
            }

            if (e.PropertyName == nameof(ISearchViewModel.CustomIntervalOpen))
            {
                Dispatcher.BeginInvokeOrCall(new Action(() =>
                {
                    var viewModel = DataContext as ISearchViewModel;

                    // Only closing the custom interval resets the picker; opening it keeps
                    // whatever was entered.
                    if (viewModel != null && viewModel.CustomIntervalOpen == false)
                    {
                        _customTimeFromToTimePicker.Reset();
                    }
                }));
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Calls from a finalizer path (disposing false) and repeated calls do nothing.
            if (!disposing || _disposed) return;
            _disposed = true;

            // Only the current DataContext is unsubscribed; otherwise the view model's event would
            // keep referencing this view.
            var viewModel = DataContext as ISearchViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= SearchViewModel_OnPropertyChanged;
            }
        }
    }
}

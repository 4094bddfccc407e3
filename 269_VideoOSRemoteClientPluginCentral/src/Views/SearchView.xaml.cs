/*
 * Hosts a centralized search, handing most work to its child SearchResultsView and ScopeView.
 * Initialize pushes a saved CentralizedSearchState into the results view and wires that view to
 * the workroom, results view model and container factory taken from this view's ISearchViewModel
 * DataContext. BuildState does the reverse, capturing the UI into a fresh state. Dispose releases
 * both child views once.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.UI;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.UI.Common.WPF.Annotations;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    public partial class SearchView : UserControl, IView<CentralizedSearchState>, IDisposable

    {
        #region Fields
        /// <summary>
        /// Initialize takes this lock so that applying state and wiring the results view happen as
        /// one step for any other holder of the same lock.
        /// </summary>
        internal readonly object _initCloseLock = new object();
        #endregion
        #region Init/Close
        public SearchView()
        {
            InitializeComponent();
        }
        #endregion

        #region Dependency Properties
        /// <summary>
        /// The DataContext must be an ISearchViewModel before Initialize runs; otherwise the cast
        /// throws, and a null DataContext fails on first member access.
        /// </summary>
        private ISearchViewModel ViewModel => (ISearchViewModel)DataContext;
        #endregion
        #region Initialize
        public void Initialize(CentralizedSearchState state)
        {
            lock (_initCloseLock)
            {
                // In addition to setting the UI according to states, we need to set the properties used by the SearchResultView
                ApplyStatesToUi(state);
                // State is applied before the results view receives its workroom, data context and
                // container factory, matching the order the comment above describes.
                SearchResultsView.Workroom = ViewModel.Workroom;
                SearchResultsView.DataContext = ((ISearchViewModel)DataContext).ResultsViewModel;
                SearchResultsView.SearchResultContainerFactory = ViewModel.SearchResultContainerFactory;
            }
        }

        /// <summary>
        /// Apply the states passed to <see cref="Initialize"/> to the UI
        /// </summary>
        /// <param name="state">search snapshot to be applied</param>
        private void ApplyStatesToUi([NotNull] CentralizedSearchState state)
        {
            SearchResultsView.ApplyStatesToUi(state);
        }
        #endregion

        #region Close
        private void ApplyStatesFromUi([NotNull] CentralizedSearchState state)
        {
            SearchResultsView.ApplyStatesFromUi(state);
        }

        /// <summary>
        /// Always builds a new, empty state and lets the results view fill it, so each call returns
        /// an independent snapshot.
        /// </summary>
        public CentralizedSearchState BuildState()
        {
            var viewStates = new CentralizedSearchState();
            ApplyStatesFromUi(viewStates);
            return viewStates;
        }

        #endregion

        #region IDisposable Implementation

        private bool _disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated Dispose calls harmless; ScopeView is disposed before
        /// SearchResultsView.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing || _disposed)
                return;
            _disposed = true;
            ScopeView.Dispose();
            SearchResultsView.Dispose();
        }
        #endregion IDisposable Implementation

        /// <summary>
        /// Explicit implementation forwards the interface's DataContext to the framework element's
        /// own property, so setting it through IView also drives the bindings.
        /// </summary>
        object IView<CentralizedSearchState>.DataContext
        {
            get => DataContext;
            set => DataContext = value;
        }
    }
}

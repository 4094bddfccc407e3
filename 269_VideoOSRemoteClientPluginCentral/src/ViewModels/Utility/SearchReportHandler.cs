/*
 * Builds the WPF window for a search report from a set of selected search results.
 * GetSearchReportDialog checks the input, shortens the report name, and packs the fields into
 * report data whose title depends on the result count. It passes that data to the injected view
 * model factory. It then picks a single- or multi-result view and sets its flow direction, data
 * context and owner. The window is returned to the caller without being shown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Views;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RightToLeft;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility
{
    /// <inheritdoc cref="ISearchReportHandler" />
    /// <summary>
    /// The subject for the Single Responsibility Principle, more specifically handling search report dialog logic.
    /// </summary>
    public class SearchReportHandler : ISearchReportHandler
    {
        /// <summary> View model factory. </summary>
        private readonly Func<ISearchReportData, ISearchReportViewModel> _searchReportViewModelFactory;

        /// <summary> The controller manager instance. </summary>
        [NotNull] private readonly IControllerManager _controllerManager;

        /// <summary>
        /// Initialize the search report handler.
        /// </summary>
        /// <param name="controllerManager">The controller manager instance.</param>
        /// <param name="searchReportViewModelFactory">Search report view model factory.</param>
        public SearchReportHandler([NotNull] IControllerManager controllerManager,
            Func<ISearchReportData, ISearchReportViewModel> searchReportViewModelFactory)
        {
            // Only the controller manager is checked here; GetCurrentWindow depends on it when a
            // dialog is built.
            controllerManager.NullCheck();
            _controllerManager = controllerManager;
            _searchReportViewModelFactory = searchReportViewModelFactory;
        }

        /// <inheritdoc cref="ISearchReportHandler" />
        /// <summary>
        /// The main method for displaying the search report dialog.
        /// </summary>
        /// <param name="selectedSearchResults">The search results that have been selected to be in included in report.</param>
        /// <param name="reportName">Saved report name.</param>
        /// <param name="userNotes">Saved user notes.</param>
        /// <param name="reportPrintTime">Saved print time.</param>
        /// <param name="reportPrintedBy">Saved name who printed.</param>
        public Window GetSearchReportDialog([NotNull] ISet<ISearchResultDataWrapper> selectedSearchResults, string reportName, string userNotes, string reportPrintTime, string reportPrintedBy)
        {
            selectedSearchResults.NullCheck();

            // An empty selection is rejected before any report data or view is created.
            if (selectedSearchResults.Count == 0)
            {
                throw new ArgumentException($"{nameof(selectedSearchResults)} cannot be empty.");
            }

            // Names of 150 characters or more are cut to their first 150, so a 200-character name
            // becomes 150 characters and a 150-character name is kept as is.
            if (reportName.Length >= 150)
            {
                reportName = reportName.Substring(0, Math.Min(reportName.Length, 150));
            }

            // The data is built first because the view model factory consumes it and the choice of
            // view reads its result count.
            var searchReportData = GetSearchReportData(selectedSearchResults, reportName, userNotes, reportPrintTime, reportPrintedBy);
            var searchReportViewModel = _searchReportViewModelFactory(searchReportData);

            var searchReportView = GetSearchReportView(searchReportData.SearchResults.Count);
            // Takes the right-to-left setting from RtlUtility so the dialog's layout follows the
            // current language direction.
            searchReportView.FlowDirection = RtlUtility.SelectedFlowDirection;
            searchReportView.DataContext = searchReportViewModel;
            // Owns the dialog by the window the multi-window controller reports as current, tying
            // it to the window the user is working in.
            searchReportView.Owner = GetCurrentWindow();
            return searchReportView;
        }

        private Window GetSearchReportView(int numberOfResults)
        {
            Window searchReportView;
            // Exactly one result gets the single-result view. Any other count gets the
            // multi-result view; from GetSearchReportDialog that can only be two or more.
            if (numberOfResults == 1)
            {
                searchReportView = new SingleResultSearchReportView();
            }
            else
            {
                searchReportView = new MultiResultSearchReportView();
            }

            return searchReportView;
        }

        private Window GetCurrentWindow()
        {
            return _controllerManager.MultiWindowController.GetCurrentWindow();
        }

        private ISearchReportData GetSearchReportData(ISet<ISearchResultDataWrapper> selectedSearchResults, string reportName, string userNotes, string reportPrintTime, string reportPrintedBy)
        {
            var searchReportData = new SearchReportData
            {
                SearchResults = selectedSearchResults,
                ReportName = reportName,
                UserNotes = userNotes,
                ReportPrintTime = reportPrintTime,
                ReportPrintedBy = reportPrintedBy
            };

            // The title rule mirrors the view choice in GetSearchReportView, so the title and the
            // layout agree for the same count.
            var numberOfResults = selectedSearchResults.Count;
            if (numberOfResults == 1)
            {
                searchReportData.ReportTitle = Strings.SearchResultsActionCreateReportTitleSingleResult;
            }
            else
            {
                // Formats with the current culture and passes the count as the argument, so three
                // results insert 3 into the localized multi-result title.
                searchReportData.ReportTitle = string.Format(CultureInfo.CurrentCulture, Strings.SearchResultsActionCreateReportTitleMultiResults, numberOfResults);
            }

            return searchReportData;
        }
    }
}

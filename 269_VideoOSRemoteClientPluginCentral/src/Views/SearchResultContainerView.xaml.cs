/*
 * Recyclable container that shows one search result: a row of category icons, a title, a warning
 * when some filters were ignored, and a content control created for the result's type. Init stores
 * the workroom, result wrapper and definitions and subscribes to the wrapper's DataChanged.
 * UpdateView then rebuilds the display when the view loads, or when the data changes while it is
 * loaded. Close unsubscribes, closes the content control, clears the fields and raises
 * ReadyToBeRecycled, after which Init can supply new data.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using VideoOS.Platform.Search;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Wrappers;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.DRARIVELPlugin.Results;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.RecyclingFactory;
using VideoOS.Utilities.Validation;
using Strings = VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties.Strings;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views
{
    public partial class SearchResultContainerView : IRecyclableItem, ISearchResultContainerView
    {
        /// <summary>
        /// These three fields are set together by Init and cleared together by Close; a null
        /// _workroom marks the view as holding no result.
        /// </summary>
        private IWorkroom _workroom;
        private ISearchResultDataWrapper _searchResultDataWrapper;
        private ObservableCollection<ISearchDefinitionViewModel> _searchDefinitions;

        
        /// <summary>
        /// Raised at the end of Close, once the view has dropped every reference to its previous
        /// result.
        /// </summary>
        public event EventHandler ReadyToBeRecycled;

        public SearchResultContainerView()
        {
            InitializeComponent();
        }

        private void SearchResultContainerView_OnLoaded(object sender, RoutedEventArgs e)
        {
            UpdateView();
        }

        private void SearchResultContainerView_OnUnloaded(object sender, RoutedEventArgs e)
        {
            // The content control is closed on unload, but the DataChanged subscription stays
            // until Close. A later Loaded rebuilds the content through UpdateView.
            RemoveDrarivelContentUserControl();
        }

        private void SearchResultData_DataChanged(object sender, EventArgs e)
        {
            // Changes that arrive while the view is unloaded are skipped; OnLoaded calls
            // UpdateView, so they are picked up when the view is shown again.
            if (IsLoaded)
            {
                UpdateView();
            }
        }

        private void DrarivelSearchResultUserControl_IsLoadingChanged(object sender, EventArgs args)
        {
            // Hidden rather than Collapsed keeps the progress indicator's layout space reserved
            // while it is not shown.
            _progressStatus.Visibility = ((SearchResultUserControl)sender).IsLoading
                ? Visibility.Visible
                : Visibility.Hidden;
        }

        /// <summary>
        /// Init can run before or after the view is loaded. If the view is already loaded, the
        /// display is built at once; otherwise OnLoaded builds it.
        /// </summary>
        public void Init([NotNull] IWorkroom workroom, [NotNull] ISearchResultDataWrapper searchResult,
            [NotNull] ObservableCollection<ISearchDefinitionViewModel> searchDefinitions)
        {
            workroom.NullCheck();
            searchResult.NullCheck();
            searchDefinitions.NullCheck();

            _workroom = workroom;
            _searchResultDataWrapper = searchResult;
            _searchDefinitions = searchDefinitions;

            _searchResultDataWrapper.DataChanged += SearchResultData_DataChanged;

            if (IsLoaded)
            {
                UpdateView();
            }
        }

        public void Close()
        {
            // Close needs a preceding Init, because it dereferences the wrapper without a null
            // check.
            _searchResultDataWrapper.DataChanged -= SearchResultData_DataChanged;

            RemoveDrarivelContentUserControl();
            _workroom = null;
            _searchResultDataWrapper = null;
            _searchDefinitions = null;

            ReadyToBeRecycled?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The explicit implementation forwards to the element's own DataContext.
        /// </summary>
        object ISearchResultContainerView.DataContext
        {
            get { return DataContext; }
            set { DataContext = value; }
        }

        private class TitleIconData
        {
            public TitleIconData(string tooltip, VideoOSIconSourceBase iconSource)
            {
                Tooltip = tooltip;
                IconSource = iconSource;
            }

            public string Tooltip { get; }

            public VideoOSIconSourceBase IconSource { get; }
        }

        private void UpdateView()
        {
            // Before Init or after Close the fields are null, and nothing is updated.
            if (_workroom != null)
            {
                // The wrapper maps the current definitions to the ones this result matches. Each
                // match becomes an icon whose tooltip is its category name.
                _titleIcons.ItemsSource = _searchResultDataWrapper
                    .ResolveSearchDefinitions(
                        _searchDefinitions.Select(x => x.SearchDefinitionWrapper).ToList())
                    .Select(x => new TitleIconData(x.SearchAttributeCategory.Name, x.SearchAttributeCategory.IconSource))
                    .ToList();

                // Each ignored filter name is formatted as one line, and the lines are joined into
                // the warning shown as the info image's tooltip.
                if (_searchResultDataWrapper.IgnoredSearchFilters != null && _searchResultDataWrapper.IgnoredSearchFilters.Any())
                {
                    string filters = string.Join(Environment.NewLine, _searchResultDataWrapper.IgnoredSearchFilters.Select(f =>
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Strings.CompositeSearchAgentResultWarning_ItemFormat,
                            f.Name)));

                    string warningText = string.Format(System.Globalization.CultureInfo.CurrentCulture,
                        Strings.CompositeSearchAgentResultWarning,
                        filters);

                    _partialResultInfoImage.Visibility = Visibility.Visible;
                    _partialResultInfoImage.ToolTip = warningText;
                }
                else
                {
                    _partialResultInfoImage.Visibility = Visibility.Collapsed;
                }

                // Falls back to the item name when the result has no title.
                _titleTextBlock.Text = _searchResultDataWrapper.Title ?? _searchResultDataWrapper.Item.Name;

                // The old content is closed and detached before a new one is created, so each
                // update replaces the control rather than reusing it.
                RemoveDrarivelContentUserControl();
                AddDrarivelContentUserControl();
            }
        }

        private void AddDrarivelContentUserControl()
        {
            // When the resolver returns null for the result's control type, an
            // UnknownSearchResultUserControl is shown instead.
            SearchResultUserControl content = SearchUserControlResolver.Instance
                    .CreateSearchResultUserControl(_searchResultDataWrapper.SearchResultUserControlType)
                ?? new UnknownSearchResultUserControl();

            // The handler is attached before Init, so loading changes raised during Init reach the
            // progress indicator. The visibility is then set from the state after Init.
            _progressStatus.Margin = content.DefaultLoadingVisualizationMargin;
            content.IsLoadingChanged += DrarivelSearchResultUserControl_IsLoadingChanged;
            content.Init(_searchResultDataWrapper.ToDrarivelSearchResultData());
            (content as IWorkroomInjector)?.Initialize(_workroom);

            _drarivelContentControl.Content = content;
            _progressStatus.Visibility = content.IsLoading ? Visibility.Visible : Visibility.Hidden;
        }

        private void RemoveDrarivelContentUserControl()
        {
            // Unsubscribing before Close keeps the closed control from updating this view's
            // progress indicator.
            if (_drarivelContentControl.Content is SearchResultUserControl content)
            {
                content.IsLoadingChanged -= DrarivelSearchResultUserControl_IsLoadingChanged;
                content.Close();
            }
            _drarivelContentControl.Content = null;
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new FrameworkElementAutomationPeer(this);
        }
    }
}

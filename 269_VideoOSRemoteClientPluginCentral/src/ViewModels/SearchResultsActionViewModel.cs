/*
 * Wraps a search toolbar plugin as an action that can be run on the current search results. The
 * constructor creates a plugin instance, listens for its Enabled changes, and initialises the
 * plugin before the instance. UpdateAction supplies a map from search agent plugin id to results.
 * Enabled, the tooltip and activation all filter that map by the plugin's supported provider ids.
 * On activation, the instance's outcome is re-raised as modified, deleted or restart events, and
 * Dispose closes the instance and then the plugin.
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
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// Search result action view model
    /// </summary>
    /// <seealso cref="System.ComponentModel.INotifyPropertyChanged" />
    public class SearchResultsActionViewModel : ISearchResultsActionViewModel
    {
        /// <summary>
        /// Starts true and stays so until the instance reports an Enabled change or UpdateAction
        /// runs, because the constructor never calls UpdateEnabledState.
        /// </summary>
        private bool _enabled = true;
        private readonly SearchToolbarPlugin _plugin;
        /// <summary>
        /// An empty list means results from every search agent are accepted.
        /// </summary>
        private readonly List<Guid> _supportedSearchProviderPluginIds;
        private readonly SearchToolbarPluginInstance _pluginInstance;
        /// <summary>
        /// Starts empty, so UpdateEnabledState yields false until UpdateAction supplies results.
        /// </summary>
        private Dictionary<Guid, List<ISearchResultDataWrapper>> _searchAgentPluginIdToSearchResultsDictionary = new Dictionary<Guid, List<ISearchResultDataWrapper>>();

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<EventArgs<List<SearchResultData>>> ActionResultsModified;

        public event EventHandler<EventArgs<List<SearchResultData>>> ActionResultsDeleted;

        public event EventHandler ActionResultsRequestedRestartOfSearch;

        /// <exception cref="ArgumentNullException"></exception>
        public SearchResultsActionViewModel(SearchToolbarPlugin plugin, IResourceManager resourceManager, bool isThirdPartyAction = false, string automationId = null)
        {
            if (plugin == null)
            {
                throw new ArgumentNullException(nameof(plugin));
            }

            if (resourceManager == null)
            {
                throw new ArgumentNullException(nameof(resourceManager));
            }

            _plugin = plugin;
            // Guid.Empty is removed so it cannot act as a filter entry; for example {A, Empty}
            // becomes {A}, while {Empty} or a null list becomes empty and so accepts all
            // providers.
            _supportedSearchProviderPluginIds = plugin.SupportedSearchAgentPluginIds?.Except(new[] { Guid.Empty }).ToList() ?? new List<Guid>();

            _pluginInstance = plugin.GenerateSearchToolbarPluginInstance();
            // The handler is attached before either Init call, so an Enabled change raised during
            // initialisation still reaches UpdateEnabledState.
            _pluginInstance.PropertyChanged += PluginInstanceOnPropertyChanged;
            plugin.Init();
            _pluginInstance.Init();

            IsThirdPartyAction = isThirdPartyAction;
            OverflowMode = plugin.ToolbarPluginOverflowMode;
            Command = new DelegateCommand(ActivateAction);
            // Falls back to a built-in icon when the instance supplies none.
            IconSource = _pluginInstance.IconSource ?? new VideoOSIconBuiltInSource { Icon = VideoOSIconBuiltInSource.Icons.MacroSequenceSimple };
            // Without an explicit id, the plugin type's full name is used with dots turned into
            // underscores, e.g. "A.B.C" becomes "A_B_C".
            AutomationId = automationId ?? plugin.GetType().FullName?.Replace(".", "_");
        }


        /// <inheritdoc />
        public string AutomationId { get; }

        private void PluginInstanceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The instance's flag is not copied directly, because the result filter can still
            // disable the action.
            if (e.PropertyName == nameof(SearchToolbarPluginInstance.Enabled))
            {
                UpdateEnabledState();
            }
        }

        public bool IsThirdPartyAction { get; }

        /// <inheritdoc />
        public ToolbarPluginOverflowMode OverflowMode { get; }

        /// <inheritdoc />
        public string Title => _pluginInstance.Title;

        /// <inheritdoc />
        public VideoOSIconSourceBase IconSource { get; }

        /// <inheritdoc />
        public ICommand Command { get; }

        /// <inheritdoc />
        public bool Enabled
        {
            get => _enabled;
            set
            {
                // Skips notification when the value is unchanged, so repeated recomputation does
                // not spam bindings.
                if (Equals(_enabled, value)) return;
                _enabled = value;
                OnPropertyChanged();
            }
        }

        /// <inheritdoc />
        public void UpdateAction(Dictionary<Guid, List<ISearchResultDataWrapper>> searchAgentPluginIdToSearchResultsDictionary)
        {
            // The caller's dictionary is held by reference, so later changes to it are seen by the
            // tooltip and activation without another call.
            _searchAgentPluginIdToSearchResultsDictionary = searchAgentPluginIdToSearchResultsDictionary;
            UpdateEnabledState();
        }

        /// <inheritdoc />
        public string BuildToolTip()
        {
            var rejectedResultsSuffix = string.Empty;
            // With no supported list every result is accepted, so no warning suffix is possible.
            if (_supportedSearchProviderPluginIds.Any())
            {
                var acceptedResultsCount = BuildAcceptedSearchResults().Count;
                // Example: 3 results from agent A and 2 from agent B with supported {A} give
                // accepted 3 and rejected 5 - 3 = 2, and the suffix is formatted with 3 and 2.
                var rejectedResultsCount = _searchAgentPluginIdToSearchResultsDictionary.Sum(x => x.Value.Count) - acceptedResultsCount;
                if (rejectedResultsCount > 0)
                {
                    rejectedResultsSuffix = string.Format(
                        CultureInfo.CurrentCulture,
                        Strings.SearchResultActionToolTipWarningSuffix,
                        acceptedResultsCount,
                        rejectedResultsCount);
                }
            }
            return _pluginInstance.Tooltip + rejectedResultsSuffix;
        }

        // for compatibility with multi-search results where the multi-search plugin builds it derived searches result action view models, enabled = true is not enough, 
        // the action can still be disabled if filtered by _searchAgentPluginIdToSearchResultsDictionary
        // that variable is the single source of truth for that situation.
        private void UpdateEnabledState()
        {
            // Enabled needs the instance enabled, a non-empty map, and either no filter or at
            // least one map key in the supported list. Keys count even when their result list is
            // empty. Example: supported {A} with map keys {B} gives false.
            var enabled = false;
            if (_pluginInstance.Enabled)
            {
                if (_searchAgentPluginIdToSearchResultsDictionary.Any())
                {
                    if (!_supportedSearchProviderPluginIds.Any() || // original behaviour of DRARIVEL's SDK => all providers accepted
                        _searchAgentPluginIdToSearchResultsDictionary.Any(x => _supportedSearchProviderPluginIds.Contains(x.Key))) // case with at least one of these providers is accepted
                    {
                        enabled = true;
                    }
                }
            }

            // Assigned through the property so PropertyChanged fires only on a real change.
            Enabled = enabled;
        }

        /// <exception cref="InvalidOperationException"></exception>
        private void ActivateAction(object obj)
        {
            var selectedResults = BuildAcceptedSearchResults();

            // Telemetry is recorded before the plugin runs, so it is sent even if activation
            // throws.
            ClientControl.Instance.TelemetryClient.TrackEvent(
                "Search Action", 
                new Dictionary<string, string>
                {
                    { "Action name", Title }, 
                    { "Is 3rd party action", IsThirdPartyAction.ToString() }, 
                    { "Selected search results count", selectedResults.Count.ToString(CultureInfo.InvariantCulture) } 
                },
                null);

            // The result may be null. The three follow-ups are checked independently, so one
            // activation can raise modified, then deleted, then restart.
            var result = _pluginInstance.Activate(selectedResults.Select(x => x.ToDrarivelSearchResultData()));
            if (result?.ModifiedResults is { } modifiedResults && modifiedResults.Any())
            {
                ActionResultsModified?.Invoke(this, new EventArgs<List<SearchResultData>>(modifiedResults.ToList()));
            }

            if (result?.DeletedResults is { } deletedResults && deletedResults.Any())
            {
                ActionResultsDeleted?.Invoke(this, new EventArgs<List<SearchResultData>>(deletedResults.ToList()));
            }

            if (result?.RestartSearch == true)
            {
                ActionResultsRequestedRestartOfSearch?.Invoke(this, EventArgs.Empty);
            }
        }

        private List<ISearchResultDataWrapper> BuildAcceptedSearchResults()
        {
            var selectedResults = new List<ISearchResultDataWrapper>();
            // The same filter feeds both the tooltip count and the activation input, so the two
            // always agree.
            if (_supportedSearchProviderPluginIds.Count == 0)
            {
                // all search results
                selectedResults.AddRange(_searchAgentPluginIdToSearchResultsDictionary.SelectMany(x=> x.Value));
            }
            else
            {
                // only accepted search results
                selectedResults.AddRange(
                    _searchAgentPluginIdToSearchResultsDictionary
                        .Where(kvp => _supportedSearchProviderPluginIds.Contains(kvp.Key))
                        .SelectMany(x=> x.Value));
            }

            return selectedResults;
        }

        /// <inheritdoc />
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private bool _disposed;
        protected virtual void Dispose(bool disposing)
        {
            // Runs its cleanup once and only from Dispose(); the disposing-false path leaves
            // _disposed unset.
            if (_disposed) return;
            if (!disposing) return;

            _disposed = true;
            // Closes the instance before its plugin, the reverse of the initialisation order.
            _pluginInstance?.Close();
            _plugin?.Close();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

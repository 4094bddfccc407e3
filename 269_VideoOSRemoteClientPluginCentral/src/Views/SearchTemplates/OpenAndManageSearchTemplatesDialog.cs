/*
 * A WPF dialog that lists saved search templates, lets the user filter them by text or to private
 * ones only, and save, delete or open the selected one. Loading goes through
 * FindSearchTemplatesAsync, which asks the template manager for matches, turns each into a list
 * item by deserializing its query, and selects the first. Actions that would leave the current
 * selection (switching items, changing the filter, toggling the private checkbox, opening,
 * closing) first call PromptToSaveChangesIfNeededAsync, which may save, discard or veto. The
 * _selectionChanging and _clearingTemplateFilter flags keep handlers from reacting to changes the
 * code makes itself. Save and delete run inside a modal progress dialog and reload the list
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Combiners;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Models.Serialization;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.SearchTemplates;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using static VideoOS.UI.Common.WPF.CustomControls.SearchBox;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
    /// <summary>
    /// Interaction logic for OpenAndManageSearchTemplatesDialog.xaml
    /// </summary>
    internal partial class OpenAndManageSearchTemplatesDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Passed to the manager as the result count with offset 0, so only the first 1000 matching
        /// templates ever appear in the list.
        /// </summary>
        internal const int MaxSearchTemplateResults = 1000;

        private readonly IControllerManager _controllerManager;
        private readonly ISearchTemplateManager _searchTemplateManager;
        private readonly ISearchSerializer _searchSerializer;
        private readonly int _maxCameraCount;
        private readonly IWpfMessageBoxService _msgBoxService;

        /// <summary>
        /// Each search cancels and replaces this source; a search whose token was cancelled while
        /// it awaited leaves the panels and list to the newer search.
        /// </summary>
        private CancellationTokenSource _cancelSearchTokenSource;
        /// <summary>
        /// Set while the old filter text is written back, so the SearchTextChanged event that write
        /// raises is ignored.
        /// </summary>
        private bool _clearingTemplateFilter;
        private bool _userHasEditSearchPermission;
        private bool _userHasDeleteSearchPermission;
        private bool _privateSearchChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public BulkObservableCollection<SearchTemplateListItem> SearchTemplates { get; } = new BulkObservableCollection<SearchTemplateListItem>();

        private SearchTemplateListItem __selectedSearchTemplate;

        public SearchTemplateListItem SelectedSearchTemplate
        {
            get => __selectedSearchTemplate;
            set
            {
                // The setter recomputes both permissions: a private template is editable and
                // deletable, a public one, or no selection, depends only on the manager's public
                // permissions.
                __selectedSearchTemplate = value;
                OnPropertyChanged();

                UserHasEditSearchPermission = (SelectedSearchTemplate?.IsPrivate ?? false) || _searchTemplateManager.UserHasEditPublicSearchPermission;
                UserHasDeleteSearchPermission = (SelectedSearchTemplate?.IsPrivate ?? false) || _searchTemplateManager.UserHasDeletePublicSearchPermission;
                UpdateCombineTypeDisplay();
            }
        }

        /// <summary>
        /// Set while code assigns SelectedSearchTemplate, so the SelectionChanged handler returns
        /// at once instead of prompting again.
        /// </summary>
        private bool _selectionChanging;

        public bool PrivateSearchEnabled
        {
            // The private-only checkbox is usable only with read access to public templates;
            // without it Window_Loaded forces the box checked.
            get => _searchTemplateManager.UserHasReadPublicSearchPermission;
        }

        public bool PrivateSearchChecked
        {
            get { return _privateSearchChecked; }
            set
            {
                _privateSearchChecked = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// The current user has permission to edit the selected template
        /// - Private templates - information writable (can be deleted)
        /// - Public templates - need an extra permission
        /// </summary>
        public bool UserHasEditSearchPermission
        {
            get => _userHasEditSearchPermission;
            private set
            {
                _userHasEditSearchPermission = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The current user has permission to delete the selected template
        /// - Private templates - can be deleted
        /// - Public templates - need an extra permission
        /// </summary>
        public bool UserHasDeleteSearchPermission
        {
            get => _userHasDeleteSearchPermission;
            private set
            {
                _userHasDeleteSearchPermission = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set after the active template is deleted; on close the manager's active template is then
        /// cleared by loading null.
        /// </summary>
        private bool _closeActiveSearchWhenClosing;

        public OpenAndManageSearchTemplatesDialog([NotNull] IControllerManager controllerManager,
                                                  [NotNull] ISearchTemplateManager searchTemplateManager,
                                                  [NotNull] ISearchSerializer searchSerializer,
                                                  int maxCameraCount,
                                                  [CanBeNull] IWpfMessageBoxService msgBoxService = null)
        {
            controllerManager.NullCheck();
            searchTemplateManager.NullCheck();
            searchSerializer.NullCheck();

            _controllerManager = controllerManager;
            _searchTemplateManager = searchTemplateManager;
            _searchSerializer = searchSerializer;
            _maxCameraCount = maxCameraCount;

            // Without an injected service, message boxes are shown through a window tied to this
            // dialog.
            _msgBoxService = msgBoxService ?? new WpfMessageBoxServiceWindow(this);

            InitializeComponent();
        }

        /// <summary>
        /// The And/Or label shows only when the selection has more than one filter category and
        /// multi-search is allowed; a template with one category, or none selected, collapses it.
        /// </summary>
        private void UpdateCombineTypeDisplay()
        {
            if (SelectedSearchTemplate != null && SelectedSearchTemplate.SearchFilterCategories.Count() > 1 && IsMultiSearchAvailable(_controllerManager, SelectedSearchTemplate.SearchFilterCategories))
            {
                _labelCombineType.Text = SelectedSearchTemplate.CombineType == SearchResultCombineType.And ? Strings.CriteriaView_AndRadioButtonText : Strings.CriteriaView_OrRadioButtonText;
                _labelCombineType.Visibility = Visibility.Visible;
            }
            else
            {
                _labelCombineType.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Runs the save prompt when the user moves away from an item: it puts the previous item
        /// back as selected, prompts, and only then moves to the new item, so a vetoed prompt
        /// leaves the old item selected.
        /// </summary>
        private void SearchTemplateListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty RemovedItems means nothing was deselected, as on the first selection, so
            // there are no unsaved edits to protect.
            if (e.RemovedItems.Count <= 0)
            {
                // Will leave current search template in this case

                return;
            }

            if (_selectionChanging)
            {
                return;
            }

            _selectionChanging = true;

            // The item being left is the one whose edits may need saving.
            var selectedSearchTemplate = (SearchTemplateListItem)e.RemovedItems[0];
            var newTemplate = e.AddedItems.Count > 0 ? (SearchTemplateListItem)e.AddedItems[0] : null;
            SelectedSearchTemplate = selectedSearchTemplate;

            if (PromptToSaveChangesIfNeededAsync(selectedSearchTemplate))
            {
                // The new item is looked up by Id in the current list rather than used directly,
                // since saving may have reloaded the list with new item objects.
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == newTemplate?.SearchTemplate.Id);
            }

            _selectionChanging = false;
        }

        /// <summary>
        /// Returns true when the caller may go on and false to veto; it blocks on a modal message
        /// box. Unmodified or null templates pass without a prompt.
        /// </summary>
        private bool PromptToSaveChangesIfNeededAsync(SearchTemplateListItem searchTemplate)
        {
            if (searchTemplate == null || !searchTemplate.IsModified)
            {
                return true;
            }

            // A template with an empty name cannot be saved, so the box then offers only Discard
            // (OK) or Cancel.
            var canSave = searchTemplate.Name.Length > 0;

            var message = canSave
                ? string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DiscardChanges_Text, searchTemplate.Name)
                : Strings.ManageSearchTemplatesDialog_DiscardChangesSaveNotPossible_Text;

            var buttons = canSave
                ? WpfMessageBoxButton.YesNoCancel
                : WpfMessageBoxButton.OKCancel;

            var config = canSave ? new WpfMessageBoxConfiguration
            {
                Icon = Icon,
                YesButtonText = Strings.ManageSearchTemplatesDialog_ButtonSave,
                YesButtonStyle = TryFindResource("ScPrimaryButton") as Style,
                NoButtonText = Strings.ManageSearchTemplatesDialog_ButtonDiscardChanges,
                NoButtonStyle = TryFindResource("ScSecondaryButton") as Style,
                CancelButtonStyle = TryFindResource("ScInvisibleButton") as Style
            } : new WpfMessageBoxConfiguration
            {
                Icon = Icon,
                OkButtonText = Strings.ManageSearchTemplatesDialog_ButtonDiscardChanges,
                OkButtonStyle = TryFindResource("ScPrimaryButton") as Style,
                CancelButtonText = Strings.ManageSearchTemplatesDialog_ButtonCancel,
                CancelButtonStyle = TryFindResource("ScSecondaryButton") as Style,
            };

            var result = _msgBoxService.Show(message, Strings.ManageSearchTemplatesDialog_DiscardChanges_Title, buttons, config);

            // None and Cancel veto; Yes saves and vetoes only if the save fails; No and OK fall
            // through to the discard step.
            switch (result)
            {
                case WpfMessageBoxResult.None:
                case WpfMessageBoxResult.Cancel:
                    return false;
                case WpfMessageBoxResult.Yes:
                    if (!SaveSearchTemplate(searchTemplate))
                    {
                        return false;
                    }
                    break;
            }

            // Discarding resets the item's edits; after a successful Yes no reset is needed, as
            // the save already cleared the modified state.
            if ((canSave && result == WpfMessageBoxResult.No) || (!canSave && result == WpfMessageBoxResult.OK))
            {
                searchTemplate.Reset(true);
            }

            return true;
        }

        /// <summary>
        /// Shows the loading panel, queries the manager with the filter text and private flag, then
        /// fills the list or shows a message.
        /// </summary>
        private async Task FindSearchTemplatesAsync()
        {
            _cancelSearchTokenSource?.Cancel();
            _cancelSearchTokenSource = new CancellationTokenSource();
            var token = _cancelSearchTokenSource.Token;

            // The list is emptied before the await so stale items are not shown while loading.
            SearchTemplates.Clear();
            _messagePanel.Visibility = Visibility.Hidden;
            _loadingPanel.Visibility = Visibility.Visible;

            var result = await _searchTemplateManager.FindSearchTemplatesAsync(MaxSearchTemplateResults, 0, _searchTemplateFilter.SearchText, PrivateSearchChecked);

            // The manager call does not receive the token, so a superseded search still completes;
            // only its effect on the UI is dropped here.
            if (!token.IsCancellationRequested)
            {
                _loadingPanel.Visibility = Visibility.Hidden;

                if (result.Success)
                {
                    // The items are added in one bulk Reset notification instead of one
                    // notification per item.
                    SearchTemplates.Clear();
                    SearchTemplates.AddRange(result.SearchTemplates.Select(t => CreateSearchTemplateListItem(_searchSerializer, t)), System.Collections.Specialized.NotifyCollectionChangedAction.Reset);

                    if (SearchTemplates.Any())
                    {
                        // Going through the property setter also refreshes permissions and the
                        // combine-type label.
                        SelectedSearchTemplate = SearchTemplates.First();
                    }
                    else
                    {
                        // An empty result with filter text or the private-only box checked is
                        // reported as "no matches" rather than "no templates".
                        var isUsingSearchFilter = !string.IsNullOrEmpty(_searchTemplateFilter.SearchText) || PrivateSearchChecked;
                        _message.Text = isUsingSearchFilter ? Strings.ManageSearchTemplatesDialog_NoSearchTemplatesMatchesFilter : Strings.ManageSearchTemplatesDialog_NoSearchTemplates;
                        _messagePanel.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    _message.Text = Strings.ManageSearchTemplatesDialog_UnableToLoadTemplates;
                    _messagePanel.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Builds a list item from the deserialized query: combine type defaults to Or, critical
        /// errors and unavailable multi-search are turned into flags, and a custom time scope is
        /// used only when duration type, from and to are all present; otherwise the time is null
        /// and the default duration applies.
        /// </summary>
        internal SearchTemplateListItem CreateSearchTemplateListItem(ISearchSerializer serializer, ISearchTemplate searchTemplate)
        {
            var deserializeResult = serializer.Deserialize(searchTemplate.SearchQuery);

            var filterCombineType = SearchResultCombineType.Or;
            if (deserializeResult.SerializerData?.CombineType != null)
            {
                filterCombineType = deserializeResult.SerializerData.CombineType.Value;
            }


            var unknownScopeCount = deserializeResult.Errors.OfType<ScopeSerializerError>().Count(e => e.Cause == ScopeSerializerError.ScopeErrors.UnknownItem);
            // Unknown scope items still count; e.g. 3 deserialized items and 2 unknown-item errors
            // give scopeCount 5 and unknownScopeCount 2.
            var scopeCount = (deserializeResult.SerializerData?.Items?.Count ?? 0) + unknownScopeCount;
            var hasCustomScopeDuration = deserializeResult.SerializerData?.ScopeDurationType != null && deserializeResult.SerializerData.FromTime != null && deserializeResult.SerializerData.ToTime != null;
            var selectTime = hasCustomScopeDuration ? new TimeScope(deserializeResult.SerializerData.FromTime.Value, deserializeResult.SerializerData.ToTime.Value) : null;
            var scopeDuration = hasCustomScopeDuration ? ScopeDuration.Parse(deserializeResult.SerializerData.ScopeDurationType.Value) : ScopeDuration.DefaultScopeDuration;

            return new SearchTemplateListItem(
                searchTemplate,
                filterCombineType,
                deserializeResult.SearchFilterCategories,
                deserializeResult.Errors.Any(e => e.IsCritical),
                !IsMultiSearchAvailable(_controllerManager, deserializeResult.SearchFilterCategories),
                unknownScopeCount,
                scopeCount,
                _maxCameraCount,
                selectTime,
                scopeDuration);
        }

        /// <summary>
        /// Shows a modal progress dialog that runs the update task and returns its outcome, which
        /// the save prompt uses to decide whether to veto.
        /// </summary>
        private bool SaveSearchTemplate(SearchTemplateListItem searchTemplate)
        {
            var progress = new ProgressBarDialog
            {
                Title = Strings.ManageSearchTemplatesDialog_SaveTitle,
                ProgressBarStatusText = Strings.ManageSearchTemplatesDialog_SaveInProgress,
                SucceededStatusText = Strings.ManageSearchTemplatesDialog_SaveSuccess,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            return progress.ShowDialog(UpdateSearchTemplateInManagerAsync(searchTemplate, progress), false);
        }

        /// <summary>
        /// Sends the template's stored query with the edited name and description. On success it
        /// reloads the list and reselects the same template by Id; on failure the error message
        /// becomes the progress dialog's failure text.
        /// </summary>
        private async Task<bool> UpdateSearchTemplateInManagerAsync(SearchTemplateListItem searchTemplate, ProgressBarDialog progressBarDialog)
        {
            var searchQuery = searchTemplate.SearchTemplate.SearchQuery;

            var result = await _searchTemplateManager.UpdateSearchTemplateAsync(
                searchTemplate.SearchTemplate,
                searchTemplate.Name,
                searchTemplate.Description,
                searchQuery);

            if (result.Success)
            {
                _searchSerializer.Deserialize(result.SearchTemplate.SearchQuery);

                // The Id is captured first because the reload recreates every list item.
                var selectedId = searchTemplate.SearchTemplate.Id;
                searchTemplate.ResetModified();
                await FindSearchTemplatesAsync();
                // The flag keeps this reselection from triggering another save prompt.
                _selectionChanging = true;
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == selectedId);
                _selectionChanging = false;
            }
            else
            {
                progressBarDialog.FailedStatusText = result.ErrorMessage;
            }

            return result.Success;
        }

        /// <summary>
        /// On success any pending edits on the selection are dropped without a prompt, then the
        /// reload selects the first remaining template; on failure the error text goes to the
        /// progress dialog.
        /// </summary>
        private async Task<bool> DeleteSearchTemplateInManagerAsync(SearchTemplateListItem searchTemplate, ProgressBarDialog progressBarDialog)
        {
            var result = await _searchTemplateManager.DeleteSearchTemplateAsync(searchTemplate.SearchTemplate.Id);

            if (result.Success)
            {
                if (SelectedSearchTemplate.IsModified)
                {
                    SelectedSearchTemplate.Reset(false);
                }
                await FindSearchTemplatesAsync();
            }
            else
            {
                progressBarDialog.FailedStatusText = result.ErrorMessage;
            }

            return result.Success;
        }

        /// <summary>
        /// Sets the icon, forces private-only when public templates are unreadable, loads the list,
        /// and then selects the manager's active template if it is present, falling back to the
        /// first item.
        /// </summary>
        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Icon = OemResourceController.Instance.ApplicationIcon;
            PrivateSearchChecked = !_searchTemplateManager.UserHasReadPublicSearchPermission;

            await FindSearchTemplatesAsync();

            if (_searchTemplateManager.ActiveSearchTemplate != null)
            {
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == _searchTemplateManager.ActiveSearchTemplate.Id) ?? SearchTemplates.FirstOrDefault();

                if (SelectedSearchTemplate != null)
                {
                    // The active template may be far down a list of up to 1000 items, so it is
                    // scrolled into view.
                    _searchTemplateList.ScrollIntoView(SelectedSearchTemplate);
                }
            }

            UpdateCombineTypeDisplay();
        }

        private void Window_OnClosing(object sender, CancelEventArgs e)
        {
            // Closing is cancelled when the user vetoes the save prompt.
            e.Cancel = !PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate);
            if (!e.Cancel && _closeActiveSearchWhenClosing)
            {
                // Runs only when the active template was deleted in this dialog, so the closed
                // dialog does not leave the deleted template loaded.
                _searchTemplateManager.LoadSearchTemplate(null, false);
            }
        }

        /// <summary>
        /// A new filter text reloads the list only after the save prompt allows it; a veto puts the
        /// old text back.
        /// </summary>
        private async void SearchTemplateFilter_OnSearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            if (_clearingTemplateFilter)
            {
                return;
            }

            if (PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate))
            {
                await FindSearchTemplatesAsync();
            }
            else
            {
                _clearingTemplateFilter = true;
                _searchTemplateFilter.SearchText = e.OldValue;
                _clearingTemplateFilter = false;
            }
        }

        /// <summary>
        /// After the reload the previous template is reselected by Id; if the new filter hides it,
        /// for example a public one under private-only, the selection becomes null.
        /// </summary>
        private async void CheckBoxPrivateTemplateOnly_CheckedChanged(object sender, RoutedEventArgs e)
        {
            var selectedId = SelectedSearchTemplate?.SearchTemplate.Id;
            if (PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate))
            {
                await FindSearchTemplatesAsync();
                _selectionChanging = true;
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == selectedId);
                _selectionChanging = false;
            }
        }

        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SaveButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Saves the selection through the same progress dialog used by the prompt; the outcome
            // is shown there.
            SaveSearchTemplate(SelectedSearchTemplate);
        }

        /// <summary>
        /// Asks for confirmation with a stronger message when the template is the active one,
        /// deletes it only on Remove, and marks the active search to be closed with the dialog.
        /// </summary>
        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            var name = SelectedSearchTemplate.Name;
            var isActiveTemplate = Equals(_searchTemplateManager.ActiveSearchTemplate?.Id, SelectedSearchTemplate.SearchTemplate.Id);
            var message = isActiveTemplate
                ? string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_TextActive, name)
                : string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_Text, name);

            var config = new WpfMessageBoxConfiguration
            {
                Icon = Icon,
                RemoveButtonText = Strings.ManageSearchTemplatesDialog_ButtonDeleteConfirm,
                CancelButtonText = Strings.ManageSearchTemplatesDialog_ButtonCancel
            };

            var result = _msgBoxService.Show(message, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_Title, WpfMessageBoxButton.RemoveCancel, config);

            if (result != WpfMessageBoxResult.Remove)
            {
                return;
            }

            var progressBarDialog = new ProgressBarDialog
            {
                Title = Strings.ManageSearchTemplatesDialog_DeleteTitle,
                ProgressBarStatusText = Strings.ManageSearchTemplatesDialog_DeleteInProgress,
                SucceededStatusText = Strings.ManageSearchTemplatesDialog_DeleteSuccess,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // ShowDialog returns true only when the delete task reported success.
            if (progressBarDialog.ShowDialog(DeleteSearchTemplateInManagerAsync(SelectedSearchTemplate, progressBarDialog), false))
            {
                if (isActiveTemplate)
                {
                    _closeActiveSearchWhenClosing = true;
                }
            }
        }

        private void SearchTemplateItem_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking an item goes through the Open button's click handler, so it follows
            // the same checks.
            _openButton.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
        }

        /// <summary>
        /// Skips templates that cannot be opened, runs the save prompt, loads the template into the
        /// manager and closes only if loading succeeded. The close then prompts again, which passes
        /// as the edits were saved or discarded.
        /// </summary>
        private void OpenButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!SelectedSearchTemplate.CanBeOpened)
            {
                return;
            }

            if (PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate))
            {
                var result = _searchTemplateManager.LoadSearchTemplate(SelectedSearchTemplate.SearchTemplate, false);

                if (result.Success)
                {
                    Close();
                }
            }
        }

        /// <summary>
        /// Evaluate if the search can search multiple sites or not
        /// </summary>
        internal static bool IsMultiSearchAvailable(IControllerManager controllerManager, IEnumerable<VideoOS.Platform.Search.SearchFilterCategory> searchFilterCategory)
        {
            // Zero or one category never needs multi-search; two or more depend on the master
            // server's MultipleSimultaneousSearches option.
            return searchFilterCategory.Count() < 2 || controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().MultipleSimultaneousSearches;
        }
    }
}

/*
 * Lists stored search templates in a WPF dialog and lets the user edit, save and delete them
 * without silently losing unsaved edits. Loading the window, changing the filter text and toggling
 * the private-only box all refill the list through FindSearchTemplatesAsync. Before the selection,
 * filter or checkbox changes take effect, and before the window closes,
 * PromptToSaveChangesIfNeededAsync asks whether to save or discard the edits of the affected
 * template; a Cancel reverts the change. Saves and deletes run inside a modal ProgressBarDialog,
 * then refetch the list, and saves reselect the template by its Id. The two boolean flags stop the
 * selection and filter handlers from reacting to changes this class makes itself.
 */
namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Views.SearchTemplates
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using CentralizedSearch.SearchTemplates;
    using Models.BindingObjects;
    using Models.Serialization;
    using Properties;
    using RemoteClient.Application.Controllers;
    using RemoteClient.Application.UI.Common;
    using RemoteClient.Application.UI.Search;
    using VideoOS.UI.Common.WPF.Annotations;
    using static VideoOS.UI.Common.WPF.CustomControls.SearchBox;
    using VideoOS.RemoteClient.GisMapData.Common;
    using VideoOS.UI.Common.WPF.Utils.MessageBox;
    using VideoOS.Utilities.Validation;

    /// <summary>
    /// Interaction logic for ManageSearchTemplatesDialog.xaml
    /// </summary>
    internal partial class ManageSearchTemplatesDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Source of the template list and target of every update, delete and load request; it also
        /// reports which template is currently active.
        /// </summary>
        private readonly ISearchTemplateManager _searchTemplateManager;
        private readonly ISearchSerializer _searchSerializer;
        private readonly IWpfMessageBoxService _msgBoxService;

        /// <summary>
        /// Replaced on every fetch. The token is checked only after the manager call returns, so a
        /// fetch overtaken by a newer one drops its results instead of applying them.
        /// </summary>
        private CancellationTokenSource _cancelSearchTokenSource;
        private SearchTemplateListItem _selectedSearchTemplate;
        /// <summary>
        /// True only while the filter handler writes the previous text back, so the text-changed
        /// event that write raises is ignored.
        /// </summary>
        private bool _clearingTemplateFilter;
        /// <summary>
        /// True while this class assigns SelectedSearchTemplate itself, so the selection handler
        /// does not prompt again for those changes.
        /// </summary>
        private bool _selectionChanging;
        /// <summary>
        /// Set once a delete of the manager's active template succeeds; closing the window then
        /// calls LoadSearchTemplate(null).
        /// </summary>
        private bool _closeActiveSearchWhenClosing;

        public SearchTemplateListItem SelectedSearchTemplate
        {
            get { return _selectedSearchTemplate; }
            set
            {
                _selectedSearchTemplate = value;
                // Raised on every assignment, including one that sets the same item again.
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Rebuilt from the manager on each fetch, so items held from before a fetch are no longer
        /// in it afterwards.
        /// </summary>
        public BulkObservableCollection<SearchTemplateListItem> SearchTemplates { get; } = new BulkObservableCollection<SearchTemplateListItem>();

        public ManageSearchTemplatesDialog([NotNull] ISearchTemplateManager searchTemplateManager, [NotNull] ISearchSerializer searchSerializer, [CanBeNull] IWpfMessageBoxService msgBoxService = null)
        {
            searchTemplateManager.NullCheck(nameof(searchTemplateManager));
            searchSerializer.NullCheck(nameof(searchSerializer));
            _searchTemplateManager = searchTemplateManager;
            _searchSerializer = searchSerializer;
            // With no message box service supplied, a window-based one tied to this dialog is
            // used.
            _msgBoxService = msgBoxService ?? new WpfMessageBoxServiceWindow(this);

            InitializeComponent();
        }

        /// <summary>
        /// Handles a selection change in two steps. It first puts the selection back on the
        /// template being left, then moves to the new one only if the prompt allows it.
        /// </summary>
        private void SearchTemplateListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nothing was deselected, for example on the first selection, so there are no edits to
            // guard.
            if (e.RemovedItems.Count <= 0)
            {
                return;
            }

            if (_selectionChanging)
            {
                return;
            }

            _selectionChanging = true;
            SearchTemplateListItem previousTemplate = (SearchTemplateListItem)e.RemovedItems[0];
            SearchTemplateListItem newTemplate = e.AddedItems.Count > 0 ? (SearchTemplateListItem)e.AddedItems[0] : null;

            // Restoring the previous template first means that a Cancel leaves the edited template
            // selected.
            SelectedSearchTemplate = previousTemplate;
            if (PromptToSaveChangesIfNeededAsync(previousTemplate))
            {
                // Looks the new template up by Id. When nothing was added, newTemplate is null and
                // no Guid equals a null Guid?, so the selection becomes null.
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == newTemplate?.SearchTemplate.Id);
            }

            _selectionChanging = false;
        }

        /// <summary>
        /// Returns true when the caller may go on with its change. A null or unmodified template
        /// returns true without asking the user.
        /// </summary>
        private bool PromptToSaveChangesIfNeededAsync(SearchTemplateListItem searchTemplate)
        {
            if (searchTemplate is null || !searchTemplate.IsModified)
            {
                return true;
            }

            // A template whose name is empty cannot be saved. The user is then offered only
            // Discard (OK) or Cancel instead of Save, Discard and Cancel.
            bool canSave = searchTemplate.Name.Length > 0;
            string label;
            WpfMessageBoxButton buttons;
            WpfMessageBoxConfiguration configuration;
            if (canSave)
            {
                label = string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DiscardChanges_Text, searchTemplate.Name);
                buttons = WpfMessageBoxButton.YesNoCancel;
                configuration = new WpfMessageBoxConfiguration
                {
                    Icon = Icon,
                    YesButtonText = Strings.ManageSearchTemplatesDialog_ButtonSave,
                    YesButtonStyle = TryFindResource("ScPrimaryButton") as Style,
                    NoButtonText = Strings.ManageSearchTemplatesDialog_ButtonDiscardChanges,
                    NoButtonStyle = TryFindResource("ScSecondaryButton") as Style,
                    CancelButtonStyle = TryFindResource("ScInvisibleButton") as Style,
                };
            }
            else
            {
                label = Strings.ManageSearchTemplatesDialog_DiscardChangesSaveNotPossible_Text;
                buttons = WpfMessageBoxButton.OKCancel;
                configuration = new WpfMessageBoxConfiguration
                {
                    Icon = Icon,
                    OkButtonText = Strings.ManageSearchTemplatesDialog_ButtonDiscardChanges,
                    OkButtonStyle = TryFindResource("ScPrimaryButton") as Style,
                    CancelButtonText = Strings.ManageSearchTemplatesDialog_ButtonCancel,
                    CancelButtonStyle = TryFindResource("ScSecondaryButton") as Style
                };
            }

            WpfMessageBoxResult result = _msgBoxService.Show(label, Strings.ManageSearchTemplatesDialog_DiscardChanges_Title, buttons, configuration);
            // None or Cancel blocks the caller. Yes saves first, and a failed save also blocks, so
            // the edits are kept.
            switch (result)
            {
                case WpfMessageBoxResult.None:
                case WpfMessageBoxResult.Cancel:
                    return false;
                default:
                    if (result == WpfMessageBoxResult.Yes)
                    {
                        if (!SaveSearchTemplate(searchTemplate))
                        {
                            return false;
                        }
                    }

                    break;
            }

            // Discard maps to No when saving was offered and to OK when it was not. Both cases
            // drop the edits with Reset.
            if ((canSave && result == WpfMessageBoxResult.No) || (!canSave && result == WpfMessageBoxResult.OK))
            {
                searchTemplate.Reset();
            }

            return true;
        }

        /// <summary>
        /// Requests up to 1000 templates from offset 0, filtered by the search text and the
        /// private-only checkbox. The list is emptied and the loading panel shown before the await,
        /// so stale items are never visible during the load.
        /// </summary>
        private async Task FindSearchTemplatesAsync()
        {
            _cancelSearchTokenSource?.Cancel();
            _cancelSearchTokenSource = new CancellationTokenSource();
            CancellationToken token = _cancelSearchTokenSource.Token;

            SearchTemplates.Clear();
            _messagePanel.Visibility = Visibility.Collapsed;
            _loadingPanel.Visibility = Visibility.Visible;
            IFindSearchTemplatesResult result =
                await _searchTemplateManager.FindSearchTemplatesAsync(1000, 0, _searchTemplateFilter.SearchText, _checkBoxPrivateTemplateOnly.IsChecked.GetValueOrDefault(false));

            // A newer fetch has started; returning here leaves the loading panel to that call.
            if (token.IsCancellationRequested)
            {
                return;
            }

            _loadingPanel.Visibility = Visibility.Collapsed;
            if (result.Success)
            {
                SearchTemplates.Clear();
                SearchTemplates.AddRange(
                    result.SearchTemplates.Select(t => OpenSearchTemplateDialog.CreateSearchTemplateListItem(_searchSerializer, t)), System.Collections.Specialized.NotifyCollectionChangedAction.Reset);
                // The first template is selected directly, without the prompt, because the list
                // has just been rebuilt.
                if (SearchTemplates.Any())
                {
                    SelectedSearchTemplate = SearchTemplates.First();
                }
                else
                {
                    // The empty-list message tells apart "nothing matches the filter" from "there
                    // are no templates at all".
                    bool filtered = !string.IsNullOrEmpty(_searchTemplateFilter.SearchText) || _checkBoxPrivateTemplateOnly.IsChecked.GetValueOrDefault(false);
                    _message.Text = filtered ? Strings.ManageSearchTemplatesDialog_NoSearchTemplatesMatchesFilter : Strings.ManageSearchTemplatesDialog_NoSearchTemplates;
                    _messagePanel.Visibility = Visibility.Visible;
                }
            }
            else
            {
                // On failure the list stays empty and a load-error message is shown instead.
                _message.Text = Strings.ManageSearchTemplatesDialog_UnableToLoadTemplates;
                _messagePanel.Visibility = Visibility.Visible;
            }
        }

        private bool SaveSearchTemplate(SearchTemplateListItem searchTemplate)
        {
            // UpdateSearchTemplateInManagerAsync is invoked while the arguments are evaluated, so
            // the update starts before the modal progress dialog opens. The dialog's result is
            // returned as the save outcome.
            return new ProgressBarDialog
            {
                Title = Strings.ManageSearchTemplatesDialog_SaveTitle,
                ProgressBarStatusText = Strings.ManageSearchTemplatesDialog_SaveInProgress,
                SavingSucceededStatusText = Strings.ManageSearchTemplatesDialog_SaveSuccess,
                SavingFailedStatusText = Strings.ManageSearchTemplatesDialog_SaveFailed,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog(UpdateSearchTemplateInManagerAsync(searchTemplate), false);
        }

        private async Task<bool> UpdateSearchTemplateInManagerAsync(SearchTemplateListItem searchTemplate)
        {
            // If the included scope items has been removed, remove this element from the search query before saving.
            string query = searchTemplate.SearchTemplate.SearchQuery;
            // Example: the stored template includes scope items but the user cleared that option.
            // The scope items are then stripped from the query that is saved.
            if (!searchTemplate.IncludesScopeItems && searchTemplate.SearchTemplate.IncludesScopeItems)
            {
                query = _searchSerializer.RemoveScopeItemsFromXml(query);
            }

            IUpdateSearchTemplateResult result =
                await _searchTemplateManager.UpdateSearchTemplateAsync(
                    searchTemplate.SearchTemplate, searchTemplate.Name, searchTemplate.Description, searchTemplate.IncludesScopeItems, query);
            if (result.Success)
            {
                _searchSerializer.Deserialize(result.SearchTemplate.SearchQuery);
                // The Id is captured before the refetch because the refetch replaces every item
                // with a new instance.
                Guid selectedId = searchTemplate.SearchTemplate.Id;
                // Clearing the modified flag before the refetch means any prompt reached while the
                // list is rebuilt finds nothing to save.
                searchTemplate.ResetModified();
                await FindSearchTemplatesAsync();
                // The reselection is guarded so that the selection handler does not run the save
                // prompt for it.
                _selectionChanging = true;
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == selectedId);
                _selectionChanging = false;
            }

            return result.Success;
        }

        /// <summary>
        /// Deletes by Id. The edit check that follows acts on SelectedSearchTemplate, which is the
        /// item the delete button passes in.
        /// </summary>
        private async Task<bool> DeleteSearchTemplateInManagerAsync(SearchTemplateListItem searchTemplate)
        {
            IResult result = await _searchTemplateManager.DeleteSearchTemplateAsync(searchTemplate.SearchTemplate.Id);
            if (result.Success)
            {
                if (SelectedSearchTemplate.IsModified)
                {
                    // Edits to the deleted template are dropped so that the refetch that follows
                    // cannot trigger a save prompt for it.
                    SelectedSearchTemplate.Reset(false);
                }

                await FindSearchTemplatesAsync();
            }

            return result.Success;
        }

        private async void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The icon is set before the fetch, so the prompt and confirmation boxes created later
            // reuse it.
            Icon = OemResourceController.Instance.ApplicationIcon;
            await FindSearchTemplatesAsync();
        }

        private void Window_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A Cancel, or a failed save, in the prompt keeps the window open.
            bool cancel = !PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate);
            e.Cancel = cancel;
            if (!cancel && _closeActiveSearchWhenClosing)
            {
                // Closing proceeds after the active template was deleted, so the manager is told
                // to load no template.
                _searchTemplateManager.LoadSearchTemplate(null);
            }
        }

        private async void SearchTemplateFilter_OnSearchTextChanged(object sender, SearchTextChangedEventArgs e)
        {
            if (_clearingTemplateFilter)
            {
                return;
            }

            // The new filter is applied only after the pending edits are saved or discarded.
            if (PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate))
            {
                await FindSearchTemplatesAsync();
            }
            else
            {
                // The user cancelled, so the old text is restored. The flag makes this handler
                // skip the event raised by that restore.
                _clearingTemplateFilter = true;
                _searchTemplateFilter.SearchText = e.OldValue;
                _clearingTemplateFilter = false;
            }
        }

        private async void CheckBoxPrivateTemplateOnly_CheckedChanged(object sender, RoutedEventArgs e)
        {
            // The Id is taken before the prompt and refetch so the same template can be reselected
            // afterwards. If the new filter excludes it, the selection becomes null.
            Guid? selectedId = SelectedSearchTemplate?.SearchTemplate.Id;
            if (PromptToSaveChangesIfNeededAsync(SelectedSearchTemplate))
            {
                await FindSearchTemplatesAsync();
                _selectionChanging = true;
                SelectedSearchTemplate = SearchTemplates.FirstOrDefault(t => t.SearchTemplate.Id == selectedId);
                _selectionChanging = false;
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void SaveButton_OnClick(object sender, RoutedEventArgs e)
        {
            SaveSearchTemplate(SelectedSearchTemplate);
        }

        private void DeleteButton_OnClick(object sender, RoutedEventArgs e)
        {
            // With no active template, the null-conditional Id is null and never equals a Guid, so
            // the flag is false.
            bool deletingActiveTemplate = _searchTemplateManager.ActiveSearchTemplate?.Id == SelectedSearchTemplate.SearchTemplate.Id;
            string label = deletingActiveTemplate
                ? string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_TextActive, SelectedSearchTemplate.Name)
                : string.Format(CultureInfo.CurrentCulture, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_Text, SelectedSearchTemplate.Name);
            WpfMessageBoxConfiguration configuration = new WpfMessageBoxConfiguration
            {
                Icon = Icon,
                OkButtonText = Strings.ManageSearchTemplatesDialog_ButtonDeleteConfirm,
                OkButtonStyle = TryFindResource("ScPrimaryButton") as Style,
                CancelButtonText = Strings.ManageSearchTemplatesDialog_ButtonCancel,
                CancelButtonStyle = TryFindResource("ScSecondaryButton") as Style,
            };
            // Any result other than OK, including a closed box, leaves the template in place.
            if (_msgBoxService.Show(label, Strings.ManageSearchTemplatesDialog_DeleteConfirmation_Title, WpfMessageBoxButton.OKCancel, configuration) != WpfMessageBoxResult.OK)
            {
                return;
            }

            // Runs the delete behind a modal progress dialog owned by this window. Only a
            // successful delete of the active template sets the close flag.
            if (new ProgressBarDialog
            {
                Title = Strings.ManageSearchTemplatesDialog_DeleteTitle,
                ProgressBarStatusText = Strings.ManageSearchTemplatesDialog_DeleteInProgress,
                SavingSucceededStatusText = Strings.ManageSearchTemplatesDialog_DeleteSuccess,
                SavingFailedStatusText = Strings.ManageSearchTemplatesDialog_DeleteFailed,
                Owner = this,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            }.ShowDialog(DeleteSearchTemplateInManagerAsync(SelectedSearchTemplate), false))
            {
                if (deletingActiveTemplate)
                {
                    _closeActiveSearchWhenClosing = true;
                }
            }
        }
    }
}

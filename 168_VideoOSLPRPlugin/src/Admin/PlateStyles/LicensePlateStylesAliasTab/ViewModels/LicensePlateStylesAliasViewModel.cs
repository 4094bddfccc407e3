/*
 * Backs the plate style alias tab: it holds the alias list shown to the user and runs the add,
 * edit and delete dialogs, sending each change to the server through the shared WCF client wrapper
 * with retries. FillContent supplies the list and the flat country/style rows, and Clear drops
 * them again. Add and update share OnModifyAsync: reject an empty alias, lock the dialog buttons,
 * fetch the server's aliases to reject a duplicate, send the patch, then unlock the buttons and
 * close the window only on success. After each successful server call the local list is adjusted
 * in place and the selection is cleared.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesTab.ViewModels;
using VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesAliasTab.ViewModels
{
    internal sealed class LicensePlateStylesAliasViewModel : PlateStylesViewModel<LicensePlateStyleAliasViewModel>
    {
        /// <summary>
        /// Flat country/style rows, read only by HaveSelectedAliasesRelatedStyles; null after Clear
        /// until FillContent sets them again.
        /// </summary>
        private IReadOnlyList<FlatCountryWithLicensePlateStylesViewModel> _flatCountryWithLicensePlateStylesViewModels;
        private bool _canModifyAlias;
        private LicensePlateStyleAliasViewModel _selectedValue;
        private int _selectedIndex;
        /// <summary>
        /// True only between DisableAddWindowButtons and EnableAddWindowButtons, that is while the
        /// duplicate check and the add request run.
        /// </summary>
        private bool _isAddWindowCancelingClosing;
        private bool _isAddWindowOkButtonEnabled = true;
        private bool _isAddWindowCancelButtonEnabled = true;

        private bool _isEditWindowOkButtonEnabled = true;
        private bool _isEditWindowCancelButtonEnabled = true;
        /// <summary>
        /// Edit-dialog counterpart of the add flag: true only while the update validation and
        /// request run.
        /// </summary>
        private bool _isEditWindowCancelingClosing;

        public bool CanModifyAlias
        {
            get => _canModifyAlias;
            set => SetProperty(ref _canModifyAlias, value);
        }

        public bool HaveSelectedAliasesRelatedStyles
        {
            // Matches by alias text, not id. With no selection the right side is null, so the
            // result is true whenever any row has no alias attached.
            get => _flatCountryWithLicensePlateStylesViewModels.Any(x => x.LicensePlateStyleAlias?.Alias == SelectedValue?.Alias);
        }

        /// <summary>
        /// Each read builds a new command whose can-execute is always true, so enabling is left to
        /// the bound view and the flags below.
        /// </summary>
        public ICommand Update => new DelegateCommand(OnUpdate, x => true);
        public ICommand Delete => new DelegateCommand(OnDeleteAsync, x => true);

        public ICommand Add => new DelegateCommand(OnAdd, x => true);

        public ICommand Cancel => new DelegateCommand(OnCancel, x => true);

        public int SelectedIndex
        {
            get => _selectedIndex;
            set => SetProperty(ref _selectedIndex, value);
        }

        public LicensePlateStyleAliasViewModel NewValue { get; set; }

        public LicensePlateStyleAliasViewModel SelectedValue
        {
            get => _selectedValue;
            set
            {
                // Guard keeps CanModifyAlias recomputed only on a real change; it becomes false
                // when the selection is cleared to null.
                if (_selectedValue != value)
                {
                    SetProperty(ref _selectedValue, value);
                    CanModifyAlias = SelectedValue != null;
                }
            }
        }

        public ICommand ClickLicensePlateStyleAliasesLink => new DelegateCommand(OnClickLicensePlateStyleAliasesLink, x => true);

        public bool IsAddWindowOkButtonEnabled
        {
            get => _isAddWindowOkButtonEnabled;
            set => SetProperty(ref _isAddWindowOkButtonEnabled, value);
        }

        public bool IsAddWindowCancelButtonEnabled
        {
            get => _isAddWindowCancelButtonEnabled;
            set => SetProperty(ref _isAddWindowCancelButtonEnabled, value);
        }

        public bool IsAddWindowCancelingClosing
        {
            get => _isAddWindowCancelingClosing;
            set => SetProperty(ref _isAddWindowCancelingClosing, value);
        }

        public bool IsEditWindowOkButtonEnabled
        {
            get => _isEditWindowOkButtonEnabled;
            set => SetProperty(ref _isEditWindowOkButtonEnabled, value);
        }

        public bool IsEditWindowCancelButtonEnabled
        {
            get => _isEditWindowCancelButtonEnabled;
            set => SetProperty(ref _isEditWindowCancelButtonEnabled, value);
        }

        public bool IsEditWindowCancelingClosing
        {
            get => _isEditWindowCancelingClosing;
            set => SetProperty(ref _isEditWindowCancelingClosing, value);
        }

        internal LicensePlateStylesAliasViewModel(PluginCommandClientWrapper pluginCommandClientWrapper) : base(
            pluginCommandClientWrapper)
        {
        }

        /// <summary>
        /// Returns the tab to its empty state; -1 is the selector convention for no selected row.
        /// </summary>
        internal void Clear()
        {
            _flatCountryWithLicensePlateStylesViewModels = null;
            AllValues.Clear();
            ResetNewValue();
            SelectedIndex = -1;
        }

        /// <summary>
        /// Both inputs are null-checked before any state changes, so a rejected call leaves the
        /// current content as it was. It ends with Init, which refilters and clears the selection.
        /// </summary>
        internal void FillContent(ObservableCollection<LicensePlateStyleAliasViewModel> licensePlateStyleAliasViewModels,
            IReadOnlyList<FlatCountryWithLicensePlateStylesViewModel> flatFlatCountryWithLicensePlateStylesViewModelsViewModels)
        {
            licensePlateStyleAliasViewModels.NullCheck(nameof(licensePlateStyleAliasViewModels));
            flatFlatCountryWithLicensePlateStylesViewModelsViewModels.NullCheck(nameof(flatFlatCountryWithLicensePlateStylesViewModelsViewModels));
            AllValues = licensePlateStyleAliasViewModels;
            _flatCountryWithLicensePlateStylesViewModels = flatFlatCountryWithLicensePlateStylesViewModelsViewModels;
            ResetNewValue();
            CanModifyAlias = false;
            Init();                
        }

        protected override void Dispose(bool disposing) //this one must be empty, because we share our proxy object with other views, that's why we can't dispose it
        {
           
        }

        /// <summary>
        /// Reapplies the current filter to the new values and leaves nothing selected.
        /// </summary>
        protected override void Init()
        {
            Filter();
            SelectedIndex = -1;
        }

        /// <summary>
        /// Case-insensitive substring test: filter "ab" matches alias "XABY".
        /// </summary>
        protected override bool FilterCriteria(LicensePlateStyleAliasViewModel item, string filter)
        {
            return item.Alias.Contains(filter, StringComparison.InvariantCultureIgnoreCase);
        }

        private void ResetNewValue()
        {
            NewValue = new LicensePlateStyleAliasViewModel();
        }

        private void EnableAddWindowButtons()
        {
            IsAddWindowOkButtonEnabled = true;
            IsAddWindowCancelButtonEnabled = true;
            IsAddWindowCancelingClosing = false;
        }

        private void DisableAddWindowButtons()
        {
            IsAddWindowOkButtonEnabled = false;
            IsAddWindowCancelButtonEnabled = false;
            IsAddWindowCancelingClosing = true;
        }

        /// <summary>
        /// Returns true when the alias is still free; on a clash it warns the user and returns
        /// false.
        /// </summary>
        private async Task<bool> CheckForDuplicatedAliasesAsync(string newAlias)
        {
            var aliasExists = await DoesAliasExistAsync(newAlias);

            if (aliasExists)
            {
                MessageBox.Show(Strings.LicensePlateAliasWindow_DuplicatedAliasMessageBoxDescription,
                    Strings.LicensePlateAliasWindow_DuplicatedAliasMessageBoxTitle, MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the server for the full alias list on every check instead of trusting the local
        /// list. The set uses the default string comparer, so the test is exact and case-sensitive:
        /// "abc" is allowed when only "Abc" exists.
        /// </summary>
        private async Task<bool> DoesAliasExistAsync(string alias)
        {
            var licensePlateAliases = (await PluginCommandClientWrapper.CallWithRetryAsync(
                (wcfClient, token) =>
                {
                    return wcfClient.GetLicensePlateStyleAliasesAsync(token,
                        new GetLicensePlateStyleAliasParams());
                },
                nameof(DoesAliasExistAsync))).LicensePlateStyleAliases.Select(x => x.Alias).ToHashSet();

            return licensePlateAliases.Contains(alias);
        }

        /// <summary>
        /// Only null or "" is rejected; an alias of spaces passes.
        /// </summary>
        private bool CheckForEmptyAlias(string alias)
        {
            if (string.IsNullOrEmpty(alias))
            {
                MessageBox.Show(Strings.LicensePlateAliasWindow_AliasCannotBeEmptyDescription,
                    Strings.LicensePlateAliasWindow_AliasCannotBeEmptyTitle, MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                return false;
            }

            return true;
        }

        private void DisableEditWindowButtons()
        {
            IsEditWindowOkButtonEnabled = false;
            IsEditWindowCancelButtonEnabled = false;
            IsEditWindowCancelingClosing = true;
        }

        private void EnableEditWindowButtons()
        {
            IsEditWindowOkButtonEnabled = true;
            IsEditWindowCancelButtonEnabled = true;
            IsEditWindowCancelingClosing = false;
        }

        /// <summary>
        /// The lambda reads NewValue when it runs, so it sends whatever the dialog has bound by
        /// then.
        /// </summary>
        private void OnAdd(object addWindow)
        {
            OnModifyAsync(
                addWindow,
                NewValue,
                () => ExecuteAddAsync(NewValue),
                EnableAddWindowButtons,
                DisableAddWindowButtons);
        }

        private void OnUpdate(object editWindow)
        {
            OnModifyAsync(
                editWindow,
                SelectedValue,
                () => ExecuteUpdateAsync(SelectedValue),
                EnableEditWindowButtons,
                DisableEditWindowButtons);
        }

        private void OnCancel(object editWindow)
        {
            ResetNewValue();
        }

        /// <summary>
        /// The empty-alias check runs before the buttons are disabled, so that rejection never
        /// locks the dialog. Every later path calls enableButtons, and the window argument must be
        /// a WPF Window because it is cast and closed on success only; on failure the dialog stays
        /// open with its input.
        /// </summary>
        private async void OnModifyAsync(object window, LicensePlateStyleAliasViewModel modifyValue, Func<Task<bool>> modifyFunc, Action enableButtons, Action disableButtons)
        {
            if (!CheckForEmptyAlias(modifyValue?.Alias))
            {
                return;
            }
            
            disableButtons();

            var isSuccess = await ExecuteCheckForDuplicatedAliasesAsync(modifyValue);
            
            if (!isSuccess)
            {
                enableButtons();
                return;
            }

            isSuccess = await modifyFunc();

            if (isSuccess)
            {
                enableButtons();
                var winForm = (Window)window;
                winForm.Close();
            }
            else
            {
                enableButtons();
            }
        }

        /// <summary>
        /// Turns a service fault into false after HandleException, so OnModifyAsync re-enables the
        /// buttons; other exception types are not caught here.
        /// </summary>
        private async Task<bool> ExecuteCheckForDuplicatedAliasesAsync(LicensePlateStyleAliasViewModel newAlias)
        {
            try
            {
                return await CheckForDuplicatedAliasesAsync(newAlias.Alias);
            }
            catch (ServiceFaultException e)
            {
                HandleException(e);
                return false;
            }
        }

        /// <summary>
        /// Sends only the alias text with no id set, leaving the server to assign the id.
        /// MergeAddedAliases then finds the new entry by its unknown id. NewValue is reset only
        /// after success, so a failed add keeps the typed text.
        /// </summary>
        private async Task<bool> ExecuteAddAsync(LicensePlateStyleAliasViewModel newAlias)
        {
            var newAliasValues = new List<LicensePlateStyleAliasViewModel>
            {
                newAlias
            }?.Select(x =>
            {
                return new LicensePlateStyleAlias()
                {
                    Alias = x.Alias
                };
            }).ToList();

            var param = new PatchLicensePlateStyleAliasParams()
            {
                LicensePlateStyleAliases = newAliasValues.ToArray()
            };

            try
            {
                await PluginCommandClientWrapper.CallWithRetryAsync(
                    (wcfClient, token) =>
                    {
                        return wcfClient.PatchLicensePlateStyleAliasesAsync(token, param);
                    },
                    nameof(ExecuteAddAsync));

                // Inside the try, so a service fault while refetching aliases is handled like a
                // failed add.
                MergeAddedAliases();
            }
            catch (ServiceFaultException e)
            {
                HandleException(e);
                return false;
            }

            ResetNewValue();
            return true;
        }

        /// <summary>
        /// Sends the alias text together with its existing id, so the server changes that entry
        /// instead of creating a new one.
        /// </summary>
        private async Task<bool> ExecuteUpdateAsync(LicensePlateStyleAliasViewModel updatedValue)
        {
            var param = new PatchLicensePlateStyleAliasParams()
            {
                LicensePlateStyleAliases = new[]
                {
                    new LicensePlateStyleAlias()
                    {
                        Alias = updatedValue.Alias,
                        PlateStyleAliasId = updatedValue.Identifier
                    }
                }
            };

            try
            {
                await PluginCommandClientWrapper.CallWithRetryAsync(
                    (wcfClient, token) =>
                    {
                        return wcfClient.PatchLicensePlateStyleAliasesAsync(token, param);
                    },
                    nameof(ExecuteUpdateAsync));

                // First throws if no local entry has this id; the rename is applied locally only
                // after the server call returned.
                var localAlias = AllValues.First(v =>
                    v.Identifier.Equals(updatedValue.Identifier));
                localAlias.Alias = updatedValue.Alias;
            }
            catch (ServiceFaultException e)
            {
                HandleException(e);
                return false;
            }

            // The list is repopulated and the selection cleared only when the update succeeded;
            // the fault path returns before this.
            PopulateListedValues();

            SelectedIndex = -1;
            CanModifyAlias = false;
            return true;
        }

        private async void OnDeleteAsync(object obj)
        {
            // Taken before the await so the id and text sent, and the entry later removed, stay
            // the same even if the selection changes during the call.
            var deletedValue = SelectedValue;

            var param = new DeleteLicensePlateStyleAliasParams()
            {
                LicensePlateStyleAliases = new[]
                {
                    new LicensePlateStyleAlias()
                    {
                        Alias = deletedValue.Alias,
                        PlateStyleAliasId = deletedValue.Identifier
                    }
                }
            };

            try
            {
                await PluginCommandClientWrapper.CallWithRetryAsync(
                    (wcfClient, token) =>
                    {
                        return wcfClient.DeleteLicensePlateStyleAliasesAsync(token, param);
                    },
                    nameof(OnDeleteAsync));
            }
            catch (ServiceFaultException e)
            {
                HandleException(e);
                return;
            }

            // Single requires exactly one local entry with the deleted id and throws on none or
            // several.
            var actualValue =
                AllValues.Single(v => v.Identifier.Equals(deletedValue.Identifier));

            // Runs the removal on the UI thread through the application dispatcher, the same way
            // MergeAddedAliases adds entries.
            Application.Current.Dispatcher.Invoke(() => { AllValues.Remove(actualValue); });

            RefreshView();

            SelectedIndex = -1;
            CanModifyAlias = false;
        }

        /// <summary>
        /// Blocks on the server's full alias list, then appends every entry whose id is not yet
        /// local. Example: local ids {1, 2} and server ids {1, 2, 5} add only 5, which also picks
        /// up aliases created elsewhere since the last load.
        /// </summary>
        private void MergeAddedAliases()
        {
            var actualValueId = PluginCommandClientWrapper
                .CallWithRetry((wcfClient, token) =>
                    wcfClient.GetLicensePlateStyleAliasesAsync(token, new GetLicensePlateStyleAliasParams()),
                    nameof(MergeAddedAliases)).Result.LicensePlateStyleAliases;
            var actualValues = actualValueId.ToList();

            var currentLicensePlateStyleAliasesIds = AllValues.Select(a => a.Identifier).ToList();
            var licensePlateStyleAliasToAdd = actualValues
                .Where(a => !currentLicensePlateStyleAliasesIds.Contains(a.PlateStyleAliasId)).ToList();
            
            // Each new view model gets the server id and text, and each is added in its own
            // dispatcher call.
            foreach (var licensePlateStyleAliasViewModel in licensePlateStyleAliasToAdd.Select(a => new LicensePlateStyleAliasViewModel(a.PlateStyleAliasId, a.Alias)))
            {
                Application.Current.Dispatcher.Invoke(() => { AllValues.Add(licensePlateStyleAliasViewModel); });
            }

            RefreshView();

            SelectedIndex = -1;
            CanModifyAlias = false;
        }

        private void OnClickLicensePlateStyleAliasesLink(object obj)
        {
            // Opens the platform client's help with no owner and a fixed topic number.
            ClientControl.Instance.ShowHelp(null, 10882);
        }
    }
}

/*
 * Backs the license plate styles tab. FillContent stores the alias list and the prebuilt rows,
 * then Init subscribes to each row's AliasChanged, installs the rows as AllValues and applies the
 * filter. Alias edits on any row are passed on through this class's own AliasChanged. Save groups
 * the changed rows by country code and sends them in one patch request through the command client
 * with retry. FillContent has to run before Clear or Init, because both use the row list it
 * stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.LicensePlateStylesTab.ViewModels
{
    internal sealed class LicensePlateStylesViewModel : PlateStylesViewModel<FlatCountryWithLicensePlateStylesViewModel>
    {
        private List<FlatCountryWithLicensePlateStylesViewModel> _flatCountryWithLicensePlateStylesViewModels;

        internal event EventHandler AliasChanged;

        /// <summary>
        /// Replaced by the collection passed to FillContent.
        /// </summary>
        public ObservableCollection<LicensePlateStyleAliasViewModel> LicensePlateStyleAliases { get; set; }
        /// <summary>
        /// Holds only the placeholder alias with identifier 0, the same identifier Save treats as
        /// no alias.
        /// </summary>
        public ObservableCollection<LicensePlateStyleAliasViewModel> EmptyLicensePlateStyleAliases { get; set; }
        /// <summary>
        /// True when any row has had a non-null alias assigned since it was created.
        /// </summary>
        public bool HasChanges => AllValues.Any(v => v.HasChanged);

        /// <summary>
        /// Each read builds a new command that can always execute.
        /// </summary>
        public ICommand ClickLicensePlateStylesLink => new DelegateCommand(OnClickLicensePlateStylesLink, x => true);
        public ICommand ClickSupportedLicensePlateStylesLink => new DelegateCommand(OnClickSupportedLicensePlateStylesLink, x => true);

        internal LicensePlateStylesViewModel(PluginCommandClientWrapper pluginCommandClientWrapper) : base(pluginCommandClientWrapper)
        {
            var emptyAliasViewModel = new LicensePlateStyleAliasViewModel(0, ClientStrings.LPRPlateStyleAliasesView_UnselectedAlias);
            EmptyLicensePlateStyleAliases = new ObservableCollection<LicensePlateStyleAliasViewModel>
            {
                emptyAliasViewModel
            };
        }

        /// <summary>
        /// Returns false when a ServiceFaultException was caught and shown to the user, true
        /// otherwise; it blocks until the patch call finishes.
        /// </summary>
        internal bool Save()
        {
            return ExecuteAction(() =>
            {
                var patchCountryModulesLicensePlateStylesParams = new PatchCountryModulesLicensePlateStylesParams();
                // Only changed rows are sent. For example, changed rows (US, A), (US, B) and (DK,
                // C) give two country modules: US with styles A and B, DK with C.
                var modifiedValues = AllValues.Where(x => x.HasChanged).GroupBy(x => x.CountryCode);
                var countryModulesWithLicensePlateStyles = new List<CountryModuleWithLicensePlateStyles>();
                foreach (var modifiedValue in modifiedValues)
                {
                    // A row whose alias identifier is 0, meaning the placeholder, is sent with a
                    // null alias instead of an alias object.
                    var singleCountryModuleWithLicensePlateStyles = new CountryModuleWithLicensePlateStyles
                    {
                        Code = modifiedValue.Key,
                        LicensePlateStyles = modifiedValue.Select(x => new LicensePlateStyle
                        {
                            Code = x.LicensePlateStyleCode,
                            Description = x.LicensePlateStyleDescription,
                            LicensePlateStyleAlias =
                                x.LicensePlateStyleAlias.Identifier != 0
                                ? new LicensePlateStyleAlias { PlateStyleAliasId = x.LicensePlateStyleAlias.Identifier, Alias = x.LicensePlateStyleAlias.Alias }
                                : null
                        }).ToArray()
                    };
                    countryModulesWithLicensePlateStyles.Add(singleCountryModuleWithLicensePlateStyles);
                }
                patchCountryModulesLicensePlateStylesParams.CountryModulesWithLicensePlateStyles = countryModulesWithLicensePlateStyles.ToArray();
                // nameof(Save) names the operation for CallWithRetry; the task is waited on
                // synchronously inside the retry callback.
                PluginCommandClientWrapper.CallWithRetry((wcfClient, token) => wcfClient.PatchCountryModulesPlateStylesAsync(token, patchCountryModulesLicensePlateStylesParams).Wait(), nameof(Save));
            });
        }

        /// <summary>
        /// Clears the very list and collection instances passed to FillContent, since they are
        /// stored by reference, not copied.
        /// </summary>
        internal void Clear()
        {
            _flatCountryWithLicensePlateStylesViewModels.Clear();
            LicensePlateStyleAliases.Clear();
            AllValues.Clear();
        }

        internal void FillContent(ObservableCollection<LicensePlateStyleAliasViewModel> licensePlateStyleAliasViewModels, List<FlatCountryWithLicensePlateStylesViewModel> flatCountryWithLicensePlateStylesViewModels)
        {
            licensePlateStyleAliasViewModels.NullCheck();
            flatCountryWithLicensePlateStylesViewModels.NullCheck();
            LicensePlateStyleAliases = licensePlateStyleAliasViewModels;
            // Turns changes to the items of the collection into a property change, so bindings on
            // LicensePlateStyleAliases refresh; each FillContent call adds another handler.
            LicensePlateStyleAliases.CollectionChanged += (s, e) => OnPropertyChanged(nameof(LicensePlateStyleAliases));
            _flatCountryWithLicensePlateStylesViewModels = flatCountryWithLicensePlateStylesViewModels;
            // Init reads the row list stored on the line above, so this order matters.
            Init();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks every current row so the rows no longer call back into this view model.
                foreach (var flatCountryWithLicensePlateStylesViewModel in AllValues)
                {
                    flatCountryWithLicensePlateStylesViewModel.AliasChanged -= OnAliasChanged;
                }
            }
        }

        protected override void Init()
        {
            ExecuteAction(() =>
            {
                // Unsubscribes the old rows first; GetAllCountriesWithLicensePlateStyles
                // subscribes again, and rows that reappear would otherwise be subscribed twice.
                foreach (var flatCountryWithLicensePlateStylesViewModel in AllValues)
                {
                    flatCountryWithLicensePlateStylesViewModel.AliasChanged -= OnAliasChanged;
                }
                AllValues = GetAllCountriesWithLicensePlateStyles();
                Filter();
            });
        }

        /// <summary>
        /// A row matches if the filter text occurs anywhere in its style code, country code or
        /// alias text; for example, "us" matches country "US".
        /// </summary>
        protected override bool FilterCriteria(FlatCountryWithLicensePlateStylesViewModel item, string filter)
        {
            return MatchFilterCriteria(item.LicensePlateStyleCode, filter)
                || MatchFilterCriteria(item.CountryCode, filter)
                || MatchFilterCriteria(item.LicensePlateStyleAlias.Alias, filter);
        }

        private void OnAliasChanged(object sender, EventArgs e)
        {
            AliasChanged?.Invoke(sender, e);
        }

        private ObservableCollection<FlatCountryWithLicensePlateStylesViewModel> GetAllCountriesWithLicensePlateStyles()
        {
            // Once cancellation is requested, returns an empty collection and subscribes to no
            // rows.
            if (CancellationTokenSource != null &&
                CancellationTokenSource.Token.IsCancellationRequested)
            {
                return new ObservableCollection<FlatCountryWithLicensePlateStylesViewModel>();
            }
            var licensePlateStylesViewModels = new ObservableCollection<FlatCountryWithLicensePlateStylesViewModel>();
            foreach (var licensePlateStylesViewModel in _flatCountryWithLicensePlateStylesViewModels)
            {
                // Rows are added as the same instances held in the stored list, each subscribed
                // once here.
                licensePlateStylesViewModel.AliasChanged += OnAliasChanged;
                licensePlateStylesViewModels.Add(licensePlateStylesViewModel);
            }
            return licensePlateStylesViewModels;
        }

        private bool MatchFilterCriteria(string source, string filter)
        {
            // Substring test that ignores case under the invariant culture.
            return source.Contains(filter, StringComparison.InvariantCultureIgnoreCase);
        }

        private void OnClickLicensePlateStylesLink(object obj)
        {
            // Opens the client help with no owner control.
            ClientControl.Instance.ShowHelp((System.Windows.Forms.Control)null, 10883);
        }

        private void OnClickSupportedLicensePlateStylesLink(object obj)
        {
            // Hands the configured address to the operating system's default handler.
            System.Diagnostics.Process.Start(OemResources.SupportedLicensePlateStylesWeb);
        }
    }
}

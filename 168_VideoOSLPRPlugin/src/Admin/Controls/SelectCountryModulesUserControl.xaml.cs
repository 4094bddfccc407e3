/*
 * A WPF control where the user picks country modules for one camera, while a running count shows
 * whether enough licenses remain. Init stores the client wrapper. Show records the caller's
 * selection and the license data, then either queues a server load through the dispatcher or
 * rebuilds rows from the list cached by a previous Hide. Hide cancels any pending load and returns
 * that list so the next Show can skip the server. Row toggles, by checkbox binding or by Space,
 * reach one PropertyChanged handler, which edits the caller's collection in place and refreshes
 * the license and summary texts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.LPR.ClientResources;
using VideoOS.LPR.Common.WCF.Client;
using VideoOS.LPR.Common.WCF.DataContracts;
using VideoOS.LPR.Plugin.Resources;
using VideoOS.Platform;

namespace VideoOS.LPR.Plugin.Admin.Controls
{
    /// <summary>
    /// Interaction logic for SelectCountryModulesUserControl.xaml
    /// </summary>
    public partial class SelectCountryModulesUserControl
    {
        #region SelectedCountryModulesChanged EventHandler

        /// <summary>
        /// Occurs when <see cref="SelectedCountryModules"/> is changed.
        /// </summary>
        public event EventHandler SelectedCountryModulesChanged = delegate { };

        #endregion

        #region CountryModulesLoadedFromServerChanged EventHandler

        /// <summary>
        /// Occurs when <see cref="CountryModulesLoadedFromServer"/> is changed.
        /// </summary>
        public event EventHandler CountryModulesLoadedFromServerChanged = delegate { };

        #endregion

        /// <summary>
        /// Short names of the modules the server offers. Null means nothing is loaded yet, so Show
        /// starts a server load; a failed or empty load also leaves it null.
        /// </summary>
        private List<string> _availableCountryModules;
        /// <summary>
        /// Created for each server load in Show, then cancelled, disposed and set to null by Hide,
        /// so a queued or in-flight load stops before it touches the UI.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Number of free country module licenses, read from the license handler in Show.
        /// </summary>
        private int _freeLicenseCount = 0;
        private PluginCommandClientWrapper _pluginCommandClientWrapper;
        /// <summary>
        /// Modules that other devices already use; picking one of these costs no new license.
        /// </summary>
        private HashSet<string> _currentlyLicensedCountryModulesByOtherDevices;
        /// <summary>
        /// Copy of the selection taken when Show ran. Its modules count as already paid for, and
        /// unselecting one frees a license.
        /// </summary>
        private HashSet<string> _initialCountryModules;
        private Guid _lprServerId;

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectCountryModulesUserControl"/> class.
        /// </summary>
        public SelectCountryModulesUserControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets the selected country modules, in Short Name format.
        /// </summary>
        /// <value>The selected country modules.</value>
        public Collection<string> SelectedCountryModules { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the current license is valid.
        /// </summary>
        /// <value><c>true</c> if the license is valid; otherwise, <c>false</c>.</value>
        public bool LicenseValid { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the country modules list has been loaded from the server.
        /// </summary>
        /// <value><c>true</c> if the country modules list has been loaded; otherwise, <c>false</c>.</value>
        public bool CountryModulesLoadedFromServer { get; private set; }

        /// <summary>
        /// Sets server settings with the specified plugin command client wrapper.
        /// </summary>
        /// <param name="pluginCommandClientWrapper">The plugin command client wrapper.</param>
        public void Init(PluginCommandClientWrapper pluginCommandClientWrapper)
        {
            this._pluginCommandClientWrapper = pluginCommandClientWrapper;
        }

        /// <summary>
        /// Shows content.
        /// </summary>
        /// <param name="selectedCountryModules">The currently selected country modules, in Short Name format.</param>
        /// <param name="lprServerId">The current LPR server id.</param>
        /// <param name="videoSourceId">The currently edited camera's id.</param>
        /// <param name="licenseHandler">The license handler.</param>
        /// <param name="state">The state object from the previous use, or null if it has not yet been shown.</param>
        public void Show(Collection<string> selectedCountryModules, Guid lprServerId, Guid videoSourceId, LicenseHandler licenseHandler, object state)
        {
            if (selectedCountryModules == null)
                throw new ArgumentNullException("selectedCountryModules");
            if (licenseHandler == null)
                throw new ArgumentNullException("licenseHandler");

            // The out value from GetOtherUsedCountryModules is discarded.
            int iDontCare;
            this.SelectedCountryModules = selectedCountryModules;
            // Copied into a new set, so later edits to SelectedCountryModules leave this baseline
            // unchanged.
            this._initialCountryModules = new HashSet<string>(selectedCountryModules);
            this._lprServerId = lprServerId;
            // The state is whatever Hide returned. Anything that is not a List<string>, including
            // null, is ignored and the field keeps its current value.
            var cachedCountryModules = state as List<string>;
            if (cachedCountryModules != null)
            {
                this._availableCountryModules = cachedCountryModules;
            }
            this._currentlyLicensedCountryModulesByOtherDevices = new HashSet<string>(licenseHandler.GetOtherUsedCountryModules(videoSourceId, out iDontCare));
            this._freeLicenseCount = licenseHandler.CountryModuleLicenseAvailable;

            // Assumed valid until UpdateLicenseInfo recomputes it once the rows exist.
            this.LicenseValid = true;
            this.CountryModulesLoadedFromServer = false;
            this.CountryModulesLoadedFromServerChanged(this, EventArgs.Empty);

            if (this._availableCountryModules == null)
            {
                this._cancellationTokenSource = new CancellationTokenSource();
                // The load is queued on the dispatcher. If Hide runs before the delegate does, the
                // null or cancelled check skips the load.
                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate
                {
                    if (this._cancellationTokenSource != null && !this._cancellationTokenSource.IsCancellationRequested)
                        this.LoadCountryModulesAsync(this._cancellationTokenSource.Token);
                });
            }
            else
            {
                // With a cached list the rows are rebuilt at once, with no server call.
                this.UpdateCountryModulesList();
            }
        }

        /// <summary>
        /// Hides the content.
        /// </summary>
        /// <returns>An object that can be supplied to the Show method the next time it is opened, to allow caching.</returns>
        public object Hide()
        {
            // Cancelling keeps an unfinished load from writing to the UI after the control is
            // hidden.
            this.CloseCancellationToken();

            // Returns null if the load has not finished, so the next Show loads again.
            return this._availableCountryModules;
        }

        #region Event handlers

        private void _countryModulesDataGrid_OnPreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Space flips the Selected flag of the focused row. The setter raises PropertyChanged,
            // and countryModuleItemModel_PropertyChanged does the rest. Marking the key handled
            // stops the grid's own Space handling.
            if (this._countryModulesDataGrid.SelectedItem is CountryModuleItemModel && e.Key == Key.Space)
            {
                ((CountryModuleItemModel)this._countryModulesDataGrid.SelectedItem).Selected = !((CountryModuleItemModel)this._countryModulesDataGrid.SelectedItem).Selected;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Subscribed to every row by UpdateCountryModulesList. Only "Selected" changes are acted
        /// on; the AlreadyLicensed changes made by UpdateLicenseInfo also raise this event but fall
        /// through.
        /// </summary>
        private void countryModuleItemModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Selected")
            {
                var countryModuleItem = sender as CountryModuleItemModel;
                if (countryModuleItem != null)
                {
                    // move keyboard focus to selected item
                    var dataGridRow = this._countryModulesDataGrid.ItemContainerGenerator.ContainerFromItem(countryModuleItem) as DataGridRow;
                    if (dataGridRow != null)
                        dataGridRow.Focus();
                }

                // Runs before the collection is edited, because it reads the Selected flags of the
                // rows, not SelectedCountryModules.
                this.UpdateLicenseInfo();

                // The Contains checks keep the collection free of duplicates and raise
                // SelectedCountryModulesChanged only when it really changes.
                if (countryModuleItem.Selected)
                {
                    if (!this.SelectedCountryModules.Contains(countryModuleItem.ShortName))
                    {
                        this.SelectedCountryModules.Add(countryModuleItem.ShortName);
                        this.SelectedCountryModulesChanged(this, EventArgs.Empty);
                    }
                }
                else
                {
                    if (this.SelectedCountryModules.Contains(countryModuleItem.ShortName))
                    {
                        this.SelectedCountryModules.Remove(countryModuleItem.ShortName);
                        this.SelectedCountryModulesChanged(this, EventArgs.Empty);
                    }
                }

                this.UpdateSelectedCountryModulesText();
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Called from a dispatcher delegate, so it starts on the UI thread, and each await resumes
        /// there, which lets it set control properties directly. No exception escapes this async
        /// void method, because the catch turns every failure into the failure message.
        /// </summary>
        private async void LoadCountryModulesAsync(CancellationToken cancellationToken)
        {
            try
            {
                this._progressBarStackPanel.Visibility = Visibility.Visible;
                this._progressTextBlock.Text = Strings.ControlSelectCountryModules_ProgressTextLoadingLibraries;
                this._progressBar.IsIndeterminate = true;
                this._progressBar.ClearValue(ForegroundProperty);
                this._countryModulesGrid.Visibility = Visibility.Hidden;
                // Cleared so a Hide during the load returns null and the next Show loads again.
                this._availableCountryModules = null;

                var start = DateTime.Now;
                var parameters = new GetIntradaCountryModulesParams
                {
                    ManagementServerId = EnvironmentManager.Instance.CurrentSite.ServerId.Id
                };
                // The request carries the current management server id and the LPR server id
                // stored by Show.
                var response = await _pluginCommandClientWrapper.CallWithRetryAsync((wcfClient, token) => wcfClient.GetIntradaCountryModulesAsync(token, _lprServerId, parameters));

                // Checked after every await, since Hide may have run while waiting.
                if (cancellationToken.IsCancellationRequested)
                    return;

                 // deliberately add some time here to make the program appear as if something is happening, even if the request is super quick
                var duration = DateTime.Now - start;
                // For example, if the request took 0.5 s, a further 1.5 s delay is added, so the
                // progress bar shows for at least 2 s.
                if (duration < TimeSpan.FromSeconds(2))
                {
                    await Task.Delay(TimeSpan.FromSeconds(2) - duration);
                }

                if (cancellationToken.IsCancellationRequested)
                    return;

                this._progressBar.IsIndeterminate = false;
                bool foundCountryModules = false;
                // A null response, a null list and an empty list all end in the red "no libraries"
                // message, with _availableCountryModules left null.
                if (response != null)
                {
                    if (response.CountryModules != null)
                    {
                        if (response.CountryModules.Any())
                        {
                            this._availableCountryModules = new List<string>(response.CountryModules);
                            foundCountryModules = true;
                        }
                    }
                }
                if (!foundCountryModules)
                {
                    this._progressTextBlock.Text = Strings.ControlSelectCountryModules_ProgressTextNoLibrariesAvailable;
                    this._progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
                }
                else
                {
                    // Row building is queued on the dispatcher and awaited.
                    await this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)UpdateCountryModulesList);
                }
            }
            catch (Exception)
            {
                // Any exception, including one from the request, shows the load-failed text.
                // _availableCountryModules stays null, so the next Show retries.
                this._progressTextBlock.Text = Strings.ControlSelectCountryModules_ProgressTextLoadLibrariesFailed;
                this._progressBar.IsIndeterminate = false;
                this._progressBar.SetValue(ForegroundProperty, new SolidColorBrush(Colors.Red));
            }
        }

        private void UpdateCountryModulesList()
        {
            var countryModuleList = new List<CountryModuleItemModel>();

            foreach (var countryModule in this._availableCountryModules)
            {
                // The display name comes from resources under the key "CountryModule_" plus the
                // short name; if no entry is found it is empty.
                var longName = ClientStrings.ResourceManager.GetString("CountryModule_" + countryModule) ?? string.Empty;

                // A row counts as already licensed when another device uses the module or it is in
                // the current selection.
                var countryModuleItem = new CountryModuleItemModel
                {
                    ShortName = countryModule,
                    LongName = longName,
                    Selected = this.SelectedCountryModules.Any(x => x == countryModule),
                    AlreadyLicensed = this._currentlyLicensedCountryModulesByOtherDevices.Contains(countryModule)
                    || this.SelectedCountryModules.Contains(countryModule)
                };
                // New row objects are made on every call, so each subscription is on fresh items.
                countryModuleItem.PropertyChanged += countryModuleItemModel_PropertyChanged;

                countryModuleList.Add(countryModuleItem);

                // The list is re-sorted after each add, so it ends up ordered by long name under
                // the current culture.
                countryModuleList = countryModuleList.OrderBy(x => x.LongName, StringComparer.CurrentCulture).ToList();
            }

            this._progressBarStackPanel.Visibility = Visibility.Collapsed;
            this._countryModulesGrid.Visibility = Visibility.Visible;
            // The ItemsSource is set first because UpdateLicenseInfo and
            // UpdateSelectedCountryModulesText both read it.
            this._countryModulesDataGrid.ItemsSource = countryModuleList;

            this.UpdateLicenseInfo();
            this.UpdateSelectedCountryModulesText();

            // Set for cached lists too, not only after a server load.
            this.CountryModulesLoadedFromServer = true;
            this.CountryModulesLoadedFromServerChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Example: 2 free licenses, initial selection {A}, others use {B}. If the user keeps A and
        /// adds C and D, the new modules are C and D (2) and none are removed (0), so extra is 2; 2
        /// &gt;= 2 is valid and 0 remain. If the user instead drops A and adds C, D and E, the
        /// result is 3 - 1 = 2, also valid. A negative extra makes the remaining count larger than
        /// the free count.
        /// </summary>
        private void UpdateLicenseInfo()
        {
            var countryModuleList = this._countryModulesDataGrid.ItemsSource as List<CountryModuleItemModel>;

            // make sure already licensed font makes sense
            foreach (var countryModuleItem in countryModuleList)
            {
                // Refreshed on each change, because the flag drives how the row is drawn. Setting
                // it raises PropertyChanged for "AlreadyLicensed", which the selection handler
                // ignores.
                countryModuleItem.AlreadyLicensed = this._currentlyLicensedCountryModulesByOtherDevices.Contains(countryModuleItem.ShortName) || countryModuleItem.Selected;
            }

            // Modules selected now that were neither in the initial selection nor used by another
            // device, so each needs a new license. Both queries are lazy and run when Count is
            // called.
            var validCountryModuleItemList = countryModuleList.Where(x => x.Selected && !this.CountryModuleAlreadyLicensed(x.ShortName));
            var removedCountryModules = this._initialCountryModules.Where(countryModuleName => !this.CountryModuleLicensedOnAnyDevice(countryModuleList, countryModuleName));
            // Modules unselected since Show that no other device uses each free one license
            // against the new ones.
            var extraLicenses = validCountryModuleItemList.Count() - removedCountryModules.Count();
            if (this._freeLicenseCount >= extraLicenses)
            {
                this._licenseInfoTextBlock.Text = string.Format(CultureInfo.InvariantCulture, Strings.ControlSelectCountryModules_LicenseInfoValid, this._freeLicenseCount - extraLicenses);
                this._licenseInfoTextBlock.Foreground = new SolidColorBrush(Colors.Black);
                this.LicenseValid = true;
            }
            else
            {
                // Math.Abs turns the negative remainder into the number of missing licenses.
                this._licenseInfoTextBlock.Text = string.Format(CultureInfo.InvariantCulture, Strings.ControlSelectCountryModules_LicenseInfoInvalid, Math.Abs(this._freeLicenseCount - extraLicenses));
                this._licenseInfoTextBlock.Foreground = new SolidColorBrush(Colors.Red);
                this.LicenseValid = false;
            }
        }

        /// <summary>
        /// True when another device uses the module or a currently selected row has it.
        /// </summary>
        private bool CountryModuleLicensedOnAnyDevice(IEnumerable<CountryModuleItemModel> countryModuleList, string countryModuleName)
        {
            bool alreadyLicensed = this._currentlyLicensedCountryModulesByOtherDevices.Contains(countryModuleName);
            bool selected = countryModuleList.Any(item => item.Selected && item.ShortName == countryModuleName);
            if (!alreadyLicensed)
            {
                return selected;
            }
            return true;
        }

        /// <summary>
        /// True when another device uses the module or it was selected when Show ran; such a module
        /// needs no new license.
        /// </summary>
        private bool CountryModuleAlreadyLicensed(string countryModuleName)
        {
            bool alreadyLicensed = this._currentlyLicensedCountryModulesByOtherDevices.Contains(countryModuleName);
            bool countryModuleExisted = this._initialCountryModules.Contains(countryModuleName);
            if (!alreadyLicensed)
            {
                return countryModuleExisted;
            }
            return true;
        }

        private void UpdateSelectedCountryModulesText()
        {
            // Selected rows become "LongName (ShortName)" lines, sorted by long name, one per
            // line.
            var selectedCountryModuleNames = ((IEnumerable<CountryModuleItemModel>)this._countryModulesDataGrid.ItemsSource)
                .Where(item => item.Selected)
                .OrderBy(item => item.LongName, StringComparer.CurrentCulture)
                .Select(item => string.Format(CultureInfo.CurrentCulture, "{0} ({1})", item.LongName, item.ShortName));
            this._selectedCountryModulesListTextBlock.Text = string.Join(Environment.NewLine, selectedCountryModuleNames);
        }

        private void CloseCancellationToken()
        {
            // The null check makes repeated Hide calls harmless. Setting the field to null
            // afterwards lets the delegate queued in Show see that the load was cancelled without
            // touching a disposed source.
            if (this._cancellationTokenSource != null)
            {
                this._cancellationTokenSource.Cancel();
                this._cancellationTokenSource.Dispose();
                this._cancellationTokenSource = null;
            }
        }
        #endregion

        /// <summary>
        /// Row model bound by the data grid. Every setter raises PropertyChanged only when the
        /// value really changes, so assigning an equal value never re-enters the selection handler.
        /// </summary>
        private class CountryModuleItemModel : INotifyPropertyChanged
        {
            private string _shortName;
            private string _longName;
            private bool _selected;
            private bool _alreadyLicensed;

            public string ShortName
            {
                get
                {
                    return this._shortName;
                }
                set
                {
                    if (this._shortName != value)
                    {
                        this._shortName = value;
                        FirePropertyChanged("ShortName");
                    }
                }
            }

            public string LongName
            {
                get
                {
                    return this._longName;
                }
                set
                {
                    if (this._longName != value)
                    {
                        this._longName = value;
                        FirePropertyChanged("LongName");
                    }
                }
            }

            public bool Selected
            {
                get
                {
                    return this._selected;
                }
                set
                {
                    if (this._selected != value)
                    {
                        this._selected = value;
                        FirePropertyChanged("Selected");
                    }
                }
            }

            [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Accessed from XAML")]
            public bool AlreadyLicensed
            {
                get
                {
                    return this._alreadyLicensed;
                }
                set
                {
                    if (this._alreadyLicensed != value)
                    {
                        this._alreadyLicensed = value;
                        FirePropertyChanged("AlreadyLicensed");
                    }
                }
            }

            private void FirePropertyChanged(string propertyName)
            {
                // PropertyChanged starts with an empty delegate, so this call needs no null check.
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }

            #region INotifyPropertyChanged Members

            /// <summary>
            /// Occurs when a property value changes.
            /// </summary>
            public event PropertyChangedEventHandler PropertyChanged = delegate { };

            #endregion
        }
    }
}

/*
 * Backs the settings page for investigations and exports. FillContent loads an Item's string
 * properties into the backing fields, and UpdateItem writes them back as text. OnActivated starts
 * a repeating task that fetches the AVI codec list once per activation and, separately, asks the
 * server for the export folder. Both server callbacks marshal their results onto the UI dispatcher
 * before touching bound properties. Validation runs through the IDataErrorInfo indexer, which
 * records one error (or null) per queried property in a dictionary that ValidateData and Error
 * read later; _isViewModelDataLoaded decides whether the indexer applies any rules at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Admin.Mobile.MVVM;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Helpers;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.SDK.Portable.Server.Registration;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.InvestigationsControls.InvestigationsSettings
{
    /// <summary>
    /// Exposes bindable properties for the page and reports per-property errors through
    /// IDataErrorInfo, whose results are cached in _validationErrors.
    /// </summary>
    public class InvestigationsSettingsViewModel : AdministratorBaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Codec selected by InitDefaultValues before any server list is loaded.
        /// </summary>
        private const string DefaultCodecForAvi = "Intel IYUV codec";
        /// <summary>
        /// Default written into the ExportsLimitSizeMbValue property as the text "2000".
        /// </summary>
        private const int DefaultInvestigationsFolderMaxSize = 2000;
        private const int DefaultRetentionTimeInDays = 7;

        /// <summary>
        /// Choices offered for the AVI bitrate; DefaultBitrate is one of them.
        /// </summary>
        private readonly string[] _bitrates = { "8000 Hz", "11025 Hz", "12000 Hz", "16000 Hz", "22050 Hz", "24000 Hz", "32000 Hz", "44100 Hz", "48000 Hz" };
        private const string DefaultBitrate = "16000 Hz";

        private bool _areInvestigationsEnabled;
        private string _investigationsFolder;
        private bool _isLimitFolderSizeEnabled;
        /// <summary>
        /// Kept as text so that non-numeric input can be bound and reported by
        /// ValidateInvestigationsFolderMaxSize instead of being lost.
        /// </summary>
        private string _investigationsFolderMaxSize;
        private bool _isRetentionPolicyEnabled;
        private int _retentionTimeInDays;
        private bool _viewInvestigationsByOtherUsers;
        private bool _includeTimestampsForAviExports;
        /// <summary>
        /// Null until LoadAviCodecs delivers a list from the current server; ClearAviCodecList
        /// resets it to null.
        /// </summary>
        private List<string> _codecsForAviExports;
        private string _selectedCodecForAviExport;
        /// <summary>
        /// Remembers the last non-null codec selection so UpdateAviCodecList can reselect it when
        /// the selection is null after a reload.
        /// </summary>
        private string _codecForAviExportBackup;
        private bool _aviExportEnabled;
        private bool _dbExportEnabled;
        private bool _mkvExportEnabled;
        /// <summary>
        /// Set by OnActivated and cleared by RefreshTaskFunc, so each activation fetches the codec
        /// list at most once even though the task repeats.
        /// </summary>
        private bool _needToRefreshAviCodecsList;
        private CycleTaskMember _refreshTask;
        private bool _isChangeFolderLocationAvailable;
        /// <summary>
        /// While false, the indexer records no errors; FillContent sets it in its finally block and
        /// ClearContent resets it.
        /// </summary>
        private bool _isViewModelDataLoaded;
        /// <summary>
        /// Maps a property name to its current error message, or to null when that property is
        /// valid.
        /// </summary>
        private IDictionary<string, string> _validationErrors = new Dictionary<string, string>();

        private List<string> _bitratesForAviExports;
        private string _selectedBitrate;
        /// <summary>
        /// Together with MaxRetentionTimeInDays, this bounds RetentionTimeInDays through
        /// ValidateMinMax, giving an inclusive range of 1 to 365.
        /// </summary>
        public int MinRetentionTimeInDays { get { return 1; } }
        public int MaxRetentionTimeInDays { get { return 365; } }

        /// <summary>
        /// Copies _bitrates into a new list, so the bound list is a separate instance from the
        /// field array, then selects "16000 Hz".
        /// </summary>
        public InvestigationsSettingsViewModel(System.Windows.Threading.Dispatcher uiDispatcher) : base(uiDispatcher)
        {
            InitCommands();
            BitratesForAviExports = new List<string>(_bitrates);
            SelectedBitrate = DefaultBitrate;
        }
        public bool AreInvestigationsEnabled
        {
            get
            {
                return _areInvestigationsEnabled;
            }
            set { SetViewModelProperty(ref _areInvestigationsEnabled, value, doValidate: true); }
        }

        public string InvestigationsFolder
        {
            get
            {
                return _investigationsFolder;
            }
            set { SetProperty(ref _investigationsFolder, value); }
        }

        public bool IsLimitFolderSizeEnabled
        {
            get
            {
                return _isLimitFolderSizeEnabled;
            }
            set { SetViewModelProperty(ref _isLimitFolderSizeEnabled, value, doValidate: true); }
        }

        public string InvestigationsFolderMaxSize
        {
            get
            {
                return _investigationsFolderMaxSize;
            }
            set { SetViewModelProperty(ref _investigationsFolderMaxSize, value, doValidate: true); }
        }

        /// <summary>
        /// Parses the text field: "2000" gives 2000, while "abc", "" or null give null, which
        /// ValidateInvestigationsFolderMaxSize reports as not numeric.
        /// </summary>
        public int? FolderMaxSize
        {
            get
            {
                int value;
                if (!int.TryParse(InvestigationsFolderMaxSize, out value))
                {
                    return null;
                }

                return value;
            }
        }

        public bool IsRetentionPolicyEnabled
        {
            get { return _isRetentionPolicyEnabled; }
            set { SetViewModelProperty(ref _isRetentionPolicyEnabled, value, doValidate: true); }
        }

        public int RetentionTimeInDays
        {
            get { return _retentionTimeInDays; }
            set
            {
                SetViewModelProperty(ref _retentionTimeInDays, value, doValidate: true);
            }
        }

        public bool ViewInvestigationsByOtherUsers
        {
            get { return _viewInvestigationsByOtherUsers; }
            set { SetViewModelProperty(ref _viewInvestigationsByOtherUsers, value, doValidate: true); }
        }

        public bool IncludeTimestampsForAviExports
        {
            get { return _includeTimestampsForAviExports; }
            set { SetViewModelProperty(ref _includeTimestampsForAviExports, value, doValidate: true); }
        }

        public List<string> CodecsForAviExports
        {
            get { return _codecsForAviExports; }
            set { SetProperty(ref _codecsForAviExports, value); }
        }

        public List<string> BitratesForAviExports
        {
            get { return _bitratesForAviExports; }
            set { SetProperty(ref _bitratesForAviExports, value); }
        }

        public string SelectedBitrate
        {
            get { return _selectedBitrate; }
            // Passes true as the validation argument only when the new value is not null.
            set { SetViewModelProperty(ref _selectedBitrate, value, value != null); }
        }
        public string SelectedCodecForAviExport
        {
            get
            {
                return _selectedCodecForAviExport;
            }
            // Passes true as the validation argument only for a non-null codec, such as the one
            // UpdateAviCodecList may set.
            set { SetViewModelProperty(ref _selectedCodecForAviExport, value, value != null); }
        }

        public bool IsChangeFolderLocationAvailable
        {
            get
            {
                return _isChangeFolderLocationAvailable;
            }
            set { SetProperty(ref _isChangeFolderLocationAvailable, value); }
        }

        public bool AviExportEnabled
        {
            get
            {
                return _aviExportEnabled;
            }
            set { SetViewModelProperty(ref _aviExportEnabled, value, doValidate: true); }
        }

        public bool DbExportEnabled
        {
            get
            {
                return _dbExportEnabled;
            }
            set { SetViewModelProperty(ref _dbExportEnabled, value, doValidate: true); }
        }

        public bool MkvExportEnabled
        {
            get
            {
                return _mkvExportEnabled;
            }
            set { SetViewModelProperty(ref _mkvExportEnabled, value, doValidate: true); }
        }

        public string DbExportFormatText
        {
            // Inserts the brand name from OemResources into the checkbox format text using
            // invariant culture.
            get { return string.Format(CultureInfo.InvariantCulture, InvestigationsControlsResources.CheckBoxBrandNameFormatText, OemResources.Instance.BrandNameDatabaseExportFormat); }
        }

        public Visibility BitrateVisibility
        {
            get
            {
                // Hides the bitrate selector when SurveillanceServer.Instance.IsECodebase is true.
                return SurveillanceServer.Instance.IsECodebase
                          ? Visibility.Collapsed
                          : Visibility.Visible;
            }
        }
        #region Validation
        /// <summary>
        /// Validates the view model data and shows the first validation error, if any.
        /// </summary>
        /// <returns><b>True</b> if data is valid; otherwise, <b>false</b>.</returns>
        public override bool ValidateData()
        {
            // Depends on the indexer having been queried; a property that was never queried has no
            // entry and so does not make this false.
            bool isValid = AreAllPropertiesValid;
            if (isValid == false)
            {
                // Shows only one message, the first non-null error in dictionary enumeration
                // order.
                string error = Error;

                if (!string.IsNullOrWhiteSpace(error))
                {
                    MessageBoxHandler.WpfHandle(error);
                }
            }

            return isValid;
        }
        #endregion
        /// <summary>
        /// The Administrator program calls this method to populate all view controls with item's properties. Call InitDefaultValues() methods to fill view model with default values.
        /// </summary>
        /// <param name="item">Contains an element that will fill the content.</param>
        public override void FillContent(Item item)
        {
            try
            {
                // Defaults go in first, so any key absent from the item keeps its default value.
                InitDefaultValues();
                if ((item != null))
                {
                    PropertyChecker checker = new PropertyChecker(item.Properties);
                    // Writes the backing fields directly with validation off; ExportsLocation and
                    // ExportsRetentionTime below go through the public setters instead.
                    checker.Check("ExportsEnabled", delegate (bool value) { return SetViewModelProperty(ref _areInvestigationsEnabled, value, doValidate: false); });
                    checker.Check("ExportsIncludeTimestamps", delegate (bool value) { return SetViewModelProperty(ref _includeTimestampsForAviExports, value, doValidate: false); });
                    checker.Check("ExportsAviCodec", delegate (string value) { SetViewModelProperty(ref _selectedCodecForAviExport, value, doValidate: false); });
                    checker.Check("ExportsAviBitrate", delegate (string value) { SetViewModelProperty(ref _selectedBitrate, value, doValidate: false); });
                    checker.Check("ExportsLocation", delegate (string value) { InvestigationsFolder = value; });
                    checker.Check("ExportsLimitSizeEnabled", delegate (bool value) { return SetViewModelProperty(ref _isLimitFolderSizeEnabled, value, doValidate: false); });
                    // Non-numeric stored text is ignored and the default "2000" stays; a stored
                    // "0500" is normalised to "500".
                    checker.Check("ExportsLimitSizeMbValue", delegate (string value)
                    {
                        int number;

                        if (Int32.TryParse(value, out number))
                        {
                            SetViewModelProperty(ref _investigationsFolderMaxSize, number.ToString(CultureInfo.InvariantCulture), doValidate: false);
                        }
                    });
                    Func<bool, bool> setRetentionEnabled = delegate (bool value) { return SetViewModelProperty(ref _isRetentionPolicyEnabled, value, doValidate: false); };
                    // Supplies a second delegate that sets the retention flag to true; the same
                    // pattern is used below for the AVI, database and MKV export flags.
                    checker.Check("ExportsRetentionPolicyEnabled", delegate (bool value) { return setRetentionEnabled(value); }, delegate () { setRetentionEnabled(true); });
                    int retentionTimeInDays;

                    // Read directly instead of through the checker; any integer is accepted here,
                    // including one outside 1 to 365, and only the indexer's range rule reports
                    // it.
                    if (item.Properties.ContainsKey("ExportsRetentionTime") &&
                        int.TryParse(item.Properties["ExportsRetentionTime"], out retentionTimeInDays))
                    {
                        RetentionTimeInDays = retentionTimeInDays;
                    }
                    checker.Check("ExportsViewOtherUsers", delegate (bool value) { return SetViewModelProperty(ref _viewInvestigationsByOtherUsers, value, doValidate: false); });
                    Func<bool, bool> setAviExport = delegate (bool value) { return SetViewModelProperty(ref _aviExportEnabled, value, doValidate: false); };
                    checker.Check("ExportsEnableAvi", delegate (bool value) { return setAviExport(value); }, delegate () { setAviExport(true); });
                    Func<bool, bool> setDbExport = delegate (bool value) { return SetViewModelProperty(ref _dbExportEnabled, value, doValidate: false); };
                    checker.Check("ExportsEnableDb", delegate (bool value) { return setDbExport(value); }, delegate () { setDbExport(true); });
                    Func<bool, bool> setMkvExport = delegate (bool value) { return SetViewModelProperty(ref _mkvExportEnabled, value, doValidate: false); };
                    checker.Check("ExportsEnableMkv", delegate (bool value) { return setMkvExport(value); }, delegate () { setMkvExport(true); });
                }
            }
            catch (Exception ex)
            {
                // An exception stops reading the remaining keys, and fields keep whatever was
                // assigned before the failure.
                MobileDefinition.Log.Exception(ex);
            }
            finally
            {
                // Validation is enabled even if loading failed; the change notification that
                // follows makes the binding query the indexer for the size field again, now that
                // rules apply.
                _isViewModelDataLoaded = true;
                // required after resetting messed values with propertychecker
                OnPropertyChanged("InvestigationsFolderMaxSize");
            }
        }

        /// <summary>
        /// The Administrator program calls this method to fill a content item with properties from view controls.
        /// </summary>
        /// <param name="item">Content which properties will be updated.</param>
        public override void UpdateItem(Item item)
        {
            // Booleans are stored as the literal strings "True" and "False".
            item.Properties["ExportsEnabled"] = AreInvestigationsEnabled ? "True" : "False";
            item.Properties["ExportsIncludeTimestamps"] = IncludeTimestampsForAviExports ? "True" : "False";
            item.Properties["ExportsAviCodec"] = SelectedCodecForAviExport;
            item.Properties["ExportsAviBitrate"] = SelectedBitrate;
            item.Properties["ExportsLocation"] = InvestigationsFolder;
            item.Properties["ExportsLimitSizeEnabled"] = IsLimitFolderSizeEnabled ? "True" : "False";
            // Stores the text exactly as entered, so an invalid value is written unless
            // ValidateData was checked first.
            item.Properties["ExportsLimitSizeMbValue"] = InvestigationsFolderMaxSize;
            item.Properties["ExportsRetentionPolicyEnabled"] = IsRetentionPolicyEnabled ? "True" : "False";
            // Invariant culture keeps the day count free of locale-specific digits or separators.
            item.Properties["ExportsRetentionTime"] = RetentionTimeInDays.ToString(CultureInfo.InvariantCulture);
            item.Properties["ExportsViewOtherUsers"] = ViewInvestigationsByOtherUsers ? "True" : "False";
            item.Properties["ExportsEnableAvi"] = AviExportEnabled ? "True" : "False";
            item.Properties["ExportsEnableDb"] = DbExportEnabled ? "True" : "False";
            item.Properties["ExportsEnableMkv"] = MkvExportEnabled ? "True" : "False";
        }

        /// <summary>
        /// Administrator Application will ask to clear content if no items are selected and this control is shown in the speciall view group (MakeMultiSelectionView).
        /// Note: this method doesn't call ClearValidationData()
        /// </summary> 
        public override void ClearContent()
        {
            // Clearing this first makes the indexer record null for every property touched below,
            // so the cleared state produces no errors.
            _isViewModelDataLoaded = false;
            AreInvestigationsEnabled = false;
            IncludeTimestampsForAviExports = false;
            // Sets an empty string rather than null, so the following ClearAviCodecList backs up
            // "" as the codec.
            SelectedCodecForAviExport = string.Empty;
            ClearAviCodecList();
            InvestigationsFolder = string.Empty;
            IsLimitFolderSizeEnabled = false;
            // Null text makes FolderMaxSize null.
            InvestigationsFolderMaxSize = null;
            // Retention stays on with 7 days even when the page is cleared.
            IsRetentionPolicyEnabled = true;
            RetentionTimeInDays = DefaultRetentionTimeInDays;
            ViewInvestigationsByOtherUsers = false;
            AviExportEnabled = false;
            DbExportEnabled = false;
            MkvExportEnabled = false;
        }

        /// <summary>
        /// This method in usually called when Administrator starts, so you may initialize default values if needed (for example, default server-side variables). Administrator will call public virtual UpdateItem() method to save those default values.
        /// </summary>
        public override void InitDefaultValues()
        {
            SetViewModelProperty(ref _areInvestigationsEnabled, true, doValidate: false);
            SetViewModelProperty(ref _includeTimestampsForAviExports, true, doValidate: false);
            // Runs before the default codec is assigned, so the backup captures the selection that
            // existed before the reset.
            ClearAviCodecList();
            SetViewModelProperty(ref _selectedCodecForAviExport, DefaultCodecForAvi, doValidate: false);
            SetViewModelProperty(ref _selectedBitrate, DefaultBitrate, doValidate: false);
            // Left empty here; the real folder comes from the server through UpdateExportLocation
            // after OnActivated.
            InvestigationsFolder = string.Empty;
            SetViewModelProperty(ref _isLimitFolderSizeEnabled, true, doValidate: false);
            SetViewModelProperty(ref _investigationsFolderMaxSize, DefaultInvestigationsFolderMaxSize.ToString(CultureInfo.InvariantCulture), doValidate: false);
            SetViewModelProperty(ref _isRetentionPolicyEnabled, true, doValidate: false);
            SetViewModelProperty(ref _retentionTimeInDays, DefaultRetentionTimeInDays, doValidate: false);
            SetViewModelProperty(ref _viewInvestigationsByOtherUsers, false, doValidate: false);
            SetViewModelProperty(ref _aviExportEnabled, false, doValidate: false);
            SetViewModelProperty(ref _dbExportEnabled, false, doValidate: false);
            SetViewModelProperty(ref _mkvExportEnabled, false, doValidate: false);
        }

        /// <summary> 
        /// Called by Admin program when this view is activated. 
        /// </summary> 
        public override void OnActivated()
        {
            // Drops any stale codec list and arms the flag, so the new task's first run fetches
            // the list for the current server.
            ClearAviCodecList();
            _needToRefreshAviCodecsList = true;
            // Creates a repeating task that runs RefreshTaskFunc with a period argument of 1000.
            _refreshTask = new CycleTaskMember(RefreshTaskFunc, null, null, 1000);
            _refreshTask.StartTask();
            try
            {
                // Requests the export folder asynchronously; UpdateExportLocation receives the
                // connection, and connection errors are only logged.
                ServerConnector.Connect(ServerParams, UpdateExportLocation);
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
        }

        /// <summary> 
        /// Called by Admin program when this view is deactivated. 
        /// </summary> 
        public override void OnDeactivated()
        {
            // Stops the task created in OnActivated and drops the reference; the next activation
            // creates a fresh one.
            _refreshTask.SignalTaskToStop();
            _refreshTask = null;
        }

        private void InitCommands()
        {
        }

        private void RefreshTaskFunc()
        {
            // The flag is cleared before fetching, so later ticks do nothing, and a fetch whose
            // connection throws is not retried until the next activation.
            if (_needToRefreshAviCodecsList == true)
            {
                _needToRefreshAviCodecsList = false;
                RefreshAviCodecsListFunc();
            }
        }
        private void RefreshAviCodecsListFunc()
        {
            try
            {
                // Exceptions from connecting are discarded, so the codec list simply stays null.
                ServerConnector.Connect(ServerParams, LoadAviCodecs);
            }
            catch (Exception)
            {
            }
        }

        private void LoadAviCodecs(VideoOS.Mobile.SDK.Portable.Server.Base.Connection.Connection connection, ServerData serverData)
        {
            // Allows the codec query up to 10 seconds.
            var timeout = new TimeSpan(0, 0, 10);
            var result = connection.Utilities.GetConfiguration(null, ConfigurationHelper.ExportAviCodecId, timeout);

            // Interprets the configuration item's value infos as an enumeration whose Values
            // become the codec names.
            var codecList = new EnumValueInfo(result.ConfigurationItem.ValueInfos);
            // Passes the responding server's id so that UpdateAviCodecList can discard a list from
            // a server other than the current one.
            UpdateAviCodecList(codecList, connection.ServerCapabilities.ServerId);
        }

        private void ClearAviCodecList()
        {
            // Re-runs itself synchronously on the UI thread, because it changes bound properties.
            if (!_uiDispatcher.CheckAccess())
            {
                // we are not in the UI thread
                _uiDispatcher.Invoke(ClearAviCodecList);
                return;
            }

            // A null selection keeps the previous backup, while any non-null value, including "",
            // replaces it.
            _codecForAviExportBackup = SelectedCodecForAviExport ?? _codecForAviExportBackup;

            if (CodecsForAviExports != null)
            {
                // Empties the existing list instance before dropping it, so anything still holding
                // that instance also sees it empty.
                CodecsForAviExports.Clear();
            }

            CodecsForAviExports = null;
        }

        private void UpdateAviCodecList(EnumValueInfo codecList, Guid serverId)
        {
            if (!_uiDispatcher.CheckAccess())
            {
                // we are not in the UI thread
                _uiDispatcher.Invoke(() => UpdateAviCodecList(codecList, serverId));
                return;
            }

            // Ignores results whose server id differs from ServerParams.ServerId.
            if (serverId.Equals(ServerParams.ServerId))
            {
                CodecsForAviExports = codecList.Values.ToList();

                // Keeps a non-null selection; if the selection is null, it picks the backup only
                // when the new list contains it, for example "Intel IYUV codec", and otherwise the
                // result is null.
                var selectedCodecForAviExport = SelectedCodecForAviExport ?? CodecsForAviExports.FirstOrDefault(codec => codec == _codecForAviExportBackup);

                SetViewModelProperty(ref _selectedCodecForAviExport, selectedCodecForAviExport, doValidate: false);
            }
        }

        #region implementation of IDataError interface
        public virtual bool AreAllPropertiesValid
        {
            get
            {
                // True when every recorded entry is null, which includes an empty dictionary.
                return (from error in _validationErrors
                        where error.Value == null
                        select error).Count() == _validationErrors.Count;
            }
        }

        public string Error
        {
            get
            {
                if (AreAllPropertiesValid)
                {
                    return null;
                }
                // Returns the first non-null message in the dictionary's enumeration order.
                return (from error in _validationErrors.Values
                        where error != null
                        select error).FirstOrDefault();
            }
        }

        public string this[string columnName]
        {
            get
            {
                string currentError = null;
                // Only the size and retention fields have rules; every other property name records
                // null.
                if (_isViewModelDataLoaded)
                {
                    if (columnName == "InvestigationsFolderMaxSize")
                    {
                        currentError = ValidateInvestigationsFolderMaxSize();
                    }
                    if (columnName == "RetentionTimeInDays")
                    {
                        currentError = ValidateMinMax(MinRetentionTimeInDays, MaxRetentionTimeInDays, RetentionTimeInDays);
                    }
                }
                // required removal of same column error before validation
                _validationErrors[columnName] = currentError;

                return currentError;
            }
        }

        private string ValidateInvestigationsFolderMaxSize()
        {
            string currentError = null;

            // "abc" gives the not-numeric message with the text inserted, "-5" gives the
            // negative-value message, "0" gives the zero message, and "2000" passes; there is no
            // upper limit.
            if (FolderMaxSize == null)
            {
                currentError = string.Format(CultureInfo.InvariantCulture, Resources.NumericValidator_ValidateNumericValue_IsNotValidNumericValue, InvestigationsFolderMaxSize);
            }
            else if (FolderMaxSize < 0)
            {
                currentError = Resources.NumericValidator_ValidateNumericValue_NegativeValuesNotAllowed;
            }
            else if (FolderMaxSize == 0)
            {
                currentError = Resources.NumericValidator_ValidateNumericValue_ZeroNotAllowed;
            }

            return currentError;
        }

        private string ValidateMinMax(int min, int max, int? value)
        {
            string currentError = null;
            // A missing value or a value outside the inclusive range fails; with 1 and 365, both 0
            // and 366 fail, while 1 and 365 pass.
            if (!value.HasValue || value.Value < min || value.Value > max)
            {
                currentError = Resources.Validator_ValueIsOutOfRange;
            }
            return currentError;
        }
        #endregion

        /// <summary>
        /// This method is used to get the data for the InvestigationsFolder property on the server,
        /// in order to display it in the client location fields
        /// </summary>
        private void UpdateExportLocation(Connection connection, ServerData data)
        {
            // Allows the server up to 30 seconds to return the export location.
            var result = connection.Utilities.GetConfiguration("Export/Location", ConfigurationHelper.ExportDirLocationId,
                                                               new TimeSpan(0, 0, 0, 30));

            string folderName = string.Empty;

            // A null result leaves the folder name empty; otherwise the first string value is
            // passed through CharactersSanitizer.SanitizeFolder.
            if (result != null)
            {
                folderName = CharactersSanitizer.SanitizeFolder(new StringValueInfo(result.ConfigurationItem.ValueInfos).Values[0]);
            }

            // Runs on the connection callback's thread, so the assignment is handed to
            // UpdateExportLocationUi for dispatching.
            UpdateExportLocationUi(folderName);
        }

        private void UpdateExportLocationUi(string folderName)
        {
            // Re-runs itself on the UI thread, because InvestigationsFolder is a bound property.
            if (!_uiDispatcher.CheckAccess())
            {
                // we are not in the UI thread
                _uiDispatcher.Invoke(() => UpdateExportLocationUi(folderName));
                return;
            }

            InvestigationsFolder = folderName;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;

using Microsoft.Win32;

using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Licensing;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Timers;

namespace VideoOS.Server.Licensing.Internal
{
    internal class LicenseManager : ILicenseManager, ILicenseFeatureProvider, ILicenseRequestFactory, IDisposable, VideoOS.Server.Licensing.LicenseManager.ICachedLicenseInfo
    {

        #region Private fields

        private readonly IDataComponentFactory _dataComponentFactory;
        private readonly ILicenseDataSetComponent _licenseDataSetComponent;
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;

        private readonly ILicenseManagerComponentsProvider _componentsProvider;
        private readonly IServerEnvironment _serverEnvironment;

        private DateTime _cachedVerifyTime = DateTime.MinValue;
        private ILicenseDocument _licenseDocument;
        private IActivationManager _activationManager;
        private readonly IOemResources _oemResources;
        private ITimer _licenseTimer;

        private LicenseInformation _cachedLicenseInfo;

        private string _licenseOwnerXml;

        private string _sitesInformationXml;

        /// <summary>
        /// The number of allowed (currently remaining) changes without activation. Total number counted.
        /// </summary>
        private int _totalAllowedChangesWithoutActivation;
        #endregion

        #region Constructors / initilaize

        /// <summary>
        /// Creates a license manager with the default dependencies.
        /// </summary>
        public LicenseManager(ILicenseDataSetComponent licenseDataSetComponent, ILicenseManagerComponentsProvider componentProvider, IServerEnvironment serverEnvironment)
            : this(licenseDataSetComponent, new DataComponentFactory(), new TemporaryLicenseStorage(serverEnvironment), componentProvider, OemResources.Instance, ServerConfig.Instance, null, new TimerWrapper(GetLicenseRegenerationPeriod()), serverEnvironment)
        {
        }

        /// <summary>
        /// Creates a license manager with the given dependencies.
        /// </summary>
        internal LicenseManager(ILicenseDataSetComponent licenseDataSetComponent, IDataComponentFactory dataComponentFactory, ITemporaryLicenseStorage temporaryLicenseStorage, ILicenseManagerComponentsProvider componentsProvider, IOemResources oemResources, IServerConfig serverConfig, ILicenseDocument licenseDocument, ITimer licenseTimer, IServerEnvironment serverEnvironment)
        {
            // This is stored before the argument checks, and it is null when the default
            // constructor is used, until UpdateLicense sets it. Members that use it without a
            // check throw until then.
            _licenseDocument = licenseDocument;

            if (licenseDataSetComponent == null)
            {
                throw new ArgumentNullException("licenseDataSetComponent");
            }
            if (dataComponentFactory == null)
            {
                throw new ArgumentNullException("dataComponentFactory");
            }
            if (temporaryLicenseStorage == null)
            {
                throw new ArgumentNullException("temporaryLicenseStorage");
            }
            if (componentsProvider == null)
            {
                throw new ArgumentNullException("componentsProvider");
            }
            if (oemResources == null)
            {
                throw new ArgumentNullException("oemResources");
            }
            if (licenseTimer == null)
            {
                throw new ArgumentNullException("licenseTimer");
            }
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            _cachedLicenseInfo = null;
            _licenseDataSetComponent = licenseDataSetComponent;
            _dataComponentFactory = dataComponentFactory;
            _temporaryLicenseStorage = temporaryLicenseStorage;
            _componentsProvider = componentsProvider;
            _serverEnvironment = serverEnvironment;
            _activationManager = new ActivationManager(this, serverConfig, serverEnvironment);
            _oemResources = oemResources;
            _licenseTimer = licenseTimer;
            // The handler is attached here, but the timer starts only in Initialize.
            _licenseTimer.Elapsed += LicenseTimerOnElapsed;
        }
        #endregion

        #region Properties

        public IRecordersRequiringLicenseUpdateDictionary RecordersRequiringUpdate { get; private set; }

        /// <summary>
        /// Gets the Count manager object.
        /// </summary>
        public ILicenseCountManager CountManager { get; private set; }

        /// <summary>
        /// Gets or sets the licenseOwnerXml string.
        /// </summary>
        /// <value>The licenseOwner information.</value>
        public string LicenseOwnerXml
        {
            get { return _licenseOwnerXml; }
            set
            {
                // The cached info is patched in place so that readers see the new owner without a
                // rebuild.
                if (_cachedLicenseInfo != null)
                {
                    _cachedLicenseInfo.Owner = LicenseOwnerInformation.FromXml(value);
                }

                _licenseOwnerXml = value;
            }
        }

        /// <summary>
        /// Gets or sets the SitesInformationXml string. 
        /// </summary>
        /// <value>The sites information.</value>
        public string SitesInformationXml
        {
            get { return _sitesInformationXml; }
            set
            {
                if (_cachedLicenseInfo != null)
                {
                    _cachedLicenseInfo.SitesLicenseXml = SitesLicenseXml.FromXml(value);
                }

                _sitesInformationXml = value;
            }
        }

        /// <summary>
        /// Encrypted SLC
        /// </summary>
        public string EncryptedSlc { get { return _licenseDocument.EncryptedSlc; } }


        /// <summary>
        /// Product name
        /// </summary>
        public string ProductName { get { return _licenseDocument.ProductName; } }


        /// <summary>
        /// Name of customer
        /// </summary>
        public string CustomerName { get { return _licenseDocument.CustomerName; } }


        /// <summary>
        /// Expiry date of software upgrade plan
        /// </summary>
        public string SoftwareUpgradePlanExpireDate { get { return _licenseDocument.SoftwareUpgradePlanExpireDate; } }


        /// <summary>
        /// Returns true if the license is expired.
        /// </summary>
        public bool IsLicenseExpired { get { return _licenseDocument.IsLicenseExpired; } }


        /// <summary>
        /// Date that the license was activated
        /// </summary>
        public DateTime LicenseActivatedDate { get { return _licenseDocument.ActivatedDate; } }


        /// <summary>
        /// Does the SLC expire
        /// </summary>
        public bool LicenseExpires { get { return _licenseDocument.ExpiryDate != DateTime.MinValue; } }

        /// <summary>
        /// Date SLC expires
        /// </summary>
        public DateTime LicenseExpiryDate { get { return _licenseDocument.ExpiryDate; } }


        /// <summary>
        /// Returns the total available changes without activation
        /// </summary>
        public int TotalReplacementLimit { get { return _licenseDocument.ReplacementLimit.CalculateTotalReplacementLimit(CountManager.GetHardwareUsedOnSite(false)); } }


        /// <summary>
        /// Object to perform tasks that are related to activation.
        /// </summary>
        public IActivationManager ActivationManager
        {
            get { return _activationManager; }
            set { _activationManager = value; } // for unit testing
        }


        /// <summary>
        /// Return the last exception caught by the automatic activator.
        /// </summary>
        public Exception LastAutomaticActivationError { get { return _activationManager.LastAutomaticActivationError as LicenseException; } }

        /// <summary>
        /// Returns cached instance of LicenseInformation. Null if there is no cached information.
        /// </summary>
        public LicenseInformation CachedLicenseInfo
        {
            get
            {
                // Cached info is hidden once the license has expired or the first hardware grace
                // period has run out, even though the field itself is kept.
                if ((_cachedLicenseInfo == null) ||
                    (_cachedLicenseInfo.LicenseExpirationDate < DateTime.UtcNow) ||
                    ((_cachedLicenseInfo.HardwareLicenses != null) && (_cachedLicenseInfo.HardwareLicenses.FirstGraceExpirationDate < DateTime.UtcNow)))
                {
                    return null;
                }
                else
                {
                    return _cachedLicenseInfo;
                }
            }
            set
            {
                _cachedLicenseInfo = value;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Creates a new <see cref="ILicenseRequest" /> instance.
        /// </summary>
        /// <param name="includeHardwareIds"><c>true</c> to include hardware IDs.</param>
        /// <exception cref="LicenseException">Unsupported licensing mode.</exception>
        public ILicenseRequest CreateLicenseRequest(bool includeHardwareIds)
        {
            if (_licenseDocument == null)
            {
                throw new NotSupportedException();
            }
            if (_licenseDocument.FeatureExists("HardwareLicensing"))
            {
                ILicenseRequest result = new LicenseRequestHardware(_componentsProvider, this, _licenseDocument, _dataComponentFactory, _serverEnvironment.ServerLogManager, _licenseDataSetComponent, Guid.Empty, includeHardwareIds, _oemResources);
                return result;
            }
            if (_licenseDocument.FeatureExists("ChannelLicensing"))
            {
                ILicenseRequest result = new LicenseRequestChannel(_componentsProvider, this, _licenseDocument, _dataComponentFactory, _serverEnvironment.ServerLogManager, _licenseDataSetComponent, Guid.Empty, includeHardwareIds, _oemResources);
                return result;
            }
            throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
        }

        /// <summary>
        /// Returns a value whether or not a named feature is licensed.
        /// </summary>
        /// <param name="featureName">Name of feature to query</param>
        /// <returns>If the feature is licensed.</returns>
        public bool IsFeatureLicensed(string featureName)
        {
            return _licenseDocument != null && _licenseDocument.IsFeatureLicensed(featureName);
        }

        /// <summary>
        /// Query list of all licensed features.
        /// </summary>
        /// <returns>List of features</returns>
        public IEnumerable<IFeature> QueryVisibleFeatures()
        {
            return FeatureInformation.QueryAllLicensedFeatures(_licenseDocument);
        }

        /// <summary>
        /// Returns a value that indicates if a named feature is licensed and gets its expiration date.
        /// </summary>
        /// <param name="featureName">Name of the feature that should be checked.</param>
        /// <param name="expiryDate">Out param where feature expiry date will be assigned, if found. See remarks.</param>
        /// <returns>True if the feature is licensed, otherwise false.</returns>
        /// <remarks>
        /// If no license expiry date is found the <paramref name="expiryDate"/> value will contain <see cref="DateTime.MaxValue"/>.
        /// </remarks>
        public bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate)
        {
            expiryDate = DateTime.MaxValue;
            if (_licenseDocument == null)
            {
                return false;
            }
            return _licenseDocument.TryGetFeatureExpiryDate(featureName, out expiryDate);
        }


        /// <summary>
        /// Initializes the license manager.
        /// </summary>
        /// <exception cref="DatabaseCommunicationFailedException">The communication with database failed</exception>
        public void Initialize()
        {
            // Swap data must be loaded before the timer starts, because the timer handler reads
            // it.
            _temporaryLicenseStorage.LoadData(_dataComponentFactory);

            // Listen for AutomaticActivationFailed events generated by ActivationManager.
            _activationManager.AutomaticActivationFailedEventHandler += RaiseOnAutomaticActivationFailed;

            _licenseTimer.StartTimer();
        }


        /// <summary>
        /// Returns True if the Mac is listed in list of hardware changed with token for current year.
        /// </summary>
        public bool IsHardwareInCurrentYearChangesWithoutActivation(string mac)
        {
            TemporaryLicense tl = _temporaryLicenseStorage.FindLicense(mac);

            // Tokens are judged against the activation date, so reactivating moves the year
            // boundary.
            return tl != null && tl.HasCurrentYearToken(_licenseDocument.ActivatedDate);
        }

        /// <summary>
        /// Returns True if the Mac is listed in list of hardware changed  
        /// </summary>
        public bool IsHardwareInChangesWithoutActivation(string mac)
        {
            TemporaryLicense tl = _temporaryLicenseStorage.FindLicense(mac);

            return tl != null && tl.IsChangedWithoutActivation();
        }


        /// <summary>
        /// The SLC of the system.
        /// </summary>
        public string SystemSLC
        {
            get
            {
                if (string.IsNullOrEmpty(_licenseDocument.SoftwareLicenseCode) == false)
                {
                    return _licenseDocument.SoftwareLicenseCode;
                }

                _serverEnvironment.Server.Logger.LogWarning("Failed to look up system SLC. SLC was null or empty");

                return string.Empty;
            }

        }


        /// <summary>
        /// Returns a total license object with the total number of hardware and device licenses activated on the system.
        /// </summary>
        public ITotalLicense TotalActivatedLicenses { get { return LicenseFactory.CreateNewTotalLicense(_licenseDocument.TotalActivatedHardwareLicenses, _licenseDocument.TotalActivatedCameraLicenses, _licenseDocument.TotalActivatedICPCameraLicenses); } }


        /// <summary>
        /// Returns true if a license document is loaded.
        /// </summary>
        public bool HasLicense()
        {
            return _licenseDocument != null;
        }

        /// <summary>
        /// Create a xml string that represents the system. It's used in activation purpose.
        /// </summary>
        public string SystemInformationXml
        {
            get
            {
                string systemSlc;
                string encSlc;

                // SLC and encrypted SLC are read together under one lock, so they come from the
                // same document. Formatting happens outside the lock.
                lock (this)
                {
                    if (!HasLicense())
                        throw new LicenseException("Missing License", LicenseErrorNumber.MissingLicense);

                    systemSlc = SystemSLC;
                    if (string.IsNullOrEmpty(systemSlc))
                        throw new LicenseException("SLC is invalid", LicenseErrorNumber.SlcIsInvalid);

                    encSlc = EncryptedSlc;
                }
                return VideoOS.Server.Licensing.ActivationManager.FormatSystemInformationXml(systemSlc, encSlc);

            }
        }

        /// <summary>
        /// Updates the SlcDataSet in the Database
        /// </summary>
        /// <param name="newLicense">New slc document</param>
        /// <param name="updateOption">How we want to run the update</param>
        public void UpdateLicense(ILicenseDocument newLicense, LicenseUpdateOption updateOption)
        {
            if (newLicense == null)
            {
                throw new ArgumentNullException("newLicense");
            }

            if (newLicense.IsFeatureLicensed("HardwareLicensing"))
            {
                // The count manager is replaced before anything is verified, so a verify failure
                // further down still leaves the new, empty count manager in place.
                CountManager = new LicenseCountManagerHardware();
            }
            else if (newLicense.IsFeatureLicensed("ChannelLicensing"))
            {
                CountManager = new LicenseCountManagerChannel();
            }
            else
            {
                throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
            }

            // When the cache is not ignored, the new document is verified before anything changes.
            // Its swap tokens are cleared because the new license may grant a different
            // replacement allowance.
            if (updateOption != LicenseUpdateOption.IgnoreCache)
            {
                // verify the new license, so that we can fail before changes are done.
                newLicense.VerifyLicense();

                // Clear the changesWithoutActivation, since the new license might give new tokens.
                _temporaryLicenseStorage.ClearChangesWithoutActivationTokens();

            }

            // Save the updated SLC document.
            _licenseDocument = newLicense;

            // All enabled recorders are cleared before any is rebuilt, so allocation starts from
            // an empty count.
            _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
            try
            {
                CountManager.ClearReplacementLimit();

                ConfigurationDataManager.CleanupLicenseTables(_dataComponentFactory);

                KeyValuePair<Guid, LicenseDataSet>[] recorderLicensesLines = _licenseDataSetComponent.LoadRecorderLicenseDataSetsByEnabled(true);
                foreach (KeyValuePair<Guid, LicenseDataSet> kv in recorderLicensesLines)
                {
                    CountManager.ClearByRecorder(kv.Key);
                }

                // New licenses are acquired only with UseCheckInProcess. Otherwise existing
                // allocations are just re-evaluated.
                bool acquireLicensesForCurrentlyUnlicensedItems = (updateOption == LicenseUpdateOption.UseCheckInProcess);

                foreach (KeyValuePair<Guid, LicenseDataSet> kv in recorderLicensesLines)
                {
                    GetRecorderLicense(kv.Key, kv.Value, acquireLicensesForCurrentlyUnlicensedItems);
                }
            }
            finally
            {
                _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
            }

            // With IgnoreCache the new document is verified only after the tables were rebuilt, so
            // a failure leaves it stored and the counts rebuilt.
            if (updateOption == LicenseUpdateOption.IgnoreCache)
                newLicense.VerifyLicense();

            _activationManager.SystemActivation = newLicense.IsFeatureLicensed("SystemActivated");

            if (_activationManager.SystemActivation)
            {
                // Try to auto activate the new license.
                _activationManager.QueueAutomaticActivation();
            }

        }

        /// <summary>
        /// Verifies that the SLC is valid.
        /// </summary>
        public void VerifyLicense()
        {
            if (_licenseDocument == null)
            {
                throw new LicenseException("License is missing.", LicenseErrorNumber.MissingLicense);
            }

            _licenseDocument.VerifyLicense();

            _temporaryLicenseStorage.Verify();
        }


        /// <summary>
        /// Number of recorder licenses
        /// </summary>
        public int RecorderLicenseCount { get { return _licenseDocument.RecorderLicenseCount; } }


        /// <summary>
        /// Number of hardware licenses
        /// </summary>
        public int HardwareLicenseCount { get { return _licenseDocument.HardwareLicenseCount; } }


        /// <summary>
        /// Number of channel licenses
        /// </summary>
        public int ChannelLicenseCount { get { return _licenseDocument.ChannelLicenseCount; } }


        /// <summary>
        /// Returns the number of ICP feed licenses in the SLC. ICP feed licenses can be limited not only to a number but to different feed types.
        /// </summary>
        public int GetICPFeedLicenses(string feedType)
        {
            return _licenseDocument.GetICPFeedLicenses(feedType);
        }

        public int GetFeedLicenses(string feedType)
        {
            return _licenseDocument.GetFeedLicenses(feedType);
        }

        /// <summary>
        /// Activate the license with username / password.
        /// </summary>
        public void ActivateLicense(string username, string password)
        {
            _activationManager.ActivateLicense(username, password);
        }


        /// <summary>
        /// Returns whether the license requires activation.
        /// </summary>
        /// <returns>true if any state returns false</returns>
        public bool IsActivationRequired()
        {
            const bool includeHardwareIds = true;

            // get the current state from license server
            ILicenseRequest lr = CreateLicenseRequest(includeHardwareIds);
            return lr.IsActivationRequired();
        }


        /// <summary>
        /// Tries to activate the license on license server.
        /// </summary>
        public void QueueAutomaticActivation()
        {
            _activationManager.QueueAutomaticActivation();
        }



        /// <summary>
        /// Returns true if the last automatic license activation was successful.
        /// </summary>
        public bool QueryAutomaticLicenseActivationEnabled()
        {
            return _activationManager.QueryAutomaticLicenseActivationEnabled();
        }


        /// <summary>
        /// Returns true if the last automatic license activation was successful and the SLC is close to
        /// it's expiry date. Automatic activation is needed.
        /// </summary>
        public bool NearExpiryAutomaticActivationNeeded(DateTime utcNow, DateTime expiryDate)
        {
            // TimeSpan.Days truncates toward zero. An expiry 13 days and 23 hours away counts as
            // 13 and triggers, and one already past is negative and also triggers.
            bool nearExpiry = (expiryDate - utcNow).Days < 14;

            return nearExpiry && QueryAutomaticLicenseActivationEnabled();
        }

        /// <summary>
        /// Creates server license request. Encrypt request file, which can later be decrypted by license server
        /// </summary>
        public byte[] CreateServerLicenseRequest(bool includeHardwareIds)
        {
            ILicenseRequest request = CreateLicenseRequest(includeHardwareIds);
            string data = request.GenerateLicenseRequestAsXml();
            return LicenseDocument.EncryptStringData(data);
        }

        /// <summary>
        /// Check whether a recorder is licensed and return a license response.
        /// The response contains information for all devices and the response is to be sent
        /// to all Recording Servers that are involved in the case that a replacement is taking
        /// the place of an existing device.
        /// </summary>
        /// <param name="recorderId">The recorder id</param>
        /// <returns>Response that should be given to recorder</returns>
        public byte[] GetRecorderLicense(Guid recorderId)
        {
            // The dictionary lives only for this call. The event handler reads it, and afterwards
            // it is reset to null, so it is non-null only while a regeneration is running.
            RecordersRequiringUpdate = LicenseFactory.CreateRecordersRequiringLicensingDictionary();

            // Every read-modify-write of license data sets and counts happens under this write
            // lock. The event is raised only after the lock is released.
            _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
            byte[] result;
            try
            {
                ConfigurationDataManager.CleanupLicenseTables(_dataComponentFactory);

                using (LicenseDataSet licenseDataSet = _licenseDataSetComponent.LoadLicenseDataSetByRecorder(recorderId))
                {
                    result = GetRecorderLicense(recorderId, licenseDataSet, true);
                }

                // Release licenses from err devices with tokens changed this year
                bool repeat = true;
                // Each pass updates only the first MAC found, then rescans, because regenerating
                // that MAC's recorders changes the used-changes count the next pass sees. The loop
                // ends only when neither check returns any hardware, so a check that keeps
                // returning the same MAC would never let it end.
                do
                {
                    Collection<string> hardwareMacsNeedingUpdate = new Collection<string>();
                    int usedChanges = CountManager.UsedChangesWithoutActivation;

                    // Over budget: hardware counted against changes without activation on this
                    // recorder is gathered so that regenerating it can give those licenses back.
                    // Equal counts fall through to the else branch and also find nothing.
                    if (usedChanges > _totalAllowedChangesWithoutActivation)
                    {
                        // Check 1: find active hardware among the changes without activation that should release their licenses.
                        Collection<string> activeHardwareInNotOnlineTokenChanges = CountManager.FindActiveHardwareInChangesWithoutActivation(recorderId);

                        if (activeHardwareInNotOnlineTokenChanges.Count > 0)
                        {
                            hardwareMacsNeedingUpdate.AddRange(activeHardwareInNotOnlineTokenChanges);
                        }
                    }
                    // check 2: if more token than allocated token changes is available, then license active hardware if possible
                    else if (_totalAllowedChangesWithoutActivation > usedChanges)
                    {
                        Collection<string> nonIcpHardwareInGracePeriod = CountManager.FindNonIcpHardwareInGrace(recorderId);
                        if (nonIcpHardwareInGracePeriod.Count > 0)
                        {
                            hardwareMacsNeedingUpdate.AddRange(nonIcpHardwareInGracePeriod);
                        }
                    }

                    if (hardwareMacsNeedingUpdate.Count > 0)
                    {
                        // Update just one device at a time, iterate if needed
                        string mac = hardwareMacsNeedingUpdate[0];

                        // A MAC can be registered against several recorders, for example passive
                        // nodes, and each of them gets a fresh response.
                        IEnumerable<Guid> recorderIdsWithMac = CountManager.GetRelatedRecordingServers(mac);

                        foreach (Guid i in recorderIdsWithMac)
                        {
                            byte[] response;
                            using (LicenseDataSet temporaryDataSet = _licenseDataSetComponent.LoadLicenseDataSetByRecorder(i))
                            {
                                response = GetRecorderLicense(i, temporaryDataSet, true);
                            }

                            // A recorder hit on an earlier pass is overwritten, so only its latest
                            // response is sent.
                            if (RecordersRequiringUpdate.ContainsKey(i))
                            {
                                RecordersRequiringUpdate[i] = response;
                            }
                            else
                            {
                                RecordersRequiringUpdate.Add(i, response);
                            }
                        }
                    }
                    else
                    {
                        // no more devices needing an update
                        repeat = false;
                    }
                }
                while (repeat);
            }
            finally
            {
                _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
            }

            // Send update for the recorders that should get an updated license file

            if (RecordersRequiringUpdate.Count > 0)
            {
                RaiseOnRecordersNeedLicenseUpdate();
            }

            // Handlers must have copied what they need by now. Later readers see null.
            RecordersRequiringUpdate = null;

            return result;
        }


        #region Private Methods

        private byte[] GetRecorderLicense(Guid recorderId, LicenseDataSet recorderLicenseDataSet, bool acquireLicenseForCurrentlyUnlicensedItems)
        {
            try
            {
                // Clearing the cache forces the next reader to rebuild license info from the new
                // allocation.
                CachedLicenseInfo = null;

                RecorderRequestInfo recorderRequest = CreateRecorderRequestInfo(recorderId, recorderLicenseDataSet);

                RecorderLicense recorderLicense = GetRecorderLicense_ProcessRequest(recorderRequest, acquireLicenseForCurrentlyUnlicensedItems, recorderLicenseDataSet);

                // GetChanges returns only the rows that processing modified, so only those are
                // written back. Temporary license storage is persisted right after, keeping swap
                // tokens consistent with the database.
                LicenseDataSet changedLicenseDataSet = recorderLicenseDataSet.GetChanges();

                _licenseDataSetComponent.WriteLicenseDataSetChangesToDatabase(changedLicenseDataSet);

                _temporaryLicenseStorage.PersistData(_dataComponentFactory);

                return recorderLicense.GetResponse();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                _serverEnvironment.Server.Logger.LogError("Error getting recorder license. {0}", ex.ToString());

                throw new LicenseException("Error getting recorder license", LicenseErrorNumber.ErrorGettingRecorderLicense, ex);
            }
        }

        /// <summary>
        /// Evaluates the recorder request and creates and license response.
        /// </summary>
        private RecorderLicense GetRecorderLicense_ProcessRequest(RecorderRequestInfo recorderRequest, bool acquireLicenseForCurrentlyUnlicensedItems, LicenseDataSet recorderLicenseDataSet)
        {
            // Get relevant recorder id from server configuration
            RecorderLicense result = new RecorderLicense(recorderRequest.Id);

            // Set features in response
            foreach (string featureName in _licenseDocument.AllFeatureNames)
            {
                result.FeaturesSupported.Add(featureName);
            }

            // set license expiry date
            if (LicenseExpires)
            {
                result.ExpiryDate = LicenseExpiryDate;
            }

            // A recorder that is missing from its own data set is unregistered and gets an
            // unlicensed response with only the features and expiry filled in.
            if (!GetRecorderLicense_HandleZeroCountLicenseRequest(recorderRequest.Id, recorderLicenseDataSet))
            {
                recorderLicenseDataSet.LicenseRecorder.Unregister(recorderRequest.Id);
                return result;
            }

            // A failed verification gives an unlicensed response instead of an exception, so
            // recorders keep running when the license is invalid.
            try
            {
                CachedVerifyLicense();
            }
            catch (LicenseException)
            {
                return result;
            }

            // This must be read before Unregister below, otherwise every recorder would look new.
            bool isNewRecorder = !recorderLicenseDataSet.LicenseRecorder.IsRegistered(recorderRequest.Id);

            // Unregistering first and clearing the counts means the recorder's own previous
            // allocation neither blocks the recorder limit check nor gets counted twice.
            recorderLicenseDataSet.LicenseRecorder.Unregister(recorderRequest.Id);

            // Clear recorder license cache.
            CountManager.ClearByRecorder(recorderRequest.Id);

            // Rows are counted after this recorder was removed. With a RecorderLicenseCount of 5,
            // a sixth recorder finds 5 rows and stays unlicensed. A new recorder is also refused
            // when acquiring licenses is not allowed.
            if (recorderLicenseDataSet.LicenseRecorder.Select("", "", DataViewRowState.CurrentRows).Length >= _licenseDocument.RecorderLicenseCount || (isNewRecorder && !acquireLicenseForCurrentlyUnlicensedItems))
            {
                return result;
            }

            recorderLicenseDataSet.LicenseRecorder.Register(recorderRequest.Id);
            result.Status = RecorderLicense.StatusConstants.Licensed;

            // The hardware of this request is not yet in the site count, because the recorder was
            // just cleared, so it is added back. With 3 enabled non-ICP units here and 20
            // elsewhere, the replacement limit is computed for 23.
            int newHardwareIds = recorderRequest.Hardware.Count(h => !h.IsInterconnectedProduct && h.Enabled);
            int totalUsedHardware = newHardwareIds + CountManager.GetHardwareUsedOnSite(false);
            // The allocator is constructed with this value, so it must be set before either
            // allocation run.
            _totalAllowedChangesWithoutActivation = _licenseDocument.ReplacementLimit.CalculateTotalReplacementLimit(totalUsedHardware);

            // Process license allocation twice. 
            // Run 1: Allocate new licenses to new devices until all licensed spans have used their licenses.
            GetRecorderLicense_ProcessHardwareList(recorderRequest, result, recorderLicenseDataSet, false, false);

            if (acquireLicenseForCurrentlyUnlicensedItems)
            {
                // Run 2: Make sure all non icp hardware devices are licensed.
                GetRecorderLicense_ProcessHardwareList(recorderRequest, result, recorderLicenseDataSet, acquireLicenseForCurrentlyUnlicensedItems, true);
            }

            return result;
        }

        /// <summary>
        /// Return true if we should continue process request
        /// </summary>
        private bool GetRecorderLicense_HandleZeroCountLicenseRequest(Guid recorderId, LicenseDataSet recorderLicenseDataSet)
        {
            // A recorder with no hardware rows has its cached counts dropped.
            if (recorderLicenseDataSet.Hardware.Count == 0)
            {
                CountManager.ClearByRecorder(recorderId);
            }

            if (!recorderLicenseDataSet.Recorders.Any(r => recorderId == new Guid(r.IDRecorder)))
            {
                return false;
            }

            return true;
        }

        private void GetRecorderLicense_ProcessHardwareList(RecorderRequestInfo recorderequest, RecorderLicense recorderLicense, LicenseDataSet recorderLicenseDataSet, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            ILicenseAllocator licenseAllocator = GetLicenseAllocator();

            foreach (IHardwareInfo hardware in recorderequest.Hardware)
            {
                // Make sure that the license manager is aware of passive nodes.
                CountManager.RegisterHardwareRecorderRelation(recorderLicense.RecorderId, hardware.MacAddress);
                licenseAllocator.AllocateLicenses(hardware, recorderLicense, recorderLicenseDataSet, acquireNewLicenses, ignoreAlreadyLicensed);
            }
        }

        private ILicenseAllocator GetLicenseAllocator()
        {
            ILicenseAllocator result = null;
            if (IsFeatureLicensed("HardwareLicensing"))
            {
                // The allocator gets the replacement limit by value, so a new allocator is created
                // for each run to pick up the current total.
                result = new LicenseAllocatorHardware(CountManager, _licenseDocument, _temporaryLicenseStorage, _serverEnvironment, _totalAllowedChangesWithoutActivation);
            }
            else if (IsFeatureLicensed("ChannelLicensing"))
            {
                result = new VideoOS.Server.Licensing.LicenseManager.LicenseAllocatorChannel(CountManager, _licenseDocument, _temporaryLicenseStorage, _serverEnvironment, _totalAllowedChangesWithoutActivation);
            }
            else
            {
                throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
            }
            return result;
        }

        /// <summary>
        /// Verify license
        /// </summary>
        private void CachedVerifyLicense()
        {
            // A full verify, including temporary storage, runs at most once a minute. Calls inside
            // that window do nothing, even if the last verify failed before the time was stored.
            if (DateTime.UtcNow >= _cachedVerifyTime.AddMinutes(1d))
            {
                VerifyLicense();
                // This is set only after a successful verify, so a failure is retried on the next
                // call.
                _cachedVerifyTime = DateTime.UtcNow;
            }
        }

        /// <summary>
        /// Create RecorderRequestInfo based on recorderLicenseDataSet
        /// </summary>
        private RecorderRequestInfo CreateRecorderRequestInfo(Guid recorderId, LicenseDataSet recorderLicenseDataSet)
        {
            RecorderRequestInfo recorderInfo = new RecorderRequestInfo(recorderId);

            // IDRecorder is stored as a string and compared as a Guid here. Further down it is
            // compared as an ordinal case-insensitive string.
            LicenseDataSet.RecordersRow recorderRow = recorderLicenseDataSet.Recorders.FirstOrDefault(r => recorderId == new Guid(r.IDRecorder));
            // A disabled or missing recorder gets a request with no hardware.
            recorderInfo.Enabled = (recorderRow != null) && recorderRow.Enabled;

            if (!recorderInfo.Enabled)
            {
                return recorderInfo;
            }

            ILicenseDeviceInfo licenseDeviceInfo = _componentsProvider.CreateLicenseDeviceInfo();
            if (licenseDeviceInfo != null)
            {
                licenseDeviceInfo.Initialize(recorderRow.DevicePackInfo);
            }

            foreach (LicenseDataSet.HardwareRow hardwareRow in recorderLicenseDataSet.Hardware.Rows)
            {
                if (string.Equals(recorderRow.IDRecorder, hardwareRow.IDRecorder, StringComparison.OrdinalIgnoreCase))
                {
                    // Check if interconnected product is licensed or include the hardware as it is not interconnected
                    if (!hardwareRow.IsInterconnectedProduct || IsFeatureLicensed("InterconnectedProducts"))
                    {
                        IHardwareInfo hardwareInfo = LicenseFactory.CreateNewHardwareInfo(new Guid(hardwareRow.IDHardware), hardwareRow.Name, hardwareRow.Enabled, hardwareRow.MacAddress, hardwareRow.SerialNumber, hardwareRow.DriverName, hardwareRow.DriverVersion, hardwareRow.DetectedModel, hardwareRow.VendorProductID, hardwareRow.IsInterconnectedProduct, null);

                        recorderInfo.Hardware.Add(hardwareInfo);

                        if (licenseDeviceInfo != null)
                        {
                            licenseDeviceInfo.UpdateLicenseInfo(hardwareInfo);
                        }
                        // Devices are sorted so that cameras are allocated first, then audio,
                        // metadata and I/O, each in DeviceIndex order. Because licenses run out in
                        // this order, the later device types are the ones left unlicensed.
                        IOrderedEnumerable<LicenseDataSet.DevicesRow> deviceRows =
                            recorderLicenseDataSet.Devices.FindByIDHardware(hardwareInfo.Id).OrderBy(d => d, new DeviceRowComparer());

                        foreach (LicenseDataSet.DevicesRow deviceRow in deviceRows)
                        {
                            IDeviceInfo deviceInfo = LicenseFactory.CreateNewDeviceInfo(new Guid(deviceRow.IDDevice), new Guid(deviceRow.OriginalIdDevice), deviceRow.DeviceType, deviceRow.Enabled);

                            recorderInfo.Devices.Add(deviceInfo);

                            hardwareInfo.Devices.Add(deviceInfo);
                        }
                    }
                }
            }

            return recorderInfo;
        }

        /// <summary>
        /// Gets the value of the specified feature parameter.
        /// </summary>
        /// <param name="featureName">The name of the feature.</param>
        /// <param name="featureParameterName">The name of the feature parameter.</param>
        /// <returns>The value of the specified feature parameter if the parameter exists otherwise, <see langword="null"/>.</returns>
        public string GetFeatureParameterValue(string featureName, string featureParameterName)
        {
            return _licenseDocument.GetFeatureParameterValue(featureName, featureParameterName);
        }

        #endregion Private Methods

        /// <summary>
        /// OnElapsed Event handler, firing the LicenseRegenerationTimer handler.
        /// </summary>
        /// <param name="sender">The sending object.</param>
        /// <param name="eventArgs">The accompagnying event arguments.</param>
        private void LicenseTimerOnElapsed(object sender, EventArgs eventArgs)
        {
            RecordersRequiringUpdate = LicenseFactory.CreateRecordersRequiringLicensingDictionary();

            // This lock is also taken by SystemInformationXml, so the two never run at the same
            // time.
            lock (this)
            {
                _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.EnterWriteLock();
                try
                {
                    // Check for hardware changes in the last year that are no longer valid, because of new activation date.
                    Collection<string> devicesInPreviousYear = _temporaryLicenseStorage.FindDevicesWithPreviousYearTokens(_licenseDocument.ActivatedDate);
                    foreach (string mac in devicesInPreviousYear)
                    {
                        CountManager.RemoveHardwareFromChangesWithoutActivation(mac);
                    }

                    ConfigurationDataManager.CleanupLicenseTables(_dataComponentFactory);

                    // This loads every recorder, not only enabled ones as UpdateLicense does, and
                    // the result for each is queued for sending.
                    KeyValuePair<Guid, LicenseDataSet>[] recorderLicensesLines = _licenseDataSetComponent.LoadRecorderLicenseDataSets();

                    foreach (KeyValuePair<Guid, LicenseDataSet> kv in recorderLicensesLines)
                    {
                        byte[] result = GetRecorderLicense(kv.Key, kv.Value, true);
                        // Add throws if a key repeats. Each key comes from a separate data set
                        // entry.
                        RecordersRequiringUpdate.Add(kv.Key, result);
                    }
                }
                finally
                {
                    _licenseDataSetComponent.LicenseConfigurationDataSetCacheLock.ExitWriteLock();
                }
            }
            RaiseOnRecordersNeedLicenseUpdate();

            RecordersRequiringUpdate = null;
        }

        /// <summary>
        /// This is read once, when the default constructor builds the timer, so a registry change
        /// takes effect only when a new manager is created.
        /// </summary>
        private static double GetLicenseRegenerationPeriod()
        {
            // if something goes wrong reading the time span, fall back to original timespan
            double licenseRegenerationPeriodMilliseconds = TimeSpan.FromDays(1.0).TotalMilliseconds;

            string machineLicenseRegistryPath = OemResources.Instance.Server.LocalMachineRegistryPath;
            try
            {
                // A missing value or key gives the default of string.Empty, or null, and either
                // way the one-day default stays in place.
                string regenerationPeriodMsRegistryKey = (string)Registry.GetValue(machineLicenseRegistryPath, "RegenerationPeriodMs", string.Empty);

                if (!string.IsNullOrEmpty(regenerationPeriodMsRegistryKey))
                {
                    // A non-numeric value makes double.Parse throw a FormatException, which none
                    // of the catch blocks handle, so the constructor fails.
                    licenseRegenerationPeriodMilliseconds = double.Parse(regenerationPeriodMsRegistryKey, CultureInfo.InvariantCulture);
                }
            }
            catch (SecurityException)
            {
                // ignored to fall back to original 1 day delay
            }
            catch (IOException)
            {
                // ignored to fall back to original 1 day delay
            }
            catch (ArgumentException)
            {
                // ignored to fall back to original 1 day delay
            }
            return licenseRegenerationPeriodMilliseconds;
        }
        #endregion

        /// <summary>
        /// Raised when there was a problem automatically activating the license.
        /// </summary>
        public event EventHandler AutomaticActivationFailed;

        /// <summary>
        /// Raised when the recorder(s) license(s) changed and one or more recorders should get a new license info.
        /// The RecordersRequiringUpdate collection contains the data needed for the update.
        /// </summary>
        public event EventHandler RecordersNeedLicenseUpdate;

        /// <summary>
        /// Raises the OnAutomaticActivationFailed event.
        /// </summary>
        private void RaiseOnAutomaticActivationFailed(object sender, EventArgs eventArgs)
        {
            AutomaticActivationFailed?.Invoke(sender, eventArgs);
        }

        /// <summary>
        /// Raises the OnRecordersHaveUpdatedLicense event.
        /// </summary>
        private void RaiseOnRecordersNeedLicenseUpdate()
        {
            RecordersNeedLicenseUpdate?.Invoke(this, EventArgs.Empty);
        }


        #region IDisposable Members

        /// <summary>
        /// Tidies up resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tidy up resources
        /// </summary>
        /// <param name="disposing">pass in true to release managed resources</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached before disposing, so a failure raised during disposal
                // does not reach subscribers.
                if (_activationManager != null)
                {
                    _activationManager.AutomaticActivationFailedEventHandler -= RaiseOnAutomaticActivationFailed;
                    _activationManager.Dispose();
                    _activationManager = null;
                }


                if (_licenseTimer != null)
                {
                    // The timer is stopped before it is disposed.
                    _licenseTimer.StopTimer();
                    _licenseTimer.Dispose();
                    _licenseTimer = null;
                }
            }
        }
        #endregion


        #region DeviceRowComparer class

        private class DeviceRowComparer : IComparer<LicenseDataSet.DevicesRow>
        {

            #region IComparer<DevicesRow> Members

            public int Compare(LicenseDataSet.DevicesRow x, LicenseDataSet.DevicesRow y)
            {
                // A null on either side compares as equal, so nulls keep no defined place in the
                // order.
                if (x == null)
                {
                    return 0;
                }

                if (y == null)
                {
                    return 0;
                }

                int xOrder = DeviceTypeSortOrder(x.DeviceType);
                int yOrder = DeviceTypeSortOrder(y.DeviceType);
                int i = xOrder.CompareTo(yOrder);

                if (i != 0)
                {
                    return i;
                }

                return x.DeviceIndex.CompareTo(y.DeviceIndex);

            }
            #endregion

            private static int DeviceTypeSortOrder(string deviceType)
            {
                switch (deviceType)
                {
                    case "Camera":
                        return 0;
                    case "AudioInput":
                        return 1;
                    case "AudioOutput":
                        return 2;
                    case "Metadata":
                        return 3;
                    case "Input":
                        return 4;
                    case "Output":
                        return 5;
                    default:
                        // Unknown device types sort after all the known ones.
                        return 10;
                }
            }


        }
        #endregion
    }
}

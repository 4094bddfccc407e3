/*
 * Decides which licenses each recording server gets and keeps the stored license data in step with
 * the current license document. The license document picks hardware-based or channel-based
 * counting, and that choice selects the count manager, the request type and the allocator used.
 * Per-recorder results come from a cache, or else are rebuilt under one lock from a license
 * snapshot loaded from the data component. A recurring timer drops last-year
 * changes-without-activation tokens, clears the caches, recalculates every recorder and raises
 * RecordersNeedLicenseUpdate. Initialize must run after construction to load temporary licenses,
 * hook activation failures and start the timer, and Dispose stops the timer and releases the
 * activation manager.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Crypto;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.CryptoProvider;
using VideoOS.Common.Integration.Licensing;
using VideoOS.Common.Integration.LicenseInfo;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Licensing;
using VideoOS.Server.DataComponents;
using VideoOS.Utilities.Timers;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Serves as license manager, feature provider and license request factory at once, so every
    /// role reads the same _licenseDocument, which UpdateLicense replaces as a whole.
    /// </summary>
    internal sealed class LicenseManager : ILicenseManager, ILicenseFeatureProvider, ILicenseRequestFactory, IDisposable
    {
        /// <summary>
        /// Static, so allocator creation is serialized across all instances and not only within one
        /// manager.
        /// </summary>
        private static readonly object _retrieveLicenseAllocatorLock = new object();
        /// <summary>
        /// Guards license allocation, snapshot loading and cache rebuilding. C# locks are
        /// re-entrant, so the nested GetRecorderLicense calls made while this lock is held do not
        /// deadlock.
        /// </summary>
        private readonly object _obtainLicenseLock = new object();
        private readonly IDataComponentFactory _dataComponentFactory;
        private readonly ILicenseDataSetComponent _licenseDataSetComponent;
        private readonly ITemporaryLicenseStorage _temporaryLicenseStorage;
        private readonly ILicenseManagerCache _licenseManagerCache;
        private readonly ILicenseManagerComponentsProvider _componentsProvider;
        private readonly IServerEnvironment _serverEnvironment;
        /// <summary>
        /// Stays null until UpdateLicense runs unless a document is passed in, and most members
        /// below read it without a null check.
        /// </summary>
        private ILicenseDocument _licenseDocument;
        private IActivationManager _activationManager;
        private readonly IOemResources _oemResources;
        private ITimer _licenseTimer;
        private readonly ICachedLicenseInfo _cachedLicenseInfo;
        private string _licenseOwnerXml;
        private string _sitesInformationXml;
        private ILicenseAllocator _licenseAllocator;
        private IHardwareLicenseCountEvaluator _hardwareLicenseCountEvaluator;
        /// <summary>
        /// Starts at MinValue so the first CachedVerifyLicense call always verifies.
        /// </summary>
        private DateTime _cachedVerifyTime = DateTime.MinValue;

        /// <summary>
        /// Supplies the default collaborators. The timer period is read from the registry once,
        /// when this constructor runs.
        /// </summary>
        public LicenseManager(ILicenseDataSetComponent licenseDataSetComponent, ILicenseManagerComponentsProvider componentProvider, IServerEnvironment serverEnvironment, ICachedLicenseInfo cachedLicenseInfo, ILicenseManagerCache licenseManagerCache)
            : this(licenseDataSetComponent, new DataComponentFactory(), new TemporaryLicenseStorage(), componentProvider, OemResources.Instance, ServerConfig.Instance, null, new TimerWrapper(GetLicenseRegenerationPeriod()), serverEnvironment, cachedLicenseInfo, licenseManagerCache)
        {
        }

        internal LicenseManager(ILicenseDataSetComponent licenseDataSetComponent, IDataComponentFactory dataComponentFactory, ITemporaryLicenseStorage temporaryLicenseStorage, ILicenseManagerComponentsProvider componentsProvider, IOemResources oemResources, IServerConfig serverConfig, ILicenseDocument licenseDocument, ITimer licenseTimer, IServerEnvironment serverEnvironment, ICachedLicenseInfo cachedLicenseInfo, ILicenseManagerCache licenseManagerCache)
        {
            _licenseDocument = licenseDocument;
            if (licenseDocument != null)
            {
                // Sets a static flag shared by all of LicenseFactory from the injected document,
                // and this happens before the argument checks below.
                LicenseFactory.IsChannelBasedLicensing = _licenseDocument.IsFeatureLicensed("ChannelLicensing");
            }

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

            // The last two dependencies are checked and assigned in one step.
            _cachedLicenseInfo = cachedLicenseInfo ?? throw new ArgumentNullException("cachedLicenseInfo");
            _licenseManagerCache = licenseManagerCache ?? throw new ArgumentNullException("licenseManagerCache");

            _licenseDataSetComponent = licenseDataSetComponent;
            _dataComponentFactory = dataComponentFactory;
            _temporaryLicenseStorage = temporaryLicenseStorage;
            _componentsProvider = componentsProvider;
            _serverEnvironment = serverEnvironment;
            // The activation manager gets a reference to this instance and so can call back into
            // it.
            _activationManager = new ActivationManager(this, serverConfig, serverEnvironment);
            _oemResources = oemResources;

            _licenseTimer = licenseTimer;
            // Only subscribes here. The timer is started later by Initialize.
            _licenseTimer.Elapsed += LicenseTimerOnElapsed;
        }

        /// <summary>
        /// Set by ProcessLicenses from the replacement limit and handed to the allocator in
        /// GetLicenseAllocator.
        /// </summary>
        public int TotalAllowedChangesWithoutActivation { get; private set; }

        /// <summary>
        /// Non-null only while GetRecorderLicense(Guid) or the timer handler runs, and it is set
        /// back to null once they finish.
        /// </summary>
        public IRecordersRequiringLicenseUpdateDictionary RecordersRequiringUpdate { get; private set; }

        /// <summary>
        /// Null until UpdateLicense picks the hardware or channel implementation for the new
        /// document.
        /// </summary>
        public ILicenseCountManager CountManager { get; private set; }

        public string LicenseOwnerXml
        {
            get
            {
                return _licenseOwnerXml;
            }

            set
            {
                // When cached license info exists, the XML is parsed into it first. A parse
                // exception therefore leaves the stored XML unchanged.
                if (_cachedLicenseInfo.HasCachedLicenseInfo)
                {
                    _cachedLicenseInfo.CachedLicenseInfo.Owner = LicenseOwnerInformation.FromXml(value);
                }

                _licenseOwnerXml = value;
            }
        }

        public string SitesInformationXml
        {
            get
            {
                return _sitesInformationXml;
            }

            set
            {
                // Keeps the cached sites information in step in the same way as LicenseOwnerXml.
                if (_cachedLicenseInfo.HasCachedLicenseInfo)
                {
                    _cachedLicenseInfo.CachedLicenseInfo.SitesLicenseXml = SitesLicenseXml.FromXml(value);
                }

                _sitesInformationXml = value;
            }
        }

        public string EncryptedSlc
        {
            get
            {
                return _licenseDocument.EncryptedSlc;
            }
        }
        
        public string ProductName
        {
            get
            {
                return _licenseDocument.ProductName;
            }
        }
        
        public string CustomerName
        {
            get
            {
                return _licenseDocument.CustomerName;
            }
        }
        
        public string SoftwareUpgradePlanExpireDate
        {
            get
            {
                return _licenseDocument.SoftwareUpgradePlanExpireDate;
            }
        }
        
        public bool IsLicenseExpired
        {
            get
            {
                return _licenseDocument.IsLicenseExpired;
            }
        }

        public DateTime LicenseActivatedDate
        {
            get
            {
                return _licenseDocument.ActivatedDate;
            }
        }

        public bool LicenseExpires
        {
            get
            {
                // MinValue in ExpiryDate means the license never expires.
                return _licenseDocument.ExpiryDate != DateTime.MinValue;
            }
        }

        public DateTime LicenseExpiryDate
        {
            get
            {
                return _licenseDocument.ExpiryDate;
            }
        }

        public int TotalReplacementLimit
        {
            get
            {
                // In hardware mode the limit is based on hardware in use on the site. Otherwise it
                // is based on the count of licenses used.
                if (IsFeatureLicensed("HardwareLicensing"))
                {
                    return _licenseDocument.ReplacementLimit.CalculateTotalReplacementLimit(CountManager.GetHardwareUsedOnSite(false));
                }

                return _licenseDocument.ReplacementLimit.CalculateTotalReplacementLimit(CountManager.CountOfLicensesUsed(false));
            }
        }

        public IActivationManager ActivationManager
        {
            get
            {
                return _activationManager;
            }

            set
            {
                _activationManager = value;
            }
        }

        public Exception LastAutomaticActivationError
        {
            get
            {
                // Yields null when the last error is not a LicenseException.
                return _activationManager.LastAutomaticActivationError as LicenseException;
            }
        }

        public IHardwareLicenseCountEvaluator HardwareLicenseCountEvaluator
        {
            get
            {
                // Created on first use against the current document. GetLicenseAllocator clears it
                // so that a new allocator gets an evaluator for the document in effect.
                if (_hardwareLicenseCountEvaluator == null)
                {
                    _hardwareLicenseCountEvaluator = _componentsProvider.CreateHardwareLicenseCountEvaluator(_licenseDocument);
                }

                return _hardwareLicenseCountEvaluator;
            }
        }

        public ILicenseCalculator LicenseCalculator
        {
            get
            {
                // Builds a new calculator on every read, so it always reflects the current
                // document.
                return _componentsProvider.CreateLicenseCalculator(_licenseDocument);
            }
        }

        public ILicenseRequest CreateLicenseRequest(bool includeHardwareIds)
        {
            if (_licenseDocument == null)
            {
                throw new NotSupportedException();
            }

            // Uses FeatureExists, not IsFeatureLicensed, to choose the request type. Hardware
            // licensing is checked first and wins when both features exist.
            if (_licenseDocument.FeatureExists("HardwareLicensing"))
            {
                ILicenseRequest result = new LicenseRequestHardware(_componentsProvider, this, _licenseDocument, _dataComponentFactory, _serverEnvironment.ServerLogManager, _serverEnvironment.AuditAndSystemLogger, _licenseDataSetComponent, includeHardwareIds, _oemResources);
                return result;
            }
            else if (_licenseDocument.FeatureExists("ChannelLicensing"))
            {
                ILicenseRequest result = new LicenseRequestChannel(_componentsProvider, this, _licenseDocument, _dataComponentFactory, _serverEnvironment.ServerLogManager, _serverEnvironment.AuditAndSystemLogger, _licenseDataSetComponent, includeHardwareIds, _oemResources);
                return result;
            }
            else
            {
                throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
            }
        }

        public bool IsFeatureLicensed(string featureName)
        {
            // With no document loaded every feature counts as unlicensed.
            return _licenseDocument != null && _licenseDocument.IsFeatureLicensed(featureName);
        }

        public IEnumerable<IFeature> QueryVisibleFeatures()
        {
            return FeatureInformation.QueryAllLicensedFeatures(_licenseDocument);
        }

        public bool TryGetFeatureExpiryDate(string featureName, out DateTime expiryDate)
        {
            // Gives MaxValue as the out value when there is no document. Otherwise the document
            // sets it.
            expiryDate = DateTime.MaxValue;
            if (_licenseDocument == null)
            {
                return false;
            }

            return _licenseDocument.TryGetFeatureExpiryDate(featureName, out expiryDate);
        }

        /// <summary>
        /// Must be called once after construction. It loads persisted temporary licenses before the
        /// timer can start recalculating.
        /// </summary>
        public void Initialize()
        {
            _temporaryLicenseStorage.LoadData(_dataComponentFactory);
            _activationManager.AutomaticActivationFailedEventHandler += RaiseOnAutomaticActivationFailed;
            _licenseTimer.StartTimer();
        }

        public bool IsHardwareInCurrentYearChangesWithoutActivation(string mac)
        {
            TemporaryLicense currentLicense = _temporaryLicenseStorage.FindLicense(mac);
            // True only when a temporary license exists for this MAC address and it has a token
            // for the current year, counted from the document's activation date.
            return currentLicense != null && currentLicense.HasCurrentYearToken(_licenseDocument.ActivatedDate);
        }

        public bool IsHardwareInChangesWithoutActivation(string mac)
        {
            TemporaryLicense currentLicense = _temporaryLicenseStorage.FindLicense(mac);
            return currentLicense != null && currentLicense.IsChangedWithoutActivation();
        }

        public bool IsHardwareActivated(IHardwareInfo hardwareInfo)
        {
            if (hardwareInfo == null)
            {
                return false;
            }

            // Compares the hashed MAC address with the licensed hashes. A null hardware info
            // counts as not activated.
            return _licenseDocument.IsMacAddressLicensedHash(hardwareInfo.MacAddressHashed);
        }

        public string SystemSLC
        {
            get
            {
                if (!string.IsNullOrEmpty(_licenseDocument.SoftwareLicenseCode))
                {
                    return _licenseDocument.SoftwareLicenseCode;
                }

                // An empty SLC is logged and returned as an empty string instead of throwing.
                // SystemInformationXml turns that case into an exception.
                _serverEnvironment.Server.Logger.LogWarning("Failed to look up system SLC. SLC was null or empty");
                return string.Empty;
            }
        }

        public ITotalLicense TotalActivatedLicenses
        {
            get
            {
                return LicenseFactory.CreateNewTotalLicense(_licenseDocument.TotalActivatedHardwareLicenses, _licenseDocument.TotalActivatedCameraLicenses, _licenseDocument.TotalActivatedICPCameraLicenses, _licenseDocument.TotalActivatedCalvavelCameraLicenses);
            }
        }

        public bool HasLicense()
        {
            return _licenseDocument != null;
        }

        public string SystemInformationXml
        {
            get
            {
                string systemSlc;
                string systemEncryptedSlc;

                // Reads the SLC and the encrypted SLC together under a lock on this instance.
                // Formatting happens after the lock is released.
                lock (this)
                {
                    if (!HasLicense())
                    {
                        throw new LicenseException("Missing License", LicenseErrorNumber.GeneralLicenseError);
                    }

                    systemSlc = SystemSLC;
                    if (string.IsNullOrEmpty(systemSlc))
                    {
                        throw new LicenseException("SLC is invalid", LicenseErrorNumber.FailedToObtainSlc);
                    }

                    systemEncryptedSlc = EncryptedSlc;
                }

                return VideoOS.Server.Licensing.ActivationManager.FormatSystemInformationXml(systemSlc, systemEncryptedSlc);
            }
        }

        /// <summary>
        /// Update the license with the provided license information.
        /// </summary>
        /// <param name="newLicense">The new license information.</param>
        /// <param name="updateOption">must be set to online or offline depending on the origin of the new license</param>
        public void UpdateLicense(ILicenseDocument newLicense, LicenseUpdateOption updateOption)
        {
            // Replaces the license document, resets allocation state and rebuilds the snapshot.
            // Offline licenses are verified before they are swapped in, so a failed check keeps
            // the old document. Online licenses are verified only after the swap.
            LicensingEventTracer.Logger.TraceMethodStart("UpdateLicense");
            if (newLicense == null)
            {
                throw new ArgumentNullException("newLicense");
            }

            // Forces GetLicenseAllocator to build a new allocator for the new document and count
            // manager.
            _licenseAllocator = null;

            // Sets the count manager and the static channel flag before anything else, because
            // LoadLicenseSnapshot below uses CountManager.
            if (newLicense.IsFeatureLicensed("HardwareLicensing"))
            {
                CountManager = new LicenseCountManagerHardware();
                LicenseFactory.IsChannelBasedLicensing = false;
            }
            else if (newLicense.IsFeatureLicensed("ChannelLicensing"))
            {
                CountManager = new LicenseCountManagerChannel();
                LicenseFactory.IsChannelBasedLicensing = true;
            }
            else
            {
                throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
            }

            lock (_obtainLicenseLock)
            {
                if (updateOption == LicenseUpdateOption.Offline)
                {
                    newLicense.VerifyLicense();
                    // Changes-without-activation tokens are cleared only for offline updates.
                    _temporaryLicenseStorage.ClearChangesWithoutActivationTokens();
                }

                // Clears cached license info before the document swap so nothing built from the
                // old document is kept.
                _cachedLicenseInfo.ClearCachedLicenseInfo();
                _licenseDocument = newLicense;
                // May call UpdateLicenseSnapshot, which recalculates every recorder under the lock
                // already held here.
                LoadLicenseSnapshot();
            }

            if (updateOption == LicenseUpdateOption.Online)
            {
                newLicense.VerifyLicense();
            }

            // Automatic activation is queued only when the new document licenses SystemActivated.
            _activationManager.SystemActivation = newLicense.IsFeatureLicensed("SystemActivated");
            if (_activationManager.SystemActivation)
            {
                _activationManager.QueueAutomaticActivation();
            }

            LicensingEventTracer.Logger.TraceMethodStop("UpdateLicense");
        }

        public void UpdateLicenseSnapshot(ILicenseSnapshot licenseSnapshot)
        {
            if (licenseSnapshot == null)
            {
                throw new ArgumentNullException("licenseSnapshot");
            }

            // Recalculates every recorder in the snapshot and caches each response. The finally
            // block persists changes even when a recorder fails part way through.
            lock (_obtainLicenseLock)
            {
                LicensingEventTracer.Logger.TraceMethodStart("UpdateLicenseSnapshot");
                try
                {
                    // Resets changes-without-activation counting from the temporary storage,
                    // relative to the activation date, before any recorder is reallocated.
                    CountManager.ClearChangesWithoutActivation(_temporaryLicenseStorage, LicenseActivatedDate);

                    _cachedLicenseInfo.ClearCachedLicenseInfo();
                    foreach (IRecorderInfo recorder in licenseSnapshot.Recorders)
                    {
                        // First pass does not acquire licenses for unlicensed items. Its result is
                        // thrown away.
                        GetRecorderLicense(recorder.Id, licenseSnapshot, false);
                    }

                    // MELTALIO-5848 : calling GetRecorderLicense() sets to null variables licensed expired, licensed grade locked etc in the DeviceInfo class. We need to call the method a second time in a new foreach loop to properly restore those properties.
                    foreach (IRecorderInfo recorder in licenseSnapshot.Recorders)
                    {
                        // Second pass acquires licenses for unlicensed items. This is the response
                        // stored in the cache for the recorder.
                        byte[] response = GetRecorderLicense(recorder.Id, licenseSnapshot, true);
                        _licenseManagerCache.AddRecordingServerLicense(recorder.Id, response);
                    }
                }
                finally
                {
                    UpdateLicenseData(licenseSnapshot);
                    LicensingEventTracer.Logger.TraceMethodStop("UpdateLicenseSnapshot");
                }
            }
        }

        public ILicenseSnapshot LoadLicenseSnapshot()
        {
            // Snapshots that are not up to date are recalculated at once. So the loaded snapshot
            // reflects current allocations before it is returned.
            ILicenseSnapshot licenseSnapshot = _licenseDataSetComponent.LoadLicenseDataSet(out bool upToDate);
            if (!upToDate)
            {
                UpdateLicenseSnapshot(licenseSnapshot);
            }

            return licenseSnapshot;
        }

        public void VerifyLicense()
        {
            if (_licenseDocument == null)
            {
                throw new LicenseException("License is missing.", LicenseErrorNumber.GeneralLicenseError);
            }

            // Verifies the temporary license storage after the document and only if the document
            // passes.
            _licenseDocument.VerifyLicense();
            _temporaryLicenseStorage.Verify();
        }

        public int RecorderLicenseCount
        {
            get
            {
                return _licenseDocument.RecorderLicenseCount;
            }
        }

        public int HardwareLicenseCount
        {
            get
            {
                return _licenseDocument.HardwareLicenseCount;
            }
        }

        public int ChannelLicenseCount
        {
            get
            {
                return _licenseDocument.ChannelLicenseCount;
            }
        }

        public bool IsLicenseCacheRebuilding
        {
            get
            {
                return _licenseManagerCache.IsRunning;
            }
        }

        public int GetICPFeedLicenses(string feedType)
        {
            return _licenseDocument.GetICPFeedLicenses(feedType);
        }

        public int GetFeedLicenses(string feedType)
        {
            return _licenseDocument.GetFeedLicenses(feedType);
        }

        public void ActivateLicense(string username, string password)
        {
            _activationManager.ActivateLicense(username, password);
        }

        public bool IsActivationRequired()
        {
            bool includeHardwareIds = true;

            ILicenseRequest request = CreateLicenseRequest(includeHardwareIds);

            return request.IsActivationRequired();
        }

        public void QueueAutomaticActivation()
        {
            _activationManager.QueueAutomaticActivation();
        }

        public bool QueryAutomaticLicenseActivationEnabled()
        {
            return _activationManager.QueryAutomaticLicenseActivationEnabled();
        }

        public bool NearExpiryAutomaticActivationNeeded(DateTime utcNow, DateTime expiryDate)
        {
            // TimeSpan.Days truncates. Expiry 13 days and 23 hours away gives 13, which counts as
            // near. Exactly 14 days away does not. A date already past gives a negative value,
            // which also counts as near.
            bool isNearExpiry = (expiryDate - utcNow).Days < 14;
            return isNearExpiry && QueryAutomaticLicenseActivationEnabled();
        }

        public byte[] CreateServerLicenseRequest(bool includeHardwareIds)
        {
            ILicenseRequest request = CreateLicenseRequest(includeHardwareIds);

            // Public key in RSA key-value XML form, handed to the request file helper below.
            string publicRSAKey = "<RSAKeyValue><Modulus>zmwboAV9rGYf4pa2NW/Tfydh62vDm2YQcekVHPfph8n/Range44GtzFOr7gsSiSJ65ro1IwPJLisroXcF/Eg9RRxsPmh8v9gn6+OqEvDhITp07shmv5N2B1Do921ZnknjDBjxo7Fnki+upIJhScsbNyylF0kUkDMljXOIjis3A8=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

            // Imports the site key as a generic private blob and exports only its public part, as
            // Base64, to go into the request.
            CngKey encryptionKey = CngKey.Import(Convert.FromBase64String(Keys.SiteSpecificPrivatePublicKey), CngKeyBlobFormat.GenericPrivateBlob);
            string clientPublicKey = Convert.ToBase64String(encryptionKey.Export(CngKeyBlobFormat.GenericPublicBlob));

            LicenseFileHelper licenseFileHelper = new LicenseFileHelper();
            LicenseRequestContainer licenseRequestContainer = new LicenseRequestContainer(request.GenerateLicenseRequestAsXml());
            // Integration registrations are carried as Base64 of their UTF-8 serialized form next
            // to the request XML. The container is serialized to JSON before it is packaged.
            licenseRequestContainer.IntegrationData = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(request.GenerateSerializedIntegrationRegistrations()));
            return licenseFileHelper.CreateLicenseRequestFile(Newtonsoft.Json.JsonConvert.SerializeObject(licenseRequestContainer), publicRSAKey, clientPublicKey);
        }

        public byte[] GetRecorderLicense(Guid recorderId)
        {
            // Fast path: a cached response is returned without taking the allocation lock.
            if (_licenseManagerCache.RetrieveRecordingServerLicense(recorderId, out byte[] licenseResponse))
            {
                return licenseResponse;
            }

            // Not cached, recalculate
            RecordersRequiringUpdate = LicenseFactory.CreateRecordersRequiringLicensingDictionary();
            lock (_obtainLicenseLock)
            {
                ILicenseSnapshot licenseSnapshot = LoadLicenseSnapshot();

                // Checks the cache again after the lock is taken, because another thread may have
                // filled it while this one waited.
                if (_licenseManagerCache.RetrieveRecordingServerLicense(recorderId, out licenseResponse))
                {
                    // cache was populated while we where waiting for the lock
                    return licenseResponse;
                }

                try
                {
                    licenseResponse = GetRecorderLicense(recorderId, licenseSnapshot, true);
                    // Runs after this recorder's allocation, against the same snapshot.
                    CountManager.ValidateRelatedRecordingServerLicenses(this, licenseSnapshot, recorderId);
                }
                finally
                {
                    // The finally block clears cached license info and persists snapshot changes
                    // even when allocation throws.
                    _cachedLicenseInfo.ClearCachedLicenseInfo();
                    UpdateLicenseData(licenseSnapshot);
                }
            }

            // Subscribers are notified only when some recorder was recorded as needing an update.
            // The dictionary is then released.
            if (RecordersRequiringUpdate.Count != 0)
            {
                RaiseOnRecordersNeedLicenseUpdate();
            }

            RecordersRequiringUpdate = null;

            return licenseResponse;
        }

        public byte[] GetRecorderLicense(Guid recorderId, ILicenseSnapshot licenseSnapshot, bool acquireLicenseForCurrentlyUnlicensedItems)
        {
            if (licenseSnapshot == null)
            {
                throw new ArgumentNullException("licenseSnapshot");
            }

            // Only one thread on the ISS is allowed to allocate license at any given time
            lock (_obtainLicenseLock)
            {
                try
                {
                    RecorderRequestInfo recorderRequest;

                    // A recorder missing from the snapshot gets a request with only its id. The
                    // zero-count check later returns features and expiry but no license.
                    IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderId);
                    if (recorderInfo == null)
                    {
                        // Hardware is missing, return empty token.
                        recorderRequest = new RecorderRequestInfo(recorderId);
                    }
                    else
                    {
                        // Clears the license information held on the recorder before its request
                        // is rebuilt.
                        recorderInfo.ClearExistingLicenseInformation();
                        recorderRequest = CreateRecorderRequestInfo(recorderInfo);
                    }

                    RecorderLicense recorderLicense = GetRecorderLicense_ProcessRequest(recorderRequest, acquireLicenseForCurrentlyUnlicensedItems, licenseSnapshot);
                    return recorderLicense.GetResponse();
                }
                catch (OutOfMemoryException)
                {
                    // Rethrown unchanged. Every other exception, LicenseException included, is
                    // logged and wrapped in a new LicenseException.
                    throw; // We can't recover from this
                }
                catch (Exception ex)
                {
                    _serverEnvironment.Server.Logger.LogError("Error getting recorder license. {Exception}", ex);
                    throw new LicenseException("Error getting recorder license", LicenseErrorNumber.RecorderLicenseException, ex);
                }
            }
        }

        private RecorderLicense GetRecorderLicense_ProcessRequest(RecorderRequestInfo recorderRequest, bool acquireLicenseForCurrentlyUnlicensedItems, ILicenseSnapshot licenseSnapshot)
        {
            // Every response lists all features in the document, even when no counted license is
            // granted.
            RecorderLicense recorderLicense = new RecorderLicense(recorderRequest.Id);

            foreach (string feature in _licenseDocument.AllFeatureNames)
            {
                recorderLicense.FeaturesSupported.Add(feature);
            }

            // License expiry date, license allocation will not assign hardware/camera licenses if missing.
            if (LicenseExpires)
            {
                recorderLicense.ExpiryDate = LicenseExpiryDate;
            }

            // License counting
            if (!GetRecorderLicense_HandleZeroCountLicenseRequest(recorderRequest.Id, licenseSnapshot))
            {
                // A missing or disabled recorder loses its recorder license in the snapshot, and
                // the response has no Licensed status.
                licenseSnapshot.RemoveRecorderLicense(recorderRequest.Id);
                return recorderLicense;
            }

            // Ignore unlicensed if license integrity not ok
            try
            {
                CachedVerifyLicense();
            }
            catch (LicenseException)
            {
                // A failed verification returns features and expiry only. No allocation is
                // attempted.
                return recorderLicense;
            }

            bool isUnlicensedRecorder = licenseSnapshot.GetRecorderLicense(recorderRequest.Id) == null;

            // Removes this recorder's entries from the count manager before they are registered
            // again in GetRecorderLicense_ProcessHardwareList.
            CountManager.ClearByRecorder(recorderRequest.Id);

            // Example with a limit of 5 and five licensed recorders. A sixth, unlicensed recorder
            // removes nothing, the count stays at 5 and it returns unlicensed. A licensed one
            // drops to 4 after removal and goes on to ProcessLicenses, which adds it back. An
            // unlicensed recorder under the limit with acquire off also goes on.
            if (licenseSnapshot.RecorderLicenseCount() >= _licenseDocument.RecorderLicenseCount || (isUnlicensedRecorder && !acquireLicenseForCurrentlyUnlicensedItems))
            {
                licenseSnapshot.RemoveRecorderLicense(recorderRequest.Id);

                if (licenseSnapshot.RecorderLicenseCount() >= _licenseDocument.RecorderLicenseCount)
                {
                    return recorderLicense;
                }
            }

            return ProcessLicenses(licenseSnapshot, recorderRequest, recorderLicense, acquireLicenseForCurrentlyUnlicensedItems);
        }

        private RecorderLicense ProcessLicenses(ILicenseSnapshot licenseSnapshot, RecorderRequestInfo recorderRequestInfo, RecorderLicense recorderLicense, bool acquireLicenseForCurrentlyUnlicensedItems)
        {
            // Adds a recorder license entry to the snapshot if none exists. This is how a recorder
            // under the limit gets a recorder license.
            if (licenseSnapshot.GetRecorderLicense(recorderRequestInfo.Id) == null)
            {
                licenseSnapshot.AddRecorderLicense(LicenseFactory.CreateRecorderLicenseInfo(recorderRequestInfo.Id));
            }

            recorderLicense.Status = RecorderLicense.StatusConstants.Licensed;

            int existingLicenses = 0;
            if (IsFeatureLicensed("HardwareLicensing"))
            {
                // Counts hardware that is enabled and not an interconnected product. Example:
                // three units, one disabled and one interconnected, leave 1, and with 10 in use on
                // the site the limit is computed from 11.
                int requestingHardware = recorderRequestInfo.Hardware.Count(h => !h.IsInterconnectedProduct && h.Enabled);
                existingLicenses = requestingHardware + CountManager.GetHardwareUsedOnSite(false);
            }
            else
            {
                // Counts enabled camera devices on enabled, non-interconnected hardware, then adds
                // camera feeds already in use on the site.
                int requestingChannels = (from h in recorderRequestInfo.Hardware from d in h.Devices where h.Enabled where !h.IsInterconnectedProduct where d.Enabled select d).Count(d => d.Enabled && RegisteredDeviceType.IsCamera(d.DeviceType));
                existingLicenses = requestingChannels + CountManager.GetCameraFeedsUsedOnSite(false);
            }

            // Must be set before GetRecorderLicense_ProcessHardwareList, because
            // GetLicenseAllocator passes this value to a new allocator or resets the existing one
            // with it.
            TotalAllowedChangesWithoutActivation = _licenseDocument.ReplacementLimit.CalculateTotalReplacementLimit(existingLicenses);

            // First pass keeps existing licenses without acquiring new ones. The second pass, only
            // when acquiring is allowed, acquires new licenses and skips items already licensed.
            GetRecorderLicense_ProcessHardwareList(recorderRequestInfo, recorderLicense, licenseSnapshot, false, false);
            if (acquireLicenseForCurrentlyUnlicensedItems)
            {
                GetRecorderLicense_ProcessHardwareList(recorderRequestInfo, recorderLicense, licenseSnapshot, true, true);
            }

            return recorderLicense;
        }

        private bool GetRecorderLicense_HandleZeroCountLicenseRequest(Guid recorderId, ILicenseSnapshot licenseSnapshot)
        {
            IRecorderInfo recorderInfo = licenseSnapshot.GetRecorder(recorderId);
            // A recorder that is missing or has no hardware has its count manager entries cleared,
            // even when it is enabled.
            bool existingHardware = recorderInfo != null && recorderInfo.Hardware.Count > 0;

            if (!existingHardware)
            {
                CountManager.ClearByRecorder(recorderId);
            }

            // Gives false for a missing or disabled recorder, which makes the caller remove its
            // recorder license.
            if (recorderInfo == null || !recorderInfo.Enabled)
            {
                return false;
            }

            return true;
        }

        private void GetRecorderLicense_ProcessHardwareList(RecorderRequestInfo recorderRequestInfo, RecorderLicense recorderLicense, ILicenseSnapshot licenseSnapshot, bool acquireNewLicenses, bool ignoreAlreadyLicensed)
        {
            ILicenseAllocator licenseAllocator = GetLicenseAllocator();
            foreach (IHardwareInfo hardware in recorderRequestInfo.Hardware)
            {
                // Registers each hardware MAC address against the recorder before allocating its
                // licenses.
                CountManager.RegisterHardwareRecorderRelation(recorderLicense.RecorderId, hardware.MacAddress);
                licenseAllocator.AllocateLicenses(hardware, recorderLicense, licenseSnapshot, acquireNewLicenses, ignoreAlreadyLicensed);
            }
        }

        private ILicenseAllocator GetLicenseAllocator()
        {
            ILicenseAllocator licenseAllocator;

            // this prevents multiple instances being returned fore the same recording servers on first request 
            lock (LicenseManager._retrieveLicenseAllocatorLock)
            {
                // A new allocator is built only after UpdateLicense has cleared it. Otherwise the
                // existing one keeps its state and only its changes-without-activation allowance
                // is reset.
                if (_licenseAllocator == null)
                {
                    // Clearing the evaluator makes the HardwareLicenseCountEvaluator property
                    // below create a new one for the current document.
                    _hardwareLicenseCountEvaluator = null;
                    if (IsFeatureLicensed("HardwareLicensing"))
                    {
                        licenseAllocator = new LicenseAllocatorHardware(CountManager, _licenseDocument, _temporaryLicenseStorage, _serverEnvironment, TotalAllowedChangesWithoutActivation);
                    }
                    else if (IsFeatureLicensed("ChannelLicensing"))
                    {
                        licenseAllocator = new LicenseAllocatorChannel(CountManager, _licenseDocument, _temporaryLicenseStorage, HardwareLicenseCountEvaluator, TotalAllowedChangesWithoutActivation);
                    }
                    else
                    {
                        throw new LicenseException("Unsupported licensing mode.", LicenseErrorNumber.UnsupportedLicensingMode);
                    }

                    _licenseAllocator = licenseAllocator;
                }
                else
                {
                    // add current changes without activation
                    _licenseAllocator.ResetChangesWithoutActivation(TotalAllowedChangesWithoutActivation);
                }
            }

            return _licenseAllocator;
        }

        private void CachedVerifyLicense()
        {
            // Verify the license at most once per minute. The reason for this is that we want correct behavior
            // in the admin, but we don't want to handle each GetRecorderLicense call with creating a
            // LicenseDocument instance and calling VerifyLicense.
            if (DateTime.UtcNow >= _cachedVerifyTime.AddMinutes(1))
            {
                VerifyLicense();
                _cachedVerifyTime = DateTime.UtcNow;
            }
        }

        // recalculates relation between hardware devices and hardware
        private RecorderRequestInfo CreateRecorderRequestInfo(IRecorderInfo recorderInfo)
        {
            // The recorder's Enabled flag is copied. A disabled recorder gets an empty hardware
            // and device list.
            RecorderRequestInfo result = new RecorderRequestInfo(recorderInfo.Id);
            result.Enabled = recorderInfo != null && recorderInfo.Enabled;
            if (!result.Enabled)
            {
                return result;
            }

            // Only add the recorder if it's enabled and in the case of InterconnectedSites, only if the feature is enabled
            bool interconnectedSitesEnabled = IsFeatureLicensed("InterconnectedProducts");

            foreach (IHardwareInfo hardware in recorderInfo.Hardware)
            {
                if (!hardware.IsInterconnectedProduct || interconnectedSitesEnabled)
                {
                    result.Hardware.Add(hardware);

                    // Updated only if the evaluator has already been created. No new one is built
                    // here.
                    _hardwareLicenseCountEvaluator?.UpdateLicenseCount(hardware);

                    foreach (IDeviceInfo device in hardware.Devices)
                    {
                        // The request keeps a flat device list across all included hardware, as
                        // well as each hardware's own devices.
                        result.Devices.Add(device);
                    }
                }
            }

            return result;
        }

        public string GetFeatureParameterValue(string featureName, string featureParameterName)
        {
            return _licenseDocument.GetFeatureParameterValue(featureName, featureParameterName);
        }

        /// <summary>
        /// Runs on every timer tick. It takes the allocation lock first and then the data set's
        /// write lock, and releases the write lock in the finally block.
        /// </summary>
        private void LicenseTimerOnElapsed(object sender, EventArgs eventArgs)
        {
            RecordersRequiringUpdate = LicenseFactory.CreateRecordersRequiringLicensingDictionary();
            lock (_obtainLicenseLock)
            {
                _licenseDataSetComponent.LicenseCacheLock.EnterWriteLock();
                try
                {
                    // Hardware whose tokens belong to a year before the current one, counted from
                    // the activation date, is removed from changes-without-activation counting.
                    Collection<string> previousYearTokens = _temporaryLicenseStorage.FindHardwareWithPreviousYearTokens(_licenseDocument.ActivatedDate);
                    CountManager.RemoveHardwareFromChangesWithoutActivation(previousYearTokens);

                    // Device-level tokens exist only in channel licensing, so they are removed
                    // only in that mode.
                    if (IsFeatureLicensed("ChannelLicensing"))
                    {
                        Collection<IHardwareDeviceItem> deviceTokens = _temporaryLicenseStorage.FindHardwareDevicesWithPreviousYearTokens(_licenseDocument.ActivatedDate);
                        CountManager.RemoveDevicesFromChangesWithoutActivation(deviceTokens);
                    }

                    // All cached responses are dropped before recalculation, so
                    // GetRecorderLicense(Guid) misses until it refills them.
                    _licenseManagerCache.ClearAllCaches();

                    ILicenseSnapshot licenseSnapshot = LoadLicenseSnapshot();
                    foreach (IRecorderInfo recorder in licenseSnapshot.Recorders)
                    {
                        byte[] licenseResponse = GetRecorderLicense(recorder.Id, licenseSnapshot, true);
                        // Every recorder gets a freshly allocated response, with acquiring for
                        // unlicensed items enabled, which is reported to subscribers.
                        RecordersRequiringUpdate.Add(recorder.Id, licenseResponse);
                    }

                    UpdateLicenseData(licenseSnapshot);
                }
                finally
                {
                    _licenseDataSetComponent.LicenseCacheLock.ExitWriteLock();
                }
            }

            // Raised outside both locks and on every tick, even when no recorder changed.
            RaiseOnRecordersNeedLicenseUpdate();
            RecordersRequiringUpdate = null;
        }

        private void UpdateLicenseData(ILicenseSnapshot licenseSnapshot)
        {
            LicensingEventTracer.Logger.TraceMethodStart("UpdateLicenseData");
            // Writes only when the snapshot reports that allocation changed it.
            if (licenseSnapshot.LicenseUpdated)
            {
                SaveLicenseChangesWithExceptionLogging(licenseSnapshot);
            }

            LicensingEventTracer.Logger.TraceMethodStop("UpdateLicenseData");
        }

        private void SaveLicenseChangesWithExceptionLogging(ILicenseSnapshot licenseSnapshot)
        {
            try
            {
                // Temporary storage is persisted before the snapshot. Exceptions from either are
                // logged and swallowed, so callers continue.
                _temporaryLicenseStorage.PersistData(_dataComponentFactory);
                licenseSnapshot.SaveChanges();
            }
            catch (Exception ex)
            {
                _serverEnvironment.Server.Logger.LogError("{Exception}", ex);
                // Exceptions should already be logged by the component itself. Logging it here just in case.
            }
        }

        /// <summary>
        /// Registry value name under the OEM local-machine path. It holds the timer period in
        /// milliseconds as a string.
        /// </summary>
        private static readonly string LicenseRegenerationPeriodRegValueName = "RegenerationPeriodMs";

        private static double GetLicenseRegenerationPeriod()
        {
            // 1000 × 60 × 60 × 24 = 86,400,000 ms.
            const double DefaultLicenseRegenerationPeriod = 1000 * 60 * 60 * 24; // 24 hours

            double licenseRegenerationPeriod = DefaultLicenseRegenerationPeriod;

            string localMachinePath = OemResources.Instance.Server.LocalMachineRegistryPath;

            try
            {
                // Reads the string stored under the OEM registry path. A missing or empty value
                // keeps the 24-hour default.
                string regValue = (string)Microsoft.Win32.Registry.GetValue(localMachinePath, LicenseRegenerationPeriodRegValueName, string.Empty);
                if (!string.IsNullOrEmpty(regValue))
                {
                    // Parsed with the invariant culture. For example "3600000" gives a one-hour
                    // period.
                    licenseRegenerationPeriod = double.Parse(regValue, CultureInfo.InvariantCulture);
                }
            }
            catch (System.Security.SecurityException)
            {
                // Ignore and expect the default value
            }
            catch (System.IO.IOException)
            {
                // Ignore and expect the default value
            }
            catch (ArgumentException)
            {
                // Ignore and expect the default value
            }

            return licenseRegenerationPeriod;
        }

        public event EventHandler AutomaticActivationFailed;

        public event EventHandler RecordersNeedLicenseUpdate;

        private void RaiseOnAutomaticActivationFailed(object sender, EventArgs eventArgs)
        {
            // Forwards the activation manager's failure event and keeps its original sender.
            AutomaticActivationFailed?.Invoke(sender, eventArgs);
        }

        private void RaiseOnRecordersNeedLicenseUpdate()
        {
            RecordersNeedLicenseUpdate?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unhooks the activation event before disposing the activation manager, then stops and
        /// disposes the timer. Each field is set to null, so a second call does nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_activationManager != null)
                {
                    _activationManager.AutomaticActivationFailedEventHandler -= RaiseOnAutomaticActivationFailed;
                    _activationManager.Dispose();
                    _activationManager = null;
                }

                if (_licenseTimer != null)
                {
                    _licenseTimer.StopTimer();
                    _licenseTimer.Dispose();
                    _licenseTimer = null;
                }
            }
        }
    }
}

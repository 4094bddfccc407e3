/*
 * Loads, caches and saves plugin license data kept in two configuration items: a licenses item
 * holding activated licenses, and a registrations item holding plugin registrations plus system
 * license values such as features, SLC, expiry and product code. Both items store encrypted XML.
 * The compatibility handler, chosen by server version, supplies the encryption and the object ids
 * the items are found under. Public getters call LoadLicenseInformation, which under a lock reads
 * the items once and rebuilds the in-memory tables through UpdateTables; ReloadActivatedLicense
 * clears the loaded flag so the next getter reads again. SaveLicenseInformation edits the
 * registration table and marks it dirty, and Save writes it back, only in the Service environment.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace VideoOS.Platform.License
{
    /// <summary>
    /// Class that manages your license.
    /// In a setup running mode your plugin is allowed to load and save licenses.
    /// In Smart Client, you can activate a license request provided by the server.
    /// The same is true when you are running your plugin agains MeltaLio Export.
    /// </summary>
    public class LicenseManager
    {
        /// <summary>
        /// Configuration kind passed, together with _licensePluginDefinitionId, to every
        /// GetItemConfiguration lookup in LoadLicenseInformation, and used in the FQID that Save
        /// builds when no registrations item exists yet.
        /// </summary>
        private static Guid _licenseKind = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        private static Guid _licensePluginDefinitionId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");

        /// <summary>
        /// Id of a marker LicenseItem. A license whose ItemIdentifications contain an item with
        /// this id is treated as saved by an administrator, see IsSavedByAdmin.
        /// </summary>
        private static string SavedByAdminConfigItemId = new Guid("8C983864-1FC1-4C85-8E4C-01BBC1E9EF38").ToString();

        private ReservedLicenseManager _reservedLicenseManager;
        private ConcurrentLicenseManager _concurrentLicenseManager;
        private OemResourceManager _oemResourceManager;

        /// <summary>
        /// Activated licenses read from the licenses item, keyed by plugin id and then by license
        /// type. A later entry with the same pair replaces an earlier one. UpdateTables rebuilds
        /// this table from scratch each time it runs.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, LicenseResponse>> _activatedLicenses = new Dictionary<Guid, Dictionary<string, LicenseResponse>>();
        /// <summary>
        /// Registrations read from the registrations item, keyed the same way and paired with an
        /// admin flag. SaveLicenseInformation edits this table and Save serializes it.
        /// </summary>
        private Dictionary<Guid, Dictionary<string, LicenseInformationInternal>> _pluginLicensesInformations = new Dictionary<Guid, Dictionary<string, LicenseInformationInternal>>();

        /// <summary>
        /// Feature name to expiry date, parsed as UTC. It is replaced only when the registrations
        /// item has an ExpirationDates property, so without that property the dates from an earlier
        /// load remain.
        /// </summary>
        private Dictionary<string, DateTime> _expirationDates;
        /// <summary>
        /// Serializes LoadLicenseInformation only; the other members read and write the tables
        /// without taking it.
        /// </summary>
        private object _lockObject = new object();
        private List<string> _features = new List<string>();
        private string _SLC = "";
        private string _productionEnvironment = "";
        /// <summary>
        /// Stays MinValue until a registrations item supplies an Expire property; see UpdateTables
        /// for what happens when that value does not parse.
        /// </summary>
        private DateTime _expire = DateTime.MinValue;
        private string _cudaPublicKey;

        /// <summary>
        /// Source of both license items. LoadLicenseInformation substitutes Configuration.Instance
        /// when this is null.
        /// </summary>
        internal Configuration _configuration;

        /// <summary>
        /// Set after a load either succeeds or throws. It stays false when both items are missing,
        /// so the next access retries. ReloadActivatedLicense clears it.
        /// </summary>
        private bool _licenseLoaded;

        /// <summary>
        /// True while the registration table holds changes that Save has not yet written.
        /// LoadLicenseInformation saves pending changes before it reloads, so that the reload does
        /// not overwrite them.
        /// </summary>
        private bool _registrationItemDirty;
        private Item _licenseItem;
        private Item _registrationItem;

        private int _productCode;

        /// <summary>
        /// LicenseManager constructor for internal use by the DRARIVEL Environment: Use EnvironemntManager.Instance.LicenseManager
        /// </summary>
        internal LicenseManager()
        {
            _reservedLicenseManager = new ReservedLicenseManager();
            _concurrentLicenseManager = new ConcurrentLicenseManager();
            _oemResourceManager = new OemResourceManager();
            _expirationDates = new Dictionary<string, DateTime>();
            // Uses the global configuration. Nothing is read here; the first getter triggers
            // LoadLicenseInformation.
            _configuration = Configuration.Instance;
        }

        /// <summary>
        /// Constructor of the LicenseManager intented for plugin use
        /// </summary>
        /// <param name="userContext"></param>
        public LicenseManager(UserContext userContext)
        {
            _reservedLicenseManager = new ReservedLicenseManager();
            _concurrentLicenseManager = new ConcurrentLicenseManager();
            _oemResourceManager = new OemResourceManager();
            _expirationDates = new Dictionary<string, DateTime>();
            // Reads from the user context's configuration instead of the global one. Loading is
            // still deferred until first use.
            _configuration = userContext.Configuration;
        }

        /// <summary>
        /// Returns the activated licenses for the installed devices. The method returns all activated licenses known by the current instance and not only for a specific plugin.
        /// The activated licenses include the the LicenseType (license could be devices, corporate, input remote contact, employee, visitors, other, etc.).
        /// In Management Application, valid environment types: Server, Service
        /// In Management Client (MeltaLio Smart client connected to MeltaLio Corporate or MeltaLio Expert), valid environment types: SmartClient
        /// In Smart Client, when connected to MeltaLio Express, valid environment types: Standalone
        /// </summary>
        /// <param name="pluginid">Guid Id for the Plugin</param>
        public Collection<LicenseInformation> GetLicense(Guid pluginid)
        {
            var liList = new Collection<LicenseInformation>();
            try
            {
                // Returns at once if already loaded; otherwise reads and parses both items.
                LoadLicenseInformation();
                if (_activatedLicenses.ContainsKey(pluginid))
                {
                    foreach (LicenseInformation li in _activatedLicenses[pluginid].Values)
                    {
                        // Clones are returned, and LicenseResponse.Clone copies the item list as
                        // well, so callers cannot change the cached entries. An unknown plugin id
                        // yields an empty collection.
                        liList.Add(li.Clone());
                        EnvironmentManager.Instance.Log(false, "LicenseManager", string.Format(CultureInfo.InvariantCulture,"GetLicense - Name={0}, Count={1}, Type={2}", li.Name, li.Counter, li.LicenseType));
                    }
                }
                return liList;
            }
            catch (Exception e)
            {
                // The error is shown through ExceptionDialog, and whatever licenses were collected
                // before the failure are still returned.
                EnvironmentManager.Instance.ExceptionDialog("FindPluginLicense", e);
            }
            return liList;
        }

        /// <summary>
        /// Returns the activated licenses for the installed devices. The method returns the activated licenses of the specified type and known by the current instance and not only for a specific plugin.
        /// The activated licenses include the the LicenseType (license could be devices, corporate, input remote contact, employee, visitors, other, etc.).
        /// </summary>
        /// <param name="pluginid">Guid Id for the Plugin.</param>
        /// <param name="licenseType">Type of the license e.g. DeviceLicense, CorporateSmartClientLicense.</param>
        public LicenseInformation GetLicense(Guid pluginid, string licenseType)
        {
            try
            {
                LoadLicenseInformation();
                // Both the plugin id and the license type must match exactly. Otherwise, or after
                // an error, the method returns null.
                if (_activatedLicenses.ContainsKey(pluginid) && _activatedLicenses[pluginid].ContainsKey(licenseType))
                {
                    var li = _activatedLicenses[pluginid][licenseType].Clone();
                    EnvironmentManager.Instance.Log(false, "LicenseManager", string.Format(CultureInfo.InvariantCulture,"GetLicense - Name={0}, Count={1}, Type={2}", li.Name, li.Counter, li.LicenseType));
                    return li;
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionDialog("FindPluginLicense", e);
            }
            return null;
        }

        /// <summary>
        /// Returns all the activated licenses.
        /// </summary>
        public List<LicenseInformation> GetLicenses()
        {
            var liList = new List<LicenseInformation>();

            try
            {
                LoadLicenseInformation();
                foreach (Guid pluginId in _activatedLicenses.Keys)
                {
                    // Flattens the licenses of every plugin into one list of clones, in dictionary
                    // enumeration order.
                    liList.AddRange(_activatedLicenses[pluginId].Values.Select(li => li.Clone()));
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionDialog("FindPluginLicense", e);
            }
            return liList;
        }

        /// <summary>
        /// Gets the list of features.
        /// </summary>
        /// <value>The list of features.</value>
        public List<string> Features
        {
            get
            {
                // Checked outside the lock as a shortcut; LoadLicenseInformation checks the flag
                // again under the lock.
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _features;
            }
        }

        /// <summary>
        /// Gets the SLC ID.
        /// </summary>
        /// <value>The SLC ID.</value>
        public string SLC
        {
            get
            {
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _SLC;
            }
        }

        /// <summary>
        /// Gets the environment that the SLC is issued for; empty for a production system.
        /// </summary>
        public string ProductionEnvironment
        {
            get
            {
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _productionEnvironment;
            }
        }

        /// <summary>
        /// Gets the expire time for the VMS license.
        /// </summary>
        /// <value>The expire time, or DateTime.MaxValue if there are no time limit.</value>
        public DateTime Expire
        {
            get
            {
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _expire;
            }
        }

        /// <summary>
        /// Gets the expiry date for a particular feature.
        /// </summary>
        /// <param name="feature">The name of a feature.</param>
        /// <returns>The expiry date. If the feature does not have an expiry date, then DateTime.MaxValue is returned.</returns>
        /// <remarks>The expiry date is the date at which the feature's support ends, which does not necessarily result in a change of 
        /// behavior of the software. The overall license will stop functioning on the license expiration date.</remarks>
        public DateTime GetExpirationDate(string feature)
        {
            // Does not trigger a load. Until some other member has loaded the license, this finds
            // nothing and returns MaxValue.
            if (_expirationDates.ContainsKey(feature))
            {
                return new DateTime(_expirationDates[feature].Ticks, _expirationDates[feature].Kind);
            }
            return DateTime.MaxValue;
        }

        /// <summary>
        /// Gets the expiry dates of all license features.
        /// </summary>
        internal Dictionary<string, DateTime> GetExpirationDateTimes
        {
            // Returns the live dictionary, not a copy. UpdateTables clears and refills this same
            // instance, so holders see later reloads.
            get { return _expirationDates; }
        }


        /// <summary>
        /// Gets the product code.
        /// </summary>
        /// <value>The product code.</value>
        public int ProductCode
        {
            get
            {
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _productCode;
            }
        }

        /// <summary>
        /// Gets the Cuda public key.
        /// </summary>
        /// <value>The cuda public key.</value>
        public string CudaPublicKey
        {
            get
            {
                if (!_licenseLoaded)
                {
                    LoadLicenseInformation();
                }
                return _cudaPublicKey;
            }
        }

        /// <summary>
        /// Returns the concurrent license manager
        /// </summary>
        public ConcurrentLicenseManager ConcurrentLicenseManager
        {
            get
            {
                return _concurrentLicenseManager;
            }
        }

        /// <summary>
        /// Returns the reserved license manager
        /// </summary>
        public ReservedLicenseManager ReservedLicenseManager
        {
            get
            {
                return _reservedLicenseManager;
            }
        }

        /// <summary>
        /// Returns the OEM resource manager
        /// </summary>
        public OemResourceManager OemResourceManager => _oemResourceManager;

        /// <summary>
        /// This constructor is accessible to allow creation of a "null-object" - for easier handling.
        /// It cannot be used for running against the server.
        /// </summary>
        /// <param name="userContext"></param>
        /// <param name="licenseItem"></param>
        /// <param name="registrationItem"></param>
        public LicenseManager(UserContext userContext, Item licenseItem, Item registrationItem)
        {
            _reservedLicenseManager = new ReservedLicenseManager();
            _concurrentLicenseManager = new ConcurrentLicenseManager();
            _oemResourceManager = new OemResourceManager();
            _expirationDates = new Dictionary<string, DateTime>();
            _configuration = userContext.Configuration;
            // Parses the given items directly instead of loading them from configuration.
            // _licenseLoaded stays false, so the first getter still loads from _configuration and
            // replaces these tables. GetCompatibilityHandler throws here unless login settings
            // exist for the current site or the environment is one it accepts without them.
            UpdateTables(licenseItem, registrationItem, GetCompatibilityHandler());
        }

        private void LoadLicenseInformation()
        {
            // Concurrent first accesses wait here, so the items are fetched and parsed only once.
            lock (_lockObject)
            {
                // BEGIN LOCKED CODE
                // Many threads can get in here at the same time.
                // Synchronize not to activate the license twice (ok, not harmful, but just nice...)

                if (_licenseLoaded)
                {
                    return;
                }

                try
                {
                    // Pending registrations are written first, because UpdateTables below replaces
                    // _pluginLicensesInformations with the stored contents. Save writes only in
                    // the Service environment; in other environments the pending entries are
                    // replaced by this reload.
                    if (_registrationItemDirty && _registrationItem != null)
                    {
                        Save();
                    }

                    if (_configuration == null)
                    {
                        _configuration = Configuration.Instance;
                    }

                    // The handler supplies both the object ids to look up and the decryption for
                    // the XML inside the items.
                    ILicenseCompatibilityHandler compatibilityHandler = GetCompatibilityHandler();

                    Item licenseItem = _configuration.GetItemConfiguration(_licensePluginDefinitionId,
                                                                           _licenseKind,
                                                                           compatibilityHandler.LicensesObjectId);
                    Item registrationItem = _configuration.GetItemConfiguration(_licensePluginDefinitionId,
                                                                           _licenseKind,
                                                                           compatibilityHandler.RegistrationsObjectId);
                    // When neither item is found, the configuration for the license plugin
                    // definition is refreshed and the lookup is repeated once.
                    if (licenseItem == null && registrationItem == null)
                    {
                        _configuration.RefreshConfiguration(_licensePluginDefinitionId);
                        licenseItem = _configuration.GetItemConfiguration(_licensePluginDefinitionId,
                                                                          _licenseKind, 
                                                                          compatibilityHandler.LicensesObjectId);
                        registrationItem = _configuration.GetItemConfiguration(_licensePluginDefinitionId,
                                                                               _licenseKind, 
                                                                               compatibilityHandler.RegistrationsObjectId);
                    }

                    // Runs even when both items are null. UpdateTables then resets the tables and
                    // builds a new, empty registrations item.
                    UpdateTables(licenseItem, registrationItem, compatibilityHandler);

                    if (licenseItem == null && registrationItem == null)
                    {
                        // We have gotten empty license items - don't save the configuration as them "loaded".
                        // for now, try again - maybe next time it will be available.
                        return;
                    }
                }
                catch (Exception e)
                {
                    // A failure is reported and still marks the license as loaded below, so it is
                    // not retried until ReloadActivatedLicense.
                    EnvironmentManager.Instance.ExceptionHandler("License Load", e);
                }
                _licenseLoaded = true;

                // END LOCKED CODE
            }
        }

        /// <summary>
        /// Replaces the cached tables with the contents of the two items. Each item keeps its XML,
        /// encrypted by compatibilityHandler, in one property, with a QuadaRo root and one plugin
        /// element per plugin and license type. Malformed XML, a bad plugin id or a missing id
        /// throws out of this method and leaves the tables partly filled.
        /// </summary>
        private void UpdateTables(Item licenseItem, Item registrationItem, ILicenseCompatibilityHandler compatibilityHandler)
        {
            _registrationItem = registrationItem;
            _licenseItem = licenseItem;
            _activatedLicenses = new Dictionary<Guid, Dictionary<string, LicenseResponse>>();
            _pluginLicensesInformations = new Dictionary<Guid, Dictionary<string, LicenseInformationInternal>>();
            // A new list rather than Clear, so a list returned earlier by Features keeps its old
            // contents.
            _features = new List<string>();

            // Licenses
            if (_licenseItem != null)
            {
                XmlDocument xmlDoc = new XmlDocument();

                if (_licenseItem.Properties.ContainsKey("licenses"))
                {
                    string licensesXml = _licenseItem.Properties["licenses"];
                    // The property holds ciphertext, so it must be decrypted before LoadXml can
                    // parse it.
                    licensesXml = compatibilityHandler.Decrypt(licensesXml);
                    xmlDoc.LoadXml(licensesXml);

                    XmlNode mipnode = xmlDoc.SelectSingleNode("QuadaRo");
                    if (mipnode != null)
                    {
                        XmlNodeList pluginListNodeList = mipnode.SelectNodes("plugin");
                        if (pluginListNodeList != null)
                        {
                            foreach (XmlNode pluginNode in pluginListNodeList)
                            {
                                // Licenses carry the plugin id in a pluginid child element,
                                // whereas registrations carry it as an id attribute.
                                XmlNode pluginIdNode = pluginNode.SelectSingleNode("pluginid");
                                Guid pluginId = new Guid(pluginIdNode.InnerText);
                                LicenseResponse li = GetLicenseResponseFromXml(pluginId, pluginNode);
                                if (!_activatedLicenses.ContainsKey(pluginId))
                                {
                                    _activatedLicenses.Add(pluginId, new Dictionary<string, LicenseResponse>());
                                }
                                // Indexed assignment, so a repeated plugin id and license type
                                // pair keeps only the last element.
                                _activatedLicenses[pluginId][li.LicenseType] = li;
                                EnvironmentManager.Instance.Log(false, "LicenseManager", string.Format(CultureInfo.InvariantCulture,"Licenses: Name={0}, Type={1}, Counter={2}", li.Name, li.LicenseType, li.Counter));
                            }
                        }
                    }
                }
            }

            if (_registrationItem != null)
            {
                if (_registrationItem.Properties.ContainsKey("registrations"))
                {
                    XmlDocument xmlDoc = new XmlDocument();

                    string registrationsXml = _registrationItem.Properties["registrations"];
                    registrationsXml = compatibilityHandler.Decrypt(registrationsXml);
                    xmlDoc.LoadXml(registrationsXml);

                    XmlNode mipnode = xmlDoc.SelectSingleNode("QuadaRo");
                    if (mipnode != null)
                    {
                        XmlNodeList pluginListNodeList = mipnode.SelectNodes("plugin");
                        if (pluginListNodeList != null)
                        {
                            foreach (XmlNode pluginNode in pluginListNodeList)
                            {
                                // An element without an id attribute makes this line throw, which
                                // ends the whole update.
                                Guid pluginId = new Guid(pluginNode.Attributes["id"].InnerText);
                                LicenseInformationInternal li = GetRegistrationFromXml(pluginId, pluginNode);
                                if (!_pluginLicensesInformations.ContainsKey(pluginId))
                                {
                                    _pluginLicensesInformations.Add(pluginId, new Dictionary<string, LicenseInformationInternal>());
                                }
                                _pluginLicensesInformations[pluginId][li.LicenseInformation.LicenseType] = li;
                                EnvironmentManager.Instance.Log(false, "LicenseManager", string.Format(CultureInfo.InvariantCulture, "Registrations: Name={0}, Type={1}, Counter={2}", li.LicenseInformation.Name, li.LicenseInformation.LicenseType, li.LicenseInformation.Counter));
                            }
                        }
                    }
                }

                if (_registrationItem.Properties.ContainsKey("Features"))
                {
                    // Split keeps empty entries, so the trailing comma that Save writes leaves an
                    // empty string as the last feature. For example, "A,B," becomes A, B and an
                    // empty string.
                    string[] features = _registrationItem.Properties["Features"].Split(new[] {','});
                    foreach (string feature in features)
                    {
                        _features.Add(feature);
                    }
                }

                if (_registrationItem.Properties.ContainsKey("ExpirationDates"))
                {
                    string[] ed = _registrationItem.Properties["ExpirationDates"].Split(new[] { ',' });

                    // Cleared only when the property exists, so without it the dates from an
                    // earlier load remain.
                    _expirationDates.Clear();

                    foreach (string pair in ed)
                    {
                        if (!string.IsNullOrEmpty(pair))
                        {
                            // Each entry has the form name=date. A pair such as "A=B=C" splits
                            // into three parts and is only logged. A date that fails to parse is
                            // skipped without a log entry.
                            string[] keyValue = pair.Split(new[] { '=' });
                            if (keyValue.Length != 2)
                            {
                                EnvironmentManager.Instance.Log(true, "LicenseManager", "Incorrect formatting of expiration dates:" + pair);
                            }
                            else
                            {
                                DateTime parsedExpirationDate;
                                // AssumeUniversal treats a date without a zone as UTC, and
                                // AdjustToUniversal returns it with Kind set to Utc.
                                if (DateTime.TryParse(keyValue[1], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out parsedExpirationDate))
                                {
                                    _expirationDates[keyValue[0]] = parsedExpirationDate;
                                }
                            }
                        }
                    }
                    
                }

                if (_registrationItem.Properties.ContainsKey("SLC"))
                {
                    _SLC = _registrationItem.Properties["SLC"];
                }

                if (_registrationItem.Properties.ContainsKey("SLCEnvironment"))
                {
                    _productionEnvironment = _registrationItem.Properties["SLCEnvironment"];
                }

                if (_registrationItem.Properties.ContainsKey("Expire"))
                {
                    // A value that does not parse resets the expiry to MinValue. If the property
                    // is absent, the earlier value is kept.
                    if (!DateTime.TryParse(_registrationItem.Properties["Expire"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out _expire))
                    {
                        _expire = DateTime.MinValue;
                    }
                }

                if (_registrationItem.Properties.ContainsKey("ProductCode"))
                {
                    // If the text does not parse, TryParse sets _productCode to 0.
                    int.TryParse(_registrationItem.Properties["ProductCode"], out _productCode);
                }
                else if (Configuration.Instance.ServerFQID.ServerId.ServerType == "XPCO")
                {
                    _productCode = 600;
                }
                else
                {
                    _productCode = 400;
                }

                if (_registrationItem.Properties.ContainsKey("CudaPublicKey"))
                {
                    // Reads the parameter, which is the same object assigned to _registrationItem
                    // at the start of this method.
                    _cudaPublicKey = registrationItem.Properties["CudaPublicKey"];
                }
            }
            else
            {
                // No registrations item exists yet, so a new one is built locally around an empty
                // encrypted QuadaRo root. Later saves then have an item to fill.
                FQID drarivelItemFQID = new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, compatibilityHandler.RegistrationsObjectId, FolderType.No, _licensePluginDefinitionId);
                _registrationItem = new Item(drarivelItemFQID, "Registrations");
                string xml = compatibilityHandler.Encrypt("<QuadaRo></QuadaRo>");
                _registrationItem.Properties["registrations"] = xml;
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
                    _registrationItemDirty = true;
                // In offline Smart Client mode, when there is no registrations item, this fixed
                // feature list is used.
                if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                {
                    _features.Add("DRARIVELUseExternally");
                    _features.Add("DRARIVELUseInternally");
                    _features.Add("ManageAlarms");
                    _features.Add("Bookmarking");
                }
            }
        }

        internal void SaveLicenseInformation(LicenseInformation licenseInformation)
        {
            // The admin marker is detected and removed from the license before the license is
            // stored.
            SaveLicenseInformation(licenseInformation, IsSavedByAdmin(licenseInformation));
        }
        
        private static bool IsSavedByAdmin(LicenseInformation licenseInformation)
        {
            LicenseItem tmpLicenseItem = licenseInformation.GetConfiguredLicenseItem(SavedByAdminConfigItemId);
            if(tmpLicenseItem != null)
            {
                // Removes the marker from the caller's own object, so the marker is neither stored
                // in the table nor written by Save.
                licenseInformation.ItemIdentifications.Remove(tmpLicenseItem);
                return true;
            }

            return false;
        }

        private void SaveLicenseInformation(LicenseInformation licenseInformation, bool savedByAdmin)
        {
            // Registrations can be changed only in ServerSetup mode; any other mode throws.
            if (EnvironmentManager.Instance.Mode != Mode.ServerSetup)
            {
                throw new ImplementationDRARIVELException("Only supported in ServerSetup mode");
            }
            // Loads the tables first, so this change is applied on top of the stored registrations
            // rather than being replaced by a later load.
            LoadLicenseInformation();
            if (!_pluginLicensesInformations.ContainsKey(licenseInformation.PluginId))
            {
                _pluginLicensesInformations.Add(licenseInformation.PluginId, new Dictionary<string, LicenseInformationInternal>());
            }
            else if (_pluginLicensesInformations[licenseInformation.PluginId].ContainsKey(licenseInformation.LicenseType) &&
                !_pluginLicensesInformations[licenseInformation.PluginId][licenseInformation.LicenseType].SavedByAdmin &&
                savedByAdmin)
            {
                // An admin save never overwrites an existing registration that was not saved by an
                // admin. In every other case, including a new plugin or license type, the entry is
                // replaced.
                return;
            }
            _pluginLicensesInformations[licenseInformation.PluginId][licenseInformation.LicenseType] =
                new LicenseInformationInternal()
                    {
                        LicenseInformation = licenseInformation,
                        SavedByAdmin = savedByAdmin
                    };
            // Only marks the table for Save; nothing is written here.
            _registrationItemDirty = true;
        }

        internal LicenseInformation GetLicenseInformation(Guid pluginId, string licenseType)
        {
            LoadLicenseInformation();
            if (!_pluginLicensesInformations.ContainsKey(pluginId))
            {
                return null;
            }
            if (!_pluginLicensesInformations[pluginId].ContainsKey(licenseType))
            {
                return null;
            }
            // Returns the stored object itself, not a clone. The method returns null when the
            // plugin or the license type is unknown.
            return _pluginLicensesInformations[pluginId][licenseType].LicenseInformation;
        }

        /// <summary>
        /// Gets or sets whether license definitions have been saved.
        /// LicenseManager is Dirty if SaveLicenseInformation has changed it,
        /// until someone calls Save. 
        /// Property Dirty is meant to allow several SaveLicenseInformation to check
        /// if someone else has already invoked Save.
        /// </summary>
        public bool Dirty
        {
            get
            {
                return _registrationItemDirty;
            }
            set
            {
                _registrationItemDirty = value;
            }
        }

        /// <summary>
        /// Saves license registrations in environment Server Environment (mode Server).
        /// Saving the license registrations ends in a number of Server Events and
        /// Action raised in the xml configuration. Please take that into account, that
        /// this Server Event and Actions are present in the configuration files.
        /// </summary>
        [SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.DateTime.ToString")]
        public void Save()
        {
            // Writes only when something changed, a configuration exists and the process runs as a
            // Service. Otherwise it does nothing and leaves Dirty as it is.
            if (_registrationItemDirty && Configuration.Instance != null && EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service)
            {
                XmlDocument xmlDoc = new XmlDocument();

                xmlDoc.LoadXml("<QuadaRo></QuadaRo>");
                // Elements are appended inside the QuadaRo root, in the layout that
                // GetRegistrationFromXml reads back.
                XmlWriter xmlWriter = xmlDoc.CreateNavigator().SelectSingleNode("QuadaRo").AppendChild();
                foreach (Guid pluginId in _pluginLicensesInformations.Keys)
                {
                    foreach (string licenseType in _pluginLicensesInformations[pluginId].Keys)
                    {
                        LicenseInformationInternal tmpLicenseInformationInternal = _pluginLicensesInformations[pluginId][licenseType];
                        LicenseInformation tmpLicenseInformation = tmpLicenseInformationInternal.LicenseInformation;
                        xmlWriter.WriteStartElement("plugin");
                        xmlWriter.WriteAttributeString("id", pluginId.ToString());
                        // The license type goes into an attribute, which is where
                        // GetRegistrationFromXml reads it.
                        xmlWriter.WriteAttributeString("licensetype", licenseType);
                        // Written as yyyy-MM-dd, the only format GetXmlDateTime accepts.
                        xmlWriter.WriteElementString("expire", DateTimeToString(tmpLicenseInformation.Expire));
                        // Not read back. On load, TrialMode is derived again from the expire year.
                        xmlWriter.WriteElementString("trial", tmpLicenseInformation.TrialMode ? "yes" : "no");
                        xmlWriter.WriteElementString("name", tmpLicenseInformation.Name);
                        xmlWriter.WriteElementString("counter", tmpLicenseInformation.Counter.ToString() ?? "");
                        // Written as True or False, which bool.TryParse reads back. An absent
                        // element is read as saved by admin.
                        xmlWriter.WriteElementString("savedbyadmin", tmpLicenseInformationInternal.SavedByAdmin.ToString());
                        xmlWriter.WriteElementString("customdata", tmpLicenseInformation.CustomData);

                        xmlWriter.WriteStartElement("regs");
                        foreach (LicenseItem licenseItem in tmpLicenseInformation.ItemIdentifications)
                        {
                            xmlWriter.WriteStartElement("licid");
                            xmlWriter.WriteAttributeString("id", licenseItem.Id);
                            // trialend is written only for trial items. On load, the absence of
                            // this attribute is what marks an item as not trial.
                            if (licenseItem.ItemTrial)
                            {
                                xmlWriter.WriteAttributeString("trialend", DateTimeToString(licenseItem.ItemTrialEnd));
                            }
                            xmlWriter.WriteElementString("name", licenseItem.Name);
                            xmlWriter.WriteEndElement();
                        }
                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                        EnvironmentManager.Instance.Log(false, "LicenseManager", string.Format(CultureInfo.InvariantCulture, "Save Registration: Name={0}, Type={1}, Counter={2}", tmpLicenseInformation.Name, tmpLicenseInformation.LicenseType, tmpLicenseInformation.Counter));

                    }
                }
                xmlWriter.Flush();
                // Closing the writer completes the appended elements in xmlDoc before OuterXml is
                // read.
                xmlWriter.Close();

                ILicenseCompatibilityHandler compatibilityHandler = GetCompatibilityHandler();
                var xml = compatibilityHandler.Encrypt(xmlDoc.OuterXml);

                if (_registrationItem == null)
                {
                    FQID drarivelItemFQID = new FQID(Configuration.Instance.ServerFQID.ServerId, Guid.Empty, compatibilityHandler.RegistrationsObjectId, FolderType.No, _licenseKind);
                    _registrationItem = new Item(drarivelItemFQID, "Registrations");
                }
                _registrationItem.Properties["registrations"] = xml;
                // The values from here on come from EnvironmentManager.Instance.SystemLicense, not
                // from this manager's loaded fields.
                _registrationItem.Properties["SLC"] = EnvironmentManager.Instance.SystemLicense.SLC;

                string features = "";
                foreach (string feature in EnvironmentManager.Instance.SystemLicense.FeatureFlags)
                {
                    // Every feature gets a trailing comma, so features A and B are stored as
                    // "A,B,".
                    features += feature + ",";
                }
                _registrationItem.Properties["Features"] = features;
                // Written with the invariant culture, which UpdateTables also uses when it parses
                // Expire.
                _registrationItem.Properties["Expire"] = EnvironmentManager.Instance.SystemLicense.Expire.ToString(CultureInfo.InvariantCulture);
                _registrationItem.Properties["ProductCode"] = EnvironmentManager.Instance.SystemLicense.ProductCode.ToString(CultureInfo.InvariantCulture);
                _registrationItem.Properties["CudaPublicKey"] = EnvironmentManager.Instance.SystemLicense.CudaPublicKey;

                
                string expirationDates = "";
                foreach (var mapping in EnvironmentManager.Instance.SystemLicense.ExpirationDateTimes.Keys)
                {
                    // Each entry is the name, an equals sign and the GMT time, followed by a
                    // comma. UpdateTables skips the empty piece after the last comma.
                    expirationDates += mapping + "=" + Util.TimeConvert.ToGmtString(EnvironmentManager.Instance.SystemLicense.ExpirationDateTimes[mapping], false) + ",";
                }
                _registrationItem.Properties["ExpirationDates"] = expirationDates;


                _registrationItem.Encrypt = true;
                // Saved under the plugin definition id. Dirty is cleared only after this call
                // returns, so an exception leaves the changes pending.
                Configuration.Instance.SaveItemConfiguration(_licensePluginDefinitionId, _registrationItem);
                _registrationItemDirty = false;
            }
        }

        /// <summary>
        /// reload active license properties by load them from server
        /// used only by Smart Client
        /// </summary>
        public void ReloadActivatedLicense()
        {
            // Only clears the flag, without taking the lock. The next getter reloads both items
            // and rebuilds all the tables.
            _licenseLoaded = false;
        }

        /// <summary>
        /// Builds one activated license from a plugin element of the licenses XML. Missing elements
        /// give empty strings, 0 or the default date passed in.
        /// </summary>
        private LicenseResponse GetLicenseResponseFromXml(Guid pluginId, XmlNode pluginLic)
        {
            string name = GetXmlString(pluginLic, "name");
            string licenseType = GetXmlString(pluginLic, "licensetype");
            int counter = GetXmlInt(pluginLic, "count");
            string customData = GetXmlString(pluginLic, "customdata");
            DateTime expire = GetXmlDateTime(pluginLic, "expire", DateTime.MaxValue);
            // An absent or unparsable expire gives MaxValue, whose year is 9999, so TrialMode is
            // false. Any parsed date before the year 9999 makes it true.
            bool trialMode = (expire.Year < 9999) ? true : false;
            string slc = GetXmlString(pluginLic, "slc");
            int activated = GetXmlInt(pluginLic, "activated");
            int totalActivated = GetXmlInt(pluginLic, "totalactivated");
            DateTime puAc = GetXmlDateTime(pluginLic, "puac", DateTime.MaxValue);

            Collection<LicenseItem> licenseItems = new Collection<LicenseItem>();
            XmlNodeList itemNodes = pluginLic.SelectNodes("items/item");
            if (itemNodes != null)
            {
                foreach (XmlNode li in itemNodes)
                {
                    string id = GetXmlString(li, "id");
                    string iname = GetXmlString(li, "name");
                    // Only the exact text true marks a trial item. A trial item without a valid
                    // end date gets the current UTC time as its end.
                    bool itemTrial = GetXmlString(li, "itemtrial") == "true";
                    DateTime trialEnd = GetXmlDateTime(li, "itemtrialend", DateTime.UtcNow);
                    licenseItems.Add(new LicenseItem
                                         {
                                             Id = id,
                                             ItemTrial = itemTrial,
                                             ItemTrialEnd = trialEnd,
                                             Name = iname
                                         });
                }
            }
            return new LicenseResponse
                       {
                           PluginId = pluginId,
                           Counter = counter,
                           Name = name,
                           LicenseType = licenseType,
                           CustomData = customData,
                           Expire = expire,
                           TrialMode = trialMode,
                           ItemIdentifications = licenseItems,
                           Slc = slc,
                           Activated = activated,
                           TotalActivated = totalActivated,
                           PuAc = puAc
                       };
        }

        /// <summary>
        /// Builds one registration from a plugin element in the layout that Save writes.
        /// </summary>
        private LicenseInformationInternal GetRegistrationFromXml(Guid pluginId, XmlNode pluginLic)
        {
            LicenseInformation licenseInformation = new LicenseInformation();
            licenseInformation.PluginId = pluginId;
            // A plugin element without a licensetype attribute makes this line throw.
            licenseInformation.LicenseType = pluginLic.Attributes["licensetype"].InnerText;
            licenseInformation.Name = GetXmlString(pluginLic, "name");
            licenseInformation.Counter = GetXmlInt(pluginLic, "counter");

            bool savedByAdmin;
            if (!bool.TryParse(GetXmlString(pluginLic, "savedbyadmin"), out savedByAdmin)) // If it's not there, it's also by admin
            {
                savedByAdmin = true;
            }

            licenseInformation.CustomData = GetXmlString(pluginLic, "customdata");
            licenseInformation.Expire = GetXmlDateTime(pluginLic, "expire", DateTime.MaxValue);
            licenseInformation.TrialMode = (licenseInformation.Expire.Year < 9999) ? true : false;
            XmlNodeList itemNode = pluginLic.SelectNodes("regs/licid");
            licenseInformation.ItemIdentifications = new Collection<LicenseItem>();

            licenseInformation.PuAc = GetXmlDateTime(pluginLic, "puac", DateTime.MaxValue);

            if (itemNode != null)
            {
                foreach (XmlNode licNode in itemNode)
                {
                    string id = GetXmlAttribute(licNode, "id");
                    string name = GetXmlString(licNode, "name");
                    // An item without a valid trialend attribute gets MaxValue and is therefore
                    // not a trial item.
                    var itemTrialEnd = GetAttributeDateTime(licNode, "trialend", DateTime.MaxValue);
                    var trial = (itemTrialEnd != DateTime.MaxValue);
                    licenseInformation.ItemIdentifications.Add(
                        new LicenseItem
                        {
                            Id = id,
                            Name = name,
                            ItemTrial = trial,
                            ItemTrialEnd = itemTrialEnd
                        });
                }
            }
            return new LicenseInformationInternal()
                {
                    LicenseInformation = licenseInformation,
                    SavedByAdmin = savedByAdmin
                };
        }

        /// <summary>
        /// Reads a child element's text. A missing element gives an empty string.
        /// </summary>
        private string GetXmlString(XmlNode node, string id)
        {
            XmlNode xn = node.SelectSingleNode(id);
            if (xn != null)
            {
                return xn.InnerText;
            }
            return "";
        }

        /// <summary>
        /// Reads an attribute's text. A missing attribute gives an empty string.
        /// </summary>
        private string GetXmlAttribute(XmlNode node, string id)
        {
            XmlAttribute xa = node.Attributes[id];
            if (xa != null)
            {
                return xa.InnerText;
            }
            return "";
        }
        /// <summary>
        /// Missing or non-numeric text gives 0.
        /// </summary>
        private int GetXmlInt(XmlNode node, string id)
        {
            XmlNode xn = node.SelectSingleNode(id);
            if (xn != null)
            {
                int value = 0;
                if (int.TryParse(xn.InnerText, out value))
                {
                    return value;
                }
            }
            return 0;
        }
        /// <summary>
        /// Parses exactly yyyy-MM-dd. Any other text, including an empty string, throws inside the
        /// try and the default is returned.
        /// </summary>
        private DateTime GetXmlDateTime(XmlNode node, string id, DateTime defaultDateTime)
        {
            XmlNode xn = node.SelectSingleNode(id);
            if (xn != null)
            {
                try
                {
                    DateTime parsedDate = DateTime.ParseExact(xn.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture);  //sometimes we get an empty string
                    return parsedDate;
                }
                catch
                {
                }
            }
            return defaultDateTime;
        }

        /// <summary>
        /// Same parsing as GetXmlDateTime, but reads an attribute of the node instead of a child
        /// element.
        /// </summary>
        private DateTime GetAttributeDateTime(XmlNode node, string id, DateTime defaultDateTime)
        {
            XmlAttribute xn = node.Attributes[id];
            if (xn != null)
            {
                try
                {
                    DateTime parsedDate = DateTime.ParseExact(xn.InnerText, "yyyy-MM-dd", CultureInfo.InvariantCulture);  //sometimes we get an empty string
                    return parsedDate;
                }
                catch
                {
                }
            }
            return defaultDateTime;
        }

        /// <summary>
        /// Shares its format with the two date readers, so dates written by Save parse back; the
        /// time of day is dropped.
        /// </summary>
        private string DateTimeToString(DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }


        /// <summary>
        /// Chooses the handler that supplies item ids and encryption. Without usable version data,
        /// the Service environment, an offline Smart Client and a Standalone export site get
        /// LicenseCompatibilityHandler. Otherwise, missing settings throw, and the server version
        /// decides between the two handlers.
        /// </summary>
        internal ILicenseCompatibilityHandler GetCompatibilityHandler()
        {
            var settings = Login.LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite.ServerId);
            if (settings == null || settings.ServerProductInfo == null || string.IsNullOrEmpty(settings.ServerProductInfo.MajorVersion) || settings.ServerProductInfo.MajorVersion == "0" || settings.ServerProductInfo.MajorVersion == "1")
            {
                if (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Service
                    || (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.SmartClient && EnvironmentManager.Instance.SmartClientInOfflineMode)
                    || (EnvironmentManager.Instance.EnvironmentType == EnvironmentType.Standalone && EnvironmentManager.Instance.CurrentSite.ServerId.IsExportType))
                {
                    return new LicenseCompatibilityHandler();
                }
            }

            // this can not happen as this condition is caught by login and we dont have a manager here
            if (settings == null)
            {
                EnvironmentManager.Instance.Log(true, nameof(LicenseManager), string.Format(CultureInfo.InvariantCulture,"Login settings not found. EnvironmentType: {0}", 
                    EnvironmentManager.Instance.EnvironmentType));
                throw new DRARIVELException("Login settings not found.");
            }

            // For example, server version 20.3 or 21.0 gives LicenseCompatibilityHandler, and 20.2
            // gives NonFipsLicenseCompatibilityHandler.
            return IsServerFipsCompatible(settings.ServerProductInfo) ? 
                new LicenseCompatibilityHandler() as ILicenseCompatibilityHandler : 
                new NonFipsLicenseCompatibilityHandler();
        }

        private static bool IsServerFipsCompatible(Login.LoginServerProductInfo productInfo)
        {
            // Both version parts must parse as integers and must not both be zero, or this throws.
            // Only exactly 20.3 or any major version of 21 or above counts as compatible.
            int majorVersion = 0, minorVersion = 0;
            if (!int.TryParse(productInfo.MajorVersion, out majorVersion)
                || !int.TryParse(productInfo.MinorVersion, out minorVersion)
                || (majorVersion == 0 && minorVersion == 0))
            {
                throw new DRARIVELException(string.Format(CultureInfo.InvariantCulture, "Could not resolve server version. EnvironmentType: {0}", EnvironmentManager.Instance.EnvironmentType));
            }

            return (majorVersion == 20 && minorVersion == 3)
                || majorVersion >= 21;
        }

        private class LicenseInformationInternal
        {
            public LicenseInformation LicenseInformation { get; set; }

            public bool SavedByAdmin { get; set; }
        }
    }
}

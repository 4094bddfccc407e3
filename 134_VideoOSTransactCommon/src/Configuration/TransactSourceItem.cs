using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Transact;
using VideoOS.Platform.Transact.Connector.Property;
using VideoOS.Transact.Common.Connector.Property;
using VideoOS.Transact.Common.Licensing;
using VideoOS.Transact.Common.WCF.Client;

namespace VideoOS.Transact.Common.Configuration
{
    /// <summary>
    /// Transaction Source configuration held in DRARIVEL. 
    /// </summary>
    public class TransactSourceItem : VideoOS.Platform.Item
    {
        private const string TransactConnectorIdKey = "TransactConnectorId";
        private const string TransactDefinitionIdKey = "TransactDefinitionId";
        private const string RelatedCamerasKey = "AssociatedCameras";
        private const string RetentionKey = "Retention";
        /// <summary>
        /// Connector properties carry this prefix, which keeps them apart from the item's own keys
        /// and lets them be compared as a group.
        /// </summary>
        private const string ConnectorPropertyKeyPrefix = "_";
        private const int DefaultRetentionDays = 30;
        /// <summary>
        /// These nullable fields cache parsed values; null means they have not yet been read from
        /// Properties.
        /// </summary>
        private Guid? _transactConnectorId;
        private Guid? _transactDefinitionId;
        private ReadOnlyCollection<Guid> _relatedCameras;
        private int? _retention;
        private readonly LicenseManager _licenseManager;

        #region Properties
        /// <summary>
        /// The connector that will be used to generate transactions for this source. 
        /// </summary>
        public Guid TransactConnectorId
        {
            get { return GetPropertyValue(ref _transactConnectorId, TransactConnectorIdKey, Guid.Empty); }
            set { SetPropertyValue(ref _transactConnectorId, TransactConnectorIdKey, value); }
        }

        /// <summary>
        /// Transact definition defines how this transaction source will transactions. 
        /// </summary>
        public Guid TransactDefinitionId
        {
            get { return GetPropertyValue(ref _transactDefinitionId, TransactDefinitionIdKey, Guid.Empty); }
            set { SetPropertyValue(ref _transactDefinitionId, TransactDefinitionIdKey, value); }
        }

        /// <summary>
        /// Decorates the name with parenthesis if the source is disabled.
        /// </summary>
        public string DecoratedName
        {
            get
            {
                if (!Enabled)
                {
                    return string.Format(CultureInfo.CurrentCulture, "({0})", Name);
                }

                return Name;
            }
        }

        /// <summary>
        /// Is the source configuration is licensed by the current site
        /// </summary>
        public bool IsLicensed {
            get
            {
                // A source with no definition yet counts as licensed, since there is nothing to
                // check.
                if (TransactDefinitionId == Guid.Empty)
                {
                    return true; // Cannot check license that hasn't yet been setup
                }
                else
                {
                    // Without a license manager the source is reported as unlicensed.
                    if (_licenseManager == null)
                    {
                        return false;
                    }

                    return _licenseManager.IsItemLicensed(this.FQID.ObjectId);
                }
            }
        }

        /// <summary>
        /// Days the transaction source will remove transactions after it have been stored. 
        /// </summary>
        public int RetentionDays
        {
            get { return GetPropertyValue(ref _retention, RetentionKey, DefaultRetentionDays); }
            set { SetPropertyValue(ref _retention, RetentionKey, value); }
        }

        /// <summary>
        /// When the License for Transact will expire (DateTime.Max if Perpetual License)
        /// </summary>
        public DateTime LicenseExpirationDate {
            // Unlike IsLicensed, this uses the license manager with no null check.
            get { return _licenseManager.GetLicenseExpirationDate(this.FQID.ObjectId); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor creating blank config 
        /// </summary>
        /// <param name="serverId">id of the server the configuration should be stored on</param>
        /// <param name="id">the unique id</param>
        /// <param name="name">Name of configuration</param>
        /// <param name="transactConnectorId">Which connector to use for this transact source</param>
        /// <param name="licenseManager">Shared LicenseManager</param>
        public TransactSourceItem(ServerId serverId, Guid id, string name, Guid transactConnectorId, LicenseManager licenseManager) : 
            base(serverId, Guid.Empty, id, name, FolderType.No, TransactKind.TransactSource) 
        {
            TransactConnectorId = transactConnectorId;
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Clone constructor
        /// </summary>
        public TransactSourceItem(Item item, LicenseManager licenseManager)
            : base(ValidatedItem(item).FQID.ServerId.Clone(), Guid.Empty, ValidatedItem(item).FQID.ObjectId, ValidatedItem(item).Name, FolderType.No, TransactKind.TransactSource)
        {
            foreach (KeyValuePair<string, string> prop in item.Properties)
            {
                Properties.Add(prop.Key, prop.Value);
            }
            _licenseManager = licenseManager;
        }

        /// <summary>
        /// Creates a deep copy of this configuration
        /// </summary>
        /// <returns></returns>
        public TransactSourceItem Clone()
        {
            return new TransactSourceItem(this, _licenseManager);
        }
        #endregion

        #region Copy functionality
        /// <summary>
        /// Copies relevant values from a <see cref="Item"/> with the same kind to this configuration object.
        /// </summary>
        public void CopyConfiguration(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            Name = item.Name;
            // Cached values must be cleared together with Properties, or the getters would keep
            // returning values from before the copy.
            Enabled = item.Enabled;

            // remove object cache
            _transactConnectorId = null;
            _transactDefinitionId = null;
            _relatedCameras = null;
            _retention = null;

            // remove all old stored values
            Properties.Clear();

            // copy all relevant stored values
            foreach (KeyValuePair<string, string> prop in item.Properties)
            {
                Properties.Add(prop.Key, prop.Value);
            }
        }
        #endregion

        #region Connector Properties

        /// <summary>
        /// Writes a <see cref="ConnectorProperty"/> into the internal storage of the object (<see cref="Item.Properties"/>)
        /// </summary>
        /// <param name="property">The property to write</param>
        /// <param name="_client">Transact admin client.</param>
        /// <exception cref="ArgumentNullException">If property is <see langword="null"/></exception>
        /// <exception cref="ArgumentException">If property is incorrect (connector is not allowed to leave a property empty)</exception>
        public void WriteConnectorProperty(VideoOS.Platform.Transact.Connector.Property.ConnectorProperty property, ITransactAdminClient _client)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            // The key gets the prefix, so connector keys never collide with the item's own keys.
            Properties[ConnectorPropertyKeyPrefix + property.Key] = property.GetSerializedValue(_client);
        }

        /// <summary>
        /// Reads a <see cref="ConnectorProperty"/> (with the given key) from the internal storage of the
        /// <see cref="TransactSourceItem"/>.
        /// </summary>
        /// <param name="propertyDefinition">The property definition to read</param>
        /// <returns>The value as <see cref="ConnectorProperty"/> , <see langword="null"/> if the property was missing</returns>
        public ConnectorProperty ReadConnectorProperty(ConnectorPropertyDefinition propertyDefinition)
        {
            if (propertyDefinition == null)
            {
                throw new ArgumentNullException("propertyDefinition");
            }

            var propertyKey = ConnectorPropertyKeyPrefix + propertyDefinition.Key;
            string serialized;
            if (Properties.TryGetValue(propertyKey, out serialized))
            {
                // Returns null only when the key is absent; an empty stored value is still handed
                // to the definition.
                return propertyDefinition.CreateConnectorProperty(serialized);
            }

            return null;
        }

        /// <summary>
        /// Determines if this TransactSourceItem contains the same set of Connector properties 
        /// as the supplied TransactSourceItem.
        /// 
        /// Does not compare non-connector configured properties.
        /// </summary>
        /// <param name="item">The item to compare against</param>
        /// <returns>True if item contains the same connector properties as this object</returns>
        public bool AreConnectorPropertiesEqual(TransactSourceItem item)
        {
            if (item == null)
            {
                return false;
            }
            // Only prefixed entries are compared, as key-value pairs, so order does not matter but
            // every value must match exactly.
            var twh = new HashSet<KeyValuePair<string, string>>(Properties.Where(p => p.Key.StartsWith(ConnectorPropertyKeyPrefix, StringComparison.Ordinal)));
            var iwh = new HashSet<KeyValuePair<string, string>>(item.Properties.Where(p => p.Key.StartsWith(ConnectorPropertyKeyPrefix, StringComparison.Ordinal)));

            return twh.SetEquals(iwh);
        }
        #endregion

        #region Related Cameras
        /// <summary>
        /// The cameras related to this transaction source.
        /// </summary>
        public string RelatedCamerasSerialized
        {
            get
            {
                string serialized;
                if (!Properties.TryGetValue(RelatedCamerasKey, out serialized))
                {
                    // A missing value gives an empty string, which still yields one empty piece
                    // when split; that piece fails to parse and is skipped, leaving an empty list.
                    return "";
                }
                return serialized;
            }
            set
            {
                Properties[RelatedCamerasKey] = value;
                // Clears the parsed cache so the next read re-parses the new text.
                _relatedCameras = null;
            }
        }

        /// <summary>
        /// Returns a list of GUIDs corresponding to the cameras related to this transaction source.
        /// </summary>
        public ReadOnlyCollection<Guid> RelatedCameras
        {
            get
            {
                if (_relatedCameras == null)
                {
                    var guids = new List<Guid>();
                    // Any piece that is not a valid GUID is skipped, so a partly broken list keeps
                    // the readable ids.
                    foreach (var g in RelatedCamerasSerialized.Split(','))
                    {
                        try
                        {
                            guids.Add(new Guid(g));
                        }
                        catch (FormatException)
                        {
                            // something wrong with a guid, just skip it
                        }
                    }

                    _relatedCameras = new ReadOnlyCollection<Guid>(guids);
                }

                return _relatedCameras;
            }
            set
            {
                // Assigning the cache first, then the serialized text, clears the cache again
                // through the setter, so the next read re-parses it from storage.
                _relatedCameras = value;
                RelatedCamerasSerialized = string.Join(",", _relatedCameras);
            }
        }
        #endregion

        #region Misc

        private static Item ValidatedItem(Item item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (item.FQID == null)
            {
                throw new ArgumentException("ValidatedItem. item.FQID cannot be null.");
            }

            if (item.FQID.ServerId == null)
            {
                throw new ArgumentException("ValidatedItem. item.FQID.ServerId cannot be null.");
            }

            return item;
        }

        /// <summary>
        /// Parses once and caches the result; a missing or bad value caches the default, and later
        /// reads do not go back to Properties.
        /// </summary>
        private Guid GetPropertyValue(ref Guid? field, string key, Guid defaultValue)
        {
            if (!field.HasValue)
            {
                string propertyValue;
                Guid result;
                if (this.Properties.TryGetValue(key, out propertyValue) &&
                    Guid.TryParse(propertyValue, out result))
                {
                    field = result;
                }
                else
                {
                    field = defaultValue;
                }
            }

            return field.Value;
        }

        private void SetPropertyValue(ref Guid? field, string key, Guid value)
        {
            field = value;
            this.Properties[key] = value.ToString();
        }

        private int GetPropertyValue(ref int? field, string key, int defaultValue)
        {
            if (!field.HasValue)
            {
                string serializedValue;
                int result;
                // Retention is parsed in invariant culture, matching how the setter writes it.
                if (this.Properties.TryGetValue(key, out serializedValue) &&
                    int.TryParse(serializedValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
                {
                    field = result;
                }
                else
                {
                    field = defaultValue;
                }
            }

            return field.Value;
        }

        private void SetPropertyValue(ref int? field, string key, int value)
        {
            field = value;
            this.Properties[key] = value.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}

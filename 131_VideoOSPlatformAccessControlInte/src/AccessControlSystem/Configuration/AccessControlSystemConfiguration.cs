using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Resources;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration
{
    /// <summary>
    ///     Represents the access control system configuration.
    /// </summary>
    internal class AccessControlSystemConfiguration
    {
        #region Private fields

        /// <summary>
        /// Each element is registered under both an external string id and a generated Guid. The
        /// paired dictionaries below must stay in step, because lookups index one dictionary with
        /// the key found in the other and throw if either is missing.
        /// </summary>
        private AccessControlSystemManager                                _accessControlSystemManager;
        private DateTime                                                  _configurationTimestamp            = DateTime.MinValue;
        /// <summary>
        /// External id to generated Guid. IsEmpty tests only this map, so the configuration counts
        /// as empty exactly when no element has been added.
        /// </summary>
        private Dictionary<string, Guid>                                  _acElementIdToAccessControlElementIdDictionary = new Dictionary<string, Guid>();
        private Dictionary<Guid, string>                                  _accessControlElementIdToACElementIdDictionary = new Dictionary<Guid, string>();
        private Dictionary<string, ACElement>                             _acElementIdToACElementDictionary              = new Dictionary<string, ACElement>();
        private Dictionary<Guid, AccessControlElement>                    _accessControlElementIdToAccessControlElementDictionary = new Dictionary<Guid, AccessControlElement>();
        private Dictionary<Guid, Item>                                    _accessControlElementIdToIntegrationItemDictionary      = new Dictionary<Guid, Item>();
        /// <summary>
        /// Keyed by the external parent id, not the Guid, so children can be registered before
        /// their parent element arrives. A parent id with no matching unit still gets an entry
        /// here.
        /// </summary>
        private Dictionary<string, IList<AccessControlUnit>>              _parentIdToChildren = new Dictionary<string, IList<AccessControlUnit>>();
        /// <summary>
        /// Generated ids are deterministic for a given scope Guid and element id, so the same
        /// element keeps the same Guid each time the configuration is set again.
        /// </summary>
        private IGuidProviderStrategy                                     GuidProviderStrategy { get; } = new Sha1ProviderStrategy();

        #endregion

        #region Constructors and destructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="AccessControlSystemConfiguration" /> class with a given
        ///     <paramref name="accessControlSystemManager" />.
        /// </summary>
        /// <param name="accessControlSystemManager">A given <see cref="AccessControlSystemManager" />.</param>
        public AccessControlSystemConfiguration(AccessControlSystemManager accessControlSystemManager)
        {
            _accessControlSystemManager = accessControlSystemManager;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="AccessControlSystemConfiguration" /> class with a given
        ///     <paramref name="accessControlSystemManager" /> and <paramref name="serializedXml" />.
        /// </summary>
        /// <param name="accessControlSystemManager">A given <see cref="AccessControlSystemManager" />.</param>
        /// <param name="serializedXml">
        ///     Serialized XML representing an <see cref="ACConfiguration" />. Could be an empty string but not <c>null</c>.
        /// </param>
        internal AccessControlSystemConfiguration(AccessControlSystemManager accessControlSystemManager, string serializedXml)
            : this(accessControlSystemManager, serializedXml, new Sha1ProviderStrategy())
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="AccessControlSystemConfiguration" /> class with a given
        ///     <paramref name="accessControlSystemManager" />, <paramref name="serializedXml" /> and
        ///     <paramref name="guidProviderStrategy" />.
        /// </summary>
        /// <param name="accessControlSystemManager">A given <see cref="AccessControlSystemManager" />.</param>
        /// <param name="serializedXml">
        ///     Serialized XML representing an <see cref="ACConfiguration" />. Could be an empty string but not <c>null</c>.
        /// </param>
        /// <param name="guidProviderStrategy">A given <see cref="IGuidProviderStrategy" />.</param>
        internal AccessControlSystemConfiguration(AccessControlSystemManager accessControlSystemManager, string serializedXml, IGuidProviderStrategy guidProviderStrategy)
            : this(accessControlSystemManager)
        {
            // The check comes before any parsing, so a null strategy fails before the XML is
            // touched.
            if (guidProviderStrategy == null) throw new ArgumentNullException("guidProviderStrategy");

            var acConfiguration = ACConfigurationHelper.CreateACConfiguration(serializedXml);

            // The strategy is assigned before SetAcConfiguration, because AddACElement uses it to
            // generate every id. Reordering these steps would generate the ids with the default
            // strategy.
            GuidProviderStrategy = guidProviderStrategy;

            // A null result leaves the configuration empty and is not treated as an error.
            if (acConfiguration != null)
            {
                SetAcConfiguration(acConfiguration);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        ///     Sets the <see cref="ACConfiguration" />.
        /// </summary>
        /// <param name="acConfiguration">Holds its content.</param>
        /// <exception cref="ArgumentNullException">Thrown if <paramref name="acConfiguration" /> is <c>null</c>.</exception>
        public void SetAcConfiguration(ACConfiguration acConfiguration)
        {
            // Null is rejected before the lock is taken, so the current contents stay intact.
            if (acConfiguration == null) throw new ArgumentNullException("acConfiguration");

            // Everything is cleared and rebuilt under a single lock, so readers never see a
            // half-built mix of old and new elements. If AddACElement throws partway, for example
            // on a duplicate external id or a duplicate generated Guid, the maps are left partly
            // filled.
            lock (this)
            {
                _acElementIdToACElementDictionary.Clear();
                _acElementIdToAccessControlElementIdDictionary.Clear();
                _accessControlElementIdToACElementIdDictionary.Clear();
                _accessControlElementIdToAccessControlElementDictionary.Clear();
                _accessControlElementIdToIntegrationItemDictionary.Clear();
                _parentIdToChildren.Clear();

                // The timestamp is kept only so GetAcConfiguration can rebuild an equivalent
                // ACConfiguration.
                _configurationTimestamp = acConfiguration.Timestamp;

                foreach (ACElement acElement in acConfiguration.ACElements)
                {
                    AddACElement(acElement);
                }

                // Integration items need every element already registered, because they index
                // _acElementIdToAccessControlElementIdDictionary directly and would throw on a
                // missing id.
                BuildIntegrationItems();
            }
        }

        /// <summary>
        ///     Gets the <see cref="ACConfiguration" />.
        /// </summary>
        /// <returns>The created <see cref="ACConfiguration" />. Could be <c>null</c> if the creation failed.</returns>
        public ACConfiguration GetAcConfiguration()
        {
            lock (this)
            {
                // An empty configuration returns null without trying to build an ACConfiguration.
                if (IsEmpty()) return null;

                try
                {
                    // The dictionary order of the values is passed through, so the original
                    // element order is not guaranteed.
                    return ACConfiguration.CreateACConfiguration(_configurationTimestamp, _acElementIdToACElementDictionary.Values);
                }
                catch (ACConfigurationException)
                {
                }

                // A build failure is swallowed and reported as null, the same result as an empty
                // configuration.
                return null;
            }
        }

        /// <summary>
        ///     Can be used to determine, if the configuration is set or not.
        /// </summary>
        /// <returns><c>true</c>, if the configuration is empty, otherwise <c>false</c>.</returns>
        public bool IsEmpty()
        {
            return !_acElementIdToAccessControlElementIdDictionary.Any();
        }

        /// <summary>
        ///     Serializes the content of the configuration.
        /// </summary>
        /// <returns>A <see cref="ACConfigurationSerializeData" /> containing the serialized XML.</returns>
        internal ACConfigurationSerializeData SerializeData()
        {
            lock (this)
            {
                // GetAcConfiguration can still return null on a build failure, and that null is
                // passed on to SerializeData.
                return IsEmpty() ? null : ACConfigurationHelper.SerializeData(GetAcConfiguration());
            }
        }

        /// <summary>
        ///     Gets a specific <see cref="AccessControlElement" /> for a given <paramref name="id" />.
        /// </summary>
        /// <param name="id">Used to get the <see cref="AccessControlElement" />.</param>
        /// <returns>A specific <see cref="AccessControlElement" />. Could be <c>null</c>.</returns>
        internal AccessControlElement GetAccessControlElement(Guid id)
        {
            lock (this)
            {
                return LookupAccessControlElement(id);
            }
        }

        /// <summary>
        ///     Gets a specific <see cref="AccessControlElement" /> for a given <paramref name="externalId" />.
        /// </summary>
        /// <param name="externalId">Used to get the <see cref="AccessControlElement" />.</param>
        /// <returns>A specific <see cref="AccessControlElement" />. Could be <c>null</c>.</returns>
        internal AccessControlElement GetAccessControlElement(string externalId)
        {
            lock (this)
            {
                return LookupAccessControlElement(externalId);
            }
        }

        /// <summary>
        ///     Gets all known <see cref="AccessControlElement" />s.
        /// </summary>
        /// <returns>All known <see cref="AccessControlElement" />s.</returns>
        internal IEnumerable<AccessControlElement> GetAccessControlElements()
        {
            lock (this)
            {
                // A copy is returned, so callers can enumerate it while SetAcConfiguration clears
                // the dictionaries.
                return new List<AccessControlElement>(_accessControlElementIdToAccessControlElementDictionary.Values.ToArray());
            }
        }

        /// <summary>
        ///     Gets all known <see cref="AccessControlElement" />s of a certain <paramref name="itemType" />.
        /// </summary>
        /// <param name="itemType">The type which should be returned.</param>
        /// <returns>All known <see cref="AccessControlElement" />s of a the given <paramref name="itemType" />.</returns>
        internal IEnumerable<AccessControlElement> GetAccessControlElements(Type itemType)
        {
            lock (this)
            {
                var result = new List<AccessControlElement>();

                foreach (var value in _accessControlElementIdToAccessControlElementDictionary.Values)
                {
                    // Matches the exact type and any subclass. Interfaces match only through the
                    // equality test, so passing an interface type returns nothing unless the
                    // element's runtime type is that interface.
                    if (itemType == value.GetType() || value.GetType().IsSubclassOf(itemType))
                    {
                        result.Add(value);
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the external ID of the <see cref="AccessControlElement" />.
        /// </summary>
        /// <param name="accessControlElement">The <see cref="AccessControlElement" />.</param>
        /// <returns>The external ID of the <see cref="AccessControlElement" />. Could be an empty string.</returns>
        internal string GetExternalId(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                // Unknown ids give an empty string, not null.
                return _accessControlElementIdToACElementIdDictionary.TryGetValue(accessControlElement.Id, out var acElementId) ? acElementId : string.Empty;
            }
        }

        /// <summary>
        ///     Gets the external ID of the <see cref="AccessControlElement" />.
        /// </summary>
        /// <param name="accessControlElementId">The <see cref="AccessControlElement" /> ID.</param>
        /// <returns>The external ID of the <see cref="AccessControlElement" />. Could be an empty string.</returns>
        internal string GetExternalId(Guid accessControlElementId)
        {
            lock (this)
            {
                return _accessControlElementIdToACElementIdDictionary.TryGetValue(accessControlElementId, out var acElementId) ? acElementId : string.Empty;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" /> name.
        /// </summary>
        /// <param name="accessControlElement">The given <see cref="AccessControlElement" />.</param>
        /// <returns>The <see cref="AccessControlElement" /> name. Could be an empty string.</returns>
        internal string GetName(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                var result = LookupACElement(accessControlElement.Id);
                if (result != null)
                {
                    return result.Name;
                }

                return string.Empty;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" /> icon key.
        /// </summary>
        /// <param name="accessControlElement">The given <see cref="AccessControlElement" />.</param>
        /// <returns>The <see cref="AccessControlElement" /> icon key.</returns>
        internal Guid GetIconKey(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                var result = LookupACElement(accessControlElement.Id);
                if (result != null)
                {
                    // This resolves to the private ACElement overload, not a recursive call.
                    return GetIconKey(result);
                }

                return IconHandler.GetUnspecifiedIconKey();
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" /> icon.
        /// </summary>
        /// <param name="accessControlElement">The given <see cref="AccessControlElement" />.</param>
        /// <returns>The <see cref="AccessControlElement" /> icon.</returns>
        internal Icon GetIcon(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                var result = LookupACElement(accessControlElement.Id);
                if (result != null)
                {
                    return GetIcon(result);
                }

                return IconHandler.GetUnspecifiedIcon();
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" /> icon bitmap.
        /// </summary>
        /// <param name="accessControlElement">The given <see cref="AccessControlElement" />.</param>
        /// <returns>The <see cref="AccessControlElement" /> icon bitmap. Could be <c>null</c>.</returns>
        internal Bitmap GetIconBitmap(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                var result = LookupACElement(accessControlElement.Id);
                // When the id is unknown, null is returned.
                return result != null ? GetIconBitmap(result) : null;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" /> properties.
        /// </summary>
        /// <param name="accessControlElement">The given <see cref="AccessControlElement" />.</param>
        /// <returns>The <see cref="AccessControlElement" /> properties. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<Platform.Data.Property> GetProperties(AccessControlElement accessControlElement)
        {
            lock (this)
            {
                var acElement = LookupACElement(accessControlElement.Id);
                if (acElement != null && acElement.Properties != null)
                {
                    return PropertyConverter.ToProperties(acElement.Properties);
                }

                return new Property[0];
            }
        }

        /// <summary>
        ///     Gets the specific <see cref="AccessControlType" />.
        /// </summary>
        /// <param name="accessControlInstance">The <see cref="AccessControlInstance" />.</param>
        /// <returns>The specific <see cref="AccessControlType" />. Could be <c>null</c>, if invalid input was given.</returns>
        internal AccessControlType GetAccessControlType(AccessControlInstance accessControlInstance)
        {
            lock (this)
            {
                ACInstance acInstance = LookupACElement(accessControlInstance.Id) as ACInstance;
                if (acInstance != null)
                {
                    // Resolves the instance's type through its external InstanceTypeId. The result
                    // is null if that id is unknown or refers to something that is not a type.
                    return LookupAccessControlElement(acInstance.InstanceTypeId) as AccessControlType;
                }

                return null;
            }
        }

        /// <summary>
        ///     Gets the supported <see cref="AccessControlCommandType" />s for a given
        ///     <paramref name="accessControlOperationableInstance" />.
        /// </summary>
        /// <param name="accessControlOperationableInstance">The given <see cref="AccessControlOperationableInstance" />.</param>
        /// <returns>The supported <see cref="AccessControlCommandType" />s. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<AccessControlCommandType> GetSupportedAccessControlCommandTypes(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            lock (this)
            {
                var result = new List<AccessControlCommandType>();

                ACOperationableInstance acOperationableInstance = LookupACElement(accessControlOperationableInstance.Id) as ACOperationableInstance;
                if (acOperationableInstance != null)
                {
                    // The type comes from the element itself, not from the ACElement. The cast
                    // throws if that type is not operationable.
                    result = GetAccessControlCommandTypes((AccessControlOperationableType)accessControlOperationableInstance.AccessControlType).ToList();

                    // Each unsupported id removes at most one matching command type. The break is
                    // required because removing an item while the foreach continues would throw.
                    foreach (string unsupportedCommandTypeId in acOperationableInstance.UnsupportedCommandTypeIds)
                    {
                        foreach (AccessControlCommandType accessControlCommandType in result)
                        {
                            if (accessControlCommandType.ExternalId == unsupportedCommandTypeId)
                            {
                                result.Remove(accessControlCommandType);
                                break;
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the possible <see cref="AccessControlCommandType" />s for a given
        ///     <paramref name="accessControlOperationableType" />.
        /// </summary>
        /// <param name="accessControlOperationableType">The given <see cref="AccessControlOperationableType" />.</param>
        /// <returns>The possible <see cref="AccessControlCommandType" />s. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<AccessControlCommandType> GetAccessControlCommandTypes(AccessControlOperationableType accessControlOperationableType)
        {
            lock (this)
            {
                var result = new List<AccessControlCommandType>();

                ACOperationableType acOperationableType = LookupACElement(accessControlOperationableType.Id) as ACOperationableType;
                if (acOperationableType != null && acOperationableType.CommandTypeIds != null)
                {
                    foreach (string commandTypeId in acOperationableType.CommandTypeIds)
                    {
                        // Ids that are unknown, or that resolve to a different element kind, are
                        // skipped without error.
                        AccessControlCommandType accessControlCommandType = (LookupAccessControlElement(commandTypeId)) as AccessControlCommandType;
                        if (accessControlCommandType != null)
                        {
                            result.Add(accessControlCommandType);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the possible <see cref="AccessControlEventType" />s for a given
        ///     <paramref name="accessControlOperationableType" />.
        /// </summary>
        /// <param name="accessControlOperationableType">The given <see cref="AccessControlOperationableType" />.</param>
        /// <returns>The possible <see cref="AccessControlEventType" />s. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<AccessControlEventType> GetAccessControlEventTypes(AccessControlOperationableType accessControlOperationableType)
        {
            lock (this)
            {
                var result = new List<AccessControlEventType>();

                ACOperationableType acOperationableType = LookupACElement(accessControlOperationableType.Id) as ACOperationableType;
                if (acOperationableType != null && acOperationableType.EventTypeIds != null)
                {
                    // The variable name says command, but these are event type ids.
                    foreach (string commandTypeId in acOperationableType.EventTypeIds)
                    {
                        AccessControlEventType accessControlEventType = (LookupAccessControlElement(commandTypeId)) as AccessControlEventType;
                        if (accessControlEventType != null)
                        {
                            result.Add(accessControlEventType);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Computes the report if an <see cref="AccessControlUnit"/> conforms to the licensing constraints.
        /// </summary>
        /// <param name="accessControlUnits">List of <see cref="AccessControlUnit"/> to report state.</param>
        /// <param name="availableLicenses">The number of available licenses left, negative if the system is over licensed.</param>
        internal void ComputeAccessControlUnitEnabledState(IEnumerable<AccessControlUnit> accessControlUnits, int availableLicenses)
        {
            // Unlike the other members, this method takes no lock.
            var availableLicensesLeft = availableLicenses;
            foreach (AccessControlUnit accessControlUnit in accessControlUnits)
            {
                ACOperationableInstance acOperationableInstance = LookupACElement(accessControlUnit.Id) as ACOperationableInstance;
                if (acOperationableInstance != null)
                {
                    // If the unit is enabled but the license constraint says it is not, then
                    // indicate that there is one more license available.
                    if (accessControlUnit.Enabled && !acOperationableInstance.IsEnabled)
                    {
                        availableLicensesLeft++;
                    }
                    // if the unit is not enabled but the license constraint says it is, then
                    // indicate that there is one less available license.
                    else if (!accessControlUnit.Enabled && acOperationableInstance.IsEnabled)
                    {
                        availableLicensesLeft--;
                    }

                    // Indicate the state from the license constraint.
                    accessControlUnit.Enabled = acOperationableInstance.IsEnabled;
                }
            }

            // If there is a net change that is negative, then we have been disabling more units than
            // we were licensed for, and hence indicate that a re-calculation must occur.
            if (availableLicensesLeft < 0)
            {
                // Re-calculate the ones we need to disable.
                var enabledUnits = accessControlUnits.Where(x => x.Enabled).ToList();
                // The last |n| enabled units in enumeration order are disabled. For example, with
                // 5 enabled units and a balance of -2, Skip(3) disables the 4th and 5th. If the
                // deficit exceeds the count, Max clamps the skip to 0 and every unit is disabled.
                // The input sequence is enumerated a second time here.
                foreach (var acUnit in enabledUnits.Skip(Math.Max(0, enabledUnits.Count - Math.Abs(availableLicensesLeft))))
                {
                    acUnit.Enabled = false;
                }
            }
        }

        /// <summary>
        ///     Gets the possible <see cref="AccessControlStateType" />s for a given
        ///     <paramref name="accessControlOperationableType" />.
        /// </summary>
        /// <param name="accessControlOperationableType">The given <see cref="AccessControlOperationableType" />.</param>
        /// <returns>The possible <see cref="AccessControlStateType" />. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<AccessControlStateType> GetAccessControlStateTypes(AccessControlOperationableType accessControlOperationableType)
        {
            lock (this)
            {
                var result = new List<AccessControlStateType>();

                ACOperationableType acOperationableType = LookupACElement(accessControlOperationableType.Id) as ACOperationableType;
                if (acOperationableType != null && acOperationableType.StateTypeIds != null)
                {
                    foreach (string stateTypeId in acOperationableType.StateTypeIds)
                    {
                        AccessControlStateType accessControlStateType = (LookupAccessControlElement(stateTypeId)) as AccessControlStateType;
                        if (accessControlStateType != null)
                        {
                            result.Add(accessControlStateType);
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the possible <see cref="Category" />s for a given <paramref name="accessControlType" />.
        /// </summary>
        /// <param name="accessControlType">The given <see cref="AccessControlType" />.</param>
        /// <returns>The possible <see cref="Category" />s. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<Category> GetTypeCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                var result = new List<Category>();

                ACType acType = LookupACElement(accessControlType.Id) as ACType;
                if (acType != null && acType.Categories != null)
                {
                    // Only categories registered for this plugin and element type are considered.
                    // Built-in categories match on BuiltInId and plugin categories on ExternalId
                    // against the configured list, and any other category kind is ignored.
                    foreach (var category in CategoryHandler.GetCategories(accessControlType.AccessControlSystemManager.PluginId, accessControlType.GetType()))
                    {
                        if (category is BuiltInCategory)
                        {
                            if (acType.Categories.Contains(((BuiltInCategory) category).BuiltInId))
                            {
                                result.Add(category);
                            }
                        }
                        else if (category is PluginCategory)
                        {
                            if (acType.Categories.Contains(((PluginCategory) category).ExternalId))
                            {
                                result.Add(category);
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        ///     Gets the parent <see cref="AccessControlUnit" />of a given <paramref name="accessControlUnit" />.
        /// </summary>
        /// <param name="accessControlUnit">The <see cref="AccessControlUnit" />.</param>
        /// <returns>The parent <see cref="AccessControlUnit" />. Could be <c>null</c>.</returns>
        internal AccessControlUnit GetParentAccessControlUnit(AccessControlUnit accessControlUnit)
        {
            lock (this)
            {
                ACUnit acUnit = LookupACElement(accessControlUnit.Id) as ACUnit;
                // Whitespace-only parent ids mean a root unit. The result is null if the parent id
                // is not a known unit.
                if (acUnit != null && !string.IsNullOrWhiteSpace(acUnit.ParentUnitId))
                {
                    return LookupAccessControlElement(acUnit.ParentUnitId) as AccessControlUnit;
                }

                return null;
            }
        }

        /// <summary>
        ///     Gets the children <see cref="AccessControlUnit" />s of a given <paramref name="accessControlUnit" />.
        /// </summary>
        /// <param name="accessControlUnit">The <see cref="AccessControlUnit" />.</param>
        /// <returns>The children <see cref="AccessControlUnit" />s. Could be an <c>empty list</c>.</returns>
        internal IEnumerable<AccessControlUnit> GetChildAccessControlUnits(AccessControlUnit accessControlUnit)
        {
            lock (this)
            {
                var acUnit = LookupACElement(accessControlUnit.Id) as ACUnit;
                if (acUnit == null)
                    return Enumerable.Empty<AccessControlUnit>();

                // Keyed by the unit's external id. The stored list itself is returned, not a copy,
                // so callers must not modify it.
                if (!_parentIdToChildren.TryGetValue(acUnit.Id, out var result))
                    return Enumerable.Empty<AccessControlUnit>();

                return result;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlUnit" />'s <see cref="PositioningInformation" />.
        /// </summary>
        /// <param name="accessControlUnit">The <see cref="AccessControlUnit" />.</param>
        /// <returns>The <see cref="AccessControlUnit" />'s <see cref="PositioningInformation" />. Could be <c>null</c>.</returns>
        internal PositioningInformation GetAccessControlUnitPosition(AccessControlUnit accessControlUnit)
        {
            lock (this)
            {
                var acUnit = LookupACElement(accessControlUnit.Id) as ACUnit;
                if (acUnit == null)
                    return null;

                // Without a GIS point the position is (0, 0), which cannot be told apart from a
                // real point at that location.
                double latitude = 0.0;
                double longitude = 0.0;

                if (!string.IsNullOrEmpty(acUnit.GisPoint))
                {
                    // find latitude and longitude from given information
                    var position = acUnit.GisPoint.Split(',');
                    latitude = Convert.ToDouble(position[0].Trim(), CultureInfo.InvariantCulture);
                    longitude = Convert.ToDouble(position[1].Trim(), CultureInfo.InvariantCulture);
                }
                
                // Altitude and the remaining components are always zero.
                return new PositioningInformation(latitude, longitude, 0.0, 0.0, 0.0);
            }
        }

        /// <summary>
        ///     Sets the <see cref="AccessControlUnit" />'s <see cref="PositioningInformation" />.
        /// </summary>
        /// <param name="accessControlUnit">The <see cref="AccessControlUnit" />.</param>
        /// <param name="positioningInformation">The <see cref="PositioningInformation" />.</param>
        internal void SetAccessControlUnitPosition(AccessControlUnit accessControlUnit, PositioningInformation positioningInformation)
        {
            lock (this)
            {
                var acUnit = LookupACElement(accessControlUnit.Id) as ACUnit;
                if (acUnit != null)
                {
                    // Only latitude and longitude are kept, and the change goes into the stored
                    // ACElement, so later serialization includes it.
                    acUnit.SetPosition(positioningInformation.Latitude, positioningInformation.Longitude);
                }
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlElement" />'s order.
        /// </summary>
        /// <param name="accessControlCommandType">The given <see cref="AccessControlCommandType" />.</param>
        /// <returns>The <see cref="AccessControlElement" />'s order. If not found, result equals 0.</returns>
        internal int GetOrder(AccessControlCommandType accessControlCommandType)
        {
            lock (this)
            {
                ACCommandType acCommandType = LookupACElement(accessControlCommandType.Id) as ACCommandType;
                if (acCommandType != null)
                {
                    return acCommandType.Order;
                }

                return 0;
            }
        }

        /// <summary>
        ///     Gets the <see cref="AccessControlOperationableInstance" />'s integration item
        /// </summary>
        /// <param name="accessControlOperationableInstance">The given <see cref="AccessControlOperationableInstance" />.</param>
        /// <returns>The <see cref="AccessControlOperationableInstance" />'s integration item. Could be <c>null</c>.</returns>
        internal Item GetIntegrationItem(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            lock (this)
            {
                return _accessControlElementIdToIntegrationItemDictionary.TryGetValue(accessControlOperationableInstance.Id, out var result) ? result : null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Takes no lock itself, so callers must hold it. A null id throws.
        /// </summary>
        internal ACElement LookupACElement(string acElementId)
        {
            _acElementIdToACElementDictionary.TryGetValue(acElementId, out var result);
            return result;
        }

        private AccessControlElement LookupAccessControlElement(ACElement acElement)
        {
            if (!_acElementIdToAccessControlElementIdDictionary.TryGetValue(acElement.Id, out var acElementId))
            {
                return null;
            }

            // Relies on the two maps staying in step. A missing Guid here throws rather than
            // returning null.
            return _accessControlElementIdToAccessControlElementDictionary[acElementId];
        }

        private AccessControlElement LookupAccessControlElement(Guid itemId)
        {
            _accessControlElementIdToAccessControlElementDictionary.TryGetValue(itemId, out var result);
            return result;
        }

        /// <summary>
        /// The lock is re-entrant, so calling this from methods that already hold it is fine.
        /// </summary>
        private ACElement LookupACElement(Guid accessControlElementId)
        {
            lock (this)
            {
                return _accessControlElementIdToACElementIdDictionary.TryGetValue(accessControlElementId, out var acElementId)
                           ? _acElementIdToACElementDictionary[acElementId]
                           : null;
            }
        }

        private AccessControlElement LookupAccessControlElement(string elementId)
        {
            lock (this)
            {
                return _acElementIdToAccessControlElementIdDictionary.TryGetValue(elementId, out var acElementId)
                           ? _accessControlElementIdToAccessControlElementDictionary[acElementId]
                           : null;
            }
        }

        private void AddACElement(ACElement acElement)
        {
            // Elements that are neither a type nor an instance keep Guid.Empty. A second such
            // element throws on the duplicate key below.
            Guid accessControlElementId = Guid.Empty;

            if (acElement is ACType)
            {
                // Type ids are scoped by PluginId, so the same type gets the same Guid across
                // every system that uses this plugin.
                accessControlElementId = GenerateAccessControlTypeElementId(acElement.Id, GuidProviderStrategy);
            }
            else if (acElement is ACInstance)
            {
                // Instance ids are scoped by the system manager's Id, so identical external ids in
                // different systems map to different Guids.
                accessControlElementId = GenerateAccessControlInstanceElementId(acElement.Id, GuidProviderStrategy);
            }

            // Duplicate external ids or Guid collisions throw ArgumentException here or on the
            // next two lines, leaving the earlier maps partly filled.
            _accessControlElementIdToACElementIdDictionary.Add(accessControlElementId, acElement.Id);
            _acElementIdToAccessControlElementIdDictionary.Add(acElement.Id, accessControlElementId);
            _acElementIdToACElementDictionary.Add(acElement.Id, acElement);

            // This can produce null for unhandled element kinds, and null is stored as is.
            var accessControlElement = BuildAccessControlElement(accessControlElementId, acElement);

            _accessControlElementIdToAccessControlElementDictionary.Add(accessControlElementId, accessControlElement);
            BuildChildrenDictionary(acElement, accessControlElement);
        }

        private void BuildChildrenDictionary(ACElement acElement, AccessControlElement accessControlElement)
        {
            ACUnit childAcUnit = acElement as ACUnit;
            AccessControlUnit childAccessControlUnit = accessControlElement as AccessControlUnit;

            // Only units whose ACElement is an ACUnit with a non-null parent id are indexed. An
            // empty or whitespace parent id is still indexed here, although the tree builder
            // treats it as a root.
            if (childAcUnit?.ParentUnitId == null || childAccessControlUnit == null)
                return;

            if (!_parentIdToChildren.TryGetValue(childAcUnit.ParentUnitId, out var childrenList))
            {
                childrenList = new List<AccessControlUnit>();
                _parentIdToChildren.Add(childAcUnit.ParentUnitId, childrenList);
            }
            childrenList.Add(childAccessControlUnit);
        }

        private IEnumerable<ACElement> GetACElements(Type acElementType)
        {
            List<ACElement> result = new List<ACElement>();

            foreach (ACElement acElement in _acElementIdToACElementDictionary.Values)
            {
                if (acElementType == acElement.GetType() || acElement.GetType().IsSubclassOf(acElementType))
                {
                    result.Add(acElement);
                }
            }

            return result;
        }

        private Icon GetIcon(ACElement acElement)
        {
            return IconHandler.GetIcon(_accessControlSystemManager.PluginId, acElement.IconKey);
        }

        private Guid GetIconKey(ACElement acElement)
        {
            // A null IconKey becomes an empty string. GetIcon above passes it through unchanged.
            return IconHandler.GetIconKey(_accessControlSystemManager.PluginId, acElement.IconKey ?? string.Empty);
        }

        internal Bitmap GetIconBitmap(ACElement acElement)
        {
            return IconHandler.GetIconBitmap(_accessControlSystemManager.PluginId, acElement.IconKey ?? string.Empty);
        }

        private AccessControlElement BuildAccessControlElement(Guid id, ACElement acElement)
        {
            AccessControlElement result = null;

            // These are separate ifs, not else-ifs, so the last matching check wins. Reordering
            // them changes the result for an element that derives from more than one of these
            // classes.
            if (acElement is ACUnitType)
            {
                result = new AccessControlUnitType(id, _accessControlSystemManager);
            }

            if (acElement is ACServerType)
            {
                result = new AccessControlServerType(id, _accessControlSystemManager);
            }

            if (acElement is ACStateType)
            {
                result = new AccessControlStateType(id, _accessControlSystemManager);
            }

            if (acElement is ACCommandType)
            {
                result = new AccessControlCommandType(id, _accessControlSystemManager);
            }

            if (acElement is ACEventType)
            {
                result = new AccessControlEventType(id, _accessControlSystemManager);
            }

            if (acElement is ACServer)
            {
                result = new AccessControlServer(id, _accessControlSystemManager);
            }

            if (acElement is ACUnit)
            {
                result = new AccessControlUnit(id, _accessControlSystemManager);
            }

            if (acElement is ACZoneType)
            {
                result = new AccessControlZoneType(id, _accessControlSystemManager);
            }

            if (acElement is ACZone)
            {
                result = new AccessControlZone(id, _accessControlSystemManager);
            }

            return result;
        }

        private Guid GenerateAccessControlTypeElementId(string elementId, IGuidProviderStrategy guidProviderStrategy)
        {
            return guidProviderStrategy.Create(_accessControlSystemManager.PluginId, elementId);
        }

        private Guid GenerateAccessControlInstanceElementId(string elementId, IGuidProviderStrategy guidProviderStrategy)
        {
            return guidProviderStrategy.Create(_accessControlSystemManager.Id, elementId);
        }

        private void BuildIntegrationItems()
        {
            // Every item shares this one server id, keyed by the system manager's Id.
            ServerId serverId = new ServerId("AC", "Access Control", 0, _accessControlSystemManager.Id);

            //Unit = Child item with parent item, come to this dict afterwards
            Dictionary<string, HashSet<ACUnit>> parentIdToChildren = new Dictionary<string, HashSet<ACUnit>>();
            // Units whose parent id names no existing unit are never reached from a root and get
            // no integration item.
            HashSet<ACUnit> parentUnits = new HashSet<ACUnit>();

            foreach (ACUnit unit in GetACElements(typeof(ACUnit)))
            {
                // 1. if it does not have parent, add it directly to parentUnits
                if (string.IsNullOrWhiteSpace(unit.ParentUnitId))
                {
                    parentUnits.Add(unit);
                }
                // 2. if it does have a parent, add it to the parent's unit list
                else
                {
                    // HashSet removes a duplicate reference to the same unit object.
                    if (parentIdToChildren.TryGetValue(unit.ParentUnitId, out var unitsList))
                    {
                        unitsList.Add(unit);
                    }
                    else
                    {
                        // 3. if the parent does not exist in the dict, add both of them in the dict(Dict(Parent ID, Child A), Dict(Parent ID, Child B)...)
                        unitsList = new HashSet<ACUnit> {unit};
                        parentIdToChildren.Add(unit.ParentUnitId, unitsList);
                    }
                }
            }

            foreach (ACServer server in GetACElements(typeof(ACServer)))
            {
                // Create AccessControlIntegrationItem (AccessControlServiceItem).
                AccessControlIntegrationItem integrationItemService = new AccessControlIntegrationItem(serverId, null, _acElementIdToAccessControlElementIdDictionary[server.Id], _accessControlSystemManager.Name, FolderType.No, AccessControlKind.AccessControlServerKind, this);
                integrationItemService.Icon = GetIconBitmap(server);
                integrationItemService.MapIconKey = GetIconKey(server);

                List<Item> unitItems = new List<Item>();

                // The group folder gets no entry in the item dictionary. It holds every root unit,
                // so each server's subtree builds the full unit tree again.
                AccessControlIntegrationItem integrationItem = new AccessControlIntegrationItem(serverId, integrationItemService, AccessControlKind.AccessControlUnitKind,
                    Strings.AccessControlUnitGroupName, FolderType.UserDefined, AccessControlKind.AccessControlUnitKind, this);
                // Create AccessControlIntegrationItem (AccessControlUnitGroup).
                integrationItem.SetChildren(BuildUnitIntegrationItemsRecursively(serverId, integrationItem, null, parentUnits, parentIdToChildren));

                unitItems.Add(integrationItem);
                integrationItemService.SetChildren(unitItems);

                // With more than one server, the units under a later server repeat the Guids
                // already added, and the later items replace the earlier entries.
                _accessControlElementIdToIntegrationItemDictionary.Add(integrationItemService.FQID.ObjectId, integrationItemService);
            }
        }

        private List<Item> BuildUnitIntegrationItemsRecursively(ServerId serverId, AccessControlIntegrationItem parentItem, ACElement parentACElement, IEnumerable<ACUnit> units, Dictionary<string, HashSet<ACUnit>> parentIdToChildrenMap)
        {
            List<Item> itemList = new List<Item>();

            foreach (var unit in units)
            {
                // Each unit item uses the unit's generated Guid as its object id, which links it
                // to GetIntegrationItem.
                AccessControlIntegrationItem integrationItem = new AccessControlIntegrationItem(serverId, parentItem, _acElementIdToAccessControlElementIdDictionary[unit.Id], unit.Name, FolderType.No, AccessControlKind.AccessControlUnitKind, this);
                integrationItem.Icon = GetIconBitmap(unit);
                integrationItem.MapIconKey = GetIconKey(unit);

                // A unit with no children gets an empty set, which ends the recursion. A cycle in
                // parent ids has no root unit, so it is never visited.
                if (!parentIdToChildrenMap.TryGetValue(unit.Id, out var unitSubsToAdd))
                {
                    unitSubsToAdd = new HashSet<ACUnit>();
                }

                integrationItem.SetChildren(BuildUnitIntegrationItemsRecursively(serverId, integrationItem, unit, unitSubsToAdd, parentIdToChildrenMap));
                // The item is registered after its children, so child entries exist first. A
                // duplicate Guid replaces the earlier entry.
                _accessControlElementIdToIntegrationItemDictionary[integrationItem.FQID.ObjectId] = integrationItem;
                itemList.Add(integrationItem);
            }

            return itemList;
        }

        #endregion
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.Data;
using AccessControlServer = VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlServer;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem
{
    /// <summary>
    /// Manages a access control system.
    /// </summary>
    public class AccessControlSystemManager
    {

        private AccessControlSystemConfiguration _accessControlSystemConfiguration;
        internal AccessControlSystemConfiguration AccessControlSystemConfiguration { get { return _accessControlSystemConfiguration; } }
        private AccessControlCategoryMappingConfiguration _accessControlCategoryMappingConfiguration;
        internal AccessControlCategoryMappingConfiguration AccessControlCategoryMappingConfiguration { get { return _accessControlCategoryMappingConfiguration; } }
        private AccessControlSurveillanceItemMappingConfiguration _accessControlSurveillanceItemMappingConfiguration;
        internal AccessControlSurveillanceItemMappingConfiguration AccessControlSurveillanceItemMappingConfiguration { get { return _accessControlSurveillanceItemMappingConfiguration; } }
        private AccessControlOperationableInstanceConfiguration _accessControlOperationableInstanceConfiguration;
        internal AccessControlOperationableInstanceConfiguration AccessControlOperationableInstanceConfiguration { get { return _accessControlOperationableInstanceConfiguration; } }
        private AccessControlRuleConfiguration _accessControlRuleConfiguration;
        internal AccessControlRuleConfiguration AccessControlRuleConfiguration { get { return _accessControlRuleConfiguration; } }
        /// <summary>
        /// Unique Id for the instance - stored in config server
        /// </summary>
        public Guid Id { get; private set; }
        /// <summary>
        /// Name of the instance
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Description of the instance
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Unique Id for the plugin owning this instance
        /// </summary>
        public Guid PluginId { get; private set; }
        /// <summary>
        /// Enable/disable personalized login.
        /// </summary>
        public bool PersonalizedLoginEnabled { get; set; }
        /// <summary>
        /// A collection of properties set by administrator for this system
        /// </summary>
        public IEnumerable<Property> Properties { get; private set; }
        /// <summary>
        /// Whether or not providers for this manager instance is running
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Access control licenses holder.
        /// </summary>
        public AccessControlLicenseManager AccessControlLicenseManager { get; internal set; }

      
        private IGuidProviderStrategy GuidProviderStrategy { get; } = new Sha1ProviderStrategy();

        /// <summary>
        /// Create a new instance of an access control system for a plugin.
        /// </summary>
        /// <param name="id">The unique id of the system</param>
        /// <param name="name">The name of the system</param>
        /// <param name="pluginId">The unique id of the Plugin owning this system</param>
        /// <param name="properties">Properties for the system</param>
        public AccessControlSystemManager(Guid id, string name, Guid pluginId, IEnumerable<Property> properties)
        {
            this.Id = id;
            this.Name = name;
            this.Description = "";
            this.PluginId = pluginId;
            this.Properties = properties;
            this._accessControlSystemConfiguration = new AccessControlSystemConfiguration(this);
            this._accessControlCategoryMappingConfiguration = new AccessControlCategoryMappingConfiguration(this);
            this._accessControlSurveillanceItemMappingConfiguration =
                new AccessControlSurveillanceItemMappingConfiguration();
            this._accessControlOperationableInstanceConfiguration =
                new AccessControlOperationableInstanceConfiguration();
            this._accessControlRuleConfiguration = new AccessControlRuleConfiguration();
            this.Enabled = false;
        }

        /// <summary>
        /// Create a new instance of an access control system <see cref="AccessControlSystemManager"/> based on serialized configuration string.
        /// </summary>
        /// <param name="id">The id of the new instance</param>
        /// <param name="serializedConfiguration">Configuration in a format as returned by <see cref="SerializeAccessControlSystem"/> operation.</param>
        public AccessControlSystemManager(Guid id, string serializedConfiguration) : this(id, string.Empty, Guid.Empty, new List<Property>())
        {
            Update(serializedConfiguration);
        }

        /// <summary>
        /// Create a new instance of an access control system <see cref="AccessControlSystemManager"/> based on serialized configuration string.
        /// </summary>
        /// <param name="id">The id of the new instance</param>
        /// <param name="serializedConfiguration">Configuration in a format as returned by <see cref="SerializeAccessControlSystem"/> operation.</param>
        /// <param name="guidProviderStrategy">Strategy for obtaining global unique IDs.</param>
        public AccessControlSystemManager(Guid id, string serializedConfiguration, IGuidProviderStrategy guidProviderStrategy) : this(id, string.Empty, Guid.Empty, new List<Property>())
        {
            GuidProviderStrategy = guidProviderStrategy;
            Update(serializedConfiguration);
        }

        /// <summary>
        /// Create a new instance of an access control system <see cref="AccessControlSystemManager"/> based on serialized configuration string and access control license manager.
        /// </summary>
        /// <param name="id">The id of the new instance</param>
        /// <param name="serializedConfiguration">Configuration in a format as returned by <see cref="SerializeAccessControlSystem"/> operation.</param>
        /// <param name="licenseManager">Access control licenses holder.</param>
        public AccessControlSystemManager(Guid id, string serializedConfiguration, AccessControlLicenseManager licenseManager)
            : this(id, serializedConfiguration)
        {
            AccessControlLicenseManager = licenseManager;
        }

        /// <summary>
        /// Update the configuration for the access control manager based on a serialized string representing access control configuration
        /// </summary>
        /// <param name="serializedConfiguration">Serialized configuration</param>
        /// <returns>An <see cref="UpdateResult"/> instance with information about which areas were updated due to the operation</returns>
        public UpdateResult Update(string serializedConfiguration)
        {
            var res = new UpdateResult();


            // Deserialization yields null for input it cannot read. In that case nothing on this
            // instance has been changed yet, because the throw comes before any field is assigned.
            var serialized = InternalSerializationClasses.SystemManagerSerializeData.Deserialize(serializedConfiguration);
            if (serialized == null)
                throw new ArgumentException("Configuration could not be deserialized.", nameof(serializedConfiguration));

            // PluginId is overwritten on every update and is never reported in the result, so a
            // change of owning plugin does not by itself make HasProperUpdates true.
            PluginId = serialized.PluginId;
            if (Name != serialized.Name)
            {
                Name = serialized.Name;
                res.NameUpdated = true;
            }
            if (Description != serialized.Description)
            {
                Description = serialized.Description;
                res.DescriptionUpdated = true;
            }
            if (Enabled != serialized.Enabled)
            {
                Enabled = serialized.Enabled;
                res.EnabledUpdated = true;
            }
            if (PersonalizedLoginEnabled != serialized.PersonalizedLoginEnabled)
            {
                PersonalizedLoginEnabled = serialized.PersonalizedLoginEnabled;
                res.PersonalizedLoginEnabledUpdated = true;
            }
            // The changed keys must be computed before Properties is replaced below, because the
            // comparison reads the current list.
            res.ChangedProperties = GetChangedProperties(Properties, serialized.Properties).ToList();
            var newProperties = new List<Property>();
            // Each property is copied into a new Property, so the stored list holds no references
            // to the deserialized objects.
            foreach (var property in serialized.Properties)
            {
                newProperties.Add(new Property()
                {
                    Key = property.Key,
                    Value = property.Value
                });
            }

            Properties = newProperties.ToList();

            // Each configuration area is compared by its serialized string form, and an area is
            // rebuilt only when the strings differ. Two configurations that differ only in how
            // they serialize therefore count as a change.
            var oldACSConfigSerialized = _accessControlSystemConfiguration != null
                ? InternalSerializationClasses.ACConfigurationSerializeData.Serialize(
                    _accessControlSystemConfiguration.SerializeData())
                : null;
            var newACSConfigSerialized =
                InternalSerializationClasses.ACConfigurationSerializeData.Serialize(
                    serialized.AccessControlSystemConfiguration);
            // A null old value can never equal the new serialized string, so a missing
            // configuration is always rebuilt from the new data.
            if (oldACSConfigSerialized != newACSConfigSerialized)
            {
                _accessControlSystemConfiguration =
                    new AccessControlSystemConfiguration(this, newACSConfigSerialized, GuidProviderStrategy);
                res.AccessControlSystemConfigurationUpdated = true;
            }

            var oldCMCSerialized =
                InternalSerializationClasses.CategoryMappingConfigurationSerializeData.Serialize(
                    _accessControlCategoryMappingConfiguration.SerializeData());
            var newCMCSerialized =
                InternalSerializationClasses.CategoryMappingConfigurationSerializeData.Serialize(
                    serialized.AccessControlCategoryMappingConfiguration);


            // The category mappings are rebuilt whenever the system configuration changed, even if
            // their own serialized form did not change. They are built against this manager, so
            // they have to pick up the new system configuration.
            if (res.AccessControlSystemConfigurationUpdated || oldCMCSerialized != newCMCSerialized)
            {
                // Changed event types are worked out from the old mapping before the field is
                // replaced. GetExternalId inside that calculation reads the system configuration,
                // which by this point is already the new one.
                res.ChangedEventTypes =
                    GetChangedEventTypes(_accessControlCategoryMappingConfiguration.SerializeData(),
                        serialized.AccessControlCategoryMappingConfiguration);
                _accessControlCategoryMappingConfiguration =
                    new AccessControlCategoryMappingConfiguration(this, newCMCSerialized);
                res.CategoryMappingConfigurationUpdated = true;
            }

            var oldSIMCSerialized =
                InternalSerializationClasses.SurveillanceItemMappingSerializeData.Serialize(
                    _accessControlSurveillanceItemMappingConfiguration.SerializeData());
            var newSIMCSerialized =
                InternalSerializationClasses.SurveillanceItemMappingSerializeData.Serialize(
                    serialized.AccessControlSurveillanceItemMappingConfiguration);
            if (oldSIMCSerialized != newSIMCSerialized)
            {
                _accessControlSurveillanceItemMappingConfiguration =
                    new AccessControlSurveillanceItemMappingConfiguration(newSIMCSerialized);
                res.SurveillanceItemMappingConfigurationUpdated = true;
            }

            // Operationable instances are compared item by item instead of as a whole string. Only
            // items that are new or whose id/enabled pair changed are returned, so removed items
            // are not reported. If either side is null the result is an empty list, and the
            // configuration is then left as it was.
            res.ChangedOperationableInstances = GetChangedOperationableInstance(_accessControlOperationableInstanceConfiguration.SerializeData().OperationableInstanceConfiguration, serialized.AccessControlOperationableInstanceConfiguration?.OperationableInstanceConfiguration);
            // The configuration is replaced only when at least one item changed. Differences that
            // the id/enabled comparer does not see are ignored.
            if (res.ChangedOperationableInstances.Any())
            {
                var newAccessControlOperationableInstanceConfigurationSerialized =
                    InternalSerializationClasses.OperationableInstanceConfigurationSerializeData.Serialize(
                        serialized.AccessControlOperationableInstanceConfiguration);
                _accessControlOperationableInstanceConfiguration =
                    new AccessControlOperationableInstanceConfiguration(
                        newAccessControlOperationableInstanceConfigurationSerialized);
                res.OperationableInstanceConfigurationUpdated = true;
            }

            var oldRuleConfigurationSerialized =
                InternalSerializationClasses.RuleConfigurationSerializeData.Serialize(
                    _accessControlRuleConfiguration.SerializeData());
            var newRuleConfigurationSerialized =
                InternalSerializationClasses.RuleConfigurationSerializeData.Serialize(
                    serialized.AccessControlRuleConfiguration);
            // Rule changes are detected by the serialized string in the same way as the other
            // areas.
            if (oldRuleConfigurationSerialized != newRuleConfigurationSerialized)
            {
                _accessControlRuleConfiguration = new AccessControlRuleConfiguration(newRuleConfigurationSerialized);
                res.RuleConfigurationUpdated = true;
            }

            return res;
        }

        /// <summary>
        /// This yields one entry for each event type whose "ignored" state flipped. The bool is the
        /// new enabled state, which is the opposite of ignored. Old types that are missing from the
        /// new mapping are skipped, and types that exist only in the new mapping are never visited.
        /// Because this is a lazy iterator, it runs again every time the result is enumerated.
        /// </summary>
        private IEnumerable<Tuple<string, bool>> GetChangedEventTypes(InternalSerializationClasses.CategoryMappingConfigurationSerializeData oldCategoryMappingConfigurationSerializeData, InternalSerializationClasses.CategoryMappingConfigurationSerializeData newCategoryMappingConfigurationSerializeData)
        {
            foreach (var oldItem in oldCategoryMappingConfigurationSerializeData.CategoryMappings)
            {
                var newItem = newCategoryMappingConfigurationSerializeData?.CategoryMappings?.FirstOrDefault(x => x.AccessControlTypeId == oldItem.AccessControlTypeId);
                if (newItem == null)
                    continue;
                // A type counts as ignored if any of its category ids is one of the ignore
                // categories. When CategoryIds is null, the type counts as not ignored.
                var wasIgnored = oldItem.CategoryIds?.Intersect(CategoryHandler.CategoryEventTypesIgnore.Select(x => x.Id))?.Any() ?? false;
                var isIgnored = newItem.CategoryIds?.Intersect(CategoryHandler.CategoryEventTypesIgnore.Select(x => x.Id))?.Any() ?? false;
                if (wasIgnored != isIgnored)
                {
                    // The external id is looked up through the current system configuration at
                    // enumeration time. If the configuration is later replaced, enumerating again
                    // may give different ids.
                    var externalId = AccessControlSystemConfiguration.GetExternalId(newItem.AccessControlTypeId);
                    yield return new Tuple<string, bool>(externalId, !isIgnored);
                }
            }
        }

        private IEnumerable<Tuple<string, bool>> GetChangedOperationableInstance(List<InternalSerializationClasses.OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData> operationableInstanceConfiguration1, List<InternalSerializationClasses.OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData> operationableInstanceConfiguration2)
        {
            if (operationableInstanceConfiguration1 == null || operationableInstanceConfiguration2 == null)
                return new List<Tuple<string, bool>>();

            // Except returns the distinct new items that have no equal old item under the
            // id/enabled comparer. For example, old {A:on, B:on} and new {A:off, B:on, C:on} give
            // (A,false) and (C,true). Like GetChangedEventTypes, this is evaluated lazily.
            return operationableInstanceConfiguration2.Except(operationableInstanceConfiguration1, new OperationableInstanceIdEnabledComparer()).Select(x =>
                new Tuple<string, bool>(AccessControlSystemConfiguration.GetExternalId(x.AccessControlOperationableInstanceId), x.Enabled));
        }

        /// <summary>
        /// Compute state of enabled Access Control units.
        /// </summary>
        /// <param name="accessControlUnits">Access control units.</param>
        /// <param name="availableLicenses">Number of available licenses to be allocated.</param>
        public void ComputeAccessControlUnitEnabledState(IEnumerable<AccessControlUnit> accessControlUnits,
            int availableLicenses)
        {
            AccessControlSystemConfiguration.ComputeAccessControlUnitEnabledState(accessControlUnits,
                availableLicenses);
        }

        /// <summary>
        /// Serializes the object so it can be converted to string and stored at server
        /// </summary>
        /// <returns></returns>
        public string SerializeAccessControlSystem()
        {
            InternalSerializationClasses.SystemManagerSerializeData serializeData = new InternalSerializationClasses.SystemManagerSerializeData();
            serializeData.Name = Name;
            serializeData.Description = Description;
            serializeData.PluginId = PluginId;
            serializeData.Enabled = Enabled;
            serializeData.PersonalizedLoginEnabled = PersonalizedLoginEnabled;
            serializeData.Properties = new List<InternalSerializationClasses.SystemManagerSerializeData.Property>();
            foreach (var property in Properties)
            {
                serializeData.Properties.Add(new InternalSerializationClasses.SystemManagerSerializeData.Property()
                {
                    Key = property.Key,
                    Value = property.Value
                });
            }

            serializeData.AccessControlSystemConfiguration = _accessControlSystemConfiguration.SerializeData();
            serializeData.AccessControlCategoryMappingConfiguration =
                _accessControlCategoryMappingConfiguration.SerializeData();
            serializeData.AccessControlSurveillanceItemMappingConfiguration =
                _accessControlSurveillanceItemMappingConfiguration.SerializeData();
            serializeData.AccessControlOperationableInstanceConfiguration =
                _accessControlOperationableInstanceConfiguration.SerializeData();
            serializeData.AccessControlRuleConfiguration = _accessControlRuleConfiguration.SerializeData();

            return InternalSerializationClasses.SystemManagerSerializeData.Serialize(serializeData);
        }

        /// <summary>
        /// Updates the list of properties for the instance
        /// Should only be used for systems not persisted in the event server yet as otherwise changes will not be updated at the server - until recreated.
        /// </summary>
        /// <param name="properties">The properties to set</param>
        public void SetProperties(IEnumerable<Property> properties)
        {
            Properties = properties;
        }

        /// <summary>
        /// Sets the configuration in the format it is returned by the GetAcConfiguration method.
        /// </summary>
        /// <param name="acConfiguration">The configuration to set.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public void SetAcConfiguration(ACConfiguration acConfiguration)
        {
            if (acConfiguration == null)
                throw new ArgumentNullException(nameof(acConfiguration));

            // After the system configuration changes, the category mapping is rebuilt from its own
            // serialized form. This binds it again against the updated system configuration
            // without changing the mappings themselves.
            _accessControlSystemConfiguration.SetAcConfiguration(acConfiguration);

            var newCMCSerialized =
                InternalSerializationClasses.CategoryMappingConfigurationSerializeData.Serialize(
                    _accessControlCategoryMappingConfiguration.SerializeData());
            _accessControlCategoryMappingConfiguration = new AccessControlCategoryMappingConfiguration(this, newCMCSerialized);
        }

        /// <summary>
        /// Enable to AC Elements (Doors, Cameras and Event types which are fully handled by plugin (initialized just from plugin)).
        /// </summary>
        public void UpdateACElementsWithEnabledState()
        {
            // If AccessControlOperationableInstanceConfiguration were null, the foreach would
            // throw. The "?." guard only applies to the member access, not to the loop.
            foreach (var item in AccessControlOperationableInstanceConfiguration?.GetOperationableInstancesEnabled())
            {
                // Ids that do not resolve to the expected element type are skipped without any
                // error.
                if (GetACElementWithAccessControlElementId(item.Key) is ACOperationableInstance ac)
                    ac.IsEnabled = item.Value;
            }
            foreach (var item in _accessControlCategoryMappingConfiguration.GetAccessControlTypeIdToCustomCategories())
            {
                if (GetACElementWithAccessControlElementId(item.Key) is ACEventType ac)
                    ac.IsEnabled = !(item.Value?.Any(x => CategoryHandler.CategoryEventTypesIgnore.Any(ceti => ceti.Id == x.Id)) ?? false);
            }
        }

        /// <summary>
        /// Gets the configuration for the managed system.
        /// This can be used to maintain the configuration externally and entered using the SetAcConfiguration method
        /// </summary>
        /// <returns>The configuration for the managed system</returns>
        public ACConfiguration GetAcConfiguration()
        {
            return _accessControlSystemConfiguration.GetAcConfiguration();
        }

        /// <summary>
        /// Gets access control element which belongs to access control server. Not all plugin's access control servers have given access control server element.
        /// </summary>
        /// <returns></returns>
        public AccessControlServer GetAccessControlServerElement()
        {
            // This returns null when no AccessControlServer element exists.
            return _accessControlSystemConfiguration.GetAccessControlElements(typeof(AccessControlServer)).FirstOrDefault() as AccessControlServer;
        }

        private ACElement GetACElementWithAccessControlElementId(Guid id)
        {
            // The internal id is first turned into an external id, and the element is then looked
            // up by that external id.
            return _accessControlSystemConfiguration.LookupACElement(_accessControlSystemConfiguration.GetExternalId(id));
        }

        /// <summary>
        /// Gets the managed access control element corresponding to the id parameter
        /// </summary>
        /// <param name="id">The unique id of the access control element</param>
        /// <returns>An instance of AccessControlElement containing information about the element, or null if no matching element was found</returns>
        public AccessControlElement GetAccessControlElement(Guid id)
        {
            return _accessControlSystemConfiguration.GetAccessControlElement(id);
        }

        /// <summary>
        /// Gets the managed access control element corresponding to the externalId parameter
        /// </summary>
        /// <param name="externalId">The external id - as specified by the ExternalId property of the access control element - of the access control element</param>
        /// <returns>An instance of AccessControlElement containing information about the element, or null if no matching element was found</returns>
        public AccessControlElement GetAccessControlElement(string externalId)
        {
            return _accessControlSystemConfiguration.GetAccessControlElement(externalId);
        }

        /// <summary>
        /// Retrieve configured access control elements
        /// </summary>
        /// <returns>A enumeration of AccessControlElement containing information about configured access control elements.</returns>
        public IEnumerable<AccessControlElement> GetAccessControlElements()
        {
            return _accessControlSystemConfiguration.GetAccessControlElements();
        }

        /// <summary>
        /// Retrieve configured access control elements matching the elementType
        /// </summary>
        /// <param name="elementType">The type of elements to return</param>
        /// <returns>A enumeration of AccessControlElement containing information about configured access control elements.</returns>
        public IEnumerable<AccessControlElement> GetAccessControlElements(Type elementType)
        {
            return _accessControlSystemConfiguration.GetAccessControlElements(elementType);
        }

        /// <summary>
        /// Retrieve configured access control elements matching the filters. Configured access control elements matches
        /// any of the supplied categories
        /// </summary>
        /// <param name="categories">A list of categories - access control elements match any of the supplied categories will be returned</param>
        /// <returns>A enumeration of AccessControlElement containing information about configured access control elements.</returns>
        public IEnumerable<AccessControlElement> GetAccessControlElements(IEnumerable<Category> categories)
        {
            return GetAccessControlElements(categories, null);
        }

        /// <summary>
        /// Retrieve configured access control elements matching the filters. Configured access control elements matches
        /// any of the supplied categories
        /// </summary>
        /// <param name="categories">A list of categories - access control elements match any of the supplied categories will be returned</param>
        /// <param name="elementType">The type of elements to return</param>
        /// <returns>A enumeration of AccessControlElement containing information about configured access control elements.</returns>
        public IEnumerable<AccessControlElement> GetAccessControlElements(IEnumerable<Category> categories,
            Type elementType)
        {
            return GetAccessControlElements(categories, elementType, false);
        }

        /// <summary>
        /// Retrieve configured access control elements matching the filters. Configured access control elements matches
        /// any of the supplied categories
        /// </summary>
        /// <param name="categories">A list of categories - access control elements match any of the supplied categories will be returned</param>
        /// <param name="elementType">The type of elements to return</param>
        /// <param name="intersectingElementsOnly">If true then only elements of types mathing the supplied list of categories is returned</param>
        /// <returns>A enumeration of AccessControlElement containing information about configured access control elements.</returns>
        public IEnumerable<AccessControlElement> GetAccessControlElements(IEnumerable<Category> categories,
            Type elementType, bool intersectingElementsOnly)
        {
            // The candidate list is all elements, or only those of elementType when it is given.
            // The categories are applied after that.
            List<AccessControlElement> ret = new List<AccessControlElement>();

            if (elementType != null)
            {
                ret.AddRange(GetAccessControlElements(elementType));
            }
            else
            {
                ret.AddRange(GetAccessControlElements());
            }

            var final = new List<AccessControlElement>();
            foreach (var aAccessControlElement in ret)
            {
                // Instances are matched through their AccessControlType, and types are matched
                // directly. Any other kind of element is never returned.
                AccessControlType accessControlType = null;
                var instance = aAccessControlElement as AccessControlInstance;
                if (instance != null)
                {
                    accessControlType = instance.AccessControlType;
                }
                else if (aAccessControlElement is AccessControlType)
                {
                    accessControlType = (AccessControlType)aAccessControlElement;
                }

                if (accessControlType != null)
                {
                    bool foundOne = false;
                    bool foundAllInCategories = true;
                    // If categories is null this throws. If it is empty, foundOne stays false and
                    // foundAllInCategories stays true. So with intersectingElementsOnly every
                    // typed element is returned, and without it none are.
                    foreach (var category in categories)
                    {
                        foundOne |= accessControlType.Categories.Contains(category);
                        foundAllInCategories &= accessControlType.Categories.Contains(category);
                    }

                    // With intersectingElementsOnly, an element must carry all of the supplied
                    // categories. Without it, one matching category is enough.
                    if (intersectingElementsOnly && foundAllInCategories)
                    {
                        final.Add(aAccessControlElement);
                    }
                    else if (!intersectingElementsOnly && foundOne)
                    {
                        final.Add(aAccessControlElement);
                    }
                }
            }

            return final;
        }

        /// <summary>
        /// Get external id from internal id
        /// </summary>
        /// <param name="internalId">The internal access control element id <see cref="AccessControlElement"/></param>
        /// <returns>The external id/></returns>
        public string GetExternalFromInternalId(Guid internalId)
        {
            return _accessControlSystemConfiguration.GetExternalId(internalId);
        }

        /// <summary>
        /// Get access control rules.
        /// </summary>
        /// <returns>Access control rules.</returns>
        public IEnumerable<AccessControlRule> GetAccessControlRules()
        {
            return _accessControlRuleConfiguration.GetAccessControlRules();
        }

        /// <summary>
        /// Sets access control rules.
        /// </summary>
        /// <param name="accessControlRules">Access control rules.</param>
        public void SetAccessControlRules(IEnumerable<AccessControlRule> accessControlRules)
        {
            _accessControlRuleConfiguration.SetAccessControlRules(accessControlRules);
        }

        private static IEnumerable<string> GetChangedProperties(IEnumerable<Property> propertiesA,
            IEnumerable<InternalSerializationClasses.SystemManagerSerializeData.Property> propertiesB)
        {
            var changedList = new List<string>();
            // This first pass finds keys that were removed, meaning they are present in the old
            // list but not in the new one.
            foreach (var property in propertiesA)
            {
                var foundMatch = false;
                foreach (var newProperty in propertiesB)
                {
                    // This pass compares keys with Equals, while the later passes use ==. For
                    // strings both are ordinal comparisons. A null old key would throw here.
                    if (property.Key.Equals(newProperty.Key))
                    {
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    changedList.Add(property.Key);
                }
            }

            // This second pass finds keys that were added. The third pass finds keys that are
            // present in both lists but with a different value. A key appears at most once per
            // pass, so one key can be listed more than once if there are duplicate keys.
            foreach (var newProperty in propertiesB)
            {
                var foundMatch = false;
                foreach (var property in propertiesA)
                {
                    if (property.Key == newProperty.Key)
                    {
                        foundMatch = true;
                        break;
                    }
                }

                if (!foundMatch)
                {
                    changedList.Add(newProperty.Key);
                }
            }

            foreach (var newProperty in propertiesB)
            {
                var valueChanged = false;
                foreach (var property in propertiesA)
                {
                    if (property.Key == newProperty.Key)
                    {
                        if (property.Value != newProperty.Value)
                        {
                            valueChanged = true;
                            break;
                        }

                        break;
                    }
                }

                if (valueChanged)
                {
                    changedList.Add(newProperty.Key);
                }
            }

            return changedList;
        }

        /// <summary>
        /// Class containing information about changes to the system
        /// </summary>
        public class UpdateResult
        {
            /// <summary>
            /// True if Enabled state was updated
            /// </summary>
            public bool EnabledUpdated { get; set; }

            /// <summary>
            /// True if the name was updated
            /// </summary>
            public bool NameUpdated { get; set; }

            /// <summary>
            /// True if the description was updated
            /// </summary>
            public bool DescriptionUpdated { get; set; }

            /// <summary>
            /// True if the PersonalizedLoginEnabled was updated
            /// </summary>
            public bool PersonalizedLoginEnabledUpdated { get; set; }

            /// <summary>
            /// A list of property keys having their value updated or added/removed
            /// </summary>
            public List<string> ChangedProperties { get; set; }

            /// <summary>
            /// True if the access control system configuration for the plugin instance was updated
            /// </summary>
            public bool AccessControlSystemConfigurationUpdated { get; set; }

            /// <summary>
            /// True if the category mapping configuration was updated
            /// </summary>
            public bool CategoryMappingConfigurationUpdated { get; set; }

            /// <summary>
            /// True if the surveillance mapping configuration was updated
            /// </summary>
            public bool SurveillanceItemMappingConfigurationUpdated { get; set; }

            /// <summary>
            /// True if the operationable instance configuration was updated
            /// </summary>
            public bool OperationableInstanceConfigurationUpdated { get; set; }

            /// <summary>
            /// True if the rule configuration was updated
            /// </summary>
            public bool RuleConfigurationUpdated { get; set; }

            /// <summary>
            /// Contain list of operationable instances with changed "enables" states.
            /// </summary>
            public IEnumerable< Tuple <string /* ACOperationableInstance.ExternalId*/, bool /*"enabled"*/>> ChangedOperationableInstances { get; set; }

            /// <summary>
            /// Returns all event types with changed "ignored" state.
            /// </summary>
            public IEnumerable<Tuple<string /* ACEventType.ExternalId*/, bool /*"enabled" (ignored = !enabled)*/>> ChangedEventTypes { get; set; }

            /// <summary>
            /// Determine if anything was updated 
            /// </summary>
            public bool HasProperUpdates
            {
                get
                {
                    // If ChangedProperties is null this throws. Update always sets it to a list,
                    // which may be empty. ChangedEventTypes and ChangedOperationableInstances are
                    // not checked here, but their flags are covered by
                    // CategoryMappingConfigurationUpdated and
                    // OperationableInstanceConfigurationUpdated.
                    return
                        EnabledUpdated ||
                        NameUpdated ||
                        DescriptionUpdated ||
                        PersonalizedLoginEnabledUpdated ||
                        ChangedProperties.Any() ||
                        AccessControlSystemConfigurationUpdated ||
                        CategoryMappingConfigurationUpdated ||
                        SurveillanceItemMappingConfigurationUpdated ||
                        OperationableInstanceConfigurationUpdated ||
                        RuleConfigurationUpdated;
                }
            }
        }
    }
}

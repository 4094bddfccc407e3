/*
 * Keeps two category lists per access control type id: defaults read from the system configuration
 * when the object is built, and optional custom lists that override them. GetResolvedCategories
 * returns the custom list when one exists and otherwise falls back to the defaults. Only the
 * custom lists are persisted, as category ids, and on load they are matched back to the type's
 * possible category objects. Most methods lock on the instance. Nested calls, such as
 * GetResolvedCategories calling HasCustomCategories, work because C# locks are reentrant.
 */
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using System.Collections.Generic;
using System.Linq;
using System;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration
{
    internal class AccessControlCategoryMappingConfiguration
    {
        /// <summary>
        /// Resolves type ids to AccessControlType elements and supplies the default categories; it
        /// must be set before BuildDefaultCategoriesDictionary runs.
        /// </summary>
        AccessControlSystemManager _accessControlSystemManager;
        Dictionary<Guid, List<Category>> _accessControlTypeIdToCustomCategoriesDictionary = new Dictionary<Guid, List<Category>>();
        Dictionary<Guid, List<Category>> _accessControlTypeIdToDefaultCategoriesDictionary = new Dictionary<Guid, List<Category>>();

        internal AccessControlCategoryMappingConfiguration(AccessControlSystemManager accessControlSystemManager, string serializedString)
            : this(accessControlSystemManager) //initialize default categories
        {
            _accessControlTypeIdToCustomCategoriesDictionary.Clear(); //and clear custom categories

            var categoryDataList = CategoryMappingConfigurationSerializeData.Deserialize(serializedString);
            if (categoryDataList != null)
            {
                // A type id stored twice in the serialized data makes the dictionary Add throw
                // ArgumentException.
                foreach (var categoryMapData in categoryDataList.CategoryMappings)
                {
                    // Mappings whose id does not resolve to an AccessControlType are dropped. For
                    // stored ids {A, C} and possible categories A and B, the custom list becomes
                    // [A], so ids that are no longer possible are lost.
                    if (_accessControlSystemManager.GetAccessControlElement(categoryMapData.AccessControlTypeId) is AccessControlType accessControlType)
                    {
                        var customCategories = new List<Category>();
                        foreach (var possibleCategory in accessControlType.PossibleCategories)
                            if (categoryMapData.CategoryIds.Contains(possibleCategory.Id)) //pick the right category objects again
                                customCategories.Add(possibleCategory);

                        if (customCategories != null)
                            _accessControlTypeIdToCustomCategoriesDictionary.Add(categoryMapData.AccessControlTypeId, customCategories);
                    }
                }
            }
        }

        internal AccessControlCategoryMappingConfiguration(AccessControlSystemManager accessControlSystemManager)
        {
            _accessControlSystemManager = accessControlSystemManager;
            BuildDefaultCategoriesDictionary();
        }

        internal CategoryMappingConfigurationSerializeData SerializeData()
        {
            lock (this)
            {
                var serializeData = new CategoryMappingConfigurationSerializeData();
                foreach (var kvp in _accessControlTypeIdToCustomCategoriesDictionary)
                {
                    // Only custom mappings are written; defaults are rebuilt from the system
                    // configuration on each load.
                    var categoryIdlist = kvp.Value.Select(category => category.Id).ToList(); ; //instead of Category objects we will persist the category ids
                    serializeData.CategoryMappings.Add(new CategoryMappingConfigurationSerializeData.CategoryMapping() { AccessControlTypeId = kvp.Key, CategoryIds = categoryIdlist });
                }
                return serializeData;
            }
        }

        internal bool HasCustomCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                return _accessControlTypeIdToCustomCategoriesDictionary.ContainsKey(accessControlType.Id);
            }
        }

        internal void ClearCustomCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                if (_accessControlTypeIdToCustomCategoriesDictionary.ContainsKey(accessControlType.Id))
                {
                    _accessControlTypeIdToCustomCategoriesDictionary.Remove(accessControlType.Id);
                }
            }
        }

        internal IEnumerable<Category> GetResolvedCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                // An existing custom list wins even when it is empty, so a type can be mapped to
                // no categories at all.
                if (HasCustomCategories(accessControlType))
                    return GetCustomCategories(accessControlType);
                return GetDefaultCategories(accessControlType);
            }
        }

        internal IEnumerable<Category> GetDefaultCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                // Throws KeyNotFoundException for a type that was not among the elements when the
                // defaults were built; otherwise returns a copy.
                return new List<Category>(_accessControlTypeIdToDefaultCategoriesDictionary[accessControlType.Id]);
            }
        }

        internal IEnumerable<Category> GetCustomCategories(AccessControlType accessControlType)
        {
            lock (this)
            {
                if (HasCustomCategories(accessControlType))
                {
                    return new List<Category>(_accessControlTypeIdToCustomCategoriesDictionary[accessControlType.Id]);
                }
                // Null, not an empty list, signals that no custom mapping exists.
                return null;
            }
        }

        internal void SetCustomCategories(AccessControlType accessControlType, IEnumerable<Category> categories)
        {
            lock (this)
            {
                // Passing null removes the custom mapping, so the type falls back to its defaults.
                if (categories == null)
                {
                    ClearCustomCategories(accessControlType);
                    return;
                }

                if (!HasCustomCategories(accessControlType))
                {
                    _accessControlTypeIdToCustomCategoriesDictionary.Add(accessControlType.Id, null);
                }
                // A copy of the given categories is stored, and an empty sequence still counts as
                // a custom mapping.
                _accessControlTypeIdToCustomCategoriesDictionary[accessControlType.Id] = categories.ToList();
            }
        }

        internal Dictionary<Guid, List<Category>> GetAccessControlTypeIdToCustomCategories()
        {
            // Returns the internal dictionary itself, without locking, so changes made through it
            // alter this configuration directly.
            return _accessControlTypeIdToCustomCategoriesDictionary;
        }

        private void BuildDefaultCategoriesDictionary()
        {
            _accessControlTypeIdToDefaultCategoriesDictionary.Clear();

            lock (this)
            {
                // Defaults are built from every AccessControlType element the manager reports at
                // this point. A type added later has no defaults, and GetDefaultCategories throws
                // for it.
                foreach (var item in _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlType)).Cast<AccessControlType>())
                {
                    var defaultCategories = _accessControlSystemManager.AccessControlSystemConfiguration.GetTypeCategories(item).ToList();
                    _accessControlTypeIdToDefaultCategoriesDictionary.Add(item.Id, defaultCategories);
                }
            }
        }
    }
}

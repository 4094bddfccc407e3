/*
 * Keeps one registry of access control categories from three sources: built-in categories built
 * from static arrays at type load, categories registered per access control plugin id, and a
 * user-defined list that is replaced as a whole and round-trips through a serialized string.
 * GetCategories merges the three in that order, filtered by plugin id and by element type, and
 * GetCategory and the single-source getters read from the same stores. The plugin dictionary and
 * the user-defined list are guarded by locking on the collections themselves, while the built-in
 * list is only filled once, in the static constructor. UserDefinedCategoriesChanged is raised only
 * when a new user-defined set differs from the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using VideoOS.Platform.AccessControl.TypeCategories;

namespace VideoOS.Platform.AccessControl.Internal.Util
{
    public static class CategoryHandler
    {
        /// <summary>
        /// Each array holds the built-in categories for one category kind and element type, as
        /// returned by BuiltInCategory.BuiltInCategories; these initializers must stay above the
        /// single-category fields below, because static field initializers run in textual order and
        /// those fields read these arrays.
        /// </summary>
        public static BuiltInCategory[] CategoryEventTypesIgnore = BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.Ignore, typeof(AccessControlEventType));

        public static BuiltInCategory[] CategoryEventTypesError = BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.Error, typeof(AccessControlEventType));

        public static BuiltInCategory[] CategoryEventTypesWarning = BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.Warning, typeof(AccessControlEventType));

        public static BuiltInCategory[] CategoryEventTypesAlarm = BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.Alarm, typeof(AccessControlEventType));

        public static BuiltInCategory[] CategoryEventTypesCredentialHolderAccessGranted =
            BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.CredentialHolderAccessGranted, typeof(AccessControlEventType));

        public static BuiltInCategory[] CategoryEventTypesCredentialHolderAccessDenied =
            BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.CredentialHolderAccessDenied, typeof(AccessControlEventType));
        

        public static BuiltInCategory[] CategoryEventTypesAccessRequest =
            BuiltInCategory.BuiltInCategories(ACBuiltInEventTypeCategories.AccessRequest, typeof(AccessControlEventType));
        

        public static BuiltInCategory[] CategoryStateTypesError = BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.Error, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesDisabled = BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.Disabled, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesWarning = BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.Warning, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesServerStatusConnectionConnected =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.ServerStatusConnectionConnected, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesServerStatusConnectionNotConnected =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.ServerStatusConnectionNotConnected, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesDoorStateOpen =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.DoorStateOpen, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesDoorStateClosed =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.DoorStateClosed, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesDoorStateLocked =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.DoorStateLocked, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryStateTypesDoorStateUnlocked =
            BuiltInCategory.BuiltInCategories(ACBuiltInStateTypeCategories.DoorStateUnlocked, typeof(AccessControlStateType));

        public static BuiltInCategory[] CategoryCommandTypesAccessRequest =
            BuiltInCategory.BuiltInCategories(ACBuiltInCommandTypeCategories.AccessRequest, typeof(AccessControlCommandType));

        public static BuiltInCategory[] CategoryCommandTypesGrantAccess =
            BuiltInCategory.BuiltInCategories(ACBuiltInCommandTypeCategories.GrantAccess, typeof(AccessControlCommandType));

        public static BuiltInCategory[] CategoryUnitTypesDoor =
            BuiltInCategory.BuiltInCategories(ACBuiltInUnitTypeCategories.Door, typeof(AccessControlUnitType));

        public static BuiltInCategory[] CategoryUnitTypesAccessPoint =
            BuiltInCategory.BuiltInCategories(ACBuiltInUnitTypeCategories.AccessPoint, typeof(AccessControlUnitType));

        /// <summary>
        /// Each field takes the first entry of its matching array; First() throws
        /// InvalidOperationException if that array is empty, which would make the type fail to
        /// load.
        /// </summary>
        public static BuiltInCategory CategoryEventTypeIgnore = CategoryEventTypesIgnore.First();
        public static BuiltInCategory CategoryEventTypeError = CategoryEventTypesError.First();
        public static BuiltInCategory CategoryEventTypeWarning = CategoryEventTypesWarning.First();
        public static BuiltInCategory CategoryEventTypeAlarm = CategoryEventTypesAlarm.First();

        public static BuiltInCategory CategoryEventTypeCredentialHolderAccessGranted = CategoryEventTypesCredentialHolderAccessGranted.First();
        public static BuiltInCategory CategoryEventTypeCredentialHolderAccessDenied = CategoryEventTypesCredentialHolderAccessDenied.First();
        public static BuiltInCategory CategoryEventTypeAccessRequest = CategoryEventTypesAccessRequest.First();

        public static BuiltInCategory CategoryStateTypeError = CategoryStateTypesError.First();
        public static BuiltInCategory CategoryStateTypeDisabled = CategoryStateTypesDisabled.First();
        public static BuiltInCategory CategoryStateTypeWarning = CategoryStateTypesWarning.First();
        public static BuiltInCategory CategoryStateTypeServerStatusConnectionConnected = CategoryStateTypesServerStatusConnectionConnected.First();
        public static BuiltInCategory CategoryStateTypeServerStatusConnectionNotConnected = CategoryStateTypesServerStatusConnectionNotConnected.First();
        public static BuiltInCategory CategoryStateTypeDoorStateOpen = CategoryStateTypesDoorStateOpen.First();
        public static BuiltInCategory CategoryStateTypeDoorStateClosed = CategoryStateTypesDoorStateClosed.First();
        public static BuiltInCategory CategoryStateTypeDoorStateLocked = CategoryStateTypesDoorStateLocked.First();
        public static BuiltInCategory CategoryStateTypeDoorStateUnlocked = CategoryStateTypesDoorStateUnlocked.First();

        public static BuiltInCategory CategoryCommandTypeAccessRequest = CategoryCommandTypesAccessRequest.First();
        public static BuiltInCategory CategoryCommandTypeGrantAccess = CategoryCommandTypesGrantAccess.First();

        public static BuiltInCategory CategoryUnitTypeDoor = CategoryUnitTypesDoor.First();
        public static BuiltInCategory CategoryUnitTypeAccessPoint = CategoryUnitTypesAccessPoint.First();

        /// <summary>
        /// Filled once by the static constructor and never changed afterwards, so reads of it take
        /// no lock.
        /// </summary>
        private static List<BuiltInCategory> _builtInCategories = new List<BuiltInCategory>();
        /// <summary>
        /// Maps a plugin id to the categories that plugin registered; it is also the lock object
        /// for every access to the dictionary except Clear.
        /// </summary>
        private static Dictionary<Guid, IEnumerable<PluginCategory>> _accessControlPluginCategoryDictionary = new Dictionary<Guid, IEnumerable<PluginCategory>>();
        /// <summary>
        /// Replaced as a whole by SetUserDefinedCategories instead of being edited in place, and
        /// used as its own lock object.
        /// </summary>
        private static List<UserDefinedCategory> _userDefinedCategories = new List<UserDefinedCategory>();

        /// <summary>
        /// Raised when UserDefinedCategories were changed.
        /// </summary>
        public static event EventHandler UserDefinedCategoriesChanged = delegate {};

        /// <summary>
        /// Runs after all static field initializers above, so every array is already populated when
        /// it is appended here; the resulting list keeps the order of these calls, which is the
        /// order built-in categories come out of GetCategories.
        /// </summary>
        static CategoryHandler()
        {
            _builtInCategories.AddRange(CategoryEventTypesIgnore);
            _builtInCategories.AddRange(CategoryEventTypesError);
            _builtInCategories.AddRange(CategoryEventTypesWarning);
            _builtInCategories.AddRange(CategoryEventTypesAlarm);
            _builtInCategories.AddRange(CategoryEventTypesCredentialHolderAccessGranted);
            _builtInCategories.AddRange(CategoryEventTypesCredentialHolderAccessDenied);
            _builtInCategories.AddRange(CategoryEventTypesAccessRequest);
            _builtInCategories.AddRange(CategoryStateTypesError);
            _builtInCategories.AddRange(CategoryStateTypesDisabled);
            _builtInCategories.AddRange(CategoryStateTypesWarning);
            _builtInCategories.AddRange(CategoryStateTypesServerStatusConnectionConnected);
            _builtInCategories.AddRange(CategoryStateTypesServerStatusConnectionNotConnected);
            _builtInCategories.AddRange(CategoryStateTypesDoorStateOpen);
            _builtInCategories.AddRange(CategoryStateTypesDoorStateClosed);
            _builtInCategories.AddRange(CategoryStateTypesDoorStateLocked);
            _builtInCategories.AddRange(CategoryStateTypesDoorStateUnlocked);
            _builtInCategories.AddRange(CategoryCommandTypesAccessRequest);
            _builtInCategories.AddRange(CategoryCommandTypesGrantAccess);
            _builtInCategories.AddRange(CategoryUnitTypesDoor);
            _builtInCategories.AddRange(CategoryUnitTypesAccessPoint);
        }

        /// <summary>
        /// Returns the shared list itself rather than a copy.
        /// </summary>
        public static IEnumerable<BuiltInCategory> GetBuiltInCategories()
        {
            return _builtInCategories;
        }

        /// <summary>
        /// Sets the PluginCategories for a specific access control plugin.
        /// </summary>
        /// <param name="accessControlPluginId">The id of the acess control plugin</param>
        /// <param name="plugInCategories">The categories to bet set</param>
        public static void SetAccessControlPluginCategories(Guid accessControlPluginId, IEnumerable<PluginCategory> plugInCategories)
        {
            lock (_accessControlPluginCategoryDictionary)
            {
                // Overwrites any earlier entry for the same id; the given sequence is stored as
                // is, not copied, and its contents are read each time GetCategories runs.
                _accessControlPluginCategoryDictionary[accessControlPluginId] = plugInCategories;
            }
        }

        /// <summary>
        /// Gets the plugin categories of the specified access control plugin.
        /// </summary>
        public static IEnumerable<PluginCategory> GetAccessControlPluginCategories(Guid accessControlPluginId)
        {
            lock (_accessControlPluginCategoryDictionary)
            {
                if (_accessControlPluginCategoryDictionary.ContainsKey(accessControlPluginId))
                {
                    return _accessControlPluginCategoryDictionary[accessControlPluginId];
                }
                // An unknown plugin id gives a new empty list rather than null, so callers can
                // enumerate the result directly.
                return new List<PluginCategory>();
            }
        }

        /// <summary>
        /// Removes every plugin and user-defined category but keeps the built-in ones; it does not
        /// raise UserDefinedCategoriesChanged.
        /// </summary>
        public static void Clear()
        {
            _accessControlPluginCategoryDictionary.Clear();
            _userDefinedCategories.Clear();
        }

        /// <summary>
        /// An id with no registered categories is a no-op.
        /// </summary>
        public static void ClearAccessControlPluginCategories(Guid accessControlPluginId)
        {
            lock (_accessControlPluginCategoryDictionary)
            {
                if (_accessControlPluginCategoryDictionary.ContainsKey(accessControlPluginId))
                {
                    _accessControlPluginCategoryDictionary.Remove(accessControlPluginId);
                }
            }
        }

        /// <summary>
        /// Turns the serialized form produced by SerializeUserDefinedCategories back into
        /// categories, mapping each stored type string to a Type through
        /// AccessControlTypeToStringConverter.
        /// </summary>
        public static void SetUserDefinedCategories(string serializedString)
        {
            List<UserDefinedCategory> tempList = new List<UserDefinedCategory>();
            try
            {
                var serializedCategories = UserDefinedCategoriesSerializeData.Deserialize(serializedString);

                foreach (var deserializedCategory in serializedCategories.UserDefinedCategories)
                {
                    // If deserialization or a conversion throws, the exception is swallowed and
                    // the categories added so far are kept, so tempList may be partial or empty.
                    tempList.Add(new UserDefinedCategory(deserializedCategory.Id, deserializedCategory.Name, AccessControlTypeToStringConverter.TypeFromString(deserializedCategory.AccessControlTypeString)));
                }
            }
            catch (Exception)
            {
            }
            // Runs even after a failure; an empty tempList then replaces a non-empty current list
            // and raises the change event.
            SetUserDefinedCategories(tempList);
        }

        /// <summary>
        /// Sets the user defined acesss control categories.
        /// </summary>
        public static void SetUserDefinedCategories(IEnumerable<UserDefinedCategory> userDefinedCategories)
        {
            // Copies the input before taking the lock, so later changes to the caller's collection
            // do not affect the stored list.
            List<UserDefinedCategory> newDefinedCategories = new List<UserDefinedCategory>(userDefinedCategories);

            // Except compares as sets with default equality, so order and duplicates do not count:
            // a current list [A, B] and a new list [B, A, A] differ in neither direction, and
            // nothing is replaced or raised.
            lock (_userDefinedCategories)
            {
                //Only set and raise event if something new.
                if (_userDefinedCategories.Except(newDefinedCategories).Any()
                    || newDefinedCategories.Except(_userDefinedCategories).Any())
                {
                    // The list reference is swapped, not edited, so copies already handed out by
                    // GetUserDefinedCategories keep the old contents.
                    _userDefinedCategories = newDefinedCategories;
                    // Raised while the lock is still held and with a null sender; the empty
                    // delegate the event starts with means the call works with no subscribers.
                    UserDefinedCategoriesChanged(null, new EventArgs());
                }
            }

        }

        public static IEnumerable<UserDefinedCategory> GetUserDefinedCategories()
        {
            lock (_userDefinedCategories)
            {
                // Returns a snapshot copy so callers can enumerate it without holding the lock
                // while the list is being replaced.
                return new List<UserDefinedCategory>(_userDefinedCategories);
            }
        }

        /// <summary>
        /// Returns the first category with a matching Id, searching built-in, then plugin, then
        /// user-defined categories, or null if none matches.
        /// </summary>
        public static Category GetCategory(Guid categoryId)
        {
            foreach (var category in GetCategories().Where(category => category.Id == categoryId))
            {
                return category;
            }
            return null;
        }

        /// <summary>
        /// Gets all categories for all access control system types.
        /// </summary>
        public static IEnumerable<Category> GetCategories()
        {
            // Guid.Empty and a null type act as "no filter" in the full overload below.
            return GetCategories(Guid.Empty, null);
        }

        /// <summary>
        /// Gets all categories for the specified access control system.
        /// </summary>
        public static IEnumerable<Category> GetCategories(Guid accessControlPluginId)
        {
            // Plugin filtering only narrows plugin categories; built-in and user-defined
            // categories are still all returned.
            return GetCategories(accessControlPluginId, null);
        }

        /// <summary>
        /// Guid.Empty means the categories of every registered plugin are included.
        /// </summary>
        public static IEnumerable<Category> GetCategories(Type accessControlType)
        {
            return GetCategories(Guid.Empty, accessControlType);
        }

        /// <summary>
        /// Builds a new list on each call, in the fixed order built-in, plugin, user-defined; the
        /// type filter uses IsAssignableFrom, so passing a base type also takes categories whose
        /// AccessControlType derives from it, while a null type takes everything.
        /// </summary>
        public static IEnumerable<Category> GetCategories(Guid accessControlPluginId, Type accessControlType)
        {
            var list = new List<Category>();

            // Built-in categories are included regardless of the plugin id.
            foreach (var cat in _builtInCategories)
            {
                if (accessControlType == null || accessControlType.IsAssignableFrom(cat.AccessControlType))
                    list.Add(cat);
            }

            lock (_accessControlPluginCategoryDictionary)
            {
                foreach (var kvp in _accessControlPluginCategoryDictionary)
                {
                    // With a non-empty id only that plugin's categories pass; with Guid.Empty
                    // every plugin's do.
                    if (accessControlPluginId == Guid.Empty || accessControlPluginId == kvp.Key)
                    {
                        foreach (var cat in kvp.Value)
                        {
                            if (accessControlType == null || accessControlType.IsAssignableFrom(cat.AccessControlType))
                                list.Add(cat);
                        }
                    }
                }
            }

            // User-defined categories, like built-in ones, are not tied to a plugin and ignore the
            // plugin id filter.
            lock (_userDefinedCategories)
            {
                foreach (var cat in _userDefinedCategories)
                {
                    if (accessControlType == null || accessControlType.IsAssignableFrom(cat.AccessControlType))
                        list.Add(cat);
                }
            }
            return list;
        }

        /// <summary>
        /// Produces the string form that SetUserDefinedCategories(string) reads back; each
        /// category's Type is stored as a string through
        /// AccessControlTypeToStringConverter.TypeToString, and the lock keeps the list steady
        /// while it is copied.
        /// </summary>
        public static string SerializeUserDefinedCategories()
        {
            lock (_userDefinedCategories)
            {
                var userDefinedCategories = new UserDefinedCategoriesSerializeData();
                foreach (var category in _userDefinedCategories)
                {
                    userDefinedCategories.UserDefinedCategories.Add(new 
                        UserDefinedCategoriesSerializeData.UserDefinedCategory() {Id = category.Id, Name = category.Name, AccessControlTypeString = AccessControlTypeToStringConverter.TypeToString(category.AccessControlType)});
                }
                return UserDefinedCategoriesSerializeData.Serialize(userDefinedCategories);
            }
        }

        /// <summary>
        /// Collects the categories of every state type listed on the state, resolving each id
        /// through the given manager.
        /// </summary>
        public static List<Category> ResolveStateCategories(AccessControlState accessControlState, AccessControlSystemManager accessControlSystemManager)
        {
            List<Category> categories = new List<Category>();
            foreach (Guid stateTypeId in accessControlState.AccessControlStateTypeIds)
            {
                // Ids that the manager does not resolve to an AccessControlStateType give null
                // from the as cast and are skipped.
                AccessControlStateType accessControlStateType = accessControlSystemManager.GetAccessControlElement(stateTypeId) as AccessControlStateType;
                if (accessControlStateType != null)
                {
                    foreach (Category category in accessControlStateType.Categories)
                    {
                        // Keeps the first occurrence of each category in order of appearance:
                        // state types with [Error, Warning] and [Warning] give [Error, Warning].
                        if (!categories.Contains(category))
                            categories.Add(category);
                    }
                }
            }
            return categories;
        }
    }
}

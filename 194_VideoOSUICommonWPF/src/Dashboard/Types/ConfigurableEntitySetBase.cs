/*
 * Builds the entities a dashboard tile can be configured with, from a request that holds a
 * category bit mask and optional per-category lists of id strings, and gives those entities
 * localized display text. Each protected Add helper tests one category flag and appends
 * ConfigurableEntity items to a list the caller owns. Servers and cameras are queried through
 * DashboardDataProvider, while the camera and camera-group type ids come from
 * SystemsDashboardExtensions. LocalizeConfigurableEntities and GetLocalizedText look up names by
 * type id in IdToLocalizedTextDictionary. They fall back to the deleted-server or deleted-device
 * text when an entity is absent.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.Utilities.Validation;

namespace VideoOS.UI.Common.WPF.Dashboard.Types
{
    public class ConfigurableEntitySetBase : IConfigurableEntitySet
    {
        private IDashboardDataProviderCommon _dashboardDataProvider;
        private ISystemsDashboardExtensionsBase _systemsDashboardExtensionsBase;
        /// <summary>
        /// Maps each entity type id to its localized category and server-type names;
        /// GetLocalizedText throws for any type missing here, so it must cover every TypeId that
        /// gets localized.
        /// </summary>
        private IDictionary<Guid, LocalizedTypeNames> _idToLocalizedTextDictionary;

        /// <summary>
        /// Setters are internal, so code outside this assembly can only supply these collaborators
        /// through the constructor.
        /// </summary>
        public IDashboardDataProviderCommon DashboardDataProvider { get { return _dashboardDataProvider; } internal set { _dashboardDataProvider = value; } }
        public ISystemsDashboardExtensionsBase SystemsDashboardExtensions { get { return _systemsDashboardExtensionsBase; } internal set { _systemsDashboardExtensionsBase = value; } }
        public IDictionary<Guid, LocalizedTypeNames> IdToLocalizedTextDictionary { get { return _idToLocalizedTextDictionary; } internal set { _idToLocalizedTextDictionary = value; } }
        public string DeletedServerText { get;set; }
        public string DeletedDeviceText { get;set; }

        /// <summary>
        /// Stores the references as given, with no null checks; a null provider or extensions
        /// object only fails later, when a helper or GetLocalizedText dereferences it.
        /// </summary>
        public ConfigurableEntitySetBase(IDashboardDataProviderCommon dashboardDataProviderCommon, ISystemsDashboardExtensionsBase systemsDashboardExtensionsBase, IDictionary<Guid, LocalizedTypeNames> idToLocalizedTextDictionary, string deletedServerText, string deletedDeviceText)
        {
            _dashboardDataProvider = dashboardDataProviderCommon;
            _systemsDashboardExtensionsBase = systemsDashboardExtensionsBase;
            _idToLocalizedTextDictionary = idToLocalizedTextDictionary;
            DeletedServerText = deletedServerText;
            DeletedDeviceText = deletedDeviceText;
        }

        /// <summary>
        /// Filter rule shared by the Where-based helpers: an item passes when FilteredItemsIds is
        /// null, when it has no entry for the category, or when that entry contains the item's id
        /// string. An entry that exists but is empty therefore removes every item of that category.
        /// Guid.ToString() yields the lowercase hyphenated form, and that is the string being
        /// matched.
        /// </summary>
        protected void AddServerTypes(ConfigurableEntityRequest categoryMask, List<ConfigurableEntity> entities, IEnumerable<Guid> configurableServerTypes)
        {
            // DisplayName starts empty and is to be filled by LocalizeConfigurableEntities.
            if ((categoryMask.Category & ConfigurableEntityCategory.ServerType) == ConfigurableEntityCategory.ServerType)
                entities.AddRange(configurableServerTypes.Where(s => categoryMask.FilteredItemsIds == null ||
                                                                     !categoryMask.FilteredItemsIds.ContainsKey(ConfigurableEntityCategory.ServerType) ||
                                                                     categoryMask.FilteredItemsIds[
                                                                         ConfigurableEntityCategory.ServerType].Contains(s.ToString())).Select(s => new ConfigurableEntity(false)
                                                                         {
                                                                             Category = ConfigurableEntityCategory.ServerType,
                                                                             TypeId = s,
                                                                             DisplayName = string.Empty
                                                                         }));
        }

        /// <summary>
        /// Same filter rule as AddServerTypes, but the entities are created with the constructor
        /// flag set to true, as in AddServerGroupings.
        /// </summary>
        protected void AddCameraGroupings(ConfigurableEntityRequest categoryMask, List<ConfigurableEntity> entities, IEnumerable<Guid> configurableCameraTypes)
        {
            if ((categoryMask.Category & ConfigurableEntityCategory.CameraGrouping) == ConfigurableEntityCategory.CameraGrouping)
                entities.AddRange(configurableCameraTypes.Where(s => categoryMask.FilteredItemsIds == null ||
                                                                     !categoryMask.FilteredItemsIds.ContainsKey(ConfigurableEntityCategory.CameraGrouping) ||
                                                                     categoryMask.FilteredItemsIds[
                                                                         ConfigurableEntityCategory.CameraGrouping].Contains(s.ToString())).Select(c => new ConfigurableEntity(true)
                                                                         {
                                                                             Category = ConfigurableEntityCategory.CameraGrouping,
                                                                             TypeId = c,
                                                                             DisplayName = string.Empty
                                                                         }));
        }

        /// <summary>
        /// Here the Server filter list is matched against server type ids, not server ids: it
        /// decides which types are queried, and every server of a matching type is added. Each
        /// entity needs picking and carries a fresh PickerChoice, with the server type as TypeId
        /// and the server id as InstanceId.
        /// </summary>
        protected void AddAllServers(ConfigurableEntityRequest entityMask, List<ConfigurableEntity> entities, IList<Guid> configurableServerTypes)
        {
            if (entityMask.Category.HasFlag(ConfigurableEntityCategory.Server))
            {
                Dictionary<Guid, List<Server>> serverDictionary = new Dictionary<Guid, List<Server>>();
                IEnumerable<string> serversFilteredIds;
                if (entityMask.FilteredItemsIds == null || !entityMask.FilteredItemsIds.TryGetValue(
                    ConfigurableEntityCategory.Server, out serversFilteredIds))
                {
                    serversFilteredIds = null;
                }
                foreach (var configurableServerType in configurableServerTypes)
                {
                    if (serversFilteredIds == null || serversFilteredIds.Contains(configurableServerType.ToString()))
                    {
                        // One provider call per selected type, and the result is copied; a null
                        // result would make the List constructor throw ArgumentNullException. A
                        // type listed twice is queried twice but kept once, because the dictionary
                        // slot is overwritten.
                        var allServers = DashboardDataProvider.GetServers(new ServerType { ServerTypeId = configurableServerType }, null);
                        serverDictionary[configurableServerType] = new List<Server>(allServers);
                    }
                }
                serverDictionary.ForEach(pair => entities.AddRange(pair.Value.Select(server => new ConfigurableEntity(false)
                {
                    Category = ConfigurableEntityCategory.Server,
                    DisplayName = server.Name,
                    InstanceId = server.Id,
                    PickerChoice = new PickerChoice(),
                    RequiresPicking = true,
                    TypeId = pair.Key
                })));
            }
        }

        /// <summary>
        /// Filters on each group's Id string; every group becomes an entity of the single camera
        /// group type, with its own id as InstanceId and its own name.
        /// </summary>
        protected void AddAllCameraGroups(ConfigurableEntityRequest categoryMask, List<ConfigurableEntity> entities, IEnumerable<CameraGroup> allCameraGroups)
        {
            if ((categoryMask.Category & ConfigurableEntityCategory.CameraGroup) == ConfigurableEntityCategory.CameraGroup)
                entities.AddRange(allCameraGroups.Where(s => categoryMask.FilteredItemsIds == null ||
                                                             !categoryMask.FilteredItemsIds.ContainsKey(ConfigurableEntityCategory.CameraGroup) ||
                                                             categoryMask.FilteredItemsIds[
                                                                 ConfigurableEntityCategory.CameraGroup].Contains(s.Id.ToString())).Select(c =>
                                                                     new ConfigurableEntity(false)
                                                                     {
                                                                         Category = ConfigurableEntityCategory.CameraGroup,
                                                                         TypeId = SystemsDashboardExtensions.SingleCameraGroupType,
                                                                         InstanceId = (Guid)c.Id,
                                                                         DisplayName = c.Name
                                                                     }));
        }

        /// <summary>
        /// Cameras come from one of two sources. With a Camera filter entry, they are fetched one
        /// by one by id and cameraGroups is ignored; without one, every camera in every given group
        /// is collected. A filter entry that exists but is empty yields no cameras.
        /// </summary>
        protected void AddAllCameras(ConfigurableEntityRequest entityMask, List<ConfigurableEntity> entities, IEnumerable<CameraGroup> cameraGroups)
        {
            if (entityMask.Category.HasFlag(ConfigurableEntityCategory.Camera))
            {
                List<Camera> allCameras = new List<Camera>();
                IEnumerable<string> camerasFilteredIds;
                if (entityMask.FilteredItemsIds == null || !entityMask.FilteredItemsIds.TryGetValue(
                    ConfigurableEntityCategory.Camera, out camerasFilteredIds))
                {
                    camerasFilteredIds = null;
                }
                if (camerasFilteredIds != null)
                {
                    List<Camera> camerasByIds = new List<Camera>();
                    foreach (var id in camerasFilteredIds)
                    {
                        // new Guid throws FormatException for an id string that is not a valid
                        // Guid; cameras the provider returns as null are skipped.
                        var camera = DashboardDataProvider.GetCamera(new Guid(id), null, true);
                        if(camera!=null)
                            camerasByIds.Add(camera);
                    }
                    // Remove duplicates
                    foreach (var camera in camerasByIds)
                    {
                        var cId = camera.Id;
                        if (allCameras.All(cc => cId != cc.Id))
                            allCameras.Add(camera);
                    }
                }
                else
                {
                    // A camera shared between groups is kept once, in first-seen order: groups
                    // A={c1,c2} and B={c2,c3} give c1, c2, c3.
                    foreach (var cameraGroup in cameraGroups)
                    {
                        var camerasInGroup = DashboardDataProvider.GetCameras(cameraGroup, null);
                        if (camerasInGroup != null)
                            foreach (var camera in camerasInGroup)
                            {
                                // Process only unique cameras
                                var cId = camera.Id;
                                if (allCameras.All(cc => cId != cc.Id))
                                    allCameras.Add(camera);
                            }
                    }
                }
                // Each collected camera becomes an entity of the single camera type, named after
                // the camera.
                entities.AddRange(allCameras.Select(c => new ConfigurableEntity(false)
                {
                    Category = ConfigurableEntityCategory.Camera,
                    TypeId = SystemsDashboardExtensions.SingleCameraType,
                    InstanceId = c.Id,
                    DisplayName = c.Name
                }));
            }
        }

        protected void AddServerGroupings(ConfigurableEntityRequest categoryMask, List<ConfigurableEntity> entities, IEnumerable<ServerType> allServerGroupings)
        {
            // The filter compares against the ServerType's ToString() result, not its
            // ServerTypeId.
            if ((categoryMask.Category & ConfigurableEntityCategory.ServerGrouping) == ConfigurableEntityCategory.ServerGrouping)
                entities.AddRange(allServerGroupings.Where(s => categoryMask.FilteredItemsIds == null ||
                                                                !categoryMask.FilteredItemsIds.ContainsKey(ConfigurableEntityCategory.ServerGrouping) ||
                                                                categoryMask.FilteredItemsIds[ConfigurableEntityCategory.ServerGrouping].Contains(s.ToString()))
                    .Select(s =>
                            {
                                // A grouping without ServerTypeId yields a null entry, and that
                                // null is dropped before the list is extended.
                                if (!s.ServerTypeId.HasValue) return null;
                                return new ConfigurableEntity(true)
                                {
                                    Category = ConfigurableEntityCategory.ServerGrouping,
                                    TypeId = s.ServerTypeId.Value,
                                    DisplayName = s.Name
                                };
                            }).Where(e => e != null));
        }

        /// <summary>
        /// Overwrites DisplayName on each entity in place. It throws InvalidOperationException as
        /// soon as one TypeId has no dictionary entry, and the entities already processed keep
        /// their new names.
        /// </summary>
        public void LocalizeConfigurableEntities(IList<ConfigurableEntity> entities)
        {
            entities.NullCheck();
            // Each entity is looked up in the list it belongs to, so the deleted fallback is not
            // reached from here. An entity with an empty InstanceId matches the first entity of
            // its type and takes that entity's DisplayName, or the category name if that entity's
            // InstanceId is also empty.
            foreach (var configurableEntity in entities)
                configurableEntity.DisplayName = GetLocalizedText(entities, configurableEntity.TypeId, configurableEntity.InstanceId).EntityName;
        }


        /// <summary>
        /// The type-level names always come from the dictionary. The entity name depends on whether
        /// the given set holds an entity with this TypeId and InstanceId, or any entity of the type
        /// when the instance is Guid.Empty.
        /// </summary>
        public LocalizedFullEntityInformation GetLocalizedText(IEnumerable<IConfigurableEntity> entities, Guid localizableType, Guid localizableInstance)
        {
            LocalizedFullEntityInformation localizedFullEntityInformation  = new LocalizedFullEntityInformation();
            LocalizedTypeNames result;
            // Each type has localizable category and server description
            if (!IdToLocalizedTextDictionary.TryGetValue(localizableType, out result))
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "No localized text for type {0}", localizableType));

            // Server type is localized all the time
            localizedFullEntityInformation.ServerTypeName = result.ServerTypeName;

            // Category type is localized all the time
            localizedFullEntityInformation.CategoryName = result.CategoryName;

            // Find the object
            var configurableEntity = entities.FirstOrDefault(e => e.TypeId.Equals(localizableType) && (e.InstanceId.Equals(localizableInstance)||
                                                localizableInstance.Equals(Guid.Empty)));

            // If the instance was not found, we still have to localize so we know what to display.
            if (configurableEntity == null)
            {
                // Types listed in TypesThatRequireNonNullInstanceId get the deleted-device text
                // and all other types get the deleted-server text; either way the result is marked
                // Readonly.
                if (_systemsDashboardExtensionsBase.TypesThatRequireNonNullInstanceId.Any(guid => guid.Equals(localizableType)))
                {
                    localizedFullEntityInformation.EntityName = DeletedDeviceText;
                }
                else
                {
                    localizedFullEntityInformation.EntityName = DeletedServerText;
                }
                localizedFullEntityInformation.Readonly = true;
            }
            else
                localizedFullEntityInformation.EntityName = configurableEntity.InstanceId.Equals(Guid.Empty) ? result.CategoryName : configurableEntity.DisplayName;
            return localizedFullEntityInformation;
        }

        /// <summary>
        /// The base returns an empty array; derived sets can override it and compose the protected
        /// Add helpers.
        /// </summary>
        public virtual IEnumerable<IConfigurableEntity> GetConfigurableEntities(ConfigurableEntityRequest entityMask)
        {
            return new ConfigurableEntity[0];
        }
    }
}

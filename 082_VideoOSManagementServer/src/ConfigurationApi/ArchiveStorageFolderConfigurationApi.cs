/*
 * Exposes the archive storages of one storage folder through the configuration API. It lists them
 * as child items, returns the folder item itself, and offers two invokable methods,
 * AddArchiveStorage and RemoveArchiveStorage, while rejecting direct set and validate calls. Each
 * entry point first requires a folder path whose parent item type is Storage and whose Id is a
 * GUID, and that Id is what the backend queries, adds to or deletes from. Invocation runs in two
 * steps: GetMethodInputParameters builds an InvokeInfo template with default values and a default
 * schedule child, and ExecuteMethod reads the filled-in item back, falls back to the same defaults
 * for missing values and calls the backend.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.ComponentModel;
    using System.Linq;

    using ConfigurationAPI;

    using Management.Common;

    using Properties;

    /// <summary>
    /// Config API Folder object for <see cref="DeviceType.ArchiveStorage"/> at {Device}/Storage/Archive Storage</summary>
    [EntityName("ConfigAPIArchiveStorageFolder")]
    internal class ArchiveStorageFolderConfigurationApi : ArchiveStorageConfigurationApiObjectBase
    {
        /// <summary>
        /// Set once by a constructor and never replaced; every query, create and delete goes
        /// through it, so the class keeps no other state between calls.
        /// </summary>
        private readonly IArchiveStorageFolderConfigurationApiBackend Backend;

        /// <summary>
        /// Shared by the AddArchiveStorage template and AddArchiveStorage itself, so a property the
        /// caller leaves out ends up with the same value the form showed, e.g. no RetainMinutes
        /// sent gives RetainMinutes 1440.
        /// </summary>
        private const int DefaultRetainMinutes = 1440;
        private const long DefaultMaxSize = 1024;
        private const double DefaultTargetFramerate = 5;
        private const bool DefaultFramerateReductionEnabled = false;

        /// <summary>
        /// Initializes an instance of <see cref="ArchiveStorageFolderConfigurationApi"/> using the default backend</summary>
        public ArchiveStorageFolderConfigurationApi()
        {
            Backend = new DefaultBackend();
        }

        /// <summary>
        /// Lets a caller supply its own backend in place of DefaultBackend; backend must not be
        /// null, since no check is made here and every later call dereferences it.
        /// </summary>
        internal ArchiveStorageFolderConfigurationApi(IArchiveStorageFolderConfigurationApiBackend backend)
        {
            Backend = backend;
        }

        #region public ConfigurationItem methods

        /// <inheritdoc/>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            ThrowIfPathInvalid(path);

            // Each archive storage the backend returns for the recording storage with this Id
            // becomes an item built from the folder path; no archives gives an empty array rather
            // than null.
            return Backend.QueryArchiveStorages(requestContext, path.Id)
                .Select(a => ConvertToArchiveStorageConfigurationItem(path, a))
                .ToArray();
        }

        /// <inheritdoc/>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException(nameof(requestContext));
            if (path == null)
                throw new ArgumentNullException(nameof(path));

            ThrowIfPathInvalid(path);

            // A missing recording storage is reported as PathNotFound with the requested path text
            // instead of returning null.
            var recordingStorage = Backend.QueryRecordingStorage(requestContext, path.Id);
            if (recordingStorage == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // The returned folder item is built from the Id alone with ItemType Storage, so its
            // path does not echo the caller's path text.
            var archiveStoragePath = new ConfigurationItemPathBuilder()
            {
                ItemType = "Storage",
                Id = path.Id
            }.CreatePath();

            return GroupConfigurationItemFactory.CreateFolderItem("ArchiveStorageFolder", archiveStoragePath);
        }

        /// <inheritdoc/>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Folder items have no settable properties here; archives are added and removed only
            // through the two invokable methods.
            throw new NotSupportedException();
        }

        /// <inheritdoc/>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        #endregion public ConfigurationItem methods

        #region invoke method info (AddArchiveStorage, RemoveArchiveStorage)

        /// <inheritdoc/>
        protected override ConfigurationItem? GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string? methodId)
        {
            // No separate null check precedes this, so a null path is rejected by
            // ThrowIfFolderPathInvalid as PathInvalidException rather than ArgumentNullException.
            ThrowIfPathInvalid(path);

            // Matching is exact and case-sensitive; a null methodId matches no case and also ends
            // in ArgumentException.
            switch (methodId)
            {
                case "AddArchiveStorage":
                    return CreateInvokeInfoAddArchiveStorage();
                case "RemoveArchiveStorage":
                    return CreateInvokeInfoRemoveArchiveStorage();
                default:
                    throw new ArgumentException(@"Unknown methodId:" + methodId, nameof(methodId));
            }

            // The template the client fills in: empty name, description and settable disk path,
            // the class defaults for framerate, reduction, retention and size, and one
            // ArchiveSchedule child whose path and parent path are both the invoked item's path.
            ConfigurationItem CreateInvokeInfoAddArchiveStorage()
            {
                // Serialized default schedule; GetScheduleXml starts from the same default when it
                // validates the returned child.
                var defaultSchedule = new Schedule().ToXml();

                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = "DirectionVertical",
                    ItemCategory = ItemCategories.Item, // not a folder or group
                    DisplayName = ConfigurationApiResources.WizardAddArchiveStorage,
                    ParentPath = item.ParentPath, // The parent of the InvokeInfo item is always the folder containing the item.
                    Path = item.Path, // The Path of the InvokeInfo might not be the same as the object on which the method is invoked
                    MethodIds = new[] { "AddArchiveStorage" },
                    Properties = new[]
                    {
                        GeneralPropertyDefinitions.GetNameProperty(string.Empty),
                        GeneralPropertyDefinitions.GetDescriptionProperty(string.Empty),

                        // Video Retention
                        ArchiveStoragePropertyDefinition.DiskPathProperty(string.Empty, true),
                        ArchiveStoragePropertyDefinition.TargetFramerateProperty(DefaultTargetFramerate),
                        ArchiveStoragePropertyDefinition.FramerateReductionEnabledProperty(DefaultFramerateReductionEnabled),

                        // Estimated Capacity
                        ArchiveStoragePropertyDefinition.RetainMinutesProperty(DefaultRetainMinutes),
                        ArchiveStoragePropertyDefinition.MaxSizeProperty(DefaultMaxSize),
                    },
                    Children = new[]
                    {
                        ArchiveScheduleConfigurationApi.ConvertToScheduleConfigurationItem(item.Path, item.Path, defaultSchedule),
                    },
                };
            }

            // Offers the current archive storages as a selection list and appends a
            // DeleteIfOffline tick that starts unticked; RemoveArchiveStorage reads both back.
            ConfigurationItem CreateInvokeInfoRemoveArchiveStorage()
            {
                // Goes through the public GetChildItems, which repeats the null and path checks
                // before asking the backend.
                var archiveStorages = GetChildItems(requestContext, path);

                var invokeItem = MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                    "RemoveArchiveStorage",
                    ConfigurationApiResources.WizardRemoveArchiveStorage,
                    "PropertyRemoveArchiveStorage",
                    ConfigurationApiResources.PropertyRemoveArchiveStorage,
                    item,
                    archiveStorages);

                // Properties is an array, so it is copied to a list to append one entry and then
                // reassigned.
                var properties = invokeItem.Properties.ToList();

                properties.Add(ArchiveStoragePropertyDefinition.DeleteIfOfflineProperty(false));
                invokeItem.Properties = properties.ToArray();
                return invokeItem;
            }
        }

        /// <inheritdoc/>
        protected override ConfigurationItem? ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // Same folder check as the other entry points, run before dispatch so both methods see
            // a validated path.
            ThrowIfPathInvalid(path);

            switch (methodId)
            {
                case "AddArchiveStorage":
                    return AddArchiveStorage(requestContext, item, path);
                case "RemoveArchiveStorage":
                    return RemoveArchiveStorage(requestContext, item, path);
                default:
                    throw new ArgumentException(@"Unknown methodId:" + methodId, nameof(methodId));
            }
        }

        private ConfigurationItem AddArchiveStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath invokeInfoItemPath)
        {
            ParamNullCheck(requestContext, nameof(requestContext));
            ParamNullCheck(item, nameof(item));
            ParamNullCheck(invokeInfoItemPath, nameof(invokeInfoItemPath));

            // Only the parent item type is checked here, since the folder and GUID checks already
            // ran in ExecuteMethod.
            ThrowIfWrongParentItemType(invokeInfoItemPath);

            // Each value stays null unless the property was sent and TryGetPropertyValue could
            // read it as that type; null values pick up the class defaults below.
            string? name = null;
            string? description = null;
            string? diskPath = null;
            int? retainMinutes = null;
            double? targetFramerate = null;
            bool? framerateReductionEnabled = null;
            long? maxSize = null;

            // With no properties at all, every numeric value falls back to its default while name,
            // description and disk path stay null.
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);

                item.Properties.TryGetPropertyValue("DiskPath", out diskPath);
                item.Properties.TryGetPropertyValue("RetainMinutes", out retainMinutes);
                item.Properties.TryGetPropertyValue("TargetFramerate", out targetFramerate);
                item.Properties.TryGetPropertyValue("FramerateReductionEnabled", out framerateReductionEnabled);
                item.Properties.TryGetPropertyValue("MaxSize", out maxSize);
            }

            // Read before any backend call, so an invalid schedule is reported as a property error
            // before storage is looked up or created.
            string scheduleXml = GetScheduleXml(item);

            // The recording storage Id comes from the invoke path; its Id and RecordingServerId
            // are copied into the new archive.
            var recordingStorage = Backend.QueryRecordingStorage(requestContext, invokeInfoItemPath.Id);
            if (recordingStorage == null)
                throw new ConfigurationFaultException.PathNotFoundException(invokeInfoItemPath.Text);

            try
            {
                // e.g. a request with only Name and DiskPath set yields RetainMinutes 1440,
                // MaxSize 1024, TargetFramerate 5 and framerate reduction off; the archive is
                // always created with Mounted true.
                var archiveStorage = new ArchiveStorageDataContract()
                {
                    RecordingServerId = recordingStorage.RecordingServerId,
                    Name = name,
                    Description = description,

                    // Video Retention
                    RetainMinutes = retainMinutes ?? DefaultRetainMinutes,
                    TargetFramerate = targetFramerate ?? DefaultTargetFramerate,
                    FramerateReductionEnabled = framerateReductionEnabled ?? DefaultFramerateReductionEnabled,

                    // Estimated Capacity
                    MaxSize = maxSize ?? DefaultMaxSize,
                    Path = diskPath!,

                    RecordingStorageId = recordingStorage.Id,
                    ArchiveSchedule = scheduleXml,
                    Mounted = true
                };

                // The result item is built from what the backend returns, not from the request
                // contract assembled above.
                archiveStorage = Backend.CreateArchiveStorage(requestContext, archiveStorage);

                ConfigurationItem result = ConvertToArchiveStorageConfigurationItem(invokeInfoItemPath, archiveStorage);

                return MethodTypesHelper.CreateInvokeResult(
                    result,
                    result.Path,
                    "Result",
                    "Success",
                    true,
                    Array.Empty<Property>());
            }
            catch (ArchiveStorageCreationException ex)
            {
                // Creation errors are attributed to Name and retention errors to RetainMinutes,
                // keeping the backend's message, so the client can mark the offending field.
                throw new PropertyInvalidException(ex.Message, "Name");
            }
            catch (StorageRetentionTimeException ex)
            {
                throw new PropertyInvalidException(ex.Message, "RetainMinutes");
            }
        }

        private ConfigurationItem RemoveArchiveStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ParamNullCheck(requestContext, nameof(requestContext));
            ParamNullCheck(item, nameof(item));
            ParamNullCheck(path, nameof(path));

            ThrowIfWrongParentItemType(path);

            // The archive to delete is the one chosen in the member-selection list, not the folder
            // the method was invoked on.
            var archiveStoragePath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            var deleteIfOfflineProperty = item.Properties.FirstOrDefault(p => p.Key == "DeleteIfOffline");

            bool deleteIfOffline = false;
            // A missing or empty DeleteIfOffline means false; values bool.TryParse accepts, such
            // as "True" or "false" in any case, are used, while anything else, e.g. "yes", throws.
            if (deleteIfOfflineProperty != null && !string.IsNullOrEmpty(deleteIfOfflineProperty.Value) && !bool.TryParse(deleteIfOfflineProperty.Value, out deleteIfOffline))
                throw new PropertyInvalidException("Property must be a boolean value.", "DeleteIfOffline");

            try
            {
                Backend.DeleteArchiveStorage(requestContext, archiveStoragePath.Id, deleteIfOffline);
            }
            catch (RemoveNonExistingArchiveStorageException)
            {
                // Removing an archive that no longer exists surfaces as PathNotFound for the
                // selected archive path.
                throw new ConfigurationFaultException.PathNotFoundException(archiveStoragePath.Text);
            }

            // No new item created.
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Returns the value stored as ArchiveSchedule on the new archive: the preset Id set by
        /// ValidateItemInternal when the first ArchiveSchedule child validates, otherwise the
        /// serialized default Schedule, which is also used when there are no children or no such
        /// child.
        /// </summary>
        private static string GetScheduleXml(ConfigurationItem item)
        {
            string? schedulePresetId = null;
            string scheduleXml = new Schedule().ToXml();

            if (item.Children != null)
            {
                var scheduleConfigItem = item.Children.Where(child => child.ItemType == "ArchiveSchedule").FirstOrDefault();
                if (scheduleConfigItem != null)
                {
                    var validation = ArchiveScheduleConfigurationApi.ValidateItemInternal(scheduleConfigItem, scheduleXml, out schedulePresetId);
                    if (!validation.ValidatedOk)
                    {
                        // Only the first error is reported; a failed validation with no error
                        // entries gets a generic message.
                        if (validation.ErrorResults.Any())
                            throw new PropertyInvalidException(validation.ErrorResults[0].ErrorText, validation.ErrorResults[0].ErrorProperty);

                        throw new PropertyInvalidException("Invalid schedule");
                    }
                }
            }

            schedulePresetId = schedulePresetId ?? scheduleXml;

            return schedulePresetId;
        }

        #endregion invoke method info (AddArchiveStorage, RemoveArchiveStorage)

        #region ConfigurationItem path/argument checking

        /// <summary>
        /// Path must be Folder path with ParentItemType = "Storage" and Id GUID
        /// e.g. {Management Server GUID}/Storage/The Archive Folder/21d6496c-aa7c-4f22-972d-91d71fe9bef1
        /// </summary>
        /// <exception cref="PathInvalidException"/>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // Delegates to the public static check so the same folder rule can be applied without
            // an instance.
            ThrowIfFolderPathInvalid(path);
        }

        /// <summary>
        /// Parent path must be the disk/storage on which this archive storage resides, i.e. the ID of the archive storage must be guid and the ItemType must be Storage.
        /// <br/>e.g. {Management Server GUID}/Storage/The Disk Path/23108c11-ed74-47e3-be4e-7105f07ef8ef -> PARENT: 23108c11-ed74-47e3-be4e-7105f07ef8ef
        /// </summary>
        /// <exception cref="PathInvalidException"/>
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // Tests ItemType rather than ParentItemType; string == is an ordinal comparison, so
            // "storage" in lower case fails.
            if (path.ItemType == "Storage" && StringExtensions.IsGuid(path.Id))
                return;

            throw new PathInvalidException("Invalid archive storage folder parent path: " + path?.Text);
        }

        /// <summary>
        /// Throws <see cref="PathInvalidException"/> if the path is not a valid folder representing archive storages created with this ConfigApi.
        /// <br/>e.g. {Management Server GUID}/Storage/The Disk Path/21d6496c-aa7c-4f22-972d-91d71fe9bef1 -> 21d6496c-aa7c-4f22-972d-91d71fe9bef1 is the Id of the disk path
        /// </summary>
        /// <exception cref="PathInvalidException"/>
        public static void ThrowIfFolderPathInvalid(ConfigurationItemPath path)
        {
            // All three must hold: a non-null folder path, parent item type exactly Storage, and
            // an Id that StringExtensions.IsGuid accepts; a null path throws with nothing after
            // the message's colon.
            if (path != null && path.IsFolder
                            && string.Equals(path.ParentItemType, "Storage", StringComparison.Ordinal)
                            && StringExtensions.IsGuid(path.Id))
                return;

            throw new PathInvalidException("Invalid archive storage folder path: " + path?.Text);
        }

        /// <remarks>This check if specific for the ArchiveStorageFolderApi.</remarks>
        /// <exception cref="PathInvalidException"/>
        public static void ThrowIfWrongParentItemType(ConfigurationItemPath path)
        {
            // Assumes path is non-null; both callers run ParamNullCheck on it first.
            if (!string.Equals(path.ParentItemType, "Storage", StringComparison.Ordinal)) throw new PathInvalidException("Parent item type must be Storage. Path: " + path.Text);
        }

        #endregion ConfigurationItem path/argument checking
    }
}

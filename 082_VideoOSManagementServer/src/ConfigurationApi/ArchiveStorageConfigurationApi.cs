/*
 * Serves the configuration-API view of one archive storage, identified by a GUID path id: reading
 * it, validating and saving edits, and running five named methods against it. Reads and writes go
 * through ArchiveStorage's query and update calls. SetItem and ValidateItem share
 * ValidateItemInternal, which parses client properties, range-checks them, fills omitted values
 * from the stored record, and has the storage layer and the archive schedule API validate the
 * merged result. Methods work in two steps: GetMethodInputParameters returns an "InvokeInfo" form
 * for a method id, and ExecuteMethod sends the same id to a handler that applies the change or
 * starts a task and wraps the outcome in a result item. Exceptions from the storage layer are
 * turned into path-not-found or property-invalid faults for the client.
 */
using System;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Keeps operations for the configuration api object ArchiveStorage.
    /// </summary>
    [EntityName("ConfigAPIArchiveStorage")]
    internal class ArchiveStorageConfigurationApi : ArchiveStorageConfigurationApiObjectBase
    {
        /// <summary>
        /// The disk path.
        /// </summary>
        public const string DiskPath = "DiskPath";

        /// <summary>
        /// Gets child items for ArchiveStorage.
        /// see <see cref="ConfigurationApiMain.GetChildItems"/>
        /// </summary>
        /// <param name="requestContext">see <see cref="ConfigurationApiMain.GetChildItems"/></param>
        /// <param name="path">see <see cref="ConfigurationApiMain.GetChildItems"/></param>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path is not valid</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">object related to path is not found</exception>
        /// <returns>empty array</returns>
        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // Null checks come before ThrowIfPathInvalid because that override reads path.Id
            // directly.
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");
            ThrowIfPathInvalid(path);
            // An archive storage has no children, but the id is still looked up. A path to a
            // storage that does not exist then fails with PathNotFoundException instead of
            // returning an empty array.
            if (ArchiveStorage.QueryArchiveStorage(requestContext, path.Id) == null)
                throw new ConfigurationFaultException.PathNotFoundException();

            return new ConfigurationItem[0];
        }

        /// <summary>
        /// Gets item with the path requested.
        /// see <see cref="ConfigurationApiMain.GetItem"/>
        /// </summary>
        /// <param name="requestContext">see <see cref="ConfigurationApiMain.GetItem"/></param>
        /// <param name="path">see <see cref="ConfigurationApiMain.GetItem"/></param>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path is not valid</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">object related to path is not found</exception>
        /// <returns>see <see cref="ConfigurationApiMain.GetItem"/></returns>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (path == null)
                throw new ArgumentNullException("path");
            ThrowIfPathInvalid(path);

            // Looks up the record by the GUID id from the path. Null means no archive storage has
            // that id.
            ArchiveStorageDataContract archiveStorageDataContract = ArchiveStorage.QueryArchiveStorage(requestContext, path.Id);
            if (archiveStorageDataContract == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // The parent path is built from the literal "Storage", the record's RecordingStorageId
            // and "ArchiveStorageFolder". The returned item's parent therefore follows the
            // recording storage the stored record belongs to, not anything in the request.
            return
                ConvertToArchiveStorageConfigurationItem(
                    ConfigurationItemPath.CreateFolderPath("Storage", archiveStorageDataContract.RecordingStorageId,
                        "ArchiveStorageFolder"), archiveStorageDataContract);
        }

        /// <summary>
        /// Sets item with path.
        /// see <see cref="ConfigurationApiMain.SetItem"/>
        /// </summary>
        /// <param name="requestContext">see <see cref="ConfigurationApiMain.SetItem"/></param>
        /// <param name="item">see <see cref="ConfigurationApiMain.SetItem"/></param>
        /// <param name="path">see <see cref="ConfigurationApiMain.SetItem"/></param>
        /// <param name="parentPath">see <see cref="ConfigurationApiMain.SetItem"/></param>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path or parentPath is not valid</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">object related to path is not found</exception>
        /// <exception cref="PropertyInvalidException">property is not valid</exception>
        /// <returns>see <see cref="ConfigurationApiMain.SetItem"/></returns>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Both path and parentPath must pass the same GUID-id rule before any validation or
            // lookup happens.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // Validate the item first
            ValidateResult validateResult =
                ValidateItemInternal(requestContext, item, path, out string name, out string description,
                out int? retainMinutes, out bool? framerateReductionEnabled, out long? maxSize, out double? targetFramerate,
                out string scheduleXml);
            // A failed validation goes back to the client as a ValidateResult instead of an
            // exception, and nothing is written. On success each out value has been through the
            // merge with the stored record, and the .Value reads below depend on that.
            if (!validateResult.ValidatedOk)
                return validateResult;

            try
            {
                // The contract is built from the merged values. The id comes from the request
                // path, and scheduleXml is the schedule produced by the archive schedule
                // validation.
                var archiveStorageDataContract = new ArchiveStorageDataContract
                {
                    Id = path.Id,
                    Name = name,
                    Description = description,
                    RetainMinutes = retainMinutes.Value,
                    MaxSize = maxSize.Value,
                    TargetFramerate = targetFramerate.Value,
                    FramerateReductionEnabled = framerateReductionEnabled.Value,
                    ArchiveSchedule = scheduleXml
                };
                // The contract returned by the update is what gets converted, so the client sees
                // the stored state rather than its own input echoed back.
                archiveStorageDataContract = ArchiveStorage.UpdateArchiveStorage(requestContext, archiveStorageDataContract);
                // Unlike GetItem, the parent path here is taken from the request item's
                // ParentPath.
                var resultConfigurationItem =
                    ConvertToArchiveStorageConfigurationItem(ConfigurationItemPath.CreatePath(item.ParentPath),
                        archiveStorageDataContract);

                return new ValidateResult { ValidatedOk = true, ResultItem = resultConfigurationItem };
            }
            catch (ArchiveStorageUpdateException)
            {
                // A failed update is reported as the storage path not being found.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            catch (ArchiveStorageRenameException exception)
            {
                // Rename and retention-time failures become property faults tied to "Name" and
                // "RetainMinutes". They keep the storage layer's message so the client can point
                // to the offending field.
                throw new PropertyInvalidException(exception.Message, "Name");
            }
            catch (StorageRetentionTimeException exception)
            {
                throw new PropertyInvalidException(exception.Message, "RetainMinutes");
            }
        }

        /// <summary>
        /// Validates item with path.
        /// see <see cref="ConfigurationApiMain.ValidateItem"/>
        /// </summary>
        /// <param name="requestContext">see <see cref="ConfigurationApiMain.ValidateItem"/></param>
        /// <param name="item">see <see cref="ConfigurationApiMain.ValidateItem"/></param>
        /// <param name="path">see <see cref="ConfigurationApiMain.ValidateItem"/></param>
        /// <param name="parentPath">see <see cref="ConfigurationApiMain.ValidateItem"/></param>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path or parentPath is not valid</exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">object related to path is not found</exception>
        /// <returns>see <see cref="ConfigurationApiMain.ValidateItem"/></returns>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            // Existence is checked up front, so a missing storage throws PathNotFoundException
            // before any property is parsed.
            if (ArchiveStorage.QueryArchiveStorage(requestContext, path.Id) == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            // Only the ValidateResult is used here. The merged out values are discarded, so
            // validating never writes anything.
            return ValidateItemInternal(requestContext, item, path, out var _, out var _, out var _, out var _, out var _, out var _, out var _);
        }

        /// <summary>
        /// Works in fixed steps: reset the outs, read the supplied properties, range-check the
        /// supplied numbers, load the stored record, merge, have the storage layer validate the
        /// merged set, then validate the schedule. Problems the client can fix come back as a
        /// failed ValidateResult. Exceptions are converted through ErrorHelper when it recognises
        /// them and rethrown otherwise.
        /// </summary>
        private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            out string name, out string description, out int? retainMinutes, out bool? framerateReductionEnabled, out long? maxSize, out double? targetFramerate,
            out string scheduleXml)
        {
            // Every out parameter must be assigned on all return paths. Null here means "not
            // supplied by the client" until the merge step fills it.
            name = null;
            description = null;
            retainMinutes = null;
            framerateReductionEnabled = null;
            maxSize = null;
            targetFramerate = null;
            scheduleXml = null;

            try
            {
                // When the item has no Properties, every value stays null and the merge takes all
                // of them from the stored record. The request is then validated against the stored
                // state alone.
                if (item.Properties != null)
                {
                    // The boolean results of TryGetPropertyValue are ignored, and only the out
                    // values are used. An ArgumentException raised while reading is handled by the
                    // catch below. The schedule is not read here; it is handled later by the
                    // archive schedule API.
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue("RetainMinutes", out retainMinutes);
                    item.Properties.TryGetPropertyValue("FramerateReductionEnabled", out framerateReductionEnabled);
                    item.Properties.TryGetPropertyValue("MaxSize", out maxSize);
                    item.Properties.TryGetPropertyValue("TargetFramerate", out targetFramerate);
                }
            }
            catch (ArgumentException ex)
            {
                //if exceptions are 'expected'- handle and create nice errorresult that the client can understand
                var validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                // ErrorHelper tries to map the exception to a ValidateResult against the item's
                // properties. Null means it could not, so the original exception is rethrown with
                // its stack intact.
                if (validateResult != null)
                    return validateResult;
                throw;
            }
            // Range checks run only on values the client supplied, and they run before the stored
            // record is read; stored values are not re-checked. Each check signals failure with
            // ArgumentOutOfRangeException, which becomes a single ErrorOutOfRange result. The
            // first failing check wins: if RetainMinutes and MaxSize are both out of range, only
            // "RetainMinutes" is reported.
            if (retainMinutes != null)
            {
                try
                {
                    Validation.CheckRetainMinutes(retainMinutes.Value, "RetainMinutes");
                }
                catch (ArgumentOutOfRangeException)
                {
                    return NewErrorOutOfRangeValidateResult("RetainMinutes",
                        ConfigurationApiResources.PropertyArchiveStorageRetainMinutes);
                }
            }
            // MaxSize follows the same pattern and is reached only if RetainMinutes passed or was
            // not supplied.
            if (maxSize != null)
            {
                try
                {
                    Validation.CheckMaxSize(maxSize.Value, "MaxSize");
                }
                catch (ArgumentOutOfRangeException)
                {
                    return NewErrorOutOfRangeValidateResult("MaxSize",
                        ConfigurationApiResources.PropertyArchiveStorageMaxSize);
                }
            }
            // TargetFramerate is checked last. Name, Description and FramerateReductionEnabled get
            // no range check here and are left to UpdateArchiveStorageValidation.
            if (targetFramerate != null)
            {
                try
                {
                    Validation.CheckTargetFramerate(targetFramerate.Value, "TargetFramerate");
                }
                catch (ArgumentOutOfRangeException)
                {
                    return NewErrorOutOfRangeValidateResult("TargetFramerate",
                        ConfigurationApiResources.PropertyArchiveStorageTargetFramerate);
                }
            }
            try
            {
                // The stored record is loaded here because the merge below needs its values. A
                // record missing at this point throws PathNotFoundException.
                ArchiveStorageDataContract archiveStorageDataContractOld = ArchiveStorage.QueryArchiveStorage(requestContext, path.Id);
                if (archiveStorageDataContractOld == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                // Each value the client omitted is taken from the stored record, which makes
                // SetItem a partial update. Example: a request carrying only Name keeps the stored
                // description, retention, max size, framerate flag and target framerate.
                name = name ?? archiveStorageDataContractOld.Name;
                description = description ?? archiveStorageDataContractOld.Description;
                retainMinutes = retainMinutes ?? archiveStorageDataContractOld.RetainMinutes;
                maxSize = maxSize ?? archiveStorageDataContractOld.MaxSize;
                framerateReductionEnabled = framerateReductionEnabled ?? archiveStorageDataContractOld.FramerateReductionEnabled;
                targetFramerate = targetFramerate ?? archiveStorageDataContractOld.TargetFramerate;

                // The storage layer validates the full merged set together with the stored
                // schedule, not the new one. The new schedule is validated separately below. An
                // ArgumentException or ArgumentNullException thrown anywhere in this try reaches
                // the catches that follow.
                ArchiveStorage.UpdateArchiveStorageValidation(requestContext, path.Id, name, description, retainMinutes.Value,
                    maxSize.Value, framerateReductionEnabled.Value, targetFramerate.Value, archiveStorageDataContractOld.ArchiveSchedule);

                //use archive schedule configuration api to validate the schedule
                var validateResult = ArchiveScheduleConfigurationApi.ValidateItem(item, archiveStorageDataContractOld, out scheduleXml);
                // The schedule validation reads the item against the stored record and sets
                // scheduleXml, which SetItem then writes. If it fails, its result is returned
                // unchanged.
                if (!validateResult.ValidatedOk)
                    return validateResult;

                // On success the ResultItem is the request item itself, not an item rebuilt from
                // the merged values.
                return new ValidateResult {ValidatedOk = true, ResultItem = item};
            }
            catch (ArgumentNullException ex)
            {
                //if exceptions are 'expected'- handle and create nice errorresult that the client can understand
                var validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it. Both take the same path: ErrorHelper is tried first, and the exception is
                // rethrown if it returns null.
                if (validateResult != null)
                    return validateResult;
                throw;
            }
            catch (ArgumentException ex)
            {
                //if exceptions are 'expected'- handle and create nice errorresult that the client can understand
                var validateResult = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (validateResult != null)
                    return validateResult;
                throw;
            }
        }

        /// <summary>
        /// Builds a failed result holding exactly one error. ErrorProperty is the property key,
        /// ErrorText is the ErrorOutOfRange resource format filled with the display name using
        /// invariant culture, and ErrorTextId is the fixed key "ErrorOutOfRange". ResultItem is
        /// null.
        /// </summary>
        private static ValidateResult NewErrorOutOfRangeValidateResult(string propertyName, string propertyDisplayName)
        {
            return new ValidateResult
            {
                ErrorResults =
                    new[]
                    {
                        new ErrorResult
                        {
                            ErrorProperty = propertyName,
                            ErrorText = string.Format(CultureInfo.InvariantCulture, ConfigurationApiResources.ErrorOutOfRange,
                                propertyDisplayName),
                            ErrorTextId = "ErrorOutOfRange"
                        }
                    },
                ValidatedOk = false,
                ResultItem = null
            };
        }

        /// <summary>
        /// Gets method input parameters for ArchiveStorage.
        /// see <see cref="ConfigurationApiBase.GetMethodInputParameters"/>
        /// </summary>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path is not valid</exception>
        /// <exception cref="ArgumentException">methodId id unknown</exception>
        /// <returns>see <see cref="ConfigurationApiBase.GetMethodInputParameters"/></returns>
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            ThrowIfPathInvalid(path);

            // The five ids here must stay in step with the switch in ExecuteMethod. The local
            // functions below read the captured request item, so every form echoes that item's
            // Path and ParentPath.
            switch (methodId)
            {
                case "ReadArchiveStorageInformation":
                    return CreateInvokeInfoReadArchiveStorageInformation();
                case "MoveArchiveStorage":
                    return CreateInvokeInfoMoveArchiveStorage();
                case "SetFramerateReductionArchiveStorage":
                    return CreateInvokeInfoSetFramerateReductionArchiveStorage();
                case "MountArchiveStorage":
                    return CreateInvokeInfoMountArchiveStorage();
                case "UnmountArchiveStorage":
                    return CreateInvokeInfoUnmountArchiveStorage();
                default:
                    // An unknown id throws ArgumentException, with "methodId" as the parameter
                    // name.
                    throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
            }

            /// <summary>
            /// Create the result invoking read ArchiveStorage information 
            /// </summary>
            /// <returns></returns>
            ConfigurationItem CreateInvokeInfoReadArchiveStorageInformation()
            {
                // Read, mount and unmount need no input, so their forms carry an empty property
                // array and only their own method id.
                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.MethodReadArchiveStorageInformation,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "ReadArchiveStorageInformation" },
                    Properties = Array.Empty<Property>()
                };
            }

            /// <summary>
            /// Create the result invoking move archive storage 
            /// </summary>
            /// <returns></returns>
            ConfigurationItem CreateInvokeInfoMoveArchiveStorage()
            {
                // This local is a disk path taken from the request's "Path" property, not the
                // configuration path parameter. It stays null when the item has no Properties and
                // is passed to the DiskPath field of the form.
                string path = null;

                item.Properties?.TryGetPropertyValue("Path", out path);

                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.WizardMoveArchiveStorage,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "MoveArchiveStorage" },
                    Properties = new[]
                    {
                        ArchiveStoragePropertyDefinition.DiskPathProperty(path, true)
                    }
                };
            }

            /// <summary>
            /// Create the result invoking set framerate reduction archive storage 
            /// </summary>
            /// <returns></returns>
            ConfigurationItem CreateInvokeInfoSetFramerateReductionArchiveStorage()
            {
                // When the client does not send FramerateReductionEnabled with this request, the
                // form is shown with the value false.
                bool? framerateReductionEnabled = null;
                item.Properties?.TryGetPropertyValue("FramerateReductionEnabled", out framerateReductionEnabled);

                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.PropertyArchiveStorageFramerateReductionEnabled,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "SetFramerateReductionArchiveStorage" },
                    Properties = new[]
                    {
                        ArchiveStoragePropertyDefinition.FramerateReductionEnabledProperty(framerateReductionEnabled.GetValueOrDefault())
                    }
                };
            }

            /// <summary>
            /// Create the result invoking mount ArchiveStorage
            /// </summary>
            /// <returns></returns>
            ConfigurationItem CreateInvokeInfoMountArchiveStorage()
            {
                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.MethodMountArchiveStorage,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "MountArchiveStorage" },
                    Properties = Array.Empty<Property>()
                };
            }

            /// <summary>
            /// Create the result invoking unmount ArchiveStorage
            /// </summary>
            /// <returns></returns>
            ConfigurationItem CreateInvokeInfoUnmountArchiveStorage()
            {
                return new ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = UIHints.DirectionVertical,
                    ItemCategory = ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.MethodUnmountArchiveStorage,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { "UnmountArchiveStorage" },
                    Properties = Array.Empty<Property>()
                };
            }
        }

        /// <summary>
        /// Executes method on ArchiveStorage.
        /// see <see cref="ConfigurationApiBase.ExecuteMethod"/>
        /// </summary>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path is not valid</exception>
        /// <exception cref="ArgumentException">methodId id unknown</exception>
        /// <returns>see <see cref="ConfigurationApiBase.ExecuteMethod"/></returns>
        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item,
            ConfigurationItemPath path,
            string methodId)
        {
            ThrowIfPathInvalid(path);

            // Read information and set framerate reduction complete inside the call and report
            // success directly. Move, mount and unmount return a result built from the value
            // returned by the corresponding Task call.
            switch (methodId)
            {
                case "ReadArchiveStorageInformation":
                    return ReadArchiveStorageInformation(requestContext, item, path);
                case "MoveArchiveStorage":
                    return MoveArchiveStorage(requestContext, item, path);
                case "SetFramerateReductionArchiveStorage":
                    return SetFramerateReductionArchiveStorage(requestContext, item, path);
                case "MountArchiveStorage":
                    return MountArchiveStorage(requestContext, item, path);
                case "UnmountArchiveStorage":
                    return UnmountArchiveStorage(requestContext, item, path);
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
            }
        }

        /// <summary>
        /// Starts the ReadArchiveStorageInformation execution.
        /// </summary>
        /// <param name="requestContext">The request context.</param>
        /// <param name="item">The item.</param>
        /// <param name="path">The path.</param>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        private static ConfigurationItem ReadArchiveStorageInformation(IGeminiRequestContext requestContext,
            ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");

            // Delegates to the storage-information API, using an "ArchiveStorageInformation" item
            // path with the same id as this storage. That API's item becomes the body of the
            // result, reported with a "Success" value.
            var storageInformationConfigurationApi = new StorageInformationConfigurationApi();
            ConfigurationItemPath storageInformationPath =
                ConfigurationItemPath.CreateItemPath("ArchiveStorageInformation",
                    path.Id);
            ConfigurationItem archiveStorageInformationConfigurationItem =
                storageInformationConfigurationApi.GetItem(requestContext, storageInformationPath);

            return MethodTypesHelper.CreateInvokeResult(archiveStorageInformationConfigurationItem,
                archiveStorageInformationConfigurationItem.Path, "Result", "Success", true, Array.Empty<Property>());
        }

        /// <summary>
        /// Starts the MoveArchiveStorage execution. 
        /// </summary>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        private static ConfigurationItem MoveArchiveStorage(IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");

            // DiskPath is required. Missing Properties or a missing key throws a "Property not
            // set" PropertyInvalidException for DiskPath before the path is checked.
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(DiskPath, out string diskPathString))
                throw new PropertyInvalidException("Property not set", DiskPath);
            try
            {
                // Only an ArgumentNullException from CheckPath is turned into a DiskPath property
                // fault. Any other exception type leaves this method unchanged.
                Validation.CheckPath(diskPathString, DiskPath);
            }
            catch (ArgumentNullException)
            {
                throw new PropertyInvalidException("Property not valid", DiskPath);
            }

            // The move runs as a task for this storage id. The returned item is built from the
            // task object rather than from an immediate success flag.
            var task = Task.MoveArchiveStorage(requestContext, path.Id, diskPathString);
            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(task, item, "Result");
        }

        /// <summary>
        /// Starts the MountArchiveStorage execution. 
        /// </summary>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        private static ConfigurationItem MountArchiveStorage(IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");

            // Mount takes no input, so only the storage id is passed to the task call.
            var task = Task.MountArchiveStorage(requestContext, path.Id);
            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(task, item, "Result");
        }

        /// <summary>
        /// Starts the UnmountArchiveStorage execution. 
        /// </summary>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        private static ConfigurationItem UnmountArchiveStorage(IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");

            // Unmount follows the same pattern as mount: the storage id goes to the task call, and
            // the task is wrapped in the result.
            var task = Task.UnmountArchiveStorage(requestContext, path.Id);
            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(task, item, "Result");
        }

        /// <summary>
        /// Starts the SetFramerateReductionArchiveStorage execution. 
        /// </summary>
        /// <exception cref="ArgumentNullException">if any argument is null</exception>
        private static ConfigurationItem SetFramerateReductionArchiveStorage(IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");
            if (item == null)
                throw new ArgumentNullException("item");
            if (path == null)
                throw new ArgumentNullException("path");

            // Here FramerateReductionEnabled is required and a missing value throws. The form
            // builder, by contrast, falls back to false when the value is absent.
            if (item.Properties == null ||
                !item.Properties.TryGetPropertyValue("FramerateReductionEnabled", out bool? framerateReductionEnabled))
                throw new PropertyInvalidException("Property not set", "FramerateReductionEnabled");

            try
            {
                // The flag is applied directly, without a task. Both storage exceptions below
                // become PathNotFoundException with item.Path, so the client sees the same fault
                // for either.
                ArchiveStorage.EnableFramerateReduction(requestContext, path.Id, framerateReductionEnabled.Value);
            }
            catch (ArchiveStorageUpdateException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(item.Path);
            }
            catch (EnableFramerateReductionArchiveStorageNotFoundException)
            {
                throw new ConfigurationFaultException.PathNotFoundException(item.Path);
            }

            // Reached only when the call returned without an exception. The result echoes the
            // request item with "Success".
            return MethodTypesHelper.CreateInvokeResult(item, item.Path, "Result", "Success", true, Array.Empty<Property>());
        }


        /// <summary>
        /// Validates the ArchiveStorage id of path.
        /// see <see cref="ConfigurationApiBase.ThrowIfPathInvalid"/>
        /// </summary>
        /// <param name="path">see <see cref="ConfigurationApiBase.ThrowIfPathInvalid"/></param>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">path is not valid</exception>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // The id must parse as a GUID. For example, an id of "abc" throws PathInvalidException
            // with "Invalid id. Path: " followed by the path text. Every public entry point and
            // both method hooks in this class call this before the id is used.
            if (!path.Id.IsGuid())
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
        }

        /// <summary>
        /// Throws <see cref="ConfigurationFaultException.PathInvalidException"/> if not valid parent path.
        /// see <see cref="ConfigurationApiBase.ThrowIfParentPathInvalid"/>
        /// </summary>
        /// <param name="path">see <see cref="ConfigurationApiBase.ThrowIfPathInvalid"/></param>
        /// <exception cref="ConfigurationFaultException.PathInvalidException">if not valid parent path</exception>
        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // Parent-path validity is decided entirely by the archive storage folder API's static
            // check.
            ArchiveStorageFolderConfigurationApi.ThrowIfFolderPathInvalid(path);
        }
    }
}

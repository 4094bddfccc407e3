/*
 * Exposes the recording storages of a recording server through the configuration API. It lists
 * them under a per-server storage folder, reads one storage as a configuration item, validates and
 * saves edits, and runs storage methods such as adding, removing, moving, setting a default and
 * managing encryption. Each request first checks its path with ThrowIfPathInvalid or ValidatePath,
 * then queries RecordingStorage or RecordingServer, and ConvertToStorageConfigurationItem turns a
 * storage into an item and decides which methods it offers. InvokeMethod runs a two-stage
 * exchange: a call with an ordinary item returns an InvokeInfo item describing the inputs, and a
 * call with that filled InvokeInfo item performs the action. SetItem and ValidateItem share
 * ValidateItemInternal, which fills unset fields from the stored storage so that SetItem can build
 * a complete update.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

using static VideoOS.ConfigurationAPI.ConfigurationFaultException;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The class carries two entity names, one for a storage and one for a storage folder, and
    /// implements IConfigurationApiSupport so that get, set, validate and invoke requests for those
    /// item types arrive here. Only the public entry points are instance methods; every helper
    /// below is static and the class keeps no fields, so each call works only from its request
    /// context and arguments.
    /// </summary>
    [EntityName("ConfigAPIStorage")]
    [EntityName("ConfigAPIStorageFolder")]
    internal class RecordingStorageConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {

        /// <summary>
        /// Property key under which AddStorage and MoveRecordingStorage read the disk location from
        /// the submitted invoke item.
        /// </summary>
        public const string DiskPath = "DiskPath";

        /// <summary>
        /// Property key under which DisableEncryption, ChangeEncryptionMethod and
        /// ValidateEncryptionPasswordMethod read the current password, and under which
        /// EnableEncryption reads the password to encrypt with.
        /// </summary>
        public const string Password = "Password";

        /// <summary>
        /// Lists children for two path kinds. A storage folder yields one item for each storage of
        /// the recording server whose id the folder path carries, and a storage yields a single
        /// archive-storage folder item. Any other item type throws NotSupportedException. The
        /// arguments are null-checked before ThrowIfPathInvalid because that helper reads
        /// path.IsFolder without a null check.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (path == null)
                throw new ArgumentNullException("path");

            // For a folder path this demands a recording-server parent, and for any path it
            // demands a GUID id, so malformed ids fail here before any query runs.
            ThrowIfPathInvalid(path);

            string pathType = path.ItemType;

            // This comparison ignores case, so a storage-folder type name in any casing reaches
            // this branch.
            if (string.Equals(pathType, ConfigurationItemPath.ItemTypes.StorageFolder, StringComparison.OrdinalIgnoreCase))
            {
                // Query storages available on Recording Server
                string recordingServerId = path.Id;
                // The id of a folder path is the recording server id, not a storage id. A server
                // with no storages gives an empty array, and the loop then returns an empty result
                // rather than an error.
                RecordingStorage[] storages = RecordingStorage.QueryRecordingStorages(requestContext, recordingServerId);
                List<ConfigurationItem> items = new List<ConfigurationItem>();
                foreach (RecordingStorage recordingStorage in storages)
                {
                    // Each storage item is parented to the folder path that was asked for.
                    ConfigurationItem item = ConvertToStorageConfigurationItem(path, recordingStorage);
                    items.Add(item);
                }
                return items.ToArray();
            }
            else if (string.Equals(pathType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.OrdinalIgnoreCase))
            {
                // Get item from storage folder.
                // Verify the recording storage exists.
                string storageId = path.Id;
                // The storage is looked up only to confirm that it exists; none of its data goes
                // into the result.
                RecordingStorage recordingStorage = RecordingStorage.QueryRecordingStorage(requestContext, storageId);
                if (recordingStorage == null)
                {
                    throw new PathNotFoundException();
                }

                // The only child of a storage is an archive-storage folder parented to the storage
                // path; the folder's own contents are not produced here.
                ConfigurationItem archiveFolder = GroupConfigurationItemFactory.CreateFolderItem(
                    ConfigurationItemPath.ItemTypes.ArchiveStorageFolder, path);
                return new ConfigurationItem[] { archiveFolder };
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the single item a path names. For a storage folder it confirms that the
        /// recording server exists and returns the folder item. For a storage it returns the full
        /// storage item with its properties and method list. The folder comparison ignores case,
        /// but the storage comparison below is ordinal, so a storage type name must match its
        /// casing exactly.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.StorageFolder, StringComparison.OrdinalIgnoreCase))
            {
                // Check Recording server
                string recordingServerId = path.Id;
                // The folder id is the recording server id; an unknown server throws
                // PathNotFoundException carrying the requested path text.
                RecordingServer recordingServer = VideoOS.Management.Server.RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
                if (recordingServer == null)
                {
                    throw new PathNotFoundException(path.Text);
                }

                // The folder's parent is rebuilt as the recording server item with the same id,
                // and CreateFolderItem then yields the storage folder under it.
                ConfigurationItemPath parentPath = new ConfigurationItemPathBuilder()
                {
                    ItemType = ConfigurationItemPath.ItemTypes.RecordingServer,
                    Id = path.Id,
                }.CreatePath();
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationItemPath.ItemTypes.StorageFolder, parentPath);
            }
            else if (string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                RecordingStorage recordingStorage = RecordingStorage.QueryRecordingStorage(requestContext, path.Id);
                if (recordingStorage == null)
                    throw new PathNotFoundException(path.Text);

                // The parent comes from the storage's own RecordingServerId, not from the request,
                // so a caller needs only the storage id. For example, a storage S on server R gets
                // the storage-folder path under R as its parent.
                var parentPath = ConfigurationItemPath.CreateFolderPath(
                    ConfigurationItemPath.ItemTypes.RecordingServer,
                    recordingStorage.RecordingServerId,
                    ConfigurationItemPath.ItemTypes.StorageFolder);

                return ConvertToStorageConfigurationItem(parentPath, recordingStorage);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Dispatches a named method in two stages chosen by isInvokeInfo. When the incoming item
        /// is not an InvokeInfo item, a description of the inputs is returned for the caller to
        /// fill. When it is one, the action runs with those inputs. ValidateArguments requires the
        /// method name to appear in item.MethodIds, which is why the InvokeInfo items built below
        /// list exactly the method they describe, so the second call passes that check.
        /// </summary>
        public ConfigurationItem InvokeMethod(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            string method)
        {
            ValidateArguments(item, path, method);

            // Ordinal comparison, so only the exact InvokeInfo type name triggers the action
            // stage; anything else gets the description stage.
            bool isInvokeInfo = string.Equals(item.ItemType, ConfigurationItemPath.ItemTypes.InvokeInfo, StringComparison.Ordinal);

            switch (method)
            {
                case RecordingStorageMethodNames.AddStorage:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoAddStorage(item, method)
                            : AddStorage(requestContext, item, path);
                case RecordingStorageMethodNames.RemoveStorage:
                    // For removal, the description stage offers the current children of the path
                    // as choices through GetChildItems. This stage therefore throws
                    // NotSupportedException for any path type that GetChildItems rejects.
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoRemoveStorage(item, GetChildItems(requestContext, path), method)
                            : RemoveStorage(requestContext, item, path);
                // "GetAnyUsingStorage" falls through to the device query, so both names produce
                // the same description and the same result.
                case "GetAnyUsingStorage":
                case RecordingStorageMethodNames.GetDevicesUsingStorage:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoGetDevicesUsingStorage(item, method)
                            : GetDevicesUsingStorage(requestContext, item, path);
                case RecordingStorageMethodNames.ReadStorageInformation:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoReadStorageInformation(item, method)
                            : ReadStorageInformation(requestContext, item, path);
                case RecordingStorageMethodNames.SetStorageAsDefault:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoSetStorageAsDefault(item, method)
                            : SetStorageAsDefault(requestContext, item, path);
                case RecordingStorageMethodNames.DisableEncryption:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoDisableEncryption(item, method)
                            : DisableEncryption(requestContext, item, path);
                case RecordingStorageMethodNames.EnableEncryption:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoEnableEncryption(item, method)
                            : EnableEncryption(requestContext, item, path);
                case RecordingStorageMethodNames.MoveRecordingStorage:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoMoveRecordingStorage(item, method)
                            : MoveRecordingStorage(requestContext, item, path);
                case RecordingStorageMethodNames.ChangeEncryptionMethod:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoChangeEncryptionMethod(item, method)
                            : ChangeEncryptionMethod(requestContext, item, path);
                case RecordingStorageMethodNames.ChangePasswordStorageEncryption:
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoChangeEncryptionPassword(item, method)
                            : ChangeEncryptionPassword(requestContext, item, path);
                // The literal name here must stay equal to the one
                // ConvertToStorageConfigurationItem adds for encrypted storages; otherwise
                // ValidateArguments or this switch would reject it.
                case "ValidateStorageEncryptionPassword":
                    return
                        !isInvokeInfo
                            ? CreateInvokeInfoValidateEncryptionPasswordMethod(item, method)
                            : ValidateEncryptionPasswordMethod(requestContext, item, path);
                default:
                    // A name that passed ValidateArguments because it is listed in item.MethodIds,
                    // but has no case here, ends as ArgumentException.
                    throw new ArgumentException("Unknown methodId:" + method);
            }
        }

        /// <summary>
        /// The null checks come before the MethodIds lookup because that lookup dereferences item.
        /// The request context is not checked here; the handlers that need it check it themselves.
        /// </summary>
        private static void ValidateArguments(ConfigurationItem item, ConfigurationItemPath path, string method)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            if (method == null)
                throw new ArgumentNullException("method");

            if (path == null)
                throw new ArgumentNullException("path");

            if (!item.MethodIds.Contains(method))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", method, item.ItemType), "method");
        }

        /// <summary>
        /// Describes the inputs for changing the encryption method: an editable encryption-method
        /// property preset to Strong, and an empty password property. Path and ParentPath are
        /// copied from the target item so that the second stage arrives with the storage path.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoChangeEncryptionMethod(ConfigurationItem item, string methodId)
        {
            Property encryptionProperty = RecordingStoragePropertyDefinition.EncryptionMethodProperty(EncryptionMethod.Strong);
            encryptionProperty.IsSettable = true;

            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.MethodChangeEncryptionMethod,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] { encryptionProperty, RecordingStoragePropertyDefinition.PasswordProperty(string.Empty) },
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Describes a password change with two empty inputs, the current password and the new one.
        /// The action stage reads them under the keys "oldPassword" and "newPassword".
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoChangeEncryptionPassword(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.MethodChangeEncryptionPassword,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] { RecordingStoragePropertyDefinition.CurrentPasswordProperty(string.Empty), RecordingStoragePropertyDefinition.NewPasswordProperty(string.Empty) },
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Describes password validation; the only input is an empty password property, read back
        /// under the Password key.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoValidateEncryptionPasswordMethod(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.MethodValidateStorageEncryptionPassword,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] { RecordingStoragePropertyDefinition.PasswordProperty(string.Empty) },
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Requires a non-folder storage path, an encryption method and the current password; a
        /// missing input throws PropertyInvalidException before anything starts. The change runs as
        /// a Task started by Task.ChangeRecordingStorageEncryptionMethod, and the caller receives
        /// an item that refers to that task through TaskHelperFunctions, not the finished outcome.
        /// </summary>
        private static ConfigurationItem ChangeEncryptionMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ValidatePath(path);

            // Verify encryption method provided
            EncryptionMethod? encryptionMethod;
            // Each condition repeats the null check on Properties so that each lookup stands on
            // its own. A false return throws, so encryptionMethod.Value is read below only after a
            // successful lookup.
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.EncryptionMethod,
                out encryptionMethod))
            {
                throw new PropertyInvalidException("No encryption method provided.");
            }

            string oldPassword;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(Password,
                out oldPassword))
            {
                throw new PropertyInvalidException("No password was provided for disabling encryption.", Password);
            }

            // Invoke the task
            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                Task.ChangeRecordingStorageEncryptionMethod(requestContext,
                path.Id,
                encryptionMethod.Value,
                oldPassword),
                item,
                "Result");
        }

        /// <summary>
        /// Requires a non-folder storage path and both passwords under the literal keys
        /// "oldPassword" and "newPassword"; each missing one throws PropertyInvalidException naming
        /// that key. Starting the task can raise RecordingStorageUpdateException, which is reported
        /// as PathNotFoundException for the storage path. Any other exception passes through
        /// unchanged.
        /// </summary>
        private static ConfigurationItem ChangeEncryptionPassword(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ValidatePath(path);

            // Verify passwords provided
            string oldPassword;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue("oldPassword",
                out oldPassword))
            {
                throw new PropertyInvalidException("No password was provided for changing the password.", "oldPassword");
            }

            string newPassword;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue("newPassword",
                out newPassword))
            {
                throw new PropertyInvalidException("No new password was provided for changing the password.", "newPassword");
            }

            // Invoke the task
            Task task = null;
            try
            {
                // The catch below always throws, so by the return statement task holds whatever
                // this call returned.
                task = Task.ChangeRecordingStorageEncryptionPassword(requestContext,
                path.Id,
                oldPassword,
                newPassword);
            }
            catch (RecordingStorageUpdateException)
            {
                throw new PathNotFoundException(path.Text);
            }

            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(task,
                item,
                "Result");
        }


        /// <summary>
        /// Checks a password against the storage's encryption without changing anything. A wrong
        /// password is not an exception: the answer comes back as the result value "Success" or
        /// "Error" on an invoke result for the item's own path. Only
        /// RecordingStorageConfigureEncryptionException is turned into PathNotFoundException.
        /// </summary>
        private static ConfigurationItem ValidateEncryptionPasswordMethod(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            ValidatePath(path);

            // Verify password provided
            string password;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(Password, out password))
            {
                throw new PropertyInvalidException("No password was provided for validate password.", Password);
            }

            // Invoke the method
            bool result = false;
            try
            {
                result = RecordingStorage.ValidateEncryptionPassword(requestContext, path.Id, password);
            }
            catch (RecordingStorageConfigureEncryptionException)
            {
                throw new PathNotFoundException(path.Text);
            }
            ConfigurationItem InvokeResult = null;
            if (result)
            {
                InvokeResult = MethodTypesHelper.CreateInvokeResult(item, item.Path, "Result", "Success");
            }
            else
            {
                InvokeResult = MethodTypesHelper.CreateInvokeResult(item, item.Path, "Result", "Error");
            }

            return InvokeResult;
        }

        /// <summary>
        /// Describes disabling encryption; the only input asked for is an empty password property.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoDisableEncryption(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardDisableEncryption,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] { RecordingStoragePropertyDefinition.PasswordProperty(string.Empty) },
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Requires a non-folder storage path and the current password. Disabling can start several
        /// tasks, returned as an array, and ConvertTasksToInvokeResult packs a reference to each
        /// into one result item.
        /// </summary>
        private static ConfigurationItem DisableEncryption(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            ValidatePath(path);

            // Verify password provided
            string password;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(Password, out password))
            {
                throw new PropertyInvalidException("No password was provided for disabling encryption.", Password);
            }

            // Invoke the task
            Task[] tasks = Task.DisableRecordingStorageEncryption(requestContext, path.Id, password);

            return ConvertTasksToInvokeResult(item, tasks);
        }

        /// <summary>
        /// Describes enabling encryption: an empty password first, then an editable
        /// encryption-method property preset to Light.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoEnableEncryption(ConfigurationItem item, string methodId)
        {
            Property encryptionProperty = RecordingStoragePropertyDefinition.EncryptionMethodProperty(EncryptionMethod.Light);
            encryptionProperty.IsSettable = true;

            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardEnableEncryption,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[]
                             {
                                 RecordingStoragePropertyDefinition.PasswordProperty(string.Empty),
                                 encryptionProperty
                             },
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Unlike its siblings, this method rejects a null Properties collection with a plain
        /// ArgumentException rather than PropertyInvalidException. The password is checked before
        /// the method, so when both are missing the error names Password. Like DisableEncryption,
        /// the work runs as an array of tasks that are bundled into one result.
        /// </summary>
        private static ConfigurationItem EnableEncryption(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path)
        {
            ValidatePath(path);

            if (item.Properties == null)
            {
                throw new ArgumentException("Item properties collection is null");
            }

            // Verify password provided
            string password;
            if (!item.Properties.TryGetPropertyValue(Password, out password))
            {
                throw new PropertyInvalidException("No password was provided for enabling encryption.", Password);
            }

            // Verify encryption method provided
            EncryptionMethod? encryptionMethod;
            if (!item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.EncryptionMethod,
                out encryptionMethod))
            {
                throw new PropertyInvalidException("No encryption method was provided for enabling encryption.",
                    RecordingStoragePropertyDefinition.PropertyNames.EncryptionMethod);
            }

            // Invoke the task
            Task[] tasks = Task.EnableRecordingStorageEncryption(requestContext, path.Id, encryptionMethod.Value, password);

            return ConvertTasksToInvokeResult(item, tasks);
        }


        /// <summary>
        /// Replaces item.Properties with one property per task. Each property is named from the
        /// task type plus "TaskPath" and holds the text of that task's item path. The item is then
        /// wrapped as a successful invoke result with no path. For example, one task whose type
        /// prints as Foo with id G gives the property "FooTaskPath" holding the path of task item
        /// G. Two tasks of the same type yield two properties with the same name, and an empty
        /// array leaves the item with no properties. The submitted inputs, the password among them,
        /// are dropped by this replacement.
        /// </summary>
        private static ConfigurationItem ConvertTasksToInvokeResult(ConfigurationItem item, Task[] tasks)
        {
            // Bundle them all together in one result item
            List<Property> taskPaths = new List<Property>();
            foreach (Task task in tasks)
            {
                string propertyName = string.Format(CultureInfo.InvariantCulture, "{0}TaskPath", task.Type.ToString());
                string taskPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemPath.ItemTypes.Task, task.Id).Text;
                taskPaths.Add(new Property(propertyName, taskPath));
            }

            item.Properties = taskPaths.ToArray();
            return MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success");
        }

        /// <summary>
        /// Saves edits to one storage. Validation runs first, and a failed result is returned as it
        /// is, without saving. On success ValidateItemInternal has given every out value either the
        /// submitted value or the stored one, so each .Value read below has a value. The update
        /// returns the stored storage, which is converted back into an item under the submitted
        /// item's ParentPath.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // All four arguments are null-checked before either path is inspected, because
            // ThrowIfPathInvalid dereferences its argument.
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);

            ThrowIfPathInvalid(path);
            // The parent path must pass the same rule, so a folder parent needs a recording server
            // above it and a GUID id.
            ThrowIfPathInvalid(parentPath);

            // Only storage items can be saved; folders and other types throw
            // NotSupportedException.
            if (string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                // Parse properties
                string name;
                string description;
                int? retainMinutes;
                bool? signing;
                long? maxSize;
                EncryptionMethod? encryption;
                ValidateResult validateResult = ValidateItemInternal(requestContext, item, path, out name, out description, out retainMinutes, out signing,
                    out maxSize, out encryption);
                if (validateResult.ValidatedOk == false)
                {
                    return validateResult;
                }

                // Oki => validation is successful, so continue...
                try
                {
                    // The id comes from the path, not from the item's properties, so the storage
                    // updated is the one the path names.
                    RecordingStorage recordingStorage = new RecordingStorage
                                                        {
                                                            Id = path.Id,
                                                            Name = name,
                                                            Description = description,
                                                            Signing = signing.Value,
                                                            RetainMinutes = retainMinutes.Value,
                                                            MaxSize = maxSize.Value,
                                                            Encryption = encryption.Value,
                                                        };
                    // The returned storage replaces the local one so that the result item reflects
                    // what was stored, including fields this method did not set.
                    recordingStorage = RecordingStorage.UpdateRecordingStorage(requestContext, recordingStorage);

                    // Convert it to a configuration item.
                    ConfigurationItem addedItem = ConvertToStorageConfigurationItem(item.ParentPath, recordingStorage);

                    // Return the result
                    return new ValidateResult
                           {
                               ValidatedOk = true,
                               ResultItem = addedItem
                           };
                }
                catch (RecordingStorageUpdateException)
                {
                    // An update failure means the storage could not be found or written, and it is
                    // reported against the requested path.
                    throw new PathNotFoundException(path.Text);
                }
                catch (RecordingStorageRenameException ex)
                {
                    // A rename failure is tied to the Name property, so a client can show the
                    // message next to that field.
                    throw new PropertyInvalidException(ex.Message, "Name");
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Checks a proposed edit without saving it. The storage is looked up first so that an
        /// unknown id gives PathNotFoundException, and ValidateItemInternal then repeats that
        /// lookup and does the checks. The out values it fills are discarded here.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                RecordingStorage recordingStorage = RecordingStorage.QueryRecordingStorage(requestContext, path.Id);
                if (recordingStorage == null)
                {
                    throw new PathNotFoundException(path.Text);
                }

                // Parse the item
                string name;
                string description;
                int? retainMinutes;
                bool? signing;
                long? maxSize;
                EncryptionMethod? encryption;

                var result = ValidateItemInternal(requestContext, item, path, out name,
                    out description, out retainMinutes, out signing, out maxSize, out encryption);
                return result;
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Works in three stages. It reads whichever properties are present, range-checks retain
        /// minutes and max size when they are given, then fills each missing value from the stored
        /// storage and lets UpdateRecordingStorageValidation judge the full combination. Errors
        /// that ErrorHelper can tie to a property come back as a failed ValidateResult, and other
        /// errors propagate. On success the result item is the submitted item, unchanged.
        /// </summary>
        private static ValidateResult ValidateItemInternal(
            IGeminiRequestContext requestContext,
            ConfigurationItem item,
            ConfigurationItemPath path,
            out string name,
            out string description,
            out int? retainMinutes,
            out bool? signing,
            out long? maxSize,
            out EncryptionMethod? encryption)
        {
            if (string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                // Parse the item
                name = null;
                description = null;
                retainMinutes = null;
                signing = null;
                maxSize = null;
                encryption = null;

                try
                {
                    // Parse item.
                    if (item.Properties != null)
                    {
                        // An ArgumentException raised while reading any of these is caught below.
                        // It becomes a validation result when ErrorHelper can map it to a
                        // property, and is rethrown otherwise.
                        item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.PropertyNames.Name, out name);
                        item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.PropertyNames.Description, out description);
                        item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.RetainMinutes, out retainMinutes);
                        item.Properties.TryGetPropertyValue<bool>(RecordingStoragePropertyDefinition.PropertyNames.Signing, out signing);
                        item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.MaxSize, out maxSize);
                        item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.EncryptionMethod, out encryption);
                    }
                }
                catch (ArgumentException ex)
                {
                    var errorreturn = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (errorreturn != null) return errorreturn;
                    throw;
                }

                // Range checks apply only to supplied values; a value the item leaves out is later
                // taken from the stored storage without being checked here.
                if (retainMinutes.HasValue)
                {
                    try
                    {
                        VideoOS.Management.Server.Validation.CheckRetainMinutes(retainMinutes.Value, RecordingStoragePropertyDefinition.PropertyNames.RetainMinutes);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // The first failing check returns immediately, so when both retain minutes
                        // and max size are out of range, only the retain-minutes error is
                        // reported. The error names the property "RetainMinutes" with text id
                        // "ErrorOutOfRange".
                        return new ValidateResult
                        {
                            ErrorResults = new[]
                                                {
                                                    new ErrorResult
                                                        {
                                                            ErrorProperty = "RetainMinutes",
                                                            ErrorText = string.Format(
                                                                            CultureInfo.InvariantCulture,
                                                                            ConfigurationApiResources.ErrorOutOfRange,
                                                                            ConfigurationApiResources.PropertyRecordingStorageRetainMinutes),
                                                            ErrorTextId = "ErrorOutOfRange"
                                                        }
                                                },
                            ValidatedOk = false,
                            ResultItem = null
                        };
                    }
                }
                if (maxSize.HasValue)
                {
                    try
                    {
                        VideoOS.Management.Server.Validation.CheckMaxSize(maxSize.Value, RecordingStoragePropertyDefinition.PropertyNames.MaxSize);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Same shape as the retain-minutes error, naming "MaxSize" and using its
                        // own resource text for the message.
                        return new ValidateResult
                        {
                            ErrorResults = new[]
                                                {
                                                    new ErrorResult
                                                        {
                                                            ErrorProperty = "MaxSize",
                                                            ErrorText = string.Format(
                                                                            CultureInfo.InvariantCulture,
                                                                            ConfigurationApiResources.ErrorOutOfRange,
                                                                            ConfigurationApiResources.PropertyRecordingStorageMaxSize),
                                                            ErrorTextId = "ErrorOutOfRange"
                                                        }
                                                },
                            ValidatedOk = false,
                            ResultItem = null
                        };
                    }
                }


                try
                {
                    // Verify the storage folder exists.
                    RecordingStorage recordingStorage = RecordingStorage.QueryRecordingStorage(requestContext, path.Id);
                    if (recordingStorage == null)
                    {
                        throw new PathNotFoundException(path.Text);
                    }
                    // The fill step: each value the item left out takes the stored one. For
                    // example, if the item supplies only Name and RetainMinutes 2880, then
                    // description, max size, signing and encryption come from the stored storage,
                    // and the validation call receives a complete set. This is also what lets
                    // SetItem read .Value on every out parameter.
                    name = name ?? recordingStorage.Name;
                    description = description ?? recordingStorage.Description;
                    retainMinutes = retainMinutes ?? recordingStorage.RetainMinutes;
                    maxSize = maxSize ?? recordingStorage.MaxSize;
                    signing = signing ?? recordingStorage.Signing;
                    encryption = encryption ?? recordingStorage.Encryption;

                    // Description is filled above but is not among the values passed to this
                    // validation call.
                    RecordingStorage.UpdateRecordingStorageValidation(
                        requestContext,
                        path.Id,
                        name,
                        retainMinutes.Value,
                        maxSize.Value,
                        signing.Value,
                        encryption.Value);

                    return new ValidateResult
                    {
                        ValidatedOk = true,
                        ResultItem = item
                    };
                }

                catch (ArgumentNullException ex)
                {
                    var errorreturn = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (errorreturn != null) return errorreturn;
                    throw;
                }
                catch (ArgumentException ex)
                {
                    var errorreturn = ErrorHelper.CreateValidateResult(ex, item.Properties);
                    if (errorreturn != null) return errorreturn;
                    throw;
                }
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        ///     Validate that the supplied path is correct. Throws an exception for a bad path, if the path is correct it does not return anything.
        /// </summary>
        /// <param name="path"></param>
        private static void ValidatePath(ConfigurationItemPath path)
        {
            if (path == null)
                throw new ArgumentNullException("path");

            ThrowIfPathInvalid(path);

            // Must be an item with type Storage
            if (!string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid path. Path: " + path.Text);
            }
            // Not isFolder
            if (path.IsFolder)
            {
                throw new PathInvalidException("Invalid path. Path: " + path.Text);
            }
        }


        /// <summary>
        /// Folder paths must sit under a recording server and carry a GUID id, while item paths
        /// only need a GUID id. The item type is not checked here, so callers compare it
        /// themselves. There is no null check, so public callers test for null first.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ConfigurationItemPath.ItemTypes.RecordingServer, StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
                // For a folder path the id is the owning recording server's id, which
                // GetChildItems and GetItem then query.
                if (path.Id.IsGuid() == false)
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
            else
            {
                if (path.Id.IsGuid() == false)
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// Passes the parent path's text to the string overload below.
        /// </summary>
        internal static ConfigurationItem ConvertToStorageConfigurationItem(
            ConfigurationItemPath parentPath,
            RecordingStorage recordingStorage)
        {
            return ConvertToStorageConfigurationItem(parentPath.Text, recordingStorage);
        }

        /// <summary>
        /// Builds the storage item with a horizontal layout, the storage name as display name, and
        /// a path made from the Storage type and the storage id. The eleven properties are added in
        /// a fixed order. The method list gets five names for every storage and four more when
        /// encryption is not None, nine in all for an encrypted storage. Because ValidateArguments
        /// checks this list, the encryption-only methods are refused for an unencrypted storage.
        /// </summary>
        private static ConfigurationItem ConvertToStorageConfigurationItem(string parentPath, RecordingStorage recordingStorage)
        {
            ConfigurationItem item = new ConfigurationItem
                                     {
                                         ItemType = ConfigurationItemPath.ItemTypes.Storage,
                                         UIHint = UIHints.DirectionHorizontal,
                                         ItemCategory = ItemCategories.Item,
                                         DisplayName = recordingStorage.Name,
                                         ParentPath = parentPath,
                                     };
            // The item's own path is built from type and id alone, independent of parentPath.
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, recordingStorage.Id).Text;

            List<Property> properties = new List<Property>();

            // Create properties
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(recordingStorage.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(recordingStorage.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(recordingStorage.Description));
            properties.Add(RecordingStoragePropertyDefinition.DiskPathProperty(recordingStorage.Path));
            properties.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(recordingStorage.CreatedDate));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(recordingStorage.LastModified));
            properties.Add(RecordingStoragePropertyDefinition.RetainMinutesProperty(recordingStorage.RetainMinutes));
            properties.Add(RecordingStoragePropertyDefinition.MaxSizeProperty(recordingStorage.MaxSize));
            properties.Add(RecordingStoragePropertyDefinition.IsDefaultProperty(recordingStorage.IsDefault));
            properties.Add(RecordingStoragePropertyDefinition.SigningProperty(recordingStorage.Signing));
            properties.Add(RecordingStoragePropertyDefinition.EncryptionMethodProperty(recordingStorage.Encryption));

            item.Properties = properties.ToArray();

            List<string> methodIds = new List<string>
                                     {
                                         RecordingStorageMethodNames.GetDevicesUsingStorage,
                                         RecordingStorageMethodNames.ReadStorageInformation,
                                         RecordingStorageMethodNames.SetStorageAsDefault,
                                         RecordingStorageMethodNames.EnableEncryption,
                                         RecordingStorageMethodNames.MoveRecordingStorage,
                                     };

            // If Encryption, then add more methods
            if (!recordingStorage.Encryption.Equals(EncryptionMethod.None))
            {
                methodIds.Add(RecordingStorageMethodNames.ChangeEncryptionMethod);
                methodIds.Add("ValidateStorageEncryptionPassword");
                methodIds.Add(RecordingStorageMethodNames.DisableEncryption);
                methodIds.Add(RecordingStorageMethodNames.ChangePasswordStorageEncryption);
            }

            item.MethodIds = methodIds.ToArray();

            return item;
        }

        /// <summary>
        /// Reading storage information needs no inputs, so the description carries an empty
        /// property array.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoReadStorageInformation(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
                                               {
                                                   ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                                                   UIHint = UIHints.DirectionVertical,
                                                   ItemCategory = ItemCategories.Item,
                                                   DisplayName = ConfigurationApiResources.MethodReadStorageInformation,
                                                   ParentPath = item.ParentPath,
                                                   Path = item.Path,
                                                   MethodIds = new[] { methodId },
                                                   Properties = new Property[] { }
                                               };
            return invokeInfoItem;
        }

        /// <summary>
        /// Prefills the add-storage inputs: empty name and description, an editable empty disk
        /// path, signing off, retain minutes 1440 and max size 1024. These are the same numbers
        /// AddStorage falls back to when a property is absent. No encryption property is offered.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoAddStorage(ConfigurationItem item, string methodId)
        {
            Property diskPathProperty = RecordingStoragePropertyDefinition.DiskPathProperty("");
            diskPathProperty.IsSettable = true;

            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardAddStorage,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new Property[]
                             {
                                 GeneralPropertyDefinitions.GetNameProperty(""),
                                GeneralPropertyDefinitions.GetDescriptionProperty(""),
                                 diskPathProperty,
                                 RecordingStoragePropertyDefinition.SigningProperty(false),
                                 RecordingStoragePropertyDefinition.RetainMinutesProperty(1440),
                                 RecordingStoragePropertyDefinition.MaxSizeProperty(1024)
                             }
            };
            return invokeInfoItem;
        }

        private static ConfigurationItem CreateInvokeInfoRemoveStorage(ConfigurationItem item, ConfigurationItem[] members, string methodId)
        {
            // Builds a member-selection description that offers the given members, the children
            // found by GetChildItems, as choices under the remove-storage property. RemoveStorage
            // later reads the choice back through GetInvokeMemberItemSelectionPath.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                    methodId,
                    ConfigurationApiResources.WizardRemoveStorage,
                    RecordingStoragePropertyDefinition.PropertyNames.PropertyRemoveStorage,
                    ConfigurationApiResources.PropertyRemoveStorage,
                    item,
                    members);
        }

        /// <summary>
        /// The device query takes no inputs, so this description has an empty property array and
        /// only names the method.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoGetDevicesUsingStorage(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
                                               {
                                                   ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                                                   UIHint = UIHints.DirectionHorizontal,
                                                   ItemCategory = ItemCategories.Item,
                                                   DisplayName = ConfigurationApiResources.MethodGetDevicesUsingStorage,
                                                   ParentPath = item.ParentPath,
                                                   Path = item.Path,
                                                   Properties = new List<Property>().ToArray(),
                                                   MethodIds = new[] { methodId }
                                               };

            return invokeInfoItem;
        }

        /// <summary>
        /// Setting the default takes no inputs; the description only names the method and keeps the
        /// target item's paths.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoSetStorageAsDefault(ConfigurationItem item, string methodId)
        {
            ConfigurationItem invokeInfoItem = new ConfigurationItem
                                               {
                                                   ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                                                   UIHint = UIHints.DirectionHorizontal,
                                                   ItemCategory = ItemCategories.Item,
                                                   DisplayName = ConfigurationApiResources.MethodSetStorageAsDefault,
                                                   ParentPath = item.ParentPath,
                                                   Path = item.Path,
                                                   Properties = new List<Property>().ToArray(),
                                                   MethodIds = new[] { methodId }
                                               };

            return invokeInfoItem;
        }

        /// <summary>
        /// Prefills the new location from the item's property named by
        /// GeneralPropertyDefinitions.PropertyNames.Path when present; otherwise the disk-path
        /// property starts as null. The property is made editable so the caller can enter the
        /// target location.
        /// </summary>
        private static ConfigurationItem CreateInvokeInfoMoveRecordingStorage(ConfigurationItem item, string methodId)
        {
            string path = null;
            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.PropertyNames.Path, out path);
            }
            Property newParentPathProperty = RecordingStoragePropertyDefinition.DiskPathProperty(path);
            newParentPathProperty.IsSettable = true;

            ConfigurationItem invokeInfoItem = new ConfigurationItem
            {
                ItemType = ConfigurationItemPath.ItemTypes.InvokeInfo,
                UIHint = UIHints.DirectionVertical,
                ItemCategory = ItemCategories.Item,
                DisplayName = ConfigurationApiResources.WizardMoveRecordingStorage,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new[] { methodId },
                Properties = new[] { newParentPathProperty }
            };
            return invokeInfoItem;
        }

        /// <summary>
        /// Checks only that the path type is Storage, not the id format or whether the path is a
        /// folder. The target location is read under DiskPath and checked by Validation.CheckPath.
        /// Only an ArgumentNullException from that check becomes PropertyInvalidException, and
        /// other exceptions from it propagate. The move runs as a task, and the result refers to
        /// it.
        /// </summary>
        private static ConfigurationItem MoveRecordingStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (!string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string newParentPath;
            if (item.Properties == null || !item.Properties.TryGetPropertyValue(DiskPath, out newParentPath))
            {
                throw new PropertyInvalidException("Property not set", DiskPath);
            }

            try
            {
                Validation.CheckPath(newParentPath, DiskPath);
            }
            catch (ArgumentNullException)
            {
                throw new PropertyInvalidException("Property not valid", DiskPath);
            }

            return TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                Task.MoveRecordingStorage(requestContext, path.Id, newParentPath),
                item,
                "Result");
        }

        #region Methods

        /// <summary>
        /// Requires that the invoke path's parent type be a recording server; the path's own id is
        /// then used as the server id. Missing properties stay null: name, description and path go
        /// to CreateRecordingStorage as null, while retain minutes, signing and max size get
        /// defaults. The server must exist before anything is created. A creation failure becomes
        /// PropertyInvalidException on Name.
        /// </summary>
        private static ConfigurationItem AddStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath invokeInfoItemPath)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (invokeInfoItemPath == null)
                throw new ArgumentNullException("invokeInfoItemPath");

            // Verify parent is recording server
            if (!string.Equals(invokeInfoItemPath.ParentItemType, ConfigurationItemPath.ItemTypes.RecordingServer, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + invokeInfoItemPath.Text);
            }

            // Parse item.
            string name = null;
            string description = null;
            string path = null;
            int? retainMinutes = null;
            bool? signing = null;
            long? maxSize = null;
            EncryptionMethod? encryption = null;

            if (item.Properties != null)
            {
                item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.PropertyNames.Name, out name);
                item.Properties.TryGetPropertyValue(GeneralPropertyDefinitions.PropertyNames.Description, out description);
                item.Properties.TryGetPropertyValue(DiskPath, out path);
                item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.RetainMinutes, out retainMinutes);
                item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.Signing, out signing);
                item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.MaxSize, out maxSize);
                item.Properties.TryGetPropertyValue(RecordingStoragePropertyDefinition.PropertyNames.EncryptionMethod, out encryption);
            }

            string recordingServerId = invokeInfoItemPath.Id;
            RecordingServer recordingServer = VideoOS.Management.Server.RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
            if (recordingServer == null)
            {
                throw new PathNotFoundException(invokeInfoItemPath.Text);
            }

            try
            {
                // Create a recording storage object
                RecordingStorage recordingStorage = new RecordingStorage
                                                    {
                                                        RecordingServerId = invokeInfoItemPath.Id,
                                                        Name = name,
                                                        Description = description,
                                                        RetainMinutes = retainMinutes ?? 1440,
                                                        Signing = signing ?? false,
                                                        MaxSize = maxSize ?? 1024,
                                                        Path = path,
                                                    };
                recordingStorage = RecordingStorage.CreateRecordingStorage(requestContext, recordingStorage);

                // Convert it to a configuration item.
                ConfigurationItem addedItem = ConvertToStorageConfigurationItem(invokeInfoItemPath, recordingStorage);

                // Return the result
                return MethodTypesHelper.CreateInvokeResult(addedItem, addedItem.Path, "Result", "Success");
            }
            catch (RecordingStorageCreationException ex)
            {
                throw new PropertyInvalidException(ex.Message, "Name");
            }
        }

        /// <summary>
        /// Requires a path whose parent is a recording server, but the storage to delete comes from
        /// the selection inside the item, not from the path. Deleting a storage that does not exist
        /// becomes PathNotFoundException for the selected path, and refusing to delete the default
        /// storage becomes PropertyInvalidException on Name. The result is the item with its
        /// properties and children stripped.
        /// </summary>
        private static ConfigurationItem RemoveStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            // Verify parent is recording server
            if (!string.Equals(path.ParentItemType, ConfigurationItemPath.ItemTypes.RecordingServer, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            ConfigurationItemPath itemPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);

            // Delete recording storage
            try
            {
                Task.DeleteRecordingStorage(requestContext, itemPath.Id, false);
            }
            catch (RemoveNonExistingRecordingStorageException)
            {
                throw new PathNotFoundException(itemPath.Text);
            }
            catch (RemoveDefaultRecordingStorageException ex)
            {
                throw new PropertyInvalidException(ex.Message, "Name");
            }

            // Return the result
            return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
        }

        /// <summary>
        /// Fetches the ids of all device types recorded to the storage, then loads full devices
        /// only when there is at least one id. Each device becomes a child item of a successful
        /// invoke result. ChildrenFilled is set even for an empty list, marking the children as
        /// complete rather than not yet loaded.
        /// </summary>
        private static ConfigurationItem GetDevicesUsingStorage(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (!string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string recordingStorageId = path.Id;
            string[] deviceIds = Device.QueryDeviceIdsByRecordingStorage(requestContext, recordingStorageId, DeviceTypeSearch.All);
            List<ConfigurationItem> deviceItems = new List<ConfigurationItem>();
            // A null or empty id array skips the device query entirely and leaves the child list
            // empty.
            if (deviceIds != null && deviceIds.Length > 0)
            {
                Device[] devices = Device.QueryDevicesByIds(requestContext, deviceIds);
                foreach (Device device in devices)
                {
                    // Model the Path as if device belongs to hardware, to be able to resolve containers later.
                    ConfigurationItemPath currentPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemPath.ItemTypes.Hardware, device.HardwareId);
                    deviceItems.Add(DeviceConfigurationApi.ConvertToConfigurationItem(currentPath, device));
                }
            }

            // Build InvokeItem with some properties
            ConfigurationItem invokeResult = MethodTypesHelper.CreateInvokeResult(item, null, "Result", "Success");

            //Attach children
            invokeResult.Children = deviceItems.ToArray();
            invokeResult.ChildrenFilled = true;
            return invokeResult;
        }

        /// <summary>
        /// Delegates to StorageInformationConfigurationApi.GetItem with a StorageInformation path
        /// that uses the same id as the storage. The result wraps that information item and its
        /// path, not the submitted item.
        /// </summary>
        private static ConfigurationItem ReadStorageInformation(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (!string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // Delegate the call to the StorageInformationConfigurationApi
            StorageInformationConfigurationApi storageInformationApi = new StorageInformationConfigurationApi();
            ConfigurationItemPath storageInformationPath = ConfigurationItemPath.CreateItemPath(ConfigurationItemPath.ItemTypes.StorageInformation, path.Id);
            ConfigurationItem storageInformationItem = storageInformationApi.GetItem(requestContext, storageInformationPath);

            // Return the result
            return MethodTypesHelper.CreateInvokeResult(storageInformationItem, storageInformationItem.Path, "Result", "Success");
        }

        /// <summary>
        /// Marks the storage named by the path as the default. A storage that does not exist
        /// becomes PathNotFoundException, and success returns a result for the item's own path.
        /// </summary>
        private static ConfigurationItem SetStorageAsDefault(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            if (requestContext == null)
                throw new ArgumentNullException("requestContext");

            if (item == null)
                throw new ArgumentNullException("item");

            if (path == null)
                throw new ArgumentNullException("path");

            if (!string.Equals(path.ItemType, ConfigurationItemPath.ItemTypes.Storage, StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent path: " + path.Text);
            }

            // Set the storage as default
            try
            {
                RecordingStorage.SetRecordingStorageAsDefault(requestContext, path.Id);
            }
            catch (SetNonExistingRecordingStorageAsDefaultException)
            {
                throw new PathNotFoundException(path.Text);
            }

            // Return the result
            return MethodTypesHelper.CreateInvokeResult(item, item.Path, "Result", "Success");
        }

        #endregion
    }
}

/*
 * Exposes recording servers and the folder that holds them through the configuration item API. It
 * reads single items and child lists, validates and saves edited server settings, and runs named
 * methods against a server or the folder. Reads and writes go through static RecordingServer
 * queries and updates, and each server is converted into a ConfigurationItem with a fixed property
 * set and method list. InvokeMethod runs methods in two calls: a call with an ordinary item
 * returns an "InvokeInfo" template for the caller to fill in, and a call with the filled template
 * does the work, usually by starting a Task whose result is wrapped into the returned item.
 * Removing a server adds one more round, returning a summary with an acceptance property before
 * anything is deleted.
 */
namespace VideoOS.Management.Server.ConfigurationApi
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using VideoOS.ConfigurationAPI;
    using VideoOS.Management.Common;

    /// <summary>
    /// Configuration API support for <see cref="RecordingServer"/>.
    /// </summary>
    [EntityName("ConfigAPIRecordingServer")]
    [EntityName("ConfigAPIRecordingServerFolder")]
    internal class RecordingServerConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        // Properties (->keys)
        #region Fields

        /// <summary>The hardware address key.</summary>
        public const string HardwareAddressKey = "HardwareAddress";

        /// <summary>The hardware driver key.</summary>
        public const string HardwareDriverKey = "HardwareDriverPath";

        /// <summary>The hardware driver ids key.</summary>
        public const string HardwareDriverIdsKey = "HardwareDriverIds";

        /// <summary>The user name key.</summary>
        public const string UserNameKey = "UserName";

        /// <summary>The primary user name key.</summary>
        public const string PrimaryUserNameKey = "PrimaryUserName";

        /// <summary>The secondary user name key.</summary>
        public const string SecondaryUserNameKey = "SecondaryUserName";

        /// <summary>The tertiary user name key.</summary>
        public const string TertiaryUserNameKey = "TertiaryUserName";

        /// <summary>The password key.</summary>
        public const string PasswordKey = "Password";

        /// <summary>The primary password key.</summary>
        public const string PrimaryPasswordKey = "PrimaryPassword";

        /// <summary>The secondary password key.</summary>
        public const string SecondaryPasswordKey = "SecondaryPassword";

        /// <summary>The tertiary password key.</summary>
        public const string TertiaryPasswordKey = "TertiaryPassword";

        /// <summary>The use default credentials key.</summary>
        public const string UseDefaultCredentialsKey = "UseDefaultCredentials";

        /// <summary>The use secure port key.</summary>
        public const string UseSecurePortKey = "UseSecurePort";

        /// <summary>The custom data key.</summary>
        public const string CustomDataKey = "CustomData";

        /// <summary>The delete locked data property key.</summary>
        public const string DeleteLockedDataPropertyKey = "DeleteLockedData";

        /// <summary>The storage info property key.</summary>
        public const string StorageInfoPropertyKey = "StorageInfo";

        /// <summary>The other device recordings property key.</summary>
        public const string OtherDeviceRecordingsPropertyKey = "OtherDeviceRecordings";

        /// <summary>The user accept property key.</summary>
        public const string UserAcceptPropertyKey = "UserAccept";

        /// <summary>The current directory key.</summary>
        public const string CurrentDirectoryKey = "CurrentDirectory";

        /// <summary>The new directory full name key.</summary>
        public const string NewDirectoryFullNameKey = "NewDirectoryFullName";

        /// <summary>The drives key.</summary>
        public const string DrivesKey = "Drives";

        /// <summary>The directories key.</summary>
        public const string DirectoriesKey = "Directories";

        #endregion

        #region Public methods and operators
        /// <summary>
        /// Sets item.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The result.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="PathInvalidException">
        /// </exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// </exception>
        public ValidateResult SetItem(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath)
        {
            // SetItem checks all four arguments before any path work, so a null is reported as
            // ArgumentNullException naming the parameter instead of failing later inside
            // ThrowIfPathInvalid or a property read.
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // Rejects malformed paths before the type dispatch: a folder path must sit directly
            // under System, and an item path must carry an id that passes the IsGuid check.
            ThrowIfPathInvalid(path);

            // Only single recording servers can be saved. The type match is ordinal, so letter
            // case must match exactly, and every other type, including the folder, falls through
            // to NotSupportedException.
            if (string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                // Parent must be Recording Server Folder.
                if (parentPath.ItemType != "RecordingServerFolder")
                {
                    // A server item is accepted only with RecordingServerFolder named as its
                    // parent; the message carries the text of the parent path that was passed.
                    throw new PathInvalidException("Invalid parent path. Path: " + parentPath.Text);
                }

                // Validate
                string name;
                // These locals receive the parsed values. For the five service-level settings,
                // null means the service update below is skipped.
                string description;
                int? synchronizationTime;
                bool? publicAccessEnabled;
                string publicWebserverHostName;
                int? publicWebserverPort;
                bool? shutdownOnStorageFailure;
                string multicastServerAddress;
                // Parses and validates the submitted properties without writing anything.
                // ValidateItem uses the same helper, so SetItem saves exactly what ValidateItem
                // would accept.
                ValidateResult validateResult = ValidateItemInternal(
                    requestContext,
                    item,
                    path,
                    out name,
                    out description,
                    out synchronizationTime,
                    out publicAccessEnabled,
                    out publicWebserverHostName,
                    out publicWebserverPort,
                    out shutdownOnStorageFailure,
                    out multicastServerAddress);

                // A failed validation is returned with its error details instead of being thrown;
                // nothing has been written at this point.
                if (!validateResult.ValidatedOk)
                {
                    return validateResult;
                }

                // Update setting.
                RecordingServer updatedServer;
                try
                {
                    // The service-level settings are written only when at least one of the five
                    // was supplied. Example: an item that changes only Name leaves all five null,
                    // so this call is skipped and only UpdateRecordingServer runs.
                    if (publicAccessEnabled.HasValue
                        || publicWebserverHostName != null
                        || publicWebserverPort.HasValue
                        || shutdownOnStorageFailure.HasValue
                        || multicastServerAddress != null)
                    {
                        // Service settings are written before the basic fields. If this throws
                        // RecordingServerUpdateException, the name, description and
                        // synchronization time update below does not run.
                        RecordingServer.UpdateRecordingServerServiceConfigurable(
                            requestContext,
                            path.Id,
                            publicAccessEnabled,
                            publicWebserverHostName,
                            publicWebserverPort,
                            shutdownOnStorageFailure,
                            multicastServerAddress);
                    }

                    // Name, description and synchronization time are written on every save, with
                    // null as the last argument. The returned server object, not the submitted
                    // item, becomes the result.
                    updatedServer = RecordingServer.UpdateRecordingServer(
                        requestContext,
                        path.Id,
                        name,
                        description,
                        synchronizationTime,
                        null);
                }
                catch (RecordingServerUpdateException)
                {
                    // Any update failure is reported as the path not being found, and the original
                    // exception is dropped. A service-setting change that already succeeded is not
                    // undone here.
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // Create configuration item.
                ConfigurationItem updatedItem = ConvertToConfigurationItem(updatedServer);

                // A fresh ValidateResult replaces the one from validation, so the response carries
                // the reread server state, including read-only values such as LastModified that
                // the caller did not send.
                validateResult = new ValidateResult();
                validateResult.ValidatedOk = true;
                validateResult.ResultItem = updatedItem;
                return validateResult;
            }

            // Reached for folder paths and for any other item type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validate item.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent path.
        /// </param>
        /// <returns>
        /// The result.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="PathInvalidException">
        /// </exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// </exception>
        public ValidateResult ValidateItem(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (parentPath == null)
            {
                throw new ArgumentNullException("parentPath");
            }

            // The same path rules as SetItem apply before the type is examined.
            ThrowIfPathInvalid(path);

            if (string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                // Parent must be Recording Server Folder.
                if (parentPath.ItemType != "RecordingServerFolder")
                {
                    // The parent check matches SetItem's, so an item that validates here is not
                    // rejected by SetItem for its parent.
                    throw new PathInvalidException("Invalid parent path. Path: " + parentPath.Text);
                }

                // Unlike SetItem, ValidateItem checks existence explicitly, so an unknown GUID
                // becomes PathNotFoundException before any property is examined.
                if (!RecordingServer.RecordingServerExists(requestContext, path.Id))
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                string name;
                string description;
                int? synchronizationTime;
                bool? publicAccessEnabled;
                string publicWebserverHostName;
                int? publicWebserverPort;
                bool? shutdownOnStorageFailure;
                string multicastServerAddress;
                // The out values are discarded here; only the ValidateResult is returned to the
                // caller.
                ValidateResult validateResult = ValidateItemInternal(
                    requestContext,
                    item,
                    path,
                    out name,
                    out description,
                    out synchronizationTime,
                    out publicAccessEnabled,
                    out publicWebserverHostName,
                    out publicWebserverPort,
                    out shutdownOnStorageFailure,
                    out multicastServerAddress);

                return validateResult;
            }

            // Reached for folder paths and any other item type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Validate item internal.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="description">
        /// The description.
        /// </param>
        /// <param name="synchronizationTime">
        /// The synchronization time.
        /// </param>
        /// <param name="publicAccessEnabled">
        /// The public access enabled.
        /// </param>
        /// <param name="publicWebserverHostName">
        /// The public web server host name.
        /// </param>
        /// <param name="publicWebserverPort">
        /// The public webserver port.
        /// </param>
        /// <param name="shutdownOnStorageFailure">
        /// The shutdown on storage failure.
        /// </param>
        /// <param name="multicastServerAddress">
        /// The multicast server address.
        /// </param>
        /// <returns>
        /// The <see cref="ValidateResult"/>.
        /// </returns>
        /// <exception cref="NotSupportedException">
        /// </exception>
        private static ValidateResult ValidateItemInternal(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            out string name, 
            out string description, 
            out int? synchronizationTime, 
            out bool? publicAccessEnabled, 
            out string publicWebserverHostName, 
            out int? publicWebserverPort, 
            out bool? shutdownOnStorageFailure, 
            out string multicastServerAddress)
        {
            // Every out parameter is set before the try because the catch blocks can return early,
            // and C# requires each out parameter to be assigned on every return path.
            name = null;
            description = null;
            synchronizationTime = null;
            publicAccessEnabled = null;
            publicWebserverHostName = null;
            publicWebserverPort = null;
            shutdownOnStorageFailure = null;
            multicastServerAddress = null;

            try
            {
                // Both callers have already matched this type, so this branch is the one they
                // reach. The NotSupportedException below is not caught by the handlers, which
                // catch only argument exceptions.
                if (string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
                {
                    // PublicAccessEnabled is read as raw text and converted separately below,
                    // while ShutdownOnStorageFailure is read directly into a bool?.
                    string publicAccessEnabledString = null;

                    // The generic TryGetPropertyValue overload is chosen by the type of each out
                    // variable: Name and Description as strings, SynchronizationTime and
                    // PublicWebserverPort as int?.
                    item.Properties.TryGetPropertyValue("Name", out name);
                    item.Properties.TryGetPropertyValue("Description", out description);
                    item.Properties.TryGetPropertyValue(
                        "SynchronizationTime",
                        out synchronizationTime);
                    item.Properties.TryGetPropertyValue(
                        "PublicAccessEnabled",
                        out publicAccessEnabledString);
                    item.Properties.TryGetPropertyValue(
                        "PublicWebserverHostName",
                        out publicWebserverHostName);
                    item.Properties.TryGetPropertyValue(
                        "PublicWebserverPort",
                        out publicWebserverPort);
                    item.Properties.TryGetPropertyValue(
                        "ShutdownOnStorageFailure",
                        out shutdownOnStorageFailure);
                    item.Properties.TryGetPropertyValue(
                        "MulticastServerAddress",
                        out multicastServerAddress);

                    // The raw text, the parameter name and the true flag go to
                    // Validation.CheckBooleanStringValue; its result becomes the
                    // publicAccessEnabled out value that SetItem then tests with HasValue.
                    publicAccessEnabled = Validation.CheckBooleanStringValue(
                        publicAccessEnabledString,
                        "publicAccessEnabled",
                        true);

                    // These are the validation counterparts of the two update calls in SetItem,
                    // taking the same arguments. They report problems by throwing, and the catch
                    // blocks below turn those exceptions into a ValidateResult.
                    RecordingServer.UpdateRecordingServerValidation(
                        requestContext,
                        path.Id,
                        name,
                        description,
                        synchronizationTime);

                    RecordingServer.UpdateRecordingServerServiceConfigurableValidation(
                        requestContext,
                        path.Id,
                        publicAccessEnabled,
                        publicWebserverHostName,
                        publicWebserverPort,
                        shutdownOnStorageFailure,
                        multicastServerAddress);

                    // On success the submitted item itself is echoed back unchanged as ResultItem.
                    var result = new ValidateResult();
                    result.ValidatedOk = true;
                    result.ResultItem = item;
                    return result;
                }

                throw new NotSupportedException();
            }
            catch (ArgumentNullException ane)
            {
                // ArgumentNullException is caught before ArgumentException because it derives from
                // it, and C# rejects a general catch placed ahead of a more specific one.
                // ErrorHelper maps the exception onto the item's properties; a null result means
                // no mapping, and the original exception is rethrown with its stack intact.
                var nvr = ErrorHelper.CreateValidateResult(ane, item.Properties);
                if (nvr != null)
                {
                    return nvr;
                }

                throw;
            }
            catch (ArgumentException ae)
            {
                // Handles every other ArgumentException subtype, such as
                // ArgumentOutOfRangeException, the same way: it becomes a ValidateResult when
                // ErrorHelper can map it and is rethrown otherwise.
                var nvr = ErrorHelper.CreateValidateResult(ae, item.Properties);
                if (nvr != null)
                {
                    return nvr;
                }

                throw;
            }
        }

        /// <summary>
        /// Get child items.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem[]"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="PathInvalidException">
        /// </exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// </exception>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            // Recording Server.
            if (string.Equals(path.ItemType, "RecordingServer", StringComparison.OrdinalIgnoreCase))
            {
                // Type matching in GetChildItems ignores case, unlike the other entry points, so
                // "recordingserver" is accepted here. The children are constant folders, so
                // existence must be checked explicitly; nothing else would reject an unknown id.
                if (!RecordingServer.RecordingServerExists(requestContext, path.Id))
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                // Create folders.
                ConfigurationItem hardware = GroupConfigurationItemFactory.CreateFolderItem(
                    "HardwareFolder",
                    path);
                ConfigurationItem hardwareDrivers = GroupConfigurationItemFactory.CreateFolderItem(
                    "HardwareDriverFolder",
                    path);
                ConfigurationItem storages = GroupConfigurationItemFactory.CreateFolderItem(
                    "StorageFolder",
                    path);
                ConfigurationItem multicast = GroupConfigurationItemFactory.CreateFolderItem(
                    "RecordingServerMulticastFolder",
                    path);
                ConfigurationItem failover = GroupConfigurationItemFactory.CreateFolderItem(
                    "RecordingServerFailoverFolder",
                    path);
                // A server's children are always these five folders, in this fixed order, each
                // created with the server path as its parent.
                return new[] { hardware, hardwareDrivers, storages, multicast, failover };
            }

            // Recording Server Folder
            if (string.Equals(path.ItemType, "RecordingServerFolder", StringComparison.OrdinalIgnoreCase))
            {
                // All RecordingServer items as ConfigurationItems.    
                var recordingServers = RecordingServer.QueryRecordingServerIds(
                    requestContext);
                // Ids are fetched first and the full servers are then loaded in one batch query.
                // If the batch yields no servers, the result is an empty array rather than an
                // exception.
                var items = new List<ConfigurationItem>();
                foreach (
                    RecordingServer recordingStorage in RecordingServer.QueryRecordingServersByIds(
                        requestContext,
                        recordingServers))
                {
                    // Each server goes through the same ConvertToConfigurationItem as GetItem, so
                    // folder listings and single reads return items of the same shape.
                    ConfigurationItem recordingStorageItem = ConvertToConfigurationItem(recordingStorage);
                    items.Add(recordingStorageItem);
                }

                return items.ToArray();
            }

            // Reached for any item type other than the two handled above.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Get item.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="PathInvalidException">
        /// </exception>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">
        /// </exception>
        /// <exception cref="NotSupportedException">
        /// </exception>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowIfPathInvalid(path);

            // Recording Server.
            if (string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                // QueryRecordingServer signals not found by returning null, which becomes
                // PathNotFoundException with the requested path text.
                RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, path.Id);
                if (recordingServer == null)
                {
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                }

                return ConvertToConfigurationItem(recordingServer);
            }

            // Recording Server Folder.
            if (string.Equals(path.ItemType, "RecordingServerFolder", StringComparison.Ordinal))
            {
                // Recording Server Folder path.
                ConfigurationItemPath systemPath = ConfigurationItemPath.CreateSystemPath();

                // The folder item is built from constants under the system root path, with no
                // query, so it is returned even when no servers exist.
                return GroupConfigurationItemFactory.CreateFolderItem(
                    "RecordingServerFolder",
                    systemPath);
            }

            // Reached for any other item type.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Invoke method
        /// </summary>
        /// <param name="requestContext">
        /// The request Context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <param name="parentPath">
        /// The parent Path.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        /// <exception cref="ArgumentException">
        /// </exception>
        public ConfigurationItem InvokeMethod(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path, 
            ConfigurationItemPath parentPath, 
            string methodId)
        {
            // Only methodId is null-checked here; most target methods check the context, item and
            // path themselves through ValidateArguments.
            if (methodId == null)
            {
                throw new ArgumentNullException("methodId");
            }

            // The method must be listed in the item's own MethodIds. Each template built below
            // sets MethodIds to just the chosen id, so the second call with the filled template
            // passes this check. Example: a server item from ConvertToConfigurationItem does not
            // list RemoveRecordingServer, so invoking that on it fails here.
            if (!item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType),
                    "methodId");
            }

            // This flag drives the two-step protocol. A non-InvokeInfo item asks for a template to
            // fill in; an InvokeInfo item carries the filled values and triggers the real work.
            var isInvokeInfo = string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal);
            switch (methodId)
            {
                case "AddHardware":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemAddHardware(item, methodId);
                    }

                    // AddHardware receives parentPath as the folder path and path as the item
                    // path, an argument order different from the other handlers.
                    return AddHardware(requestContext, parentPath, item, path);
                case "RemoveRecordingServer":
                    if (!isInvokeInfo)
                    {
                        // When path is the RecordingServerFolder, GetChildItems returns every
                        // recording server, and those become the selectable members of the
                        // template. RemoveRecordingServer later requires that same folder path and
                        // reads back the selection.
                        return CreateInvokeInfoItemRemoveRecordingServer(
                            item,
                            GetChildItems(requestContext, path),
                            methodId);
                    }

                    return RemoveRecordingServer(requestContext, item, path);
                // Both ids route to the same handler; only GetOtherDevicesWithMediaOnRecorder
                // appears in the list that ConvertToConfigurationItem emits.
                case "GetOtherWithMediaOnRecorder":
                case "GetOtherDevicesWithMediaOnRecorder":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemGetOtherDevicesWithMediaOnRecorder(item, methodId);
                    }

                    return GetOtherDevicesWithMediaOnRecorder(requestContext, item, path);
                case "HardwareScan":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemHardwareScan(item, methodId);
                    }

                    return HardwareScan(requestContext, item, path);
                case "HardwareScanExpress":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemHardwareScanExpress(item, methodId);
                    }

                    return HardwareScanExpress(requestContext, item, path);
                case "LoadTasks":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemLoadTasks(item, methodId);
                    }

                    return LoadTasks(requestContext, item, path);
                case "ReadDrivesOnRecorder":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemReadDrivesOnRecorder(item, methodId);
                    }

                    return ReadDrivesOnRecorder(requestContext, item, path);
                case "ReadDirectoriesOnRecorder":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemReadDirectoriesOnRecorder(item, methodId);
                    }

                    return ReadDirectoriesOnRecorder(requestContext, item, path);
                case "CreateDirectoryOnRecorder":
                    if (!isInvokeInfo)
                    {
                        return CreateInvokeInfoItemCreateDirectoryOnRecorder(item, methodId);
                    }

                    return CreateDirectoryOnRecorder(requestContext, item, path);
            }

            // Reached when an id passed the MethodIds check but has no case in the switch.
            throw new ArgumentException("Unknown methodId:" + methodId, "methodId");
        }

        /// <summary>
        /// Create InvokeInfo item for method HardwareScan express
        /// </summary>
        /// <param name="item">The item</param>
        /// <param name="methodId">The method</param>
        /// <returns>The new item</returns>
        private static ConfigurationItem CreateInvokeInfoItemHardwareScanExpress(
            ConfigurationItem item, 
            string methodId)
        {
            // create new item
            var newItem = new ConfigurationItem();
            // Type, UI hint and category are the same as in the other templates; only the display
            // text and the property set vary.
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardScanHardwareExpress;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            newItem.MethodIds = new[] { methodId };
            var properties = new List<Property>();
            // Three username and password pairs are offered under the same keys GetCredentials
            // reads back, each starting empty. The two tick properties start as false.
            properties.Add(UserNameProperty(PrimaryUserNameKey, ""));
            properties.Add(PasswordProperty(PrimaryPasswordKey, ""));
            properties.Add(UserNameProperty(SecondaryUserNameKey, ""));
            properties.Add(PasswordProperty(SecondaryPasswordKey, ""));
            properties.Add(UserNameProperty(TertiaryUserNameKey, ""));
            properties.Add(PasswordProperty(TertiaryPasswordKey, ""));
            properties.Add(UseDefaultCredentialsProperty(false));
            properties.Add(UseSecurePortProperty(false));
            newItem.Properties = properties.ToArray();
            return newItem;
        }

        /// <summary>
        /// Scan for hardware express method
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="item">The configuration item</param>
        /// <param name="path">The path</param>
        /// <returns>The item to return</returns>
        /// <exception cref="PropertyInvalidException">Property is invalid</exception>
        /// <exception cref="ArgumentNullException">Something went wrong</exception>
        private static ConfigurationItem HardwareScanExpress(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            // The argument checks and the type check come first, so a null or folder path fails
            // before any property is parsed.
            ValidateArguments(requestContext, path, item);

            // Only a recording server path is accepted; a folder path passes the null checks but
            // fails here.
            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid type. Path: " + path.Text);
            }

            string useDefaultCredentialsString;
            // UseDefaultCredentials is parsed strictly. bool.Parse accepts "true" or "false" in
            // any letter case, and text such as "yes" becomes PropertyInvalidException for that
            // key.
            item.Properties.TryGetPropertyValue(UseDefaultCredentialsKey, out useDefaultCredentialsString);
            bool useDefaultCredentials = ValidateUseDefaultCredentials(useDefaultCredentialsString);

            string useSecurePortString;
            // UseSecurePort is optional: a missing value means false, while text that does not
            // parse is rejected.
            item.Properties.TryGetPropertyValue(UseSecurePortKey, out useSecurePortString);
            bool useSecurePort = ValidateUseSecurePort(useSecurePortString);

            // The recorder's existence is checked only after both ticks parse, so a bad tick value
            // is reported even for an unknown server.
            string recorderId = ValidateRecorderId(requestContext, path);

            // Pairs with a blank username are dropped, so the collection holds between zero and
            // three credentials.
            VideoOS.Common.Integration.DeviceDiscovery.Credentials credentials = GetCredentials(item.Properties);

            try
            {
                // Task.HardwareScanExpress starts the scan, and the returned task is wrapped into
                // the item under the Result key. Argument errors from starting it are raised again
                // as PropertyInvalidException carrying the offending parameter name.
                item = TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                    Task.HardwareScanExpress(requestContext, recorderId, credentials, useDefaultCredentials, useSecurePort),
                    item,
                    "Result");
                return item;
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message, e.ParamName);
            }
        } 

        /// <summary>
        /// Get credentials.
        /// </summary>
        /// <param name="itemProperties">
        /// The item properties.
        /// </param>
        /// <returns>
        /// The <see cref="VideoOS.Common.Integration.DeviceDiscovery.Credentials"/>.
        /// </returns>
        private static VideoOS.Common.Integration.DeviceDiscovery.Credentials GetCredentials(Property[] itemProperties)
        {
            // Credentials are added in primary, secondary, tertiary order, and blank ones are
            // skipped, so positions are not kept. Example: if only the tertiary pair is filled,
            // the collection has one item, the tertiary pair.
            var credentials = new VideoOS.Common.Integration.DeviceDiscovery.Credentials();
            VideoOS.Common.Integration.DeviceDiscovery.Credential primary = GetCredential(
                itemProperties,
                PrimaryUserNameKey,
                PrimaryPasswordKey);
            if (primary != null)
            {
                credentials.Items.Add(primary);
            }

            VideoOS.Common.Integration.DeviceDiscovery.Credential secondary = GetCredential(
                itemProperties,
                SecondaryUserNameKey,
                SecondaryPasswordKey);
            if (secondary != null)
            {
                credentials.Items.Add(secondary);
            }

            VideoOS.Common.Integration.DeviceDiscovery.Credential tertiary = GetCredential(
                itemProperties,
                TertiaryUserNameKey,
                TertiaryPasswordKey);
            if (tertiary != null)
            {
                credentials.Items.Add(tertiary);
            }

            return credentials;
        }

        /// <summary>
        /// Get credential.
        /// </summary>
        /// <param name="itemProperties">
        /// The item properties.
        /// </param>
        /// <param name="userNameKey">
        /// The user name key.
        /// </param>
        /// <param name="passwordKey">
        /// The password key.
        /// </param>
        /// <returns>
        /// The <see cref="VideoOS.Common.Integration.DeviceDiscovery.Credential"/>.
        /// </returns>
        private static VideoOS.Common.Integration.DeviceDiscovery.Credential GetCredential(
            Property[] itemProperties,
            string userNameKey,
            string passwordKey)
        {
            string userName;
            itemProperties.TryGetPropertyValue(userNameKey, out userName);
            string password;
            itemProperties.TryGetPropertyValue(passwordKey, out password);

            // A pair without a username counts as absent even when a password was given.
            if (string.IsNullOrEmpty(userName))
            {
                return null;
            }

            // A username with no password yields a credential with an empty password instead of
            // being dropped. Example: user "viewer" with no password gives Credential("viewer",
            // "").
            if (string.IsNullOrEmpty(password))
            {
                password = string.Empty;
            }

            var credential = new VideoOS.Common.Integration.DeviceDiscovery.Credential(userName, password);
            return credential;
        }

        /// <summary>
        /// Validate recorder id.
        /// </summary>
        /// <param name="requestContext">
        /// The request context.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        /// <exception cref="ConfigurationFaultException.PathNotFoundException">
        /// </exception>
        private static string ValidateRecorderId(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // The path id is returned unchanged once QueryRecordingServer finds a server for it; a
            // null result becomes PathNotFoundException with the full path text.
            string recorderId = path.Id;
            if (RecordingServer.QueryRecordingServer(requestContext, recorderId) == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return recorderId;
        }

        /// <summary>
        /// Validate use default credentials.
        /// </summary>
        /// <param name="useDefaultCredentialsString">
        /// The use default credentials string.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        /// <exception cref="PropertyInvalidException">
        /// Property is invalid
        /// </exception>
        private static bool ValidateUseDefaultCredentials(string useDefaultCredentialsString)
        {
            try
            {
                // Only FormatException is turned into PropertyInvalidException; any other
                // exception from bool.Parse passes through unchanged.
                bool useDefaultCredentials = bool.Parse(useDefaultCredentialsString);
                return useDefaultCredentials;
            }
            catch (FormatException)
            {
                throw new PropertyInvalidException("Invalid property.", UseDefaultCredentialsKey);
            }
        }

        /// <summary>
        /// Validate use secure port.
        /// </summary>
        /// <param name="useSecurePortString">
        /// The use Secure Port string.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        /// <exception cref="PropertyInvalidException">
        /// Property is invalid
        /// </exception>
        private static bool ValidateUseSecurePort(string useSecurePortString)
        {
            // A missing value is not an error here and means false. This differs from
            // ValidateUseDefaultCredentials, which has no default for a missing value.
            if (useSecurePortString == null)
            {
                return false;
            }

            try
            {
                bool useSecurePort = bool.Parse(useSecurePortString);
                return useSecurePort;
            }
            catch (FormatException)
            {
                throw new PropertyInvalidException("Invalid property.", UseSecurePortKey);
            }
        }

        /// <summary>
        /// Create InvokeInfo item for method LoadTasks
        /// </summary>
        /// <param name="item">
        /// The item
        /// </param>
        /// <param name="methodId">
        /// The method
        /// </param>
        /// <returns>
        /// The new item
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemLoadTasks(ConfigurationItem item, string methodId)
        {
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardLoadTasks;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            newItem.MethodIds = new[] { methodId };
            // The only input is a task type filter that starts empty; LoadTasks reads the filter
            // back from a property keyed "TaskType".
            newItem.Properties = new[] { TaskConfigurationApi.GetTaskTypeFilterProperty(string.Empty) };
            return newItem;
        }

        /// <summary>
        /// Load Tasks method
        /// </summary>
        /// <param name="requestContext">
        /// The request Context
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The item to return
        /// </returns>
        /// <exception cref="ConfigurationFaultException">
        /// the task Not Found Fault
        /// </exception>
        /// <exception cref="ArgumentException">
        /// Unknown Invoke info key
        /// </exception>
        private static ConfigurationItem LoadTasks(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            // LoadTasks does not call ValidateArguments; every failure inside, including those
            // from the queries, goes through the catch at the end.
            try
            {
                string taskType = string.Empty;
                string taskTypeString;
                // Properties is guarded against null here, and a missing or empty TaskType value
                // means no filtering.
                if (item.Properties != null
                    && item.Properties.TryGetPropertyValue("TaskType", out taskTypeString))
                {
                    taskType = taskTypeString;
                }

                // All tasks whose parent is this recording server are fetched, then filtered in
                // memory.
                Task[] tasks = Task.QueryTasksByParentRecordingServer(requestContext, path.Id);
                if (!string.IsNullOrEmpty(taskType))
                {
                    // Matching compares the text of each task's Type with the filter, ordinal and
                    // case-sensitive. A filter that names no type yields an empty array, not an
                    // error.
                    tasks = tasks.Where((t) => string.Equals(t.Type.ToString(), taskType, StringComparison.Ordinal)).ToArray();
                }

                ConfigurationItem configurationItem = TaskHelperFunctions.CreateTasksInvokeResultConfigurationItem(
                    requestContext,
                    tasks,
                    item,
                    "Result");

                return configurationItem;
            }
            catch (Exception e)
            {
                // HandleException maps any exception to the one that is thrown, so conversion for
                // this method is kept in one shared helper.
                throw ConfigurationApiExceptionUtilities.HandleException(e);
            }
        }

        /// <summary>
        /// Throw exceptions if path invalid
        /// </summary>
        /// <param name="path">The path</param>
        /// <exception cref="PathInvalidException">thrown if path invalid</exception>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            // Folder paths are checked by parent type and item paths by id format; neither branch
            // checks existence. Example: a RecordingServerFolder path under System passes, while a
            // RecordingServer path with the id "abc" fails the IsGuid check.
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
                {
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                }
            }
            else
            {
                if (!path.Id.IsGuid())
                {
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
                }
            }
        }

        /// <summary>
        /// Convert the Recording Server object to a Configuration Item.
        /// </summary>
        /// <param name="recordingServer">
        /// The recording Server.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        public static ConfigurationItem ConvertToConfigurationItem(RecordingServer recordingServer)
        {
            // system paths
            ConfigurationItemPath parentPath = ConfigurationItemPath.CreateFolderPath(
                "System",
                string.Empty,
                "RecordingServerFolder");
            // The paths are rebuilt from the server id, not taken from a request, so every
            // converted server reports the same parent folder under System.
            ConfigurationItemPath path = ConfigurationItemPath.CreateItemPath("RecordingServer", recordingServer.Id);

            // create Configuration Item
            var item = new ConfigurationItem();
            item.ItemType = "RecordingServer";
            item.UIHint = "DirectionHorizontal";
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = recordingServer.Name;
            item.ParentPath = parentPath.Text;
            item.Path = path.Text;
            // Enabled is carried as the item's EnableProperty, not inside Properties.
            item.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(recordingServer.Enabled, false);

            // add properties
            var properties = new List<Property>();
            // Identity and general fields come first, then synchronization, time zone, web server,
            // public access, multicast and storage-failure settings, with the version last; the
            // item carries its properties in this order.
            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(recordingServer.Id));
            properties.Add(GeneralPropertyDefinitions.GetNameProperty(recordingServer.Name));
            properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(recordingServer.Description));
            properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(recordingServer.LastModified));
            properties.Add(
                RecordingServerPropertyDefinition.SynchronizationTimeProperty(recordingServer.SynchronizationTime));
            properties.Add(RecordingServerPropertyDefinition.TimeZoneProperty(recordingServer.TimeZoneName));
            properties.Add(RecordingServerPropertyDefinition.HostNameProperty(recordingServer.WebServerHostName));
            properties.Add(RecordingServerPropertyDefinition.PortNumberProperty(recordingServer.WebServerPort));
            properties.Add(RecordingServerPropertyDefinition.WebServerUriProperty(recordingServer.WebServerUri));
            properties.Add(RecordingServerPropertyDefinition.ActiveWebServerUriProperty(recordingServer.ActiveWebServerUriConfiguration));
            properties.Add(
                RecordingServerPropertyDefinition.PublicAccessEnabledProperty(recordingServer.PublicAccessEnabled));
            properties.Add(
                RecordingServerPropertyDefinition.PublicWebServerHostnameProperty(
                    recordingServer.PublicWebServerHostName));
            properties.Add(
                RecordingServerPropertyDefinition.PublicWebServerPortProperty(recordingServer.PublicWebServerPort));
            properties.Add(
                RecordingServerPropertyDefinition.MulticastServerAddressProperty(
                    recordingServer.MulticastServerAddress));
            properties.Add(
                RecordingServerPropertyDefinition.ShutdownOnStorageFailureProperty(
                    recordingServer.ShutdownOnStorageFailure));
            properties.Add(GeneralPropertyDefinitions.GetVersionProperty(recordingServer.Version));

            item.Properties = properties.ToArray();

            // add Method IDs
            item.MethodIds = new[]
                             {
                                 "AddHardware",
                                 "GetOtherDevicesWithMediaOnRecorder",
                                 "HardwareScan",
                                 "HardwareScanExpress",
                                 "LoadTasks",
                                 "ReadDrivesOnRecorder",
                                 "ReadDirectoriesOnRecorder",
                                 "CreateDirectoryOnRecorder"
                             };

            // The list holds eight ids and leaves out RemoveRecordingServer, so a server item
            // cannot be used to invoke removal; RemoveRecordingServer requires a
            // RecordingServerFolder path instead.
            return item;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the AddHardware method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemAddHardware(ConfigurationItem item, string methodId)
        {
            // create new item
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardAddHardware;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;

            // add properties.
            var properties = new List<Property>();
            // MethodIds is narrowed to the single requested id so the filled template passes
            // InvokeMethod's MethodIds check on the second call.
            newItem.MethodIds = new[] { methodId };
            // Address, driver path, username, password and custom data all start empty;
            // AddHardware reads them back under the same key constants.
            properties.Add(HardwareAddressProperty(""));
            properties.Add(GetSelectHardwareDriver());
            properties.Add(UserNameProperty(""));
            properties.Add(PasswordProperty(""));
            properties.Add(CustomDataProperty(""));
            newItem.Properties = properties.ToArray();
            return newItem;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the RemoveRecordingServer method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="members">
        /// The members.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemRemoveRecordingServer(
            ConfigurationItem item, 
            ConfigurationItem[] members, 
            string methodId)
        {
            // MethodTypesHelper builds the member selection template; the literal
            // "WizardRemoveRecordingServer" is passed along with the localized display name and
            // property text.
            return MethodTypesHelper.CreateInvokeMemberSelectionInfo(
                methodId,
                VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardRemoveRecordingServer,
                "WizardRemoveRecordingServer",
                VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyRemoveRecordingServer,
                item,
                members);
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the GetOtherDevicesOnRecorder method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemGetOtherDevicesWithMediaOnRecorder(
            ConfigurationItem item, 
            string methodId)
        {
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.MethodGetOtherDevicesWithMediaOnRecorder;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            // No inputs are needed, so the template carries an empty property array rather than
            // null.
            newItem.Properties = new Property[] { };
            newItem.MethodIds = new[] { methodId };
            return newItem;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the ReadDrivesOnRecorder method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemReadDrivesOnRecorder(
            ConfigurationItem item, 
            string methodId)
        {
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.MethodReadDrivesOnRecorder;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            // Same as the other input-free template: an empty property array and only the
            // requested method id.
            newItem.Properties = new Property[] { };
            newItem.MethodIds = new[] { methodId };
            return newItem;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the ReadDirectoriesOnRecorder method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemReadDirectoriesOnRecorder(
            ConfigurationItem item, 
            string methodId)
        {
            // create new item
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.MethodReadDirectoriesOnRecorder;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;

            // add properties
            var properties = new List<Property>();
            // The single input is the directory to list; ReadDirectoriesOnRecorder looks it up by
            // CurrentDirectoryKey.
            properties.Add(RecordingServerPropertyDefinition.CurrentDirectoryProperty(""));
            newItem.Properties = properties.ToArray();
            newItem.MethodIds = new[] { methodId };
            return newItem;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the CreateDirectoryOnRecorder method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemCreateDirectoryOnRecorder(
            ConfigurationItem item, 
            string methodId)
        {
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.MethodCreateDirectoryOnRecorder;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            var properties = new List<Property>();
            // The single input is the name of the new directory; CreateDirectoryOnRecorder reads
            // it by NewDirectoryFullNameKey.
            properties.Add(RecordingServerPropertyDefinition.NewDirectoryNameProperty(""));
            newItem.Properties = properties.ToArray();
            newItem.MethodIds = new[] { methodId };
            return newItem;
        }

        /// <summary>
        /// Create a ConfigurationItem of ItemType "InvokeInfo" that can be used to execute the HardwareScan method.
        /// </summary>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="methodId">
        /// The method Id.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        private static ConfigurationItem CreateInvokeInfoItemHardwareScan(ConfigurationItem item, string methodId)
        {
            // create new item
            var newItem = new ConfigurationItem();
            newItem.ItemType = "InvokeInfo";
            newItem.UIHint = "DirectionHorizontal";
            newItem.ItemCategory = ItemCategories.Item;
            newItem.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.WizardScanHardware;
            newItem.ParentPath = item.ParentPath;
            newItem.Path = item.Path;
            newItem.MethodIds = new[] { methodId };

            // add properties.
            var properties = new List<Property>();
            // Unlike AddHardware's template, this one offers a semicolon-separated list of driver
            // ids instead of a single driver path, adds a default-credentials tick and has no
            // custom data field.
            properties.Add(HardwareAddressProperty(""));
            properties.Add(GetSelectHardwareDriverIds());
            properties.Add(UserNameProperty(""));
            properties.Add(PasswordProperty(""));
            properties.Add(UseDefaultCredentialsProperty(false));
            newItem.Properties = properties.ToArray();

            return newItem;
        }

        /// <summary>
        /// Add hardwareAddress to Add Hardware InvokeInfo ConfigurationItem
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="recordingServerFolderPath">
        /// Id of the RecordingServerFolder
        /// </param>
        /// <param name="invokeInfoItem">The InvokeInfo ConfigurationItem</param>
        /// <param name="invokeInfoItemPath">Full path to the invokeInfoItem</param>
        /// <returns>The InvokeInfo ConfigurationItem to return</returns>
        /// <exception cref="PathInvalidException">Invalid folder path</exception>
        /// <exception cref="ArgumentNullException">An error occured</exception>
        private static ConfigurationItem AddHardware(
            IGeminiRequestContext requestContext, 
            ConfigurationItemPath recordingServerFolderPath, 
            ConfigurationItem invokeInfoItem, 
            ConfigurationItemPath invokeInfoItemPath)
        {
            // The context, item and item path are checked for null before the folder path, so the
            // first null in that order is the one reported.
            ValidateArguments(requestContext, invokeInfoItemPath, invokeInfoItem);

            if (recordingServerFolderPath == null)
            {
                throw new ArgumentNullException("recordingServerFolderPath");
            }

            // The folder path comes from InvokeMethod's parentPath and the recorder id from
            // invokeInfoItemPath; both must be right for the call to go through.
            if (!string.Equals(recordingServerFolderPath.ItemType, "RecordingServerFolder", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent folder path: " + recordingServerFolderPath.Text);
            }

            string hardwareAddress;
            invokeInfoItem.Properties.TryGetPropertyValue(HardwareAddressKey, out hardwareAddress);
            string hardwareDriverPath;
            invokeInfoItem.Properties.TryGetPropertyValue(HardwareDriverKey, out hardwareDriverPath);
            string userName;
            invokeInfoItem.Properties.TryGetPropertyValue(UserNameKey, out userName);
            string password;
            invokeInfoItem.Properties.TryGetPropertyValue(PasswordKey, out password);
            string customData;
            invokeInfoItem.Properties.TryGetPropertyValue(CustomDataKey, out customData);

            Uri uri; 
            try
            {
                uri = new UriBuilder(hardwareAddress).Uri;
            }
            catch (UriFormatException)
            {
                // This ArgumentException names invokeInfoItem instead of a property key, unlike
                // HardwareScan, which raises PropertyInvalidException for HardwareAddressKey.
                throw new ArgumentException("Invalid hardware address", "invokeInfoItem");
            }

            string recorderId = invokeInfoItemPath.Id;

            // A missing server is reported with the folder path text, not with the server path.
            if (RecordingServer.QueryRecordingServer(requestContext, recorderId) == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(recordingServerFolderPath.Text);
            }

            // The driver path is resolved against this recorder to the numeric driver number that
            // the add-hardware task takes; an empty or unknown path throws before any task starts.
            int driverNumber = BuildHardwareDriverNumber(requestContext, recorderId, hardwareDriverPath);

            // string.Empty is passed in the position after the driver number, and the created task
            // is wrapped into the template item under the Result key.
            invokeInfoItem = TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                Task.AddHardware(requestContext, recorderId, uri.ToString(), userName, password, driverNumber, string.Empty, customData),
                invokeInfoItem,
                "Result");
            return invokeInfoItem;
        }

        /// <summary>
        /// Remove Recording Server
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="invokeInfoItem">The InvokeInfo ConfigurationItem</param>
        /// <param name="invokeInfoItemPath">Full path to the invokeInfoItem</param>
        /// <returns>The InvokeInfo ConfigurationItem to return</returns>
        /// <exception cref="PathInvalidException">Invalid folder path</exception>
        /// <exception cref="ArgumentNullException">An error occured</exception>
        /// <exception cref="VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException">Item not found</exception>
        private static ConfigurationItem RemoveRecordingServer(
            IGeminiRequestContext requestContext, 
            ConfigurationItem invokeInfoItem, 
            ConfigurationItemPath invokeInfoItemPath)
        {
            ValidateArguments(requestContext, invokeInfoItemPath, invokeInfoItem);

            // Removal works on the folder: the path must be RecordingServerFolder, and the server
            // to remove is the member chosen in the template.
            if (!string.Equals(invokeInfoItemPath.ItemType, "RecordingServerFolder", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid RecordingServerFolder path: " + invokeInfoItemPath.Text);
            }

            var selectedRecorderPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(invokeInfoItem);

            // No selection and a selection whose id is not a GUID both produce the same "No
            // Recording Server selected" not-found error.
            if(selectedRecorderPath == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException("No Recording Server selected");
            }

            Guid recorderId;
            if(!Guid.TryParse(selectedRecorderPath.Id, out recorderId))
            {
                throw new ConfigurationFaultException.PathNotFoundException("No Recording Server selected");
            }

            // Only an active recorder counts; if QueryActiveRecorder returns null, the call ends
            // as not found.
            RecorderData recorder = RecorderData.QueryActiveRecorder(requestContext, recorderId);
            if(recorder == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException("Recording Server not found");
            }

            // Online state, marked data and locked distributions are gathered on every call,
            // including the first call, which only returns a summary.
            var recorderOnline = Integration.IsRecorderOnline(selectedRecorderPath.Id);

            var markedDataList = MarkedData.QueryRecordingServerMarkedData(requestContext, selectedRecorderPath.Id);
            // Possible marked data covers both explicit marked data entries and locked device data
            // distributions, but only the explicit entries are edited further down.
            var hasPossibleMarkedData = markedDataList.Any() || MarkedData.RecorderHasLockedDeviceDataDistributions(requestContext, selectedRecorderPath.Id);

            // An online server with any possible marked data is refused outright, before the user
            // is asked anything. An offline server goes on to the summary or to deletion.
            if(hasPossibleMarkedData && recorderOnline)
            {
                throw new ArgumentException("Cannot remove an online Recording Server that contains recordings that has been marked as evidence locked. Please remove all evidence locks first");
            }

            // A missing UserAccept property marks the first round, and the caller gets a summary
            // to confirm. The summary contains an acceptance property, so a later call that
            // includes UserAccept takes the deletion path.
            Property userAcceptProperty = invokeInfoItem.Properties.FirstOrDefault(p => p.Key == UserAcceptPropertyKey);
            if(userAcceptProperty == null)
            {
                //HasOtherDevicesWithMedia
                var hasOtherMedia = HasOtherDevicesWithMedia(requestContext, selectedRecorderPath.Id);

                // Storage counts as unknown when any of the server's storages has no disk
                // information or reports a UsedSpace of -1.
                var storageUnknown = StorageInfoUnknown(requestContext, selectedRecorderPath.Id);

                return CreateRemoveRecorderInfoResult(invokeInfoItem, hasPossibleMarkedData, hasOtherMedia, storageUnknown, selectedRecorderPath);
            }

            bool userAccept;
            // The value must parse as a boolean; bool.TryParse accepts "true" and "false" in any
            // letter case.
            if(!bool.TryParse(userAcceptProperty.Value, out userAccept))
            {
                throw new PropertyInvalidException("Value must be \'true\' or \'false\'", UserAcceptPropertyKey);
            }

            // A parsed false is still refused, so deletion needs an explicit true.
            if(!userAccept)
            {
                throw new PropertyInvalidException("You must tick confirm acceptance");    
            }

            // Marked data entries are trimmed of this server's devices, or deleted, before the
            // delete task starts, so those changes stay even if starting the task fails.
            if(markedDataList.Any())
            {
                if(userAccept)
                {
                    UpdateOrDeleteMarkedData(requestContext, recorder, markedDataList);
                }
                else
                {
                    throw new ArgumentException("Cannot remove a Recording Server that contains recordings that has been marked as evidence locked, without acceptance");
                }
            }

            // userAccept, which must be true at this point, is passed to the delete task, and the
            // task is wrapped into the returned item.
            invokeInfoItem = TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                Task.DeleteRecordingServer(requestContext, selectedRecorderPath.Id, userAccept),
                invokeInfoItem,
                "Result");

            return invokeInfoItem;
        }

        /// <summary>
        /// Create result to display a summary for the user
        /// </summary>
        /// <param name="invokeInfoItem">The invoke item</param>
        /// <param name="hasPossibleMarkedData">True if possible marked data</param>
        /// <param name="hasOtherMedia">True if other media</param>
        /// <param name="storageUnknown">True if storage unknown</param>
        /// <param name="selectedRecorderPath">The recorder id</param>
        /// <returns>The summary item</returns>
        private static ConfigurationItem CreateRemoveRecorderInfoResult(ConfigurationItem invokeInfoItem, bool hasPossibleMarkedData, bool hasOtherMedia, bool storageUnknown, ConfigurationItemPath selectedRecorderPath)
        {
            // Each flag becomes a status word for the summary. Example: storageUnknown true,
            // hasOtherMedia false and hasPossibleMarkedData true give "Warning", "Ready" and
            // "MarkedData".
            var storageNotification = storageUnknown ? "Warning" : "Ready";
            var otherDeviceRecordings = hasOtherMedia ? "Warning" : "Ready";
            var markedData= hasPossibleMarkedData ? "MarkedData" : "NoMarkedData";
            
            var outputItem = new ConfigurationItem();
            outputItem.ItemType = "InvokeInfo";
            // The summary is laid out vertically, unlike the horizontal templates, and keeps the
            // incoming item's MethodIds so it can be submitted back to the same method.
            outputItem.UIHint = "DirectionVertical";
            outputItem.ItemCategory = ItemCategories.Item;
            outputItem.DisplayName = invokeInfoItem.DisplayName;
            outputItem.ParentPath = invokeInfoItem.ParentPath;
            outputItem.Path = invokeInfoItem.Path;
            outputItem.MethodIds = invokeInfoItem.MethodIds;
            // The selected server path comes back as a preselected property, and an acceptance
            // property is added so the user can confirm on the next submission.
            outputItem.Properties = new[] { RecordingServerPropertyDefinition.PreselectedRecorderProperty(selectedRecorderPath.Text), RecordingServerPropertyDefinition.DeleteEvidenceLockedDataProperty(markedData),
            RecordingServerPropertyDefinition.StorageNotificationProperty(storageNotification), RecordingServerPropertyDefinition.OtherDeviceRecordingsProperty(otherDeviceRecordings),
            RecordingServerPropertyDefinition.UserAcceptProperty()};
            return outputItem;
        }

        /// <summary>
        /// Get information on the storage capabilities for the selected recorder
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="recordingServerId">The recorder id</param>
        /// <returns>True if the storage information of any storage is unknown</returns>
        private static bool StorageInfoUnknown(IGeminiRequestContext requestContext, string recordingServerId)
        {
            var storageList = RecordingStorage.QueryRecordingStorages(requestContext, recordingServerId);

            // Returns true on the first storage with missing or unknown usage; a server with no
            // storages counts as known and yields false.
            foreach (var storage in storageList)
            {
                var storageDiskInformation = StorageDiskInformation.GetRecordingStorageInformation(requestContext, storage.Id);

                // A UsedSpace of -1 is handled the same way as missing disk information.
                if(storageDiskInformation == null || storageDiskInformation.UsedSpace == -1)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check if recorder has media on other devices
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="recordingServerId">The recorder id</param>
        /// <returns>True if other devices have media on the recorder</returns>
        private static bool HasOtherDevicesWithMedia(IGeminiRequestContext requestContext, string recordingServerId)
        {
            var otherDeviceIds = Device.QueryOtherDevicesWithMediaOnRecorder(requestContext, recordingServerId);

            // A null result and an empty result both mean there are no other devices.
            if (otherDeviceIds != null && otherDeviceIds.Any())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Update or delete marked data before deleting the recorder
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="recordingServer">The recorder</param>
        /// <param name="markedDataList">The marked data on the recorder</param>
        private static void UpdateOrDeleteMarkedData(IGeminiRequestContext requestContext, RecorderData recordingServer, MarkedDataDataContract[] markedDataList)
        {
            // Collects the ids of the recording devices that belong to this server through
            // QueryDeviceIdsGeneric.
            var deviceIdList = Device.QueryDeviceIdsGeneric(requestContext, recordingServer.Id.ToString(),
                            null, DeviceTypeSearch.RecordingDevice);

            // Each of the server's device ids is removed from every marked data entry's DeviceIds,
            // compared case-insensitively. Example: an entry with devices A, B and C, where the
            // server owns a and B, ends with just C.
            for(int i = 0; i < deviceIdList.Length; i++)
            {
                var deviceId = deviceIdList[i];

                foreach(var markedData in markedDataList)
                {
                    if(markedData.DeviceIds != null)
                    {
                        // The entries in markedDataList are changed in place, so the second loop
                        // sees the trimmed lists.
                        markedData.DeviceIds = markedData.DeviceIds.Where(dv => !dv.Equals(deviceId, StringComparison.OrdinalIgnoreCase)).ToArray();
                    }
                }
            }

            foreach (var markedData in markedDataList)
            {
                // An entry left with no devices, or with no device list at all, is deleted. An
                // entry with devices left is rewritten with every other field as it was read.
                // Example: A, B, C trimmed to C is updated; A, B trimmed to nothing is deleted.
                if (markedData.DeviceIds == null || markedData.DeviceIds.Length == 0)
                {
                    // The stored MarkedDataType is cast to the enum that DeleteMarkedData takes,
                    // while UpdateMarkedData takes it as it is.
                    MarkedData.DeleteMarkedData(requestContext, markedData.Id, (VideoOS.Management.Common.MarkedDataDefinitions.MarkedDataTypes)markedData.MarkedDataType);
                    continue;
                }
                else
                {
                    MarkedData.UpdateMarkedData(requestContext, markedData.Id, markedData.MarkedDataType, markedData.DeviceIds, markedData.Reference, markedData.Header, markedData.Description, markedData.StartTime, markedData.TagTime, markedData.EndTime, markedData.UseRetention, markedData.RetentionType, markedData.RetentionUnits, markedData.RetentionExpire);
                }
            }
        }

        /// <summary>
        /// Validate arguments for ConfigurationItem methods
        /// </summary>
        /// <param name="requestContext">the request context</param>
        /// <param name="path">the path</param>
        /// <param name="item">the invokeInfoItem</param>
        /// <exception cref="ArgumentNullException">If argument invalid</exception>
        private static void ValidateArguments(IGeminiRequestContext requestContext, ConfigurationItemPath path, ConfigurationItem item)
        {
            // The checks run in the order context, item, path, so the first null found decides
            // which parameter name is reported.
            if (requestContext == null)
            {
                throw new ArgumentNullException("requestContext");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }
        }

        /// <summary>
        /// Build the Hardware Driver number for a specific recorderId and hardwareDriverPath
        /// </summary>
        /// <param name="requestContext">The request context</param>
        /// <param name="recorderId">The recorder id</param>
        /// <param name="hardwareDriverPath">The hardware driver path</param>
        /// <returns>The number or throws</returns>
        /// <exception cref="ArgumentNullException">Thrown if hardwareDriverPath is empty</exception>
        private static int BuildHardwareDriverNumber(IGeminiRequestContext requestContext, string recorderId, string hardwareDriverPath)
        {
            // A missing or empty driver path is refused before any parsing.
            if (String.IsNullOrEmpty(hardwareDriverPath))
            {
                throw new ArgumentNullException(string.Format(CultureInfo.CurrentCulture, "Hardware Driver Path empty"));
            }

            try
            {
                // The driver path text is parsed into a ConfigurationItemPath, and only its Id is
                // used, with recorderId, to look up the active driver; the driver's Number is the
                // value returned.
                ConfigurationItemPath hardwareDriverConfigurationItemPath =
                    ConfigurationItemPath.CreatePath(hardwareDriverPath);
                var hardwareDriver = HardwareDriver.QueryActiveHardwareDriver(
                    requestContext,
                    recorderId,
                    hardwareDriverConfigurationItemPath.Id);
                return hardwareDriver.Number;
            }
            catch (HardwareDriverNotFoundException)
            {
                // Both failure kinds become an ArgumentException whose message includes the driver
                // path text; the original exception is not attached.
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Hardware Driver not found, Path:{0}", hardwareDriverPath));
            }
            catch (ArgumentException)
            {
                throw new ArgumentException(string.Format(CultureInfo.CurrentCulture, "Hardware Driver Path invalid:{0}", hardwareDriverPath));
            }
        }

        /// <summary>
        /// Execute GetOtherDevicesWithMediaOnRecorder
        /// </summary>
        /// <param name="requestContext">the request context</param>
        /// <param name="item">the invoke info item</param>
        /// <param name="path">the recorder id</param>
        /// <returns>the result invoke info item</returns>
        /// <exception cref="PathInvalidException">if the parent item type is not RecordingServer</exception>
        private static ConfigurationItem GetOtherDevicesWithMediaOnRecorder(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            ValidateArguments(requestContext, path, item);

            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // The first query returns only device ids; the full devices are loaded in one batch
            // when there is at least one id.
            var recorderId = path.Id;
            var mediaDeviceIds = Device.QueryOtherDevicesWithMediaOnRecorder(requestContext, recorderId);
            var children = new List<ConfigurationItem>();
            if (mediaDeviceIds != null && mediaDeviceIds.Length > 0)
            {
                var mediaDevices = Device.QueryDevicesByIds(requestContext, mediaDeviceIds);
                foreach (var mediaDevice in mediaDevices)
                {
                    // Each device is converted under a Hardware item path built from its
                    // HardwareId, so the child items point to their hardware parent rather than to
                    // this server.
                    var hardwarePath = ConfigurationItemPath.CreateItemPath("Hardware", mediaDevice.HardwareId);
                    children.Add(DeviceConfigurationApi.ConvertToConfigurationItem(hardwarePath, mediaDevice));
                }
            }

            // The result is created first and the device list is attached afterwards;
            // ChildrenFilled is set even when the list is empty.
            var result = MethodTypesHelper.CreateInvokeResult(
                item,
                null,
                "Result",
                "Success",
                true);
            result.Children = children.ToArray();
            result.ChildrenFilled = true;

            return result;
        }

        /// <summary>
        /// Execute ReadDrivesOnRecorder
        /// </summary>
        /// <param name="requestContext">the request context</param>
        /// <param name="item">the invoke info item</param>
        /// <param name="path">the recorder id</param>
        /// <returns>the result invoke info item</returns>
        /// <exception cref="PathInvalidException">if the parent item type is not RecordingServer</exception>
        private static ConfigurationItem ReadDrivesOnRecorder(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            ValidateArguments(requestContext, path, item);

            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string recorderId = path.Id;
            // The item's input properties are replaced by a single drives property, sorted with
            // OrderBy's default comparer for the element type, and that item then becomes the
            // result.
            var drives = RecordingServer.ReadDrivesOnRecorder(requestContext, recorderId);
            item.Properties = new[] { RecordingServerPropertyDefinition.DrivesProperty(drives.OrderBy((d) => d)) };
            return MethodTypesHelper.CreateInvokeResult(
                item,
                null,
                "Result",
                "Success",
                true);
        }

        /// <summary>
        /// Execute ReadDirectoriesOnRecorder
        /// </summary>
        /// <param name="requestContext">the request context</param>
        /// <param name="item">the invoke info item</param>
        /// <param name="path">the recorder id</param>
        /// <returns>the result invoke info item</returns>
        /// <exception cref="PathInvalidException">if the parent item type is not RecordingServer</exception>
        /// <exception cref="PropertyInvalidException">if the property is invalid</exception>
        private static ConfigurationItem ReadDirectoriesOnRecorder(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            ValidateArguments(requestContext, path, item);

            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string recorderId = path.Id;

            string currentDirectoryKey;
            item.Properties.TryGetPropertyValue(CurrentDirectoryKey, out currentDirectoryKey);
            try
            {
                // The listing is sorted and replaces the item's properties, so the response no
                // longer carries the CurrentDirectory input.
                var directories = RecordingServer.ReadDirectoriesOnRecorder(requestContext, recorderId, currentDirectoryKey);
                item.Properties = new[] { RecordingServerPropertyDefinition.DirectoriesProperty(directories.OrderBy((d) => d)) };
                return MethodTypesHelper.CreateInvokeResult(
                    item,
                    null,
                    "Result",
                    "Success",
                    true);
            }
            catch (DirectoryInvalidException)
            {
                // An invalid directory and a failed operation on the recorder are both reported
                // against the CurrentDirectory property.
                throw new PropertyInvalidException("Invalid directory", CurrentDirectoryKey);
            }
            catch (RecordingServerOperationFailedException)
            {
                throw new PropertyInvalidException("Invalid directory", CurrentDirectoryKey);
            }
        }

        /// <summary>
        /// Execute CreateDirectoryOnRecorder
        /// </summary>
        /// <param name="requestContext">the request context</param>
        /// <param name="item">the invoke info item</param>
        /// <param name="path">the recorder id</param>
        /// <returns>the result invoke info item</returns>
        /// <exception cref="PathInvalidException">if the parent item type is not RecordingServer</exception>
        /// <exception cref="PropertyInvalidException">if the property is invalid</exception>
        private static ConfigurationItem CreateDirectoryOnRecorder(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            ValidateArguments(requestContext, path, item);

            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            string recorderId = path.Id;

            string newDirectoryFullKey;
            item.Properties.TryGetPropertyValue(NewDirectoryFullNameKey, out newDirectoryFullKey);
            try
            {
                // On success nothing is read back; the result is built from the submitted item
                // with false as the last argument, where the reading methods pass true.
                RecordingServer.CreateDirectoryOnRecorder(requestContext, recorderId, newDirectoryFullKey);
                return MethodTypesHelper.CreateInvokeResult(
                    item,
                    null,
                    "Result",
                    "Success",
                    false);
            }
            catch (DirectoryInvalidException)
            {
                // Both failure kinds are reported against the new directory name property.
                throw new PropertyInvalidException("Invalid directory", NewDirectoryFullNameKey);
            }
            catch (RecordingServerOperationFailedException)
            {
                throw new PropertyInvalidException("Invalid directory", NewDirectoryFullNameKey);
            }
        }

        /// <summary>
        /// Perform a Hardware Scan.
        /// </summary>
        /// <param name="requestContext">
        /// The request Context.
        /// </param>
        /// <param name="item">
        /// The item.
        /// </param>
        /// <param name="path">
        /// The path.
        /// </param>
        /// <returns>
        /// The <see cref="ConfigurationItem"/>.
        /// </returns>
        /// <exception cref="PropertyInvalidException">
        /// </exception>
        private static ConfigurationItem HardwareScan(
            IGeminiRequestContext requestContext, 
            ConfigurationItem item, 
            ConfigurationItemPath path)
        {
            ValidateArguments(requestContext, path, item);

            if (!string.Equals(path.ItemType, "RecordingServer", StringComparison.Ordinal))
            {
                throw new PathInvalidException("Invalid type. Path: " + path.Text);
            }

            // All five inputs are read before any is checked; the checks then run in the order
            // address, default-credentials tick, recorder existence, driver id list.
            string hardwareAddress;
            item.Properties.TryGetPropertyValue(HardwareAddressKey, out hardwareAddress);
            string userName;
            item.Properties.TryGetPropertyValue(UserNameKey, out userName);
            string password;
            item.Properties.TryGetPropertyValue(PasswordKey, out password);
            string useDefaultCredentialsString;
            item.Properties.TryGetPropertyValue(UseDefaultCredentialsKey, out useDefaultCredentialsString);
            string hardwareDriverNumbers;
            item.Properties.TryGetPropertyValue(HardwareDriverIdsKey, out hardwareDriverNumbers);

            Uri uri;
            try
            {
                uri = new Uri(hardwareAddress);
            }
            catch (UriFormatException)
            {
                try
                {
                    var uriBuilder = new UriBuilder(hardwareAddress);
                    uri = uriBuilder.Uri;
                }
                catch (ArgumentException)
                {
                    throw new PropertyInvalidException("Invalid property", HardwareAddressKey);
                }
                catch (UriFormatException)
                {
                    throw new PropertyInvalidException("Invalid property", HardwareAddressKey);
                }
            }

            // Unlike UseSecurePort in the express scan, this tick has no default, and the value
            // must parse.
            bool useDefaultCredentials = ValidateUseDefaultCredentials(useDefaultCredentialsString);

            string recorderId = ValidateRecorderId(requestContext, path);

            int[] hardwareDriverNrs = null;
            // A missing or empty driver id list leaves hardwareDriverNrs null, and null is passed
            // to the task as it is.
            if (hardwareDriverNumbers != null && !string.IsNullOrEmpty(hardwareDriverNumbers))
            {
                // Only the ends are trimmed before splitting on ';'. Example: " 12;15 " gives [12,
                // 15], and "12; 15" also works because int.Parse allows surrounding spaces.
                // "12;;15" fails on the empty middle entry and "99999999999" overflows; each
                // raises PropertyInvalidException for HardwareDriverIdsKey.
                try
                {
                    // parse the string
                    hardwareDriverNrs = hardwareDriverNumbers.Trim().Split(';').Select(
                        (f) => int.Parse(f, CultureInfo.InvariantCulture)).ToArray();
                }
                catch (OverflowException)
                {
                    throw new PropertyInvalidException("Invalid property.", HardwareDriverIdsKey);
                }
                catch (FormatException)
                {
                    throw new PropertyInvalidException("Invalid property.", HardwareDriverIdsKey);
                }
            }

            VideoOS.Common.Integration.DeviceDiscovery.AddressDriverPairs editedScannedPairs =
                new VideoOS.Common.Integration.DeviceDiscovery.AddressDriverPairs();
            if (hardwareDriverNrs != null && hardwareDriverNrs.Length == 1 && hardwareDriverNrs[0] != -1)
            {
                editedScannedPairs.Items.Add(uri.DnsSafeHost, (ushort)uri.Port, hardwareDriverNrs[0],
                    uri.Scheme == Uri.UriSchemeHttps, (ushort)(uri.Scheme == Uri.UriSchemeHttps ? uri.Port : 0));
            }

            try
            {
                // Argument errors raised while the scan is starting are raised again as
                // PropertyInvalidException, with the parameter name reported by the task.
                item = TaskHelperFunctions.CreateTaskInvokeResultConfigurationItem(
                    Task.HardwareScan(requestContext, recorderId, uri.ToString(), userName, password, useDefaultCredentials, hardwareDriverNrs, editedScannedPairs),
                    item,
                    "Result");
                return item;
            }
            catch (ArgumentException e)
            {
                throw new PropertyInvalidException(e.Message, e.ParamName);
            }
        }

        /// <summary>
        /// Hardware address property.
        /// </summary>
        /// <param name="address">
        /// The address.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property HardwareAddressProperty(string address)
        {
            // Settable text input with ServerValidation off; HardwareScan and AddHardware read it
            // back through HardwareAddressKey. SortKey is 1 for every property this class builds.
            return new Property(HardwareAddressKey, address)
                       {
                           ValueType = "String", 
                           IsSettable = true, 
                           DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyHardwareAddress, 
                           ItemReference = false, 
                           ServerValidation = false, 
                           TranslationId = "PropertyHardwareAddress", 
                           ToolTipTranslationId = "PropertyHardwareAddressToolTip", 
                           UIImportance = UIImportance.Default, 
                           SortKey = 1
                       };
        }

        /// <summary>
        /// GetSelectHardwareDriver.
        /// </summary>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        private static Property GetSelectHardwareDriver()
        {
            // The value is a path, not free text: ValueType Path with ItemReference true, and a
            // ValueTypeInfo naming HardwareDriver as the item type. AddHardware passes the chosen
            // path to BuildHardwareDriverNumber, which uses only its Id.
            var property = new Property(HardwareDriverKey, string.Empty);
            property.ValueType = "Path";
            property.IsSettable = true;
            property.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyHardwareDriver;
            property.ItemReference = true;
            property.ServerValidation = false;
            property.TranslationId = "PropertyHardwareDriver";
            property.ToolTipTranslationId = "PropertyHardwareDriverPathToolTip";
            property.UIImportance = UIImportance.Default;
            property.SortKey = 1;
            property.ValueTypeInfos = new[]
                                      {
                                          new ValueTypeInfo
                                          {
                                              Name = "PathItemType", 
                                              Value = "HardwareDriver"
                                          }
                                      };

            return property;
        }

        /// <summary>
        /// GetSelectHardwareDriverIds.
        /// </summary>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        private static Property GetSelectHardwareDriverIds()
        {
            // ValueType Separator with an Int ValueTypeInfo matches how HardwareScan reads the
            // value, as a ';'-separated list of integers parsed one by one.
            var property = new Property(HardwareDriverIdsKey, string.Empty);
            property.ValueType = "Separator";
            property.IsSettable = true;
            property.DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyHardwareDriverIds;
            property.ItemReference = true;
            property.ServerValidation = false;
            property.TranslationId = "PropertyHardwareDriverIds";
            property.ToolTipTranslationId = "PropertyHardwareDriverIdsToolTip";
            property.UIImportance = UIImportance.Default;
            property.SortKey = 1;
            property.ValueTypeInfos = new[]
                                      {
                                          new ValueTypeInfo
                                          {
                                              Name = "Int", 
                                              Value = "HardwareDriver"
                                          }
                                      };

            return property;
        }

        /// <summary>
        /// Username property.
        /// </summary>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property UserNameProperty(string userName)
        {
            // The single-credential templates use the plain UserName key; the express scan
            // template calls the two-argument overload with its primary, secondary and tertiary
            // keys.
            return UserNameProperty(UserNameKey, userName);
        }

        /// <summary>
        /// Username property.
        /// </summary>
        /// <param name="userNameKey">
        /// The user name key.
        /// </param>
        /// <param name="userName">
        /// The user name.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property UserNameProperty(string userNameKey, string userName)
        {
            return new Property(userNameKey, userName)
                       {
                           ValueType = "String", 
                           IsSettable = true, 
                           DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyUserName, 
                           ItemReference = false, 
                           ServerValidation = false, 
                           TranslationId = "PropertyUserName", 
                           ToolTipTranslationId = "PropertyUserNameToolTip", 
                           UIImportance = UIImportance.Default, 
                           SortKey = 1
                       };
        }

        /// <summary>
        /// Custom data property.
        /// </summary>
        /// <param name="customData">
        /// The custom data.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property CustomDataProperty(string customData)
        {
            // Uses CustomDataKey, the key that AddHardware reads back.
            return CustomDataProperty(CustomDataKey, customData);
        }

        /// <summary>
        /// Custom data property.
        /// </summary>
        /// <param name="customDataKey">
        /// The custom data key.
        /// </param>
        /// <param name="customData">
        /// The custom data.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property CustomDataProperty(string customDataKey, string customData)
        {
            return new Property(customDataKey, customData)
                       {
                           ValueType = "String", 
                           IsSettable = true, 
                           DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyCustomData, 
                           ItemReference = false, 
                           ServerValidation = false, 
                           TranslationId = "PropertyCustomData", 
                           ToolTipTranslationId = "PropertyCustomDataToolTip",
                           UIImportance = UIImportance.Default, 
                           SortKey = 1
                       };
        }

        /// <summary>
        /// Password property.
        /// </summary>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property PasswordProperty(string password)
        {
            // Uses PasswordKey and pairs with UserNameProperty in the single-credential templates.
            return PasswordProperty(PasswordKey, password);
        }

        /// <summary>
        /// Password property.
        /// </summary>
        /// <param name="passwordKey">
        /// The password key.
        /// </param>
        /// <param name="password">
        /// The password.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        public static Property PasswordProperty(string passwordKey, string password)
        {
            // Besides the key and texts, UIImportance.Password is the one difference from the
            // username property.
            return new Property(passwordKey, password)
                       {
                           ValueType = "String", 
                           IsSettable = true, 
                           DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyPassword, 
                           ItemReference = false, 
                           ServerValidation = false, 
                           TranslationId = "PropertyPassword", 
                           ToolTipTranslationId = "PropertyHardwarePasswordTooltip",
                           UIImportance = UIImportance.Password, 
                           SortKey = 1
                       };
        }

        /// <summary>
        /// Use default credentials property.
        /// </summary>
        /// <param name="useDefaultCredentials">
        /// The use Default Credentials.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        private static Property UseDefaultCredentialsProperty(bool useDefaultCredentials)
        {
            // PropertyTypesHelper.GetValue turns the bool into the property text, and the
            // ValueTypeInfos list the allowed boolean values; the submitted text is later parsed
            // with bool.Parse.
            return new Property(UseDefaultCredentialsKey, PropertyTypesHelper.GetValue(useDefaultCredentials))
                       {
                           ValueType = "Tick", 
                           IsSettable = true, 
                           DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyRecordingServerUseDefaultCredentials, 
                           ItemReference = false, 
                           ServerValidation = false, 
                           TranslationId = "PropertyRecordingServerUseDefaultCredentials", 
                           ToolTipTranslationId = "PropertyRecordingServerUseDefaultCredentialsToolTip", 
                           UIImportance = UIImportance.Default,
                           SortKey = 1, 
                           ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
                       };
        }

        /// <summary>
        /// Use Secure Port property.
        /// </summary>
        /// <param name="useSecurePort">
        /// The use Secure Port.
        /// </param>
        /// <returns>
        /// The <see cref="Property"/>.
        /// </returns>
        private static Property UseSecurePortProperty(bool useSecurePort)
        {
            // Same tick layout as UseDefaultCredentialsProperty; ValidateUseSecurePort treats a
            // missing value as false.
            return new Property(
                UseSecurePortKey,
                PropertyTypesHelper.GetValue(useSecurePort))
            {
                ValueType = "Tick",
                IsSettable = true,
                DisplayName = VideoOS.Management.Server.Properties.ConfigurationApiResources.PropertyRecordingServerUseSecurePort,
                ItemReference = false,
                ServerValidation = false,
                TranslationId =
                    "PropertyRecordingServerUseSecurePort",
                ToolTipTranslationId =
                    "PropertyRecordingServerUseSecurePortToolTip",
                UIImportance = UIImportance.Default,
                SortKey = 1,
                ValueTypeInfos = PropertyTypesHelper.GetBoolValueTypeInfos()
            };
        }        
        #endregion
    }
}

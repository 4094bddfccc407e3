/*
 * Serves failover recorders to the configuration API: it reads a recorder folder or a single
 * recorder, validates and updates a recorder, and rejects any method call. SetItem and
 * ValidateItem both pass through ValidateItemInternal. That method pulls string properties out of
 * the incoming item, parses the ports and the public-access flag, and runs the server-side
 * validator and a duplicate-name scan. SetItem then copies the parsed values onto the stored
 * FailoverServer and saves it. GetItem, GetChildItems and SetItem all shape their output through
 * ConvertToFailoverRecorderConfigurationItem, so every read and write returns the same property
 * set. Folder paths are served only by the read methods, and the write and validate methods throw
 * NotSupportedException on them.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both entity names map to this one class, which is why the read methods branch on
    /// path.IsFolder.
    /// </summary>
    [EntityName("ConfigAPIFailoverRecorder")]
    [EntityName("ConfigAPIFailoverRecorderFolder")]
    internal class FailoverRecorderConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Validation runs before the recorder is looked up. A bad item therefore comes back as a
        /// failed ValidateResult without touching storage, and a missing recorder is only reported
        /// once the item itself has passed.
        /// </summary>
        public VideoOS.ConfigurationAPI.ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }
            ValidateResult validateResult;
            string name;
            string description;
            bool publicAccessEnabled;
            // These initial values are placeholders, because ValidateItemInternal assigns every
            // out argument.
            string publicWebserverHostName = null;
            int publicWebserverPort = 0;
            string multicastServerAddress = null;
            int udpPort = 0;
            string databasePath;
            // When the item fails, the failed result is returned as is and nothing is written.
            validateResult = ValidateItemInternal(requestContext, item, path, parentPath, out name, out description, out publicAccessEnabled, out publicWebserverHostName, out publicWebserverPort, out udpPort, out multicastServerAddress, out databasePath);
            if (!validateResult.ValidatedOk)
            {
                return validateResult;
            }
            FailoverServer existingFailoverRecorder = FailoverServer.QueryFailoverServer(requestContext, path.Id);
            if (existingFailoverRecorder == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            // EnableProperty is known to be non-null here, because ValidateItemInternal rejects a
            // null EnableProperty before reporting success.
            existingFailoverRecorder.Enabled = item.EnableProperty.Enabled;
            existingFailoverRecorder.Name = name;
            existingFailoverRecorder.Description = description;
            existingFailoverRecorder.PublicAccessEnabled = publicAccessEnabled;
            existingFailoverRecorder.PublicWebServerHostName = publicWebserverHostName;
            existingFailoverRecorder.PublicWebServerPort = publicWebserverPort;
            existingFailoverRecorder.UdpPort = udpPort;
            existingFailoverRecorder.MulticastServerAddress = multicastServerAddress;
            existingFailoverRecorder.DatabasePath = databasePath;
            // The returned item is built from the same in-memory object that was just saved. Its
            // ParentPath is the caller's parentPath, whereas GetItem always uses the system-level
            // folder.
            FailoverServer.UpdateFailoverServer(requestContext, existingFailoverRecorder);
            var outputFailoverRecorder = ConvertToFailoverRecorderConfigurationItem(parentPath, existingFailoverRecorder);
            validateResult = new ValidateResult
            {
                ValidatedOk = true,
                ResultItem = outputFailoverRecorder
            };
            return validateResult;
        }

        /// <summary>
        /// Unlike SetItem, this method checks that the recorder exists before validating, so an
        /// unknown id throws PathNotFoundException instead of returning a result. The parsed values
        /// are discarded.
        /// </summary>
        public VideoOS.ConfigurationAPI.ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfAnyParameterNull(requestContext, item, path, parentPath);
            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);
            if (path.IsFolder)
            {
                throw new NotSupportedException();
            }
            FailoverServer failoverRecorder = FailoverServer.QueryFailoverServer(requestContext, path.Id);
            if (failoverRecorder == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }
            return ValidateItemInternal(
                requestContext,
                item,
                path,
                parentPath,
                out string _,
                out string _,
                out bool _,
                out string _,
                out int _,
                out int _,
                out string _,
                out string _);

        }

        /// <summary>
        /// Failures raised as ArgumentException become a failed ValidateResult when ErrorHelper can
        /// map them. Every out value is set first so that the early return from the catch block is
        /// legal.
        /// </summary>
        private static ValidateResult ValidateItemInternal(
            IGeminiRequestContext requestContext,
            ConfigurationAPI.ConfigurationItem item,
            ConfigurationItemPath path,
            ConfigurationItemPath parentPath,
            out string name,
            out string description,
            out bool publicAccessEnabled,
            out string publicWebserverHostName,
            out int publicWebserverPort,
            out int udpPort,
            out string multicastServerAddress,
            out string databasePath)
        {
            name = null;
            description = null;
            publicAccessEnabled = false;
            publicWebserverHostName = null;
            publicWebserverPort = 0;
            multicastServerAddress = null;
            udpPort = 0;
            databasePath = "";
            ValidateResult result;
            string portSettingsPublicAccessEnabled = null;
            string portSettingsWebServerPort = null;
            string portSettingsUdpPort = null;

            try
            {
                // This ArgumentException and the next one are caught below, so a missing
                // Properties or EnableProperty normally returns as a failed result rather than
                // escaping.
                if (item.Properties == null)
                {
                    throw new ArgumentException("Properties are missing");
                }

                if (item.EnableProperty == null)
                {
                    throw new ArgumentException($"{nameof(item.EnableProperty)} is null");
                }

                // The boolean results are ignored, so an absent key is not rejected here. Whatever
                // each call leaves in its out variable is passed on to the parsers and the
                // validator.
                item.Properties.TryGetPropertyValue("Name", out name);
                item.Properties.TryGetPropertyValue("Description", out description);
                item.Properties.TryGetPropertyValue("PublicAccessEnabled", out portSettingsPublicAccessEnabled);
                item.Properties.TryGetPropertyValue("PublicWebserverHostName", out publicWebserverHostName);
                item.Properties.TryGetPropertyValue("PublicWebserverPort", out portSettingsWebServerPort);
                item.Properties.TryGetPropertyValue("MulticastServerAddress", out multicastServerAddress);
                item.Properties.TryGetPropertyValue("UdpPort", out portSettingsUdpPort);
                item.Properties.TryGetPropertyValue("DatabasePath", out databasePath);

                // Parse errors do not throw at this point, because throwExceptionOnParseError is
                // false.
                publicAccessEnabled = Validation.CheckBooleanStringValue(
                    portSettingsPublicAccessEnabled,
                    "publicAccessEnabled",
                    throwExceptionOnParseError: false).Value;

                // A missing, non-numeric or out-of-range port becomes 0. For example, "8080" gives
                // 8080, while "abc" or "99999999999" gives 0. The same rule applies to the web
                // server port below.
                if (!int.TryParse(portSettingsUdpPort, out udpPort))
                {
                    udpPort = 0; 
                }

                if (!int.TryParse(portSettingsWebServerPort, out publicWebserverPort))
                {
                    publicWebserverPort = 0;
                }

                // Any ArgumentException thrown by this validator is turned into a failed result by
                // the catch block.
                FailoverServer.UpdateFailoverServerValidation(requestContext, path.Id, name, description, publicWebserverHostName, publicWebserverPort, udpPort, multicastServerAddress, databasePath);
                // The name check comes after the field validation, so it sees the same name string
                // that the validator accepted.
                ThrowIfDuplicateName(requestContext, name, path.Id, parentPath.Id);

                // On success the ResultItem is the caller's item unchanged, not a fresh read of
                // the stored recorder.
                result = new ValidateResult
                {
                    ValidatedOk = true,
                    ResultItem = item
                };
            }
            catch (ArgumentException ex)
            {
                // Only ArgumentException is handled. If ErrorHelper cannot build a result, the
                // bare throw rethrows the original exception with its stack intact.
                result = ErrorHelper.CreateValidateResult(ex, item.Properties);
                if (result != null)
                {
                    return result;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// Only folder paths have children. For a folder, each recorder under the resolved parent
        /// id is converted using this folder path as its ParentPath.
        /// </summary>
        public VideoOS.ConfigurationAPI.ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // A folder directly under the system root is queried with a fixed id, while a
                // folder under another item is queried with that item's own id.
                var parentId = path.ParentItemType == "System" ? "6A85FFC3-C134-4338-A072-024817CB5820" : path.Id;
                FailoverServer[] failoverRecorders = FailoverServer.QueryFailoverServers(requestContext, parentId);

                var outputItems = new List<ConfigurationAPI.ConfigurationItem>();
                foreach (var failoverRecorder in failoverRecorders)
                {
                    outputItems.Add(ConvertToFailoverRecorderConfigurationItem(path, failoverRecorder));
                }

                return outputItems.ToArray();
            }
            // An item path returns an empty array rather than null.
            return new ConfigurationAPI.ConfigurationItem[0];
        }

        public VideoOS.ConfigurationAPI.ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);

            if (path.IsFolder)
            {
                // The system-level folder is built with a fixed type name and the system path as
                // its parent. Any other folder rebuilds its parent path from ParentItemType and
                // Id.
                if (path.ParentItemType == "System")
                {
                    ConfigurationAPI.ConfigurationItem item = GroupConfigurationItemFactory.CreateFolderItem("FailoverRecorderFolder", ConfigurationItemPath.CreateSystemPath());
                    return item;
                }

                var parentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);

                ConfigurationAPI.ConfigurationItem item2 = GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
                return item2;
            }

            FailoverServer failoverRecorder = FailoverServer.QueryFailoverServer(requestContext, path.Id);
            if (failoverRecorder == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            // A single recorder is reported under the system-level FailoverRecorderFolder,
            // whatever path it was requested through.
            var failoverServerPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "FailoverRecorderFolder");
            var parentPath2 = failoverServerPathBuilder.CreatePath();
            ConfigurationAPI.ConfigurationItem item3 = ConvertToFailoverRecorderConfigurationItem(parentPath2, failoverRecorder);
            return item3;
        }

        /// <summary>
        /// No methods are supported, which matches the empty MethodIds list on every converted
        /// item. After the argument checks, every call throws an ArgumentException that names the
        /// method.
        /// </summary>
        public VideoOS.ConfigurationAPI.ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unknown methodId: {0}", method), method);
        }

        /// <summary>
        /// Folder paths skip this check. An item path must carry a GUID id, so an id such as "abc"
        /// raises PathInvalidException.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (!path.IsFolder && !path.Id.IsGuid())
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// CheckName runs first. An empty parentId then falls back to the same fixed id that
        /// GetChildItems uses. The recorder being edited is skipped by a case-insensitive id match,
        /// but names are compared case-sensitively, so "Rec1" and "rec1" can coexist.
        /// </summary>
        private static void ThrowIfDuplicateName(IGeminiRequestContext requestContext, string name, string objectId, string parentId)
        {
            Validation.CheckName(name, "Name", false);
            if (string.IsNullOrEmpty(parentId))
            {
                parentId = "6A85FFC3-C134-4338-A072-024817CB5820";
            }

            foreach (var failoverRecorder in FailoverServer.QueryFailoverServers(requestContext, parentId))
            {
                if (!string.Equals(failoverRecorder.Id, objectId, System.StringComparison.OrdinalIgnoreCase))
                {
                    if (failoverRecorder.Name == name)
                    {
                        throw new ArgumentException("Duplicate name");
                    }
                }
            }
        }

        /// <summary>
        /// Builds the outbound item from a stored recorder. Its Path comes from the ItemType and
        /// the recorder id, and its ParentPath is whatever the caller supplies.
        /// </summary>
        internal static VideoOS.ConfigurationAPI.ConfigurationItem ConvertToFailoverRecorderConfigurationItem(ConfigurationItemPath parentPath, FailoverServer failoverRecorder)
        {
            var failoverRecorderItem = new ConfigurationAPI.ConfigurationItem
            {
                ItemType = "FailoverRecorder",
                UIHint = "DirectionHorizontal",
                ItemCategory = ConfigurationAPI.ItemCategories.Item,
                DisplayName = failoverRecorder.Name,
                ParentPath = parentPath.Text
            };
            failoverRecorderItem.Path = ConfigurationItemPath.CreateItemPath(failoverRecorderItem.ItemType, failoverRecorder.Id).Text;
            failoverRecorderItem.EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(failoverRecorder.Enabled, false);
            
            // The properties are added in a fixed order. The GUID id comes first, followed by the
            // web server, public access, multicast, UDP, position and database settings, and then
            // the two timestamps.
            var props = new List<ConfigurationAPI.Property>();

            props.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(failoverRecorder.Id));
            props.Add(GeneralPropertyDefinitions.GetNameProperty(failoverRecorder.Name, true));
            props.Add(GeneralPropertyDefinitions.GetDescriptionProperty(failoverRecorder.Description, true));
            props.Add(RecordingServerPropertyDefinition.HostNameProperty(failoverRecorder.WebServerHostName));
            props.Add(RecordingServerPropertyDefinition.PortNumberProperty(failoverRecorder.WebServerPort));
            props.Add(RecordingServerPropertyDefinition.WebServerUriProperty(failoverRecorder.WebServerUri));
            props.Add(RecordingServerPropertyDefinition.ActiveWebServerUriProperty(failoverRecorder.WebServerUriConfiguration));
            props.Add(RecordingServerPropertyDefinition.PublicAccessEnabledProperty(failoverRecorder.PublicAccessEnabled));
            props.Add(RecordingServerPropertyDefinition.PublicWebServerHostnameProperty(failoverRecorder.PublicWebServerHostName));
            props.Add(RecordingServerPropertyDefinition.PublicWebServerPortProperty(failoverRecorder.PublicWebServerPort));
            props.Add(RecordingServerPropertyDefinition.MulticastServerAddressProperty(failoverRecorder.MulticastServerAddress));
            props.Add(FailoverRecorderPropertyDefinitions.UdpPortNumberProperty(failoverRecorder.UdpPort));
            // Position is passed as not settable, so clients see it as read-only.
            props.Add(FailoverRecorderPropertyDefinitions.GroupPositionProperty(failoverRecorder.Position, false));
            props.Add(FailoverRecorderPropertyDefinitions.DatabasePathProperty(failoverRecorder.DatabasePath));
            props.Add(GeneralPropertyDefinitions.GetCreatedDateProperty(failoverRecorder.CreatedDate));
            props.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(failoverRecorder.LastModified));
            failoverRecorderItem.Properties = props.ToArray();

            // The method list is empty, consistent with InvokeMethod rejecting every method.
            var failoverRecorderMethodIds = new List<string>();
            failoverRecorderItem.MethodIds = failoverRecorderMethodIds.ToArray();

            // Children is left null while ChildrenFilled is set, so the item reports its child
            // list as already complete.
            failoverRecorderItem.Children = null;
            failoverRecorderItem.ChildrenFilled = true;

            return failoverRecorderItem;
        }
    }
}

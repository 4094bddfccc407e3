/*
 * Serves the failover settings of a recording server through the configuration API. A failover
 * folder sits under each recording server and holds one failover item. GetChildItems and GetItem
 * build that item from the recording server plus a FailoverServerInformation snapshot.
 * ValidateItem and SetItem both run ValidateItemInternal against a fresh snapshot, and SetItem
 * then saves the group and port settings. After that it moves the hot standby assignment between
 * failover servers and returns the rebuilt item. Every call builds its own snapshot, so nothing is
 * cached between requests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Utilities.Validation;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Both the folder type and the item type are routed to this class, and each method branches on
    /// path.ItemType.
    /// </summary>
    [EntityName("ConfigAPIRecordingServerFailover")]
    [EntityName("ConfigAPIRecordingServerFailoverFolder")]
    internal class RecordingServerFailoverConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        #region IConfigurationApiSupport Members
        /// <summary>
        /// The path id is the recording server id in both the folder form and the item form.
        /// </summary>
        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ValidationExtensions.NullCheck(requestContext);
            ValidationExtensions.NullCheck(path);
            // Rejects folder paths not under a recording server, and any path whose id is not a
            // GUID, before any query runs.
            ThrowIfPathInvalid(path);
            string itemType = path.ItemType;

            // Case-insensitive type match, so the folder type name in any casing takes this
            // branch.
            if (string.Equals(itemType, ConfigurationItemTypes.RecordingServerFailoverFolder, StringComparison.OrdinalIgnoreCase))
            {
                string recordingServerId = path.Id;
                RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
                if (recordingServer == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);
                // The snapshot supplies the group and hot standby choices shown in the item's enum
                // properties.
                var failoverInfo = new FailoverServerInformation(requestContext, recordingServerId);
                // The folder always holds exactly one child, the failover item, and the folder
                // path itself becomes that item's parent path.
                return new[] { ConvertToRecordingServerFailoverConfigurationItem(path, recordingServer, failoverInfo) };
            }
            // The failover item is a leaf.
            if (string.Equals(itemType, ConfigurationItemTypes.RecordingServerFailover, StringComparison.OrdinalIgnoreCase))
                return new ConfigurationItem[0];

            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Returns the folder item for a folder path; any other path type yields the failover item
        /// for the recording server named by the id.
        /// </summary>
        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ValidationExtensions.NullCheck(requestContext);
            ValidationExtensions.NullCheck(path);
            ThrowIfPathInvalid(path);
            string itemType = path.ItemType;
            string recordingServerId = path.Id;
            RecordingServer recordingServer = RecordingServer.QueryRecordingServer(requestContext, recordingServerId);
            // The server lookup runs for both branches, so a folder under an unknown recording
            // server also reports path not found.
            if (recordingServer == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            if (string.Equals(itemType, ConfigurationItemTypes.RecordingServerFailoverFolder, StringComparison.OrdinalIgnoreCase))
            {
                // The folder's own path is built from its parent type (the recording server) and
                // the server id.
                var folderPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, path.Id);
                return GroupConfigurationItemFactory.CreateFolderItem(ConfigurationItemTypes.RecordingServerFailoverFolder, folderPath);
            }

            var failoverInfo = new FailoverServerInformation(requestContext, recordingServerId);
            // The parent path is rebuilt as the recording server's failover folder, whatever
            // parent the caller used.
            return ConvertToRecordingServerFailoverConfigurationItem(ConfigurationItemPath.CreateFolderPath(ConfigurationItemTypes.RecordingServer, recordingServerId, ConfigurationItemTypes.RecordingServerFailoverFolder), recordingServer, failoverInfo);
        }
        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
        {
            // The item exposes no methods, matching the empty MethodIds set when it is built.
            throw new System.NotSupportedException();
        }
        /// <summary>
        /// Validates the submitted item, then saves group and port settings, then updates the hot
        /// standby assignment; on a validation error nothing is written and that result is
        /// returned.
        /// </summary>
        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ValidationExtensions.NullCheck(requestContext);
            ValidationExtensions.NullCheck(item);
            ValidationExtensions.NullCheck(path);
            ValidationExtensions.NullCheck(parentPath);

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            // Unlike GetItem, the type must match case-sensitively here.
            if (!string.Equals(path.ItemType, ConfigurationItemTypes.RecordingServerFailover, StringComparison.Ordinal))
                throw new NotSupportedException();

            var recordingServer = RecordingServer.QueryRecordingServer(requestContext, path.Id);
            if (recordingServer == null)
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);

            string primaryGroupId;
            string secondaryGroupId;
            string hotStandbyId;
            int failoverPort;

            // Taken before any write, so HotStandbyForCurrent and the unused list reflect the
            // stored state that validation checks against.
            var failoverInfo = new FailoverServerInformation(requestContext, path.Id);

            var validateResult = ValidateItemInternal(item, failoverInfo, out primaryGroupId, out secondaryGroupId, out hotStandbyId, out failoverPort);
            if (!validateResult.ValidatedOk)
                return validateResult;

            // Save failover settings of the recording server
            recordingServer.PrimaryFailoverGroup = primaryGroupId;
            // The in-memory server is updated as well, so the result item shows the new values
            // without another query.
            recordingServer.SecondaryFailoverGroup = secondaryGroupId;
            recordingServer.FailoverPort = failoverPort;

            // Groups and port are saved even if the hot standby step below throws afterwards.
            RecordingServer.UpdateRecordingServerFailoverSettings(requestContext, path.Id, primaryGroupId, secondaryGroupId, failoverPort);

            // Save HotStanby info
            if (!string.IsNullOrEmpty(hotStandbyId))
            {
                // Nothing is written when the chosen server is already this recorder's hot
                // standby.
                if (failoverInfo.HotStandbyForCurrent == null || !string.Equals(hotStandbyId, failoverInfo.HotStandbyForCurrent.Id, StringComparison.OrdinalIgnoreCase))
                {
                    // The old hot standby is released first by resetting its recorder id to the
                    // empty GUID, which marks it unassigned.
                    if (failoverInfo.HotStandbyForCurrent != null)
                    {
                        failoverInfo.HotStandbyForCurrent.HotStandbyRecorderId = Guid.Empty.ToString();
                        FailoverServer.UpdateFailoverServer(requestContext, failoverInfo.HotStandbyForCurrent);
                    }
                    // First cannot miss here: validation already found this id in
                    // UnusedFailoverServers with the same case-insensitive match.
                    var hotStandbyNew = failoverInfo.UnusedFailoverServers.First(s => string.Equals(s.Id, hotStandbyId, StringComparison.OrdinalIgnoreCase));
                    // The recorder id is stored exactly as the path gave it.
                    hotStandbyNew.HotStandbyRecorderId = path.Id;
                    FailoverServer.UpdateFailoverServer(requestContext, hotStandbyNew);
                    // The snapshot is updated so the returned item shows the new selection.
                    failoverInfo.HotStandbyForCurrent = hotStandbyNew;
                }
            }
            else if (failoverInfo.HotStandbyForCurrent != null)
            {
                // An empty selection while a server is assigned releases that server and leaves
                // the recorder without a hot standby.
                if (failoverInfo.HotStandbyForCurrent.HotStandbyRecorderId != Guid.Empty.ToString())
                {
                    failoverInfo.HotStandbyForCurrent.HotStandbyRecorderId = Guid.Empty.ToString();
                    FailoverServer.UpdateFailoverServer(requestContext, failoverInfo.HotStandbyForCurrent);
                    failoverInfo.HotStandbyForCurrent = null;
                }
            }

            // The result item uses the caller's parent path, not a rebuilt one.
            validateResult.ResultItem = ConvertToRecordingServerFailoverConfigurationItem(parentPath, recordingServer, failoverInfo);
            return validateResult;
        }

        /// <summary>
        /// Checks run in a fixed order and the first failure is returned. The order is: primary
        /// group, secondary group, hot standby, port presence, port format, port range, then the
        /// rules that combine these values. The out values are only meaningful when ValidatedOk is
        /// true.
        /// </summary>
        private static ValidateResult ValidateItemInternal(ConfigurationItem item, FailoverServerInformation info, out string primaryGroupId, out string secondaryGroupId, out string hotStandbyId, out int failoverPort)
        {
            primaryGroupId = null;
            secondaryGroupId = null;
            hotStandbyId = null;
            failoverPort = 0;

            Property primaryGroupProperty = item.Properties.GetProperty(RecordingServerFailoverPropertyDefinition.PropertyPrimaryFailoverGroupKey);
            Property secondaryGroupProperty = item.Properties.GetProperty(RecordingServerFailoverPropertyDefinition.PropertySecondaryFailoverGroupKey);
            Property hotStandbyProperty = item.Properties.GetProperty(RecordingServerFailoverPropertyDefinition.PropertyHotStandbyKey);
            Property failoverPortProperty = item.Properties.GetProperty(RecordingServerFailoverPropertyDefinition.PropertyFailoverPortKey);

            if (primaryGroupProperty == null)
                primaryGroupId = string.Empty;
            else
            {
                // The property value is a full item path, so both its type and its id are checked.
                var primaryGroupPath = ConfigurationItemPath.CreatePath(primaryGroupProperty.Value);
                if (primaryGroupPath.ItemType != ConfigurationItemTypes.FailoverGroup || !info.GroupExist(primaryGroupPath.Id))
                {
                    return ErrorHelper.ErrorResultPropertyInvalid(primaryGroupProperty, string.Empty);
                }
                // The id is taken from the parsed path, not from the raw property text.
                primaryGroupId = primaryGroupPath.Id;
            }

            if (secondaryGroupProperty == null)
                secondaryGroupId = string.Empty;
            else
            {
                var secondaryGroupPath = ConfigurationItemPath.CreatePath(secondaryGroupProperty.Value);
                if (secondaryGroupPath.ItemType != ConfigurationItemTypes.FailoverGroup || !info.GroupExist(secondaryGroupPath.Id))
                {
                    return ErrorHelper.ErrorResultPropertyInvalid(secondaryGroupProperty, string.Empty);
                }
                secondaryGroupId = secondaryGroupPath.Id;
            }

            // A missing property and an empty value both mean "no hot standby", matching the
            // empty-string "not used" option.
            if (hotStandbyProperty == null)
                hotStandbyId = string.Empty;
            else if (string.IsNullOrEmpty(hotStandbyProperty.Value))
                hotStandbyId = string.Empty;
            else
            {
                var hotStandbyPath = ConfigurationItemPath.CreatePath(hotStandbyProperty.Value);
                // Only the server already assigned to this recorder or an unassigned one is
                // accepted.
                if (hotStandbyPath.ItemType != ConfigurationItemTypes.FailoverRecorder || !info.UnusedServerExist(hotStandbyPath.Id))
                {
                    return ErrorHelper.ErrorResultPropertyInvalid(hotStandbyProperty, string.Empty);
                }
                hotStandbyId = hotStandbyPath.Id;
            }

            if (failoverPortProperty == null)
            {
                // The port is the one required property; a missing group or hot standby property
                // is treated as empty.
                return ErrorHelper.ErrorResultPropertyMissing(RecordingServerFailoverPropertyDefinition.PropertyFailoverPortKey);
            }
            // Parsed with the invariant culture and integer style, so "9000" passes but "9,000" is
            // rejected.
            if (!int.TryParse(failoverPortProperty.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out failoverPort))
            {
                return ErrorHelper.ErrorResultPropertyInvalid(failoverPortProperty, string.Empty);
            }
            // The port must lie in 1..65535, so 0 or 70000 gives an out-of-range error.
            if (!ValidateIntValue(failoverPort, 1, ushort.MaxValue))
            {
                return ErrorHelper.ErrorResultPropertyOutOfRange(failoverPortProperty);
            }

            // The empty GUID is the "not used" value, so a flag is true only when a real group id
            // was chosen.
            var primaryGroup = primaryGroupId != Guid.Empty.ToString();
            var secondaryGroup = secondaryGroupId != Guid.Empty.ToString();
            var hotStandby = !string.IsNullOrEmpty(hotStandbyId);

            // A secondary group is allowed only if a primary group is set; for example, primary
            // "not used" with secondary G1 is rejected.
            if (!primaryGroup && secondaryGroup)
            {
                return ErrorHelper.ErrorResultPropertyInvalid(secondaryGroupProperty, ConfigurationApiResources.PropertyErrorFailoverGroupSecondaryOnly);
            }

            // A primary group and a hot standby server cannot both be set for one recorder.
            if (primaryGroup && hotStandby)
            {
                return ErrorHelper.ErrorResultPropertyInvalid(hotStandbyProperty, ConfigurationApiResources.PropertyErrorFailoverGroupAndHotStandby);
            }

            // Ordinal string equality: G1 as both primary and secondary is rejected.
            if (primaryGroup && primaryGroupId == secondaryGroupId)
            {
                return ErrorHelper.ErrorResultPropertyInvalid(secondaryGroupProperty, ConfigurationApiResources.PropertyErrorFailoverSameGroupTwice);
            }

            return new ValidateResult { ValidatedOk = true };
        }

        /// <summary>
        /// A null value is invalid, and both bounds are inclusive.
        /// </summary>
        private static bool ValidateIntValue(int? intValue, int minValue, int maxValue)
        {
            var result = true;
            if (intValue.HasValue)
            {
                var value = intValue.Value;
                if (value < minValue || value > maxValue)
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Runs the same checks as SetItem with a fresh snapshot but saves nothing; the parsed out
        /// values are discarded.
        /// </summary>
        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ValidationExtensions.NullCheck(requestContext);
            ValidationExtensions.NullCheck(item);
            ValidationExtensions.NullCheck(path);
            ValidationExtensions.NullCheck(parentPath);

            ThrowIfPathInvalid(path);
            ThrowIfPathInvalid(parentPath);

            if (string.Equals(path.ItemType, ConfigurationItemTypes.RecordingServerFailover, StringComparison.Ordinal))
            {
                var recordingServer = RecordingServer.QueryRecordingServer(requestContext, path.Id);
                if (recordingServer == null)
                    throw new ConfigurationFaultException.PathNotFoundException(path.Text);

                string primaryGroupId;
                string secondaryGroupId;
                string hotStandbyId;
                int failoveryPort;

                var failoverInfo = new FailoverServerInformation(requestContext, path.Id);

                return ValidateItemInternal(item, failoverInfo, out primaryGroupId, out secondaryGroupId, out hotStandbyId, out failoveryPort);
            }

            throw new NotSupportedException();
        }

        #endregion

        #region Methods
        /// <summary>
        /// Builds the failover item from the server's stored groups and port plus the snapshot's
        /// hot standby choices. The properties come in this order: id, primary group, secondary
        /// group, hot standby, port.
        /// </summary>
        private static ConfigurationItem ConvertToRecordingServerFailoverConfigurationItem(ConfigurationItemPath parentPath, RecordingServer recordingServer, FailoverServerInformation failoverInfo)
        {
            var item = new ConfigurationItem();

            item.ItemType = ConfigurationItemTypes.RecordingServerFailover;
            item.UIHint = VideoOS.ConfigurationAPI.UIHints.DirectionHorizontal;
            item.ItemCategory = ItemCategories.Item;
            item.DisplayName = ConfigurationApiResources.ItemTypeRecordingServerFailover;
            item.ParentPath = parentPath.Text;
            // The item path carries the recording server id, so GetItem and SetItem read that id
            // back from path.Id.
            item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, recordingServer.Id).Text;
            item.EnableProperty = null;

            var properties = new List<Property>();

            properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(recordingServer.Id));

            properties.Add(RecordingServerFailoverPropertyDefinition.PrimaryFailoverGroupProperty(recordingServer.PrimaryFailoverGroup, failoverInfo));
            properties.Add(RecordingServerFailoverPropertyDefinition.SecondaryFailoverGroupProperty(recordingServer.SecondaryFailoverGroup, failoverInfo));
            properties.Add(RecordingServerFailoverPropertyDefinition.HotStandbyProperty(failoverInfo));
            properties.Add(RecordingServerFailoverPropertyDefinition.FailoverPortProperty(recordingServer.FailoverPort));

            item.Properties = properties.ToArray();

            item.MethodIds = new string[0];
            return item;
        }
        /// <summary>
        /// A folder path must sit directly under a recording server and have a GUID id; an item
        /// path needs only a GUID id.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                if (!string.Equals(path.ParentItemType, ConfigurationItemTypes.RecordingServer, StringComparison.Ordinal))
                    throw new PathInvalidException("Invalid parent. Path: " + path.Text);
                if (!path.Id.IsGuid())
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
            else
            {
                if (!path.Id.IsGuid())
                    throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }
        #endregion
    }
}

/*
 * Converts between an alarm definition configuration item and the values of the event server's
 * AlarmDefinition, in both directions. ValidateItemInternal reads each property by key through
 * Value, parses it with ParseGuid, ParseInt or ParseBool, and passes it through Check against the
 * caller's event type groups, event types, priorities and categories. Item lists go through Items,
 * which validates each comma-separated path and converts the paths to FQIDs. Any parse or check
 * failure becomes a failed ValidateResult naming the property, not an exception.
 * ConvertToAlarmDefinitionConfigurationItem builds the item back, reading the related map's id out
 * of the map change action whose data PackAction writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// What the alarm definition and its folder share: an alarm definition's properties read from a configuration
    /// item (by their keys, each checked against the event server's groups, event types, priorities and
    /// categories; item lists as comma-separated paths) and written back to one, and the map change action.
    /// </summary>
    internal abstract class AlarmDefinitionConfigurationApiBase : ConfigurationApiEntityBase
    {
        /// <summary>
        /// Validates each path in an item list before Items converts it.
        /// </summary>
        private readonly ICommonValidator _commonValidator;
        /// <summary>
        /// Converts item paths to FQIDs when reading an item and FQIDs back to paths when building
        /// one.
        /// </summary>
        private readonly IFQIDConverter _fqidConverter;

        /// <summary>
        /// Both dependencies are required; a null one fails here rather than on first use in
        /// validation or conversion.
        /// </summary>
        protected AlarmDefinitionConfigurationApiBase(ICommonValidator commonValidator, IFQIDConverter fqidConverter)
        {
            _commonValidator = commonValidator ?? throw new ArgumentNullException(nameof(commonValidator));
            _fqidConverter = fqidConverter ?? throw new ArgumentNullException(nameof(fqidConverter));
        }

        /// <summary>
        /// The data of a map change alarm action, as the event server's AlarmActionMapChange reads it.
        /// </summary>
        internal static string PackAction(Guid mapId, string mapName)
        {
            // The serverId element is always Guid.Empty, and DisableFormatting keeps the result on
            // one line with no indentation. ConvertToAlarmDefinitionConfigurationItem later reads
            // the mapId element back out of this data.
            return new XElement("mapChange", new XElement("serverId", Guid.Empty), new XElement("mapId", mapId), new XElement("mapName", mapName))
                .ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Alarm definitions offer no methods here, so every methodId that reaches this method is
        /// rejected.
        /// </summary>
        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
        }

        /// <summary>
        /// Like GetMethodInputParameters, this rejects every methodId.
        /// </summary>
        protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
        }

        /// <summary>
        /// The caller supplies the event server's current groups, types, priorities and categories,
        /// which every referenced id is checked against. On success the item is returned unchanged
        /// and the parsed values come back through the out parameters.
        /// </summary>
        protected ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path,
            AlarmDataSettings alarmDataSettings, List<EventTypeGroup> eventTypeGroups, List<EventType> eventTypes,
            out string name, out string description, out Guid eventTypeGroupId, out string eventType, out FQID[] sources,
            out EnableRule enableRule, out Guid timeProfileId, out FQID[] enablingEvents, out FQID[] disablingEvents,
            out TimeSpan managementTimeoutTime, out FQID[] managementTimeoutEvents, out FQID[] relatedCameras, out Guid mapId,
            out string owner, out Guid priority, out Guid category, out FQID[] triggerEvents, out bool autoClose, out int mapType,
            out bool? assignableToAdmins, out bool? requireReasonOnClose, out bool? requireCommentOnClose)
        {
            // Every out parameter gets a value before the try, because C# requires them all to be
            // assigned even when the catch returns early.
            name = description = eventType = owner = null;
            eventTypeGroupId = timeProfileId = mapId = priority = category = Guid.Empty;
            sources = enablingEvents = disablingEvents = managementTimeoutEvents = relatedCameras = triggerEvents = null;
            enableRule = default;
            managementTimeoutTime = TimeSpan.Zero;
            autoClose = false;
            mapType = 0;
            assignableToAdmins = requireReasonOnClose = requireCommentOnClose = null;
            try
            {
                name = Value(item, "Name");
                // A null, empty or whitespace-only name fails with the key "Name", so the error is
                // reported against that property.
                if (string.IsNullOrWhiteSpace(name))
                    throw new ArgumentException(ConfigurationApiResources.ErrorPropertyNullOrEmpty, "Name");
                description = Value(item, "Description") ?? string.Empty;

                var groupId = ParseGuid(item, AlarmDefinitionProperties.EventTypeGroupKey);
                // The group must be a well-formed GUID and must match the ID of one of the
                // supplied groups; a missing value fails in ParseGuid.
                eventTypeGroupId = Check(groupId, eventTypeGroups.Any(g => g.ID == groupId), AlarmDefinitionProperties.EventTypeGroupKey);
                var type = Value(item, AlarmDefinitionProperties.EventTypeKey);
                // The event type is kept as text, and it matches an event type ID compared as a
                // string, ignoring case.
                eventType = Check(type, eventTypes.Any(t => string.Equals(t.ID.ToString(), type, StringComparison.OrdinalIgnoreCase)), AlarmDefinitionProperties.EventTypeKey);
                sources = Items(requestContext, item, AlarmDefinitionProperties.SourceListKey);

                // Any integer parses, but only a value defined in EnableRule passes the check; for
                // example, an integer that names no EnableRule member is rejected under this key.
                var rule = ParseInt(item, AlarmDefinitionProperties.EnableRuleKey);
                enableRule = Check((EnableRule)rule, Enum.IsDefined(typeof(EnableRule), rule), AlarmDefinitionProperties.EnableRuleKey);
                var timeProfile = Value(item, AlarmDefinitionProperties.TimeProfileKey);
                // The time profile is given as a path, and the GUID is taken from its Id. A path
                // whose Id is not a GUID, such as "/" with its empty Id, throws FormatException
                // here.
                timeProfileId = string.IsNullOrEmpty(timeProfile) ? Guid.Empty : Guid.Parse(ConfigurationItemPath.CreatePath(timeProfile).Id);
                enablingEvents = Items(requestContext, item, AlarmDefinitionProperties.EnableEventListKey);
                disablingEvents = Items(requestContext, item, AlarmDefinitionProperties.DisableEventListKey);

                var timeout = Value(item, AlarmDefinitionProperties.ManagementTimeoutTimeKey);
                // The time limit uses the invariant TimeSpan format, for example "00:05:00" for
                // five minutes; empty means no limit.
                managementTimeoutTime = string.IsNullOrEmpty(timeout) ? TimeSpan.Zero : TimeSpan.Parse(timeout, CultureInfo.InvariantCulture);
                managementTimeoutEvents = Items(requestContext, item, AlarmDefinitionProperties.ManagementTimeoutEventListKey);
                relatedCameras = Items(requestContext, item, AlarmDefinitionProperties.RelatedCameraListKey);
                var map = Value(item, AlarmDefinitionProperties.RelatedMapKey);
                // The related map is a bare GUID, not a path; empty means no map.
                mapId = string.IsNullOrEmpty(map) ? Guid.Empty : Guid.Parse(map);
                var type2 = Value(item, AlarmDefinitionProperties.MapTypeKey);
                // A missing map type counts as 0. Otherwise it must parse as an integer and lie
                // from 0 to 2, so "3" or "-1" is rejected.
                mapType = string.IsNullOrEmpty(type2) ? 0 : ParseInt(item, AlarmDefinitionProperties.MapTypeKey);
                mapType = Check(mapType, mapType >= 0 && mapType <= 2, AlarmDefinitionProperties.MapTypeKey);

                owner = Value(item, AlarmDefinitionProperties.OwnerKey) ?? string.Empty;
                var priorityId = ParseGuid(item, AlarmDefinitionProperties.PriorityKey);
                // Priority is required and must match the Id of one of the settings' priorities.
                priority = Check(priorityId, alarmDataSettings.Priorities.Any(p => p.Id == priorityId), AlarmDefinitionProperties.PriorityKey);
                var categoryId = ParseGuid(item, AlarmDefinitionProperties.CategoryKey);
                // Category must still be present and well-formed, because ParseGuid rejects a
                // missing value. Guid.Empty passes the check even though no category has that Id.
                category = Check(categoryId, categoryId == Guid.Empty || alarmDataSettings.Categories.Any(c => c.Id == categoryId), AlarmDefinitionProperties.CategoryKey);
                triggerEvents = Items(requestContext, item, AlarmDefinitionProperties.TriggerEventListKey);

                // A missing auto-close flag counts as false. The three flags below stay null when
                // missing, so the caller can tell them apart from an explicit false.
                autoClose = ParseBool(item, AlarmDefinitionProperties.AutoCloseKey) ?? false;
                assignableToAdmins = ParseBool(item, AlarmDefinitionProperties.AssignableToAdminsKey);
                requireReasonOnClose = ParseBool(item, AlarmDefinitionProperties.RequireReasonOnCloseKey);
                requireCommentOnClose = ParseBool(item, AlarmDefinitionProperties.RequireCommentOnCloseKey);
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is PathInvalidException)
            {
                // Only the exception types in the filter become a validation result naming the
                // failing property; any other exception propagates to the caller.
                return ErrorHelper.CreateValidateResult(e, item.Properties);
            }
            return new ValidateResult { ValidatedOk = true, ResultItem = item };
        }

        protected ConfigurationItem ConvertToAlarmDefinitionConfigurationItem(IGeminiRequestContext requestContext, ConfigurationItemPath parentPath,
            AlarmDefinition alarmDefinition, AlarmDataSettings alarmDataSettings, List<EventTypeGroup> eventTypeGroups, List<EventType> eventTypes,
            Dictionary<string, MapUpdateData> maps)
        {
            // Finding the event type lets the item show its group and its auto-close message. If
            // no event type matches, the group shows as Guid.Empty.
            var eventType = eventTypes.FirstOrDefault(t => string.Equals(t.ID.ToString(), alarmDefinition.EventType, StringComparison.OrdinalIgnoreCase));
            // Only the first map change action counts. A definition with no actions, or with a
            // null action list, shows Guid.Empty as its map.
            var mapAction = alarmDefinition.AlarmActions?.FirstOrDefault(a => a.ActionType == AlarmActionConstants.AlarmActionMapChange);
            // The explicit string conversion of XElement yields null when the data has no mapId
            // element.
            var mapId = mapAction == null ? Guid.Empty.ToString() : (string)XElement.Parse(mapAction.Data).Element("mapId");
            return new ConfigurationItem
            {
                ItemType = "AlarmDefinition",
                ItemCategory = ItemCategories.Item,
                DisplayName = alarmDefinition.Name,
                ParentPath = parentPath.Text,
                Path = ConfigurationItemPath.CreateItemPath("AlarmDefinition", alarmDefinition.Id.ToString()).Text,
                EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(alarmDefinition.Enabled, true),
                Properties = new[]
                {
                    GeneralPropertyDefinitions.GetNameProperty(alarmDefinition.Name),
                    GeneralPropertyDefinitions.GetDescriptionProperty(alarmDefinition.Description, true),
                    AlarmDefinitionProperties.EventTypeGroupProperty(eventType?.GroupID ?? Guid.Empty, true, eventTypeGroups),
                    AlarmDefinitionProperties.EventTypeProperty(alarmDefinition.EventType, true, eventTypes.Where(t => eventType == null || t.GroupID == eventType.GroupID)),
                    // The item types of the event type's source kinds stand nowhere here: all are allowed.
                    AlarmDefinitionProperties.SourceListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.Sources), true, new List<string>(), true),
                    AlarmDefinitionProperties.EnableRuleProperty(alarmDefinition.EnableRule, true),
                    AlarmDefinitionProperties.TimeProfileProperty(alarmDefinition.TimeProfileId == Guid.Empty ? "" : alarmDefinition.TimeProfileId.ToString(), true),
                    AlarmDefinitionProperties.EnableEventListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.EnablingEvents), true),
                    AlarmDefinitionProperties.DisableEventListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.DisablingEvents), true),
                    AlarmDefinitionProperties.TimeLimitProperty(alarmDefinition.ManagementTimeoutTime, true),
                    AlarmDefinitionProperties.ManagementTimeOutEventListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.ManagementTimeoutEvents), true),
                    AlarmDefinitionProperties.RelatedCameraListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.RelatedCameras), true),
                    AlarmDefinitionProperties.MapTypeProperty(alarmDefinition.MapType, true),
                    AlarmDefinitionProperties.RelatedMapProperty(mapId, true, maps),
                    AlarmDefinitionProperties.OwnerProperty(alarmDefinition.Owner, true),
                    AlarmDefinitionProperties.PriorityProperty(alarmDefinition.Priority.ToString(), true, alarmDataSettings.Priorities),
                    AlarmDefinitionProperties.AlarmCategoryProperty(alarmDefinition.Category, true, alarmDataSettings.Categories),
                    AlarmDefinitionProperties.TriggerEventListProperty(_fqidConverter.ConvertFQIDsToPaths(alarmDefinition.TriggerEvents), true),
                    AlarmDefinitionProperties.AutoCloseProperty(alarmDefinition.AutoClose, true, eventType?.AutoCloseMessage),
                    AlarmDefinitionProperties.AssignableToAdminsProperty(alarmDefinition.AssignableToAdmins, true),
                    AlarmDefinitionProperties.RequireReasonOnCloseProperty(alarmDefinition.RequireReasonOnClose, true),
                    AlarmDefinitionProperties.RequireCommentOnCloseProperty(alarmDefinition.RequireCommentOnClose, true),
                }
            };
        }

        /// <summary>
        /// Example: "Camera[a],,Camera[b]" is split into two paths, since empty entries are
        /// dropped, and a missing value gives an empty path list.
        /// </summary>
        private FQID[] Items(IGeminiRequestContext requestContext, ConfigurationItem item, string key)
        {
            var paths = new List<ConfigurationItemPath>();
            foreach (var text in (Value(item, key) ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Each path is validated with a new empty set passed in; this is the first point
                // where a malformed path throws.
                _commonValidator.ValidateItemListPath(text, new HashSet<string>(), key, out ConfigurationItemPath path);
                paths.Add(path);
            }
            var fqids = _fqidConverter.ConvertPathsToFQIDs(requestContext, paths);
            // A null in the converted array makes the whole list invalid under this key.
            return Check(fqids, !fqids.Contains(null), key);
        }

        /// <summary>
        /// This helper returns the value when valid and otherwise throws an ArgumentException
        /// carrying the key. Because it returns a value, the parse helpers can use it inside a
        /// conditional expression.
        /// </summary>
        private static T Check<T>(T value, bool valid, string key)
        {
            if (!valid)
                throw new ArgumentException(ConfigurationApiResources.ErrorPropertyInvalid, key);
            return value;
        }

        /// <summary>
        /// Keys are matched exactly (ordinal, case-sensitive), and the first match wins when a key
        /// appears twice. The result is null when the item has no properties or lacks the key.
        /// </summary>
        private static string Value(ConfigurationItem item, string key)
        {
            return item.Properties?.FirstOrDefault(p => string.Equals(p.Key, key, StringComparison.Ordinal))?.Value;
        }

        private static Guid ParseGuid(ConfigurationItem item, string key)
        {
            // A missing or malformed GUID always throws, so this method never actually returns
            // Guid.Empty for a missing key.
            return Guid.TryParse(Value(item, key), out Guid value) ? value : Check(Guid.Empty, false, key);
        }

        private static int ParseInt(ConfigurationItem item, string key)
        {
            // NumberStyles.Integer allows a sign and surrounding white space, and the invariant
            // culture keeps parsing the same on every server locale.
            return int.TryParse(Value(item, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value) ? value : Check(0, false, key);
        }

        private static bool? ParseBool(ConfigurationItem item, string key)
        {
            // Empty means not set. bool.TryParse accepts "true" or "false" in any case, so "1" or
            // "yes" is rejected.
            var text = Value(item, key);
            if (string.IsNullOrEmpty(text))
                return null;
            return bool.TryParse(text, out bool value) ? value : Check(false, false, key);
        }
    }
}

/*
 * Exposes the alarm definition folder under the system item through the configuration API. It
 * lists stored alarm definitions as child items, returns the folder item itself, and offers two
 * invokable methods, AddAlarmDefinition and RemoveAlarmDefinition, while rejecting direct SetItem
 * calls. Invocation takes two steps: GetMethodInputParameters builds the input item for a method
 * id, and ExecuteMethod reads that item back once the caller has filled it in. All data is read
 * and written through an injected IAlarmDefinitionModel. Path checks, property validation and
 * conversion to configuration items come from AlarmDefinitionConfigurationApiBase.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using VideoOS.ConfigurationAPI;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.EventServer.Communication.ServerCommunicator;
using VideoOS.Management.Common;
using VideoOS.Management.Server.ConfigurationApi.Converters;
using VideoOS.Management.Server.ConfigurationApi.Validators;
using VideoOS.Management.Server.Properties;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// The only state is the model reference, so every call fetches fresh lookup data and
    /// definitions from the model instead of caching them.
    /// </summary>
    [EntityName("ConfigAPIAlarmDefinitionFolder")]
    internal class AlarmDefinitionFolderConfigurationApi : AlarmDefinitionConfigurationApiBase
    {
        /// <summary>
        /// Every read and write of alarm definitions goes through this model. The constructor
        /// guarantees it is never null.
        /// </summary>
        private readonly IAlarmDefinitionModel _model;

        /// <summary>
        /// Wires in the production model with a default validator and FQID converter. The second
        /// constructor accepts substitutes for each of them.
        /// </summary>
        public AlarmDefinitionFolderConfigurationApi() : this(new AlarmDefinitionModel(), new CommonValidator(),
            new FQIDConverter())
        {
        }

        public AlarmDefinitionFolderConfigurationApi(IAlarmDefinitionModel model, ICommonValidator commonValidator,
            IFQIDConverter fqidConverter) : base(commonValidator, fqidConverter)
        {
            // A null model is rejected at construction, so later calls never check it. The
            // validator and converter go to the base class.
            _model = (model ?? throw new ArgumentNullException(nameof(model)));
        }

        /// <summary>
        /// Definitions are added or removed only through ExecuteMethod, never through this method.
        /// </summary>
        public override ValidateResult SetItem(IGeminiRequestContext requestContext,
            VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            // We cannot create or modify AlarmDefinitionFolder
            throw new NotSupportedException();
        }

        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext,
            VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path,
            ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);

            // The parent must be exactly the root text "/", and any other parent throws. The
            // message quotes the item path, not the parent path.
            if (parentPath.Text != "/")
            {
                throw new PathInvalidException("Invalid parent. Path: " + path.Text);
            }

            // ValidateItemInternal both checks and parses the properties. Only the result is
            // needed here, so every parsed value is discarded through out _. Event types are
            // fetched with the invariant culture, the same as when items are listed and added.
            var result =
                ValidateItemInternal(requestContext, item, path, _model.GetAlarmDataSettings(requestContext),
                    _model.GetEventTypeGroups(requestContext), _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture),
                    out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _,
                    out _, out _, out _, out _, out _, out _, out _, out _, out _);

            return result;
        }

        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext,
            ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfFolderPathInvalid(path);

            // Runs before any definition is read or converted, the same order that
            // AddAlarmDefinition uses.
            _model.CheckAndInitializeDRARIVELFactory(requestContext);

            var childItems = new List<ConfigurationItem>();

            var alarmDefinitions = _model.GetAlarmDefinitions(requestContext);
            // If the model returns null, the caller gets an empty array rather than an error.
            if (alarmDefinitions != null)
            {
                // The lookup data is fetched once per call and shared by every conversion in the
                // loop, not fetched again for each definition.
                var alarmDataSettings = _model.GetAlarmDataSettings(requestContext);
                var eventTypeGroups = _model.GetEventTypeGroups(requestContext);
                var eventTypes = _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture);
                var dictPossibleMaps = _model.GetMapList(requestContext);


                // Produces one child item per definition, in the order the model returns them.
                foreach (var alarmDefinition in alarmDefinitions)
                {
                    childItems.Add(ConvertToAlarmDefinitionConfigurationItem(requestContext, path, alarmDefinition,
                        alarmDataSettings, eventTypeGroups, eventTypes, dictPossibleMaps));
                }
            }

            return childItems.ToArray();
        }

        public override VideoOS.ConfigurationAPI.ConfigurationItem GetItem(IGeminiRequestContext requestContext,
            ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfFolderPathInvalid(path);

            // The folder item is built without contacting the model. Its parent is the system
            // path.
            return GroupConfigurationItemFactory.CreateFolderItem("AlarmDefinitionFolder", ConfigurationItemPath.CreateSystemPath());
        }

        protected override VideoOS.ConfigurationAPI.ConfigurationItem GetMethodInputParameters(
            IGeminiRequestContext requestContext, VideoOS.ConfigurationAPI.ConfigurationItem item,
            ConfigurationItemPath path, string methodId)
        {
            // Describes the inputs for AddAlarmDefinition. If any of the three lookups returns
            // null, the event server is treated as not responding. Event types are not fetched
            // here, so the event type choices start as an empty list until a group is chosen.
            VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoAddAlarmDefinition()
            {
                var dataSettings = _model.GetAlarmDataSettings(requestContext);
                if (dataSettings == null)
                {
                    throw new InternalConfigurationApiException("Event Server not responding");
                }

                var groups = _model.GetEventTypeGroups(requestContext);
                if (groups == null)
                {
                    throw new InternalConfigurationApiException("Event Server not responding");
                }

                var dictPossibleMaps = _model.GetMapList(requestContext);
                if (dictPossibleMaps == null)
                {
                    throw new InternalConfigurationApiException("Event Server not responding");
                }


                // The item reuses the incoming item's path and parent path and offers only the
                // requested method id. Defaults include the system events group, a one-minute time
                // limit, map type 0 and an empty category Guid. The default priority is the first
                // entry in dataSettings.Priorities, so at least one priority must exist.
                return new VideoOS.ConfigurationAPI.ConfigurationItem
                {
                    ItemType = "InvokeInfo",
                    UIHint = "DirectionVertical",
                    ItemCategory = VideoOS.ConfigurationAPI.ItemCategories.Item,
                    DisplayName = ConfigurationApiResources.WizardAddAlarmDefinition,
                    ParentPath = item.ParentPath,
                    Path = item.Path,
                    MethodIds = new[] { methodId },
                    EnableProperty = GeneralPropertyDefinitions.GetEnabledProperty(true, true),

                    // Order is important. Must be the same when validating configuration item.
                    Properties = new[]
                    {
                        GeneralPropertyDefinitions.GetNameProperty(""),
                        GeneralPropertyDefinitions.GetDescriptionProperty("", true),
                        AlarmDefinitionProperties.EventTypeGroupProperty(AlarmDefinitionConstants.SystemEventsGroup, true, groups),
                        AlarmDefinitionProperties.EventTypeProperty("", true,
                            new List<VideoOS.EventServer.Communication.Configuration.EventType>()),
                        AlarmDefinitionProperties.SourceListProperty("", true, new List<string>(), true),
                        AlarmDefinitionProperties.EnableRuleProperty(EnableRule.Always, true),
                        AlarmDefinitionProperties.TimeProfileProperty("", true),
                        AlarmDefinitionProperties.EnableEventListProperty("", true),
                        AlarmDefinitionProperties.DisableEventListProperty("", true),
                        AlarmDefinitionProperties.TimeLimitProperty(TimeSpan.FromMinutes(1), true),
                        AlarmDefinitionProperties.ManagementTimeOutEventListProperty("", true),
                        AlarmDefinitionProperties.RelatedCameraListProperty("", true),
                        AlarmDefinitionProperties.MapTypeProperty(0, true),
                        AlarmDefinitionProperties.RelatedMapProperty("", true, dictPossibleMaps),
                        AlarmDefinitionProperties.OwnerProperty("", true),
                        AlarmDefinitionProperties.PriorityProperty(dataSettings.Priorities[0].Id.ToString(), true,
                            dataSettings.Priorities),
                        AlarmDefinitionProperties.AlarmCategoryProperty(Guid.Empty, true, dataSettings.Categories),
                        AlarmDefinitionProperties.TriggerEventListProperty("", true),
                        AlarmDefinitionProperties.AssignableToAdminsProperty(true,true)
                    }
                };
            }

            // Presents the current alarm definitions as a member selection, from which the caller
            // picks one to remove.
            VideoOS.ConfigurationAPI.ConfigurationItem CreateInvokeInfoRemoveAlarmDefinition(
                VideoOS.ConfigurationAPI.ConfigurationItem[] members)
            {
                return MethodTypesHelper.CreateInvokeMemberSelectionInfo(methodId,
                    ConfigurationApiResources.WizardRemoveAlarmDefinition, "PropertyRemoveAlarmDefinition",
                    ConfigurationApiResources.PropertyRemoveAlarmDefinition, item, members);
            }

            // The path is checked before dispatch, so an invalid path fails whatever the method id
            // is.
            ThrowIfPathInvalid(path);
            switch (methodId)
            {
                case "AddAlarmDefinition":
                    return CreateInvokeInfoAddAlarmDefinition();
                case "RemoveAlarmDefinition":
                    // Builds the full child list, which validates the path again and reads every
                    // definition from the model.
                    return CreateInvokeInfoRemoveAlarmDefinition(GetChildItems(requestContext, path));
                default:
                    // Method ids are matched as exact, case-sensitive strings.
                    throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
            }
        }

        protected override VideoOS.ConfigurationAPI.ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext,
            VideoOS.ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, string methodId)
        {
            // Validates the filled-in item, creates the definition, copies the parsed values onto
            // it, saves it, fires a change notification and returns the new item.
            VideoOS.ConfigurationAPI.ConfigurationItem AddAlarmDefinition()
            {
                ThrowIfArgumentsInvalid(requestContext, item, path);
                ThrowIfFolderPathInvalid(path);

                _model.CheckAndInitializeDRARIVELFactory(requestContext);

                var alarmDataSettings = _model.GetAlarmDataSettings(requestContext);
                var eventTypeGroups = _model.GetEventTypeGroups(requestContext);
                var eventTypes = _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture);
                var dictPossibleMaps = _model.GetMapList(requestContext);

                // The out values are only used once validation has passed.
                var validateResult = ValidateItemInternal(requestContext, item, path,
                    alarmDataSettings, eventTypeGroups, eventTypes,
                    out var name, out var description, out var eventTypeGroupId, out var eventtypeId,
                    out var sources, out var enableRule, out var timeProfileId, out var enableEvents, out var disableEvents,
                    out var managementDisableTimeout, out var managementDisableEvents, out var relatedCameras,
                    out var mapId, out var owner, out var priorityId, out var category,
                    out var triggerEvents, out var autoClose, out var mapType, out var assignableToAdmins, out var requireReasonOnClose, out var requireCommentOnClose);

                // Only the first error text is passed on. If there are no error results, the
                // exception carries an empty message.
                if (!validateResult.ValidatedOk)
                {
                    var msg = "";
                    if (validateResult.ErrorResults is { Length: > 0 })
                    {
                        msg = validateResult.ErrorResults[0].ErrorText;
                    }

                    throw new PropertyInvalidException(msg);
                }

                // Any failure during creation, saving, notification or conversion is rethrown as
                // PropertyInvalidException, carrying only the original message.
                try
                {
                    var alarmDefinition = _model.CreateAlarmDefinition(requestContext, name);
                    // A map-change action is added only when a map was chosen. Guid.Empty means no
                    // map and gives an empty action list. For example, a chosen map id yields one
                    // action with a new Id whose data packs that id with the placeholder name.
                    var actions = mapId != Guid.Empty
                        ? new[]
                        {
                            new AlarmAction
                            {
                                Id = Guid.NewGuid(),
                                ActionType = AlarmActionConstants.AlarmActionMapChange,
                                Data = AlarmDefinitionConfigurationApiBase.PackAction(mapId, "Name unknown")
                            }
                        }
                        : Array.Empty<AlarmAction>();
                    // The definition's Id comes from the model's create call, and the change
                    // notification below uses that Id.
                    alarmDefinition.Description = description;
                    alarmDefinition.EventType = eventtypeId;
                    alarmDefinition.Sources = sources;
                    alarmDefinition.EnableRule = enableRule;
                    alarmDefinition.TimeProfileId = timeProfileId;
                    alarmDefinition.EnablingEvents = enableEvents;
                    alarmDefinition.DisablingEvents = disableEvents;
                    alarmDefinition.ManagementTimeoutTime = managementDisableTimeout;
                    alarmDefinition.ManagementTimeoutEvents = managementDisableEvents;
                    alarmDefinition.RelatedCameras = relatedCameras;
                    alarmDefinition.AlarmActions = actions;
                    alarmDefinition.Owner = owner;
                    alarmDefinition.Priority = priorityId;
                    alarmDefinition.Category = category;
                    alarmDefinition.TriggerEvents = triggerEvents;
                    alarmDefinition.AutoClose = autoClose;
                    alarmDefinition.MapType = mapType;

                    // When these flags are not supplied, the defaults are: assignable to admins
                    // true, reason on close required true, comment on close required false.
                    alarmDefinition.AssignableToAdmins = assignableToAdmins ?? true;
                    alarmDefinition.RequireReasonOnClose = requireReasonOnClose ?? true;
                    alarmDefinition.RequireCommentOnClose = requireCommentOnClose ?? false;

                    // The notification fires only after the save returns, so a save that throws
                    // raises no notification.
                    _model.SaveAlarmDefinition(requestContext, alarmDefinition);
                    _model.FireConfigurationChanged(requestContext, "AlarmDefinition", alarmDefinition.Id.ToString(),
                        EventAction.Added, alarmDefinition.Name);

                    // The returned item is converted from the saved object, using the lookup data
                    // fetched before validation.
                    var newItem = ConvertToAlarmDefinitionConfigurationItem(requestContext, path, alarmDefinition,
                        alarmDataSettings, eventTypeGroups, eventTypes, dictPossibleMaps);

                    return MethodTypesHelper.CreateInvokeResult(newItem, newItem.Path, "Result", "Success", true,
                        Array.Empty<VideoOS.ConfigurationAPI.Property>());
                }
                catch (Exception ex)
                {
                    throw new PropertyInvalidException(ex.Message);
                }
            }

            // Removes the definition picked in the member selection. The selected path's Id is
            // parsed with new Guid, which throws FormatException if the text is not a Guid.
            VideoOS.ConfigurationAPI.ConfigurationItem RemoveAlarmDefinition()
            {
                ThrowIfArgumentsInvalid(requestContext, item, path);
                ThrowIfPathInvalid(path);

                var memberPath = MethodTypesHelper.GetInvokeMemberItemSelectionPath(item);
                var alarmDefinition = _model.GetAlarmDefinition(requestContext, new Guid(memberPath.Id));

                // An unknown id throws PathNotFoundException before any delete is attempted. The
                // fetched definition also supplies the name used in the notification.
                if (alarmDefinition == null)
                {
                    throw new VideoOS.ConfigurationAPI.ConfigurationFaultException.PathNotFoundException();
                }

                _model.DeleteAlarmDefinition(requestContext, new Guid(memberPath.Id));
                _model.FireConfigurationChanged(requestContext, "AlarmDefinition", alarmDefinition.Id.ToString(),
                    EventAction.Deleted, alarmDefinition.Name);

                return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);
            }

            // The path is validated before dispatch, as in GetMethodInputParameters.
            ThrowIfPathInvalid(path);
            switch (methodId)
            {
                case "AddAlarmDefinition":
                    return AddAlarmDefinition();
                case "RemoveAlarmDefinition":
                    return RemoveAlarmDefinition();
                default:
                    throw new ArgumentException("Unknown methodId: " + methodId, nameof(methodId));
            }
        }

        /// <summary>
        /// This API only serves the folder, so item paths and folder paths follow the same rule.
        /// </summary>
        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            ThrowIfFolderPathInvalid(path);
        }

        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // Only a parent whose item type is System is accepted. Any other parent throws
            // PathInvalidException.
            if (path.ItemType == "System")
                return;

            throw new PathInvalidException("Invalid alarm definition folder parent path: " + path?.Text);
        }

        /// <summary>
        /// The path is accepted only when it is a folder path whose item type is
        /// AlarmDefinitionFolder and whose parent item type is System. Both comparisons are ordinal
        /// and case-sensitive. A null path throws, and so does any other mismatch.
        /// </summary>
        public static void ThrowIfFolderPathInvalid(ConfigurationItemPath path)
        {
            if (path != null && path.IsFolder && string.Equals(path.ParentItemType, "System", StringComparison.Ordinal) && string.Equals( path.ItemType, "AlarmDefinitionFolder", StringComparison.Ordinal))
                return;

            throw new PathInvalidException("Invalid alarm definition folder path: " + path?.Text);
        }
    }
}

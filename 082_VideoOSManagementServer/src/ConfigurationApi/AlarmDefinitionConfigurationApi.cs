/*
 * Gets, validates and updates one alarm definition addressed by a GUID path id, with the shared
 * checks and conversions coming from AlarmDefinitionConfigurationApiBase. Each entry point checks
 * its arguments and path, calls CheckAndInitializeDRARIVELFactory, and then reads through the
 * model. SetItem runs ValidateItemInternal to turn the submitted item into typed values and writes
 * them onto the stored definition. It then saves the definition, raises a configuration-changed
 * event and returns the converted item. ValidateItem runs the same validation but saves nothing,
 * and GetChildItems returns an empty array because an alarm definition has no children.
 */
using System;
using System.Globalization;
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Management.Server.Logging.Types;
using VideoOS.Platform;

namespace VideoOS.Management.Server.ConfigurationApi
{
    [VideoOS.Management.Common.EntityName("ConfigAPIAlarmDefinition")]
    internal class AlarmDefinitionConfigurationApi : AlarmDefinitionConfigurationApiBase
    {        
        /// <summary>
        /// All data access goes through this model. The parameterless constructor supplies the
        /// concrete model, validator and FQID converter, and the second constructor lets callers
        /// pass other implementations.
        /// </summary>
        private readonly IAlarmDefinitionModel _model;

        public AlarmDefinitionConfigurationApi() : this(new AlarmDefinitionModel(), new Validators.CommonValidator(), new Converters.FQIDConverter())
        {
        }

        public AlarmDefinitionConfigurationApi(IAlarmDefinitionModel model, Validators.ICommonValidator commonValidator, Converters.IFQIDConverter fqidConverter) : base(commonValidator, fqidConverter)
        {
            // A null model fails at construction with ArgumentNullException instead of failing on
            // the first request.
            _model = model ?? throw new ArgumentNullException(nameof(model));            
        }
        
        public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            // Checks run in this order: arguments, then the id must be a GUID, then the parent
            // must pass the alarm definition folder path check. All three run before any model
            // call.
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);
            // The DRARIVEL factory must be ready before any model lookup.
            _model.CheckAndInitializeDRARIVELFactory(requestContext);
            // These lookups are loaded once and used both for validation and for building the
            // returned item, so both steps see the same data.
            var alarmDataSettings = _model.GetAlarmDataSettings(requestContext);
            var eventTypeGroups = _model.GetEventTypeGroups(requestContext);
            // Event types are fetched with the invariant culture, not the culture of the request.
            var eventTypes = _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture);
            var mapDictionary = _model.GetMapList(requestContext);
            // Reads every property of the submitted item into the out values. The three nullable
            // flags can come back null, and a null flag leaves the stored setting unchanged below.
            var validateResult = ValidateItemInternal(requestContext, item, path, 
                                                            alarmDataSettings, 
                                                            eventTypeGroups,  
                                                            eventTypes, 
                                                            out string name, 
                                                            out string description, 
                                                            out Guid eventTypeGroupId, 
                                                            out string eventType,
                                                            out FQID[] sources,
                                                            out EnableRule enableRule,
                                                            out Guid timeProfileId,
                                                            out FQID[] enablingEvents,
                                                            out FQID[] disablingEvents,
                                                            out TimeSpan managementTimeoutTime,
                                                            out FQID[] managementTimeoutEvents,
                                                            out FQID[] relatedCameras,
                                                            out Guid mapId,
                                                            out string owner,
                                                            out Guid priority,
                                                            out Guid category,
                                                            out FQID[] triggerEvents,
                                                            out bool autoClose,
                                                            out int mapType,
                                                            out bool? assignableToAdmins,
                                                            out bool? requireReasonOnClose,
                                                            out bool? requireCommentOnClose);
            // A failed validation is returned as it is, before the stored definition is loaded or
            // changed.
            if (!validateResult.ValidatedOk)
                return validateResult;
            
            // path.Id has already passed ThrowIfPathInvalid, so this GUID parse runs only on an id
            // that passed the GUID check.
            var currentAlarmDefinition = _model.GetAlarmDefinition(requestContext, new Guid(path.Id));
            if (currentAlarmDefinition == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException();
            }

            AlarmAction[] actions;
            // Any existing alarm actions are replaced as a whole. An empty map id leaves no
            // actions, and any other map id gives exactly one map-change action with a new action
            // id and data packed from the map id and the text "Name unknown".
            if (mapId == Guid.Empty)
            {
                actions = Array.Empty<AlarmAction>();
            } 
            else
            {
                actions = new AlarmAction[1];
                actions[0] = new AlarmAction { Id = Guid.NewGuid(), ActionType = AlarmActionConstants.AlarmActionMapChange, Data = PackAction(mapId, "Name unknown") };
            }

            currentAlarmDefinition.Enabled = item.EnableProperty.Enabled;
            currentAlarmDefinition.Name = name;
            currentAlarmDefinition.Description = description;
            // When the event type changes, the submitted sources are dropped and an empty list is
            // saved, so sources are not carried over to the new event type.
            if (currentAlarmDefinition.EventType != eventType)
                sources = Array.Empty<FQID>();
            currentAlarmDefinition.EventType = eventType;
            currentAlarmDefinition.Sources = sources;
            currentAlarmDefinition.EnableRule = enableRule;
            currentAlarmDefinition.TimeProfileId = timeProfileId;
            currentAlarmDefinition.EnablingEvents = enablingEvents;
            currentAlarmDefinition.DisablingEvents = disablingEvents;
            currentAlarmDefinition.ManagementTimeoutTime = managementTimeoutTime;
            currentAlarmDefinition.ManagementTimeoutEvents = managementTimeoutEvents;
            currentAlarmDefinition.RelatedCameras = relatedCameras;
            currentAlarmDefinition.AlarmActions = actions;
            currentAlarmDefinition.Owner = owner;
            currentAlarmDefinition.Priority = priority;
            currentAlarmDefinition.Category = category;
            currentAlarmDefinition.TriggerEvents = triggerEvents;
            currentAlarmDefinition.AutoClose = autoClose;
            currentAlarmDefinition.MapType = mapType;
            // Each nullable flag is written only when it has a value. A null keeps the value
            // already stored in the definition.
            if (assignableToAdmins.HasValue)
                currentAlarmDefinition.AssignableToAdmins = assignableToAdmins.Value;
            if (requireReasonOnClose.HasValue)
                currentAlarmDefinition.RequireReasonOnClose = requireReasonOnClose.Value;
            if (requireCommentOnClose.HasValue)
                currentAlarmDefinition.RequireCommentOnClose = requireCommentOnClose.Value;
            
            // The change event is raised only after the save call returns, and it carries the
            // definition's id and its new name.
            _model.SaveAlarmDefinition(requestContext, currentAlarmDefinition);
            _model.FireConfigurationChanged(requestContext, "AlarmDefinition", currentAlarmDefinition.Id.ToString(), VideoOS.Management.Server.EventAction.Updated, currentAlarmDefinition.Name);

            // The returned item is built from the updated definition under the caller's parent
            // path, using the lookups loaded before validation.
            var result = ConvertToAlarmDefinitionConfigurationItem(requestContext, parentPath, currentAlarmDefinition, alarmDataSettings, eventTypeGroups, eventTypes, mapDictionary);
            
            // A new result replaces the validation result, so the caller receives the freshly
            // converted item.
            validateResult = new ValidateResult();
            validateResult.ValidatedOk = true;
            validateResult.ResultItem = result;

            return validateResult;
        }

        /// <summary>
        /// Runs the same path checks and validation as SetItem but never saves. The definition must
        /// already exist, and the out values are discarded.
        /// </summary>
        public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationAPI.ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            ThrowIfArgumentsInvalid(requestContext, item, path);
            ThrowIfPathInvalid(path);
            ThrowIfParentPathInvalid(parentPath);
            _model.CheckAndInitializeDRARIVELFactory(requestContext);
            var existingAlarmDefinition = _model.GetAlarmDefinition(requestContext, new Guid(path.Id));

            if (existingAlarmDefinition == null)
            {
                // This path-not-found exception is given the path text.
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            return ValidateItemInternal(requestContext, item, path, 
                                                            _model.GetAlarmDataSettings(requestContext), 
                                                            _model.GetEventTypeGroups(requestContext), 
                                                            _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture), 
                                                            out string name, 
                                                            out string description, 
                                                            out Guid eventTypeGroupId, 
                                                            out string eventType,
                                                            out FQID[] sources,
                                                            out EnableRule enableRule,
                                                            out Guid timeProfileId,
                                                            out FQID[] enablingEvents,
                                                            out FQID[] disablingEvents,
                                                            out TimeSpan managementTimeoutTime,
                                                            out FQID[] managementTimeoutEvents,
                                                            out FQID[] relatedCameras,
                                                            out Guid mapId,
                                                            out string owner,
                                                            out Guid priority,
                                                            out Guid category,
                                                            out FQID[] triggerEvents,
                                                            out bool autoClose,
                                                            out int mapType,
                                                            out bool? assignableToAdmins,
                                                            out bool? requireReasonOnClose,
                                                            out bool? requireCommentOnClose);
        }

        public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            return Array.Empty<ConfigurationItem>();
        }

        /// <summary>
        /// The caller passes no parent path, so one is built for the alarm definition folder under
        /// the system path before the item is converted.
        /// </summary>
        public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            ThrowIfArgumentsInvalid(requestContext, path);
            ThrowIfPathInvalid(path);
            _model.CheckAndInitializeDRARIVELFactory(requestContext);
            var alarmDefinition = _model.GetAlarmDefinition(requestContext, new Guid(path.Id));
            if (alarmDefinition == null)
            {
                throw new ConfigurationFaultException.PathNotFoundException(path.Text);
            }

            var session = _model.GetAlarmDataSettings(requestContext);
            var eventTypeGroups = _model.GetEventTypeGroups(requestContext);
            var eventTypes = _model.GetEventTypes(requestContext, CultureInfo.InvariantCulture);
            var mapDictionary = _model.GetMapList(requestContext);
            var folderPathBuilder = new ConfigurationItemPathBuilder(ConfigurationItemPath.CreateSystemPath(), "AlarmDefinitionFolder");
            var parentPath = folderPathBuilder.CreatePath();
            return ConvertToAlarmDefinitionConfigurationItem(requestContext, parentPath, alarmDefinition, session, eventTypeGroups, eventTypes, mapDictionary);
        }

        protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
              // Any id that does not pass IsGuid is rejected, and the full path text is included
              // in the message.
              if (!path.Id.IsGuid())
              {                
                  throw new PathInvalidException("Invalid id. Path: " + path.Text);
              }
        }

        protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
        {
            // The parent path is checked by the alarm definition folder API's own folder-path
            // check.
            AlarmDefinitionFolderConfigurationApi.ThrowIfFolderPathInvalid(path);
        }
    }
}

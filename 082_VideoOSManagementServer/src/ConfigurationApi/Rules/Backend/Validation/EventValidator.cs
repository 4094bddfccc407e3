/*
 * Checks the event-trigger part of a rule (start or stop side) and returns validation errors, each
 * naming the offending property. Validate walks a fixed chain of checks: group set, type set, type
 * known, type in the group, plugin group matches, sources present. It stops at the first failure
 * with one error that carries a Property listing the valid choices. Only when all of these pass
 * does ValidateSourceIds check each selected source or source group against the source data for
 * the event type, and it may return several errors. Non-event parts produce no errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.ConfigurationApi.Rules.Builders;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Proxies;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Validation;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    internal class EventValidator : IValidator<RulePartModel>
    {
        /// <summary>
        /// Answers every lookup about event types, groups and source data; the provider below is
        /// used only to list selectable event types.
        /// </summary>
        private readonly IEventTypeProxy _eventTypeProxy;
        private readonly IValueValidatorFactory _validatorFactory;
        private readonly EventTypeProvider _eventTypeProvider;

        public EventValidator(IEventTypeProxy eventTypeProxy, IValueValidatorFactory validatorFactory,
            EventTypeProvider eventTypeProvider)
        {
            _eventTypeProxy = eventTypeProxy;
            _validatorFactory = validatorFactory;
            _eventTypeProvider = eventTypeProvider;
        }

        /// <summary>
        /// Returns an empty array when the model is fine or is not an event trigger; otherwise one
        /// error per failed check, except the source stage, which can return several.
        /// </summary>
        public ValidationError[] Validate(IGeminiRequestContext requestContext, RulePartModel model)
        {
            model.NullCheck(nameof(model));

            if (model.TriggerType != TriggerType.Event)
            {
                return new ValidationError[] { };
            }

            // A missing EventModel counts as an unset group, so the later EventModel dereferences
            // are reached only when it exists.
            if ((model.EventModel?.EventGroupType ?? EventGroupType.None) == EventGroupType.None)
            {
                var validationErrors = new ValidationError($"Event group type is not set");
                validationErrors.PropertyName = model.IsStart ? "StartEventGroup" : "StopEventGroup";
                validationErrors.ValidProperty = GetEmptyEventGroupProperty(requestContext, model);

                return new[] { validationErrors };
            }

            if (model.EventModel.EventType == Guid.Empty)
            {
                var validationErrors = new ValidationError($"Event type is not set");
                validationErrors.PropertyName = model.IsStart ? "StartEventType" : "StopEventType";
                validationErrors.ValidProperty = GetEmptyEventTypeProperty(requestContext, model);

                return new[] { validationErrors };
            }

            // A null here means the proxy does not know the event type id.
            var validType = _eventTypeProxy.GetEventType(requestContext, model.EventModel.EventType);

            if (validType == null)
            {
                var validationErrors = new ValidationError($"Selected event type is not valid: {model.EventModel.EventType}");
                validationErrors.PropertyName = model.IsStart ? "StartEventType" : "StopEventType";
                validationErrors.ValidProperty = GetEmptyEventTypeProperty(requestContext, model);

                return new[] { validationErrors };
            }

            // The group the server assigns to the type is compared with the group the caller
            // chose.
            var eventGroupType = _eventTypeProxy.GetEventGroupType(requestContext, model.EventModel.EventType);

            if (model.EventModel.EventGroupType != eventGroupType)
            {
                // One mismatch is tolerated: the caller chose AnalyticsEvent while the type
                // belongs to PluginEvent; for example, that pair passes, while an AnalyticsEvent
                // choice for a type in any other group fails.
                if (model.EventModel.EventGroupType != EventGroupType.AnalyticsEvent || eventGroupType != EventGroupType.PluginEvent)
                {
                    var validationErrors = new ValidationError($"Event type {model.EventModel.EventType} is not in the event group: {model.EventModel.EventGroupType}");
                    validationErrors.PropertyName = model.IsStart ? "StartEventType" : "StopEventType";
                    validationErrors.ValidProperty = GetEmptyEventTypeProperty(requestContext, model);

                    return new[] { validationErrors };
                }
            }

            // Keyed on the caller's group, so a type accepted through the AnalyticsEvent exception
            // above skips this plugin group id check.
            if (model.EventModel.EventGroupType == EventGroupType.PluginEvent)
            {
                if (model.EventModel.PluginEventGroupId != _eventTypeProxy.GetPluginEventGroupId(requestContext, model.EventModel.EventType))
                {
                    var validationErrors = new ValidationError($"Event type {model.EventModel.EventType} is not in the event group: {model.EventModel.PluginEventGroupId}");
                    validationErrors.PropertyName = model.IsStart ? "StartEventType" : "StopEventType";
                    validationErrors.ValidProperty = GetEmptyEventTypeProperty(requestContext, model);

                    return new[] { validationErrors };
                }
            }

            // Both a null and an empty source list end here, so ValidateSourceIds can enumerate
            // EventSources without a null check.
            if (model.EventModel.EventSources == null || !model.EventModel.EventSources.Any())
            {
                var validationErrors = new ValidationError($"Event source is not set");
                validationErrors.PropertyName = EventSourcePropertyName(model);
                validationErrors.ValidProperty = GetEmptyEventSourcesProperty(requestContext, model);

                return new[] { validationErrors };
            }

            var errList = new List<ValidationError>();

            errList.AddRange(ValidateSourceIds(requestContext, model));

            return errList.ToArray();
        }

        private ValidationError[] ValidateSourceIds(IGeminiRequestContext requestContext, RulePartModel model)
        {
            // Source data is fetched once and shared by every source check below.
            var sourcesData = _eventTypeProxy.GetEventSourceData(requestContext, model.EventModel.EventType);

            // The group used to pick validators comes from the proxy and may differ from the
            // model's group, so both group and type are passed.
            var eventGroupType =
                _eventTypeProxy.GetHandlerEventGroupType(requestContext, model.EventModel.EventGroupType, model.EventModel.EventType);
            var sourceValidator = _validatorFactory.GetValidator(eventGroupType, false);
            // The factory is asked twice; the validator from the true call checks group entries
            // and the one from the false call checks single sources.
            var groupValidator = _validatorFactory.GetValidator(eventGroupType, true);

            IEnumerable<EventSource> invalidSources =
                model.EventModel.EventSources.Where(x => !x.IsGroup).Where(x => !IsValidEventSource(requestContext, sourceValidator, x.Id, sourcesData));

            IEnumerable<EventSource> invalidSourceGroups =
                model.EventModel.EventSources.Where(x => x.IsGroup).Where(x => !IsValidEventSource(requestContext, groupValidator, x.Id, sourcesData));

            // Group errors come first, then single-source errors, each keeping the order of
            // EventSources.
            return invalidSourceGroups
                   .Concat(invalidSources)
                   .Select(s =>
                   {
                       // For a group the message reads "Invalid event group source: <id>"; for a
                       // single source the extra text is empty, giving "Invalid event source:
                       // <id>".
                       var err = new ValidationError("Invalid event {0}source: {1}", s.IsGroup ? "group " : "", s.Id) { PropertyName = EventSourcePropertyName(model) };

                       return err;
                   })
                   .ToArray();
        }

        /// <summary>
        /// A source passes when any allowed source entry has any item type the validator accepts
        /// for it; with no source data at all, every source fails.
        /// </summary>
        private static bool IsValidEventSource(IGeminiRequestContext requestContext, IValueValidator validator, Guid eventSource,
            IEnumerable<EventSourceData> allowedSources)
        {
            if (validator == null) //validator for the given group type is not found => do not do any validation
            {
                return true;
            }

            // When the item type equals that literal, the entry's PluginType is passed to the
            // validator in its place; the filter dictionary is rebuilt for each item type tried.
            return allowedSources.Any(source => source.ItemTypes.Any(itemType =>
                validator.Validate(requestContext, eventSource, itemType == "DRARIVELItem" ? source.PluginType : itemType, CreateFilterParameters(source.Filters))));
        }

        /// <summary>
        /// Wraps the filters into a one-entry dictionary keyed by "__Filters"; the validator
        /// receives null rather than an empty dictionary when there are no filters.
        /// </summary>
        private static IDictionary<string, RuleParameter> CreateFilterParameters(string[] filters)
        {
            if (filters == null || !filters.Any())
            {
                return null;
            }

            return new[]
            {
                new RuleParameter
                {
                    Name = "__Filters",
                    Values = filters
                }
            }.ToDictionary(s => s.Name);
        }

        /// <summary>
        /// Builds the valid choices attached to an unset group error: an enum property over all
        /// groups the proxy lists, with an empty default value.
        /// </summary>
        private Property GetEmptyEventGroupProperty(IGeminiRequestContext requestContext, RulePartModel model)
        {
            var values = _eventTypeProxy.GetEventGroups(requestContext);

            return GeneralPropertyDefinitions.GetEnumProperty(EventGroupTypePropertyName(model), "", EventGroupTypeDisplayName(model),
                EventGroupTypeTranslationId(model),
                string.Empty, values);
        }

        /// <summary>
        /// Lists the event types of the caller's chosen group and plugin group id, so for a wrong
        /// type the choices reflect the group the caller picked, not the type's real group.
        /// </summary>
        private Property GetEmptyEventTypeProperty(IGeminiRequestContext requestContext, RulePartModel model)
        {
            var values = _eventTypeProvider.GetEventTypes(requestContext, model.EventModel.EventGroupType, model.EventModel.PluginEventGroupId);

            return GeneralPropertyDefinitions.GetEnumProperty(EventTypePropertyName(model), "", EventTypeDisplayName(model),
                EventTypeTranslationId(model),
                string.Empty, values);
        }
        /// <summary>
        /// Offers a path list limited to the item types the proxy reports for the chosen event
        /// type.
        /// </summary>
        private Property GetEmptyEventSourcesProperty(IGeminiRequestContext requestContext, RulePartModel model)
        {
            var itemTypes = _eventTypeProxy.GetEventSourceItemTypes(requestContext, model.EventModel.EventType);
            return GeneralPropertyDefinitions.GetPathListProperty(EventSourcePropertyName(model), "", EventSourceDisplayName(model),
                EventSourceTranslationId(model), itemTypes);
        }

        /// <summary>
        /// Validate also writes these Start and Stop names as literals, so a rename must change
        /// both places.
        /// </summary>
        private static string EventGroupTypePropertyName(RulePartModel model)
        {
            return model.IsStart ? "StartEventGroup" : "StopEventGroup";
        }
        private static string EventSourcePropertyName(RulePartModel model)
        {
            return model.IsStart ? "StartEventSources" : "StopEventSources";
        }
        private static string EventTypePropertyName(RulePartModel model)
        {
            return model.IsStart ? "StartEventType" : "StopEventType";
        }

        private static string EventGroupTypeDisplayName(RulePartModel model)
        {
            return model.IsStart ? ConfigurationApiResources.PropertyRuleStartEventGroup : ConfigurationApiResources.PropertyRuleStopEventGroup;
        }
        private static string EventSourceDisplayName(RulePartModel model)
        {
            return model.IsStart ? ConfigurationApiResources.PropertyRuleStartEventSources : ConfigurationApiResources.PropertyRuleStopEventSources;
        }
        private static string EventTypeDisplayName(RulePartModel model)
        {
            return model.IsStart ? ConfigurationApiResources.PropertyRuleStartEventType : ConfigurationApiResources.PropertyRuleStopEventType;
        }

        /// <summary>
        /// Translation ids repeat the resource names used for the display names above.
        /// </summary>
        private static string EventSourceTranslationId(RulePartModel model)
        {
            return model.IsStart ? "PropertyRuleStartEventSources" : "PropertyRuleStopEventSources";
        }
        private static string EventTypeTranslationId(RulePartModel model)
        {
            return model.IsStart ? "PropertyRuleStartEventType" : "PropertyRuleStopEventType";
        }
        private static string EventGroupTypeTranslationId(RulePartModel model)
        {
            return model.IsStart ? "PropertyRuleStartEventGroup" : "PropertyRuleStopEventGroup";
        }
    }
}

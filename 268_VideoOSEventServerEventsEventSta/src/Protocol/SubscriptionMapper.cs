/*
 * Turns protocol subscription commands into domain ISubscriptionUpdate objects. For an add
 * command, each filter becomes a SubscriptionRule built from its modifier, resource types, source
 * ids and event types, and the rules are wrapped in an Add update. Any exception thrown during
 * that conversion is returned as BadRequest with the exception message instead of propagating. A
 * remove command becomes an unguarded Remove update with no rules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Subscription;
using VideoOS.EventServer.Events.Infrastructure.EventSource;

namespace VideoOS.EventServer.Events.EventStatusSubscriptionWsApi.Protocol
{
    internal class SubscriptionMapper : ISubscriptionMapper
    {
        /// <summary>
        /// Passed unchanged into every SubscriptionRule built here.
        /// </summary>
        private readonly IEventToExtendedKindMapper _eventToExtendedKindMapper;
        public SubscriptionMapper(IEventToExtendedKindMapper eventToExtendedKindMapper)
        {
            _eventToExtendedKindMapper = eventToExtendedKindMapper;
        }

        public (ISubscriptionUpdate, HttpStatusCode, string) FromProtocol(AddSubscription addSubscription)
        {
            try
            {
                var subscriptionId = new Guid();

                var subscriptionRules = new List<SubscriptionRule>();
                foreach (var filter in addSubscription.Filters)
                {
                    subscriptionRules.Add(FromProtocol(filter));
                }

                return (new SubscriptionUpdate(subscriptionId, UpdateAction.Add, subscriptionRules), HttpStatusCode.OK, String.Empty);
            }

            catch (FormatException e1)
            {
                // Reached when Guid.Parse meets non-Guid text, e.g. a source id of "abc". The
                // update is null, so callers must check the status before using it.
                return (null, HttpStatusCode.BadRequest, e1.Message);
            }
            catch (Exception e)
            {
                // Catches the other conversion failures as BadRequest: an empty identifier list
                // (First throws), a null list or Filters collection, or an undefined modifier.
                return (null, HttpStatusCode.BadRequest, e.Message);
            }
        }
        public ISubscriptionUpdate FromProtocol(RemoveSubscription removeSubscription)
        {
            // Carries only the id and action, with a null rule list. Nothing here is caught, so a
            // null command throws to the caller.
            return new SubscriptionUpdate(removeSubscription.SubscriptionId, UpdateAction.Remove, null);
        }

        private SubscriptionRule FromProtocol(SubscriptionFilter filter)
        {
            return new SubscriptionRule(_eventToExtendedKindMapper
                                        , FromProtocol(filter.Modifier)
                                        , ResourceTypeGuidSpecifierFromProtocol(filter.ResourceTypes)
                                        , GuidSpecifierFromProtocol(filter.SourceIds)
                                        , GuidSpecifierFromProtocol(filter.EventTypes));
        }

        private static Specifier<Guid> GuidSpecifierFromProtocol(List<string> identifiers)
        {
            // Only the first entry is tested. ["*", "x"] returns the argument-less specifier
            // without parsing "x", while ["x", "*"] makes Guid.Parse fail on "*" with a
            // FormatException.
            if (identifiers.First() == "*") return new Specifier<Guid>();
            return new Specifier<Guid>(identifiers.Select(x => Guid.Parse(x)).ToList());
        }
        private static Specifier<Guid> ResourceTypeGuidSpecifierFromProtocol(List<string> identifiers)
        {
            if (identifiers.First() == "*") return new Specifier<Guid>();

            // Resource type strings go through ResourceTypeConverter instead of Guid.Parse; the
            // wildcard check above behaves as in GuidSpecifierFromProtocol.
            var resourceTypeConverter = new ResourceTypeConverter();

            return new Specifier<Guid>(identifiers.Select(x => resourceTypeConverter.Parse(x)).ToList());
        }
        private static Subscription.Modifier FromProtocol(Modifier modifier)
        {
            switch (modifier)
            {
                case Modifier.Include: return Subscription.Modifier.Include;
                case Modifier.Exclude: return Subscription.Modifier.Exclude;
                // An undefined value such as (Modifier)7 lands here; the add mapping catches the
                // exception and reports BadRequest.
                default: throw new ArgumentException($"{nameof(modifier)} : {modifier}");
            }
        }
    }
}

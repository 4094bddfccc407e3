/*
 * Matches incoming events to access control event rules and runs the matching ones on a background
 * task. Rules are indexed in two lookup maps, one keyed by message prefix and one by source object
 * id. Start builds the maps, and they are rebuilt whenever the access control manager reports that
 * its systems changed. A rebuild fills new maps and then replaces the references, so evaluation
 * never sees a partly filled map. Until Start runs, the maps are empty and no rule fires; Close
 * only stops listening for system changes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Event.Server.AccessControl;
using VideoOS.Event.Server.Alarm;
using VideoOS.Event.Server.Utils.Loggers;
using VideoOS.Platform.Data;

namespace VideoOS.Event.Server.Event
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    using AccessControlManager = VideoOS.EventServer.AccessControl.Plugin.AccessControlManager;
    /// <summary>
    /// handling all rules in the system
    /// </summary>
    public class EventRuleManager
    {
        #region Private Fields
        private TimeProfileManager _timeProfileManager;
        /// <summary>
        /// Maps a message key to the rules that list it in EventsToMatch; a key matches any event
        /// message that starts with it.
        /// </summary>
        private ConcurrentDictionary<string, List<EventRule>> _eventMatchLookupMap = new ConcurrentDictionary<string, List<EventRule>>();
        /// <summary>
        /// Maps a source object id to the rules that list it in SourcesToMatch.
        /// </summary>
        private ConcurrentDictionary<Guid, List<EventRule>> _sourceMatchLookupMap = new ConcurrentDictionary<Guid, List<EventRule>>();
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public EventRuleManager(TimeProfileManager timeProfileManager)
        {
            _timeProfileManager = timeProfileManager;
        }

        /// <summary>
        /// Starts event rule executions.
        /// </summary>
        public void Start()
        {
            // Subscribing first means a system change raised while the first build runs still
            // triggers a rebuild.
            AccessControlManager.Instance.AccessControlSystemsChanged += Instance_AccessControlSystemsChanged;
            UpdateEventRulesAccessControl();

        }

        /// <summary>
        /// Stops event rule executions
        /// </summary>
        public void Close()
        {
            AccessControlManager.Instance.AccessControlSystemsChanged -= Instance_AccessControlSystemsChanged;
        }

        #endregion

        #region Private Methods
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Plug-ins can cast any exception and we do not want to break rule execution")]
        public Task EvaluateAndExecuteEventRules(BaseEvent baseEvent)
        {
            // Runs on a thread-pool task so the caller is not blocked, and the returned task
            // completes after each matching rule has been tried.
            return Task.Factory.StartNew(() =>
            {
                // An event lacking a header, message, source or source FQID is ignored, and the
                // task completes without running anything.
                if (baseEvent != null && baseEvent.EventHeader != null && baseEvent.EventHeader.Message != null && baseEvent.EventHeader.Source != null &&
                    baseEvent.EventHeader.Source.FQID != null)
                {
                    // Every key that prefixes the message contributes its rules, compared
                    // ordinally. For example, keys "Door" and "DoorOpen" both match the message
                    // "DoorOpened", so a rule under both keys appears twice here.
                    var eventMatches = _eventMatchLookupMap.Where(t => baseEvent.EventHeader.Message.StartsWith(t.Key, StringComparison.Ordinal))
                        .SelectMany(t => t.Value).ToList();

                    List<EventRule> sourceMatches;
                    // Sources match by exact object id, and an unknown source gives an empty list,
                    // so no rule runs.
                    if (!_sourceMatchLookupMap.TryGetValue(baseEvent.EventHeader.Source.FQID.ObjectId, out sourceMatches))
                    {
                        sourceMatches = new List<EventRule>();
                    }

                    // the set is the intersection of just those which match the source and just those which match the message
                    var intersection = eventMatches.Intersect(sourceMatches).ToList();

                    // Intersect returns distinct rules, so each rule is evaluated at most once per
                    // event even when several message keys matched it.
                    foreach (EventRule eventRule in intersection)
                    {
                        try
                        {
                            if (eventRule.Evaluate(baseEvent))
                            {
                                // A rule with no time profiles runs as soon as its condition
                                // holds; otherwise at least one of its profiles must be active
                                // now.
                                bool timeProfileApproved = true;
                                // Check the time profile
                                if (eventRule.TimeProfileIds != null && eventRule.TimeProfileIds.Count > 0)
                                {
                                    timeProfileApproved = false;
                                    foreach (Guid timeProfileId in eventRule.TimeProfileIds)
                                    {
                                        if (_timeProfileManager.ActiveNow(timeProfileId))
                                        {
                                            timeProfileApproved = true;
                                            break;
                                        }
                                    }
                                }
                                if (timeProfileApproved)
                                {
                                    eventRule.Execute(baseEvent);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing rule is caught and logged here so the remaining rules for
                            // the same event still run.
                            Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Failed to evaluate event rule '{0}': {1}", eventRule.Id, ex.Message), ex);
                        }
                    }
                }
            });
        }

        private void Instance_AccessControlSystemsChanged(object sender, EventArgs e)
        {
            UpdateEventRulesAccessControl();
        }

        // fixed lookup maps from submit of event
        private void UpdateEventRulesAccessControl()
        {
            IEnumerable<AccessControlSystem> accessControlSystems = AccessControlManager.Instance.GetAccessControlSystems();

            // The maps are built in locals and assigned at the end, so events evaluated during a
            // rebuild keep using the previous maps.
            ConcurrentDictionary<string, List<EventRule>> eventMatchLookupMap = new ConcurrentDictionary<string, List<EventRule>>();
            ConcurrentDictionary<Guid, List<EventRule>> sourceMatchLookupMap = new ConcurrentDictionary<Guid, List<EventRule>>();

            // go through the event rules and create cached lists with the lookups
            foreach (AccessControlSystem system in accessControlSystems)
            {
                // Null systems and systems whose manager is disabled contribute no rules, so
                // disabling a system drops its rules on the next rebuild.
                if (system != null && system.GetAccessControlSystemManager().Enabled)
                {
                    var eventRules = system.GetEventRules();
                    if (eventRules != null)
                    {
                        foreach (EventRule eventRule in eventRules)
                        {
                            if (eventRule.EventsToMatch != null)
                            {
                                foreach (var eventMatch in eventRule.EventsToMatch)
                                {
                                    // The first rule for a key creates its list and later rules
                                    // are appended to it; the lists are only changed while the
                                    // local map is private to this method.
                                    eventMatchLookupMap.AddOrUpdate(eventMatch,
                                        new List<EventRule>(new[] { eventRule }),
                                        (key, oldValue) =>
                                        {
                                            oldValue.Add(eventRule);
                                            return oldValue;
                                        }
                                        );
                                }
                            }
                            else
                            { //This should NEVER happen
                                // Such a rule may still be indexed by source, but it is never in
                                // the message matches and so never reaches the intersection.
                                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Event Rule with no message is observed. The rule is not used. Rule id: {0}", eventRule.Id));
                            }

                            if (eventRule.SourcesToMatch != null)
                            {
                                foreach (var sourceMatch in eventRule.SourcesToMatch)
                                {
                                    sourceMatchLookupMap.AddOrUpdate(sourceMatch,
                                        new List<EventRule>(new[] { eventRule }),
                                        (key, oldValue) =>
                                        {
                                            oldValue.Add(eventRule);
                                            return oldValue;
                                        }
                                        );
                                }
                            }
                            else
                            { //This should NEVER happen
                                Log.Error(this, string.Format(CultureInfo.InvariantCulture, "Event Rule with no source is observed. The rule is not used. Rule id: {0}", eventRule.Id));
                            }
                        }
                    }
                }
            }

            _eventMatchLookupMap = eventMatchLookupMap;
            _sourceMatchLookupMap = sourceMatchLookupMap;
        }
        #endregion

    }
}

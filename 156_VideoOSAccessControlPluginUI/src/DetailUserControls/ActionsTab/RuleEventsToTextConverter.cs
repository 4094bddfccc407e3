/*
 * Builds the display text of a rule's trigger events for a WPF binding. Each access control event
 * is named by whichever configured access control system recognizes its event type id, every
 * system event shares one label, and anything else gets the unknown label. Repeated names are
 * merged, so each distinct label appears once, in first-seen order. The conversion works in one
 * direction only.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    /// <summary>
    /// Turns a rule's trigger events into a comma-separated summary for the trigger cell of the
    /// actions grid and the configuration report.
    /// </summary>
    public class RuleEventsToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Used for null, wrong type or an empty list.
            string result = StringResources.Events_SelectTrigger;
            // Any other type, including a list of a different element type, fails the cast and
            // leaves the default text. The sequence is enumerated twice, once by Any and once by
            // the loop.
            IEnumerable<RuleEventBase> ruleEvents = value as IEnumerable<RuleEventBase>;
            if (ruleEvents != null && ruleEvents.Any())
            {
                List<string> eventStrings = new List<string>();
                foreach (RuleEventBase ruleEvent in ruleEvents)
                {
                    if (ruleEvent is AccessControlEventRuleEvent accessControlEventRuleEvent)
                    {
                        // The first system that knows the event type names it.
                        AccessControlEventType eventType = AccessControlSystemConfigurationManager.Instance.AccessControlSystems
                            .Select(system => system.GetAccessControlElement(accessControlEventRuleEvent.EventTypeId) as AccessControlEventType)
                            .FirstOrDefault(element => element != null);
                        // An id that no system resolves, or that resolves to an element other than
                        // an event type, is shown as the unknown label.
                        eventStrings.Add(eventType != null ? eventType.Name : StringResources.Events_Unknown);
                    }
                    else if (ruleEvent is SystemEventRuleEvent)
                    {
                        eventStrings.Add(StringResources.Events_ExternalEvents);
                    }
                    else
                    {
                        eventStrings.Add(StringResources.Events_Unknown);
                    }
                }

                // Distinct keeps the first occurrence's order, so events [door A, system event,
                // door A, system event] give "door A" followed by the external events label, each
                // once.
                result = string.Join(", ", eventStrings.Distinct());
            }

            return result;
        }

        /// <summary>
        /// Text cannot be turned back into events, so a binding that writes back through this
        /// converter throws here.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

/*
 * Builds the display text for a rule's action list. A null or empty value, or one that is not a
 * List<RuleActionBase>, shows the select-action prompt. Otherwise each recognised action type maps
 * to its localised name, and the names are joined with a comma and a space. Converting back is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    public class RuleActionsToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = StringResources.Actions_SelectAction;
            // The as cast accepts only a List<RuleActionBase>, so any other collection type, such
            // as an array, falls back to the prompt.
            List<RuleActionBase> ruleActions = value as List<RuleActionBase>;
            if (ruleActions != null && ruleActions.Any())
            {
                List<string> actionStrings = new List<string>();
                foreach (var ruleAction in ruleActions)
                {
                    if (ruleAction is AccessRequestRuleAction)
                    {
                        actionStrings.Add(StringResources.Actions_AccessRequestFlyout);
                    }
                    else if (ruleAction is SystemActionRuleAction)
                    {
                        actionStrings.Add(StringResources.Actions_SystemAction);
                    }
                    else if (ruleAction is PtzRuleAction)
                    {
                        actionStrings.Add(StringResources.Actions_GoToPTZPreset);
                    }
                    else if (ruleAction is StartRecordingRuleAction)
                    {
                        actionStrings.Add(StringResources.Actions_StartRecording);
                    }
                }

                // Actions of an unrecognised type add nothing, so a list holding only such actions
                // yields an empty string rather than the prompt. Example: [PtzRuleAction,
                // StartRecordingRuleAction] gives the PTZ preset text, then ", ", then the start
                // recording text.
                result = string.Join(", ", actionStrings);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

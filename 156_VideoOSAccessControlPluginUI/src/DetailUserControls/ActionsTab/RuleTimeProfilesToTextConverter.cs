/*
 * Builds the display text for a rule's time profile list, falling back to the select-time-profile
 * prompt when the value is null, empty or not a List<RuleTimeProfileBase>. A
 * DrarivelRuleTimeProfile shows the name of the platform configuration item found by its ItemId,
 * or the Unknown string when no item is found. An AlwaysRuleTimeProfile shows the Always string,
 * and other types add nothing. Converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    public class RuleTimeProfilesToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = StringResources.TimeProfiles_SelectTimeProfile;
            List<RuleTimeProfileBase> ruleTimeProfiles = value as List<RuleTimeProfileBase>;
            if (ruleTimeProfiles != null && ruleTimeProfiles.Any())
            {
                List<string> timeProfileStrings = new List<string>();
                foreach (RuleTimeProfileBase ruleTimeProfile in ruleTimeProfiles)
                {
                    if (ruleTimeProfile is DrarivelRuleTimeProfile)
                    {
                        Item source = VideoOS.Platform.Configuration.Instance.GetItem(((DrarivelRuleTimeProfile)ruleTimeProfile).ItemId);
                        timeProfileStrings.Add(source != null ? source.Name : StringResources.TimeProfiles_Unknown);
                    }
                    else if (ruleTimeProfile is AlwaysRuleTimeProfile)
                    {
                        timeProfileStrings.Add(StringResources.TimeProfiles_Always);
                    }
                }

                // Example: an Always profile followed by one whose item is missing gives the
                // Always text, then ", ", then the Unknown text.
                result = string.Join(", ", timeProfileStrings);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

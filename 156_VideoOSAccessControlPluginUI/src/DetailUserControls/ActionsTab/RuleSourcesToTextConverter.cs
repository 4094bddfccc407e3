/*
 * Builds the display text for a rule's source list, falling back to the select-source prompt when
 * the value is null, empty or not a List<RuleSourceBase>. The all-doors source maps to a fixed
 * string. Door and operationable-instance sources are looked up by id across every configured
 * access control system, and system item sources through the platform configuration. A lookup that
 * finds nothing gives the Unknown string. Names are joined with a comma and a space, and sources
 * of any other type add nothing. Converting back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using VideoOS.AccessControl.Plugin.Resources.Strings;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab
{
    using Configuration = VideoOS.Platform.Configuration;

    public class RuleSourcesToTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string result = StringResources.Sources_SelectSource;
            List<RuleSourceBase> ruleSources = value as List<RuleSourceBase>;
            if (ruleSources != null && ruleSources.Any())
            {
                List<string> sourceStrings = new List<string>();
                foreach (RuleSourceBase ruleSource in ruleSources)
                {
                    if (ruleSource is AccessControlAllDoorsRuleSource)
                    {
                        sourceStrings.Add(StringResources.Sources_AllDoors);
                    }
                    else if (ruleSource is AccessControlDoorRuleSource)
                    {
                        VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlUnit source = null;
                        // Each configured access control system is asked in turn, and the first
                        // one that returns an AccessControlUnit for the id supplies the name. An
                        // element of another type gives null through the as cast, so the search
                        // goes on to the next system.
                        foreach (AccessControlSystemManager accessControlSystem in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                        {
                            source = accessControlSystem.GetAccessControlElement(((AccessControlDoorRuleSource)ruleSource).DoorUnitId) as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlUnit;
                            if (source != null)
                                break;
                        }

                        sourceStrings.Add(source != null ? source.Name : StringResources.Sources_Unknown);
                    }
                    else if (ruleSource is AccessControlOperationableInstanceRuleSource)
                    {
                        VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlOperationableInstance source = null;
                        foreach (AccessControlSystemManager accessControlSystem in AccessControlSystemConfigurationManager.Instance.AccessControlSystems)
                        {
                            // Same first-match search as for doors, keyed on the operationable
                            // instance id and requiring an AccessControlOperationableInstance.
                            source = accessControlSystem.GetAccessControlElement(((AccessControlOperationableInstanceRuleSource)ruleSource).OperationableInstanceId) as VideoOS.Platform.AccessControl.Internal.AccessControlElements.AccessControlOperationableInstance;
                            if (source != null)
                                break;
                        }

                        sourceStrings.Add(source != null ? source.Name : StringResources.Sources_Unknown);
                    }
                    else if (ruleSource is SystemItemRuleSource)
                    {
                        // System item sources are resolved through the platform configuration
                        // rather than the access control systems.
                        Item source = Configuration.Instance.GetItem(((SystemItemRuleSource)ruleSource).ItemId);
                        sourceStrings.Add(source != null ? source.Name : StringResources.Sources_Unknown);
                    }
                }

                // Example: an all-doors source followed by a door that no system knows gives the
                // all-doors text, then ", ", then the Unknown text.
                result = string.Join(", ", sourceStrings);
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

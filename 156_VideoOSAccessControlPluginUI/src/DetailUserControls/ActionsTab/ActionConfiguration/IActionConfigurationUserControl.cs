using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;

namespace VideoOS.AccessControl.Plugin.UI.DetailUserControls.ActionsTab.ActionConfiguration
{
    /// <summary>
    /// The editor of one kind of rule action (access request, PTZ, start recording, system action) that the
    /// actions tab shows beside the selected rule.
    /// </summary>
    public interface IActionConfigurationUserControl
    {
        /// <summary>Shows the action of a copy of the rule that holds it.</summary>
        void Init(AccessControlSystemManager accessControlSystemManager, RuleActionBase ruleAction, AccessControlRule accessControlRule);

        void Close();
    }
}

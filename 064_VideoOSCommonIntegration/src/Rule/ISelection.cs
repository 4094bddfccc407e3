/*
 * Stores a rule type, sources and event for both the start rule and the stop rule, and looks up an
 * IWizDefinition by function name.
 */
namespace VideoOS.Common.Integration.Rule
{
    public interface ISelection
    {
        RuleType SelectedRuleType { get; set; }
        string SelectedSources { get; set; }
        string SelectedEvent { get; set; }

        RuleType SelectedStopRuleType { get; set; }
        string SelectedStopSources { get; set; }
        string SelectedStopEvent { get; set; }

        IWizDefinition GetDefinition(string functionName);
    }
}

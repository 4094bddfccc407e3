namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Keys of the tabs in the rule wizard
    /// </summary>
    public static class TabId
    {
        /// <summary>
        /// Any lookup by these key strings breaks if a value changes.
        /// </summary>
        public const string RuleTypeTab = "keyRuleType";
        public const string ConditionsTab = "keyConditions";
        public const string ActionsTab = "keyActions";
        public const string StopEventTab = "keyStopEvent";
        public const string StopActionsTab = "keyStopActions";
    }
}

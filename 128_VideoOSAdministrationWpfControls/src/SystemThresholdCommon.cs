namespace VideoOS.Administration.WpfControls
{
    using System.Linq;
    using VideoOS.Management.Common;

    /// <summary>
    /// What the system monitor's threshold screens and reports share about rule types.
    /// </summary>
    public static class SystemThresholdCommon
    {
        /// <summary>
        /// Whether the rule type is one of the server or camera rules that the user configures
        /// (a hidden rule type, such as the host being online, is not).
        /// </summary>
        public static bool IsPerformanceStateRuleConfigurations(int ruleType)
        {
            return (PerformanceStateRuleConfigType.ServerTypes.Contains(ruleType) || PerformanceStateRuleConfigType.CameraTypes.Contains(ruleType))
                && !PerformanceStateRuleConfigType.HiddenServerTypes.Contains(ruleType) && !PerformanceStateRuleConfigType.HiddenCameraTypes.Contains(ruleType);
        }

        /// <summary>
        /// Whether the rule is one of the camera rules, whose sources the threshold tree lists under
        /// the camera groups.
        /// </summary>
        public static bool IsCameraConfigurations(VideoOS.Management.VmoClient.PerformanceStateRuleConfiguration vmoRuleConfiguration)
        {
            return PerformanceStateRuleConfigType.CameraTypes.Contains(vmoRuleConfiguration.RuleType);
        }
    }
}

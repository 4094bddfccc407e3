using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Misc.Extensions;
using VideoOS.Rules.Interfaces.Builtin;

namespace VideoOS.Recorder
{
    partial class Recorder : Rules.Interfaces.IRuleActionDataProvider, ISecretRecorderRuleActionDataProvider
    {
        #region Rule Support

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        Recorder ISecretRecorderRuleActionDataProvider.Recorder => this;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        DeviceStateManager ISecretRecorderRuleActionDataProvider.DeviceStateManager => DeviceStateManager;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        Rules.Interfaces.IRuleEngine ISecretRecorderRuleActionDataProvider.RuleEngine => RuleEngine;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        ICommManager ISecretRecorderRuleActionDataProvider.CommManager => Instance.CommunicationManager;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        IPtzProvider ISecretRecorderRuleActionDataProvider.PtzManager => PtzProvider;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        ConfigurationDatasetHolder ISecretRecorderRuleActionDataProvider.ConfigurationDatasetHolder => ConfigurationDatasetHolder;

        /// <summary>
        /// For ISecretRecorderRuleActionDataProvider 
        /// </summary>
        Engine ISecretRecorderRuleActionDataProvider.RecorderEngine => Engine;

        /// <summary>
        /// For IRuleActionDataProvider
        /// </summary>
        Rules.Interfaces.IRuleEngine Rules.Interfaces.IRuleActionDataProvider.RuleEngine => RuleEngine;

        /// <summary>
        /// For IRuleActionDataProvider
        /// </summary>
        public string LogsCachePath => RecorderConfig.Instance.Files.LogsCachePath;

        #endregion
    }
}

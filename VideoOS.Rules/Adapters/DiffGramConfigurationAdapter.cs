using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Rules.Adapters
{
    /// <summary>
    /// A configuration change (a diffgram of the configuration data set) with the response sink and
    /// call context through which the rule engine applies its rule-related part, handed to
    /// RuleEngine.UpdateConfigurationFromDiffGram.
    /// </summary>
    public sealed class DiffGramConfigurationAdapter
    {
        public DiffGramConfigurationAdapter(ConfigurationDataSet configurationDataSetDiff, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            ConfigurationDataSetDiff = configurationDataSetDiff ?? throw new ArgumentNullException("configurationDataSetDiff");
            ResponseSink = responseSink ?? throw new ArgumentNullException("responseSink");
            CallContextInfo = callContextInfo ?? throw new ArgumentNullException("callContextInfo");
        }

        public ConfigurationDataSet ConfigurationDataSetDiff { get; }

        public IResponseSink ResponseSink { get; }

        public ICallContextInfo CallContextInfo { get; }
    }
}

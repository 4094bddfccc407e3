/*
 * Exposes concrete recorder objects and services; note that the PtzManager property returns an
 * IPtzProvider.
 */
using VideoOS.Rules.Interfaces;

namespace VideoOS.Recorder
{
    interface ISecretRecorderRuleActionDataProvider
	{
        Recorder Recorder { get; }

        DeviceStateManager DeviceStateManager { get; }

        IRuleEngine RuleEngine { get; }
        
        ICommManager CommManager { get; }

        IPtzProvider PtzManager { get; }

        ConfigurationDatasetHolder ConfigurationDatasetHolder { get; }

        Engine RecorderEngine { get; }

    }
}

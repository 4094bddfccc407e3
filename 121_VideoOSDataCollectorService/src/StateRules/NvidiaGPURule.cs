using System;
using System.Linq;
using VideoOS.DataCollector.Media;
using VideoOS.Management.Common;

namespace VideoOS.DataCollector.Service
{
    /// <summary>
    /// A threshold rule on the highest load of the NVIDIA GPUs: "% Decoder Usage", "% Rendering
    /// Usage" or "% Memory Usage", the counters that the engine registers for them. Without a card
    /// that can decode there is nothing to sample. The GPUs decode for the recording server: while
    /// it is down the rule is Undefined and not sampled.
    /// </summary>
    internal class NvidiaGPURule : ThresholdRule
    {
        private readonly INvidiaInformationWrapper _nvidiaInformation;
        private readonly Func<string, uint> _load;
        private volatile bool _recordingServerDown;

        internal NvidiaGPURule(INvidiaInformationWrapper nvidiaInformation, IStateChangeSender sender, CounterStateRuleConfiguration ruleConfiguration, IStateHandlerFactory stateHandlerFactory)
            : base(sender, ruleConfiguration, false, false, true, stateHandlerFactory)
        {
            _nvidiaInformation = nvidiaInformation;
            switch (ruleConfiguration.CounterName)
            {
                case "% Decoder Usage":
                    _load = nvidiaInformation.GetDecoderLoad;
                    break;
                case "% Memory Usage":
                    _load = nvidiaInformation.GetMemoryUsage;
                    break;
                default:
                    _load = nvidiaInformation.GetDeviceLoad;
                    break;
            }
        }

        protected override StateChange DoSample()
        {
            if (_recordingServerDown || !_nvidiaInformation.HasHACapability())
            {
                return null;
            }
            uint load = _nvidiaInformation.NvidiaIds.Select(_load).DefaultIfEmpty(0u).Max();
            return StateHandler.AddCounterValue(new CounterValue(DateTime.UtcNow, load));
        }

        public override void OnRecordingServerDown(object sender, EventArgs e)
        {
            _recordingServerDown = true;
            Report(StateHandler.AddStateChange(new StateChange(CounterState.Undefined, int.MinValue)));
        }

        public override void OnRecordingServerUp(object sender, EventArgs e)
        {
            _recordingServerDown = false;
        }
    }

    internal static class NvidiaGPURuleFactory
    {
        internal static NvidiaGPURule CreateGPURule(INvidiaInformationWrapper nvidiaInformation, IStateChangeSender sender, CounterStateRuleConfiguration ruleConfiguration, IStateHandlerFactory stateHandlerFactory)
        {
            return new NvidiaGPURule(nvidiaInformation, sender, ruleConfiguration, stateHandlerFactory);
        }
    }
}

/*
 * Describes a rule action that starts recorder plugins on chosen devices or device groups. It is
 * valid for event, time-interval and timer triggers, and it has no counteraction. Its parameter
 * definitions are rebuilt on every read of Parameters, using the plugin dictionary passed to the
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    internal class StartPluginOnDevicesActionDefinition : IActionDefinition
    {
        /// <summary>
        /// The field is static, so each new instance replaces the dictionary that every instance
        /// reads when it builds its parameters.
        /// </summary>
        static IDictionary<string, string> _recorderPlugins;
        
        public StartPluginOnDevicesActionDefinition(IDictionary<string, string> recorderPlugins)
        {
            _recorderPlugins = recorderPlugins;
        }

        public string ActionType => Domain.ActionType.StartPluginOnDevices.ToString();

        /// <summary>
        /// Each access calls CreateParameters, so callers receive a new dictionary each time rather
        /// than a shared one.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters => CreateParameters();

        public string CounteractionActionType => Domain.ActionType.None.ToString();

        public string DisplayName => ConfigurationApiResources.RuleActionStartPlugin;

        public ActionPosition Position => ActionPosition.None;

        public IEnumerable<string> RequiredFeatures => new string[0];

        public IEnumerable<TriggerType> ValidForTriggerTypes => new[] { TriggerType.Event, TriggerType.TimeInterval, TriggerType.Timer };

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            // PluginIds is the only definition that is given the recorder plugin dictionary, and
            // it is validated by RecorderPluginValueValidator.
            var result = new[]
            {
                new RuleParameterDefinition(_recorderPlugins)
                {
                    // DeviceIds and DeviceGroupIds name each other as paired parameters and may
                    // each be empty. DeviceGroupIds also sets PropertyName to "DeviceIds".
                    Name = "PluginIds",
                    ValueType = typeof(Guid[]),
                    SpecialPropertyType = "Separator",
                    ValidatorType = typeof(RecorderPluginValueValidator)
                },
                new RuleParameterDefinition
                {
                    Name = "DeviceIds",
                    PairedParameter = "DeviceGroupIds",
                    ValueType = typeof(Guid[]),
                    EmptyAllowed = true,
                    SpecialPropertyType = "PathList",
                    AllowedItemTypes = new[] { "Camera", "Speaker", "Microphone", "Metadata" },
                    ValidatorType = typeof(DeviceParameterValueValidator)
                },
                new RuleParameterDefinition
                {
                    Name = "DeviceGroupIds",
                    PropertyName = "DeviceIds",
                    PairedParameter = "DeviceIds",
                    ValueType = typeof(Guid[]),
                    EmptyAllowed = true,
                    SpecialPropertyType = "PathList",
                    AllowedItemTypes = new[] { "CameraGroup", "SpeakerGroup", "MicrophoneGroup", "MetadataGroup" },
                    ValidatorType = typeof(DeviceGroupParameterValueValidator)
                }
            };
            // Keyed by Name, so the three distinct names give three entries. A repeated name would
            // make ToDictionary throw.
            return result.ToDictionary(s => s.Name);
        }
    }
}

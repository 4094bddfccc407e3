/*
 * Describes the rule action that stops recorder plugins on chosen devices: its type name, display
 * text, the trigger types it can follow, and the parameter schema a rule must fill. The plugin
 * dictionary given to the constructor is kept in a static field and passed to the PluginIds
 * parameter whenever Parameters is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Domain;
using VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    internal class StopPluginOnDevicesActionDefinition : IActionDefinition
    {
        /// <summary>
        /// Static, so every instance shares it, and each new instance replaces the dictionary that
        /// all instances pass to PluginIds.
        /// </summary>
        private static IDictionary<string, string> _recorderPlugins;

        public StopPluginOnDevicesActionDefinition(IDictionary<string, string> recorderPlugins)
        {
            _recorderPlugins = recorderPlugins;
        }

        public string ActionType => Backend.Domain.ActionType.StopPluginOnDevices.ToString();

        /// <summary>
        /// Rebuilt on every read, so each caller gets a new dictionary that reflects the current
        /// _recorderPlugins value.
        /// </summary>
        public IDictionary<string, RuleParameterDefinition> Parameters => CreateParameters();

        public string CounteractionActionType => Backend.Domain.ActionType.None.ToString();

        public string DisplayName => ConfigurationApiResources.RuleActionStopPlugin;

        public ActionPosition Position => ActionPosition.None;

        public IEnumerable<string> RequiredFeatures => new string[0];

        public IEnumerable<TriggerType> ValidForTriggerTypes => new[]
        {
            TriggerType.Event,
            TriggerType.TimeInterval,
            TriggerType.Timer
        };

        private static IDictionary<string, RuleParameterDefinition> CreateParameters()
        {
            // ToDictionary keys the definitions by Name and would throw on a duplicate name; the
            // three names here are distinct.
            return new[]
                {
                    new RuleParameterDefinition(_recorderPlugins)
                    {
                        // Only PluginIds carries the plugin dictionary. DeviceIds and
                        // DeviceGroupIds name each other as PairedParameter, both allow empty
                        // lists, and DeviceGroupIds sets its PropertyName to DeviceIds.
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
                        AllowedItemTypes = new[] { "CameraGroup", "SpeakerGroup", "MicrophoneGroup", "MetadataGroup"},
                        ValidatorType = typeof(DeviceGroupParameterValueValidator)
                    }
                }
                .ToDictionary(s => s.Name);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// OutputGroup - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class OutputGroup : Group
    {
        #region Private fields

        /// <summary>
        /// Same object the base holds as GroupInfo; kept typed here to reach nested subgroups and
        /// output ids.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.OutputGroupInfo _outputGroupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Subgroups contained by this OutputGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<OutputGroup> OutputGroups
        {
            get
            {
                // Rebuilt on every read; new group objects each time that compare equal by
                // GroupId.
                List<OutputGroup> outputGroups = new List<OutputGroup>();
                // Nested subgroups are wrapped directly, not looked up in the configuration.
                foreach (VideoOS.WebService.Common.ServerCommandService.OutputGroupInfo outputGroupInfo in _outputGroupInfo.OutputGroups)
                {
                    outputGroups.Add(new OutputGroup(ServerConfig, outputGroupInfo));
                }
                return new ReadOnlyCollection<OutputGroup>(outputGroups);
            }
        }

        /// <summary>
        /// Outputs contained by this OutputGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<Output> Outputs
        {
            get
            {
                List<Output> outputs = new List<Output>();
                foreach (Guid outputId in _outputGroupInfo.Outputs)
                {
                    // Outputs are stored as ids and resolved through the configuration; the result
                    // is added unchecked, null included.
                    Output output = ServerConfig.GetOutput(outputId);
                    outputs.Add(output);
                }
                return new ReadOnlyCollection<Output>(outputs);
            }
        }
        #endregion

        #region Internal constructor

        internal OutputGroup(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.OutputGroupInfo outputGroupInfo)
            : base(serverConfiguration, outputGroupInfo)
        {
            _outputGroupInfo = outputGroupInfo;
        }

        #endregion
    }
}

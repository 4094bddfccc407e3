using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Shared.ServerAPI
{
    /// <summary>
    /// InputGroup - For more information see <see href="../../understanding_videoos_platform/drarivel_server_custom_device_properties.htm" />.
    /// </summary>
    public sealed class InputGroup : Group
    {
        #region Private fields

        /// <summary>
        /// Same object the base holds as GroupInfo; kept typed here to reach nested subgroups and
        /// input ids.
        /// </summary>
        private VideoOS.WebService.Common.ServerCommandService.InputGroupInfo _inputGroupInfo;

        #endregion

        #region Public properties

        /// <summary>
        /// Subgroups contained by this InputGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<InputGroup> InputGroups
        {
            get
            {
                // Rebuilt on every read; new group objects each time that compare equal by
                // GroupId.
                List<InputGroup> inputGroups = new List<InputGroup>();
                // Nested subgroups are wrapped directly, not looked up in the configuration.
                foreach (VideoOS.WebService.Common.ServerCommandService.InputGroupInfo inputGroupfo in _inputGroupInfo.InputGroups)
                {
                    inputGroups.Add(new InputGroup(ServerConfig, inputGroupfo));
                }
                return new ReadOnlyCollection<InputGroup>(inputGroups);
            }
        }

        /// <summary>
        /// Inputs contained by this InputGroup as defined by the GroupId of this group
        /// </summary>
        public ReadOnlyCollection<Input> Inputs
        {
            get
            {
                List<Input> Inputs = new List<Input>();
                foreach (Guid inputId in _inputGroupInfo.Inputs)
                {
                    // Inputs are stored as ids and resolved through the configuration; the result
                    // is added unchecked, null included.
                    Input input = ServerConfig.GetInput(inputId);
                    Inputs.Add(input);
                }
                return new ReadOnlyCollection<Input>(Inputs);
            }
        }
        #endregion

        #region Internal constructor

        internal InputGroup(ServerConfiguration serverConfiguration, VideoOS.WebService.Common.ServerCommandService.InputGroupInfo inputGroupInfo)
            : base(serverConfiguration, inputGroupInfo)
        {
            _inputGroupInfo = inputGroupInfo;
        }

        #endregion
    }
}

using System;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// PickerparameterMessage describes information needed for kickers displayiong message.
    /// </summary>
    public class PickerParameterMessage : PickerParameterBase
    {
        /// <summary>
        /// Object of Pickerparameters for PickerKindAudioMessages (no meta data)
        /// </summary>
        public static PickerParameterMessage AudioMessages
        {
            get
            {
                // The user picks a message directly. Metadata cannot supply it.
                return new PickerParameterMessage(false);
            }
        }

        /// <summary>
        /// Object of Pickerparameters for PickerKindAudioMessages (meta data allowed)
        /// </summary>
        public static PickerParameterMessage AudioMessagesAndMetadata
        {
            get
            {
                // Metadata may supply the message as well as a direct pick.
                return new PickerParameterMessage(true);
            }
        }

        /// <summary>
        /// Gets a value indicating whether user may input or select message from metadata
        /// </summary>
        public bool UseFileFromMetadata { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PickerParameterMessage"/> class.
        /// </summary>
        /// <param name="useMessageFromMetadata">if set to <c>true</c> [use message from metadata].</param>
        public PickerParameterMessage(bool useMessageFromMetadata)
        {
            UseFileFromMetadata = useMessageFromMetadata;
        }
    }
}

using System;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.RemoteClient.ServiceChannel
{
    /// <summary>
    /// MessageDataItemManualRecordingState is used with MessageDataManualRecordingStateChanged to hold the ManualRecordingState.
    /// </summary>
    public class MessageDataItemManualRecordingState : MessageDataItem
    {
        /// <summary>
        /// MessageDataItem key.
        /// </summary>
        public const string KeyName = "ManualRecordingState";
        
        /// <summary>
        /// The default MessageDataItemManualRecordingState value.
        /// </summary>
        public static VideoOS.RemoteClient.ServiceChannel.ManualRecordingState DefaultValue => ManualRecordingState.Inactive;

        /// <summary>
        /// Creates a new MessageDataItemManualRecordingState instance holding the speficied ManualRecordingState.
        /// </summary>
        /// <param name="value">The value to hold in the message data item.</param>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public MessageDataItemManualRecordingState(
            ManualRecordingState value) : base(
                KeyName,
                DeHydrateValue(value))            
        {}

        /// <summary>
        /// Creates a new MessageDataItemManualRecordingState instance holding the default value.
        /// </summary>
        public MessageDataItemManualRecordingState()
            : this(MessageDataItemManualRecordingState.DefaultValue)
        { }
        
        /// <summary>
        /// Parses a stringvalue and created a ManualRecordingState.
        /// </summary>
        /// <remarks>
        /// The parsing is case insesitive ('active' works the same as 'Active' and 'ACTIVE').
        /// </remarks>
        /// <param name="value">The string value to parse.</param>
        /// <returns>The created ManualRecordingState.</returns>
        internal static ManualRecordingState HydrateValue(
            string value)
        {
            // The parse ignores case, and Enum.Parse also accepts numeric text; anything else
            // throws ArgumentException.
            return
                (ManualRecordingState)
                    Enum.Parse(
                        typeof(ManualRecordingState),
                        value,
                        true);
        }

        /// <summary>
        /// Creates a string value from a ManualRecordingState.
        /// </summary>
        /// <param name="value">The ManualRecordingState value.</param>
        /// <returns>The string value corresponding to the ManualRecordingState.</returns>
        internal static string DeHydrateValue(
            ManualRecordingState value)
        {
            // The enum name is stored; HydrateValue's case-insensitive parse reads it back
            // unchanged.
            return value.ToString();
        }

        /// <summary>
        /// Gets or sets the ManualRecordingState type value.
        /// </summary>
        /// <exception cref="ArgumentException">Thrown if the specified value is not valid.</exception>
        public ManualRecordingState Value
        {
            get
            {
                // The value is parsed on every read, so a stored string that is not a valid state
                // throws here.
                return HydrateValue(base.Value);
            }
            set
            {
                base.Value = DeHydrateValue(value);
            }
        }

        /// <summary>
        /// Tries to parse a string and and hydrates it to a ManualRecordingState.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <param name="manualRecordingState">The hydrated ManualRecordingState.</param>
        /// <returns>True if the specified string could be hydrated, otherwise false.</returns>
        public static bool TryCreateValue(
            string value,
            out VideoOS.RemoteClient.ServiceChannel.ManualRecordingState manualRecordingState)
        {
            // The value is checked against the defined members first, so HydrateValue never throws
            // on this path.
            if (VideoOS.SCH.Base.EnumUtil.IsDefined(typeof(VideoOS.RemoteClient.ServiceChannel.ManualRecordingState), value))
            {
                manualRecordingState = HydrateValue(value);
                return true;
            }
            // Inactive is also DefaultValue, so the return value is the only sign that the input
            // was rejected.
            manualRecordingState = ManualRecordingState.Inactive;
            return false;
        }

        /// <summary>
        /// Tries to parse and hydrate a string and set it as the Value in this message data item.
        /// </summary>
        /// <param name="value">The string to hydrate.</param>
        /// <returns>True if the specified string could be hydrated and set as this message data items value, otherwise false.</returns>
        /// <exception cref="InvalidOperationException">Thrown if called when when the IsValueFromConstructor property is not true.</exception>
        public override bool TrySetValue(
            string value)
        {
            if (TryCreateValue(value, out ManualRecordingState manualRecordingState))
            {
                // Assigning goes through the base setter and inherits its IsValueFromConstructor
                // rule.
                Value = manualRecordingState;
                return true;
            }
            return false;
        }
    }
}

using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAlarmDataSettingsCmd"/>.
    /// </summary>
    public class GetAlarmDataSettingsResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="AlarmDataSettingsDetail"/>.
        /// </summary>
        public AlarmDataSettingsDetail AlarmDataSettings { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAlarmDataSettingsResponse(Command command)
            : base(command)
        {
            // Settings are parsed from the items collection as a whole.
            AlarmDataSettings = SerializableAlarmDataSettings.GetAlarmDataSettings(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAlarmDataSettingsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}

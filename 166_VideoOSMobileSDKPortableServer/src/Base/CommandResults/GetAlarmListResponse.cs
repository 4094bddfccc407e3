using System.Collections.Generic;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetAlarmListCmd"/>.
    /// </summary>
    public class GetAlarmListResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of all <see cref="AlarmLineDetail"/> found, up to a the requested maximum of alarm lines.
        /// </summary>
        public IEnumerable<AlarmLineDetail> Alarms { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetAlarmListResponse(Command command)
            : base(command)
        {
            // Alarm lines are parsed from all items; any maximum applies to the request, not here.
            Alarms = SerializableAlarm.GetAlarmLinesDetail(command.Items);
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetAlarmListResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}

using System;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetRecordingTimeCmd"/>.
    /// </summary>
    public class GetRecordingTimeResponse : BaseCommandResponse
    {
        /// <summary>
        /// A datetime with the milliseconds truncated off.
        /// <para>If nothing has been recorded, this is <see cref="TimeConverter.DefaultTime"/>.</para>
        /// </summary>
        public DateTime RecordingTime { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetRecordingTimeResponse(Command command)
            : base(command)
        {
            // The time is read from the "Time" output parameter.
            var retval = command.GetDictionary(Command.ParamsType.Output);

            // Without the key, RecordingTime stays default(DateTime), not
            // TimeConverter.DefaultTime.
            if (retval.ContainsKey("Time"))
            {
                // Parsing and the millisecond truncation are handled by TimeConverter.
                RecordingTime = TimeConverter.FromString(retval["Time"]);
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetRecordingTimeResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}

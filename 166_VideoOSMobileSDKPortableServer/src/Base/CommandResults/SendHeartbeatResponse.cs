/*
 * Turns a heartbeat reply into a HeartbeatResponse and lets known connection error codes override
 * what the reply item says.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using System;
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.MetaChannel.CommEntries;

    public class SendHeartbeatResponse : BaseCommandResponse {
        public SendHeartbeatResponse(Command command) : base(command) {
            // Missing items, an empty list or an unreadable first item all fall back to Unknown
            // instead of failing the construction.
            try {
                OperationResult = SerializableHeartBeatResponse.GetHeartbeatResponse(command.Items[0]);
            }
            catch (Exception) {
                OperationResult = new HeartbeatResponse {HeartbeatResult = HeartbeatResult.Unknown};
            }

            // Runs after parsing so that the error code takes precedence. A time-out gives
            // Timeout, the three connection errors give Invalid, and any other code keeps the
            // parsed result.
            switch (ErrorCode) {
                case ErrorCodes.TimeOut:
                    OperationResult.HeartbeatResult = HeartbeatResult.Timeout;
                    break;
                case ErrorCodes.WrongConnectionID:
                case ErrorCodes.ConnectionDisconnected:
                case ErrorCodes.ChannelNotAvailable:
                    OperationResult.HeartbeatResult = HeartbeatResult.Invalid;
                    break;
            }
        }

        public SendHeartbeatResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public HeartbeatResponse OperationResult { get; private set; }
    }
}

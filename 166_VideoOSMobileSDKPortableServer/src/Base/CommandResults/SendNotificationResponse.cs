/*
 * Reads the outcome of a send-notification command from the Result output parameter of the reply
 * into a NotificationResult value.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;
    using VideoOS.Mobile.Portable.Utilities;
    using VideoOS.Mobile.Portable.VideoChannel.Params;

    public class SendNotificationResponse : BaseCommandResponse {
        public SendNotificationResponse(Command command) : base(command) {
            // UnknownError stands whenever the reply has no Result parameter, including when there are
            // no parameters at all.
            OperationResult = NotificationParamsHelper.NotificationResult.UnknownError;

            if (OutputParams == null || OutputParams.Count < 1 || !OutputParams.ContainsKey("Result"))
                return;

            // This line runs only when Result exists, so the UnknownError default above is
            // replaced only by the server's own value.
            OperationResult = OutputParams["Result"].EnumConverter<NotificationParamsHelper.NotificationResult>();
        }

        public SendNotificationResponse(BaseCommandResponse other) : this(other.Command) {
        }

        public NotificationParamsHelper.NotificationResult OperationResult { get; private set; }
    }
}

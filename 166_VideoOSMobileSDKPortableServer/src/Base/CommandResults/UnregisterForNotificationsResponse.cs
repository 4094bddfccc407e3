/*
 * Types the reply to a notification unregistration; it parses no fields beyond those of
 * BaseCommandResponse.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;

    public class UnregisterForNotificationsResponse : BaseCommandResponse {
        public UnregisterForNotificationsResponse(Command command) : base(command) {
        }

        public UnregisterForNotificationsResponse(BaseCommandResponse other) : this(other.Command) {
        }
    }
}

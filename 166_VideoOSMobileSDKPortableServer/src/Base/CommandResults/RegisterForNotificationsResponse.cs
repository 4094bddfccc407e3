/*
 * Types the reply to a notification registration; it parses no fields beyond those of
 * BaseCommandResponse.
 */
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults {
    using VideoOS.Mobile.Portable.MetaChannel;

    public class RegisterForNotificationsResponse : BaseCommandResponse {
        public RegisterForNotificationsResponse(Command command) : base(command) {
        }

        public RegisterForNotificationsResponse(BaseCommandResponse other) : this(other.Command) {
        }
    }
}

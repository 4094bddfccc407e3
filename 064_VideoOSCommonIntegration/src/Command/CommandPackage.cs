namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Contains one command as well containing details in regards to which request header and identification
    /// information for tracking, as well as session information for the user who triggered the command.
    /// </summary>
    public class CommandPackage
    {
        /// <summary>
        /// Neither argument is checked for null; both are stored as given.
        /// </summary>
        public CommandPackage(CommandBase commandBase, ICallContextInfo callContextInfo)
        {
            this.CommandBase = commandBase;
            this.CallContextInfo = callContextInfo;
        }

        /// <summary>
        /// The content of the request to be delivered and processed in the receiving process.
        /// </summary>
        public CommandBase CommandBase { get; private set; }

        /// <summary>
        /// Context from the requesting session, where RequestId is a natural tracking number through asynchronous
        /// communication, session headers such as the session id (for tracing within a session), the
        /// NetworkCredential used to authenticate the session and the current IP address of the client sending
        /// the request.
        /// </summary>
        public ICallContextInfo CallContextInfo { get; private set; }
    }
}

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// This helper chains the response sink passed on to the
    ///     CommandProcessor.ProcessAsync method, to the AsyncResponseSink object.
    /// </summary>
    /// <remarks>This class makes sure that the Token of the command is copied to
    /// each response passed to the AddResponse method that has no token yet. </remarks>
    internal class ChainResponseSink : IResponseSink {
        private CommandBase _command;
        private IResponseSink _parentSink;

        /// <summary>
        /// Constructor for ChainResponseSink
        /// </summary>
        /// <param name="command">The command that was passed in ProcessAsync/Sync</param>
        /// <param name="parentSink">The sink the responses are passed on to</param>
        public ChainResponseSink(CommandBase command, IResponseSink parentSink) {
            _command = command;
            _parentSink = parentSink;
        }

      public void AddResponse(ResponseBase response) {
         if (response == null) {
            throw new System.ArgumentNullException("response");
         }

         ResponseBase rsp = response;
         // Responses default to Guid.Empty, so a handler that leaves the token unset is matched to
         // the command that produced it.
         if (rsp.Token == System.Guid.Empty) {
            rsp.Token = _command.Token;
         }

         _parentSink.AddResponse(rsp);
      }

      /// <summary>
      /// Nested commands go straight to the parent sink and are tracked there under their own
      /// tokens.
      /// </summary>
      public void ProcessSync(CommandBase command, object state) {
         _parentSink.ProcessSync(command, state);
      }

      public void ProcessAsync(CommandBase command, object state) {
         _parentSink.ProcessAsync(command, state);
      }
    }
}

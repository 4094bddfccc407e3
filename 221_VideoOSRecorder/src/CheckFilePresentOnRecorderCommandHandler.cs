using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Handler for CheckFilePresentOnRecorderCommand.
    /// </summary>
    internal sealed class CheckFilePresentOnRecorderCommandHandler : ICommandHandler
    {
        private IRecorderEnvironment _recorderEnvironment;

        /// <summary>
        /// Create a new CheckFilePresentOnRecorderCommandHandler.
        /// </summary>
        /// <param name="environment">The recorder runtime environment the recorder is to work within.</param>
        public CheckFilePresentOnRecorderCommandHandler(IRecorderEnvironment environment)
        {
            // Fails at construction, so Execute can reach file storage without a null check.
            _recorderEnvironment = environment ?? throw new System.ArgumentNullException("environment");
        }

        /// <summary>
        /// Returns a command handler with the same behaviour as this one.
        /// </summary>
        /// <returns>ICommandHandler instance.</returns>
        public ICommandHandler Clone()
        {
            // Returns the same instance. The handler keeps no per-call state.
            return this;
        }

        /// <summary>
        /// Execute CheckFilePresentOnRecorderCommand.
        /// </summary>
        /// <param name="command">A CheckFilePresentOnRecorderCommand instance.</param>
        /// <param name="state">Command state.</param>
        /// <param name="responseSink">The response sink to return the response with.</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            CheckFilePresentOnRecorderCommand cmd = command as CheckFilePresentOnRecorderCommand;
            if (cmd == null)
            {
                throw new System.ArgumentException("Command/Command handler type mismatch", "command");
            }

            // The state argument must implement ICallContextInfo; otherwise the call is rejected
            // before the sink is checked.
            ICallContextInfo callContext = state as ICallContextInfo;
            if (callContext == null)
            {
                throw new System.ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new System.ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // A null or empty file id is rejected, so it is never passed to the storage lookup.
            if (string.IsNullOrEmpty(cmd.FileId))
            {
                throw new System.ArgumentException("A file ID was not passed to the command.");
            }

            // The file counts as present when storage can be found for its id. A null result means
            // false, not an error.
            bool isFilePresent = _recorderEnvironment.RecorderFileStorage.GetStorage(cmd.FileId) != null;
            responseSink.AddResponse(new BoolResponse(isFilePresent));
        }
    }
}

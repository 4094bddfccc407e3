/*
 * Checks the command, the state's type and the sink, then reports zero progress before the
 * environment's licence manager activates with the command's user name and password. Success
 * becomes a task success response. A licence exception becomes a task failed response that carries
 * the licence error number and message, together with the true flag passed with it. Any other
 * exception thrown by activation is not caught and leaves Execute.
 */
using System;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Licensing;
using VideoOS.Management.Common.Tasks;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Runs a licence activation task with the task's credentials; a refused activation fails the
    /// task with the licence error.
    /// </summary>
    internal sealed class ActivateLicenseTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Gives Execute access to the licence manager; the constructor rejects null, so Execute
        /// uses it without a check.
        /// </summary>
        private readonly IServerEnvironment _serverEnvironment;

        public ActivateLicenseTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            _serverEnvironment = serverEnvironment ?? throw new ArgumentNullException(nameof(serverEnvironment));
        }

        public ICommandHandler Clone()
        {
            // Sharing this instance is possible because the only field is the read-only
            // environment.
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            var cmd = command as ActivateLicenseTaskCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
            }

            // The state is only checked for its type here; the activation does not use it.
            if (!(state is ICallContextInfo))
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", nameof(state));
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
            }

            // This zero progress response, stamped with the current UTC time, is sent before
            // activation starts, so the caller gets a first answer while activation runs.
            responseSink.AddResponse(new TaskProgressResponse(DateTime.UtcNow, 0));
            try
            {
                _serverEnvironment.LicenseManager.ActivateLicense(cmd.UserName, cmd.Password);
                responseSink.AddResponse(new TaskSuccessResponse());
            }
            catch (LicenseException e)
            {
                var error = new TaskError { ErrorCode = e.ErrorNumber, ErrorText = e.Message };
                responseSink.AddResponse(new TaskFailedResponse(true, e.Message, error));
            }
        }
    }
}

/*
 * Deletes a user in the identity provider as a task, retrying until the delete succeeds or the
 * user is found not to exist. Execute checks its arguments. ProcessCommand sends a 0 percent
 * progress response, then loops over the delete call on the admin client taken from the
 * environment at construction. Execute adds the response it returns, success or failure, to the
 * sink after the progress response.
 */
using System;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.Properties;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handles Command messages from the Command Processor
    /// </summary>
    internal class DeleteIdpUserTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// Copied from the environment once in the constructor, so this handler keeps using that
        /// client instance.
        /// </summary>
        private IIdpAdminClient _idpAdministrationClient;
        private IServerEnvironment _serverEnvironment;
        private IServer Server => _serverEnvironment.Server;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeleteIdpUserTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this._serverEnvironment = serverEnvironment;
            _idpAdministrationClient = serverEnvironment.IdpAdminClient;
        }


        /// <summary>
        /// Clone the CommandHandler
        /// </summary>
        /// <returns>CommandHander</returns>
        public ICommandHandler Clone()
        {
            // Returns this same instance, which holds the environment and the admin client.
            return this;
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        /// <param name="command">The command to execute. Must be a <code><see cref="DeleteIdpUserTaskCommand"/></code>.</param>
        /// <param name="state">State object that contains an <see cref="ICallContextInfo"/> object.</param>
        /// <param name="responseSink">The <code><see cref="IResponseSink"/></code> that will receive the response</param>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            DeleteIdpUserTaskCommand cmd = command as DeleteIdpUserTaskCommand;
            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            ICallContextInfo callContextInfo = state as ICallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            ResponseBase response = ProcessCommand(cmd, responseSink);
            responseSink.AddResponse(response);
        }

        /// <summary>
        /// The response sink is used here only for the first progress response; the final result is
        /// returned to Execute instead of being added here.
        /// </summary>
        private ResponseBase ProcessCommand(DeleteIdpUserTaskCommand cmd, IResponseSink responseSink)
        {
            DateTime startTime = DateTime.UtcNow;
            int percentCompleted = 0;
            bool shouldRetryDelete = true;
            int attempt = 0;

            responseSink.AddResponse(new TaskProgressResponse(startTime, percentCompleted));
            do
            {
                try
                {
                    // Any other task type fails at once with a failed task response and is not
                    // retried.
                    if (cmd.TaskType == TaskType.DeleteIdpUser)
                    {
                        _idpAdministrationClient.DeleteUser(cmd.UserId);
                    }
                    else
                    {
                        TaskError error = new TaskError();
                        error.ErrorCode = 60254;
                        error.ErrorText = VmoResources.VMO60254;

                        return new TaskFailedResponse(true, error.ErrorText, error);
                    }
                    // Cleared only after DeleteUser returns without throwing, which ends the loop.
                    shouldRetryDelete = false;
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown instead of being retried.
                    throw;
                }
                catch (UserNotFoundException)
                {
                    Server.Logger.LogInformation("DeleteIdpUserTaskCommandHandler, User not found in IDP. UserId: {UserId}", cmd.UserId);
                    // A user that is not found ends the loop and reaches the same log entry and
                    // success response as a completed delete.
                    break;
                }
                catch (Exception exception)
                {
                    // Only the first failure is logged; later failures are retried without a
                    // warning.
                    if (attempt == 0)
                    {
                        Server.Logger.LogWarning("DeleteIdpUserTaskCommandHandler, Failed to delete user in IDP. Retrying... UserId: {UserId}; Error: {Exception}", cmd.UserId, exception);
                    }
                    // Example of the wait: 1 second after the first failure, 2 seconds after the
                    // second, and 60 seconds from the 60th on. There is no limit on the number of
                    // retries.
                    if (attempt < 60)
                    {
                        attempt++;    // Always increase the delay (to a max of 60 seconds)
                    }

                    shouldRetryDelete = true;
                    Thread.Sleep(1000 * attempt);     // Wait for x seconds.
                }
            } while (shouldRetryDelete);

            // Reached after a successful delete or a user that was not found.
            Server.Logger.LogInformation("DeleteIdpUserTaskCommandHandler, User deleted in IDP. UserId: {UserId}", cmd.UserId);
            return new TaskSuccessResponse();
        }
    }
}

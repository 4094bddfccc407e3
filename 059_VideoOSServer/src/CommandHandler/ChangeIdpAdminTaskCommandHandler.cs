namespace VideoOS.Server.CommandHandler
{
	using System;
	using VideoOS.Common.Integration;
	using VideoOS.Common.Integration.Command;
	using VideoOS.IdentityServer.Common.Exceptions;
  using VideoOS.Management.Common.Tasks;

	internal class ChangeIdpAdminTaskCommandHandler : ICommandHandler
  {
    /// <summary>
    /// Local instance of the idp admin client.
    /// </summary>
    private IIdpAdminClient _idpAdministrationClient = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChangeIdpAdminTaskCommandHandler"/> class.
    /// </summary>
    public ChangeIdpAdminTaskCommandHandler(IServerEnvironment serverEnvironment)
    {
      if (serverEnvironment == null)
      {
        throw new ArgumentNullException(nameof(serverEnvironment));
      }

      this._idpAdministrationClient = serverEnvironment.IdpAdminClient;
    }

    /// <summary>
    /// Returns a clone of this command handler.
    /// </summary>
    public ICommandHandler Clone()
    {
      return this;
    }

    /// <summary>
    /// Execute a task command.
    /// </summary>
    /// <param name="command">Task command</param>
    /// <param name="state">Call context info</param>
    /// <param name="responseSink">Data structure to fill in with the response</param>
    public void Execute(CommandBase command, object state, IResponseSink responseSink)
    {

      ChangeIdpAdminTaskCommand cmd = command as ChangeIdpAdminTaskCommand;
      if (cmd == null)
        throw new ArgumentException("Command/Command handler type mismatch", "command");

      ICallContextInfo callContextInfo = state as ICallContextInfo;
      if (callContextInfo == null)
        throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

      if (responseSink == null)
        throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");

      // Everything is reported through the sink: one 0% progress response, then the final
      // response.
      var response = this.ProcessCommand(cmd, responseSink);
      responseSink.AddResponse(response);
    }

    /// <summary>
    /// Process the change idp admin task.
    /// </summary>
    /// <param name="cmd">Command that triggered task</param>
    /// <param name="responseSink">Response sink</param>
    /// <returns>Response to command</returns>
    private ResponseBase ProcessCommand(ChangeIdpAdminTaskCommand cmd, IResponseSink responseSink)
    {
      DateTime startTime = DateTime.UtcNow;

      // Send progress response
      int progress = 0;

      // Tracker on when to end processing loop
      bool keepOnTrying = true;

      // Back off counter to avoid busy loop
      int backOffCount = 0;

      // Send task progress response
      responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

      do
      {
        // Any exception except OutOfMemoryException is retried forever. A client that keeps
        // failing therefore holds this thread indefinitely.
        try
        {
          if (cmd.TaskType == Common.Integration.Command.TaskType.AddIdpAdministrator)
          {
            try
            {
              this._idpAdministrationClient.AddAdministrator(cmd.UserId);
            }
            catch (DuplicateAdminIdentityException)
            {
              // Ignore if the admin user already exist for an idempotent experience
            }
          }
          else if (cmd.TaskType == Common.Integration.Command.TaskType.DeleteIdpAdministrator)
          {
            try
            {
              this._idpAdministrationClient.DeleteAdministrator(cmd.UserId);
            }
            catch (NotFoundException)
            {
              // Ignore not found exception for an idempotent experience
            }
          }
          else
          {
            // An unrecognised task type fails at once and is not retried.
            var taskError = new TaskError();
            taskError.ErrorCode = 60254;
            taskError.ErrorText = VmoResources.VMO60254;
            return new TaskFailedResponse(true, taskError.ErrorText, taskError);
          }

          keepOnTrying = false;
        }
        catch (OutOfMemoryException)
        {
          throw;
        }
        catch
        {
          // The delay grows by one second per failure and stops growing at 60 seconds. The waits
          // go 1 s, 2 s, 3 s, up to 60 s, and then stay at 60 s.
          if (backOffCount < 60)
          {
            backOffCount++;
          }

          keepOnTrying = true;
          System.Threading.Thread.Sleep(1000 * backOffCount);
        }
      }
      while (keepOnTrying);

      return new TaskSuccessResponse();
    }
  }
}

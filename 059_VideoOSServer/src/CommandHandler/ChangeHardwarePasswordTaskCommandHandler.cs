/*
 * Changes the credentials of one hardware device on its recording server, then copies the change
 * into the configuration database. Execute checks its arguments and calls ProcessCommand, which
 * checks that the recorder is reachable and compatible. ProcessCommand then sends a recorder
 * command through the message manager and reads one reply. A success reply goes to
 * HandleSuccessResponse, which updates the stored credentials of matching records that share the
 * device's MAC address and fires a configuration-changed event. Any other reply goes to
 * HandleErrorResponse. Progress responses are pushed to the sink while the task runs, and every
 * failure is built by CreateTaskFailedResponse with the hardware name as its only argument.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.DataComponents;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
  /// <summary>
  /// The ChangeHardwarePasswordTask's command handler
  /// </summary>
  internal sealed class ChangeHardwarePasswordTaskCommandHandler : ICommandHandler
  {
    /// <summary>
    /// Gives access to the recorder, messaging, data-component and logging services; the properties
    /// below read it on every access instead of caching the services.
    /// </summary>
    private readonly IServerEnvironment _serverEnvironment;

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoOS.Server.CommandHandler.ChangeHardwarePasswordTaskCommandHandler"/> class.
    /// </summary>
    public ChangeHardwarePasswordTaskCommandHandler(IServerEnvironment serverEnvironment)
    {
      if (serverEnvironment == null)
      {
        throw new ArgumentNullException(nameof(serverEnvironment));
      }

      _serverEnvironment = serverEnvironment;
    }

    private IRecorderCommManager RecorderCommManager
    {
      get { return _serverEnvironment.RecorderCommManager; }
    }

    private IMessageManager MessageManager
    {
      get { return _serverEnvironment.MessageManager; }
    }

    private IDataComponentFactory DataComponentFactory
    {
      get { return _serverEnvironment.DataComponentFactory; }
    }

    private ILogger Logger
    {
      get { return _serverEnvironment.Server.Logger; }
    }

    /// <summary>
    /// Returns the same factory as DataComponentFactory; both names are used in this class.
    /// </summary>
    private IDataComponentFactory ComponentFactory
    {
      get { return _serverEnvironment.DataComponentFactory; }
    }

    /// <summary>
    /// Clones the command handler.
    /// </summary>
    /// <returns>A cloned instance of command handler</returns>
    public ICommandHandler Clone()
    {
      // Returns this same instance, so every caller shares it; the only field is the environment
      // reference, so no per-call state is kept between calls.
      return this;
    }

    /// <summary>
    /// Execute the change hardware password task command
    /// </summary>
    /// <param name="command">Task command</param>
    /// <param name="state">Call context info</param>
    /// <param name="responseSink">Response sink</param>
    public void Execute(CommandBase command, object state, IResponseSink responseSink)
    {
      ChangeHardwarePasswordTaskCommand cmd = command as ChangeHardwarePasswordTaskCommand;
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
        throw new ArgumentNullException(nameof(responseSink), "A response sink was not passed to the Execute() method.");
      }

      // ProcessCommand may already have pushed progress responses, so the final success or failure
      // response added here comes after them in the sink.
      TaskResponseBase response = ProcessCommand(cmd, responseSink, callContextInfo);
      responseSink.AddResponse(response);
    }

    private TaskResponseBase ProcessCommand(ChangeHardwarePasswordTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
    {
      // Every progress response in this run carries this same start time.
      DateTime startTime = DateTime.UtcNow;

      // Both recorder checks run before anything is sent, so an offline or incompatible recorder
      // fails at once with no progress reported.
      if (!RecorderCommManager.IsRecorderNotDisconnected(cmd.RecordingServerId))
      {
        Logger.LogError("Change hardware password task - Recorder not available. Recorder Id: {ServerId}", cmd.RecordingServerId);
        return CreateTaskFailedResponse(66010, VmoResources.VMO66010, cmd.HardwareName);
      }

      if (RecorderCommManager.IsRecorderIncompatible(cmd.RecordingServerId))
      {
        Logger.LogError("Change hardware password task - Recorder is running unsupported version. Recorder Id: {ServerId}", cmd.RecordingServerId);
        return CreateTaskFailedResponse(66011, VmoResources.VMO66011, cmd.HardwareName);
      }

      // The first progress step is sent only after both checks pass.
      int progress = 10;
      responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

      // The user name is passed to the recorder as given; an empty name is only replaced by the
      // stored name later, for the database update.
      ChangeHardwarePasswordCommand recorderCommand = new ChangeHardwarePasswordCommand(cmd.HardwareId, cmd.Password, cmd.UserName);

      try
      {
        // The using block disposes the collector on every return path, including the timeout
        // return below.
        using (IMessageManagerResponseCollector responseCollector = MessageManager.SendCommand(cmd.RecordingServerId, recorderCommand, callContextInfo))
        {
          ResponseBase response;
          try
          {
            // Only the first reply within 60 seconds is read; a timeout becomes a failed task
            // instead of an exception for the caller.
            response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(60));
          }
          catch (TimeoutException)
          {
            Logger.LogError("Change hardware password task - timeout while waiting for a response.");
            return CreateTaskFailedResponse(66012, VmoResources.VMO66012, cmd.HardwareName);
          }

          progress = 50;
          responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

          // Only a SuccessResponse counts as success; any other reply, including null, goes to
          // HandleErrorResponse.
          if (response is SuccessResponse)
          {
            return HandleSuccessResponse(cmd, responseSink, callContextInfo, startTime);
          }

          return HandleErrorResponse(cmd, responseSink, startTime, response);
        }
      }
      catch (RecorderNotFoundException ex)
      {
        // A recorder that cannot be found while sending maps to the same task error as the
        // disconnected check above.
        Logger.LogError("Recorder not found while changing hardware password: {ExceptionMessage}", ex.Message);
        return CreateTaskFailedResponse(66010, VmoResources.VMO66010, cmd.HardwareName);
      }
      catch (NotSupportedByLegacyRecorderException ex)
      {
        // A legacy recorder maps to the same task error as the incompatible-version check above.
        Logger.LogError("Legacy Recorder used while changing hardware password: {ExceptionMessage}", ex.Message);
        return CreateTaskFailedResponse(66011, VmoResources.VMO66011, cmd.HardwareName);
      }
      catch (UpdatePasswordException ex)
      {
        // This exception comes from UpdateCredentialsInDatabase on the success path, so it is
        // raised after the recorder has already reported success.
        Logger.LogError("Failed to change the hardware password: {ExceptionMessage}", ex.Message);
        return CreateTaskFailedResponse(66009, VmoResources.VMO66009, cmd.HardwareName);
      }
    }

    private TaskResponseBase HandleErrorResponse(ChangeHardwarePasswordTaskCommand cmd, IResponseSink responseSink, DateTime startTime, ResponseBase response)
    {
      // Every error path reports 100 percent progress before returning the failure, so the client
      // sees the task end.
      int progress = 100;

      // An exception reply is checked first; it uses the same task error code as recorder error
      // code 9 in GetFailedResponse.
      ExceptionResponse exceptionResponse = response as ExceptionResponse;
      if (exceptionResponse != null)
      {
        Logger.LogError("Change hardware password command for Hardware Id {HardwareId} failed with exception. Exception: {Exception}", cmd.HardwareId, exceptionResponse.Exception.Message);
        responseSink.AddResponse(new TaskProgressResponse(startTime, progress));
        return CreateTaskFailedResponse(66004, VmoResources.VMO66004, cmd.HardwareName);
      }

      ErrorResponse errorResponse = response as ErrorResponse;
      if (errorResponse != null)
      {
        TaskFailedResponse failedResponse = GetFailedResponse(cmd, errorResponse);
        Logger.LogError("Change hardware password command for Hardware Id: {HardwareId} failed. Error: {ErrorMessage}", cmd.HardwareId, errorResponse.Message);
        responseSink.AddResponse(new TaskProgressResponse(startTime, progress));
        return failedResponse;
      }

      // A reply that is neither an exception nor an error response, including null, gets the
      // generic task code that is also GetFailedResponse's default.
      Logger.LogWarning("Change hardware password command failed for unknown reason.");
      responseSink.AddResponse(new TaskProgressResponse(startTime, progress));
      return CreateTaskFailedResponse(66013, VmoResources.VMO66013, cmd.HardwareName);
    }

    private TaskResponseBase HandleSuccessResponse(ChangeHardwarePasswordTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo, DateTime startTime)
    {
      // Progress 75 is reported only after the related records are found.
      int progress = 75;

      // GetAllDeviceInstances returns null on a database error; the null-conditional stops that
      // from throwing, and both null and empty results end the task as failed without writing to
      // the database, even though the recorder has already accepted the change.
      List<HardwareConfigData> deviceInstances = GetAllDeviceInstances(cmd.HardwareId)?.ToList();
      if (deviceInstances == null || deviceInstances.Count == 0)
      {
        return CreateTaskFailedResponse(66009, VmoResources.VMO66009, cmd.HardwareName);
      }

      responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

      // Devices sharing the MAC address and the old user name get the new credentials too
      string currentUserName = deviceInstances.FirstOrDefault(x => x.HardwareId == cmd.HardwareId).Username;
      // A null or empty user name in the command keeps the stored one; for example, UserName ""
      // with a stored name "operator" writes "operator" with the new password.
      string newUserName = string.IsNullOrEmpty(cmd.UserName) ? currentUserName : cmd.UserName;

      // Collects configuration-changed events for the home site so they are all fired together
      // once the updates are done.
      UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector eventCollector =
        new UpdateConfigurationManagerCommandHandler.ConfigurationChangedEventCollector(_serverEnvironment.Server.HomeSiteId, _serverEnvironment.Server.EVSEventConsumer);

      foreach (HardwareConfigData deviceInstance in deviceInstances)
      {
        // A record qualifies if it is the requested hardware or if it stores the same user name
        // the requested hardware had; records with any other user name are left as they are.
        if (deviceInstance.HardwareId == cmd.HardwareId || deviceInstance.Username == currentUserName)
        {
          UpdateCredentialsInDatabase(deviceInstance.HardwareId, deviceInstance.Username, newUserName, cmd.Password, callContextInfo);
        }

        // An event is added for every record in the list, whether or not that record was updated,
        // and each event carries the requested hardware's id and name.
        eventCollector.AddEvent(cmd.HardwareId.ToString(), cmd.HardwareName, ChangeAction.Update, "Hardware");
      }

      // Fired once after the loop. If an update throws UpdatePasswordException, the loop stops and
      // no event is fired, though earlier records may already have been written.
      eventCollector.FireConfigChangedEvent();

      Logger.LogInformation("Change hardware password Succeeded. HardwareId: {HardwareId}", cmd.HardwareId);

      progress = 100;
      responseSink.AddResponse(new TaskProgressResponse(startTime, progress));

      ChangeHardwarePasswordTaskResult result = new ChangeHardwarePasswordTaskResult
      {
        HardwareId = cmd.HardwareId,
        HardwareName = cmd.HardwareName,
        RecordingServerId = cmd.RecordingServerId
      };
      // The result is serialized to XML as the success payload.
      return new TaskSuccessResponse(result.ToXml());
    }

    /// <summary>
    /// Translates the recorder's error code into a task error code and its resource text, and
    /// unlisted codes fall to the generic default. The pairs are not in numeric order, so each case
    /// must stay as written.
    /// </summary>
    private static TaskFailedResponse GetFailedResponse(ChangeHardwarePasswordTaskCommand cmd, ErrorResponse errorResponse)
    {
      switch ((int)errorResponse.ErrorCode)
      {
        case 20:
          return CreateTaskFailedResponse(66000, VmoResources.VMO66000, cmd.HardwareName);
        case 19:
          return CreateTaskFailedResponse(66001, VmoResources.VMO66001, cmd.HardwareName);
        case 24:
          return CreateTaskFailedResponse(66002, VmoResources.VMO66002, cmd.HardwareName);
        case 0:
          return CreateTaskFailedResponse(66003, VmoResources.VMO66003, cmd.HardwareName);
        case 9:
          return CreateTaskFailedResponse(66004, VmoResources.VMO66004, cmd.HardwareName);
        case 3:
          return CreateTaskFailedResponse(66005, VmoResources.VMO66005, cmd.HardwareName);
        case 4:
          return CreateTaskFailedResponse(66008, VmoResources.VMO66008, cmd.HardwareName);
        case 5:
          return CreateTaskFailedResponse(66007, VmoResources.VMO66007, cmd.HardwareName);
        case 6:
          return CreateTaskFailedResponse(66006, VmoResources.VMO66006, cmd.HardwareName);
        case 22:
          return CreateTaskFailedResponse(66009, VmoResources.VMO66009, cmd.HardwareName);
        case 23:
          return CreateTaskFailedResponse(66014, VmoResources.VMO66014, cmd.HardwareName);
        case 7:
          return CreateTaskFailedResponse(66016, VmoResources.VMO66016, cmd.HardwareName);
        case 25:
          return CreateTaskFailedResponse(66017, VmoResources.VMO66017, cmd.HardwareName);
        case 15:
          return CreateTaskFailedResponse(66018, VmoResources.VMO66018, cmd.HardwareName);
        case 16:
          return CreateTaskFailedResponse(66019, VmoResources.VMO66019, cmd.HardwareName);
        case 13:
          return CreateTaskFailedResponse(66020, VmoResources.VMO66020, cmd.HardwareName);
        default:
          return CreateTaskFailedResponse(66013, VmoResources.VMO66013, cmd.HardwareName);
      }
    }

    /// <summary>
    /// Reads the stored password first and writes only when the password or the user name differs,
    /// so running again with the same credentials leaves the record and its change time unchanged.
    /// Any exception, from the database or elsewhere, is wrapped in UpdatePasswordException, which
    /// ProcessCommand turns into a failed task.
    /// </summary>
    private void UpdateCredentialsInDatabase(Guid hardwareId, string currentUserName, string newUserName, string newPassword, ICallContextInfo callContextInfo)
    {
      using (IHardwareConfigDataComponent dataComponent = ComponentFactory.CreateHardwareConfigDataComponent())
      {
        try
        {
          string currentPassword = dataComponent.QueryPasswordById(hardwareId);
          if (newPassword != currentPassword || newUserName != currentUserName)
          {
            DateTime changeTime = DateTime.UtcNow;
            dataComponent.UpdateCredentials(hardwareId, newUserName, newPassword, changeTime, callContextInfo);
          }
        }
        catch (DatabaseException ex)
        {
          throw new UpdatePasswordException(string.Format(CultureInfo.CurrentCulture, "Failed to change the hardware password in database due to an SQL error: {0}", ex.Message), ex);
        }
        catch (Exception ex)
        {
          throw new UpdatePasswordException(string.Format(CultureInfo.CurrentCulture, "Failed to change the hardware password in database due to an unknown error: {0}", ex.Message), ex);
        }
      }
    }

    /// <summary>
    /// Arguments are keyed by their position; for example, a single hardware name becomes argument
    /// 0. The error text is also used as the response message.
    /// </summary>
    private static TaskFailedResponse CreateTaskFailedResponse(int errorCode, string errorText, params string[] arguments)
    {
      TaskError taskError = new TaskError
      {
        ErrorCode = errorCode,
        ErrorText = errorText
      };

      for (int index = 0; index < arguments.Length; index++)
      {
        taskError.Arguments.Add(index, arguments[index]);
      }

      return new TaskFailedResponse(true, taskError.ErrorText, taskError);
    }

    /// <summary>
    /// Returns every hardware record that shares a MAC address with the given hardware. A database
    /// error is logged as a warning and returns null instead of throwing; the caller treats null as
    /// a failure.
    /// </summary>
    private HardwareConfigData[] GetAllDeviceInstances(Guid hardwareId)
    {
      HardwareConfigData[] deviceInstances = null;

      using (IHardwareConfigDataComponent dataComponent = DataComponentFactory.CreateHardwareConfigDataComponent())
      {
        try
        {
          deviceInstances = dataComponent.QueryHardwareWithSameMacAddressById(hardwareId);
        }
        catch (DatabaseException ex)
        {
          Logger.LogWarning("Change hardware password task - failed to query for other instances of device. Error: {ExceptionMessage}", ex.Message);
        }
      }

      return deviceInstances;
    }

    /// <summary>
    /// Thrown when the new credentials could not be stored in the database.
    /// </summary>
    [Serializable]
    public class UpdatePasswordException : Exception
    {
      public UpdatePasswordException()
      {
      }

      public UpdatePasswordException(string message)
        : base(message)
      {
      }

      public UpdatePasswordException(string message, Exception innerException)
        : base(message, innerException)
      {
      }

      /// <summary>
      /// This serialization constructor lets the exception be rebuilt from SerializationInfo, as
      /// the Serializable attribute requires.
      /// </summary>
      protected UpdatePasswordException(SerializationInfo info, StreamingContext context)
        : base(info, context)
      {
      }
    }
  }
}

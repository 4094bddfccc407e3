/*
 * Forwards a recorder registration check for a hardware device to the recording service that owns
 * it, then passes the reply back to the caller. Execute checks its arguments and finds the
 * recorder from the hardware record. It then resolves the recorder's service id and checks that
 * the service is attached and connected before sending. Each failed step adds one response and
 * returns, so a call adds one response to the sink unless an exception escapes.
 */
using System;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
  /// <summary>
  /// The CheckExternalRecorderRegistrationCommand's CommandHandler
  /// </summary>
  internal sealed class CheckExternalRecorderRegistrationCommandHandler : ICommandHandler
  {
    /// <summary>
    /// Source of the logger, data-component factory, recorder communication and message manager
    /// used on each call.
    /// </summary>
    private readonly IServerEnvironment _serverEnvironment;

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoOS.Server.CommandHandler.CheckExternalRecorderRegistrationCommandHandler"/> class.
    /// </summary>
    public CheckExternalRecorderRegistrationCommandHandler(IServerEnvironment serverEnvironment)
    {
      if (serverEnvironment == null)
      {
        throw new ArgumentNullException(nameof(serverEnvironment));
      }

      _serverEnvironment = serverEnvironment;
    }

    /// <summary>
    /// Clones the command handler.
    /// </summary>
    /// <returns>A cloned instance of command handler</returns>
    public ICommandHandler Clone()
    {
      // Returns this same instance; the handler holds only the environment reference, so callers
      // can share it.
      return this;
    }

    /// <summary>
    /// Execute the check registration command
    /// </summary>
    /// <param name="command">command that fill contain the check registration command</param>
    /// <param name="state">state</param>
    /// <param name="responseSink">Response sink</param>
    public void Execute(CommandBase command, object state, IResponseSink responseSink)
    {
      CheckExternalRecorderRegistrationCommand cmd = command as CheckExternalRecorderRegistrationCommand;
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

      // Guid.Empty here means either that the lookup hit a database error or that the stored
      // record has no recorder id.
      Guid recorderId = GetRecordingServerId(cmd.HardwareId);

      if (recorderId == Guid.Empty)
      {
        _serverEnvironment.Server.Logger.LogWarning("Could not find recorder id for hardware = {HardwareId}.", cmd.HardwareId);
        responseSink.AddResponse(new FailResponse());
        return;
      }

      // A recorder id is only a lookup key; the check is sent to the service id resolved here.
      Guid serviceId = _serverEnvironment.RecorderCommManager.QueryRecorderServiceId(recorderId);
      if (serviceId == Guid.Empty)
      {
        _serverEnvironment.Server.Logger.LogWarning("(CheckExternalRecorderRegistrationCommandHandler) Could not find recording service for recorder with id = {ServerId}.", recorderId);
        responseSink.AddResponse(new FailResponse());
        return;
      }

      // The connection check uses the service id, the same id the command is sent to.
      if (!_serverEnvironment.RecorderCommManager.IsRecorderAttachedAndConnected(serviceId))
      {
        responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
        return;
      }

      try
      {
        // The command object is forwarded unchanged, and only the first reply within 60 seconds is
        // passed back. A TimeoutException is not caught here, so it reaches the caller.
        IMessageManagerResponseCollector responseCollector = _serverEnvironment.MessageManager.SendCommand(serviceId, cmd, callContextInfo);
        ResponseBase response = responseCollector.GetNextResponse(TimeSpan.FromSeconds(60));
        responseSink.AddResponse(response);

      }
      catch (RecorderCommunication.RecorderNotFoundException)
      {
        // A recorder that disappears during sending gets the same reply as the connection check
        // above.
        responseSink.AddResponse(new RecorderUnavailableResponse(serviceId));
      }
      catch (RecorderCommunication.NotSupportedByLegacyRecorderException)
      {
        responseSink.AddResponse(new RecorderNotSupportedResponse(serviceId));
      }
    }

    /// <summary>
    /// Returns the recorder id stored on the hardware record, or Guid.Empty when the query throws a
    /// DatabaseException.
    /// </summary>
    private Guid GetRecordingServerId(Guid hardwareId)
    {
      try
      {
        using (DataComponents.ConfigurationObjects.IHardwareConfigDataComponent dataComponents = _serverEnvironment.DataComponentFactory.CreateHardwareConfigDataComponent())
        {
          return dataComponents.QueryHardwareById(hardwareId).RecorderId;
        }
      }
      catch (Utilities.Database.DatabaseException)
      {
        _serverEnvironment.Server.Logger.LogError("(CheckExternalRecorderRegistrationCommandHandler) Failed to obtain information for hardware with id = {HardwareId}.", hardwareId);
        return Guid.Empty;
      }
    }
  }
}

/*
 * Handles a recorder-status update command by passing its service ID and status to the server's
 * recorder communication manager; nothing is written to the response sink.
 */
using System;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Server.CommandHandler
{
	internal sealed class UpdateRecorderStatusCommandHandler : ICommandHandler
	{
		private Server _server;

		public UpdateRecorderStatusCommandHandler(Server server)
		{
			_server = server;
		}

		public void Execute(CommandBase command, object state, IResponseSink reponseSink)
		{
			var commandItem = command as UpdateRecorderStatusCommand;
			if (commandItem == null) throw new ArgumentException("Command/Command handler type mismatch", "command");

			_server.RecorderCommManager.SetRecorderStatus(commandItem.ServiceId, commandItem.Status);
		}

		/// <summary>
		/// Returns the same instance rather than a copy, since the handler's only state is the
		/// server reference set in the constructor.
		/// </summary>
		public ICommandHandler Clone()
		{
			return this;
		}
	}
}

/*
 * Applies a security-configuration update command and reports the outcome on the response sink.
 * When the command asks to persist, the changed rows are taken first, the full data set is written
 * through the server with database errors turned into server exceptions, and only the changes are
 * passed on; otherwise the incoming object is passed on unchanged. Passing on means queuing an
 * analyze command on the local command processor, after which success is reported without waiting
 * for that command to run.
 */
using System;
using System.Data;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Security;
using VideoOS.Server.Properties;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
	internal sealed class UpdateSecurityManagerCommandHandler : ICommandHandler
	{
		private Server _server;

		public UpdateSecurityManagerCommandHandler(Server server)
		{
			_server = server;
		}

		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			var updateSecurityManagerCommand = command as UpdateSecurityManagerCommand;
			if (updateSecurityManagerCommand == null) throw new ArgumentException("Command/Command handler type mismatch", "command");

			var callContextInfo = state as ICallContextInfo;
			if (callContextInfo == null) throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

			if (responseSink == null) throw new ArgumentNullException("responseSink");

			// Skip empty changes.
			if (updateSecurityManagerCommand.SecurityManagerDto.DataSet == null)
			{
				// A null data set means there is nothing to apply, so success is reported and no
				// analyze command is queued.
				responseSink.AddResponse(new SuccessResponse());
				return;
			}

			try
			{
				// Make a copy of command data transfer object containing only changes.
				SecurityManagerDataTransferObject securityManagerDataTransferObject;

				if (updateSecurityManagerCommand.PersistChanges)
				{
					// The changes are read before the database write, so the analyze command gets
					// the added, deleted and modified rows as they stood before the write.
					SecurityDataSet changedDataSet = (SecurityDataSet)updateSecurityManagerCommand.SecurityManagerDto.DataSet.GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);

					WriteChangesToDatabase(updateSecurityManagerCommand.SecurityManagerDto);
					// Return the changes.
					securityManagerDataTransferObject = new SecurityManagerDataTransferObject(changedDataSet);
				}
				else
				{
					securityManagerDataTransferObject = updateSecurityManagerCommand.SecurityManagerDto;
				}

				var analyzeUpdateSecurityManagerCommand = new AnalyzeUpdateSecurityManagerCommand(securityManagerDataTransferObject, updateSecurityManagerCommand.PersistChanges);
				// This is only queued here. Failures inside the queued command do not reach this
				// handler's catch blocks or its response.
				LocalCommandProcessor.Instance.ProcessCommandAsync(analyzeUpdateSecurityManagerCommand, callContextInfo);
			}
			catch (OutOfMemoryException)
			{
				// Out-of-memory is rethrown so the process sees it. Every other failure, including
				// the translated database errors, becomes an ExceptionResponse and the success
				// response is skipped.
				throw;
			}
			catch (Exception ex)
			{
				responseSink.AddResponse(new ExceptionResponse(ex));
				return;
			}

			responseSink.AddResponse(new SuccessResponse());
		}

		private void WriteChangesToDatabase(SecurityManagerDataTransferObject securityManagerDto)
		{
			try
			{
				_server.UpdateSecurityConfiguration(securityManagerDto);
			}
			catch (DBConcurrencyException)
			{
				throw new DatabaseConcurrencyException(Resources.IServerSqlConcurrencyError);
			}
			catch (DatabaseException ex)
			{
				// The code maps 547 to the concurrency error and 2601 or 2627 to the unique index
				// or constraint message. Any other number becomes a general SQL error, and the
				// original exception is kept as the inner exception.
				switch (ex.Number)
				{
					case 547:
						throw new DatabaseConcurrencyException(Resources.IServerSqlConcurrencyError, ex);
					case 2601:
					case 2627:
						throw new ServerServiceException(Resources.IServerSqlUniqueIndexOrConstraintViolation, ex);
					default:
						throw new ServerServiceException(Resources.IServerSqlError, ex);
				}
			}
			catch (ServerServiceException)
			{
				// Allow through - probably a new exception compared to the general exception handler below.
				throw;
			}
			catch (OutOfMemoryException)
			{
				// Catch and rethrow OutOfMemoryException
				throw;
			}
			catch (Exception exception)
			{
				throw new ServerServiceException(Resources.IServerInternalError, exception);
			}
		}
	}
}

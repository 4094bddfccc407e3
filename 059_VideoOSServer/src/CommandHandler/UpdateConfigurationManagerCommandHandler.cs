using System;
using System.Collections.Generic;
using System.Data;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.ConfigurationAPI;
using VideoOS.EventServer.Events.RestApi.Client;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.Properties;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
	/// <summary>
	/// Stores a configuration change set (when the command asks for it) and hands the changes on
	/// to every enabled recorder, like the event type update does.
	/// </summary>
	internal sealed class UpdateConfigurationManagerCommandHandler : ICommandHandler
	{
		private readonly Server _server;

		public UpdateConfigurationManagerCommandHandler(Server server)
		{
			_server = server;
		}

		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			var updateConfigurationManagerCommand = command as UpdateConfigurationManagerCommand;
			if (updateConfigurationManagerCommand == null) throw new ArgumentException("Command/Command handler type mismatch", "command");

			var callContextInfo = state as ICallContextInfo;
			if (callContextInfo == null) throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");

			if (responseSink == null) throw new ArgumentNullException("responseSink");

			ConfigurationDataSet dataSet = updateConfigurationManagerCommand.ConfigurationManagerDto?.DataSet;
			if (dataSet == null)
			{
				responseSink.AddResponse(new SuccessResponse());
				return;
			}

			try
			{
				ConfigurationDataSet changes = dataSet;
				if (updateConfigurationManagerCommand.PersistChanges)
				{
					changes = (ConfigurationDataSet)dataSet.GetChanges(DataRowState.Added | DataRowState.Deleted | DataRowState.Modified);
					if (changes != null)
						WriteChangesToDatabase(changes, callContextInfo);
				}

				if (changes != null)
					SendChangesToRecorders(changes, callContextInfo);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
			{
				responseSink.AddResponse(new ExceptionResponse(ex));
				return;
			}

			responseSink.AddResponse(new SuccessResponse());
		}

		private void WriteChangesToDatabase(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
		{
			try
			{
				_server.UpdateSystemConfiguration(changes, callContextInfo);
			}
			catch (DBConcurrencyException)
			{
				throw new DatabaseConcurrencyException(Resources.IServerSqlConcurrencyError);
			}
			catch (DatabaseException ex)
			{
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
				throw;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception exception)
			{
				throw new ServerServiceException(Resources.IServerInternalError, exception);
			}
		}

		/// <summary>
		/// Every service id of every enabled recorder gets the changes; a recorder that is gone
		/// is skipped.
		/// </summary>
		private void SendChangesToRecorders(ConfigurationDataSet changes, ICallContextInfo callContextInfo)
		{
			foreach (RecorderConfigData recorder in RecorderConfigData.QueryRecorders(_server.DataComponentFactory))
			{
				if (!recorder.Enabled)
					continue;
				foreach (Guid recorderServiceId in _server.RecorderCommManager.QueryRecorderServiceIds(recorder.Id))
				{
					try
					{
						_server.RecorderCommManager.UpdateSystemConfigurationAsync(recorderServiceId, new SystemConfigurationDto(changes), callContextInfo);
					}
					catch (RecorderNotFoundException)
					{
					}
				}
			}
		}

		/// <summary>
		/// Hands the audit entries a session collected on to the audit log, in the order they
		/// were added.
		/// </summary>
		internal static void LogPendingAuditLogs(SessionLogger sessionLogger, ILogAuditLogger auditLogger)
		{
			foreach (LogEntryAudit logEntryAudit in sessionLogger.SessionLogs)
				auditLogger.AddAuditLogEntry(logEntryAudit);
		}

		/// <summary>
		/// Configuration item type of a device type as the configuration stores it
		/// ("AudioInput" is a Microphone, "Input" an InputEvent); other types keep their name.
		/// </summary>
		internal static string ConvertDeviceTypeToItemType(string deviceType)
		{
			switch (deviceType)
			{
				case "Camera":
					return ItemTypes.Camera;
				case "AudioInput":
					return ItemTypes.Microphone;
				case "AudioOutput":
					return ItemTypes.Speaker;
				case "Input":
					return ItemTypes.InputEvent;
				case "Output":
					return ItemTypes.Output;
				case "Metadata":
					return ItemTypes.Metadata;
				default:
					return deviceType;
			}
		}

		/// <summary>
		/// Collects configuration changes while a command runs and sends them as
		/// SystemConfigurationChanged events once it is done.
		/// </summary>
		internal sealed class ConfigurationChangedEventCollector
		{
			private readonly Guid _homeSiteId;
			private readonly IEventConsumer _eventConsumer;
			private readonly List<PostEventBody> _events = new List<PostEventBody>();

			public ConfigurationChangedEventCollector(Guid homeSiteId, IEventConsumer eventConsumer)
			{
				_homeSiteId = homeSiteId;
				_eventConsumer = eventConsumer;
			}

			public void AddEvent(string id, string name, ChangeAction action, string itemType)
			{
				_events.Add(new PostFreeFormEventBody
				{
					Source = _homeSiteId.ToString(),
					Type = VideoOS.Common.Integration.Definition.Event.BuiltInEventTypes.EventIDs.SystemConfigurationChanged,
					Data = new VideoOS.Platform.EventsData.SystemConfigurationChangedEventData
					{
						Action = GetActionName(action),
						RelatedItem = new VideoOS.Platform.EventsData.SystemConfigurationChangedEventDataRelatedItem
						{
							RelatedItemRestResource = string.IsNullOrEmpty(id) ? itemType : $"{itemType}/{id}",
							Name = name,
						}
					},
					Time = DateTimeOffset.UtcNow
				});
			}

			public void FireConfigChangedEvent()
			{
				foreach (PostEventBody body in _events)
					_eventConsumer.SentEventToConsumer(body);
				_events.Clear();
			}

			// Compared with == rather than switched on, so that names standing for the same value
			// do not clash.
			private static string GetActionName(ChangeAction action)
			{
				if (action == ChangeAction.Added || action == ChangeAction.Add)
					return "created";
				if (action == ChangeAction.Deleted || action == ChangeAction.Delete || action == ChangeAction.Removed)
					return "deleted";
				return "updated";
			}
		}
	}
}

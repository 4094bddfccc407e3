/*
 * Answers a query for how much stored data an evidence lock covers, with one size per device.
 * Execute returns silently while closing and validates its arguments. It replies with error code 3
 * when evidence locks have not been set or a media database repair is running. It looks up the
 * locks by id, groups them by device, and sums the media database size of each lock in the group.
 * A device can be reported with -1 when its size cannot be trusted. An empty result becomes error
 * code 0.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Linq;

namespace VideoOS.Recorder.Command
{
	/// <summary>
	/// Get command container from command packet sent by Client and prepare for execution
	/// </summary>
	internal sealed class QueryDeviceEvidenceLockSizesCommandHandler : VideoOS.Common.Integration.Command.ICommandHandler
	{
		private readonly IRecorderEnvironment recorderEnvironment;
		private ILogger Logger
		{
			get { return recorderEnvironment.EngineLogger; }
		}
		private IConfigurationLookupProvider ConfigurationLookupProvider
		{
			get { return recorderEnvironment.ConfigurationLookupProvider; }
		}
		private IMediaDb MediaDb
		{
			get { return recorderEnvironment.MediaDb; }
		}
		private IMediaDbManager MediaDbManager
		{
			get { return recorderEnvironment.MediaDbManager; }
		}

		public QueryDeviceEvidenceLockSizesCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			if (recorderEnvironment == null)
				throw new ArgumentNullException(nameof(recorderEnvironment));

			this.recorderEnvironment = recorderEnvironment;
		}

		public VideoOS.Common.Integration.Command.ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(VideoOS.Common.Integration.Command.CommandBase command, object state, VideoOS.Common.Integration.Command.IResponseSink responseSink)
		{
			if (recorderEnvironment.RecorderInfo.IsClosing) return;

			VideoOS.Common.Integration.Command.QueryDeviceEvidenceLockSizesCommand queryDeviceEvidenceLockSizesCommand = command
				as VideoOS.Common.Integration.Command.QueryDeviceEvidenceLockSizesCommand;
			if (queryDeviceEvidenceLockSizesCommand == null)
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));

			if (responseSink == null)
				throw new ArgumentNullException(nameof(responseSink));

			if (!recorderEnvironment.MediaDb.SetEvidenceLocksCalled)
			{
				Logger.LogWarning("QueryDeviceEvidenceLockSizesCommand - Set Evidence Locks' has not been called yet");

				responseSink.AddResponse(new VideoOS.Common.Integration.Command.ErrorResponse(
					3,
					"Set Evidence Locks' has not been called yet"));
				return;
			}
			if (recorderEnvironment.MediaDb.RepairInProgress())
			{
				Logger.LogWarning("QueryDeviceEvidenceLockSizesCommand - Media db repair in progress");

				responseSink.AddResponse(new VideoOS.Common.Integration.Command.ErrorResponse(
					3,
					"Media db repair in progress."));
				return;
			}

			// Grouping keys are device id strings that are later parsed with new Guid, so a key
			// that is not a GUID throws out of Execute.
			var evidenceLocks = ConfigurationLookupProvider.GetEvidenceLocks(queryDeviceEvidenceLockSizesCommand.EvidenceLockId);

			var response = new VideoOS.Common.Integration.Command.QueryDeviceEvidenceLockSizesResponse();

			foreach (System.Linq.IGrouping<string, EvidenceLock> evidenceLockGroup in evidenceLocks.GroupBy(e => e.DeviceId))
			{
				string deviceId = evidenceLockGroup.Key;
				long size = 0;
				try
				{
					// On a failover server the media database is never queried, so size stays 0
					// and the device falls into the -1 branch below.
					if (!recorderEnvironment.RecorderConfig.FailoverServer.InstalledAsFailoverServer)
					{
						foreach (EvidenceLock evidenceLock in evidenceLockGroup)
						{
							size += MediaDb.GetEvidenceLockSize(evidenceLock.TableName, evidenceLock.Id);
						}
					}
				}
				catch (VideoOS.Database.DatabaseException e)
				{
					Logger.LogWarning("Error occurred while getting evidence lock size for device. Device id: {0}\r\nException: {1}", deviceId, e);
					// A device whose size query throws is left out entirely rather than reported
					// as -1; if every device fails, the empty response turns into error code 0.
					continue;
				}

				// A zero total is only trusted when storage is all online. For example, a device
				// whose two locks measure 0 and 0 is reported as 0 when all storages are online,
				// and as -1 when any storage is offline.
				if (size == 0)
				{
					if (recorderEnvironment.RecorderConfig.FailoverServer.InstalledAsFailoverServer ||
						// If we are trying to lock data, and we still get a 0 runtime and a 0 size, then maybe one of the retention paths is offline
						!MediaDbManager.AreAllStoragesOnline())
					{
						response.Sizes.Add(new VideoOS.Common.Integration.Command.DeviceEvidenceLockSize(new Guid(deviceId), -1L));
						continue;
					}
				}
				
				response.Sizes.Add(new VideoOS.Common.Integration.Command.DeviceEvidenceLockSize(new Guid(deviceId), size));
			}
			
			// Empty when the lock id matched no locks or every device's size query threw.
			if (!response.Sizes.Any())
			{
				Logger.LogWarning("QueryDeviceEvidenceLockSizesCommand - Unable to find evidence lock data: " + queryDeviceEvidenceLockSizesCommand.EvidenceLockId);

				responseSink.AddResponse(new VideoOS.Common.Integration.Command.ErrorResponse(
					0,
					"Unable to find evidence lock data: " + queryDeviceEvidenceLockSizesCommand.EvidenceLockId));
				return;
			}

			responseSink.AddResponse(response);
		}
	}
}

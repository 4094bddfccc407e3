/*
 * Handles an evidence lock command by turning an insert, update or remove request for one device
 * track into a one-row configuration diffgram and applying it to the recorder configuration.
 * Execute first returns silently while the recorder is closing, then validates its arguments. It
 * answers with a failure when the recorder is not started, when evidence locks have not yet been
 * set in the media database, or when the request's server version is not above the recorder's. It
 * then reads any existing lock for the same marked data, device and track. The dataset is applied
 * only when the operation produced a change, and success is reported in every case that does not
 * throw.
 */
using System;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Database;

namespace VideoOS.Recorder.Command
{
	/// <summary>
	/// Implements the backward compatible support for evidence locking for PRIBEZO 3.0 NUGET DLL and older PRIBEZO, connecting to 11.3A or newer recording server.
	/// </summary>
	internal sealed class EvidenceLockOnOldRecorderCommandHandler : ICommandHandler
	{
		/// <summary>
		/// The only state the handler holds; each private property reads the matching member
		/// through it on every access.
		/// </summary>
		private IRecorderEnvironment recorderEnvironment;
		private IConfigurationLookupProvider ConfigurationLookupProvider
		{
			get { return recorderEnvironment.ConfigurationLookupProvider; }
		}
		private IMediaDb MediaDb
		{
			get { return recorderEnvironment.MediaDb; }
		}
		private IRecorderInfo RecorderInfo
		{
			get { return recorderEnvironment.RecorderInfo; }
		}
		private ICallContextInfo RecorderCallContextInfo
		{
			get { return recorderEnvironment.RecorderCallContextInfo; }
		}

		public EvidenceLockOnOldRecorderCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			if (recorderEnvironment == null)
				throw new ArgumentNullException("recorderEnvironment");

			this.recorderEnvironment = recorderEnvironment;
		}

		#region ICommandHandler Members
		/// <summary>
		/// Returns this same instance, so every caller shares one handler and its environment
		/// reference.
		/// </summary>
		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			// This check comes before argument validation, so during shutdown even a wrong command
			// type or a null sink returns with no response and no exception.
			if (recorderEnvironment.RecorderInfo.IsClosing) return;

			EvidenceLockOnOldRecorderCommand2 req = command as EvidenceLockOnOldRecorderCommand2;
			if (req == null)
				throw new ArgumentException("Command/Command handler type mismatch", "command");

			if (responseSink == null)
				throw new ArgumentNullException("responseSink");

			if (!recorderEnvironment.RecorderInfo.IsStarted 
				|| !MediaDb.SetEvidenceLocksCalled)
			{
				responseSink.AddResponse(new FailResponse());
				return;
			}

			// The request must carry a strictly newer version: with both versions equal, the
			// request fails.
			if (req.ServerVersion <= RecorderInfo.Version)
			{
				responseSink.AddResponse(new FailResponse());
				return;
			}

			ConfigurationDataSet configDs = null;
			try
			{
				// When the track does not exist, configDs stays null, nothing is applied, and the
				// command still ends with SuccessResponse.
				if (ConfigurationLookupProvider.DeviceTrackExist(req.IDTrack))
				{
					DeviceTrackEvidenceLockInfo currentLock = ConfigurationLookupProvider.GetDeviceTrackEvidenceLockInfo(req.IDMarkedData, req.IDDevice, req.IDTrack);

					switch (req.Operation)
					{
						case EvidenceLockOperation.Insert:
							// Inserting over an existing lock does nothing and still reports
							// success.
							if (currentLock == null)
							{
								// no lock with same Id exist for device, create it
								configDs = new ConfigurationDataSet();
								configDs.DeviceTrackEvidenceLock.AddDeviceTrackEvidenceLockRow(req.IDMarkedData, req.IDDevice.ToString(),
								    req.IDTrack, req.StartTime.Ticks, req.EndTime.Ticks);
							}
							break;

						case EvidenceLockOperation.Update:
							// An update whose times match the stored lock builds no dataset and is
							// reported as success.
							if (currentLock != null
							    && (currentLock.StartTime != req.StartTime || currentLock.EndTime != req.EndTime))
							{
								configDs = new ConfigurationDataSet();
								// The row is seeded with the stored lock and accepted, so that
								// after its times are edited GetChanges yields a modified row
								// carrying both the old and the new values, not an insert.
								configDs.DeviceTrackEvidenceLock.AddDeviceTrackEvidenceLockRow(currentLock.IDMarkedData,
								    currentLock.IDDevice.ToString(), req.IDTrack, currentLock.StartTime.Ticks, currentLock.EndTime.Ticks);
								configDs.AcceptChanges();
								ConfigurationDataSet.DeviceTrackEvidenceLockRow row =
								    configDs.DeviceTrackEvidenceLock.FindByIDMarkedDataIDDeviceIDTrack(req.IDMarkedData, req.IDDevice.ToString(),
								        req.IDTrack);
								row.StartTime = req.StartTime.Ticks;
								row.EndTime = req.EndTime.Ticks;
							}
							break;

						case EvidenceLockOperation.Remove:
							{
								if (currentLock != null)
								{
									configDs = new ConfigurationDataSet();
									// Same seeding as for update: the row is accepted first so
									// that Delete marks it as deleted instead of simply discarding
									// a newly added row.
									configDs.DeviceTrackEvidenceLock.AddDeviceTrackEvidenceLockRow(currentLock.IDMarkedData, currentLock.IDDevice.ToString(),
									    req.IDTrack, currentLock.StartTime.Ticks, currentLock.EndTime.Ticks);
									configDs.AcceptChanges();
									var row =
									    configDs.DeviceTrackEvidenceLock.FindByIDMarkedDataIDDeviceIDTrack(req.IDMarkedData, req.IDDevice.ToString(),
									        req.IDTrack);
									row.Delete();
								}
							} break;
					}
				}
				
				if (configDs != null)
				{
					// GetChanges keeps only rows added, modified or deleted since AcceptChanges.
					// The result goes to an AsyncResponseSink built with null, so its outcome does
					// not alter the response sent below.
					RecorderInfo.UpdateConfigurationDataSetFromDiffGram(configDs.GetChanges(), UpdateConfigurationDataSetOptions.None, new AsyncResponseSink(null), RecorderCallContextInfo);
				}
			}
			finally
			{
				// Disposal runs even when the lookup or the update throws; the exception then
				// propagates and no response is added.
				if (configDs != null)
					configDs.Dispose();
			}

			responseSink.AddResponse(new SuccessResponse());
		}
		#endregion
    }
}

/*
 * Prepares a hardware unit for a move in two stages. First it waits until the hardware reports
 * itself blocked and not started. Then, on a recording server, it lists every device track that
 * holds recorded data and returns that list in a PrepareMoveHardwareResponse. While waiting, the
 * caller receives heartbeats through the response sink, followed by a final response: a timeout,
 * an offline-storage error, or the track list. If the hardware id is unknown, the wait is skipped
 * and the track lookup still runs on that id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration.Command;
using VideoOS.Recorder.ObjectModel;
using VideoOS.Recorder.Storage;

namespace VideoOS.Recorder
{
	internal sealed class PrepareMoveHardwareCommandHandler : ICommandHandler
	{
		private IRecorderEnvironment recorderEnvironment;
		private ILogger logger;

		public IRecorderConfig RecorderConfig => recorderEnvironment.RecorderConfig;
		public IConfigurationLookupProvider ConfigurationLookupProvider => recorderEnvironment.ConfigurationLookupProvider;
		public IDeviceProvider DeviceProvider => recorderEnvironment.DeviceProvider;
		public IMediaDb MediaDb => recorderEnvironment.MediaDb;
		public IMediaDbManager MediaDbManager => recorderEnvironment.MediaDbManager;

		public PrepareMoveHardwareCommandHandler(IRecorderEnvironment recorderEnvironment, ILogger logger)
		{
			if (recorderEnvironment == null)
			{
				throw new ArgumentNullException(nameof(recorderEnvironment));
			}
			if (logger == null)
			{
				throw new ArgumentNullException(nameof(logger));
			}

			this.recorderEnvironment = recorderEnvironment;
			this.logger = logger;
		}

		/// <inheritdoc/>
		public ICommandHandler Clone()
		{
			return this;
		}

		/// <inheritdoc/>
		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			if (!(command is PrepareMoveHardwareCommand prepareMoveCommand))
			{
				throw new ArgumentException("Command/Command handler type mismatch", nameof(command));
			}

			if (responseSink == null)
			{
				throw new ArgumentNullException(nameof(responseSink));
			}

			logger.LogDebug("Prepare move hardware starting. Hardware id: {0}; Timeout: {1} seconds", prepareMoveCommand.HardwareId, prepareMoveCommand.TimeoutSeconds);

			// secondsSoFar is the elapsed-seconds threshold that the next heartbeat must pass. It
			// grows by heartbeatRateInSeconds after each heartbeat.
			int secondsSoFar = 0;
			int heartbeatRateInSeconds = 10;

			TimeSpan timeoutTimeSpan = TimeSpan.FromSeconds(prepareMoveCommand.TimeoutSeconds);
			Stopwatch timeoutStopwatch = new Stopwatch();
			timeoutStopwatch.Start();

			try
			{
				IHardware hardware = DeviceProvider.GetHardware(prepareMoveCommand.HardwareId);
				if (hardware == null)
				{
					logger.LogInformation("Prepare move hardware could not find hardware. Hardware id: {0}", prepareMoveCommand.HardwareId);
				}
				else
				{
					// Polls every 20 ms until the hardware is both blocked and not started. The
					// deadline is checked after each sleep, so the timeout is reported shortly
					// after it passes.
					while (!hardware.Blocked || hardware.IsStarted)
					{
						Thread.Sleep(20);
						if (timeoutStopwatch.Elapsed > timeoutTimeSpan)
						{
							logger.LogWarning("Prepare move hardware timed out waiting for hardware to stop. Hardware id: {0}; Blocked: {1}; Started: {2}", prepareMoveCommand.HardwareId, hardware.Blocked, hardware.IsStarted);
							responseSink.AddResponse(new TimeoutResponse());
							return;
						}

						// Elapsed time is truncated to whole seconds. The first heartbeat goes out
						// once 1 s has passed (1 > 0), which raises the threshold to 10. Later
						// heartbeats follow at 11 s (threshold 20) and 21 s.
						if ((int)timeoutStopwatch.Elapsed.TotalSeconds > secondsSoFar)
						{
							responseSink.AddResponse(new HeartBeatResponse());
							secondsSoFar += heartbeatRateInSeconds;
						}
					}

					logger.LogInformation("Prepare move hardware detected hardware stopped. Hardware id: {0}", prepareMoveCommand.HardwareId);
				}

				List<DeviceTrackId> deviceTrackIds = new List<DeviceTrackId>();

				// Only the recording-server service type collects tracks. Every other service type
				// gets an empty list.
				if (this.RecorderConfig.ServiceType == VideoOS.Common.Integration.Configuration.RecordingServerServiceType.RecordingServer)
				{
					Guid[] deviceIds = ConfigurationLookupProvider.GetDeviceIdsFromHardware(prepareMoveCommand.HardwareId, true);
					foreach (Guid deviceId in deviceIds)
					{
						// A single device with offline storage ends the whole command with an
						// error response and no track list.
						if (!this.MediaDbManager.IsStorageOnlineForDevice(deviceId))
						{
							responseSink.AddResponse(new VideoOS.Common.Integration.Command.ErrorResponse(0, "Storage is offline"));
							return;
						}

						Guid[] trackIds = ConfigurationLookupProvider.GetTrackIdsByDeviceId(deviceId);
						foreach (Guid trackId in trackIds)
						{
							try
							{
								if (MediaDb.TableHasData(trackId, false))
								{
									deviceTrackIds.Add(new DeviceTrackId(deviceId, trackId));
								}
							}
							catch (MediaDbException ex)
							{
								logger.LogError("Prepare move hardware - issue with MediaDb, creating distribution {0}", ex);
								// A MediaDb failure is logged and the track is still included, so
								// an unreadable table is treated as holding data rather than left
								// out.
								deviceTrackIds.Add(new DeviceTrackId(deviceId, trackId));  // More save then sorry, we add table that might not have data in case of an error
							}
						}
					}
				}

				logger.LogInformation("Prepare move hardware completed successfully. Hardware id: {0}", prepareMoveCommand.HardwareId);
				responseSink.AddResponse(new PrepareMoveHardwareResponse(deviceTrackIds));
			}
			finally
			{
				// Runs on every exit path, including the early returns and any exception not
				// caught above.
				timeoutStopwatch.Stop();
				timeoutStopwatch = null;
			}
		}
	}
}

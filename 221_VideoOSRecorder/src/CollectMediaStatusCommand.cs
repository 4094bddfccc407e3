/*
 * Gathers for each configured device the earliest media time to report, and for certain tracks the
 * first media after their cutoff. It then reports both to the server and cleans up edge storage
 * jobs. Execute returns early when the connection is down, the recorder is closing, the media
 * database is not ready, or a hardware move may be in progress. Track entries are gathered and
 * anything is sent only when at least one device entry exists. Collaborators are read from the
 * recorder environment on each access, not cached.
 */
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Media;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
	internal sealed class CollectMediaStatusCommand : CommandBase {}

	/// <summary>
	/// Reports the earliest usable media time per device and per track to the server. Running is
	/// claimed under a lock and is cleared in finally only by the call that claimed it.
	/// </summary>
	internal sealed class CollectMediaStatusCommandHandler : ICommandHandler
	{
		private bool running;
		private readonly object runningLock = new object();
		private IRecorderEnvironment recorderEnv;
		private IRecorderInfo RecorderInfo => recorderEnv.RecorderInfo;
		private ICommManager CommManager => recorderEnv.CommManager;
		private ILogger EngineLogger => recorderEnv.EngineLogger;
		private IDeviceProvider DeviceProvider => recorderEnv.DeviceProvider;
		private IConfigurationLookupProvider ConfigurationLookupProvider => recorderEnv.ConfigurationLookupProvider;
		private IMediaDb MediaDb => recorderEnv.MediaDb;
		private IEdgeStorageManager EdgeStorageManager => recorderEnv.EdgeStorageManager;

		public CollectMediaStatusCommandHandler(IRecorderEnvironment recorderEnvironment)
		{
			recorderEnv = recorderEnvironment;
		}

		public ICommandHandler Clone()
		{
			return this;
		}

		public void Execute(CommandBase command, object state, IResponseSink responseSink)
		{
			// Claimed under the lock before the try, so the finally only clears a flag this call
			// set.
			lock (runningLock)
			{
				if (running)
					return;
				running = true;
			}
			try
			{
				if (CommManager.Disconnected)
					return;

				if (RecorderInfo.IsClosing)
					return;

				// Ready means no repair is running and every bank is online.
				bool dbReady = IsMediaDatabaseReady();
				if (!dbReady)
					return;

				if (ConfigurationLookupProvider.PossibleMoveHwInProgress)
					return;

				IEnumerable<MediaStatusEntry2> mediaStatusEntries = FindMediaStatusForDevices();
				// With no device entries nothing is reported and no edge storage cleanup happens,
				// even if tracks need updating.
				if (mediaStatusEntries.Count() > 0)
				{
					IEnumerable<TrackStatusEntry> trackStatusEntries = FindTrackStatusForSpecificTracks();
					// Materialized once so the report, the cleanup and the debug log all use the
					// same entries.
					var mediaStatusEntriesArray = mediaStatusEntries.ToArray();
					CommManager.ReportMediaStatusAsync(mediaStatusEntriesArray, trackStatusEntries.ToArray());

					EdgeStorageManager.CleanUpJobs(mediaStatusEntriesArray);

					if (EngineLogger.IsEnabled(Microsoft.Extensions.Logging.LogLevel.Debug))
					{
						StringBuilder sb = new StringBuilder();
						sb.AppendLine("CollectMediaStatus: Devices = " + mediaStatusEntries.Count().ToString(System.Globalization.CultureInfo.InvariantCulture));
						foreach (MediaStatusEntry2 mediaStatusEntry in mediaStatusEntriesArray)
						{
							// Retention is printed in a fixed day/month/year layout with
							// milliseconds and a literal "z".
							sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "  Device {0}, Retention {1:dd/MM/yyyy HH:mm:ss.fff}z{2}", mediaStatusEntry.DeviceId, mediaStatusEntry.MediaRetentionTime, Environment.NewLine);
						}
						EngineLogger.LogDebug(sb.ToString());
					}
				}
			}
			finally
			{
				running = false;
			}
		}

		/// <summary>
		/// Builds one entry per enabled device that has media, from the configured maximum
		/// retention per device id.
		/// </summary>
		private IEnumerable<MediaStatusEntry2> FindMediaStatusForDevices()
		{
			IDictionary<Guid, TimeSpan> maxRetentionTimesForDevices = ConfigurationLookupProvider.QueryDatabaseConfigurationMaxRetentionTimeDevices();

			List<MediaStatusEntry2> mediaStatusList = new List<MediaStatusEntry2>();
			// Taken once, so every device's cutoff is measured from the same instant.
			DateTime nowUtc = DateTime.UtcNow;
			foreach (KeyValuePair<Guid, TimeSpan> kv in maxRetentionTimesForDevices)
			{
				Guid deviceId = kv.Key;
				TimeSpan maxRetentionTime = kv.Value;

				// Example: now 12:00 UTC and retention 1 hour give a cutoff of 11:00; earliest
				// media at 10:30 reports 10:30, and at 11:30 reports 11:00.
				DateTime configuredMaxRetentionDevice = nowUtc - maxRetentionTime;

				// Closing mid-loop returns an empty array, dropping entries already collected.
				if (RecorderInfo.IsClosing)
					return new MediaStatusEntry2[0];

				try
				{
					IDevice device = DeviceProvider.GetDevice(deviceId);
					// Missing or disabled devices are skipped silently.
					if ((device != null) && device.Enabled)
					{
						DateTime checkEarliestMediaTime = FindTimeForDevice(device, configuredMaxRetentionDevice);
						if (checkEarliestMediaTime != DateTime.MinValue) // MinValue indicates no media is available
						{
							mediaStatusList.Add(new MediaStatusEntry2(deviceId, checkEarliestMediaTime));
						}
					}
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception e)
				{
					EngineLogger.LogDebug("CollectMediaStatus failed for device {0} {1}", deviceId, e.ToString());
				}
			}
			return mediaStatusList;
		}

		/// <summary>
		/// Returns MinValue when the reader is not connected or throws MediaStorageReaderException;
		/// other exceptions reach the caller's per-device catch.
		/// </summary>
		private static DateTime FindTimeForDevice(IDevice device, DateTime configuredMaxRetentionDevice)
		{
			DateTime checkEarliestMediaTime = DateTime.MinValue;
			try
			{
				using (IMediaStorageReader mediaStorageReader = device.BrowseMediaFactory.GetMediaStorageReader(new RequestMediaDataType[1]))
				{
					if (mediaStorageReader.Connected)
					{
						DateTime earliestMediaTime = mediaStorageReader.FindEarliestMediaTime();
						// The result is never later than the retention cutoff.
						checkEarliestMediaTime = GetEarlierDate(earliestMediaTime, configuredMaxRetentionDevice);
					}
				}
			}
			catch (MediaStorageReaderException)
			{
				// Ignore this
			}

			return checkEarliestMediaTime;
		}

		private IEnumerable<TrackStatusEntry> FindTrackStatusForSpecificTracks()
		{
			IEnumerable<Track> tracks = ConfigurationLookupProvider.FindDeviceTrackIdsWhereOnlyUseMediaAfterNeedsUpdate();

			var deviceMigrationMediaStatusEntries = new List<TrackStatusEntry>();
			foreach (Track track in tracks)
			{
				if (RecorderInfo.IsClosing)
					return new TrackStatusEntry[0];

				// Tracks with no media after their cutoff produce no entry.
				DateTime? earliestMediaTime = MediaDb.FindFirstMediaAfterTime(track.Id, track.OnlyUseMediaAfter);
				if (earliestMediaTime.HasValue)
				{
					deviceMigrationMediaStatusEntries.Add(new TrackStatusEntry(track.Id, earliestMediaTime.Value));
				}
			}
			return deviceMigrationMediaStatusEntries;
		}

		private bool IsMediaDatabaseReady()
		{
			if (MediaDb.RepairInProgress())
			{
				return false;
			}
			return MediaDb.AreAllBanksOnline();
		}

		/// <summary>
		/// On equal values a is returned, which is the same instant.
		/// </summary>
		private static DateTime GetEarlierDate(DateTime a, DateTime b)
		{
			return a > b ? b : a;
		}
	}
}

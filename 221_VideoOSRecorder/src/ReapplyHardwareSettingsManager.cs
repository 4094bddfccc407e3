/*
 * Turns this recorder's SynchronizationTime setting into the next UTC moment to reapply hardware
 * settings, or disables that schedule when the value is -1. SetConfiguration reads the full
 * configuration and UpdateConfigurationFromDiffGram reads only changed Recorders rows. Both find
 * the row for this recorder's id and then either disable the schedule or compute a time with
 * FindActualTimeToFire for the provider.
 */
using Microsoft.Extensions.Logging;

using System;
using System.Data;

using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.SharedTimeProfile;

namespace VideoOS.Recorder
{
	/// <summary>
	/// This class controls handling of the Reapply Hardware Settings functionality
	/// </summary>
	internal sealed class ReapplyHardwareSettingsManager : IReapplyHardwareSettingsManager
	{
		/// <summary>
		/// Receives every disable or reschedule decision made here.
		/// </summary>
		private IReapplyHardwareSettingsManagerProvider provider;
		private IRecorderEnvironment environment;

		private ILogger EngineLogger => environment.EngineLogger;

		/// <summary>
		/// Constructor for Reapply Hardware Settings Manager
		/// </summary>
		/// <param name="recorderEnviroment"></param>
		/// <param name="provider"></param>
		public ReapplyHardwareSettingsManager(IRecorderEnvironment recorderEnviroment, IReapplyHardwareSettingsManagerProvider provider)
		{
			environment = recorderEnviroment;
			this.provider = provider;
		}

		/// <summary>
		/// Update Config Data
		/// </summary>
		/// <param name="configurationDataSetDiff"></param>
		/// <exception cref="ArgumentNullException"></exception>
		public void UpdateConfigurationFromDiffGram(ConfigurationDataSet configurationDataSetDiff)
		{
			if(configurationDataSetDiff == null)
			{
				throw new ArgumentNullException(nameof(configurationDataSetDiff));
			}

			// GetChanges returns null when nothing changed, so the type test below fails and
			// nothing is rescheduled.
			DataTable changedDataTable = configurationDataSetDiff.Recorders.GetChanges();

			if(changedDataTable is ConfigurationDataSet.RecordersDataTable updatedRecordersTable)
			{
				ConfigurationDataSet.RecordersRow updatedRecorderRow = updatedRecordersTable.FindByIDRecorder(environment.RecorderInfo.RecorderId.ToString());

				// This recorder's row did not change, so the current schedule stays as it is.
				if(updatedRecorderRow == null)
				{
					return;
				}
				
				// -1 means the schedule is disabled, and no time is computed.
				if(updatedRecorderRow.SynchronizationTime == -1)
				{
					EngineLogger.LogInformation("ReapplyHardwareSettingsManager->UpdateConfigurationFromDiffGram received SynchronizationTime = -1, disabling re-apply hardware schedule");
					provider.DisableReapplyHardwareSettingsSchedule();
					return;
				}

				DateTime time = FindActualTimeToFire(updatedRecorderRow);
				EngineLogger.LogInformation("ReapplyHardwareSettingsManager->UpdateConfigurationFromDiffGram received new SynchronizationTime = {0}:{1} Local time", new object[2] 
				{
					time.ToLocalTime().Hour,
					time.ToLocalTime().Minute
				});

				provider.UpdatedReapplyHardwareSettingsSchedule(time);				
			}
		}

		/// <summary>
		/// SynchronizationTime counts minutes after local midnight. For example, 150 gives 02:30.
		/// If it is 14:00 now, today's 02:30 has passed, so the result is 02:30 tomorrow, converted
		/// to UTC. Only the Hours and Minutes parts are used, so 1500 minutes wraps to 01:00.
		/// </summary>
		private static DateTime FindActualTimeToFire(ConfigurationDataSet.RecordersRow recorderRow)
		{
			TimeSpan startTime = new TimeSpan(0, 0, 0);
			TimeSpan offsetTime = new TimeSpan(0, recorderRow.SynchronizationTime, 0);

			TimeSpan combinedTime = startTime.Add(offsetTime);			
			int hour = combinedTime.Hours;
			int minute = combinedTime.Minutes;

			var scheduleTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, hour, minute, 0);
			// An exact match counts as already passed, so the time moves to the next day.
			if(DateTime.Now >= scheduleTime)
			{
				scheduleTime = scheduleTime.AddDays(1);
			}
			
			// The DateTime is built from DateTime.Now parts, so it converts from local time.
			return scheduleTime.ToUniversalTime();
		}

		/// <summary>
		/// Set Config Data
		/// </summary>
		/// <param name="configurationDataSet"></param>
		/// <exception cref="ArgumentNullException"></exception>
		public void SetConfiguration(ConfigurationDataSet configurationDataSet)
		{
			if(configurationDataSet == null)
			{
				throw new ArgumentNullException(nameof(configurationDataSet));
			}

			// If this recorder has no row, the existing schedule is left untouched.
			ConfigurationDataSet.RecordersRow recorderRow = configurationDataSet.Recorders.FindByIDRecorder(environment.RecorderInfo.RecorderId.ToString());

			if(recorderRow != null)
			{
				if(recorderRow.SynchronizationTime == -1)
				{
					EngineLogger.LogInformation("ReapplyHardwareSettingsManager->SetConfiguration received SynchronizationTime = -1, disabling re-apply hardware schedule");
					provider.DisableReapplyHardwareSettingsSchedule();
					return;
				}
				
				DateTime time = FindActualTimeToFire(recorderRow);
				EngineLogger.LogInformation("ReapplyHardwareSettingsManager->SetConfiguration received new SynchronizationTime = {0}:{1} Local time", new object[2] 
				{ 
					time.ToLocalTime().Hour,
					time.ToLocalTime().Minute 
				});

				provider.UpdatedReapplyHardwareSettingsSchedule(time);				
			}
		}
	}
}

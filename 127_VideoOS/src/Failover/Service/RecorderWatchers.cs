/*
 * Keeps one RecorderWatcher per enabled recorder, keyed by recorder Id, and reconciles that set
 * with recorder and failover-server lists passed in by callers. UpdateRecorderCollection adds or
 * updates watchers for enabled recorders and removes every other watcher. UpdateFailoverCollection
 * gives the failover server list to each watcher and then republishes the watch items into
 * FailoverServiceState. Each watcher's PropertyChanged sets an interlocked flag that callers read
 * and reset. Static helpers decide whether a failed recorder has recovered, and write or delete
 * the per-recorder .failover files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.ServiceController;
using VideoOS.Diagnostics.Logging;
using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
	/// <summary>
	/// Encapsulates all RecorderWatchers that is used to manage registration of Active Recorders.
	/// </summary>
	internal sealed class RecorderWatchers
	{
		static readonly ILog Logger = LogManager.GetLogger("Watchers");

		Dictionary<Guid, RecorderWatcher> recorderWatchers = new Dictionary<Guid, RecorderWatcher>();

        /// <summary>
        /// Kept as a long so Interlocked.Read and Exchange give atomic access even on 32-bit
        /// processes.
        /// </summary>
        long isStateChanged; // 0 = false, other value = true

        /// <summary>
        /// Adds the recorder.
        /// </summary>
        /// <param name="recorder">The recorder.</param>
        public void AddRecorder(RecorderInformation recorder)
        {
            if (!recorderWatchers.ContainsKey(recorder.Id))
            {
                var recorderWatcher = new RecorderWatcher(recorder, FailoverConfig.Instance.Server.EncryptionConfiguration.Enabled);
                recorderWatcher.PropertyChanged += Watcher_PropertyChanged;
                recorderWatchers.Add(recorder.Id, recorderWatcher);

                // The state is downgraded on the RecorderInformation after the watcher was built
                // from it, and only when the recorder is first added.
                if (recorder.State == RecorderWatchState.Failover)
                    recorder.State = RecorderWatchState.PossibleFailover;
                Logger.LogInfo("Added recorder: {0}", recorder.RecorderEndPointString);
            }
            else
            {
                recorderWatchers[recorder.Id].UpdateRecorderInformation(recorder);
                Logger.LogInfo("Failover: Updated recorder information. Id: {0}", recorder.RecorderEndPointString);
            }
        }

	    public bool IsStateChanged => Interlocked.Read(ref isStateChanged) != 0;

	    /// <summary>
	    /// Atomically clears the flag and returns whether a change had happened since the previous
	    /// reset, so two callers cannot both see the same change.
	    /// </summary>
	    public bool ResetIsStateChanged()
	    {
	        return Interlocked.Exchange(ref isStateChanged, 0) != 0;
	    }

        /// <summary>
        /// Marks the state as changed when a watcher property changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void Watcher_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on any watcher sets the flag; which property changed is not
            // recorded.
            Interlocked.Exchange(ref isStateChanged, 1);
        }

		public bool RemoveRecorder(Guid id)
		{
			if (!recorderWatchers.ContainsKey(id))
                return false;

		    var matchedRecorder = recorderWatchers[id];
            Logger.LogInfo("Removed recorder: {0}", matchedRecorder.RecorderEndPointString);
		        
            // The handler is detached before Stop, so property changes raised while stopping do
            // not set the changed flag.
            matchedRecorder.PropertyChanged -= Watcher_PropertyChanged;
            matchedRecorder.Stop();
            return recorderWatchers.Remove(id);
		}

	    public void UpdateFailoverCollection(IEnumerable<FailoverServerInformation> failoverServers)
	    {
	        foreach (RecorderWatcher recorderWatcher in recorderWatchers.Values)
	        {
                Logger.LogInfo("Updating failover server for recorder. HostName:{0}", recorderWatcher.RecorderEndPointString);
	            foreach (var failoverServerInfo in failoverServers)
	            {
	                recorderWatcher.AddOrUpdateFailoverServer(failoverServerInfo);
	            }
	        }
            // Rebuilt after the failover servers are applied, because a watcher's position for
            // this failover server may have changed.
            UpdateFailoverServiceState();
	    }

		public void UpdateRecorderCollection(IEnumerable<RecorderInformation> recorders)
		{
			// The current keys are snapshotted first because AddRecorder and RemoveRecorder change
			// the dictionary during reconciliation.
			var recorderGuids = new Guid[recorderWatchers.Count];
			recorderWatchers.Keys.CopyTo(recorderGuids, 0);

			var recorderGuidsToCheck = new List<Guid>(recorderGuids);

		    Logger.LogInfo("Failover: Updating recorders.");

			// For example, with watchers for A and B and an incoming list of A enabled, B disabled
			// and C enabled, A is updated and C is added. B is removed because disabled recorders
			// are never taken off the removal list.
			foreach (var recorder in recorders)
			{
				if (recorder.Enabled)
				{
					AddRecorder(recorder);
					if (recorderGuidsToCheck.Contains(recorder.Id))
						recorderGuidsToCheck.Remove(recorder.Id);
				}
			}

			foreach (var recorderGuid in recorderGuidsToCheck)
			{
				RemoveRecorder(recorderGuid);
			}
		}

		public bool TryGetRecorder(Guid recorderId, out RecorderWatcher recorderWatcher)
		{
			return recorderWatchers.TryGetValue(recorderId, out recorderWatcher);
		}

		public bool TryGetFailedRecorder(out RecorderWatcher failedRecorder)
		{
            Logger.LogDebug("Failover: Checking recorders in watchers collection.");

            // Dictionary order is unspecified, so when several match, any one may be returned. A
            // match must list this failover server, be in Failover state and not already be
            // InFailover.
            var foundRecorder = recorderWatchers.Values.FirstOrDefault(
					w => w.FailoverPosition(FailoverConfig.Instance.Failover.Guid) != -1
							&& w.State == RecorderWatchState.Failover
							&& !w.RecorderInformation.InFailover);

            if (foundRecorder != null)
            {
                failedRecorder = foundRecorder;
                Logger.LogInfo("Recorder might be faulty. HostName:{0}", foundRecorder.RecorderEndPointString);
                return true;
		    }

		    failedRecorder = null;
			return false;
		}

		public static bool HasRecorderRecovered(RecorderWatcher failedRecorder)
		{
            Logger.LogDebug("Checking if recovered from failover.");
			var recorderState = failedRecorder.State;
			// Watching always counts as recovered. Connecting counts only when the watcher also
			// reports an SSL or authorization error.
			if (recorderState == RecorderWatchState.Watching ||
					((failedRecorder.HasSslError || failedRecorder.HasAuthorizationError) &&
						recorderState == RecorderWatchState.Connecting))
			{
                Logger.LogInfo("Recorder has seemed to come back. HostName:{0}", failedRecorder.RecorderEndPointString);
                return true;
			}

            return false;
		}

        /// <summary>
        /// Creates the failover file.
        /// </summary>
        /// <param name="watcher">The watcher.</param>
        public static void CreateFailoverFile(RecorderWatcher watcher)
        {
            // One file per recorder, named by its Id with a ".failover" extension in the failover
            // server's common application data folder.
            string failoverFileName = Path.Combine(OemResources.Instance.FailoverServer.CommonApplicationDataFolder, $"{watcher.RecorderInformation.Id}.failover");

            if (File.Exists(failoverFileName))
                File.Delete(failoverFileName);

            using (var failoverFileStream = File.Open(failoverFileName, FileMode.Create))
            {
                var binaryFormatter = new BinaryFormatter();
                // The recorder information is written with BinaryFormatter, so RecorderInformation
                // must be serializable.
                binaryFormatter.Serialize(failoverFileStream, watcher.RecorderInformation);
            }
        }

		/// <summary>
		/// Removes all failover files.
		/// </summary>
		public static void RemoveAllFailoverFiles()
		{
			// Deletes every *.failover file in the folder; a missing folder is not an error.
			if (Directory.Exists(OemResources.Instance.FailoverServer.CommonApplicationDataFolder))
			{
				var di = new DirectoryInfo(OemResources.Instance.FailoverServer.CommonApplicationDataFolder);
				foreach (var fi in di.GetFiles("*.failover"))
				{
					fi.Delete();
				}
			}
		}

		public void Close()
		{
			StopAll();
			recorderWatchers.Clear();
		}

		/// <summary>
		/// Stops all watchers.
		/// </summary>
		public void StopAll()
		{
			foreach (var recorder in recorderWatchers.Values)
			{
				recorder.Stop();
			}

            Logger.LogInfo("All watchers has been stopped");
        }

		/// <summary>
		/// True when at least one watcher reports IsAlive; an empty set gives false.
		/// </summary>
		public bool HasActiveWatchers => recorderWatchers.Any(w => w.Value.IsAlive);

	    public void UpdateFailoverServerStatus(FailoverServerStatusEventArgs args)
	    {
	        foreach (var recorderWatcher in recorderWatchers.Values)
	        {
	            recorderWatcher.UpdateFailoverServerStatus(args);
	        }
	    }

	    /// <summary>
	    /// Combines flags: a watcher with both errors yields SslCommunication | Authorization, and
	    /// one with neither yields None.
	    /// </summary>
	    static RecorderWatchItemErrors GetRecorderWatcherErrors(RecorderWatcher recorderWatcher)
	    {
	        RecorderWatchItemErrors errors = RecorderWatchItemErrors.None;

            if (recorderWatcher.HasSslError)
	            errors |= RecorderWatchItemErrors.SslCommunication;

	        if (recorderWatcher.HasAuthorizationError)
	            errors |= RecorderWatchItemErrors.Authorization;

            return errors;
	    }

        void UpdateFailoverServiceState()
        {
            // Replaces the whole array. It holds only recorders that list this failover server,
            // each with its position for this server and its current error flags.
            FailoverServiceState.Instance.State.RecorderWatchItems =
                recorderWatchers
                .Values
                .Where(rw => rw.FailoverPosition(FailoverConfig.Instance.Failover.Guid) != -1)
                .Select(rw => new RecorderWatchItem(rw.RecorderInformation.Id, rw.RecorderInformation.RecorderEndPointString, rw.FailoverPosition(FailoverConfig.Instance.Failover.Guid), GetRecorderWatcherErrors(rw)))
                .ToArray();
        }
    }
}

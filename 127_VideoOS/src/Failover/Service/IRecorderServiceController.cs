/*
 * Contract for starting, stopping and checking a recorder service; start takes a RecorderWatcher,
 * and another watcher is returned for an already running service.
 */
using System.ServiceProcess;

using VideoOS.Recorder;

namespace VideoOS.Failover.Service
{
	internal interface IRecorderServiceController
	{
		bool TryStartService(RecorderWatcher recorderWatcher);
		bool TryStopService();

		bool IsServiceRunning();
		bool IsServiceStopped();

		bool GetWatcherForRunningService(out RecorderWatcher activeRecorderWatcher);
	}
}

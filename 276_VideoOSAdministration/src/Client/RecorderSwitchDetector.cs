using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Interfaces;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Administration.Client
{
  /// <summary>
  /// Detect recorders has been switched and fire event
  /// </summary>
  public sealed class RecorderSwitchDetector
  {
    #region private vars
    private RecorderSwitchEventHandler _recorderSwitchEventHandlerDelegate;
    /// <summary>
    /// This is just after the earliest SQL datetime, so the first query returns all changes.
    /// </summary>
    private static DateTime _minSqlDate = new DateTime(1754, 1, 1, 12, 0, 0);
    private object _eventSubscribeSync = new object();
    private DateTime _lastQueryTime = _minSqlDate;
    private const int _timerStartupDelay = 10000;
    private const int _timerFireFrequency = 10000;
    private CancellationTokenSource _stopCheckSource = new CancellationTokenSource();
    private IServerProxyManager _serverProxyServiceClientManager;
    private IConnectionInfo _connectionInfo;
    #endregion

    #region Public event

    // define the handler signature for a RecorderSwitch-event
    public delegate void RecorderSwitchEventHandler(object source, Guid recorderId);

    // define the RecorderSwitch-event
    public event RecorderSwitchEventHandler RecorderSwitchEvent
    {
      add
      {
        lock (_eventSubscribeSync)
        {
          _recorderSwitchEventHandlerDelegate += value;
        }
      }
      remove
      {
        lock (_eventSubscribeSync)
        {
          _recorderSwitchEventHandlerDelegate -= value;
        }
      }
    }
    
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="RecorderSwitchDetector"/> class.
    /// </summary>
    public RecorderSwitchDetector(IConnectionInfo connectionInfo)
    {
      _connectionInfo = connectionInfo;
      // create an offline manager which uses cached tokens (Note that cached tokens may not be valid/working)
      IServerProxyManagerFactory serverProxyManagerFactory = ServiceContainer.Instance.GetRequiredService<IServerProxyManagerFactory>();
      _serverProxyServiceClientManager = serverProxyManagerFactory.CreateProxyUsingLocalTokenCache(connectionInfo);

      // The first check runs 10 seconds after construction, on a background thread.
      CheckSwitchedRecordersAsync(_stopCheckSource.Token, _timerStartupDelay);
    }

    public void Stop()
    {
      // Cancel before disposing so a pending sleep ends without starting another query.
      _stopCheckSource.Cancel();
      ((IDisposable)_serverProxyServiceClientManager).Dispose();
      _serverProxyServiceClientManager = null;
    }

    private static void SwitchRecorder(Guid recorderId, RecorderInfo activeRecorderInfo)
    {
      Uri uri = new Uri(activeRecorderInfo.WebServerUri);

      // update live-stream
      StaticApp.App.LiveStream.SwitchRecorder(recorderId, uri);
      // update 'current' recorder proxy
      RecorderApiProxy proxy = StaticApp.App.RecorderApiProxies[recorderId];
      // A recorder with no command proxy still gets its live stream and configuration updated.
      proxy?.ReplaceCommandServiceUri(uri);
      // update configuration
      Recorder recorder = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[recorderId];
      // A recorder missing from the offline configuration is skipped here without an error.
      if(recorder != null)
        recorder.ActiveServiceId = activeRecorderInfo.ServiceId;
    }

    /// <summary>
    /// Check switched recorders
    /// </summary>
    private void CheckSwitchedRecordersAsync(CancellationToken stopToken, int delay)
    {
      // LongRunning gives the sleeping loop its own thread instead of blocking a pool thread for
      // the whole delay.
      Task.Factory.StartNew(() =>
                                {
                                  Thread.Sleep(delay);
                                  if (!stopToken.IsCancellationRequested) 
                                    CheckSwitchedRecorders(stopToken);
                                }
                            , TaskCreationOptions.LongRunning).ContinueWith(t =>
                                {
                                  switch (t.Status)
                                  {
                                    case TaskStatus.Canceled:
                                      // Not really anything to do, because the task was cancelled
                                      return;
                                    case TaskStatus.Faulted:
                                      // Error is ignored, no dialog is shown since the user cannot really handle this error.
                                      string.Format(CultureInfo.InvariantCulture, "RecorderSwitchDetector: Error getting configuration changes, ignoring it. {0}", t.Exception.InnerException.Message);
                                      break;
                                  }
                                  // Every pass reschedules itself, even after a fault, so polling
                                  // runs every 10 seconds until Stop cancels the token.
                                  if (!stopToken.IsCancellationRequested) 
                                    CheckSwitchedRecordersAsync(stopToken, _timerFireFrequency);
                                  });
    }

    private void CheckSwitchedRecorders(CancellationToken stopToken)
    {
      Change[] changes = _serverProxyServiceClientManager.QueryChanges(_lastQueryTime);
      if (changes != null)
      {
        foreach (Change change in changes)
        {
          // Checked before each change so Stop ends a long list early without touching further
          // recorders.
          if (stopToken.IsCancellationRequested) 
            return;
          if (change.ChangeType.Recorder)
          {
            // A change Id that is not a GUID throws here. That faults this pass only, and the next
            // pass still runs.
            Guid recorderId = new Guid(change.Id);
            // Query the VMS
            RecorderInfo recorderInfo = _serverProxyServiceClientManager.QueryRecorderInfo(recorderId, _connectionInfo.ServerAddress.ToString());
            if (stopToken.IsCancellationRequested) 
              return;
            if (recorderInfo != null)
            {
              // The current URI is reduced to scheme, host and port, and the comparison ignores
              // case. A recorder with no live-stream URI gives an empty string, so any reported
              // URI counts as a switch.
              if (!GetCurrentRecorderUri(recorderId).Equals(recorderInfo.WebServerUri,StringComparison.OrdinalIgnoreCase))
              {
                // The recorder has either a new IP address or is running on a new machine, replace command service and live stream
                SwitchRecorder(recorderId, recorderInfo);
                // The event fires only after the live stream, proxy and configuration point to the
                // new address.
                FireSwitchedEvent(recorderId);
              }
            }
          }
          // Advance the watermark past every change seen, not just recorder changes, so the next
          // query returns only newer ones. A cancelled pass returns before advancing, so the
          // changes it skipped are queried again.
          if (change.Time > _lastQueryTime)
            _lastQueryTime = change.Time;
        }
      }
    }

    private static string GetCurrentRecorderUri(Guid recorderId)
    {
      Uri uri = StaticApp.App.LiveStream.GetRecorderUri(recorderId);
      if (uri != null)
      {
        UriBuilder ub = new UriBuilder(uri.Scheme, uri.Host, uri.Port);
        return ub.Uri.AbsoluteUri;
      }
      return string.Empty;
    }

    public bool HasRecorderSwitchEventHandler()
    {
      lock (_eventSubscribeSync)
      {
        if (_recorderSwitchEventHandlerDelegate != null)
          return true;
      }
      return false;
    }
    
    /// <summary>
    ///   Fire the RecorderSwitch event when a recorder switch is detected.
    /// </summary>
    private void FireSwitchedEvent(Guid recorderId)
    {
      RecorderSwitchEventHandler recorderSwitchEvent = null;

      lock (_eventSubscribeSync)
      {
        // Copy the delegate under the lock so a concurrent add or remove cannot change it while it
        // is being invoked.
        recorderSwitchEvent = _recorderSwitchEventHandlerDelegate;
      }

      // We fire the event outside the lock, to avoid deadlock if the event
      // subscriber is a suspect to deadlock.
      if (recorderSwitchEvent != null)
        recorderSwitchEvent(this, recorderId);
    }
  }
}

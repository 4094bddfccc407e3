/*
 * Runs only in the service environment: it builds listeners, a data store, a receiver and a
 * sender, then turns them on or off whenever the platform reports a configuration change for this
 * plugin. The change handler checks the license with retries and reads the Enabled setting, then
 * blocks on SetCUDA. SetCUDA uses an interlocked flag, so components start only when the flag
 * moves from stopped to started and stop only when it moves back. On start, the database is
 * initialised first, then the event listener, sender, state listener and receiver are started, and
 * the action manager last, which makes its action definition available.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.Database;
using VideoOS.CUDAPlugin.MessageHandlers;
using VideoOS.Platform;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;

namespace VideoOS.CUDAPlugin
{
    public class CUDABackgroundPlugin : BackgroundPlugin, IDisposable
    {
        private List<EnvironmentType> _environments = new List<EnvironmentType> { EnvironmentType.Service };
        private IConfiguration _configuration = new Configuration();
        private ICUDASourceMessageFactory _sourceMessageFactory = new CUDASourceMessageFactory();
        private EventListener _eventListener;
        private StateListener _stateListener;
        private CUDASender _cudaSender;
        private CUDADataReceiver _cudaDataReceiver;
        private CUDAActionManager _actionManager;
        private object _pluginChangedReceiver;
        private bool _disposed;
        /// <summary>
        /// 0 means stopped and 1 means started; it is changed only through Interlocked.Exchange in
        /// IsStarted and IsStopped.
        /// </summary>
        private int _started = 0;
        private ICUDADatabaseManager _databaseManager;
        private CudaData _cudaData;
        private CancellationTokenSource _cancellationTokenSource;

        public CUDABackgroundPlugin(CUDAActionManager actionManager)
        {
            // In other environments the constructor returns early, so every field without an
            // initializer stays null and the handler is never registered; the null-conditional
            // calls in Close and Dispose then do nothing.
            if (EnvironmentManager.Instance.EnvironmentType != EnvironmentType.Service)
            {
                return;
            }

            EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "Plugin Construction.");
            Logger logger = new Logger();
            _actionManager = actionManager;

            _cancellationTokenSource = new CancellationTokenSource();
            _databaseManager = new CUDADatabaseManager();

            _eventListener = new EventListener();
            _stateListener = new StateListener(logger);
            _cudaData = new CudaData(logger, _databaseManager, _sourceMessageFactory);
            _cudaDataReceiver = new CUDADataReceiver(new ItemProvider(), logger, _cudaData, _sourceMessageFactory);
            _cudaSender = new CUDASender(_cudaData, new CUDAClientFactory(), new CUDATimerFactory(), logger);

            // Turns on configuration-change notifications; the receiver registered next filters
            // for ConfigurationChangedIndication messages, and its handle is kept in
            // _pluginChangedReceiver.
            EnvironmentManager.Instance.EnableConfigurationChangedService = true;
            _pluginChangedReceiver =
                EnvironmentManager.Instance.RegisterReceiver(PluginConfigChangedHandler, new MessageIdFilter("Server.ConfigurationChangedIndication"));
        }

        /// <summary>
        /// Gets the ID of the plugin.
        /// </summary>
        /// <value>The ID of the plugin.</value>
        public override Guid Id => CUDAPluginDefinition.PluginBackgroundId;

        /// <summary>
        /// Gets the name of the plugin.
        /// </summary>
        /// <value>The name of the plugin.</value>
        public override string Name => "CUDA background plugin";

        public override List<EnvironmentType> TargetEnvironments => _environments;

        /// <summary>
        /// Called after the plugin has been loaded.
        /// </summary>
        public override void Init()
        {
            EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "Plugin init.");
        }

        /// <summary>
        /// Called when the plugin should close
        /// </summary>
        public override void Close()
        {
            EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "Plugin closing.");

            _eventListener?.Close();
            _stateListener?.Close();
            _cudaSender?.Close();
            _cudaDataReceiver?.Close();
            // Cancelling the token aborts a pending license retry or database initialisation that
            // uses it.
            _cancellationTokenSource?.Cancel();
        }

        private object PluginConfigChangedHandler(Message message, FQID destination, FQID sender)
        {
            // Only changes whose related item Kind equals this plugin's definition id are handled;
            // messages with no RelatedFQID or another Kind are ignored, and null is always
            // returned.
            if (message.RelatedFQID != null && message.RelatedFQID.Kind == CUDAPluginDefinition.PluginDefinitionId)
            {
                EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "Plugin configuration change received.");

                bool licensed = EnvironmentProvider.GetIsLicensedWithRetry(_cancellationTokenSource.Token);
                EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", 
                    string.Format(CultureInfo.InvariantCulture, "License information. {0}", licensed ? "Feature is licensed." : "Feature is not licensed."));
                EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin",
                    string.Format(CultureInfo.InvariantCulture, "Configuration information. {0}", _configuration.Enabled ? "Feature is enabled." : "Feature is not enabled.")); 

                // Wait blocks the message handler until starting or stopping has finished,
                // including the asynchronous database initialisation.
                SetCUDA(licensed).Wait();
            }
            return null;
        }

        private async Task SetCUDA(bool isLicensed)
        {
            if (_configuration.Enabled && isLicensed)
            {
                // IsStopped sets the flag to 1 and returns true only if it was 0. Example: with
                // the flag at 0, Exchange returns 0 and the components start; a second enabled and
                // licensed change returns 1, so nothing restarts.
                if (IsStopped())
                {
                    try
                    {
                        await _databaseManager.InitAsync(_cancellationTokenSource.Token);
                    }
                    catch (OperationCanceledException)
                    {
                        EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "Database initialisation is cancelled. Closing down");
                        // Returns without starting any component.
                        return;
                    }

                    _eventListener.Start();
                    _cudaSender.Start();
                    _stateListener.Start();
                    // The receiver subscribes to the state, event and action observables, which
                    // are created by the listeners and action manager built in the constructor.
                    _cudaDataReceiver.Start(_stateListener.StateObservable, _eventListener.EventObservable, _actionManager.ActionObservable);
                    _actionManager.Start();

                    EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "CUDA support started");
                }
                return;
            }

            // Reached when the feature is disabled or unlicensed; IsStarted resets the flag to 0
            // and returns true only if it was 1, so stopping runs once per started period.
            if (IsStarted())
            {
                _eventListener.Stop();
                _stateListener.Stop();
                _cudaSender.Stop();
                _cudaDataReceiver.Stop();
                _actionManager.Stop();

                EnvironmentManager.Instance.Log(false, "CUDABackgroundPlugin", "CUDA support stopped");
                // After stopping, the sending time and interval are set to the largest values
                // DateTime and TimeSpan can hold.
                _configuration.SendingInformation = new CUDASendingInformation { SendingTime = DateTime.MaxValue, SendingInterval = TimeSpan.MaxValue };
            }
        }

        private bool IsStarted()
        {
            return (Interlocked.Exchange(ref _started, 0) == 1);
        }

        private bool IsStopped()
        {
            return (Interlocked.Exchange(ref _started, 1) == 0);
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _eventListener?.Dispose();
                    _eventListener = null;
                    _cudaSender?.Dispose();
                    _cudaSender = null;
                    _cudaDataReceiver?.Dispose();
                    _cudaDataReceiver = null;
                    // Any pending work on the token is cancelled before the source is disposed and
                    // the field cleared.
                    _cancellationTokenSource?.Cancel();
                    _cancellationTokenSource?.Dispose();
                    _cancellationTokenSource = null;
                    _cudaData?.Dispose();
                    _cudaData = null;
               
                    _disposed = true;
                }
            }
        }
        #endregion
    }
}

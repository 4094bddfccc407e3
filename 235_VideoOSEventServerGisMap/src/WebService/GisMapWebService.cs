/*
 * Hosts the smart map web service. The constructor registers seven command contracts with the
 * IServiceHostProvider, each with a factory that builds the command from the shared service
 * container and performance counter. Open and Close then start and stop the host and commands
 * through InitControl. While open, the instance hooks the static serialization and deserialization
 * failure callbacks on ParamsRespBase so that such failures reach the file logger, and it unhooks
 * them on Close; Dispose disposes the host provider.
 */
using System;
using System.Globalization;
using System.ServiceModel;
using VideoOS.EventServer.GisMap.Extensions;
using VideoOS.EventServer.GisMap.Services.Clustering;
using VideoOS.GisMapSharedData.DataContracts;
using VideoOS.Utilities.Workflow;
using IPerformanceCounter = VideoOS.EventServer.Common.Domain.Diagnostics.IPerformanceCounter;

namespace VideoOS.EventServer.GisMap.WebService
{
    public class GisMapWebService : IDisposable
    {
        private readonly IServiceContainer _serviceContainer;
        private readonly IServiceHostProvider _serviceHostProvider;
        /// <summary>
        /// Open and Close do not run their work directly; each hands its action and an
        /// error-logging callback to this object.
        /// </summary>
        private readonly InitControl _initControl;
        /// <summary>
        /// Guards Dispose so the host provider is disposed at most once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// Only the container and host provider are checked up front; mapRequestsPerSec and
        /// drarivelItemClusteringService are not checked here and are only captured by the
        /// factories.
        /// </summary>
        public GisMapWebService(IServiceContainer serviceContainer, IServiceHostProvider serviceHostProvider, IPerformanceCounter mapRequestsPerSec, IDrarivelItemClusteringService drarivelItemClusteringService)
        {
            serviceContainer.ValidateNotNull(nameof(serviceContainer));
            serviceHostProvider.ValidateNotNull(nameof(serviceHostProvider));

            _serviceContainer = serviceContainer;
            _serviceHostProvider = serviceHostProvider;
            _initControl = new InitControl(this);

            // Each registration passes a factory lambda rather than an instance; the lambdas
            // capture the constructor arguments, so every command they build shares the same
            // service container and counter.
            _serviceHostProvider.CreateCommand(
                typeof(IGisMapCommand),
                () => new GisMapCommand(serviceContainer, mapRequestsPerSec),
                "GisMapService",
                WSMessageEncoding.Text);

            _serviceHostProvider.CreateCommand(
                typeof(IGisLayerCommand),
                () => new GisLayerCommand(serviceContainer, mapRequestsPerSec),
                "GisLayerService",
                WSMessageEncoding.Text);

            _serviceHostProvider.CreateCommand(
                typeof(IGisItemCommand),
                () => new GisItemCommand(serviceContainer, mapRequestsPerSec),
                "GisItemService",
                WSMessageEncoding.Text);

            _serviceHostProvider.CreateCommand(
                typeof(IGisNotificationCommand),
                () => new GisNotificationCommand(serviceContainer, mapRequestsPerSec),
                "GisNotificationService",
                WSMessageEncoding.Text);

            // The repository service is the only one registered with MTOM encoding, which carries
            // binary payloads more compactly than Text; the other six use Text.
            _serviceHostProvider.CreateCommand(
                typeof(IGisRepositoryCommand),
                () => new GisRepositoryCommand(serviceContainer, mapRequestsPerSec),
                "GisRepositoryService",
                WSMessageEncoding.Mtom);

            _serviceHostProvider.CreateCommand(
                typeof(IGisBuildingCommand),
                () => new GisBuildingCommand(serviceContainer, mapRequestsPerSec),
                "GisBuildingService",
                WSMessageEncoding.Text);

            // GisDrarivelItemCommand is the only command that also receives
            // drarivelItemClusteringService.
            _serviceHostProvider.CreateCommand(
                typeof(IGisDrarivelItemCommand),
                () => new GisDrarivelItemCommand(serviceContainer, mapRequestsPerSec, drarivelItemClusteringService),
                "GisDrarivelItemService",
                WSMessageEncoding.Text);
        }

        public void Open()
        {
            _initControl.Init(
                () =>
                {
                    // Callbacks are hooked before the commands and host open, so failures while
                    // the first requests are handled are already logged. An
                    // AddressAccessDeniedException is logged and swallowed, so Open returns
                    // normally; any other exception propagates out of this block.
                    try
                    {
                        SubscribeCustomSerializationFailure();

                        _serviceHostProvider.OpenCommands();
                        _serviceHostProvider.Open();

                        LogInfo("Smart map web service started.");
                    }
                    catch (AddressAccessDeniedException exception)
                    {
                        LogError(exception, "Error starting smart map web service with message: {0}", exception.Message);
                    }
                },
                msg => LogError(msg));
        }

        public void Close()
        {
            _initControl.Close(
                () =>
                {
                    // Shutdown reverses the order of Open: the host first, then the commands, and
                    // the callbacks are released last so that failures while closing can still be
                    // logged.
                    _serviceHostProvider.Close();
                    _serviceHostProvider.CloseCommands();

                    UnsubscribeCustomSerializationFailure();

                    LogInfo("Smart map web service stopped.");
                },
                msg => LogError(msg));
        }

        private void SubscribeCustomSerializationFailure()
        {
            // ValidateDelegateNull throws if a callback is already set, so a second open instance,
            // or a second subscription without Close, fails instead of silently replacing the
            // existing handler.
            ValidateDelegateNull(ParamsRespBase.OnCustomSerializationFailure, nameof(ParamsRespBase.OnCustomSerializationFailure));
            ParamsRespBase.OnCustomSerializationFailure = OnCustomSerializationFailure;

            ValidateDelegateNull(ParamsRespBase.OnCustomDeserializationFailure, nameof(ParamsRespBase.OnCustomDeserializationFailure));
            ParamsRespBase.OnCustomDeserializationFailure = OnCustomDeserializationFailure;
        }

        private void UnsubscribeCustomSerializationFailure()
        {
            // Delegates built from a method group compare equal only when target and method match,
            // so a callback installed by another instance is left in place and only this
            // instance's own handler is cleared.
            if (ParamsRespBase.OnCustomSerializationFailure == OnCustomSerializationFailure)
            {
                ParamsRespBase.OnCustomSerializationFailure = null;
            }

            if (ParamsRespBase.OnCustomDeserializationFailure == OnCustomDeserializationFailure)
            {
                ParamsRespBase.OnCustomDeserializationFailure = null;
            }
        }

        private static void ValidateDelegateNull(Action<ParamsRespBase, Exception> delegateValue, string name)
        {
            if (delegateValue != null)
            {
                throw new InvalidOperationException(Format("{0} is already set", name));
            }
        }

        private void OnCustomSerializationFailure(ParamsRespBase sender, Exception error)
        {
            // The logged class name comes from sender.GetType(), so it names the concrete contract
            // class whose custom serialization failed, not ParamsRespBase.
            LogError(error, "Exception in smart map web service during custom serialization of class \"{0}\" with message: {1}", sender.GetType().Name, error.Message);
        }

        private void OnCustomDeserializationFailure(ParamsRespBase sender, Exception error)
        {
            LogError(error, "Exception in smart map web service during custom deserialization of class \"{0}\" with message: {1}", sender.GetType().Name, error.Message);
        }

        private void LogInfo(string formattedString, params object[] args)
        {
            _serviceContainer.FileLogger.Info(this, Format(formattedString, args));
        }

        private void LogError(string formattedString, params object[] args)
        {
            _serviceContainer.FileLogger.Error(this, Format(formattedString, args));
        }

        private void LogError(Exception exception, string formattedString, params object[] args)
        {
            _serviceContainer.FileLogger.Error(this, Format(formattedString, args), exception);
        }

        /// <summary>
        /// Invariant culture keeps numbers in log lines the same whatever the server locale.
        /// </summary>
        private static string Format(string formattedString, params object[] args) => string.Format(CultureInfo.InvariantCulture, formattedString, args);

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is released; the flag is set before the provider is
            // disposed, so a repeated call does nothing even if the first one throws.
            if (!_disposed && disposing)
            {
                _disposed = true;

                _serviceHostProvider.Dispose();
            }
        }

        public void Dispose()
        {
            // Runs the managed cleanup, then SuppressFinalize tells the runtime no finalizer needs
            // to run, following the standard dispose pattern for subclasses.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

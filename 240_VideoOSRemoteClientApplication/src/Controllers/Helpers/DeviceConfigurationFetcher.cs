using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.Extensions.Logging;

using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Common.Utils;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;

using ConfigurationInfo = VideoOS.Common.Proxy.Server.WCF.ConfigurationInfo;
using Stream = System.IO.Stream;

// ReSharper disable once CheckNamespace
namespace VideoOS.RemoteClient.Application.Controllers.Helpers
{
    /// <summary>
    /// Helper class for fetching device configuration from cache or server.
    /// </summary>
    public class DeviceConfigurationFetcher
    {
        private readonly ILogger _logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client");

        private readonly string CacheFolderName = "Cache";
        private readonly string DeviceCacheName = "DeviceCfg";
        private readonly string ClientMessageId = "CachedDeviceConfigurationIsReady";
        private readonly IControllerManager _controllerManager;

        /// <summary>
        /// When true, the cache file holds the user-protected text. When false, it holds the plain
        /// serializer XML.
        /// </summary>
        private readonly bool UseEncryption = true; //TestSetting

        private readonly DataContractSerializer _configurationInfoSerializer = new DataContractSerializer(typeof(ConfigurationInfo));

        /// <summary>
        /// Set when the server configuration differs from the cached one. LoggedInAndReady reads
        /// and resets it to decide whether to show the reload message.
        /// </summary>
        private bool _newConfigurationLoadedFromServer = false;
        /// <summary>
        /// Written by login-state events and read on the fetch path.
        /// </summary>
        private volatile bool _applicationIsLoaded = false;

        /// <summary>
        /// Actions queued before login completes. LoggedInAndReady runs them once and then empties
        /// the list.
        /// </summary>
        private readonly List<Func<CancellationToken, Task>> _actionsToPerformWhenApplicationIsLoaded = new List<Func<CancellationToken, Task>>();
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceConfigurationFetcher(IControllerManager controllerManager)
        {
            _controllerManager = controllerManager;
            _controllerManager.ApplicationController.LoggedInAndReadyEvent += LoggedInAndReady;
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationControllerOnLoginStateChangedEvent;
        }

        private void ApplicationControllerOnLoginStateChangedEvent(object sender, LoginStateChangedEventArgs loginStateChangedEventArgs)
        {
            // On logout, deferred work stops being run immediately and the running batch is
            // cancelled. The field is cleared before Cancel, so the source is not cancelled twice.
            if (loginStateChangedEventArgs.LoggedIn == false)
            {
                _applicationIsLoaded = false;
                var tmpCancellationTokenSource = _cancellationTokenSource;
                if (tmpCancellationTokenSource != null)
                {
                    _cancellationTokenSource = null;
                    tmpCancellationTokenSource.Cancel(); // cancel tasks in LoggedInAndReady
                }
            }
            else
                _applicationIsLoaded = true;
        }

        /// <summary>
        /// When loaded, the action's own task is returned. Otherwise the action is queued and a
        /// completed task is returned, so awaiting this does not wait for the action.
        /// </summary>
        private Task ExecuteWhenApplicationIsReadyAsync(Func<CancellationToken, Task> action, CancellationToken cancellationToken)
        {
            if (_applicationIsLoaded)
                return action(cancellationToken);

            lock (_actionsToPerformWhenApplicationIsLoaded)
                _actionsToPerformWhenApplicationIsLoaded.Add(action);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetch configuration (public method).
        /// </summary>
        public async Task<IConfigurationInfo> FetchDeviceConfigurationAsync(ILoginSettings logOnSettings, Func<CancellationToken, Task<IConfigurationInfo>> configurationFetcherFunc, IServerInfo serverInfo, ApplicationController.FetchType fetchType, CancellationToken cancellationToken)
        {
            // A local server gets an empty file name. File.Exists is then false, the cache is
            // skipped, and the server fetch below is used.
            var filename = GetCachePathFileName(logOnSettings, serverInfo);
            if (ClientApplicationConfiguration.Login_UseDeviceConfigurationCache && 
                File.Exists(filename) &&
                fetchType != ApplicationController.FetchType.OnlyServer)
            {
                _logger.LogDebug("Loading from device cache: {FileName}", filename);
                using (var fs = File.Open(filename, FileMode.Open))
                {
                    try
                    {
                        // With encryption on, the decrypted text is returned. Otherwise the string
                        // is empty, and it is rebuilt below so there is text to compare against.
                        var (configurationInfoCache, configurationInfoCacheStr) = await LoadFromCacheAsync(logOnSettings.UserName, fs, filename).ConfigureAwait(false);

                        if (string.IsNullOrWhiteSpace(configurationInfoCacheStr))
                        {
                            configurationInfoCacheStr = await SerializeToString(configurationInfoCache).ConfigureAwait(false);
                        }

                        if (fetchType != ApplicationController.FetchType.OnlyCache)
                        {
                            // The cached configuration is returned at once. The server refresh is
                            // deferred until after login, and it rewrites the cache only when the
                            // serialized text differs.
                            try
                            {
                                await ExecuteWhenApplicationIsReadyAsync(async ct =>
                                {
                                    var configInfo = await configurationFetcherFunc(ct).ConfigureAwait(false);
                                    // Recorders are sorted by RecorderId before serializing. Without
                                    // this, the same recorders in a different order would count as a
                                    // change.
                                    Array.Sort(configInfo.Recorders, (x, y) => x.RecorderId.CompareTo(y.RecorderId));
                                    var configInfoSerialized = await SerializeToString(configInfo).ConfigureAwait(false);

                                    if (!configurationInfoCacheStr.Equals(configInfoSerialized))
                                    {
                                        _newConfigurationLoadedFromServer = true;
                                        await SaveToCacheAsync(logOnSettings.UserName, configInfoSerialized, filename, ct).ConfigureAwait(false);
                                    }
                                }, cancellationToken).ConfigureAwait(false);
                            }
                            catch (Exception e) when (!(e is OperationCanceledException))
                            {
                                // A failed server refresh keeps the cached configuration.
                                _logger.LogError("DeviceConfigurationFetcher - Unable to refresh ConfigurationInfo from server. Message: {Exception}", e);
                            }
                        }

                        return configurationInfoCache;
                    }
                    catch (Exception e)
                    {
                        // Any failure reading the cache is logged, and execution falls through to
                        // fetching from the server.
                        _logger.LogError("DeviceConfigurationCacheHelper - Unable to deserialize ConfigurationInfo from file. Message: {Exception}", e);
                    }
                }
            }

            // Reached when the cache is disabled, missing, bypassed by OnlyServer, or unreadable.
            var configInfo = await configurationFetcherFunc(cancellationToken).ConfigureAwait(false);
            Array.Sort(configInfo.Recorders, (x, y) => x.RecorderId.CompareTo(y.RecorderId));
            if (ClientApplicationConfiguration.Login_UseDeviceConfigurationCache)
            {
                var configInfoSerialized = await SerializeToString(configInfo).ConfigureAwait(false);
                // Writing the cache waits until the application is logged in and loaded.
                await ExecuteWhenApplicationIsReadyAsync(async ct => await SaveToCacheAsync(logOnSettings.UserName, configInfoSerialized, filename, ct).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
            }

            return configInfo;
        }

        private async Task<(IConfigurationInfo, string)> LoadFromCacheAsync(string userName, FileStream fs, string filename)
        {
            var configurationInfoCacheStr = string.Empty;
            ConfigurationInfo configurationInfoCache;

            if (UseEncryption)
            {
                using (StreamReader sr = new StreamReader(fs))
                {
                    var encryptedString = await sr.ReadToEndAsync().ConfigureAwait(false);
                    // The user name passed here must match the one passed to Protect in
                    // SaveToCacheAsync.
                    configurationInfoCacheStr = DataProtectionUtility.Unprotect(encryptedString, userName);

                    using (Stream stream = await ToStream(configurationInfoCacheStr))
                    {
                        configurationInfoCache = _configurationInfoSerializer.ReadObject(stream) as ConfigurationInfo;
                    }
                }
            }
            else
            {
                configurationInfoCache = _configurationInfoSerializer.ReadObject(fs) as ConfigurationInfo;
            }
            return (configurationInfoCache, configurationInfoCacheStr);
        }

        private async Task<Stream> ToStream(string text)
        {
            var stream = new MemoryStream();
            // The writer is not disposed because disposing it would close the stream. Flush pushes
            // its buffered text into the stream before rewinding.
            var writer = new StreamWriter(stream);
            await writer.WriteAsync(text).ConfigureAwait(false);
            writer.Flush();
            stream.Position = 0;
            return stream;
        }

        private async Task SaveToCacheAsync(string userName, string configInfoSerializedStr, string fileName, CancellationToken cancellationToken)
        {
            var configInfoSerializedStrToBeSaved = configInfoSerializedStr;
            // Empty or whitespace text is written unprotected.
            if (UseEncryption && !string.IsNullOrWhiteSpace(configInfoSerializedStr))
            {
                configInfoSerializedStrToBeSaved = DataProtectionUtility.Protect(configInfoSerializedStr, userName);
            }

            var fi = new FileInfo(fileName);
            // Creates the Cache folder on the first save.
            if (fi.Directory != null && !fi.Exists)
                fi.Directory.Create();
            if (fi.Exists)
                fi.Delete();
            using (var fs = fi.Open(FileMode.Create))
            {
                using (StreamWriter sw = new StreamWriter(fs))
                {
                    try
                    {
                        await sw.WriteAsync(configInfoSerializedStrToBeSaved).ConfigureAwait(false);
                        // Only NotSupportedException and IOException from the write are logged
                        // here. Other exceptions reach the error logging in LoggedInAndReady.
                        return;
                    }
                    catch (NotSupportedException e)
                    {
                        _logger.LogError("DeviceConfigurationCacheHelper - Unable to serialize ConfigurationInfo from file. {Exception}", e);
                        return;
                    }
                    catch (IOException e)
                    {
                        _logger.LogError("DeviceConfigurationCacheHelper - Unable to serialize ConfigurationInfo from file. {Exception}", e);
                        return;
                    }
                }
            }
        }

        private void LoggedInAndReady(object sender, EventArgs eventArgs)
        {
            // With nothing queued, no background task runs and no reload message appears.
            if (_actionsToPerformWhenApplicationIsLoaded.Any() == false)
                return;

            _ = Task.Factory.StartNew(async () =>
            {
                // Waits one second before running the queued actions.
                await Task.Delay(1000).ConfigureAwait(false); // allow Application and all other Components to get ready
                // The selected UI culture is set so the resource strings in the message use the
                // chosen language.
                Thread.CurrentThread.CurrentUICulture = LanguageControl.SelectedLanguage;
                List<Func<CancellationToken, Task>> actionsToPerform = null;
                // The queue is copied and cleared under the lock. Actions queued after this point
                // wait for the next LoggedInAndReady.
                lock (_actionsToPerformWhenApplicationIsLoaded)
                {
                    actionsToPerform = new List<Func<CancellationToken, Task>>(_actionsToPerformWhenApplicationIsLoaded);
                    _actionsToPerformWhenApplicationIsLoaded.Clear();
                }

                // Each batch gets a fresh source, and logout cancels the current one.
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
                var ct = _cancellationTokenSource.Token;
                Task aggregationTask = null;
                try
                {
                    var tasks = new List<Task>();
                    foreach (var action in actionsToPerform)
                    {
                        tasks.Add(action(ct));
                    }
                    aggregationTask = Task.WhenAll(tasks);
                    await aggregationTask;
                }
                catch (Exception e)
                {
                    string messages = string.Empty;
                    var numberOfErrors = 1;
                    // Awaiting WhenAll rethrows only the first failure, so the task's aggregate is
                    // read to count and list every error.
                    if (aggregationTask?.Exception?.InnerExceptions != null && aggregationTask.Exception.InnerExceptions.Any())
                    {
                        numberOfErrors = aggregationTask.Exception.InnerExceptions.Count();
                        var flattenedExceptions = aggregationTask.Exception.Flatten();
                        foreach (var innerException in flattenedExceptions.InnerExceptions)
                        {
                            messages += Environment.NewLine + innerException.Message;
                        }
                    }
                    else
                    {
                        messages += Environment.NewLine + e.Message;
                    }

                    _logger.LogError("DeviceConfigurationFetcher - {ErrorCount} error(s) while executing postlogin actions. With the following message(s): {ErrorMessage}", numberOfErrors, messages);
                }

                // The message is shown only if some action found that the server configuration
                // differed from the cache.
                if (_newConfigurationLoadedFromServer)
                {
                    _newConfigurationLoadedFromServer = false;
                    var message = new ClientMessage(ClientMessageId)
                    {
                        MessageType = MessageType.None,
                        Priority = ClientMessagePriority.Normal,
                        Text = resources.Strings.DeviceConfigurationFetchedFromServer,
                        ButtonText = resources.Strings.ReloadDeviceConfiguration,
                        IsClosable = true
                    };
                    // The handler unsubscribes itself when clicked.
                    message.OnButtonClicked += ReloadDeviceConfiguration;
                    _controllerManager.ClientMessageController.AddMessage(message);
                }
            });
        }

        private void ReloadDeviceConfiguration(object sender, EventArgs eventArgs)
        {
            if (_controllerManager != null && _controllerManager.ClientMessageController != null && _controllerManager.ApplicationController != null)
            {
                _controllerManager.ClientMessageController.RemoveMessage(ClientMessageId);
                // The reload runs on the UI dispatcher. It uses OnlyCache because the refreshed
                // cache file has already been saved.
                System.Windows.Application.Current.Dispatcher.Invoke(() => _controllerManager.ApplicationController.ReloadConfiguration(ApplicationController.FetchType.OnlyCache));
                if (sender is ClientMessage msg)
                    msg.OnButtonClicked -= ReloadDeviceConfiguration;
            }
        }
        
        private string GetCachePathFileName(ILoginSettings loginSettings, IServerInfo serverInfo)
        {
            if (loginSettings.ServerType == ServerTypes.LocalServer)
                return string.Empty;

            string sha1;
            using (SHA1 sha = SHA1.Create())
            {
                sha1 = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(loginSettings.UserName.Replace("\\", "")))).Replace("-", "");
            }

            var fileName = $"{CacheFolderName}\\{DeviceCacheName}{Application.Version.Version}{(loginSettings.AuthenticationType == global::VideoOS.RemoteClient.Common.Login.AuthenticationType.Basic ? "Simple" : "Windows")}{serverInfo.Uri.Host}{serverInfo.Uri.Port}{sha1}.xml";
            return ApplicationDataPath.BuildApplicationDataFilePath(fileName);
        }

        private async Task<string> SerializeToString(IConfigurationInfo obj)
        {
            using (var ms = new MemoryStream())
            using (StreamReader sr = new StreamReader(ms))
            {
                // The stream is rewound after writing so the reader starts at the beginning.
                _configurationInfoSerializer.WriteObject(ms, obj);
                ms.Position = 0;
                return await sr.ReadToEndAsync().ConfigureAwait(false);
            }
        }
    }
}

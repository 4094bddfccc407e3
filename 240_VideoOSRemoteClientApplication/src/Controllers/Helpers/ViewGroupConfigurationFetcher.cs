/*
 * Supplies view group configuration either straight from the server or from a per-user file cache
 * that is encrypted and Base64-encoded. FetchViewConfiguration picks the path. With usable cached
 * data, it takes the view group header from the server, fills in the cached XML, and queues a
 * background check against the server's current data. Otherwise it fetches everything from the
 * server and queues a cache write. Queued work is held until the application controller raises
 * LoggedInAndReadyEvent and is then run in parallel. A logout clears the ready flag and cancels
 * the run in progress.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Cryptography;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.Common.Crypto;
using System.Threading.Tasks;
using System.Threading;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;

namespace VideoOS.RemoteClient.Application.Controllers.Helpers
{
    using ApplicationController = VideoOS.RemoteClient.Application.Controllers.ApplicationController.ApplicationController;
    using ControllerManager = VideoOS.RemoteClient.Application.Controllers.ControllerManager.ControllerManager;

    public class ViewGroupConfigurationFetcher
    {
        private ControllerManager _controllerManager;

        private readonly string CacheFolderName = "Cache";
        private readonly string ViewGroupCachePrefix = "ViewGroupCfg";
        /// <summary>
        /// LoadFromCache and SaveToCache both check this flag, so cache files are read and written
        /// in the same format; the encryption helper exists only when it is true.
        /// </summary>
        private readonly bool UseEncryption = true;
        /// <summary>
        /// App setting key read once by LoadCacheSetting in the constructor.
        /// </summary>
        private readonly string UseViewGroupConfigurationCacheKey = "Login.UseViewGroupConfigurationCache";

        /// <summary>
        /// Fixed at construction, so a change to the app setting takes effect only for a new
        /// instance.
        /// </summary>
        private bool DoUseCache;
        /// <summary>
        /// Passed, together with the file name, to both EncryptStringData and DecryptStringData, so
        /// existing cache files are read with the same value they were written with.
        /// </summary>
        private readonly string _pw = "<cache-encryption-password>";
        /// <summary>
        /// Work queued while the application is not ready; every access except the emptiness check
        /// in ExecutePostponedActions is under a lock on this list.
        /// </summary>
        private readonly List<Action> _actionsToPerformWhenApplicationIsReady = new List<Action>();
        /// <summary>
        /// Volatile because the event handlers and the threads calling
        /// ExecuteWhenApplicationIsReady read and write it without a lock.
        /// </summary>
        private volatile bool _applicationIsLoaded;
        /// <summary>
        /// Belongs to the current parallel run of postponed actions; the logout handler cancels it,
        /// and the next run disposes and replaces it.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        private EncryptionHelper _encryptionHelper;

        /// <summary>
        /// The controller manager must already expose its ApplicationController, because both event
        /// subscriptions are made here and are never removed.
        /// </summary>
        public ViewGroupConfigurationFetcher(ControllerManager controllerManager)
        {
            if (UseEncryption)
            {
                _encryptionHelper = new EncryptionHelper(EncryptionAlgorithms.SystemDefault);
            }

            _controllerManager = controllerManager;
            _controllerManager.ApplicationController.LoggedInAndReadyEvent += ExecutePostponedActions;
            _controllerManager.ApplicationController.LoginStateChangedEvent += ApplicationControllerOnLoginStateChangedEvent;

            DoUseCache = LoadCacheSetting();
        }

        /// <summary>
        /// A logout sends later actions back into the queue and stops the current parallel run from
        /// starting any more actions.
        /// </summary>
        private void ApplicationControllerOnLoginStateChangedEvent(object sender,
            VideoOS.RemoteClient.Application.Controllers.LoginStateChangedEventArgs loginStateChangedEventArgs)
        {
            // void the configuration, when the user logs out
            if (!loginStateChangedEventArgs.LoggedIn)
            {
                _applicationIsLoaded = false;
                // The field is read into a local and cleared before Cancel, so
                // ExecutePostponedActions creates a new source instead of reusing the cancelled
                // one.
                var tokenSource = _cancellationTokenSource;
                if (tokenSource != null)
                {
                    _cancellationTokenSource = null;
                    tokenSource.Cancel();
                }
            }
        }

        /// <summary>
        /// A missing, blank or unparsable value disables the cache. bool.TryParse ignores case, so
        /// "True" and "true" both enable it.
        /// </summary>
        private bool LoadCacheSetting()
        {
            var isEnabled = ConfigurationManager.AppSettings.Get(UseViewGroupConfigurationCacheKey);
            if (!string.IsNullOrWhiteSpace(isEnabled))
            {
                bool isEnabledBool = false;
                if (bool.TryParse(isEnabled, out isEnabledBool))
                {
                    return isEnabledBool;
                }
            }
            return false;
        }

        /// <summary>
        /// The flag is set first, so actions arriving from now on go straight to
        /// ExecuteWhenApplicationIsReady's direct Task path and not into a queue that has already
        /// been drained.
        /// </summary>
        private void ExecutePostponedActions(object sender, EventArgs e)
        {
            if (!_applicationIsLoaded)
            {
                _applicationIsLoaded = true;
            }

            // The count is read outside the lock, so an action added right after this check waits
            // for the next LoggedInAndReadyEvent.
            if (_actionsToPerformWhenApplicationIsReady.Count == 0)
            {
                return;
            }

            Task.Factory.StartNew(() =>
            {
                // The queue is drained 500 ms after the event, on a thread-pool thread.
                Thread.Sleep(500);
                var copybeforehand = new List<Action>();
                // The queue is copied and cleared under the lock, so the actions run without
                // holding it and each queued action is taken once.
                lock (_actionsToPerformWhenApplicationIsReady)
                {
                    copybeforehand= new List<Action>(_actionsToPerformWhenApplicationIsReady);
                    _actionsToPerformWhenApplicationIsReady.Clear();
                }

                if (_cancellationTokenSource != null)
                {
                    _cancellationTokenSource.Dispose();
                }
                // Each drain gets a fresh source, which the logout handler can cancel.
                _cancellationTokenSource = new CancellationTokenSource();
                var po = new ParallelOptions();
                po.CancellationToken = _cancellationTokenSource.Token;

                try
                {
                    // Cancelling the token stops new actions from starting, and the per-action
                    // check skips any that were already scheduled. Parallel.ForEach then throws
                    // OperationCanceledException, which the catch below logs along with failures
                    // thrown by the actions themselves.
                    Parallel.ForEach(copybeforehand, po, action =>
                    {
                        if (!po.CancellationToken.IsCancellationRequested)
                        {
                            action();
                        }
                    });
                }
                catch (Exception exception)
                {
                    LogManager.GetLogger("ClientLogger")
                        .LogError("ViewGroupConfigurationFetcher - Exception while executing postlogin actions. " +
                                  exception);
                }
            });
        }

        /// <summary>
        /// After login completes, the action runs at once on a new task. Before that, it waits in
        /// the queue for ExecutePostponedActions.
        /// </summary>
        private void ExecuteWhenApplicationIsReady(Action action)
        {
            if (_applicationIsLoaded)
            {
                Task.Factory.StartNew(action);
            }
            else
            {
                lock (_actionsToPerformWhenApplicationIsReady)
                {
                    _actionsToPerformWhenApplicationIsReady.Add(action);
                }
            }
        }

        /// <summary>
        /// OnlyServer skips reading the cache. OnlyCache skips the background server comparison,
        /// but it still falls back to the server when no usable cache file exists. Any other value
        /// reads the cache and then compares it with the server.
        /// </summary>
        public ServerViewGroup FetchViewConfiguration(Guid viewGroupId, ICommandService commandService, LoginSettings logOnSetting, FetchType fetchType)
        {
            var isCacheSupported = commandService.GetViewGroupInfoWithoutDataIsSupported();
            // When caching is off, no login settings are given, or the server cannot return a view
            // group without its data, the full server fetch is returned directly and nothing is
            // cached.
            if (!DoUseCache || logOnSetting == null || !isCacheSupported)
            {
                return commandService.GetViewGroupInfoAndData(viewGroupId);
            }

            ServerViewGroup viewGroup = null;
            string viewGroupDataStr = string.Empty;
            bool readFromCache = false;

            string fileName = GetCachePathFileName(viewGroupId.ToString(), logOnSetting);
            // Any exception from the header fetch here is not caught and propagates to the caller.
            if (File.Exists(fileName) && fetchType != FetchType.OnlyServer)
            {
                // Only the view group header is fetched from the server; its XML body is replaced
                // by the cached string below.
                viewGroup = commandService.GetViewGroupInfoWithoutData(viewGroupId);
                try
                {
                    var result = LoadFromCache(fileName, out viewGroupDataStr);
                    if (result)
                    {
                        // If the cache file decodes to a blank string, the server header keeps its
                        // own XML, yet the group still counts as read from cache.
                        if (!string.IsNullOrWhiteSpace(viewGroupDataStr))
                        {
                            viewGroup.ViewGroupData.ViewGroupDataXml.InnerXml = viewGroupDataStr;
                        }
                        readFromCache = true;
                    }
                }
                catch (Exception exception)
                {
                    // Failures such as a bad Base64 or decryption error are logged here.
                    // readFromCache stays false, so the full server fetch below replaces the
                    // header fetched above.
                    var message = "ViewGroupConfigurationFetcher - Unable to load viewgroup from cache-file: " + fileName;
                    message += "\nException: " + exception;
                    LogManager.GetLogger("ClientLogger").LogError(message);
                }
            }

            if (readFromCache)
            {
                if (fetchType != FetchType.OnlyCache)
                {
                    // Once the application is ready, this background check fetches the server's
                    // current XML. Example: the cache holds version A and the server now holds B,
                    // so B is saved and a reload is posted. If the strings match, nothing happens.
                    ExecuteWhenApplicationIsReady(() =>
                    {
                        var viewGroupDataStrBeforehand = viewGroupDataStr;
                        var viewGroupDataStrNow = commandService.GetViewGroupDataAsXmlString(viewGroupId);
                        if (!viewGroupDataStrBeforehand.Equals(viewGroupDataStrNow))
                        {
                            SaveToCache(viewGroupDataStrNow, fileName);
                            // The reload is posted to the UI thread and passes OnlyCache. If it
                            // comes back through this method, it reads the file just saved and
                            // skips another server comparison.
                            _controllerManager.ApplicationController.ControlOnUiThread.BeginInvoke((Action)(()=>
                            {
                                _controllerManager.ApplicationController.Configuration.ViewGroupManager.ReloadDataFromServerSync(FetchType.OnlyCache);   
                            }));
                            
                        }
                    });
                }
            }
            else
            {
                // Used when the cache file is missing, OnlyServer was requested, or the cache
                // could not be read.
                viewGroup = commandService.GetViewGroupInfoAndData(viewGroupId);
                viewGroupDataStr = viewGroup.ViewGroupData.ViewGroupDataXml.InnerXml;

                // The write is postponed until the application is ready, so the file is written
                // later, on a background thread.
                ExecuteWhenApplicationIsReady(() =>
               {
                   SaveToCache(viewGroupDataStr, fileName);
               });
            }

            return viewGroup;
        }


        /// <summary>
        /// Returns false only for an IOException raised while reading. A file that cannot be
        /// opened, or a FormatException from Base64 decoding, is thrown to the caller, which logs
        /// it and uses the server instead.
        /// </summary>
        private bool LoadFromCache(string fileName, out string viewGroupDataStr)
        {
            LogManager.GetLogger("ClientLogger").LogDebug("Loading from view-group cache: " + fileName);

            viewGroupDataStr = string.Empty;

            using (var fileStream = File.Open(fileName, System.IO.FileMode.Open))
            using (var sr = new StreamReader(fileStream))
            {
                try
                {
                    if (UseEncryption)
                    {
                        var base64 = Convert.FromBase64String(sr.ReadToEnd());
                        viewGroupDataStr = _encryptionHelper.DecryptStringData(base64, _pw, fileName);
                    }
                    else
                    {
                        viewGroupDataStr = sr.ReadToEnd();
                    }
                }
                catch (IOException e)
                {
                    LogManager.GetLogger("ClientLogger")
                        .LogError("ViewGroupConfigurationFetcher - Unable to load viewgroup from file: " + fileName +
                                  "; Message: " + e);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Errors from writing the file are logged, not thrown. Errors from encryption happen
        /// before the try block and do reach the caller.
        /// </summary>
        private void SaveToCache(string configInfoSerializedStr, string fileName)
        {
            var configInfoSerializedStr2 = configInfoSerializedStr;
            // A blank string is written as plain text; LoadFromCache would then fail to decode it,
            // and FetchViewConfiguration falls back to the server.
            if (UseEncryption && !string.IsNullOrWhiteSpace(configInfoSerializedStr))
            {
                var b = _encryptionHelper.EncryptStringData(configInfoSerializedStr, _pw, fileName);
                configInfoSerializedStr2 = Convert.ToBase64String(b);
            }

            try
            {
                var fileInfo = new FileInfo(fileName);
                // The parent directory is created only when the file does not exist yet.
                if (fileInfo.Directory != null && !fileInfo.Exists)
                {
                    fileInfo.Directory.Create();
                }

                // The existing file is deleted before FileMode.Create opens a new one, so the new
                // content fully replaces the old.
                if (fileInfo.Exists)
                {
                    fileInfo.Delete();
                }

                using (var fs = fileInfo.Open(System.IO.FileMode.Create))
                using (var streamWriter = new StreamWriter((System.IO.Stream)fs))
                {
                    streamWriter.Write(configInfoSerializedStr2);
                }
            }
            catch (Exception exception)
            {
                LogManager.GetLogger("ClientLogger")
                    .LogError("DeviceConfigurationCacheHelper - Unable to serialize ConfigurationInfo from file." +
                              "Exception: " + exception);
            }
        }


        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities")]
        private string GetCachePathFileName(string id, LoginSettings logOnSetting)
        {
            string relativePath = string.Format(CultureInfo.InvariantCulture, "{0}\\{1}{2}{3}{4}.xml",
                this.CacheFolderName,
                this.ViewGroupCachePrefix,
                (object)id,
                (object)(logOnSetting.AuthenticationType == VideoOS.Common.AuthenticationType.Simple
                    ? "Simple"
                    : "Windows"),
                (object)logOnSetting.UserName.Replace("\\", ""));
            return ApplicationDataPath.BuildApplicationDataFilePath(relativePath);
        }
    }
}

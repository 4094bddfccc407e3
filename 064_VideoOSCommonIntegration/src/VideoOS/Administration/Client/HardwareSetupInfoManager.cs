using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Administration.Client
{
    /// <summary>
    /// Implementation of the hardware setup information manager.
    /// </summary>
    public class HardwareSetupInfoManager : IHardwareSetupInfoManager
    {
        /// <summary>
        /// Hardware group to add new cameras to.
        /// </summary>
        public static readonly Guid DefaultCameraGroup = new Guid("8EF6B84F-CEA4-4009-A943-FAF85B1E589A");

        private readonly ConfigurationManager _configurationManager;
        private readonly ILog _logger;
        private readonly IServerCommandResponse _serverCommandResponse;
        private Guid? _deviceGroup;
            //cache the id of the device group to add new cameras to
        private Func<object, HardwareSetupInfoResponseEventArgs, bool> _hardwareSetupInfoSetupResponseReceived;

        private int _started; //0 = not started, 1= running

        public HardwareSetupInfoManager(IServerCommandResponse serverCommandResponse,
                                        ConfigurationManager configurationManager) : this(null, serverCommandResponse,
            configurationManager, LogManager.GetLogger("MainApplication"))
        {
        }

        /// <summary>
        /// Constructor for the hardware setup information manager.
        /// Sets the _hardwareSetupInfoSetupResponseReceived field and initialize _serverCommandResponse.
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">
        /// Function to invoke when response was received after sending a <code>HardwareSetupInformationCommand</code>
        /// </param>
        /// <param name="serverCommandResponse">Command executor for server commands</param>
        /// <param name="configurationManager">Manager of the configuration</param>
        /// <param name="logger">Logger</param>
        public HardwareSetupInfoManager(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived,
                                        IServerCommandResponse serverCommandResponse,
            ConfigurationManager configurationManager, ILog logger)
        {
            // Every instance starts in the not-running state.
            Interlocked.Exchange(ref _started, 0);
            _hardwareSetupInfoSetupResponseReceived = hardwareSetupInfoSetupResponseReceived;
            _serverCommandResponse = serverCommandResponse;
            _configurationManager = configurationManager;
            _logger = logger;
        }

        #region IHardwareSetupInfoManager implementation

        /// <summary>
        /// Creates the Default Cameras group if they does not exist.
        /// Cache the id to add new cameras to.
        /// </summary>
        /// <returns>id og the group to add cameras to</returns>
        public Guid CreateDefaultCameraDeviceGroup()
        {
            if (_deviceGroup == null)
            {
                // The existence check keeps a second group with the same fixed id from being
                // added.
                if (!_configurationManager.DeviceGroups.Any(i => i.ID.Equals(DefaultCameraGroup)))
                {
                    _configurationManager.DeviceGroups.AddNew(DefaultCameraGroup,
                                                              VideoOS.Common.Integration.HardwareSetup.
                                                                  HardwareSetupResources.DefaultCameraGroupName,
                                                              "Camera", string.Empty, false, false, true);
                }
                // The cache holds the fixed default id whether the group was found or just
                // created.
                _deviceGroup = DefaultCameraGroup;
            }
            return _deviceGroup.GetValueOrDefault();
        }

        private Guid DeviceGroup
        {
            get
            {
                // The first use creates the default group if needed and caches its id.
                return _deviceGroup ?? CreateDefaultCameraDeviceGroup();
            }
        }

        private readonly List<HardwareSetupInfoTask> _failedTasks = new List<HardwareSetupInfoTask>();

        /// <summary>
        /// List of tasks to be processed when back in AdminApplication.
        /// hardwareSetupInfoSetupResponseReceived cannot be invoked from thread pool thread because is calls
        /// .Form-method directly.
        /// </summary>
        private readonly ConcurrentBag<HardwareSetupInfoResponseEventArgs> _finishedTasksToRegister =
            new ConcurrentBag<HardwareSetupInfoResponseEventArgs>();

        private readonly List<HardwareSetupSettings> _hardwareToAdd = new List<HardwareSetupSettings>();
        private readonly ConcurrentDictionary<Guid, HardwareSetupInfoTask> _runningTasks = new ConcurrentDictionary<Guid, HardwareSetupInfoTask>();

        /// <summary>
        /// List of tasks to be processed when back in AdminApplication.
        /// hardwareSetupInfoSetupResponseReceived cannot be invoked from thread pool thread because is calls
        /// .Form-method directly.
        /// </summary>
        public ConcurrentBag<HardwareSetupInfoResponseEventArgs> FinishedTasksToRegister
        {
            get { return _finishedTasksToRegister; }
        }

        public ConcurrentDictionary<Guid, HardwareSetupInfoTask> RunningTasks
        {
            get { return _runningTasks; }
        }

        public bool IsRunning
        {
            get { return _started == 1; }
        }

        public ReadOnlyCollection<HardwareSetupSettings> HardwareToAdd
        {
            // AsReadOnly wraps the live list, so later Add or Clear calls show through it.
            get { return _hardwareToAdd.AsReadOnly(); }
        }

        public ReadOnlyCollection<HardwareSetupInfoTask> FailedTasks
        {
            // A read-only view over the live failed list. Entries are added both by
            // ProcessTasksResults and by the task loop.
            get { return _failedTasks.AsReadOnly(); }
        }

        /// <summary>
        /// Wrapper for resetting hardware to add.
        /// </summary>
        public void Clear()
        {
            _hardwareToAdd.Clear();
        }

        /// <summary>
        /// Process information related to each task: Collect data for hardware that was found, log for those that were not.
        /// </summary>
        /// <param name="completedTasks">Enumeration of tasks to process</param>
        public void ProcessTasksResults(IEnumerable<HardwareSetupInfoTask> completedTasks)
        {
            // Tasks with no setup response are recorded as failed. completedTasks is enumerated
            // twice, once here and once in the next loop.
            foreach (var task in completedTasks.Where(task => task.SetupInfoResponse == null))
            {
                _failedTasks.Add(task);
            }

            // Tasks are sorted by the string concatenation of ProductId, Address and Port. For
            // example, ProductId "A", Address "h", port 8080 gives "Ah8080", and port 81 gives
            // "Ah81". The comparison is lexical, so 8080 sorts before 81.
            foreach (var task in completedTasks.Where(task => (task.SetupInfoResponse != null)).OrderBy(t => t.SetupInfoResponse.HardwareSetupInformation.ProductId + t.Address + t.Port))
            {
                var hardware = ProcessTaskResult(task, false);

                _hardwareToAdd.Add(hardware);
            }
        }

        /// <summary>
        /// Process information about hardware to setup.
        /// Adds data to the hardware itself and to each of the camera.
        /// </summary>
        /// <param name="task">Task to process data for</param>
        /// <param name="useDefaults">
        /// true if Name, Device Group and Enabled should default to values as when AdminApplication starts,
        /// that is false if removed by previous wizard</param>
        public HardwareSetupSettings ProcessTaskResult(HardwareSetupInfoTask task, bool useDefaults)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            // SetupInfoResponse must be non-null. ProcessTasksResults only passes tasks that have
            // one.
            HardwareSetupSettings hardware = new HardwareSetupSettings(
                task.SetupInfoResponse.HardwareSetupInformation.DriverId, 
                task.SetupInfoResponse.HardwareSetupInformation.DriverNumber,
                task.SetupInfoResponse.HardwareSetupInformation.ProductId, 
                task.BuildUri(), 
                task.UserName, 
                task.Password, 
                task.SetupInfoResponse.HardwareSetupInformation.DefinitionXml,
                task.SetupInfoResponse.HardwareSetupInformation.SettingsXml,
                task.CustomDriverData,
                task.HostedHardware);

            // The hardware settings XML comes first, followed by each device's settings XML in
            // device order.
            var xmlPaths = new List<string> {task.SetupInfoResponse.HardwareSetupInformation.SettingsXml};
            xmlPaths.AddRange(task.SetupInfoResponse.HardwareSetupInformation.Devices.Select(d => d.SettingsXml));

            hardware.Definition = MainDefinition.LoadXml(task.SetupInfoResponse.HardwareSetupInformation.DefinitionXml,
                                                         xmlPaths);

            // The device settings are built lazily and sorted by hardware id. They are enumerated
            // only once, in the loop below.
            var devices = task.SetupInfoResponse.HardwareSetupInformation.Devices.Select(d =>
                                      new DeviceSetupSettings(hardware, new DeviceHwid(d.DeviceHwid), d.DeviceType, d.SettingsXml,
                                                              d.PresetsXml, d.Streams)).OrderBy(d => d.DeviceHwid, new DeviceHwidComparer());

            #region naming of hw and device

            // When useDefaults is false, the name, enabled state and group come from the task data
            // as they are.
            if (useDefaults)
            {
                //Enabled and hardware name for the hardware first
                hardware.Enabled = true;
                hardware.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.Default, hardware);
            }

            #endregion

            foreach (var deviceHwid in devices)
            {
                if (useDefaults)
                {
                    // one hardware group for all devices
                    deviceHwid.DeviceGroup = DeviceGroup;
                    //Then enabled and camera name of cameras
                    deviceHwid.Enabled = deviceHwid.DeviceHwid.Type == DeviceTypeEnum.Camera;
                    deviceHwid.Name = NamingScheme.FindDeviceName(DeviceNameTemplate.Default, hardware, deviceHwid);
                }
                hardware.Devices.Add(deviceHwid);
            }

            return hardware;
        }

        /// <summary>
        /// Synchronously process one work item.
        /// </summary>
        /// <param name="state">Task to process</param>
        public void HardwareSetupInfoProcessWorkItem(object state)
        {
            // state must be a HardwareSetupInfoTask, or the cast throws.
            var task = (HardwareSetupInfoTask)state;
            var uri = task.BuildUri();

            using (LocalResponseCollector localResponseCollector = new LocalResponseCollector(_serverCommandResponse))
            {
                ResponseBase response = null;
                foreach (Credential credential in task.Credentials)
                {
                    // Start from the stored custom data on each iteration, so a previous
                    // replacement does not carry over.
                    string customData = task.CustomDriverData;
                    //Check if wrapped driver is to be used.
                    if (customData != null && task.HostedHardware != null)
                    {
                        // The placeholders are filled from the hosted hardware's own credentials,
                        // not from the credential being tried.
                        customData = task.CustomDriverData.Replace("%username%", task.HostedHardware.UserName)
                                                          .Replace("%password%", task.HostedHardware.Password);
                    }

                    var command = new HardwareSetupInformationCommand(task.RecorderId, uri, credential.UserName,
                                                                     credential.Password, customData,
                                                                     task.DriverNumber, "");
                    try
                    {
                        localResponseCollector.SendCommand(command);
                    }
                    catch (FaultException ex)
                    {
                        _logger.LogError(ex.Message);
                        
                        // response here is whatever the previous credential returned, or null if
                        // this is the first credential.
                        HardwareSetupInfoResponseEventArgs eventArgsEx = new HardwareSetupInfoResponseEventArgs(task, uri, response);
                        if (!_hardwareSetupInfoSetupResponseReceived.Invoke(localResponseCollector,eventArgsEx))
                        {
                            _finishedTasksToRegister.Add(eventArgsEx);
                        }
                        // A FaultException ends the whole work item, and the remaining credentials
                        // are not tried.
                        return;
                    }
                    catch (Exception ex)
                    {
                        _logger.LogError(ex.Message);
                        // Other send failures end the work item without invoking the callback or
                        // queueing anything.
                        return;
                    }

                    // A heartbeat means it waits again. Any other response, or null after a
                    // three-minute wait with no answer, ends this loop.
                    do
                    {
                        //Wait for three minutes before timing out
                        response = localResponseCollector.GetNextResponse(TimeSpan.FromMinutes(3));
                    } while (response is HeartBeatResponse);

                    // Any response other than SuccessResponse moves on to the next credential.
                    // After the last credential, response holds that credential's answer.
                    if (response is SuccessResponse)
                    {
                        //Break out of foreach loop if we got a good response
                        break;
                    }
                }

                {
                    // Runs once after the credential loop, whether it stopped on success or ran
                    // out of credentials. With no credentials at all, response is still null here.
                    HardwareSetupInfoResponseEventArgs eventArgs = new HardwareSetupInfoResponseEventArgs(task, uri, response);
                    // A false return means the callback could not handle the response on this
                    // thread, so it is queued in FinishedTasksToRegister for the UI side to
                    // process.
                    if (!_hardwareSetupInfoSetupResponseReceived.Invoke(localResponseCollector, eventArgs))
                    {
                        _finishedTasksToRegister.Add(eventArgs);
                    }
                }
            }
        }

        public void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted)
        {
            // Uses HardwareSetupInfoProcessWorkItem as the per-task work.
            StartTasksAsync(hardwareSetupInfoSetupResponseReceived, hardwareSetupInfoTasks, tasksCompleted, HardwareSetupInfoProcessWorkItem);
        }

        /// <summary>
        /// Start processing selected tasks on thread from thread pool
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">
        /// Function to invoke when response was received after sending a <code>HardwareSetupInformationCommand</code>
        /// </param>
        /// <param name="hardwareSetupInfoTasks">
        /// List of parameters to process.
        /// </param>
        /// <param name="tasksCompleted">Action to invoke when all runningTasks are completed.</param>
        /// <param name="taskStartAction">Action to be used for each task, it is the action to delegate to
        /// Task.Run</param>
        public async void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted, Action<object> taskStartAction)
        {
            //Only one running at a time per HardwareSetupInfoManager instance (And currently one HardwareSetupInfoManager instance per AdminApplication instance)
            if (_started == 1)
            {
                return;
            }

            // Set to 1 here and only reset to 0 once every task has finished.
            Interlocked.Exchange(ref _started, 1);
                        //Make sure this can only be called once per AdminApplication.

            _hardwareSetupInfoSetupResponseReceived = hardwareSetupInfoSetupResponseReceived;

            // The responses callback is replaced on each start, so a work item invokes whichever
            // callback was set most recently.
            await Task.Run(() => StartTasks(hardwareSetupInfoTasks, tasksCompleted, taskStartAction));
        }

        /// <summary>
        /// Called by worker thread because of its response handling
        /// Process response and store it so error messages can be displayed.
        /// </summary>
        /// <param name="task">Task that got a response.</param>
        /// <param name="response">Response to process</param>
        /// <param name="uri">Uri to camera</param>
        public static HardwareSetupInfoTaskState HardwareSetupInfoSetupResponseReceived(HardwareSetupInfoTask task,
                                                                            ResponseBase response, Uri uri)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            if (uri == null)
            {
                throw new ArgumentNullException("uri");
            }

            // A task that is no longer running has been stopped. It returns Canceled and leaves
            // ErrorMessage and SetupInfoResponse untouched.
            if (task.State != HardwareSetupInfoTaskState.Running)
            {
                return HardwareSetupInfoTaskState.Canceled;
            }

            HardwareSetupInfoTaskState state;

            // Each cast yields null when the response is of another type, and the chain below
            // tests them in a fixed order.
            var hardwareSetupInformationResponse = response as HardwareSetupInformationResponse;
            var hardwareUnsupportedResponse = response as HardwareUnsupportedResponse;
            var hardwareSetupErrorResponse = response as HardwareSetupErrorResponse;
            var exceptionResponse = response as ExceptionResponse;

            // Null means no response arrived at all and is reported as a timeout.
            if (response == null)
            {
                state = HardwareSetupInfoTaskState.TimedOut;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.MsgBoxHardwareDetectionSetupNoResponse,
                                                  uri.DnsSafeHost);
            }
            else if (hardwareSetupInformationResponse != null)
            {
                state = HardwareSetupInfoTaskState.Succeeded;
                task.ErrorMessage = string.Empty;
                // Only this branch stores the response, which is what ProcessTasksResults later
                // filters on.
                task.SetupInfoResponse = hardwareSetupInformationResponse; //Save data
            }
            else if (response is HardwareAlreadyAddedResponse)
            {
                state = HardwareSetupInfoTaskState.Failed;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.MsgBoxHardwareDetectionAlreadyAdded,
                                                  uri.DnsSafeHost);
            }
            else if (hardwareUnsupportedResponse != null)
            {
                state = HardwareSetupInfoTaskState.Failed;
                //build a relevant message to log
                string productInfo = string.Empty;
                if (!string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductName))
                {
                    //product name supplied
                    string productVersion = string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductVersion)
                                                ? string.Empty
                                                : hardwareUnsupportedResponse.ProductVersion;
                    // productInfo stays an empty string when no product name is given, so the
                    // messages below show only the host.
                    productInfo = string.Format(CultureInfo.CurrentCulture,
                                                HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedRemoteSystemId,
                                                hardwareUnsupportedResponse.ProductName, productVersion);
                    //if only productname is available then result in an extra space after remote product name
                }

                switch (hardwareUnsupportedResponse.ErrorCode)
                {
                    case (int)HardwareUnsupportedResponse.SetupErrorCode.UnknownRemoteSystemType:
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.
                                                              MsgBoxHardwareDetectionUnsupportedUnknownType,
                                                          uri.DnsSafeHost, productInfo);
                        break;
                    case (int)HardwareUnsupportedResponse.SetupErrorCode.UnknownRemoteSystemVersion:
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.
                                                              MsgBoxHardwareDetectionUnsupportedUnknownVersion,
                                                          uri.DnsSafeHost, productInfo);
                        break;
                    case (int)HardwareUnsupportedResponse.SetupErrorCode.RemoteRecorderUnsupportedVersion:
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.
                                                              MsgBoxHardwareDetectionUnsupportedVersion,
                                                          uri.DnsSafeHost, productInfo);
                        break;
                    default:
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.
                                                              MsgBoxHardwareDetectionUnsupportedUnknownError,
                                                          uri.DnsSafeHost, productInfo);
                        break;
                }
            }
            else if (hardwareSetupErrorResponse != null)
            {
                state = HardwareSetupInfoTaskState.Failed;
                // Error codes are compared as int against the SetupErrorCode enum. Codes that are
                // not listed fall through to the generic message with the internal error text.
                switch (hardwareSetupErrorResponse.ErrorCode)
                {
                    // These exceptions were some translated string that was shown in the UI, but when using wrapped driver this is not available - show a unified message instead
                    case (int)SetupErrorCode.AdminAccess:
                        //Admin login required
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemAdminAccess,
                                                          uri.DnsSafeHost);
                        break;
                    case (int)SetupErrorCode.LoginError:
                        //Failed during login
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemLogOnError,
                                                          uri.DnsSafeHost);
                        break;
                    case (int)SetupErrorCode.NoRecordersFound:
                        //no recorders
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemNoRecordersError,
                                                          uri.DnsSafeHost);
                        break;
                    default:
                        task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                          HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemSetupError,
                                                          uri.DnsSafeHost,
                                                          hardwareSetupErrorResponse.ErrorMessageInternal);
                        break;
                }
            }
            else if (response is RecorderUnavailableResponse)
            {
                state = HardwareSetupInfoTaskState.Failed;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.
                                                      MsgBoxHardwareDetectionSetupRecorderUnavailable, uri.DnsSafeHost);
            }
            else if (response is RecorderNotSupportedResponse)
            {
                state = HardwareSetupInfoTaskState.Failed;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.
                                                      MsgBoxHardwareDetectionSetupRecorderNotSupported, uri.DnsSafeHost);
            }
            else if (response is TimeoutResponse)
            {
                state = HardwareSetupInfoTaskState.TimedOut;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.MsgBoxHardwareDetectionSetupTimeout,
                                                  uri.DnsSafeHost);
            }
            else if (exceptionResponse != null)
            {
                state = HardwareSetupInfoTaskState.Failed;
                //No access?
                if (exceptionResponse.Exception is UnauthorizedAccessException)
                {
                    // Access errors show the exception's own message. Every other exception gets
                    // the generic message.
                    task.ErrorMessage = exceptionResponse.Exception.Message;
                }
                else
                {
                    task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                      HardwareSetupResources.MsgBoxHardwareDetectionSetupException,
                                                      uri.DnsSafeHost);
                }
                // For a TargetInvocationException, the inner exception's message is the one
                // logged.
                if (exceptionResponse.Exception is TargetInvocationException)
                {
                    LogManager.GetLogger("MainApplication").LogWarning(
                        "Failed to setup device during Hardware Detection. [Error: {0}]",
                        exceptionResponse.Exception.InnerException.Message);
                }
                else
                {
                    LogManager.GetLogger("MainApplication").LogWarning(
                        "Failed to setup device during Hardware Detection. [Error: {0}]", exceptionResponse.Exception.Message);
                }
            }
            else
            {
                // Any response type not handled above is treated as a failure with the generic
                // exception message.
                state = HardwareSetupInfoTaskState.Failed;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                                                  HardwareSetupResources.MsgBoxHardwareDetectionSetupException,
                                                  uri.DnsSafeHost);
            }
            return state;
        }

        #endregion

        /// <summary>
        /// Add tasks to be processed.
        /// </summary>
        /// <param name="hardwareSetupInfoTasks">
        /// Tasks to start
        /// </param>
        /// <param name="tasksCompleted">Action to invoke when all tasks are completed.</param>
        /// <param name="startTaskAction">Action to use for starting each task, delegate to for example Task.Run</param>
        private async void StartTasks(IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted, Action<object> startTaskAction)
        {
            var runningTasks = new Dictionary<Guid, Task>(); //Not threadsafe, just for convenience
            foreach (var hardwareSetupInfoTask in hardwareSetupInfoTasks)
            {
                // State must be Running before the work starts, because
                // HardwareSetupInfoSetupResponseReceived turns any response for a non-running task
                // into Canceled.
                hardwareSetupInfoTask.State = HardwareSetupInfoTaskState.Running;
                // Dictionary.Add throws on a repeated Id, so task Ids must be unique within one
                // batch.
                runningTasks.Add(hardwareSetupInfoTask.Id, CreateTask(hardwareSetupInfoTask, startTaskAction));
                // GetOrAdd keeps the first task registered under an Id.
                _runningTasks.GetOrAdd(hardwareSetupInfoTask.Id, hardwareSetupInfoTask);
            }
            if (runningTasks.Count == 0)
            {
                tasksCompleted(true);
                Interlocked.Exchange(ref _started, 0);
                return;
            }
            while (true)
            {
                // WhenAny hands back whichever wrapper task finished first. The loop then matches
                // it to its Guid key by Task.Id, so the key dictionary is the only link back to
                // the work item.
                var t = await Task.WhenAny(runningTasks.Select(i => i.Value));

                var kvp = runningTasks.FirstOrDefault(i => i.Value.Id == t.Id);
                // Removing the finished task keeps WhenAny from returning it again on the next
                // pass.
                runningTasks.Remove(kvp.Key);
                HardwareSetupInfoTask task;
                // The shared dictionary is the one that decides completion. A task removed from it
                // elsewhere yields null here and is not added to the failed list.
                _runningTasks.TryRemove(kvp.Key, out task);
                if (task != null)
                {
                    // Anything not Succeeded, including TimedOut, Failed and Canceled, counts as
                    // failed here.
                    if (task.State != HardwareSetupInfoTaskState.Succeeded)
                    {
                        _failedTasks.Add(task);
                    }
                }

                //all tasks completed?
                if (_runningTasks.Count <= 0)
                {
                    // The callback runs while _started is still 1, so IsRunning reports true
                    // inside tasksCompleted.
                    tasksCompleted(true);
                    // Resetting the flag after the callback lets a later StartTasksAsync call run
                    // again.
                    Interlocked.Exchange(ref _started,
                                         0); //Need to leave the IsRunning in a state we can try again if needed.
                    break;
                }
            }
        }

        private async Task CreateTask(HardwareSetupInfoTask hardwareSetupInfoTask, Action<object> startTaskAction)
        {
            try
            {
                // Exceptions from the work item are caught and logged here, so the returned task
                // always completes without faulting and the WhenAny loop keeps going.
                var work = Task.Run(() => { startTaskAction(hardwareSetupInfoTask); });
                await work;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex.Message);
            }
        }
    }
}

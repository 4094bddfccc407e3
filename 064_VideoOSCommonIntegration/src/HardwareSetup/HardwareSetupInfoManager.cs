using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Lib;
using VideoOS.Diagnostics.Logging;
using Credential = VideoOS.Common.Integration.DeviceDiscovery.Credential;

namespace VideoOS.Common.Integration.HardwareSetup
{
	/// <summary>
	/// Manages Hardware Setup Information.
	/// </summary>
	public class HardwareSetupInfoManager : IHardwareSetupInfoManager
	{
        /// <summary>
        /// Default device group for cameras.
        /// </summary>
		public static readonly Guid DefaultCameraGroup = new Guid("8EF6B84F-CEA4-4009-A943-FAF85B1E589A");

		private readonly ConfigurationManager _configurationManager;
		private readonly List<HardwareSetupInfoTask> _failedTasks = new List<HardwareSetupInfoTask>();
		private readonly ConcurrentBag<HardwareSetupInfoResponseEventArgs> _finishedTasksToRegister = new ConcurrentBag<HardwareSetupInfoResponseEventArgs>();
		private readonly List<HardwareSetupSettings> _hardwareToAdd = new List<HardwareSetupSettings>();
		private readonly ILog _logger;
		private readonly IServerCommandResponse _serverCommandResponse;
		private readonly ConcurrentDictionary<Guid, HardwareSetupInfoTask> _runningTasks = new ConcurrentDictionary<Guid, HardwareSetupInfoTask>();
		private Guid? _deviceGroup;
	    private Func<object, HardwareSetupInfoResponseEventArgs, bool> m_hardwareSetupInfoSetupResponseReceived;

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareSetupInfoManager"/> class.
        /// </summary>
        /// <param name="serverCommandResponse">The server command response.</param>
        /// <param name="configurationManager">The configuration manager.</param>
		public HardwareSetupInfoManager(IServerCommandResponse serverCommandResponse, ConfigurationManager configurationManager)
            : this(null, serverCommandResponse, configurationManager, LogManager.GetLogger("MainApplication"))
		{
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareSetupInfoManager"/> class.
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">The hardware setup info setup response received.</param>
        /// <param name="serverCommandResponse">The server command response.</param>
        /// <param name="configurationManager">The configuration manager.</param>
        /// <param name="logger">The logger.</param>
		public HardwareSetupInfoManager(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IServerCommandResponse serverCommandResponse, ConfigurationManager configurationManager, ILog logger)
        {
            // The flag starts at 0, so IsRunning is false until StartTasksAsync sets it.
            Interlocked.Exchange(ref m_started, 0);

	        m_hardwareSetupInfoSetupResponseReceived = hardwareSetupInfoSetupResponseReceived;
			_serverCommandResponse = serverCommandResponse;
			_configurationManager = configurationManager;
			_logger = logger;
		}

        /// <summary>
        /// Creates the default camera device group.
        /// </summary>
        /// <returns>
        /// device gruoup <see cref="Guid"/>.
        /// </returns>
		public Guid CreateDefaultCameraDeviceGroup()
		{
			if (!_deviceGroup.HasValue)
			{
				// The group is created only when the configuration lacks the fixed ID, so repeated
				// calls never add a duplicate group.
				if (!_configurationManager.DeviceGroups.Any(i => i.ID.Equals(DefaultCameraGroup)))
				{
					_configurationManager.DeviceGroups.AddNew(DefaultCameraGroup, HardwareSetupResources.DefaultCameraGroupName, "Camera", string.Empty, false, false, true);
				}

				// The result is cached, so the configuration is checked only on the first call for
				// this instance.
				_deviceGroup = DefaultCameraGroup;
			}

			return _deviceGroup.Value;
		}

		private Guid DeviceGroup
		{
			// Reading this property may create the default camera group as a side effect.
			get { return _deviceGroup ?? CreateDefaultCameraDeviceGroup(); }
		}

        /// <summary>
        /// Gets the finished tasks to register.
        /// </summary>
        /// <value>
        /// The finished tasks to register.
        /// </value>
		public ConcurrentBag<HardwareSetupInfoResponseEventArgs> FinishedTasksToRegister
		{
			get { return _finishedTasksToRegister; }
		}

        /// <summary>
        /// Gets the running tasks.
        /// </summary>
        /// <value>
        /// The running tasks.
        /// </value>
		public ConcurrentDictionary<Guid, HardwareSetupInfoTask> RunningTasks
		{
			get { return _runningTasks; }
		}

	    private int m_started;

        /// <summary>
        /// Gets a value indicating whether this instance is running.
        /// </summary>
        /// <value>
        /// true if this instance is running; otherwise, false.
        /// </value>
        public bool IsRunning
        {
            get { return m_started == 1; }
        }

        /// <summary>
        /// Gets the hardware to add.
        /// </summary>
        /// <value>
        /// The hardware to add.
        /// </value>
		public ReadOnlyCollection<HardwareSetupSettings> HardwareToAdd
		{
			// Callers get a read-only wrapper over the live list, so later changes show through
			// it.
			get { return _hardwareToAdd.AsReadOnly(); }
		}

        /// <summary>
        /// Gets the failed tasks.
        /// </summary>
        /// <value>
        /// The failed tasks.
        /// </value>
		public ReadOnlyCollection<HardwareSetupInfoTask> FailedTasks
		{
			get { return _failedTasks.AsReadOnly(); }
		}

        /// <summary>
        /// Clears this instance.
        /// </summary>
		public void Clear()
		{
			// Only the hardware list is reset; failed and finished tasks stay until the instance
			// is discarded.
			_hardwareToAdd.Clear();
		}

        /// <summary>
        /// Processes the tasks results.
        /// </summary>
        /// <param name="completedTasks">The completed tasks.</param>
		public void ProcessTasksResults(IEnumerable<HardwareSetupInfoTask> completedTasks)
		{
            // process failed tasks first
            foreach (var task in completedTasks.Where(task => task.SetupInfoResponse == null))
			    _failedTasks.Add(task);

		    // Sorting by the joined string of product ID, address and port gives a stable order
		    // for the same detection set. Port is compared as text, so "80" sorts after "443".
		    var sortedTasks =
                completedTasks.Where(task => task.SetupInfoResponse != null)
                    .OrderBy(t => t.SetupInfoResponse.HardwareSetupInformation.ProductId + t.Address + t.Port);
		    foreach (var task in sortedTasks)
			{
                // No defaults are applied here, so hardware and devices keep their detected
                // enabled state and names.
                var hardware = ProcessTaskResult(task, false);
				_hardwareToAdd.Add(hardware);
			}
		}

        /// <summary>
        /// Processes the task result.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="useDefaults">if set to <c>true</c> [use defaults].</param>
        /// <returns>hardware setup settings</returns>
        /// <exception cref="System.ArgumentNullException">task</exception>
		public HardwareSetupSettings ProcessTaskResult(HardwareSetupInfoTask task, bool useDefaults)
        {
            if (task == null)
                throw new ArgumentNullException("task");

			// Recorder settings first
            var hardware = new HardwareSetupSettings(task.SetupInfoResponse.HardwareSetupInformation.DriverId,
				task.SetupInfoResponse.HardwareSetupInformation.DriverNumber,
				task.SetupInfoResponse.HardwareSetupInformation.ProductId,
                task.BuildUri(), task.UserName, task.Password,
				task.SetupInfoResponse.HardwareSetupInformation.DefinitionXml,
				task.SetupInfoResponse.HardwareSetupInformation.SettingsXml,
                task.CustomDriverData,
                task.HostedHardware);

            // The hardware settings XML comes first, followed by each device's settings XML in the
            // order the response lists them.
            var xmls = new List<string>();
            xmls.Add(task.SetupInfoResponse.HardwareSetupInformation.SettingsXml);
            xmls.AddRange(task.SetupInfoResponse.HardwareSetupInformation.Devices.Select(d => d.SettingsXml));

		    hardware.Definition = MainDefinition.LoadXml(task.SetupInfoResponse.HardwareSetupInformation.DefinitionXml, xmls);

			// Add the detected devices
            var devices =
                task.SetupInfoResponse.HardwareSetupInformation.Devices.Select(d =>
                                                                               new DeviceSetupSettings(
                                                                                   hardware,
                                                                                   new DeviceHwid(d.DeviceHwid),
                                                                                   d.DeviceType,
                                                                                   d.SettingsXml,
                                                                                   d.PresetsXml,
                                                                                   d.Streams)).OrderBy(d => d.DeviceHwid,
                                                                                                       new
                                                                                                           DeviceHwidComparer());
		    // Enabled and Name are set before the device loop because device naming takes the
		    // hardware as input.
		    if (useDefaults)
		    {
		        hardware.Enabled = true;
                hardware.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.Default, hardware);
		    }

		    // Devices are added in DeviceHwidComparer order, not in the order the response gives
		    // them.
		    foreach (var device in devices)
			{
                if (useDefaults)
                {
					// Every device joins the default group, but only cameras are enabled below;
					// other device types are grouped and named yet stay disabled.
					device.DeviceGroup = DeviceGroup;
					// Enable and name devices with name and group
                    device.Enabled = device.DeviceHwid.Type == DeviceTypeEnum.Camera;
                    device.Name = NamingScheme.FindDeviceName(DeviceNameTemplate.Default, hardware, device);
                }
				hardware.Devices.Add(device);
			}
			return hardware;
		}

        /// <summary>
        /// Hardwares the setup information process work item.
        /// </summary>
        /// <param name="state">The state.</param>
		public void HardwareSetupInfoProcessWorkItem(object state)
		{
			var task = (HardwareSetupInfoTask) state;
			var uri = task.BuildUri();
				
			using (var responseCollector = new ResponseCollector(_serverCommandResponse))
			{
			    ResponseBase response = null;

			    // Each credential is tried in turn. The loop stops at the first
			    // HardwareSetupInformationResponse, or when sending fails. Any other final reply
			    // is kept and handed to the callback.
			    foreach (var credential in task.Credentials)
			    {
			        var data = task.CustomDriverData;
			        // Placeholders are replaced only when there is hosted hardware. Otherwise the
			        // custom driver data is sent as it is.
			        if (data != null && task.HostedHardware != null)
			        {
			            // update credentials for sub device
			            data =
			                task.CustomDriverData.Replace("%username%", task.HostedHardware.UserName)
			                    .Replace("%password%", task.HostedHardware.Password);
			        }
			        
			        // send command
			        var command = new HardwareSetupInformationCommand(task.RecorderId, uri, credential.UserName, credential.Password,
			            data, task.DriverNumber, "", false, task.UseSecurePort ? task.SecurePort : (int?) null);
			        try
			        {
			            responseCollector.SendCommand(command);
			        }
			        catch (FaultException e)
			        {
			            _logger.LogError(e.Message);
			            // A send failure stops trying the other credentials. The response from the
			            // previous credential, or null, is what gets reported.
			            break;
			        }
			        catch (Exception e)
			        {
			            _logger.LogError(e.Message);
			            break;
                    }

			        // and get result
			        do
			        {
			            // Heartbeats are skipped; a real response, or null after three minutes with no
			            // answer, ends this loop.
			            response = responseCollector.GetNextResponse(TimeSpan.FromMinutes(3));
			        } while (response is HeartBeatResponse);

			        if (response is HardwareSetupInformationResponse)
			            break;
			    }

			    var args = new HardwareSetupInfoResponseEventArgs(task, uri, response);
			    // The callback decides whether the response was handled. Unhandled ones are queued
			    // in FinishedTasksToRegister for later registration.
			    if (!m_hardwareSetupInfoSetupResponseReceived.Invoke(responseCollector, args))
			    {
			        _finishedTasksToRegister.Add(args);
			    }
			}
		}

        /// <summary>
        /// Starts the tasks async.
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">The hardware setup info setup response received.</param>
        /// <param name="hardwareSetupInfoTasks">The hardware setup info tasks.</param>
        /// <param name="tasksCompleted">The tasks completed.</param>
        public void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted)
        {
            StartTasksAsync(hardwareSetupInfoSetupResponseReceived, hardwareSetupInfoTasks, tasksCompleted, HardwareSetupInfoProcessWorkItem);
		}

        /// <summary>
        /// Starts the tasks async.
        /// </summary>
        /// <param name="hardwareSetupInfoSetupResponseReceived">The hardware setup info setup response received.</param>
        /// <param name="hardwareSetupInfoTasks">The hardware setup info tasks.</param>
        /// <param name="tasksCompleted">The tasks completed.</param>
        /// <param name="taskStartAction">The action that processes a single task.</param>
        public async void StartTasksAsync(Func<object, HardwareSetupInfoResponseEventArgs, bool> hardwareSetupInfoSetupResponseReceived, IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted, Action<object> taskStartAction)
        {
            // The check and the set below are separate steps, so two callers arriving at once can
            // both get past this guard.
            if (m_started == 1)
                return;

            Interlocked.Exchange(ref m_started, 1);

            // This replaces the callback given in the constructor, and every later work item uses
            // the new one.
            m_hardwareSetupInfoSetupResponseReceived = hardwareSetupInfoSetupResponseReceived;

            // The method is async void, so the caller cannot await it, and exceptions do not reach
            // the caller. Completion is signalled only through tasksCompleted.
            await Task.Run(() => StartTasks(hardwareSetupInfoTasks, tasksCompleted, taskStartAction));
		}

		/// <summary>
		/// Method that implements and sets the correct task state based on the provided <see cref="ResponseBase"/>. ONLY to be used for the <see cref="HardwareSetupInfoManager"/>.
		/// </summary>
		/// <param name="task">The <see cref="HardwareSetupInfoTask"/>.</param>
		/// <param name="response">The <see cref="ResponseBase"/> to interpret.</param>
		/// <param name="uri">The uri that was accessed</param>
		public static HardwareSetupInfoTaskState HardwareSetupInfoSetupResponseReceived(HardwareSetupInfoTask task,
            ResponseBase response, Uri uri)
		{
			if (task == null)
				throw new ArgumentNullException("task");
			if (uri == null)
				throw new ArgumentNullException("uri");

			// A task that is no longer Running is reported as Canceled whatever the response says,
			// and its error message is left unchanged.
			if (task.State != HardwareSetupInfoTaskState.Running)
				return HardwareSetupInfoTaskState.Canceled;

			HardwareSetupInfoTaskState state;
			var info = response as HardwareSetupInformationResponse;
			var hardwareUnsupportedResponse = response as HardwareUnsupportedResponse;
			var setupError = response as HardwareSetupErrorResponse;
			var exceptionResponse = response as ExceptionResponse;

			// A missing response counts as a time-out, the same as an explicit TimeoutResponse,
			// but it has its own message.
			if (response == null)
			{
				state = HardwareSetupInfoTaskState.TimedOut;
				task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupNoResponse, uri.DnsSafeHost);
			}
            else if (info != null)
			{
				state = HardwareSetupInfoTaskState.Succeeded;
				task.ErrorMessage = string.Empty;
				task.SetupInfoResponse = info;
			}
			else if (response is HardwareAlreadyAddedResponse)
			{
				state = HardwareSetupInfoTaskState.Failed;
				task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionAlreadyAdded, uri.DnsSafeHost);
			}
			else if (hardwareUnsupportedResponse != null)
			{
				state = HardwareSetupInfoTaskState.Failed;
				var tempMessage = string.Empty;
				// The product details are added only when a name is present. A missing version
				// becomes an empty string.
				if (!string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductName))
				{
					var productVersion = string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductVersion) ? string.Empty : hardwareUnsupportedResponse.ProductVersion;
					tempMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedRemoteSystemId, hardwareUnsupportedResponse.ProductName, productVersion);
				}
				// Every error code gets its own message built from the same host and product text.
				// Unknown codes fall to the generic unsupported message.
				switch (hardwareUnsupportedResponse.ErrorCode)
				{
					case HardwareUnsupportedResponse.UnknownType:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedUnknownType, uri.DnsSafeHost, tempMessage);
						break;
					case HardwareUnsupportedResponse.UnknownVersion:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedUnknownVersion, uri.DnsSafeHost, tempMessage);
						break;
					case HardwareUnsupportedResponse.Unsupported:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedVersion, uri.DnsSafeHost, tempMessage);
						break;
					default:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionUnsupportedUnknownError, uri.DnsSafeHost, tempMessage);
						break;
				}
			}
			else if (setupError != null)
			{
				state = HardwareSetupInfoTaskState.Failed;
				switch (setupError.ErrorCode)
				{
					case HardwareSetupErrorResponseEnum.AdminAccessMissing:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemAdminAccess, uri.DnsSafeHost);
						break;
					case HardwareSetupErrorResponseEnum.LogOnError:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemLogOnError, uri.DnsSafeHost);
						break;
					case HardwareSetupErrorResponseEnum.RecorderMissing:
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemNoRecordersError, uri.DnsSafeHost);
						break;
					default:
						// Only the default case includes the server's internal error text in the
						// message shown to the user.
						task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionRemoteSystemSetupError, uri.DnsSafeHost, setupError.ErrorMessageInternal);
						break;
				}
			}
			else if (response is RecorderUnavailableResponse)
			{
                state = HardwareSetupInfoTaskState.Failed;
				task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupRecorderUnavailable, uri.DnsSafeHost);
			}
			else if (response is RecorderNotSupportedResponse)
			{
				state = HardwareSetupInfoTaskState.Failed;
				task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupRecorderNotSupported, uri.DnsSafeHost);
			}
			else if (response is TimeoutResponse)
			{
				state = HardwareSetupInfoTaskState.TimedOut;
				task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupTimeout, uri.DnsSafeHost);
			}
			else if (exceptionResponse != null)
			{
				state = HardwareSetupInfoTaskState.Failed;
				if (exceptionResponse.Exception is UnauthorizedAccessException)
				{
					// An access-denied message is shown word for word. All other exceptions get a
					// generic message naming the host.
					task.ErrorMessage = exceptionResponse.Exception.Message;
				}
				else
				{
					task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupException, uri.DnsSafeHost);
				}
                
                // For a TargetInvocationException the inner exception is logged, because the outer
                // one only wraps it.
                if (exceptionResponse.Exception is TargetInvocationException)
                {
                    LogManager.GetLogger("MainApplication").LogWarning("Failed to setup device during Hardware Detection. [Error: {0}]", exceptionResponse.Exception.InnerException.Message);
                }
                else
                {
                    LogManager.GetLogger("MainApplication").LogWarning("Failed to setup device during Hardware Detection. [Error: {0}]", exceptionResponse.Exception.Message);
                }
			}
			else
			{
				// Any response type not handled above counts as a failure with the generic
				// message.
				state = HardwareSetupInfoTaskState.Failed;
                task.ErrorMessage = string.Format(CultureInfo.CurrentCulture, HardwareSetupResources.MsgBoxHardwareDetectionSetupException, uri.DnsSafeHost);
			}
			return state;
		}

        private async void StartTasks(IList<HardwareSetupInfoTask> hardwareSetupInfoTasks, Action<bool> tasksCompleted, Action<object> startTaskAction)
		{
			// Tasks are keyed by the setup task Id, which links a finished Task back to its entry
			// in _runningTasks.
			var tasks = new Dictionary<Guid, Task>();
			foreach (var task in hardwareSetupInfoTasks)
			{
				task.State = HardwareSetupInfoTaskState.Running;
				tasks.Add(task.Id, CreateTask(task, startTaskAction));
				// GetOrAdd keeps an entry that already exists under the same Id. Ids are fresh
				// Guids, so in practice each task adds one entry.
				_runningTasks.GetOrAdd(task.Id, task);
			}

			// The loop ends when _runningTasks is empty. With an empty task list, tasksCompleted
			// fires straight away.
			while (_runningTasks.Count > 0)
			{
				Task ti = await Task.WhenAny(tasks.Select(i => i.Value));
				// The finished task is matched by Task.Id. If nothing matches, item is the default
				// pair with an empty Guid key.
				var item = tasks.FirstOrDefault(i => i.Value.Id == ti.Id);
				tasks.Remove(item.Key);
				HardwareSetupInfoTask taskRemoved;
			    _runningTasks.TryRemove(item.Key, out taskRemoved);
                // Any end state other than Succeeded counts as failed, including Canceled,
                // TimedOut and tasks still marked Running.
                if (taskRemoved != null && taskRemoved.State != HardwareSetupInfoTaskState.Succeeded)
					_failedTasks.Add(taskRemoved);
			}

		    // tasksCompleted is always passed true. The started flag is cleared only afterwards,
		    // so a new start from inside the callback is ignored.
		    tasksCompleted(true);
            Interlocked.Exchange(ref m_started, 0);
		}

		private async Task CreateTask(HardwareSetupInfoTask hardwareSetupInfoTask, Action<object> startTaskAction)
		{
			try
			{
				// Exceptions from the work item are logged and swallowed, so the task always
				// completes and WhenAny never sees a fault.
				await Task.Run(() => startTaskAction(hardwareSetupInfoTask));
			}
			catch (Exception e)
			{
				_logger.LogError(e.Message);
			}
		}
	}

    /// <summary>
    /// Hardware setup information response event args.
    /// </summary>
	public class HardwareSetupInfoResponseEventArgs : EventArgs
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareSetupInfoResponseEventArgs"/> class.
        /// </summary>
        /// <param name="task">The task.</param>
        /// <param name="uri">The uri.</param>
        /// <param name="response">The response.</param>
		public HardwareSetupInfoResponseEventArgs(HardwareSetupInfoTask task, Uri uri, ResponseBase response)
		{
			Task = task;
			Uri = uri;
			Response = response;
		}

        /// <summary>
        /// Gets the task.
        /// </summary>
        /// <value>
        /// The task.
        /// </value>
		public HardwareSetupInfoTask Task { get; private set; }

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
		public Uri Uri { get; private set; }

        /// <summary>
        /// Gets the response.
        /// </summary>
        /// <value>
        /// The response.
        /// </value>
		public ResponseBase Response { get; private set; }
	}

    /// <summary>
    /// Hardware setup information task.
    /// </summary>
	public class HardwareSetupInfoTask
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="HardwareSetupInfoTask"/> class.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <param name="address">The address.</param>
        /// <param name="port">The port.</param>
        /// <param name="useSecurePort">if set to <c>true</c> [use secure port].</param>
        /// <param name="securePort">The secure port.</param>
        /// <param name="userName">Name of the user.</param>
        /// <param name="password">The password.</param>
        /// <param name="customDriverData">The custom driver data.</param>
        /// <param name="driverNumber">The driver number.</param>
        /// <param name="macAddress">The mac address.</param>
        /// <param name="hostedHardware">The hosted hardware.</param>
        public HardwareSetupInfoTask(Guid recorderId, string address, int port, bool useSecurePort, ushort securePort, string userName,
            string password, string customDriverData, int driverNumber, string macAddress,
            HardwareInfo hostedHardware)
		{
			Id = Guid.NewGuid();
			RecorderId = recorderId;
			Address = address;
			Port = port;
		    UseSecurePort = useSecurePort;
		    SecurePort = securePort;
			UserName = userName;
			Password = password;
		    CustomDriverData = customDriverData;
            DriverNumber = driverNumber;
		    MacAddress = macAddress;
            HostedHardware = hostedHardware;
			State = HardwareSetupInfoTaskState.Pending;
			ErrorMessage = string.Empty;
			SetupInfoResponse = null;
            // The list starts with only the constructor credentials. Nothing in this class adds
            // alternatives.
            Credentials = new List<Credential>{new Credential { UserName = userName, Password = password}};
        }

        /// <summary>
        /// Gets the credentials.
        /// </summary>
        /// <value>
        /// The credentials.
        /// </value>
        public IList<Credential> Credentials { get; private set; }

        /// <summary>
        /// Gets the task id.
        /// </summary>
        /// <value>
        /// The id.
        /// </value>
		public Guid Id { get; private set; }
        /// <summary>
        /// Gets the recorder id.
        /// </summary>
        /// <value>
        /// The recorder id.
        /// </value>
		public Guid RecorderId { get; private set; }
        /// <summary>
        /// Gets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
		public string Address { get; private set; }
        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
		public int Port { get; private set; }
        /// <summary>
        /// Gets a value indicating whether [use secure port].
        /// </summary>
        /// <value>
        /// <c>true</c> if [use secure port]; otherwise, <c>false</c>.
        /// </value>
        public bool UseSecurePort { get; }
        /// <summary>
        /// Gets the secure port.
        /// </summary>
        /// <value>
        /// The secure port.
        /// </value>
        public ushort SecurePort { get; }
        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>
        /// The name of the user.
        /// </value>
		public string UserName { get; private set; }
        /// <summary>
        /// Gets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
		public string Password { get; private set; }
        /// <summary>
        /// Gets the custom driver data.
        /// </summary>
        /// <value>
        /// The custom driver data.
        /// </value>
        public string CustomDriverData { get; private set; }
        /// <summary>
        /// Gets the driver number.
        /// </summary>
        /// <value>
        /// The driver number.
        /// </value>
        public int DriverNumber { get; private set; }
        /// <summary>
        /// Gets the mac address.
        /// </summary>
        /// <value>
        /// The mac address.
        /// </value>
		public string MacAddress { get; private set; }
        /// <summary>
        /// Gets the hardware.
        /// </summary>
        /// <value>
        /// The hardware.
        /// </value>
		public HardwareInfo HostedHardware { get; private set; }
        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>
        /// The state.
        /// </value>
		public HardwareSetupInfoTaskState State { get; set; }
        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message.
        /// </value>
		public string ErrorMessage { get; set; }
        /// <summary>
        /// Gets or sets the setup info response.
        /// </summary>
        /// <value>
        /// The setup info response.
        /// </value>
		public HardwareSetupInformationResponse SetupInfoResponse { get; set; }

        /// <summary>
        /// Builds the URI.
        /// </summary>
        /// <returns>uri</returns>
		public Uri BuildUri()
		{
		    // Only DRARIVEL and ICP drivers may use HTTPS on the secure port. Every other driver always
		    // gets plain HTTP on Port.
		    if (DriverNumbering.IsDrarivelDriver(DriverNumber) || DriverNumbering.IsIcpDriver(DriverNumber))
                return UseSecurePort ? UriHandler.CreateHttpsUri(Address, SecurePort) : UriHandler.CreateHttpUri(Address, Port);

            return UriHandler.CreateHttpUri(Address, Port);
		}
	}
}

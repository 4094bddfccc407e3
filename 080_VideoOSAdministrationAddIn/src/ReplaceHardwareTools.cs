/*
 * Drives the two server round-trips of replacing hardware on a recording server. The first is a
 * detection command that queries the new hardware at its address and fills a ReplaceHardwareLocals
 * with its definition, settings, devices and name. The second is a replace command that sends that
 * gathered data together with the chosen inherited devices, removed devices and removed events.
 * ReplaceHardwareParameters carries the fixed inputs about the recorder and the old hardware,
 * while ReplaceHardwareLocals is the mutable state the steps share, so detection must succeed
 * before ExecuteReplaceHardware reads NewHardwareSetupInformation. Each step sends one command
 * through a ResponseCollector and loops over replies, skipping heartbeats and waiting up to three
 * minutes per reply, while detection can also run on a background task whose outcome is marshalled
 * back to the owner form's thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Extensions.Logging;

using Microsoft.Win32;

using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Inputs that stay fixed across both steps; the shown code reads RecorderId, RecorderName,
    /// ServerManager, OldIPHardware and the two HTTPS values.
    /// </summary>
    public class ReplaceHardwareParameters
    {
        public Guid RecorderId { get; set; }
        public string RecorderName { get; set; }
        /// <summary>
        /// Command channel that each step wraps in a ResponseCollector to send one command and read
        /// its replies.
        /// </summary>
        public IServerCommandResponse ServerManager { get; set; }
        public IEnumerable<HardwareDriver> HardwareDrivers { get; set; }
        public int OldSelectedDriverNumber { get; set; }
        public Guid OldSelectedDriverId { get; set; }
        /// <summary>
        /// Old hardware must be non-null for either step. Its MAC address goes into the detection
        /// command, its ID into the replace command, and its Name into the replace error texts.
        /// </summary>
        public IPHardware OldIPHardware { get; set; }
        /// <summary>
        /// Only an explicit true makes the detection command set its HTTPS port; null and false
        /// leave that port unset.
        /// </summary>
        public bool? HttpsEnabled { get; set; }
        /// <summary>
        /// Parsed with the invariant culture only when HttpsEnabled is true, so it must then hold
        /// an integer such as "443".
        /// </summary>
        public string HttpsPort { get; set; }
    }

    /// <summary>
    /// Working state shared by the detection and replace steps. The caller fills NewHardwareInfo
    /// and the device lists, and the steps write their results back here.
    /// </summary>
    public class ReplaceHardwareLocals
    {
        /// <summary>
        /// Before detection it supplies address, credentials, driver number and driver id. After a
        /// successful detection it is replaced by a new object that also carries the detected
        /// product, definition, settings, devices and generated name.
        /// </summary>
        public HardwareSetupSettings NewHardwareInfo { get; set; }
        public string NewHardwareName { get; set; }
        /// <summary>
        /// Name passed as-is to the replace command.
        /// </summary>
        public string NewAuditHardwareName { get; set; }
        /// <summary>
        /// Set only when detection succeeds. ExecuteReplaceHardware reads its product id,
        /// definition, settings and driver id, so it is null until then.
        /// </summary>
        public HardwareSetupInformation NewHardwareSetupInformation { get; set; }
        /// <summary>
        /// This list and the two below are turned into arrays for the replace command, so none of
        /// them may be null when it runs.
        /// </summary>
        public List<RHInheritedDevice> InheritedDevices { get; set; }
        public List<Guid> RemovedDevices { get; set; }
        public List<Guid> RemovedEvents { get; set; }

        // Temporary storage
        public ReplaceHardwareResponse Response { get; set; }

        /// <summary>
        /// Returns the first detected device whose hardware id equals hwid, or null when none match
        /// or the list is empty. It depends on NewHardwareInfo having been filled by a successful
        /// detection.
        /// </summary>
        public DeviceSetupSettings GetNewDeviceSetupInfo(DeviceHwid hwid)
        {
            foreach (DeviceSetupSettings d in NewHardwareInfo.Devices.Where(device => device.DeviceHwid == hwid))
            {
                return d;
            }
            return null;
        }
    }
    /// <summary>
    /// Carries a background detection's outcome and the form on whose thread any error box is shown
    /// and the result event is raised.
    /// </summary>
    public class ExecuteGetNewReplaceHardwareEventArgs : EventArgs
    {
        public ExecuteGetNewReplaceHardwareResult Result { get; private set; }
        public string ErrorText { get; private set; }
        public Form Form { get; private set; }

        /// <summary>
        /// Constructor for ExecuteGetNewReplaceHardwareEventArgs
        /// </summary>
        /// <param name="result">The result of ExecuteGetNewHardware</param>
        /// <param name="errorText">The error text, if any</param>
        /// <param name="form">Owner of the new window that were opened</param>
        public ExecuteGetNewReplaceHardwareEventArgs(ExecuteGetNewReplaceHardwareResult result, string errorText, Form form)
        {
            Result = result;
            ErrorText = errorText;
            Form = form;
        }
    }
    /// <summary>
    /// Reduced outcome passed to subscribers: true only for Success, false for Failed.
    /// </summary>
    public class ExecuteGetNewReplaceHardwareResultEventArgs : EventArgs
    {
        public bool Result { get; private set; }

        /// <summary>
        /// Constructor for ExecuteGetNewReplaceHardwareResultEventArgs
        /// </summary>
        /// <param name="result">The result of ExecuteGetNewHardware</param>
        public ExecuteGetNewReplaceHardwareResultEventArgs(bool result)
        {
            Result = result;
        }
    }


    /// <summary>
    /// Runs the detection and replace steps and reports background detection results through
    /// GetNewReplaceHardwareResultEvent.
    /// </summary>
    public class ReplaceHardwareTools
    {
        /// <summary>
        /// Raised on the owner form's thread after a background detection ends as Success or
        /// Failed; a cancelled run raises nothing.
        /// </summary>
        public event EventHandler<ExecuteGetNewReplaceHardwareResultEventArgs> GetNewReplaceHardwareResultEvent;

        /// <summary>
        /// Executes a get new hardware task, using the ReplaceHardwareParameters and ReplaceHardwareLocals
        /// </summary>
        /// <param name="owner">The form that will act as owner to any forms opened</param>
        /// <param name="parameters">The parameters needed for the task [Read-Only]</param>
        /// <param name="locals">The local values needed for the task</param>
        /// <returns>True if the get new hardware was a success, otherwise false</returns>
        public static bool ExecuteGetNewReplaceHardware(Form owner, ReplaceHardwareParameters parameters, ReplaceHardwareLocals locals)
        {
            (ExecuteGetNewReplaceHardwareResult result, string errorText) = GetNewReplaceHardware(parameters, locals);

            // The synchronous path passes no cancellation token, so the result here is only
            // Success or Failed, and only Failed shows a message box.
            if (result == ExecuteGetNewReplaceHardwareResult.Failed)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorText, owner);
            }

            return result == ExecuteGetNewReplaceHardwareResult.Success;
        }

        /// <summary>
        /// An async version of ExecuteGetNewReplaceHardware
        /// </summary>
        /// <param name="owner">The form that will act as owner to any forms opened</param>
        /// <param name="parameters">The parameters needed for the task [Read-Only]</param>
        /// <param name="locals">The local values needed for the task</param>
        /// <param name="cancellationToken">A CancellationToken for cancelling the async task</param>
        public void ExecuteGetNewReplaceHardwareAsync(Form owner, ReplaceHardwareParameters parameters, ReplaceHardwareLocals locals, CancellationToken cancellationToken)
        {
            // LongRunning asks for a dedicated thread because the reply loop can block for minutes
            // in GetNextResponse. The method returns at once and reports only through the handler
            // called at the end of the task.
            Task.Factory.StartNew(new Action(() =>
            {
                ExecuteGetNewReplaceHardwareResult result;
                string errorText;
                try
                {
                    (result, errorText) = GetNewReplaceHardware(parameters, locals, cancellationToken);
                }
                catch (Exception exception)
                {
                    // Any exception from detection becomes a Failed result carrying the
                    // exception's message, so the handler below is reached on every path.
                    result = ExecuteGetNewReplaceHardwareResult.Failed;
                    errorText = exception.Message;
                }
                // Called on the worker thread; the handler itself moves the work onto the form's
                // thread.
                ExecuteGetNewReplaceHardwareAsyncResult(this, new ExecuteGetNewReplaceHardwareEventArgs(result, errorText, owner));
            }), TaskCreationOptions.LongRunning);
        }

        /// <summary>
        /// Performs the actual get new hardware command, and checks which devices to inherit
        /// </summary>
        /// <param name="parameters">The parameters for the get new hardware feature</param>
        /// <param name="locals">The local values, to be stored for later use</param>
        /// <param name="cancellationToken">A CancellationToken for cancelling the async task. This should be null if the function is not being run async</param>
        /// <returns>A Tuple with the result, and an error message</returns>
        private static Tuple<ExecuteGetNewReplaceHardwareResult, string> GetNewReplaceHardware(ReplaceHardwareParameters parameters, ReplaceHardwareLocals locals, CancellationToken? cancellationToken = null)
        {
            // The collector is disposed on every return from the loop, including errors and
            // cancellation.
            using (ResponseCollector rc = new ResponseCollector(parameters.ServerManager))
            {
                // Built from the new address, credentials and driver number plus the old
                // hardware's MAC address, with an empty string in one slot.
                HardwareSetupInformationCommand hwic = new HardwareSetupInformationCommand(parameters.RecorderId, locals.NewHardwareInfo.Address, locals.NewHardwareInfo.UserName, locals.NewHardwareInfo.Password, "", locals.NewHardwareInfo.DriverNumber, parameters.OldIPHardware.SettingUtilities.MacAddress);

                if (parameters != null && parameters.HttpsEnabled == true)
                {
                    // Convert.ToInt32 throws on text that is not a number. This line sits outside
                    // the try below, so in the synchronous path that exception reaches the caller,
                    // while the async path turns it into Failed.
                    hwic.HttpsPort = Convert.ToInt32(parameters.HttpsPort, CultureInfo.InvariantCulture);
                }
                try
                {
                    // A send failure of any kind is reported using the new address's host name
                    // rather than the exception text.
                    rc.SendCommand(hwic);
                }
                catch
                {
                    string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupSendCommandError, locals.NewHardwareInfo.Address.DnsSafeHost);
                    return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                }
                while (true)
                {
                    // Each wait is up to three minutes and restarts with every reply, heartbeats
                    // included, so a server that keeps sending heartbeats keeps the loop alive
                    // indefinitely.
                    ResponseBase response = rc.GetNextResponse(TimeSpan.FromMinutes(3)); // Magic number!
                    // Cancellation is checked only after GetNextResponse returns. A request can
                    // therefore take up to one full wait to be seen, and it takes precedence over
                    // any reply just received, including a success.
                    if (cancellationToken.HasValue)
                    {
                        if (cancellationToken.Value.IsCancellationRequested)
                        {
                            return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Canceled, null);
                        }
                    }
                    // A null reply means nothing arrived within the wait.
                    if (response == null) // no more responses
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupNoResponse, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    // Heartbeats only show that the server is still working, so the loop waits
                    // again.
                    if (response is HeartBeatResponse)
                    {
                        continue;
                    }
                    HardwareSetupInformationResponse hardwareSetupInformationResponse = response as HardwareSetupInformationResponse;
                    // This is the only success path. The locals are filled there, and the result
                    // can still be Failed if the hardware is the server itself.
                    if (hardwareSetupInformationResponse != null)
                    {
                        // SUCCESS
                        return HandleSuccessResponse(locals, hardwareSetupInformationResponse);
                    }
                    // Each known failure reply maps to its own message, formatted with the new
                    // host name.
                    if (response is HardwareAlreadyAddedResponse)
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionAlreadyAdded, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    if (response is RecorderUnavailableResponse)
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupRecorderUnavailable, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    if (response is RecorderNotSupportedResponse)
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupRecorderNotSupported, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    if (response is TimeoutResponse)
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupTimeout, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    // The user sees a generic message while the log gets the real cause. A
                    // TargetInvocationException is unwrapped so that its inner exception's message
                    // is logged.
                    ExceptionResponse exceptionResponse = response as ExceptionResponse;
                    if (exceptionResponse != null)
                    {
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupException, locals.NewHardwareInfo.Address.DnsSafeHost);
                        if (exceptionResponse.Exception is TargetInvocationException)
                        {
                            App.Logger.LogWarning("Failed to setup device during Hardware Detection. [Device: {0}] [Error: {1}]", locals.NewHardwareInfo.Address.DnsSafeHost, exceptionResponse.Exception.InnerException.Message);
                        }
                        else
                        {
                            App.Logger.LogWarning("Failed to setup device during Hardware Detection. [Device: {0}] [Error: {1}]", locals.NewHardwareInfo.Address.DnsSafeHost, exceptionResponse.Exception.Message);
                        }
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                    {
                        // Any other reply type is treated as a failure with the same generic
                        // message, which ends the loop.
                        string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxHardwareDetectionSetupException, locals.NewHardwareInfo.Address.DnsSafeHost);
                        return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the locals from the detection reply, after first ruling out the server adding
        /// itself; nothing is written to the locals on that failure.
        /// </summary>
        private static Tuple<ExecuteGetNewReplaceHardwareResult, string> HandleSuccessResponse(ReplaceHardwareLocals locals, HardwareSetupInformationResponse hardwareSetupInformationResponse)
        {
            if (TryingToAddServerToItself(hardwareSetupInformationResponse.HardwareSetupInformation.SettingsXml))
            {
                string errorText = HardwareDetectionResources.MsgBoxHardwareScanningIsHomeSite;
                return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Failed, errorText);
            }

            // Stored before NewHardwareInfo is rebuilt; the replace step later reads it.
            locals.NewHardwareSetupInformation = hardwareSetupInformationResponse.HardwareSetupInformation;
            // The settings object is rebuilt rather than edited. This combines the reply's product
            // id, definition XML and settings XML with the caller's driver, address, credentials,
            // custom data and hosting values.
            locals.NewHardwareInfo = new HardwareSetupSettings(locals.NewHardwareInfo.DriverId, locals.NewHardwareInfo.DriverNumber,
                hardwareSetupInformationResponse.HardwareSetupInformation.ProductId, locals.NewHardwareInfo.Address, locals.NewHardwareInfo.UserName,
                locals.NewHardwareInfo.Password, hardwareSetupInformationResponse.HardwareSetupInformation.DefinitionXml,
                hardwareSetupInformationResponse.HardwareSetupInformation.SettingsXml, locals.NewHardwareInfo.CustomDriverData, locals.NewHardwareInfo.HostedHardware);
            // Definition loading gets the hardware settings first, then each device's settings in
            // reply order. For example, a reply with two devices gives a list of three XML
            // strings.
            List<string> combinedSettingsList = new List<string>();
            combinedSettingsList.Add(hardwareSetupInformationResponse.HardwareSetupInformation.SettingsXml);
            combinedSettingsList.AddRange(hardwareSetupInformationResponse.HardwareSetupInformation.Devices.Select(d => d.SettingsXml));
            locals.NewHardwareInfo.Definition = MainDefinition.LoadXml(hardwareSetupInformationResponse.HardwareSetupInformation.DefinitionXml, combinedSettingsList);
            // Devices are wrapped as DeviceSetupSettings tied to the rebuilt settings and appended
            // in DeviceHwidComparer order, not reply order. GetNewDeviceSetupInfo later searches
            // them in that order.
            foreach (DeviceSetupSettings deviceSetupInfo in hardwareSetupInformationResponse.HardwareSetupInformation.Devices.Select(d => new DeviceSetupSettings(locals.NewHardwareInfo, new DeviceHwid(d.DeviceHwid), d.DeviceType, d.SettingsXml, d.PresetsXml, d.Streams)).OrderBy(d => d.DeviceHwid, new DeviceHwidComparer()))
            {
                locals.NewHardwareInfo.Devices.Add(deviceSetupInfo);
            }
            // Naming runs last because it reads the fully filled settings, using the MAC-address
            // template.
            locals.NewHardwareInfo.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.MacAddress, locals.NewHardwareInfo);

            return new Tuple<ExecuteGetNewReplaceHardwareResult, string>(ExecuteGetNewReplaceHardwareResult.Success, null);
        }

        /// <summary>
        /// Returns true only when the detected hardware's MAC-typed setting, read as a Guid, equals
        /// the Id of the connected management server.
        /// </summary>
        private static bool TryingToAddServerToItself(string settingsXml)
        {
            //If the address we detected when setting up the hardware is the home site of the management server we're connected to,
            //it is not possible to add it.
            DriverSettings driverSettings = new DriverSettings(settingsXml);

            // Value looked up by its type id in the "hardware" section of the detected settings.
            string res = driverSettings.GetValueByTypeId("hardware", TypeReferenceIds.MacAddress.ToString());

            //The following is mostly for testing purposes (and not documented info)
            object hkeyLocalMachineEntryAllowIcpXpcoSelfAdd = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Calbevia\\MeltaLio Management Server", "AllowIcpXpcoSelfAdd", 0);
            // A missing key gives null and a missing value gives the default 0; both convert to
            // false, so the self check runs unless the machine-wide registry value turns it off.
            if (!Convert.ToBoolean(hkeyLocalMachineEntryAllowIcpXpcoSelfAdd ?? 0, CultureInfo.InvariantCulture))
            {
                try
                {
                    // Test to determine if we're trying to add the recorder to itself
                    Guid macAddress = new Guid(res);
                    // Only an exact Guid match blocks the add; any other parsed value falls
                    // through to false.
                    if (StaticApp.App.VmoClient.ManagementServer.Id.Equals(macAddress))
                    {
                        return true;
                    }
                }
                catch (FormatException)
                {
                    // If the address was not a valid recorder address, we don't want to crash.
                    // We let the ReplaceHardwareCommand in VideoOS.Administration throw an exception later instead.
                }
            }

            return false;
        }


        /// <summary>
        /// If this handler is called off the UI thread, it re-invokes itself on the form's thread
        /// with the same arguments and returns. The code below therefore runs where the form can
        /// show dialogs.
        /// </summary>
        private void ExecuteGetNewReplaceHardwareAsyncResult(object sender, ExecuteGetNewReplaceHardwareEventArgs e)
        {
            if (e.Form.InvokeRequired)
            {
                e.Form.Invoke(new EventHandler<ExecuteGetNewReplaceHardwareEventArgs>(ExecuteGetNewReplaceHardwareAsyncResult), new object[] { sender, e });
                return;
            }
            // Failed shows the error and still raises the event with false, Canceled returns
            // silently, and Success raises the event with true.
            if (e.Result == ExecuteGetNewReplaceHardwareResult.Failed)
            {
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, e.ErrorText, e.Form);
            }
            else if (e.Result == ExecuteGetNewReplaceHardwareResult.Canceled)
            {
                return;
            }

            GetNewReplaceHardwareResultEvent?.Invoke(sender, new ExecuteGetNewReplaceHardwareResultEventArgs(e.Result == ExecuteGetNewReplaceHardwareResult.Success));
        }

        /// <summary>
        /// Executes the actual replace hardware task, using the ReplaceHardwareParameters and ReplaceHardwareLocals
        /// </summary>
        /// <param name="owner">The form that will act as owner to any forms opened</param>
        /// <param name="parameters">The parameters needed for the task [Read-Only]</param>
        /// <param name="locals">The local values needed for the task</param>
        /// <returns>True if the replace hardware was a success, otherwise false</returns>
        public static bool ExecuteReplaceHardware(IWin32Window owner, ReplaceHardwareParameters parameters, ReplaceHardwareLocals locals)
        {
            // Both arguments are checked before any server work, and these exceptions are thrown
            // to the caller rather than shown as a message.
            if (parameters is null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (locals is null)
            {
                throw new ArgumentNullException(nameof(locals));
            }

            try
            {
                using (ResponseCollector rc = new ResponseCollector(parameters.ServerManager))
                {
                    // Relies on a prior successful detection: NewHardwareSetupInformation must be
                    // set and the three lists must be non-null for ToArray. Otherwise the outer
                    // catch shows the generic error and false is returned.
                    ReplaceHardwareCommand rhc = new ReplaceHardwareCommand(parameters.RecorderId, parameters.RecorderName, locals.NewHardwareInfo.Address,
                        locals.NewHardwareInfo.UserName, locals.NewHardwareInfo.Password, locals.NewHardwareInfo.DriverNumber,
                        locals.NewHardwareSetupInformation.ProductId, locals.NewAuditHardwareName, locals.NewHardwareSetupInformation.DefinitionXml,
                        locals.NewHardwareSetupInformation.SettingsXml, locals.NewHardwareSetupInformation.DriverId, parameters.OldIPHardware.ID,
                        locals.InheritedDevices.ToArray(), locals.RemovedDevices.ToArray(), locals.RemovedEvents.ToArray());

                    try
                    {
                        rc.SendCommand(rhc);
                    }
                    catch (Exception exception)
                    {
                        // An access refusal shows its own message text, while other send failures
                        // show a fixed message.
                        if (exception is UnauthorizedAccessException)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, exception.Message, owner);
                        }
                        else
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.MsgBoxSendCommandError, owner);
                        }
                        return false;
                    }

                    while (true)
                    {
                        // Same three-minute wait per reply as detection, but with no cancellation
                        // check.
                        ResponseBase response = rc.GetNextResponse(TimeSpan.FromMinutes(3));
                        if (response == null)
                        {
                            Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, ReplaceHardwareResources.MsgBoxNoResponse, owner);
                            return false;
                        }
                        if (response is HeartBeatResponse)
                        {
                            continue;
                        }
                        // The reply is kept in the locals so the caller can read it after true is
                        // returned.
                        if (response is ReplaceHardwareResponse replaceHardwareResponse)
                        {
                            // SUCCESS
                            locals.Response = replaceHardwareResponse;
                            return true;
                        }
                        // The checks below do not return early; each matching type sets the text.
                        // A reply that matches none keeps null and gets the generic text.
                        string errorText = null;
                        if (response is TimeoutResponse)
                        {
                            errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxTimeout, parameters.OldIPHardware.Name);
                        }
                        if (response is ExceptionResponse exceptionResponse)
                        {
                            errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxException, parameters.OldIPHardware.Name);
                            if (exceptionResponse.Exception is TargetInvocationException)
                            {
                                App.Logger.LogWarning("Failed to replace hardware {0} with {1} [Error: {2}]", locals.NewHardwareInfo.Address.DnsSafeHost, parameters.OldIPHardware.Name, exceptionResponse.Exception.InnerException.Message);
                            }
                            else
                            {
                                App.Logger.LogWarning("Failed to replace hardware {0} with {1} [Error: {2}]", locals.NewHardwareInfo.Address.DnsSafeHost, parameters.OldIPHardware.Name, exceptionResponse.Exception.Message);
                            }
                        }
                        // Names of the devices that blocked removal are joined one per line. For
                        // example, devices A and B give "A", newline, "B", newline, which then
                        // fills the message.
                        if (response is EvidenceLockFailedRemoveResponse evidenceLockFailedRemoveResponse)
                        {
                            string deviceNames = string.Empty;
                            foreach (var lockDev in evidenceLockFailedRemoveResponse.FaultDevices)
                            {
                                // Current culture is used here, unlike the invariant culture in
                                // the other messages.
                                deviceNames = string.Format(CultureInfo.CurrentCulture, "{0}{1}{2}", deviceNames, lockDev.DeviceName, Environment.NewLine);
                            }
                            errorText = string.Format(CultureInfo.CurrentCulture, ReplaceHardwareResources.MsgBoxEvidenceLockFound, deviceNames);
                        }

                        if (String.IsNullOrEmpty(errorText))
                            errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxException, parameters.OldIPHardware.Name);
                        Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorText, owner);
                        return false;
                    }
                }
            }
            catch
            {
                // Any exception while building the command, sending it or reading replies ends in
                // the generic error naming the old hardware, and the method returns false.
                string errorText = string.Format(CultureInfo.InvariantCulture, ReplaceHardwareResources.MsgBoxException, parameters.OldIPHardware.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errorText, owner);
            }
            return false;
        }

        /// <summary>
        /// Returns a value indicating whether UpdateHardwareWizard can be started.
        /// Displays error message if false
        /// </summary>
        /// <param name="hardware">The hardware to update</param>
        /// <param name="hardwareDrivers">The resolved driver for selected hardware</param>
        /// <param name="owner">Window owner</param>
        /// <returns></returns>
        public static bool CanDisplayUpdateHardwareWizard(IPHardware hardware, HardwareDriver[] hardwareDrivers, IWin32Window owner)
        {
            // The hardware's driver id must appear in the supplied array; a null array counts as
            // no driver.
            if (hardwareDrivers == null || hardwareDrivers.FirstOrDefault(x => x.Id == hardware.IDHardwareDriver) == null)
            {
                string errString = string.Format(CultureInfo.CurrentCulture, ReplaceHardwareResources.MsgBoxUpdateHardware_NoDriver, hardware.Name);
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errString, owner);
                return false;
            }

            //Don't allow update if recording server playbacksvr not running!
            if (StaticApp.App.LiveStream != null) //Don't break if using old core
            {
                // This status lookup runs only when a live stream client exists; without one the
                // recorder check is skipped and only the driver check applies.
                RecorderStatusInfo recorderInfo = StaticApp.App.LiveStream.GetRecorderStatus(hardware.IDRecorder);
                // The recorder must report no status flag, and unless its connection is Limited it
                // must also be connected; a missing status also blocks the wizard.
                if (recorderInfo == null || (!recorderInfo.Status.Equals(RecorderStatuses.None) ||
                                             (recorderInfo.ConnectionStatus != RecorderConnectionStatus.Limited && recorderInfo.ConnectionStatus != RecorderConnectionStatus.Connected)))
                {
                    // Blocks the wizard for any recorder that fails the status test, naming the
                    // hardware in the message.
                    string errString = string.Format(CultureInfo.CurrentCulture, ReplaceHardwareResources.MsgBoxUpdateHardware_NoRecordingServer, hardware.Name);
                    Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, errString, owner);
                    return false;
                }
            }
            // Reached when the driver was found and the recorder check passed or was skipped.
            return true;
        }
    }
}

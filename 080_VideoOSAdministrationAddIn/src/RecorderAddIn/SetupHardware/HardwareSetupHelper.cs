/*
 * Sets an initial user name and password on network hardware through the recording server, then
 * rescans the devices that accepted it. Start creates the dialog view model with this object as
 * its model. ConfigureAllSelectedHardwareAsync relies on that view model, so Start must run first.
 * It opens one ServerManager connection and sends one initial-user command per selected device,
 * all in parallel. When every reply is in, the successful devices go into a single manual scan
 * session. The dialog's progress for a device is set to 50 when its command finishes, and to 100
 * when the scan matches it or ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.WpfControls;
using VideoOS.Administration.WpfControls.HardwareSetupDialog;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Communication;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Administration.AddIn.Util;
using VideoOS.Management.VmoClient;
using Credentials = VideoOS.Common.Integration.DeviceDiscovery.Credentials;

namespace VideoOS.Administration.AddIn.RecorderAddIn.SetupHardware
{
    /// <summary>
    /// Acts as the dialog's IHardwareSetupModel, holding the device list and driver choices and
    /// carrying out the apply step.
    /// </summary>
    internal class HardwareSetupHelper: IHardwareSetupModel
    {
        /// <summary>
        /// Parent window for the dialog and for each device's error message box.
        /// </summary>
        private readonly IWin32Window _owner;
        /// <summary>
        /// Devices hands out this same list rather than a copy, and the readonly field is never
        /// replaced.
        /// </summary>
        private readonly List<HardwareSetupDevice> _devices;
        /// <summary>
        /// Null until Start runs.
        /// </summary>
        private HardwareSetupDialogViewModel _viewModel;

        public HardwareSetupHelper(IWin32Window owner)
        {
            _owner = owner;
            _devices = new List<HardwareSetupDevice>();
        }
        public void Start()
        {
            _viewModel = new HardwareSetupDialogViewModel(_owner, this);
            _viewModel.Start();
        }
        public IList<HardwareSetupDevice> Devices { get { return this._devices; } }
        /// <summary>
        /// Must be set before a rescan, because PrepareDriverSelections joins the scanned devices'
        /// driver numbers against its Items.
        /// </summary>
        public DriverSelections DriverSelections { get; set; }
        /// <summary>
        /// Runs the whole apply step on one connection to the home site, with the dialog switched
        /// to ApplyingChanges mode while the commands run.
        /// </summary>
        public async Task ConfigureAllSelectedHardwareAsync(string newUserName, string newPassword)
        {
            try
            {
                using(new Common.Controls.WaitCursor())
                {
                    var managementServer = Client.StaticApp.App.VmoClient.ManagementServer;
                    var serverManager = new ServerManager(managementServer.Id);
                    try
                    {
                        var connectionInfo = Client.StaticApp.App.HomeSiteConnectionInfo;
                        serverManager.Connect(connectionInfo);
                        serverManager.Start(new VideoOS.Administration.WpfControls.Interop.Win32Window(_viewModel.HardwareSetupWindow));
                        _viewModel.Mode = HardwareSetupDialogViewModel.DialogMode.ApplyingChanges;
                        // ToArray starts every command at once. They all share serverManager,
                        // which is why each command's handler filters responses by token.
                        var downloadTasks = Devices
                            .Where(device => device.Selected)
                            .Select(device => ConfigureSingleHardwareAsync(serverManager, device, newUserName, newPassword))
                            .ToArray();
                        await Task.WhenAll(downloadTasks);
                        // Results are read only after WhenAll, so Result does not block. Null
                        // entries are devices that were skipped or failed, and they stay out of
                        // the rescan.
                        var rescanDevices = downloadTasks
                            .Select(t => t.Result)
                            .Where(dev => dev!=null)
                            .ToList();
                        await ScanHardwareAsync(serverManager, rescanDevices);
                    }
                    finally
                    {
                        // Runs even when a command or the scan throws, so the connection is always
                        // closed before disposal.
                        serverManager.Disconnect();
                        serverManager.Dispose();
                    }
                }
            }
            catch(Exception)
            {
                // Any exception ends the apply without a message; the outer finally still returns
                // the dialog to credential editing.
                return;
            }
            finally
            {
                // Restores the dialog whether the apply succeeded, failed or threw.
                _viewModel.Mode = HardwareSetupDialogViewModel.DialogMode.EditCredentials;
                _viewModel.PageTitleText = HardwareSetupStringResources.TextTitle;
                _viewModel.ProgressBarVisible = false;
            }
        }
        /// <summary>
        /// Sends the initial-user command to one device and waits for its reply. Returns the device
        /// on success so it can be rescanned, or null when it was skipped or failed.
        /// </summary>
        private async Task<HardwareSetupDevice> ConfigureSingleHardwareAsync(ServerManager serverManager, HardwareSetupDevice setupDevice, string newUsername, string newPassword)
        {
            // Only devices that are not configured yet or that failed before are sent the command; any other
            // status returns null, which leaves the device out of the rescan.
            if(setupDevice.Status != HardwareSetupStatus.NotConfigured && setupDevice.Status != HardwareSetupStatus.Failed)
            {
                return null;
            }

            setupDevice.Status = HardwareSetupStatus.Configuring;
            // An existing user name on the device is kept and only the password is new; the
            // entered name is used only when the device has none.
            var hardwareUser = new HardwareUser()
            {
                UserName = string.IsNullOrEmpty(setupDevice.UserName) ? newUsername : setupDevice.UserName,
                UserPassword = newPassword,
            };
            HardwareSetupDevice returnResult = null;

            var hardwareAddress = UriHandler.CreateHttpUri(setupDevice.Host, setupDevice.Port);
            // The secure port is passed only when the device has one; otherwise the command gets
            // null.
            var setupInitUserCommand = new SetupInitialHardwareUserCommand(setupDevice.RecorderId, hardwareAddress, setupDevice.DriverNumber, hardwareUser, setupDevice.SecurePort.HasValue ? setupDevice.SecurePort.Value : (int?)null);

            VideoOS.Common.Integration.Command.ResponseBase response = null;
            // Responses for the other devices' commands arrive on the same events, so only the
            // reply carrying this command's token is kept.
            EventHandler<ResponseReceivedEventArgs> responseHandler = (s, eventArgs) =>
            {
                if(eventArgs.Response?.Token == setupInitUserCommand.Token)
                {
                    response = eventArgs.Response;
                }
            };

            // Both events are subscribed before the command is sent, so a reply that arrives
            // quickly is not missed.
            serverManager.ResponseReceived += responseHandler;
            serverManager.CommandFailed += responseHandler;
            serverManager.SendCommand(setupInitUserCommand);

            try
            {
                try
                {
                    // Polls every 25 ms for up to 95 seconds. A TimeoutException from the wait
                    // becomes a TimeoutResponse and is handled as a failure.
                    await TaskHelper.WaitUntil(
                            () => response != null,
                            TimeSpan.FromMilliseconds(25),
                            TimeSpan.FromSeconds(95));
                }
                catch(TimeoutException)
                {
                    response = new VideoOS.Common.Integration.Command.TimeoutResponse();
                }

                // On success the status stays Configuring; the rescan later sets it to Configured.
                if(response is SuccessResponse)
                {
                    setupDevice.UserName = string.IsNullOrEmpty(setupDevice.UserName) ? newUsername : setupDevice.UserName;
                    setupDevice.Password = newPassword;
                    // Deselecting the device keeps a later apply from sending the command to it
                    // again.
                    setupDevice.Selected = false;

                    returnResult = setupDevice;
                }
                else
                {
                    setupDevice.Status = HardwareSetupStatus.Failed;
                    // Stays empty when the reply is neither a timeout nor an ErrorResponse.
                    string errorText = string.Empty;
                    if(response is TimeoutResponse)
                    {
                        errorText = HardwareSetupStringResources.TimeoutError;
                    }
                    if(response is ErrorResponse errorResponse)
                    {
                        // Codes 0, 17, 18, 19, 20, 24 and 26 each have their own message, and 1, 2
                        // and any other code fall back to the generic error.
                        switch(errorResponse.ErrorCode)
                        {
                            case 0:
                                errorText = HardwareSetupStringResources.ErrorOperationUsupported;
                                break;
                            case 1:
                            case 2:
                                errorText = HardwareSetupStringResources.GenericError;
                                break;
                            case 17:
                                errorText = HardwareSetupStringResources.ErrorUserNameTooShort;
                                break;
                            case 18:
                                errorText = HardwareSetupStringResources.ErrorUserNameTooLong;
                                break;
                            case 19:
                                errorText = HardwareSetupStringResources.ErrorPasswordTooWeak;
                                break;
                            case 20:
                                errorText = HardwareSetupStringResources.ErrorPasswordTooLong;
                                break;
                            case 24:
                                errorText = HardwareSetupStringResources.ErrorPasswordInvalidCharacter;
                                break;
                            case 26:
                                errorText = HardwareSetupStringResources.ErrorNotInFactoryDefaultState;
                                break;
                            default:
                                errorText = HardwareSetupStringResources.GenericError;
                                break;
                        }
                    }
                    // The lambda captures errorText, so the warning shows this attempt's message
                    // whenever the user opens it.
                    setupDevice.ShowErrorCommand = new VideoOS.Administration.WpfControls.Mvvm.DelegateCommand(param => Common.Controls.Utils.ShowMessageAsWarning(OemResources.Instance.Manager.ApplicationName, errorText, _owner));
                }
                return returnResult;
            }
            finally
            {
                // Runs on success and on failure, so every device that got a command reaches 50,
                // and both handlers are always removed.
                _viewModel.ReportProgress(setupDevice.DeviceId, 50);

                serverManager.ResponseReceived -= responseHandler;
                serverManager.CommandFailed -= responseHandler;
            }
        }

        /// <summary>
        /// Runs one manual scan over the given devices and records each device's discovery when the
        /// scan reports it. Returns at once for an empty set.
        /// </summary>
        private async Task ScanHardwareAsync(ServerManager serverManager, IEnumerable<HardwareSetupDevice> scanDevices)
        {
            if(!scanDevices.Any())
            {
                return;
            }

            // Set by any of the completion, error or timeout events, and polled by the wait below.
            bool completed = false;
            EventHandler<ScanProgressEventArgs> progressHandler = (s, e) => {
                // A progress event can report several discoveries at once. Each one that matches a
                // scanned device updates that device's driver number and discovery and marks it
                // Configured.
                if(e.ScanResult.DiscoveredHardware != null)
                {
                    foreach(var discovery in e.ScanResult.DiscoveredHardware)
                    {
                        var match = FindMatchingSetupDeviceByDiscovery(scanDevices, discovery);
                        if(match != null)
                        {
                            match.DriverNumber = discovery.DriverNumber;
                            match.UpdatedDiscovery = discovery;
                            match.Status = HardwareSetupStatus.Configured;
                            _viewModel.ReportProgress(match.DeviceId, 100);
                        }
                    }
                }
            };
            EventHandler<ScanSessionErrorResponseEventArgs> errorHandler = (s, e) => completed = true;
            EventHandler<EventArgs> completeHandler = (s, e) => completed = true;
            EventHandler<EventArgs> timeoutHandler = (s, e) => completed = true;

            var scanSession = new ScanSession(serverManager);
            try
            {
                scanSession.ScanComplete += completeHandler;
                scanSession.ScanError += errorHandler;
                scanSession.ScanProgress += progressHandler;
                scanSession.ScanTimeOut += timeoutHandler;

                var scanPriorities = new ScanPriorities();
                var driverSelections = PrepareDriverSelections(scanDevices);
                var addressDriverPairs = PrepareAddressDriverPairs(scanDevices);
                var credential = PrepareCredentials(scanDevices);
                // The scan runs on the recorder of the first device, even when the others name a
                // different recorder.
                scanSession.StartManualScanSession(
                    scanDevices.First().RecorderId,
                    credential,
                    false,
                    scanPriorities,
                    driverSelections,
                    addressDriverPairs);

                // Polls every 25 ms for up to 300 seconds; a session that has not signalled an end
                // by then is cancelled.
                await TaskHelper.WaitUntil(
                    () => completed,
                    TimeSpan.FromMilliseconds(25),
                    TimeSpan.FromSeconds(300));

                if(!completed)
                {
                    scanSession.Cancel();
                }
            }
            finally
            {
                scanSession.ScanComplete -= completeHandler;
                scanSession.ScanError -= errorHandler;
                scanSession.ScanProgress -= progressHandler;
                scanSession.ScanTimeOut -= timeoutHandler;
                scanSession.UnregisterEvents();
                // Every scanned device ends as Configured at 100, whether or not the scan found
                // it.
                foreach(var device in scanDevices)
                {
                    device.Status = HardwareSetupStatus.Configured;
                    _viewModel.ReportProgress(device.DeviceId, 100);
                }
            }
        }

        /// <summary>
        /// Collapses equal name and password pairs, so three devices where two share the same pair
        /// give two credentials.
        /// </summary>
        private static Credentials PrepareCredentials(IEnumerable<HardwareSetupDevice> devices)
        {
            var distinctCredentials =
                new HashSet<(string username, string password)>();
            foreach(HardwareSetupDevice device in devices)
            {
                distinctCredentials.Add((device.UserName, device.Password));
            }

            var ret = new Credentials();
            foreach(var cred in distinctCredentials)
            {
                var username = cred.username;
                var password = cred.password;
                ret.Items.Add(new Credential(
                    username,
                    password));
            }
            return ret;
        }
        /// <summary>
        /// Builds one address entry per device. The secure flag follows whether a secure port
        /// exists, with 0 as the port when it does not.
        /// </summary>
        private static AddressDriverPairs PrepareAddressDriverPairs(IEnumerable<HardwareSetupDevice> devices)
        {
            var ret = new AddressDriverPairs();
            foreach(var device in devices)
            {
                ret.Items.Add(
                    device.Host,
                    (ushort)device.Port,
                    -1,
                    device.SecurePort.HasValue,
                    device.SecurePort.HasValue ? device.SecurePort.Value : (ushort)0);
            }
            return ret;
        }
        /// <summary>
        /// Finds the groups of the devices' driver numbers and queues every driver in those groups
        /// with the value 1. For example, devices on drivers 5 and 7 that both sit in one group
        /// queue all drivers of that group once.
        /// </summary>
        private ScanPriorities PrepareDriverSelections(IEnumerable<HardwareSetupDevice> devices)
        {
            var queueCommand = new ScanPriorities();

            var driverNumbers = devices.Select(d => d.DriverNumber).Distinct();

            var driverGroups = driverNumbers.Join(DriverSelections.Items, num => num, dr => dr.Number, (num, gr) => gr.GroupName).Distinct();
            foreach(var ds in DriverSelections.Items.Where(ds => driverGroups.Contains(ds.GroupName)))
            {
                queueCommand.Items.Add(ds.Number, 1);
            }
            return queueCommand;
        }

        /// <summary>
        /// Matches on host, ignoring case, and on port, using the discovery's secure port when it
        /// reports UseSecurePort and its plain port otherwise. The first match wins.
        /// </summary>
        private static HardwareSetupDevice FindMatchingSetupDeviceByDiscovery(
            IEnumerable<HardwareSetupDevice> rescanDevices,
            Discovery discovery)
        {
            return rescanDevices.FirstOrDefault(d => string.Equals(d.Address.Host, discovery.Address, StringComparison.OrdinalIgnoreCase)
                    && d.Address.Port == (discovery.UseSecurePort ? discovery.SecurePort : discovery.Port));
        }
    }
}

/*
 * Runs an add-hardware task for a recording server and reports its course to a response sink as
 * progress, failure or success responses. Execute checks its inputs and hands off to
 * ProcessCommand. ProcessCommand first resolves the recorder's default storage. It then obtains
 * hardware setup information in one of two ways: it builds it from supplied definition XML, after
 * checking that the recorder is unavailable and that no stored http/https hardware shares the host
 * and port, or it sends a HardwareSetupInformationCommand through the local command processor and
 * waits for the reply. That information becomes disabled, named hardware and device settings,
 * which are added to a configuration manager, and the changes are sent back through the local
 * command processor to be persisted. Each failure becomes a TaskError with a numeric code and
 * resource text and ends the task; success returns the new hardware id as XML.
 */
using System;
using System.Xml;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.Common.Integration.Definition;
using VideoOS.Common.Integration.HardwareSetup;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Server.DataComponents;
using VideoOS.Server.Properties;
using VideoOS.Server.RecorderCommunication;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Handler for AddHardwareTaskCommand.
    /// </summary>
    internal class AddHardwareTaskCommandHandler : ICommandHandler
    {
        /// <summary>
        /// The handler's only state. It is set once by the constructor and shared by every caller
        /// of Clone, and each property below reads through it on every access.
        /// </summary>
        private IServerEnvironment serverEnvironment;

        /// <summary>
        /// These accessors look up the environment's member at call time rather than caching it at
        /// construction.
        /// </summary>
        private ILogger Logger => serverEnvironment.Server.Logger;

        private IConfigurationDataLoader DataLoader => serverEnvironment.ConfigurationDataLoader;

        private IRecorderCommManager RecorderCommManager => serverEnvironment.RecorderCommManager;

        private ILocalCommandProcessor LocalCommandProcessor => serverEnvironment.LocalCommandProcessor;

        /// <summary>
        /// Codes carried by HardwareUnsupportedResponse.ErrorCode. AcquireHardwareSetupInfo maps
        /// each one to a pair of task error codes: one used when the response names a product and
        /// one used when it does not.
        /// </summary>
        private static class ICPHardwareNotSupportedErrorCodes
        {
            public const int UnknownServerType = 1;
            public const int UnknownProductVersion = 2;
            public const int VersionNotSupported = 3;
            public const int ServerNotSupported = 4;
        }

        /// <summary>
        /// Codes carried by HardwareSetupErrorResponse.ErrorCode. AcquireHardwareSetupInfo maps
        /// each to its own task error code and sends any other value to a generic code, keeping the
        /// raw value as the sub error code.
        /// </summary>
        private static class ICPErrorCodes
        {
            public const int LogOnErrorNoAdminAccess = 100;
            public const int LogOnErrorNoAccess = 101;
            public const int NoRecordersError = 102;
        }

        /// <summary>
        /// Initializes a new instance of the AddHardwareTaskCommandHandler class.
        /// </summary>
        /// <param name="serverEnvironment">Server environment instance.</param>
        public AddHardwareTaskCommandHandler(IServerEnvironment serverEnvironment)
        {
            // A null environment is rejected here because every property accessor dereferences it
            // without a check.
            if (serverEnvironment == null)
            {
                throw new ArgumentNullException("serverEnvironment");
            }

            this.serverEnvironment = serverEnvironment;
        }

        /// <summary>
        /// Gets cloned command handler.
        /// </summary>
        /// <returns>Returns clone.</returns>
        public ICommandHandler Clone()
        {
            // Returns the same instance rather than a copy, so all callers share the one
            // environment reference.
            return this;
        }

        /// <summary>
        /// Executes the specified command by using the specified state.
        /// </summary>
        /// <param name="command">Command to execute.</param>
        /// <param name="state">State object passed through to the handler.</param>
        /// <param name="responseSink">Sink for pushing responses to the command.</param>
        /// <exception cref="ArgumentException">On wrong command type.</exception>
        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            // Only AddHardwareTaskCommand is served; any other command type, or null, fails the
            // cast and raises ArgumentException before anything reaches the sink.
            AddHardwareTaskCommand cmd = command as AddHardwareTaskCommand;

            if (cmd == null)
            {
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            // The call context is taken from the command itself; the state argument is not read
            // anywhere in this handler.
            ICallContextInfo callContextInfo = cmd.CallContextInfo;
            if (callContextInfo == null)
            {
                throw new ArgumentException("Object that implements ICallContextInfo expected.", "state");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink", "A response sink was not passed to the Execute() method.");
            }

            // ProcessCommand catches only TaskErrorException; other exceptions raised inside it
            // propagate to the caller of Execute instead of becoming sink responses.
            ProcessCommand(cmd, responseSink, callContextInfo);
        }

        private void ProcessCommand(AddHardwareTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo)
        {
            // The start time is fixed once and sent with every progress response of this task.
            // Progress goes 0, then 5 after the storage lookup, then up to 90 while waiting for
            // hardware, then 90 before the configuration update.
            DateTime taskStartTime = DateTime.UtcNow;
            int taskProgress = 0;
            responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress));

            //First - check which storageId to use for new hardware ...
            Guid storageId = QueryDefaultStorageId(cmd.RecordingServerId);
            // Guid.Empty comes back either from the lookup itself or after a logged
            // DatabaseException. Both end the task as fatal error 60274 before any hardware is
            // contacted.
            if (storageId == Guid.Empty)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60274;
                taskError.ErrorText = VmoResources.VMO60274;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return;
            }

            // Progress is 0 at this point, so this sends 5; AcquireHardwareSetupInfo continues
            // counting from this value.
            taskProgress = taskProgress + 5;
            responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress));

            //Next - get hardware setup information! Either from given XML or from connection to hardware :
            HardwareSetupInformation hardwareSetupInformation;
            // A non-empty DefinitionXml selects the local path: setup information is built from
            // the XML and the hardware is not contacted. A null or empty value selects the live
            // query through AcquireHardwareSetupInfo.
            if (!string.IsNullOrEmpty(cmd.DefinitionXml))
            {
                try
                {
                    // BuildHardwareSetupInfo raises TaskErrorException for unparsable XML, so that
                    // case ends the task with the exception's code, text and fatal flag.
                    hardwareSetupInformation = BuildHardwareSetupInfo(cmd);
                }
                catch (TaskErrorException taskError)
                {
                    TaskError error = new TaskError();
                    error.ErrorCode = taskError.ErrorCode;
                    error.ErrorText = taskError.Message;
                    responseSink.AddResponse(new TaskFailedResponse(taskError.IsFatal, error.ErrorText, error));
                    return;
                }

                //Check some things, that will be checked while checking on real hardware ...
                try
                {
                    // Each check has its own try, so a failure reports exactly that check's code.
                    // Because of this order, an available recorder fails with 60301 before the
                    // address list is ever read.
                    CheckRecorderOffline(cmd.RecordingServerId);
                }
                catch (TaskErrorException taskError)
                {
                    TaskError error = new TaskError();
                    error.ErrorCode = taskError.ErrorCode;
                    error.ErrorText = taskError.Message;
                    responseSink.AddResponse(new TaskFailedResponse(taskError.IsFatal, error.ErrorText, error));
                    return;
                }

                try
                {
                    // Compares cmd.Address with the addresses already stored for the recorder. A
                    // host-and-port match, or a database failure while listing, ends the task.
                    CheckIfHardwareWithSameAddressExists(cmd.RecordingServerId, cmd.Address);
                }
                catch (TaskErrorException taskError)
                {
                    TaskError error = new TaskError();
                    error.ErrorCode = taskError.ErrorCode;
                    error.ErrorText = taskError.Message;
                    responseSink.AddResponse(new TaskFailedResponse(taskError.IsFatal, error.ErrorText, error));
                    return;
                }
            }
            else
            {
                // The helper raises taskProgress by reference, capped at 90. On any failure or
                // timeout it sends the TaskFailedResponse itself and returns null, so only the
                // return is needed here.
                hardwareSetupInformation = AcquireHardwareSetupInfo(cmd, responseSink, callContextInfo, taskStartTime, ref taskProgress, 90);
                if (hardwareSetupInformation == null)
                {
                    //Error/Cancel while waiting for hardware setup information ...
                    return;
                }
            }

            //Now info is available - create setup structures and update configuration ...
            taskProgress = 90;
            // Progress is set to 90 on both paths, so the definition XML path jumps straight from
            // 5 to 90.
            responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress));

            // Hardware and device settings are built from the setup information plus the command's
            // address, credentials and custom data; the last argument is null on both paths.
            HardwareSetupSettings hardwareSetupSettings = HardwareSetupSettings.CreateFromHardwareSetupInfo(hardwareSetupInformation, cmd.Address, cmd.UserName, cmd.Password, cmd.CustomData, null); //Can't find hardware -> null
            // The new hardware and every device under it are added disabled. The hardware name is
            // set first because FindDeviceName receives hardwareSetupSettings, which by then
            // already holds that name.
            hardwareSetupSettings.Enabled = false;
            hardwareSetupSettings.Name = NamingScheme.FindHardwareName(HardwareNameTemplate.HardwareNameLowerCase, hardwareSetupSettings);
            foreach (DeviceSetupSettings deviceSetupSettings in hardwareSetupSettings.Devices)
            {
                deviceSetupSettings.Enabled = false;
                deviceSetupSettings.Name = NamingScheme.FindDeviceName(DeviceNameTemplate.DeviceNameLowerCase, hardwareSetupSettings, deviceSetupSettings);
            }

            Guid hardwareId;
            // The configuration manager is scoped to this block and disposed on every exit,
            // including the early return after a failed update.
            using (ConfigurationManager config = new ConfigurationManager(new ConfigurationDataSetLoader(DataLoader)))
            {
                VideoOS.Common.Integration.Configuration.Recorder recorder = config.Recorders[cmd.RecordingServerId];
                // This is a post-increment: it reports 90 and leaves taskProgress at 91, which is
                // never reported.
                responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress++));

                // The hardware acceleration mode follows licensing: Automatic when the feature
                // "HardwareAcceleratedVMD" is licensed, otherwise Off.
                bool HWVMD = serverEnvironment.LicenseManager.IsFeatureLicensed("HardwareAcceleratedVMD");
                Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType hardwareAccelMode =
                    HWVMD ? Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType.Automatic : Management.Common.HardwareAccelerationMode.HardwareAccelerationModeType.Off;

                // The hardware is placed on the storage id resolved at the start of the task. Its
                // ID is kept outside the using block so the result can use it.
                IPHardware iphardware = recorder.AddNewHardware(hardwareSetupSettings, storageId, hardwareAccelMode);
                hardwareId = iphardware.ID;

                // The dataset's changes are taken, wrapped in a transfer object and sent as an
                // UpdateConfigurationManagerCommand with PersistChanges set, through the local
                // command processor.
                ConfigurationDataSet newElements = config.Dataset.GetChanges();
                ConfigurationManagerDataTransferObject cfgmDto = new ConfigurationManagerDataTransferObject(newElements);

                UpdateConfigurationManagerCommand command = new UpdateConfigurationManagerCommand(cfgmDto);
                command.PersistChanges = true;

                IResponseCollector responseCollector2 = LocalCommandProcessor.ProcessCommandAsync(command, callContextInfo);
                ResponseBase response2 = null;
                try
                {
                    // Only the first response is read, with a wait of up to five minutes. A
                    // timeout becomes null, so it falls into the same failure branch as a
                    // non-success reply.
                    response2 = responseCollector2.GetNextResponse(TimeSpan.FromMinutes(5));
                }
                catch (TimeoutException)
                {
                    response2 = null;
                }

                // Anything other than SuccessResponse, including null after a timeout, is logged
                // and ends the task as fatal error 60293 with no success result.
                if (response2 != null && response2 is SuccessResponse)
                {
                    //Just continue ...
                }
                else
                {
                    //Error updating configuration ...
                    Logger.LogWarning("Failed to update configuration with added hardware. Response: {Response}", response2);

                    TaskError taskError = new TaskError();
                    taskError.ErrorCode = 60293;
                    taskError.ErrorText = VmoResources.VMO60293;

                    responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                    return;
                }
            }

            // The result carries only the new hardware id. It is serialized to XML for the success
            // response, which is the task's last message.
            AddHardwareTaskResult addHardwareTaskResult = new AddHardwareTaskResult();
            addHardwareTaskResult.HardwareId = hardwareId;
            responseSink.AddResponse(new TaskSuccessResponse(addHardwareTaskResult.ToXml()));
        }

        /// <summary>
        /// Check if hardware with same address is already added to the recorder.
        /// </summary>
        private void CheckIfHardwareWithSameAddressExists(Guid recorderId, Uri addressToCheck)
        {
            string[] allAdresses;
            try
            {
                // A DatabaseException is logged and rethrown as fatal TaskErrorException 60294
                // with the original as inner exception; ProcessCommand reports this as a task
                // failure.
                allAdresses = ConfigurationDataManager.QueryHardwareAddressesByRecorder(recorderId);
            }
            catch (DatabaseException ex)
            {
                Logger.LogWarning("AddHardwareTaskCommandHandler: Failed to look up existing hardware addresses for recorder. Recorder id: {RecorderId}; Exception: \n{Exception}", recorderId, ex);
                throw new TaskErrorException(VmoResources.VMO60294, 60294, true, ex);
            }

            foreach (string str in allAdresses)
            {
                if (Uri.TryCreate(str, UriKind.Absolute, out Uri uri))
                {
                    //ok - proper address ...
                    if ((string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) || string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)))
                    {
                        //ok - http/https address ...
                        if (string.Equals(addressToCheck.Host, uri.Host, StringComparison.OrdinalIgnoreCase) && addressToCheck.Port == uri.Port)
                        {
                            //... and match found ...
                            throw new TaskErrorException(VmoResources.VMO60276, 60276, true);
                        }
                    }
                }
            }
        }

        private void CheckRecorderOffline(Guid recorderId)
        {
            // Throws fatal error 60301 when IsRecorderAvailable returns true, so the definition
            // XML path goes on only while the recorder is reported unavailable.
            bool recOnline = RecorderCommManager.IsRecorderAvailable(recorderId);
            if (recOnline)
            {
                //error : recorder not offline ...
                throw new TaskErrorException(VmoResources.VMO60301, 60301, true);
            }
        }

        private Guid QueryDefaultStorageId(Guid recorderId)
        {
            // Guid.Empty is both the starting value and the result after a DatabaseException,
            // which is logged and not rethrown; the caller treats Guid.Empty as a failure.
            Guid storageId = Guid.Empty;

            try
            {
                storageId = ConfigurationDataManager.FindDefaultStorageIdByRecorder(recorderId);
            }
            catch (DatabaseException ex)
            {
                Logger.LogWarning("AddHardwareTaskCommandHandler: Failed to look up default storage id for recorder. Recorder id: {RecorderId}; Exception: \n{Exception}", recorderId, ex);
            }

            return storageId;
        }

        /// <summary>
        /// Build a HardwareSetupInformation object from the given Definition Xml
        /// </summary>
        private static HardwareSetupInformation BuildHardwareSetupInfo(AddHardwareTaskCommand cmd)
        {
            MainDefinition def;
            try
            {
                // Unparsable XML raises XmlException, which becomes fatal TaskErrorException 60295
                // with the parser's exception as inner exception. Other exceptions from loading
                // pass through unchanged.
                def = MainDefinition.LoadXml(cmd.DefinitionXml);
            }
            catch (XmlException ex)
            {
                throw new TaskErrorException(VmoResources.VMO60295, 60295, true, ex);
            }

            //Setup HardwareSetupInfo to get Xml with collected values...
            Guid driverId = def.Driver.Id;
            // Driver id, driver number and product id are read from the parsed definition. The
            // hardware definition XML stored below is a stripped copy of the raw command text, not
            // something produced from def.
            int driverNumber = def.Driver.Number;
            string productName = def.HardwareDefinition.ProductId;

            //Any UserName/Password/Address/Port is defined by driver info in configuration, so remove it from definition xml ...
            //CameraDriver.DriverSetupInformationCommandHandler.CompleteDriverSettings also add UserName/Password from configuration (or later from device settings)
            string hardwareDefinitionXml = DefinitionUtility.RemoveHardwareSpecificInfoFromHardwareDefinitionXml(cmd.DefinitionXml);

            // Hardware-level settings gather the hardware's capabilities, and its PTZ capabilities
            // when present, into one DriverSettings instance.
            DriverSettings driverSettings = new DriverSettings();
            DefinitionUtility.InitializeSettings(def, def.HardwareDefinition.Capabilities, driverSettings);
            if (def.HardwareDefinition.PtzSettings != null)
            {
                DefinitionUtility.InitializeSettings(def, def.HardwareDefinition.PtzSettings.Capabilities, driverSettings);
            }

            HardwareSettingUtilities hardwareSetting = new HardwareSettingUtilities(driverSettings);
            // Fixed MAC address, serial number and firmware version values are set through a
            // HardwareSettingUtilities built over driverSettings, before driverSettings is saved
            // to XML.
            hardwareSetting.MacAddress = "000000000000";
            hardwareSetting.SerialNumber = "000000000000";
            hardwareSetting.FirmwareVersion = "0.00";

            string hardwareSettingsXml = driverSettings.SaveAsXml();

            // The hardware entry is created before the loop, which adds one DeviceSetupInformation
            // to its Devices for each device definition, in definition order.
            HardwareSetupInformation hardwareSetupInformation = new HardwareSetupInformation(
                driverId, hardwareDefinitionXml, hardwareSettingsXml, productName, driverNumber);

            //Fill device information
            foreach (DeviceDefinition deviceDefinition in def.HardwareDefinition.DeviceDefinitions)
            {
                // Each device gets a fresh DriverSettings filled from its own capabilities, its
                // PTZ capabilities if any, and the capabilities of each stream and each metadata
                // item, so the saved XML combines all of them.
                DriverSettings deviceSettings = new DriverSettings();
                DefinitionUtility.InitializeSettings(def, deviceDefinition.Capabilities, deviceSettings);
                if (deviceDefinition.PtzSettings != null)
                {
                    DefinitionUtility.InitializeSettings(def, deviceDefinition.PtzSettings.Capabilities, deviceSettings);
                }
                foreach (StreamDefinition sd in deviceDefinition.Streams)
                {
                    DefinitionUtility.InitializeSettings(def, sd.Capabilities, deviceSettings);
                }
                foreach (MetadataItemDefinition md in deviceDefinition.MetadataItems)
                {
                    DefinitionUtility.InitializeSettings(def, md.Capabilities, deviceSettings);
                }

                string devicehardwareSettingsXml = deviceSettings.SaveAsXml();

                // The preset collection is newly constructed and no presets are added here, so its
                // saved XML is what each new device starts with.
                PtzPresetCollection presetCollection = new PtzPresetCollection();
                // The default stream XML is derived from the device definition together with the
                // settings XML saved just above, so it must be computed after the capability
                // loops.
                string devicehardwareDefaultStreamXml = VideoOS.Common.Integration.Configuration.Device.GetDefaultStreamXml4NewDevice(deviceDefinition, devicehardwareSettingsXml);

                // Hwid supplies both the device id text and, through its Type, the registered
                // device type string.
                string deviceType = RegisteredDeviceType.GetDeviceTypeString(deviceDefinition.Hwid.Type);
                DeviceSetupInformation dsi = new DeviceSetupInformation(deviceDefinition.Hwid.Text, deviceType, devicehardwareSettingsXml, presetCollection.SaveAsXml(), devicehardwareDefaultStreamXml);
                hardwareSetupInformation.Devices.Add(dsi);
            }
            return hardwareSetupInformation;
        }

        private HardwareSetupInformation AcquireHardwareSetupInfo(AddHardwareTaskCommand cmd, IResponseSink responseSink, ICallContextInfo callContextInfo, 
            DateTime taskStartTime, ref int taskProgress, int maxTaskProgress)
        {
            // This starts at 0 while the caller's progress is already 5, so the first heartbeat
            // always produces a report.
            int taskProgressReported = 0; //Task progress maintained by this on its own - to avoid too many updates of task progress ... reset every hardware setup info response ...
            Guid recorderId = cmd.RecordingServerId;
            Uri address = cmd.Address;
            string userName = cmd.UserName;
            string password = cmd.Password;
            string customData = cmd.CustomData;
            int driverNumber = cmd.DriverNumber;
            string httpRootAdjustment = string.Empty; 
            bool sendFormPost = false;
            HardwareSetupInformationCommand hardwareSetupInformationCommand = new HardwareSetupInformationCommand(recorderId, address, userName, password, customData, driverNumber, httpRootAdjustment, sendFormPost, (cmd.Address.Scheme == Uri.UriSchemeHttps) ? cmd.Address.Port : (int?)null);

            IResponseCollector responseCollector =
                LocalCommandProcessor.ProcessCommandAsync(hardwareSetupInformationCommand, callContextInfo);

            ResponseBase response;
            // Each heartbeat restarts the two-minute wait, so there is no fixed total limit while
            // heartbeats keep arriving. Any other response, or a timeout turned into null, ends
            // the loop.
            while (true)
            {
                try
                {
                    response = responseCollector.GetNextResponse(TimeSpan.FromMinutes(2));
                }
                catch (TimeoutException)
                {
                    response = null;
                }

                Logger.LogInformation("Add hardware task - response received. Response: {Response}", response == null ? "<NULL>" : response.GetType().Name);

                if (response is HeartBeatResponse)
                {
                    // Starting from 5, heartbeats raise progress to 10, 15, 20 and so on. The
                    // seventeenth reaches 90; later heartbeats leave it at 90, which equals the
                    // value last sent, so no further reports go out.
                    taskProgress = Math.Min(maxTaskProgress, taskProgress + 5);
                    if (taskProgress != taskProgressReported)
                    {
                        //Avoid reporting progress if no updates ...
                        responseSink.AddResponse(new TaskProgressResponse(taskStartTime, taskProgress));
                        taskProgressReported = taskProgress;
                    }
                    continue;
                }

                break;
            }

            // A setup information response is the only success. Every branch below sends one fatal
            // TaskFailedResponse and returns null, which the caller takes as the end of the task.
            HardwareSetupInformationResponse hardwareSetupInformationResponse = response as HardwareSetupInformationResponse;
            if (hardwareSetupInformationResponse != null)
            {
                return hardwareSetupInformationResponse.HardwareSetupInformation;
            }

            // Null here means no reply came within two minutes of the start or of the last
            // heartbeat; this is reported as error 60275.
            if (response == null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60275;
                taskError.ErrorText = VmoResources.VMO60275;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            // Reported with the same code, 60276, that the duplicate address check uses on the
            // definition XML path.
            HardwareAlreadyAddedResponse hardwareAlreadyAddedResponse = response as HardwareAlreadyAddedResponse;
            if (hardwareAlreadyAddedResponse != null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60276;
                taskError.ErrorText = VmoResources.VMO60276;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            HardwareUnsupportedResponse hardwareUnsupportedResponse = response as HardwareUnsupportedResponse;
            // Product name and version become arguments 0 and 1 only when a name is given, and the
            // version falls back to empty. For example, ErrorCode 2 with ProductName "X" and no
            // version gives 60288 with text formatted from "X" and "", while ErrorCode 2 without a
            // name gives 60287.
            if (hardwareUnsupportedResponse != null)
            {
                TaskError taskError = new TaskError();
                string productName = string.Empty;
                string productVersion = string.Empty;

                if(!string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductName))
                {
                    productName = hardwareUnsupportedResponse.ProductName;
                    productVersion = string.IsNullOrEmpty(hardwareUnsupportedResponse.ProductVersion) ? string.Empty : hardwareUnsupportedResponse.ProductVersion;

                    taskError.Arguments.Add(0, productName); //same arguments for all errors ...
                    taskError.Arguments.Add(1, productVersion);
                }

                Logger.LogInformation("Add hardware task - UnsupportedResponse error code: {ErrorCode}", hardwareUnsupportedResponse.ErrorCode);
                // ServerNotSupported and every unlisted code share the last branch, giving 60292
                // or 60291. The named-product texts are formatted with CurrentCulture.
                switch (hardwareUnsupportedResponse.ErrorCode)
                {
                    case ICPHardwareNotSupportedErrorCodes.UnknownServerType:
                        if (!string.IsNullOrEmpty(productName))
                        {
                            taskError.ErrorCode = 60286;
                            taskError.ErrorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, VmoResources.VMO60286, productName, productVersion);
                        }
                        else
                        {
                            taskError.ErrorCode = 60285;
                            taskError.ErrorText = VmoResources.VMO60285;
                        }
                        break;
                    case ICPHardwareNotSupportedErrorCodes.UnknownProductVersion:
                        if (!string.IsNullOrEmpty(productName))
                        {
                            taskError.ErrorCode = 60288;
                            taskError.ErrorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, VmoResources.VMO60288, productName, productVersion);
                        }
                        else
                        {
                            taskError.ErrorCode = 60287;
                            taskError.ErrorText = VmoResources.VMO60287;
                        }
                        break;
                    case ICPHardwareNotSupportedErrorCodes.VersionNotSupported:
                        taskError.ErrorCode = 60289;
                        if (!string.IsNullOrEmpty(productName))
                        {
                            taskError.ErrorCode = 60290;
                            taskError.ErrorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, VmoResources.VMO60290, productName, productVersion);
                        }
                        else
                        {
                            taskError.ErrorCode = 60289;
                            taskError.ErrorText = VmoResources.VMO60289;
                        }
                        break;
                    case ICPHardwareNotSupportedErrorCodes.ServerNotSupported:
                    default:
                        if (!string.IsNullOrEmpty(productName))
                        {
                            taskError.ErrorCode = 60292;
                            taskError.ErrorText = string.Format(System.Globalization.CultureInfo.CurrentCulture, VmoResources.VMO60292, productName, productVersion);
                        }
                        else
                        {
                            taskError.ErrorCode = 60291;
                            taskError.ErrorText = VmoResources.VMO60291;
                        }
                        break;
                }

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            HardwareSetupErrorResponse hardwareSetupErrorResponse = response as HardwareSetupErrorResponse;
            if (hardwareSetupErrorResponse != null)
            {
                TaskError taskError = new TaskError();
                Logger.LogInformation("Add hardware task - HardwareSetupErrorResponse error code: {ErrorCode}", hardwareSetupErrorResponse.ErrorCode);
                // Codes 100, 101 and 102 map to fixed texts. Any other code is kept as
                // SubErrorCode, and the internal message is formatted into the text with
                // InvariantCulture and also stored as argument 0; for example, code 7 gives 60284
                // with sub error code 7.
                switch (hardwareSetupErrorResponse.ErrorCode)
                {
                    case ICPErrorCodes.LogOnErrorNoAdminAccess:
                        taskError.ErrorCode = 60282;
                        taskError.ErrorText = VmoResources.VMO60282;
                        break;
                    case ICPErrorCodes.LogOnErrorNoAccess:
                        taskError.ErrorCode = 60283;
                        taskError.ErrorText = VmoResources.VMO60283;
                        break;
                    case ICPErrorCodes.NoRecordersError:
                        taskError.ErrorCode = 60296;
                        taskError.ErrorText = VmoResources.VMO60296;
                        break;
                    default:
                        taskError.ErrorCode = 60284;
                        taskError.SubErrorCode = hardwareSetupErrorResponse.ErrorCode;
                        taskError.ErrorText = string.Format(System.Globalization.CultureInfo.InvariantCulture, VmoResources.VMO60284, hardwareSetupErrorResponse.ErrorMessageInternal);
                        taskError.Arguments.Add(0, hardwareSetupErrorResponse.ErrorMessageInternal);
                        break;
                }

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            // Recorder-unavailable, recorder-not-supported and timeout responses each map to one
            // fixed fatal code: 60277, 60278 and 60279 respectively.
            RecorderUnavailableResponse recorderUnavailableResponse = response as RecorderUnavailableResponse;
            if (recorderUnavailableResponse != null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60277;
                taskError.ErrorText = VmoResources.VMO60277;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            RecorderNotSupportedResponse recorderNotSupportedResponse = response as RecorderNotSupportedResponse;
            if (recorderNotSupportedResponse != null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60278;
                taskError.ErrorText = VmoResources.VMO60278;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            TimeoutResponse timeoutResponse = response as TimeoutResponse;
            if (timeoutResponse != null)
            {
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60279;
                taskError.ErrorText = VmoResources.VMO60279;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            ExceptionResponse exceptionResponse = response as ExceptionResponse;
            if (exceptionResponse != null)
            {
                // When the exception is a TargetInvocationException with an inner exception, only
                // the inner one is logged. In every case the task fails with 60281.
                if (exceptionResponse.Exception is System.Reflection.TargetInvocationException && exceptionResponse.Exception.InnerException != null)
                {
                    //Just log inner error, so exceptions are converted to XML ...
                    Logger.LogWarning("Failed to setup device during 'Add hardware'. [Error: {Exception}]", exceptionResponse.Exception.InnerException);
                }
                else
                {
                    Logger.LogWarning("Failed to setup device during 'Add hardware'. [Error: {Exception}]", exceptionResponse.Exception);
                }
                TaskError taskError = new TaskError();
                taskError.ErrorCode = 60281;
                taskError.ErrorText = VmoResources.VMO60281;

                responseSink.AddResponse(new TaskFailedResponse(true, taskError.ErrorText, taskError));
                return null;
            }

            // Any response type not matched above reaches this point; it is logged by its ToString
            // text and reported as fatal error 60280.
            Logger.LogWarning("Failed to setup device during 'Add hardware'. Unexpected response received. Response: {Response}", response == null ? "<NULL>" : response.ToString());
            TaskError taskError2 = new TaskError();
            taskError2.ErrorCode = 60280;
            taskError2.ErrorText = VmoResources.VMO60280;

            responseSink.AddResponse(new TaskFailedResponse(true, taskError2.ErrorText, taskError2));
            return null;
        }
    }
}

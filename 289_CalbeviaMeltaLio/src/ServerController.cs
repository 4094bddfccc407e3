/*
 * Exposes MeltaLio servers as devices over HTTP. At discovery it restores the saved server
 * instances. For the RADL-described camera, recording and event calls, it deserializes each
 * request into CamerasFormData and passes it to the matching ServerInstance. Creating a server is
 * asynchronous: PostServerCreate starts a worker thread that connects and saves the instance,
 * records the work in a dictionary keyed by device id, and PostServerCreateProgress is polled
 * until that thread ends. Clones share that dictionary, so a progress request served by any copy
 * sees the pending creation.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Infinias.EAC.RuleAction.Discovery;
using Infinias.EAC.RuleAction.WebServerPlugin;
using Infinias.EAC.WebSerializer;
using log4net;

namespace Calbevia.MeltaLio
{
    public class ServerController : DevicesControllerBase<ServerController, ServerInstance>
    {
        /// <summary>
        /// Given to each created instance's DeviceConfiguration as its configuration page address.
        /// </summary>
        const string _configPageUri = "/Calbevia/MeltaLio/Server/Configuration/Page";
        /// <summary>
        /// Set as ProgressMethod on the pending page built in PostServerCreate.
        /// </summary>
        const string _progressPageUri = "/Calbevia/MeltaLio/Server/Create/Progress";

        /// <summary>
        /// Page rendered when a create contract fails validation.
        /// </summary>
        private const string _configFile = "MeltaLioConfig.st";

        /// <summary>
        /// Pending creations keyed by the device id derived from the IP address. Entries are added
        /// in PostServerCreate, read while polling, and removed on success or on a progress error.
        /// Only this map links a running create thread to later progress requests.
        /// </summary>
        private Dictionary<string, CreatePendingContractContainer<ServerInstanceContract>> _deviceCreateDictionary;

        public ServerController()
        {
            
            Name = "Calbevia MeltaLio";
            CreateUIPath = "/Calbevia/MeltaLio/Server/Create/Page";
            DeviceConfiguration = new Configuration(this, "Calbevia.Config.Xml");

            _deviceCreateDictionary = new Dictionary<string, CreatePendingContractContainer<ServerInstanceContract>>();
        }

        public ServerController(ServerController controller) : base(controller)
        {
            // Copies the reference, not the entries, so the original and every clone work on one
            // dictionary; a new dictionary here would lose pending creations started on another
            // copy.
            _deviceCreateDictionary = controller._deviceCreateDictionary;
        }

        public override void BeginDiscoverDevices()
        {
            List<ServerInstance> serverInstances = null;
            // Retries without limit until the database read succeeds, so discovery blocks while
            // storage is unreachable; with a LoginRetryDelay of 30, each failed attempt logs and
            // then waits 30000 ms.
            while (true)
            {
                try
                {
                    serverInstances = GetPersistentData<List<ServerInstance>>();
                    break;
                }
                catch (Exception ex)
                {
                    int sleepSeconds = LoginRetryDelay;
                    Logfile.ErrorFormat("Error retrieving configuration from database.  Trying again in {0} seconds. Error: {1}", sleepSeconds, ex.Message);
                    Thread.Sleep(sleepSeconds * 1000);
                }
            }

            // When nothing has been saved yet, as on a first run, the container stays empty.
            if (serverInstances == null || serverInstances.Count == 0)
            {
                return;
            }

            foreach (ServerInstance instance in serverInstances)
            {
                DeviceContainer.Devices.Add(instance);
            }
        }

        public override void EndDiscoverDevices()
        {
        }

        public override object Clone()
        {
            return new ServerController(this);
        }

        public string GetServerRadl()
        {
            return GetRadl();
        }

        [RadlMethod(0, "Get a list of all discovered device instance names and their respective Ids")]
        [RealizedArgument(0, "Start Value (when acquiring names using paging)", "start", false, false, "The device number that represents the first device in a paged list.  Default is zero.", null)]
        [RealizedArgument(0, "Page Size", "pagesize", false, false, "Specify the number of devices you want returned in each call.  Default is 100.", null)]
        public string GetServerInstancesNames()
        {
            // Passes this method's MethodBase, which carries the RadlMethod and argument
            // attributes above, to the base lookup.
            return GetDevicesInstancesNames(MethodBase.GetCurrentMethod());
        }

        [RadlMethod(1, "Get a list of the device's input names and output names, along with their respective Ids")]
        [RealizedArgument(1, "Device Instance Id", "deviceid", true, false, "The Id of the device instance returned from GetInstancesNames", null)]
        [RealizedArgument(1, "Start Value (when acquiring names using paging)", "start", false, false, "The device number that represents the first device in a paged list.  Default is zero.", null)]
        [RealizedArgument(1, "Page Size", "pagesize", false, false, "Specify the number of devices you want returned in each call.  Default is 100.", null)]
        public string GetServerInstancesConfiguration()
        {
            return GetDevicesInstancesConfiguration();
        }

        [RadlMethod(2, "Get detailed list of all Cameras")]
        [UnrealizedArgument(2, "Device Instance", "deviceId", true, false,
            "The Device ID, which represents the IP Address of the server whose camera(s) you wish to modify",
            "/devices/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        public string GetServerCameras()
        {
            // Falls back to json when the format value is empty.
            string alterFormat = string.IsNullOrEmpty(Request.QueryString["format"].Value) ? "json" : Request.QueryString["format"].Value;

            // The whole query string is turned back into text and deserialized as query-string
            // data, so deviceId and the other keys map onto CamerasFormData properties.
            string body = Request.QueryString.ToString(true);

            CamerasFormData data = _serializer.Deserialize<CamerasFormData>(body, SerializeFormat.QueryString);

            ServerInstance instance = GetDeviceFromId(data.DeviceId);

            // An unknown device id throws rather than returning an error body.
            if (instance == null)
                throw new Exception(string.Format("Device Id {0} is not a valid device id.", data.DeviceId));

            // Hands the controller's log to the instance before the instance is used.
            instance.SetLogfile(Logfile);

            return "";
        }

        /// <summary>
        /// Two RADL methods share this handler. Method 3 fixes Recording=true and adds the optional
        /// timing and overlay arguments; method 4 fixes Recording=false. The Recording flag in the
        /// body picks the branch below.
        /// </summary>
        [RadlMethod(3, "Start Recording on one or more cameras")]
        [UnrealizedArgument(3, "Device Instance", "deviceId", true, false,
            "The Device ID, which represents the IP Address of the server whose camera(s) you wish to modify",
            "/devices/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        [UnrealizedArgument(3, "Camera FQID", "cameraFqids", true, true,
            "The FQID of the camera(s) you wish to enable recording", "/devices/cameras/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        [FixedArgument(3, "Recording=true")]
        [RealizedArgument(3, "Duration", "duration", false, false, "Optionally provide the number of seconds you wish recording to be enabled", null)]
        [RealizedArgument(3, "Pre-Alarm", "prealarm", false, false, "Optionally provide the number of seconds you wish to record prior to the event occurrence", null)]
        [RealizedArgument(3, "Post-Alarm", "postalarm", false, false, "Optionally provide the number of seconds you wish to record after the event ends", null)]
        [RealizedArgument(3, "Text Overlay", "overlay", false, false, "Optionally provide a text string that serves as text overlay on the video", null)]
        [RealizedArgument(3, "Delay Recording", "delay", false, false, "Optionally specify the number of seconds to delay the start of recording", null)] 
        [RadlMethod(4, "Stop Recording on one or more cameras")]
        [UnrealizedArgument(4, "Device Instance", "deviceId", true, false,
            "The Device ID, which represents the IP Address of the server whose camera(s) you wish to modify",
            "/devices/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        [UnrealizedArgument(4, "Camera FQID", "cameraFqids", true, true,
            "The FQID of the camera(s) you wish to stop recording", "/devices/cameras/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        [FixedArgument(4, "Recording=false")]
        public string PutServerCameras()
        {
            // Form bodies use the same query-string encoding, so the same deserializer reads them.
            string body = Request.Form.ToString(true);

            CamerasFormData data = _serializer.Deserialize<CamerasFormData>(body, SerializeFormat.QueryString);

            string alterFormat = string.IsNullOrEmpty(Request.Form["format"].Value) ? "json" : Request.Form["format"].Value;

            ServerInstance instance = GetDeviceFromId(data.DeviceId);

            if (instance == null)
                throw new Exception(string.Format("Device Id {0} is not a valid device id.", data.DeviceId));

            instance.SetLogfile(Logfile);

            string retVal = string.Empty;
            // For example, a body with Recording=true and cameraFqids set calls StartRecording
            // with duration, prealarm and the other optional values; any body where Recording ends
            // up false goes on to StopRecording.
            if (data.Recording)
            {
                retVal = instance.StartRecording(data, alterFormat);
                // The instance's reply is logged at debug level and returned unchanged as the
                // response body.
                Logfile.Debug(retVal);
                return retVal;
            }

            retVal = instance.StopRecording(data, alterFormat);
            Logfile.Debug(retVal);
            return retVal;
        }

        [RadlMethod(5, "Get detailed list of all User-defined Events")]
        [UnrealizedArgument(5, "Device Instance", "deviceId", true, false,
            "The Device ID, which represents the IP Address of the server whose camera(s) you wish to modify",
            "/devices/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        public string GetServerEvents()
        {
            string alterFormat = string.IsNullOrEmpty(Request.QueryString["format"].Value) ? "json" : Request.QueryString["format"].Value;

            string body = Request.QueryString.ToString(true);

            CamerasFormData data = _serializer.Deserialize<CamerasFormData>(body, SerializeFormat.QueryString);

            ServerInstance instance = GetDeviceFromId(data.DeviceId);

            if (instance == null)
                throw new Exception(string.Format("Device Id {0} is not a valid device id.", data.DeviceId));

            instance.SetLogfile(Logfile);

            return "";
        }

        [RadlMethod(6, "Send a Calbevia User-Defined Event to Calbevia")]
        [UnrealizedArgument(6, "Device Instance", "deviceId", true, false,
            "The Device ID, which represents the IP Address of the server whose camera(s) you wish to modify",
            "/devices/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        [UnrealizedArgument(6, "Event FQID", "eventFqids", true, true,
            "The FQID of the event(s) you wish to enable recording", "/devices/events/names/values?deviceId={DeviceInstance}&start=0&pagesize=100&format=json")]
        public string PutServerEvents()
        {
            // Same flow as PutServerCameras, except the parsed eventFqids go to
            // SendUserDefinedEvent and there is no branch.
            string body = Request.Form.ToString(true);

            CamerasFormData data = _serializer.Deserialize<CamerasFormData>(body, SerializeFormat.QueryString);

            string alterFormat = string.IsNullOrEmpty(Request.Form["format"].Value) ? "json" : Request.Form["format"].Value;

            ServerInstance instance = GetDeviceFromId(data.DeviceId);

            if (instance == null)
                throw new Exception(string.Format("Device Id {0} is not a valid device id.", data.DeviceId));

            instance.SetLogfile(Logfile);

            string retVal = string.Empty;

            retVal = instance.SendUserDefinedEvent(data, alterFormat);
            Logfile.Debug(retVal);
            return retVal;
        }

        public string GetServerConfigurationPage()
        {
            return GetConfigurationPage<ServerInstanceContract>();
        }

        public string PostServerConfigurationValidate()
        {
            return "validate";
        }

        public string GetServerCreatePage()
        {
            // Prefills a new create form with the loopback address and blank credentials.
            ServerInstanceContract contract = new ServerInstanceContract();
            contract.IPAddress = "127.0.0.1";
            contract.Username = "";
            contract.Password = "";

            return contract.RenderPage();
        }

        public string PostServerCreate()
        {
            try
            {
                string body = Request.Form.ToString(true);
                ServerInstanceContract contract = _serializer.Deserialize<ServerInstanceContract>(body, SerializeFormat.QueryString);

                // ServerInstanceContract.Validate returns true for every contract, so this path is
                // taken for each deserialized form.
                if (contract.Validate())
                {
                    // The id from ToDeviceId is both the dictionary key and the PendingDeviceId
                    // that progress requests send back.
                    string deviceId = contract.IPAddress.ToDeviceId();

                    CreatePendingContract pending = new CreatePendingContract(RenderMode.Add);

                    pending.PendingDeviceId = deviceId;
                    pending.RefreshRate = 5000;
                    pending.ProgressMessage = string.Format("Connecting to {0}.  Please wait...", contract.IPAddress);
                    pending.ProgressMethod = _progressPageUri;
                    pending.BackgroundColor = "#FFFFFF";

                    // The watermark is optional; any failure loading the image leaves it unset and
                    // creation continues.
                    try
                    {
                        pending.Watermark = pending.ImageToBase64(this, "configWatermark.jpg", "jpg", "css");
                    }
                    catch { }

                    // CreateAndConnectToSystem runs on this thread, so the request can return the
                    // progress page at once instead of waiting for the connection.
                    Thread createThread = new Thread(this.CreateAndConnectToSystem);

                    CreatePendingContractContainer<ServerInstanceContract> container = new CreatePendingContractContainer<ServerInstanceContract>()
                    {
                        DeviceContract = contract,
                        PendingContract = pending,
                        Thread = createThread
                    };

                    //start thread
                    createThread.Start(container);

                    // The thread is already running when it is registered. Add throws if a
                    // creation for the same IP address is still recorded, for example after a
                    // second submit while the first is pending or has failed. The catch then
                    // aborts the old thread, waits one second and replaces the entry, so the new
                    // thread becomes the tracked one.
                    try
                    {
                        _deviceCreateDictionary.Add(deviceId, container);
                    }
                    catch
                    {
                        //hack to make sure something odd doesn't leave us with a thread running but without an
                        //ability to keep track of it via a dictionary entry

                        CreatePendingContractContainer<ServerInstanceContract> tmp = _deviceCreateDictionary[deviceId];
                        tmp.Thread.Abort();
                        System.Threading.Thread.Sleep(1 * 1000);
                        _deviceCreateDictionary.Remove(deviceId);

                        _deviceCreateDictionary.Add(deviceId, container);
                    }

                    // Add mode when no device has the contract's Id yet, Update when one does.
                    return pending.RenderPage(GetDeviceFromId(contract.Id) == null ? RenderMode.Add : RenderMode.Update);
                }
                else
                {
                    Logfile.DebugFormat("Validation failed on device {0}: {1}", contract.IPAddress, contract.ErrorText);
                    return contract.RenderPage(_configFile);
                }

            }
            catch (Exception ex)
            {

                // Errors are logged, and the request gets the fixed error text below instead of an
                // exception.
                Logfile.ErrorFormat("Error Creating new MeltaLio Server: {0}", ex.Message);
            }

            return "Error creating new MeltaLio Server: ";
        }

        /// <summary>
        /// Worker for PostServerCreate. Its only output is the Success flag and ErrorText on the
        /// container, which PostServerCreateProgress reads once IsAlive turns false.
        /// </summary>
        private void CreateAndConnectToSystem(object o)
        {
            CreatePendingContractContainer<ServerInstanceContract> data = o as CreatePendingContractContainer<ServerInstanceContract>;

            // Anything other than the expected container ends the thread without effect.
            if (data == null)
                return;

            string deviceId = data.DeviceContract.IPAddress.ToDeviceId();

            try
            {
                ServerInstance instance = null;
                bool update = true;

                // A known contract Id means an existing server is being edited; otherwise a fresh
                // instance is built and update stays false.
                instance = GetDeviceFromId(data.DeviceContract.Id);

                if (instance == null)
                {
                    update = false;
                    instance = new ServerInstance(data.DeviceContract);
                }

                instance.SetLogfile(Logfile);
                instance.IPAddress = data.DeviceContract.IPAddress;
                // For a new instance, this Id is replaced by a GUID below once the connection has
                // returned names.
                instance.Id = data.DeviceContract.Id;
                instance.SetCredentials(new Credentials(data.DeviceContract.Username, data.DeviceContract.Password, data.DeviceContract.Domain));
                instance.Name = "Calbevia MeltaLio (" + instance.IPAddress + ")";

                List<NameValuePair> ipAddressCameras = new List<NameValuePair>();
                List<NameValuePair> userDefinedEvents = new List<NameValuePair>();

                // These calls contact the server, and their exceptions land in the catch blocks
                // below. User-defined events are appended to the camera list, so both become IO
                // points of one configuration.
                ipAddressCameras = instance.GetCameraNames();
                userDefinedEvents = instance.GetUserDefinedEvents();
                ipAddressCameras.AddRange(userDefinedEvents);
                
                // An empty result, such as zero cameras and zero events, is treated as a failed
                // connection.
                if (ipAddressCameras.Count > 0)
                {
                    IOConfiguration ioConfiguration = new IOConfiguration(ipAddressCameras);
                    instance.DeviceConfiguration = new DeviceConfiguration((IOConfiguration)null, ioConfiguration, _configPageUri);

                    // When updating, the existing object is removed and added back so the
                    // container holds it once. The whole device list is then saved, and
                    // BeginDiscoverDevices restores it at the next start.
                    if (update)
                    {
                        DeviceContainer.Devices.Remove(instance);
                    }
                    else
                    {
                        instance.Id = Guid.NewGuid().ToString();
                    }

                    DeviceContainer.Devices.Add(instance);
                    data.Success = true;
                    SetPersistentData(DeviceContainer.Devices);
                }
                else
                {
                    data.DeviceContract.ErrorText = "Failed to connect to system.  Please verify that the information you entered is correct:";
                    data.Success = false;
                }
            }
            catch (VideoOS.Platform.ServerNotFoundDRARIVELException sfmex)
            {
                // Each failure path sets ErrorText so the re-rendered form shows why; the two
                // platform exceptions are handled the same way as the general one.
                data.Success = false;
                data.DeviceContract.ErrorText = "Failed to connect: " + sfmex.Message;
            }
            catch (VideoOS.Platform.InvalidCredentialsDRARIVELException imip)
            {
                data.Success = false;
                data.DeviceContract.ErrorText = "Failed to connect: " + imip.Message;
            }
            catch (Exception ex)
            {
                data.Success = false;
                data.DeviceContract.ErrorText = "Failed to connect: " + ex.Message;
            }
        }

        /// <summary>
        /// Polled by the progress page. While the worker is alive it returns the pending page
        /// again. After a failure it re-renders the form with ErrorText and keeps the entry; after
        /// success it drops the entry and renders the completion page.
        /// </summary>
        public string PostServerCreateProgress()
        {

            string pendingDeviceId = string.Empty;

            try
            {
                string body = Request.Form.ToString(true);
                CreatePendingContract contract = _serializer.Deserialize<CreatePendingContract>(body, SerializeFormat.QueryString);

                pendingDeviceId = contract.PendingDeviceId;

                if (_deviceCreateDictionary.ContainsKey(pendingDeviceId))
                {
                    CreatePendingContractContainer<ServerInstanceContract> data = _deviceCreateDictionary[pendingDeviceId];

                    if (data.Thread.IsAlive)
                    {
                        return data.PendingContract.RenderPage();
                    }
                    else
                    {
                        if (!data.Success)
                        {
                            return data.DeviceContract.RenderPage();
                        }
                        else
                        {
                            _deviceCreateDictionary.Remove(pendingDeviceId);

                            // A Create value of "1" selects Add mode; anything else selects
                            // Update.
                            return data.DeviceContract.RenderConfigCompletetPage(data.DeviceContract.Create == "1" ? RenderMode.Add : RenderMode.Update);
                        }
                    }
                }
                else
                {
                    // Reached when no creation was recorded for the id, or when its entry was
                    // already removed after success.
                    return "Error obtaining create data";
                }
            }
            catch
            {
                // Any error drops the entry, so a later poll for the same id falls into the
                // missing-entry branch.
                _deviceCreateDictionary.Remove(pendingDeviceId);
                return "Error processing progress page";
            }
        }
    }
}

/*
 * Wraps recorder configuration objects as platform Items so an administration tree can show
 * hardware, its devices, and the devices linked to them. A hardware item holds one IPHardware and,
 * on each GetRelated call, creates a DeviceItem for every device under it. A camera device item
 * also carries its PTZ presets as children and its positioning data. Both item types build a
 * dictionary of display strings the first time Properties is read and keep it for later reads. The
 * data comes from the offline configuration manager, the hosted-hardware store and the management
 * server's recording servers. Device property and link building is marshalled onto the UI
 * control's thread, and Util supplies the Kind mapping and recorder ServerId that both classes put
 * into their FQIDs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Administration.Client.Properties;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Definition;
using VideoOS.Management.VmoClient;
using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.UI;
using Device = VideoOS.Common.Integration.Configuration.Device;
using HostedHardware = VideoOS.Common.Integration.Configuration.HostedHardware;

namespace VideoOS.Administration.AddIn.PlatformAddIn.Environment
{
    /// <summary>
    /// Summary description for HardwareItem.
    /// </summary>
    public class HardwareItem : Item
    {
        /// <summary>
        /// Built from the hardware's recorder id by Util.BuildRecorderServerId, so it is null when
        /// that recorder is not in the offline configuration.
        /// </summary>
        private ServerId _serverId;                            // Cache the serverId
        /// <summary>
        /// A RecorderItemFolder created in the constructor; it stays null when the recorder lookup
        /// finds nothing, and GetParent then returns null.
        /// </summary>
        private Item _parentItem;
        private Image _icon;
        /// <summary>
        /// The configuration object every member reads from; the constructor guarantees it is not
        /// null.
        /// </summary>
        private IPHardware _hardware;
        /// <summary>
        /// Null until Properties is first read, then filled once and returned unchanged, so later
        /// edits to the hardware are not reflected.
        /// </summary>
        private Dictionary<string, string> _properties;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hardware">Hardware from the configuration API</param>
        public HardwareItem(IPHardware hardware)
        {
            // A null hardware is rejected up front because the lines below read its recorder id,
            // name and id directly.
            if (hardware == null)
                throw new ArgumentNullException("hardware");

            _hardware = hardware;
            // The ServerId can be null here when the recorder is unknown, and the FQID is then
            // built with that null ServerId.
            _serverId = Util.BuildRecorderServerId(hardware.IDRecorder);
            Name = hardware.Name;
            FQID = new FQID(_serverId, hardware.IDRecorder, hardware.ID, FolderType.No, Kind.Hardware);
            Recorder recorder = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[hardware.IDRecorder];
            // The null check allows the recorder lookup to yield nothing, in which case no parent
            // folder is created.
            if (recorder != null)
            {
                _parentItem = new RecorderItemFolder(recorder, StaticApp.App.VmoClient.ManagementServer.Id);
            }
            // Interconnected hardware gets its own image from the shared image list; all other
            // hardware uses the standard hardware image.
            if (hardware.IsInterconnectedProduct)
                Icon = VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.InterConnectedIx];
            else
                Icon = VideoOS.Platform.UI.Util.ImageList.Images[VideoOS.Platform.UI.Util.HardwareIx];
        }

        /// <summary>
        /// Gets the parent item in a tree like structure
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            return _parentItem;
        }

        /// <summary>
        /// Icon for item - visual representation
        /// </summary>
        public override Image Icon
        {
            get { return _icon; }
            set { _icon = value; }
        }

        /// <summary>
        /// Return child Items after being rebuild since content could have changed.
        /// </summary>
        /// <returns>List of child items</returns>
        public override List<Item> GetRelated()
        {
            // A new list and new DeviceItem instances are made on every call, so the result
            // follows the current Devices collection; no devices gives an empty list, never null.
            var items = new List<Item>();
            if (_hardware != null)
            {
                if (_hardware.Devices != null)
                {
                    foreach (Device dev in _hardware.Devices)
                    {
                        items.Add(new DeviceItem(dev));
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Get all the properties for a device
        /// </summary>
        public override Dictionary<string, string> Properties
        {
            get
            {
                // The field is assigned before the build runs, so an exception thrown part way
                // leaves the keys added so far, and later reads return that partial dictionary
                // without rebuilding.
                if (_properties == null)
                {
                    _properties = new Dictionary<string, string>();
                    BuildHardwareProperties();
                }
                return _properties;
            }
        }

        private void BuildHardwareProperties()
        {
            // Every key is added with Add, which throws on a duplicate key, so each property name
            // may appear only once in this method.
            _properties.Add("IsInterconnectedProduct", _hardware.IsInterconnectedProduct ? "Yes" : "No");

            string address = string.Empty;
            string userName = string.Empty;
            string password = string.Empty;
            string manufacturerId = string.Empty;
            string proxyUserName = string.Empty;
            string proxyPassword = string.Empty;
            // Hosted hardware takes its address and credentials from the hosted-hardware record
            // and its hosting server; other hardware uses its own URI and login.
            if (_hardware.HasHostedHardware)
            {
                // The read-only configuration manager is disposed as soon as the single lookup is
                // done.
                using (var confMgr = new ReadOnlyConfigurationManager(new HostingDataLoader()))
                {
                    HostedHardware hostedHardware = confMgr.FindHostedHardwareById(_hardware.HostedHardwareId);
                    // When no hosted record is found, a log entry is written and the address and
                    // credential keys are still added, holding empty strings.
                    if (hostedHardware != null)
                    {
                        // The address is the hosting server's internal address, the user name and
                        // password belong to the hosted hardware, and the proxy credentials come
                        // from the hosting server.
                        address = hostedHardware.HostingServer.InternalAddress;
                        userName = hostedHardware.UserName;
                        password = hostedHardware.Password;
                        manufacturerId = hostedHardware.ManufacturerId;
                        proxyUserName = hostedHardware.HostingServer.UserName;
                        proxyPassword = hostedHardware.HostingServer.Password;
                    }
                    else
                        EnvironmentManager.Instance.Log(true, GetType().Name, "Unable to find hosted hardware for:" + Name);
                }
            }
            else
            {
                // Direct hardware reports the full absolute URI text as its address.
                address = _hardware.Uri.AbsoluteUri;
                userName = _hardware.LoginID;
                password = _hardware.Password;
            }
            // These three keys are added on both paths, so consumers can rely on them being
            // present.
            _properties.Add("Address", address);
            _properties.Add("UserName", userName);
            _properties.Add("Password", password);

            _properties.Add("Description", _hardware.Description);
            _properties.Add("Enabled", _hardware.Enabled ? "Yes" : "No");
            // Taken from the master service of the recorder that owns this hardware.
            _properties.Add("WebServerURI", _hardware.Recorder.MasterService.WebServerUri.AbsoluteUri);
            _properties.Add("ProductID", _hardware.MainDefinition.HardwareDefinition.ProductId);
            _properties.Add("ProductName", _hardware.Name);
            // Invariant culture keeps the driver number digits independent of the user's locale.
            _properties.Add("DriverNumber", _hardware.DriverNumber.ToString(CultureInfo.InvariantCulture));
            // The UTC-based timestamp is shown in local time as the long date and long time in the
            // current culture, joined by one space.
            _properties.Add("LastModified", _hardware.LastModified.ToLocalTime().ToLongDateString() + " " +
                                              _hardware.LastModified.ToLocalTime().ToLongTimeString());

            // The proxy keys exist only for hosted hardware, so the key set differs between the
            // two kinds.
            if (_hardware.HasHostedHardware)
            {
                _properties.Add("ProxyManufacturerID", manufacturerId);
                _properties.Add("ProxyUserName", proxyUserName);
                _properties.Add("ProxyPassword", proxyPassword);
            }

            // A failure to read the MAC capability is logged and the key is left out; a null value
            // also leaves it out.
            try
            {
                var macAddress =
                    DefinitionUtility.GetCapabilityDisplayValue(_hardware.Definition, _hardware.Settings, TypeReferenceIds.MacAddress);
                if (macAddress != null)
                {
                    _properties.Add("MacAddress", macAddress);
                }
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.Log(true, "BuildCameraProperties", "MAC address not found:" + ex.Message);
            }

            // Model fallback: interconnected hardware uses the ProductName capability; other
            // hardware tries DetectedModelName, then ProductId; "?" is used when none yields a
            // value or any lookup throws.
            try
            {
                string model;
                if (_hardware.IsInterconnectedProduct)
                {
                    model = DefinitionUtility.GetCapabilityDisplayValue(_hardware.Definition, _hardware.Settings, TypeReferenceIds.ProductName);
                }
                else
                {
                    model = DefinitionUtility.GetCapabilityDisplayValue(_hardware.Definition, _hardware.Settings, TypeReferenceIds.DetectedModelName);
                    if (model == null)
                    {
                        model = DefinitionUtility.GetCapabilityDisplayValue(_hardware.Definition, _hardware.Settings, TypeReferenceIds.ProductId);
                    }
                }

                if (model == null)
                {
                    model = "?";
                }
                    
                _properties.Add("Model", model);
            }
            catch
            {
                _properties.Add("Model", "?");
            }

            // Driver group comes from the management server's recording server for this recorder.
            // Only the first driver whose number matches is used, no key is added when none
            // matches, and this part is not inside a try, so its exceptions reach the Properties
            // caller.
            var recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[_hardware.Recorder.ID];
            var hwDriverList = recorder.GetHardwareDrivers(true);
            foreach (var driverInfo in hwDriverList)
            {
                if (driverInfo.DriverNumber == _hardware.DriverNumber)
                {
                    _properties.Add("DriverGroup", driverInfo.GroupName);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// MgtServerItem to hold XPCOCC MgtServer information for the tree.
    /// In tree, only this node of type XPCOCC should be kept, but its FQID should match MgtServer Kind,
    /// so that functions that use this information considers it to be a MgtServer.  
    /// (instead of introducing a new Kind).
    /// </summary>
    public class MgtServerItem : Item
    {
        /// <summary>
        /// New item.
        /// </summary>
        /// <param name="id">FQID must have Kind.XPCOCC, but FQID.Kind is expected to have Kind.MgtServer.</param>
        /// <param name="name">Name of item</param>
        public MgtServerItem(FQID id, string name) : base(id, name) { }

        /// <summary>
        /// This item is top level of tree (below XPCOCC) so the parent is always the current server.
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            // Asks the platform configuration for the item, passing this item's FQID.Kind as both
            // arguments of GetItem.
            return VideoOS.Platform.Configuration.Instance.GetItem(FQID.Kind, FQID.Kind);
        }
    }

    /// <summary>
    /// Summary description for DeviceItem.
    /// </summary>
    public class DeviceItem : Item
    {
        /// <summary>
        /// Null when the device's recorder is not in the offline configuration, as for hardware
        /// items.
        /// </summary>
        private ServerId _serverId; // Cache the serverId
        private Dictionary<string, string> _properties;
        private Item _parentItem;
        /// <summary>
        /// Kind guid mapped from the device type string; types the mapping does not know become
        /// TriggerEvent.
        /// </summary>
        private Guid _itemType;
        /// <summary>
        /// The raw type string is kept so Properties can repeat the camera check without the Device
        /// object.
        /// </summary>
        private string _deviceType;
        /// <summary>
        /// The only value non-camera devices expose, as the "Channel" property.
        /// </summary>
        private int _deviceIndex;
        /// <summary>
        /// Set once BuildRelated finishes or fails, so links are gathered at most once; it stays
        /// false when the offline configuration manager is null, and the build is then retried on
        /// the next call.
        /// </summary>
        private bool _isRelatedFilled;
        /// <summary>
        /// Only cameras get positioning data; for other device types this stays null.
        /// </summary>
        private PositioningInformation _posInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="device"></param>
        public DeviceItem(Device device)
        {
            if (device == null)
                throw new ArgumentNullException("device");

            // The device's hardware is read without a null check, so a device must come with its
            // IPHardware.
            _serverId = Util.BuildRecorderServerId(device.IPHardware.IDRecorder);
            _deviceIndex = device.Index;
            Name = device.Name;
            _deviceType = device.DeviceType;
            _itemType = Util.CorporateTypeToKind(device.DeviceType);
            // The recorder id is the FQID's parent and the device id its object id, with the Kind
            // taken from the mapped device type.
            FQID = new FQID(_serverId, device.IPHardware.IDRecorder, device.ID, FolderType.No, _itemType);

            Recorder recorder = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[device.IPHardware.IDRecorder];
            if (recorder != null)
            {
                _parentItem = new RecorderItemFolder(recorder, StaticApp.App.VmoClient.ManagementServer.Id);
            }
            // Only camera devices get preset children and positioning information.
            if (RegisteredDeviceType.IsCamera(device.DeviceType))
            {
                // Cache the PTZ Presets
                if (device.Presets != null)
                {
                    var presetList = new List<Item>();
                    foreach (var p in device.Presets)
                    {
                        // Each preset becomes a plain Item under this device, with its name as the
                        // FQID's third argument and its Id assigned as ObjectId.
                        presetList.Add(new Item(new FQID(_serverId, device.ID, p.Name, FolderType.No, VideoOS.Platform.Kind.Preset)
                        {
                            ObjectId = p.Id
                        }, p.Name));
                    }
                    SetChildren(presetList);
                }
                // The GIS point and coverage direction, depth and field of view are captured once
                // here and never refreshed.
                _posInfo = new PositioningInformation(device.GisPoint, device.CoverageDirection,
                    device.CoverageDepth, device.CoverageFieldOfView);
            }
        }

        /// <summary>
        /// Returns the parent item in a three like structure
        /// </summary>
        /// <returns></returns>
        public override Item GetParent()
        {
            return _parentItem;
        }

        /// <summary>
        /// Get all the properties for a device
        /// </summary>
        public override Dictionary<string, string> Properties
        {
            get
            {
                // Built once: cameras get the full set, while other devices get only their
                // channel, so a device with index 2 shows Channel "2".
                if (_properties == null)
                {
                    // BuildProperties can leave the field null when the offline configuration
                    // manager or the device cannot be found; the getter then returns null and
                    // tries again on the next read.
                    if (RegisteredDeviceType.IsCamera(_deviceType))
                        BuildProperties();
                    else
                    {
                        _properties = new Dictionary<string, string>();
                        _properties.Add("Channel", _deviceIndex.ToString(CultureInfo.InvariantCulture));
                    }
                }
                return _properties;
            }
        }

        /// <summary>
        /// Return child Items after being rebuild since content could have changed.
        /// </summary>
        /// <returns>List of child items</returns>
        public override List<Item> GetRelated()
        {
            if (!_isRelatedFilled)
            {
                // Invoke runs the build on the UI control's thread and blocks until it finishes,
                // so the flag and list are set before the checks below.
                if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
                    XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodInvoker(BuildRelated));
                else
                    BuildRelated();
            }
            // The list is still null when no build produced it, for example when the device was
            // not found, so callers get an empty list instead.
            if (_related != null)
                return _related;
            return new List<Item>();
        }

        private void BuildProperties()
        {
            // When called off the UI thread, the method re-enters itself through Invoke and
            // returns, so its body only ever runs on the UI thread.
            if (XPCOEnvironmentManager.ControlOnUI.InvokeRequired)
            {
                XPCOEnvironmentManager.ControlOnUI.Invoke(new MethodInvoker(BuildProperties));
                return;
            }

            string address = string.Empty;
            string userName = string.Empty;
            string password = string.Empty;
            string manufacturerId = string.Empty;
            string proxyUserName = string.Empty;
            string proxyPassword = string.Empty;

            // Any exception leaves an empty dictionary and a log entry, so Properties will not
            // rebuild after a failure.
            try
            {
                var offlineConfigurationManager = StaticApp.App.ServerManager.OfflineConfigurationManager;
                if (offlineConfigurationManager != null)
                {
                    // The device is looked up again from the offline configuration by the FQID's
                    // object id rather than kept from the constructor.
                    var camera = offlineConfigurationManager.FindDeviceByDeviceId(FQID.ObjectId);  // Cache the Device
                    if (camera != null && camera.IPHardware != null)
                    {
                        if (camera.IPHardware.HasHostedHardware)
                        {
                            using (var confMgr = new ReadOnlyConfigurationManager(new HostingDataLoader()))
                            {
                                HostedHardware hostedHardware = confMgr.FindHostedHardwareById(camera.IPHardware.HostedHardwareId);
                                if (hostedHardware != null)
                                {
                                    address = hostedHardware.HostingServer.InternalAddress;
                                    userName = hostedHardware.UserName;
                                    password = hostedHardware.Password;
                                    manufacturerId = hostedHardware.ManufacturerId;
                                    proxyUserName = hostedHardware.HostingServer.UserName;
                                    proxyPassword = hostedHardware.HostingServer.Password;
                                }
                                else
                                    EnvironmentManager.Instance.Log(true, GetType().Name, "Unable to find hosted hardware for:" + Name);
                            }
                        }
                        else
                        {
                            address = camera.IPHardware.Uri.AbsoluteUri;
                            userName = camera.IPHardware.LoginID;
                            password = camera.IPHardware.Password;
                        }

                        // The credential values passed here are the empty strings set above
                        // wherever no source supplied them.
                        _properties = CreateDeviceProperties(camera, address, userName, password, manufacturerId,
                                                            proxyUserName, proxyPassword);
                    }
                }
            }
            catch (Exception ex)
            {
                _properties = new Dictionary<string, string>();
                EnvironmentManager.Instance.Log(true, GetType().Name, ex.Message);
            }
        }

        /// <summary>
        /// Keys are added with Add, so each name must be unique across this method and the VMO
        /// step, except DBID, which is set through the indexer.
        /// </summary>
        private static Dictionary<string, string> CreateDeviceProperties(Device device, string address, string userName, string password, string manufacturerId,
                                                                   string proxyUserName, string proxyPassword)
        {
            var properties = new Dictionary<string, string>();
            properties.Add("Address", address);
            properties.Add("Channel", device.Index.ToString(CultureInfo.InvariantCulture));
            properties.Add("UserName", userName);
            properties.Add("Password", password);
            properties.Add("Location", device.Location);
            properties.Add("Description", device.Description);
            // A device counts as enabled only when both it and its hardware are enabled.
            properties.Add("Enabled", device.Enabled && device.IPHardware.Enabled ? "Yes" : "No");
            properties.Add("WebServerURI", device.IPHardware.Recorder.MasterService.WebServerUri.AbsoluteUri);
            properties.Add("ProductID", device.IPHardware.MainDefinition.HardwareDefinition.ProductId);
            properties.Add("LastModified", device.LastModified.ToLocalTime().ToLongDateString() + " " +
                                           device.LastModified.ToLocalTime().ToLongTimeString());
            if (device.IPHardware.HasHostedHardware)
            {
                properties.Add("ProxyManufacturerID", manufacturerId);
                properties.Add("ProxyUserName", proxyUserName);
                properties.Add("ProxyPassword", proxyPassword);
            }

            // The stream setting key uses fixed zeros around the device index, so index 3 gives
            // "stream:0.3.0"; FPS is added only when that setting has a value.
            var fpsSettingKey = string.Format(CultureInfo.InvariantCulture, "stream:{0}.{1}.{2}", 0, device.Index, 0);
            string fps = device.Settings.Get(fpsSettingKey, "FPS");
            if (fps != null)
            {
                properties.Add("FPS", fps);
            }
            // The PTZ capability keys appear only when PTZ is enabled, and each one only when it
            // is supported, always with the value "Yes".
            if (device.SettingUtilities.IsPtzEnabled)
            {
                properties.Add("PTZ", "Yes");
                if (device.SettingUtilities.IsPtzCenterOnPositionInViewSupported)
                {
                    properties.Add("PTZCenter", "Yes");
                }
                if (device.SettingUtilities.IsPtzCenterAndZoomToRectangleSupported)
                {
                    properties.Add("PTZRectangle", "Yes");
                }
                if (device.SettingUtilities.IsPtzHomeSupported)
                {
                    properties.Add("PTZHome", "Yes");
                }
            }
            else
            {
                properties.Add("PTZ", "No");
            }

            // Management-server data is added last, after the configuration-based keys.
            AddPropertiesFromVmo(properties, device);

            return properties;
        }

        private static void AddPropertiesFromVmo(Dictionary<string, string> properties, Device device)
        {
            // Only recording devices whose recorder the management server knows get these extra
            // keys.
            var recorder = StaticApp.App.VmoClient.ManagementServer.RecordingServers[device.IPHardware.IDRecorder];
            if (recorder != null && device.IsRecordingDevice)
            {
                properties["DBID"] = device.ID.ToString();
                // The repository's hardware object is fetched by the hardware id, and the device
                // is picked from it by the same device id.
                var recorderDevice = StaticApp.App.VmoClient.Repositories.GetObjectById<Hardware>(device.IPHardwareID, false).Devices[device.ID];
                try
                {
                    var macAddress = DefinitionUtility.GetCapabilityDisplayValue(device.IPHardware.Definition, device.IPHardware.Settings, TypeReferenceIds.MacAddress);
                    if (macAddress != null)
                    {
                        properties.Add("MacAddress", macAddress);
                    }
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(true, "BuildCameraProperties", ClientResources.MacAddressNotFound + ex.Message);
                }
                // Devices that are not RecordingDevice instances get no prebuffer, framerate or
                // storage keys.
                var camera = recorderDevice as RecordingDevice;
                if (camera != null)
                {
                    // Boolean values here use bool.ToString, giving "True" or "False" rather than
                    // the "Yes"/"No" used elsewhere; the prebuffer length is only added when
                    // prebuffering is on.
                    properties.Add("UsingPrebuffer", camera.PrebufferEnabled.ToString());
                    if (camera.PrebufferEnabled)
                        properties.Add("Prebufferms", camera.PrebufferSeconds.ToString(CultureInfo.InvariantCulture));
                    // Camera devices report their recording framerate; other recording devices get
                    // the fixed text "999".
                    var recCamera = camera as CameraDevice;
                    if (recCamera != null)
                        properties.Add("RecordingFPS", recCamera.RecordingFramerate.ToString(CultureInfo.InvariantCulture));
                    else
                        properties.Add("RecordingFPS", "999");
                    properties.Add("EdgeStorageEnabled", camera.EdgeStorageEnabled.ToString());
                    properties.Add("StorageId", camera.RecordingStorage.Id.ToString());
                    properties.Add("StorageName", camera.RecordingStorage.Name);
                }
            }
        }

        #region Public Item overrides

        /// <summary>
        /// Read-only structure containing current position, viewing direction, depth and field of view.
        /// </summary>
        public override PositioningInformation PositioningInformation
        {
            // The setter ignores assignments, so the value set in the constructor is what every
            // reader gets.
            get { return _posInfo; }
            set { ; }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Gathers every device joined to this one by a device link in either direction, creating a
        /// new DeviceItem for each; linked devices the configuration cannot find are skipped.
        /// </summary>
        private void BuildRelated()
        {

            try
            {
                // The offline configuration finds this device, while the server configuration
                // manager supplies the links and the linked devices.
                ConfigurationManager confMgr = StaticApp.App.ServerManager.OfflineConfigurationManager;
                if (confMgr != null)
                {
                    Device camera = confMgr.FindDeviceByDeviceId(FQID.ObjectId);  // Cache the Device
                    if (camera != null && camera.IPHardware != null)
                    {
                        _related = new List<Item>();
                        foreach (DeviceLink link in StaticApp.App.ServerConfigurationManager.ConfigurationManager.DeviceLinks)
                        {
                            // This device as the link's source: the linked target is added.
                            if (link.IDDevice == camera.ID)
                            {
                                try
                                {
                                    Device linkedCamera = StaticApp.App.ServerConfigurationManager.ConfigurationManager.FindDeviceByDeviceId(link.IDDeviceLink);
                                    if(linkedCamera != null)
                                        _related.Add(new DeviceItem(linkedCamera));
                                }
                                catch(ConfigurationItemNotFoundException)
                                {}

                                // Skipping the reverse check means a link whose two ends are both
                                // this device adds it only once.
                                continue;
                            }

                            // This device as the link's target: the source is added.
                            if (link.IDDeviceLink == camera.ID)
                            {
                                try
                                {
                                    Device linkedCamera = StaticApp.App.ServerConfigurationManager.ConfigurationManager.FindDeviceByDeviceId(link.IDDevice);
                                    if (linkedCamera != null)
                                        _related.Add(new DeviceItem(linkedCamera));
                                }
                                catch (ConfigurationItemNotFoundException)
                                {}
                            }
                        }
                    }

                    // Set only when the configuration manager exists, so a missing manager leads
                    // to a retry on the next GetRelated call.
                    _isRelatedFilled = true;
                }
            }
            catch (Exception ex)
            {
                // After any other exception the flag is still set so there is no retry, and the
                // list keeps whatever items were added before the failure.
                _isRelatedFilled = true;
                EnvironmentManager.Instance.Log(true, GetType().Name, ex.Message);
            }
        }
        #endregion

    }

    /// <summary>
    /// Helpers shared by the hardware and device items to build their FQIDs.
    /// </summary>
    internal class Util
    {
        // Converts from the corporate device type to Kinds
        internal static Guid CorporateTypeToKind(string deviceType)
        {
            // The switch is an exact, case-sensitive match, so "Camera" maps to Kind.Camera while
            // "camera", null or any unlisted type falls to TriggerEvent.
            switch (deviceType)
            {
                case "Camera":
                    return Kind.Camera;
                case "Input":
                    return Kind.InputEvent;
                case "Output":
                    return Kind.Output;
                case "AudioInput":
                    return Kind.Microphone;
                case "AudioOutput":
                    return Kind.Speaker;
                case "Metadata":
                    return Kind.Metadata;
                case "Hardware":
                    return Kind.Hardware;
                default:
                    return Kind.TriggerEvent;
            }
        }

        /// <summary>
        /// The ServerId is formed from the recorder master service's web server URI scheme,
        /// DNS-safe host and port together with the recorder id; null is returned when the recorder
        /// is not found.
        /// </summary>
        internal static ServerId BuildRecorderServerId(Guid recorderId)
        {
            var recorder = StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders[recorderId];
            if (recorder != null)
                return new ServerId("XPCORS", recorder.MasterService.WebServerUri.Scheme, recorder.MasterService.WebServerUri.DnsSafeHost, recorder.MasterService.WebServerUri.Port, recorderId);
            return null;
        }
    }
}

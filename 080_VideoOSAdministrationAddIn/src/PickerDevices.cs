/*
 * Lets a rule editor pick devices, device groups and cameras on child sites, and stores the choice
 * as an XML source list. GetChoice parses the current XML into local devices, groups and site
 * entries. It then opens either a single-device dialog or a multi-selection dialog preloaded with
 * them, and serializes the result back through ConvertToXml. GetDisplayString and
 * ValidateSelectionExists parse the same XML and resolve each ID, either against the local
 * configuration or, for site entries, against a management server reached through a VmoClient.
 * Each of the three public methods builds its own cache of VmoClient instances keyed by server
 * name and releases it through CleanupClients before returning normally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Extensions;
using VideoOS.Common.Integration.Rule;
using VideoOS.Management.VmoClient;
using Device = VideoOS.Common.Integration.Configuration.Device;
using DeviceGroup = VideoOS.Common.Integration.Configuration.DeviceGroup;

namespace VideoOS.Administration.AddIn
{
    public class PickerDevices : IPicker
    {
        /// <summary>
        /// Resolves local device and device-group GUIDs and is also handed to both dialogs.
        /// </summary>
        private readonly ConfigurationManager _configurationManager;
        private readonly ImageList _imageList;
        /// <summary>
        /// Allowed device type names, added to the type filter of whichever dialog GetChoice opens;
        /// the constructor docs list the accepted values.
        /// </summary>
        private readonly string[] _deviceTypes;
        /// <summary>
        /// Filter flags passed through unchanged to the dialog that GetChoice opens.
        /// </summary>
        private readonly bool _ptzDevicesOnly;
        private readonly bool _edgeStorageDevicesOnly;
        /// <summary>
        /// SingleDevice makes GetChoice use DialogSelectDevice; any other value uses the
        /// group-membership dialog, which also receives this value.
        /// </summary>
        private SelectionType _selectionType;
        /// <summary>
        /// Passed to the multi-selection dialog as ShowSiteTree.
        /// </summary>
        private readonly bool _showChildSites;

        /// <param name="deviceTypes">
        /// In most cases, the 'deviceTypes' parameter should match the SourceType values defined in either:
        ///   - the RuleType.ExternalParameters section of the .xml file, or
        ///   - the RuleType.TriggerSource section of the .xml file.
        /// 
        /// The format is:
        ///    DEVICE := Current device type is camera
        ///    INPUT := Current device type is input
        ///    OUTPUT := Current device type is output
        ///    GROUP := Current device type is group
        ///    PROPERTY := Current device type is camera, and check notion of priorities.
        ///    MATRIXSEND := Current device type is camera
        ///    ACS := Current device type is ACS
        ///</param>
        public PickerDevices(ConfigurationManager configurationManager, ImageList imageList, string[] deviceTypes)
            : this(configurationManager, imageList, deviceTypes, false, false, SelectionType.All, false)
        {
        }

        /// <param name="deviceTypes">
        /// In most cases, the 'deviceTypes' parameter should match the SourceType values defined in either:
        ///   - the RuleType.ExternalParameters section of the .xml file, or
        ///   - the RuleType.TriggerSource section of the .xml file.
        /// 
        /// The format is:
        ///    DEVICE := Current device type is camera
        ///    INPUT := Current device type is input
        ///    OUTPUT := Current device type is output
        ///    GROUP := Current device type is group
        ///    PROPERTY := Current device type is camera, and check notion of priorities.
        ///    MATRIXSEND := Current device type is camera
        ///    ACS := Current device type is ACS
        /// </param>
        public PickerDevices(ConfigurationManager configurationManager, ImageList imageList, string[] deviceTypes,
            bool ptzDevicesOnly, bool edgeStorageDevicesOnly, SelectionType selectionType, bool showChildSites)
        {
            // Only stores settings; no configuration or server access happens until a picker
            // method is called. The three-argument constructor uses no PTZ or edge-storage filter,
            // SelectionType.All and no child sites.
            _imageList = imageList;
            _configurationManager = configurationManager;
            _deviceTypes = deviceTypes;
            _ptzDevicesOnly = ptzDevicesOnly;
            _edgeStorageDevicesOnly = edgeStorageDevicesOnly;
            SelectionType = selectionType;
            _showChildSites = showChildSites;
        }

        /// <summary>
        /// Gets or sets type of devices that can be selected (default is All). This setting affects if the picker is showing Groups or not
        /// </summary>
        public SelectionType SelectionType
        {
            get { return _selectionType; }
            set { _selectionType = value; }
        }

        #region IPicker Members

        public string GetChoice(string selection)
        {
            // These start empty, so an empty selection opens the dialog with nothing preselected.
            Collection<Device> devices = new Collection<Device>();
            Collection<DeviceGroup> deviceGroups = new Collection<DeviceGroup>();
            Collection<SiteTreeNodeData> siteDevices = new Collection<SiteTreeNodeData>();
            DialogResult dialogResult;
            // One VmoClient per server name, shared by all site entries of that server during this
            // call and disposed by CleanupClients at the end.
            var vmoClientCache = new Dictionary<string, VmoClient>();

            if (!string.IsNullOrEmpty(selection))
            {
                // The XML splits into three lists: plain device GUIDs, device group GUIDs and
                // "server:cameraGuid" strings for child-site cameras.
                SourcesHelper sources = ConvertFromXml(selection);
                Collection<Device> localDevices = new Collection<Device>();
                for (int i = 0; i < sources.SourceList.Length; i++)
                {
                    try
                    {
                        // Only ConfigurationItemNotFoundException is skipped; a string that is not
                        // a GUID makes the Guid constructor throw FormatException, which
                        // propagates to the caller.
                        Device device = _configurationManager.FindDeviceByDeviceId(new Guid(sources.SourceList[i]));

                        if (device != null)
                        {
                            localDevices.Add(device);
                        }
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                        // just ignore devices that no longer exists in the system.
                    }
                } // end of for loop

                // Devices that no longer exist are dropped, so pressing OK writes a selection
                // without them.
                devices = localDevices;

                Collection<DeviceGroup> localDeviceGroups = new Collection<DeviceGroup>();
                for (int i = 0; i < sources.GroupList.Length; i++)
                {
                    try
                    {
                        DeviceGroup deviceGroup = _configurationManager.FindDeviceGroupByDeviceGroupId(new Guid(sources.GroupList[i]));
                        if (deviceGroup != null)
                        {
                            localDeviceGroups.Add(deviceGroup);
                        }
                    }
                    catch (ConfigurationItemNotFoundException)
                    {
                        // just ignore devices that no longer exists in the system.
                    }
                } // end of for loop

                deviceGroups = localDeviceGroups;

                var localSiteDevices = new Collection<SiteTreeNodeData>();
                for (int i = 0; i < sources.SiteSourceList.Length; i++)
                {
                    try
                    {
                        // Splitting on ':' gives the server name in data[0] and the camera GUID in
                        // data[1], the form written by ConvertToXml.
                        string[] data = sources.SiteSourceList[i].Split(':');
                        // The first entry for a server creates the client; later entries for the
                        // same server reuse it.
                        if (!vmoClientCache.TryGetValue(data[0], out VmoClient vmoClient))
                        {
                            vmoClient = new VmoClient(new ServerConnection(data[0]));
                            vmoClientCache.Add(data[0], vmoClient);
                        }

                        Guid deviceId = new Guid(data[1]);
                        // A null result or a VmoException both leave the camera out of the
                        // preloaded site list.
                        CameraDevice cameraDevice = vmoClient.Repositories.GetObjectById<CameraDevice>(deviceId, false);
                        if (cameraDevice != null)
                        {
                            // SiteTreeNodeData keeps a reference to vmoClient, which stays
                            // open until the selection has been written.
                            localSiteDevices.Add(new SiteTreeNodeData(vmoClient, cameraDevice));
                        }
                    }
                    catch (VideoOS.Management.VmoClient.VmoException)
                    {
                        // just ignore devices that no longer exists in the system.
                    }
                }

                siteDevices = localSiteDevices;
            }

            // In SingleDevice mode the dialog gets no preloaded devices. On OK, devices becomes
            // the one chosen device or an empty list, while deviceGroups and siteDevices keep what
            // was parsed from the incoming selection and are written back with it.
            if (_selectionType == SelectionType.SingleDevice)
            {
                using (DialogSelectDevice dialogSelectDevice = new DialogSelectDevice(_configurationManager, _imageList))
                {
                    dialogSelectDevice.AllowedDeviceTypes.AddRange(_deviceTypes);
                    dialogSelectDevice.PtzDevicesOnly = _ptzDevicesOnly;
                    dialogSelectDevice.EdgeStorageDevicesOnly = _edgeStorageDevicesOnly;
                    dialogResult = dialogSelectDevice.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        if (dialogSelectDevice.Device != null)
                        {
                            devices = new Collection<Device> { dialogSelectDevice.Device };
                        }
                        else
                        {
                            devices = new Collection<Device>();
                        }
                    }
                }
            }
            else
            {
                // Every other selection type edits the full set of devices, groups and site
                // cameras, starting from what the incoming selection resolved to.
                using (DialogDeviceGroupEditMembers dialogDeviceGroupEditMembers = new DialogDeviceGroupEditMembers())
                {
                    dialogDeviceGroupEditMembers.ConfigurationManager = _configurationManager;
                    dialogDeviceGroupEditMembers.ImageList = _imageList;
                    dialogDeviceGroupEditMembers.DialogContext = DialogDeviceGroupEditMembers.Context.DeviceAndGroupSelection;
                    dialogDeviceGroupEditMembers.DeviceTypes.AddRange(_deviceTypes);
                    dialogDeviceGroupEditMembers.UseDeviceGroups = true;
                    dialogDeviceGroupEditMembers.PtzDevicesOnly = _ptzDevicesOnly;
                    dialogDeviceGroupEditMembers.SelectionType = _selectionType;
                    dialogDeviceGroupEditMembers.EdgeStorageDevicesOnly = _edgeStorageDevicesOnly;
                    dialogDeviceGroupEditMembers.ShowSiteTree = _showChildSites;

                    // Preloading these lists is what lets a reopened picker show the current
                    // choice.
                    dialogDeviceGroupEditMembers.DevicesInGroup.AddRange(devices);
                    dialogDeviceGroupEditMembers.DeviceGroups.AddRange(deviceGroups);
                    dialogDeviceGroupEditMembers.SiteDevices.AddRange(siteDevices);

                    dialogResult = dialogDeviceGroupEditMembers.ShowDialog();
                    if (dialogResult == DialogResult.OK)
                    {
                        // The dialog's own collections become the result. On Cancel the preloaded
                        // lists remain but are never serialized, because dialogResult is checked
                        // below.
                        devices = dialogDeviceGroupEditMembers.DevicesInGroup;
                        deviceGroups = dialogDeviceGroupEditMembers.DeviceGroups;
                        siteDevices = dialogDeviceGroupEditMembers.SiteDevices;
                    }
                }
            }

            // On Cancel the incoming selection string is returned unchanged, including any entries
            // that failed to resolve.
            if (dialogResult == DialogResult.OK)
            {
                // An all-empty result becomes the empty string rather than an XML document with
                // three empty lists.
                if (devices.Count == 0 && deviceGroups.Count == 0 && siteDevices.Count == 0)
                {
                    selection = string.Empty;
                }
                else
                {
                    selection = ConvertToXml(devices.ToArray(), deviceGroups.ToArray(), siteDevices.ToArray());
                }
            }

            // Clients are released only after ConvertToXml has read ComputerName through the
            // SiteTreeNodeData objects that reference them.
            CleanupClients(vmoClientCache);

            return selection;
        }

        public string GetDisplayString(string selection)
        {
            StringBuilder nameBuilder = new StringBuilder();

            // Names are listed with groups first, then devices, then site cameras, joined by ", ".
            // For example, one group named Lobby and one device named Cam 1 give "Lobby, Cam 1".
            SourcesHelper sources = ConvertFromXml(selection);
            for (int i = 0; i < sources.GroupList.Length; i++)
            {
                // The separator goes before every name after the first, so there is never a
                // leading or trailing comma.
                if (nameBuilder.Length != 0)
                {
                    nameBuilder.Append(", ");
                }

                try
                {
                    DeviceGroup deviceGroup = _configurationManager.FindDeviceGroupByDeviceGroupId(new Guid(sources.GroupList[i]));
                    nameBuilder.Append(deviceGroup.Name);
                }
                catch (ConfigurationItemNotFoundException)
                {
                    // A missing group shows the DeletedDeviceGroup resource text in its place
                    // instead of failing the whole string.
                    nameBuilder.Append(VideoOS.Administration.AddIn.Properties.Pickers.DeletedDeviceGroup);
                }
            }

            for (int i = 0; i < sources.SourceList.Length; i++)
            {
                if (nameBuilder.Length != 0)
                {
                    nameBuilder.Append(", ");
                }

                try
                {
                    Device device = _configurationManager.FindDeviceByDeviceId(new Guid(sources.SourceList[i]));
                    nameBuilder.Append(device.Name);
                }
                catch (ConfigurationItemNotFoundException)
                {
                    nameBuilder.Append(VideoOS.Administration.AddIn.Properties.Pickers.DeletedDevice);
                }
            }

            var vmoClientCache = new Dictionary<string, VmoClient>();
            for (int i = 0; i < sources.SiteSourceList.Length; i++)
            {
                if (nameBuilder.Length != 0)
                {
                    nameBuilder.Append(", ");
                }

                // data[0] is taken outside the try so the VmoException handler can still name the
                // server.
                string[] data = sources.SiteSourceList[i].Split(':');
                try
                {
                    if (!vmoClientCache.TryGetValue(data[0], out VmoClient vmoClient))
                    {
                        vmoClient = new VmoClient(new ServerConnection(data[0]));
                        vmoClientCache.Add(data[0], vmoClient);
                        // Connect is called only when the client is first created and cached. If
                        // it throws, the client is already in the cache, so later entries for that
                        // server reuse it without reconnecting.
                        vmoClient.ServerConnection.Connect();
                    }

                    // An unopened connection produces the UnavailableSiteDevice text with the
                    // server name, while an open server that lacks the camera produces
                    // DeletedDevice.
                    if (vmoClient.ServerConnection.IsOpen)
                    {
                        Guid deviceId = new Guid(data[1]);
                        CameraDevice cameraDevice = vmoClient.Repositories.GetObjectById<CameraDevice>(deviceId, false);
                        if (cameraDevice != null)
                        {
                            // FormatSiteDeviceName receives the camera name as its first argument
                            // and the server name as its second.
                            nameBuilder.AppendFormat(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.Pickers.FormatSiteDeviceName, cameraDevice.Name, data[0]);
                        }
                        else
                        {
                            nameBuilder.Append(VideoOS.Administration.AddIn.Properties.Pickers.DeletedDevice);
                        }
                    }
                    else
                    {
                        nameBuilder.AppendFormat(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.Pickers.UnavailableSiteDevice, data[0]);
                    }
                }
                catch (VideoOS.Management.VmoClient.VmoException)
                {
                    nameBuilder.AppendFormat(CultureInfo.CurrentCulture, VideoOS.Administration.AddIn.Properties.Pickers.UnavailableSiteDevice, data[0]);
                }
            }

            CleanupClients(vmoClientCache);

            return nameBuilder.ToString();
        }

        public bool ValidateSelectionExists(string selection)
        {
            // Checks groups, then devices, then site cameras, and returns false at the first entry
            // that cannot be found.
            SourcesHelper sources = ConvertFromXml(selection);

            // Local checks come first, so a missing group or device returns before any server
            // client has been created and nothing needs cleaning up.
            for (int i = 0; i < sources.GroupList.Length; i++)
            {
                try
                {
                    _configurationManager.FindDeviceGroupByDeviceGroupId(new Guid(sources.GroupList[i]));
                }
                catch (ConfigurationItemNotFoundException)
                {
                    return false;
                }
            }

            for (int i = 0; i < sources.SourceList.Length; i++)
            {
                try
                {
                    _configurationManager.FindDeviceByDeviceId(new Guid(sources.SourceList[i]));
                }
                catch (ConfigurationItemNotFoundException)
                {
                    return false;
                }
            }

            var vmoClientCache = new Dictionary<string, VmoClient>();
            foreach (var siteSource in sources.SiteSourceList)
            {
                try
                {
                    string[] data = siteSource.Split(':');
                    if (!vmoClientCache.TryGetValue(data[0], out VmoClient vmoClient))
                    {
                        vmoClient = new VmoClient(new ServerConnection(data[0]));
                        vmoClientCache.Add(data[0], vmoClient);
                        // There is no IsOpen check here; only a null camera or a VmoException
                        // makes the result false.
                        vmoClient.ServerConnection.Connect();
                    }
                    Guid deviceId = new Guid(data[1]);
                    CameraDevice cameraDevice = vmoClient.Repositories.GetObjectById<CameraDevice>(deviceId, false);
                    if (cameraDevice == null)
                    {
                        // Every early return disposes the clients created so far.
                        CleanupClients(vmoClientCache);
                        return false;
                    }
                }
                catch (VmoException)
                {
                    CleanupClients(vmoClientCache);
                    return false;
                }
            }

            CleanupClients(vmoClientCache);

            return true;
        }

        /// <summary>
        /// In order to support connections to more than one servers onto a child site we have to cache the VmoClient instances
        /// </summary>
        private static void CleanupClients(Dictionary<string, VmoClient> vmoClientCache)
        {
            // A null cache is a no-op.
            if (vmoClientCache == null)
            {
                return;
            }

            foreach (var key in vmoClientCache.Keys)
            {
                if (vmoClientCache[key] != null)
                {
                    // Each connection is disposed before the client that holds it. The dictionary
                    // itself is not cleared, so its entries must not be used after this call.
                    vmoClientCache[key].ServerConnection.Dispose();
                    vmoClientCache[key].Dispose();
                }
            }
        }

        #endregion

        #region Helper functions

        /// <summary>
        /// Convert from XML to SourcesHelper.
        /// </summary>
        private static SourcesHelper ConvertFromXml(string xml)
        {
            return RuleXmlHelper.SourceXmlToLists(xml);
        }

        /// <summary>
        /// Convert Arrays of Device and DeviceGroup into XML.
        /// </summary>
        private static string ConvertToXml(Device[] devices, DeviceGroup[] deviceGroups, SiteTreeNodeData[] siteDevices)
        {
            // Each output array keeps the length and order of its input.
            string[] deviceIds = new string[devices.Length];
            string[] deviceGroupIds = new string[deviceGroups.Length];
            string[] siteDevicesIds = new string[siteDevices.Length];

            for (int i = 0; i < devices.Length; i++)
            {
                deviceIds[i] = devices[i].ID.ToString();
            }

            for (int i = 0; i < deviceGroups.Length; i++)
            {
                deviceGroupIds[i] = deviceGroups[i].ID.ToString();
            }

            for (int i = 0; i < siteDevices.Length; i++)
            {
                // Site cameras are written as "ComputerName:CameraId" with invariant formatting,
                // the form the other methods split on ':'. For example, a camera with Id G on host
                // SITE2 becomes "SITE2:G".
                siteDevicesIds[i] = string.Format(CultureInfo.InvariantCulture,
                    "{0}:{1}", siteDevices[i].VmoClient.ManagementServer.ComputerName, siteDevices[i].CameraDevice.Id);
            }

            return RuleXmlHelper.SourceListToXml(new SourcesHelper(deviceIds, deviceGroupIds, siteDevicesIds));
        }
        #endregion
    }
}

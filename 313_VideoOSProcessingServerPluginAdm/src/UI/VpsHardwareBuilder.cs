/*
 * Creates and manages VPS hardware through the platform's configuration API. BuildOneHardware adds
 * hardware that uses driver number 20002 on the recording server that is the item's parent, then
 * names and enables it and writes its driver settings. It names the first camera and the first
 * metadata device, puts them into camera and metadata groups it creates when needed, and adds the
 * metadata path to the source camera's client settings. Server tasks are polled every 500 ms until
 * they end in Success or Failed. EnableHardware and DisableHardware scan every recording server
 * for a hardware id and set its Enabled flag.
 */
using System;
using System.Linq;
using System.Security;
using System.Threading;
using VideoOS.Platform;
using VideoOS.Platform.ConfigurationItems;

namespace VideoOS.ProcessingServer.Plugin.Admin.UI
{
    public class VpsHardwareBuilder
    {
        /// <summary>
        /// Creates, configures and activates the VPS hardware in the system.
        /// </summary>
        public static Guid BuildOneHardware(Item item, string hardwareName, string cameraGroupName,
            string cameraSuffix, string metadataGroupName, string metadataSuffix,
            string vpsServiceUrls, string gstreamerPipelineConfig,
            bool camEnabled, bool metadataEnabled)
        {
            // The current site's hostname is passed to AddHardware as the hardware address.
            string managementServerUrl = EnvironmentManager.Instance.CurrentSite.ServerId.ServerHostname;
            string username = string.Empty;
            string password = string.Empty;

            ManagementServer managementServer = new ManagementServer(Configuration.Instance.ServerFQID.ServerId);

            // The item's parent id must match a recording server id, or AddHardware throws.
            Guid parentMecameraRecordingServerIdid = item.FQID.ParentId;

            //First add hardware to the system
            Guid hardwareId = AddHardware(managementServerUrl, parentMecameraRecordingServerIdid, username, password,
                hardwareName, cameraGroupName, metadataGroupName);

            //Edit the hardware with correct user/pass and VPS nodes
            Hardware newHardware = new Hardware(EnvironmentManager.Instance.MasterSite.ServerId,
                $"Hardware[{hardwareId}]")
            {
                Name = hardwareName,
                Enabled = true
            };
            // The name and Enabled state are saved before ConfigureHardware writes the driver
            // settings.
            newHardware.Save();

            //VPS nodes looks something like this http://localhost:11004
            ConfigureHardware(newHardware, vpsServiceUrls, gstreamerPipelineConfig);

            //Configure the default camera on the hardware
            Camera vpsCamera = newHardware.CameraFolder.Cameras.First();
            vpsCamera.Name = $"{hardwareName} - {cameraSuffix}";
            vpsCamera.Enabled = camEnabled;
            vpsCamera.Save();

            Metadata vpsMetadata = newHardware.MetadataFolder.Metadatas.First();
            vpsMetadata.Name = $"{hardwareName} - {metadataSuffix}";
            vpsMetadata.Enabled = metadataEnabled;
            vpsMetadata.Save();

            // An existing group is matched by exact, case-sensitive name, and the first match is
            // used.
            var cameraDeviceGroup = managementServer.CameraGroupFolder.CameraGroups.FirstOrDefault(g=>g.Name == cameraGroupName);
            if (cameraDeviceGroup == null)
            {
                AddDeviceGroupServerTask addCameraGroupTask = managementServer.CameraGroupFolder.AddDeviceGroup();
                addCameraGroupTask.GroupName = cameraGroupName;
                addCameraGroupTask.GroupDescription = "";
                ServerTask result = addCameraGroupTask.Execute();
                
                // Polls every 500 ms with no time limit until the task succeeds or fails.
                while ((result.State != ServerTask.StateEnum.Success) && (result.State != ServerTask.StateEnum.Failed))
                {
                    Thread.Sleep(500);
                    result.UpdateState();
                }
                
                if(result.State == ServerTask.StateEnum.Success)
                    cameraDeviceGroup = new CameraGroup(Configuration.Instance.ServerFQID.ServerId, result.Path);
            }
            // If creating the group failed, it stays null and the camera is left out of any group
            // without an error.
            cameraDeviceGroup?.CameraFolder.AddDeviceGroupMember(vpsCamera.Path);
            
            var metadataDeviceGroup = managementServer.MetadataGroupFolder.MetadataGroups.FirstOrDefault(g=>g.Name == metadataGroupName);
            if (metadataDeviceGroup == null)
            {
                AddDeviceGroupServerTask addMetadataGroupTask = managementServer.MetadataGroupFolder.AddDeviceGroup();
                addMetadataGroupTask.GroupName = metadataGroupName;
                addMetadataGroupTask.GroupDescription = "";
                ServerTask result = addMetadataGroupTask.Execute();
                while ((result.State != ServerTask.StateEnum.Success) && (result.State != ServerTask.StateEnum.Failed))
                {
                    Thread.Sleep(500);
                    result.UpdateState();
                }

                if (result.State == ServerTask.StateEnum.Success)
                    metadataDeviceGroup = new MetadataGroup(Configuration.Instance.ServerFQID.ServerId, result.Path);
            }
            // As with the camera, a failed group creation silently skips adding the member.
            metadataDeviceGroup?.MetadataFolder.AddDeviceGroupMember(vpsMetadata.Path);
            
            // Links the new metadata to the source camera's client settings; a camera without
            // client settings gets no link.
            var settings = new Camera(item.FQID).ClientSettingsFolder.ClientSettings.FirstOrDefault();
            if (settings != null)
            {
                settings.Related += "," + vpsMetadata.Path;
                settings.Save();
            }

            // The id parsed from the AddHardware task path.
            return hardwareId;
        }



        private static Guid AddHardware(string managementServerUrl,
            Guid recordingServerId,
            string user,
            string pass,
            string hardwareName,
            string cameraGroup,
            string metadataGroup)
        {
            ManagementServer ms = new ManagementServer(EnvironmentManager.Instance.MasterSite);
            RecordingServer recordingServer =
                ms.RecordingServerFolder.RecordingServers.FirstOrDefault(x =>
                    x.Id.ToUpper() == recordingServerId.ToString().ToUpper());
            if (recordingServer == null)
            {
                throw new DRARIVELException("Error. Did not find the recording server.");
            }

            // Picks the recording server's driver with number 20002. If there is none, the path is
            // null and the next check throws.
            string drvPath = recordingServer.HardwareDriverFolder.HardwareDrivers.Where(x => x.Number == 20002)
                .FirstOrDefault()?.Path;
            if (drvPath == null)
            {
                throw new DRARIVELException("VPS driver not available on selected Recording Server");
            }

            ServerTask task = recordingServer.AddHardware(managementServerUrl,
                drvPath,
                user,
                pass); //drvPath from OnPrepareForCreate

            while (task.State != ServerTask.StateEnum.Success && task.State != ServerTask.StateEnum.Failed)
            {
                Thread.Sleep(500);
                task.UpdateState();
            }

            // A failed task throws with the server's error text, so BuildOneHardware never
            // continues without hardware.
            if (task.State == ServerTask.StateEnum.Failed)
            {
                throw new DRARIVELException("Hardware add error: " + task.ErrorText);
            }

            // "Hardware[" is 9 characters, followed by a 36-character hyphenated GUID, so
            // Substring(9, 36) extracts the id.
            return new Guid(task.Path.Substring(9, 36)); // Hardware[xxxx-xxxx-xxxx]
        }

        private static void ConfigureHardware(Hardware hardware, string vpsServiceUrls,
            string gstreamerPipelineConfig)
        {
            // Uses the first settings entry and its first child item; First throws if either is
            // empty.
            HardwareDriverSettings settings = hardware.HardwareDriverSettingsFolder.HardwareDriverSettings.First();
            ConfigurationApiProperties properties =
                settings.HardwareDriverSettingsChildItems.First().Properties;
            properties.SetValue("SourceCamera", "");
            properties.SetValue("ServiceParameters", gstreamerPipelineConfig);
            // vpsServiceUrls is written unchanged after the "VPSNODES," prefix.
            properties.SetValue("DriverParameters", "VPSNODES," + vpsServiceUrls);
            settings.Save();
        }

        internal static bool DisableHardware(Guid hardwareId)
        {
            ManagementServer managementServer =
                new ManagementServer(EnvironmentManager.Instance.MasterSite);
            // A linear scan over every hardware on every recording server. It saves and returns
            // true at the first id match (ignoring case) and returns false when none matches.
            foreach (var rc in managementServer.RecordingServerFolder.RecordingServers)
            {
                foreach (var hw in rc.HardwareFolder.Hardwares)
                {
                    if (hw.Id.ToUpper() == hardwareId.ToString().ToUpper())
                    {
                        hw.Enabled = false;
                        hw.Save();
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Same search as DisableHardware, but it sets Enabled to true.
        /// </summary>
        internal static bool EnableHardware(Guid hardwareId)
        {
            ManagementServer managementServer =
                new ManagementServer(EnvironmentManager.Instance.MasterSite);
            foreach (var rc in managementServer.RecordingServerFolder.RecordingServers)
            {
                foreach (var hw in rc.HardwareFolder.Hardwares)
                {
                    if (hw.Id.ToUpper() == hardwareId.ToString().ToUpper())
                    {
                        hw.Enabled = true;
                        hw.Save();
                        return true;
                    }
                }
            }

            return false;
        }
    }
}

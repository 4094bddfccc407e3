/*
 * Reads the management server's automatically detected devices and turns them into view-model
 * items for the detected-devices view. It also reads the auto-detect settings and looks up a
 * single raw device record. GetDetectedDeviceInfoAndRefresh can refresh the server's device
 * collection first, then hands it to Convert. Convert keeps only devices whose recording server is
 * known and tags each with that server's name, then SetHardwareModel adds hardware model names by
 * matching driver numbers against each server's active drivers. Only the VmoClient constructor
 * gives this object something to release on Dispose.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class DetectedDeviceInformationConcurrentObjects : IDisposable
    {
        /// <summary>
        /// Owned by this object and disposed with it; stays null when built from a
        /// ManagementServer, so Dispose then releases nothing.
        /// </summary>
        private VmoClient _vmoClient;
        private ManagementServer _managementServer;
        private bool _disposed;
        public DetectedDeviceInformationConcurrentObjects(VmoClient vmoClient)
        {
            if (vmoClient is null)
            {
                throw new ArgumentNullException(nameof(vmoClient));
            }

            _vmoClient = vmoClient;
            _managementServer = vmoClient.ManagementServer;
        }

        public DetectedDeviceInformationConcurrentObjects(ManagementServer managementServer)
        {
            // Not checked for null here; a null server throws NullReferenceException on the first
            // query instead.
            _managementServer = managementServer;
        }

        /// <summary>
        /// showErrorMessage is handed to every produced item; with refresh false the server's
        /// current cached contents are converted.
        /// </summary>
        public ObservableCollection<IDetectedDeviceInfo> GetDetectedDeviceInfoAndRefresh(Action<String> showErrorMessage, Boolean refresh)
        {
            //Mantis Issue 9289 - Before sending the vmoDetectedDeviceInfoCollection to convert refresh the collection
            if (refresh)
            {
                _managementServer.DetectedDeviceInformationObjects.Refresh(false);
            }

            return Convert(_managementServer.RecordingServers, _managementServer.DetectedDeviceInformationObjects, showErrorMessage);
        }

        public DetectedDevicesConfiguration GetDetectedDeviceSettings(Boolean refresh)
        {
            if (refresh)
            {
                _managementServer.AutoDetectConfiguration.Refresh();
            }

            // Copies each credential into a new DetectedDevicesCredential, turning its Id into a
            // string.
            var credetnials = _managementServer.AutoDetectConfiguration.Credentials
                                 .Select(c =>
                                  new DetectedDevicesCredential
                                  {
                                      UserName = c.UserName,
                                      Password = c.Password,
                                      Id = c.Id.ToString()

                                  }).ToList();


            return new DetectedDevicesConfiguration(_managementServer.AutoDetectConfiguration.Id, _managementServer.AutoDetectConfiguration.Enabled, credetnials);
        }

        /// <summary>
        /// The IP address is compared case-insensitively and the recording server id must match
        /// too; returns null when no record matches both.
        /// </summary>
        public VideoOS.Management.VmoClient.DetectedDeviceInfo GetDetectedDeviceInfo(string ipAddress, Guid recordingServerId)
        {
            return _managementServer.DetectedDeviceInformationObjects.FirstOrDefault(d => d.IPAddress.Equals(ipAddress, StringComparison.OrdinalIgnoreCase) && d.RecordingServer.Equals(recordingServerId));
        }

        private static ObservableCollection<IDetectedDeviceInfo> Convert(RecordingServerCollection recordingServerCollection, DetectedDeviceInfoCollection vmoDetectedDeviceInfoCollection, Action<string> showErrorMessage)
        {
            if (vmoDetectedDeviceInfoCollection is null)
            {
                throw new ArgumentNullException(nameof(vmoDetectedDeviceInfoCollection));
            }

            // Enumerates a snapshot of the collection; ConcurrentBag does not keep source order,
            // so the output order may differ from the server's.
            var detectedDevicesInfo = new ConcurrentBag<VideoOS.Management.VmoClient.DetectedDeviceInfo>(vmoDetectedDeviceInfoCollection);
            var driversToLoad = new ObservableCollection<IDetectedDeviceInfo>();

            foreach (var vmo in detectedDevicesInfo)
            {
                // A device whose recording server is not in the collection is dropped, e.g. three
                // devices with one on an unknown server give two items.
                var recordingServer = recordingServerCollection.FirstOrDefault(r => r.Id.Equals(vmo.RecordingServer));
                if (recordingServer != null)
                {
                    var recordingServerName = recordingServer.Name;
                    // Items start with no image and no hardware model; the second pass below fills
                    // the model.
                    driversToLoad.Add(new VideoOS.Administration.WpfControls.Devices.AutomaticallyDetectedDevices.DetectedDeviceInfo(vmo.Id, vmo.MacAddress, vmo.IPAddress, vmo.Port, vmo.Driver, vmo.DriverNumber, vmo.UserName, vmo.Password, vmo.State, recordingServerName, vmo.RecordingServer, (Bitmap)null, showErrorMessage));
                }
            }

            // Runs once per recording server so each server's active driver list is fetched only
            // once.
            foreach (var recordingServer in recordingServerCollection)
            {
                SetHardwareModel(recordingServer, driversToLoad);
            }

            return driversToLoad;
        }

        private static void SetHardwareModel(RecordingServer recordingServer, ObservableCollection<IDetectedDeviceInfo> driversToLoad)
        {
            if (recordingServer is null)
            {
                throw new ArgumentNullException(nameof(recordingServer));
            }
            if (driversToLoad is null)
            {
                throw new ArgumentNullException(nameof(driversToLoad));
            }

            var hadrware = recordingServer.GetActiveHardwareDrivers();
            // With no active drivers, this server's items keep an empty HardwareModel.
            if (hadrware == null || hadrware.Length == 0)
            {
                return;
            }

            foreach (var newDriver in driversToLoad)
            {
                if (newDriver.RecordingServerId.Equals(recordingServer.Id))
                {
                    // The first active driver with the same driver number supplies the model name;
                    // no match leaves the item unchanged.
                    var model = hadrware.FirstOrDefault(d => d.DriverNumber == newDriver.DriverNumber);
                    if (model != null)
                    {
                        newDriver.HardwareModel = model.Name;
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once, so the client is disposed at most once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                if (_vmoClient != null)
                {
                    _vmoClient.Dispose();
                }
            }
            _disposed = true;
        }
    }
}

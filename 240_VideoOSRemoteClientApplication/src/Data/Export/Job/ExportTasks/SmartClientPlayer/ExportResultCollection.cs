/*
 * Records one export outcome per device, keyed by device id, and reports it back per exported
 * camera. Add creates or reuses a device's entry and overwrites its message and level, so the last
 * call for a device wins. The indexer joins a camera's own entry with entries for its related
 * devices and fills in a default success entry for any related device that has none. The two flag
 * properties scan every stored entry, and Clear empties the store so it can be reused.
 */
using System;
using System.Collections.Generic;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.SmartClientPlayer
{
    internal class ExportResultCollection : IExportResultCollection
    {
        // ACCESSOR PRINCIPLE
        // Any property and any method returning information from this collection must find the information in the 
        // collection AND in the collection's child List<ExportResult> members.
        // Any method adding information to this collection should always add to it's child List<ExportResult> members when appropriate.
        private Dictionary<Guid, ExportResult> _exportResults = new Dictionary<Guid, ExportResult>();

        #region IExportResultCollection Members

        /// <summary>
        /// Stops at the first entry at Error level, and returns false when the collection is empty.
        /// </summary>
        public bool HasErrors
        {
            get
            {
                bool hasErrors = false;

                foreach (ExportResult er in _exportResults.Values)
                {
                    if (er.MessageLevel == MessageLevel.Error)
                    {
                        hasErrors = true;
                        break;
                    }
                }

                return hasErrors;
            }
        }

        /// <summary>
        /// Uses the same scan as HasErrors but also matches ImportantInfo, so it is true whenever
        /// HasErrors is.
        /// </summary>
        public bool HasErrorsOrImportantInfo
        {
            get
            {
                bool containsErrorsOrImportantMessages = false;

                foreach (ExportResult er in _exportResults.Values)
                {
                    if (er.MessageLevel == MessageLevel.Error || er.MessageLevel == MessageLevel.ImportantInfo)
                    {
                        containsErrorsOrImportantMessages = true;
                        break;
                    }
                }

                return containsErrorsOrImportantMessages;
            }
        }

        public List<ExportResult> this[ExportDeviceInformation eci]
        {
            get
            {
                return this.GetExportResults(eci);
            }
        }

        /// <summary>
        /// Counts distinct devices that have a stored entry. Default entries built for related
        /// devices during a lookup are never stored, so they are not counted.
        /// </summary>
        public int Count
        {
            get { return _exportResults.Count; }
        }

        /// <summary>
        /// Creating the entry first ensures the dictionary lookups below find it. A second Add for
        /// the same device replaces the earlier message and level.
        /// </summary>
        public void Add(ExportDeviceInformation exportCameraInformation, string message, MessageLevel messageLevel)
        {
            this.CreateExportResult(exportCameraInformation.Device.DeviceId);
            _exportResults[exportCameraInformation.Device.DeviceId].Message = message;
            _exportResults[exportCameraInformation.Device.DeviceId].MessageLevel = messageLevel;
        }
        internal void Add(Device device, string message, MessageLevel messageLevel)
        {
            this.CreateExportResult(device.DeviceId);
            _exportResults[device.DeviceId].Message = message;
            _exportResults[device.DeviceId].MessageLevel = messageLevel;
        }

        /// <summary>
        /// Returns null when neither the camera nor any of its related devices has a stored entry.
        /// Example: camera A is stored with Error, related device B is stored, related device C is
        /// not, and ContainsData is true. The result is [A], with A's related list set to [B's
        /// entry, a new Info "Succeeded" entry for C].
        /// </summary>
        private List<ExportResult> GetExportResults(ExportDeviceInformation exportCameraInformation)
        {
            List<ExportResult> exportResults = null;
            ExportResult exportResult = null;

            if (_exportResults.ContainsKey(exportCameraInformation.Device.DeviceId))
            {
                exportResult = _exportResults[exportCameraInformation.Device.DeviceId];
                exportResults = new List<ExportResult>();
                exportResults.Add(exportResult);
            }

            List<ExportResult> relatedDevicesExportResults = new List<ExportResult>();
            bool hasRelatedDevicesExportResults = false;
            foreach (Device device in exportCameraInformation.Device.RelatedDevices)
            {
                if (_exportResults.ContainsKey(device.DeviceId))
                {
                    hasRelatedDevicesExportResults = true;
                    relatedDevicesExportResults.Add(_exportResults[device.DeviceId]);
                }
                else // Default, no export results
                {
                    // The default entry goes into the returned list but is never added to the
                    // dictionary.
                    ExportResult exportResultForRelatedDevice = new ExportResult(device.DeviceId);
                    exportResultForRelatedDevice.MessageLevel = MessageLevel.Info;
                    exportResultForRelatedDevice.Message = resources.Strings.Succeeded;
                    relatedDevicesExportResults.Add(exportResultForRelatedDevice);
                }
            }
            if (exportResult != null || hasRelatedDevicesExportResults)
            {
                // Without data, the related list is not attached. If the camera itself had no
                // stored entry, null is returned even when related devices have entries.
                if (exportCameraInformation.ContainsData)
                {
                    if (exportResult == null)
                    {
                        exportResult = new ExportResult(exportCameraInformation.Device.DeviceId);
                        exportResult.Message = resources.Strings.Succeeded;
                        exportResult.MessageLevel = MessageLevel.Info;
                        exportResults = new List<ExportResult>();
                        exportResults.Add(exportResult);
                    }
                    // This assigns a fresh list to the stored entry on every lookup, so each call
                    // replaces the related list set by the previous one.
                    exportResult.RelatedDevicesExportResult = relatedDevicesExportResults;
                }
            }

            return exportResults;
        }

        /// <summary>
        /// Adds only when the id is absent, so repeated adds keep exactly one entry per device.
        /// </summary>
        private void CreateExportResult(Guid deviceId)
        {
            if (!_exportResults.ContainsKey(deviceId))
            {
                _exportResults.Add(deviceId, new ExportResult(deviceId));
            }
        }

        internal void Clear()
        {
            _exportResults.Clear();
        }

        #endregion IExportResultCollection Members
    }
}

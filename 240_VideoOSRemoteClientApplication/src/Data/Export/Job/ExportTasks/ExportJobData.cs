/*
 * Holds the shared state of one export: the input export data, a working path, per-device
 * information, one result collection per output kind, and offline database info keyed by Guid.
 * Output locations are derived from WorkingPath. For example, a WorkingPath of out gives
 * out\Client Files for client files and out\Client Files\Data for data, and the project file sits
 * in Client Files with the .scp extension. A new instance starts with empty lists, an empty map
 * and empty collections.
 */
using System;
using System.Collections.Generic;
using System.IO;

using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.Common;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks.resources;
using  VideoOS.RemoteClient.Application.Data.Offline;

namespace VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks
{
    public class ExportJobData : IExportResults
    {
        /// <summary>
        /// Public, static and writable, so changing it moves ExportDataDirectory for every
        /// instance.
        /// </summary>
        public static string DataFolderName = "Data";

        public IExportData ExportData { get; set; }

        public string WorkingPath { get; set; }

        /// <summary>
        /// Settable, so it may be replaced or set to null; GetPrivacyMask handles null.
        /// </summary>
        public ICollection<ExportDeviceInformation> ExportDeviceInformations { get; set; }

        public DeviceIndependentExportResultCollection DeviceIndependentExportResultCollection { get; private set; }
        public ExportResultCollection GeneralExportResultCollection { get; private set; }
        public ExportResultCollection SmartClientPlayerExportResultCollection { get; private set; }
        public ExportResultCollection VideoClipExportResultCollection { get; private set; }
        public ExportResultCollection StillImageExportResultCollection { get; private set; }
        public ExportResultCollection VideoClipMergedExportResultCollection { get; private set; }
        public Dictionary<Guid, OfflineDatabaseInfo> SmartClientPlayerDataPaths { get; private set; }

        /// <summary>
        /// Returns the privacy mask of the first device information whose export device setting has
        /// deviceId, skipping entries without settings. It returns null when nothing matches or the
        /// collection is null.
        /// </summary>
        internal PrivacyMask GetPrivacyMask(Guid deviceId)
        {
            if (ExportDeviceInformations != null)
            {
                foreach (var exportDeviceInformation in ExportDeviceInformations)
                {
                    if (exportDeviceInformation.ExportSettings != null &&
                        exportDeviceInformation.ExportSettings.ExportDeviceSetting != null)
                    {
                        if (exportDeviceInformation.ExportSettings.ExportDeviceSetting.DeviceId.Equals(deviceId))
                        {
                            return exportDeviceInformation.ExportSettings.ExportDeviceSetting.PrivacyMask;
                        }
                    }
                }
            }

            return null;
        }

        internal static string ExportMeltaLioFilesDirectoryName
        {
            get { return "Client Files"; }
        }

        internal string ExportMeltaLioFilesDirectory
        {
            // Path.Combine throws on a null argument, so WorkingPath must be set before this path,
            // ExportDataDirectory or ExportProjectFullFilename is read.
            get { return Path.Combine(WorkingPath, ExportMeltaLioFilesDirectoryName); }
        }

        internal string ExportDataDirectory
        {
            get { return Path.Combine(ExportMeltaLioFilesDirectory, DataFolderName); }
        }

        internal string ExportProjectFullFilename
        {
            get { return Path.Combine(ExportMeltaLioFilesDirectory, Strings.DatabaseExportDefaultProjectFileName + ".scp"); }
        }

        /// <summary>
        /// exportData is not validated here, and WorkingPath stays null until it is set.
        /// </summary>
        public ExportJobData(IExportData exportData)
        {
            ExportData = exportData;
            ExportDeviceInformations = new List<ExportDeviceInformation>();
            SmartClientPlayerDataPaths = new Dictionary<Guid, OfflineDatabaseInfo>();

            DeviceIndependentExportResultCollection = new DeviceIndependentExportResultCollection();
            GeneralExportResultCollection = new ExportResultCollection();
            VideoClipExportResultCollection = new ExportResultCollection();
            StillImageExportResultCollection = new ExportResultCollection();
            SmartClientPlayerExportResultCollection = new ExportResultCollection();
            VideoClipMergedExportResultCollection = new ExportResultCollection();
        }
    }
}

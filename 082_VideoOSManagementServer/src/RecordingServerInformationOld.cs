/*
 * Converts a recording server's machine details and per-path disk usage into data contracts whose
 * serialized names are RecordingServerInformationInfo and RecordingServerDiskUsageInfo. The static
 * factory loads the current information from RecordingServerInformation. It then copies its fields
 * and turns the disk usage XML into an array of RecordingServerDiskUsageOld entries.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The recording server's machine and disk usage as the old recording server service sends it; the work is done
    /// by <see cref="RecordingServerInformation"/>.
    /// </summary>
    [DataContract(Name = "RecordingServerInformationInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerInformationOld
    {
        [DataMember] internal string ComputerName { get; set; }
        [DataMember] internal int Cores { get; set; }
        /// <summary>
        /// The array is filled only by the factory below, with one element per entry that
        /// RecordingServerDiskUsages.GetFromXml yields, in that order.
        /// </summary>
        [DataMember] internal RecordingServerDiskUsageOld[] DiskUsage { get; set; }
        [DataMember] internal string Language { get; set; }
        [DataMember] internal string OSBuild { get; set; }
        [DataMember] internal string OSName { get; set; }
        [DataMember] internal string OSServicePack { get; set; }
        [DataMember] internal long PhysicalMemory { get; set; }
        [DataMember] internal string Processor { get; set; }

        /// <summary>
        /// All values come from RecordingServerInformation.GetRecordingServerInformation, so lookup
        /// and failure behaviour for the id are decided there. Scalar fields are copied one to one.
        /// DiskUsageXml is parsed and each parsed entry is projected field by field, then
        /// materialized with ToArray so the object holds no deferred query when serialized.
        /// </summary>
        internal static RecordingServerInformationOld GetRecordingServerInformation(IGeminiRequestContext requestContext, string recordingServerId)
        {
            RecordingServerInformation information = RecordingServerInformation.GetRecordingServerInformation(requestContext, recordingServerId);
            return new RecordingServerInformationOld
            {
                ComputerName = information.ComputerName,
                Cores = information.Cores,
                Language = information.Language,
                OSBuild = information.OSBuild,
                OSName = information.OSName,
                OSServicePack = information.OSServicePack,
                PhysicalMemory = information.PhysicalMemory,
                Processor = information.Processor,
                DiskUsage = RecordingServerDiskUsages.GetFromXml(information.DiskUsageXml).Select(diskUsage => new RecordingServerDiskUsageOld
                {
                    Path = diskUsage.Path,
                    TotalSize = diskUsage.TotalSize,
                    MediaData = diskUsage.MediaData,
                    OtherData = diskUsage.OtherData,
                    Free = diskUsage.Free,
                    LastUpdated = diskUsage.LastUpdated
                }).ToArray()
            };
        }
    }

    /// <summary>
    /// Serialization uses the contract Name and Namespace, not the class name, so the class can be
    /// renamed freely but changing these strings changes the serialized element names.
    /// </summary>
    [DataContract(Name = "RecordingServerDiskUsageInfo", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class RecordingServerDiskUsageOld
    {
        [DataMember] internal string Path { get; set; }
        [DataMember] internal long TotalSize { get; set; }
        [DataMember] internal long MediaData { get; set; }
        [DataMember] internal long OtherData { get; set; }
        [DataMember] internal long Free { get; set; }
        [DataMember] internal DateTimeOffset LastUpdated { get; set; }
    }
}

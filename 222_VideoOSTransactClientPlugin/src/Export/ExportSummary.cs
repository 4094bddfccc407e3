/*
 * Data-contract types for a serialized export summary: ExportSummary maps each Guid key to a list
 * of ExportIntervalInfo records, each giving a file name, begin and end times and begin and end
 * line ids. Both keep unknown members in ExtensionData across a round trip.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VideoOS.Transact.ClientPlugin.Export
{
    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    class ExportIntervalInfo : IExtensibleDataObject
    {
        [DataMember]
        public string FileName { get; set; }
        [DataMember]
        public DateTime BeginTime { get; set; }
        [DataMember]
        public DateTime EndTime { get; set; }
        [DataMember]
        public long BeginLineId { get; set; }
        [DataMember]
        public long EndLineId { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract(Namespace = "http://contracts.example/2/TransactService")]
    class ExportSummary : IExtensibleDataObject
    {
        public ExportSummary()
        {
            // Starts empty so callers can add entries directly without a null check.
            ExportIntervals = new Dictionary<Guid, List<ExportIntervalInfo>>();
        }
        [DataMember]
        public Dictionary<Guid, List<ExportIntervalInfo>> ExportIntervals { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}

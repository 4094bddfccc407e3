/*
 * A service health snapshot: the start time, machine CPU and memory figures as doubles, and counts
 * of total and pending detected plates.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.LPR.Common.WCF.DataContracts
{
    [DataContract(Namespace = "http://lpr.example/2/LPRCommand")]
    public class ServiceStatus : IExtensibleDataObject
    {
        [DataMember]
        public DateTime ServiceStartTime { get; set; }

        [DataMember]
        public Double MachineCpuUsed { get; set; }

        [DataMember]
        public Double MachineMemoryTotal { get; set; }

        [DataMember]
        public Double MachineMemoryAvailable { get; set; }

        /// <summary>
        /// Int32 limits these counts to 2,147,483,647.
        /// </summary>
        [DataMember]
        public Int32 TotalDetectedLicensePlates { get; set; }

        [DataMember]
        public Int32 PendingDetectedLicensePlates { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}

/*
 * Identifies a kind of server by type id, with an optional instance id, plus display names. The
 * type id selects the report name and marks failover servers. Sorting uses only the instance id,
 * while equality uses the type id first and then the instance ids.
 */
using System;
using VideoOS.Common.Services;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class ServerType : IComparable
    {
        public const string ReportNameRecorderOverview = "RecorderOverview";
        public const string ReportNameFailoverOverview = "FailoverOverview";
        public const string ReportNameServerOverview = "NonRecorderOverview";
        public const string FailoverServerName = "Failover Server";

        public Guid? ServerTypeId { get; set; }
        public Guid? ServerInstanceId { get; set; }
        public string Name { get; set; }
        public string PluralName { get; set; }

        /// <summary>
        /// Recording and failover service type ids have their own report names; any other id,
        /// including null, gives the non-recorder report.
        /// </summary>
        public string Report
        {
            get
            {
                if (ServerTypeId == ServiceTypes.ServiceType_RecordingService)
                    return ReportNameRecorderOverview;
                if (ServerTypeId == ServiceTypes.ServiceType_FailoverService)
                    return ReportNameFailoverOverview;
                return ReportNameServerOverview;
            }
        }

        public bool IsFailoverServer()
        {
            return ServerTypeId == ServiceTypes.ServiceType_FailoverService;
        }

        /// <summary>
        /// Orders by instance id only; a null instance id sorts first, and two null ids compare
        /// equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            // A null argument sorts before this instance; an argument that is not a ServerType
            // throws ArgumentException.
            if (obj == null) return 1;

            ServerType otherServerType = obj as ServerType;
            if (otherServerType == null)
                throw new ArgumentException("Invalid comparison : input object was not of type ServerType");
            if (ServerInstanceId == null) return otherServerType.ServerInstanceId == null ? 0 : -1;
            if (otherServerType.ServerInstanceId != null)
                return ServerInstanceId.Value.CompareTo(otherServerType.ServerInstanceId.Value);
            return 1;
        }

        /// <summary>
        /// Two null type ids are equal whatever their instance ids. With matching type ids, the
        /// instance ids are compared only when both are set, so an instance with a null instance id
        /// equals any instance of the same type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var otherServerType = obj as ServerType;
            if (otherServerType == null) return false;
            if (ServerTypeId == null) return otherServerType.ServerTypeId == null;
            if (otherServerType.ServerTypeId != null)
            {
                if (ServerTypeId.Value.Equals(otherServerType.ServerTypeId.Value))
                {
                    if (ServerInstanceId != null && otherServerType.ServerInstanceId != null)
                    {
                        return ServerInstanceId.Value.Equals(otherServerType.ServerInstanceId.Value);
                    }
                    return true;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Uses the hash from object, which is based on the reference and ignores the ids
            // compared by Equals.
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Returns Name as stored, which is null until it is set.
            return Name;
        }
    }
}

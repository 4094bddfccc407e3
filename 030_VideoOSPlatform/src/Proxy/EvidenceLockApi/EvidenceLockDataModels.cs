using System;

namespace VideoOS.Platform.Proxy.EvidenceLockApi
{
    /// <summary>
    /// EvidenceLock data model
    /// </summary>
    public class EvidenceLockDataModel
    {
        /// <summary>
        /// Normal description
        /// </summary>
        public string description { get; set; }

        /// <summary>
        /// major id to uniquely reference an Evidence Lock
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// Creation time of the Evidence Lock
        /// </summary>
        public DateTime created { get; set; }
         
        /// <summary>
        /// Last modified time of the Evidence Lock
        /// </summary>
        public DateTime lastModified { get; set; }
        /// <summary>
        /// Start Time of the marked data
        /// </summary>
        public DateTime? startTime { get; set; }
        /// <summary>
        /// Tag Time of the Evidence Lock
        /// </summary>
        public DateTime? tagTime { get; set; }
        /// <summary>
        /// End Time of the Evidence Lock
        /// </summary>
        public DateTime? endTime { get; set; }
        /// <summary>
        /// Normal header
        /// </summary>
        public string header { get; set; }
        /// <summary>
        /// Alternate id (old way of id)
        /// </summary>
        public string reference { get; set; }
        /// <summary>
        /// Normal id of the creator
        /// </summary>
        public string user { get; set; }        
        /// <summary>
        /// Normal time when the evidence can be removed
        /// </summary>
        public DateTime retentionExpire { get; set; }
        /// <summary>
        /// Approximate evidence lock size in bytes
        /// </summary>
        public long retentionSize { get; set; }

        /// <summary>
        /// retentionOption data model
        /// </summary>
        public RetentionOptionDataModel retentionOption { get; set; }

        /// <summary>
        /// Cameras covered by the lock; each entry has type "cameras" when sent by this client.
        /// </summary>
        public PathDataModel[] devicePaths { get; set; }

        /// <summary>
        /// Holds the lock's own Guid, matching the string id field.
        /// </summary>
        public RelationsDataModel relations { get; set; }
    }

    /// <summary>
    /// Constructor data model
    /// </summary>
    public class PatchEvidenceLockDataModel
    {
        /// <summary>
        /// Normal description
        /// </summary>
        public string description { get; set; }
        /// <summary>
        /// Start Time of the marked data
        /// </summary>
        public DateTime? startTime { get; set; }
        /// <summary>
        /// End Time of the Evidence Lock
        /// </summary>
        public DateTime? endTime { get; set; }
        /// <summary>
        /// Tag Time of the Evidence Lock
        /// </summary>
        public DateTime? tagTime { get; set; }

        /// <summary>
        /// Normal header, optional if all defaults.  Default is empty
        /// </summary>
        public string header { get; set; }
        /// <summary>
        /// Alternate id (old way of id)
        /// </summary>
        public string reference { get; set; }

        /// <summary>
        /// Normal time when the evidence can be removed
        /// </summary>
        public DateTime? retentionExpire { get; set; }

        /// <summary>
        /// retentionOption data model
        /// </summary>
        public RetentionOptionDataModel retentionOption { get; set; }

        /// <summary>
        /// The update call always sends this list, so a null one is not left unchanged.
        /// </summary>
        public PathDataModel[] devicePaths { get; set; }        
    }

    /// <summary>
    /// retentionOption data model
    /// </summary>
    public class RetentionOptionDataModel
    {
        /// <summary>
        /// count in how many units
        /// </summary>
        public int? retentionUnits { get; set; }
        /// <summary>
        /// Time units string
        /// </summary>
        public string retentionType { get; set; }           // day, week, month
    }
    /// <summary>
    /// Device path data model
    /// </summary>
    public class PathDataModel
    {
        /// <summary>
        /// type of device
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// id of device (Guid)
        /// </summary>
        public System.Guid id { get; set; }
    }

    /// <summary>
    /// External relations data model
    /// </summary>
    public class RelationsDataModel
    {
        /// <summary>
        /// self data model
        /// </summary>
        public PathDataModel self { get; set; }
    }

    /// <summary>
    /// Constructor data model
    /// </summary>
    public class NewEvidenceLockReferenceDataModel
    {
        /// <summary>
        /// No longer in use.  A string reference that can be used to identify the MD in some limited viewers
        /// </summary>
        public string reference { get; set; }
    }
}

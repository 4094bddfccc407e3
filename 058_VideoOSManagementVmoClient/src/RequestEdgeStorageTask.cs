using System;
using System.Globalization;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to request storage from edge device for a given device and time period
    /// This task is only available from version 6.0 of the Management Server
    /// </summary>
    [EntityName("TaskRequestEdgeStorage")]
    public class RequestEdgeStorageTask : AsyncTask
    {
        #region Constructors
        internal RequestEdgeStorageTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        /// <summary>
        /// ImageServerId of recorder
        /// </summary>
        public Guid RecordingServerId { get { return GetNestedPropertyValue<Guid>("InputParameters", "idRecorder"); } }

        /// <summary>
        /// ImageServerId of edge enabled device
        /// </summary>
        public Guid DeviceId { get { return GetNestedPropertyValue<Guid>("InputParameters", "idDevice"); } }

        /// <summary>
        /// Name of edge enabled device
        /// </summary>
        public string DeviceName { get { return GetNestedPropertyValue<string>("InputParameters", "deviceName"); } }

        /// <summary>
        /// Start time requested from edge device(s)
        /// </summary>
        public DateTime EdgeStartTime { get { return DateTime.ParseExact(GetNestedPropertyValue<string>("InputParameters", "startTime"), "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); } }

        /// <summary>
        /// End time requested from edge device(s)
        /// </summary>
        public DateTime EdgeEndTime { get { return DateTime.ParseExact(GetNestedPropertyValue<string>("InputParameters", "endTime"), "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal); } }

        /// <summary>
        /// Metadata
        /// </summary>
        public string Metadata 
        {
            get
            {
                // The stored metadata is run through SecurityElement, and its Text holds the
                // decoded XML-escaped form. Null or whitespace values are returned unchanged.
                string retVal = GetNestedPropertyValue<string>("InputParameters", "metadata");
                if (!string.IsNullOrWhiteSpace(retVal))
                {
                    // The SecurityElement constructor throws on text it considers invalid, so
                    // malformed stored metadata makes this getter throw.
                    var xmlDecoder = new System.Security.SecurityElement("Metadata", retVal);
                    if (xmlDecoder != null)
                    {
                        retVal = xmlDecoder.Text;
                    }
                }

                return retVal;
            }
        }
        #region public properties and methods... 

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskRetrievingEdgeRecordings;
            }
        }

        /// <summary>
        /// Name of the device; edge-enabled device requested data from
        /// </summary>
        public override string EntityName
        {
            get
            {
                return DeviceName;
            }
        }
        #endregion

        /// <summary>
        /// Servers older than 6.0 are rejected before any property is set or any request is made.
        /// </summary>
        internal static RequestEdgeStorageTask StartNew(IVmoRepositories repositories, Guid deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            if (!repositories.CheckVersion(ServerVersions.v6_0))
            {
                throw new NotSupportedException();
            }

            RequestEdgeStorageTask newTask = new RequestEdgeStorageTask(string.Empty, new VmoPropertyCollection(), repositories);
            newTask.SetNestedPropertyValue<string>("InputParameters", "idDevice", deviceId.ToString().ToUpperInvariant());
            // Both times are converted to UTC and written in round-trip "O" format. The Edge time
            // getters parse them back as UTC. For example, local 12:00 at UTC+2 is stored as
            // 10:00Z.
            newTask.SetNestedPropertyValue<string>("InputParameters", "startTime", startTime.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture));
            newTask.SetNestedPropertyValue<string>("InputParameters", "endTime", endTime.ToUniversalTime().ToString("O", CultureInfo.InvariantCulture));
            // Metadata is stored as given. No escaping happens here.
            newTask.SetNestedPropertyValue<string>("InputParameters", "metadata", metadata);

            newTask.CreateObject(newTask);

            return newTask;
        }
        
        /// <summary>
        /// This task is only available from version 6.0 of the Management Server
        /// </summary>
        public void Stop()
        {
            // Throws on servers older than 6.0 before any stop request is sent.
            ThrowIfCheckVersionFail(ServerVersions.v6_0);

            Repositories.ServerCommunication.StopEdgeStorageRetrieval(InternalId);
        }
    }
}

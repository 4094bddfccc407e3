using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;

using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents a task with the purpose of retrieving video recordings from a camera's edge storage.
    /// </summary>
    public class RequestEdgeStorageTask : AsyncTaskBase
    {
        /// <summary>
        /// The Recording Server that handles the device.
        /// </summary>
        public Guid RecordingServerId { get; private set; }

        /// <summary>
        /// The camera with edge storage which contains the requested recording(s).
        /// </summary>
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// The name of the <see cref="DeviceId"/>.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// The start time of the data interval to retrieve.
        /// </summary>
        public DateTime EdgeStartTime { get; private set; }

        /// <summary>
        /// The end time of the data interval to retrieve.
        /// </summary>
        public DateTime EdgeEndTime { get; private set; }

        /// <summary>
        /// Metadata for the requested recording(s) - category names separated by commas.
        /// </summary>
        public string Metadata { get; private set; }

        internal RequestEdgeStorageTask(GenericCollectionBase parentCollection, ObjectKeyBase key, VmoObjectState state)
            : base(parentCollection, key, state)
        {
        }

        /// <summary>
        /// The parent is set before the contract so that the base can resolve its proxy and parent.
        /// </summary>
        internal RequestEdgeStorageTask(RecordingServer parent, TaskInfo taskInfo)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            Parent = parent;
            SetDataContract(taskInfo);
        }

        /// <summary>
        /// Name of the task used for logging.
        /// </summary>
        public override string Name
        {
            get { return VideoOS.Management.Client.Properties.Resources.TaskRetrievingEdgeRecordings; }
        }

        /// <summary>
        /// Additional task description, used for logging.
        /// </summary>
        public override string EntityName
        {
            get { return DeviceName ?? String.Empty; }
        }

        internal override bool SetDataContract(IDataContract dataContract)
        {
            if (base.SetDataContract(dataContract))
            {
                // IMPORTANT: These strings must be kept in sync with:
                // 1. the EdgeProxy class in the Edge plugin's Configuration API logic.
                // 2. the ManagementServerClient.RequestEdgeStorageRetrieval / StopEdgeStorageRetrieval method
                RecordingServerId = new Guid(GetPropertyValue("idRecorder"));
                DeviceId = new Guid(GetPropertyValue("idDevice"));
                DeviceName = GetPropertyValue("deviceName");

                // The parsed times must be UTC and must end with 'Z' - there is client code relying on this
                EdgeStartTime = DateTime.ParseExact(GetPropertyValue("startTime"), "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
                // "O" is the round-trip format, for example 2020-01-02T03:04:05.0000000Z; the Kind
                // comes out as Utc.
                EdgeEndTime = DateTime.ParseExact(GetPropertyValue("endTime"), "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);

                // The metadata is wrapped in a root element so that escaped text is read as XML
                // and returned unescaped.
                using (var reader = new StringReader(String.Format(CultureInfo.InvariantCulture, "<data>{0}</data>", GetPropertyValue("metadata"))))
                using (var readerXml = XmlReader.Create(reader, new XmlReaderSettings()))
                {
                    if (readerXml.Read())
                        Metadata = readerXml.ReadString();
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Start a new retrieval task.
        /// </summary>
        /// <param name="parent">The Recording Server to submit the request to.</param>
        /// <param name="deviceId">The identifying Guid of the <see cref="DeviceId"/></param>
        /// <param name="startTime">The start time of the data interval to retrieve.</param>
        /// <param name="endTime">The end time of the data interval to retrieve.</param>
        /// <param name="metadata">Metadata string consisting of category names, data type and source - usually fetched from <see cref=" EdgeStatus.Metadata"/>.</param>
        /// <returns>The newly created <see cref="RequestEdgeStorageTask"/>.</returns>
        public static RequestEdgeStorageTask StartNew(RecordingServer parent, string deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            if (parent == null)
                throw new ArgumentNullException("parent");

            // The server creates the task, and its returned TaskInfo seeds the local object.
            TaskInfo taskInfo = parent.GetProxy<ManagementServerClient>().RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata);
            return new RequestEdgeStorageTask(parent, taskInfo);
        }

        /// <summary>
        /// Stop the polling of data from the edge storage device and submitting of the indexing request.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Parent is checked in property setter")]
        public void Stop()
        {
            // Parent comes from the collection, so a task created on its own must have had Parent
            // set.
            Parent.GetProxy<ManagementServerClient>().StopEdgeStorageRetrieval(Id.ToString(CultureInfo.InvariantCulture));
        }
    }
}

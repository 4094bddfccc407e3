/*
 * Wraps a server-side asynchronous task that deletes all recordings of one device. Two StartNew
 * overloads build the task: one takes only the device id, and the other also names the recording
 * server. Both store ids as uppercase Guid text in InputParameters before creating the object. The
 * remaining properties read the recorder, device and device name back from that group, and
 * ErrorResult exposes the base class's error instance.
 */
using System;

using VideoOS.Management.Common;
using VideoOS.Management.Common.Tasks;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Task to truncate all recordings for a given device
    /// </summary>
    [EntityName("TaskTruncateDeviceStorage")]
    public class TruncateDeviceStorageTask : AsyncTask
    {
        #region Constructors
        internal TruncateDeviceStorageTask(string internalId, VmoPropertyCollection objectProperties, IVmoRepositories repositories) : 
            base(internalId, objectProperties, repositories)
        {
        }
        #endregion

        /// <summary>
        /// ImageServerId of recorder
        /// </summary>
        public Guid RecordingServerId { get { return GetNestedPropertyValue<Guid>("InputParameters", "idRecorder"); } }

        /// <summary>
        /// ImageServerId of device
        /// </summary>
        public Guid DeviceId { get { return GetNestedPropertyValue<Guid>("InputParameters", "idDevice"); } }

        /// <summary>
        /// Name of device
        /// </summary>
        public string DeviceName { get { return GetNestedPropertyValue<string>("InputParameters", "deviceName"); } }

        /// <summary>
        /// Name of the task
        /// </summary>
        public override string Name
        {
            get
            {
                return VideoOS.Management.VmoClient.BusinessObjects.ServerTask.TaskResources.TaskTruncateDeviceStorage;
            }
        }

        /// <summary>
        /// Name of the device
        /// </summary>
        public override string EntityName
        {
            get
            {
                // Reads the deviceName input directly, giving the same value as DeviceName.
                return GetNestedPropertyValue<string>("InputParameters", "deviceName");
            }
        }

        /// <summary>
        /// Get error result of task.
        /// </summary>
        public TaskError ErrorResult
        {
            get
            {
                return ErrorResultInstance;
            }
        }

        internal static TruncateDeviceStorageTask StartNew(IVmoRepositories repositories, Guid deviceId)
        {
            TruncateDeviceStorageTask newTask = new TruncateDeviceStorageTask(string.Empty, new VmoPropertyCollection(), repositories);
            // Only the device is named here. The idRecorder key is left unset in this overload.
            newTask.SetNestedPropertyValue<string>("InputParameters", "idDevice", deviceId.ToString().ToUpperInvariant());
            
            newTask.CreateObject(newTask);

            return newTask;
        }

        /// <summary>
        /// This overload also stores the recorder, so RecordingServerId reads back the Guid passed
        /// here.
        /// </summary>
        internal static TruncateDeviceStorageTask StartNew(IVmoRepositories repositories, Guid deviceId, Guid recordingServerId)
        {
            TruncateDeviceStorageTask newTask = new TruncateDeviceStorageTask(string.Empty, new VmoPropertyCollection(), repositories);
            newTask.SetNestedPropertyValue<string>("InputParameters", "idDevice", deviceId.ToString().ToUpperInvariant());
            // The recorder id uses the same uppercase Guid text form as the device id.
            newTask.SetNestedPropertyValue<string>("InputParameters", "idRecorder", recordingServerId.ToString().ToUpperInvariant());

            // Created after both ids are set.
            newTask.CreateObject(newTask);

            return newTask;
        }
    }
}

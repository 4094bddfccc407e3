using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface for an object that contains all the Task related internal methods.
    /// </summary>
    internal interface ITaskComponent : IDisposable
    {
        /// <summary>
        /// Returns information about one task
        /// </summary>
        /// <param name="taskId">The id of the task to query</param>
        /// <returns>The requested task, or null</returns>
        Task QueryTask(string taskId);

        /// <summary>
        /// Returns an array of tasks
        /// </summary>
        /// <param name="taskIds">The ids of the task to query</param>
        /// <returns>An array of tasks that exist</returns>
        Task[] QueryTasksByIds(string[] taskIds);

        /// <summary>
        /// Returns an array of tasks
        /// </summary>
        /// <param name="recordingServerId">A recording server</param>
        /// <returns>An array of tasks matching query</returns>
        Task[] QueryTasksByRecordingServer(string recordingServerId);

        /// <summary>
        /// Query all tasks with specified recording server as owner
        /// </summary>
        /// <param name="recordingServerId">The recording server id to find tasks for</param>
        /// <returns>List of tasks</returns>
        Task[] QueryTasksByParentRecordingServer(string recordingServerId);

        /// <summary>
        /// Returns an array of tasks that only Management Server can run
        /// </summary>
        /// <returns>An array of tasks matching query</returns>
        Task[] QueryTasksForManagementServer();

        /// <summary>
        /// Return all task ids for a recordingserver
        /// </summary>
        /// <param name="recordingServerId">A recording server</param>
        /// <returns>An array of task ids</returns>
        long[] QueryTasksIds(string recordingServerId);

        /// <summary>
        /// Returns all Task ids for given type and recording server
        /// </summary>
        /// <param name="taskType">The Task type</param>
        /// <param name="recordingServerId">The recording server id</param>
        /// <returns>An array of task ids</returns>
        long[] QueryTasksIds(Task.TaskType taskType, string recordingServerId);

        /// <summary>
        /// Returns all Task ids
        /// </summary>
        /// <returns>An array of task ids</returns>
        long[] QueryAllTasksIds();

        /// <summary>
        /// delete a task record when all secondary server status are reported and no longer needed by the task source
        /// </summary>
        /// <param name="taskId">The task id to clean up</param>
        void CleanupTask(string taskId);

        /// <summary>
        /// Delete all completed (or error) tasks for this device which ended after the given time
        /// </summary>
        /// <param name="deviceId">The device id to search tasks for</param>
        /// <param name="dt">times</param>
        void DeleteCompletedTasksByDeviceIdBeforeDt(string deviceId, DateTime dt);

        /// <summary>
        /// Request a running task to stop running
        /// </summary>
        /// <param name="taskId">The task to stop</param>
        void RequestStopTask(string taskId);

        /// <summary>
        /// Clean up expired tasks of given type
        /// </summary>
        /// <param name="taskType">The Task type</param>
        /// <param name="retainMinutes">The timespan, every task with task.endtime older than timespan will be deleted.</param>
        void CleanupExpiredTasks(Task.TaskType taskType, int retainMinutes);

        /// <summary>
        /// Queue a task to add hardware to a recording server
        /// </summary>
        /// <param name="recordingServerId">The recording server id</param>
        /// <param name="address">The address to perform hardware scan at</param>
        /// <param name="userName">User name to use for authentication</param>
        /// <param name="password">Password to use for authentication</param>
        /// <param name="driverNumber">The driver number to use for communication</param>
        /// <param name="definitionXml">Xml that contain information retrieved from an earlier scan operation</param>
        /// <param name="customData">Custom data</param>
        /// <returns>Task id</returns>
        long AddHardware(string recordingServerId, string address, string userName, string password, int driverNumber, string definitionXml, string customData);

        /// <summary>
        /// Queue a task to execute hardware scan
        /// </summary>
        /// <param name="recordingServerId">The recording server id</param>
        /// <param name="address">The address to perform hardware scan at</param>
        /// <param name="userName">User name to use for authentication</param>
        /// <param name="password">Password to use for authentication</param>
        /// <param name="useDefaultCredentials">true to use default password</param>
        /// <param name="selectedDriversXml">Xml describing which drivers to use during scan</param>
        /// <param name="prioritizedDriversXml">Xml describing order of driver execution</param>
        /// <param name="addressDriverPairsXml">Address and driver number pairs for scan execution</param>
        /// <returns>Task id</returns>
        long HardwareScan(string recordingServerId, string address, string userName, string password, bool useDefaultCredentials, string selectedDriversXml, string prioritizedDriversXml, string addressDriverPairsXml);

        /// <summary>
        /// Queue a task to change the owning recording server on a hardware
        /// </summary>
        /// <param name="hardwareId">The hardware object to move</param>
        /// <param name="destinationRecorderId">The destination recording server id</param>
        /// <param name="destinationStorageId">The destination storage id</param>
        /// <param name="ignoreSourceRecordingServer">True if to ignore the source recording server, false to verify</param>
        /// <param name="sessionId">Session ID</param>
        /// <returns>Task id</returns>
        long MoveHardware(string hardwareId, string destinationRecorderId, string destinationStorageId, bool ignoreSourceRecordingServer, Guid sessionId);

        /// <summary>
        /// Queue a task to delete the given hardware including all its devices from a recording server.
        /// If the provided hardware id is not added to the VMS this method will do nothing and will return -1.
        /// </summary>
        /// <param name="hardwareId">The hardware id</param>
        /// <returns>Task id</returns>
        long DeleteHardware(string hardwareId);

        /// <summary>
        /// Queue a task to delete recording server. Will stop recording server service.
        /// </summary>
        /// <param name="recorderId">The recording server id</param>
        /// <param name="userAcceptedToDeleteMarkedData">The user accepted to delete marked data</param>
        /// <returns>Task id</returns>
        long DeleteRecordingServer(string recorderId, bool userAcceptedToDeleteMarkedData);

        /// <summary>
        /// Queue a task to update the hardware with the given id.
        /// If the provided hardware id is not added to the VMS this method will do nothing and will return -1.
        /// </summary>
        /// <param name="hardwareId">The hardware id</param>
        /// <param name="sessionId">Session ID</param>
        /// <param name="sessionDataId">The session data id from session id creation</param>
        /// <returns>Task id</returns>
        long UpdateHardware(string hardwareId, Guid sessionId, long sessionDataId);

        /// <summary>
        /// Queue a task to replace the given hardware to new one with no loss to configuration, rules settings or any other dependent objects.
        /// If the provided hardware id is not added to the VMS this method will do nothing and will return -1.
        /// </summary>
        /// <param name="hardwareId">The hardware id</param>
        /// <param name="hardwareAddress">Ip address or hostname of hardware device.</param>
        /// <param name="port">The port.</param>
        /// <param name="useHttps">if set to <c>true</c> use HTTPS.</param>
        /// <param name="httpsPort">The https port.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <param name="driverNumber">The driver number.</param>
        /// <param name="customDriverData">The custom driver data.</param>
        /// <param name="allowDeletingDisabledDevices">if set to <c>true</c> allow deleting disabled devices.</param>
        /// <param name="actingUserSid">The acting users user sid</param>
        /// <param name="actingUserDomainAccountName">The audit details of the user logged into MS initiating this action</param>
        /// <param name="actingUserLocationIPAddress">Location of the acting user</param>
        /// <returns>Task id</returns>
        long ReplaceHardware(string hardwareId, string hardwareAddress, int port, bool useHttps, int httpsPort, string userName, string password, int driverNumber, string customDriverData, bool allowDeletingDisabledDevices, string actingUserSid, string actingUserDomainAccountName, string actingUserLocationIPAddress);

        /// <summary>
        /// Queue a task to change the password on a hardware.
        /// If the provided hardware id is not added to the VMS this method will do nothing and will return -1.
        /// </summary>
        /// <param name="hardwareId">The hardware id</param>
        /// <param name="userName">User name of credentials to be updated</param>
        /// <param name="password">Password of credentials to be used</param>
        /// <param name="sessionId">Session ID</param>
        /// <returns>Task id</returns>
        long ChangeHardwarePassword(String hardwareId, string userName, string password, Guid sessionId);

        /// <summary>
        /// Queue a task to activate license.
        /// </summary>
        /// <param name="userName">User name for account holding licenses</param>
        /// <param name="password">Password for account holding licenses</param>
        /// <returns>Task id</returns>
        long ActivateLicense(string userName, string password);

        /// <summary>
        /// Queue a task to upgrade hardware device firmware
        /// </summary>
        /// <param name="hardwareId">The hardware Id of the hardware device to upgrade</param>
        /// <param name="fileId">The file Id of the firmware file to use in upgrade</param>
        /// <param name="sessionId">The session Id of the task - links all tasks to a single firmware upgrade request</param>
        /// <returns>Task id</returns>
        long FirmwareUpgrade(String hardwareId, String fileId, Guid sessionId);

        /// <summary>
        /// Queue a task to change the device recording storage
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="targetStorageId">The target storage id.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long ChangeDeviceRecordingStorage(string deviceId, string targetStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to change the encryption of a RecordingStorage
        /// </summary>
        /// <param name="recordingStorageId">RecordingStorage to apply change for.</param>
        /// <param name="encryptionMethod">The encryption method.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long ChangeRecordingStorageEncryptionMethod(String recordingStorageId, EncryptionMethod encryptionMethod, Guid sessionId);

        /// <summary>
        /// Queue a task to change the password of an encrypted RecordingStorage.
        /// A RecordingStorage with password null needs to be unlocked.
        /// </summary>
        /// <param name="recordingStorageId">RecordingStorage to apply change for.</param>
        /// <param name="newPassword">The new password.</param>
        /// <param name="sessionId">The session id for tracking tasks.</param>
        /// <returns>Task id.</returns>
        long ChangeRecordingStorageEncryptionPassword(String recordingStorageId, string newPassword, Guid sessionId);
        /// <summary>
        /// Queue a task to delete an archive storage.
        /// </summary>
        /// <param name="archiveStorageId">Storage to delete</param>
        /// <param name="sessionId">The session id for the delete tasks.</param>
        /// <returns>Task id.</returns>
        long DeleteArchiveStorage(String archiveStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to delete the recording storage (and archives below it).
        /// </summary>
        /// <param name="recordingStorageId">The RecordingStorage to delete.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long DeleteRecordingStorage(String recordingStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to disable the encryption of a RecordingStorage.
        /// </summary>
        /// <param name="recordingStorageId">RecordingStorage to apply change for.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long[] DisableRecordingStorageEncryption(String recordingStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to enable the encryption of a RecordingStorage.
        /// </summary>
        /// <param name="recordingStorageId">RecordingStorage to apply change for.</param>
        /// <param name="encryptionMethod">The encryption method.</param>
        /// <param name="password">The password.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long[] EnableRecordingStorageEncryption(String recordingStorageId, EncryptionMethod encryptionMethod, string password, Guid sessionId);

        /// <summary>
        /// Queue a task to mount an ArchiveStorage.
        /// </summary>
        /// <param name="archiveStorageId">Mounting archive storage</param>
        /// <param name="sessionId">the session id for tracking.</param>
        /// <returns>A taskId</returns>
        long MountArchiveStorage(String archiveStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to unmount an ArchiveStorage.
        /// </summary>
        /// <param name="archiveStorageId">Unmounting archive storage</param>
        /// <param name="sessionId">the session id for tracking.</param>
        /// <returns>A taskId</returns>
        long UnmountArchiveStorage(String archiveStorageId, Guid sessionId);

        /// <summary>
        /// Queue a task to move the ArchiveStorage to another path
        /// </summary>
        /// <param name="archiveStorageId">Moving archive storage</param>
        /// <param name="newPath">The new path to move to</param>
        /// <param name="sessionId">The session id for tracking.</param>
        /// <returns>A taskId</returns>
        long MoveArchiveStorage(String archiveStorageId, string newPath, Guid sessionId);

        /// <summary>
        /// Queue a task to move the RecordingStorage to another path
        /// </summary>
        /// <param name="recordingStorageId">Moving recording storage.</param>
        /// <param name="newPath">The new path to move to</param>
        /// <param name="sessionId">The session id for tracking.</param>
        /// <returns>A taskId</returns>
        long MoveRecordingStorage(String recordingStorageId, string newPath, Guid sessionId);

        /// <summary>
        /// Queues a task to retrieve data from an edge storage device
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="endTime">The end time.</param>
        /// <param name="metadata">The metadata.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long RequestEdgeStorageRetrieval(string deviceId, DateTime startTime, DateTime endTime, string metadata, Guid sessionId);

        /// <summary>
        /// Queues a task to truncate the device storage
        /// </summary>
        /// <param name="deviceId">The device id to truncate.</param>
        /// <param name="recordingServerId">The servers id containing the device.</param>
        /// <param name="sessionId">The session id.</param>
        /// <returns>Task id.</returns>
        long TruncateDeviceStorage(string deviceId, string recordingServerId, Guid sessionId);

        /// <summary>
        /// Queue a task to execute hardware scan Express
        /// </summary>
        /// <param name="recordingServerId">The recording server id</param>
        /// <param name="credentialsXml">Xml describing the credentilas to use in scan</param>
        /// <param name="useDefaultCredentials">True if to use default credentials</param>
        /// <param name="useSecurePort">True if to use secuere port</param>
        /// <param name="prioritizedDriversXml">Xml describing order of driver execution</param>
        /// <returns>Task id</returns>
        long HardwareScanExpress(string recordingServerId, string credentialsXml, bool useDefaultCredentials, bool useSecurePort, string prioritizedDriversXml);

        /// <summary>
        /// Create task to get device presets
        /// </summary>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="deviceId">Device id</param>
        /// <param name="sessionDataId">Session id</param>
        /// <returns>Task id for created task</returns>
        long GetDevicePresets(string recordingServerId, string deviceId, long sessionDataId);

        /// <summary>
        /// Queue a task to add an IDP administrator
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <returns>Task id</returns>
        long AddIdpAdmin(string id);

        /// <summary>
        /// Queue a task to delete an IDP administrator
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <returns>Task id</returns>
        long DeleteIdpAdmin(string id);

        /// <summary>
        /// Queue a task to delete an IDP user
        /// </summary>
        /// <param name="id">The id of the user</param>
        /// <returns>Task id</returns>
        long DeleteIdpUser(string id);
    }
}

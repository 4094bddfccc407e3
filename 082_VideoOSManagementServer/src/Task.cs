/*
 * Runs the server's long-running jobs. Each creating method checks its arguments, licences and
 * permissions, asks an ITaskComponent to queue the job, and reads the stored row back as a Task.
 * It then notifies the management server or the recording server named in the task's Target. The
 * query methods read stored tasks through the same kind of component and pass them through
 * FilterTasksBasedOnPermissions, so a caller only gets tasks that the security provider for their
 * type lets them read. Most write methods create a fresh session GUID, hand it to the component
 * with the job, and log it with the caller's account and address after the job exists. Every
 * component is opened and disposed inside one call, so the stored tasks are the only state the
 * methods share.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.DeviceDiscovery;
using VideoOS.IdentityServer.Common;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Exceptions;
using static VideoOS.Management.Server.Integration;
using VideoOS.Management.Server.Log;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.TaskSecurityProviders;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Serves two roles: an instance is the data of one stored task, and the static methods queue,
    /// query, stop and clean up tasks. System.Threading.Tasks is not imported, so every Task in
    /// this file means this class.
    /// </summary>
    internal sealed class Task
    {
        public enum RetentionPolicy
        {
            Default = 0, KeepForever = 1
        }

        /// <summary>
        /// Kind of job a task stands for. The security provider that decides read and stop rights
        /// is chosen from this value, and FilterTasksBasedOnPermissions groups tasks by it. The
        /// explicit numbers keep each member's value fixed if members are reordered. Base is the
        /// type-free value: the three-argument QueryTaskIds treats it as "no type filter" and asks
        /// the component for every task id of the server.
        /// </summary>
        public enum TaskType
        {
            Base = 0,
            AddHardware = 1,
            DeleteHardware = 2,
            MoveHardware = 3,
            HardwareScan = 4,
            HardwareScanExpress = 5,
            ChangeHardwarePassword = 6,
            ActivateLicense = 7,
            TruncateDeviceStorage = 8,
            MoveRecordingStorage = 9,
            MoveArchive = 10,
            MountArchive = 11,
            UnmountArchive = 12,
            DeleteArchive = 13,
            DeleteStorage = 14,
            StorageRetrieval = 15,
            MoveDeviceDb = 16,
            SetEncryptionMethod = 17,
            SetEncryptionPassword = 18,
            Archiving = 19,
            Repairing = 20,
            UpdateHardware = 21,
            FirmwareUpgrade = 22,
            AddIdpAdmin = 23,
            DeleteIdpAdmin = 24,
            DeleteIdpUser = 25,
            GetDevicePresets = 26,
            ReplaceHardware = 27,
            DeleteRecorder = 28
        }

        /// <summary>
        /// Textual task id. The creating methods build it from the component's long id using the
        /// invariant culture. QueryTask and CleanupTask validate incoming ids with
        /// CheckObjectIdAsInt32, so ids are handled as numeric text.
        /// </summary>
        public string Id
        {
            get; set;
        }

        public string TypeDb
        {
            get; set;
        }

        public TaskType Type
        {
            get; set;
        }

        /// <summary>
        /// For tasks queued by the storage, truncation, device-storage and edge-retrieval methods,
        /// this value is passed to new Guid(...) to choose the recording server to notify. There it
        /// must be GUID text, otherwise the Guid constructor throws FormatException.
        /// </summary>
        public string Target
        {
            get; set;
        }

        public string Information
        {
            get; set;
        }

        public AsyncStatus AsyncStatus
        {
            get; set;
        }

        public string AsyncOperation
        {
            get; set;
        }

        public DateTime StartTime
        {
            get; set;
        }

        public DateTime EndTime
        {
            get; set;
        }

        public int PercentCompleted
        {
            get; set;
        }

        /// <summary>
        /// Key/value pairs attached to the task. RequestStopTaskStopEdgeStorageRetrieval turns them
        /// into a dictionary keyed on Key to find the idRecorder entry.
        /// </summary>
        public TaskPropertyCollection TaskProperties
        {
            get; set;
        }

        /// <summary>
        /// Get task id's related to recording server id
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">
        /// <see cref="string"/> id of recording server
        /// </param>
        /// <returns>Task id array</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task[] QueryTasksByRecordingServer(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Starts as null and is replaced by whatever the component returns, before filtering.
            Task[] taskArray = null;

            // The id is passed by ref, so the validated form is what reaches the component. The
            // trailing false is the form used for mandatory ids; optional ids elsewhere in this
            // file pass true.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            // The component is disposed before filtering, so the permission checks run without it
            // held open.
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                taskArray = taskComponent.QueryTasksByRecordingServer(recordingServerId);
            }

            // The component returns every task of the server. The caller's rights then decide
            // which tasks remain, so the result can be shorter than what is stored, or empty.
            taskArray = FilterTasksBasedOnPermissions(requestContext, taskArray);
            return taskArray;
        }

        /// <summary>
        /// Get task id's related to recording server id (also for descendant tasks ie. archiving etc)
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">
        /// <see cref="string"/> id of recording server
        /// </param>
        /// <returns>Task id array</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task[] QueryTasksByParentRecordingServer(IGeminiRequestContext requestContext, string recordingServerId)
        {
            Task[] taskArray = null;

            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Same flow as QueryTasksByRecordingServer; only the component query differs.
                taskArray = taskComponent.QueryTasksByParentRecordingServer(recordingServerId);
            }

            taskArray = FilterTasksBasedOnPermissions(requestContext, taskArray);
            return taskArray;
        }

        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <returns>Task id array</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task[] QueryTasksForManagementServer(IGeminiRequestContext requestContext)
        {
            Task[] taskArray = null;

            // No id to validate here; the management server's own task list is read and then
            // filtered the same way as the recording-server queries.
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                taskArray = taskComponent.QueryTasksForManagementServer();
            }

            taskArray = FilterTasksBasedOnPermissions(requestContext, taskArray);

            return taskArray;
        }

        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="taskId">Task id</param>
        /// <returns>Task</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task QueryTask(IGeminiRequestContext requestContext, string taskId)
        {
            // Rejects text that is not a 32-bit integer id before any lookup is made.
            Validation.CheckObjectIdAsInt32(ref taskId, "taskId", false);

            Task task = null;
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                task = taskComponent.QueryTask(taskId);
            }

            // A missing row returns null before any security provider is consulted, so an unknown
            // id never raises a permission error.
            if (task == null)
            {
                return null;
            }

            // The provider is picked from the task's type. CheckRead refuses the caller by
            // throwing. QueryTaskWithoutSecurityExceptions catches UnauthorizedAccessException
            // coming out of this call.
            ITaskSecurityProvider taskSecurityProvider = TaskSecurityProviderFactory.GetSecurityProvider(task.Type);
            taskSecurityProvider.CheckRead(requestContext, task);
            return task;
        }

        public static Task[] QueryTasks(IGeminiRequestContext requestContext, string[] taskIds)
        {
            Task[] tasks = null;
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The ids go to the component as given. Visibility is decided afterwards, per task
                // type, by FilterTasksBasedOnPermissions.
                tasks = taskComponent.QueryTasksByIds(taskIds);
            }
            return FilterTasksBasedOnPermissions(requestContext, tasks);
        }

        /// <summary>
        /// Turns "not allowed to read" into the same null as "not found". Any other exception, such
        /// as a failed id validation, still propagates.
        /// </summary>
        private static Task QueryTaskWithoutSecurityExceptions(IGeminiRequestContext requestContext, string taskId)
        {
            try
            {
                return QueryTask(requestContext, taskId);
            }
            catch (UnauthorizedAccessException)
            {
                return null;
            }
        }

        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">
        /// <see cref="string"/> id of recording server
        /// </param>
        /// <returns>Task id array</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred</exception>
        public static string[] QueryTaskIds(IGeminiRequestContext requestContext, string recordingServerId)
        {
            // Passes TaskType.Base, which the overload below treats as "any type".
            return QueryTaskIds(requestContext, TaskType.Base, recordingServerId);
        }

        public static string[] QueryTaskIds(IGeminiRequestContext requestContext, TaskType type, string recordingServerId)
        {
            string[] taskIds = null;

            // The recording server id is validated and normalised through ref before either
            // component query uses it.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Get the task id's
                if (type == TaskType.Base)
                {
                    // The component's numeric ids are formatted with the invariant culture, so the
                    // text does not depend on the server's locale when it is handed back to
                    // QueryTasksByIds.
                    taskIds = taskComponent.QueryTasksIds(recordingServerId).Select(id => id.ToString(CultureInfo.InvariantCulture)).ToArray();
                }
                else
                {
                    taskIds = taskComponent.QueryTasksIds(type, recordingServerId).Select(id => id.ToString(CultureInfo.InvariantCulture)).ToArray();
                }

                // Ids carry no type, so the full tasks are loaded to let
                // FilterTasksBasedOnPermissions pick each type's provider. The surviving tasks are
                // then mapped back to id strings. Example: ids 4, 9 and 12 are found, and the
                // caller may read only task 9, so the result is ["9"].
                Task[] tasks = taskComponent.QueryTasksByIds(taskIds);
                tasks = FilterTasksBasedOnPermissions(requestContext, tasks);
                taskIds = tasks.Select(f => f.Id.ToString(CultureInfo.InvariantCulture)).ToArray();
            }

            return taskIds;
        }

        public static string[] QueryAllTaskIds(IGeminiRequestContext requestContext)
        {
            string[] taskIds = null;

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Same round trip as QueryTaskIds, but over every stored task: ids are turned into
                // text, full tasks are loaded, filtered by permission, and reduced to ids again.
                // All of this happens inside one component's lifetime.
                taskIds = taskComponent.QueryAllTasksIds().Select(id => id.ToString(CultureInfo.InvariantCulture)).ToArray();
                Task[] tasks = taskComponent.QueryTasksByIds(taskIds);
                tasks = FilterTasksBasedOnPermissions(requestContext, tasks);
                taskIds = tasks.Select(f => f.Id.ToString(CultureInfo.InvariantCulture)).ToArray();
            }

            return taskIds;
        }

        public static void RequestStopTaskStopEdgeStorageRetrieval(IGeminiRequestContext requestContext, string taskId)
        {
            // Validates before the lookup. A task that does not exist, or that the caller may not
            // read, then ends the call silently, because QueryTaskWithoutSecurityExceptions turns
            // both into null.
            Validation.CheckObjectIdAsInt32(ref taskId, "taskId", false);
            Task task = QueryTaskWithoutSecurityExceptions(requestContext, taskId);
            if (task == null)
            {
                return;
            }

            RequestStopTaskStopEdgeStorageRetrieval(requestContext, task);
        }

        public static void RequestStopTaskStopEdgeStorageRetrieval(IGeminiRequestContext requestContext, Task task)
        {
            // The licence check comes before the type check. Without the EdgeStorage feature this
            // throws FeatureNotLicensedException even for a task that is not a retrieval task.
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EdgeStorage"))
            {
                throw new FeatureNotLicensedException();
            }
            KeyValue value;
            // Only StorageRetrieval tasks that have an idRecorder property go on. Anything else
            // returns without a stop request. ToDictionary keyed on Key throws ArgumentException
            // if two properties share a key. The found value must be GUID text because it is
            // parsed for the notification below.
            if (task.Type != TaskType.StorageRetrieval || !task.TaskProperties.ToDictionary(p => p.Key).TryGetValue("idRecorder", out value))
            {
                return;
            }
            // The stop request is stored first, including its CheckStop permission test. Only then
            // is the recording server from idRecorder notified and the edge job update event
            // raised. If the permission test throws, neither of those happens.
            RequestStopTask(requestContext, task);
            Integration.TryNotifyRecordingServerAsync(new Guid(value.Value));
            Integration.FireEdgeJobUpdatedEvent(requestContext, task.Id, EventAction.Updated);
        }

        public static void RequestStopTask(IGeminiRequestContext requestContext, Task task)
        {
            // Stop rights are decided by the provider for this task's type. If CheckStop throws,
            // nothing is written to the component.
            ITaskSecurityProvider taskSecurityProvider = TaskSecurityProviderFactory.GetSecurityProvider(task.Type);
            taskSecurityProvider.CheckStop(requestContext, task);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                taskComponent.RequestStopTask(task.Id);
            }
        }

        /// <summary>
        /// Passes the type and the retention window in minutes to the component unchanged. The
        /// component decides which tasks count as expired.
        /// </summary>
        public static void CleanupExpiredTasks(IGeminiRequestContext requestContext, TaskType taskType, int retainMinutes)
        {
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                taskComponent.CleanupExpiredTasks(taskType, retainMinutes);
            }
        }

        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="address">Address</param>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="driverNumber">Driver number</param>
        /// <param name="definitionXml">Definition xml</param>
        /// <param name="customData">Custom data</param>
        /// <returns>The queued task</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task AddHardware(IGeminiRequestContext requestContext,
                                        string recordingServerId,
                                        string address,
                                        string userName,
                                        string password,
                                        int driverNumber,
                                        string definitionXml,
                                        string customData)
        {
            // Validates the ids, address and credentials, requires ADMIN_HARDWARE on the target
            // recording server, queues the add, then reads the new task back. The same
            // queue-then-read pattern is used by most creating methods below.
            Task task = null;

            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            // The address must pass CheckWebAddress. The true argument is the same one
            // HardwareScan passes for its address.
            Validation.CheckWebAddress(address, true, "address");
            // User name and password go through EnsureStringNotNull by ref, so the variables
            // handed to the component are the ones the validator leaves behind.
            Validation.EnsureStringNotNull(ref userName, "userName");
            Validation.EnsureStringNotNull(ref password, "password");

            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            // Permission is checked before anything is queued. If it throws, no task row is
            // created.
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recordingServerId);

            // Null definition XML and custom data are replaced with empty strings, so the
            // component never receives null for either.
            if (definitionXml == null)
            {
                definitionXml = string.Empty;
            }

            if (customData == null)
            {
                customData = string.Empty;
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The component returns the new row's long id. It is turned into invariant text
                // and read back, so the caller gets the stored task with the status the component
                // gave it.
                long taskId = taskComponent.AddHardware(recordingServerId, address, userName, password, driverNumber, definitionXml, customData);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            // The notification is sent only after the task row exists and has been read back.
            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Hardware scan
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="address">Address</param>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="useDefaultCredentials">True is you want to scan using MS Window authentication (Active Directory)</param>
        /// <returns>Task id</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task HardwareScan(IGeminiRequestContext requestContext, string recordingServerId, string address, string userName, string password, bool useDefaultCredentials)
        {
            // A null driver selection makes GetDriverOptions use the default driver filter.
            return HardwareScan(requestContext, recordingServerId, address, userName, password, useDefaultCredentials, null);
        }

        public static Task HardwareScan(IGeminiRequestContext requestContext, string recordingServerId, string address, string userName, string password, bool useDefaultCredentials, int[] selectedHardwareDriverIds)
        {
            // Supplies an empty AddressDriverPairs, so the full overload always has a list to
            // serialise.
            return HardwareScan(requestContext, recordingServerId, address, userName, password, useDefaultCredentials, selectedHardwareDriverIds, new AddressDriverPairs());
        }

        /// <summary>
        /// Hardware scan
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="address">Address</param>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <param name="useDefaultCredentials">True is you want to scan using MS Window authentication (Active Directory)</param>
        /// <param name="selectedHardwareDriverIds">Selected hardware driver Ids. If this is null default discovery usage is used (default)</param>
        /// <param name="addressDriverPairs">Addresses that have been identified and paired with known drivers</param>
        /// <returns>Task id</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task HardwareScan(IGeminiRequestContext requestContext,
                                        string recordingServerId,
                                        string address,
                                        string userName,
                                        string password,
                                        bool useDefaultCredentials,
                                        int[] selectedHardwareDriverIds,
                                        AddressDriverPairs addressDriverPairs)
        {
            Task task = null;

            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            Validation.CheckWebAddress(address, true, "address");
            // Both user name and password go through CheckUserName, each with the same
            // useDefaultCredentials flag, so the same rule applies to both.
            Validation.CheckUserName(userName, "userName", useDefaultCredentials);
            Validation.CheckUserName(password, "password", useDefaultCredentials);

            // With a user name but a null password, an empty password is sent instead. Without a
            // user name, a null password stays null.
            if (!string.IsNullOrEmpty(userName) && password == null)
            {
                password = string.Empty;
            }

            // Both lists come from the same filtered driver set. The selection holds every chosen
            // driver with its use count, while the priorities keep only drivers whose UseCount is
            // above zero. Example: driver 5 with UseCount 3 and driver 7 with UseCount 0 give a
            // selection of {5:3, 7:0} and priorities of {5:3}.
            HardwareDriver[] driversOptions = GetDriverOptions(requestContext, recordingServerId, selectedHardwareDriverIds);
            ScanPriorities selectedDrivers = GetSelectedDrivers(driversOptions);
            ScanPriorities prioritizedDrivers = GetPrioritizedDrivers(driversOptions);

            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            // ADMIN_HARDWARE on the target recording server is required. If this check throws, no
            // scan is queued.
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recordingServerId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The driver lists and the address/driver pairs are passed as XML. An empty
                // AddressDriverPairs from the shorter overloads is still serialised and sent.
                long taskId = taskComponent.HardwareScan(
                    recordingServerId,
                    address,
                    userName,
                    password,
                    useDefaultCredentials,
                    selectedDrivers.ToXml(),
                    prioritizedDrivers.ToXml(),
                    addressDriverPairs.ToXml());

                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Keeps only drivers with a positive UseCount, in the order given. Each becomes a
        /// ScanPriority of driver number and use count. An input with no used drivers gives an
        /// empty ScanPriorities.
        /// </summary>
        private static ScanPriorities GetPrioritizedDrivers(HardwareDriver[] selectedDrivers)
        {
            ScanPriorities prioritizedDrivers = new ScanPriorities();
            foreach (HardwareDriver newPriority in selectedDrivers)
            {
                if (newPriority.UseCount > 0)
                {
                    prioritizedDrivers.Items.Add(new ScanPriority(newPriority.Number, newPriority.UseCount));
                }
            }

            return prioritizedDrivers;
        }

        /// <summary>
        /// Copies every driver into a ScanPriority of number and use count, including drivers whose
        /// count is zero, in input order.
        /// </summary>
        private static ScanPriorities GetSelectedDrivers(HardwareDriver[] selectedDrivers)
        {
            ScanPriorities selection = new ScanPriorities();
            foreach (HardwareDriver selectedDriver in selectedDrivers)
            {
                selection.Items.Add(new ScanPriority(selectedDriver.Number, selectedDriver.UseCount));
            }

            return selection;
        }

        /// <summary>
        /// Shortcut that always takes the default filter, which drops drivers flagged by
        /// DriverNumbering.IsIcpDriver or IsDrarivelDriver.
        /// </summary>
        private static HardwareDriver[] GetDriverOptions(IGeminiRequestContext requestContext, string recordingServerId)
        {
            return GetDriverOptions(requestContext, recordingServerId, null);
        }

        private static HardwareDriver[] GetDriverOptions(IGeminiRequestContext requestContext, string recordingServerId, int[] selectedHardwareDriverIds)
        {
            // Only the active drivers of this recording server are considered, whichever branch
            // runs below.
            HardwareDriver[] driversOptions = HardwareDriver.QueryActiveHardwareDrivers(requestContext, recordingServerId);
            HardwareDriver[] selectedDrivers = null;
            // With null ids, drivers for which IsIcpDriver or IsDrarivelDriver is true are left
            // out. With an id list, the result is the overlap of that list and the active drivers.
            // Example: ids {5, 42} where only 5 is active give just driver 5, and an empty array
            // gives no drivers at all.
            if (selectedHardwareDriverIds == null)
            {
                // By default discover only supports the generic drivers
                selectedDrivers = driversOptions.Where(f => !DriverNumbering.IsIcpDriver(f.Number) && !DriverNumbering.IsDrarivelDriver(f.Number)).ToArray();
            }
            else
            {
                selectedDrivers = driversOptions.Where(driver => selectedHardwareDriverIds.Contains(driver.Number)).ToArray();
            }

            return selectedDrivers;
        }

        /// <summary>
        /// Hardware scan express
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="credentials">username, password</param>
        /// <param name="useDefaultCredentials">True is you want to scan using MS Window authentication (Active Directory)</param>
        /// <param name="useSecurePort">use secure ports or not</param>
        /// <returns>Task id</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task HardwareScanExpress(IGeminiRequestContext requestContext, string recordingServerId, Credentials credentials,
            bool useDefaultCredentials, bool useSecurePort)
        {
            Task task = null;

            // The id is passed by ref, so the value returned by CheckObjectId is the one used for
            // the driver query, the permission check and the component.
            ValidateHardwareScanExpressParameters(ref recordingServerId, credentials, useDefaultCredentials);
            // Express scans always use the default driver filter and send only drivers with a
            // positive UseCount. No full selection list is built, unlike HardwareScan.
            ScanPriorities selectedScanPriorities = GetPrioritizedDrivers(GetDriverOptions(requestContext, recordingServerId));

            var securityManager = requestContext.GetSecurityManagerService();
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                "ADMIN_HARDWARE", recordingServerId);

            using (var taskComponent = requestContext.CreateTaskComponent())
            {
                // Credentials are sent as XML alongside the secure-port flag and the driver
                // priorities. The new id is read back the same way as the other creating methods.
                var taskId = taskComponent.HardwareScanExpress(recordingServerId, credentials.ToXml(), useDefaultCredentials, useSecurePort, selectedScanPriorities.ToXml());
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Get device presets
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="recordingServerId">Recording server id</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="sessionDataId">Session Data Id</param>
        /// <returns>Task id</returns>
        public static Task GetDevicePresets(IGeminiRequestContext requestContext, string recordingServerId, string deviceId, long sessionDataId)
        {
            Task task = null;

            // Only the recording server id is validated here.
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);

            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            // Permission is checked as GENERIC_WRITE on deviceId in the camera namespace, not on
            // the recording server. sessionDataId is passed to the component unchanged.
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Camera, "GENERIC_WRITE", deviceId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.GetDevicePresets(recordingServerId, deviceId, sessionDataId);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// recordingServerId is by ref so the caller continues with the validated value.
        /// Credentials are checked as a list, taking useDefaultCredentials into account.
        /// </summary>
        private static void ValidateHardwareScanExpressParameters(ref string recordingServerId, Credentials credentials,
            bool useDefaultCredentials)
        {
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", false);
            Validation.CheckCredentialList(credentials, "credentials", useDefaultCredentials);
        }

        /// <summary>
        /// Delete a hardware.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="hardwareId">The id of the hardware.</param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteHardware(IGeminiRequestContext requestContext, string hardwareId)
        {
            // The hardware is loaded first because the permission is checked on its recording
            // server, not on the hardware itself. An unknown id throws HardwareNotFoundException
            // before any permission check or queueing.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref hardwareId, "hardwareId", false);

            Task task = null;
            string recordingServerId;
            using (IHardwareComponent hw = requestContext.CreateHardwareComponent())
            {
                Hardware theHardware = hw.QueryHardwareById(hardwareId);
                if (theHardware == null)
                {
                    throw new HardwareNotFoundException();
                }

                recordingServerId = theHardware.RecordingServerId;
            }

            // ADMIN_HARDWARE is required on the recording server that owns the hardware.
            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recordingServerId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.DeleteHardware(hardwareId);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Deletes a recording server.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recorderId">The ID of the recording server.</param>
        /// <param name="userAcceptedToDeleteMarkedData">
        /// User checkbox:
        /// If true and there is marked data, delete anyway
        /// If false and there is marked data, throw exception
        /// </param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteRecordingServer(IGeminiRequestContext requestContext, string recorderId, bool userAcceptedToDeleteMarkedData)
        {
            // The existence check comes first, so an unknown recorder throws
            // RecordingServerNotFoundException instead of a permission error. The caller then
            // needs DELETE on that recording server. The marked-data flag is passed to the
            // component, which decides how it is used.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref recorderId, "idRecorder", false);

            Task task = null;

            using (IRecordingServerComponent server = requestContext.CreateRecordingServerComponent())
            {
                if (server.QueryRecordingServer(recorderId) == null)
                {
                    throw new RecordingServerNotFoundException();
                }
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext,
                SecurityNamespaceIdentifier.RecordingServer, "DELETE", recorderId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The component receives the user's marked-data choice together with the recorder
                // id. The returned task is read back as usual.
                long taskId = taskComponent.DeleteRecordingServer(recorderId, userAcceptedToDeleteMarkedData);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Change the device password.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="hardwareId">The ID of the device.</param>
        /// <param name="userName">The username (empty if not used).</param>
        /// <param name="password">The password to be used.</param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task ChangeHardwarePassword(IGeminiRequestContext requestContext, string hardwareId, string userName, string password)
        {
            // Order matters. Ids and strings are validated first, then the password is checked
            // against the hardware's driver limits, then the DevicePasswordManagement licence,
            // then GENERIC_WRITE on the hardware. Only after all of these is the change queued,
            // notified and its session logged.
            Task task;
            // The same GUID goes to the component with the job and to LogSession afterwards, which
            // links the queued change to the caller's account and address.
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref hardwareId, "hardwareId", false);
            Validation.EnsureStringNotNull(ref userName, "userName");
            Validation.EnsureStringNotNull(ref password, "password");

            // Rejects passwords outside the driver's length range, or refused by
            // PasswordRequirements, with ArgumentException before anything is queued.
            ValidatePassword(requestContext, hardwareId, password);

            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "DevicePasswordManagement"))
            {
                throw new FeatureNotLicensedException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, @"GENERIC_WRITE", hardwareId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ChangeHardwarePassword(hardwareId, userName, password, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            // The session is logged only after the task is queued and the server notified. A
            // failure earlier in the method leaves no session entry.
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Reads the hardware's driver settings to get the allowed length range, checks the length,
        /// then runs PasswordRequirements. It is built with no enabled character sets, an empty
        /// special-character set and three true flags. Any result other than Success becomes an
        /// ArgumentException named "Password", with its message picked by
        /// GetExceptionInformationFromResult.
        /// </summary>
        private static void ValidatePassword(IGeminiRequestContext requestContext, string hardwareId, string password)
        {
            // Checking password length
            VideoOS.Common.Integration.Definition.MainDefinition mainDefinition;
            DriverSettings driverSettings;
            // Only driverSettings is used below. mainDefinition is filled because the call
            // requires the out argument.
            DriverSettingsBusiness.QueryHardwareSettings(requestContext, hardwareId, out mainDefinition, out driverSettings);
            int minPasswordLength;
            int maxPasswordLength;
            GetMinMaxPasswordLength(driverSettings, out minPasswordLength, out maxPasswordLength);
            ValidatePasswordLength(minPasswordLength, maxPasswordLength, password);

            // Checking for character sets
            List<CharacterSet> enabledCharacterSets = new List<CharacterSet>();
            CharacterSet enabledSpecialCharacters = new CharacterSet();
            PasswordRequirements passwordRequirements = new PasswordRequirements(enabledCharacterSets, enabledSpecialCharacters, true, true, true);
            PasswordValidationResult passwordValidationResult = passwordRequirements.ValidatePassword(password);
            if (passwordValidationResult != PasswordValidationResult.Success)
            {
                throw new ArgumentException(GetExceptionInformationFromResult(passwordValidationResult), "Password");
            }
        }

        /// <summary>
        /// Reads both limits from the hardware settings and falls back to 1 and 64 when a value
        /// does not parse. Example: "8" and "128" give 8 and 64. "x" and "20" give 1 and 20. "8"
        /// and "abc" give 8 and 64.
        /// </summary>
        private static void GetMinMaxPasswordLength(DriverSettings driverSettings, out int minPasswordLength, out int maxPasswordLength)
        {
            int minPasswordLenghtDefault = 1;
            int maxPasswordLengthDefault = 64;
            string minPasswordString = driverSettings.GetValueByTypeId("hardware", VideoOS.Common.Integration.Definition.TypeReferenceIds.PasswordChangeMinLength.ToString());
            string maxPasswordString = driverSettings.GetValueByTypeId("hardware", VideoOS.Common.Integration.Definition.TypeReferenceIds.PasswordChangeMaxLength.ToString());

            if (!Int32.TryParse(minPasswordString, out minPasswordLength))
            {
                //if couldn't parse the value, set it to the default one
                minPasswordLength = minPasswordLenghtDefault;
            }

            // An unparsable maximum takes the default and returns at once. The clamp below is not
            // needed then, because the default is already 64.
            if (!Int32.TryParse(maxPasswordString, out maxPasswordLength))
            {
                //if couldn't parse the value, set it to the default one
                maxPasswordLength = maxPasswordLengthDefault;
                return;
            }

            // The maximum is capped at 64 whatever the driver reports. The minimum is not clamped.
            if (maxPasswordLength > maxPasswordLengthDefault)
            {
                maxPasswordLength = maxPasswordLengthDefault;
            }
        }

        /// <summary>
        /// Both bounds are inclusive. Example: with min 8 and max 64, a password of 8 characters
        /// passes, while 7 or 65 characters throw. The message is built with the invariant culture
        /// from the resource text and both limits.
        /// </summary>
        private static void ValidatePasswordLength(int minPasswordLenght, int maxPasswordLength, string password)
        {
            int passwordLenght = password.Length;
            if ((passwordLenght >= minPasswordLenght) && (passwordLenght <= maxPasswordLength))
            {
                return;
            }

            throw new ArgumentException(
                                        string.Format(CultureInfo.InvariantCulture,
                                            VmoResources.VMO66035,
                                            minPasswordLenght,
                                            maxPasswordLength),
                                        "Password");
        }

        //new validation using PasswordRequirements class
        private static string GetExceptionInformationFromResult(PasswordValidationResult result)
        {
            // Maps each known failure to its own resource message. Any other non-success result,
            // including values added later, falls to the default message.
            switch (result)
            {
                case PasswordValidationResult.MissingRequiredCharacter:
                    return VmoResources.VMO66030;
                case PasswordValidationResult.NeedsLowercase:
                    return VmoResources.VMO66031;
                case PasswordValidationResult.NeedsUppercase:
                    return VmoResources.VMO66032;
                case PasswordValidationResult.NeedsDigits:
                    return VmoResources.VMO66033;
                default:
                    return VmoResources.VMO66034;
            }
        }

        /// <summary>
        /// Firmware upgrade
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context</param>
        /// <param name="hardwareId">Unique ID of the hardware device</param>
        /// <param name="fileId">File ID of the firmware</param>
        /// <returns>Task</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task FirmwareUpgrade(IGeminiRequestContext requestContext, string hardwareId, string fileId)
        {
            // Needs GENERIC_WRITE on the hardware. fileId only has to be non-null here; the
            // component receives it as given, together with the session GUID that is logged
            // afterwards.
            Task task;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref hardwareId, "hardwareId", false);
            Validation.EnsureStringNotNull(ref fileId, "fileId");

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, @"GENERIC_WRITE", hardwareId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.FirmwareUpgrade(hardwareId, fileId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// BETA version of "Move device" or MoveHardware
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="hardwareId">The ID of the hardware device.</param>
        /// <param name="destinationRecorderId">The ID of the destination recording server.</param>
        /// <param name="destinationStorageId">The ID of the destination storage (null if no specific storage is requested).</param>
        /// <param name="ignoreSourceRecordingServer">Ignores trying to do an operation on the source recording server.</param>
        /// <returns>Task</returns>
        public static Task MoveHardware(IGeminiRequestContext requestContext, string hardwareId, string destinationRecorderId, string destinationStorageId, bool ignoreSourceRecordingServer)
        {
            // The destination storage id is optional (true). Rights are checked on both recording
            // servers: ADMIN_HARDWARE on the destination before the hardware lookup, and on the
            // source after it. A caller therefore needs the right on both ends.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();
            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref hardwareId, "hardwareId", false);
            Validation.CheckObjectId(ref destinationRecorderId, "destinationRecorderId", false);
            Validation.CheckObjectId(ref destinationStorageId, "destinationStorageId", true);

            // Check destination
            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();

            // Checked before the hardware is loaded, so a caller without rights on the destination
            // is refused even for an unknown hardware id.
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                "ADMIN_HARDWARE", destinationRecorderId);

            string sourcerecorderId;
            using (IHardwareComponent hw = requestContext.CreateHardwareComponent())
            {
                // The source recording server comes from the stored hardware. A missing row throws
                // HardwareNotFoundException.
                Hardware source = hw.QueryHardwareById(hardwareId);
                if (source == null)
                {
                    throw new HardwareNotFoundException();
                }

                sourcerecorderId = source.RecordingServerId;
            }

            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer,
                "ADMIN_HARDWARE", sourcerecorderId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The ignore flag and session GUID are passed with the move. The component decides
                // what skipping the source recording server means.
                long taskId = taskComponent.MoveHardware(hardwareId, destinationRecorderId, destinationStorageId, ignoreSourceRecordingServer, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Updates not only devices (id_objecttype = 3), but also any other kind of hardware (routers for example)
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="hardwareId">Any hardware id (devices/routers/etc)</param>
        /// <param name="sessionDataId">Session data id. Knowing session id you can later query events related to your actions in the Internal Log Server.</param>
        /// <returns>Task</returns>
        public static Task UpdateHardware(IGeminiRequestContext requestContext, string hardwareId, long sessionDataId)
        {
            // Like DeleteHardware, loads the hardware to find its recording server and requires
            // ADMIN_HARDWARE there. It then queues the update with both a fresh session GUID and
            // the caller's sessionDataId, and logs only the GUID.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckRequestContext(requestContext);
            Validation.CheckObjectId(ref hardwareId, "hardwareId", false);

            string recordingServerId;
            using (IHardwareComponent hw = requestContext.CreateHardwareComponent())
            {
                Hardware theHardware = hw.QueryHardwareById(hardwareId);
                if (theHardware == null)
                {
                    throw new HardwareNotFoundException();
                }

                recordingServerId = theHardware.RecordingServerId;
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_HARDWARE", recordingServerId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.UpdateHardware(hardwareId, sessionGuid, sessionDataId);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Replaces a hardware, mapping all relevant rows from old hardware to new hardware
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="hardwareId">Any hardware id (devices/routers/etc)</param>
        /// <param name="address">Device Address</param>
        /// <param name="port">Device Port (if not 80)</param>
        /// <param name="useHttps">Use https with device</param>
        /// <param name="httpsPort">Device https port (if not 443)</param>
        /// <param name="userName">Username for the device</param>
        /// <param name="password">Password for the device</param>
        /// <param name="driverNumber">Driver number for the device</param>
        /// <param name="customDriverData">Custom Driver Data for the device</param>
        /// <param name="allowDeletingDisabledDevices">Allow that disabled devices are deleted during the replacement (Default is "false")</param>
        /// <returns>Task</returns>
        public static Task ReplaceHardware(IGeminiRequestContext requestContext, string hardwareId, string address, int port, bool useHttps, int httpsPort, string userName, string password, int driverNumber, string customDriverData, bool allowDeletingDisabledDevices)
        {
            // Unlike the other hardware methods, permission is GENERIC_WRITE on the hardware
            // itself. No session GUID is logged here; instead the caller's SID, account name and
            // IP address go straight to the component with the replacement data.
            Task task = null;

            Validation.CheckRequestContext(requestContext);
            // This CheckObjectId overload takes the id by value, so hardwareId is used exactly as
            // the caller passed it.
            Validation.CheckObjectId(hardwareId, "hardwareId", false);
            Validation.CheckHostName(address, "Address");
            Validation.CheckNetworkPort(port, "Port", false);
            Validation.CheckNetworkPort(httpsPort, "HttpsPort", false);
            Validation.CheckHardwareUserName(userName, "UserName", false);
            Validation.CheckStringNotNull(password, "Password");
            // Null custom driver data becomes an empty string before the component call.
            customDriverData = customDriverData ?? string.Empty;

            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            securityManager.CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.Hardware, "GENERIC_WRITE", hardwareId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ReplaceHardware(hardwareId, address, port, useHttps, httpsPort, userName, password, driverNumber, customDriverData, allowDeletingDisabledDevices,
                    requestContext.AuthenticatedUserSid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);

                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Activate license.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="userName">The username.</param>
        /// <param name="password">The password.</param>
        /// <returns>The queued task.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task ActivateLicense(IGeminiRequestContext requestContext, string userName, string password)
        {
            // Both credentials must be non-blank. The method then queues the activation and reads
            // back the task without any object-level permission call in between.
            Validation.CheckRequestContext(requestContext);
            Validation.CheckStringNotNullOrWhiteSpace(userName, "userName");
            Validation.CheckStringNotNullOrWhiteSpace(password, "password");

            Task task;
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ActivateLicense(userName, password);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Add IDP admin.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="id">The Identity Provider user ID.</param>
        /// <returns>The task created.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task AddIdpAdmin(IGeminiRequestContext requestContext, string id)
        {
            Task task = null;

            // The IdP user id is validated before queueing. The component returns the new task id,
            // which is read back as usual.
            Validation.CheckObjectId(ref id, "id", false);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.AddIdpAdmin(id);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Delete IDP admin.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="id">The Identity Provider user ID.</param>
        /// <returns>The task created.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteIdpAdmin(IGeminiRequestContext requestContext, string id)
        {
            // The id goes to the component as passed; only the request context is validated here.
            Validation.CheckRequestContext(requestContext);
            Task task = null;

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.DeleteIdpAdmin(id);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Delete IDP user.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="id">The Identity Provider user ID.</param>
        /// <returns>The task created.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteIdpUser(IGeminiRequestContext requestContext, string id)
        {
            // The id is handed to the component unchanged; the created task is read back as in the
            // other methods.
            Validation.CheckRequestContext(requestContext);
            Task task = null;

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Delete the user
                long taskId = taskComponent.DeleteIdpUser(id);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyServerAsync();
            return task;
        }

        /// <summary>
        /// Truncate storage/delete all recorded data from a device.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="deviceId">Device Id.</param>
        /// <param name="recordingServerId">The ID of the recording server that owns the device that is to be truncated. If empty, the default recording server will be used.</param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task TruncateDeviceStorage(IGeminiRequestContext requestContext, string deviceId, string recordingServerId)
        {
            // recordingServerId is optional: empty means the device's own recording server.
            // DELETE_RECORDINGS is checked in the namespace that matches the device's type. The
            // online check runs only when the truncation targets the device's owning server.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref recordingServerId, "recordingServerId", true);

            // The namespace comes from DeviceTypeLookup for this device id. The permission check
            // therefore runs before the device row is loaded below.
            Guid securityNameSpace = DeviceTypeLookup.Instance.QueryDeviceSecurityNamespaceId(requestContext, deviceId);
            ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
            securityManager.CheckObjectPermission(requestContext, securityNameSpace, @"DELETE_RECORDINGS", deviceId);

            Device device = null;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                device = deviceComponent.QueryDeviceById(deviceId);
                if (device == null)
                {
                    // A device that cannot be found throws DeviceUpdateException.
                    throw new DeviceUpdateException();
                }
            }

            // Empty or null selects the owner. Example: an empty id with the device on server A
            // makes A the target.
            if (string.IsNullOrEmpty(recordingServerId))
            {
                recordingServerId = device.RecordingServerId;
            }

            // Comparison ignores case, so differently cased GUID text still counts as the owner.
            // Only then are the device's storage and archives checked as online; a false result
            // throws.
            if (string.Equals(recordingServerId, device.RecordingServerId, StringComparison.OrdinalIgnoreCase))
            {
                // The unit is local
                if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, deviceId, string.Empty, string.Empty))
                {
                    throw VmoExceptionFactory.VMO61109_VmoServerServiceException();
                }
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.TruncateDeviceStorage(deviceId, recordingServerId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            // Notifies the recording server whose GUID the stored task holds in Target, which
            // comes from the component rather than from recordingServerId.
            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Move a recording storage to a new path.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of recording storage to move.</param>
        /// <param name="newPath">The new path (directory) to move recoring storage to.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the move.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task MoveRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId, string newPath)
        {
            // Resolves the storage's recording server, requires ADMIN_STORAGE there, and checks
            // that the storage is online and the new path is acceptable. Only then does it queue
            // the move, notify, log the session and raise a Storage configuration event.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);

            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                string recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
                // A null server id means the storage is unknown, so
                // RecordingStorageUpdateException is thrown before any permission check.
                if (recordingServerId == null)
                {
                    throw new RecordingStorageUpdateException();
                }

                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

                if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, recordingStorageId, string.Empty))
                {
                    throw VmoExceptionFactory.VMO61109_VmoServerServiceException();
                }

                // The recording server judges newPath for this storage. A false answer throws
                // RecordingStorageMovePathInvalidException, and nothing is queued.
                if (!Integration.RecordingServer.VerifyRecordingStoragePath(recordingServerId, recordingStorageId, newPath, true))
                {
                    throw new RecordingStorageMovePathInvalidException();
                }
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.MoveRecordingStorage(recordingStorageId, newPath, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The Storage Updated event is raised last, after the move is queued and its session
            // logged.
            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Updated);

            return task;
        }

        /// <summary>
        /// Move an archive to a new path.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="archiveStorageId">The id of archive to move.</param>
        /// <param name="newPath">The new path (directory) to move archive to.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the move.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task MoveArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId, string newPath)
        {
            // Same sequence as MoveRecordingStorage, applied to an archive storage. It uses the
            // archive component, the archive path check, its own exceptions, and an ArchiveStorage
            // configuration event.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);

            using (IArchiveStorageComponent archiveComponent = requestContext.CreateArchiveStorageComponent())
            {
                string recordingServerId = archiveComponent.GetRecordingServerId(archiveStorageId);
                if (recordingServerId == null)
                {
                    throw new ArchiveStorageUpdateException();
                }

                requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

                // The archive id goes in the fourth argument, while device and recording storage
                // are left empty. A false answer throws the VMO61110 service exception instead of
                // VMO61109.
                if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, string.Empty, archiveStorageId))
                {
                    throw VmoExceptionFactory.VMO61110_VmoServerServiceException();
                }

                if (!Integration.RecordingServer.VerifyArchiveStoragePath(recordingServerId, archiveStorageId, newPath, true))
                {
                    throw new ArchiveStorageMovePathInvalidException();
                }
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.MoveArchiveStorage(archiveStorageId, newPath, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "ArchiveStorage", archiveStorageId, EventAction.Updated);

            return task;
        }

        /// <summary>
        /// Mount an archive that have been taken on line long time ago and no actions are pending for it.
        /// </summary>
        /// <param name="requestContext">The request context to use when communicating with server.</param>
        /// <param name="archiveStorageId">Archive to start mounting.</param>
        public static Task MountArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            // Resolves the archive's recording server, throwing the VMO60408 service exception if
            // there is none. It requires ADMIN_STORAGE, calls the online verification, queues the
            // mount with a session GUID, notifies the task's Target server and logs the session.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);
            string recordingServerId;
            using (IArchiveStorageComponent archiveComponent = requestContext.CreateArchiveStorageComponent())
            {
                recordingServerId = archiveComponent.GetRecordingServerId(archiveStorageId);
                if (recordingServerId == null)
                {
                    throw VmoExceptionFactory.VMO60408_VmoServerServiceException();
                }
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, string.Empty, archiveStorageId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.MountArchiveStorage(archiveStorageId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Unmount an archive.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="archiveStorageId">The id of the archive to unmount.</param>
        public static Task UnmountArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId)
        {
            // Mirror of MountArchiveStorage for unmounting. An unknown archive throws the VMO60409
            // service exception instead.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);
            string recordingServerId;
            using (IArchiveStorageComponent archiveComponent = requestContext.CreateArchiveStorageComponent())
            {
                recordingServerId = archiveComponent.GetRecordingServerId(archiveStorageId);
                if (recordingServerId == null)
                {
                    throw VmoExceptionFactory.VMO60409_VmoServerServiceException();
                }
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, string.Empty, archiveStorageId);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.UnmountArchiveStorage(archiveStorageId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Change the storage configuration for a device.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="deviceId">The id of the device.</param>
        /// <param name="targetStorageId">The id of the target recording storage.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the move.</returns>
        public static Task ChangeDeviceRecordingStorage(IGeminiRequestContext requestContext, string deviceId, string targetStorageId)
        {
            // The device must exist. The caller needs either GENERIC_WRITE on the device in its
            // type's namespace or ADMIN_STORAGE on its recording server; one of the two is enough.
            // The device and target storage must be online before the change is queued.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckObjectId(ref targetStorageId, "newStorageId", false);
            Device device = null;
            using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
            {
                device = deviceComponent.QueryDeviceById(deviceId);
            }

            if (device != null)
            {
                // The namespace is taken from DeviceTypeInformation for the device's type, so
                // cameras, microphones and other types are checked against their own rights.
                Guid securityNameSpace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                if (!requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, securityNameSpace, "GENERIC_WRITE", deviceId) &&
                    !requestContext.GetSecurityManagerService().HasObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", device.RecordingServerId))
                {
                    throw new System.UnauthorizedAccessException(VmoResources.VMO61008);
                }
            }
            else
            {
                throw new DeviceUpdateException();
            }

            // Checks the device together with the target storage on the device's own recording
            // server.
            if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(device.RecordingServerId, deviceId, targetStorageId, string.Empty))
            {
                throw VmoExceptionFactory.VMO61109_VmoServerServiceException();
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ChangeDeviceRecordingStorage(deviceId, targetStorageId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            // The configuration event names the target storage, not the device.
            Integration.FireConfigurationChanged(requestContext, "Storage", targetStorageId, EventAction.Updated);

            return task;
        }

        /// <summary>
        /// Delete a recording storage.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of the recording storage to delete.</param>
        /// <param name="deleteIfOffline">Indicates whether recording storage should be deleted even if it is offline.</param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteRecordingStorage(IGeminiRequestContext requestContext, string recordingStorageId, bool deleteIfOffline)
        {
            // Looks up the owning recording server, throwing
            // RemoveNonExistingRecordingStorageException if there is none, and requires
            // ADMIN_STORAGE. It queues the delete, notifies, logs the session and raises a Storage
            // Deleted event.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            string recordingServerId;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
            }

            if (recordingServerId == null)
            {
                throw new RemoveNonExistingRecordingStorageException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            // With deleteIfOffline true, the online check is skipped, so an unreachable storage
            // can still be queued for deletion. With false, an offline storage throws.
            if (!deleteIfOffline && !Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, recordingStorageId, string.Empty))
            {
                throw VmoExceptionFactory.VMO61109_VmoServerServiceException();
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.DeleteRecordingStorage(recordingStorageId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Deleted);

            return task;
        }

        /// <summary>
        /// Delete an archive storage.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="archiveStorageId">The id of the archive storage to delete.</param>
        /// <param name="deleteIfOffline">Indicates whether archive storage should be deleted even if it is offline.</param>
        /// <returns>The task that was queued.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task DeleteArchiveStorage(IGeminiRequestContext requestContext, string archiveStorageId, bool deleteIfOffline)
        {
            // Same flow as DeleteRecordingStorage for an archive storage. It uses the archive
            // component, its own not-found exception, the archive slot of the online check, and an
            // ArchiveStorage Deleted event.
            Task task = null;
            Guid sessionGuid = Guid.NewGuid();

            Validation.CheckObjectId(ref archiveStorageId, "archiveStorageId", false);
            string recordingServerId;
            using (IArchiveStorageComponent archiveStorageComponent = requestContext.CreateArchiveStorageComponent())
            {
                recordingServerId = archiveStorageComponent.GetRecordingServerId(archiveStorageId);
            }

            if (recordingServerId == null)
            {
                throw new RemoveNonExistingArchiveStorageException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            if (!deleteIfOffline && !Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, string.Empty, archiveStorageId))
            {
                throw VmoExceptionFactory.VMO61110_VmoServerServiceException();
            }

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.DeleteArchiveStorage(archiveStorageId, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }

            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "ArchiveStorage", archiveStorageId, EventAction.Deleted);

            return task;
        }

        /// <summary>
        /// Enable encryption on a recording storage and all child archive storages.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of the recording storage to encrypt.</param>
        /// <param name="encryptionMethod">The encryption method to use.</param>
        /// <param name="password">The password to use for encryption.</param>
        /// <returns>An array of <see cref="Task"/>s that can be used to monitor the status of the encryption progress.</returns>
        public static Task[] EnableRecordingStorageEncryption(IGeminiRequestContext requestContext, string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            // The licence is checked first. The storage must exist and belong to a server where
            // the caller has ADMIN_STORAGE, and None is refused as a method. The storage and every
            // child archive must be online. The component may return several task ids, one per
            // affected storage, and all of them are returned.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            // The password is validated by ref through CheckDescription, so the value sent to the
            // component is the one the validator leaves.
            Validation.CheckDescription(ref password, "password");

            string recordingServerId;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
            }

            if (recordingServerId == null)
            {
                throw new RecordingStorageUpdateException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            if (encryptionMethod == EncryptionMethod.None)
            {
                throw new RecordingStorageInvalidEncryptionMethodException();
            }

            VerifyStorageAreaAvailabilityEncryption(requestContext, recordingStorageId);

            Guid sessionGuid = Guid.NewGuid();
            List<Task> taskList = new List<Task>();

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Several task ids can come back, for example one for the recording storage and
                // one per child archive. Each is read back into taskList in the order the
                // component returned them.
                IEnumerable<long> taskIdList = taskComponent.EnableRecordingStorageEncryption(recordingStorageId, encryptionMethod, password, sessionGuid);

                foreach (long taskId in taskIdList)
                {
                    Task task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
                    taskList.Add(task);
                }

                // Each distinct target server is notified once. Example: three tasks whose Targets
                // are A, A and B produce two notifications, one for A and one for B.
                foreach (Guid recorderId in taskList.Select(t => new Guid(t.Target)).Distinct())
                {
                    Integration.TryNotifyRecordingServerAsync(recorderId);
                }
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Updated);

            return taskList.ToArray();
        }

        /// <summary>
        /// Disable encryption on a recording storage and all child archive storages.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of the recording storage to decrypt.</param>
        /// <param name="password">The password to use for decryption.</param>
        /// <returns>An array of <see cref="Task"/>s that can be used to monitor the status of the encryption progress.</returns>
        public static Task[] DisableRecordingStorageEncryption(IGeminiRequestContext requestContext, string recordingStorageId, string password)
        {
            // Here the id is validated before the licence check, and the password is compared
            // before permissions. Any failure throws, and nothing is queued.
            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");

            string recordingServerId;
            string currentPassword;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
                currentPassword = recordingStorageComponent.QueryEncryptionPassword(recordingStorageId);
            }

            if (recordingServerId == null)
            {
                throw new RecordingStorageUpdateException();
            }

            // string.Equals compares ordinally and case-sensitively, so the supplied password must
            // match the stored encryption password exactly.
            if (!currentPassword.Equals(password))
            {
                throw new RecordingStorageEncryptionConfigurationIncorrectPasswordException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            VerifyStorageAreaAvailabilityEncryption(requestContext, recordingStorageId);

            List<Task> taskList = new List<Task>();
            Guid sessionGuid = Guid.NewGuid();

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The component takes only the storage id and session GUID; the password was used
                // only for the comparison above.
                IEnumerable<long> taskIdList = taskComponent.DisableRecordingStorageEncryption(recordingStorageId, sessionGuid);

                foreach (long taskId in taskIdList)
                {
                    Task task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
                    taskList.Add(task);
                }

                foreach (Guid recorderId in taskList.Select(t => new Guid(t.Target)).Distinct())
                {
                    Integration.TryNotifyRecordingServerAsync(recorderId);
                }
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Updated);

            return taskList.ToArray();
        }

        /// <summary>
        /// Change the encryption method on a recording storage and all child archive storages.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of the recording storage to change.</param>
        /// <param name="encryptionMethod">The encryption method to use.</param>
        /// <param name="password">The password that was previously used for encryption.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the encryption change.</returns>
        public static Task ChangeRecordingStorageEncryptionMethod(IGeminiRequestContext requestContext, string recordingStorageId, EncryptionMethod encryptionMethod, string password)
        {
            // Same checks as EnableRecordingStorageEncryption, plus the stored password must equal
            // the supplied one. It yields a single task and notifies the server found during
            // lookup instead of parsing the task's Target.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            Validation.CheckDescription(ref password, "password");

            string recordingServerId;
            string currentPassword;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
                currentPassword = recordingStorageComponent.QueryEncryptionPassword(recordingStorageId);
            }

            if (recordingServerId == null)
            {
                throw new RecordingStorageUpdateException();
            }

            if (!currentPassword.Equals(password))
            {
                throw new RecordingStorageEncryptionConfigurationIncorrectPasswordException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(requestContext, SecurityNamespaceIdentifier.RecordingServer, "ADMIN_STORAGE", recordingServerId);

            if (encryptionMethod == EncryptionMethod.None)
            {
                throw new RecordingStorageInvalidEncryptionMethodException();
            }

            VerifyStorageAreaAvailabilityEncryption(requestContext, recordingStorageId);

            Guid sessionGuid = Guid.NewGuid();
            Task task = null;

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ChangeRecordingStorageEncryptionMethod(recordingStorageId, encryptionMethod, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
                // Notifies using the recording server id text found earlier, while the component
                // is still open.
                Integration.TryNotifyRecordingServerAsync(recordingServerId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Updated);

            return task;
        }

        /// <summary>
        /// Change the encryption password on a recording storage and all child archive storages.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="recordingStorageId">The id of the recording storage to change.</param>
        /// <param name="oldPassword">The old encryption password.</param>
        /// <param name="newPassword">The new encryption password.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the encryption change.</returns>
        public static Task ChangeRecordingStorageEncryptionPassword(IGeminiRequestContext requestContext, string recordingStorageId, string oldPassword, string newPassword)
        {
            // Both passwords are validated by ref. The old one must equal the stored password
            // exactly, the caller needs ADMIN_STORAGE, and the storage and its archives must be
            // online before the new password is queued.
            GeminiApplicationCore.FeatureCacheManager.CheckFeatureLicense(requestContext, "RecordingStorageEncryption");

            Validation.CheckObjectId(ref recordingStorageId, "recordingStorageId", false);
            Validation.CheckDescription(ref oldPassword, "oldPassword");
            Validation.CheckDescription(ref newPassword, "newPassword");

            string recordingServerId;
            string currentPassword;
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            {
                recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);
                // Unlike the other encryption methods, the missing-server check happens inside the
                // using block, so the stored password is never queried for an unknown storage.
                if (recordingServerId == null)
                {
                    throw new RecordingStorageUpdateException();
                }

                currentPassword = recordingStorageComponent.QueryEncryptionPassword(recordingStorageId);
            }

            if (!currentPassword.Equals(oldPassword))
            {
                throw new RecordingStorageEncryptionConfigurationIncorrectPasswordException();
            }

            requestContext.GetSecurityManagerService().CheckObjectPermission(
                requestContext,
                SecurityNamespaceIdentifier.RecordingServer,
                "ADMIN_STORAGE",
                recordingServerId);

            VerifyStorageAreaAvailabilityEncryption(requestContext, recordingStorageId);

            Guid sessionGuid = Guid.NewGuid();
            Task task = null;

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                long taskId = taskComponent.ChangeRecordingStorageEncryptionPassword(recordingStorageId, newPassword, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
                Integration.TryNotifyRecordingServerAsync(recordingServerId);
            }

            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            Integration.FireConfigurationChanged(requestContext, "Storage", recordingStorageId, EventAction.Updated);

            return task;
        }

        /// <summary>
        /// Request an edge storage retrieval job.
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="deviceId">The device id for which the edge storage job is requested</param>
        /// <param name="startTime">The start time of the edge storage job</param>
        /// <param name="endTime">The end time of the edge storage job</param>
        /// <param name="metadata">Metadata to store along with the task.</param>
        /// <returns>A <see cref="Task"/> that can be used to monitor the status of the edge storage retrieval.</returns>
        /// <exception cref="BaseGeminiException">A Gemini specific error occurred.</exception>
        public static Task RequestEdgeStorageRetrieval(IGeminiRequestContext requestContext, string deviceId, DateTime startTime, DateTime endTime, string metadata)
        {
            // Needs the EdgeStorage licence, an existing device and edge-storage support on it.
            // Permissions are checked only for the device types listed below. The job is queued
            // with the time range, metadata and session GUID, then the task's Target server is
            // notified.
            Guid sessionGuid = Guid.NewGuid();
            Task task = null;

            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            if (!GeminiApplicationCore.FeatureCacheManager.IsFeatureLicensed(requestContext, "EdgeStorage"))
            {
                throw new FeatureNotLicensedException();
            }
            Device device = Device.QueryDeviceById(requestContext, deviceId);
            if (device == null)
            {
                // An unknown device and a device without edge storage both throw ArgumentException
                // for deviceId, each with its own resource message.
                throw new ArgumentException(VmoResources.VMO62003,"deviceId");
            }
            if (!device.SettingUtilities.IsEdgeStorageSupported)
            {
                throw new ArgumentException(VmoResources.VMO62007, "deviceId");
            }

            //If (connected) Camera or MediaDevice or Microphone or Speaker
            //dont check on ptz/input/output/metadata
            if (device.DeviceType == DeviceType.Camera ||
                device.DeviceType == DeviceType.MediaDevice ||
                device.DeviceType == DeviceType.Microphone ||
                device.DeviceType == DeviceType.Speaker)
            {
                // Both GENERIC_READ and READ_REMOTE_RECORDINGS are needed in the device type's
                // namespace; either check throws on its own.
                Guid securityNameSpace = DeviceTypeInformation.DeviceTypeDictionary[device.DeviceType].SecurityNamespace;
                ISecurityManagerService securityManager = requestContext.GetSecurityManagerService();
                securityManager.CheckObjectPermission(requestContext, securityNameSpace, "GENERIC_READ", deviceId);
                securityManager.CheckObjectPermission(requestContext, securityNameSpace, "READ_REMOTE_RECORDINGS", deviceId);
            } 
            
            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // The time range and metadata reach the component exactly as the caller passed
                // them.
                long taskId = taskComponent.RequestEdgeStorageRetrieval(deviceId, startTime, endTime, metadata, sessionGuid);
                task = taskComponent.QueryTask(taskId.ToString(CultureInfo.InvariantCulture));
            }
            Integration.TryNotifyRecordingServerAsync(new Guid(task.Target));
            using (VmoLogManager logManager = new VmoLogManager(requestContext))
            {
                logManager.LogSession(sessionGuid, requestContext.UserDomainAccountName, requestContext.RemoteIPAddress);
            }

            return task;
        }

        /// <summary>
        /// Used by all encryption changes. The recording storage must exist, and it and every
        /// archive under it must be reported online by the recording server. Example: with two
        /// archives where only the second is offline, the method throws
        /// RecordingStorageEncryptionConfigurationArchiveUnavailableException carrying that
        /// archive's name.
        /// </summary>
        private static void VerifyStorageAreaAvailabilityEncryption(IGeminiRequestContext requestContext, string recordingStorageId)
        {
            using (IRecordingStorageComponent recordingStorageComponent = requestContext.CreateRecordingStorageComponent())
            using (IArchiveStorageComponent archiveStorageComponent = requestContext.CreateArchiveStorageComponent())
            {
                if (recordingStorageComponent.QueryRecordingStorage(recordingStorageId) == null)
                {
                    throw new RecordingStorageUpdateException();
                }

                // The server id is read again here rather than passed in, so this helper stays
                // usable on its own.
                string recordingServerId = recordingStorageComponent.GetRecordingServerId(recordingStorageId);

                //verify if storage and all child archives are online. Otherwise it is not possible to use the encryption. It should not be possible to manipulate the password or method when the storage is unavailable.
                if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, recordingStorageId, string.Empty))
                {
                    throw new RecordingStorageEncryptionConfigurationStorageUnavailableException();
                }

                // Archives are checked one by one, and the first offline archive stops the loop
                // with its name in the exception.
                foreach (ArchiveStorageDataContract archive in archiveStorageComponent.QueryArchiveStorages(recordingStorageId))
                {
                    if (!Integration.RecordingServer.VerifyStorageAndArchiveOnline(recordingServerId, string.Empty, string.Empty, archive.Id))
                    {
                        throw new RecordingStorageEncryptionConfigurationArchiveUnavailableException(archive.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Delete all completed tasks a given device before a given date and time
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="deviceId">Device Id</param>
        /// <param name="dt">Time</param>
        public static void DeleteTasksByDeviceBeforeDt(IGeminiRequestContext requestContext, string deviceId, DateTime dt)
        {
            // Both the device id and the time are validated by ref. The caller then needs
            // application-wide GENERIC_WRITE, not a right on the device.
            Validation.CheckObjectId(ref deviceId, "deviceId", false);
            Validation.CheckDateTime(ref dt, "time");

            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                // Only completed tasks of this device older than dt are removed; which tasks count
                // as completed is decided by the component.
                taskComponent.DeleteCompletedTasksByDeviceIdBeforeDt(deviceId, dt);
            }
        }

        /// <summary>
        /// Removes the specific task (only if if not queued/in progress/cancelled)
        /// </summary>
        /// <param name="requestContext">The <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="taskId">Task id</param>
        public static void CleanupTask(IGeminiRequestContext requestContext, string taskId)
        {
            // A missing task is ignored silently. An existing one must be readable by the caller,
            // through its type's CheckRead, before the component is asked to clean it up. The
            // whole check and removal happen with one component instance.
            Validation.CheckObjectIdAsInt32(ref taskId, "taskId", false);

            using (ITaskComponent taskComponent = requestContext.CreateTaskComponent())
            {
                Task task = taskComponent.QueryTask(taskId);
                if (task != null)
                {
                    ITaskSecurityProvider taskSecurityProvider = TaskSecurityProviderFactory.GetSecurityProvider(task.Type);
                    taskSecurityProvider.CheckRead(requestContext, task);

                    taskComponent.CleanupTask(taskId);
                }
            }
        }

        /// <summary>
        /// Filter tasks based on the role
        /// </summary>
        /// <param name="requestContext">The requesting <see cref="IGeminiRequestContext"/> request context.</param>
        /// <param name="tasksArray">List of tasks</param>
        /// <returns>List of tasks</returns>
        public static Task[] FilterTasksBasedOnPermissions(IGeminiRequestContext requestContext, Task[] tasksArray)
        {
            // Groups tasks by type so each type's provider is fetched once and judges its tasks
            // together with CanRead. Example: three scan tasks and two add-hardware tasks make two
            // provider calls. Output keeps the groups in the order each type first appears. A null
            // array makes GroupBy throw ArgumentNullException, and an empty array returns an empty
            // result.
            List<Task> returnList = new List<Task>();
            foreach (IGrouping<TaskType, Task> taskTypeGroup in tasksArray.GroupBy(t => t.Type))
            {
                Task[] tasksOfSameType = TaskSecurityProviderFactory.GetSecurityProvider(taskTypeGroup.Key).CanRead(requestContext, taskTypeGroup.ToArray()).ToArray();
                returnList.AddRange(tasksOfSameType);
            }
            return returnList.ToArray();
        }
    }
}

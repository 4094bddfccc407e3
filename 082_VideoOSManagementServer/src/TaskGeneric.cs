/*
 * Exposes server-side background tasks through the generic object interface. Clients can fetch
 * tasks by id, list them under a recording server or the management server, and create new tasks
 * by entity name with their arguments nested under an InputParameters property. Each create path
 * reads those arguments, parses the ones that arrive as strings, calls the matching Task factory
 * and passes the returned Task through ConvertToGenericObject2. That converter flattens a Task
 * into id, status, timing and progress properties plus its key/value TaskProperties. For some task
 * types it first adds or rewrites TaskProperties entries, for instance turning stored driver XML
 * into the semicolon list that the hardware scan create path parses. Entity names and
 * Task.TaskType values are mapped both ways through TaskTypeInformation.TaskTypesDictionary, and
 * single tasks cannot be updated or deleted here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.Management.Common;
using VideoOS.Management.Common.ServerCapabilities;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// One handler serves every entity name listed here. Only names that have a case in
    /// CreateObject2 can be created. Task, TaskArchiving, TaskRepairing, TaskMountArchiveStorage
    /// and TaskUnmountArchiveStorage fall to its default branch and throw NotSupportedException, so
    /// those can only be read or listed.
    /// </summary>
    [EntityName("Task")]
    [EntityName("TaskAddHardware")]
    [EntityName("TaskHardwareScan")]
    [EntityName("TaskHardwareScanExpress")]
    [EntityName("TaskActivateLicense")]
    [EntityName("TaskMoveHardware")]
    [EntityName("TaskTruncateDeviceStorage")]
    [EntityName("TaskMoveRecordingStorage")]
    [EntityName("TaskMoveArchiveStorage")]
    [EntityName("TaskMountArchiveStorage")]
    [EntityName("TaskUnmountArchiveStorage")]
    [EntityName("TaskDeleteStorage")]
    [EntityName("TaskDeleteArchive")]
    [EntityName("TaskRequestEdgeStorage")]
    [EntityName("TaskMoveDevice")]
    [EntityName("TaskSetEncryptionMethod")]
    [EntityName("TaskSetEncryptionPassword")]
    [EntityName("TaskArchiving")]
    [EntityName("TaskRepairing")]
    [EntityName("TaskDeleteHardware")]
    [EntityName("TaskChangeHardwarePassword")]
    [EntityName("TaskUpdateHardware")]
    [EntityName("TaskReplaceHardware")]
    [EntityName("TaskFirmwareUpgrade")]
    [EntityName("TaskAddIdpAdmin")]
    [EntityName("TaskDeleteIdpAdmin")]
    [EntityName("TaskDeleteIdpUser")]
    [EntityName("TaskGetDevicePresets")]

    internal class TaskGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Owner id under which management-server tasks are stored. QueryObjectCollectionIds passes
        /// it instead of parentId when the parent is ManagementServer, so the caller's parentId is
        /// ignored in that case.
        /// </summary>
        private const string ManagementServerOwnerId = "909749AE-88C4-4780-A381-383D691E98FA";

        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.QueryObject2"/>
        /// </summary>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // Stays null if the lookup throws UnauthorizedAccessException, so a caller without
            // rights gets null back instead of an exception, because ConvertToGenericObject2 maps
            // null to null.
            Task task = null;
            try
            {
                task = Task.QueryTask(requestContext, id);
            }
            catch (UnauthorizedAccessException)
            {
            }

            return ConvertToGenericObject2(task);
        }

        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.QueryObjects"/>
        /// </summary>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // All ids go to Task in one call. The converter keeps the order and length of whatever
            // array comes back, and a null array from Task yields null.
            return ConvertToGenericObject2s(Task.QueryTasks(requestContext, ids));
        }

        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.QueryObjectCollectionIds"/>
        /// </summary>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Stays null when the parent is neither RecordingServer nor ManagementServer. The two
            // parent checks are separate ifs, not else-if. RecordingServer is compared ignoring
            // case and ManagementServer with exact case, so 'managementserver' yields null.
            string[] result = null;
            if (parentEntityName.Equals("RecordingServer", StringComparison.OrdinalIgnoreCase))
            {
                // Plain 'Task' lists every task of this owner; any other name is mapped to one
                // TaskType that filters the list. That mapping is an exact-case lookup even though
                // 'Task' is matched ignoring case here, so a lower-case name such as
                // 'taskmovehardware' makes EntityNameToTaskType throw InvalidOperationException.
                if (entityName.Equals("Task", StringComparison.OrdinalIgnoreCase))
                {
                    result = Task.QueryTaskIds(requestContext, parentId);
                }
                else
                {
                    result = Task.QueryTaskIds(requestContext, EntityNameToTaskType(entityName), parentId);
                }
            }
            if (parentEntityName.Equals("ManagementServer", StringComparison.Ordinal))
            {
                if (entityName.Equals("Task", StringComparison.Ordinal))
                {
                    // The owner comes from the constant, not from parentId.
                    result = Task.QueryTaskIds(requestContext, ManagementServerOwnerId);
                }
                else
                {
                    result = Task.QueryTaskIds(requestContext, EntityNameToTaskType(entityName), ManagementServerOwnerId);
                }
            }
            return result;
        }

        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.CreateObject2"/>
        /// </summary>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Dispatch is on the exact-case entity name. Each helper reads its arguments from the
            // nested InputParameters property and returns the converted new task. customProperties
            // and clientVersion are not used on any path.
            switch (entityName)
            {
                case "TaskAddHardware":
                    return CreateAddHardwareTask(requestContext, properties);
                case "TaskHardwareScan":
                    return CreateHardwareScanTask(requestContext, properties);
                case "TaskHardwareScanExpress":
                    return CreateHardwareScanExpressTask(requestContext, properties);
                case "TaskMoveHardware":
                    return CreateMoveHardwareTask(requestContext, properties);
                
                case "TaskDeleteHardware":
                    return CreateTaskDeleteHardware(requestContext, properties);
                case "TaskChangeHardwarePassword":
                    return CreateTaskChangeHardwarePassword(requestContext, properties);
                case "TaskActivateLicense":
                    return CreateActivateLicenseTask(requestContext, properties);
                case "TaskTruncateDeviceStorage":
                    return CreateTaskTruncateDeviceStorage(requestContext, properties);
                case "TaskMoveRecordingStorage":
                    return CreateTaskMoveRecordingStorage(requestContext, properties);
                case "TaskMoveArchiveStorage":
                    return CreateTaskMoveArchiveStorage(requestContext, properties);
                case "TaskDeleteStorage":
                    return CreateTaskDeleteStorage(requestContext, properties);
                case "TaskDeleteArchive":
                    return CreateTaskDeleteArchive(requestContext, properties);
                case "TaskRequestEdgeStorage":
                    return CreateTaskRequestEdgeStorage(requestContext, properties);
                case "TaskMoveDevice":
                    return CreateTaskMoveDevice(requestContext, properties);
                case "TaskSetEncryptionMethod":
                    return CreateTaskSetEncryptionMethod(requestContext, properties);
                case "TaskSetEncryptionPassword":
                    return CreateTaskSetEncryptionPassword(requestContext, properties);
                case "TaskUpdateHardware":
                    return CreateTaskUpdateHardware(requestContext, properties);
                case "TaskReplaceHardware":
                    return CreateTaskReplaceHardware(requestContext, properties);
                case "TaskFirmwareUpgrade":
                    return CreateTaskFirmwareUpgrade(requestContext, properties);
                case "TaskAddIdpAdmin":
                    return CreateAddIdpAdminTask(requestContext, properties);
                case "TaskDeleteIdpAdmin":
                    return CreateDeleteIdpAdminTask(requestContext, properties);
                case "TaskDeleteIdpUser":
                    return CreateDeleteIdpUserTask(requestContext, properties);
                case "TaskGetDevicePresets":
                    return CreateGetDevicePresetsTask(requestContext, properties);
                default:
                    throw new NotSupportedException();
            }
        }

        private static GenericObject2 CreateTaskDeleteArchive(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idArchive = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idArchive");
            bool deleteIfOffline = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "deleteIfOffline");
            // deleteIfOffline is read as a bool here, unlike the int flag read in
            // CreateMoveHardwareTask.
            return ConvertToGenericObject2(Task.DeleteArchiveStorage(requestContext, idArchive, deleteIfOffline));
        }

        private static GenericObject2 CreateTaskDeleteStorage(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idStorage = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage");
            bool deleteIfOffline = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "deleteIfOffline");
            return ConvertToGenericObject2(Task.DeleteRecordingStorage(requestContext, idStorage, deleteIfOffline));
        }

        private static GenericObject2 CreateTaskDeleteHardware(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            return ConvertToGenericObject2(Task.DeleteHardware(requestContext, hardwareId));
        }

        private static GenericObject2 CreateTaskChangeHardwarePassword(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            string userName = properties.GetNestedPropertyOrDefault<string>("InputParameters", "userName");
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");

            // The hardware id and new credentials are passed on unchanged; unlike
            // CreateActivateLicenseTask, no decryption of the password is tried.
            return ConvertToGenericObject2(Task.ChangeHardwarePassword(requestContext, hardwareId, userName, password));
        }

        private static GenericObject2 CreateTaskFirmwareUpgrade(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            // The InputParameters key is fileId. Its value is passed to FirmwareUpgrade as a
            // string, without being parsed here.
            string fileGuid = properties.GetNestedPropertyOrDefault<string>("InputParameters", "fileId");
            return ConvertToGenericObject2(Task.FirmwareUpgrade(requestContext, hardwareId, fileGuid));
        }

        private static GenericObject2 CreateTaskMoveArchiveStorage(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            // The archive id is read from the idArchive key but held in a variable named
            // idStorage; pathTarget supplies the folder path.
            string idStorage = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idArchive");
            string folderPath = properties.GetNestedPropertyOrDefault<string>("InputParameters", "pathTarget");
            return ConvertToGenericObject2(Task.MoveArchiveStorage(requestContext, idStorage, folderPath));
        }

        private static GenericObject2 CreateTaskMoveRecordingStorage(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idStorage = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage");
            string folderPath = properties.GetNestedPropertyOrDefault<string>("InputParameters", "pathTarget");
            return ConvertToGenericObject2(Task.MoveRecordingStorage(requestContext, idStorage, folderPath));
        }

        private static GenericObject2 CreateTaskTruncateDeviceStorage(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idDevice = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice");
            // The second argument is read from the idRecorder key.
            string targetServerId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idRecorder");
            return ConvertToGenericObject2(Task.TruncateDeviceStorage(requestContext, idDevice, targetServerId));
        }

        private static GenericObject2 CreateTaskRequestEdgeStorage(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idDevice = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice");
            var startTime = properties.GetNestedPropertyOrDefault<string>("InputParameters", "startTime");
            var endTime = properties.GetNestedPropertyOrDefault<string>("InputParameters", "endTime");
            // Both times must be in the round-trip 'O' format. AssumeUniversal treats a value with
            // no offset as UTC, and AdjustToUniversal converts one with an offset, so a time
            // stamped +02:00 comes out two hours earlier with Kind Utc. A missing value makes
            // ParseExact throw ArgumentNullException and any other format throws FormatException,
            // both before any task is made.
            DateTime startDateTime = DateTime.ParseExact(startTime, "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            DateTime endDateTime = DateTime.ParseExact(endTime, "O", CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
            string metadata = properties.GetNestedPropertyOrDefault<string>("InputParameters", "metadata");
            return ConvertToGenericObject2(Task.RequestEdgeStorageRetrieval(requestContext, idDevice, startDateTime, endDateTime, metadata));
        }

        private static GenericObject2 CreateTaskMoveDevice(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idDevice = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice");
            string idStorageTarget = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorageTarget");
            return ConvertToGenericObject2(Task.ChangeDeviceRecordingStorage(requestContext, idDevice, idStorageTarget));
        }

        private static GenericObject2 CreateTaskSetEncryptionMethod(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idStorage = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage");
            EncryptionMethod encryptionMethod;
            // Enum.TryParse without ignoreCase needs the member name in exact case, but it also
            // accepts a numeric string. A missing or unmatched value fails the parse and throws
            // ArgumentException naming the encryptionMethod parameter.
            if (!Enum.TryParse(properties.GetNestedPropertyOrDefault<string>("InputParameters", "encryptionMethod"), out encryptionMethod))
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, Properties.VmoResources.VMO62026, "encryptionMethod"));
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");
            return ConvertToGenericObject2(Task.ChangeRecordingStorageEncryptionMethod(requestContext, idStorage, encryptionMethod, password));
        }

        private static GenericObject2 CreateTaskSetEncryptionPassword(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string idStorage = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idStorage");
            // Both passwords are passed through unchanged; no decryption is tried on this path.
            string oldPassword = properties.GetNestedPropertyOrDefault<string>("InputParameters", "oldPassword");
            string newPassword = properties.GetNestedPropertyOrDefault<string>("InputParameters", "newPassword");
            return ConvertToGenericObject2(Task.ChangeRecordingStorageEncryptionPassword(requestContext, idStorage, oldPassword, newPassword));
        }

        private static GenericObject2 CreateMoveHardwareTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            string recorderId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "destinationRecorderId");
            string storageId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "destinationStorageId");
            // This flag is read as an int, not a bool: any nonzero value, such as 1 or -1, means
            // true, and 0 means false.
            bool ignoreSourceRecordingServer = properties.GetNestedPropertyOrDefault<int>("InputParameters", "ignoreSourceRecordingServer") != 0;

            return ConvertToGenericObject2(Task.MoveHardware(requestContext, hardwareId, recorderId, storageId, ignoreSourceRecordingServer));
        }

        private static GenericObject2 CreateTaskUpdateHardware(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            // sessionDataId arrives as a string and is parsed as a long with the invariant
            // culture. A missing value throws ArgumentNullException, a non-numeric one
            // FormatException and one out of range OverflowException.
            long sessionDataId = long.Parse(properties.GetNestedPropertyOrDefault<string>("InputParameters", "sessionDataId"), CultureInfo.InvariantCulture);
            return ConvertToGenericObject2(Task.UpdateHardware(requestContext, hardwareId, sessionDataId));
        }

        private static GenericObject2 CreateTaskReplaceHardware(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string hardwareId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareId");
            string hardwareAddress = properties.GetNestedPropertyOrDefault<string>("InputParameters", "hardwareAddress");
            // port and httpsPort are read directly as ints. driverNumber below arrives as a string
            // and is parsed, so a non-numeric driverNumber throws FormatException.
            int port = properties.GetNestedPropertyOrDefault<int>("InputParameters", "port");
            bool useHttps = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "useHttps");
            int httpsPort = properties.GetNestedPropertyOrDefault<int>("InputParameters", "httpsPort");
            string userName = properties.GetNestedPropertyOrDefault<string>("InputParameters", "userName");
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");
            int driverNumber = int.Parse(properties.GetNestedPropertyOrDefault<string>("InputParameters", "driverNumber"), CultureInfo.InvariantCulture);
            string customDriverData = properties.GetNestedPropertyOrDefault<string>("InputParameters", "customDriverData");
            // The value passed on as allowReplacingDisabledDevices is read from the
            // allowDeletingDisabledDevices key.
            bool allowReplacingDisabledDevices = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "allowDeletingDisabledDevices");

            return ConvertToGenericObject2(Task.ReplaceHardware(requestContext, hardwareId, hardwareAddress, port, useHttps, httpsPort, userName, password, driverNumber, customDriverData, allowReplacingDisabledDevices));
        }

        private static GenericObject2 CreateActivateLicenseTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string userName = properties.GetNestedPropertyOrDefault<string>("InputParameters", "userName");
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");

            string decrypted;
            // TryDecrypt reports whether the password could be decrypted. On success the plain
            // text replaces it; otherwise the password goes to ActivateLicense exactly as
            // received.
            bool encrypted = requestContext.GetEncryptionService().TryDecrypt(password, out decrypted);
            if (encrypted)
            {
                password = decrypted;
            }
            
            return ConvertToGenericObject2(Task.ActivateLicense(requestContext, userName, password));
        }

        private static GenericObject2 CreateAddHardwareTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string recorderId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idRecorder");
            string address = properties.GetNestedPropertyOrDefault<string>("InputParameters", "address");
            string userName = properties.GetNestedPropertyOrDefault<string>("InputParameters", "userName");
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");
            // Unlike the replace path, driverNumber is read directly as an int here.
            int driverNumber = properties.GetNestedPropertyOrDefault<int>("InputParameters", "driverNumber");
            string definitionXml = properties.GetNestedPropertyOrDefault<string>("InputParameters", "definitionXml");

            // The last argument to AddHardware is always the empty string.
            return ConvertToGenericObject2(Task.AddHardware(requestContext, recorderId, address, userName, password, driverNumber, definitionXml, string.Empty));
        }

        private static GenericObject2 CreateHardwareScanTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string recorderId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idRecorder");
            string address = properties.GetNestedPropertyOrDefault<string>("InputParameters", "address");
            string drivers = properties.GetNestedPropertyOrDefault<string>("InputParameters", "drivers");
            string userName = properties.GetNestedPropertyOrDefault<string>("InputParameters", "userName");
            string password = properties.GetNestedPropertyOrDefault<string>("InputParameters", "password");
            bool useDefaultCredentials = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "useDefaultCredentials");

            // Create built-in task...
            Task result;
            // An absent or empty drivers value uses the HardwareScan overload with no driver list.
            // Otherwise the parsed numbers go to the overload that takes a driver array.
            if (string.IsNullOrEmpty(drivers))
            {
                result = Task.HardwareScan(requestContext, recorderId, address, userName, password, useDefaultCredentials);
            }
            else
            {
                // drivers is a semicolon-separated list of driver numbers, so '12;34' gives [12,
                // 34]. Trim strips only the ends of the whole string, but int.Parse itself accepts
                // spaces around each number. An empty entry, as in '12;' or '12;;34', throws
                // FormatException.
                int[] driversArray = drivers.Trim().Split(';').Select(f => int.Parse(f, CultureInfo.InvariantCulture)).ToArray();
                result = Task.HardwareScan(requestContext, recorderId, address, userName, password, useDefaultCredentials, driversArray);
            }

            return ConvertToGenericObject2(result);
        }

        private static GenericObject2 CreateHardwareScanExpressTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string recorderId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idRecorder");
            string credentialsListXml = properties.GetNestedPropertyOrDefault<string>("InputParameters", "credentialsListXml");

            VideoOS.Common.Integration.DeviceDiscovery.Credentials credentials = new VideoOS.Common.Integration.DeviceDiscovery.Credentials();
            // credentialsListXml holds ServerCameraCredentials XML, and each entry is copied as a
            // user name and password pair into the discovery Credentials list. An absent or empty
            // value leaves that list empty, and the scan is still created with the two flags
            // below. ConvertToGenericObject2 performs the reverse conversion when the task is read
            // back.
            if (!string.IsNullOrEmpty(credentialsListXml))
            {
                foreach (ServerCameraCredential scc in ServerCameraCredentials.GetFromXml(credentialsListXml))
                {
                    credentials.Items.Add(new VideoOS.Common.Integration.DeviceDiscovery.Credential(scc.UserName, scc.Password));
                }
            }

            bool useDefaultCredentials = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "useDefaultCredentials");
            bool useSecurePort = properties.GetNestedPropertyOrDefault<bool>("InputParameters", "useSecurePort");

            // Create built-in task...
            Task result;

            result = Task.HardwareScanExpress(requestContext, recorderId, credentials, useDefaultCredentials, useSecurePort);

            return ConvertToGenericObject2(result);
        }

        private static GenericObject2 CreateAddIdpAdminTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string adminId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "adminId");

            Task result = Task.AddIdpAdmin(requestContext, adminId);

            return ConvertToGenericObject2(result);
        }

        private static GenericObject2 CreateDeleteIdpAdminTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            // The delete path reads the same adminId key as the add path.
            string userId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "adminId");

            Task result = Task.DeleteIdpAdmin(requestContext, userId);

            return ConvertToGenericObject2(result);
        }

        private static GenericObject2 CreateDeleteIdpUserTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string id = properties.GetNestedPropertyOrDefault<string>("InputParameters", "id");

            Task result = Task.DeleteIdpUser(requestContext, id);

            return ConvertToGenericObject2(result);
        }
        private static GenericObject2 CreateGetDevicePresetsTask(IGeminiRequestContext requestContext, ObjectProperty2[] properties)
        {
            string recorderId = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idRecorder");
            string idDevice = properties.GetNestedPropertyOrDefault<string>("InputParameters", "idDevice");
            // Uses the same string-to-long parse as CreateTaskUpdateHardware, with the same
            // exceptions on bad input.
            long sessionDataId = long.Parse(properties.GetNestedPropertyOrDefault<string>("InputParameters", "sessionDataId"), CultureInfo.InvariantCulture);

            return ConvertToGenericObject2(Task.GetDevicePresets(requestContext, recorderId, idDevice, sessionDataId));
        }


        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.UpdateObject2"/>
        /// </summary>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Tasks can be created and read through this interface but never changed.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implementation of <see cref="IGenericObjectSupport2.DeleteObject2"/>
        /// </summary>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Deleting a single task by id is refused as well; DeleteTasksByDeviceBeforeDt is the
            // only removal path in this class.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Delete all tasks for a device before the dt specified
        /// </summary>
        internal static void DeleteTasksByDeviceBeforeDt(IGeminiRequestContext requestContext, string deviceId, DateTime dt)
        {
            // Passes straight through to Task. It is internal and not part of the generic object
            // interface.
            Task.DeleteTasksByDeviceBeforeDt(requestContext, deviceId, dt);
        }

        internal static GenericObject2 ConvertToGenericObject2(Task task)
        {
            // A null task, such as one from a refused query in QueryObject2, converts to null.
            if (task == null)
                return null;

            // Properties are built in a fixed order: the common fields first, then StatusDetails
            // and InputParameters after the per-type adjustments below.
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", task.Id));
            properties.Add(new ObjectProperty2("Target", task.Target));
            properties.Add(new ObjectProperty2("Information", task.Information));

            // Status is the ExceptionStatus value rendered with ToString; the matching
            // LastException is added later as StatusDetails.
            properties.Add(new ObjectProperty2("Status", task.AsyncStatus.ExceptionStatus.ToString()));
            properties.Add(new ObjectProperty2("AsyncOperation", task.AsyncOperation));
            properties.Add(new ObjectProperty2("StartTime", task.StartTime));
            properties.Add(new ObjectProperty2("EndTime", task.EndTime));
            properties.Add(new ObjectProperty2("PercentCompleted", task.PercentCompleted));

            // The switch edits task.TaskProperties in place, so its additions and rewrites stay on
            // the Task object passed in, not only on the returned object.
            switch (task.Type)
            {
                case Task.TaskType.DeleteHardware:
                case Task.TaskType.TruncateDeviceStorage:
                case Task.TaskType.MoveRecordingStorage:
                case Task.TaskType.MoveArchive:
                case Task.TaskType.MountArchive:
                case Task.TaskType.UnmountArchive:
                case Task.TaskType.DeleteArchive:
                case Task.TaskType.DeleteStorage:
                case Task.TaskType.StorageRetrieval:
                case Task.TaskType.MoveDeviceDb:
                case Task.TaskType.SetEncryptionMethod:
                case Task.TaskType.SetEncryptionPassword:
                case Task.TaskType.Archiving:
                case Task.TaskType.Repairing:
                case Task.TaskType.UpdateHardware:
                case Task.TaskType.ReplaceHardware:
                    // For these types an idRecorder entry is added from the task's Target unless
                    // one already exists under any casing, so an existing 'IdRecorder' key
                    // prevents a second entry.
                    if (!task.TaskProperties.Any(p => p.Key.Equals("idRecorder", StringComparison.OrdinalIgnoreCase)))
                        task.TaskProperties.Add(new KeyValue { Key = "idRecorder", Value = task.Target });
                    break;
                case Task.TaskType.HardwareScan:
                    // This key is matched with exact case. The driver numbers from the stored scan
                    // priorities are joined with ';', so drivers 12 and 34 give '12;34', the form
                    // CreateHardwareScanTask splits. The drivers entry is appended without
                    // checking for an existing one.
                    KeyValue kv = task.TaskProperties.FirstOrDefault(p => p.Key.Equals("selectedDriversXml"));
                    if (kv != null)
                    {
                        VideoOS.Common.Integration.DeviceDiscovery.ScanPriorities items = VideoOS.Common.Integration.DeviceDiscovery.ScanPriorities.FromXml(kv.Value);
                        string m_drivers = string.Join(";", items.Items.Select(i => i.DriverNumber).ToArray());
                        task.TaskProperties.Add(new KeyValue { Key = "drivers", Value = m_drivers });
                    }
                    break;
                case Task.TaskType.HardwareScanExpress:
                    // Here the existing entry is rewritten in place. The discovery Credentials XML
                    // is read back and re-serialized as ServerCameraCredentials XML, the inverse
                    // of the conversion in CreateHardwareScanExpressTask, so the returned value
                    // has the shape a client sends.
                    kv = task.TaskProperties.FirstOrDefault(p => p.Key.Equals("credentialsListXml"));
                    if (kv != null)
                    {
                        VideoOS.Common.Integration.DeviceDiscovery.Credentials credentials =
                            VideoOS.Common.Integration.DeviceDiscovery.Credentials.FromXml(kv.Value);
                        ServerCameraCredentials m_scc = new ServerCameraCredentials();
                        foreach (VideoOS.Common.Integration.DeviceDiscovery.Credential c in credentials.Items)
                        {
                            m_scc.Add(new ServerCameraCredential(c.UserName, c.Password));
                        }

                        kv.Value = ServerCameraCredentials.GetAsXml(m_scc);
                    }
                    break;
            }

            properties.Add(new ObjectProperty2("StatusDetails", task.AsyncStatus.LastException));
            // Every TaskProperties entry, including those added above, becomes a key/value
            // property nested under InputParameters, the same shape the create methods read.
            var inputParameters = task.TaskProperties.Select(tp => new ObjectProperty2(tp.Key, tp.Value)).ToArray();
            properties.Add(new ObjectProperty2("InputParameters", inputParameters));
            
            // The returned entity name comes from the dictionary entry for task.Type, not from the
            // name used in the request, and no relation properties are attached.
            return new GenericObject2(task.Id, TaskTypeToEntityName(task.Type), properties.ToArray(), new RelationProperty[0]);
        }

        internal static GenericObject2[] ConvertToGenericObject2s(Task[] task)
        {
            // A null array gives null, and null elements map to null entries at the same
            // positions.
            if (task == null)
                return null;

            return task.Select(t => ConvertToGenericObject2(t)).ToArray();
        }

        /// <summary>
        /// Converts a <see cref="Task.TaskType"/> to a entity name
        /// </summary>
        /// <param name="taskType">The type of the task to look for</param>
        /// <returns>the entity name for the task</returns>
        public static string TaskTypeToEntityName(Task.TaskType taskType)
        {
            // The dictionary indexer throws KeyNotFoundException for a type that has no entry.
            return TaskTypeInformation.TaskTypesDictionary[taskType].EntityName;
        }

        /// <summary>
        /// Converts an entity name to a <see cref="Task.TaskType"/>
        /// </summary>
        /// <param name="entityName">The name of the task as string to look for</param>
        /// <returns>the task type for the entity name</returns>
        public static Task.TaskType EntityNameToTaskType(string entityName)
        {
            // Scans the dictionary values for the first exact-case EntityName match. With no
            // match, First throws InvalidOperationException; if several entries share a name, the
            // first in enumeration order wins.
            return TaskTypeInformation.TaskTypesDictionary.Values.First(v => string.Equals(v.EntityName, entityName, StringComparison.Ordinal)).TaskType;
        }
    }
}

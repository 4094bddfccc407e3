/*
 * Builds the InvokeResult configuration items returned when a method starts server tasks, and maps
 * task types to their result properties, child items and display names. Both invoke-result
 * builders start from CreateInvokeResult, which places the result at the invoked item's path. They
 * then copy the item's properties through CreateInitialProperties, which turns every non-password
 * property Disabled. A single-task result carries the task id as ServerCookie plus State and Path
 * properties, while a multi-task result carries each task as a converted child item. The type
 * switches hand off to the per-area task result definition classes and fall back to an empty or
 * null result for types they do not list.
 */
using System;
using System.Collections.Generic;
using ConfigurationItem = VideoOS.ConfigurationAPI.ConfigurationItem;
using VideoOS.Management.VmoClient.BusinessObjects.ServerTask;
using Property = VideoOS.ConfigurationAPI.Property;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
    internal class TaskHelperFunctions
    {
        /// <summary>
        /// Result for one task: category Item, the item's disabled properties, then State from
        /// ConvertTaskState and Path, which points at the task's own item built from task.Id and is
        /// flagged with ValueType Path and ItemReference.
        /// </summary>
        public static ConfigurationItem CreateTaskInvokeResultConfigurationItem(
            Task task,
            ConfigurationItem item,
            string displayName = "Result")
        {
            var result = CreateInvokeResult(item, displayName, ItemCategories.Item);
            result.ServerCookie = task.Id.ToString();
            var properties = CreateInitialProperties(item.Properties);
            properties.Add(new Property("State", ConfigurationApiResources.InvokeState, ConvertTaskState(task)));
            var taskProperty = new Property("Path", ConfigurationApiResources.InvokeAddTaskPath,
                ConfigurationItemPath.CreateItemPath("Task", task.Id).Text)
                    { ValueType = "Path", ItemReference = true };
            properties.Add(taskProperty);
            result.Properties = properties.ToArray();
            return result;
        }

        /// <summary>
        /// Result for many tasks: category Group with ChildrenFilled set, the item's disabled
        /// properties and no State or Path; each task becomes a child at a Task path built from its
        /// id.
        /// </summary>
        public static ConfigurationItem CreateTasksInvokeResultConfigurationItem(
            IGeminiRequestContext requestContext,
            Task[] tasks, 
            ConfigurationItem item,
            string displayName = "Result")
        {
            var result = CreateInvokeResult(item, displayName, ItemCategories.Group);
            result.ChildrenFilled = true;
            var properties = CreateInitialProperties(item.Properties);
            result.Properties = properties.ToArray();
            var children = new List<ConfigurationItem>();
            foreach (var task in tasks)
            {
                var builder = new ConfigurationItemPathBuilder("Task", task.Id);
                var path = builder.CreatePath();
                try
                {
                    var childItem = TaskConfigurationApi.ConvertTaskToConfigurationItem(
                        requestContext, 
                        path, 
                        task, 
                        ServerInformation.GetServerInformation);
                    children.Add(childItem);
                }
                catch (NotSupportedException)
                {
                    // Tasks the converter does not support are skipped, so Children can be shorter
                    // than tasks: with three tasks where one conversion throws
                    // NotSupportedException, two children remain. Any other exception propagates
                    // and aborts the whole result.
                    continue;
                }
            }
            result.Children = children.ToArray();
            return result;
        }

        /// <summary>
        /// Shares Path and ParentPath with the invoked item, so the result sits where that item is;
        /// the empty MethodIds array gives the result no methods to invoke.
        /// </summary>
        private static ConfigurationItem CreateInvokeResult(ConfigurationItem item, string displayName, string itemCategory)
        {
            return new ConfigurationItem
            {
                ItemType = "InvokeResult",
                DisplayName = displayName,
                UIHint = UIHints.MessageBox,
                ItemCategory = itemCategory,
                ParentPath = item.ParentPath,
                Path = item.Path,
                MethodIds = new string[0]
            };
        }

        /// <summary>
        /// The new list holds the same Property objects as itemProperties, and Property must be a
        /// class for the assignment in the loop to compile, so the Disabled change also shows on
        /// the invoked item's own properties. Password properties keep their importance. A null
        /// array makes the List constructor throw ArgumentNullException.
        /// </summary>
        private static List<Property> CreateInitialProperties(Property[] itemProperties)
        {
            var properties = new List<Property>(itemProperties);
            foreach (var property in properties)
            {
                if (property.UIImportance != UIImportance.Password)
                {
                    property.UIImportance = UIImportance.Disabled;
                }
            }
            return properties;
        }

        private static string ConvertTaskState(Task task)
        {
            // Maps the task's ExceptionStatus to the State text: Failed, Stopping and Stopped all
            // read as Error, Inactive reads as Idle, and any value not listed reads as Unknown.
            switch (task.AsyncStatus.ExceptionStatus)
            {
                case ExceptionStatus.InProgress:
                    return "InProgress";
                case ExceptionStatus.Inactive:
                    return "Idle";
                case ExceptionStatus.Failed:
                case ExceptionStatus.Stopping:
                case ExceptionStatus.Stopped:
                    return "Error";
                case ExceptionStatus.Succeeded:
                    return "Success";
                default:
                    return "Unknown";
            }            
        }

        /// <summary>
        /// Dispatches on task type to the matching result-definition builder; only AddHardware,
        /// TruncateDeviceStorage, MoveDeviceDb and HardwareScan also receive the request context.
        /// The default case returns an empty array rather than null.
        /// </summary>
        public static Property[] CreateTaskResultProperties(IGeminiRequestContext requestContext, Task task)
        {
            switch (task.Type)
            {
                case Task.TaskType.AddHardware:
                {
                    return HardwareTaskResultDefinition.CreateAddHardwareResultProperties(requestContext, task);
                }
                case Task.TaskType.SetEncryptionMethod:
                {
                    return RecordingStorageTaskResultDefinition.CreateSetEncryptionMethodProperties(task);
                }
                case Task.TaskType.SetEncryptionPassword:
                {
                    return RecordingStorageTaskResultDefinition.CreateSetEncryptionPasswordProperties(task);
                }
                case Task.TaskType.MoveArchive:
                {
                    return ArchiveStorageTaskResultDefinition.MoveArchiveStorageMethodProperties(task);
                }
                case Task.TaskType.MountArchive:
                {
                    return ArchiveStorageTaskResultDefinition.MountArchiveStorageMethodProperties(task);
                }
                case Task.TaskType.UnmountArchive:
                {
                    return ArchiveStorageTaskResultDefinition.UnmountArchiveStorageMethodProperties(task);
                }
                case Task.TaskType.TruncateDeviceStorage:
                {
                    return DeviceTaskResultDefinition.TruncateDeviceStorageResultProperties(requestContext, task);
                }
                case Task.TaskType.MoveDeviceDb:
                {
                    return DeviceTaskResultDefinition.MoveDeviceStorageProperties(requestContext, task);
                }
                case Task.TaskType.HardwareScan:
                {
                    return RecordingServerTaskResultDefinition.CreateHardwareScanResultProperties(
                        requestContext,
                        task);
                }
                case Task.TaskType.MoveHardware:
                {
                    return HardwareTaskResultDefinition.CreateMoveHardwareResultProperties(task);
                }
                case Task.TaskType.DeleteHardware:
                {
                    return HardwareTaskResultDefinition.CreateDeleteHardwareResultProperties(task);
                }
                case Task.TaskType.UpdateHardware:
                {
                    return HardwareTaskResultDefinition.CreateUpdateHardwareResultProperties(task);
                }
                case Task.TaskType.ReplaceHardware:
                {
                    return HardwareTaskResultDefinition.CreateReplaceHardwareResultProperties(task);
                }
                case Task.TaskType.FirmwareUpgrade:
                {
                    return HardwareTaskResultDefinition.CreateFirmwareUpgradeResultProperties(task);
                }
                case Task.TaskType.GetDevicePresets:
                {
                    return GetDevicePresetsTaskResultDefinition.CreateGetDevicePresetsResultProperties(task);
                }
                case Task.TaskType.DeleteRecorder:
                    return RecordingServerTaskResultDefinition.CreateDeleteRecorderResultProperties(task);
                default:
                {
                    return new Property[0];
                }
            }
        }

        /// <summary>
        /// Child items are built only for HardwareScanExpress, UpdateHardware, ReplaceHardware,
        /// GetDevicePresets and DeleteRecorder. Every other type returns null rather than the empty
        /// array CreateTaskResultProperties gives, so callers must check for null.
        /// </summary>
        public static ConfigurationItem[] CreateTaskChildItems(IGeminiRequestContext requestContext, Task task,
            string parentPath, ConfigurationItemPath path)
        {
            switch (task.Type)
            {
                case Task.TaskType.HardwareScanExpress:
                    {
                        return RecordingServerTaskResultDefinition.CreateHardwareScanExpressResultChildItems(
                            requestContext,
                            task,
                            parentPath,
                            path);
                    }
                case Task.TaskType.UpdateHardware:
                {
                        return HardwareTaskResultDefinition.CreateUpdateHardwareResultChildItems(task, parentPath, path);
                }
                case Task.TaskType.ReplaceHardware:
                {
                    return HardwareTaskResultDefinition.CreateReplaceHardwareResultChildItems(task, path);
                }
                case Task.TaskType.GetDevicePresets:
                {
                    // Presets are converted only after the task has Succeeded, taking their input
                    // from AsyncStatus.LastException; in any other state the result is null.
                    return task.AsyncStatus.ExceptionStatus == ExceptionStatus.Succeeded
                        ? GetDevicePresetsTaskResultDefinition.ConvertTaskResponse(
                            task.AsyncStatus.LastException)
                        : null;
                }
                case Task.TaskType.DeleteRecorder:
                    {
                        return RecordingServerTaskResultDefinition.CreateDeleteRecorderResultChildItems(
                            requestContext,
                            task,
                            parentPath,
                            path);
                    }
                default:
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Static and filled once when the class is initialized, so each resource string is read
        /// then and reused for every later call. Task types with no entry fall back to the caller's
        /// default in CreateDisplayName.
        /// </summary>
        private static readonly Dictionary<Task.TaskType, string> TaskTypeToDisplayName =
            new Dictionary<Task.TaskType, string>()
            {
                {Task.TaskType.ActivateLicense, TaskResources.TaskActivateLicense},
                {Task.TaskType.AddHardware, TaskResources.TaskAddHardware},
                {Task.TaskType.AddIdpAdmin, TaskResources.TaskAddIdpAdmin},
                {Task.TaskType.Archiving, TaskResources.TaskArchiving},
                {Task.TaskType.ChangeHardwarePassword, TaskResources.TaskChangeHardwarePassword},
                {Task.TaskType.DeleteArchive, TaskResources.TaskDeleteArchive},
                {Task.TaskType.DeleteHardware, TaskResources.TaskDeleteHardware},
                {Task.TaskType.DeleteIdpAdmin, TaskResources.TaskDeleteIdpAdmin},
                {Task.TaskType.DeleteIdpUser, TaskResources.TaskDeleteIdpUser},
                {Task.TaskType.DeleteRecorder, TaskResources.TaskDeleteRecorder},
                {Task.TaskType.DeleteStorage, TaskResources.TaskDeleteStorage},
                {Task.TaskType.FirmwareUpgrade, TaskResources.TaskFirmwareUpgrade},
                {Task.TaskType.GetDevicePresets, TaskResources.TaskGetDevicePresets},
                {Task.TaskType.HardwareScan, TaskResources.TaskHardwareScan},
                {Task.TaskType.HardwareScanExpress, TaskResources.TaskHardwareScanExpress},
                {Task.TaskType.MountArchive, TaskResources.TaskMountArchiveStorage},
                {Task.TaskType.MoveArchive, TaskResources.TaskMoveArchiveStorage},
                {Task.TaskType.MoveDeviceDb, TaskResources.TaskMoveDevice},
                {Task.TaskType.MoveHardware, TaskResources.TaskMoveHardware},
                {Task.TaskType.MoveRecordingStorage, TaskResources.TaskMoveRecordingStorage},
                {Task.TaskType.Repairing, TaskResources.TaskRepairing},
                {Task.TaskType.ReplaceHardware, TaskResources.TaskReplaceHardware},
                {Task.TaskType.SetEncryptionMethod, TaskResources.TaskSetEncryptionMethod},
                {Task.TaskType.SetEncryptionPassword, TaskResources.TaskSetEncryptionPassword},
                {Task.TaskType.StorageRetrieval, TaskResources.TaskRetrievingEdgeRecordings},
                {Task.TaskType.TruncateDeviceStorage, TaskResources.TaskTruncateDeviceStorage},
                {Task.TaskType.UnmountArchive, TaskResources.TaskUnmountArchiveStorage},
                {Task.TaskType.UpdateHardware, TaskResources.TaskUpdateHardware},
            };

        /// <summary>
        /// Returns the mapped display name, or defaultDisplayName ("invokeResult" unless given) for
        /// a type with no entry.
        /// </summary>
        public static string CreateDisplayName(Task task, string defaultDisplayName = "invokeResult")
        {
            if (TaskTypeToDisplayName.TryGetValue(task.Type, out string displayName))
                return displayName;

            return defaultDisplayName;
        }
    }
}

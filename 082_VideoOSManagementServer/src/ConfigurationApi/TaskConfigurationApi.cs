/*
 * Exposes server-side background tasks as read-only configuration items and runs the cleanup and
 * stop methods on them. GetItem passes the task lookup and the server-information lookup as
 * delegates into GetItemInternal, which checks the path and maps lookup failures to configuration
 * faults. ConvertTaskToConfigurationItem turns a task's status, error XML, type, target and
 * type-specific properties into an item with a State, a parent path and a method list.
 * InvokeMethod accepts only methods listed on the item, so a client gets an item before invoking
 * TaskCleanup or TaskStop. The private property builders at the end set the property metadata for
 * every property this file emits.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Common.Editors;
using VideoOS.Management.Server.Properties;
using VideoOS.Management.Server.TaskSecurityProviders;
using VideoOS.Utilities.Database;

namespace VideoOS.Management.Server.ConfigurationApi
{
    /// <summary>
    /// Tasks can only be read and have methods invoked on them: SetItem, ValidateItem and
    /// GetChildItems throw NotSupportedException, so items come from GetItem and are acted on
    /// through InvokeMethod.
    /// </summary>
    [EntityName("ConfigAPITask")]
    internal class TaskConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
    {
        /// <summary>
        /// Property names emitted on task items; the values are reused by the property builders
        /// below so that names stay the same wherever they are produced.
        /// </summary>
        public const string PropertyTaskType = "TaskType";
        public const string AlreadyCleanedKey = "AlreadyCleaned";
        public const string TaskStartTime = "TaskStartTime";
        public const string TaskEndTime = "TaskEndTime";
        public const string TargetPath = "TargetPath";

        public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
        {
            throw new NotSupportedException();
        }

        public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            throw new NotSupportedException();
        }

        public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
        {
            // The real task query and server-information lookup are passed in here, so
            // GetItemInternal itself depends only on the two delegates.
            return GetItemInternal(
                requestContext,
                path,
                Task.QueryTask,
                ServerInformation.GetServerInformation);
        }

        internal static ConfigurationItem GetItemInternal(
            IGeminiRequestContext requestContext,
            ConfigurationItemPath path,
            Func<IGeminiRequestContext, string, Task> retrieveTask,
            Func<IGeminiRequestContext, ServerInformation> retrieveServerInformation)
        {
            // Only "Task" paths are accepted; any other ItemType gets an ArgumentException, and a
            // null path fails before anything else runs.
            if (path == null) throw new ArgumentNullException(nameof(path));

            Task task;
            ConfigurationItem result;
            if (string.Equals(path.ItemType, "Task", StringComparison.Ordinal))
            {
                // Path validation sits outside the try, so its PathInvalidException reaches the
                // caller unchanged instead of going through the generic exception mapping below.
                ThrowIfPathInvalid(path);
                try
                {
                    // A null task from the delegate is not an error: the converter reports it as a
                    // completed, already-cleaned task.
                    task = retrieveTask(requestContext, path.Id);
                    result = ConvertTaskToConfigurationItem(
                        requestContext,
                        path,
                        task,
                        retrieveServerInformation);
                }
                catch (UnauthorizedAccessException)
                {
                    // A caller who may not see the task gets the same answer as for a task that
                    // does not exist, so access denial does not reveal that the id is in use.
                    throw new ConfigurationFaultException.PathNotFoundException("Invalid task: " + path.Text);
                }
                catch (DatabaseConfigExtraRowsException e)
                {
                    throw ConfigurationApiExceptionUtilities.CreateServerException(e);
                }
                catch (Exception e)
                {
                    // Everything else, including the NotSupportedException raised for unsupported
                    // task types during conversion, goes through the shared exception mapping.
                    throw ConfigurationApiExceptionUtilities.HandleException(e);
                }
            }
            else
            {
                throw new ArgumentException("Unsupported ItemType in path", nameof(path));
            }

            return result;
        }

        public static ConfigurationItem ConvertTaskToConfigurationItem(
            IGeminiRequestContext requestContext,
            ConfigurationItemPath path,
            Task task,
            Func<IGeminiRequestContext, ServerInformation> retrieveServerInformation)
        {
            // A missing task is reported as finished rather than as absent. This lets a client
            // that polls until completion keep working after the task record has been removed.
            if (task == null)
            {
                return ConstructCompletedTask(path);
            }

            // Only the task types listed in ThrowIfTypeIsInvalid can be converted; any other type
            // stops the conversion with NotSupportedException.
            ThrowIfTypeIsInvalid(task.Type);

            // The progress property starts at "0" and is added to the list only in the states that
            // overwrite its value, so an Idle task carries no Progress property.
            Property progress = GetProgress(0);

            string progressString = "Unknown";
            List<Property> properties = new List<Property>();
            // The ExceptionStatus to State mapping is InProgress and Stopping to "InProgress",
            // Inactive to "Idle", Stopped to "Completed", Failed to "Error" and Succeeded to
            // "Success". Any other value is an internal error.
            switch (task.AsyncStatus.ExceptionStatus)
            {
                case ExceptionStatus.InProgress:
                    progressString = "InProgress";
                    // PercentCompleted is written with the invariant culture so clients always get
                    // plain digits such as "42".
                    progress.Value = task.PercentCompleted.ToString(CultureInfo.InvariantCulture);
                    properties.Add(progress);
                    break;
                case ExceptionStatus.Inactive:
                    progressString = "Idle";
                    break;
                case ExceptionStatus.Stopping:
                    progressString = "InProgress";
                    progress.Value = task.PercentCompleted.ToString(CultureInfo.InvariantCulture);
                    properties.Add(progress);
                    break;
                case ExceptionStatus.Stopped:
                    progressString = "Completed";
                    progress.Value = task.PercentCompleted.ToString(CultureInfo.InvariantCulture);
                    properties.Add(progress);
                    // A stopped task may still carry an error; when the stored text parses as task
                    // error XML, its code and resolved text are added next to the progress.
                    if (!string.IsNullOrEmpty(task.AsyncStatus.LastException))
                    {
                        try
                        {
                            // FromXml signals text that is not task error XML with
                            // InvalidOperationException; the empty catch then leaves the stopped
                            // task with progress only and no error properties.
                            var taskError = VideoOS.Management.Common.Tasks.TaskError.FromXml(task.AsyncStatus.LastException);
                            PrepareErrorMessage(taskError);
                            properties.Add(GetErrorCode(taskError.ErrorCode));
                            properties.Add(GetErrorText(taskError.ErrorText));
                        }
                        catch (InvalidOperationException)
                        {
                        }
                    }

                    break;
                case ExceptionStatus.Failed:
                    progressString = "Error";
                    try
                    {
                        // For a failed task that carries parseable error XML, the reported
                        // progress is the real percentage, followed by ErrorCode and the formatted
                        // ErrorText.
                        var taskError = VideoOS.Management.Common.Tasks.TaskError.FromXml(task.AsyncStatus.LastException);
                        PrepareErrorMessage(taskError);
                        progress.Value = task.PercentCompleted.ToString(CultureInfo.InvariantCulture);
                        properties.Add(progress);
                        properties.Add(GetErrorCode(taskError.ErrorCode));
                        properties.Add(GetErrorText(taskError.ErrorText));
                    }
                    catch (InvalidOperationException)
                    {
                        // The error is not valid task error XML: report the raw text untranslated
                        progress.Value = "100";
                        properties.Add(progress);
                        properties.Add(GetErrorText(task.AsyncStatus.LastException));
                    }
                    break;
                case ExceptionStatus.Succeeded:
                    progressString = "Success";
                    // Success always reports 100 percent, whatever PercentCompleted says.
                    progress.Value = "100";
                    properties.Add(progress);
                    break;
                default:
                    throw new InternalServerException("Unknown task state");
            }

            // These five properties are added in every state. AlreadyCleaned is always false here,
            // because a task that still exists has not been cleaned up yet.
            properties.Add(GetTaskType(task.Type));
            properties.Add(GetTargetPath(requestContext, task.Target, retrieveServerInformation));
            properties.Add(GetAlreadyCleaned(false));
            properties.Add(TaskStartTimeProperty(task.StartTime));
            properties.Add(TaskEndTimeProperty(task.EndTime));
            if (task.Type == Task.TaskType.StorageRetrieval)
            {
                // The startTime, endTime and idDevice keys must be present on a storage retrieval
                // task, because First throws InvalidOperationException when one is missing. Times
                // are parsed with the invariant culture and converted to UTC.
                properties.Add(RecordingDeviceMethodPropertyDefinition.StartTimeProperty(DateTime.Parse(task.TaskProperties.First(p => p.Key == "startTime").Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)));
                properties.Add(RecordingDeviceMethodPropertyDefinition.EndTimeProperty(DateTime.Parse(task.TaskProperties.First(p => p.Key == "endTime").Value, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal)));
                properties.Add(RecordingDeviceMethodPropertyDefinition.DeviceProperty(ConfigurationItemPath.CreateItemPath("Camera", task.TaskProperties.First(p => p.Key == "idDevice").Value)));
                var metadataProperty = task.TaskProperties.FirstOrDefault(p => p.Key == "metadata");
                // The metadata value is HTML-decoded before it is parsed. The four metadata
                // properties are added only when Read succeeds, so a missing or unreadable value
                // just leaves them out.
                if (metadataProperty != null && EdgeRetrievalMetadata.Read(System.Web.HttpUtility.HtmlDecode(metadataProperty.Value), out var userName, out var creationTime,
                        out var identifier, out var relatedTasks))
                {
                    properties.Add(RecordingDeviceMethodPropertyDefinition.IdentifierProperty(identifier));
                    properties.Add(RecordingDeviceMethodPropertyDefinition.UserNameProperty(userName));
                    properties.Add(RecordingDeviceMethodPropertyDefinition.CreationTimeProperty(creationTime));
                    properties.Add(RecordingDeviceMethodPropertyDefinition.RelatedTasksProperty(relatedTasks));
                }
            }

            // Type-specific result properties come from the helper; a null return adds nothing.
            var taskResultProperties = TaskHelperFunctions.CreateTaskResultProperties(requestContext, task);
            if (taskResultProperties != null)
            {
                properties.AddRange(taskResultProperties);
            }

            // The id returned is used only for recorder tasks. Management-server tasks get the
            // root path "/" as parent, and recorder tasks get the path of that RecordingServer.
            string parentPath = ValidateServerId(task, out bool managementServer);
            string newParentPath;
            if (managementServer)
            {
                newParentPath = "/";
            }
            else
            {
                var builder = new ConfigurationItemPathBuilder("RecordingServer", parentPath);
                newParentPath = builder.CreatePath().Text;
            }

            var childItems = TaskHelperFunctions.CreateTaskChildItems(requestContext, task, newParentPath, path);
            // State is added last, after all the other properties, so it always comes at the end
            // of the property list.
            properties.Add(new Property("State", progressString));
            string displayName = TaskHelperFunctions.CreateDisplayName(task);

            bool stopSupported = false;
            try
            {
                // CheckStop decides whether TaskStop is offered. NotSupportedException hides it.
                // Success or UnauthorizedAccessException both show it, so a caller who may not
                // stop the task still sees that the type can be stopped.
                TaskSecurityProviderFactory.GetSecurityProvider(task.Type).CheckStop(requestContext, task);
                stopSupported = true;
            }
            catch (NotSupportedException)
            {
                stopSupported = false;
            }
            catch (UnauthorizedAccessException)
            {
                stopSupported = true;
            }

            // TaskCleanup is offered for every task; TaskStop is added after it only when stopping
            // is supported.
            String[] methodIds = new List<String> { "TaskCleanup" }.ToArray();
            if (stopSupported)
            {
                methodIds = new List<String> { "TaskCleanup", "TaskStop" }.ToArray();
            }

            var retVal = ConstructTaskResult(
                properties,
                newParentPath,
                path,
                methodIds,
                childItems, displayName);

            return retVal;
        }

        /// <summary>
        /// Builds the item for a task that no longer exists: State is "Completed", AlreadyCleaned
        /// is true, the parent is the root, the display name is empty and only TaskCleanup is
        /// offered. No progress, type or target properties are included.
        /// </summary>
        private static ConfigurationItem ConstructCompletedTask(ConfigurationItemPath path)
        {
            List<Property> properties = new List<Property>();
            properties.Add(new Property("State", "Completed"));
            properties.Add(GetAlreadyCleaned(true));
            String[] methodIds = new List<String> { "TaskCleanup" }.ToArray();
            // The five-argument overload used here passes no children, so Children and
            // ChildrenFilled are left unset.
            return ConstructTaskResult(properties, "/", path, methodIds, "");
        }

        /// <summary>
        /// Finds where the task runs from its properties. The first property whose key is one of
        /// the three recorder keys wins, in the order the properties are stored; only when none is
        /// present is the "target" key used and the task taken to belong to the management server.
        /// </summary>
        private static string ValidateServerId(Task task, out bool managementServer)
        {
            var recorderId = task.TaskProperties.FirstOrDefault(p =>
                p.Key.Equals("idRecorder", StringComparison.Ordinal)
                || p.Key.Equals("recordingServerId", StringComparison.Ordinal)
                || p.Key.Equals("sourceRecorderId", StringComparison.Ordinal));
            if (recorderId != null)
            {
                managementServer = false;
                return recorderId.Value;
            }

            var target = task.TaskProperties.FirstOrDefault(p => p.Key.Equals("target", StringComparison.Ordinal));
            if (target != null)
            {
                managementServer = true;
                return target.Value;
            }

            // A task with neither kind of key cannot be placed in the tree, so conversion fails
            // here.
            throw new InternalServerException("Unable to find id of management server or recorder in task properties");
        }

        /// <summary>
        /// Allow-list of the task types this API can show. A new task type has to be added here
        /// before GetItem can return it.
        /// </summary>
        private static void ThrowIfTypeIsInvalid(Task.TaskType taskType)
        {
            var supported = new List<Task.TaskType>()
            {
                Task.TaskType.AddHardware,
                Task.TaskType.HardwareScan,
                Task.TaskType.HardwareScanExpress,
                Task.TaskType.DeleteStorage,
                Task.TaskType.DeleteArchive,
                Task.TaskType.SetEncryptionPassword,
                Task.TaskType.StorageRetrieval,
                Task.TaskType.MoveArchive,
                Task.TaskType.MountArchive,
                Task.TaskType.UnmountArchive,
                Task.TaskType.MoveRecordingStorage,
                Task.TaskType.SetEncryptionMethod,
                Task.TaskType.TruncateDeviceStorage,
                Task.TaskType.MoveDeviceDb,
                Task.TaskType.DeleteHardware,
                Task.TaskType.MoveHardware,
                Task.TaskType.UpdateHardware,
                Task.TaskType.ReplaceHardware,
                Task.TaskType.ActivateLicense,
                Task.TaskType.FirmwareUpgrade,
                Task.TaskType.DeleteIdpUser,
                Task.TaskType.GetDevicePresets,
                Task.TaskType.ChangeHardwarePassword,
                Task.TaskType.DeleteRecorder
            };

            if (!supported.Contains(taskType))
            {
                // The message names the rejected type using the enum's ToString.
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Task not supported for {0}", taskType));
            }
        }

        public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
        {
            // The checks run in this order: a null methodId, a method not listed on the item, then
            // a path that is not a Task path. Only a TaskCleanup or TaskStop call that passes all
            // three reaches the dispatch.
            if (methodId == null)
            {
                throw new ArgumentNullException(nameof(methodId));
            }

            // The item's MethodIds come from ConvertTaskToConfigurationItem, so TaskStop is
            // rejected here for task types whose stop is not supported.
            if (!item.MethodIds.Contains(methodId))
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), nameof(methodId));
            }

            if (!string.Equals(path.ItemType, "Task", StringComparison.Ordinal))
            {
                throw new ArgumentException("Incorrect item used for task Invoke", nameof(item));
            }

            switch (methodId)
            {
                case "TaskCleanup":
                    return CleanupTask(requestContext, item, path);
                case "TaskStop":
                    return StopTask(requestContext, item, path);
                default:
                    throw new ArgumentException("Unknown methodId:" + methodId);
            }
        }

        /// <summary>
        /// Task ids must be plain integers. For example, "42" passes, while "abc", an empty id or a
        /// folder path raise PathInvalidException.
        /// </summary>
        private static void ThrowIfPathInvalid(ConfigurationItemPath path)
        {
            if (path.IsFolder)
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }

            if (!int.TryParse(path.Id, out _))
            {
                throw new PathInvalidException("Invalid id. Path: " + path.Text);
            }
        }

        /// <summary>
        /// Asks for cleanup and reports whether the task was already gone. A null query result
        /// leaves AlreadyCleaned true. A successful query sets it to false before the cleanup
        /// request is sent.
        /// </summary>
        private static ConfigurationItem CleanupTask(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfPathInvalid(path);

            try
            {
                // Because of this starting value, an UnauthorizedAccessException from the query
                // leaves the result at true. One thrown by the cleanup request comes after the
                // flag was cleared, so the result is false.
                bool alreadyCleaned = true;
                try
                {
                    // Query for task
                    var task = Task.QueryTask(requestContext, path.Id);
                    if (task != null)
                    {
                        alreadyCleaned = false;

                        // Send cleanup request
                        Task.CleanupTask(requestContext, task.Id);
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Ignore
                }

                // The returned item's properties are replaced entirely, so the invoke result
                // carries only AlreadyCleaned.
                item.Properties = new Property[]
                {
                    GetAlreadyCleaned(alreadyCleaned)
                };

                var result = MethodTypesHelper.CreateInvokeResult(item);

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Sends a stop request that depends on the task type. Storage retrieval uses its
        /// edge-specific stop, both hardware scan types use the generic stop, and any other type
        /// throws NotSupportedException. A task that no longer exists is a no-op.
        /// </summary>
        private static ConfigurationItem StopTask(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
        {
            ThrowIfPathInvalid(path);

            try
            {
                try
                {
                    var task = Task.QueryTask(requestContext, path.Id);
                    if (task != null)
                    {
                        if (task.Type == Task.TaskType.StorageRetrieval)
                        {
                            // Send request to terminate streaming from edge
                            Task.RequestStopTaskStopEdgeStorageRetrieval(requestContext, task);
                        }
                        else if (task.Type == Task.TaskType.HardwareScan || task.Type == Task.TaskType.HardwareScanExpress)
                        {
                            // Send stop request
                            Task.RequestStopTask(requestContext, task);
                        }
                        else
                        {
                            throw new NotSupportedException();
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                    // Ignore
                }

                // The result is built from the item without its properties and children, so no
                // status is returned; a client has to query the task again to see the new state.
                var result = MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(item);

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fills the message's placeholders with the argument values in collection order. For
        /// example, "Device {0} failed on {1}" with values "cam1" and "rec2" gives "Device cam1
        /// failed on rec2". The code parameter is not used in the result.
        /// </summary>
        private static string ResolveErrorMessage(string message, int code, VideoOS.Management.Common.ArgumentCollection arguments)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));
            // Both the message and the argument collection must be non-null; PrepareErrorMessage
            // passes the task error's own fields straight in.
            if (arguments == null) throw new ArgumentNullException(nameof(arguments));

            List<string> arg = new List<string>();
            foreach (var item in arguments)
            {
                arg.Add(item.Value);
            }

            try
            {
                // A message referring to {2} with only two values throws FormatException, and so
                // does a stray brace; either way the catch below falls through to the unformatted
                // message.
                return string.Format(CultureInfo.InvariantCulture, message, arg.ToArray());
            }
            catch (FormatException)
            {
                // The message does not fit the arguments: return it without them.
            }

            return message;
        }

        /// <summary>
        /// Replaces the task error's text in place with its formatted version before it is turned
        /// into the ErrorText property; a null error is ignored.
        /// </summary>
        private static void PrepareErrorMessage(VideoOS.Management.Common.Tasks.TaskError taskError)
        {
            if (taskError == null) return;
            taskError.ErrorText = ResolveErrorMessage(taskError.ErrorText, taskError.ErrorCode, taskError.Arguments);
        }

        /// <summary>
        /// This public overload passes null children, so items built through it never set Children
        /// or ChildrenFilled.
        /// </summary>
        public static ConfigurationItem ConstructTaskResult(
            List<Property> properties,
            string parentPath,
            ConfigurationItemPath path,
            string[] methodIds,
            string displayName = "invokeResult")
        {
            return ConstructTaskResult(properties, parentPath, path, methodIds, null, displayName);
        }

        /// <summary>
        /// Every task item, whether existing, completed or an invoke result, gets the same
        /// ItemType, UI hint and category from this method.
        /// </summary>
        private static ConfigurationItem ConstructTaskResult(
            List<Property> properties,
            string parentPath,
            ConfigurationItemPath path,
            string[] methodIds,
            ConfigurationItem[] childItems,
            string displayName = "invokeResult")
        {
            ConfigurationItem result = new ConfigurationItem();
            result.ItemType = "Task";
            result.UIHint = "DirectionHorizontal";
            result.ItemCategory = ItemCategories.Item;
            result.DisplayName = displayName;
            result.ParentPath = parentPath;
            result.Path = path.Text;
            result.MethodIds = methodIds;
            result.Properties = properties.ToArray();
            // ChildrenFilled is true only when at least one child is given; an empty array sets
            // Children but leaves ChildrenFilled false.
            if (childItems != null)
            {
                result.Children = childItems;
                var childrenFilled = childItems.Length > 0;
                result.ChildrenFilled = childrenFilled;
            }

            return result;
        }

        /// <summary>
        /// Progress values are whole percentages written in invariant-culture digits; callers
        /// overwrite Value with the task's own percentage.
        /// </summary>
        private static Property GetProgress(int percent)
        {
            return new Property("Progress", "")
            {
                ValueType = "Progress",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyProgress,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyProgress",
                UIImportance = UIImportance.Default,
                SortKey = 1,
                Value = percent.ToString(CultureInfo.InvariantCulture),
            };
        }

        /// <summary>
        /// The error code is shown as an Int property with UI importance Disabled, like the error
        /// text and task type properties.
        /// </summary>
        private static Property GetErrorCode(int code)
        {
            return new Property("ErrorCode", "")
            {
                ValueType = "Int",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyErrorCode,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyErrorCode",
                UIImportance = UIImportance.Disabled,
                SortKey = 1,
                Value = code.ToString(CultureInfo.InvariantCulture)
            };
        }

        /// <summary>
        /// The text is used as given, so callers pass it after PrepareErrorMessage, or pass raw
        /// stored text when it could not be parsed.
        /// </summary>
        public static Property GetErrorText(string text)
        {
            return new Property("ErrorText", text)
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyErrorText,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyErrorText",
                UIImportance = UIImportance.Disabled,
                SortKey = 1
            };
        }

        /// <summary>
        /// The value is the enum member's name, for example "HardwareScan", so filters built with
        /// GetTaskTypeFilterProperty compare against these names.
        /// </summary>
        public static Property GetTaskType(Task.TaskType taskType)
        {
            return new Property(PropertyTaskType, taskType.ToString())
            {
                ValueType = "String",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyTaskType,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyTaskType",
                UIImportance = UIImportance.Disabled,
                SortKey = 1
            };
        }

        /// <summary>
        /// Builds a settable-style string property under the same TaskType key, for filtering task
        /// lists by type rather than for display on a task.
        /// </summary>
        public static Property GetTaskTypeFilterProperty(string value)
        {
            var result = GeneralPropertyDefinitions.GetStringProperty(PropertyTaskType, value, ConfigurationApiResources.PropertyTaskType, "PropertyTaskType");
            result.ToolTipTranslationId = "PropertyTaskTypeToolTip";
            return result;
        }

        /// <summary>
        /// Turns a task's target id into a path property. An id equal to the fixed id, compared
        /// without regard to case, becomes the current server's System path, looked up through the
        /// delegate. Any other id becomes a RecordingServer path.
        /// </summary>
        public static Property GetTargetPath(IGeminiRequestContext requestContext, string targetId, Func<IGeminiRequestContext, ServerInformation> retrieveServerInformation)
        {
            ConfigurationItemPath path = null;
            ServerInformation serverInformation;
            if (string.Equals(targetId, "909749AE-88C4-4780-A381-383D691E98FA", StringComparison.OrdinalIgnoreCase))
            {
                // Tasks for the management server carry this fixed id; query for the actual server id.

                serverInformation = retrieveServerInformation(requestContext);
                // The System path text is built as "System[" plus the server id plus "]", in the
                // same form as the path texts the path builder creates.
                path = new ConfigurationItemPath(false, String.Empty, "System", serverInformation.Id, "System[" + serverInformation.Id + "]");
            }
            else
            {
                // Otherwise the target is taken to be a recording server id.

                var builder = new ConfigurationItemPathBuilder("RecordingServer", targetId);
                path = builder.CreatePath();
            }

            Property result = new Property(TargetPath, path.Text);
            result.ValueType = "Path";
            result.IsSettable = false;
            result.DisplayName = ConfigurationApiResources.PropertyTargetPath;
            // ItemReference is true and PathItemType carries the target's item type, so a client
            // can tell a System target from a RecordingServer target without parsing the path
            // text.
            result.ItemReference = true;
            result.ServerValidation = false;
            result.TranslationId = "PropertyTargetPath";
            result.UIImportance = UIImportance.Default;
            result.SortKey = 1;
            result.ValueTypeInfos = new ValueTypeInfo[]
            {
                new ValueTypeInfo
                {
                    Name = "PathItemType",
                    Value = path.ItemType
                }
            };

            return result;
        }

        /// <summary>
        /// Uses the property name "Path" by default; the other overload lets a caller emit the same
        /// kind of path reference under another name.
        /// </summary>
        public static Property GetPath(ConfigurationItemPath path)
        {
            return GetPath(path, "Path");
        }

        public static Property GetPath(ConfigurationItemPath path, string propertyName)
        {
            Property result = new Property(propertyName, path.Text);
            result.ValueType = "Path";
            result.IsSettable = false;
            result.DisplayName = ConfigurationApiResources.PropertyPath;
            result.ItemReference = true;
            result.ServerValidation = false;
            result.TranslationId = "PropertyPath";
            result.UIImportance = UIImportance.Default;
            result.SortKey = 1;
            result.ValueTypeInfos = new ValueTypeInfo[]
            {
                new ValueTypeInfo
                {
                    Name = "PathItemType",
                    Value = path.ItemType
                }
            };

            return result;
        }

        private static Property GetAlreadyCleaned(bool alreadyCleaned)
        {
            // The bool is written as "True" or "False". SortKey 100 places this property after the
            // properties that use SortKey 1.
            return new Property(AlreadyCleanedKey, alreadyCleaned.ToString(CultureInfo.InvariantCulture))
            {
                ValueType = "Tick",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyTaskAlreadyCleaned,
                ItemReference = true,
                ServerValidation = false,
                TranslationId = "PropertyTaskAlreadyCleaned",
                ToolTipTranslationId = "PropertyTaskAlreadyCleanedTip",
                UIImportance = UIImportance.Summary,
                SortKey = 100,
            };
        }
        /// <summary>
        /// The DateTime is converted by the shared helper, so start and end times use the same
        /// value format as the other DateTime properties of the configuration API.
        /// </summary>
        public static Property TaskStartTimeProperty(DateTime startTime)
        {
            return new Property(TaskStartTime, PropertyTypesHelper.GetValue(startTime))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyTaskStartTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyTaskStartTime",
                ToolTipTranslationId = "PropertyTaskStartTimeToolTip"
            };
        }

        /// <summary>
        /// Same shape as the start time property but under the TaskEndTime key; both are read-only
        /// and have no SortKey or UIImportance set.
        /// </summary>
        public static Property TaskEndTimeProperty(DateTime endTime)
        {
            return new Property(TaskEndTime, PropertyTypesHelper.GetValue(endTime))
            {
                ValueType = "DateTime",
                IsSettable = false,
                DisplayName = ConfigurationApiResources.PropertyTaskEndTime,
                ItemReference = false,
                ServerValidation = false,
                TranslationId = "PropertyTaskEndTime",
                ToolTipTranslationId = "PropertyTaskEndTimeToolTip"
            };
        }
    }
}

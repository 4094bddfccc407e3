using System;
using System.Globalization;
using System.Linq;

using VideoOS.Common.Integration.Communication;

namespace VideoOS.Server
{
    /// <summary>
    /// The server's task handling: the tasks stored for a recording server, as the task component
    /// reads them, handed to the recording server as task DTOs, and their progress and stops
    /// written back.
    /// </summary>
    internal sealed partial class TaskHandling : ITaskHandling
    {
        internal static ITaskHandling Instance { get; } = new TaskHandling();

        internal static ServerTaskDto[] GetPendingTasks(Guid serviceId, long sequenceNumber)
        {
            using (ITaskComponent component = Server.Instance.DataComponentFactory.CreateTaskComponent())
            {
                return component.GetPendingTasks(serviceId, sequenceNumber).Select(ToDto).ToArray();
            }
        }

        internal static ServerTaskDto[] GetTasksWithPendingStop(Guid serviceId)
        {
            using (ITaskComponent component = Server.Instance.DataComponentFactory.CreateTaskComponent())
            {
                return component.GetTasksWithPendingStop(serviceId).Select(ToDto).ToArray();
            }
        }

        internal static void RemoveTask(long taskId)
        {
            using (ITaskComponent component = Server.Instance.DataComponentFactory.CreateTaskComponent())
            {
                component.RemoveTask(taskId);
            }
        }

        internal static string UpdateTaskProgress(long taskId, int percentComplete, string details, int status, DateTime endTime)
        {
            using (ITaskComponent component = Server.Instance.DataComponentFactory.CreateTaskComponent())
            {
                return component.UpdateTaskProgress(taskId, percentComplete, details, status, endTime);
            }
        }

        /// <summary>
        /// A recorder's archiving and repair progress (its ArchiveInfo and RepairInfo XML). The
        /// tasks they would update are not among the task types stored here, so the progress is
        /// kept as the recorder's status data under its type, as its other status data is.
        /// </summary>
        internal static void UpdateArchivingTasks(Guid recorderId, Guid serviceId, string data) =>
            DataComponents.ConfigurationDataManager.UpdateRecorderStatusData(recorderId, "ArchiveInfo", data);

        internal static void UpdateReparingTasks(Guid recorderId, Guid serviceId, string data) =>
            DataComponents.ConfigurationDataManager.UpdateRecorderStatusData(recorderId, "RepairInfo", data);

        internal static string StopTask(long taskId)
        {
            using (ITaskComponent component = Server.Instance.DataComponentFactory.CreateTaskComponent())
            {
                return component.StopTask(taskId);
            }
        }

        ServerTaskDto[] ITaskHandling.GetPendingTasks(Guid serviceId, long sequenceNumber) => GetPendingTasks(serviceId, sequenceNumber);

        void ITaskHandling.RemoveTask(long taskId) => RemoveTask(taskId);

        /// <summary>
        /// A stored task as the recording server reads it: the type by its name (an unknown name is
        /// a plain task), the first data column as the task XML, the second naming the kind of
        /// change a diffgram task holds, and the status as its number.
        /// </summary>
        private static ServerTaskDto ToDto(RawServerTask task)
        {
            Enum.TryParse(task.Type, out ServerTaskTypeDto taskType);
            Enum.TryParse(task.DataB, out ServerTaskDiffGramTypeDto diffGramType);
            return new ServerTaskDto
            {
                SequenceNumber = task.SequenceNumber,
                TaskType = taskType,
                TaskDiffGramType = diffGramType,
                TaskXml = task.DataA,
                Details = task.StatusDetails,
                Status = task.TaskStatus.ToString(CultureInfo.InvariantCulture),
            };
        }

        /// <summary>
        /// A task row as stored: its sequence number (the row id), type, decrypted data, start
        /// time, status details and status.
        /// </summary>
        internal sealed class RawServerTask
        {
            public long SequenceNumber { get; set; }

            public string Type { get; set; }

            public string DataA { get; set; }

            public string DataB { get; set; }

            public DateTime StartTime { get; set; }

            public string StatusDetails { get; set; }

            public int TaskStatus { get; set; }
        }
    }
}

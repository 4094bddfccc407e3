/*
 * Web API form of a server task, holding the sequence number, task type, diff-gram type, task XML,
 * progress, details and status. The parameterless constructor leaves every field at its default;
 * the other copies all seven from a ServerTaskDto and throws on null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class TaskModel
    {
        public TaskModel()
        {
        }

        public TaskModel(ServerTaskDto serverTaskDto)
        {
            if (serverTaskDto == null)
            {
                throw new ArgumentNullException(nameof(serverTaskDto));
            }
            Details = serverTaskDto.Details;
            PercentCompleted = serverTaskDto.PercentCompleted;
            SequenceNumber = serverTaskDto.SequenceNumber;
            Status = serverTaskDto.Status;
            TaskDiffGramType = serverTaskDto.TaskDiffGramType;
            TaskType = serverTaskDto.TaskType;
            TaskXml = serverTaskDto.TaskXml;
        }

        public long SequenceNumber { get; set; }
        /// <summary>
        /// EnumDataType rejects a number that is not a defined member, which deserialization could
        /// otherwise put into the enum.
        /// </summary>
        [EnumDataType(typeof(ServerTaskTypeDto))]
        public ServerTaskTypeDto TaskType { get; set; }
        [EnumDataType(typeof(ServerTaskDiffGramTypeDto))]
        public ServerTaskDiffGramTypeDto TaskDiffGramType { get; set; }
        /// <summary>
        /// Required rejects a null or empty string, so a model copied from a DTO with empty TaskXml
        /// fails validation.
        /// </summary>
        [Required]
        public string TaskXml { get; set; }
        /// <summary>
        /// A plain int with no range check, so values outside 0 to 100 pass.
        /// </summary>
        public int PercentCompleted { get; set; }
        public string Details { get; set; }
        public string Status { get; set; }
    }
}

using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    /// <summary>
    /// The wire form of <see cref="EvidenceLockOnOldRecorderCommand2"/>, an evidence lock on one
    /// track of a device; ServerVersion travels as a string and Operation as the model enum of
    /// <see cref="EvidenceLockOnOldRecorderModel"/>.
    /// </summary>
    public class EvidenceLockOnOldRecorder2Model : CommandModelBase
    {
        /// <summary>
        /// Must be parseable by the Version constructor, for example "1.2.3", or ToCommand throws.
        /// </summary>
        [Required]
        public string ServerVersion { get; set; }
        [Required]
        public EvidenceLockOnOldRecorderModel.EvidenceLockOperationModel Operation { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDMarkedData { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDDevice { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDTrack { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }

        public static EvidenceLockOnOldRecorder2Model FromCommand(EvidenceLockOnOldRecorderCommand2 command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            return new EvidenceLockOnOldRecorder2Model()
            {
                ServerVersion = command.ServerVersion.ToString(),
                Operation = EvidenceLockOnOldRecorderModel.ToModel(command.Operation),
                IDMarkedData = command.IDMarkedData,
                IDDevice = command.IDDevice,
                IDTrack = command.IDTrack,
                StartTime = command.StartTime,
                EndTime = command.EndTime
            };
        }

        public EvidenceLockOnOldRecorderCommand2 ToCommand()
        {
            return new EvidenceLockOnOldRecorderCommand2
            {
                ServerVersion = new Version(ServerVersion),
                Operation = EvidenceLockOnOldRecorderModel.ToOperation(Operation),
                IDMarkedData = IDMarkedData,
                IDDevice = IDDevice,
                IDTrack = IDTrack,
                StartTime = StartTime,
                EndTime = EndTime
            };
        }
    }
}

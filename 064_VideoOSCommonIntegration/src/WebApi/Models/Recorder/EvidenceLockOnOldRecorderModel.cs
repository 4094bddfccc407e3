/*
 * Request model for an evidence lock operation, with the operation, the ids it applies to, a time
 * span and track flags. FromCommand and ToCommand convert between this model and
 * EvidenceLockOnOldRecorderCommand. ServerVersion becomes a string on the way in and is parsed
 * back on the way out, and the operation enum is mapped through ToModel and ToOperation. Neither
 * direction touches the inherited CallContext or Token.
 */
using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Command;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class EvidenceLockOnOldRecorderModel : CommandModelBase
    {
        [Required]
        public string ServerVersion { get; set; }
        [Required]
        public EvidenceLockOperationModel Operation { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDMarkedData { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDDevice { get; set; }
        [RequiredNonemptyGuid]
        public Guid IDEdgeTrack { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool UseDeviceTrack { get; set; }
        public bool UseEdgeTrack { get; set; }

        /// <summary>
        /// The model it returns leaves CallContext and Token at their defaults, so a caller sets
        /// them before sending. command.ServerVersion must be non-null, because ToString is called
        /// on it.
        /// </summary>
        public static EvidenceLockOnOldRecorderModel FromCommand(EvidenceLockOnOldRecorderCommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            return new EvidenceLockOnOldRecorderModel()
            {
                ServerVersion = command.ServerVersion.ToString(),
                Operation = ToModel(command.Operation),
                IDMarkedData = command.IDMarkedData,
                IDDevice = command.IDDevice,
                IDEdgeTrack = command.IDEdgeTrack,
                StartTime = command.StartTime,
                EndTime = command.EndTime,
                UseDeviceTrack = command.UseDeviceTrack,
                UseEdgeTrack = command.UseEdgeTrack
            };
        }

        public EvidenceLockOnOldRecorderCommand ToCommand()
        {
            return new EvidenceLockOnOldRecorderCommand
            {
                ServerVersion = new Version(ServerVersion),
                Operation = ToOperation(Operation),
                IDMarkedData = IDMarkedData,
                IDDevice = IDDevice,
                IDEdgeTrack = IDEdgeTrack,
                StartTime = StartTime,
                EndTime = EndTime,
                UseDeviceTrack = UseDeviceTrack,
                UseEdgeTrack = UseEdgeTrack
            };
        }

        /// <summary>
        /// Maps by name, not by numeric value, so the two enums may differ in numbering. A value
        /// outside Add, Edit and Delete, such as (EvidenceLockOperationModel)3, throws
        /// NotSupportedException.
        /// </summary>
        internal static EvidenceLockOperation ToOperation(EvidenceLockOperationModel value)
        {
            switch (value)
            {
                case EvidenceLockOperationModel.Add:
                    return EvidenceLockOperation.Add;
                case EvidenceLockOperationModel.Edit:
                    return EvidenceLockOperation.Edit;
                case EvidenceLockOperationModel.Delete:
                    return EvidenceLockOperation.Delete;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Inverse of ToOperation, with the same rule: only Add, Edit and Delete map, and any other
        /// value throws NotSupportedException.
        /// </summary>
        internal static EvidenceLockOperationModel ToModel(EvidenceLockOperation value)
        {
            switch (value)
            {
                case EvidenceLockOperation.Add:
                    return EvidenceLockOperationModel.Add;
                case EvidenceLockOperation.Edit:
                    return EvidenceLockOperationModel.Edit;
                case EvidenceLockOperation.Delete:
                    return EvidenceLockOperationModel.Delete;
                default:
                    throw new NotSupportedException();
            }
        }

        public enum EvidenceLockOperationModel
        {
            Add,
            Edit,
            Delete
        }
    }
}

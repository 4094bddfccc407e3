using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls.Wizards.FirmwareUpdate.Model
{
    /// <summary>
    /// The firmware update of one hardware with a firmware file (uploaded once as FirmwareFileId). A virtual operation stands for hardware that shares its physical
    /// device with the parent operation: it is not run itself, the parent's progress and result are reported for it.
    /// </summary>
    public class FirmwareUpdateOperation
    {
        private FirmwareUpdateOperation()
        {
            ChildOperations = new List<FirmwareUpdateOperation>();
        }

        public Guid HardwareId { get; private set; }

        public string Name { get; private set; }

        public string ModelName { get; private set; }

        public string Address { get; private set; }

        public string RecordingServerName { get; private set; }

        public Guid RecorderId { get; private set; }

        public string FirmwareFilePath { get; private set; }

        public string FirmwareFileId { get; set; }

        public string NewFirmwareVersion { get; set; }

        public FirmwareUpdateOperations Operations { get; private set; }

        public bool IsVirtual { get; private set; }

        public List<FirmwareUpdateOperation> ChildOperations { get; }

        public bool OperationSucceeded { get; set; }

        public static FirmwareUpdateOperation CreateFirmwareUpdateTask(Guid hardwareId, string name, string modelName, string address, string recordingServerName, Guid recorderId, string firmwareFilePath, string firmwareFileId, bool isVirtual, FirmwareUpdateOperation parentOperation)
        {
            var operation = new FirmwareUpdateOperation
            {
                HardwareId = hardwareId,
                Name = name,
                ModelName = modelName,
                Address = address,
                RecordingServerName = recordingServerName,
                RecorderId = recorderId,
                FirmwareFilePath = firmwareFilePath,
                FirmwareFileId = firmwareFileId,
                Operations = FirmwareUpdateOperations.FirmwareUpgrade,
                IsVirtual = isVirtual
            };
            if (isVirtual && parentOperation != null)
                parentOperation.ChildOperations.Add(operation);
            return operation;
        }
    }
}

using System;
using System.Collections.Generic;

namespace VideoOS.Administration.WpfControls.Wizards.ChangeHardwarePassword
{
    /// <summary>
    /// The change of one hardware's password. A virtual operation stands for hardware that shares its physical
    /// device with the parent operation: it is not run itself, the parent's progress and result are reported for it.
    /// </summary>
    public class ChangeHardwarePasswordOperation
    {
        private ChangeHardwarePasswordOperation()
        {
            ChildOperations = new List<ChangeHardwarePasswordOperation>();
        }

        public Guid HardwareId { get; private set; }

        public string ModelName { get; private set; }

        public string Address { get; private set; }

        public string RecordingServer { get; private set; }

        public string NewPassword { get; private set; }

        public ChangeHardwarePasswordOperations Operations { get; private set; }

        public bool IsVirtual { get; private set; }

        public List<ChangeHardwarePasswordOperation> ChildOperations { get; }

        public bool OperationSucceeded { get; set; }

        public static ChangeHardwarePasswordOperation CreateChangeHardwarePasswordTask(Guid hardwareId, string modelName, string address, string recordingServer, string newPassword, bool isVirtual, ChangeHardwarePasswordOperation parentOperation)
        {
            var operation = new ChangeHardwarePasswordOperation
            {
                HardwareId = hardwareId,
                ModelName = modelName,
                Address = address,
                RecordingServer = recordingServer,
                NewPassword = newPassword,
                Operations = ChangeHardwarePasswordOperations.ChangeHardwarePassword,
                IsVirtual = isVirtual
            };
            if (isVirtual && parentOperation != null)
                parentOperation.ChildOperations.Add(operation);
            return operation;
        }
    }
}

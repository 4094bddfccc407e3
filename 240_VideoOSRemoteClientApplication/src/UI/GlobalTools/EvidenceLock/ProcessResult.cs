/*
 * Carries the outcome of one evidence lock operation: the operation type, an overall result that
 * starts as Success and can be changed, and the per-device results.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.EvidenceLock
{
    public class ProcessResult
    {
        public ResultType Result { get; set; }
        public OperationType Operation { get; set; }
        public IEnumerable<DeviceResult> DeviceResults { get; private set; }

        public ProcessResult(OperationType operationType, IEnumerable<DeviceResult> deviceResults)
        {
            Operation = operationType;
            Result = ResultType.Success;
            // The results are copied into a new list, so later changes to the caller's sequence do
            // not alter this object.
            DeviceResults = new List<DeviceResult>(deviceResults);
        }
    }
}

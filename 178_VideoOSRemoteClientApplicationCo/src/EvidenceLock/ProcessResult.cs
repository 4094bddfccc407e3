using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// A class providing a result for the Create, Update or Delete process.
    /// </summary>
    public class ProcessResult
    {
        /// <summary>
        /// Gets or sets a value indicating whether the operation was successful for all devices.
        /// </summary>
        public ResultType Result { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this is a Create, Update or Delete operation.
        /// </summary>
        public OperationType Operation { get; set; }

        /// <summary>
        /// Gets the individual results per device.
        /// </summary>
        public IEnumerable<DeviceResult> DeviceResults { get; private set; }

        /// <summary>
        /// Creates a new instance of the <see cref="ProcessResult" /> class.
        /// </summary>
        /// <param name="operationType">Type of the operation.</param>
        /// <param name="deviceResults">The device results.</param>
        internal ProcessResult(OperationType operationType, IEnumerable<DeviceResult> deviceResults)
        {
            // Default to success.
            Operation = operationType;
            // Result is not derived from DeviceResults. It stays Success until a caller assigns
            // another value.
            Result = ResultType.Success;
            // The results are copied into a new list, so later changes to the caller's sequence do
            // not alter them. A null sequence throws ArgumentNullException.
            DeviceResults = new List<DeviceResult>(deviceResults);
        }
    }
}

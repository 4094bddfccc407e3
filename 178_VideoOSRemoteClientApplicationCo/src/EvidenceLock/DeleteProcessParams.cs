using System.Collections.Generic;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// A class defining the operation process parameters for the DeleteMarkedData operation.
    /// </summary>
    public class DeleteProcessParams : ProcessParams
    {
        /// <summary>
        /// Creates a new instance of the <see cref="DeleteProcessParams" /> class.
        /// </summary>
        /// <param name="markedDataRecords">A collection of <see cref="MarkedData" />s to delete.</param>
        internal DeleteProcessParams(IEnumerable<MarkedData> markedDataRecords)
        {
            // The sequence is kept by reference, unlike the device ids of the create and update
            // params. A lazy query is re-run on every enumeration, and changes to the caller's
            // collection show through.
            MarkedDataRecords = markedDataRecords;
        }

        /// <summary>
        /// Gets the collection of <see cref="MarkedData" />s to delete.
        /// </summary>
        public IEnumerable<MarkedData> MarkedDataRecords { get; private set; }

        /// <summary>
        /// Gets the <see cref="OperationType"/> to which these <see cref="ProcessParams"/> are related.
        /// </summary>
        public override OperationType OperationType
        {
            // Fixed for this type, so code can branch on OperationType without a type check.
            get { return OperationType.Delete; }
        }
    }
}

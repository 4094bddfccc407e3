namespace VideoOS.Common.Integration
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Thrown when the server fails succeed in an operation.
    /// </summary>
    [DataContract]
    public class RecordingServerOperationFailedFault
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RecordingServerOperationFailedFault"/> class.
        /// </summary>
        public RecordingServerOperationFailedFault()
        {
        }
    }
}

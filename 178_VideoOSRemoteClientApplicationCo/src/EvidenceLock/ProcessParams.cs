namespace VideoOS.RemoteClient.Application.Components.EvidenceLock
{
    /// <summary>
    /// Base class defining the common operation process parameters.
    /// </summary>
    public abstract class ProcessParams
    {
        /// <summary>
        /// The <see cref="OperationType" /> to which these <see cref="ProcessParams" /> are related.
        /// </summary>
        public abstract OperationType OperationType { get; }
    }
}

namespace VideoOS.UI.Common.Data.SequenceRetriever
{
    /// <summary>
    /// Sequence direction.
    /// </summary>
    public enum SequenceDirection
    {
        /// <summary>
        /// Result of the first request for sequences
        /// </summary>
        Initial,

        /// <summary>
        /// Result of a request for sequences backwards in time
        /// </summary>
        Backward,

        /// <summary>
        /// Result of a request for sequences forwards in time
        /// </summary>
        Forward
    }
}

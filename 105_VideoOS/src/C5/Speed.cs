namespace C5
{
    /// <summary>
    /// The asymptotic speed of an operation.
    /// </summary>
    public enum Speed : short
    {
        /// <summary>
        /// The operation may not terminate.
        /// </summary>
        PotentiallyInfinite = 1,
        /// <summary>
        /// Linear time.
        /// </summary>
        Linear = 2,
        /// <summary>
        /// Logarithmic time.
        /// </summary>
        Log = 3,
        /// <summary>
        /// Constant time.
        /// </summary>
        Constant = 4
    }
}

namespace VideoOS.Transact.Server.Sources
{
    /// <summary>
    /// Interface for an object the next processing step can be set on.
    /// </summary>
    internal interface IFragmentSource
    {
        /// <summary>
        /// Sets the next processing step the new fragment should be sent to.
        /// </summary>
        /// <param name="nextProcessingStep">The next step to send data to.</param>
        void SetSink(IFragmentSink nextProcessingStep);
    }
}

namespace VideoOS.Platform.Messaging.Internal
{
    /// <summary>
    /// Static proxy for <see cref="IInProcessCommunicationService"/>.
    /// </summary>
    public static class InProcessCommunicationService
    {
        /// <summary>
        /// The <see cref="IInProcessCommunicationService"/> instance.
        /// </summary>
        public static IInProcessCommunicationService Instance { get; set; }
    }
}

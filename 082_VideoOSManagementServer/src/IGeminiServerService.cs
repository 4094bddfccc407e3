namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to server service.
    /// </summary>
    internal interface IGeminiServerService
    {
        /// <summary>
        /// Called when service should start and initialize.
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        void StartService(IGeminiRequestContext requestContext);

        /// <summary>
        /// Called when service should stop and do cleanup of all allocated resources
        /// </summary>
        /// <param name="requestContext">The user context.</param>
        void StopService(IGeminiRequestContext requestContext);
    }
}

namespace VideoOS.Common.Integration.ServiceController
{
    /// <summary>
    /// Shared installation settings for Client and server services
    /// </summary>
    public class SharedSettings
    {
        /// <summary>
        /// Management server service name
        /// </summary>
        public const string ServerServiceName = "VideoOS Management Server";

        /// <summary>
        /// Management server remoting object name
        /// </summary>
        public const string ServerRemotingObjectName = "ServerService.rem";

        /// <summary>
        /// Recorder service name
        /// </summary>
        public const string RecorderServiceName = "VideoOS Recording Server";

        /// <summary>
        /// Recorder remoting object name
        /// </summary>
        public const string RecorderRemotingObjectName = "RecorderService.rem";
    }
}

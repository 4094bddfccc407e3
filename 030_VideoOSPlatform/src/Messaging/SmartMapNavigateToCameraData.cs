using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapNavigateToCamera: the camera that a smart map centres on, and the window whose smart map does it.
    /// </summary>
    [Serializable]
    public class SmartMapNavigateToCameraData
    {
        public FQID Source { get; set; }

        /// <summary>
        /// The id of the window whose smart map handles the request.
        /// </summary>
        public Guid UniqueSmartMapIdentifier { get; set; }
    }
}

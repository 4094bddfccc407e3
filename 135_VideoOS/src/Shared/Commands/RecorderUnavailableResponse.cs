using System;
using VideoOS.Shared.CommandHandling;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// Class for response indicating that recorder is currently unavailable
    /// </summary>
    [Serializable]
    public class RecorderUnavailableResponse : Response
    {
        private Guid recorderId;

        /// <summary>
        /// Create response for unavailable recorder
        /// </summary>
        /// <param name="recorderId">Id of unavailable recorder</param>
        public RecorderUnavailableResponse(Guid recorderId)
        {
            this.recorderId = recorderId;
        }

        /// <summary>
        /// Id of unavailable recorder
        /// </summary>
        public Guid RecorderId
        {
            get { return recorderId; }
        }
    }
}

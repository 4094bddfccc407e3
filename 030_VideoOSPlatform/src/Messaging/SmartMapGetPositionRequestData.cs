using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapGetPositionRequest: the smart map whose position is asked for.
    /// </summary>
    [Serializable]
    public class SmartMapGetPositionRequestData
    {
        public FQID Window { get; set; }

        public int Index { get; set; }
    }
}

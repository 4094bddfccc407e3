using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapGoToLocationCommand: the smart map location that a smart map goes to.
    /// </summary>
    [Serializable]
    public class SmartMapGoToLocationCommandData
    {
        public FQID Window { get; set; }

        public int Index { get; set; }

        public FQID Location { get; set; }
    }
}

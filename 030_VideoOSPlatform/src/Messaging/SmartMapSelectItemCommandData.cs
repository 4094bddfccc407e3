using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapSelectItemCommand: the item that a smart map goes to and selects.
    /// </summary>
    [Serializable]
    public class SmartMapSelectItemCommandData
    {
        public FQID Window { get; set; }

        public int Index { get; set; }

        public FQID Item { get; set; }
    }
}

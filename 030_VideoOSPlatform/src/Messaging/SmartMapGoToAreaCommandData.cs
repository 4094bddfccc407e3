using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapGoToAreaCommand: the area (WGS84 degrees) that a smart map shows.
    /// </summary>
    [Serializable]
    public class SmartMapGoToAreaCommandData
    {
        public FQID Window { get; set; }

        public int Index { get; set; }

        public double UpperLeftLatitude { get; set; }

        public double UpperLeftLongitude { get; set; }

        public double LowerRightLatitude { get; set; }

        public double LowerRightLongitude { get; set; }
    }
}

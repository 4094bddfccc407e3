using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapPositionChangedIndication (and of the answer to SmartMapGetPositionRequest): the area (WGS84 degrees) that a smart map shows, its center, its zoom as a fraction from 0 (the widest scale) to 1, and the map's window and position in it.
    /// </summary>
    [Serializable]
    public class SmartMapPositionData
    {
        public double UpperLeftLatitude { get; set; }

        public double UpperLeftLongitude { get; set; }

        public double LowerRightLatitude { get; set; }

        public double LowerRightLongitude { get; set; }

        public double CenterLatitude { get; set; }

        public double CenterLongitude { get; set; }

        public double ZoomLevel { get; set; }

        public int Index { get; set; }

        public FQID Window { get; set; }
    }
}

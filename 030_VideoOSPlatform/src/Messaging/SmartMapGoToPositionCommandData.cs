using System;

namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// The data of MessageId.SmartClient.SmartMapGoToPositionCommand: the position (WGS84 degrees) that a smart map centres on, and its zoom as a fraction from 0 (the widest scale) to 1.
    /// </summary>
    [Serializable]
    public class SmartMapGoToPositionCommandData
    {
        public FQID Window { get; set; }

        public int Index { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public double ZoomLevel { get; set; }
    }
}

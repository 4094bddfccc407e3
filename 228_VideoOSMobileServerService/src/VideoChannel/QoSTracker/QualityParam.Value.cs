namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    /// <summary>
    /// One quality parameter of a stream (JPEG quality, frame rate, resampling factor) that the QoS
    /// tracker moves between its minimum and maximum.
    /// </summary>
    public class QualityParam : IQualityParam
    {
        public double CurrentValue { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        public bool IsMaxValueReached => CurrentValue >= MaxValue;

        public bool IsMinValueReached => CurrentValue <= MinValue;
    }
}

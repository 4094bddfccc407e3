using System;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    /// <summary>
    /// The resampling quality value of a stream and the picture size factor it stands for: with basic
    /// resampling the value is a ResamplingLevel (eighth, quarter, half or the original size), with
    /// floating point resampling it is the factor itself. The tag sent with each frame for a value
    /// other than the original's (Constants.DEFAULT_RESAMPLING_TAG) is a client wire value that stands
    /// nowhere in the tree, so the original's tag is sent; the frame's destination size tells the
    /// real size.
    /// </summary>
    internal class ResamplingTagWrapper : Constants
    {
        private readonly bool _floatingPoint;

        public ResamplingTagWrapper(bool floatingPoint, bool requireDownsampling)
        {
            _floatingPoint = floatingPoint;
            MaxValue = OriginalValue;
            MinValue = GetQoSValue(GetFactor(DEFAULT_LOWEST_RESAMPLING_LEVEL));
        }

        public double OriginalValue => _floatingPoint ? DEFAULT_RESAMPLING_FACTOR : (double)DEFAULT_RESAMPLING_LEVEL;

        public double MaxValue { get; }

        public double MinValue { get; }

        public StepType StepType => _floatingPoint ? StepType.Percentage : StepType.Inceremtal;

        private static double GetFactor(ResamplingLevel level)
        {
            return Math.Pow(2, level - DEFAULT_RESAMPLING_LEVEL);
        }

        /// <summary>
        /// The picture size factor of a quality value.
        /// </summary>
        public double GetRealValue(double qosValue)
        {
            return _floatingPoint ? qosValue : GetFactor((ResamplingLevel)(int)Math.Round(qosValue));
        }

        /// <summary>
        /// The quality value of a picture size factor: the largest level that is not bigger.
        /// </summary>
        public double GetQoSValue(double realValue)
        {
            if (_floatingPoint)
                return realValue;
            var level = (int)DEFAULT_RESAMPLING_LEVEL + (int)Math.Floor(Math.Log(realValue, 2) + 1e-9);
            return Math.Max((int)ResamplingLevel.rlEighth, Math.Min((int)DEFAULT_RESAMPLING_LEVEL, level));
        }

        public uint GetResamplingTag(double qosValue)
        {
            return DEFAULT_RESAMPLING_TAG;
        }
    }
}

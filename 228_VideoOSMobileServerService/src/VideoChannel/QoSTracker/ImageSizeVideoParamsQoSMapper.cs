/*
 * Maps a resampling quality value to an image size scaled from the last seen source size, and caps
 * that quality value so the scaled image fits inside a size limit. Accept stores a new source size
 * when it differs from the current scaled size, refreshes the cap, and hands back the rescaled
 * size. GetCurrent turns the quality parameter's current value, or the wrapper's original value
 * when there is no parameter, into a real factor through the wrapper. SetLimit and Accept both
 * write the cap to QualityParam.MaxValue.
 */
using System.Drawing;

namespace VideoOS.Mobile.Server.Service.VideoChannel.QoSTracker
{
    class ImageSizeVideoParamsQoSMapper
    {
        private Size _originalSize = new Size();
        private Size _limitSize = new Size();

        private readonly QualityParam _qualityParam;
        private readonly IQoSMethodName _qosMethodName;
        private readonly ResamplingTagWrapper _rtWrapper;

        private readonly double _originalValue = 1.0;

        public ImageSizeVideoParamsQoSMapper(IQoSMethodName qosMethod, QualityParam qualityParam, ResamplingTagWrapper rtWrapper)
        {
            _qosMethodName = qosMethod;
            _qualityParam = qualityParam;
            _originalValue = rtWrapper.OriginalValue;
            _rtWrapper = rtWrapper;
        }

        /// <summary>
        /// Compares the incoming size with the current scaled size, not with the stored source
        /// size. For a 1280x720 source at factor 0.5, the current size is 640x360, so an incoming
        /// 1280x720 becomes the new source, revisedParam becomes 640x360, and the result is false.
        /// </summary>
        public bool Accept(Size param, ref Size revisedParam)
        {
            var retVal = true;
            revisedParam = param;

            Size size = GetCurrent();
            // A change in either height or width updates the stored original size.
            if (size.Height != param.Height || size.Width != param.Width)
            {
                _originalSize = param;
                
                if (_qualityParam != null)
                {
                    SetResamplingFactor();
                    revisedParam = GetValue(_rtWrapper.GetRealValue(_qualityParam.CurrentValue));
                    // Without a quality parameter, the size is stored but passes through unchanged
                    // and true is returned.
                    retVal = false;
                }
            }

            return retVal;
        }

        public Size GetCurrent()
        {
            var currentValue = _rtWrapper.OriginalValue;
            if (_qualityParam != null)
            {
                currentValue = _qualityParam.CurrentValue;
            }

            currentValue = _rtWrapper.GetRealValue(currentValue);
            return GetValue(currentValue);
        }

        private Size GetValue(double currentResamplingFactor)
        {
            // Adding 0.5 before truncating rounds halves up: at factor 0.5, a height of 721 gives
            // 360.5 + 0.5 = 361.
            return new Size
            {
                Height = (int)((_originalSize.Height * currentResamplingFactor) + 0.5),
                Width = (int)((_originalSize.Width * currentResamplingFactor) + 0.5)
            };
        }

        public void SetLimit(Size imageSize)
        {
            _limitSize = imageSize;
            SetResamplingFactor();
        }

        private void SetResamplingFactor()
        {
            if (_qualityParam != null)
            {
                double maxValue;
                // A zero in either limit dimension means no limit. A source that already fits
                // inside the limit gets the wrapper's full maximum.
                if (_limitSize.Height == 0 || _limitSize.Width == 0 || (_originalSize.Height <= _limitSize.Height && _originalSize.Width <= _limitSize.Width))
                {
                    maxValue = _rtWrapper.MaxValue;
                }
                else
                {
                    var originalValue = _rtWrapper.GetRealValue(_originalValue);
                    // For a 1920x1080 source, a 640x480 limit and a real original value of 1.0,
                    // widthCoef is 0.333 and heightCoef is 0.444. The smaller one, width here, is
                    // converted back through GetQoSValue so both dimensions fit.
                    var widthCoef = (double)_limitSize.Width / (_originalSize.Width * originalValue);
                    var heightCoef = (double)_limitSize.Height / (_originalSize.Height * originalValue);

                    if (heightCoef > widthCoef)
                    {
                        maxValue = _rtWrapper.GetQoSValue(widthCoef * originalValue);
                    }
                    else
                    {
                        maxValue = _rtWrapper.GetQoSValue(heightCoef * originalValue);
                    }
                }
                _qualityParam.MaxValue = maxValue;
            }

        }
    }
}

/*
 * Result of a search hit: the sample time, a motion mask that the handler fills with '0', and the
 * motion areas found there.
 */
using System;

namespace VideoOS.Recorder
{
    sealed class SmartSearchResult
    {
        public DateTime ImageTime { get; private set;}
        public ImageMask MotionMask { get; private set; }
        public MotionAreas MotionAreas { get; private set; }
       
        public SmartSearchResult(DateTime imageTime, ImageMask motionMask, MotionAreas motionAreas)
        {
            ImageTime = imageTime;
            MotionMask = motionMask;
            MotionAreas = motionAreas;
        }
    }
}

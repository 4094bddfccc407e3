/*
 * Input for one smart motion search: device, a time range whose order sets the direction,
 * sensitivity, step interval, optional search mask, initial-motion skipping and result mask size.
 */
using System;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    // Classes to handle smart motion search

    // Input parameter
    sealed class SmartSearchParams
    {
        public Guid deviceId;
        public DateTime searchBeginTime;
        public DateTime searchEndTime;
        public int sensitivity;
        public TimeDuration searchInterval;
        public ImageMask searchMask;
        public bool ignoreInitialMotion;
        public Size resultMotionMaskSize;
    }
}

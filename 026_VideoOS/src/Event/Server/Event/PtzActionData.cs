using System;
using VideoOS.Platform;

namespace VideoOS.Event.Server.Event
{
    /// <summary>
    /// One preset move: the preset to activate and how long after the rule fires to do it.
    /// </summary>
    public class PtzActionData
    {
        private TimeSpan _delay;
        private FQID _ptzPreset;

        public PtzActionData(FQID ptzPreset, TimeSpan delay)
        {
            _ptzPreset = ptzPreset;
            _delay = delay;
        }
        public FQID PtzPreset { get { return _ptzPreset; } }
        public TimeSpan Delay { get { return _delay; } }
    }
}

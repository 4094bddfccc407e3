/*
 * Carries the loop checkbox's new checked state to OnLoopSequenceChanged subscribers; the value is
 * fixed at construction and read-only afterwards.
 */
using System;

namespace VideoOS.UI.PlaybackTimeControl
{
    public class LoopSequenceEventArgs : EventArgs
    {
        private bool _loopSequence;

        public bool LoopSequence
        {
            get
            {
                return _loopSequence;
            }
        }

        public LoopSequenceEventArgs(bool loopSequenceCheckState)
        {
            _loopSequence = loopSequenceCheckState;
        }
    }
}

/*
 * Carries the slide type and the selected slide, possibly null, that SlideListControl passes with
 * its SlideSelected event.
 */
using System;

namespace VideoOS.UI.Common.WPF.VideoText
{
    internal class SlideSelectedEventArgs : EventArgs
    {
        public SlideType SlideType { get; private set; }

        public SlideViewModel Slide { get; private set; }

        public SlideSelectedEventArgs(SlideType type, SlideViewModel slide)
        {
            SlideType = type;
            Slide = slide;
        }
    }
}

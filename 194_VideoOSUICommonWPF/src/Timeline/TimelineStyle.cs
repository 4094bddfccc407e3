/*
 * Holds string keys for timeline legend states and the timelines background brush, fixed as static
 * readonly fields when the type initializes.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Timeline
{
    public static class TimelineStyle
    {
        public static readonly string LegendNormal = "ImgTimelineLegendNormal";
        public static readonly string LegendHover = "ImgTimelineLegendHover";
        public static readonly string LegendClose = "ImgTimelineLegendClose";
        public static readonly string TimelinesBackgroundBrush = "TimelineTimelinesBackgroundBrush";
    }
}

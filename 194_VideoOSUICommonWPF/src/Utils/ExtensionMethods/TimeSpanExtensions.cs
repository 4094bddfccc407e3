using System;

namespace VideoOS.UI.Common.WPF.Utils.ExtensionMethods
{
    /// <summary>
    /// Rounds time spans to whole units.
    /// </summary>
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// The span rounded to whole seconds, down, up or to the nearest (4.5 s gives 5 s).
        /// </summary>
        public static TimeSpan RoundToSecond(this TimeSpan timeSpan, TimeSpanUnitRounding rounding)
        {
            double seconds = timeSpan.TotalSeconds;
            double rounded = rounding == TimeSpanUnitRounding.Ceiling ? Math.Ceiling(seconds)
                : rounding == TimeSpanUnitRounding.Nearest ? Math.Round(seconds, MidpointRounding.AwayFromZero)
                : Math.Floor(seconds);
            return TimeSpan.FromSeconds(rounded);
        }
    }
}

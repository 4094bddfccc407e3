/*
 * Defines the mask colors: twelve Guid keys and a Colors table that maps every key to a localized
 * name from Strings and a WPF Color. The table feeds ColorBuckets.GetColorBuckets, whose color
 * list ColorBucketResolver scans for the closest match to a detected mask color. Keys are created
 * before the table because static initializers run in declaration order on first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for mask.
    /// </summary>
    public static class MaskColors
    {
        /// <summary>
        /// Every key must be distinct, since the dictionary initializer calls Add and a repeated
        /// key throws during type initialization.
        /// </summary>
        public static readonly Guid Black =
            new Guid("{F286AB9D-FBF4-4CB2-9248-49AB062B97AE}");

        public static readonly Guid Beige =
            new Guid("{7BE9E810-18DF-4FCB-9106-63DC58AA8863}");

        /// <summary>
        /// Brown's table color is the explicit opaque ARGB 255, 153, 102, 51.
        /// </summary>
        public static readonly Guid Brown =
            new Guid("{223CC881-6E71-4893-8D6C-2ADB15A34302}");

        public static readonly Guid White =
            new Guid("{80167CF5-E7E1-4D92-A8A7-638DB4E91252}");

        public static readonly Guid Gray =
            new Guid("{F403BCA4-47FF-4F11-B312-ED1D2BE40F53}");

        /// <summary>
        /// Green is WPF (0, 128, 0). Detected (40, 110, 40) scores about 96 against it, 162 against
        /// Brown and 200 against Gray, so Green wins.
        /// </summary>
        public static readonly Guid Green =
            new Guid("{D2A26511-73C4-4B07-8A8B-5266114DF362}");

        public static readonly Guid Red =
            new Guid("{074D3B6E-99C2-4D16-A5E4-3CAF5B794BB8}");

        public static readonly Guid Blue =
            new Guid("{4355B4CF-9606-4224-8329-675A652453DF}");

        public static readonly Guid Yellow =
            new Guid("{05CD0970-313C-46E1-BCA8-46984946162D}");

        public static readonly Guid Orange =
            new Guid("{08886522-465B-452C-B5A1-A59501763F3A}");

        public static readonly Guid Purple =
            new Guid("{D939DA9B-CDD8-4CC3-9CF9-7E9597D8973F}");

        /// <summary>
        /// Pink is the last key. Keep Colors below all key fields, or it would be built from
        /// Guid.Empty keys and fail on the duplicate.
        /// </summary>
        public static readonly Guid Pink =
            new Guid("{3E445B19-CF3A-44B2-8302-1E0040454F60}");

        /// <summary>
        /// Contains all the colors and their name and corresponding <see cref="Color"/>.
        /// The key is the GUID used to identify the color, the tuple contains the
        /// user-friendly name of the color and the <see cref="Color"/> representing the value.
        /// </summary>
        public static readonly Dictionary<Guid, (string name, Color color)> Colors =
            new Dictionary<Guid, (string name, Color color)>
            {
                {Black, (Strings.Black, System.Windows.Media.Colors.Black)},
                {Beige, (Strings.Beige, System.Windows.Media.Colors.Beige)},
                {Brown, (Strings.Brown, Color.FromArgb(255, 153, 102, 51))},
                {White, (Strings.White, System.Windows.Media.Colors.White)},
                {Gray, (Strings.Gray, System.Windows.Media.Colors.Gray)},
                {Green, (Strings.Green, System.Windows.Media.Colors.Green)},
                {Red, (Strings.Red, System.Windows.Media.Colors.Red)},
                {Blue, (Strings.Blue, System.Windows.Media.Colors.Blue)},
                {Yellow, (Strings.Yellow, System.Windows.Media.Colors.Yellow)},
                {Orange, (Strings.Orange, System.Windows.Media.Colors.Orange)},
                {Purple, (Strings.Purple, System.Windows.Media.Colors.Purple)},
                {Pink, (Strings.Pink, System.Windows.Media.Colors.Pink)}
            };
    }
}

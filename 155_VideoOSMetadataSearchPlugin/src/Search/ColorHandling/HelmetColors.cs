/*
 * Declares the helmet colors: twelve Guid keys and a Colors table that maps each key to a
 * localized name from Strings and a WPF Color. ColorBuckets.GetColorBuckets turns the table's
 * values into the bucket list, and ColorBucketResolver picks the one nearest a detected color by
 * weighted RGB distance. The keys and table are initialized once, top to bottom, when the class is
 * first touched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for helmet.
    /// </summary>
    public static class HelmetColors
    {
        /// <summary>
        /// Each literal becomes a Guid during type initialization, so a typo would throw
        /// FormatException and leave the class unusable.
        /// </summary>
        public static readonly Guid Black =
            new Guid("{1285EBA7-B305-4E80-85F7-ED1165B4AE1C}");

        public static readonly Guid Beige =
            new Guid("{1E117553-C34A-4119-830B-CFD59FB76996}");

        /// <summary>
        /// Brown is the explicit opaque ARGB 255, 153, 102, 51 in the table, not a named WPF color.
        /// </summary>
        public static readonly Guid Brown =
            new Guid("{AB347CA1-7FBD-4A72-B7C7-6018D1064AD4}");

        public static readonly Guid White =
            new Guid("{7E21D2C1-D875-41CC-957F-F85F2464D26B}");

        public static readonly Guid Gray =
            new Guid("{AFBEA167-69A7-47C5-86D7-103786C84016}");

        public static readonly Guid Green =
            new Guid("{7176C646-51B7-433C-B71C-88CF3CD60986}");

        public static readonly Guid Red =
            new Guid("{5FD8A101-BB5A-4800-A08D-EF4A22828429}");

        /// <summary>
        /// With detected (60, 20, 200) the red mean 30 selects the low-red weights. Blue (0, 0,
        /// 255) scores about 134 and Purple (128, 0, 128) about 162, so Blue is returned.
        /// </summary>
        public static readonly Guid Blue =
            new Guid("{743E7457-5465-4296-9C60-7010E9C99FFE}");

        public static readonly Guid Yellow =
            new Guid("{788278BC-EED4-4FAB-B020-078FF7EC8C16}");

        public static readonly Guid Orange =
            new Guid("{22748802-41E6-4CA5-B92F-2227BFF93177}");

        public static readonly Guid Purple =
            new Guid("{598779B9-D9D9-430D-90CB-D8970607DBB4}");

        /// <summary>
        /// Pink is the last key, and all key fields must precede Colors. Moving the table up would
        /// add Guid.Empty twice, and Add would throw ArgumentException on the duplicate.
        /// </summary>
        public static readonly Guid Pink =
            new Guid("{23AFAFCD-85AA-4C46-8308-47934DB54800}");

        /// <summary>
        /// Contains all the helmet colors and their name and corresponding <see cref="Color"/>.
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

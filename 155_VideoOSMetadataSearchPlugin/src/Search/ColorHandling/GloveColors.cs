/*
 * Declares the glove colors: twelve Guid keys, each split over two lines, and a Colors table that
 * maps every key to a localized name from Strings and a WPF Color. The table has the shape
 * ColorBuckets.GetColorBuckets expects, and it supplies the bucket colors that ColorBucketResolver
 * matches a detected color against. Keys and table are created once, in declaration order, when
 * the class is first used.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for gloves.
    /// </summary>
    public static class GloveColors
    {
        /// <summary>
        /// ColorBucketResolver replaces its best bucket only when a distance is strictly smaller.
        /// If two table colors lie at equal distance, the one enumerated first is returned.
        /// </summary>
        public static readonly Guid Black =
            new Guid("{EEBE169F-6FCD-48BD-9E95-6AA8BAA91CF3}");

        public static readonly Guid Beige =
            new Guid("{5C522668-B145-4BA2-9D80-A213FC7D8E65}");

        /// <summary>
        /// In the table Brown is the explicit opaque ARGB 255, 153, 102, 51 rather than a named WPF
        /// color, so editing it changes glove matching only.
        /// </summary>
        public static readonly Guid Brown =
            new Guid("{65751E2C-4A3A-4745-845C-3B8720BA8620}");

        public static readonly Guid White =
            new Guid("{25C9C417-04DD-48D5-93FE-0A27EB6A747D}");

        public static readonly Guid Gray =
            new Guid("{DBA64C7E-277B-40ED-BACD-C2CA59BFA821}");

        public static readonly Guid Green =
            new Guid("{93C70E2F-B4AC-4C8C-B951-C73F851822A5}");

        public static readonly Guid Red =
            new Guid("{005065B5-C439-47F4-9154-5371D33C0D8F}");

        /// <summary>
        /// Blue is WPF (0, 0, 255). A key missing from the table is simply never offered as a
        /// bucket, with no error.
        /// </summary>
        public static readonly Guid Blue =
            new Guid("{3E9C6B80-B2F8-4327-B8AB-54490EDD663A}");

        public static readonly Guid Yellow =
            new Guid("{B79BA3B2-0E6F-4E7B-8785-0246C52DCC81}");

        public static readonly Guid Orange =
            new Guid("{10C19BE2-1DBB-412C-9F2D-F37CA7F81F1B}");

        public static readonly Guid Purple =
            new Guid("{5F638CA7-AA27-4A7D-8B8D-9C43D9D6FFCE}");

        /// <summary>
        /// For example, detected (250, 250, 250) scores 15 against White but about 44 against
        /// Beige, whose blue of 220 costs most. All key fields must stay above Colors, or the table
        /// would read Guid.Empty keys.
        /// </summary>
        public static readonly Guid Pink =
            new Guid("{020F13B8-6104-4077-8E97-9CFF6C8A0CCB}");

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

/*
 * Defines the bottom-clothing colors a search can use: twelve Guid keys and a Colors table that
 * pairs each key with a localized name from Strings and a WPF Color. The table's type is the one
 * ColorBuckets.GetColorBuckets accepts, which yields its colors as the candidates
 * ColorBucketResolver compares a detected color against. Every key and the table are built once,
 * during static initialization.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for bottom clothing.
    /// </summary>
    public static class ClothingBottomColors
    {
        /// <summary>
        /// Each key is parsed from its literal once, so a malformed literal would throw
        /// FormatException during type initialization and make the whole class unusable.
        /// </summary>
        public static readonly Guid Black = new Guid("{545976D7-0D99-42FC-998A-BF8A27F5CEE9}");
        public static readonly Guid Beige = new Guid("{F1FCA0CB-0BF6-44D7-AB79-6B82A7B6E546}");
        /// <summary>
        /// In the table Brown is the explicit opaque ARGB 255, 153, 102, 51. A detected (150, 100,
        /// 50) scores about 6.7 against it in ColorBucketResolver, versus about 234 against Orange,
        /// so it resolves to Brown.
        /// </summary>
        public static readonly Guid Brown = new Guid("{28C5231A-01DC-46B3-B21C-D054FDACBF2C}");
        public static readonly Guid White= new Guid("{CF606095-CA4C-44CF-A3E5-89688B921F66}");
        public static readonly Guid Gray = new Guid("{25C50402-CD4F-41B7-9A63-F200A0238016}");
        public static readonly Guid Green = new Guid("{9443A0DF-D8CC-4AB2-B914-A02CF50D9AFD}");
        public static readonly Guid Red = new Guid("{5BC8B14A-6CF0-48C7-AF1A-6AC84B7C8A28}");
        public static readonly Guid Blue = new Guid("{A6F95FA7-DE4C-47E4-8F61-CA97432D5D99}");
        public static readonly Guid Yellow = new Guid("{7E8E4376-6F9C-4A7A-84EE-B82C84CED320}");
        public static readonly Guid Orange = new Guid("{45BFD94F-8062-488C-8D4D-CFC73B9314AE}");
        public static readonly Guid Purple = new Guid("{ED4902AE-40D9-4F98-BB4B-603B499B4356}");
        /// <summary>
        /// Pink is the last key, and all key fields must stay above Colors. Static initializers run
        /// in textual order, so a table built first would read Guid.Empty for every key and throw
        /// on its second Add.
        /// </summary>
        public static readonly Guid Pink = new Guid("{DE955D1D-5ED4-4AA9-8114-925384F34C75}");

        /// <summary>
        /// Contains all the bottom clothes colors and their name and corresponding <see cref="Color"/>.
        /// The key is the GUID used to identify the color, the tuple contains the
        /// user-friendly name of the color and the <see cref="Color"/> representing the value.
        /// </summary>
        public static readonly Dictionary<Guid, (string name, Color color)> Colors = new Dictionary<Guid, (string name, Color color)>
        {
            { Black, (Strings.Black, System.Windows.Media.Colors.Black) },
            { Beige, (Strings.Beige, System.Windows.Media.Colors.Beige) },
            { Brown, (Strings.Brown, Color.FromArgb(255,153,102,51)) },
            { White, (Strings.White, System.Windows.Media.Colors.White) },
            { Gray, (Strings.Gray, System.Windows.Media.Colors.Gray) },
            { Green, (Strings.Green, System.Windows.Media.Colors.Green) },
            { Red, (Strings.Red, System.Windows.Media.Colors.Red) },
            { Blue, (Strings.Blue, System.Windows.Media.Colors.Blue) },
            { Yellow, (Strings.Yellow, System.Windows.Media.Colors.Yellow) },
            { Orange, (Strings.Orange, System.Windows.Media.Colors.Orange) },
            { Purple, (Strings.Purple, System.Windows.Media.Colors.Purple) },
            { Pink, (Strings.Pink, System.Windows.Media.Colors.Pink) },
        };
    }
}

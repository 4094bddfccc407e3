/*
 * Lists the top-clothing colors: twelve Guid keys and a Colors table that maps each key to a
 * localized name from Strings and a WPF Color. Passing the table to ColorBuckets.GetColorBuckets
 * turns its colors into buckets for ColorBucketResolver. The names and colors match the
 * bottom-clothing set, but every key differs, so a key identifies both the color and the garment.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for top clothing.
    /// </summary>
    public static class ClothingTopColors
    {
        /// <summary>
        /// Guid parses these brace-less literals just like the braced ones elsewhere. Each key must
        /// stay unique, because the dictionary initializer calls Add and a duplicate throws
        /// ArgumentException during type initialization.
        /// </summary>
        public static readonly Guid Black = new Guid("44F50D69-2951-4A79-93D0-663B69E6E30A");
        public static readonly Guid Beige = new Guid("4B5474D0-696F-4A49-A36F-645B73AB79D5");
        public static readonly Guid Brown = new Guid("BB32A6E8-DB03-43F9-B536-BADC02B82954");
        public static readonly Guid White = new Guid("DA24A45D-1447-485A-A2A1-F8BCCC6ED8CD");
        public static readonly Guid Gray = new Guid("5FAD14B9-F686-4915-B94D-5A5390F18B6E");
        public static readonly Guid Green = new Guid("0CBD1358-262B-47A0-82BB-69B0AC4DE38B");
        /// <summary>
        /// For example, with detected (200, 30, 30) the red mean (255 + 200) / 2 truncates to 227,
        /// which selects the high-red weights 3, 4, 2. That scores about 120 against Red and 168
        /// against Brown, so Red wins.
        /// </summary>
        public static readonly Guid Red = new Guid("F52BFD6C-65DE-46B3-A131-1AACF0EC0D36");
        public static readonly Guid Blue = new Guid("E25547BC-A91C-4AB4-8E5C-3CA24C94338D");
        public static readonly Guid Yellow = new Guid("E4A42A9E-B4D2-4F7B-8989-D3996F15F784");
        public static readonly Guid Orange = new Guid("75A06B88-7FCB-48A0-825B-928C8235BE76");
        public static readonly Guid Purple = new Guid("6EE6630D-35EA-4C8C-83DA-16CE9E0EEA50");
        /// <summary>
        /// Pink is the last key, and the table below must follow all key fields because static
        /// initializers run top to bottom.
        /// </summary>
        public static readonly Guid Pink = new Guid("08E3E7F8-27EA-489B-99AC-B922B2323469");

        /// <summary>
        /// Contains all the colors and their name and corresponding <see cref="Color"/>.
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

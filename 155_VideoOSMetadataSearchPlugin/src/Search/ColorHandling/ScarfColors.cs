/*
 * Defines twelve scarf color choices, each with its own Guid, plus a lookup table that pairs each
 * Guid with a localized display name from the shared Strings resources and a WPF
 * System.Windows.Media.Color. Callers use one of the Guid fields as the key into Colors to get
 * both the label and the swatch color. The Guids differ from those in ShoeColors, so a scarf and a
 * shoe of the same color name never share an identifier.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    public static class ScarfColors
    {
        /// <summary>
        /// Each Guid is the stable key for its color, and each must stay unique, because the
        /// collection initializer below adds entries one by one and throws ArgumentException on a
        /// duplicate key.
        /// </summary>
        public static readonly Guid Black = new Guid("{87F702C4-2DD0-426E-92B8-BB790A4CBF9D}");
        public static readonly Guid Beige = new Guid("{126020E8-E663-48CC-942F-AED18B0F198A}");
        public static readonly Guid Brown = new Guid("{5A018EA0-1606-4437-A50B-E39F837566B0}");
        public static readonly Guid White = new Guid("{F0B86C43-171E-4A46-AC99-34DDFDD6F590}");
        public static readonly Guid Gray = new Guid("{A6E644E0-537B-4EE6-8315-7E122C8AAC45}");
        public static readonly Guid Green = new Guid("{4F5990CD-E69B-4B80-A373-9D317EDD118A}");
        public static readonly Guid Red = new Guid("{4EBF301B-29C1-448D-9DA7-33114B08B4E0}");
        public static readonly Guid Blue = new Guid("{11B1EAC0-0665-40FF-A7F3-3F35734342ED}");
        public static readonly Guid Yellow = new Guid("{2962E9F8-786E-4EC0-A31A-224DE634921D}");
        public static readonly Guid Orange = new Guid("{A909D1C8-98AD-4333-A7EA-DAE9D89EF93A}");
        public static readonly Guid Purple = new Guid("{D04EC209-7750-4C05-85C6-1871C0160E50}");
        public static readonly Guid Pink = new Guid("{19670001-288A-4F1F-9A8F-9B94CA6E2CFC}");
        
        /// <summary>
        /// Static initializers run in declaration order, so this table must stay below the Guid
        /// fields. If it were moved above them, every key would read as Guid.Empty and the second
        /// entry would throw on a duplicate key. Brown is built from explicit ARGB bytes: alpha 255
        /// (fully opaque), red 153, green 102, blue 51.
        /// </summary>
        public static readonly Dictionary<Guid, (string, Color)> Colors = new Dictionary<Guid, (string, Color)>
        {
            { Black, (Strings.Black, System.Windows.Media.Colors.Black) },
            { Beige, (Strings.Beige, System.Windows.Media.Colors.Beige) },
            { Brown, (Strings.Brown, Color.FromArgb(255, 153, 102, 51)) },
            { White, (Strings.White, System.Windows.Media.Colors.White) },
            { Gray, (Strings.Gray, System.Windows.Media.Colors.Gray) },
            { Green, (Strings.Green, System.Windows.Media.Colors.Green) },
            { Red, (Strings.Red, System.Windows.Media.Colors.Red) },
            { Blue, (Strings.Blue, System.Windows.Media.Colors.Blue) },
            { Yellow, (Strings.Yellow, System.Windows.Media.Colors.Yellow) },
            { Orange, (Strings.Orange, System.Windows.Media.Colors.Orange) },
            { Purple, (Strings.Purple, System.Windows.Media.Colors.Purple) },
            { Pink, (Strings.Pink, System.Windows.Media.Colors.Pink) }
        };
    }
}

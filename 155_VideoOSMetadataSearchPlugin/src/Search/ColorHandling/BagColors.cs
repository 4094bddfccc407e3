/*
 * Defines a fixed set of bag colors, each identified by a constant GUID. The Colors dictionary
 * maps every GUID to a display name from the Strings resources and a WPF Color used to draw it.
 * The GUID fields serve as stable keys, and Colors is the one lookup from a key to its name and
 * swatch.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    public static class BagColors
    {
        /// <summary>
        /// Each GUID below is a key into Colors, and the twelve fields match the twelve dictionary
        /// entries one to one.
        /// </summary>
        public static readonly Guid Black = new Guid("{B92D0690-F991-470C-A8E8-9B3867EBBF87}");
        public static readonly Guid Beige = new Guid("{C076F6A1-23C3-422C-AFD0-13F5D8D1C209}");
        public static readonly Guid Brown = new Guid("{721E3FAC-6CD4-42BE-B196-5D20D738873C}");
        public static readonly Guid White = new Guid("{D546F8C7-3430-4C97-B601-1AB647DB4797}");
        public static readonly Guid Gray = new Guid("{862EEED9-6F30-4FD2-A8F4-D0166825E3E4}");
        public static readonly Guid Green = new Guid("{1B64C960-FD6D-44A7-B3CB-736D37B7A75D}");
        public static readonly Guid Red = new Guid("{9C7DA12F-75FF-441A-9A8C-7730B62CF857}");
        public static readonly Guid Blue = new Guid("{8C543D4E-4C20-4935-BA8C-CB1CFA118C02}");
        public static readonly Guid Yellow = new Guid("{719C2D50-9866-44EA-AAE8-6636A998976E}");
        public static readonly Guid Orange = new Guid("{B3E890A4-6C44-4A92-A3C8-AA6E2E44624D}");
        public static readonly Guid Purple = new Guid("{EA2CB60F-CFB9-408C-A77E-7F48CA6FFBAD}");
        public static readonly Guid Pink = new Guid("{61857594-6C06-4CB8-BB4A-A2538246365A}");

        /// <summary>
        /// Static fields initialize in the order written, so this dictionary must stay below the
        /// GUID fields. Placed above them, every key would still be Guid.Empty, and the second Add
        /// would throw a duplicate-key ArgumentException during type initialization. Using the
        /// indexer with an unknown GUID throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<Guid, (string, Color)> Colors = new Dictionary<Guid, (string, Color)>
        {
            { Black, (Strings.Black, System.Windows.Media.Colors.Black) },
            { Beige, (Strings.Beige, System.Windows.Media.Colors.Beige) },
            { Brown, (Strings.Brown, System.Windows.Media.Color.FromArgb(255, 153, 102, 51)) },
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

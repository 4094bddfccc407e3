/*
 * Defines twelve shoe color choices, each with its own Guid, and a table that maps each Guid to a
 * localized name from Strings and a WPF Color used to draw it. A caller picks a Guid field and
 * looks it up in Colors to get both values at once. The Guids are separate from the ScarfColors
 * set, so the same color name has a different identifier here, and the two sets can be told apart
 * by key alone.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    public static class ShoeColors
    {
        /// <summary>
        /// These Guids are the keys of Colors and must stay distinct. A repeated value makes the
        /// dictionary initializer throw ArgumentException when the type first loads.
        /// </summary>
        public static readonly Guid Black = new Guid("{59CDAB3F-334E-4D24-91FE-51D06EECF7B1}");
        public static readonly Guid Beige = new Guid("{89B77EAF-6D0E-4917-BAEB-394DEB980D55}");
        public static readonly Guid Brown = new Guid("{C8345D3C-3295-414F-A737-1BB206B2DE98}");
        public static readonly Guid White = new Guid("{37B7B7C5-1E31-4F14-B949-4CB27CE29514}");
        public static readonly Guid Gray = new Guid("{6F7DE780-40EF-4AA1-B7D1-A87BC51CB675}");
        public static readonly Guid Green = new Guid("{3BCEF307-E88C-4236-A358-968959D23AFA}");
        public static readonly Guid Red = new Guid("{4D2CB550-64D6-4C79-AC5C-0D450C0F5FC3}");
        public static readonly Guid Blue = new Guid("{7F858CB8-E01D-4B6E-A462-1D3D9AA17B0F}");
        public static readonly Guid Yellow = new Guid("{D1782310-0243-4381-8E76-06E054EAF15C}");
        public static readonly Guid Orange = new Guid("{B4EDE5D3-2096-4206-8C1E-F78671F71F7E}");
        public static readonly Guid Purple = new Guid("{E9A7EA7D-CB5D-4B78-9680-6067D9163723}");
        public static readonly Guid Pink = new Guid("{CBA4B27C-4BAA-4AAC-9022-68070A2009A7}");

        /// <summary>
        /// This field must remain after the Guid fields, because static fields initialize top to
        /// bottom. Placed earlier, it would see every key as Guid.Empty and fail on the duplicate.
        /// Brown uses explicit bytes: alpha 255, red 153, green 102, blue 51.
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

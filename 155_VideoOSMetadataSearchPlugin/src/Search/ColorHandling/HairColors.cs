using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;
using VideoOS.Platform;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// Colors for hair.
    /// </summary>
    
    public static class HairColors
    {
        /// <summary>
        /// Hair uses its own, shorter set of six colors, and these GUIDs key its Colors table.
        /// </summary>
        public static readonly Guid Black = new Guid("{E3A6F707-CBFA-4DC9-AE8E-0AC66CC2AF0F}");
        /// <summary>
        /// Blond exists only in the hair palette; other palettes have no matching entry.
        /// </summary>
        public static readonly Guid Blond = new Guid("{7BBA62E0-10E0-41ED-A308-33215A605CFE}");
        public static readonly Guid Brown = new Guid("{15D22F86-63C8-49CB-B3DB-2F48D39753B3}");
        public static readonly Guid White = new Guid("{86D332CE-ADAB-41DF-A21F-259D974EC9B2}");
        public static readonly Guid Gray = new Guid("{752F7D6C-847B-4620-B909-975ACB4E1B64}");
        public static readonly Guid Red = new Guid("{EAA1AE9B-687B-410C-8F88-1EA0AC2104A6}");

        /// <summary>
        /// Contains all the colors and their name and corresponding <see cref="Color"/>.
        /// The key is the GUID used to identify the color, the tuple contains the
        /// user-friendly name of the color and the <see cref="Color"/> representing the value.
        /// </summary>
        public static readonly Dictionary<Guid, (string name, Color color)> Colors = new Dictionary<Guid, (string name, Color color)>
        {
            { Black, (Strings.Black, System.Windows.Media.Colors.Black) },
            { Blond, (Strings.Blond, Color.FromArgb(255,184,139,80)) },
            { Brown, (Strings.Brown, Color.FromArgb(255,153,102,51)) },
            { White, (Strings.White, System.Windows.Media.Colors.White) },
            { Gray, (Strings.Gray, System.Windows.Media.Colors.Gray) },
            { Red, (Strings.Red, System.Windows.Media.Colors.Red) },
        };
    }
}

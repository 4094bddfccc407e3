/*
 * Holds the hat colors: twelve Guid keys and a Colors table that pairs each key with a localized
 * name from Strings and a WPF Color. Handing the table to ColorBuckets.GetColorBuckets gives the
 * color list that ColorBucketResolver searches for the closest match to a detected hat color.
 * Everything is set up once, in textual order, on first use of the class.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.MetadataSearch.Common.Resources;

namespace VideoOS.MetadataSearch.Plugin.Search.ColorHandling
{
    /// <summary>
    /// The twelve names and colors match the other garment tables, but each key is specific to
    /// hats.
    /// </summary>
    public static class HatColors
    {
        /// <summary>
        /// With detected (60, 60, 60) the red mean 30 is below 128, so the low-red weights 2, 4, 3
        /// apply. Black scores 180 and Gray (128, 128, 128) scores 204, so Black wins.
        /// </summary>
        public static readonly Guid Black = new Guid("{001B552E-05AB-4A4F-A50B-C8C3DA0AE285}");
        public static readonly Guid Beige = new Guid("{0DB6F218-BD48-45F1-84EC-8C9893F2B638}");
        /// <summary>
        /// Brown's table color is ARGB 255, 153, 102, 51, stated explicitly rather than taken from
        /// a named WPF color.
        /// </summary>
        public static readonly Guid Brown = new Guid("{9EED686A-B9DB-477F-B445-37F92CF629A7}");
        public static readonly Guid White = new Guid("{46F05623-EEF6-488D-8CF1-935570057C97}");
        public static readonly Guid Gray = new Guid("{7AB8D1B0-0BC6-4522-8AE7-B8C7EB5C0B5C}");
        public static readonly Guid Green = new Guid("{6B32F727-FC3D-4532-9C96-84F84468823C}");
        public static readonly Guid Red = new Guid("{E9557B96-5C91-4933-B186-D7D33335D6D1}");
        public static readonly Guid Blue = new Guid("{B82C42BB-4E3B-483A-998C-174DE96FAE36}");
        public static readonly Guid Yellow = new Guid("{4A9C47BA-4ABB-4121-85E1-86071AE66FD7}");
        public static readonly Guid Orange = new Guid("{666C3C83-93DA-4BD6-AD60-E6312E3A7823}");
        public static readonly Guid Purple = new Guid("{47C00ECA-81E8-42AF-A2DF-7CA30F1450E1}");
        /// <summary>
        /// Pink is the last key. The Colors table must stay below every key field, since a table
        /// initialized earlier would see Guid.Empty keys and throw on a duplicate Add.
        /// </summary>
        public static readonly Guid Pink = new Guid("{4173BEE8-5218-49B0-89E6-219F633C8273}");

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

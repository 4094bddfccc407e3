using System.Windows.Media;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Source data for one of the icons that come with the controls (<see cref="VideoOSIcon.IconSource"/>).
    /// An icon shown right to left uses <see cref="RtlIcon"/> when it is set.
    /// </summary>
    public sealed class VideoOSIconBuiltInSource : VideoOSIconSourceBase
    {
        private Icons __icon;
        private Icons? __rtlIcon;

        /// <summary>
        /// The built-in icons.
        /// </summary>
        public enum Icons
        {
            Chevron_Down,
            Chevron_Left,
            Chevron_Right,
            Chevron_Double_Down,
            Chevron_Double_Down_With_Badge_Combined,
            Ellipsis,
            Delete,
            Cars,
            Recording,
            Motion,
            Bookmarked,
            Alarm,
            SearchLocation,
            // The export details expander and the export result warnings of the client (240).
            Chevron_Up,
            Alert,
            // The login information dialog's server nodes (240): configuration loaded, no connection.
            Logininformation,
            NoConnection,
            // The client's (240) workspace and view item toolbars, workspace tabs, reporting view item and message area.
            FullScreenOn,
            FullScreenOff,
            Reload,
            IconEdgeStorageSmall,
            IconEvidenceLockTimeline,
            IconExportAdd,
            TimelineSearch,
            SelectAll,
            VideoWallConnected,
            Close,
            Status1a,
            Status1c,
            ThemeSwitcher,
            ToggleHide,
            ToggleShow,
            Report,
            warning_right,
            // The client's (240) workspace toolbar pin button.
            Pin,
            Pin_Fill,

            // The export plug-in's (120) content type node and its export line's split button.
            AddHyperLink,
            SplitWide,

            // The centralized search's (269) workspace tab, built-in filter groups, result actions and unknown results.
            MasterLogo,
            User,
            Car,
            CameraSnapshot,
            Protect,
            Export,
            Documentreport,
            Badge,
            Editbadge,
            Deletebadge,
            ChangeWindowMode,
            MacroSequenceSimple,
            unknown
        }

        /// <summary>
        /// How a built-in icon is drawn.
        /// </summary>
        public enum Appearances
        {
            BuiltIn,
            InformationBackground,
            Pencil,
            Normal,
            Default,
            LightBlue,
            // The client's (240) login information menu item when the connection is lost.
            Critical,
            // The centralized search's (269) built-in filter group icons.
            Light
        }

        private Appearances __appearance;

        public Appearances Appearance
        {
            get => __appearance;
            set
            {
                if (__appearance != value)
                {
                    __appearance = value;
                    OnPropertyChanged();
                }
            }
        }

        public Icons Icon
        {
            get => __icon;
            set
            {
                if (__icon != value)
                {
                    __icon = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The icon shown instead of <see cref="Icon"/> in a right-to-left layout, for icons that
        /// point in a direction; null shows <see cref="Icon"/> in both layouts.
        /// </summary>
        public Icons? RtlIcon
        {
            get => __rtlIcon;
            set
            {
                if (__rtlIcon != value)
                {
                    __rtlIcon = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The outline of an icon on a 16 by 16 grid, to be filled with the icon's foreground.
        /// </summary>
        internal static Geometry GetGeometry(Icons icon)
        {
            string data;
            switch (icon)
            {
                case Icons.Chevron_Down:
                    data = "M3,5.5 L4.5,4 8,7.5 11.5,4 13,5.5 8,10.5 Z";
                    break;
                case Icons.Chevron_Up:
                    data = "M3,10.5 L4.5,12 8,8.5 11.5,12 13,10.5 8,5.5 Z";
                    break;
                case Icons.Alert:
                    data = "M8,1 L15,14.5 1,14.5 Z M7.25,5.5 L8.75,5.5 8.5,10.5 7.5,10.5 Z M7.25,11.5 L8.75,11.5 8.75,13 7.25,13 Z";
                    break;
                case Icons.Logininformation:
                    data = "M1,8 A7,7 0 1 1 15,8 A7,7 0 1 1 1,8 Z M7.25,7 L8.75,7 8.75,12 7.25,12 Z M7.25,4 L8.75,4 8.75,5.5 7.25,5.5 Z";
                    break;
                case Icons.NoConnection:
                    data = "M1,8 A7,7 0 1 1 15,8 A7,7 0 1 1 1,8 Z M3.5,4.5 L4.5,3.5 12.5,11.5 11.5,12.5 Z";
                    break;
                case Icons.Chevron_Left:
                    data = "M10.5,3 L12,4.5 8.5,8 12,11.5 10.5,13 5.5,8 Z";
                    break;
                case Icons.Chevron_Right:
                    data = "M5.5,3 L10.5,8 5.5,13 4,11.5 7.5,8 4,4.5 Z";
                    break;
                case Icons.Chevron_Double_Down:
                    data = "M3,3.5 L4.5,2 8,5.5 11.5,2 13,3.5 8,8.5 Z M3,8.5 L4.5,7 8,10.5 11.5,7 13,8.5 8,13.5 Z";
                    break;
                case Icons.Chevron_Double_Down_With_Badge_Combined:
                    data = "M1,3.5 L2.5,2 6,5.5 9.5,2 11,3.5 6,8.5 Z M1,8.5 L2.5,7 6,10.5 9.5,7 11,8.5 6,13.5 Z M11,3 A2.5,2.5 0 1 1 16,3 A2.5,2.5 0 1 1 11,3 Z";
                    break;
                case Icons.Ellipsis:
                    data = "M2,8 A1.5,1.5 0 1 1 5,8 A1.5,1.5 0 1 1 2,8 Z M6.5,8 A1.5,1.5 0 1 1 9.5,8 A1.5,1.5 0 1 1 6.5,8 Z M11,8 A1.5,1.5 0 1 1 14,8 A1.5,1.5 0 1 1 11,8 Z";
                    break;
                case Icons.Delete:
                    data = "M6,1 L10,1 10,2.5 14,2.5 14,4 2,4 2,2.5 6,2.5 Z M3,5 L13,5 12,15 4,15 Z";
                    break;
                default:
                    return Geometry.Empty;
            }

            var geometry = Geometry.Parse(data);
            geometry.Freeze();
            return geometry;
        }
    }
}

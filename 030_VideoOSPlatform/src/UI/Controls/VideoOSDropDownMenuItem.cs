/*
 * Turns a plain drop-down entry into a VideoOSContextMenuItem for display. It copies the icon,
 * text, enabled and destructive flags, and sets the built item's Tag back to this entry. The built
 * item is kept, so a later call that asks for the cached copy only refreshes its check state
 * instead of building a new one.
 */
using System;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownMenuItem
    {
        #region Fields

        private VideoOSContextMenuItem _contextMenuItem;

        #endregion Fields

        #region Properties

        public VideoOSIconSourceBase IconSource { get; set; }
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsDestructive { get; set; }

        #endregion Properties

        #region Methods

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        internal VideoOSContextMenuItem AsContextMenuItem(bool isCheckable, bool isChecked, bool useCachedItem = false)
        {
            // On the cached path, icon, text, IsEnabled and IsDestructive are not copied again, so
            // changes to them after the first build appear only when useCachedItem is false.
            if (useCachedItem && _contextMenuItem != null)
            {
                _contextMenuItem.IsCheckable = isCheckable;
                _contextMenuItem.IsChecked = isChecked;

                return _contextMenuItem;
            }

            // A checkable item stays open on click and shows the LeftText check appearance; a
            // non-checkable one closes and shows none.
            _contextMenuItem = new VideoOSContextMenuItem()
            {
                IconSource = IconSource,
                Text = Text,
                IsCheckable = isCheckable,
                IsChecked = isChecked,
                IsEnabled = IsEnabled,
                IsDestructive = IsDestructive,
                StaysOpenOnClick = isCheckable,
                CheckedAppearance = isCheckable ? VideoOSContextMenuItem.CheckedAppearances.LeftText : VideoOSContextMenuItem.CheckedAppearances.None,
                Tag = this
            };

            return _contextMenuItem;
        }

        public override string ToString()
        {
            // Null, empty or whitespace-only text falls back to the base ToString result.
            if (!String.IsNullOrWhiteSpace(Text))
            {
                return Text;
            }

            return base.ToString();
        }

        #endregion Methods
    }
}

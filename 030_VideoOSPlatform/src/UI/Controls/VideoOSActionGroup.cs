using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// An action that opens the actions of <see cref="Actions"/>: a menu button inline, a menu item
    /// with sub-items in a menu.
    /// </summary>
    public sealed class VideoOSActionGroup : VideoOSActionBase
    {
        private Appearances __appearance = Appearances.MenuButtonTransparent;

        /// <summary>
        /// The menu button the group is shown as inline.
        /// </summary>
        public enum Appearances
        {
            MenuButtonPrimary,
            MenuButtonSecondary,
            MenuButtonTertiary,
            MenuButtonTransparent,
            MenuButtonText,
            MenuButtonIcon
        }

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

        public ICollection<VideoOSActionBase> Actions { get; } = new ObservableCollection<VideoOSActionBase>();

        [MethodImpl(MethodImplOptions.Synchronized)]
        internal override object AsContextMenuItem()
        {
            var menuItem = (VideoOSContextMenuItem)base.AsContextMenuItem();
            foreach (var action in Actions)
            {
                menuItem.Items.Add(action.AsContextMenuItem());
            }

            return menuItem;
        }
    }
}

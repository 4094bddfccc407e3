/*
 * Models a menu-button entry that can hold nested child entries, and raises PropertyChanged on
 * every real property change. AsContextMenuItem builds a VideoOSContextMenuItem tree that mirrors
 * this entry and its MenuItems, storing the entry in each item's Tag. Static handlers read that
 * Tag to copy check changes and clicks back to the entry, which then raises IsCheckedChanged or
 * Click. Each entry caches the last item it built, and a rebuild detaches the handlers from the
 * old tree first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSMenuButtonMenuItem : INotifyPropertyChanged
    {
        #region Fields

        private VideoOSIconSourceBase __iconSource;
        private string __text;
        private bool __isEnabled = true;
        private bool _isCheckable;
        private bool _staysOpenOnClick;
        private bool _isChecked;
        private bool __isDestructive;
        private VideoOSContextMenuItem _contextMenuItem;

        #endregion Fields

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler IsCheckedChanged;

        public event EventHandler Click;

        #endregion Events

        #region Properties

        /// <summary>
        /// Child entries; each one becomes a nested item when the context menu is built, at any
        /// depth.
        /// </summary>
        public List<VideoOSMenuButtonMenuItem> MenuItems { get; } = new List<VideoOSMenuButtonMenuItem>();

        public VideoOSIconSourceBase IconSource
        {
            get { return __iconSource; }
            set
            {
                // Every setter has an equality guard, so PropertyChanged never fires for an
                // assignment that leaves the value unchanged.
                if (__iconSource == value)
                    return;

                __iconSource = value;

                OnPropertyChanged();
            }
        }

        public string Text
        {
            get { return __text; }
            set
            {
                if (__text == value)
                    return;

                __text = value;

                OnPropertyChanged();
            }
        }

        public bool IsCheckable
        {
            get { return _isCheckable; }
            set
            {
                if (_isCheckable == value)
                    return;

                _isCheckable = value;

                OnPropertyChanged();
            }
        }

        public bool StaysOpenOnClick
        {
            get { return _staysOpenOnClick; }
            set
            {
                if (_staysOpenOnClick == value)
                    return;

                _staysOpenOnClick = value;

                OnPropertyChanged();
            }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set
            {
                // IsCheckedChanged fires after PropertyChanged and only on a real change, so the
                // menu's Checked handler setting a value that is already true raises nothing.
                if (_isChecked == value)
                    return;

                _isChecked = value;

                OnPropertyChanged();

                IsCheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool IsEnabled
        {
            get { return __isEnabled; }
            set
            {
                if (__isEnabled == value)
                    return;

                __isEnabled = value;

                OnPropertyChanged();
            }
        }

        public bool IsDestructive
        {
            get { return __isDestructive; }
            set
            {
                if (__isDestructive == value)
                    return;

                __isDestructive = value;

                OnPropertyChanged();
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// CallerMemberName supplies the calling property's name, for example "Text" when called
        /// from the Text setter.
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void RaiseClickEvent()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Synchronized locks on this instance, so concurrent builds of the same entry cannot
        /// interleave their reads and writes of _contextMenuItem.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal VideoOSContextMenuItem AsContextMenuItem(bool useCachedItem = false)
        {
            // The cached item is returned as it was built; property changes made on this entry
            // since then are not copied onto it.
            if (useCachedItem && _contextMenuItem != null)
            {
                return _contextMenuItem;
            }

            // Without this step the old item, if still shown, would keep pushing clicks and check
            // changes into this entry through its Tag.
            if (_contextMenuItem != null)
            {
                RemoveEventHandlers(_contextMenuItem);
            }

            // The static handlers below cast this Tag back to find the owning entry.
            _contextMenuItem = new VideoOSContextMenuItem()
            {
                IconSource = IconSource,
                Text = Text,
                IsCheckable = IsCheckable,
                IsChecked = IsChecked,
                IsEnabled = IsEnabled,
                IsDestructive = IsDestructive,
                StaysOpenOnClick = StaysOpenOnClick,
                Tag = this
            };
            _contextMenuItem.Checked += ContextMenuItemOnChecked;
            _contextMenuItem.Unchecked += ContextMenuItemOnUnchecked;
            _contextMenuItem.Click += ContextMenuItemOnClick;


            if (MenuItems != null)
            {
                foreach (VideoOSMenuButtonMenuItem item in MenuItems)
                {
                    // Children are always rebuilt rather than taken from their caches, so every
                    // full build produces a fresh subtree.
                    _contextMenuItem.Items.Add(item.AsContextMenuItem());
                }
            }

            return _contextMenuItem;
        }

        /// <summary>
        /// Being static, these handlers hold no instance and find the entry through the sender's
        /// Tag. The casts throw InvalidCastException if the sender or its Tag is of another type.
        /// </summary>
        private static void ContextMenuItemOnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            ((VideoOSMenuButtonMenuItem)((VideoOSContextMenuItem)sender).Tag).IsChecked = true;
        }

        private static void ContextMenuItemOnUnchecked(object sender, System.Windows.RoutedEventArgs e)
        {
            ((VideoOSMenuButtonMenuItem)((VideoOSContextMenuItem)sender).Tag).IsChecked = false;
        }

        private static void ContextMenuItemOnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            ((VideoOSMenuButtonMenuItem)((VideoOSContextMenuItem)sender).Tag).RaiseClickEvent();
        }

        /// <summary>
        /// Recurses into Items so every nested item built from MenuItems is detached too; Items are
        /// enumerated as VideoOSContextMenuItem, so any other item type there would throw.
        /// </summary>
        private static void RemoveEventHandlers(VideoOSContextMenuItem contextMenuItem)
        {
            contextMenuItem.Checked -= ContextMenuItemOnChecked;
            contextMenuItem.Unchecked -= ContextMenuItemOnUnchecked;
            contextMenuItem.Click -= ContextMenuItemOnClick;

            foreach (VideoOSContextMenuItem item in contextMenuItem.Items)
            {
                RemoveEventHandlers(item);
            }
        }

        #endregion Methods
    }
}

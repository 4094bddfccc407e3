/*
 * Base class for actions that can appear as context menu entries. IconSource, Text, IsEnabled and
 * Tag raise PropertyChanged only when the stored value actually changes. AsContextMenuItem copies
 * the current values into a new VideoOSContextMenuItem, which the subclasses then extend. Because
 * the constructor is internal, only this assembly can derive from it.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using VideoOS.Platform.UI.Controls;

namespace VideoOS.Platform.UI.Data
{
    public abstract class VideoOSActionBase : INotifyPropertyChanged
    {
        private VideoOSIconSourceBase __iconSource;
        private string __text;
        /// <summary>
        /// Actions start enabled.
        /// </summary>
        private bool __isEnabled = true;
        private object __tag;

        public VideoOSIconSourceBase IconSource
        {
            get => __iconSource;
            set
            {
                // Compared by reference, so a distinct but equal icon source still counts as a
                // change.
                if (ReferenceEquals(__iconSource, value))
                {
                    return;
                }

                __iconSource = value;
                OnPropertyChanged();
            }
        }

        public string Text
        {
            get => __text;
            set
            {
                if (__text == value)
                {
                    return;
                }

                __text = value;
                OnPropertyChanged();
            }
        }

        public bool IsEnabled
        {
            get => __isEnabled;
            set
            {
                if (__isEnabled == value)
                {
                    return;
                }

                __isEnabled = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal VideoOSActionBase()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public object Tag
        {
            get => __tag;
            set
            {
                // Object != compares references here, so a new boxed 5 replacing a boxed 5 still
                // raises PropertyChanged.
                if (__tag != value)
                {
                    __tag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Synchronized locks on the instance during the call. The item is a snapshot: this code
        /// pushes no later change of the action to it. Tag points back to the action, and the base
        /// version does not read checkedAppearance.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal virtual VideoOSContextMenuItem AsContextMenuItem(
            VideoOSContextMenuItem.CheckedAppearances checkedAppearance =
                VideoOSContextMenuItem.CheckedAppearances.Marked)
        {
            return new VideoOSContextMenuItem
            {
                IconSource = IconSource,
                Data = Text,
                IsEnabled = IsEnabled,
                Tag = this
            };
        }
    }
}

/*
 * Observable item model for a drop-down. Each setter raises PropertyChanged only when its value
 * changes. AsContextMenuItem copies the current values into a new context menu item whose Tag
 * points back to this item. ToString shows the Data text when Data is a non-blank string.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    public sealed class VideoOSDropDownItem : INotifyPropertyChanged
    {
        #region Fields
        private VideoOSIconSourceBase __iconSource;
        private object __data;
        /// <summary>
        /// Items start enabled.
        /// </summary>
        private bool __isEnabled = true;
        private DataTemplate __contentTemplate;
        private object __tag;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Properties
        public VideoOSIconSourceBase IconSource
        {
            get => __iconSource;
            set
            {
                // Reference comparison, so assigning a different but equivalent icon source still
                // raises a notification.
                if (!ReferenceEquals(value, __iconSource))
                {
                    __iconSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public object Data
        {
            get => __data;
            set
            {
                // With both operands typed object, != compares references. Two separately boxed
                // equal numbers therefore count as different and notify again.
                if (value != __data)
                {
                    __data = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool IsEnabled
        {
            get => __isEnabled;
            set
            {
                if (value != __isEnabled)
                {
                    __isEnabled = value;
                    OnPropertyChanged();
                }
            }
        }

        public DataTemplate ContentTemplate
        {
            get => __contentTemplate;
            set
            {
                if (!ReferenceEquals(value, __contentTemplate))
                {
                    __contentTemplate = value;
                    OnPropertyChanged();
                }
            }
        }

        public object Tag
        {
            get => __tag;
            set
            {
                // Same reference comparison as Data.
                if (value != __tag)
                {
                    __tag = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Synchronized locks on this instance for the whole call, so concurrent calls on one item
        /// run one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        internal VideoOSContextMenuItem AsContextMenuItem(bool isCheckable, bool isChecked)
        {
            // Checkable items stay open on click and show a checkmark, while non-checkable ones
            // close and use a highlight. Tag holds this VideoOSDropDownItem, not the item's own
            // Tag, so the menu item leads back to its source. A new menu item is built on every
            // call.
            VideoOSContextMenuItem menuItem = new VideoOSContextMenuItem
            {
                IconSource = IconSource,
                Data = Data,
                ContentTemplate = ContentTemplate,
                IsCheckable = isCheckable,
                IsChecked = isChecked,
                IsEnabled = IsEnabled,
                StaysOpenOnClick = isCheckable,
                CheckedAppearance = isCheckable
                    ? VideoOSContextMenuItem.CheckedAppearances.Checkmark
                    : VideoOSContextMenuItem.CheckedAppearances.Highlight,
                Tag = this
            };
            return menuItem;
        }

        public override string ToString()
        {
            // Example: Data "Lobby" returns "Lobby". Data that is null, whitespace or not a string
            // falls back to object.ToString, which gives the type name.
            if (Data is string text && !string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            return base.ToString();
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills in the calling property's name, so each setter notifies under
            // its own name without passing it.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A VideoOSAlert is used to manage a WorkSpace Item Badge
    /// </summary>
    public sealed class VideoOSAlert : INotifyPropertyChanged
    {
        /// <summary>
        /// Creates a VideoOSAlert instance.
        /// </summary>
        public VideoOSAlert()
        {
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Starting from the badge control's own default keeps a fresh alert and an unbound badge
        /// showing the same count.
        /// </summary>
        private int __count = (int)VideoOSBadgeBase.CountProperty.GetMetadata(typeof(VideoOSBadgeBase)).DefaultValue;
        /// <summary>
        /// The Count property is used to drive an incremental/decremental display for the WorkSpace Item Badge Plugin.
        /// When the Count property is set to 0, no entries are displayed.
        /// The default value for the Count property is 0.
        /// </summary>
        public int Count
        {
            get { return __count; }
            set
            {
                // Raising no event on an unchanged value keeps repeated equal sets from making the
                // view refresh.
                if (value != __count)
                {
                    __count = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Taken from the badge control's default, so a fresh alert matches the badge's display
        /// limit.
        /// </summary>
        private int __maxDisplayCount = (int)VideoOSBadgeBase.MaxDisplayCountProperty.GetMetadata(typeof(VideoOSBadgeBase)).DefaultValue;
        /// <summary>
        /// The MaxDisplayCount property is used to control the maximum displayed count for the WorkSpace Item Badge Plugin.
        /// The default value for the MaxDisplayCount property is 99.
        /// </summary>
        public int MaxDisplayCount
        {
            get { return __maxDisplayCount; }
            set
            {
                if (value != __maxDisplayCount)
                {
                    __maxDisplayCount = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Read from the ToolTip default as registered for VideoOSBadgeBase, which may differ from
        /// the FrameworkElement default.
        /// </summary>
        private string __toolTip = (string)FrameworkElement.ToolTipProperty.GetMetadata(typeof(VideoOSBadgeBase)).DefaultValue;
        /// <summary>
        /// The ToolTip property is used to control the tooltip for the WorkSpace Item Badge Plugin.
        /// If the user hovers with the mouse over the WorkSpace Item Badge, the tooltip will be displayed.
        /// </summary>
        public string ToolTip
        {
            get { return __toolTip; }
            set
            {
                // This is a reference comparison, but strings compare by content, so equal text
                // raises no event.
                if (value != __toolTip)
                {
                    __toolTip = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// The caller's member name fills propertyName, so each setter raises an event for its own
        /// property.
        /// </summary>
        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A tab control primary item that support horizontal and vertical orientations, and large and small sizes.
    /// </summary>
    /// <remarks>
    /// The following example illustrates how to add primary tab items for the <see cref="VideoOSTabControlPrimaryHorizontalLarge" /> type:
    /// <code>
    /// var tabControl = new VideoOSTabControlPrimaryHorizontalLarge();
    /// 
    /// // Make the control use the ItemSeparatorPlacement
    /// tabControl.ItemSeparatorPlacement = VideoOSTabControlPrimaryBase.ItemSeparatorPlacements.Between;
    /// 
    /// // Partially use the ItemIconSourcePropertyName to make the control use the IconSource
    /// tabControl.ItemIconSourcePropertyName = "IconSource";
    /// 
    /// // Fully use the ItemActionsPropertyName from the tab item data property to make the control use the Actions for the items
    /// tabControl.ItemActionsPropertyName = "Actions";
    /// 
    /// // Fully use the ItemAlertPropertyName from the tab item data property to make the control use the Alerts for the items
    /// tabControl.ItemAlertPropertyName = "Alert";
    /// 
    /// tabControl.ItemsSource = new[] { "Tab A", "Tab B", "Tab C" };
    /// </code>
    /// </remarks>
    public sealed class VideoOSTabControlPrimaryItem: VideoOSTabControlItemBase
    {
        /// <summary>
        /// Backing fields. Setters compare by reference and raise PropertyChanged only on a new
        /// instance.
        /// </summary>
        VideoOSIconSourceBase __iconSource;
        
        ICollection<VideoOSActionBase> __actions;

        VideoOSAlert __alert;

        /// <summary>
        /// Gets or sets the custom icon source of the tab item.
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            get
            {
                return __iconSource;
            }
            set
            {
                if (value != __iconSource)
                {
                    __iconSource = value;
                    OnPropertyChanged(nameof(IconSource));
                }
            }
        }

        /// <summary>
        /// Gets or sets the actions of the tab item.
        /// </summary>
        /// <seealso cref="VideoOSActionBase" />
        public ICollection<VideoOSActionBase> Actions
        {
            get
            {
                return __actions;
            }
            set
            {
                // Only replacing the collection instance raises a notification. Adding or removing
                // actions in the existing collection does not.
                if (value != __actions)
                {
                    __actions = value;
                    OnPropertyChanged(nameof(Actions));
                }
            }
        }

        /// <summary>
        /// Gets or sets the alert of the tab item.
        /// </summary>
        /// <seealso cref="VideoOSAlert" />
        public VideoOSAlert Alert
        {
            get
            {
                return __alert;
            }
            set
            {
                // Compared by reference, so changes made inside the same alert object raise no
                // notification here.
                if (value != __alert)
                {
                    __alert = value;
                    OnPropertyChanged(nameof(Alert));
                }
            }
        }
    }
}

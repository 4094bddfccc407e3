/*
 * A filter folder node in a tree whose icon follows its expanded state: the constructor loads the
 * folder images and starts collapsed, and IsExpanded swaps the image whenever it is set.
 */
using System.Windows.Media.Imaging;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmView
{
    /// <summary>
    /// Folder class that holds a filter folder object
    /// </summary>
    public class FilterFolderItemData : ItemData
    {
        /// <summary>
        /// Static, so all instances share these two images, and every new instance reloads and
        /// reassigns them.
        /// </summary>
        private static BitmapImage _folderExpandedImage;
        private static BitmapImage _folderCollapsedImage;

        /// <summary>
        /// Constructor
        /// </summary>
        public FilterFolderItemData()
            : base()
        {
            _folderExpandedImage = LoadBitmap("icn16x16_group.png");
            _folderCollapsedImage = LoadBitmap("icn16x16_group.png");
            Image = _folderCollapsedImage;
        }

        /// <summary>
        /// Is the folder isExpanded
        /// </summary>
        public override bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                // The change notice is raised on every set, even when the value is unchanged, and
                // before Image is swapped.
                _isExpanded = value;
                NotifyPropertyChanged("IsExpanded");
                if (value == true)
                {
                    Image = _folderExpandedImage;
                }
                else
                {
                    Image = _folderCollapsedImage;
                }
            }
        }
    }
}

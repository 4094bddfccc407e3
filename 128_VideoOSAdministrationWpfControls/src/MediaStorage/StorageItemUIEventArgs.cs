using System;

namespace VideoOS.Administration.WpfControls.MediaStorage
{
    /// <summary>
    /// Holds information about receive event of <see cref="StorageConfigurationDetailsWpfUserControl"/>.
    /// </summary>
    public class StorageItemUIEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the StorageItemUIDataInfo.
        /// </summary>
        /// <value>The StorageItemUIDataInfo.</value>
        public StorageItemUIDataInfo StorageItemUIDataInfo { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="StorageItemUIEventArgs"/> class.
        /// </summary>
        /// <param name="info">The information.</param>
        public StorageItemUIEventArgs(StorageItemUIDataInfo info)
        {
            // Info comes from the storage control's DataContext via an "as" cast, so it can be
            // null.
            this.StorageItemUIDataInfo = info;
        }
    }
}

using System.Drawing;
using System.Windows.Forms;
using VideoOS.Administration.Controls;

namespace VideoOS.Administration.AddIn.LicensingAddIn
{
    /// <summary>
    /// Shows federated services hierarchy tree view for the federated hierarchy.
    /// </summary>
    public class FederatedOverviewSitesTree : TreeBase
    {
        /// <summary>
        /// Servers the tree for federated services.
        /// </summary>
        public FederatedOverviewSitesTree() : base(true, false)
        {
            
        }

        /// <summary>
        /// Returns bitmap value for a particular key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public Bitmap GetBitmap(int key)
        {
            // The key goes straight to the base image-list lookup and is not range-checked here.
            return GetImageListBitmap(key);
        }

        /// <summary>
        /// Sets this tree's ImageList to the list the caller supplies.
        /// </summary>
        internal void Init(ImageList imageList)
        {
            ImageList = imageList;
        }
    }
}

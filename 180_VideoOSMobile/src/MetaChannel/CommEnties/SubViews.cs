using IThumbnailManager = VideoOS.Mobile.Portable.Interfaces.IThumbnailManager;
using IViewGroupItem = VideoOS.Mobile.Portable.ViewGroupItem.IViewGroupItem;
using System.Collections.Generic;
using System.Xml.Serialization;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.VideoSource;

namespace VideoOS.Mobile.MetaChannel.CommEnties
{
    public class SubViews
    {
        public const string SubItemsArray = "SubItems";

        /// <summary>
        /// Every view in this list is a "ViewItem"
        /// </summary>
        public const string ItemsNode = "Item";
        /// <summary>
        /// The list of items, perhaps recursive
        /// </summary>
        [XmlElement(ElementName = ItemsNode)]
        public List<ViewItem> ViewItems;

        public SubViews()
        {
            // ViewItems is never null, so callers can Add without a check; a null root leaves it
            // empty.
            Initialize();
        }

        /// <param name="root">The root of the "SubItems" task</param>
        /// <param name="iThumbsManager">The list of available camera thumbnails</param>
        public SubViews(IViewGroupTree root, IThumbnailManager iThumbsManager)
        {
            Initialize();

            if (root != null)
            {
                // The list of items under root
                foreach (IViewGroupTree item in root.GetMembersList())
                {
                    // Only direct members of root are added; deeper levels show up only through
                    // each item's SubsCount.
                    ViewItems.Add(new ViewItem(item, iThumbsManager));
                }
            }
        }

        private void Initialize()
        {
            ViewItems = new List<ViewItem>();
        }
    }
}

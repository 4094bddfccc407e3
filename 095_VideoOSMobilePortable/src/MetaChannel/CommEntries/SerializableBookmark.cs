using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// This class is a helper class that makes it possible to translate an BookmarkItem object to a SerializableItem and visa versa
    /// </summary>
    public static class SerializableBookmark
    {
        /// <summary>
        /// Get a list of SerializableItem from a given List of Bookmark
        /// </summary>
        /// <param name="bookmarks">
        /// List<BookmarkEntry>
        /// </param>
        /// <returns>
        /// List<SerializableItem>
        /// </returns>
        public static List<SerializableItem> GetItems(IEnumerable<IBookmarkEntry> bookmarks)
        {
            // Only return bookmarks where one of the related devices are known (Camera, Mic, input, etc.)
            return bookmarks.Where(b =>
            {
                // The related device is a tuple of device id, name and item type. A bookmark is
                // kept if any one of the three is set.
                var related = b.RelatedDevice;
                // This is the same test GetItem uses to decide whether to add a device child, so a
                // kept bookmark always carries its device.
                return related.Item1 != Guid.Empty || related.Item2 != null || related.Item3 != SerializableItemTypes.Unknown;
            }).Select(GetItem).ToList();
        }
        /// <summary>
        /// Get a SerializableItem with all properties from the given BookmarkEntry
        /// </summary>
        /// <returns>
        /// SerializableItem
        /// </returns>
        public static SerializableItem GetItem(IBookmarkEntry bookmark)
        {

            //Create a new SerializableItem from the given bookmark
            var item = new SerializableItem
            {
                Id = bookmark.Id,
                Name = bookmark.Name
                
            };
            //Set the custom type of item
            item.SetItemType(SerializableItemTypes.Bookmark);


            //Add all properties to the SerializableItem
            item.Properties.Add("Description", bookmark.Description);
            // Reference and the other free-text fields are added as they stand, so a null becomes
            // a null value in the bag.
            item.Properties.Add("Reference", bookmark.Reference);
            item.Properties.Add("StartTime", TimeConverter.ToMilisecString(bookmark.TimeBegin));
            item.Properties.Add("EndTime", TimeConverter.ToMilisecString(bookmark.TimeEnd));
            // TimeTrigged is sent under the key "Time", not its own name, and GetBookmark reads it
            // from that same key.
            item.Properties.Add("Time", TimeConverter.ToMilisecString(bookmark.TimeTrigged));
            item.Properties.Add("Username", bookmark.User);

            // add related device information
            var related = bookmark.RelatedDevice;
            // Called directly, GetItem can still receive a bookmark with no known device. In that
            // case no child is added.
            if (related.Item1 != Guid.Empty || related.Item2 != null || related.Item3 != SerializableItemTypes.Unknown)
            {
                // The device child takes the tuple's id, name and item type, so the reader can
                // rebuild the whole tuple.
                var itemDevice = new SerializableItem { Id = bookmark.RelatedDevice.Item1, Name = bookmark.RelatedDevice.Item2 };
                itemDevice.SetItemType(bookmark.RelatedDevice.Item3);
                item.Children.Add(itemDevice);
            }
            
            //Return the bookmark
            return item;
        }

        /// <summary>
        /// Returns null when the item is null or is not of type Bookmark. Properties that are
        /// absent keep the BookmarkEntry defaults.
        /// </summary>
        public static IBookmarkEntry GetBookmark(SerializableItem item)
        {
            //Initialize BookmarkEntry as null
            IBookmarkEntry bookmark = null;

            //If item type is not Bookmark reop the operation
            //Else create new bookmark and set data to it.
            if (item != null && SerializableItemTypes.Bookmark == item.GetItemType())
            {
                // BookmarkEntry is built here as the concrete implementation behind the returned
                // interface.
                bookmark = new BookmarkEntry { Id = item.Id, Name = item.Name };

                //Make temp properties
                var properties = item.Properties;

                //Get all properties and set the right values to the bookmark

                //Description
                if (properties.ContainsKey("Description"))
                {
                    bookmark.Description = properties["Description"];
                }
                //Reference
                if (properties.ContainsKey("Reference"))
                {
                    bookmark.Reference = properties["Reference"];
                }
                //TimeBegin
                if (properties.ContainsKey("StartTime"))
                {
                    bookmark.TimeBegin = TimeConverter.FromString(properties["StartTime"]);
                }
                //TimeEnd
                if (properties.ContainsKey("EndTime"))
                {
                    bookmark.TimeEnd = TimeConverter.FromString(properties["EndTime"]);
                }
                //TimeTrigged
                if (properties.ContainsKey("Time"))
                {
                    bookmark.TimeTrigged = TimeConverter.FromString(properties["Time"]);
                }
                //Username
                if (properties.ContainsKey("Username"))
                {
                    bookmark.User = properties["Username"];
                }

                // related children
                if (item.Children.Count > 0)
                {
                    // The reader picks the first child with a non-empty name, not a child of a
                    // particular type. A device that was sent with a null name is therefore read
                    // back as unknown.
                    var itemDevice = item.Children.Find(x => !string.IsNullOrEmpty(x.Name));    // find the first item that has a name
                    // No named child gives the empty tuple, the same value GetItems treats as "no
                    // device known".
                    bookmark.RelatedDevice = (itemDevice==null) ? (Guid.Empty, null, SerializableItemTypes.Unknown ) : (itemDevice.Id, itemDevice.Name, itemDevice.GetItemType());
                }
            }

            //Return bookmark
            return bookmark;
        }
        /// <summary>
        /// Get a List of Bookmark from the given list of SerializableItem
        /// </summary>
        /// <param name="bookmarks">
        /// List<SerializableItem>
        /// </param>
        /// <returns>
        /// List<BookmarkEntry>
        /// </returns>
        public static IEnumerable<IBookmarkEntry> GetBookmarks(IEnumerable<SerializableItem> bookmarks)
        {
            //If bookmarks is null return null
            if (bookmarks == null) return null;
            //Loop through all bookmarks and convert them to BookmarkEntry and create new list of that type.
            return bookmarks.Select(GetBookmark).ToList();
        }
    }
}

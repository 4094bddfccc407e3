using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// Contains methods useful for serializing/deserializing a ViewGroupTree to send over the wire
    /// </summary>
    public class SerializableViewGroupTree
    {
        /// <summary>
        /// Get the list of serializable View Groups
        /// </summary>
        /// <param name="trees"></param>
        /// <returns></returns>
        public static List<SerializableItem> GetItems(IEnumerable<ViewGroupTree> trees, IThumbnailManager manager)
        {                        
            // Throws if trees is null; each tree is converted with its whole subtree.
            return trees.Select((item) => GetItem(item, manager)).ToList();
        }
        /// <summary>
        /// Used to test whether the tree item should have serializable properties added.
        /// This is called from multiple places (from ViewGroupTree) to test a tree item for whether serializable properties should be added.
        /// </summary>
        public static bool ShouldAddProperties(IViewGroupItem tree)
        {
            //defines which items to include - could be updates at any moment
            return tree.ItemType == ViewItemType.Camera || tree.ItemType == ViewItemType.Microphone || tree.ItemType == ViewItemType.Speaker;
        }
        /// <summary>
        /// Given a ViewGroupTree, return it's serializable representation
        /// </summary>
        /// <returns></returns>
        public static SerializableItem GetItem(ViewGroupTree tree, IThumbnailManager manager)
        {
            // Camera items are identified by the camera id; every other item falls back to its own
            // item id.
            var item = new SerializableItem
            {
                Id = tree.CameraId == Guid.Empty ? tree.ItemId : tree.CameraId,
                Name = tree.ItemName,
            };

            // Only camera, microphone and speaker items carry their properties over the wire.
            if (ShouldAddProperties(tree))
            {
                item.Properties.AddRange(tree.Properties, true);
			}

			// The item type is mapped through the ViewItemType to SerializableItemType table.
			item.SetItemType(SerializableItemTypesHelper.ViewItemTypeToSerializableItemType.GetValueByKey(tree.ItemType));            
            // Recursive, so the serialized depth matches the tree depth.
            foreach (ViewGroupTree member in tree.GetMembersList())
            {
                item.Children.Add(GetItem(member, manager));
            }            
            return item;
        }

        /// <summary>
        /// Gets a viewGroup tree from a serializable item
        /// </summary>
        public static ViewGroupTree GetViewGroupTree(SerializableItem item)
        {
            ViewGroupTree viewGroupTree = null;
            if (item != null)
            {
                // The camera id is restored only when the type string equals the Camera name;
                // otherwise it is Guid.Empty.
                Guid cameraId = item.Type == ViewItemType.Camera.ToString() ? item.Id : Guid.Empty;
                // The cast needs Properties to be a Dictionary<string, string> at runtime, or it
                // throws.
                viewGroupTree = new ViewGroupTree(SerializableItemTypesHelper.SerializableItemTypeToViewItemType.GetValueByKey(item.GetItemType()), item.Name, item.Id, cameraId, 0, (Dictionary<string, string>)item.Properties);
                foreach (var child in item.Children)
                {
                    // Children are rebuilt recursively in their serialized order.
                    viewGroupTree.AddSubItem(GetViewGroupTree(child));
                }
            }
            return viewGroupTree;
        }
    }
}

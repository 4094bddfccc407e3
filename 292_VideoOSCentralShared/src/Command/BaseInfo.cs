using System;
using VideoOS.Central.Shared.Info;

namespace VideoOS.Central.Shared.Command
{
    /// <summary>
    /// Information about a particular object and it's status
    /// </summary>
    [Serializable]    
    public class BaseInfo
    {
        /// <summary>
        /// <see cref="ItemID"/> of the object
        /// </summary>
        public ItemID itemID;
        /// <summary>
        /// <see cref="ItemID"/> of parent object
        /// </summary>
        public ItemID parentID;
        /// <summary>
        /// Name of the object
        /// </summary>
        public string name;
        /// <summary>
        /// String based representation of the item and status
        /// </summary>
        public string statusView;
        /// <summary>
        /// <c>true</c> if the object is going to be deleted
        /// </summary>
        public bool toDelete;
        public bool checkMark;
        /// <summary>
        /// Index for the icon used in the map/alarmObject/cameraObject list.
        /// </summary>
        public int iconIndex;
        public BaseInfo(ItemID itemID, ItemID parentID, string name, string statusView, bool toDelete, bool checkMark, int iconIndex)
        {
            this.itemID = itemID;
            this.parentID = parentID;
            this.name = name;
            this.statusView = statusView;
            this.toDelete = toDelete;
            this.checkMark = checkMark;
            this.iconIndex = iconIndex;
            // Group defaults to empty so it is never null from this constructor.
            this.group = "";
        }

        /// <summary>
        /// Same as the constructor above, but with an explicit group.
        /// </summary>
        public BaseInfo(ItemID itemID, ItemID parentID, string name, string statusView, bool toDelete, bool checkMark, int iconIndex, string group)
        {
            this.itemID = itemID;
            this.parentID = parentID;
            this.name = name;
            this.statusView = statusView;
            this.toDelete = toDelete;
            this.checkMark = checkMark;
            this.iconIndex = iconIndex;
            this.group = group;
        }

        /// <summary>
        /// Grouping name, used for grouping diferent camera/server actions together in the alarm processing dialog
        /// </summary>
        public string group;
    }

}
